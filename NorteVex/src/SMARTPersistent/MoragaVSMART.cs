/*
 * Decodes a 512-byte S.M.A.R.T. persistent raw-data sector for a family of drives and turns it
 * into a text report, a short log summary, a decoded object and CSV columns. The constructor
 * stores the drive information and calls initparam, which picks the partition-size labels and the
 * head count from ModelType. SMARTReadRawDataSet builds a fresh MoragaSMARTRawData in MRRaw and
 * walks one byte offset through the buffer, with model-specific reads and skips, then calls
 * SetPowerOnHours. VendorSMARTOut, VendorSMARTStdLogOut, GetDecodedData and GetCSVData only read
 * MRRaw, so their output reflects the most recent decode. Every model test compares ModelType
 * against the private PCBAType enum.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using NorteVex.Common;


namespace NorteVex.SMARTPersistent
{
	/// <summary>
	/// Represent rawdata of S.M.A.R.T.
	/// </summary>
	public class MoragaVSMART : PersistentDecode
	{
        // hard coded values which depend on the product, these values are set in initparam function
        private string SpinPartSize;
        /// <summary>
        /// Label printed in brackets after the two older partial read-error and G-sense counters in
        /// VendorSMARTOut. For a model that initparam does not list it stays null, and string
        /// concatenation then prints nothing between the brackets.
        /// </summary>
        private string ErrPartSize;
        /// <summary>
        /// Bracket label for the two older partial seek-error counters on the report's seek error
        /// line.
        /// </summary>
        private string SeekPartSize;
        /// <summary>
        /// Bracket label for the two older partial load-retry counters on the report's total load
        /// retry line.
        /// </summary>
        private string LoadPartSize;
        /// <summary>
        /// Bracket label for the two older partial CRC error counters. It has the same value in all
        /// three initparam groups.
        /// </summary>
        private string CRCErrPartSize;

        /// <summary>
        /// Number of one-byte threshold values read right after InternalFlag. It therefore fixes
        /// where PowerCycle starts: 8 signature bytes plus 2 flag bytes plus 30 thresholds put it
        /// at byte 40.
        /// </summary>
        private UInt16 AttrCnt = 30;               // Attribute count = 30
        /// <summary>
        /// Starting value for models initparam does not list. It sizes the SmallUnlockCnt,
        /// DeltaDACCnt and HeadFlipCnt reads at two bytes per head, and it is passed to Reset, so
        /// every offset after the first per-head array depends on it.
        /// </summary>
        private UInt16 MaxHeadsCnt = 4;            // Maximum head count = 4
        /// <summary>
        /// Number of two-byte temperature bins read into TempDisTribution. VendorSMARTOut indexes
        /// bins 0 through 9 directly under fixed labels, so the report assumes this count is ten.
        /// </summary>
        private UInt16 TempListCnt = 10;           // Temperature temperature distribution list count = 10

        #region "Constructor"
        //---------------------------------------------------------------------
        // Parameter    : HDD information
        // Return value : none
        // Outline      : Constructor
        //---------------------------------------------------------------------
        public MoragaVSMART( HDDInfoStruct Hddinfo )
        {
            // Stored before initparam runs, because initparam reads ModelType from it.
            m_Hddinfo = Hddinfo;

            // Labels and head count are chosen once here. A later change to the model type takes
            // effect only if initparam is called again.
            initparam();
        }
        /// <summary>
        /// This chooses the partition-size labels and the head count for each model family. Models
        /// not listed keep the field defaults: MaxHeadsCnt 4 and null size strings. It must run
        /// before SMARTReadRawDataSet, because MaxHeadsCnt sets the per-head read lengths there.
        /// </summary>
        public void initparam()
        {
            // These ten models make up the first group. SMARTReadRawDataSet uses the same ten for
            // its seek-error-log branch, and overlapping subsets of them recur in several report
            // and CSV conditions. Each copy of the list is separate, so a model added here is not
            // added to the others.
            if (m_Hddinfo.ModelType == (int)PCBAType.TagusUSB || m_Hddinfo.ModelType == (int)PCBAType.MarneUSB || m_Hddinfo.ModelType == (int)PCBAType.IribasharUSB || m_Hddinfo.ModelType == (int)PCBAType.SantarenUSBTH || m_Hddinfo.ModelType == (int)PCBAType.MarneSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.IribasharSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.UbidoUSBTH || m_Hddinfo.ModelType == (int)PCBAType.TorresSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.XiquipirUSBTH || m_Hddinfo.ModelType == (int)PCBAType.MarneSATAPWDTH)
            {
                // Drive Chip Ajmer
                SpinPartSize = "5";
                // The size strings are shown only as report labels next to the partial error
                // counts. The code never parses them as numbers.
                ErrPartSize = "2540BEh";
                // The spin, seek, load and CRC labels are identical in all three groups. Only
                // ErrPartSize and MaxHeadsCnt vary between them.
                SeekPartSize = "500000";
                LoadPartSize = "50";
                CRCErrPartSize = "0FA0h";
                // Assigned even though it equals the field default. This way, calling initparam
                // again after ModelType changes from Monza to this group cannot leave the head
                // count at 6.
                MaxHeadsCnt = 4;
            }
            else if (m_Hddinfo.ModelType == (int)PCBAType.CliveUSB || m_Hddinfo.ModelType == (int)PCBAType.CardiffSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.CliveUSBTH || m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.StawellSAS || m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS || m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS || m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS || m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS || m_Hddinfo.ModelType == (int)PCBAType.KilroySATA || m_Hddinfo.ModelType == (int)PCBAType.TexasSAS)
            {
                // TXM Chip Ajmer
                SpinPartSize = "5";
                // The error partition label is the one label that differs from the first group.
                ErrPartSize = "12A05Fh";
                SeekPartSize = "500000";
                LoadPartSize = "50";
                CRCErrPartSize = "0FA0h";
                MaxHeadsCnt = 4;
            }
            else if (m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD)
            {
                // TXM Chip Ajmer, Head - 6
                SpinPartSize = "5";
                ErrPartSize = "12A05Fh";
                SeekPartSize = "500000";
                LoadPartSize = "50";
                CRCErrPartSize = "0FA0h";
                // Monza is the one six-head model. The per-head reads in SMARTReadRawDataSet take
                // 12 bytes for it instead of 8.
                MaxHeadsCnt = 6;
            }
        }
        #endregion

        #region "SMARTReadRawDataSet"
        //=========================================================================
        // Method Name  : SMARTReadRawDataSet
        // Parameter    : uiDat    - uint array
        // Return Value : none
        // Description  : Set read buffer data for class
        //=========================================================================
        public override void SMARTReadRawDataSet(uint[]uiDat)
        {
            // A fresh raw-data object is built on every call, so no values carry over from an
            // earlier buffer. Reset sizes the arrays for the attribute count, the five log
            // entries, the head count and the temperature list.
            MRRaw = new MoragaSMARTRawData();
            // The 5 matches the five-slot log loops below: stSeekErrLog and PushOuterLogList are
            // each filled for i from 0 to 4.
            MRRaw.Reset(AttrCnt, 5, MaxHeadsCnt, TempListCnt);

            // 512 bytes hold the 256 words copied below. Most decode paths end exactly at the last
            // byte of this buffer. Texas stops at byte 471, and Xiquipir and MarneSATAPWDTH stop
            // at byte 365.
            Byte[] ucBuffer = new Byte[512];

            // Copy read data
            int i;
            // The drive returns 256 16-bit words; each word is split high byte first, so word
            // 0x1234 becomes bytes 0x12, 0x34 at offsets 0 and 1. uiDat must hold at least 256
            // entries or this loop throws.
            for (i = 0; i < 256; i++)
            {
                ucBuffer[i * 2] = (Byte)(uiDat[i] >> 8);
                ucBuffer[i * 2 + 1] = (Byte)(uiDat[i] & 0x00FF);
            }

            // ptr is the running byte offset into ucBuffer and every helper call advances it by
            // the size it reads, so the order of the reads below is the layout itself. Inserting,
            // removing or resizing one read shifts every field after it.
            int ptr = 0;
            // The offsets quoted in this method count two bytes per usRawDataSet read, four per
            // uiRawDataSet read and one per bRawDataSet read, as the skip counts assume. On that
            // basis the signature takes bytes 0-7 and InternalFlag takes bytes 8-9.
            MRRaw.Signature = strRawDataSet(ref ptr, ucBuffer, 8);
            MRRaw.InternalFlag = usRawDataSet(ref ptr, ucBuffer);
            // The AttrCnt one-byte thresholds occupy bytes 10-39, so PowerCycle starts at 40 and
            // StaStpCnt at 44.
            for (i = 0; i < AttrCnt; i++)
            {
                MRRaw.ThresholdVal[i] = bRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.PowerCycle = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.StaStpCnt = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstReassign = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstThroughput = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstSeekTime = bRawDataSet(ref ptr, ucBuffer);
            // Each three-entry partial-counter array is read index 0 first. VendorSMARTOut prints
            // index 2 first, beside a current-count field, and indexes 1 and 0 beside a
            // partition-size label.
            for (i = 0; i < 3; i++)
            {
                MRRaw.RawSpinTotalTime[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.SpinTimeCnt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.LastRawSpinTime = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstSpinTime = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.SpinTimeRef = usRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.RawSpintTotalRetry[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.SpinRetryCnt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.LastRawSpinRetry = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstSpinRetry = bRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.ReadErrors[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.ReadBlocks = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstRdErr = bRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.SeekErrors[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.SeekCnt = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstSeekError = bRawDataSet(ref ptr, ucBuffer);
            // PowerOnHour occupies bytes 97-100 and RemainSec bytes 101-102 for every model,
            // because nothing read before them depends on the model type.
            MRRaw.PowerOnHour = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.RemainSec = usRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.GsenseErrors[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.WriteBlocks = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstGsErr = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstDiskShift = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.LoadedHour = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.RemainldSec = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.LoadCnt = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.PowerOffRetracts = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.TorqAmpCnt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.EmunLoadCnt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.PushOuterCnt = usRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.TotalLoadRetry[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.LoadRetryCnt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.LastLoadRetry = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstLoadRetry = bRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.TotalLoadInTime[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.LastLoadInTime = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstLoadInTime = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.SpinRetryCTall = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.TotalCRCErrors = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstCRCErrors = bRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < 3; i++)
            {
                MRRaw.CRCErrors[i] = usRawDataSet(ref ptr, ucBuffer);
            }
            MRRaw.UdmaBlocks = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstPendSct = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.ScanUncCnt = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstScanUnc = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstReaEvt = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorstHeadAmp = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.WorsTemp = bRawDataSet(ref ptr, ucBuffer);
            // Both temperatures are read as words. The reports cast them to Int16 for printing,
            // while GetCSVData passes them on as read.
            MRRaw.HighestTemp = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.LowestTemp = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.SpnHour = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.RemainSpSec = usRawDataSet(ref ptr, ucBuffer);
            // This reads MaxHeadsCnt entries, not the actual head count. A six-head model
            // therefore consumes 12 bytes here and a four-head model 8, and all later offsets
            // depend on that.
            for (i = 0; i < MaxHeadsCnt; i++)
            {
                // With four heads this array covers bytes 189-196 and the model-specific region
                // starts at 197. With Monza's six heads it covers bytes 189-200 and the region
                // starts at 201.
                MRRaw.SmallUnlockCnt[i] = usRawDataSet(ref ptr, ucBuffer);
            }

            // Special of the Magic drive
            if (m_Hddinfo.ModelType == (int)PCBAType.TagusUSB || m_Hddinfo.ModelType == (int)PCBAType.MarneUSB || m_Hddinfo.ModelType == (int)PCBAType.IribasharUSB || m_Hddinfo.ModelType == (int)PCBAType.SantarenUSBTH || m_Hddinfo.ModelType == (int)PCBAType.MarneSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.IribasharSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.UbidoUSBTH || m_Hddinfo.ModelType == (int)PCBAType.TorresSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.XiquipirUSBTH || m_Hddinfo.ModelType == (int)PCBAType.MarneSATAPWDTH)
            {
                // Every branch of this chain consumes 62 bytes. This branch reads 2 + 5 × (4 + 2 +
                // 2 + 4). The Clive branch reads 1 + 1 + 5 × 12. The CRC/OTF group reads 23 bytes
                // and then reads or skips 39. As a result, AutoSaveInterval lands at byte 259 for
                // four-head models.
                MRRaw.SeekErrLogPtr = usRawDataSet(ref ptr, ucBuffer);
                for (i = 0; i < 5; i++)
                {
                    // In this layout hour is a four-byte read and there are no head or cylinder
                    // fields. The Clive path fills the same stSeekErrLog slots later with a
                    // different field set.
                    MRRaw.stSeekErrLog[i].lba = uiRawDataSet(ref ptr, ucBuffer);
                    MRRaw.stSeekErrLog[i].retry = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.stSeekErrLog[i].sec = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.stSeekErrLog[i].hour = uiRawDataSet(ref ptr, ucBuffer);
                }
            }
            else if (m_Hddinfo.ModelType == (int)PCBAType.CliveUSB || m_Hddinfo.ModelType == (int)PCBAType.CliveUSBTH)
            {
                // Clive's push-outer log has a one-byte pointer and a one-byte status, followed by
                // five 12-byte entries. Each entry holds hd, cyl, drvstatus, temp, sec, hour, and
                // hour_h as an extra byte. Clive models fill stSeekErrLog later, after the G-sense
                // fields.
                MRRaw.PushOuterLogPointer = bRawDataSet(ref ptr, ucBuffer);
                MRRaw.PushOuterLogStatus = bRawDataSet(ref ptr, ucBuffer);
                for (i = 0; i < 5; i++)
                {
                    MRRaw.PushOuterLogList[i].hd = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.PushOuterLogList[i].cyl = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.PushOuterLogList[i].drvstatus = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.PushOuterLogList[i].temp = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.PushOuterLogList[i].sec = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.PushOuterLogList[i].hour = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.PushOuterLogList[i].hour_h = bRawDataSet(ref ptr, ucBuffer);
                }
            }
            else if (m_Hddinfo.ModelType == (int)PCBAType.CardiffSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                )
            {
                // The fields from here through TotalOTFCntinLife take 23 bytes: 2 + 2 + 6 + 4 + 1
                // + 4 + 4.
                MRRaw.CRC_PhyEventCounter = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.NonCRC_PhyEventCounter = usRawDataSet(ref ptr, ucBuffer);
                for (i = 0; i < 3; i++)
                {
                    MRRaw.ECCOTFcount[i] = usRawDataSet(ref ptr, ucBuffer);
                }
                MRRaw.OTFCntBlock = uiRawDataSet(ref ptr, ucBuffer);
                MRRaw.WorstECCOTFCnt = bRawDataSet(ref ptr, ucBuffer);
                MRRaw.TotalOTFChkSizeinLife = uiRawDataSet(ref ptr, ucBuffer);
                MRRaw.TotalOTFCntinLife = uiRawDataSet(ref ptr, ucBuffer);
                if (m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                    m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                    )
                {
                    // The seventeen word counters and the one byte that follow take 35 bytes.
                    // Adding the four bytes consumed by whichever inner branch comes next gives
                    // the 39 bytes that Cardiff and Leeuwin skip.
                    MRRaw.HPAttr.TotalRdErrCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.RdErrOverCriteria = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.WrRecoverableErrCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.WrErrOverCriteria = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.RdWrUnrecoverdErrCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.ReportedUncorrectableErrCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.CommandTimeoutCnt0 = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.CommandTimeoutCnt1 = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.CommandTimeoutCnt2 = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.TotalCommandCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.TotalCommandTimeoutCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.CommandTimeout50sCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.CommandTimeout75sCnt = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.RecoveredSysECCErrInWord = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.UnRecoveredSysECCErrInWord = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.RecoveredSysECCErrOccurOneAfterAnother = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.AirflowTemperatureForHP = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.HPAttr.NormalizedWorstCommandTimeoutValue = bRawDataSet(ref ptr, ucBuffer);
                    if (m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                        m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS)
                    {
                        // This branch makes one four-byte read. The Texas branch and the final
                        // branch each read four single bytes, so all three advance ptr by 4.
                        MRRaw.HPAttr.TotalCommandCntForComTimeoutAttri = uiRawDataSet(ref ptr, ucBuffer);
                    }
                    else if (m_Hddinfo.ModelType == (int)PCBAType.TexasSAS)
                    {
                        // For Texas, ReportError is a single byte read here. Leeuwin fills the
                        // same field from a four-byte read in its later block.
                        MRRaw.ReportError = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.SpindleRunCur = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.SSMErrCnt = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.GMRHeadAmp = bRawDataSet(ref ptr, ucBuffer);
                    }
                    else
                    {
                        // Reached by Nasu, Zaragoza, Monza and Stawell, which are the members of
                        // the outer test not named in the two branches above.
                        MRRaw.AttrTher2.LoadInTime = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.AttrTher2.TorqAmpCnt = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.AttrTher2.PowerOffRetractCnt = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.AttrTher2.GMRHeadAmplitude = bRawDataSet(ref ptr, ucBuffer);
                    }
                }
                else
                {
                    // Cardiff and Leeuwin have no block of vendor attributes here, so the pointer
                    // is moved past its bytes to keep the following fields aligned with the other
                    // models.
                    ptr += 39;
                }
            }
            else
            {
                // Models outside the CRC/OTF group skip this whole region so that AutoSaveInterval
                // starts at the same offset for every model.
                ptr += 62;
            }

            // For four-head models this read sits at bytes 259-260, reached as 197 + 62. Monza is
            // four bytes further on, at 263.
            MRRaw.AutoSaveInterval = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.ReCalibrateInterval = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcMainTimer = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.ScanTimer = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcStatus = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcRunTime = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcShortSeek = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcMediumSeek = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcFullSeek = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.OdcTimeForScan = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.stTimeForShort = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.stTimeForExt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.SmartRevNum = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.HeadAmpMesureTimes = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.EccCorrectedErrCnt = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.LastUnLoadTime = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.STRDMScan = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.STVttScan = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.STVSTScan = uiRawDataSet(ref ptr, ucBuffer);
            MRRaw.STCurPushCnt = uiRawDataSet(ref ptr, ucBuffer);
            // The four lifetime counters are added into, not assigned. This is correct only
            // because Reset at the top of the method clears MRRaw first.
            for (i = 0; i < 6; i++)
            {
                // Each 48-bit counter is stored as six bytes, least significant first. Bytes 01 00
                // 00 00 00 00 give 1, and 00 01 00 00 00 00 give 256. The shift widens to UInt64
                // before it is applied, so shifts up to 40 bits do not overflow.
                MRRaw.ReadSectCnt += (UInt64)bRawDataSet(ref ptr, ucBuffer) << i * 8;
            }
            // The write sector, read command and write command counters use the same six-byte,
            // low-byte-first accumulation. The four counters therefore fill 24 consecutive bytes,
            // 307-330 for four-head models.
            for (i = 0; i < 6; i++)
            {
                MRRaw.WriteSectCnt += (UInt64)bRawDataSet(ref ptr, ucBuffer) << i * 8;
            }
            for (i = 0; i < 6; i++)
            {
                MRRaw.ReadCmdCnt += (UInt64)bRawDataSet(ref ptr, ucBuffer) << i * 8;
            }
            for (i = 0; i < 6; i++)
            {
                MRRaw.WriteCmdCnt += (UInt64)bRawDataSet(ref ptr, ucBuffer) << i * 8;
            }
            // OdcCapability is a bit mask whose six low bits VendorSMARTOut turns into the
            // capability list. rsvd1 is stored, but this class never prints or exports it.
            MRRaw.OdcCapability = bRawDataSet(ref ptr, ucBuffer);
            MRRaw.rsvd1 = bRawDataSet(ref ptr, ucBuffer);
            // Time of the last temperature recording, held like PowerOnHour and RemainSec as whole
            // hours plus tenths of a second. The report splits it the same way.
            MRRaw.TempLastTimePOH = usRawDataSet(ref ptr, ucBuffer);
            MRRaw.TempLastTimePOS = usRawDataSet(ref ptr, ucBuffer);
            for (i = 0; i < TempListCnt; i++)
            {
                // For four-head models the ten bins occupy bytes 337-356, so the per-head words
                // that follow start at 357.
                MRRaw.TempDisTribution[i] = usRawDataSet(ref ptr, ucBuffer);
            }

            if (m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                )
            {
                // This area holds Delta DAC counts for one model group and head flip counts for
                // the rest. Both arrays span MaxHeadsCnt words.
                for (i = 0; i < MaxHeadsCnt; i++)
                {
                    // Only these ten models fill DeltaDACCnt. VendorSMARTOut uses the same model
                    // list to choose between the Delta DAC line and the head flip line, so the
                    // line it prints always matches the array that was filled.
                    MRRaw.DeltaDACCnt[i] = usRawDataSet(ref ptr, ucBuffer);
                }

            }
            else
            {
                for (i = 0; i < MaxHeadsCnt; i++)
                {
                    // All other models, including the first group, Clive, Cardiff and Leeuwin,
                    // fill HeadFlipCnt instead.
                    MRRaw.HeadFlipCnt[i] = usRawDataSet(ref ptr, ucBuffer);
                }
            }

            // The Xiquipir and MarneSATAPWDTH models stop decoding here. Everything after this
            // block keeps the values Reset gave it.
            if (m_Hddinfo.ModelType != (int)PCBAType.XiquipirUSBTH && m_Hddinfo.ModelType != (int)PCBAType.MarneSATAPWDTH)
            {
                // Each of the four branches in this chain consumes 19 bytes. This branch reads 1 +
                // 5 + 3 + 4 + 4 + 2, the Gamp and Torres branches take 19, and the last branch
                // skips 13 and reads 4 + 2. So WriteAbortSSMHardCnt starts at byte 384 for
                // four-head models.
                if (m_Hddinfo.ModelType == (int)PCBAType.CardiffSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                    m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                    m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                    )
                {
                    if (m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                        m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                        m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                        m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                        m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                        )
                    {
                        // The ten models of the inner test read this byte. Cardiff and Leeuwin
                        // step over it in the else branch.
                        MRRaw.SelfTestSTFlagForTORRITIX = bRawDataSet(ref ptr, ucBuffer);
                    }
                    else
                    {
                        // Cardiff and Leeuwin hold a byte here that is not decoded. It is still
                        // skipped so the system ECC counters line up.
                        ptr++;
                    }
                    // Five one-byte system ECC counters come next, followed by three one-byte
                    // self-test resume values and the four-byte resume LBA.
                    MRRaw.SysECCHostUnRecoveredCnt = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.SysDevErrFoundInRW_erhCnt = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.SysDevRecoveredLogCnt = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.SysDevUnRecoveredLogCnt = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.SysDevForceWrLogCnt = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.STCurSegToBeResumed = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.STNumToBeResumed = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.STStatusToBeResumed = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.ScanLBAToBeResumed = uiRawDataSet(ref ptr, ucBuffer);
                    // The last branch of this chain reads MaxDeltaOfCyl and LadingExceedsCriteria
                    // at the same relative position, after skipping 13 bytes. The report can
                    // therefore print them for Clive too.
                    MRRaw.MaxDeltaOfCyl = uiRawDataSet(ref ptr, ucBuffer);
                    MRRaw.LadingExceedsCriteria = usRawDataSet(ref ptr, ucBuffer);
                }
                else if ( m_Hddinfo.ModelType == (int)PCBAType.TagusUSB ||
                    m_Hddinfo.ModelType == (int)PCBAType.MarneUSB ||
                    m_Hddinfo.ModelType == (int)PCBAType.IribasharUSB ||
                    m_Hddinfo.ModelType == (int)PCBAType.SantarenUSBTH ||
                    m_Hddinfo.ModelType == (int)PCBAType.MarneSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.IribasharSATAPWD ||
                    m_Hddinfo.ModelType == (int)PCBAType.UbidoUSBTH)
                {
                    // This branch covers the seven first-group models that pass the earlier
                    // cut-off, other than Torres, which is handled separately below.
                    MRRaw.GampAvgRecInterval = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.GampCumulatedAvgSize = usRawDataSet(ref ptr, ucBuffer);
                    for (i = 0; i < 3; i++)
                    {
                        // Three partial Gamp averages, read index 0 first and printed index 2
                        // first.
                        MRRaw.GampCumulatedAvg[i] = usRawDataSet(ref ptr, ucBuffer);
                    }
                    MRRaw.GampAvgNewCumulation = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.MaxAvgEver = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.GampCreteriaExcCntEver = usRawDataSet(ref ptr, ucBuffer);
                    for (i = 0; i < 3; i++)
                    {
                        // The three threshold-exceeded counters are single bytes, unlike the
                        // two-byte averages above.
                        MRRaw.GampCreteriaExcCnt[i] = bRawDataSet(ref ptr, ucBuffer);
                    }
                }
                else if (m_Hddinfo.ModelType == (int)PCBAType.TorresSATAPWD)
                {
                    // Torres skips 19 undecoded bytes, which is as many as the Gamp block above
                    // reads: 2+2+6+2+2+2+3.
                    for (i = 0; i < 19; i++)
                    {
                        // Each call here only advances ptr. The returned byte is discarded.
                        bRawDataSet(ref ptr, ucBuffer);
                    }
                }
                else
                {
                    // The models that reach this branch skip 13 bytes and then read the
                    // cylinder-delta fields found at the end of the Cardiff group's block.
                    for (i = 0; i < 13; i++)
                    {
                        // Reached by CliveUSB, CliveUSBTH and any model value that none of the
                        // earlier lists name.
                        bRawDataSet(ref ptr, ucBuffer);
                    }
                    MRRaw.MaxDeltaOfCyl = uiRawDataSet(ref ptr, ucBuffer);
                    MRRaw.LadingExceedsCriteria = usRawDataSet(ref ptr, ucBuffer);
                }

                // From here through GSenseErrorCntInLife every model still decoding reads the same
                // 36 bytes, which are bytes 384-419 for four-head models.
                MRRaw.WriteAbortSSMHardCnt = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.WriteAbortSSMSoftCnt = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.WriteAbortSSMRunExcCnt = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.WriteAbortSSMSSCECnt = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.SpindleForceStopTimer = uiRawDataSet(ref ptr, ucBuffer);
                MRRaw.WorstRunCurent = bRawDataSet(ref ptr, ucBuffer);
                MRRaw.CntOfForcedSeek1 = uiRawDataSet(ref ptr, ucBuffer);
                MRRaw.CntOfForcedSeek2 = uiRawDataSet(ref ptr, ucBuffer);
                MRRaw.ErrorLogCntInSelfTest = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.UnloadImmediateCnt = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.EmergencyUnloadImmediateCnt = usRawDataSet(ref ptr, ucBuffer);
                MRRaw.OntheFlyCorrectCnt = bRawDataSet(ref ptr, ucBuffer);
                MRRaw.UncorrectableErrorCnt = bRawDataSet(ref ptr, ucBuffer);
                MRRaw.LBAErrorCnt = bRawDataSet(ref ptr, ucBuffer);
                MRRaw.GSenseErrorCriteria = usRawDataSet(ref ptr, ucBuffer);
                // GSenseErrorCntInLife appears on the G-sense line for every model, appears again
                // as a separate line for the CRC/OTF group, and is exported as CSV column 12.
                MRRaw.GSenseErrorCntInLife = uiRawDataSet(ref ptr, ucBuffer);

                // From byte 420 the layout splits again. Every model that reaches this point
                // except Leeuwin and Texas ends by reading five address words at bytes 502-511,
                // the last ten bytes of the buffer.
                if (m_Hddinfo.ModelType == (int)PCBAType.CliveUSB || m_Hddinfo.ModelType == (int)PCBAType.CliveUSBTH)
                {
                    // For Clive the log pointer and status are single bytes, whereas the first
                    // group reads SeekErrLogPtr as a word earlier. Each entry here takes 16 bytes,
                    // so the pointer, the status and five entries span 82 bytes, 420-501.
                    MRRaw.SeekErrLogPtr = bRawDataSet(ref ptr, ucBuffer);
                    MRRaw.SeekErrLogStatus = bRawDataSet(ref ptr, ucBuffer);
                    for (i = 0; i < 5; i++)
                    {
                        MRRaw.stSeekErrLog[i].lba = uiRawDataSet(ref ptr, ucBuffer);
                        // VendorSMARTOut prints only lba, retry, sec and hour from each slot. hd,
                        // cyl, cyl_h and status are stored but not shown there.
                        MRRaw.stSeekErrLog[i].hd = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.stSeekErrLog[i].cyl = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.stSeekErrLog[i].cyl_h = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.stSeekErrLog[i].status = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.stSeekErrLog[i].retry = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.stSeekErrLog[i].sec = usRawDataSet(ref ptr, ucBuffer);
                        // hour is a two-byte read, with hour_h as a separate byte. The report
                        // converts only hour into days and hours.
                        MRRaw.stSeekErrLog[i].hour = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.stSeekErrLog[i].hour_h = bRawDataSet(ref ptr, ucBuffer);
                    }
                    // These five words at bytes 502-511 finish the buffer for Clive.
                    MRRaw.AddressOfRawData = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.RdRetAjustment = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.AddressOfRdRetAdjustment = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.SeekRetAdjustment = usRawDataSet(ref ptr, ucBuffer);
                    MRRaw.AddressOfSeekRetAdjustment = usRawDataSet(ref ptr, ucBuffer);
                }
                else if (m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD)
                {
                    // The Leeuwin fields below total 34 bytes. Together with the 58-byte skip,
                    // this branch consumes 92 bytes and ends at the last byte of the buffer.
                    MRRaw.NonGarant_POH_HiPOSec = uiRawDataSet(ref ptr, ucBuffer);                               // 181-184
                    MRRaw.NonGarant_POH_LoPOSec = uiRawDataSet(ref ptr , ucBuffer);                              // 185-188
                    MRRaw.NonGarant_POH_NGTmp_RecHour = usRawDataSet(ref ptr , ucBuffer);                        // 189-190
                    MRRaw.NonGarant_POH_NGTmp_RecSec = usRawDataSet(ref ptr , ucBuffer);                         // 191-192
                    MRRaw.Tempareture_WrCmd_Last = usRawDataSet(ref ptr , ucBuffer);                             // 193-194
                    MRRaw.Tempareture_WrCmd_High = usRawDataSet(ref ptr , ucBuffer);                             // 195-196
                    MRRaw.Tempareture_WrCmd_Low = usRawDataSet(ref ptr , ucBuffer);                              // 197-198
                    MRRaw.Tempareture_WrCmd_Wst = bRawDataSet(ref ptr , ucBuffer);                               // 199
                    // ReportError takes a four-byte read here, whereas Texas stores a single byte
                    // in the same field.
                    MRRaw.ReportError = uiRawDataSet(ref ptr , ucBuffer);                                        // 200-203
                    MRRaw.ProtocolError = uiRawDataSet(ref ptr , ucBuffer);                                      // 204-207
                    MRRaw.WritePreAMPErrorCnt = uiRawDataSet(ref ptr , ucBuffer);                                // 208-211
                    MRRaw.NonGarant_Temp_Thr_NGTemp_High = bRawDataSet(ref ptr , ucBuffer);                      // 212
                    MRRaw.NonGarant_Temp_Thr_NGTemp_Low = bRawDataSet(ref ptr , ucBuffer);                       // 213
                    MRRaw.NonGarant_Temp_Thr_VenderID = bRawDataSet(ref ptr , ucBuffer);                         // 214
                    // 58 bytes follow the Leeuwin fields without being decoded. They are skipped
                    // to reach the shared address fields read after this block.
                    ptr += 58;
                }
                else
                {
                    // Nine models. Monza belongs to the same outer group but is handled by its own
                    // branch next.
                    if (m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                        m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                        m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                        m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                        m_Hddinfo.ModelType == (int)PCBAType.TexasSAS)
                    {
                        // These three fields take 10 bytes, 420-429. LifeAvgTemperature is printed
                        // only under the narrow-range temperature header and is exported as CSV
                        // column 22.
                        MRRaw.LifeAvgTemperature = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.NumOfTemperatureMeasured = uiRawDataSet(ref ptr, ucBuffer);
                        MRRaw.CumulatedValOfMeasuredTemperature = uiRawDataSet(ref ptr, ucBuffer);
                        // Texas reads 41 more bytes after the three shared fields, so it stops at
                        // byte 471. The address words below are not read for it.
                        if (m_Hddinfo.ModelType == (int)PCBAType.TexasSAS)
                        {
                            // Here WritePreAMPErrorCnt is a single byte, while Leeuwin fills the
                            // same field from four bytes.
                            MRRaw.WritePreAMPErrorCnt = bRawDataSet(ref ptr, ucBuffer);
                            // Three bytes after the preamp error byte are skipped so the
                            // temperature fields start at their own offsets.
                            ptr += 3;
                            MRRaw.Tempareture_WrCmd_Last = usRawDataSet(ref ptr, ucBuffer);
                            MRRaw.Tempareture_WrCmd_High = usRawDataSet(ref ptr, ucBuffer);
                            MRRaw.Tempareture_WrCmd_Low = usRawDataSet(ref ptr, ucBuffer);
                            MRRaw.Tempareture_WrCmd_Attr = bRawDataSet(ref ptr, ucBuffer);
                            MRRaw.AccumulatedHoursAbove = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.AccumulatedHoursBelow = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.TemporaryRecordTime = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.ReportError2 = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.ProtocolError = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.NonGarant_Temp_Thr_NGTemp_High = bRawDataSet(ref ptr, ucBuffer);
                            MRRaw.NonGarant_Temp_Thr_NGTemp_Low = bRawDataSet(ref ptr, ucBuffer);
                            MRRaw.F_RomEccCorrectCnt = bRawDataSet(ref ptr , ucBuffer);
                            MRRaw.NumofLastCorrect = bRawDataSet(ref ptr, ucBuffer);
                            MRRaw.LocationOfLastCorrct = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.DataOfLastCorrect = usRawDataSet(ref ptr, ucBuffer);
                        }
                        else
                        {
                            // FFSWorkCount becomes CSV column 21 when the caller's list is long
                            // enough. With the status byte and the padding byte, this part ends at
                            // byte 435.
                            MRRaw.FFSWorkCount = uiRawDataSet(ref ptr, ucBuffer);
                            MRRaw.WorstFFSStatus = bRawDataSet(ref ptr, ucBuffer);
                            // One padding byte follows WorstFFSStatus before the next field.
                            ptr++;
                            // These six models read 28 bytes of HP fields, from 436 to 463. Nasu
                            // and Zaragoza skip 66 bytes from 436 instead. Every path in this
                            // group reaches byte 502.
                            if (m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                                m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                                m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                                m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                                m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                                m_Hddinfo.ModelType == (int)PCBAType.KilroySATA)
                            {
                                MRRaw.HPAttr.TotalCntOfSlipRevInReadERP = uiRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.TotalCommandCntForReportedUNCAttri = uiRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.ReportedUNCCnt0 = usRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.ReportedUNCCnt1 = usRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.ReportedUNCCnt2 = usRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.WorstAttriOfReportedUNCCnt = bRawDataSet(ref ptr, ucBuffer);
                                // One padding byte follows the worst reported-UNC attribute.
                                ptr++;
                                // Each seek count is held as a four-byte part and a two-byte part.
                                // The two parts are stored separately and not combined here.
                                MRRaw.HPAttr.TotalSeekCount0 = uiRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.TotalSeekCount1 = usRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.TotalSeekCountatEOT0 = uiRawDataSet(ref ptr, ucBuffer);
                                MRRaw.HPAttr.TotalSeekCountatEOT1 = usRawDataSet(ref ptr, ucBuffer);
                                if (m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                                    m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                                    m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                                    m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                                    m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS)
                                {
                                    // FFSSelfTestFailCount occupies bytes 464-465. Torritix then
                                    // reads seven more bytes and skips 29 (466 + 7 + 29 = 502),
                                    // while Stawell, Arumba, Victoria and Volga skip 36 (466 + 36
                                    // = 502).
                                    MRRaw.HPAttr.FFSSelfTestFailCount = usRawDataSet(ref ptr, ucBuffer);
                                    if (m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS)
                                    {
                                        MRRaw.F_RomEccCorrectCnt = bRawDataSet(ref ptr, ucBuffer);
                                        MRRaw.LocationOfLastCorrct = uiRawDataSet(ref ptr, ucBuffer);
                                        MRRaw.DataOfLastCorrect = usRawDataSet(ref ptr, ucBuffer);
                                        // The skip counts in these branches differ so that each
                                        // model, after its own fields, arrives at the same offset
                                        // for the address fields that follow.
                                        ptr += 29;
                                    }
                                    else
                                    {
                                        ptr += 36;
                                    }
                                }
                                else
                                {
                                    // Kilroy has no FFSSelfTestFailCount word, so it skips 38
                                    // bytes from 464 to reach 502.
                                    ptr += 38;
                                }
                            }
                            else
                            {
                                // Nasu and Zaragoza: 436 + 66 = 502.
                                ptr += 66;
                            }
                        }
                    }
                    else if (m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD)
                    {
                        // Monza enters this block at byte 428, eight bytes later than the
                        // four-head models, because its SmallUnlockCnt and DeltaDACCnt arrays each
                        // hold two more words. Its reads and its skip together still bring it to
                        // byte 502.
                        MRRaw.LifeAvgTemperature = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.NumOfTemperatureMeasured = uiRawDataSet(ref ptr, ucBuffer);
                        MRRaw.CumulatedValOfMeasuredTemperature = uiRawDataSet(ref ptr, ucBuffer);
                        MRRaw.F_RomEccCorrectCnt = bRawDataSet(ref ptr, ucBuffer);
                        MRRaw.LocationOfLastCorrct = uiRawDataSet(ref ptr, ucBuffer);
                        MRRaw.DataOfLastCorrect = usRawDataSet(ref ptr, ucBuffer);
                        // Monza reads 15 bytes of fields, then skips 57.
                        ptr += 57;
                    }
                    else
                    {
                        // Cardiff skips its 82-byte model-specific region entirely.
                        ptr += 82;
                    }
                    // Texas has no address and adjustment fields at this position.
                    if (m_Hddinfo.ModelType != (int)PCBAType.TexasSAS)
                    {
                        // Every model that reaches this point except Texas reads these five words
                        // at bytes 502-511. That includes Cardiff, the first-group models and
                        // Torres, which all arrive through the 82-byte skip. Clive reads the same
                        // five words in its own branch, and the Leeuwin branch reads none of them.
                        MRRaw.AddressOfRawData = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.RdRetAjustment = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.AddressOfRdRetAdjustment = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.SeekRetAdjustment = usRawDataSet(ref ptr, ucBuffer);
                        MRRaw.AddressOfSeekRetAdjustment = usRawDataSet(ref ptr, ucBuffer);
                    }
                }
            }
            // This runs only after every field has been read, so PowerOnHours picks up the values
            // from this buffer.
            SetPowerOnHours();
        }
        #endregion

        #region "VendorSMARTOut"
        //=========================================================================
        // Method Name  : VendorSMARTOut
        // Parameter    : none
        // Return Value : string : decoded result as a string
        // Description  : outputs decoded strings of the read data.
        //=========================================================================
        public override string VendorSMARTOut()
		{
			string sRes;				// decoded result
			int i,j,k,Days,Hours,Mins,Secs,MSecs;            // work variables
            string sCapa;               // capability string

            // The report is built by repeated concatenation into sRes, and every line ends in CR
            // LF. Values come straight from MRRaw with no check of whether this model's decode
            // assigned them.
            sRes = "  +------------------------------------------------------------------------------+\r\n";
            sRes += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            sRes += "  +------------------------------------------------------------------------------+\r\n";

            // Bit 1 of InternalFlag controls the Autosave enabled/disabled line.
            if ((MRRaw.InternalFlag & 0x0002) == 0x0000)
            {
                // Only bit 1 of InternalFlag is tested. No other bit of the flag appears in the
                // report.
                sRes += "      Attribute Autosave            : disabled\r\n";
            }
            else
            {
                sRes += "      Attribute Autosave            : enabled\r\n";
            }

            // ToString with an empty format string gives the general format, the same as
            // ToString().
            sRes += "      Power cycle count             : " + MRRaw.PowerCycle.ToString("") + "\r\n";
            sRes += "      Start/stop count              : " + MRRaw.StaStpCnt.ToString("") + "\r\n";

            // The three partial counters are printed newest first, index 2 down to 0. Each is
            // followed in brackets by its partition size, or by the current count for index 2.
            sRes += "      Total spinup time             : " + MRRaw.RawSpinTotalTime[2].ToString("")
                    + "(" + MRRaw.SpinTimeCnt.ToString("") + ") "
                    + MRRaw.RawSpinTotalTime[1].ToString("")
                    + "(" + SpinPartSize + ") "
                    + MRRaw.RawSpinTotalTime[0].ToString("")
                    + "(" + SpinPartSize + ") " + "\r\n";
            // The last spin-up time is stored in 100 ms units, so a raw value of 35 is printed as
            // 3500 ms.
            sRes += "      Last spinup time              : " + (MRRaw.LastRawSpinTime * 100) + " ms" + "\r\n";
            // SpinTimeRef is printed raw, with no unit conversion.
            sRes += "      Spin refernce                 : " + MRRaw.SpinTimeRef.ToString("") + "\r\n";
            // For example, with partial retries 3, 1 and 4 at indexes 0, 1 and 2, a SpinRetryCnt
            // of 2 and the first group's label, the line reads "4(2) 1(5) 3(5) ".
            sRes += "      Total spin retries            : " + MRRaw.RawSpintTotalRetry[2].ToString("")
                    + "(" + MRRaw.SpinRetryCnt.ToString("") + ") "
                    + MRRaw.RawSpintTotalRetry[1].ToString("")
                    + "(" + SpinPartSize + ") "
                    + MRRaw.RawSpintTotalRetry[0].ToString("")
                    + "(" + SpinPartSize + ") " + "\r\n";
            sRes += "      Last spin retry count         : " + MRRaw.LastRawSpinRetry.ToString("") + "\r\n";
            // SpinRetryCTall is the four-byte cumulated count decoded right after the load-in time
            // fields.
            sRes += "      Cumulated spin retry count    : " + MRRaw.SpinRetryCTall.ToString("") + "\r\n";
            // The newest read-error counter is paired with ReadBlocks, and the two older counters
            // with ErrPartSize, which is 2540BEh or 12A05Fh depending on the initparam group.
            sRes += "      Read error count              : " + MRRaw.ReadErrors[2].ToString("")
                    + "(" + MRRaw.ReadBlocks.ToString("") + ") "
                    + MRRaw.ReadErrors[1].ToString("")
                    + "(" + ErrPartSize + ") "
                    + MRRaw.ReadErrors[0].ToString("")
                    + "(" + ErrPartSize + ") " + "\r\n";
            // The G-sense partials pair the newest counter with WriteBlocks and share ErrPartSize
            // with the read error line. The lifetime total is appended as Life[...] for every
            // model.
            sRes += "      G-sense error count           : " + MRRaw.GsenseErrors[2].ToString("")
                    + "(" + MRRaw.WriteBlocks.ToString("") + ") "
                    + MRRaw.GsenseErrors[1].ToString("")
                    + "(" + ErrPartSize + ") "
                    + MRRaw.GsenseErrors[0].ToString("")
                    + "(" + ErrPartSize + ") "
                    + "Life[" + MRRaw.GSenseErrorCntInLife.ToString("") + "]" + "\r\n";
            // The seek partials pair the newest counter with SeekCnt and the two older counters
            // with SeekPartSize.
            sRes += "      Seek error count              : " + MRRaw.SeekErrors[2].ToString("")
                    + "(" + MRRaw.SeekCnt.ToString("") + ") "
                    + MRRaw.SeekErrors[1].ToString("")
                    + "(" + SeekPartSize + ") "
                    + MRRaw.SeekErrors[0].ToString("")
                    + "(" + SeekPartSize + ") " + "\r\n";
            // RemainSec counts tenths of a second within the current hour. A value of 12345 gives
            // 20 minutes (12345/600), 34 seconds ((12345%600)/10) and 5 tenths. The hour total is
            // split into days, so 50 hours is 2 days, 2 hours. MSecs is computed but not printed.
            Days = (int)(MRRaw.PowerOnHour / 24L);
            Hours = (int)(MRRaw.PowerOnHour % 24L);
            Mins = MRRaw.RemainSec / 600;
            Secs = (MRRaw.RemainSec % 600) / 10;
            MSecs = (MRRaw.RemainSec % 600) % 10;
            // With PowerOnHour 50 and RemainSec 12345 this prints "50 hours / 1234 sec (2
            // day(s),2:20.34)". Minutes and seconds are not zero-padded in the bracket, so 3
            // minutes 7 seconds shows as "3.7".
            sRes += "      Power on hours                : " + MRRaw.PowerOnHour.ToString("") + " hours / "
                + MRRaw.RemainSec / 10 + " sec "
                + "(" + Days + " day(s)," + Hours + ":" + Mins + "." + Secs + ")" + "\r\n";
            // Loaded hours use the same split of whole hours and tenths of a second, taken from
            // LoadedHour and RemainldSec.
            Days = (int)(MRRaw.LoadedHour / 24L);
            Hours = (int)(MRRaw.LoadedHour % 24L);
            Mins = MRRaw.RemainldSec / 600;
            Secs = (MRRaw.RemainldSec % 600) / 10;
            MSecs = (MRRaw.RemainldSec % 600) % 10;
            sRes += "      Loaded hours                  : " + MRRaw.LoadedHour.ToString("") + " hours / "
                + MRRaw.RemainldSec / 10 + " sec "
                + "(" + Days + " day(s)," + Hours + ":" + Mins + "." + Secs + ")" + "\r\n";
            sRes += "      Load/unload count             : " + MRRaw.LoadCnt.ToString("") + "\r\n";
            sRes += "      Total load retry count        : " + MRRaw.TotalLoadRetry[2].ToString("")
                    + "(" + MRRaw.LoadRetryCnt.ToString("") + ") "
                    + MRRaw.TotalLoadRetry[1].ToString("")
                    + "(" + LoadPartSize + ") "
                    + MRRaw.TotalLoadRetry[0].ToString("")
                    + "(" + LoadPartSize + ") " + "\r\n";
            sRes += "      Last load retry count         : " + MRRaw.LastLoadRetry.ToString("") + "\r\n";
            // LastLoadInTime uses the same 100 ms unit as the last spin-up time, so a raw 12
            // prints as 1200 ms.
            sRes += "      Last load-in time             : " + (MRRaw.LastLoadInTime * 100) + " ms" + "\r\n";
            sRes += "      Power-off retract count       : " + MRRaw.PowerOffRetracts.ToString("") + "\r\n";
            sRes += "      Torq-amp/Patrol seek comp cnt : " + MRRaw.TorqAmpCnt.ToString("") + "\r\n";
            sRes += "      Emergency unload count        : " + MRRaw.EmunLoadCnt.ToString("") + "\r\n";
            sRes += "      Push outer count              : " + MRRaw.PushOuterCnt.ToString("") + "\r\n";
            sRes += "      Total CRC error count         : " + MRRaw.TotalCRCErrors.ToString("") + "\r\n";
            // The newest CRC counter is paired with UdmaBlocks and the two older counters with
            // CRCErrPartSize.
            sRes += "      CRC error count               : "
                + MRRaw.CRCErrors[2].ToString("")
                + "(" + MRRaw.UdmaBlocks.ToString("") + ") "
                + MRRaw.CRCErrors[1].ToString("")
                + "(" + CRCErrPartSize + ") "
                + MRRaw.CRCErrors[0].ToString("")
                + "(" + CRCErrPartSize + ") " + "\r\n";
            sRes += "      Read Scan Uncorr. Error       : " + MRRaw.ScanUncCnt.ToString("") + "\r\n";
            sRes += "      Autosave Interval             : " + MRRaw.AutoSaveInterval.ToString("") + "\r\n";
            sRes += "      Recalibarete Interval         : " + MRRaw.ReCalibrateInterval.ToString("") + "\r\n";
            sRes += "      ODC main timer                : " + MRRaw.OdcMainTimer.ToString("") + "\r\n";
            sRes += "      ScanTimer                     : " + MRRaw.ScanTimer.ToString("") + "\r\n";
            // ODC status is printed as four uppercase hex digits with an h suffix, so 0x1A becomes
            // 001Ah.
            sRes += "      ODC Status                    : " + MRRaw.OdcStatus.ToString("X4") + "h\r\n";
            sRes += "      ODC Runtime                   : " + MRRaw.OdcRunTime.ToString("") + "\r\n";
            sRes += "      ODC Sequential Seek           : " + MRRaw.OdcShortSeek.ToString("") + "\r\n";
            sRes += "      Estimated Read Scan Completion: " + MRRaw.OdcTimeForScan.ToString("") + " sec\r\n";
            sRes += "      Estimated Short Self-test Comp: " + MRRaw.stTimeForShort.ToString("") + " sec\r\n";
            // Each set bit among the low six adds one name. Every name but the last keeps a
            // trailing comma and space, so a mask of 0x13 yields "ODC, auto-ODC, Self-test, " and
            // a mask of 0 an empty value. Bits 6 and 7 are not tested.
            sCapa = "";
            if ((MRRaw.OdcCapability & 0x01) == 0x01)
            {
                sCapa += "ODC, ";
            }
            if ((MRRaw.OdcCapability & 0x02) == 0x02)
            {
                sCapa += "auto-ODC, ";
            }
            if ((MRRaw.OdcCapability & 0x04) == 0x04)
            {
                sCapa += "Resume ODC, ";
            }
            if ((MRRaw.OdcCapability & 0x08) == 0x08)
            {
                sCapa += "Read Scan w/ADR, ";
            }

            if ((MRRaw.OdcCapability & 0x10) == 0x10)
            {
                sCapa += "Self-test, ";
            }
            if ((MRRaw.OdcCapability & 0x20) == 0x20)
            {
                sCapa += "Selective ST";
            }
            sRes += "      ODC Capability                : " + sCapa + "\r\n";
            sRes += "      Self-test RDM Scanning Index  : " + MRRaw.STRDMScan.ToString("") + "\r\n";
            sRes += "      Self-test VTT Scanning Index  : " + MRRaw.STVttScan.ToString("") + "\r\n";
            sRes += "      Self-test VST Scanning Index  : " + MRRaw.STVSTScan.ToString("") + "\r\n";
            sRes += "      Self-test PDM ScanPush Cnt    : " + MRRaw.STCurPushCnt.ToString("") + "\r\n";
            sRes += "      Small Unlock count            : ";
            // The loop runs to the physical head count reported by the drive. That count must not
            // exceed MaxHeadsCnt, or the array index goes out of range.
            for (k = 0; k < m_Hddinfo.ziData.uiNumPhyHd; k++)
            {
                // Each count is right-aligned in four columns and followed by a space, so 7 and
                // 123 print as "   7  123 ".
                sRes += String.Format("{0,4:###0}", MRRaw.SmallUnlockCnt[k]) + " ";
            }
            sRes += "\r\n";
            // Spinning hours use the same split of whole hours and tenths of a second, taken from
            // SpnHour and RemainSpSec.
            Days = (int)(MRRaw.SpnHour / 24L);
            Hours = (int)(MRRaw.SpnHour % 24L);
            Mins = MRRaw.RemainSpSec / 600;
            Secs = (MRRaw.RemainSpSec % 600) / 10;
            MSecs = (MRRaw.RemainSpSec % 600) % 10;
            sRes += "      Spinning hours                : " + MRRaw.SpnHour.ToString("") + " hours / "
                + MRRaw.RemainSpSec / 10 + " sec "
                + "(" + Days + " day(s)," + Hours + ":" + Mins + "." + Secs + ")" + "\r\n";
            sRes += "      \r\n";
            sRes += "         --- Worst Attribute Values ---" + "\r\n";
            // Temperatures are stored unsigned. The cast to Int16 makes them print as signed, so
            // 0xFFFB is shown as -5.
            sRes += "      Highest Temperature           : " + ((Int16)MRRaw.HighestTemp).ToString("") + "\r\n";
            sRes += "      Lowest Temperature            : " + ((Int16)MRRaw.LowestTemp).ToString("") + "\r\n";
            // The worst-value fields are the single bytes decoded next to their counters, and they
            // are printed raw.
            sRes += "      Reassign                      : " + MRRaw.WorstReassign.ToString("") + "\r\n";
            sRes += "      Throughput                    : " + MRRaw.WorstThroughput.ToString("") + "\r\n";
            sRes += "      Seek Time                     : " + MRRaw.WorstSeekTime.ToString("") + "\r\n";
            sRes += "      Spin Time                     : " + MRRaw.WorstSpinTime.ToString("") + "\r\n";
            sRes += "      Spin Retry                    : " + MRRaw.WorstSpinRetry.ToString("") + "\r\n";
            sRes += "      Read Error                    : " + MRRaw.WorstRdErr.ToString("") + "\r\n";
            sRes += "      Seek Error                    : " + MRRaw.WorstSeekError.ToString("") + "\r\n";
            sRes += "      G-Sensor                      : " + MRRaw.WorstGsErr.ToString("") + "\r\n";
            sRes += "      Disk Shift                    : " + MRRaw.WorstDiskShift.ToString("") + "\r\n";
            sRes += "      Load Retry                    : " + MRRaw.WorstLoadRetry.ToString("") + "\r\n";
            sRes += "      Load In Time                  : " + MRRaw.WorstLoadInTime.ToString("") + "\r\n";
            sRes += "      CRC Error                     : " + MRRaw.WorstCRCErrors.ToString("") + "\r\n";
            sRes += "      Pending Sector                : " + MRRaw.WorstPendSct.ToString("") + "\r\n";
            sRes += "      Scan Uncorrect.               : " + MRRaw.WorstScanUnc.ToString("") + "\r\n";
            sRes += "      Realloc Sector                : " + MRRaw.WorstReaEvt.ToString("") + "\r\n";
            sRes += "      Head Amplitude                : " + MRRaw.WorstHeadAmp.ToString("") + "\r\n";
            sRes += "      Temperature                   : " + MRRaw.WorsTemp.ToString("") + "\r\n";
            // WorstRunCurent is decoded in the shared block after the write-abort counters.
            // Xiquipir and MarneSATAPWDTH stop decoding before that block, so they show the value
            // the freshly built object started with.
            sRes += "      Spindle Running Current       : " + MRRaw.WorstRunCurent.ToString("") + "\r\n";

            sRes += "      \r\n";
            // The seek error table appears only for models outside the CRC/OTF group. Those are
            // the ones whose decode can fill stSeekErrLog: the first group in the 62-byte region,
            // and Clive after the G-sense fields.
            if (m_Hddinfo.ModelType != (int)PCBAType.CardiffSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.LeeuwinSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.NasuSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.ZaragozaSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.MonzaSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.StawellSAS &&
                m_Hddinfo.ModelType != (int)PCBAType.ArumbaSAS &&
                m_Hddinfo.ModelType != (int)PCBAType.VictoriaSAS &&
                m_Hddinfo.ModelType != (int)PCBAType.TorritixBaSAS &&
                m_Hddinfo.ModelType != (int)PCBAType.VolgaSAS &&
                m_Hddinfo.ModelType != (int)PCBAType.KilroySATA &&
                m_Hddinfo.ModelType != (int)PCBAType.TexasSAS)
            {
                sRes += "      Seek Error Log             Error LBA  Rty Time stamp\r\n";
                sRes += "                                 ---------  --- ----------------\r\n";
                for (j = 0; j < 5; j++)
                {
                    // An LBA of all ones marks an empty log slot, which is printed as dashes.
                    if ((MRRaw.stSeekErrLog[j].lba & 0xFFFFFFFF) == 0xFFFFFFFF)
                    {
                        sRes += "                                 --" + "\r\n";
                    }
                    else
                    {
                        // For hour 50 and sec 12345 the time-stamp column reads "    2 02:20
                        // 34.5". The days are right-aligned in five columns, followed by two-digit
                        // hours, minutes and seconds and then the tenths digit.
                        Days = (int)((MRRaw.stSeekErrLog[j].hour) / 24L);
                        Hours = (int)((MRRaw.stSeekErrLog[j].hour) % 24L);
                        Mins = (MRRaw.stSeekErrLog[j].sec) / 600;
                        Secs = ((MRRaw.stSeekErrLog[j].sec) % 600) / 10;
                        MSecs = ((MRRaw.stSeekErrLog[j].sec) % 600) % 10;

                        // The LBA is printed as eight uppercase hex digits with an h suffix, and
                        // the retry count is right-aligned in three columns.
                        sRes += "                                 "
                            + MRRaw.stSeekErrLog[j].lba.ToString("X8") + "h"
                            + "  "
                            + String.Format("{0,3:##0}", MRRaw.stSeekErrLog[j].retry)
                            + " "
                            + String.Format("{0,5:####0}", Days)
                            + " "
                            + Hours.ToString("D2") + ":"
                            + Mins.ToString("D2") + " "
                            + Secs.ToString("D2") + "."
                            + MSecs
                            + "\r\n";
                    }
                }
                sRes += "      \r\n";
            }
            // Printed for every model. The CRC/OTF group never assigns SeekErrLogPtr during
            // decoding, so for those models it shows the value the new object started with.
            sRes += "      Seek Error Log Pointer        : " + MRRaw.SeekErrLogPtr.ToString("") + "\r\n";
            sRes += "      \r\n";
            sRes += "      S.M.A.R.T. Revision Number    : " + MRRaw.SmartRevNum.ToString("") + "\r\n";
            sRes += "      Head Amp Measurement Times    : " + MRRaw.HeadAmpMesureTimes.ToString("") + "\r\n";
            sRes += "      ECC Corrected Error Count     : " + MRRaw.EccCorrectedErrCnt.ToString("") + "\r\n";
            sRes += "      Last unloading time           : " + MRRaw.LastUnLoadTime.ToString("") + "\r\n";
            // This is the same ten-model list as the decode's DeltaDACCnt branch, so the line
            // printed matches the array that was filled.
            if (m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                )
            {
                sRes += "      Delta DAC Count               : ";
                // Bounded by the drive's physical head count, like the Small Unlock line, while
                // the array holds MaxHeadsCnt entries.
                for (i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
                {
                    sRes += String.Format("{0,4:###0}", MRRaw.DeltaDACCnt[i]) + " ";
                }
                sRes += "\r\n";
            }
            else
            {
                // This always prints exactly four heads, whatever the physical head count.
                sRes += "      Head flip count               : "
                                    + String.Format("{0,5:0}", MRRaw.HeadFlipCnt[0]) + " "
                                    + String.Format("{0,5:0}", MRRaw.HeadFlipCnt[1]) + " "
                                    + String.Format("{0,5:0}", MRRaw.HeadFlipCnt[2]) + " "
                                    + String.Format("{0,5:0}", MRRaw.HeadFlipCnt[3]) + "\r\n";
            }
            

            // The lifetime sector and command counters are printed for all models except the nine
            // listed here. Torres, Clive and the CRC/OTF group are among those that show them.
            // GetCSVData applies the same list to its columns 16-20.
            if (m_Hddinfo.ModelType != (int)PCBAType.XiquipirUSBTH && 
                m_Hddinfo.ModelType != (int)PCBAType.MarneSATAPWDTH &&
                m_Hddinfo.ModelType != (int)PCBAType.TagusUSB &&
                m_Hddinfo.ModelType != (int)PCBAType.MarneUSB &&
                m_Hddinfo.ModelType != (int)PCBAType.IribasharUSB &&
                m_Hddinfo.ModelType != (int)PCBAType.SantarenUSBTH &&
                m_Hddinfo.ModelType != (int)PCBAType.MarneSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.IribasharSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.UbidoUSBTH
                )
            {
                sRes += "      Read  Sectors Count in Life   : " + MRRaw.ReadSectCnt.ToString("") + "\r\n";
                sRes += "      Write Sectors Count in Life   : " + MRRaw.WriteSectCnt.ToString("") + "\r\n";
                sRes += "      Read  Command Count in Life   : " + MRRaw.ReadCmdCnt.ToString("") + "\r\n";
                sRes += "      Write Command Count in Life   : " + MRRaw.WriteCmdCnt.ToString("") + "\r\n";
                sRes += "      \r\n";
            }

            sRes += "       --- Temperature Distribution ---" + "\r\n";
            // The last-recorded time is split exactly like power-on time, from TempLastTimePOH in
            // hours and TempLastTimePOS in tenths of a second.
            Days = (int)(MRRaw.TempLastTimePOH / 24L);
            Hours = (int)(MRRaw.TempLastTimePOH % 24L);
            Mins = MRRaw.TempLastTimePOS / 600;
            Secs = (MRRaw.TempLastTimePOS % 600) / 10;
            MSecs = (MRRaw.TempLastTimePOS % 600) % 10;
            sRes += "      Last Time Recorded            : " + MRRaw.TempLastTimePOH.ToString("") + " hours / "
                + MRRaw.TempLastTimePOS / 10 + " sec "
                + "(" + Days + " day(s)," + Hours + ":" + Mins + "." + Secs + ")" + "\r\n";
            // These models record a different set of temperature bins, so the header labels change
            // to match. The ten counts are printed in the same order either way.
            if ((m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD || m_Hddinfo.ModelType == (int)PCBAType.KilroySATA) ||
                m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
               )
            {
                // The wide-range labels run from below -30 C to above 90 C in 15-degree steps.
                // Each count is padded to a width close to that of its label.
                sRes += "      <-30-C -29..-16 -15..-1 0..14 15..29 30..44 45..59 60..74 75..89 >90-C" + "\r\n";
                // Each bin is passed to String.Format already as a string, so only the width part
                // of the format item applies and right-aligns it. The ####0 pattern affects
                // numeric arguments only.
                sRes += "      " + String.Format("{0,6:####0}", MRRaw.TempDisTribution[0].ToString("")) + " "
                    + String.Format("{0,8:####0}", MRRaw.TempDisTribution[1].ToString("")) + " "
                    + String.Format("{0,7:####0}", MRRaw.TempDisTribution[2].ToString("")) + " "
                    + String.Format("{0,5:####0}", MRRaw.TempDisTribution[3].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[4].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[5].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[6].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[7].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[8].ToString("")) + " "
                    + String.Format("{0,5:####0}", MRRaw.TempDisTribution[9].ToString("")) + " " + "\r\n";
                sRes += "      " + "\r\n";
            }
            else
            {
                // The narrow-range labels run from below -5 C to above 75 C in 10-degree steps. In
                // both layouts, bin i is printed under the i-th label.
                sRes += "      <-5-C -4..4 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C" + "\r\n";
                sRes += "      " + String.Format("{0,5:####0}", MRRaw.TempDisTribution[0].ToString("")) + " "
                    + String.Format("{0,5:####0}", MRRaw.TempDisTribution[1].ToString("")) + " "
                    + String.Format("{0,5:####0}", MRRaw.TempDisTribution[2].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[3].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[4].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[5].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[6].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[7].ToString("")) + " "
                    + String.Format("{0,6:####0}", MRRaw.TempDisTribution[8].ToString("")) + " "
                    + String.Format("{0,5:####0}", MRRaw.TempDisTribution[9].ToString("")) + " " + "\r\n";
                // The lifetime average temperature is printed only in the narrow-range layout.
                sRes += "      Averaged Temperature          : " + MRRaw.LifeAvgTemperature.ToString("") + "\r\n";
                sRes += "\r\n";
            }

            // The Gamp lines are printed for every model, but only the seven first-group models
            // that take the Gamp branch in the decode fill these fields. Other models show the
            // values the new object started with. The interval uses the 100 ms unit.
            sRes += "      Gamp average recording interv.: " + (MRRaw.GampAvgRecInterval * 100) + " ms" + "\r\n";
            // Unlike the other three-part lines, the newest average is paired with
            // GampAvgNewCumulation, and the two older averages with GampCumulatedAvgSize rather
            // than a fixed label.
            sRes += "      Cumulated Gamp average        : " + MRRaw.GampCumulatedAvg[2].ToString("")
                    + "(" + MRRaw.GampAvgNewCumulation.ToString("") + ") "
                    + MRRaw.GampCumulatedAvg[1].ToString("")
                    + "(" + MRRaw.GampCumulatedAvgSize.ToString("") + ") "
                    + MRRaw.GampCumulatedAvg[0].ToString("")
                    + "(" + MRRaw.GampCumulatedAvgSize.ToString("") + ") " + "\r\n";
            // The threshold counters pair index 2 with the lifetime exceed count and reuse
            // GampCumulatedAvgSize as the bracket value for indexes 1 and 0.
            sRes += "      Gamp threshold exceeded       : " + MRRaw.GampCreteriaExcCnt[2].ToString("")
                    + "(" + MRRaw.GampCreteriaExcCntEver.ToString("") + ") "
                    + MRRaw.GampCreteriaExcCnt[1].ToString("")
                    + "(" + MRRaw.GampCumulatedAvgSize.ToString("") + ") "
                    + MRRaw.GampCreteriaExcCnt[0].ToString("")
                    + "(" + MRRaw.GampCumulatedAvgSize.ToString("") + ") " + "\r\n";
            sRes += "      Maximum Gamp value in life    : " + MRRaw.MaxAvgEver.ToString("") + "\r\n";
            sRes += "      Write Abort SSM Hard Error Cnt: " + MRRaw.WriteAbortSSMHardCnt.ToString("") + "\r\n";
            sRes += "      Write Abort SSM Soft Error Cnt: " + MRRaw.WriteAbortSSMSoftCnt.ToString("") + "\r\n";
            sRes += "      WA SSM Running Current Exceed : " + MRRaw.WriteAbortSSMRunExcCnt.ToString("") + "\r\n";
            sRes += "      --- Unload Immediate Related ---" + "\r\n";
            sRes += "      Unload Immediate Count        : " + MRRaw.UnloadImmediateCnt.ToString("") + "\r\n";
            sRes += "      Emergency UL Immed Cnt        : " + MRRaw.EmergencyUnloadImmediateCnt.ToString("") + "\r\n";
            sRes += "      --- System ECC Error Related ---" + "\r\n";
            sRes += "      On the fly correct Cnt        : " + MRRaw.OntheFlyCorrectCnt.ToString("") + "\r\n";
            sRes += "      LBA Error Count               : " + MRRaw.LBAErrorCnt.ToString("") + "\r\n";
            sRes += "      Uncorrectable error cnt       : " + MRRaw.UncorrectableErrorCnt.ToString("") + "\r\n";
            sRes += "\r\n";

            // A separate lifetime G-sense line for the CRC/OTF group. Every model already shows
            // the same value as Life[...] on the G-sense error line.
            if (m_Hddinfo.ModelType == (int)PCBAType.CardiffSATAPWD || 
                m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.NasuSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.ZaragozaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.MonzaSATAPWD ||
                m_Hddinfo.ModelType == (int)PCBAType.StawellSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.ArumbaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VictoriaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.VolgaSAS ||
                m_Hddinfo.ModelType == (int)PCBAType.KilroySATA ||
                m_Hddinfo.ModelType == (int)PCBAType.TexasSAS
                )
            {
                sRes += "      G-Sense Error Count in life   : " + MRRaw.GSenseErrorCntInLife.ToString("") + "\r\n";
            }
            // Printed for every model. Only the CRC/OTF branch and the Clive branch of the 19-byte
            // region read these two fields. The decode for the rest of the first group leaves them
            // at the new object's values.
            sRes += "      Maximum delta of Cyl_id       : " + MRRaw.MaxDeltaOfCyl.ToString("") + "\r\n";
            sRes += "      Speed exceeds count           : " + MRRaw.LadingExceedsCriteria.ToString("") + "\r\n";    
            // Leeuwin-only block. The values come from its 34-byte run of fields after the
            // lifetime G-sense counter.
            if (m_Hddinfo.ModelType == (int)PCBAType.LeeuwinSATAPWD)
            {
                sRes += "      NonGarant_POH_HiPOSec         : " + MRRaw.NonGarant_POH_HiPOSec.ToString("") + "\r\n";                       // 181-184
                sRes += "      NonGarant_POH_LoPOSec         : " + MRRaw.NonGarant_POH_LoPOSec.ToString("") + "\r\n";                       // 185-188
                sRes += "      NonGarant_POH_NGTmp_RecHour   : " + MRRaw.NonGarant_POH_NGTmp_RecHour.ToString("") + "\r\n";                 // 189-190
                sRes += "      NonGarant_POH_NGTmp_RecSec    : " + MRRaw.NonGarant_POH_NGTmp_RecSec.ToString("") + "\r\n";                  // 191-192
                sRes += "      Tempareture_WrCmd_Last        : " + MRRaw.Tempareture_WrCmd_Last.ToString("") + "\r\n";                      // 193-194
                sRes += "      Tempareture_WrCmd_High        : " + MRRaw.Tempareture_WrCmd_High.ToString("") + "\r\n";                      // 195-196
                sRes += "      Tempareture_WrCmd_Low         : " + MRRaw.Tempareture_WrCmd_Low.ToString("") + "\r\n";                       // 197-198
                sRes += "      Tempareture_WrCmd_Wst         : " + MRRaw.Tempareture_WrCmd_Wst.ToString("") + "\r\n";                       // 199
                sRes += "      ReportError                   : " + MRRaw.ReportError.ToString("") + "\r\n";                                 // 200-203
                sRes += "      ProtocolError                 : " + MRRaw.ProtocolError.ToString("") + "\r\n";                               // 204-207
                sRes += "      WritePreAMPErrorCnt           : " + MRRaw.WritePreAMPErrorCnt.ToString("") + "\r\n";                         // 208-211
                sRes += "      NonGarant_Temp_Thr_NGTemp_High: " + MRRaw.NonGarant_Temp_Thr_NGTemp_High.ToString("") + "\r\n";               // 212
                sRes += "      NonGarant_Temp_Thr_NGTemp_Low : " + MRRaw.NonGarant_Temp_Thr_NGTemp_Low.ToString("") + "\r\n";                // 213
                sRes += "      NonGarant_Temp_Thr_VenderID   : " + MRRaw.NonGarant_Temp_Thr_VenderID.ToString("") + "\r\n";                  // 214
            }
            // Only Torritix prints these three Flash ROM fields, although the Texas and Monza
            // decodes also fill them.
            if (m_Hddinfo.ModelType == (int)PCBAType.TorritixBaSAS)
            {
                sRes += "\r\n      Flash ROM ECC Crrection count : " + MRRaw.F_RomEccCorrectCnt.ToString("") + "\r\n";
                sRes += "      Lacation of last Correction   : " + MRRaw.LocationOfLastCorrct.ToString("") + "\r\n";
                sRes += "      data of last Correction       : " + MRRaw.DataOfLastCorrect.ToString("") + "\r\n";
            }

            return sRes;
        }
        #endregion

        #region "VendorSMARTStdLogOut"
        //=========================================================================
        // Method Name  : VendorSMARTStdLogOut
        // Parameter    : none
        // Return Value : string : decoded result as a string
        // Description  : outputs decoded strings of the read data.
        //=========================================================================
        public override string VendorSMARTStdLogOut()
        {
            string sRes;				// decoded result
            // Power-on time appears here as whole hours only, without the tenths-of-a-second
            // remainder that the full report adds.
            sRes = "      Power on hours                : " + MRRaw.PowerOnHour.ToString("") + "\r\n";
            sRes += "      Power cycle count             : " + MRRaw.PowerCycle.ToString("") + "\r\n";
            sRes += "      Start/stop count              : " + MRRaw.StaStpCnt.ToString("") + "\r\n";
            sRes += "      Load count                    : " + MRRaw.LoadCnt.ToString("") + "\r\n";
            sRes += "      CRC error count               : " + MRRaw.TotalCRCErrors.ToString("") + "\r\n";
            sRes += "      Highest Temperature (deg)     : " + ((Int16)MRRaw.HighestTemp).ToString("") + "\r\n";
            sRes += "      Lowest Temperature (deg)      : " + ((Int16)MRRaw.LowestTemp).ToString("") + "\r\n";
            // The G-sense value here is partial counter index 1, not the index 2 that the full
            // report prints first.
            sRes += "      G-sense error count           : " + MRRaw.GsenseErrors[1].ToString("") + "\r\n";

            return sRes;
        }
        #endregion

        #region GetDecodedData
        /// <summary>
        /// Get structure of elements(SMART items)
        /// </summary>
        /// <returns></returns>
        public override object GetDecodedData()
		{
			// Stores MRRaw in the inherited DecodedData and returns it as object. The result
			// reflects the most recent SMARTReadRawDataSet call.
			DecodedData = MRRaw;

			return DecodedData;
		}
		#endregion

		#region GetCSVData
		/// <summary>
		/// Set SMART items and elements to arraylist
		/// </summary>
		/// <param name="CSVData"></param>
		public override void GetCSVData(ref ArrayList CSVData)
		{
			// The column positions are fixed and the caller is expected to supply a list with at
			// least 16 entries. Indexed assignment on an ArrayList throws if the list is shorter.
			CSVData[0] = MRRaw.PowerOnHour;
			CSVData[1] = MRRaw.LoadedHour;
			CSVData[2] = MRRaw.SpnHour;
			CSVData[3] = MRRaw.PowerCycle;
			CSVData[4] = MRRaw.StaStpCnt;
			CSVData[5] = MRRaw.LoadCnt;
			// Only the two older partial load-retry counters are summed. They are widened to
			// UInt64 first.
			CSVData[6] = (UInt64)MRRaw.TotalLoadRetry[0] + (UInt64)MRRaw.TotalLoadRetry[1];
			CSVData[7] = MRRaw.PowerOffRetracts;
			CSVData[8] = MRRaw.EmunLoadCnt;
			CSVData[9] = MRRaw.TorqAmpCnt;
			CSVData[10] = MRRaw.PushOuterCnt;
			CSVData[11] = MRRaw.TotalCRCErrors;
			CSVData[12] = MRRaw.GSenseErrorCntInLife;
			// The temperatures go into the list as stored, without the Int16 cast that the reports
			// apply.
			CSVData[13] = MRRaw.HighestTemp;
			CSVData[14] = MRRaw.LowestTemp;
			// Column 15 is always written as zero.
			CSVData[15] = 0UL;

            // Columns 16 to 20 are written only for models outside the nine listed here, and only
            // when the list has at least 21 entries. Otherwise those positions keep whatever the
            // caller placed there.
            if (m_Hddinfo.ModelType != (int)PCBAType.XiquipirUSBTH &&
                m_Hddinfo.ModelType != (int)PCBAType.MarneSATAPWDTH &&
                m_Hddinfo.ModelType != (int)PCBAType.TagusUSB &&
                m_Hddinfo.ModelType != (int)PCBAType.MarneUSB &&
                m_Hddinfo.ModelType != (int)PCBAType.IribasharUSB &&
                m_Hddinfo.ModelType != (int)PCBAType.SantarenUSBTH &&
                m_Hddinfo.ModelType != (int)PCBAType.MarneSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.IribasharSATAPWD &&
                m_Hddinfo.ModelType != (int)PCBAType.UbidoUSBTH &&
                CSVData.Count > 20)
            {
                CSVData[16] = MRRaw.ReadSectCnt;
                CSVData[17] = MRRaw.WriteSectCnt;
                CSVData[18] = MRRaw.ReadCmdCnt;
                CSVData[19] = MRRaw.WriteCmdCnt;
                // Column 20 holds the temperature array object itself rather than a single number.
                CSVData[20] = MRRaw.TempDisTribution;

                // Each optional column checks its own index against Count, so a list of 22 entries
                // receives column 21 but not column 22.
                if (CSVData.Count > 21)
                {
                    // FFSWorkCount and LifeAvgTemperature are stored as UInt64 values.
                    CSVData[21] = (UInt64)MRRaw.FFSWorkCount;
                }
                if (CSVData.Count > 22)
                {
                    CSVData[22] = (UInt64)MRRaw.LifeAvgTemperature;
                }
             }
		}
		#endregion
  
        #region SetPowerOnHours
        //=========================================================================
        // Method Name  : SetPowerOnHours
        // Parameter    : none
        // Return Value : none
        // Description  :
        //=========================================================================
        public override void SetPowerOnHours()
        {
            // Element 0 holds whole hours and element 1 the remainder in tenths of a second, as
            // the report expects.
            PowerOnHours[0] = MRRaw.PowerOnHour;
            // SMARTReadRawDataSet calls this method as its last step. It writes only the first two
            // elements of PowerOnHours.
            PowerOnHours[1] = MRRaw.RemainSec;
        }
        #endregion      

        /// <summary>
        /// Model types (ProductInfoTable) of the drives that SMARTTest decodes with this class,
        /// named by their PCBA.
        /// </summary>
        private enum PCBAType
        {
            /// <summary>
            /// Each value is compared with HDDInfoStruct.ModelType after a cast to int, so these
            /// numbers must equal the model codes the caller stores. MonzaSATAPWD is 5 even though
            /// it is listed last, and the values are not contiguous.
            /// </summary>
            TagusUSB = 2, MarneUSB = 3, IribasharUSB = 4, SantarenUSBTH = 10,
            MarneSATAPWD = 11, IribasharSATAPWD = 12, UbidoUSBTH = 19, TorresSATAPWD = 20,
            XiquipirUSBTH = 21, MarneSATAPWDTH = 22, CliveUSB = 24, CardiffSATAPWD = 26,
            CliveUSBTH = 29, NasuSATAPWD = 31, LeeuwinSATAPWD = 32, ZaragozaSATAPWD = 34,
            StawellSAS = 35, ArumbaSAS = 37, VictoriaSAS = 39, TorritixBaSAS = 40,
            VolgaSAS = 41, KilroySATA = 42, TexasSAS = 45, MonzaSATAPWD = 5,
        }
    }
}
