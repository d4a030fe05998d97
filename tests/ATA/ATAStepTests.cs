using System;
using System.Collections;
using System.IO;
using FenveLor;
using NorteVex.ATACommands;
using NorteVex.ATATestSequence;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.HDDTestSequence;
using NorteVex.SMARTPersistent;
using NorteVexDirectIO;
using Xunit;

namespace Tests.ATA
{
    // The ATA test steps against the DirectIO stand-in: one card with a drive of 32768 sectors on
    // channel 0 whose LBAs 100 and 300 read back uncorrectable, in a rack file of its own. The
    // rack setting is process-wide, so these tests share the "rack" collection.
    [Collection("rack")]
    public class ATAStepTests
    {
        static string Dir;
        DirectIO di = new DirectIO();
        ArrayList log = new ArrayList();
        PortInfo port;
        HDDInfoStruct hdd;

        public ATAStepTests()
        {
            Dir = TestRack.Use("ata", TestRack.IdeCard
                + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=TEST ATA DISK\nSerial=ATA00001\nFirmware=TA01\n"
                + "Sectors=32768\nUncorrectable=100,300\nImage=t.img\n");
            Form1.FileFolderNames.TextLogFolder = Dir;
            Form1.FileFolderNames.TextLogFolderDetail = "";

            di.io_DriverOpen();
            di.set_cardInfo(0, 0, 0, 0x1106, 0x3149, 15, 0, 0xc000);
            di.io_init();
            port = new PortInfo();
            port.Reset();
            port.bPortNum = 1;
            port.bPortIndex = 0;
            port.uiBaseAddr = 0xc000;
            port.uiDevCtrlAddr = 0xc012;
            port.SetRegisterAddress();

            hdd = new HDDInfoStruct();
            hdd.Clear();
            hdd.ModelName = "TEST ATA DISK";
            hdd.SerialNo = "ATA00001";
            hdd.FWRev = "TA01";
            hdd.MaxLBA = 32767;
            hdd.ProductType = (int)HDDProductType.PRODUCT_OTHER;
            hdd.ziData.uiNumPhyHd = 2;
        }

        // The Standard Sequence as Form1 runs it: the prepare step with step 0's conditions, then
        // each item with the conditions CalcPara gives, on the step thread. The emulated drive is
        // of no known product, so the vendor measurements end as not supported (2).
        [Fact]
        public void StandardSequenceRunsEveryStepToAResult()
        {
            var conds = (TestConditionStruct[])new TestCondition().SetDefaultCondition(8);
            var results = new System.Collections.Generic.List<int>();
            for (int i = 0; conds[i].ItemName != "END"; i++)
            {
                HDDTests step;
                switch (conds[i].ItemName)
                {
                    case "Standard Sequence": step = new ATAPrepareTestSequence(ref di, ref port, ref hdd); break;
                    case "Head AMP": step = new CHeadAmp(di, port, hdd); break;
                    case "SMART Read Status": step = new SMARTRTNSTS(di, port, hdd); break;
                    case "SMART Read ATTRI": step = new SMARTRDATTRI(di, port, ref hdd); break;
                    case "SMART Read Errlog": step = new SMARTRDERRLOG(di, port, hdd); break;
                    case "SMART Read Log Sect": step = new SMARTRDLOGSEC(di, port, hdd); break;
                    case "Servo Check": step = new ServoCheck(di, port, hdd); break;
                    case "Defect Map Check": step = new CheckDefectMapTest(di, port, ref hdd); break;
                    default: throw new Exception(conds[i].ItemName);
                }
                step.SetParameters(i == 0 ? conds[0] : step.CalcPara(conds[i]));
                System.Threading.Thread thrd = step.MakeThread();
                thrd.Start();
                Assert.True(thrd.Join(60000), conds[i].ItemName);
                results.Add(step.GetResultCode());
            }
            Assert.Equal(new[] { 1, 2, 1, 1, 2, 1, 2, 2 }, results);
        }

