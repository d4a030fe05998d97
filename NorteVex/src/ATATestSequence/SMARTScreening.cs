/*
 * Screens a drive's SMART counters against up to seven configured limits, then records the outcome
 * in the step result, the text logs and a binary log. SetParameters fills the per-slot arrays.
 * ExcuteSequence, run through RunThread, reads the raw SMART data, copies the inherited CSV list
 * into a SMARTAttrCSVData record, compares each enabled slot with CheckCriteria, and maps the
 * final status to a result code and error code. The slot arrays are shared state: SetParameters
 * writes them, CheckCriteria fills the values, and ShowReultLog, SaveBinaryLog and DecodeBinFile
 * read or restore them. Without a prior SetParameters call every limit is 0 rather than the
 * disabled marker, so all seven slots check PowerOnHour against 0.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Uses members inherited from SMARTRDATTRI, such as alCSVData, stSRAV, wReallocatSecCnt and
    /// the ATI counters. They are read only after ReadRawDataSet and GetSMARTTorbetixLog have run
    /// in ExcuteSequence.
    /// </summary>
    public class SMARTScreening : SMARTRDATTRI
    {
        /// <summary>
        /// These values are kept in uiTestResultStatus and written as a UInt32 into the binary log.
        /// PASS is 0xffff, not 0, so a status of 0 matches no member and falls to the default
        /// branches of ExcuteSequence and ShowReultLog.
        /// </summary>
        protected enum SMARTScreeningStatus : uint
        {
            PASS = 0xffff,
            SMART_Fail = 1,
            CriteriaOver = 2,
            NOT_START = 3,
            NOT_SUPPORT = 4,
            OTHER_FAIL = 5
        }
        /// <summary>
        /// Each member's value is both its index into alCSVData and the item number stored in
        /// bCheckItem. Reordering the members would shift the CSV reads in SetCSVDataRef and the
        /// item meanings in CheckCriteria and ShowReultLog together.
        /// </summary>
        private enum CSVDataEnum
        {
            PowerOnHour = 0,
            HeadLoadHour,
            SpinUpHour,
            PowerCycle,
            StartStop,
            LoadUnload,
            LoadRetruct,
            PowerOnRetry,
            Emergency,
            TorqueAmp,
            PushOuter,
            CRCError,
            GSense,
            TempHighest,
            TempLowest,
            RRO_C_ERP,
            ReadSecCnt,
            WriteSecCnt,
            ReadCmdCnt,
            WriteCmdCnt,
            TempDisTribution,
            FFSWorkCount
        }
        /// <summary>
        /// Reset to PASS at the start of each ExcuteSequence run. It then changes at most to one
        /// failure status before it is mapped to a result code.
        /// </summary>
        uint uiTestResultStatus;
        SMARTAttrCSVData m_stSMCSV;
        /// <summary>
        /// Per-slot upper limit. The all-ones value 0xffffffffffffffff marks a slot as disabled,
        /// and every loop over the seven slots checks for it.
        /// </summary>
        ulong[] ulCriteria = new ulong[7];
        /// <summary>
        /// Counter value read for each enabled slot by CheckCriteria. It is logged next to the
        /// limit and persisted in the binary log.
        /// </summary>
        ulong[] ulSMARTValue = new ulong[7];
        /// <summary>
        /// Item number per slot, matching the CSVDataEnum order. It selects which counter
        /// CheckCriteria compares and which label ShowReultLog prints.
        /// </summary>
        byte[] bCheckItem = new byte[7];

        public SMARTScreening()
        {

        }

        /// <summary>
        /// Stores the device handles used by the SMART reads. It also seeds ErrCodeOption with the
        /// step number as two hex digits, which ExcuteSequence later extends to four on a failure.
        /// </summary>
        public SMARTScreening(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();

            m_StepResult.StepNumber = (byte)OptionStepNumber.SMARTValueScreening;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Reads m_Progress under a lock on this instance so callers polling from another thread
        /// get a single consistent read. The value is set to 1.0 when ExcuteSequence finishes.
        /// </summary>
        public override double GetProgress()
        {
            double ldProgressValue;
            lock (this)
            {
                ldProgressValue = (m_Progress);
            }
            return ldProgressValue;
        }

        /// <summary>
        /// The thread entry point only forwards the result code of ExcuteSequence: 1 for pass and 3
        /// for any failure.
        /// </summary>
        public override int RunThread()
        {
            int iRefValue1 = ExcuteSequence();

            return iRefValue1;
        }

        /// <summary>
        /// All limits are first reset to the disabled marker, so slots left out by a shorter list
        /// stay off. bCheckItem is not cleared, so disabled slots keep their old item numbers, and
        /// those still reach the binary log.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            for (int i = 0; i < 7; i++)
                ulCriteria[i] = 0xffffffffffffffff;

            string stringArray = TestCondition.TestOption8string;
            // TestOption8string holds a comma-separated list of item numbers, one per slot, and
            // slot i takes its limit from TestOption(i+1). Only as many slots as there are entries
            // are enabled, up to seven, and entries past the seventh are ignored. An empty string
            // enables no slots.
            string[] arr = stringArray.Length == 0 ? new string[0] : stringArray.Split(',');

            if (arr.Length != 0)
            {
                // Convert.ToByte throws FormatException for a non-numeric entry and
                // OverflowException outside 0 to 255. Slots parsed before the bad entry keep their
                // new limits.
                if (arr.Length >= 1)
                {
                    ulCriteria[0] = (ulong)TestCondition.TestOption1;
                    bCheckItem[0] = Convert.ToByte(arr[0]);
                }
                if (arr.Length >= 2)
                {
                    ulCriteria[1] = (ulong)TestCondition.TestOption2;
                    bCheckItem[1] = Convert.ToByte(arr[1]);
                }
                if (arr.Length >= 3)
                {
                    ulCriteria[2] = (ulong)TestCondition.TestOption3;
                    bCheckItem[2] = Convert.ToByte(arr[2]);
                }
                if (arr.Length >= 4)
                {
                    ulCriteria[3] = (ulong)TestCondition.TestOption4;
                    bCheckItem[3] = Convert.ToByte(arr[3]);
                }
                if (arr.Length >= 5)
                {
                    ulCriteria[4] = (ulong)TestCondition.TestOption5;
                    bCheckItem[4] = Convert.ToByte(arr[4]);
                }
                if (arr.Length >= 6)
                {
                    ulCriteria[5] = (ulong)TestCondition.TestOption6;
                    bCheckItem[5] = Convert.ToByte(arr[5]);
                }
                if (arr.Length >= 7)
                {
                    ulCriteria[6] = (ulong)TestCondition.TestOption7;
                    bCheckItem[6] = Convert.ToByte(arr[6]);
                }
            }
        }

        /// <summary>
        /// Runs the whole screening step and returns 1 on pass or 3 on failure. The same value is
        /// also stored in m_iRsltCode.
        /// </summary>
        public int ExcuteSequence()
        {
            int iRet = -1;
            int iTestResultCode = 0;

            uiTestResultStatus = (uint)SMARTScreeningStatus.PASS;
            // Only ProductType 2 is screened. Any other type skips every SMART read and ends as
            // NOT_SUPPORT.
            if (m_Hddinfo.ProductType == 2) {
                Initialize();
                iRet = ReadRawDataSet();
                // This log read runs whatever ReadRawDataSet returned. Only a return of 0 leads on
                // to the criteria check.
                GetSMARTTorbetixLog();
                if (iRet == 0) {
                    ArrayList alCSVData = this.alCSVData;
                    // SetCSVDataRef must run before CheckCriteria, because CheckCriteria reads
                    // only the m_stSMCSV record that SetCSVDataRef builds.
                    SetCSVDataRef(alCSVData);
                    CheckCriteria();
                }
                else
                {
                    uiTestResultStatus = (uint)SMARTScreeningStatus.SMART_Fail;
                }
            }
            else
            {
                uiTestResultStatus = (uint)SMARTScreeningStatus.NOT_SUPPORT;
            }

            // PASS gives result 1 and replaces the error code with "0000". Every failure gives
            // result 3, stop flag 17, and appends one hex byte to the step-number digits. For
            // example, CriteriaOver appends 224 as "E0", so a step number of 0x2B becomes "2BE0".
            switch (uiTestResultStatus)
            {
                case (uint)SMARTScreeningStatus.PASS:
                    iTestResultCode = 1;
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCodeOption = (0).ToString("X4");
                    break;
                case (uint)SMARTScreeningStatus.CriteriaOver:
                    iTestResultCode = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)224).ToString("X2");
                    break;
                case (uint)SMARTScreeningStatus.NOT_START:
                    iTestResultCode = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)242).ToString("X2");
                    break;
                case (uint)SMARTScreeningStatus.OTHER_FAIL:
                    iTestResultCode = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)239).ToString("X2");
                    break;
                case (uint)SMARTScreeningStatus.SMART_Fail:
                    iTestResultCode = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)210).ToString("X2");
                    break;
                case (uint)SMARTScreeningStatus.NOT_SUPPORT:
                    iTestResultCode = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)240).ToString("X2");
                    break;
                default:
                    break;
            }

            // The summary is built after the status is final and goes to both message buffers.
            // TestEndTime is set before SaveBinaryLog because the binary log writes it.
            StringBuilder strTestLog_STD = ShowReultLog();
            m_strErrMsg.Append(strTestLog_STD);
            m_strErrMsg_STD.Append(strTestLog_STD);
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();
            m_Progress = 1.0;

            m_iRsltCode = iTestResultCode;
            return iTestResultCode;
        }

        /// <summary>
        /// Each ArrayList entry is unboxed with an exact type cast, so the boxed type at each index
        /// must match. A ulong boxed where ushort is expected, or a short list, throws during this
        /// copy.
        /// </summary>
        public void SetCSVDataRef(ArrayList logCSV)
        {
            m_stSMCSV = new SMARTAttrCSVData();

            m_stSMCSV.PowerOnHour = (ulong)alCSVData[(int)CSVDataEnum.PowerOnHour];
            m_stSMCSV.HeadLoadHour = (ulong)alCSVData[(int)CSVDataEnum.HeadLoadHour];
            m_stSMCSV.SpinUpHour = (ulong)alCSVData[(int)CSVDataEnum.SpinUpHour];
            m_stSMCSV.PowerCycle = (ulong)alCSVData[(int)CSVDataEnum.PowerCycle];
            m_stSMCSV.StartStop = (ulong)alCSVData[(int)CSVDataEnum.StartStop];
            m_stSMCSV.LoadUnload = (ulong)alCSVData[(int)CSVDataEnum.LoadUnload];
            m_stSMCSV.LoadRetruct = (ulong)alCSVData[(int)CSVDataEnum.LoadRetruct];
            m_stSMCSV.PowerOnRetry = (ushort)alCSVData[(int)CSVDataEnum.PowerOnRetry];
            m_stSMCSV.Emergency = (ushort)alCSVData[(int)CSVDataEnum.Emergency];
            m_stSMCSV.TorqueAmp = (ushort)alCSVData[(int)CSVDataEnum.TorqueAmp];
            m_stSMCSV.PushOuter = (ushort)alCSVData[(int)CSVDataEnum.PushOuter];
            m_stSMCSV.CRCError = (ulong)alCSVData[(int)CSVDataEnum.CRCError];
            m_stSMCSV.GSense = (ulong)alCSVData[(int)CSVDataEnum.GSense];
            m_stSMCSV.TempHighest = (ushort)alCSVData[(int)CSVDataEnum.TempHighest];
            m_stSMCSV.TempLowest = (ushort)alCSVData[(int)CSVDataEnum.TempLowest];
            m_stSMCSV.RRO_C_ERP = (ulong)alCSVData[(int)CSVDataEnum.RRO_C_ERP];
            m_stSMCSV.ReadSecCnt = (ulong)alCSVData[(int)CSVDataEnum.ReadSecCnt];
            m_stSMCSV.WriteSecCnt = (ulong)alCSVData[(int)CSVDataEnum.WriteSecCnt];
            m_stSMCSV.ReadCmdCnt = (ulong)alCSVData[(int)CSVDataEnum.ReadCmdCnt];
            m_stSMCSV.WriteCmdCnt = (ulong)alCSVData[(int)CSVDataEnum.WriteCmdCnt];
            m_stSMCSV.TempDisTribution = (ushort[])alCSVData[(int)CSVDataEnum.TempDisTribution];
            m_stSMCSV.FFSWorkCount = (ulong)alCSVData[(int)CSVDataEnum.FFSWorkCount];

            // The reallocated and candidate counts come straight from inherited fields rather than
            // from the CSV list.
            m_stSMCSV.ReallocatSecCnt = wReallocatSecCnt;
            m_stSMCSV.CandidateCnt = wCandidateCnt;

            // Scans every reported attribute and files the current and worst values of IDs 1, 2,
            // 3, 5, 7, 8, 10, 223, 226 and 213 into slots 0 to 9. Other IDs are ignored, and if an
            // ID appears twice the later entry wins.
            for (int i = 0; i < stSRAV.AV.Length; i++)
            {
                if (stSRAV.AV[i].IDNumber == 1)
                {
                    m_stSMCSV.AttributeCur[0] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[0] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 2)
                {
                    m_stSMCSV.AttributeCur[1] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[1] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 3)
                {
                    m_stSMCSV.AttributeCur[2] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[2] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 5)
                {
                    m_stSMCSV.AttributeCur[3] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[3] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 7)
                {
                    m_stSMCSV.AttributeCur[4] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[4] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 8)
                {
                    m_stSMCSV.AttributeCur[5] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[5] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 10)
                {
                    m_stSMCSV.AttributeCur[6] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[6] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 223)
                {
                    m_stSMCSV.AttributeCur[7] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[7] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 226)
                {
                    m_stSMCSV.AttributeCur[8] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[8] = stSRAV.AV[i].Worst;
                }
                else if (stSRAV.AV[i].IDNumber == 213)
                {
                    m_stSMCSV.AttributeCur[9] = stSRAV.AV[i].AttrVal;
                    m_stSMCSV.AttributeWst[9] = stSRAV.AV[i].Worst;
                }
            }

            // The ATI counters are copied last from inherited fields. CheckCriteria does not
            // compare them.
            m_stSMCSV.ATIReWriteCnt = uiATIReWriteCnt;
            m_stSMCSV.ForceATIReWriteCnt = uiATIReWriteCntForce;
            m_stSMCSV.ATIStatus = uiGetATIStatus;

        }

        /// <summary>
        /// Only enabled slots are checked, and the status can only move from PASS to CriteriaOver,
        /// never back. One slot over its limit fails the step even if the others pass.
        /// </summary>
        public void CheckCriteria()
        {
            for (int i = 0; i < 7; i++)
            {
                if (ulCriteria[i] != 0xffffffffffffffff)
                {
                    // The item numbers follow the order of CSVDataEnum. Item 9 reads TorqueAmp,
                    // item 20 has no case because it is a distribution
                    // array, and any unmapped number leaves the slot's value at whatever it held
                    // before, which is 0 on first use.
                    switch (bCheckItem[i])
                    {
                        case 0:
                            ulSMARTValue[i] = m_stSMCSV.PowerOnHour;
                            break;
                        case 1:
                            ulSMARTValue[i] = m_stSMCSV.HeadLoadHour;
                            break;
                        case 2:
                            ulSMARTValue[i] = m_stSMCSV.SpinUpHour;
                            break;
                        case 3:
                            ulSMARTValue[i] = m_stSMCSV.PowerCycle;
                            break;
                        case 4:
                            ulSMARTValue[i] = m_stSMCSV.StartStop;
                            break;
                        case 5:
                            ulSMARTValue[i] = m_stSMCSV.LoadUnload;
                            break;
                        case 6:
                            ulSMARTValue[i] = m_stSMCSV.LoadRetruct;
                            break;
                        case 7:
                            ulSMARTValue[i] = m_stSMCSV.PowerOnRetry;
                            break;
                        case 8:
                            ulSMARTValue[i] = m_stSMCSV.Emergency;
                            break;
                        case 9:
                            ulSMARTValue[i] = m_stSMCSV.TorqueAmp;
                            break;
                        case 10:
                            ulSMARTValue[i] = m_stSMCSV.PushOuter;
                            break;
                        case 11:
                            ulSMARTValue[i] = m_stSMCSV.CRCError;
                            break;
                        case 12:
                            ulSMARTValue[i] = m_stSMCSV.GSense;
                            break;
                        case 13:
                            ulSMARTValue[i] = m_stSMCSV.TempHighest;
                            break;
                        case 14:
                            ulSMARTValue[i] = m_stSMCSV.TempLowest;
                            break;
                        case 15:
                            ulSMARTValue[i] = m_stSMCSV.RRO_C_ERP;
                            break;
                        case 16:
                            ulSMARTValue[i] = m_stSMCSV.ReadSecCnt;
                            break;
                        case 17:
                            ulSMARTValue[i] = m_stSMCSV.WriteSecCnt;
                            break;
                        case 18:
                            ulSMARTValue[i] = m_stSMCSV.ReadCmdCnt;
                            break;
                        case 19:
                            ulSMARTValue[i] = m_stSMCSV.WriteCmdCnt;
                            break;
                        case 21:
                            ulSMARTValue[i] = m_stSMCSV.FFSWorkCount;
                            break;
                        default:
                            break;
                    }

                    // The comparison is strictly greater. With a limit of 1000, a value of 1000
                    // passes and 1001 fails.
                    if (ulSMARTValue[i] > ulCriteria[i])
                    {
                        uiTestResultStatus = (uint)SMARTScreeningStatus.CriteriaOver; //Test Failure 
                    }
                }

            }

        }


        // Test Summery Result Log
        public StringBuilder ShowReultLog()
        {
            // Builds the summary text from the status and the slot arrays, so it must run after
            // CheckCriteria has filled ulSMARTValue.
            StringBuilder sb = new StringBuilder();

            if (uiTestResultStatus == (uint)SMARTScreeningStatus.PASS || uiTestResultStatus == (uint)SMARTScreeningStatus.CriteriaOver)
            {

                if (uiTestResultStatus == (uint)SMARTScreeningStatus.PASS)
                {
                    sb.Append("      Screening Test PASS\r\n");
                }
                else
                {
                    sb.Append("      Criteria Over\r\n");
                }





                // Each enabled slot prints one line of label, value and limit, for example "
                // Power On Hour    : 1200 / 5000". An item number with no case here prints only
                // the value and limit after the indent.
                for (int i = 0; i < 7; i++)
                {
                    if (ulCriteria[i] != 0xffffffffffffffff)
                    {
                        sb.Append("      ");
                        switch (bCheckItem[i])
                        {
                            case 0:
                                sb.Append("Power On Hour    : ");
                                break;
                            case 1:
                                sb.Append("Load Hour        : ");
                                break;
                            case 2:
                                sb.Append("Spin up Hour     : ");
                                break;
                            case 3:
                                sb.Append("Power Cycle      : ");
                                break;
                            case 4:
                                sb.Append("Start Stop       : ");
                                break;
                            case 5:
                                sb.Append("Load / Unload    : ");
                                break;
                            case 6:
                                sb.Append("Load Retruct     : ");
                                break;
                            case 7:
                                sb.Append("Power On Retry   : ");
                                break;
                            case 8:
                                sb.Append("Emergency Unload : ");
                                break;
                            case 10:
                                sb.Append("Push Outer Cnt   : ");
                                break;
                            case 11:
                                sb.Append("CRC Error        : ");
                                break;
                            case 12:
                                sb.Append("G-Sense Error    : ");
                                break;
                            case 13:
                                sb.Append("Highest Temp     : ");
                                break;
                            case 14:
                                sb.Append("Lowest Temp      : ");
                                break;
                            case 15:
                                sb.Append("RRO_C_ERP        : ");
                                break;
                            case 16:
                                sb.Append("Read Sector Cnt  : ");
                                break;
                            case 17:
                                sb.Append("Write Sector Cnt : ");
                                break;
                            case 18:
                                sb.Append("Read Command Cnt : ");
                                break;
                            case 19:
                                sb.Append("Write Command Cnt: ");
                                break;
                            case 21:
                                sb.Append("FFS Count        : ");
                                break;
                            default:
                                break;
                        }
                        sb.Append((ulSMARTValue[i]).ToString() + " / " + (ulCriteria[i]).ToString() + "\r\n");
                    }
                }
            }
            else
            {
                // These statuses print a single reason line and no slot values. OTHER_FAIL adds
                // nothing, and an unrecognised status adds a blank line.
                switch (uiTestResultStatus)
                {
                    case (uint)SMARTScreeningStatus.NOT_START:
                        sb.Append("      Can not issue command. Drive status is busy. \r\n");
                        break;
                    case (uint)SMARTScreeningStatus.NOT_SUPPORT:
                        sb.Append("      This step doesn't support this drive !! \r\n");
                        break;
                    case (uint)SMARTScreeningStatus.SMART_Fail:
                        sb.Append("      SMART Read Fail\r\n");
                        break;
                    case (uint)SMARTScreeningStatus.OTHER_FAIL:
                        break;
                    default:
                        sb.Append("\r\n");
                        break;
                }
            }

            return sb;
        }

        // save Binary file
        public override void SaveBinaryLog()
        {
            // Writes one record to the per-port binary log: a header, fixed fields, the seven
            // slots and the command list. DecodeBinFile reads the same fields back in the same
            // order after the header.
            BinaryLogFile binFile = new BinaryLogFile();

            FileStream fs = (FileStream)binFile.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            // size1 is the record's starting offset. The header is first written with zero sizes
            // and then rewritten by SaveLogHeaderUpDate once the real sizes are known.
            long size1 = fs.Position;
            long size2 = 0;
            long size3 = 16;
            uint compensationValue = 0;

            // Log Data Write
            binFile.SaveLogHeader((uint)(0), (uint)OriginaterCode.SMARTScreening, compensationValue, 0, fs);
            // The step name is written into a fixed 30-character field. The stop flag, start and
            // end times, error code and status then follow in the order DecodeBinFile expects.
            binFile.WriteStrToChars(m_StepNameDisplay, 30, fs);
            binFile.WriteByte(m_StepResult.TestStopFlag, fs);
            binFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            binFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            // The four-hex-digit error code is parsed as base 16, so "2BE0" is stored as 0x2BE0
            // (11232). A string longer than four digits would overflow UInt16 and throw.
            ushort result = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            binFile.WriteUInt16(result, fs);
            binFile.WriteUInt32(uiTestResultStatus, fs);

            // Each slot takes 17 bytes (limit, value, item), 119 bytes for all seven. Disabled
            // slots are written too, so the layout never varies with the configuration.
            for (int i = 0; i < 7; i++)
            {
                binFile.WriteUInt64(ulCriteria[i], fs);
                binFile.WriteUInt64(ulSMARTValue[i], fs);
                binFile.WriteByte(bCheckItem[i], fs);
            }

            // size3 measures from the start of the record, header included, through the slot
            // block. It marks where the variable-length command list begins.
            size3 = fs.Position - size1;

            // The command count comes first so the reader knows how many two-dimensional arrays
            // follow.
            binFile.WriteUInt32((uint)m_alCommandLIst.Count, fs);

            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                byte[,] commandlist = (byte[,])m_alCommandLIst[i];
                binFile.WriteByteOfTwoDimensions(commandlist, fs);
            }


            // size2 is the total record length, header included. It is passed to the header update
            // together with size3.
            size2 = fs.Position - size1;
            binFile.SaveLogHeaderUpDate((uint)size2, (uint)OriginaterCode.SMARTScreening, compensationValue, (uint)size3, fs);

            fs.Close();

        }

        // rolad Binary file
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            // Restores the fields in the order SaveBinaryLog writes them, starting after the
            // header, which the caller has already read.
            uint uiRet = 0;

            BinaryLogFile binFile = new BinaryLogFile();


            m_StepNameDisplay = binFile.ReadCharsToStr(30, fs);
            m_StepResult.TestStopFlag = binFile.ReadByte(fs);
            m_StepResult.TestStartTime = binFile.ReadDateTime(fs);
            m_StepResult.TestEndTime = binFile.ReadDateTime(fs);
            ushort error = binFile.ReadUInt16(fs);
            // The stored UInt16 is turned back into four hex digits, so 11232 becomes "2BE0" and a
            // pass record reads "0000".
            m_StepResult.ErrCodeOption = error.ToString("X4");

            uiTestResultStatus = binFile.ReadUInt32(fs);

            // All seven slots are restored as stored, disabled markers included, so ShowReultLog
            // can rebuild the same summary from a decoded record.
            for (int i = 0; i < 7; i++)
            {
                ulCriteria[i] = binFile.ReadUInt64(fs);
                ulSMARTValue[i] = binFile.ReadUInt64(fs);
                bCheckItem[i] = binFile.ReadByte(fs);
            }

            int commandListCount = (int)binFile.ReadUInt32(fs);
            // The decoded command arrays are appended to m_alCommandLIst without clearing it
            // first, so any entries already present stay ahead of them.
            for (int i = 0; i < commandListCount; i++)
            {
                byte[,] commandList = binFile.ReadByteOfTwoDimensions(fs);
                m_alCommandLIst.Add(commandList);
            }

            // Returns 0 on every path that reaches this line. A read failure would surface from
            // the BinaryLogFile calls rather than through this value.
            return uiRet;
        }
    }

}
