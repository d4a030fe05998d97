/*
 * Reads the drive's self-test results log page with LOG SENSE and decodes up to 20 entries into
 * SelfTestRsltRecord objects. It counts the entries whose result marks a failure and turns that
 * count into the step's error codes, a text table, a CSV row and a binary log record.
 * ExcuteCheckSelfTetLog runs the sequence: GetSelfTestResult fills m_SelfTestLogEntrys,
 * GetSelfTestSummary sets m_iTotalNG from that list, and JudgeL1MainCode and the pass/fail branch
 * read m_iTotalNG. SaveBinaryLog then writes the list, and DecodeBinFile reads it back field for
 * field, so those two must change together.
 */
using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using NorteVex;
using SelviNor;
using System.Text;
using NorteVex.Common;
using NorteVex.SCSICommands;


namespace NorteVex.SCSITestSequence
{
	public class SCSICheckSelfTestLog : SCSITests
	{
		/// <summary>ErrCode of the self-test log step.</summary>
		public enum SCSISelfTestLog10ErrDef
		{
			SELF_TEST_LOG_EXCUTE_RESULT_PASS = 0,
			/// <summary>
			/// Set when the LOG SENSE result is neither 0 nor 5; the text log then reports a Log
			/// Sense command failure.
			/// </summary>
			SELF_TEST_LOG_EXCUTE_RESULT_FAILURE = 3,
			/// <summary>
			/// Set when the log was read (result 0) but at least one entry has a result of 3 to 7,
			/// together with TestStopFlag 1.
			/// </summary>
			SELF_TEST_LOG_EXCUTE_RESULT_FAIL_05 = 5,
		}

		/// <summary>Self-test result value (low nibble of byte 4 of an entry).</summary>
		public enum SelfTestLogResult
		{
			DST_STATUS_COMPLETED_NO_ERROR = 0,
		}

		/// <summary>Log page code of the self-test results page.</summary>
		public enum LogSenseDef
		{
			SELFTESTRES_PC = 0x10,
		}

		/// <summary>LOG SENSE page control (PC field).</summary>
		public enum LogPageVPGCtrlDef
		{
			LPVPG_CUMULATIVE_VALUES = 1,
		}

		public byte[] m_bBuffer;
		
		/// <summary>
		/// Entries in m_SelfTestLogEntrys whose result nibble is 3 to 7; GetSelfTestSummary
		/// recounts it from zero, so it is only current after that call.
		/// </summary>
		public int m_iTotalNG = 0;
		
		/// <summary>
		/// GetSelfTestResult and DecodeBinFile both append to this list without clearing it, so
		/// entries already present are counted, printed and saved again.
		/// </summary>
		public System.Collections.ArrayList m_SelfTestLogEntrys = new ArrayList();

		public SCSICheckSelfTestLog(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
		}

		/// <summary>
		/// Sets only the drive info. m_aiTest and m_piSCSI stay unset and InitParam is not called,
		/// so GetSelfTestResult and SaveBinaryLog, which use them, need the three-argument
		/// constructor.
		/// </summary>
		public SCSICheckSelfTestLog(HDDInfoStruct Hdd_info)
		{
			m_Hddinfo = Hdd_info;
		}

		public SCSICheckSelfTestLog()
		{
		}

		public override double GetProgress()
		{
			double Rslt;
			lock (this)
			{
				Rslt = m_Progress;
			}
			return Rslt;
		}

		public override int RunThread()
		{
			return ExcuteCheckSelfTetLog();
		}
		
		/// <summary>
		/// GetSelfTestSummary must follow GetSelfTestResult because it counts the decoded entries,
		/// and JudgeL1MainCode must follow the summary because it reads m_iTotalNG. The step
		/// outcome (pass, fail, 4 or 1) goes to m_iRsltCode, but the method returns the raw LOG
		/// SENSE result.
		/// </summary>
		public virtual int ExcuteCheckSelfTetLog()
		{
			int ret = (int)IF_ERR2.ITN_RESULT_OK;
			m_StepResult.TestStartTime = DateTime.Now;

			m_StepResult.ErrCodeL10_main = 0;
			m_StepResult.ErrorStepCode = (ushort)LogCodeL1L10Def.LA_SELF_TEST_LOG_STEP_NORRATIX;
			m_StepResult.ErrCodeList = new ArrayList();

			//check log
			int iRslt = GetSelfTestResult();
			GetSelfTestSummary();
			iRslt = JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, iRslt);

