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
    // 0 (command block c000h, control block c010h), in a rack file of its own. The drive answers
    // the standard commands and aborts the vendor commands it does not emulate.
    [Collection("rack")]
    public class VendorCommandTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "vendor-" + Path.GetRandomFileName());
        readonly DirectIO dio = new DirectIO();
        PortInfo port = new PortInfo
        {
            bPortNum = 1, uiBaseAddr = 0xC000, uiDevCtrlAddr = 0xC012,
            uiDATRegister = 0xC000, uiFTRegister = 0xC001, uiSCRegister = 0xC002, uiSNRegister = 0xC003,
            uiCLRegister = 0xC004, uiCHRegister = 0xC005, uiDHRegister = 0xC006, uiSTSRegister = 0xC007,
        };
        HDDInfoStruct hdd = new HDDInfoStruct
        {
            ModelName = "EMU-ATA 8 DISK", SerialNo = "EMU0000008V", MaxLBA = 16383,
            Over48BitLBAFlag = true, ProductType = HDDInfoStruct.HDDTYPE_BRILANIX,
        };

        public VendorCommandTests()
        {
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
                File.WriteAllText(Path.Combine(Dir, "rack.ini"),
                    "[Card0]\nVendor=1106\nDevice=3149\nClass=01018f\nRevision=80\nBus=0\nSlot=15\nFunction=0\nIrq=11\n"
                    + "BAR0=IO,c000,8\nBAR1=IO,c010,4\nBAR2=IO,c020,8\nBAR3=IO,c030,4\nBAR4=IO,c040,16\nChannels=2\n"
                    + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA 8 DISK\nSerial=EMU0000008V\nFirmware=EM100A01\n"
                    + "Sectors=16384\nImage=v.img\n");
            }
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(Dir, "rack.ini"));
        }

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

            Assert.Equal("Registration Completed", util.RHERegistration(200, false, ref results));
            var verify = new ReadVerify(dio, hdd);
            Assert.NotEqual((int)ATAStatus.STATUS_IDLE, verify.IssueCommand(port, 200UL, 1));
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

            // The stand-in does not emulate the special commands: the drive aborts (error bit).
            Assert.Equal((int)ATAStatus.COMMAND_SUCCESS, mode.IssueCommand((int)SPC_MODE.SPC_MODE_RW_RSV_ST));
            byte[,] tf = Last(log);
            Assert.Equal(0xFA, tf[11, 0]);                  // command
            Assert.Equal(0xE9, tf[0, 0]);                   // function: mode change
            Assert.Equal(3, tf[4, 0]);                      // SC: the mode

            mode.SetOneWordIssue(0x12345678, 0xBEEF);
            tf = Last(log);
            Assert.Equal(0xE1, tf[0, 0]);
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, new[] { tf[2, 0], tf[6, 0], tf[8, 0], tf[3, 0] });
            Assert.Equal(new byte[] { 0xEF, 0xBE }, new[] { tf[4, 0], tf[5, 0] });
            Assert.Equal(4, mode.GetInformationBlock().Length);
        }

        [Fact]
        public void MemoryReadThatTheDriveRefusesLeavesTheBuffersAndReportsTheError()
        {
            var log = new ArrayList();
            var rdmem = new SPC_ReadFromMemory(dio, port, hdd, ref log);

            Assert.NotEqual(0, rdmem.IssueCommand(6, 0, 512));
            byte[,] tf = Last(log);
            Assert.Equal(0xE4, tf[0, 0]);                   // function: read memory
            Assert.Equal(6, tf[1, 0]);                      // FT(prev): the memory (EEPROM)
            Assert.Equal(512, rdmem.bytBuffer.Length);
            Assert.All(rdmem.bytBuffer, b => Assert.Equal(0, b));
        }

        [Fact]
        public void SecurityStatusOnADriveWithoutTheFeatureIsACommandAbort()
        {
            var log = new ArrayList();
            var au = new AuthenticationSecurity(dio, port, hdd, ref log);

            Assert.Equal((int)ATAStatus.COMMAND_SUCCESS, au.GetSecurityStatus());
            byte[,] tf = Last(log);
            Assert.Equal(0x5C, tf[11, 0]);                  // TRUSTED RECEIVE
            Assert.Equal(0xF0, tf[0, 0]);                   // security protocol
            Assert.Equal(0x01, tf[6, 0]);                   // step: get security status
        }

        [Fact]
        public void MaToolsEncryptDecryptAndHmacAreAes128CbcAndHmacSha256()
        {
            var au = new AuthenticationSecurity();
            byte[] key = new byte[16], data = new byte[48];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 7);
            for (int i = 0; i < key.Length; i++) key[i] = (byte)(0xA0 + i);

            byte[] enc = au.AES(1, data, 0, data.Length, key);
            using (var aes = Aes.Create())
            {
                aes.Key = key; aes.IV = new byte[16]; aes.Mode = CipherMode.CBC; aes.Padding = PaddingMode.None;
                Assert.Equal(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length), enc);
            }
            Assert.Equal(data, au.AES(0, enc, 0, enc.Length, key));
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
            Assert.Equal(1.0, progress);
        }

        [Fact]
        public void ReassignErrorLogTextShowsDetailFromLevelFiveAndHidesFlaggedRecordsOfModel42()
        {
            var log = new ArrayList();
            hdd.ModelType = 42;
            var rea = new ReassignErrorLog(dio, port, hdd, ref log);
            var records = new ArrayList
            {
                new RsvRDMErrorLogStruct { ulErrLba = 0x1234, usScode = 0x0301, usStatus = 0x0051, ScodeMsg = "READ" },
                new RsvRDMErrorLogStruct { ulErrLba = 0x5678, usScode = 0x0302, usStatus = 0x2000, ScodeMsg = "FLAGGED" },
            };

            string step = rea.GetReasErrorLogTxt(ref records, 0, 1);
            Assert.Contains("000000001234", step);
            Assert.Contains("FLAGGED", step);
            Assert.DoesNotContain("Status", step);

            string map = rea.GetReasErrorLogTxt(ref records, 1, 5);
            Assert.DoesNotContain("FLAGGED", map);
            Assert.Contains("Status", map);
            Assert.Contains("0051", map);

            var none = new ArrayList();
            Assert.Contains("No Error Log", rea.GetReasErrorLogTxt(ref none, 0, 1));
        }
    }
}