        // The FA lab request reads nothing from a drive outside its product family and fails; the
        // prepare step that ran it reports that failure.
        [Fact]
        public void PrepareStepReportsAFailedFALabRequest()
        {
            var step = new ATAPrepareTestSequence(ref di, ref port, ref hdd) { SecurityLevel = 5 };
            step.SetParameters(new TestConditionStruct { ItemName = "FALABRequest", ItemNameForDisplay = "FALABRequest" });
            step.RunThread();
            Assert.Equal(3, step.GetResultCode());
        }

        [Fact]
        public void IdentifyCheckStopsTheTestWhenTheDriveIsNotTheScannedOne()
        {
            hdd.SerialNo = "OTHER";
            var step = new IdentifyCheck(di, port, hdd);
            Assert.NotEqual(0, step.ExcuteCheckIdentify(false));
            Assert.Equal(3, step.GetResultCode());
            Assert.Equal(0x10, step.GetStepResultStruct().TestStopFlag);
            Assert.Contains("Serial No.  : OTHER -> ATA00001", step.GetErrorLog().ToString());
        }

        ATASeqReadVfy ReadVerify(int errorLimit)
        {
            var step = new ATASeqReadVfy(di, port, hdd);
            step.SetParameters(new TestConditionStruct { Start_LBA = 0, End_LBA = hdd.MaxLBA, SectorCount = 64, ErrorLimit = errorLimit });
            step.m_IsEnableLog = false;
            return step;
        }

        // Below its error limit the read verify logs each uncorrectable LBA and reads on; at the
        // limit it fails there.
        [Fact]
        public void SequentialReadVerifyLogsUncorrectableLBAsUpToTheErrorLimit()
        {
            var step = ReadVerify(5);
            step.RunThread();
            Assert.Equal(1, step.GetResultCode());
            ErrorInfoStruct[] err = step.GetErrorInfoStruct();
            Assert.Equal(100ul, err[0].ErrorLBA);
            Assert.Equal(300ul, err[1].ErrorLBA);
            Assert.Equal(0x40, err[0].ErrReg & 0x40);      // UNC

            step = ReadVerify(1);
            step.RunThread();
            Assert.Equal(3, step.GetResultCode());
            Assert.Equal(100ul, step.GetErrorInfoStruct()[0].ErrorLBA);
        }

        // With no percent and no end LBA the read verify covers the whole drive.
        [Fact]
        public void SequentialReadVerifyWithNoEndLBAReadsTheWholeDrive()
        {
            var step = new ATASeqReadVfy(di, port, hdd);
            step.SetParameters(new TestConditionStruct { SectorCount = 64, ErrorLimit = 5 });
            step.m_IsEnableLog = false;
            step.RunThread();
            Assert.Equal(300ul, step.GetErrorInfoStruct()[1].ErrorLBA);
        }

        static ServoCalcDat Servo(byte head, double rro, uint status)
        {
            var dat = new ServoCalcDat { m_bHead = head, m_uiCylinder = 2000, m_doRro = rro, m_doNRro = 1.5, m_doStb = 2.25, m_doDiskShift = 0.5, uitStatus = status, m_strUnit = "PES" };
            dat.m_FftMagnPeak[0, 0] = 120;
            dat.m_FftMagnPeak[0, 1] = 3.5;
            return dat;
        }

        [Fact]
        public void ServoLimitsFromTheModelCriteriaMarkOnlyTheValuesAboveThem()
        {
            var step = new ServoCheck(hdd);
            // the product table's servo criteria: RRO@NRRO@stability@disk shift
            step.SetParameters(new TestConditionStruct { TestOption4string = "4@0@0@0" });
            step.m_stServoCalc = new[] { Servo(0, 3.0, 0), Servo(1, 5.0, 0) };
            string log = step.ServoCalcLogOut();
            Assert.Contains("RRO        : 3.000\r\n", log);
            Assert.Contains("RRO        : 5.000  NG\r\n", log);
            Assert.DoesNotContain("N-RRO      : 1.500  NG", log);   // a limit of 0 is not judged
        }

