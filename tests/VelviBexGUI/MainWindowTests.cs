using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AxMSFlexGridLib;
using NorteVex.Common;
using NorteVex.GUI;
using Xunit;

namespace Tests.VelviBexGUI
{
    // The main window's jobs on the test rack (ATA ports 1 and 2 with a drive, port 3 empty;
    // one SCSI disk), from its toolbar, menus and port grids, as Form1 dispatches them.
    [Collection("form1")]
    public class MainWindowTests
    {
        const int START = 0, RESULT = 7, TESTNAME = 8;

        static void Tool(Form1 f, string tag)
        {
            ToolBar bar = Station.Field<ToolBar>(f, "toolBar1");
            foreach (ToolBarButton b in bar.Buttons)
                if ((string)b.Tag == tag)
                    Station.On(f, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(b));
        }

        static AxMSFlexGrid Grid(Form1 f, bool scsi = false)
        {
            return Station.Field<AxMSFlexGrid>(f, scsi ? "flexSCSIPortInfo" : "flexATAPortInfo");
        }

        // A mouse click (or double click) on a grid's cell, as the grid reports it to Form1.
        static void Click(AxMSFlexGrid g, int row, int col, bool twice = false)
        {
            int x = 2, y = 2;
            for (int c = 0; c < col; c++) x += g.Width > 0 ? ColWidth(g, c) : 0;
            for (int r = 0; r < row; r++) y += RowHeight(g, r);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, twice ? 2 : 1, x, y, 0);
            typeof(AxMSFlexGrid).GetMethod(twice ? "OnMouseDoubleClick" : "OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { e });
        }

        static int ColWidth(AxMSFlexGrid g, int c) { return Station.Field<int[]>(g, "widths")[c]; }
        static int RowHeight(AxMSFlexGrid g, int r) { return Station.Field<int[]>(g, "heights")[r]; }

        static int Sts(Form1 f, int port, bool scsi = false)
        {
            return Station.Field<PortStatusStruct[]>(f, scsi ? "m_SCSIPort_sts" : "m_ATAPort_sts")[port].pSts;
        }

        static bool Running(Form1 f)
        {
            return Station.Field<Timer>(f, "timer1").Enabled;
        }

        static Form1 Scanned(Station st)
        {
            Form1 f = st.Start();
            Tool(f, "SCAN");
            return f;
        }

        // Scan finds the drives on ATA ports 1 and 2 and the SCSI disk, ready to test; port 3 (the
        // second card's) has no drive; Start ALL is enabled.
        [Fact]
        public void ScanFindsTheDrivesOfTheAtaPortsAndTheScsiDisk()
        {
            using (Station st = new Station())
            {
                Form1 f = Scanned(st);
                AxMSFlexGrid ata = Grid(f), scsi = Grid(f, true);

                Assert.Equal("EMU-ATA TEST DISK 0", ata.get_TextMatrix(1, 2));
                Assert.Equal("TA000002", ata.get_TextMatrix(2, 3));
                Assert.Equal("START", ata.get_TextMatrix(2, START));
                Assert.Equal(Color.Yellow, Back(ata, 2, 2));
                Assert.Equal("", ata.get_TextMatrix(3, START));
                Assert.Equal("", ata.get_TextMatrix(3, 2));
                Assert.Equal("N/A", ata.get_TextMatrix(4, 6));
                Assert.Equal("SCSI DISK 0", scsi.get_TextMatrix(1, 2));
                Assert.Equal("START", scsi.get_TextMatrix(1, START));
                Assert.Equal("N/A", scsi.get_TextMatrix(2, 6));
                Assert.True(Station.Field<ToolBar>(f, "toolBar1").Buttons[4].Enabled);
                f.Close();
            }
        }

