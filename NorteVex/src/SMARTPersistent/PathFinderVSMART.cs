/*
 * Turns a 256-word S.M.A.R.T. persistent data dump into a PathFinderSMARTRawData record, then
 * renders that record as text and as CSV values. SMARTReadRawDataSet unpacks the words into a
 * 512-byte buffer, high byte first. It walks the buffer with one shared offset through the base
 * class field readers, and ends by copying the power-on time into the base PowerOnHours array.
 * VendorSMARTOut and VendorSMARTStdLogOut format the parsed record as a long report and a short
 * summary. GetCSVData writes selected fields into fixed CSV slots. Every output method reads the
 * PFRaw field that parsing fills, so parsing has to run before any of them.
 */
namespace NorteVex.SMARTPersistent
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Decoder for one persistent-data layout, built on PersistentDecode. The parser fills PFRaw,
    /// and each override reads that same field, so all the overrides share state through it.
    /// </summary>
    public class PathFinderVSMART : PersistentDecode
    {
        /// <summary>
        /// Sets up nothing. PFRaw only gets its parsed content when SMARTReadRawDataSet runs, so
        /// the output and CSV methods should be called after it.
        /// </summary>
        public PathFinderVSMART()
        {
        }

        /// <summary>
        /// Parses the whole record in one pass. uiDat needs at least 256 elements; fewer throws
        /// IndexOutOfRangeException in the unpacking loop. Only the low 16 bits of each element are
        /// used.
        /// </summary>
        public override void SMARTReadRawDataSet(uint[] uiDat)
        {
            // A fresh record is created and reset on every call, so no values from an earlier
            // parse survive into this one.
            this.PFRaw = new PathFinderSMARTRawData();
            this.PFRaw.Reset();
            // 0x200 = 512 bytes, two for each of the 0x100 input words.
            byte[] buffer = new byte[0x200];
            // Each word is split high byte first. For example, uiDat[0] = 0x1234 gives buffer[0] =
            // 0x12 and buffer[1] = 0x34, and any bits above bit 15 are dropped by the byte casts.
            for (int i = 0; i < 0x100; i++)
            {
                buffer[i * 2] = (byte) (uiDat[i] >> 8);
                buffer[(i * 2) + 1] = (byte) uiDat[i];
            }
            // The first 8 bytes are never read. The header text is set to a fixed value below
            // instead of being taken from the buffer.
            int offset = 8;
            this.PFRaw.Header = "SMART000";
            // From here on, every reader call takes offset by ref and advances it. Each field's
            // position therefore depends on the sizes of all earlier reads, and inserting,
            // removing or reordering a call shifts every field after it.
            this.PFRaw.SmartStatus = this.usRawDataSet(ref offset, buffer);
            // The threshold block uses the single-value reader for every attribute, in the same
            // attribute order that the AttrFlagEnt block uses further down.
            this.PFRaw.Thresholds.RdErrRate = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.ThroughputDurODC = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.SpinUpTime = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.STStopCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.ReasSecCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.SeekErrRate = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.SeekTimeDurODC = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.PORHour = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.SpinRetryCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.PwcycleCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.PwoffRetCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.LoadcycleCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.Temp = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.RealEvtCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.PendingSecCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.UncSecCntDurRdScan = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.UltraDMACRCErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.SpindleRunCur = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.GrossSeekErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.GrossLoadErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.GrossSpinUpErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.ServoRelUnExpErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.UnlockMisRdCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.LoadHours = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.LoadRetries = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.LoadinTime = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.GMRHeadAmp = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.Reserved1 = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.Reserved2 = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.Thresholds.Reserved3 = this.bRawDataSet(ref offset, buffer);
            // The power cycle and start/stop totals use the wider uiRawDataSet reader, unlike the
            // threshold bytes before them.
            this.PFRaw.PwCycleCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.STStopCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforReasCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforThroughput = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforSeekTime = this.bRawDataSet(ref offset, buffer);
            // Each cumulative counter is stored as three parts in index order 0 to 2.
            // VendorSMARTOut prints them in reverse order, from index 2 down to 0.
            for (int j = 0; j < 3; j++)
            {
                this.PFRaw.CumulSpinuprawCnt[j] = this.usRawDataSet(ref offset, buffer);
            }
            this.PFRaw.SpinUpCntinPart0 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.LastSpinUpTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforSpinUp = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.SpinUpRefVal = this.usRawDataSet(ref offset, buffer);
            for (int k = 0; k < 3; k++)
            {
                this.PFRaw.CumulSpinUpRetrycnt[k] = this.usRawDataSet(ref offset, buffer);
            }
            this.PFRaw.SpinUpCntinPart1 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.LastRetryCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforSpinUpRetry = this.bRawDataSet(ref offset, buffer);
            for (int m = 0; m < 3; m++)
            {
                this.PFRaw.CumulRdErrCnt[m] = this.usRawDataSet(ref offset, buffer);
            }
            // This wide value follows the three read-error parts. The report prints it in hex
            // between parts 2 and 1.
            this.PFRaw.ofblksRdinPart0 = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforRdErrRate = this.bRawDataSet(ref offset, buffer);
            for (int n = 0; n < 3; n++)
            {
                this.PFRaw.CumulSeekErrCnt[n] = this.usRawDataSet(ref offset, buffer);
            }
            this.PFRaw.ofSeekCntinPart0 = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforSeekErrate = this.bRawDataSet(ref offset, buffer);
            for (int crcIndex = 0; crcIndex < 3; crcIndex++)
            {
                this.PFRaw.CumulCRCErrCnt[crcIndex] = this.usRawDataSet(ref offset, buffer);
            }
            this.PFRaw.ofBlksUltraDMAinPart0 = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforCRCErr = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.TotalofCRCErr = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.CRCErrFlag = this.bRawDataSet(ref offset, buffer);
            // Power-on time is kept in two fields. PorHrs1 holds whole hours, and PorHrs2 is
            // treated by the report as tenths of a second, which is why it divides by 600 and 10.
            this.PFRaw.PorHrs1 = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.PorHrs2 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.WstforPendingSecorCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.RdScanUncorErrCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.WstforRdScanUncor = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.WstforHeadAMP = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.WstforTemp = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.ODCStatus = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.WstforRealEvt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.ODCRunTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.ODCSeekTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.ODCRdScanTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RefTimeforODCRdScan = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RefTimeforShortSelftest = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RefTimeforExtendSelftest = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.PORECCStatus1 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.PORECCStatus2 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.PORECCPwCycleCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.PORECCCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.LoadHr = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.LoadSecnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.LoadUnloadCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.PwOffRetractCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.ofEmergencyUnload = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.PushOuterCnt = this.usRawDataSet(ref offset, buffer);
            // These are laid out like the other cumulative counters: three parts, then a
            // partition-0 count, a last value and a worst value.
            for (int retryIndex = 0; retryIndex < 3; retryIndex++)
            {
                this.PFRaw.CumulLoadRetryCnt[retryIndex] = this.usRawDataSet(ref offset, buffer);
            }
            this.PFRaw.ofLoadCntinPart0 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.LastLoadRetryCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforLoadRetryCnt = this.bRawDataSet(ref offset, buffer);
            for (int loadIndex = 0; loadIndex < 3; loadIndex++)
            {
                this.PFRaw.CumulLoadCnt[loadIndex] = this.usRawDataSet(ref offset, buffer);
            }
            this.PFRaw.LastLoadintTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.WstValforLoadingTime = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.LowestTemp = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.HighestTemp = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.ODCCapabirity = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.GrossSeekErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.GrossSeekCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.GrossLoadErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.GrossLoadCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.GrossSpinUpErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.GrossSpinUpCnt = this.uiRawDataSet(ref offset, buffer);
            this.PFRaw.TrackErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.SAOverrunCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.PolarityFlipCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.CumulUnlockCnt1 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.CumulUnlockCnt0 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.CumulMisRdCnt1 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.CumulMisRdCnt0 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RevolutionCntPart1 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RevolutionCntPart0 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.SysECCOntheFlyCorectCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.SysECCLBAErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.SysECCUncorErrCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.VCOResetCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RelfResetCnt = this.bRawDataSet(ref offset, buffer);
            this.PFRaw.ErrlogRefHourforDELLDST = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.RndRdrefTimeforDELLDST = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.ServoMarkrefforDELLDST = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.GrayCoderefforDELLDST = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.DELLDSTCurSeg = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.rtcsaveRndRdST = this.uiRawDataSet(ref offset, buffer);
            // Calls bRawDataSet 0xC6 (198) times and throws the results away. The only purpose is
            // to move offset forward to where the attribute flag block starts, so this count must
            // match the gap in the layout.
            for (int skipIndex = 0; skipIndex < 0xc6; skipIndex++)
            {
                this.bRawDataSet(ref offset, buffer);
            }
            // Attribute flags are read with usRawDataSet, in the same attribute order as the
            // thresholds at the top of the record.
            this.PFRaw.AttrFlagEnt.RdErrRate = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.ThroughputDurODC = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.SpinUpTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.STStopCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.ReasSecCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.SeekErrRate = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.SeekTimeDurODC = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.PORHour = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.SpinRetryCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.PwcycleCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.PwoffRetCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.LoadcycleCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.Temp = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.RealEvtCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.PendingSecCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.UncSecCntDurRdScan = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.UltraDMACRCErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.SpindleRunCur = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.GrossSeekErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.GrossLoadErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.GrossSpinUpErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.ServoRelUnExpErrCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.UnlockMisRdCnt = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.LoadHours = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.LoadRetries = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.LoadinTime = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.GMRHeadAmp = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.Reserved1 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.Reserved2 = this.usRawDataSet(ref offset, buffer);
            this.PFRaw.AttrFlagEnt.Reserved3 = this.usRawDataSet(ref offset, buffer);
            // SMARTRevs is the last field read, so the parse stops here at whatever offset the
            // readers have reached.
            this.PFRaw.SMARTRevs = this.usRawDataSet(ref offset, buffer);
            // This runs after PorHrs1 and PorHrs2 are parsed, so the base class sees the power-on
            // time of this record and not a reset one.
            this.SetPowerOnHours();
        }

        /// <summary>
        /// Builds the full multi-line report from PFRaw. Each line ends with CRLF, and the report
        /// is grown by repeated string concatenation.
        /// </summary>
        public override string VendorSMARTOut()
        {
            // Fixed labels that are printed in parentheses beside the lower parts of the
            // cumulative counters. Index 0 is used for spin-up time and spin retries, 1 for read
            // errors, 2 for seek errors, 3 for load retries and 4 for CRC errors.
            string[] strArray = new string[] { 
                "5", "12A05Fh", "50000", "50", "1F40h"
             };
            string report = "" + "  +------------------------------------------------------------------------------+\r\n";
            report = report + "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            report = report + "  +------------------------------------------------------------------------------+\r\n";
            // Only bit 1 (value 2) of SmartStatus is tested. It decides whether autosave is
            // reported as enabled or disabled, and the other bits are ignored here.
            if ((this.PFRaw.SmartStatus & 2) == 0)
            {
                report = report + "      Attribute Autosave            : disabled\r\n";
            }
            else
            {
                report = report + "      Attribute Autosave            : enabled\r\n";
            }
            report = report + "      Power cycle count             : " + this.PFRaw.PwCycleCnt.ToString("") + "\r\n";
            report = report + "      Start/stop count              : " + this.PFRaw.STStopCnt.ToString("") + "\r\n";
            // Prints part 2, then the partition-0 count in hex with an "h" suffix, then parts 1
            // and 0, each followed by the label strArray[0]. The other cumulative lines below
            // follow the same layout.
            report = report + "      Total spinup time             : " + this.PFRaw.CumulSpinuprawCnt[2].ToString("") + "(" + this.PFRaw.SpinUpCntinPart0.ToString("X") + "h) " + this.PFRaw.CumulSpinuprawCnt[1].ToString("") + "(" + strArray[0] + ") " + this.PFRaw.CumulSpinuprawCnt[0] + "(" + strArray[0] + ") \r\n";
            // LastSpinUpTime is treated as a count of 100 ms units. For example, a stored 35
            // prints as 3500 ms.
            report = report + "      Last spinup time              : " + (this.PFRaw.LastSpinUpTime * 100) + " ms\r\n";
            report = report + "      Spin refernce                 : " + this.PFRaw.SpinUpRefVal.ToString("") + "\r\n";
            // Also uses strArray[0], the same label as the spin-up time line. The hex value here
            // comes from SpinUpCntinPart1.
            report = report + "      Total spin retries            : " + this.PFRaw.CumulSpinUpRetrycnt[2].ToString("") + "(" + this.PFRaw.SpinUpCntinPart1.ToString("X") + "h) " + this.PFRaw.CumulSpinUpRetrycnt[1].ToString("") + "(" + strArray[0] + ") " + this.PFRaw.CumulSpinUpRetrycnt[0].ToString("") + "(" + strArray[0] + ") \r\n";
            report = report + "      Last spin retry count         : " + this.PFRaw.LastRetryCnt.ToString("") + "\r\n";
            // The read, seek and CRC lines each pair their counter with its own partition-0 block
            // or seek count, and with the strArray entry for that counter.
            report = report + "      Read error count              : " + this.PFRaw.CumulRdErrCnt[2].ToString("") + "(" + this.PFRaw.ofblksRdinPart0.ToString("X") + "h) " + this.PFRaw.CumulRdErrCnt[1].ToString("") + "(" + strArray[1] + ") " + this.PFRaw.CumulRdErrCnt[0].ToString("") + "(" + strArray[1] + ") \r\n";
            report = report + "      Seek error count              : " + this.PFRaw.CumulSeekErrCnt[2].ToString("") + "(" + this.PFRaw.ofSeekCntinPart0.ToString("X") + "h) " + this.PFRaw.CumulSeekErrCnt[1].ToString("") + "(" + strArray[2] + ") " + this.PFRaw.CumulSeekErrCnt[0].ToString("") + "(" + strArray[2] + ") \r\n";
            report = report + "      CRC error count               : " + this.PFRaw.CumulCRCErrCnt[2].ToString("") + "(" + this.PFRaw.ofBlksUltraDMAinPart0.ToString("X") + "h) " + this.PFRaw.CumulCRCErrCnt[1].ToString("") + "(" + strArray[4] + ") " + this.PFRaw.CumulCRCErrCnt[0].ToString("") + "(" + strArray[4] + ") \r\n";
            report = report + "      Total CRC error count         : " + this.PFRaw.TotalofCRCErr.ToString("") + "\r\n";
            // Only bit 0 of CRCErrFlag is tested.
            if ((this.PFRaw.CRCErrFlag & 1) == 1)
            {
                report = report + "      Ultra DMA flag                : ultra was done\r\n";
            }
            else
            {
                report = report + "      Ultra DMA flag                : no ultra\r\n";
            }
            // Splits whole hours into days and hours by 24. For example, PorHrs1 = 50 gives 2 days
            // and 2 hours.
            int days = (int) (this.PFRaw.PorHrs1 / 0x18L);
            int hours = (int) (this.PFRaw.PorHrs1 % 0x18L);
            // PorHrs2 is read as tenths of a second: 600 tenths make one minute. For example, 1234
            // gives 2 minutes, and (1234 % 600) / 10 gives 3 seconds.
            int minutes = this.PFRaw.PorHrs2 / 600;
            int seconds = (this.PFRaw.PorHrs2 % 600) / 10;
            // With the numbers from the example above, this prints "50 hours / 123 sec (2
            // day(s),02:02.03)". Hours, minutes and seconds are padded to two digits with D2.
            report = report + "      Power on hours                : " + this.PFRaw.PorHrs1.ToString("") + " hours / " + (this.PFRaw.PorHrs2 / 10).ToString("") + " sec (" + days.ToString("") + " day(s)," + hours.ToString("D2") + ":" + minutes.ToString("D2") + "." + seconds.ToString("D2") + ")\r\n";
            report = report + "      Read Scan Uncorr. Error       : " + this.PFRaw.RdScanUncorErrCnt.ToString("") + "\r\n";
            report = report + "      ODC Status                    : " + this.PFRaw.ODCStatus.ToString("X") + "h\r\n";
            report = report + "      ODC Runtime                   : " + this.PFRaw.ODCRunTime.ToString("") + " 1/10s\r\n";
            report = report + "      ODC Sequential Seek           : " + this.PFRaw.ODCSeekTime.ToString("") + " 1/10s\r\n";
            report = report + "      ScanTimer                     : " + this.PFRaw.ODCRdScanTime.ToString("") + " 1/10s\r\n";
            report = report + "      Reference time for ODC Rd Scan: " + this.PFRaw.RefTimeforODCRdScan.ToString("X4") + "h\r\n";
            report = report + "      Reference time for Short Self : " + this.PFRaw.RefTimeforShortSelftest.ToString("X4") + "h\r\n";
            report = report + "      Reference time for Ext Self   : " + this.PFRaw.RefTimeforExtendSelftest.ToString("X4") + "h\r\n";
            report = report + "      POR ECC Status                : " + this.PFRaw.PORECCStatus1.ToString("X") + "h / " + this.PFRaw.PORECCStatus2.ToString("X") + "h\r\n";
            report = report + "      POR ECC Power Cycle Count     : " + this.PFRaw.PORECCPwCycleCnt.ToString("") + "\r\n";
            report = report + "      POR ECC Count                 : " + this.PFRaw.PORECCCnt.ToString("") + "\r\n";
            // The loaded time reuses the same variables and the same hours-plus-tenths split as
            // the power-on time above.
            days = (int) (this.PFRaw.LoadHr / 0x18L);
            hours = (int) (this.PFRaw.LoadHr % 0x18L);
            minutes = this.PFRaw.LoadSecnt / 600;
            seconds = (this.PFRaw.LoadSecnt % 600) / 10;
            report = report + "      Loaded hours                  : " + this.PFRaw.LoadHr.ToString("") + " hours / " + (this.PFRaw.LoadSecnt / 10).ToString("") + " sec (" + days.ToString("") + " day(s)," + hours.ToString("D2") + ":" + minutes.ToString("D2") + "." + seconds.ToString("D2") + ")\r\n";
            report = report + "      Load/unload count             : " + this.PFRaw.LoadUnloadCnt.ToString("") + "\r\n";
            report = report + "      Power-off retract count       : " + this.PFRaw.PwOffRetractCnt.ToString("") + "\r\n";
            report = report + "      Emergency unload count        : " + this.PFRaw.ofEmergencyUnload.ToString("") + "\r\n";
            report = report + "      Push outer count              : " + this.PFRaw.PushOuterCnt.ToString("") + "\r\n";
            // The hex value here is ofLoadCntinPart0, and both lower parts are labelled with
            // strArray[3].
            report = report + "      Total load retry count        : " + this.PFRaw.CumulLoadRetryCnt[2].ToString("") + "(" + this.PFRaw.ofLoadCntinPart0.ToString("X") + "h) " + this.PFRaw.CumulLoadRetryCnt[1].ToString("") + "(" + strArray[3] + ") " + this.PFRaw.CumulLoadRetryCnt[0].ToString("") + "(" + strArray[3] + ") \r\n";
            report = report + "      Last load retry count         : " + this.PFRaw.LastLoadRetryCnt.ToString("") + "\r\n";
            // The three parts are joined with no separator. For example, parts 2, 1, 0 holding 1,
            // 0, 5 print as "105".
            report = report + "      Total load-in time            : " + this.PFRaw.CumulLoadCnt[2].ToString("") + this.PFRaw.CumulLoadCnt[1].ToString("") + this.PFRaw.CumulLoadCnt[0].ToString("") + "\r\n";
            // Uses the same 100 ms unit as the last spinup time line.
            report = report + "      Last load-in time             : " + (this.PFRaw.LastLoadintTime * 100) + " ms\r\n";
            report = report + "      ODC Capabirity                : " + this.PFRaw.ODCCapabirity.ToString("X4") + "h\r\n";
            report = report + "      Gross Seek Error Count        : " + this.PFRaw.GrossSeekErrCnt.ToString("") + "\r\n";
            report = report + "      Gross Seek Count              : " + this.PFRaw.GrossSeekCnt.ToString("") + "\r\n";
            report = report + "      Gross Load Error Count        : " + this.PFRaw.GrossLoadErrCnt.ToString("") + "\r\n";
            report = report + "      Gross Load Count              : " + this.PFRaw.GrossLoadCnt.ToString("") + "\r\n";
            report = report + "      Gross SpinUp Erro Count       : " + this.PFRaw.GrossSpinUpErrCnt.ToString("") + "\r\n";
            report = report + "      Gross SpinUp Count            : " + this.PFRaw.GrossSpinUpCnt.ToString("") + "\r\n";
            report = report + "      Track Error Count             : " + this.PFRaw.TrackErrCnt.ToString("") + "\r\n";
            report = report + "      SA Overrun Count              : " + this.PFRaw.SAOverrunCnt.ToString("") + "\r\n";
            report = report + "      Polarity Flip Count           : " + this.PFRaw.PolarityFlipCnt.ToString("") + "\r\n";
            // For each of these paired counters, the "1" field is printed before the "0" field,
            // separated by a slash.
            report = report + "      lock / Unlock Count           : " + this.PFRaw.CumulUnlockCnt1.ToString("") + " / " + this.PFRaw.CumulUnlockCnt0.ToString("") + "\r\n";
            report = report + "      Misread Count                 : " + this.PFRaw.CumulMisRdCnt1.ToString("") + " / " + this.PFRaw.CumulMisRdCnt0.ToString("") + "\r\n";
            report = report + "      Revolution Count partition    : " + this.PFRaw.RevolutionCntPart1.ToString("") + " / " + this.PFRaw.RevolutionCntPart0.ToString("") + "\r\n";
            report = report + "      System ECC On the Fly CorCount: " + this.PFRaw.SysECCOntheFlyCorectCnt.ToString("") + "\r\n";
            report = report + "      System ECC LBA Error Count    : " + this.PFRaw.SysECCLBAErrCnt.ToString("") + "\r\n";
            report = report + "      System ECC Uncor. Error Count : " + this.PFRaw.SysECCUncorErrCnt.ToString("") + "\r\n";
            report = report + "      VCO Reset Count               : " + this.PFRaw.VCOResetCnt.ToString("") + "\r\n";
            report = report + "      Relf Reset Count              : " + this.PFRaw.RelfResetCnt.ToString("") + "\r\n";
            report = report + "      Errorlog Ref. Hour for D-DST  : " + this.PFRaw.ErrlogRefHourforDELLDST.ToString("") + "\r\n";
            report = report + "      Rndom Rd ref. time for D-DST  : " + this.PFRaw.RndRdrefTimeforDELLDST.ToString("") + "\r\n";
            report = report + "      Servo Mark ref. for D-DST     : " + this.PFRaw.ServoMarkrefforDELLDST.ToString("") + "\r\n";
            report = report + "      GrayCode ref. for D-DST       : " + this.PFRaw.GrayCoderefforDELLDST.ToString("") + "\r\n";
            report = report + "      D-DST_CurSeg                  : " + this.PFRaw.DELLDSTCurSeg.ToString("") + "\r\n";
            report = report + "      rtc_save_RndRdST              : " + this.PFRaw.rtcsaveRndRdST.ToString("") + "\r\n";
            report = report + "      SMART revision                : " + this.PFRaw.SMARTRevs.ToString("") + "\r\n";
            // The worst-value section starts here.
            report = report + "      \r\n";
            report = report + "         --- Worst Attribute Values ---\r\n";
            // The extreme temperatures are printed here without the signed cast that
            // VendorSMARTStdLogOut applies to them.
            report = report + "      Highest Temp                  : " + this.PFRaw.HighestTemp.ToString("") + "\r\n";
            report = report + "      Lowest Temp                   : " + this.PFRaw.LowestTemp.ToString("") + "\r\n";
            report = report + "      Reassign                      : " + this.PFRaw.WstValforReasCnt.ToString("") + "\r\n";
            report = report + "      Throughput                    : " + this.PFRaw.WstValforThroughput.ToString("") + "\r\n";
            report = report + "      Seek Time                     : " + this.PFRaw.WstValforSeekTime.ToString("") + "\r\n";
            report = report + "      Spin Time                     : " + this.PFRaw.WstValforSpinUp.ToString("") + "\r\n";
            report = report + "      Spin Retry                    : " + this.PFRaw.WstValforSpinUpRetry.ToString("") + "\r\n";
            report = report + "      Read Error                    : " + this.PFRaw.WstValforRdErrRate.ToString("") + "\r\n";
            report = report + "      Seek Error                    : " + this.PFRaw.WstValforSeekErrate.ToString("") + "\r\n";
            report = report + "      Load Retry                    : " + this.PFRaw.WstValforLoadRetryCnt.ToString("") + "\r\n";
            report = report + "      Load In Time                  : " + this.PFRaw.WstValforLoadingTime.ToString("") + "\r\n";
            report = report + "      CRC Error                     : " + this.PFRaw.WstValforCRCErr.ToString("") + "\r\n";
            report = report + "      Pending Sector                : " + this.PFRaw.WstforPendingSecorCnt.ToString("") + "\r\n";
            report = report + "      Scan Uncorrect.               : " + this.PFRaw.WstforRdScanUncor.ToString("") + "\r\n";
            report = report + "      Realloc Evt                   : " + this.PFRaw.WstforRealEvt.ToString("") + "\r\n";
            report = report + "      Head Amplitude                : " + this.PFRaw.WstforHeadAMP.ToString("") + "\r\n";
            return (report + "      Temp                          : " + this.PFRaw.WstforTemp.ToString("") + "\r\n");
        }

        /// <summary>
        /// Produces a short fixed set of summary lines from the same PFRaw fields the full report
        /// uses. Power-on time is given in whole hours only.
        /// </summary>
        public override string VendorSMARTStdLogOut()
        {
            string str = "";
            str = str + "      Power on hours                : " + this.PFRaw.PorHrs1.ToString("") + "\r\n";
            str = str + "      Power cycle count             : " + this.PFRaw.PwCycleCnt.ToString("") + "\r\n";
            str = str + "      Start/stop count              : " + this.PFRaw.STStopCnt.ToString("") + "\r\n";
            str = str + "      Load count                    : " + this.PFRaw.LoadUnloadCnt.ToString("") + "\r\n";
            str = str + "      CRC error count               : " + this.PFRaw.TotalofCRCErr.ToString("") + "\r\n";
            // Casting to short turns the low 16 bits into a signed value. For example, a stored
            // 0xFFF6 prints as -10 here, while VendorSMARTOut prints it unsigned.
            str = str + "      Highest Temperature (deg)     : " + ((short) this.PFRaw.HighestTemp).ToString("") + "\r\n";
            return (str + "      Lowest Temperature (deg)      : " + ((short) this.PFRaw.LowestTemp).ToString("") + "\r\n");
        }

        /// <summary>
        /// Stores PFRaw in the base DecodedData field and returns it as object. Callers have to
        /// cast the result back to PathFinderSMARTRawData.
        /// </summary>
        public override object GetDecodedData()
        {
            this.DecodedData = this.PFRaw;
            return this.DecodedData;
        }

        /// <summary>
        /// Writes to slots 0 to 15 through the ArrayList indexer. The list must already hold at
        /// least 16 items, because the indexer throws ArgumentOutOfRangeException rather than
        /// adding new items.
        /// </summary>
        public override void GetCSVData(ref ArrayList CSVData)
        {
            // Slot 0 holds power-on hours and slot 1 loaded hours. The boxed element types differ
            // from slot to slot, depending on each field's type or the cast applied.
            CSVData[0] = this.PFRaw.PorHrs1;
            CSVData[1] = this.PFRaw.LoadHr;
            // The spin-up partition-0 count is widened and boxed as ulong.
            CSVData[2] = (ulong) this.PFRaw.SpinUpCntinPart0;
            CSVData[3] = this.PFRaw.PwCycleCnt;
            CSVData[4] = this.PFRaw.STStopCnt;
            CSVData[5] = this.PFRaw.LoadUnloadCnt;
            // Sums only parts 0 and 1 of the load retry counter and leaves out part 2.
            CSVData[6] = (ulong) (this.PFRaw.CumulLoadRetryCnt[0] + this.PFRaw.CumulLoadRetryCnt[1]);
            // Truncates to the low 16 bits. For example, 70000 becomes 4464.
            CSVData[7] = (ushort) this.PFRaw.PwOffRetractCnt;
            CSVData[8] = this.PFRaw.ofEmergencyUnload;
            // Slots 9, 12 and 15 are always filled with a zero of a fixed type, so the slot
            // positions stay the same for every row.
            CSVData[9] = (ushort) 0;
            CSVData[10] = this.PFRaw.PushOuterCnt;
            CSVData[11] = this.PFRaw.TotalofCRCErr;
            CSVData[12] = (ulong) 0L;
            CSVData[13] = this.PFRaw.HighestTemp;
            CSVData[14] = this.PFRaw.LowestTemp;
            CSVData[15] = (ulong) 0L;
        }

        /// <summary>
        /// Copies the two power-on fields into the first two entries of the base PowerOnHours
        /// array. It reads whatever PFRaw currently holds, so it gives meaningful values only after
        /// parsing.
        /// </summary>
        public override void SetPowerOnHours()
        {
            // Index 0 gets whole hours, and index 1 gets the part that the report treats as tenths
            // of a second.
            base.PowerOnHours[0] = this.PFRaw.PorHrs1;
            base.PowerOnHours[1] = this.PFRaw.PorHrs2;
        }
    }
}
