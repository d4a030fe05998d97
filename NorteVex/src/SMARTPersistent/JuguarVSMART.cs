/*
 * Decodes a block of S.M.A.R.T. persistent raw data into an ARMRaw record, then renders that
 * record as a full text report, a short log summary, a row of CSV values and a decoded object.
 * SMARTReadRawDataSet must run first. It turns the incoming words into a big-endian byte buffer,
 * walks it with one shared cursor and a series of absolute offsets, and ends by calling
 * SetPowerOnHours. The output methods only read ARMRaw and the PowerOnHours array, so they show
 * whatever the last decode stored. The drive information given to the constructor decides whether
 * a variable-length table near the end of the buffer is read.
 */
using System;
using System.Collections;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// Juguar V-SMART
    /// </summary>

    public class JuguarVSMART : PersistentDecode
    {

        /// <summary>
        /// Security level passed to the constructor and kept for the life of this decoder.
        /// </summary>
        private int m_SecurityLevel;
        /// <summary>
        /// Only stores its arguments and decodes nothing. The drive information is consulted later,
        /// when its model type and table count decide whether the optional tail of the buffer is
        /// read. Call SMARTReadRawDataSet before any output method.
        /// </summary>
        public JuguarVSMART( Common.HDDInfoStruct hddinfo, int SecurityLevel )
        {
            m_Hddinfo = hddinfo;
            m_SecurityLevel = SecurityLevel;
        }

        /// <summary>
        /// Rebuilds ARMRaw from the words in uiDat. Every helper receives the cursor pos by
        /// reference, and fields within a group are read back to back. Each group starts with an
        /// absolute assignment to pos, so changing one group's field widths does not move where the
        /// next group begins. The caller must supply enough words to cover every offset read below:
        /// the fixed fields extend past 0x940, and for some model types the table at 0xc70 is also
        /// read.
        /// </summary>
        public override void SMARTReadRawDataSet( uint[] uiDat )
        {
            // A fresh record is created on every call, so values from an earlier decode never
            // carry over. Reset is called on it before any field is filled.
            ARMRaw = new ARMSMARTRawData();
            ARMRaw.Reset();


            // Two bytes per input word, because only the low 16 bits of each uint contribute to
            // the buffer.
            byte[] rawData = new byte[uiDat.Length * 2];

            for( int i = 0; i < uiDat.Length; i++ )
            {
                // High byte first, then low byte, so each word lands big-endian. For example,
                // 0x1234 gives 0x12 then 0x34, and 0x00ABCDEF gives 0xCD then 0xEF, since the byte
                // casts drop everything above bit 15.
                rawData[i * 2] = (byte)(uiDat[i] >> 8);
                rawData[i * 2 + 1] = (byte)(uiDat[i] & 0xff);
            }

            // The first 16 bytes of the buffer are not read; the eight option values start at byte
            // 16.
            int pos = 16;


            //Standard Attributes
            ARMRaw.SmartOption1 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption2 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption3 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption4 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption5 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption6 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption7 = usRawDataSet( ref pos, rawData );
            ARMRaw.SmartOption8 = usRawDataSet( ref pos, rawData );
            // One byte between the option values and the first threshold entry is stepped over.
            pos++;
            // Every threshold entry has the same layout: a value read with usRawDataSet, a flag
            // read with bRawDataSet, then five bytes that pos += 5 skips. Entries are fixed-stride
            // and in a fixed order, so inserting, removing or reordering one pair shifts every
            // entry after it.
            ARMRaw.Thresholds.RdErrRate = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.RdErrRate = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.ThroughputDurODC = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.ThroughputDurODC = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.SpinUpTime = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.SpinUpTime = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.STStopCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.STStopCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.ReasSecCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.ReasSecCnt = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.SeekErrRate = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.SeekErrRate = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.SeektimeDurODC = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.SeektimeDurODC = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.PowerOnHour = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.PowerOnHour = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.SpinRetryCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.SpinRetryCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.PwcycleCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.PwcycleCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.FreeFallSensorSelfTest = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.FreeFallSensorSelfTest = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.FreeFallSensorWorkCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.FreeFallSensorWorkCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.GSensorErrRate = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.GSensorErrRate = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.PwoffRetractCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.PwoffRetractCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.LoadcycleCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.LoadcycleCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.Temperature = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.Temperature = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.ReallocEvtCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.ReallocEvtCnt = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.PendSecCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.PendSecCnt = bRawDataSet( ref pos, rawData );

            pos += 5;

            ARMRaw.Thresholds.ScanUncorreCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.ScanUncorreCnt = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.CRCErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.CRCErrCnt = bRawDataSet( ref pos, rawData );
            pos += 5;


            ARMRaw.Thresholds.RunningCurrent = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.RunningCurrent = bRawDataSet( ref pos, rawData );
            pos += 5;
            ARMRaw.Thresholds.SSM_ErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.SSM_ErrCnt = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.F_ROM_ECC_CorrectionCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.F_ROM_ECC_CorrectionCnt = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.DiskShift = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.DiskShift = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.LoadHrs = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.LoadHrs = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.LoadRetries = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.LoadRetries = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.LoadinTime = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.LoadinTime = bRawDataSet( ref pos, rawData );
            pos += 5;

            ARMRaw.Thresholds.GMRHeadAmp = usRawDataSet( ref pos, rawData );
            ARMRaw.AttrFlagEnt.GMRHeadAmp = bRawDataSet( ref pos, rawData );
            pos += 5;


            // Raw values begin at a fixed offset, so where the threshold walk ended has no effect
            // on anything that follows.
            pos = 0x200;

            //Raw Values
            for( int i = 0; i < 3; i++ )
            {
                // Cumulative counters are stored as three consecutive values. VendorSMARTOut
                // prints entry 0 beside a live count and entries 1 and 2 beside fixed reference
                // text.
                ARMRaw.CumulRdErrCnt[i] = usRawDataSet( ref pos, rawData );
            }
            ARMRaw.WstValofRdErrRate = bRawDataSet( ref pos, rawData );
            // This byte is read only to move the cursor past it; the result is discarded. The same
            // pattern recurs after most worst values below.
            bRawDataSet( ref pos, rawData );

            // This block count is printed in hexadecimal beside entry 0 of the read-error triple.
            ARMRaw.NumofblksRdinPart0 = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCRuntime = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValforThroughputODC = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            for( int i = 0; i < 3; i++ )
                ARMRaw.CumulSpinuprawCnt[i] = usRawDataSet( ref pos, rawData );
            // SpinUpCntinPart0 is shown beside entry 0 of the spin-up triple, and LastSpinUptime
            // is printed in 100 ms steps.
            ARMRaw.SpinUpCntinPart0 = usRawDataSet( ref pos, rawData );
            ARMRaw.LastSpinUptime = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValforSpinUp = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );
            ARMRaw.SpinUpRefVal = usRawDataSet( ref pos, rawData );

            //544
            pos = 0x220;

            // Only one byte is taken from the region at 0x220; the cursor then jumps ahead to
            // 0x224.
            ARMRaw.WstValofReasSecCnt = bRawDataSet( ref pos, rawData );

            pos = 0x224;

            for( int i = 0; i < 3; i++ )
                ARMRaw.CumulSeekErrCnt[i] = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValforSeekErrate = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            // This count is printed beside entry 0 of the seek-error triple.
            ARMRaw.SeekcntinCumulated = usRawDataSet( ref pos, rawData );

            // The cursor is repositioned to 0x230, skipping any bytes left over after the seek
            // group.
            pos = 0x230;

            ARMRaw.ODCSeekTime = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValofSeekTimeODC = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            for( int i = 0; i < 3; i++ )
                ARMRaw.CumulSpinUpRetrycnt[i] = usRawDataSet( ref pos, rawData );

            // SpinupCntCumuPart0 is shown beside entry 0 of the spin-retry triple.
            ARMRaw.SpinupCntCumuPart0 = usRawDataSet( ref pos, rawData );
            ARMRaw.SpinupLastRetry = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValofSpinupRetry = bRawDataSet( ref pos, rawData );
            //[F] F Attribute ( Write 1 or Read 1 Used in area parameter flag area)
            bRawDataSet( ref pos, rawData );

            // Seven end-to-end counters in a row, printed as their own section of the full report.
            ARMRaw.EndtoEndRdErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.EndtoEndWrErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.EndtoEndHostUnrecoveredErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.EndtoEndDriveRecoveredErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.EndtoEndDriveUnrecoveredErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.EndtoEndDriveForceWriteCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.EndtoEndOneAfterAnotherRec = usRawDataSet( ref pos, rawData );

            //592
            pos = 0x250;

            // Three counters, a worst value and one discarded byte, then a cumulative triple, all
            // read contiguously from 0x250.
            ARMRaw.ReportedUNC_RdErrOverCri = usRawDataSet( ref pos, rawData );
            ARMRaw.ReportedUNC_WrErrOverCri = usRawDataSet( ref pos, rawData );
            ARMRaw.ReportedUNC_UnrecoveredErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.ReportedUNC_ErrorWst = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            for( int i = 0; i < 3; i++ )
                ARMRaw.ReportedUNC_CumulateErrCnt[i] = usRawDataSet( ref pos, rawData );

            //608
            pos = 0x260;

            // Both counts are read with uiRawDataSet from the start of the region at 0x260.
            ARMRaw.ReportedUNC_CommandCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.ReportedUNC_SlipCnt = uiRawDataSet( ref pos, rawData );

            // The command time-out triple is followed by four counters and a worst byte.
            for( int i = 0; i < 3; i++ )
                ARMRaw.CmdTimeOutCumu[i] = usRawDataSet( ref pos, rawData );

            ARMRaw.TotalCmdCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.TotalCmdTimeoutCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.FiveTimeoutCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.SevenTimeoutCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValofTimeOut = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            // G-sense triple. The full report prints it in reverse order, starting with entry 2.
            for( int i = 0; i < 3; i++ )
                ARMRaw.GsansorCumu[i] = usRawDataSet( ref pos, rawData );

            ARMRaw.WstValofGsensor = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            // Printed beside G-sense entry 2 in the full report.
            ARMRaw.WriteBlockCntCumu = uiRawDataSet( ref pos, rawData );

            //648
            pos = 0x288;

            ARMRaw.EmgncyUnloadCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.PushOuterLoadCnt = usRawDataSet( ref pos, rawData );

            // Short and long average temperatures, one byte each.
            ARMRaw.AveshortTemp = bRawDataSet( ref pos, rawData );
            ARMRaw.AveLongTemp = bRawDataSet( ref pos, rawData );

            // 144 history bytes followed directly by 42 more. These counts fix where the worst
            // values after them begin, so changing either count moves every later field in this
            // group.
            for( int i = 0; i < 144; i++ )
                ARMRaw.past1440mintemp[i] = bRawDataSet( ref pos, rawData );

            for( int i = 0; i < 42; i++ )
                ARMRaw.past1008hourtemp[i] = bRawDataSet( ref pos, rawData );

            // Worst value for reallocation events. The three bytes after it are stepped over.
            ARMRaw.WstValofReallcatedEvtCnt = bRawDataSet( ref pos, rawData );

            for( int i = 0; i < 3; i++ )
                bRawDataSet( ref pos, rawData );

            // Worst value for pending sectors, again followed by three skipped bytes.
            ARMRaw.WstforPendSecorCnt = bRawDataSet( ref pos, rawData );

            for( int i = 0; i < 3; i++ )
                bRawDataSet( ref pos, rawData );

            // The read-scan uncorrectable count and its worst byte end this group.
            ARMRaw.RdScanUncorErrCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.WstforRdScanUncor = bRawDataSet( ref pos, rawData );
            // Jumps forward to the CRC group no matter where the read-scan worst byte left the
            // cursor.
            pos = 0x358;

            for( int i = 0; i < 3; i++ )
                ARMRaw.CumulCRCErrCnt[i] = usRawDataSet( ref pos, rawData );

            // Bit 0 of CRCErrFlag selects the "ultra was done" or "no ultra" line in the report.
            ARMRaw.WstValforCRCErr = bRawDataSet( ref pos, rawData );
            ARMRaw.CRCErrFlag = bRawDataSet( ref pos, rawData );
            // Printed in hexadecimal beside entry 0 of the CRC triple.
            ARMRaw.NumofBlksUltraDMAinPart0 = uiRawDataSet( ref pos, rawData );

            // TotalofCRCErr feeds the total CRC line, the short log and CSV slot 11.
            ARMRaw.TotalofCRCErr = uiRawDataSet( ref pos, rawData );
            ARMRaw.SpindleCurrentWst = bRawDataSet( ref pos, rawData );


            //880
            pos = 0x370;

            // Flash ROM correction count, latest data and latest location, each printed as a plain
            // number.
            ARMRaw.FromCorrectionCount = usRawDataSet( ref pos, rawData );
            ARMRaw.LatestCorrectiondata = usRawDataSet( ref pos, rawData );
            ARMRaw.LatestCorrectionLocation = uiRawDataSet( ref pos, rawData );

            // CumuLoadCntPart0 is shown beside entry 0 of this triple. Entries 0 and 1 are also
            // summed into CSV slot 6.
            for( int i = 0; i < 3; i++ )
                ARMRaw.CumuLoadRetryCnt[i] = usRawDataSet( ref pos, rawData );

            ARMRaw.CumuLoadCntPart0 = usRawDataSet( ref pos, rawData );
            ARMRaw.LastLoadRetryCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.WstLoadRetryVal = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            // The three load-time entries are printed side by side with no reference text.
            for( int i = 0; i < 3; i++ )
                ARMRaw.CumuLoadTime[i] = usRawDataSet( ref pos, rawData );

            ARMRaw.LastLoadTime = usRawDataSet( ref pos, rawData );
            ARMRaw.WstValofLoadTime = bRawDataSet( ref pos, rawData );
            //[C] C Attribute ( Write 1 or Read 1 Used in area parameter flag area)
            bRawDataSet( ref pos, rawData );

            // CumuLoadTimepart0 and the head amplitude worst byte close the load group.
            ARMRaw.CumuLoadTimepart0 = usRawDataSet( ref pos, rawData );
            ARMRaw.WstforHeadAMP = bRawDataSet( ref pos, rawData );


            //920
            pos = 0x398;

            // Four single-byte counters come first, then wider counters.
            ARMRaw.ECCHostCrctCnt = bRawDataSet( ref pos, rawData );
            ARMRaw.ECCHostUncorErrCnt = bRawDataSet( ref pos, rawData );
            ARMRaw.ECCHostLBAErrCnt = bRawDataSet( ref pos, rawData );
            ARMRaw.SelfresetCnt = bRawDataSet( ref pos, rawData );

            ARMRaw.VcoResetCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.PatrolSeekCnt = usRawDataSet( ref pos, rawData );

            // SeekCnt is read with ulRawDataSet, unlike the counters on either side of it.
            ARMRaw.SeekCnt = ulRawDataSet( ref pos, rawData );
            ARMRaw.LoadCylVmax = usRawDataSet( ref pos, rawData );
            ARMRaw.LoadERPcnt = usRawDataSet( ref pos, rawData );
            ARMRaw.UnloadErrCnt = usRawDataSet( ref pos, rawData );

            //944
            pos = 0x3B0;
            // The capability byte is followed by an unused byte, then the ODC delay and cycle
            // settings.
            ARMRaw.ODCCapability = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );
            ARMRaw.ODCDelayDefault = usRawDataSet( ref pos, rawData );
            ARMRaw.ODCCycle = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCScan = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCDelayPORdefault = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCDelayCmdDefault = usRawDataSet( ref pos, rawData );
            ARMRaw.OfflineSelfTestDelayDefault = usRawDataSet( ref pos, rawData );

            //976
            pos = 0x3d0;
            // These reference times are printed in hexadecimal, padded to four digits.
            ARMRaw.ReftimeforShortSelftest = usRawDataSet( ref pos, rawData );
            ARMRaw.ReftimeforExtendSelftest = usRawDataSet( ref pos, rawData );
            ARMRaw.ReftimeforODCRndmScan = usRawDataSet( ref pos, rawData );
            ARMRaw.Reftimeforthoughput = usRawDataSet( ref pos, rawData );
            ARMRaw.ReadScanSaveParid = usRawDataSet( ref pos, rawData );


            //988
            pos = 0x3dc;
            // Read sizes and entry checks, read contiguously from 0x3dc.
            ARMRaw.ShortTestODRdsize = uiRawDataSet( ref pos, rawData );
            ARMRaw.ShortTestIDRdsize = uiRawDataSet( ref pos, rawData );
            ARMRaw.AllselfTestReadsize = uiRawDataSet( ref pos, rawData );
            ARMRaw.CheckRdmEntryHours = usRawDataSet( ref pos, rawData );
            ARMRaw.CheckRdmEntryLBArage = usRawDataSet( ref pos, rawData );

            //1072
            pos = 0x430;
            // A single byte is read at 0x430, then the cursor jumps to 0x438.
            ARMRaw.FFSSelfTestWst = bRawDataSet( ref pos, rawData );

            //1080
            pos = 0x438;
            // The check count comes first, then a cumulative triple, a worst byte and a discarded
            // byte.
            ARMRaw.ECC_OTF_CheckSctCnt = uiRawDataSet( ref pos, rawData );
            for( int i = 0; i < 3; i++ )
                ARMRaw.ECC_OTF_Cumulate[i] = usRawDataSet( ref pos, rawData );
            ARMRaw.ECC_OTF_Wst = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            // This worst byte sits right after the discarded byte of the ECC group.
            ARMRaw.DiskShitWst = bRawDataSet( ref pos, rawData );

            //1096+ 12
            pos = 0x448;
            // A cumulative triple and worst byte starting at 0x448.
            for( int i = 0; i < 3; i++ )
                ARMRaw.OfftrackErrorRate_Cumulate[i] = usRawDataSet( ref pos, rawData );
            ARMRaw.OfftrackErrorRate_Wst = bRawDataSet( ref pos, rawData );

            //1108 + 12
            pos = 0x454;
            // A cumulative triple, a worst byte and a discarded byte, then the block count and ODC
            // status.
            for( int i = 0; i < 3; i++ )
                ARMRaw.DAMErrorRate_Cumulate[i] = usRawDataSet( ref pos, rawData );
            ARMRaw.DAMErrorRateWst = bRawDataSet( ref pos, rawData );
            bRawDataSet( ref pos, rawData );

            ARMRaw.DAMErrorRate_RdBlckCnt_cumulate = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCStatus = usRawDataSet( ref pos, rawData );

            //1124
            pos = 0x464;
            // Completion hours, the current read-scan position and its status byte.
            ARMRaw.ODCTestComphour = uiRawDataSet( ref pos, rawData );
            ARMRaw.ReadScanCurLBA = ulRawDataSet( ref pos, rawData );
            ARMRaw.ODCReadScanStatus = bRawDataSet( ref pos, rawData );

            //1140
            pos = 0x474;
            // A contiguous run of timers and self-test state, mixing the widths of all three
            // helpers.
            ARMRaw.ReadScanUncorrectableCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCCycle_timer = uiRawDataSet( ref pos, rawData );
            ARMRaw.ODCScan_timer = uiRawDataSet( ref pos, rawData );
            ARMRaw.SaveDSTNum = bRawDataSet( ref pos, rawData );
            ARMRaw.ShortDSTStatus = bRawDataSet( ref pos, rawData );
            ARMRaw.DELLDSTCurSeg = usRawDataSet( ref pos, rawData );
            ARMRaw.rtcsaveRndRdST = uiRawDataSet( ref pos, rawData );
            ARMRaw.GaldalorShortDSTTime = usRawDataSet( ref pos, rawData );
            ARMRaw.SaveDSTSegment = usRawDataSet( ref pos, rawData );
            ARMRaw.SaveDSTStasus = bRawDataSet( ref pos, rawData );
            ARMRaw.DSTSectorCount = bRawDataSet( ref pos, rawData );
            ARMRaw.DSTRamdRd_RemainTime = usRawDataSet( ref pos, rawData );
            ARMRaw.EvveniaDSTCri = bRawDataSet( ref pos, rawData );

            //1184
            pos = 0x4a0;
            // Four values read back to back with ulRawDataSet.
            ARMRaw.RDMPrevLBA = ulRawDataSet( ref pos, rawData );
            ARMRaw.RDMCurrLBA = ulRawDataSet( ref pos, rawData );
            ARMRaw.PDMScanABA = ulRawDataSet( ref pos, rawData );
            ARMRaw.PDMScanLBA = ulRawDataSet( ref pos, rawData );

            //1248
            pos = 0x4e0;
            // One count at 0x4e0, then a jump to 0x4e8.
            ARMRaw.TorritixDSTUncCnt = usRawDataSet( ref pos, rawData );
            //1256
            pos = 0x4e8;
            // Two LBAs and four single-byte temperature index and sample values.
            ARMRaw.TorritixDSTUncLBA1 = ulRawDataSet( ref pos, rawData );
            ARMRaw.TorritixDSTUncLBA2 = ulRawDataSet( ref pos, rawData );
            ARMRaw.tempShortTermIdx = bRawDataSet( ref pos, rawData );
            ARMRaw.tempShortTermSample = bRawDataSet( ref pos, rawData );
            ARMRaw.tempLongDSTTermIdx = bRawDataSet( ref pos, rawData );
            ARMRaw.tempLongDSTTermSample = bRawDataSet( ref pos, rawData );

            //2048, 00
            pos = 0x800;

            // The second region starts at byte 0x800 (2048). Bit 0x100 of SmartStatus drives the
            // attribute autosave line of the report.
            ARMRaw.SmartStatus = uiRawDataSet( ref pos, rawData );
            ARMRaw.STStopCnt = uiRawDataSet( ref pos, rawData );

            // Raw power-on counter. SetPowerOnHours and the reports divide it by 1250000 to get
            // tenths of a second.
            ARMRaw.PowerOnHours = ulRawDataSet( ref pos, rawData );
            ARMRaw.PwCycleCnt = uiRawDataSet( ref pos, rawData );

            //2072, 18
            pos = 0x818;
            // The reported uncorrectable count and the air-flow temperature at 0x818.
            ARMRaw.UncCntReport = uiRawDataSet( ref pos, rawData );
            ARMRaw.AirFlowTemp = usRawDataSet( ref pos, rawData );

            //2080, 20
            pos = 0x820;
            // GSenseErrLife is printed as "Life[...]" after the G-sense triple and copied to CSV
            // slot 12.
            ARMRaw.GSenseErrLife = uiRawDataSet( ref pos, rawData );

            //2088 10
            pos = 0x828;
            // Retract and unload counters, read contiguously from 0x828.
            ARMRaw.PwOffRetractCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.UnloadImdCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.UnloadEmagencyCnt = usRawDataSet( ref pos, rawData );

            //2100
            pos = 0x834;
            // The load cycle count, then the lowest and highest temperatures. The reports cast
            // both temperatures to short before printing.
            ARMRaw.LoadCycleCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.LowestTemp = usRawDataSet( ref pos, rawData );
            ARMRaw.HighestTemp = usRawDataSet( ref pos, rawData );
            ARMRaw.miustemp = usRawDataSet( ref pos, rawData );

            // Nine distribution counts, printed in one row under the temperature header.
            for( int i = 0; i < 9; i++ ) ARMRaw.TempDistribution[i] = usRawDataSet( ref pos, rawData );
            // The report decodes LastRecPoHour as hours and LastRecPosec as tenths of a second
            // within the hour.
            ARMRaw.LastRecPoHour = usRawDataSet( ref pos, rawData );
            ARMRaw.LastRecPosec = usRawDataSet( ref pos, rawData );
            ARMRaw.Avetemp = usRawDataSet( ref pos, rawData );

            // The cursor jumps over any bytes between the average temperature and the sample
            // counters.
            pos = 0x858;
            ARMRaw.NumofSample = uiRawDataSet( ref pos, rawData );
            ARMRaw.AccumulatedTemp = uiRawDataSet( ref pos, rawData );
            // A worst byte followed by four single-byte extremes over two time windows.
            ARMRaw.WstofTemp = bRawDataSet( ref pos, rawData );
            ARMRaw.HighestTemp1440min = bRawDataSet( ref pos, rawData );
            ARMRaw.LowestTemp1440min = bRawDataSet( ref pos, rawData );
            ARMRaw.HighestTemp1008hour = bRawDataSet( ref pos, rawData );
            ARMRaw.LowestTemp1008hour = bRawDataSet( ref pos, rawData );

            //2152
            pos = 0x868;
            // Each gross error count and its paired total sit at fixed offsets, so the cursor is
            // reset before every total.
            ARMRaw.GrossSeekErrCnt = usRawDataSet( ref pos, rawData );
            //2156
            pos = 0x86C;
            ARMRaw.GrossSeekCnt = uiRawDataSet( ref pos, rawData );

            ARMRaw.GrossLoadErrCnt = usRawDataSet( ref pos, rawData );
            //2164
            pos = 0x874;
            ARMRaw.GrossLoadCnt = uiRawDataSet( ref pos, rawData );

            ARMRaw.GrossSpinUpErroCnt = usRawDataSet( ref pos, rawData );
            // Repositioned before the spin-up total, matching the seek and load totals above.
            pos = 0x87C;
            ARMRaw.GrossSpinUpCnt = uiRawDataSet( ref pos, rawData );

            // A run of sixteen-bit servo and partition counters read back to back.
            ARMRaw.TrackErrCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.SAOverrunCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.DummySAMcnt = usRawDataSet( ref pos, rawData );
            ARMRaw.ServoUnexpecteventCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.CumulUnlockCnt1 = usRawDataSet( ref pos, rawData );
            ARMRaw.CumulUnlockCnt0 = usRawDataSet( ref pos, rawData );
            ARMRaw.CumulMisRdCnt1 = usRawDataSet( ref pos, rawData );
            ARMRaw.CumulMisRdCnt0 = usRawDataSet( ref pos, rawData );
            ARMRaw.RevCntPart1 = usRawDataSet( ref pos, rawData );
            ARMRaw.RevCntPart0 = usRawDataSet( ref pos, rawData );
            // The report treats LoadHr as whole hours and LoadSecnt as tenths of a second within
            // the hour.
            ARMRaw.LoadHr = uiRawDataSet( ref pos, rawData );
            ARMRaw.LoadSecnt = usRawDataSet( ref pos, rawData );

            //2204
            pos = 0x89C;
            // The load hours count and the system event time start at 0x89C.
            ARMRaw.LoadHoursCnt = uiRawDataSet( ref pos, rawData );

            ARMRaw.SystemEventhour = uiRawDataSet( ref pos, rawData );
            ARMRaw.SystemEventsec = usRawDataSet( ref pos, rawData );

            //2220
            pos = 0x8AC;
            // Compensation counters at 0x8AC.
            ARMRaw.ForceSeekCompCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.SweepCompCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.AutoODCCompCnt = usRawDataSet( ref pos, rawData );

            //2232
            pos = 0x8B8;
            // Limit counters, then block and command totals read with ulRawDataSet, then three
            // more counters.
            ARMRaw.OverLimitCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.UnderLimitCnt = uiRawDataSet( ref pos, rawData );

            ARMRaw.RdBlockCnt = ulRawDataSet( ref pos, rawData );
            ARMRaw.WrBlockCnt = ulRawDataSet( ref pos, rawData );

            ARMRaw.RdCmdCnt = ulRawDataSet( ref pos, rawData );
            ARMRaw.WrCmdCnt = ulRawDataSet( ref pos, rawData );

            ARMRaw.D2HSignatureFIScnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.AsyncSignalRecoveryCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.RetryRevoCnt = uiRawDataSet( ref pos, rawData );

            //2288
            pos = 0x8f0;
            // CRC and non-CRC error counts, followed by reset and event counters.
            ARMRaw.CRCErr = usRawDataSet( ref pos, rawData );
            ARMRaw.nonCRCErr = usRawDataSet( ref pos, rawData );

            ARMRaw.ComResetCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.ASREventsCnt = uiRawDataSet( ref pos, rawData );

            // Total LBAs written and read, read with ulRawDataSet; FFSWorkCnt also goes to CSV
            // slot 21.
            pos = 0x900;
            ARMRaw.TotalLBAWrittenCnt = ulRawDataSet( ref pos, rawData );
            ARMRaw.TotalLBAReadCnt = ulRawDataSet( ref pos, rawData );
            ARMRaw.FFSWorkCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.FFSDiagFailCnt = usRawDataSet( ref pos, rawData );

            // Collection counters, the SSM error counts and the SSM worst byte, read contiguously.
            pos = 0x918; // 2328
            ARMRaw.ECC_OTF_Collection_CheckCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.ECC_OTF_Collection_ErrorCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.SSM_HardErrorCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.SSM_SoftErrorCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.SSM_CuurentExceedCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.SSM_LightErrorCnt = usRawDataSet( ref pos, rawData );
            ARMRaw.SSM_Wst = bRawDataSet( ref pos, rawData );

            // Each of the next four counters sits at its own fixed offset, with the cursor reset
            // before every one.
            pos = 0x92c; // 2348
            ARMRaw.DownShiftCnt = usRawDataSet( ref pos, rawData );

            pos = 0x930; // 2352
            ARMRaw.HeadStabilityCnt = usRawDataSet( ref pos, rawData );

            pos = 0x934; // 2356
            ARMRaw.HighFlyWriteCnt = usRawDataSet( ref pos, rawData );

            pos = 0x93c; // 2364
            ARMRaw.PreAmpErrCnt = usRawDataSet( ref pos, rawData );

            // Five counters read back to back with uiRawDataSet; these are the last fixed fields
            // in the buffer.
            pos = 0x940; // 2368
            ARMRaw.RdRecoveryAttemptCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.CmdTimepoutResetCnt = uiRawDataSet( ref pos, rawData );
            ARMRaw.CRCErrRateTotalCnt = uiRawDataSet( ref pos, rawData );

            ARMRaw.OverTempLimitTime = uiRawDataSet( ref pos, rawData );
            ARMRaw.UnderTempLimitTime = uiRawDataSet( ref pos, rawData );

            // Only model types 46, 47, 48 and 49 carry this table. For other models it is not read
            // and stays as it was after Reset.
            if( m_Hddinfo.ModelType == 46 || m_Hddinfo.ModelType == 47 || m_Hddinfo.ModelType == 48 || m_Hddinfo.ModelType == 49 )
            {
                // The table starts well past the last fixed field, so the input must be long
                // enough to reach it.
                pos = 0xc70;
                // The entry count comes from the drive information, not from the buffer. It must
                // fit both the table and the bytes remaining in the buffer.
                for( int i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++ )
                    ARMRaw.LatestDeltaFHTable[i] = usRawDataSet( ref pos, rawData );
            }


            // Runs last so that PowerOnHours is derived from the counter decoded above;
            // VendorSMARTStdLogOut reads it.
            SetPowerOnHours();
        }

        /// <summary>
        /// VENDR SMART OUT 出力
        /// </summary>
        /// <returns>結果文字列</returns>
        public override string VendorSMARTOut()
        {
            // Builds the full report from ARMRaw alone, as one string of CRLF-terminated lines, so
            // it reflects the last decode.
            string szReadthreshold;
            string szWritethreshold;
            string szSeekthreshold;
            string szSeekudothreshold;
            string szReadwrite;

            // Fixed reference texts, not read from the drive. Each is printed in parentheses
            // beside entries 1 and 2 of a cumulative triple, while entry 0 gets a live count from
            // ARMRaw.
            szReadthreshold = "5";
            szReadwrite = "12A05Fh";
            szWritethreshold = "50000";
            szSeekthreshold = "50";
            szSeekudothreshold = "0FA0h";

            string strOut = "";

            strOut += "  +------------------------------------------------------------------------------+\r\n";
            strOut += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            strOut += "  +------------------------------------------------------------------------------+\r\n";

            // Only bit 0x100 of the status is tested; the other bits do not affect this line.
            if( ( ARMRaw.SmartStatus & 0x100 ) == 0x100 )
                strOut += "      Attribute Autosave            : enabled\r\n";
            else
                strOut += "      Attribute Autosave            : disabled\r\n";

            strOut += "      Power cycle count             : " +
                            ARMRaw.PwCycleCnt.ToString( "" ) + "\r\n";
            strOut += "      Start/stop count              : " +
                            ARMRaw.STStopCnt.ToString( "" ) + "\r\n";

            // Entry 2 is concatenated without ToString, which produces the same default text as
            // the other entries.
            strOut += "      Total spinup time             : " +
                            ARMRaw.CumulSpinuprawCnt[0].ToString( "" ) + "(" + ARMRaw.SpinUpCntinPart0.ToString() + ") " +
                            ARMRaw.CumulSpinuprawCnt[1].ToString( "" ) + "(" + szReadthreshold + ") " +
                            ARMRaw.CumulSpinuprawCnt[2] + "(" + szReadthreshold + ") \r\n";
            // The value is stored in 100 ms steps, so a stored 35 prints as 3500 ms.
            strOut += "      Last spinup time              : " +
                            ( ARMRaw.LastSpinUptime * 100 ) + " ms\r\n";
            strOut += "      Spin refernce                 : " +
                            ARMRaw.SpinUpRefVal.ToString( "" ) + "\r\n";
            strOut += "      Total spin retries            : " +
                            ARMRaw.CumulSpinUpRetrycnt[0].ToString() + "(" + ARMRaw.SpinupCntCumuPart0.ToString() + ") " +
                            ARMRaw.CumulSpinUpRetrycnt[1].ToString() + "(" + szReadthreshold + ") " +
                            ARMRaw.CumulSpinUpRetrycnt[2].ToString() + "(" + szReadthreshold + ") \r\n";
            strOut += "      Last spin retry count         : " +
                            ARMRaw.SpinupLastRetry.ToString( "" ) + "\r\n";

            // The block count prints in hexadecimal with an h suffix; for example, 255 appears as
            // "(FFh)".
            strOut += "      Read error count              : " +
                            ARMRaw.CumulRdErrCnt[0].ToString( "" ) + "(" + ARMRaw.NumofblksRdinPart0.ToString( "X" ) + "h) " +
                            ARMRaw.CumulRdErrCnt[1].ToString( "" ) + "(" + szReadwrite + ") " +
                            ARMRaw.CumulRdErrCnt[2].ToString( "" ) + "(" + szReadwrite + ") \r\n";

            // The entries print in reverse order, 2, 1, 0, and the line ends with the lifetime
            // G-sense count.
            strOut += "      G-Sense Error Count           : " +
                            ARMRaw.GsansorCumu[2].ToString( "" ) + "(" + ARMRaw.WriteBlockCntCumu.ToString() + ") " +
                            ARMRaw.GsansorCumu[1].ToString( "" ) + "(" + szReadwrite.ToString() + ") " +
                            ARMRaw.GsansorCumu[0].ToString( "" ) + "(" + szReadwrite.ToString() + ") " +
                            "Life[" + ARMRaw.GSenseErrLife.ToString() + "]\r\n";

            strOut += "      Seek error count              : " +
                            ARMRaw.CumulSeekErrCnt[0].ToString( "" ) + "(" + ARMRaw.SeekcntinCumulated.ToString( "" ) + ") " +
                            ARMRaw.CumulSeekErrCnt[1].ToString( "" ) + "(" + szWritethreshold + ") " +
                            ARMRaw.CumulSeekErrCnt[2].ToString( "" ) + "(" + szWritethreshold + ") \r\n";
            // Only bit 0 of the flag byte is tested.
            if( ( ARMRaw.CRCErrFlag & 1 ) == 1 )
                strOut += "      Ultra DMA flag                : ultra was done\r\n";
            else
                strOut += "      Ultra DMA flag                : no ultra\r\n";

            // The Ultra DMA block count prints in hexadecimal beside entry 0.
            strOut += "      CRC error count               : " +
                            ARMRaw.CumulCRCErrCnt[0].ToString( "" ) + "(" + ARMRaw.NumofBlksUltraDMAinPart0.ToString( "X" ) + "h) " +
                            ARMRaw.CumulCRCErrCnt[1].ToString( "" ) + "(" + szSeekudothreshold + ") " +
                            ARMRaw.CumulCRCErrCnt[2].ToString( "" ) + "(" + szSeekudothreshold + ") \r\n";
            strOut += "      Total CRC error count         : " +
                            ARMRaw.TotalofCRCErr.ToString( "" ) + "\r\n";
            double q;
            int loffh;
            int loffm;
            int loffs;
            int loff1;
            int loffpd;
            int loffpt;

            // The raw counter divided by 1250000 gives tenths of a second. Example: a raw value of
            // 1250000 × 36610 gives 36610 tenths, which is 3661 s: 1 hour, 1 minute, 1 second.
            q = 1250000.0;
            loffh = (int)( ARMRaw.PowerOnHours / q );
            // Continuing the example, 3661 % 60 gives 1 second.
            loffs = ( loffh / 10 ) % 60;

            // (3661 / 60) % 60 gives 1 minute.
            loffm = ( loffh / 10 / 60 ) % 60;

            // Whole hours; in the example, 3661 / 3600 is 1. This is then split into days and the
            // hour of the day.
            loff1 = loffh / 10 / 3600;
            loffpd = ( loff1 ) % 24;
            loffpt = loff1 / 24;
            // The sec figure is the remainder within the hour (minutes × 60 + seconds). The
            // example prints "1 hours / 61 sec (0 day(s),1:1.1)".
            strOut += "      Power on hours                : " +
                            loff1.ToString( "" ) + " hours / " + ( ( loffm * 60 ) + loffs ) + " sec (" + loffpt + " day(s)," + loffpd + ":" + loffm + "." + loffs + ")\r\n";

            strOut += "      Read Scan Uncorr. Error       : " +
                                ARMRaw.RdScanUncorErrCnt.ToString( "" ) + "\r\n";
            strOut += "      ODC Status                    : " +
                            ARMRaw.ODCStatus.ToString( "X" ) + "h\r\n";
            strOut += "      ODC Runtime                   : " +
                            ARMRaw.ODCRuntime.ToString( "X" ) + "h\r\n";
            strOut += "      ODC Sequential Seek           : " +
                            ARMRaw.ODCSeekTime.ToString( "X" ) + "h\r\n";
            // X4 pads to at least four hex digits; 26 prints as 001A.
            strOut += "      ODC Capabirity                : " +
                            ARMRaw.ODCCapability.ToString( "X4" ) + "h\r\n";
            strOut += "      Reference time for ODC Rd Scan: " +
                            ARMRaw.ReftimeforODCRndmScan.ToString( "X4" ) + "h\r\n";
            strOut += "      Reference time for Short Self : " +
                            ARMRaw.ReftimeforShortSelftest.ToString( "X4" ) + "h\r\n";
            strOut += "      Reference time for Ext Self   : " +
                            ARMRaw.ReftimeforExtendSelftest.ToString( "X4" ) + "h\r\n";
            // Example: LoadHr 50 and LoadSecnt 1234 give 2 days and hour 2. Then 1234 / 600 gives
            // minute 2, and (1234 % 600) / 10 gives second 3.
            loffpt = (int)( ARMRaw.LoadHr / 24 );
            loffpd = (int)( ARMRaw.LoadHr % 24 );
            loffm = ARMRaw.LoadSecnt / 600;
            loffs = ( ARMRaw.LoadSecnt % 600 ) / 10;
            // LoadSecnt / 10 gives whole seconds, 123 in the example. D2 pads each part, so the
            // example prints "(2 day(s),02:02.03)".
            strOut += "      Loaded hours                  : " +
                            ARMRaw.LoadHr.ToString( "" ) + " hours / " + ( ARMRaw.LoadSecnt / 10 ) + " sec (" + loffpt + " day(s)," + loffpd.ToString( "D2" ) + ":" + loffm.ToString( "D2" ) + "." + loffs.ToString( "D2" ) + ")\r\n";
            strOut += "      Load/unload count             : " +
                            ARMRaw.LoadCycleCnt.ToString( "" ) + "\r\n";
            strOut += "      Power-off retract count       : " +
                            ARMRaw.PwOffRetractCnt.ToString( "" ) + "\r\n";
            strOut += "      Emergency unload count        : " +
                            ARMRaw.EmgncyUnloadCnt.ToString( "" ) + "\r\n";
            strOut += "      Push outer count              : " +
                            ARMRaw.PushOuterLoadCnt.ToString( "" ) + "\r\n";
            strOut += "      Total load retry count        : " +
                            ARMRaw.CumuLoadRetryCnt[0].ToString( "" ) + "(" + ARMRaw.CumuLoadCntPart0.ToString( "" ) + ") " +
                            ARMRaw.CumuLoadRetryCnt[1].ToString( "" ) + "(" + szSeekthreshold + ") " +
                            ARMRaw.CumuLoadRetryCnt[2].ToString( "" ) + "(" + szSeekthreshold + ") \r\n";
            strOut += "      Last load retry count         : " +
                            ARMRaw.LastLoadRetryCnt.ToString( "" ) + "\r\n";
            // The three load-time entries print with no reference text.
            strOut += "      Total load-in time            : " +
                            ARMRaw.CumuLoadTime[0].ToString( "" ) + " " + ARMRaw.CumuLoadTime[1].ToString( "" ) + " " + ARMRaw.CumuLoadTime[2].ToString( "" ) + "\r\n";
            // Stored in 100 ms steps, like the last spin-up time.
            strOut += "      Last load-in time             : " +
                            ( ARMRaw.LastLoadTime * 100 ) + " ms\r\n";

            strOut += "      Total Seek Error Count        : " +
                            ARMRaw.GrossSeekErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Total Seek Count              : " +
                            ARMRaw.GrossSeekCnt.ToString( "" ) + "\r\n";
            strOut += "      Total Load Error Count        : " +
                            ARMRaw.GrossLoadErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Total Load Count              : " +
                            ARMRaw.GrossLoadCnt.ToString( "" ) + "\r\n";
            strOut += "      Total Spinup Error Count      : " +
                            ARMRaw.GrossSpinUpErroCnt.ToString( "" ) + "\r\n";
            strOut += "      Total Spinup Count            : " +
                            ARMRaw.GrossSpinUpCnt.ToString( "" ) + "\r\n";
            strOut += "      Track Error Count             : " +
                            ARMRaw.TrackErrCnt.ToString( "" ) + "\r\n";
            strOut += "      SA Over Run Count             : " +
                            ARMRaw.SAOverrunCnt.ToString( "" ) + "\r\n";
            // This line and the next two print the partition 1 value first, then partition 0.
            strOut += "      Cumulated Unlock Count        : " +
                            ARMRaw.CumulUnlockCnt1.ToString( "" ) + " / " + ARMRaw.CumulUnlockCnt0.ToString( "" ) + "\r\n";
            strOut += "      Cumulated Misread Count       : " +
                            ARMRaw.CumulMisRdCnt1.ToString( "" ) + " / " + ARMRaw.CumulMisRdCnt0.ToString( "" ) + "\r\n";
            strOut += "      Revolution Count partition    : " +
                            ARMRaw.RevCntPart1.ToString( "" ) + " / " + ARMRaw.RevCntPart0.ToString( "" ) + "\r\n";
            strOut += "      Sys ECC Host on the Crct Cnt  : " +
                            ARMRaw.ECCHostCrctCnt.ToString( "" ) + "\r\n";
            strOut += "      Sys ECC Host LBA Err Cnt      : " +
                            ARMRaw.ECCHostLBAErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Sys ECC Host Uncor. Err Cnt   : " +
                            ARMRaw.ECCHostUncorErrCnt.ToString( "" ) + "\r\n";
            strOut += "      VCO Reset Count               : " +
                            ARMRaw.VcoResetCnt.ToString( "" ) + "\r\n";
            strOut += "      Self Reset Count              : " +
                            ARMRaw.SelfresetCnt.ToString( "" ) + "\r\n";
            strOut += "      Flash ROM Correction Count    : " +
                            ARMRaw.FromCorrectionCount.ToString( "" ) + "\r\n";
            strOut += "      Flash ROM Latest Data         : " +
                            ARMRaw.LatestCorrectiondata.ToString( "" ) + "\r\n";
            strOut += "      Flash ROM Latest Location     : " +
                            ARMRaw.LatestCorrectionLocation.ToString( "" ) + "\r\n";
            strOut += "      D-DST_CurSeg                  : " +
                            ARMRaw.DELLDSTCurSeg.ToString( "" ) + "\r\n";
            strOut += "      rtc_save_RndRdST              : " +
                            ARMRaw.rtcsaveRndRdST.ToString( "" ) + "\r\n";
            strOut += "      Read  Command Count           : " +
                            ARMRaw.RdCmdCnt.ToString( "" ) + "\r\n";
            strOut += "      Write Command Count           : " +
                            ARMRaw.WrCmdCnt.ToString( "" ) + "\r\n";
            strOut += "      PFAD_RdBlk_Sum                : " +
                            ARMRaw.RdBlockCnt.ToString( "" ) + "\r\n";
            strOut += "      PFAD_WrBlk_Sum                : " +
                            ARMRaw.WrBlockCnt.ToString( "" ) + "\r\n";
            strOut += "      Host System ECC Err           : " +
                            ARMRaw.ECCHostCrctCnt.ToString( "" ) + "\r\n";
            strOut += "      Host System Err UnRcv         : " +
                            ARMRaw.ECCHostUncorErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Host System ECC LBA Err Count : " +
                            ARMRaw.ECCHostLBAErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Seq Rd Blks OD Size           : " +
                            ARMRaw.ShortTestODRdsize.ToString( "" ) + "\r\n";
            strOut += "      Seq Rd Blks ID Size           : " +
                            ARMRaw.ShortTestIDRdsize.ToString( "" ) + "\r\n";
            strOut += "      ODCdelayDefault               : " +
                            ARMRaw.ODCDelayDefault.ToString( "" ) + "\r\n";
            strOut += "      ODCdelayPORDefault            : " +
                            ARMRaw.ODCDelayPORdefault.ToString( "" ) + "\r\n";
            strOut += "      ODCdelayCmdDefault            : " +
                            ARMRaw.ODCDelayCmdDefault.ToString( "" ) + "\r\n";
            strOut += "      ODCCycle                      : " +
                            ARMRaw.ODCCycle.ToString( "" ) + "\r\n";
            strOut += "      Gross Seek Errors             : " +
                            ARMRaw.GrossSeekCnt.ToString( "" ) + "\r\n";
            strOut += "      Dummy SAM Count               : " +
                            ARMRaw.DummySAMcnt.ToString( "" ) + "\r\n";
            // A blank line separates the end-to-end section from the counters above.
            strOut += "\r\n";
            strOut += "      ----- End to End Error Count----\r\n";

            strOut += "      Read  Err Cnt         : " + ARMRaw.EndtoEndRdErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Write Err Cnt         : " + ARMRaw.EndtoEndWrErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Host Unrecoverd Err   : " + ARMRaw.EndtoEndHostUnrecoveredErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Drive Recoverd Err    : " + ARMRaw.EndtoEndDriveRecoveredErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Drive Unrecoverd Err  : " + ARMRaw.EndtoEndDriveUnrecoveredErrCnt.ToString( "" ) + "\r\n";
            strOut += "      Drive Force Write     : " + ARMRaw.EndtoEndDriveForceWriteCnt.ToString( "" ) + "\r\n";
            strOut += "      One after Another Rec : " + ARMRaw.EndtoEndOneAfterAnotherRec.ToString( "" ) + "\r\n";
            strOut += "\r\n";

            strOut += "      --- Temperature Distribution --- \r\n";
            // The same split as for loaded hours, but here loffh holds the days and the parts are
            // not zero-padded.
            loffh = ( ARMRaw.LastRecPoHour ) / 24;
            loffpd = ( ARMRaw.LastRecPoHour ) % 24;
            loffm = ( ARMRaw.LastRecPosec ) / 600;
            loffs = ( ARMRaw.LastRecPosec % 600 ) / 10;


            strOut += "      Last Time Recorded            : " +
                            ARMRaw.LastRecPoHour.ToString( "" ) + " hours / " + ( ARMRaw.LastRecPosec / 10 ) + " sec (" + loffh + " day(s)," + loffpd + ":" + loffm + "." + loffs + ")\r\n";
            // Header row for the distribution counts printed below it.
            strOut += "       <-5C -4..4 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C\r\n";
            // Each value is already a string, so the numeric part of the format has no effect and
            // only the width applies. Values are right-aligned to 5 characters for the first three
            // columns and 6 for the rest.
            strOut += "      " + string.Format( "{0,5:####0}", ARMRaw.TempDistribution[0].ToString( "" ) ) + " " +
                               string.Format( "{0,5:####0}", ARMRaw.TempDistribution[1].ToString( "" ) ) + " " +
                               string.Format( "{0,5:####0}", ARMRaw.TempDistribution[2].ToString( "" ) ) + " " +
                               string.Format( "{0,6:####0}", ARMRaw.TempDistribution[3].ToString( "" ) ) + " " +
                               string.Format( "{0,6:####0}", ARMRaw.TempDistribution[4].ToString( "" ) ) + " " +
                               string.Format( "{0,6:####0}", ARMRaw.TempDistribution[5].ToString( "" ) ) + " " +
                               string.Format( "{0,6:####0}", ARMRaw.TempDistribution[6].ToString( "" ) ) + " " +
                               string.Format( "{0,6:####0}", ARMRaw.TempDistribution[7].ToString( "" ) ) + " " +
                               string.Format( "{0,6:####0}", ARMRaw.TempDistribution[8].ToString( "" ) ) + "\r\n";

            strOut += "      Averaged Temperature          : " + ARMRaw.Avetemp.ToString( "" ) + "\r\n";

            strOut += "      \r\n";
            strOut += "         --- Worst Attribute Values ---\r\n";
            // The cast to short makes a 16-bit value with the top bit set print as negative;
            // 0xFFFB prints as -5.
            strOut += "      Highest Temperature           : " +
                            ( (short)ARMRaw.HighestTemp ).ToString( "" ) + "\r\n";
            strOut += "      Lowest Temperature            : " +
                            ( (short)ARMRaw.LowestTemp ).ToString( "" ) + "\r\n";
            // Worst values are printed as stored, in decimal, with no scaling.
            strOut += "      Reassign                      : " +
                            ARMRaw.WstValofReasSecCnt.ToString( "" ) + "\r\n";
            strOut += "      Throughput                    : " +
                            ARMRaw.WstValforThroughputODC.ToString( "" ) + "\r\n";
            strOut += "      Seek Time                     : " +
                            ARMRaw.WstValofSeekTimeODC.ToString( "" ) + "\r\n";
            strOut += "      Spin Time                     : " +
                            ARMRaw.WstValforSpinUp.ToString( "" ) + "\r\n";
            strOut += "      Spin Retry                    : " +
                            ARMRaw.WstValofSpinupRetry.ToString( "" ) + "\r\n";
            strOut += "      Read Error                    : " +
                            ARMRaw.WstValofRdErrRate.ToString( "" ) + "\r\n";
            strOut += "      Seek Error                    : " +
                            ARMRaw.WstValforSeekErrate.ToString( "" ) + "\r\n";
            strOut += "      Load Retry                    : " +
                            ARMRaw.WstLoadRetryVal.ToString( "" ) + "\r\n";
            strOut += "      Load In Time                  : " +
                            ARMRaw.WstValofLoadTime.ToString( "" ) + "\r\n";
            strOut += "      CRC Error                     : " +
                            ARMRaw.WstValforCRCErr.ToString( "" ) + "\r\n";
            strOut += "      Pending Sector                : " +
                            ARMRaw.WstforPendSecorCnt.ToString( "" ) + "\r\n";
            strOut += "      Scan Uncorrect.               : " +
                            ARMRaw.WstforRdScanUncor.ToString( "" ) + "\r\n";
            strOut += "      Realloc Event                 : " +
                            ARMRaw.WstValofReallcatedEvtCnt.ToString( "" ) + "\r\n";
            strOut += "      Head Amplitude                : " +
                            ARMRaw.WstforHeadAMP.ToString( "" ) + "\r\n";

            // A trailing line that holds only the indent ends the report.
            strOut += "      \r\n";


            return strOut;
        }

        /// <summary>
        /// VENDR SMART OUT 出力　通常ログ系
        /// </summary>
        /// <returns>結果文字列</returns>
        public override string VendorSMARTStdLogOut()
        {

            // Short summary for the standard log. Power-on time comes from PowerOnHours[0], filled
            // by SetPowerOnHours, so only whole hours appear.
            string strOut = "";

            strOut += "      Power on hours                : " +
                           PowerOnHours[0].ToString( "" ) + "\r\n";

            strOut += "      Power cycle count             : " +
                            ARMRaw.PwCycleCnt.ToString( "" ) + "\r\n";

            strOut += "      Start/stop count              : " +
                            ARMRaw.STStopCnt.ToString( "" ) + "\r\n";

            strOut += "      Load count                    : " +
                            ARMRaw.LoadCycleCnt.ToString( "" ) +
                           "\r\n";

            strOut += "      CRC error count               : " +
                            ARMRaw.TotalofCRCErr.ToString( "" ) +
                           "\r\n";

            // The temperatures use the same signed cast as the full report.
            strOut += "      Highest Temperature (deg)     : " +
                            ( (short)ARMRaw.HighestTemp ).ToString( "" ) + "\r\n";
            strOut += "      Lowest Temperature (deg)      : " +
                            ( (short)ARMRaw.LowestTemp ).ToString( "" ) + "\r\n";

            return strOut;
        }

        public override object GetDecodedData()
        {
            // Publishes the current ARMRaw through DecodedData and returns that same object.
            DecodedData = (object)ARMRaw;
            return DecodedData;
        }

        public override void GetCSVData( ref System.Collections.ArrayList CSVData )
        {
            // Writes slots 0 to 23 of the caller's list by index. The ArrayList indexer replaces
            // only existing entries and throws for an index at or past Count, so the list must
            // already hold at least 24 elements. The boxed types differ from slot to slot, so
            // readers must unbox each slot with its own type.
            double q;
            ulong loff1, loffpt;

            q = 1250000.0;
            // The same conversion as SetPowerOnHours: tenths of a second, truncated to uint.
            loff1 = (uint)( ARMRaw.PowerOnHours / q );
            loffpt = (uint)( loff1 / 10 / 3600 );
            // Whole power-on hours; for 36610 tenths this is 1.
            CSVData[0] = loffpt;
            CSVData[1] = (ulong)ARMRaw.LoadHr;
            CSVData[2] = (ulong)ARMRaw.SpinUpCntinPart0;
            CSVData[3] = (ulong)ARMRaw.PwCycleCnt;
            CSVData[4] = (ulong)ARMRaw.STStopCnt;
            CSVData[5] = (ulong)ARMRaw.LoadCycleCnt;
            // Sum of the first two cumulative load retry entries, widened to ulong before adding.
            CSVData[6] = (ulong)ARMRaw.CumuLoadRetryCnt[0] + (ulong)ARMRaw.CumuLoadRetryCnt[1];
            CSVData[7] = (ushort)ARMRaw.PwOffRetractCnt;
            CSVData[8] = ARMRaw.EmgncyUnloadCnt;
            // Slots 9 and 15 always hold zero, boxed as ushort and ulong respectively.
            CSVData[9] = (ushort)0;
            CSVData[10] = ARMRaw.PushOuterLoadCnt;
            CSVData[11] = (ulong)ARMRaw.TotalofCRCErr;
            CSVData[12] = (ulong)ARMRaw.GSenseErrLife;
            CSVData[13] = ARMRaw.HighestTemp;
            CSVData[14] = ARMRaw.LowestTemp;
            CSVData[15] = (ulong)0;
            CSVData[16] = ARMRaw.RdBlockCnt;
            CSVData[17] = ARMRaw.WrBlockCnt;
            CSVData[18] = ARMRaw.RdCmdCnt;
            CSVData[19] = ARMRaw.WrCmdCnt;
            // Slots 20 and 23 hold whole arrays rather than single counts.
            CSVData[20] = ARMRaw.TempDistribution;
            CSVData[21] = ARMRaw.FFSWorkCnt;
            CSVData[22] = ARMRaw.Avetemp;
            CSVData[23] = ARMRaw.LatestDeltaFHTable;
        }

        /// <summary>
        /// 累積電源ＯＮ時間をユーザ及び標準ログ表示用積算値に変換し格納
        /// </summary>
        public override void SetPowerOnHours()
        {
            // Splits the raw counter into whole hours, stored in PowerOnHours[0], and the
            // remainder within the hour in tenths of a second, stored in PowerOnHours[1]. The
            // short log reads element 0.
            double q;
            ulong loff1, loffhz, loffs, loffpt, loffm;

            q = 1250000.0;
            // Tenths of a second, truncated. Example: a raw value of 1250000 × 36615 gives 36615.
            loff1 = (uint)( ARMRaw.PowerOnHours / q );
            // The tenths digit of a second; 5 in the example.
            loffhz = (uint)( loff1 % 10 );
            // Seconds within the minute; (36615 / 10) % 60 gives 1.
            loffs = (uint)( ( loff1 / 10 ) % 60 );
            loffpt = (uint)( loff1 / 10 / 3600 );
            // Minutes within the hour; (3661 / 60) % 60 gives 1.
            loffm = (uint)( ( loff1 / 10 / 60 ) % 60 );
            PowerOnHours[0] = loffpt;
            // The remainder rebuilt in tenths: 1 × 10 + 1 × 600 + 5 gives 615 (61.5 s), while
            // element 0 holds 1 hour.
            PowerOnHours[1] = ( loffs * 10 ) + ( loffm * 600 ) + loffhz;
        }
    }
}