        // From level 5, scan takes a drive's login record from today's DB .tab (as a test or
        // HiUtil's DNR Login writes it): the drive is ready, with the row's fail date (field 10).
        [Fact]
        public void ScanTakesTheDrivesLoginRecordFromTodaysTab()
        {
            using (Station st = new Station(OneDrive))
            {
                string[] row = new string[239];
                row[4] = "TA000001";
                row[10] = DateTime.Today.ToString("yyyyMMdd") + "T";
                row[16] = "NFF-OTHER";
                Directory.CreateDirectory(st.File_("log"));
                File.WriteAllText(st.File_("log/" + row[10].TrimEnd('T') + "_T1.tab"), "CustLoc,Location,LineNo,CustomerPN,LabelSN,DrivePartNumber,CustomerSN,ProductName\r\n" + string.Join(",", row) + "\r\n");
                Form1.pSecurityLevel = 5;
                Form1 f = Scanned(st);

                Assert.Equal("START", Grid(f).get_TextMatrix(1, START));
                Assert.Equal(DateTime.Today.ToString("MM/dd/yyyy"), Station.Field<System.Collections.ArrayList>(Station.Field<LogCSVFile[]>(f, "m_logCSV_ATA")[0], "m_barCode")[10]);
                f.Close();
            }
        }

        static Color Back(AxMSFlexGrid g, int row, int col)
        {
            g.Row = row;
            g.Col = col;
            return g.CellBackColor;
        }

        // Start ALL runs the standard sequence on every drive and judges it: the ATA drives pass
        // (blue, "Drive Pass", the second lamp of their port lit), and their logs are written.
        // (An ATA station: SCSI port 1 would light the same lamps as ATA port 1.)
        [Fact]
        public void StartAllJudgesTheDrivesThatPassTheStandardSequence()
        {
            using (Station st = new Station(ini: "[User Information]\r\nDrive Type=2\r\n"))
            {
                Form1 f = Scanned(st);
                Tool(f, "Start");
                Assert.True(Running(f));
                Assert.True(Station.Pump(() => !Running(f), 120000));

                AxMSFlexGrid ata = Grid(f);
                Assert.Equal("Drive Pass", ata.get_TextMatrix(1, TESTNAME));
                Assert.Equal("Drive Pass", ata.get_TextMatrix(2, TESTNAME));
                Assert.Equal(Color.Blue, Back(ata, 1, 2));
                byte[] leds = Station.Field<VelviBex.LEDOperations.CLEDOperations>(f, "m_LedIO").GetCurrentLEDData();
                Assert.Equal(2, leds[0]);
                Assert.Equal(2, leds[1]);
                Assert.Contains("ALL TESTS PASSED SUCCESSFULLY", File.ReadAllText(Station.Field<PortStatusStruct[]>(f, "m_ATAPort_sts")[0].SaveFilePath));

                // A second Start ALL on the same scan (its login records cleared) judges them again.
                Tool(f, "Start");
                Assert.True(Station.Pump(() => !Running(f), 120000));
                Assert.Equal("Drive Pass", ata.get_TextMatrix(2, TESTNAME));
                f.Close();
            }
        }

        // The sequence that verifies the whole drive first, and a rack with port 1's drive alone.
        const string VerifyFirst = "[User Information]\r\nDrive Type=2\r\n[TestMode]\r\nTestMode=6\r\n";
        static readonly string OneDrive = Station.Rack.Remove(Station.Rack.IndexOf("[ATA1]"), Station.Rack.IndexOf("[SCSI0]") - Station.Rack.IndexOf("[ATA1]"));

        // The sequence with a sequential read verify of the whole drive: its step finds the
        // uncorrectable LBA of port 1's drive, which fails (red, third lamp).
        [Fact]
        public void AReadVerifyStepFailsTheDriveWithAnUncorrectableSector()
        {
            using (Station st = new Station(OneDrive, VerifyFirst))
            {
                Form1 f = Scanned(st);
                Assert.Contains("Optional sequence was selected last time.\r\nPlease confirm before performing a test.", st.Messages);
                Tool(f, "Start");
                Assert.True(Station.Pump(() => !Running(f), 120000));

                AxMSFlexGrid ata = Grid(f);
                Assert.Equal("Drive FAIL", ata.get_TextMatrix(1, TESTNAME));
                Assert.Equal(Color.Red, Back(ata, 1, 2));
                Assert.Equal(4, Station.Field<VelviBex.LEDOperations.CLEDOperations>(f, "m_LedIO").GetCurrentLEDData()[0]);
                f.Close();
            }
        }

