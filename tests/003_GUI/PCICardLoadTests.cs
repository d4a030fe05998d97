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
    // ranges and IRQ, and its names from PCIDEVS.TXT when the list holds the card.
    [Collection("cwd-pci")]
    public class PCICardLoadTests
    {
        [Fact]
        public void LoadsEachCardOfTheReportWithItsNames()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pciload-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "pci.ini"),
                "\r\nNo,00,BaseCode,01018f80,VID,1106,DID,3149,Bus,0,Slt,15,Fun,0\r\n"
                + "I/O,0,c000,c007\r\nI/O,1,c010,c013\r\nI/O,2,c020,c027\r\nIrq,0,b\r\nCardBus10h,0000c001\r\n"
                + "No,01,BaseCode,01018000,VID,8086,DID,1234,Bus,0,Slt,3,Fun,0\r\nI/O,0,d000,d007\r\n");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                var load = new LoadPCICardInfo();
                Assert.Equal(0, load.ExecuteLoadPCIInfo());
                var cards = (CardInfoStruct[])load.SetCardInfo();

                Assert.Equal(0x1106, cards[0].VenderID);
                Assert.Equal(0x3149, cards[0].DeviceID);
                Assert.Equal("VIA Technologies Inc", cards[0].VenderName);
                Assert.Equal("VT6420", cards[0].DeviceName);
                Assert.Equal("VIA VT6420 SATA RAID Controller", cards[0].Description);
                // I/O lines alternate between port ranges and device control ranges.
                Assert.Equal(0xc000u, cards[0].StartAddress[0]);
                Assert.Equal(0xc010u, cards[0].DevCtrlStart[0]);
                Assert.Equal(0xc020u, cards[0].StartAddress[1]);
                Assert.Equal(0x0b, cards[0].Irq[0]);

                // A card the list does not hold keeps empty names.
                Assert.Equal(0x8086, cards[1].VenderID);
                Assert.Null(cards[1].VenderName);
                Assert.Equal(0xd000u, cards[1].StartAddress[0]);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        // pci.ini as either generator writes it from the bus (GetPCIConfigration on Vista and
        // later, pcickdll's check before) gives the card check the same card and port ranges.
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
