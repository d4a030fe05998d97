/*
 * Maps each step name in a port's test sequence either to a flow-control action or to a new drive
 * test object, with one table for ATA ports and one for SCSI ports. SetLoopCounter must run first:
 * it stores loop counts in Spec2 and resolved jump targets in Spec3 of each LOOP and GOTO step.
 * The two setup methods later read and decrement those fields and move the step index nTest, which
 * the caller passes by ref. Port numbers are 1-based and become 0-based indexes into
 * ListTestCondition and the per-port arrays. Judge_GoNoGo_Condition_OR checks hex error-code
 * conditions against a list of codes, and SaveTextStepHeader writes a step's condition header to
 * the port's log.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.HDDTestSequence;
using NorteVex.ATATestSequence;
using NorteVex.SCSITestSequence;
using SelviNor;

namespace NorteVex.GUI
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Returns true when at least one '|'-separated term of Condition matches the error codes
        /// in alErrCode. A term is a hex code or a hex range "low-high", and a leading '!' negates
        /// it. Terms are checked left to right and the first true term ends the search.
        /// </summary>
        bool Judge_GoNoGo_Condition_OR(string Condition, ArrayList alErrCode)
        {
            bool sts = false; //for final result
            bool bit = false; //for Negaite, or not
            
            // Removing spaces first lets "03 | 10-1F" parse the same as "03|10-1F", so the hex
            // conversions below never see blanks.
            Condition = Condition.Replace(" ", "");

            string[] temp1;
            // Only the text before the first '=' is evaluated. Anything after it is ignored by
            // this method.
            temp1 = Condition.Split('=');

            string[] temp2;
            // Each element is one alternative, and the method's result is the OR of all of them.
            temp2 = temp1[0].Split('|');

            foreach (string temp_Condition in temp2)
            {
                // The negation flag must be reset for every term. sts needs no reset, because a
                // term that comes out true breaks the loop, so sts is always false when a new term
                // starts.
                bit = false;

                string[] temp3;
                // One element means a single code. Two or more mean a range, and only the first
                // two parts are used.
                temp3 = temp_Condition.Split('-');

                // A '!' anywhere in the first part marks the term as negated. It is stripped
                // before the hex conversion, which would otherwise throw on it.
                if (temp3[0].Contains("!"))
                {
                    bit = true;
                    temp3[0] = temp3[0].Replace("!", "");
                }

                if (temp3.Length == 1)
                {
                    // The code is parsed as hex, so "1A" means 26. ArrayList.Contains compares
                    // with Equals, so it matches only entries that are boxed UInt16 values equal
                    // to 26.
                    sts = alErrCode.Contains(Convert.ToUInt16(temp3[0], 16));
                }
                else
                {
                    // The foreach casts every entry to UInt16, so alErrCode must hold only UInt16
                    // values or the cast throws.
                    foreach (UInt16 err in alErrCode)
                    {
                        // Both bounds are inclusive. For "10-1F", codes 0x10 through 0x1F (16 to
                        // 31) match, and the first match stops the scan.
                        if (err >= Convert.ToUInt16(temp3[0].Trim(), 16) && err <= Convert.ToUInt16(temp3[1].Trim(), 16))
                        {
                            sts = true;
                            break;
                        }
                    }
                }

                // A negated term is true when nothing matched. With an empty alErrCode, every "!"
                // term is true and every plain term is false.
                if (bit)
                {
                    if (sts)
                    {
                        sts = false;
                    }
                    else
                    {
                        sts = true;
                    }
                }

                // Example: with errors {0x05} and "03|!10-1F", the term "03" gives false. The term
                // "!10-1F" finds no code in 16..31, gets flipped to true, and the loop stops with
                // true.
                if (sts)
                {
                    break;
                }
            }

            return sts;
        }

        /// <summary>
        /// Prepares the flow-control fields of a port's step list before the sequence runs. For
        /// each LOOP step it copies the repeat count from TestOption1 into Spec2. For each LOOP and
        /// GOTO step it puts the item index of its target label into Spec3. Running it again
        /// restores every loop count that the setup methods have decremented.
        /// </summary>
        int SetLoopCounter(int portNo)
        {
            int i;
            // portNo is 1-based, like the iPort argument of the setup methods, so port 1 uses
            // index 0.
            int portIndex = portNo - 1;

            // Step indices start at 1 and the loop stops at the last slot of the array when no
            // END step is found first.
            for (i = 1; i < ListTestCondition[portIndex].Length; i++)
            {
                if (ListTestCondition[portIndex][i].ItemName.ToUpper() == "LOOP" || ListTestCondition[portIndex][i].ItemName.ToUpper() == "GOTO")
                {
                    if (ListTestCondition[portIndex][i].ItemName.ToUpper() == "LOOP")
                    {
                        // Spec2 is the live repeat counter that the LOOP cases decrement.
                        // TestOption1 keeps the configured count, so the counter can be restored.
                        ListTestCondition[portIndex][i].Spec2 = ListTestCondition[portIndex][i].TestOption1;
                    }

                    // Spec1 holds the label number. GetItemNoFromLabelNo turns it into a step
                    // index within this port's list.
                    int labelItem = GetItemNoFromLabelNo((int)ListTestCondition[portIndex][i].Spec1, portNo);
                    // Spec3 is cleared first, so a label index outside the array leaves 0. The
                    // LOOP and GOTO cases treat 0 as "no jump" and simply continue.
                    ListTestCondition[portIndex][i].Spec3 = 0;
                    if (labelItem < ListTestCondition[portIndex].Length)
                    {
                        ListTestCondition[portIndex][i].Spec3 = labelItem;
                    }
                }
                else if (ListTestCondition[portIndex][i].ItemName.ToUpper() == "END")
                {
                    // Steps after the first END are not prepared, so a LOOP or GOTO placed after
                    // END keeps whatever Spec2 and Spec3 it already had.
                    break;
                }
            }
            // Always returns 0. The method has no failure path of its own.
            return 0;
        }

        /// <summary>
        /// Handles step nTest of ATA port iPort. The flow-control names END, LOOP, GOTO, LABEL,
        /// JUDGERST and REFLOGOUT are handled here and return a status without creating a test.
        /// Every other known name puts a new test object in RWTest and returns 0. IsReadWrite tells
        /// the caller whether that test is one of the read, write, verify or seek kinds. Unknown
        /// names return NOT_SUPPORTED and leave RWTest untouched.
        /// </summary>
        int SetATATestSequence(ref HDDTests RWTest, ref bool IsReadWrite, int iPort, string testItem, ref int nTest)
        {
            int iRet;
            int n = iPort - 1;
            // The flag is cleared on entry, so it is true only when a case below sets it.
            // Flow-control steps and non-media tests leave it false.
            IsReadWrite = false;
            LogFile logfile = new LogFile();
            StringBuilder sb = new StringBuilder();

            // A string switch is an exact, case-sensitive match, so step names must already be
            // upper case to reach a test case.
            switch (testItem)
            {
                // A blank step name ends the sequence in the same way as an explicit END.
                case "":
                    return TEST_END;
                case "END":
                    return TEST_END;
                case "LOOP":
                    // The loop jumps only while repeats remain and a valid label index was
                    // resolved. Once Spec2 reaches 0, execution falls through to the step after
                    // LOOP, and Spec2 stays 0 until SetLoopCounter runs again.
                    if (ListTestCondition[n][nTest].Spec2 > 0 && ListTestCondition[n][nTest].Spec3 > 0)
                    {
                        // The remaining count is padded to three digits, so 7 is logged as "<<
                        // Loop : 007 >>" before the jump.
                        sb.Append("                         << Loop : " + ListTestCondition[n][nTest].Spec2.ToString("000") + " >>\r\n");
                        sb.Append(" ==============================================================================================\r\n");
                        LogFile.SaveLog(ref m_ATAPort_sts[n].SaveFilePath, ref sb);

                        // The decrement must happen before nTest is reassigned, because both
                        // statements index the list with nTest.
                        ListTestCondition[n][nTest].Spec2--;

                        // Example: TestOption1 = 3 jumps back with Spec2 at 3, 2 and 1, logging
                        // 003, 002 and 001. The fourth time the LOOP step is reached, Spec2 is 0
                        // and execution moves on. With a label placed before the LOOP, the steps
                        // in between therefore run one more time than the configured count.
                        nTest = (int)ListTestCondition[n][nTest].Spec3;
                    }
                    return GOTO_NEXT_STEP;
                case "GOTO":
                    // Unlike LOOP, GOTO has no counter, so it jumps every time it is reached while
                    // Spec3 is non-zero.
                    if (ListTestCondition[n][nTest].Spec3 > 0)
                    {
                        sb.Append("                              << Goto >> \r\n");
                        sb.Append(" ==============================================================================================\r\n");
                        LogFile.SaveLog(ref m_ATAPort_sts[n].SaveFilePath, ref sb);

                        nTest = (int)ListTestCondition[n][nTest].Spec3;
                    }
                    return GOTO_NEXT_STEP;
                // A label is only a jump target that SetLoopCounter resolves. At run time it does
                // nothing.
                case "LABEL":
                    return GOTO_NEXT_STEP;
                case "JUDGERST":
                    {
                        // TestOption1 names the earlier step whose result is judged, and
                        // TestOption8string carries the condition text.
                        int stepNumber = (int)ListTestCondition[n][nTest].TestOption1;
                        string stepCondition = ListTestCondition[n][nTest].TestOption8string;

                        // nTest goes by ref, so JudgeResult can move the sequence position. Any
                        // non-zero result stops the whole test on this port.
                        iRet = JudgeResult(n, ref nTest, stepNumber, ref m_ATAStepResult, stepCondition);
                        if (iRet == 0)
                        {
                            return GOTO_NEXT_STEP;
                        }
                        else
                        {
                            return TEST_STOP;
                        }
                    }
                // REFLOGOUT is accepted as a no-op on ATA ports. The SCSI table has no such case
                // and returns NOT_SUPPORTED for it.
                case "REFLOGOUT":
                    return GOTO_NEXT_STEP;
                case "SEQVFY":
                case "OPTSEQVFY":
                    // The plain and OPT names share one test class. Every test constructor gets
                    // the shared m_diScan object plus this port's entries in m_ATAPortInfoData and
                    // m_ATAHdd_info.
                    RWTest = new ATASeqReadVfy(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    // break leads to the final return 0, which tells the caller that RWTest holds
                    // a new test to run.
                    break;
                case "RNDVFY":
                    RWTest = new ATARandomReadVfy(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "SEQRD":
                    RWTest = new ATASeqReadSct(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "SEQRDCOMP":
                case "OPTSEQRDCOMP":
                    RWTest = new ATASeqReadSctCmp(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "RNDRD":
                    RWTest = new ATARandomReadSct(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "SEQWT":
                    RWTest = new ATASeqWriteSct(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "RNDWT":
                    RWTest = new ATARandomWriteSct(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "RNDWTRDCOMP":
                    RWTest = new ATARandomWriteReadCompare(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;                    
                case "RNDRDWTRDCOMP":
                    RWTest = new ATARandomReadWriteReadCompare(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "FULLSTROKESEEK":
                    RWTest = new ATAFullStrokeSeekTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "BUTTERFLYSEEK":
                    RWTest = new ATAButterflySeekTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "CRESCENDOSEEK":
                    RWTest = new ATACrescendoSeekTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "SMARTATTRI":
                    // This constructor receives the port's drive info by ref, so it can write back
                    // into the m_ATAHdd_info entry. Most other constructors only take it as an
                    // argument.
                    RWTest = new SMARTRDATTRI(m_diScan, m_ATAPortInfoData[n], ref m_ATAHdd_info[n]);
                    break;
                case "OPTSMARTATTRI":
                    RWTest = new SMARTRDATTRISecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SMARTSTS":
                    RWTest = new SMARTRTNSTS(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSMARTSTS":
                    RWTest = new SMARTRTNSTSSecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SMARTLOG":
                    RWTest = new SMARTRDLOGSEC(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSMARTLOG":
                    RWTest = new SMARTRDLOGSECSecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SMARTERRLOG":
                    RWTest = new SMARTRDERRLOG(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSMARTERRLOG":
                    RWTest = new SMARTRDERRLOGSecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SMARTSHORT":
                case "OPTSMARTSHORT":
                    // Both the plain and the OPT short self-test names build the same class. The
                    // long self-test pair below does the same.
                    RWTest = new SMARTSHORTTEST(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SMARTLONG":
                case "OPTSMARTLONG":
                    RWTest = new SMARTLONGTEST(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SERVO":
                    RWTest = new ServoCheck(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSERVO":
                    RWTest = new ServoCheckSecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SCRATCH":
                    RWTest = new CheckScratchTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "HEADAMP":
                    RWTest = new CHeadAmp(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTHEADBER":
                    RWTest = new CheckHeadBER(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTHEADAMP":
                    RWTest = new CHeadAmpSecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "DEFMAP":
                    // The drive info goes by ref here too, so this test can also change the
                    // m_ATAHdd_info entry.
                    RWTest = new CheckDefectMapTest(m_diScan, m_ATAPortInfoData[n], ref m_ATAHdd_info[n]);
                    break;
                case "OPTDEFMAP":
                    RWTest = new CheckDefectMapTestSecoundTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "DATAERASE":
                // Two step names map to the same erase test.
                case "SECURITYERASE":
                    RWTest = new SecurityErase(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "INQWTRDCOMP":
                    RWTest = new ATAInqWriteReadCompare(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break; 
                case "HEALTHLOG":
                    RWTest = new HealthLog(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTRDMTOPDMMERGE":
                    RWTest = new CheckDefectMapWithRepairTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = false;
                    break;
                case "OPTFMTUSERAREA":
                    RWTest = new FormatUserArea(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = false;
                    break;
                case "OPTFMTCLEARRDM":
                    RWTest = new FormatClearRDM(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = false;
                    break;
                case "DSTLOGCLEAR":
                case "OPTDSTLOGCLEAR":
                    RWTest = new DriveSelfTestLogClear(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = false;
                    break;
                // This step reuses the sequential-write class from SEQWT and is also flagged as
                // read/write.
                case "OPTMBRERASE":
                    RWTest = new ATASeqWriteSct(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "OPTRDMWTREP":
                case "OPTWTABT":
                    RWTest = new CheckDefectMapWithRHERepair(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    IsReadWrite = false;
                    break;
                case "OPTFIRMWAREUPDATE":
                    // flexATAPortInfo goes by ref, so this test can change that shared field as
                    // well as its own state.
                    RWTest = new CFirmwareUpdate(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n], ref flexATAPortInfo);
                    break;
                case "OPTREASERRLOG":
                    RWTest = new CheckReassignErrorLog(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSMARTATTRILOGCLEAR":
                    RWTest = new SMARTAttriLogClear(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSMARTLOGCLEAR":
                    RWTest = new SMARTLogClear(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSPINDOWNUP":
                    RWTest = new SpinDownUpTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTEVVENIADUMP":
                    RWTest = new EvveniaDump(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSETFEATURES":
                    RWTest = new SetFeaturesTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSETVENDORFEATURES":
                    RWTest = new SetVendorFeatureTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTEVTLOG":
                    RWTest = new CheckEventLogTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTDEFMAPREASENTRY":
                    RWTest = new CheckDefectMapReassignEntryTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTTELRERASCREENING":
                    RWTest = new TelreraScreening(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTDEFMAPENTRYCOUNT":
                    RWTest = new CheckDefectMapEntryCount(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTTEMPERATURE":
                    RWTest = new CheckTemperatureTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTDINGJUDGE":
                    RWTest = new CheckDingTest(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSUSTAINTRANSFERRATE":
                    RWTest = new CheckSustainedTransferRate(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "DUMPLBANFF":
                    RWTest = new DumpLBA_NFF(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "FFSFLAGENABLE":
                    RWTest = new FFSFlagEnableCheck(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "RDPERFORMANCE":
                    // This is the only ATA test that also receives the form's SecurityLevel.
                    RWTest = new AppleINDYSimulation(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n], SecurityLevel);
                    break;
                case "MAXLBACHANGE":
                    RWTest = new ChangeMAXLBA(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SUNSPECIAL":
                    RWTest = new CheckEventandRDM(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "WTBINARYIMAGE":
                    RWTest = new WriteBinayImage(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "DISABLEPASSWORD":
                    RWTest = new SecurityDisablePasswordExecute(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SETPASSWORD":
                    RWTest = new SecuritySetPasswordExecute(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "RDMINMAXLBA":
                    RWTest = new CheckFeaturing(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OWTRAGETLBA":
                    RWTest = new CheckUnrecoverableLBA(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "CLEARTARGETSECTOR":
                    RWTest = new ClearTargetLBA(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "SMARTSCREENING":
                    RWTest = new SMARTScreening(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n] );
                    break;
                case "OPTSUSTAINSELECTED":
                    RWTest = new CheckSustainedTransferRateSelected(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTCOMPFILLDATA":
                    RWTest = new CheckBufferFillVerifyWithWrite(m_diScan, m_ATAPortInfoData[n], m_ATAHdd_info[n]);
                    break;
                case "OPTSEQDMA":
                case "OPTRNDDMA":
                case "OPTDMATEST":
                    // Three DMA step names share one test class.
                    RWTest = new ReadWriteDMATest(m_diScan,m_ATAPortInfoData[n], m_ATAHdd_info[n] );
                    break;
                default:
                    // Unknown names return without touching RWTest, so the caller must check for
                    // NOT_SUPPORTED before using RWTest.
                    return NOT_SUPPORTED;
            }

            return 0;
        }

        /// <summary>
        /// SCSI version of the ATA setup method, with the same return values and the same
        /// flow-control handling. It passes the shared m_aiTest object and the m_SCSI per-port
        /// arrays to each test, and JUDGERST here reads m_SCSIStepResult. Its set of supported
        /// names is smaller than the ATA set and differs from it in places, so a name valid for ATA
        /// may return NOT_SUPPORTED here.
        /// </summary>
        int SetSCSITestSequence(ref HDDTests RWTest, ref bool IsReadWrite, int iPort, string testItem, ref int nTest)
        {
            int iRet;
            int n = iPort - 1;
            // Cleared on entry, as in the ATA method, so only the cases that assign true report a
            // read/write test.
            IsReadWrite = false;
            LogFile logfile = new LogFile();
            StringBuilder sb = new StringBuilder();

            switch (testItem)
            {
                case "":
                    return TEST_END;
                case "END":
                    return TEST_END;
                case "LOOP":
                    // Same counter rule as ATA: jump only while Spec2 and Spec3 are both positive,
                    // and log the three-digit remaining count to this port's SCSI log file.
                    if (ListTestCondition[n][nTest].Spec2 > 0 && ListTestCondition[n][nTest].Spec3 > 0)
                    {
                        sb.Append("                         << Loop : " + ListTestCondition[n][nTest].Spec2.ToString("000") + " >>\r\n");
                        sb.Append(" ==============================================================================\r\n");
                        LogFile.SaveLog(ref m_SCSIPort_sts[n].SaveFilePath, ref sb);

                        // The decrement must come before the jump, because after the jump nTest
                        // points at the label step.
                        ListTestCondition[n][nTest].Spec2--;

                        nTest = (int)ListTestCondition[n][nTest].Spec3;
                    }

                    return GOTO_NEXT_STEP;
                case "GOTO":
                    // Jumps every time it is reached while a target index was resolved. A Spec3 of
                    // 0 falls through.
                    if (ListTestCondition[n][nTest].Spec3 > 0)
                    {
                        sb.Append("                              << Goto >> \r\n");
                        sb.Append(" ==============================================================================\r\n");
                        LogFile.SaveLog(ref m_SCSIPort_sts[n].SaveFilePath, ref sb);

                        nTest = (int)ListTestCondition[n][nTest].Spec3;
                    }
                    return GOTO_NEXT_STEP;
                case "LABEL":
                    return GOTO_NEXT_STEP;
                case "JUDGERST":
                    {
                        int stepNumber = (int)ListTestCondition[n][nTest].TestOption1;
                        string stepCondition = ListTestCondition[n][nTest].TestOption8string;

                        // Step results come from m_SCSIStepResult instead of the ATA array. A
                        // non-zero result stops the port's sequence.
                        iRet = JudgeResult(n, ref nTest, stepNumber, ref m_SCSIStepResult, stepCondition);
                        if (iRet == 0)
                        {
                            return GOTO_NEXT_STEP;
                        }
                        else
                        {
                            return TEST_STOP;
                        }
                    }
                case "SEQVFY":
                case "OPTSEQVFY":
                    RWTest = new SCSISeqReadVfy(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "SEQRD":
                    RWTest = new SCSISeqReadSct(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    // Unlike the ATA table, the SCSI sequential read is not flagged as read/write,
                    // while the SCSI random read below is.
                    IsReadWrite = false;
                    break;
                case "DEFMAP":
                    RWTest = new SCSIDefectData(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTDEFMAP":
                    RWTest = new SCSIDefectDataSecond(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SMARTATTRI":
                    RWTest = new SCSISMARTData(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSMARTATTRI":
                    RWTest = new SCSISMARTDataSecond(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "RNDVFY":
                    RWTest = new SCSIRandomReadVfy(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "RNDRD":
                    RWTest = new SCSIRandomReadSct(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    IsReadWrite = true;
                    break;
                case "SMARTSTS":
                    RWTest = new SCSILogSenseTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSMARTSTS":
                    RWTest = new SCSILogSenseSecondTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "HEADAMP":
                    RWTest = new SCSIHeadAmp(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTHEADAMP":
                    RWTest = new SCSIHeadAmpSecondTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTDELLPUNCTURE":
                    RWTest = new SCSISeqReadLongSpc(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSPINDOWNUP":
                    RWTest = new SCSISpinDownUpTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSMARTSHORT":
                    RWTest = new SCSIDSTFwdShort(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n] );
                    break;
                case "FULLSTROKESEEK":
                    RWTest = new SCSIFullStrokeSeekTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n] );
                    IsReadWrite = true;
                    break;
                case "BUTTERFLYSEEK":
                    RWTest = new SCSIButterflySeekTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n] );
                    IsReadWrite = true;
                    break;
                case "CRESCENDOSEEK":
                    RWTest = new SCSICrescendoSeekTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n] );
                    IsReadWrite = true;
                    break;
                case "RNDWTRDCOMP":
                    RWTest = new SCSIRandomWriteReadCompare(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    IsReadWrite = true;
                    break;                    
                case "SEQWT":
                    // On SCSI, sequential write uses this write-same class, and OPTMBRERASE below
                    // builds the same class.
                    RWTest = new SCSISeqWriteSame(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    IsReadWrite = true;
                    break;                    
                case "OPTRDMTOPDMMERGE":
                    RWTest = new SCSIFormatPGMerge(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SMARTERRLOG":
                    RWTest = new SCSISSBLogTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSMARTERRLOG":
                    RWTest = new SCSISSBLogSecondTest(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SERVO":
                    RWTest = new SCSIServoCheck(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSERVO":
                    RWTest = new SCSIServoCheckSecond(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SMARTLOG":
                    RWTest = new SCSICheckSelfTestLog(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTSMARTLOG":
                    RWTest = new SCSICheckSelfTestLogSecond(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SMARTSHORT":
                    RWTest = new SCSIDSTBackShort(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SMARTLONG":
                    RWTest = new SCSIDSTBackExtend(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "SCRATCH":
                    RWTest = new SCSIScratchCheck(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTREASERRLOG":
                    RWTest = new SCSIReassignErrorLog(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTFMTFASTSRV":
                case "OPTFMTUSERSRV":
                case "OPTFMTUSERAREA":
                    // Three format step names share one format class.
                    RWTest = new SCSIFormatUnit(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n]);
                    break;
                case "OPTFIRMWAREUPDATE":
                    // flexSCSIPortInfo goes by ref, so the firmware update test can change that
                    // shared field.
                    RWTest = new SCSIFirmwareUpdate(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n], ref flexSCSIPortInfo);
                    break;
                case "OPTMBRERASE":
                    RWTest = new SCSISeqWriteSame(m_aiTest, m_SCSIPortInfoData[n], m_SCSIHdd_info[n] );
                    IsReadWrite = true;
                    break;
                default:
                    // As in the ATA table, an unknown name leaves RWTest unchanged and returns
                    // NOT_SUPPORTED.
                    return NOT_SUPPORTED;
            }
            return 0;
        }

        
        /**************************************************************************************
         Function: SaveTextStepHeader
         Description: This function saves the headers of the step to the textlogfile 
         Parameter:
            HDDInfoStruct hdd_info - The data of the HDD being tested
            int iPortNum  - The port number of test
            int iType - The test type of th step
            int iTestNumber - The number of the step in the test sequence
            HDDTests hddTest - The object defining the specific test method of the step being tested.
            TestConditionStruct TCS - The TestConditions to be passed on to the HDDTest
            PortStatusStruct port_sts - where to save the log file
         Return:
            none		
         **************************************************************************************/
        private void SaveTextStepHeader(NorteVex.Common.HDDInfoStruct hdd_info, int iPortNum, bool isReadWrite, int iType, int iTestNumber, ref NorteVex.HDDTestSequence.HDDTests hddTest, ref NorteVex.Common.TestConditionStruct TCS, ref NorteVex.Common.PortStatusStruct port_sts)
        {
            // The header text is built in a fresh builder, so nothing from an earlier step is
            // carried into it.
            StringBuilder strbuild_cndtn = new StringBuilder();

            // hddTest must already be constructed, because its end time and start time are read
            // here. isReadWrite is the flag that the setup methods return, and it is passed to
            // LogFile.Condition together with SecurityLevel.
            strbuild_cndtn.Append(NorteVex.Common.LogFile.Condition(iPortNum, TCS, iTestNumber, isReadWrite, iType, hddTest.m_iEndTimeSec, hddTest.GetTestStartTime(), hdd_info,SecurityLevel));
            // The header is written to the log file path held in the given port status.
            LogFile.SaveLog(ref port_sts.SaveFilePath, ref strbuild_cndtn);
        }
    }
}
