using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorteVex.BLBViewForms;
using NorteVex.DumpForms;
using NorteVex.GUI;
using Tests.VelviBexGUI;
using Xunit;
using static Tests.Tools.Replies;

namespace Tests.Tools
{
    // The BLB viewer on the .blb that a test wrote: Start ALL runs the standard sequence on the
    // station's drives (the main window's tests' station), then the viewer opens port 1's log.
    [Collection("form1")]
    public class TestLogViewerTests
    {
        [Fact]
        public void BLBViewerDecodesTheLogATestWrote()
        {
            using (Station st = new Station(ini: "[User Information]\r\nDrive Type=2\r\n"))
            {
                string blb = TestLog(st);

                using (var v = new BLBViewForm(15))
                {
                    WindowTests.Drop(C<TextBox>(v, "txtLogViewer"), blb);
                    string log = C<TextBox>(v, "txtLogViewer").Text;
                    Assert.Contains("ALL TESTS PASSED SUCCESSFULLY", log);
                    Assert.Contains("Serial Number   :  TA000001", log);
                    Assert.Contains("Test Mode : Standard Sequence", log);
                    Assert.Contains("SMART Function                   : ENABLE", log);
                    // level 15: the commands the test issued, IDENTIFY first
                    Assert.StartsWith(" EC - 00 - A0", C<TextBox>(v, "txtComHistory").Text);

                    // the images the log holds, shown as a dump; the defect map judged for dings
                    ListBox images = C<ListBox>(v, "listDumpLog");
                    images.SelectedItem = "GenericAttribute";
                    On(v, "listDumpLog_DoubleClick");
                    Assert.StartsWith("[GenericAttribute]\r\n", C<TextBox>(v, "txtLogViewer").Text);
                    // in a dump window of its own, whose File > Save Binary writes the image shown
                    C<CheckBox>(v, "chkDumpNewWindow").Checked = true;
                    On(v, "listDumpLog_DoubleClick");
                    using (var dump = Application.OpenForms.OfType<DumpForm>().Single())
                    using (var replies = new Replies())
                    {
                        string bin = Path.Combine(st.File_("log"), "image.dmp");
                        dump.Hide();        // so that Replies answers the save dialog itself, not the window holding it
                        replies.Expect(bin);
                        On(dump, "menuItem6_Click");
                        byte[] image = File.ReadAllBytes(bin);
                        Assert.Equal(512, image.Length);
                        Assert.StartsWith("000000h : " + BitConverter.ToString(image, 0, 16).Replace("-", " "), C<RichTextBox>(dump, "textBox1").Text);
                    }
                    On(v, "btnDingJudge_Click");
                    Assert.Contains("Ding not found !!", C<TextBox>(v, "txtLogViewer").Text);
                }
            }
        }

        // The standard sequence with a sequential read verify (mode 5): the record of its ATA
        // read/write step decodes.
        [Fact]
        public void BLBViewerDecodesTheLogOfASequenceWithAnATAReadStep()
        {
            using (Station st = new Station(ini: "[User Information]\r\nDrive Type=2\r\n[TestMode]\r\nTestMode=5\r\n"))
            using (var v = new BLBViewForm(15))
            {
                WindowTests.Drop(C<TextBox>(v, "txtLogViewer"), TestLog(st));
                string log = C<TextBox>(v, "txtLogViewer").Text;
                // the step's range to the last LBA, and the uncorrectable LBA 150000 it met
                Assert.Contains("Range:[LBA :       0h]-- [LBA :   30D3Fh]", log);
                Assert.Contains("[     249F0h]     0, 0,   0(    );40:51;42", log);
            }
        }

        // Start ALL on the station's drives; the .blb of port 1's test.
        static string TestLog(Station st)
        {
            Form1 f = st.Start();
            ToolBar bar = Station.Field<ToolBar>(f, "toolBar1");
            foreach (string tag in new[] { "SCAN", "Start" })
                foreach (ToolBarButton b in bar.Buttons)
                    if ((string)b.Tag == tag)
                        Station.On(f, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(b));
            Assert.True(Station.Pump(() => !Station.Field<Timer>(f, "timer1").Enabled, 120000));
            f.Close();
            return Directory.GetFiles(st.File_("log"), "*TA000001.blb", SearchOption.AllDirectories).Single();
        }
    }
}
