/*
 * Drives SMART mode changes, self-tests and attribute reads for one ATA port and keeps the decoded
 * results. SMARTUnLock enters SPC mode, SMART enable and vendor mode as the drive needs, recording
 * in m_SPCMode and m_ChangeFlag what it changed. SMARTLock, called later on the same instance,
 * then undoes only those steps. Both add a value per failed step into uiResultStatus, which
 * GetSMARTModeChangeLog turns into text. SetSMARTstruct wraps unlock, a read into stSRAV or a
 * model-specific decoder in ObjPersistent, and lock. GetPowerOnHours and the DST properties read
 * those results, while SelfTest reuses uiResultStatus for its own codes.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.SMARTMODULE;
using NorteVex.SMARTPersistent;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// Summary description for SMARTTest.
	/// </summary>
	public class SMARTTest : ATATests
	{
		/// <summary>
		/// Codes SelfTest stores in uiResultStatus; the COM values cover the self-test command, the
		/// OTHERS values the attribute reads around it.
		/// </summary>
		public enum SelfTestStatus
		{
			SELFTEST_PASS = 0,
			SELFTEST_FAIL,
			SELFTEST_COM_FAIL,
			SELFTEST_COM_BUSY,
			OTHERS_COM_FAIL,
			OTHERS_COM_BUSY,
		};

		/// <summary>
		/// Holds either a sum of failed mode-change steps (1 vendor on, 2 vendor off, 4 enable, 8
		/// disable, 16 SPC on, 32 SPC off, 64 not supported) or a SelfTestStatus value, depending
		/// on which method ran. Lock and unlock only add to it.
		/// </summary>
		public uint				uiResultStatus;
		public byte[]			m_bRegData = new byte[8];
		public stSmartAttr		stSRAV = new stSmartAttr();
		public object 			ObjPersistent;
		protected DateTime		StartTime;
		protected DateTime		EndTime;
		/// <summary>
		/// Set when SMARTUnLock enabled SMART, so SMARTLock disables it again.
		/// </summary>
		public bool				m_ChangeFlag = false;
		/// <summary>
		/// Set when SMARTUnLock entered SPC mode, so SMARTLock leaves it again.
		/// </summary>
		public bool				m_SPCMode = false;
		/// <summary>
		/// When false, vendor mode is neither entered by SMARTUnLock nor left by SMARTLock.
		/// </summary>
		public bool				RunVndMode = true;

		public SMARTTest()
		{
		}

		public SMARTTest( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info )
		{
			m_diTest	= diTest;
			m_ptAtaIO	= ptAtaIO;
			m_Hddinfo	= Hdd_info;
		}

		public SMARTTest( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref  ArrayList alCommandList )
		{
			m_diTest	= diTest;
			m_ptAtaIO	= ptAtaIO;
			m_Hddinfo	= Hdd_info;
			m_alCommandLIst = alCommandList;
		}

		/// <summary>
		/// The DST properties read stSRAV, so they hold drive values only after a successful
		/// attribute read.
		/// </summary>
		public byte DSTStatusInAttr{get{return stSRAV.STStatus;}}

		public byte DSTChkPointInAttr{get{return stSRAV.STChkPoint;}}

		public ushort DSTShortTime{get{return stSRAV.ShortSTTime;}}

		public ushort DSTExtendedTime{get{return stSRAV.ExtSTTime;}}

		public byte DSTSupported{get{return stSRAV.btSelfTestSupport;}}

		/// <summary>
		/// Both times are set by SelfTest, only when its first attribute read succeeds.
		/// </summary>
		public DateTime TimeStart{get{return StartTime;}}

		public DateTime TimeEnd{get{return EndTime;}}

		/// <summary>
		/// Reads SMART attributes and decodes them into stSRAV; on a nonzero command result stSRAV
		/// keeps its previous contents.
		/// </summary>
		public int SetAttributeStruct()
		{
			int rslt = 0;
			
			
			ATASMART cATAATR = new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );
			rslt = cATAATR.SMARTReadAttributeIssue();

			if( rslt == 0 )
			{
				SMART cSMART = new SMART(m_Hddinfo);
				stSRAV = new stSmartAttr();
				stSRAV.Reset();
				for( int i = 0; i < stSRAV.AV.Length; i++ )
				{
					stSRAV.AV[i].Reset();
				}

				stSRAV = cSMART.SMARTReadAttrVal( cATAATR.uiBuffer,false );
			}

			return rslt;
		}

		/// <summary>
		/// Undoes SMARTUnLock. It leaves vendor mode for ProductType 2 when RunVndMode is set,
		/// disables SMART if m_ChangeFlag is set and leaves SPC mode if m_SPCMode is set. Each step
		/// runs even after an earlier failure; a failure issues a soft reset and adds its value, so
		/// disable and SPC-off failures add 8 + 32 = 40. Returns 0 only if no attempted step
		/// failed.
		/// </summary>
		public int SMARTLock( ref string txtLog )
		{
			int rslt = 0;
			
			bool SMARTEnableFlag	= true;
			bool SMARTVndrModeFlag	= true;
			bool SMARTSPCModeFlag	= true;


			ATASMART cATASMART = new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );
			SoftReset SoftReset = new SoftReset( m_diTest );

			if (m_Hddinfo.ProductType == 2 && RunVndMode == true)
			{
				rslt = cATASMART.SMARTVendorModeIssue( false );
				if( rslt != 0 )
				{
					SoftReset.IssueCommand(m_ptAtaIO);
					SMARTVndrModeFlag = false;
					uiResultStatus	+= 2;
				}
			}

			if( m_ChangeFlag == true )
			{
				rslt = cATASMART.SMARTDisableIssue();
				if( rslt != 0 )
				{
					SoftReset.IssueCommand(m_ptAtaIO);
					SMARTEnableFlag = false;
					uiResultStatus	+= 8;
				}
			}

			if( m_SPCMode == true )
			{
				SPC_ModeChange cSPC_MODE = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
				rslt = cSPC_MODE.IssueCommand(0);

				if( rslt != 0 )
				{
					SoftReset.IssueCommand(m_ptAtaIO);
					SMARTSPCModeFlag = false;
					uiResultStatus	+= 32;
				}
			}

			if( (SMARTEnableFlag == true) && (SMARTVndrModeFlag == true) && (SMARTSPCModeFlag == true) )
				rslt = 0;
			else
				rslt = 1;

			return rslt;
		}

		/// <summary>
		/// Clears RunVndMode first, so this unlock and any later SMARTLock on the instance skip
		/// vendor mode.
		/// </summary>
		public int SMARTUnLockforRtnSts( ref string txtLog )
		{
			int rslt = 0;
			
			RunVndMode = false;
		
			rslt = SMARTUnLock( ref txtLog );

			return rslt;
		}

		/// <summary>
		/// Returns 0 when the preparation steps succeed. For ProductType 2 with ModelType 12 or 20,
		/// SPC mode is entered first. Otherwise a SMARTSupport of 1 returns 1 at once with 64 added
		/// and no command sent.
		/// </summary>
		public int SMARTUnLock( ref string txtLog )
		{
			int rslt = 0;

			SoftReset SoftReset = new SoftReset( m_diTest );


			if( m_Hddinfo.ProductType == 2)
			{
				if((m_Hddinfo.ModelType == 12) || (m_Hddinfo.ModelType == 20))
				{
					SPC_ModeChange cSPC_MODE = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
					rslt = cSPC_MODE.IssueCommand(1);
					if( rslt == 0 )
						m_SPCMode = true;
					else
					{
						// A failed SPC entry adds 16 and leaves rslt nonzero, so no later step
						// runs.
						SoftReset.IssueCommand(m_ptAtaIO);
						uiResultStatus	+= 16;
					}
				}
				else
				{
					if( m_Hddinfo.SMARTSupport == 1 )
					{
						uiResultStatus	+= 64;
						return 1;
					}
				}
			}
			else
			{
				if( m_Hddinfo.SMARTSupport == 1 )
				{
					uiResultStatus	+= 64;
					return 1;
				}
			}

			if( rslt == 0 )
			{
				ATASMART cATASMART = new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );

				// SMART is enabled only when SMARTMode is 1; mode byte 0xEE is passed for
				// ProductType 2 ModelType 5, 0 otherwise.
				if( m_Hddinfo.SMARTMode == 1 )
				{
					byte mode = 0;

					if( m_Hddinfo.ProductType == 2 )
					{
						if( m_Hddinfo.ModelType == 5 )
						{
							mode = 0xEE;
						}
					}

					rslt = cATASMART.SMARTEnableIssue(mode);
					if( rslt == 0 )
						m_ChangeFlag = true;
					else
					{
						SoftReset.IssueCommand(m_ptAtaIO);
						uiResultStatus	+= 4;
					}
				}

				// Vendor mode is tried only for ProductType 2 with SecurityLevel at least 5 and
				// RunVndMode set; when it is skipped, rslt stays 0.
				if( rslt == 0 )
				{
					if( m_Hddinfo.ProductType == 2 )
					{
						if( (SecurityLevel >= 5) && (RunVndMode == true) )
							rslt = cATASMART.SMARTVendorModeIssue( true );

						// A vendor-mode failure adds 1 and rolls back whatever the flags record as
						// done above, without checking the rollback results.
						if( rslt != 0 )
						{
							SoftReset.IssueCommand(m_ptAtaIO);
							uiResultStatus++;
							if( m_ChangeFlag == true )
								cATASMART.SMARTDisableIssue();

							if( m_SPCMode == true )
							{
								SPC_ModeChange cSPC_MODE = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
								cSPC_MODE.IssueCommand(0);
							}
						}
					}
				}
				else
				{
					// An enable failure (value 4) rolls back in the same way, guided by the flags.
					if( m_ChangeFlag == true )
						cATASMART.SMARTDisableIssue();

					if( m_SPCMode )
					{
						SPC_ModeChange cSPC_MODE = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
						cSPC_MODE.IssueCommand(0);
					}
				}
			}

			return rslt;

		}

		/// <summary>
		/// Names a single failed step from the lock/unlock sum; a combined value such as 40 (8 +
		/// 32), or 64, falls to the generic text.
		/// </summary>
		public StringBuilder GetSMARTModeChangeLog( uint sts )
		{
			StringBuilder sb = new StringBuilder();

			switch( sts )
			{
				case 4:	//SMART EABLED FAIL
					sb.Append("      SMART Enable Fail.\r\n");
					break;
				case 8:	//SMART DISABLE FAIL
					sb.Append("      SMART Disable Fail.\r\n");
					break;
				case 16:	//SPC MODE CHANGE FAIL
					sb.Append("      Special Mode Change Fail.\r\n");
					break;
				case 1:	//VENDOR MODE CHANGE FAIL
					sb.Append("      Vendor Mode Change Fail.\r\n");
					break;
				case 2:
				case 32: //NORMAL MODE CHANGE FAIL
					sb.Append("      Nomal Mode Change Fail.\r\n");
					break;
				default:	//COMMAND FAIL
					sb.Append("      ModeChange Command Fail.\r\n");
					break;
			}

			return sb;
		}


		/// <summary>
		/// Reads attributes for the drive's self-test time estimates and starts the self-test given
		/// by btTestMode. It then polls every 2 seconds until the status is no longer 2 or the time
		/// limit passes. Returns the last poll status, or the attribute-read result if that read
		/// failed first.
		/// </summary>
		public int SelfTest( byte btTestMode, ref string txtLog, ref double Progress )
		{
			int		rslt = 0;
			int		TimeOutLimit;
			int		TimeOutCount = 0;
			int		iSelfTestStatus = 0;

			SoftReset		SoftReset		= new SoftReset( m_diTest );
			ATASMART		cATASMART		= new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );

			rslt = cATASMART.SMARTReadAttributeIssue();
			
			if( rslt == 0 )
			{
				StartTime = DateTime.Now;

				SMART cSMART = new SMART(m_Hddinfo);
				stSRAV	= cSMART.SMARTReadAttrVal( cATASMART.uiBuffer,false );

				if( (btTestMode == 0x1) || (btTestMode == 0x81) )
				{
					// Short modes 0x01 and 0x81 allow three times the estimate, others 1.5 times.
					// The estimate is multiplied by 60 to compare with elapsed seconds, so
					// ShortSTTime 2 gives 360 s and ExtSTTime 60 gives 5400 s.
					TimeOutLimit = (int)(stSRAV.ShortSTTime * 60 * 3);
					cATASMART.SMARTExecuteOffLineIssue( btTestMode );
				}
				else
				{
					TimeOutLimit = (int)(stSRAV.ExtSTTime * 60 * 1.5);
					cATASMART.SMARTExecuteOffLineIssue( btTestMode );
				}

				DateTime		dtTime, dtWork;
				TimeSpan		tsWork;

				dtTime = DateTime.Now;

				for( TimeOutCount = 0; TimeOutCount <= TimeOutLimit; )
				{

					// Elapsed seconds over the limit, rising from 0 toward 1.
					Progress = (double)((double)TimeOutCount / (double)TimeOutLimit);
					iSelfTestStatus = cATASMART.GetStatus( ref m_ptAtaIO );
				
					// Status 2 means the command is still busy; any other value ends polling.
					if( iSelfTestStatus != 2 )
					{
						break;
					}

					if( TimeOutCount > TimeOutLimit )
					{
						SoftReset.IssueCommand(m_ptAtaIO);
						break;
					}
					else
					{
						Thread.Sleep( TimeSpan.FromSeconds( 2 ) );

						dtWork = DateTime.Now;

						// Elapsed seconds are rebuilt from the span's hours, minutes and seconds.
						tsWork = dtWork.Subtract( dtTime );

						TimeOutCount = tsWork.Seconds;
						TimeOutCount += (tsWork.Minutes * 60);
						TimeOutCount += (tsWork.Hours * 60 * 60);

						Console.WriteLine( "Time:" + TimeOutCount.ToString() );

					}

				}

				byte[] bTask = new byte[8];
				cATASMART.ReadTaskFile( m_ptAtaIO, ref bTask );
				m_bRegData = bTask;

				rslt = iSelfTestStatus;

				// Status 0 is a pass, and 2 means still busy at the limit, with a soft reset.
				// Status 1 is a drive self-test failure unless registers 5 and 4 read C2 and 4F,
				// in which case it counts as a command failure. Any other value is a command
				// failure with a soft reset.
				if( iSelfTestStatus == 0 )
				{
					uiResultStatus	= (uint)SelfTestStatus.SELFTEST_PASS;
				}
				else if( iSelfTestStatus == 2 )
				{
					uiResultStatus	= (uint)SelfTestStatus.SELFTEST_COM_BUSY;
					SoftReset.IssueCommand(m_ptAtaIO);
				}
				else if( iSelfTestStatus == 1 )
				{
					if( (bTask[5] == 0xC2) && (bTask[4] == 0x4F) )
					{
						uiResultStatus	= (uint)SelfTestStatus.SELFTEST_COM_FAIL;
					}
					else
					{
						uiResultStatus	= (uint)SelfTestStatus.SELFTEST_FAIL;	//Drive Error	
					}
				}
				else
				{
					uiResultStatus	= (uint)SelfTestStatus.SELFTEST_COM_FAIL;
					SoftReset.IssueCommand(m_ptAtaIO); 
				}

				EndTime = DateTime.Now;

				// Only a drive failure re-reads attributes to log the self-test checkpoint and
				// execution status into txtLog; if that read fails, the status becomes an OTHERS
				// code and that read's result is returned.
				if( uiResultStatus == (uint)SelfTestStatus.SELFTEST_FAIL )
				{
					int iCmdRslt = cATASMART.SMARTReadAttributeIssue();

					if( iCmdRslt == 0 )
					{
						stSRAV	= cSMART.SMARTReadAttrVal( cATASMART.uiBuffer,false );
						if( iCmdRslt == 0 )
						{
							txtLog	+= "      CHKPoint = " + stSRAV.STChkPoint.ToString("X2") + "(" + cSMART.GetSelfTestCheckPoint( stSRAV.STChkPoint ) + ")\r\n";
							txtLog	+= "      ExecStat = " + stSRAV.STStatus.ToString("X2") + "(" + cSMART.GetSelfTestExecStat( stSRAV.STStatus,btTestMode ) + ")\r\n";
							if((stSRAV.STChkPoint != 0)||(stSRAV.STStatus != 0))
								rslt = 1;
						}
					}
					else
					{
						if( iCmdRslt == 2 )
						{
							uiResultStatus	= (uint)SelfTestStatus.OTHERS_COM_BUSY;
						}
						else
						{
							uiResultStatus	= (uint)SelfTestStatus.OTHERS_COM_FAIL;
						}
						rslt = iCmdRslt;
					}
				}
			}
			else
			{
				if( rslt == 2 )
				{
					uiResultStatus	= (uint)SelfTestStatus.OTHERS_COM_BUSY;
				}
				else
				{
					uiResultStatus	= (uint)SelfTestStatus.OTHERS_COM_FAIL;
				}
			}

			return rslt;

		}

		/// <summary>
		/// Unlocks, loads SMART data for the product type, then locks again; the lock result does
		/// not change the return value. ProductType 1 decodes attributes into stSRAV, ProductType 2
		/// fills ObjPersistent, and any other type returns 5. A nonzero result, including a failed
		/// unlock, ends with a soft reset.
		/// </summary>
		public int SetSMARTstruct()
		{
			int rslt = 0;

			string txtLog	= "";

			//--------------------------------
			// SMART UNLOCK
			//--------------------------------
			rslt = SMARTUnLock( ref txtLog );

			//--------------------------------
			// SMART READ ATTRIBUTE & THRESHOLD
			//--------------------------------

			if( rslt == 0 )
			{
				if( m_Hddinfo.ProductType == 1 )
				{
					ATASMART cATASMART = new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );

					rslt = cATASMART.SMARTReadAttributeIssue();

					if( rslt == 0 )
					{
						SMART cSMART = new SMART(m_Hddinfo);
						stSRAV = new stSmartAttr();
						stSRAV.Reset();
						for( int i = 0; i < stSRAV.AV.Length; i++ )
						{
							stSRAV.AV[i].Reset();
						}

						stSRAV = cSMART.SMARTReadAttrVal( cATASMART.uiBuffer,false );
					}
				}
				else
				{
					if( m_Hddinfo.ProductType == 2 )
					{
						// RWType selects the raw data set: 2 by default, 4 or 8 when
						// FirmwareGeneration is 1, otherwise 1 for categories 16 and 8 or for
						// category 32 with the listed model types.
						byte RWType = 2;
						//Jupiter-K2
						if( m_Hddinfo.FirmwareGeneration == 1 )
						{
							if( (m_Hddinfo.ModelType == 44) || (m_Hddinfo.ModelType == 43) )
							{
								RWType = 4;
							}
							else
							{
								// WorkAround for Jupiter-K1(10GB)
								// 10GBか判別する方法が特になさそうなので、
								// モデルタイプにてハードコード化
								RWType = 8;
							}
						}
						// WorkAround for SamplILI誤動作対策
						else if( (m_Hddinfo.Category == 16) ||
								 (m_Hddinfo.Category == 8) ||
								 ((m_Hddinfo.Category == 32)&&
								  ((m_Hddinfo.ModelType == 30) ||
								   (m_Hddinfo.ModelType == 7) ||
								   (m_Hddinfo.ModelType == 14) ||
								   (m_Hddinfo.ModelType == 17) ||
								   (m_Hddinfo.ModelType == 8) ||
								   (m_Hddinfo.ModelType == 25) ||
								   (m_Hddinfo.ModelType == 9) ||
								   (m_Hddinfo.ModelType == 13) ||
								   (m_Hddinfo.ModelType == 15) ||
								   (m_Hddinfo.ModelType == 16) ||
								   (m_Hddinfo.ModelType == 27)))
								  )
						{
							RWType = 1;
						}


						uint[] uiBuffer	= new uint[512];
						ATASMART cATASMART		= new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );
						rslt = cATASMART.SMARTReadRawDataSet( RWType );
						// If the raw read fails, the data come from SPC reserve area 15 instead;
						// that call's result replaces rslt and its read status is copied to
						// usRdRsvAreaStatus.
						if( rslt != 0 )
						{
							CReservedArea cResvArea = new CReservedArea( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
							cResvArea.SecurityLevel = SecurityLevel;
							rslt = cResvArea.GetSPCReserveAreaData( 15, ref uiBuffer );
							usRdRsvAreaStatus = cResvArea.usRdRsvAreaStatus;
						}
						else
							uiBuffer = cATASMART.uiBuffer;

						// ModelType picks the decoder that parses the buffer into ObjPersistent;
						// an unlisted ModelType leaves ObjPersistent as it was, so it may stay
						// null. Every decoder must be a PersistentDecode for the cast in
						// GetPowerOnHours.
						switch( m_Hddinfo.ModelType )
						{
							case 1:
								ObjPersistent = new CascadeVSMART();
								((CascadeVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 2:
							case 3:
							case 4:
							case 10:
							case 11:
							case 12:
							case 19:
							case 20:
							case 21:
							case 22:
							case 24:
							case 26:
							case 29:
							case 31:
							case 32:
							case 34:
							case 35:
							case 37:
							case 39:
							case 40:
							case 41:
							case 42:
							case 45:
								ObjPersistent = new MoragaVSMART(m_Hddinfo);
								((MoragaVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 9:
							case 13:
							case 15:
							case 16:
								ObjPersistent = new Vancouver3VSMART();
								((Vancouver3VSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 7:
							case 14:
							case 17:
								ObjPersistent = new KurofuneVSMART();
								((KurofuneVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 8:
								ObjPersistent = new PathFinderVSMART();
								((PathFinderVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 25:
								ObjPersistent = new PathFinder2VSMART( m_diTest, m_Hddinfo );
								((PathFinder2VSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 27:
								ObjPersistent = new Vancouver5VSMART( m_Hddinfo );
								((Vancouver5VSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 30:
								ObjPersistent = new GeminiKVSMART( m_Hddinfo );
								((GeminiKVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 33:
							case 38:
								ObjPersistent = new GeminiVSMART( m_Hddinfo );
								((GeminiVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 36:
								ObjPersistent = new SaturnVSMART( m_Hddinfo );
								((SaturnVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 43:
							case 44:
								ObjPersistent = new JupiterKVSMART( m_Hddinfo, Form1.pSecurityLevel );
								((JupiterKVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 46:
							case 47:
							case 48:
							case 49:
							case 50:
							case 51:
							case 52:
							case 53:
							case 54:
								ObjPersistent = new JuguarVSMART( m_Hddinfo, Form1.pSecurityLevel );
								((JuguarVSMART)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 23:
								ObjPersistent = new MicroDriveDecode( m_Hddinfo );
								((MicroDriveDecode)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							case 28:
								ObjPersistent = new HummingBirdDecode( m_Hddinfo );
								((HummingBirdDecode)ObjPersistent).SMARTReadRawDataSet( uiBuffer );
								break;
							default: break;
						}
					}
					else
						rslt = 5;
				}

				//--------------------------------
				// SMART INABLE & VENDOR MODE OFF
				//--------------------------------
				SMARTLock( ref txtLog );
			}

			if( rslt != 0 )
			{
				SoftReset SoftReset	= new SoftReset( m_diTest );
				SoftReset.IssueCommand(m_ptAtaIO);
			}

			return rslt;
		}

		/// <returns>HiValue,LoValue</returns>
		public UInt64[] GetPowerOnHours()
		{
			// For ProductType 1 with a non-empty table, the first four raw bytes of attribute slot
			// 7 form a little-endian count. Element 0 is count / 60, and element 1 is the
			// remainder times 600, plus bytes 4 and 5 over 10 for ModelType 15. A count of 125
			// with 250 in bytes 4 and 5 gives {2, 3025}. ProductType 2 asks the ObjPersistent
			// decoder; otherwise, or without a decoder, both elements are 0.
			UInt64[] pHour_Min = new UInt64[2];

			if( m_Hddinfo.ProductType == 1 )
			{
				if( stSRAV.AV.Length > 0 )
				{
                    UInt64 HourfromSec = 0;
                    UInt64 SecMSfromISec = 0;
					UInt64 SecMS_tmp = 0;

					for( int i = 0; i < 4; i++ )
						HourfromSec += (UInt64)stSRAV.AV[7].RawAtb[i] << (i * 8);

					//KuromatuF5
					if( m_Hddinfo.ModelType == 15 )
					{
						for(int i = 0; i < 2; i++)
							SecMS_tmp += (UInt64)stSRAV.AV[7].RawAtb[i + 4] << (i * 8);
					}
					pHour_Min[0] = (HourfromSec / 60);
					SecMSfromISec = (HourfromSec % 60) * 60;
					pHour_Min[1] = SecMSfromISec * 10;
					pHour_Min[1] += SecMS_tmp / 10;
				}
			}
			else if( m_Hddinfo.ProductType == 2 )
			{
				if( ObjPersistent != null )
				{
					pHour_Min = ((PersistentDecode)ObjPersistent).GetPowerOnHours();
				}
				else
				{
					pHour_Min[0] = 0;
					pHour_Min[1] = 0;
				}
			}
			else
			{
				pHour_Min[0] = 0;
				pHour_Min[1] = 0;
			}

			return pHour_Min;
		}
	}
}
