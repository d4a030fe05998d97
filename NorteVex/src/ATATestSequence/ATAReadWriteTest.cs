/*
 * Runs read, write-compare and seek tests against an ATA drive by issuing command objects at
 * chosen LBAs. Each Execute method resets the shared result fields and loops while CheckTestEnd
 * returns 0. Inside the loop it sorts each command's return code into uiResultStatus: 0 is
 * success, 1 is a device error counted against m_ulMaxError, 2 is busy, and any other value is a
 * process error. After the loop a switch turns that status into rslt, the stop flag, ErrCodeOption
 * and message text, stores the error count in m_ulErrNum, and writes a binary log when logging is
 * enabled. ulLastLBA and iLastBlock hold the most recent request; the busy and timeout reports,
 * GetRWTestLog and SaveBinaryLog read them. SaveBinaryLog and DecodeBinFile write and read the
 * same field order, and newer revision numbers add fields.
 */
using System;
using System.Text;
using System.Collections;

using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixTestSequence;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// ATAReadWrite.
	/// </summary>
	public class ATAReadWriteTest : ATATests
	{
		/// <summary>Seek type</summary>
		protected const int SEQUENTIAL_SEEK		= 0x00;
		/// <summary>Seek type</summary>
		protected const int RANDOM_SEEK	 		= 0x01;
		/// <summary>Seek type</summary>
		protected const int FULLSTROKE_SEEK		= 0x02;
		/// <summary>Seek type</summary>
		protected const int BUTTERFLY_SEEK		= 0x03;
		/// <summary>Seek type</summary>
		protected const int CRESCENDO_SEEK		= 0x04;

		#region Protected property field

		/// <summary>Test result status of uiStatus</summary>
		protected uint uiResultStatus;

		/// <summary>Test result status of InputData.Result</summary>
		protected int rslt;

		/// <summary> Last LBA access </summary>
		protected UInt64 ulLastLBA;
		/// <summary> Last Crrent Block </summary>
		protected int iLastBlock;

		#endregion

		/// <summary>Command class.</summary>
		protected NorteVex.ATACommands.ATACommand CompCmd;
		/// <summary>Random number class.</summary>
		protected RandomGenerater	RndG;

		/// <summary> Default ATA Read/Write Test constructor
		/// </summary>
		public ATAReadWriteTest()
		{
			// Only the defaults from InitParam are applied; drive information is not set here, so
			// it must be supplied before running any test that reads m_Hddinfo.
			InitParam();
		}

		/// <summary> ATA Read/Write Test constructor with argument
		/// </summary>
		/// <param name="Hddinfo">HDD infomation.</param>
		public ATAReadWriteTest(NorteVex.Common.HDDInfoStruct Hddinfo)
		{
			// InitParam runs first, so the drive information assigned on the next line is the
			// value that stays, not a default set during initialisation.
			InitParam();
			m_Hddinfo	= Hddinfo;
		}

		/// <summary>
		/// Issue command.
		/// </summary>
		/// <param name="cmdLocal">Command Instance</param>
		public void SetCommand(ATACommand cmdLocal)
		{
			// cmd is the command the Execute methods issue or use for register reads and result
			// codes. GetRWCommandOptErrCode identifies it by its full type name.
			// ExecuteReadWriteCompTest with CompMode 0 casts it to WriteSectors, so in that mode
			// it must be one.
			cmd = cmdLocal;
		}

		/// <summary>
		/// Execute ATA Normal Read Write Test.
		/// </summary>
		/// <param name="seekMode">Seek Type</param>
		/// <returns>Command Result.</returns>
		public int ExecuteReadWriteTest(
			int	seekMode
			)
		{
			//local variable
			ulong	errorLBA = 0;				// LBA had error
			// Counts recorded device errors; it is also the next free index into m_ErrInfo for the
			// busy and timeout records written after the loop.
			ulong	ulErrNumLocal = 0;			// current error number
			int		locRtcode = 0;			// local result code
			// Keeps the last CheckTestEnd result so the code after the loop can tell a time-limit
			// exit (QuitFlag) from a normal end; a break leaves it at 0 from the last check.
			int		iWaitVerQuitFlag = 0;			// quit flag for Wait ver
			// Despite its name this counts abort retries; at 1 it blocks a second retry of the
			// same step.
			int		iBsyCount = 0;			// BSY  Counter

			//変数の初期化 / Variable initialization
			m_StepResult.ErrorStepCode = (uint)NorteVex.Common.StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
			m_StepResult.ErrCodeL10_main = 0;
			// The loop changes the status only on a stopping error, so a run that ends through
			// CheckTestEnd falls into the pass branch unless the time limit was hit.
			uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.normal;

			// Seeded from the current tick count, so random positions differ from run to run; in
			// this method the generator is used only when seekMode is RANDOM_SEEK.
			RndG = new RandomGenerater();
			RndG.initRandomValue((ulong)DateTime.Now.Ticks);

			// エラーメッセージ変数をクリア / Clear error message
			m_strErrMsg = new StringBuilder();

			// リセット発行 / issue RESET
			NorteVex.ATACommands.SoftReset srcmd = new ATACommands.SoftReset(m_diTest);
			// A soft reset is issued before the first read; its return value is not examined, so
			// the test starts whatever the reset reports.
			srcmd.IssueCommand(m_ptAtaIO);

			//Test start time
			m_startTime = m_StepResult.TestStartTime;

			//テスト開始アドレスを設定 / Set starting LBA
			m_ulLBA = m_ulStartLBA;

			//Block Count
			int	locIBlock = m_iBlock; 
 
			// CheckTestEnd returns 0 to keep going, 1 when the LBA range or cycle count is done,
			// and 2 when the time limit has passed.
			while ((iWaitVerQuitFlag = CheckTestEnd(seekMode)) == 0)
			{
				// 終了アドレスまで指定ブロック数転送できるかを判定 / Block Count Ajust.
				if ((m_ulLBA + (ulong)locIBlock - 1) > m_ulEndLBA)
				{
					// Clamps the last transfer to the end LBA. Example: LBA 995, 16 blocks, end
					// 1000: 995+16-1 = 1010 > 1000, so 5 blocks are read (995 to 999). The next
					// step starts at 1000, the difference is 0, and 1 block is read.
					locIBlock = (int)(m_ulEndLBA - m_ulLBA);
					if (locIBlock == 0)
						locIBlock = 1;

					// If m_ulLBA is already past the end, the unsigned difference wraps and the
					// unchecked int cast gives a negative count; the request is then pinned to one
					// block at the end LBA.
					if (locIBlock < 0)
					{
						m_ulLBA = m_ulEndLBA;
						locIBlock = 1;
					}
				}

				//back up starting
				ulLastLBA = m_ulLBA;
				// The request is saved before it is issued, so a break below leaves ulLastLBA and
				// iLastBlock naming the step that failed, for the busy and timeout reports and the
				// binary log.
				iLastBlock = locIBlock;
				//back up ending

				// Read Verify 実行 / Execute Read Verify
				if(!m_Hddinfo.Over48BitLBAFlag)
				{
					// Drives without 48-bit LBA use the short wait only for this read; the
					// standard wait is restored right after, so later register reads and commands
					// use it again.
					cmd.m_WaitTime = cmd.WaitShortTime;
				}

				// Return codes handled below: 0 success, 1 device error, 2 busy, anything else a
				// process error that ends the run.
				locRtcode = cmd.IssueCommand(m_ptAtaIO, m_ulLBA, locIBlock);

				if(!m_Hddinfo.Over48BitLBAFlag)
				{
					cmd.m_WaitTime = cmd.WaitStandTime;
				}

				// コマンド結果の判定 / Judgement result of command
				if (locRtcode != 0)
				{
					if (locRtcode == 1)
					{
						// Retry once on ABRT
						if((cmd.ReadFTRegister(ref m_ptAtaIO) & (uint)ReturnCodeCheck.ABRT) == (uint)ReturnCodeCheck.ABRT && iBsyCount == 0)
						{
							iBsyCount++;
							continue;
						}
						else
						{
							iBsyCount=0;
							// ErrorCheck gets the current error index; its return value becomes
							// the resume point when the next LBA is set below.
							errorLBA = ErrorCheck(ulErrNumLocal, "");

							ulErrNumLocal += 1;
							// With m_ulMaxError 3, the third recorded error stops the run as a
							// fail. With 0 or 1, the first error stops it.
							if (ulErrNumLocal >= m_ulMaxError)
							{
								uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.fail;
								break;
							}
						}
					}
					else if (locRtcode == 2)
					{
						// Busy stops the run at once without adding to the error count; the busy
						// record is written after the loop.
						uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.busy;
						break;
					}
					else
					{
						uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error;
						break;
					}
				}

				//次のLBAをセットする / Set next LBA
				if (seekMode == RANDOM_SEEK)
				{
					// Random position: the fraction from GetDoubleRndNum scales the LBA span. For
					// example, start 1000, end 5000 and a fraction of 0.25 give a distance of 1000
					// and LBA 2000.
					UInt64 ulSeekDistance =  (UInt64)((m_ulEndLBA - m_ulStartLBA)*(double)RndG.GetDoubleRndNum());
 
					m_ulLBA = m_ulStartLBA + ulSeekDistance;

					// When the scaled position passes the end LBA, the distance alone is used as
					// the new LBA.
					if (m_ulLBA > m_ulEndLBA)
						m_ulLBA = ulSeekDistance;

					// The block count returns to the full m_iBlock because the clamp above may
					// have shrunk it. Only random mode counts cycles here; sequential mode ends
					// when the LBA passes the end.
					locIBlock = m_iBlock;
					currentCycle += 1;
				}

				else if (locRtcode == 1)
				{
					// After a counted error in sequential mode, reading resumes one past the LBA
					// that ErrorCheck returned, not after the whole block.
					m_ulLBA = errorLBA + 1;
				}

				else
				{
					// Advances by the blocks actually requested, which can be fewer than m_iBlock
					// after the end clamp.
					m_ulLBA += (UInt64)locIBlock;
				}
			}

			// Timeout replaces any other status, but only when the loop itself ended on the time
			// limit.
			if (iWaitVerQuitFlag == InputData.QuitFlag)
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout;

			NorteVex.Common.CHSRecord recordCHS;
			recordCHS = new NorteVex.Common.CHSRecord();

			// Maps the final status to the step result. Failure branches append a two-digit hex
			// code to ErrCodeOption, so codes build up over calls; the pass branch replaces the
			// string.
			switch (uiResultStatus)
			{
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.fail:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					// The stop flag is raised only when FailSkipFlag is false; rslt is set to Fail
					// either way.
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					break;
				// Busy report: m_ulLBA still holds the failing step's LBA here because the break
				// comes before the LBA advance.
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.busy:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Busy Time Out.\r\n");
					// The LBA is printed in hex with at least 8 digits and then in decimal, e.g.
					// 1000 becomes "000003E8h (1000)".
					m_strErrMsg.Append("      LBA = " + m_ulLBA.ToString("X8")
						+ "h (" + m_ulLBA.ToString("") + ")"
						+ "  / Number of read block = " + locIBlock.ToString("")
						+ "\r\n");
	
					recordCHS = TranslateLBAtoCHS(m_ulLBA);
	
					m_strErrMsg.Append("      CHS Addres : Cyl " + recordCHS.ulCyl.ToString("")
						+ "  Hd " + recordCHS.btHd.ToString("")
						+ " Sec " + recordCHS.uiSct.ToString("")
						+ " \r\n");

					//Error LOG保存情報を設定 / Set error log information
					m_ErrInfo[ulErrNumLocal].ErrorLBA = m_ulLBA;
					// The busy record goes into the next free slot after the recorded device
					// errors, and the count is raised so m_ulErrNum and the log include it.
					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;

					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
				
					m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
					// Adds the last five entries of the command history to help diagnose an
					// unexpected return code.
					m_strErrMsg.Append(GetCommandHistory(5) + "\r\n");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.TimeOver).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
					//ｴﾗｰ情報を設定
					m_StepResult.ErrCode = NewStepResultCode.Test_Time_Over;
					// The timeout record takes the LBA of the last request, the command byte from
					// IssueRegister, and the status and error registers as they read now.
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].CMDCode = cmd.IssueRegister[ATARegister.CMD];
					m_ErrInfo[ulErrNumLocal].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
					m_ErrInfo[ulErrNumLocal].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);

					recordCHS = TranslateLBAtoCHS(ulLastLBA);

					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					m_ErrInfo[ulErrNumLocal].phyPSN = recordCHS.uiPSN;
					m_ErrInfo[ulErrNumLocal].ErrTime = DateTime.Now;
					// SetErrorLog is called with the index of the record just filled, before the
					// count is raised.
					SetErrorLog(ulErrNumLocal, "Test Time Over");
					ulErrNumLocal++;
					break;
				default:
					rslt = InputData.Pass;
					// On a pass the stop flag becomes no-limit and ErrCodeOption is replaced by
					// the normal code as four hex digits.
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.Test_with_no_limit;
					m_StepResult.ErrCodeOption = ((UInt16)NorteVex.Common.StepResultStruct.ST_ErrCodeOpt.Normal).ToString("X4");
					break;
			}

			//エラー情報の数を設定 / Set number of related error information
			m_ulErrNum = ulErrNumLocal;

			// ログファイル生成 / Save Log
			if (m_IsEnableLog)			// ログ保存可能なら / Log can save
				SaveBinaryLog();

			// m_iRsltCode carries Pass or Fail, while the return value is the raw code of the last
			// command. A timeout or a normal end therefore usually returns 0 while the step still
			// fails.
			m_iRsltCode = rslt;
			return locRtcode;
		}

		/// <summary>
		/// Scratch.
		/// </summary>
		/// <param name="ulErrNum">Number of errors occurred.</param>
		/// <returns>Error Code.</returns>
		public int CheckScratch(
			UInt64 ulErrNum
			)
		{
			int nc;
			int sts;
			int iCbType = 0;
			ArrayList alWorkScratchList = new ArrayList();

			ArrayList alScratchList = new ArrayList();

			// Builds a cylinder/head/sector list from the first ulErrNum error records, so
			// ulErrNum must not exceed the length of m_ErrInfo.
			for(UInt64 i=0; i < ulErrNum; i++)
			{
				NorteVex.Common.CHSRecord rec = new NorteVex.Common.CHSRecord(m_ErrInfo[i].phyCyl, m_ErrInfo[i].phyHead, m_ErrInfo[i].phySector); // Cylinder は10進表記
				alScratchList.Add(rec);
			}

			// A scratch check runs on the same device handle and drive information as this test.
			CheckScratchTest cScratchtest = new CheckScratchTest(
				m_diTest, m_ptAtaIO, m_Hddinfo
				);

			cScratchtest.SetScratchParameter(
				5,
				10,
				5,
				10
				);

			// The returned count is treated as "found" when positive and "ended abnormally" when
			// 0; alWorkScratchList and iCbType are filled by reference but not used afterwards.
			sts = cScratchtest.GetScratchList(
				alScratchList, 
				ref alWorkScratchList, 
				ref iCbType
				);

			// Outcome table: at most 9 errors and found gives ReScratch_Fouded; 10 or more and
			// found gives Scratch_Founded; at most 9 and 0 gives the ReScratch abnormal code;
			// everything else, including a negative count, gives the Scratch abnormal code.
			// Example: 12 errors and 3 found returns Scratch_Founded (3).
			if (ulErrNum <= 9 && sts > 0)
				nc = NewStepResultCode.ReScratch_Fouded;											// 9 or less
			else if (ulErrNum >= 10 && sts > 0)
				nc = NewStepResultCode.Scratch_Founded;											// 10 or more
			else if (ulErrNum <= 9 && sts == 0)
				nc = NewStepResultCode.ReScratch_Execution_Ended_by_abnormal_Error;		// 9 or less
			else
				nc = NewStepResultCode.Scratch_Execution_Ended_by_abnormal_Error;
			return nc;
		}

		/// <summary>
		/// Shared by the compare test to classify one return code. It returns 1 when the loop must
		/// stop and 0 to go on, and updates the error count and the resume LBA through its ref
		/// parameters.
		/// </summary>
		private int JudgeCommandResult(int sts, ref ulong ulErrNum, string ErrMsg, ref ulong ulErrLBA)
		{
			int bRetVal=0;

			switch (sts)
			{
				case 0: // Normal finish.
					break;
				case 1: // Error finish.
					// The standard wait is restored before the error is recorded.
					cmd.m_WaitTime = cmd.WaitStandTime;

					ulErrLBA = ErrorCheck(ulErrNum, ErrMsg);

					ulErrNum += 1;
					// Only when the limit is reached does this mark a stop. Below the limit it
					// returns 0 after recording, and the caller carries on.
					if (ulErrNum >= m_ulMaxError)
					{
						// rslt and the stop flag are set here directly, whatever FailSkipFlag
						// holds.
						rslt = InputData.Fail;
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;

						// The two compare messages map to compare_error, so the result switch
						// appends the CompareError option code instead of a command-based one.
						if (ErrMsg == "Compare Error" || ErrMsg == "Compare DataLen Error")
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.compare_error;
						else
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.fail;

						// The stop signal tells the compare test to leave its loop.
						bRetVal = 1;
					}		
					break;
				case 2: // Busy finish.
					// Busy and any unknown code stop at once and count no error.
					rslt = InputData.Fail;
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.busy;

					bRetVal = 1;
					break;
				default:
					rslt = InputData.Fail;
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error;

					bRetVal = 1;
					break;
			}

			return (bRetVal);
		}
		/// <summary>
		/// Execute ATA Normal WriteCompare Test.
		/// </summary>
		/// <param name="seekMode">Seek Type</param>
		/// <param name="CompMode">Compare Mode 0=No Comp 1=Comp</param>
		/// <returns>Command Result.</returns>
		public int ExecuteReadWriteCompTest(
			int	seekMode,
			int	CompMode
			)
		{
			//local variable
			ulong	errorLBA = 0;				// LBA had error
			// Counts recorded errors across all stages: backup read, write, read-back and compare.
			ulong	ulErrNumLocal = 0;			// current error number
			int		locRtcode;			// local result code
			int		iCompResult = 0;				// local result code
			int		iWaitVerQuitFlag = 0;			// quit flag for Wait ver
			UInt32 [] wuiBufferList = new UInt32[0];
 
			//変数の初期化 / Variable initialization
			m_startTime = m_StepResult.TestStartTime;

			RndG = new RandomGenerater();
			RndG.initRandomValue((ulong)DateTime.Now.Ticks);

			m_StepResult.ErrorStepCode = (uint)NorteVex.Common.StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
			m_StepResult.ErrCodeL10_main = 0;
			uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.normal;
 
			// エラーメッセージ変数をクリア / Clear error message
			m_strErrMsg = new StringBuilder();

			// DeviceInit returning InputData.Busy skips the whole loop and reports
			// can_not_execute, which becomes a Retry result.
			locRtcode = DeviceInit();		// ドライブ初期化

			//テスト開始アドレスを設定 / Set starting LBA
			m_ulLBA = m_ulStartLBA;

			//Block Count
			int	locIBlock = m_iBlock; 

			// When the drive was busy at start the loop is skipped and iWaitVerQuitFlag stays 0,
			// so the status is not turned into timeout.
			if (locRtcode != InputData.Busy)
			{
				//指定したサイクル数の間繰り返す/ Repeat until current cycle number become more than specified cycle
				while ((iWaitVerQuitFlag = CheckTestEnd(seekMode)) == 0)
				{
					// Fresh empty buffers each step, so a stage that does not run leaves nothing
					// from the previous step to compare.
					uint [] wBufferWrite = new uint[0];
					wuiBufferList = new uint[0];

					// 終了アドレスまで指定ブロック数転送できるかを判定 / Block Count Ajust.
					if ((m_ulLBA + (ulong)locIBlock - 1) > m_ulEndLBA)
					{
						// Same end-of-range clamp as the read test: with 16 blocks at LBA 995 and
						// end 1000 only 5 blocks are moved; a position past the end wraps negative
						// and is pinned to one block at the end LBA.
						locIBlock = (int)(m_ulEndLBA - m_ulLBA);
						if (locIBlock == 0)
							locIBlock = 1;

						if (locIBlock < 0)
						{
							m_ulLBA = m_ulEndLBA;
							locIBlock = 1;
						}
					}

					//back up starting
					ulLastLBA = m_ulLBA;
					// Saved before any stage runs, so reports after a break name this step.
					iLastBlock = locIBlock;

					//Data Backup
					if(CompMode == 1)
					{
						// In compare mode the current contents are read first and handed to cmd,
						// so the write stage puts back the data that was already there.
						CompCmd.m_WaitTime = CompCmd.WaitShortTime;
						locRtcode = CompCmd.IssueCommand(m_ptAtaIO, m_ulLBA, locIBlock);

						// コマンド結果の判定 / Decide command status and result
						iCompResult = JudgeCommandResult(locRtcode, ref ulErrNumLocal, "", ref errorLBA);
						if (iCompResult != 0)
							break;

						// The write command takes CompCmd's freshly read buffer as its data.
						cmd.uiBuffer = CompCmd.uiBuffer;
					}
					else
					{
						((WriteSectors)cmd).SetDataBuffer(65535U, locIBlock);
					}

					// Each stage runs only if the previous one returned 0. A counted error below
					// the limit leaves locRtcode at 1, so the remaining stages are skipped and, in
					// sequential mode, the next LBA becomes errorLBA + 1.
					if (locRtcode == 0)
					{
						// Keeps the buffer that is about to be written, for the compare after the
						// read-back.
						wBufferWrite = cmd.uiBuffer;
						// Write 上記で作成したデータを書き込む
						cmd.m_WaitTime = cmd.WaitShortTime;
						locRtcode = cmd.IssueCommand(m_ptAtaIO, m_ulLBA, locIBlock);

						// コマンド結果の判定 / Decide command status and result
						iCompResult = JudgeCommandResult(locRtcode, ref ulErrNumLocal, "", ref errorLBA);
						if (iCompResult != 0)
							break;
					}
 
					if (locRtcode == 0)
					{
						// 読み込む
						CompCmd.m_WaitTime = CompCmd.WaitShortTime;
						// Reads the same range back with CompCmd for the compare.
						locRtcode = CompCmd.IssueCommand(m_ptAtaIO, m_ulLBA, locIBlock);
	
						// コマンド結果の判定 / Decide command status and result
						iCompResult = JudgeCommandResult(locRtcode, ref ulErrNumLocal, "", ref errorLBA);
						if (iCompResult != 0)
						{
							// On a stopping read-back error cmd becomes the read command, so the
							// result switch and GetRWCommandOptErrCode report it.
							cmd = CompCmd;	// CompCmdは1つなのでﾊﾞﾘﾃﾞが最初の動作になると
											// 当関数を再度起動した時に前回動作でのﾊﾞﾘﾃﾞのコマンドしか動作しない
											// ので動作コマンドを入れ替える
							break;
						}
					}
					// check compare

					if (locRtcode == 0)
					{
						// Check Rediング時の読み込みデータが生成したデータと一致するかチェック
						bool blCompFlag;
						// A step passes only if the lengths match and every 32-bit word is equal;
						// the scan stops at the first differing word, so one step counts at most
						// one compare error.
						blCompFlag = true;
						wuiBufferList = CompCmd.uiBuffer;
						if(wBufferWrite.Length == wuiBufferList.Length)
						{
							for(int iCounter = 0; iCounter < wBufferWrite.Length; iCounter++)
							{
								if(wBufferWrite[iCounter] != wuiBufferList[iCounter])
								{
									// A data mismatch is counted like a device error; the loop
									// stops only if this pushes the count to m_ulMaxError.
									iCompResult = JudgeCommandResult(1, ref ulErrNumLocal, "Compare Error", ref errorLBA);
									if (iCompResult != 0)
										blCompFlag = false;
									break;
								}
							}
						}
						else
						{
							// Buffers of different lengths count as one error without comparing
							// any words.
							iCompResult = JudgeCommandResult(1, ref ulErrNumLocal, "Compare DataLen Error", ref errorLBA);
							if (iCompResult != 0)
								blCompFlag = false;		// ループを抜ける為にフラグ変更
						}

						// The loop is left only when the error limit was reached; below it,
						// locRtcode is still 0 and the next LBA advances by the full block.
						if(blCompFlag == false)
						{
							// Sets this fixed ErrCode before leaving the loop on a compare stop.
							m_StepResult.ErrCode = 40;
							break;		// 不一致なら次処理に行かないようにする
						}	
					}

					//次のLBAをセットする / Set next LBA
					if (seekMode == SEQUENTIAL_SEEK)
					{
						//Test Result is Pass
						if (locRtcode == 0)
							m_ulLBA += (UInt64)locIBlock;
						//Test Result is Error
						else
							m_ulLBA = errorLBA + 1;
					}
					else
					{
						// Every seek mode other than sequential takes a random position here,
						// scaled over the LBA span as in the read test, and counts a cycle.
						UInt64 ulSeekDistance =  (UInt64)((m_ulEndLBA - m_ulStartLBA)*(double)RndG.GetDoubleRndNum());
 
						m_ulLBA = m_ulStartLBA + ulSeekDistance;
						locIBlock = m_iBlock;
						// The cycle count drives CheckTestEnd for non-sequential modes.
						currentCycle += 1;
					}
				}
			}
			else
			{
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute;
			}

			// As in the read test, only a loop that ended on the time limit becomes timeout.
			if (iWaitVerQuitFlag == InputData.QuitFlag)
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout;

			NorteVex.Common.CHSRecord trcrd;
			trcrd = new NorteVex.Common.CHSRecord();

			switch (uiResultStatus)
			{
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.fail:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.busy:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Busy Time Out.\r\n");
					// Unlike the read test, this report uses ulLastLBA, the start of the step,
					// even if a later stage was the one that went busy.
					m_strErrMsg.Append("      LBA = " + ulLastLBA.ToString("X8")
						+ "h (" + ulLastLBA.ToString("") + ")"
						+ "  / Number of read block = " + locIBlock.ToString("")
						+ "\r\n");
	
					trcrd = TranslateLBAtoCHS(ulLastLBA);
	
					m_strErrMsg.Append("      CHS Addres : Cyl " + trcrd.ulCyl.ToString("")
						+ "  Hd " + trcrd.btHd.ToString("")
						+ " Sec " + trcrd.uiSct.ToString("")
						+ " \r\n");

					//Error LOG保存情報を設定 / Set error log information
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].phyHead = trcrd.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = trcrd.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = trcrd.uiSct;
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.compare_error:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.CompareError).ToString("X2");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
					m_strErrMsg.Append(GetCommandHistory(5) + "\r\n");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.TimeOver).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
					//ｴﾗｰ情報を設定
					m_StepResult.ErrCode = NewStepResultCode.Test_Time_Over;
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].CMDCode = cmd.IssueRegister[ATARegister.CMD];
					m_ErrInfo[ulErrNumLocal].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
					m_ErrInfo[ulErrNumLocal].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);
				
					trcrd = TranslateLBAtoCHS(ulLastLBA);
	
					m_ErrInfo[ulErrNumLocal].phyHead = trcrd.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = trcrd.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = trcrd.uiSct;
					m_ErrInfo[ulErrNumLocal].phyPSN = trcrd.uiPSN;
					m_ErrInfo[ulErrNumLocal].ErrTime = DateTime.Now;
					SetErrorLog(ulErrNumLocal, "Test Time Over");
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute:
					//テスト結果を設定 / Set test result
					rslt = InputData.Retry;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption = ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.CanNotIssueCmd).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
					break;
				default:
					rslt = InputData.Pass;
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.Test_with_no_limit;
					m_StepResult.ErrCodeOption = ((UInt16)NorteVex.Common.StepResultStruct.ST_ErrCodeOpt.Normal).ToString("X4");
					break;
			}

			//エラー情報の数を設定 / Set number of related error information
			m_ulErrNum = ulErrNumLocal;

			// ログファイル生成 / Save Log
			if (m_IsEnableLog)			// ログ保存可能なら / Log can save
				SaveBinaryLog();

			m_iRsltCode = rslt;
			return locRtcode;
		
		}

		/// <summary>
		/// Execute ATA Full Stroke Test.
		/// </summary>
		/// <returns>Command result.</returns>
		public int ExecuteFullStrokeTest()
		{
			//local variable
			ulong	ulErrNumLocal = 0;			// current error number
			// Holds the result of the start read, then of the end read; only the last one reaches
			// the result code checks.
			int		locRtcode;			// local result code
			int		iWaitVerQuitFlag = 0;			// quit flag for Wait command

			VND_NoTransferRead fsNTRCmd = null;

			//変数の初期化 / Variable initialization
			m_StepResult.ErrorStepCode = (uint)NorteVex.Common.StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
			m_StepResult.ErrCodeL10_main = 0;
			uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.normal;

			// エラーメッセージ変数をクリア / Clear error message
			m_strErrMsg = new StringBuilder();

			// Set Device feature
			locRtcode = DeviceInit();		// ドライブ初期化

			//Test start time
			m_startTime = m_StepResult.TestStartTime;

			// The vendor no-transfer read logs into m_alCommandLIst, which SaveBinaryLog later
			// writes as trace data.
			fsNTRCmd = new VND_NoTransferRead(m_diTest	, m_Hddinfo		, ref m_alCommandLIst);

			if (locRtcode != InputData.Busy)
			{
				//指定したサイクル数の間繰り返す/ Repeat until current cycle number become more than specified cycle
				while ((iWaitVerQuitFlag = CheckTestEnd(FULLSTROKE_SEEK)) == 0)
				{
					cmd.m_WaitTime = cmd.WaitShortTime;
					// Read Verify 実行（開始位置）/ Execute Read Verify.(Start LBA)
					locRtcode = fsNTRCmd.IssueCommand(m_ptAtaIO, m_ulStartLBA, (ulong)m_iBlock);
					ulLastLBA = m_ulStartLBA;
					iLastBlock = m_iBlock;

					// Read Verify 実行（終了位置）/ Execute Read Verify.(End LBA)
					if (locRtcode == 0)
					{
						//Block終了位置がMaxLBAを超える場合、ブロック数分戻す。
						if ((m_ulEndLBA + (ulong)m_iBlock) > m_Hddinfo.MaxLBA)
							m_ulEndLBA -= (ulong)m_iBlock;

						locRtcode = fsNTRCmd.IssueCommand(m_ptAtaIO, (ulong)m_ulEndLBA, (ulong)m_iBlock);
						// The last request is updated only when the end read was issued, so a
						// failure at the start LBA leaves ulLastLBA at the start.
						ulLastLBA = m_ulEndLBA;
						iLastBlock = m_iBlock;
					}

					// コマンド結果の判定 / Judgement result of command
					if (locRtcode != 0)
					{
						if (locRtcode == 1)
						{
							cmd.m_WaitTime = cmd.WaitStandTime;

							// The returned LBA is not needed here because the positions are fixed
							// each pass.
							ErrorCheck(ulErrNumLocal, "");

							ulErrNumLocal += 1;
							if (ulErrNumLocal >= m_ulMaxError)
							{
								uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.fail;
								break;
							}
						}
						else if (locRtcode == 2)
						{
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.busy;
							break;
						}
						else 
						{
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error;
							break;
						}
					}

					// A pass counts toward maxCycle even when a device error was recorded below
					// the limit.
					currentCycle += 1;
				}
			}
			else
			{
				// A drive busy at start gives can_not_execute and the loop never runs.
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute;
			}

			if (iWaitVerQuitFlag == InputData.QuitFlag)
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout;

			NorteVex.Common.CHSRecord recordCHS;
			recordCHS = new NorteVex.Common.CHSRecord();

			switch (uiResultStatus)
			{
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.fail:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.busy:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Busy Time Out.\r\n");
					// Uses the saved last request, since this test's positions live only in
					// ulLastLBA and iLastBlock.
					m_strErrMsg.Append("      LBA = " + ulLastLBA.ToString("X8")
						+ "h (" + ulLastLBA.ToString("") + ")"
						+ "  / Number of read block = " + iLastBlock.ToString("")
						+ "\r\n");
	
					new VND_TranslateLBAtoCHS(m_diTest, m_Hddinfo);
					recordCHS = TranslateLBAtoCHS(ulLastLBA);
	
					m_strErrMsg.Append("      CHS Addres : Cyl " + recordCHS.ulCyl.ToString("")
						+ "  Hd " + recordCHS.btHd.ToString("")
						+ " Sec " + recordCHS.uiSct.ToString("")
						+ " \r\n");

					//Error LOG保存情報を設定 / Set error log information
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
					m_strErrMsg.Append(GetCommandHistory(5) + "\r\n");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.TimeOver).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
					//ｴﾗｰ情報を設定
					m_StepResult.ErrCode = NewStepResultCode.Test_Time_Over;
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					// The command byte comes from cmd's issued registers, while the reads
					// themselves go through fsNTRCmd.
					m_ErrInfo[ulErrNumLocal].CMDCode = cmd.IssueRegister[ATARegister.CMD];
					m_ErrInfo[ulErrNumLocal].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
					m_ErrInfo[ulErrNumLocal].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);
				
					recordCHS = TranslateLBAtoCHS(ulLastLBA);
	
					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					m_ErrInfo[ulErrNumLocal].phyPSN = recordCHS.uiPSN;
					m_ErrInfo[ulErrNumLocal].ErrTime = DateTime.Now;
					SetErrorLog(ulErrNumLocal, "Test Time Over");
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute:
					//テスト結果を設定 / Set test result
					rslt = InputData.Retry;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption = ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.CanNotIssueCmd).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
					break;
				default:
					rslt = InputData.Pass;
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.Test_with_no_limit;
					m_StepResult.ErrCodeOption = ((UInt16)NorteVex.Common.StepResultStruct.ST_ErrCodeOpt.Normal).ToString("X4");
					break;
			}

			//エラー情報の数を設定 / Set number of related error information
			m_ulErrNum = ulErrNumLocal;

			// ログファイル生成 / Save Log
			if (m_IsEnableLog)			// ログ保存可能なら / Log can save
				SaveBinaryLog();

			m_iRsltCode = rslt;
			return locRtcode;
		}

		/// <summary>
		/// Execute ATA Butterfly Test.
		/// </summary>
		/// <returns>Command result.</returns>
		public int ExecuteButterflyTest()
		{
			//local variable
			ulong	ulCenterLBA = 0;			// テスト開始終了アドレスの中間アドレス
			// ulDownLBA and ulUpLBA start at the midpoint of the range and spread outward by
			// ulDiffLBA each cycle.
			ulong	ulDownLBA = 0;				// center LBA moving down
			ulong	ulUpLBA = 0;				// center LBA moving up
			ulong	ulDiffLBA = 0;				// サイクル時の終了と開始アドレスの加減分
			ulong	ulErrNumLocal = 0;			// current error number
			int		iBlockLocal;				// block count local value
			int		locRtcode;			// local result code
			int		iWaitVerQuitFlag = 0;			// quit flag for Wait command

			//変数の初期化 / Variable initialization
			m_StepResult.ErrorStepCode = (uint)NorteVex.Common.StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
			m_StepResult.ErrCodeL10_main = 0;
			uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.normal;
			// エラーメッセージ変数をクリア / Clear error message
			m_strErrMsg = new StringBuilder();

			// Set Device feature
			locRtcode = DeviceInit();		// ドライブ初期化

			//Test start time
			m_startTime = m_StepResult.TestStartTime;

			//開始・終了・開始ｱﾄﾞﾚｽ間ｱﾄﾞﾚｽ差分を設定
			ulCenterLBA = ((m_ulStartLBA + m_ulEndLBA) / 2);
			ulDownLBA = ulCenterLBA;
			ulUpLBA = ulCenterLBA;
			// The step size is the midpoint divided by maxCycle (0 counts as 1). Example: start 0,
			// end 1000, maxCycle 5: midpoint 500, step 100, so cycles read 600/400, 700/300, and
			// so on, reaching 1000/0 on the fifth.
			ulDiffLBA = ulCenterLBA / ((maxCycle == 0) ? 1UL : maxCycle);

			//テストブロック数を設定 / Set block count
			iBlockLocal = m_iBlock;

			VND_NoTransferRead ntrCmd;
			ntrCmd = new VND_NoTransferRead(m_diTest, m_Hddinfo, ref m_alCommandLIst);

			if (locRtcode != InputData.Busy)
			{
				//指定したサイクル数の間繰り返す/ Repeat until current cycle number become more than specified cycle
				while ((iWaitVerQuitFlag = CheckTestEnd(BUTTERFLY_SEEK)) == 0)
				{
					// アドレスを加算 / Add LBA
					ulUpLBA += ulDiffLBA;

					// 終了アドレスまで指定ブロック数転送できるかを判定 / Block Count Ajust.
					if ((ulUpLBA + (ulong)iBlockLocal - 1) > m_ulEndLBA)
					{
						// Clamps the upward read at the end LBA in the same way as the sequential
						// tests; at the end LBA the count becomes 1 block.
						iBlockLocal = (int)(m_ulEndLBA - ulUpLBA);
						if (iBlockLocal == 0)
							iBlockLocal = 1;

						if (iBlockLocal < 0)
						{
							ulUpLBA = m_ulEndLBA;
							iBlockLocal = 1;
						}
					}

					cmd.m_WaitTime = cmd.WaitShortTime;
					// Read Verify 実行（アドレス+)/ Execute Read Verify.(addure +)
					locRtcode = ntrCmd.IssueCommand(m_ptAtaIO, ulUpLBA, (ulong)iBlockLocal);
					ulLastLBA = ulUpLBA;
					iLastBlock = iBlockLocal;

					// Read Verify 実行（アドレス-)/ Execute Read Verify.(address -)
					if (locRtcode == 0)
					{
						//アドレス差減算時にアンダーフローしないことを確認
						if ((long)(ulDownLBA - ulDiffLBA) < 0)
							 ulDownLBA = m_ulStartLBA;
						else
							ulDownLBA -= ulDiffLBA;

						// 開始LBA未満にならないよう調整
						if (ulDownLBA < m_ulStartLBA)
							ulDownLBA = m_ulStartLBA;

						// The downward read uses the block count left by the upward clamp, so near
						// the end of the range both reads may be 1 block.
						locRtcode = ntrCmd.IssueCommand(m_ptAtaIO, ulDownLBA, (ulong)iBlockLocal);
						ulLastLBA = ulDownLBA;
						iLastBlock = iBlockLocal;
					}

					// コマンド結果の判定 / Judgement result of command
					if (locRtcode != 0)
					{
						if (locRtcode == 1)
						{
							cmd.m_WaitTime = cmd.WaitStandTime;

							ErrorCheck(ulErrNumLocal, "");

							ulErrNumLocal += 1;
							if (ulErrNumLocal >= m_ulMaxError)
							{
								uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.fail; // Bad Sector発生で停止
								break;
							}
						}
						else if (locRtcode == 2)
						{
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.busy;
							break;							
						}
						else
						{
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error;
							break;
						}
					}

					// The block count is restored after each cycle because the clamp may have
					// shrunk it.
					currentCycle += 1;
					//ブロック数を設定 / Set block count
					iBlockLocal = m_iBlock;
				}
			}
			else
			{
				// A drive busy at start skips the loop and is reported as can_not_execute.
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute;
			}

			if (iWaitVerQuitFlag == InputData.QuitFlag)
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout;

			NorteVex.Common.CHSRecord recordCHS;
			recordCHS = new NorteVex.Common.CHSRecord();

			switch (uiResultStatus)
			{
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.fail:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.busy:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Busy Time Out.\r\n");
					// Busy report uses the last request saved before the failing read.
					m_strErrMsg.Append("      LBA = " + ulLastLBA.ToString("X8")
						+ "h (" + ulLastLBA.ToString("") + ")"
						+ "  / Number of read block = " + iLastBlock.ToString("")
						+ "\r\n");
	
					recordCHS = TranslateLBAtoCHS(ulLastLBA);
	
					m_strErrMsg.Append("      CHS Addres : Cyl " + recordCHS.ulCyl.ToString("")
						+ "  Hd " + recordCHS.btHd.ToString("")
						+ " Sec " + recordCHS.uiSct.ToString("")
						+ " \r\n");

					//Error LOG保存情報を設定 / Set error log information
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新					
					m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
					m_strErrMsg.Append(GetCommandHistory(5) + "\r\n");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.TimeOver).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
					//ｴﾗｰ情報を設定
					m_StepResult.ErrCode = NewStepResultCode.Test_Time_Over;
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].CMDCode = cmd.IssueRegister[ATARegister.CMD];
					m_ErrInfo[ulErrNumLocal].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
					m_ErrInfo[ulErrNumLocal].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);
				
					recordCHS = TranslateLBAtoCHS(ulLastLBA);

					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					m_ErrInfo[ulErrNumLocal].phyPSN = recordCHS.uiPSN;
					m_ErrInfo[ulErrNumLocal].ErrTime = DateTime.Now;
					SetErrorLog(ulErrNumLocal, "Test Time Over");
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute:
					//テスト結果を設定 / Set test result
					rslt = InputData.Retry;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption = ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.CanNotIssueCmd).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
					break;
				default:
					rslt = InputData.Pass;
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.Test_with_no_limit;
					m_StepResult.ErrCodeOption = ((UInt16)NorteVex.Common.StepResultStruct.ST_ErrCodeOpt.Normal).ToString("X4");
					break;
			}

			//エラー情報の数を設定 / Set number of related error information
			m_ulErrNum = ulErrNumLocal;

			// ログファイル生成 / Save Log
			if (m_IsEnableLog)			// ログ保存可能なら / Log can save
				SaveBinaryLog();

			m_iRsltCode = rslt;
			return (locRtcode);
		}

		/// <summary>
		/// Execute ATA Crescendo Test.
		/// </summary>
		/// <returns>Command result.</returns>
		public int ExecuteCrescendoTest()
		{
			//local variable
			ulong	ulDiffLBA = 0;				// サイクル時の終了と開始アドレスの加減分
			ulong	ulErrNumLocal = 0;			// current error number
			int		iBlockLocal;				// block count local value
			// Holds the start read result, then the moving read result; the checks below see only
			// the last one.
			int		locRtcode;			// local result code
			int		iWaitVerQuitFlag = 0;			// quit flag for Wait command

			//変数の初期化 / Variable initialization
			m_StepResult.ErrorStepCode = (uint)NorteVex.Common.StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
			m_StepResult.ErrCodeL10_main = 0;
			uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.normal;
			// エラーメッセージ変数をクリア / Clear error message
			m_strErrMsg = new StringBuilder();

			// Set Device feature
			locRtcode = DeviceInit();		// ドライブ初期化


			//Test start time
			m_startTime = m_StepResult.TestStartTime;

			//開始ｱﾄﾞﾚｽから読み込みを行う。 /  Start issue command form starting LBA
			m_ulLBA = m_ulStartLBA;

			//開始・終了ｱﾄﾞﾚｽ間ｱﾄﾞﾚｽ差分を設定
			ulDiffLBA = (m_ulStartLBA + m_ulEndLBA) / ((maxCycle == 0) ? 1UL : maxCycle);

			//テストブロック数を設定 / Set block count
			iBlockLocal = m_iBlock;

			VND_NoTransferRead ntrCmd;
			ntrCmd = new VND_NoTransferRead(m_diTest, m_Hddinfo, ref m_alCommandLIst);

			if (locRtcode != InputData.Busy)
			{
				//指定したサイクル数の間繰り返す/ Repeat until current cycle number become more than specified cycle
				while ((iWaitVerQuitFlag = CheckTestEnd(CRESCENDO_SEEK)) == 0)
				{
					// Each cycle re-reads the start LBA, then reads at a position that moves
					// further out by ulDiffLBA every cycle.
					cmd.m_WaitTime = cmd.WaitShortTime;

					// Read Verify 実行（開始位置）/ Execute Read Verify.(Start LBA)
					locRtcode = ntrCmd.IssueCommand(m_ptAtaIO,
												m_ulStartLBA,
												(ulong)iBlockLocal);
					// Saved right after the start read so a failure there names the start LBA.
					ulLastLBA = m_ulStartLBA;
					iLastBlock = iBlockLocal;


					// Read Verify 実行（終了位置）/ Execute Read Verify.(End LBA)
					if (locRtcode == 0)
					{
						//アドレスを加算 / Add LBA
						m_ulLBA += ulDiffLBA;

						// 終了アドレスまで指定ブロック数転送できるかを判定 / Block Count Ajust.
						if ((m_ulLBA + (ulong)iBlockLocal - 1) > m_ulEndLBA)
						{
							// Clamp with an example: start 0, end 1000, maxCycle 4 gives a step of
							// 250; cycles read 0 and 250, 0 and 500, 0 and 750, then 0 and 1000 as
							// 1 block. Any later cycle passes the end; the wrapped negative count
							// pins the read to the end LBA.
							iBlockLocal = (int)(m_ulEndLBA - m_ulLBA);
							if (iBlockLocal == 0)
								iBlockLocal = 1;

							if (iBlockLocal < 0)
							{
								m_ulLBA = m_ulEndLBA;
								iBlockLocal = 1;
							}
						}
						// The moving read runs only if the start read succeeded.
						locRtcode = ntrCmd.IssueCommand(	m_ptAtaIO,
															(ulong)m_ulLBA,
															(ulong)iBlockLocal
															);

						ulLastLBA = m_ulLBA;
						iLastBlock = iBlockLocal;
					}


					// コマンド結果の判定 / Judgement result of command
					if (locRtcode != 0)
					{
						if (locRtcode == 1)
						{
							// The standard wait is restored before the error is recorded.
							cmd.m_WaitTime = cmd.WaitStandTime;

							ErrorCheck(ulErrNumLocal, "");

							ulErrNumLocal += 1;
							if (ulErrNumLocal >= m_ulMaxError)
							{
								uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.fail; // Bad Sector発生で停止
								break;
							}
						}
						else if (locRtcode == 2)
						{
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.busy;
							break;
						}
						else 
						{
							uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error;
							break;
						}
					}

					// A cycle is counted even after a recorded error, and the block count is
					// restored for the next start read.
					currentCycle += 1;
					//ブロック数を設定 / Set block count
					iBlockLocal = m_iBlock;
				}
			}
			else
			{
				// A drive busy at start skips the loop and is reported as can_not_execute.
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute;
			}

			if (iWaitVerQuitFlag == InputData.QuitFlag)
				uiResultStatus = (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout;

			NorteVex.Common.CHSRecord recordCHS;
			recordCHS = new NorteVex.Common.CHSRecord();

			switch (uiResultStatus)
			{
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.fail:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					// The fail branch here tests FailSkip before setting the stop flag; the other
					// branches test FailSkipFlag.
					if (!FailSkip)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.busy:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Busy Time Out.\r\n");
					// Busy report uses the saved last request, either the start read or the moving
					// read.
					m_strErrMsg.Append("      LBA = " + ulLastLBA.ToString("X8")
						+ "h (" + ulLastLBA.ToString("") + ")"
						+ "  / Number of read block = " + iLastBlock.ToString("")
						+ "\r\n");
	
					recordCHS = TranslateLBAtoCHS(ulLastLBA);
	
					m_strErrMsg.Append("      CHS Addres : Cyl " + recordCHS.ulCyl.ToString("")
						+ "  Hd " + recordCHS.btHd.ToString("")
						+ " Sec " + recordCHS.uiSct.ToString("")
						+ " \r\n");

					//Error LOG保存情報を設定 / Set error log information
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.process_error:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += GetRWCommandOptErrCode(cmd, locRtcode).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
					m_strErrMsg.Append(GetCommandHistory(5) + "\r\n");
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.timeout:
					//テスト結果を設定 / Set test result
					rslt = InputData.Fail;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error; // ERROR発生でStop対応
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption += ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.TimeOver).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
					//ｴﾗｰ情報を設定
					m_StepResult.ErrCode = NewStepResultCode.Test_Time_Over;
					m_ErrInfo[ulErrNumLocal].ErrorLBA = ulLastLBA;
					m_ErrInfo[ulErrNumLocal].CMDCode = cmd.IssueRegister[ATARegister.CMD];
					m_ErrInfo[ulErrNumLocal].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
					m_ErrInfo[ulErrNumLocal].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);
				
					recordCHS = TranslateLBAtoCHS(ulLastLBA);

					m_ErrInfo[ulErrNumLocal].phyHead = recordCHS.btHd;
					m_ErrInfo[ulErrNumLocal].phyCyl = recordCHS.ulCyl;
					m_ErrInfo[ulErrNumLocal].phySector = recordCHS.uiSct;
					m_ErrInfo[ulErrNumLocal].phyPSN = recordCHS.uiPSN;
					m_ErrInfo[ulErrNumLocal].ErrTime = DateTime.Now;
					SetErrorLog(ulErrNumLocal, "Test Time Over");
					ulErrNumLocal++;
					break;
				case (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute:
					//テスト結果を設定 / Set test result
					rslt = InputData.Retry;
					if (!FailSkipFlag)
						m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.RW_Test_read_error;
					//ｺﾏﾝﾄﾞ結果ｺｰﾄﾞを設定
					m_StepResult.ErrCodeOption = ((byte)NorteVex.Common.StepResultStruct.ResultCodeOption.CanNotIssueCmd).ToString("X2");
					//ｴﾗｰﾒｯｾｰｼﾞを更新
					m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
					break;
				default:
					rslt = InputData.Pass;
					m_StepResult.TestStopFlag = (int)NorteVex.Common.StepResultStruct.SpecCode.Test_with_no_limit;
					m_StepResult.ErrCodeOption = ((UInt16)NorteVex.Common.StepResultStruct.ST_ErrCodeOpt.Normal).ToString("X4");
					break;
			}

			//エラー情報の数を設定 / Set number of related error information
			m_ulErrNum = ulErrNumLocal;

			// ログファイル生成 / Save Log
			if (m_IsEnableLog)			// ログ保存可能なら / Log can save
				SaveBinaryLog();

			m_iRsltCode = rslt;
			return locRtcode;
		}

		/// <summary>
		/// Check Teset End.
		/// </summary>
		/// <param name="seekMode">Seek Type.</param>
		/// <returns>Check result.0 never test end. 1 to complete the test. 2 test time over..</returns>
		protected virtual int CheckTestEnd(int seekMode)
		{
			// The time limit is checked first, so it ends a test in any seek mode even when cycles
			// remain.
			int	diffTime;
			DateTime curTime;
			TimeSpan spTime;

			if (m_iEndTimeSec != 0)
			{
				curTime = DateTime.Now;
				spTime = curTime.Subtract(m_startTime);
				// Elapsed whole seconds from the TimeSpan parts, e.g. 1 h 2 min 3 s gives 3 + 120
				// + 3600 = 3723.
				diffTime = spTime.Seconds;
				diffTime += spTime.Minutes * 60;
				diffTime += spTime.Hours * 60 * 60;

				// The comparison is strict: with a 60-second limit, 60 elapsed seconds still
				// continue and 61 quit. A limit of 0 disables the check.
				if (diffTime > m_iEndTimeSec)
					return InputData.QuitFlag;
			}

			switch (seekMode)
			{
				// Random, full-stroke, butterfly and crescendo end by cycle count only; the test
				// goes on while currentCycle ≤ maxCycle.
				case RANDOM_SEEK:
				case FULLSTROKE_SEEK:
				case BUTTERFLY_SEEK:
				case CRESCENDO_SEEK:
					//Normal Read / Write Test
					if (currentCycle <= maxCycle)
						return InputData.NoEndFlag;

					// On ending, currentCycle is clamped back to maxCycle so a run that went one
					// past does not report more cycles than configured.
					currentCycle = maxCycle;
					return InputData.EndFlag;

				default:
					// Sequential mode ends when the next LBA passes the end LBA. While it is
					// within range, a nonzero currentCycle can still end it by cycle count.
					if (m_ulLBA <= m_ulEndLBA)
					{
						if (currentCycle != 0)
						{
							if (currentCycle <= maxCycle)
								return InputData.NoEndFlag;
							else
							{
								currentCycle = maxCycle;
								return InputData.EndFlag;
							}
						}
						return InputData.NoEndFlag;
					}
					// On the sequential end the LBA is pinned back to the end LBA.
					m_ulLBA = m_ulEndLBA;

					return InputData.EndFlag;
			}
		}

		/// <summary> Get test log.
		/// </summary>
		/// <param name="strStepname">Test name.</param>
		/// <returns></returns>
		public string GetRWTestLog(string strStepname)
		{
			// Builds the text report: a range line, an optional time-limit line, a separator, one
			// section chosen by the first matching ErrCodeOption check, and a final busy note when
			// the drive could not be used.
			int		i;
			StringBuilder sbLog = new StringBuilder();

			//ﾃｽﾄ範囲Log情報を作成
			sbLog.Append( "     Range:[LBA :" + string.Format("{0,8}", m_ulStartLBA.ToString("X")) + "h]");
			sbLog.Append( "-- [LBA :" + string.Format("{0,8}", m_ulEndLBA.ToString("X")) + "h]");
			sbLog.Append( "[SC:" + string.Format("{0,3}", m_iBlock.ToString()) + "]");

			// A maxCycle of 0 is shown as one cycle.
			if (maxCycle == 0)
				sbLog.Append( "[Cycle(s):    1]");
			else
				sbLog.Append( "[Cycle(s):" + string.Format("{0,5}", maxCycle.ToString()) + "]");

			sbLog.Append("\r\n");

			//制限時間が設定されている場合
			if (m_iEndTimeSec != 0)
				sbLog.Append("     Time limit of "+ strStepname + " : " + m_iEndTimeSec.ToString("") + " sec" + "\r\n");

			string	strLogTemp;
			string	strTempReadRGS;

			sbLog.Append(" ----------------------------------------------------------------------------------------------\r\n");

			strLogTemp      = "";
			strTempReadRGS  = "";

			//エラー項目ごとにﾒｯｾｰｼﾞを挿入
			if (m_StepResult.ErrCodeOption == "850"		//Test time over
				|| CheckOptionErrCode((int)NorteVex.Common.StepResultStruct.ResultCodeOption.TimeOver))
			{
				sbLog.Append("      Since the time limit was exceeded, this test was stopped.");
				sbLog.Append("\r\n");

				// Only the first error record is listed in the time-over section; the timeout
				// branches of the Execute methods fill that record when no device error came
				// first.
				if (m_ulErrNum > 0)
				{
					sbLog.Append("   [     LBA   ] P-cyl hd   sn       ER:ST;CM:EXT.:       Comment" + "\r\n");

					// The format specifier has no effect on a string argument, so this only
					// right-aligns the hex LBA in 10 characters.
					strLogTemp = string.Format("{0,10:#########0}", m_ErrInfo[0].ErrorLBA.ToString("X"));

					sbLog.Append("   [" + strLogTemp + "h]");
					sbLog.Append(m_ErrInfo[0].phyCyl.ToString().PadLeft(6, ' ') + ",");
					sbLog.Append(m_ErrInfo[0].phyHead.ToString().PadLeft(2, ' ') + ",");
					sbLog.Append(m_ErrInfo[0].phySector.ToString().PadLeft(4, ' ') + "(");

					// The physical sector number column is filled only for the QUALENIX product
					// type; other drives get blank padding of the same width.
					if (m_Hddinfo.ProductType == ProductType.QUALENIX)
						sbLog.Append(m_ErrInfo[0].phyPSN.ToString().PadLeft(4, ' ') + ");");
					else
						sbLog.Append("    );");

					// Columns follow the header: error register, status, command byte, then the
					// two error code bytes as four hex digits.
					sbLog.Append(m_ErrInfo[0].ErrReg.ToString("X2") + ":");
					sbLog.Append(m_ErrInfo[0].Status.ToString("X2") + ";");
					sbLog.Append(m_ErrInfo[0].CMDCode.ToString("X2") + ":");
					sbLog.Append(m_ErrInfo[0].ErrCode1.ToString("X2"));
					sbLog.Append(m_ErrInfo[0].ErrCode0.ToString("X2") + ":");

					sbLog.Append("Test Time Over         ");

					sbLog.Append(string.Format("{0:HH:mm:ss}", m_ErrInfo[0].ErrTime));
					sbLog.Append("\r\n");
				}
				else
					sbLog.Append("      Test Time Over" + "\r\n");
			}
			else if (m_StepResult.ErrCodeOption == "800" || CheckOptionErrCode(66) || CheckOptionErrCode(64) || CheckOptionErrCode(67) || CheckOptionErrCode(69))
			{
				sbLog.Append("      Busy Time Out." + "\r\n");

				// One of the busy codes prints only the LBA; the others add the block count and,
				// when records exist, the CHS of the first record.
				if(CheckOptionErrCode(69))
				{
					sbLog.Append("      LBA = " + this.ulLastLBA.ToString("") + "\r\n");
				}
				else
				{
					sbLog.Append("      LBA = " + this.ulLastLBA.ToString("")
						+ "  / Number of read block = " + this.iLastBlock.ToString("")
						+ "\r\n");

					if (m_ErrInfo.Length != 0)
					{
						sbLog.Append("      CHS Addres : Cyl " + m_ErrInfo[0].phyCyl.ToString("")
							+ "  Hd " + m_ErrInfo[0].phyHead.ToString("")
							+ " Sec " + m_ErrInfo[0].phySector.ToString("")
							+ " \r\n");
					}
				}
			}
			else if (m_StepResult.ErrCodeOption == "870" || CheckOptionErrCode(30))
			{
				// The same five-entry command history used in the Execute methods is added to the
				// log text.
				sbLog.Append("      UNKNOWN ERROR.\r\n");
				sbLog.Append(GetCommandHistory(5));
			}
			else if (CheckOptionErrCode(226))
			{
				sbLog.Append("      Compare Error." + "\r\n");
			}
			else	//それ以外はErrorだからLogにSet
			{
				//見出しを作成
				if (m_ulErrNum > 0)
					sbLog.Append("   [     LBA   ] P-cyl hd   sn       ER:ST;CM:EXT.:       Comment" + "\r\n");

				//ｴﾗｰﾒｯｾｰｼﾞを作成
				string strErrCodeHex = "";
				UInt16 ui16ErrCodeHex = 0;
				byte	uiRegValue = 0;
				ATAQualenixTests	errMsgClass;
				errMsgClass = new ATAQualenixTests();
				new ATABrilanixTests();
				// One line per recorded error, up to m_ulErrNum records.
				for (i=0 ; i < (int)this.m_ulErrNum ; i++)
				{
					strLogTemp = string.Format("{0,10:#########0}", this.m_ErrInfo[i].ErrorLBA.ToString("X"));
					sbLog.Append("   [" + strLogTemp + "h]");
					sbLog.Append(m_ErrInfo[i].phyCyl.ToString().PadLeft(6, ' ') + ",");
					sbLog.Append(m_ErrInfo[i].phyHead.ToString().PadLeft(2, ' ') + ",");
					sbLog.Append(m_ErrInfo[i].phySector.ToString().PadLeft(4, ' ') + "(");

					if (m_Hddinfo.ProductType == ProductType.QUALENIX)
						sbLog.Append(m_ErrInfo[i].phyPSN.ToString().PadLeft(4, ' ') + ");");
					else
						sbLog.Append("    );");

					sbLog.Append(m_ErrInfo[i].ErrReg.ToString("X2") + ":");
					sbLog.Append(m_ErrInfo[i].Status.ToString("X2") + ";");
					sbLog.Append(m_ErrInfo[i].CMDCode.ToString("X2") + ":");

					sbLog.Append(m_ErrInfo[i].ErrCode1.ToString("X2"));
					sbLog.Append(m_ErrInfo[i].ErrCode0.ToString("X2") + ":");

					// ErrCode1 is the high byte and ErrCode0 the low byte: 0x12 and 0x34 give
					// 0x1234 for the vendor message lookups.
					strErrCodeHex = m_ErrInfo[i].ErrCode1.ToString("X2") + m_ErrInfo[i].ErrCode0.ToString("X2");
					ui16ErrCodeHex = System.Convert.ToUInt16(strErrCodeHex, 16);
					// The message text comes from the vendor lookup for QUALENIX and BRILANIX
					// drives, and from the error register bits for all others.
					if (m_Hddinfo.ProductType == ProductType.QUALENIX)
					{
						errMsgClass.GetExtendedMsg(ui16ErrCodeHex, ref strTempReadRGS);
						// Padding to 46 characters, left-aligned, guarantees the 22-character cut
						// below never runs short.
						strTempReadRGS = string.Format("{0,-46:0}", strTempReadRGS);
					}
					else if (m_Hddinfo.ProductType == ProductType.BRILANIX)
					{
						strTempReadRGS = SCodeDecode.GetDescription(m_Hddinfo, ui16ErrCodeHex);
						strTempReadRGS = string.Format("{0,-46:0}", strTempReadRGS);
					}
					else
					{
						uiRegValue = m_ErrInfo[i].ErrReg;

						GetStdErrMsg(uiRegValue, ref strTempReadRGS);
						// Standard messages are padded to 23 characters, then prefixed with "(XX)"
						// showing the error register, making 27 before the cut.
						strTempReadRGS = string.Format("{0,-23:0}", strTempReadRGS);

						//Added error register value to log.
						strTempReadRGS = "(" + m_ErrInfo[i].ErrReg.ToString("X2") + ")" + strTempReadRGS;
					}
					// Every message column is cut to exactly 22 characters plus a space, so the
					// time column lines up.
					sbLog.Append(strTempReadRGS.Substring(0, 22) + " ");
					sbLog.Append(string.Format("{0:HH:mm:ss}", m_ErrInfo[i].ErrTime));
					sbLog.Append("\r\n");
				}
			}

			// The busy note comes from the status of this object's last run, not from
			// ErrCodeOption, so it can appear after any section.
			if (uiResultStatus == (uint)NorteVex.Common.StepResultStruct.StatusCode.can_not_execute)
			{
				sbLog.Append("      Can not issue command. Drive status is busy\r\n");
			}

			return (sbLog.ToString());
		}

		/// <summary>Save binary log file.</summary>
		public override void SaveBinaryLog()
		{
			// Writes the header, the fixed test fields, the error records and the command trace,
			// then rewrites the header with the real sizes. DecodeBinFile must read the same order
			// for this revision (5).
			UInt32 uiCurrentInfoCounter;
			UInt32 uiRev = 5;			//Revision 
			BinaryLogFile BLog = new BinaryLogFile();

			byte bPortNum = m_ptAtaIO.bPortNum;

			UInt32 uiSizeHead = 94;
			UInt32 uiSizeInfo = 35;
			// Size of the record block: 4 bytes for the count field plus 35 per record, e.g. 3
			// errors give 4 + 105 = 109.
			UInt32 uiSizeAll = 4 + ((UInt32)m_ulErrNum * uiSizeInfo);

			// Positions below are measured from i64BasePos, the stream position after opening, so
			// they are offsets within this step's entry.
			System.IO.FileStream fs = (System.IO.FileStream)BLog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);

			Int64 i64BasePos = fs.Position;
			Int64 i64SaveStart = 0;
			Int64 i64FileSkipPos = 16; //Signature(16Bytes)

			//output step name
			BLog.SaveLogHeader(uiSizeHead + uiSizeAll, (uint)OriginaterCode.ReadWritetTest, uiRev, uiSizeHead, fs);

			//output test result code
			BLog.WriteUInt16((UInt16)m_StepResult.ErrCode, fs);

			// The option code is stored as 4 characters, matching the 4-character read in the
			// decoder.
			BLog.WriteStrToChars(m_StepResult.ErrCodeOption, 4, fs);

			//output extended error count
			BLog.WriteUInt32((UInt32)m_ulErrNum, fs);

			//output normal error count
			BLog.WriteUInt32((UInt32)0, fs);

			//output spare area0
			BLog.WriteUInt32((UInt32)0, fs);

			//test start time
			BLog.WriteDateTime(m_startTime, fs);

			//test end time
			m_endTime = DateTime.Now;
			BLog.WriteDateTime(m_endTime, fs);
			// The end time is also copied to the step result as a side effect of saving.
			m_StepResult.TestEndTime = m_endTime;

			//device port number
			BLog.WriteByte(bPortNum, fs);

			//test step name
			BLog.WriteStrToChars(m_StepNameDisplay, 30, fs);

			//Reserve 2byte + 1byte
			BLog.WriteBytes(0, 2, fs);
			// Three reserved bytes in total (two plus one); the decoder skips them as three single
			// bytes.
			BLog.WriteByte(0, fs);

			//For Auto-review (flag)
			BLog.WriteByte(0, fs);
			// Three auto-review flag bytes, always written as 0.
			BLog.WriteByte(0, fs);
			BLog.WriteByte(0, fs);

			//save maxcylcle
			BLog.WriteUInt32((UInt32)MaxCycle, fs);
			
			//save m_iEndTimeSec
			BLog.WriteUInt32((UInt32)m_iEndTimeSec, fs);

			//-----m_ulEndLBA & m_iBlock
			BLog.WriteUInt64((UInt64)m_ulEndLBA, fs);
			// End LBA and block count follow the cycle and time-limit values; the decoder reads
			// them only for revisions 2 and 3 or later.
			BLog.WriteUInt32((UInt32)m_iBlock, fs);

			//-----Save Last LBA access when having error
			BLog.WriteUInt64(ulLastLBA, fs);
			// Last request fields, read back only for revision 5 or later.
			BLog.WriteUInt32((UInt32)iLastBlock, fs);

			// ログ情報格納位置ﾌｧｲﾙ位置を取得
			i64FileSkipPos = fs.Position - i64BasePos;

			// テスト固有エラーログを保存
			
			//output data size
			BLog.WriteUInt32(uiSizeAll, fs);

			// The per-record field order here is the order DecodeBinFile reads back.
			for (uiCurrentInfoCounter = 0
				; uiCurrentInfoCounter < m_ulErrNum
				; uiCurrentInfoCounter++)
			{
				//Issued ATA Command
				BLog.WriteByte(m_ErrInfo[uiCurrentInfoCounter].CMDCode, fs);

				//addure aria
				BLog.WriteByte(0, fs);

				//status register
				BLog.WriteByte(m_ErrInfo[uiCurrentInfoCounter].Status, fs);

				//Error register
				BLog.WriteByte(m_ErrInfo[uiCurrentInfoCounter].ErrReg, fs);

				//ECC error status(0)
				BLog.WriteByte(m_ErrInfo[uiCurrentInfoCounter].ErrCode0, fs);

				//ECC error status(1)
				BLog.WriteByte(m_ErrInfo[uiCurrentInfoCounter].ErrCode1, fs);

				//時刻
				BLog.WriteDateTime(m_ErrInfo[uiCurrentInfoCounter].ErrTime, fs);

				//Error LBA
				BLog.WriteUInt64(m_ErrInfo[uiCurrentInfoCounter].ErrorLBA, fs);

				//Error cylinder
				BLog.WriteUInt64(m_ErrInfo[uiCurrentInfoCounter].phyCyl, fs);

				//Error head
				BLog.WriteByte(m_ErrInfo[uiCurrentInfoCounter].phyHead, fs);

				//Error Sector
				BLog.WriteUInt32(m_ErrInfo[uiCurrentInfoCounter].phySector, fs);
			}

			// エラーデータを保存

			UInt32 uiErrLogCount  =(UInt32)m_alCommandLIst.Count;
			// Trace section: the number of logged commands, then each command's two-dimensional
			// byte array, read back for revision 4 or later.
			BLog.WriteUInt32(uiErrLogCount, fs);
			
			for(int i = 0; i < m_alCommandLIst.Count; i++)
			{
				byte[,] bTemp = (byte[,])m_alCommandLIst[i];
				BLog.WriteByteOfTwoDimensions(bTemp, fs);
			}

			// ファイルサイズを計算
			i64SaveStart = fs.Position - i64BasePos;

			// ファイルサイズ情報を更新
			BLog.SaveLogHeaderUpDate(
				(uint)i64SaveStart,
				(uint)OriginaterCode.ReadWritetTest,
				uiRev,
				(uint)i64FileSkipPos,
				fs
				);

			// ファイルをクローズ
			fs.Close();
		}
		
		/// <summary>
		/// Decode binary log file.
		/// </summary>
		/// <param name="fs">File stream.</param>
		/// <param name="uiSizeAll">Size of all.</param>
		/// <param name="uiRev">Revision.</param>
		/// <param name="uiSizeHead">Size of header.</param>
		/// <param name="uiOrig">Origine.</param>
		/// <returns>Decode result code.</returns>
		public override UInt32 DecodeBinFile(System.IO.FileStream fs
			, UInt32 uiSizeAll
			, UInt32 uiRev
			, UInt32 uiSizeHead
			, UInt32 uiOrig
			)
		{
			// Returns 0 on success, or the NG code when fewer bytes remain than the header says.
			UInt32 uiDecodeErr = 0;

			NorteVex.Common.BinaryLogFile blog = new BinaryLogFile();

			uint i;

			// Decodes only if the rest of the stream holds at least uiSizeAll bytes; otherwise
			// nothing is read and NG is returned.
			if ((fs.Length - fs.Position) >= uiSizeAll)
			{
				// ErrorCode
				m_StepResult.ErrCode = blog.ReadUInt16(fs);

				// Error code option.
				if (uiRev >= 1)
				{
					// Files before revision 1 have no option code, so ErrCodeOption keeps its
					// current value.
					m_StepResult.ErrCodeOption = blog.ReadCharsToStr(4, fs);
				}
				m_ulErrNum = blog.ReadUInt32(fs);

				// The record array is rebuilt at the stored count, replacing whatever the object
				// held.
				m_ErrInfo = new NorteVex.Common.ErrorInfoStruct[m_ulErrNum];

				//output normal error count
				blog.ReadUInt32(fs);

				//output spare area0
				blog.ReadUInt32(fs);

				//test start time
				m_startTime = blog.ReadDateTime(fs);
				m_StepResult.TestStartTime = m_startTime;

				//test end time
				m_endTime = blog.ReadDateTime(fs);
				m_StepResult.TestEndTime = m_endTime;

				//device port number
				blog.ReadByte(fs);

				//test step name
				m_StepNameDisplay = blog.ReadCharsToStr(30, fs);

				//Reserve 2byte + 1byte
				blog.ReadByte(fs);
				blog.ReadByte(fs);
				blog.ReadByte(fs);

				//For Auto-review (flag)
				blog.ReadByte(fs);
				blog.ReadByte(fs);
				blog.ReadByte(fs);

				//save maxcylcle
				MaxCycle = blog.ReadUInt32(fs);

				// Revision gating: 1 adds the time limit, 2 the end LBA, 3 the block count, 4 the
				// trace and 5 the last request. A revision 3 file, for example, loads the end LBA
				// and block count but keeps the current ulLastLBA and iLastBlock and reads no
				// trace.
				if (uiRev >= 1)
				{
					m_iEndTimeSec = (int)blog.ReadUInt32(fs);
				}

				if (uiRev >= 2)
				{
					m_ulEndLBA = blog.ReadUInt64(fs);
				}

				if (uiRev >= 3)
				{
					m_iBlock = (int)blog.ReadUInt32(fs);
				}

				if (uiRev >= 5)
				{
					ulLastLBA = blog.ReadUInt64(fs);
				}

				if (uiRev >= 5)
				{
					iLastBlock = (int)blog.ReadUInt32(fs);
				}

				//Data Size
				blog.ReadUInt32(fs);

				// ログ情報格納位置ﾌｧｲﾙ位置を取得
				for (i = 0; i < m_ulErrNum; i++)
				{
					// The byte after the command code is the reserved slot written as 0 and is
					// skipped.
					m_ErrInfo[i].CMDCode = blog.ReadByte(fs);

					blog.ReadByte(fs);

					//status register
					m_ErrInfo[i].Status = blog.ReadByte(fs);

					//Error register
					m_ErrInfo[i].ErrReg = blog.ReadByte(fs);

					//ECC error status(0)
					m_ErrInfo[i].ErrCode0 = blog.ReadByte(fs);

					//ECC error status(1)
					m_ErrInfo[i].ErrCode1 = blog.ReadByte(fs);

					//時刻
					m_ErrInfo[i].ErrTime = blog.ReadDateTime(fs);

					//Error LBA
					m_ErrInfo[i].ErrorLBA = blog.ReadUInt64(fs);

					//Error cylinder
					m_ErrInfo[i].phyCyl = blog.ReadUInt64(fs);

					//Error head
					m_ErrInfo[i].phyHead = blog.ReadByte(fs);

					//Error Sector
					m_ErrInfo[i].phySector = blog.ReadUInt32(fs);
				}

				//保存バージョン"4"以上でトレース情報を読み込む
				if (uiRev >= 4)
				{
					// Trace Data
					
					int iCmdLogCount  =(int) blog.ReadUInt32(fs);
					
					for(i = 0; i < iCmdLogCount; i++)
					{
						byte[,] bTemp = blog.ReadByteOfTwoDimensions(fs);
						// Trace entries are appended to m_alCommandLIst, not replacing what it
						// already holds.
						m_alCommandLIst.Add(bTemp);
					}
				}
			}
			else
			{
				// A short stream leaves every field unchanged.
				uiDecodeErr = (int)StepResultStruct.ReretKind.NG;
			}

			return (uiDecodeErr);
		}

		/// <summary>
		/// Get Read or Write command specific error code.
		/// </summary>
		/// <param name="obj">Command class name.</param>
		/// <param name="iLocalResult">Number of errors occurred.</param>
		/// <returns></returns>
		public byte GetRWCommandOptErrCode(
			Object obj,
			int iLocalResult
			)
		{
			// Chooses the two-digit option code from the command's full type name and its return
			// code; any type not listed, and a ReadSectors error, gives 0.
			byte ucRetBytecode = 0;

			// Matching is on ToString, which gives the namespace-qualified type name unless a
			// command class overrides it.
			switch (obj.ToString())
			{
				case "NorteVex.ATACommands.ReadVerify":
					{
						switch (iLocalResult)
						{
							// For each command type, 1 maps to its error code, 2 to its busy code,
							// and any other value to ST_Assertion.
							case 1:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.ReadVerifyError;
									break;
								}
							case 2:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.BusyAdaptByWV;
									break;
								}
							default:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.ST_Assertion;
									break;
								}
						}
						break;
					}
				case "NorteVex.ATACommands.ReadSectors":
					{
						switch (iLocalResult)
						{
							case 1:
								{
									ucRetBytecode = 0;
									break;
								}
							case 2:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.BusyAdaptByRS;
									break;
								}
							default:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.ST_Assertion;
									break;
								}
						}
						break;
					}
				case "NorteVex.ATACommands.WriteSectors":
					{
						switch (iLocalResult)
						{
							case 1:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.WriteError;
									break;
								}
							case 2:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.BusyAdaptByWS;
									break;
								}
							default:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.ST_Assertion;
									break;
								}
						}
						break;
					}
				case "NorteVex.ATABrilanixCommands.NoTransferWrite":
					{
						switch (iLocalResult)
						{
							case 1:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.NoTransferRead;
									break;
								}
							case 2:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.BusyAdaptByNWRC;
									break;
								}
							default:
								{
									ucRetBytecode = (byte)StepResultStruct.ResultCodeOption.ST_Assertion;
									break;
								}
						}
						break;
					}
				default:
					{
						break;
					}
			}

			return (ucRetBytecode);
		}

		#region Definitions
		/// <summary>Result codes (m_iRsltCode), loop flags of CheckTestEnd and DeviceInit's busy code.</summary>
		protected static class InputData
		{
			public const int Pass = 1;
			public const int Retry = 2;			// shown as SKIPPED
			public const int Fail = 3;
			/// <summary>
			/// Busy shares the value 2 with Retry and QuitFlag, so each is compared only against
			/// results from its own source.
			/// </summary>
			public const int Busy = 2;			// DeviceInit: drive stayed busy
			public const int NoEndFlag = 0;
			public const int EndFlag = 1;
			public const int QuitFlag = 2;		// time limit reached
		}

		/// <summary>Bits of the ATA error register.</summary>
		protected enum ReturnCodeCheck : uint
		{
			/// <summary>
			/// Bit 2 of the ATA error register; ExecuteReadWriteTest retries a step once when it is
			/// set.
			/// </summary>
			ABRT = 0x04,
		}

		/// <summary>Step error codes (StepResultStruct.ErrCode).</summary>
		protected static class NewStepResultCode
		{
			public const int Test_Time_Over = 1;
			public const int ReScratch_Fouded = 2;
			public const int Scratch_Founded = 3;
			public const int ReScratch_Execution_Ended_by_abnormal_Error = 4;
			public const int Scratch_Execution_Ended_by_abnormal_Error = 5;
		}

		/// <summary>Indexes of ATACommand.IssueRegister/ReturnRegister.</summary>
		protected static class ATARegister
		{
			public const int CMD = 11;
		}
		#endregion
	}
}
