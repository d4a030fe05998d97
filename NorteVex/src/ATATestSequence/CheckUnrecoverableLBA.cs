/*
 * Runs a drive step that scans the whole surface with no-transfer reads, reads the drive's defect
 * map, overwrites the flagged defect LBAs and read-verifies the sectors around them, then records
 * one step result. ExcuteSequence sets the order: ScanDriveSurface must return 0 before
 * ExcuteCheckDefectMap fills OWtargetLBA, and OverWriteChecking then writes one result code per
 * target into uiCmdRslt. uiTestResultStatus, uiCmdRslt, OWtargetLBA and usCriteria are shared
 * state: each stage may set the status, ExcuteSequence folds the slots into it, and ShowReultLog
 * and SaveBinaryLog report it. DecodeBinFile reads these fields back in the order SaveBinaryLog
 * writes them. SetParameters supplies usCriteria and TimeOutRatio, which the sequence and the scan
 * use.
 */
using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using System.Text;
using System.Timers;
using System.IO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// This class defines CheckUnrecoverableLBA test.
    /// </summary>
    public class CheckUnrecoverableLBA : CheckDefectMapTest
    {
        private const int RETRYCOUNT = 3;

        /// <summary>
        /// CHSRecord entries chosen from the defect map for overwrite. Their order matters, because
        /// entry n is paired with slot n of uiCmdRslt in OverWriteChecking, ShowReultLog and the
        /// binary log.
        /// </summary>
        private ArrayList OWtargetLBA = new ArrayList();

        /// <summary>
        /// Overall status as an OverWriteAndChecking code. ExcuteSequence resets it to PASS, and
        /// each stage may then replace it with the status that ends the step.
        /// </summary>
        private uint uiTestResultStatus;

        /// <summary>
        /// Criteria from TestOption1. It is both the limit on the defect count in
        /// ExcuteCheckDefectMap and the number of slots in uiCmdRslt.
        /// </summary>
        private ushort usCriteria;

        /// <summary>
        /// Per-target command results, one slot for each overwrite target. A slot value of 0 counts
        /// as success when ExcuteSequence folds the slots into the overall status.
        /// </summary>
        private uint[] uiCmdRslt = new uint[0];
        
        /// <summary>
        /// Multiplier applied to the IDENTIFY-derived scan time limit. SetParameters replaces a
        /// value of 0 with 1.5.
        /// </summary>
        private double TimeOutRatio ;
        
        /// <summary>
        /// Status codes shared by uiTestResultStatus and the uiCmdRslt slots. PASS (0xFFFF) is the
        /// overall pass status, while a slot signals success with 0. ExcuteSequence maps each code
        /// to a NorteVexErrList byte.
        /// </summary>
        protected enum OverWriteAndChecking : uint
        {
            PASS = 0xFFFF,
            READ_FAIL = 0x00,
            WRITE_FAIL = 0x03,
            READ_RDM_FAIL = 0x20,
            READ_BUSY = 0x40,
            WRITE_BUSY = 0x43,
            READ_RDM_BUSY = 0x49,
            OTHER_FAIL = 0x08,
            CAN_Cri_Over = 0xe0,
            PACKAGESCANFAIL = 0x8a,
            NOT_START = 0x06,
            TIMELIMITOVER = 0x07,
            LOWPERFORMANCE = 0xe1,
            NOT_SUPPORT = 0xff
        };

        /// <summary>
        /// Constructor for CheckUnrecoverable LBA class.
        /// </summary>
        public CheckUnrecoverableLBA()
        {
        }

        /// <summary>
        /// Constructor with initialize parameters for CheckUnrecoverable LBA test.
        /// </summary>
        /// <param name="diTest">DirectIO object to be tested HDD.</param>
        /// <param name="ptAtaIO">Information of HDD interface port.</param>
        /// <param name="Hdd_info">Informaition of DS(Design Size Parameter) Table.</param>
        public CheckUnrecoverableLBA(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;

            InitParam();
            // ErrCodeOption starts as the step number in two hex digits. Failure cases append two
            // more digits, and SaveBinaryLog parses the resulting four-digit string as one 16-bit
            // hex value. For example, step 0x1C followed by READ_RDM_BUSY gives "1C49".
            this.m_StepResult.StepNumber = (byte)OptionStepNumber.OWCheckingTargetLBA;
            this.m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");            
        }

        /// <summary>
        /// Called by U8FormTest thread function of user interface.
        /// Pop up progress form to display the progress of this test. 
        /// Refer to CProgress class.
        /// </summary>
        /// <returns>The value of progess ranged in 0%-100%.</returns>
        public override Double GetProgress()
        {
            double temp;

            // The UI thread polls this method while RunThread is working, so the progress value is
            // read under lock(this).
            lock (this)
            {
                temp = m_Progress;
            }

            return (temp);
        }

        /// <summary>
        /// This function is the virtual function of CHG2ATAStep class to execute test task.
        /// </summary>
        /// <returns>Return the result of execution.</returns>
        public override int RunThread()
        {
            return ExcuteSequence();
        }

        /// <summary>
        /// This function is for GUI to get Test Parameter of this step.
        /// </summary>
        /// <param name="TestCondition">The function will put parameter in this strucut to Main UI.</param>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // The option is converted through its text. Text that is not a whole number from 0 to
            // 65535 makes Convert.ToUInt16 throw FormatException or OverflowException before any
            // field changes.
            usCriteria = System.Convert.ToUInt16(TestCondition.TestOption1.ToString());
            TimeOutRatio = TestCondition.TestOption2;

            // Only exactly 0 is treated as unset and replaced by the 1.5 default. Any other value,
            // including a negative one, is used as given.
            if (TimeOutRatio == 0)
            {
                TimeOutRatio = 1.5;
            }
           
        }


        /// <summary>
        /// This function is the main test sequence 
        /// which sequence process and get the final step rsult.
        /// </summary>
        /// <returns>Return  step execution status. </returns>
        public int ExcuteSequence()
        {
            // Slots start at 0 because C# zero-fills new arrays. Any slot that OverWriteChecking
            // does not reach therefore reads as success.
            uiCmdRslt = new uint[usCriteria];

            Int32 iErrorCode = -1;

            uiTestResultStatus = (uint)OverWriteAndChecking.PASS;

            // The scan returns 0 on success, 2 when the time limit is passed, 7 on a slow
            // checkpoint, and a command error code otherwise. Any other value becomes
            // PACKAGESCANFAIL below.
            iErrorCode = ScanDriveSurface();

            if (iErrorCode == 0)
            {
                // ExcuteCheckDefectMap also returns 0 after CAN_Cri_Over, so OverWriteChecking
                // still runs with no targets. In that case it can replace the status with
                // NOT_SUPPORT or NOT_START.
                iErrorCode = this.ExcuteCheckDefectMap();
                if (iErrorCode == 0)
                {
                    iErrorCode = this.OverWriteChecking();
                }
            }
            else if (iErrorCode == 2)
            {
                uiTestResultStatus = (uint)OverWriteAndChecking.TIMELIMITOVER;
            }
            else if(iErrorCode ==7)
            {
                uiTestResultStatus = (uint)OverWriteAndChecking.LOWPERFORMANCE;
            }
            else
            {
                uiTestResultStatus = (uint)OverWriteAndChecking.PACKAGESCANFAIL;
            }


            Int32 iStepErrorFlag = 0;

            // This list holds every status that any stage sets. The slot walk therefore runs only
            // while the status is still PASS.
            if (uiTestResultStatus != (uint)OverWriteAndChecking.READ_RDM_BUSY
                && uiTestResultStatus != (uint)OverWriteAndChecking.READ_RDM_FAIL
                && uiTestResultStatus != (uint)OverWriteAndChecking.NOT_START
                && uiTestResultStatus != (uint)OverWriteAndChecking.NOT_SUPPORT
                && uiTestResultStatus != (uint)OverWriteAndChecking.CAN_Cri_Over
                && uiTestResultStatus != (uint)OverWriteAndChecking.TIMELIMITOVER 
                && uiTestResultStatus != (uint)OverWriteAndChecking.LOWPERFORMANCE
                && uiTestResultStatus != (uint)OverWriteAndChecking.PACKAGESCANFAIL)
            {
                ushort i;
                // The first non-zero slot becomes the status, and all-zero slots give PASS. For
                // example, slots {0, 0x43, 0x03} give 0x43 (WRITE_BUSY). With usCriteria 0 the
                // loop is skipped and the status stays PASS.
                for (i = 0; i < usCriteria; i++)
                {
                    uiTestResultStatus = uiCmdRslt[i];
                    if (uiTestResultStatus != 0)
                    {
                        break;
                    }
                    else
                    {
                        uiTestResultStatus = (uint)OverWriteAndChecking.PASS;
                    }
                }
            }

            // Each failure appends a NorteVexErrList byte as two hex digits after the step number.
            // The byte values repeat the status codes they stand for.
            switch (uiTestResultStatus)
            {
                case (uint)OverWriteAndChecking.PASS:
                    m_StepResult.TestStopFlag = (byte)NorteVexErrList.NOT_RECORD_RESULTS;
                    m_StepResult.ErrCodeOption = "0000";
                    break;
                case (uint)OverWriteAndChecking.READ_RDM_BUSY:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_Read_RDM_BUSY).ToString("X2"); //代表Read RDM Busy 是一個Busy狀態的Return Code
                    break;
                case (uint)OverWriteAndChecking.READ_RDM_FAIL:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_Read_RDM_FAIL).ToString("X2"); //代表Read RDM Fail
                    break;
                case (uint)OverWriteAndChecking.NOT_START:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_NOT_START).ToString("X2"); //代表Not Start
                    break;
                case (uint)OverWriteAndChecking.NOT_SUPPORT:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_NOT_SUPPORT).ToString("X2"); //代表Not Support
                    break;
                case (uint)OverWriteAndChecking.CAN_Cri_Over:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_Criteria_Over).ToString("X2"); //代表Criteria超標
                    break;
                case (uint)OverWriteAndChecking.OTHER_FAIL:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_OTHER_FAIL).ToString("X2"); //代表Other Fail
                    break;
                case (uint)OverWriteAndChecking.READ_BUSY:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_Read_BUSY).ToString("X2"); //代表Read Busy
                    break;

                case (uint)OverWriteAndChecking.READ_FAIL:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_Read_UNRECOVERABLE).ToString("X2"); //代表Read Fail
                    break;

                case (uint)OverWriteAndChecking.WRITE_BUSY:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_WRITE_BUSY).ToString("X2");//代表Write Busy
                    break;
                case (uint)OverWriteAndChecking.WRITE_FAIL:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_WRITE_FAIL).ToString("X2"); //代表Write Fail
                    break;
                case (uint)OverWriteAndChecking.TIMELIMITOVER:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_LIMITE_TIMEOUT).ToString("X2"); //代表超過時間限制
                    break;
                case (uint)OverWriteAndChecking.PACKAGESCANFAIL:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_PACKAGESCANFAIL).ToString("X2"); //代表Package Scan Fail
                    break;
                case (uint)OverWriteAndChecking.LOWPERFORMANCE:
                    m_StepResult.ErrCodeOption += ((byte)NorteVexErrList.STEP_CheckUnRecoverableLBA_LOWPERFORMANCE).ToString("X2");
                    break;

            }
            // The returned step flag is 1 for pass, 2 when commands could not start, and 3 for
            // every other failure. Each failure case sets the CMD_BUSY_ERROR stop flag.
            if (uiTestResultStatus == (uint)OverWriteAndChecking.PASS)
            {
                iStepErrorFlag = 0x01;
                m_StepResult.TestStopFlag = (byte)NorteVexErrList.NOT_RECORD_RESULTS;
                m_StepResult.ErrCodeOption = "0000";
            }
            else if (uiTestResultStatus == (uint)OverWriteAndChecking.NOT_START)
            {
                iStepErrorFlag = 0x02;
                m_StepResult.TestStopFlag = (byte)TestErrors.CMD_BUSY_ERROR;
            }
            else
            {
                iStepErrorFlag = 0x03;
                m_StepResult.TestStopFlag = (byte)TestErrors.CMD_BUSY_ERROR; //停測，目的為讓Drive恢復至正常功能
            }

            // StringBuilder.Append returns the same builder, so m_strErrMsg_STD receives all of
            // m_strErrMsg, including any text it already held, with this step's result text added
            // at the end.
            m_strErrMsg_STD.Append(m_strErrMsg.Append(ShowReultLog()));
            m_StepResult.TestEndTime = DateTime.Now;

            // SaveBinaryLog runs after TestEndTime and ErrCodeOption are final, because it writes
            // both to the log.
            SaveBinaryLog();

            m_Progress = 1.0;
            m_iRsltCode = iStepErrorFlag;

            return (iStepErrorFlag);
        }
                
        /// <summary>
        /// Scanning whole Disk Surface
        /// </summary>
        /// <returns></returns>
        public int ScanDriveSurface()
        {
            int iRslt = -1;
            // Each no-transfer read covers 65535 sectors.
            ushort MaxSecNum = 65535;
            // RepeatNum uses integer division, so the sectors left over below MaxLBA are covered
            // by the tail read after the loop.
            UInt64 RepeatNum = m_Hddinfo.MaxLBA / MaxSecNum;

            m_Progress = 0.0D;
            NorteVex.ATABrilanixCommands.VND_NoTransferRead _VND_ReadNoTransfer = new NorteVex.ATABrilanixCommands.VND_NoTransferRead(
                m_diTest, m_Hddinfo);
            
            NorteVex.ATACommands.ATACommand _ReqSense = new NorteVex.ATACommands.ATACommand(m_diTest);

            #region 取得Timelimit
            NorteVex.ATACommands.ATAIdentify _dataIdentify = new NorteVex.ATACommands.ATAIdentify(m_diTest);
            iRslt = _dataIdentify.IssueCommand(m_ptAtaIO);
            if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                return iRslt;//FALSE
            // The IDENTIFY entry is counted in 120-second units and then scaled by the ratio. For
            // example, 50 × 120 × 1.5 gives a limit of 9000 seconds. An entry of 0 gives a limit
            // of 0, so the scan stops as soon as one whole second has passed.
            double timelimit = (int)_dataIdentify.uiBuffer[89] ;
            timelimit = timelimit * 120 * this.TimeOutRatio ;
            int i_timelimit = (int)timelimit;
            int iTimepast = 0; 
            // The clock starts after IDENTIFY, so only the surface reads count against the limit.
            DateTime dtStart = DateTime.Now;          
            #endregion            
            DateTime dtTimepast;
            TimeSpan ts;

            // These are the chunk indices where the 25%, 50% and 75% checks run. For example,
            // RepeatNum 1000 gives indices 250, 500 and 750.
            UInt64 Mid = RepeatNum / 2;
            UInt64 Mid25percent = RepeatNum / 4;
            UInt64 Mid75percent = (RepeatNum / 4) * 3;

            for (UInt64 ii = 0; ii < RepeatNum; ii++)
            {
                // Chunk ii starts at LBA ii × 65535. For example, chunk 2 covers LBAs 131070 to
                // 196604.
                iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, (ii * MaxSecNum) , (int)MaxSecNum);

                #region 掃描全碟過程中出現錯誤的處理
                if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                {

                    #region SATA
                    if (m_Hddinfo.IFType == "SATA")
                    {
                        // Each pass reads the failing LBA from sense data and restarts just past
                        // it, so bad sectors are skipped one at a time. If all 65536 tries fail,
                        // the command error is returned.
                        for (int ijj = 0; ijj <= MaxSecNum; ijj++)
                        {
                            UInt64 errorLBA = _ReqSense.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag) ;
                            // This count reaches from the failing sector to the chunk boundary.
                            // For example, with ii 2 and error LBA 150000: 3 × 65535 − 150000 =
                            // 46605 sectors, read from LBA 150001.
                            int ijjj = (int)(((ii+1)*MaxSecNum)-errorLBA);

                            iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, errorLBA + 1, ijjj);
                            
                            if (iRslt == (int)NorteVexErrList.NOT_RECORD_RESULTS)
                                break;
                        }
                        if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                            return iRslt;
                    }
                    #endregion

                    #region 其他產品
                    else if (m_Hddinfo.IFType == "ATA")
                    {                        
                        // 65535 / 256 gives 255 blocks of 256 sectors. A block that fails is read
                        // again one sector at a time.
                        for (int jj = 0; jj < MaxSecNum / 256; jj++)
                        {
                            iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, ii * MaxSecNum + (UInt64)(jj * 256), 256);
                            if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                            {
                                // These single-sector results are not checked one by one. iRslt
                                // keeps only the last read, and a failure in the ATA path does not
                                // end the scan.
                                for (int k = 0; k < 256; k++)
                                {
                                    iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, ii * MaxSecNum + (UInt64)(jj * 256) + (UInt64)k, 1);
                                }
                            }
                        }
                        // 65535 % 256 is 255, so this branch always runs. It reads the last 255
                        // sectors of the chunk, starting at offset 65280, one at a time.
                        if (MaxSecNum % 256 != 0)
                        {
                            for (int l = 0; l < MaxSecNum % 256; l++)
                            {
                                iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, ii * MaxSecNum + (UInt64)(MaxSecNum / 256 * 256) + (UInt64)l, 1);
                            }

                        }


                    }
                    #endregion 
                    else
                    {
                        // Interface types other than SATA and ATA end the scan with the command
                        // error.
                        return iRslt;
                    }
                }

                #endregion

                // Progress is the fraction of chunks started, so it never reaches 1.0 inside the
                // loop.
                m_Progress = (double)ii / RepeatNum;
                #region CKeck TimeLimit                
                dtTimepast = DateTime.Now;
                ts = dtTimepast.Subtract(dtStart);
                // Elapsed whole seconds are built from the seconds, minutes and hours parts of the
                // span. Days are not counted.
                iTimepast = ts.Seconds;
                iTimepast += ts.Minutes * 60;
                iTimepast += ts.Hours * 60 * 60;
                #region 25%,50%,75% time point 檢查是否還在timelimit內做完sanning....
                // A checkpoint fails when the share of the limit already used exceeds the share of
                // chunks done. For example, with a 9000-second limit, 2400 seconds at the 25%
                // index is 0.267, which is above 0.25, so the scan returns 7.
                if (ii == Mid25percent)
                {
                    if ((double)((double)iTimepast / (double)i_timelimit) > 0.25)
                    {
                        uiTestResultStatus = (uint)OverWriteAndChecking.LOWPERFORMANCE;
                        return 7;
                    }
                }
                else if (ii == Mid)
                {
                    if ((double)((double)iTimepast / (double)i_timelimit) > 0.5)
                    {
                        uiTestResultStatus = (uint)OverWriteAndChecking.LOWPERFORMANCE;
                        return 7;
                    }
                }
                else  if (ii == Mid75percent)
                {
                    if ((double)((double)iTimepast / (double)i_timelimit) > 0.75)
                    {
                        uiTestResultStatus = (uint)OverWriteAndChecking.LOWPERFORMANCE;
                        return 7;
                    }
                }
                #endregion

                // Passing the total limit at any chunk ends the scan with code 2. The checkpoint
                // tests above run first, so a slow checkpoint returns 7 instead.
                if (iTimepast > i_timelimit)
                {
                    uiTestResultStatus = (uint)OverWriteAndChecking.TIMELIMITOVER;
                    return 2;
                }
                #endregion
            }
            // The tail read runs only if the last command in the loop succeeded.
            if (iRslt == (int)NorteVexErrList.NOT_RECORD_RESULTS)
            {                
                // This read covers the last 65535 sectors before MaxLBA and overlaps the chunks
                // already read. For example, with MaxLBA 200000 the loop covers up to LBA 196604,
                // and this read covers LBAs 134465 to 199999.
                iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, m_Hddinfo.MaxLBA-MaxSecNum, (int)MaxSecNum);
                if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                {

                    #region SATA
                    if (m_Hddinfo.IFType == "SATA")
                    {
                        for (int i = 0; i <= MaxSecNum; i++)
                        {
                            UInt64 errorLBA = _ReqSense.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                            // The count is taken from the error LBA before the clamp below changes
                            // it.
                            int j = (int)(m_Hddinfo.MaxLBA - errorLBA);

                            if (errorLBA >m_Hddinfo.MaxLBA)
                               errorLBA = m_Hddinfo.MaxLBA - (UInt64)65536 ;

                            if (j > 65535)
                                j= 65535;

                            // This read starts just past the error and runs up to MaxLBA − 1. For
                            // example, with MaxLBA 200000 and error 190000, j is 10000, so 9999
                            // sectors are read starting at 190001.
                            iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, errorLBA + 1, j - 1);

                            if (iRslt == (int)NorteVexErrList.NOT_RECORD_RESULTS)
                                break;
                        }
                        if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                            return iRslt;
                    }
                    #endregion

                    #region 其他產品

                    else if (m_Hddinfo.IFType == "ATA")
                    {
                        // This works like the ATA handling in the main loop, but is based at
                        // MaxLBA − 65535.
                        for (int jj = 0; jj < MaxSecNum / 256; jj++)
                        {
                            iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, m_Hddinfo.MaxLBA - MaxSecNum + (UInt64)(jj * 256), 256);
                            if (iRslt != (int)NorteVexErrList.NOT_RECORD_RESULTS)
                            {
                                for (int k = 0; k < 256; k++)
                                {
                                    iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, m_Hddinfo.MaxLBA - MaxSecNum + (UInt64)(jj * 256) + (UInt64)k, 1);
                                }
                            }
                        }
                        if (MaxSecNum % 256 != 0)
                        {
                            for (int l = 0; l < MaxSecNum % 256; l++)
                            {
                                iRslt = _VND_ReadNoTransfer.IssueCommand(m_ptAtaIO, m_Hddinfo.MaxLBA - MaxSecNum   + (UInt64)(MaxSecNum / 256 * 256) + (UInt64)l, 1);
                            }

                        }                        
                    }
                    #endregion

                    else
                    {
                        return iRslt;
                    }
                }

                // Progress is set to 1.0 only when the tail read path completes.
                m_Progress = 1.0D;
            }
            // Returns 0 when every retried range was finally read. Otherwise it returns the last
            // command error, which ExcuteSequence reports as a package scan failure.
            return iRslt;
        }

        /// <summary>
        /// Do the CheckDefectmap to set up OW target LBAs.
        /// </summary>
        public override int ExcuteCheckDefectMap()
        {
            int iRslt = 0;
            Int32 iGetCapRslt = 0;

            // Only an IS_STEP.FAIL result from DeviceInit blocks the defect map read here.
            // OverWriteChecking is stricter and requires exactly 0.
            iGetCapRslt = DeviceInit();
            if (iGetCapRslt != (int)IS_STEP.FAIL)
            {
                byte btType = 0x01;
                // Defect map type 1 is requested. The records are left in m_DefectList for the
                // filter below.
                iRslt = GetDefectMap(btType);

                ulong ulG = 0, ulP = 0, ulF = 0, ulS = 0, ulRecoveredLBA = 0, ulUnRecoveredLBA = 0;

                // The counts are summed even when GetDefectMap did not pass. Only ulG is compared
                // against the criteria here.
                SumupRDMType(ref ulG, ref ulF, ref ulP, ref ulS, ref ulRecoveredLBA, ref ulUnRecoveredLBA);

                if (iRslt == (int)IS_STEP.PASS)
                {
                    // If the defect count exceeds usCriteria, no targets are chosen. For example,
                    // with criteria 10, a ulG of 11 gives CAN_Cri_Over. The method still returns 0
                    // in that case.
                    if (ulG > usCriteria)
                    {
                    uiTestResultStatus = (uint)OverWriteAndChecking.CAN_Cri_Over;
                    }
                    else 
                    {
                        foreach (CHSRecord DefRecord in m_DefectList)
                        {
                            // A record becomes a target only if bit 0x08 of btFlg is set and its
                            // LBA is at or below MaxLBA.
                            if (((DefRecord.btFlg & (byte)('\x0008')) == (byte)('\x0008')) && DefRecord.ulLBA <= m_Hddinfo.MaxLBA)
                            {
                                OWtargetLBA.Add(DefRecord);
                            }

                        }
                    }
                }
                else if (iRslt == (int)IS_STEP.FAIL)
                {
                    uiTestResultStatus = (uint)OverWriteAndChecking.READ_RDM_BUSY;
                }
                else
                {
                    uiTestResultStatus = (uint)OverWriteAndChecking.READ_RDM_FAIL;
                }
            }
            else
            {
                uiTestResultStatus = (uint)OverWriteAndChecking.NOT_START;//CAN No Issue CheckDefectMap Command 通常是因為上一個命令還在執行中
                // Returning DeviceInit's non-zero code makes ExcuteSequence skip the overwrite
                // stage.
                iRslt = iGetCapRslt;
            }

            // This check runs on every path. If the drive status is not 0 after the defect map
            // work, a soft reset is issued before the sequence continues.
            if (this.GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != 0)
            {
                this.IssueSoftReset();
            }

            return iRslt;
        }

        /// <summary>
        /// Implemmentation of OverWrite Test.
        /// </summary>
        /// <returns></returns>
        public int OverWriteChecking()
        {
            int iRslt = 0;
            uint uiTempResult = 0;

            iRslt = DeviceInit();

            // The drive must report exactly 0 here. Any other result gives NOT_START and skips all
            // writes.
            if (iRslt == (int)NorteVexErrList.NOT_RECORD_RESULTS)
            {
                if (m_Hddinfo.ProductType == 1)//新增一項是否為ES的Type, 1:ES, 2:CP, 3:RETAIL
                {
                    uiTestResultStatus = (uint)OverWriteAndChecking.NOT_SUPPORT;
                }
                else
                {
                   NorteVex.ATACommands.WriteSectors _WriteSectors = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo);
                    NorteVex.ATACommands.ReadVerify _ReadVerify = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo);

                    // The data buffer is set once and reused for every write below.
                    _WriteSectors.SetDataBuffer(0x00, 0x100);

                    int iLength = 1;
                    ushort ik = 0;
                    UInt64 startLBA = 0;
                    foreach (CHSRecord DefRecord in OWtargetLBA)
                    {
                        uiTempResult = 0;
                        // A record length of 0 is written as one sector. ShowReultLog shows such
                        // records the same way.
                        iLength = DefRecord.bLength;

                        if (iLength == 0)
                        {
                            iLength = 1;
                        }

                        // Pass one overwrites every target and records the outcome before any
                        // verify. Success gives 0, IS_STEP.FAIL gives WRITE_FAIL, and any other
                        // result gives WRITE_BUSY.
                        iRslt = _WriteSectors.IssueCommand(m_ptAtaIO, DefRecord.ulLBA, iLength);

                        if (iRslt == (int)NorteVexErrList.NOT_RECORD_RESULTS)
                        {
                            uiTempResult = 0;
                        }
                        else if (iRslt == (int)IS_STEP.FAIL)
                        {
                            uiTempResult = (uint)OverWriteAndChecking.WRITE_FAIL;
                        }
                        else
                        {
                            uiTempResult = (uint)OverWriteAndChecking.WRITE_BUSY;
                        }

                        // Slot ik follows the target order, so the number of targets must not
                        // exceed the usCriteria slots in uiCmdRslt.
                        uiCmdRslt[ik] = uiTempResult;
                        ik++;

                    }
                    // The index is reset so that pass two lines up with the same slots as pass
                    // one.
                    ik = 0;

                    foreach (CHSRecord DefRecord in OWtargetLBA)
                    {
                        // Only targets whose write succeeded are verified. A failed write keeps
                        // its write code in the slot.
                        if (uiCmdRslt[ik] == 0)
                        {
                            // The verify covers a 200-sector window centred on the target, shifted
                            // at both ends of the drive. For example, LBA 5000 starts at 4900, LBA
                            // 50 starts at 0, and with MaxLBA 200000, LBA 199950 starts at 199800.
                            if (DefRecord.ulLBA <= 100)
                            {
                                startLBA = 0;
                            }
                            else if (DefRecord.ulLBA + 100 > m_Hddinfo.MaxLBA)
                            {
                                startLBA = m_Hddinfo.MaxLBA - 200;
                            }
                            else
                            {
                                startLBA = DefRecord.ulLBA - 100;
                            }
                            // The window is always 200 sectors long, whatever the record length.
                            iRslt = _ReadVerify.IssueCommand(m_ptAtaIO, startLBA, 200);

                            if (iRslt == (int)NorteVexErrList.NOT_RECORD_RESULTS)
                            {
                                uiTempResult = 0;
                            }
                            else if (iRslt == (int)IS_STEP.FAIL)
                            {
                                uiTempResult = (uint)OverWriteAndChecking.READ_FAIL;
                            }
                            else
                            {
                                uiTempResult = (uint)OverWriteAndChecking.READ_BUSY;
                            }
                            // The verify result replaces the slot's write result.
                            uiCmdRslt[ik] = uiTempResult;
                        }
                        ik++;
                    }
                }

            }
            else
            {
                uiTestResultStatus = (uint)OverWriteAndChecking.NOT_START;
            }
            // Progress is set to 0.9 here, and ExcuteSequence sets it to 1.0 after logging.
            m_Progress = 0.9;

            // Returns the last command result. ExcuteSequence takes the pass/fail outcome from the
            // slots in uiCmdRslt, not from this value.
            return (iRslt);
        }

        /// <summary>
        /// Show this test result to reslut List box.
        /// </summary>
        /// <returns>The string that illustrate test result.</returns>
        public StringBuilder ShowReultLog()
        {
            StringBuilder strTemp = new StringBuilder("");
            // The reserved-area read status from the base class always comes first in the text.
            strTemp.Append(NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(this.usRdRsvAreaStatus));
            ushort ik = 0;

            // A status that is not defined in OverWriteAndChecking falls through to the default
            // case, which adds only a line break. LOWPERFORMANCE and PACKAGESCANFAIL have no case
            // of their own, so they also reach the default.
            switch ((OverWriteAndChecking)(uiTestResultStatus))
            {
                case OverWriteAndChecking.PASS:
                    strTemp.Append("    Over Write / Read Verify Success\r\n");
                    foreach (CHSRecord DefRecord in OWtargetLBA)
                    {
                        byte btLength = DefRecord.bLength;
                        if (btLength == 0)
                        {
                            btLength = 1;
                        }
                        // X8 pads the LBA to at least eight hex digits. LBAs above 0xFFFFFFFF
                        // print wider.
                        strTemp.Append("       Access LBA : " + DefRecord.ulLBA.ToString("X8") + "h  /  Length : "
                        + btLength + "\r\n");
                    }
                    break;

                case OverWriteAndChecking.READ_FAIL:
                case OverWriteAndChecking.READ_BUSY:
                    strTemp.Append("    Read Verify Fail\r\n");
                    foreach (CHSRecord DefRecord in OWtargetLBA)
                    {
                        byte btLength = DefRecord.bLength;
                        if (btLength == 0)
                        {
                            btLength = 1;
                        }
                        string StrTemp = "";
                        // Each target is labelled by comparing its slot, taken by position, with
                        // the write busy and write fail codes. Any other slot value prints as
                        // Success.
                        if (uiCmdRslt[ik] == (uint)OverWriteAndChecking.WRITE_BUSY)
                        {
                            StrTemp = "Busy";
                        }
                        else if (uiCmdRslt[ik] == (uint)OverWriteAndChecking.WRITE_FAIL)
                        {
                            StrTemp = "Fail";
                        }
                        else
                        {
                            StrTemp = "Success"; ;
                        }

                        strTemp.Append("     Access LBA : " + DefRecord.ulLBA.ToString("X8") + "h  /  Length : "
                        + btLength + "  / CmdStatus : Read" + StrTemp + "\r\n");
                        ik++;
                    }
                    break;

                case OverWriteAndChecking.WRITE_FAIL:
                case OverWriteAndChecking.WRITE_BUSY:
                    strTemp.Append("    Over Write Fail\r\n");
                    foreach (CHSRecord DefRecord in OWtargetLBA)
                    {
                        byte btLength = DefRecord.bLength;
                        if (btLength == 0)
                        {
                            btLength = 1;
                        }
                        string StrTemp = "";
                        if (uiCmdRslt[ik] == (uint)OverWriteAndChecking.WRITE_BUSY)
                        {
                            StrTemp = "Busy";
                        }
                        else if (uiCmdRslt[ik] == (uint)OverWriteAndChecking.WRITE_FAIL)
                        {
                            StrTemp = "Fail";
                        }
                        else
                        {
                            StrTemp = "Success"; ;
                        }

                        strTemp.Append("     Access LBA : " + DefRecord.ulLBA.ToString("X8") + "h  /  Length : "
                        + btLength + "  / CmdStatus : Write" + StrTemp + "\r\n");
                        ik++;
                    }
                    break;

                case OverWriteAndChecking.TIMELIMITOVER:
                    // TIMELIMITOVER is reported with this low-performance text.
                    strTemp.Append("    Low Performance Drive\r\n");
                    break;

                case OverWriteAndChecking.READ_RDM_BUSY:
                    strTemp.Append("    Read RDM Command Busy..\r\n");
                    break;

                case OverWriteAndChecking.READ_RDM_FAIL:
                    strTemp.Append("    Read RDM Command Fail..\r\n");
                    break;

                case OverWriteAndChecking.NOT_START:
                    strTemp.Append("    Can not issue command. Drive status is busy. \r\n");
                    break;

                case OverWriteAndChecking.CAN_Cri_Over:
                    strTemp.Append("    Criteria Over. ( " + usCriteria + " )\r\n");
                    break;

                case OverWriteAndChecking.NOT_SUPPORT:
                    strTemp.Append("    This step doesn't support this drive !! \r\n");
                    break;

                case OverWriteAndChecking.OTHER_FAIL:
                    break;

                default:
                    strTemp.Append("\r\n");
                    break;
            }


            return (strTemp);
        }

        /// <summary>
        /// Create binary log file including information about step result and test item.
        /// </summary>
        public override void SaveBinaryLog()
        {
            BinaryLogFile cBinLogFile = new BinaryLogFile();

            // The log is opened for this drive and port, and the returned stream is cast to
            // FileStream. All writes below go to it in the order DecodeBinFile reads them back.
            FileStream pFileStream = (FileStream)cBinLogFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);

            //set Log file position
            long lLogStatingLength = pFileStream.Position;
            // This will hold the record length up to the end of the target list. It is measured
            // from the position where the header starts.
            long lStepTestLengh = 0L;
            long lCurrentPosition = (long)BinaryLogFile.STANDARD_HEADER_LEN;

            UInt32 uiErrCode = 0; // 暫時沒有用途
            // The header is written first with 0 as a length placeholder. SaveLogHeaderUpDate
            // fills in the real lengths after the body is written.
            cBinLogFile.SaveLogHeader((uint)TEST_LOG_TYPE.PRIMITIVE, (uint)PRIMITIVE_LOG_PAMA.CHECK_UNRECOVERABLE_LBA, uiErrCode, 0, pFileStream);

            cBinLogFile.WriteStrToChars(this.m_StepNameDisplay, CHG2ATAStep.MAXLENTH_OF_STEPNAME, pFileStream);//Format: CharArray(30), Length: 30 BYTE
            cBinLogFile.WriteByte(this.m_StepResult.TestStopFlag, pFileStream); // Step Test Stop ?  是設定這個STEP測項出現錯誤是否要停止測試-> Format: BYTE, 大小: 1 BYTE 
            cBinLogFile.WriteDateTime(this.m_StepResult.TestStartTime, pFileStream);//Format: DATATTIME, 大小: 8 BYTE
            cBinLogFile.WriteDateTime(this.m_StepResult.TestEndTime, pFileStream);//Format: DATATTIME, 大小: 8 BYTE
            // This parse needs ErrCodeOption to be at most four hex digits, such as "0000" or the
            // step number plus one code byte.
            ushort usStepResaultErrorCode = Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 16);//因為ErrorCode在UI上看到是String，但記錄到Log上則是Byte。                     
            cBinLogFile.WriteUInt16(usStepResaultErrorCode, pFileStream);
            cBinLogFile.WriteUInt32(uiTestResultStatus, pFileStream);
            cBinLogFile.WriteUInt16(usCriteria, pFileStream);
            // Exactly usCriteria slots are written after the count, so DecodeBinFile can size its
            // array from that count.
            for (ushort ii = 0; ii < usCriteria; ii++)
            {
                cBinLogFile.WriteUInt32(uiCmdRslt[ii], pFileStream);
            }

            UInt32 ilistCount = (UInt32)(OWtargetLBA.Count);
            cBinLogFile.WriteUInt32(ilistCount, pFileStream);

            // Each target record takes 24 bytes: two UInt64, one UInt32 and four bytes.
            foreach (CHSRecord _CHSRecord in OWtargetLBA)
            {
                cBinLogFile.WriteUInt64(_CHSRecord.ulLBA, pFileStream);
                cBinLogFile.WriteUInt64(_CHSRecord.ulCyl, pFileStream);
                cBinLogFile.WriteByte(_CHSRecord.btHd, pFileStream);
                cBinLogFile.WriteUInt32(_CHSRecord.uiSct, pFileStream);
                cBinLogFile.WriteByte(_CHSRecord.bLength, pFileStream);
                cBinLogFile.WriteByte(_CHSRecord.btFlg, pFileStream);
                cBinLogFile.WriteByte(_CHSRecord.btTrueFlg, pFileStream);

            }

            // The step length covers the header and everything written before the command list.
            lStepTestLengh = pFileStream.Position - lLogStatingLength;

            // The command list is written as a count, then each two-dimensional byte array.
            cBinLogFile.WriteUInt32((UInt32)(m_alCommandLIst.Count), pFileStream);

            for (int ii = 0; ii < m_alCommandLIst.Count; ii++)
            {
                byte[,] baSingCmd = (byte[,])m_alCommandLIst[ii];
                cBinLogFile.WriteByteOfTwoDimensions(baSingCmd, pFileStream);
            }

            lCurrentPosition = pFileStream.Position - lLogStatingLength;
            // The header is updated with the total record length and the step length. The same log
            // identifier is used as in the first header write.
            cBinLogFile.SaveLogHeaderUpDate((uint)lCurrentPosition, (uint)PRIMITIVE_LOG_PAMA.CHECK_UNRECOVERABLE_LBA, uiErrCode, (uint)lStepTestLengh, pFileStream);
            pFileStream.Close();
        }


        /// <summary>
        /// This function is for NorteVex executing test base on binary log to decode.
        /// The variables in test class can obtain values from binary log file.
        /// </summary>
        /// <param name="fs">File object to pointer to binary log file.</param>
        /// <param name="uiSizeAll">Total size of situt test.</param>
        /// <param name="uiRev">The version of Critical DATA size check sum file.</param>
        /// <param name="uiSizeHead">Total size of binary log file.</param>
        /// <param name="uiOrig">Origination Name.</param>
        /// <returns>The total size of loaded log file.</returns>
        public override UInt32 DecodeBinFile(FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
        {
            UInt32 uiSize = 0;
            BinaryLogFile cBinlogFile = new BinaryLogFile();
            // Reads the body in the same field order that SaveBinaryLog writes it. The stream must
            // already be positioned past the header.
            m_StepNameDisplay = cBinlogFile.ReadCharsToStr(CHG2ATAStep.MAXLENTH_OF_STEPNAME, fs);
            m_StepResult.TestStopFlag = cBinlogFile.ReadByte(fs);
            m_StepResult.TestStartTime = cBinlogFile.ReadDateTime(fs);
            m_StepResult.TestEndTime = cBinlogFile.ReadDateTime(fs);

            ushort usStepResaultErrorCode = cBinlogFile.ReadUInt16(fs);
            // X4 restores leading zeros. For example, a stored 0x0849 comes back as "0849",
            // matching the saved string.
            m_StepResult.ErrCodeOption = usStepResaultErrorCode.ToString("X4");

            uiTestResultStatus = cBinlogFile.ReadUInt32(fs);

            this.usCriteria = cBinlogFile.ReadUInt16(fs);
            // The slot array is rebuilt from the stored criteria count, not from SetParameters.
            uiCmdRslt = new uint[usCriteria];
            for (ushort ii = 0; ii < this.usCriteria; ii++)
            {
                uiCmdRslt[ii] = cBinlogFile.ReadUInt32(fs);
            }


            UInt32 AddList = cBinlogFile.ReadUInt32(fs);

            CHSRecord DefRecord;
            for (UInt32 igg = 0; igg < AddList; igg++)
            {
                DefRecord = new CHSRecord();
                DefRecord.ulLBA = cBinlogFile.ReadUInt64(fs);
                DefRecord.ulCyl = cBinlogFile.ReadUInt64(fs);
                DefRecord.btHd = cBinlogFile.ReadByte(fs);
                DefRecord.uiSct = cBinlogFile.ReadUInt32(fs);
                DefRecord.bLength = cBinlogFile.ReadByte(fs);
                DefRecord.btFlg = cBinlogFile.ReadByte(fs);
                DefRecord.btTrueFlg = cBinlogFile.ReadByte(fs);
                // Decoded records are appended to the existing OWtargetLBA list, so ShowReultLog
                // can pair them with the slots by position.
                OWtargetLBA.Add(DefRecord);
            }

            int iCmdList;
            byte[,] baCmdList;
            iCmdList = (int)cBinlogFile.ReadUInt32(fs);
            for (int igg = 0; igg < iCmdList; igg++)
            {
                baCmdList = cBinlogFile.ReadByteOfTwoDimensions(fs);
                // Decoded commands are appended to m_alCommandLIst, which is inherited from the
                // base class.
                this.m_alCommandLIst.Add(baCmdList);
            }    


            return uiSize;
        }

        #region Definitions
        /// <summary>Result bytes appended to ErrCodeOption, the OverWriteAndChecking codes they
        /// report; NOT_RECORD_RESULTS (0) is also the pass result and the continue stop flag.</summary>
        private enum NorteVexErrList : byte
        {
            NOT_RECORD_RESULTS = 0x00,
            STEP_CheckUnRecoverableLBA_Read_RDM_BUSY = 0x49,
            STEP_CheckUnRecoverableLBA_Read_RDM_FAIL = 0x20,
            STEP_CheckUnRecoverableLBA_NOT_START = 0x06,
            STEP_CheckUnRecoverableLBA_NOT_SUPPORT = 0xFF,
            STEP_CheckUnRecoverableLBA_Criteria_Over = 0xE0,
            STEP_CheckUnRecoverableLBA_OTHER_FAIL = 0x08,
            STEP_CheckUnRecoverableLBA_Read_BUSY = 0x40,
            STEP_CheckUnRecoverableLBA_Read_UNRECOVERABLE = 0x00,
            STEP_CheckUnRecoverableLBA_WRITE_BUSY = 0x43,
            STEP_CheckUnRecoverableLBA_WRITE_FAIL = 0x03,
            STEP_CheckUnRecoverableLBA_LIMITE_TIMEOUT = 0x07,
            STEP_CheckUnRecoverableLBA_PACKAGESCANFAIL = 0x8A,
            STEP_CheckUnRecoverableLBA_LOWPERFORMANCE = 0xE1,
        }

        /// <summary>
        /// Result values compared against DeviceInit, GetDefectMap and the write and verify
        /// commands. Any value other than 0 or 1 is treated as a busy or other outcome.
        /// </summary>
        private enum IS_STEP
        {
            PASS = 0,
            FAIL = 1,
        }

        private static class CHG2ATAStep
        {
            /// <summary>
            /// The fixed width of the step name field. Both the save and decode paths use it, so
            /// their layouts stay aligned.
            /// </summary>
            public const int MAXLENTH_OF_STEPNAME = 30;    // CharArray(30)
        }

        private enum PRIMITIVE_LOG_PAMA : uint
        {
            /// <summary>
            /// Log identifier written by both SaveLogHeader and SaveLogHeaderUpDate for this step's
            /// record.
            /// </summary>
            CHECK_UNRECOVERABLE_LBA = 0xF045,
        }

        /// <summary>The record size given to SaveLogHeader before the record is written.</summary>
        private enum TEST_LOG_TYPE : uint
        {
            PRIMITIVE = 0,
        }

        private enum TestErrors : byte
        {
            CMD_BUSY_ERROR = 0x11,  // stops the sequence so the drive can recover
        }
        #endregion
    }
}
