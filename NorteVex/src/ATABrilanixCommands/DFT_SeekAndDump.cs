/*
 * Sends a vendor seek-and-dump request through the ATA task file and collects the bytes the drive
 * returns into a caller's list. IssueCommand checks drive status first. It then builds the
 * registers in one of two layouts, chosen by the firmware generation. If the drive signals a
 * pending data phase, it drains the data register eight words at a time until DRQ clears.
 * m_WaitTime is set to the long wait at the start and back to the standard wait after the read
 * loop.
 */
using System.Collections;
using System.Collections.Generic;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Seek and Dump
	/// </summary>
	///======================================================================
	public sealed class DFT_SeekAndDump : ATABrilanixCommand
	{
		/// <summary>
		/// Keeps the DirectIO handle, the shared register list reference and the drive info;
		/// m_Hddinfo.FirmwareGeneration later picks the register layout.
		/// </summary>
		public	DFT_SeekAndDump(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;

			this.m_Hddinfo = Hddinfo;
		}
		~DFT_SeekAndDump()
		{
		}
		/// <summary>
		/// bDat is only appended to, so bytes already in the list stay ahead of the new dump.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, byte byNumRev, uint uiNumServoSectors, uint uiPhysCylinder, byte byPhysHead, byte bySeekCriteria, ref List<byte> bDat, int iProduct)
		{
			int iError                 = (int)NorteVexError.NO_ERROR;
			TaskFileRegStruct tfCq_reg = new TaskFileRegStruct();

			m_WaitTime = WaitLongTime;

			// Worked example: byNumRev 2 and uiNumServoSectors 100 give (2+3)*100 = 500, so
			// usStartSector is 500/32+1 = 16; the product is cast to ushort, so values above 65535
			// wrap.
			ushort usSector =  (ushort)((byNumRev + 3) * uiNumServoSectors);		
			ushort usStartSector = (ushort)((usSector / 32) + 1);

			// Any status other than NO_ERROR is returned before a register is written.
			iError = GetStatus(ref ptAtaIO);
			if(iError != (int)NorteVexError.NO_ERROR)
				return iError;

			//Seek to the specified position.
			if (m_Hddinfo.FirmwareGeneration == 1)
			{
				// Generation 1 layout: only the low byte of usStartSector goes to Sector Count,
				// and the low nibble of the seek criteria goes into the upper nibble of Sector
				// Number.
				byte bSC = (byte)(0xff & usStartSector);
				byte bSN = (byte)((uint)(0x0f & bySeekCriteria) << 4);
				byte bCL = (byte)(0xff & uiPhysCylinder);
				byte bCH = (byte)(0xff & (uiPhysCylinder >> 8));
				byte bCLEx = (byte)(0xff & (uiPhysCylinder>>16));
				// 0xA0 with the physical head ORed into the low bits forms the Drive/Head value.
				byte bDH =(byte) 0xA0; //Drive selection
                bDH |= byPhysHead;  
				byte bCMD = (byte)0xFE;

                tfCq_reg = new TaskFileRegStruct();
                tfCq_reg.Init();

                // Extended registers are enabled so the third cylinder byte can be carried in
                // CL_RegEx.
                tfCq_reg.bEnableRegEx = true;
                tfCq_reg.FT_Reg = 0xA6;                 //Features: Seek and Dump
                tfCq_reg.SC_RegEx = 0x00;  
                tfCq_reg.SC_Reg = bSC;                  //Sector Count: Specified Sector
                tfCq_reg.SN_RegEx = 0x00;  
                tfCq_reg.SN_Reg = bSN;                  //Sector Number: Specified Head
                tfCq_reg.CL_RegEx = bCLEx;
                tfCq_reg.CL_Reg = bCL;                  //Cylinder Low
                tfCq_reg.CH_RegEx = 0x00;  
                tfCq_reg.CH_Reg = bCH;                  //Cylinder High
                tfCq_reg.DH_Reg = bDH;                  //Drive/Head
                tfCq_reg.CMD_Reg = bCMD;                //Command

                tfCq_reg.VU_DataFlg = DataFlag.DF_READ_IGNORE;
				iError = ExecuteCommand(ptAtaIO, tfCq_reg);
            }
            else
            {
				byte bCmd = (byte)0xA6;  						
				byte bSC = (byte)(0xff & usStartSector);			
				// Other generations also carry bits 8-11 of usStartSector in the low nibble of
				// Sector Number; e.g. usStartSector 0x123 gives Sector Count 0x23 and Sector
				// Number low nibble 0x1.
				byte bSN = (byte)((0x0f & (usStartSector >> 8)) | (bySeekCriteria << 4));		
				byte bCL = (byte)(0xff & uiPhysCylinder);			
				byte bCH = (byte)(0xff & (uiPhysCylinder>>8));	
				byte bCLEx = (byte)(0xff & (uiPhysCylinder>>16));

				byte bDH = (byte)0xA0; //Drive selection
				bDH |= byPhysHead; 
				byte bEndCmd = (byte)0xFE;	

				tfCq_reg = new TaskFileRegStruct();
				tfCq_reg.Init();

				tfCq_reg.bEnableRegEx = true;
				tfCq_reg.FT_Reg = bCmd;  
				tfCq_reg.SC_RegEx = 0x00;
				tfCq_reg.SC_Reg = bSC;                  //Sector Count: Specified Sector
				tfCq_reg.SN_RegEx = 0x00; 
				tfCq_reg.SN_Reg = bSN;                  //Sector Number: Specified Head
				tfCq_reg.CL_RegEx = bCLEx;
				tfCq_reg.CL_Reg = bCL;                  //Cylinder Low
				tfCq_reg.CH_RegEx = 0x00; 
				tfCq_reg.CH_Reg = bCH;                  //Cylinder High
				tfCq_reg.DH_Reg = bDH;                  //Drive/Head
				tfCq_reg.CMD_Reg = bEndCmd;             //Command

                tfCq_reg.VU_DataFlg = DataFlag.DF_READ_IGNORE;
				iError = ExecuteCommand(ptAtaIO, tfCq_reg);
			}

			// Only DRQ_EXIST leads to the data phase; NO_ERROR means the command ended with no
			// data and becomes WARNING, and any other code is returned as is.
			if(iError != (byte)NorteVexError.DRQ_EXIST)
			{
				if(iError == (byte)NorteVexError.NO_ERROR)
					iError = (byte)NorteVexError.WARNING;
				
				return iError;
			}

			//Read data after seek ready
			ushort usBuf;
			byte byDat;
			int i, j;

			int iCount=0;

			i=0; j=0;
			iCount=0;
			
			while(true)
			{
				// Each pass waits up to the long time and stops when the status DRQ bit (0x08) is
				// clear. Otherwise it reads eight 16-bit words and appends each as low byte then
				// high byte, so one pass adds 16 bytes.
				iError = WaitBusy(WaitLongTime, ref ptAtaIO);
				if((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x00)	 break;
				for (i=0;i<8;i++) 
				{
					usBuf = 0;
					usBuf=(ushort)ReadDATRegister(ref ptAtaIO);
					for(j=0;j<2;j++) 
					{
						byDat = 0;
						if(j == 1)
							byDat=(byte)(usBuf >> 8);
						else 
							byDat=(byte)(usBuf);

						bDat.Add(byDat);
						iCount++;
					}
				}
			}
			
			//Restore the status to Normal_I/O
			m_WaitTime = WaitStandTime;

			// The result is the last WaitBusy code from the loop.
			return iError;
		}
	}
}	//namespace
