/*
 * Erases or formats a drive according to its type: QUALENIX drives run a security erase, and
 * BRILANIX drives run a security erase when IDENTIFY reports the feature bit, or a user-area
 * format when it does not. Each vendor routine's status is mapped to uiResultStatus: 2 for a busy
 * timeout, 1 for a command failure and 4 for any other failure. That value then sets the step
 * result, TestStopFlag and the ErrCodeOption suffix. The routine's message goes to both message
 * builders, and a soft reset follows a failure. SaveBinaryLog then appends a record whose fields
 * DecodeBinFile reads back in the same order. m_alCommandLIst is handed by reference to the vendor
 * routine and written out as the command history.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.Common;
    using NorteVexDirectIO;
    using System;

    /// <summary>
    /// Test step that security-erases the drive. On BRILANIX drives without the password feature bit it
    /// formats the user area instead.
    /// </summary>
    public class SecurityErase : ATATests
    {
        /// <summary>
        /// Holds 0 for success, 1 for a command failure, 2 for a busy timeout, 4 for another
        /// failure and 0x8000 for an unsupported drive; it chooses the ErrCodeOption suffix and the
        /// result text, and it is written to the binary log.
        /// </summary>
        uint uiResultStatus;

        /// <summary>
        /// Sets no DirectIO, port or drive info, so it fits decoding a saved record with
        /// DecodeBinFile rather than running the erase.
        /// </summary>
        public SecurityErase()
        {
        }

        public SecurityErase(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
            this.m_StepResult.StepNumber = 0x13;
            // ErrCodeOption starts as "13", and a failure appends a two-digit code, e.g. a command
            // failure gives "1308".
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Returns m_Progress, which the vendor routines advance through their ref parameter and
        /// which the step forces to 1 at the end; the read is taken under a lock on this instance.
        /// </summary>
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
            // Returns the raw drive status from ExcuteSecurityErase; the pass or fail code is
            // stored separately in m_iRsltCode.
            int Sts = ExcuteSecurityErase();
            return (Sts);
        }

        public int ExcuteSecurityErase()
        {
            // Sts holds the latest drive status and is what the method returns, while retVal is
            // the step result, 1 for pass and 3 for fail.
            int Sts = STS_I_CMD_COMPLETE_SUCCESS;
            int retVal = 0x1;

            string strLog = "";
            this.uiResultStatus = 0x0;

            this.m_Progress = 0;
            ATAQualenixTestSequence.QualenixSecurityErase qualenixSecurityErase;
            ATABrilanixTestSequence.BrilanixSecurityErase brilanixSecurityErase;
            ATABrilanixTestSequence.BrilanixFormatUserArea brilanixFormatUserArea;
            if (this.m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_QUALENIX)
            {
                qualenixSecurityErase = new ATAQualenixTestSequence.QualenixSecurityErase(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo, ref this.m_alCommandLIst);
                Sts = qualenixSecurityErase.SecurityErase(ref this.m_Progress);
                // Any nonzero status is a failure; the same mapping is repeated in all three
                // branches, e.g. BusyTimeOut gives status 2 and later the ErrCodeOption "1348".
                if (Sts != 0)
                {
                    if (Sts == (int)ATATests.InnerStsCode.BusyTimeOut)           //Busy状態のまま2分が経過した場合は、ドライブアクセスによる当該ドライブ障害有りと見る
                    {
                        this.uiResultStatus = 0x2;
                    }
                    else if (Sts == (int)ATATests.InnerStsCode.CmdFailed)
                    {
                        this.uiResultStatus = 0x1;
                    }
                    else
                    {
                        this.uiResultStatus = 0x4;
                    }
                }
                // The routine's error log text becomes the step message whether the erase passed
                // or failed.
                strLog = qualenixSecurityErase.strErrLog;
            }
            else if (this.m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_BRILANIX)
            {
                var identify = new ATACommands.ATAIdentify(this.m_diTest);
                Sts = identify.IssueCommand(this.m_ptAtaIO);
                // This tests bit 1 of the identify word at BRILANIX_IDEN_CMDSET_PASSWORD; the identify
                // status itself is overwritten without being checked.
                if ((identify.uiBuffer[BRILANIX_IDEN_CMDSET_PASSWORD] & (1 << 1)) == (1 << 1))
                {
                    brilanixSecurityErase = new ATABrilanixTestSequence.BrilanixSecurityErase(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo, ref this.m_alCommandLIst);
                    Sts = brilanixSecurityErase.SecurityErase(ref this.m_Progress);
                    if (Sts != 0)
                    {
                        if (Sts == (int)ATATests.InnerStsCode.BusyTimeOut)           //Busy状態のまま2分が経過した場合は、ドライブアクセスによる当該ドライブ障害有りと見る
                        {
                            this.uiResultStatus = 0x2;
                        }
                        else if (Sts == (int)ATATests.InnerStsCode.CmdFailed)
                        {
                            this.uiResultStatus = 0x1;
                        }
                        else
                        {
                            this.uiResultStatus = 0x4;
                        }
                    }
                    strLog = brilanixSecurityErase.strErrLog;
                }
                else
                {
                    // When bit 1 is clear the user area is formatted instead, and the message
                    // comes from MsgProperty rather than strErrLog.
                    brilanixFormatUserArea = new ATABrilanixTestSequence.BrilanixFormatUserArea(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo, ref this.m_alCommandLIst);
                    Sts = brilanixFormatUserArea.IssueFormat(ref this.m_Progress);
                    if (Sts != 0)
                    {
                        if (Sts == (int)ATATests.InnerStsCode.BusyTimeOut)           //Busy状態のまま2分が経過した場合は、ドライブアクセスによる当該ドライブ障害有りと見る
                        {
                            this.uiResultStatus = 0x2;
                        }
                        else if (Sts == (int)ATATests.InnerStsCode.CmdFailed)
                        {
                            this.uiResultStatus = 0x1;
                        }
                        else
                        {
                            this.uiResultStatus = 0x4;
                        }
                    }
                    strLog = brilanixFormatUserArea.MsgProperty;
                }
            }
            else
            {
                // Drives that are neither QUALENIX nor BRILANIX get 0x8000. Sts stays at success, so no
                // reset follows.
                this.uiResultStatus = 0x8000;
            }

            // Pass or fail is judged on uiResultStatus alone. On success ErrCodeOption is replaced
            // with "0000", so the "13" prefix is dropped.
            if (this.uiResultStatus == 0)
            {
                retVal = 0x01;
                this.m_StepResult.TestStopFlag = 0x00;
                this.m_StepResult.ErrCodeOption = 0.ToString("X4");
            }
            else
            {
                // Every nonzero status fails with TestStopFlag 0x11, and the switch appends a
                // suffix, e.g. status 0x8000 turns "13" into "13F0".
                retVal = 0x03;
                this.m_StepResult.TestStopFlag = 0x11;

                switch (this.uiResultStatus)
                {
                    case 0x0001:
                        this.m_StepResult.ErrCodeOption += 0x08.ToString("X2");
                        break;
                    case (0x0002):
                        this.m_StepResult.ErrCodeOption += 0x48.ToString("X2");
                        break;
                    case (0x0004):
                        this.m_StepResult.ErrCodeOption += 0x1E.ToString("X2");
                        break;
                    case (0x4000):
                        this.m_StepResult.ErrCodeOption += 0xF2.ToString("X2");
                        break;
                    case (0x8000):
                        this.m_StepResult.ErrCodeOption += 0xF0.ToString("X2");
                        break;
                    case (0x0003):
                        this.m_StepResult.ErrCodeOption += 0x1F.ToString("X2");
                        break;
                }
            }

            // The same text is appended to both message builders.
            m_strErrMsg.Append(strLog);
            m_strErrMsg_STD.Append(strLog);

            this.ShowReultLog();

            // The reset is skipped when the status read after the erase returns 0.
            if (Sts != 0)
            {
                var reset = new ATACommands.SoftReset(this.m_diTest);
                // Sts is overwritten by this status read, so after a failure the method returns
                // this value and not the routine's code.
                Sts = reset.GetStatus(ref this.m_ptAtaIO);
                if (Sts != 0)
                {
                    reset.IssueCommand(this.m_ptAtaIO);					// Soft Reset
                    reset.GetStatus(ref this.m_ptAtaIO);					// Status No -Confirm
                }
            }

            // The log is saved before TestEndTime is set, so the end time it records comes from
            // the earlier value.
            this.SaveBinaryLog();

            m_StepResult.TestEndTime =System.DateTime.Now;

            // Progress is set to 1 whatever the outcome.
            this.m_Progress = 1;

            // m_iRsltCode receives 1 on pass or 3 on fail.
            m_iRsltCode = retVal;

            return (Sts);
        }

        /// <summary>
        /// Builds a "Result" heading plus one line chosen by uiResultStatus; 0 and any value not
        /// listed fall to the success line.
        /// </summary>
        public System.Text.StringBuilder ShowReultLog()
        {
            var log = new System.Text.StringBuilder();
            log.Append("      Result\r\n");
            switch (this.uiResultStatus)
            {
                case 0x0001:
                    log.Append("      Security Erase Command Fail\r\n");
                    break;
                case (0x0002):
                    log.Append("      Security Erase Time Out\r\n");
                    break;
                case (0x0004):
                    log.Append("      Unknown Fial\r\n");
                    break;
                case (0x0003):
                    log.Append("      Other Command Fail\r\n");
                    break;
                case (0x8000):
                    log.Append("      Not Support\r\n");
                    break;
                case (0x4000):
                    log.Append("      Can Not Start\r\n");
                    break;
                default:
                    log.Append("      Security Erase Success\r\n");
                    break;
            }
            return log;
        }

        public override void SaveBinaryLog()
        {
            var binLogFile = new BinaryLogFile();
            // ファイルポインタは追記モード
            var port = m_ptAtaIO.bPortNum;
            var fs = binLogFile.Open(m_Hddinfo, port, true);

            // pos1 marks where this record starts, so len1 and len2 are measured from the first
            // byte of its header.
            long pos1 = fs.Position;
            long len1 = 0, len2 = 16;

            // The originator code 0xf0a5 and this corpus are passed to both header calls, so the
            // rewritten header keeps the same identifiers as the placeholder.
            var corpuse = 0u;

            // ヘッダー部(仮)
            binLogFile.SaveLogHeader(0, 0xf0a5u, corpuse, 0, fs);

            // ここから

            binLogFile.WriteStrToChars(m_StepNameDisplay, ATABinLogInfo.STEP_NAME_LEN, fs);
            binLogFile.WriteByte(m_StepResult.TestStopFlag, fs);

            binLogFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            binLogFile.WriteDateTime(m_StepResult.TestEndTime, fs);

            binLogFile.WriteUInt32(uiResultStatus, fs);
            // ErrCodeOption is parsed as hex, e.g. "1308" gives 0x1308 and "0000" gives 0.
            var errCode = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            binLogFile.WriteUInt16(errCode, fs);

            // len2 covers the header plus the fixed fields; the command history is counted only in
            // len1.
            len2 = fs.Position - pos1;
            binLogFile.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            for (var i = 0; i < m_alCommandLIst.Count; i++)
            {
                var buf = (byte[,])m_alCommandLIst[i];
                binLogFile.WriteByteOfTwoDimensions(buf, fs);
            }

            // len1 is the whole record length, header included; SaveLogHeaderUpDate overwrites the
            // placeholder header that was first written with zero lengths.
            len1 = fs.Position - pos1;

            binLogFile.SaveLogHeaderUpDate((uint)len1, 0xf0a5u, corpuse, (uint)len2, fs);
            fs.Close();
        }

        /// <summary>
        /// Only revision 0 exists, so uiRev is ignored and the fields are read in the same order
        /// SaveBinaryLog writes them.
        /// </summary>
        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiDRet = 0;

            var binLogFile = new BinaryLogFile();

            //Verはとりあえず0のみのため省略 

            this.m_StepNameDisplay = binLogFile.ReadCharsToStr(ATABinLogInfo.STEP_NAME_LEN, fs);

            this.m_StepResult.TestStopFlag = binLogFile.ReadByte(fs);
            this.m_StepResult.TestStartTime = binLogFile.ReadDateTime(fs);
            this.m_StepResult.TestEndTime = binLogFile.ReadDateTime(fs);

            this.uiResultStatus = binLogFile.ReadUInt32(fs);
            ushort scode = binLogFile.ReadUInt16(fs);
            // Four hex digits restore the saved string form, e.g. 0x13F0 gives "13F0" and 0 gives
            // "0000".
            this.m_StepResult.ErrCodeOption = scode.ToString("X4");
            // Each command buffer is appended to m_alCommandLIst, so entries already in the list
            // are kept and the decoded ones follow them.
            var Num = binLogFile.ReadUInt32(fs);
            for (int i = 0; i < (int)Num; i++)
            {
                // コマンド部
                var buf = binLogFile.ReadByteOfTwoDimensions(fs);
                this.m_alCommandLIst.Add(buf);
            }

            return (uiDRet);
        }

        #region Definitions
        /// <summary>IDENTIFY word 82 (command sets supported); bit 1 is the security feature set.</summary>
        private const int BRILANIX_IDEN_CMDSET_PASSWORD = 82;
        #endregion
    }
}
