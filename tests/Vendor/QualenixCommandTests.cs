using System;
using System.Collections;
using System.IO;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;
using NorteVex.ATAQualenixTestSequence;
using NorteVex.ATATestSequence;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVexDirectIO;
using Xunit;

namespace Tests.Vendor
{
    // The Qualenix vendor side against the DirectIO stand-in: one card, one ATA drive of 200000
    // sectors on channel 0, in a rack file of its own for each test, with LBA 5000 a media defect
    // (a write reallocates it). The program sees it as a Qualenix drive (product type 1) and reaches
    // its physical layout, defect lists and loader through its own F0h command classes.
    [Collection("rack")]
    public class QualenixCommandTests
    {
        /// <summary>
        /// Sectors=200000 gives LBAs 0 to 199999, which is why hdd.MaxLBA is 199999; Use appends
        /// this drive to the IDE card section.
        /// </summary>
        const string Drive = "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA Q\nSerial=EMUQ0001\nFirmware=EM100A01\nUncorrectable=5000\nSectors=200000\nImage=q.img\n";
        readonly DirectIO dio = new DirectIO();
        /// <summary>
        /// The drive sits on card 0, channel 0, so these tests reuse the port that
        /// VendorCommandTests builds for that channel.
        /// </summary>
        PortInfo port = VendorCommandTests.Channel0;
        HDDInfoStruct hdd = new HDDInfoStruct { ModelName = "EMU-ATA Q", MaxLBA = 199999, Over48BitLBAFlag = true, ProductType = 1 };
        /// <summary>
        /// Each command class appends its task-file records to this log as byte[,] entries;
        /// PhysicalAddressWithModeChange reads them back.
        /// </summary>
        ArrayList log = new ArrayList();

        string Use(string name)
        {
            // The "qualenix-" prefix keeps these rack names apart from other tests' names; callers
            // use the returned path as a folder for their own files.
            return TestRack.Use("qualenix-" + name, TestRack.IdeCard + Drive);
        }

