using System;
using System.Collections;
using System.IO;
using System.Text;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Check defect map with RHE repair (record 0xF042). Reads the defect map like the defect map
    /// check, and when the repair mode is on rewrites the sectors the drive logged as read hard
    /// errors (CAN + RHE entries of the G-List) through RHERepair, then judges how many of them
    /// could not be repaired against the defect count spec. Unlike the repair step (0xF041), no
    /// G-List merge and no format follow.
    /// </summary>
    public class CheckDefectMapWithRHERepair : CheckDefectMapTest
    {
        private const uint RHE_REPAIR_LOG_CODE = 0xF042;
        private const uint RHE_REPAIR_LOG_REV = 1;
        /// <summary>G-List flag of a read hard error the repair rewrites (CAN + RHE).</summary>
        private const byte FLAG_CAN_RHE = PP_TYPE_RDM_CAN_RHE;

        public int irtn;
        public double repairFlag;

        /// <summary>Status values of the binary log.</summary>
        private enum RHERepairStatus : uint
        {
            PASS = 0x00,
            COMMAND_FAIL = 0x01,
            COMMAND_BUSY = 0x02,
            RHE_LIMIT_FAIL = 0x09,
            RDM_READ_FAIL = 0x0c,
            NOT_SUPPORT = 0x8000,
        }

        public CheckDefectMapWithRHERepair()
        {
        }

        public CheckDefectMapWithRHERepair(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            // The step number in two hex digits, "24", starts the error-code option.
            m_StepResult.StepNumber = 0x24;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        public override double GetProgress()
        {
            lock (this)
            {
                return m_Progress;
            }
        }

        public override int RunThread()
        {
            return ExcuteCheckDefectMapWithRHERepair();
        }

        /// <summary>
        /// TestOption1 selects the list (0 G-List, 1 G/D-List, 2 P-List), TestOption3 prints the
        /// list, TestOption4 is the spec of unrepaired read hard errors (0: not judged) and
        /// TestOption5 turns the repair on (1).
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // ExcuteCheckDefectMapWithRHERepair reads the spec at index 0 and the repair flag at
            // index 1, so the order of these adds matters.
            m_SpecList = new ArrayList();
            m_SpecList.Add(TestCondition.TestOption4);
            m_SpecList.Add(TestCondition.TestOption5);
            m_EnaPrintList = (byte)TestCondition.TestOption3;
            // Any value other than 1 or 2 reads the G-List.
            switch ((int)TestCondition.TestOption1)
            {
                case 1:
                    m_GorPList = PT_BOTH;
                    break;
                case 2:
                    m_GorPList = PT_PLIST;
                    break;
                default:
                    m_GorPList = PT_GLIST;
                    break;
            }
        }

        public int ExcuteCheckDefectMapWithRHERepair()
        {
            m_Progress = 0;
            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrorStepCode = RHE_REPAIR_LOG_CODE;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            uiResultStatus = (uint)RHERepairStatus.PASS;

            // A spec of 0 turns the count judgement off.
            double dlSpec = Convert.ToDouble(m_SpecList[0]);
            repairFlag = Convert.ToDouble(m_SpecList[1]);

            irtn = GetDefectMap(m_GorPList);
            m_Progress = 0.5;
            // A map-read return of 5 is reported as not supported; any other non-zero return is a
            // read failure.
            if (irtn == 0)
            {
                // Only exactly 1 turns the repair on. Without it, CountUnrepairedRHE still counts
                // every RHE entry whose repair status is not Repaired.
                if (repairFlag == 1)
                {
                    int iRepair = RHERepair(ref m_GList);
                    // BUSY is tested before the general non-zero check, so a busy drive is
                    // reported as busy and not as a command failure.
                    if (iRepair == (int)CheckHeadStatus.BUSY)
                    {
                        uiResultStatus = (uint)RHERepairStatus.COMMAND_BUSY;
                    }
                    else if (iRepair != 0)
                    {
                        uiResultStatus = (uint)RHERepairStatus.COMMAND_FAIL;
                    }
                    // The repair's return replaces the map read's return, so a failed repair also
                    // leads to the soft-reset check below and is the value logged and returned.
                    irtn = iRepair;
                }
                // The limit is judged only while the status is still PASS, so a command failure is
                // never replaced by a limit failure. The limit is reached at equality: with a spec
                // of 3, three unrepaired entries fail and two pass.
                if (uiResultStatus == (uint)RHERepairStatus.PASS && dlSpec != 0 && CountUnrepairedRHE() >= dlSpec)
                {
                    uiResultStatus = (uint)RHERepairStatus.RHE_LIMIT_FAIL;
                }
            }
            else if (irtn == 5)
            {
                uiResultStatus = (uint)RHERepairStatus.NOT_SUPPORT;
            }
            else
            {
                uiResultStatus = (uint)RHERepairStatus.RDM_READ_FAIL;
            }

            switch (uiResultStatus)
            {
                case (uint)RHERepairStatus.PASS:
                    rslt = (int)ErrorCodeOfFail.NoError;
                    m_StepResult.TestStopFlag = (byte)TestStopFlags.Continue;
                    // A pass replaces the whole option with "0000" and drops the step-number
                    // prefix; failures append two hex digits to it.
                    m_StepResult.ErrCodeOption = ((ushort)0x0000).ToString("X4");
                    break;
                case (uint)RHERepairStatus.NOT_SUPPORT:
                    rslt = (int)ErrorCodeOfFail.NA;
                    m_StepResult.TestStopFlag = (byte)TestStopFlags.DontTest;
                    m_StepResult.ErrCodeOption += ((byte)0xF0).ToString("X2");
                    break;
                case (uint)RHERepairStatus.RHE_LIMIT_FAIL:
                    rslt = (int)ErrorCodeOfFail.Fail;
                    m_StepResult.TestStopFlag = (byte)TestStopFlags.DontTest;
                    m_StepResult.ErrCode = 0x74;
                    m_StepResult.ErrCodeOption += ((byte)0x74).ToString("X2");
                    break;
                default:
                    // RHERepair has already appended the failing command's code to the option
                    // when the repair itself failed.
                    rslt = (int)ErrorCodeOfFail.Fail;
                    m_StepResult.TestStopFlag = (byte)TestStopFlags.DontTest;
                    m_StepResult.ErrCode = 3;
                    if (uiResultStatus == (uint)RHERepairStatus.RDM_READ_FAIL)
                    {
                        m_StepResult.ErrCodeOption += ((byte)0x20).ToString("X2");
                    }
                    break;
            }
            if (rslt == (int)ErrorCodeOfFail.Fail)
            {
                // Set only on a failure; the byte is written to the binary log.
                m_StepResult.OptionRunFlag = 0xFF;
            }

            m_strErrMsg.Append(GetRHERepairLog(repairFlag, rslt, irtn));
            // This runs only after a non-zero map-read or repair return, and the reset command is
            // issued only when the drive's status reads non-zero.
            if (irtn != 0)
            {
                NorteVex.ATACommands.SoftReset reset = new NorteVex.ATACommands.SoftReset(m_diTest);
                if (reset.GetStatus(ref m_ptAtaIO) != 0)
                {
                    reset.IssueCommand(m_ptAtaIO);
                }
            }
            m_Progress = 1;
            m_StepResult.TestEndTime = DateTime.Now;
            // Runs after the end time and result are set, since both are written to the log.
            SaveBinaryLog();
            m_iRsltCode = rslt;
            return irtn;
        }

        /// <summary>Read hard errors of the G-List that are not marked as repaired.</summary>
        private int CountUnrepairedRHE()
        {
            int iCount = 0;
            // Only the exact CAN + RHE flag counts. An empty list gives 0, which never reaches a
            // positive spec.
            foreach (CHSRecord chs in m_GList)
            {
                if (chs.btFlg == FLAG_CAN_RHE && chs.btRepairStatus != (byte)RDMRepairFlag.Repaired)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>
        /// The read hard errors found with their repair result, and the cause of a failure.
        /// </summary>
        public string GetRHERepairLog(double repairflag, int rslt, int rtn)
        {
            StringBuilder sb = new StringBuilder();
            int iRHE = 0;
            // The count line is inserted at the front after the loop, because the number of
            // entries is known only then.
            foreach (CHSRecord chs in m_GList)
            {
                if (chs.btFlg != FLAG_CAN_RHE)
                {
                    continue;
                }
                iRHE++;
                // The LBA is padded to twelve hex digits, so 0x1A2B prints as 000000001A2B.
                sb.Append("      RHE  LBA:" + chs.ulLBA.ToString("X12") + "h  Cyl:" + chs.ulCyl
                    + "  Head:" + chs.btHd + "  Sector:" + chs.uiSct);
                if (repairflag == 1)
                {
                    sb.Append(chs.btRepairStatus == (byte)RDMRepairFlag.Repaired ? "  Repaired" : "  Not Repaired");
                }
                sb.Append("\r\n");
            }
            sb.Insert(0, "      Number of RHE : " + iRHE + "\r\n");

            // A pass adds no cause line.
            switch (uiResultStatus)
            {
                case (uint)RHERepairStatus.COMMAND_FAIL:
                case (uint)RHERepairStatus.RDM_READ_FAIL:
                    sb.Append("      Command Fail.\r\n");
                    sb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)RHERepairStatus.COMMAND_BUSY:
                    sb.Append("      Command Busy Time Out.\r\n");
                    sb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)RHERepairStatus.RHE_LIMIT_FAIL:
                    sb.Append("      RHE Count Spec Over.\r\n");
                    break;
                case (uint)RHERepairStatus.NOT_SUPPORT:
                    // Not supported clears everything built so far, the count line included.
                    sb.Length = 0;
                    sb.Append("      Not Supported with this drive.\r\n");
                    break;
            }
            return sb.ToString();
        }

        #region Binary log
        public override void SaveBinaryLog()
        {
            BinaryLogFile blog = new BinaryLogFile();
            Stream fs = blog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            // Sizes are measured from this record's start, not from the start of the file.
            long lStart = fs.Position;
            // The header is written with sizes of 0 and rewritten at the end, once the record's
            // total and header sizes are known.
            blog.SaveLogHeader(0, RHE_REPAIR_LOG_CODE, RHE_REPAIR_LOG_REV, 0, fs);
            blog.WriteByte(m_Status, fs);
            blog.WriteByte(m_StepResult.TestStopFlag, fs);
            blog.WriteDateTime(m_StepResult.TestStartTime, fs);
            blog.WriteDateTime(m_StepResult.TestEndTime, fs);
            blog.WriteByte((byte)rslt, fs);
            blog.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);
            blog.WriteByte((byte)m_StepResult.OptionRunFlag, fs);
            blog.WriteUInt32(uiResultStatus, fs);
            // The option is parsed as hex into 16 bits, so it must stay within four hex digits.
            // For example, step "24" followed by fail code "74" gives "2474", stored as 0x2474.
            blog.WriteUInt16(Convert.ToUInt16(m_StepResult.ErrCodeOption, 16), fs);
            blog.WriteUInt32((uint)irtn, fs);
            blog.WriteDoubleToUInt64(repairFlag, 0, fs);
            blog.WriteStrToChars(m_StepNameDisplay, ATABinLogInfo.STEP_NAME_LEN, fs);
            // The header size covers the fixed fields only, ending with the step name; the entry
            // and command lists follow it.
            long lHead = fs.Position - lStart;

            // Each entry is written field by field, and DecodeBinFile reads the same fields in the
            // same order, so both must change together.
            blog.WriteUInt32((uint)m_GList.Count, fs);
            foreach (CHSRecord rd in m_GList)
            {
                blog.WriteByte(rd.btFlg, fs);
                blog.WriteByte(rd.btRepairStatus, fs);
                blog.WriteUInt64(rd.ulLBA, fs);
                blog.WriteUInt64(rd.ulCyl, fs);
                blog.WriteByte(rd.btHd, fs);
                blog.WriteUInt32(rd.uiSct, fs);
            }
            blog.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            foreach (byte[,] reg in m_alCommandLIst)
            {
                blog.WriteByteOfTwoDimensions(reg, fs);
            }
            blog.SaveLogHeaderUpDate((uint)(fs.Position - lStart), RHE_REPAIR_LOG_CODE, RHE_REPAIR_LOG_REV, (uint)lHead, fs);
            fs.Close();
        }

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            // Returns 1 before reading anything when fewer than uiSizeAll bytes remain.
            if (fs.Length - fs.Position < uiSizeAll)
            {
                return 1;
            }
            BinaryLogFile blog = new BinaryLogFile();
            m_Status = blog.ReadByte(fs);
            m_StepResult.TestStopFlag = blog.ReadByte(fs);
            m_StepResult.TestStartTime = blog.ReadDateTime(fs);
            m_StepResult.TestEndTime = blog.ReadDateTime(fs);
            rslt = blog.ReadByte(fs);
            m_iRsltCode = rslt;
            m_StepResult.ErrCodeL10_main = blog.ReadUInt16(fs);
            m_StepResult.OptionRunFlag = blog.ReadByte(fs);
            uiResultStatus = blog.ReadUInt32(fs);
            m_StepResult.ErrCodeOption = blog.ReadUInt16(fs).ToString("X4");
            irtn = (int)blog.ReadUInt32(fs);
            repairFlag = blog.ReadUint64ToDouble(0, fs);
            m_StepNameDisplay = blog.ReadCharsToStr(ATABinLogInfo.STEP_NAME_LEN, fs);

            uint uiCount = blog.ReadUInt32(fs);
            // The entry list is rebuilt from the file, while decoded commands are appended to
            // whatever m_alCommandLIst already holds.
            m_GList = new ArrayList();
            for (uint i = 0; i < uiCount; i++)
            {
                CHSRecord rd = new CHSRecord();
                rd.btFlg = blog.ReadByte(fs);
                rd.btRepairStatus = blog.ReadByte(fs);
                rd.ulLBA = blog.ReadUInt64(fs);
                rd.ulCyl = blog.ReadUInt64(fs);
                rd.btHd = blog.ReadByte(fs);
                rd.uiSct = blog.ReadUInt32(fs);
                m_GList.Add(rd);
            }
            uint uiCommands = blog.ReadUInt32(fs);
            for (uint i = 0; i < uiCommands; i++)
            {
                m_alCommandLIst.Add(blog.ReadByteOfTwoDimensions(fs));
            }
            return 0;
        }
        #endregion
    }
}
