/*
 * Runs the servo check step on one drive and records its result. After DeviceInit,
 * GetServoMeasurement picks the Brilanix or Qualenix measurement by product type and judges the
 * limits, JudgeDiskShift adds the Qualenix factory comparison, and SetStepErrorCode turns the
 * resulting code into step fields and a result code. The measurement arrays (plain, filtered,
 * shift and .tab) are shared fields read by the log-text methods, SaveBinaryLog and
 * GetServoStructForTAB, so ExcuteSERVOCHECK fills them before it saves the log and builds the .tab
 * rows. DecodeBinFile refills the same fields from a saved record, reading in exactly the order
 * SaveBinaryLog writes.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.ATAQualenixTestSequence;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Servo check step (0xF050). Measures RRO, NRRO, stability and disk shift of every physical
    /// head with the vendor servo measurement (BrilanixServoCalc at cylinder 2000 of each head,
    /// QualenixServoCalc at the outer and inner cylinder of each head), judges the values against
    /// the limits of the step, and for Qualenix drives compares the disk shift with the factory
    /// values kept on the drive. A limit of 0 is not judged.
    /// </summary>
    public class ServoCheck : ATATests
    {
        /// <summary>Result of the measurement and of the step (m_Status).</summary>
        protected enum ERR_CODE
        {
            ERR_NONE = 0,
            ERR_SEEK = 1,               // a head could not be measured (seek, head switch, data)
            ERR_LIMIT_OVER = 2,         // a value is above its limit
            ERR_DISK_SHIFT = 3,         // disk shift moved from the factory value
            ERR_NOT_SUPPORT = 0x80,     // the product has no servo measurement
        }

        /// <summary>Origin code and revision of the binary log record.</summary>
        private const uint SERVO_LOG_CODE = 0xF050;
        /// <summary>
        /// Written with SERVO_LOG_CODE into the record header at the start and again when the
        /// header is updated.
        /// </summary>
        private const uint SERVO_LOG_REV = 1;
        /// <summary>
        /// Size of the buffer handed to GetHealthRecord; the decoded length comes from the record
        /// instead, so it need not be 512 there.
        /// </summary>
        private const int HEALTH_RECORD_SIZE = 512;

        /// <summary>
        /// Set only when SetParameters receives exactly four '@' fields; they are also written to
        /// and restored from the binary log.
        /// </summary>
        public int m_LimitRro;
        public int m_LimitNRro;
        public int m_LimitStb;
        public int m_LimitDiskShift;

        /// <summary>Results of the measurement, one per measured head and position.</summary>
        public ServoCalcDat[] m_stServoCalc = new ServoCalcDat[0];
        /// <summary>Brilanix: the same heads measured again with the peak filter on.</summary>
        public ServoCalcDat[] m_stServoCalcFilter = new ServoCalcDat[0];
        /// <summary>One result per physical head for the .tab file (GetServoStructForTAB).</summary>
        public ServoCalcDat[] m_stServoCalcTAB = new ServoCalcDat[0];
        /// <summary>Brilanix: the drive's hardware error history.</summary>
        public byte[] HealthRecordRawData = new byte[0];

        /// <summary>Qualenix disk shift: factory value, current value and judgement per head.</summary>
        public double[] m_dlMFGShift = new double[0];
        /// <summary>
        /// Parallel to m_dlMFGShift and m_btJudgeShift: SaveBinaryLog walks all three with the
        /// length of m_dlMFGShift, so they must be at least that long.
        /// </summary>
        public double[] m_dlCurShift = new double[0];
        public byte[] m_btJudgeShift = new byte[0];
        /// <summary>Status byte per head for the .tab file.</summary>
        public byte[] m_btMeasureResult = new byte[0];

        /// <summary>0 no error, 4 no head count, 5 drive busy, else the ERR_CODE of the measurement.</summary>
        public uint uiServoStatus;
        /// <summary>
        /// Result code of the step (1 completed, 2 skipped, 3 failed), copied into m_iRsltCode and
        /// written as one byte to the binary log.
        /// </summary>
        public int rslt;

        /// <summary>
        /// Defaults of 1 hold until SetParameters overwrites them from TestOption1 and TestOption2.
        /// </summary>
        protected byte m_bPeakFilter = 1;
        protected byte m_bHeadPosition = 1;

        public ServoCheck()
        {
            // Empties every result array, so a new object logs zero heads rather than touching
            // null arrays.
            InitParam();
        }

        /// <summary>For decoding a binary log.</summary>
        public ServoCheck(HDDInfoStruct Hddinfo)
        {
            // InitParam runs before m_Hddinfo is set, so the product type used by DecodeBinFile
            // and the .tab code comes from Hddinfo or from the decoded record.
            InitParam();
            m_Hddinfo = Hddinfo;
        }

        public ServoCheck(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            // The port and IO fields are set before InitParam; the result arrays and statuses are
            // reset after them.
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            InitParam();
        }

        public override void InitParam()
        {
            base.InitParam();
            m_stServoCalc = new ServoCalcDat[0];
            m_stServoCalcFilter = new ServoCalcDat[0];
            m_stServoCalcTAB = new ServoCalcDat[0];
            HealthRecordRawData = new byte[0];
            m_dlMFGShift = new double[0];
            m_dlCurShift = new double[0];
            m_btJudgeShift = new byte[0];
            m_btMeasureResult = new byte[0];
            uiServoStatus = 0;
            rslt = 0;
        }

        public override double GetProgress()
        {
            // Reads m_Progress under a lock on the instance while ExcuteSERVOCHECK advances it on
            // the test thread.
            lock (this)
            {
                return m_Progress;
            }
        }

        public override int RunThread()
        {
            // Returns the measurement code (an ERR_CODE value), not the 1/2/3 result code, which
            // goes to m_iRsltCode.
            return ExcuteSERVOCHECK();
        }

        /// <summary>
        /// TestOption1 switches the Brilanix peak filter, TestOption2 selects the read or write
        /// head position (the Qualenix trace mode). TestOption4string holds the model's servo
        /// criteria from the product table (Form1.InitTestCondition), the RRO, NRRO, stability and
        /// disk shift limits joined by '@' as the Head Amp criteria join theirs, e.g. "30@20@10@50".
        /// Without them the limits stay 0 and nothing is judged.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Casting to byte keeps only the low 8 bits of each option value.
            m_bPeakFilter = (byte)TestCondition.TestOption1;
            m_bHeadPosition = (byte)TestCondition.TestOption2;

            string strTmp = TestCondition.TestOption4string;
            if (!string.IsNullOrEmpty(strTmp))
            {
                string[] strWork = strTmp.Split('@');
                // Any other count, such as three fields or five, leaves the previous limits
                // untouched.
                if (strWork.GetLength(0) == 4)
                {
                    m_LimitRro = (int)Convert.ToDouble(strWork[0]);
                    m_LimitNRro = (int)Convert.ToDouble(strWork[1]);
                    m_LimitStb = (int)Convert.ToDouble(strWork[2]);
                    m_LimitDiskShift = (int)Convert.ToDouble(strWork[3]);
                }
            }
        }

        /// <summary>
        /// Runs the step: device init, measurement, judgement, log text, binary log.
        /// </summary>
        public virtual int ExcuteSERVOCHECK()
        {
            int iRet = (int)ERR_CODE.ERR_NONE;

            m_Progress = 0;
            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrorStepCode = SERVO_LOG_CODE;
            // ErrCodeL10_main is cleared here because SetStepErrorCode leaves it unchanged for
            // ERR_NONE and ERR_NOT_SUPPORT, and it adds the code to the list only when it is
            // nonzero.
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();

            if (DeviceInit() != HDD_PORT_TIMEOUT)
            {
                // With no head count the measurement is skipped; iRet stays ERR_NONE while
                // uiServoStatus records 4.
                if (m_Hddinfo.ziData.uiNumPhyHd == 0)
                {
                    m_strErrMsg.Append("      Failed to obtain the numbers of head." + "\r\n");
                    uiServoStatus = 4;
                }
                else
                {
                    iRet = GetServoMeasurement();
                    if (iRet == (int)ERR_CODE.ERR_NONE)
                    {
                        // The disk-shift judgement runs only after a measurement within limits,
                        // and its result replaces iRet only when it set uiServoStatus.
                        JudgeDiskShift();
                        if (uiServoStatus != 0)
                        {
                            iRet = (int)uiServoStatus;
                        }
                    }
                    m_strErrMsg.Append(GetServoLog(iRet));
                }
                // SetStepErrorCode runs in both branches of the head-count check, so the step
                // fields are set even when no head was measured.
                rslt = SetStepErrorCode(iRet);

                // Any drive status other than a completed command after the sequence triggers a
                // soft reset before logging.
                if (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != HDD_LLCMD_COMPLETE)
                {
                    IssueSoftReset();
                }
            }
            else
            {
                // Busy branch: no measurement runs and iRet stays ERR_NONE, so m_Status is logged
                // as 0 while rslt 2 and code 0x0380 mark the skip.
                uiServoStatus = 5;
                rslt = 2;
                m_StepResult.ErrCodeL10_main = 0x0380;
                m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
            }

            // m_Status must be set before SaveBinaryLog writes it as the first data byte.
            m_Status = (byte)iRet;
            m_StepResult.TestEndTime = DateTime.Now;
            m_Progress = 0.9;
            // The log is saved before GetServoStructForTAB builds the .tab rows; neither depends
            // on the other, but both read the arrays filled above.
            SaveBinaryLog();
            GetServoStructForTAB();
            m_iRsltCode = rslt;
            m_Progress = 1;
            return iRet;
        }

        /// <summary>
        /// Measures every physical head and judges the values against the limits. Returns
        /// ERR_NONE, ERR_SEEK when a head could not be measured, ERR_LIMIT_OVER, or
        /// ERR_NOT_SUPPORT for a product without a servo measurement.
        /// </summary>
        public int GetServoMeasurement()
        {
            int iRet = (int)ERR_CODE.ERR_NONE;
            // The number of physical heads sizes the result arrays: one entry per head for
            // Brilanix, two (outer and inner) for Qualenix.
            int iHeads = (int)m_Hddinfo.ziData.uiNumPhyHd;

            if (m_Hddinfo.ProductType == PRODUCT_TORBETIX)
            {
                BrilanixServoCalc cServo = new BrilanixServoCalc(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                cServo.SecurityLevel = SecurityLevel;
                // Both arrays are filled with new objects before the call, so the per-head loop
                // below can read uitStatus without a null check.
                m_stServoCalc = NewServoCalcDat(iHeads);
                m_stServoCalcFilter = NewServoCalcDat(iHeads);
                if (cServo.SetMesurmentParameter(m_bPeakFilter, m_bHeadPosition) != 0)
                {
                    // A failed parameter setup returns at once, with no health record read and no
                    // limit check.
                    return (int)ERR_CODE.ERR_SEEK;
                }
                cServo.GetBrilanixServoStruct(ref m_stServoCalc, ref m_stServoCalcFilter, ref m_Progress, m_Hddinfo);
                HealthRecordRawData = new byte[HEALTH_RECORD_SIZE];
                cServo.GetHealthRecord(ref HealthRecordRawData);
                usRdRsvAreaStatus = cServo.usRdRsvAreaStatus;
                // A head counts as measured when its plain or its filtered result passed.
                for (int i = 0; i < iHeads; i++)
                {
                    // ERR_SEEK is set only when both results of a head failed; for example, a head
                    // whose plain status is nonzero but whose filtered status is 0 still counts as
                    // measured.
                    if (m_stServoCalc[i].uitStatus != 0 && m_stServoCalcFilter[i].uitStatus != 0)
                    {
                        iRet = (int)ERR_CODE.ERR_SEEK;
                    }
                }
            }
            else if (m_Hddinfo.ProductType == PRODUCT_ODAWARA)
            {
                QualenixServoCalc cServo = new QualenixServoCalc(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                // For 3 heads this allocates 6 entries, and GetServoStructForTAB later takes every
                // second one.
                m_stServoCalc = NewServoCalcDat(iHeads * 2);
                cServo.SetParameter((int)m_bHeadPosition);
                if (cServo.GetQualenixServoStruct(ref m_stServoCalc, ref m_Progress) != 0)
                {
                    iRet = (int)ERR_CODE.ERR_SEEK;
                }
            }
            else
            {
                // Returns before the limit check, so a product without a servo measurement is
                // never judged and ends as a skip (result 2).
                return (int)ERR_CODE.ERR_NOT_SUPPORT;
            }

            // Limits are judged only when every head was measured; a seek error keeps ERR_SEEK
            // even if values are also out of range.
            if (iRet == (int)ERR_CODE.ERR_NONE && !CheckServoLimit())
            {
                iRet = (int)ERR_CODE.ERR_LIMIT_OVER;
            }
            return iRet;
        }

        /// <summary>
        /// Qualenix drives keep the disk shift measured in the factory (media STW); the current
        /// value is measured and each head whose shift moved by more than the criteria is judged
        /// NG, which sets uiServoStatus to ERR_DISK_SHIFT. Other products keep uiServoStatus.
        /// </summary>
        public void JudgeDiskShift()
        {
            if (m_Hddinfo.ProductType != PRODUCT_ODAWARA)
            {
                return;
            }
            QualenixServoCheckOfMedaiSTW cSTW = new QualenixServoCheckOfMedaiSTW(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            string strMediaCode = "";
            string strDiskCode = "";
            // The comparison runs only when the media code is read (0) and JudgePushPinORMediaSTW
            // returns 1; otherwise nothing is measured and uiServoStatus is unchanged.
            if (cSTW.GetMediaCode(ref strMediaCode, ref strDiskCode) == 0
                && cSTW.JudgePushPinORMediaSTW(ref strMediaCode, ref strDiskCode) == 1)
            {
                // A local copy of the progress is passed, so this extra measurement does not move
                // m_Progress.
                double dlProgress = m_Progress;
                if (cSTW.GetServoCalc(ref dlProgress) == 0)
                {
                    m_dlMFGShift = cSTW.MFGResult;
                    m_dlCurShift = cSTW.CurResult;
                    m_btJudgeShift = cSTW.JudgeResult;
                    if (cSTW.JudgeDiskShift(ref m_dlMFGShift, ref m_dlCurShift, ref m_btJudgeShift) != 0)
                    {
                        uiServoStatus = (uint)ERR_CODE.ERR_DISK_SHIFT;
                    }
                }
                // The helper's message is appended whether or not GetServoCalc succeeded.
                m_strErrMsg.Append(cSTW.m_strMsg);
            }
        }

        /// <summary>
        /// True when every measured value is within its limit; a limit of 0 is not judged.
        /// </summary>
        protected bool CheckServoLimit()
        {
            bool blOK = true;
            // The loop does not stop at the first failing entry, but its result is the same: one
            // value over any limit makes the whole check false.
            foreach (ServoCalcDat dat in GetJudgedResults())
            {
                if (IsOverLimit(dat.m_doRro, m_LimitRro) || IsOverLimit(dat.m_doNRro, m_LimitNRro)
                    || IsOverLimit(dat.m_doStb, m_LimitStb) || IsOverLimit(dat.m_doDiskShift, m_LimitDiskShift))
                {
                    blOK = false;
                }
            }
            return blOK;
        }

        private static bool IsOverLimit(double dlValue, int iLimit)
        {
            // The comparison is strict: with a limit of 30, a value of 30.000 passes and 30.001
            // fails; a limit of 0 never fails.
            return iLimit != 0 && dlValue > iLimit;
        }

        /// <summary>
        /// The results the judgement uses: for Brilanix the filtered result of a head whose plain
        /// measurement failed, else the plain result.
        /// </summary>
        private ServoCalcDat[] GetJudgedResults()
        {
            // Array.Clone copies only the references, so swapping entries below leaves
            // m_stServoCalc unchanged while the entries themselves stay shared.
            ServoCalcDat[] stResult = (ServoCalcDat[])m_stServoCalc.Clone();
            // When m_stServoCalcFilter is empty, as for Qualenix after InitParam, the loop does
            // not run and the plain results come back unchanged.
            for (int i = 0; i < stResult.Length && i < m_stServoCalcFilter.Length; i++)
            {
                // The filtered result is used only when it succeeded; if both failed, the failed
                // plain result is kept.
                if (stResult[i].uitStatus != 0 && m_stServoCalcFilter[i].uitStatus == 0)
                {
                    stResult[i] = m_stServoCalcFilter[i];
                }
            }
            return stResult;
        }

        private static ServoCalcDat[] NewServoCalcDat(int iCount)
        {
            // Each element gets a new object so callers can set and read its fields at once; a
            // count of 0 gives an empty array.
            ServoCalcDat[] stResult = new ServoCalcDat[iCount];
            for (int i = 0; i < iCount; i++)
            {
                stResult[i] = new ServoCalcDat();
            }
            return stResult;
        }

        /// <summary>
        /// Sets the step result from the measurement result and returns the result code
        /// (1 completed, 2 skipped, 3 failed).
        /// </summary>
        public int SetStepErrorCode(int iRet)
        {
            int iRslt;
            switch (iRet)
            {
                case (int)ERR_CODE.ERR_NONE:
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCode = 0;
                    iRslt = 1;
                    break;
                case (int)ERR_CODE.ERR_NOT_SUPPORT:
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCode = 0;
                    iRslt = 2;
                    break;
                case (int)ERR_CODE.ERR_SEEK:
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 0x0501;
                    iRslt = 3;
                    break;
                default:
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 0x74;
                    m_StepResult.OptionRunFlag = 0xFF;
                    // A disk-shift failure gets 0x0503 and any other value in this branch, such as
                    // a limit failure, gets 0x0502.
                    m_StepResult.ErrCodeL10_main = (ushort)(iRet == (int)ERR_CODE.ERR_DISK_SHIFT ? 0x0503 : 0x0502);
                    iRslt = 3;
                    break;
            }
            if (m_StepResult.ErrCodeL10_main != 0)
            {
                m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
            }
            return iRslt;
        }

        #region Log text
        /// <summary>The step's text log for a measurement result (m_Status).</summary>
        public string GetServoLog(int iRet)
        {
            StringBuilder sb = new StringBuilder();
            switch (iRet)
            {
                // The unsupported case returns without any per-head lines because no results were
                // measured.
                case (int)ERR_CODE.ERR_NOT_SUPPORT:
                    sb.Append("      Not Supported with this drive.\r\n");
                    return sb.ToString();
                case (int)ERR_CODE.ERR_SEEK:
                    sb.Append("      Servo measurement failed.\r\n");
                    break;
                case (int)ERR_CODE.ERR_LIMIT_OVER:
                    sb.Append("      Servo value is over the limit.\r\n");
                    break;
                case (int)ERR_CODE.ERR_DISK_SHIFT:
                    sb.Append("      Disk shift is over the criteria.\r\n");
                    break;
            }
            // The per-head block shows the judged values, so a Brilanix head whose filtered pass
            // was used prints the filtered numbers.
            ServoCalcDat[] stResult = GetJudgedResults();
            for (int i = 0; i < stResult.Length; i++)
            {
                sb.Append("      -- ServoCheck --      \r\n");
                sb.Append("      Head       : " + stResult[i].m_bHead + "\r\n");
                sb.Append("      Cylinder   : " + stResult[i].m_uiCylinder + "\r\n");
                if (stResult[i].uitStatus != 0)
                {
                    sb.Append("      Status     : " + stResult[i].uitStatus.ToString("X4") + "h  Measurement failed.\r\n");
                }
                else
                {
                    sb.Append("      RRO        : " + stResult[i].m_doRro.ToString("0.000") + "\r\n");
                    sb.Append("      N-RRO      : " + stResult[i].m_doNRro.ToString("0.000") + "\r\n");
                    sb.Append("      Stability  : " + stResult[i].m_doStb.ToString("0.000") + "\r\n");
                    sb.Append("      Disk Shift : " + stResult[i].m_doDiskShift.ToString("0.000") + "\r\n");
                }
                sb.Append("\r\n");
            }
            // The factory comparison is printed only when JudgeDiskShift stored factory values,
            // which happens only on the Qualenix STW path.
            if (m_dlMFGShift.Length > 0)
            {
                for (int i = 0; i < m_dlMFGShift.Length && i < m_dlCurShift.Length; i++)
                {
                    sb.Append("      Head      : " + i + "\r\n");
                    sb.Append("      MFG Value : " + m_dlMFGShift[i].ToString("0.000") + "\r\n");
                    sb.Append("      Cur Value : " + m_dlCurShift[i].ToString("0.000")
                        + ((i < m_btJudgeShift.Length && m_btJudgeShift[i] != 0) ? "  NG" : "") + "\r\n");
                    sb.Append("\r\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The measured values of m_stServoCalc against the four limits, one line per result,
        /// "NG" marking a value above its limit.
        /// </summary>
        public string ServoCalcLogOut()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("      Limit      : RRO " + m_LimitRro + "  N-RRO " + m_LimitNRro
                + "  Stability " + m_LimitStb + "  Disk Shift " + m_LimitDiskShift + "\r\n");
            for (int i = 0; i < m_stServoCalc.Length; i++)
            {
                ServoCalcDat dat = m_stServoCalc[i];
                // Null entries are skipped here, unlike in the table and binary-log writers, which
                // dereference every entry.
                if (dat == null)
                {
                    continue;
                }
                sb.Append("      Head " + dat.m_bHead + "  Cylinder " + dat.m_uiCylinder + "\r\n");
                if (dat.uitStatus != 0)
                {
                    sb.Append("        Status " + dat.uitStatus.ToString("X4") + "h  Measurement failed.\r\n");
                    continue;
                }
                sb.Append(LimitLine("RRO", dat.m_doRro, m_LimitRro));
                sb.Append(LimitLine("N-RRO", dat.m_doNRro, m_LimitNRro));
                sb.Append(LimitLine("Stability", dat.m_doStb, m_LimitStb));
                sb.Append(LimitLine("Disk Shift", dat.m_doDiskShift, m_LimitDiskShift));
                sb.Append("        Max " + dat.m_Max + "  Min " + dat.m_Min + "  Ave " + dat.m_Ave.ToString("0.000") + " " + dat.m_strUnit + "\r\n");
                // Only the first five peak rows are printed, and none when m_FftMagnPeak is null.
                for (int j = 0; j < 5 && dat.m_FftMagnPeak != null; j++)
                {
                    sb.Append("        Peak " + (j + 1) + " : " + dat.m_FftMagnPeak[j, 0].ToString("0.0") + " Hz  "
                        + dat.m_FftMagnPeak[j, 1].ToString("0.000") + "\r\n");
                }
            }
            return sb.ToString();
        }

        private static string LimitLine(string strName, double dlValue, int iLimit)
        {
            // The name is padded to 10 characters so the colons line up; "Disk Shift" is exactly
            // 10.
            return "        " + strName.PadRight(10) + " : " + dlValue.ToString("0.000")
                + (IsOverLimit(dlValue, iLimit) ? "  NG" : "") + "\r\n";
        }

        /// <summary>All results (plain and filtered) as a table, one row per head and position.</summary>
        public string GetServoCalcLog_TableLayOut()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("      Head Cyl     Filter   RRO       N-RRO     Stability DiskShift Status\r\n");
            // Plain rows come first, then filtered rows; for Qualenix the filtered array is empty
            // and only "Off" rows appear.
            AppendTable(sb, m_stServoCalc, "Off");
            AppendTable(sb, m_stServoCalcFilter, "On");
            return sb.ToString();
        }

        private static void AppendTable(StringBuilder sb, ServoCalcDat[] stResult, string strFilter)
        {
            foreach (ServoCalcDat dat in stResult)
            {
                // The pad widths (5, 8, 9, 10) match the column header written by
                // GetServoCalcLog_TableLayOut.
                sb.Append("      " + dat.m_bHead.ToString().PadRight(5) + dat.m_uiCylinder.ToString().PadRight(8)
                    + strFilter.PadRight(9) + dat.m_doRro.ToString("0.000").PadRight(10)
                    + dat.m_doNRro.ToString("0.000").PadRight(10) + dat.m_doStb.ToString("0.000").PadRight(10)
                    + dat.m_doDiskShift.ToString("0.000").PadRight(10) + dat.uitStatus.ToString("X4") + "\r\n");
            }
        }
        #endregion

        #region .tab
        /// <summary>
        /// One result per physical head for the .tab file (the outer cylinder of a Qualenix head,
        /// the judged result of a Brilanix head) and its status byte.
        /// </summary>
        public void GetServoStructForTAB()
        {
            ServoCalcDat[] stResult = GetJudgedResults();
            // Qualenix keeps two results per head, so for 4 heads the 8 results give .tab rows
            // from indices 0, 2, 4 and 6.
            int iStep = (m_Hddinfo.ProductType == PRODUCT_ODAWARA) ? 2 : 1;
            int iHeads = stResult.Length / iStep;
            m_stServoCalcTAB = new ServoCalcDat[iHeads];
            m_btMeasureResult = new byte[iHeads];
            for (int i = 0; i < iHeads; i++)
            {
                m_stServoCalcTAB[i] = stResult[i * iStep];
                // The cast keeps only the low byte of the status, so a status of 0x0105 is stored
                // as 0x05.
                m_btMeasureResult[i] = (byte)m_stServoCalcTAB[i].uitStatus;
            }
        }

        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // Passes the arrays that GetServoStructForTAB built at the end of ExcuteSERVOCHECK.
            logCSV.AddStepResult(m_stServoCalcTAB, m_btMeasureResult);
        }
        #endregion

        #region Binary log
        public override void SaveBinaryLog()
        {
            BinaryLogFile blog = new BinaryLogFile();
            Stream fs = blog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            // The start position is kept so the record size and the header size can be measured
            // from it.
            long lStart = fs.Position;

            // The header is first written with a size of 0 and rewritten at the end, once the
            // total size is known.
            blog.SaveLogHeader(0, SERVO_LOG_CODE, SERVO_LOG_REV, 0, fs);
            blog.WriteByte(m_Status, fs);
            blog.WriteByte(m_StepResult.TestStopFlag, fs);
            blog.WriteDateTime(m_StepResult.TestStartTime, fs);
            blog.WriteDateTime(m_StepResult.TestEndTime, fs);
            blog.WriteByte((byte)rslt, fs);
            blog.WriteUInt32(uiServoStatus, fs);
            blog.WriteUInt16((ushort)m_Hddinfo.ProductType, fs);
            blog.WriteUInt32((uint)m_LimitRro, fs);
            blog.WriteUInt32((uint)m_LimitNRro, fs);
            blog.WriteUInt32((uint)m_LimitStb, fs);
            blog.WriteUInt32((uint)m_LimitDiskShift, fs);
            blog.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);
            // lHead is the size of the fixed part written so far; it is passed as the header size
            // when the header is updated.
            long lHead = fs.Position - lStart;

            WriteServoCalcDat(blog, m_stServoCalc, fs);
            WriteServoCalcDat(blog, m_stServoCalcFilter, fs);
            blog.WriteUInt32((uint)HealthRecordRawData.Length, fs);
            blog.WriteBuffer(HealthRecordRawData, fs);
            blog.WriteUInt32((uint)m_dlMFGShift.Length, fs);
            for (int i = 0; i < m_dlMFGShift.Length; i++)
            {
                // Factory and current shifts use 3 as the second argument; DecodeBinFile must use
                // the same value when reading them back.
                blog.WriteDoubleToUInt64(m_dlMFGShift[i], 3, fs);
                blog.WriteDoubleToUInt64(m_dlCurShift[i], 3, fs);
                blog.WriteByte(m_btJudgeShift[i], fs);
            }
            // The register sets of every command sent during the step follow, each as a
            // two-dimensional byte array, preceded by their count.
            blog.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            foreach (byte[,] reg in m_alCommandLIst)
            {
                blog.WriteByteOfTwoDimensions(reg, fs);
            }

            // The header is rewritten with the total record size, the same origin code and
            // revision, and the fixed-part size.
            blog.SaveLogHeaderUpDate((uint)(fs.Position - lStart), SERVO_LOG_CODE, SERVO_LOG_REV, (uint)lHead, fs);
            fs.Close();
        }

        private static void WriteServoCalcDat(BinaryLogFile blog, ServoCalcDat[] stResult, Stream fs)
        {
            // Each array is written with its count first, so a reader knows how many entries to
            // create.
            blog.WriteUInt32((uint)stResult.Length, fs);
            foreach (ServoCalcDat dat in stResult)
            {
                blog.WriteByte(dat.m_bHead, fs);
                blog.WriteUInt32(dat.m_uiCylinder, fs);
                blog.WriteUInt32(dat.uitStatus, fs);
                blog.WriteByte(dat.m_PeakFileter, fs);
                blog.WriteByte(dat.m_MeasurePoint, fs);
                blog.WriteDoubleToUInt64(dat.m_doRro, 5, fs);
                blog.WriteDoubleToUInt64(dat.m_doNRro, 5, fs);
                blog.WriteDoubleToUInt64(dat.m_doStb, 5, fs);
                blog.WriteDoubleToUInt64(dat.m_doDiskShift, 5, fs);
                blog.WriteDoubleToUInt64(dat.m_doCombined, 5, fs);
                // Max and Min are written as unsigned 16 bits and read back as signed, so a value
                // of -1 is stored as 65535 and comes back as -1.
                blog.WriteUInt16((ushort)dat.m_Max, fs);
                blog.WriteUInt16((ushort)dat.m_Min, fs);
                // The average is shifted by 32768 before the unsigned write and shifted back on
                // read, so an average of -12.5 is written as 32755.5.
                blog.WriteDoubleToUInt64(dat.m_Ave + 32768, 5, fs);
                // The unit is written as a fixed 8-character field; ReadServoCalcDat trims the
                // padding back off.
                blog.WriteStrToChars(dat.m_strUnit, 8, fs);
                // Ten peak rows are written, so m_FftMagnPeak must hold at least 10 rows of 2
                // values.
                for (int j = 0; j < 10; j++)
                {
                    blog.WriteDoubleToUInt64(dat.m_FftMagnPeak[j, 0], 5, fs);
                    blog.WriteDoubleToUInt64(dat.m_FftMagnPeak[j, 1], 5, fs);
                }
            }
        }

        private static ServoCalcDat[] ReadServoCalcDat(BinaryLogFile blog, Stream fs)
        {
            // The saved count sizes the array, and NewServoCalcDat fills it with objects that the
            // fields below are read into.
            ServoCalcDat[] stResult = NewServoCalcDat((int)blog.ReadUInt32(fs));
            foreach (ServoCalcDat dat in stResult)
            {
                dat.m_bHead = blog.ReadByte(fs);
                dat.m_uiCylinder = blog.ReadUInt32(fs);
                dat.uitStatus = blog.ReadUInt32(fs);
                dat.m_PeakFileter = blog.ReadByte(fs);
                dat.m_MeasurePoint = blog.ReadByte(fs);
                dat.m_doRro = blog.ReadUint64ToDouble(5, fs);
                dat.m_doNRro = blog.ReadUint64ToDouble(5, fs);
                dat.m_doStb = blog.ReadUint64ToDouble(5, fs);
                dat.m_doDiskShift = blog.ReadUint64ToDouble(5, fs);
                dat.m_doCombined = blog.ReadUint64ToDouble(5, fs);
                dat.m_Max = (short)blog.ReadUInt16(fs);
                dat.m_Min = (short)blog.ReadUInt16(fs);
                dat.m_Ave = blog.ReadUint64ToDouble(5, fs) - 32768;
                dat.m_strUnit = blog.ReadCharsToStr(8, fs).Trim();
                for (int j = 0; j < 10; j++)
                {
                    dat.m_FftMagnPeak[j, 0] = blog.ReadUint64ToDouble(5, fs);
                    dat.m_FftMagnPeak[j, 1] = blog.ReadUint64ToDouble(5, fs);
                }
            }
            return stResult;
        }

        /// <summary>
        /// Reads the record SaveBinaryLog writes. Returns 1, reading nothing, when fewer than
        /// uiSizeAll bytes remain.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            // The length check comes first, so a short file leaves every field as it was.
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
            uiServoStatus = blog.ReadUInt32(fs);
            // Restoring the product type lets GetServoStructForTAB and the log text pick the right
            // number of results per head for the decoded data.
            m_Hddinfo.ProductType = blog.ReadUInt16(fs);
            m_LimitRro = (int)blog.ReadUInt32(fs);
            m_LimitNRro = (int)blog.ReadUInt32(fs);
            m_LimitStb = (int)blog.ReadUInt32(fs);
            m_LimitDiskShift = (int)blog.ReadUInt32(fs);
            m_StepResult.ErrCodeL10_main = blog.ReadUInt16(fs);

            m_stServoCalc = ReadServoCalcDat(blog, fs);
            m_stServoCalcFilter = ReadServoCalcDat(blog, fs);
            // The health record is read with its saved length, which is 0 for a drive that had no
            // health record.
            HealthRecordRawData = blog.ReadBytes((int)blog.ReadUInt32(fs), fs);
            int iShift = (int)blog.ReadUInt32(fs);
            m_dlMFGShift = new double[iShift];
            m_dlCurShift = new double[iShift];
            m_btJudgeShift = new byte[iShift];
            for (int i = 0; i < iShift; i++)
            {
                m_dlMFGShift[i] = blog.ReadUint64ToDouble(3, fs);
                m_dlCurShift[i] = blog.ReadUint64ToDouble(3, fs);
                m_btJudgeShift[i] = blog.ReadByte(fs);
            }
            // Decoded commands are added to m_alCommandLIst without clearing it first, so they
            // follow any entries already there.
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
