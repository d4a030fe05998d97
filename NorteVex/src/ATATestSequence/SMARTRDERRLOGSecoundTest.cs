/*
 * Runs the second SMART error-log step by overriding ExcuteSMARTRDERRLOG of SMARTRDERRLOG. After
 * device initialization, product types 1 and 2 unlock SMART, read the error log and lock again.
 * Type 2 also reads the event log, and below security level 5 it reads an extra event log with its
 * own binary record. The inherited uiResultStatus and uiEventStatus then pass through two switches
 * into rslt, TestStopFlag, ErrCode, OptionRunFlag and error-code entries. The binary log is
 * written, and the transient error codes are cleared before returning.
 */
using System;
using System.Collections;
using System.Threading;

using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATATestSequence;

namespace NorteVex.ATATestSequence
{
    public class SMARTRDERRLOGSecoundTest : SMARTRDERRLOG
    {
        /// <summary>
        /// StepNumber comes from an OptionStepNumber value cast to byte, and ErrCodeOption starts
        /// as its two hex digits.
        /// </summary>
        public SMARTRDERRLOGSecoundTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;

            //Initialize the parameters
            InitParam();

            m_StepResult.StepNumber = (byte)OptionStepNumber.SMARTErrLogandEventLog2nd;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        public SMARTRDERRLOGSecoundTest() : base() { }

        /// <summary>
        ///  Perform the SMART READ ERROR LOG
        /// </summary>
        public override int ExcuteSMARTRDERRLOG()
        {
            // Ends as DeviceInit's value, or as ReadErrorLog's when the unlock succeeded, and is
            // the method's return value.
            int ret = 0;
            string strErrMsg = "";

            //ATA Common Command Class
            SMARTTest m_SMARTTest;

            m_Progress = 0;
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SMARTErrLog;
            // A fresh list each run, so the error codes added by the switches below start from
            // empty.
            m_StepResult.ErrCodeList = new ArrayList();

            // Initialize device
            ret = DeviceInit();
            // Only a DeviceInit result of 2 counts as failure. The drive then gets no SMART
            // command, but the log text, result mapping and binary log still run.
            if (ret == 2)
            {
                // Device initialization error
                uiResultStatus = RsltCheck_InitDeviceError;
            }
            else
            {
                //ATA Common Command Class
                m_SMARTTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                //Security level of the user
                m_SMARTTest.SecurityLevel = SecurityLevel;

                //Check the product type
                if (m_Hddinfo.ProductType == 1) // 1 = 1.8
                {
                    //Lock/Unlock device
                    if (m_SMARTTest.SMARTUnLock(ref strErrMsg) == ExitCode_Success)
                    {
                        //SMART Read error log
                        ret = ReadErrorLog(ref strErrMsg, ref m_Progress);

                        //lock the smart after reading the error log.
                        if (m_SMARTTest.SMARTLock(ref strErrMsg) != ExitCode_Success && ret == ExitCode_Success)
                        {
                            //SMART Lock error and discard other test result. 
                            uiResultStatus = RsltCheck_SMARTLockError;
                            // Keeps the status SMARTTest reported for the failed lock.
                            uiSMARTLockStatus = m_SMARTTest.uiResultStatus;
                        }
                    }
                    else
                    {
                        // SMART Unlock error
                        uiResultStatus = RsltCheck_SMARTUnlockError;
                        // Keeps the status SMARTTest reported for the failed unlock.
                        uiSMARTLockStatus = m_SMARTTest.uiResultStatus;
                    }
                    // save command registers history
                    strComHistoryWork.Append(GetCommandHistoryLast5());
                }
                else if (m_Hddinfo.ProductType == 2) //IBM / Brilanix
                {
                    //Lock/Unlock device
                    if (m_SMARTTest.SMARTUnLock(ref strErrMsg) == ExitCode_Success)
                    {
                        //SMART Read error log
                        ret = ReadErrorLog(ref strErrMsg, ref m_Progress);

                        //lock the smart after reading the error log.
                        if (m_SMARTTest.SMARTLock(ref strErrMsg) != ExitCode_Success && ret == ExitCode_Success)
                        {
                            //SMART Lock error and discard other test result. 
                            uiResultStatus = RsltCheck_SMARTLockError;
                            uiSMARTLockStatus = m_SMARTTest.uiResultStatus;
                        }
                    }
                    else
                    {
                        // SMART Unlock error
                        uiResultStatus = RsltCheck_SMARTUnlockError;
                        uiSMARTLockStatus = m_SMARTTest.uiResultStatus;
                    }
                    // save command registers history
                    strComHistoryWork.Append(GetCommandHistoryLast5());

                    //Read Event Log  
                    ReadEventLog();
                    // The extra event log and its separate binary record run only when
                    // SecurityLevel is below 5.
                    if (SecurityLevel < 5)
                    {
                        //Read Event Log
                        ReadEventLog_ForIBM();
                        //Save binary data for recording to HGSPCDB
                        SaveBinaryLogForIBM();
                    }
                }
                else // product type error
                {
                    // Product types other than 1 and 2 send no SMART command.
                    uiResultStatus = RsltCheck_ProductTypeError;
                }
                // Check Error Register
                if (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != ExitCode_Success)
                {
                    //Soft Reset
                    IssueSoftReset();
                }
            }
            //Get S.M.A.R.T Error Log
            GetSMARTELog(ref m_strErrMsg, ref m_strErrMsg_STD, SecurityLevel);

            //SMART Read Event Log Error Result
            switch (uiEventStatus)
            {
                // The event log switch runs first; the error log switch below replaces any rslt
                // it sets here, except that a clean error log keeps an event-log failure.
                case RsltCheck_EventLogSTMurb:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    break;
                // Device-error and no-large-block events also set OptionRunFlag to 0xFF and a main
                // error code, but only the no-large-block case adds that code to ErrCodeList.
                case RsltCheck_EventLogSTDevErr:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2064;//2020H
                    break;
                case RsltCheck_EventLogSTNoLargeBlk:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2144;//2060H                    
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case ExitCode_Success:
                default:
                    break;
            }
            //SMART Read Error Log Result
            switch (uiResultStatus)
            {
                case RsltCheck_Success:
                    if (uiEventStatus != RsltCheck_EventLogSTMurb &&
                        uiEventStatus != RsltCheck_EventLogSTDevErr &&
                        uiEventStatus != RsltCheck_EventLogSTNoLargeBlk)
                    {
                        rslt = NORRATIXTestOK;
                    }
                    break;
                // Status 0x0001 fails the step without setting a main error code.
                case 0x0001:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    break;
                // Lock and unlock failures from both constant sets share one main code, except
                // RsltCheck_SMARTLockError2, which uses the same code as the device-error event
                // case.
                case RsltCheck_SMARTLockError:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2144;//2060H
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case RsltCheck_SMARTUnlockError:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2144;//2060H
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case RsltCheck_SMART_ReadErrorLog:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2065;// 2021H
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case RsltCheck_SMARTLockError2:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2064;// 2020H
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);      
                    break;
                case RsltCheck_SMARTUnlockError2:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2144;//2060H
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);   
                    break;
                // These statuses give rslt 2 and leave the stop flag, ErrCode and error-code list
                // untouched here; the block after the switch still marks the step failed whenever
                // the status is nonzero.
                case 0x1000:
                case RsltCheck_InitDeviceError:
                case RsltCheck_ProductTypeError:
                    rslt = 2;
                    break;
                // Any status not listed is handled like a lock failure.
                default:
                    rslt = NORRATIXTestNG;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode = 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 2144;//2060H
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
            }

