/*
 * Runs one ATA SET FEATURES step on a drive and records its outcome. SetParameters parses the
 * subcommand and parameter bytes and picks the step number. ExcuteSetFeaturesTest then initialises
 * the port, reads IDENTIFY data, checks that the request is supported, issues SET FEATURES and
 * reads IDENTIFY again. The shared field uiResultStatus carries the outcome into
 * GetSetFeaturesLog, which may turn a pass into 0x03 after checking the fresh IDENTIFY bytes, and
 * then into the switch that sets the result code, stop flag and error code. SaveBinaryLog appends
 * a binary record, and DecodeBinFile reads one back in the same field order.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;

using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATATestSequence
{
    public class SetFeaturesTest : ATATests
    {
        /// <summary>
        /// Result code (a RsltCodeEnum value) chosen at the end of ExcuteSetFeaturesTest;
        /// SaveBinaryLog writes it as a single byte.
        /// </summary>
        int rslt;
        /// <summary>
        /// Outcome code shared by the run, the log text and the binary record: 0 pass, 0x01 command
        /// error, 0x02 command timeout, 0x03 readback mismatch found by GetSetFeaturesLog, 0x4000
        /// port not ready, 0x8000 skipped as not supported.
        /// </summary>
        public uint uiResultStatus = 0;

        /// <summary>
        /// SET FEATURES subcommand byte parsed from TestOption1; it selects the step number, the
        /// support check and the readback check.
        /// </summary>
        private byte m_bSubCom;
        /// <summary>
        /// Parameter byte sent with the subcommand, parsed from TestOption2; the values 0xBC and
        /// 0xFE make the step skip without sending anything.
        /// </summary>
        private byte m_bParam;
        /// <summary>
        /// IDENTIFY data as 512 bytes; SetParameters allocates it zeroed, each successful IDENTIFY
        /// replaces it, and it is stored in and restored from the binary record.
        /// </summary>
        private byte[] m_bIdentify;

        public SetFeaturesTest()
        {

        }

        /// <summary>
        /// Stores only the drive info; it neither sets the DirectIO object and port nor calls
        /// InitParam, unlike the three-argument constructor.
        /// </summary>
        public SetFeaturesTest(ref HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Stores the I/O object, port and drive info that the command objects and SaveBinaryLog
        /// use, then calls InitParam.
        /// </summary>
        public SetFeaturesTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;

            m_Hddinfo = Hdd_info;

            InitParam();
        }

        public override double GetProgress()
        {
            double dProgress;
            // Reads m_Progress while holding a lock on this instance; ExcuteSetFeaturesTest sets
            // it to 1.0 once the step is scored.
            lock (this)
            {
                dProgress = m_Progress;
            }
            return dProgress;
        }

        public override int RunThread()
        {
            // This local hides the rslt field and receives the command error code from
            // ExcuteSetFeaturesTest, not the pass or fail result, which is left in m_iRsltCode.
            int rslt = 0;

            rslt = ExcuteSetFeaturesTest();

            return rslt;
        }

        /// <summary>
        /// Parses both option bytes, allocates m_bIdentify and sets the step number; it has to run
        /// before ExcuteSetFeaturesTest, which indexes m_bIdentify.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Convert.ToByte reads the text as a decimal number, so an option of 66 gives
            // subcommand 0x42 and 134 gives 0x86; text outside 0 to 255 throws.
            m_bSubCom = Convert.ToByte(TestCondition.TestOption1.ToString());
            m_bParam = Convert.ToByte(TestCondition.TestOption2.ToString());
            m_bIdentify = new byte[512];

            switch (m_bSubCom)
            {
                case 0x06: //spin down
                    m_StepResult.StepNumber = StepEnum.Spin_Down;
                    // ErrCodeOption starts as the step number in hex; on a failure or skip the
                    // scoring switch appends two more hex digits to it.
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
                case 0x42:
                    // Parameters from 0xC0 to 0xFE count as the default seek step and 0x80 to 0xBF
                    // as the quiet seek step; any other parameter leaves the step number and
                    // ErrCodeOption as they were.
                    if (m_bParam >= 0xC0 && m_bParam <= 0xFE)
                    {
                        m_StepResult.StepNumber = StepEnum.Default_Seek_Setting;
                        m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    }
                    else if (m_bParam >= 0x80 && m_bParam <= 0xBF)
                    {
                        m_StepResult.StepNumber = StepEnum.Quiet_Seek_Setting;
                        m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    }
                    break;
                case 0x86: //spin up
                    m_StepResult.StepNumber = StepEnum.Spin_Up;
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
                default:
                    // Every other subcommand is reported under the generic SET FEATURES step.
                    m_StepResult.StepNumber = StepEnum.SetFeatures_Test;
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
            }

            return;

        }

        /// <summary>
        /// Sets the originator code, decides uiResultStatus, builds the log text, scores the result
        /// and saves the binary record; it returns the last command error code, while the pass,
        /// fail or skip result goes to m_iRsltCode.
        /// </summary>
        public int ExcuteSetFeaturesTest()
        {
            int err = 0;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SETFEATURES;
            m_StepResult.ErrCodeL10_main = 0x00;
            {

                // Only PORT_NOT_READY from DeviceInit is acted on; any other return lets the
                // commands go ahead.
                err = DeviceInit();

                // skip this function if setting is feature
                if (m_bParam == 0xBC || m_bParam == 0xFE)
                {
                    // This check comes before the port check, so these two parameters are reported
                    // as unsupported (0x8000) even when the port is not ready.
                    uiResultStatus = 0x8000;
                }
                else
                {
                    if (err != (int)PortEnum.PORT_NOT_READY)
                    {
                        ATAIdentify HddIdentify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                        // The first IDENTIFY feeds CheckSFParamSupport; if it fails, m_bIdentify
                        // keeps its earlier contents, all zeros on a fresh run, which makes a 0x42
                        // request look unsupported.
                        err = HddIdentify.IssueCommand(m_ptAtaIO);

                        if (err == (int)ATAPI.OP_SUCCESS)
                        {
                            m_bIdentify = HddIdentify.Copy512bData(HddIdentify.uiBuffer, 0, 256);
                        }

                        if (CheckSFParamSupport())
                        {
                            SetFeatures SetFeatures = new SetFeatures(m_diTest, ref m_alCommandLIst);
                            // m_alCommandLIst is passed by reference to each command object, and
                            // SaveBinaryLog writes every entry it holds.
                            err = SetFeatures.IssueCommand(m_ptAtaIO, m_bSubCom, m_bParam);

                            if (err == (int)ATAPI.OP_SUCCESS)
                            {
                                // IDENTIFY is read again so GetSetFeaturesLog can check the new
                                // setting; if this read fails, the check runs on the data from
                                // before the command.
                                err = HddIdentify.IssueCommand(m_ptAtaIO);
                                if (err == (int)ATAPI.OP_SUCCESS)
                                {
                                    m_bIdentify = HddIdentify.Copy512bData(HddIdentify.uiBuffer, 0, 256);
                                }
                            }
                            else if (err == (int)ATAPI.OP_ERR_COMMAND_IO_TIMEOUT)
                            {
                                // A timeout is kept apart from other errors so it is scored with
                                // its own error code.
                                uiResultStatus = 0x02;
                            }
                            else
                            {
                                uiResultStatus = 0x01;
                            }
                        }
                        else
                        {
                            // CheckSFParamSupport refused the request, so no command is sent and
                            // the step is scored SKIP.
                            uiResultStatus = 0x8000;
                        }
                    }
                    else
                    {
                        uiResultStatus = 0x4000;
                    }

                }
            }

            // Set Error Message
            m_strErrMsg.Append(m_strErrMsg_STD.Append(GetSetFeaturesLog()));

            // GetSetFeaturesLog ran just before this switch and may have changed uiResultStatus to
            // 0x03, so scoring must follow it. For a timeout ErrCodeOption becomes the step-number
            // hex followed by 46, the hex form of 70; a pass replaces it with 0000.
            switch (uiResultStatus)
            {
                case 0:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.PASS;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.NORMAL;
                    m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                    break;
                case 0x01:
                case 0x03:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    // Status 0x03 shares this branch, so a readback mismatch is scored as a
                    // failure with suffix 06.
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(6)).ToString("X2");
                    break;
                case 0x02:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(70)).ToString("X2");
                    break;
                case 0x04:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(31)).ToString("X2");
                    break;
                case 0x05:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(0x5f)).ToString("X2");
                    break;
               case 0x4000:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.SKIP;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    // 0x4000 and 0x8000 both count as SKIP but keep different suffixes, F2 and F0,
                    // so the cause stays visible in the error code.
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(0xF2)).ToString("X2");
                    break;
                case 0x8000:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.SKIP;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(0xF0)).ToString("X2");
                    break;
                default:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(0xEF)).ToString("X2");
                    break;
            }

            m_Progress = 1.0;
            m_StepResult.TestEndTime = DateTime.Now;

            // Called only after the result, stop flag and end time are set, because the record
            // stores them.
            SaveBinaryLog();

            m_iRsltCode = rslt;
            return err;
        }

        /// <summary>
        /// Subcommand 0x42 is allowed only for an HDD product with bit 0 of IDENTIFY byte 166 set;
        /// every other subcommand is allowed. With all-zero IDENTIFY data a 0x42 request is
        /// refused.
        /// </summary>
        public bool CheckSFParamSupport()
        {
            bool bIssueCommand = false;

            switch (m_bSubCom)
            {
                case 0x42:
                    if (m_Hddinfo.ProductType == (byte)ProductEnum.HDD && (m_bIdentify[166] & 0x01) == 0x01)
                        bIssueCommand = true;
                    break;
                default:
                    bIssueCommand = true;
                    break;
            }

            return bIssueCommand;
        }

        /// <summary>
        /// Builds the message text from uiResultStatus. For a pass it also checks the fresh
        /// IDENTIFY data and, where the setting did not take, sets uiResultStatus to 0x03, so it
        /// changes state and must run before scoring.
        /// </summary>
        public StringBuilder GetSetFeaturesLog()
        {
            StringBuilder strlog = new StringBuilder();

            switch (uiResultStatus)
            {
                case 0:
                    if (m_bSubCom == 0x86)
                    {
                        // After spin-up (0x86), bit 0x20 of IDENTIFY byte 173 must be clear, and
                        // after spin-down (0x06) it must be set; otherwise the pass becomes 0x03.
                        if ((m_bIdentify[173] & 0x20) != 0x20)
                            strlog.Append("      This drive was set to spin up at power on.\r\n");
                        else
                            uiResultStatus = 0x03;
                    }
                    else if (m_bSubCom == 0x06)
                    {
                        if ((m_bIdentify[173] & 0x20) == 0x20)
                            strlog.Append("      This drive was set to NOT spin up at power on.\r\n");
                        else
                            uiResultStatus = 0x03;
                    }
                    else if (m_bSubCom == 0x42)
                    {
                        // After 0x42, IDENTIFY byte 189 must equal the parameter sent and the
                        // parameter must lie in one of the two seek ranges; sending 0x80 passes
                        // only if byte 189 reads 0x80.
                        if (m_bIdentify[189] == m_bParam)
                        {
                            if (m_bParam >= 0xC0 && m_bParam <= 0xFE)
                                strlog.Append("      This drive was set to nomal seek mode.\r\n");
                            else if (m_bParam >= 0x80 && m_bParam <= 0xBF)
                                strlog.Append("      This drive was set to quiet seek mode.\r\n");
                            else
                                uiResultStatus = 0x03;
                        }
                        else
                        {
                            uiResultStatus = 0x03;
                        }
                    }

                    // A pass with any other subcommand adds no text and stays a pass.
                    if (uiResultStatus == 0x03)
                        strlog.Append("      Parameter Change Failed.\r\n");
                    break;
                case 0x02:
                case 0x05:
                    strlog.Append("      Command Busy Time Out.\r\n");
                    // GetCommandHistoryLast5 supplies the command detail appended after the
                    // failure message.
                    strlog.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x01:
                case 0x04:
                    strlog.Append("      Command Fail.\r\n");
                    strlog.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x4000:
                    strlog.Append("      Can not issue command. Drive status is busy.\r\n");
                    break;
                case 0x8000:
                    strlog.Append("      This set feature parameter is not supported.\r\n");
                    break;
                case 0x03:
                default: 
                    break;
            }

            return strlog;
        }

        //log binary function 
        public override void SaveBinaryLog()
        {
            // Appends one record: a header, the fields shared with other steps, a zero UInt32,
            // then subcommand, parameter, IDENTIFY length and bytes, command count and each
            // command array. DecodeBinFile reads the same order, so both must change together.
            UInt32 uiIdx = 0;
            BinaryLogFile LogFiles = new BinaryLogFile();
            byte bRowId = m_ptAtaIO.bPortNum;
            FileStream fs = (FileStream)LogFiles.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            // Position where this record begins; both lengths below are measured from here.
            long lBlockEndpos = fs.Position;
            long lBlockStartpos = 0;
            long lBlockLen = 16;

            // The header is first written with a start of 0 and a length of 16;
            // SaveLogHeaderUpDate receives the measured values at the end.
            LogFiles.SaveLogHeader((UInt32)lBlockStartpos, (uint)OriginaterCode.SETFEATURES, uiIdx, (UInt32)lBlockLen, fs);
            LogFiles.WriteByte(m_Status, fs);                                                                       // pass, fail
            LogFiles.WriteByte(m_StepResult.TestStopFlag, fs);                                                      // test stop flag
            LogFiles.WriteDateTime(m_StepResult.TestStartTime, fs);                                                 // test start time
            LogFiles.WriteDateTime(m_StepResult.TestEndTime, fs);                                                   // test end time
            LogFiles.WriteByte((byte)rslt, fs);                                                                     // test result
            // ErrCodeOption is parsed as hex into 16 bits, so "1A46" is stored as 0x1A46; a value
            // above 0xFFFF makes the conversion throw.
            LogFiles.WriteUInt16(Convert.ToUInt16(m_StepResult.ErrCodeOption, 16), fs);                             // error code
            LogFiles.WriteUInt32(uiResultStatus, fs);                                                               // result status
            LogFiles.WriteStrToChars(m_StepNameDisplay, 30, fs);                                                    // step name
            // Length of the header plus the shared fields, passed later as the header's length
            // argument.
            lBlockLen = fs.Position - lBlockEndpos;

            LogFiles.WriteUInt32((UInt32)0, fs);

            LogFiles.WriteByte(m_bSubCom, fs);
            LogFiles.WriteByte(m_bParam, fs);
            LogFiles.WriteUInt32((UInt32)m_bIdentify.Length, fs);
            LogFiles.WriteBuffer(m_bIdentify, fs);
            LogFiles.WriteUInt32((UInt32)m_alCommandLIst.Count, fs);
            for (int iCmdIdx = 0; iCmdIdx < m_alCommandLIst.Count; iCmdIdx++)
            {
                LogFiles.WriteByteOfTwoDimensions((byte[,])m_alCommandLIst[iCmdIdx], fs);
            }

            // Now holds the byte count of the whole record, passed as the header's first argument.
            lBlockStartpos = fs.Position - lBlockEndpos;
            LogFiles.SaveLogHeaderUpDate((UInt32)lBlockStartpos, (uint)OriginaterCode.SETFEATURES, uiIdx, (UInt32)lBlockLen, fs);
            fs.Close();

        }

        //log binary decode
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint rslt = 0;
            BinaryLogFile LogFiles = new BinaryLogFile();
            uint uiIdx;

            // The block is decoded only when at least uiSizeAll bytes remain; otherwise nothing is
            // read and 1 is returned.
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                m_Status = LogFiles.ReadByte(fs);
                m_StepResult.TestStopFlag = LogFiles.ReadByte(fs);
                m_StepResult.TestStartTime = LogFiles.ReadDateTime(fs);
                m_StepResult.TestEndTime = LogFiles.ReadDateTime(fs);
                m_iRsltCode = LogFiles.ReadByte(fs);
                // The stored 16-bit error code is turned back into four hex digits, so 0x1A46
                // reads as "1A46".
                m_StepResult.ErrCodeOption = LogFiles.ReadUInt16(fs).ToString("X4");
                uiResultStatus = LogFiles.ReadUInt32(fs);
                m_StepNameDisplay = LogFiles.ReadCharsToStr(30, fs);

                //not used
                LogFiles.ReadUInt32(fs);

                //private part
                m_bSubCom = LogFiles.ReadByte(fs);
                m_bParam = LogFiles.ReadByte(fs);
                // The IDENTIFY length is taken from the record rather than assumed to be 512.
                Int32 buffName = (Int32)LogFiles.ReadUInt32(fs);
                m_bIdentify = LogFiles.ReadBytes(buffName, fs);
                //command history
                byte[,] Cmddata;
                Int32 count = (Int32)LogFiles.ReadUInt32(fs);
                for (uiIdx = 0; uiIdx < count; uiIdx++)
                {
                    Cmddata = LogFiles.ReadByteOfTwoDimensions(fs);
                    // Entries are added to the existing list, which is not cleared first.
                    m_alCommandLIst.Add(Cmddata);
                }

            }
            else
                rslt = 1;

            return rslt;
        }
    }
}
