/*
 * Overwrites a list of target LBA ranges on an ATA drive with a Write Sectors command, then
 * read-verifies the same ranges and reports one result code for the step. SetParameters parses the
 * range list into the parallel arrays ulTargetLBA and iLength, which every later method indexes
 * together. ExcuteSequence runs OverWriteTargetLBA, and runs ReadVerifyTragetLBA only when the
 * write pass returned 0. It then maps the status kept in uiTestResultStatus to a return code and
 * an error-code suffix, appends the text log and writes a binary record. DecodeBinFile reads that
 * record back in the same field order SaveBinaryLog writes it.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixTestSequence;


namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Test step built on ATATests; the m_ fields it reads and writes, such as m_diTest,
    /// m_StepResult and m_alCommandLIst, come from that base.
    /// </summary>
    public class ClearTargetLBA : ATATests
    {
        /// <summary>
        /// Status values held in uiTestResultStatus and written to the binary log as the module
        /// error code. PASS is 0xffff and READ_FAIL is 0. This class only ever assigns PASS,
        /// NOT_START, NOT_SUPPORT and the read and write fail and busy codes.
        /// </summary>
        protected enum ClearTragetLBA : uint
        {
            PASS          = 0xffff,
            READ_FAIL     = 0x0000,
            WRITE_FAIL    = 0x0003,
            READ_RDM_FAIL = 0x0020,
            READ_BUSY     = 0x0040,
            WRITE_BUSY    = 0x0043,
            READ_RDM_BUSY = 0x0049,
            OTHER_FAIL    = 0x0008,
            CAN_Cri_Over  = 0xE0,
            NOT_START     = 0x0006,
            NOT_SUPPORT   = 0x00FF
        };

        /// <summary>
        /// Reset to PASS at the start of every run and overwritten by a failure in either pass, so
        /// it holds the last failure seen.
        /// </summary>
        private uint uiTestResultStatus;

        /// <summary>
        /// Start LBA of each target; entry i pairs with iLength[i].
        /// </summary>
        private ulong[] ulTargetLBA;
        /// <summary>
        /// Sector count for each target, between 1 and 0x7fff for a range.
        /// </summary>
        private int[] iLength;
        /// <summary>
        /// Index of the target whose command failed, or -1 when none did; ShowReultLog and the
        /// binary log both rely on it.
        /// </summary>
        private int iCompFlag = -1;
        
        /// <summary>
        /// default constructor
        /// </summary>
        public ClearTargetLBA()
        {

        }
        /// <summary>
        /// constructor with parameters
        /// </summary>
        /// <param name="diTest"></param>
        /// <param name="ptAtaIO"></param>
        /// <param name="Hdd_info"></param>
        public ClearTargetLBA(
            NorteVexDirectIO.DirectIO diTest,
            PortInfo ptAtaIO,
            HDDInfoStruct Hdd_info
            )
        {
            m_diTest = diTest;            
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            // Step number 0x4E, so ErrCodeOption starts as the text "4E" and failure codes are
            // appended to it.
            m_StepResult.StepNumber = TEST_MODULE_NO.WRSRSector_TId;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// called by MainFrm GUII to show progress bar
        /// </summary>
        /// <returns></returns>
        public override double GetProgress()
        {
            double _progress;
            // Reads m_Progress under a lock on this object, because the GUI polls it while the
            // test thread runs.
            lock (this) { _progress = m_Progress; }
            return _progress;
        }

        public override int RunThread()
        {
            return ExcuteSequence();
        }
        /// <summary>
        /// Set the test parameters which pass from MainFrm GUI
        /// </summary>
        /// <param name="TestCondition"></param>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            string[] Result;

            // TestOption8string takes precedence; TestOption1 is used as text only when it is
            // null.
            if (TestCondition.TestOption8string != null)
            {
                Result = TestCondition.TestOption8string.Split(',');
            }
            else
            {
                Result = TestCondition.TestOption1.ToString().Split(',');
            }

            // Both arrays are sized to the number of comma-separated entries and filled at the
            // same index.
            ulTargetLBA = new ulong[Result.Length];
            iLength = new int[Result.Length];
            string[] StartEnd;
            int templength;

            for (int i = 0; i < Result.Length; i++)
            {
                // A range "start-end" stores start and the difference end minus start, so
                // "100-200" gives LBA 100 with length 100, covering sectors 100 to 199.
                if (Result[i].Contains("-"))
                {
                    StartEnd = Result[i].Split('-');
                    ulTargetLBA[i] = Convert.ToUInt64(StartEnd[0], 10);
                    templength = (int)(Convert.ToUInt64(StartEnd[1], 10) - ulTargetLBA[i]);
                    // Caps a range at 0x7fff (32767) sectors, so "0-40000" is stored as LBA 0 with
                    // length 32767.
                    if (templength > 0x7fff)
                    {
                        templength = 0x7fff;
                    }
                    iLength[i] = templength;
                }
                else
                {
                    // A single number targets one sector. Any text that is not a base-10 number
                    // makes Convert throw here.
                    ulTargetLBA[i] = Convert.ToUInt64(Result[i], 10);
                    iLength[i] = 1;
                }
            }            
        }

        /// <summary>
        /// Overwrite the target LBAs and read verify them.
        /// Print out the module test result and save the binary log.
        /// </summary>
        /// <returns>Result code of the module test</returns>
        public int ExcuteSequence()
        {
            int iRet = -1;
            // Each run starts from PASS, so a status left over from an earlier run cannot leak
            // into this one.
            uiTestResultStatus = (uint)ClearTragetLBA.PASS;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");

            iRet = OverWriteTargetLBA();

            // The verify pass runs only when the write pass returned 0. A write failure skips it
            // and keeps the write status.
            if (iRet == 0)
            {
                iRet = ReadVerifyTragetLBA();
            }

            int methodRetVal = 0;

            // Maps the status to a return code, a loop flag and a two-digit suffix. For example,
            // WRITE_FAIL turns ErrCodeOption "4E" into "4E03", and WRITE_BUSY turns it into
            // "4E43".
            switch ((ClearTragetLBA)uiTestResultStatus)
            {
                case ClearTragetLBA.PASS:
                    methodRetVal = (int)RESULT_CODE.PASS;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.CONTINUE;
                    // On success the step-number prefix is replaced outright by "0000" instead of
                    // being appended to.
                    m_StepResult.ErrCodeOption = ((ushort)TEST_RESULT.NO_ERROR).ToString("X4");
                    break;
                case ClearTragetLBA.NOT_SUPPORT:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.NO_SUPPORT).ToString("X2");
                    break;
                case ClearTragetLBA.READ_BUSY:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.BUSY).ToString("X2");
                    break;
                case ClearTragetLBA.NOT_START:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.NO_OPEN).ToString("X2");
                    break;
                case ClearTragetLBA.READ_FAIL:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.ERR_VERIFY).ToString("X2");
                    break;
                case ClearTragetLBA.WRITE_FAIL:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.ERR_WRITE).ToString("X2");
                    break;
                case ClearTragetLBA.WRITE_BUSY:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.BUSY_WRITE).ToString("X2");
                    break;
                case ClearTragetLBA.OTHER_FAIL:
                    methodRetVal = (int)RESULT_CODE.ERROR_INCONDITION;
                    m_StepResult.TestStopFlag = (byte)LOOP_ACT_FLAG.STOP;
                    m_StepResult.ErrCodeOption += ((byte)TEST_RESULT.ERR_OTHER).ToString("X2");
                    break;
                // Any status without a case leaves methodRetVal at 0 and ErrCodeOption at the bare
                // step number "4E".
                default:
                    break;
            }

            // Save test information

            m_strErrMsg_STD.Append(m_strErrMsg.Append(ShowReultLog()));

            // The end time must be set before SaveBinaryLog, which writes it into the record.
            m_StepResult.TestEndTime = System.DateTime.Now;
            SaveBinaryLog();

            m_Progress = 1.0;
            m_iRsltCode = methodRetVal;

            return methodRetVal;
        }

        /// <summary>
        /// Overwrite the target LBA by using Write Sectors Ext command
        /// </summary>
        /// <returns>0 - pass, else - fail</returns>
        public int OverWriteTargetLBA()
        {
            int iRet = -1;
            // Cleared here so that the index can only refer to a failure in this pass.
            iCompFlag = -1;

            // Set device by using IdentifyDevice Command
            iRet = DeviceInit();
            // A nonzero DeviceInit result marks the step NOT_START and is returned unchanged.
            if (iRet == 0)
            {
                // For the excluded product type the status becomes NOT_SUPPORT, but iRet keeps
                // DeviceInit's 0. ExcuteSequence therefore still runs the verify pass, which sets
                // NOT_SUPPORT again.
                if (m_Hddinfo.ProductType != (uint)PRODUCT_TYPE.FIUJITSU_Product)
                {

                    WriteSectors m_SeekTest = new WriteSectors(m_diTest, m_Hddinfo);
                    // The buffer is set up once and reused for every target's write.
                    m_SeekTest.SetDataBuffer(0, 256);     // initialize the data buffer 
                    for (int i = 0; i < ulTargetLBA.Length; i++)
                    {
                        iRet = m_SeekTest.IssueCommand(m_ptAtaIO, ulTargetLBA[i], iLength[i]);
                        if (iRet != 0)
                        {
                            // A return of BUSY (2) is reported as a busy drive; any other nonzero
                            // code counts as a write failure.
                            if (BUSY == iRet)
                            {
                                uiTestResultStatus = (uint)ClearTragetLBA.WRITE_BUSY;
                            } 
                            else
                            {
                                uiTestResultStatus = (uint)ClearTragetLBA.WRITE_FAIL;
                            }

                            // Records the failing index and stops, so later targets are neither
                            // written nor logged.
                            iCompFlag = i;
                            break;
                        }
                    }
                }
                else
                {
                    uiTestResultStatus = (uint)ClearTragetLBA.NOT_SUPPORT;
                }
            }
            else
            {
                uiTestResultStatus = (uint)ClearTragetLBA.NOT_START;
            }

            // Both passes leave progress at 0.9; only ExcuteSequence raises it to 1.0 after
            // logging.
            m_Progress = 0.9;

            return iRet;
        }

        /// <summary>
        /// Read verify the target LBA by using Read Verify command
        /// </summary>
        /// <returns>0 - pass, else - fail</returns>
        public int ReadVerifyTragetLBA()
        {
            int iRet = -1;
            iCompFlag = -1;

            // Set device by using IdentifyDevice Command
            iRet = DeviceInit();
            if (iRet == 0)
            {
                if (m_Hddinfo.ProductType != (uint)PRODUCT_TYPE.FIUJITSU_Product)
                {
                    // Reads back each target with the same start and length used by the write
                    // pass, stopping at the first nonzero return.
                    ReadVerify m_SeekTest = new ReadVerify(m_diTest, m_Hddinfo);
                    for (int i = 0; i < ulTargetLBA.Length; i++)
                    {
                        iRet = m_SeekTest.IssueCommand(m_ptAtaIO, ulTargetLBA[i], iLength[i]);
                        if (iRet != 0 )
                        {
                            // BUSY maps to READ_BUSY; every other error maps to READ_FAIL.
                            if (BUSY == iRet)
                            {
                                uiTestResultStatus = (uint)ClearTragetLBA.READ_BUSY;
                            }
                            else
                            {
                                uiTestResultStatus = (uint)ClearTragetLBA.READ_FAIL;
                            }
                            iCompFlag = i;
                            break;
                        }
                    }
                }
                else
                {
                    uiTestResultStatus = (uint)ClearTragetLBA.NOT_SUPPORT;
                }
            }
            else
            {
                uiTestResultStatus = (uint)ClearTragetLBA.NOT_START;
            }

            m_Progress = 0.9;

            return iRet;
        }

        /// <summary>
        /// Show the test results
        /// </summary>
        /// <returns>String contains the test results</returns>
        public StringBuilder ShowReultLog()
        {
            StringBuilder sb = new StringBuilder();

            // Reserved-area read log text from the base class always comes first, whatever the
            // status.
            sb.Append(CReservedArea.GetRdRsvAreaLog(usRdRsvAreaStatus));

            switch ((ClearTragetLBA)uiTestResultStatus)
            {
                case ClearTragetLBA.PASS:
                    sb.Append("    Over Write / Read Verify Success\r\n");

                    for (int i = 0; i < ulTargetLBA.Length; i++)
                    {
                        // Start LBAs are shown in hex with at least eight digits, for example 100
                        // prints as 00000064h.
                        sb.Append("       Access LBA : " + ulTargetLBA[i].ToString("X8") + "h  /  Length : " + iLength[i] + "\r\n");  
                    }
                    break;
                case ClearTragetLBA.READ_FAIL:
                case ClearTragetLBA.READ_BUSY:
                    // The failing range prints in decimal as start to start+length-1, so LBA 100
                    // with length 100 reads "100 to 199". iCompFlag must be a valid index here,
                    // and both failure paths set it.
                    sb.Append("    Read Verify Fail at " + ulTargetLBA[iCompFlag] + " to " + (ulTargetLBA[iCompFlag] + (ulong)iLength[iCompFlag] - 1) + "\r\n");

                    // The list includes the failing entry itself, since the bound is inclusive.
                    for (int i = 0; i <= iCompFlag; i++)
                    {
                        sb.Append("       Access LBA : " + ulTargetLBA[i].ToString("X8") + "h  /  Length : " + iLength[i] +"\r\n");
                    }
                    break;
                case ClearTragetLBA.WRITE_FAIL:
                case ClearTragetLBA.WRITE_BUSY:
                    sb.Append("    Over Write Fail at " + ulTargetLBA[iCompFlag] + " to " + (ulTargetLBA[iCompFlag] + (ulong)iLength[iCompFlag] - 1) + "\r\n");

                    for (int i = 0; i <= iCompFlag; i++)
                    {
                        sb.Append("       Access LBA : " + ulTargetLBA[i].ToString("X8") + "h  /  Length : " + iLength[i] + "\r\n");
                    }
                    break;
                case ClearTragetLBA.NOT_START:
                    sb.Append("    Can not issue command. Drive status is busy. \r\n");
                    break;
                case ClearTragetLBA.NOT_SUPPORT:
                    sb.Append("    This step doesn't support this drive !! \r\n");
                    break;
                // OTHER_FAIL adds nothing beyond the reserved-area text.
                case ClearTragetLBA.OTHER_FAIL:
                    break;
                default:
                    sb.Append("\r\n");
                    break;
            }
            return sb;
        }

        /// <summary>
        /// Saving binary log depending on return code
        /// </summary>
        public override void SaveBinaryLog()
        {
            //Define binlogfile
            BinaryLogFile binlogfile = new BinaryLogFile();

            byte byPortNum = m_ptAtaIO.bPortNum;
            // Opened through BinaryLogFile for this drive and port; posS marks where this step's
            // section begins, so sizes below are relative to it.
            FileStream fs = (FileStream)binlogfile.Open(m_Hddinfo, byPortNum, true);
            long posS = fs.Position;
            long posE = 0;

            uint signiture;
            string stepNameTmp;
            ushort opCode;

            //==============================================Header Part============================
            opCode = (ushort)OriginaterCode.ClearTragetSector;
            stepNameTmp = m_StepNameDisplay;
            // The raw ClearTragetLBA value, such as 0xffff for PASS, becomes the module error code
            // field.
            signiture = uiTestResultStatus;
            uint thisSectionDataSize, thisSectionWithSameStepData;
            // The header is first written with zero sizes and rewritten by SaveLogHeaderUpDate
            // once the real sizes are known.
            thisSectionDataSize = thisSectionWithSameStepData = 0;
            long notSameStepDataPosition = 0;
            //============================================

            binlogfile.SaveLogHeader(0, opCode, thisSectionDataSize, thisSectionWithSameStepData, fs);
            //============================================
            binlogfile.WriteStrToChars(stepNameTmp, 30, fs);                                        //Write Module Name                   

            //Start write module data
            //Module status
            binlogfile.WriteByte(m_StepResult.TestStopFlag, fs);
            //Module start time
            binlogfile.WriteDateTime(m_StepResult.TestStartTime, fs);
            //Module end time
            binlogfile.WriteDateTime(m_StepResult.TestEndTime, fs);
            //Module error code option
            ushort ErrCodeOption = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            // Parses the hex text back to a number, so "4E03" is stored as 0x4E03 and "0000" as 0.
            binlogfile.WriteUInt16(ErrCodeOption, fs);

            //Module error code
            binlogfile.WriteUInt32(signiture, fs);

            //Number of elements
            binlogfile.WriteUInt32((uint)ulTargetLBA.Length, fs);
            
            // Each target is written as an 8-byte LBA followed by a 4-byte length, in array order.
            for (int i = 0; i < ulTargetLBA.Length; i++ )
            {
                // target LBA 
                binlogfile.WriteUInt64(ulTargetLBA[i], fs);
                // Length
                binlogfile.WriteUInt32((uint)iLength[i], fs);
            }
            // When no command failed, -1 is stored as 0xFFFFFFFF, and DecodeBinFile's cast back to
            // int restores -1.
            binlogfile.WriteUInt32((uint)iCompFlag, fs);

            //Calculate the length of this part
            notSameStepDataPosition = fs.Position - posS;

            //Save all SFR history command
            //********************************************************************************
            int index;
            byte[,] atemp;

            // The command list goes after the step data, with its count first so the reader knows
            // how many entries follow.
            int nCommandListCount = m_alCommandLIst.Count;
            binlogfile.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            for (index = 0; index < nCommandListCount; index++)
            {
                atemp = (byte[,])m_alCommandLIst[index];
                binlogfile.WriteByteOfTwoDimensions(atemp, fs);
            }

            //***********************************************************************************

            posE = fs.Position - posS;

            // Rewrites the header with the total section size and the offset where the command
            // history begins.
            binlogfile.SaveLogHeaderUpDate((uint)posE, opCode, thisSectionDataSize,
                                            (uint)notSameStepDataPosition, fs);
            fs.Close();

        }


        /// <summary>
        /// Reads the fields in exactly the order SaveBinaryLog writes them after the header; any
        /// change to either method must be made in both.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiError = 0;

            //************Decode Test Times and Test Result******************
            BinaryLogFile binlogfile = new BinaryLogFile();

            //Module name
            m_StepNameDisplay = binlogfile.ReadCharsToStr(30, fs);

            // Step attibutes
            //Module status
            m_StepResult.TestStopFlag = binlogfile.ReadByte(fs);
            //Module start time
            m_StepResult.TestStartTime = binlogfile.ReadDateTime(fs);
            //Module end time
            m_StepResult.TestEndTime = binlogfile.ReadDateTime(fs);
            //Module error code option
            ushort ErrCodeOption = binlogfile.ReadUInt16(fs);
            // Restores the four-digit hex form, so 0x4E03 becomes "4E03", matching what
            // ExcuteSequence produced.
            m_StepResult.ErrCodeOption = ErrCodeOption.ToString("X4");


            //Module error code
            uiTestResultStatus = binlogfile.ReadUInt32(fs);

            // Read the number of elements
            int lengthOfList = (int)binlogfile.ReadUInt32(fs);
            // Arrays are rebuilt to the stored count, replacing any targets set by SetParameters.
            ulTargetLBA = new ulong[lengthOfList];
            iLength = new int[lengthOfList];

            // Read LBAs
            for (int i = 0; i < lengthOfList; i++)
            {
                ulTargetLBA[i] = binlogfile.ReadUInt64(fs);
                iLength[i] = (int)binlogfile.ReadUInt32(fs);
            }
            // Restores the failing index so that ShowReultLog can rebuild the same failure text.
            iCompFlag = (int)binlogfile.ReadUInt32(fs);

            //**********Decode command (all SFR sent to HDD)****************
            byte[,] acommBuf;

            int nListength = (int)binlogfile.ReadUInt32(fs);
            for (int i = 0; i < nListength; i++)
            {
                acommBuf = binlogfile.ReadByteOfTwoDimensions(fs);
                // Entries are appended to m_alCommandLIst, which is not cleared first.
                m_alCommandLIst.Add(acommBuf);
            }

            return uiError;

        }



        #region Definitions
        /// <summary>
        /// Status value returned by IssueCommand when the drive stays busy; both passes compare
        /// against it.
        /// </summary>
        private const int BUSY = 2;     // command status: drive stayed busy

        /// <summary>Result byte appended to ErrCodeOption, the ClearTragetLBA code it reports.</summary>
        private enum TEST_RESULT : ushort
        {
            /// <summary>
            /// NO_ERROR and ERR_VERIFY share the value 0, so a read failure appends "00" to the
            /// step number.
            /// </summary>
            NO_ERROR = 0x0000,
            ERR_VERIFY = 0x0000,
            ERR_WRITE = 0x0003,
            NO_OPEN = 0x0006,
            ERR_OTHER = 0x0008,
            BUSY = 0x0040,
            BUSY_WRITE = 0x0043,
            NO_SUPPORT = 0x00FF,
        }

        private enum LOOP_ACT_FLAG : byte
        {
            CONTINUE = 0x00,
            /// <summary>
            /// STOP (0x11) is set for every failure case and CONTINUE only for PASS.
            /// </summary>
            STOP = 0x11,
        }

        /// <summary>
        /// PASS (1) and ERROR_INCONDITION (3) are the only values ExcuteSequence returns apart from
        /// the default 0.
        /// </summary>
        private enum RESULT_CODE
        {
            PASS = 1,
            ERROR_INCONDITION = 3,
        }

        private static class TEST_MODULE_NO
        {
            /// <summary>
            /// Step number used both as the ErrCodeOption prefix and in m_StepResult.StepNumber.
            /// </summary>
            public const byte WRSRSector_TId = 0x4E;
        }
        #endregion
    }
}