			//log
			m_strErrMsg.Append(GetSelfTestResultText(iRslt));
		
			//fail/pass update
			if (iRslt == 0)
			{
				// Example: entries with results 0, 0 and 5 give m_iTotalNG 1, so this branch is
				// skipped and the step fails with ErrCode 5 and TestStopFlag 1, although the
				// command itself succeeded.
				if (m_iTotalNG == 0)
				{
					m_StepResult.ErrCode =(byte)SCSISelfTestLog10ErrDef.SELF_TEST_LOG_EXCUTE_RESULT_PASS;
					m_StepResult.TestStopFlag = 0;
					ret = (int)IF_ERR2.ITN_RESULT_PASS;
				}
				else
				{
					m_StepResult.ErrCode = (byte)SCSISelfTestLog10ErrDef.SELF_TEST_LOG_EXCUTE_RESULT_FAIL_05; 
					m_StepResult.TestStopFlag = 1;
					ret = (int)IF_ERR2.ITN_RESULT_FAIL;
					
				}
			}
			else if (iRslt == 5)
			{
				// Result 5 is the case the text log reports as not supported; the step records
				// ErrCode 0 and outcome 4, neither pass nor fail.
				m_StepResult.ErrCode = 0;
				m_StepResult.TestStopFlag = 0;
				ret = 4;
			}
			else
			{
				m_StepResult.TestStopFlag = 0;
				m_StepResult.ErrCode =(byte)SCSISelfTestLog10ErrDef.SELF_TEST_LOG_EXCUTE_RESULT_FAILURE;
				ret = 1;
			}

			m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
			m_StepResult.TestEndTime = DateTime.Now;

			// Runs last because it writes ErrCode, TestStopFlag and both times.
			SaveBinaryLog();

			m_iRsltCode = ret;
			return iRslt;
		}
		
		/// <summary>
		/// Writes an L10 main code through usL1MainCode and returns the result unchanged. The
		/// self-test-log failure code can only come from a successful read, and only when
		/// m_iTotalNG is above zero.
		/// </summary>
		public int JudgeL1MainCode(ref ushort usL1MainCode, int uiRslt)
		{
			int iResult = (int)IF_ERR2.ITN_RESULT_OK;

			iResult = uiRslt;
			if (iResult == (int)IF_ERR2.ITN_RESULT_OK)
			{
				if (m_iTotalNG > 0)
				{
					usL1MainCode = ((ushort)DriverCmnDef.ERR_L1_L10ForAllSelfTestLog);//0x072d
				}
				else
				{
					usL1MainCode = 0x0000;
				}
			}
			else if (iResult == (int)IF_ERR2.ITN_RESULT_CTL_CMD_FAIL)
			{
				usL1MainCode = (ushort)DriverCmnDef.ERR_L1_L10ForSelfTestLogCommand;//0x0700
			}
			else if (iResult == (int)IF_ERR2.ITN_RESULT_DATA_PATTERN_MISMATCH)
			{
				usL1MainCode = (ushort)DriverCmnDef.ERR_L1_L10ForSelfTestLogAbort;//0x0701
			}
			else
			{
				usL1MainCode = (ushort)DriverCmnDef.ERR_L1_L10ForAllPass;//0x0000
			}
			return iResult;
		}
		
