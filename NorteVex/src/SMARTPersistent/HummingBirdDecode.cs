/*
 * Decodes the 512-byte S.M.A.R.T. persistent raw record in the HummingBird layout and turns it
 * into two text reports, a CSV row and a power-on time. SMARTReadRawDataSet must run first. It
 * unpacks 256 words into bytes, reads every field in a fixed order into a new HMCRaw record, and
 * then calls SetPowerOnHours. VendorSMARTOut and VendorSMARTStdLogOut format that record,
 * GetDecodedData hands it out, and GetCSVData copies chosen fields into numbered column slots. The
 * Counter fields set the repeat counts for both the parse loops and the report loops, so they
 * define the byte layout as well as the output.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using NorteVex.Common;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// Every output method here reads HMCRaw as the last SMARTReadRawDataSet call left it, so
    /// parsing has to come before any report, CSV or decoded-data call.
    /// </summary>
    public class HummingBirdDecode : PersistentDecode
    {
        /// <summary>
        /// Number of threshold bytes read directly after the status word. It is also passed to
        /// Reset before any field is read.
        /// </summary>
        byte CounterThreshold = 30;
        /// <summary>
        /// Length of each three-part counter: spin time, spin retry, read, seek, G-sense, load
        /// retry, load-in time, CRC and the two Gamp arrays. VendorSMARTOut indexes these arrays at
        /// 2, 1 and 0 directly instead of looping over this count.
        /// </summary>
        byte CounterDefault = 3;
        /// <summary>
        /// Number of seek-error log entries, each read as lba, retry, sec and hour. The report
        /// loops over the same count.
        /// </summary>
        byte CounterSeekErrLog = 5;
        /// <summary>
        /// Number of head flip counters read in sequence. The report prints indices 0 to 3 by fixed
        /// index.
        /// </summary>
        byte CounterHeadFlip = 4;
        /// <summary>
        /// Number of temperature distribution buckets. It matches the ten column headings and the
        /// indices 0 to 9 used in VendorSMARTOut.
        /// </summary>
        byte CounterTempDis = 10;
        /// <summary>
        /// Number of small unlock counters. The report prints indices 0 to 3 by fixed index.
        /// </summary>
        byte CounterSmallunlock = 4;

        /// <summary>
        /// These part-size strings are only text labels printed in parentheses after parts 1 and 0
        /// of a three-part counter. They are never parsed or used in arithmetic.
        /// </summary>
        string SpinPartSize = "5"; // Total spinup time;
        /// <summary>
        /// Shared by the read error line and the G-sense error line of the report.
        /// </summary>
        string ErrPartSize = "2540BEh"; // Read error count ;G-sense error count
        string SeekPartSize = "500000"; // Seek error count
        string LoadPartSize = "50"; // Total load retry count
        /// <summary>
        /// Printed beside CRCErrors[1] and CRCErrors[0].
        /// </summary>
        string CRCErrPartSize = "0FA0h"; // CRC error count

        /// <summary>
        /// Only stores the drive info in the base field. Nothing is parsed until
        /// SMARTReadRawDataSet runs.
        /// </summary>
        public HummingBirdDecode(HDDInfoStruct Hddinfo)
        {
            m_Hddinfo = Hddinfo;
        }

        /// <summary>
        /// Expects at least 256 words in uiDat. Any extra entries are ignored, and fewer than 256
        /// throw IndexOutOfRangeException in the unpack loop. A new HMCRaw is created on every
        /// call, so nothing from an earlier parse is reused.
        /// </summary>
        public override void SMARTReadRawDataSet(uint[] uiDat)
        {
            HMCRaw = new HummingBird_t();
            // Reset receives the repeat counts before any read. The loops below use the same
            // fields as their bounds, so both must stay in step.
            HMCRaw.Reset(CounterThreshold, CounterDefault, CounterSeekErrLog, CounterHeadFlip, CounterTempDis, CounterSmallunlock);

            byte[] Raw_dat = new byte[512];

            // Each word is split high byte first. For example, 0x1234 at index 0 becomes
            // Raw_dat[0] = 0x12 and Raw_dat[1] = 0x34.
            for (int i = 0; i < 256; i++)
            {
                Raw_dat[i * 2] = (byte)(uiDat[i] >> 8);
                Raw_dat[i * 2 + 1] = (byte)(uiDat[i] & 0xFF);
            }

            // strip is the one cursor shared by every reader call below, passed by reference. The
            // order of these statements is therefore the record layout: inserting, removing or
            // reordering a read shifts every field after it.
            int strip = 0;
            // An 8-byte signature string, then the 16-bit status whose bit 0x0002 is tested in
            // VendorSMARTOut as the autosave flag.
            HMCRaw.signature = strRawDataSet(ref strip, Raw_dat, 8);
            HMCRaw.status = usRawDataSet(ref strip, Raw_dat);
            // Threshold bytes are kept only in HMCRaw.ThresholdVal. None of the reports shown here
            // print them.
            for (int i = 0; i < CounterThreshold; i++)
            {
                HMCRaw.ThresholdVal[i] = bRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.PowerCycle = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.CSS = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstReassign = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstThroughput = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstSeekTime = bRawDataSet(ref strip, Raw_dat);
            // bring third spin
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.RawSpinTotalTime[i] = usRawDataSet(ref strip, Raw_dat);
            }
            // SpinTimeCnt is the count printed in parentheses beside RawSpinTotalTime[2] in the
            // report.
            HMCRaw.SpinTimeCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.LastRawSpinTime = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstSpinTime = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.SpinTimeRef = usRawDataSet(ref strip, Raw_dat); // SpinTimeRef

            // bring third spinretry
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.RawSpintTotalRetry[i] = usRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.SpinRetryCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.LastRawSpinRetry = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstSpinRetry = bRawDataSet(ref strip, Raw_dat);
            // bring third read error
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.ReadErrors[i] = usRawDataSet(ref strip, Raw_dat);
            }
            // ReadBlocks is read as 32 bits. It is shown in parentheses beside ReadErrors[2].
            HMCRaw.ReadBlocks = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstRdErr = bRawDataSet(ref strip, Raw_dat);
            // bring third seek error
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.SeekErrors[i] = usRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.SeekCnt = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstSeekError = bRawDataSet(ref strip, Raw_dat);
            // PowerOnHour and RemainSec together form the power-on time. The report divides
            // RemainSec by 10 and splits it by 600, and SetPowerOnHours copies both values.
            HMCRaw.PowerOnHour = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.RemainSec = usRawDataSet(ref strip, Raw_dat);
            // bring third gsense
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.GsenseErrors[i] = usRawDataSet(ref strip, Raw_dat);
            }
            // WriteBlocks is the count shown beside GsenseErrors[2] on the G-sense line.
            HMCRaw.WriteBlocks = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstGsErr = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstDiskShift = bRawDataSet(ref strip, Raw_dat);
            //Load time
            HMCRaw.LoadedHour = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.RemainldSec = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.LoadCnt = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.PowerOffRetracts = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.TorqAmpCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.EmunLoadCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.PushOuterCnt = usRawDataSet(ref strip, Raw_dat);

            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.TotalLoadRetry[i] = usRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.LoadRetryCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.LastLoadRetry = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstLoadRetry = bRawDataSet(ref strip, Raw_dat);
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.TotalLoadInTime[i] = usRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.LastLoadInTime = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstLoadInTime = bRawDataSet(ref strip, Raw_dat);
            // SpinRetryCTall is stored here, after the load-in fields, although the report prints
            // it on the spin retry line as Life[...].
            HMCRaw.SpinRetryCTall = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.TotalCRCErrors = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstCRCErrors = bRawDataSet(ref strip, Raw_dat);
            // bring third crc error
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.CRCErrors[i] = usRawDataSet(ref strip, Raw_dat);
            }
            // UdmaBlocks is read as 16 bits, unlike the 32-bit block counts above. It is shown
            // beside CRCErrors[2].
            HMCRaw.UdmaBlocks = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstPendSct = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.ScanUncCnt = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstScanUnc = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstReaEvt = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstHeadAmp = bRawDataSet(ref strip, Raw_dat);
            //Temperature of HDA
            HMCRaw.WorsTemp = bRawDataSet(ref strip, Raw_dat);
            // Highest and lowest temperatures are read as unsigned 16-bit values and reinterpreted
            // as short when printed.
            HMCRaw.HighestTemp = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.LowestTemp = usRawDataSet(ref strip, Raw_dat);
            //SpinningHours
            HMCRaw.SpnHour = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.RemainSpSec = usRawDataSet(ref strip, Raw_dat);
            for (int i = 0; i < CounterSmallunlock; i++)
            {
                HMCRaw.SmallUnlockCnt[i] = usRawDataSet(ref strip, Raw_dat);
            }
            // The log pointer comes before the entries and is printed separately, after the log
            // table.
            HMCRaw.SeekErrLogPtr = usRawDataSet(ref strip, Raw_dat);
            // Each log entry is four consecutive reads in the order lba, retry, sec, hour.
            for (int i = 0; i < CounterSeekErrLog; i++)
            {
                HMCRaw.stSeekErrLog[i].lba = uiRawDataSet(ref strip, Raw_dat);
                HMCRaw.stSeekErrLog[i].retry = usRawDataSet(ref strip, Raw_dat);
                HMCRaw.stSeekErrLog[i].sec = usRawDataSet(ref strip, Raw_dat);
                HMCRaw.stSeekErrLog[i].hour = uiRawDataSet(ref strip, Raw_dat);
            }

            HMCRaw.AutoSaveInterval = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.ReCalibrateInterval = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcMainTimer = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.ScanTimer = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcStatus = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcRunTime = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcShortSeek = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcMediumSeek = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcFullSeek = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcTimeForScan = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.stTimeForShort = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.stTimeForExt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.SmartRevNum = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.HeadAmpMesureTimes = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.EccCorrectedErrCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.LastUnLoadTime = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.STRDMScan = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.STVttScan = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.STVSTScan = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.STCurPushCnt = uiRawDataSet(ref strip, Raw_dat);
            // Four lifetime counters are read with the six-byte reader.
            HMCRaw.ReadSectCnt = sixbyteRawDataSet(ref strip, Raw_dat);
            HMCRaw.WriteSectCnt = sixbyteRawDataSet(ref strip, Raw_dat);
            HMCRaw.ReadCmdCnt = sixbyteRawDataSet(ref strip, Raw_dat);
            HMCRaw.WriteCmdCnt = sixbyteRawDataSet(ref strip, Raw_dat);
            HMCRaw.OdcCapability = bRawDataSet(ref strip, Raw_dat);
            // rsvd1 is still read so the cursor stays aligned for the temperature and later fields
            // that follow it.
            HMCRaw.rsvd1 = bRawDataSet(ref strip, Raw_dat);
            HMCRaw.TempLastTimePOH = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.TempLastTimePOS = usRawDataSet(ref strip, Raw_dat);
            //Temp distribution
            for (int i = 0; i < CounterTempDis; i++)
            {
                HMCRaw.TempDisTribution[i] = usRawDataSet(ref strip, Raw_dat);
            }
            //head flip counter
            for (int i = 0; i < CounterHeadFlip; i++)
            {
                HMCRaw.HeadFlipCnt[i] = usRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.GampAvgRecInterval = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.GampNumberOfUnit = usRawDataSet(ref strip, Raw_dat);
            for (int i = 0; i < CounterDefault; i++)
            {
                HMCRaw.TotalGampOfTime[i] = usRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.CounterOfRecGamp = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.MaxRecGampInLife = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.GampCriteriaExcCnt = usRawDataSet(ref strip, Raw_dat);
            for (int i = 0; i < CounterDefault; i++)
            {
                // These Gamp exceed counters are single bytes, unlike the 16-bit parts of the
                // other three-part counters.
                HMCRaw.GampCreteriaExcCntDuring[i] = bRawDataSet(ref strip, Raw_dat);
            }
            HMCRaw.HardErrCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.SoftErrCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.CurrExcCnt = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.MainTimer = uiRawDataSet(ref strip, Raw_dat);
            HMCRaw.WorstRunCur = usRawDataSet(ref strip, Raw_dat);
            HMCRaw.RROcancelERP = usRawDataSet(ref strip, Raw_dat);
            // Runs last, so PowerOnHours always reflects the record just parsed.
            SetPowerOnHours();
        }

        /// <summary>
        /// Builds the full report as CRLF-terminated lines from HMCRaw and the part-size labels.
        /// days, hours, sec, rsec and hsec are scratch values reused for every time value below.
        /// </summary>
        public override string VendorSMARTOut()
        {
            string strTemp = "";
            uint days, hours, sec, rsec, hsec;

            strTemp += "  +------------------------------------------------------------------------------+\r\n";
            strTemp += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            strTemp += "  +------------------------------------------------------------------------------+\r\n";

            // Status bit 0x0002 clear means autosave disabled, set means enabled.
            if ((HMCRaw.status & 0x0002) == 0)
            {
                strTemp += "      Attribute Autosave            : disabled\r\n";
            }
            else
            {
                strTemp += "      Attribute Autosave            : enabled\r\n";
            }

            strTemp += "      Power cycle count             : " + HMCRaw.PowerCycle.ToString("") + "\r\n";
            strTemp += "      Start/stop count              : " + HMCRaw.CSS.ToString("") + "\r\n";
            // Parts print from index 2 down to 0: index 2 with its live count in parentheses, then
            // 1 and 0 with the fixed SpinPartSize label. For example, RawSpinTotalTime {7,8,9}
            // with SpinTimeCnt 2 gives "9(2) 8(5) 7(5)".
            strTemp += "      Total spinup time             : "
                + HMCRaw.RawSpinTotalTime[2].ToString("") + "(" + HMCRaw.SpinTimeCnt.ToString("") + ") "
                + HMCRaw.RawSpinTotalTime[1].ToString("") + "(" + SpinPartSize + ") "
                + HMCRaw.RawSpinTotalTime[0].ToString("") + "(" + SpinPartSize + ") \r\n";
            // Concatenated with no format string, followed by a literal ms unit.
            strTemp += "      Last spinup time              : " + HMCRaw.LastRawSpinTime + " ms\r\n";
            strTemp += "      Spin refernce                 : " + HMCRaw.SpinTimeRef.ToString("") + "\r\n";
            // Same three-part layout as the spin time line, with the lifetime total SpinRetryCTall
            // appended as Life[...].
            strTemp += "      Total spin retries            : "
                + HMCRaw.RawSpintTotalRetry[2].ToString("") + "(" + HMCRaw.SpinRetryCnt.ToString("") + ") "
                + HMCRaw.RawSpintTotalRetry[1].ToString("") + "(" + SpinPartSize + ") "
                + HMCRaw.RawSpintTotalRetry[0].ToString("") + "(" + SpinPartSize + ")" + "    Life[" + HMCRaw.SpinRetryCTall.ToString("") + "]\r\n";
            strTemp += "      Last spin retry count         : " + HMCRaw.LastRawSpinRetry.ToString("") + "\r\n";
            // Index 2 is paired with ReadBlocks. Parts 1 and 0 carry the ErrPartSize label.
            strTemp += "      Read error count              : "
                + HMCRaw.ReadErrors[2].ToString("") + "(" + HMCRaw.ReadBlocks.ToString("") + ") "
                + HMCRaw.ReadErrors[1].ToString("") + "(" + ErrPartSize + ") "
                + HMCRaw.ReadErrors[0].ToString("") + "(" + ErrPartSize + ") \r\n";
            // The G-sense parts reuse ErrPartSize. WriteBlocks is the count beside index 2.
            strTemp += "      G-sense error count           : "
                + HMCRaw.GsenseErrors[2].ToString("") + "(" + HMCRaw.WriteBlocks.ToString("") + ") "
                + HMCRaw.GsenseErrors[1].ToString("") + "(" + ErrPartSize + ") "
                + HMCRaw.GsenseErrors[0].ToString("") + "(" + ErrPartSize + ") \r\n";
            strTemp += "      Seek error count              : "
                + HMCRaw.SeekErrors[2].ToString("") + "(" + HMCRaw.SeekCnt.ToString("") + ") "
                + HMCRaw.SeekErrors[1].ToString("") + "(" + SeekPartSize + ") "
                + HMCRaw.SeekErrors[0].ToString("") + "(" + SeekPartSize + ") \r\n";
            // Example: PowerOnHour 50 and RemainSec 1234 give days 2, hours 2, sec 1234/600 = 2
            // and rsec 34/10 = 3. The line reads "50 hours / 123 sec (2 day(s),2:2.3)".
            days = (uint)(HMCRaw.PowerOnHour / 24);
            hours = (uint)(HMCRaw.PowerOnHour % 24);
            sec = (uint)HMCRaw.RemainSec / 600;
            rsec = ((uint)HMCRaw.RemainSec % 600) / 10;
            hsec = ((uint)HMCRaw.RemainSec % 600) % 10;
            strTemp += "      Power on hours                : " + HMCRaw.PowerOnHour.ToString("") + " hours / " + (HMCRaw.RemainSec/10) + " sec ("
                + days + " day(s)," + hours
                + ":" + sec.ToString() + "." + rsec + ")\r\n";
            // Same breakdown as power-on time, using LoadedHour and RemainldSec.
            days = (uint)(HMCRaw.LoadedHour / 24);
            hours = (uint)(HMCRaw.LoadedHour % 24);
            sec = (uint)HMCRaw.RemainldSec / 600;
            rsec = ((uint)HMCRaw.RemainldSec % 600) / 10;
            hsec = ((uint)HMCRaw.RemainldSec % 600) % 10;
            strTemp += "      Loaded hours                  : " + HMCRaw.LoadedHour.ToString("") + " hours / " + (HMCRaw.RemainldSec/10) + " sec ("
                + days + " day(s)," + hours
                + ":" + sec.ToString() + "." + rsec + ")\r\n";
            strTemp += "      Load/unload count             : " + HMCRaw.LoadCnt.ToString("") + "\r\n";
            // Load retry parts use LoadRetryCnt for index 2 and the LoadPartSize label for parts 1
            // and 0.
            strTemp += "      Total load retry count        : "
                + HMCRaw.TotalLoadRetry[2].ToString("") + "(" + HMCRaw.LoadRetryCnt.ToString("") + ") "
                + HMCRaw.TotalLoadRetry[1].ToString("") + "(" + LoadPartSize + ") "
                + HMCRaw.TotalLoadRetry[0].ToString("") + "(" + LoadPartSize + ") \r\n";
            strTemp += "      Last load retry count         : " + HMCRaw.LastLoadRetry.ToString("") + "\r\n";
            strTemp += "      Last load-in time             : " + HMCRaw.LastLoadInTime + " ms\r\n";
            strTemp += "      Power-off retract count       : " + HMCRaw.PowerOffRetracts.ToString("") + "\r\n";
            strTemp += "      Torq-amp count                : " + HMCRaw.TorqAmpCnt.ToString("") + "\r\n";
            strTemp += "      Emergency unload count        : " + HMCRaw.EmunLoadCnt.ToString("") + "\r\n";
            strTemp += "      Push outer count              : " + HMCRaw.PushOuterCnt.ToString("") + "\r\n";
            // The lifetime CRC total is printed on its own line, separate from the three parts on
            // the next line.
            strTemp += "      Total CRC error count         : " + HMCRaw.TotalCRCErrors.ToString("") + "\r\n";
            // Index 2 is paired with the 16-bit UdmaBlocks. Parts 1 and 0 carry CRCErrPartSize.
            strTemp += "      CRC error count               : "
                + HMCRaw.CRCErrors[2].ToString("") + "(" + HMCRaw.UdmaBlocks.ToString("") + ") "
                + HMCRaw.CRCErrors[1].ToString("") + "(" + CRCErrPartSize + ") "
                + HMCRaw.CRCErrors[0].ToString("") + "(" + CRCErrPartSize + ") \r\n";
            strTemp += "      Read Scan Uncore. Error       : " + HMCRaw.ScanUncCnt.ToString("") + "\r\n";
            // Each counter is right-aligned in 4 columns. The final 0 in the format makes a zero
            // print as "0" instead of blank.
            strTemp += "      Small Unlock count            : "
                + string.Format("{0,4:###0}", (HMCRaw.SmallUnlockCnt[0])) + " "
                + string.Format("{0,4:###0}", (HMCRaw.SmallUnlockCnt[1])) + " "
                + string.Format("{0,4:###0}", (HMCRaw.SmallUnlockCnt[2])) + " "
                + string.Format("{0,4:###0}", (HMCRaw.SmallUnlockCnt[3])) + "\r\n";
            // Same breakdown as power-on time, using SpnHour and RemainSpSec.
            days = (uint)(HMCRaw.SpnHour / 24);
            hours = (uint)(HMCRaw.SpnHour % 24);
            sec = (uint)HMCRaw.RemainSpSec / 600;
            rsec = ((uint)HMCRaw.RemainSpSec % 600) / 10;
            hsec = ((uint)HMCRaw.RemainSpSec % 600) % 10;
            strTemp += "      Spinning hours                : " + HMCRaw.SpnHour.ToString("") + " hours / " + (HMCRaw.RemainSpSec/10) + " sec ("
                + days + " day(s)," + hours
                + ":" + sec.ToString() + "." + rsec + ")\r\n";
            strTemp += "      \r\n";
            strTemp += "         --- Worst Attribute Values ---\r\n";
            strTemp += "      Read Error                    : " + HMCRaw.WorstRdErr.ToString("") + "\r\n";
            strTemp += "      Throughput                    : " + HMCRaw.WorstThroughput.ToString("") + "\r\n";
            strTemp += "      Spin Time                     : " + HMCRaw.WorstSpinTime.ToString("") + "\r\n";
            strTemp += "      Realloc Sector                : " + HMCRaw.WorstReaEvt.ToString("") + "\r\n";
            strTemp += "      Seek Error                    : " + HMCRaw.WorstSeekError.ToString("") + "\r\n";
            strTemp += "      Seek Time                     : " + HMCRaw.WorstSeekTime.ToString("") + "\r\n";
            strTemp += "      Spin Retry                    : " + HMCRaw.WorstSpinRetry.ToString("") + "\r\n";
            // The byte is reinterpreted as signed, so 0xFB prints as -5 instead of 251.
            strTemp += "      Temperature                   : " + ((sbyte)HMCRaw.WorsTemp).ToString("") + "\r\n";
            // The 16-bit values are reinterpreted as short, so 0xFFFB prints as -5.
            strTemp += "      Highest Temperature           : " + ((short)HMCRaw.HighestTemp).ToString("") + "\r\n";
            strTemp += "      Lowest Temperature            : " + ((short)HMCRaw.LowestTemp).ToString("") + "\r\n";
            strTemp += "      Reassign                      : " + HMCRaw.WorstReassign.ToString("") + "\r\n";
            strTemp += "      Pending Sector                : " + HMCRaw.WorstPendSct.ToString("") + "\r\n";
            strTemp += "      Scan Uncorrect.               : " + HMCRaw.WorstScanUnc.ToString("") + "\r\n";
            strTemp += "      CRC Error                     : " + HMCRaw.WorstCRCErrors.ToString("") + "\r\n";
            strTemp += "      Disk Shift                    : " + HMCRaw.WorstDiskShift.ToString("") + "\r\n";
            strTemp += "      G-Sensor                      : " + HMCRaw.WorstGsErr.ToString("") + "\r\n";
            strTemp += "      Load Retry                    : " + HMCRaw.WorstLoadRetry.ToString("") + "\r\n";
            strTemp += "      Load In Time                  : " + HMCRaw.WorstLoadInTime.ToString("") + "\r\n";
            strTemp += "      Head Amplitude                : " + HMCRaw.WorstHeadAmp.ToString("") + "\r\n";
            strTemp += "      \r\n";
            strTemp += "      Seek Error Log             Error LBA  Rty Time stamp\r\n";
            strTemp += "                                 ---------  --- ----------------\r\n";
            // Walks at most CounterSeekErrLog entries in index order.
            for (int i = 0; i < CounterSeekErrLog; i++)
            {
                // An entry whose low 32 bits of lba are all ones ends the table. A single "--" row
                // is printed, and that entry and all later ones are skipped.
                if ((HMCRaw.stSeekErrLog[i].lba & 0x00000000FFFFFFFF) == 0x00000000FFFFFFFF)
                {
                    strTemp += "                                   --\r\n";
                    break;
                }
                // Example: hour 49 and sec 1234 give days 2, hours 01, sec 02, rsec 03 and hsec 4.
                // The time stamp reads "    2 01:02 03.4".
                days = HMCRaw.stSeekErrLog[i].hour / 24;
                hours = HMCRaw.stSeekErrLog[i].hour % 24;
                sec = (uint)HMCRaw.stSeekErrLog[i].sec / 600;
                rsec = ((uint)HMCRaw.stSeekErrLog[i].sec % 600) / 10;
                hsec = ((uint)HMCRaw.stSeekErrLog[i].sec % 600) % 10;
                // LBA is printed as 8 uppercase hex digits with an h suffix, and retry is
                // right-aligned in 3 columns.
                strTemp += "                                 "
                    + HMCRaw.stSeekErrLog[i].lba.ToString("X8") + "h  "
                    + string.Format("{0,3:##0}", (HMCRaw.stSeekErrLog[i].retry)) + " "
                    + string.Format("{0,5:####0}", (days)) + " " + hours.ToString("D2") + ":" + sec.ToString("D2") + " " + rsec.ToString("D2") + "." + hsec + "\r\n";
            }
            strTemp += "      \r\n";
            strTemp += "      Seek Error Log Pointer        : " + HMCRaw.SeekErrLogPtr.ToString("") + "\r\n";
            strTemp += "      \r\n";
            strTemp += "      S.M.A.R.T. Revision Number    : " + HMCRaw.SmartRevNum.ToString("") + "\r\n";
            strTemp += "      Head Amp Measurement Times    : " + HMCRaw.HeadAmpMesureTimes.ToString("") + "\r\n";
            strTemp += "      ECC Corrected Error Count     : " + HMCRaw.EccCorrectedErrCnt.ToString("") + "\r\n";
            strTemp += "      Last unloading time           : " + HMCRaw.LastUnLoadTime.ToString("") + "\r\n";
            // Four head flip counters, each right-aligned in 5 columns.
            strTemp += "      Head flip count               : "
                + string.Format("{0,5:0}", (HMCRaw.HeadFlipCnt[0])) + " "
                + string.Format("{0,5:0}", (HMCRaw.HeadFlipCnt[1])) + " "
                + string.Format("{0,5:0}", (HMCRaw.HeadFlipCnt[2])) + " "
                + string.Format("{0,5:0}", (HMCRaw.HeadFlipCnt[3])) + "\r\n";
            strTemp += "      Read  Sectors Count in Life   : " + HMCRaw.ReadSectCnt.ToString("") + "\r\n";
            strTemp += "      Write Sectors Count in Life   : " + HMCRaw.WriteSectCnt.ToString("") + "\r\n";
            strTemp += "      Read  Command Count in Life   : " + HMCRaw.ReadCmdCnt.ToString("") + "\r\n";
            strTemp += "      Write Command Count in Life   : " + HMCRaw.WriteCmdCnt.ToString("") + "\r\n";
            strTemp += "      \r\n";
            strTemp += "       --- Temperature Distribution ---\r\n";
            // Same hour and remainder breakdown as power-on time, applied to the two temperature
            // time-stamp fields.
            days = (uint)(HMCRaw.TempLastTimePOH / 24);
            hours = (uint)(HMCRaw.TempLastTimePOH % 24);
            sec = (uint)(HMCRaw.TempLastTimePOS / 600);
            rsec = (uint)(HMCRaw.TempLastTimePOS % 600) / 10;
            hsec = (uint)(HMCRaw.TempLastTimePOS % 600) % 10;
            strTemp += "      Last Time Recorded            : " + HMCRaw.TempLastTimePOH.ToString("") + " hours / " + (HMCRaw.TempLastTimePOS/10) + " sec ("
                + days + " day(s)," + hours
                + ":" + sec.ToString() + "." + rsec + ")\r\n";
            // Ten bucket headings. The value row below is padded to 5 columns for the first three
            // buckets and 6 for the rest, so the numbers sit under these headings.
            strTemp += "      <-5-C -4..4 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C\r\n";
            // The counts are turned into strings before formatting, so the -###0 pattern has no
            // effect; only the field width pads them.
            strTemp += "      "
                + string.Format("{0,5:-###0}", (HMCRaw.TempDisTribution[0].ToString(""))) + " "
                + string.Format("{0,5:-###0}", (HMCRaw.TempDisTribution[1].ToString(""))) + " "
                + string.Format("{0,5:-###0}", (HMCRaw.TempDisTribution[2].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[3].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[4].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[5].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[6].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[7].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[8].ToString(""))) + " "
                + string.Format("{0,6:-###0}", (HMCRaw.TempDisTribution[9].ToString(""))) + " \r\n";
            strTemp += "      \r\n";
            // The stored interval is multiplied by 100 to get milliseconds. For example, 5 prints
            // as 500 ms.
            strTemp += "      Gamp average recording interv.: " + (HMCRaw.GampAvgRecInterval * 100) + " ms\r\n";
            // All three parts carry the same GampNumberOfUnit in parentheses, not a fixed
            // part-size label.
            strTemp += "      Total Gamp of Times           : " + HMCRaw.TotalGampOfTime[2].ToString("") + "(" + HMCRaw.GampNumberOfUnit.ToString("") + ") "
                + HMCRaw.TotalGampOfTime[1].ToString("") + "(" + HMCRaw.GampNumberOfUnit.ToString("") + ") "
                + HMCRaw.TotalGampOfTime[0].ToString("") + "(" + HMCRaw.GampNumberOfUnit.ToString("") + ") \r\n";
            // All three byte parts share GampCriteriaExcCnt in their parentheses.
            strTemp += "      Gamp threshold exceeded       : " + HMCRaw.GampCreteriaExcCntDuring[2].ToString("") + "(" + HMCRaw.GampCriteriaExcCnt.ToString("") + ") "
                + HMCRaw.GampCreteriaExcCntDuring[1].ToString("") + "(" + HMCRaw.GampCriteriaExcCnt.ToString("") + ") "
                + HMCRaw.GampCreteriaExcCntDuring[0].ToString("") + "(" + HMCRaw.GampCriteriaExcCnt.ToString("") + ") \r\n";
            strTemp += "      Maximum Gamp value in life    : " + HMCRaw.MaxRecGampInLife.ToString("") + "\r\n";
            strTemp += "      Hard Error Cnt                : " + HMCRaw.HardErrCnt.ToString("") + "\r\n";
            strTemp += "      Soft Error Cnt                : " + HMCRaw.SoftErrCnt.ToString("") + "\r\n";
            strTemp += "      Current Exceed                : " + HMCRaw.CurrExcCnt.ToString("") + "\r\n";

            return strTemp;
        }

        /// <summary>
        /// Short summary built from the same parsed record. It has fixed-label lines with no time
        /// breakdown, and prints power-on hours without RemainSec.
        /// </summary>
        public override string VendorSMARTStdLogOut()
        {
            string strTemp = "";

            strTemp += "      Power on hours                : " + HMCRaw.PowerOnHour.ToString("") + "\r\n";
            strTemp += "      Power cycle count             : " + HMCRaw.PowerCycle.ToString("") + "\r\n";
            strTemp += "      Start/stop count              : " + HMCRaw.CSS.ToString("") + "\r\n";
            strTemp += "      Load count                    : " + HMCRaw.LoadCnt.ToString("") + "\r\n";
            strTemp += "      CRC error count               : " + HMCRaw.TotalCRCErrors.ToString("") + "\r\n";
            strTemp += "      Highest Temperature (deg)     : " + ((short)HMCRaw.HighestTemp).ToString("") + "\r\n";
            strTemp += "      Lowest Temperature (deg)      : " + ((short)HMCRaw.LowestTemp).ToString("") + "\r\n";
            // Only part 1 of the G-sense counter is printed here. GetCSVData instead adds parts 0
            // and 1.
            strTemp += "      G-sense error count           : " + HMCRaw.GsenseErrors[1].ToString("") + "\r\n";

            return (strTemp);
        }

        /// <summary>
        /// Publishes the current HMCRaw through the base DecodedData field and returns it as an
        /// object, so the caller must cast it to use its fields.
        /// </summary>
        public override object GetDecodedData()
        {
            DecodedData = HMCRaw;
            return DecodedData;
        }

        /// <summary>
        /// CSVData must already hold at least 16 elements, because assigning an ArrayList index at
        /// or beyond Count throws ArgumentOutOfRangeException. Slots 0 to 15 are always written.
        /// </summary>
        public override void GetCSVData(ref ArrayList CSVData)
        {
            CSVData[0] = HMCRaw.PowerOnHour;
            CSVData[1] = HMCRaw.LoadedHour;
            CSVData[2] = HMCRaw.SpnHour;

            CSVData[3] = HMCRaw.PowerCycle;
            CSVData[4] = HMCRaw.CSS;
            CSVData[5] = HMCRaw.LoadCnt;
            // Each part is widened to ulong before adding. For example, 65535 + 1 gives 65536 in
            // this slot.
            CSVData[6] = (ulong)HMCRaw.TotalLoadRetry[0] + (ulong)HMCRaw.TotalLoadRetry[1];
            CSVData[7] = HMCRaw.PowerOffRetracts;
            CSVData[8] = HMCRaw.EmunLoadCnt;
            CSVData[9] = HMCRaw.TorqAmpCnt;
            CSVData[10] = HMCRaw.PushOuterCnt;
            CSVData[11] = HMCRaw.TotalCRCErrors;
            // The two parts are added first and the sum is cast afterwards. The stored value is a
            // ulong either way.
            CSVData[12] = (ulong)(HMCRaw.GsenseErrors[0] + HMCRaw.GsenseErrors[1]);
            CSVData[13] = HMCRaw.HighestTemp;
            CSVData[14] = HMCRaw.LowestTemp;

            // Slot 15 is always written as zero for this layout.
            CSVData[15] = 0ul;

            // The extended columns 16 to 20 are filled only when the list has at least 21 slots.
            // Otherwise they are left as they were.
            if (CSVData.Count > 20)
            {
                CSVData[16] = HMCRaw.ReadSectCnt;
                CSVData[17] = HMCRaw.WriteSectCnt;
                CSVData[18] = HMCRaw.ReadCmdCnt;
                CSVData[19] = HMCRaw.WriteCmdCnt;
                // This slot holds the whole temperature distribution array rather than a single
                // number.
                CSVData[20] = HMCRaw.TempDisTribution;
            }
        }

        /// <summary>
        /// Copies the parsed hours into PowerOnHours[0] and the RemainSec value into
        /// PowerOnHours[1]. The report shows RemainSec divided by 10. SMARTReadRawDataSet calls
        /// this at its end, so a fresh parse keeps these slots current.
        /// </summary>
        public override void SetPowerOnHours()
        {
            PowerOnHours[0] = HMCRaw.PowerOnHour;
            PowerOnHours[1] = HMCRaw.RemainSec;
        }
    }
}
