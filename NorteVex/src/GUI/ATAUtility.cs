/*
 * Runs ATA diagnostics on one connected drive for the GUI. Each public override builds command or
 * test objects from the shared DirectIO handle, port description and drive info, issues them in
 * order, and turns the results into text, a StringBuilder, a return code or a modal dialog. The
 * constructor sets the drive info and promotes some model types to 48-bit addressing. Later
 * methods update parts of it, such as the zone data and a task-file snapshot, so commands built
 * afterwards see those values. Many vendor operations are wrapped in mode switches that are undone
 * afterwards: an SPC mode is set back to 0, and native mode is turned off before engineering mode.
 * Sector data arrives as one 16-bit word per uint and is split into bytes high byte first for
 * editing, then joined back the same way before writing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using NorteVex.Common;
using NorteVex.SMARTMODULE;
using NorteVex.ATATestSequence;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;
using NorteVex.ATAQualenixTestSequence;
using NorteVexDirectIO;
using NorteVex.DumpForms;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.GUI
{
	public sealed partial class ATAUtility:HDDUtility
	{
        private NorteVexDirectIO.DirectIO m_diScan = null;						   //Direct IO Object
		private PortInfo m_ptAtaIO;													//Task File 
		/// <summary>
		/// The drive description handed to every command object built here. The constructor
		/// replaces this default with the caller's value, and later calls write into it:
		/// GetDefectMapLog and ShowBitFlip store zone data in ziData, and SpinUp stores a task-file
		/// snapshot in btTskFileVal, so commands built after those calls see the new values.
		/// </summary>
		private HDDInfoStruct m_Hddinfo = new NorteVex.Common.HDDInfoStruct();
		private ArrayList m_alCommandList = new ArrayList();
        /// <summary>
        /// Holds the dump window created by the latest GetIdentify call; each call replaces it with
        /// a new form, so only the most recent one stays referenced here.
        /// </summary>
        private DumpForm m_frmDump;
        /// <summary>
        /// Starts as an empty array, so GetReadBuffer does not return null before a read.
        /// GetRsrvData and SetRsrvData replace it with a whole sector split into bytes, high byte
        /// of each word first, and SetRsrvData also patches it in place before writing it back.
        /// </summary>
        private byte[] m_ReadBuffer = new byte[0];
        /// <summary>
        /// Starts as an empty array; SetWriteBuffer replaces it with whatever array the caller
        /// passes.
        /// </summary>
        private byte[] m_WriteBuffer = new byte[0];

        /// <summary>
        /// Returns the field itself, not a copy, so a caller that edits the array edits the stored
        /// sector bytes until the next GetRsrvData or SetRsrvData call replaces the array.
        /// </summary>
        public override byte[] GetReadBuffer()
        {
            return m_ReadBuffer;
        }

        /// <summary>
        /// Stores the caller's array reference without copying it, so any later change the caller
        /// makes to that array is seen through this field.
        /// </summary>
        public void SetWriteBuffer(byte[] wBuffer)
        {
            m_WriteBuffer = wBuffer;
        }

		/// <summary>
		/// Only stores its arguments and adjusts the 48-bit flag; nothing is sent to the drive
		/// until one of the methods below is called.
		/// </summary>
		public ATAUtility(NorteVexDirectIO.DirectIO diScan, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			this.m_diScan = diScan;
			this.m_ptAtaIO = ptAtaIO;
			this. m_Hddinfo = Hdd_info;
            // This runs after the copy is stored, so the promoted flag is what every command built
            // by this class receives.
            SetVU48BitFlag(ref m_Hddinfo);
		}

        private void SetVU48BitFlag(ref HDDInfoStruct Hddinfo)
        {
            // Promotes the listed model types to 48-bit addressing. It never clears the flag, and
            // 20 and 23 to 25 are left as reported.
            if (Hddinfo.Over48BitLBAFlag == false)
            {
                // The switch has no default case, so a model type that is not listed, for example
                // 1 or 30, keeps the flag the drive info already carried; a flag that is already
                // true skips the switch entirely.
                switch (Hddinfo.ModelType)
                {
                    case 2:
                    case 3:
                    case 4:
                    case 10:
                    case 11:
                    case 18:
                    case 19:
                    case 21:
                    case 22:
                    case 26:
                        Hddinfo.Over48BitLBAFlag = true;
                        break;
                    case 20:
                    case 23:
                    case 24:
                    case 25:
                        break;
                }
            }
        }



		/******************************************/
		//						API						  //
		/******************************************/
		#region GetHeadAmpLog
		/// <summary>
		/// Get Head Amp
		/// </summary>
		/// <returns> strLog</returns>
		public override string GetHeadAmpLog()
		{
			// Any return code other than 0, 20, 1 or 5 leaves this empty, so the caller receives
			// an empty string and no error text.
			string strLog = "";
            int i;
			int iRet;

			// A new CHeadAmp is built on every call from the current drive info. Its status is
			// copied into m_status straight after the read, so the status the caller sees belongs
			// to this command.
			CHeadAmp clsHeadAmp = new CHeadAmp(m_diScan, m_ptAtaIO, m_Hddinfo);
			iRet = clsHeadAmp.GetHeadAmp();
			this.m_status = clsHeadAmp.m_Status;

			// A return of 20 is treated as success for display, along with 0.
			if(iRet == 0 || iRet == 20)
			{
				strLog = "[Head Amp]\r\n";
				strLog += "      MFG Gain  (%)\r\n";
				// The loop count comes from m_iHdAmp, so m_iHdAmpIni and m_dHdAmpPer must hold at
				// least as many entries; one row is printed per head index.
				for(i = 0; i < clsHeadAmp.m_iHdAmp.Length; i++)
				{
					//Body
					strLog += "HD:" + i.ToString() +"  ";
					// The width specifiers right-align each value. For head 0 with 45, 50 and
					// 90.0, the row is "HD:0   45   50  90.0".
					strLog += String.Format("{0,3:##0}",clsHeadAmp.m_iHdAmpIni[i])+"  ";
					strLog += String.Format("{0,3:##0}",clsHeadAmp.m_iHdAmp[i])+" ";
					strLog += String.Format("{0,5:##0.0}",clsHeadAmp.m_dHdAmpPer[i])+"\r\n";
				}
			}
			else if(iRet == 1)
			{
				strLog = "Head Amp Command Fail.\r\n";
			}
			else if(iRet == 5)
			{
				strLog = "Not Supported with this drive.\r\n";
			}
			
			return strLog;
		}
		#endregion

		#region GetZoneInfo
		/// <summary>
		/// Get Zoning Information
		/// </summary>
		/// <returns></returns>
		public override string GetZoneInfo()
		{
			int i;
			int iRet = 1;
			string strLog = "";
			ZoneInfo stZone = new ZoneInfo();
			stZone = new ZoneInfo();
			CZoneInformation clsZoneInformation = new CZoneInformation(m_diScan, m_ptAtaIO, m_Hddinfo);
			// The zone structure is filled through the ref argument, and m_status is copied from
			// the zone reader right after, before any formatting.
			iRet = clsZoneInformation.GetZoneInformation(ref stZone);
			this.m_status = clsZoneInformation.m_Status;
			
			if(iRet == 0)
			{
				strLog = "[Zone Information]\r\n";
				strLog += "Number of Physical Heads : ";
				strLog += stZone.uiNumPhyHd + "\r\n";
				strLog += "Number of Zones          : ";
				strLog += stZone.uiNumZone + "\r\n";
				// The skew line is printed only when ProductType equals 1; other product types
				// show only the head and zone counts.
				if (m_Hddinfo.ProductType == 1)
				{
					strLog += "Skew (Deg)               : ";
					strLog += stZone.uiSkewDeg + "\r\n";
				}
				
				strLog += "\r\n";
				strLog += "    BegCyl NumCyl NumSct\r\n";
				// One row is printed per zone, with uiBegPhyCyl setting the count; uiNumPhyCyl and
				// uiNumPhySct are read at the same index. A beginning cylinder of 1234 prints as
				// six spaces and 1234, filling ten columns.
				for(i = 0; i < stZone.uiBegPhyCyl.Length; i++)
				{
					strLog += String.Format("{0,10:#########0}",stZone.uiBegPhyCyl[i]);
					strLog += " " + String.Format("{0,6:#####0}",stZone.uiNumPhyCyl[i]);
					strLog += " " + String.Format("{0,6:#####0}",stZone.uiNumPhySct[i]);
					strLog += "\r\n";
				}
			}
			else if(iRet == 1)
			{
				strLog ="Zone Information Fail.\r\n";
			}
			else if(iRet == 5)
			{
				strLog = "Not Supported with this drive.\r\n";
			}
			
			
			return strLog;
		}
		#endregion

		#region SmartReadAttribute
		public override string SmartReadAttribute()
		{

			string str = "";
			double dProgress = 0;
			TestConditionStruct st = new TestConditionStruct();
			// m_Hddinfo is passed by ref, so the SMART reader can write back into this object's
			// drive info. The threshold read runs only after a successful attribute read, and its
			// result is not checked before the standard log is built; a failed attribute read
			// returns an empty string.
			SMARTRDATTRI clsSMART = new SMARTRDATTRI(m_diScan, m_ptAtaIO, ref m_Hddinfo);
			clsSMART.SetParameters(st);
			if(clsSMART.ReadAttributeValue(ref dProgress) == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				clsSMART.ReadThresholsValue();
				str += clsSMART.GetSMARTStandardLog();
			}
			
			return str;
		}
		#endregion

		#region SmartReadThreshols
		public override string SmartReadThreshols()
		{
			string str = "";
			double dProgress = 0;
			TestConditionStruct st = new TestConditionStruct();
			SMARTRDATTRI clsSMART = new SMARTRDATTRI(m_diScan, m_ptAtaIO, ref m_Hddinfo);
			clsSMART.SetParameters(st);
			// Here the attribute read always runs and its result is ignored. Whether any text is
			// returned depends only on the threshold read, which is the reverse of
			// SmartReadAttribute.
			clsSMART.ReadAttributeValue(ref dProgress);
			if(clsSMART.ReadThresholsValue() == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				str += clsSMART.GetSMARTStandardLog();
			}

			return str;
		}
		#endregion

		#region SmartReadRawDataSet
		/// <summary>
		/// Only the AXP product type reads the persistent raw data, and the security level is
		/// copied onto the reader before SetParameters. Any other product type gets "Invalid
		/// Command." without any drive access.
		/// </summary>
		public override string SmartReadRawDataSet()
		{
			string str = "";
			if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				TestConditionStruct st = new TestConditionStruct();
				SMARTRDATTRI clsSMART = new SMARTRDATTRI(m_diScan, m_ptAtaIO, ref m_Hddinfo);
				clsSMART.SecurityLevel = this.SecurityLevel;
				clsSMART.SetParameters(st);

				if(clsSMART.ReadRawDataSet() == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					str += clsSMART.GetSMARTTorbetixLog();
				}
				else
				{
					str += "Can not get Persistent Raw Data\r\n";
				}
			}
            else
            {
                str += "Invalid Command.\r\n";
            }
			
			return str;
		}
		#endregion

		#region Smart Test
        public override string SmartExtenedTestCMD()
		{
			string str = "";
			int iRet = 0;
			int iSMARTLock = 0;
			// Mode 0x01 selects the short self-test. The test runs only when the unlock succeeds,
			// and it is locked again afterwards whatever the test returns.
			byte btTestMode = 0x01;                  // default is Short Self Test One Segment
			
			//Issue Soft Reset
			SoftReset clsSoftReset = new SoftReset(m_diScan);
			// The soft reset is issued before the SMART test object is built, and its result is
			// not checked; the unlock runs whether or not the reset succeeded.
			clsSoftReset.IssueCommand(m_ptAtaIO);
			

			SMARTTest clsSMART = new SMARTTest(m_diScan, m_ptAtaIO, m_Hddinfo);
			clsSMART.SecurityLevel = this.SecurityLevel;
			
			//
			// Unlock
			//
			iRet = clsSMART.SMARTUnLock(ref str);
			// str is passed by ref through unlock, self-test and lock, so each step appends its
			// own messages to the same text before the result-code checks below add theirs.
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				//
				// Self Test
				//
				iSMARTLock = clsSMART.SelfTest(btTestMode, ref str, ref this.ProgressDmy);
				
				//
				// Lock
				//
				iRet = clsSMART.SMARTLock(ref str);
			}
			// Only the self-test result is reported here; a failed unlock leaves it at 0 and adds
			// no message.
			if(iSMARTLock != 0)
			{
				// A code of 1 starts its message on a new line while 5 does not; any other nonzero
				// self-test code adds no text.
				if(iSMARTLock == 1)
					str += "\r\nSMART SelfTest Command Fail.";
				else if(iSMARTLock == 5)
					str += "Not Supported with this drive.";
			}
			
			return str;
		}
		#endregion

		#region SmartReadLogSector
		public override string SmartReadLogSector()
		{
			string str = "";
			TestConditionStruct st = new TestConditionStruct();
			SMARTRDLOGSEC clsSMART = new SMARTRDLOGSEC(m_diScan, m_ptAtaIO, m_Hddinfo);
			clsSMART.SecurityLevel = this.SecurityLevel;
			clsSMART.SetParameters(st);
			// ReadLogSector appends to str and updates ProgressDmy through ref. The self-test log
			// is appended afterwards whether or not that read succeeded.
			clsSMART.ReadLogSector(ref str, ref this.ProgressDmy);
			str += clsSMART.GetSelfTestLog().ToString();

			return str;
		}
		#endregion SmartReadLogSector

		#region SmartReadLogSectorLatest
		public override string SmartReadLogSectorLatest()
		{
			string str = "";
			TestConditionStruct st = new TestConditionStruct();
			SMARTRDLOGSEC clsSMARTRdLogSec = new SMARTRDLOGSEC(m_diScan, m_ptAtaIO, m_Hddinfo);
			clsSMARTRdLogSec.SetParameters(st);

			SMARTTest clsSMART = new SMARTTest(m_diScan, m_ptAtaIO, m_Hddinfo);
			clsSMART.SecurityLevel = this.SecurityLevel;
			// The log sector is read only between a successful unlock and the lock that follows.
			// When the unlock fails no read is issued, yet the summary below is still built from
			// the reader's stSRLS and stSLH.
			if(clsSMART.SMARTUnLock(ref str) == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				clsSMARTRdLogSec.ReadLogSector(ref str, ref this.ProgressDmy);
				clsSMART.SMARTLock(ref str);
			}

			// A separate SMART helper formats the latest entry from the reader's stSRLS and stSLH
			// fields and appends it after any unlock, read or lock messages.
			SMART clsSmartFunctopn = new SMART(m_Hddinfo);
			clsSmartFunctopn.SecurityLevel = this.SecurityLevel;
			str += clsSmartFunctopn.SMARTSelfTestLogLatestOut(clsSMARTRdLogSec.stSRLS , clsSMARTRdLogSec.stSLH);

			return str;
		}
		#endregion SmartReadLogSactor


        /// <summary>
        /// Passes the caller's test mode straight to the off-line immediate command and returns
        /// that command's code unchanged. Unlike SmartExtenedTestCMD, there is no soft reset,
        /// unlock or lock around it.
        /// </summary>
        public override int DriveSelfTest(byte btTestMode)
        {
            int iRet = -1;
            ATASMART clsSmart = new ATASMART(m_diScan, m_ptAtaIO);
            //Smart Off-line Immediate test
            iRet = clsSmart.SMARTExecuteOffLineIssue(btTestMode);
            return iRet;   
        }



		#region SmartReturnStatus
		public override string SmartReturnStatus()
		{
			string str = "";
			int iRet = 0;
			SMARTRTNSTS clsSMART = new SMARTRTNSTS(m_diScan, m_ptAtaIO, m_Hddinfo);
			// The reader's own bRegData field is passed by ref, so the register data stays on the
			// reader for GetSMARTStatusLog. Codes other than success, failure and busy return an
			// empty string.
			iRet = clsSMART.ReadReturnStatus(ref clsSMART.bRegData);
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				str = clsSMART.GetSMARTStatusLog().ToString();
			}
			else if(iRet == (int)TestErrorType.ConstValue.TEST_FAILURE)
			{
				str="\r\nSMART Return Status Command Fail.";
			}
			else if(iRet == (int)TestErrorType.ConstValue.TEST_BUSY)
			{
				str="\r\nSMART Return Status Command Busy.";
			}
			return str;
		}
		#endregion SmartReturnStatus

		#region Smart Disable
        /// <summary>
        /// SmartDisable
        /// </summary>
        /// <returns></returns>
		public override int SmartDisable()
		{
			// alDmy only receives the command's record list and is dropped when the method
			// returns; the caller gets the disable command's code unchanged.
			ArrayList alDmy = new ArrayList();
			int iRet;
			ATASMART clsSMART = new ATASMART(m_diScan, m_ptAtaIO, ref alDmy);
			
			iRet = clsSMART.SMARTDisableIssue();    
						
			return iRet;
		}
		#endregion

		#region Smart Enable
		public override int SmartEnable()
		{
			// Follows the same pattern as SmartDisable, passing 0x00 to the enable command and
			// returning that command's code as it is.
			ArrayList alDmy = new ArrayList();
			int iRet;
			ATASMART clsSMART = new ATASMART(m_diScan, m_ptAtaIO, ref alDmy);
			//Smart Enable
			iRet = clsSMART.SMARTEnableIssue(0x00);  
									
			return iRet;
		}
		#endregion

		#region ReadErrorLog
		public override StringBuilder ReadErrorLog()
		{
			StringBuilder strLog = new StringBuilder();
			int iRet = 0;
			

			#region 初期化
			// The header and all 256 entries are reset first, so a failed read still leaves
			// defined values. A successful read replaces both with the parser's output.
			stSMARTLogHeader stSLH;
			stSLH = new stSMARTLogHeader();
			stSLH.Reset();
			stSMARTErrLog[] stSEL = new stSMARTErrLog[256];
			for (int i = 0; i < stSEL.Length; i++)
			{
				stSEL[i].Reset();
			}
			#endregion

			ArrayList alDmy = new ArrayList();
			SMART clsSMARTFunction = new SMART(m_Hddinfo);
			// Apollo drives with 48-bit addressing read the extended error log through Read Log
			// Ext; the same test picks the matching output formatter below.
			if (m_Hddinfo.Category == (int)DriveProductTypeFlag.Apollo && m_Hddinfo.Over48BitLBAFlag == true)
			{
                ReadLogEXT clsReadLog = new ReadLogEXT(m_diScan, m_Hddinfo, ref alDmy);
				// Going by the argument order in GetReadLogExtBuffer, this requests 0x40 sectors
				// from offset 0 of the error log.
				iRet = clsReadLog.IssueCommand(m_ptAtaIO, 0x40, 0x00, (byte)HostMemoryIDFlag.ERROR_LOG);
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					//Interpretation Head Portion
					stSEL = clsSMARTFunction.ReadErrLogExt(clsReadLog.uiBuffer);
					stSLH = clsSMARTFunction.stSLH;
				}
			}
            else
            {
                ATASMART clsSMART = new ATASMART(m_diScan, m_ptAtaIO, ref alDmy);
                // The wait time is switched to WaitStandTime before either error-log command is
                // issued on this object.
                clsSMART.m_WaitTime = clsSMART.WaitStandTime;
                if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
                {
                    // ADISC model types up to 9 read the summary error log; later ADISC types read
                    // the comprehensive log.
                    if (m_Hddinfo.ModelType <= 9)
                        iRet = clsSMART.SMARTReadSummaryErrLogIssue();
                    else
                        iRet = clsSMART.SMARTReadComprehensiveErrLogIssue();
                }
                else
                    iRet = clsSMART.SMARTReadSummaryErrLogIssue();
                if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
                {
                    //Interpretation Head Portion
                    stSEL = clsSMARTFunction.SMARTReadErrLog(clsSMART.uiBuffer);
                    stSLH = clsSMARTFunction.stSLH;
                }
            }
			// iRet holds the result of whichever branch ran above. A busy code, or any code other
			// than success, failure and not-supported, gives an empty log.
			if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				// An empty log with a successful read returns an empty string, not a message.
				if(stSLH.ErrorCount > 0)
				{
					if (m_Hddinfo.Category == (int)DriveProductTypeFlag.Apollo && m_Hddinfo.Over48BitLBAFlag == true)
					{
						clsSMARTFunction.ReadErrLogExtOut(stSEL , stSLH, ref strLog);
					}
					else
					{
						clsSMARTFunction.SMARTReadErrLogOut(stSEL , stSLH, ref strLog);
					}
				}
			}
			else if(iRet == (int)TestErrorType.ConstValue.TEST_FAILURE)
			{
				strLog.Append("SMART Read ErrorLog Command Fail.");
			}
			else if(iRet == (int)TestErrorType.ConstValue.TEST_NOT_SUPPORTED)
			{
				strLog.Append("Not Supported with this drive.");
			}
			
			return strLog;
		}
		#endregion

		#region ServoMeasurement
		/// <summary>
		/// Returns a new empty list on every call without any drive access.
		/// </summary>
		public override ArrayList  ServoMeasurement()
		{
			ArrayList list = new ArrayList();
			
			return list;
		}
		#endregion

		#region ShowServo
		public override string ShowServo(System.Windows.Forms.IWin32Window form, int SecurityLevel)
		{
			Servo_Analyzer.ServoForm form_Servo = new Servo_Analyzer.ServoForm();
			// The SecurityLevel parameter hides the inherited member of the same name, so the form
			// receives the caller's value, not this.SecurityLevel. ShowDialog blocks until the
			// form closes, and an empty string is then returned.
			form_Servo = new Servo_Analyzer.ServoForm(m_diScan, m_ptAtaIO, m_Hddinfo, SecurityLevel);
			form_Servo.ShowDialog(form);
			
			return "";
		}
		#endregion

		#region ServoCheckLog
		public override string ServoCheckLog(ushort usCyl, byte byHead, int iMode)
		{
			int iRet = 0;
			double dProgress = 0;
			string str = "";

			// stServ gets two explicit entries before either reader fills it. stPosi is passed
			// only to the AXP reader, and the servo check below uses stServ alone.
			ServoCalcDat[] stServ = new ServoCalcDat[2];
			ServoCalcDat[] stPosi = new ServoCalcDat[2];

			stServ[0] = new ServoCalcDat();
			stServ[1] = new ServoCalcDat();
			
			// ADISC passes iMode to the Qualenix reader unchanged, whereas AXP turns it into two
			// flags below. For any other product type no command is issued and iRet stays 0.
			if(this.m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
				QualenixServoCalc clsServoQualenix = new QualenixServoCalc(m_diScan, m_ptAtaIO, m_Hddinfo);
				clsServoQualenix.SetParameter(byHead, usCyl, iMode);
				iRet = clsServoQualenix.GetQualenixServoStruct(ref stServ, ref dProgress);
			}
			else if (this.m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				byte btCorrOn = 0x00;
				byte btFullCmpOn = 0x00;
				// Mode 0 turns on correction only, 1 neither, 2 both, 3 full compare only. Any
				// other mode leaves both off, like mode 1.
				if(iMode == 0)
				{
					btCorrOn = 0x01;
					btFullCmpOn = 0x00;
				}
				else if(iMode == 1)
				{
					btCorrOn = 0x00;
					btFullCmpOn = 0x00;
				}
				else if(iMode == 2)
				{
					btCorrOn = 0x01;
					btFullCmpOn = 0x01;
				}
				else if(iMode == 3)
				{
					btCorrOn = 0x00;
					btFullCmpOn = 0x01;
				}

				BrilanixServoCalc clsServo = new BrilanixServoCalc(m_diScan, m_ptAtaIO, m_Hddinfo);
				clsServo.SetMesurmentParameter(btCorrOn, btFullCmpOn);
				clsServo.SetMesurmentPosition(byHead, usCyl);
				iRet = clsServo.GetBrilanixServoStruct(ref stServ, ref stPosi, ref dProgress, m_Hddinfo);
			}

			// The servo check uses its own fixed limits and only the stServ results; an
			// unsuccessful measurement returns an empty string.
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				ServoCheck clsSvoCheck = new ServoCheck(m_diScan, m_ptAtaIO, m_Hddinfo);

				// All four limits are fixed at 100 for this check.
				clsSvoCheck.m_LimitRro = 100;
				clsSvoCheck.m_LimitNRro = 100;
				clsSvoCheck.m_LimitStb = 100;
				clsSvoCheck.m_LimitDiskShift = 100;
				clsSvoCheck.m_stServoCalc = stServ;

				str += clsSvoCheck.ServoCalcLogOut();
			}
			
			return str;
		}
		#endregion

		#region GetReadSctData
        public override string GetReadSctData(string strLBA, bool chkDumpNewWindow, int SecurityLevel, bool blHEX)
        {
            int iRet = 1;
            byte btCmdMode = 1;
            ulong ulLBA = 0;
            string sData = "";
            bool blGood=false;

            ReadSectors readSct_CMD = new ReadSectors(m_diScan, m_Hddinfo);

            btCmdMode = 1;                              // default is 1

            if (blHEX)
            {
                // A check result of 0 marks the text as acceptable, and only then is it converted,
                // so rejected text never reaches Convert. Hex input is read in base 16: "1F"
                // becomes LBA 31.
                if (CheckStringDegitHEX(strLBA, 15) == 0)
                {
                    ulLBA = Convert.ToUInt64(strLBA, 16);
                    blGood = true;
                }
            }
            else
            {
                if (CheckStringDegit(strLBA, 15) == 0)
                {
                    // Decimal input goes through Decimal so that the full 15-digit range converts
                    // before the cast to ulong.
                    ulLBA = (ulong)Convert.ToDecimal(strLBA);
                    blGood = true;
                }
            }
            if (blGood)
            {
                // MaxLBA is inclusive; an address equal to it is accepted.
                if (ulLBA <= m_Hddinfo.MaxLBA)
                {
                    // btCmdMode sits where GetSPCRsvArea passes its block count, so one sector is
                    // read here. m_status is copied from the reader right after the command.
                    iRet = readSct_CMD.IssueCommand(m_ptAtaIO, ulLBA, (int)btCmdMode);
                    this.m_status = readSct_CMD.m_bStatus;

                    if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
                    {
                        // The dump form is created in both cases. In new-window mode it is shown
                        // and sData stays empty; otherwise only its text is used and the form is
                        // never shown.
                        DumpForm frmDump = new DumpForm(50, 50, SecurityLevel);
                        if (chkDumpNewWindow == true)
                        {
                            //Dumpデータ表示
                            frmDump.Text = "Data Dump ";
                            // The title becomes, for example, "Data Dump [Model: X SN: Y]", built
                            // from the drive's model name and serial number.
                            frmDump.Text = frmDump.Text + "[Model: " + m_Hddinfo.ModelName;
                            frmDump.Text = frmDump.Text + " SN: " + m_Hddinfo.SerialNo + "]";
                            frmDump.Show();
                            frmDump.ShowDump256(readSct_CMD.uiBuffer);
                        }
                        else
                        {
                            sData = frmDump.GetDump256(readSct_CMD.uiBuffer, 0) + "\r\n";

                        }
                    }
                    else
                    {
                        sData = "ReadSectors Fail.\r\n";
                    }
                }
                else
                {
                    sData = "Illegal address in LBA.\r\n";
                }
            }
            else
            {
                sData = "Invalid character in LBA.\r\n";
            }
            return sData;
        }
		#endregion

		#region SetWriteSctData
        /// <summary>
        /// Reads the target sector first, so only the bytes from iIdx for iLen change; the whole
        /// sector is then written back to the same LBA with the same count of one.
        /// </summary>
        public override string SetWriteSctData(string strLBA, int iIdx, int iLen, string strbuffer, int SecurityLevel, bool blHEX, bool blIdenitify, ref ArrayList CMDResultList)
		{
            bool blGood = false;
            int iRet = -1;
            int iBufferCnt = 0;
            ulong ulLBA = 0;
			string sData = "";
            byte btCmdMode = 1;

            ArrayList alResultBuf = new ArrayList();
            // The caller's list is replaced with a new one, so earlier contents are never carried
            // over. When both commands run, it ends with the read record followed by the write
            // record.
            CMDResultList = new ArrayList();

            // Both command objects are built on the same alResultBuf, so its last element is
            // always the record of whichever command ran most recently.
            WriteSectors writeSct_CMD = new WriteSectors(m_diScan, m_Hddinfo, ref alResultBuf);
            ReadSectors readSct_CMD = new ReadSectors(m_diScan, m_Hddinfo, ref alResultBuf);
			// Sector writes need security level L5 or above; lower levels get "Not Allowed." and
			// nothing is issued.
			if(SecurityLevel >= (int)SecurityLevelKind.L5)
			{
                if (blHEX)
                {
                    if (CheckStringDegitHEX(strLBA, 15) == 0)
                    {
                        ulLBA = Convert.ToUInt64(strLBA, 16);
                        blGood = true;
                    }
                }
                else
                {
                    if (CheckStringDegit(strLBA, 15) == 0)
                    {
                        ulLBA = (ulong)Convert.ToDecimal(strLBA);
                        blGood = true;
                    }
                }
                if (blGood)
				{
                    if (ulLBA <= m_Hddinfo.MaxLBA)
					{
						btCmdMode = 1;
						//Read
						
						iRet = readSct_CMD.IssueCommand(m_ptAtaIO, ulLBA, (int)btCmdMode);
                        // The last entry of the shared result list is the record of the command
                        // just issued; it is copied before the next command appends its own.
                        CMDResultList.Add(alResultBuf[alResultBuf.Count - 1]);

                        byte[] btbuffer;
                        // When the read fails, a zeroed 512-byte buffer is used instead, so the
                        // write still goes ahead carrying the patched bytes and zeros everywhere
                        // else.
                        if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
                        {
                            btbuffer = new byte[readSct_CMD.uiBuffer.Length * 2];
                            for (int i = 0; i < readSct_CMD.uiBuffer.Length; i++)
                            {
                                // The read buffer holds one 16-bit word per element; it is split
                                // high byte first, so byte 2n is the high byte of word n. The
                                // write loop below joins it back in the same order.
                                btbuffer[i * 2] = (byte)(readSct_CMD.uiBuffer[i] >> 8);
                                btbuffer[i * 2 + 1] = (byte)(readSct_CMD.uiBuffer[i] & 0xFF);
                            }
                        }
                        else
                            btbuffer = new byte[512 * btCmdMode];

						//Buffer PV Changed
                        if (blIdenitify == true)
                        {
                            // iIdx + iLen must stay within the sector and strbuffer must hold 2 *
                            // iLen hex digits; otherwise Substring or the array index throws.
                            for (int i = iIdx; i < iIdx + iLen; i++)
                            {
                                // In identify mode the bytes of each word are exchanged: an index
                                // of 4 writes byte 5 and an index of 5 writes byte 4. This matches
                                // the swapped byte order of identify-style strings.
                                if (i % 2 == 0)
                                    btbuffer[i + 1] = Convert.ToByte(strbuffer.Substring(iBufferCnt * 2, 2), 16);
                                else
                                    btbuffer[i - 1] = Convert.ToByte(strbuffer.Substring(iBufferCnt * 2, 2), 16);
                                iBufferCnt++;
                            }
                        }
                        else
                        {
                            for (int i = iIdx; i < iIdx + iLen; i++)
                            {
                                // Plain mode writes bytes in order: with iIdx 4, iLen 2 and
                                // strbuffer "ABCD", byte 4 becomes 0xAB and byte 5 becomes 0xCD.
                                btbuffer[i] = Convert.ToByte(strbuffer.Substring(iBufferCnt * 2, 2), 16);
                                iBufferCnt++;
                            }
                        }
                        // The write buffer is sized by WriteSectors; btbuffer must hold at least
                        // twice that many bytes.
                        for (int i = 0; i < writeSct_CMD.uiBuffer.Length; i++)
                        {
                            // Each pair of bytes is joined back into one word, high byte first:
                            // bytes 0x12 and 0x34 become 0x1234.
                            writeSct_CMD.uiBuffer[i] = (uint)btbuffer[i * 2] << 8;
                            writeSct_CMD.uiBuffer[i] += btbuffer[i * 2 + 1] & 0x00FFu;
                        }

						//Write
						iRet = writeSct_CMD.IssueCommand(m_ptAtaIO, ulLBA, (int)btCmdMode);
                        CMDResultList.Add(alResultBuf[alResultBuf.Count - 1]);

                        // The message reflects only the write. A failed read before it is recorded
                        // in CMDResultList but does not change the text.
                        if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
                        {
                            sData = "Write Sector Success.\r\n";
                        }
                        if (iRet != (int)TestErrorType.ConstValue.TEST_SUCCESS)
                        {
                            sData = "Write Sector Fail.\r\n";
						}
					}
					else
					{
                        sData = "Illegal address in LBA.\r\n";
					}
				}
				else
				{
                    sData = "Invalid character in LBA.\r\n";
				}
			}
			else
			{
                sData = "Not Allowed.\r\n";
			}
			
			return sData;
		}
		#endregion

		#region GetDefectMapLog
		/// <summary>
		/// The limit text is parsed before any command so the print loop can compare against it. A
		/// negative value such as "-5" passes TryParse, and because every index is at least -5, the
		/// marker line is printed before the first entry.
		/// </summary>
		public override string GetDefectMapLog(byte btDefectType, string strDefLimit)
		{
            StringBuilder cLog = new StringBuilder();

			int i;
			int iRet;
            CHSRecord stDmyData = new CHSRecord();

            int listLimit = 0;
            // A null, empty or 10-character-or-longer limit means no limit; so does a non-numeric
            // value.
            if (strDefLimit != null)
            {
                if (strDefLimit != "")
                {
                    if (strDefLimit.Length < 10)
                        int.TryParse(strDefLimit, out listLimit);
                    else
                        listLimit = 0;
                }
                else
                    listLimit = 0;
            }
            else
                listLimit = 0;

			ZoneInfo stZone = new ZoneInfo();
			stZone = new ZoneInfo();
			
			CZoneInformation clsZoneInformation = new CZoneInformation(m_diScan, m_ptAtaIO, m_Hddinfo);
			// The zone read's result is not examined; stZone is stored into m_Hddinfo.ziData as
			// returned, before the checker is built from it.
			clsZoneInformation.GetZoneInformation(ref stZone);
			// Zone data is stored on the shared drive info before the defect map object is built,
			// so the map can use it.
			m_Hddinfo.ziData = stZone;
			CheckDefectMapTest clsCheck_PG = new CheckDefectMapTest(m_diScan, m_ptAtaIO, ref m_Hddinfo);
			iRet = clsCheck_PG.GetDefectMap(btDefectType);
			if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				// A type that is neither G_LIST nor P_LIST prints both counts, so any other value
				// gets the combined header.
				if (btDefectType == (int)DefectListType.G_LIST)
				{
					cLog.Append("[G-List]\r\n");
					cLog.Append("Number of G-List : " + clsCheck_PG.m_GList.Count);
                    cLog.Append("\r\n");
				}
				else if (btDefectType == (int)DefectListType.P_LIST)
				{
					cLog.Append("[P-List]\r\n");
					cLog.Append("Number of P-List : " + clsCheck_PG.m_PList.Count);
                    cLog.Append("\r\n");
				}
				else
				{
					cLog.Append("[G-List and P-List]\r\n");
					cLog.Append("Number of G-List : " + clsCheck_PG.m_GList.Count);
                    cLog.Append("\r\n");
					cLog.Append("Number of P-List : " + clsCheck_PG.m_PList.Count);
                    cLog.Append("\r\n");
				}
				if(clsCheck_PG.m_DefectList.Count > 0)
				{
					cLog.Append("       Cyl Hd    Sct          LBA\r\n");
					for (i = 0; i < clsCheck_PG.m_DefectList.Count; i++)
					{
                        // At most listLimit entries are printed, followed by a marker line.
                        if (listLimit != 0 && i >= listLimit)
                        {
                            cLog.Append("       << Only first " + listLimit + " entries >>");
                            cLog.Append("\r\n");
                            break;
                        }
						// The list holds CHSRecord values, and each one is cast out of the
						// ArrayList. With a limit of 3, entries 0 to 2 are printed and the marker
						// follows at index 3.
						stDmyData = (CHSRecord)clsCheck_PG.m_DefectList[i];
                        cLog.Append(String.Format("{0,10:#########0}",stDmyData.ulCyl));
						cLog.Append(" " + String.Format("{0,2:#0}",stDmyData.btHd));
						cLog.Append(" " + String.Format("{0,6:#####0}",stDmyData.uiSct));
						if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
						{
							if (btDefectType == (int)DefectListType.P_LIST)
							{
								cLog.Append(" " + String.Format("{0,15:0}",  "- - - "));
							}
							else
							{
                                // The LBA is shown in hex with an h suffix, right-aligned in 15
                                // columns; the ":0" format has no effect on a string argument. An
                                // LBA of 6699 prints as "1A2Bh".
                                cLog.Append(" " + String.Format("{0,15:0}", stDmyData.ulLBA.ToString("X") + "h"));
							}
						}
						else
						{
                            cLog.Append(" " + String.Format("{0,15:0}", stDmyData.ulLBA.ToString("X") + "h"));
						}
						
						// Defect Type
						cLog.Append("     " + String.Format("{0,-20}",CheckDefectType(stDmyData.btFlg)));
                        cLog.Append("\r\n");
					}
				}
			}
			else if (iRet == (int)TestErrorType.ConstValue.TEST_FAILURE)
			{
				cLog.Append("Check DefectMap Command Failure.\r\n");
			}
			else if (iRet == (int)TestErrorType.ConstValue.TEST_NOT_SUPPORTED)
			{
                cLog.Append("Not Supported with this drive.\r\n");
			}

            return cLog.ToString();
		}
		#endregion

		#region CheckDefectType
		public override string  CheckDefectType(byte bType)
		{
			string strDefect;
			// Only exact single-flag values have names. A combination such as 0x03, or any
			// unlisted value, returns an empty string, which shows as blank padding in the defect
			// list.
			switch(bType)
			{
				case 0x01:
					strDefect = "G-List";
					break;
				case 0x02:
					strDefect="Read Reassign";
					break;
				case 0x04:
					strDefect="Wirte Reassign";
					break;
				case 0x08:
					strDefect="Candidate";
					break;
				case 0x10:
					strDefect="Write Hard Errors";
					break;
				case 0x20:
					strDefect="P-List";
					break;
				default:
					strDefect="";
					break;
			}
			return strDefect;
		}
		#endregion

		#region TranslateLBAtoCHS
		public override string GetLBAtoCHSAddress(string strLBA)
		{
			int iRet = 1;
            ulong ulLBAValue;
			StringBuilder sLog = new StringBuilder();
            CHSRecord stAddr = new CHSRecord();
            VND_TranslateLBAtoCHS cmd_TransLBAtoCHS = new VND_TranslateLBAtoCHS(m_diScan, m_Hddinfo);

			// Unlike the sector read and write methods, this input is decimal only; the text is
			// converted in base 10 after the digit check passes.
			if(CheckStringDegit(strLBA, 15) == 0)
			{
				//## Read
				ulLBAValue = Convert.ToUInt64(strLBA, 10);
				if(ulLBAValue <= m_Hddinfo.MaxLBA)
				{
					// Only AXP drives get the translate command here. Other product types get "Not
					// Supported with this drive." once the LBA range check has passed.
					if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
					{
						//### Translate Command
						stAddr.ulLBA = ulLBAValue;
						iRet = cmd_TransLBAtoCHS.IssueCommand(m_ptAtaIO, stAddr.ulLBA);
						this.m_status = cmd_TransLBAtoCHS.m_bStatus;
						//### Get Address
						if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
						{
							// The 48-bit read also takes blDisableDataReg from the drive info, and
							// its result replaces iRet; the 28-bit read's return value is not
							// kept.
							if (m_Hddinfo.Over48BitLBAFlag == true)
                                iRet = cmd_TransLBAtoCHS.GetCHS48BitAddress(m_ptAtaIO, ref stAddr, m_Hddinfo.blDisableDataReg);
							else
                                cmd_TransLBAtoCHS.GetCHSAddress(m_ptAtaIO, ref stAddr);

							// On the 28-bit path iRet keeps the translate result, which was a
							// success, so this message can come only from the 48-bit read.
							if (iRet != (int)TestErrorType.ConstValue.TEST_SUCCESS)
							{
								sLog.Append("Get Previous Register Command Fail.");
							}
							sLog.Append("       Cyl Hd    Sct     LBA\r\n");
							sLog.Append(String.Format("{0,10:#########0}",stAddr.ulCyl));
							sLog.Append(" " + String.Format("{0,2:#0}", stAddr.btHd));
							sLog.Append(" " + String.Format("{0,6:#####0}", stAddr.uiSct));
							// In this table the LBA is hex without an h suffix, right-aligned in
							// 20 columns, unlike the defect map, which adds the suffix.
							sLog.Append(" " + String.Format("{0,20:0}",  stAddr.ulLBA.ToString("X")));
                            sLog.Append("\r\n");
						}
						else
						{
							sLog.Append("TranslateLBA to CHS Command Fail.\r\n");
						}
					}
					else
					{
						sLog.Append("Not Supported with this drive.\r\n");
					}
				}
				else
				{
					sLog.Append("Illegal address in LBA.\r\n");
				}
			}
			else
			{
				sLog.Append("Invalid character in LBA.\r\n");
			}
			
			return sLog.ToString();
		}
		#endregion

		#region GetReadStreamSctData
		public override string GetReadStreamSctData(string strLBA, string stBlock, string stFTReg, bool chkDumpNewWindow, int SecurityLevel)
		{
			int iRet = 1;
			uint ulFT;
			ulong ulLBA;
			int iStrLen;
			string sData = "";
			ReadStreamPIO readStream = new ReadStreamPIO(m_diScan, m_Hddinfo);

			if(CheckStringDegit(strLBA, 15) == 0)
			{
				ulLBA = Convert.ToUInt64(strLBA, 10);
				// The block count is decimal and the feature value hex; malformed text throws
				// here, because only the LBA is checked first.
				iStrLen = Convert.ToInt32(stBlock, 10);
				ulFT = Convert.ToUInt32(stFTReg, 16);
				if(ulLBA <= m_Hddinfo.MaxLBA)
				{
					// The block count and feature value are passed as converted above, and
					// m_status is copied from the stream reader right after the command.
					iRet = readStream.IssueCommand(m_ptAtaIO, ulLBA, iStrLen, ulFT);
					this.m_status = readStream.m_bStatus;
					if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						//Display Dump Data
						DumpForm frmDump = new DumpForm(50,50,SecurityLevel);
						if (chkDumpNewWindow == true)
						{
							//Display Data Dump
							frmDump.Text = "Data Dump ";
							frmDump.Text = frmDump.Text + "[Model: " + m_Hddinfo.ModelName;
							frmDump.Text = frmDump.Text + " SN: " + m_Hddinfo.SerialNo + "]";
							frmDump.Show();
							frmDump.ShowDump256(readStream.uiBuffer);
						}
						else
						{
							sData= frmDump.GetDump256(readStream.uiBuffer, 0) + "\r\n";
						}

					}
					else
					{
						sData="Read Stream PIO EXT Fail.\r\n";
						sData+="\r\n";
						// On failure, the error LBA and task-file registers are read after the
						// command, with the 48-bit flag choosing how they are read.
						sData += "Error LBA : " + readStream.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
						sData+="\r\n";

						TaskFileRegStruct tmpTaskFile = readStream.ReadTaskFileRegs(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
						string sStream;
						// The stream error length is built from the extended and current sector
						// count bytes: 0x01 and 0x20 give 0x0120 = 288.
						sStream = tmpTaskFile.SC_RegEx.ToString("X2") + tmpTaskFile.SC_Reg.ToString("X2");
						uint iStream;
						iStream = Convert.ToUInt32(sStream, 16);
						sData += "Length of stream error : " + iStream;
						sData+="\r\n\r\n";
						// FT_Reg is printed as the error register because, in the ATA task file,
						// the error and feature registers share one address and a read returns the
						// error value.
						sData += "Status Register : " + tmpTaskFile.STS_Reg.ToString("X2");
						sData+="\r\n";
						sData += "Error Register  : " + tmpTaskFile.FT_Reg.ToString("X2");
					}
				}
				else
				{
					sData="Illegal address in LBA.\r\n";
				}
			}
			else
			{
				sData="Invalid character in LBA.\r\n";
			}
			
			return sData;
		}
		#endregion

		#region CheckStatus
		public override string CheckStatus(bool bChkAlt, ref uint uiStstus, ref System.Drawing.Color colStatus)
		{
			uint uiStatus;
			ATAIdentify cIdentify = new ATAIdentify(m_diScan);

			if(bChkAlt == true)
				uiStstus = (uint)cIdentify.GetStatus(ref m_ptAtaIO);
			else
				uiStstus = (uint)cIdentify.GetStatus(ref m_ptAtaIO);

			uiStatus = cIdentify.m_bStatus;
			if(uiStatus != 0xFF)
			{
				// Bit 1 of the status byte is cleared so a toggling index bit does not change the
				// colour; 0xFF is left whole because it means no device answered.
				uiStatus &= 0xFD;
			}

			switch(uiStatus)
			{
				// After the mask, 0x52 becomes 0x50 and 0x5A becomes 0x58, so both of those also
				// show blue.
				case 0x58:
				case 0x50:
					colStatus = System.Drawing.Color.Blue;
					break;
				case 0xFF:
				case 0x00:
					colStatus = System.Drawing.Color.LightGray;
					break;
				default:
						
					// Any other value goes red when the busy bit (0x80) or the error bit (0x01) is
					// set, for example 0xD0 or 0x51; otherwise it stays grey.
					if((uiStatus & 0x80) > 0 || ((uiStatus & 0x01) == 1))
					{
						colStatus = System.Drawing.Color.Red;
					}
					else
					{
						colStatus = System.Drawing.Color.LightGray;
					}

					break;
			}

			return uiStatus.ToString("X");
		}
		#endregion

		#region GetIdentify
		public override string GetIdentify(bool chkDumpNewWindow)
		{
			string sData = "";
			int iRet;

			ATAIdentify clsIdentify = new ATAIdentify(m_diScan);
					
			iRet = clsIdentify.IssueCommand(m_ptAtaIO);
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				sData = "[Model Name]\r\n";
				sData += clsIdentify.strModel;
                sData += "\r\n";
				sData += "[Serial Number]\r\n";
				sData += clsIdentify.strSNumber.TrimStart(new Char[] {' '});
                sData += "\r\n";
				sData += "[Max LBA]\r\n";
				// strMaxLBA is converted in base 10 before it is appended, so any non-digit text
				// in it makes Convert throw.
				sData += Convert.ToUInt64(clsIdentify.strMaxLBA, 10);
				sData += "\r\n[Configration setting.]\r\n";
				sData += "Auto reassign   : " + clsIdentify.blAutoReassign + "\r\n";
				sData += "Error logging   : " + clsIdentify.blErrorLogging + "\r\n";
				sData += "Lookahead       : " + clsIdentify.blLookahead + "\r\n";
				sData += "Write chache    : " + clsIdentify.blWriteCache + "\r\n";
				sData += "Secure          : " + clsIdentify.bSecure.ToString("X4") + "\r\n";
				sData += "Security lock   : " + clsIdentify.bSecurityLocked + "\r\n";
				sData += "Interface       : " + clsIdentify.byInterFace + "\r\n";
				// Speed codes 1 to 3 each add a line; any other value adds nothing.
				if(clsIdentify.bySATASpeed == 1)
					sData +="SATA speed      : 1.5G\r\n";
					
				else if(clsIdentify.bySATASpeed == 2)
					sData +="SATA speed      : 3.0G\r\n";
				else if(clsIdentify.bySATASpeed == 3)
					sData +="SATA speed      : 6.0G\r\n";
				sData += "Firmware level  : " + clsIdentify.strFirmware.ToString() +"\r\n";
				sData += "Standby mode    : " + clsIdentify.usStandbyMode.ToString("X4") + "h\r\n";
				
				uint uiSize;
				uiSize = clsIdentify.uiBuffer[21];
				// When word 21 is 0xFFFF on category 32, the size comes from the low nibble of
				// word 151: a nibble of 3 gives 1 << 13 = 8192 KB.
				if (uiSize==0xFFFF && (clsIdentify.uiBuffer[151]&0x000F)!=0 && m_Hddinfo.Category==32)
				{
					//ST-2
					ushort usSTNo;
					usSTNo = (ushort)(clsIdentify.uiBuffer[151]&0x000F);
					sData+="Buffer Size     : " + ((1<<(10+usSTNo))) + "KB";
				}
				else if (uiSize==0)
				{
					sData += "Buffer Size     : Unknown";
				}
				else
				{
					// Otherwise word 21 counts 512-byte units, so it is halved with rounding up:
					// 1023 gives 512 KB.
					sData += "Buffer Size     : " + ((clsIdentify.uiBuffer[21]+1)/2) + "KB";
				}

				// The form is created with security level 0 and replaces any form kept from an
				// earlier call.
				this.m_frmDump = new DumpForm(50,50,0);
				if (chkDumpNewWindow == true)
				{
					m_frmDump.Show();
					m_frmDump.Text = "Identify Dump [ Model:" + clsIdentify.strModel + " S/N:" + clsIdentify.strSNumber.TrimStart(new Char[] {' '}) + "]";
					m_frmDump.ShowDump256(clsIdentify.uiBuffer);
					// In new-window mode the text built above is cleared and only the window shows
					// the data, so the caller receives an empty string.
					sData = "";
				}
				else
				{
					bool chkPort;
					string strPortTitle;
					UInt16[] bytBufferChar;
					chkPort = true;
					strPortTitle = "";
					strPortTitle	= " WORD  :    0    1    2    3    4    5    6    7    8    9  :     ASCII\r\n";
					strPortTitle   += "---------------------------------------------------------------------------------\r\n";
					// Each uint word is cast to UInt16, keeping only its low 16 bits, because the
					// word dump takes a UInt16 array.
					bytBufferChar = new UInt16[clsIdentify.uiBuffer.Length];
					for (int i=0;i<clsIdentify.uiBuffer.Length;i++)
					{
						bytBufferChar[i] = (UInt16)clsIdentify.uiBuffer[i];
					}
					// The returned text puts the column header and word table first, then the
					// identify summary built above.
					sData	= strPortTitle + m_frmDump.GetDumpIndentifyWORD(bytBufferChar,0,chkPort) + "\r\n" + sData + "\r\n";
				}
			}

			return sData;
		}
		#endregion



		#region GetPlotData
		public override int GetPlotData(ref ArrayList chsList, ref ZoneInfo znInfo, byte btDefType)
		{
			int iRet = 0;

			CheckDefectMapTest clsCheck_PG = new CheckDefectMapTest(this.m_diScan, this.m_ptAtaIO, ref m_Hddinfo);
			iRet = clsCheck_PG.GetDefectMap(btDefType);
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				// The defect list is copied into a new ArrayList, so later changes to the
				// checker's list do not reach the caller. On failure neither ref argument is
				// touched, and the code is returned as it is.
				chsList = new ArrayList(clsCheck_PG.m_DefectList);
				znInfo = clsCheck_PG.m_ZoneInfo;
			}

			return iRet;		
		}
		#endregion

		#region StartUnit
		/// <summary>
		/// Returns -1 without issuing any command.
		/// </summary>
		public override int StartUnit()
		{
			int iTestResult = -1;

			
			return iTestResult;
		}
		#endregion

		#region StopUnit
		/// <summary>
		/// Returns -1 without issuing any command.
		/// </summary>
		public override int StopUnit()
		{
			int iTestResult = -1;

			return iTestResult;
		}
		#endregion

		#region GetRsvAreaMaping
		/// <summary>
		/// Builds the inquiry command on the shared DirectIO handle and returns its map dump text
		/// directly; GetRsvAreaMapingEXT does the same with the EXT command class.
		/// </summary>
		public override string GetRsvAreaMaping()
		{
			DFT_InquiryReservedAreaMapping cmd_InquiReservMap = new DFT_InquiryReservedAreaMapping(m_diScan);
			return cmd_InquiReservMap.GetMapDump(m_ptAtaIO);
		}
		#endregion

		#region GetRsvAreaMaping
        public override string GetRsvAreaMapingEXT()
		{
			DFT_InquiryReservedAreaMappingEXT cmd_InquiReservMap = new DFT_InquiryReservedAreaMappingEXT(m_diScan);
			return cmd_InquiReservMap.GetMapDump(m_ptAtaIO);
		}
		#endregion

		#region ClearSelfTestLog
		/// <summary>
		/// Only the error message text is returned; the progress value is passed through and then
		/// dropped.
		/// </summary>
		public override string ClearSelfTestLog()
		{
			double dProgress = 0;
			string strErrorMessage = "";

			BrilanixSelfTestLogClear clsBrilanixSelfTestLogClear = new BrilanixSelfTestLogClear(m_diScan, m_ptAtaIO, m_Hddinfo);
			clsBrilanixSelfTestLogClear.SelfTestLogClear(ref strErrorMessage, ref dProgress);
			
			return strErrorMessage;
		}
		#endregion



		#region SetMaxAddrExt
		/// <summary>
		/// SetMax Address Ext
		/// </summary>
		public override string SetMaxAddrExt(ulong ulLba, bool SetMax)
		{
			string strLog = "";
			int iRet = 0;
            ulong ulLBA = 0;
			bool blLbaFlag = true;

			// Apollo on ADISC and every AXP model type except 1 use the 48-bit commands; other
			// drives use the 28-bit ones. For other product types the 48-bit default is kept.
			if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
				if (m_Hddinfo.Category == (int)DriveProductTypeFlag.Apollo)
				{
					blLbaFlag = true;
				}
				else
				{
					blLbaFlag = false;
				}
			}
			else if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
                if (m_Hddinfo.ModelType == 1)
				{
					blLbaFlag = false;
				}
				else
				{
					blLbaFlag = true;
				}
			}

			// Both branches read the native maximum first, so the range check on the caller's LBA
			// and the restore done with SetMax both use the drive's own value.
			if (blLbaFlag == true)
			{
				ReadNaitiveMaxAddressExt tmpReadNaitiveMaxAddr = new ReadNaitiveMaxAddressExt(m_diScan, m_Hddinfo);
			
				iRet = tmpReadNaitiveMaxAddr.IssueCommand(m_ptAtaIO);
				if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					// For example, with a native maximum of 0x1000 and SetMax false, a request of
					// 0x2000 is refused before any set command is sent, while 0x800 is sent as
					// given.
					ulLBA = tmpReadNaitiveMaxAddr.Get48bitLBAaddress(m_ptAtaIO);
						
					// With SetMax true, the caller's LBA is ignored and the native maximum is
					// restored. Otherwise the request is refused when it lies above the native
					// maximum.
					if (SetMax == true)
					{
						ulLba = ulLBA;
					}
					else
					{
						if (ulLba > ulLBA)
						{
							strLog = strLog + "LBA Out of Range ( 0 - " + ulLBA.ToString("X") + "\r\n";
							return strLog;
						}
					}
						
					SetMaxAddressExt tmpSetMaxAddrExt = new SetMaxAddressExt(m_diScan, m_Hddinfo);
					iRet = tmpSetMaxAddrExt.IssueCommand(m_ptAtaIO, ulLba);
					if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						strLog += "SetMaxAddress Command Completed !!\r\n";
						// The first number is decimal and the one in brackets is hex: 4096 prints
						// as "4096 ( 1000 h )".
						strLog += "MaxLBA(HEX) = " + ulLba.ToString() + " ( " + ulLba.ToString("X") + " h )\r\n";
						// After a successful 48-bit set the drive is put in standby; the 28-bit
						// branch below does not do this.
						StandbyImmediate tmpSBTSCmd = new StandbyImmediate(m_diScan);
						tmpSBTSCmd.IssueCommand(m_ptAtaIO);
					}
					else
					{
						strLog += "SetMaxAddress Ext Command Fail\r\n";
					}
				}
				else
				{
					strLog += "Command Fail !!\r\n";
				}
			}
			else
			{
				ReadNaitiveMaxAddress tmpReadMaxAddr = new ReadNaitiveMaxAddress(m_diScan, m_Hddinfo);
				iRet = tmpReadMaxAddr.IssueCommand(m_ptAtaIO);
				if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					ulLBA = tmpReadMaxAddr.GetLBAaddress(m_ptAtaIO);
						
					if (SetMax == true)
					{
						ulLba = ulLBA;
					}
					else
					{
						if (ulLba > ulLBA)
						{
							strLog = strLog + "LBA Out of Range ( 0 - " + ulLBA.ToString("X") + "\r\n";
							return strLog;
						}
					}
						
					SetMaxAddress tmpSetMaxAddr = new SetMaxAddress(m_diScan, m_Hddinfo);
					iRet = tmpSetMaxAddr.IssueCommand(m_ptAtaIO, ulLba);
					if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						strLog += "SetMaxAddress Command Completed !!\r\n";
						strLog += "MaxLBA(HEX) = " + ulLba.ToString() + " ( " + ulLba.ToString("X") + " h )\r\n";
					}
					else
					{
						strLog += "SetMaxAddress Ext Command Fail\r\n";
					}
				}
				else
				{
					strLog += "Command Fail !!\r\n";
				}
			}
			
			return strLog;
		}
		#endregion

		#region FirmwareDownload
		public override string FirmwareDownload(string strPath)
		{
			string str = "";
			double dProgress = 0;
			// The category is tested as a bit mask here (135 = bits 0, 1, 2 and 7), while the
			// later branches compare exact values. The order matters if a category value ever
			// matches both tests.
			if ((m_Hddinfo.Category & 135) != 0)
			{
				QualenixFirmWareDownLoad clsFWDownLoad = new QualenixFirmWareDownLoad(m_diScan, m_ptAtaIO, m_Hddinfo);
				clsFWDownLoad.DownLoad(ref str, ref dProgress, strPath);
			}
			else if (m_Hddinfo.Category == 32)
			{
				BrilanixFirmWareDownLoad clsFWDownLoad = new BrilanixFirmWareDownLoad(m_diScan, m_ptAtaIO, m_Hddinfo);

				clsFWDownLoad.DownLoad(ref str, ref dProgress, strPath);
			}
            else if (m_Hddinfo.Category == 16)
            {
                // Category 16 uses the mobile download entry with true as its last argument. As an
                // example of the mask test above, category 4 gives 4 & 135 = 4 and takes the
                // Qualenix path, while 16 and 32 give 0 and fall through to the exact comparisons.
                BrilanixFirmWareDownLoad clsFWDownLoad = new BrilanixFirmWareDownLoad(m_diScan, m_ptAtaIO, m_Hddinfo);
                clsFWDownLoad.DownLoadMobile(ref str, ref dProgress, strPath, true);
            }
            else
            {
                str += "      This product is not supported on MicrocodeChange utility!\r\n";
            }
			
			return str;
		}
		#endregion

        #region Registraion
		#region RHERegistration
        public override string RHERegistration(ulong ulLBA, bool SPC, ref ArrayList CMDResultList)
		{
			int iRet = 0;
			string sData = "";
			uint uiData1 = 376;

			byte btData = 0x36;

            ArrayList alResultBuf = new ArrayList();
            CMDResultList = new ArrayList();

            // For ADISC, the write-long and soft-reset results are not checked. The verify result
            // is recorded in CMDResultList, but sData is never set on this path, so the returned
            // text is empty.
            if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
                WriteLong cmd_WriteLong = new WriteLong(m_diScan, m_Hddinfo, ref alResultBuf);
                // The write-long pattern is 376 units of 0x36; the soft reset then clears the
                // drive state the long write leaves behind before the verify.
                cmd_WriteLong.SetDataBuffer(uiData1, btData);
				cmd_WriteLong.IssueCommand(m_ptAtaIO, ulLBA);

				SoftReset cmd_Soft = new SoftReset(m_diScan);
				cmd_Soft.IssueCommand(m_ptAtaIO);

                ReadVerify cmd_ReadVerify = new ReadVerify(m_diScan, m_Hddinfo, ref alResultBuf);
				iRet = cmd_ReadVerify.IssueCommand(m_ptAtaIO, ulLBA, 1);
                CMDResultList.Add(alResultBuf[alResultBuf.Count - 1]);
			}
			else if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				if(SPC == true)
				{
					iRet = -1;
					SPC_ModeChange cmd_SPC = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo);
					// The write-long result overwrites the mode-change result, so a failed mode
					// change is not reported on its own.
					iRet = cmd_SPC.IssueCommand(1);
                    VND_WriteLongExt cmd_WriteLongExt = new VND_WriteLongExt(m_diScan, m_Hddinfo, ref alResultBuf);
                    cmd_WriteLongExt.SetDataBuffer(uiData1, btData);
                    iRet = cmd_WriteLongExt.IssueCommand(m_ptAtaIO, ulLBA);
                    CMDResultList.Add(alResultBuf[alResultBuf.Count - 1]);


					if (iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						// The mode is restored to 0 before the power cycle. The two message boxes
						// block until the operator confirms each step, so the verify runs only
						// after power is back.
						cmd_SPC.IssueCommand(0);
						MessageBox.Show("Please power OFF.");
						MessageBox.Show("Please power ON.");
                        ReadVerify cmd_ReadVerify = new ReadVerify(m_diScan, m_Hddinfo, ref alResultBuf);
						iRet = cmd_ReadVerify.IssueCommand(m_ptAtaIO, ulLBA, 1);
                        CMDResultList.Add(alResultBuf[alResultBuf.Count - 1]);
						// Success of the verify read means the sector is still readable, so the
						// registration is reported as failed; an error on the read is the expected
						// result.
						if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
						{
							sData += "Registration Failed";
						}
						else
						{
							sData += "Registration Completed";
						}
					}
					else
					{
						sData += "Registration Failed";
						ErrorInfoStruct ErrInfo = new ErrorInfoStruct();
						// The error details are read before mode 0 is restored, while the task
						// file still holds the failed command's registers; the filled structure
						// stays local to this branch.
						SetErrorInfo(ref ErrInfo);
						cmd_SPC.IssueCommand(0);
					}
				}
				else
				{
                    WriteUncorrectableExt cmd_WriteUncorExt = new WriteUncorrectableExt(m_diScan, m_Hddinfo);

					// The default registration uses mode 0xA5; the overload below lets the caller
					// pass the mode.
					byte Mode = 0xA5;
					iRet = cmd_WriteUncorExt.IssueCommand(m_ptAtaIO, ulLBA, Mode);
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						// This ReadVerify is built without the result list, so on the non-SPC path
						// CMDResultList stays empty.
						ReadVerify cmd_ReadVerify = new ReadVerify(m_diScan, m_Hddinfo);
						iRet = cmd_ReadVerify.IssueCommand(m_ptAtaIO, ulLBA, 1);
						if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
						{
							sData += "Registration Failed";
						}
						else
						{
							sData += "Registration Completed";
						}
					}
					else
					{
						sData += "Registration Failed";
						ErrorInfoStruct ErrInfo = new ErrorInfoStruct();
						SetErrorInfo(ref ErrInfo);
					}
				}
			}
			
			return sData;
		}
		#endregion

		#region RHERegistration
		/// <summary>
		/// This overload never assigns CMDResultList, so the caller's list comes back untouched.
		/// ADISC and the SPC route are refused with a message and no command; product types other
		/// than ADISC and AXP get an empty string.
		/// </summary>
		public override string RHERegistration(ulong ulLBA, bool SPC, byte Mode, ref ArrayList CMDResultList)
		{
			int iRet = 0;

			string sData = "";

			if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
				sData += "Not Support Product";
			}
			else if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				if(SPC == true)
				{
					sData += "Invalid Parameters";
				}
				else
				{
                    WriteUncorrectableExt cmd_WriteUncorExt = new WriteUncorrectableExt(m_diScan, m_Hddinfo);

					byte btData = Mode;
					iRet = cmd_WriteUncorExt.IssueCommand(m_ptAtaIO, ulLBA, btData);
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						ReadVerify cmd_ReadVerify = new ReadVerify(m_diScan, m_Hddinfo);
						iRet = cmd_ReadVerify.IssueCommand(m_ptAtaIO, ulLBA, 1);
						if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
						{
							sData += "Registration Failed";
						}
						else
						{
							sData += "Registration Completed";
						}
					}
					else
					{
						sData += "Registration Failed";
						ErrorInfoStruct ErrInfo = new ErrorInfoStruct();
						SetErrorInfo(ref ErrInfo);
					}
				}

			}
			
			return sData;
		}
		#endregion

		#region SetErrorInfo
		public ulong SetErrorInfo(ref ErrorInfoStruct ErrInfo)
		{
			byte[] btTskFileVal = new byte[8];
			CHSRecord dataRegEx = new CHSRecord();

			ReadVerify cmd_ReadVerify = new ReadVerify(m_diScan, m_Hddinfo);
			// The error LBA is read before the task file. Both come from a fresh ReadVerify object
			// that issues no verify of its own here.
			ulong ulError = cmd_ReadVerify.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
			cmd_ReadVerify.ReadTaskFile( m_ptAtaIO, ref btTskFileVal );
			// The task file array is read with the error register at 1 and the status at 7.
			ErrInfo.Status = btTskFileVal[7];
			ErrInfo.ErrReg = btTskFileVal[1];
			// Entry 11 of IssueRegister is taken as the command code, and the vendor helpers below
			// then add their details to the same structure.
			ErrInfo.CMDCode = cmd_ReadVerify.IssueRegister[11];
			ErrInfo.ErrorLBA = ulError;

			// alDmy is not declared in this method, so it is a member shared with other methods;
			// each of them replaces it with a new list before use.
			alDmy = new ArrayList();
			if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
				QualenixErrorInfo tmpQualenixErr = new QualenixErrorInfo(m_diScan, m_ptAtaIO, m_Hddinfo, ref alDmy);
				tmpQualenixErr.GetErrorInfo(ref ErrInfo);
			}
			else if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				BrilanixErrorInfo tmpBrilanixErr = new BrilanixErrorInfo(m_diScan, m_ptAtaIO, m_Hddinfo, ref alDmy);
				tmpBrilanixErr.GetErrorInfo(ref ErrInfo);
			}
			// The timestamp is taken after the vendor error details are read.
			ErrInfo.ErrTime = DateTime.Now;
			
			return ulError;
		}
		#endregion
        #endregion Registraion

		#region SetFeature
		public override string SetFeature(byte Sub, byte param)
		{
			StringBuilder strLog = new StringBuilder();
			int iRet = 0;

			ATACommands.SetFeatures SetFeaturesCommand = new ATACommands.SetFeatures(m_diScan);
			// The sub-command and parameter go to Set Features as given, and both appear in hex in
			// the message whether the call passed or failed.
			iRet = SetFeaturesCommand.IssueCommand(m_ptAtaIO, Sub, param);
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				//-Registration Log
				VelviBexEventStruct stEventData;
				stEventData = new VelviBexEventStruct();
				stEventData.Init();
				// A successful Set Features call is also recorded in the drive event log with code
				// 0x3001 and command 0xEF.
				stEventData.usEventCode = 0x3001;
				stEventData.bCmdCode = 0xEF;
				stEventData.bSubCmd = Sub;
				stEventData.bPhyCmd = param;
				// The event recorder's result is not checked; the success message is appended
				// whether or not the event was recorded.
				RecordVelviBexEventLog clsRecvTest = new RecordVelviBexEventLog(m_diScan, m_ptAtaIO, m_Hddinfo);
				clsRecvTest.RecordEvent_SetFeatureVenderFeature(stEventData);

				strLog.Append("Set Features Command Completed !!");
				strLog.Append("( SubCommand = " + Sub.ToString("X2") + 
					"h   Parameter = " + param.ToString("X2") + "h)"); 
				strLog.Append("\r\n");
				
			}
			else
			{
				strLog.Append("Set Features Command Failed !!");
				strLog.Append("( SubCommand = " + Sub.ToString("X2") + 
					"h   Parameter = " + param.ToString("X2") + "h)"); 
				strLog.Append("\r\n");
			}

			return strLog.ToString();
		}
		#endregion

		#region BarePOR
		public override string BarePOR()
		{
			string strMess = "";

			ushort usFT = 0;
			ushort usST = 0;

			byte[] btTskFileVal = new byte[8];
			ATAIdentify cIdentify = new ATAIdentify(m_diScan);

			// The start time is taken once before the loop, so the 30-second limit covers all
			// passes together.
			DateTime dtStart = System.DateTime.Now;
			do
			{
				Application.DoEvents();
				// The same four register values are written on every pass, before the feature and
				// status registers are read back.
				cIdentify.WriteCHRegister(ref m_ptAtaIO, 0xA1);
				cIdentify.WriteCLRegister(ref m_ptAtaIO, 0x89);
				cIdentify.WriteSNRegister(ref m_ptAtaIO, 0x8D);
				cIdentify.WriteSCRegister(ref m_ptAtaIO, 0x5D);

				usFT = (ushort)(cIdentify.ReadFTRegister(ref m_ptAtaIO));
				usST = (ushort)(cIdentify.ReadSTSRegister(ref m_ptAtaIO));

				// The feature value is shifted left by 8 before the compare, so a register low
				// byte of 0x05 compares as 0x0500.
				usFT=(ushort)(usFT<<8);

				if(usFT == 0x0500 && usST == 0x50)
				{
					strMess += "ROM Only POR Executed Successfully\r\n";
					cIdentify.ReadTaskFile(m_ptAtaIO, ref btTskFileVal);
					// Each pair prints two task-file bytes in the labelled order: an error of 0x00
					// and a status of 0x50 give "ER:ST [0050]".
					strMess += "ER:ST [" + btTskFileVal[1].ToString("X2") + btTskFileVal[7].ToString("X2") + "]\r\n";
					strMess += "SN:SC [" + btTskFileVal[3].ToString("X2") + btTskFileVal[2].ToString("X2") + "]\r\n";
					strMess += "CL:CH [" + btTskFileVal[4].ToString("X2") + btTskFileVal[5].ToString("X2") + "]\r\n";
					break;
				}

				// Any status of 0x50 ends the loop and dumps the task file, even when the feature
				// check above did not match.
				if(usST == 0x50)
				{
					cIdentify.ReadTaskFile(m_ptAtaIO, ref btTskFileVal);
					strMess += "ER:ST [" + btTskFileVal[1].ToString("X2") + btTskFileVal[7].ToString("X2") + "]\r\n";
					strMess += "SN:SC [" + btTskFileVal[3].ToString("X2") + btTskFileVal[2].ToString("X2") + "]\r\n";
					strMess += "CL:CH [" + btTskFileVal[4].ToString("X2") + btTskFileVal[5].ToString("X2") + "]\r\n";
					break;
				}

				DateTime dtEnd = System.DateTime.Now;
				TimeSpan tSpan = dtEnd.Subtract(dtStart);
				
				// The loop polls until a match or 30 seconds pass; Application.DoEvents keeps the
				// form responsive while it spins.
				if(tSpan.TotalSeconds > 30.0)
				{
					strMess += "Bare POR Time Out\r\n";
					break ;
				}
			}while(true);
			
			return strMess;
		}
		#endregion

		#region PORCheck
		public override string PORCheck()
		{
			string strMess = "";

			ushort usPowerOnRecord = 0;
			ulong ulErrorLBA = 0;
			ATAIdentify cIdentify = new ATAIdentify(m_diScan);
			// Identify is issued first and its result is not checked. Mode 1 is then selected and
			// the information block read, and mode 0 is restored at the end whatever the values
			// were.
			cIdentify.IssueCommand(m_ptAtaIO);
			SPC_ModeChange cmd_SPC = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo);
			cmd_SPC.IssueCommand(1);
			ushort[] tmpInfo  = cmd_SPC.GetInformationBlock();

			usPowerOnRecord = tmpInfo[0];
			// The error LBA is built from the second word of the information block only.
			ulErrorLBA = (uint)tmpInfo[1];

			// Both values print in hex without padding: a first word of 0x0012 gives "POR ERROR :
			// 12 h".
			strMess += "POR ERROR : " + usPowerOnRecord.ToString("X") + " h\r\n";
			strMess += "ERROR LBA : " + ulErrorLBA.ToString("X") + " h\r\n";

			cmd_SPC.IssueCommand(0);
			
			return strMess;
		}
		#endregion

		#region GetEEPROM
        public override StringBuilder GetEEPROM()
		{
            StringBuilder tmpStr = new StringBuilder();
			int ret = -1;
			BrilanixReadEEPROM cmd_EEPROM = new BrilanixReadEEPROM(m_diScan, m_ptAtaIO, m_Hddinfo);
			// Firmware generation 1 reads the virtual EEPROM. If either read fails, the bare-POR
			// read is tried before returning empty.
			if(m_Hddinfo.FirmwareGeneration != 1)
			{
				ret = cmd_EEPROM.GetEEPROM();
			}
			else
			{
				ret = cmd_EEPROM.GetVirtualEEPROM();
			}

			if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				// The dump form is built with level L10 only to produce text; it is never shown.
				DumpForm frmDump = new DumpForm(0,0,(int)SecurityLevelKind.L10);
				tmpStr.Append(frmDump.GetDump256(cmd_EEPROM.buffer, 0));
			}
			else
			{
				// The bare-POR read is the second attempt after the normal read fails. If it also
				// fails, the returned builder is empty.
				ret = cmd_EEPROM.GetEEPROMforBarePOR(true);
				if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					DumpForm frmDump = new DumpForm(0,0,(int)SecurityLevelKind.L10);
					tmpStr.Append(frmDump.GetDump256(cmd_EEPROM.buffer, 0));
				}
			}

            return tmpStr;
		}
		#endregion

		#region GetRsvAreaMap
        public override StringBuilder GetRsvAreaMap(string sSignature,ref uint[] uidata)
		{
			StringBuilder strLog = new StringBuilder();
			int ret = 0;
			uint[] uiBuffer = new uint[0];
			//##### Reset HDD
			SoftReset cmd_reset = new SoftReset(m_diScan);
			// The drive is soft-reset once, before both inquiry attempts.
			cmd_reset.IssueCommand(m_ptAtaIO);
			//##### Get Disk Map
			DFT_InquiryReservedAreaMapping cmd_InquirRsvArea = new DFT_InquiryReservedAreaMapping(m_diScan);
			// The reserved-area map inquiry is tried up to twice and stops at the first success.
			for(int i=0; i<2; i++)
			{
				ret = cmd_InquirRsvArea.IssueCommand(m_ptAtaIO);
				if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					break;
				}
			}

			if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				ulong ulLBA;
				ushort usLength;
				// The start LBA and the length in sectors are looked up by signature in the
				// inquiry result, and the buffer below is sized from that length.
				ulLBA = cmd_InquirRsvArea.GetLBA(sSignature);
				usLength = cmd_InquirRsvArea.GetLength(sSignature);
				DFT_ReadReservedArea cmd_ReadRsvArea = new DFT_ReadReservedArea(m_diScan);

				// The buffer holds 256 words per sector of the area length.
				uiBuffer = new uint[usLength * 256];

				// These signatures are read with one multi-sector command; every other area is
				// read one sector at a time, stopping on failure.
				if (sSignature == "SDM1" || sSignature == "SDM2" || sSignature == "SDM3" || sSignature == "SDM4" || sSignature == "SDM5" || sSignature == "SDM6"
					|| sSignature == "DMP1" || sSignature == "DMP2" || sSignature == "DMP3" || sSignature == "DMP4" || sSignature == "DMP5" || sSignature == "DMP6"
					|| sSignature == "SVLG" || sSignature == "ELG1" || sSignature == "ELG2" || sSignature == "CHNM" || sSignature == "DIAG")
				{
					ret = cmd_ReadRsvArea.IssueCommand(m_ptAtaIO, ulLBA, usLength, ref uiBuffer);
				}
				else
				{
					for (int i = 0; i < usLength; i++)
					{
						int iBufferOffset;
						iBufferOffset = 256 * i;
						// Sector i is read from ulLBA + i into word offset 256 * i, so the third
						// sector (i = 2) lands at word 512.
						ret = cmd_ReadRsvArea.IssueCommand(m_ptAtaIO, ulLBA + (ulong)i, usLength, iBufferOffset, ref uiBuffer);
						if (ret == (int)TestErrorType.ConstValue.TEST_FAILURE)
						{
							break;
						}
					}

				}
			}

			//Data Change
			byte tmp = 0;
			for (int n = 0; n < uiBuffer.Length; n++)
			{
				// Each 16-bit word is byte-swapped in place: for 0x1234 the high byte 0x12 is
				// saved, the word becomes 0x123400 and then 0x123412. Bits above 16 stay set, so
				// the dump relies on only the low 16 bits being shown.
				tmp = (byte)(uiBuffer[n] >> 8 & 0x000000FF);
				uiBuffer[n] = uiBuffer[n] << 8;
				uiBuffer[n] = uiBuffer[n] | tmp;
			}

			// If the inquiry failed, uiBuffer is still the empty array, so the swap does nothing,
			// the caller gets an empty array and the dump is built from zero words.
			uidata=uiBuffer;

			DumpForm frmDump = new DumpForm(0,0,(int)SecurityLevelKind.L10);
			strLog.Append(frmDump.GetDump256(uiBuffer, 0));

            return strLog;
		}
		#endregion

		#region GetRsvAreaMap
        public override StringBuilder GetRsvAreaMap(int iTableID, ref uint[] uidata)
		{
			ArrayList alDmy = new ArrayList();
			CReservedArea cFWInfo = new CReservedArea(m_diScan, m_ptAtaIO, m_Hddinfo, ref alDmy);
			cFWInfo.SecurityLevel = this.SecurityLevel;
			// The reserved-area reader fills uidata through ref, and the dump is built from
			// whatever it holds afterwards; the reader's return value is not examined.
			cFWInfo.GetReserveAreaData(iTableID, ref uidata);
            StringBuilder str = new StringBuilder();
			DumpForm frmDump = new DumpForm(0,0,(int)SecurityLevelKind.L10);
			str.Append(frmDump.GetDump256(uidata, 0));

			return str;
		}
		#endregion

		#region GetSPCRsvArea
        public override StringBuilder GetSPCRsvArea(ulong ulLBA, int iblock, ref uint[] uiData)
		{
			int ret = -1;
            StringBuilder strLog = new StringBuilder();
			if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				ushort usMode = 3;
				//modechange
				SPC_ModeChange cmd_SPC = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo);
				// Mode 3 is set before the plain sector read below. If it cannot be set, the drive
				// is soft-reset and mode 0 is not sent.
				ret = cmd_SPC.IssueCommand(usMode);
				if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					//read
					ReadSectors cmd_ReadSct = new ReadSectors(m_diScan, m_Hddinfo);
					ret = cmd_ReadSct.IssueCommand(m_ptAtaIO, ulLBA, iblock);
					if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						// The dump is shown only on a successful read; the mode is set back to 0
						// whether the read passed or failed.
						DumpForm frmDump = new DumpForm(0,0,(int)SecurityLevelKind.L10);
						strLog.Append(frmDump.GetDump256(cmd_ReadSct.uiBuffer, 0));
						// uiData is assigned only when the read succeeds; otherwise the caller's
						// array is left as it was and the returned text is empty.
						uiData = cmd_ReadSct.uiBuffer;
					}
					else
					{
						SoftReset  cmd_SoftReset = new SoftReset(m_diScan);
						cmd_SoftReset.IssueCommand(m_ptAtaIO);
					}
					//endmodechange
					cmd_SPC.IssueCommand(0);
				}
				else
				{
					SoftReset  cmd_SoftReset = new SoftReset(m_diScan);
					cmd_SoftReset.IssueCommand(m_ptAtaIO);
				}

			}
			return strLog;
		}
		#endregion

		#region GetRsvZoneInfo
        public override StringBuilder GetRsvZoneInfo()
		{
			#region 初期設定
			int iZoneOffset = 0x0F6E;
			int iZoneNoOffset = 0x11AE;
			#endregion
			int ret = 0;
			int dCnt = 0;
			int dCnt2 = 0;
			uint[] data = new uint[0];
			StringBuilder cStr = new StringBuilder();

			//##### Reset HDD
			SoftReset cmd_reset = new SoftReset(m_diScan);
			DFT_InquiryReservedAreaMapping cmd_InquirRsvArea = new DFT_InquiryReservedAreaMapping(m_diScan);
			// The reset comes before each inquiry attempt, up to two tries.
			for(int i=0; i<2; i++)
			{
				cmd_reset.IssueCommand(m_ptAtaIO);
				ret = cmd_InquirRsvArea.IssueCommand(m_ptAtaIO);
				if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					break;
				}
			}

			if(ret == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				//##### Read Zone Data
				ulong ulLBA;
				ushort usLength;

				ulLBA = cmd_InquirRsvArea.GetLBA("ZONE");
				usLength = cmd_InquirRsvArea.GetLength("ZONE");
				DFT_ReadReservedArea cmd_ReadRsvArea = new DFT_ReadReservedArea(m_diScan);
				// With a ZONE length of 9 sectors, data holds 2304 words and tmpbuf 4608 bytes.
				// The zone count at 0x11AE (4526) needs at least 4527 bytes, which is 9 sectors.
				data = new uint[usLength * 256];
				for (int i = 0; i < usLength; i++)
				{
					int iBufferOffset;
					iBufferOffset = 256 * i;
					// Each sector's result overwrites ret and is not checked, so every sector is
					// attempted even after one fails.
					ret = cmd_ReadRsvArea.IssueCommand(m_ptAtaIO, ulLBA + (ulong)i, usLength, iBufferOffset, ref data);

				}

				//##### BYTE Swap
				byte[] tmpbuf = new byte[data.Length * 2];
				// The swap here puts the low byte first, so tmpbuf holds the sector in
				// little-endian byte order, the order the zone table offsets below expect.
				for(dCnt = 0; dCnt < data.Length; dCnt++)
				{
					// For example, the word 0x1234 becomes the bytes 0x34 then 0x12, the opposite
					// of the high-byte-first splits used elsewhere in this class.
					tmpbuf[dCnt * 2] = (byte)(data[dCnt] & 0x00FF);
					tmpbuf[dCnt * 2 + 1] = (byte)(data[dCnt] >> 8);
				}

				//##### Dump zone table
				int iOfs = iZoneOffset;
				uint uiZoneValue = 0;
				// The zone count byte sits at 0x11AE in the swapped buffer; each zone takes 24
				// values of 4 bytes. For 3 zones, 72 values are read from 0x0F6E up to 0x0F6E + 71
				// * 4 + 3.
				byte btZoneNo = tmpbuf[iZoneNoOffset];
				int iZoneNum = btZoneNo * 24;
				cStr.Append("\r\n");
				for (dCnt = 0; dCnt < iZoneNum; dCnt++)
				{
					dCnt2 = iOfs + dCnt * 4;
					// Each value is assembled little-endian: bytes 0x10 0x27 0x00 0x00 give 10000.
					uiZoneValue = (uint)tmpbuf[dCnt2];
					uiZoneValue = uiZoneValue + ((uint)tmpbuf[dCnt2 + 1] << 8);
					uiZoneValue = uiZoneValue + ((uint)tmpbuf[dCnt2 + 2] << 16);
					uiZoneValue = uiZoneValue + ((uint)tmpbuf[dCnt2 + 3] << 24);
					cStr.Append(String.Format("{0,8}",uiZoneValue));
					cStr.Append("\r\n");
				}
			}

            return cStr;
		}
		#endregion

		#region ShowBitFlip
		public override string ShowBitFlip(System.Windows.Forms.IWin32Window form,int iRestrict)
		{
			m_Hddinfo.ziData = new ZoneInfo();
            int iRet;

            CZoneInformation clsZoneInformation = new CZoneInformation(m_diScan, m_ptAtaIO, m_Hddinfo);
			// The zone reader fills its own m_ziData through ref, and that is copied to the shared
			// drive info only on success; on failure ziData stays the empty ZoneInfo set above.
			iRet = clsZoneInformation.GetZoneInformation(ref clsZoneInformation.m_ziData);
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				m_Hddinfo.ziData = clsZoneInformation.m_ziData;
				// The boolean tells the bit-flip form whether valid zone data was obtained. Both
				// forms are modal and owned by the caller's window.
				BitFlipForms.BitFlipForm clsBitFlip = new BitFlipForms.BitFlipForm(m_diScan, m_ptAtaIO, m_Hddinfo, true, iRestrict);
				clsBitFlip.ShowDialog(form);
			}
			else
			{
				BitFlipForms.BitFlipForm clsBitFlip = new BitFlipForms.BitFlipForm(m_diScan, m_ptAtaIO, m_Hddinfo, false, iRestrict);
				clsBitFlip.ShowDialog(form);
			}
			return "";
		}
		#endregion

		#region ModeChange
		public override int ModeChange(byte mode)
		{
			int iRet = -1;
			//Read Twice
			SPC_ModeChange cmdModeChange = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo);
			// The mode change is tried up to twice, stopping at the first success.
			for (int i=0;i<2;i++)
			{
				iRet = cmdModeChange.IssueCommand(mode);
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					break;
			}
			return iRet;
		}
		#endregion

		#region SpinUp
		public override int SpinUp()
		{
			int iRet = -1;
			//Issue Soft Reset
			SoftReset cmd_Soft = new SoftReset(m_diScan);
			cmd_Soft.IssueCommand(m_ptAtaIO);

			SetFeatures cmd_SetFeatures = new SetFeatures(m_diScan);
			//Get Identify
			ATAIdentify cmd_Identify = new ATAIdentify(m_diScan);
			iRet = cmd_Identify.IssueCommand(m_ptAtaIO);
			// The task file read after identify is stored in m_Hddinfo.btTskFileVal, where later
			// commands built from the drive info can see it.
			cmd_Identify.ReadTaskFile(m_ptAtaIO, ref m_Hddinfo.btTskFileVal);
			//Check Standby time
			if(cmd_Identify.usStandbyMode==0x37C8 || cmd_Identify.usStandbyMode==0x738C)
			{
				//Standby timer disabled
				cmd_SetFeatures.IssueCommand(m_ptAtaIO, (byte)0x07, (byte)0x00);
				iRet = cmd_Identify.IssueCommand(m_ptAtaIO);
			}
			//SpinUP Command
			cmd_SetFeatures.IssueCommand(m_ptAtaIO, (byte)0x90, (byte)0x03);
						
							   
			// The returned code is that of the last identify; the results of the Set Features
			// calls are not part of it.
			return iRet;
		}
		#endregion

		#region SpinDown
		/// <summary>
		/// Issues a single standby immediate command and returns its code, with no soft reset or
		/// identify as in SpinUp.
		/// </summary>
		public override int SpinDown()
		{
			int iRet = -1;

			//Send Standby Introduced command
			StandbyImmediate cmdSBT_Immediate = new StandbyImmediate(m_diScan);
			iRet = cmdSBT_Immediate.IssueCommand(m_ptAtaIO);
								
			return iRet;		
		}
		#endregion

		#region TranslateSkew
		public override int TranslateSkew(byte bFlag, ref CHSRecord chsData)
		{
			int iRet = 0;
			uint uiDestSct = 0;
			uint uiSrcSct = 0;

			// With flag 1 the source sector is kept in uiPSN and the result replaces uiSct;
			// otherwise only uiPSN receives the result.
			if(bFlag == 1)
			{
				uiSrcSct = chsData.uiSct;
			}
			//EngMode
			EngineeringMode cmd_Eng = new EngineeringMode(m_diScan);
			//Reg
			NativeMode cmd_Reg = new NativeMode(m_diScan);
			//SCN Convert
			ReadSkewedAddress cmd_Skew = new ReadSkewedAddress(m_diScan);

			SetUpperNativeAddress cmd_UpNativeAddr = new SetUpperNativeAddress(m_diScan);

			//Set Engmode
			iRet = cmd_Eng.IssueCommand(m_ptAtaIO, "ON");
			// Native mode is switched off before engineering mode, the reverse of the order they
			// were turned on.
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				//Reg Set
				iRet = cmd_Reg.IssueCommand(m_ptAtaIO, "ON");
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					// Model types 10 and above first set the upper native address and read the
					// physical sector through the SNA variant.
					if (m_Hddinfo.ModelType >= 10)
					{
						// The skew read's result overwrites the upper native address result, so
						// only the skew read decides what happens next and what is returned.
						iRet = cmd_UpNativeAddr.IssueCommand(m_ptAtaIO, chsData);
					}

					//SCN Convert
					iRet = cmd_Skew.IssueCommand(m_ptAtaIO, chsData, bFlag);
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						if (m_Hddinfo.ModelType >= 10)
						{
							uiDestSct = cmd_Skew.GetPhySectorSNA(m_ptAtaIO);
						}
						else
						{
							uiDestSct = cmd_Skew.GetPhySector(m_ptAtaIO);
						}


						if(bFlag == 1)
						{
							chsData.uiSct = uiDestSct;
							chsData.uiPSN = uiSrcSct;
						}
						else
						{
							chsData.uiPSN = uiDestSct;
						}
					}

					//RegSet Off
					cmd_Reg.IssueCommand(m_ptAtaIO, "OFF");
				}

				//EngMode Off
				cmd_Eng.IssueCommand(m_ptAtaIO, "OFF");
			}
			
			// The returned code is that of the last checked step; the results of the OFF commands
			// are not included.
			return iRet;
		}
		#endregion

		#region WritePlist
		public override string WritePlist(string path)
		{
			string str = "";

			//Binary LogFile Class
			BinaryLogFile bl = new BinaryLogFile();

			//Get Fullsize
			System.IO.FileStream rd = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			
			// Streamsize
			byte[] Data = new byte[(int)rd.Length];  
			// The file length is halved into words, so a 100-byte file gives 50 words; ReadBytes
			// then fills Data with the file contents.
			uint[] uiData = new uint[Data.Length / 2];

			Data = bl.ReadBytes(Data.Length, rd);

			for(int i = 0; i < uiData.Length; i++)
			{
				// File bytes are paired big-endian into words: bytes 0x12 0x34 become 0x1234. An
				// odd trailing byte is dropped.
				uiData[i] = Data[1 + i * 2];
				uiData[i] += (UInt32)(Data[i * 2] << 8);
			}

			// pcslistdata type define
			CHSRecord[] chsData = new CHSRecord[0];


			// For mul head drive

			if(m_Hddinfo.ziData.uiNumPhyHd >= 2)
			{
				// Write cyliner and sector
				// Pcslist write to Each head
				chsData = new CHSRecord[4];
			}   
			else  
			{
				// Single head drive
				chsData = new CHSRecord[2];
			}

			// The record count follows the head count in m_Hddinfo.ziData as last stored, for
			// example by GetDefectMapLog or ShowBitFlip: two locations for one head, four for two
			// or more.
			for(int i = 0; i < chsData.Length; i++)
			{
				chsData[i] = new CHSRecord();
			}

			#region PlistData_Original
			// The Apollo category keeps the list at sector 1, other categories at sector 67, on
			// cylinders 0 and 2 of each head. ReadPlist must use the same table.
			if(m_Hddinfo.Category == (int)DriveProductTypeFlag.Apollo)
			{
				chsData[0].ulCyl = 0x00;
				chsData[0].uiSct = 1;
				chsData[0].btHd =  0x00;

				chsData[1].ulCyl = 0x02;
				chsData[1].uiSct = 1;
				chsData[1].btHd =  0x00;

				if(m_Hddinfo.ziData.uiNumPhyHd >= 2)
				{
					chsData[2].ulCyl = 0x00;
					chsData[2].uiSct = 1;
					chsData[2].btHd =  0x01;

					chsData[3].ulCyl = 0x02;
					chsData[3].uiSct = 1;
					chsData[3].btHd =  0x01;
				}
			}
			else
			{
				chsData[0].ulCyl = 0x00;
				chsData[0].uiSct = 67;
				chsData[0].btHd =  0x00;

				chsData[1].ulCyl = 0x02;
				chsData[1].uiSct = 67;
				chsData[1].btHd =  0x00;

				if(m_Hddinfo.ziData.uiNumPhyHd >= 2)
				{
					chsData[2].ulCyl = 0x00;
					chsData[2].uiSct = 67;
					chsData[2].btHd =  0x01;

					chsData[3].ulCyl = 0x02;
					chsData[3].uiSct = 67;
					chsData[3].btHd =  0x01;
				}
			}
			#endregion
			
			int iLoop = 0;
			
			// Writes go ahead only for at most 32 sectors (256 words each); for example, a 16 KB
			// file gives 8192 words and 32 sectors.
			int nSector = uiData.Length / 256;
			// Integer division drops a partial sector: 50 words give 0 sectors and 300 words give
			// 1, and both pass the limit.
			if(nSector <= 32)
			{
				#region PlistWrite_Original
				SoftReset cmd_Soft = new SoftReset(m_diScan);
			
				// set engmode
				EngineeringMode cmdEng = new EngineeringMode(m_diScan);
			
				// Reg change cmd
				NativeMode cmdReg =  new NativeMode(m_diScan);

				// Write sector cmd
				QualenixWriteSectors cmdWrSct = new QualenixWriteSectors(m_diScan, m_Hddinfo);

				// The whole word array goes to the writer, and nSector tells it how many sectors
				// to write.
				cmdWrSct.uiBuffer =  uiData;

				// Engmode On
				iLoop = cmdEng.IssueCommand(m_ptAtaIO, "ON");
								
				if(iLoop == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					// Reg on
					iLoop = cmdReg.IssueCommand(m_ptAtaIO, "ON");
								
					if(iLoop == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						foreach(CHSRecord chsval in chsData)
						{
							// The same buffer is written to every head location; a failed write is
							// followed by a soft reset before the next location is tried.
							iLoop = cmdWrSct.IssueCommand(m_ptAtaIO, chsval, nSector, true);
							if(iLoop != (int)TestErrorType.ConstValue.TEST_SUCCESS)
							{
								cmd_Soft.IssueCommand(m_ptAtaIO);
							}
						}
					
						// Reg off
						cmdReg.IssueCommand(m_ptAtaIO, "OFF");									
					}
					// Engmode off
					cmdEng.IssueCommand(m_ptAtaIO, "OFF");
				}
				#endregion
			}
			else
			{
				// Write max 32 Sector
				iLoop = (int)TestErrorType.ConstValue.TEST_FAILURE;
			}

			// The returned text is always empty; iLoop holds the last step's result but is not
			// returned.
			return str;
		}
		#endregion

		#region ReadPlist
		public override string ReadPlist(string path)
		{
			string str = "";
			int iRet = 0;
			CHSRecord[] chsData = new CHSRecord[0];

			if(m_Hddinfo.ziData.uiNumPhyHd >= 2)
			{
				// Write cyliner and sector
				// Pcslist write to Each head
				chsData = new CHSRecord[4];
			}   
			else  
			{
				// Single head drive
				chsData = new CHSRecord[2];
			}

			for(int i = 0; i < chsData.Length; i++)
			{
				chsData[i] = new CHSRecord();
			}

			// These locations must stay identical to those in WritePlist, or the tool reads back
			// something other than what it wrote.
			if(m_Hddinfo.Category == (int)DriveProductTypeFlag.Apollo)
			{
				chsData[0].ulCyl = 0x00;
				chsData[0].uiSct = 1;
				chsData[0].btHd =  0x00;

				chsData[1].ulCyl = 0x02;
				chsData[1].uiSct = 1;
				chsData[1].btHd =  0x00;

				if(m_Hddinfo.ziData.uiNumPhyHd >= 2)
				{
					chsData[2].ulCyl = 0x00;
					chsData[2].uiSct = 1;
					chsData[2].btHd =  0x01;

					chsData[3].ulCyl = 0x02;
					chsData[3].uiSct = 1;
					chsData[3].btHd =  0x01;
				}
			}
			else
			{
				chsData[0].ulCyl = 0x00;
				chsData[0].uiSct = 67;
				chsData[0].btHd =  0x00;

				chsData[1].ulCyl = 0x02;
				chsData[1].uiSct = 67;
				chsData[1].btHd =  0x00;

				if(m_Hddinfo.ziData.uiNumPhyHd >= 2)
				{
					chsData[2].ulCyl = 0x00;
					chsData[2].uiSct = 67;
					chsData[2].btHd =  0x01;

					chsData[3].ulCyl = 0x02;
					chsData[3].uiSct = 67;
					chsData[3].btHd =  0x01;
				}
			}

			// uiData receives one sector of 0x100 words from each successful header read.
			uint[] uiData = new uint[0x100];

			byte[] btData = new byte[0x100];

			// Translate byte case
			UInt32 uiRem;
			byte btRead = 0;
			long lPListLen = 0;
			CPlistData clsPlData = new CPlistData(m_diScan, m_ptAtaIO, m_Hddinfo);
			int iCount = 0;

			EngineeringMode cmd_ENG = new EngineeringMode(m_diScan);

			NativeMode cmd_NAT = new NativeMode(m_diScan);

			//Eng mode
			iRet = cmd_ENG.IssueCommand(m_ptAtaIO, "ON");
			
			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				//Set Native 
				iRet = cmd_NAT.IssueCommand(m_ptAtaIO, "ON");

				ReadSectors cmd_ReadSector;

				foreach(CHSRecord tmp in chsData)
				{
					// Data read
					cmd_ReadSector = new ReadSectors(m_diScan, m_Hddinfo);
					// Each location is first read as one sector to get the list header. A location
					// whose read fails is skipped and produces no file.
					iRet = cmd_ReadSector.IssueCommand(m_ptAtaIO, tmp, 1);

					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
                        Array.Copy(cmd_ReadSector.uiBuffer, 0, uiData, 0, 0x100);

						//Get Defect list length
						btData = clsPlData.Copy512bData(uiData, 0, 0x100);

						lPListLen = clsPlData.GetDefectLen(btData);

						// The remainder rounds the length up to whole 512-byte sectors: 1000 bytes
						// leave 488, so 24 are added and 2 sectors are read. An exact multiple
						// such as 1024 adds a full 512 and gives 3. The count is cast to byte, so
						// 256 sectors or more wrap around.
						clsPlData.pdmData.uiMapLength = (uint)lPListLen;

						// 512Byte Rem
						uiRem = (uint)(0x200 - (lPListLen % 0x200));
					
						// Read setctor cnt = (Remainder + List len) / 512 Byte
						btRead = (byte)((lPListLen + uiRem) / 0x200);

						// Words 2 to 14 of the header sector are copied into the 13 zone entries.
						clsPlData.pdmData.ulZoneBuff = new ulong[13];

						for(int i = 0; i < clsPlData.pdmData.ulZoneBuff.Length; i++)
						{
							clsPlData.pdmData.ulZoneBuff[i] = cmd_ReadSector.uiBuffer[2+i];
						}

						// ReadSector (P List) (127KB + 512Byte)
						iRet = cmd_ReadSector.IssueCommand(m_ptAtaIO, tmp, btRead, true);

						// Cyliner, Head, Sector - 00, 00, 00

						BinaryLogFile clsBinLog = new BinaryLogFile();

						// Each header location gets its own file, named from the path plus "00"
						// and a running index; only successful reads advance the index.
						System.IO.FileStream clsLog = new System.IO.FileStream(path + "00" + iCount, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
						// The second read's result is not checked before the file is written. The
						// buffer is saved high byte first, so the word 0x1234 is stored as 0x12
						// then 0x34. With path "plist" the files are "plist000", "plist001" and so
						// on.
						byte[] clsWrite = new byte[cmd_ReadSector.uiBuffer.Length * 2];
				
						for(int i = 0; i < cmd_ReadSector.uiBuffer.Length; i++)
						{
							clsWrite[i * 2 + 1] = (byte)(cmd_ReadSector.uiBuffer[i] & 0xFF);
							clsWrite[i * 2] = (byte)((cmd_ReadSector.uiBuffer[i] >> 8) & 0xFF);
						}
						clsBinLog.WriteBuffer(clsWrite, clsLog);
						clsLog.Close();
						// Cyliner, Head, Sector - 00, 00, (iCount)
						iCount++;
					}
				}

				// Native mode reset
				iRet = cmd_NAT.IssueCommand(m_ptAtaIO, "OFF");
				//Eng mode off
				iRet = cmd_ENG.IssueCommand(m_ptAtaIO, "OFF");
			}

			// The returned text is always empty; the data goes only to the files.
			return str;
		}
		#endregion

		#region IniGList
		public override string IniGList()
		{
			int iRet;
			string strMess = "";
			double dProgress = 0;

			QualenixGListClear cmd_Clear = new QualenixGListClear(m_diScan, m_ptAtaIO, m_Hddinfo);

			// On failure the Qualenix error details are read into a local structure; the method
			// returns an empty string in every case.
			iRet = cmd_Clear.InitializeDefectMap(ref dProgress);
			if(iRet != (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				CHSRecord stData;
				stData = new CHSRecord();

				ErrorInfoStruct stErrInfo;
				stErrInfo = new ErrorInfoStruct();
				
				QualenixErrorInfo st = new QualenixErrorInfo(m_diScan, m_ptAtaIO, m_Hddinfo);
				iRet = st.GetErrorInfo(ref stErrInfo);
			}

			return strMess;
		}
		#endregion

		#region MergeGtoP
		public override string MergeGtoP()
		{
			string strMess = "";
			int iRet = 0;

			if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
				ArrayList alArrayList = new ArrayList();
				CGlistData clsGListA = new CGlistData(m_diScan, m_ptAtaIO, m_Hddinfo);
				iRet = clsGListA.GetGlistData(m_Hddinfo.ModelName);
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
                    int sizeX = clsGListA.m_gdGrownDefectMap.GetLength(0);
                    for (int j = 0; j < sizeX; j++)
					{
                        // Entries flagged 0x00 or 0xFF are skipped; only the rest are merged into
                        // the P-list.
                        if (clsGListA.m_gdGrownDefectMap[j].daDefect.btFlg != 0x00 && clsGListA.m_gdGrownDefectMap[j].daDefect.btFlg != 0xFF)
                        {
                            alArrayList.Add(clsGListA.m_gdGrownDefectMap[j].daDefect);
                        }
                    }
				}

				// The P-list is read whether or not the G-list read succeeded, so a failed G-list
				// read merges an empty list. Other product types do nothing, and the returned text
				// is always empty.
				CPlistData clsPListA = new CPlistData(m_diScan, m_ptAtaIO, m_Hddinfo);
				iRet = clsPListA.GetPlistData(m_Hddinfo.ModelName);
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					iRet = clsPListA.MergeGListToPlist(ref alArrayList);
				}
			}
		
			return strMess;
		}
		#endregion

		#region GetRsrvData
		public override string GetRsrvData(ulong ulLBA, int iIdx, int iLen)
		{
			int iRet = 0;
			string strData = "";

            byte[] bytTemp = new byte[0];
            StringBuilder sb = new StringBuilder();
			if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)			//Apollo2 is not support
			{
				DFT_ReadReservedArea cmd_ReadRsvArea = new DFT_ReadReservedArea(m_diScan);
				// One reserved-area sector at ulLBA is requested. Its bytes fill m_ReadBuffer, and
				// the requested slice is returned as hex.
				iRet = cmd_ReadRsvArea.IssueCommand(m_ptAtaIO, ulLBA, 1);
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					// Bytes are split high byte first, so the word 0x0AFF gives 0x0A then 0xFF,
					// and the hex text for those two bytes is "0AFF".
					bytTemp = new byte[cmd_ReadRsvArea.uiBuffer.Length * 2];
					for(int j = 0; j < cmd_ReadRsvArea.uiBuffer.Length; j++)
					{
						bytTemp[j * 2] = (byte)(cmd_ReadRsvArea.uiBuffer[j] >> 8);
						bytTemp[j * 2 + 1] = (byte)(cmd_ReadRsvArea.uiBuffer[j] & 0x00FF);
					}
					m_ReadBuffer = bytTemp;
					// iIdx + iLen must not pass the end of the buffer, or the index throws.
					for (int j = iIdx; j < iIdx + iLen; j++)
					{
						strData += bytTemp[j].ToString("X2");
					}
				}
				// If the reserved-area read fails, the sector is read again in mode 3 as a plain
				// sector, and the mode is set back to 0 afterwards.
				if(iRet != (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					SPC_ModeChange clsSPCModeChange = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo);
					iRet = clsSPCModeChange.IssueCommand(3);
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						//read
						ReadSectors cmd_ReadSct = new ReadSectors(m_diScan, m_Hddinfo);
						iRet = cmd_ReadSct.IssueCommand(m_ptAtaIO, ulLBA, 1);
						if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
						{
							bytTemp = new byte[cmd_ReadSct.uiBuffer.Length * 2];
							for(int j = 0; j < cmd_ReadSct.uiBuffer.Length; j++)
							{
								bytTemp[j * 2] = (byte)(cmd_ReadSct.uiBuffer[j] >> 8);
								bytTemp[j * 2 + 1] = (byte)(cmd_ReadSct.uiBuffer[j] & 0x00FF);
							}
							m_ReadBuffer = bytTemp;
							for (int j = iIdx; j < iIdx + iLen; j++)
							{
								strData += bytTemp[j].ToString("X2");
							}
						}
						else
						{
							SoftReset  cmd_SoftReset = new SoftReset(m_diScan);
							cmd_SoftReset.IssueCommand(m_ptAtaIO);
						}
						//endmodechange
						clsSPCModeChange.IssueCommand(0);
					}
					else
					{
						SoftReset  cmd_SoftReset = new SoftReset(m_diScan);
						cmd_SoftReset.IssueCommand(m_ptAtaIO);
					}
				}
			}
			
			// Non-AXP drives, and reads that fail on both paths, return an empty string.
			return strData;
		}
		#endregion

		#region SetRsrvData
        /// <summary>
        /// Unlike GetRsrvData, the edit always goes through mode 3 and a plain sector read, with no
        /// reserved-area read first.
        /// </summary>
        public override string SetRsrvData(ulong ulLBA, int iIdx, int iLen, string strValue, bool blIdentify)
		{
			int iRet = 0;
			int iBufferCnt = 0;
			string strData = "";

            byte[] bytTemp = new byte[0];
            StringBuilder sb = new StringBuilder();
			if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)			//Apollo2 is not support
			{
				SPC_ModeChange clsSPCModeChange = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo);
				iRet = clsSPCModeChange.IssueCommand(3);
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					//read
					ReadSectors cmd_ReadSct = new ReadSectors(m_diScan, m_Hddinfo);
					iRet = cmd_ReadSct.IssueCommand(m_ptAtaIO, ulLBA, 1);
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						bytTemp = new byte[cmd_ReadSct.uiBuffer.Length * 2];
						for(int j = 0; j < cmd_ReadSct.uiBuffer.Length; j++)
						{
							bytTemp[j * 2] = (byte)(cmd_ReadSct.uiBuffer[j] >> 8);
							bytTemp[j * 2 + 1] = (byte)(cmd_ReadSct.uiBuffer[j] & 0x00FF);
						}
						// The bytes read are kept in m_ReadBuffer and patched there, so
						// GetReadBuffer returns the written image.
						m_ReadBuffer = bytTemp;
						// The size of the WriteSectors buffer decides how many bytes of
						// m_ReadBuffer are joined back into words below.
						WriteSectors cmd_WriteSct = new WriteSectors(m_diScan,m_Hddinfo);

						//Buffer Data Change
						if (blIdentify == true)
						{
							for (int i = iIdx; i < iIdx + iLen; i++)
							{
								if (i % 2 == 0)
									m_ReadBuffer[i + 1] = Convert.ToByte(strValue.Substring(iBufferCnt * 2, 2), 16);
								else
									m_ReadBuffer[i - 1] = Convert.ToByte(strValue.Substring(iBufferCnt * 2, 2), 16);
								iBufferCnt++;
							}
						}
						else
						{
							for (int i = iIdx; i < iIdx + iLen; i++)
							{
								m_ReadBuffer[i] = Convert.ToByte(strValue.Substring(iBufferCnt * 2, 2), 16);
								iBufferCnt++;
							}
						}
						for (int i = 0; i < cmd_WriteSct.uiBuffer.Length; i++)
						{
							cmd_WriteSct.uiBuffer[i] = (uint)m_ReadBuffer[i * 2] << 8;
							cmd_WriteSct.uiBuffer[i] += m_ReadBuffer[i * 2 + 1] & 0x00FFu;
						}
						//Write
						iRet = cmd_WriteSct.IssueCommand(m_ptAtaIO, ulLBA, 1);
						if (iRet != (int)TestErrorType.ConstValue.TEST_SUCCESS)
						{
							SoftReset  cmd_SoftReset = new SoftReset(m_diScan);
							cmd_SoftReset.IssueCommand(m_ptAtaIO);
						}
					}

					//endmodechange
					clsSPCModeChange.IssueCommand(0);
				}
				else
				{
					SoftReset  cmd_SoftReset = new SoftReset(m_diScan);
					cmd_SoftReset.IssueCommand(m_ptAtaIO);
				}
			}
			
			// strData is never filled here, so the method always returns an empty string; the
			// result can be seen only through GetReadBuffer.
			return strData;
		}
		#endregion

		#region ReadPhysicalCHS
        public override StringBuilder ReadPhysicalCHS(CHSRecord chs, int icnt)
		{
			int iRet = -1;

            StringBuilder sb = new StringBuilder();
			if (m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)			//Apollo2 is not support
			{
				EngineeringMode cmd_EngMode = new EngineeringMode(m_diScan);
				NativeMode cmd_NatMode = new NativeMode(m_diScan);
				ReadSectors cmd_Read = new ReadSectors(m_diScan, m_Hddinfo);

				iRet = cmd_EngMode.IssueCommand(m_ptAtaIO, "ON");
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					iRet = cmd_NatMode.IssueCommand(m_ptAtaIO, "ON");
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						// The dump is appended whatever the read returned, using the reader's
						// buffer as it stands; native mode is then turned off before engineering
						// mode.
						iRet = cmd_Read.IssueCommand(m_ptAtaIO, chs, icnt);
						DumpForm frmDump = new DumpForm(50,50,this.SecurityLevel);
						sb.Append(frmDump.GetDump256(cmd_Read.uiBuffer, 0) + "\r\n");
						cmd_NatMode.IssueCommand(m_ptAtaIO, "OFF");
					}
					// Engineering mode is switched off whenever it was switched on, even if native
					// mode could not be set.
					iRet = cmd_EngMode.IssueCommand(m_ptAtaIO, "OFF");
				}
			}
			
			return sb;
		}
		#endregion

		#region RunTestClass
        public override StringBuilder RunTestClass(string stClassName)
		{
            StringBuilder strErrorMessage = new StringBuilder();
			ATATests tempSeq;
			TestConditionStruct stCondition = new TestConditionStruct();
			// テスト条件を仮決め
			switch (stClassName)
			{
				case "CHECKWRITEABORTINEVENTLOG":
					tempSeq = new ATATestSequence.CheckEventLogTest(m_diScan, m_ptAtaIO, m_Hddinfo);

					// Class names must match exactly and in upper case; an unknown name returns an
					// empty builder. Each sequence's error log is read after RunThread returns.
					tempSeq.SetParameters(stCondition);
					tempSeq.RunThread();
					strErrorMessage.Append(tempSeq.GetErrorLog());
					break;
				case "CHECKDEFMAPREASENTRY":
					tempSeq = new ATATestSequence.CheckDefectMapReassignEntryTest(m_diScan, m_ptAtaIO, m_Hddinfo);
					stCondition.TestOption1 = 13;
					
					tempSeq.SetParameters(stCondition);
				
					tempSeq.RunThread();
					strErrorMessage.Append(tempSeq.GetErrorLog());
					break;
				case "EVENTLOG":

					tempSeq = new ATATestSequence.SMARTRDERRLOG(m_diScan, m_ptAtaIO, m_Hddinfo);
					tempSeq.SetParameters(stCondition);
					tempSeq.RunThread();
					strErrorMessage.Append(tempSeq.GetErrorLog());
					break;
				case "CLEARSELFTESTLOG":
					tempSeq = new ATATestSequence.DriveSelfTestLogClear(m_diScan, m_ptAtaIO, m_Hddinfo);
					tempSeq.SetParameters(stCondition);
					tempSeq.RunThread();
					strErrorMessage.Append(tempSeq.GetErrorLog());
					break;
				case "RDPERFORMANCE":

					// RDPERFORMANCE and SUNSPECIAL skip SetParameters, so those sequences run with
					// the settings they were built with.
					tempSeq = new ATATestSequence.AppleINDYSimulation(m_diScan, m_ptAtaIO, m_Hddinfo, (byte)5);
					tempSeq.RunThread();
					strErrorMessage.Append(tempSeq.GetErrorLog());
					break;
				case "SUNSPECIAL":
					tempSeq = new CheckEventandRDM(m_diScan, m_ptAtaIO, m_Hddinfo);
					tempSeq.RunThread();
					strErrorMessage.Append(tempSeq.GetErrorLog());
					break;
				default:
					break;

			}
			return strErrorMessage;
		}
		#endregion

		#region GetReadLogExtBuffer
		public override StringBuilder GetReadLogExtBuffer(uint numOfSector, uint offset,byte address)
		{
			alDmy = new System.Collections.ArrayList();
			StringBuilder sb = new StringBuilder();

			ReadLogEXT cmd_ReadLogExt = new ReadLogEXT(m_diScan, m_Hddinfo, ref alDmy);
			// The read's return code is not checked; the dump below is built from the buffer as it
			// stands.
			cmd_ReadLogExt.IssueCommand(m_ptAtaIO, numOfSector, offset, address);
			
			DumpForm frmDump = new DumpForm(0,0,(int)SecurityLevelKind.L10);
			sb.Append(frmDump.GetDump256(cmd_ReadLogExt.uiBuffer, 0));

			// For log 0xB1 a byte-swapped copy is built but not used.
			if(address == 0xB1)
			{
				uint[] data = new uint[cmd_ReadLogExt.uiBuffer.Length];
				for (int i = 0; i < data.Length; i++)
				{
					// Bytes are exchanged: 0x1234 becomes 0x3412.
					data[i] = (cmd_ReadLogExt.uiBuffer[i]&0xff)<<8;
					data[i] += cmd_ReadLogExt.uiBuffer[i]>>8;
				}
			}
			else if(address == (int)HostMemoryIDFlag.ERROR_LOG)
			{
				// For the error-log address, the decoded entries are appended after the raw dump
				// in the same builder.
				SMART clsSMARTFunction = new SMART(m_diScan,m_ptAtaIO, m_Hddinfo, ref alDmy);
				stSMARTErrLog[] stSEL = clsSMARTFunction.ReadErrLogExt(cmd_ReadLogExt.uiBuffer);
				stSMARTLogHeader stSLH = clsSMARTFunction.stSLH;

				clsSMARTFunction.BrilanixReadErrLogExtOut(stSEL , stSLH, ref sb);
			}
			return sb;
		}
		#endregion

		#region ClearSMARTErrorLogSector
        public override StringBuilder ClearSMARTErrorLogSector(byte bTarget, uint uiLength)
		{
			int iRet = 0;
			StringBuilder sb = new StringBuilder();

			if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.ADISC)
			{
				sb.Append("Not Supported.");
			}
			else if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				alDmy = new ArrayList();
				WriteLogEXT cmd_WriteLog = new WriteLogEXT(m_diScan, m_Hddinfo, ref alDmy);
				// uiLength sectors are written at offset 0 of log bTarget. Success returns an
				// empty builder; only busy and other failures add text.
				iRet = cmd_WriteLog.IssueCommand(m_ptAtaIO, uiLength, 0x00, bTarget);
				if(iRet != (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					if(iRet == (int)TestErrorType.ConstValue.TEST_BUSY)
					{
						sb.Append("Write Log Sector Commang Busy...");
					}
					else
					{
						sb.Append("Write Log Sector Commang Fail...");
					}
				}
			}
			
			return sb;
		}
		#endregion

		#region GetERPParameter
        public override StringBuilder GetERPParameter(ref TaskFileRegStruct Get_TF)
		{
			StringBuilder sb = new StringBuilder();

			alDmy = new ArrayList();
			// Get_TF is replaced with a new structure before the command, so the caller's earlier
			// values are never sent and are lost even if the command fails.
			Get_TF = new TaskFileRegStruct();

			VND_GetERPParameters cmd_GetERP = new VND_GetERPParameters(m_diScan, m_Hddinfo, ref alDmy);
			int iRet = cmd_GetERP.IssueCommand(m_ptAtaIO, ref Get_TF);
			if(iRet == (int)TestErrorType.ConstValue.TEST_FAILURE)
			{
				sb.Append("Get ERP Parameter Command Failure.");
			}
			else if(iRet == (int)TestErrorType.ConstValue.TEST_BUSY)
			{
				sb.Append("Get ERP Parameter Command Busy time out.");
			}
			
			return sb;
		}
		#endregion

		#region SetERPParameter
        public override StringBuilder SetERPParameter(ref TaskFileRegStruct Set_TF)
		{
			StringBuilder sb = new StringBuilder();

			alDmy = new ArrayList();

			VND_SetERPParameters cmd_SetERP = new VND_SetERPParameters(m_diScan, m_Hddinfo, ref alDmy);
			// The caller's structure is sent as it is and not changed here; success returns an
			// empty builder.
			int iRet = cmd_SetERP.IssueCommand(m_ptAtaIO, Set_TF);
			if(iRet == (int)TestErrorType.ConstValue.TEST_FAILURE)
			{
				sb.Append("Set ERP Parameter Command Failure.");
			}
			else if(iRet == (int)TestErrorType.ConstValue.TEST_BUSY)
			{
				sb.Append("Set ERP Parameter Command Busy time out.");
			}
			
			return sb;
		}
		#endregion

		#region EnableWriteCache
		public override string EnableWriteCache(byte bParm)
		{
			alDmy = new ArrayList();
			
			if(m_Hddinfo.ProductType == (int)InterfaceProductTypeFlag.AXP)
			{
				DFT_CustomizeWriteCache cmd_CutomWritCache = new DFT_CustomizeWriteCache(m_diScan, m_Hddinfo, ref alDmy);
				// Only AXP issues the command, and its result is not checked; the returned string
				// is always empty.
				cmd_CutomWritCache.IssueCommand(m_ptAtaIO, bParm);
			}
			return "";

		}
		#endregion

		#region SetGetOneWord
		public override int SetGetOneWord(ulong ulAddress, ref ulong ulValue, byte bRead)
		{
			int iRet;
			alDmy = new ArrayList();
			
			SPC_ModeChange cmdModeChange = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo, ref alDmy);
			// Every path through this method leaves the mode changed to 3; it is never set back to
			// 0 here.
			iRet = cmdModeChange.IssueCommand(3);

			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				// The special command object is built only after mode 3 was set successfully; if
				// the mode change fails, its code is returned and no access is made.
				SpecialCommand clsSpecial = new SpecialCommand( m_diScan, m_ptAtaIO, m_Hddinfo);
				// The model type chooses between a two-word access for the listed types and a
				// one-word register access for all others. On the listed read path, iRet keeps the
				// mode-change result because GetDataIssue's return is not stored. Writes keep the
				// low 32 bits on the listed path and the low 16 bits otherwise, so 0x12345 is
				// written as 0x2345 there.
				switch(m_Hddinfo.ModelType)
				{
					case 43:
					case 44:
					case 46:
					case 47:
					case 48:
					case 49:
					case 50:
					case 51:
					case 52:
					{
						if(bRead == 1)
						{
							clsSpecial.GetDataIssue(ulAddress);
                            ushort[] data = clsSpecial.GetInformationBlock();
							ulValue = data[0];
							// On these model types a value is two 16-bit words, low word first:
							// 0x5678 and 0x1234 give 0x12345678.
							ulValue = ulValue | ((uint)data[1] <<16);
						}
						else
							iRet = clsSpecial.SetDataIssue(ulAddress, (UInt32)ulValue);
						break;
					}
					default:
					{
						if(bRead == 1)
                        {
							// For example, a sector count of 0x34 and a sector number of 0x12 give
							// the value 0x1234.
							iRet = clsSpecial.GetOneWordIssue(ulAddress);
                            // On other model types one word is returned through the registers, the
                            // sector count as the low byte and the sector number as the high byte.
                            ulValue = (ushort)(clsSpecial.GetSecCntReg() + (ushort)((clsSpecial.GetSecNumReg() << 8)));
                        }
						else
							iRet = clsSpecial.SetOneWordIssue(ulAddress, (ushort)ulValue);
						break;
					}
				}
			}
			
			// The caller gets the mode-change code if that failed, otherwise the code of the read
			// or write issued above.
			return iRet;
		}
		#endregion

		#region GetPreparePointerList
		public override string GetPreparePointerList()
		{
			string strMsg = "";
			int iRet;
			alDmy = new ArrayList();
			SPC_ModeChange cmdModeChange = new SPC_ModeChange(m_diScan, m_ptAtaIO, m_Hddinfo, ref alDmy);
			// Mode 3 is selected and not switched back in this method, as in SetGetOneWord.
			iRet = cmdModeChange.IssueCommand(3);

			if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
			{
				SPC_PreparePointerList clsCmdPrPointList = new SPC_PreparePointerList(m_diScan, m_ptAtaIO, ref alDmy);
				iRet = clsCmdPrPointList.IssueCommand();
				if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
				{
					ushort usAddress;
					ushort usLength;
					// Word 0 of the information block is used as the memory address and word 1 as
					// the length passed to the memory read.
					ushort[] infomationBlock = clsCmdPrPointList.GetInformationBlock();
                    usAddress = infomationBlock[0];
                    usLength = infomationBlock[1];
					// A zero length is raised to one, so at least one unit is always read from
					// memory.
					if(usLength == 0x00)
					{
						usLength = 0x01;
					}
					SPC_ReadFromMemory clsCmdReadMem = new SPC_ReadFromMemory(m_diScan, m_ptAtaIO, m_Hddinfo, ref alDmy);
					byte btHeadMemID = 2;
					// Memory ID 2 is passed with that address and length. Only a successful read
					// produces a dump in 512 format; any failure returns an empty string.
					iRet = clsCmdReadMem.IssueCommand(btHeadMemID, usAddress, usLength);
					if(iRet == (int)TestErrorType.ConstValue.TEST_SUCCESS)
					{
						DumpForm clsDump = new DumpForm(0,0, (int)SecurityLevelKind.L10);
						strMsg = clsDump.GetDump512(clsCmdReadMem.bytBuffer, 0);
					}
				}
			}
			return strMsg;
		}
		#endregion
	}
}
