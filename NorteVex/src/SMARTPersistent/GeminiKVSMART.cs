/*
 * Turns a block of persistent SMART data into a GeminiKSMARTRawData record held in GMKRaw, then
 * presents that record as a text report, a short summary, an object or a set of CSV values.
 * SMARTReadRawDataSet must run first. It splits 256 16-bit words into 512 bytes, high byte first,
 * and walks them with one shared cursor through the usRawDataSet, bRawDataSet and uiRawDataSet
 * readers. It finishes by copying the power-on time into PowerOnHours. VendorSMARTOut,
 * VendorSMARTStdLogOut, GetDecodedData and GetCSVData only read GMKRaw, which this class assigns
 * nowhere else, so calling them before a parse shows whatever GMKRaw held before.
 */
using System;
using NorteVex.Common;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// PERSISTENT SMART DATA FOR GEMINI-KV
    /// </summary>
    public class GeminiKVSMART : PersistentDecode
    {

        /// <summary>
        /// Keeps the drive description in m_Hddinfo and does nothing else; GMKRaw is not filled
        /// here, so a parse through SMARTReadRawDataSet must follow before any output method is
        /// used.
        /// </summary>
        public GeminiKVSMART(Common.HDDInfoStruct hddinfo)
        {
            m_Hddinfo = hddinfo;

        }

        /// <summary>
        /// Rebuilds GMKRaw from scratch on every call, so fields from an earlier parse never leak
        /// into a new one. uiDat must hold at least 256 entries or the unpacking loop throws
        /// IndexOutOfRangeException; entries past 256 are ignored. The field order below is the
        /// byte layout of the block. Each reader call uses the current index and moves it past what
        /// it read. Adding, removing or reordering a call, or switching a call to a different
        /// reader, shifts every later field.
        /// </summary>
        public override void SMARTReadRawDataSet(uint[] uiDat)
        {
            // A fresh record followed by Reset gives a known starting state for every field,
            // including the arrays that the loops below fill by index.
            GMKRaw = new GeminiKSMARTRawData();
            GMKRaw.Reset();

            // Each input word gives two bytes, so 256 words fill exactly 512 bytes.
            byte[] btData = new byte[512];
            for (int i = 0; i < (256); ++i)
            {
                // Bits 8 to 15 of a word go to the even byte and bits 0 to 7 to the odd byte. For
                // example, 0x1234 becomes 0x12 then 0x34. Any bits above 16 are dropped by the
                // byte casts.
                btData[i * 2] = (byte)(uiDat[i] >> 8);
                btData[i * 2 + 1] = (byte)(uiDat[i] & 0xFF);
            }

            // Parsing starts at byte 8, so the first four input words are skipped and never
            // stored.
            int index = 8;
            // VendorSMARTOut later tests bit 1 (mask 0x0002) of this value to print the autosave
            // state.
            GMKRaw.SmartStatus = usRawDataSet(ref index, btData);       // SMART Status (Attribute autosave)
            GMKRaw.SMARTRevs = usRawDataSet(ref index, btData);         // SMART Revision Number

            // Threshold value for each attribute
            GMKRaw.Thresholds.RdErrRate = bRawDataSet(ref index, btData);               // 01h: Raw read error rate
            // From here on, thresholds are read one per attribute in the order given by the
            // trailing comments. That order is not sorted by attribute number, for example C7h
            // comes after CBh. The read order alone decides which attribute each value is stored
            // under.
            GMKRaw.Thresholds.ThroughputDurODC = bRawDataSet(ref index, btData);        // 02h: Througput performance
            GMKRaw.Thresholds.SpinUpTime = bRawDataSet(ref index, btData);              // 03h: Spin up Time
            GMKRaw.Thresholds.STStopCnt = bRawDataSet(ref index, btData);               // 04h: Start/stop count
            GMKRaw.Thresholds.ReasSecCnt = bRawDataSet(ref index, btData);              // 05h: Reassigned sector count
            
            GMKRaw.Thresholds.SeekErrRate = bRawDataSet(ref index, btData);             // 07h: Seek Error Rate
            GMKRaw.Thresholds.SeektimeDurODC = bRawDataSet(ref index, btData);          // 08h: Seek Time Performance
            GMKRaw.Thresholds.PORHr = bRawDataSet(ref index, btData);                   // 09h: Power-on Hours
            GMKRaw.Thresholds.SpinRetryCnt = bRawDataSet(ref index, btData);            // 0Ah: Spin retry count
            GMKRaw.Thresholds.PwcycleCnt = bRawDataSet(ref index, btData);              // 0Ch: Power Cycle count
            GMKRaw.Thresholds.EndtoEndErrCnt = bRawDataSet(ref index, btData);          // BBh: End to End Error
            GMKRaw.Thresholds.ReportedUncorrectableErrs = bRawDataSet(ref index, btData); // BFh: Reported Uncorrective Errors
            GMKRaw.Thresholds.CommandTimeOut = bRawDataSet(ref index, btData);          // C0h: Command Timeout count
            GMKRaw.Thresholds.AirflowTemprature = bRawDataSet(ref index, btData);       // C1h: Air-flow Temperature
            GMKRaw.Thresholds.PwoffRetCnt = bRawDataSet(ref index, btData);             // C4h: Retract Count
            GMKRaw.Thresholds.LoadcycleCnt = bRawDataSet(ref index, btData);            // C5h: Load cycle count
            GMKRaw.Thresholds.Temp = bRawDataSet(ref index, btData);                    // C8h: HDD temperature
            GMKRaw.Thresholds.RealEvtCnt = bRawDataSet(ref index, btData);              // C9h: Reallocation Event
            GMKRaw.Thresholds.PendSecCnt = bRawDataSet(ref index, btData);              // CAh: Pending Sector count
            GMKRaw.Thresholds.UnSecCntDurRDScan = bRawDataSet(ref index, btData);       // CBh: Uncorrectable sector count during read scan
            GMKRaw.Thresholds.UltraDMACRCErrCnt = bRawDataSet(ref index, btData);       // C7h: UltraDMA CRC Error
            GMKRaw.Thresholds.SpindleRunCurrent = bRawDataSet(ref index, btData);       // DAh:

            GMKRaw.Thresholds.GrossSeekErrCnt = bRawDataSet(ref index, btData);         // FBh
            GMKRaw.Thresholds.GrossLoadErrCnt = bRawDataSet(ref index, btData);         // FCh
            GMKRaw.Thresholds.GrossSpinUpErrCnt = bRawDataSet(ref index, btData);       // FDh
            GMKRaw.Thresholds.ServoRelUnExpErrCnt = bRawDataSet(ref index, btData);     // FEh
            GMKRaw.Thresholds.UnlockMisRdCnt = bRawDataSet(ref index, btData);          // FFh
            GMKRaw.Thresholds.FlashROMECCCrct = bRawDataSet(ref index, btData);         // E1h: Number of ECC Correction
            GMKRaw.Thresholds.LoadHrs = bRawDataSet(ref index, btData);                 // E4h: Loaded Hour
            GMKRaw.Thresholds.LoadRetries = bRawDataSet(ref index, btData);             // E7h: Load Retry Count
            GMKRaw.Thresholds.LoadinTime = bRawDataSet(ref index, btData);              // E9h: Load In-Time
            GMKRaw.Thresholds.GMRHeadAmp = bRawDataSet(ref index, btData);              // EAh: Head Amplitude

            // Eight threshold-sized entries are read and thrown away only to move index past them,
            // so the attribute flag block starts at the right byte.
            int n;
            for (n = 0; n < 8; ++n) bRawDataSet(ref index, btData);

            // Attribute flag entry in SMART
            GMKRaw.AttrFlagEnt.RdErrRate = usRawDataSet(ref index, btData);               // 01h: Raw read error rate
            GMKRaw.AttrFlagEnt.ThroughputDurODC = usRawDataSet(ref index, btData);        // 02h: Througput performance
            GMKRaw.AttrFlagEnt.SpinUpTime = usRawDataSet(ref index, btData);              // 03h: Spin up Time
            GMKRaw.AttrFlagEnt.STStopCnt = usRawDataSet(ref index, btData);               // 04h: Start/stop count
            GMKRaw.AttrFlagEnt.ReasSecCnt = usRawDataSet(ref index, btData);              // 05h: Reassigned sector count

            GMKRaw.AttrFlagEnt.SeekErrRate = usRawDataSet(ref index, btData);             // 07h: Seek Error Rate
            GMKRaw.AttrFlagEnt.SeektimeDurODC = usRawDataSet(ref index, btData);          // 08h: Seek Time Performance
            GMKRaw.AttrFlagEnt.PORHr = usRawDataSet(ref index, btData);                   // 09h: Power-on Hours
            GMKRaw.AttrFlagEnt.SpinRetryCnt = usRawDataSet(ref index, btData);            // 0Ah: Spin retry count
            GMKRaw.AttrFlagEnt.PwCycleCnt = usRawDataSet(ref index, btData); ;            // 0Ch: Power Cycle count
            
            GMKRaw.AttrFlagEnt.EndtoEndErrCnt = bRawDataSet(ref index, btData);          // BBh: End to End Error
            GMKRaw.AttrFlagEnt.ReportedUncorrectableErrs = bRawDataSet(ref index, btData); // BFh: Reported Uncorrective Errors
            GMKRaw.AttrFlagEnt.CommandTimeOut = bRawDataSet(ref index, btData);          // C0h: Command Timeout count
            GMKRaw.AttrFlagEnt.AirflowTemprature = bRawDataSet(ref index, btData);       // C1h: Air-flow Temperature
            GMKRaw.AttrFlagEnt.PwOffRetCnt = usRawDataSet(ref index, btData);             // C4h: Retract Count
            GMKRaw.AttrFlagEnt.LoadcycleCnt = usRawDataSet(ref index, btData);            // C5h: Load cycle count
            GMKRaw.AttrFlagEnt.Temp = usRawDataSet(ref index, btData);                    // C8h: HDD temperature
            GMKRaw.AttrFlagEnt.RealEvtCnt = usRawDataSet(ref index, btData);              // C9h: Reallocation Event
            GMKRaw.AttrFlagEnt.PendSecCnt = usRawDataSet(ref index, btData);              // CAh: Pending Sector count
            GMKRaw.AttrFlagEnt.UncSecCntDurRdScan = usRawDataSet(ref index, btData);      // CBh: Uncorrectable sector count during read scan
            GMKRaw.AttrFlagEnt.UltraDMACRCErrCnt = usRawDataSet(ref index, btData);       // C7h: UltraDMA CRC Error
            GMKRaw.AttrFlagEnt.SpindleRunCurrent = usRawDataSet(ref index, btData);       // DAh:

            GMKRaw.AttrFlagEnt.GrossSeekErrCnt = usRawDataSet(ref index, btData);         // FBh
            GMKRaw.AttrFlagEnt.GrossLoadErrCnt = usRawDataSet(ref index, btData);         // FCh
            GMKRaw.AttrFlagEnt.GrossSpinUpErrCnt = usRawDataSet(ref index, btData);       // FDh
            GMKRaw.AttrFlagEnt.ServoRelUnExpErrCnt = usRawDataSet(ref index, btData);     // FEh
            GMKRaw.AttrFlagEnt.UnlockMisRdCnt = usRawDataSet(ref index, btData);          // FFh
            GMKRaw.AttrFlagEnt.FlashROMECCCrct = usRawDataSet(ref index, btData);         // E1h: Number of ECC Correction
            GMKRaw.AttrFlagEnt.LoadHrs = usRawDataSet(ref index, btData);                 // E4h: Loaded Hour
            GMKRaw.AttrFlagEnt.LoadRetries = usRawDataSet(ref index, btData);             // E7h: Load Retry Count
            GMKRaw.AttrFlagEnt.LoadinTime = usRawDataSet(ref index, btData);              // E9h: Load In-Time
            GMKRaw.AttrFlagEnt.GMRHeadAmp = usRawDataSet(ref index, btData);              // EAh: Head Amplitude

            // Four more entries are read only to advance index; their values are discarded.
            for (n = 0; n < 4; ++n) usRawDataSet(ref index, btData);

            // Worst attribute values
            GMKRaw.WstValforReasCnt = bRawDataSet(ref index, btData);         // 05h: Reassigned sector count
            GMKRaw.WstValforThroughput = bRawDataSet(ref index, btData);      // 02h: Througput performance
            GMKRaw.WstValforSeekTime = bRawDataSet(ref index, btData);        // 08h: Seek Time Performance
            // The three cumulative elements are stored as 0, 1, 2 in read order. VendorSMARTOut
            // prints them in reverse, 2 first, so element 2 is the first number on its report
            // line.
            for (n = 0; n < 3; ++n) GMKRaw.CumulSpinuprawCnt[n] = usRawDataSet(ref index, btData);  // Spin up time(Revolution count)
            GMKRaw.SpinUpCntinPart0 = usRawDataSet(ref index, btData);        // number of blocks in partition 0
            GMKRaw.LastSpinUptime = usRawDataSet(ref index, btData);          // 03h: Last spin up time
            GMKRaw.WstValforSpinUp = bRawDataSet(ref index, btData);          // 03h: Spin up Time
            GMKRaw.SpinUpRefVal = usRawDataSet(ref index, btData);            // 03h: Spin up reference value
            // Same three-element pattern as the spin-up counters; the partition count that follows
            // is the one printed in hex next to element 2.
            for (n = 0; n < 3; ++n) GMKRaw.CumulSpinUpRetrycnt[n] = usRawDataSet(ref index, btData);  // 0Ah: Spin retry count
            GMKRaw.SpinUpCntinPart1 = usRawDataSet(ref index, btData);
            GMKRaw.LastRetryCnt = usRawDataSet(ref index, btData);            // 0Ah: Spin retry count(Last retry count)
            GMKRaw.WstValforSpinUpRetry = bRawDataSet(ref index, btData);     // 0Ah: Spin retry count

            // The read, seek and CRC error groups each read three cumulative counters, then a
            // partition count, then a worst value, in that order.
            for (n = 0; n < 3; ++n) GMKRaw.CumulRdErrCnt[n] = usRawDataSet(ref index, btData);   // 01h: Raw read error rate
            GMKRaw.ofblksRdinPart0 = uiRawDataSet(ref index, btData);         // number of blocks in partition 0
            GMKRaw.WstValforRdErrRate = bRawDataSet(ref index, btData);       // 01h: Raw read error rate
            for (n = 0; n < 3; ++n) GMKRaw.CumulSeekErrCnt[n] = usRawDataSet(ref index, btData);  // 07h: Seek Error Rate
            GMKRaw.ofSeekCntinPart0 = uiRawDataSet(ref index, btData);        // number of seek in partition 0
            GMKRaw.WstValforSeekErrate = bRawDataSet(ref index, btData);      //07h: Seek Error Rate

            for (n = 0; n < 3; ++n) GMKRaw.CumulCRCErrCnt[n] = usRawDataSet(ref index, btData); // C7h: UltraDMA CRC Error
            GMKRaw.ofBlksUltraDMAinPart0 = uiRawDataSet(ref index, btData);   // number of blocks using ultra DMA in partition 0
            GMKRaw.WstValforCRCErr = bRawDataSet(ref index, btData);          // C7h: UltraDMA CRC Error
            // TotalofCRCErr is read separately from the three cumulative CRC counters and appears
            // on its own in the detailed report, the short summary and CSV slot 11.
            GMKRaw.TotalofCRCErr = uiRawDataSet(ref index, btData);          // Total of CRC Error count
            // Only bit 0 of this flag is tested later, to choose between "ultra was done" and "no
            // ultra".
            GMKRaw.CRCErrFlag = bRawDataSet(ref index, btData);               // CRC Err flag
            GMKRaw.WstforPendSecorCnt = bRawDataSet(ref index, btData);       // CAh: Pending Sector count
            GMKRaw.RdScanUncorErrCnt = uiRawDataSet(ref index, btData);       // Read Scan Uncorrective error count
            GMKRaw.WstforRdScanUncor = bRawDataSet(ref index, btData);        // CBh: Uncorrectable sector count during read scan
            GMKRaw.WstforHeadAMP = bRawDataSet(ref index, btData);            // EAh: Head Amplitude
            // A single entry between the head-amplitude worst value and ODC Status is read only to
            // keep the cursor aligned.
            bRawDataSet(ref index, btData);
            GMKRaw.ODCStatus = usRawDataSet(ref index, btData);               // ODC Status
            GMKRaw.WstforRealEvt = bRawDataSet(ref index, btData);            // C9h: Reallocation Event
            GMKRaw.ODCRuntime = usRawDataSet(ref index, btData);              // ODC Run Time
            GMKRaw.ODCSeekTime = usRawDataSet(ref index, btData);             // ODC Sequential Seek
            // This and the next three reference times are printed later in hex: ScanTimer without
            // padding, the three reference times padded to four digits.
            GMKRaw.ODCRdScantime = usRawDataSet(ref index, btData);           // ScanTimer(In second resolution)
            GMKRaw.ReftimeforODCRdScan = usRawDataSet(ref index, btData);     // Reference time for ODC Rd Scan(In minute resolution) 
            GMKRaw.ReftimeforShortSelftest = usRawDataSet(ref index, btData); // Reference time for Short Self test
            GMKRaw.ReftimeforExtendSelftest = usRawDataSet(ref index, btData);// Reference time for Extend Self test

            GMKRaw.PORECCStatus1 = usRawDataSet(ref index, btData);           // POR ECC status
            GMKRaw.PORECCStatus2 = usRawDataSet(ref index, btData);           // POR ECC status
            // The cycle count is read with the uiRawDataSet reader, unlike the 16-bit-style status
            // and count fields around it.
            GMKRaw.PORECCPwCycleCnt = uiRawDataSet(ref index, btData);        // POR ECC Cycle count
            GMKRaw.PORECCCnt = usRawDataSet(ref index, btData);               // POR ECC count
            
            GMKRaw.ofEmergencyUnload = usRawDataSet(ref index, btData);       // Number of Emergency unloads
            GMKRaw.PushOuterCnt = usRawDataSet(ref index, btData);            // Number of Push outer
            
            // Load retry counters use the same three-element pattern. GetCSVData adds only
            // elements 0 and 1 of this array for its slot 6.
            for (n = 0; n < 3; ++n) GMKRaw.CumulLoadRetryCnt[n] = usRawDataSet(ref index, btData);// Total load retry count
            GMKRaw.ofLoadCntinPart0  = usRawDataSet(ref index, btData);       // Load count
            GMKRaw.LastLoadRetryCnt   = usRawDataSet(ref index, btData);      // Last load retry count
            GMKRaw.WstValforLoadRetryCnt = bRawDataSet(ref index, btData);    // Load Retry count
            // Despite its name, this array holds the load-in time parts. The report prints them as
            // three plain numbers with no partition labels.
            for (n = 0; n < 3; ++n) GMKRaw.CumulLoadCnt[n] = usRawDataSet(ref index, btData);    //  Load-in time
            GMKRaw.LastLoadinttime   = usRawDataSet(ref index, btData);       // Last Load-In time
            GMKRaw.WstValforLoadingTime = bRawDataSet(ref index, btData);     // Load-in time

            GMKRaw.ODCCapabirity = usRawDataSet(ref index, btData);           // ODC capability Indicator

            GMKRaw.ECCHostCrctCnt = bRawDataSet(ref index, btData);           // Number of correcions System ECC function on the host      
            GMKRaw.ECCHostLBAErrCnt = bRawDataSet(ref index, btData);         // Number of LBA errors that System ECC has detected on the host 
            GMKRaw.ECCHostUncorErrCnt = bRawDataSet(ref index, btData);       // Number of uncorrectable errors that System ECC has detected on the host   

            // Five reserved entries are read only to move the cursor past them.
            for (n = 0; n < 5; ++n) bRawDataSet(ref index, btData); // reserved

            GMKRaw.VCOResetCount = usRawDataSet(ref index, btData);        // number of receiving VCO crash error  
            GMKRaw.SelfResetCount = bRawDataSet(ref index, btData);        // number of resettting DSP by watchdog timer
            GMKRaw.FROMCrctCnt = usRawDataSet(ref index, btData);        // number of ECC correction in flash ROM 
            GMKRaw.FROMLatestCrctData = usRawDataSet(ref index, btData); // pattern in which last correctio occurred
            GMKRaw.FROMLatestCrctLocation = usRawDataSet(ref index, btData); // data relating to address location in flash ROM in whichlast correction occurred

            GMKRaw.ErrlogRefHrforDELLDST = usRawDataSet(ref index, btData);
            GMKRaw.RndRdreftimeforDELLDST = usRawDataSet(ref index, btData);
            GMKRaw.ServoMarkrefforDELLDST = usRawDataSet(ref index, btData);
            GMKRaw.GrayCoderefforDELLDST = usRawDataSet(ref index, btData);
            GMKRaw.DELLDSTCurSeg = usRawDataSet(ref index, btData);
            // From here to the reserved run below, fields are printed in the report under their
            // raw names with little or no conversion.
            GMKRaw.rtcsaveRndRdST = uiRawDataSet(ref index, btData);
            GMKRaw.sttimendsts = usRawDataSet(ref index, btData);
            GMKRaw.pseekdone = usRawDataSet(ref index, btData);
            GMKRaw.ReadScanLBA = uiRawDataSet(ref index, btData);
            GMKRaw.ODCRdScanPeriod = usRawDataSet(ref index, btData);
            GMKRaw.rtcRdScanPeriod = uiRawDataSet(ref index, btData);
            GMKRaw.ODCRdScanStatus = bRawDataSet(ref index, btData);
            GMKRaw.IopsPeriod = usRawDataSet(ref index, btData);
            // Each PFAD block and seek sum is read as a low part followed by a high part. The read
            // and write block sums are joined later for output, while the seek sums stay apart.
            GMKRaw.PFADRdBlkSumL = uiRawDataSet(ref index, btData);
            GMKRaw.PFADRdBlkSumH = uiRawDataSet(ref index, btData);
            GMKRaw.PFADWrBlkSumL = uiRawDataSet(ref index, btData);
            GMKRaw.PFADWrBlkSumH = uiRawDataSet(ref index, btData);
            GMKRaw.PFADSeekSumL = uiRawDataSet(ref index, btData);
            GMKRaw.PFADSeekSumH = uiRawDataSet(ref index, btData);
            GMKRaw.SaveSTCurSeg = usRawDataSet(ref index, btData);
            GMKRaw.SaveSTStatus = bRawDataSet(ref index, btData);
            GMKRaw.PFADCmdTOWst = bRawDataSet(ref index, btData);
            GMKRaw.PFADRdErrCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADRdErrCntOC = usRawDataSet(ref index, btData);
            GMKRaw.PFADWrErrCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADWrErrCntOC = usRawDataSet(ref index, btData);
            GMKRaw.PFADUncErrCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADRptUncCnt = usRawDataSet(ref index, btData);
            // Three command-timeout counters are stored as 0, 1, 2 and printed in reverse order,
            // separated by slashes.
            for (n = 0; n < 3; ++n) GMKRaw.PFADCmdTO[n] = usRawDataSet(ref index, btData);
            GMKRaw.PFADCmdToCmdCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADCmdToCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADCmdTO5SecCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADCmdTO7SecCnt = usRawDataSet(ref index, btData);
            GMKRaw.HostSysECCErr = usRawDataSet(ref index, btData);
            GMKRaw.DevSysECCErrRcv = usRawDataSet(ref index, btData);
            GMKRaw.DevSysECCErrUnRcv = usRawDataSet(ref index, btData);
            GMKRaw.DevSysECCErrForceWr = usRawDataSet(ref index, btData);
            GMKRaw.PFADOaaRcvdSeccCnt = usRawDataSet(ref index, btData);
            GMKRaw.SeqRdBlksODhp = uiRawDataSet(ref index, btData);
            GMKRaw.SeqRdBlksIDhp = uiRawDataSet(ref index, btData);
            GMKRaw.SeqRdBlksMFThp = uiRawDataSet(ref index, btData);
            GMKRaw.ChkRsHours = usRawDataSet(ref index, btData);
            GMKRaw.ChkRsLBARange = usRawDataSet(ref index, btData);
            GMKRaw.ODCdelayDefault = usRawDataSet(ref index, btData);
            GMKRaw.ODCdelayPORDefault = uiRawDataSet(ref index, btData);
            GMKRaw.ODCdelayCmdDefault = usRawDataSet(ref index, btData);
            GMKRaw.ODCLastCompHour = uiRawDataSet(ref index, btData);
            // Thirty-two entries are skipped. The preserved-status block that follows starts only
            // after them.
            for (n = 0; n < 32; ++n) bRawDataSet(ref index, btData);


            // Start of the block holding running totals such as power cycles, power-on time, load
            // time and temperature extremes. Most of the short summary and the CSV values come
            // from here.
            GMKRaw.SMARTPreservedSts = usRawDataSet(ref index, btData);
            GMKRaw.PwCycleCnt = uiRawDataSet(ref index, btData);
            GMKRaw.STStopCnt = uiRawDataSet(ref index, btData);
            // Power-on time comes in two parts: PorHrs1 counts whole hours and PorHrs2 is split
            // later as tenths of a second, 600 per minute. LoadHr and LoadSecnt below use the same
            // split.
            GMKRaw.PorHrs1 = uiRawDataSet(ref index, btData);
            GMKRaw.PorHrs2 = usRawDataSet(ref index, btData);
            GMKRaw.LoadHr = uiRawDataSet(ref index, btData);
            GMKRaw.LoadSecnt = usRawDataSet(ref index, btData);
            GMKRaw.LoadUnloadCnt = uiRawDataSet(ref index, btData);
            GMKRaw.PwOffRetractCnt = uiRawDataSet(ref index, btData);
            // The lowest and highest temperatures are stored raw. The text outputs read them back
            // as signed 16-bit values, and the CSV output passes them on as stored.
            GMKRaw.LowestTemp = usRawDataSet(ref index, btData);
            GMKRaw.HighestTemp = usRawDataSet(ref index, btData);
            GMKRaw.GrossSeekErrCnt = usRawDataSet(ref index, btData);
            GMKRaw.GrossSeekCnt = uiRawDataSet(ref index, btData);
            GMKRaw.GrossLoadErrCnt = usRawDataSet(ref index, btData);
            GMKRaw.GrossLoadCnt = uiRawDataSet(ref index, btData);
            GMKRaw.GrossSpinUpErroCnt = usRawDataSet(ref index, btData);
            GMKRaw.GrossSpinUpCnt = uiRawDataSet(ref index, btData);
            GMKRaw.TrackErrCnt = usRawDataSet(ref index, btData);
            GMKRaw.SAOverrunCnt = usRawDataSet(ref index, btData);
            GMKRaw.PolarityFlipCnt = usRawDataSet(ref index, btData);
            GMKRaw.CumulUnlockCnt1 = usRawDataSet(ref index, btData);
            GMKRaw.CumulUnlockCnt0 = usRawDataSet(ref index, btData);
            GMKRaw.CumulMisRdCnt1 = usRawDataSet(ref index, btData);
            GMKRaw.CumulMisRdCnt0 = usRawDataSet(ref index, btData);
            GMKRaw.RevCntPart1 = usRawDataSet(ref index, btData);
            GMKRaw.RevCntPart0 = usRawDataSet(ref index, btData);
            // PFADTemp and NotUsed are read one after the other, so NotUsed is read only to keep
            // the following fields at their offsets.
            GMKRaw.PFADTemp = bRawDataSet(ref index, btData);
            GMKRaw.NotUsed = bRawDataSet(ref index, btData);
            GMKRaw.PFADAirflowHighCnt = usRawDataSet(ref index, btData);
            GMKRaw.PFADMOHour = uiRawDataSet(ref index, btData);
            GMKRaw.PFADMOSec = usRawDataSet(ref index, btData);

            // Runs last so that PowerOnHours reflects the values just parsed, not those of an
            // earlier call.
            SetPowerOnHours();
        }

        /// <summary>
        /// Builds the full human-readable report in a fixed line order: a boxed header, a list of
        /// counters, status and timing values, then a block of worst attribute values. Every line
        /// ends with CRLF. The method reads GMKRaw and changes nothing. It assumes
        /// SMARTReadRawDataSet has filled the record, including the arrays it indexes up to element
        /// 2.
        /// </summary>
        public override string VendorSMARTOut()
        {
            string strRetval;
            string g_SpinUpCntinPart0h;
            string g_CumulSpinuprawCnt0;
            string g_SpinUpCntinPart1h;
            string g_CumulSpinUpRetrycnt0;
            string g_CumulRdErrCnt1;
            string g_CumulSeekErrCnt1;
            string g_CumulCRCErrCnt1;
            string g_CumulLoadRetryCnt1;
            string g_CumulLoadRetryCnt2;


            // These fixed strings are printed in parentheses after elements 1 and 0 of the
            // cumulative counters. Only element 2 gets a live value from the record, its partition
            // count in hex. Changing a string here changes only the report text.
            g_SpinUpCntinPart0h = "5";
            g_CumulSpinuprawCnt0 = "5";
            g_SpinUpCntinPart1h = "5";
            g_CumulSpinUpRetrycnt0 = "5";
            g_CumulRdErrCnt1 = "12A05Fh"; 
            g_CumulSeekErrCnt1 = "50000"; 
            g_CumulCRCErrCnt1 = "1F40h"; 
            g_CumulLoadRetryCnt1 = "50"; 
            g_CumulLoadRetryCnt2 = "50"; 

            strRetval = "";

            strRetval += "  +------------------------------------------------------------------------------+\r\n";
            strRetval += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            strRetval += "  +------------------------------------------------------------------------------+\r\n";

            // Only bit 1 of SmartStatus matters here: with SmartStatus = 0x0003 the bit is set and
            // "enabled" is printed, with 0x0001 it is clear and "disabled" is printed.
            if ((GMKRaw.SmartStatus & 0x0002) == 0)
                strRetval += "      Attribute Autosave            : disabled\r\n";     // SMART attribute normally disable
            else strRetval += "      Attribute Autosave            : enabled\r\n";

            strRetval += "      S.M.A.R.T. Revision Number    : " + GMKRaw.SMARTRevs.ToString("") + "\r\n";
            strRetval += "      Power cycle count             : " + GMKRaw.PwCycleCnt.ToString("") + "\r\n";
            strRetval += "      Start/stop count              : " + GMKRaw.STStopCnt.ToString("") + "\r\n";

            // Worked example: with CumulSpinuprawCnt = {1, 2, 3} and SpinUpCntinPart0 = 255, the
            // line reads "3(FFh) 2(5) 1(5)". The hex partition count has no padding and gets a
            // literal "h" suffix.
            strRetval += "      Total spinup time             : " + GMKRaw.CumulSpinuprawCnt[2].ToString("") + "(" + GMKRaw.SpinUpCntinPart0.ToString("X")+ "h) "
                                                                + GMKRaw.CumulSpinuprawCnt[1].ToString("") + "(" + g_SpinUpCntinPart0h + ") " 
                                                                + GMKRaw.CumulSpinuprawCnt[0] + "(" + g_CumulSpinuprawCnt0 + ") \r\n";

            // The stored value is multiplied by 100 and shown as milliseconds, so a raw 35 prints
            // as "3500 ms". The product is cast to uint before printing.
            strRetval += "      Last spinup time              : " + ((uint)(GMKRaw.LastSpinUptime * 100)) + " ms\r\n";

            strRetval += "      Spin refernce                 : " + GMKRaw.SpinUpRefVal.ToString("") + "\r\n";
            strRetval += "      Total spin retries            : " + GMKRaw.CumulSpinUpRetrycnt[2].ToString("") + "(" + GMKRaw.SpinUpCntinPart1.ToString("X")+ "h) "
                                                                + GMKRaw.CumulSpinUpRetrycnt[1].ToString("") + "(" + g_SpinUpCntinPart1h + ") "
                                                                + GMKRaw.CumulSpinUpRetrycnt[0].ToString("") + "(" + g_CumulSpinUpRetrycnt0 + ") \r\n";
            
            strRetval += "      Last spin retry count         : " + GMKRaw.LastRetryCnt.ToString("") + "\r\n";

            // The read error line prints the same fixed string after both element 1 and element 0.
            // The seek and CRC lines below follow the same pattern.
            strRetval += "      Read error count              : " + GMKRaw.CumulRdErrCnt[2].ToString("") + "(" + GMKRaw.ofblksRdinPart0.ToString("X") + "h) "
                                                                + GMKRaw.CumulRdErrCnt[1].ToString("") + "(" + g_CumulRdErrCnt1 + ") "
                                                                + GMKRaw.CumulRdErrCnt[0].ToString("") + "(" + g_CumulRdErrCnt1 + ") \r\n";

            strRetval += "      Seek error count              : " + GMKRaw.CumulSeekErrCnt[2].ToString("") + "(" + GMKRaw.ofSeekCntinPart0.ToString("X") + "h) "
                                                                + GMKRaw.CumulSeekErrCnt[1].ToString("") + "(" + g_CumulSeekErrCnt1 + ") "
                                                                + GMKRaw.CumulSeekErrCnt[0].ToString("") + "(" + g_CumulSeekErrCnt1 + ") \r\n";

            strRetval += "      CRC error count               : " + GMKRaw.CumulCRCErrCnt[2].ToString("") + "(" + GMKRaw.ofBlksUltraDMAinPart0.ToString("X") + "h) "
                                                                + GMKRaw.CumulCRCErrCnt[1].ToString("") + "(" + g_CumulCRCErrCnt1 + ") "
                                                                + GMKRaw.CumulCRCErrCnt[0].ToString("") + "(" + g_CumulCRCErrCnt1 + ") \r\n";

            strRetval += "      Total CRC error count         : " + GMKRaw.TotalofCRCErr.ToString("") + "\r\n";

            // Only bit 0 of CRCErrFlag is tested, so 0x03 and 0x01 both print "ultra was done".
            if ((GMKRaw.CRCErrFlag & 0x01) == 0x01) strRetval += "      Ultra DMA flag                : ultra was done\r\n";
            else strRetval += "      Ultra DMA flag                : no ultra\r\n";

            // Splits the two-part power-on time for display. Worked example: PorHrs1 = 50 and
            // PorHrs2 = 1234 give Days 2 and Hour 2 (50 / 24, 50 % 24), Minute 2 (1234 / 600), Sec
            // 3 (34 / 10) and mSec 4 (34 % 10). The line then reads "50 hours / 123 sec (2
            // day(s),2:2.3)".
            int Days, Hour, Minute, Sec, mSec;
            Days = (int)(GMKRaw.PorHrs1 / 24);
            Hour = (int)(GMKRaw.PorHrs1 % 24);
            Minute = GMKRaw.PorHrs2 / 600;
            Sec = (GMKRaw.PorHrs2 % 600) / 10;
            mSec = (GMKRaw.PorHrs2 % 600) % 10;

            // Unlike the loaded-hours line below, these parts get no zero padding, so 2 minutes
            // prints as "2" rather than "02".
            strRetval += "      Power on hours                : " + GMKRaw.PorHrs1.ToString("") + " hours / "
                                                                + (GMKRaw.PorHrs2 / 10).ToString("") + " sec ("
                                                                + Days + " day(s),"
                                                                + Hour + ":" + Minute + "." + Sec + ")\r\n";
            
            strRetval += "      Read Scan Uncorr. Error       : " + GMKRaw.RdScanUncorErrCnt.ToString("") + "\r\n";

            // ODC fields print in hex with no padding. The three reference times after ScanTimer
            // use "X4", so 0x1E prints as "001E".
            strRetval += "      ODC Status                    : " + GMKRaw.ODCStatus.ToString("X") + "h\r\n";
            strRetval += "      ODC Runtime                   : " + GMKRaw.ODCRuntime.ToString("X") + "h\r\n";
            strRetval += "      ODC Sequential Seek           : " + GMKRaw.ODCSeekTime.ToString("X") + "h\r\n";
            strRetval += "      ScanTimer                     : " + GMKRaw.ODCRdScantime.ToString("X") + "h\r\n";
            strRetval += "      Reference time for ODC Rd Scan: " + GMKRaw.ReftimeforODCRdScan.ToString("X4") + "h\r\n";
            strRetval += "      Reference time for Short Self : " + GMKRaw.ReftimeforShortSelftest.ToString("X4") + "h\r\n";
            strRetval += "      Reference time for Ext Self   : " + GMKRaw.ReftimeforExtendSelftest.ToString("X4") + "h\r\n";

            strRetval += "      POR ECC Status                : " + GMKRaw.PORECCStatus1.ToString("X")
                                                                + "h / " + GMKRaw.PORECCStatus2.ToString("X") + "h\r\n";
            strRetval += "      POR ECC PowerCycle count      : " + GMKRaw.PORECCPwCycleCnt.ToString("X") + "h\r\n";
            strRetval += "      POR ECC count                 : " + GMKRaw.PORECCCnt.ToString("X") + "h\r\n";

            // Reuses the same locals and the same split as the power-on time, now for loaded time:
            // LoadHr in hours, LoadSecnt in tenths of a second.
            Days = (int)(GMKRaw.LoadHr / 24);
            Hour = (int)(GMKRaw.LoadHr % 24);
            Minute = GMKRaw.LoadSecnt / 600;
            Sec = (GMKRaw.LoadSecnt % 600) / 10;
            mSec = (GMKRaw.LoadSecnt % 600) % 10;
            // Here each part is padded to two digits, so Hour 2, Minute 2 and Sec 3 print as
            // "02:02.03".
            strRetval += "      Loaded hours                  : " + GMKRaw.LoadHr.ToString("") + " hours / "
                                                                + (GMKRaw.LoadSecnt / 10).ToString("") + " sec ("
                                                                + Days + " day(s),"
                                                                + Hour.ToString("D2") + ":" + Minute.ToString("D2") + "." + Sec.ToString("D2") + ")\r\n";

            strRetval += "      Load/unload count             : " + GMKRaw.LoadUnloadCnt.ToString("") + "\r\n";
            strRetval += "      Power-off retract count       : " + GMKRaw.PwOffRetractCnt.ToString("") + "\r\n";
            strRetval += "      Emergency unload count        : " + GMKRaw.ofEmergencyUnload.ToString("") + "\r\n";
            strRetval += "      Push outer count              : " + GMKRaw.PushOuterCnt.ToString("") + "\r\n";

            // Load retry uses two separate fixed strings for elements 1 and 0, unlike the read,
            // seek and CRC lines, which reuse one.
            strRetval += "      Total load retry count        : " + GMKRaw.CumulLoadRetryCnt[2].ToString("") + "(" + GMKRaw.ofLoadCntinPart0.ToString("X") + "h) "
                                                                + GMKRaw.CumulLoadRetryCnt[1].ToString("") + "(" + g_CumulLoadRetryCnt1 + ") "
                                                                + GMKRaw.CumulLoadRetryCnt[0].ToString("") + "(" + g_CumulLoadRetryCnt2 + ") \r\n";

            strRetval += "      Last load retry count         : " + GMKRaw.LastLoadRetryCnt.ToString("") + "\r\n";

            strRetval += "      Total load-in time            : " + GMKRaw.CumulLoadCnt[2].ToString("") + " "
                                                                + GMKRaw.CumulLoadCnt[1].ToString("") + " "
                                                                + GMKRaw.CumulLoadCnt[0].ToString("") + "\r\n";
            
            // Same scaling as the last spin-up time: one stored unit is printed as 100 ms.
            strRetval += "      Last load-in time             : " + ((uint)(GMKRaw.LastLoadinttime * 100)) + " ms\r\n";
            strRetval += "      ODC Capabirity                : " + GMKRaw.ODCCapabirity.ToString("X4") + "h\r\n";

            strRetval += "      Total Seek Error Count        : " + GMKRaw.GrossSeekErrCnt.ToString("") + "\r\n";
            strRetval += "      Total Seek Count              : " + GMKRaw.GrossSeekCnt.ToString("") + "\r\n";
            strRetval += "      Total Load Error Count        : " + GMKRaw.GrossLoadErrCnt.ToString("") + "\r\n";
            strRetval += "      Total Load Count              : " + GMKRaw.GrossLoadCnt.ToString("") + "\r\n";
            strRetval += "      Total Spinup Error Count      : " + GMKRaw.GrossSpinUpErroCnt.ToString("") + "\r\n";
            strRetval += "      Total Spinup Count            : " + GMKRaw.GrossSpinUpCnt.ToString("") + "\r\n";
            strRetval += "      Track Error Count             : " + GMKRaw.TrackErrCnt.ToString("") + "\r\n";
            strRetval += "      SA Over Run Count             : " + GMKRaw.SAOverrunCnt.ToString("") + "\r\n";
            strRetval += "      Polarity Flip Count           : " + GMKRaw.PolarityFlipCnt.ToString("") + "\r\n";
            // Each paired counter prints its "1" or part-1 value before its "0" or part-0 value,
            // separated by " / ".
            strRetval += "      Cumulated Unlock Count        : " + GMKRaw.CumulUnlockCnt1.ToString("") + " / " + GMKRaw.CumulUnlockCnt0.ToString("") + "\r\n";
            strRetval += "      Cumulated Misread Count       : " + GMKRaw.CumulMisRdCnt1.ToString("") + " / " + GMKRaw.CumulMisRdCnt0.ToString("") + "\r\n";
            strRetval += "      Revolution Count partition    : " + GMKRaw.RevCntPart1.ToString("") + " / " + GMKRaw.RevCntPart0.ToString("") + "\r\n";

            strRetval += "      Sys ECC Host on the Crct Cnt  : " + GMKRaw.ECCHostCrctCnt.ToString("") + "\r\n";
            strRetval += "      Sys ECC Host LBA Err Cnt      : " + GMKRaw.ECCHostLBAErrCnt.ToString("") + "\r\n";
            strRetval += "      Sys ECC Host Uncor. Err Cnt   : " + GMKRaw.ECCHostUncorErrCnt.ToString("") + "\r\n";

            strRetval += "      VCO Reset Count               : " + GMKRaw.VCOResetCount.ToString("") + "\r\n";
            strRetval += "      Self Reset Count              : " + GMKRaw.SelfResetCount.ToString("") + "\r\n";
            strRetval += "      Flash ROM Correction Count    : " + GMKRaw.FROMCrctCnt.ToString("") + "\r\n";
            strRetval += "      Flash ROM Latest Data         : " + GMKRaw.FROMLatestCrctData.ToString("") + "\r\n";
            strRetval += "      Flash ROM Latest Location     : " + GMKRaw.FROMLatestCrctLocation.ToString("") + "\r\n";

            strRetval += "      Errorlog Ref. Hour for D-DST  : " + GMKRaw.ErrlogRefHrforDELLDST.ToString("") + "\r\n";
            strRetval += "      Rndom Rd ref. time for D-DST  : " + GMKRaw.RndRdreftimeforDELLDST.ToString("") + "\r\n";
            strRetval += "      Servo Mark ref. for D-DST     : " + GMKRaw.ServoMarkrefforDELLDST.ToString("") + "\r\n";
            strRetval += "      GrayCode ref. for D-DST       : " + GMKRaw.GrayCoderefforDELLDST.ToString("") + "\r\n";
            strRetval += "      D-DST_CurSeg                  : " + GMKRaw.DELLDSTCurSeg.ToString("") + "\r\n";
            strRetval += "      rtc_save_RndRdST              : " + GMKRaw.rtcsaveRndRdST.ToString("") + "\r\n";
            strRetval += "      st_time_ndst_s                : " + GMKRaw.sttimendsts.ToString("") + "\r\n";
            strRetval += "      pseek_done                    : " + GMKRaw.pseekdone.ToString("") + "\r\n";
            strRetval += "      ReadScanLBA                   : " + GMKRaw.ReadScanLBA.ToString("") + "\r\n";
            strRetval += "      ODC_RdScanPeriod              : " + GMKRaw.ODCRdScanPeriod.ToString("") + "\r\n";
            strRetval += "      rtc_RdScanPeriod              : " + GMKRaw.rtcRdScanPeriod.ToString("") + "\r\n";
            strRetval += "      ODC_RdScanStatus              : " + GMKRaw.ODCRdScanStatus.ToString("X") + "h\r\n";
            strRetval += "      iops_period                   : " + GMKRaw.IopsPeriod.ToString("") + "\r\n";
            // The read and write block sums are shown as one number built from the low part plus
            // the high part shifted left by 32.
            ulong value = GMKRaw.PFADRdBlkSumL + (GMKRaw.PFADRdBlkSumH << 32);
             strRetval += "      PFAD_RdBlk_Sum                : " + value.ToString("") + "\r\n";
             value = GMKRaw.PFADWrBlkSumL + (GMKRaw.PFADWrBlkSumH << 32);
             strRetval += "      PFAD_WrBlk_Sum                : " + value.ToString("") + "\r\n";
             // The seek sums are not joined like the block sums; their low and high parts appear
             // on separate lines.
             strRetval += "      PFAD_Seek_SumL                : " + GMKRaw.PFADSeekSumL.ToString("") + "\r\n";
             strRetval += "      PFAD_Seek_SumH                : " + GMKRaw.PFADSeekSumH.ToString("") + "\r\n";
             strRetval += "      save_ST_CurSeg                : " + GMKRaw.SaveSTCurSeg.ToString("") + "\r\n";
             strRetval += "      save_ST_Status                : " + GMKRaw.SaveSTStatus.ToString("X") + "h\r\n";
             strRetval += "      PFADRdErrCnt                  : " + GMKRaw.PFADRdErrCnt.ToString("") + "\r\n";
             strRetval += "      PFADRdErrCntOC                : " + GMKRaw.PFADRdErrCntOC.ToString("") + "\r\n";
             strRetval += "      PFADWrErrCnt                  : " + GMKRaw.PFADWrErrCnt.ToString("") + "\r\n";
             strRetval += "      PFADWrErrCntOC                : " + GMKRaw.PFADWrErrCntOC.ToString("") + "\r\n";
             strRetval += "      PFADUncErrCnt                 : " + GMKRaw.PFADUncErrCnt.ToString("") + "\r\n";
             strRetval += "      PFADRptUncCnt                 : " + GMKRaw.PFADRptUncCnt.ToString("") + "\r\n";
             // Prints the three timeout counters in reverse storage order: element 2, then 1, then
             // 0.
             strRetval += "      PFADCmdTO                     : " + GMKRaw.PFADCmdTO[2].ToString("") + " / " + GMKRaw.PFADCmdTO[1].ToString("") + " / " + GMKRaw.PFADCmdTO[0].ToString("") + "\r\n";
             strRetval += "      PFADCmdTOCmdCnt               : " + GMKRaw.PFADCmdToCmdCnt.ToString("") + "\r\n";
             strRetval += "      PFADCmdTOCnt                  : " + GMKRaw.PFADCmdToCnt.ToString("") + "\r\n";
             strRetval += "      PFADCmdTO5SecCnt              : " + GMKRaw.PFADCmdTO5SecCnt.ToString("") + "\r\n";
             strRetval += "      PFADCmdTO7SecCnt              : " + GMKRaw.PFADCmdTO7SecCnt.ToString("") + "\r\n";
             strRetval += "      Host System ECC Err           : " + GMKRaw.HostSysECCErr.ToString("") + "\r\n";
             strRetval += "      DeviceSystemECC Err Rcv       : " + GMKRaw.DevSysECCErrRcv.ToString("") + "\r\n";
             strRetval += "      DeviceSystemECC Err UnRcv     : " + GMKRaw.DevSysECCErrUnRcv.ToString("") + "\r\n";
             strRetval += "      DeviceSystemECC Err ForceWrite: " + GMKRaw.DevSysECCErrForceWr.ToString("") + "\r\n";
             strRetval += "      PFADOaaRcvdSeccCnt            : " + GMKRaw.PFADOaaRcvdSeccCnt.ToString("") + "\r\n";
             strRetval += "      SeqRdBlksODhp                 : " + GMKRaw.SeqRdBlksODhp.ToString("") + "\r\n";
             strRetval += "      SeqRdBlksIDhp                 : " + GMKRaw.SeqRdBlksIDhp.ToString("") + "\r\n";
             strRetval += "      SeqRdBlksMFThp                : " + GMKRaw.SeqRdBlksMFThp.ToString("") + "\r\n";
             strRetval += "      ChkRsHours                    : " + GMKRaw.ChkRsHours.ToString("") + "\r\n";
             strRetval += "      ChkRsLBARange                 : " + GMKRaw.ChkRsLBARange.ToString("") + "\r\n";
             strRetval += "      ODCdelayDefault               : " + GMKRaw.ODCdelayDefault.ToString("") + "\r\n";
             strRetval += "      ODCdelayPORDefault            : " + GMKRaw.ODCdelayPORDefault.ToString("") + "\r\n";
             strRetval += "      ODCdelayCmdDefault            : " + GMKRaw.ODCdelayCmdDefault.ToString("") + "\r\n";
             strRetval += "      ODCLastCompHour               : " + GMKRaw.ODCLastCompHour.ToString("") + "\r\n";
             strRetval += "      PFADTemp                      : " + GMKRaw.PFADTemp.ToString("") + "\r\n";
             strRetval += "      PFADAirflowHighCnt            : " + GMKRaw.PFADAirflowHighCnt.ToString("") + "\r\n";
             strRetval += "      PFADMOHour                    : " + GMKRaw.PFADMOHour.ToString("") + "\r\n";
             strRetval += "      PFADMOSec                     : " + GMKRaw.PFADMOSec.ToString("") + "\r\n";



            // Worst attribute values
            strRetval += "      \r\n";
            // The worst-value block starts with the temperature extremes, which live in the
            // running-totals block rather than with the other worst values.
            strRetval += "         --- Worst Attribute Values ---\r\n";
            // The cast to short reads the stored temperature as a signed 16-bit value, so a raw
            // 0xFFFB prints as -5 instead of a large positive number.
            strRetval += "      Highest Temperature           : " + ((short)GMKRaw.HighestTemp).ToString("") + "\r\n";
            strRetval += "      Lowest Temperature            : " + ((short)GMKRaw.LowestTemp).ToString("") + "\r\n";
            strRetval += "      Reassign                      : " + GMKRaw.WstValforReasCnt.ToString("") + "\r\n";
            strRetval += "      Throughput                    : " + GMKRaw.WstValforThroughput.ToString("") + "\r\n";
            strRetval += "      Seek Time                     : " + GMKRaw.WstValforSeekTime.ToString("") + "\r\n";
            strRetval += "      Spin Time                     : " + GMKRaw.WstValforSpinUp.ToString("") + "\r\n";
            strRetval += "      Spin Retry                    : " + GMKRaw.WstValforSpinUpRetry.ToString("") + "\r\n";
            strRetval += "      Read Error                    : " + GMKRaw.WstValforRdErrRate.ToString("") + "\r\n";
            strRetval += "      Seek Error                    : " + GMKRaw.WstValforSeekErrate.ToString("") + "\r\n";
            strRetval += "      Load Retry                    : " + GMKRaw.WstValforLoadRetryCnt.ToString("") + "\r\n";
            strRetval += "      Load In Time                  : " + GMKRaw.WstValforLoadingTime.ToString("") + "\r\n";
            strRetval += "      CRC Error                     : " + GMKRaw.WstValforCRCErr.ToString("") + "\r\n";
            strRetval += "      Pending Sector                : " + GMKRaw.WstforPendSecorCnt.ToString("") + "\r\n";
            strRetval += "      Scan Uncorrect.               : " + GMKRaw.WstforRdScanUncor.ToString("") + "\r\n";
            strRetval += "      Realloc Event                 : " + GMKRaw.WstforRealEvt.ToString("") + "\r\n";
            strRetval += "      Head Amplitude                : " + GMKRaw.WstforHeadAMP.ToString("") + "\r\n";
            // A trailing blank line closes the report, which is returned as one string with no
            // further processing.
            strRetval += "      \r\n";

            return strRetval;
        }

        /// <summary>
        /// Produces a short summary with no header box: power-on whole hours only (PorHrs1, without
        /// the tenths-of-a-second part), power cycles, start/stop count, load/unload count, total
        /// CRC errors and the two temperature extremes. Like the detailed report, it depends on a
        /// prior parse.
        /// </summary>
        public override string VendorSMARTStdLogOut()
        {
            string strRetval;

            strRetval = "";
            
            strRetval += "      Power on hours                : " + GMKRaw.PorHrs1.ToString("") + "\r\n";
            
            strRetval += "      Power cycle count             : " + GMKRaw.PwCycleCnt.ToString("") + "\r\n";
            strRetval += "      Start/stop count              : " + GMKRaw.STStopCnt.ToString("") + "\r\n";
            strRetval += "      Load count                    : " + GMKRaw.LoadUnloadCnt.ToString("") + "\r\n";
            strRetval += "      CRC error count               : " + GMKRaw.TotalofCRCErr.ToString("") + "\r\n";
            // Same signed 16-bit reading of the temperatures as in the detailed report, so
            // below-zero raw values print negative here too.
            strRetval += "      Highest Temperature (deg)     : " + ((short)GMKRaw.HighestTemp).ToString("") + "\r\n";
            strRetval += "      Lowest Temperature (deg)      : " + ((short)GMKRaw.LowestTemp).ToString("") + "\r\n";

            return strRetval;
        }


        /// <summary>
        /// Stores GMKRaw in DecodedData and returns it, so both hold the record from the last
        /// parse. Before any parse, the result is whatever GMKRaw held.
        /// </summary>
        public override object GetDecodedData()
        {
            DecodedData = GMKRaw;
            return DecodedData;
        }

        /// <summary>
        /// Writes 18 values into slots 0 to 17 of the caller's list through the indexer. The list
        /// must already contain at least 18 elements, because the ArrayList indexer throws
        /// ArgumentOutOfRangeException for an index at or past Count. Each slot gets a boxed value
        /// of its own type, so readers must unbox with the exact type placed in that slot.
        /// </summary>
        public override void GetCSVData(ref System.Collections.ArrayList CSVData)
        {
            CSVData[0] = GMKRaw.PorHrs1;
            CSVData[1] = GMKRaw.LoadHr;
            CSVData[2] = (ulong)GMKRaw.SpinUpCntinPart0;
            CSVData[3] = GMKRaw.PwCycleCnt;
            CSVData[4] = GMKRaw.STStopCnt;
            CSVData[5] = GMKRaw.LoadUnloadCnt;
            // Only elements 0 and 1 of the load retry counters are added here; element 2 is left
            // out of this sum.
            CSVData[6] = (ulong)(GMKRaw.CumulLoadRetryCnt[0] + GMKRaw.CumulLoadRetryCnt[1]);
            // The cast keeps only the low 16 bits, so a retract count of 70000 is stored as 4464.
            CSVData[7] = (ushort)GMKRaw.PwOffRetractCnt;
            CSVData[8] = GMKRaw.ofEmergencyUnload;
            // Slots 9, 12 and 15 always receive a zero, boxed as ushort, ulong and ulong.
            CSVData[9] = (ushort)0;
            CSVData[10] = GMKRaw.PushOuterCnt;
            CSVData[11] = GMKRaw.TotalofCRCErr;
            CSVData[12] = (ulong)0;
            // The temperatures go into slots 13 and 14 as stored, without the signed 16-bit
            // reading the text outputs use.
            CSVData[13] = GMKRaw.HighestTemp;
            CSVData[14] = GMKRaw.LowestTemp;
            CSVData[15] = (ulong)0;

            // Slots 16 and 17 get the read and write block sums built the same way as in the
            // detailed report.
            ulong value = GMKRaw.PFADRdBlkSumL + (GMKRaw.PFADRdBlkSumH << 32);
            CSVData[16] = value;
            value = GMKRaw.PFADWrBlkSumL + (GMKRaw.PFADWrBlkSumH << 32);
            CSVData[17] = value;
        }

        /// <summary>
        /// Copies the two power-on parts into PowerOnHours: whole hours in element 0 and the
        /// tenths-of-a-second part in element 1. SMARTReadRawDataSet calls this at its end, so the
        /// array stays in step with each parse.
        /// </summary>
        public override void SetPowerOnHours()
        {
            PowerOnHours[0] = GMKRaw.PorHrs1;
            PowerOnHours[1] = GMKRaw.PorHrs2;
        }
    }
}
