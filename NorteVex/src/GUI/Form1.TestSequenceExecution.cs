/*
 * Loads a port's test sequence from a text file, runs it one step at a time on worker threads, and
 * judges the error codes the steps record. SetTestCondition parses bracketed item lines and their
 * "NAME:value" parameter lines into TestConditionStruct entries, ends the list with END, and hands
 * it to InitTestCondition once TestSeqSyntaxCheck returns -1. The caller calls ExecuteTestSequence
 * again and again for each port. Number 0 runs ExecuteTestSequencePrepare, which opens the logs
 * and starts the prepare thread. Each later call waits for the previous thread, runs a short dummy
 * thread, starts the next step's thread and returns that step's number. The thread helpers join,
 * abort, restart and time these threads, while JudgeResult turns the codes of the steps before
 * iLastStep into 0 or 1 by one of several judge types, and type 9 can also pass a step number back
 * through iLastStep.
 */
namespace NorteVex.GUI
{
    using NorteVex;
    using NorteVex.ATATestSequence;
    using NorteVex.Common;
    using NorteVex.HDDTestSequence;
    using NorteVex.SCSITestSequence;
    using VelviBex.LEDOperations;
    using SelviNor;
    using NorteVexDirectIO;
    using VelviBex;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Remoting.Messaging;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Parses the file at SeqFilePath into a fixed table and returns the result of
        /// TestSeqSyntaxCheck, with strout holding that check's text. A line starting with "["
        /// opens a new item, and the lines after it hold "NAME:value" parameters for that item,
        /// several to a line when joined by "/". Blank lines and lines whose first nonblank
        /// character is "'" are skipped between them. Items are numbered 1, 2, 3 in file order,
        /// whatever the brackets contain.
        /// </summary>
        private int SetTestCondition(string SeqFilePath, out string strout)
        {
            int result = -1;
            strout = "";

            // 0x33 is 51 slots, so a file may hold at most 51 items counting END, or 50 when END
            // has to be appended; one more makes an index step out of range.
            TestConditionStruct[] testConditionStructArray = new TestConditionStruct[0x33];
            TestCondition condition = new TestCondition();

            // Encoding.Default reads the file in the system's ANSI code page, not as UTF-8.
            StreamReader ReadFp = new StreamReader(SeqFilePath, Encoding.Default);
            string str = "";

            // idx is the table slot of the current item and stays -1 until the first "[" line is
            // handled; itemNumber is the 1-based number stored in that slot.
            int idx = -1;
            int itemNumber = 0;
            int paramLineCount = 0;
            // Skips everything before the first item and leaves that "[" line in str, so the main
            // loop starts on it.
            while (ReadFp.Peek() != -1)
            {
                str = ReadFp.ReadLine();
                if ((str != "") && (str.Substring(0, 1) == "["))
                {
                    break;
                }
            }

            // Each pass handles the line already in str, then the read-ahead loop at the bottom
            // fetches the next one; the loop also stops at an item named END.
            while (ReadFp.Peek() != -1)
            {
                byte iStartPos = 3;
                ATATests tests = new ATATests();
                // CheckString gets str by reference with start position 3, so the tests below see
                // str as it leaves that call.
                tests.CheckString(ref str, iStartPos);
                if (str.Substring(0, 1) == "[")
                {
                    // A new item takes the next slot; its Number comes from the running count, not
                    // from the text inside the brackets.
                    idx++;
                    itemNumber++;
                    paramLineCount = 0;
                    testConditionStructArray[idx].Number = itemNumber;
                    // The name runs from after "]" up to the character before the first "'", or to
                    // the end of the line. For "[3] Read Verify 'note", nameStart is 3 and the
                    // apostrophe is at 16, so nameEnd is 15 and Substring(3, 12) gives " Read
                    // Verify". TrimStart with an empty array then strips the leading whitespace.
                    int nameStart = str.IndexOf("]") + 1;
                    //remove comment
                    int nameEnd;
                    if (str.IndexOf("'") > 0)
                    {
                        nameEnd = str.IndexOf("'") - 1;
                    }
                    else
                    {
                        nameEnd = str.Length;
                    }
                    int length = nameEnd - nameStart;
                    testConditionStructArray[idx].ItemName = str.Substring(nameStart, length).TrimStart(new char[0]);
                    testConditionStructArray[idx].ItemNameForDisplay = testConditionStructArray[idx].ItemName;
                    // New items start enabled, with display name and display number copied from
                    // the parsed values and NumberForSubItem set to -1.
                    testConditionStructArray[idx].ExecuFlag = true;
                    testConditionStructArray[idx].NumberForDisplay = testConditionStructArray[idx].Number;
                    testConditionStructArray[idx].NumberForSubItem = -1;
                    // The END item is stored and stops parsing; anything after it in the file is
                    // ignored.
                    if (testConditionStructArray[idx].ItemName == "END")
                    {
                        break;
                    }
                }
                else
                {
                    paramLineCount++;

                    String[] Substring;
                    // A "/" in the first column does not split the line, since IndexOf must be
                    // above 0.
                    if (str.IndexOf("/") > 0)
                        Substring = str.Split('/');
                    else
                    {
                        Substring = new string[1];
                        Substring[0] = str;
                    }

                    for (int index = 0, max = Substring.Length; index < max; index++)
                    {
                        // Text from an apostrophe on is a comment and is cut off, unless the piece
                        // starts with the apostrophe.
                        int key = Substring[index].IndexOf("'");
                        if (key > 0)
                        {
                            Substring[index] = Substring[index].Substring(0, key);
                        }
                        // Each piece must contain ":", because the name is everything before it;
                        // without one, IndexOf gives -1 and Substring throws on the negative
                        // length.
                        string name = Substring[index].Substring(0, Substring[index].IndexOf(":"));
                        iStartPos = 0;
                        // When CheckString rejects the name, the name becomes empty, matches no
                        // case, and the piece is dropped.
                        if (!tests.CheckString(ref name, iStartPos))
                        {
                            name = "";
                        }
                        string paramName = name.TrimStart(new char[0]).ToUpper();
                        // Names are matched without case after leading whitespace is trimmed; an
                        // unknown name falls out of the switch and is ignored.
                        switch (paramName)
                        {
                            // LBA takes "start-end". For "LBA:0-1000", valueStart is 4 and the
                            // dash is at 5, so Start_LBA is 0 and End_LBA is 1000. The first dash
                            // in the whole piece is used, so the name and the start value must not
                            // contain one.
                            case "LBA":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    key = Substring[index].IndexOf("-");
                                    int count = key - valueStart;
                                    string s = Substring[index].Substring(valueStart, count);
                                    testConditionStructArray[idx].Start_LBA = Convert.ToUInt32(s.ToString());
                                    valueStart = Substring[index].IndexOf("-") + 1;
                                    count = Substring[index].Length - valueStart;
                                    s = Substring[index].Substring(valueStart, count);
                                    testConditionStructArray[idx].End_LBA = Convert.ToUInt32(s.ToString());
                                    continue;
                                }
                            // SectorCount is a 16-bit signed value; Convert.ToInt16 throws for
                            // anything above 32767.
                            case "SC":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].SectorCount = Convert.ToInt16(valueText.ToString());
                                    continue;
                                }
                            case "TC":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].TestCycle = Convert.ToUInt32(valueText.ToString());
                                    continue;
                                }
                            // AMPSPEC and SPEC both write Spec1, so whichever comes later for the
                            // item wins.
                            case "AMPSPEC":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].Spec1 = Convert.ToDouble(valueText.ToString());
                                    continue;
                                }
                            // SPEC takes "text,number": "SPEC:Min,5" gives SpecString1 "Min" and
                            // Spec1 5, and sets SpecDef1 to 1. A value without a comma has no
                            // strArray[1], and the line throws.
                            case "SPEC":
                                {
                                    string[] strArray;
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    string valueText = Substring[index].Substring(valueStart);
                                    char[] separator = new char[] { ',' };
                                    strArray = valueText.Split(separator);
                                    testConditionStructArray[idx].Spec1 = Convert.ToDouble(strArray[1].ToString());
                                    testConditionStructArray[idx].SpecString1 = strArray[0].ToString(); //StandardとMinなどの文字列入り
                                    testConditionStructArray[idx].SpecDef1 = 1;
                                    continue;
                                }
                            // DEFECTTYPE and SERVOMODE both store into TestOption1; a SERVOMODE
                            // value must fit in a byte (0 to 255) to convert.
                            case "DEFECTTYPE":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].TestOption1 = Convert.ToDouble(valueText.ToString());
                                    continue;
                                }
                            // DEFECTLIMIT sets SpecDef1 to 3. Whether this or the 1 from SPEC
                            // remains depends on which parameter comes later.
                            case "DEFECTLIMIT":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].TestOption2 = Convert.ToDouble(valueText.ToString());
                                    testConditionStructArray[idx].SpecDef1 = 3;
                                    continue;
                                }
                            case "PRINTDEFECT":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].TestOption3 = Convert.ToDouble(valueText.ToString());
                                    continue;
                                }
                            case "SERVOMODE":
                                {
                                    int valueStart = Substring[index].IndexOf(":") + 1;
                                    int valueLength = Substring[index].Length - valueStart;
                                    string valueText = Substring[index].Substring(valueStart, valueLength);
                                    testConditionStructArray[idx].TestOption1 = Convert.ToByte(valueText.ToString());
                                    continue;
                                }
                        }
                    }
                }

                // Read-ahead: skips blank lines and lines starting with "'" after leading
                // whitespace, leaving the next real line, trimmed, in str.
                while (ReadFp.Peek() != -1)
                {
                    str = ReadFp.ReadLine();
                    if (str != "")
                    {
                        str = str.TrimStart(new char[0]);
                        if ((str != "") && (str.Substring(0, 1) != "'"))
                        {
                            break;
                        }
                    }
                }
            }

            // When parsing stopped without an END item, one is placed in the slot after the last
            // item so the table ends with END.
            if (testConditionStructArray[idx].ItemName != "END")
            {
                testConditionStructArray[idx + 1].ItemName = "END";
            }
            ReadFp.Close();
            // Only a result of -1 installs the table through InitTestCondition; any other value is
            // returned as is, and the parsed table is not kept.
            result = condition.TestSeqSyntaxCheck(testConditionStructArray, out strout);
            if (result == -1)
            {
                this.InitTestCondition(testConditionStructArray);
            }

            return result;
        }

        /// <summary>
        /// Returns the text after the first ":" of entry idx. Without a ":", IndexOf gives -1,
        /// valueStart becomes 0 and the whole entry comes back.
        /// </summary>
        private string GetTextParam(string[] strSeqArray, int idx)
        {
            int valueStart = strSeqArray[idx].IndexOf(":") + 1;
            int length = strSeqArray[idx].Length - valueStart;
            return strSeqArray[idx].Substring(valueStart, length);
        }

        private int CheckTestItemNoForLoopDist()
        {
            return 0;
        }

        /// <summary>
        /// Returns the index of the first LABEL item whose Spec1 equals LabelNo, searching from
        /// item 1 up to the first END. Returns 0 when there is no such label, which cannot be
        /// confused with a found label because item 0 is never searched. With a LABEL at item 5
        /// holding Spec1 2, LabelNo 2 gives 5. portNo is used directly as the list index, unlike
        /// the portNo - 1 used by ExecuteTestSequence.
        /// </summary>
        private int GetItemNoFromLabelNo(int LabelNo, int portNo)
        {
            int item;
            int labelItem = 0;
            // The loop bound is the number of items for this port.
            for (item = 1; item < this.ListTestCondition[portNo].Length; item++)
            {
                if (this.ListTestCondition[portNo][item].ItemName.ToUpper() == "LABEL")
                {
                    // Spec1 is compared numerically with LabelNo, so a label matches only when its
                    // stored value equals the whole number exactly.
                    if (this.ListTestCondition[portNo][item].Spec1 == LabelNo)
                    {
                        labelItem = item;
                        break;
                    }
                    continue;
                }
                // A label placed after END is never found.
                if (this.ListTestCondition[portNo][item].ItemName.ToUpper() == "END")
                {
                    break;
                }
            }
            return labelItem;
        }

        /// <summary>
        /// Ports in these pSts states may start or continue a sequence. Any other state makes
        /// ExecuteTestSequence return TEST_END.
        /// </summary>
        private bool CheckEnablePort(PortStatusStruct port_sts)
        {
            bool enabled = false;
            switch (port_sts.pSts)
            {
                case 0:
                case 1:
                case 5:
                case 6:
                case 8:
                case 9:
                    enabled = true;
                    break;
            }
            return enabled;
        }

        /// <summary>
        /// Starts at most one step per call and returns that step number, so the caller can call
        /// again with the next number. Returns TEST_END to stop the port. StartTestNo 0 runs the
        /// prepare stage instead of a step.
        /// </summary>
        private int ExecuteTestSequence(ref HDDTests hddTest, ref HDDInfoStruct hddInfo, ref AxMSFlexGridLib.AxMSFlexGrid flexGrid, ref PortStatusStruct port_sts, ref Thread thrd, ref LogCSVFile logCSV, PortInfo portInfo, int iType, int portNo, int StartTestNo)
        {
            int testNo;
            int stepCode;
            StringSeikika seikika;
            string itemName;
            // A full garbage collection runs on every call, before any check, including calls that
            // return TEST_END right away.
            GC.Collect();
            // Port numbers are 1-based, and index is the 0-based slot in the per-port arrays; only
            // the upper bound of portNo is checked.
            int index = portNo - 1;
            if (portNo > MAXPORTNUMBER)
            {
                return TEST_END;
            }
            if (this.CheckEnablePort(port_sts))
            {
                if (StartTestNo == 0)
                {
                    return this.ExecuteTestSequencePrepare(portNo, ref hddTest, ref hddInfo, ref flexGrid, ref port_sts, ref thrd, iType);
                }
                string testItemName = "";
                // The ATA or SCSI step setup fills this by reference, and it is passed on to the
                // text log calls.
                bool isCommandPrvTimeLogDOS = false;
                // The loop stops at the last item when no step returns first.
                for (testNo = StartTestNo; testNo < this.ListTestCondition[index].Length; testNo++)
                {
                    seikika = new StringSeikika();
                    // Item names are upper-cased and passed through StringSeikika before the step
                    // setup matches them; a null name becomes empty.
                    if (this.ListTestCondition[index][testNo].ItemName != null)
                    {
                        itemName = this.ListTestCondition[index][testNo].ItemName.ToUpper();
                        itemName = seikika.Seikika(itemName);
                    }
                    else
                    {
                        itemName = "";
                    }
                    // Disabled items are skipped without being counted or logged.
                    if (!this.ListTestCondition[index][testNo].ExecuFlag)
                    {
                        continue;
                    }
                    // testNo goes by reference, so the step setup may move it to another item, and
                    // the for loop's increment then starts from the new value.
                    if (iType == 1)
                    {
                        stepCode = this.SetATATestSequence(ref hddTest, ref isCommandPrvTimeLogDOS, portNo, itemName, ref testNo);
                    }
                    else
                    {
                        stepCode = this.SetSCSITestSequence(ref hddTest, ref isCommandPrvTimeLogDOS, portNo, itemName, ref testNo);
                    }
                    // TEST_END ends the sequence. TEST_STOP also ends it, but first saves the result
                    // logs, except for the pre-screening sequence. NOT_SUPPORTED logs the step and moves
                    // on to the next one.
                    if (stepCode == TEST_END)
                    {
                        return TEST_END;
                    }
                    if (stepCode == TEST_STOP)
                    {
                        // The name is compared exactly, with case, against item 0. The text log
                        // also needs SecurityLevel 5 or higher, while the binary log is saved at
                        // any level.
                        if (this.ListTestCondition[index][0].ItemName != "RaldeRa Pre-Screaning Test")
                        {
                            ResultCheck check = new ResultCheck(hddInfo, portNo);
                            if (SecurityLevel >= 5)
                            {
                                check.SaveTextLog(ref port_sts);
                            }
                            check.SaveBinaryLog();
                        }
                        return TEST_END;
                    }
                    if (stepCode == NOT_SUPPORTED)
                    {
                        // The step is logged with hddTest's last end time, and the loop goes on
                        // without starting a thread.
                        this.SaveTextLogStepInfo(hddInfo, portNo, testNo, isCommandPrvTimeLogDOS, iType, hddTest.m_iEndTimeSec, stepCode, true, ref this.ListTestCondition[index][testNo], ref port_sts);
                        continue;
                    }
                    // GOTO_NEXT_STEP (a flow-control item) goes on to the step after
                    // testNo without starting a thread.
                    if (stepCode != GOTO_NEXT_STEP)
                    {
                        testItemName = "";
                        // The display name is split on "@": ATA ports (iType 1) show part 0 and
                        // the others show part 1, so "Read Test@Read Verify" shows "Read Verify"
                        // on a non-ATA port. Without "@", the full display name is used.
                        string itemNameForDisplay = this.ListTestCondition[index][testNo].ItemNameForDisplay;
                        char[] chArray2 = new char[1];
                        chArray2[0] = '@';
                        string[] strArray = itemNameForDisplay.Split(chArray2);
                        if (strArray.Length >= 2)
                        {
                            if (iType == 1)
                            {
                                testItemName = strArray[0];
                            }
                            else
                            {
                                testItemName = strArray[1];
                            }
                        }
                        else
                        {
                            testItemName = this.ListTestCondition[index][testNo].ItemNameForDisplay;
                        }

                        hddTest.SaveFilePath = port_sts.SaveFilePath;
                        hddTest.m_StepName = this.ListTestCondition[index][testNo].ItemName;
                        hddTest.m_StepNameDisplay = testItemName;
                        // The step gets the struct returned by CalcPara for a fresh struct filled
                        // from the list entry by MemberOverride. That returned struct is what
                        // SetParameters and the step header receive.
                        TestConditionStruct testCondition = new TestConditionStruct();
                        testCondition.MemberOverride(this.ListTestCondition[index][testNo]);
                        testCondition = hddTest.CalcPara(testCondition);
                        hddTest.SetParameters(testCondition);
                        hddTest.SetTestStartTime(DateTime.Now);
                        hddTest.SecurityLevel = SecurityLevel;
                        this.progBar[index].Visible = true;
                        this.ShowProgressForm();
                        this.DispFlexGrid(ref flexGrid, portNo, testNo);
                        this.frmPrgrs.SetProgressItems(index, testItemName, testNo, this.CheckTestItemNo(index), hddInfo);
                        // Counts only the steps that reach this point, so items returning
                        // GOTO_NEXT_STEP or NOT_SUPPORTED do not advance it; the step header gets
                        // the new count.
                        port_sts.CurrentTestNo_ExceptForLabel++;
                        this.SaveTextStepHeader(hddInfo, portNo, isCommandPrvTimeLogDOS, iType, port_sts.CurrentTestNo_ExceptForLabel, ref hddTest, ref testCondition, ref port_sts);
                        flexGrid.set_TextMatrix(portNo, FLEX_TESTNM, testItemName);
                        // Before the next step starts, the previous thread gets 0x2710 (10000) ms
                        // per wait, with 3 retries, to end, and then a dummy thread runs and is
                        // waited for. After "Servo Check" the dummy gets 0x3e8 (1000) ms for the
                        // one model prefix checked here and 0x7d0 (2000) ms otherwise; after any
                        // other step it gets 1000 ms. Step 1 skips all of this.
                        if ((thrd != null) && (testNo > 1))
                        {
                            this.WaitThreadEnd(ref thrd, 0x2710, hddInfo.SerialNo, this.ListTestCondition[index][testNo - 1].ItemName, 3);
                            if (this.ListTestCondition[index][testNo - 1].ItemName == "Servo Check")
                            {
                                if (hddInfo.ModelName.StartsWith("ST2000NM0011"))
                                {
                                    this.RunDummyThread(ref thrd, 0x3e8, hddInfo.SerialNo);
                                }
                                else
                                {
                                    this.RunDummyThread(ref thrd, 0x7d0, hddInfo.SerialNo);
                                }
                            }
                            else
                            {
                                this.RunDummyThread(ref thrd, 0x3e8, hddInfo.SerialNo);
                            }
                        }
                        // thrd now refers to the new step thread in place of the dummy, and the
                        // caller's variable is updated through ref.
                        thrd = hddTest.MakeThread();
                        thrd.Start();
                        uint timeOutMSec = 0x2710;
                        // Waits up to 10000 ms for the thread to report Running; either way, the
                        // port is then marked TESTING and testNo is returned.
                        this.WaitThreadStart(ref thrd, timeOutMSec);
                        port_sts.pSts = (int)PORTSTS.TESTING;
                        return testNo;
                    }
                }
            }
            // Reached when the port's pSts is not one of the enabled states, or when the list runs
            // out without any step starting a thread.
            return TEST_END;
        }

        /// <summary>
        /// Checks the file and firmware selections first, then opens the logs and starts the
        /// prepare thread for the port. If InitializeSaveFile fails it returns 0 without starting
        /// anything, and it returns TEST_END when a required selection or list file is missing.
        /// </summary>
        private int ExecuteTestSequencePrepare(int portNo, ref HDDTests hddTest, ref HDDInfoStruct hddInfo, ref AxMSFlexGridLib.AxMSFlexGrid flexGrid, ref PortStatusStruct port_sts, ref Thread thrd, int iType)
        {
            string str;
            int index = portNo - 1;
            // For a firmware update at item 1, gFirmwareSelected decides what happens. 0 goes on.
            // 1 opens the firmware selection and goes on only if the flag is 0 afterwards. 2 stops
            // the port. Any other value goes on.
            if (this.ListTestCondition[index][1].ItemName == "Option Firmware Update")
            {
                int gFirmwareSelected = Form1.gFirmwareSelected;
                switch (gFirmwareSelected)
                {
                    case 0:
                        break;

                    case 1:
                        this.SelectFirmwareFile();
                        if (Form1.gFirmwareSelected != 0)
                        {
                            return TEST_END;
                        }
                        break;

                    case 2:
                        return TEST_END;
                }
            }
            if (this.ListTestCondition[index][0].ItemName == "Telrera Screening")
            {
                // blTelreraScreeningChk is shared by all ports and is set before the file check,
                // so only the first port to check shows the message; later ports with the file
                // missing stop without one.
                if (!blTelreraScreeningChk)
                {
                    blTelreraScreeningChk = true;
                    if (!File.Exists(sTelreraScreeningPath))
                    {
                        MessageBox.Show("scrlist.txt file not found.");
                        return TEST_END;
                    }
                }
                if (!File.Exists(sTelreraScreeningPath))
                {
                    return TEST_END;
                }
            }
            if (this.ListTestCondition[index][0].ItemName == "Std Seq + WriteBinayData")
            {
                // This switch reads gFirmwareSelected. In case 1 the outcome of SelectImageFile is
                // read from glImageSelected, and only 0 there lets preparation go on.
                switch (gFirmwareSelected)
                {
                    case 0:
                        break;

                    case 1:
                        this.SelectImageFile();
                        if (glImageSelected == 0)
                        {
                            break;
                        }
                        return TEST_END;

                    case 2:
                        return TEST_END;

                    default:
                        break;
                }
            }
            // The port's start cell shows STOP before the log files are set up.
            flexGrid.set_TextMatrix(portNo, FLEX_START, "STOP");
            hddTest = new HDDTests();
            if (!this.InitializeSaveFile(index, ref hddInfo, ref port_sts))
            {
                // Returns 0, the same value as a prepare that succeeds, but starts no thread and
                // leaves pSts unchanged.
                return 0;
            }
            // The binary log is cleared and then written in this order: header, barcode, drive
            // info, issued command list.
            this.SaveBinaryLogClear(portNo, ref hddInfo);
            this.SaveBinaryLogHeader(portNo, ref hddInfo);
            this.SaveBinaryLogBarcode(portNo, ref hddInfo);
            this.SaveBinaryLogHddinfo(portNo, ref hddInfo);
            this.SaveBinaryLogIssueComList(portNo, ref hddInfo);
            port_sts.pSts = (int)PORTSTS.TESTING;
            // Any iType other than 1 is prepared as SCSI. Only the ATA path receives the compare
            // buffer data from m_CompBufInfo and the parameters of item 0.
            if (iType != 1)
            {
                SCSIPrepareTestSequence sequence2 = new SCSIPrepareTestSequence(this.m_aiTest, this.m_SCSIPortInfoData[index], ref hddInfo);
                sequence2.SecurityLevel = SecurityLevel;
                sequence2.m_userInfo = this.m_userInfo;
                hddTest = sequence2;
            }
            else
            {
                ATAPrepareTestSequence sequence = new ATAPrepareTestSequence(ref this.m_diScan, ref this.m_ATAPortInfoData[index], ref hddInfo);
                sequence.SecurityLevel = SecurityLevel;
                sequence.ChkBusResult = this.m_CompBufInfo[index].btStatus;
                sequence.uiCompareBuffer1 = this.m_CompBufInfo[index].ExpectData;
                sequence.uiCompareBuffer2 = this.m_CompBufInfo[index].ActualData;
                sequence.SetParameters(this.ListTestCondition[index][0]);
                sequence.m_userInfo = this.m_userInfo;
                hddTest = sequence;
            }
            // From here on, the caller's hddTest is the prepare sequence, and it keeps that object
            // and its thread until the first step replaces them.
            hddTest.SaveFilePath = port_sts.SaveFilePath;
            this.progBar[index].Visible = true;
            this.ShowProgressForm();
            this.DispFlexGrid(ref flexGrid, portNo, 0);
            Console.WriteLine(hddInfo.SerialNo + "_RefreshProgressItem");
            str = "Prepare the test sequence.";
            this.frmPrgrs.SetProgressItems(index, str, 0, this.CheckTestItemNo(index), hddInfo);
            Console.WriteLine(hddInfo.SerialNo + "_RefreshProgressItemEndSteTestSequenceEnd");
            thrd = hddTest.MakeThread();
            thrd.Start();
            // Sets the port's three LED bits to on, off, off once the prepare thread has started.
            this.m_LedIO.LED_updata_bit(index, this.m_LedIO.pTurnON, this.m_LedIO.pTurnOFF, this.m_LedIO.pTurnOFF);
            return 0;
        }

        /// <summary>
        /// Creates a DummyTest with iWaitMSec, starts its thread, and blocks until WaitThreadEnd
        /// returns, using 10000 ms per wait and 3 retries. thrd is left pointing at the dummy
        /// thread, and the result is 0 in every case.
        /// </summary>
        private int RunDummyThread(ref Thread thrd, int iWaitMSec, string strSerialNo)
        {
            DummyTest test = new DummyTest(iWaitMSec);
            thrd = test.MakeThread();
            Console.WriteLine(strSerialNo + "_Dummy Thread Make: " + thrd.ThreadState.ToString());
            thrd.Start();
            Console.WriteLine(strSerialNo + "_Dummy Thread Start: " + thrd.ThreadState.ToString());
            this.WaitThreadEnd(ref thrd, 0x2710, strSerialNo, "Dummy", 3);
            Console.WriteLine(strSerialNo + "_Dummy Thread End: " + thrd.ThreadState.ToString());
            test = null;
            return 0;
        }

        /// <summary>
        /// Aborts thrd and starts a new thread from hddTest until one reports Running within
        /// uiTimeOutMSec, making at most rtyMax restarts. Because of the do-while, the current
        /// thread is aborted on the first pass whenever rtyMax is at least 1, and rtyMax 0 returns
        /// 1 with no restart. Returns the number of passes: 1 when the first restart comes up in
        /// time, or rtyMax + 1 when every restart misses, such as 4 for rtyMax 3.
        /// </summary>
        private int RetryMakeThread(ref Thread thrd, ref HDDTests hddTest, uint uiTimeOutMSec, string SerialNo, string testItem, int rtyMax)
        {
            int attempt = 0;
            uint waitedMSec = 0;
            do
            {
                attempt++;
                if (attempt > rtyMax)
                {
                    Console.WriteLine(SerialNo + "_Thread Restart Fail [" + testItem + "] : " + waitedMSec + "msec : " + thrd.ThreadState.ToString());
                    break;
                }
                Console.WriteLine(SerialNo + "_Make Thread Retry " + attempt.ToString() + " [" + testItem + "] : " + thrd.ThreadState.ToString());
                thrd.Abort();
                // Join waits up to uiTimeOutMSec for the aborted thread before the variable is
                // reused.
                thrd.Join((int)uiTimeOutMSec);
                thrd = null;
                thrd = hddTest.MakeThread();
                thrd.Start();
                waitedMSec = this.WaitThreadStart(ref thrd, uiTimeOutMSec);
                Console.WriteLine(SerialNo + "_Wait Thread ReStart " + attempt.ToString() + " [" + testItem + "] : " + waitedMSec + "msec : " + thrd.ThreadState.ToString());
            }
            while (waitedMSec > uiTimeOutMSec);
            return attempt;
        }

        /// <summary>
        /// Logs the state of every slot in m_thrd_ATATest and m_thrd_SCSITest as "[i] state" or
        /// "[i] null", one console line per array, and returns 0 without counting anything.
        /// </summary>
        private int GetThreadArrayCount()
        {
            string threadStates = "";
            for (int i = 0; i < this.m_thrd_ATATest.Length; i++)
            {
                if (this.m_thrd_ATATest[i] != null)
                {
                    threadStates = string.Concat(new object[] { threadStates, "[", i, "] ", this.m_thrd_ATATest[i].ThreadState, " " });
                }
                else
                {
                    threadStates = threadStates + "[" + i + "] null ";
                }
            }
            Console.WriteLine("ATA Thread : " + threadStates);
            threadStates = "";
            for (int j = 0; j < this.m_thrd_SCSITest.Length; j++)
            {
                if (this.m_thrd_SCSITest[j] != null)
                {
                    threadStates = string.Concat(new object[] { threadStates, "[", j, "] ", this.m_thrd_SCSITest[j].ThreadState, " " });
                }
                else
                {
                    threadStates = threadStates + "[" + j + "] null ";
                }
            }
            Console.WriteLine("SCSI Thread : " + threadStates);
            threadStates = "";
            return 0;
        }

        /// <summary>
        /// Returns the raw "Thread Count" value for the process instance "VelviBex-SCSI", or 0 when
        /// the category, counter or instance is missing or cannot be read.
        /// </summary>
        private long GetThreadCount()
        {
            string categoryName = "Process";
            string machineName = ".";
            string counterName = "Thread Count";
            string instanceName = "VelviBex-SCSI";
            long rawValue = 0L;
            // These two checks sit outside the try and return 0 with a console message when the
            // category or the counter is not registered; only the instance check and the read are
            // caught below.
            if (!PerformanceCounterCategory.Exists(categoryName, machineName))
            {
                Console.WriteLine(categoryName + "は登録されていないカテゴリです。");
                return 0L;
            }
            if (!PerformanceCounterCategory.CounterExists(counterName, categoryName, machineName))
            {
                Console.WriteLine(counterName + "は登録されていないカウンタです。");
                return 0L;
            }
            try
            {
                if (!PerformanceCounterCategory.InstanceExists(instanceName, categoryName, machineName))
                {
                    Console.WriteLine(instanceName + "は登録されていないインスタンスです。");
                    return 0L;
                }
                // This constructor opens the counter read-only, and RawValue is the current thread
                // count of that process instance, read without sampling.
                PerformanceCounter counter = new PerformanceCounter(categoryName, counterName, instanceName, machineName);
                rawValue = counter.RawValue;
            }
            catch
            {
                Console.WriteLine("Not supported Thread Count.");
            }
            return rawValue;
        }

        /// <summary>
        /// Joins thrd for up to iTimeOutMSec, then makes up to iRetry more joins, calling Abort
        /// after each one that fails. Returns the retry number when the thread ended during a
        /// retry, and 0 when it ended on the first Join or when every retry failed. With 10000 ms
        /// and 3 retries, that means at most four joins (about 40 s) and three Abort calls.
        /// </summary>
        private int WaitThreadEnd(ref Thread thrd, int iTimeOutMSec, string SerialNo, string testItem, int iRetry)
        {
            int retry = 0;
            bool ended = thrd.Join(iTimeOutMSec);
            while (!ended)
            {
                retry++;
                if (retry > iRetry)
                {
                    Console.WriteLine(SerialNo + "_The last Thread Abort Retry Fail : [" + testItem + "] " + thrd.ThreadState.ToString());
                    return 0;
                }
                Console.WriteLine(SerialNo + "_The last Thread was not completed : [" + testItem + "] " + thrd.ThreadState.ToString());
                ended = thrd.Join(iTimeOutMSec);
                if (ended)
                {
                    Console.WriteLine(SerialNo + "_The last Thread ended, when waiting " + retry.ToString() + " : " + thrd.ThreadState.ToString());
                    break;
                }
                Console.WriteLine(SerialNo + "_The last Thread didn't finish, when waiting " + retry.ToString() + " : " + thrd.ThreadState.ToString());
                // Abort comes only after a second failed Join, so the first extra wait lets the
                // thread finish on its own, and the next Join gives the aborted thread time to
                // stop.
                thrd.Abort();
            }
            return retry;
        }

        /// <summary>
        /// Polls thrd.ThreadState until it equals Running, and returns the elapsed milliseconds, or
        /// the first elapsed value above uiTimeOutMSec when it gives up; 0 means the thread was
        /// already Running. Only the exact Running state ends the wait, so a thread that is already
        /// sleeping, waiting or stopped keeps the loop going until the timeout.
        /// </summary>
        private uint WaitThreadStart(ref Thread thrd, uint uiTimeOutMSec)
        {
            uint uiMS = 0;
            if (thrd.ThreadState != System.Threading.ThreadState.Running)
            {
                DateTime time = DateTime.Now;
                uiMS = this.GetNowTimeMSec(time);
                // The loop has no sleep and keeps the calling thread busy for the whole wait.
                while (thrd.ThreadState != System.Threading.ThreadState.Running)
                {
                    uiMS = this.GetNowTimeMSec(time);
                    if (uiMS > uiTimeOutMSec)
                    {
                        return uiMS;
                    }
                }
            }
            return uiMS;
        }

        /// <summary>
        /// Builds the time since tmStart from the Milliseconds, Seconds and Minutes parts of the
        /// span only, so hours are dropped and the value wraps every hour. 1 h 2 min 3.004 s gives
        /// 4 + 3000 + 120000 = 123004.
        /// </summary>
        protected uint GetNowTimeMSec(DateTime tmStart)
        {
            DateTime time = DateTime.Now;
            TimeSpan span = time.Subtract(tmStart);
            uint msec = (uint)span.Milliseconds;
            msec += (uint)(span.Seconds * 0x3e8);
            return (msec + ((uint)(span.Minutes * 60000)));
        }

        /// <summary>
        /// Judges the error codes that StepResult holds for port iPortIndex over steps 0 to
        /// iLastStep - 1, and returns 1 or 0 by the rule chosen with iJudgeType. Types 5, 6 and 9
        /// read hex codes and ranges from JudgeOpt, and type 9 may also write a step number into
        /// iLastStep. A type value not handled below returns 0. num and num2 are flags shared by
        /// types 8 and 6, and both start at 0.
        /// </summary>
        private int JudgeResult(int iPortIndex, ref int iLastStep, int iJudgeType, ref StepResultStruct[,] StepResult, string JudgeOpt)
        {
            int num = 0;
            int num2 = 0;
            int result = 0;
            switch (iJudgeType)
            {
                // Type 0 gives 1 as soon as a step's main code is 0x100 or more; lower codes pass.
                case 0:
                    {
                        for (int k = 0; k < iLastStep; k++)
                        {
                            if (StepResult[iPortIndex, k].ErrCodeL10_main >= 0x100)
                            {
                                return 1;
                            }
                        }
                        return result;
                    }
                // Type 1 gives 1 as soon as a step's OptionRunFlag is 0xff.
                case 1:
                    {
                        for (int m = 0; m < iLastStep; m++)
                        {
                            if (StepResult[iPortIndex, m].OptionRunFlag == 0xff)
                            {
                                return 1;
                            }
                        }
                        return result;
                    }
                // Types 2 to 4 give 1 on the first step when the drive's Category is not 0x20.
                // With Category 0x20 they act like type 0, but let through 0x660 (type 2), 0x72d
                // (type 3) or both (type 4). With no steps, they give 0.
                case 2:
                    {
                        for (int n = 0; n < iLastStep; n++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].Category == 0x20)
                            {
                                if ((StepResult[iPortIndex, n].ErrCodeL10_main >= 0x100) && (StepResult[iPortIndex, n].ErrCodeL10_main != 0x660))
                                {
                                    return 1;
                                }
                                continue;
                            }
                            return 1;
                        }
                        return result;
                    }
                case 3:
                    {
                        for (int step = 0; step < iLastStep; step++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].Category == 0x20)
                            {
                                if ((StepResult[iPortIndex, step].ErrCodeL10_main >= 0x100) && (StepResult[iPortIndex, step].ErrCodeL10_main != 0x72d))
                                {
                                    return 1;
                                }
                                continue;
                            }
                            return 1;
                        }
                        return result;
                    }
                case 4:
                    {
                        for (int step = 0; step < iLastStep; step++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].Category == 0x20)
                            {
                                if (((StepResult[iPortIndex, step].ErrCodeL10_main >= 0x100) && (StepResult[iPortIndex, step].ErrCodeL10_main != 0x660)) && (StepResult[iPortIndex, step].ErrCodeL10_main != 0x72d))
                                {
                                    return 1;
                                }
                                continue;
                            }
                            return 1;
                        }
                        return result;
                    }
                // Type 7 gives 0 only when every step has main code 0 or 1 and the drive has at
                // most 2 power-on hours. The hours come from m_ATAHdd_info when its ProductType is
                // 2; otherwise they come from m_SCSIHdd_info, whose ProductType must then be 5.
                // With no steps, it gives 0.
                case 7:
                    {
                        for (int step = 0; step < iLastStep; step++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].ProductType == 2)
                            {
                                if (this.m_ATAHdd_info[iPortIndex].PowerOnHours <= 2L)
                                {
                                    if ((StepResult[iPortIndex, step].ErrCodeL10_main != 0) && (StepResult[iPortIndex, step].ErrCodeL10_main != 1))
                                    {
                                        return 1;
                                    }
                                    continue;
                                }
                                return 1;
                            }
                            if (this.m_SCSIHdd_info[iPortIndex].ProductType != 5)
                            {
                                return 1;
                            }
                            if (this.m_SCSIHdd_info[iPortIndex].PowerOnHours > 2L)
                            {
                                return 1;
                            }
                            if ((StepResult[iPortIndex, step].ErrCodeL10_main != 0) && (StepResult[iPortIndex, step].ErrCodeL10_main != 1))
                            {
                                return 1;
                            }
                        }
                        return result;
                    }
                // Type 8 gives 0 only when some step lists 0x640, 0x650 or 0x660 and no code falls
                // in 0x100-0x639 or 0x661-0x999. {0x650} gives 0, {0x650, 0x700} gives 1, and an
                // empty list gives 1. Codes between these ranges, such as 0x645, affect neither
                // flag.
                case 8:
                    {
                        for (int step = 0; step < iLastStep; step++)
                        {
                            foreach (ushort errCode in StepResult[iPortIndex, step].ErrCodeList)
                            {
                                switch (errCode)
                                {
                                    case 0x640:
                                    case 0x650:
                                    case 0x660:
                                        num2 = 1;
                                        break;
                                }
                                if (((errCode >= 0x100) && (errCode <= 0x639)) || ((errCode >= 0x661) && (errCode <= 0x999)))
                                {
                                    num = 1;
                                }
                            }
                            // The range flag is checked after each step's list, so the first step
                            // holding a code in the ranges ends the judging with 1.
                            if (num != 1)
                            {
                                continue;
                            }
                            return 1;
                        }
                        if (num == 1)
                        {
                            result = 1;
                            return result;
                        }
                        if (num2 == 0)
                        {
                            result = 1;
                        }
                        return result;
                    }
                // Type 5 gives 1 for the first code that equals a single entry or falls in a
                // "low-high" range of JudgeOpt, all in hex, and 0 if no code does. With
                // "640@700-7FF", 0x720 gives 1 and 0x650 gives 0.
                case 5:
                    {
                        for (int step = 0; step < iLastStep; step++)
                        {
                            foreach (ushort errCode in StepResult[iPortIndex, step].ErrCodeList)
                            {
                                ushort low = 0;
                                ushort high = 0;
                                char[] chArray2 = new char[1];
                                chArray2[0] = '@';
                                // JudgeOpt is split again for every code, and each entry must
                                // parse as hex for Convert.ToUInt16.
                                string[] strArray = JudgeOpt.Split(chArray2);
                                if (strArray.Length > 0)
                                {
                                    int length = strArray.Length;
                                    for (int i = 0; i < strArray.Length; i++)
                                    {
                                        char[] chArray3 = new char[1];
                                        chArray3[0] = '-';
                                        string[] strArray3 = strArray[i].Split(chArray3);
                                        if (strArray3.Length == 1)
                                        {
                                            low = Convert.ToUInt16(strArray3[0].Trim(), 0x10);
                                            if (errCode != low)
                                            {
                                                continue;
                                            }
                                            return 1;
                                        }
                                        if ((strArray3.Length > 1) && ((errCode >= (low = Convert.ToUInt16(strArray3[0].Trim(), 0x10))) && (errCode <= (high = Convert.ToUInt16(strArray3[1].Trim(), 0x10)))))
                                        {
                                            return 1;
                                        }
                                    }
                                    continue;
                                }
                            }
                        }
                        return result;
                    }
                // JudgeOpt lists codes or ranges separated by '@'. The result is 1 when any
                // nonzero code misses every entry, or when no code hit any entry. A code that
                // matches any one entry counts as a hit, even when it misses the others.
                case 6:
                    {
                        for (int step = 0; step < iLastStep; step++)
                        {
                            foreach (ushort errCode in StepResult[iPortIndex, step].ErrCodeList)
                            {
                                ushort low = 0;
                                ushort high = 0;
                                char[] chArray4 = new char[1];
                                chArray4[0] = '@';
                                string[] strArray4 = JudgeOpt.Split(chArray4);
                                if (strArray4.Length > 0)
                                {
                                    int num25 = strArray4.Length;
                                    // iMiss counts the entries this code missed. A zero code is
                                    // never counted as a miss and hits only an entry that covers
                                    // 0. With "640@650", codes {0x640, 0} give 0 because 0x640
                                    // hits one entry, while {0x700} misses both entries and gives
                                    // 1.
                                    int iMiss = 0;
                                    for (int j = 0; j < strArray4.Length; j++)
                                    {
                                        char[] chArray5 = new char[1];
                                        chArray5[0] = '-';
                                        string[] strArray6 = strArray4[j].Split(chArray5);
                                        if (strArray6.Length == 1)
                                        {
                                            low = Convert.ToUInt16(strArray6[0].Trim(), 0x10);
                                            if (errCode == low)
                                            {
                                                num = 1;
                                            }
                                            else if (errCode != 0)
                                            {
                                                iMiss++;
                                            }
                                        }
                                        else if (strArray6.Length > 1)
                                        {
                                            low = Convert.ToUInt16(strArray6[0].Trim(), 0x10);
                                            high = Convert.ToUInt16(strArray6[1].Trim(), 0x10);
                                            if ((errCode >= low) && (errCode <= high))
                                            {
                                                num = 1;
                                            }
                                            else if (errCode != 0)
                                            {
                                                iMiss++;
                                            }
                                        }
                                    }
                                    if (iMiss == strArray4.Length)
                                    {
                                        num2 = 1;
                                    }
                                }
                            }
                        }
                        if (num2 == 1)
                        {
                            result = 1;
                            return result;
                        }
                        if (num == 0)
                        {
                            result = 1;
                        }
                        return result;
                    }
                case 9:
                    {
                        // Pools the codes of all steps and drops every 0; if nothing is left, one
                        // 0 is put back, so a condition can test for 0 to mean no error code.
                        ArrayList alErrCode = new ArrayList();
                        for (int step = 0; step < iLastStep; step++)
                        {
                            alErrCode.AddRange(StepResult[iPortIndex, step].ErrCodeList);
                        }
                        ushort key = 0;
                        while (alErrCode.Contains(key))
                        {
                            alErrCode.Remove(key);
                        }
                        if (alErrCode.Count == 0)
                        {
                            alErrCode.Add(key);
                        }
                        int nextStep = -1;
                        bool blIf = false;
                        char[] chArray6 = new char[1];
                        chArray6[0] = ';';
                        // JudgeOpt holds conditions separated by ";" in the form "terms=step".
                        // Terms joined by "&" go to the AND check and others go to
                        // Judge_GoNoGo_Condition_OR. The first condition that holds decides, and
                        // later ones are not tried.
                        string[] strArray7 = JudgeOpt.Split(chArray6);
                        foreach (string str in strArray7)
                        {
                            if (str != "")
                            {
                                if (str.Contains("&"))
                                {
                                    blIf = this.Judge_GoNoGo_Condition_AND(str, alErrCode);
                                }
                                else
                                {
                                    blIf = this.Judge_GoNoGo_Condition_OR(str, alErrCode);
                                }
                                if (blIf)
                                {
                                    char[] chArray7 = new char[1];
                                    chArray7[0] = '=';
                                    string[] strArray8 = str.Split(chArray7);
                                    // A condition that holds but has no "=step" ends the search
                                    // with nextStep still -1, which counts as no match.
                                    if (strArray8.Length <= 1)
                                    {
                                        break;
                                    }
                                    nextStep = Convert.ToInt32(strArray8[1]);
                                    break;
                                }
                            }
                        }
                        // The result is 0 only when a condition held and named a step, and that
                        // step is returned through iLastStep. For "640&!650=12;700-7FF=20" with
                        // codes {0x640}, the first condition holds, iLastStep becomes 12 and 0 is
                        // returned. Otherwise iLastStep is unchanged and 1 is returned.
                        if (nextStep == -1)
                        {
                            blIf = false;
                        }
                        else
                        {
                            iLastStep = nextStep;
                        }
                        if (!blIf)
                        {
                            result = 1;
                        }
                        return result;
                    }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when every "&amp;"-joined term before "=" holds for the codes in
        /// alErrCode. A term is either a hex code, which holds when that code is in the list, or a
        /// "low-high" hex range, which holds when any code lies in it; a leading "!" inverts the
        /// term. The loop stops at the first false term and returns that value. For "640&amp;!650"
        /// with codes {0x640}, 640 is present and 650 is absent, so the result is true.
        /// </summary>
        private bool Judge_GoNoGo_Condition_AND(string Condition, ArrayList alErrCode)
        {
            bool termHolds = false;
            bool negate = false;
            char[] separator = new char[1];
            separator[0] = '=';
            string[] strArray = Condition.Split(separator);
            char[] chArray2 = new char[1];
            chArray2[0] = '&';
            string[] strArray2 = strArray[0].Split(chArray2);
            foreach (string str in strArray2)
            {
                termHolds = false;
                negate = false;
                char[] chArray3 = new char[1];
                chArray3[0] = '-';
                strArray = str.Split(chArray3);
                // "!" is looked for anywhere in the term, but only the first character is removed,
                // so it must come first.
                if (strArray[0].Contains("!"))
                {
                    negate = true;
                    strArray[0] = strArray[0].Remove(0, 1);
                }
                if (strArray.Length == 1)
                {
                    termHolds = alErrCode.Contains(Convert.ToUInt16(strArray[0], 0x10));
                }
                else
                {
                    // A range holds as soon as one pooled code lies between the two trimmed
                    // bounds, both ends included.
                    foreach (ushort errCode in alErrCode)
                    {
                        if ((errCode >= Convert.ToUInt16(strArray[0].Trim(), 0x10)) && (errCode <= Convert.ToUInt16(strArray[1].Trim(), 0x10)))
                        {
                            termHolds = true;
                            break;
                        }
                    }
                }
                if (negate)
                {
                    if (termHolds)
                    {
                        termHolds = false;
                    }
                    else
                    {
                        termHolds = true;
                    }
                }
                if (!termHolds)
                {
                    break;
                }
            }
            return termHolds;
        }
    }
}
