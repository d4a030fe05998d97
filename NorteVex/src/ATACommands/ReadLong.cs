/*
 * Issues READ LONG (0x22) at an LBA for iBlock blocks, using the base class to turn the address
 * and count into task-file registers.
 */
using System;
using System.Windows.Forms;
using System.Management;
using NorteVexDirectIO;

namespace NorteVex.ATACommands
{	public class ReadLong : ATACommand
	{	public ReadLong( NorteVexDirectIO.DirectIO aioVal, NorteVex.Common.HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList)
		{	diCmd = aioVal;
			m_Hddinfo = Hddinfo;
            alRegisterList = alComRegisterList;
		}

		public override int IssueCommand(NorteVex.Common.PortInfo ptAtaIO, ulong ulLBA, Int32 iBlock)
		{	Int32 retValue = 0;
			TaskFileRegStruct AtaRegs = new TaskFileRegStruct();
			AtaRegs.Init();

			AtaRegs = LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, false);
			AtaRegs.CMD_Reg = 0x22;		//read long
				
			retValue = ExecuteCommandwithDataRead(ptAtaIO, AtaRegs, iBlock, false);
            // Only a 0x03 result from the data read leads on to ECCDataRead, and that call's
            // result then replaces the returned value.
            if (retValue == 0x03)
            {
                retValue = ECCDataRead(ptAtaIO);
            }
			return retValue;
		}
	}
}