        [Fact]
        public void ServoBinaryLogDecodesToTheSameResults()
        {
            hdd.SerialNo = "SERVOLOG";
            var step = new ServoCheck(di, port, hdd) { m_LimitRro = 7 };
            step.m_stServoCalc = new[] { Servo(0, 3.25, 0), Servo(1, 9999.99, 3) };
            step.m_stServoCalcFilter = new[] { Servo(0, 3.0, 0), Servo(1, 4.5, 0) };
            step.HealthRecordRawData = new byte[] { 1, 2, 3 };
            step.SaveBinaryLog();

            var decoded = (ServoCheck)DecodeLast(hdd, new ServoCheck(hdd));
            Assert.Equal(7, decoded.m_LimitRro);
            Assert.Equal(2, decoded.m_stServoCalc.Length);
            Assert.Equal(3.25, decoded.m_stServoCalc[0].m_doRro, 5);
            Assert.Equal(3u, decoded.m_stServoCalc[1].uitStatus);
            Assert.Equal(3.5, decoded.m_stServoCalc[0].m_FftMagnPeak[0, 1], 5);
            Assert.Equal(new byte[] { 1, 2, 3 }, decoded.HealthRecordRawData);
            // The head whose plain measurement failed is judged and logged with its filtered result.
            decoded.GetServoStructForTAB();
            Assert.Equal(4.5, decoded.m_stServoCalcTAB[1].m_doRro, 5);
        }

        [Fact]
        public void ResultCheckStopsTheSequenceAndIsInTheBinaryLog()
        {
            hdd.SerialNo = "RESULTLOG";
            new ResultCheck(hdd, 1).SaveBinaryLog();
            var decoded = (ResultCheck)DecodeLast(hdd, new ResultCheck());
            Assert.Equal(0x11, decoded.GetStepResultStruct().TestStopFlag);
            Assert.Equal(3, decoded.GetResultCode());
            Assert.Contains("The test was stopped.", decoded.GetResultCheckLog());
        }

        [Fact]
        public void DefectMapWithRHERepairIsNotApplicableToAnUnknownProduct()
        {
            var step = new CheckDefectMapWithRHERepair(di, port, hdd);
            step.SetParameters(new TestConditionStruct { TestOption1 = 0, TestOption4 = 0, TestOption5 = 1 });
            step.m_IsEnableLog = true;
            step.RunThread();
            Assert.Equal((int)ErrorCodeOfFail.NA, step.GetResultCode());
            Assert.EndsWith("F0", step.GetStepResultStruct().ErrCodeOption);
        }

        // The scratch search of a drive that gives no zone information (of no known product)
        // returns the failed read negated, which the read/write test takes as an abnormal end
        // and the scratch step as no scratch count.
        [Fact]
        public void ScratchSearchReturnsAFailedZoneReadAsNoScratchCount()
        {
            var result = new ArrayList();
            int type = 0;
            Assert.True(new CheckScratchTest(di, port, hdd).GetScratchList(new ArrayList { new CHSRecord() }, ref result, ref type) < 0);
        }

        [Fact]
        public void SaturnSMARTBlockDecodesWithinThreeSectors()
        {
            uint[] words = new uint[768];
            words[4] = 0x0100;              // SMART status 1 (bytes are read low byte first)
            words[5] = 0x0602;              // revision 0x0206
            var dec = new SaturnVSMART(hdd);
            dec.SMARTReadRawDataSet(words);
            var raw = (SaturnSMARTRawData)dec.GetDecodedData();
            Assert.Equal(1, raw.SmartStatus);
            Assert.Equal(0x0206, raw.SMARTRevs);
            Assert.Equal(10, raw.PFAD_TempDistribution.Length);
        }

