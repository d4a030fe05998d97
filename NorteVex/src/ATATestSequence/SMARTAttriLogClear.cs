using System;
using System.IO;
using System.Text;

using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;
namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// SMARTAttriLogClear
	/// </summary>
	public class SMARTAttriLogClear : ATATests
	{
		/// <summary>
		/// rslt is set to PF_RESULT_PASS (1) when the clear status is 0 and to FAIL otherwise, before
		/// the log is saved as the result code.
		/// </summary>
		private int rslt;
		/// <summary>
		/// Clear status codes: 0 done, 2/4 reset-worst-value busy/fail, 3/5 clear-raw-data
		/// busy/fail, 6 lock or unlock failed, 32768 drive not supported.
		/// </summary>
		public int iClearStatus;
        protected uint uiSMARTLockStatus;
		
		#region Constructor
		public SMARTAttriLogClear(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			m_diTest			= diTest;
			m_ptAtaIO			= ptAtaIO;
			m_Hddinfo			= Hdd_info;

			InitParam();
			
			m_StepResult.StepNumber	= (byte)OptionStepNumber.SMARTAttributeLogClear;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}
		/// <summary>
		/// This constructor only sets the drive info, so DirectIO, the port and the step number
		/// stay unset; it is enough for decoding a saved log.
		/// </summary>
		public SMARTAttriLogClear(ref HDDInfoStruct Hdd_info)
		{
			m_Hddinfo = Hdd_info;
		}
		#endregion

		public override double GetProgress() 
		{
			double dResult;
			lock(this)
			{
				dResult = m_Progress;
			}
			return dResult;
		}
		/// <summary>
		/// 메인 Thread 루틴
		/// </summary>
		public override int RunThread() 
		{
			return this.ExcuteSMARTAttriLogClear();
		}
		public override void SetParameters(TestConditionStruct TestCondition)
		{
		}
		/// <summary>
		/// SMARTAttriLogClear
		/// </summary>
		/// <returns></returns>
		public int ExcuteSMARTAttriLogClear()
		{
			int	iRslt		= -1;
			
			int	iSMARTRslt	= -1;
            string strMessage = "";
			
			// The SMART helper shares the command list, so its unlock and lock commands are saved
			// in the binary log together with the clear commands.
			SMARTTest csSMART = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			
			csSMART.SecurityLevel        = SecurityLevel;
			
			iSMARTRslt = csSMART.SMARTUnLock(ref strMessage);

			// The clear only runs after a successful unlock, and the drive is locked again
			// whatever the clear returned.
			if (iSMARTRslt == 0)
			{
                iRslt = InitializeSMARTAttibute();
				
				iSMARTRslt = csSMART.SMARTLock(ref strMessage);
				// A lock failure replaces the status only when the clear succeeded, so an earlier
				// clear failure code is kept.
				if(iSMARTRslt != 0 && iRslt == 0)
				{
					iClearStatus = 6;
                    uiSMARTLockStatus = csSMART.uiResultStatus;
				}
			}
			else
			{
				iClearStatus = 6;
                uiSMARTLockStatus = csSMART.uiResultStatus;
			}
			
			m_strErrMsg.Append (GetSMARTClearLog(iClearStatus));
			
			// The error code is the step number in hex plus a reason byte, for example 113 gives
			// "71", and a reason byte of 0x1F gives "711F"; on success it becomes "0000".
			switch(iClearStatus)
			{
				case 0:
					this.m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
					break;
				case 5:
				case 4:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0x1F).ToString("X2");
					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
				case 3:
				case 2:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0x5F).ToString("X2");
					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
				// The 0xF0 reason byte marks a drive that is not supported, so the application can
				// tell this apart from a real failure.
				case 32768:	// 160 : Not supported this drive. 170/150 테스트 스킵한다. application 레벨에서 테스트 step 넘어갈수있도록 로깅...
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0xF0).ToString("X2");
					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
				default:
					// On the default path the reason byte depends on whether the lock or unlock
					// call returned 2.
					if(iSMARTRslt == 2)
					{
						this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0x87).ToString("X2");
					}
					else
					{
						this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0x82).ToString("X2");
					}

					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
			}
			this.rslt = (iClearStatus == 0) ? PF_RESULT_PASS : (int)RegisterWithError.FAIL;

			m_StepResult.TestEndTime = DateTime.Now;
			// The soft reset is sent only when the status read is non-zero, which leaves the port
			// in a known state after the step.
			SoftReset cmdSoftReset = new SoftReset(m_diTest);
			if(cmdSoftReset.GetStatus(ref m_ptAtaIO) != 0)
			{
				cmdSoftReset.IssueCommand(m_ptAtaIO);
			}
			this.SaveBinaryLog();
			
			m_iRsltCode = this.rslt;
			return iRslt;

		}

		/// <summary>
		/// Hitachi drives are only flagged as not supported and return -1, and other vendors leave
		/// the status unchanged. Only FUJITSU_W drives get the reset-worst-value command and then
		/// the clear-raw-data command.
		/// </summary>
		public int InitializeSMARTAttibute()
		{
			int iReturn = -1;
			
			if(m_Hddinfo.ProductType == xPRODUCT_VENDOR.HITACHI)
			{
				iClearStatus = 32768;
			}
			else if(m_Hddinfo.ProductType == xPRODUCT_VENDOR.FUJITSU_W)
			{
				SMARTAttributeInitialize cmdInitialize = new SMARTAttributeInitialize(m_diTest, ref m_alCommandLIst );
				iReturn = cmdInitialize.IssueCommand(m_ptAtaIO, cmdInitialize.pResetWorstVal, 0, 0);

				if(iReturn == (int)RegisterWithError.SUCCESS)
				{
					// Raw data is cleared only after the worst values have been reset without
					// error.
					iReturn = cmdInitialize.IssueCommand(m_ptAtaIO, cmdInitialize.pClearRawData, 0, 0);
					if(iReturn != (int)RegisterWithError.SUCCESS)
					{
						if(iReturn == (int)RegisterWithError.DEVICE_BUSY)
						{
							iClearStatus = 3;
						}
						else
						{
							iClearStatus = 5;
						}
					}
				}
				else if(iReturn == (int)RegisterWithError.DEVICE_BUSY)
				{
					iClearStatus = 2;
				}
				else
				{
					iClearStatus = 4;
				}
			}

			return iReturn;

		}
		public StringBuilder GetSMARTClearLog(int iStatus)
		{
			StringBuilder strLog = new StringBuilder();

			 switch((int)(iStatus))
			{
				case	1:	//HITACHI_PASS								1
					break;
				case	0:	//WRITE_RAW_DATA_COMPLETE					0
					strLog.Append("     SMART Attribute Log Clear Completed !!\r\n");
					break;
				case	3:	//WRITE_RAW_DATA_COMMAND_D_BUSY
					strLog.Append("     SMART Clear Raw Data Command Busy\r\n");
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	5:	//WRITE_RAW_DATA_COMMAND_D_FAIL
					strLog.Append("     SMART Clear Raw Data Command Fail\r\n");
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	2:	//WRITE_RAW_DATA_COMMAND_W_BUSY
					strLog.Append("     SMART Reset Worst Value Command Busy\r\n");
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	4:	//WRITE_RAW_DATA_COMMAND_W_FAIL
					strLog.Append("     SMART Reset Worst Value Command Fail\r\n");
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	6:	//CHANGE_MODE_TO_LOCK_MODE_FAIL				2
					SMARTTest csSMART = new SMARTTest();
					strLog.Append( csSMART.GetSMARTModeChangeLog(uiSMARTLockStatus));
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	32768:
					strLog.Append("     This step doesn't support this drive !!\r\n");
					break;
				default :
					break;
			}

			return strLog;
		}

		/// <summary>
		/// The header is first written with placeholder sizes and then rewritten once the real
		/// sizes are known; the 0xF0D0 category and uiVer have to match what DecodeBinFile expects.
		/// </summary>
		public override void SaveBinaryLog()	
		{
			uint	uiVer	 = 2;

			BinaryLogFile	blf				= new BinaryLogFile();
			PortInfo		pi				= m_ptAtaIO;
			FileStream		fs				= (FileStream)blf.Open(m_Hddinfo, pi.bPortNum, true);
			long			posHeaderStart	= fs.Position;

			long	lDataSize_Head		= 0, lDataSize_All		= 16;
			blf.SaveLogHeader((uint)lDataSize_Head, (uint)OriginaterCode.SMARTAttriLogClear, uiVer, (uint)lDataSize_All, fs);

			// Content Head
			// Item 1		byte		Operational status
			blf.WriteByte(m_Status, fs);
			// Item 2		byte		Step Run Flag
			blf.WriteByte(m_StepResult.TestStopFlag, fs);
			// Item 3		DateTime	Step Run Start Time
			blf.WriteDateTime(m_StepResult.TestStartTime, fs);
			// Item 4		DateTime	Step Run End Time
			blf.WriteDateTime(m_StepResult.TestEndTime, fs);
			// Item 5		byte		Step Run Result Code
			blf.WriteByte((byte)rslt, fs);
			// Item 6		ushort		Step Run Error Code
			ushort us = System.Convert.ToUInt16( m_StepResult.ErrCodeOption, 16);
			// Convert.ToUInt16 parses ErrCodeOption as hex, so the string has to stay at most four
			// hex digits; "711F" parses to 0x711F.
			blf.WriteUInt16(us, fs);
			// Item A		int		Step Clear Status
			blf.WriteUInt32((uint)iClearStatus, fs);
			// Item B		string	Step Name
			blf.WriteStrToChars(m_StepNameDisplay, 30, fs);
			// Item C		uint	SMART Lock Status
			blf.WriteUInt32(uiSMARTLockStatus, fs);

			// The head size covers everything from the header start up to and including Item C,
			// and the command data is left out of it.
			lDataSize_All = fs.Position - posHeaderStart;
			
			// Content Data
			blf.WriteUInt32((uint)0, fs);//Number of cases
			blf.WriteUInt32((uint)this.m_alCommandLIst.Count, fs);	// Number of commands 
			// Item 1~3		~~~		Comand Data;
			foreach(byte[,] d in this.m_alCommandLIst)	
				blf.WriteByteOfTwoDimensions(d, fs);

			// Data Size 업데이트
			lDataSize_Head = fs.Position - posHeaderStart;
			blf.SaveLogHeaderUpDate((uint)lDataSize_Head, (uint)OriginaterCode.SMARTAttriLogClear, uiVer, (uint)lDataSize_All, fs);

			fs.Close();
		}

		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint	uiResult		= 0;
			
			BinaryLogFile blf = new BinaryLogFile();

			// Data Part Check
			if (fs.Length - fs.Position >= uiSizeAll)
			{
				// Item 1		byte		Operational status
				m_Status = blf.ReadByte(fs); 							
				// Item 2		byte		Step Run Flag
				m_StepResult.TestStopFlag = blf.ReadByte(fs); 			
				// Item 3		DateTime	Step Run Start Time
				m_StepResult.TestStartTime = blf.ReadDateTime(fs); 	
				// Item 4		DateTime	Step Run End Time
				m_StepResult.TestEndTime = blf.ReadDateTime(fs); 	
				// Item 5		byte		Step Run Result Code
				m_iRsltCode = blf.ReadByte(fs); 						
				// Item 6		ushort		Step Run Error Code
				m_StepResult.ErrCodeOption = blf.ReadUInt16(fs).ToString("X4"); 	
				// Item A		int		Step Clear Status
				iClearStatus = (int)blf.ReadUInt32(fs);
				// Item B		string	Step Name
				m_StepNameDisplay = blf.ReadCharsToStr(30, fs);
				// Item C		uint	SMART Lock Status
				if (uiRev >= 1) uiSMARTLockStatus = blf.ReadUInt32(fs);

				// The case count is always written as 0, so it is read here and dropped to keep
				// the stream in line.
				blf.ReadUInt32(fs);	//nNumberOfCase
				// Revision 2 and later logs carry the command history; revision 1 logs add only
				// the lock status.
				if (uiRev >= 2)
				{
					int nNumOfCommand = (int)blf.ReadUInt32(fs);
					for(int i=0; i<nNumOfCommand; i++)
					{
						byte[,] data = blf.ReadByteOfTwoDimensions(fs);
						this.m_alCommandLIst.Add(data);
					}
				}
			}

			return uiResult;
		}
	
	}
}
