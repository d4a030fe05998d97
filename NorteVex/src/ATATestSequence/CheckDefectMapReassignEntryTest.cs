/*
 * Runs defect-map step 0x43. ExcuteCheckDefectMap initializes the drive, reads the defect list
 * chosen by SetParameters and compares a reassign count with the limit that SetParameters stores.
 * It then maps the resulting uiResultStatus to rslt, TestStopFlag and a four-digit ErrCodeOption.
 * GetReassignEntryLog turns the same status into report text. SaveBinaryLog writes a record that
 * DecodeBinFile reads back field by field in the same order. Without a prior SetParameters call
 * the limit is 0, so the G-list branch fails on any drive.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.Common;
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Defect-map step 0x43 that fails when the count of reassigned entries exceeds the configured
    /// limit.
    /// </summary>
    public sealed class CheckDefectMapReassignEntryTest : CheckDefectMapTest
    {
        /// <summary>
        /// Limit for the reassign count, set only by SetParameters. With its default of 0, Count
        /// &gt;= limit is always true in the G-list branch.
        /// </summary>
        private uint uiCriteriaOfEntryCnt;
        /// <summary>
        /// Per-type reassign tallies that SumupRDMType fills through ref. Both the decision and the
        /// report zero them before summing, so totals from an earlier call never carry over.
        /// </summary>
        private ulong ulRHE;
        private ulong ulWHE;
        private ulong ulRRE;
        private ulong ulWRE;
        /// <summary>
        /// Private and read only inside GetReassignEntryLog, so it holds just the value last shown
        /// in the report.
        /// </summary>
        private ulong ReasTotal;

        /// <summary>
        /// Stores the device, port and drive info, then sets step number 0x43, so ErrCodeOption
        /// starts as "43" and failure cases append two more hex digits.
        /// </summary>
        public CheckDefectMapReassignEntryTest(NorteVexDirectIO.DirectIO diTest, Common.PortInfo ptAtaIO, Common.HDDInfoStruct Hdd_info)
        {
            base.m_diTest = diTest;
            base.m_ptAtaIO = ptAtaIO;
            base.m_Hddinfo = Hdd_info;
            base.InitParam();
            this.m_StepResult.StepNumber = 0x43;
            this.m_StepResult.ErrCodeOption = base.m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Sets no device, port or step number. ExcuteCheckDefectMap and SaveBinaryLog read the
        /// port, so they need the other constructor.
        /// </summary>
        public CheckDefectMapReassignEntryTest()
        {
        }

        /// <summary>
        /// Returns the GetDefectMap code, or 0 when the drive was busy. The step verdict goes to
        /// base.m_iRsltCode instead: 1 for a pass, 3 for a failure, 2 for busy.
        /// </summary>
        public override int ExcuteCheckDefectMap()
        {
            int ret_code = 0;
            int ret_init = 0;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.CheckDefectReasCnt;
            // Reset so that a status from an earlier run cannot reach the report or the binary
            // log.
            base.uiResultStatus = 0;
            ret_init = base.DeviceInit();
            // Only a DeviceInit result of 2 means the drive is busy. Any other result still goes
            // on to read the defect map.
            if (ret_init != 2)
            {
                // The return picks the status: 0 leads to the count check, 2 to status 4 (reported
                // as busy), and any other value to status 2.
                ret_code = this.GetDefectMap(base.m_GorPList);
                // Progress jumps straight to complete after the read, because no intermediate
                // values are set in this method.
                base.m_Progress = 1.0;
                if (ret_code == 0)
                {
                    // For FirmwareGeneration 1 with ModelType 0x2B to 0x36, the count is summed by
                    // reassign type and excludes RHE and rsvd1. Other drives use the G-list
                    // length.
                    if (((base.m_Hddinfo.FirmwareGeneration == 1) && (base.m_Hddinfo.ModelType >= 0x2b)) && (base.m_Hddinfo.ModelType <= 0x36))
                    {
                        this.ulWRE = (this.ulWHE = (this.ulRRE = (this.ulRHE = 0L)));
                        ulong rsvd1 = 0;
                        ulong rsvd2 = 0;
                        this.SumupRDMType(ref this.ulRHE, ref this.ulWHE, ref this.ulRRE, ref this.ulWRE, ref rsvd1, ref rsvd2);
                        // Here the step fails only when the sum is strictly greater than the
                        // limit, for example 5 entries against a limit of 5 passes. The G-list
                        // branch below fails at equality.
                        if ((((this.ulWHE + this.ulRRE) + this.ulWRE) + rsvd2) > this.uiCriteriaOfEntryCnt)
                        {
                            // Example: WHE 2, RRE 1, WRE 3 and rsvd2 0 sum to 6, so a limit of 6
                            // passes and a limit of 5 fails.
                            base.uiResultStatus = 1;
                        }
                        else
                        {
                            base.uiResultStatus = 0;
                        }
                    }
                    else
                    {
                        // m_GList is compared as GetDefectMap left it. With a limit of 0, this
                        // check fails even on an empty list.
                        if (base.m_GList.Count >= this.uiCriteriaOfEntryCnt)
                        {
                            base.uiResultStatus = 1;
                        }
                        else
                        {
                            base.uiResultStatus = 0;
                        }
                    }
                }
                else if (ret_code == 2)
                {
                    // Status 4 maps to error suffix 0x49 and to the Command Busy text.
                    base.uiResultStatus = 4;
                }
                else
                {
                    // Status 2 maps to suffix 0x20 and to the Command Fail text.
                    base.uiResultStatus = 2;
                }
            }
            else
            {
                // The defect map is never read in this case, so this step leaves the defect lists
                // as they were and does not advance m_Progress.
                base.uiResultStatus = 0x4000;
            }
            // The report is built before the switch, and GetReassignEntryLog recomputes the sums
            // itself.
            base.m_strErrMsg_STD.Append(base.m_strErrMsg.Append(this.GetReassignEntryLog()));
            // Each status sets rslt and TestStopFlag. A pass replaces ErrCodeOption with "0000",
            // while a failure appends two hex digits to "43", so a count failure gives "43E0".
            switch (base.uiResultStatus)
            {
                case 0:
                    base.rslt = 1;
                    base.m_StepResult.TestStopFlag = 0;
                    base.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;

                case 2:
                    base.rslt = 3;
                    base.m_StepResult.TestStopFlag = 0x11;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0x20.ToString("X2");
                    break;

                case 4:
                    base.rslt = 3;
                    base.m_StepResult.TestStopFlag = 0x11;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0x49.ToString("X2");
                    break;

                case 0x4000:
                    // Busy is reported with result 2, not the 3 that the other failures use.
                    base.rslt = 2;
                    base.m_StepResult.TestStopFlag = 0x11;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0xf2.ToString("X2");
                    break;

                case 1:
                    base.rslt = 3;
                    base.m_StepResult.TestStopFlag = 0x11;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + 0xe0.ToString("X2");
                    break;
            }
            // Unlike the event-log step, here the status is checked before the end time is
            // stamped.
            if (base.GetSTStatus(((byte) base.ReadStatus(base.m_diTest, base.m_ptAtaIO))) != 0)
            {
                // A non-zero GetSTStatus result triggers a soft reset before the end time and the
                // log are written.
                base.IssueSoftReset();
            }
            base.m_StepResult.TestEndTime = DateTime.Now;
            // Runs after TestEndTime and ErrCodeOption are final, because both are stored in the
            // record.
            this.SaveBinaryLog();
            base.m_iRsltCode = base.rslt;
            return ret_code;
        }

        /// <summary>
        /// Builds report lines from uiResultStatus, so it must run after the status is set. For
        /// statuses 0 and 1 the counts are shown even when the G-list branch made the decision.
        /// </summary>
        public StringBuilder GetReassignEntryLog()
        {
            StringBuilder str_result = new StringBuilder();
            if ((base.uiResultStatus == 0) || (base.uiResultStatus == 1))
            {
                this.ulWRE = (this.ulWHE = (this.ulRRE = (this.ulRHE = 0L)));
                this.ReasTotal = 0L;
                ulong rsvd1 = 0;
                ulong rsvd2 = 0;
                this.SumupRDMType(ref this.ulRHE, ref this.ulWHE, ref this.ulRRE, ref this.ulWRE, ref rsvd1, ref rsvd2);
                // The displayed total is RRE+WRE+WHE, which does not match the sum used for the
                // pass/fail decision.
                this.ReasTotal = ((this.ulRRE + this.ulWRE) + this.ulWHE);
                str_result.Append("      Reassign Count                : " + this.ReasTotal.ToString() + "\r\n");
                // Example: RHE 1, rsvd2 2, WRE 3, WHE 4 and RRE 5 show a total of 12, Read
                // Reassign 3 and Write Reassign 7.
                str_result.Append("      Read Reassign                 : " + (rsvd2 + this.ulRHE).ToString() + "\r\n");
                str_result.Append("      Write Reassign                : " + (this.ulWRE + this.ulWHE).ToString() + "\r\n");
            }
            else if (base.uiResultStatus == 2)
            {
                str_result.Append("      Command Fail..\r\n");
            }
            else if (base.uiResultStatus == 4)
            {
                str_result.Append("      Command Busy..\r\n");
            }
            else
            {
                if (base.uiResultStatus == 0x4000)
                {
                    str_result.Append("      Can not issue command. Drive status is busy. \r\n");
                }
                else
                {
                    // Any unlisted status yields only a blank line.
                    str_result.Append("\r\n");
                }
            }
            return str_result;
        }

        /// <summary>
        /// Writes one record: a placeholder header, the step fields, the defect records, the
        /// reassign counters and then the command list. The header is then rewritten with the total
        /// size and head length, both measured from the record start.
        /// </summary>
        public override void SaveBinaryLog()
        {
            Common.BinaryLogFile csvlog = new Common.BinaryLogFile();
            byte temp_prot_num = base.m_ptAtaIO.bPortNum;
            FileStream bs = (FileStream)csvlog.Open(base.m_Hddinfo, temp_prot_num, true);
            long fs_pos_hd = bs.Position;
            long remember_position = 0L;
            long length_head = 0x10L;
            // Revision 1 adds btTrueFlg and bLength to each defect record, and DecodeBinFile reads
            // those two bytes only for revision 1 or above.
            uint revision = 1;
            csvlog.SaveLogHeader(0, (uint)OriginaterCode.CheckDefectReasCnt, revision, 0, bs);
            csvlog.WriteStrToChars(this.m_StepNameDisplay, 30, bs);
            csvlog.WriteByte(this.m_StepResult.TestStopFlag, bs);
            csvlog.WriteDateTime(this.m_StepResult.TestStartTime, bs);
            csvlog.WriteDateTime(this.m_StepResult.TestEndTime, bs);
            // ErrCodeOption is parsed as hex into 16 bits, so it must hold at most four hex
            // digits, such as "43E0".
            ushort Write16_data = Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 0x10);
            csvlog.WriteUInt16(Write16_data, bs);
            csvlog.WriteUInt32(base.uiResultStatus, bs);
            // The head ends after the status field, and the defect records follow it.
            length_head = bs.Position - fs_pos_hd;
            // The count written is the G-list length, but the loop writes m_DefectList. The
            // decoder reads that many records, so the two lists must be the same length.
            csvlog.WriteUInt32((uint) this.m_GList.Count, bs);
            for (int i = 0; i < base.m_DefectList.Count; i++)
            {
                Common.CHSRecord chs = (Common.CHSRecord) base.m_DefectList[i];
                csvlog.WriteByte(chs.btFlg, bs);
                csvlog.WriteUInt64(chs.ulLBA, bs);
                csvlog.WriteUInt64(chs.ulCyl, bs);
                csvlog.WriteByte(chs.btHd, bs);
                csvlog.WriteUInt32(chs.uiSct, bs);
                csvlog.WriteUInt32(chs.uiPSN, bs);
                csvlog.WriteByte(chs.btTrueFlg, bs);
                csvlog.WriteByte(chs.bLength, bs);
            }
            // These base-class counters must keep this order and these widths to match the reads
            // in DecodeBinFile.
            csvlog.WriteUInt32(base.NumOfSpareUsed, bs);
            csvlog.WriteUInt16(base.ReassignCnt, bs);
            csvlog.WriteUInt16(base.WriteCandidate, bs);
            csvlog.WriteUInt16(base.ReadCandidate, bs);
            csvlog.WriteUInt16(base.MisReadCnt, bs);
            csvlog.WriteUInt16(base.UnlockCnt, bs);
            csvlog.WriteUInt16(base.LastReassignEntry, bs);
            csvlog.WriteUInt16(base.pLastReassignList, bs);
            csvlog.WriteUInt16(base.MaxReassignCnt, bs);
            csvlog.WriteUInt16(base.pCurReassignList, bs);
            csvlog.WriteUInt32(base.MaxSpareCnt, bs);
            csvlog.WriteUInt32((uint) base.m_alCommandLIst.Count, bs);
            for (int j = 0; j < base.m_alCommandLIst.Count; j++)
            {
                byte[,] temp_bytes = (byte[,]) base.m_alCommandLIst[j];
                csvlog.WriteByteOfTwoDimensions(temp_bytes, bs);
            }
            remember_position = bs.Position - fs_pos_hd;
            csvlog.SaveLogHeaderUpDate((uint) remember_position, (uint)OriginaterCode.CheckDefectReasCnt, revision, (uint) length_head, bs);
            bs.Close();
        }

        /// <summary>
        /// Reads the record body that follows the header, in SaveBinaryLog's order. Only uiRev
        /// affects parsing, and the method returns 0 in every case.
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
            // The code is restored as four hex digits, giving "0000" for a pass and, for example,
            // "43E0" for a count failure.
            this.m_StepResult.ErrCodeOption = Write16_data.ToString("X4");
            base.uiResultStatus = csvlog.ReadUInt32(fs);
            // Each decoded record goes into both m_DefectList and m_GList, so the two stay the
            // same length after a reload.
            this.m_ulNumGList = csvlog.ReadUInt32(fs);
            // Records are appended, so decoding into an instance that already holds entries adds
            // to them.
            for (ulong num_index = 0L; num_index < this.m_ulNumGList; num_index++)
            {
                Common.CHSRecord temp_record = new Common.CHSRecord();
                temp_record.btFlg = csvlog.ReadByte(fs);
                temp_record.ulLBA = csvlog.ReadUInt64(fs);
                temp_record.ulCyl = csvlog.ReadUInt64(fs);
                temp_record.btHd = csvlog.ReadByte(fs);
                temp_record.uiSct = csvlog.ReadUInt32(fs);
                temp_record.uiPSN = csvlog.ReadUInt32(fs);
                // Revision 0 records lack the last two bytes, so those fields keep their default
                // values.
                if (uiRev >= 1)
                {
                    temp_record.btTrueFlg = csvlog.ReadByte(fs);
                    temp_record.bLength = csvlog.ReadByte(fs);
                }
                base.m_DefectList.Add(temp_record);
                base.m_GList.Add(temp_record);
            }
            base.NumOfSpareUsed = csvlog.ReadUInt32(fs);
            base.ReassignCnt = csvlog.ReadUInt16(fs);
            base.WriteCandidate = csvlog.ReadUInt16(fs);
            base.ReadCandidate = csvlog.ReadUInt16(fs);
            base.MisReadCnt = csvlog.ReadUInt16(fs);
            base.UnlockCnt = csvlog.ReadUInt16(fs);
            base.LastReassignEntry = csvlog.ReadUInt16(fs);
            base.pLastReassignList = csvlog.ReadUInt16(fs);
            base.MaxReassignCnt = csvlog.ReadUInt16(fs);
            base.pCurReassignList = csvlog.ReadUInt16(fs);
            base.MaxSpareCnt = csvlog.ReadUInt32(fs);
            // The uint count is cast to int, so a value above int.MaxValue becomes negative and
            // the loop reads no commands.
            int Com_Counts = (int) csvlog.ReadUInt32(fs);
            for (int k = 0; k < Com_Counts; k++)
            {
                byte[,] temp_bytes = csvlog.ReadByteOfTwoDimensions(fs);
                base.m_alCommandLIst.Add(temp_bytes);
            }
            return rslt;
        }

        /// <summary>
        /// When TestOption1 prints as "20", the limit becomes 20. Text with a fraction or a minus
        /// sign makes Convert.ToUInt16 throw.
        /// </summary>
        public override void SetParameters(Common.TestConditionStruct TestCondition)
        {
            // The limit is parsed as 16-bit, so values above 65535 throw even though the field is
            // uint.
            this.uiCriteriaOfEntryCnt = Convert.ToUInt16(TestCondition.TestOption1.ToString(), 10);
            // Selects which defect list GetDefectMap reads. Value 1 is what this step uses.
            base.m_GorPList = 1;
        }
    }
}