        // Each spin group of the SMART block ends in its own partition count, and the reports
        // print each with its group and the three parts of each counter in turn.
        [Fact]
        public void SaturnKeepsBothSpinPartitionCounts()
        {
            var dec = new SaturnVSMART(hdd);
            dec.SMARTReadRawDataSet(Words(768, 165, 0x12, 178, 0x34));
            var raw = (SaturnSMARTRawData)dec.GetDecodedData();
            Assert.Equal(0x12, raw.SpinUpCntinPart0);
            Assert.Equal(0x34, raw.SpinUpCntinPart1);
        }

        [Fact]
        public void PathFinder2ReportShowsEachSpinPartitionCount()
        {
            hdd.FWRev = "TA01A0";
            var dec = new PathFinder2VSMART(di, hdd);
            dec.SMARTReadRawDataSet(Words(256, 129, 0x12, 142, 0x34));
            string text = dec.VendorSMARTOut();
            Assert.Contains("Total spinup time             : 0(12h)", text);
            Assert.Contains("Total spin retries            : 0(34h)", text);
        }

        [Fact]
        public void Vancouver3ReportShowsEachSpinupTimePart()
        {
            var dec = new Vancouver3VSMART();
            dec.SMARTReadRawDataSet(Words(256, 51, 1, 53, 2, 55, 3));
            Assert.Contains("Total Spinup Time             : 3(0h)2(5)1(5)", dec.VendorSMARTOut());
        }

        // The MicroDrive sector's ten temperature bins are 16-bit, and four head flip counts follow.
        [Fact]
        public void MicroDriveReadsAllTemperatureBinsAndHeadFlips()
        {
            var dec = new MicroDriveDecode(hdd);
            dec.SMARTReadRawDataSet(Words(256, 347, 7, 349, 8, 351, 9, 359, 4));
            var raw = (Monica_t)dec.GetDecodedData();
            Assert.Equal(new[] { 7, 8, 9 }, new[] { raw.TempDisTribution[7], raw.TempDisTribution[8], raw.TempDisTribution[9] });
            Assert.Equal(4, raw.HeadFlipCnt[3]);
        }

        // A CSV row of 21 columns has room for the temperature distribution (column 20) but not
        // for the columns after it.
        [Fact]
        public void MoragaCSVFillsARowOfTwentyOneColumns()
        {
            hdd.ModelType = 40;
            var dec = new MoragaVSMART(hdd);
            dec.SMARTReadRawDataSet(new uint[256]);
            var csv = new ArrayList(new object[21]);
            dec.GetCSVData(ref csv);
            Assert.Same(((MoragaSMARTRawData)dec.GetDecodedData()).TempDisTribution, csv[20]);
        }

        // 7200 rpm and 200 servo sectors sample at 24 kHz; with 4096 FFT samples a bin is
        // 5.86 Hz. A tone in bin 1500 (8789 Hz, not a multiple of the 120 Hz rotation) is the
        // raw spectrum's top peak, in the base and the variant calculation alike.
        [Fact]
        public void ServoRawSpectrumPeakIsFoundAcrossA4096SampleFFT()
        {
            double[] raw = new double[4096], sorted = new double[4000];
            for (int i = 0; i < raw.Length; i++) raw[i] = 100 * Math.Sin(2 * Math.PI * 1500 * i / 4096.0);
            foreach (ServoCalculation calc in new ServoCalculation[] { new ServoCalculation(200, 20, 7200, 4000, 4096), new QualenixServoCalculation(200, 20, 7200, 4000, 4096) })
            {
                calc.MeasurementServo(ref raw, ref sorted);
                Assert.Equal(1500 * 24000 / 4096.0, calc.GetFFTTopValues()[5, 0], 6);
            }
        }

