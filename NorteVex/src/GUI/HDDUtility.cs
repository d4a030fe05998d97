using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;

using NorteVex;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.HardDiskOperations;


using System.Drawing;
using System.Windows.Forms;

namespace NorteVex.GUI
{
    /// <summary>
    /// Base class of drive utility operations; every virtual returns an empty string, -1, 0, 5, the
    /// shared dmystr builder or alDmy, so callers see these defaults until a derived class
    /// overrides them.
    /// </summary>
    public class HDDUtility
    {
        /// <summary>Return value of the commands that end normally.</summary>
        public enum MY_EXIT { SUCCESS = NorteVex.Common.ErrorCode.NOERROR }

        /// <summary>
        /// Product types whose firmware download the utility window offers (HDDProductType): the
        /// two ATA families and the two SCSI families with microcode files.
        /// </summary>
        public enum HDD_PRODUCT_TYPE
        {
            LP_HDD = HDDProductType.PRODUCT_ODAWARA,
            MP_HDD = HDDProductType.PRODUCT_TORBETIX,
            MK_AT = HDDProductType.PRODUCT_QUALENIX_SCSI,
            MK_AT2 = HDDProductType.PRODUCT_BRILANIX_SCSI,
        }

        /// <summary>ModelType from which the reserved area map is read with the EXT command.</summary>
        public enum FUJIFILM_DETERMINATION_VALUE : byte { MDH_BORDER = 43 }

        #region Variables

        /// <summary>
        /// Returned by the ArrayList virtuals; it is never assigned here, so those defaults hand
        /// back null.
        /// </summary>
        public System.Collections.ArrayList alDmy;
        public double ProgressDmy;
        public byte m_status;

        private int iSecurityLevel = 0;

        /// <summary>
        /// One builder shared by every StringBuilder default, so text appended by one caller shows
        /// up in the result of the next.
        /// </summary>
        public StringBuilder dmystr = new StringBuilder();

        #endregion



        #region Constructor
        public HDDUtility()
        {
        }
        #endregion



        #region Properties

        /// <summary>
        /// Get or Set : 보안레벨 - 보안 모드를 체크한다 0:User Process, 1:Server Process
        /// </summary>
        public int SecurityLevel
        {
            // 0 means user process and 1 server process; any other int is stored as given.
            get { return this.iSecurityLevel; }
            set { this.iSecurityLevel = value; }
        }

        #endregion



        #region little most Utility functions implementation

        /// <summary>
        /// Default returns empty text; chkDumpNewWindow has no effect unless overridden.
        /// </summary>
        public virtual string GetIdentify( bool chkDumpNewWindow ) { return ""; } // For Bench Util
        public virtual string SetFeature( byte bSub, byte bParm ) { return ""; } // For Bench Util

        public virtual string FirmwareDownload( string filepath ) { return ""; } // For AMFi Util
        public virtual string SetMaxAddrExt( ulong ulLba, bool SetMax ) { return ""; } // For AMFi Util

        public virtual string ShowBitFlip( IWin32Window form, int m_iRestrict ) { return ""; } // For Bit Flip Util
        public virtual string GetReadSctData ( string strLBA, bool chkDumpNewWindow, int SecurityLevel, bool HEX ) { return ""; } // For Read Util
        public virtual string SetWriteSctData( string strLBA, int idx, int len, string strBuffer, int SecurityLevel, bool HEX, bool ID, ref ArrayList List ) { return ""; } // For Write Util
        public virtual string RHERegistration ( ulong ulLBA, bool SPC, ref ArrayList list ) { return ""; } // For RHE Util
        /// <summary>
        /// Overload adding a PARAM byte; overriding one RHERegistration does not override the
        /// other.
        /// </summary>
        public virtual string RHERegistration ( ulong ulLBA, bool SPC, byte PARAM, ref ArrayList list ) { return ""; } // For RHE Util
        public virtual string ClearSelfTestLog( ) { return ""; } // For ClearSelfTest Util
        public virtual string GetModePageDump( byte byMdPage, byte byMdCtrl, bool chkDumpNewWindow ) { return ""; } // from Mode Page View Util
        public virtual string GetReadStreamSctData( string strLBA, string stBlock, string stFTReg, bool chkDumpNewWindow, int SecurityLevel ) { return ""; } // from Read Stream Util
        public virtual string IssueWriteLong( string strLBA ) { return ""; } // from Write Long Issue Util
        public virtual string GetLBAtoCHSAddress( string strLBA ) { return ""; } // from LBA2CHS Util
        public virtual string CheckStatus( bool bChkAlt, ref uint uiStstus, ref Color colStatus ) { return ""; }
        /// <summary>
        /// -1 is the default result, which callers can read as not supported.
        /// </summary>
        public virtual int ModeChange( byte mode ) { return -1; } // A-Mode, B-Mode 설정하는 Function

