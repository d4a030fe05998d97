/*
 * Issues READ BUFFER (0xE4) with otherwise initialized registers, reads one block that is not
 * flagged as identify data, and returns the read helper's result.
 */
using System;
using System.Windows.Forms;
using System.Management;
using NorteVexDirectIO;

namespace NorteVex.ATACommands
{	public sealed class ReadBuffer : ATACommand
	{	public ReadBuffer(NorteVexDirectIO.DirectIO aioVal, ref System.Collections.ArrayList alComRegisterList)
		{	diCmd = aioVal;
            alRegisterList = alComRegisterList;
		}

		public override Int32 IssueCommand(NorteVex.Common.PortInfo ptAtaIO)
		{	Int32 retValue = 0;
			TaskFileRegStruct AtaRegs = new TaskFileRegStruct();

			AtaRegs.Init();
			AtaRegs.CMD_Reg = (byte)0xe4;		//Read Buffer
				
			retValue = ExecuteCommandwithDataRead(ptAtaIO, AtaRegs, 1, false);		
			
			return retValue;
		}
	}
}
