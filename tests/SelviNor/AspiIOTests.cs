using System;
using System.Text;
using SelviNor;
using Xunit;

namespace Tests.SelviNor
{
    // AspiIO against the ASPI stand-in, with one SCSI disk on host adapter 0, target 2, in a rack
    // file of its own. The rack setting is process-wide: tests that set it share the collection.
    [Collection("rack")]
    public class AspiIOTests
    {
        public AspiIOTests()
        {
            // The disk is addressed as adapter 0, target 2 by Cdb and by every test, so moving it
            // here breaks them all. Blocks=4096 makes the last LBA 4095.
            TestRack.Use("aspi", "[SCSI0]\nHostAdapter=0\nTarget=2\nVendor=TESTVEND\nProduct=TEST DISK\nRevision=A1B2\n"
                + "Serial=S123\nBlocks=4096\nBlockSize=512\nImage=t.img\n");
        }

        /// <summary>
        /// Builds a command block for the disk at adapter 0, target 2. CDB bytes beyond the ones
        /// given stay zero. CDBByte is a fixed buffer, hence the unsafe block.
        /// </summary>
        static SRB32_MC_ExecSCSICmd Cdb(params byte[] cdb)
        {
            var srb = new SRB32_MC_ExecSCSICmd { SRB_HaId = 0, SRB_Target = 2 };
            for (int i = 0; i < cdb.Length; i++)
                unsafe { srb.CDBByte[i] = cdb[i]; }
            return srb;
        }

        [Fact]
        public void ScanFindsTheAdapterAndTheDiskOnItsTarget()
        {
            var aspi = new AspiIO();
            Assert.NotEqual(0, aspi.LoadAspi());
            // The low byte is the adapter count and the next byte is the status.
            Assert.Equal(0x0101u, aspi.GetAPSI32Support());     // SS_COMP, one adapter

            var ha = new SRB32_MC_HAInquiry { SRB_HaId = 0 };
            Assert.Equal(0, aspi.GetScsiHaInquiry(ha));
            Assert.Equal(16, ha.HA_MaxTargets);
            Assert.StartsWith("Rack SCSI HA", ha.HA_Identifier);
            // Only adapter 0 exists, so asking about adapter 1 must fail.
            Assert.NotEqual(0, (int)aspi.GetScsiHaInquiry(new SRB32_MC_HAInquiry { SRB_HaId = 1 }));

            var dev = new SRB32_MC_GDEVBlock { SRB_HaId = 0, SRB_Target = 2 };
            aspi.GetDeviceType(dev);
            Assert.Equal(1, dev.SRB_Status);
            Assert.Equal(0, dev.SRB_DeviceType);
            dev.SRB_Target = 3;
            aspi.GetDeviceType(dev);
            Assert.Equal(0x82, dev.SRB_Status);                   // SS_NO_DEVICE
            Assert.NotEqual(0, aspi.FreeAspi());
        }

        [Fact]
        public unsafe void InquiryAndCapacityDescribeTheDisk()
        {
            var aspi = new AspiIO();
            byte[] buf = new byte[256];
            var srb = Cdb(0x12, 0, 0, 0, 0xFF, 0);
            fixed (byte* p = buf)
                Assert.Equal(0u, aspi.Excute_ScsiCDB6(srb, 0x08, p, (uint)buf.Length));
            // Inquiry bytes 8 to 35 hold an 8-byte vendor, a 16-byte product padded with spaces,
            // and a 4-byte revision: 8 + 16 + 4 = 28.
            Assert.Equal("TESTVENDTEST DISK       A1B2", Encoding.ASCII.GetString(buf, 8, 28));

            var cap = new SRB32_MC_SCSICapacity { srb_Exec = new SRB32_MC_ExecSCSICmd() };
            cap.srb_Exec.SRB_Target = 2;
            Assert.Equal(0, aspi.GetScsiDriveCapacity(cap));
            // READ CAPACITY reports the last block, not the count: 4096 blocks give 4095.
            Assert.Equal(4095u, cap.ulMaxLBA);
            Assert.Equal(512u, cap.ulBlockLen);
        }

        [Fact]
        public unsafe void AWrittenBlockReadsBack()
        {
            var aspi = new AspiIO();
            byte[] data = new byte[512];
            new Random(5).NextBytes(data);
            fixed (byte* p = data)      // WRITE(10), LBA 9, one block
                Assert.Equal(0u, aspi.Excute_ScsiCDB10(Cdb(0x2A, 0, 0, 0, 0, 9, 0, 0, 1, 0), 0x10, p, 512));

            byte[] back = new byte[512];
            fixed (byte* p = back)      // READ(16), LBA 9, one block
                Assert.Equal(0u, aspi.Excute_ScsiCDB16(Cdb(0x88, 0, 0, 0, 0, 0, 0, 0, 0, 9, 0, 0, 0, 1, 0, 0), 0x08, p, 512));
            Assert.Equal(data, back);
        }

        [Fact]
        public unsafe void AFailedCommandReturnsItsStatusAndSenseData()
        {
            var aspi = new AspiIO();
            var srb = Cdb(0xC0, 0x81, 0x31, 0, 0, 0, 0, 0, 0, 0);  // a vendor command the disk lacks
            // No data phase, so there is no buffer, no length and no direction flag. The returned
            // value equals SRB_Status.
            Assert.Equal(4u, aspi.Excute_ScsiCDB10(srb, 0, null, 0));   // SS_ERR
            Assert.Equal(4, srb.SRB_Status);
            Assert.Equal(2, srb.SRB_TargStat);                   // CHECK CONDITION
            Assert.Equal(0x05, srb.SenseArea[2]);                // ILLEGAL REQUEST
            Assert.Equal(0x20, srb.SenseArea[12]);               // invalid command operation code
        }
    }
}
