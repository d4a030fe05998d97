using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Read Reserved Area
	/// </summary>
	///======================================================================
	public sealed class DFT_ReadReservedArea : ATABrilanixCommand
	{
		const byte DF_READ		= DataFlag.DF_READ;
		const int DRQ_EXIST	= (int)NorteVexError.DRQ_EXIST;
		const int WARNING		= (int)NorteVexError.WARNING;

		public	DFT_ReadReservedArea(NorteVexDirectIO.DirectIO diOrg)
		{
			this.diCmd = diOrg;
		}
		public	DFT_ReadReservedArea(NorteVexDirectIO.DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;
		}
		~DFT_ReadReservedArea()
		{
		}
		/// <summary>
		/// Reads one reserved-area sector at ulLBA into uiRBuffer starting at idx, so uiRBuffer
		/// needs at least idx + 256 elements. Every data-ready pass writes to the same 256 words
		/// from idx.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, ushort usNum, int idx, ref uint[] uiRBuffer)
		{
			int iRet = NO_ERROR;
			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();
			// This assignment replaces what Init set. Features, count and command are set after it
			// so they override anything the address conversion wrote.
			tf_reg = this.LBA_to_TFAddressReg(ptAtaIO, ulLBA, false, false);
			tf_reg.FT_Reg	= 0xA2;	//Features
			tf_reg.SC_Reg	= 0x01;	//Sector Count: 1 sector
			tf_reg.CMD_Reg	= 0xFE;	//Command

			tf_reg.VU_DataFlg	= DF_READ;

			iRet = ExecuteCommand(ptAtaIO, tf_reg);

			// DRQ_EXIST means the drive has data ready. Each pass reads 256 words (one 512-byte
			// sector) and stops on any other WaitBusy result. A command that ends with PASS and no
			// data is reported as WARNING.
			if(iRet == DRQ_EXIST)
			{
				while(true)
				{
					iRet = WaitBusy(m_WaitTime, ref ptAtaIO);
					
					if(iRet == PASS || iRet == WARNING || iRet != DRQ_EXIST)
						break;

					for(int i=0; i<256; i++)
						uiRBuffer[i + idx]	= ReadDATRegister(ref ptAtaIO);
				}
			}
			else if(iRet == PASS)
				iRet = WARNING;
			else if(iRet == WARNING)
			{
				// 0x08 is the ATA status DRQ bit. On WARNING the sector is still read out if the
				// drive offers data.
				if((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08 )
				{
					for(int i=0; i<256; i++)
						uiRBuffer[i + idx]	= ReadDATRegister(ref ptAtaIO);
				}
			}

			//Read ALT_STATUS
			WaitBusy(WaitVeryShort, ref ptAtaIO);
			// The final status is kept in m_bStatus for callers.
			m_bStatus = (byte)ReadSTSRegister(ref ptAtaIO);
			return iRet;
		}
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, int iBlock)
		{
			int iError = (int)NorteVexError.NO_ERROR;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();
			tf_reg = this.LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, m_Hddinfo.Over48BitLBAFlag);
			tf_reg.FT_Reg	= 0xA2;	//Features
			tf_reg.SC_Reg	= 0x01;	//Sector Count: 1 sector
			tf_reg.CMD_Reg	= 0xFE;	//Command

			tf_reg.VU_DataFlg	= DF_READ;

			//Issue Reserved Area Read command.

			iError = ExecuteCommandwithDataRead(ptAtaIO, tf_reg, iBlock, false);

			return iError;
		}
		/// <summary>
		/// Reads usNum sectors as chunks of 256 followed by the remainder. For example, usNum 600
		/// gives 256 at ulLBA, 256 at ulLBA+256, then 88 at ulLBA+512. The first chunk that does
		/// not end with PASS ends the read and gives the result. i counts the sectors placed
		/// in uiRBuffer. On return the caller's uiBuffer reference is replaced by a new array of
		/// usNum*256 words.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, ushort usNum, ref uint[] uiBuffer)
		{
			int iRet = NO_ERROR;
			uint[]	uiRBuffer = new uint[usNum * 256];
			int i = 0;
			byte numsectors = 1;

			// The sector count register is 8 bits wide, and 0 means 256. The chunk loop only runs
			// when usNum >= 256, so it always sends 0.
			if(usNum >= 256)
				numsectors = 0x00;	// Sector Count: 0x00 --> 256 sectors
			else
				numsectors = (byte)usNum;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();

			/*
			Execute command if the data length to be sent is 256/65536 sectors or less.
			*/
			for(int idx=0; idx < usNum/256 && iRet == NO_ERROR; idx++) 
			{
				tf_reg.Init();
				tf_reg = this.LBA_to_TFAddressReg(ptAtaIO, ulLBA + (ulong)(idx*256), m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
				tf_reg.FT_Reg	= 0xA2;				//Features
				tf_reg.SC_Reg	= numsectors;		//Sector Count
				tf_reg.CMD_Reg	= 0xFE;				//Command

				tf_reg.VU_DataFlg	= DF_READ;

				iRet = ExecuteCommand(ptAtaIO, tf_reg);
				
				if(iRet == DRQ_EXIST)
				{
					while(true)
					{
						iRet = WaitBusy(m_WaitTime, ref ptAtaIO); 

						if(iRet == PASS || iRet == WARNING || iRet != DRQ_EXIST)
							break;

						for(int j=256*i;j<256*(i+1);j++) 
							uiRBuffer[j]=ReadDATRegister(ref ptAtaIO);

						i++;
					}
				}
				else if(iRet == PASS)
				{
					// With PASS and no data, the slot for this sector is filled from the first 256
					// words of the caller's incoming uiBuffer, so that array needs at least 256
					// elements.
					for(int j=0; j<256; j++) 
						uiRBuffer[256*i+j] = uiBuffer[j];
		
					i++;
					iRet = WARNING;
				}
				else if(iRet == WARNING)
				{
					if((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08)
					{
						for(int j=256*i; j<256*(i+1); j++) 
							uiRBuffer[j] = ReadDATRegister(ref ptAtaIO);
					}

					i++;
				}
			}

			//Execute command.
			if(usNum%256 != 0 && iRet == NO_ERROR) 
			{
				// This is the remainder after the full chunks, e.g. 600 % 256 = 88.
				numsectors = (byte)(usNum % 256);	// Sector Count: remaining sectors

				tf_reg.Init();
				// Integer division rounds down, so this starts right after the last full chunk,
				// e.g. 600/256*256 = 512.
				tf_reg = this.LBA_to_TFAddressReg(ptAtaIO, ulLBA + (ulong)(usNum / 256 * 256), m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
				tf_reg.FT_Reg	= 0xA2;				//Features
				tf_reg.SC_Reg	= numsectors;		//Sector Count
				tf_reg.CMD_Reg	= 0xFE;				//Command

				tf_reg.VU_DataFlg	= DF_READ;

				iRet = ExecuteCommand(ptAtaIO, tf_reg);
				
				if(iRet == DRQ_EXIST)
				{
					while(true)
					{
						iRet = WaitBusy(m_WaitTime, ref ptAtaIO);

						if(iRet == PASS || iRet == WARNING || iRet != DRQ_EXIST)
							break;

						for(int j=256*i; j<256*(i+1); j++) 
							uiRBuffer[j] = ReadDATRegister(ref ptAtaIO);

						i++;
					}
				}
				else if(iRet == PASS)
				{
					for(int j=0;j<256;j++)
						uiRBuffer[256*i+j] = uiBuffer[j];
		
					i++;
					iRet = WARNING;
				}
				else if(iRet == WARNING)
				{
					if((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08)
					{
						for(int j=256*i; j<256*(i+1); j++) 
							uiRBuffer[j] = ReadDATRegister(ref ptAtaIO);

						i++;
					}
				}
			}

			//Read ALT_STATUS
			WaitBusy(WaitVeryShort, ref ptAtaIO);
			this.m_bStatus = (byte)ReadSTSRegister(ref ptAtaIO);
			uiBuffer = uiRBuffer;
			return iRet;
		}
	}
}	//namespace
