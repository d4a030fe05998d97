/*
 * Reads a drive's defect map and, when repair is enabled, repairs or reformats the drive, then
 * records the outcome as a step result and a binary log. SetParameters packs the test options into
 * m_SpecList, which ExcuteCheckDefectMapWithRepair reads by position. That method sets
 * uiResultStatus, maps it to a result code and an appended option error code, builds the message
 * text through GetRDMRepairLog, and writes the log through SaveBinaryLog. DecodeBinFile reads the
 * same layout back, with its revision checks matching the order SaveBinaryLog writes in.
 */
using System;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// Summary description for CheckDefectMapWithRepairTest.
	/// </summary>
	public class CheckDefectMapWithRepairTest : CheckDefectMapTest
	{
		public int irtn;
		public double repairFlag;
		/// <summary>
		/// Time limit in seconds from a helper whose command hit a busy or timeout return;
		/// GetRDMRepairLog prints it only when nonzero.
		/// </summary>
		public ulong m_ulTimeOutValue;
		/// <summary>
		/// P-list words fetched from the drive; it stays empty unless the P-list read succeeds, so
		/// a log saved without one stores a length of 0.
		/// </summary>
		public UInt32[] m_PlistBuffer = new UInt32[] {
		};
		/// <summary>
		/// Repair outcome codes kept in uiResultStatus; 0x01 to 0x0d are single failure kinds,
		/// while NOT_START and NOT_SUPPORT sit in high bits well apart from them.
		/// </summary>
		private enum RepaireStatus : uint
		{
			PASS = 0x00,
			COMMAND_FAIL = 0x01,
			COMMAND_BUSY = 0x02,
			MERGE_COM_TIMEOUT = 0x03,
			MERGE_COM_FAIL = 0x04,
			GLIST_CLEAR_TIMEOUT = 0x05,
			GLIST_CLEAR_FAIL = 0x06,
			FORMAT_TIMEOUT = 0x07,
			FORMAT_FAIL = 0x08,
			GLIST_LIMIT_FAIL = 0x09,
			PLIST_LIMIT_FAIL = 0x0a,
			OTHER_FAIL = 0x0b,
			RDM_READ_FAIL = 0x0c,
			UNKNOWN_ERROR = 0x0d,
			NOT_START = 0x4000,
			NOT_SUPPORT = 0x8000,
		}
		
		public CheckDefectMapWithRepairTest()
		{
		}

		/// <summary>
		/// Constructor for CheckDefectMapWithRepairTest
		/// </summary>
		/// <param name="diTest">Direct IO where the commands are issued</param>
		/// <param name="ptAtaIO">Port of the drive</param>
		/// <param name="Hdd_info">Drive information</param>
		public CheckDefectMapWithRepairTest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo =  Hdd_info;
			this.InitParam();
			// ErrCodeOption starts as exactly two hex digits from the byte step number; each
			// failure branch of the run appends two more, giving the four digits SaveBinaryLog
			// parses.
			this.m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumber.MergeRDMtoPDM;
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		///  Get testing progress
		/// </summary>
		/// <returns>percentage of progress (0.0 to 1.0)</returns>
		public override double GetProgress()
		{
			// Returns the fraction set by the run: 0 at the start, 1 at the end, and values in
			// between written by helpers that receive m_Progress by ref.
			lock (this)
			{
				return this.m_Progress;
			}
		}

		/// <summary>
		/// Run the defect map check with repair
		/// </summary>
		/// <returns></returns>
		public override int RunThread()
		{
			int irtn;
			irtn = ExcuteCheckDefectMapWithRepair();

			return irtn;
		}

		public override void SetParameters(NorteVex.Common.TestConditionStruct TestCondition)
		{
			// The run reads the list by index, so the add order is fixed: [0] reference time, [1]
			// defect count spec, [2] repair control mode.
			m_SpecList = new System.Collections.ArrayList();
			// Set G or G/D-List to get
			this.m_GorPList = (byte)TestCondition.TestOption1;
			// Reference time
			this.m_SpecList.Add(TestCondition.TestOption2);
			// Print Defect List to Buffer 
			this.m_EnaPrintList = (byte)TestCondition.TestOption3;
			// Defect count Spec
			this.m_SpecList.Add(TestCondition.TestOption4);
			// Repair control mode
			this.m_SpecList.Add(TestCondition.TestOption5);

			// Maps the option value to a list selector: 0 gives 1, 1 gives 3 (G/D list), 2 stays
			// 2, and any other value falls back to 1.
			if (this.m_GorPList == 0)
			{
				this.m_GorPList = 1;
			}
			else if (this.m_GorPList == 1)
			{
				this.m_GorPList = 3;		// G/D list
			}
			else if (this.m_GorPList == 2)
			{
				this.m_GorPList = 2;
			}
			else
			{
				this.m_GorPList = 1;
			}
		}

		public int ExcuteCheckDefectMapWithRepair()
		{
			int irtn;
			double refTime = 0;
			double defectCnt;
			double repairFlag;
			
			// Resets progress, step code and status so a repeated run does not carry over the
			// previous result.
			this.m_Progress = 0;
			m_StepResult.ErrorStepCode = 0xF001;
			m_StepResult.ErrCodeL10_main = 0;
			this.uiResultStatus = 0;


			//RHE only option settings
			refTime = Convert.ToDouble(m_SpecList[0]);
			// Defact count Spec
			 defectCnt = Convert.ToDouble(m_SpecList[1]);
			// Repair control mode
			repairFlag = Convert.ToDouble(m_SpecList[2]);
			
			
			// A nonzero result skips all repair; 5 becomes NOT_SUPPORT and any other nonzero value
			// becomes RDM_READ_FAIL.
			irtn = this.GetDefectMap(this.m_GorPList);
			if (irtn == 0)
			{
				// Only mode 1 runs a repair; any other mode leaves uiResultStatus at PASS after a
				// good map read.
				if (repairFlag == 1)
				{
					GetSMARTSelfTestTime();

					//HRM/RS PAT only ==========================
					if (this.m_Hddinfo.ProductType == 1)		
					{
						// RHERepair updates m_GList by ref, and its per-record repair status
						// drives the filter below.
						this.RHERepair(ref this.m_GList);					// Write RDM
						int i = 0;
						int gListCnt = this.m_GList.Count;
						// Removes records marked SecondaryFail without skipping any: i advances
						// only past a kept record, since a removal shifts the next record into
						// slot i. The loop runs at most the original count times, and the guard
						// stops it once i reaches the shrinking count.
						for (int j = 0; j < gListCnt; j++)
						{
							if (i >= this.m_GList.Count)
							{
								break;
							}
							//Remove GList RepairFail Sector
							NorteVex.Common.CHSRecord cs = (NorteVex.Common.CHSRecord)(this.m_GList[i]);
							if (cs.btRepairStatus == (Byte)NorteVex.Common.RDMRepairFlag.SecondaryFail)
							{
								this.m_GList.Remove(cs);
							}
							else
							{
								i++;
							}
						}

						// The P-list merge and G-list clear run only when repairable records
						// remain; an empty list leaves irtn at 0, so the security erase below
						// still runs.
						if (this.m_GList.Count > 0)
						{
							NorteVex.ATAQualenixTestSequence.CPlistData cPlist = new NorteVex.ATAQualenixTestSequence.CPlistData(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
							irtn = cPlist.GetPlistData(m_Hddinfo.ModelName);				// Get P-List
							// Helper returns follow one pattern here: 0 success, 2 busy or
							// timeout, other values failure.
							if (irtn == 0)
							{
                                this.m_PlistBuffer = cPlist.m_uiBuffer;

                                // A failed merge is reported as PLIST_LIMIT_FAIL, whose log
                                // message refers to a sector count over 32.
                                irtn = cPlist.MergeGListToPlist(ref this.m_GList);			// Merge G-List to P-List
								if (irtn == 0)
								{
									NorteVex.ATAQualenixTestSequence.QualenixGListClear g_ListClear = new NorteVex.ATAQualenixTestSequence.QualenixGListClear(m_diTest, m_ptAtaIO, m_Hddinfo);
									irtn = g_ListClear.InitializeDefectMap(ref this.m_Progress);				// Format With G-List Clear
									if (irtn != 0)
									{
										if (irtn == 2)
										{
											this.uiResultStatus = (uint)RepaireStatus.GLIST_CLEAR_TIMEOUT;
										}
										else
										{
											this.uiResultStatus = (uint)RepaireStatus.GLIST_CLEAR_FAIL;
										}
									}
								}
								else
								{
									this.uiResultStatus = (uint)RepaireStatus.PLIST_LIMIT_FAIL;
								}
							}
							else if (irtn == 2)
							{
								this.uiResultStatus = (uint)RepaireStatus.COMMAND_BUSY;
							}
							else
							{
								this.uiResultStatus = (uint)RepaireStatus.COMMAND_FAIL;
							}
						}

						// The erase runs only if every earlier step returned 0.
						if (irtn == 0)
						{
							NorteVex.ATAQualenixTestSequence.QualenixSecurityErase os = new NorteVex.ATAQualenixTestSequence.QualenixSecurityErase(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
							irtn = os.SecurityErase(ref this.m_Progress);
							if (irtn != 0)
							{
								// Return 2 with pResultStatus 0x02 means the erase timed out, and
								// any other pResultStatus with return 2 is treated as busy. Both
								// keep the helper's time limit for the log.
								if (irtn == 2)
								{
									if (os.pResultStatus == 0x02)
									{
										this.uiResultStatus = (uint)RepaireStatus.FORMAT_TIMEOUT;
									}
									else
									{
										this.uiResultStatus = (uint)RepaireStatus.COMMAND_BUSY;
									}
									this.m_ulTimeOutValue = (ulong)os.SecurityEraseTimeProperty;
								}
								else if (irtn == 1)
								{
									if (os.pResultStatus == 0x01)
									{
										this.uiResultStatus = (uint)RepaireStatus.FORMAT_FAIL;
									}
									else
									{
										this.uiResultStatus = (uint)RepaireStatus.COMMAND_FAIL;
									}
								}
								else
								{
									this.uiResultStatus = (uint)RepaireStatus.UNKNOWN_ERROR;
								}
							}
						}
					}
					//HDR/HA2 only ==========================
					else if (this.m_Hddinfo.ProductType == 2)		
					{
						// This product type replaces the P-list path: a non-empty G-list is merged
						// by the helper, otherwise the user area is formatted.
						if (this.m_GList.Count > 0)
						{
							NorteVex.ATABrilanixTestSequence.BrilanixMergeRDMtoPDM brilanixOpt = new NorteVex.ATABrilanixTestSequence.BrilanixMergeRDMtoPDM(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
							irtn = brilanixOpt.NomalModeMerge(ref this.m_Progress);
							if (irtn != 0)
							{
								if (irtn == 2)
								{
									if (brilanixOpt.pResultStatus == 0x02)
									{
										this.uiResultStatus = (uint)RepaireStatus.MERGE_COM_TIMEOUT;
									}
									else
									{
										this.uiResultStatus = (uint)RepaireStatus.COMMAND_BUSY;
									}
									// The timeout value is read from the helper's
									// SecurityEraseTimeProperty even on this merge path.
									this.m_ulTimeOutValue = (ulong)brilanixOpt.SecurityEraseTimeProperty;
								}
								else if (irtn == 1)
								{
									if (brilanixOpt.pResultStatus == 0x01)
									{
										this.uiResultStatus = (uint)RepaireStatus.MERGE_COM_FAIL;
									}
									else
									{
										this.uiResultStatus = (uint)RepaireStatus.COMMAND_FAIL;
									}
								}
								else
								{
									this.uiResultStatus = (uint)RepaireStatus.UNKNOWN_ERROR;
								}
							}
						}
						else
						{
							NorteVex.ATABrilanixTestSequence.BrilanixFormatUserArea fuFormat = new NorteVex.ATABrilanixTestSequence.BrilanixFormatUserArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
							irtn = fuFormat.IssueFormat(ref this.m_Progress);
							if (irtn != 0)
							{
								if (irtn == 2)
								{
									if (fuFormat.pResultStatus == 0x02)
									{
										this.uiResultStatus = (uint)RepaireStatus.FORMAT_TIMEOUT;
									}
									else
									{
										this.uiResultStatus = (uint)RepaireStatus.COMMAND_BUSY;
									}
									this.m_ulTimeOutValue = (ulong)fuFormat.SecurityEraseTimeProperty;
								}
								else if (irtn == 1)
								{
									if (fuFormat.pResultStatus == 0x01)
									{
										this.uiResultStatus = (uint)RepaireStatus.FORMAT_FAIL;
									}
									else
									{
										this.uiResultStatus = (uint)RepaireStatus.COMMAND_FAIL;
									}
								}
								else
								{
									this.uiResultStatus = (uint)RepaireStatus.UNKNOWN_ERROR;
								}
							}
						}
					}
				}
			}
			else
			{
				if (irtn == 5)
				{
					this.uiResultStatus = (uint)RepaireStatus.NOT_SUPPORT;
				}
				else
				{
					this.uiResultStatus = (uint)RepaireStatus.RDM_READ_FAIL;
				}
			}

			// Turns the status into rslt, a stop flag and two appended hex digits. For example,
			// FORMAT_TIMEOUT appends "48" to the two-digit step code. Any status without a case,
			// PASS included, falls to default, which sets NoError and replaces the code with
			// "0000".
			switch (this.uiResultStatus)
			{
				//==FORMAT FAIL==
				case (uint)RepaireStatus.MERGE_COM_FAIL:
				case (uint)RepaireStatus.FORMAT_FAIL:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.Fail;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0x08)).ToString("X2");
					break;

				//==FORMAT TIMEOUT==
				case (uint)RepaireStatus.MERGE_COM_TIMEOUT:
				case (uint)RepaireStatus.FORMAT_TIMEOUT:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.Fail;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0x48)).ToString("X2");
					break;

				//==COMMAND FAIL==
				case (uint)RepaireStatus.COMMAND_FAIL:
				case (uint)RepaireStatus.GLIST_CLEAR_FAIL:
				case (uint)RepaireStatus.PLIST_LIMIT_FAIL:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.Fail;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0x1F)).ToString("X2");
					break;

				//==COMMAND BUSY TIMEOUT==
				case (uint)RepaireStatus.COMMAND_BUSY:
				case (uint)RepaireStatus.GLIST_CLEAR_TIMEOUT:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.Fail;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0x5F)).ToString("X2");
					break;

				//== RDM READ FAIL ==
				case (uint)RepaireStatus.RDM_READ_FAIL:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.Fail;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0x20)).ToString("X2");
					break;

				//== UNKNOWN ERROR ==
				case (uint)RepaireStatus.UNKNOWN_ERROR:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.Fail;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0x1E)).ToString("X2");
					break;

				//== NOT_SUPPORT ==
				case (uint)RepaireStatus.NOT_SUPPORT:
					// NOT_SUPPORT and NOT_START report NA rather than Fail, but still stop later
					// tests.
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.NA;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0xF0)).ToString("X2");
					break;

				//== ANOTHER TEST RESULT FAIL ==
				case (uint)RepaireStatus.NOT_START:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.NA;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.DontTest;
					this.m_StepResult.ErrCodeOption += ((byte)(0xF2)).ToString("X2");
					break;
					
				//== ALL PASS ==
				default:
					rslt = (int)NorteVex.Common.ErrorCodeOfFail.NoError;
					this.m_StepResult.TestStopFlag = (byte)NorteVex.Common.TestStopFlags.Continue;
					this.m_StepResult.ErrCodeOption = ((ushort)0X0000).ToString("X4");
					break;
			}
			// Built after rslt is final because the message depends on uiResultStatus and irtn.
			this.m_strErrMsg.Append(this.GetRDMRepairLog(repairFlag,rslt,irtn));
			this.m_Progress = 1;
			// After a failed command, sends a soft reset only if the status read reports a nonzero
			// value, then reads the status again.
			if (irtn != 0)
			{
				NorteVex.ATACommands.SoftReset reset = new NorteVex.ATACommands.SoftReset(m_diTest);
				if (reset.GetStatus(ref this.m_ptAtaIO) != 0)
				{
					reset.IssueCommand(this.m_ptAtaIO);
					reset.GetStatus(ref this.m_ptAtaIO);
				}
			}
			// End time is set before SaveBinaryLog, which writes it into the fixed section.
			this.m_StepResult.TestEndTime = DateTime.Now;
			this.SaveBinaryLog();
			this.m_iRsltCode = rslt;
			return irtn;
		}

		/// <summary>
		/// Returns an empty string when both rtn and uiResultStatus are 0. Otherwise each line is
		/// indented six spaces and ends in CRLF, and command failures also get the last five
		/// commands from the history.
		/// </summary>
		public string GetRDMRepairLog(Double repairflag,int rslt,int rtn)
		{
			System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
			if (rtn != 0 || this.uiResultStatus != 0)
			{
				switch (this.uiResultStatus)
				{
					// PASS with a nonzero rtn picks its message from the option codes 0x08, 0x48
					// and 0x20 that the result switch can append.
					case (uint)RepaireStatus.PASS:
						if (this.CheckOptionErrCode(0x08))
						{
							sb1.Append("      " + "Command Fail.\r\n");
							sb1.Append(this.GetCommandHistoryLast5());
						}
						else if (this.CheckOptionErrCode(0x48))
						{
							sb1.Append("      " + "Command Busy Time Out.\r\n");
							sb1.Append(this.GetCommandHistoryLast5());
						}
						else if (this.CheckOptionErrCode(0x20))
						{
							sb1.Append("      " + "Command Fail.\r\n");
							sb1.Append(this.GetCommandHistoryLast5());
						}
						break;

					case (uint)RepaireStatus.COMMAND_FAIL:
					case (uint)RepaireStatus.MERGE_COM_FAIL:
					case (uint)RepaireStatus.FORMAT_FAIL:
					case (uint)RepaireStatus.GLIST_CLEAR_FAIL:
						sb1.Append("      " + "Command Fail.\r\n");
						sb1.Append(this.GetCommandHistoryLast5());
						break;

					case (uint)RepaireStatus.COMMAND_BUSY:
					case (uint)RepaireStatus.GLIST_CLEAR_TIMEOUT:
						sb1.Append("      " + "Command Busy Time Out.\r\n");
						sb1.Append(this.GetCommandHistoryLast5());
						break;

					case (uint)RepaireStatus.MERGE_COM_TIMEOUT:
					case (uint)RepaireStatus.FORMAT_TIMEOUT:
						// A zero time limit means no helper reported one, so only the stop notice
						// is written.
						if (this.m_ulTimeOutValue > 0)
						{
							sb1.Append("      " + "Time limit of " + this.m_StepNameDisplay + " : " + this.m_ulTimeOutValue.ToString("") + " sec\r\n");
						}
						sb1.Append("      " + "Since the time limit was exceeded, this test was stopped.\r\n");
						break;

					case (uint)RepaireStatus.GLIST_LIMIT_FAIL:
						sb1.Append("      " + "G-List Count Spec Over.\r\n");
						break;

					case (uint)RepaireStatus.PLIST_LIMIT_FAIL:
						sb1.Append("      " + "P-List Number Of Secotr > 32\r\n");
						break;
						
					case (uint)RepaireStatus.UNKNOWN_ERROR :
						sb1.Append("      " + "Unknown Error.\r\n");
						break;
						
					// Statuses without a case, such as NOT_SUPPORT, RDM_READ_FAIL or NOT_START,
					// are logged as a command failure with recent history.
					default:
						sb1.Append("      " + "Command Fail.\r\n");
						sb1.Append(this.GetCommandHistoryLast5());
						break;
				}
			}

			return sb1.ToString();
		}

		
		/// <summary>
		/// Fills this object from one saved record that starts at the stream's current position. It
		/// returns 1 without reading anything when fewer than uiSizeAll bytes remain, otherwise 0.
		/// </summary>
		public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint irtn;
			ulong i;
			NorteVex.Common.CHSRecord rd;

			irtn = 0;
			
			NorteVex.Common.BinaryLogFile cBinaryLog = new NorteVex.Common.BinaryLogFile();
			
			
			if (fs.Length - fs.Position < (long)uiSizeAll)
			{
				irtn = 1;
			}
			else
			{
				this.m_Status = cBinaryLog.ReadByte(fs);
				this.m_StepResult.TestStopFlag = cBinaryLog.ReadByte(fs);
				this.m_StepResult.TestStartTime = cBinaryLog.ReadDateTime(fs);
				this.m_StepResult.TestEndTime = cBinaryLog.ReadDateTime(fs);
				this.m_iRsltCode = cBinaryLog.ReadByte(fs);
				this.m_StepResult.ErrCodeL10_main = cBinaryLog.ReadUInt16(fs);
				m_StepResult.OptionRunFlag = cBinaryLog.ReadByte(fs);
				// Revision 2 and later store the status right after the run flag, while revision 1
				// stores it after the reserved fields, so only one of the two reads can happen.
				if (uiRev >= 2)
				{
					uiResultStatus = cBinaryLog.ReadUInt32(fs);
				}
				// Revision 5 and later store the option error code as a UInt16, shown again as
				// four hex digits.
				if (uiRev >= 5)
				{
					UInt16 iWk = cBinaryLog.ReadUInt16(fs);
					m_StepResult.ErrCodeOption = iWk.ToString("X4");
				}

				this.m_StepNameDisplay = cBinaryLog.ReadCharsToStr(30, fs);
				// Skips the P-list count, the G-list count and a pad byte written by
				// SaveBinaryLog; the counts are not restored.
				cBinaryLog.ReadUInt32(fs);
				cBinaryLog.ReadUInt32(fs);
				cBinaryLog.ReadByte(fs);

				if (uiRev == 1)
				{
					uiResultStatus = cBinaryLog.ReadUInt32(fs);
				}
				// Skips the two blocks of six zero UInt32 values (0 to 5 inclusive), then the
				// packet-2 size.
				for (i = 0; i <= 5; i++)
				{
					cBinaryLog.ReadUInt32(fs);
				}

				for (i = 0; i <= 5; i++)
				{
					cBinaryLog.ReadUInt32(fs);
				}
				cBinaryLog.ReadUInt32(fs);


				// Each defect record takes 22 bytes: flag 1, LBA 8, cylinder 8, head 1, sector 4,
				// the same size SaveBinaryLog uses for pkt2Size.
				UInt32 rddCnt = cBinaryLog.ReadUInt32(fs);
				for (i = 0; i < rddCnt; i++)
				{
					rd = new NorteVex.Common.CHSRecord();
					rd.btFlg = cBinaryLog.ReadByte(fs);
					rd.ulLBA = cBinaryLog.ReadUInt64(fs);
					rd.ulCyl = cBinaryLog.ReadUInt64(fs);
					rd.btHd = cBinaryLog.ReadByte(fs);
					rd.uiSct = cBinaryLog.ReadUInt32(fs);

					this.m_DefectList.Add(rd);
				}

				if (uiRev >= 2)
				{
					UInt32 Plistwk = cBinaryLog.ReadUInt32(fs);
					m_PlistBuffer = new uint[Plistwk];
					for (i = 0; i < (ulong)m_PlistBuffer.Length; i++)
					{
						m_PlistBuffer[i] = cBinaryLog.ReadUInt32(fs);
					}
				}
				// The timeout (revision 4 and later) comes before the command log (revision 3 and
				// later) because that is the write order. A revision 3 file has only the command
				// log here.
				if (uiRev >= 4)
				{
					m_ulTimeOutValue = cBinaryLog.ReadUInt64(fs);
				}
				if (uiRev >= 3)
				{
					byte[,] bCommandLogwk;
					//For Setting Number of Total Log
					UInt32 Loopwk = cBinaryLog.ReadUInt32(fs);
					for (i = 0; i < Loopwk; i++)
					{
						//For Read All Log
						bCommandLogwk = cBinaryLog.ReadByteOfTwoDimensions(fs);
						m_alCommandLIst.Add(bCommandLogwk);
					}
				}
			}

			return irtn;
		}

		/// <summary>
		/// Writes revision 5 of the record. The field order must match DecodeBinFile, and the
		/// header is rewritten at the end with the true length, because the P-list and command log
		/// sizes are known only after writing.
		/// </summary>
		public override void SaveBinaryLog()
		{
			int i;
			NorteVex.Common.CHSRecord rd;
			
			uint uiVersion = 5;
			NorteVex.Common.BinaryLogFile cBinaryLog = new NorteVex.Common.BinaryLogFile();


			//For Clear Fixed section,Add MemoryAccessMode Setting Legth
			uint pkt1Size = 149 - 24;

			// Counter plus size fields, then 22 bytes per defect. For example, 3 defects give 8 +
			// 66 = 74.
			uint pkt2Size = 4 + 4;
			pkt2Size += (uint)(this.m_DefectList.Count * 22);

			System.IO.FileStream fs=(System.IO.FileStream)cBinaryLog.Open(this.m_Hddinfo, this.m_ptAtaIO.bPortNum, true);
			long iFirstPos = fs.Position;
			long iLastPos = 0;//For On Bord Log
			long iVariablePos = 16;//For On Bord Log
		
			cBinaryLog.SaveLogHeader((UInt32)(pkt1Size + pkt2Size), (uint)NorteVex.Common.Commands.CH, uiVersion, pkt1Size, fs);
			cBinaryLog.WriteByte(this.m_Status, fs);
			cBinaryLog.WriteByte(this.m_StepResult.TestStopFlag, fs);
			cBinaryLog.WriteDateTime(this.m_StepResult.TestStartTime, fs);
			cBinaryLog.WriteDateTime(this.m_StepResult.TestEndTime, fs);
			cBinaryLog.WriteByte((Byte)this.rslt, fs);
			cBinaryLog.WriteUInt16(this.m_StepResult.ErrCodeL10_main, fs);
			cBinaryLog.WriteByte((Byte)m_StepResult.OptionRunFlag, fs);
			cBinaryLog.WriteUInt32(this.uiResultStatus, fs);
			// Parses the four-digit hex code built by the run. For example, "0000" gives 0, and a
			// step code followed by "08" gives that byte shifted left eight bits plus 8.
			ushort iWk = System.Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
			cBinaryLog.WriteUInt16(iWk, fs);

			cBinaryLog.WriteStrToChars(this.m_StepNameDisplay, 30, fs);
			cBinaryLog.WriteUInt32((uint)(this.m_PList.Count), fs);
			cBinaryLog.WriteUInt32((uint)(this.m_GList.Count), fs);
			cBinaryLog.WriteByte(0, fs);
			// Offset, relative to the record start, where the fixed fields end and the reserved
			// blocks begin; it is passed to the header update.
			iVariablePos= fs.Position - iFirstPos;

			// for saving space 
			for (i = 0; i <= 5; i++)
			{
				cBinaryLog.WriteUInt32(0, fs);
			}
			for (i = 0; i <= 5; i++)
			{
				cBinaryLog.WriteUInt32(0, fs);
			}
			cBinaryLog.WriteUInt32(pkt2Size, fs);

			cBinaryLog.WriteUInt32((uint)(this.m_DefectList.Count), fs);
			for (i = 0; i < this.m_DefectList.Count; i++)
			{
				rd = (NorteVex.Common.CHSRecord)m_DefectList[i];

				cBinaryLog.WriteByte(rd.btFlg, fs);
				cBinaryLog.WriteUInt64(rd.ulLBA, fs);
				cBinaryLog.WriteUInt64(rd.ulCyl, fs);
				cBinaryLog.WriteByte(rd.btHd, fs);
				cBinaryLog.WriteUInt32(rd.uiSct, fs);
			}
			// Length prefix followed by the words, which lets DecodeBinFile size its array before
			// reading.
			cBinaryLog.WriteUInt32((uint)(m_PlistBuffer.Length), fs);

			cBinaryLog.WriteBufferUint(m_PlistBuffer, fs);

			cBinaryLog.WriteUInt64(m_ulTimeOutValue, fs);
			cBinaryLog.WriteUInt32((uint)(m_alCommandLIst.Count), fs);
			for (i = 0; i < m_alCommandLIst.Count; i++)
			{
				cBinaryLog.WriteByteOfTwoDimensions((byte[,])m_alCommandLIst[i], fs);
			}

			iLastPos = fs.Position - iFirstPos;
			// Rewrites the header with the actual byte count since iFirstPos, replacing the
			// estimate written by SaveLogHeader.
			cBinaryLog.SaveLogHeaderUpDate((uint)iLastPos, (uint)NorteVex.Common.Commands.CH, uiVersion, (uint)iVariablePos, fs);
			
			fs.Close();
		}

	}
}