        public virtual int TranslateSkew( byte bflag, ref CHSRecord chs ) { return -1; }
        // Time Monitor CHS단위 성능보기 Function

        public virtual string WritePlist( string path ) { return ""; } // Work Log 생성시 Primary List 작성하는 Function
        public virtual string ReadPlist( string path ) { return ""; } // Primary List Load Function
        public virtual string IniGList( ) { return ""; }  // Primary List -> G List 생성
        public virtual string MergeGtoP( ) { return ""; }  // 메모리에 있는 GList를 기존의 WorkLog에 Merge 시키는 Function
        /// <summary>
        /// Returns the shared dmystr rather than a new builder.
        /// </summary>
        public virtual StringBuilder RunTestClass( string stClassName ) { return dmystr; } // Work Log의 Test flag를 체크해서 Test 하는 Function

        public virtual string BarePOR() { return ""; } // Performace Test시 초기화 Function
        public virtual string PORCheck() { return ""; } // Performace Test시 Power On/Off Reset 체크 Function
        /// <summary>
        /// -1 default for all four spin and unit calls until overridden.
        /// </summary>
        public virtual int SpinUp() { return -1; }
        public virtual int SpinDown() { return -1; }
        public virtual int StartUnit() { return -1; }
        public virtual int StopUnit() { return -1; }
        public virtual StringBuilder GetEEPROM() { return dmystr; } // Bench에서 적용확인한 디버그용 function

        public virtual string GetRsvAreaMaping() { return ""; } // RsvArea에 있는 Table값 확인하는 Function
        public virtual string GetRsvAreaMapingEXT() { return ""; } // RsvArea에 있는 매핑을 Wlog.RSVIdxAddr[]로 옴김
        public virtual string GetRsrvData( ulong ulLBA, int idx, int iLen ) { return ""; } // RsvData를 읽은 다음 Wlog.iRsvArea[]에 저장
        public virtual string SetRsrvData( ulong ulLBA, int idx, int iLen, string strValue, bool ID ) { return ""; }
        public virtual StringBuilder GetRsvAreaMap( string key, ref uint[] uiDat ) { return dmystr; } // RsvMapping Table을 있는 RSVCNT로 Setting
        public virtual StringBuilder GetRsvAreaMap( int iTableID, ref uint[] uiDat ) { return dmystr; } // RsvMapping Table을 있는 RSVCNT로 Setting
        public virtual StringBuilder GetSPCRsvArea( ulong ulLBA, int iblock, ref uint [] uiDat ) { return dmystr; } // SPC의 RsvArea에 있는 데이터를 uiDat[]에 넣어준다.
        public virtual StringBuilder GetRsvZoneInfo () { return dmystr; }
        public virtual string GetZoneInfo() { return ""; } // ZoneInfo 가져오기

        public virtual StringBuilder ReadPhysicalCHS( CHSRecord chs, int cnt ) { return dmystr; } // Propagaion시 데이터를 확인하는 Function

        /// <summary>
        /// Six-argument overload without the ref list; it is separate from the eight-argument
        /// SetWriteSctData above.
        /// </summary>
        public virtual string SetWriteSctData( string strLBA, int iIdx, int iLen, string strbuffer, int SecurityLevel, bool blHEX ) { return ""; }

        /// <summary>
        /// For BenchUtility : SMART
        /// </summary>
        public virtual string GetHeadAmpLog() { return ""; }
        public virtual string SmartReadAttribute() { return ""; }
        public virtual string SmartReadThreshols() { return ""; }
        public virtual string SmartReadRawDataSet() { return ""; }
        public virtual string SmartExtenedTestCMD() { return ""; }
        public virtual string SmartReadLogSector() { return ""; }
        public virtual string SmartReadLogSectorLatest( ) { return ""; }
        public virtual int DriveSelfTest(byte btTestMode) { return -1; }
        public virtual string SmartReturnStatus() { return ""; }
        public virtual StringBuilder ReadErrorLog() { return dmystr; }
        public virtual int SmartDisable() { return -1; }
        public virtual int SmartEnable() { return -1; }
        public virtual StringBuilder GetReadLogExtBuffer( uint uiNumOfSec, uint uiOFFSET, byte byAddress ) { return dmystr; }
        public virtual StringBuilder ClearSMARTErrorLogSector(byte bTarget, uint bLength) { return dmystr; }