        // A read verify of a block range (To = 100000, as a script sets it) judges SCSI port 1,
        // which shares ATA port 1's steps, on the SCSI disk's own range: the disk, smaller than
        // the range port 1's drive verifies, passes.
        [Fact]
        public void AReadVerifyOfARangeJudgesTheScsiDiskOnItsOwnRange()
        {
            using (Station st = new Station(OneDrive.Replace("Blocks=39062500", "Blocks=150000"), VerifyFirst.Replace("Type=2", "Type=1")))
            {
                Form1 f = Scanned(st);
                TestConditionStruct vfy = Station.Field<System.Collections.Generic.List<TestConditionStruct[]>>(f, "ListTestCondition")[0][1];
                vfy.TestLBAPercent = 0;
                vfy.End_LBA = 100000;
                Tool(f, "Start");
                Assert.True(Station.Pump(() => !Running(f), 120000));

                Assert.Equal("Drive FAIL", Grid(f).get_TextMatrix(1, TESTNAME));
                Assert.Equal("Drive PASS", Grid(f, true).get_TextMatrix(1, TESTNAME));
                f.Close();
            }
        }

        // A rack whose drives (without a bad sector) take long to verify. An abort packs the
        // port's .blb at once, while a step's thread may be writing its record into it (the
        // program's own race): these tests abort in the midst of a long read verify, when no
        // record is being written.
        static readonly string BigDrives = Station.Rack.Replace("Sectors=200000", "Sectors=2000000000").Replace("Uncorrectable=150000\n", "");

        // The port's read verify is under way (past its first percent).
        static bool Verifying(Form1 f, int row, bool scsi = false)
        {
            double done;
            return Grid(f, scsi).get_TextMatrix(row, TESTNAME).Contains("Vfy")
                && double.TryParse(Grid(f, scsi).get_TextMatrix(row, 9), out done) && done >= 1;
        }

        // Abort ALL during the read verify stops both ports' tests: "Abort", lamps off, the
        // window ready for the next run.
        [Fact]
        public void AbortAllStopsEveryRunningTest()
        {
            using (Station st = new Station(BigDrives, VerifyFirst))
            {
                Form1 f = Scanned(st);
                Tool(f, "Start");
                Assert.True(Station.Pump(() => Verifying(f, 1) && Verifying(f, 2), 60000));
                Tool(f, "Abort");

                Assert.False(Running(f));
                AxMSFlexGrid ata = Grid(f);
                Assert.Equal("Abort", ata.get_TextMatrix(1, RESULT));
                Assert.Equal("Abort", ata.get_TextMatrix(2, RESULT));
                Assert.Equal("START", ata.get_TextMatrix(1, START));
                Assert.Equal(new byte[] { 0, 0 }, new[] { Station.Field<VelviBex.LEDOperations.CLEDOperations>(f, "m_LedIO").GetCurrentLEDData()[0], Station.Field<VelviBex.LEDOperations.CLEDOperations>(f, "m_LedIO").GetCurrentLEDData()[1] });
                Assert.True(Station.Field<ToolBar>(f, "toolBar1").Buttons[4].Enabled);
                f.Close();
            }
        }

        // With ATA port 1 and SCSI port 1 both verifying, Abort ALL notes the abort in each port's
        // own log and packs each port's own .blb (no "ZipFile Not Found!").
        [Fact]
        public void AbortAllLogsTheAbortOfEachPortInItsOwnLog()
        {
            using (Station st = new Station(BigDrives.Replace("Blocks=39062500", "Blocks=2000000000"), VerifyFirst.Replace("Type=2", "Type=1")))
            {
                Form1 f = Scanned(st);
                Tool(f, "Start");
                Assert.True(Station.Pump(() => Verifying(f, 1) && Verifying(f, 1, true), 60000));
                Tool(f, "Abort");

                Assert.DoesNotContain(st.Messages, m => m.StartsWith("ZipFile Not Found!"));
                Assert.Contains("aborted by Abort", File.ReadAllText(Station.Field<PortStatusStruct[]>(f, "m_SCSIPort_sts")[0].SaveFilePath));
                f.Close();
            }
        }

        // A click on a port's row in the grid starts that port alone ("STOP" while it runs); a
        // second click stops it.
        [Fact]
        public void AClickOnAPortsRowStartsAndStopsThatPort()
        {
            using (Station st = new Station(BigDrives, VerifyFirst))
            {
                Form1 f = Scanned(st);
                AxMSFlexGrid ata = Grid(f);
                Click(ata, 2, 0);
                Assert.Equal("STOP", ata.get_TextMatrix(2, START));
                Assert.Equal("START", ata.get_TextMatrix(1, START));
                Assert.Equal(0, Sts(f, 0));
                // The read verify can end within one refresh of the grid; Head Amp, step 2, runs on.
                Assert.True(Station.Pump(() => ata.get_TextMatrix(2, RESULT) == "Step:2", 60000));

                Click(ata, 2, 0);
                Assert.Equal(2, Sts(f, 1));
                Assert.Contains("ABORT", File.ReadAllText(Station.Field<PortStatusStruct[]>(f, "m_ATAPort_sts")[1].SaveFilePath).ToUpper());
                f.Close();
            }
        }

