namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// Threshold bytes for the Vancouver5 family, one per attribute. Reset must run before Reserved
    /// is read, because a default or newly constructed instance leaves Reserved null.
    /// </summary>
    public struct VNFThresholdValues
    {
        public byte RdErrRate;
        public byte ThroughputDurODC;
        public byte SpinUpTime;
        public byte STStopCnt;
        public byte ReasSecCnt;
        public byte SeekErrRate;
        public byte SeektimeDurODC;
        public byte PORHr;
        public byte SpinRetryCnt;
        public byte PwcycleCnt;
        public byte EndtoEndErrCnt;
        public byte ReportedUncorrectableErrs;
        public byte CommandTimeOut;
        public byte AirflowTemprature;
        public byte PwoffRetCnt;
        public byte LoadcycleCnt;
        public byte Temp;
        public byte RealEvtCnt;
        public byte PendSecCnt;
        public byte UnSecCntDurRDScan;
        public byte UltraDMACRCErrCnt;
        public byte SpindleRunCurrent;
        public byte GrossSeekErrCnt;
        public byte GrossLoadErrCnt;
        public byte GrossSpinUpErrCnt;
        public byte ServoRelUnExpErrCnt;
        public byte UnlockMisRdCnt;
        public byte FlashROMECCCrct;
        public byte LoadHrs;
        public byte LoadRetries;
        public byte LoadinTime;
        public byte GMRHeadAmp;
        /// <summary>
        /// Reserved is a reference field, so copying this struct copies only the reference. Two
        /// copies share the same eight bytes until one of them calls Reset.
        /// </summary>
        public byte[] Reserved;

        /// <summary>
        /// Clears every threshold and gives Reserved a new 8-byte array. Any copy taken before this
        /// call keeps the old array.
        /// </summary>
        public void Reset()
        {
            RdErrRate = 0;
            ThroughputDurODC = 0;
            SpinUpTime = 0;
            STStopCnt = 0;
            ReasSecCnt = 0;
            SeekErrRate = 0;
            SeektimeDurODC = 0;
            PORHr = 0;
            SpinRetryCnt = 0;
            PwcycleCnt = 0;
            EndtoEndErrCnt = 0;
            ReportedUncorrectableErrs = 0;
            CommandTimeOut = 0;
            AirflowTemprature = 0;
            PwoffRetCnt = 0;
            LoadcycleCnt = 0;
            Temp = 0;
            RealEvtCnt = 0;
            PendSecCnt = 0;
            UnSecCntDurRDScan = 0;
            UltraDMACRCErrCnt = 0;
            SpindleRunCurrent = 0;
            GrossSeekErrCnt = 0;
            GrossLoadErrCnt = 0;
            GrossSpinUpErrCnt = 0;
            ServoRelUnExpErrCnt = 0;
            UnlockMisRdCnt = 0;
            FlashROMECCCrct = 0;
            LoadHrs = 0;
            LoadRetries = 0;
            LoadinTime = 0;
            GMRHeadAmp = 0;
            // This replaces the array rather than clearing it in place. Anything still holding the
            // previous array is unaffected, and the length is always 8 afterward.
            Reserved = new byte[8];
            for (int index = 0; index < 8; index++)
            {
                Reserved[index] = 0;
            }
            return;
        }

    }
    /// <summary>
    /// Attribute flag words for the Vancouver5 family. Most entries are ushort, but four
    /// (EndtoEndErrCnt through AirflowTemprature) are byte. Code that fills this from raw bytes
    /// must read one byte for those four and two for the rest.
    /// </summary>
    public struct VNFAttributeFlagEntries
    {
        public ushort RdErrRate;
        public ushort ThroughputDurODC;
        public ushort SpinUpTime;
        public ushort STStopCnt;
        public ushort ReasSecCnt;
        public ushort SeekErrRate;
        public ushort SeektimeDurODC;
        public ushort PORHr;
        public ushort SpinRetryCnt;
        public ushort PwCycleCnt;
        /// <summary>
        /// These four members are byte, not ushort like their neighbours.
        /// </summary>
        public byte EndtoEndErrCnt;
        public byte ReportedUncorrectableErrs;
        public byte CommandTimeOut;
        public byte AirflowTemprature;
        public ushort PwOffRetCnt;
        public ushort LoadcycleCnt;
        public ushort Temp;
        public ushort RealEvtCnt;
        public ushort PendSecCnt;
        public ushort UncSecCntDurRdScan;
        public ushort UltraDMACRCErrCnt;
        public ushort SpindleRunCurrent;
        public ushort GrossSeekErrCnt;
        public ushort GrossLoadErrCnt;
        public ushort GrossSpinUpErrCnt;
        public ushort ServoRelUnExpErrCnt;
        public ushort UnlockMisRdCnt;
        public ushort FlashROMECCCrct;
        public ushort LoadHrs;
        public ushort LoadRetries;
        public ushort LoadinTime;
        public ushort GMRHeadAmp;
        /// <summary>
        /// Reserved starts out null after default construction and becomes a shared reference when
        /// the struct is copied. Only Reset gives it a fresh 8-element array.
        /// </summary>
        public byte[] Reserved;

        /// <summary>
        /// This method has no explicit return, unlike the threshold Reset, but it clears the same
        /// way. Every flag is set to 0 and Reserved becomes a new 8-byte array.
        /// </summary>
        public void Reset()
        {
            RdErrRate = 0;
            ThroughputDurODC = 0;
            SpinUpTime = 0;
            STStopCnt = 0;
            ReasSecCnt = 0;
            SeekErrRate = 0;
            SeektimeDurODC = 0;
            PORHr = 0;
            SpinRetryCnt = 0;
            PwCycleCnt = 0;
            EndtoEndErrCnt = 0;
            ReportedUncorrectableErrs = 0;
            CommandTimeOut = 0;
            AirflowTemprature = 0;
            PwOffRetCnt = 0;
            LoadcycleCnt = 0;
            Temp = 0;
            RealEvtCnt = 0;
            PendSecCnt = 0;
            UncSecCntDurRdScan = 0;
            UltraDMACRCErrCnt = 0;
            SpindleRunCurrent = 0;
            GrossSeekErrCnt = 0;
            GrossLoadErrCnt = 0;
            GrossSpinUpErrCnt = 0;
            ServoRelUnExpErrCnt = 0;
            UnlockMisRdCnt = 0;
            FlashROMECCCrct = 0;
            LoadHrs = 0;
            LoadRetries = 0;
            LoadinTime = 0;
            GMRHeadAmp = 0;
            Reserved = new byte[8];
            for (int index = 0; index < 8; index++)
            {
                Reserved[index] = 0;
            }
        }
    }
    /// <summary>
    /// Full health record for a Vancouver5 drive. It holds the threshold and flag sub-structs as
    /// values, plus several reference-typed arrays.
    /// </summary>
    public struct Vancouver5SMARTRawData
    {
        /// <summary>
        /// After Reset this is an empty string, never null.
        /// </summary>
        public string Header;
        public ushort SmartStatus;
        public ushort SMARTRevs;
        /// <summary>
        /// Thresholds and AttrFlagEnt are embedded by value, so assigning this record copies them.
        /// Their Reserved arrays are still shared by reference.
        /// </summary>
        public VNFThresholdValues Thresholds;
        public VNFAttributeFlagEntries AttrFlagEnt;
        public byte WstValforReasCnt;
        public byte WstValforThroughput;
        public byte WstValforSeekTime;
        /// <summary>
        /// Each cumulative counter array is given exactly 3 elements by Reset. Code that indexes
        /// these arrays must stay within 0 to 2, or it throws IndexOutOfRangeException.
        /// </summary>
        public ushort[] CumulSpinuprawCnt;
        public ushort SpinUpCntinPart0;
        public ushort LastSpinUptime;
        public byte WstValforSpinUp;
        public ushort SpinUpRefVal;
        public ushort[] CumulSpinUpRetrycnt;
        public ushort SpinUpCntinPart1;
        public ushort LastRetryCnt;
        public byte WstValforSpinUpRetry;
        public ushort[] CumulRdErrCnt;
        public ulong ofblksRdinPart0;
        public byte WstValforRdErrRate;
        public ushort[] CumulSeekErrCnt;
        public ulong ofSeekCntinPart0;
        public byte WstValforSeekErrate;
        public ushort[] CumulCRCErrCnt;
        public ulong ofBlksUltraDMAinPart0;
        public byte WstValforCRCErr;
        public ulong TotalofCRCErr;
        public byte CRCErrFlag;
        public byte WstforPendSecorCnt;
        public ulong RdScanUncorErrCnt;
        public byte WstforRdScanUncor;
        public byte WstforHeadAMP;
        public byte WstforTemp;
        public ushort ODCStatus;
        public byte WstforRealEvt;
        public ushort ODCRuntime;
        public ushort ODCSeekTime;
        public ushort ODCRdScantime;
        public ushort ReftimeforODCRdScan;
        public ushort ReftimeforShortSelftest;
        public ushort ReftimeforExtendSelftest;
        public ushort PORECCStatus1;
        public ushort PORECCStatus2;
        public ulong PORECCPwCycleCnt;
        public ushort PORECCCnt;
        public ushort ofEmergencyUnload;
        public ushort PushOuterCnt;
        public ushort[] CumulLoadRetryCnt;
        public ushort ofLoadCntinPart0;
        public ushort LastLoadRetryCnt;
        public byte WstValforLoadRetryCnt;
        public ushort[] CumulLoadCnt;
        public ushort LastLoadinttime;
        public byte WstValforLoadingTime;
        public ushort ODCCapabirity;
        public byte ECCHostCrctCnt;
        public byte ECCHostLBAErrCnt;
        public byte ECCHostUncorErrCnt;
        public byte ECCHostUrcvdEventCnt;
        public byte ECCDevErrInRw_erhCnt;
        public byte ECCDevRcvdEventCnt;
        public byte ECCDevUrcvdEventCnt;
        public byte ECCDevForceWrtEventCnt;
        public ushort VCOResetCount;
        public byte SelfResetCount;
        public ushort FROMCrctCnt;
        public ushort FROMLatestCrctData;
        public ushort FROMLatestCrctLocation;
        public ushort ErrlogRefHrforDELLDST;
        public ushort RndRdreftimeforDELLDST;
        public ushort ServoMarkrefforDELLDST;
        public ushort GrayCoderefforDELLDST;
        public ushort DELLDSTCurSeg;
        public ulong rtcsaveRndRdST;
        public ushort sttimendsts;
        public ushort pseekdone;
        public ulong ReadScanLBA;
        public ushort ODCRdScanPeriod;
        public ulong rtcRdScanPeriod;
        public byte ODCRdScanStatus;
        public ushort IopsPeriod;
        public ulong PFADRdBlkSumL;
        public ulong PFADRdBlkSumH;
        public ulong PFADWrBlkSumL;
        public ulong PFADWrBlkSumH;
        public ulong PFADSeekSumL;
        public ulong PFADSeekSumH;
        public ushort SaveSTCurSeg;
        public byte SaveSTStatus;
        public byte Reserve1;
        public byte PFADCmdTOWst;
        public ushort PFADRdErrCnt;
        public ushort PFADRdErrCntOC;
        public ushort PFADWrErrCnt;
        public ushort PFADWrErrCntOC;
        public ushort PFADUncErrCnt;
        public ushort PFADRptUncCnt;
        public ushort[] PFADCmdTO;
        public ushort PFADCmdToCmdCnt;
        public ushort PFADCmdToCnt;
        public ushort PFADCmdTO5SecCnt;
        public ushort PFADCmdTO7SecCnt;
        public ushort PFADRcvdSeccCnt;
        public ushort PFADunRcvdSeccCnt;
        public ushort PFADOaaRcvdSeccCnt;
        public ulong SeqRdBlksODhp;
        public ulong SeqRdBlksIDhp;
        public ulong SeqRdBlksMFThp;
        public ushort ChkRsHours;
        public ushort ChkRsLBARange;
        public ushort ODCdelayDefault;
        public ulong ODCdelayPORDefault;
        public ushort ODCdelayCmdDefault;
        public ulong ODCLastCompHour;
        public ushort SMARTPreservedSts;
        public ulong PwCycleCnt;
        public ulong STStopCnt;
        public ulong PorHrs1;
        public ushort PorHrs2;
        public ulong LoadHr;
        public ushort LoadSecnt;
        public ulong LoadUnloadCnt;
        public ulong PwOffRetractCnt;
        public ushort LowestTemp;
        public ushort HighestTemp;
        public ushort GrossSeekErrCnt;
        public ulong GrossSeekCnt;
        public ushort GrossLoadErrCnt;
        public ulong GrossLoadCnt;
        public ushort GrossSpinUpErroCnt;
        public ulong GrossSpinUpCnt;
        public ushort TrackErrCnt;
        public ushort SAOverrunCnt;
        public ushort PolarityFlipCnt;
        public ushort CumulUnlockCnt1;
        public ushort CumulUnlockCnt0;
        public ushort CumulMisRdCnt1;
        public ushort CumulMisRdCnt0;
        public ushort RevCntPart1;
        public ushort RevCntPart0;
        public byte Reserve2;
        public byte PFADTemp;
        public byte NotUsed;
        public ushort PFADAirflowHighCnt;
        public ulong PFADMOHour;
        public ushort PFADMOSec;

        /// <summary>
        /// Returns every field to zero and reallocates every array. The instance can then be
        /// refilled without stale readings left over from a previous drive.
        /// </summary>
        public void Reset()
        {
            this.Header = "";
            this.SmartStatus = 0;
            this.SMARTRevs = 0;
            // Assigning a new struct zeroes the scalars but leaves Reserved null. The Reset call
            // that follows is what allocates the array, so the two lines must stay in this order.
            this.Thresholds = new VNFThresholdValues();
            // Calling Reset through this.Thresholds changes the field in place, because it is a
            // field access and not a copy. Going through a local copy would leave this field
            // untouched.
            this.Thresholds.Reset();
            // The same two-step pattern as Thresholds: the assignment clears the values, then
            // Reset allocates Reserved.
            this.AttrFlagEnt = new VNFAttributeFlagEntries();
            this.AttrFlagEnt.Reset();
            this.WstValforReasCnt = 0;
            this.WstValforThroughput = 0;
            this.WstValforSeekTime = 0;
            // A new ushort[3] starts with all elements at 0. Earlier copies of this record keep
            // the arrays they already hold.
            this.CumulSpinuprawCnt = new ushort[3];
            this.SpinUpCntinPart0 = 0;
            this.LastSpinUptime = 0;
            this.WstValforSpinUp = 0;
            this.SpinUpRefVal = 0;
            this.CumulSpinUpRetrycnt = new ushort[3];
            this.SpinUpCntinPart1 = 0;
            this.LastRetryCnt = 0;
            this.WstValforSpinUpRetry = 0;
            this.CumulRdErrCnt = new ushort[3];
            this.ofblksRdinPart0 = 0;
            this.WstValforRdErrRate = 0;
            this.CumulSeekErrCnt = new ushort[3];
            this.ofSeekCntinPart0 = 0;
            this.WstValforSeekErrate = 0;
            this.CumulCRCErrCnt = new ushort[3];
            this.ofBlksUltraDMAinPart0 = 0;
            this.WstValforCRCErr = 0;
            this.TotalofCRCErr = 0;
            this.CRCErrFlag = 0;
            this.WstforPendSecorCnt = 0;
            this.RdScanUncorErrCnt = 0;
            this.WstforRdScanUncor = 0;
            this.WstforHeadAMP = 0;
            this.WstforTemp = 0;
            this.ODCStatus = 0;
            this.WstforRealEvt = 0;
            this.ODCRuntime = 0;
            this.ODCSeekTime = 0;
            this.ODCRdScantime = 0;
            this.ReftimeforODCRdScan = 0;
            this.ReftimeforShortSelftest = 0;
            this.ReftimeforExtendSelftest = 0;
            this.PORECCStatus1 = 0;
            this.PORECCStatus2 = 0;
            this.PORECCPwCycleCnt = 0;
            this.PORECCCnt = 0;
            this.ofEmergencyUnload = 0;
            this.PushOuterCnt = 0;
            this.CumulLoadRetryCnt = new ushort[3];
            this.ofLoadCntinPart0 = 0;
            this.LastLoadRetryCnt = 0;
            this.WstValforLoadRetryCnt = 0;
            this.CumulLoadCnt = new ushort[3];
            this.LastLoadinttime = 0;
            this.WstValforLoadingTime = 0;
            this.ODCCapabirity = 0;
            this.ECCHostCrctCnt = 0;
            this.ECCHostLBAErrCnt = 0;
            this.ECCHostUncorErrCnt = 0;
            this.ECCHostUrcvdEventCnt = 0;
            this.ECCDevErrInRw_erhCnt = 0;
            this.ECCDevRcvdEventCnt = 0;
            this.ECCDevUrcvdEventCnt = 0;
            this.ECCDevForceWrtEventCnt = 0;
            this.VCOResetCount = 0;
            this.SelfResetCount = 0;
            this.FROMCrctCnt = 0;
            this.FROMLatestCrctData = 0;
            this.FROMLatestCrctLocation = 0;
            this.ErrlogRefHrforDELLDST = 0;
            this.RndRdreftimeforDELLDST = 0;
            this.ServoMarkrefforDELLDST = 0;
            this.GrayCoderefforDELLDST = 0;
            this.DELLDSTCurSeg = 0;
            this.rtcsaveRndRdST = 0;
            this.sttimendsts = 0;
            this.pseekdone = 0;
            this.ReadScanLBA = 0;
            this.ODCRdScanPeriod = 0;
            this.rtcRdScanPeriod = 0;
            this.ODCRdScanStatus = 0;
            this.IopsPeriod = 0;
            this.PFADRdBlkSumL = 0;
            this.PFADRdBlkSumH = 0;
            this.PFADWrBlkSumL = 0;
            this.PFADWrBlkSumH = 0;
            this.PFADSeekSumL = 0;
            this.PFADSeekSumH = 0;
            this.SaveSTCurSeg = 0;
            this.SaveSTStatus = 0;
            this.Reserve1 = 0;
            this.PFADCmdTOWst = 0;
            this.PFADRdErrCnt = 0;
            this.PFADRdErrCntOC = 0;
            this.PFADWrErrCnt = 0;
            this.PFADWrErrCntOC = 0;
            this.PFADUncErrCnt = 0;
            this.PFADRptUncCnt = 0;
            // PFADCmdTO is also fixed at 3 elements. The same index bounds apply as for the
            // cumulative counters.
            this.PFADCmdTO = new ushort[3];
            this.PFADCmdToCmdCnt = 0;
            this.PFADCmdToCnt = 0;
            this.PFADCmdTO5SecCnt = 0;
            this.PFADCmdTO7SecCnt = 0;
            this.PFADRcvdSeccCnt = 0;
            this.PFADunRcvdSeccCnt = 0;
            this.PFADOaaRcvdSeccCnt = 0;
            this.SeqRdBlksODhp = 0;
            this.SeqRdBlksIDhp = 0;
            this.SeqRdBlksMFThp = 0;
            this.ChkRsHours = 0;
            this.ChkRsLBARange = 0;
            this.ODCdelayDefault = 0;
            this.ODCdelayPORDefault = 0;
            this.ODCdelayCmdDefault = 0;
            this.ODCLastCompHour = 0;
            this.SMARTPreservedSts = 0;
            this.PwCycleCnt = 0;
            this.STStopCnt = 0;
            this.PorHrs1 = 0;
            this.PorHrs2 = 0;
            this.LoadHr = 0;
            this.LoadSecnt = 0;
            this.LoadUnloadCnt = 0;
            this.PwOffRetractCnt = 0;
            this.LowestTemp = 0;
            this.HighestTemp = 0;
            this.GrossSeekErrCnt = 0;
            this.GrossSeekCnt = 0;
            this.GrossLoadErrCnt = 0;
            this.GrossLoadCnt = 0;
            this.GrossSpinUpErroCnt = 0;
            this.GrossSpinUpCnt = 0;
            this.TrackErrCnt = 0;
            this.SAOverrunCnt = 0;
            this.PolarityFlipCnt = 0;
            this.CumulUnlockCnt1 = 0;
            this.CumulUnlockCnt0 = 0;
            this.CumulMisRdCnt1 = 0;
            this.CumulMisRdCnt0 = 0;
            this.RevCntPart1 = 0;
            this.RevCntPart0 = 0;
            this.Reserve2 = 0;
            this.PFADTemp = 0;
            this.NotUsed = 0;
            this.PFADAirflowHighCnt = 0;
            this.PFADMOHour = 0;
            this.PFADMOSec = 0;
            return;
        }
    }
    /// <summary>
    /// Threshold bytes for the PathFinder family. The layout differs from the Vancouver5 set: it
    /// has no end-to-end, uncorrectable, timeout, airflow or flash entries, and its three reserved
    /// bytes are scalar fields, not an array. A default instance is therefore already fully usable,
    /// with nothing left null.
    /// </summary>
    public struct PFThresholdValues
    {
        public byte RdErrRate;
        public byte ThroughputDurODC;
        public byte SpinUpTime;
        public byte STStopCnt;
        public byte ReasSecCnt;
        public byte SeekErrRate;
        public byte SeekTimeDurODC;
        public byte PORHour;
        public byte SpinRetryCnt;
        public byte PwcycleCnt;
        public byte PwoffRetCnt;
        public byte LoadcycleCnt;
        public byte Temp;
        public byte RealEvtCnt;
        public byte PendingSecCnt;
        public byte UncSecCntDurRdScan;
        public byte UltraDMACRCErrCnt;
        public byte SpindleRunCur;
        public byte GrossSeekErrCnt;
        public byte GrossLoadErrCnt;
        public byte GrossSpinUpErrCnt;
        public byte ServoRelUnExpErrCnt;
        public byte UnlockMisRdCnt;
        public byte LoadHours;
        public byte LoadRetries;
        public byte LoadinTime;
        public byte GMRHeadAmp;
        /// <summary>
        /// Reserved1 to Reserved3 are plain fields, so copying this struct copies them too, with no
        /// sharing between copies.
        /// </summary>
        public byte Reserved1;
        public byte Reserved2;
        public byte Reserved3;

        /// <summary>
        /// Sets all thresholds and the three reserved bytes to 0. Every field here is a value type,
        /// so calling this on a default instance changes nothing.
        /// </summary>
        public void Reset()
        {
            RdErrRate = 0;
            ThroughputDurODC = 0;
            SpinUpTime = 0;
            STStopCnt = 0;
            ReasSecCnt = 0;
            SeekErrRate = 0;
            SeekTimeDurODC = 0;
            PORHour = 0;
            SpinRetryCnt = 0;
            PwcycleCnt = 0;
            PwoffRetCnt = 0;
            LoadcycleCnt = 0;
            Temp = 0;
            RealEvtCnt = 0;
            PendingSecCnt = 0;
            UncSecCntDurRdScan = 0;
            UltraDMACRCErrCnt = 0;
            SpindleRunCur = 0;
            GrossSeekErrCnt = 0;
            GrossLoadErrCnt = 0;
            GrossSpinUpErrCnt = 0;
            ServoRelUnExpErrCnt = 0;
            UnlockMisRdCnt = 0;
            LoadHours = 0;
            LoadRetries = 0;
            LoadinTime = 0;
            GMRHeadAmp = 0;
            Reserved1 = 0;
            Reserved2 = 0;
            Reserved3 = 0;
            return;
        }
    }
    /// <summary>
    /// Attribute flag words for the PathFinder family. Every entry is ushort, unlike the Vancouver5
    /// flags, which mix byte and ushort sizes.
    /// </summary>
    public struct PFAttributeFlagEntries
    {
        public ushort RdErrRate;
        public ushort ThroughputDurODC;
        public ushort SpinUpTime;
        public ushort STStopCnt;
        public ushort ReasSecCnt;
        public ushort SeekErrRate;
        public ushort SeekTimeDurODC;
        public ushort PORHour;
        public ushort SpinRetryCnt;
        public ushort PwcycleCnt;
        public ushort PwoffRetCnt;
        public ushort LoadcycleCnt;
        public ushort Temp;
        public ushort RealEvtCnt;
        public ushort PendingSecCnt;
        public ushort UncSecCntDurRdScan;
        public ushort UltraDMACRCErrCnt;
        public ushort SpindleRunCur;
        public ushort GrossSeekErrCnt;
        public ushort GrossLoadErrCnt;
        public ushort GrossSpinUpErrCnt;
        public ushort ServoRelUnExpErrCnt;
        public ushort UnlockMisRdCnt;
        public ushort LoadHours;
        public ushort LoadRetries;
        public ushort LoadinTime;
        public ushort GMRHeadAmp;
        public ushort Reserved1;
        public ushort Reserved2;
        public ushort Reserved3;

        /// <summary>
        /// Clears every flag and reserved word to 0. No arrays are involved, so this struct holds
        /// no shared state across copies.
        /// </summary>
        public void Reset()
        {
            RdErrRate = 0;
            ThroughputDurODC = 0;
            SpinUpTime = 0;
            STStopCnt = 0;
            ReasSecCnt = 0;
            SeekErrRate = 0;
            SeekTimeDurODC = 0;
            PORHour = 0;
            SpinRetryCnt = 0;
            PwcycleCnt = 0;
            PwoffRetCnt = 0;
            LoadcycleCnt = 0;
            Temp = 0;
            RealEvtCnt = 0;
            PendingSecCnt = 0;
            UncSecCntDurRdScan = 0;
            UltraDMACRCErrCnt = 0;
            SpindleRunCur = 0;
            GrossSeekErrCnt = 0;
            GrossLoadErrCnt = 0;
            GrossSpinUpErrCnt = 0;
            ServoRelUnExpErrCnt = 0;
            UnlockMisRdCnt = 0;
            LoadHours = 0;
            LoadRetries = 0;
            LoadinTime = 0;
            GMRHeadAmp = 0;
            Reserved1 = 0;
            Reserved2 = 0;
            Reserved3 = 0;
        }
    }
    /// <summary>
    /// Full health record for a PathFinder drive. Its field order differs from the Vancouver5
    /// record: the power and start/stop counts come early, and AttrFlagEnt and SMARTRevs come last.
    /// Code that parses it must follow this declaration order, not the Vancouver5 one.
    /// </summary>
    public struct PathFinderSMARTRawData
    {
        /// <summary>
        /// After Reset this is an empty string, never null.
        /// </summary>
        public string Header;
        public ushort SmartStatus;
        public PFThresholdValues Thresholds;
        public ulong PwCycleCnt;
        public ulong STStopCnt;
        public byte WstValforReasCnt;
        public byte WstValforThroughput;
        public byte WstValforSeekTime;
        /// <summary>
        /// As in the Vancouver5 record, Reset gives each cumulative array exactly 3 elements, so
        /// valid indexes are 0 to 2. Before Reset these arrays are null.
        /// </summary>
        public ushort[] CumulSpinuprawCnt;
        public ushort SpinUpCntinPart0;
        public ushort LastSpinUpTime;
        public byte WstValforSpinUp;
        public ushort SpinUpRefVal;
        public ushort[] CumulSpinUpRetrycnt;
        public ushort SpinUpCntinPart1;
        public ushort LastRetryCnt;
        public byte WstValforSpinUpRetry;
        public ushort[] CumulRdErrCnt;
        public ulong ofblksRdinPart0;
        public byte WstValforRdErrRate;
        public ushort[] CumulSeekErrCnt;
        public ulong ofSeekCntinPart0;
        public byte WstValforSeekErrate;
        public ushort[] CumulCRCErrCnt;
        public ulong ofBlksUltraDMAinPart0;
        public byte WstValforCRCErr;
        public ulong TotalofCRCErr;
        public byte CRCErrFlag;
        public ulong PorHrs1;
        public ushort PorHrs2;
        public byte WstforPendingSecorCnt;
        public ulong RdScanUncorErrCnt;
        public byte WstforRdScanUncor;
        public byte WstforHeadAMP;
        public byte WstforTemp;
        public ushort ODCStatus;
        public byte WstforRealEvt;
        public ushort ODCRunTime;
        public ushort ODCSeekTime;
        public ushort ODCRdScanTime;
        public ushort RefTimeforODCRdScan;
        public ushort RefTimeforShortSelftest;
        public ushort RefTimeforExtendSelftest;
        public ushort PORECCStatus1;
        public ushort PORECCStatus2;
        public ulong PORECCPwCycleCnt;
        public ushort PORECCCnt;
        public ulong LoadHr;
        public ushort LoadSecnt;
        public ulong LoadUnloadCnt;
        public ulong PwOffRetractCnt;
        public ushort ofEmergencyUnload;
        public ushort PushOuterCnt;
        public ushort[] CumulLoadRetryCnt;
        public ushort ofLoadCntinPart0;
        public ushort LastLoadRetryCnt;
        public byte WstValforLoadRetryCnt;
        public ushort[] CumulLoadCnt;
        public ushort LastLoadintTime;
        public byte WstValforLoadingTime;
        public ushort LowestTemp;
        public ushort HighestTemp;
        public ushort ODCCapabirity;
        public ushort GrossSeekErrCnt;
        public ulong GrossSeekCnt;
        public ushort GrossLoadErrCnt;
        public ulong GrossLoadCnt;
        public ushort GrossSpinUpErrCnt;
        public ulong GrossSpinUpCnt;
        public ushort TrackErrCnt;
        public ushort SAOverrunCnt;
        public ushort PolarityFlipCnt;
        public ushort CumulUnlockCnt1;
        public ushort CumulUnlockCnt0;
        public ushort CumulMisRdCnt1;
        public ushort CumulMisRdCnt0;
        public ushort RevolutionCntPart1;
        public ushort RevolutionCntPart0;
        public byte SysECCOntheFlyCorectCnt;
        public byte SysECCLBAErrCnt;
        public byte SysECCUncorErrCnt;
        public ushort VCOResetCnt;
        public byte RelfResetCnt;
        public ushort ErrlogRefHourforDELLDST;
        public ushort RndRdrefTimeforDELLDST;
        public ushort ServoMarkrefforDELLDST;
        public ushort GrayCoderefforDELLDST;
        public ushort DELLDSTCurSeg;
        public ulong rtcsaveRndRdST;
        public byte Reserve;
        /// <summary>
        /// AttrFlagEnt holds only value-type fields, so copying the record fully duplicates the
        /// flags.
        /// </summary>
        public PFAttributeFlagEntries AttrFlagEnt;
        public ushort SMARTRevs;

        /// <summary>
        /// Zeroes every scalar and gives each array a new 3-element buffer. Run this before loading
        /// each new reading so that no counters carry over.
        /// </summary>
        public void Reset()
        {
            this.Header = "";
            this.SmartStatus = 0;
            // A new PFThresholdValues is already all zero. The Reset call that follows leaves it
            // unchanged but keeps the same pattern as the other sub-structs.
            this.Thresholds = new PFThresholdValues();
            this.Thresholds.Reset();
            this.PwCycleCnt = 0;
            this.STStopCnt = 0;
            this.WstValforReasCnt = 0;
            this.WstValforThroughput = 0;
            this.WstValforSeekTime = 0;
            this.CumulSpinuprawCnt = new ushort[3];
            this.SpinUpCntinPart0 = 0;
            this.LastSpinUpTime = 0;
            this.WstValforSpinUp = 0;
            this.SpinUpRefVal = 0;
            this.CumulSpinUpRetrycnt = new ushort[3];
            this.SpinUpCntinPart1 = 0;
            this.LastRetryCnt = 0;
            this.WstValforSpinUpRetry = 0;
            this.CumulRdErrCnt = new ushort[3];
            this.ofblksRdinPart0 = 0;
            this.WstValforRdErrRate = 0;
            this.CumulSeekErrCnt = new ushort[3];
            this.ofSeekCntinPart0 = 0;
            this.WstValforSeekErrate = 0;
            this.CumulCRCErrCnt = new ushort[3];
            this.ofBlksUltraDMAinPart0 = 0;
            this.WstValforCRCErr = 0;
            this.TotalofCRCErr = 0;
            this.CRCErrFlag = 0;
            this.PorHrs1 = 0;
            this.PorHrs2 = 0;
            this.WstforPendingSecorCnt = 0;
            this.RdScanUncorErrCnt = 0;
            this.WstforRdScanUncor = 0;
            this.WstforHeadAMP = 0;
            this.WstforTemp = 0;
            this.ODCStatus = 0;
            this.WstforRealEvt = 0;
            this.ODCRunTime = 0;
            this.ODCSeekTime = 0;
            this.ODCRdScanTime = 0;
            this.RefTimeforODCRdScan = 0;
            this.RefTimeforShortSelftest = 0;
            this.RefTimeforExtendSelftest = 0;
            this.PORECCStatus1 = 0;
            this.PORECCStatus2 = 0;
            this.PORECCPwCycleCnt = 0;
            this.PORECCCnt = 0;
            this.LoadHr = 0;
            this.LoadSecnt = 0;
            this.LoadUnloadCnt = 0;
            this.PwOffRetractCnt = 0;
            this.ofEmergencyUnload = 0;
            this.PushOuterCnt = 0;
            this.CumulLoadRetryCnt = new ushort[3];
            this.ofLoadCntinPart0 = 0;
            this.LastLoadRetryCnt = 0;
            this.WstValforLoadRetryCnt = 0;
            this.CumulLoadCnt = new ushort[3];
            this.LastLoadintTime = 0;
            this.WstValforLoadingTime = 0;
            this.LowestTemp = 0;
            this.HighestTemp = 0;
            this.ODCCapabirity = 0;
            this.GrossSeekErrCnt = 0;
            this.GrossSeekCnt = 0;
            this.GrossLoadErrCnt = 0;
            this.GrossLoadCnt = 0;
            this.GrossSpinUpErrCnt = 0;
            this.GrossSpinUpCnt = 0;
            this.TrackErrCnt = 0;
            this.SAOverrunCnt = 0;
            this.PolarityFlipCnt = 0;
            this.CumulUnlockCnt1 = 0;
            this.CumulUnlockCnt0 = 0;
            this.CumulMisRdCnt1 = 0;
            this.CumulMisRdCnt0 = 0;
            this.RevolutionCntPart1 = 0;
            this.RevolutionCntPart0 = 0;
            this.SysECCOntheFlyCorectCnt = 0;
            this.SysECCLBAErrCnt = 0;
            this.SysECCUncorErrCnt = 0;
            this.VCOResetCnt = 0;
            this.RelfResetCnt = 0;
            this.ErrlogRefHourforDELLDST = 0;
            this.RndRdrefTimeforDELLDST = 0;
            this.ServoMarkrefforDELLDST = 0;
            this.GrayCoderefforDELLDST = 0;
            this.DELLDSTCurSeg = 0;
            this.rtcsaveRndRdST = 0;
            this.Reserve = 0;
            // The flag entries are reset near the end, matching where they are declared in this
            // struct.
            this.AttrFlagEnt = new PFAttributeFlagEntries();
            this.AttrFlagEnt.Reset();
            this.SMARTRevs = 0;
            return;
        }
    }
