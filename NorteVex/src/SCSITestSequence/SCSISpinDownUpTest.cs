/*
 * Spins the drive down and up a configured number of times on one port, then records the outcome
 * as step results, a message and a binary log record. SetParameters supplies Cycle before
 * RunThread calls ExcuteSpinDownUpTest. Each cycle issues Stop Unit, waits 30 seconds and then
 * issues Start Unit, stopping at the first failure. uiResultStatus carries the failure kind from
 * the loop to the message, the ErrCodeOption suffix and SaveBinaryLog, whose field order
 * DecodeBinFile reads back.
 */
using System;
using System.IO;
using System.Text;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// SCSISpinDownUpTest의 요약에 대한 설명입니다.
	/// </summary>
	public class SCSISpinDownUpTest : SCSITests
	{
		/// <summary>
		/// Pass or fail code saved to the log: 1 when no failure occurred, 3 when a command failed.
		/// </summary>
		private int rslt;
		/// <summary>
		/// 0 means no failure, 1/2 Stop Unit fail/busy, 4/8 Start Unit fail/busy.
		/// </summary>
		public uint uiResultStatus = 0;

		/// <summary>
		/// Number of stop/start cycles; 0 runs no commands and is reported as a pass.
		/// </summary>
		public ushort Cycle;
		/// <summary>
		/// Default Constractor
		/// </summary>
		public SCSISpinDownUpTest()
		{
		}

		/// <summary>
		/// Constractor
		/// </summary>
		public SCSISpinDownUpTest(ref HDDInfoStruct Hdd_info)
		{
			 m_Hddinfo = Hdd_info;
		
		}

		public SCSISpinDownUpTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hddinfo)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hddinfo;
			InitParam();
			m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.SpinDownUpTest;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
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
		//! Test를 수행합니다.
		/*!
		\return 0:정상실행,
		*/
		public override int RunThread()
		{
			return ExcuteSpinDownUpTest();
		}

		//! 설정값을 읽어온다.
		/*!
		\param sender - TestCondition
		*/
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			Cycle = (ushort)TestCondition.TestCycle;
		}

		public int ExcuteSpinDownUpTest()
		{
			int iResult = 0;
			StartUnit su = new StartUnit(m_aiTest, m_piSCSI);
			StopUnit stu = new StopUnit(m_aiTest, m_piSCSI);
			
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_SPINDOWNUP;
			m_StepResult.ErrCodeL10_main = 0;

			// Each cycle sleeps 30 seconds, so a Cycle of 10 takes five minutes or more.
			for(ushort Count = 0; Count < Cycle; Count++)
			{
				iResult = stu.IssueCommand();
				if(iResult == 0)
				{
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(30));
					iResult = su.IssueCommand();
					if(iResult != 0)
					{
						if(iResult == 2)
						{
							uiResultStatus = 8;		// Start Unit Busy
							break;
						}
						else
						{
							uiResultStatus = 4;		// Start Unit Fail
							break;
						}
					}
					else
						continue;
				}
				else
				{
					if(iResult == 2)
					{
						uiResultStatus = 2;			// Stop Unit Busy
						break;
					}
					else
					{
						uiResultStatus = 1;			// Stop Unit Fail
						break;
					}
				}
			}
			m_strErrMsg.Append(GetSpinDownUpTestLog());
			
			// ErrCodeOption becomes "0000" on success; otherwise it is the two hex digit step
			// number followed by 80 for a Stop Unit problem or 81 for a Start Unit problem, e.g.
			// step 0x12 gives "1281" after Start Unit busy.
			switch(uiResultStatus)
			{
				case 0 :
					rslt = 1;
					this.m_StepResult.TestStopFlag = 0;
					m_StepResult.ErrCodeOption = 0.ToString("X4");
					break;
				case 1 :
				case 2 :
					rslt = 3;
					this.m_StepResult.TestStopFlag = 17;
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x80.ToString("X2");
					break;
				case 4 :
				case 8 :
					rslt = 3;
					this.m_StepResult.TestStopFlag = 17;
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption +
						0x81.ToString("X2");
					break;
			}
			m_Progress = 1.0;

			this.m_StepResult.TestEndTime = DateTime.Now;
			// New Step Result Block
			this.SaveBinaryLog();
			this.m_iRsltCode = rslt;
			// Returns the last command code, which is 0 after a full run, while m_iRsltCode gets
			// rslt.
			return iResult;
		}

		public StringBuilder GetSpinDownUpTestLog()
		{
			StringBuilder SpindownupLogmsg = new StringBuilder();

			switch(uiResultStatus)
			{
				case 0 :
					SpindownupLogmsg.Append("      No Error.\r\n");
					break;
				case 2 :
				case 8 :
					SpindownupLogmsg.Append("      Command Busy Time Out.\r\n");
					break;
				case 1 :
				case 4 :
					SpindownupLogmsg.Append("      Command Fail.\r\n");
					break;
				case 16384 :
					SpindownupLogmsg.Append("      Can not issue command. Drive status is busy.\r\n");
					break;
			}
			return SpindownupLogmsg;

		}
		
		// Result 저장하면서 Pass Fail 보기 
		public override void SaveBinaryLog()
		{
			uint uiRev = 1;				// 0 : Old, 1 : New Decoder에서 Revision을 구분함. 
			BinaryLogFile LogFileSave = new BinaryLogFile();
			
			FileStream fs = (FileStream) LogFileSave.Open(m_Hddinfo, m_piSCSI.bPortNum, true);
			long lStartPoint = fs.Position;
			/***************************************/
			long lAfterPoint = 0;
			long lPoint = (long)16; // HEADER SAVE SIZE
			// Expected body size for the first header; the final header carries the real size and
			// lPoint, which by then is the offset of the trailing zero field.
			uint uisizeRest = 71;
			uint uisizeDesc = 0; 
			
			LogFileSave.SaveLogHeader(uisizeRest+uisizeDesc, (uint)OriginaterCode.SCSI_SPINDOWNUP, uiRev, (uint)lPoint, fs);

			LogFileSave.WriteByte(this.m_Status, fs);
			LogFileSave.WriteByte(this.m_StepResult.TestStopFlag, fs);
			LogFileSave.WriteDateTime(this.m_StepResult.TestStartTime, fs);
			LogFileSave.WriteDateTime(this.m_StepResult.TestEndTime, fs);
			LogFileSave.WriteByte((byte)rslt, fs);
			ushort tmp;
			// ErrCodeOption is parsed as hex, e.g. "1281" becomes 0x1281; a four-digit string fits
			// in the 16 bits written.
			tmp = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
			LogFileSave.WriteUInt16(tmp, fs);
			LogFileSave.WriteUInt32(this.uiResultStatus, fs);
			LogFileSave.WriteStrToChars(this.m_StepNameDisplay, 30, fs);
		
			/***************************************/
			lPoint = fs.Position - lStartPoint;
			// Writes four zero bytes after the fields; DecodeBinFile reads and discards them.
			uint zero = 0;
			LogFileSave.WriteUInt32(zero, fs);

			lAfterPoint = fs.Position - lStartPoint;
			LogFileSave.SaveLogHeaderUpDate((uint)lAfterPoint, (uint)OriginaterCode.SCSI_SPINDOWNUP, uiRev, (uint)lPoint, fs);
			fs.Close();
		}

		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{		
			uint uiErr = 0;
			// Returns 1 without reading when fewer than uiSizeAll bytes remain.
			if((fs.Length-fs.Position)>=uiSizeAll) 
			{
				BinaryLogFile LogFileSave = new BinaryLogFile();
				this.m_Status = LogFileSave.ReadByte(fs);
				this.m_StepResult.TestStopFlag = LogFileSave.ReadByte(fs);
				this.m_StepResult.TestStartTime = LogFileSave.ReadDateTime(fs);
				this.m_StepResult.TestEndTime = LogFileSave.ReadDateTime(fs);
				this.m_iRsltCode = LogFileSave.ReadByte(fs);
				ushort lerrcode = LogFileSave.ReadUInt16(fs);
				// Formatted with at least three hex digits, so a saved 0 reads back as "000"
				// rather than "0000".
				m_StepResult.ErrCodeOption = lerrcode.ToString("X3");
				this.uiResultStatus = LogFileSave.ReadUInt32(fs);
				this.m_StepNameDisplay = LogFileSave.ReadCharsToStr(30, fs);
				
				uint dummy = LogFileSave.ReadUInt32(fs);
			}
			else
			{
				uiErr = 1;
			}
			return uiErr;
		}
	}

}