        // A click that stops SCSI port 1 alone does not wait on ATA port 1's drive, here busy
        // (held in reset): the row is aborted at once, without the call to power a drive off.
        [Fact]
        public void StoppingAScsiPortDoesNotWaitOnTheAtaDriveOfItsNumber()
        {
            using (Station st = new Station(BigDrives.Replace("Blocks=39062500", "Blocks=2000000000"), VerifyFirst.Replace("Type=2", "Type=1")))
            {
                Form1 f = Scanned(st);
                AxMSFlexGrid scsi = Grid(f, true);
                Click(scsi, 1, 0);
                Assert.True(Station.Pump(() => Verifying(f, 1, true), 60000));
                Stubs.Rack.PortWrite(0xc012, 1, 4);
                Click(scsi, 1, 0);
                Stubs.Rack.PortWrite(0xc012, 1, 0);

                Assert.Equal("Abort", scsi.get_TextMatrix(1, RESULT));
                Assert.DoesNotContain(st.Messages, m => m.StartsWith("Drive status cannot recovered!"));
                f.Close();
            }
        }

        // After a test, a double click on a port's number shows its test log; one on its drive's
        // model opens the drive's utility window.
        [Fact]
        public void ADoubleClickShowsThePortsLogOrOpensItsUtilityWindow()
        {
            using (Station st = new Station(OneDrive, VerifyFirst))
            {
                Form1 f = Scanned(st);
                Tool(f, "Start");
                Assert.True(Station.Pump(() => !Running(f), 120000));
                AxMSFlexGrid ata = Grid(f);

                Click(ata, 1, 1, true);
                NorteVex.DumpForms.DumpForm log = null;
                foreach (Form o in Application.OpenForms)
                    log = o as NorteVex.DumpForms.DumpForm ?? log;
                Assert.Contains("TA000001", Station.Field<Control>(log, "textBox1").Text);

                st.Answer = d => { if (d is UtilityForm) d.Close(); return d is UtilityForm; };
                Click(ata, 1, 2, true);
                Assert.Contains("UtilityForm", st.Dialogs);
                f.Close();
            }
        }

        static PortInfo[] AtaPorts(Form1 f)
        {
            return Station.Field<PortInfo[]>(f, "m_ATAPortInfoData");
        }

        // Config > PCI Card: the card check scans the bus again and saves the port files; the
        // window then takes the ports as they are now (here port 2 moved to C060h).
        [Fact]
        public void ThePciCardCheckAssignsThePortsOfTheCardsOnTheBus()
        {
            using (Station st = new Station())
            {
                Form1 f = st.Start();
                Assert.Equal(0xC020u, AtaPorts(f)[1].uiBaseAddr);
                st.Change(Station.Rack.Replace("BAR2=IO,c020,8", "BAR2=IO,c060,8"));

                Station.On(f, "menuPCICard_Click");
                Assert.Equal("FormPCICheck", st.Dialogs[st.Dialogs.Count - 1]);
                Assert.Equal(0xC060u, AtaPorts(f)[1].uiBaseAddr);
                Assert.Equal(0xC032u, AtaPorts(f)[1].uiDevCtrlAddr);
                Assert.Contains("<Base_From>C060</Base_From>", File.ReadAllText(st.File_("portinfo.xml")));
                f.Close();
            }
        }