        // Check Head BER fails the drive that Head AMP flagged on its port; its record carries the
        // step's own code, by which the BLB viewer picks its decoder, and decodes to the failure.
        [Fact]
        public void HeadBERFailureIsLoggedUnderTheStepsOwnCode()
        {
            hdd.SerialNo = "BERLOG";
            Form1.bHeadBERCheck[0] = 1;
            var step = new CheckHeadBER(di, port, hdd);
            step.SetParameters(new TestConditionStruct());
            Form1.bHeadBERCheck[0] = 0;
            step.RunThread();
            Assert.Equal(3, step.GetResultCode());

            var decoded = (CheckHeadBER)DecodeLast(hdd, new CheckHeadBER());
            Assert.Equal((uint)OriginaterCode.CheckHeadBER, decoded.m_uiOrigCode);
            Assert.Equal("47E0", decoded.GetStepResultStruct().ErrCodeOption);
            Assert.Contains("BER Count Failure", decoded.GetHeadBERErrorLog().ToString());
        }

        // The DMA steps read back through READ DMA EXT: Buffer Fill Verify finds the sector that
        // does not hold the fill byte and rewrites it; Read/Write DMA compares what it wrote.
        [Fact]
        public void DMAStepsReadBackWhatTheDriveHolds()
        {
            var write = new WriteSectors(di, hdd, ref log);
            write.SetDataBuffer(0x1234, 1);
            Assert.Equal(0, write.IssueCommand(port, 20000UL, 1));
            var fill = new CheckBufferFillVerifyWithWrite(di, port, hdd);
            fill.SetParameters(new TestConditionStruct { Spec1 = 256, Spec2 = 1, TestOption2 = 0, TestOption3 = 10, TestLBAPercent = 50 });
            fill.RunThread();
            Assert.Equal(1, fill.GetResultCode());
            var read = new ReadSectors(di, hdd, ref log);
            Assert.Equal(0, read.IssueCommand(port, 20000UL, 1));
            Assert.Equal(0u, read.uiBuffer[0]);

            var dma = new ReadWriteDMATest(di, port, hdd);
            dma.SetParameters(new TestConditionStruct { Spec1 = 128, TestOption1 = 2, TestOption4 = 1, TestLBAPercent = 10 });
            dma.RunThread();
            Assert.Equal(1, dma.GetResultCode());
        }

        // The DMA steps test the band they are given: the Start/End LBA range, leaving a sector
        // outside it as it is, or the middle TestLBAPercent of the drive.
        [Fact]
        public void DMAStepsTestTheGivenRangeOrTheMiddleBand()
        {
            var write = new WriteSectors(di, hdd, ref log);
            write.SetDataBuffer(0x1234, 1);
            Assert.Equal(0, write.IssueCommand(port, 20000UL, 1));
            var read = new ReadSectors(di, hdd, ref log);
            var fill = new CheckBufferFillVerifyWithWrite(di, port, hdd);
            fill.SetParameters(new TestConditionStruct { Spec1 = 256, Spec2 = 1, TestOption3 = 10, Start_LBA = 1000, End_LBA = 10000 });
            fill.RunThread();
            Assert.Equal(1, fill.GetResultCode());
            Assert.Equal(0, read.IssueCommand(port, 20000UL, 1));
            Assert.Equal(0x1234u, read.uiBuffer[0]);

            fill = new CheckBufferFillVerifyWithWrite(di, port, hdd);
            fill.SetParameters(new TestConditionStruct { Spec1 = 256, Spec2 = 1, TestOption3 = 10, TestLBAPercent = 50, TestLBAPercentIn0Mid1Out2 = 1 });
            fill.RunThread();
            Assert.Equal(1, fill.GetResultCode());
            Assert.Equal(0, read.IssueCommand(port, 20000UL, 1));
            Assert.Equal(0u, read.uiBuffer[0]);

            Assert.Equal(0, write.IssueCommand(port, 16000UL, 1));
            var dma = new ReadWriteDMATest(di, port, hdd);
            dma.SetParameters(new TestConditionStruct { Spec1 = 128, TestOption1 = 2, TestOption4 = 1, TestLBAPercent = 10, TestLBAPercentIn0Mid1Out2 = 1 });
            dma.RunThread();
            Assert.Equal(1, dma.GetResultCode());
            Assert.Equal(0, read.IssueCommand(port, 16000UL, 1));
            Assert.NotEqual(0x1234u, read.uiBuffer[0]);
        }

