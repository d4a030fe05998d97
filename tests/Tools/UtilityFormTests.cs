/*
 * Runs the utility window's handlers against the drives of the rack described by Rack, which is
 * registered through TestRack.Use. Each test builds the port and drive record the way the scan
 * would, constructs the window, and runs Identify (or Inquiry for the SCSI disk). It then invokes
 * handlers by name through On and checks the output box and the disk image files. The constructor
 * copies the command list and device list into a run folder and makes that folder the start
 * folder; Dispose restores the process's own arguments. Sector and PutSector read and seed the
 * images directly, so a test can plant data before a read and check it after a write.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NorteVex.ATATestSequence;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.SCSITestSequence;
using NorteVexDirectIO;
using SelviNor;
using Xunit;
using static Tests.Tools.Replies;

namespace Tests.Tools
{
    // The utility window's jobs on the drives of a rack of its own, as the main window opens it
    // for a scanned port: a bus-master (HighPoint) card with a drive of 4096 sectors on each
    // channel (LBA 200 of the first reads back uncorrectable; both have the DIAG and DDD0 tables
    // that a write is logged into). Drive 1 takes the jobs that change the drive's settings.
    [Collection("tools")]
    public class UtilityFormTests : IDisposable
    {
        /// <summary>
        /// Three devices: two ATA drives, one on each channel of the card, and one SCSI disk. The
        /// image names t0.img and t1.img are the files Sector and PutSector open as "t" + drive +
        /// ".img", so drive 0 is channel 0 and drive 1 is channel 1. ATA0's Uncorrectable=200 is
        /// C8h, the LBA the read tests hit. The SCSI disk's 1000 is 3E8h, the block its read test
        /// reports.
        /// </summary>
        internal const string Rack = "[Card0]\nVendor=1103\nDevice=2300\nClass=01018f\nBAR0=IO,c000,8\nBAR1=IO,c010,4\n"
            + "BAR2=IO,c020,8\nBAR3=IO,c030,4\nBAR4=IO,c040,16\nChannels=2\n"
            + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=TOOLS TEST DISK\nSerial=TOOLS0001\nFirmware=TT01\nSectors=4096\n"
            + "Uncorrectable=200\nReserved=DIAG:16,DDD0:1\nImage=t0.img\n"
            + "[ATA1]\nCard=0\nChannel=1\nDevice=0\nModel=TOOLS TEST DISK\nSerial=TOOLS0002\nFirmware=TT01\nSectors=4096\n"
            + "Reserved=DIAG:16,DDD0:1\nImage=t1.img\n"
            + "[SCSI0]\nHostAdapter=0\nTarget=0\nLun=0\nVendor=TOOLSVND\nProduct=TOOLS SCSI DISK\nRevision=0001\nSerial=TS000001\n"
            + "Blocks=4096\nUncorrectable=1000\nImage=s0.img\n";
        /// <summary>
        /// Folder of the rack's image files. Sector, PutSector and the log and output paths are all
        /// built on it.
        /// </summary>
        readonly string dir = TestRack.Use("tools", Rack);
        /// <summary>
        /// The process's own command line, saved so Dispose can hand it back to StartIn and restore
        /// the start folder.
        /// </summary>
        readonly string[] args = Environment.GetCommandLineArgs();
        /// <summary>
        /// Its timer runs on this thread. Message boxes and file dialogs opened by a handler that
        /// On runs synchronously are answered from the queue that Expect fills.
        /// </summary>
        readonly Replies replies = new Replies();
        /// <summary>
        /// Set by Open or OpenSCSI; Dispose disposes it when a test opened one.
        /// </summary>
        UtilityForm form;

        // Under Mono, Application.StartupPath is the folder of the process's first argument; the
        // runtime's embedding call sets it as if VelviBex had started in a folder (null: back to args).
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        /// <summary>
        /// With a folder, argv becomes the single path folder\VelviBex.exe, so the start folder is
        /// that folder. With a null folder, args is passed as given. A call must supply one or the
        /// other, since args.Length is read either way.
        /// </summary>
        internal static void StartIn(string folder, string[] args = null)
        {
            if (folder != null)
                args = new[] { Path.Combine(folder, "VelviBex.exe") };
            mono_runtime_set_main_args(args.Length, args);
        }

        // The program's start folder holds the files the jobs read: the command list of the CMD tab,
        // the SCSI scan's device list.
        public UtilityFormTests()
        {
            // The run subfolder stands in as the program's start folder; the image files stay
            // directly in dir.
            string run = Path.Combine(dir, "run");
            Directory.CreateDirectory(run);
            // Both files come from the folder of Form1's assembly and overwrite any copies left
            // from an earlier test.
            foreach (string f in new[] { "atcmdlst.inf", "DeviceInformation.txt" })
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), f), Path.Combine(run, f), true);
            // Set before any window is built, so each job that reads these files finds them in the
            // run folder.
            StartIn(run);
            // These are Form1 statics shared by every window; pointing them at dir keeps the text
            // logs in the rack's folder.
            Form1.FileFolderNames.TextLogFolder = dir;
            Form1.FileFolderNames.TextLogFolderDetail = "";
        }

        /// <summary>
        /// Order: the window first, then the Replies timer, then the start folder goes back to the
        /// saved arguments.
        /// </summary>
        public void Dispose()
        {
            if (form != null)
                form.Dispose();
            replies.Dispose();
            StartIn(null, args);
        }

        /// <summary>The card's channel opened as the main window opens a port (GetPortInfo, io_init).</summary>
        internal static DirectIO Port(int channel, out PortInfo port)
        {
            // Channel 0 gives C000h and channel 1 gives C020h, the BAR0 and BAR2 addresses in
            // Rack.
            uint bas = channel == 0 ? 0xc000u : 0xc020u;
            var di = new DirectIO();
            // Vendor 1103h and device 2300h match Card0 in Rack.
            di.set_cardInfo(channel, 0, 0, 0x1103, 0x2300, 0, 0, bas);
            di.io_init();
            port = new PortInfo();
            port.Reset();
            // The port number is 1-based and the index 0-based: channel 1 gives bPortNum 2 and
            // bPortIndex 1.
            port.bPortNum = (byte)(channel + 1);
            port.bPortIndex = (byte)channel;
            port.uiBaseAddr = bas;
            // Worked: C000h + 12h = C012h for channel 0, and C020h + 12h = C032h for channel 1.
            port.uiDevCtrlAddr = bas + 0x12;
            port.usVendorID = 0x1103;
            port.usDeviceID = 0x2300;
            // Called last, once uiBaseAddr and uiDevCtrlAddr hold their values.
            port.SetRegisterAddress();
            return di;
        }

        /// <summary>The window for a drive as the scan left it (ATATests.GetHddInfo), after Identify.</summary>
        UtilityForm Open(int channel, int level)
        {
            PortInfo port;
            DirectIO di = Port(channel, out port);
            var hdd = new HDDInfoStruct();
            hdd.Clear();
            var sts = new PortStatusStruct();
            var products = new ProductInfoTable();
            // Fills hdd through ref; sts and products are not used afterwards.
            new ATATests().GetHddInfo(di, port, ref hdd, ref sts, channel, ref products);
            // The level decides what the window offers: the tests use 5 and 10 and check which
            // buttons and tabs each one leaves.
            form = new UtilityForm(port, hdd, level, 0);
            // Identify runs before the window is returned, so the output box already holds its
            // dump when the test begins.
            On(form, "btnGetID_Click");
            return form;
        }

        /// <summary>The window for the SCSI disk as the SCSI scan left it (GetPortInquiryStandard), after Inquiry.</summary>
        UtilityForm OpenSCSI(int level)
        {
            var aspi = new AspiIO();
            aspi.LoadAspi();
            // The scan takes ten-entry tables; each element is reset in place before the call.
            var ports = new PortInfo[10];
            var hdds = new HDDInfoStruct[10];
            var hbas = new HBAInfo[10];
            for (int i = 0; i < 10; i++)
            {
                ports[i].Reset();
                hdds[i].Clear();
                hbas[i].Reset();
            }
            var progress = new ProgressBar();
            // A Form1 static shared with other windows; it is emptied before the scan so no
            // earlier value is carried in.
            Form1.SysDrvInfo.sSerialNumber = "";
            new SCSITests().GetPortInquiryStandard(ref ports, ref hdds, ref aspi, (byte)aspi.GetAPSI32Support(), ref progress, ref hbas);
            // The rack has a single SCSI disk, which the scan leaves in the first entry.
            form = new UtilityForm(aspi, ports[0], hdds[0], level, 0);
            On(form, "btnGetID_Click");
            return form;
        }

        /// <summary>
        /// Defaults to textBox1, the output box each job writes into.
        /// </summary>
        string Text(string name = "textBox1") { return C<Control>(form, name).Text; }
        void Set(string name, string text) { C<Control>(form, name).Text = text; }
        // A control's own Visible (Mono's is_visible): Visible also asks the parents, and the window is not shown.
        static bool Shown(Control c) { return C<bool>(c, "is_visible"); }

        /// <summary>
        /// Reads one 512-byte sector straight from the image. Worked: LBA 21h (33) is read from
        /// byte offset 33 × 512 = 16896. The share mode lets the file open even while another
        /// handle on the image is open.
        /// </summary>
        byte[] Sector(int drive, long lba)
        {
            var b = new byte[512];
            using (var fs = new FileStream(Path.Combine(dir, "t" + drive + ".img"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Seek(lba * 512, SeekOrigin.Begin);
                fs.Read(b, 0, 512);
            }
            return b;
        }

        /// <summary>
        /// Fills a whole sector with one byte value, so a later dump shows a known pattern from its
        /// first row to its last.
        /// </summary>
        void PutSector(int drive, long lba, byte value)
        {
            using (var fs = new FileStream(Path.Combine(dir, "t" + drive + ".img"), FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                fs.Seek(lba * 512, SeekOrigin.Begin);
                for (int i = 0; i < 512; i++)
                    fs.WriteByte(value);
            }
        }

        [Fact]
        public void IdentifyShowsTheDriveAndOffersWritesFromLevel10()
        {
            Open(0, 10);
            Assert.Contains("[Model Name]\r\nTOOLS TEST DISK", Text());
            // Sectors=4096 in Rack gives a last LBA of 4095.
            Assert.Contains("[Max LBA]\r\n4095", Text());
            Assert.True(C<Button>(form, "btnRead").Enabled);
            Assert.True(C<Button>(form, "btnWrite").Enabled);
            Assert.True(C<TabPage>(form, "tabENG2").Enabled);
            Assert.Contains(C<TabPage>(form, "tabCMD"), C<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>());
        }

        [Fact]
        public void BelowLevel10TheWritesAndTheRegisterAndVendorTabsAreWithheld()
        {
            Open(0, 5);
            Assert.True(C<Button>(form, "btnRead").Enabled);
            Assert.False(C<Button>(form, "btnWrite").Enabled);
            Assert.False(C<GroupBox>(form, "grWriteUnc").Enabled);
            Assert.False(C<TabPage>(form, "tabENG2").Enabled);
            TabControl.TabPageCollection tabs = C<TabControl>(form, "tabControl1").TabPages;
            // At level 5 these tabs are absent from the tab control, not merely disabled.
            foreach (string tab in new[] { "tabCMD", "tabRWStream", "tabFeatureDrv2", "tabFeatureDrv3", "tabFeatureDrv4" })
                Assert.DoesNotContain(C<TabPage>(form, tab), tabs.Cast<TabPage>());
        }

        [Fact]
        public void ReadDumpsTheSectorAtTheHexLBA()
        {
            Open(0, 5);
            // txtSetLBA is read as hex, so "17" is LBA 17h, the sector planted here.
            PutSector(0, 0x17, 0xA7);
            Set("txtSetLBA", "17");
            On(form, "btnRead_Click");
            Assert.StartsWith("000000h : A7 A7 A7 A7", Text());
            // 1F0h is the last 16-byte row of a 512-byte sector, so the whole sector was dumped.
            Assert.Contains("0001F0h : A7", Text());
        }

        [Fact]
        public void ReadRefusesAnLBAPastTheEndOrNotHexAndReportsAnUnreadableSector()
        {
            Open(0, 5);
            // Hex 1000 is 4096, one past the last LBA 4095.
            Set("txtSetLBA", "1000");
            On(form, "btnRead_Click");
            Assert.Equal("Illegal address in LBA.\r\n", Text());
            Set("txtSetLBA", "ZZ");
            On(form, "btnRead_Click");
            Assert.Equal("Invalid character in LBA.\r\n", Text());
            // C8h is 200, the LBA that Rack makes uncorrectable on drive 0.
            Set("txtSetLBA", "C8");
            On(form, "btnRead_Click");
            Assert.Equal("ReadSectors Fail.\r\n", Text());
        }

        // The operator reads a sector, edits its dump and confirms the overwrite: the sector is
        // written, and the write is logged in the drive's DDD0 table (LBA, read and write command).
        [Fact]
        public void WriteStoresTheEditedDumpAndLogsItInTheDrive()
        {
            Open(0, 10);
            Set("txtSetLBA", "21");
            On(form, "btnRead_Click");
            // Sector 21h has never been written, so its first row begins with zeros. Only its
            // first four bytes are replaced, and the check below confirms that byte 4 stays 0.
            Set("textBox1", Text().Replace("000000h : 00 00 00 00", "000000h : 12 34 56 78"));
            // Queued before the handler runs, so the confirmation box gets Yes and Shown holds
            // just that one message.
            replies.Expect("Yes");
            On(form, "btnWrite_Click");
            Assert.Equal(new[] { "Are you really sure?" }, replies.Shown.ToArray());
            byte[] b = Sector(0, 0x21);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78, 0 }, new[] { b[0], b[1], b[2], b[3], b[4] });

            Set("txtRsvAreaKEY", "DDD0");
            On(form, "btnReadRsvArea_Click");
            Assert.StartsWith("000000h : 44 44 44 30", Text());
            // the table's words are shown high byte first: LBA 21h, then commands 24h and 34h, each with status 50h
            Assert.Contains("000010h : 00 21 00 00 00 00 00 00 00 24 50 00 00 34 50 00", Text());
        }

        [Fact]
        public void WriteNotConfirmedLeavesTheSector()
        {
            Open(0, 10);
            PutSector(0, 0x22, 0x5C);
            Set("txtSetLBA", "22");
            On(form, "btnRead_Click");
            Set("textBox1", Text().Replace("000000h : 5C", "000000h : 00"));
            // Answering No must leave the planted 5Ch in place and report the cancel in the output
            // box.
            replies.Expect("No");
            On(form, "btnWrite_Click");
            Assert.Equal("Over Write Cancel.\r\n", Text());
            Assert.Equal(0x5C, Sector(0, 0x22)[0]);
        }

        [Fact]
        public void ReadLongDumpsTheSectorWithItsECC()
        {
            Open(0, 5);
            PutSector(0, 30, 0x3C);
            Set("txtSetLBA", "30");                                 // the CMD engine's Set LBA is decimal
            On(form, "btnReadLong_Click");
            Assert.Contains("000000h : 3C 3C 3C 3C", Text());
            // The ECC follows the sector data as eight hex digits, that is four bytes.
            Assert.Matches(@"\[ ECC \] : [0-9A-F]{8}", Text());
        }

        // With the CMD tab's Dump Form checked, the data register read fills the dump window with
        // the sector and its ECC: the buffer a data register write takes.
        [Fact]
        public void ReadLongIntoTheDumpFormShowsTheSectorAndItsECCThere()
        {
            Open(0, 10);
            PutSector(0, 30, 0x3C);
            C<CheckBox>(form, "chkUseDumpForm").Checked = true;
            Set("txtSetLBA", "30");
            On(form, "btnReadLong_Click");
            var dump = C<NorteVex.DumpForms.DumpForm>(form, "frmDump");
            // 512 sector bytes plus the 4 ECC bytes seen in the previous test.
            Assert.Equal(512 + 4, dump.ADATA.Count);
            Assert.Contains("000000h : 3C 3C 3C 3C", C<Control>(dump, "textBox1").Text);
            // The dump window is a field of the form, not the form itself, so the test disposes it
            // here.
            dump.Dispose();
        }

        [Fact]
        public void SMARTSwitchesAndAttributesShowTheDrivesTable()
        {
            Open(0, 5);
            // Handler names are used exactly as the window declares them.
            On(form, "btnSMARTDiable_Click");
            Assert.Equal("SMART was Disabled.", Text());
            On(form, "btnSMARTEnable_Click");
            Assert.Equal("SMART was Enabled.", Text());
            On(form, "btnSMARTAttri_Click");
            Assert.Contains("SMART Function                   : ENABLE", Text());
            // Matches attribute 194's row in the drive's table.
            Assert.Matches(@"194 +: +02 +0 +70 +70", Text());
        }

        // Tools3 > SMART Run: Return Status shows the drive's registers (4Fh C2h: no threshold
        // exceeded); Read Attribute and Read Threshold show each attribute with its threshold.
        [Fact]
        public void SMARTRunShowsTheStatusRegistersAndTheThresholds()
        {
            Open(0, 10);
            ComboBox fn = C<ComboBox>(form, "cmbSMARTFunction");
            fn.SelectedIndex = 4;
            On(form, "btnRunSMART_Click");
            Assert.Contains(" : 4F : C2 : ", Text());
            // Indices 5 and 12 are the Read Attribute and Read Threshold entries; both show
            // attribute 001 with its values.
            foreach (int i in new[] { 5, 12 })
            {
                fn.SelectedIndex = i;
                On(form, "btnRunSMART_Click");
                Assert.Matches(@"001 +: +03 +16 ", Text());
            }
        }

        // A short off-line self test runs to its end; the window's commands are usable again after it.
        [Fact]
        public void DriveSelfTestRunsToItsResultAndTheLogShowsIt()
        {
            // Drive 1, so the self test and the log it leaves do not touch drive 0.
            Open(1, 5);
            On(form, "btnDriveSelfTest_Click");
            Assert.StartsWith("Self-test completed without error.", Text());
            Assert.Contains("***Short Self Test, Off-Line mode", Text());
            // Both checks pass only if the window re-enabled its controls after the test finished.
            Assert.True(C<Button>(form, "btnGetID").Enabled && C<Button>(form, "btnDriveSelfTest").Enabled);
            Assert.True(C<TabControl>(form, "tabControl1").Enabled && C<TabPage>(form, "tabSMARTandLog").Enabled);
            On(form, "btnReadLogSec_Click");
            Assert.Contains("SMART Self Test Log Information ( Address 06h )", Text());
            Assert.Contains("Test completed without Error", Text());
        }

        [Fact]
        public void ReadLogExtDumpsTheLogPage()
        {
            Open(0, 5);
            Set("txtReadLogAddr", "10");
            On(form, "btnReadLogExt_Click");
            Assert.StartsWith("000000h : ", Text());
            Assert.Contains("0001F0h : ", Text());
        }

        // Set Password, Unlock and Remove Password with the typed user password; Freeze Lock bars
        // the security commands of a drive with a password.
        [Fact]
        public void SecurityPasswordIsSetUnlockedRemovedAndFreezeLockBarsIt()
        {
            Open(1, 10);
            // An empty password is refused before any command is sent.
            Set("TextPswd", "");
            On(form, "btnSetPswd_Click");
            Assert.Equal("Password Empty.\r\n", Text());
            Set("TextPswd", "secret");
            On(form, "btnSetPswd_Click");
            Assert.Equal("Set Passoword Sccuess.\r\n", Text());
            // A wrong password makes the removal fail at its unlock step, and the password stays
            // set.
            Set("TextPswd", "wrong");
            On(form, "btnRemovePswd_Click");
            Assert.Equal("Unlock Passoword Fail.\r\n", Text());
            Set("TextPswd", "secret");
            On(form, "btnUnlockSecuirty_Click");
            Assert.Equal("Unlock Passoword Seccess.\r\n", Text());
            On(form, "btnRemovePswd_Click");
            Assert.Equal("Revome Passoword Sccuess.\r\n", Text());
            // Password set again, then Freeze Lock: afterwards both Unlock and Set Password fail.
            On(form, "btnSetPswd_Click");
            On(form, "BtnFreeze_Click");
            Assert.Equal("Check Identify Word 128.\r\n", Text());
            On(form, "btnUnlockSecuirty_Click");
            Assert.Equal("Unlock Passoword Fail.\r\n", Text());
            On(form, "btnSetPswd_Click");
            Assert.Equal("Set Passoword Fail.\r\n", Text());
        }

        // DCO Identify shows word 7; "VelviBex" clears its bit 400h in the buffer that Set sends;
        // Restore returns the factory configuration.
        [Fact]
        public void DCOIdentifySetAndRestore()
        {
            Open(0, 10);
            On(form, "btnDCOIdentify_Click");
            Assert.Equal("Command Success", Text());
            // Worked: 8F01h with bit 400h cleared is 8B01h, the value shown after the next button.
            Assert.Equal("8F01", Text("txtDCOParameter"));
            On(form, "btnDCOSettoVelviBex_Click");
            Assert.Equal("8B01", Text("txtDCOParameter"));
            On(form, "btnDCOSet_Click");
            Assert.Equal("Command Success", Text());
            On(form, "btnDCORestore_Click");
            Assert.Equal("Command Success", Text());
        }

        [Fact]
        public void SetMaxAddressClipsTheCapacityAndSetToMaxRestoresIt()
        {
            Open(1, 10);
            // The clip value shows unchanged as the new Max LBA, so it is read as decimal.
            Set("txtClipCapa", "3000");
            On(form, "btnSetMaxAddress_Click");
            Assert.StartsWith("SetMaxAddress Command Completed !!", Text());
            On(form, "btnGetID_Click");
            Assert.Contains("[Max LBA]\r\n3000", Text());
            // With the check box set, the same handler returns the drive to its full 4095.
            C<CheckBox>(form, "chkMaxCapa").Checked = true;
            On(form, "btnSetMaxAddress_Click");
            On(form, "btnGetID_Click");
            Assert.Contains("[Max LBA]\r\n4095", Text());
        }

        [Fact]
        public void SetFeatureIssuesTheSubcommandAndReportsARefusal()
        {
            Open(1, 5);
            // 82h turns the write cache off, which Identify then reports; 02h turns it back on
            // before the refused 00h.
            Set("txtSetFeature", "82");
            On(form, "btnSetFeature_Click");
            Assert.StartsWith("Set Features Command Completed !!( SubCommand = 82h", Text());
            On(form, "btnGetID_Click");
            Assert.Contains("Write chache    : False", Text());
            Set("txtSetFeature", "02");
            On(form, "btnSetFeature_Click");
            Set("txtSetFeature", "00");
            On(form, "btnSetFeature_Click");
            Assert.StartsWith("Set Features Command Failed !!( SubCommand = 00h", Text());
        }

        [Fact]
        public void SpinDownAndUp()
        {
            Open(0, 5);
            On(form, "btnSpinDown_Click");
            Assert.Equal("Spin Down Seccess", Text());
            On(form, "btnSpinUp_Click");
            Assert.Equal("Spin Up Seccess", Text());
        }

        [Fact]
        public void SpinUpDownTestRunsItsCycles()
        {
            Open(0, 5);
            // Two cycles one apart: the handler returns only after both have run.
            Set("txtSpinNofTimes", "2");
            Set("txtSpinInterval", "1");
            On(form, "btnSpinTestStart_Click");
            Assert.Equal("Spin Up/Down Test Success", Text());
        }

        // The R/W Stream tab: the group's controls lie apart inside it; Read Stream dumps the sector.
        [Fact]
        public void RWStreamTabReadsTheStreamAtTheLBA()
        {
            Open(0, 10);
            GroupBox g = C<GroupBox>(form, "grRWStreamDump");
            // The window is never shown, so the own-visibility check picks out the controls. Each
            // must lie inside the group and overlap no other shown control.
            Control[] shown = g.Controls.Cast<Control>().Where(Shown).ToArray();
            foreach (Control c in shown)
                Assert.True(g.DisplayRectangle.Contains(c.Bounds) && shown.All(o => o == c || !o.Bounds.IntersectsWith(c.Bounds)), c.Name);
            PutSector(0, 0x40, 0x6B);
            // This box is decimal: 64 is 40h, the sector planted just above.
            Set("txtLBA_STM", "64");
            On(form, "btnRDStream_Click");
            Assert.StartsWith("000000h : 6B 6B", Text());
        }

        [Fact]
        public void ReadSectorsTestStopsAtTheUnreadableSector()
        {
            Open(0, 10);
            Set("txtRWStartLBA", "0");
            // The range is hex: 0 to 80h passes, while 0 to 300h reaches the uncorrectable C8h and
            // stops there.
            Set("txtRWEndLBA", "80");
            On(form, "btnReadSectors_Click");
            Assert.Contains("Sequential Read Test End :0h to 80h", Text());
            Set("txtRWEndLBA", "300");
            On(form, "btnReadSectors_Click");
            Assert.Contains("Read Error LBA : C8h", Text());
            Assert.Contains("Error Limit Over ... Test End", Text());
        }

        [Fact]
        public void WriteSectorsTestFillsTheRangeWithThePattern()
        {
            Open(1, 10);
            Set("txtRWStartLBA", "400");
            Set("txtRWEndLBA", "480");
            // The two-byte pattern repeats through each sector, so even offsets such as 0 and 510
            // hold A5h and odd ones hold 5Ah. 47Fh is the last sector below 480h.
            Set("txtRWDataPattun", "A55A");
            replies.Expect("Yes");
            On(form, "btnWriteSectors_Click");
            Assert.Contains("Sequential Write Test End : 400h to 480h", Text());
            Assert.Equal(new byte[] { 0xA5, 0x5A, 0xA5 }, new[] { Sector(1, 0x400)[0], Sector(1, 0x400)[1], Sector(1, 0x47F)[510] });
        }

        [Fact]
        public void WriteTestRefusesARangePastTheEndOfTheDrive()
        {
            Open(1, 10);
            Set("txtRWStartLBA", "0");
            // 2000h is 8192, past the drive's 4096 sectors.
            Set("txtRWEndLBA", "2000");
            replies.Expect("Yes");
            On(form, "btnWriteSectors_Click");
            Assert.Contains("Invalid LBA", Text());
        }

        // The DMA jobs of a bus-master card: write with read-back compare, and the DMA read of Tools4.
        [Fact]
        public void DMAWriteReadCompareAndDMARead()
        {
            Open(1, 10);
            Set("txtRWStartLBA", "600");
            Set("txtRWEndLBA", "700");
            Set("txtRWDataPattun", "3CC3");
            replies.Expect("Yes");
            On(form, "btnWriteReadCompareDMA_Click");
            Assert.Equal("Now Testing ...\r\nWrite Test End : 600h to 700h\r\nLoop : 1 times\r\n", Text());
            // The LBA is given in decimal (650h is 1616), inside the 600h–700h range just written
            // with 3C C3.
            Set("txtDMALBA", (0x650).ToString());
            Set("txtBlk", "1");
            On(form, "btnRdDMA_Click");
            Assert.Contains("00000h: 3C C3 3C C3", Text());
        }

        [Fact]
        public void DMAReadTestReportsTheUnreadableSector()
        {
            Open(0, 10);
            Set("txtRWStartLBA", "0");
            Set("txtRWEndLBA", "300");
            // The DMA read reports the same uncorrectable C8h as the PIO read test.
            On(form, "btnReadDMA_Click");
            Assert.Contains("Read Error LBA : C8h", Text());
        }

        // The CMD Utility tab: Set LBA puts the decimal LBA in the task file; a register read shows
        // the drive's status.
        [Fact]
        public void CommandTabSetsTheLBARegistersAndReadsTheStatus()
        {
            Open(0, 10);
            C<ComboBox>(form, "cmbCMDInput").Text = "Set LBA";
            // Worked: 4660 is 1234h; its low byte 34 goes to txtReg3 and the next byte 12 to
            // txtReg4.
            Set("txtCommandOption", "4660");
            On(form, "butCMDExecute_Click");
            Assert.Contains(">Set LBA 4660 (Hex:1234)", Text());
            Assert.Equal("34", Text("txtReg3"));
            Assert.Equal("12", Text("txtReg4"));
            // The handler takes its register from the sender, so butRegR7 makes it read into
            // txtReg7.
            On(form, "butRegRd_Click", C<Button>(form, "butRegR7"));
            Assert.Equal("50", Text("txtReg7"));
        }

        [Fact]
        public void StandbyImmediate()
        {
            Open(0, 10);
            On(form, "btnImmediate_Click");
            Assert.Equal("STANDBY Immediate completed", Text());
        }

        [Fact]
        public void PCIConfigShowsTheCardsConfigurationSpace()
        {
            Open(0, 10);
            On(form, "btnGetPCIConfig2_Click");
            Assert.StartsWith("Vender: 1103,  Device: 2300", Text());
            // The first bytes of configuration space carry Rack's vendor 1103 and device 2300.
            Assert.Contains("000h: 11 03 23 00", Text());
        }

        // The microcode update of Tools takes its file names from the maker's product families; a
        // drive of no family has none.
        [Fact]
        public void FirmwareUpdateIsRefusedForADriveOfNoProductFamily()
        {
            Open(0, 10);
            // No answers: each message box gets OK, and Shown is cleared so only this job's
            // messages are counted.
            replies.Expect();
            On(form, "btnFWDirOpen_Click");
            Assert.Equal(new[] { "This Product can not MicroCode Update..." }, replies.Shown.ToArray());
        }

        // File > Save writes the output text where the operator chooses.
        [Fact]
        public void SaveWritesTheOutputText()
        {
            Open(0, 5);
            string file = Path.Combine(dir, "out.txt");
            // The path is typed into the save dialog by Replies. menuItem6 then empties the output
            // box.
            replies.Expect(file);
            On(form, "menuItem7_Click");
            Assert.Contains("[Model Name]", File.ReadAllText(file));
            On(form, "menuItem6_Click");
            Assert.Equal("", Text());
        }

        // The SCSI disk's window: Inquiry in place of Identify, no register or stream tabs, no Event
        // Log or Drive Self-Test (ATA commands).
        [Fact]
        public void SCSIInquiryShowsTheDiskWithoutTheATATabs()
        {
            // Built like a level-10 window, so any tab that is missing is missing because the disk
            // is SCSI.
            OpenSCSI(10);
            Assert.Equal("Inquiry", C<Button>(form, "btnGetID").Text);
            Assert.Contains("000000h : 00 00 05 02 1F 00 00 02 54 4F 4F 4C 53 56 4E 44", Text());
            Assert.Contains("Inquiry : 80 h", Text());
            TabControl.TabPageCollection tabs = C<TabControl>(form, "tabControl1").TabPages;
            Assert.DoesNotContain(C<TabPage>(form, "tabCMD"), tabs.Cast<TabPage>());
            Assert.DoesNotContain(C<TabPage>(form, "tabRWStream"), tabs.Cast<TabPage>());
            // Own visibility, since the window is never shown; both buttons must be hidden.
            Assert.False(Shown(C<Button>(form, "btnEventLog")) || Shown(C<Button>(form, "btnDriveSelfTest")));
        }

        [Fact]
        public void SCSIReadShowsTheBlockAndTheSenseOfAnUnreadableOne()
        {
            OpenSCSI(5);
            Set("txtSetLBA", "10");
            On(form, "btnRead_Click");
            Assert.StartsWith("000000h : 00 00", Text());
            // 3E8h is 1000, the block Rack makes uncorrectable on the SCSI disk.
            Set("txtSetLBA", "3E8");
            On(form, "btnRead_Click");
            Assert.StartsWith("   Status:04 - Request completed with error", Text());
            Assert.Contains("000000h : F0 00 03 00 00 03 E8 0A 00 00 00 00 11 00", Text());   // MEDIUM ERROR at block 3E8h
        }

        [Fact]
        public void SCSIModeSenseDumpsThePagesOfTheChosenControl()
        {
            OpenSCSI(5);
            // With no control value chosen, the job stops at a message box, which is answered OK.
            replies.Expect();
            On(form, "btnModeDump_Click");
            Assert.Equal(new[] { "Please selcet the Control value." }, replies.Shown.ToArray());
            C<ComboBox>(form, "cmbMdCtrl").SelectedIndex = 0;
            On(form, "btnModeDump_Click");
            Assert.Contains("Mode Page : 3F h", Text());
            Assert.Contains("000000h : ", Text());
        }

        [Fact]
        public void SCSIStopUnitLeavesTheDiskNotReadyUntilStarted()
        {
            OpenSCSI(5);
            // After Stop Unit, Test Unit Ready returns sense data until Start Unit is sent.
            On(form, "btnStopUnit_Click_1");
            On(form, "btnTestUnitReady_Click_1");
            Assert.Contains("70 00 02 00 00 00 00 0A 00 00 00 00 04 02", Text());     // NOT READY, START UNIT needed
            On(form, "btnSenseStartUnit_Click");
            On(form, "btnTestUnitReady_Click_1");
            // Once the disk is started again, Test Unit Ready leaves a row of zeros where the
            // sense was.
            Assert.Contains("\r\n00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00", Text());
        }
    }
}
