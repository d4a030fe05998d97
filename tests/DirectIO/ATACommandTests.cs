using System;
using System.Collections;
using System.IO;
using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVexDirectIO;
using Xunit;

namespace Tests.DirectIOCommands
{
    // The ATACommands classes through the DirectIO stand-in: a drive of 4096 sectors on channel 0
    // of the rack's IDE card, LBA 100 uncorrectable, in a rack file of its own.
    [Collection("rack")]
    public class ATACommandTests
    {
        static string Dir;
        readonly NorteVexDirectIO.DirectIO di = new NorteVexDirectIO.DirectIO();
        ArrayList log = new ArrayList();
        PortInfo port;
        HDDInfoStruct hdd;

        public ATACommandTests()
        {
            Dir = TestRack.Use("dio", TestRack.IdeCard
                + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=DIO TEST DISK\nSerial=DIO00042\nFirmware=DT01\n"
                + "Sectors=4096\nUncorrectable=100\nImage=d.img\n");
            // The base address handed to the card here is the one the port's registers are built
            // on below.
            di.set_cardInfo(0, 0, 0, 0x1106, 0x3149, 0, 0, 0xc000);
            // io_init runs only after set_cardInfo, and every test here depends on it returning 1.
            Assert.Equal(1, di.io_init());
            port.Reset();
            port.uiBaseAddr = 0xc000;
            port.uiDevCtrlAddr = 0xc012;
            // SetRegisterAddress works from the two addresses set just before it, on a port that
            // Reset has cleared.
            port.SetRegisterAddress();
            // This is set before any sector command is built from hdd.
            hdd.Over48BitLBAFlag = true;
        }

        static byte[] Image(long lba, int bytes)
        {
            var b = new byte[bytes];
            using (var f = new FileStream(Path.Combine(Dir, "d.img"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Sectors are 512 bytes, so LBA 0x801 starts at byte 2049 * 512 = 1049088.
                f.Position = lba * 512;
                f.Read(b, 0, bytes);
            }
            return b;
        }

        [Fact]
        public void IdentifyThenSectorsWrittenLandOnTheImageAndReadBack()
        {
            var id = new ATAIdentify(di, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, id.IssueCommand(port));
            Assert.Equal("DIO TEST DISK", id.strModel.Trim());
            Assert.Equal("DIO00042", id.strSNumber.Trim());
            Assert.Equal("DT01", id.strFirmware.Trim());
            Assert.Equal("4095", id.strMaxLBA);
            Assert.True(id.is48BitLBASupported);

            var w = new WriteSectors(di, hdd, ref log);
            w.SetDataBuffer(0x1234, 2);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(port, 0x801UL, 2));
            // Two sectors are 1024 bytes. Reading 1026 lets byte 1024, the first one past the
            // write, show that nothing spilled over.
            byte[] img = Image(0x801, 1026);
            // Each 16-bit word of the pattern lands high byte first: 0x12, then 0x34.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x12, 0x34 }, new[] { img[0], img[1], img[1022], img[1023] });
            Assert.Equal(0, img[1024]);

            var r = new ReadSectors(di, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, r.IssueCommand(port, 0x801UL, 2));
            Assert.Equal(0x1234u, r.uiBuffer[0]);
            // Two sectors are 512 words, so index 511 is the last word written.
            Assert.Equal(0x1234u, r.uiBuffer[511]);
        }

        [Fact]
        public void DmaCommandsMoveThePatternThroughTheBusMasterArea()
        {
            using (var w = new WriteDMAExt(di, port, hdd, 3, 0xA5, ref log))
                Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(0x200UL, 3u));
            // Three sectors from 0x200 end in sector 0x202, and its byte 511 is the last byte of
            // the transfer.
            Assert.Equal(0xA5, Image(0x202, 512)[511]);
            using (var r = new ReadDMAExt(di, port, hdd, 3, ref log))
            {
                Assert.Equal((int)ATAStatus.STATUS_IDLE, r.IssueCommand(0x200UL, 3u));
                Assert.Equal(0xA5, r.bytBuffer[3 * 512 - 1]);
            }
        }

        [Fact]
        public void ErrorsComeBackInTheTaskFile()
        {
            var r = new ReadSectors(di, hdd, ref log);
            Assert.Equal((int)ATAStatus.COMMAND_SUCCESS, r.IssueCommand(port, 98UL, 4));      // completed with ERR
            Assert.Equal(0x40u, r.ReadFTRegister(ref port));                                  // UNC
            Assert.Equal(100UL, r.GetErrLBA(port, true));

            Assert.Equal((int)ATAStatus.COMMAND_SUCCESS, r.IssueCommand(port, 4095UL, 2));    // past max LBA
            Assert.Equal(0x10u, r.ReadFTRegister(ref port));                                  // IDNF

            TaskFileRegStruct tf = new ATACMDExecutor(di, port).CMDexecute(0x99, 0, 0, 0, 0, 0xA0, 0xFE, "N", "1", 0);
            Assert.Equal(0x51, tf.STS_Reg);                                                   // a vendor function the drive lacks
            Assert.Equal(0x04, tf.FT_Reg);                                                    // ABRT
        }

        [Fact]
        public void ReadByHandOfCountZeroReadsTheFull256Sectors()
        {
            var w = new WriteSectors(di, hdd, ref log);
            w.SetDataBuffer(0x1357, 1);
            // C/H/S 1/0/1 is taken here as LBA 1008, so 256 sectors from it end at 1008 + 255 =
            // 1263.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(port, 1008UL + 255, 1));    // the last of 256 sectors from C/H/S 1/0/1

            var r = new ReadSectors(di, hdd, ref log);
            // A count of 0 in the 8-bit sector count register stands for 256 sectors.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, r.IssueCommand(port, new CHSRecord { ulCyl = 1, btHd = 0, uiSct = 1 }, (byte)0, true));
            Assert.Equal(256 * 256, r.uiBuffer.Length);
            // There are 256 words per sector, so word 255 * 256 = 65280 is the first word of the
            // last sector.
            Assert.Equal(0x1357u, r.uiBuffer[255 * 256]);
        }

        [Fact]
        public void MasterPasswordTypedAsTextUnlocksAndRemovesSecurity()
        {
            Assert.Equal((int)ATAStatus.STATUS_IDLE, new SecuritySetPassword(di, port, ref log).IssueCommand(1, 0, "master"));
            // Setting the user password is what enables security. The master password is set
            // first, under identifier 1.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, new SecuritySetPassword(di, port, ref log).IssueCommand(0, 0, "user"));

            // as the utility window's Remove Password does with the master password selected
            Assert.Equal((int)ATAStatus.STATUS_IDLE, new SecurityUnlock(di, port, ref log).IssueCommand(1, "master"));
            Assert.Equal((int)ATAStatus.STATUS_IDLE, new SecurityDisablePassword(di, port, ref log).IssueCommand(1, "master"));
            var id = new ATAIdentify(di, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, id.IssueCommand(port));
            Assert.Equal(0u, id.uiBuffer[128] & 0x02);                                        // security no longer enabled
        }
    }
}