        // The card check refuses a port number another port has: it says so, and the port keeps its
        // own number in the saved port file.
        [Fact]
        public void TheCardCheckRefusesAPortNumberAlreadyAssigned()
        {
            using (Station st = new Station())
            {
                Form1 f = st.Start();
                st.Answer = d =>
                {
                    if (!(d is NorteVex.GUI.PCICard.FormPCICheck))
                        return false;
                    // Outside the answering tick, so that the refusal's message box is answered.
                    d.BeginInvoke((MethodInvoker)delegate
                    {
                        Station.Field<DataGrid>(d, "dataGrid1").CurrentCell = new DataGridCell(2, 1);
                        ComboBox cb = Station.Field<ComboBox>(d, "cb");
                        cb.SelectedValue = "1";
                        typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cb, new object[] { EventArgs.Empty });
                        Application.DoEvents();
                        Station.On(d, "btnSaveClose_Click");
                    });
                    return true;
                };
                Station.On(f, "menuPCICard_Click");

                Assert.Contains("Port 1 is already assigned to other device!", st.Messages);
                Assert.Matches(@"<No>2</No>\s*<PortNo>2</PortNo>", File.ReadAllText(st.File_("portinfo.xml")));
                f.Close();
            }
        }

        // Scan Device puts each port's drive serial into the card check's "HDD Serial #" column
        // and repaints the grid, so that the serials show.
        [Fact]
        public void ScanDeviceShowsTheSerialsOfThePortsDrives()
        {
            using (Station st = new Station())
            {
                Form1 f = st.Start();
                Rectangle painted = Rectangle.Empty, cell = Rectangle.Empty;
                object serial = null;
                st.Answer = d =>
                {
                    if (!(d is NorteVex.GUI.PCICard.FormPCICheck))
                        return false;
                    DataGrid g = Station.Field<DataGrid>(d, "dataGrid1");
                    d.BeginInvoke((MethodInvoker)delegate
                    {
                        Station.Pump(() => false, 500);
                        g.Invalidated += (s, e) => painted = Rectangle.Union(painted, e.InvalidRect);
                        Station.On(d, "btnScanDevice_Click");
                        Station.Pump(() => false, 500);
                        serial = g[0, 12];
                        cell = g.GetCellBounds(0, 12);
                        Station.On(d, "btnSaveClose_Click");
                    });
                    return true;
                };
                Station.On(f, "menuPCICard_Click");

                Assert.Equal("TA000001", serial);
                Assert.True(painted.Contains(cell));
                f.Close();
            }
        }

        // A card changed between two starts: the start says so and opens the card check; a start
        // with the bus unchanged does not.
        [Fact]
        public void AStartAfterAHardwareChangeOpensTheCardCheck()
        {
            using (Station st = new Station())
            {
                st.Start().Close();
                st.Change(Station.Rack.Replace("BAR2=IO,c020,8", "BAR2=IO,c060,8"));
                st.Dialogs.Clear();

                Form1 f = st.Start();
                Assert.Contains(" Hard Ware Change was detected !! \n Please proceed the PCI Card Check ! ", st.Messages);
                Assert.Equal(new[] { "MessageBoxForm", "FormPCICheck", "EnterUserName" }, st.Dialogs.ToArray());
                Assert.Equal(0xC060u, AtaPorts(f)[1].uiBaseAddr);
                f.Close();
                st.Dialogs.Clear();

                st.Start().Close();
                Assert.Equal(new[] { "EnterUserName" }, st.Dialogs.ToArray());
            }
        }

        // Scan asks to disable the disks Windows has taken up on the tester's card when it cannot
        // find one by its serial (here a 20-character one, of which the drive reports the last 14):
        // Yes disables the card and is remembered, so the next scan does not ask again.
        [Fact]
        public void ScanAsksToDisableTheDisksWindowsUsesOnTheTestersCard()
        {
            string rack = Station.Rack.Replace("Serial=TA000001", "Serial=MFG012AB3456789012CD");
            using (Station st = new Station(rack, "[User Information]\r\nDrive Type=2\r\n"))
            {
                Form1 f = Scanned(st);
                Assert.Single(st.Messages.FindAll(m => m.Contains("These devices are disabled by VelviBex.")));
                Assert.Contains("Model : EMU-ATA TEST DISK 0", st.Messages[0]);
                NorteVex.DeviceManagement.DeviceManager dm = new NorteVex.DeviceManagement.DeviceManager();
                dm.SearchDevice();
                Assert.False(dm.checkEnableDevice(0x1106, 0x3149));
                Assert.Contains("Auto Disable0=TRUE", File.ReadAllText(st.File_("VelviBex.INI")));
                Assert.Equal("AB3456789012CD", Grid(f).get_TextMatrix(1, 3));

                Tool(f, "SCAN");
                Assert.Single(st.Messages.FindAll(m => m.Contains("These devices are disabled by VelviBex.")));
                f.Close();
            }
        }

