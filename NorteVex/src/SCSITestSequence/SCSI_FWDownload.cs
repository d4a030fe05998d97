/*
 * Provides four self-test steps that differ only in the test kind they pass to
 * ExcuteDriveSelfTest, plus a data erase step. SCSIDataErase issues Format Unit, then polls
 * Request Sense every 2 seconds and uses the progress word in the sense data. Polling continues
 * until the drive stops reporting a format in progress. ExcuteDataErase maps the Format Unit code
 * to step results and then calls SaveBinaryLog.
 */
using System;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// SCSIDSTFwdShort 의 요약에 대한 설명입니다.
	/// </summary>
	public class SCSIDSTFwdShort : SCSIDriveSelfTest
	{
		public SCSIDSTFwdShort(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
			: base(aiTest, piSCSI, Hdd_info)
		{
		}

		/// <summary>
		/// Forward short is also the kind the base class RunThread uses.
		/// </summary>
		public override int RunThread()
		{
			return this.ExcuteDriveSelfTest(TEST_FORWORD_SHORT);
		}
	}

	public class SCSIDSTFwdExtend : SCSIDriveSelfTest
	{
		public SCSIDSTFwdExtend(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
			: base(aiTest, piSCSI, Hdd_info)
		{
		}

		public override int RunThread()
		{
			return this.ExcuteDriveSelfTest(TEST_FORWORD_EXT);
		}
	}

	public class SCSIDSTBackShort : SCSIDriveSelfTest
	{
		public SCSIDSTBackShort(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
			: base(aiTest, piSCSI, Hdd_info)
		{
		}

		public override int RunThread()
		{
			return this.ExcuteDriveSelfTest(TEST_BACKGRND_SHORT);
		}
	}

	public class SCSIDSTBackExtend : SCSIDriveSelfTest
	{
		public SCSIDSTBackExtend(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
			: base(aiTest, piSCSI, Hdd_info)
		{
		}

		public override int RunThread()
		{
			return this.ExcuteDriveSelfTest(TEST_BACKGRND_EXT);
		}
	}

	/// <summary>
	/// SCSIDataErase 의 요약에 대한 설명입니다.
	/// </summary>
	public class SCSIDataErase : SCSITests
	{
		private SelfTestRsltRecord	m_dstLogRec;				//!< Log Sense로 읽은 DST결과 레코드

		
		public SCSIDataErase(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
		}

		/// <summary>
		/// Sets only the drive info; the IO and port references needed for Format Unit stay
		/// unassigned.
		/// </summary>
		public SCSIDataErase(HDDInfoStruct Hdd_info)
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
			lock (this)
			{
				dProgress = m_Progress;
			}
			return dProgress;
		}


		//! Data Erase를 수행합니다.
		public override int RunThread()
		{
			//아래 매개변수의 Default값을 결정하는 부분
			return this.ExcuteDataErase(0);
		}

		//! Data Erase(Format Unit)를 수행합니다.
		/*!
			\return Format Unit Command의 결과
		*/
		public int ExcuteDataErase(int iTestType)
		{
			int iResult = 0;
			m_StepResult.TestStartTime = DateTime.Now;
			int iRslt = this.GetExcuteDSTResult(iTestType);
			m_StepResult.ErrCodeL10_main = 0;

			m_Status = (byte)iRslt;

			// A 0 from Format Unit passes unless a log record with a nonzero result is held; 5 is
			// treated as an unsupported drive (4); any other code sets ErrCode 3 and m_iRsltCode
			// 1.
			if(iRslt == 0)
			{
				if(m_dstLogRec == null || m_dstLogRec.bySelfTestRslt == 0)
				{
					m_StepResult.ErrCode = 0;
					m_StepResult.TestStopFlag = 0;
					iResult = 1;
				}
				else
				{
					m_StepResult.ErrCode = 0;
					m_StepResult.TestStopFlag = 1;
					iResult = 3;
				}
				m_iRsltCode = iResult;
			}
			else if(iRslt == 5)
			{
				m_StepResult.ErrCode = 0;
				m_StepResult.TestStopFlag = 0;
				m_iRsltCode = 4;
			}
			else
			{
				m_StepResult.TestStopFlag = 0;
				m_StepResult.ErrCode = 3;
				m_iRsltCode = 1;

			}
			m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

			m_StepResult.TestEndTime = DateTime.Now;

			SaveBinaryLog();
			return iRslt;
		}

		public int GetExcuteDSTResult(int iTestType)
		{
			int iRc = 5;
			int iStopDSTRslt = 0;
			DateTime tmStart;
			uint	uiExtTime = 0;
			uint	uiNowTime = 0;

			FormatUnit fu = new FormatUnit(m_aiTest, m_piSCSI);
			iRc = fu.IssueCommand(true, true, 0);
			if(iRc == 0)
			{
				// The first check caps progress at 1.0 and later ones at 0.9. The loop has no
				// elapsed-time limit, so it ends only when the sense changes.
				iStopDSTRslt = this.CheckFMTProgress(ref m_Progress, 1.0, uiExtTime, uiNowTime);
				while(iStopDSTRslt == 2)
				{
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
					tmStart = DateTime.Now;
					uiNowTime = this.GetNowTimeSec(tmStart);
					iStopDSTRslt = this.CheckFMTProgress(ref m_Progress, 0.9, uiExtTime, uiNowTime);
				}
			}
			m_Progress = 1.0;
			return iRc;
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
			uint nowTime = (uint)time.Seconds;
			nowTime += (uint)time.Minutes*60;
			nowTime += (uint)time.Hours*3600;
			return nowTime;
		}

		/*
			Format Progress : 65536 - 1.0, 0 - 0.0
		*/
		//! Format의 프로그레스 진행 검사
		/*!
			\param sender - Progress(dProgress, 0.0 ~ 1.0), 예상진행률(dProgMax, 0.0 ~ 1.0), Extend Time, 현재 수행된 시간(Second)
			\return 0:Format완료, 2:Format진행중
		*/
		protected int CheckFMTProgress(ref double dProgress, double dProgMAX, uint uiExtTime, uint uiNowTime)
		{
			int iRc = 1;
			double lProgress;
			// Progress 백분율 = Progress / 65536
			
			// Format 수행을 체크하기 위해서 Request Sense Command 수행
			RequestSense rs = new RequestSense(m_aiTest, m_piSCSI);
			iRc = rs.IssueCommand();
			// The progress word built from sense bytes 16 and 17 is divided by 65536, e.g. 32768
			// gives 0.5.
			lProgress = MAKEWORD(rs.m_byBuff[17], rs.m_byBuff[16]);
			lProgress = lProgress / (double)65536;
			if(lProgress > dProgMAX)
			{
				lProgress = dProgMAX;
			}
			dProgress = lProgress;
		
			// As in CheckDSTProgress, a sense that matches neither pattern leaves the Request
			// Sense return code as the result.
			if(rs.GetSenseKey() == 0x02 && rs.GetSenseCode() == 0x04 && rs.GetSenseQualifier() == 0x04)	// Format 진행중, 계속 2초간격으로 Return
				iRc = 2;
			if(rs.GetSenseKey() == 0 && rs.GetSenseCode() == 0 && rs.GetSenseQualifier() == 0)			// Format 완료, 리턴 즉시 0
				iRc = 0;
			return iRc;
		}
	}	
}
