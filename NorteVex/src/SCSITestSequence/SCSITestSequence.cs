/*
 * Runs two kinds of drive test step over an AspiIO connection and port, and records each result in
 * the inherited m_StepResult, m_strErrMsg and m_iRsltCode. SCSIFunctionTest loads three parameter
 * files from the application folder, writes them to buffer 68, starts a self test, waits, and then
 * reads back result areas as hex dumps. SCSILogSenseTest reads a fixed set of log pages, or hands
 * the work to SCSISJLogSenseData for SJ drives, and formats the pages as text. It also saves them
 * to a binary log that DecodeBinFile can read back. SCSILogSenseSecondTest repeats the log sense
 * step under its own step number and marks failures with an extra option code.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    #region Class of SCSIClearSMARTData
    /// <summary>
    ///     Clear SMART Data.
    /// </summary>
    /// <remarks>
    /// Step number
    /// - 30-- SCSIClearSMARTData
    /// Error option
    /// - 1-DataNotCleared
    /// </remarks>
    public class SCSIClearSMARTData : SCSITests
    {
        /// <summary>
        ///     Create a new instance of the SCSIClearSMARTData class.
        /// </summary>
        public SCSIClearSMARTData()
        {
        }
    }
    #endregion

    #region Class of SCSIFunctionTest
    /// <summary>
    ///     JMicron SCSI channel inside loop back test.
    /// </summary>
    /// <remarks>
    /// Step number
    /// - 41(0x29)-- SCSIFunctionTest
    /// Error option
    /// - 1-DataError
    /// - 2-DataGetError
    /// </remarks>
    public class SCSIFunctionTest : SCSITests
    {
        /// <summary>
        /// Where the parameter files go in the system area (CHS addressing): cylinder and head, and the
        /// first sector of each 20-sector file and of the result areas read back.
        /// </summary>
        public enum Enum_SCSICommands_0x3B : uint
        {
            /// <summary>
            /// Buffer id used for the three writes and for the first two read-backs. The three
            /// 20-sector files go at offsets 0, 20 and 40, filling up to 60, which is where the
            /// first result area (FAILLBA) starts.
            /// </summary>
            BUFFER_ID_SMART_TIMEOUT_CB = 68,
            BUFFER_OFFSET_SMART_TIMEOUT_CB = 0,
            /// <summary>
            /// Results are read as 20 sectors from 60 and then 10 sectors from 80, so 60 + 20 = 80
            /// and 80 + 10 = 90, where SELFTEST begins.
            /// </summary>
            BUFFER_OFFSET_SMART_FAILLBA = 60,
            BUFFER_OFFSET_SMART_SCSIINFO = 80,
            /// <summary>
            /// The SELFTEST offset is read from buffer 69 (a literal in GetFunctionTestData), not
            /// from buffer 68.
            /// </summary>
            BUFFER_OFFSET_SMART_SELFTEST = 90,
        }

        public enum Enum_SCSICommandDataModifier
        {
            /// <summary>
            /// Passed as the mode byte of every ReadSectors and WriteSectors call in this class.
            /// </summary>
            _BUFFERID = 0,
        }

        /// <summary>Seconds to wait for the drive after the self test is started.</summary>
        public enum Enum_TimeOut
        {
            /// <summary>
            /// Given to WaitUnitReadySEC as its time limit; when it returns nonzero, the self test
            /// is stopped and a time-over line is logged.
            /// </summary>
            WaitReady_SMART = 600,
        }

        #region members of the class.
        /// <summary>
        /// Replaced through ref by each SetParamFilesToBuffer call, so after a successful read it
        /// holds only the most recently loaded file.
        /// </summary>
        public byte[] m_bBuffer;
        #endregion

        #region public methodes.
        public SCSIFunctionTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            InitParam();
        }

        /// <summary>
        /// Reports m_Progress, the field handed by reference to WaitUnitReadySEC during the
        /// self-test wait.
        /// </summary>
        public override double GetProgress()
        {
            double ret;
            double pro = this.m_Progress;
            lock (this)
                ret = pro;
            return ret;
        }

        /// <summary>
        /// Entry point for the test thread; it runs the whole function test and passes its status
        /// up.
        /// </summary>
        public override int RunThread()
        {
            return this.ExcuteFunctionTest();
        }
        /// <summary>
        /// Test conditions are ignored, because the file names, buffer ids and offsets used here
        /// are fixed.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
        }
        #endregion

        #region private methods.
        /// <summary>
        ///     Execute Function Test.
        /// </summary>
        /// <returns>
        ///     Return status value.
        /// </returns>
        public int ExcuteFunctionTest()
        {
            // Maps the status to a result. Normal means pass. STS_SMARTNOUSE means not supported.
            // Any other status sets ErrCode 3 but still leaves the result code as pass. No times
            // are stamped and no binary log is saved in this step.
            int iResult = (int)CommonConstant.RSLT_FAIL;
            int retSts = 0;

            retSts = this.GetFunctionTestData();//Function test.
            if (retSts == (int)CommonConstant.STS_NORMAL) //Normal condition.
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                iResult = (int)CommonConstant.RSLT_PASS;
                // GetFunctionTestLog returns an empty string, so this adds nothing. The visible
                // text is the dump that GetFunctionTestData puts into m_strErrMsg.
                this.m_strErrMsg.Append(this.GetFunctionTestLog(retSts));
                this.m_iRsltCode = iResult;
            }
            else if (retSts == (int)CommonConstant.STS_SMARTNOUSE)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                this.m_strErrMsg.Append(this.GetFunctionTestLog(retSts));
                this.m_iRsltCode = (int)CommonConstant.RSLT_NSUPT;
            }
            else
            {
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                // Marks the failure only through ErrCode; m_iRsltCode below is still set to pass.
                this.m_StepResult.ErrCode = 3;
                this.m_strErrMsg.Append(this.GetFunctionTestLog(retSts));
                this.m_iRsltCode = (int)CommonConstant.RSLT_PASS;
            }

            return retSts;
        }

        /// <summary>
        ///     Get function test data.
        /// </summary>
        /// <remarks>
        /// Write parameter files to the drive.
        /// Start self test and wait for it.
        /// Read back the result buffers.
        /// </remarks>
        /// <returns>
        ///     Return status value.
        /// </returns>
        public int GetFunctionTestData()
        {
            // Becomes STS_TESTFAIL when any of the three writes fails. A missing file only adds a
            // "Read File Fail" line and leaves this at 0.
            int stsRslt = 0;
            int retSts = 0;
            // Collects every dump and status line. It becomes m_strErrMsg only once the self-test
            // stage is reached.
            StringBuilder strDump = new StringBuilder();

            ReadSectors cmdScsiReadSectors = new ReadSectors(this.m_aiTest, this.m_piSCSI);
            WriteSectors cmdScsiWriteSectors = new WriteSectors(this.m_aiTest, this.m_piSCSI);

            //1.Write 20 Sectors (FJXAJ300.TCB)
            if (this.SetParamFilesToBuffer("FJXAJ300.TCB", ref this.m_bBuffer) != 0)
            {
                // Writes the first file, 20 sectors at offset 0 of buffer 68. It runs only when
                // SetParamFilesToBuffer returned a nonzero length.
                if ((retSts = cmdScsiWriteSectors.IssueCommand((uint)Enum_SCSICommands_0x3B.BUFFER_ID_SMART_TIMEOUT_CB,
                                                               (byte)Enum_SCSICommandDataModifier._BUFFERID,
                                                               (uint)Enum_SCSICommands_0x3B.BUFFER_OFFSET_SMART_TIMEOUT_CB,
                                                               20,
                                                               ref this.m_bBuffer)) == (int)CommonConstant.STS_NORMAL)
                {
                    strDump.Append(this.GetDump512(this.m_bBuffer));
                }
                else
                {
                    stsRslt = (int)CommonConstant.STS_TESTFAIL;
                    // On failure, logs the status in two hex digits (status 2 prints "Status:02")
                    // and its message, followed by dumps of the sense data and the CDB.
                    strDump.Append("\r\n   Status:" + retSts.ToString("X2")
                                + " - " + this.m_aiTest.GetAspiSCode2Message((byte)retSts) + "\r\n");
                    strDump.Append(this.GetDump512(cmdScsiWriteSectors.m_SenseArea) + "\r\n");
                    strDump.Append(this.GetDump512(cmdScsiWriteSectors.m_CDBByte) + "\r\n");
                }
            }
            else strDump.Append("Read File Fail -- " + "FJXAJ300.TCB");

            //2.Write 20 Sectors (FJXPR00E.BIN)
            if (this.SetParamFilesToBuffer("FJXPR00E.BIN", ref this.m_bBuffer) != 0)
            {
                // Second file: same buffer, offset 0 + 20 = 20.
                if ((retSts = cmdScsiWriteSectors.IssueCommand((uint)Enum_SCSICommands_0x3B.BUFFER_ID_SMART_TIMEOUT_CB,
                                                               (byte)Enum_SCSICommandDataModifier._BUFFERID,
                                                               (uint)Enum_SCSICommands_0x3B.BUFFER_OFFSET_SMART_TIMEOUT_CB + 20,
                                                               20,
                                                               ref this.m_bBuffer)) == (int)CommonConstant.STS_NORMAL)
                {
                    strDump.Append("\r\n");
                    strDump.Append(GetDump512(this.m_bBuffer));
                }
                else
                {
                    stsRslt = (int)CommonConstant.STS_TESTFAIL;
                    strDump.Append("\r\n   Status:" + retSts.ToString("X2")
                                    + " - " + this.m_aiTest.GetAspiSCode2Message((byte)retSts) + "\r\n");
                    strDump.Append(this.GetDump512(cmdScsiWriteSectors.m_SenseArea) + "\r\n");
                    strDump.Append(this.GetDump512(cmdScsiWriteSectors.m_CDBByte) + "\r\n");
                }
            }
            else strDump.Append("Read File Fail -- " + "FJXPR00E.BIN");

            //3.Write 20 Sectors (FJXEP00B.BIN)
            if (this.SetParamFilesToBuffer("FJXEP00B.BIN", ref this.m_bBuffer) != 0)
            {
                // Third file: same buffer, offset 0 + 40 = 40.
                if ((retSts = cmdScsiWriteSectors.IssueCommand((uint)Enum_SCSICommands_0x3B.BUFFER_ID_SMART_TIMEOUT_CB,
                                                               (byte)Enum_SCSICommandDataModifier._BUFFERID,
                                                               (uint)Enum_SCSICommands_0x3B.BUFFER_OFFSET_SMART_TIMEOUT_CB + 40,
                                                               20,
                                                               ref this.m_bBuffer)) == (int)CommonConstant.STS_NORMAL)
                {
                    strDump.Append("\r\n");
                    strDump.Append(GetDump512(this.m_bBuffer));
                }
                else
                {
                    stsRslt = (int)CommonConstant.STS_TESTFAIL;
                    strDump.Append("\r\n   Status:" + retSts.ToString("X2")
                                    + " - " + this.m_aiTest.GetAspiSCode2Message((byte)retSts) + "\r\n");
                    strDump.Append(this.GetDump512(cmdScsiWriteSectors.m_SenseArea) + "\r\n");
                    strDump.Append(this.GetDump512(cmdScsiWriteSectors.m_CDBByte) + "\r\n");
                }
            }
            else strDump.Append("Read File Fail -- " + "FJXEP00B.BIN");

            // Returns before the self test when any write failed. In that case m_strErrMsg does
            // not receive the dump.
            if (stsRslt != 0) return stsRslt;

            //Start Diagnostic commands.
            SendDiagnostic cmdScsiSendDiagnostic = new SendDiagnostic(this.m_aiTest, this.m_piSCSI);
            // Six-byte CDB in which only bytes 0 and 1 are set; the rest stay zero from the array
            // allocation.
            Byte[] bCDB = new Byte[6];
            bCDB[0] = 0x1F;
            bCDB[1] = 0x01;

            // This status is overwritten by the wait result on the next statement.
            retSts = cmdScsiSendDiagnostic.IssueCommand(1, 6, ref bCDB);
            // Shares the builder by reference, so everything appended to strDump after this point
            // also shows in m_strErrMsg.
            this.m_strErrMsg = strDump;
            //Wait for test done.
            if ((retSts = this.WaitUnitReadySEC((int)Enum_TimeOut.WaitReady_SMART, ref this.m_Progress, 100)) == 0)
            {
                //Log Sense for Failing LBA(0x03).
                cmdScsiReadSectors.IssueCommand((uint)Enum_SCSICommands_0x3B.BUFFER_ID_SMART_TIMEOUT_CB,
                                              (byte)Enum_SCSICommandDataModifier._BUFFERID,
                                              (uint)Enum_SCSICommands_0x3B.BUFFER_OFFSET_SMART_FAILLBA,
                                              20);
                // The status of each read-back is not checked; whatever m_byBuff holds is dumped.
                strDump.Append(this.GetDump512(cmdScsiReadSectors.m_byBuff));
                //Log Sense for Failing LBA(0x10).
                cmdScsiReadSectors.IssueCommand((uint)Enum_SCSICommands_0x3B.BUFFER_ID_SMART_TIMEOUT_CB,
                                              (byte)Enum_SCSICommandDataModifier._BUFFERID,
                                              (uint)Enum_SCSICommands_0x3B.BUFFER_OFFSET_SMART_SCSIINFO,
                                              10);
                strDump.Append("\r\n");
                // Second result area: 10 sectors from offset 80 of buffer 68.
                strDump.Append(this.GetDump512(cmdScsiReadSectors.m_byBuff));
                //Log Sense for Self Test(0x10).//(FJXAA15.SAS)
                cmdScsiReadSectors.IssueCommand(69,
                                              (byte)Enum_SCSICommandDataModifier._BUFFERID,
                                              (uint)Enum_SCSICommands_0x3B.BUFFER_OFFSET_SMART_SELFTEST,
                                              190);
                strDump.Append("\r\n");
                // Third result area: 190 sectors from offset 90 of buffer 69.
                strDump.Append(this.GetDump512(cmdScsiReadSectors.m_byBuff));
            }
            //Time out
            else if (retSts != 0)
            {
                //Stop the running self test.
                Byte[] bCDB2 = new Byte[6];
                // Differs from the start CDB: byte 4 is set here instead of byte 1.
                bCDB2[0] = 0x1F;
                bCDB2[4] = 0x01;

                cmdScsiSendDiagnostic.IssueCommand(1, 6, ref bCDB2);

                // Only logs the timeout; stsRslt stays 0, so the caller still sees a normal
                // status.
                strDump.Append("\r\n    -Time Over, Stop Self Test- : Status:" + retSts.ToString("X2")
                                + " - " + this.m_aiTest.GetAspiSCode2Message((byte)retSts) + "\r\n");
            }

            // Reflects only the write stage; the outcome of the self test appears only in the
            // text.
            return stsRslt;
        }

        /// <summary>
        ///     Read setting file for Set Parameter command.
        /// </summary>
        /// <param name="strFile">File path</param>
        /// <param name="byBuffer">Output buffer</param>
        /// <returns>
        ///     Return length of the read data.
        /// </returns>
        private UInt64 SetParamFilesToBuffer(String strFile, ref byte[] byBuffer)
        {
            // Parameter files are looked up by name in the folder the application started from.
            String sRootDir = System.Windows.Forms.Application.StartupPath;
            ArrayList lines = new ArrayList();
            String path;
            long length = 0;

            // For "FJXAJ300.TCB" the path becomes the startup folder + "\FJXAJ300.TCB".
            path = sRootDir + "\\" + @strFile;
            // A return of 0 is the caller's signal that the file is unavailable; byBuffer is left
            // unchanged.
            if (!File.Exists(path))
                return 0;

            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            Str2BinClass cSper = new Str2BinClass();
            // An empty file gives a length of 0, so the loop does not run, byBuffer is kept, and 0
            // is returned, which the caller treats as a read failure.
            length = fs.Length;
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                // Reads the whole file in one call and replaces the caller's array with it. The
                // stream then sits at its end, so the loop runs once.
                byBuffer = br.ReadBytes((int)length);
            }
            // Closing the BinaryReader also closes the FileStream underneath it.
            br.Close();

            return (UInt64)length;
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetFunctionTestLog(int uiRslt)
        {
            return "";
        }
        #endregion
    }
    #endregion

    #region Class of SCSILogSenseTest
    /// <summary>
    ///     Log sense command test.
    /// </summary>
    /// <remarks>
    /// Without version control, allways using viper official SCSI command.
    /// Step number
    /// - 42(0x2A)-- SCSILogSenseTest
    /// - 161(0xA1)-- SCSILogSenseSecondTest
    /// Error option
    /// - 1-LogNotExit
    /// - 2-LogGetError
    /// - 4-LogNotSupport
    /// - 17-Just for log
    /// - 18-LogGetError and just log
    /// - 34(0x22)-Set Parameter Error
    /// </remarks>
    public class SCSILogSenseTest : SCSITests
    {
        /// <summary>LOG SENSE fields: page control 01b (current cumulative values), parameter pointer 0.</summary>
        public enum Enum_SCSICommands_0x4D : uint
        {
            Par_IDT_DisableSaveParm = 0,
            Mod_RetrieveCurrentValue = 1,
        }

        /// <summary>The SJ product type (HDDInfoStruct.ProductType).</summary>
        public enum Enum_ProductType
        {
            /// <summary>
            /// A ProductType of 5 sends GetLogSenseTestData, GetLogSenseTestLog, SaveBinaryLog and
            /// DecodeBinFile down their SJ paths.
            /// </summary>
            SJ500 = 5,
        }

        /// <summary>SJ model types (ProductType 5) as DriveInquiry.GetProductType sets them.</summary>
        public enum Enum_ModelType
        {
            /// <summary>
            /// The later members count up from here: Jaguar is 302 and PulsarCTKS is 307.
            /// DecodeBinFile maps all seven to LogSenseSJData_Viper.
            /// </summary>
            Viper = 301,
            Jaguar,
            JaguarKS,
            Panther,
            ClippedCatKS,
            CroissantKS,
            PulsarCTKS,
        }

        #region members of the class.
        public byte[] m_bBuffer;
        /// <summary>
        /// Holds the text produced by SCSISJLogSenseData for SJ drives.
        /// </summary>
        public string m_ResultText;
        /// <summary>
        /// Page codes are given in decimal and queried in this order. The log prints byte 0 of each
        /// reply in hex, so page 47 shows as "2F". The array length (10) also sets how many page
        /// records are saved and read back for drives that are not SJ.
        /// </summary>
        private byte[] m_bDefaultPages = new byte[10]//10 records in list.
            {
                0, 2, 3, 5, 6,//Warning, Threshold Exceed, Special, Read Error, Write Error.
                13, 14, 15, 16,//Many log events occurred, Backup Failed, SCSI Test and Internal Error.
                47//Background Scan.
            };
        /// <summary>
        /// Reply buffers kept in the same order as the page list. GetLogSenseTestData or
        /// DecodeBinFile append to it, and SaveBinaryLog and GetLogSenseTestLog read it.
        /// </summary>
        private ArrayList m_bLogPages = new ArrayList();
        /// <summary>
        /// Parsed log results. DecodeBinFile swaps in a model-specific subclass before parsing.
        /// </summary>
        private SMARTLogData m_smtLogData = new SMARTLogData();
        #endregion

        #region public methodes.
        /// <summary>
        /// Builds the step for live testing on the given port and drive.
        /// </summary>
        public SCSILogSenseTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
        }

        /// <summary>
        ///     Create a new instance of the SCSILogSenseTest class,using the specified DiskInfo objects.
        /// </summary>
        /// <param name="Hdd_info"></param>
        public SCSILogSenseTest(HDDInfoStruct Hdd_info)
        {
            // Leaves the AspiIO and port unset. DecodeBinFile needs only m_Hddinfo and the stream
            // it is given.
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
        }

        /// <summary>
        ///     Create a new instance of the SCSILogSenseTest class.
        /// </summary>
        public SCSILogSenseTest()
        {
        }

        /// <summary>
        /// Reports m_Progress, which the page loop, or the SJ reader through ref, advances.
        /// </summary>
        public override double GetProgress()
        {
            double ret;
            double pro = this.m_Progress;
            lock (this)
                ret = pro;
            return ret;
        }

        /// <summary>
        /// Calls the virtual ExcuteLogSenseTest, so SCSILogSenseSecondTest's override runs on its
        /// instances.
        /// </summary>
        public override int RunThread()
        {
            return this.ExcuteLogSenseTest();
        }

        /// <summary>
        ///     Log sense command test.
        /// </summary>
        public virtual int ExcuteLogSenseTest()
        {
            int iResult = (int)CommonConstant.RSLT_FAIL;
            int retSts = 0;

            // Start and end times are stamped around the data collection because SaveBinaryLog
            // writes both of them.
            this.m_StepResult.TestStartTime = System.DateTime.Now;
            this.m_StepResult.ErrCodeL10_main = 0;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_LogSense;
            this.m_StepResult.ErrCodeList = new ArrayList();

            // Fills m_bLogPages (and m_smtLogData for SJ drives), which GetLogSenseTestLog and
            // SaveBinaryLog both need, so this must run first.
            retSts = this.GetLogSenseTestData();
            if (retSts == (int)CommonConstant.STS_NORMAL)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                iResult = (int)CommonConstant.RSLT_PASS;
                this.m_strErrMsg.Append(this.GetLogSenseTestLog(retSts));
            }
            else if (retSts == (int)CommonConstant.STS_SMARTNOUSE)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                this.m_strErrMsg.Append(this.GetLogSenseTestLog(retSts));
                iResult = (int)CommonConstant.RSLT_NSUPT;
            }
            else
            {
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                // Records a failed read as ErrCode 3 while the result below stays pass.
                this.m_StepResult.ErrCode = 3;
                this.m_strErrMsg.Append(this.GetLogSenseTestLog(retSts));
                iResult = (int)CommonConstant.RSLT_PASS;
            }

            this.m_StepResult.TestEndTime = System.DateTime.Now;
            // Written after TestEndTime is set, so the saved record holds both times.
            this.SaveBinaryLog();

            this.m_iRsltCode = iResult;
            return retSts;
        }
        #endregion

        #region private methodes.
        /// <summary>
        ///     Execute log sense.
        /// </summary>
        /// <returns>
        ///     Return status value for result:
        ///     0 - Normal condition.
        ///     5 - SMART disable/Invalid command.
        ///     odd - Test fail but continue test.
        /// </returns>
        public int GetLogSenseTestData()
        {
            int iLoop;
            int retSts = 0;
            byte[] bLogPage;
            double stepTime;

            // SJ drives use the dedicated reader. Its status is not taken, so retSts stays 0 on
            // this path.
            if (this.m_Hddinfo.ProductType == (int)Enum_ProductType.SJ500)
            {
                SCSISJLogSenseData SJSpsTst = new SCSISJLogSenseData(this.m_aiTest, this.m_piSCSI, this.m_Hddinfo);
                // The reader advances this step's progress directly through ref.
                SJSpsTst.CheckSMARTReadAttribute(ref this.m_Progress);

                // Replaces the page list with the reader's dump; SaveBinaryLog writes these
                // buffers for SJ drives.
                this.m_bLogPages = SJSpsTst.GetLogDump();
                // Copies the parsed results into m_smtLogData so GetLogSenseTestLog can hand them
                // back to a new reader.
                SJSpsTst.GetResultList(ref this.m_smtLogData);
                SJSpsTst = null;
            }
            else //General method.
            {
                LogSense logSense = new LogSense(this.m_aiTest, this.m_piSCSI);
                //Log sense result information of the specified log page.
                stepTime = 1 / (double)(this.m_bDefaultPages.Length);
                for (iLoop = 0; iLoop < this.m_bDefaultPages.Length; iLoop++)
                {
                    bLogPage = new Byte[(int)CommonConstant.BUFFERSIZE_512];
                    // The status of the first failing page is kept for the whole loop.
                    int iSts = logSense.IssueCommand(this.m_bDefaultPages[iLoop],
                                                   (byte)Enum_SCSICommands_0x4D.Mod_RetrieveCurrentValue,
                                                   (uint)Enum_SCSICommands_0x4D.Par_IDT_DisableSaveParm,
                                                   (int)CommonConstant.BUFFERSIZE_512);
                    // The loop keeps going after a failure, so every page still gets an entry and
                    // the list stays aligned with m_bDefaultPages.
                    if (retSts == (int)CommonConstant.STS_NORMAL) retSts = iSts;
                    this.m_Progress += stepTime;
                    // Stores the command's reply buffer, so entry i belongs to page
                    // m_bDefaultPages[i].
                    bLogPage = logSense.m_byBuff;//270,0Dh((30-1)*8h),32-255byte=2byte+25.(32h=50DEC,SMART Data=50byte).
                    this.m_bLogPages.Add(bLogPage);
                }
            }
            return retSts;
        }

        /// <summary>
        ///     Set the result message text to the results view for Log Sense Test.
        /// </summary>
        /// <param name="sts">Status value of the log sense test.</param>
        public string GetLogSenseTestLog(int sts)
        {
            StringBuilder strResult = new StringBuilder();
            int iLoop;
            byte[] bLogPage;

            if (sts == (int)CommonConstant.STS_NORMAL)
            {
                if (this.m_Hddinfo.ProductType == (int)Enum_ProductType.SJ500)
                {
                    // A new reader is given the results saved earlier in m_smtLogData and formats
                    // them, so no drive command is needed here.
                    SCSISJLogSenseData SJSpsTst = new SCSISJLogSenseData(this.m_aiTest, this.m_piSCSI, this.m_Hddinfo);
                    SJSpsTst.SetResultList(ref this.m_smtLogData);
                    this.m_ResultText = SJSpsTst.GetSMARTLogText();
                    strResult.Append(this.m_ResultText);
                }
                else
                {
                    strResult.Append("\r\n");
                    for (iLoop = 0; iLoop < this.m_bLogPages.Count; iLoop++)
                    {
                        bLogPage = (byte[])this.m_bLogPages[iLoop];
                        // Byte 0 of each reply holds the page code, shown in hex.
                        strResult.Append("     --- Log Page : " + bLogPage[0].ToString("X2") + " h ---" + "\r\n");
                        strResult.Append("     --------------------------------------------------------------------------" + "\r\n");
                        strResult.Append("\r\n");
                        // Dumps the page header plus its body. Bytes 2 and 3 carry the big-endian
                        // page length of a LOG SENSE reply, and 4 header bytes are added: a length
                        // of 0x0034 gives 52 + 4 = 56 bytes.
                        strResult.Append(this.GetDump512(bLogPage, MAKEWORD(bLogPage[3], bLogPage[2]) + 4u
                                                                , 5));
                        strResult.Append("\r\n");
                    }
                }
            }
            else if (sts == (int)CommonConstant.STS_SMARTNOUSE)
            {
                // Shown for STS_SMARTNOUSE; any other failing status gets the generic failure line
                // below.
                strResult.Append("      Not Supported with this drive.\r\n");
            }
            else
            {
                strResult.Append("      Check Log Sense Command Failure.\r\n");
            }
            return strResult.ToString();
        }

        /// <summary>
        ///     Save binary log for this test item.
        /// </summary>
        public override void SaveBinaryLog()
        {
            int iLoop;
            uint uiSizeRecord;//Length of each single item image
            uint uiSizeTail;//Length of combine other current item image
            BinaryLogFile BinLog = new BinaryLogFile();
            Byte byPortNum = m_piSCSI.bPortNum;
            FileStream fs;

            //Head information
            uiSizeTail = 27;
            uiSizeRecord = (uint)this.m_smtLogData.GetRowDataSize();

            // The binary log is opened for this drive and port. The third argument is true here,
            // and the stream is closed at the end of the method.
            fs = (FileStream)BinLog.Open(this.m_Hddinfo, this.m_piSCSI.bPortNum, true);
            BinLog.SaveLogHeader(uiSizeTail + uiSizeRecord, //Test items LogSense images length
                                 (uint)OriginaterCode.SCSI_LogSense,//Test item Code
                                 0,//FileType
                                 uiSizeTail,//HeadSize
                                 fs);

            //Special saved in File
            //Real image data                
            BinLog.WriteUInt16((ushort)this.m_StepResult.ErrCode, fs);

            uiSizeRecord = (uint)this.m_smtLogData.GetRowDataSize();

            BinLog.WriteDateTime(this.m_StepResult.TestStartTime, fs);
            BinLog.WriteDateTime(this.m_StepResult.TestEndTime, fs);
            BinLog.WriteByte(m_piSCSI.bPortNum, fs);
            if (this.m_Hddinfo.ProductType == (int)Enum_ProductType.SJ500)
            {
                // For SJ drives the count comes from the results object, so m_bLogPages must hold
                // at least that many entries. ArrayList indexing throws past its count.
                for (iLoop = 0; iLoop < this.m_smtLogData.m_bDefaultPages.Length; iLoop++)
                {
                    BinLog.WriteBuffer((byte[])this.m_bLogPages[iLoop], fs);
                }
            }
            else
            {
                // Writes ten page buffers, so GetLogSenseTestData must have filled m_bLogPages
                // before this runs.
                for (iLoop = 0; iLoop < this.m_bDefaultPages.Length; iLoop++)
                {
                    BinLog.WriteBuffer((byte[])this.m_bLogPages[iLoop], fs);
                }
            }
            fs.Close();
        }

        /// <summary>
        ///     Reset every image supported properties.
        /// </summary>
        /// <param name="fs">The binary log file stream.</param>
        /// <param name="uiSizeAll">All data length without original image.</param>
        /// <param name="uiRev">Reserved.</param>
        /// <param name="uiSizeHead">Head data length.</param>
        /// <param name="uiOrig">Original image data length.</param>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            #region Select class from HDD ModelType
            // Chooses the parser by model. Models 301 to 307 get LogSenseSJData_Viper; every other
            // model gets the generic SMARTLogData.
            switch (this.m_Hddinfo.ModelType)
            {
                case (int)Enum_ModelType.Viper:
                case (int)Enum_ModelType.Jaguar:
                case (int)Enum_ModelType.JaguarKS:
                case (int)Enum_ModelType.Panther:
                case (int)Enum_ModelType.ClippedCatKS:
                case (int)Enum_ModelType.CroissantKS:
                case (int)Enum_ModelType.PulsarCTKS://Add 04 July 2012.
                    this.m_smtLogData = new LogSenseSJData_Viper();
                    break;
                default:
                    this.m_smtLogData = new SMARTLogData();
                    break;                
            }
            #endregion
            BinaryLogFile BinLog = new BinaryLogFile();

            // Decodes only when at least uiSizeAll bytes remain in the stream. Otherwise nothing
            // is read and 0 is still returned.
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                //**********Size of uiSizeTail
                //Private image
                this.m_StepResult.ErrCode = BinLog.ReadUInt16(fs);
                this.m_startTime = BinLog.ReadDateTime(fs);
                this.m_StepResult.TestStartTime = this.m_startTime;
                this.m_endTime = BinLog.ReadDateTime(fs);
                this.m_StepResult.TestEndTime = this.m_endTime;
                // The saved port number is read only to move past it.
                BinLog.ReadByte(fs);

                #region Select horizental data count from HDD ModelType
                if (this.m_Hddinfo.ProductType == (int)Enum_ProductType.SJ500)
                {
                    // For SJ drives the page count comes from the parser chosen above, so it
                    // follows the model type.
                    for (uint a = 0; a < this.m_smtLogData.m_bDefaultPages.Length; a++)
                    {
                        // Each page is read as a fixed 512 bytes, the size of the buffers written.
                        this.m_bLogPages.Add(BinLog.ReadBytes(512, fs));
                    }
                }
                else
                {
                    for (uint a = 0; a < this.m_bDefaultPages.Length; a++)
                    {
                        this.m_bLogPages.Add(BinLog.ReadBytes(512, fs));
                    }
                }
                #endregion
                // Parses the restored pages into the model-specific results object.
                this.m_smtLogData.SetSMARTLogData(ref this.m_bLogPages);
            }

            return 0;
        }

        #endregion
    }
    #endregion

    #region Class of SCSILogSenseSecondTest
    /// <summary>
    ///     Log sense command test for 2nd times.
    /// </summary>
    /// <remarks>
    /// [2012/9/13]
    /// Step number
    /// - 161(0xA1)-- SCSILogSenseSecondTest
    /// Error option
    /// - 1-LogNotExit
    /// - 2-LogGetError
    /// - 4-LogNotSupport
    /// - 17-Just for log
    /// - 18-LogGetError and just log
    /// - 34(0x22)-Set Parameter Error
    /// </remarks>
    public class SCSILogSenseSecondTest : SCSILogSenseTest
    {
        /// <summary>
        /// Same setup as the base step, plus its own step number.
        /// </summary>
        public SCSILogSenseSecondTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();

            this.m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.LogPageDump2nd;//Set step number for 2nd S.M.A.R.T. data test Fail infomation offset.
            // The key is the step number in two hex digits. ExcuteLogSenseTest appends to it on
            // failure or replaces it on pass.
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");//Key.
        }

        /// <summary>
        ///     Log sense command test.
        /// </summary>
        /// <returns>
        ///     Return status value of the log sense.
        /// </returns>
        public override int ExcuteLogSenseTest()
        {
            int iResult = (int)CommonConstant.RSLT_FAIL;
            int retSts = 0;

            // Same collection and status mapping as the base step; what differs is the option code
            // handling after the end time is stamped.
            this.m_StepResult.TestStartTime = System.DateTime.Now;
            this.m_StepResult.ErrCodeL10_main = 0;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_LogSense;
            this.m_StepResult.ErrCodeList = new ArrayList();

            retSts = this.GetLogSenseTestData();
            if (retSts == (int)CommonConstant.STS_NORMAL)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                iResult = (int)CommonConstant.RSLT_PASS;
                this.m_strErrMsg.Append(this.GetLogSenseTestLog(retSts));
            }
            else if (retSts == (int)CommonConstant.STS_SMARTNOUSE)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                this.m_strErrMsg.Append(this.GetLogSenseTestLog(retSts));
                iResult = (int)CommonConstant.RSLT_NSUPT;
            }
            else
            {
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                this.m_StepResult.ErrCode = 3;
                this.m_strErrMsg.Append(this.GetLogSenseTestLog(retSts));
                iResult = (int)CommonConstant.RSLT_PASS;
            }

            this.m_StepResult.TestEndTime = System.DateTime.Now;
            if (iResult == (int)CommonConstant.RSLT_NSUPT || this.m_StepResult.ErrCode != 0)//DataError or DataNotSupport.
            {
                // Appends "D1" to the current key: with a step number of 0xA1 this gives "A1D1".
                // The else branch sets "0000", since 0 formatted as X4 is "0000". Either outcome
                // also sets JustLog as the stop flag.
                this.m_StepResult.ErrCodeOption += ((byte)0xD1).ToString("X2");
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.JustLog;
            }
            else
                this.m_StepResult.ErrCodeOption = 0.ToString("X4");
            // Saved after the option code and stop flag are set.
            this.SaveBinaryLog();

            // The error fields are cleared only after the log has been written.
            this.m_StepResult.ErrCodeL10_main = 0;
            this.m_StepResult.ErrCodeList = new ArrayList();
            this.m_iRsltCode = iResult;
            return retSts;
        }

        /// <summary>
        /// This step adds nothing to the CSV log.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
        }

    }
    #endregion
}
