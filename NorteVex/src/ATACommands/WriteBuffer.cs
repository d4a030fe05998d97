/*
 * Issues WRITE BUFFER (0xE8) from uiBuffer, which SetDataBuffer fills with one repeated 32-bit
 * pattern. SetDataBuffer has to run before IssueCommand, because IssueCommand sends uiBuffer
 * exactly as it stands.
 */
using System;
using System.Windows.Forms;
using System.Management;
using NorteVexDirectIO;

namespace NorteVex.ATACommands
{	public class WriteBuffer : ATACommand
	{	public WriteBuffer()
		{	
		}

		public WriteBuffer( NorteVexDirectIO.DirectIO aioVal, ref System.Collections.ArrayList alComRegisterList)
		{	diCmd = aioVal;
            alRegisterList = alComRegisterList;
		}

		public void SetDataBuffer(uint Pattern, int block)
		{	int	iBufCount, iPageCount;
			
			// The buffer holds 256 entries per block, filled at index page*256+offset, so block 2
			// gives 512 entries and entry 300 lies in page 1 at offset 44.
			uiBuffer = new uint[256*block];
			for (iPageCount = 0; iPageCount < block; iPageCount++)
			{	
				for (iBufCount = 0; iBufCount < 256; iBufCount++)
				{	
					int iLoopCnt = iPageCount*256+iBufCount;
					uiBuffer[iLoopCnt] = Pattern;
				}
			}
		}
		
		public override int IssueCommand(NorteVex.Common.PortInfo ptAtaIO)
		{	Int32 retValue = 0;
			TaskFileRegStruct AtaRegs = new TaskFileRegStruct();

			AtaRegs.Init();
			AtaRegs.CMD_Reg = (byte)0xe8;		//Write Buffer
				
			// Sends a block count of 1 with the retry flag on, whatever size the buffer was given.
			retValue = ExecuteCommandwithDataWrite(ptAtaIO, AtaRegs, uiBuffer, 1, true);	//retry enable
			return retValue;
		}
	}
}
