using System;
using System.Collections;
using System.IO;
using System.Text;
using NorteVex.Common;
using NorteVex.SCSICommands;
using NorteVex.SCSISJEventTypes;
using NorteVex.SCSITestSequence;
using SelviNor;
using Xunit;

namespace Tests.SCSI
{
    // The SCSI steps against the ASPI stand-in: one disk, host adapter 0, target 1, with
    // uncorrectable blocks 7 and 150, in a rack file of its own. The rack setting is process-wide,
    // so these tests share the "rack" collection.
    [Collection("rack")]
    public class SCSIStepTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "scsi-" + Path.GetRandomFileName());
        readonly AspiIO aspi = new AspiIO();
        readonly PortInfo port = new PortInfo { uiBaseAddr = 0, uiDevCtrlAddr = 1, bPortNum = 1 };
        HDDInfoStruct hdd = new HDDInfoStruct { MaxLBA = 4095, SerialNo = "SCSI0001", ModelName = "TEST DISK" };

        public SCSIStepTests()
        {
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
                File.WriteAllText(Path.Combine(Dir, "rack.ini"),
                    "[SCSI0]\nHostAdapter=0\nTarget=1\nVendor=TESTVEND\nProduct=TEST DISK\nRevision=0001\n"
                    + "Serial=SCSI0001\nBlocks=4096\nBlockSize=512\nUncorrectable=7,150\nImage=t.img\n");
            }
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(Dir, "rack.ini"));
        }

        SCSISeqReadSct ReadStep(int errorLimit)
        {
            var step = new SCSISeqReadSct(aspi, port, hdd);
            step.SetParameters(new TestConditionStruct { Start_LBA = 0, End_LBA = 299, SectorCount = 16, ErrorLimit = errorLimit });
            step.m_IsEnableLog = false;
            return step;
        }

        [Fact]
        public void SequentialReadLogsEachBadBlockAndReadsOnAfterIt()
        {
            var step = ReadStep(5);
            step.RunThread();

            Assert.Equal((int)SCSIReadWriteTest.EStatus.OK, step.GetResultCode());
            Assert.Equal(0, step.GetStepResultStruct().TestStopFlag);
            ErrorInfoStruct[] err = step.GetErrorInfoStruct();
            Assert.Equal(7ul, err[0].ErrorLBA);
            Assert.Equal(150ul, err[1].ErrorLBA);
            Assert.Equal(0ul, err[2].ErrorLBA);
            Assert.Equal(3, err[0].ErrCode0);                       // MEDIUM ERROR
            Assert.Equal(0x11, err[0].ErrCode1);                    // unrecovered read error
        }

        [Fact]
        public void SequentialReadStopsTheTestAtTheErrorLimit()
        {
            var step = ReadStep(1);
            step.RunThread();

            Assert.Equal((int)SCSIReadWriteTest.EStatus.NG, step.GetResultCode());
            Assert.Equal(17, step.GetStepResultStruct().TestStopFlag);
            Assert.EndsWith("00", step.GetStepResultStruct().ErrCodeOption);   // READ (10) error
            Assert.Equal(7ul, step.GetErrorInfoStruct()[0].ErrorLBA);
        }

        [Fact]
        public void UtilityIdentifiesTheDriveAndShowsASectorOrItsFailureAndItsSMARTLog()
        {
            hdd.ProductType = 5;
            hdd.ModelType = 303;
            var util = new NorteVex.GUI.SCSIUtility(aspi, port, hdd);
            string id = util.GetIdentify(false);
            Assert.Contains("ModelName..............TEST DISK", id);
            Assert.Contains("Max LBA................4095", id);
            Assert.Contains("Inquiry : 83 h", id);

            Assert.Contains("000000h", util.ReadSctData(8, false));
            string bad = util.ReadSctData(7, false);
            Assert.StartsWith("   Status:04 - Request completed with error", bad);
            Assert.Contains(": F0 00 03 00 00 00 07 ", bad);      // fixed sense data: MEDIUM ERROR at LBA 7
            Assert.Contains("Max Drive Temperature (C):40", util.SmartReadAttribute());
        }

        [Fact]
        public void SelfTestLogCountsTheFailedSelfTestAndJudgesIt()
        {
            byte[] none = new byte[1];
            Assert.Equal(0, new SendDiagnostic(aspi, port).IssueCommand(0x20, 0, ref none));   // short, background

            var log = new SCSICheckSelfTestLog(aspi, port, hdd);
            Assert.Equal((int)IF_ERR2.ITN_RESULT_OK, log.GetSelfTestResult());
            log.GetSelfTestSummary();
            Assert.Equal(1, log.m_iTotalNG);
            var first = (SelfTestRsltRecord)log.m_SelfTestLogEntrys[0];
            Assert.Equal(7, first.bySelfTestRslt);
            Assert.Equal(7ul, first.ulLBA);

            ushort l10 = 0;
            log.JudgeL1MainCode(ref l10, (int)IF_ERR2.ITN_RESULT_OK);
            Assert.Equal(0x072D, l10);
            log.JudgeL1MainCode(ref l10, (int)IF_ERR2.ITN_RESULT_CTL_CMD_FAIL);
            Assert.Equal(0x0700, l10);
        }

        // A rack of its own in the folder Dir/name, so that the disk image there is new.
        static string OwnDisk(string name)
        {
            string dir = Path.Combine(Dir, name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "rack.ini"), File.ReadAllText(Path.Combine(Dir, "rack.ini")));
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(dir, "rack.ini"));
            return dir;
        }

        // The SSB log step on an SJ drive (product type 5) reads the drive's event log through LOG
        // DUMP: the two blocks the sequential read found unreadable are two read hard errors, which
        // stop the test (0650h). A disk of its own, so that no other test's errors are in its log.
        [Fact]
        public void SSBLogStepStopsTheTestOnTheReadHardErrorsOfTheDrivesLog()
        {
            string dir = OwnDisk("ssb");
            ReadStep(5).RunThread();

            NorteVex.GUI.Form1.FileFolderNames.TextLogFolder = dir;
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolderDetail = "";
            hdd.ProductType = HDDInfoStruct.SATA_JASPER;
            var step = new SCSISSBLogTest(aspi, port, hdd);
            step.RunThread();

            Assert.Equal(2, step.m_lngRHETotal);
            Assert.Equal(2, step.m_SSBEntrys.Count);
            Assert.Equal(150u, ((SenseEventClass)((SSBLogEntry)step.m_SSBEntrys[1]).m_SSBLogData).Information);
            Assert.Equal(0x0650, step.GetStepResultStruct().ErrCodeL10_main);
            Assert.Equal(1, step.GetStepResultStruct().TestStopFlag);
            Assert.Equal(3, step.GetResultCode());
        }

        static SSBLogEntry Sense(byte key, byte code, uint poh)
        {
            var ev = new SenseEventClass();
            ev.Reset();
            ev.SenseKey = key;
            ev.SenseCode = code;
            return new SSBLogEntry
            {
                m_ID = SCSISJSSBLogTest.LOG_EVENT,
                m_SSBLogHeader = new SSBLogHeader { POHCount = poh, UEC = 0x1234, Temperature = 40, LogType = 6 },
                m_SSBLogData = ev
            };
        }

        [Fact]
        public void SJSSBLogCountsItsErrorKindsAndKeepsThemInTheBinaryLog()
        {
            var reassign = new ReassignLogClass { SourceLBA = 99 };
            var entries = new ArrayList
            {
                Sense(3, 0x11, 100), Sense(3, 0x11, 200), Sense(1, 0x17, 300), Sense(4, 0x44, 400), Sense(3, 0x15, 500),
                new SSBLogEntry { m_ID = SCSISJSSBLogTest.LOG_MEDIA, m_SSBLogHeader = new SSBLogHeader { LogType = 1 }, m_SSBLogData = reassign },
            };
            var text = new StringBuilder();
            var ssb = new SCSISJSSBLogTest(aspi, port, hdd);
            ssb.GetSSBLogText(0, ref entries, new ArrayList(), ref text, true);
            Assert.Equal(2, ssb.m_lngRHETotal);
            Assert.Equal(1, ssb.m_lngRRETotal);
            Assert.Equal(1, ssb.m_lngHWETotal);
            Assert.Equal(1, ssb.m_lngSHETotal);
            Assert.Equal(1, ssb.m_lngRDMTotal);
            Assert.Contains("Snapshot    : Found", text.ToString());

            // Save and decode through the record format of the log file.
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolder = Dir;
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolderDetail = "";
            var result = new StepResultStruct { ErrCode = 0, TestStopFlag = 1, TestStartTime = DateTime.Now, TestEndTime = DateTime.Now };
            var rdLong = new ArrayList { new byte[] { 1, 2, 3 } };
            ssb.SaveBinaryLog(ref entries, ref result, rdLong, true);

            string blb = Directory.GetFiles(Dir, "port1.blb", SearchOption.AllDirectories)[0];
            using (var fs = new FileStream(blb, FileMode.Open))
            {
                var bl = new BinaryLogFile();
                uint size = 0, orig = 0, rev = 0, head = 0;
                bl.ReadLogHeader(ref size, ref orig, ref rev, ref head, fs);
                Assert.Equal((uint)MassProdErrCode.SSBLOG, orig);
                Assert.Equal((uint)fs.Length, size);

                var decoded = new ArrayList();
                var read = new StepResultStruct();
                var readLong = new ArrayList();
                bool snap = false;
                Assert.Equal(0u, new SCSISJSSBLogTest(hdd).DecodeBinFile(ref decoded, ref read, fs, size - 16, rev, head, orig, readLong, ref snap));
                Assert.True(snap);
                Assert.Equal(1, read.TestStopFlag);
                Assert.Equal(entries.Count, decoded.Count);
                Assert.Equal(0x11, ((SenseEventClass)((SSBLogEntry)decoded[1]).m_SSBLogData).SenseCode);
                Assert.Equal(99u, ((ReassignLogClass)((SSBLogEntry)decoded[5]).m_SSBLogData).SourceLBA);
                Assert.Equal(200u, ((SSBLogEntry)decoded[1]).m_SSBLogHeader.POHCount);
                Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])readLong[0]);
            }
        }

        // A scratch search whose zone information can't be read (no drive answers) returns the
        // read's failure as a negative value, which the step does not count as scratches.
        [Fact]
        public void ScratchSearchReturnsAFailedZoneReadAsNoScratchCount()
        {
            hdd.ProductType = 5;
            hdd.Capacity = "2GB";
            var step = new SCSIScratchCheck(aspi, new PortInfo { uiBaseAddr = 0, uiDevCtrlAddr = 9, bPortNum = 1 }, hdd);
            var result = new ArrayList();
            int type = 0;
            Assert.True(step.GetScratchList(new ArrayList { new CHSRecord() }, ref result, ref type) < 0);
        }

        // On an SJ drive whose event log holds no read hard error, the puncture check ends as "no
        // marker found" and reports it. A disk of its own, so that no other test's errors are in
        // its log.
        [Fact]
        public void PunctureCheckReportsNoMarkerOnADriveWithoutReadHardErrors()
        {
            string dir = OwnDisk("puncture");
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolder = dir;
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolderDetail = "";
            hdd.ProductType = 5;
            var step = new SCSISeqReadLongSpc(aspi, port, hdd);
            step.RunThread();

            Assert.Equal(17, step.GetStepResultStruct().TestStopFlag);
            Assert.EndsWith("81", step.GetStepResultStruct().ErrCodeOption);
            Assert.Equal(1.0, step.GetProgress());
            Assert.Contains("Not Detect TORRITIX Puncture Pattern", step.GetPunctureData().ToString());
        }

        // The defect log is decoded by the records it holds, not by its stored list counts (here
        // 0, as for a record beyond what the drive's counts cover).
        [Fact]
        public void DefectLogDecodesEveryRecordItHoldsWhateverItsCounts()
        {
            string dir = OwnDisk("defect");
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolder = dir;
            NorteVex.GUI.Form1.FileFolderNames.TextLogFolderDetail = "";
            var step = new SCSIDefectData(aspi, port, hdd);
            step.SetParameters(new TestConditionStruct { TestOption1 = 1 });
            step.m_DefectList.Add(new CHSRecord { ulCyl = 12, btHd = 1, uiSct = 34 });
            step.RunThread();

            using (var fs = new FileStream(Directory.GetFiles(dir, "port1.blb", SearchOption.AllDirectories)[0], FileMode.Open))
            {
                uint size = 0, orig = 0, rev = 0, head = 0;
                new BinaryLogFile().ReadLogHeader(ref size, ref orig, ref rev, ref head, fs);
                var decoded = new SCSIDefectData();
                Assert.Equal(0u, decoded.DecodeBinFile(fs, size - 16, rev, head, orig));
                Assert.Equal(12ul, ((CHSRecord)decoded.m_DefectList[0]).ulCyl);
                Assert.Equal(fs.Length, fs.Position);
            }
        }

        // After the self test the function test dumps the result areas it reads back, here with
        // none of its parameter files beside the program.
        [Fact]
        public void FunctionTestDumpsTheResultAreasItReadsBack()
        {
            var step = new SCSIFunctionTest(aspi, port, hdd);
            step.RunThread();
            string log = step.GetErrorLog().ToString();
            Assert.Contains("Read File Fail -- FJXEP00B.BIN", log);
            Assert.Contains("000000h : 00 00 ", log);
        }
    }
}