        // SMART Log Clear and SMART Attribute Log Clear end as passed (1) when the clear succeeds.
        [Fact]
        public void SMARTLogClearStepsPassWhenTheClearSucceeds()
        {
            var clear = new SMARTLogClear(di, port, hdd);
            clear.SetParameters(new TestConditionStruct { TestOption8string = "A0" });
            clear.RunThread();
            Assert.Equal(1, clear.GetResultCode());
            var attr = new SMARTAttriLogClear(di, port, hdd);
            attr.RunThread();
            Assert.Equal(1, attr.GetResultCode());
        }

        // Sustained transfer rate on a SATA drive of product type 2: the vendor feature holds the
        // link at 1.5 Gbps, then the outer and inner zones are timed against the criteria.
        [Fact]
        public void SustainedTransferRateSetsTheLinkThenTimesBothZones()
        {
            hdd.IFType = "SATA";
            hdd.ProductType = 2;
            hdd.SerialNo = "STRLOG";
            var step = new CheckSustainedTransferRate(di, port, hdd);
            step.SetParameters(new TestConditionStruct { TestOption1 = 2, TestOption2 = 16, TestOption3 = 2, TestOption4 = 1 });
            step.ExcuteCheckSustainedTransferRate();
            Assert.Equal(1, step.GetResultCode());
            Assert.True(step.m_doID_WR_Throughput[1] > 0);
        }

        // The read-time simulation on a drive of about 100 GB, whose capacity text is in GB, takes
        // its slow limit from that text and times the areas of its range.
        [Fact]
        public void IndySimulationOfAHundredGBDriveTimesItsAreas()
        {
            hdd.MaxLBA = 199999999;
            hdd.Capacity = new CapacityCalc().LBAtoCapacity(hdd.MaxLBA + 1);      // "102GB"
            var step = RunIndy("indy", "Sectors=200000000\nImage=i.img\n", new TestConditionStruct { TestOption6 = 20000 });
            Assert.Equal(1, step.GetResultCode());
        }

        // The simulation stopped by its error limit (3) in the last area, read again at the end:
        // two uncorrectable LBAs there fail it twice. The summary counts the five areas read.
        [Fact]
        public void IndySimulationStoppedInItsLastAreaCountsTheAreasItRead()
        {
            hdd.Capacity = "1GB";
            var step = RunIndy("indyend", "Sectors=32768\nUncorrectable=30000,31000\nImage=e.img\n", new TestConditionStruct { TestOption4 = 3 });
            Assert.Equal(3, step.GetResultCode());
            Assert.Matches(@"Total +5\r\n", step.GetErrorLog().ToString());
        }

        // With 2000 or 500 sectors a command, both logs of the simulation show the same times,
        // scaled by the size over 1000 and not to nothing.
        [Fact]
        public void IndySimulationShowsTheSameTimesInBothLogs()
        {
            hdd.Capacity = "1GB";
            foreach (int size in new[] { 2000, 500 })
            {
                var step = RunIndy("indytime", "Sectors=32768\nImage=t.img\n", new TestConditionStruct { TestOption1 = size });
                string log = step.GetErrorLog().ToString();
                Assert.Equal(log, step.GetStdErrorLog().ToString());
                Assert.DoesNotContain(" 0.0 (msec)", log);
            }
        }

