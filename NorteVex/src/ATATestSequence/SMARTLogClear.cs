using System;
using System.Collections;
using System.IO;
using System.Text;

using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// SMARTLogClear
	/// </summary>
	public class SMARTLogClear : ATATests
	{
		/// <summary>
		/// rslt is set to PF_RESULT_PASS (1) when the clear status is 0 and to FAIL otherwise before
		/// saving.
		/// </summary>
		private int rslt;
        protected uint uiSMARTLockStatus;
		/// <summary>
		/// Clear status codes: 0 done, 2 write-log busy, 4 write-log fail, 8 lock or unlock failed,
		/// 32768 drive not supported.
		/// </summary>
		public int iClearStatus;
		/// <summary>
		/// SetParameters fills this list with log addresses, one byte each.
		/// </summary>
		private System.Collections.ArrayList 	alTargetAddress	= new System.Collections.ArrayList();
		
		#region Constructor
		public SMARTLogClear(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			m_diTest			= diTest;
			m_ptAtaIO		= ptAtaIO;
			m_Hddinfo		= Hdd_info;

			InitParam();
			m_StepResult.StepNumber				= (byte)OptionStepNumber.SMARTLogClear;
			m_StepResult.ErrCodeOption	= m_StepResult.StepNumber.ToString("X2");
		}
		public SMARTLogClear(ref HDDInfoStruct Hdd_info)
		{
			m_Hddinfo		= Hdd_info;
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
			return ExcuteSMARTLogClear();
		}
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			string stTarget	=	TestCondition.TestOption8string;
			// TestOption8string is a list of hex bytes separated by '@', for example "A0@A1" gives
			// 0xA0 and 0xA1; an empty item or a value above FF throws.
			string[] saTarget	=	stTarget.Split('@');
			foreach(string strTarget in saTarget)
			{
				alTargetAddress.Add(System.Convert.ToByte(strTarget, 16));
			}
		}
		public int ExcuteSMARTLogClear()
		{
			int	iRslt		= -1;
			
			int	iSMARTRslt	= -1;
            string strMessage = "";
			
			SMARTTest csSMART = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			
			csSMART.SecurityLevel        = SecurityLevel;
			
			iSMARTRslt = csSMART.SMARTUnLock(ref strMessage);
			
			if (iSMARTRslt == 0)
			{
				// The clear only runs after a successful unlock, and the drive is locked again
				// whatever the clear returned.
				iRslt = ClearSMARTLog(this.alTargetAddress);
				
				iSMARTRslt = csSMART.SMARTLock(ref strMessage);
				// A lock failure replaces the status only when the clear succeeded, so a write-log
				// failure code is kept.
				if(iSMARTRslt != 0 && iRslt == 0)
				{
					iClearStatus = 8;
                    uiSMARTLockStatus = csSMART.uiResultStatus;
				}
			}
			else
			{
				iClearStatus = 8;
                uiSMARTLockStatus = csSMART.uiResultStatus;
			}
			
			m_strErrMsg.Append (GetSMARTClearLog(iClearStatus));
			
			// The error code is the step number in hex plus a reason byte, for example step 114
			// gives "72", and a reason byte of 0x5F gives "725F".
			switch(iClearStatus)
			{
				case 0:
					this.m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
					break;
				case 4:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0x1F).ToString("X2");
					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
				case 2:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0x5F).ToString("X2");
					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
				case 32768:	// 160 : Not supported this drive. 170/150 테스트 스킵한다. application 레벨에서 테스트 step 넘어갈수있도록 로깅...
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((byte)0xF0).ToString("X2");
					this.m_StepResult.TestStopFlag = NorteVexObject.TestStop;
					break;
				default:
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
		/// Only FUJITSU_W drives get the write-log command and Hitachi drives are flagged as not
		/// supported. An empty target list, like any other vendor, returns -1 and leaves the status
		/// unchanged.
		/// </summary>
		public int ClearSMARTLog(System.Collections.ArrayList alTarget)
		{
			int iReturn = -1;
			
			if(m_Hddinfo.ProductType == xPRODUCT_VENDOR.HITACHI)
			{
				iClearStatus = 32768;	// 160 : Not supported this drive. 170/150 테스트 스킵한다. application 레벨에서 테스트 step 넘어갈수있도록 로깅...
			}
			else if(m_Hddinfo.ProductType == xPRODUCT_VENDOR.FUJITSU_W)
			{
				// Every target is written with the same bIdx value of 16.
				byte		bIdx			= 16;
				byte		bTarget			= 0;
				
				// The loop does not stop on a failure, so a later target can overwrite the status
				// and iReturn holds only the last target's result.
				for(int i=0;i < alTarget.Count;i++)
				{
					bTarget = (byte)alTarget[i];

					// Fujitsu HDD does not have SCT log.
					ATASMART cmdWriteLog = new ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst	);
					iReturn = cmdWriteLog.SMARTWriteLogSector(bTarget, bIdx);
					if(iReturn != (int)RegisterWithError.SUCCESS)
					{
						if(iReturn == (int)RegisterWithError.DEVICE_BUSY)
						{
							iClearStatus = 2;
						}
						else
						{
							iClearStatus = 4;
						}
					}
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
				case	0:	//WRITE_DH_TABLE_COMPLETE					0
					strLog.Append("     SMART Log Clear Completed !!\r\n");
					break;
				case	2:	//WRITE_DH_TABLE_COMMAND_D_BUSY
					strLog.Append("     SMART Write Log Sector Command Busy\r\n");
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	4:	//WRITE_DH_TABLE_COMMAND_W_BUSY
					strLog.Append("     SMART Write Log Sector Command Fail\r\n");
					strLog.Append(GetCommandHistoryLast5());
					break;
				case	8:	//CHANGE_MODE_TO_LOCK_MODE_FAIL				2
					SMARTTest csSMART = new SMARTTest();
					strLog.Append(csSMART.GetSMARTModeChangeLog(uiSMARTLockStatus));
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

		public override void SaveBinaryLog()	
		{
			uint	uiVer	 = 2;

			BinaryLogFile	blf				= new BinaryLogFile();
			PortInfo		pi				= m_ptAtaIO;
			FileStream		fs				= (FileStream)blf.Open(m_Hddinfo, pi.bPortNum, true);
			long			posHeaderStart	= fs.Position;

			long	lDataSize_Head		= 0, lDataSize_All		= 16;
			// The 0xF0E0 category keeps this step's logs apart from those of SMARTAttriLogClear,
			// whose layout is otherwise the same.
			blf.SaveLogHeader((uint)lDataSize_Head, (uint)OriginaterCode.SMARTLogClear, uiVer, (uint)lDataSize_All, fs);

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
			blf.WriteUInt16(us, fs);
			// Item A		int		Step Clear Status
			blf.WriteUInt32((uint)iClearStatus, fs);
			// Item B		string	Step Name
			blf.WriteStrToChars(m_StepNameDisplay, 30, fs);
			// Item C		uint	SMART Lock Status
			blf.WriteUInt32(uiSMARTLockStatus, fs);

			// The head size ends after Item C, and the command data is left out of it.
			lDataSize_All = fs.Position - posHeaderStart;
			
			// Content Data
			blf.WriteUInt32((uint)0, fs);//Number of cases
			blf.WriteUInt32((uint)this.m_alCommandLIst.Count, fs);	// Number of commands 
			// Item 1~3		~~~		Comand Data;
			foreach(byte[,] d in this.m_alCommandLIst)	
				blf.WriteByteOfTwoDimensions(d, fs);

			// Data Size 업데이트
			lDataSize_Head = fs.Position - posHeaderStart;
			blf.SaveLogHeaderUpDate((uint)lDataSize_Head, (uint)OriginaterCode.SMARTLogClear, uiVer, (uint)lDataSize_All, fs);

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