#if PFV_THRESHOLDS_SECOND_COPY
    // PFVThresholdValues stands also in SMARTTypeDefinitions.cs, beside PathFinder2SMARTRawData
    // that uses it, with the same fields; that copy is built and this one stays out of the build.
    /// <summary>
    /// Same layout as VNFThresholdValues: the same attributes in the same order, with an 8-byte
    /// Reserved array. A default instance has Reserved null until Reset runs.
    /// </summary>
    public struct PFVThresholdValues
    {
        public byte RdErrRate;
        public byte ThroughputDurODC;
        public byte SpinUpTime;
        public byte STStopCnt;
        public byte ReasSecCnt;
        public byte SeekErrRate;
        public byte SeektimeDurODC;
        public byte PORHr;
        public byte SpinRetryCnt;
        public byte PwcycleCnt;
        public byte EndtoEndErrCnt;
        public byte ReportedUncorrectableErrs;
        public byte CommandTimeOut;
        public byte AirflowTemprature;
        public byte PwoffRetCnt;
        public byte LoadcycleCnt;
        public byte Temp;
        public byte RealEvtCnt;
        public byte PendSecCnt;
        public byte UnSecCntDurRDScan;
        public byte UltraDMACRCErrCnt;
        public byte SpindleRunCurrent;
        public byte GrossSeekErrCnt;
        public byte GrossLoadErrCnt;
        public byte GrossSpinUpErrCnt;
        public byte ServoRelUnExpErrCnt;
        public byte UnlockMisRdCnt;
        public byte FlashROMECCCrct;
        public byte LoadHrs;
        public byte LoadRetries;
        public byte LoadinTime;
        public byte GMRHeadAmp;
        /// <summary>
        /// Reserved is shared by reference between copies of this struct. Reset replaces it with a
        /// new array and does not clear the old one.
        /// </summary>
        public byte[] Reserved;

        /// <summary>
        /// Clears every threshold and allocates a new 8-byte Reserved array. The array is never
        /// null after this call.
        /// </summary>
        public void Reset()
        {
            RdErrRate = 0;
            ThroughputDurODC = 0;
            SpinUpTime = 0;
            STStopCnt = 0;
            ReasSecCnt = 0;
            SeekErrRate = 0;
            SeektimeDurODC = 0;
            PORHr = 0;
            SpinRetryCnt = 0;
            PwcycleCnt = 0;
            EndtoEndErrCnt = 0;
            ReportedUncorrectableErrs = 0;
            CommandTimeOut = 0;
            AirflowTemprature = 0;
            PwoffRetCnt = 0;
            LoadcycleCnt = 0;
            Temp = 0;
            RealEvtCnt = 0;
            PendSecCnt = 0;
            UnSecCntDurRDScan = 0;
            UltraDMACRCErrCnt = 0;
            SpindleRunCurrent = 0;
            GrossSeekErrCnt = 0;
            GrossLoadErrCnt = 0;
            GrossSpinUpErrCnt = 0;
            ServoRelUnExpErrCnt = 0;
            UnlockMisRdCnt = 0;
            FlashROMECCCrct = 0;
            LoadHrs = 0;
            LoadRetries = 0;
            LoadinTime = 0;
            GMRHeadAmp = 0;
            // After this line Reserved always has length 8. Any code that reads it should use that
            // length.
            Reserved = new byte[8];
            for (int index = 0; index < 8; index++)
            {
                Reserved[index] = 0;
            }
            return;
        }

    }
#endif
}