		public int GetSelfTestResult()
		{
			int uiRslt = (int)IF_ERR2.ITN_RESULT_OK;
			int i;
			int SELF_TEST_RESULTS_MAX = 20;
			double progress;

			LogSense Ls = new LogSense(m_aiTest, m_piSCSI);
			uiRslt = Ls.IssueCommand((byte)LogSenseDef.SELFTESTRES_PC, (byte)LogPageVPGCtrlDef.LPVPG_CUMULATIVE_VALUES, (byte)(0), 512);
			if (uiRslt == (byte)IF_ERR2.ITN_RESULT_OK)
			{

				// Each of the 20 entry slots adds 1/20 = 0.05 to m_Progress.
				progress = 1d / SELF_TEST_RESULTS_MAX;
				for (i = 0; (i < SELF_TEST_RESULTS_MAX); i++)
				{
					SelfTestRsltRecord record = new SelfTestRsltRecord();
					// Entries are 20 bytes each after the 4-byte page header: slot 0 starts at
					// offset 4, slot 1 at 24, slot 19 at 384. A slot that fails the length check
					// is not added to the list.
					if (DecodeSelfTestLogEntry(ref record, ref Ls.m_byBuff, (i * 20) + 4) == 0)
					{
						m_SelfTestLogEntrys.Add(record);
					}
					m_Progress += progress;
				}
			}
			

			// Set to 1 even when LOG SENSE failed and no slot was read.
			m_Progress = 1;
			return uiRslt;
		}
		/// <summary>
		/// Fills selfRec from the 20-byte entry at idx and returns 0. When fewer than 21 bytes
		/// remain from idx, it returns 1 and leaves selfRec untouched.
		/// </summary>
		private int DecodeSelfTestLogEntry(ref SelfTestRsltRecord selfRec, ref byte[] byBuff, int idx)
		{
			int iRslt = 0;
			if (byBuff.Length - idx > 20)
			{
				// (b >> 4 & 0xF) >> 1 equals b >> 5, the top three bits; for example 0x25 gives
				// code 1 and result 5.
				selfRec.bySelfTestCD = (byte)((byBuff[idx + 4] >> 4 & 0xF) >> 1);     // eixt에서 이상한 값이 나올 수 있어서(예를 들면 16) shift (pass)
				selfRec.bySelfTestRslt = (byte)(byBuff[idx + 4] & 0xF);              // 결과 값  (pass)

				selfRec.uiNum = (UInt32)(byBuff[idx + 5]);  // Get self test number 

				selfRec.ulTime = (UInt64)MAKEWORD(byBuff[idx + 7], byBuff[idx + 6]);/* Get Power-on Hour */

				selfRec.ulLBA = MAKELONG64(byBuff, idx + 8);					/* Get LBA */

				selfRec.bySenKey = byBuff[idx + 16];							/* Get Key */
				selfRec.bySenCode = byBuff[idx + 17];							/* Get Code */
				selfRec.bySenQual = byBuff[idx + 18];							/* Get Qualifier */
			}
			else
			{
				iRslt = 1;
			}
			return iRslt;
		}
		public int GetSelfTestSummary()
		{
			int iRslt = (int)IF_ERR2.ITN_RESULT_OK;

			m_iTotalNG = 0;


			if (m_SelfTestLogEntrys != null)
			{
				for (int i = 0; (i < m_SelfTestLogEntrys.Count); i++)
				{
					SelfTestRsltRecord record = (SelfTestRsltRecord)m_SelfTestLogEntrys[i];
					// Result values 3 through 7 count as failed; 0, 1, 2 and any value from 8 up
					// do not.
					if ((record.bySelfTestRslt == 3) || (record.bySelfTestRslt == 4) || 
						(record.bySelfTestRslt == 5) || (record.bySelfTestRslt == 6) || (record.bySelfTestRslt == 7))
					{
						m_iTotalNG++;
					}
				}
			}
			return iRslt;
		}
		/// <summary>
		/// For sts 0, prints a table of non-empty entries for the two product types handled here
		/// and a not-supported line for any other type. Sts 5 gives a not-supported line, and any
		/// other sts a command-failure line.
		/// </summary>
		public String GetSelfTestResultText(int sts)
		{
			StringBuilder strLogs = new StringBuilder();
			int i = 0;
			if (sts == 0)
			{
				switch (m_Hddinfo.ProductType)
				{
					case DevInfoDef.NORRATIX_DT_QUALENIX:   // 시리즈별로 엔트리 개수가 차이남.
					case DevInfoDef.NORRATIX_DT_SJ:    // 시리즈별로 엔트리 개수가 차이남.
						{
							strLogs.Append("\r\n     Self Test Result Entry \r\n");
							strLogs.Append("    -------------------------------------------------------------\r\n");
							strLogs.Append("       NO   CD   RC   SK-SCSQ     Self Test Result\r\n");
							strLogs.Append("    -------------------------------------------------------------\r\n");
							SelfTestRsltRecord record;
							int iPrintedEntries = 0;
							for (i = 0; i < m_SelfTestLogEntrys.Count; i++)
							{
								record = (SelfTestRsltRecord)(m_SelfTestLogEntrys[i]);
								// An entry is skipped as empty only when its code, result and
								// sense key are all zero; the sense code and qualifier are not
								// checked.
								if (record.bySelfTestCD != 0 || record.bySelfTestRslt != 0 || record.bySenKey != 0)
								{
									iPrintedEntries++;
									strLogs.Append("       ");
									// The NO column is the entry's position in the list, not its
									// uiNum.
									strLogs.Append(string.Format("{0,2:#0}", i));
									strLogs.Append("   ");
									strLogs.Append( record.bySelfTestCD.ToString("X2"));
									strLogs.Append("   ");
									strLogs.Append( record.bySelfTestRslt.ToString("X2"));
									strLogs.Append("   ");
									strLogs.Append( record.bySenKey.ToString("X2"));
									strLogs.Append("-");
									strLogs.Append( record.bySenCode.ToString("X2"));
									strLogs.Append(record.bySenQual.ToString("X2"));
									strLogs.Append("   ");
									strLogs.Append(GetSelfTestResultMsg(record.bySelfTestRslt));
									strLogs.Append("\r\n");
								}

							}

							if (iPrintedEntries == 0)
							{
								strLogs.Append("       No Self-Test Log\r\n");
							}
							strLogs.Append("    -------------------------------------------------------------\r\n");
						}

						break;
					default:
						strLogs.Append("      Not Supported with this drive.\r\n");
						break;
				}
			}
			else if (sts == 5)
			{
				strLogs.Append("      Not Supported with this drive.\r\n");
			}
			else
			{
				strLogs.Append("      Check Log Sense Command Failure.\r\n");
			}

			return strLogs.ToString();
		}


