/*
 * Issues WRITE LONG with retry (0x32) for one block at a given LBA, using buffers prepared by
 * SetDataBuffer. If the data write returns 0x03, the separate ECC bytes are sent next, so
 * SetDataBuffer must run before IssueCommand.
 */
using System;
using System.Windows.Forms;
using System.Management;
using NorteVexDirectIO;

namespace NorteVex.ATACommands
{	public class WriteLong : ATACommand
	{	public WriteLong( NorteVexDirectIO.DirectIO aioVal, NorteVex.Common.HDDInfoStruct Hddinfo)
	    {	diCmd = aioVal;
		    m_Hddinfo = Hddinfo;
	    }

        public WriteLong(NorteVexDirectIO.DirectIO aioVal, NorteVex.Common.HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList)
	    {	diCmd = aioVal;
		    m_Hddinfo = Hddinfo;
            alRegisterList = alComRegisterList;
		}

		/// <summary>
		/// Fills 256 data entries with PatternData and four ECC bytes with PatternECC, replacing
		/// any buffers set before.
		/// </summary>
		public void SetDataBuffer(uint PatternData, byte PatternECC)
		{	int	iBufCount;
            int iBuffSizeMax = 256;

			uiBuffer = new uint[iBuffSizeMax];
			for (iBufCount = 0; iBufCount < iBuffSizeMax; iBufCount++)
			{	uiBuffer[iBufCount] = PatternData;
			}
            int iBuffSizeECC = 4;
			byECC = new byte[iBuffSizeECC];
			for (iBufCount = 0; iBufCount < iBuffSizeECC; iBufCount++)
			{	byECC[iBufCount] = PatternECC;
			}
		}

		public override int IssueCommand(NorteVex.Common.PortInfo ptAtaIO, ulong ulLBA)
		{	Int32 retValue = 0;
            // The block count is fixed at 1, both for the address registers and for the data
            // write.
            int iBlock = 1;
			
			TaskFileRegStruct AtaRegs = new TaskFileRegStruct();
			AtaRegs.Init();

			AtaRegs = LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, false);
			AtaRegs.CMD_Reg = 0x32;		//write long with retry
				
			retValue = ExecuteCommandwithDataWrite(ptAtaIO, AtaRegs, uiBuffer, iBlock, true);
            // Only a 0x03 result from the data write sends the four ECC bytes, and the result of
            // ECCDataWrite then becomes the return value.
            if (retValue == 0x03)
            {
                retValue = ECCDataWrite(ptAtaIO, byECC);
            }
			return retValue;
		}
	}
}
