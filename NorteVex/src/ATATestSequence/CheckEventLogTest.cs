/*
 * Runs a pass/fail step that reads the drive's event log, counts occurrences of up to three
 * selected event codes and fails the step when any count reaches its configured limit.
 * SetParameters maps test options into three parallel slots of check type and limit.
 * ExcuteCheckEventLogTest issues the read, fills the counts and an internal status, then turns
 * that status into the step's error code, stop flag and result code. GetCheckEventLog renders the
 * same status as text, and SaveBinaryLog writes a revision-2 record that DecodeBinFile reads back
 * field by field, also accepting older revisions.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATABrilanixTestSequence;
    using System;
    using System.IO;
    using System.Text;

    public class CheckEventLogTest : ATATests
    {
        /// <summary>
        /// Internal outcome: 0 pass, 3 read failed or log too short, 4 a limit was reached, 0x4000
        /// device init failed, 0x8000 drive not supported; 1 and 2 are also rendered and can arrive
        /// from a decoded log.
        /// </summary>
        private uint iCheckEventLogStatus;
        /// <summary>
        /// Event log words packed as two bytes each, kept only for the binary log.
        /// </summary>
        private byte[] Buf_EVLG = new byte[0];
        /// <summary>
        /// Per-code counts filled by SumUpSCodeList and indexed by event code.
        /// </summary>
        private ushort[] SumupSCodeList = new ushort[0];
        /// <summary>
        /// Three parallel slots: the event code to check (0 means unused), its limit, and the count
        /// found.
        /// </summary>
        private ushort[] usCheckType = new ushort[3];
        private ushort[] usCriteria = new ushort[3];
        private ushort[] usLogCount = new ushort[3];

        public CheckEventLogTest()
        {
        }

        /// <summary>
        /// ErrCodeOption starts as the two-digit hex step number; failure paths append a two-digit
        /// reason, and success replaces it with "0000".
        /// </summary>
        public CheckEventLogTest(NorteVexDirectIO.DirectIO diTest, Common.PortInfo ptAtaIO, Common.HDDInfoStruct Hdd_info)
        {
            base.m_diTest = diTest;
            base.m_ptAtaIO = ptAtaIO;
            base.m_Hddinfo = Hdd_info;
            base.InitParam();
            this.m_StepResult.StepNumber = (byte)Common.OptionStepNumber.WriteAbortCheckInEventLog;
            this.m_StepResult.ErrCodeOption = base.m_StepResult.StepNumber.ToString("X2");
        }

        public override double GetProgress()
        {
            double progress = base.m_Progress;
            double lockedProgress;
            lock (this)
            {
                lockedProgress = progress;
            }
            return lockedProgress;
        }

        public virtual int ExcuteCheckEventLogTest()
        {
            int re_code = 0;
            this.iCheckEventLogStatus = 0;
            re_code = base.DeviceInit();
            if (re_code == 0)
            {
                // Product type 1, and any category other than 0x20, is reported as unsupported
                // (0x8000) without issuing the read.
                if (base.m_Hddinfo.ProductType == 1)
                {
                    this.iCheckEventLogStatus = 0x8000;
                }
                else if (base.m_Hddinfo.Category == 0x20)
                {
                    uint[] iDefectList = new uint[0];
                    ReadEvtLog Fujieventlog = new ReadEvtLog(base.m_diTest, base.m_ptAtaIO, base.m_Hddinfo, ref base.m_alCommandLIst);
                    re_code = Fujieventlog.ReadEvtLogIssue(ref iDefectList, ref base.m_Progress);
                    base.m_Progress = 0.8;
                    // A read result of 2 is accepted like 0; any other code gives status 3. A log
                    // shorter than 0x100 words also counts as a failed read.
                    if ((re_code == 0) || (re_code == 2))
                    {
                        if (iDefectList.Length < 0x100)
                        {
                            this.iCheckEventLogStatus = 3;
                        }
                        else
                        {
                            EvtHead tagevthead = new EvtHead();
                            EvtBody[] tagevtlog = new EvtBody[0];
                            Common.CHSRecord getpsn = new Common.CHSRecord();
                            Fujieventlog.SetEventStruct(ref iDefectList, ref tagevthead, ref tagevtlog, ref getpsn);
                            Fujieventlog.SumUpSCodeList(ref tagevtlog, ref this.SumupSCodeList, base.m_Hddinfo.ModelType);
                            for (byte j = 0; j < 3; j = (byte) (j + 1))
                            {
                                // Each slot's count is looked up by its event code, so an unused
                                // slot of type 0 reads entry 0; the check below ignores such
                                // slots.
                                this.usLogCount[j] = this.SumupSCodeList[this.usCheckType[j]];
                            }
                            this.iCheckEventLogStatus = 0;
                            this.Buf_EVLG = new byte[iDefectList.Length * 2];
                            // Keeps only the low 16 bits of each word, high byte first: 0x00ABCDEF
                            // becomes 0xCD, 0xEF.
                            for (int i = 0; i < iDefectList.Length; i++)
                            {
                                this.Buf_EVLG[i * 2] = (byte) ((iDefectList[i] >> 8) & 0xff);
                                this.Buf_EVLG[(i * 2) + 1] = (byte) (iDefectList[i] & 0xff);
                            }
                            // A count equal to its limit already fails. A limit of 0 therefore
                            // fails that slot every time; unused slots whose type is 0 are skipped.
                            for (byte k = 0; k < 3; k = (byte) (k + 1))
                            {
                                if ((this.usCheckType[k] != 0) && (this.usLogCount[k] >= this.usCriteria[k]))
                                {
                                    this.iCheckEventLogStatus = 4;
                                }
                            }
                            base.m_Progress = 0.9;
                        }
                    }
                    else
                    {
                        this.iCheckEventLogStatus = 3;
                    }
                    // Copied even when the read failed, so the reserved-area status still reaches
                    // the report and the log.
                    base.usRdRsvAreaStatus = Fujieventlog.usRdRsvAreaStatus;
                }
                else
                {
                    this.iCheckEventLogStatus = 0x8000;
                }
            }
            else
            {
                this.iCheckEventLogStatus = 0x4000;
            }
            base.m_Progress = 1.0;
            int rslt = 0;
            // StringBuilder.Append returns the same builder, so the report is added to m_strErrMsg
            // and then the whole of m_strErrMsg, including any earlier text, is appended to
            // m_strErrMsg_STD.
            base.m_strErrMsg_STD.Append(base.m_strErrMsg.Append(this.GetCheckEventLog()));
            // Result code 1 means pass and 3 means fail; every failure also sets stop flag 0x11.
            // Example: step number 0x1A with status 4 gives "1A" + "E0" = "1AE0", which
            // SaveBinaryLog later parses as 0x1AE0.
            switch (this.iCheckEventLogStatus)
            {
                case 0:
                    this.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    rslt = 1;
                    break;

                case 4:
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0xe0.ToString("X2");
                    base.m_StepResult.TestStopFlag = 0x11;
                    rslt = 3;
                    break;

                case 1:
                case 3:
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0x3f.ToString("X2");
                    base.m_StepResult.TestStopFlag = 0x11;
                    rslt = 3;
                    break;

                case 2:
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0x5f.ToString("X2");
                    base.m_StepResult.TestStopFlag = 0x11;
                    rslt = 3;
                    break;

                case 0x8000:
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0xf0.ToString("X2");
                    base.m_StepResult.TestStopFlag = 0x11;
                    rslt = 3;
                    break;

                case 0x4000:
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0xf2.ToString("X2");
                    base.m_StepResult.TestStopFlag = 0x11;
                    rslt = 3;
                    break;

                default:
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0xef.ToString("X2");
                    base.m_StepResult.TestStopFlag = 0x11;
                    rslt = 3;
                    break;
            }
            this.m_StepResult.TestEndTime = DateTime.Now;
            // If the status register still reports a non-zero state after the step, a soft reset
            // is issued before the log is written.
            if (base.GetSTStatus(((byte) base.ReadStatus(base.m_diTest, base.m_ptAtaIO))) != 0)
            {
                base.IssueSoftReset();
            }
            this.SaveBinaryLog();
            // The pass/fail result goes to m_iRsltCode while the return value is the last command
            // code, so a step that fails its limit check can still return 0.
            base.m_iRsltCode = rslt;
            return re_code;
        }

        /// <summary>
        /// The reserved-area text always comes first. Counts are listed only for status 0 or 4, and
        /// only for slots whose type is 0x11 or 0x0c; other slots print nothing.
        /// </summary>
        public StringBuilder GetCheckEventLog()
        {
            StringBuilder str_result = new StringBuilder();
            str_result.Append(CReservedArea.GetRdRsvAreaLog(base.usRdRsvAreaStatus));
            if ((this.iCheckEventLogStatus == 0) || (this.iCheckEventLogStatus == 4))
            {
                for (byte i = 0; i < 3; i = (byte) (i + 1))
                {
                    switch (this.usCheckType[i])
                    {
                        case 0x11:
                            str_result.Append("      SMART Alert in event log      : " + this.usLogCount[i].ToString() + "\r\n");
                            break;

                        case 0x0c:
                            str_result.Append("      Write Abort in event log      : " + this.usLogCount[i].ToString() + "\r\n");
                            break;
                    }
                }
            }
            else if (this.iCheckEventLogStatus == 1)
            {
                str_result.Append("      Command Fail..\r\n");
            }
            else if (this.iCheckEventLogStatus == 2)
            {
                str_result.Append("      Command Busy..\r\n");
            }
            else if (this.iCheckEventLogStatus == 3)
            {
                str_result.Append("      Command Fail..\r\n");
            }
            else if (this.iCheckEventLogStatus == 0x8000)
            {
                str_result.Append("      This step doesn't support this drive !! \r\n");
            }
            else if (this.iCheckEventLogStatus == 0x4000)
            {
                str_result.Append("      Can not issue command. Drive status is busy. \r\n");
            }
            else
            {
                str_result.Append("\r\n");
            }
            return str_result;
        }

        public override int RunThread()
        {
            return this.ExcuteCheckEventLogTest();
        }

        /// <summary>
        /// The header is written with zero sizes and rewritten by SaveLogHeaderUpDate with the
        /// total length and header length, so nothing may be written after that call. The field
        /// order must match what DecodeBinFile reads for revision 2.
        /// </summary>
        public override void SaveBinaryLog()
        {
            Common.BinaryLogFile csvlog = new Common.BinaryLogFile();
            byte temp_prot_num = base.m_ptAtaIO.bPortNum;
            FileStream bs = (FileStream)csvlog.Open(base.m_Hddinfo, temp_prot_num, true);
            long fs_pos_hd = bs.Position;
            long remember_position = 0L;
            long length_head = 0x10L;
            uint revision = 2;
            csvlog.SaveLogHeader(0, (uint)Common.OriginaterCode.CheckEventLog, revision, 0, bs);
            csvlog.WriteStrToChars(this.m_StepNameDisplay, 30, bs);
            csvlog.WriteByte(this.m_StepResult.TestStopFlag, bs);
            csvlog.WriteDateTime(this.m_StepResult.TestStartTime, bs);
            csvlog.WriteDateTime(this.m_StepResult.TestEndTime, bs);
            // ErrCodeOption is parsed as hexadecimal and must fit in four hex digits, as the step
            // prefix plus two-digit reason, or "0000", does.
            ushort Write16_data = Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 0x10);
            csvlog.WriteUInt16(Write16_data, bs);
            csvlog.WriteUInt32(this.iCheckEventLogStatus, bs);
            for (byte i = 0; i < 3; i = (byte) (i + 1))
            {
                csvlog.WriteUInt16(this.usCheckType[i], bs);
                csvlog.WriteUInt16(this.usCriteria[i], bs);
            }
            // The header length ends after the three type/limit pairs; the counts, event buffer,
            // reserved-area status and command history form the body.
            length_head = bs.Position - fs_pos_hd;
            // revision is 2 here, so all three counts are written; the single-count branch
            // corresponds to older records only.
            if (revision >= 2)
            {
                for (byte j = 0; j < 3; j = (byte) (j + 1))
                {
                    csvlog.WriteUInt16(this.usLogCount[j], bs);
                }
            }
            else
            {
                csvlog.WriteUInt16(this.usLogCount[0], bs);
            }
            csvlog.WriteUInt32((uint) this.Buf_EVLG.Length, bs);
            csvlog.WriteBuffer(this.Buf_EVLG, bs);
            csvlog.WriteUInt16(base.usRdRsvAreaStatus, bs);
            csvlog.WriteUInt32((uint) base.m_alCommandLIst.Count, bs);
            for (int l = 0; l < base.m_alCommandLIst.Count; l++)
            {
                byte[,] temp_bytes = (byte[,]) base.m_alCommandLIst[l];
                csvlog.WriteByteOfTwoDimensions(temp_bytes, bs);
            }
            remember_position = bs.Position - fs_pos_hd;
            csvlog.SaveLogHeaderUpDate((uint) remember_position, (uint)Common.OriginaterCode.CheckEventLog, revision, (uint) length_head, bs);
            bs.Close();
        }

        /// <summary>
        /// Reads fields in the order SaveBinaryLog writes them. Revisions below 2 carry one
        /// type/limit pair and one count, leaving slots 1 and 2 as they were, and revision 0 has no
        /// reserved-area status. Commands are appended to the existing history and the return value
        /// is always 0.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint rslt = 0;
            Common.BinaryLogFile csvlog = new Common.BinaryLogFile();
            this.m_StepNameDisplay = csvlog.ReadCharsToStr(30, fs);
            this.m_StepResult.TestStopFlag = csvlog.ReadByte(fs);
            this.m_StepResult.TestStartTime = csvlog.ReadDateTime(fs);
            this.m_StepResult.TestEndTime = csvlog.ReadDateTime(fs);
            ushort Write16_data = csvlog.ReadUInt16(fs);
            // Restores the code as four hex digits, so a stored value of 0x0E reads back as
            // "000E".
            this.m_StepResult.ErrCodeOption = Write16_data.ToString("X4");
            this.iCheckEventLogStatus = csvlog.ReadUInt32(fs);
            if (uiRev >= 2)
            {
                for (byte i = 0; i < 3; i = (byte) (i + 1))
                {
                    this.usCheckType[i] = csvlog.ReadUInt16(fs);
                    this.usCriteria[i] = csvlog.ReadUInt16(fs);
                }
            }
            else
            {
                this.usCheckType[0] = csvlog.ReadUInt16(fs);
                this.usCriteria[0] = csvlog.ReadUInt16(fs);
            }
            if (uiRev >= 2)
            {
                for (byte j = 0; j < 3; j = (byte) (j + 1))
                {
                    this.usLogCount[j] = csvlog.ReadUInt16(fs);
                }
            }
            else
            {
                this.usLogCount[0] = csvlog.ReadUInt16(fs);
            }
            int temp_length = (int) csvlog.ReadUInt32(fs);
            this.Buf_EVLG = csvlog.ReadBytes(temp_length, fs);
            if (uiRev >= 1)
            {
                base.usRdRsvAreaStatus = csvlog.ReadUInt16(fs);
            }
            int Com_Counts = (int) csvlog.ReadUInt32(fs);
            for (int k = 0; k < Com_Counts; k++)
            {
                byte[,] temp_bytes = csvlog.ReadByteOfTwoDimensions(fs);
                base.m_alCommandLIst.Add(temp_bytes);
            }
            return rslt;
        }

        /// <summary>
        /// Options 1, 3 and 5 choose each slot's check and options 2, 4 and 6 its limit; each is
        /// formatted with ToString and parsed as a decimal 16-bit value, so a fractional or
        /// out-of-range value makes Convert throw. Option 7 equal to 1 sets FailSkip; any other
        /// value leaves it unchanged.
        /// </summary>
        public override void SetParameters(Common.TestConditionStruct TestCondition)
        {
            ushort[] usCheckOption = new ushort[3];
            for (byte i = 0; i < 3; i = (byte) (i + 1))
            {
                // These defaults are overwritten by the three assignments that follow.
                usCheckOption[i] = 3;
            }
            usCheckOption[0] = Convert.ToUInt16(TestCondition.TestOption1.ToString(), 10);
            this.usCriteria[0] = Convert.ToUInt16(TestCondition.TestOption2.ToString(), 10);
            usCheckOption[1] = Convert.ToUInt16(TestCondition.TestOption3.ToString(), 10);
            this.usCriteria[1] = Convert.ToUInt16(TestCondition.TestOption4.ToString(), 10);
            usCheckOption[2] = Convert.ToUInt16(TestCondition.TestOption5.ToString(), 10);
            this.usCriteria[2] = Convert.ToUInt16(TestCondition.TestOption6.ToString(), 10);
            if (TestCondition.TestOption7 == 1.0)
            {
                base.FailSkip = true;
            }
            // 0 selects code 0x0c (reported as write abort), 1 selects 0x11 (SMART alert), 2 and 3
            // leave the slot unused with type 0, and any other value gives 0xff, which the limit
            // check still applies but the report does not name.
            for (byte j = 0; j < 3; j = (byte) (j + 1))
            {
                switch (usCheckOption[j])
                {
                    case 0:
                        this.usCheckType[j] = 0x0c;
                        break;

                    case 1:
                        this.usCheckType[j] = 0x11;
                        break;

                    case 2:
                        this.usCheckType[j] = 0;
                        break;

                    case 3:
                        this.usCheckType[j] = 0;
                        break;

                    default:
                        this.usCheckType[j] = 0xff;
                        break;
                }
            }
        }
    }
}
