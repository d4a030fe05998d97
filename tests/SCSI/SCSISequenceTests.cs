using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AxMSFlexGridLib;
using NorteVex.Common;
using NorteVex.GUI;
using Tests.VelviBexGUI;
using Xunit;

namespace Tests.SCSI
{
    // Test All on a SCSI station (Drive Type 3) with the default rack, whose SCSI disk is an SJ
    // drive to VelviBex, through the main window as it dispatches the toolbar.
    [Collection("form1")]
    public class SCSISequenceTests
    {
        static void Tool(Form1 f, string tag)
        {
            ToolBar bar = Station.Field<ToolBar>(f, "toolBar1");
            foreach (ToolBarButton b in bar.Buttons)
                if ((string)b.Tag == tag)
                    Station.On(f, "toolBar1_ButtonClick", bar, new ToolBarButtonClickEventArgs(b));
        }

        // The standard sequence (Head Amp, Log Page Dump, SMART Log, SSB Log, Self Test Log,
        // Servo Check, Defect Map Check) runs to its end and judges the disk: it passes.
        [Fact]
        public void TheStandardSequenceRunsToItsEndAndPassesTheRacksScsiDisk()
        {
            string rack = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "rack.ini"));
            using (Station st = new Station(rack, "[User Information]\r\nDrive Type=3\r\n"))
            {
                Form1 f = st.Start();
                Tool(f, "SCAN");
                Tool(f, "Start");
                Assert.True(Station.Pump(() => !Station.Field<Timer>(f, "timer1").Enabled, 120000));

                AxMSFlexGrid g = Station.Field<AxMSFlexGrid>(f, "flexSCSIPortInfo");
                Assert.Equal("Drive Pass", g.get_TextMatrix(1, 8));
                g.Row = 1;
                g.Col = 2;
                Assert.Equal(Color.Blue, g.CellBackColor);
                string log = File.ReadAllText(Station.Field<PortStatusStruct[]>(f, "m_SCSIPort_sts")[0].SaveFilePath);
                Assert.Contains("[7 ] Defect Map Check", log);
                Assert.Contains("ALL TESTS PASSED SUCCESSFULLY", log);
                f.Close();
            }
        }

        // A disk whose model name is shorter than three characters is scanned like any other,
        // and the sequence runs on it to its end.
        [Fact]
        public void ADiskWithATwoCharacterModelNameIsScannedAndTested()
        {
            string rack = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "rack.ini"));
            using (Station st = new Station(rack.Replace("Product=SCSI DISK 0", "Product=X1"), "[User Information]\r\nDrive Type=3\r\n"))
            {
                Form1 f = st.Start();
                Tool(f, "SCAN");
                Tool(f, "Start");
                Assert.True(Station.Pump(() => !Station.Field<Timer>(f, "timer1").Enabled, 120000));

                AxMSFlexGrid g = Station.Field<AxMSFlexGrid>(f, "flexSCSIPortInfo");
                Assert.Equal("X1", g.get_TextMatrix(1, 2).Trim());
                Assert.Equal("Drive Pass", g.get_TextMatrix(1, 8));
                f.Close();
            }
        }
    }
}