        /// <summary>Writes a sector of the pattern (rewriting LBA 5000 reallocates it).</summary>
        void Write(ulong lba, uint pattern)
        {
            var w = new WriteSectors(dio, hdd, ref log);
            w.SetDataBuffer(pattern, 1);
            // Asserting STATUS_IDLE makes a refused seed write fail the test here, not in a later
            // check.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(port, lba, 1));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(10)]
        public void ErrorInfoPlacesTheLbaWhereANativeReadFindsItsData(int modelType)
        {
            // modelType is set after Use and before any command class is built, because each class
            // takes hdd when it is constructed.
            Use("place" + modelType);
            hdd.ModelType = modelType;
            Write(150000, 0x1234);

            var info = new ErrorInfoStruct { ErrorLBA = 150000 };
            // The non-zero cylinder check keeps a call that leaves info untouched from passing.
            Assert.Equal(0, new QualenixErrorInfo(dio, port, hdd, ref log).GetErrorInfo(ref info));
            Assert.NotEqual(0UL, info.phyCyl);
            var chs = new CHSRecord { ulCyl = info.phyCyl, btHd = info.phyHead, uiSct = info.phySector };
            var eng = new EngineeringMode(dio, ref log);
            var native = new NativeMode(dio, ref log);
            var read = new QualenixReadSectors(dio, hdd, ref log);
            Assert.Equal(0, eng.IssueCommand(port, "ON"));
            Assert.Equal(0, native.IssueCommand(port, "ON"));
            // Both modes are on before the read, and they are turned off in the reverse order
            // afterwards.
            Assert.Equal(0, read.IssueCommand(port, chs, 1, true));
            native.IssueCommand(port, "OFF");
            eng.IssueCommand(port, "OFF");
            // The read's first word matches the pattern written by LBA only if the physical
            // address really holds that LBA's data.
            Assert.Equal(0x1234u, read.uiBuffer[0]);

            // the physical sector converts back to the native one
            chs.uiSct = info.phyPSN;
            Assert.Equal(0, new ATAUtility(dio, port, hdd).TranslateSkew(1, ref chs));
            // The result must equal the native sector GetErrorInfo reported, so the two classes
            // agree on skew.
            Assert.Equal(info.phySector, chs.uiSct);
        }

        // With the mode change the physical address read turns the modes off in the reverse order
        // it turned them on: native (15h) before engineering (01h).
        [Fact]
        public void PhysicalAddressWithModeChangeLeavesNativeModeBeforeEngineeringMode()
        {
            Use("phymode");
            var rpa = new ReadPhysicalAddress(dio, ref log);
            // The physical address is first requested for LBA 150000, so GetPhyAddressNew has a
            // result to fetch.
            Assert.Equal(0, rpa.IssueCommand(port, 150000UL));
            var chs = new CHSRecord();
            // Only entries added after this mark are gathered, so the setup command's records stay
            // out of the sequence.
            int from = log.Count;

            Assert.Equal(0, rpa.GetPhyAddressNew(port, ref chs, true));
            var features = new System.Collections.Generic.List<byte>();
            for (int i = from; i < log.Count; i++)
                if (((byte[,])log[i])[11, 0] != 0) features.Add(((byte[,])log[i])[0, 0]);   // issued commands
            Assert.Equal(new byte[] { 0x02, 0x10, 0x4B, 0x4B, 0x15, 0x01 }, features);
        }

        [Fact]
        public void DefectMapStepListsTheReallocatedSector()
        {
            string dir = Use("map");
            // These folder names are static fields on Form1, so the step writes its text log into
            // this test's folder.
            Form1.FileFolderNames.TextLogFolder = dir;
            Form1.FileFolderNames.TextLogFolderDetail = "";
            hdd.ModelType = 9;
            // as the scan leaves the drive: its zones and the auto reassign flag
            Assert.Equal(0, new CZoneInformation(dio, port, hdd).GetZoneInformation(ref hdd.ziData));
            // The flag is passed by ref straight into hdd's field, as the zone data is above.
            Assert.Equal(0, new ATAQualenixTests(dio, port, hdd).GetAutoReassignFlag(ref hdd.blAutoReassign));
            // The write reallocates the defect, so the map has one G-list entry.
            Write(5000, 0);

            var step = new CheckDefectMapTest(dio, port, ref hdd);
            step.SetParameters(new TestConditionStruct { TestOption1 = 1, TestOption2 = 0 });
            Assert.Equal(0, step.RunThread());
            string text = step.GetErrorLog().ToString();
            Assert.Contains("Auto Reassign    : Enable", text);
            Assert.Contains("Number of G-List : 1", text);
            // The head is computed rather than fixed, so the row pattern holds for whatever head
            // the layout puts LBA 5000 on.
            byte head = new QualenixErrorInfo(dio, port, hdd, ref log).TranslateLBAtoCHS(5000).btHd;
            Assert.Matches(@"\n\s+" + head + @"\s+1\s+0\s+0\s+0\s+0\s+1", text);     // one write-reassigned sector on its head
        }

        [Fact]
        public void GrownDefectListClearEmptiesTheList()
        {
            Use("glist");
            Write(5000, 0);
            var g = new CGlistData(dio, port, hdd, ref log);
            Assert.Equal(0, g.GetGlistData(hdd.ModelName));
            // Assert.Single fails on zero or on several entries, so exactly one reallocation at
            // LBA 5000 is required.
            Assert.Equal(5000UL, Assert.Single(g.m_gdGrownDefectMap).daDefect.ulLBA);

            double progress = 0;
            Assert.Equal(0, new QualenixGListClear(dio, port, hdd).InitializeDefectMap(ref progress));
            // The same object reads the list again, so an empty map means the drive's list is
            // empty now.
            Assert.Equal(0, g.GetGlistData(hdd.ModelName));
            Assert.Empty(g.m_gdGrownDefectMap);
        }

        [Fact]
        public void GrownDefectMergedIntoThePListReadsBackAtItsNativeSector()
        {
            string dir = Use("plist");
            Assert.Equal(0, new CZoneInformation(dio, port, hdd).GetZoneInformation(ref hdd.ziData));
            Assert.Equal(new uint[] { 2, 13 }, new[] { hdd.ziData.uiNumPhyHd, hdd.ziData.uiNumZone });
            Write(5000, 0);
            var util = new ATAUtility(dio, port, hdd);

            // MergeGtoP moves the reallocated sector into the primary list.
            util.MergeGtoP();
            var p = new CPlistData(dio, port, hdd, ref log);
            Assert.Equal(0, p.GetPlistData(hdd.ModelName));
            var d = (CHSRecord)Assert.Single(p.pdmData.daDefect);
            CHSRecord at = new QualenixErrorInfo(dio, port, hdd, ref log).TranslateLBAtoCHS(5000);
            // All four address fields must match the translation of LBA 5000, including the
            // physical sector number.
            Assert.Equal(new ulong[] { at.ulCyl, at.btHd, at.uiSct, at.uiPSN }, new ulong[] { d.ulCyl, d.btHd, d.uiSct, d.uiPSN });

            // the utility window saves each copy of the list, and reads its first sector physically
            util.ReadPlist(Path.Combine(dir, "pl"));
            // Of the numbered copies ReadPlist saves, only "pl003" is checked.
            byte[] copy = File.ReadAllBytes(Path.Combine(dir, "pl003"));
            Assert.Equal("PT", System.Text.Encoding.ASCII.GetString(copy, 0, 2));
            // 50h and 54h are the ASCII codes of "PT", so the sector at cylinder 2, head 1, sector
            // 67 holds the list's header.
            Assert.StartsWith("000000h : 50 54", util.ReadPhysicalCHS(new CHSRecord { ulCyl = 2, btHd = 1, uiSct = 67 }, 1).ToString());
        }

        [Fact]
        public void NoTransferWriteOfTheWholeDriveClearsItAndReallocatesTheDefect()
        {
            Use("fill");
            // The pattern at LBA 100 lets the zero check below prove that the fill reached it.
            Write(100, 0x5A5A);
            double progress = 0;

            // With no range given, the write covers the whole drive.
            Assert.Equal(0, new QualenixNoTransferWrite(dio, port, hdd, ref log).IssueWrite(ref progress));
            var r = new ReadSectors(dio, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, r.IssueCommand(port, 100UL, 1));
            Assert.All(r.uiBuffer, x => Assert.Equal(0u, x));
            // Reading LBA 5000 now succeeds because the whole-drive write reallocated the defect.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, r.IssueCommand(port, 5000UL, 1));
        }

        // Each ranged write takes its share of the time limit the caller set, not of the share a
        // range before it left.
        [Fact]
        public void RangedNoTransferWritesKeepTheTimeLimitTheyWereGiven()
        {
            Use("range");
            double progress = 0;
            var w = new QualenixNoTransferWrite(dio, port, hdd, ref log);
            w.TimeOutValueProperty = 16000;

            Assert.Equal(0, w.IssueWrite(0, 1000, ref progress));
            Assert.Equal(0, w.IssueWrite(1000, 1000, ref progress));
            // After two ranges of 1000 LBAs, the property still holds the 16000 set by the caller.
            Assert.Equal(16000UL, w.TimeOutValueProperty);
        }

        [Fact]
        public void ReadStreamDumpsTheSectorAndReportsWhereItFails()
        {
            Use("stream");
            // LBA 4999 lies just before the defect, so one sector reads cleanly and two run into
            // LBA 5000.
            Write(4999, 0xBEEF);
            var util = new ATAUtility(dio, port, hdd);

            Assert.Contains("BE EF BE EF", util.GetReadStreamSctData("4999", "1", "0", false, 5));
            string fail = util.GetReadStreamSctData("4999", "2", "0", false, 5);
            Assert.Contains("Read Stream PIO EXT Fail", fail);
            Assert.Contains("Error LBA : 5000", fail);
        }

        [Fact]
        public void HealthLogFindsAnOlderLayoutFitRecordAndPrintsItsJudge()
        {
            Use("fit");
            // layout 2 of the FIT record (marked by "23" at bytes 249-250): serial from byte 0,
            // customer code from 114, judge at 150
            var rec = new byte[512];
            System.Text.Encoding.ASCII.GetBytes("EMUQ0001").CopyTo(rec, 0);
            System.Text.Encoding.ASCII.GetBytes("CUSTOMER").CopyTo(rec, 114);
            System.Text.Encoding.ASCII.GetBytes("OK").CopyTo(rec, 150);
            System.Text.Encoding.ASCII.GetBytes("23").CopyTo(rec, 249);
            var w = new WriteSectors(dio, hdd, ref log);
            w.uiSetDataBuffer(rec, 1);
            // The record is written by physical address, and GetFITData must find it there.
            Assert.Equal((int)ATAStatus.STATUS_IDLE, w.IssueCommand(port, new CHSRecord { ulCyl = 5, btHd = 0, uiSct = 76 }, 1));

            var fit = new QualenixGetFITData(dio, port, hdd);
            string[] data = new string[0];
            byte rev = 0;
            Assert.Equal(0, fit.GetFITData(ref data, ref rev));
            // rev reports layout 2, the layout the "23" mark selects.
            Assert.Equal((byte)2, rev);
            string text = fit.FITDataLogOut(ref data, ref rev);
            Assert.Contains("S/N          :EMUQ0001", text);
            Assert.Contains("FITJudge     :OK", text);
        }

        [Fact]
        public void FirmwareLoadsThroughTheBootLoaderInRecords()
        {
            string dir = Use("firmware");
            string file = Path.Combine(dir, "fw.bin");
            var image = new byte[0x34000];
            // The fixed seed makes the 0x34000-byte (212992) image the same on every run.
            new Random(1).NextBytes(image);
            File.WriteAllBytes(file, image);
            string text = "";
            double progress = 0;

            Assert.Equal(0, new QualenixFirmWareDownLoad(dio, port, hdd).DownLoad(ref text, ref progress, file));
            // text stays empty on success; progress must reach 1.0 to two decimals.
            Assert.Equal("", text);
            Assert.Equal(1.0, progress, 2);
        }
    }
}