        // TestOption: the sequence chosen in the editor (the standard one with a sequential read)
        // becomes the test mode and is saved; the next scan sets it on the ports.
        [Fact]
        public void TheSequenceChosenInTheEditorBecomesTheTestMode()
        {
            using (Station st = new Station())
            {
                Form1 f = Scanned(st);
                Assert.Equal("Std. Seq", Grid(f).get_TextMatrix(1, TESTNAME));
                st.Answer = d =>
                {
                    if (!(d is frmSetTestCond))
                        return false;
                    Station.Field<ListBox>(d, "Item_TestSeq").SelectedItem = "STD SEQ + Sequential Read";
                    Station.On(d, "btnSaveAndClose_Click");
                    return true;
                };
                Tool(f, "EditScript");

                Assert.Equal(5, Form1.bMode);
                Assert.Contains("TestMode=5", File.ReadAllText(st.File_("VelviBex.INI")));
                var saved = (System.Collections.Generic.List<TestConditionStruct[]>)new FileWriteRead().FileLoad(st.File_("TestCond.inf"));
                Assert.Equal("Sequential Read Verify", saved[0][9].ItemName);
                Assert.Equal("Standard Sequence + Sequential Read Verify", Station.Field<StatusBar>(f, "statusBar1").Panels[0].Text);
                Assert.Equal("Sequential Read Verify", Station.Field<System.Collections.Generic.List<TestConditionStruct[]>>(f, "ListTestCondition")[0][9].ItemName);
                Tool(f, "SCAN");
                Assert.Equal("Std. Seq.+Seq RD VFY", Grid(f).get_TextMatrix(1, TESTNAME));
                f.Close();
            }
        }

