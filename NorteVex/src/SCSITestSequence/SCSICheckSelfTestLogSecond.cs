/*
 * Runs the same self-test log check as its base class, as step 166. Before saving the binary log,
 * it marks any non-passing outcome with ErrCodeOption "A630" and stop flag 0x11, and afterwards it
 * clears the L10 main code and its list. It writes no CSV row.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using NorteVex;
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;


namespace NorteVex.SCSITestSequence
{
	public class SCSICheckSelfTestLogSecond : SCSICheckSelfTestLog
	{
		/// <summary>
		/// 166 is 0xA6, so the constructor sets ErrCodeOption to "A6", and a failed run uses "A6"
		/// followed by "30".
		/// </summary>
		const int STEP_SCSI_CHECK_LAST_SELF_TEST_LOG_SECOND = 166;

		/// <summary>ErrCodeOption code of a failed run: the low byte of its record type 0xF230.</summary>
		public enum TestFlagDef
		{
			TEST_STEP_LOG_OPTION_NORRATIX = 0x30,
		}

		public enum StopFlagDef
		{
			TEST_STOP_FLAG_RETRY_NOT_COUNUP_FLAG = 0x11,
		}

		public SCSICheckSelfTestLogSecond(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();

			m_StepResult.StepNumber = STEP_SCSI_CHECK_LAST_SELF_TEST_LOG_SECOND;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}

		public override int ExcuteCheckSelfTetLog()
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

			// Outcome 4 is tested on its own because its branch leaves ErrCode 0; ErrCode 3 or 5,
			// or a non-zero L10 main code, also lead here.
			if (ret == 4 || m_StepResult.ErrCode != (byte)(SCSISelfTestLog10ErrDef.SELF_TEST_LOG_EXCUTE_RESULT_PASS) || m_StepResult.ErrCodeL10_main != 0)
			{
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)(TestFlagDef.TEST_STEP_LOG_OPTION_NORRATIX)).ToString("X2");
				// Replaces the 0 or 1 set above, so the saved log holds 0x11 for every non-passing
				// run.
				m_StepResult.TestStopFlag = (byte)(StopFlagDef.TEST_STOP_FLAG_RETRY_NOT_COUNUP_FLAG);
			}
			else
			{
				// A clean pass stores "0000", four hex digits of zero.
				m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
			}

			SaveBinaryLog();

			// Last, reset result data.
			m_StepResult.ErrCodeL10_main = 0;
			// Cleared after SaveBinaryLog; ErrCode, TestStopFlag and ErrCodeOption keep their
			// values for the caller.
			m_StepResult.ErrCodeList = new ArrayList();
			m_iRsltCode = ret;
			return iRslt;
		}
		
		/// <summary>
		/// Empty, so this step adds no row to the CSV log.
		/// </summary>
		public override void SetCSVDataRef(ref LogCSVFile logCSV)
		{
			
		}

	} // public class SCSICheckSelfTestLogSecond : SCSICheckSelfTestLog
}
