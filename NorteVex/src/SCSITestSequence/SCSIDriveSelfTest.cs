/*
 * Runs a SCSI drive self test on one port and turns its outcome into step results, a screen
 * message and a binary log record. ExcuteDriveSelfTest calls GetExcuteDSTResult, which issues Send
 * Diagnostic, polls Request Sense for the background kinds and then reads the newest self-test log
 * entry into m_dstLogRec. JudgeL1MainCode then maps that raw code to a main error code. The fields
 * uiResultStatus, m_dstLogRec and m_Progress are shared between these steps: the command helpers
 * set uiResultStatus, and GetDSTResultText, the ErrCodeOption suffix and SaveBinaryLog all read it
 * afterwards. SaveBinaryLog and DecodeBinFile write and read the same field order.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// SCSIDriveSelfTest 의 요약에 대한 설명입니다.
	/// </summary>
	public class SCSIDriveSelfTest : SCSITests
	{
		/// <summary>
		/// Test kinds accepted by ExcuteDriveSelfTest; GetExcuteDSTResult picks a different Send
		/// Diagnostic code for each, and only kinds 3 and 4 are polled for completion.
		/// </summary>
		protected const int		TEST_FORWORD_EXT		= 1;			//!< Fowrd Self Test(Extend)
		protected const int		TEST_FORWORD_SHORT	= 2;			//!< Fowrd Self Test(Short)
		protected const int		TEST_BACKGRND_EXT		= 3;			//!< Back Self Test(Extend)
		protected const int		TEST_BACKGRND_SHORT	= 4;			//!< Back Self Test(Short)
		/// <summary>
		/// Newest self-test log entry from the last run; after GetExcuteDSTResult it is never null,
		/// because a zero-filled record is created when the log yielded none.
		/// </summary>
		private SelfTestRsltRecord	m_dstLogRec;				//!< Log Sense로 읽은 DST결과 레코드
		/// <summary>
		/// Outcome detail code: 1/2 Send Diagnostic fail/busy, 3/4 log read fail/busy, 5 self test
		/// reported a failing result, 10/74 extend-time Mode Sense fail/busy, 32768 unsupported
		/// drive, 0 nothing recorded; it selects the message text and the ErrCodeOption suffix, and
		/// it is saved to the log.
		/// </summary>
		public uint uiResultStatus = 0;
		/// <summary>
		/// Selects the message layout in GetDSTResultText: 0 chooses by product type and the raw
		/// result, any other value chooses by uiResultStatus.
		/// </summary>
		public uint uiStepRev = 1;

		/// <summary>
		/// The step number, as two hex digits, becomes the prefix to which ExcuteDriveSelfTest
		/// appends a two-digit status suffix.
		/// </summary>
		public SCSIDriveSelfTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
			m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.DST_Quick;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		/// Sets only the drive info; the IO and port references used by the command methods stay
		/// unassigned, so this form suits DecodeBinFile and text output.
		/// </summary>
		public SCSIDriveSelfTest(HDDInfoStruct Hdd_info)
		{
			 m_Hddinfo = Hdd_info;
		}
		/// <summary>
		/// 테스트 진행률을 반환합니다.
		/// </summary>
		/// <returns>0.0 ~ 1.0</returns>
		public override double GetProgress()
		{
			double dProgress;
			// The polling code writes m_Progress as it advances, and this method reads it under a
			// lock on the instance.
			lock (this)
			{
				dProgress = m_Progress;
			}
			return dProgress;
		}

		//! Drive Self Test(DST)를 수행합니다.
		public override int RunThread()
		{
			//아래 매개변수의 Default값을 결정하는 부분
			return this.ExcuteDriveSelfTest(TEST_FORWORD_SHORT);
		}

		/// <summary>
		/// Drive Self Test(DST)를 수행합니다.
		/// </summary>
		/// <param name="iTestType">1:Fowrd Extend, 2:Fowrd Short, 3:Back Extend, 4:Back Short</param>
		/// <returns>DST의 결과 <br> ret == 0 : 정상종료 <br> ret == 1 : 오류 발생 <br> 그 외 : GetExcuteDSTResult()의 결과 </returns>
		public int ExcuteDriveSelfTest(int iTestType)
		{
			int iResult = 0;
			// Resets the main code and error list and stamps the start time before any command
			// runs.
			m_StepResult.ErrCodeL10_main = 0;
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_DSTResult;
			m_StepResult.ErrCodeList = new ArrayList();
			m_StepResult.TestStartTime = DateTime.Now;

			// Raw code: 0 when Send Diagnostic and the log read both succeeded, otherwise the
			// failing command's return code, for example 2 when busy.
			int iRslt = this.GetExcuteDSTResult(iTestType);

			m_StepResult.ErrCodeL10_main = 0;
			// After mapping, 0 stays 0, 1 and 2 both become 1 with a matching main code, and any
			// other value passes through unchanged with main code 0; e.g. a busy Send Diagnostic
			// gives 2, then 1 with DST_BUSY_FAIL.
			iRslt = this.JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, iRslt);

			m_Status = (byte)iRslt;
			// There are three outcomes: 0 is judged by the self-test result byte in the log
			// record, 5 is treated as an unsupported drive, and anything else is treated as a
			// command failure with ErrCode 3.
			if(iRslt == 0)
			{
				// A result byte of 0 is a pass (iResult 1); any nonzero byte is a fail with
				// ErrCode 113 and status 5.
				if(m_dstLogRec.bySelfTestRslt == 0)
				{
					m_StepResult.ErrCode = 0;
					m_StepResult.TestStopFlag = 0;
					iResult = 1;
				}
				else
				{
					m_StepResult.ErrCode = 113;
					m_StepResult.TestStopFlag = 1;
					iResult = 3;
					uiResultStatus = 5;
				}
			}
			else if(iRslt == 5)
			{
				m_StepResult.ErrCode = 0;
				m_StepResult.TestStopFlag = 0;
				iResult = 4;
				uiResultStatus = 32768;		// 미지원 드라이브
			}
			else
			{
				m_StepResult.TestStopFlag = 0;
				m_StepResult.ErrCode = 3;
				iResult = 3;
			}
			// The list gets one entry per run, the final main code.
			m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

			m_StepResult.TestEndTime = DateTime.Now;

			// Unsupported drives and any nonzero main code get a stop flag that only logs,
			// overriding the flag set above.
			if(iResult == 4 || m_StepResult.ErrCodeL10_main != 0)
			{
				m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.JustLog;
			}
			// With uiStepRev nonzero the text is chosen by uiResultStatus, so it reflects the
			// status set above.
			m_strErrMsg.Append(GetDSTResultText(iRslt));
		
			// ErrCodeOption starts as the two hex digit step number and a status adds a two hex
			// digit suffix; e.g. step 0x12 with status 1 gives "1207", while status 0 replaces the
			// whole value with "0000". Statuses 10 and 74 match no case and leave the step number
			// alone.
			switch(uiResultStatus)
			{
				case 0:
					m_StepResult.ErrCodeOption = 0.ToString("X4");
					break;
				case 4:
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x4C.ToString("X2");
					break;
				case 3:
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x0C.ToString("X2");
					break;
				case 2:
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x47.ToString("X2");
					break;
				case 1:
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x07.ToString("X2");
					break;
				case 5:
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x80.ToString("X2");
					break;
				case 32768:
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0xF0.ToString("X2");
					break;
			}
		
			// New Step Result Block
			this.SaveBinaryLog();

			// SubStep Result Block
			m_StepResult.ErrCodeL10_main = 0;
			// The main code and list are cleared after saving so the next sub step starts empty.
			m_StepResult.ErrCodeList = new ArrayList();

			// m_iRsltCode keeps 1 for pass, 3 for fail or 4 for unsupported, while the caller
			// receives the mapped code iRslt.
			m_iRsltCode = iResult;
			return iRslt;
		}

		/// <summary>
		/// Drive Self Test Abort를 수행합니다.
		/// </summary>
		public override void AbortSelfTest()
		{
			byte[] buf = new byte[255];
			SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
			// 1 << 7 evaluates to 0x80, passed where the test code goes in GetExcuteDSTResult.
			sd.IssueCommand((byte)(1 << 7), 0, ref buf); // Issue Abort
		}

		/// <summary>
		/// Issues the self test, waits for the background kinds and loads the newest log entry.
		/// Returns the Send Diagnostic code when that command fails, otherwise the log read code.
		/// Sets uiResultStatus on each failure path and leaves m_Progress at 1.0.
		/// </summary>
		public int GetExcuteDSTResult(int iTestType)
		{
			int iRc = 0;
			int iStopDSTRslt = 0;
			byte byDstCode;
			DateTime tmStart;
			uint	uiExtTime = 0;
			uint	uiNowTime = 0;
			SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
			byte[] buf = new byte[1];
			SCSICheckSelfTestLog SelfCheck;
			// DST 종류
			switch(iTestType)
			{
				// Unknown kinds fall back to the forward short code. Only the background kinds set
				// a wait limit: kind 3 reads it from the drive, kind 4 uses a fixed 360 seconds.
				case TEST_FORWORD_EXT:
					byDstCode = (byte)0xC0;
					break;
				case TEST_FORWORD_SHORT:
					byDstCode = (byte)0xA0;
					break;
				case TEST_BACKGRND_EXT:
					byDstCode = (byte)0x40;
					// Besides the limit, this can set uiResultStatus to 10 or 74 and return 0 when
					// Mode Sense fails.
					uiExtTime = this.GetDSTExtendTime(ref m_Progress);
					break;
				case TEST_BACKGRND_SHORT:
					byDstCode = (byte)0x20;
					uiExtTime = 360;
					break;
				default:
					byDstCode = (byte)0xA0;
					break;
			}

			// Command의 수행결과 판단 및 DST의 결과 Check
			iRc = sd.IssueCommand(byDstCode, 0, ref buf);
			if(iRc == 0)
			{
				// Foreground kinds skip polling and read the log as soon as the command returns.
				if(iTestType == TEST_BACKGRND_EXT || iTestType == TEST_BACKGRND_SHORT)
				{
					tmStart = DateTime.Now;
					// Extend Time
					uiNowTime = this.GetNowTimeSec(tmStart);
					// DST가 완료되었는지 검사, 완료될 때까지 혹은 Extend Time까지 2초 간격으로 검사
					iStopDSTRslt = this.CheckDSTProgress(ref m_Progress, 0.9, uiExtTime, uiNowTime);
					// Polls every 2 seconds while the drive reports the test in progress, stopping
					// early once elapsed seconds exceed uiExtTime. For example, with 360 s the
					// progress after 90 s is 90/360 = 0.25, and it stays capped at 0.9. A limit of
					// 0 ends the loop after the first sleep.
					while(iStopDSTRslt == 2)
					{
						System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
						// Extend Time
						uiNowTime = this.GetNowTimeSec(tmStart);
						iStopDSTRslt = this.CheckDSTProgress(ref m_Progress, 0.9, uiExtTime, uiNowTime);
						if(uiNowTime > uiExtTime)
						{
							break;
						}
					}
				}
				// Progress is set to 0.9 before the log read and to 1.0 at the end, whichever way
				// the poll ended.
				m_Progress = 0.9;
				SelfCheck = new SCSICheckSelfTestLog(m_aiTest, m_piSCSI, m_Hddinfo);
				iRc = SelfCheck.GetSelfTestResult();
				
				// Command의 수행결과 판단
				if(iRc == 0)			// Command 실행결과가 오류가 없는 경우
				{
					// Only entry 0 is kept; if the read succeeds but holds no entries, m_dstLogRec
					// keeps its previous value.
					if(SelfCheck.m_SelfTestLogEntrys.Count > 0)
						m_dstLogRec = (SelfTestRsltRecord)SelfCheck.m_SelfTestLogEntrys[0];
				}
				else if(iRc == 2)		// Command 실행결과가 DevBusy 인 경우
				{
					uiResultStatus = 4;

				}
				else					// Command Execution Fail인 경우
				{
					uiResultStatus = 3;
				}
				SelfCheck = null;
			}
			else if(iRc == 2)		// Command 실행결과가 DevBusy 인 경우
			{
				uiResultStatus = 2;

			}
			else					// Command Execution Fail
			{
				uiResultStatus = 1;
			}
			// Log Sense 명령의 수행결과 판단
			if(m_dstLogRec == null)
			{
				// A zero-filled record is created when none was read so that later code can read
				// its fields; its result byte of 0 counts as a pass when the raw code is 0.
				m_dstLogRec = new SelfTestRsltRecord();
				m_dstLogRec.bySenKey = 0;
				m_dstLogRec.bySenCode = 0;
				m_dstLogRec.bySenQual = 0;
				m_dstLogRec.ulTime = 0;
				m_dstLogRec.uiNum = 0;
				m_dstLogRec.bySelfTestCD = 0;
				m_dstLogRec.bySelfTestRslt = 0;
			}
			m_Progress = 1.0;
			return iRc;
		}

		//! DST의 Extend Time을 구한다.
		/*!
			\param sender - Progress(백분율)
			\return Extend Time
		*/
		protected uint GetDSTExtendTime(ref double dProgress)
		{
			uint uiTimeSecond = 0;
			int iRc;
			ModeSense ms = new ModeSense(m_aiTest, m_piSCSI);
			// Reads mode page 10 with allocation 255. Bytes 10 and 11 of the returned buffer form
			// a big-endian count; e.g. 0x01, 0x2C gives 300, which the caller uses as the wait
			// limit in seconds.
			iRc = ms.IssueCommand(10, 0, 255/*0xff*/);
			if(iRc == 0)
			{
				uiTimeSecond = ((uint)ms.m_byBuff[10])<<8;
				uiTimeSecond += ms.m_byBuff[11];
			}
			else if(iRc == 2)
			{
				// On failure the limit stays 0 and the status records busy (74) or failure (10);
				// GetExcuteDSTResult may overwrite the status later.
				uiResultStatus = 74;
			}
			else
			{
				uiResultStatus = 10;
			}
			return uiTimeSecond;
		}

		//! 테스트시간 구하기
		/*!
			\param sender - 시작시간
			\return 현재까지 진행된 시간(Second)
		*/
		protected uint GetNowTimeSec(DateTime tmStart)
		{
			DateTime tmEnd = DateTime.Now;
			TimeSpan time = tmEnd.Subtract(tmStart);
			// Sums the hours, minutes and seconds of the span; e.g. 1 h 2 min 5 s gives 3600 + 120
			// + 5 = 3725.
			uint nowTime = (uint)time.Seconds;
			nowTime += (uint)time.Minutes*60;
			nowTime += (uint)time.Hours*3600;
			return nowTime;
		}

		//! DST의 프로그레스 진행 검사
		/*!
			\param sender - Progress(dProgress, 0.0 ~ 1.0), 예상진행률(dProgMax, 0.0 ~ 1.0), Extend Time, 현재 수행된 시간(Second)
			\return 0:DST완료, 2:DST진행중
		*/
		protected int CheckDSTProgress(ref double dProgress, double dProgMAX, uint uiExtTime, uint uiNowTime)
		{
			int iRc = 1;
			// Progress 백분율 = Time / Extend Time
			double dTemp = uiNowTime;
			// Progress is elapsed time over the limit, capped at dProgMAX; with uiNowTime 330 and
			// uiExtTime 360 the ratio 0.917 is cut to 0.9.
			dTemp = dTemp / uiExtTime;
			if(dTemp > dProgMAX)
				dTemp = dProgMAX;
			dProgress = dTemp; 

			// DST 수행을 체크하기 위해서 Request Sense Command 수행
			RequestSense rs = new RequestSense(m_aiTest, m_piSCSI);
			// This return code stays the result unless the sense matches one of the two patterns
			// below, so a sense that matches neither with a return of 0 still counts as complete.
			iRc = rs.IssueCommand();

			if(rs.GetSenseKey() == 2 && rs.GetSenseCode() == 4 && rs.GetSenseQualifier() == (byte)0x09)	// DST 진행중, 계속 2초간격으로 Return Sense Key 2-4-9(SK-OptionSense-ProgressIndication)
				iRc = 2;
			if(rs.GetSenseKey() == 0 && rs.GetSenseCode() == 0 && rs.GetSenseQualifier() == 0)			// DST 완료, 리턴 즉시 0( SK-OptionSense-ProgressIndication)
				iRc = 0;
			return iRc;
		}

		//! DST의 결과확인하여 Main 에러코드 계산
		/*!
			\param sender - 에러코드, DST결과
			\return Main에러코드
		*/
		private int JudgeL1MainCode(ref ushort usL1MainCode, int iRslt)
		{
			// Returns 0 for a completed run, 1 for a failed or busy command, and any other code
			// unchanged; the main code goes out through the ref argument.
			int minus_result_flag = 0;

			if(iRslt == 0) // GetExcuteDSTResult()에서 OK반환
			{
				if(m_dstLogRec.bySelfTestRslt != 0) // 그러나 DST결과가 Fail인 경우
				{
					usL1MainCode = (ushort)WarningMsg.DST_FAIL;
				}
				else
				{
					usL1MainCode = 0;
				}
			}
			else if(iRslt == 1) // GetExcuteDSTResult()에서 Command Exe Fail 반환
			{
				usL1MainCode = (ushort)WarningMsg.DST_EXECUTION_FAIL;
				minus_result_flag = 1;
			}
			else if(iRslt == 2) // GetExcuteDSTResult()에서 Command Exe BUSY 반환
			{
				usL1MainCode = (ushort)WarningMsg.DST_BUSY_FAIL;
				minus_result_flag = 1;
			}
			else
			{
				minus_result_flag = iRslt;
				usL1MainCode = 0;
			}
			return minus_result_flag;
		}

		//! 화면에 출력할 DST 결과 메시지 구하기
		/*!
			\param sender - DST결과(0,1,2,5)
			\return DST결과 String
		*/
		public string GetDSTResultText(int sts)
		{
			StringBuilder sb = new StringBuilder();
			// cnt is fixed at 0, so the NO column reads " 0" because {0,2:#0} pads to two
			// characters. Statuses 10 and 74 match no case below and give an empty string.
			int cnt = 0;
			SelfTestRsltRecord pSelfTestRsltRecord;
			if(uiStepRev == 0)
			{
				if(sts == 0) // GetExcuteDSTResult()에서 OK반환 => { 0 }
				{
					// With uiStepRev 0, only the two listed product types get the result table;
					// every other type prints not supported.
					switch(m_Hddinfo.ProductType)
					{
						case DevInfoDef.NORRATIX_DT_QUALENIX:
						case DevInfoDef.NORRATIX_DT_SJ:
							sb.Append("\r\n     Drive Self Test Result \r\n");
							sb.Append("    -------------------------------------------------------------\r\n");
							sb.Append("       NO   CD   RC   SK-SCSQ     Self Test Result\r\n");
							sb.Append("    -------------------------------------------------------------\r\n");

							pSelfTestRsltRecord = this.m_dstLogRec;
							sb.Append("       ");//        Seq  Code  RC
							sb.Append(string.Format("{0,2:#0}", cnt));
							sb.Append("   ");
							sb.Append(pSelfTestRsltRecord.bySelfTestCD.ToString("X2"));

							sb.Append("   ");
							sb.Append(pSelfTestRsltRecord.bySelfTestRslt.ToString("X2"));

							sb.Append("   ");
							sb.Append(pSelfTestRsltRecord.bySenKey.ToString("X2"));
							sb.Append("-");
							sb.Append(pSelfTestRsltRecord.bySenCode.ToString("X2"));
							sb.Append(pSelfTestRsltRecord.bySenQual.ToString("X2"));
							sb.Append("   ");
							sb.Append(GetSelfTestResultMsg(pSelfTestRsltRecord.bySelfTestRslt));
							sb.Append("\r\n");
							break;
						case 4:
						default:
							sb.Append("      Not Supported with this drive.\r\n");
							break;
					}
				}
				else if(sts == 5) // GetExcuteDSTResult()에서 미지원드라이브  반환 => { 5 }
				{
					sb.Append("      Not Supported with this drive.\r\n");
				}
				else
				{
					sb.Append("      Check DST Command Failure.\r\n");
				}
			}
			else
			{
				// Status 5 (self test reported a failing result) prints the same table as a pass,
				// and the result byte and its message show the failure.
				switch(uiResultStatus)
				{
					case 4 :
						sb.Append("      Log Sense Command Busy.\r\n");
						break;
					case 3 :
						sb.Append("      Log Sense Command Failure.\r\n");
						break;
					case 2 :
						sb.Append("      Send Diag Command Busy.\r\n");
						break;
					case 1 :
						sb.Append("      Send Diag Command Failure.\r\n");
						break;
					case 0 :
					case 5 :
						sb.Append("\r\n     Drive Self Test Result \r\n");
						sb.Append("    -------------------------------------------------------------\r\n");
						sb.Append("       NO   CD   RC   SK-SCSQ     Self Test Result\r\n");
						sb.Append("    -------------------------------------------------------------\r\n");

						pSelfTestRsltRecord = this.m_dstLogRec;
						sb.Append("       ");//        Seq  Code  RC
						sb.Append(string.Format("{0,2:#0}", cnt));
						sb.Append("   ");
						sb.Append(pSelfTestRsltRecord.bySelfTestCD.ToString("X2"));

						sb.Append("   ");
						sb.Append(pSelfTestRsltRecord.bySelfTestRslt.ToString("X2"));

						sb.Append("   ");
						sb.Append(pSelfTestRsltRecord.bySenKey.ToString("X2"));
						sb.Append("-");
						sb.Append(pSelfTestRsltRecord.bySenCode.ToString("X2"));
						sb.Append(pSelfTestRsltRecord.bySenQual.ToString("X2"));
						sb.Append("   ");
						sb.Append(GetSelfTestResultMsg(pSelfTestRsltRecord.bySelfTestRslt));
						sb.Append("\r\n");
						break;
					case 32768 :
						sb.Append("      Not Supported with this drive.\r\n");
						break;
				}
			}
			return sb.ToString();
		}

		// Result 저장하면서 Pass Fail 보기 
		public override void SaveBinaryLog()
		{
			uint uiRev = 1;				// 0 : Old, 1 : New Decoder에서 Revision을 구분함. 
			BinaryLogFile LogFileSave = new BinaryLogFile();

			// The header is first written with an expected body of 58 + 17 = 75 bytes, then
			// rewritten at the end with the actual count of bytes written since lStartPoint.
			uint uiSizeHead = 58;
			uint uiMinSize = 17;

			FileStream fs = (FileStream) LogFileSave.Open(m_Hddinfo, m_piSCSI.bPortNum, true);
			long lStartPoint = fs.Position;

			/***************************************/
			long lAfterPoint = 0;
			long lPoint = (long)16; // HEADER SAVE SIZE

			LogFileSave.SaveLogHeader(uiSizeHead + uiMinSize, (uint)OriginaterCode.SCSI_DSTResult, uiRev, uiSizeHead, fs);

			// Field order must match DecodeBinFile exactly; uiResultStatus comes last, and
			// DecodeBinFile reads it only for revision 1 or later.
			LogFileSave.WriteUInt16((ushort)this.m_StepResult.ErrCode, fs);
			LogFileSave.WriteByte(this.m_Status, fs);
			LogFileSave.WriteByte(this.m_StepResult.TestStopFlag, fs);
			LogFileSave.WriteDateTime(this.m_StepResult.TestStartTime, fs);
			LogFileSave.WriteDateTime(this.m_StepResult.TestEndTime, fs);
			LogFileSave.WriteStrToChars(this.m_StepNameDisplay, 30, fs);
			SelfTestRsltRecord pSelfTestRsltRecord;
			pSelfTestRsltRecord = this.m_dstLogRec;
			LogFileSave.WriteByte(pSelfTestRsltRecord.bySenKey, fs);
			LogFileSave.WriteByte(pSelfTestRsltRecord.bySenCode, fs);
			LogFileSave.WriteByte(pSelfTestRsltRecord.bySenQual, fs);
			LogFileSave.WriteUInt64(pSelfTestRsltRecord.ulTime, fs);
			LogFileSave.WriteUInt32(pSelfTestRsltRecord.uiNum, fs);
			LogFileSave.WriteByte(pSelfTestRsltRecord.bySelfTestCD, fs);
			LogFileSave.WriteByte(pSelfTestRsltRecord.bySelfTestRslt, fs);
			LogFileSave.WriteUInt32(this.uiResultStatus, fs);
		
			/***************************************/
			lAfterPoint = fs.Position - lStartPoint;
			LogFileSave.SaveLogHeaderUpDate((uint)lAfterPoint, (uint)OriginaterCode.SCSI_DSTResult, uiRev, (uint)lPoint, fs);
			fs.Close();
		}

		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{		
			uint uiErr = 0;
			// Returns 1 and reads nothing when fewer than uiSizeAll bytes remain; otherwise the
			// fields come back in SaveBinaryLog order.
			if((fs.Length-fs.Position)>=uiSizeAll) 
			{
				BinaryLogFile LogFileSave = new BinaryLogFile();
				m_StepResult.ErrCode = LogFileSave.ReadUInt16(fs);
				m_Status = LogFileSave.ReadByte(fs);
				this.m_StepResult.TestStopFlag = LogFileSave.ReadByte(fs);
				this.m_StepResult.TestStartTime = LogFileSave.ReadDateTime(fs);
				this.m_StepResult.TestEndTime = LogFileSave.ReadDateTime(fs);
				this.m_StepNameDisplay = LogFileSave.ReadCharsToStr(30, fs);
				this.m_dstLogRec = new SelfTestRsltRecord();
				this.m_dstLogRec.bySenKey = LogFileSave.ReadByte(fs);
				this.m_dstLogRec.bySenCode = LogFileSave.ReadByte(fs);
				this.m_dstLogRec.bySenQual = LogFileSave.ReadByte(fs);
				this.m_dstLogRec.ulTime = LogFileSave.ReadUInt64(fs);
				this.m_dstLogRec.uiNum = LogFileSave.ReadUInt32(fs);
				this.m_dstLogRec.bySelfTestCD = LogFileSave.ReadByte(fs);
				this.m_dstLogRec.bySelfTestRslt = LogFileSave.ReadByte(fs);
				if(uiRev >= 1)
				{
					this.uiResultStatus = LogFileSave.ReadUInt32(fs);
				}
			}
			else
			{
				uiErr = 1;
			}
			return uiErr;
		}
	}
}
