using System;
using System.IO;
using pcickdll;
using Xunit;

namespace Tests.PciCheck
{
    // Pcicheck against a rack with an IDE card and a network card; pci.ini lands in the working folder.
    [Collection("rack")]
    public class PcicheckTests
    {
        [Fact]
        public void WritesTheStorageCardsOfTheBusToPciIni()
        {
            string dir = TestRack.Use("pcick",
                "[Card0]\nVendor=8086\nDevice=100e\nClass=020000\nBus=0\nSlot=3\nIrq=10\nBAR0=Mem,febc0000,131072\nBAR1=IO,d000,64\n"
                + "[Card1]\nVendor=1106\nDevice=3149\nClass=01018f\nRevision=80\nBus=0\nSlot=15\nIrq=11\n"
                + "BAR0=IO,c000,8\nBAR1=IO,c010,4\nBAR4=IO,c040,16\nBAR5=Mem,febf0000,256\nChannels=1\n");
            string cwd = Environment.CurrentDirectory;
            // The working folder is process-wide, so it is put back in finally.
            Environment.CurrentDirectory = dir;
            try
            {
                // Only the storage card, Card1 of class 01018f, is written; the network card is
                // left out.
                Assert.Equal(0, new Pcicheck().execute());
                // End addresses are base plus size minus one, e.g. c000 + 8 - 1 = c007 and
                // febf0000 + 256 - 1 = febf00ff. Irq 11 is written as hex b. BAR0 reads back as
                // c001 with bit 0, the PCI I/O flag, set.
                Assert.Equal("\r\nNo,00,BaseCode,01018f80,VID,1106,DID,3149,Bus,0,Slt,15,Fun,0\r\n"
                    + "I/O,0,c000,c007\r\nI/O,1,c010,c013\r\nI/O,2,c040,c04f\r\nMem,0,febf0000,febf00ff\r\n"
                    + "Irq,0,b\r\nCardBus10h,0000c001\r\n", File.ReadAllText(Path.Combine(dir, "pci.ini")));
            }
            finally { Environment.CurrentDirectory = cwd; }
        }
    }
}
