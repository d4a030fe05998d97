using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVexDirectIO;
using Xunit;

namespace Tests.Vendor
{
    // The Brilanix vendor side against the DirectIO stand-in: one card, one ATA drive on channel
    // 0 (command block c000h, control block c010h), in a rack file of its own, with LBA 5000
    // uncorrectable and a reserved area holding the DIAG event log. The drive answers the vendor
    // commands in the protocol of their classes and aborts those it does not emulate.
    [Collection("rack")]
    public class VendorCommandTests
    {
        /// <summary>
        /// The name is random once per process, so all instances share one folder, one rack file
        /// and one image.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "vendor-" + Path.GetRandomFileName());
        readonly DirectIO dio = new DirectIO();
        /// <summary>
        /// The register addresses follow the ATA command-block order from the c000h base: data,
        /// features, sector count, sector number, cylinder low, cylinder high, drive/head, status.
        /// Device control is at offset 2 of the c010h control block.
        /// </summary>
        internal static readonly PortInfo Channel0 = new PortInfo
        {
            bPortNum = 1, uiBaseAddr = 0xC000, uiDevCtrlAddr = 0xC012,
            uiDATRegister = 0xC000, uiFTRegister = 0xC001, uiSCRegister = 0xC002, uiSNRegister = 0xC003,
            uiCLRegister = 0xC004, uiCHRegister = 0xC005, uiDHRegister = 0xC006, uiSTSRegister = 0xC007,
        };
        PortInfo port = Channel0;
        /// <summary>
        /// MaxLBA 16383 is the rack's Sectors=16384 minus one.
        /// </summary>
        HDDInfoStruct hdd = new HDDInfoStruct
        {
            ModelName = "EMU-ATA 8 DISK", SerialNo = "EMU0000008V", MaxLBA = 16383,
            Over48BitLBAFlag = true, ProductType = HDDInfoStruct.HDDTYPE_BRILANIX,
        };

