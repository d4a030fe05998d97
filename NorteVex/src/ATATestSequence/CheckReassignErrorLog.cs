/*
 * Reads the reassign error log from a supported drive, turns the outcome into a step result and
 * report text, writes a binary log record, and can later rebuild its state from such a record.
 * ExcuteCheckReassignErrorLog runs the step in a fixed order. GetReassignErrorLog fills
 * m_ReasErrLog and the shared command list, SetStepResultCodeAndMsg maps the raw status to a
 * result code and message, and SaveBinaryLog serializes the entries, status and command history.
 * DecodeBinFile reads the same layout back field by field, with later revisions adding fields, so
 * the write and read sequences must change together.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.Common;
    using NorteVexDirectIO;
    using System;
    using System.Collections;
    using System.Text;

    public class CheckReassignErrorLog : ATATests
    {
        /// <summary>
        /// Holds RsvRDMErrorLogStruct entries; SaveBinaryLog casts each item to that type and
        /// DecodeBinFile rebuilds them as that type, so any other item type fails when saving.
        /// </summary>
        public ArrayList m_ReasErrLog = new ArrayList();
        /// <summary>
        /// SetStepResultCodeAndMsg sets this to 0, 1, 2 or 0x4000; DecodeBinFile sets it to the
        /// first stored byte, which SaveBinaryLog writes from the raw status.
        /// </summary>
        protected uint uiResultStatus;

        public CheckReassignErrorLog(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
        }

        /// <summary>
        /// Sets only the drive info before InitParam; unlike the other constructor it assigns no
        /// DirectIO or port.
        /// </summary>
        public CheckReassignErrorLog(ref HDDInfoStruct Hdd_info)
        {
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
        }

        /// <summary>
        /// Mapped result code (1, 2 or 3) from SetStepResultCodeAndMsg; SaveBinaryLog writes it as
        /// the second byte, so it must be set before saving.
        /// </summary>
        private int rslt;
        /// <summary>
        /// Reads progress under a lock on this instance; the reading routine advances m_Progress
        /// through the ref it receives.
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
            int Sts = ExcuteCheckReassignErrorLog();
            return (Sts);
        }

        /// <summary>
        /// The result must be mapped before TestEndTime is stamped and the log saved, because
        /// SaveBinaryLog writes rslt and the end time. The caller gets the raw status (0, 0x06 or a
        /// failure code), while m_iRsltCode gets the mapped code.
        /// </summary>
        public int ExcuteCheckReassignErrorLog()
        {
            int retVal = -1;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.ReassignErrLog;
            this.m_StepResult.ErrCodeL10_main = 0;
            retVal = this.GetReassignErrorLog();
            this.rslt = this.SetStepResultCodeAndMsg(retVal);
            this.m_StepResult.TestEndTime = DateTime.Now;
            this.SaveBinaryLog(retVal);
            this.m_Progress = 1.0;

            SoftReset reset = new SoftReset(this.m_diTest);
            // Resets only when GetStatus reports non-zero; a zero status leaves the drive
            // untouched.
            if (reset.GetStatus(ref this.m_ptAtaIO) != 0)
            {
                reset.IssueCommand(this.m_ptAtaIO);
            }
            this.m_iRsltCode = this.rslt;
            return retVal;
        }
        public int GetReassignErrorLog()
        {
            var retVal = -1;

            // Only BRILANIX drives with a ModelType other than 0x1c are read; every other drive
            // returns 0x06, which is treated as not supported.
            if (m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_BRILANIX && m_Hddinfo.ModelType != 0x1c)
            {
                // The reader gets this step's command list by ref, so its commands land in
                // m_alCommandLIst for the report and for SaveBinaryLog.
                var readReassign = new ATABrilanixTestSequence.ReassignErrorLog(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                readReassign.SecurityLevel = this.SecurityLevel;
                // m_Progress is passed by ref so the reader updates this step's progress directly.
                retVal = readReassign.ReadReasErrLog(ref m_Progress);
                // Entries are appended, so a second call on the same instance adds to the entries
                // of the first.
                if (readReassign.m_alReaErrLog.Count > 0)
                    this.m_ReasErrLog.AddRange(readReassign.m_alReaErrLog);
                // Copied so SetStepResultCodeAndMsg and SaveBinaryLog can report the reserved-area
                // read status.
                this.usRdRsvAreaStatus = readReassign.usRdRsvAreaStatus;
            }
            else
            {
                retVal = 0x06; // Not Support
            }
            return retVal;         
        }

        public StringBuilder GetReassignErrorLogTxt()
        {
            var log = new StringBuilder();
            // A separate ReassignErrorLog instance is used here only for its formatter, fed the
            // entries already collected in m_ReasErrLog.
            var brilanix = new ATABrilanixTestSequence.ReassignErrorLog(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            log.Append("  - Reassign Error Log -----------------------------------------------------------------------\r\n");
            log.Append(brilanix.GetReasErrorLogTxt(ref this.m_ReasErrLog, 0, SecurityLevel));
            return log;
        }

        public uint ResultStatus
        {
            get { return this.uiResultStatus; }
        }

        /// <summary>
        /// Maps a raw status to a result code and stop flag, and appends report text to m_strErrMsg
        /// that always begins with the reserved-area status text. For example, rtn 0 gives result
        /// 1, status 0, stop flag 0 and the formatted log. Rtn 0x06 or any unlisted value gives
        /// result 2 and status 0x4000. Command failure and busy timeout give result 3 with status 1
        /// or 2, plus the last five commands.
        /// </summary>
        public int SetStepResultCodeAndMsg(int rtn)
        {
            var retVal = 0;
            var log = new StringBuilder();
            log.Append(NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(this.usRdRsvAreaStatus));
            switch (rtn)
            {
                case 0x00:
                    retVal = 1;
                    uiResultStatus = 0;
                    m_StepResult.TestStopFlag = 0;
                    log.Append(GetReassignErrorLogTxt());
                    break;
                case 0x06: // Not Support
                    retVal = 2;
                    uiResultStatus = 0x4000;
                    m_StepResult.TestStopFlag = 1;
                    break;
                case STS_I_CMD_COMPLETE_FAILURE:
                    retVal = 3;
                    uiResultStatus = 1;
                    m_StepResult.TestStopFlag = 1;
                    log.Append("      Command failure\r\n");
                    log.Append(GetCommandHistoryLast5().ToString());
                    break;
                case STS_I_BSY_TIME_OUT:
                    retVal = 3;
                    uiResultStatus = 2;
                    m_StepResult.TestStopFlag = 1;
                    log.Append("      Command busy time out\r\n");
                    log.Append(GetCommandHistoryLast5().ToString());
                    break;
                default:
                    retVal = 2;
                    uiResultStatus = 0x4000;
                    m_StepResult.TestStopFlag = 1;
                    break;
            }
            m_strErrMsg.Append(log); 
            return retVal;
        }

        /// <summary>
        /// Writes one record: a provisional header, the main part, then a sub part holding every
        /// reassign entry, the reserved-area status and the command history. The header is then
        /// written again with measured lengths. The field order must match DecodeBinFile exactly.
        /// </summary>
        public override void SaveBinaryLog(int sts)
        {
            var port = m_ptAtaIO.bPortNum;

            var binLogFile = new BinaryLogFile();
            var fs = binLogFile.Open(this.m_Hddinfo, (int)this.m_ptAtaIO.bPortNum, true);

            var corpus = 4u;
            var stepid = (uint)OriginaterCode.ReassignErrLog;
            var uilenHead = (uint)(0);
            // Provisional main length of 58 bytes per entry, e.g. 3 entries give 174; the header
            // is written again at the end with lengths measured from pos1.
            var uilenMain = (uint)((int)m_ReasErrLog.Count * 58);
            // Taken before the header, so both measured lengths include the header bytes.
            long pos1 = fs.Position;
            long len1 = 0, len2 = 16;

            // ヘッダー部を仮で書く
            binLogFile.SaveLogHeader(uilenHead + uilenMain, stepid, corpus, uilenHead, fs);

            // メイン部
            binLogFile.WriteByte((byte)sts, fs);
            // Follows the raw status truncated to one byte; DecodeBinFile reads these two bytes
            // into uiResultStatus and m_iRsltCode.
            binLogFile.WriteByte((byte)rslt, fs);
            binLogFile.WriteByte(m_StepResult.TestStopFlag, fs);
            binLogFile.WriteUInt16((ushort)m_StepResult.ErrCode, fs);
            binLogFile.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);
            binLogFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            binLogFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            // Stored as a fixed 30-character field; DecodeBinFile reads it only for revision 1 and
            // later.
            binLogFile.WriteStrToChars(m_StepNameDisplay, 30, fs);

            // サブヘッダー部
            len2 = fs.Position - pos1;
            // len2, measured just above, marks the end of the main part from pos1 and becomes the
            // header's second length.
            binLogFile.WriteUInt32(uilenMain, fs);
            // The count precedes the entries so DecodeBinFile knows how many to read.
            binLogFile.WriteUInt32((uint)m_ReasErrLog.Count, fs);
            for (var i = 0; i < m_ReasErrLog.Count; i++)
            {
                var data = (ATABrilanixTestSequence.RsvRDMErrorLogStruct)m_ReasErrLog[i];
                binLogFile.WriteUInt64(data.ulErrLba, fs);
                binLogFile.WriteUInt16(data.usScode, fs);
                // Written as 30 characters; DecodeBinFile reads 20 for records below revision 3.
                binLogFile.WriteStrToChars(data.ScodeMsg, 30, fs);
                binLogFile.WriteUInt16(data.usStatus, fs);
                binLogFile.WriteByte(data.bRetry, fs);
                binLogFile.WriteByte(data.bRro, fs);
                binLogFile.WriteUInt16(data.usTempSec, fs);
                binLogFile.WriteUInt64(data.ulTempHour, fs);
                binLogFile.WriteUInt16(data.fst_spare, fs);
                binLogFile.WriteUInt16(data.lst_spare, fs);
                binLogFile.WriteUInt16(data.temp_data, fs);
                binLogFile.WriteUInt16(data.headamp, fs);
                binLogFile.WriteUInt16(data.pwm_dac, fs);
                binLogFile.WriteUInt16(data.rotational_acuracy, fs);
                binLogFile.WriteUInt16(data.poh, fs);
                // Read back only for revision 4 and later.
                binLogFile.WriteUInt64(data.ulUEC, fs);
            }
            // Read back only for revision 2 and later.
            binLogFile.WriteUInt16(usRdRsvAreaStatus, fs);
            binLogFile.WriteUInt32((uint)(this.m_alCommandLIst.Count), fs);
            for (var i = 0; i < m_alCommandLIst.Count; i++)
            {
                // Each history item must be a byte[,] buffer for this cast.
                var buf = (byte[,])m_alCommandLIst[i];
                binLogFile.WriteByteOfTwoDimensions(buf, fs);
            }

            // ヘッダー部を上書き
            len1 = fs.Position - pos1;
            // Rewrites the header with the total length from pos1 and the main-part end len2.
            binLogFile.SaveLogHeaderUpDate((uint)len1, stepid, corpus, (uint)len2, fs);
            fs.Close();
        }

        /// <summary>
        /// Rebuilds the step from a record in the order SaveBinaryLog writes it, with fields gated
        /// by uiRev. The step name and command history appear from revision 1 and the reserved-area
        /// status from 2. ScodeMsg is 30 characters from revision 3 (20 before), and ulUEC is
        /// present from revision 4. Returns 0 in every case.
        /// </summary>
        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint dRet = 0;
            uint Num;

            var binLogFile = new BinaryLogFile();

            this.uiResultStatus = binLogFile.ReadByte(fs);
            this.m_iRsltCode = binLogFile.ReadByte(fs);
            this.m_StepResult.TestStopFlag = binLogFile.ReadByte(fs);
            this.m_StepResult.ErrCode = binLogFile.ReadUInt16(fs);
            this.m_StepResult.ErrCodeL10_main = binLogFile.ReadUInt16(fs);
            this.m_StepResult.TestStartTime = binLogFile.ReadDateTime(fs);
            this.m_StepResult.TestEndTime = binLogFile.ReadDateTime(fs);

            if (uiRev >= 1)
            {
                this.m_StepNameDisplay = binLogFile.ReadCharsToStr(30, fs);
            }
            // Skips the stored main length, which the entry loop does not need.
            binLogFile.ReadUInt32(fs);
            // Replaces any earlier entries, whereas the commands read below are added to the
            // existing m_alCommandLIst.
            m_ReasErrLog = new ArrayList();
            Num = binLogFile.ReadUInt32(fs);
            for (int i = 0; i < (int)Num; i++)
            {
                ATABrilanixTestSequence.RsvRDMErrorLogStruct rRsvRDMErrorLogStruct = new ATABrilanixTestSequence.RsvRDMErrorLogStruct();
                rRsvRDMErrorLogStruct.ulErrLba = binLogFile.ReadUInt64(fs);
                rRsvRDMErrorLogStruct.usScode = binLogFile.ReadUInt16(fs);

                if (uiRev >= 3)
                {
                    rRsvRDMErrorLogStruct.ScodeMsg = binLogFile.ReadCharsToStr(30, fs);
                }
                else
                {
                    rRsvRDMErrorLogStruct.ScodeMsg = binLogFile.ReadCharsToStr(20, fs);
                }

                rRsvRDMErrorLogStruct.usStatus = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.bRetry = binLogFile.ReadByte(fs);
                rRsvRDMErrorLogStruct.bRro = binLogFile.ReadByte(fs);
                rRsvRDMErrorLogStruct.usTempSec = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.ulTempHour = binLogFile.ReadUInt64(fs);
                rRsvRDMErrorLogStruct.fst_spare = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.lst_spare = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.temp_data = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.headamp = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.pwm_dac = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.rotational_acuracy = binLogFile.ReadUInt16(fs);
                rRsvRDMErrorLogStruct.poh = binLogFile.ReadUInt16(fs);

                if (uiRev >= 4)
                {
                    rRsvRDMErrorLogStruct.ulUEC = binLogFile.ReadUInt64(fs);
                }
                this.m_ReasErrLog.Add(rRsvRDMErrorLogStruct);
            }
            if (uiRev >= 2)
            {
                this.usRdRsvAreaStatus = binLogFile.ReadUInt16(fs);
            }
            if (uiRev >= 1)
            {
                Num = binLogFile.ReadUInt32(fs);
                for (int i = 0; i < (int)Num; i++)
                {
                    // コマンド部
                    var buf = binLogFile.ReadByteOfTwoDimensions(fs);
                    this.m_alCommandLIst.Add(buf);
                }
            }
            return (dRet);
        }
    }
}
