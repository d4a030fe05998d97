using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NorteVex.ATATestSequence;
using NorteVex.BitFlipForms;
using NorteVex.BLBViewForms;
using NorteVex.Common;
using NorteVex.DiskPlotForms;
using NorteVex.DumpForms;
using NorteVex.GUI;
using NorteVex.UtilityTools;
using NorteVexDirectIO;
using Xunit;
using static Tests.Tools.Replies;

namespace Tests.Tools
{
    // The windows the utility window and the BLB viewer open: Dump, Disk Plot, Bit Flip, the BLB
    // viewer itself and the MA tools, on a drive of the utility window's rack; the program's start
    // folder is a folder of the test's own (the viewer keeps its folders in VelviBex.ini there).
    [Collection("tools")]
    public class WindowTests : IDisposable
    {
        readonly string dir = TestRack.Use("tools", UtilityFormTests.Rack);
        readonly string run = Path.Combine(Path.GetTempPath(), "toolsrun-" + Path.GetRandomFileName());
        readonly string[] args = Environment.GetCommandLineArgs();
        readonly Replies replies = new Replies();
        Form form;

        public WindowTests()
        {
            Directory.CreateDirectory(Path.Combine(run, "uty"));
            Directory.CreateDirectory(Path.Combine(run, "log"));     // as VelviBex's start makes it
            File.WriteAllText(Path.Combine(run, "uty", "UserLogin.ini"), "[User Information]\r\nTesterName=T1\r\n");
            UtilityFormTests.StartIn(run);
            Form1.FileFolderNames.TextLogFolder = run;
            Form1.FileFolderNames.TextLogFolderDetail = "";
            Form1.FileFolderNames.DBLogFolder = run;
        }

        public void Dispose()
        {
            if (form != null)
                form.Dispose();
            replies.Dispose();
            UtilityFormTests.StartIn(null, args);
            Directory.Delete(run, true);
        }

        string F(string name) { return Path.Combine(run, name); }

        DumpForm Dump(int level)
        {
            var f = new DumpForm(0, 0, level);
            form = f;
            byte[] b = Enumerable.Range(0, 512).Select(i => (byte)i).ToArray();
            f.ShowDump512(b);
            f.BData = b;
            return f;
        }

        [Fact]
        public void DumpSavesAndLoadsItsBytes()
        {
            DumpForm f = Dump(10);
            replies.Expect(F("a.dmp"));
            On(f, "menuItem6_Click");
            Assert.Equal(Enumerable.Range(0, 512).Select(i => (byte)i).ToArray(), File.ReadAllBytes(F("a.dmp")));
            File.WriteAllBytes(F("b.dmp"), new byte[] { 9, 8, 7 });
            replies.Expect(F("b.dmp"));
            On(f, "menuItem7_Click");
            Assert.Equal(new object[] { (byte)9, (byte)8, (byte)7 }, f.ADATA.ToArray());
        }

        [Fact]
        public void DumpSavesItsText()
        {
            DumpForm f = Dump(10);
            replies.Expect(F("d.txt"));
            On(f, "menuItem5_Click");
            Assert.StartsWith("000000h : 00 01 02 03", File.ReadAllText(F("d.txt")));
        }

        // A dump of a range shows its bytes and no more: a whole sector to its last byte, the
        // first 20 bytes as 20.
        [Fact]
        public void DumpShowsTheBytesOfTheRangeAndNoMore()
        {
            DumpForm f = Dump(10);
            byte[] b = Enumerable.Range(0, 512).Select(i => (byte)i).ToArray();
            string[] whole = f.GetDump(b, 0, 512).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(32, whole.Length);
            Assert.StartsWith("0001F0h : F0 F1 F2 F3 F4 F5 F6 F7 F8 F9 FA FB FC FD FE FF ", whole[31]);
            string[] part = f.GetDump512(b, 0, 20).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, part.Length);
            Assert.Equal("000010h : 10 11 12 13   ", part[1]);
        }

