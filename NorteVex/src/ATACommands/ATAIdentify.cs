/*
 * Sends IDENTIFY DEVICE (0xEC) and turns the returned identify block into drive properties.
 * IssueCommand reads one block into the inherited uiBuffer and then runs the parsers over it in
 * turn. Each parser reads fixed word indexes, so the buffer must hold at least 160 words, since
 * word 159 is the highest one read. Each parser stores its result in a private field that a
 * read-only property exposes, and most also return it. Until IssueCommand has run, or a caller has
 * passed its own buffer to the public parsers, the properties hold null, zero or the field
 * defaults.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Class of IDENTIFY DEVICE command
	/// </summary>
	public sealed class ATAIdentify : ATACommand
	{
		/// <summary>
		/// The string fields stay null until their parser has run.
		/// </summary>
		private string m_strModel = null;
		private string m_strSNumber = null;
		private string m_strMaxLBA = null;
		private string m_strFirmware = null;
		private string m_strFirmwareMinor = null;
		private bool m_is48BitLBASupported = false;
		private byte m_bSecurityLocked;
		private byte m_bSMARTSupport;
		private byte m_bSMARTMode;
		private ushort m_usStandbyMode;
		private byte m_byInterFace;
		/// <summary>
		/// Look-ahead, write cache, error logging and auto-reassign read as true until their
		/// parsers overwrite them.
		/// </summary>
		private bool m_blLookahead = true;
		private bool m_blWriteCache = true;
		private bool m_blErrorLogging = true;
		private bool m_blAutoReassign = true;
		/// <summary>
		/// Starts empty because SetCheckiVDR appends to it rather than assigning it.
		/// </summary>
		private string m_striVDR = "";
		private byte m_bySATASpeed;
		private byte m_bSecure;

		public ATAIdentify(DirectIO diOrg)
		{
			diCmd = diOrg;
		}
		public ATAIdentify(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		~ATAIdentify()
		{
		}

		//
		// Get function
		//
		public string strModel
		{ get { return m_strModel; } }
		public string strSNumber
		{ get { return m_strSNumber; } }
		public string strMaxLBA
		{ get { return m_strMaxLBA; } }
		public string strFirmware
		{ get { return m_strFirmware; } }
		public string strFirmwareMinor
		{ get {return m_strFirmwareMinor; } }
		public bool is48BitLBASupported
		{ get { return m_is48BitLBASupported; } }
		public byte bSecurityLocked
		{ get { return m_bSecurityLocked;} }
		public byte bSMARTSupport
		{ get { return m_bSMARTSupport; } }
		public byte bSMARTMode
		{ get { return m_bSMARTMode; } }
		public ushort usStandbyMode
		{ get { return m_usStandbyMode; } }
		public byte byInterFace
		{ get { return m_byInterFace; } }
		public bool blLookahead
		{ get { return m_blLookahead; } }
		public bool blWriteCache
		{ get { return m_blWriteCache; } }
		public bool blErrorLogging
		{ get { return m_blErrorLogging; } }
		public bool blAutoReassign
		{ get { return m_blAutoReassign; } }
		public byte bySATASpeed
		{ get { return m_bySATASpeed; } }
		public string iVDR
		{ get { return m_striVDR; } }
		public byte bSecure
		{ get { return m_bSecure; } }

		//
		// Get SerialNumber
		//
		private void SetSerialNum(ref uint[] buf)
		{
			int i=0;
			m_strSNumber = "";
			// Words 10 to 19 give 20 characters. Each word yields its high byte first and then its
			// low byte, since IDENTIFY strings store the first character of each pair in the high
			// byte. Padding spaces are kept.
			for(i=10;i<=19;i++)
			{
				uint uiTmp = (buf[i]>>8);
				m_strSNumber += ((char)uiTmp).ToString();
				uiTmp = buf[i]&0x000000ff;
				m_strSNumber += ((char)uiTmp).ToString();
			}
		}
		//
		// Get Model
		//
		private void SetModel(ref uint[] buf)
		{
			int i=0;
			m_strModel = "";
			// Words 27 to 46 give the 40-character model, in the same high-byte-first order as the
			// serial number.
			for(i=27;i<=46;i++)
			{
				uint uiTmp = (buf[i]>>8);
				m_strModel += ((char)uiTmp).ToString();
				uiTmp = buf[i]&0x000000ff;
				m_strModel += ((char)uiTmp).ToString();
			}
		}
		//
		// Get Firmware revision
		//
		private void SetFirmware(ref uint[] buf)
		{
			int i=0;
			m_strFirmware = "";
			// Words 23 to 26 give an 8-character revision.
			for(i=23;i<=26;i++)
			{
				uint uiTmp = (buf[i]>>8);
				m_strFirmware += ((char)uiTmp).ToString();
				uiTmp = buf[i]&0x000000ff;
				m_strFirmware += ((char)uiTmp).ToString();
			}
		}
		//
		// Get Firmware Minor revision
		//
		private void SetFirmwareMinor(ref uint[] buf)
		{
			m_strFirmwareMinor = "";
			// Takes both bytes of word 152 but only the high byte of word 153, so the result is
			// always three characters.
			uint uiTmp = (buf[152]>>8);
			m_strFirmwareMinor += ((char)uiTmp).ToString();
			uiTmp = buf[152]&0x000000ff;
			m_strFirmwareMinor += ((char)uiTmp).ToString();
			uiTmp = (buf[153]>>8);
			m_strFirmwareMinor += ((char)uiTmp).ToString();
		}

		//
		// Get MaximumLBA
		//
		private void SetMaxLBA(ref uint[] buf)
		{
			ulong ulMaxLBA;
			// Bit 10 of word 83 (bit 2 of its high byte) marks 48-bit address support and decides
			// which words hold the sector count.
			byte cmdSetSupport = (byte)((buf[83]>>8) & 0x00ff);
			if((cmdSetSupport & 0x04) == 0x04)
			{
				m_is48BitLBASupported = true;
				ulMaxLBA = 0;
				for(int i=0; i<4; i++)
				{
					// Words 100 to 103 each hold 16 bits of the count, least significant word
					// first. For example, word 100 = 0x1234 and word 101 = 0x0001 give 0x11234 =
					// 70196.
					ulMaxLBA |= (ulong)(buf[100+i] & 0x00ff) << (i*16); // Lo byte
					ulMaxLBA |= (ulong)((buf[100+i]>>8) & 0x00ff) << (i*16 + 8); // Hi byte
				}
			}
			else
			{
				m_is48BitLBASupported = false;
				// Without 48-bit support the count is word 61 shifted up 16 bits plus word 60. For
				// example, word 61 = 0x0100 and word 60 = 0 give 0x1000000 = 16777216.
				ulMaxLBA = buf[61]>>8 << 24;
				ulMaxLBA += (buf[61]&0x000000ff) << 16;
				ulMaxLBA += buf[60]>>8 << 8;
				ulMaxLBA += buf[60]&0x000000ff;
			}

			m_strMaxLBA = "";
			// Subtracting one turns the count into the highest addressable LBA, so 16777216 is
			// reported as "16777215". A count of zero stays "0" instead of wrapping to the ulong
			// maximum.
			if( ulMaxLBA > 0 )
			{
				ulMaxLBA -= 1;
			}
			m_strMaxLBA = ulMaxLBA.ToString();
			m_strMaxLBA = m_strMaxLBA.ToUpper();
		}
		//
		// Security Locked status check
		// @return 0:Not supported 1:Disabled 2:Locked 3:Frozen 4:Count Expired
		//
		public byte CheckSecurityLocked(ref uint[] buf)
		{
			// Word 128 holds the security status bits tested below.
			uint ch = buf[128];
			// Security Support
			if( (ch & 0x0002) == 0x0002 )
			{
				m_bSecurityLocked = 2;
				// Security Suspend
				if ((ch & 0x100) == 0x100)
				{
					m_bSecurityLocked = 2;
				}
				else
				{
					m_bSecurityLocked = 1;
				}
				// checking Count Expired
				if( (ch & 0x0010) == 0x0010 )
				{
					// Bit 4 replaces whatever the bit 8 test just chose with 4.
					m_bSecurityLocked = 4;
				}
			}
			else
			{
				m_bSecurityLocked = 0; //Not Support
			}
			// Check freeze lock
			if( (ch & 0x0008) == 0x0008 )
			{
				// The frozen bit (bit 3) is tested last and outside the support check. It
				// therefore gives 3 even when bit 1 is clear, and it also replaces a count-expired
				// 4.
				m_bSecurityLocked = 3;
			}
			return m_bSecurityLocked;
		}

		//
		// SMART functionality check
		// @return 0:Not supported 1:Disabled 2:Enabled
		//
		public byte SetSMARTSupport(ref uint[] buf)
		{
			uint ch = buf[82];
			byte btmp = (byte)(ch & 0x0001);
			if( btmp == 0x01 )
			{
				m_bSMARTSupport = 0;
			}
			else
			{
				m_bSMARTSupport = 1;
			}
			return m_bSMARTSupport;
		}
		//
		// SMART Mode check
		// @return 0:Disable 1:Enable
		//
		public byte SetSMARTMode(ref uint[] buf)
		{
			uint ch = buf[85];
			if( (ch & 0x0001) == 0x0001 )
			{
				m_bSMARTMode = 0;
			}
			else
			{
				m_bSMARTMode = 1;
			}
			return m_bSMARTMode;
		}
		//
		// SMART Error Logging check
		// @return true Enable, false Disable
		//
		public bool SetSMARTErrorLogging(ref uint[] buf)
		{
			uint ch = buf[84];
			if((ch&0x0001) == 0x0001)
			{
				m_blErrorLogging = true;
			}
			else
			{
				m_blErrorLogging = false;
			}
			return m_blErrorLogging;
		}
		//
		// Standby Mode check
		//
		public ushort SetStandbyMode(ref uint[] buf)
		{
			// All of word 2 is kept, cut to 16 bits.
			m_usStandbyMode = (ushort)buf[2];
			return m_usStandbyMode;
		}
		//
		// hard disk supporting interface check (low byte of word 76)
		//
		public ushort SetInterFace(ref uint[] buf)
		{
			// The field is a byte, so the returned ushort never exceeds 255.
			m_byInterFace = (byte)((buf[76])&0x00ff);
			return m_byInterFace;
		}
		//
		// Get Firmware Minor Revision for post processing
		public string GetFirmwareMinorRev(ref uint[] buf, int ProductType)
		{
			// Any ProductType other than 1 or 2 gets an empty string.
			string strFWMinorRev = "";
			if(ProductType == 1) // PATA
			{
				// For PATA the two characters come from word 9 with the low byte first, the
				// reverse of the order used by the other string parsers.
				uint uiTmp = (buf[9]&0x00ff);
				strFWMinorRev +=((char)uiTmp).ToString();
				uiTmp = (buf[9]>>8);
				strFWMinorRev +=((char)uiTmp).ToString();
			}
			else if(ProductType == 2) // SATA
			{
				// For SATA this returns the value cached by SetFirmwareMinor, so it is null until
				// that method or IssueCommand has run.
				strFWMinorRev = this.strFirmwareMinor;
			}
			return strFWMinorRev;
		}
		//
		// Check Look-ahead state
		//
		public bool SetLookahead(ref uint[] buf)
		{
			// Bit 6 of word 85 gives the look-ahead state, and bit 5 gives the write cache state
			// in SetWriteCache.
			if( (buf[85] & 0x40) == 0x40)
			{
				m_blLookahead = true;
			}
			else
			{
				m_blLookahead = false;
			}
			return m_blLookahead;
		}
		//
		// Check Write Cache state
		//
		public bool SetWriteCache(ref uint[] buf)
		{
			if( (buf[85] & 0x20) == 0x20)
			{
				m_blWriteCache = true;
			}
			else
			{
				m_blWriteCache = false;
			}
			return m_blWriteCache;
		}
		//
		// Check AutoReassign state
		//
		public bool GetAutoReassignFlag(ref uint[] buf, int ProductType)
		{
			// For ProductType 1 word 129 is never read. Every other type uses bit 3 of word 129.
			if (ProductType == 1) // for PATA always set arst flag to true.
			{
				m_blAutoReassign = true;
			}
			else if ((buf[129] & 0x0008) == 0x0008)
			{
				 m_blAutoReassign = true;
			}
			else
			{
				m_blAutoReassign = false;
			}

			return m_blAutoReassign;
		}
		//
		// Check SATA link speed
		//
		public byte SetSATASpeed(ref uint[] buf)
		{
			uint ch=buf[76];

			// The highest set bit among bits 3, 2 and 1 of word 76 wins. For example, 0x000E gives
			// 3, 0x0006 gives 2, and a word with none of them set gives 0.
			if((ch&0x0008)==0x0008)
			{
			    m_bySATASpeed = 0x03;
			}
			else if((ch&0x0004)==0x0004)
			{
			    m_bySATASpeed = 0x02;
			}
			else if((ch&0x0002)==0x0002)
			{
			    m_bySATASpeed = 0x01;
			}
			else
			{
				m_bySATASpeed = 0x00;
			}
			return m_bySATASpeed;
		}
		//
		//
		public string DumpIdentify()
		{
			return "";
		}
		//
		//Check iVDR,    Improved Versatility of Drive Rev. 1.0
		//
		public void SetCheckiVDR(ref uint[] buf)
		{
			// Appends four characters from words 157 and 158, high byte first, to the current
			// value without clearing it, so each further call makes the string four characters
			// longer.
			uint ch=0x0000;

			ch = buf[157] >> 8;
			m_striVDR += ((char)ch).ToString();
			ch = buf[157] & (0x00ff);
			m_striVDR += ((char)ch).ToString();

			ch = buf[158] >> 8;
			m_striVDR += ((char)ch).ToString();
			ch = buf[158] & (0x00ff);
			m_striVDR += ((char)ch).ToString();
		}
		//
		// Check secure state
		//
		public void SetCheckSecure(ref uint[] buf)
		{
			// Only bit 0 of word 159 is kept, so the value is 0 or 1.
			m_bSecure = (byte)(buf[159]&0x0001);
		}
		//
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nRet = 0;
			// Builds a task file for device 0xA0 with command 0xEC, then reads one block of data
			// into uiBuffer.
			TaskFileRegStruct taskFileReg = new TaskFileRegStruct();

			taskFileReg.Init();
			IntrptDisable(ptAtaIO, taskFileReg);
			taskFileReg.DH_Reg = 0xA0;	// All device CHS mode
			taskFileReg.CMD_Reg = 0xEC;

			// The parsers below run on uiBuffer whatever this call returns, and the value is later
			// replaced by GetStatus.
			nRet = ExecuteCommandwithDataRead(ptAtaIO, taskFileReg, 1, true);
			//Get Serial Number
			SetSerialNum(ref uiBuffer);
			//Get Model
			SetModel(ref uiBuffer);
			//Get Maximum LBA
			SetMaxLBA(ref uiBuffer);
			//Get Firmware Version
			SetFirmware(ref uiBuffer);
			//Get Firmware Minor Version
			SetFirmwareMinor(ref uiBuffer);
			//Check Security lock
			CheckSecurityLocked(ref uiBuffer);
			//Check SMART supported
			SetSMARTSupport(ref uiBuffer);
			//Check SMART disabled/enabled
			SetSMARTMode(ref uiBuffer);
			//Check Standby timer
			SetStandbyMode(ref uiBuffer);
			//Check Interface Version support
			SetInterFace(ref uiBuffer);
	        

			// GetFirmwareMinorRev and GetAutoReassignFlag need a product type and are not called
			// here, so their values stay at the defaults until a caller runs them.
			SetLookahead(ref uiBuffer);
			SetWriteCache(ref uiBuffer);

			SetSMARTErrorLogging(ref uiBuffer);

			SetCheckiVDR(ref uiBuffer);
			SetCheckSecure(ref uiBuffer);
			SetSATASpeed(ref uiBuffer);

			// Only this status value reaches the caller.
			nRet = GetStatus(ref ptAtaIO);
			return nRet;
		}
	}
}
