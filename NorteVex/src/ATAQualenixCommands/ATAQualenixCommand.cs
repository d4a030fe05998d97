/*
 * Defines vendor-specific drive commands. Each one fills a task file with command register 0xF0
 * and a feature register code that picks the operation, then sends it through the inherited
 * ExecuteCommand or its data-read and data-write variants. Constructors store the DirectIO object
 * and, in most cases, the shared register list in inherited fields. Read commands leave their data
 * in the inherited uiBuffer, and helper methods then parse it. Those helpers build zone tables,
 * look up or edit address/data channel entries, or turn raw head amplitude bytes into values.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVexDirectIO;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Base for the commands below; adds nothing to ATACommand.
	/// </summary>
	public class ATAQualenixCommand : ATACommand
	{
		public ATAQualenixCommand() {}
	}

	#region #################### OEM #################################
	public sealed class ExtErrCode : ATAQualenixCommand
	{
		private UInt32 m_uiErrCode;

		public ExtErrCode(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList	= alComRegisterList;
		}

		public UInt32 uiErrCode
		{
			get			{return m_uiErrCode; 			}
			set			{m_uiErrCode = value; 		}
		}

		/// <summary>
		/// Sends feature 0x1C. The error code is read from the sector count register only when the
		/// command returns 0, so after a failure uiErrCode keeps its previous value.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int iRet;
			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x1C;
			tf.SC_Reg 			= 0x00;
			tf.SN_Reg			= 0x00;
			tf.CL_Reg			= 0x00;
			tf.CH_Reg			= 0x00;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			if(iRet == 0)
			{
				m_uiErrCode = this.ReadSCRegister(ref ptAtaIO);
			}
			return iRet;
		}
	}

	public sealed class SenseNativeAddress : ATAQualenixCommand
	{

		public SenseNativeAddress(DirectIO aioVal, ref ArrayList alComRegisterList)
		{
			diCmd = aioVal;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// Not an override. btFlag goes out in the sector count register, and only the execution
		/// result comes back; no register is read afterwards.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, byte btFlag)
		{
			int iRet;
			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x4b; //75
			tf.SC_Reg 		= btFlag;
			tf.SN_Reg			= 0x00;
			tf.CL_Reg			= 0x00;
			tf.CH_Reg			= 0x00;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			return iRet;
		}
	}
	public sealed class SetUpperNativeAddress : ATAQualenixCommand
	{

		public SetUpperNativeAddress(DirectIO aioVal)
		{
			diCmd = aioVal;
		}

		public SetUpperNativeAddress(DirectIO aioVal, ref ArrayList alComRegisterList)
		{
			diCmd = aioVal;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// Sends only the upper address bytes: bits 8-15 of the sector, and bits 16-23 and 24-31 of
		/// the cylinder. For ulCyl 0x12345678 that gives CylH 0x12 and CylL 0x34; the lower bytes
		/// are not part of this command.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord pAddr)
		{
			int iRet=0;
			byte SecH		= (byte) ((pAddr.uiSct>>8) & 0xFF);
			byte CylH 	= (byte) ((pAddr.ulCyl>>24) & 0xFF);
			byte CylL		= (byte) ((pAddr.ulCyl>>16) & 0xFF);

			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x4A;
			tf.SC_Reg 		= 0x00;
			tf.SN_Reg			= SecH;
			tf.CL_Reg			= CylL;
			tf.CH_Reg			= CylH;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			return iRet;
		}
	}

	public class PhysicalInformation : ATAQualenixCommand
	{
		public ZoneInfo ziData;

		public PhysicalInformation(DirectIO aioVal, ref ArrayList alComRegisterList)
		{
			diCmd = aioVal;
			alRegisterList	= alComRegisterList;
		}

		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nErr = 0;

			TaskFileRegStruct tf = new TaskFileRegStruct();

			tf.Init();
			tf.FT_Reg			= 0x14;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x10;

			// Reads one block. The status register is captured into m_bStatus whether or not the
			// read reported an error.
			nErr = this.ExecuteCommandwithDataRead(ptAtaIO, tf, 1, true);
			m_bStatus = (byte)ReadSTSRegister(ref ptAtaIO);

			return nErr;
		}

		/// <summary>
		/// Parses uiBuffer from a prior IssueCommand. Word 1 holds the head count in its high byte
		/// and the zone count in its low byte; see GetDevBit. Returns the zone count.
		/// </summary>
		public int SetZoneInformation()
		{
			ziData.uiNumPhyHd = GetDevBit(this.uiBuffer[1], 0,8);
			ziData.uiNumZone = GetDevBit(this.uiBuffer[1], 8,8);
			ziData.uiSkewDeg = this.uiBuffer[24];
		
			ziData.uiBegPhyCyl = new UInt32[ziData.uiNumZone];
			ziData.uiNumPhyCyl = new UInt32[ziData.uiNumZone];
			ziData.uiNumPhySct = new UInt32[ziData.uiNumZone];
			ziData.uiEndPhyCyl = new UInt32[ziData.uiNumZone];
			ziData.uiNumCylOfHead = new UInt32[ziData.uiNumPhyHd];

			for (int i=0;i<ziData.uiNumZone; i++)
			{
				// Each zone takes four words starting at word 32 (zone 2 starts at word 40): begin
				// cylinder, cylinder count, then sectors; the fourth word is not read. The end
				// cylinder is begin + count - 1, so begin 100 with count 50 ends at 149.
				int j = i*4+32;
				ziData.uiBegPhyCyl[i] = this.uiBuffer[j];
				ziData.uiNumPhyCyl[i] = this.uiBuffer[j+1];
				ziData.uiNumPhySct[i] = this.uiBuffer[j+2];
				ziData.uiEndPhyCyl[i] = ziData.uiBegPhyCyl[i] + ziData.uiNumPhyCyl[i] - 1;
			}
			// Every head gets the end cylinder of the last zone.
			for(int i =0;i<ziData.uiNumCylOfHead.Length;i++)
			{
				ziData.uiNumCylOfHead[i] = this.ziData.uiEndPhyCyl[ziData.uiEndPhyCyl.GetUpperBound(0)];
			}
			return (int)ziData.uiNumZone;
		}

		/// <summary>
		/// Formats uiData as a binary string padded to 16 digits and takes cnt digits from position
		/// st, counting from the most significant bit. For 0x0410 ("0000010000010000"), st 0 with
		/// cnt 8 gives 4 and st 8 with cnt 8 gives 16.
		/// </summary>
		private UInt32 GetDevBit(UInt32 uiData , int st, int cnt)
		{
			UInt32 ret =0;
			string strBit = Convert.ToString((long)uiData, 2);
			string strFill = strBit.PadLeft(16, '0');
			strBit = strFill.Substring(st, cnt);
			ret = Convert.ToUInt32(strBit, 2);
			return ret;
		}
	}
	public sealed class ReadChanelTable : ATAQualenixCommand
	{
		public ReadChanelTable(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// Feature 0x11 with sector count 0x43, reading iBlock blocks.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, int iBlock)
		{
			TaskFileRegStruct tf = new TaskFileRegStruct();
			int nErr = 0;
			tf.Init();
			tf.FT_Reg			= 0x11;
			tf.SC_Reg 		= 0x43;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x10;
			nErr = this.ExecuteCommandwithDataRead(ptAtaIO, tf, iBlock, false);
			return nErr;
		}

		/// <summary>
		/// Each entry holds an address in bits 8-15 and data in bits 0-7. An address-0 entry is a
		/// bank header that decides whether the following entries are searched. Bank 0 needs header
		/// data 0; banks 1-3 need all bits of 0x40, 0x80 or 0xC0 set, so a 0xC0 header also selects
		/// banks 1 and 2. Returns the first matching index, or -1.
		/// </summary>
		public int SearchBankData(byte bank, byte btAddrs, UInt32[] uiChTable)
		{
			int i;
			byte btBank;
			byte btIsPrint=0;
			// Bank numbers above 3 are treated as bank 0.
			switch(bank)
			{
				case 0:
					btBank = 0x00; break;
				case 1:
					btBank = 0x40; break;
				case 2:
					btBank = 0x80; break;
				case 3:
					btBank = 0xC0; break;
					default:
					btBank = 0x00; break;
			}
			for(i=0;i<uiChTable.GetLength(0);i++)
			{
				byte btEntryAddr = (byte)((uiChTable[i]>>8)&0xFF);
				byte btEntryData = (byte)((uiChTable[i])&0xFF);
				if(btEntryAddr == 0)
				{
					if(btBank == 0)
					{
						if(btEntryData == 0)	btIsPrint = 1;
						else btIsPrint = 0;
					}
					else
					{
						if((btEntryData & btBank) == btBank) btIsPrint = 1;
						else btIsPrint = 0;
					}
				}
				else
				{
					// Entries before the first header are skipped because btIsPrint starts at 0.
					// Address 0 never matches here, since such entries take the header branch.
					if(btIsPrint == 1)
					{
						if(btEntryAddr == btAddrs)
						{
							return i;
						}
					}
				}
			}
			return (-1);
		}
		/// <summary>
		/// Returns 0 when the address is not found, which cannot be told apart from a stored 0.
		/// </summary>
		public byte GetChanelData(byte bank, byte btAddrs, UInt32[] uiChTable)
		{
			int i = this.SearchBankData(bank, btAddrs, uiChTable);
			byte btRet;
			if(i != -1)
				btRet =  (byte)(uiChTable[i] & 0xFF);
			else
				btRet = 0;
			return btRet;
		}
		/// <summary>
		/// Ignores banks and returns the data of the first entry with this address anywhere in the
		/// table, or 0.
		/// </summary>
		public byte GetChanelData(byte btAddrs, UInt32[] uiChTable)
		{
			byte btRet = 0;
			for(int i=0; i<uiChTable.GetLength(0); i++)
			{
				byte btEntryAddr = (byte) ((uiChTable[i] >> 8) & 0xff);
				if(btEntryAddr==btAddrs)
				{
					btRet = (byte) ((uiChTable[i]) & 0xFF);
					break;
				}
			}
			return btRet;
		}
		/// <summary>
		/// Rewrites the entry found within the bank as address&lt;&lt;8 plus data. Returns its
		/// index, or -1 with the table unchanged.
		/// </summary>
		public int SetChanelData(byte bank, byte btAddrs, byte btData, ref UInt32[] uiChTable)
		{
			int i = this.SearchBankData(bank, btAddrs, uiChTable);
			if(i != -1)
			{
				UInt32 ui = (uint)btAddrs<<8;
				ui += btData;
				uiChTable[i] = ui;
			}
			return i;
		}
		/// <summary>
		/// Bank-less version of the edit. When no entry matches, the returned i equals the table
		/// length rather than -1.
		/// </summary>
		public int SetChanelData(byte btAddrs, byte btData, ref UInt32[] uiChTable)
		{
			int i;
			for(i=0; i<uiChTable.GetLength(0); i++)
			{
				byte btEntryAddr = (byte) ((uiChTable[i] >> 8) & 0xff);
				if(btEntryAddr==btAddrs)
				{
					UInt32 ui = (uint)btAddrs<<8;
					ui += btData;
					uiChTable[i] = ui;
					break;
				}
			}
			return i;
		}
	}

	public sealed class WriteChanelTable : ATAQualenixCommand
	{
		public WriteChanelTable(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// Feature 0x12 writes uiData as iBlock blocks; VU_DataFlg 0x20 marks a write, where reads
		/// use 0x10.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, UInt32[] uiData, int iBlock)
		{
			TaskFileRegStruct tf = new TaskFileRegStruct();
			int nErr = 0;
			tf.Init();
			tf.FT_Reg			= 0x12;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x20;
			nErr = this.ExecuteCommandwithDataWrite(ptAtaIO, tf, uiData, iBlock, true);
			return nErr;
		}
	}
	public sealed class ReadDriveParam : ATAQualenixCommand
	{
		public ReadDriveParam(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// Feature 0x23, reading iBlock blocks into uiBuffer.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, int iBlock)
		{
			TaskFileRegStruct tf = new TaskFileRegStruct();
			int nErr = 0;
			tf.Init();
			tf.FT_Reg			= 0x23;
			tf.DH_Reg			= 0xA0;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x10;
			nErr = this.ExecuteCommandwithDataRead(ptAtaIO, tf, iBlock, false);
			return nErr;
		}

		/// <summary>
		/// Unpacks the first 256 words of uiBuffer into 512 bytes, high byte first. It then stores
		/// 255 minus the byte at start+i, so 0x30 (48) becomes 207. start plus the array length
		/// must not exceed 512.
		/// </summary>
		public void GetHdAmpIniW(ref int[] HeadAmpIni, int start)
		{
			int i;
			byte btRawAmp;
			byte[] uiData = new byte[512];
			for(i=0; i<uiData.GetLength(0)/2; i++)
			{
				uiData[i*2+0] = (byte)((uiBuffer[i]>>8) & 0xff);
				uiData[i*2+1] = (byte)((uiBuffer[i]>>0) & 0xff);
			}

			for(i=0; i<HeadAmpIni.GetLength(0); i++)
			{
				btRawAmp = uiData[(start+i)];
				HeadAmpIni[i] = 255-btRawAmp;
			}
		}

		/// <summary>
		/// For each head, averages bytes start+ioff*NumZone+1 through start+ioff*NumZone+NumZone-1,
		/// leaving out the first zone's byte. With NumZone 4, start 10 and head 1, those are bytes
		/// 15 to 17.
		/// </summary>
		public void GetHdAmpIniW(ref int[] HeadAmpIni, int start, int NumZone)
		{
			int i,ioff;
			byte btRawAmp;
			byte[] uiData = new byte[512];
			for(i=0; i<uiData.GetLength(0)/2; i++)
			{
				uiData[i*2+0] = (byte)((uiBuffer[i]>>8) & 0xff);
				uiData[i*2+1] = (byte)((uiBuffer[i]>>0) & 0xff);
			}

			for(ioff=0; ioff<HeadAmpIni.GetLength(0); ioff++)
			{
				float total=0;
				for(i=1; i<NumZone; i++)
				{
					btRawAmp = uiData[(start+i+ioff*NumZone)];
					total += btRawAmp;
				}
				total = total / (NumZone - 1);
				// The average is cut to a byte before being subtracted from 255.
				HeadAmpIni[ioff] = 255-(byte)total;
			}
		}
	}

	public sealed class ECCDisableMode : ATAQualenixCommand
	{
		public ECCDisableMode(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// The comparison is exact and case-sensitive, so any string other than "ON", including
		/// null, sends the off code.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, string sMode)
		{
			int nErr = 0;
			if(sMode == "ON")
			{
				nErr = this.ModeOn(ptAtaIO);
			}
			else 
			{
				nErr = this.ModeOff(ptAtaIO);
			}
			return nErr;
		}

		/// <summary>
		/// Feature 0x2E turns the mode on and 0x2F turns it off. DH_Reg is not set, so it stays at
		/// whatever Init gives.
		/// </summary>
		private int ModeOn(PortInfo ptAtaIO)
		{
			int iRet=0;
			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x2E;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			return iRet;
		}

		private int ModeOff(PortInfo ptAtaIO)
		{
			int iRet=0;
			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x2F;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			return iRet;

		}

	}

	public sealed class ParamAjustMode : ATAQualenixCommand
	{
		public ParamAjustMode(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList	= alComRegisterList;
		}

		/// <summary>
		/// Same "ON"/other switch as above, using feature codes 0x34 and 0x35.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, string sMode)
		{
			int nErr = 0;
			if(sMode == "ON")
			{
				nErr = this.ModeOn(ptAtaIO);
			}
			else 
			{
				nErr = this.ModeOff(ptAtaIO);
			}
			return nErr;
		}

		private int ModeOn(PortInfo ptAtaIO)
		{
			int iRet=0;
			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x34;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			return iRet;
		}

		private int ModeOff(PortInfo ptAtaIO)
		{
			int iRet=0;
			TaskFileRegStruct tf = new TaskFileRegStruct();
			tf.Init();
			tf.FT_Reg			= 0x35;
			tf.CMD_Reg		= 0xF0;
			tf.VU_DataFlg	= 0x00;
			iRet = this.ExecuteCommand(ptAtaIO, tf);
			return iRet;

		}
	}
	#endregion #################### OEM #################################
}
