/*
 * Runs a step that counts selected event types in a drive's event log, then reads its defect map
 * and combines both into a pass/fail result and error code. SetParameters fills three slots of
 * event code and threshold, plus a list of codes allowed to fail the step. RunThread calls
 * ExcuteSequence, which runs CountEvent (setting iCheckEventLogStatus and per-slot counts) and
 * then usually ExcuteCheckDefectMap (setting uiResultStatus and reassign totals). ExcuteSequence
 * maps the two statuses to a stop flag, a test status and an appended error byte. ShowReultLog
 * renders the outcome and SaveBinaryLog writes it in the layout DecodeBinFile reads back.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// It can check Event Log and Defect Map Status
    /// </summary>
    public class CheckEventandRDM : CheckDefectMapTest
    {
        /// <summary>
        /// Event-log outcome from CountEvent: 0 parsed with no slot failing, 4 at least one allowed
        /// slot reached its threshold, 3 log read failed or was too short, 0x8000 drive not
        /// supported, 0x4000 device initialization failed.
        /// </summary>
        uint iCheckEventLogStatus = 0;
        /// <summary>
        /// Set only when Spec1 is 1. When true, a reassign failure compares ReasTotal with
        /// uiCriteriaOfEntryCnt to choose between two error bytes.
        /// </summary>
        bool Line = false;
        /// <summary>
        /// Reassign threshold taken from Spec2 and raised to 1 when Spec2 is zero.
        /// </summary>
        uint uiCriteriaOfEntryCnt = 0;
        /// <summary>
        /// Defect-map counts by type filled by SumupRDMType. ReasTotal sums three or four of them
        /// depending on firmware generation.
        /// </summary>
        UInt64 ulRHE = 0;
        UInt64 ulWHE = 0;
        UInt64 ulRRE = 0;
        UInt64 ulWRE = 0;
        UInt64 ReasTotal = 0;
        /// <summary>
        /// Per-code event counts produced by SumUpSCodeList and indexed directly by the codes held
        /// in usCheckType.
        /// </summary>
        UInt16[] SumupSCodeList = new UInt16[] { };
        /// <summary>
        /// Three parallel slots. usCheckType holds the event code checked (12, 17, or 0 for none),
        /// usCriteria its threshold, usLogCount the events counted, and blCriteriaOver whether the
        /// threshold was reached.
        /// </summary>
        UInt16[] usCheckType = new UInt16[3];
        UInt16[] usCriteria = new UInt16[3];
        UInt16[] usLogCount = new UInt16[3];
        Boolean[] blCriteriaOver = new Boolean[3];
        /// <summary>
        /// Codes allowed to make the step fail. It is filled from TestOption8string and translated
        /// to event codes in SetParameters; unfilled entries stay 0xFF.
        /// </summary>
        UInt16[] checkCri = new UInt16[3];
        public CheckEventandRDM()
        {

        }

        /// <summary>
        /// Seeds ErrCodeOption with the step number as two hex digits. ExcuteSequence appends one
        /// byte to it on failure or replaces it with 0000 on a clean pass.
        /// </summary>
        public CheckEventandRDM(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.SUNSpecialSequence;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Get the current progress percent
        /// </summary>
        /// <returns>the progress</returns>
        public override double GetProgress()
        {
            // The lock on this instance gives a monitoring thread a consistent read while
            // CountEvent updates m_Progress.
            double tmpProgress;
            lock (this)
            {
                tmpProgress = m_Progress;
            }
            return tmpProgress;
        }

        /// <summary>
        /// The working thread
        /// </summary>
        public override int RunThread()
        {
            return ExcuteSequence();
        } //Fn_RunThread

        /// <summary>
        /// Parse the parameters from HP form
        /// </summary>
        /// <param name="TestConditionStruct">the test condition which will be tested</param>
        /// 
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // checkCri entries start at 0xFF so positions not supplied by TestOption8string match
            // none of the codes 0, 12 or 17. The default slot types are overwritten immediately
            // below.
            UInt16[] tempcheckType = new UInt16[3];
            for (Byte i = 0; i < 3; i++)
            {
                tempcheckType[i] = 3;
                checkCri[i] = 0xFF;
            }
            //criteria setting
            tempcheckType[0] = Convert.ToUInt16(TestCondition.TestOption1.ToString(), 10);
            usCriteria[0] = Convert.ToUInt16(TestCondition.TestOption2.ToString(), 10);
            tempcheckType[1] = Convert.ToUInt16(TestCondition.TestOption3.ToString(), 10);
            usCriteria[1] = Convert.ToUInt16(TestCondition.TestOption4.ToString(), 10);
            tempcheckType[2] = Convert.ToUInt16(TestCondition.TestOption5.ToString(), 10);
            usCriteria[2] = Convert.ToUInt16(TestCondition.TestOption6.ToString(), 10);
            
            uiCriteriaOfEntryCnt = ((uint)TestCondition.Spec2);
            if (uiCriteriaOfEntryCnt == 0)
                uiCriteriaOfEntryCnt = 1;

            if (TestCondition.Spec1 == 1)
                Line = true;

            //Check Type setting
            char tempChar = Convert.ToChar("&");
            // The string is split on '&' and each part parsed as a decimal option number; e.g.
            // "0&1" puts 0 and 1 into the first two checkCri entries.
            string[] temp_sStringComponent = TestCondition.TestOption8string.Split(tempChar);
            for (int i = 0; i < temp_sStringComponent.Length; i++)
            {
                checkCri[i] = Convert.ToUInt16(temp_sStringComponent[i], 10);
            }


            //criteria check
            for (Byte i = 0; i < 3; i++)
            {
                switch (tempcheckType[i])
                {
                    case 0:
                        usCheckType[i] = 12; //Write Abort
                        for (Byte j = 0; j < temp_sStringComponent.Length; j++)
                        {
                            if (checkCri[j] == tempcheckType[i])
                            {
                                checkCri[j] = 12;
                                break;
                            }
                        }
                        break;
                    case 1:
                        usCheckType[i] = 17; //SMART Alert
                        for (Byte j = 0; j < temp_sStringComponent.Length; j++)
                        {
                            if (checkCri[j] == tempcheckType[i])
                            {
                                checkCri[j] = 17;
                                break;
                            }
                        }
                        break;
                    case 2:
                        usCheckType[i] = 0; //This item will not be checked.
                        break;
                    case 3:
                        usCheckType[i] = 0; //This item will not be checked.
                        break;
                    default:
                        usCheckType[i] = 0; //This item will not be checked.
                        break;
                }
            }
        }

        /// <summary>
        /// The defect map is read when CountEvent returned 0 or the event log was parsed; otherwise
        /// uiResultStatus keeps the value set before.
        /// </summary>
        public int ExcuteSequence()
        {
            int iRet = -1;
            iRet = CountEvent();
            // CountEvent returns 0 after a successful DeviceInit even when it marks the drive
            // unsupported (0x8000). In that case the defect map is still read, but the switch
            // below reports the unsupported code.
            if (iRet == 0 || iCheckEventLogStatus == 0 || iCheckEventLogStatus == 4)
                iRet = ExcuteCheckDefectMap();

            int iTestStatus = 0;
            // With event status 0, only the defect-map status decides: 1 means reassigns were
            // found, 2 a map read failure, 4 GetDefectMap returning 2, 0x4000 an initialization
            // failure, and 0 a pass. Status 3 leaves the test status at 0.
            switch (iCheckEventLogStatus)
            {
                case 0:
                    switch (uiResultStatus)
                    {
                        case 3:
                            break;

                        case 4: // Refer to the Brilanix Calculator
                            iTestStatus = 3;
                            m_StepResult.TestStopFlag = 0x11;
                            m_StepResult.ErrCodeOption += ((Byte)0x49).ToString("X2");
                            break;
                        case 2:
                            iTestStatus = 3;
                            m_StepResult.TestStopFlag = 0x11;
                            m_StepResult.ErrCodeOption += ((Byte)0x20).ToString("X2");
                            break;
                        // When Line is set and ReasTotal exceeds the threshold, 0xEE is appended
                        // instead of 0xE0; e.g. threshold 1 and ReasTotal 2 gives 0xEE, while
                        // ReasTotal 1 gives 0xE0.
                        case 1:
                            iTestStatus = 3;
                            m_StepResult.TestStopFlag = 0x11;
                            if (Line == true)
                            {
                                if (ReasTotal > uiCriteriaOfEntryCnt)
                                    m_StepResult.ErrCodeOption += ((Byte)0xEE).ToString("X2");
                                else
                                    m_StepResult.ErrCodeOption += ((Byte)0xE0).ToString("X2");
                            }
                            else
                                m_StepResult.ErrCodeOption += ((Byte)0xE0).ToString("X2");
                            break;
                        case 0x4000:
                            iTestStatus = 2;
                            m_StepResult.TestStopFlag = 0x11;
                            m_StepResult.ErrCodeOption += ((byte)0xF2).ToString("X2");
                            break;
                        case 0:
                            iTestStatus = 1;
                            m_StepResult.TestStopFlag = 0;
                            m_StepResult.ErrCodeOption = ((UInt16)0x0000).ToString("X4");
                            break;

                    }
                    break;
                // Status 4 fails with 0xEE when any slot holding code 17 reached its threshold.
                // Otherwise a code-12 slot caused status 4 and the defect-map result decides the
                // byte, so even a clean map (0) fails here with 0xE0 instead of passing.
                case 4:
                    Boolean overCri = true;
                    for (byte j = 0; j < 3;j++)
                    {
                        if ((usCheckType[j] == 17) && (blCriteriaOver[j]))
                        {
                            m_StepResult.ErrCodeOption += ((Byte)0xEE).ToString("X2");
                            overCri = false;
                            iTestStatus = 3;
                            m_StepResult.TestStopFlag = 0x11;
                            break;
                        }
                    }
                    if (overCri)
                    {
                        switch (uiResultStatus)
                        {

                            case 3:
                                break;

                            case 4: // Refer to the Brilanix Calculator
                                iTestStatus = 3;
                                m_StepResult.TestStopFlag = 0x11;
                                m_StepResult.ErrCodeOption += ((Byte)0x49).ToString("X2");
                                break;
                            case 2:
                                iTestStatus = 3;
                                m_StepResult.TestStopFlag = 0x11;
                                m_StepResult.ErrCodeOption += ((Byte)0x20).ToString("X2");
                                break;
                            case 1:
                                iTestStatus = 3;
                                m_StepResult.TestStopFlag = 0x11;
                                if (Line == true)
                                {
                                    if (ReasTotal > uiCriteriaOfEntryCnt)
                                        m_StepResult.ErrCodeOption += ((Byte)0xEE).ToString("X2");
                                    else
                                        m_StepResult.ErrCodeOption += ((Byte)0xE0).ToString("X2");
                                }
                                else
                                    m_StepResult.ErrCodeOption += ((Byte)0xE0).ToString("X2");
                                break;
                            case 0x4000:
                                iTestStatus = 2;
                                m_StepResult.TestStopFlag = 0x11;
                                m_StepResult.ErrCodeOption += ((byte)0xF2).ToString("X2");
                                break;
                            case 0:
                                iTestStatus = 3;
                                m_StepResult.TestStopFlag = 0x11;
                                m_StepResult.ErrCodeOption += ((byte)0xE0).ToString("X2");
                                break;
                        }
                    }
                    break;
                case 1: //UART Fail
                    m_StepResult.ErrCodeOption += ((Byte)0x3F).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    iTestStatus = 3;
                    break;
                case 2:  //Drive Busy
                    m_StepResult.ErrCodeOption += ((Byte)0x5F).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    iTestStatus = 3;
                    break;
                case 3: //Get Log File Fail
                    m_StepResult.ErrCodeOption += ((Byte)0x3F).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    iTestStatus = 3;
                    break;
                case 0x8000: //This drive doesn't support this test step
                    m_StepResult.ErrCodeOption += ((Byte)0xF0).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    iTestStatus = 3;
                    break;
                case 0x4000: //Device Initial error.
                    m_StepResult.ErrCodeOption += ((Byte)0xF2).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    iTestStatus = 3;
                    break;
                default:
                    m_StepResult.ErrCodeOption += ((Byte)0xEF).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    iTestStatus = 3;
                    break;
            }
            // StringBuilder.Append returns the same builder, so the result text is added to
            // m_strErrMsg and then all of m_strErrMsg, including any earlier text, is appended to
            // m_strErrMsg_STD.
            m_strErrMsg_STD.Append(m_strErrMsg.Append(ShowReultLog()));
            m_StepResult.TestEndTime = DateTime.Now;
            // SaveBinaryLog writes TestEndTime and ErrCodeOption, so both are final before it
            // runs.
            SaveBinaryLog();
            m_Progress = 1.0;
            m_iRsltCode = iTestStatus;
            return iTestStatus;
        }

        /// <summary>
        /// Initializes the device, then reads and parses the event log only for Category 32 drives
        /// that are not ProductType 1. It returns the DeviceInit or log-read result and records the
        /// outcome in iCheckEventLogStatus. Progress reaches 0.7 after reading, 0.8 after parsing
        /// and 0.9 at the end on every path.
        /// </summary>
        public virtual int CountEvent()
        {
            int iRet = 0;
            iCheckEventLogStatus = 0;
            iRet = DeviceInit();

            if (iRet == 0)
            {
                if (m_Hddinfo.ProductType == 1)
                    iCheckEventLogStatus = 0x8000; // This drive doesn't support this test step.
                else if (m_Hddinfo.Category == 32)
                {
                    UInt32[] tempAllLogData = new UInt32[] { };
                    ATABrilanixTestSequence.ReadEvtLog clReadEvtLog = new NorteVex.ATABrilanixTestSequence.ReadEvtLog(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    iRet = clReadEvtLog.ReadEvtLogIssue(ref tempAllLogData, ref m_Progress);
                    m_Progress = 0.700;
                    // Read results 0 and 2 are both treated as having data; fewer than 256 entries
                    // is reported as a failed log (3).
                    if (iRet == 0 || iRet == 2)
                    {
                        if (tempAllLogData.Length < 256)
                            iCheckEventLogStatus = 3;
                        else
                        {
                            ATABrilanixTestSequence.EvtHead tempHead = new NorteVex.ATABrilanixTestSequence.EvtHead();
                            ATABrilanixTestSequence.EvtBody[] tempBody = new ATABrilanixTestSequence.EvtBody[] { };
                            CHSRecord tempTarCHS = new CHSRecord();
                            clReadEvtLog.SetEventStruct(ref tempAllLogData, ref tempHead, ref tempBody, ref tempTarCHS);
                            clReadEvtLog.SumUpSCodeList(ref tempBody, ref SumupSCodeList, m_Hddinfo.ModelType);
                            // Each slot's count is looked up by its event code, so a slot of type
                            // 0 reads SumupSCodeList[0] even though it is never judged.
                            for (byte type = 0; type < 3; type++)
                                usLogCount[type] = SumupSCodeList[usCheckType[type]];
                            iCheckEventLogStatus = 0;
                            // A slot fails only if its count reached the threshold, its code is
                            // non-zero and that code appears in checkCri. For example, threshold 3
                            // with 5 events of code 17 and 17 in checkCri sets status 4; a
                            // threshold of 0 is always reached.
                            for (Byte i = 0; i < 3;i++)
                            {
                                blCriteriaOver[i] = false;
                                if (usLogCount[i] >= usCriteria[i])
                                {
                                    if (usCheckType[i] != 0 && Array.IndexOf(checkCri, usCheckType[i]) >= 0)
                                    {
                                        iCheckEventLogStatus = 4;
                                        blCriteriaOver[i] = true;
                                    }
                                }
                            }
                            m_Progress = 0.800;
                        }
                    }
                    else
                        iCheckEventLogStatus = 3;
                    // The reserved-area status from the reader is kept for ShowReultLog and
                    // written to the binary log.
                    usRdRsvAreaStatus = clReadEvtLog.usRdRsvAreaStatus;
                }
                else
                {
                    iCheckEventLogStatus = 0x8000;
                }
            }
            else
            {
                iCheckEventLogStatus = 0x4000;
            }
            m_Progress = 0.9000;
            return iRet;
        }
        /// <summary>
        /// Re-initializes the device and, unless DeviceInit returns 2, reads the defect map and
        /// classifies it. GetDefectMap 0 with no reassigns gives 0, and 0 with reassigns gives 1.
        /// GetDefectMap 2 gives 4, and any other error gives 2. Initialization result 2 sets
        /// 0x4000. In every case a soft reset is issued when the status-register check is non-zero.
        /// </summary>
        public override int ExcuteCheckDefectMap()
        {
            int iRet = 0;
            int iInitRet = 0;

            iInitRet = DeviceInit();
            if (iInitRet != 2)
            {
                Byte checkType = 1;
                iRet = GetDefectMap(checkType);
                ulRHE = ulWHE = ulRRE = ulWRE = 0;
                UInt64 ulOtherType1 = 0;
                UInt64 ulOtherType2 = 0;
                SumupRDMType(ref ulRHE, ref ulWHE, ref ulRRE, ref ulWRE, ref ulOtherType1, ref ulOtherType2);

                // FirmwareGeneration 1 includes ulRHE in ReasTotal, while other generations sum
                // only the other three counts. E.g. RRE 1, WRE 0, WHE 2, RHE 4 gives 7 on
                // generation 1 and 3 otherwise.
                switch (m_Hddinfo.FirmwareGeneration)
                {
                    case 1:
                        ReasTotal = ulRRE + ulWRE + ulWHE + ulRHE;
                        break;
                    default:
                        ReasTotal = ulRRE + ulWRE + ulWHE;
                        break;
                }
                if (iRet == 0)
                {
                    if (ReasTotal > 0)
                    {
                        uiResultStatus = 1;
                    }
                    else
                        uiResultStatus = 0;
                }
                else if (iRet == 2)
                    uiResultStatus = 4;
                else
                    uiResultStatus = 2;
            }
            else
            {
                uiResultStatus = 0x4000;

            }
            int iCheckStatus = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
            if (iCheckStatus != 0)
                IssueSoftReset();

            return iRet;
        }



        /// <summary>
        /// Always starts with the reserved-area text. When the log was parsed (status 0 or 4) it
        /// lists counts for slots of type 12 and 17 and the reassign total; otherwise it prints one
        /// message for the log status.
        /// </summary>
        public StringBuilder ShowReultLog()
        {
            StringBuilder strErrMsg = new StringBuilder();
            //Display the result.
            strErrMsg.Append(ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(usRdRsvAreaStatus));
            if (iCheckEventLogStatus == 0 || iCheckEventLogStatus == 4)
            {
                for (byte type = 0; type < 3; type++)
                {
                    switch (usCheckType[type])
                    {
                        case 12:
                            //Write Abort
                            strErrMsg.Append("      Write Abort in event log      : " + usLogCount[type].ToString() + "\r\n");
                            break;
                        case 17:
                            //SMART alert
                            strErrMsg.Append("      SMART Alert in event log      : " + usLogCount[type].ToString() + "\r\n");
                            break;
                        default:
                            break;
                    }
                    
                }
                strErrMsg.Append("      Reassign Count                : " + ReasTotal.ToString() + "\r\n");
            }
            else
            {
                switch (iCheckEventLogStatus)
                {
                    case 0x0001:
                    case 0x0003: //Get Log File Fail.
                        strErrMsg.Append("      Command Fail..\r\n");
                        break;
                    case 0x0002: //Read Log file fail because of device busy!
                        strErrMsg.Append("      Command Busy..\r\n");
                        break;
                    case 0x8000:
                        strErrMsg.Append("      This step doesn't support this drive !! \r\n");
                        break;
                    case 0x4000:
                        strErrMsg.Append("      Can not issue command. Drive status is busy. \r\n");
                        break;
                    default:
                        strErrMsg.Append("\r\n");
                        break;
                }
            }
            
            return strErrMsg;
        }
        /// <summary>
        /// Save the Binary Log content of NorteVex
        /// </summary>        
        public override void SaveBinaryLog()
        {
            // Layout differs from ChangeMAXLBA's: the step name comes first, and there is no
            // status byte or result code. SizeHeadSt is remeasured after the code/threshold pairs
            // and passed with the total size to the header update. DecodeBinFile must read the
            // fields in exactly this order.
            UInt32 uiReserved = 0;
            UInt32 uiCheckSum = 0;
            UInt32 uiOrigSize = 0;
            BinaryLogFile BinFile = new BinaryLogFile();

            Byte bIndex = m_ptAtaIO.bPortNum;
            FileStream fs = (FileStream)BinFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum,true);
            long fsPos = fs.Position;
            long SizeHeadSt = 0x10;
            long SizeAllSt = 0x00;

            //(3)SavePublicLogHeader
            BinFile.SaveLogHeader(uiOrigSize + uiReserved, (uint)OriginaterCode.CheckEventAndRDM, uiCheckSum, uiOrigSize, fs);
            //(4)Save other Variables
            BinFile.WriteStrToChars(m_StepNameDisplay, 30, fs);

            //(5)Save StepResultStruct
            BinFile.WriteByte(m_StepResult.TestStopFlag, fs);
            BinFile.WriteDateTime(m_StepResult.TestStartTime, fs); //(8 Bytes)
            BinFile.WriteDateTime(m_StepResult.TestEndTime, fs);   //(8 Bytes)            
            UInt16 tempErrorCode = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            BinFile.WriteUInt16(tempErrorCode, fs);//2 Bytes

            BinFile.WriteUInt32(iCheckEventLogStatus, fs);

            //(6)save

            for (Byte i = 0; i < 3; i++)
            {
                BinFile.WriteUInt16(usCheckType[i], fs);
                BinFile.WriteUInt16(usCriteria[i], fs);
            }
            // Header size covers everything from the record start through the three code/threshold
            // pairs.
            SizeHeadSt = fs.Position - fsPos;
            for (Byte i = 0; i < 3; i++)
            {
                BinFile.WriteUInt16(usLogCount[i], fs);
            }

            BinFile.WriteUInt64(ulRHE, fs);
            BinFile.WriteUInt64(ulWHE, fs);
            BinFile.WriteUInt64(ulRRE, fs);
            BinFile.WriteUInt64(ulWRE, fs);
            BinFile.WriteUInt64(ReasTotal, fs);

            BinFile.WriteUInt16((UInt16)usRdRsvAreaStatus, fs);

            // The command list is written as a count followed by each two-dimensional byte array,
            // and DecodeBinFile reads the count first to know how many arrays follow.
            BinFile.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            for (int ii = 0; ii < m_alCommandLIst.Count; ii++)
            {
                Byte[,] tempCommandLIst = (Byte[,])m_alCommandLIst[ii];
                BinFile.WriteByteOfTwoDimensions(tempCommandLIst, fs);
            }



            SizeAllSt = fs.Position - fsPos;
            BinFile.SaveLogHeaderUpDate((uint)SizeAllSt, (uint)OriginaterCode.CheckEventAndRDM, uiCheckSum, (uint)SizeHeadSt, fs);
            fs.Close();

        }
        /// <summary>
        /// Reads the fields in SaveBinaryLog's order. Decoded command arrays are appended to
        /// m_alCommandLIst after any entries already there, and the returned status is 0.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            Int32 arrayCount = 0;
            uint uiRetStatus = 0;
            BinaryLogFile fBin = new BinaryLogFile();

            //Public varible
            m_StepNameDisplay = fBin.ReadCharsToStr(30, fs);

            //Step Result
            m_StepResult.TestStopFlag = fBin.ReadByte(fs);
            m_StepResult.TestStartTime = fBin.ReadDateTime(fs);
            m_StepResult.TestEndTime = fBin.ReadDateTime(fs);
            UInt16 strErrCodeOption = fBin.ReadUInt16(fs);
            // The error code is restored as four hex digits, matching the width set for a clean
            // pass.
            m_StepResult.ErrCodeOption = strErrCodeOption.ToString("X4");

            iCheckEventLogStatus = fBin.ReadUInt32(fs);

            for (byte type = 0; type < 3; type++)
            {
                usCheckType[type] = fBin.ReadUInt16(fs);
                usCriteria[type] = fBin.ReadUInt16(fs);
            }
            for (byte type = 0; type < 3; type++)
                usLogCount[type] = fBin.ReadUInt16(fs);
            ulRHE = fBin.ReadUInt64(fs);
            ulWHE = fBin.ReadUInt64(fs);
            ulRRE = fBin.ReadUInt64(fs);
            ulWRE = fBin.ReadUInt64(fs);
            ReasTotal = fBin.ReadUInt64(fs);
            usRdRsvAreaStatus = fBin.ReadUInt16(fs);

            arrayCount = (int)fBin.ReadUInt32(fs);
            for (int ii = 0; ii < arrayCount; ii++)
            {
                Byte[,] tempCommandLIst;
                tempCommandLIst = (Byte[,])fBin.ReadByteOfTwoDimensions(fs);
                m_alCommandLIst.Add(tempCommandLIst);
            }



            return uiRetStatus;
        }
        
    }
}
