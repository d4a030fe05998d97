/*
 * Reads a drive's EEPROM image with vendor memory-read commands and derives a serial number, a
 * model-type flag and a head pairing table from it. GetEEPROM, GetVirtualEEPROM and the two
 * bare-POR sequences enter mode 1 before reading, retrying a few times, and send mode 0
 * afterwards; the words read are left in the public buffer. GetEEPROM and GetVirtualEEPROM size
 * the read from the HDD info, while the bare-POR methods look at the image's E2PR tag and model
 * code to choose the size and fill stSerialNo themselves. GetSerialNo, GetModelType and
 * GetHeadComversionTable only parse buffer, so a successful read must come first.
 */
using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.ATATestSequence;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// This class provides a function of reading information from EEPROM.
	/// </summary>
	internal class BrilanixReadEEPROM : ATABrilanixTests
	{
		/// <summary>
		/// Byte offsets into the EEPROM image at which GetHeadComversionTable starts reading one
		/// value per head.
		/// </summary>
		private const int MR_HEADCOMVERSION_TABLE = 24;
		private const int HEADCOMVERSION_TABLE_10 = 20;
		private const int HEADCOMVERSION_TABLE_25 = 36;
		private const int HEADCOMVERSION_TABLE_BRK = 254;
		private const int HEADCOMVERSION_TABLE_35 = 590;
		private const int HEADCOMVERSION_TABLE_GMK = 588;
		private const int HEADCOMVERSION_TABLE_INDEX_GMN = 20;
		private const int HEADCOMVERSION_TABLE_INDEX_JPK = 1530;
		private const int HEADCOMVERSION_TABLE_INDEX_EG7 = 1668;

		//<-1.06 Support 2 heads model
		private const int NUMOFMAXHEAD_10 = 2;
		//->
		private const int MPA_NUMOFMAXHEAD = 2; //for MPA
		private const int NUMOFMAXHEAD_25 = 4;
		private const int NUMOFMAXHEAD_BRK = 6;
		private const int NUMOFMAXHEAD_VN = 6;
		/// <summary>
		/// Besides serving as a head count, this value is passed as the memory zone number in
		/// GetVirtualEEPROM.
		/// </summary>
		private const int NUMOFMAXHEAD_KF = 10;
		//->
		//<-1.06 Support 2 heads model
		private const int NUMOFMAXHEAD_QUAD = 4;
		private const int NUMOFMAXHEAD_DUO = 2;
		//->

		private byte READ_EEPROM = 6;
		/// <summary>
		/// Image sizes in bytes; SetSerialNumber compares them with a byte array's length before
		/// reading far offsets.
		/// </summary>
		private const ushort E2PROM_LEN_256 = 256;
		private const ushort E2PROM_LEN_512 = 512;
		private const ushort E2PROM_LEN_1024 = 1024;
		private const ushort E2PROM_LEN_2048 = 2048;
		private const ushort E2PROM_LEN_4096 = 4096;
		/// <summary>
		/// Last image size chosen by GetEEPROM or GetVirtualEEPROM; the bare-POR methods use their
		/// own local lengths and leave this field untouched.
		/// </summary>
		public	ushort E2PROM_LENGTH;

		/// <summary>
		/// Serial text built by GetSerialNo; empty until it runs.
		/// </summary>
		private string strSerialNo = "";
		/// <summary>
		/// Image words from the last successful read; each element is treated as one 16-bit word,
		/// as GetSerialNo splits it into a high and a low byte.
		/// </summary>
		public uint[] buffer = new uint[512];
		//added for BigBear
		public string[] stSerialNo = new string[2];

		//Prepare moduleParameters and PairDefinition
		private byte ModelType;

		/// <summary>
		/// Head values that belong together as a pair. GetHeadComversionTable overwrites a row with
		/// 0xFF once it is used, and the change lasts for this instance, so a second call can match
		/// fewer pairs.
		/// </summary>
		private byte[,] PairDefinition = new byte[,]
			{
				{0, 1}, 
				{2, 3}, 
				{4, 5}, 
				{6, 7}, 
				{8, 9}
			};

		/// <summary>
		/// Rows of physical head indexes, with 0xFF in the second column for an unpaired head; null
		/// until GetHeadComversionTable builds it.
		/// </summary>
		private byte[,] m_PairTable;

		//Serial Number
		public string SerialNo
		{
			get{return strSerialNo;}
		}

		public byte[,] pPairTable
		{
			get{return m_PairTable;}
		}

		public byte pModelType
		{
			get{return ModelType;}
		}
		/// <summary>
		/// This constructor of BrilanixReadEEPROM class is to redirect a argment DirectIO class instance, 
		/// 2-Port Structure and HDDInfo Structure to member construct of this class.
		/// </summary>
		/// <param name="diTest">Specified argument to redirect private construct of m_diTest.</param>
		/// <param name="ptAtaIO">Specified Set to private construct m_ptAtaIO.</param>
		public BrilanixReadEEPROM(DirectIO diTest, PortInfo ptAtaIO)
		{
			// No HDD info is taken here, so m_Hddinfo stays as the base class holds it, although
			// the read methods below branch on it.
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
		}

		//overloaded constructor to able to return command log data.
		/// <summary>
		/// This constructor of BrilanixReadEEPROM class is to redirect a argment DirectIO class instance, 
		/// 2-Port Structure and HDDInfo Structure to member construct of this class.
		/// </summary>
		/// <param name="diTest">Specified argument to redirect private construct of m_diTest.</param>
		/// <param name="ptAtaIO">Specified Set to private construct m_ptAtaIO.</param>
		/// <param name="alCommandList">Specified log list object.</param>
		public BrilanixReadEEPROM(DirectIO diTest, PortInfo ptAtaIO, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			// The caller's list object is handed to every command this class creates.
			m_alCommandLIst = alCommandList;
		}
		/// <summary>
		/// This constructor of BrilanixReadEEPROM class is to redirect a argment DirectIO class instance, 
		/// 2-Port Structure and HDDInfo Structure to member construct of this class.
		/// </summary>
		/// <param name="diTest">Specified argument to redirect private construct of m_diTest.</param>
		/// <param name="ptAtaIO">Specified Set to private construct m_ptAtaIO.</param>
		/// <param name="Hddinfo">Specified Set to private construct m_Hddinfo.</param>
		public BrilanixReadEEPROM(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
		}
		//overloaded constructor to able to return command log data.
		/// <summary>
		/// This constructor of BrilanixReadEEPROM class is to redirect a argment DirectIO class instance, 
		/// 2-Port Structure and HDDInfo Structure to member construct of this class.
		/// </summary>
		/// <param name="diTest">Specified argument to redirect private construct of m_diTest.</param>
		/// <param name="ptAtaIO">Specified Set to private construct m_ptAtaIO.</param>
		/// <param name="Hddinfo">Specified Set to private construct m_Hddinfo.</param>
		/// <param name="alCommandList">Specified log list object.</param>
		public BrilanixReadEEPROM(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
			m_alCommandLIst = alCommandList;
		}
		
		/// <summary>
		/// This procedure is the sequence of issuing command of Memory Display.
		/// </summary>
		public int GetEEPROM()
		{
			int iRtn = -1;
			// The size comes from the HDD info, not from the image: Category 8 is tested before
			// FirmwareGeneration, so it gets 512 bytes even on generation 1.
			if ( m_Hddinfo.Category == 8 )	//<1.11> ZEPH IOUT #Dread
			{
				E2PROM_LENGTH = E2PROM_LEN_512;
			}
			else if( m_Hddinfo.FirmwareGeneration == 1 )
			{
				E2PROM_LENGTH = E2PROM_LEN_4096;
			}
			else if( m_Hddinfo.Category == 16 )
			{
				// Returns 6 for ModelType 1 in Category 16 before any command is sent.
				if( m_Hddinfo.ModelType == 1 )	//<1.11> EEPROM not avairable for MR H40
					return 6;
				
				// Example: Category 16 with ModelType 50 falls in 46..54 and reads 4096 bytes;
				// ModelType 20 reads 512.
				if( m_Hddinfo.ModelType == 2 || m_Hddinfo.ModelType == 3 || m_Hddinfo.ModelType == 4 )
					E2PROM_LENGTH = E2PROM_LEN_256;
				else if( m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54 )
					E2PROM_LENGTH = E2PROM_LEN_4096;
				else
					E2PROM_LENGTH = E2PROM_LEN_512;
			}
			else if( m_Hddinfo.Category == 32 )
			{
				// HEADCOMVERSION_TABLE_25 is 36, so ModelType 36 selects 2048 bytes here.
				if ( m_Hddinfo.ModelType == HEADCOMVERSION_TABLE_25  || 
					m_Hddinfo.ModelType == 36 ) //<1.14>
					E2PROM_LENGTH = E2PROM_LEN_2048;
				else if( m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44 )
					E2PROM_LENGTH = E2PROM_LEN_4096;
				else
					E2PROM_LENGTH = E2PROM_LEN_1024;
			}
			else
				return 1;	//Error for Invalid number 
			
			SPC_ModeChange ModeChange = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			// Mode 1 is tried at most twice; the read happens only once it succeeds.
			for( int n=0; n<2 ; n++ )
			{
				iRtn = ModeChange.IssueCommand( 1 );
				if( iRtn == 0 )
					break;
			}
			if( iRtn == 0 )
			{
				SPC_ReadFromMemory RDMEM = new SPC_ReadFromMemory( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
				byte ZONE_HEAD_PHY = 6;
				// Generation 1 drives read zone 3 through the ARM form of the command, others zone
				// 6 through the plain form, both from offset 0.
				if ( m_Hddinfo.FirmwareGeneration == 1 )
				{
					ZONE_HEAD_PHY = 3;
					iRtn = RDMEM.IssueCommandARM( ZONE_HEAD_PHY, 0, E2PROM_LENGTH );		
				}
				else
				{
					ZONE_HEAD_PHY = 6;
					iRtn = RDMEM.IssueCommand( ZONE_HEAD_PHY, 0, E2PROM_LENGTH );
				}
				// Called whatever the read result; buffer is replaced only on success, so a failed
				// read keeps the previous image.
				RDMEM.GetInformationBlock();
				if( iRtn == 0 )
				{
					buffer  = RDMEM.uiBuffer;
				}
				
				// Mode 0 follows every attempted read and its result is not returned; if mode 1
				// never succeeded, no mode 0 is sent.
				ModeChange.IssueCommand( 0 );
			}
			return iRtn;
		}

		/// <summary>
		/// Fills stSerialNo from a byte image; offset pairs give the first and last byte, so
		/// 984..991 yields eight characters. Both slots start as eight spaces, which is what
		/// remains when no branch writes them.
		/// </summary>
		public void SetSerialNumber(byte[] bBuffer)
		{
			stSerialNo = new string[]{"        ","        "};
			// A leading E2PR tag marks the layout with a two-character model code at bytes 4..5.
			if(GetASCIIStr(bBuffer,0,3) == "E2PR")
			{
				string stModelCode = GetASCIIStr(bBuffer,4,5);
				if (m_Hddinfo.FirmwareGeneration == 0)
				{
					switch (stModelCode)
					{
						case "GM":		//<1.13>
							// GM and ST images shorter than their layout needs are skipped,
							// leaving slot 0 blank.
							if(bBuffer.Length < E2PROM_LEN_1024) break;
							stSerialNo[0] = GetASCIIStr(bBuffer,984,991);
							break;
						case "ST":		//<1.13>
							if(bBuffer.Length < E2PROM_LEN_2048) break;
							// The ST layout stores the serial's position as a 16-bit value at byte
							// 50, decoded in BitConverter's machine byte order.
							ushort offset = System.BitConverter.ToUInt16(bBuffer,50);
							stSerialNo[0] = GetASCIIStr(bBuffer,offset,offset+7);
							break;
						default:
							// Any other model code reads bytes 988..995 without a length check.
							stSerialNo[0] = GetASCIIStr(bBuffer,988,995);
							break;
					}
				}
				else if (m_Hddinfo.FirmwareGeneration == 1)
				{
					if (bBuffer.Length >= E2PROM_LEN_4096)
					{
						// Generation 1 stores the serial with each character pair swapped; raw
						// 21436587 becomes 12345678.
						string rawSerNo = GetASCIIStr(bBuffer, 28, 35);
						string SerialNumber = "";
						for (byte i = 0; i < 4; i++)
						{
							SerialNumber += rawSerNo.Substring(i*2+1, 1);
							SerialNumber += rawSerNo.Substring(i*2, 1);
						}
						stSerialNo[0] = SerialNumber;
					}
				}
			}
			else
			{
				// Without the tag, a 24-character field at 294..317 is examined to tell the M20
				// layout apart.
				bool IsM20 = false;

				string stTemp = GetASCIIStr(bBuffer,294,317);
				if (stTemp.Length > 7)	//"Draviria"
				{
					if (stTemp.Substring(0, 7) == "Draviria")
						stTemp = stTemp.Remove(0, 8).Trim();

					// An upper-case prefix with a trailing space is removed, then surrounding
					// blanks are trimmed, before the length test.
					if (stTemp.Length > 8 && stTemp.Substring(0, 9) == "DRAVIRIA ")
						stTemp = stTemp.Remove(0, 8).Trim();
				}

				if (stTemp.Length > 14) 
				{
					int intLength = 0;
					int intPn = 0;
					int intReq = 0;

					// DeviceCheck fills the three counters from the text; a part count of 2 with
					// length 28 marks the M20 layout.
					DeviceCheck(stTemp, ref intLength, ref intPn, ref intReq);
					if ((intPn == 2) && (intLength == 28))
						IsM20 = true;
				}

				if (IsM20) 
				{
					// M20 images carry one serial at 278..285; other images carry two, at 16..23
					// and 450..457.
					stSerialNo[0] = GetASCIIStr(bBuffer,278,285);
					stSerialNo[1] = "        ";
				}
				else
				{
					stSerialNo[0] = GetASCIIStr(bBuffer,16,23);
					stSerialNo[1] = GetASCIIStr(bBuffer,450,457);
				}
			}
		}

		/// <summary>
		/// The flag is stored in m_Hddinfo before the commands are created. Up to three mode-1
		/// attempts are made; the first success probes the image size through LocalE2PCheck, and
		/// each failure is followed by a soft reset.
		/// </summary>
		public int GetEEPROMforBarePOR(bool ModeFlag)
		{
			int iRtn = -1;
			m_Hddinfo.blDisableDataReg = ModeFlag;
			SPC_ModeChange ModeChange = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			SPC_ReadFromMemory RDMEM = new SPC_ReadFromMemory( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			SoftReset Reset = new SoftReset( m_diTest );
			// This local hides the public E2PROM_LENGTH field, which this method never changes.
			ushort E2PROM_LENGTH = 0;
			//<1.13> SoftReset before checking
			for (int n=0; n < 3; n++)
			{
				iRtn = ModeChange.IssueCommand( 1 );
				if( iRtn == 0 )
				{
					E2PROM_LENGTH = LocalE2PCheck( RDMEM );
					break;
				}
				Reset.IssueCommand( m_ptAtaIO );
			}
			if	( iRtn != 0 )
			{
				// When every attempt failed, the drive is retried as ModelType 43 generation 1,
				// and a successful mode change then assumes 4096 bytes without probing. These
				// values stay in m_Hddinfo afterwards, so the read below takes the generation 1
				// path.
				for( int n=0; n<2 ; n++ )
				{
					m_Hddinfo.ModelType = 43;	//0x2B;Jpk
					m_Hddinfo.FirmwareGeneration = 1;
					m_Hddinfo.blDisableDataReg = ModeFlag;
					ModeChange.RefreshHDDinfo( ref m_Hddinfo );
					iRtn = ModeChange.IssueCommand( 1 );
					if( iRtn == 0 )
					{
						E2PROM_LENGTH = E2PROM_LEN_4096;
						break;
					}
				}
			}
			if( iRtn == 0 && E2PROM_LENGTH != 0 )
			{
				// Mode goes back to 0 before the read loop, which enters mode 1 again on each try.
				ModeChange.IssueCommand( 0 );

				for( int n=0; n<3 ; n++ )
				{
					iRtn = ModeChange.IssueCommand( 1 );

					if( iRtn == 0 )
					{
						if ( m_Hddinfo.FirmwareGeneration == 0 )
						{
							iRtn = RDMEM.IssueCommand( READ_EEPROM, 0, E2PROM_LENGTH );
						}
						else if ( m_Hddinfo.FirmwareGeneration == 1 )
						{
							// This sets the READ_EEPROM field itself, so it stays 3 until
							// LocalE2PCheck sets it back to 6.
							READ_EEPROM = 3;
							iRtn = RDMEM.IssueCommandARM( READ_EEPROM, 0, E2PROM_LENGTH );
						}

						// A failed read retries without a soft reset; only a failed mode change
						// reaches the reset below.
						if( iRtn != 0 )
						{ continue; }
						
						buffer = RDMEM.uiBuffer;
						// The serial is parsed from the byte view of the same read.
						SetSerialNumber(RDMEM.bytBuffer);
						break;
					}
					Reset.IssueCommand( m_ptAtaIO );
				}
			}
			// Mode 0 is sent on every path, even when mode 1 was never entered.
			ModeChange.IssueCommand( 0 );
			return iRtn;
		}
		/// <summary>
		/// Decide E2PROM size.
		/// </summary>
		//<1.13> Change E2PROM Length Checking Method
		public ushort LocalE2PCheck( SPC_ReadFromMemory RDMEM )
		{
			// Reads the first 512 bytes of zone 6, at most three times, and maps the header to a
			// size: E2PR with JK or JP gives 4096, ST gives 2048, other codes 1024, no tag 512,
			// and three failed reads 0.
			int iRtn = -1;
			ushort E2PROM_LENGTH = 0;
			ushort lE2PROM_LENGTH = 0;
			string ModelCode;
			byte ModelCodeStart = 4;
			byte ModelCodeEnd = 5;

			READ_EEPROM = 6;
			lE2PROM_LENGTH = E2PROM_LEN_512;
			// Passes the current m_Hddinfo, including the blDisableDataReg the caller set, to the
			// reader before it is used.
			RDMEM.RefreshHDDinfo( ref m_Hddinfo );
			for( int n=0; n<3 ; n++ )
			{
				iRtn = RDMEM.IssueCommand( READ_EEPROM, 0, lE2PROM_LENGTH );
				if( iRtn == 0 )
				{
					if ( GetASCIIStr( RDMEM.bytBuffer, 0, 3 ) == "E2PR" )
					{
						ModelCode = GetASCIIStr( RDMEM.bytBuffer, ModelCodeStart, ModelCodeEnd );
						if ( ModelCode == "JK" || ModelCode == "JP" )
						{
							E2PROM_LENGTH = E2PROM_LEN_4096;
							break;
						}
						else if ( ModelCode == "ST" )
						{
							E2PROM_LENGTH = E2PROM_LEN_2048;
							break;
						}
						else
						{
							E2PROM_LENGTH = E2PROM_LEN_1024;
							break;
						}
					}
					else
					{
						E2PROM_LENGTH = E2PROM_LEN_512;
						break;
					}
				}
			}
			return E2PROM_LENGTH;
		}
		
		//<1.11> Added for BARE SAVE
		public ushort LocalE2PCheck_ARM( SPC_ReadFromMemory RDMEM )
		{
			// Same mapping as LocalE2PCheck, but a single 4096-byte read through the ARM form of
			// the command; a failed read returns 0.
			int iRtn = -1;
			ushort E2PROM_LENGTH = 0;
			ushort lE2PROM_LENGTH = 0;
			string ModelCode;
			byte ModelCodeStart = 4;
			byte ModelCodeEnd = 5;

			READ_EEPROM = 6;
			lE2PROM_LENGTH = E2PROM_LEN_4096;
			RDMEM.RefreshHDDinfo( ref m_Hddinfo );
			iRtn = RDMEM.IssueCommandARM( READ_EEPROM, 0, lE2PROM_LENGTH );
			if( iRtn == 0 )
			{
				if ( GetASCIIStr( RDMEM.bytBuffer, 0, 3 ) == "E2PR" )
				{
					ModelCode = GetASCIIStr( RDMEM.bytBuffer, ModelCodeStart, ModelCodeEnd );
					if ( ModelCode == "JK" || ModelCode == "JP" )
					{
						E2PROM_LENGTH = E2PROM_LEN_4096;
					}
					else if ( ModelCode == "ST" )
					{
						E2PROM_LENGTH = E2PROM_LEN_2048;
					}
					else
					{
						E2PROM_LENGTH = E2PROM_LEN_1024;
					}
				}
				else
				{
					E2PROM_LENGTH = E2PROM_LEN_512;
				}
			}
			return E2PROM_LENGTH;
		}
		
		
		public int GetVirtualEEPROM()
		{
			// Only generation 1 drives are read; for others the method returns -1 and sends no
			// command.
			int iRtn = -1;
			
			if ( m_Hddinfo.FirmwareGeneration == 1 )
			{
				SPC_ModeChange ModeChange = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
				for( int n=0; n<2 ; n++ )
				{
					iRtn = ModeChange.IssueCommand( 1 );
					if( iRtn == 0 )
						break;
				}
				if( iRtn == 0 )
				{
					SPC_ReadFromMemory RDMEM = new SPC_ReadFromMemory( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
					// The zone number is NUMOFMAXHEAD_KF (10), and the head argument runs over
					// heads 0 to 3, with 4096 units each.
					byte ZONE_HEAD_PHY = NUMOFMAXHEAD_KF;
					byte hdcnt = 4;
					E2PROM_LENGTH = E2PROM_LEN_4096;
					// Room for four images, 4 × 4096 = 16384 words; buffer is replaced even if
					// every read fails.
					buffer = new uint[hdcnt*E2PROM_LENGTH];
					for(byte hd=0; hd < hdcnt; hd++)
					{
						iRtn = RDMEM.IssueCommandARM( ZONE_HEAD_PHY, hd, E2PROM_LENGTH );		
						if (iRtn == 0)
						{
							for (int i=0; i < RDMEM.uiBuffer.Length;i++)
							{
								// Head hd's words start at hd times the returned word count; a
								// failed head leaves its slice zero, and only the last head's
								// result is returned.
								buffer[hd*RDMEM.uiBuffer.Length + i] = RDMEM.uiBuffer[i];
							}
						}
					}
					
					ModeChange.IssueCommand( 0 );
				}
			}
						
			return iRtn;
		}
		
		/// <summary>
		/// Reads a 512-byte header first and reads more only as the layout needs: 1024 bytes for
		/// tagged images and 2048 for ST. Serials go into stSerialNo directly; the slots are not
		/// reset first, so a slot that no branch writes keeps its earlier value.
		/// </summary>
		public int GetEEPROMinBarePOR( bool ModeFlag )
		{
			int iRtn = -1;
			m_Hddinfo.blDisableDataReg = ModeFlag;
			SPC_ModeChange ModeChange = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			for( int n=0; n<2 ; n++ )
			{
				iRtn = ModeChange.IssueCommand( 1 );
				if( iRtn == 0 )
					break;
			}
			if( iRtn == 0 )
			{
				for( int i=0 ; i<2 ; i++ )
				{
					SPC_ReadFromMemory RDMEM = new SPC_ReadFromMemory( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
					// This local hides the field of the same name, so the field keeps its value.
					byte READ_EEPROM = 6;

					if ( m_Hddinfo.FirmwareGeneration == 1 )
					{
						READ_EEPROM = 3;
					}

					for( int n=0; n<2 ; n++ )
					{
						iRtn = ( m_Hddinfo.FirmwareGeneration == 1 ) ? RDMEM.IssueCommandARM( READ_EEPROM, 0, 0x200 ) : RDMEM.IssueCommand( READ_EEPROM, 0, 0x200 );  //512 Dec
						if( iRtn == 0 )
							break;
					}
					RDMEM.GetInformationBlock();
					if( iRtn == 0 )
					{
						string modelcode; 
						string magic;
						magic = GetASCIIStr( RDMEM.bytBuffer, 0, 3 );
						if ( magic == "E2PR" )
						{
							iRtn = ( m_Hddinfo.FirmwareGeneration == 1 ) ? RDMEM.IssueCommandARM( READ_EEPROM, 0, 0x400 ) : RDMEM.IssueCommand( READ_EEPROM, 0, 0x400 );  //1024 Dec
							// A failed 1024-byte read leaves the outer loop with that error.
							if ( iRtn != 0 )  break;
							modelcode = GetASCIIStr( RDMEM.bytBuffer, 4, 5 );
							if (modelcode == "GM")
							{
								stSerialNo[0] = GetASCIIStr( RDMEM.bytBuffer, 984, 991 );
							} else if (modelcode == "ST")
							{
								iRtn = ( m_Hddinfo.FirmwareGeneration == 1 ) ? RDMEM.IssueCommandARM( READ_EEPROM, 0, 0x800 ) : RDMEM.IssueCommand( READ_EEPROM, 0, 0x800 );  //2048 Dec
								// If the 2048-byte read fails, slot 0 stays as it was and that
								// error is returned.
								if (iRtn == 0)
								{
									ushort offset = System.BitConverter.ToUInt16(RDMEM.bytBuffer, 50);
									stSerialNo[0] = GetASCIIStr(RDMEM.bytBuffer, offset, offset+7);
								}
							} else
							{
								stSerialNo[0] = GetASCIIStr( RDMEM.bytBuffer, 988, 995 );
							}
							// Tagged images have a single serial, so slot 1 is blanked.
							stSerialNo[1] = "        ";
							break;
						}
						else
						{
							// Untagged images use the same M20 test and offsets as
							// SetSerialNumber, all within the 512 bytes already read.
							bool IsM20 = false;

							string stTemp = GetASCIIStr(RDMEM.bytBuffer, 294, 317);
							if (stTemp.Length > 7)	//"Draviria"
							{
								if (stTemp.Substring(0, 7) == "Draviria")
									stTemp = stTemp.Remove(0, 8).Trim();

								if (stTemp.Length > 8 && stTemp.Substring(0, 9) == "DRAVIRIA ")
									stTemp = stTemp.Remove(0, 8).Trim();
							}

							if (stTemp.Length > 14) 
							{
								int intLength = 0;
								int intPn = 0;
								int intReq = 0;

								DeviceCheck(stTemp, ref intLength, ref intPn, ref intReq);
								if ((intPn == 2) && (intLength == 28))
									IsM20 = true;
							}

							if (IsM20) 
							{
								stSerialNo[0] = GetASCIIStr(RDMEM.bytBuffer, 278, 285);
								stSerialNo[1] = "        ";
							}
							else
							{
								stSerialNo[0] = GetASCIIStr(RDMEM.bytBuffer, 16, 23);
								stSerialNo[1] = GetASCIIStr(RDMEM.bytBuffer, 450, 457);
							}

							break;
						}	//E2PRhdr
					}
					// Result 3 from the reads triggers a soft reset and ends the attempts; other
					// failures enter mode 1 again through the overload taking the port and try
					// once more.
					if( iRtn == 3 )
					{
						SoftReset Reset = new SoftReset( m_diTest );
						Reset.IssueCommand( m_ptAtaIO );

						break;
					}
					iRtn = ModeChange.IssueCommand( m_ptAtaIO, 1 );
					if( iRtn != 0 )
						break;
				}
				ModeChange.IssueCommand( 0 );
			}
			return iRtn;
		}
		/// <summary>
		/// This procedure is to create string chracter of Serial No 
		/// associated with Serial Number part of EEPROM.
		/// </summary>
		public void GetSerialNo()
		{
			// Builds eight characters from words 0xE1..0xE4 of buffer, high byte first; a word
			// 0x4142 adds AB.
			strSerialNo = "";
			for(int p= 0xe1;p<= 0xe4 ;p++)
			{
				uint data1 = buffer[p] >> 8;
				strSerialNo += (char)data1;
				data1 = buffer[p] & 0xFF;
				strSerialNo += (char)data1;
			}
		}

		public void GetModelType()
		{
			ModelType = 0;

			// Keeps only bit 15 of word 8 and shifts it to bit 7, so ModelType is 0 or 0x80; word
			// 0x8003 gives 0x80.
			ushort helper = (ushort)(buffer[8] & 0x8000);
			ModelType = (byte)(helper >> 8);
		}
		
		/// <summary>
		/// This procedure is to create model index of 1st word associated 
		/// with Head Assembly version number part of EEPROM.
		/// </summary>
		public void GetHeadComversionTable()
		{
			int pMTDataAddress = -1;
			int pMTDataLength = -1;
			// This local byte view hides the buffer field, and the offsets below index into it.
			byte [] buffer = bCastBuffer(this.buffer);
			// Category and ModelType choose where the per-head values start and how many there
			// are; pMTDataLength is the table size in heads.
			if(m_Hddinfo.Category == 8 )	//added for XP41
			{
				if( m_Hddinfo.ModelType == 0x1C )	//for XP41 FH
				{
					pMTDataAddress = HEADCOMVERSION_TABLE_10;
					pMTDataLength = 4;
				}
				else
				{
					pMTDataAddress = HEADCOMVERSION_TABLE_10;
					pMTDataLength = 2;
				}
			}
			else if( m_Hddinfo.Category == 16 )
			{
				switch (m_Hddinfo.ModelType)
				{
					case 2:
					case 3:
					case 4:
					{
						pMTDataAddress = MR_HEADCOMVERSION_TABLE;
						pMTDataLength = 4;
					} break;
					case 10:
					case 18:
					{
						pMTDataAddress = HEADCOMVERSION_TABLE_25;
						pMTDataLength = 2;
					} break;
					case 11:
					case 19:
					case 21:
					case 22:
					case 24:
					case 26:
					case 29:
					case 31:
					case 32:
					case 35:
					case 37:
					case 39:
					case 40:
					case 41:
					case 42:
					case 45:
						{
							pMTDataAddress = HEADCOMVERSION_TABLE_25;
							pMTDataLength = 4;
						} break;
					case 34:
						{
							pMTDataAddress = HEADCOMVERSION_TABLE_BRK;
							pMTDataLength = 6;
						} break;
					case 46:
					case 47:
						{
							pMTDataAddress = HEADCOMVERSION_TABLE_INDEX_EG7;
							pMTDataLength = 2;
						} break;
					case 48:	//<1.07> Add ModelType 48,49,53,54 
					case 49:	//<1.07>
					case 53:	//<1.07>
					case 54:	//<1.07>
						{
							pMTDataAddress = HEADCOMVERSION_TABLE_INDEX_EG7;
							pMTDataLength = 4;
						} break;
					default:
						break;
				}
			}
			else if( m_Hddinfo.Category == 32 )
			{
				switch (m_Hddinfo.ModelType)
				{
					case 8:
					case 9:
					case 13:
					case 15:
					case 16:
					case 25:
					case 27:
					{
						pMTDataAddress = HEADCOMVERSION_TABLE_35;
						pMTDataLength = 6;
					} break;
					case 7:
					case 14:
					case 17:
					{
						pMTDataAddress = HEADCOMVERSION_TABLE_35;
						pMTDataLength = 10;
					} break;
					case 30:
					{
						pMTDataAddress = HEADCOMVERSION_TABLE_GMK;
						pMTDataLength = 10;
					} break;
					case 33:
					case 36:
					case 38:
					{
						// For these models the start offset is itself read as a 16-bit value at
						// byte 20 of the image.
						pMTDataAddress = System.BitConverter.ToUInt16(buffer, 20);
						pMTDataLength = 6;
					} break;
					case 43:	//<1.07> 
						pMTDataAddress = HEADCOMVERSION_TABLE_INDEX_JPK;
						pMTDataLength = 10;
						break;
					case 44:	//<1.07>
						pMTDataAddress = HEADCOMVERSION_TABLE_INDEX_JPK;
						pMTDataLength = 4;
						break;
					case 50:
						pMTDataAddress = HEADCOMVERSION_TABLE_INDEX_EG7;
						pMTDataLength = 10;
						break;
					case 51:	//<1.07>
					case 52:	//<1.07>
						pMTDataAddress = HEADCOMVERSION_TABLE_INDEX_EG7;
						pMTDataLength = 6;
						break;
					default:
						break;
				}
			}

			// An unlisted model returns here and leaves m_PairTable unchanged.
			if(pMTDataAddress == -1)
				return;
			if(pMTDataLength == -1)
				return;

			// With no physical heads the table is not built.
			if(m_Hddinfo.ziData.uiNumPhyHd > 0)
			{
				byte[] MTData = new byte[pMTDataLength];
				//<1.11R> Calculate MTData based on Physical Head Number
				for(int n=0; n < MTData.Length; n++)
				{
					// Values past the physical head count are forced to 0xFF; with length 4 and 3
					// heads, the fourth value becomes 0xFF.
					MTData[n] = buffer[pMTDataAddress + n];
					if (n >= m_Hddinfo.ziData.uiNumPhyHd)
						MTData[n] = 0xFF;
				}
				m_PairTable = new byte[pMTDataLength,2];
				//<1.11R Initialize PairTable
				for(int n=0; n < m_PairTable.GetLength(0); n++)
				{
					m_PairTable[n,0] = 0xFF;
					m_PairTable[n,1] = 0xFF;
				}
				// position marks heads already placed in a pair with 0xFF; it starts all zero.
				byte[] position = new byte[pMTDataLength];
				byte wTemp1 = 0;
				byte wTemp2 = 0;
				byte PairTableCnt = 0;
				bool flagSearch = false;
				for(byte i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
				{
					flagSearch = false;
					wTemp1 = MTData[i];
					if(position[i] != 0xFF)
					{
						// A head joins the table only if its value is below the table length and
						// not 0xFF; other heads get no row.
						if ((wTemp1 != 0xFF) && (wTemp1 < pMTDataLength))
						{
							for(byte j = (byte)(i + 1); j < m_Hddinfo.ziData.uiNumPhyHd; j++)
							{
								wTemp2 = MTData[j];
								if(position[j] != 0xFF)
								{
									if ((wTemp2 != 0xFF) && (wTemp2 < pMTDataLength))
									{
										// Values match a PairDefinition row in either order;
										// values 1 and 0 match row {0,1}.
										for(int k = 0; k < PairDefinition.GetLength(0); k++ )
										{
											if((PairDefinition[k,0] == wTemp1 && PairDefinition[k,1] == wTemp2)
												||(PairDefinition[k,0] == wTemp2 && PairDefinition[k,1] == wTemp1))
											{
												m_PairTable[PairTableCnt,0] = i;
												m_PairTable[PairTableCnt,1] = j;
												flagSearch = true;
												position[i] = 0xFF;
												position[j] = 0xFF;
												PairDefinition[k,0] = 0xFF;
												PairDefinition[k,1] = 0xFF;
												PairTableCnt++;

												break;
											}
										}
										if(flagSearch == true)
											break;
									}
								}
							}
							// A head with no partner still gets a row, paired with 0xFF. Example:
							// 3 heads with values {0,2,1} give rows (0,2) and (1,0xFF), and the
							// remaining rows stay 0xFF.
							if(flagSearch == false)
							{
								m_PairTable[PairTableCnt,0] = i;
								
								//<1.11R Left Blank to 0xFF
								m_PairTable[PairTableCnt,1] = 0xFF;
								
								PairTableCnt++;
							}	
						}
					}
				}
			}
		}
	}
}