        /// <summary>Runs the read-time simulation with the conditions given, on the drive of a rack
        /// of its own (its Sectors, Uncorrectable and Image lines).</summary>
        AppleINDYSimulation RunIndy(string rack, string drive, TestConditionStruct cond)
        {
            TestRack.Use(rack, TestRack.IdeCard + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=TEST ATA DISK\nSerial=ATA00001\nFirmware=TA01\n" + drive);
            hdd.SerialNo = "ATA00001      IN01";                                // its speed file takes characters 10-13
            var step = new AppleINDYSimulation(di, port, hdd, 0);
            step.SetParameters(cond);
            step.RunThread();
            return step;
        }

        // Change MAX LBA on a drive of the 28-bit commands (product type 1): READ NATIVE MAX, then
        // SET MAX to the sequence's LBA; the drive then reports that size.
        [Fact]
        public void ChangeMaxLBASetsTheSizeWithThe28BitCommands()
        {
            hdd.ProductType = 1;
            hdd.SerialNo = "MAXLOG";
            var step = new ChangeMAXLBA(di, port, hdd);
            step.SetParameters(new TestConditionStruct { TestOption1 = 0xFF, TestOption2 = 1500 });
            step.RunThread();
            var id = new ATAIdentify(di, ref log);
            id.IssueCommand(port);
            var back = new ChangeMAXLBA(di, port, hdd);
            back.SetParameters(new TestConditionStruct { TestOption1 = 0 });
            back.RunThread();
            Assert.Equal(1, step.GetResultCode());
            Assert.Equal(32767ul, step.ulMaxAddress);
            Assert.Equal("1500", id.strMaxLBA);
            Assert.Equal(1, back.GetResultCode());
        }

        // The 1024-based capacity: 512 MiB and 1 TiB of sectors come out as 512 MB and 1 TB.
        [Fact]
        public void CapacityIn1024UnitsDividesByPowersOf1024()
        {
            var cap = new CapacityCalc();
            Assert.Equal("512 MB", cap.LBAtoCapacity(1048576ul, 0));
            Assert.Equal("1 TB", cap.LBAtoCapacity(2147483648ul, 0));
        }

        // WRITE LOG EXT sends its sectors to the drive (data out) and leaves it ready for the next
        // command, as the utility's Clear SMART Error Log Sector needs.
        [Fact]
        public void WriteLogExtSendsItsSectors()
        {
            var cmd = new WriteLogEXT(di, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, cmd.IssueCommand(port, 1u, 0u, (byte)0x80));
            var read = new ReadLogEXT(di, hdd, ref log);
            Assert.Equal((int)ATAStatus.STATUS_IDLE, read.IssueCommand(port, 1u, 0u, (byte)0x80));
            Assert.Equal(256, read.uiBuffer.Length);
        }

        // A drive judged without a Level10 message (no code and no power-on hours) still gets its
        // row in the Google log, whose result column takes up to three characters of it.
        [Fact]
        public void GoogleLogRowIsWrittenForAnEmptyResultMessage()
        {
            Form1.FileFolderNames.DBLogFolder = Dir;
            var result = new ResultStruct();
            result.Init();
            var csv = new LogCSVFile();
            csv.AddStepResult(hdd);
            csv.AddStepResult(result);
            csv.SaveGoogleCSVLog(1);
            Assert.StartsWith("ATA00001,", File.ReadAllText(Directory.GetFiles(Dir, "*ForGoogle.tab")[0]));
        }

        // The drive record that HiUtil saves (0xF100): the BLB viewer's decoder reads it through
        // LogCSVFile, and the head of the text log shows its drive and result.
        [Fact]
        public void HiUtilDriveRecordDecodesIntoTheTextLogHead()
        {
            BinaryDecode decode = DecodeHiUtilRecord("PN1", "HIU00001", "1.85E-01");
            ResultStruct result = decode.GetResultInfo();
            Assert.Equal(new DateTime(2024, 1, 15, 13, 5, 9), result.TestStartTime);
            Assert.Equal("1.85", decode.GetUserInfo().VelviBex_Ver);
            decode.SecurityLevel = 10;
            string text = decode.GetHeaderLog(decode.GetHddinfo(), result, decode.GetUserInfo(), decode.GetBarCodeInfo()).ToString();
            Assert.Contains("Serial Number   :  HIU00001", text);
            Assert.Contains("VelviBex Level 1.0 ErrCode    : 01F00000 h", text);
        }

        // A drive record whose VelviBex version has no "-build" part (HiUtil leaves it empty
        // without VelviBex.ini) decodes as well, with a blank build.
        [Fact]
        public void HiUtilDriveRecordWithoutABuildNumberDecodes()
        {
            BinaryDecode decode = DecodeHiUtilRecord("PN2", "HIU00002", "");
            Assert.Equal("HIU00002", decode.GetHddinfo().SerialNo);
            Assert.Equal(" ", decode.GetUserInfo().VelviBex_Build);
        }

        /// <summary>Saves a failed drive's record as HiUtil does (VelviBex version velviBexVer)
        /// under the DB folder's pn folder, and decodes it as the BLB viewer does.</summary>
        BinaryDecode DecodeHiUtilRecord(string pn, string serial, string velviBexVer)
        {
            string dbFolder = HiUtilityMainForm1.sdbfolder;
            HiUtilityMainForm1.sdbfolder = Dir;
            Directory.CreateDirectory(Path.Combine(Dir, pn));
            try
            {
                new Blbtool().save_serial_blb(new DrvData
                {
                    sPrev = "1.85", sModel = "TEST ATA DISK", sLsn = serial, sPN = pn, sLogsn = serial,
                    sL1ErrCode = "1F", sL1ErrDcrp = "FAIL", sDatetime = "01/15/2024 13:05:09", sVelviBexVer = velviBexVer,
                });
            }
            finally
            {
                HiUtilityMainForm1.sdbfolder = dbFolder;
            }
            string blb = Path.GetTempFileName();
            Assert.Equal(0, new NorteVex.GUI.PCICard.GZLibClass().UnZipFile(Path.Combine(Dir, pn, serial + ".blb"), ref blb, true));

            var decode = new BinaryDecode();
            using (FileStream fs = new FileStream(blb, FileMode.Open))
            {
                uint size = 0, orig = 0, rev = 0, head = 0;
                new BinaryLogFile().ReadLogHeader(ref size, ref orig, ref rev, ref head, fs);
                Assert.Equal((uint)OriginaterCode.HiUtildata, orig);
                decode.DecodeBinFile(fs, size - 16, rev, head, orig);
            }
            File.Delete(blb);
            return decode;
        }

        /// <summary>n words as a drive returns them, holding each 16-bit value at its byte offset
        /// (offset, value, ...) low byte first, the order the SMART decoders read.</summary>
        static uint[] Words(int n, params int[] at)
        {
            byte[] b = new byte[n * 2];
            for (int i = 0; i < at.Length; i += 2)
            {
                b[at[i]] = (byte)at[i + 1];
                b[at[i] + 1] = (byte)(at[i + 1] >> 8);
            }
            uint[] w = new uint[n];
            for (int i = 0; i < n; i++) w[i] = (uint)(b[i * 2] << 8 | b[i * 2 + 1]);
            return w;
        }

        /// <summary>Decodes the last record of the drive's port 1 binary log into step.</summary>
        static HDDTests DecodeLast(HDDInfoStruct info, HDDTests step)
        {
            BinaryLogFile blog = new BinaryLogFile();
            string path = blog.GetLogFolderName(info) + "\\port1.blb";
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                uint size = 0, orig = 0, rev = 0, head = 0;
                long last = 0;
                while (fs.Position < fs.Length)
                {
                    last = fs.Position;
                    blog.ReadLogHeader(ref size, ref orig, ref rev, ref head, fs);
                    fs.Position = last + size;
                }
                fs.Position = last;
                blog.ReadLogHeader(ref size, ref orig, ref rev, ref head, fs);
                step.m_uiOrigCode = orig;
                Assert.Equal(0u, step.DecodeBinFile(fs, size - 16, rev, head, orig));
                Assert.Equal(last + size, fs.Position);
            }
            return step;
        }
    }
}