            m_Progress = 1;
            m_StepResult.TestEndTime = DateTime.Now;

            // A nonzero status replaces the option code with the step number followed by D3 and
            // overwrites the stop flag set above. A zero status gives "0000" even when an
            // event-log case has set TestStopFlag to 1.
            if (uiResultStatus != 0)
            {
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + 0xD3.ToString("X2");
                m_StepResult.TestStopFlag = RsltNORRATIX | RsltFail;
            }
            else
            {
                m_StepResult.ErrCodeOption = 0x0000.ToString("X4");
            }

            //Save Binary Log
            SaveBinaryLog();

            // hide PASS STR displaying on T&D screen during the test
            m_StepResult.ErrCodeL10_main = 0;

            // ErrCodeL10_main and ErrCodeList hold the switch results only while SaveBinaryLog
            // runs; both are emptied afterwards.
            m_StepResult.ErrCodeList = new ArrayList();

            //Generate Return Code
            m_iRsltCode = rslt;
            return ret;
        }
        /// <summary>
        /// Empty override, so this step keeps no CSV log reference.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
        }

        #region Definitions
        // Result status values of SMARTRDERRLOG that this step reports under its own names.
        private const int RsltCheck_EventLogSTMurb = 0x0002;
        private const int RsltCheck_EventLogSTDevErr = 0x0004;
        private const int RsltCheck_EventLogSTNoLargeBlk = 0x0100;
        /// <summary>
        /// The values ending in 2 differ from the plain lock and unlock values, so each reaches its
        /// own case in the result switch.
        /// </summary>
        private const int RsltCheck_SMARTLockError2 = 0x0008;
        private const int RsltCheck_SMART_ReadErrorLog = 0x0010;
        private const int RsltCheck_SMARTUnlockError2 = 0x0020;
        private const int RsltCheck_SMARTUnlockError = 0x0040;
        private const int RsltCheck_SMARTLockError = 0x0080;
        #endregion
    }
}