        [Fact]
        public void DumpHidesItsFileMenuBelowLevel10()
        {
            Assert.False(C<MenuItem>(Dump(5), "menuItem4").Visible);
            Assert.True(C<MenuItem>(Dump(10), "menuItem4").Visible);
        }

        // A P-list defect and an RHE one on a one-head, one-zone disk: Draw plots the kinds checked.
        [Fact]
        public void DiskPlotDrawsTheDefectsOfTheCheckedKinds()
        {
            var hdd = new HDDInfoStruct();
            hdd.Clear();
            hdd.ModelName = "TOOLS TEST DISK";
            var zone = new ZoneInfo { uiNumPhyHd = 1, uiNumZone = 1, uiBegPhyCyl = new uint[] { 0 }, uiNumPhyCyl = new uint[] { 1000 },
                uiNumPhySct = new uint[] { 400 }, uiEndPhyCyl = new uint[] { 999 } };
            var defects = new ArrayList
            {
                new CHSRecord { btHd = 0, ulCyl = 100, uiSct = 100, btFlg = DiskPlotForm.PP_TYPE_PDM },
                new CHSRecord { btHd = 0, ulCyl = 500, uiSct = 300, btFlg = DiskPlotForm.PP_TYPE_RDM_RHE },
            };
            var f = new DiskPlotForm(hdd);
            form = f;
            f.SetDiskPlotParam(defects, zone);
            f.Show();
            foreach (string c in new[] { "chkRHECAN", "chkRHE", "chkRRE", "chkWHE", "chkWRE" })
                C<CheckBox>(f, c).Checked = false;
            C<CheckBox>(f, "chkPList").Checked = true;
            On(f, "btnShowPlot_Click");
            var image = (Bitmap)C<PictureBox>(f, "picDisk").Image;
            Assert.True(Has(image, Color.Green));
            Assert.False(Has(image, Color.Blue));
            C<CheckBox>(f, "chkRHE").Checked = true;
            On(f, "btnShowPlot_Click");
            Assert.True(Has(image, Color.Blue));
            Assert.Contains("[Model: TOOLS TEST DISK", f.Text);
        }

        // A five-head disk: the fifth head gets a row of its own below the first four, and its
        // defects are drawn there.
        [Fact]
        public void DiskPlotDrawsTheFifthHeadOfAFiveHeadDisk()
        {
            var hdd = new HDDInfoStruct();
            hdd.Clear();
            var zone = new ZoneInfo { uiNumPhyHd = 5, uiNumZone = 1, uiBegPhyCyl = new uint[] { 0 }, uiNumPhyCyl = new uint[] { 1000 },
                uiNumPhySct = new uint[] { 400 }, uiEndPhyCyl = new uint[] { 999 } };
            var f = new DiskPlotForm(hdd);
            form = f;
            f.SetDiskPlotParam(new ArrayList { new CHSRecord { btHd = 4, ulCyl = 100, uiSct = 100, btFlg = DiskPlotForm.PP_TYPE_PDM } }, zone);
            f.Show();
            C<CheckBox>(f, "chkPList").Checked = true;
            On(f, "btnShowPlot_Click");
            Assert.True(Has((Bitmap)C<PictureBox>(f, "picDisk").Image, Color.Green));
        }

        static bool Has(Bitmap b, Color c)
        {
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                    if (b.GetPixel(x, y).ToArgb() == c.ToArgb())
                        return true;
            return false;
        }

        BitFlipForm BitFlip()
        {
            var di = new DirectIO();
            var hdd = new HDDInfoStruct();
            hdd.Clear();
            hdd.SerialNo = "TOOLS0001";
            var f = new BitFlipForm(di, new PortInfo(), hdd, false, 0);
            form = f;
            return f;
        }

