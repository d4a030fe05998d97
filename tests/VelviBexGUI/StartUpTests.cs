using System;
using System.IO;
using NorteVex.GUI;
using Xunit;

namespace Tests.VelviBexGUI
{
    // VelviBex's start (Form1's constructor, its Load and the first tick of its start-up timer)
    // and its exit, on a station of the test's own.
    [Collection("form1")]
    public class StartUpTests
    {
        // First run: no VelviBex.INI, no pci.ini, no portinfo.xml. The card check opens (its scan
        // and Save && Close make the port files: a port a channel, the bus-master range none), the
        // system information is logged, the settings are written; the operator logs in and HiUtil
        // starts in the run folder. Exit saves the window's place and ends HiUtil.
        [Fact]
        public void FirstRunChecksTheCardsLogsTheSystemAndStartsHiUtilWhichExitEnds()
        {
            using (Station st = new Station(ini: null))
            {
                Form1 f = st.Start();

                Assert.Equal(new[] { "FormPCICheck", "EnterUserName" }, st.Dialogs.ToArray());
                Assert.Contains("BaseCode,01018f", File.ReadAllText(st.File_("pci.ini")));
                Assert.Contains("<Base_From>C020</Base_From>", File.ReadAllText(st.File_("portinfo.xml")));
                Assert.DoesNotContain("<Base_From>C040</Base_From>", File.ReadAllText(st.File_("portinfo.xml")));
                Assert.Contains("<HBA_No>0</HBA_No>", File.ReadAllText(st.File_("portinfoForServer.xml")));
                string info = File.ReadAllText(st.File_("SystemInfo.dat"));
                Assert.Matches(@"Memory Size      : +\d+ MB", info);
                Assert.Matches(@"CPU              : \S", info);
                Assert.Contains("0xC000-0xC007", info);
                Assert.Contains("EMU-ATA TEST DISK 1,(Standard disk drives)", info);
                Assert.Contains("[LEDDevice]", File.ReadAllText(st.File_("VelviBex.INI")));
                Assert.Single(st.HiUtils());

                Station.On(f, "menuExit_Click");
                Assert.True(Station.Pump(() => st.HiUtils().Length == 0, 5000));
                Assert.Contains("[Main Form]", File.ReadAllText(st.File_("VelviBex.INI")));
            }
        }
    }
}
