/*
 * Runs a drive's SMART extended self-test, collects its self-test log, and turns the outcome into
 * a step result, a text report and a binary log record. ExcuteSMARTLONGTEST drives the run:
 * DeviceInit, then SMARTTest unlock, self-test and lock around a SMARTRDLOGSEC log read, then a
 * status check with soft reset on abnormal status. The internal code uiResultStatus links the
 * stages: it picks the report text in GetSMARTSelfTestResultLog and the error suffix and pass/fail
 * code. SaveBinaryLog writes fields in a fixed order that DecodeBinFile reads back, gating older
 * layouts by file revision.
 */
using System;
using System.IO;
using System.Text;
using System.Timers;
using System.Threading;


using NorteVex.GUI;
using NorteVex.Common;
using NorteVexDirectIO;
using NorteVex.SMARTMODULE;




namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// SMART Long Test Description.
	///		Execute SMART Extended Self Test.
	///		Get Log Sector.
	///		Check Status and Error.
	/// </summary>
	public class SMARTLONGTEST : ATATests
    {
        /// <summary>
        /// Final pass/fail code: 1 for OK, 2 when the drive was busy before the test, 3 for any
        /// other outcome. It is copied to m_iRsltCode and written into part A of the binary log.
        /// </summary>
        private int rslt = 0;  
        /// <summary>
        /// Internal outcome code set during the run: 0 OK, 1 to 4 and 8 from the self-test status
        /// mapping, 5 unlock failed, 6 lock failed, 7 DeviceInit returned 2.
        /// </summary>
        private uint uiResultStatus = 0; 
        /// <summary>
        /// SMARTTest status saved when the unlock or lock step fails, so GetSMARTModeChangeLog can
        /// describe that failure in the report.
        /// </summary>
        protected uint uiSMARTLockStatus;

        /// <summary>
        /// Reference duration in minutes, taken from the self-test object; the report multiplies it
        /// by 60.
        /// </summary>
        protected ushort SelfTestTime;
        protected DateTime StartTime;
        protected DateTime EndTime;
        protected byte LogOutFlag;

        /// <summary>
        /// Log header whose Pointer selects the latest self-test entry; the run replaces it with
        /// the SMARTRDLOGSEC result.
        /// </summary>
        public stSMARTLogHeader stSLH;
        /// <summary>
        /// Self-test log entries, 21 when built here or decoded; the run replaces the array with
        /// the one read from the drive.
        /// </summary>
        public stSelfTestLog[] stSRLS;
        /// <summary>
        /// Register bytes from the self-test, written raw into part B; DecodeBinFile reads back
        /// exactly 8 bytes.
        /// </summary>
        public byte[] m_bRegData = new byte[8];



        #region "New constructor & method"

        /// <summary>
        /// Live-test constructor; it is the only constructor shown that calls InitParam and stores
        /// the I/O objects that the run needs. It also seeds ErrCodeOption with the two-digit hex
        /// step number, which the result switch later extends.
        /// </summary>
        public SMARTLONGTEST(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            // allocate copy of ptAtaIO;
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;

            InitParam();

            m_StepResult.StepNumber = (byte)OptionStepNumber.DriveSelfTestExtended;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");

        }

        /// <summary>
        /// Sets only the drive info, so device I/O members stay unset here and a test run would
        /// lack its port and I/O objects.
        /// </summary>
        public SMARTLONGTEST(HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }


        /// <summary>
        ///  need for TestLogViewr
        /// </summary>
        public SMARTLONGTEST()
        {
        }


        /// <summary>
        /// m_Progress is passed by ref into the self-test and log read, which update it while the
        /// run is in progress; reading it under lock(this) gives another thread a consistent value.
        /// </summary>
        public override double GetProgress()
        {
            double Progress;
            lock (this)
            {
                Progress = m_Progress;
            }
            return Progress;
        }

        /// <summary>
        /// Returns the DeviceInit result from the run, not the pass/fail code, which goes to
        /// m_iRsltCode.
        /// </summary>
        public override int RunThread()
        {
            int iRslt;
            iRslt = ExcuteSMARTLONGTEST();
            return iRslt;
        }

        /// <summary>
        /// TestOption1 equal to 1 turns on copying the report into m_strErrMsg_STD. Fresh, reset
        /// header and 21 entries are allocated so the report and binary log have data even if the
        /// run never reads the drive log.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            int i;

            if ((int)TestCondition.TestOption1 == 1)  //LOG OUT
            {
                LogOutFlag = 1;
            }
            else
            {
                LogOutFlag = 0;
            }

            stSLH = new stSMARTLogHeader();
            stSLH.Reset();

            stSRLS = new stSelfTestLog[21];
            for (i = 0; i < stSRLS.Length; i++)
            {
                stSRLS[i].Reset();
            }

        }

        /// <summary>
        /// Resets progress and result codes, then walks the stages and maps uiResultStatus to rslt
        /// and an error suffix. Progress ends at 1 and the binary log is saved on every path,
        /// including the busy-drive path.
        /// </summary>
        public int ExcuteSMARTLONGTEST()
        {
            // Subcommand handed to SMARTTest.SelfTest to select the extended test.
            const byte SMARTST_2LST = 0x82;

            int iRslt = 0;
            string strStsKey = "";

            m_Progress = 0;
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SelfTestResultEX;
            m_StepResult.ErrCodeL10_main = 0;

            // Cleared per run so a self-test status that the mapping below does not list leaves
            // the outcome at 0, which counts as OK.
            uiResultStatus = 0;

            iRslt = DeviceInit();

            // DeviceInit returning 2 skips every drive command and records outcome 7 instead.
            if (iRslt != 2)
            {

	            //---Unlock
	            SMARTTest SMART_test = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo);
                SMART_test.SecurityLevel = SecurityLevel;
	 

	            // The self-test and log read run only after a successful unlock; a nonzero unlock
	            // result jumps to outcome 5.
	            if ((SMART_test.SMARTUnLock(ref strStsKey)) == 0 )
	            {
		            //---SMART Test
		            SMART_test.SelfTest( SMARTST_2LST, ref strStsKey, ref m_Progress );
                    // Translates SMARTTest's status into this class's numbering; for example
                    // status 0x02 becomes 8 and 0x05 becomes 3.
                    switch (SMART_test.uiResultStatus)
                    {
			            case 0x01:
				            uiResultStatus = 1;
				            break;

			            case 0x02:
				            uiResultStatus = 8;
				            break;

			            case 0x03:
				            uiResultStatus = 2;
				            break;

			            case 0x04:
				            uiResultStatus = 4;
				            break;

			            case 0x05:
				            uiResultStatus = 3;
				            break;

		                case 0x00:
				            break;
		            }

		            //---set parameter
		            StartTime = SMART_test.TimeStart;
		            EndTime = SMART_test.TimeEnd;
		            SelfTestTime = SMART_test.DSTExtendedTime;
                    // Times and registers are copied before the log read and lock, so they reflect
                    // the self-test itself.
                    m_bRegData = SMART_test.m_bRegData;

		            //---SMART Log
	                SMARTRDLOGSEC  SMART_log = new SMARTRDLOGSEC(m_diTest, m_ptAtaIO, m_Hddinfo);
                    TestConditionStruct SMART_TC = new TestConditionStruct();
                    // A default condition is passed so the log reader allocates its own header and
                    // entry arrays before ReadLogSector fills them.
                    SMART_log.SetParameters(SMART_TC);
		            SMART_log.ReadLogSector(ref strStsKey, ref m_Progress);
		            stSLH = SMART_log.stSLH;
		            stSRLS = SMART_log.stSRLS;

		            //---Lock
		            if ((SMART_test.SMARTLock(ref strStsKey)) != 0)
		            {
			            if (iRslt == 0)
			            {
			                uiResultStatus = 6;
                            uiSMARTLockStatus = SMART_test.uiResultStatus;
			            }
		            }
	            }
	            else
	            {
		            uiResultStatus = 5;
                    uiSMARTLockStatus = SMART_test.uiResultStatus;
	            }


                // After the commands, a nonzero GetSTStatus on the current status register
                // triggers a soft reset; this runs whether unlock succeeded or not.
                switch (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)))
                {
	            case 0:
		            //---Normal Termination
		            break;
	            default:
		            //---Abnormal Termination
		            IssueSoftReset();
		            break;
	            }
            }
            else
            {
	            uiResultStatus = 7;
            }

            // Check Result
	
	            m_strErrMsg.Append ( GetSMARTSelfTestResultLog() );
            // The report is always added to m_strErrMsg; it goes to the standard output buffer as
            // well only when option 1 was set.
            if( LogOutFlag == 1 )
            {
	            m_strErrMsg_STD.Append ( m_strErrMsg );
            }


            // Any non-OK outcome sets TestStopFlag 17 and appends two hex digits to the step code
            // in ErrCodeOption. For example an abort turns the two-digit step code into that code
            // followed by 80, while OK replaces it with 0000. Outcomes 4, 5, 6 and unlisted values
            // share suffix 1F.
            switch (uiResultStatus)
            {
	            // Result OK
	            case 0x00://00:OK
		            rslt = 1;
		            m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                    break;

	            // Result NG
                case 0x01://01:Abort
		            rslt = 3;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x80).ToString("X2");
		            break;

	            case 0x02://02:Abnormal Termination
		            rslt = 3;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x47).ToString("X2");
		            break;

	            case 0x08:
		            rslt = 3;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x07).ToString("X2");
		            break;

	            case 0x04:
	            case 0x05:	//05: SMART Mode Change Failed
                case 0x06:  //06: SMART Mode Change Failed
		            rslt = 3;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x1F).ToString("X2");
		            break;

	            case 0x03:	//03
		            rslt = 3;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x5F).ToString("X2");
		            break;

	            case 0x07:	//Can not issue command. Drive status is busy.
		            // Busy drive before testing is the only non-OK outcome that yields code 2
		            // rather than 3.
		            rslt = 2;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0xF2).ToString("X2");
		            break;
	
	            default:
		            rslt = 3;
		            m_StepResult.TestStopFlag = 17;
		            m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x1F).ToString("X2");
		            break;
            }


            // End time is stamped before SaveBinaryLog because part A records it.
            m_Progress = 1;
            m_StepResult.TestEndTime = DateTime.Now;

            SaveBinaryLog();


            m_iRsltCode = rslt;
            return iRslt;
        }

        /// <summary>
        /// Same status check and soft reset as the end of a run, usable to stop a test in progress.
        /// </summary>
        public override void AbortSelfTest()
        {
            switch (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)))
            {
	        case 0:
		        //---Normal Termination
		        break;
	        default:
                //---Abnormal Termination
                IssueSoftReset();
		        break;
            }
        }

        /// <summary>
        /// Builds the report text from uiResultStatus, so it must run after the outcome is set.
        /// Values with no case give an empty builder.
        /// </summary>
        public StringBuilder GetSMARTSelfTestResultLog()
        {
	        StringBuilder sbMessage = new StringBuilder();
        	SMART SMARTFUNCTION = new SMART( m_Hddinfo);
            TimeSpan timespanTest;
            int iSubTime;
            int iLimitTime;

            SMARTFUNCTION.SecurityLevel = SecurityLevel;
	        switch (uiResultStatus)
	        {
	        case 0:
		        // OK outcome: the latest log entry, then elapsed seconds against the reference
		        // time.
		        sbMessage.Append (SMARTFUNCTION.SMARTSelfTestLogLatestOut (stSRLS, stSLH));
		        timespanTest = EndTime.Subtract( StartTime );
		        iSubTime = 0;
		        // Elapsed seconds are summed from the span's hour, minute and second parts; for
		        // example 1 h 2 min 3 s gives 3723.
		        iSubTime = iSubTime  + (timespanTest.Seconds);
		        iSubTime = iSubTime  + (timespanTest.Minutes * 60);
		        iSubTime = iSubTime  + (timespanTest.Hours * 60 * 60);
		        // Reference minutes become seconds, for example 90 becomes 5400.
		        iLimitTime = SelfTestTime * 60;
		        sbMessage.Append ("      Elapsed Time (sec)   :"+ iSubTime );
		        sbMessage.Append ("  /  Reference Time (sec) : "+ iLimitTime  + "\r\n");
		        break;

	        case 1:
	        case 2:
		        byte bFailure = 0;
		        byte bStatus = 0;
		        // Pointer is one-based, so entry Pointer-1 is the latest; a Pointer of 0 means no
		        // entry and both values stay 0.
		        if (stSLH.Pointer > 0)
		        {
			        bFailure = stSRLS[stSLH.Pointer - 1].FailuerChkPoint;
			        bStatus = stSRLS[stSLH.Pointer - 1].ExecStatus ;
		        }
		        // Any nonzero checkpoint or status prints the full log entry; otherwise the text
		        // shows only Busy or Failure plus the command history.
		        if (bFailure != 0 || bStatus != 0)
		        {
			        sbMessage.Append (SMARTFUNCTION.SMARTSelfTestLogLatestOut (stSRLS, stSLH));
			        timespanTest = EndTime.Subtract( StartTime );
			        iSubTime = 0;
			        iSubTime = iSubTime  + (timespanTest.Seconds);
			        iSubTime = iSubTime  + (timespanTest.Minutes * 60);
			        iSubTime = iSubTime  + (timespanTest.Hours * 60 * 60);
			        iLimitTime = SelfTestTime * 60;
			        sbMessage.Append ("      Elapsed Time (sec)   :"+ iSubTime );
			        sbMessage.Append ("  /  Reference Time (sec) : "+ iLimitTime  + "\r\n");
		        }
		        else
		        {
			        if (uiResultStatus == 2)
			        {
				        sbMessage.Append ("      Command Busy.\r\n");
			        }
			        else
			        {
				        sbMessage.Append ("      Command Failure.\r\n");
			        }

			        sbMessage.Append ( GetCommandHistoryLast5()  );
		        }
		        break;

	        case 4:
	        case 8:
		        sbMessage.Append ("      Command Failure.\r\n");
		        break;

	        case 3:
		        sbMessage.Append ("      Command Busy.\r\n");
		        break;

	        case 5:
	        case 6:
		        // A fresh SMARTTest is enough here because only the saved lock status is
		        // formatted.
		        SMARTTest SMARTTESTFUNCTION = new SMARTTest();
		        sbMessage.Append ( SMARTTESTFUNCTION.GetSMARTModeChangeLog (uiSMARTLockStatus)  );
		        sbMessage.Append ( GetCommandHistoryLast5()  );
		        break;

	        case 7:
		        sbMessage.Append ("      Can not issue command. Drive status is busy.\r\n");
		        break;
	        }

	        return sbMessage;
        }

        
        /// <summary>
        /// Appends one record to the drive's binary log: a header, then part A (summary fields),
        /// then part B (registers, all log entries, timing and command history). The header is
        /// written first with an estimated size and rewritten at the end with the measured lengths.
        /// The field order must match DecodeBinFile's reads for the newest revision.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint uiStepData;

            string strFileRev = Form1.pProgramREV.ToString();
            double dFileRev =  Convert.ToDouble(strFileRev);

            BinaryLogFile binLog = new BinaryLogFile();
            Stream fs = binLog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            // Start offset of this record, used to measure the part A length and the total record
            // length.
            long lSizeStart = fs.Position;

            long lSizeHead;
            long lSizePlus = 16;

            uint uiSizeHead;
            uint uiSizeAll;

            uint uiDataContents = 7;
            uiStepData = 46;	// PartAのサイズ46byte

            // ヘッダ以外のサイズ
            uiSizeHead = (uint)(4 +113);

            // Estimated total of 46 + 117 = 163 bytes, used only until the header is updated.
            uiSizeAll = uiStepData + uiSizeHead;

            // header
            binLog.SaveLogHeader( uiSizeAll , m_StepResult.ErrorStepCode, uiDataContents, uiStepData, (System.IO.FileStream)fs);

            // part A fiel set
            binLog.WriteByte(m_Status, (System.IO.FileStream)fs);
            // Part A order, which DecodeBinFile follows: status, error count, pointer, stop flag,
            // start and end times, rslt, main error code, run flag, lock status, 30-char step
            // name, outcome code.
            binLog.WriteUInt32(stSLH.ErrorCount, (System.IO.FileStream)fs);
            binLog.WriteUInt32(stSLH.Pointer, (System.IO.FileStream)fs);
            binLog.WriteByte(m_StepResult.TestStopFlag, (System.IO.FileStream)fs);
            binLog.WriteDateTime(m_StepResult.TestStartTime, (System.IO.FileStream)fs);
            binLog.WriteDateTime(m_StepResult.TestEndTime, (System.IO.FileStream)fs);
            binLog.WriteByte((byte)rslt, (System.IO.FileStream)fs );
            binLog.WriteUInt16(m_StepResult.ErrCodeL10_main, (System.IO.FileStream)fs);
            binLog.WriteByte((byte)m_StepResult.OptionRunFlag , (System.IO.FileStream)fs);
            binLog.WriteUInt32(uiSMARTLockStatus, (System.IO.FileStream)fs);	//added 2.00
						   binLog.WriteStrToChars( m_StepNameDisplay, (UInt16)30, (System.IO.FileStream)fs); //added 3.00

            binLog.WriteUInt32(uiResultStatus, (System.IO.FileStream)fs);



            //Memory Stream Leng Back
            lSizeHead = fs.Position - lSizeStart;

            //Part B field
            binLog.WriteUInt32(uiSizeHead, (System.IO.FileStream)fs);
            binLog.WriteBuffer(m_bRegData, (System.IO.FileStream)fs);


            // Every entry is written, used or not, so the reader can rely on a fixed count of
            // entries.
            for (int i = 0; i < stSRLS.Length; i++)
            {
                binLog.WriteByte(stSRLS[i].TestNumber, (System.IO.FileStream)fs);
                // Written as 32-bit and matched by readers of revision 6 or later; older files
                // hold 16 bits.
                binLog.WriteUInt32(stSRLS[i].PowerOnHours, (System.IO.FileStream)fs);
                binLog.WriteByte(stSRLS[i].ExecStatus, (System.IO.FileStream)fs);
                binLog.WriteByte(stSRLS[i].FailuerChkPoint, (System.IO.FileStream)fs);
                binLog.WriteStrToChars(stSRLS[i].FailChkPointName, (UInt16)40, (System.IO.FileStream)fs);
                binLog.WriteUInt32(stSRLS[i].LBAofFailure, (System.IO.FileStream)fs);
                binLog.WriteUInt16(stSRLS[i].ErrStatus, (System.IO.FileStream)fs);
                binLog.WriteUInt16(stSRLS[i].ExtErrCode, (System.IO.FileStream)fs);
                binLog.WriteUInt32(stSRLS[i].LBAofErrSec, (System.IO.FileStream)fs);
                binLog.WriteUInt16(stSRLS[i].PhyCyl, (System.IO.FileStream)fs);
                binLog.WriteByte(stSRLS[i].PhyHead, (System.IO.FileStream)fs);
                binLog.WriteUInt16(stSRLS[i].PhySec, (System.IO.FileStream)fs);

                binLog.WriteUInt16(stSRLS[i].LoopCnt, (System.IO.FileStream)fs);
                binLog.WriteByte(stSRLS[i].ServoErrCode, (System.IO.FileStream)fs);
                binLog.WriteStrToChars(stSRLS[i].ExecStatMsg, (UInt16)40, (System.IO.FileStream)fs);
                binLog.WriteBuffer(stSRLS[i].VendorSpecArea, (System.IO.FileStream)fs);

            }
            // Self-test time is written as 16-bit, matching readers of revision 7 or later; older
            // files hold one byte.
            binLog.WriteUInt16(SelfTestTime, (System.IO.FileStream)fs);
            binLog.WriteDateTime(StartTime, (System.IO.FileStream)fs);
            binLog.WriteDateTime(EndTime, (System.IO.FileStream)fs);
            binLog.WriteByte(LogOutFlag, (System.IO.FileStream)fs);


            // The count comes first so the reader knows how many command arrays follow.
            binLog.WriteUInt32((uint)m_alCommandLIst.Count, (System.IO.FileStream)fs);             //command history count
            foreach (byte[,] byteLog in m_alCommandLIst)
            {
                binLog.WriteByteOfTwoDimensions(byteLog, (System.IO.FileStream)fs);    //command value
            }

            //Memory Stream Leng Back
            lSizePlus = fs.Position - lSizeStart;

            //Data Leng UP
            uiSizeAll = (uint)lSizePlus;
            // total length is plused.
            binLog.SaveLogHeaderUpDate(uiSizeAll, m_StepResult.ErrorStepCode, uiDataContents, (uint)lSizeHead, (System.IO.FileStream)fs);

            fs.Close();
        }



        /// <summary>
        /// Rebuilds this object's state from one record for log viewing, reading fields in
        /// SaveBinaryLog's order and skipping fields the file's revision lacks. Nothing is read
        /// when fewer than uiSizeAll bytes remain. The returned code stays 0 on both paths.
        /// </summary>
        public override UInt32 DecodeBinFile(System.IO.FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
        {
            UInt32 uiErrCode = 0;

            BinaryLogFile binLog = new BinaryLogFile();

            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                //データの取り込み
                stSRLS = new stSelfTestLog[21];
                // Entries are reset first so entries a short record does not fill stay at their
                // reset values.
                for (int i = 0; i < stSRLS.Length; i++)
                {
                    stSRLS[i].Reset();
                }

                //---Status

                m_Status = binLog.ReadByte(fs);

                //---Pointer/Log Count
                stSLH.ErrorCount = binLog.ReadUInt32(fs);
                stSLH.Pointer = binLog.ReadUInt32(fs);

                //---Step time_istribute
                m_StepResult.TestStopFlag = binLog.ReadByte(fs);
                m_StepResult.TestStartTime = binLog.ReadDateTime(fs);
                m_StepResult.TestEndTime = binLog.ReadDateTime(fs);

                // Revision gates add fields in the order they were written: result codes from 1,
                // lock status from 2, step name from 3, outcome code from 5.
                if (uiRev >= 1)
                {
                    //---Bin file rev01.00 or later
                    m_iRsltCode = binLog.ReadByte(fs);
                    m_StepResult.ErrCodeL10_main = binLog.ReadUInt16(fs);
                    m_StepResult.OptionRunFlag = binLog.ReadByte(fs);
                }

                if (uiRev >= 2)
                {
                    //---Bin file rev02.00 or later
                    uiSMARTLockStatus = binLog.ReadUInt32(fs);
                }

                if (uiRev >= 3)
                {
                    //---Bin file rev03.00 or later
                    m_StepNameDisplay = binLog.ReadCharsToStr(30, fs);
                }

                if (uiRev >= 5)
                {
                    //---Bin file rev05.00 or later
                    uiResultStatus = binLog.ReadUInt32(fs);
                }
                        
                
                //---Part B ReadData
                UInt32 uiDataLeng;

                // Stored part A size, read only to advance the stream past it.
                uiDataLeng = binLog.ReadUInt32(fs);         //added 3.00

                m_bRegData = binLog.ReadBytes(8, fs );      //added 3.00
                                
                //POWER_ON_HOURS変更対応
                if (uiRev >= 3 )
                {
                    for (int i = 0; i < stSRLS.Length; i++)
                    {
                        stSRLS[i].TestNumber = binLog.ReadByte(fs);
                        if (uiRev < 6)
                        {
                            // Power-on hours were 16-bit before revision 6 and are widened into
                            // the 32-bit field.
                            stSRLS[i].PowerOnHours = binLog.ReadUInt16(fs);
                        }
                        else
                        { 
                            stSRLS[i].PowerOnHours = binLog.ReadUInt32(fs);
                        }
                        stSRLS[i].ExecStatus = binLog.ReadByte(fs);
                        stSRLS[i].FailuerChkPoint = binLog.ReadByte(fs);
                        stSRLS[i].FailChkPointName = binLog.ReadCharsToStr( 40, fs);
                        stSRLS[i].LBAofFailure = binLog.ReadUInt32(fs);
                        // Stored as 16 bits and narrowed to a byte, keeping only the low byte.
                        stSRLS[i].ErrStatus = (byte)binLog.ReadUInt16(fs);
                        stSRLS[i].ExtErrCode = (byte)binLog.ReadUInt16(fs);
                        stSRLS[i].LBAofErrSec = binLog.ReadUInt32(fs);
                        stSRLS[i].PhyCyl = binLog.ReadUInt16(fs);
                        stSRLS[i].PhyHead = binLog.ReadByte(fs);
                        stSRLS[i].PhySec = binLog.ReadUInt16(fs);

                        stSRLS[i].LoopCnt = binLog.ReadUInt16(fs); //added 3.00
                        stSRLS[i].ServoErrCode = binLog.ReadByte(fs);  //added 3.00
                        stSRLS[i].ExecStatMsg = binLog.ReadCharsToStr(40, fs);
                        // A fixed 15 bytes are read for the vendor area.
                        stSRLS[i].VendorSpecArea = binLog.ReadBytes(15, fs);
                    }
                }
                else
                {
                    //---Test Number
                    stSRLS[0].TestNumber = binLog.ReadByte(fs);

                    //---Power-On Hours
                    stSRLS[0].PowerOnHours = binLog.ReadUInt16(fs);

                    //---Execution Status
                    stSRLS[0].ExecStatus = binLog.ReadByte(fs);

                    //---Failure Check Point
                    stSRLS[0].FailuerChkPoint = binLog.ReadByte(fs);
                    stSRLS[0].FailChkPointName = binLog.ReadCharsToStr(40, fs);

                    //---LBA of First Failure
                    stSRLS[0].LBAofFailure = binLog.ReadUInt32(fs);

                    //---Status Error Register Value
                    stSRLS[0].ErrStatus = (byte)binLog.ReadUInt16(fs);

                    //---Error Register Value
                    stSRLS[0].ExtErrCode = (byte)binLog.ReadUInt16(fs);

                    //---LBA
                    stSRLS[0].LBAofErrSec = binLog.ReadUInt32(fs);

                    //---Cylinder
                    stSRLS[0].PhyCyl = binLog.ReadUInt16(fs);

                    //---HD
                    stSRLS[0].PhyHead = binLog.ReadByte(fs);

                    //---SEC
                    stSRLS[0].PhySec = binLog.ReadUInt16(fs);

                    stSRLS[0].LoopCnt = binLog.ReadUInt16(fs);  //added 3.00
                    stSRLS[0].ServoErrCode = binLog.ReadByte(fs);   //added 3.00
                    stSRLS[0].ExecStatMsg = binLog.ReadCharsToStr(40, fs);
                }


                //---Part B Add rev04.00------------------------------------
                if (uiRev >= 4)                                   
                {
                    // SelfTestTime 
                    if (uiRev >= 7)
                    {
                        SelfTestTime = binLog.ReadUInt16(fs);
                    }
                    else
                    {
                        SelfTestTime = binLog.ReadByte(fs);
                    }
                    // Start Time
                    StartTime = binLog.ReadDateTime(fs);
                    // End Time
                    EndTime = binLog.ReadDateTime(fs);

                    LogOutFlag = binLog.ReadByte(fs);
                }

                //---Part B Add rev02.00------------------------------------
                if (uiRev >= 2)
                {
                    //---Bin file rev02.00 or later
                    UInt32 iCommandCnt;
                    byte[,] command;

                    iCommandCnt = binLog.ReadUInt32(fs);		//command history count
                    // Each stored command array is appended to whatever m_alCommandLIst already
                    // holds.
                    for (int i = 0; i < iCommandCnt; i++)
                    {
                        command = binLog.ReadByteOfTwoDimensions(fs);	//command value
                        m_alCommandLIst.Add(command);
                    }

                }
                //---Bin file End----------------------------------
                
            }
            
            return uiErrCode;
        }

        #endregion
        }
}
