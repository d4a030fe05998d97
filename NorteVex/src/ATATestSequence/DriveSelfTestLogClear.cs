/*
 * Clears the drive self-test log as one test step, converts the outcome into a result code, stop
 * flag, error-code text and message, and writes a binary log record. ExcuteDSTLogClear first picks
 * a status: 0 success, 1 command failure, 2 busy timeout, 3 other failure, 0x8000 not supported. A
 * switch on that status fills the step result, a soft reset follows any non-zero return, and
 * SaveBinaryLog stores the record. DecodeBinFile reads the record back, and GetDSTLogClearLog
 * rebuilds the message from the restored fields.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.Common;
    using NorteVexDirectIO;
    using System;

    /// <summary>
    /// Test step that clears the drive self-test log on BRILANIX STAVALLOO and AVALLOO drives and
    /// reports every other drive as not supported.
    /// </summary>
    public class DriveSelfTestLogClear : ATATests
    {
        private int rslt;
        private uint uiResultStatus;

        public DriveSelfTestLogClear(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
            this.m_StepResult.StepNumber = (byte)OptionStepNumber.DriveSelfTestLogClear;
            // Starts ErrCodeOption as the step number in two hex digits, and a failing run appends
            // two more; e.g. a step number of 4 gives "04", and not supported appends "F0" for
            // "04F0".
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
        }
        /// <summary>
        /// Runs no InitParam and sets no drive, port or step number.
        /// </summary>
        public DriveSelfTestLogClear()
        {
        }

        public override double GetProgress()
        {
            double progress;
            lock (this)
            {
                progress = this.m_Progress;
            }
            return progress;
        }

        public override int RunThread()
        {
            int rslt = ExcuteDSTLogClear();
            return (rslt);
        }

        /// <summary>
        /// Ignores the test conditions; this step takes no parameters.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
        }

        /// <summary>
        /// Returns the raw status from the clear routine or STS_I_TEST_NOT_SUPPORT, while
        /// m_iRsltCode gets 1 on success and 3 otherwise.
        /// </summary>
        public int ExcuteDSTLogClear()
        {
            int retVal = 0;
            string strLog = "";

            this.m_Progress = 0.0;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.DSTLogClear;
            this.m_StepResult.ErrCodeL10_main = 0;
            this.uiResultStatus = 0;
            if (this.m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_QUALENIX)
            {
                retVal = STS_I_TEST_NOT_SUPPORT;       //ODAは対応しない
                this.uiResultStatus = 0x8000;           // This step doesn't support this drive
            }
            else if (this.m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_BRILANIX)
            {
                if ((this.m_Hddinfo.Category == HDDInfoStruct.HDDCATEGORY_BRILANIX_STAVALLOO) ||
                    (this.m_Hddinfo.Category == HDDInfoStruct.HDDCATEGORY_BRILANIX_AVALLOO))
                {
                    ATABrilanixTestSequence.BrilanixSelfTestLogClear brilanixSelfTestLogClear = new ATABrilanixTestSequence.BrilanixSelfTestLogClear(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo, ref this.m_alCommandLIst);
                    // The clear routine records commands into this step's list and updates
                    // m_Progress through the refs.
                    retVal = brilanixSelfTestLogClear.SelfTestLogClear(ref strLog, ref this.m_Progress);          // SelfTestリログクリア
                    if (retVal != 0)
                    {
                        if (retVal == STS_I_BSY_TIME_OUT)           //Busy状態のまま40秒が経過した場合は、ドライブアクセスによる当該ドライブ障害有りとみる
                        {
                            this.uiResultStatus = 2;
                        }
                        else if (retVal == STS_I_CMD_COMPLETE_FAILURE)
                        {
                            this.uiResultStatus = 1;
                        }
                        else
                        {
                            this.uiResultStatus = 3;
                        }
                    }
                    else
                    {
                        // Overwritten by case 0 of the switch below, which sets the same text.
                        strLog = "      Drive Self TestLog Clear Completed !! \r\n";
                    }
                }
                else
                {
                    retVal = STS_I_TEST_NOT_SUPPORT;
                    this.uiResultStatus = 0x8000;           // This step doesn't support this drive
                }
            }
            else
            {
                retVal = STS_I_TEST_NOT_SUPPORT;
                this.uiResultStatus = 0x8000;           // This step doesn't support this drive
            }
            this.m_Progress = 1.0;
            // Each value assigned above has a case, so every path sets rslt and the message; the
            // three failure cases also append the last five commands.
            switch (this.uiResultStatus)
            {
                case 0:
                    this.rslt = 1;
                    strLog = "      Drive Self TestLog Clear Completed !! \r\n";
                    // Success replaces the whole code with "0000", dropping the step-number prefix
                    // instead of appending.
                    this.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;

                case 0x8000:
                    this.rslt = 3;
                    this.m_StepResult.TestStopFlag = 0x11;
                    strLog = "      This step doesn't support this drive !! \r\n";
                    // The hex suffixes are 240 as "F0", 30 as "1E", 0x1f as "1F" and 0x5f as "5F".
                    this.m_StepResult.ErrCodeOption += 240.ToString("X2");
                    break;

                case 3:
                    this.rslt = 3;
                    this.m_StepResult.TestStopFlag = 0x11;
                    strLog = "      Unknown Failure!!\r\n";
                    this.m_StepResult.ErrCodeOption += 30.ToString("X2");
                    strLog = strLog + this.GetCommandHistoryLast5().ToString();
                    break;

                case 1:
                    this.rslt = 3;
                    this.m_StepResult.TestStopFlag = 0x11;
                    strLog = "      Drive Self TestLog Clear Fail !! \r\n";
                    this.m_StepResult.ErrCodeOption += 0x1f.ToString("X2");
                    strLog = strLog + this.GetCommandHistoryLast5().ToString();
                    break;

                case 2:
                    this.rslt = 3;
                    this.m_StepResult.TestStopFlag = 0x11;
                    strLog = "      Drive Self TestLog Clear Busy !! \r\n";
                    this.m_StepResult.ErrCodeOption += 0x5f.ToString("X2");
                    strLog = strLog + this.GetCommandHistoryLast5().ToString();
                    break;
            }
            // Any non-zero return, including not supported, reads the status, issues a soft reset
            // and reads the status again.
            if (retVal != 0)
            {
                var reset = new ATACommands.SoftReset(this.m_diTest);
                reset.GetStatus(ref this.m_ptAtaIO);
                if (retVal != 0)
                {
                    reset.IssueCommand(this.m_ptAtaIO);
                    reset.GetStatus(ref this.m_ptAtaIO);
                }
            }
            this.m_strErrMsg.Append(strLog);
            this.m_StepResult.TestEndTime = DateTime.Now;
            // Saved after TestEndTime and rslt are set, since both are written to the record.
            this.SaveBinaryLog();
            this.m_iRsltCode = this.rslt;
            return retVal;
        }

        /// <summary>
        /// Rebuilds the message only from fields that DecodeBinFile restores. A stop flag of 0
        /// means completed, and ErrCodeOption "430" or status 1 means failure. Status 2 means busy
        /// and 3 unknown; anything else, including 0x8000, means not supported. The "430" test
        /// compares text exactly.
        /// </summary>
        public string GetDSTLogClearLog()
        {
            string log = "";
            if (this.m_StepResult.TestStopFlag == 0)
            {
                log = "      Drive Self TestLog Clear Completed !! \r\n";
            }
            else if ((this.m_StepResult.ErrCodeOption == "430") || (this.uiResultStatus == 1))
            {
                log = "      Drive Self TestLog Clear Fail !! \r\n";
            }
            else if (this.uiResultStatus == 2)
            {
                log = "      Drive Self TestLog Clear Busy !! \r\n";
            }
            else if (this.uiResultStatus == 3)
            {
                log = "      Unknown Failure!!\r\n";
            }
            else
            {
                log = "      This step doesn't support this drive !! \r\n";
            }
            return log;
        }

        /// <summary>
        /// Writes a header whose head length is 37 plus STEP_NAME_LEN and whose total is 4 bytes
        /// larger. The data fields follow in the order DecodeBinFile reads them, then the command
        /// history. The header is not rewritten afterwards.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint loop1;
            uint uilength;
            uint corpus = 3;

            var binLogFile = new BinaryLogFile();
            var port = m_ptAtaIO.bPortNum;
            var fs = binLogFile.Open(m_Hddinfo, port, true);

            // StepName分
            uilength = 37;
            uilength += ATABinLogInfo.STEP_NAME_LEN;

            // CommandHistory
            loop1 = 0 * 1 + 4 * 1;  // number of command list

            binLogFile.SaveLogHeader(uilength + loop1, (uint)OriginaterCode.DSTLogClear, corpus, uilength, fs);

            // Data部
            binLogFile.WriteByte(m_Status, fs);
            binLogFile.WriteByte(m_StepResult.TestStopFlag, fs);
            binLogFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            binLogFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            binLogFile.WriteByte((byte)rslt, fs);
            // Parsed as hexadecimal, e.g. "04F0" gives 0x04F0; more than four significant hex
            // digits would overflow UInt16 and throw.
            var uscoderef = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            binLogFile.WriteUInt16(uscoderef, fs);
            binLogFile.WriteUInt32(uiResultStatus, fs);
            binLogFile.WriteStrToChars(m_StepNameDisplay, ATABinLogInfo.STEP_NAME_LEN, fs);
            binLogFile.WriteUInt32(loop1, fs);


            // CommandHistory
            binLogFile.WriteUInt32((uint)(this.m_alCommandLIst.Count), fs);
            for (var i = 0; i < this.m_alCommandLIst.Count; i++)
            {
                var buf = (byte[,])this.m_alCommandLIst[i];
                binLogFile.WriteByteOfTwoDimensions(buf, fs);
            }

            fs.Close();
        }

        /// <summary>
        /// Returns 1 without reading when fewer than uiSizeAll bytes remain after the current
        /// position, otherwise 0.
        /// </summary>
        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiDRet = 0;
            uint Num;

            var binLogFile = new BinaryLogFile();
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                this.m_Status = binLogFile.ReadByte(fs);
                this.m_StepResult.TestStopFlag = binLogFile.ReadByte(fs);
                this.m_StepResult.TestStartTime = binLogFile.ReadDateTime(fs);
                this.m_StepResult.TestEndTime = binLogFile.ReadDateTime(fs);

                this.m_iRsltCode = binLogFile.ReadByte(fs);
                ushort number = binLogFile.ReadUInt16(fs);
                // Formatted with at least three hex digits, so 0x04F0 reads back as "4F0" rather
                // than the four-digit form written.
                this.m_StepResult.ErrCodeOption = number.ToString("X3");

                // Records after REV00 carry the step name, and records after REV02 also carry the
                // result status before it; older records leave uiResultStatus unchanged.
                if (uiRev > (int)ATABinLogInfo.CORPUS_CATID_FIRSTPRODUCT_SEC_MEAS_GET_DST_LOG_REV.REV00)
                {
                    if (uiRev > (int)ATABinLogInfo.CORPUS_CATID_FIRSTPRODUCT_SEC_MEAS_GET_DST_LOG_REV.REV02)
                    {
                        this.uiResultStatus = binLogFile.ReadUInt32(fs);
                    }
                    this.m_StepNameDisplay = binLogFile.ReadCharsToStr(ATABinLogInfo.STEP_NAME_LEN, fs);
                }
                // Skips the stored loop1 value.
                binLogFile.ReadUInt32(fs);

                // Command history exists from REV02 on, and its entries are appended to the
                // current list.
                if (uiRev >= (int)ATABinLogInfo.CORPUS_CATID_FIRSTPRODUCT_SEC_MEAS_GET_DST_LOG_REV.REV02)
                {
                    // コマンド部
                    Num = binLogFile.ReadUInt32(fs);
                    for (int i = 0; i < (int)Num; i++)
                    {
                        var buf = binLogFile.ReadByteOfTwoDimensions(fs);
                        this.m_alCommandLIst.Add(buf);
                    }
                }
            }
            else
            {
                uiDRet = 1;
            }
            return (uiDRet);
        }
    }
}
