/*
 * Runs a repeat SMART return-status check on an ATA drive as one step of a test sequence, using
 * state inherited from SMARTRTNSTS. The step initializes the device and unlocks SMART through a
 * SMARTTest helper that shares the same IO handles and security level. It then reads the return
 * status, relocks SMART, and issues a soft reset if GetSTStatus reports nonzero. The numeric
 * uiResultStatus then selects a result code and the error fields. Finally a binary log is saved
 * and the per-step error fields are cleared.
 */
using System;

namespace NorteVex.ATATestSequence
{
	public class SMARTRTNSTSSecoundTest : SMARTRTNSTS
	{
		public SMARTRTNSTSSecoundTest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			this.InitParam();
			// The step number tags this instance, and ErrCodeOption starts as its two-digit hex
			// form, so a step number of 0x05 gives "05".
			this.m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumber.SMARTReturnStatus2nd;
			this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		/// Sets no fields and does not call InitParam, unlike the constructor above.
		/// </summary>
		public SMARTRTNSTSSecoundTest()
		{
		}

		public override int ExcuteSMARTRTNSTS()
		{
			int iCmdRslt = 0;
			string empty = "";
			this.m_Progress = 0.0;
			this.m_StepResult.ErrorStepCode = (uint)NorteVex.Common.OriginaterCode.SMARTStatus;
			this.m_StepResult.ErrCodeList = new System.Collections.ArrayList();
			this.uiResultStatus = 0U;
			iCmdRslt = this.DeviceInit();
			// A DeviceInit result of 2 skips all device work and maps to status 7, which gives
			// RsltCode 2 rather than the failure code 3.
			if (iCmdRslt != 2)
			{
				SMARTTest SMARTTest_TestSequence = new SMARTTest(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo);
				SMARTTest_TestSequence.SecurityLevel = this.SecurityLevel;
				if (SMARTTest_TestSequence.SMARTUnLock(ref empty) == 0)
				{
					iCmdRslt = this.ReadReturnStatus(ref this.bRegData);
					// A relock failure is recorded as status 6 only when the read returned 0, and
					// the helper's own status is kept in uiSMARTLockStatus.
					if (SMARTTest_TestSequence.SMARTLock(ref empty) != 0 && iCmdRslt == 0)
					{
						this.uiResultStatus = 6U;
						this.uiSMARTLockStatus = SMARTTest_TestSequence.uiResultStatus;
					}
				}
				else
				{
					this.uiResultStatus = 5U;
					this.uiSMARTLockStatus = SMARTTest_TestSequence.uiResultStatus;
				}
				// The status check and possible soft reset run after both the unlock-success path
				// and the unlock-failure path.
				if (this.GetSTStatus(this.ReadStatus(this.m_diTest, this.m_ptAtaIO)) != 0)
				{
					this.IssueSoftReset();
				}
			}
			else
			{
				this.uiResultStatus = 7U;
			}
			this.m_strErrMsg.Append(this.GetSMARTStatusLog());
			int RsltCode;
			// Status 0 passes with 1 and status 7 gives 2. Statuses 4 to 6 and any unlisted value
			// share error 2144.
			switch (this.uiResultStatus)
			{
				case 0u:
					RsltCode = 1;
					break;
				case 1u:
					RsltCode = 3;
					this.m_StepResult.TestStopFlag = 1;
					this.m_StepResult.ErrCode = 113;
					this.m_StepResult.OptionRunFlag = 255;
					this.m_StepResult.ErrCodeL10_main = 1833;
					this.m_StepResult.ErrCodeList.Add(this.m_StepResult.ErrCodeL10_main);
					break;
				case 2u:
					RsltCode = 3;
					this.m_StepResult.TestStopFlag = 1;
					this.m_StepResult.ErrCode = 3;
					this.m_StepResult.OptionRunFlag = 255;
					this.m_StepResult.ErrCodeL10_main = 1793;
					this.m_StepResult.ErrCodeList.Add(this.m_StepResult.ErrCodeL10_main);
					break;
				case 3u:
					RsltCode = 3;
					this.m_StepResult.TestStopFlag = 1;
					this.m_StepResult.ErrCode = 3;
					this.m_StepResult.OptionRunFlag = 255;
					this.m_StepResult.ErrCodeL10_main = 1792;
					this.m_StepResult.ErrCodeList.Add(this.m_StepResult.ErrCodeL10_main);
					break;
				case 4u:
				case 5u:
				case 6u:
					RsltCode = 3;
					this.m_StepResult.TestStopFlag = 1;
					this.m_StepResult.ErrCode = 3;
					this.m_StepResult.OptionRunFlag = 255;
					this.m_StepResult.ErrCodeL10_main = 2144;
					this.m_StepResult.ErrCodeList.Add(this.m_StepResult.ErrCodeL10_main);
					break;
				case 7u:
					RsltCode = 2;
					break;
				default:
					RsltCode = 3;
					this.m_StepResult.TestStopFlag = 1;
					this.m_StepResult.ErrCode = 3;
					this.m_StepResult.OptionRunFlag = 255;
					this.m_StepResult.ErrCodeL10_main = 2144;
					this.m_StepResult.ErrCodeList.Add(this.m_StepResult.ErrCodeL10_main);
					break;
			}
			this.m_Progress = 1.0;
			this.m_StepResult.TestEndTime = System.DateTime.Now;
			// Any nonzero status, including 7, sets TestStopFlag to 17. It also sets ErrCodeOption
			// to the step hex plus "D1", so step 0x05 gives "05D1". A zero status gives "0000".
			if (this.uiResultStatus != 0u)
			{
				this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2") + 209.ToString("X2");
				this.m_StepResult.TestStopFlag = 17;
			}
			else
			{
				this.m_StepResult.ErrCodeOption = 0.ToString("X4");
			}
			// The log is saved before the error fields are reset below, so it still holds them.
			this.SaveBinaryLog();
			this.m_StepResult.ErrCodeL10_main = 0;
			this.m_StepResult.ErrCodeList = new System.Collections.ArrayList();
			this.m_iRsltCode = RsltCode;
			// Returns the raw command result from DeviceInit or ReadReturnStatus, while the
			// pass/fail code goes into m_iRsltCode.
			return iCmdRslt;
		}

		/// <summary>
		/// Empty override, so this step adds nothing to the CSV log.
		/// </summary>
		public override void SetCSVDataRef(ref NorteVex.Common.LogCSVFile logCSV)
		{
		}
	}
}
