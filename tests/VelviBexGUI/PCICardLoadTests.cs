using System;
using System.IO;
using NorteVex.GUI.PCICard;
using Xunit;

namespace Tests.VelviBexGUI
{
    // Runs alone: the load reads pci.ini from the current folder, which other tests move too.
    [CollectionDefinition("cwd-pci", DisableParallelization = true)]
    public class CwdPciCollection { }

    // The PCI card check's load of pci.ini (the report pcicheck_main writes): each card's IDs,
    // ranges, and its names from PCIDEVS.TXT.
    [Collection("cwd-pci")]
    public class PCICardLoadTests
    {
        // pci.ini as either generator writes it from the bus (GetPCIConfigration on Vista and
        // later, pcickdll's check before) gives the card check the same card, names and port ranges.
        [Fact]
        public void BothGeneratorsOfPciIniGiveTheSameCards()
        {
            string dir = TestRack.Use("pcigen", "[Card0]\nVendor=1106\nDevice=3149\nClass=01018f\nSlot=15\nIrq=11\n"
                + "BAR0=IO,c000,8\nBAR1=IO,c010,4\nBAR2=IO,c020,8\nBAR3=IO,c030,4\nChannels=2\n");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                var cards = new CardInfoStruct[2][];
                Assert.Equal(0, new PCICardCheck().RunGetPCICardInfo());
                for (int way = 0; way < 2; way++)
                {
                    if (way == 1)
                        new GetPCIConfigration().GetPCIConfig(Path.Combine(dir, "pci.ini"));
                    var load = new LoadPCICardInfo();
                    Assert.Equal(0, load.ExecuteLoadPCIInfo());
                    cards[way] = (CardInfoStruct[])load.SetCardInfo();
                }
                foreach (CardInfoStruct[] c in cards)
                {
                    Assert.Equal(0x3149, c[0].DeviceID);
                    Assert.Equal("VT6420", c[0].DeviceName);
                    Assert.Equal(new ulong[] { 0xc000, 0xc020 }, new ulong[] { c[0].StartAddress[0], c[0].StartAddress[1] });
                    Assert.Equal(new ulong[] { 0xc010, 0xc030 }, new ulong[] { c[0].DevCtrlStart[0], c[0].DevCtrlStart[1] });
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Environment.SetEnvironmentVariable("VELVIBEX_RACK", null);
            }
        }
    }
}
