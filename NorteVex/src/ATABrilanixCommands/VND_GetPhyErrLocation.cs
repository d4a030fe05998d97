using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
	#region Vendor_Get_Physical_Error_Location
	/// <summary>
	/// Command Class : Vendor_Get_Physical_Error_Location
	/// </summary>
	public sealed class VND_GetPhyErrLocation : ATABrilanixCommand
	{
		/// <summary>
		/// Constructor : Command Class
		/// </summary>
		/// <param name="diOrg">DirectIO Object</param>
		/// <param name="alComRegisterList">Command Resister List</param>
        public VND_GetPhyErrLocation(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			// The command shares the caller's register list object rather than taking a copy.
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}

		#region Execute Command Method
		/// <summary>
		/// Execute Command
		/// </summary>
		/// <returns>result code (0 = Normal)</returns>
		/// <param name="ptAtaIO">Port Information</param>
        public override int IssueCommand(PortInfo ptAtaIO)
		{
			int iRet = 0;
            TaskFileRegStruct joInTaskFile = new TaskFileRegStruct();
			joInTaskFile.Init();
			// 0xA0 with device bit 0 clear selects device 0.
			joInTaskFile.DH_Reg = 0xA0 | (byte)0x00;      //Device Select 
			joInTaskFile.FT_Reg = (byte)0xAC;             //Features
			joInTaskFile.CMD_Reg = (byte)0xFA;            //Command(Vendor_Get_Physical_Error_Location)
			joInTaskFile.VU_DataFlg = DataFlag.DF_NONDATA;
			// The code returned is always the one from GetStatus, read after the command has run.
			iRet = ExecuteCommand(ptAtaIO, joInTaskFile);
			iRet = GetStatus(ref ptAtaIO);
			return iRet;
		}
		/// <summary>
		/// Execute Command
		/// </summary>
		/// <returns>result code (0 = Normal)</returns>
		/// <param name="ptAtaIO">Port Information</param>
		/// <param name="bOption">Sector count register value</param>
        public override int IssueCommand(PortInfo ptAtaIO, byte bOption)
		{
			int iRet = 0;
            TaskFileRegStruct joInTaskFile = new TaskFileRegStruct();
			joInTaskFile.Init();
			// The caller's byte goes into the sector count register as is, with no range check.
			joInTaskFile.SC_Reg = bOption;    //Aggressiveness
			joInTaskFile.DH_Reg = 0xA0 | (byte)0x00;      //Device Select 
			joInTaskFile.FT_Reg = (byte)0xAC;             //Features
			joInTaskFile.CMD_Reg = (byte)0xFA;            //Command(Vendor_Get_Physical_Error_Location)
			joInTaskFile.VU_DataFlg = DataFlag.DF_NONDATA;
			iRet = ExecuteCommand(ptAtaIO, joInTaskFile);
			iRet = GetStatus(ref ptAtaIO);
			return iRet;
		}
		#endregion

		/// <summary>
		/// Get CHS Address
		/// </summary>
		/// <param name="ptAtaIO">ATA IO Port Information</param>
		/// <param name="chsAddr">CHS Address Structure</param>
        public void GetCHSAddress(PortInfo ptAtaIO, ref CHSRecord chsAddr)
		{
			ulong ulCyl;
			ulong ulCylH;
			byte btReadReg;

			// Cylinder low and cylinder high must be read back after IssueCommand, while they
			// still hold the error location.
			ulCyl = ReadCLRegister(ref ptAtaIO);
			ulCylH = ReadCHRegister(ref ptAtaIO);
			// For example, high 0x12 and low 0x34 give cylinder 0x1234.
			chsAddr.ulCyl = (ulCylH << 8) + ulCyl;

			btReadReg = (byte)ReadDHRegister(ref ptAtaIO);
			// Only the low four bits of the device/head register hold the head. For example, 0xA5
			// gives head 5.
			chsAddr.btHd = (byte)(btReadReg & 0x0F);

			// The sector comes from the data register, not the sector number register.
			chsAddr.uiSct = ReadDATRegister(ref ptAtaIO);
		}

		/// <summary>
		/// Get CHS 48bit Address
		/// </summary>
		/// <param name="ptAtaIO">ATA IO Port Information</param>
		/// <param name="chsAddr">CHS Address Structure</param>
		/// <param name="isDisableDataReg">Whether or not to use Data reg for reading(true: do not use)</param>
        public void GetCHS48BitAddress(PortInfo ptAtaIO, ref CHSRecord chsAddr, bool isDisableDataReg)
		{
			ulong ulCyl;
			ulong ulCylH;
			byte btReadReg;

			ulCyl = ReadCLRegister(ref ptAtaIO);
			ulCylH = ReadCHRegister(ref ptAtaIO);
			// This is the low 16 bits of the cylinder. Bits 16 to 23 are added below by one of two
			// paths.
			chsAddr.ulCyl = (ulCylH << 8) + ulCyl;

			btReadReg = (byte)ReadDHRegister(ref ptAtaIO);
			chsAddr.btHd = (byte)(btReadReg & 0x0F);

			if (isDisableDataReg)
			{
				#region Previous with 48bitLBA
				int iRet = 0;
				uint snum;

                // This runs a second command on the same DirectIO and register list, so later
                // register reads reflect that command.
                VND_GetPreviousParameters VND_PREVIOUS = new VND_GetPreviousParameters(diCmd, ref alRegisterList);
				iRet = VND_PREVIOUS.IssueCommand(ptAtaIO);

				// On failure the cylinder keeps only its low 16 bits and uiSct keeps whatever the
				// caller passed in.
				if (iRet == 0)
				{
					ulCyl = VND_PREVIOUS.preCylL;
					// For example, preCylL 0x01 on top of 0x1234 gives cylinder 0x011234.
					chsAddr.ulCyl += ulCyl << 16;
					snum = VND_PREVIOUS.preSnum;
					// For example, preSnum 0x02 and preScnt 0x10 give sector 0x0210.
					chsAddr.uiSct = snum << 8;
					chsAddr.uiSct += VND_PREVIOUS.preScnt;
				}
				#endregion
			}
			else
			{
                // The data register must be read before the device control write, while normal
                // register access is still in effect.
                chsAddr.uiSct = ReadDATRegister(ref ptAtaIO);

                // 0x82 sets HOB (bit 7) together with nIEN (bit 1), so the next cylinder low read
                // returns the previous high-order byte.
                WriteDevCtrlRegister(ref ptAtaIO, 0x82);

                ulCyl = ReadCLRegister(ref ptAtaIO);
                chsAddr.ulCyl += ulCyl << 16;

                // This clears HOB and keeps nIEN, so later register reads return current values
                // again.
                WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);    //Reset Bit Disable
			}
		}
    }
	#endregion
}
