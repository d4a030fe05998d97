/*
 * Writes altitude-sensing data from dumped buffers into a comma-separated text file that the user
 * picks in a save dialog. After the dialog, one StreamWriter receives two sections in order: first
 * the summary page, decoded field by field at fixed byte offsets with a 74-byte stride per head;
 * then a table of fixed 512-byte log records, with one CSV row per head per record. Every number
 * comes from uiBufferXferData, called with a buffer, a byte offset and a width of 1, 2 or 4 bytes.
 * Text is gathered in a StringBuilder, written out, and then replaced by a new builder so no text
 * is written twice. The head count comes from m_Hddinfo.ziData.uiNumPhyHd, and the model-specific
 * layouts come from m_Hddinfo.ModelType.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Text;

namespace NorteVex.BLBViewForms
{
	public partial class BLBViewForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Writes the summary page (bTFCFASumDump) and the per-record log (bTFCFADump) to one
        /// user-chosen file. When TFCUsage is non-empty, it supplies the number of records to dump.
        /// Either data buffer may be null or empty; in that case its section becomes a one-line
        /// note and the method still goes on to the next section.
        /// </summary>
        private void Decode_TFCFA_Gen2(byte[] bCHNLDump, byte[] bTFCFADump, byte[] bTFCFASumDump, byte[] TFCUsage)
        {
            // The serial names the default file, appears in the record banner and fills the first
            // column of every record row. SerialNo must be non-null, because its Length is read
            // straight away.
            string serial = m_Hddinfo.SerialNo;
            // Only the last 8 characters are kept, so a 12-character serial such as ABCD12345678
            // becomes 12345678. Serials of 8 characters or fewer pass through unchanged.
            if (serial.Length > 8)
            {
                serial = serial.Substring(serial.Length - 8, 8);
            }

            // Spacing multiplier for the HF/LF copies of tap fields. In the R104..reserved block
            // the LF copy sits MAX_TAP_NO * 7 * 2 = 14 bytes after the HF copy. For the per-head
            // Gain0_1, dummy_1 and reserved_1 fields it sits MAX_TAP_NO * 9 * 2 = 18 bytes after.
            // Raising this value moves every one of those LF reads.
            UInt16 MAX_TAP_NO = 1;

            // Starts as the root folder and is replaced by the full chosen path once the dialog
            // returns OK.
            string strFileName = m_BLBRootPath;

            // The filter lists .TFC files first, and DefaultExt supplies .TFC when the user types
            // a name without an extension.
            saveFileDialog1.Filter = "TFC files (*.TFC)|*.TFC|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = ".TFC";
            saveFileDialog1.RestoreDirectory = true;
            // The default name is the root folder, a backslash, the trimmed serial and .TFC.
            // RestoreDirectory puts the working folder back after the dialog closes.
            saveFileDialog1.FileName = strFileName + "\\" + serial + ".TFC";
            // Cancelling returns before the writer is created, so no file is created or
            // overwritten.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                strFileName = saveFileDialog1.FileName;
            }
            else
            {
                return;
            }

            // Collects one section, or one record's rows, at a time. After each Write it is
            // swapped for a new builder, so text already written is never sent to the file again.
            StringBuilder m_strbld = new StringBuilder();

            // Opened with append set to false, so an existing file of the same name is
            // overwritten. The writer stays open across both sections and is closed only at the
            // end of the method.
            StreamWriter hSW = new System.IO.StreamWriter(strFileName, false);

            // Summary section. A null or empty summary buffer produces a single note line instead,
            // and the record section still follows.
            if (bTFCFASumDump != null && bTFCFASumDump.Length != 0)
            {
                // Byte offsets into the summary page. Per-head fields add ih * 74, so head 2 of
                // cCylOffsetRef reads at 92 + 148 = 240. The fields from cDrvTemp to
                // cAsBadAgcCntCriteria are single drive-wide values read at the offset as written.
                // cTap1 through cReserved_1 use a 36-byte stride per head instead.
                UInt16 cDimId2Degree = 80;
                UInt16 cHarmonicRef = 88;
                UInt16 cCylOffsetRef = 92;
                UInt16 cRadiusRef = 96;
                UInt16 cCylRatio = 100;
                UInt16 cDeltaRs = 112;
                UInt16 cDfhRatio = 124;
                UInt16 cMfgTdp_Rd = 126;
                UInt16 cTcomp_Rd = 134;
                UInt16 cAsccDelayDac10To8 = 144;
                UInt16 cAsSerCyl = 146;
                UInt16 cSerFhCoef = 150;
                UInt16 cAsSerCriteria = 152;
                UInt16 cDrvTemp = 376;
                UInt16 cRingSpeed = 378;
                UInt16 cMeasSecCntCri = 380;
                UInt16 cRetryCnt = 382;
                UInt16 cVgaGainDacVal = 384;
                UInt16 cAltSensitiv = 386;
                UInt16 cCompensateAltThres = 388;
                UInt16 cCompensateAltOffset = 390;
                UInt16 cMeasSecCnt = 392;
                UInt16 cCompensateClrMin = 394;
                UInt16 cCompensateClrMax = 396;
                UInt16 cCompensateClrOffset = 398;
                UInt16 cAltTestFunc = 400;
                UInt16 cLps22PPlus = 404;
                UInt16 cPfhsFunc = 406;
                UInt16 cLps22FH = 408;
                UInt16 cLps22CriH = 410;
                UInt16 cLps22CriL = 412;
                UInt16 cLps22CriM = 414;
                UInt16 cLps22TooHigh = 416;
                UInt16 cLps22TooLow = 418;
                UInt16 cLps22CriDecay = 420;
                UInt16 cLps22PushRatio = 422;
                UInt16 cLps22DfhsLpf = 424;
                UInt16 cMfgTdpDriveTemp = 426;
                UInt16 cAsccIdPlus = 428;
                UInt16 cAsccMeasRevo = 432;
                UInt16 cAsccWait = 434;
                UInt16 cAsccFhMinimum = 436;
                UInt16 cAsccNoSense = 438;
                UInt16 cAsccOverPushFh = 440;
                UInt16 cAsccDfhRatio = 442;
                UInt16 cAsccNumTdpScan = 444;
                UInt16 cAsccContactLimit = 446;
                UInt16 cAsccDeltaTdpLimit = 448;
                UInt16 cAsccDac8Phase = 450;
                UInt16 cAsccBpfFact = 452;
                UInt16 cAsccDac8Cri = 454;
                UInt16 cAsccVibCriDac8 = 456;
                UInt16 cAsccDac10Cri = 458;
                UInt16 cAsccVibCriDac10 = 460;
                UInt16 cAsccPulseInt = 462;
                UInt16 cAsccPulseOn = 464;
                UInt16 cAsccPulseAmp = 466;
                UInt16 cAsccBpfCoef = 468;
                UInt16 cAsVlCriteria = 474;
                UInt16 cAsSerNumSec = 476;
                UInt16 cAsCriteriaLimitTemp = 478;   // this variable begins an array.
                UInt16 cAsCriteriaLowLimit = 486;    // this variable begins an array.
                UInt16 cAsCriteriaHighLimit = 494;   // this variable begins an array.
                UInt16 cHsSkipCnt = 502;
                UInt16 cTAPReadSeqFH = 504;
                UInt16 cGain0FH = 514;
                UInt16 cDummyFH = 515;
                UInt16 cReservedFH = 516;
                UInt16 cAsMeasCntMax = 522;
                UInt16 cAsAbpeCriteria = 524;
                UInt16 cAsDeltaAgcGainCriteria = 526;
                UInt16 cAsSampleNumCriteria = 528;
                UInt16 cAsNoUseThreshold = 530;
                UInt16 cHarmonicReadCntMax = 532;
                UInt16 cAsShockCriteria = 534;
                UInt16 cAsBadAgcCntCriteria = 536;
                // R104 through reservedHF are drive-wide and not per head. Each is read once for
                // HF and once 14 bytes later for LF.
                UInt16 cR104 = 578;
                UInt16 cR106 = 580;
                UInt16 cR108 = 582;
                UInt16 cCTFrange = 584;
                UInt16 cHscFsel = 586;
                UInt16 cHscFsel2 = 587;
                UInt16 cReservedHF = 588;
                // Per-head block with a 36-byte stride. It holds ten HF tap bytes at +0, Gain0 at
                // +10, dummy at +11 and a 2-byte reserved field at +12, with the LF copies of all
                // of these 18 bytes further on.
                UInt16 cTap1 = 606;
                UInt16 cGain0_1 = 616;
                UInt16 cDummy_1 = 617;
                UInt16 cReserved_1 = 618;

                // Header for the harmonicRef rows. The last two columns repeat each value divided
                // by 2^24.
                m_strbld.Append("Item,hd,HF,LF,HF(>>24),LF(>>24)\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // Two 4-byte values per head: the first at 80 + ih * 74 and the second 4 bytes
                    // later. For example, head 1 reads 154 and 158.
                    UInt32 uiPhaseHigh = uiBufferXferData(bTFCFASumDump, (UInt16)(cDimId2Degree + ih * 74), 4);

                    UInt32 uiPhaseLow = uiBufferXferData(bTFCFASumDump, (UInt16)(cDimId2Degree + ih * 74 + 4), 4);

                    m_strbld.Append("harmonicRef, h" + ih + "," + uiPhaseHigh + "," + uiPhaseLow +  ",");

                    // Treats each value as fixed point with 24 fraction bits. For example,
                    // 25165824 (0x1800000) divided by 16777216 prints as 1.500000 with the F6
                    // format.
                    m_strbld.Append((Convert.ToDouble(uiPhaseHigh) / (0x1000000)).ToString("F6") + "," +
                        (Convert.ToDouble(uiPhaseLow) / (0x1000000)).ToString("F6") + "\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // The cylOffset rows read the two 2-byte values at cHarmonicRef (88) + ih * 74
                    // and 2 bytes after. They print without a UInt16 cast, showing the value
                    // exactly as returned.
                    m_strbld.Append("cylOffset," + "h" + ih + "," + 
                        uiBufferXferData(bTFCFASumDump, (UInt16)(cHarmonicRef + ih * 74), 2) + "," +
                        uiBufferXferData( bTFCFASumDump, (UInt16) ( cHarmonicRef + ih * 74 + 2 ), 2 ) + "\r\n" );
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // The (UInt16) casts keep only the low 16 bits of the returned value before it
                    // is turned into text.
                    m_strbld.Append("radiusCoef," + "h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cCylOffsetRef + ih * 74), 2) + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cCylOffsetRef + ih * 74 + 2), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // The recalCylOffset rows read the pair at cRadiusRef (96) + ih * 74; for
                    // example, head 3 reads 318 and 320.
                    m_strbld.Append("recalCylOffset," + "h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cRadiusRef + ih * 74), 2) + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cRadiusRef + ih * 74 + 2), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // The deltaTempCoef rows read the pair at cCylRatio (100) + ih * 74 and 2
                    // bytes later.
                    m_strbld.Append("deltaTempCoef," + "h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cCylRatio + ih * 74), 2) + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cCylRatio + ih * 74 + 2), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, val\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // The deltaRsCoef rows read two 2-byte values, at 112 + ih * 74 and at 114 +
                    // ih * 74.
                    m_strbld.Append("deltaRsCoef," + "h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cDeltaRs + ih * 74), 2) + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cDeltaRs + ih * 74 + 2), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // One 2-byte value per head at 124 + ih * 74.
                    m_strbld.Append("dFhRatioP12," + "h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cDfhRatio + ih * 74), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, OD, ID\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // Four 2-byte fields per head starting at 126 + ih * 74: the read pair at
                    // +0/+2 and the write pair at +4/+6. For example, head 0 reads 126, 128, 130
                    // and 132.
                    m_strbld.Append("mfgTdp_Rd, h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cMfgTdp_Rd + ih * 74), 2) + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cMfgTdp_Rd + ih * 74 + 2), 2) + "\r\n");

                    m_strbld.Append("mfgTdp_Wr, h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cMfgTdp_Rd + ih * 74 + 4), 2) + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cMfgTdp_Rd + ih * 74 + 4 + 2), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, tcomp0, tcomp1, tcomp2, tcomp3, tcomp4\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // Ten 1-byte values per head at 134 + ih * 74. Bytes +0..+4 form the OD row
                    // and bytes +5..+9 form the ID row. Each value is followed by a comma, so
                    // these rows end with a trailing comma.
                    m_strbld.Append("tcomp_rd_OD, h" + ih + ",");

                    for (byte ih2 = 0; ih2 < 5; ih2++)
                    {
                        m_strbld.Append((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cTcomp_Rd + ih * 74 + ih2), 1) + ",");
                    }

                    m_strbld.Append("\r\n");

                    m_strbld.Append("tcomp_rd_ID, h" + ih + ",");

                    for (byte ih2 = 0; ih2 < 5; ih2++)
                    {
                        m_strbld.Append((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cTcomp_Rd + ih * 74 + 5 + ih2), 1) + ",");
                    }

                    m_strbld.Append("\r\n");
                }

                m_strbld.Append("item, hd, val\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // Printed without a cast, so the 2-byte read appears exactly as returned.
                    m_strbld.Append("asccDelayDac10To8, h" + ih + "," +
                        uiBufferXferData(bTFCFASumDump, (UInt16)(cAsccDelayDac10To8 + ih * 74), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, val\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // A 4-byte field cast to Int32, so stored values of 0x80000000 and above print
                    // as negative numbers.
                    m_strbld.Append("asSerCyl, h" + ih + "," +
                        (Int32)uiBufferXferData(bTFCFASumDump, (UInt16)(cAsSerCyl + ih * 74), 4) + "\r\n");
                }

                // A blank line separates this group from the next one in the output.
                m_strbld.Append("\r\n");

                m_strbld.Append("item, hd, val\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // serFhCoef and asSerCriteria are single 2-byte values per head, at 150 and
                    // 152 plus ih * 74.
                    m_strbld.Append("serFhCoef, h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cSerFhCoef + ih * 74), 2) + "\r\n");
                }

                m_strbld.Append("item, hd, val\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    m_strbld.Append("asSerCriteria, h" + ih + "," +
                        (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cAsSerCriteria + ih * 74), 2) + "\r\n");
                }

                m_strbld.Append("item, HF, LF\r\n");

                // The LF value is read 14 bytes after the HF value (MAX_TAP_NO * 7 * 2); for
                // example, R104 is read at 578 and 592.
                m_strbld.Append("R104," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cR104, 2) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cR104 + MAX_TAP_NO * 7 * 2), 2) + "\r\n");

                m_strbld.Append("R106," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cR106, 2) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cR106 + MAX_TAP_NO * 7 * 2), 2) + "\r\n");

                m_strbld.Append("R108," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cR108, 2) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cR108 + MAX_TAP_NO * 7 * 2), 2) + "\r\n");

                // CTFrange and both HscFsel fields are single bytes, but they are still printed in
                // decimal.
                m_strbld.Append("CTFrange," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cCTFrange, 1) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cCTFrange + MAX_TAP_NO * 7 * 2), 1) + "\r\n");

                m_strbld.Append("HscFsel," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cHscFsel, 1) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cHscFsel + MAX_TAP_NO * 7 * 2), 1) + "\r\n");

                // The second HscFsel row reads cHscFsel2 (587), one byte after cHscFsel, and keeps
                // the same label.
                m_strbld.Append("HscFsel," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cHscFsel2, 1) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cHscFsel2 + MAX_TAP_NO * 7 * 2), 1) + "\r\n");

                m_strbld.Append("reserved," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cReservedHF, 1) + "," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cReservedHF + MAX_TAP_NO * 7 * 2), 1) + "\r\n");

                m_strbld.Append("item, hd, Tap0,Tap1,Tap2,Tap3,Tap4,Tap5,Tap6,Tap7,Tap8,Tap9\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    // For head ih the HF taps are bytes 606 + ih * 36 + 0..9, and the LF taps
                    // start 18 bytes later. For example, head 1 HF starts at 642 and head 1 LF
                    // starts at 660.
                    m_strbld.Append("TAP_1 HF, h" + ih + ",");

                    for (byte ih2 = 0; ih2 < 10; ih2++)
                    {
                        m_strbld.Append((Int16)uiBufferXferData(bTFCFASumDump, (UInt16)(cTap1 + ih * 36 + ih2), 1) + ",");
                    }

                    m_strbld.Append("\r\n");

                    m_strbld.Append("TAP_1 LF, h" + ih + ",");

                    for (byte ih2 = 0; ih2 < 10; ih2++)
                    {
                        m_strbld.Append((Int16)uiBufferXferData(bTFCFASumDump, (UInt16)(cTap1 + ih * 36 + 18 + ih2), 1) + ",");
                    }

                    m_strbld.Append("\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    m_strbld.Append("Gain0_1, h" + ih + ",");

                    // Gain0_1 and dummy_1 are printed as two hex digits with an 'h' suffix, so 10
                    // becomes 0Ah. The LF copy is read 18 bytes after the HF copy.
                    m_strbld.Append(((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cGain0_1 + ih * 36), 1)).ToString("X2"));
                    m_strbld.Append("h,");
                    m_strbld.Append(((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cGain0_1 + ih * 36 + MAX_TAP_NO * 9 * 2), 1)).ToString("X2"));
                    m_strbld.Append("h\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    m_strbld.Append("dummy_1, h" + ih + ",");

                    m_strbld.Append(((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cDummy_1 + ih * 36), 1)).ToString("X2"));
                    m_strbld.Append("h,");
                    m_strbld.Append(((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cDummy_1 + ih * 36 + MAX_TAP_NO * 9 * 2), 1)).ToString("X2"));
                    m_strbld.Append("h\r\n");
                }

                m_strbld.Append("item, hd, HF, LF\r\n");

                for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                {
                    m_strbld.Append("reserved_1, h" + ih + ",");

                    // reserved_1 is a 2-byte field printed as four hex digits, so 0x012C becomes
                    // 012Ch.
                    m_strbld.Append(((UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cReserved_1 + ih * 36), 2)).ToString("X4"));
                    m_strbld.Append("h,");
                    m_strbld.Append(((UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)(cReserved_1 + ih * 36 + MAX_TAP_NO * 9 * 2), 2)).ToString("X4"));
                    m_strbld.Append("h\r\n");
                }

                m_strbld.Append("item, val\r\n");

                // From here on, drive-wide values are read once with no head stride. drvTemp is
                // the only one printed without a cast.
                m_strbld.Append("drvTemp," +
                    uiBufferXferData(bTFCFASumDump, (UInt16)cDrvTemp, 2) + "\r\n");

                m_strbld.Append("ringSpeed," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cRingSpeed, 2) + "\r\n");

                m_strbld.Append("measSecCntCri," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cMeasSecCntCri, 2) + "\r\n");

                m_strbld.Append("retryCnt," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cRetryCnt, 2) + "\r\n");

                m_strbld.Append("vgaGainDacVal," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cVgaGainDacVal, 2) + "\r\n");

                m_strbld.Append("altSensitiv," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAltSensitiv, 2) + "\r\n");

                m_strbld.Append("compensateAltThres," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cCompensateAltThres, 2) + "\r\n");

                m_strbld.Append("compensateAltOffset," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cCompensateAltOffset, 2) + "\r\n");

                m_strbld.Append("measSecCnt," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cMeasSecCnt, 2) + "\r\n");

                // The Int16 casts reinterpret the low 16 bits as signed, so a stored 0xFFFE prints
                // as -2. The UInt16 fields print the same bits as 65534.
                m_strbld.Append("compensateClrMin," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cCompensateClrMin, 2) + "\r\n");

                m_strbld.Append("compensateClrMax," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cCompensateClrMax, 2) + "\r\n");

                m_strbld.Append("compensateClrOffset," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cCompensateClrOffset, 2) + "\r\n");

                // Function words are shown in hex with an 'h' suffix: altsenseFunction as 8 digits
                // from a 4-byte read, and asccFunction and pfhsFunction as 4 digits each.
                m_strbld.Append("altsenseFunction," +
                    uiBufferXferData(bTFCFASumDump, (UInt16)cAltTestFunc, 4).ToString("X8") + "h\r\n");

                // asccFunction reads the 2-byte field at cLps22PPlus (404).
                m_strbld.Append("asccFunction," +
                   ((UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22PPlus, 2)).ToString("X4") + "h\r\n");

                m_strbld.Append("pfhsFunction," +
                    ((UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cPfhsFunc, 2)).ToString("X4") + "h\r\n");

                m_strbld.Append("asFH," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22FH, 2) + "\r\n");

                m_strbld.Append("asCriteriaHigh," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22CriH, 2) + "\r\n");

                m_strbld.Append("asCriteriaLow," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22CriL, 2) + "\r\n");

                m_strbld.Append("asCriteriaMulti," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22CriM, 2) + "\r\n");

                m_strbld.Append("asTooHigh," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22TooHigh, 2) + "\r\n");

                m_strbld.Append("asTooLow," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22TooLow, 2) + "\r\n");

                m_strbld.Append("asCriteriaDecay," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22CriDecay, 2) + "\r\n");

                m_strbld.Append("asPushRatio," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22PushRatio, 2) + "\r\n");

                m_strbld.Append("asNumDfhsLpf," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cLps22DfhsLpf, 2) + "\r\n");

                m_strbld.Append("mfgTdpDriveTemp," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cMfgTdpDriveTemp, 2) + "\r\n");

                // A 4-byte field shown as a signed 32-bit number.
                m_strbld.Append("asccIdPlus," +
                    (Int32)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccIdPlus, 4) + "\r\n");

                m_strbld.Append("asccMeasRevo," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccMeasRevo, 2) + "\r\n");

                m_strbld.Append("asccWait," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccWait, 2) + "\r\n");

                m_strbld.Append("asccFhMinimum," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccFhMinimum, 2) + "\r\n");

                m_strbld.Append("asccNoSense," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccNoSense, 2) + "\r\n");

                m_strbld.Append("asccOverPushFh," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccOverPushFh, 2) + "\r\n");

                m_strbld.Append("asccDfhRatio," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccDfhRatio, 2) + "\r\n");

                m_strbld.Append("asccNumTdpScan," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccNumTdpScan, 2) + "\r\n");

                m_strbld.Append("asccContactLimit," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccContactLimit, 2) + "\r\n");

                m_strbld.Append("asccDeltaTdpLimit," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccDeltaTdpLimit, 2) + "\r\n");

                m_strbld.Append("asccDac8Phase," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccDac8Phase, 2) + "\r\n");

                m_strbld.Append("asccBpfFact," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccBpfFact, 2) + "\r\n");

                m_strbld.Append("asccDac8Cri," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccDac8Cri, 2) + "\r\n");

                m_strbld.Append("asccVibCriDac8," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccVibCriDac8, 2) + "\r\n");

                m_strbld.Append("asccDac10Cri," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccDac10Cri, 2) + "\r\n");

                m_strbld.Append("asccVibCriDac10," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccVibCriDac10, 2) + "\r\n");

                m_strbld.Append("asccPulseInt," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccPulseInt, 2) + "\r\n");

                m_strbld.Append("asccPulseOn," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccPulseOn, 2) + "\r\n");

                m_strbld.Append("asccPulseAmp," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsccPulseAmp, 2) + "\r\n");

                // Two signed 2-byte coefficients, at 468 and 470.
                for (byte ibx = 0; ibx < 2; ibx++)
                {
                    m_strbld.Append("asccBpfCoef" + ibx + "," +
                        (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)(cAsccBpfCoef + ibx * 2), 2) + "\r\n");
                }

                m_strbld.Append("asVlCriteria," +
                    (Int16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsVlCriteria, 2) + "\r\n");

                m_strbld.Append("asSerNumSec," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsSerNumSec, 2) + "\r\n");

                // Three signed arrays of 4 entries each, one column per temperature set. Entry i
                // of each array is at its base + i * 2, so asCriteriaLimitTemp covers 478..485 and
                // the next array starts right after it at 486.
                m_strbld.Append(",TempSet0,TempSet1,TempSet2,TempSet3\r\n");

                m_strbld.Append("asCriteriaLimitTemp,");

                for (byte ih = 0; ih < 4; ih++)
                {
                    m_strbld.Append((Int16)uiBufferXferData(bTFCFASumDump, (UInt16)(cAsCriteriaLimitTemp + ih * 2), 2) + ",");
                }

                m_strbld.Append("\r\n");

                m_strbld.Append("asCriteriaLowLimit,");

                for (byte ih = 0; ih < 4; ih++)
                {
                    m_strbld.Append((Int16)uiBufferXferData(bTFCFASumDump, (UInt16)(cAsCriteriaLowLimit + ih * 2), 2) + ",");
                }

                m_strbld.Append("\r\n");

                m_strbld.Append("asCriteriaHighLimit,");

                for (byte ih = 0; ih < 4; ih++)
                {
                    m_strbld.Append((Int16)uiBufferXferData(bTFCFASumDump, (UInt16)(cAsCriteriaHighLimit + ih * 2), 2) + ",");
                }
                m_strbld.Append("\r\n");

                m_strbld.Append("item, val\r\n");

                // hsSkipCnt is the only value under this header.
                m_strbld.Append("hsSkipCnt," + (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cHsSkipCnt, 2) + "\r\n");

                m_strbld.Append("item, Tap0,Tap1,Tap2,Tap3,Tap4,Tap5,Tap6,Tap7,Tap8,Tap9\r\n");

                // Ten single-byte TAP_2 entries at 504..513, printed in decimal, each followed by
                // a comma.
                m_strbld.Append("TAP_2,");

                for (byte ih = 0; ih < 10; ih++)
                {
                    m_strbld.Append((byte)uiBufferXferData(bTFCFASumDump, (UInt16)(cTAPReadSeqFH + ih), 1) + ",");
                }

                m_strbld.Append("\r\n");

                m_strbld.Append("item, val\r\n");

                // Gain0_2 and dummy_2 are the two bytes right after the TAP_2 run (514 and 515).
                // reserved_2 is the 2-byte field at 516, printed in hex.
                m_strbld.Append("Gain0_2," +
                    ((byte)uiBufferXferData(bTFCFASumDump, (UInt16)cGain0FH, 1)).ToString("X2") + "h\r\n");

                m_strbld.Append("dummy_2," +
                    ((byte)uiBufferXferData(bTFCFASumDump, (UInt16)cDummyFH, 1)).ToString("X2") + "h\r\n");

                m_strbld.Append("reserved_2," +
                    ((UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cReservedFH, 2)).ToString("X4") + "h\r\n");

                // The remaining drive-wide criteria are unsigned 2-byte values at the consecutive
                // even offsets 522..536.
                m_strbld.Append("asMeasCntMax," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsMeasCntMax, 2) + "\r\n");

                m_strbld.Append("asAbpeCriteria," +
                   (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsAbpeCriteria, 2) + "\r\n");

                m_strbld.Append("asDeltaAgcGainCriteria," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsDeltaAgcGainCriteria, 2) + "\r\n");

                m_strbld.Append("asSampleNumCriteria," +
                   (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsSampleNumCriteria, 2) + "\r\n");

                m_strbld.Append("asNoUseThreshold," +
                   (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsNoUseThreshold, 2) + "\r\n");

                m_strbld.Append("asHarmonicReadCntMax," +
                   (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cHarmonicReadCntMax, 2) + "\r\n");

                m_strbld.Append("asShockCriteria," +
                  (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsShockCriteria, 2) + "\r\n");

                m_strbld.Append("asBadAgcCntCriteria," +
                    (UInt16)uiBufferXferData(bTFCFASumDump, (UInt16)cAsBadAgcCntCriteria, 2) + "\r\n");

                // Sends the whole summary section to the writer at once, then starts a new builder
                // for the record section.
                hSW.Write(m_strbld);

                m_strbld = new StringBuilder();
            }
            else
            {
                // This note takes the place of the summary when the page is absent; the record
                // section is still written after it.
                m_strbld.Append("This File do't have ALS Summary page...\r\n");

                hSW.Write(m_strbld);

                m_strbld = new StringBuilder();
            }

            // Record section. A null or empty record buffer writes only this note, and the method
            // then goes straight on to closing the file.
            if (bTFCFADump == null || bTFCFADump.Length == 0)
            {
                m_strbld.Append("TFCFA Datas were not dumped this BLB file...\r\n");
                hSW.Write(m_strbld);
                m_strbld = new StringBuilder();
            }
            else
            {
                // A banner showing the trimmed serial separates the record table from the summary
                // section.
                m_strbld.Append("\r\n-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                m_strbld.Append("   altitude sensing log detail of ' " + serial + " '\r\n");
                m_strbld.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n\r\n");

                // Default byte offsets inside each 512-byte record, used for every model except
                // 50. Per-head fields add ih * 2, or ih * 4 for the two 4-byte tables. The fields
                // at osetSeqNum, offsetHsCylStart and offsetAsPowerTemp are shared by all heads of
                // a record.
                UInt16 osetSeqNum = 6;
                UInt16 offsetHsCylStart = 10;
                UInt16 offsetAsPowerTemp = 14;
                UInt16 osetTFCTab = 16;
                UInt16 offsetTrkTFCTab = 24;
                UInt16 offsetTFCTabPhase = 40;
                UInt16 offsetGainTFCTab = 48;
                UInt16 offsetTrkConfidenceTFCTab = 56;
                UInt16 offsetPwrPriorTFCTab = 64;
                UInt16 offsetTFCWite0_5Nm = 68;
                UInt16 OVAError = 72;
                UInt16 offsetHSCompPESembk = 76;
                UInt16 offsetALSHeadBusy = 80;
                UInt16 offsetTFCMinThreshold = 104;
                UInt16 offsetTFCMaxThreshold = 112;
                UInt16 offsetTFCJumpThreshold = 120;
                UInt16 offsetTFCPwrGain = 128;
                UInt16 offsetTFCPwrGainCoef = 136;
                UInt16 offsetTFCPwrGainMinMax = 144;
                UInt16 offsetTFCAmplitude = 152;
                UInt16 offsetHSScanDist = 200;
                UInt16 offsetAltsenseTestMode = 304;
                UInt16 offsetGainHS_Stat = 312;
                UInt16 offsetTFCTabCalRegct0 = 320;
                UInt16 offsetTFCTabCalRegct20 = 336;
                UInt16 offsetHSMeasCnt = 352;
                UInt16 offsetIDTooHighCnt = 360;
                UInt16 offsetCurr2QADC = 368;
                UInt16 offsetAsSeekRetryCnt = 376;
                UInt16 offsetTAPScanPoll = 384;
                UInt16 offsetNoUseHS_Cnt = 392;

                // Model 50 rebuilds the offsets from ten 2-byte slots (20 bytes) per table.
                // Traced: TrkTFCTab is 16 + 20 = 36, TFCTabPhase 56, GainTFCTab 76 and
                // PwrPriorTFCTab 56 + 40 = 96. From 106 the thresholds step by 20 to 126, 146 and
                // 166, then PwrGain 186, PwrGainCoef 166 + 40 = 206, PwrGainMinMax 226 and
                // Amplitude 228. Offsets not set in this block keep the defaults above.
                if (m_Hddinfo.ModelType == 50)
                {
                    // Tap_inc_mul doubles the 20-byte step to 40 bytes for PwrPriorTFCTab and
                    // PwrGainCoef.
                    int Tap_inc_mul = 2;
                    int ulsNumPhyHd = 10;
                    UInt32 size = 2;

                    osetSeqNum = 6;
                    offsetHsCylStart = 10;
                    offsetAsPowerTemp = 14;
                    osetTFCTab = 16;
                    offsetTrkTFCTab = (UInt16)(osetTFCTab + ulsNumPhyHd * size);
                    offsetTFCTabPhase = (UInt16)(offsetTrkTFCTab + ulsNumPhyHd * size);
                    // GainTFCTab follows TFCTabPhase by a full per-head table, so the hsStt1 and
                    // hsStt2 per-head reads stay apart for model 50.
                    offsetGainTFCTab = (UInt16)(offsetTFCTabPhase + ulsNumPhyHd * size);
                    // Lands on 96 by skipping two 20-byte tables past TFCTabPhase, because
                    // GainTFCTab occupies 76..95.
                    offsetPwrPriorTFCTab = (UInt16)(offsetTFCTabPhase + ulsNumPhyHd * Tap_inc_mul * size);
                    offsetALSHeadBusy = 106;
                    offsetTFCMinThreshold = (UInt16)(offsetALSHeadBusy + ulsNumPhyHd * size);
                    offsetTFCMaxThreshold = (UInt16)(offsetTFCMinThreshold + ulsNumPhyHd * size);
                    offsetTFCJumpThreshold = (UInt16)(offsetTFCMaxThreshold + ulsNumPhyHd * size);
                    offsetTFCPwrGain = (UInt16)(offsetTFCJumpThreshold + ulsNumPhyHd * size);
                    offsetTFCPwrGainCoef = (UInt16)(offsetTFCJumpThreshold + ulsNumPhyHd * size * Tap_inc_mul);
                    offsetTFCPwrGainMinMax = (UInt16)(offsetTFCPwrGainCoef + ulsNumPhyHd * size);
                    offsetTFCAmplitude = (UInt16)(offsetTFCPwrGainMinMax + size);
                    // The later tables sit at fixed offsets spaced at least 20 bytes apart. For
                    // example, HSScanDist at 246 holds ten 2-byte entries, up to byte 265.
                    offsetHSScanDist = 246;
                    offsetTFCTabCalRegct0 = 266;
                    offsetTFCTabCalRegct20 = 306;
                    offsetHSMeasCnt = 330;
                    offsetIDTooHighCnt = 366;
                    offsetCurr2QADC = 386;
                    offsetAsSeekRetryCnt = 406;
                    offsetTAPScanPoll = 426;
                    offsetNoUseHS_Cnt = 446;
                }

                // Number of records to dump. It stays 0 when TFCUsage is null or empty.
                UInt32 byteUsed = 0;

                if (TFCUsage != null && TFCUsage.Length != 0)
                {
                    // Reads a 4-byte count at offset 6 of the usage buffer.
                    byteUsed = uiBufferXferData(TFCUsage, 6, 4);
                }

                // Size of the per-head arrays: 10 for model 50, 6 for models 51 and 52, and 4
                // otherwise. The loop below indexes them up to uiNumPhyHd - 1, so that count must
                // not exceed hdcnt.
                byte hdcnt = 4;
                if (m_Hddinfo.ModelType == 50) { hdcnt = 10; }
                else if (m_Hddinfo.ModelType == 52 || m_Hddinfo.ModelType == 51) { hdcnt = 6; }

                // Per-head values of the current record. Every slot for a head in range is
                // overwritten before its row is printed, so nothing carries over from one record
                // to the next. The reads below decide which offset fills each array, and the
                // Append order decides its column, so both must be checked when a field moves.
                UInt32[] aulTFCTabPhase = new UInt32[hdcnt];
                UInt32[] aulTrkTFCTab = new UInt32[hdcnt];

                UInt16[] auhTFCTab = new UInt16[hdcnt];
                Int16[] ashTFCTabCalRegct0 = new Int16[hdcnt];
                Int16[] ashTFCTabCalRegct20 = new Int16[hdcnt];
                Int16[] ashTFCMinThreshold = new Int16[hdcnt];
                Int16[] ashTFCMaxThreshold = new Int16[hdcnt];
                Int16[] ashTFCJumpThreshold = new Int16[hdcnt];
                Int16[] ashTFCPwrGain = new Int16[hdcnt];
                Int16[] ashTFCPwrGainCoef = new Int16[hdcnt];
                Int16[] ashTFCPwrGainMinMax = new Int16[hdcnt];
                Int16[] ashALSHeadBusy = new Int16[hdcnt];
                UInt32[] aulGainTFCTab = new UInt32[hdcnt];
                UInt32[] aulTrkConfidenceTFCTab = new UInt32[hdcnt];
                UInt16[] auhHSCompPESembk = new UInt16[hdcnt];
                int[] alCurr2QADC = new int[hdcnt];

                // The CSV header is written only for models 46, 47 and 50. The 46/47 header adds
                // ser, dFHSer and three more time columns. Other models get data rows with no
                // header line.
                if(m_Hddinfo.ModelType == 46 ||  m_Hddinfo.ModelType == 47)
                {
                    m_strbld.Append("sn,cnt,hd,curTemp,pohour,posec,asTfc,");
                    m_strbld.Append("dfh,dfhr0,dfhr0p12,dfhr1,dfhr2,dFHs1,dFHs2,ser,dFHSer,");
                    m_strbld.Append("altsenseStt,dFHstt,hsStt1,hsStt2,pfhsStt,timeSt0,timeSt1,timeSt2,timeSt3,");
                    m_strbld.Append("hr1,hr2,HSMeasCnt1,HSMeasCnt2,asNoUseCntSum1,asNoUseCntSum2,asRdCnt1,asRdCnt2\n");
                }
                else if (m_Hddinfo.ModelType == 50)
                {
                    m_strbld.Append("sn,cnt,hd,curTemp,pohour,posec,asTfc,");
                    m_strbld.Append("dfh,dfhr0,dfhr0p12,dfhr1,dfhr2,dFHs1,dFHs2,");
                    m_strbld.Append("altsenseStt,dFHstt,hsStt1,hsStt2,pfhsStt,timeSt0,");
                    m_strbld.Append("hr1,hr2,HSMeasCnt1,HSMeasCnt2,asNoUseCntSum1,asNoUseCntSum2,asRdCnt1,asRdCnt2\n");
                }

                // A usage count of 0, or one above 2000, is replaced by 2000. For example, 37
                // dumps 37 records, while 0 or 5000 dumps 2000.
                UInt32 uiMaxNum = byteUsed;

                if (uiMaxNum > 2000 || uiMaxNum == 0)
                {
                    uiMaxNum = 2000;
                }

                UInt32 offset = 0;

                // Record il starts at il * 512. The largest start, 1999 * 512 = 1023488, fits in
                // UInt32.
                for (Int64 il = 0; il < uiMaxNum; il++)
                {
                    offset = (UInt32)(il * 512);

                    // A record whose start lies at or past the end of the dump produces no rows,
                    // but the loop keeps counting up to uiMaxNum.
                    if (offset < bTFCFADump.Length)
                    {
                        // Writes one row per physical head for this record.
                        for (byte ih = 0; ih < m_Hddinfo.ziData.uiNumPhyHd; ih++)
                        {
                            // The fields at osetSeqNum, offsetHsCylStart and offsetAsPowerTemp
                            // carry no head offset, so every head row of a record repeats the same
                            // three values.
                            aulTFCTabPhase[ih] = uiBufferXferData(bTFCFADump, offset + osetSeqNum, 4);
                            ashTFCTabCalRegct20[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetALSHeadBusy + ih * 2), 2);
                            aulTrkTFCTab[ih] = uiBufferXferData(bTFCFADump, offset + offsetHsCylStart, 4);
                            auhTFCTab[ih] = (UInt16)uiBufferXferData(bTFCFADump, offset + offsetAsPowerTemp, 2);
                            ashTFCTabCalRegct0[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCMinThreshold + ih * 2), 2);
                            ashTFCMinThreshold[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCJumpThreshold + ih * 2), 2);
                            ashTFCMaxThreshold[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCPwrGain + ih * 2), 2);
                            ashTFCPwrGain[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCMaxThreshold + ih * 2), 2);
                            ashTFCPwrGainCoef[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCPwrGainCoef + ih * 2), 2);
                            ashTFCJumpThreshold[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCPwrGainMinMax + ih * 2), 2);
                            ashALSHeadBusy[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCAmplitude + ih * 2), 2);
                            ashTFCPwrGainMinMax[ih] = (Int16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetHSScanDist + ih * 2), 2);
                            auhHSCompPESembk[ih] = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetAltsenseTestMode + ih * 2), 2);
                            alCurr2QADC[ih] = (int)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetGainHS_Stat + ih * 2), 2);
                            // The two 4-byte tables step by 4 bytes per head, and both are later
                            // printed as 24-bit fixed point.
                            aulGainTFCTab[ih] = uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCTabCalRegct0 + ih * 4), 4);
                            aulTrkConfidenceTFCTab[ih] = uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCTabCalRegct20 + ih * 4), 4);

                            // These six counters are 2-byte per-head values, and they end each row
                            // in both row layouts.
                            UInt16 ulsHSMeasCnt1 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetHSMeasCnt + ih * 2), 2);
                            UInt16 ulsHSMeasCnt2 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetIDTooHighCnt + ih * 2), 2);
                            UInt16 ulsNoUseCntSum1 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetCurr2QADC + ih * 2), 2);
                            UInt16 ulsNoUseCntSum2 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetAsSeekRetryCnt + ih * 2), 2);
                            UInt16 ulAsSeekRetryCnt = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTAPScanPoll + ih * 2), 2);
                            UInt16 ulAsSeekRetryCnt1 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetNoUseHS_Cnt + ih * 2), 2);

                            // Status words, printed as four hex digits with an 'h' suffix.
                            UInt16 ulAltsenseStt = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + osetTFCTab + ih * 2), 2);
                            UInt16 ulDfhStt = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTrkTFCTab + ih * 2), 2);
                            UInt16 ulHsStt1 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCTabPhase + ih * 2), 2);
                            UInt16 ulHsStt2 = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetGainTFCTab + ih * 2), 2);
                            UInt16 ulPfhsStt = (UInt16)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTrkConfidenceTFCTab + ih * 2), 2);

                            // Time-state fields are single bytes read at a 2-byte stride per head,
                            // so only the first byte of each 2-byte slot is taken.
                            byte ucTimeSt0 = (byte)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetPwrPriorTFCTab + ih * 2), 1);
                            byte ucTimeSt1 = (byte)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetTFCWite0_5Nm + ih * 2), 1);
                            byte ucTimeSt2 = (byte)uiBufferXferData(bTFCFADump, (UInt32)(offset + OVAError + ih * 2), 1);
                            byte ucTimeSt3 = (byte)uiBufferXferData(bTFCFADump, (UInt32)(offset + offsetHSCompPESembk + ih * 2), 1);

                            // Models 46 and 47 add the auhHSCompPESembk and alCurr2QADC columns
                            // after ashALSHeadBusy and print all four time bytes. Every other
                            // model writes the shorter row with only ucTimeSt0.
                            if (m_Hddinfo.ModelType == 46 || m_Hddinfo.ModelType == 47)
                            {
                                m_strbld.Append(serial + ",");
                                m_strbld.Append(aulTFCTabPhase[ih] + ",");
                                m_strbld.Append(ih + ",");
                                m_strbld.Append(ashTFCTabCalRegct20[ih] + ",");
                                m_strbld.Append(aulTrkTFCTab[ih] + ",");
                                m_strbld.Append(auhTFCTab[ih] + ",");
                                m_strbld.Append(ashTFCPwrGainMinMax[ih] + ",");
                                m_strbld.Append(ashTFCTabCalRegct0[ih] + ",");
                                m_strbld.Append(ashTFCPwrGain[ih] + ",");
                                m_strbld.Append(ashTFCPwrGainCoef[ih] + ",");
                                m_strbld.Append(ashTFCMinThreshold[ih] + ",");
                                m_strbld.Append(ashTFCMaxThreshold[ih] + ",");
                                m_strbld.Append(ashTFCJumpThreshold[ih] + ",");
                                m_strbld.Append(ashALSHeadBusy[ih] + ",");
                                m_strbld.Append(auhHSCompPESembk[ih] + ",");
                                m_strbld.Append(alCurr2QADC[ih] + ",");
                                m_strbld.Append(ulAltsenseStt.ToString("X4") + "h,");
                                m_strbld.Append(ulDfhStt.ToString("X4") + "h,");
                                m_strbld.Append(ulHsStt1.ToString("X4") + "h,");
                                m_strbld.Append(ulHsStt2.ToString("X4") + "h,");
                                m_strbld.Append(ulPfhsStt.ToString("X4") + "h,");
                                m_strbld.Append(ucTimeSt0 + ",");
                                m_strbld.Append(ucTimeSt1 + ",");
                                m_strbld.Append(ucTimeSt2 + ",");
                                m_strbld.Append(ucTimeSt3 + ",");
                                // Divides by 2^24 and prints eight decimals, so 8388608 becomes
                                // 0.50000000.
                                m_strbld.Append((Convert.ToDouble(aulGainTFCTab[ih]) / (0x1000000)).ToString("F8") + ",");
                                m_strbld.Append((Convert.ToDouble(aulTrkConfidenceTFCTab[ih]) / (0x1000000)).ToString("F8") + ",");
                                m_strbld.Append(ulsHSMeasCnt1 + ",");
                                m_strbld.Append(ulsHSMeasCnt2 + ",");
                                m_strbld.Append(ulsNoUseCntSum1 + ",");
                                m_strbld.Append(ulsNoUseCntSum2 + ",");
                                m_strbld.Append(ulAsSeekRetryCnt + ",");
                                m_strbld.Append(ulAsSeekRetryCnt1 + ",");

                                // Each row ends with a trailing comma before the line break.
                                m_strbld.Append("\r\n");
                            }
                            else
                            {
                                m_strbld.Append(serial + ",");
                                m_strbld.Append(aulTFCTabPhase[ih] + ",");
                                m_strbld.Append(ih + ",");
                                m_strbld.Append(ashTFCTabCalRegct20[ih] + ",");
                                m_strbld.Append(aulTrkTFCTab[ih] + ",");
                                m_strbld.Append(auhTFCTab[ih] + ",");
                                m_strbld.Append(ashTFCPwrGainMinMax[ih] + ",");
                                m_strbld.Append(ashTFCTabCalRegct0[ih] + ",");
                                m_strbld.Append(ashTFCPwrGain[ih] + ",");
                                m_strbld.Append(ashTFCPwrGainCoef[ih] + ",");
                                m_strbld.Append(ashTFCMinThreshold[ih] + ",");
                                m_strbld.Append(ashTFCMaxThreshold[ih] + ",");
                                m_strbld.Append(ashTFCJumpThreshold[ih] + ",");
                                m_strbld.Append(ashALSHeadBusy[ih] + ",");
                                m_strbld.Append(ulAltsenseStt.ToString("X4") + "h,");
                                m_strbld.Append(ulDfhStt.ToString("X4") + "h,");
                                m_strbld.Append(ulHsStt1.ToString("X4") + "h,");
                                m_strbld.Append(ulHsStt2.ToString("X4") + "h,");
                                m_strbld.Append(ulPfhsStt.ToString("X4") + "h,");
                                m_strbld.Append(ucTimeSt0 + ",");
                                m_strbld.Append((Convert.ToDouble(aulGainTFCTab[ih]) / (0x1000000)).ToString("F8") + ",");
                                m_strbld.Append((Convert.ToDouble(aulTrkConfidenceTFCTab[ih]) / (0x1000000)).ToString("F8") + ",");
                                m_strbld.Append(ulsHSMeasCnt1 + ",");
                                m_strbld.Append(ulsHSMeasCnt2 + ",");
                                m_strbld.Append(ulsNoUseCntSum1 + ",");
                                m_strbld.Append(ulsNoUseCntSum2 + ",");
                                m_strbld.Append(ulAsSeekRetryCnt + ",");
                                m_strbld.Append(ulAsSeekRetryCnt1 + ",");

                                m_strbld.Append("\r\n");
                            }
                        }
                    }
                    // Written once per record, even when the record produced no rows. A fresh
                    // builder is then started so rows are not repeated in the file.
                    hSW.Write(m_strbld);
                    m_strbld = new StringBuilder();
                }
            }

            // Closing flushes the buffered text to disk; before this call the file on disk may be
            // incomplete.
            hSW.Close();
        }
	}
}
