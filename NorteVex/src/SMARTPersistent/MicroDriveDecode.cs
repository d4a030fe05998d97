/*
 * Decodes one SMART persistent record, handed over as 256 words, into the inherited MNCRaw object
 * and renders it in three ways: a long vendor report, a short summary and fixed CSV slots.
 * SMARTReadRawDataSet has to run first. It splits the words into a byte buffer, reads every field
 * in record order through one shared cursor, and then refreshes PowerOnHours. GetDecodedData,
 * GetCSVData, VendorSMARTOut and VendorSMARTStdLogOut only read what that call last stored in
 * MNCRaw. The class constants give the element counts of the repeated fields and the labels
 * printed beside partial counters.
 */
namespace NorteVex.SMARTPersistent
{
    using NorteVex.Common;
    using System;
    using System.Collections;

    /// <summary>
    /// Decoder for one record layout; its state is the record in MNCRaw and the HDDInfoStruct
    /// handed to the constructor.
    /// </summary>
    public class MicroDriveDecode : PersistentDecode
    {
        /// <summary>
        /// Element counts for the repeated fields. They are passed to Reset and, except
        /// CounterTempDis, also bound the read loops and the report loop, so a change here shifts
        /// every later field in the decoded layout.
        /// </summary>
        private byte CounterDefault = 3;
        private byte CounterHeadFlip = 4;
        private byte CounterSeekErrLog = 5;
        private byte CounterSmallunlock = 2;
        private byte CounterTempDis = 10;
        private byte CounterThreshold = 30;
        /// <summary>
        /// Text labels printed in parentheses after the two older parts of a three-part counter in
        /// VendorSMARTOut. They are only concatenated as strings and are never parsed or used in
        /// arithmetic.
        /// </summary>
        private string CRCErrPartSize = "0FA0";
        private string ErrPartSize = "2540BEh";
        private string LoadPartSize = "50";
        private string SeekPartSize = "500000";
        private string SpinPartSize = "5";

        /// <summary>
        /// Only stores the drive info; MNCRaw stays unset until SMARTReadRawDataSet runs.
        /// </summary>
        public MicroDriveDecode(HDDInfoStruct Hddinfo)
        {
            this.m_Hddinfo = Hddinfo;
        }

        /// <summary>
        /// Returns the record object that the last SMARTReadRawDataSet call built, after storing it
        /// in DecodedData as well.
        /// </summary>
        public override object GetDecodedData()
        {
            this.DecodedData = this.MNCRaw;
            return this.DecodedData;
        }

        /// <summary>
        /// Writes twenty fixed positions, 0 to 19. ArrayList's indexer only replaces existing
        /// entries, so the caller must pass a list that already holds at least twenty items, or an
        /// ArgumentOutOfRangeException is thrown.
        /// </summary>
        public override void GetCSVData(ref ArrayList CSVData)
        {
            CSVData[0] = this.MNCRaw.PowerOnHour;
            CSVData[1] = this.MNCRaw.LoadedHour;
            CSVData[2] = this.MNCRaw.SpnHour;
            CSVData[3] = this.MNCRaw.PowerCycle;
            CSVData[4] = this.MNCRaw.CSS;
            CSVData[5] = this.MNCRaw.LoadCnt;
            // Widens each of the first two load-retry parts to ulong before adding them; for
            // example, parts 3 and 4 give 7. Part 2 is left out.
            CSVData[6] = (ulong)this.MNCRaw.TotalLoadRetry[0] + (ulong)this.MNCRaw.TotalLoadRetry[1];
            CSVData[7] = this.MNCRaw.PowerOffRetracts;
            CSVData[8] = this.MNCRaw.EmunLoadCnt;
            CSVData[9] = this.MNCRaw.TorqAmpCnt;
            CSVData[10] = this.MNCRaw.PushOuterCnt;
            CSVData[11] = this.MNCRaw.TotalCRCErrors;
            // Adds the first two G-sense parts first and widens the sum afterwards, unlike slot 6;
            // part 2 is left out here as well.
            CSVData[12] = (ulong)(this.MNCRaw.GsenseErrors[0] + this.MNCRaw.GsenseErrors[1]);
            CSVData[13] = this.MNCRaw.HighestTemp;
            CSVData[14] = this.MNCRaw.LowestTemp;
            // This column is always written as zero.
            CSVData[15] = (ulong)0;
            CSVData[16] = this.MNCRaw.ReadSectCnt;
            CSVData[17] = this.MNCRaw.WriteSectCnt;
            CSVData[18] = this.MNCRaw.ReadCmdCnt;
            CSVData[19] = this.MNCRaw.WriteCmdCnt;
        }