        // A condition file is read as the conditions it holds: a script loads, a file that holds
        // another type is refused as not a script (the editor and the main window then drop it).
        [Fact]
        public void AConditionFileHoldingAnotherTypeIsNotLoaded()
        {
            string file = Path.GetTempFileName();
            try
            {
                var fwr = new FileWriteRead();
                fwr.FileSave(file, new TestConditionStruct[] { new TestConditionStruct { ItemName = "END" } });
                Assert.Equal("END", ((TestConditionStruct[])fwr.FileLoad(file))[0].ItemName);
                fwr.FileSave(file, new System.Collections.ArrayList { "END" });
                Assert.Throws<System.Runtime.Serialization.SerializationException>(() => fwr.FileLoad(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // TestOption: a sequence that writes the drive is confirmed first; No to the warning keeps
        // the test mode as it was, so the next scan and run do not write.
        [Fact]
        public void NoToTheWriteWarningKeepsTheTestMode()
        {
            using (Station st = new Station())
            {
                Form1 f = Scanned(st);
                st.Answer = d =>
                {
                    if (d.GetType().Name == "MessageBoxForm" && Station.Field<string>(d, "msgbox_text").Contains("WRITE or FORMAT or ERASE"))
                    {
                        d.DialogResult = DialogResult.No;
                        return true;
                    }
                    if (!(d is frmSetTestCond))
                        return false;
                    Station.Field<ListBox>(d, "Item_TestSeq").SelectedItem = "STD SEQ + Sequential Write + Read";
                    // Later, so that the warning it shows is answered by the next round.
                    d.BeginInvoke((Action)(() =>
                    {
                        Station.On(d, "btnSaveAndClose_Click");
                        Station.On(d, "btnClose_Click");
                    }));
                    return true;
                };
                Tool(f, "EditScript");

                Assert.Equal(1, Form1.bMode);
                Tool(f, "SCAN");
                Assert.Equal("Std. Seq", Grid(f).get_TextMatrix(1, TESTNAME));
                f.Close();
            }
        }

        // Option: the folders set in the options are saved and taken by the window.
        [Fact]
        public void TheProgramOptionsAreSavedAndTaken()
        {
            using (Station st = new Station())
            {
                Form1 f = st.Start();
                string logs = Path.Combine(st.Dir, "logs2");
                st.Answer = d =>
                {
                    if (!(d is frmPrgOption))
                        return false;
                    Station.Field<TextBox>(d, "txtTextLogFolder").Text = logs;
                    Station.On(d, "butOK_Click");
                    return true;
                };
                Station.On(f, "menuItem3_Click");

                Assert.Contains("Text Log Folder=" + logs, File.ReadAllText(st.File_("VelviBex.INI")));
                Assert.Equal(logs, Form1.FileFolderNames.TextLogFolder);
                f.Close();
            }
        }

        // Config > User Login: the operator's entries are saved and read; an engineer's level
        // drops back to 5, and the scanned drives are to be scanned again.
        [Fact]
        public void UserLoginTakesTheOperatorAndEndsTheEngineersLevel()
        {
            using (Station st = new Station())
            {
                Form1 f = Scanned(st);
                Form1.pSecurityLevel = 10;
                st.Answer = d =>
                {
                    if (!(d is EnterUserName))
                        return false;
                    Station.Field<TextBox[]>(d, "txtItem")[0].Text = "Operator2";
                    Station.On(d, "btnOK_Click");
                    return true;
                };
                Station.On(f, "menuUsrLogin_Click");

                Assert.Contains("UserName=Operator2", File.ReadAllText(st.File_("uty/UserLogin.ini")));
                Assert.Equal("Operator2", Station.Field<UserInfoStruct>(f, "m_userInfo").VelviBex_UserName);
                Assert.Equal(5, Form1.pSecurityLevel);
                Assert.Equal(10, Sts(f, 0));
                f.Close();
            }
        }

        // ENG Mode (from level 5): Yes to the warning raises the level to 10.
        [Fact]
        public void EngModeRaisesTheLevelAfterTheWarning()
        {
            using (Station st = new Station())
            {
                Form1.pSecurityLevel = 5;
                Form1 f = st.Start();
                Assert.True(Station.Field<ToolBar>(f, "toolBar1").Buttons[26].Visible);
                Tool(f, "LoginENG");
                Assert.Contains("This mode enables Enhanced Log Dump and Utiltiy Window.", st.Messages[st.Messages.Count - 1]);
                Assert.Equal(10, Form1.pSecurityLevel);
                f.Close();
            }
        }

        // ROM check (level 5): after the power cycle, the label serial typed for each drive is
        // compared with the drive's: PASS-GENUINE, written to the ROM check log.
        [Fact]
        public void RomCheckComparesTheLabelSerialWithTheDrives()
        {
            using (Station st = new Station(ini: "[User Information]\r\nDrive Type=2\r\n"))
            {
                Form1.pSecurityLevel = 5;
                Form1 f = Scanned(st);
                st.Answer = d =>
                {
                    if (d is MessageBoxForm)
                        Station.On(d, "btnOK_Click");
                    else if (d is InputBoxForm)
                    {
                        string port = Station.Field<TextBox>(d, "txtPortNo").Text;
                        Station.Field<TextBox>(d, "txtInputData").Text = port == "1Port" ? "TA000001" : "TA000009";
                        Station.On(d, "btnCompare_Click");
                    }
                    return d is MessageBoxForm || d is InputBoxForm;
                };
                Tool(f, "E2PRomCheck");

                Assert.Contains("Please power off the connected drive.", st.Messages);
                Assert.Equal("PASS-GENUINE", Grid(f).get_TextMatrix(1, 7));
                Assert.Equal("FAIL-FAKE", Grid(f).get_TextMatrix(2, 7));
                Assert.Equal("ERR- BPOR FAIL", Grid(f).get_TextMatrix(3, 7));
                string log = File.ReadAllText(Directory.GetFiles(st.File_("RomChk"))[0]);
                Assert.Contains("TA000001", log);
                Assert.Contains("FAIL-FAKE", log);
                f.Close();
            }
        }

        // Login starts HiUtil again from the run folder; About shows the version.
        [Fact]
        public void LoginStartsHiUtilAndAboutShowsTheVersion()
        {
            using (Station st = new Station())
            {
                Form1 f = st.Start();
                Assert.Single(st.HiUtils());
                Tool(f, "Login");
                Assert.True(Station.Pump(() => st.HiUtils().Length == 2, 5000));

                string version = null;
                st.Answer = d =>
                {
                    if (!(d is frmAbout))
                        return false;
                    version = Station.Field<Label>(d, "labVersion").Text;
                    d.Close();
                    return true;
                };
                Station.On(f, "menuItem5_Click");
                Assert.Equal("Version 2.34  (Build 07)", version);
                f.Close();
                Assert.True(Station.Pump(() => st.HiUtils().Length == 0, 5000));
            }
        }
    }
}
