/*
 * Decodes a 256-word SMART persistent raw-data block for one drive family into a
 * Vancouver5SMARTRawData record, then renders that record as a full text report, a short log
 * summary and a CSV row. The constructor reads one character of the firmware revision string. That
 * character code decides at three points in the parse, and once in the full report, whether extra
 * field groups are present or are skipped as reserved entries. SMARTReadRawDataSet must run first:
 * it rebuilds VNFRaw, walks one shared byte offset through the buffer in a fixed order, and ends
 * by copying the power-on time into PowerOnHours. The output methods only read the VNFRaw left by
 * that call.
 */
using System;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// Supplies the PersistentDecode overrides for this layout; VNFRaw, m_Hddinfo, DecodedData and
    /// PowerOnHours are not declared here, so all methods share that inherited state.
    /// </summary>
    public class Vancouver5VSMART : PersistentDecode
    {
        /// <summary>
        /// Character code of the firmware revision's sixth character, set once in the constructor;
        /// every version-dependent branch compares it with 0x37, and values at or above it select
        /// the layout with the extra threshold, flag and PFAD fields.
        /// </summary>
        ushort usFWRev;
        /// <summary>
        /// Keeps the drive info and derives usFWRev from it, so the firmware layout is fixed for
        /// the lifetime of the decoder and every later parse uses the same branches.
        /// </summary>
        public Vancouver5VSMART(NorteVex.Common.HDDInfoStruct hddinfo)
        {
            m_Hddinfo = hddinfo;
            // Substring(5, 1) needs a revision string of at least six characters, otherwise it
            // throws and construction fails; Convert.ToChar turns the one-character string into
            // that character, and the cast keeps its numeric code, not a parsed digit value.
            usFWRev = (ushort)Convert.ToChar(m_Hddinfo.FWRev.Substring(5, 1));
        }

        //----------------------------------------------//
        public override void SMARTReadRawDataSet(uint[] uiDat)
        {
            // Parses the raw block into a fresh record; uiDat must hold at least 256 entries.
            // iStartRow is passed by reference to every read helper and is shared by all reads, so
            // the order of the calls below is the layout: inserting, removing or reordering a
            // read, or switching the helper used for a field, moves every field after it.
            int iStartRow;
            // A new record is built on each call, so nothing from an earlier buffer survives;
            // Reset sets its starting values, and those values remain in any field that a firmware
            // branch does not read.
            VNFRaw = new Vancouver5SMARTRawData();
            VNFRaw.Reset();
            // 16bit data to 8bit data
            byte[] byDat = new byte[512]; //16bit * 256
            // Each word is split high byte first, so a word 0x1234 at index 3 becomes byDat[6] =
            // 0x12 and byDat[7] = 0x34; only bits 0 to 15 of each entry reach the buffer.
            for (int i = 0; i < 256; i++)
            {
                byDat[i*2 ] = (byte)(uiDat[i] >> 8);
                byDat[i*2+1] = (byte)(uiDat[i] & 0xFF);
            }

            // Decoding starts at byte offset 8, so the first four words of the block are never
            // read.
            iStartRow = 8;
            // 8
            VNFRaw.SmartStatus = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.SMARTRevs = usRawDataSet(ref iStartRow, byDat);
            // One threshold per attribute, read with the byte helper; the attribute order used
            // here is repeated by the AttrFlagEnt block below.
            VNFRaw.Thresholds.RdErrRate = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.ThroughputDurODC = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.SpinUpTime = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.STStopCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.ReasSecCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.SeekErrRate = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.SeektimeDurODC = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.PORHr = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.SpinRetryCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.PwcycleCnt = bRawDataSet(ref iStartRow, byDat);
            // Only revisions passing the 0x37 gate carry these four thresholds; for older firmware
            // they are not in the buffer, and the fields keep their reset values.
            if (usFWRev >= 0x37)
            {
                VNFRaw.Thresholds.EndtoEndErrCnt = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.Thresholds.ReportedUncorrectableErrs = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.Thresholds.CommandTimeOut = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.Thresholds.AirflowTemprature = bRawDataSet(ref iStartRow, byDat);
            }
            // The thresholds after the gated group are read for every revision, so for older
            // firmware they start right after PwcycleCnt.
            VNFRaw.Thresholds.PwoffRetCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.LoadcycleCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.Temp = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.RealEvtCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.PendSecCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.UnSecCntDurRDScan = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.UltraDMACRCErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.SpindleRunCurrent = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.GrossSeekErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.GrossLoadErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.GrossSpinUpErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.ServoRelUnExpErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.UnlockMisRdCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.FlashROMECCCrct = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.LoadHrs = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.LoadRetries = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.LoadinTime = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.Thresholds.GMRHeadAmp = bRawDataSet(ref  iStartRow, byDat);
            //Reserved-No Use
            int iNoUse=8;
            // Eight reserved entries are read and discarded only to advance the offset; this count
            // does not depend on firmware.
            for (int i = 0; i < iNoUse; i++)
            {
                bRawDataSet(ref iStartRow, byDat);
            }
            
            // Attribute flag entries follow in the same attribute order as the thresholds.
            VNFRaw.AttrFlagEnt.RdErrRate = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.ThroughputDurODC = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.SpinUpTime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.STStopCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.ReasSecCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.SeekErrRate = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.SeektimeDurODC = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.PORHr = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.SpinRetryCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.PwCycleCnt = usRawDataSet(ref iStartRow, byDat);
            // Same firmware gate as the thresholds: older firmware has no such entries here, so
            // these four flag fields keep their reset values.
            if (usFWRev >= 0x37)
            {
                VNFRaw.AttrFlagEnt.EndtoEndErrCnt = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.AttrFlagEnt.ReportedUncorrectableErrs = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.AttrFlagEnt.CommandTimeOut = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.AttrFlagEnt.AirflowTemprature = bRawDataSet(ref iStartRow, byDat);
            }
            VNFRaw.AttrFlagEnt.PwOffRetCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.LoadcycleCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.Temp = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.RealEvtCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.PendSecCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.UncSecCntDurRdScan = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.UltraDMACRCErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.SpindleRunCurrent = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.GrossSeekErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.GrossLoadErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.GrossSpinUpErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.ServoRelUnExpErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.UnlockMisRdCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.FlashROMECCCrct = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.LoadHrs = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.LoadRetries = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.LoadinTime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.AttrFlagEnt.GMRHeadAmp = usRawDataSet(ref iStartRow, byDat);

            //Reserved-No Use
            iNoUse = 8;
            // The reserved run after the flags is eight entries for older firmware and four when
            // the gate passes; changing either count shifts everything from the worst values
            // onward.
            if (usFWRev >= 0x37) iNoUse = 4;
            for (int i = 0; i < iNoUse; i++)
            {
                usRawDataSet(ref iStartRow, byDat);
            }
            
            // The worst-value bytes that start here are what the "Worst Attribute Values" section
            // of VendorSMARTOut prints, one line each.
            VNFRaw.WstValforReasCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforThroughput = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforSeekTime = bRawDataSet(ref iStartRow, byDat);
            // Each three-element cumulative counter is stored lowest index first, and the report
            // prints it from index 2 down to 0.
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulSpinuprawCnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            // The part-0 spinup count is printed in hex next to CumulSpinuprawCnt[2] and is also
            // CSV slot 2.
            VNFRaw.SpinUpCntinPart0 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.LastSpinUptime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforSpinUp = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.SpinUpRefVal = usRawDataSet(ref iStartRow, byDat);
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulSpinUpRetrycnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            VNFRaw.SpinUpCntinPart1 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.LastRetryCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforSpinUpRetry = bRawDataSet(ref iStartRow, byDat);
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulRdErrCnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            // This per-part block count is read with uiRawDataSet, unlike the counters around it,
            // and is printed in hex beside the read error totals.
            VNFRaw.ofblksRdinPart0 = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforRdErrRate = bRawDataSet(ref iStartRow, byDat);
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulSeekErrCnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            VNFRaw.ofSeekCntinPart0 = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforSeekErrate = bRawDataSet(ref iStartRow, byDat);
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulCRCErrCnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            VNFRaw.ofBlksUltraDMAinPart0 = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforCRCErr = bRawDataSet(ref iStartRow, byDat);
            // TotalofCRCErr is the single CRC total used by the short log and by CSV slot 11,
            // separate from the three-part CRC counter.
            VNFRaw.TotalofCRCErr = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.CRCErrFlag = bRawDataSet(ref iStartRow, byDat); //ultraDMA flag 1=done,2= nodone
            VNFRaw.WstforPendSecorCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.RdScanUncorErrCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstforRdScanUncor = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstforHeadAMP = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstforTemp = bRawDataSet(ref iStartRow, byDat);
            // ODC status and timing values are kept raw and shown only in hex by the report.
            VNFRaw.ODCStatus = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstforRealEvt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ODCRuntime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ODCSeekTime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ODCRdScantime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ReftimeforODCRdScan = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ReftimeforShortSelftest = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ReftimeforExtendSelftest = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.PORECCStatus1 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.PORECCStatus2 = usRawDataSet(ref iStartRow, byDat);
            // The POR ECC power cycle count and the POR ECC count are shown in hex in the report.
            VNFRaw.PORECCPwCycleCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PORECCCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ofEmergencyUnload = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.PushOuterCnt = usRawDataSet(ref iStartRow, byDat);
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulLoadRetryCnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            VNFRaw.ofLoadCntinPart0 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.LastLoadRetryCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforLoadRetryCnt = bRawDataSet(ref iStartRow, byDat);
            for (int i = 0; i < 3; i++)
            {
                VNFRaw.CumulLoadCnt[i] = usRawDataSet(ref iStartRow, byDat);
            }
            VNFRaw.LastLoadinttime = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.WstValforLoadingTime = bRawDataSet(ref iStartRow, byDat);
            // ODCCapabirity is printed as four hex digits.
            VNFRaw.ODCCapabirity = usRawDataSet(ref iStartRow, byDat);
            // The eight system ECC counters are read with the byte helper and printed in this same
            // order.
            VNFRaw.ECCHostCrctCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCHostLBAErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCHostUncorErrCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCHostUrcvdEventCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCDevErrInRw_erhCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCDevRcvdEventCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCDevUrcvdEventCnt = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.ECCDevForceWrtEventCnt = bRawDataSet(ref iStartRow, byDat);
            // VCO reset and self reset counts are read with different helpers; keep each helper as
            // it is so the offset stays aligned.
            VNFRaw.VCOResetCount = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.SelfResetCount = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.FROMCrctCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.FROMLatestCrctData = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.FROMLatestCrctLocation = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ErrlogRefHrforDELLDST = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.RndRdreftimeforDELLDST = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ServoMarkrefforDELLDST = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.GrayCoderefforDELLDST = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.DELLDSTCurSeg = usRawDataSet(ref iStartRow, byDat);
            // The remaining run of self-test, read-scan and iops values up to SaveSTStatus is read
            // for every revision and printed unconverted.
            VNFRaw.rtcsaveRndRdST = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.sttimendsts = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.pseekdone = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.ReadScanLBA = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.ODCRdScanPeriod = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.rtcRdScanPeriod = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.ODCRdScanStatus = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.IopsPeriod = usRawDataSet(ref iStartRow, byDat);
            // Read and write block sums and the seek sum are each stored as separate low and high
            // halves.
            VNFRaw.PFADRdBlkSumL = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADRdBlkSumH = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADWrBlkSumL = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADWrBlkSumH = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADSeekSumL = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADSeekSumH = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.SaveSTCurSeg = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.SaveSTStatus = bRawDataSet(ref iStartRow, byDat);
            // Revisions at or above 0x37 carry the PFAD error, command timeout, sequential read
            // and ODC delay group, followed by 36 reserved entries; older firmware reads none of
            // these fields and skips 97 reserved entries before the common tail.
            if (usFWRev >= 0x37)
            {
                VNFRaw.PFADCmdTOWst = bRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADRdErrCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADRdErrCntOC = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADWrErrCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADWrErrCntOC = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADUncErrCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADRptUncCnt = usRawDataSet(ref iStartRow, byDat);
                for (int i = 0; i < 3; i++)
                {
                    // PFADCmdTO is a three-element array filled lowest index first; the report
                    // prints it from index 2 down to 0.
                    VNFRaw.PFADCmdTO[i] = usRawDataSet(ref iStartRow, byDat);
                }
                VNFRaw.PFADCmdToCmdCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADCmdToCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADCmdTO5SecCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADCmdTO7SecCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADRcvdSeccCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADunRcvdSeccCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.PFADOaaRcvdSeccCnt = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.SeqRdBlksODhp = uiRawDataSet(ref iStartRow, byDat);
                VNFRaw.SeqRdBlksIDhp = uiRawDataSet(ref iStartRow, byDat);
                VNFRaw.SeqRdBlksMFThp = uiRawDataSet(ref iStartRow, byDat);
                VNFRaw.ChkRsHours = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.ChkRsLBARange = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.ODCdelayDefault = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.ODCdelayPORDefault = uiRawDataSet(ref iStartRow, byDat);
                VNFRaw.ODCdelayCmdDefault = usRawDataSet(ref iStartRow, byDat);
                VNFRaw.ODCLastCompHour = uiRawDataSet(ref iStartRow, byDat);
                // The trailing 36 entries are read only to move the offset.
                for (int i = 0; i < 36; i++)
                {
                    bRawDataSet(ref iStartRow, byDat);  // reserved, NA for customer request
                }
            }
            else
            {
                // For older firmware the whole PFAD group keeps its reset values, and
                // VendorSMARTOut prints that group only under the same gate.
                for (int i = 0; i < (37 + 60); i++) // 97 = (37+60)
                {
                    bRawDataSet(ref iStartRow, byDat);
                }
            }

            // The common tail is read for every revision; its totals feed the report, the short
            // log and the CSV row.
            VNFRaw.SMARTPreservedSts = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.PwCycleCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.STStopCnt = uiRawDataSet(ref iStartRow, byDat);
            // PorHrs1 holds whole hours; PorHrs2 is split by the report into minutes by dividing
            // by 600 and into seconds by dividing the remainder by 10.
            VNFRaw.PorHrs1 = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PorHrs2 = usRawDataSet(ref iStartRow, byDat);
            // LoadHr and LoadSecnt follow the same hours-plus-count pattern as the power-on fields
            // and are formatted the same way.
            VNFRaw.LoadHr = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.LoadSecnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.LoadUnloadCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PwOffRetractCnt = uiRawDataSet(ref iStartRow, byDat);
            // Temperatures are stored as read and reinterpreted as signed only when the text
            // outputs print them.
            VNFRaw.LowestTemp = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.HighestTemp = usRawDataSet(ref iStartRow, byDat);
            // Each gross error count is paired with the matching total count that follows it.
            VNFRaw.GrossSeekErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.GrossSeekCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.GrossLoadErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.GrossLoadCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.GrossSpinUpErroCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.GrossSpinUpCnt = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.TrackErrCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.SAOverrunCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.PolarityFlipCnt = usRawDataSet(ref iStartRow, byDat);
            // The paired cumulative and revolution counts are read part 1 before part 0, and the
            // report prints them in that order.
            VNFRaw.CumulUnlockCnt1 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.CumulUnlockCnt0 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.CumulMisRdCnt1 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.CumulMisRdCnt0 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.RevCntPart1 = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.RevCntPart0 = usRawDataSet(ref iStartRow, byDat);
            // PFADTemp, PFADAirflowHighCnt, PFADMOHour and PFADMOSec are parsed for every revision
            // but printed only for gated firmware.
            VNFRaw.PFADTemp = bRawDataSet(ref iStartRow, byDat);
            // NotUsed is read only to keep the offset aligned for the fields after it.
            VNFRaw.NotUsed = bRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADAirflowHighCnt = usRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADMOHour = uiRawDataSet(ref iStartRow, byDat);
            VNFRaw.PFADMOSec = usRawDataSet(ref iStartRow, byDat);

            // This must stay the last step, because it copies from the record just filled; called
            // earlier, it would copy the reset values.
            SetPowerOnHours();
        }

        //----------------------------------------------//
        public override string VendorSMARTOut()
        {
            // Builds the full report from VNFRaw as "label : value" lines, each ending in CRLF,
            // with a boxed title and a hex "h" suffix on hex fields; it reads only what
            // SMARTReadRawDataSet stored, so that must run first.
            string strBuf = "";

            // These five strings are fixed text printed in parentheses after the middle and low
            // elements of the cumulative counters; they are not computed from the data.
            string strFieldCnt = "5";
            string strTextCnt = "12A05Fh";
            string strLineCnt = "50000";
            string strCDCnt = "50";
            string strCntRecovery = "1F40h";

            // Day, hour, minute and second parts for the power-on and loaded times, filled below
            // from the whole hours and the count in the paired field.
            int iPORHrs_d;
            int iPORHrs_h;
            int iPORHrs_m;
            int iPORHrs_s_h, iPORHrs_s_l;

            int iLoadHrs_d;
            int iLoadHrs_h;
            int iLoadHrs_m;
            int iLoadHrs_s_h, iLoadHrs_s_l;

            strBuf += "  +------------------------------------------------------------------------------+\r\n";
            strBuf += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            strBuf += "  +------------------------------------------------------------------------------+\r\n";

            //SMART Status
            if ((VNFRaw.SmartStatus & 0x0002) == 0x0000)
                strBuf += "      Attribute Autosave            : disabled\r\n";
            else
                strBuf += "      Attribute Autosave            : enabled\r\n";
            //Revision
            strBuf += "      S.M.A.R.T. Revision Number    : " + VNFRaw.SMARTRevs.ToString() + "\r\n";
            // Power cycle and start/stop counts come from the common-tail totals, not from the
            // threshold or flag blocks.
            strBuf += "      Power cycle count             : " + VNFRaw.PwCycleCnt.ToString() + "\r\n";
            //2. Start / Stop Count
            strBuf += "      Start/stop count              : " + VNFRaw.STStopCnt.ToString() + "\r\n";

            // The cumulative layout is index 2, then the part-0 count in hex, then index 1 and
            // index 0, each followed by a fixed label; counts {4, 0, 1} with SpinUpCntinPart0 = 26
            // print "1(1Ah) 0(5) 4(5)".
            strBuf += "      Total spinup time             : " + VNFRaw.CumulSpinuprawCnt[2].ToString() + "(" + VNFRaw.SpinUpCntinPart0.ToString("X") + "h) " + VNFRaw.CumulSpinuprawCnt[1].ToString() + "(" + strFieldCnt + ") " + VNFRaw.CumulSpinuprawCnt[0] + "(" + strFieldCnt + ") \r\n";
            // LastSpinUptime counts 100 ms steps, so a stored 42 prints as 4200 ms.
            strBuf += "      Last spinup time              : " + VNFRaw.LastSpinUptime * 100 + " ms\r\n";
            strBuf += "      Spin refernce                 : " + VNFRaw.SpinUpRefVal.ToString() + "\r\n";
            strBuf += "      Total spin retries            : " + VNFRaw.CumulSpinUpRetrycnt[2].ToString() + "(" + VNFRaw.SpinUpCntinPart1.ToString("X") + "h) " + VNFRaw.CumulSpinUpRetrycnt[1].ToString() + "(" + strFieldCnt + ") " + VNFRaw.CumulSpinUpRetrycnt[0].ToString() + "(" + strFieldCnt + ") \r\n";
            strBuf += "      Last spin retry count         : " + VNFRaw.LastRetryCnt.ToString() + "\r\n";

            // Read, seek and CRC error counters use the same three-part layout, each with its own
            // fixed label string and its own part-0 count in hex.
            strBuf += "      Read error count              : " + VNFRaw.CumulRdErrCnt[2].ToString() + "(" + VNFRaw.ofblksRdinPart0.ToString("X") + "h) " + VNFRaw.CumulRdErrCnt[1].ToString() + "(" + strTextCnt + ") " + VNFRaw.CumulRdErrCnt[0].ToString() + "(" + strTextCnt + ") \r\n";
            strBuf += "      Seek error count              : " + VNFRaw.CumulSeekErrCnt[2].ToString() + "(" + VNFRaw.ofSeekCntinPart0.ToString("X") + "h) " + VNFRaw.CumulSeekErrCnt[1].ToString() + "(" + strLineCnt + ") " + VNFRaw.CumulSeekErrCnt[0].ToString() + "(" + strLineCnt + ") \r\n";
            strBuf += "      CRC error count               : " + VNFRaw.CumulCRCErrCnt[2].ToString() + "(" + VNFRaw.ofBlksUltraDMAinPart0.ToString("X") + "h) " + VNFRaw.CumulCRCErrCnt[1].ToString() + "(" + strCntRecovery + ") " + VNFRaw.CumulCRCErrCnt[0].ToString() + "(" + strCntRecovery + ") \r\n";
            strBuf += "      Total CRC error count         : " + VNFRaw.TotalofCRCErr.ToString() + "\r\n";
            // Only bit 0 is tested, so a flag of 1 or 3 prints "ultra was done" and 0 or 2 prints
            // "no ultra".
            if ((VNFRaw.CRCErrFlag & 0x01) == 0x01)
                strBuf += "      Ultra DMA flag                : ultra was done\r\n";
            else
                strBuf += "      Ultra DMA flag                : no ultra\r\n";

            // With PorHrs1 = 50 and PorHrs2 = 1234 the parts are 2 days and 2 hours, 1234 / 600 =
            // 2 minutes, and (1234 % 600) / 10 = 3 seconds, so the line reads "50 hours / 123 sec
            // (2 day(s),2:2.3)" with no zero padding.
            iPORHrs_d = (int)(VNFRaw.PorHrs1 / 24);
            iPORHrs_h = (int)(VNFRaw.PorHrs1 % 24);
            iPORHrs_m = VNFRaw.PorHrs2 / 600;
            iPORHrs_s_l = (VNFRaw.PorHrs2 % 600) / 10;
            iPORHrs_s_h = (VNFRaw.PorHrs2 % 600) % 10;
            strBuf += "      Power on hours                : " + VNFRaw.PorHrs1.ToString() + " hours / " + VNFRaw.PorHrs2 / 10 + " sec (" + iPORHrs_d + " day(s)," + iPORHrs_h + ":" + iPORHrs_m + "." + iPORHrs_s_l + ")\r\n";

            strBuf += "      Read Scan Uncorr. Error       : " + VNFRaw.RdScanUncorErrCnt.ToString() + "\r\n";

            // The X4 lines pad to four hex digits, so 0x1F shows as 001Fh; the plain X lines show
            // no padding.
            strBuf += "      ODC Status                    : " + VNFRaw.ODCStatus.ToString("X") + "h\r\n";
            strBuf += "      ODC Runtime                   : " + VNFRaw.ODCRuntime.ToString("X") + "h\r\n";
            strBuf += "      ODC Sequential Seek           : " + VNFRaw.ODCSeekTime.ToString("X") + "h\r\n";
            strBuf += "      ScanTimer                     : " + VNFRaw.ODCRdScantime.ToString("X") + "h\r\n";
            strBuf += "      Reference time for ODC Rd Scan: " + VNFRaw.ReftimeforODCRdScan.ToString("X4") + "h\r\n";
            strBuf += "      Reference time for Short Self : " + VNFRaw.ReftimeforShortSelftest.ToString("X4") + "h\r\n";
            strBuf += "      Reference time for Ext Self   : " + VNFRaw.ReftimeforExtendSelftest.ToString("X4") + "h\r\n";
            strBuf += "      POR ECC Status                : " + VNFRaw.PORECCStatus1.ToString("X") + "h / " + VNFRaw.PORECCStatus2.ToString("X") + "h\r\n";
            strBuf += "      POR ECC PowerCycle count      : " + VNFRaw.PORECCPwCycleCnt.ToString("X") + "h\r\n";
            strBuf += "      POR ECC count                 : " + VNFRaw.PORECCCnt.ToString("X") + "h\r\n";

            // Same split as the power-on time, but with two-digit padding: LoadHr = 30 and
            // LoadSecnt = 6125 give "30 hours / 612 sec (1 day(s),06:10.12)".
            iLoadHrs_d = (int)(VNFRaw.LoadHr / 24);
            iLoadHrs_h = (int)(VNFRaw.LoadHr % 24);
            iLoadHrs_m = VNFRaw.LoadSecnt / 600;
            iLoadHrs_s_l = (VNFRaw.LoadSecnt % 600) / 10;
            iLoadHrs_s_h = (VNFRaw.LoadSecnt % 600) % 10;
            strBuf += "      Loaded hours                  : " + VNFRaw.LoadHr.ToString() + " hours / " + (VNFRaw.LoadSecnt / 10) + " sec (" + iLoadHrs_d + " day(s)," + iLoadHrs_h.ToString("D2") + ":" + iLoadHrs_m.ToString("D2") + "." + iLoadHrs_s_l.ToString("D2") + ")\r\n";
            strBuf += "      Load/unload count             : " + VNFRaw.LoadUnloadCnt.ToString() + "\r\n";
            strBuf += "      Power-off retract count       : " + VNFRaw.PwOffRetractCnt.ToString() + "\r\n";
            strBuf += "      Emergency unload count        : " + VNFRaw.ofEmergencyUnload.ToString() + "\r\n";
            strBuf += "      Push outer count              : " + VNFRaw.PushOuterCnt.ToString() + "\r\n";
            // Load retries use the three-part layout with strCDCnt as the label, while the load-in
            // totals below print their three elements plain, separated by spaces.
            strBuf += "      Total load retry count        : " + VNFRaw.CumulLoadRetryCnt[2].ToString() + "(" + VNFRaw.ofLoadCntinPart0.ToString("X") + "h) " + VNFRaw.CumulLoadRetryCnt[1].ToString() + "(" + strCDCnt + ") " + VNFRaw.CumulLoadRetryCnt[0].ToString() + "(" + strCDCnt + ") \r\n";
            strBuf += "      Last load retry count         : " + VNFRaw.LastLoadRetryCnt.ToString() + "\r\n";

            strBuf += "      Total load-in time            : " + VNFRaw.CumulLoadCnt[2].ToString() + " " + VNFRaw.CumulLoadCnt[1].ToString() + " " + VNFRaw.CumulLoadCnt[0].ToString() + "\r\n";
            // Same 100 ms steps as the last spinup time: 15 prints as 1500 ms.
            strBuf += "      Last load-in time             : " + VNFRaw.LastLoadinttime * 100 + " ms\r\n";

            strBuf += "      ODC Capabirity                : " + VNFRaw.ODCCapabirity.ToString("X4") + "h\r\n";

            // Gross totals print in decimal, each error count followed by its matching total
            // count.
            strBuf += "      Total Seek Error Count        : " + VNFRaw.GrossSeekErrCnt.ToString() + "\r\n";
            strBuf += "      Total Seek Count              : " + VNFRaw.GrossSeekCnt.ToString() + "\r\n";
            strBuf += "      Total Load Error Count        : " + VNFRaw.GrossLoadErrCnt.ToString() + "\r\n";
            strBuf += "      Total Load Count              : " + VNFRaw.GrossLoadCnt.ToString() + "\r\n";
            strBuf += "      Total Spinup Error Count      : " + VNFRaw.GrossSpinUpErroCnt.ToString() + "\r\n";
            strBuf += "      Total Spinup Count            : " + VNFRaw.GrossSpinUpCnt.ToString() + "\r\n";
            strBuf += "      Track Error Count             : " + VNFRaw.TrackErrCnt.ToString() + "\r\n";
            strBuf += "      SA Over Run Count             : " + VNFRaw.SAOverrunCnt.ToString() + "\r\n";
            strBuf += "      Polarity Flip Count           : " + VNFRaw.PolarityFlipCnt.ToString() + "\r\n";

            // Paired values print the part-1 value first and then part 0, separated by a slash.
            strBuf += "      Cumulated Unlock Count        : " + VNFRaw.CumulUnlockCnt1.ToString() + " / " + VNFRaw.CumulUnlockCnt0.ToString() + "\r\n";
            strBuf += "      Cumulated Misread Count       : " + VNFRaw.CumulMisRdCnt1.ToString() + " / " + VNFRaw.CumulMisRdCnt0.ToString() + "\r\n";

            strBuf += "      Revolution Count partition    : " + VNFRaw.RevCntPart1.ToString() + " / " + VNFRaw.RevCntPart0.ToString() + "\r\n";

            //System-ECC
            strBuf += "      Sys ECC Host on the Crct Cnt  : " + VNFRaw.ECCHostCrctCnt.ToString() + "\r\n";
            // The system ECC counters print in the order they were parsed.
            strBuf += "      Sys ECC Host LBA Err Cnt      : " + VNFRaw.ECCHostLBAErrCnt.ToString() + "\r\n";
            strBuf += "      Sys ECC Host Uncor. Err Cnt   : " + VNFRaw.ECCHostUncorErrCnt.ToString() + "\r\n";
            strBuf += "      Sys ECC Host Unrcvd Event Cnt : " + VNFRaw.ECCHostUrcvdEventCnt.ToString() + "\r\n";
            strBuf += "      Sys ECC Dev Err in rw_erh Cnt : " + VNFRaw.ECCDevErrInRw_erhCnt.ToString() + "\r\n";
            strBuf += "      Sys ECC Dev Rcvd Event Cnt    : " + VNFRaw.ECCDevRcvdEventCnt.ToString() + "\r\n";
            strBuf += "      Sys ECC Dev Urcvd Event Cnt   : " + VNFRaw.ECCDevUrcvdEventCnt.ToString() + "\r\n";
            strBuf += "      Sys ECC Dev Frc Wrt Event Cnt : " + VNFRaw.ECCDevForceWrtEventCnt.ToString() + "\r\n";

            //VCO-RESET
            strBuf += "      VCO Reset Count               : " + VNFRaw.VCOResetCount.ToString() + "\r\n";

            //SELF-RESET
            strBuf += "      Self Reset Count              : " + VNFRaw.SelfResetCount.ToString() + "\r\n";

            
            //FROM-CRCT
            strBuf += "      Flash ROM Correction Count    : " + VNFRaw.FROMCrctCnt.ToString() + "\r\n";
            // Flash ROM latest data and location are printed in decimal, not hex.
            strBuf += "      Flash ROM Latest Data         : " + VNFRaw.FROMLatestCrctData.ToString() + "\r\n";
            strBuf += "      Flash ROM Latest Location     : " + VNFRaw.FROMLatestCrctLocation.ToString() + "\r\n";


            //D-DST
            strBuf += "      Errorlog Ref. Hour for D-DST  : " + VNFRaw.ErrlogRefHrforDELLDST.ToString() + "\r\n";
            // The self-test reference values print exactly as stored, with no unit conversion.
            strBuf += "      Rndom Rd ref. time for D-DST  : " + VNFRaw.RndRdreftimeforDELLDST.ToString() + "\r\n";
            strBuf += "      Servo Mark ref. for D-DST     : " + VNFRaw.ServoMarkrefforDELLDST.ToString() + "\r\n";
            strBuf += "      GrayCode ref. for D-DST       : " + VNFRaw.GrayCoderefforDELLDST.ToString() + "\r\n";
            strBuf += "      D-DST_CurSeg                  : " + VNFRaw.DELLDSTCurSeg.ToString() + "\r\n";

            strBuf += "      rtc_save_RndRdST              : " + VNFRaw.rtcsaveRndRdST.ToString() + "\r\n";
            strBuf += "      st_time_ndst_s                : " + VNFRaw.sttimendsts.ToString() + "\r\n";
            strBuf += "      pseek_done                    : " + VNFRaw.pseekdone.ToString() + "\r\n";

            // Read-scan values print in decimal except ODC_RdScanStatus, which is shown in hex.
            strBuf += "      ReadScanLBA                   : " + VNFRaw.ReadScanLBA.ToString() + "\r\n";
            strBuf += "      ODC_RdScanPeriod              : " + VNFRaw.ODCRdScanPeriod.ToString() + "\r\n";
            strBuf += "      rtc_RdScanPeriod              : " + VNFRaw.rtcRdScanPeriod.ToString() + "\r\n";
            strBuf += "      ODC_RdScanStatus              : " + VNFRaw.ODCRdScanStatus.ToString("X") + "h\r\n";
            strBuf += "      iops_period                   : " + VNFRaw.IopsPeriod.ToString() + "\r\n";
            // Read and write block sums are each printed as one value built from their two halves,
            // while the seek sum halves print as two separate lines.
            UInt64 rraw, wraw;
            rraw = (VNFRaw.PFADRdBlkSumL + (VNFRaw.PFADRdBlkSumH << 32));
            wraw = (VNFRaw.PFADWrBlkSumL + (VNFRaw.PFADWrBlkSumH << 32));
            strBuf += "      PFAD_RdBlk_Sum                : " + rraw.ToString() + "\r\n";
            strBuf += "      PFAD_WrBlk_Sum                : " + wraw.ToString() + "\r\n";
            strBuf += "      PFAD_Seek_SumL                : " + VNFRaw.PFADSeekSumL.ToString() + "\r\n";
            strBuf += "      PFAD_Seek_SumH                : " + VNFRaw.PFADSeekSumH.ToString() + "\r\n";
            strBuf += "      save_ST_CurSeg                : " + VNFRaw.SaveSTCurSeg.ToString() + "\r\n";
            strBuf += "      save_ST_Status                : " + VNFRaw.SaveSTStatus.ToString("X") + "h\r\n";
            // The PFAD group prints only under the same firmware gate that decides whether it was
            // parsed, so older firmware never shows its reset values here.
            if (usFWRev >= 0x37)
            {
                strBuf += "      PFADRdErrCnt                  : " + VNFRaw.PFADRdErrCnt.ToString() + "\r\n";
                strBuf += "      PFADRdErrCntOC                : " + VNFRaw.PFADRdErrCntOC.ToString() + "\r\n";
                strBuf += "      PFADWrErrCnt                  : " + VNFRaw.PFADWrErrCnt.ToString() + "\r\n";
                strBuf += "      PFADWrErrCntOC                : " + VNFRaw.PFADWrErrCntOC.ToString() + "\r\n";

                strBuf += "      PFADUncErrCnt                 : " + VNFRaw.PFADUncErrCnt.ToString() + "\r\n";
                strBuf += "      PFADRptUncCnt                 : " + VNFRaw.PFADRptUncCnt.ToString() + "\r\n";
                // Printed from index 2 down to 0, separated by slashes.
                strBuf += "      PFADCmdTO                     : " + VNFRaw.PFADCmdTO[2].ToString() + " / " + VNFRaw.PFADCmdTO[1].ToString() + " / " + VNFRaw.PFADCmdTO[0].ToString() + "\r\n";
                strBuf += "      PFADCmdTOCmdCnt               : " + VNFRaw.PFADCmdToCmdCnt.ToString() + "\r\n";
                strBuf += "      PFADCmdTOCnt                  : " + VNFRaw.PFADCmdToCnt.ToString() + "\r\n";
                strBuf += "      PFADCmdTO5SecCnt              : " + VNFRaw.PFADCmdTO5SecCnt.ToString() + "\r\n";
                strBuf += "      PFADCmdTO7SecCnt              : " + VNFRaw.PFADCmdTO7SecCnt.ToString() + "\r\n";
                strBuf += "      PFADRcvdSeccCnt               : " + VNFRaw.PFADRcvdSeccCnt.ToString() + "\r\n";
                strBuf += "      PFADunRcvdSeccCnt             : " + VNFRaw.PFADunRcvdSeccCnt.ToString() + "\r\n";
                strBuf += "      PFADOaaRcvdSeccCnt            : " + VNFRaw.PFADOaaRcvdSeccCnt.ToString() + "\r\n";
                strBuf += "      SeqRdBlksODhp                 : " + VNFRaw.SeqRdBlksODhp.ToString() + "\r\n";
                strBuf += "      SeqRdBlksIDhp                 : " + VNFRaw.SeqRdBlksIDhp.ToString() + "\r\n";
                strBuf += "      SeqRdBlksMFThp                : " + VNFRaw.SeqRdBlksMFThp.ToString() + "\r\n";
                strBuf += "      ChkRsHours                    : " + VNFRaw.ChkRsHours.ToString() + "\r\n";
                strBuf += "      ChkRsLBARange                 : " + VNFRaw.ChkRsLBARange.ToString() + "\r\n";
                strBuf += "      ODCdelayDefault               : " + VNFRaw.ODCdelayDefault.ToString() + "\r\n";
                strBuf += "      ODCdelayPORDefault            : " + VNFRaw.ODCdelayPORDefault.ToString() + "\r\n";
                strBuf += "      ODCdelayCmdDefault            : " + VNFRaw.ODCdelayCmdDefault.ToString() + "\r\n";
                strBuf += "      ODCLastCompHour               : " + VNFRaw.ODCLastCompHour.ToString() + "\r\n";

                // These four values come from the common tail and are therefore set for every
                // revision, but they appear only in this gated section.
                strBuf += "      PFADTemp                      : " + VNFRaw.PFADTemp.ToString() + "\r\n";
                strBuf += "      PFADAirflowHighCnt            : " + VNFRaw.PFADAirflowHighCnt.ToString() + "\r\n";
                strBuf += "      PFADMOHour                    : " + VNFRaw.PFADMOHour.ToString() + "\r\n";
                strBuf += "      PFADMOSec                     : " + VNFRaw.PFADMOSec.ToString() + "\r\n";

            }

            strBuf += "      \r\n";

            strBuf += "         --- Worst Attribute Values ---\r\n";
            // The cast to short shows values with the top bit set as negatives, so a stored 0xFFFB
            // prints as -5.
            strBuf += "      Highest Temperature           : " + ((short)VNFRaw.HighestTemp).ToString() + "\r\n";
            strBuf += "      Lowest Temperature            : " + ((short)VNFRaw.LowestTemp).ToString() + "\r\n";
            // The remaining worst values are single bytes printed in decimal, in an order that
            // differs from the parse order.
            strBuf += "      Reassign                      : " + VNFRaw.WstValforReasCnt.ToString() + "\r\n";
            strBuf += "      Throughput                    : " + VNFRaw.WstValforThroughput.ToString() + "\r\n";
            strBuf += "      Seek Time                     : " + VNFRaw.WstValforSeekTime.ToString() + "\r\n";
            strBuf += "      Spin Time                     : " + VNFRaw.WstValforSpinUp.ToString() + "\r\n";
            strBuf += "      Spin Retry                    : " + VNFRaw.WstValforSpinUpRetry.ToString() + "\r\n";
            strBuf += "      Read Error                    : " + VNFRaw.WstValforRdErrRate.ToString() + "\r\n";
            strBuf += "      Seek Error                    : " + VNFRaw.WstValforSeekErrate.ToString() + "\r\n";
            strBuf += "      Load Retry                    : " + VNFRaw.WstValforLoadRetryCnt.ToString() + "\r\n";
            strBuf += "      Load In Time                  : " + VNFRaw.WstValforLoadingTime.ToString() + "\r\n";

            strBuf += "      CRC Error                     : " + VNFRaw.WstValforCRCErr.ToString() + "\r\n";
            strBuf += "      Pending Sector                : " + VNFRaw.WstforPendSecorCnt.ToString() + "\r\n";
            strBuf += "      Scan Uncorrect.               : " + VNFRaw.WstforRdScanUncor.ToString() + "\r\n";
            strBuf += "      Realloc Event                 : " + VNFRaw.WstforRealEvt.ToString() + "\r\n";
            strBuf += "      Head Amplitude                : " + VNFRaw.WstforHeadAMP.ToString() + "\r\n";
            strBuf += "      Temperature                   : " + VNFRaw.WstforTemp.ToString() + "\r\n";

            strBuf += "      \r\n";


            return strBuf;
        }

        //----------------------------------------------//
        public override string VendorSMARTStdLogOut()
        {
            // Short summary for the standard log: power-on time is whole hours only, CRC errors
            // come from TotalofCRCErr instead of the three-part counter, and temperatures use the
            // same signed cast as the full report.
            string strBuf = "";

            strBuf += "      Power on hours                : " + VNFRaw.PorHrs1.ToString() + "\r\n";
            strBuf += "      Power cycle count             : " + VNFRaw.PwCycleCnt.ToString() + "\r\n";
            strBuf += "      Start/stop count              : " + VNFRaw.STStopCnt.ToString() + "\r\n";
            strBuf += "      Load count                    : " + VNFRaw.LoadUnloadCnt.ToString() + "\r\n";
            strBuf += "      CRC error count               : " + VNFRaw.TotalofCRCErr.ToString() + "\r\n";
            strBuf += "      Highest Temperature (deg)     : " + ((short)VNFRaw.HighestTemp).ToString() + "\r\n";
            strBuf += "      Lowest Temperature (deg)      : " + ((short)VNFRaw.LowestTemp).ToString() + "\r\n";
            return strBuf;
        }

        //----------------------------------------------//
        public override Object GetDecodedData()
        {
            // Publishes the parsed record through the inherited DecodedData member and returns it
            // as Object, so callers must cast it back to Vancouver5SMARTRawData to read fields.
            DecodedData = VNFRaw;
            return DecodedData;
        }

        //----------------------------------------------//
        public override void GetCSVData(ref System.Collections.ArrayList CSVData)
        {
            // Fills fixed slots 0 to 17 of the caller's list by index, so the list must already
            // hold at least 18 entries; the ArrayList indexer throws for an index at or beyond
            // Count. Each slot keeps the boxed type written here, either an explicit UInt64 or
            // UInt16 or the field's own type, and a reader must unbox it with that type.
            CSVData[0] = VNFRaw.PorHrs1;
            CSVData[1] = VNFRaw.LoadHr;
            // Slot 2 takes the part-0 spinup count, not the three-part total shown in the report.
            CSVData[2] = (UInt64)VNFRaw.SpinUpCntinPart0;
            CSVData[3] = VNFRaw.PwCycleCnt;
            CSVData[4] = VNFRaw.STStopCnt;
            CSVData[5] = VNFRaw.LoadUnloadCnt;
            // Slot 6 sums elements 0 and 1 only, so counts {3, 5, 9} store 8.
            CSVData[6] = (UInt64)(VNFRaw.CumulLoadRetryCnt[0] + VNFRaw.CumulLoadRetryCnt[1]);
            // Narrowed to UInt16 before boxing, so slot 7 holds a UInt16 rather than the field's
            // own type.
            CSVData[7] = (UInt16)VNFRaw.PwOffRetractCnt;
            CSVData[8] = VNFRaw.ofEmergencyUnload;
            // Slots 9, 12 and 15 have no source field and get zero, boxed as UInt16 in slot 9 and
            // as UInt64 in the other two.
            CSVData[9] = (UInt16)0;                 //..No Field
            CSVData[10] = VNFRaw.PushOuterCnt;
            CSVData[11] = VNFRaw.TotalofCRCErr;
            CSVData[12] = (UInt64)(0);                //..No Field
            // Temperatures go in without the signed cast used in the text outputs, so a stored
            // 0xFFFB stays 65531 here.
            CSVData[13] = VNFRaw.HighestTemp;
            CSVData[14] = VNFRaw.LowestTemp;
            CSVData[15] = (UInt64)(0);                //..No Field
            UInt64 rraw, wraw;
            rraw = ((VNFRaw.PFADRdBlkSumL + (VNFRaw.PFADRdBlkSumH << 32)));
            wraw = (VNFRaw.PFADWrBlkSumL + (VNFRaw.PFADWrBlkSumH << 32));
            // Slots 16 and 17 use the same read and write sum expressions as the full report.
            CSVData[16] = rraw;
            CSVData[17] = wraw;
        }

        //----------------------------------------------//
        //--------------------------------------//
        public override void SetPowerOnHours()
        {
            // Copies whole hours to index 0 and the paired count to index 1 of the inherited
            // PowerOnHours; it reads VNFRaw, so the values reflect whatever the latest parse
            // stored, which is why SMARTReadRawDataSet calls it last.
            PowerOnHours[0] = VNFRaw.PorHrs1;
            PowerOnHours[1] = VNFRaw.PorHrs2;
        }
    }
}