        /// <summary>
        /// Copies whole hours and the sub-hour remainder from the decoded record. It depends on
        /// MNCRaw having been filled, which is why SMARTReadRawDataSet calls it last.
        /// </summary>
        public override void SetPowerOnHours()
        {
            this.PowerOnHours[0] = this.MNCRaw.PowerOnHour;
            this.PowerOnHours[1] = (ulong)this.MNCRaw.RemainSec;
        }

        /// <summary>
        /// Rebuilds MNCRaw from a fresh object on every call, so no value from an earlier record
        /// survives. uiDat must hold at least 256 entries, or the copy loop throws. The reads below
        /// follow the record layout one after another, so their order must not change.
        /// </summary>
        public override void SMARTReadRawDataSet(uint[] uiDat)
        {
            this.MNCRaw = new Monica_t();
            // Hands Reset the same counts that the loops below use for the repeated fields.
            this.MNCRaw.Reset(this.CounterThreshold, this.CounterDefault, this.CounterSeekErrLog, this.CounterHeadFlip, this.CounterTempDis, this.CounterSmallunlock);
            // 0x200 bytes hold exactly the 0x100 input words at two bytes each.
            byte[] buffer = new byte[0x200];
            for (int i = 0; i < 0x100; i++)
            {
                // Each word is stored high byte first. For example, 0x1234 becomes 0x12 at byte 2i
                // and 0x34 at byte 2i+1. The byte casts drop any bits above 16.
                buffer[i * 2] = (byte)(uiDat[i] >> 8);
                buffer[(i * 2) + 1] = (byte)(uiDat[i] & 0xff);
            }
            // Every reader below receives this cursor by reference, so each field's position
            // follows from all the reads before it. Adding, removing or reordering one read moves
            // every field after it.
            int start = 0;
            this.MNCRaw.signature = this.strRawDataSet(ref start, buffer, 8);
            this.MNCRaw.status = this.usRawDataSet(ref start, buffer);
            // Reads one threshold byte per entry, CounterThreshold (30) in all.
            for (int j = 0; j < this.CounterThreshold; j++)
            {
                this.MNCRaw.ThresholdVal[j] = this.bRawDataSet(ref start, buffer);
            }
            this.MNCRaw.PowerCycle = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.CSS = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstReassign = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.WorstThroughput = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.WorstSeekTime = this.bRawDataSet(ref start, buffer);
            // The first of several three-part counters, each read as CounterDefault (3) entries.
            // VendorSMARTOut prints index 2 with a total next to it and indexes 1 and 0 with a
            // partition label.
            for (int k = 0; k < this.CounterDefault; k++)
            {
                this.MNCRaw.RawSpinTotalTime[k] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.SpinTimeCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.LastRawSpinTime = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.WorstSpinTime = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.SpinTimeRef = this.usRawDataSet(ref start, buffer);
            for (int m = 0; m < this.CounterDefault; m++)
            {
                this.MNCRaw.RawSpintTotalRetry[m] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.SpinRetryCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.LastRawSpinRetry = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.WorstSpinRetry = this.bRawDataSet(ref start, buffer);
            for (int n = 0; n < this.CounterDefault; n++)
            {
                this.MNCRaw.ReadErrors[n] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.ReadBlocks = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstRdErr = this.bRawDataSet(ref start, buffer);
            for (int seekIndex = 0; seekIndex < this.CounterDefault; seekIndex++)
            {
                this.MNCRaw.SeekErrors[seekIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.SeekCnt = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstSeekError = this.bRawDataSet(ref start, buffer);
            // Hours and the leftover part are read as separate fields; VendorSMARTOut treats
            // RemainSec as tenths of a second.
            this.MNCRaw.PowerOnHour = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.RemainSec = this.usRawDataSet(ref start, buffer);
            for (int gsenseIndex = 0; gsenseIndex < this.CounterDefault; gsenseIndex++)
            {
                this.MNCRaw.GsenseErrors[gsenseIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.WriteBlocks = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstGsErr = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.WorstDiskShift = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.LoadedHour = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.RemainldSec = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.LoadCnt = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.PowerOffRetracts = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TorqAmpCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.EmunLoadCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.PushOuterCnt = this.usRawDataSet(ref start, buffer);
            for (int loadRetryIndex = 0; loadRetryIndex < this.CounterDefault; loadRetryIndex++)
            {
                this.MNCRaw.TotalLoadRetry[loadRetryIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.LoadRetryCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.LastLoadRetry = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.WorstLoadRetry = this.bRawDataSet(ref start, buffer);
            for (int loadInIndex = 0; loadInIndex < this.CounterDefault; loadInIndex++)
            {
                this.MNCRaw.TotalLoadInTime[loadInIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.LastLoadInTime = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.WorstLoadInTime = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.SpinRetryCTall = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.TotalCRCErrors = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstCRCErrors = this.bRawDataSet(ref start, buffer);
            for (int crcIndex = 0; crcIndex < this.CounterDefault; crcIndex++)
            {
                this.MNCRaw.CRCErrors[crcIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.UdmaBlocks = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.WorstPendSct = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.ScanUncCnt = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstScanUnc = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.WorstReaEvt = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.WorstHeadAmp = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.WorsTemp = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.HighestTemp = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.LowestTemp = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.SpnHour = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.RemainSpSec = this.usRawDataSet(ref start, buffer);
            // Only CounterSmallunlock (2) entries are read, and VendorSMARTOut prints exactly
            // indexes 0 and 1.
            for (int unlockIndex = 0; unlockIndex < this.CounterSmallunlock; unlockIndex++)
            {
                this.MNCRaw.SmallUnlockCnt[unlockIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.SeekErrLogPtr = this.usRawDataSet(ref start, buffer);
            // Each log entry takes four consecutive reads in this fixed order: lba, retry, sec,
            // hour. The loop reads all CounterSeekErrLog (5) entries even if some are unused.
            for (int logIndex = 0; logIndex < this.CounterSeekErrLog; logIndex++)
            {
                this.MNCRaw.stSeekErrLog[logIndex].lba = this.uiRawDataSet(ref start, buffer);
                this.MNCRaw.stSeekErrLog[logIndex].retry = this.usRawDataSet(ref start, buffer);
                this.MNCRaw.stSeekErrLog[logIndex].sec = this.usRawDataSet(ref start, buffer);
                this.MNCRaw.stSeekErrLog[logIndex].hour = this.uiRawDataSet(ref start, buffer);
            }
            this.MNCRaw.AutoSaveInterval = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.ReCalibrateInterval = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.OdcMainTimer = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.ScanTimer = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.OdcStatus = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.OdcRunTime = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.OdcShortSeek = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.OdcMediumSeek = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.OdcFullSeek = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.OdcTimeForScan = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.stTimeForShort = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.stTimeForExt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.SmartRevNum = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.HeadAmpMesureTimes = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.EccCorrectedErrCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.LastUnLoadTime = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.STRDMScan = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.STVttScan = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.STVSTScan = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.STCurPushCnt = this.uiRawDataSet(ref start, buffer);
            // The four lifetime sector and command totals are read with sixbyteRawDataSet rather
            // than the 16- or 32-bit readers used elsewhere.
            this.MNCRaw.ReadSectCnt = this.sixbyteRawDataSet(ref start, buffer);
            this.MNCRaw.WriteSectCnt = this.sixbyteRawDataSet(ref start, buffer);
            this.MNCRaw.ReadCmdCnt = this.sixbyteRawDataSet(ref start, buffer);
            this.MNCRaw.WriteCmdCnt = this.sixbyteRawDataSet(ref start, buffer);
            this.MNCRaw.OdcCapability = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.rsvd1 = this.bRawDataSet(ref start, buffer);
            this.MNCRaw.TempLastTimePOH = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempLastTimePOS = this.usRawDataSet(ref start, buffer);
            // Ten distribution bins are read with explicit indexes instead of a loop bounded by
            // CounterTempDis. The report header later labels them from coldest to hottest.
            this.MNCRaw.TempDisTribution[0] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[1] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[2] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[3] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[4] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[5] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[6] = this.usRawDataSet(ref start, buffer);
            // The last distribution entries are 16-bit like their neighbours. The layout depends on
            // that width.
            this.MNCRaw.TempDisTribution[7] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[8] = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.TempDisTribution[9] = this.usRawDataSet(ref start, buffer);
            // Four head-flip counts; VendorSMARTOut prints exactly indexes 0 to 3.
            for (int flipIndex = 0; flipIndex < this.CounterHeadFlip; flipIndex++)
            {
                this.MNCRaw.HeadFlipCnt[flipIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.GampAvgRecInterval = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.GampNumberOfUnit = this.usRawDataSet(ref start, buffer);
            for (int gampTimeIndex = 0; gampTimeIndex < this.CounterDefault; gampTimeIndex++)
            {
                this.MNCRaw.TotalGampOfTime[gampTimeIndex] = this.usRawDataSet(ref start, buffer);
            }
            this.MNCRaw.CounterOfRecGamp = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.MaxRecGampInLife = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.GampCriteriaExcCnt = this.usRawDataSet(ref start, buffer);
            // The per-part exceed counts are read with the byte reader, unlike the 16-bit total
            // beside them.
            for (int gampExcIndex = 0; gampExcIndex < this.CounterDefault; gampExcIndex++)
            {
                this.MNCRaw.GampCreteriaExcCntDuring[gampExcIndex] = this.bRawDataSet(ref start, buffer);
            }
            this.MNCRaw.HardErrCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.SoftErrCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.CurrExcCnt = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.MainTimer = this.uiRawDataSet(ref start, buffer);
            this.MNCRaw.WorstRunCur = this.usRawDataSet(ref start, buffer);
            this.MNCRaw.RROcancelERP = this.usRawDataSet(ref start, buffer);
            // Must stay after the reads of PowerOnHour and RemainSec, since it copies both.
            this.SetPowerOnHours();
        }

        /// <summary>
        /// Builds the full text report from MNCRaw by plain concatenation, with CRLF line ends and
        /// a fixed label column. It reads every field it prints and changes no state, so it can be
        /// called repeatedly after one decode.
        /// </summary>
        public override string VendorSMARTOut()
        {
            string report = "";
            report = report + "  +------------------------------------------------------------------------------+\r\n";
            report = report + "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            report = report + "  +------------------------------------------------------------------------------+\r\n";
            // Only bit 1 (mask 2) of status is tested here; the other bits are not shown.
            if ((this.MNCRaw.status & 2) == 0)
            {
                report = report + "      Attribute Autosave            : disabled\r\n";
            }
            else
            {
                report = report + "      Attribute Autosave            : enabled\r\n";
            }
            report = report + "      Power cycle count             : " + this.MNCRaw.PowerCycle.ToString("") + "\r\n";
            report = report + "      Start/stop count              : " + this.MNCRaw.CSS.ToString("") + "\r\n";
            // Three-part layout: index 2 and its running count in parentheses come first, then
            // index 1 and index 0, each followed by the fixed SpinPartSize label.
            report = string.Concat(new object[] { report, "      Total spinup time             : ", this.MNCRaw.RawSpinTotalTime[2].ToString(""), "(", this.MNCRaw.SpinTimeCnt.ToString(""), ") ", this.MNCRaw.RawSpinTotalTime[1].ToString(""), "(", this.SpinPartSize, ") ", this.MNCRaw.RawSpinTotalTime[0].ToString(""), "(", this.SpinPartSize, ") \r\n" });
            report = string.Concat(new object[] { report, "      Last spinup time              : ", this.MNCRaw.LastRawSpinTime, " ms\r\n" });
            report = report + "      Spin refernce                 : " + this.MNCRaw.SpinTimeRef.ToString("") + "\r\n";
            report = string.Concat(new object[] { report, "      Total spin retries            : ", this.MNCRaw.RawSpintTotalRetry[2].ToString(""), "(", this.MNCRaw.SpinRetryCnt.ToString(""), ") ", this.MNCRaw.RawSpintTotalRetry[1].ToString(""), "(", this.SpinPartSize, ") ", this.MNCRaw.RawSpintTotalRetry[0].ToString(""), "(", this.SpinPartSize, ")    Life[", this.MNCRaw.SpinRetryCTall.ToString(""), "]\r\n" });
            report = report + "      Last spin retry count         : " + this.MNCRaw.LastRawSpinRetry.ToString("") + "\r\n";
            // The read-error line pairs index 2 with ReadBlocks, and the G-sense line below pairs
            // it with WriteBlocks. Both print ErrPartSize for the older parts.
            report = string.Concat(new object[] { report, "      Read error count              : ", this.MNCRaw.ReadErrors[2].ToString(""), "(", this.MNCRaw.ReadBlocks.ToString(""), ") ", this.MNCRaw.ReadErrors[1].ToString(""), "(", this.ErrPartSize, ") ", this.MNCRaw.ReadErrors[0].ToString(""), "(", this.ErrPartSize, ") \r\n" });
            report = string.Concat(new object[] { report, "      G-sense error count           : ", this.MNCRaw.GsenseErrors[2].ToString(""), "(", this.MNCRaw.WriteBlocks.ToString(""), ") ", this.MNCRaw.GsenseErrors[1].ToString(""), "(", this.ErrPartSize, ") ", this.MNCRaw.GsenseErrors[0].ToString(""), "(", this.ErrPartSize, ") \r\n" });
            report = string.Concat(new object[] { report, "      Seek error count              : ", this.MNCRaw.SeekErrors[2].ToString(""), "(", this.MNCRaw.SeekCnt.ToString(""), ") ", this.MNCRaw.SeekErrors[1].ToString(""), "(", this.SeekPartSize, ") ", this.MNCRaw.SeekErrors[0].ToString(""), "(", this.SeekPartSize, ") \r\n" });
            // Splits hours into days and hours, and the tenths-of-second remainder into minutes,
            // seconds and tenths. Example: PowerOnHour 50 and RemainSec 1234 give 2 days and 2
            // hours, 1234/600 = 2 minutes, 34/10 = 3 seconds and 4 tenths. The line prints "50
            // hours / 123 sec (2 day(s),2:2.3)".
            int days = (int)(this.MNCRaw.PowerOnHour / 24);
            int hours = (int)(this.MNCRaw.PowerOnHour % 24);
            int minutes = this.MNCRaw.RemainSec / 600;
            int seconds = (this.MNCRaw.RemainSec % 600) / 10;
            int tenths = (this.MNCRaw.RemainSec % 600) % 10;
            report = string.Concat(new object[] { report, "      Power on hours                : ", this.MNCRaw.PowerOnHour.ToString(""), " hours / ", this.MNCRaw.RemainSec / 10, " sec (", days, " day(s),", hours, ":", minutes, ".", seconds, ")\r\n" });
            // Same split as above, applied to loaded time; tenths is computed but not printed in
            // this line.
            days = (int)(this.MNCRaw.LoadedHour / 24);
            hours = (int)(this.MNCRaw.LoadedHour % 24);
            minutes = this.MNCRaw.RemainldSec / 600;
            seconds = (this.MNCRaw.RemainldSec % 600) / 10;
            tenths = (this.MNCRaw.RemainldSec % 600) % 10;
            report = string.Concat(new object[] { report, "      Loaded hours                  : ", this.MNCRaw.LoadedHour.ToString(""), " hours / ", this.MNCRaw.RemainldSec / 10, " sec (", days, " day(s),", hours, ":", minutes, ".", seconds, ")\r\n" });
            report = report + "      Load/unload count             : " + this.MNCRaw.LoadCnt.ToString("") + "\r\n";
            report = string.Concat(new object[] { report, "      Total load retry count        : ", this.MNCRaw.TotalLoadRetry[2].ToString(""), "(", this.MNCRaw.LoadRetryCnt.ToString(""), ") ", this.MNCRaw.TotalLoadRetry[1].ToString(""), "(", this.LoadPartSize, ") ", this.MNCRaw.TotalLoadRetry[0].ToString(""), "(", this.LoadPartSize, ") \r\n" });
            report = report + "      Last load retry count         : " + this.MNCRaw.LastLoadRetry.ToString("") + "\r\n";
            report = string.Concat(new object[] { report, "      Last load-in time             : ", this.MNCRaw.LastLoadInTime, " ms\r\n" });
            report = report + "      Power-off retract count       : " + this.MNCRaw.PowerOffRetracts.ToString("") + "\r\n";
            report = report + "      Torq-amp count                : " + this.MNCRaw.TorqAmpCnt.ToString("") + "\r\n";
            report = report + "      Emergency unload count        : " + this.MNCRaw.EmunLoadCnt.ToString("") + "\r\n";
            report = report + "      Push outer count              : " + this.MNCRaw.PushOuterCnt.ToString("") + "\r\n";
            report = report + "      Total CRC error count         : " + this.MNCRaw.TotalCRCErrors.ToString("") + "\r\n";
            report = string.Concat(new object[] { report, "      CRC error count               : ", this.MNCRaw.CRCErrors[2].ToString(""), "(", this.MNCRaw.UdmaBlocks.ToString(""), ") ", this.MNCRaw.CRCErrors[1].ToString(""), "(", this.CRCErrPartSize, ") ", this.MNCRaw.CRCErrors[0].ToString(""), "(", this.CRCErrPartSize, ") \r\n" });
            report = report + "      Read Scan Uncore. Error       : " + this.MNCRaw.ScanUncCnt.ToString("") + "\r\n";
            // Each small-unlock count is right-aligned in a field four characters wide.
            report = string.Concat(new object[] { report, "      Small Unlock count            : ", string.Format("{0,4:###0}", this.MNCRaw.SmallUnlockCnt[0]), " ", string.Format("{0,4:###0}", this.MNCRaw.SmallUnlockCnt[1]), "\r\n" });
            // Same day, hour, minute and second split, applied to spinning time.
            days = (int)(this.MNCRaw.SpnHour / 24);
            hours = (int)(this.MNCRaw.SpnHour % 24);
            minutes = this.MNCRaw.RemainSpSec / 600;
            seconds = (this.MNCRaw.RemainSpSec % 600) / 10;
            tenths = (this.MNCRaw.RemainSpSec % 600) % 10;

            report = string.Concat(new object[] { report, "      Spinning hours                : ", this.MNCRaw.SpnHour.ToString(""), " hours / ", this.MNCRaw.RemainSpSec / 10, " sec (", days, " day(s),", hours, ":", minutes, ".", seconds, ")\r\n" });
            report = report + "      \r\n";
            report = report + "         --- Worst Attribute Values ---\r\n";
            report = report + "      Read Error                    : " + this.MNCRaw.WorstRdErr.ToString("") + "\r\n";
            report = report + "      Throughput                    : " + this.MNCRaw.WorstThroughput.ToString("") + "\r\n";
            report = report + "      Spin Time                     : " + this.MNCRaw.WorstSpinTime.ToString("") + "\r\n";
            report = report + "      Realloc Sector                : " + this.MNCRaw.WorstReaEvt.ToString("") + "\r\n";
            report = report + "      Seek Error                    : " + this.MNCRaw.WorstSeekError.ToString("") + "\r\n";
            report = report + "      Seek Time                     : " + this.MNCRaw.WorstSeekTime.ToString("") + "\r\n";
            report = report + "      Spin Retry                    : " + this.MNCRaw.WorstSpinRetry.ToString("") + "\r\n";
            // The worst temperature is printed as a signed byte, so a stored 0xFE shows as -2
            // instead of 254.
            sbyte worstTemp = (sbyte)this.MNCRaw.WorsTemp;
            report = report + "      Temperature                   : " + worstTemp.ToString("") + "\r\n";
            // The 16-bit temperatures are shown as signed shorts, so 0xFFFB prints as -5.
            short highestTemp = (short)this.MNCRaw.HighestTemp;
            report = report + "      Highest Temperature           : " + highestTemp.ToString("") + "\r\n";
            short lowestTemp = (short)this.MNCRaw.LowestTemp;
            report = report + "      Lowest Temperature            : " + lowestTemp.ToString("") + "\r\n";
            report = report + "      Reassign                      : " + this.MNCRaw.WorstReassign.ToString("") + "\r\n";
            report = report + "      Pending Sector                : " + this.MNCRaw.WorstPendSct.ToString("") + "\r\n";
            report = report + "      Scan Uncorrect.               : " + this.MNCRaw.WorstScanUnc.ToString("") + "\r\n";
            report = report + "      CRC Error                     : " + this.MNCRaw.WorstCRCErrors.ToString("") + "\r\n";
            report = report + "      Disk Shift                    : " + this.MNCRaw.WorstDiskShift.ToString("") + "\r\n";
            report = report + "      G-Sensor                      : " + this.MNCRaw.WorstGsErr.ToString("") + "\r\n";
            report = report + "      Load Retry                    : " + this.MNCRaw.WorstLoadRetry.ToString("") + "\r\n";
            report = report + "      Load In Time                  : " + this.MNCRaw.WorstLoadInTime.ToString("") + "\r\n";
            report = report + "      Head Amplitude                : " + this.MNCRaw.WorstHeadAmp.ToString("") + "\r\n";
            report = report + "      \r\n";
            report = report + "      Seek Error Log             Error LBA  Rty Time stamp\r\n";
            report = report + "                                 ---------  --- ----------------\r\n";
            // Walks the seek-error log from index 0 and prints one line per entry until it reaches
            // an end marker or runs out of CounterSeekErrLog entries.
            for (int i = 0; i < this.CounterSeekErrLog; i++)
            {
                // An entry whose low 32 bits of lba are all ones marks the end of the log. It
                // prints "--", and the break skips every later entry even if they hold data.
                if ((this.MNCRaw.stSeekErrLog[i].lba & 0xffffffffUL) == 0xffffffffUL)
                {
                    report = report + "                                   --\r\n";
                    break;
                }
                // Splits the entry time into days, hours, minutes, seconds and tenths. Example:
                // hour 30 and sec 725 give 1 day, 06 hours, 725/600 = 01 minute, 125/10 = 12
                // seconds and 5 tenths.
                days = (int)(this.MNCRaw.stSeekErrLog[i].hour / 24UL);
                hours = (int)(this.MNCRaw.stSeekErrLog[i].hour % 24UL);
                minutes = this.MNCRaw.stSeekErrLog[i].sec / 600;
                seconds = (this.MNCRaw.stSeekErrLog[i].sec % 600) / 10;
                tenths = (this.MNCRaw.stSeekErrLog[i].sec % 600) % 10;

                // Column layout: lba as eight hex digits plus "h", then retry right-aligned in
                // three characters, then days in five, then hours and minutes as two digits, then
                // seconds as two digits, then tenths. The example above prints as "    1 06:01
                // 12.5".
                string[] logLine = new string[] 
                    { report, "                                 ", this.MNCRaw.stSeekErrLog[i].lba.ToString("X8"), "h  ", string.Format("{0,3:##0}", this.MNCRaw.stSeekErrLog[i].retry), " ", string.Format("{0,5:####0}", days), " ", hours.ToString("D2"), ":", minutes.ToString("D2"), " ", seconds.ToString("D2"), ".", tenths.ToString(), "\r\n" };

                report = string.Concat(logLine);
            }
            report = report + "      \r\n";
            report = report + "      Seek Error Log Pointer        : " + this.MNCRaw.SeekErrLogPtr.ToString("") + "\r\n";
            report = report + "      \r\n";
            report = report + "      S.M.A.R.T. Revision Number    : " + this.MNCRaw.SmartRevNum.ToString("") + "\r\n";
            report = report + "      Head Amp Measurement Times    : " + this.MNCRaw.HeadAmpMesureTimes.ToString("") + "\r\n";
            report = report + "      ECC Corrected Error Count     : " + this.MNCRaw.EccCorrectedErrCnt.ToString("") + "\r\n";
            report = report + "      Last unloading time           : " + this.MNCRaw.LastUnLoadTime.ToString("") + "\r\n";
            // All four head-flip counts are right-aligned five characters wide on one line.
            string[] headFlipLine = new string[] { report, "      Head flip count               : ", string.Format("{0,5:0}", this.MNCRaw.HeadFlipCnt[0]), " ", string.Format("{0,5:0}", this.MNCRaw.HeadFlipCnt[1]), " ", string.Format("{0,5:0}", this.MNCRaw.HeadFlipCnt[2]), " ", string.Format("{0,5:0}", this.MNCRaw.HeadFlipCnt[3]), "\r\n" };
            report = string.Concat(headFlipLine);
            report = report + "      Read  Sectors Count in Life   : " + this.MNCRaw.ReadSectCnt.ToString("") + "\r\n";
            report = report + "      Write Sectors Count in Life   : " + this.MNCRaw.WriteSectCnt.ToString("") + "\r\n";
            report = report + "      Read  Command Count in Life   : " + this.MNCRaw.ReadCmdCnt.ToString("") + "\r\n";
            report = report + "      Write Command Count in Life   : " + this.MNCRaw.WriteCmdCnt.ToString("") + "\r\n";
            report = report + "      \r\n";
            report = report + "       --- Temperature Distribution ---\r\n";
            // 0x18 is 24, so this is the same hour-to-day split as above, applied to the last time
            // the temperature distribution was recorded.
            days = this.MNCRaw.TempLastTimePOH / 0x18;
            hours = this.MNCRaw.TempLastTimePOH % 0x18;
            minutes = this.MNCRaw.TempLastTimePOS / 600;
            seconds = (this.MNCRaw.TempLastTimePOS % 600) / 10;
            tenths = (this.MNCRaw.TempLastTimePOS % 600) % 10;
            report = string.Concat(new object[] { report, "      Last Time Recorded            : ", this.MNCRaw.TempLastTimePOH.ToString(""), " hours / ", this.MNCRaw.TempLastTimePOS / 10, " sec (", days, " day(s),", hours, ":", minutes, ".", seconds, ")\r\n" });
            // The ten column headings line up with TempDisTribution[0] to [9]; the first three
            // values are padded to width 5 and the rest to width 6.
            report = report + "      <-5-C -4..4 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C\r\n";
            report = string.Concat(new object[] { report, "      ", string.Format("{0,5:-###0}", this.MNCRaw.TempDisTribution[0].ToString("")), " ", string.Format("{0,5:-###0}", this.MNCRaw.TempDisTribution[1].ToString("")), " ", string.Format("{0,5:-###0}", this.MNCRaw.TempDisTribution[2].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[3].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[4].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[5].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[6].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[7].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[8].ToString("")), " ", string.Format("{0,6:-###0}", this.MNCRaw.TempDisTribution[9].ToString("")), " \r\n" });
            report = report + "      \r\n";
            // The stored interval is multiplied by 100 for display in milliseconds; a stored 5
            // prints as 500 ms.
            report = string.Concat(new object[] { report, "      Gamp average recording interv.: ", this.MNCRaw.GampAvgRecInterval * 100, " ms\r\n" });

            // All three Gamp parts are printed with the same GampNumberOfUnit value in
            // parentheses, not with per-part totals.
            report = string.Concat(new object[] { report, "      Total Gamp of Times           : ", this.MNCRaw.TotalGampOfTime[2].ToString(""), "(", this.MNCRaw.GampNumberOfUnit.ToString(""), ") ", 
                                                this.MNCRaw.TotalGampOfTime[1].ToString(""), "(", this.MNCRaw.GampNumberOfUnit.ToString(""), ") ", this.MNCRaw.TotalGampOfTime[0].ToString(""), "(", 
                                                this.MNCRaw.GampNumberOfUnit.ToString(""), ") \r\n" });

            // Likewise, every part of the threshold-exceeded counter is paired with the same
            // overall GampCriteriaExcCnt.
            report = string.Concat(new object[] { report, "      Gamp threshold exceeded       : ", this.MNCRaw.GampCreteriaExcCntDuring[2].ToString(""), "(", this.MNCRaw.GampCriteriaExcCnt.ToString(""), ") ", 
                                                this.MNCRaw.GampCreteriaExcCntDuring[1].ToString(""), "(", this.MNCRaw.GampCriteriaExcCnt.ToString(""), ") ", this.MNCRaw.GampCreteriaExcCntDuring[0].ToString(""), "(", 
                                                this.MNCRaw.GampCriteriaExcCnt.ToString(""), ") \r\n" });
            report = report + "      Maximum Gamp value in life    : " + this.MNCRaw.MaxRecGampInLife.ToString("") + "\r\n";
            report = report + "      Hard Error Cnt                : " + this.MNCRaw.HardErrCnt.ToString("") + "\r\n";
            report = report + "      Soft Error Cnt                : " + this.MNCRaw.SoftErrCnt.ToString("") + "\r\n";
            return (report + "      Current Exceed                : " + this.MNCRaw.CurrExcCnt.ToString("") + "\r\n");
        }

        /// <summary>
        /// Short summary from the same decoded record: the main counters and temperatures only,
        /// without the header box.
        /// </summary>
        public override string VendorSMARTStdLogOut()
        {
            string report = "";
            report = report + "      Power on hours                : " + this.MNCRaw.PowerOnHour.ToString("") + "\r\n";
            report = report + "      Power cycle count             : " + this.MNCRaw.PowerCycle.ToString("") + "\r\n";
            report = report + "      Start/stop count              : " + this.MNCRaw.CSS.ToString("") + "\r\n";
            report = report + "      Load count                    : " + this.MNCRaw.LoadCnt.ToString("") + "\r\n";
            report = report + "      CRC error count               : " + this.MNCRaw.TotalCRCErrors.ToString("") + "\r\n";
            // Signed casts as in the full report, so values above 0x7FFF appear negative.
            short highestTemp = (short)this.MNCRaw.HighestTemp;
            report = report + "      Highest Temperature (deg)     : " + highestTemp.ToString("") + "\r\n";
            short lowestTemp = (short)this.MNCRaw.LowestTemp;
            report = report + "      Lowest Temperature (deg)      : " + lowestTemp.ToString("") + "\r\n";
            // Only the middle G-sense part, index 1, is printed here, not the sum used in the CSV
            // slot.
            report = report + "      G-sense error count           : " + this.MNCRaw.GsenseErrors[1].ToString("") + "\r\n";
            return report;
        }
    }
}