		public override void SetCSVDataRef(ref LogCSVFile logCSV)
		{
			SMARTSelfTestLogCSVData mSserCSV = new SMARTSelfTestLogCSVData();

			if (m_SelfTestLogEntrys != null)
			{
				if (m_SelfTestLogEntrys.Count > 0)
				{
					// Only the first decoded entry feeds the CSV row; result 0 reads as DST Pass,
					// and any other result uses GetSelfTestResultMsg.
					SelfTestRsltRecord record = (SelfTestRsltRecord)m_SelfTestLogEntrys[0];
					if (record.bySelfTestRslt == (byte)(SelfTestLogResult.DST_STATUS_COMPLETED_NO_ERROR))
					{
						mSserCSV.DST_MSG = "DST Pass";
					}
					else
					{
						mSserCSV.DST_MSG = GetSelfTestResultMsg(record.bySelfTestRslt);
					}
					mSserCSV.DST_STAT = record.bySelfTestRslt;
					mSserCSV.DST_SEG = record.uiNum;
					mSserCSV.DST_POH = (UInt16)record.ulTime;
					mSserCSV.DST_LBA = record.ulLBA;

				}
				else
				{

					mSserCSV.DST_MSG = "No Self-Test Log";
					mSserCSV.DST_STAT = 0;
					mSserCSV.DST_SEG = 0;
					mSserCSV.DST_POH = 0;
					mSserCSV.DST_LBA = 0;
				}
			}
			else
			{
				mSserCSV.DST_MSG = "No Self-Test Log";
				mSserCSV.DST_STAT = 0;
				mSserCSV.DST_SEG = 0;
				mSserCSV.DST_POH = 0;
				mSserCSV.DST_LBA = 0;
			}

			logCSV.AddStepResult(mSserCSV);
		}
		

