/*
 * Decodes a binary test log into a list of test step objects and turns that list into a
 * fixed-width text report. GetDecodeResult walks the file one record at a time. For each record it
 * reads a header, builds a step object for the record's opcode and lets that object decode its own
 * body. Header records copy user, result, drive and barcode data into form fields. GetTextLog must
 * run after the decode, because its banner is built from those fields before it walks the list in
 * file order. Dump-type opcodes are appended without a frame, and every other step gets a numbered
 * block with start and end times and its own log text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;

namespace NorteVex.BLBViewForms
{
    /// <summary>
    /// バイナリログビューアのメインクラス
    /// </summary>
    public partial class BLBViewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// テキストログ作成用メソッド
        /// </summary>
        /// <param name="alDecodeResults">テストシーケンスのArrayList</param>
        /// <returns>作成されたテキスト</returns>
        public System.Text.StringBuilder GetTextLog(string CurrentVersion, ref System.Collections.ArrayList alDecodeResults, int SecurityLevel)
        {
            // s collects the whole report and is handed back to the caller at the end.
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            HDDTestSequence.HDDTests hdt;
            NorteVex.Common.HDDInfoStruct hi;
            // One buffer is passed by ref to every SMART error log step in this call, so what one
            // such step stores in it is visible to the next.
            System.Text.StringBuilder stbSMARTEnvTmpTarget = new System.Text.StringBuilder();


            // The banner width comes from fixed literal padding, so the closing bar of the version
            // line only lines up for a version string of the expected length.
            s.Append(" +-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*+\r\n");
            s.Append(" |            This Text was Decoded by VelviBex Ver." + CurrentVersion + "                |\r\n");
            s.Append(" +-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*+\r\n");
            // The header log reads m_Hddinfo, m_TotalResult, m_UserInfo and m_barCode, which
            // GetDecodeResult fills, so the decode has to run first or the fields keep their
            // earlier values.
            NorteVex.HDDTestSequence.BinaryDecode bd = new NorteVex.HDDTestSequence.BinaryDecode();
            // This uses the form field m_SecurityLevel. The SecurityLevel parameter reaches only
            // the defect map and SMART error log cases below.
            bd.SecurityLevel = m_SecurityLevel;
            s.Append(bd.GetHeaderLog(m_Hddinfo, m_TotalResult, m_UserInfo, m_barCode));

            // rslt is scratch space: each case that needs a status sets it from its own step just
            // before passing it on.
            int rslt = 0;
            // cnt numbers framed steps only; dump steps leave it unchanged, so the first framed
            // step is printed as [1] even when header records come before it.
            int cnt = 1;
            uint opcode = 0;
            string endt = "";
            // isInit makes the test mode box print once, just before the first framed step; if
            // every record is a dump step, the box is never printed.
            bool isInit = false;
            for (int i = 0; i < alDecodeResults.Count; i++)
            {
                string et = "";
                // Each element must be an HDDTests. The casts below also need the runtime type
                // that matches the opcode, or the cast throws InvalidCastException.
                hdt = (NorteVex.HDDTestSequence.HDDTests)alDecodeResults[i];
                // Every step gets the form's security level before any of its log methods run.
                hdt.SecurityLevel = m_SecurityLevel;

                // hi starts from the drive info decoded from the file. Two opcodes then overwrite
                // parts of it with values the step itself carries, before it goes back to the step
                // through SetHddinfo.
                hi = m_Hddinfo;
                opcode = hdt.m_uiOrigCode;
                // 0xF0F6 is 61686, the same opcode that the Check Defect Map Entry Count case
                // below handles; only the RDM entry count is taken from the step.
                if(opcode == 0xF0F6)
                {
                    hi.ulRDMEntryCount = ((NorteVex.ATATestSequence.CheckDefectMapEntryCount)hdt).GetHddinfo().ulRDMEntryCount;
                }
                else if (opcode == 0xF0F7)
                {
                    // 0xF0F7 is 61687, the opcode of the Check Temperature Sensor case; only the
                    // high and low temperature fields are taken from the step.
                    hi.sTempHigh = ((NorteVex.ATATestSequence.CheckDefectMapEntryCount)hdt).GetHddinfo().sTempHigh;
                    hi.sTempLow = ((NorteVex.ATATestSequence.CheckDefectMapEntryCount)hdt).GetHddinfo().sTempLow;
                }
                // SetHddinfo runs before GetStepResultStruct and before any log call, so every log
                // this step writes sees the adjusted drive info.
                hdt.SetHddinfo(hi);
                // sr supplies the start and end times printed around framed steps.
                NorteVex.Common.StepResultStruct sr = hdt.GetStepResultStruct();


                // Opcodes in the list below are appended raw: no frame, no step number, no end
                // line and no elapsed time.
                bool isDumpStep = false;
                switch (opcode)
                {
                    // Of these, 0xF000, 0xF001, 0xF002, 0xF004, 0xF005, 0xF100, 61712 and 61728
                    // have no branch in the block below, so they add no text to the report.
                    case 61440:/*  0xF000 */
                    case 61443:/*  0xF003 */
                    case 61953:
                    case 61954:
                    case 61445:/*  0xF005 */
                    case 61442:/* 0xF002 */
                    case 61441:/*  0xF001 */
                    case 61444:/*  0xF004 */
                    case 61728:
                    case 61712:
                    case 61696:/*  0xF100 */
                    case 61584:/*  0xF090 */
                    case 61632:/*  0xF0C0 */
                    case 61446:
                    case 61447:
                    case 61685:
                    case 61684:
                    case 61690:
                        isDumpStep = true;
                        break;
                }
                // The checks below are plain ifs on distinct values, so at most one of them
                // appends text for a given step.
                if (isDumpStep)
                {
                    if(opcode == 61443)
                    {
                        s.Append(((NorteVex.ATATestSequence.IdentifyCheck)hdt).GetIdentifyCheckDump());
                    }
                    if(opcode == 61953)
                    {
                        s.Append(((NorteVex.SCSITestSequence.InquiryCheck)hdt).GetInquiryCheckDump());
                    }
                    if(opcode == 61954)
                    {
                        s.Append(((NorteVex.SCSITestSequence.ModeSenseDump)hdt).GetModeSenseDump());
                    }
                    if (opcode == 61584)
                    {
                        s.Append(((NorteVex.HDDTestSequence.ResultCheck)hdt).GetResultCheckLog());
                        s.Append("\r\n");
                    }
                    if (opcode == 61632)
                    {
                        /* ATA Falab Request */
                        s.Append(((NorteVex.ATATestSequence.FALABRequest)hdt).GetFALABRequestLog());
                        s.Append(((NorteVex.ATATestSequence.FALABRequest)hdt).GetCommandHistoryLast5());
                    }
                    if(opcode == 61446)
                    {
                        s.Append(((NorteVex.ATATestSequence.CheckDataBus)hdt).CompareLogHeader());
                        s.Append(((NorteVex.ATATestSequence.CheckDataBus)hdt).CompareLogOut());
                    }
                    if(opcode == 61447)
                    {
                        // A fresh ATATests receives the entries of the step's command list, and
                        // its GetCommandHistoryLast5 formats them; hdt itself is not cast for this
                        // opcode.
                        NorteVex.ATATestSequence.ATATests a = new NorteVex.ATATestSequence.ATATests();
                        a.m_alCommandLIst.AddRange(hdt.m_alCommandLIst);
                        s.Append(a.GetCommandHistoryLast5());
                    }
                    if(opcode == 61685)
                    {
                        // The flag passed here comes from m_Hddinfo as decoded from the file, not
                        // from the adjusted copy hi.
                        s.Append(((NorteVex.ATATestSequence.ATASwitchSMARTErrorLogging)hdt).GetDCOResultMessage(m_Hddinfo.bDisableErrLog));
                    }
                    if (opcode == 61684)
                    {
                        s.Append(hdt.GetReadReservedAreaErrorLog());
                        s.Append(hdt.GetCommandHistoryLast5());
                    }
                    if (opcode == 61690)
                    {
                        // bIsDisable is fixed at true, so GetSecurityStatusLog always receives
                        // true from this call.
                        bool bIsDisable = true;
                        s.Append(((NorteVex.ATABrilanixTestSequence.AuthenticationSecurity)hdt).GetSecurityStatusLog(bIsDisable));
                    }
                    if(opcode == 61691)
                    {
                        s.Append(((NorteVex.ATATestSequence.DumpLBA_NFF)hdt).output_LBA());
                    }



                    if (opcode == 62209)
                    {
                        s.Append(((NorteVex.ATATestSequence.AppleINDYSimulation)hdt).output_LBA());
                    }
                    if (opcode == 61601)
                    {
                        s.Append(((NorteVex.ATATestSequence.ChangeMAXLBA)hdt).output());
                    }
                    // continue skips the test mode box, the frame, the counter and the end line
                    // for every dump step.
                    continue;
                }
                /*  Turn on this flag after outout of "Test Mode".  */
                if (isInit == false)
                {
                    // The flag is set before the box is written, so the box appears only once per
                    // call.
                    isInit = true;

                    /* Get the Test Mode Name */
                    string tModeName = "";
                    // A TestMode of "3" takes its name from ScriptName. Any other value must parse
                    // as a byte (0 to 255), or Convert.ToByte throws.
                    if (m_TotalResult.TestMode == "3")
                    {
                        tModeName = m_TotalResult.ScriptName;
                    }
                    else
                    {
                        NorteVex.Common.TestCondition tco = new NorteVex.Common.TestCondition();
                        tModeName = tco.GetTestModeName(Convert.ToByte(m_TotalResult.TestMode), 0);

                    }
                    tModeName = "Test Mode : " + tModeName;
                    // Align gets width 85 so the text fits between the two bars of the box drawn
                    // next.
                    tModeName = NorteVex.Common.PartialString.Align(tModeName, 85);

                    /* Common header output */
                    s.Append("    +-------------------------------------------------------------------------------------+\r\n");
                    s.Append("    |" + tModeName + "|\r\n");
                    s.Append("    +-------------------------------------------------------------------------------------+\r\n");

                }

                s.Append(" ==============================================================================================\r\n");
                // The step line holds the number in brackets, then the step name left-aligned in a
                // 56-character field, then the start time formatted as MM/dd/yyyy HH:mm:ss.
                s.Append("    [" + cnt + "] " + string.Format("{0,-56:0}", GetTestStepName(opcode, hdt)) + "  Started  :" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", sr.TestStartTime) + "\r\n");
                s.Append(" ----------------------------------------------------------------------------------------------\r\n");
                // Each case casts hdt to the type that matches its opcode and appends that step's
                // text. Opcodes 61450 and 61697 get the frame with an empty body.
                switch (opcode)
                {
                    case 61450:
                    case 61697:
                        break;

                    case 61537: /* Check Head BER */
                        s.Append(((NorteVex.ATATestSequence.CheckHeadBER)hdt).GetHeadBERErrorLog());
                        break;

                    case 61536: /* Check CHead AMP  */
                        // The step's own m_Status is read and passed back into its log method as
                        // the result to report.
                        rslt = ((NorteVex.ATATestSequence.CHeadAmp)hdt).m_Status;
                        s.Append(((NorteVex.ATATestSequence.CHeadAmp)hdt).GetHeadAmpLog(rslt));
                        break;

                    case 61504: /* Defect Map Test (Check Reassign and RRER Test) */
                        // Three sections are appended in this order: the defect map log, the
                        // reassign error log, and then the error position dump.
                        s.Append(((NorteVex.ATATestSequence.CheckDefectMapTest)hdt).GetDefectMapLog(1, SecurityLevel));
                        s.Append(((NorteVex.ATATestSequence.CheckDefectMapTest)hdt).GetReaErrorLog());
                        s.Append(((NorteVex.ATATestSequence.CheckDefectMapTest)hdt).GetErrorPositionDump());
                        break;

                    case 61474:         /* RTN/STS  */
                        s.Append(((NorteVex.ATATestSequence.SMARTRTNSTS)hdt).GetSMARTStatusLog());
                        break;

                    case 61472: /* SMART Read Attribute */
                        // Seven SMART attribute sections are appended in a fixed order; moving
                        // these lines changes the order of the report.
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetSMARTStandardLog());
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetSMARTTorbetixLog());
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetSeekErrorLog());
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetSMARTLog());
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetATIHeaderLog());
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetSQZlog());
                        s.Append(((NorteVex.ATATestSequence.SMARTRDATTRI)hdt).GetTFClog());
                        break;


                    case 61476:
                    case 61477: /* SMART READ ERROR LOG */
                        ((NorteVex.ATATestSequence.SMARTRDERRLOG)hdt).GetSMARTELog(ref s, ref stbSMARTEnvTmpTarget, SecurityLevel);
                        break;

                    case 61473: /* SMART READ SELF-TEST LOG */
                        s.Append(((NorteVex.ATATestSequence.SMARTRDLOGSEC)hdt).GetSelfTestLog());
                        break;

                    case 61520: /* Servo Check */
                        rslt = ((NorteVex.ATATestSequence.ServoCheck)hdt).m_Status;
                        // For edition "S" the step's security level is set to 0 before its log is
                        // built, which overrides the value set at the top of the loop.
                        if (m_UserInfo.VelviBex_Edition == "S")
                        {
                            ((NorteVex.ATATestSequence.ServoCheck)hdt).SecurityLevel = 0;
                        }
                        s.Append(((NorteVex.ATATestSequence.ServoCheck)hdt).GetServoLog(rslt));
                        // The calculation table is added only when the form's security level is 15
                        // or above.
                        if (m_SecurityLevel >= 15)
                        {
                            s.Append(((NorteVex.ATATestSequence.ServoCheck)hdt).GetServoCalcLog_TableLayOut());
                        }
                        break;

                    case 61478: /* SMART Short Test Result Log  */
                        s.Append(((NorteVex.ATATestSequence.SMARTSHORTTEST)hdt).GetSMARTSelfTestResultLog());
                        break;
                    case 61479: /* Drive Self Test Log Clear */
                        s.Append(((NorteVex.ATATestSequence.DriveSelfTestLogClear)hdt).GetDSTLogClearLog());
                        break;
                    case 61456: /* Sequential Read / Write Test */
                        s.Append(((NorteVex.ATATestSequence.ATAReadWriteTest)hdt).GetRWTestLog(GetTestStepName(opcode, hdt)));
                        // Elapsed time is end minus start. For example, a start of 10:00:00 and an
                        // end of 11:30:15 gives "1 hrs 30 min 15 sec". et is appended after the
                        // end line, not here.
                        TimeSpan datime = sr.TestEndTime.Subtract(sr.TestStartTime);
                        et = "                                ";
                        et = et + "Elapsed Time : ";
                        et = et + datime.Hours + " hrs ";
                        et = et + datime.Minutes + " min ";
                        et = et + datime.Seconds + " sec ";
                        et = et + "\r\n";

                        break;

                    case 61680: /* Spin Down/Up Test */
                        s.Append(((NorteVex.ATATestSequence.SpinDownUpTest)hdt).GetSpinDownUpTestLog());
                        break;

                    /***********************************************************************
                    *                         SCSI COMMAND                                   *
                    ***********************************************************************/
                    case 62034: /* SSB Log */
                        rslt = ((NorteVex.SCSITestSequence.SCSISSBLogTest)hdt).m_Status;
                        // m_EventLimit is raised to 10000 only for this call and set to 100
                        // afterward, whatever it held before. GetSSBLogText writes into s by ref.
                        GUI.Form1.m_EventLimit = 10000;
                        ((NorteVex.SCSITestSequence.SCSISSBLogTest)hdt).GetSSBLogText(rslt, ref s);
                        GUI.Form1.m_EventLimit = 100;
                        break;

                    case 61984:
                        rslt = ((NorteVex.SCSITestSequence.SCSISMARTData)hdt).m_Status;
                        s.Append(((NorteVex.SCSITestSequence.SCSISMARTData)hdt).GetSMARTLogText(rslt));
                        break;

                    case 61968: /* Sequential Read / Write Test */
                        s.Append(((NorteVex.SCSITestSequence.SCSIReadWriteTest)hdt).GetRWTestLog(GetTestStepName(opcode, hdt)));
                        // This builds the same elapsed-time text as the ATA sequential read/write
                        // case, from the same start and end fields.
                        TimeSpan datime1 = sr.TestEndTime.Subtract(sr.TestStartTime);
                        et = "                                ";
                        et = et + "Elapsed Time : ";
                        et = et + datime1.Hours + " hrs ";
                        et = et + datime1.Minutes + " min ";
                        et = et + datime1.Seconds + " sec ";
                        et = et + "\r\n";

                        break;
                    case 62016: /* Log Sense Test */
                        rslt = ((NorteVex.SCSITestSequence.SCSILogSenseTest)hdt).m_Status;
                        s.Append(((NorteVex.SCSITestSequence.SCSILogSenseTest)hdt).GetLogSenseTestLog(rslt));
                        break;


                    case 62048: /* Defect Data (Translate Address) */
                        rslt = ((NorteVex.SCSITestSequence.SCSIDefectData)hdt).m_Status;
                        s.Append(((NorteVex.SCSITestSequence.SCSIDefectData)hdt).GetDefectMapLog(rslt));
                        break;

                    case 62001: /* Drive Self Test */
                        rslt = ((NorteVex.SCSITestSequence.SCSIDriveSelfTest)hdt).m_Status;
                        s.Append(((NorteVex.SCSITestSequence.SCSIDriveSelfTest)hdt).GetDSTResultText(rslt));
                        break;

                    case 62000: /* Check Self-Test Log Test */
                        rslt = ((NorteVex.SCSITestSequence.SCSICheckSelfTestLog)hdt).m_Status;
                        s.Append(((NorteVex.SCSITestSequence.SCSICheckSelfTestLog)hdt).GetSelfTestResultText(rslt));
                        break;

                    case 61552: /* Scratch Check */
                        rslt = ((NorteVex.SCSITestSequence.SCSIScratchCheck)hdt).m_Status;
                        s.Append(((NorteVex.SCSITestSequence.SCSIScratchCheck)hdt).GetScratchLog());
                        break;

                    case 62064: /* Servo Check */
                        // The step's m_Status is read and passed back into its own log method.
                        s.Append(((NorteVex.SCSITestSequence.SCSIServoCheck)hdt).GetServoCheckLog(((NorteVex.SCSITestSequence.SCSIServoCheck)hdt).m_Status));
                        break;

                    case 62080: /* Head Amp */
                        s.Append(((NorteVex.SCSITestSequence.SCSIHeadAmp)hdt).GetHeadAmpLog(((NorteVex.SCSITestSequence.SCSIHeadAmp)hdt).m_Status));
                        break;

                    case 62096: /* Write Abort Check */
                        s.Append(((NorteVex.SCSITestSequence.SCSIWriteAbortCheck)hdt).GetWriteAbortCheckLog());
                        break;

                    case 62112: /* Format Unit */
                        s.Append(((NorteVex.SCSITestSequence.SCSIFormatUnit)hdt).GetFormatUnitLog());
                        break;

                    case 62128: /* Firmware Update */
                        // The status is fetched first and then passed to the log method of the
                        // same step.
                        uint scsiStatus = ((NorteVex.SCSITestSequence.SCSIFirmwareUpdate)hdt).GetStatus();
                        s.Append(((NorteVex.SCSITestSequence.SCSIFirmwareUpdate)hdt).GetSCSIFirmwareUpdateLog(scsiStatus));
                        break;

                    case 62160: /* Sequential Read Long */
                        s.Append(((NorteVex.SCSITestSequence.SCSISeqReadLongSpc)hdt).GetPunctureData());
                        break;

                    case 62176: /* Spin Down/Up Test */
                        s.Append(((NorteVex.SCSITestSequence.SCSISpinDownUpTest)hdt).GetSpinDownUpTestLog());
                        break;

                    case 61568: /* Format User Area */
                        // 61568 and 61569 are handled the same way, both through FormatUserArea.
                        s.Append(((NorteVex.ATATestSequence.FormatUserArea)hdt).GetFormatUserAreaLog());
                        break;

                    case 61569: /* Format User Area */
                        s.Append(((NorteVex.ATATestSequence.FormatUserArea)hdt).GetFormatUserAreaLog());
                        break;

                    case 61600: /* Firmware Update */
                        uint ufStatus = ((NorteVex.ATATestSequence.CFirmwareUpdate)hdt).GetStatus();
                        s.Append(((NorteVex.ATATestSequence.CFirmwareUpdate)hdt).GetFirmwareUpdateLog(ufStatus));
                        break;

                    case 61480: /* SMART Long Test Result Log   */
                        s.Append(((NorteVex.ATATestSequence.SMARTLONGTEST)hdt).GetSMARTSelfTestResultLog());
                        break;

                    case 61505: /* Check Defect Map with Reassign Check and Repair */
                        {
                            // irtn, rslt and repairFlag are read from the step and passed in the
                            // order flag, result, return code.
                            int irtn = ((NorteVex.ATATestSequence.CheckDefectMapWithRepairTest)hdt).irtn;
                            int rslt_ = ((NorteVex.ATATestSequence.CheckDefectMapWithRepairTest)hdt).rslt;
                            double rflag = ((NorteVex.ATATestSequence.CheckDefectMapWithRepairTest)hdt).repairFlag;
                            s.Append(((NorteVex.ATATestSequence.CheckDefectMapWithRepairTest)hdt).GetRDMRepairLog(rflag, rslt_, irtn));
                        }

                        break;
                    case 61506: /* Check Defect Map with RHE Repair */
                        {
                            // The same three fields as the repair case above are read here and
                            // passed in the same order to the RHE log.
                            int irtn = ((NorteVex.ATATestSequence.CheckDefectMapWithRHERepair)hdt).irtn;
                            int rslt_ = ((NorteVex.ATATestSequence.CheckDefectMapWithRHERepair)hdt).rslt;
                            double rflag = ((NorteVex.ATATestSequence.CheckDefectMapWithRHERepair)hdt).repairFlag;
                            s.Append(((NorteVex.ATATestSequence.CheckDefectMapWithRHERepair)hdt).GetRHERepairLog(rflag, rslt_, irtn));
                        }

                        break;

                    case 61616: /* Check Reassign Error */
                        // SetStepResultCodeAndMsg runs before GetErrorLog and before GetResultCode
                        // is read at the end of the loop.
                        rslt = (int)((NorteVex.ATATestSequence.CheckReassignErrorLog)hdt).ResultStatus;
                        ((NorteVex.ATATestSequence.CheckReassignErrorLog)hdt).SetStepResultCodeAndMsg(rslt);
                        s.Append(((NorteVex.ATATestSequence.CheckReassignErrorLog)hdt).GetErrorLog());

                        break;

                    case 61648: /* SMART Attribute Log Clear */
                        // The clear status is read from the step's iClearStatus field and passed
                        // to its own log method.
                        int rslsa = ((NorteVex.ATATestSequence.SMARTAttriLogClear)hdt).iClearStatus;
                        s.Append(((NorteVex.ATATestSequence.SMARTAttriLogClear)hdt).GetSMARTClearLog(rslsa));
                        break;

                    case 61664: /* SMART Log Clear */
                        int rslal = ((NorteVex.ATATestSequence.SMARTLogClear)hdt).iClearStatus;
                        s.Append(((NorteVex.ATATestSequence.SMARTLogClear)hdt).GetSMARTClearLog(rslal));
                        break;
                    case 61681:
                        s.Append(((NorteVex.ATATestSequence.EvveniaDump)hdt).GetEvveniaDumpLog());
                        break;  
                    case 61682: /* SetFeatures */
                        s.Append(((NorteVex.ATATestSequence.SetFeaturesTest)hdt).GetSetFeaturesLog());
                        break;  
                    case 61683: /* SetFeaturesVenderSpecific */
                        s.Append(((NorteVex.ATATestSequence.SetVendorFeatureTest)hdt).GetSetFeaturesLog());
                        break;  
                    case 61490: /* Display All Secret Log Events */
                        s.Append(((NorteVex.ATATestSequence.CheckEventLogTest)hdt).GetCheckEventLog());
                        break;
                    case 61507: /* Check Defect Map Reassign entry of Secret Log */
                        s.Append(((NorteVex.ATATestSequence.CheckDefectMapReassignEntryTest)hdt).GetReassignEntryLog());
                        break;
                    case 61686: /* Check Defect Map Entry Count */
                        {

                            // uiResultStatus goes through int and back to uint. The unchecked
                            // casts keep the bits, so large values come back unchanged.
                            rslt = (int)((NorteVex.ATATestSequence.CheckDefectMapEntryCount)hdt).uiResultStatus;
                            s.Append(((NorteVex.ATATestSequence.CheckDefectMapEntryCount)hdt).GetCheckResultMessage((uint)rslt));
                            break;
                        }
                    case 61687: /* Check Temperature Sensor */
                        rslt = (int)((NorteVex.ATATestSequence.CheckTemperatureTest)hdt).uiResultStatus;
                        s.Append(((NorteVex.ATATestSequence.CheckTemperatureTest)hdt).GetCheckResultMessage((uint)rslt));
                        break;
                    case 61688: /* Check Ding */
                        s.Append(((NorteVex.ATATestSequence.CheckDingTest)hdt).GetLog_JudgeResult());
                        break;
                    case 61689: /* Check Sustained transfer rate */
                        s.Append(((NorteVex.ATATestSequence.CheckSustainedTransferRate)hdt).GetSustaineLog());
                        break;
                    /***********************************************************************
                    *					NFF COMMAND								                       *
                    ***********************************************************************/
                    case 61691:/* NFF */
                        // 61691 is not in the dump list, so it gets a numbered frame here.
                        s.Append(((NorteVex.ATATestSequence.DumpLBA_NFF)hdt).output_LBA());
                        break;
                    /***********************************************************************
                    *					Change MAX LBA COMMAND								           *
                    ***********************************************************************/
                    case 61601:/* Change MAX LBA Command */
                        // 61601 is not in the dump list either, so it is printed inside a frame.
                        s.Append(((NorteVex.ATATestSequence.ChangeMAXLBA)hdt).output());
                        break;
                    /***********************************************************************
                    *					Check Event and RDM								               *
                    ***********************************************************************/
                    case 61508:/* Check Event and RDM */
                        s.Append(((NorteVex.ATATestSequence.CheckEventandRDM)hdt).ShowReultLog());
                        break;
                    case 61602:/* Write Binary Image */
                        s.Append(((NorteVex.ATATestSequence.WriteBinayImage)hdt).ShowReultLog());
                        break;
                    case 61603:
                        s.Append(((NorteVex.ATATestSequence.SecuritySetPasswordExecute)hdt).ShowReultLog());
                        break;
                    case 61604:
                        s.Append(((NorteVex.ATATestSequence.SecurityDisablePasswordExecute)hdt).ShowReultLog());
                        break;
                    case 61605:
                        s.Append(((NorteVex.ATATestSequence.SecurityErase)hdt).ShowReultLog());
                        break;

                    case 61693:
                        s.Append(((NorteVex.ATATestSequence.CheckFeaturing)hdt).ShowReultLog());
                        break;
                    /* Check Unrecoverable LBA */
                    case 61509:
                        s.Append(((NorteVex.ATATestSequence.CheckUnrecoverableLBA)hdt).ShowReultLog());
                        break;
                    /* Clear Target LBA */
                    case 61510:
                        s.Append(((NorteVex.ATATestSequence.ClearTargetLBA)hdt).ShowReultLog());
                        break;
                    /*  Check Buffer Fill Verify with Write */
                    case 61511:
                        s.Append(((NorteVex.ATATestSequence.CheckBufferFillVerifyWithWrite)hdt).ShowReultLog());
                        break;

                    /* Read/Write DMA Test */
                    case 61512:
                        s.Append(((NorteVex.ATATestSequence.ReadWriteDMATest)hdt).ShowReultLog());
                        break;

                    case 62208:
                        s.Append(((NorteVex.ATATestSequence.TelreraScreening)hdt).GetTelreraScreeningLog());
                        break;

                    case 62209:
                        // 62209 also gets a framed block here, because the dump list does not
                        // include it.
                        s.Append(((NorteVex.ATATestSequence.AppleINDYSimulation)hdt).output_LBA());
                        break;

                    case 62210: /* SMART Screening */
                        s.Append(((NorteVex.ATATestSequence.SMARTScreening)hdt).ShowReultLog());
                        break;


                    default: hdt = null; break;
                }
                // cnt advances after the body, so the next framed step gets the next number.
                cnt++;
                // m_iRsltCode is a form field, so after the loop it holds the result code of the
                // last framed step.
                m_iRsltCode = hdt.GetResultCode();
                // A result code of 2 prints "Skipped" and any other code prints "Completed", both
                // followed by the step's end time.
                if (m_iRsltCode == 2)
                {
                    endt = "Skipped  :" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", sr.TestEndTime);
                }
                else
                {
                    endt = "Completed:" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", sr.TestEndTime);
                }
                s.Append(" ----------------------------------------------------------------------------------------------\r\n");
                // Align gets width 94 for the end line.
                s.Append(NorteVex.Common.PartialString.Align(endt, 94) + "\r\n");
                // et is reset at the top of each pass, so it is empty except after the two
                // sequential read/write cases.
                s.Append(et);

            }
            // A closing rule follows the last step; with an empty list, the report holds only the
            // banner, the header log and this rule.
            s.Append(" ==============================================================================================\r\n");
            return s;
        }

        /// <summary>
        /// デコード用メソッド
        /// </summary>
        /// <param name="strPath">デコードするﾊﾞｲﾅﾘﾌｧｲﾙ</param>
        /// <returns>デコード時に作成されたﾃｽﾄｼｰｹﾝｽの格納ﾘｽﾄ</returns>
        public ArrayList GetDecodeResult(string strPath)
        {
            // ReadLogHeader fills these for each record. hstge is used below to step to the next
            // record, and opcode chooses the decoder.
            uint hstge = 0;
            uint opcode = 0;
            uint testmode = 0;
            uint dataRcd = 0;
            FileStream fs;
            long bigPos = 0;
            NorteVex.HDDTestSequence.HDDTests ste;
            // The list keeps decoded steps in file order, which is the order GetTextLog prints
            // them in.
            ArrayList alDecodeResults = new ArrayList();

            if (System.IO.File.Exists(strPath))
            {
                // The file is opened with read access only. A missing file gives an empty list,
                // not an exception.
                fs = new FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                BinaryReader BR = new BinaryReader(fs);
                // Each pass handles one record and ends with the stream either at the next record
                // or at the end, which stops the loop.
                while (BR.BaseStream.Position < BR.BaseStream.Length)
                {

                    // bigPos marks where the record starts so the stream can be reset after
                    // decoding.
                    bigPos = fs.Position;
                    NorteVex.Common.BinaryLogFile bf = new NorteVex.Common.BinaryLogFile();
                    bf.ReadLogHeader(ref hstge, ref opcode, ref testmode, ref dataRcd, fs);

                    // A null result means the opcode has no decoder. That record is not added to
                    // the list and is passed over by the seek logic below.
                    ste = GetDecodeBinObject(opcode);
                    if (ste != null)
                    {
                        // Storing the opcode on the step lets GetTextLog choose how to print it.
                        ste.m_uiOrigCode = opcode;
                        // The body is decoded from the current position, and hstge minus 16 is
                        // passed as its size.
                        ste.DecodeBinFile(fs, hstge - 16, testmode, dataRcd, opcode);
                        alDecodeResults.Add(ste);
                        // alComHistory is a form-level list that gains each step's commands. It is
                        // not cleared here, so a second decode adds to the first.
                        alComHistory.AddRange(ste.m_alCommandLIst);
                        // Header records copy their data into form fields, and GetTextLog later
                        // reads those fields for its banner.
                        switch (opcode)
                        {
                            case 61442: /* 0xF002 */
                                break;
                            case 61443: /* 0xF003 */
                                break;

                            case 61440: /* 0xF000 */
                                // The user info from this record fills m_UserInfo, which the
                                // version check in the 0xF001 case reads.
                                m_UserInfo = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetUserInfo();
                                break;

                            case 61441: /* 0xF001 */
                                m_TotalResult = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetResultInfo();
                                if (Convert.ToDouble(m_UserInfo.VelviBex_Ver) < 1.64)
                                {
                                    m_UserInfo = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetUserInfo();
                                }
                                break;

                            case 61445: /* 0xF005 */
                                m_Hddinfo = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetHddinfo();
                                // Zone data comes from ziData, which the 0xF004 case sets. If that
                                // record comes later in the file, m_Hddinfo keeps the zone data
                                // held from before.
                                m_Hddinfo.ziData = ziData;
                                break;
                            case 61444: /* 0xF004 */
                                ziData = ((NorteVex.ATATestSequence.CZoneInformation)ste).m_ziData;
                                break;

                            case 61728:
                                m_barCode = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetBarCodeInfo();
                                break;



                            // A 0xF100 record sets result, user, drive and barcode data all at
                            // once.
                            case 61696: /* 0xF100 */ /* backward compatibility */
                                m_TotalResult = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetResultInfo();
                                m_UserInfo = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetUserInfo();
                                m_Hddinfo = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetHddinfo();
                                m_barCode = ((NorteVex.HDDTestSequence.BinaryDecode)ste).GetBarCodeInfo();
                                break;
                        }
                    }
                    // smaPos is the number of bytes read for this record (header plus body), and
                    // seeking back by it returns the stream to bigPos.
                    long smaPos = fs.Position - bigPos;        //現在の位置-始めに記憶したもの
                    fs.Seek(smaPos * -1, System.IO.SeekOrigin.Current);    //始めに記憶したポジションに戻す

                    // For example, a record at 100 with hstge 64 in a 1000-byte file: 1000-101=899
                    // is over 64, so the stream skips 64 to 164. If only 49 bytes were left, it
                    // would jump to the end instead.
                    if (fs.Length - (fs.Position + 1) > hstge)
                    {
                        // An hstge of 0 jumps to the end, so a zero length in a header stops the
                        // decode.
                        if (hstge == 0) { fs.Seek(0, System.IO.SeekOrigin.End); }
                        else if (smaPos > hstge)
                        {
                            // If decoding read past hstge (say 80 bytes against 64), the stream
                            // advances by what was read, to 180 in the example.
                            fs.Seek(smaPos, System.IO.SeekOrigin.Current);
                        }
                        else
                        {
                            fs.Seek(hstge, System.IO.SeekOrigin.Current);
                        }
                    }
                    else
                    {
                        // When no more than hstge bytes remain after the record start, the stream
                        // moves to the end and the loop stops.
                        fs.Seek(fs.Length - fs.Position, System.IO.SeekOrigin.Current);
                    }
                }
                // The reader is closed before the stream it wraps.
                BR.Close();
                fs.Close();
            }

            return alDecodeResults;
        }

    }
}