        // Without the drive's zone information only Load From File is allowed; a file that is not a
        // saved Bit Flip result is refused.
        [Fact]
        public void BitFlipWithoutZoneInformationOnlyLoadsAndRefusesAForeignFile()
        {
            BitFlipForm f = BitFlip();
            Assert.Equal("Could not detect the drive or could not get the Zone Information", C<Label>(f, "BitFlipMsgLabel").Text);
            Assert.True(C<CheckBox>(f, "BFLoadCheckBox").Checked);
            Assert.False(C<CheckBox>(f, "BFLoadCheckBox").Enabled);
            using (var gz = new GZipStream(File.Create(F("x.BFR")), CompressionMode.Compress))
            using (var w = new BinaryWriter(gz))
            {
                w.Write("SomethingElse");
                w.Write(new byte[256]);
            }
            replies.Expect(F("x.BFR"));
            On(f, "btnExecute_Click");
            Assert.Equal("Selected file is not Bit Flip Result !!", C<Label>(f, "BitFlipMsgLabel").Text);
        }

        // The picture is saved under the name typed, in the log folder the dialog opens on.
        [Fact]
        public void BitFlipSavesItsPicture()
        {
            BitFlipForm f = BitFlip();
            replies.Expect("p.bmp");
            On(f, "BtnSaveBitFlip_Click");
            Assert.Equal("BM", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(run, "log", "p.bmp")), 0, 2));
        }

        // The viewer's parts by level: below 5 no tabs, 5 to 9 no command history, from 10 the dump
        // and decoder tools.
        [Fact]
        public void BLBViewerShowsItsPartsByLevel()
        {
            var f4 = new BLBViewForm(4);
            Assert.Equal(0, C<TabControl>(f4, "tabViewer").TabCount);
            var f5 = new BLBViewForm(5);
            Assert.DoesNotContain(C<TabPage>(f5, "tabComHistory"), C<TabControl>(f5, "tabViewer").TabPages.Cast<TabPage>());
            Assert.False(C<Button>(f5, "btnDiskPlot").Visible);
            var f10 = new BLBViewForm(10);
            Assert.Contains(C<TabPage>(f10, "tabComHistory"), C<TabControl>(f10, "tabViewer").TabPages.Cast<TabPage>());
            Assert.True(C<Button>(f10, "btnDiskPlot").Enabled && C<ListBox>(f10, "listDumpLog").Enabled);
            f4.Dispose();
            f5.Dispose();
            f10.Dispose();
        }

        /// <summary>The .blb a drive's test leaves in the DB folder below level 5 (LogCSVFile's records).</summary>
        string DBBlb()
        {
            var hdd = new HDDInfoStruct();
            hdd.Clear();
            hdd.ModelName = "TOOLS TEST DISK";
            hdd.SerialNo = "TOOLS0001";
            hdd.FWRev = "TT01";
            hdd.MaxLBA = 4095;
            var user = new UserInfoStruct();
            user.Reset();
            user.Tester_Name = "T1";
            var result = new ResultStruct();
            result.Init();
            result.TestMode = "1";
            var csv = new LogCSVFile();
            csv.AddStepResult(hdd);
            csv.AddStepResult(user);
            csv.AddStepResult(result);
            // a drive without a login record: 35 fields, model and serial filled (as Form1 leaves it)
            var barcode = new BarcodeContsClass();
            barcode.AddRange(Enumerable.Repeat("", 35).ToArray());
            barcode[3] = hdd.ModelName;
            barcode[27] = hdd.SerialNo;
            csv.AddStepResult(barcode);
            string blb = F("20240101_T1.blb");
            csv.SaveCSVBinaryLog(1, blb);
            return blb;
        }

        // File Conversion: the .blb files dropped on the list become rows of the chosen .tab.
        [Fact]
        public void BLBViewerConvertsTheDroppedFilesToATab()
        {
            string blb = DBBlb();
            var f = new BLBViewForm(10);
            form = f;
            f.Show();
            Drop(C<ListBox>(f, "listInputFile"), blb, F("notes.txt"));
            Assert.Equal(new[] { blb }, C<ListBox>(f, "listInputFile").Items.Cast<string>().ToArray());
            C<TextBox>(f, "txtTabOutputPath").Text = F("out.tab");
            replies.Expect();
            On(f, "btnTabConversion_Click");
            Assert.Equal(new[] { "Decode complete!" }, replies.Shown.ToArray());
            Assert.Contains("TOOLS0001", File.ReadAllText(F("out.tab")));
        }

        // The text viewer decodes a test's .blb; the DB records of a .blb are not a test's log.
        [Fact]
        public void BLBViewerRefusesToShowADBBlbAsATestLog()
        {
            string blb = DBBlb();
            var f = new BLBViewForm(10);
            form = f;
            Drop(C<TextBox>(f, "txtLogViewer"), blb);
            Assert.Contains("DO NOT DECODE FILE ( CSV BLB or DNR BLB ? )", C<TextBox>(f, "txtLogViewer").Text);
            Assert.Contains("Root Path=" + run, File.ReadAllText(F("VelviBex.ini")));
        }

        // A log stamped by a version below 1.27 is refused, and its warning stays shown.
        [Fact]
        public void BLBViewerShowsTheWarningForALogOfAnOldVersion()
        {
            var blog = new BinaryLogFile();
            var body = new MemoryStream();
            blog.WriteDateTime(DateTime.Now, body);
            body.Write(new byte[37], 0, 37);            // port, mode, mode and script names
            blog.WriteStrToChars("1.20", 7, body);
            body.Write(new byte[300], 0, 300);
            string blb = F("old.blb");
            using (var gz = new GZipStream(File.Create(blb), CompressionMode.Compress))
            {
                blog.SaveLogHeader((uint)body.Length + 16, (uint)OriginaterCode.Header, 3, (uint)body.Length + 16, gz);
                body.WriteTo(gz);
            }
            var f = new BLBViewForm(10);
            form = f;
            Drop(C<TextBox>(f, "txtLogViewer"), blb);
            Assert.Contains("THIS FILE IS OLD VERSION IN BLB FORMAT", C<TextBox>(f, "txtLogViewer").Text);
        }

        // Cancelling File > Open (or the output path's dialog) keeps the log shown and the folders.
        [Fact]
        public void BLBViewerKeepsItsLogAndFoldersWhenADialogIsCancelled()
        {
            var f = new BLBViewForm(10);
            form = f;
            Drop(C<TextBox>(f, "txtLogViewer"), DBBlb());
            string log = C<TextBox>(f, "txtLogViewer").Text, csv = C<string>(f, "m_CSVRootPath");
            using (var cancel = new Timer { Interval = 100 })
            {
                cancel.Tick += delegate { foreach (Form d in new ArrayList(Application.OpenForms)) if (d.Visible) d.Close(); };
                cancel.Start();
                On(f, "menuOpenBLB_Click");
                On(f, "btnOpenTabOutputPath_Click");
            }
            Assert.Equal(log, C<TextBox>(f, "txtLogViewer").Text);
            Assert.Contains("Root Path=" + run, File.ReadAllText(F("VelviBex.ini")));
            Assert.Equal(csv, C<string>(f, "m_CSVRootPath"));
        }

        internal static void Drop(Control c, params string[] files)
        {
            var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
            c.GetType().GetMethod("OnDragDrop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        // The MA tools, opened by the utility window's Tools3 for its drive: security status and
        // enrollment in the drive.
        [Fact]
        public void MAToolsEnrollTheDrive()
        {
            PortInfo port;
            DirectIO di = UtilityFormTests.Port(1, out port);
            var hdd = new HDDInfoStruct();
            hdd.Clear();
            var f = new MAUtilityTools(di, hdd, port);
            form = f;
            On(f, "btnGetSecurityStatus_Click");
            Assert.Equal("UnEnrolled", C<TextBox>(f, "SENRsts").Text);
            On(f, "btnEnroll_Click");
            Assert.Equal("Command Success", C<TextBox>(f, "cmdresult").Text);
            On(f, "btnGetSecurityStatus_Click");
            Assert.Equal("Enrolled", C<TextBox>(f, "SENRsts").Text);
        }
    }
}
