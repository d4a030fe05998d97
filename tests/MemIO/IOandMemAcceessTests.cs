using System;
using MemIODLL;
using Xunit;

namespace Tests.MemIO
{
    // IOandMemAcceess against the rack: an IDE card whose channel 0 holds a drive, and a CardBus
    // bridge whose registers sit in a memory BAR.
    [Collection("rack")]
    public class IOandMemAcceessTests
    {
        public IOandMemAcceessTests()
        {
            TestRack.Use("memio", TestRack.IdeCard + "[Card1]\nVendor=104c\nDevice=ac56\nClass=060700\nBAR0=Mem,fe000000,4096\n"
                + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=M\nSerial=S\nFirmware=F\nSectors=1000\nImage=d.img\n");
        }

        static uint Access(int io, uint address, int writeflag, uint data, int width = 0)
        {
            var a = new IOandMemAcceess { io_flag = io, address = address, writeflag = writeflag, data = data, word1_dword2flag = width };
            Assert.Equal(0, a.execute());
            return a.data;
        }

        [Fact]
        public void ReadsBackWhatItWroteToAPortAndToCardMemory()
        {
            Access(1, 0xc002, 1, 0x5A);                     // the drive's sector count register
            Assert.Equal(0x5Au, Access(1, 0xc002, 0, 0));

            Access(0, 0xfe000808, 1, 0x1234, 1);            // the bridge's I/O window 0 start
            Assert.Equal(0x1234u, Access(0, 0xfe000808, 0, 0, 1));
            Assert.Equal(0x34u, Access(0, 0xfe000808, 0, 0));
        }
    }
}