		public override void SaveBinaryLog()
		{
			int i;
			byte bPortNum = m_piSCSI.bPortNum;
			// The body adds 17 bytes per entry: three sense bytes, 8 for ulTime, 4 for uiNum, and
			// one each for code and result.
			uint wMsgBodyLength = (uint)BinLogLayout.BIN_LOG_SELF_TEST_Result;
			uint wHeadSize = wMsgBodyLength;
			uint wItemSize = (uint)(17 * m_SelfTestLogEntrys.Count);

			BinaryLogFile binLogFile = new BinaryLogFile();
			FileStream fsBinLog = (FileStream)binLogFile.Open(m_Hddinfo, m_piSCSI.bPortNum, true);
			binLogFile.SaveLogHeader(wMsgBodyLength + wItemSize , (ushort)LogCodeL1L10Def.LA_SELF_TEST_LOG_STEP_NORRATIX, (ushort)0, wHeadSize, fsBinLog);
			binLogFile.WriteUInt16((UInt16)m_StepResult.ErrCode, fsBinLog);
			binLogFile.WriteByte(m_Status, fsBinLog);
			binLogFile.WriteByte(m_StepResult.TestStopFlag, fsBinLog);

			binLogFile.WriteDateTime(m_StepResult.TestStartTime, fsBinLog);
			binLogFile.WriteDateTime(m_StepResult.TestEndTime, fsBinLog);

			// The count is a single byte, so DecodeBinFile reads at most 255 records back.
			binLogFile.WriteByte((byte)m_SelfTestLogEntrys.Count, fsBinLog);
			for (i = 0; i < m_SelfTestLogEntrys.Count; i++)
			{
				SelfTestRsltRecord record = m_SelfTestLogEntrys[i] as SelfTestRsltRecord;
				// ulLBA is not written, so records rebuilt by DecodeBinFile carry no LBA.
				binLogFile.WriteByte(record.bySenKey, fsBinLog);
				binLogFile.WriteByte(record.bySenCode, fsBinLog);
				binLogFile.WriteByte(record.bySenQual, fsBinLog);
				binLogFile.WriteUInt64(record.ulTime, fsBinLog);
				binLogFile.WriteUInt32(record.uiNum, fsBinLog);
				binLogFile.WriteByte(record.bySelfTestCD, fsBinLog);
				binLogFile.WriteByte(record.bySelfTestRslt, fsBinLog);
			}


			fsBinLog.Close();
		}

		public override UInt32 DecodeBinFile(System.IO.FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
		{
			UInt32 uiRslt = 0;
			byte Cnt;
			SelfTestRsltRecord ssrRec;

			BinaryLogFile binLogFile = new BinaryLogFile();
			// Reads nothing and returns 1 when fewer than uiSizeAll bytes remain after the current
			// position. Otherwise it reads the fields in the order SaveBinaryLog wrote them and
			// returns 0.
			if ((fs.Length - fs.Position) >= uiSizeAll)
			{
				m_StepResult.ErrCode = binLogFile.ReadUInt16(fs);
				m_Status = binLogFile.ReadByte(fs);
				m_StepResult.TestStopFlag = binLogFile.ReadByte(fs);

				m_StepResult.TestStartTime = binLogFile.ReadDateTime(fs);
				m_StepResult.TestEndTime = binLogFile.ReadDateTime(fs);

				Cnt = binLogFile.ReadByte(fs);

				for (byte i = 0; i < Cnt; i++)
				{
					ssrRec = new SelfTestRsltRecord();
					ssrRec.bySenKey = binLogFile.ReadByte(fs);
					ssrRec.bySenCode = binLogFile.ReadByte(fs);
					ssrRec.bySenQual = binLogFile.ReadByte(fs);
					ssrRec.ulTime = binLogFile.ReadUInt64(fs);
					ssrRec.uiNum = binLogFile.ReadUInt32(fs);
					ssrRec.bySelfTestCD = binLogFile.ReadByte(fs);
					ssrRec.bySelfTestRslt = binLogFile.ReadByte(fs);
					m_SelfTestLogEntrys.Add(ssrRec);
				}
			}
			else
				uiRslt = 1;

			return uiRslt;
		}
	} // public class SCSICheckSelfTestLog : SCSITests
}