        /// <summary>
        /// For BenchUtility : Servo
        /// </summary>
        public virtual string ServoCheckLog( ushort usCyl, byte byHead, int iMode ) { return ""; } // Sevo.iChkPointListr[] 채우기
        /// <summary>
        /// Default returns 0 and leaves both ref values untouched.
        /// </summary>
        public virtual int GetServoParameter( ref uint uiNumOfSector, ref uint uiRPM ) { return 0; }
        public virtual ArrayList GetServoRawData( byte bHead, uint uiCylinder, uint uiNumOfSmp ) { return alDmy; }
        
        public virtual ArrayList ServoMeasurement() { return alDmy; }
        public virtual string ShowServo( IWin32Window form, int SecurityLevel ) { return ""; }

        /// <summary>
        /// For BenchUtility : Defect
        /// </summary>
        public virtual string GetDefectMapLog( byte btDefectType, string strDefLimit ) { return ""; }
        public virtual string CheckDefectType( byte bType ) { return ""; }
        /// <summary>
        /// Default returns 5 and leaves the ref list and zone info as they were.
        /// </summary>
        public virtual int GetPlotData(ref ArrayList chsList, ref ZoneInfo znInfo, byte btDefType) { return ( 5 ); }

        /// <summary>
        /// For BenchUtility : ERP(Error Recovery Parameter)
        /// </summary>
        public virtual StringBuilder GetERPParameter( ref TaskFileRegStruct Get_TF ) { return dmystr; }
        public virtual StringBuilder SetERPParameter( ref TaskFileRegStruct Get_TF ) { return dmystr; }
        public virtual string EnableWriteCache( byte bParm ) { return ""; }
        /// <summary>
        /// bflag is passed through to overrides; the default ignores it and returns -1.
        /// </summary>
        public virtual int SetGetOneWord( ulong ulAddress, ref ulong ulValue, byte bRead ) { return -1; }
        
        /// <summary>
        /// For BenchUtility : Prepare Pointer List
        /// </summary>
        public virtual string GetPreparePointerList( ) { return ""; }

        /// <summary>
        /// For BenchUtility : Errorr Code
        /// </summary>
        public virtual string GetSenceCode(byte Item) { return ""; }

        /// <summary>
        /// The bytes of the last reserved area read (GetRsrvData); empty unless overridden.
        /// </summary>
        public virtual byte[] GetReadBuffer() { return new byte[0]; }





        #endregion

        // 스트링으로 다들어오므로 숫자로 체크할 필요가 있다. 결과값 : 0[OK], 1[LEN Error], 2[Type Error], 
        public int CheckStringDegit( string stemp, int ilength )
        {
            char ctemp;
            int  ierr = 0;

            // Empty text or text longer than ilength gives 1 before any character is read; a null
            // stemp throws here.
            if( stemp.Length > ilength || stemp.Length == 0 ) return( 1 );
            stemp = stemp.ToUpper();
            for( int i = 0; i < stemp.Length; i++ )
            {
                ctemp = Convert.ToChar( stemp.Substring( i, 1 ) );
                // Accepts only '0' to '9'; a sign, space or dot gives 2, e.g. "12A" returns 2 and
                // "123" with ilength 3 returns 0.
                if( ctemp < 0x30 || ctemp > 0x39 ) { ierr = 2; break; }
            }
            return( ierr );
        }
        public int CheckStringDegitHEX( string stemp, int ilength )
        {
            char ctemp;
            int  ierr = 0;

            if( stemp.Length > ilength || stemp.Length == 0 ) return( 1 );
            // Upper-casing lets "ab" pass the A to F range test below.
            stemp = stemp.ToUpper();
            for( int i = 0; i < stemp.Length; i++ )
            {
                ctemp = Convert.ToChar( stemp.Substring( i, 1 ) );
                // Valid when in 'A' to 'F' or '0' to '9'; e.g. "1F" returns 0 and "1G" returns 2.
                if( ( ctemp < 0x41 || ctemp > 0x46 ) && ( ctemp < 0x30 || ctemp > 0x39 ) ) { ierr = 2; break; }
            }
            return( ierr );
        }
    }
}