        public VendorCommandTests()
        {
            // Only the first instance writes the rack; the text never changes, so later instances
            // reuse the file.
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
                File.WriteAllText(Path.Combine(Dir, "rack.ini"),
                    "[Card0]\nVendor=1106\nDevice=3149\nClass=01018f\nRevision=80\nBus=0\nSlot=15\nFunction=0\nIrq=11\n"
                    + "BAR0=IO,c000,8\nBAR1=IO,c010,4\nBAR2=IO,c020,8\nBAR3=IO,c030,4\nBAR4=IO,c040,16\nChannels=2\n"
                    + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA 8 DISK\nSerial=EMU0000008V\nFirmware=EM100A01\n"
                    + "Sectors=16384\nUncorrectable=5000\nReserved=DIAG:16,AMPM:1\nImage=v.img\n");
            }
            // The variable is reset for every test because tests that call TestRack.Use leave it
            // pointing at their own rack.
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(Dir, "rack.ini"));
        }

        /// <summary>
        /// It walks from the newest entry back and returns null when no command was issued, so a
        /// caller that indexes the result would then throw.
        /// </summary>
        static byte[,] Last(ArrayList log)
        {
            for (int i = log.Count - 1; i >= 0; i--)
            {
                byte[,] e = (byte[,])log[i];
                if (e[11, 0] != 0) return e;            // an issued command, not a status change
            }
            return null;
        }

        [Fact]
        public void RegistrationMakesTheSectorUncorrectable()
        {
            ArrayList results = null;
            var util = new ATAUtility(dio, port, hdd);

            // Registration of LBA 200 reports its outcome as text, not as a status code.
            Assert.Equal("Registration Completed", util.RHERegistration(200, false, ref results));
            var verify = new ReadVerify(dio, hdd);
            Assert.NotEqual((int)ATAStatus.STATUS_IDLE, verify.IssueCommand(port, 200UL, 1));
            // LBA 201 still verifies, so registration marks only the one sector.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, verify.IssueCommand(port, 201UL, 1));
        }

        [Fact]
        public void RegistrationWithAModeTheDriveRefusesFails()
        {
            ArrayList results = null;
            var util = new ATAUtility(dio, port, hdd);

            Assert.Equal("Registration Failed", util.RHERegistration(300, false, 0x12, ref results));
        }

        [Fact]
        public void SpecialCommandsCarryTheirFunctionAddressAndValueInTheTaskFile()
        {
            var log = new ArrayList();
            var mode = new SPC_ModeChange(dio, port, hdd, ref log);

            // The normal mode puts 0 in SC, as the SC check below requires.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, mode.IssueCommand((int)SPC_MODE.SPC_MODE_NORMAL));
            byte[,] tf = Last(log);
            Assert.Equal(0xFA, tf[11, 0]);                  // command
            Assert.Equal(0xE9, tf[0, 0]);                   // function: mode change
            Assert.Equal(0, tf[4, 0]);                      // SC: the mode

            mode.SetOneWordIssue(0x12345678, 0xBEEF);
            tf = Last(log);
            Assert.Equal(0xE1, tf[0, 0]);
            // The address bytes from low to high, 78h, 56h, 34h and 12h, land in rows 2 (SN), 6, 8
            // and 3 of the task file.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, new[] { tf[2, 0], tf[6, 0], tf[8, 0], tf[3, 0] });
            // The value's low byte EFh goes to SC and its high byte BEh to row 5.
            Assert.Equal(new byte[] { 0xEF, 0xBE }, new[] { tf[4, 0], tf[5, 0] });

            // what one function set, the get function reads back through the class's decoding
            Assert.Equal((int)ATAStatus.STATUS_IDLE, mode.GetOneWordIssue(0x12345678));
            // SC gives the low byte and SN the high byte: EFh | BEh << 8 = BEEFh.
            Assert.Equal(0xBEEF, mode.GetSecCntReg() | mode.GetSecNumReg() << 8);
            mode.SetDataIssue(0x12345678, 0xCAFE1234);
            mode.GetDataIssue(0x12345678);
            ushort[] block = mode.GetInformationBlock();
            // The 32-bit value comes back as two words, the low half CAFE1234h & FFFFh = 1234h
            // first.
            Assert.Equal(new ushort[] { 0x1234, 0xCAFE }, new[] { block[0], block[1] });
        }

        [Fact]
        public void SeekAndDumpOfAGenerationOneDriveLeavesTheStartSectorHighBitsOutOfSn()
        {
            var log = new ArrayList();
            HDDInfoStruct gen1 = hdd;
            // Only the copy carries generation 1, and only the seek-and-dump command uses that
            // copy.
            gen1.FirmwareGeneration = 1;
            var dump = new System.Collections.Generic.List<byte>();

            // 100 revolutions of 80 servo sectors start at sector 258 (102h)
            new DFT_SeekAndDump(dio, gen1, ref log).IssueCommand(port, 100, 80, 1000, 0, 1, ref dump, 0);
            byte[,] tf = Last(log);
            Assert.Equal(0xA6, tf[0, 0]);                   // FT: seek and dump
            Assert.Equal(0x02, tf[4, 0]);                   // SC: the start sector's low byte
            Assert.Equal(0x10, tf[2, 0]);                   // SN: the seek criteria alone
        }

        [Fact]
        public void EepromReadInSpecialModeGivesTheDriveSerial()
        {
            var log = new ArrayList();
            var mode = new SPC_ModeChange(dio, port, hdd, ref log);
            var rdmem = new SPC_ReadFromMemory(dio, port, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, mode.IssueCommand(1));

            Assert.Equal((int)ATAStatus.STATUS_IDLE, rdmem.IssueCommand(6, 0, 1024));
            // 0 is the value the normal mode puts in SC, so this leaves the special mode before
            // the buffer is checked.
            mode.IssueCommand(0);
            Assert.Equal("E2PR", System.Text.Encoding.ASCII.GetString(rdmem.bytBuffer, 0, 4));
            // Bytes 988 to 995 hold the first eight characters of the serial "EMU0000008V".
            Assert.Equal("EMU00000", System.Text.Encoding.ASCII.GetString(rdmem.bytBuffer, 988, 8));

            // the utility window's EEPROM dump (1024 bytes) and POR check
            hdd.Category = 32;
            var util = new ATAUtility(dio, port, hdd);
            // 1024 bytes in 16-byte rows end at the row at offset 3F0h (1008), so that row shows
            // the whole dump was printed.
            Assert.Contains("0003F0h", util.GetEEPROM().ToString());
            Assert.Contains("POR ERROR : 0 h", util.PORCheck());
        }

        [Fact]
        public void NoTransferReadStopsAtTheBadSectorAndErrorInfoLocatesIt()
        {
            var log = new ArrayList();
            var read = new VND_NoTransferRead(dio, hdd, ref log);

            // LBAs 4000 to 4099 contain no defect.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, read.IssueCommand(port, 4000UL, 100UL));
            // 4990 plus 20 covers 4990 to 5009, which includes the uncorrectable LBA 5000.
            Assert.NotEqual((int)ATAStatus.STATUS_IDLE, read.IssueCommand(port, 4990UL, 20UL));
            Assert.Equal(5000UL, read.GetErrLBA(port, true, false));     // high bytes through HOB
            // The failing read is issued again, so the second lookup starts from a fresh failure
            // as the first did.
            Assert.NotEqual((int)ATAStatus.STATUS_IDLE, read.IssueCommand(port, 4990UL, 20UL));
            Assert.Equal(5000UL, read.GetErrLBA(port, true, true));      // through Get Previous Parameters

            var info = new ErrorInfoStruct();
            Assert.Equal(0, new BrilanixErrorInfo(dio, port, hdd, ref log).GetErrorInfo(ref info));
            // ErrCode1 is the high byte and ErrCode0 the low byte of the status code that is
            // decoded.
            Assert.Equal("ECC ERROR", SCodeDecode.GetDescription(hdd, (ushort)(info.ErrCode1 << 8 | info.ErrCode0)));
            var chs = new CHSRecord();
            var lbaToChs = new VND_TranslateLBAtoCHS(dio, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, lbaToChs.IssueCommand(port, 5000UL));
            lbaToChs.GetCHS48BitAddress(port, ref chs, false);
            // The error info's physical address must equal the translation of LBA 5000, so it
            // located the failing sector.
            Assert.Equal(new ulong[] { chs.ulCyl, chs.btHd, chs.uiSct }, new ulong[] { info.phyCyl, info.phyHead, info.phySector });
            // This guards against both sides being all zeros and matching by default.
            Assert.NotEqual(new ulong[] { 0, 0, 0 }, new ulong[] { chs.ulCyl, chs.btHd, chs.uiSct });
        }

        [Fact]
        public void RmwPpUecDecodesToAStatusCodeOfItsOwnClass()
        {
            var uec = new UECDecode(hdd, 0, 0x000F0001UL);

            Assert.Equal(0xEF01, uec.ConvertUECtoScode());
            // The class name keeps its trailing space, and the check compares it exactly.
            Assert.Equal("RMW_PP ", uec.UEC_CLASS);
        }

        [Fact]
        public void NoTransferWriteWritesTheBufferPatternOverTheRange()
        {
            var log = new ArrayList();
            var w = new WriteSectors(dio, hdd, ref log);
            w.SetDataBuffer(0x5A5A, 3);
            // LBAs 700 to 702 all hold the pattern before the no-transfer write.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(port, 700UL, 3));
            double progress = 0;

            Assert.Equal(0, new BrilanixNoTransferWrite(dio, port, hdd, ref log).IssueWrite(700UL, 2UL, ref progress));
            var r = new ReadSectors(dio, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, r.IssueCommand(port, 700UL, 3));
            // Each uint holds one 16-bit word, 256 to a sector, so the first 2 × 256 = 512 words
            // are the two written sectors.
            Assert.All(new ArraySegment<uint>(r.uiBuffer, 0, 512), x => Assert.Equal(0u, x));
            // Word 512 is the first word of LBA 702, which lies outside the two-sector range and
            // keeps its pattern.
            Assert.Equal(0x5A5Au, r.uiBuffer[512]);
        }

        [Fact]
        public void ErpParametersSetThroughHobReadBackThroughPreviousParameters()
        {
            var log = new ArrayList();
            var erp = new TaskFileRegStruct();
            erp.Init();
            erp.SC_Reg = 1; erp.SN_Reg = 2; erp.CL_Reg = 3; erp.CH_Reg = 4;
            // Eight different values make any swapped or dropped register visible in the
            // read-back.
            erp.SC_RegEx = 5; erp.SN_RegEx = 6; erp.CL_RegEx = 7; erp.CH_RegEx = 8;
            Assert.Equal((int)ATAStatus.STATUS_IDLE, new VND_SetERPParameters(dio, hdd, ref log).IssueCommand(port, erp));

            HDDInfoStruct locked = hdd;
            locked.blDisableDataReg = true;
            var got = new TaskFileRegStruct();
            got.Init();
            // The read goes through the copy with blDisableDataReg set and must still return all
            // eight registers.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, new VND_GetERPParameters(dio, locked, ref log).IssueCommand(port, ref got));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 },
                new[] { got.SC_Reg, got.SN_Reg, got.CL_Reg, got.CH_Reg, got.SC_RegEx, got.SN_RegEx, got.CL_RegEx, got.CH_RegEx });
        }

        [Fact]
        public void EventRecordSignsTheDiagAreaOfTheReservedMap()
        {
            var log = new ArrayList();
            var ev = new VelviBexEventStruct();
            ev.Init();
            ev.usEventCode = 12290; ev.bSubCmd = 82;

            new RecordVelviBexEventLog(dio, port, hdd, ref log).RecordEvent_SetFeatureVenderFeature(ev);
            var map = new DFT_InquiryReservedAreaMapping(dio, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, map.IssueCommand(port));
            // 16 is the DIAG length that Reserved=DIAG:16 gives in the rack.
            Assert.Equal(16, map.GetLength("DIAG"));
            uint[] sectors = new uint[0];
            new DFT_ReadReservedArea(dio, ref log).IssueCommand(port, map.GetLBA("DIAG"), 1, ref sectors);
            byte[] b = new byte[512];
            // Each word is split low byte first to rebuild the sector's bytes.
            for (int i = 0; i < 256; i++) { b[2 * i] = (byte)sectors[i]; b[2 * i + 1] = (byte)(sectors[i] >> 8); }
            Assert.Equal("DIAG", System.Text.Encoding.ASCII.GetString(b, 0, 4));
            // The signature sits both at the start and in the last four bytes (508 to 511) of the
            // sector.
            Assert.Equal("DIAG", System.Text.Encoding.ASCII.GetString(b, 508, 4));

            // in mode 3 READ SECTORS reaches the same reserved sector
            var mode = new SPC_ModeChange(dio, port, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, mode.IssueCommand((int)SPC_MODE.SPC_MODE_RW_RSV_ST));
            var r = new ReadSectors(dio, hdd, ref log);
            r.IssueCommand(port, map.GetLBA("DIAG"), 1);
            // The mode returns to normal before the assertions, so a failing check cannot skip it.
            mode.IssueCommand((int)SPC_MODE.SPC_MODE_NORMAL);
            Assert.Equal((uint)(b[0] << 8 | b[1]), r.uiBuffer[0]);       // READ SECTORS keeps the first byte high
            // The last word has its two bytes, 510 and 511, swapped the same way as the first.
            Assert.Equal((uint)(b[510] << 8 | b[511]), r.uiBuffer[255]);
        }

        [Fact]
        public void ReservedReadOfSeveralChunksStopsAtTheChunkThatFails()
        {
            var log = new ArrayList();
            var map = new DFT_InquiryReservedAreaMapping(dio, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, map.IssueCommand(port));
            uint[] sectors = new uint[256];

            // 300 sectors from the 16-sector DIAG area: the first 256-sector chunk runs past the end
            Assert.NotEqual((int)ATAStatus.STATUS_IDLE, new DFT_ReadReservedArea(dio, ref log).IssueCommand(port, map.GetLBA("DIAG"), 300, ref sectors));
            // In ATA an SC of 0 stands for 256 sectors, so the last command is the first chunk,
            // not the remainder with SC 44.
            Assert.Equal(0, Last(log)[4, 0]);               // SC: the failed chunk is the last command, no remainder follows
        }

        [Fact]
        public void EventRecordTakesOverADiagAreaThatHoldsAnotherSignature()
        {
            // A drive of its own keeps this rewrite of the DIAG area away from the shared image.
            TestRack.Use("evlog", TestRack.IdeCard + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA EV\nSerial=EV01\nFirmware=EM100A01\nSectors=2048\nReserved=DIAG:16,AMPM:1\nImage=e.img\n");
            var log = new ArrayList();
            var map = new DFT_InquiryReservedAreaMapping(dio, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, map.IssueCommand(port));
            byte[] old = new byte[512];
            System.Text.Encoding.ASCII.GetBytes("XLOG").CopyTo(old, 0);
            // The foreign signature sits at both ends, where a DIAG sector keeps its own.
            System.Text.Encoding.ASCII.GetBytes("XLOG").CopyTo(old, 508);
            var w = new DFT_WriteReservedArea(dio, hdd);
            w.SetDataBuffer(old, 1, true);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(port, map.GetLBA("DIAG"), 1, null));
            var ev = new VelviBexEventStruct();
            ev.Init();
            ev.usEventCode = 12290; ev.bSubCmd = 82;

            // the 16-sector area is cleared, signed again and holds the event
            Assert.Equal(0, new RecordVelviBexEventLog(dio, port, hdd, ref log).RecordEvent_SetFeatureVenderFeature(ev));
            uint[] sectors = new uint[0];
            // Two sectors are read: the signature sector and the one that holds the first entry.
            new DFT_ReadReservedArea(dio, ref log).IssueCommand(port, map.GetLBA("DIAG"), 2, ref sectors);
            byte[] b = new byte[1024];
            for (int i = 0; i < 512; i++) { b[2 * i] = (byte)sectors[i]; b[2 * i + 1] = (byte)(sectors[i] >> 8); }
            Assert.Equal("DIAG", System.Text.Encoding.ASCII.GetString(b, 0, 4));
            // 12290 is 3002h, so byte 512 holds 02h and byte 513 holds 30h.
            Assert.Equal(12290, b[512] | b[513] << 8);                  // the first entry
        }

        [Fact]
        public void MemoryReadThatTheDriveRefusesLeavesTheBuffersAndReportsTheError()
        {
            var log = new ArrayList();
            var rdmem = new SPC_ReadFromMemory(dio, port, hdd, ref log);

            // Memory 4 is one the drive refuses, so the call returns non-zero.
            Assert.NotEqual(0, rdmem.IssueCommand(4, 0, 512));
            byte[,] tf = Last(log);
            Assert.Equal(0xE4, tf[0, 0]);                   // function: read memory
            Assert.Equal(4, tf[1, 0]);                      // FT(prev): a memory the drive does not have
            Assert.Equal(512, rdmem.bytBuffer.Length);
            // The buffer keeps its 512-byte size and stays all zeros, so nothing from the failed
            // read is copied into it.
            Assert.All(rdmem.bytBuffer, b => Assert.Equal(0, b));
        }

        [Fact]
        public void MaLockingLocksTheMediaUntilTheAkeAuthenticatesAndUnlocks()
        {
            // A drive of its own starts unenrolled, whatever other tests did to the shared one.
            TestRack.Use("ma", TestRack.IdeCard + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA MA\nSerial=MA01\nFirmware=EM100A01\nSectors=2048\nImage=m.img\n");
            var log = new ArrayList();
            var au = new AuthenticationSecurity(dio, port, hdd, ref log);
            var read = new ReadSectors(dio, hdd, ref log);
            byte[] key = new byte[16];
            for (int i = 0; i < 16; i++) key[i] = (byte)(0x30 + i);

            Assert.Equal(0, au.GetSecurityStatus());
            Assert.Equal(1, au.pLockingState);                          // unenrolled
            // The steps run in order: enroll, key exchange, drive then host authentication, enable
            // locking, lock.
            Assert.Equal(0, au.Enroll(key));
            Assert.Equal(0, au.GetSecurityStatus());
            Assert.Equal(0, au.InitiateAKE());
            Assert.Equal(0, au.HDDAuthenticate());                      // the drive's HMAC checks, its fields decrypt
            Assert.Equal(0, au.HostAuthenticate());
            Assert.Equal(0, au.EnableLocking());
            Assert.Equal(0, au.MaLock());
            Assert.Equal(0, au.GetSecurityStatus());
            Assert.Equal(5, au.pLockingState);                          // locked
            // While the media is locked, a read of LBA 0 fails.
            Assert.NotEqual((int)ATAStatus.STATUS_IDLE, read.IssueCommand(port, 0UL, 1));

            Assert.Equal(0, au.Authenticate(false));                    // AKE, then Unlock
            Assert.Equal(0, au.GetSecurityStatus());
            Assert.Equal(6, au.pLockingState);
            // Once unlocked (state 6), the same read succeeds again.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, read.IssueCommand(port, 0UL, 1));

            // a host with another key rejects the drive's answer
            var other = new AuthenticationSecurity(dio, port, hdd, ref log);
            // This key differs from the one enrolled above, so the drive's answer fails the host's
            // check.
            other.SetManagementKey(new byte[16]);
            other.GetSecurityStatus();
            Assert.Equal(0, other.InitiateAKE());
            Assert.Equal(1, other.HDDAuthenticate());
        }

        [Fact]
        public void MaStatusLogOfAnEnrolledDriveWithLockingDisabledSaysUnlocked()
        {
            TestRack.Use("ma-log", TestRack.IdeCard + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA MA\nSerial=MA02\nFirmware=EM100A01\nSectors=2048\nImage=m.img\n");
            var log = new ArrayList();
            var au = new AuthenticationSecurity(dio, port, hdd, ref log);
            byte[] key = new byte[16];

            Assert.Equal(0, au.GetSecurityStatus());
            Assert.Equal(0, au.Enroll(key));
            Assert.Equal(0, au.GetSecurityStatus());
            // State 3 follows enrollment when locking has not been enabled.
            Assert.Equal(3, au.pLockingState);                          // locking disabled, unlocked
            string text = au.GetSecurityStatusLog(false).ToString();
            Assert.Contains("Locking Disabled / Unlocked", text);
            // The match is case-sensitive, so "Unlocked" in the expected line does not trip this
            // check.
            Assert.DoesNotContain("Locked\r\n", text);
        }

        [Fact]
        public void MaToolsEncryptDecryptAndHmacAreAes128CbcAndHmacSha256()
        {
            // The parameterless instance needs no drive, because AES and GetHash only compute.
            var au = new AuthenticationSecurity();
            byte[] key = new byte[16], data = new byte[48];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 7);
            for (int i = 0; i < key.Length; i++) key[i] = (byte)(0xA0 + i);

            byte[] enc = au.AES(1, data, 0, data.Length, key);
            using (var aes = Aes.Create())
            {
                // The 48 bytes are three whole AES blocks, so the reference encryptor needs no
                // padding.
                aes.Key = key; aes.IV = new byte[16]; aes.Mode = CipherMode.CBC; aes.Padding = PaddingMode.None;
                Assert.Equal(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length), enc);
            }
            Assert.Equal(data, au.AES(0, enc, 0, enc.Length, key));
            // The HMAC covers 40 bytes from offset 4, bytes 4 to 43, not the whole array.
            Assert.Equal(new HMACSHA256(key).ComputeHash(data, 4, 40), au.GetHash(data, 4, 40, key));
        }

        [Fact]
        public void SelfTestLogClearThatTheDriveRefusesIsACommandFailure()
        {
            var log = new ArrayList();
            var clear = new BrilanixSelfTestLogClear(dio, port, hdd, ref log);
            string msg = "";
            double progress = 0;

            Assert.Equal(1, clear.SelfTestLogClear(ref msg, ref progress));     // STS_I_CMD_COMPLETE_FAILURE
            Assert.Contains("Failed", msg);
            // progress reaches 1.0 even when the clear fails.
            Assert.Equal(1.0, progress);
        }

        [Fact]
        public void SelfTestLogClearFromLevelFiveEmptiesTheLog()
        {
            var log = new ArrayList();
            var smart = new ATASMART(dio, port, ref log);
            smart.SMARTExecuteOffLineIssue(0x81);                       // a captive short self-test logs itself
            Assert.Equal((int)ATAStatus.STATUS_IDLE, smart.SMARTReadLogSectorIssue());
            // A non-zero word shows the self-test left an entry for the clear to remove.
            Assert.NotEqual(0u, smart.uiBuffer[1]);
            // Level 5 is what lets the clear succeed where the default level fails in the test
            // above.
            var clear = new BrilanixSelfTestLogClear(dio, port, hdd, ref log) { SecurityLevel = 5 };
            string msg = "";
            double progress = 0;

            Assert.Equal(0, clear.SelfTestLogClear(ref msg, ref progress));
            Assert.Equal((int)ATAStatus.STATUS_IDLE, smart.SMARTReadLogSectorIssue());
            Assert.Equal(0u, smart.uiBuffer[1]);
        }

        [Fact]
        public void ReassignErrorLogTextShowsDetailFromLevelFiveAndHidesFlaggedRecordsOfModel42()
        {
            var log = new ArrayList();
            // The model type must be set before the reader is built, because the reader takes hdd
            // at construction.
            hdd.ModelType = 42;
            var rea = new ReassignErrorLog(dio, port, hdd, ref log);
            var records = new ArrayList
            {
                new RsvRDMErrorLogStruct { ulErrLba = 0x1234, usScode = 0x0301, usStatus = 0x0051, ScodeMsg = "READ" },
                new RsvRDMErrorLogStruct { ulErrLba = 0x5678, usScode = 0x0302, usStatus = 0x2000, ScodeMsg = "FLAGGED" },
            };

            // At level 1 both records appear and there is no Status column.
            string step = rea.GetReasErrorLogTxt(ref records, 0, 1);
            Assert.Contains("000000001234", step);
            Assert.Contains("FLAGGED", step);
            Assert.DoesNotContain("Status", step);

            // At level 5 the Status column appears, and the record with status 2000h is left out
            // for model 42.
            string map = rea.GetReasErrorLogTxt(ref records, 1, 5);
            Assert.DoesNotContain("FLAGGED", map);
            Assert.Contains("Status", map);
            Assert.Contains("0051", map);

            var none = new ArrayList();
            // An empty list gives the "No Error Log" text in place of an empty table.
            Assert.Contains("No Error Log", rea.GetReasErrorLogTxt(ref none, 0, 1));
        }
    }
}
