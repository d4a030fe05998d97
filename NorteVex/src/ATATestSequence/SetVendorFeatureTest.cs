/*
 * Runs one vendor feature step that, by its log messages, sets the SATA link speed of a drive, and
 * records its outcome. SetParameters parses the subcommand and picks the step number.
 * ExcuteSetVendorFeaturesTest initialises the port, checks interface, product type and model
 * before sending VND_SetVendorFeatures, and stores the outcome in uiResultStatus.
 * GetSetFeaturesLog turns that status into message text, the scoring switch turns it into a result
 * code and error code, and SaveBinaryLog appends a binary record that DecodeBinFile reads back in
 * the same order. Only subcommands 0x52, 0xD2 and 0x54 are ever sent.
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
    public class SetVendorFeatureTest : ATATests
    {
        /// <summary>
        /// Named byte values for vendor subcommands under the 0xDC and 0xDD headings; the methods
        /// below compare m_bSubCom with the raw numbers 0x52, 0xD2 and 0x54, which are the values
        /// of EnableForceGen1, DisableForceGen1 and Enable6GbFeature.
        /// </summary>
        enum SubCommandSet : byte
        {
            //0xDC
            EnableReadContinuous = 0x21,
            DisableReadContinuous = 0xA1,
            EnableTimebaseReadERP = 0x22,
            DisableTimebaseReadERP = 0xA2,
            EnableAVWriteCache = 0x31,
            DisableAVWriteCache = 0xC1,
            EnableTimebaseWriteERP = 0x32,
            DisableTimebaseWriteERP = 0xB2,
            EnableSpecialAVmode = 0x41,
            DisableSpecialAVmode = 0xC1,
            EnableAVDMACommandset = 0x11,
            DisableAVDMACommandset = 0x91,
            //0xDD
            EnableSSC = 0x51,
            DisableSSC = 0xD1,
            EnableForceGen1 = 0x52,
            DisableForceGen1 = 0xD2,
            Enable6GbFeature=0x54,
        }

        /// <summary>
        /// Result code (a RsltCodeEnum value) chosen at the end of ExcuteSetVendorFeaturesTest;
        /// SaveBinaryLog writes it as a single byte.
        /// </summary>
        int rslt;
        /// <summary>
        /// Outcome code: 0 pass, 0x01 command error, 0x02 command timeout, 0x2000 interface not
        /// SATA, 0x4000 port not ready or subcommand not handled, 0x8000 drive not supported.
        /// </summary>
        public uint uiResultStatus = 0;

        /// <summary>
        /// Subcommand byte from TestOption1; no parameter option is read, and only the 0x54 path
        /// sends an extra byte, a fixed 0x03.
        /// </summary>
        private byte m_bSubCom;

        public SetVendorFeatureTest()
        {

        }

        /// <summary>
        /// Stores only the drive info; it neither sets the DirectIO object and port nor calls
        /// InitParam, unlike the three-argument constructor.
        /// </summary>
        public SetVendorFeatureTest(ref HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Stores the I/O object, port and drive info that the command object and SaveBinaryLog
        /// use, then calls InitParam.
        /// </summary>
        public SetVendorFeatureTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;

            m_Hddinfo = Hdd_info;

            InitParam();
        }

        public override double GetProgress()
        {
            double dProgress;
            // Reads m_Progress while holding a lock on this instance; ExcuteSetVendorFeaturesTest
            // sets it to 1.0 once the step is scored.
            lock (this)
            {
                dProgress = m_Progress;
            }
            return dProgress;
        }

        public override int RunThread()
        {
            // This local hides the rslt field and receives the command error code, not the pass or
            // fail result, which is left in m_iRsltCode.
            int rslt = 0;

            rslt = ExcuteSetVendorFeaturesTest();

            return rslt;
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Convert.ToByte reads the text as a decimal number: 82 gives 0x52 (Gen1 step), 210
            // gives 0xD2 (Gen2 step) and 84 gives 0x54 (Gen3 step); text outside 0 to 255 throws.
            m_bSubCom = Convert.ToByte(TestCondition.TestOption1.ToString());

            switch (m_bSubCom)
            {
                case 0x52:  
                    m_StepResult.StepNumber = StepEnum.Set_Force_Speed_Gen1;
                    // ErrCodeOption starts as the step number in hex; on a failure or skip the
                    // scoring switch appends two more hex digits to it.
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
                case 0xD2:
                    m_StepResult.StepNumber = StepEnum.Set_Force_Speed_Gen2;
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
                case 0x54:
                    m_StepResult.StepNumber = StepEnum.Set_Speed_Gen3;
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
                // 0x53 has no step of its own and falls under the generic step;
                // ExcuteSetVendorFeaturesTest does not send it.
                case 0x53:
                default:
                    m_StepResult.StepNumber = StepEnum.SetFeatures_Test;
                    m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
                    break;
            }

            return;

        }

        /// <summary>
        /// Sets the originator code, decides uiResultStatus, builds the log text, scores the result
        /// and saves the binary record; it returns the last error code from DeviceInit or the
        /// vendor command, while the pass, fail or skip result goes to m_iRsltCode.
        /// </summary>
        public int ExcuteSetVendorFeaturesTest()
        {
            int err = 0;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SetVendorFeatures;
            m_StepResult.ErrCodeL10_main = 0x00;
            {

                // Only PORT_NOT_READY from DeviceInit is acted on; any other return lets the
                // command go ahead.
                err = DeviceInit();

                // 0x52 and 0xD2 share one path with checks in this order: port ready, SATA
                // interface, HDD product, model type; the first check that fails decides the
                // status.
                if (m_bSubCom == 0x52 || m_bSubCom == 0xD2)
                {
                    if (err != (int)PortEnum.PORT_NOT_READY)
                    {
                        // Any interface other than the exact string "SATA" gives 0x2000, which the
                        // log text reports as a PATA drive.
                        if (m_Hddinfo.IFType == "SATA")
                        {
                            if (m_Hddinfo.ProductType == (byte)ProductEnum.HDD)
                            {
                                // Twenty model types are excluded; a drive of any of them is
                                // scored 0x8000 without a command being sent.
                                if (m_Hddinfo.ModelType != 12 && m_Hddinfo.ModelType != 20 &&
                                m_Hddinfo.ModelType != 23 && m_Hddinfo.ModelType != 28 &&
                                m_Hddinfo.ModelType != 2 && m_Hddinfo.ModelType != 3 &&
                                m_Hddinfo.ModelType != 4 && m_Hddinfo.ModelType != 10 &&
                                m_Hddinfo.ModelType != 18 && m_Hddinfo.ModelType != 11 &&
                                m_Hddinfo.ModelType != 19 && m_Hddinfo.ModelType != 21 &&
                                m_Hddinfo.ModelType != 22 && m_Hddinfo.ModelType != 26 &&
                                m_Hddinfo.ModelType != 24 && m_Hddinfo.ModelType != 29 &&
                                m_Hddinfo.ModelType != 9 && m_Hddinfo.ModelType != 13 &&
                                m_Hddinfo.ModelType != 7 && m_Hddinfo.ModelType != 14)
                                {
                                    VND_SetVendorFeatures VendorFeatures = new VND_SetVendorFeatures(m_diTest, ref m_alCommandLIst);
                                    // m_alCommandLIst is passed by reference to the command
                                    // object, and SaveBinaryLog writes every entry it holds; only
                                    // the subcommand is sent here.
                                    err = VendorFeatures.IssueCommand(m_ptAtaIO, m_bSubCom);

                                    // A successful command leaves uiResultStatus at 0; no readback
                                    // follows, so a pass means only that the command completed
                                    // without error.
                                    if (err != (int)ATAPI.OP_SUCCESS)
                                    {
                                        if (err == (int)ATAPI.OP_ERR_COMMAND_IO_TIMEOUT)
                                        {
                                            uiResultStatus = 0x02;
                                        }
                                        else
                                        {
                                            // Any error other than a timeout is scored as a plain
                                            // command failure.
                                            uiResultStatus = 0x01;
                                        }
                                    }
                                }
                                else
                                {
                                    uiResultStatus = 0x8000;
                                }
                            }
                            else
                            {
                                uiResultStatus = 0x8000;
                            }
                        }
                        else
                        {
                            uiResultStatus = 0x2000;
                        }
                    }
                    else
                    {
                        uiResultStatus = 0x4000;
                    }
                }
                else if (m_bSubCom == 0x54)
                {
                    if (err != (int)PortEnum.PORT_NOT_READY)
                    {
                        if (m_Hddinfo.IFType == "SATA")
                        {
                            if (m_Hddinfo.ProductType == (byte)ProductEnum.HDD)
                            {
                                // The 0x54 path has no exclusion list; instead the model type must
                                // be at least 0x32 and the category must be CategoryN6, otherwise
                                // the drive is scored 0x8000.
                                if (m_Hddinfo.ModelType >= 0x32 && m_Hddinfo.Category == (byte)CategoryEnum.CategoryN6)
                                {
                                    VND_SetVendorFeatures VendorFeatures = new VND_SetVendorFeatures(m_diTest, ref m_alCommandLIst);
                                    // This subcommand is sent with an extra byte, 0x03.
                                    err = VendorFeatures.IssueCommand(m_ptAtaIO, m_bSubCom, (byte)0x03);

                                    if (err != (int)ATAPI.OP_SUCCESS)
                                    {
                                        if (err == (int)ATAPI.OP_ERR_COMMAND_IO_TIMEOUT)
                                        {
                                            uiResultStatus = 0x02;
                                        }
                                        else
                                        {
                                            uiResultStatus = 0x01;
                                        }
                                    }
                                }
                                else
                                {
                                    uiResultStatus = 0x8000;
                                }
                            }
                            else
                            {
                                uiResultStatus = 0x8000;
                            }
                        }
                        else
                        {
                            // A non-SATA interface gives 0x2000 here as well.
                            uiResultStatus = 0x2000;
                        }
                    }
                    else
                    {
                        uiResultStatus = 0x4000;
                    }
                }
                else
                {
                    // Any other subcommand, including 0x53, gets 0x4000, the same status as a port
                    // that is not ready, so it is scored SKIP with suffix F2 and logged as a busy
                    // drive.
                    uiResultStatus = 0x4000;
                }

            }

            // Set Error Message
            m_strErrMsg.Append(m_strErrMsg_STD.Append(GetSetFeaturesLog()));

            // Turns uiResultStatus into a result code, stop flag and error code. A command error
            // appends 06 to the step-number hex and a timeout appends 46, the hex form of 70; a
            // pass replaces the whole string with 0000.
            switch (uiResultStatus)
            {
                case 0:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.PASS;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.NORMAL;
                    m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                    break;
                case 0x01:
                // Status 0x03 is never set by this class's run, but a decoded or externally set
                // 0x03 is still scored as a failure with suffix 06.
                case 0x03:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(6)).ToString("X2");
                    break;
                case 0x02:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.FAIL;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(70)).ToString("X2");
                    break;
                case 0x4000:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.SKIP;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(0xF2)).ToString("X2");
                    break;
                case 0x2000:
                // 0x2000 and 0x8000 share suffix F0, so only the log text tells a non-SATA drive
                // from an unsupported one.
                case 0x8000:
                    rslt = (int)NorteVex.Common.RsltCodeEnum.SKIP;
                    m_StepResult.TestStopFlag = (byte)StopFlagEnum.RUN_OUT;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + (Convert.ToByte(0xF0)).ToString("X2");
                    break;
                // Any status not listed, such as 0x04 or 0x05 which this switch does not name, is
                // scored FAIL with suffix EF.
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
            // The command error code is returned; the scored result stays in m_iRsltCode.
            return err;
        }

        /// <summary>
        /// Builds the message text from uiResultStatus; unlike the SET FEATURES step it changes no
        /// state, so calling it earlier or twice does not alter scoring.
        /// </summary>
        public StringBuilder GetSetFeaturesLog()
        {
            StringBuilder strlog = new StringBuilder();

            switch (uiResultStatus)
            {
                case 0:
                    // For a pass the message follows the subcommand: 0x52 reports 1.5Gbps, 0xD2
                    // 3.0Gbps and 0x54 6.0Gbps.
                    if (m_bSubCom == 0x52)
                        strlog.Append("      This drive was set to SATA Speed 1.5Gbps.\r\n");
                    else if (m_bSubCom == 0xD2)
                        strlog.Append("      This drive was set to SATA Speed 3.0Gbps.\r\n");
                    else if (m_bSubCom == 0x54)
                        strlog.Append("      This drive was set to SATA Speed 6.0Gbps.\r\n");
                    else
                        strlog.Append("      This drive was set to new vendor features.\r\n");
                    break;
                case 0x03:
                        strlog.Append("      Parameter Change Failed.\r\n");
                    break;
                case 0x02:
                    strlog.Append("      Command Busy Time Out.\r\n");
                    // GetCommandHistoryLast5 supplies the command detail appended after the
                    // failure message.
                    strlog.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x01:
                    strlog.Append("      Command Fail.\r\n");
                    strlog.Append(GetCommandHistoryLast5().ToString());
                    break;
               case 0x2000:
                    strlog.Append("      PATA drive was connected. This step doesn't support PATA drive !!\r\n");
                    break;
                case 0x8000:
                    strlog.Append("      This step doesn't support this drive !!\r\n");
                    break;
                case 0x4000:
                    strlog.Append("      Can not issue command. Drive status is busy.\r\n");
                    break;
                default:
                    break;
            }
            return strlog;
        }

        //log binary function 
        public override void SaveBinaryLog()
        {
            // Appends one record: a header, the fields shared with other steps, a zero UInt32,
            // then the subcommand byte, command count and each command array. There is no
            // parameter or IDENTIFY data, so DecodeBinFile must read exactly this shorter layout.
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
            LogFiles.SaveLogHeader((UInt32)lBlockStartpos, (uint)OriginaterCode.SetVendorFeatures, uiIdx, (UInt32)lBlockLen, fs);
            LogFiles.WriteByte(m_Status, fs);                                                                       // pass, fail
            LogFiles.WriteByte(m_StepResult.TestStopFlag, fs);                                                      // test stop flag
            LogFiles.WriteDateTime(m_StepResult.TestStartTime, fs);                                                 // test start time
            LogFiles.WriteDateTime(m_StepResult.TestEndTime, fs);                                                   // test end time
            LogFiles.WriteByte((byte)rslt, fs);                                                                     // test result
            // ErrCodeOption is parsed as hex into 16 bits, so "0000" after a pass is stored as 0;
            // a value above 0xFFFF makes the conversion throw.
            LogFiles.WriteUInt16(Convert.ToUInt16(m_StepResult.ErrCodeOption, 16), fs);                             // error code
            LogFiles.WriteUInt32(uiResultStatus, fs);                                                               // result status
            LogFiles.WriteStrToChars(m_StepNameDisplay, 30, fs);                                                    // step name
            // Length of the header plus the shared fields, passed later as the header's length
            // argument.
            lBlockLen = fs.Position - lBlockEndpos;

            LogFiles.WriteUInt32((UInt32)0, fs);

            LogFiles.WriteByte(m_bSubCom, fs);
            LogFiles.WriteUInt32((UInt32)m_alCommandLIst.Count, fs);
            for (int iCmdIdx = 0; iCmdIdx < m_alCommandLIst.Count; iCmdIdx++)
            {
                LogFiles.WriteByteOfTwoDimensions((byte[,])m_alCommandLIst[iCmdIdx], fs);
            }

            // Now holds the byte count of the whole record, passed as the header's first argument.
            lBlockStartpos = fs.Position - lBlockEndpos;
            LogFiles.SaveLogHeaderUpDate((UInt32)lBlockStartpos, (uint)OriginaterCode.SetVendorFeatures, uiIdx, (UInt32)lBlockLen, fs);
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
                // The stored 16-bit error code is turned back into four hex digits, so 0x0046
                // reads as "0046".
                m_StepResult.ErrCodeOption = LogFiles.ReadUInt16(fs).ToString("X4");
                uiResultStatus = LogFiles.ReadUInt32(fs);
                m_StepNameDisplay = LogFiles.ReadCharsToStr(30, fs);

                //not used
                LogFiles.ReadUInt32(fs);

                //private part
                m_bSubCom = LogFiles.ReadByte(fs);
                //command history
                byte[,] Cmddata;
                // The command count comes from the record; each entry is read as one
                // two-dimensional byte array.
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
