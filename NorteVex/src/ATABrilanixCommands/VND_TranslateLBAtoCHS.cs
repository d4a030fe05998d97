/*
 * Translates an LBA to a CHS address through a vendor non-data command, features 0xEC, and reads
 * the answer back from the task file. IssueCommand loads the LBA and has to run first.
 * GetCHSAddress then reads a 16-bit cylinder, head and sector. GetCHS48BitAddress also adds a
 * third cylinder byte and, when the data register is disabled, takes the sector from the
 * previous-parameter registers.
 */
using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;


namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Translate LBA to CHS
	/// </summary>
	///======================================================================
	public sealed class VND_TranslateLBAtoCHS : ATABrilanixCommand
	{
		public	VND_TranslateLBAtoCHS(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct Hddinfo)
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = Hddinfo;
		}
		public	VND_TranslateLBAtoCHS(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = Hddinfo;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;
		}
		~VND_TranslateLBAtoCHS()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA)
		{
			int iRet;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();

			// The address fields come from LBA_to_TFAddressReg; Sector Count, Features and Command
			// are then overwritten.
			tf_reg = LBA_to_TFAddressReg(ptAtaIO, ulLBA, m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
			tf_reg.SC_Reg = 0x00;	//Sector Count
			tf_reg.FT_Reg = 0xEC;	//Command
			tf_reg.CMD_Reg = 0xFE;

			tf_reg.VU_DataFlg = DataFlag.DF_NONDATA_IGNORE;

			//Issue LBA->CHS command.
			iRet = ExecuteCommand(ptAtaIO, tf_reg);

			return iRet;
		}
		public void GetCHSAddress(PortInfo ptAtaIO, ref CHSRecord chsAddr)
		{
            ulong t;
			ulong ulCL = ReadCLRegister(ref ptAtaIO);
			
			t = ReadCHRegister(ref ptAtaIO);
			
			// Cylinder is CH*256 + CL; e.g. CH 0x01 and CL 0x2C give 300.
			chsAddr.ulCyl = (t << 8) + ulCL;
			
			
			byte  btDH = (byte)ReadDHRegister(ref ptAtaIO);
			
			//Mask Upper 4 bits of DH. It is 0xA or 0xE
            chsAddr.btHd		= (byte)(btDH & 0x0f);
			// The sector number is read from the data register word.
			chsAddr.uiSct		= ReadDATRegister(ref ptAtaIO);
		}
		//For supporting 48bit LBA
		public int GetCHS48BitAddress(PortInfo ptAtaIO, ref CHSRecord chsAddr, bool isDisableDataReg)
		{
			ulong t;
			ulong ulCL;
            uint S;
            int iRet = (int)NorteVexError.NO_ERROR;
			byte btDH;
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();

			ulCL    = ReadCLRegister(ref ptAtaIO);
            t = ReadCHRegister(ref ptAtaIO);
			chsAddr.ulCyl = (t << 8) + ulCL;
			
			btDH = (byte)ReadDHRegister(ref ptAtaIO);
			
			//Mask Upper 4 bits of DH. It is 0xA or 0xE.
			chsAddr.btHd = (byte)(btDH & 0x0f);

			// With the data register disabled, the sector and the top cylinder byte come from
			// VND_GetPreviousParameters. E.g. preCylL 0x02 adds 0x20000 to the cylinder, and
			// preSnum 0x01 with preScnt 0x10 gives sector 0x110. If that command fails, uiSct is
			// left unchanged and its error is returned.
			if (isDisableDataReg)
			{
				var prevParamsCmd = new VND_GetPreviousParameters(diCmd, ref alRegisterList);

				iRet = prevParamsCmd.IssueCommand(ptAtaIO);

				m_bStatus = prevParamsCmd.m_bStatus;
				if (iRet == (int)NorteVexError.NO_ERROR) 
				{
					t = prevParamsCmd.preCylL;
				    
					chsAddr.ulCyl += (t << 16);
                
					S = prevParamsCmd.preSnum;
					S = S << 8;
					chsAddr.uiSct = S;
					chsAddr.uiSct += prevParamsCmd.preScnt;
				} 
			}
			else
			{
				chsAddr.uiSct		= ReadDATRegister(ref ptAtaIO);

				// Writing 0x82 to Device Control sets the HOB bit, so Cylinder Low reads back its
				// previous byte, bits 16-23 of the cylinder; DISABLE_IRQ is written back
				// afterwards.
				WriteDevCtrlRegister(ref ptAtaIO, 0x82);

				ulCL    = ReadCLRegister(ref ptAtaIO);
				chsAddr.ulCyl += (ulCL << 16);
				
				WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
			}

			return iRet;
		}
	}
}
