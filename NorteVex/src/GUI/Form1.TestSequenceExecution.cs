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
        /// Reads the sequence file into up to 0x33 condition entries, stopping at the first "[END]"
        /// item, then runs the syntax check. The entries are stored only when TestSeqSyntaxCheck
        /// returns -1, and that value is returned. Any header or value that fails to parse throws.
        /// </summary>
        private int SetTestCondition(string SeqFilePath, out string strout)
        {
            int num = -1;
            strout = "";

            // The array has a fixed size. A file with more than 0x33 items, or exactly 0x33 with
            // no END item, overruns it at idx or idx+1.
            TestConditionStruct[] testConditionStructArray = new TestConditionStruct[0x33];
            TestCondition condition = new TestCondition();

            StreamReader ReadFp = new StreamReader(SeqFilePath, Encoding.Default);
            string str = "";

            int idx = -1;
            int num3 = 0;
            int num4 = 0;
            // Skips everything before the first "[" line, so str already holds the first item
            // header when the main loop starts.
            while (ReadFp.Peek() != -1)
            {
                str = ReadFp.ReadLine();
                if ((str != "") && (str.Substring(0, 1) == "["))
                {
                    break;
                }
            }

            // The loop runs only while more lines remain. Because of that, the last line is never
            // parsed unless it is the END header that breaks out of the loop earlier.
            while (ReadFp.Peek() != -1)
            {
                byte iStartPos = 3;
                ATATests tests = new ATATests();
                tests.CheckString(ref str, iStartPos);
                if (str.Substring(0, 1) == "[")
                {
                    idx++;
                    num3++;
                    num4 = 0;
                    testConditionStructArray[idx].Number = num3;
                    int num2 = str.IndexOf("]") + 1;
                    //remove comment
                    int num5;
                    // A "'" starts a comment. Stopping one character before it also drops the
                    // space expected in front of the quote.
                    if (str.IndexOf("'") > 0)
                    {
                        num5 = str.IndexOf("'") - 1;
                    }
                    else
                    {
                        num5 = str.Length;
                    }
                    int length = num5 - num2;
                    // Example: in "[3] Read Scan 'x" the text after "]" is " Read Scan". TrimStart
                    // then gives "Read Scan".
                    testConditionStructArray[idx].ItemName = str.Substring(num2, length).TrimStart(new char[0]);
                    testConditionStructArray[idx].ItemNameForDisplay = testConditionStructArray[idx].ItemName;
                    testConditionStructArray[idx].ExecuFlag = true;
                    testConditionStructArray[idx].NumberForDisplay = testConditionStructArray[idx].Number;
                    testConditionStructArray[idx].NumberForSubItem = -1;
                    if (testConditionStructArray[idx].ItemName == "END")
                    {
                        break;
                    }
                }
                else
                {
                    num4++;

                    String[] Substring;
                    if (str.IndexOf("/") > 0)
                        Substring = str.Split('/');
                    else
                    {
                        Substring = new string[1];
                        Substring[0] = str;
                    }

                    // A parameter line can hold several "name:value" pairs separated by '/'. Each
                    // pair must contain ':', because Substring throws when IndexOf returns -1.
                    for (int index = 0, max = Substring.Length; index < max; index++)
                    {
                        int key = Substring[index].IndexOf("'");
                        if (key > 0)
                        {
                            Substring[index] = Substring[index].Substring(0, key);
                        }
                        string name = Substring[index].Substring(0, Substring[index].IndexOf(":"));
                        iStartPos = 0;
                        if (!tests.CheckString(ref name, iStartPos))
                        {
                            name = "";
                        }
                        string str4 = name.TrimStart(new char[0]).ToUpper();
                        switch (str4)
                        {
                            // Expected form is "LBA:start-end", both parts unsigned 32-bit
                            // decimal. Example: "LBA:0-1000" gives Start_LBA 0 and End_LBA 1000.
                            case "LBA":
                                {
                                    int num7 = Substring[index].IndexOf(":") + 1;
                                    key = Substring[index].IndexOf("-");
                                    int count = key - num7;
                                    string s = Substring[index].Substring(num7, count);
                                    testConditionStructArray[idx].Start_LBA = Convert.ToUInt32(s.ToString());
                                    num7 = Substring[index].IndexOf("-") + 1;
                                    count = Substring[index].Length - num7;
                                    s = Substring[index].Substring(num7, count);
                                    testConditionStructArray[idx].End_LBA = Convert.ToUInt32(s.ToString());
                                    continue;
                                }
                            case "SC":
                                {
                                    int num8 = Substring[index].IndexOf(":") + 1;
                                    int num9 = Substring[index].Length - num8;
                                    string str6 = Substring[index].Substring(num8, num9);
                                    testConditionStructArray[idx].SectorCount = Convert.ToInt16(str6.ToString());
                                    continue;
                                }
                            case "TC":
                                {
                                    int num10 = Substring[index].IndexOf(":") + 1;
                                    int num11 = Substring[index].Length - num10;
                                    string str7 = Substring[index].Substring(num10, num11);
                                    testConditionStructArray[idx].TestCycle = Convert.ToUInt32(str7.ToString());
                                    continue;
                                }
                            case "AMPSPEC":
                                {
                                    int num12 = Substring[index].IndexOf(":") + 1;
                                    int num13 = Substring[index].Length - num12;
                                    string str8 = Substring[index].Substring(num12, num13);
                                    testConditionStructArray[idx].Spec1 = Convert.ToDouble(str8.ToString());
                                    continue;
                                }
                            // Expected form is "SPEC:text,number". The text, such as Standard or
                            // Min, goes to SpecString1 and the number to Spec1. Without the comma,
                            // strArray[1] throws.
                            case "SPEC":
                                {
                                    string[] strArray;
                                    int num14 = Substring[index].IndexOf(":") + 1;
                                    string str9 = Substring[index].Substring(num14);
                                    char[] separator = new char[] { ',' };
                                    strArray = str9.Split(separator);
                                    testConditionStructArray[idx].Spec1 = Convert.ToDouble(strArray[1].ToString());
                                    testConditionStructArray[idx].SpecString1 = strArray[0].ToString(); //StandardとMinなどの文字列入り
                                    testConditionStructArray[idx].SpecDef1 = 1;
                                    continue;
                                }
                            case "DEFECTTYPE":
                                {
                                    int num15 = Substring[index].IndexOf(":") + 1;
                                    int num16 = Substring[index].Length - num15;
                                    string str10 = Substring[index].Substring(num15, num16);
                                    testConditionStructArray[idx].TestOption1 = Convert.ToDouble(str10.ToString());
                                    continue;
                                }
                            // SpecDef1 3 marks a defect-limit spec, and it replaces the 1 set by
                            // SPEC if both appear on the item.
                            case "DEFECTLIMIT":
                                {
                                    int num17 = Substring[index].IndexOf(":") + 1;
                                    int num18 = Substring[index].Length - num17;
                                    string str11 = Substring[index].Substring(num17, num18);
                                    testConditionStructArray[idx].TestOption2 = Convert.ToDouble(str11.ToString());
                                    testConditionStructArray[idx].SpecDef1 = 3;
                                    continue;
                                }
                            case "PRINTDEFECT":
                                {
                                    int num19 = Substring[index].IndexOf(":") + 1;
                                    int num20 = Substring[index].Length - num19;
                                    string str12 = Substring[index].Substring(num19, num20);
                                    testConditionStructArray[idx].TestOption3 = Convert.ToDouble(str12.ToString());
                                    continue;
                                }
                            case "SERVOMODE":
                                {
                                    int num21 = Substring[index].IndexOf(":") + 1;
                                    int num22 = Substring[index].Length - num21;
                                    string str13 = Substring[index].Substring(num21, num22);
                                    testConditionStructArray[idx].TestOption1 = Convert.ToByte(str13.ToString());
                                    continue;
                                }
                        }
                    }
                }

                // Moves to the next line that is neither blank nor a "'" comment line, so the top
                // of the loop always sees a header or a parameter line.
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

            // Makes sure the list always ends with an END item, even when the file has none. If
            // the file held no "[" line at all, idx is still -1 and this indexing throws.
            if (testConditionStructArray[idx].ItemName != "END")
            {
                testConditionStructArray[idx + 1].ItemName = "END";
            }
            ReadFp.Close();
            num = condition.TestSeqSyntaxCheck(testConditionStructArray, out strout);
            if (num == -1)
            {
                this.InitTestCondition(testConditionStructArray);
            }

            return num;
        }

        private string GetTextParam(string[] strSeqArray, int idx)
        {
            int num = strSeqArray[idx].IndexOf(":") + 1;
            int length = strSeqArray[idx].Length - num;
            string str = strSeqArray[idx].Substring(num, length);
            return str;
        }

        private int CheckTestItemNoForLoopDist()
        {
            return 0;
        }

        /// <summary>
        /// Returns the item index of the LABEL whose Spec1 equals LabelNo. It returns 0 when no
        /// match is found before END.
        /// </summary>
        private int GetItemNoFromLabelNo(int LabelNo, int portNo)
        {
            int num;
            int num2 = 0;
            // The loop bound is the number of items for this port.
            for (num = 1; num < this.ListTestCondition[portNo].Length; num++)
            {
                if (this.ListTestCondition[portNo][num].ItemName.ToUpper() == "LABEL")
                {
                    if (this.ListTestCondition[portNo][num].Spec1 == LabelNo)
                    {
                        num2 = num;
                        break;
                    }
                    continue;
                }
                if (this.ListTestCondition[portNo][num].ItemName.ToUpper() == "END")
                {
                    break;
                }
            }
            return num2;
        }

        /// <summary>
        /// Ports in these pSts states may start or continue a sequence. Any other state makes
        /// ExecuteTestSequence return 0x3e7.
        /// </summary>
        private bool CheckEnablePort(PortStatusStruct port_sts)
        {
            bool flag = false;
            switch (port_sts.pSts)
            {
                case 0:
                case 1:
                case 5:
                case 6:
                case 8:
                case 9:
                    flag = true;
                    break;
            }
            return flag;
        }

        /// <summary>
        /// Starts at most one step per call and returns that step number, so the caller can call
        /// again with the next number. Returns 0x3e7 to stop the port. StartTestNo 0 runs the
        /// prepare stage instead of a step.
        /// </summary>
        private int ExecuteTestSequence(ref HDDTests hddTest, ref HDDInfoStruct hddInfo, ref AxMSFlexGridLib.AxMSFlexGrid flexGrid, ref PortStatusStruct port_sts, ref Thread thrd, ref LogCSVFile logCSV, PortInfo portInfo, int iType, int portNo, int StartTestNo)
        {
            int num3;
            int num4;
            StringSeikika seikika;
            string str;
            GC.Collect();
            int index = portNo - 1;
            if (portNo > 10)
            {
                return 0x3e7;
            }
            if (this.CheckEnablePort(port_sts))
            {
                if (StartTestNo == 0)
                {
                    return this.ExecuteTestSequencePrepare(portNo, ref hddTest, ref hddInfo, ref flexGrid, ref port_sts, ref thrd, iType);
                }
                string testItemName = "";
                bool isCommandPrvTimeLogDOS = false;
                // The loop stops at the last item when no step returns first.
                for (num3 = StartTestNo; num3 < this.ListTestCondition[index].Length; num3++)
                {
                    seikika = new StringSeikika();
                    if (this.ListTestCondition[index][num3].ItemName != null)
                    {
                        str = this.ListTestCondition[index][num3].ItemName.ToUpper();
                        str = seikika.Seikika(str);
                    }
                    else
                    {
                        str = "";
                    }
                    if (!this.ListTestCondition[index][num3].ExecuFlag)
                    {
                        continue;
                    }
                    if (iType == 1)
                    {
                        num4 = this.SetATATestSequence(ref hddTest, ref isCommandPrvTimeLogDOS, portNo, str, ref num3);
                    }
                    else
                    {
                        num4 = this.SetSCSITestSequence(ref hddTest, ref isCommandPrvTimeLogDOS, portNo, str, ref num3);
                    }
                    // 0x3e7 ends the sequence. 0x378 also ends it, but first saves the result
                    // logs, except for the pre-screening sequence. 0x29a logs the step and moves
                    // on to the next one.
                    if (num4 == 0x3e7)
                    {
                        return 0x3e7;
                    }
                    if (num4 == 0x378)
                    {
                        if (this.ListTestCondition[index][0].ItemName != "RaldeRa Pre-Screaning Test")
                        {
                            ResultCheck check = new ResultCheck(hddInfo, portNo);
                            if (SecurityLevel >= 5)
                            {
                                check.SaveTextLog(ref port_sts);
                            }
                            check.SaveBinaryLog();
                        }
                        return 0x3e7;
                    }
                    if (num4 == 0x29a)
                    {
                        this.SaveTextLogStepInfo(hddInfo, portNo, num3, isCommandPrvTimeLogDOS, iType, hddTest.m_iEndTimeSec, num4, true, ref this.ListTestCondition[index][num3], ref port_sts);
                        continue;
                    }
                    // 0x22b (GOTO_NEXT_STEP, a flow-control item) goes on to the step after
                    // num3 without starting a thread.
                    if (num4 != 0x22b)
                    {
                        testItemName = "";
                        string itemNameForDisplay = this.ListTestCondition[index][num3].ItemNameForDisplay;
                        char[] chArray2 = new char[1];
                        chArray2[0] = '@';
                        // A display name of the form "ATA@SCSI" picks its first part for ATA
                        // (iType 1) and its second part for SCSI.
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
                            testItemName = this.ListTestCondition[index][num3].ItemNameForDisplay;
                        }

                        hddTest.SaveFilePath = port_sts.SaveFilePath;
                        hddTest.m_StepName = this.ListTestCondition[index][num3].ItemName;
                        hddTest.m_StepNameDisplay = testItemName;
                        TestConditionStruct testCondition = new TestConditionStruct();
                        testCondition.MemberOverride(this.ListTestCondition[index][num3]);
                        testCondition = hddTest.CalcPara(testCondition);
                        hddTest.SetParameters(testCondition);
                        hddTest.SetTestStartTime(DateTime.Now);
                        hddTest.SecurityLevel = SecurityLevel;
                        this.progBar[index].Visible = true;
                        this.ShowProgressForm();
                        this.DispFlexGrid(ref flexGrid, portNo, num3);
                        this.frmPrgrs.SetProgressItems(index, testItemName, num3, this.CheckTestItemNo(index), hddInfo);
                        // The step counter goes up before the header is written, so the header
                        // always carries the number of this step.
                        port_sts.CurrentTestNo_ExceptForLabel++;
                        this.SaveTextStepHeader(hddInfo, portNo, isCommandPrvTimeLogDOS, iType, port_sts.CurrentTestNo_ExceptForLabel, ref hddTest, ref testCondition, ref port_sts);
                        flexGrid.set_TextMatrix(portNo, 8, testItemName);
                        // The previous step's thread must finish before a new one starts. A dummy
                        // wait thread then gives the drive idle time: 2000 ms after "Servo Check",
                        // or 1000 ms when the model starts with ST2000NM0011.
                        if ((thrd != null) && (num3 > 1))
                        {
                            this.WaitThreadEnd(ref thrd, 0x2710, hddInfo.SerialNo, this.ListTestCondition[index][num3 - 1].ItemName, 3);
                            if (this.ListTestCondition[index][num3 - 1].ItemName == "Servo Check")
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
                        thrd = hddTest.MakeThread();
                        thrd.Start();
                        uint timeOutMSec = 0x2710;
                        this.WaitThreadStart(ref thrd, timeOutMSec);
                        // pSts 5 is one of the states CheckEnablePort accepts, so the next call
                        // can continue this port.
                        port_sts.pSts = 5;
                        return num3;
                    }
                }
            }
            return 0x3e7;
        }

        /// <summary>
        /// Checks the file and firmware selections first, then opens the logs and starts the
        /// prepare thread for the port. If InitializeSaveFile fails it returns 0 without starting
        /// anything, and it returns 0x3e7 when a required selection or list file is missing.
        /// </summary>
        private int ExecuteTestSequencePrepare(int portNo, ref HDDTests hddTest, ref HDDInfoStruct hddInfo, ref AxMSFlexGridLib.AxMSFlexGrid flexGrid, ref PortStatusStruct port_sts, ref Thread thrd, int iType)
        {
            string str;
            int index = portNo - 1;
            if (this.ListTestCondition[index][1].ItemName == "Option Firmware Update")
            {
                int gFirmwareSelected = Form1.gFirmwareSelected;
                switch (gFirmwareSelected)
                {
                    case 0:
                        break;

                    case 1:
                        this.SelectFirmwareFile();
                        // A value still nonzero after the dialog means no firmware was chosen, so
                        // the port stops.
                        if (Form1.gFirmwareSelected != 0)
                        {
                            return 0x3e7;
                        }
                        break;

                    case 2:
                        return 0x3e7;
                }
            }
            if (this.ListTestCondition[index][0].ItemName == "Telrera Screening")
            {
                // The missing-file message appears only once. Later ports that check for the list
                // file stop without showing it.
                if (!blTelreraScreeningChk)
                {
                    blTelreraScreeningChk = true;
                    if (!File.Exists(sTelreraScreeningPath))
                    {
                        MessageBox.Show("scrlist.txt file not found.");
                        return 0x3e7;
                    }
                }
                if (!File.Exists(sTelreraScreeningPath))
                {
                    return 0x3e7;
                }
            }
            if (this.ListTestCondition[index][0].ItemName == "Std Seq + WriteBinayData")
            {
                // This reads the local copy taken when the first item was "Option Firmware
                // Update". Otherwise it is still the static field.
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
                        return 0x3e7;

                    case 2:
                        return 0x3e7;

                    default:
                        break;
                }
            }
            flexGrid.set_TextMatrix(portNo, 0, "STOP");
            hddTest = new HDDTests();
            if (!this.InitializeSaveFile(index, ref hddInfo, ref port_sts))
            {
                return 0;
            }
            // The binary log is cleared first, and the sections below are written in the order the
            // log layout expects.
            this.SaveBinaryLogClear(portNo, ref hddInfo);
            this.SaveBinaryLogHeader(portNo, ref hddInfo);
            this.SaveBinaryLogBarcode(portNo, ref hddInfo);
            this.SaveBinaryLogHddinfo(portNo, ref hddInfo);
            this.SaveBinaryLogIssueComList(portNo, ref hddInfo);
            port_sts.pSts = 5;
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
            this.m_LedIO.LED_updata_bit(index, this.m_LedIO.pTurnON, this.m_LedIO.pTurnOFF, this.m_LedIO.pTurnOFF);
            return 0;
        }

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
        /// Aborts and rebuilds the thread until it reaches Running within uiTimeOutMSec, trying at
        /// most rtyMax times. Returns the number of attempts, which is rtyMax+1 when all retries
        /// failed.
        /// </summary>
        private int RetryMakeThread(ref Thread thrd, ref HDDTests hddTest, uint uiTimeOutMSec, string SerialNo, string testItem, int rtyMax)
        {
            int num = 0;
            uint num2 = 0;
            do
            {
                num++;
                if (num > rtyMax)
                {
                    Console.WriteLine(SerialNo + "_Thread Restart Fail [" + testItem + "] : " + num2 + "msec : " + thrd.ThreadState.ToString());
                    break;
                }
                Console.WriteLine(SerialNo + "_Make Thread Retry " + num.ToString() + " [" + testItem + "] : " + thrd.ThreadState.ToString());
                thrd.Abort();
                thrd.Join((int)uiTimeOutMSec);
                thrd = null;
                thrd = hddTest.MakeThread();
                thrd.Start();
                num2 = this.WaitThreadStart(ref thrd, uiTimeOutMSec);
                Console.WriteLine(SerialNo + "_Wait Thread ReStart " + num.ToString() + " [" + testItem + "] : " + num2 + "msec : " + thrd.ThreadState.ToString());
            }
            while (num2 > uiTimeOutMSec);
            return num;
        }

        private int GetThreadArrayCount()
        {
            string str = "";
            for (int i = 0; i < this.m_thrd_ATATest.Length; i++)
            {
                if (this.m_thrd_ATATest[i] != null)
                {
                    object obj2 = str;
                    str = string.Concat(new object[] { obj2, "[", i, "] ", this.m_thrd_ATATest[i].ThreadState, " " });
                }
                else
                {
                    str = str + "[" + i + "] null ";
                }
            }
            Console.WriteLine("ATA Thread : " + str);
            str = "";
            for (int j = 0; j < this.m_thrd_SCSITest.Length; j++)
            {
                if (this.m_thrd_SCSITest[j] != null)
                {
                    object obj3 = str;
                    str = string.Concat(new object[] { obj3, "[", j, "] ", this.m_thrd_SCSITest[j].ThreadState, " " });
                }
                else
                {
                    str = str + "[" + j + "] null ";
                }
            }
            Console.WriteLine("SCSI Thread : " + str);
            str = "";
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
                PerformanceCounter category = new PerformanceCounter(categoryName, counterName, instanceName, machineName);
                rawValue = category.RawValue;
            }
            catch
            {
                Console.WriteLine("Not supported Thread Count.");
            }
            return rawValue;
        }

        /// <summary>
        /// Waits up to iRetry+1 joins of iTimeOutMSec each, aborting the thread after every failed
        /// retry. Returns the number of retries used. It also returns 0 when all retries fail,
        /// which is the same value as a thread that ended on the first join.
        /// </summary>
        private int WaitThreadEnd(ref Thread thrd, int iTimeOutMSec, string SerialNo, string testItem, int iRetry)
        {
            int num = 0;
            bool flag = thrd.Join(iTimeOutMSec);
            while (!flag)
            {
                num++;
                if (num > iRetry)
                {
                    Console.WriteLine(SerialNo + "_The last Thread Abort Retry Fail : [" + testItem + "] " + thrd.ThreadState.ToString());
                    return 0;
                }
                Console.WriteLine(SerialNo + "_The last Thread was not completed : [" + testItem + "] " + thrd.ThreadState.ToString());
                flag = thrd.Join(iTimeOutMSec);
                if (flag)
                {
                    Console.WriteLine(SerialNo + "_The last Thread ended, when waiting " + num.ToString() + " : " + thrd.ThreadState.ToString());
                    break;
                }
                Console.WriteLine(SerialNo + "_The last Thread didn't finish, when waiting " + num.ToString() + " : " + thrd.ThreadState.ToString());
                thrd.Abort();
            }
            return num;
        }

        /// <summary>
        /// Busy-waits until the thread reports exactly Running. A thread that has already finished
        /// or is blocked never reaches that state, so the only way out is the timeout. Returns the
        /// milliseconds waited, or 0 if the thread was already running.
        /// </summary>
        private uint WaitThreadStart(ref Thread thrd, uint uiTimeOutMSec)
        {
            uint uiMS = 0;
            if (thrd.ThreadState != System.Threading.ThreadState.Running)
            {
                DateTime time = DateTime.Now;
                uiMS = this.GetNowTimeMSec(time);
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
        /// Only the minutes, seconds and milliseconds of the span are added, so the hour part is
        /// dropped. Example: a span of 1 h 0 min 2.5 s gives 2500.
        /// </summary>
        protected uint GetNowTimeMSec(DateTime tmStart)
        {
            DateTime time = DateTime.Now;
            TimeSpan span = time.Subtract(tmStart);
            uint num = (uint)span.Milliseconds;
            num += (uint)(span.Seconds * 0x3e8);
            return (num + ((uint)(span.Minutes * 60000)));
        }

        /// <summary>
        /// Returns 1 when the drive fails under rule iJudgeType and 0 when it passes, looking only
        /// at steps 0 to iLastStep-1. Rule 9 can also rewrite iLastStep to a step number taken from
        /// JudgeOpt. Any type not handled here returns 0.
        /// </summary>
        private int JudgeResult(int iPortIndex, ref int iLastStep, int iJudgeType, ref StepResultStruct[,] StepResult, string JudgeOpt)
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            switch (iJudgeType)
            {
                case 0:
                    {
                        for (int k = 0; k < iLastStep; k++)
                        {
                            if (StepResult[iPortIndex, k].ErrCodeL10_main >= 0x100)
                            {
                                return 1;
                            }
                        }
                        return num3;
                    }
                case 1:
                    {
                        for (int m = 0; m < iLastStep; m++)
                        {
                            if (StepResult[iPortIndex, m].OptionRunFlag == 0xff)
                            {
                                return 1;
                            }
                        }
                        return num3;
                    }
                // Only drives of Category 0x20 can pass here. For them any code of 0x100 or more
                // fails except 0x660. If iLastStep is 0, every drive passes.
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
                        return num3;
                    }
                case 3:
                    {
                        for (int num7 = 0; num7 < iLastStep; num7++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].Category == 0x20)
                            {
                                if ((StepResult[iPortIndex, num7].ErrCodeL10_main >= 0x100) && (StepResult[iPortIndex, num7].ErrCodeL10_main != 0x72d))
                                {
                                    return 1;
                                }
                                continue;
                            }
                            return 1;
                        }
                        return num3;
                    }
                case 4:
                    {
                        for (int num8 = 0; num8 < iLastStep; num8++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].Category == 0x20)
                            {
                                if (((StepResult[iPortIndex, num8].ErrCodeL10_main >= 0x100) && (StepResult[iPortIndex, num8].ErrCodeL10_main != 0x660)) && (StepResult[iPortIndex, num8].ErrCodeL10_main != 0x72d))
                                {
                                    return 1;
                                }
                                continue;
                            }
                            return 1;
                        }
                        return num3;
                    }
                // A step passes only when its code is 0 or 1 and the drive reports at most 2
                // power-on hours. The ATA info is checked for ProductType 2 first, and otherwise
                // the SCSI info must show ProductType 5.
                case 7:
                    {
                        for (int num9 = 0; num9 < iLastStep; num9++)
                        {
                            if (this.m_ATAHdd_info[iPortIndex].ProductType == 2)
                            {
                                if (this.m_ATAHdd_info[iPortIndex].PowerOnHours <= 2L)
                                {
                                    if ((StepResult[iPortIndex, num9].ErrCodeL10_main != 0) && (StepResult[iPortIndex, num9].ErrCodeL10_main != 1))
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
                            if ((StepResult[iPortIndex, num9].ErrCodeL10_main != 0) && (StepResult[iPortIndex, num9].ErrCodeL10_main != 1))
                            {
                                return 1;
                            }
                        }
                        return num3;
                    }
                // A code in 0x100-0x639 or 0x661-0x999 fails the drive at once. If no such code
                // appears, the drive still fails unless some step logged 0x640, 0x650 or 0x660.
                case 8:
                    {
                        for (int num10 = 0; num10 < iLastStep; num10++)
                        {
                            foreach (ushort num13 in StepResult[iPortIndex, num10].ErrCodeList)
                            {
                                switch (num13)
                                {
                                    case 0x640:
                                    case 0x650:
                                    case 0x660:
                                        num2 = 1;
                                        break;
                                }
                                if (((num13 >= 0x100) && (num13 <= 0x639)) || ((num13 >= 0x661) && (num13 <= 0x999)))
                                {
                                    num = 1;
                                }
                            }
                            if (num != 1)
                            {
                                continue;
                            }
                            return 1;
                        }
                        // By this point num is always 0, because the loop above returns as soon as
                        // it is set. Only the num2 check can decide the result.
                        if (num == 1)
                        {
                            num3 = 1;
                            return num3;
                        }
                        if (num2 == 0)
                        {
                            num3 = 1;
                        }
                        return num3;
                    }
                // JudgeOpt holds hex codes or "low-high" ranges joined by '@'. Example:
                // "640@700-7FF" fails the drive on 0x640 or on anything from 0x700 to 0x7FF. A
                // non-hex entry makes Convert throw.
                case 5:
                    {
                        for (int num14 = 0; num14 < iLastStep; num14++)
                        {
                            foreach (ushort num20 in StepResult[iPortIndex, num14].ErrCodeList)
                            {
                                ushort num16 = 0;
                                ushort num17 = 0;
                                char[] chArray2 = new char[1];
                                chArray2[0] = '@';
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
                                            num16 = Convert.ToUInt16(strArray3[0].Trim(), 0x10);
                                            if (num20 != num16)
                                            {
                                                continue;
                                            }
                                            return 1;
                                        }
                                        if ((strArray3.Length > 1) && ((num20 >= (num16 = Convert.ToUInt16(strArray3[0].Trim(), 0x10))) && (num20 <= (num17 = Convert.ToUInt16(strArray3[1].Trim(), 0x10)))))
                                        {
                                            return 1;
                                        }
                                    }
                                    continue;
                                }
                            }
                        }
                        return num3;
                    }
                // JudgeOpt lists codes or ranges separated by '@'. The result is 1 when any
                // nonzero code misses every entry, or when no code hit any entry. A code that
                // matches any one entry counts as a hit, even when it misses the others.
                case 6:
                    {
                        for (int num21 = 0; num21 < iLastStep; num21++)
                        {
                            foreach (ushort num28 in StepResult[iPortIndex, num21].ErrCodeList)
                            {
                                ushort num23 = 0;
                                ushort num24 = 0;
                                char[] chArray4 = new char[1];
                                chArray4[0] = '@';
                                string[] strArray4 = JudgeOpt.Split(chArray4);
                                if (strArray4.Length > 0)
                                {
                                    int num25 = strArray4.Length;
                                    int iMiss = 0;
                                    for (int j = 0; j < strArray4.Length; j++)
                                    {
                                        char[] chArray5 = new char[1];
                                        chArray5[0] = '-';
                                        string[] strArray6 = strArray4[j].Split(chArray5);
                                        if (strArray6.Length == 1)
                                        {
                                            num23 = Convert.ToUInt16(strArray6[0].Trim(), 0x10);
                                            if (num28 == num23)
                                            {
                                                num = 1;
                                            }
                                            else if (num28 != 0)
                                            {
                                                iMiss++;
                                            }
                                        }
                                        else if (strArray6.Length > 1)
                                        {
                                            num23 = Convert.ToUInt16(strArray6[0].Trim(), 0x10);
                                            num24 = Convert.ToUInt16(strArray6[1].Trim(), 0x10);
                                            if ((num28 >= num23) && (num28 <= num24))
                                            {
                                                num = 1;
                                            }
                                            else if (num28 != 0)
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
                            num3 = 1;
                            return num3;
                        }
                        if (num == 0)
                        {
                            num3 = 1;
                        }
                        return num3;
                    }
                // JudgeOpt is a list of conditions separated by ';', each in the form
                // "codes=step". The first condition that holds sets iLastStep to its step. If no
                // condition holds, or the matching one has no "=", the result is 1.
                case 9:
                    {
                        ArrayList alErrCode = new ArrayList();
                        for (int num29 = 0; num29 < iLastStep; num29++)
                        {
                            alErrCode.AddRange(StepResult[iPortIndex, num29].ErrCodeList);
                        }
                        // All zero codes are dropped, but when nothing else is left a single zero
                        // is put back. That lets a condition written on code 0 match a drive that
                        // logged no real errors.
                        ushort key = 0;
                        // Contains and Remove compare boxed values, so key must stay a ushort to
                        // match the ushort entries added from ErrCodeList.
                        while (alErrCode.Contains(key))
                        {
                            alErrCode.Remove(key);
                        }
                        if (alErrCode.Count == 0)
                        {
                            alErrCode.Add(key);
                        }
                        int num31 = -1;
                        bool blIf = false;
                        char[] chArray6 = new char[1];
                        chArray6[0] = ';';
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
                                    if (strArray8.Length <= 1)
                                    {
                                        break;
                                    }
                                    // Example: for "640&!700=12", when the AND test holds,
                                    // iLastStep becomes 12.
                                    num31 = Convert.ToInt32(strArray8[1]);
                                    break;
                                }
                            }
                        }
                        if (num31 == -1)
                        {
                            blIf = false;
                        }
                        else
                        {
                            iLastStep = num31;
                        }
                        if (!blIf)
                        {
                            num3 = 1;
                        }
                        return num3;
                    }
            }
            return num3;
        }

        /// <summary>
        /// Every '&amp;' term must hold. A leading '!' inverts a term, and "a-b" matches any code
        /// in that hex range. The loop stops at the first term that fails, and only the text before
        /// '=' is read.
        /// </summary>
        private bool Judge_GoNoGo_Condition_AND(string Condition, ArrayList alErrCode)
        {
            bool flag = false;
            bool flag2 = false;
            char[] separator = new char[1];
            separator[0] = '=';
            string[] strArray = Condition.Split(separator);
            char[] chArray2 = new char[1];
            chArray2[0] = '&';
            string[] strArray2 = strArray[0].Split(chArray2);
            foreach (string str in strArray2)
            {
                flag = false;
                flag2 = false;
                char[] chArray3 = new char[1];
                chArray3[0] = '-';
                strArray = str.Split(chArray3);
                // The '!' test runs before the length check so the flag is also removed from the
                // low bound of a range such as "!600-6FF".
                if (strArray[0].Contains("!"))
                {
                    flag2 = true;
                    strArray[0] = strArray[0].Remove(0, 1);
                }
                if (strArray.Length == 1)
                {
                    // The list holds boxed ushort values, so the parsed code must be a ushort for
                    // Contains to match; an int would never equal any entry.
                    flag = alErrCode.Contains(Convert.ToUInt16(strArray[0], 0x10));
                }
                else
                {
                    foreach (ushort num in alErrCode)
                    {
                        if ((num >= Convert.ToUInt16(strArray[0].Trim(), 0x10)) && (num <= Convert.ToUInt16(strArray[1].Trim(), 0x10)))
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                if (flag2)
                {
                    if (flag)
                    {
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    break;
                }
            }
            return flag;
        }
    }
}
