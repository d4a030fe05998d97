/*
 * Reads drive-internal data over ATA: the grown defect list, an auto-reassign flag, and extended
 * message text from a compressed table stored beside the application. Each drive-side routine
 * switches engineering mode on, then native mode. It reads fixed cylinder/head/sector locations
 * through ReadSectors, then switches the modes off in reverse order, and every command object
 * shares m_alCommandLIst. GetGlistData keeps the defect-list copy with the highest revision and
 * decodes its entries into m_gdGrownDefectMap using one of two bit layouts, chosen by drive
 * category. It then calls TranslateLBAtoCHS to add physical addresses. SaveDefectData writes that
 * map, so GetGlistData must run before it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using NorteVexDirectIO;
using NorteVex.ATATestSequence;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;
using NorteVex.Common;


namespace NorteVex.ATAQualenixTestSequence
{
	public class ATAQualenixTests : ATATests
	{
		/// <summary>Results of the servo steps; 0 is no error.</summary>
		protected enum ARMErrorCode
		{
			Pass = 0,
			SeekFail = 1,
			HeadSwitchFail = 2,
			NotExcuteItemFail = 3,
			UserCaneled = 4,
		}

		/// <summary>Areas of the Flash ROM read through QualenixReadFlashROM.</summary>
		protected enum NORRATIX_FlashAddrinMediaSTW : byte
		{
			MFG = 0,
		}

		/// <summary>Command results, as GetStatus decodes them; a CRC error ends with the error bit.</summary>
		protected enum ERROR_CODE
		{
			ERR_SUCCESS = (int)ATAStatus.STATUS_IDLE,
			ERR_UDMA_CRC = (int)ATAStatus.COMMAND_SUCCESS,
		}

		/// <summary>Drive category whose defect list starts at cylinder 0, sector 0x39.</summary>
		protected enum HDDModelTypeCatagory
		{
			CATEGORY04 = 0x04,
		}

		public ATAQualenixTests()
		{
		}

		/// <summary>
		/// Stores the device handle, port and drive data used by every command here;
		/// m_alCommandLIst is not assigned by this constructor.
		/// </summary>
		public ATAQualenixTests( DirectIO diTest, 
										PortInfo ptAtaIO,
										HDDInfoStruct hddinfo)
		{
			m_diTest = diTest;
			m_Hddinfo = hddinfo;
			m_ptAtaIO = ptAtaIO;

		}
		/// <summary>
		/// Looks up the message for ExtCode in ODEX.BIN in the startup folder, a compressed
		/// tab-separated table. It returns false with an empty message if the file is missing or
		/// fails to unzip.
		/// </summary>
		public bool GetExtendedMsg(ushort ExtCode, ref string ExtendedMsg)
		{
			string strDirectory = Application.StartupPath;
			string strFileName = strDirectory + @"\ODEX.BIN";
			// The first temp file holds a copy of ODEX.BIN and the second receives the unzipped
			// table; the copy is deleted once unzipped, and the table after the search.
			string TempFile = Path.GetTempFileName();//use temp file
			string TempFile2 = Path.GetTempFileName();

			if (!File.Exists(strFileName))
			{
				ExtendedMsg = "";
				return false;
			}

			File.Copy(strFileName,TempFile,true);//copy ODEX.BIN	
			GUI.PCICard.GZLibClass oGZLib = new GUI.PCICard.GZLibClass();
			if (oGZLib.UnZipFile(TempFile, ref TempFile2 ,true) != 0)
			{		

				MyFileDelete(TempFile);
				MyFileDelete(TempFile2);

				ExtendedMsg = "";
				return false;
			}

			MyFileDelete(TempFile);

			// Reads with the system default encoding, not UTF-8.
			StreamReader sr = new StreamReader(TempFile2,System.Text.Encoding.Default);

			bool bFound = false;

			while (sr.Peek() != -1)
			{
				string strData = sr.ReadLine();
				if(strData != "")
				{
					string[] ParsedStringArray;
					string CodeString;
					ushort usCode;
					ParsedStringArray = strData.Split('\t');
					// A usable line has at least three tab-separated fields: a hex code first and
					// the message third, with the second ignored. For example, "01A3\tx\tText"
					// gives code 0x01A3 and message "Text".
					if (ParsedStringArray.Length >= 3)
					{
						// Only first fields accepted by CheckString are parsed as hex, and the
						// first matching line wins.
						if(CheckString(ref ParsedStringArray[0],2))
						{
							CodeString = ParsedStringArray[0];
							usCode = Convert.ToUInt16(CodeString, 16);
							if(usCode == ExtCode)
							{
								ExtendedMsg = ParsedStringArray[2].Trim();
								bFound = true;
								break;
							}
						}
					}
				}
			}
			sr.Close();

			MyFileDelete(TempFile2);

			// When no line matches, false is returned and ExtendedMsg keeps the value the caller
			// passed in.
			return bFound;
		}

		// Get auto reassign flag.
		public int GetAutoReassignFlag(ref bool  blAutoReaFlag) 
		{			
			// Reads one sector from the first readable of 2 or 4 fixed locations and reports bit 0
			// of word 4 as the flag. The flag defaults to true and is cleared only when that bit
			// is 0; the return value is 0 on success.
			int iResult = 0;
			blAutoReaFlag = true;
			CHSRecord chs = new CHSRecord();
			CHSRecord[] chsData = new CHSRecord[0];
			// Drives with two or more physical heads get copies on head 1 as well, giving 4
			// locations instead of 2.
			if(m_Hddinfo.ziData.uiNumPhyHd>=2)
			{
				chsData = new CHSRecord[4];
			}
			else
			{
				chsData = new CHSRecord[2];
			}
			for(int i=0;i<chsData.Length;i++)
			{
				chsData[i]=new CHSRecord();	
			}
			EngineeringMode	engMode=new EngineeringMode(m_diTest, ref m_alCommandLIst);
			NativeMode nativeMode=new NativeMode(m_diTest, ref m_alCommandLIst);
			ATACommands.ReadSectors	rs=new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);

			iResult = engMode.IssueCommand(m_ptAtaIO, "ON");
			if(iResult==0)
			{
				iResult = nativeMode.IssueCommand(m_ptAtaIO, "ON");
				if (iResult == 0)   
				{

					// CATEGORY04 drives use sector 0x39 and others use 0xB3, always at cylinders 0
					// and 2.
					if (m_Hddinfo.Category==(int)HDDModelTypeCatagory.CATEGORY04)
					{
						chsData[0].ulCyl = 0x0;
						chsData[0].uiSct = 0x39;
						chsData[0].btHd  = 0x00;
						chsData[1].ulCyl = 0x2;
						chsData[1].uiSct = 0x39;
						chsData[1].btHd  = 0x00;
						if(m_Hddinfo.ziData.uiNumPhyHd>=2)
						{
							chsData[2].ulCyl = 0x0;
							chsData[2].uiSct = 0x39;
							chsData[2].btHd  = 0x01;
							chsData[3].ulCyl = 0x2;
							chsData[3].uiSct = 0x39;
							chsData[3].btHd  = 0x01;
						}
					}
					else
					{
						chsData[0].ulCyl = 0x0;
						chsData[0].uiSct = 0xB3;
						chsData[0].btHd  = 0x00;
						chsData[1].ulCyl = 0x2;
						chsData[1].uiSct = 0xB3;
						chsData[1].btHd  = 0x00;
						if(m_Hddinfo.ziData.uiNumPhyHd>=2)
						{
							chsData[2].ulCyl = 0x0;
							chsData[2].uiSct = 0xB3;
							chsData[2].btHd  = 0x01;
							chsData[3].ulCyl = 0x2;
							chsData[3].uiSct = 0xB3;
							chsData[3].btHd  = 0x01;
						}
					}
					
					chs = new CHSRecord();

					// Get Auto reassign flag.
					foreach(CHSRecord data in chsData)
					{	
						// Each location gets up to 3 read attempts, and the outer loop stops at
						// the first location that reads successfully.
						for(int i=0; i<3; i++)
						{
							iResult = rs.IssueCommand(m_ptAtaIO, data, 1);
							if (iResult == 0)
								break;	
						} 

						if(iResult==0)
							break;
					}

					if ((rs.uiBuffer[4] & 0x01) == 0)// Reassign flag
						blAutoReaFlag	= false;

					// The result of switching native mode off is not checked.
					nativeMode.IssueCommand(m_ptAtaIO, "OFF");
				}
				// The returned result is that of switching engineering mode off, unless an
				// earlier step failed, in which case that failure is returned.
				int iOffResult = engMode.IssueCommand(m_ptAtaIO, "OFF");
				if (iResult == 0)
					iResult = iOffResult;
			}	
			
			return iResult;
		}

	}  // End of public class ATAQualenixTests : ATATests

	/////////////////////////////
	//
	//	class CGlistData : GL read
	//
	/////////////////////////////
	public class CGlistData : ATAQualenixTests
	{
		//	data member
		public GrownDefect[]		m_gdGrownDefectMap;		  // Structure of Defect map data.


		public uint[] uiBuffer = new uint[512 * 40];
		public byte[] bytBuffer = new byte[512 * 80];

		//	constructor
		public CGlistData(	DirectIO diTest,
									PortInfo ptAtaIO,
									HDDInfoStruct hddInfo)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = hddInfo;
		}

		//	constructor
		public CGlistData(	DirectIO diTest,
									PortInfo ptAtaIO,
									HDDInfoStruct hddInfo,
									ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = hddInfo;
			m_alCommandLIst = alCommandList;
		}

		//	method
		public int GetGlistData(string strModel)
		{
			// Uses strModel nowhere. Picks the defect-list copy with the highest revision, reads
			// the whole list, and decodes each entry into m_gdGrownDefectMap. Any failure leads to
			// a soft reset and to switching off the modes that were turned on, and m_Status keeps
			// the last command status.
			int				iResult;
			uint			uiCount;
			uint			uiJ;
			uint			uiTemp;
			uint			uiTemp1;
			int				iDefectData;
			byte			btSectorCount;
			CHSRecord[]	chsData;
			CHSRecord		chs		= new CHSRecord();

			// Send read to internal location(s).
			if(m_Hddinfo.ziData.uiNumPhyHd>=2)
			{
				chsData = new CHSRecord[4];
			}
			else
			{
				chsData = new CHSRecord[2];
			}
			for(int i=0;i<chsData.Length;i++)
			{
				chsData[i] = new CHSRecord();
			}
			EngineeringMode	engMode = new EngineeringMode(m_diTest, ref m_alCommandLIst);
			NativeMode nativeMode = new NativeMode(m_diTest, ref m_alCommandLIst);
			
			ReadSectors	rs=new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);

			iResult = engMode.IssueCommand(m_ptAtaIO, "ON");
			if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
			{
				iResult = nativeMode.IssueCommand(m_ptAtaIO, "ON");
				if (iResult == (int)ERROR_CODE.ERR_SUCCESS)   
				{
					// The defect list sits at sector 0x21 on CATEGORY04 drives and at 0x63
					// otherwise, on cylinders 0 and 2 for each head in use.
					if (m_Hddinfo.Category==(int)HDDModelTypeCatagory.CATEGORY04)
					{
						chsData[0].ulCyl	= 0x0;
						chsData[0].uiSct	= 0x21;
						chsData[0].btHd		= 0x00;
						chsData[1].ulCyl	= 0x2;
						chsData[1].uiSct	= 0x21;
						chsData[1].btHd		= 0x00;
						if(m_Hddinfo.ziData.uiNumPhyHd>=2)
						{
							chsData[2].ulCyl	= 0x0;
							chsData[2].uiSct	= 0x21;
							chsData[2].btHd		= 0x01;
							chsData[3].ulCyl	= 0x2;
							chsData[3].uiSct	= 0x21;
							chsData[3].btHd		= 0x01;
						}
					}
					else
					{
						chsData[0].ulCyl	= 0x0;
						chsData[0].uiSct	= 0x63;
						chsData[0].btHd		= 0x00;
						chsData[1].ulCyl	= 0x2;
						chsData[1].uiSct	= 0x63;
						chsData[1].btHd		= 0x00;
						if(m_Hddinfo.ziData.uiNumPhyHd>=2)
						{
							chsData[2].ulCyl	= 0x0;
							chsData[2].uiSct	= 0x63;
							chsData[2].btHd		= 0x01;
							chsData[3].ulCyl	= 0x2;
							chsData[3].uiSct	= 0x63;
							chsData[3].btHd		= 0x01;
						}
					}

					uint uiRevision = 0;
					byte[] bytHeader = null;

					chs = new CHSRecord();

					// Get Defect data.
					foreach(CHSRecord data in chsData)
					{
						// Up to 3 tries per copy; a copy that fails all three is skipped.
						for(int i=0;i<3;i++)
						{
							iResult = rs.IssueCommand(m_ptAtaIO, data, 1);
							if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
								break;
						}
						// A readable copy replaces the current choice only if its revision is
						// strictly higher. For example, revisions 5, 7, 7, 3 select the second
						// copy.
						if ((iResult==(int)ERROR_CODE.ERR_SUCCESS)&&(uiRevision < GetDefectRev(rs.uiBuffer)))
						{
							uiRevision = GetDefectRev(rs.uiBuffer);
							chs = data;
							bytHeader = Copy512bData(rs.uiBuffer, 0, 256);
						}
					}

					// One good copy is enough: success is forced even if the last location read
					// failed. If every revision is 0, chs stays a default record and the last read
					// buffer is used.
					if( uiRevision != 0)
					{
						iResult = (int)ERROR_CODE.ERR_SUCCESS;
					}
					if (iResult == (int)ERROR_CODE.ERR_SUCCESS)   
					{
						// Only the first sector of the chosen copy is used here; it is enough to read
						// the length field at bytes 2 and 3.
						bytBuffer = (bytHeader != null) ? bytHeader : Copy512bData(rs.uiBuffer, 0, 256);
						// The length is big-endian in bytes 2–3. Rounding up to whole sectors:
						// 1000 gives 488 remaining, pad 24, so 2 sectors. A length already a
						// multiple of 512 gets a full extra sector, so 1024 gives 3.
						uiTemp = GetDefectLen(bytBuffer);
						uiTemp1 = (uint)(512-uiTemp % 512);
						btSectorCount = (byte)((uiTemp+uiTemp1)/512);

						for(int i=0;i<3;i++)
						{
							// Rereads the chosen copy with enough sectors for the whole list, up
							// to 3 tries.
							iResult = rs.IssueCommand(m_ptAtaIO, chs, (int)btSectorCount);
							m_Status = rs.m_bStatus;
							if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
								break;
						}
						if (iResult == (int)ERROR_CODE.ERR_SUCCESS)   
						{
							if(uiTemp>0)
							{
								// Converts every word read, 256 words per sector, to big-endian
								// bytes for bit-level parsing.
								bytBuffer = Copy512bData(rs.uiBuffer, 0, 256*btSectorCount);
								if (m_Hddinfo.Category == (int)HDDModelTypeCatagory.CATEGORY04)
								{
									// The header plus the entry size sets the count. For a
									// non-CATEGORY04 length of 50, (50−14)/8 = 4 entries; for a
									// CATEGORY04 length of 48, (48−12)/6 = 6 entries.
									uiCount = (uint)(uiTemp-12) / 6;
								}
								else
								{	
									uiCount = (uint)(uiTemp-14) / 8;
								}
							
								m_gdGrownDefectMap = new GrownDefect[uiCount];
								for(uiJ=0;uiJ<uiCount;uiJ++)
								{
									if (m_Hddinfo.Category == (int)HDDModelTypeCatagory.CATEGORY04)
									{
										// CATEGORY04 entries are 6 bytes apart starting at byte
										// 10; others are 8 bytes apart starting at byte 12. Ver02
										// uses only the first 48 bits of its 8-byte window.
										iDefectData = (int)(uiJ*6+10);
										GetDefectData_Ver02(
											ref m_gdGrownDefectMap[uiJ], bytBuffer, iDefectData, 8);
									}
									else
									{
										iDefectData = (int)(uiJ*8+12);
										GetDefectData_Ver01(
											ref m_gdGrownDefectMap[uiJ], bytBuffer, iDefectData, 8);
									}
								}
						
							}
							else
							{
								// An empty list still yields a zero-length array, so
								// SaveDefectData and TranslateLBAtoCHS can run on it.
								uiCount = 0;
								m_gdGrownDefectMap = new GrownDefect[uiCount];
							}
					
							if (iResult == (int)ERROR_CODE.ERR_SUCCESS)   
							{
								// Modes are switched off before translation because
								// TranslateLBAtoCHS turns them on again itself; these off results
								// are ignored.
								nativeMode.IssueCommand(m_ptAtaIO, "OFF");
								engMode.IssueCommand(m_ptAtaIO, "OFF");
								m_Status = engMode.m_bStatus;

								iResult = TranslateLBAtoCHS(uiCount);                                                                                       
							}
							else
							{
								IssueSoftReset();
							}
					
						}
						else
						{
							IssueSoftReset();
							nativeMode.IssueCommand(m_ptAtaIO, "OFF");
							engMode.IssueCommand(m_ptAtaIO, "OFF");
							m_Status = rs.m_bStatus;
						}
				
					}
					else
					{
						IssueSoftReset();
						nativeMode.IssueCommand(m_ptAtaIO, "OFF");
						engMode.IssueCommand(m_ptAtaIO, "OFF");
						m_Status = engMode.m_bStatus;
					}
				}
				else
				{
					IssueSoftReset();	
					engMode.IssueCommand(m_ptAtaIO, "OFF");
					m_Status = engMode.m_bStatus;
				}
			}
			else
			{
				IssueSoftReset();
			}

			// The decode buffer is released, so bytBuffer is null after every call.
			bytBuffer = null;

			return	iResult;
		}

		int TranslateLBAtoCHS(uint uiCount)
		{
			// Adds physical addresses to each entry whose skip flag is set, using
			// ReadPhysicalAddress with the LBA, then the reassigned location. It returns the last
			// step's result, or the result of engineering mode off if that step succeeded.
			int						iResult, iJ;
			CHSRecord				chs = new CHSRecord();
			const ulong				ERROR_LOT	= 0xFFFFFFFF;
			ReadPhysicalAddress		rpa		= new ReadPhysicalAddress(m_diTest, ref m_alCommandLIst);
			ReadSkewedAddress		rsa		= new ReadSkewedAddress(m_diTest, ref m_alCommandLIst);
			SetUpperNativeAddress	sna		= new SetUpperNativeAddress(m_diTest, ref m_alCommandLIst);
			EngineeringMode			engMode = new EngineeringMode(m_diTest, ref m_alCommandLIst);
			NativeMode				nativeMode	= new NativeMode(m_diTest, ref m_alCommandLIst);

			// The result of switching engineering mode on is overwritten by the first command in
			// the loop.
			iResult = engMode.IssueCommand(m_ptAtaIO, "ON");

		    for(iJ=0;iJ<uiCount;iJ++)
			{
				// Entries whose skip flag is 0 are left as decoded.
				if(m_gdGrownDefectMap[iJ].btSkipF!=0)
				{
					if (m_gdGrownDefectMap[iJ].daDefect.ulLBA == ERROR_LOT)
					{
						m_gdGrownDefectMap[iJ].daDefect.btFlg = 0xFF;

						m_gdGrownDefectMap[iJ].daDefect.ulCyl = 0;
						m_gdGrownDefectMap[iJ].daDefect.btHd  = 0;
						m_gdGrownDefectMap[iJ].daDefect.uiSct = 0;
					}
					else
					{
						// ReadPhysicalAddress must succeed first, because the CHS lookups below
						// rely on it.
						iResult = rpa.IssueCommand(m_ptAtaIO, m_gdGrownDefectMap[iJ].daDefect.ulLBA); m_Status = rpa.m_bStatus;
						if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
						{
							// ModelType 10 and above take the newer path: GetPhyAddressNew, then
							// SetUpperNativeAddress before each ReadSkewedAddress, then
							// GetPhySectorSNA.
							if (m_Hddinfo.ModelType >= 10)
							{
								iResult = nativeMode.IssueCommand(m_ptAtaIO, "ON");

								// First get the current CHS to solve the translation error
								iResult = rpa.GetPhyAddressNew(m_ptAtaIO, ref m_gdGrownDefectMap[iJ].daDefect, false);
								if(iResult == (int)ERROR_CODE.ERR_SUCCESS)
								{
									iResult = sna.IssueCommand(m_ptAtaIO, m_gdGrownDefectMap[iJ].daDefect);
                                                                                                    
									iResult = rsa.IssueCommand(m_ptAtaIO, m_gdGrownDefectMap[iJ].daDefect, 0x0000); 
                                                                                                    
									if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
									{
										m_gdGrownDefectMap[iJ].uiPSN = rsa.GetPhySectorSNA(m_ptAtaIO);
										m_gdGrownDefectMap[iJ].daDefect.uiPSN = m_gdGrownDefectMap[iJ].uiPSN;
									}
									else
									{
										IssueSoftReset();
									}
								}
								else
								{
									IssueSoftReset();
								}

								// The reassigned sector is looked up at cylinder 7 with the head
								// and sector decoded from the entry, in both paths.
								chs = new CHSRecord();
								chs.ulCyl = 0x07;
								chs.btHd = (byte)m_gdGrownDefectMap[iJ].uiReasHd;
								chs.uiSct = m_gdGrownDefectMap[iJ].uiReasSn;

								iResult = sna.IssueCommand(m_ptAtaIO, chs);

								iResult = rsa.IssueCommand(m_ptAtaIO, chs, 0x0000);
                                                                                                    
								if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
								{
									m_gdGrownDefectMap[iJ].uiReasPSN = rsa.GetPhySectorSNA(m_ptAtaIO);
								}
								else
								{
									IssueSoftReset();
								}

								iResult = nativeMode.IssueCommand(m_ptAtaIO, "OFF");
							}
							else
							{
								// Older models fetch the CHS without checking the result, and read
								// the PSN through GetPhySector without setting an upper native
								// address.
								rpa.GetPhyAddress(m_ptAtaIO, ref m_gdGrownDefectMap[iJ].daDefect);

								iResult = nativeMode.IssueCommand(m_ptAtaIO, "ON");

								if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
								{
									iResult = rsa.IssueCommand(m_ptAtaIO, m_gdGrownDefectMap[iJ].daDefect, 0x0000); m_Status = rsa.m_bStatus;
									if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
									{
										m_gdGrownDefectMap[iJ].uiPSN = rsa.GetPhySector(m_ptAtaIO);
										m_gdGrownDefectMap[iJ].daDefect.uiPSN = m_gdGrownDefectMap[iJ].uiPSN;
									}
									else
									{
										IssueSoftReset();
									}
								}
								else
								{
									IssueSoftReset();
								}

								chs = new CHSRecord();
								chs.ulCyl = 0x07;
								chs.btHd = (byte)m_gdGrownDefectMap[iJ].uiReasHd;
								chs.uiSct = m_gdGrownDefectMap[iJ].uiReasSn;
								iResult = rsa.IssueCommand(m_ptAtaIO, chs, 0x0000); m_Status = rsa.m_bStatus;
								if(iResult==(int)ERROR_CODE.ERR_SUCCESS)
								{
									m_gdGrownDefectMap[iJ].uiReasPSN = rsa.GetPhySector(m_ptAtaIO);
								}
								else
								{
									IssueSoftReset();
								}

								iResult = nativeMode.IssueCommand(m_ptAtaIO, "OFF");
							}

							// A zero flag left after translation is replaced by 0xFF.
							if (m_gdGrownDefectMap[iJ].daDefect.btFlg == 0x00)
							{
								m_gdGrownDefectMap[iJ].daDefect.btFlg = 0xFF;	
							}

						}
						else
						{
							// A CRC error ends the whole loop after a soft reset; other failures
							// only zero this entry's CHS and flag.
							if(iResult==(int)ERROR_CODE.ERR_UDMA_CRC)
							{
								IssueSoftReset();							
								break;
							}
							m_gdGrownDefectMap[iJ].daDefect.ulCyl		= 0x00;
							m_gdGrownDefectMap[iJ].daDefect.btHd		= 0x00;
							m_gdGrownDefectMap[iJ].daDefect.uiSct		= 0x00;

							m_gdGrownDefectMap[iJ].daDefect.btFlg = 0x00;
						}
					}

				}
			}

			// Engineering mode is switched off even after a CRC break.
			int iOffResult = engMode.IssueCommand(m_ptAtaIO, "OFF"); m_Status = engMode.m_bStatus;
			if (iResult == (int)ERROR_CODE.ERR_SUCCESS)
				iResult = iOffResult;


			return iResult;
		}

		//////////////////////////////
		//
		//		SaveDefectData()
		//
		//////////////////////////////
		public void SaveDefectData()
		{
			// Writes glist.txt in the startup folder, overwriting any existing file. With no
			// entries, nothing is written and an existing file is left alone.
			int iCount = m_gdGrownDefectMap.GetLength(0);

			if(iCount!=0)
			{
				string strFileName = Application.StartupPath;
				strFileName += "\\glist.txt";
				StreamWriter sw;
				sw = new StreamWriter(strFileName, false);

				string strTempData;

				strTempData = "Grown Defect Map";
				sw.WriteLine(strTempData);
				strTempData = "Skip flag,LBA,Cyl,HD,Sec,PSN,";
				strTempData += "Read Rea,Read Retry,Reaflag,ReaHD,ReaSN,";
				strTempData += "SlipSecCnt";
				sw.WriteLine(strTempData);

				for(int i=0;i<iCount;i++)
				{
					// Each row holds comma-separated values: skip flag, LBA, cylinder, head,
					// sector, read-reassign, retry-out, reassigned flag, reassign head, reassign
					// sector and slip count.
					strTempData = m_gdGrownDefectMap[i].btSkipF.ToString();
					strTempData += "," + m_gdGrownDefectMap[i].daDefect.ulLBA;
					strTempData += "," + m_gdGrownDefectMap[i].daDefect.ulCyl;
					strTempData += "," + m_gdGrownDefectMap[i].daDefect.btHd;
					strTempData += "," + m_gdGrownDefectMap[i].daDefect.uiSct;
					strTempData += "," + m_gdGrownDefectMap[i].btReadReaF;
					strTempData += "," + m_gdGrownDefectMap[i].btRetryOutF;
					strTempData += "," + m_gdGrownDefectMap[i].btReasignedF;
					strTempData += "," + m_gdGrownDefectMap[i].uiReasHd;
					strTempData += "," + m_gdGrownDefectMap[i].uiReasSn;
					strTempData += "," + m_gdGrownDefectMap[i].uiSlipSecCnt;

					sw.WriteLine(strTempData);
				}

				sw.Close();
			}

		}

		//////////////////////////////
		//
		//		Copy512bData()
		//
		//////////////////////////////
		byte[] Copy512bData(uint[] uiData, int st, int n)
		{
			// Turns n 16-bit words held in uints into 2n bytes, high byte first; for example,
			// 0x1234 gives 0x12, 0x34. It is called here only with st 0.
			int	i,j;
			byte[] btData = new byte[n*2];

			for(i=st+n,j=st;j<i;j++)
			{
				btData[j*2]   = (byte)((uiData[j]>>8)&0xFF);
				btData[j*2+1] = (byte)((uiData[j])&0xFF);
			}

			return btData;
		}
		public uint GetDefectRev(uint[] uiData)
		{
			// Joins words 2 and 3 into one big-endian 32-bit revision, which is bytes 4–7 of the
			// sector. For example, 0x0001 and 0x0203 give 0x00010203.
			uint	uiRev;
			byte[]	btRevision = new byte[ 4 ];
			String strRevision = "";

			btRevision[0]	= (byte)((uiData[2]>>8)&0xFF);
			btRevision[1]	= (byte)((uiData[2])&0xFF);
			btRevision[2]	= (byte)((uiData[3]>>8)&0xFF);
			btRevision[3]	= (byte)((uiData[3])&0xFF);

			strRevision		= btRevision[0].ToString("X2");
			strRevision		+= btRevision[1].ToString("X2");
			strRevision		+= btRevision[2].ToString("X2");
			strRevision		+= btRevision[3].ToString("X2");
		
			uiRev			= Convert.ToUInt32(strRevision, 16);

			return uiRev;
		}
		//////////////////////////////
		//
		//		GetDefectLen()
		//
		//////////////////////////////
		public uint GetDefectLen(byte[] bytData)
		{
			// Reads bytes 2 and 3 as a big-endian length; for example, 0x01, 0x2C gives 300.
			uint	uiLen;
			String strLen = "";

			strLen = bytData[2].ToString("X2");
			strLen += bytData[3].ToString("X2");

			uiLen = Convert.ToUInt32(strLen, 16);
		
			return uiLen;
		}

		//////////////////////////////
		//
		//		GetDefectLBA()
		//
		//////////////////////////////
		public  ulong GetDefectLBA(byte[] bytData, int st, int n)
		{
			// Builds a bit string from n bytes starting at st and returns bits 4–31 as a 28-bit
			// LBA, so n must be at least 4. For example, A0 00 01 00 gives 0x0000100, which is
			// 256.
			int		i;
			int		ed = st+n;
			ulong	uiLBA;
			string	strHexData;
			string	strBinData;
			string	strBinTempData = "";

			strBinData	= "";
			strHexData	= "";

			for(i=st;i<ed;i++)
			{
				// Get hex data.
				strHexData += (bytData[i].ToString("X2"));

				// Convert to bin        
				strBinTempData = Convert.ToString(bytData[i], 2);

				// Padding 
				strBinData	+= (strBinTempData.PadLeft(8, '0'));
			}

			strBinTempData = strBinData.Substring(4, 28);
			uiLBA = Convert.ToUInt64(strBinTempData, 2);

			return uiLBA;

		}
		//////////////////////////////
		//
		//		GetDefectData_Ver01()
		//
		//////////////////////////////
		ulong GetDefectData_Ver01(ref GrownDefect gdData, byte[] bytData, int st, int n)
		{
			// Decodes an 8-byte entry as a 64-bit string, bit 0 being the top bit of the first
			// byte. Bit 0 is the skip flag, 4–31 the LBA, 32 read-reassign, 33 retry-out, 34
			// reassigned, 35–37 head, 38–47 sector and 48–63 slip count. The return value is
			// always 0.
			int		i;
			int		ed	= st+n;
			string	strHexData;
			string	strBinData;
			string	strBinTempData	= "";

			strBinData	= "";
			strHexData	= "";

			for(i=st; i<ed; i++)
			{
				// Get hex data.
				strHexData += bytData[i].ToString("X2");

				// Convert to bin        
				strBinTempData = Convert.ToString(bytData[i], 2);

				// Padding 
				strBinData	= strBinData + (strBinTempData.PadLeft(8, '0'));
			}

			// Get option flag.
			strBinTempData = strBinData.Substring(0, 1);
			// With the skip flag 0, only daDefect is reset; the other fields keep their earlier
			// values.
			gdData.btSkipF = Convert.ToByte(strBinTempData, 2);

			// If  LBA is empty, skip the flow.
			if(gdData.btSkipF == 0)
			{ 
				gdData.daDefect = new CHSRecord();
				return 0;
			}
			strBinTempData				= strBinData.Substring(4, 28);
			gdData.daDefect				= new CHSRecord();
			gdData.daDefect.ulLBA		= Convert.ToUInt64(strBinTempData, 2);
	
			strBinTempData				= strBinData.Substring(32, 1);
			gdData.btReadReaF			= Convert.ToByte(strBinTempData, 2);

			strBinTempData				= strBinData.Substring(33, 1);
			gdData.btRetryOutF			= Convert.ToByte(strBinTempData, 2);

			strBinTempData				= strBinData.Substring(34, 1);
			gdData.btReasignedF			= Convert.ToByte(strBinTempData, 2);
			// Entries that were not reassigned get head 0 and sector 0xFFF.
			if(gdData.btReasignedF == 0x01)
			{
				strBinTempData			= strBinData.Substring(35, 3);
				gdData.uiReasHd			= Convert.ToUInt32(strBinTempData, 2);
		
				strBinTempData			= strBinData.Substring(38, 10);
				gdData.uiReasSn			= Convert.ToUInt32(strBinTempData, 2);
			}
			else
			{
				gdData.uiReasHd			= 0x0000;
				gdData.uiReasSn			= 0xFFF;
			}

			strBinTempData				= strBinData.Substring(48, 16);
			gdData.uiSlipSecCnt			= Convert.ToUInt32(strBinTempData, 2);

			gdData.daDefect.btFlg		= GetGListType(
												gdData.btSkipF, 
												gdData.btReadReaF, 
												gdData.btRetryOutF);

			return 0;
		}

		//////////////////////////////
		//
		//		GetDefectData_Ver02()
		//
		//////////////////////////////
		ulong GetDefectData_Ver02(ref GrownDefect gdData, byte[] bytData, int st, int n)
		{
			// Decodes a CATEGORY04 entry using its first 48 bits. Bits 0–31 are the LBA, 32
			// read-reassign, 33 retry-out, 34–35 head and 36–47 sector; there is no reassigned
			// flag or slip count. The return value is always 0.
			int			i;
			int			ed			= st+n;
			string		strHexData;
			string		strBinData;
			string		strBinTempData	= "";

			strBinData	= "";
			strHexData	= "";

			for(i=st; i<ed; i++)
			{
				// Get hex data.
				strHexData += bytData[i].ToString("X2");

				// Convert to bin        
				strBinTempData = Convert.ToString(bytData[i], 2);

				// Padding 
				strBinData	= strBinData + (strBinTempData.PadLeft(8, '0'));
			}

			// Entries count as present unless the LBA is all ones, which marks an empty slot and
			// clears the skip flag.
			gdData.btSkipF = 0x01;
			
			// Get LBA.
			strBinTempData		= strBinData.Substring(0, 32);
			gdData.daDefect		= new CHSRecord();
			gdData.daDefect.ulLBA	= Convert.ToUInt64(strBinTempData, 2);
			if(gdData.daDefect.ulLBA == 0xFFFFFFFF)
			{
				gdData.btSkipF = 0x00;		
				gdData.daDefect = new CHSRecord();
				return 0;
			}

            strBinTempData				= strBinData.Substring(32, 1);
			gdData.btReadReaF			= Convert.ToByte(strBinTempData, 2);
	
			strBinTempData				= strBinData.Substring(33, 1);
			gdData.btRetryOutF			= Convert.ToByte(strBinTempData, 2);

			strBinTempData				= strBinData.Substring(34, 2);
			gdData.uiReasHd				= Convert.ToUInt32(strBinTempData, 2);

			strBinTempData				= strBinData.Substring(36, 12);
			gdData.uiReasSn				= Convert.ToUInt32(strBinTempData, 2);

			gdData.daDefect.btFlg		= GetGListType(
											gdData.btSkipF, 
											gdData.btReadReaF, 
											gdData.btRetryOutF);

			return 0;
		}

		//////////////////////////////
		//
		//		ReverseStr()
		//
		//////////////////////////////
		public string ReverseStr(string str)
		{
			// Returns the characters of str in reverse order, building a new string one character
			// at a time; an empty string gives "".
			int		i,j;
			string	ps;

			ps	= "";
			j	= str.Length - 1;
			for(i=j;i>=0;i--)
			{
				ps = ps + str.Substring(i, 1);
			}

			return ps;
		}

		//////////////////////////////
		//
		//		GetGListType()
		//
		//////////////////////////////
		byte GetGListType(byte btSkipF, byte btRdReaF, byte btReOutF)
		{
			// Maps entry flags to a defect type. Retry-out takes priority (0x0C), then
			// read-reassign (0x01), otherwise 0x02; any skip flag other than 1 gives 0xFF. For
			// example, flags 1,1,1 give 0x0C.
			if(btSkipF == 1)
			{
				if(btReOutF == 1)
				{
					return 0x0C;
				}
				else if(btRdReaF == 1)
				{
					return 0x01;
				}
				else
				{
					return 0x02;
				}
			}
	
			return 0xFF;
	
		}
	}  // End of public class CGlistData : ATAQualenixTests

}
