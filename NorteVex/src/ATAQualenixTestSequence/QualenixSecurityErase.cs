/*
 * Runs an ATA security erase and reports its outcome through pResultStatus and strErrLog.
 * SecurityErase reads the erase time from Identify data, issues SecurityErasePrepare and then
 * SecurityEraseUnit, and polls drive status every five seconds until the drive is no longer busy
 * or the time budget runs out. Progress is reported through the ref argument as elapsed time over
 * the budget.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Timers;

using NorteVex.ATACommands;

using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATAQualenixTestSequence
{
	/// <summary>
	/// Summary description for QualenixSecurityErase.
	/// </summary>
	public sealed class QualenixSecurityErase : ATAQualenixTests
	{
		/// <summary>
		/// Index of the Identify word holding the security erase time; in ATA this word counts
		/// two-minute units.
		/// </summary>
		private const int m_iPosSETime		= 89;		//Security Erase Time Pos

		private int m_iSecurtyEraseTime;		//Security Erase Time

		/// <summary>
		/// Messages are appended on each failure and never cleared here, so they pile up across
		/// calls.
		/// </summary>
		private string m_strErrLog;				//Error Log

		private uint uiResultStatus;
		
		//Security Erase Time
		public int SecurityEraseTimeProperty
		{
			get
			{
				return m_iSecurtyEraseTime;
			}
		}

		//Error Log
		public string strErrLog
		{
			get
			{
				return m_strErrLog;
			}
		}

		public uint pResultStatus
		{
			get { return uiResultStatus; }
		}

		public QualenixSecurityErase(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info,
								ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;

			m_alCommandLIst = alCommandList;
		}

		public int SecurityErase(ref double m_Progress)
		{
			int iRet = 0;

			ushort usProgess = 0x0100;
			uint[] uiBuff = new uint[32];

			// Reset so that a result from an earlier call is not reported again.
			uiResultStatus = 0;

			for(int iCnt1 = 0; iCnt1 < uiBuff.Length; iCnt1++)
			{
				uiBuff[iCnt1] = 0x2020;
			}

			//Identify Command
			ATAIdentify cmdIdentify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
			iRet = cmdIdentify.IssueCommand(m_ptAtaIO);
			if(iRet == 0)
			{
				//Get Security Erase Time
				m_iSecurtyEraseTime = (int)cmdIdentify.uiBuffer[m_iPosSETime];
				// Converts to seconds and adds a 1.5 margin; for example, a word value of 10 gives
				// 10 * 120 * 1.5 = 1800 seconds.
				m_iSecurtyEraseTime = (int)(m_iSecurtyEraseTime * 120 * 1.5);

				//Is Supported
				if(m_iSecurtyEraseTime != 0)
				{


					//Security Erase Prepare
					SecurityErasePrepare cmdErasePrepare = new SecurityErasePrepare(m_diTest, ref m_alCommandLIst);
					iRet = cmdErasePrepare.IssueCommand(m_ptAtaIO);
					if(iRet == 0)
					{
						//Security Erase Unit
						SecurityEraseUnit cmdEraseUnit = new SecurityEraseUnit(m_diTest, ref m_alCommandLIst);
						cmdEraseUnit.SetDataBuffer(usProgess, uiBuff);
						cmdEraseUnit.IssueCommand(m_ptAtaIO);

						//Wait for Command Complete [Max Wait Time]
						int iTimeLimit = 0; //Time Count
						DateTime StartTime = DateTime.Now;

						while(iTimeLimit <= m_iSecurtyEraseTime)
						{
							//Get Status
							iRet = cmdEraseUnit.GetStatus(ref m_ptAtaIO);
							// A status of 2 means still busy; any other value ends the wait.
							if(iRet != 0x02)
								break;

							//Over Time
							if(iTimeLimit > m_iSecurtyEraseTime)
							{
								//Soft Reset
								SoftReset cmdSrst = new SoftReset(m_diTest);
								cmdSrst.IssueCommand(m_ptAtaIO);
								break;
							}

							Thread.Sleep(TimeSpan.FromSeconds(5));

							DateTime EndTime = DateTime.Now;

							TimeSpan span = EndTime.Subtract(StartTime);

							// Elapsed seconds are rebuilt from the parts of the span; for example,
							// 1h 2m 5s gives 5 + 120 + 3600 = 3725.
							iTimeLimit = span.Seconds;
							iTimeLimit += (span.Minutes* 60);
							iTimeLimit += (span.Hours* 60 * 60);

							// Fraction of the budget used; for example, 900 of 1800 seconds gives
							// 0.5.
							m_Progress = (double)((double)iTimeLimit /(double)m_iSecurtyEraseTime);
						}
						if(iRet == 2 || iRet == 1)
						{
							m_strErrLog += "SecurityEraseUnit Error\r\n";
							//Soft Reset
							SoftReset cmdSrst = new SoftReset(m_diTest);
							cmdSrst.IssueCommand(m_ptAtaIO);
						}

						//Result
						if(iTimeLimit >= m_iSecurtyEraseTime)
						{
							iRet = 0x02;
							uiResultStatus = 2;
						}
						else if(iRet == 1)
						{
							uiResultStatus = 1;
						}
						else
						{
							uiResultStatus = 4;
						}
					}
					else
					{
						m_strErrLog += "SecurityErasePrepare Error\r\n";
					}
				}
				else if(iRet == 2)
				{
					uiResultStatus = 5;
					m_strErrLog += "SecurityEraseTime BUSY  Time = 0 !\r\n";
				}
				else
				{
					uiResultStatus = 3;
					m_strErrLog += "SecurityEraseTime Error  Time = 0 !\r\n";
				}

			}
			else if(iRet == 2)
			{
				// Identify status 2 sets result 5 without a log entry.
				uiResultStatus = 5;
			}
			else
			{
				uiResultStatus = 3;	//Command Error
				m_strErrLog += "Identify Command Fail\r\n";
			}

			return iRet;
		}
	}
}
