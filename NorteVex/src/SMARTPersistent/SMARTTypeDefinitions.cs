/*
 * Declares plain value-type containers for SMART data, in three families of types: PFV, KR and
 * GMK. Each family pairs a threshold struct with one byte per attribute and an attribute-flag
 * struct with mostly UInt16 entries. The PathFinder2SMARTRawData and KurofuneSMARTRawData records
 * embed one threshold struct and one flag struct each, alongside many counters. No member here
 * parses, reads or computes anything; each struct only stores values and offers a Reset method.
 * Reset zeroes the scalars and allocates fresh arrays, so array fields stay null until Reset runs.
 * The raw-data Reset methods cascade into the nested structs' Reset.
 */
using System;
using System.Runtime;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// definition of PathFinder2 Thresholds.
    /// </summary>
    public struct PFVThresholdValues
    {
        /// <summary>
        /// Every threshold field is a single byte, so each value lies in 0 to 255. After Reset a
        /// zero cannot be told apart from a threshold that really was zero.
        /// </summary>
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
        /// This array is null in a default or newly constructed instance, because new
        /// PFVThresholdValues() zeroes only the scalars. Only Reset allocates it, with eight zero
        /// bytes, so indexing it before Reset throws NullReferenceException.
        /// </summary>
        public byte[] Reserved; //08

        /// <summary>
        /// Reset changes the struct in place, so it must be called on the stored variable, such as
        /// a record's Thresholds field. Calling it on a copy, for example a local made with var t =
        /// raw.Thresholds, leaves the original untouched.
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
            // A new array is assigned instead of clearing the old one. Any earlier copy of this
            // struct still points at the previous array and keeps its bytes.
            Reserved = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
        }


    }

    /// <summary>
    /// definition of PathFinder SMART Attribute
    /// </summary>
    public struct PFVAttributeFlagEntries
    {
        /// <summary>
        /// Each flag entry is a UInt16 holding 0 to 65535, twice as wide as the matching threshold
        /// byte in PFVThresholdValues.
        /// </summary>
        public UInt16 RdErrRate;
        public UInt16 ThroughputDurODC;
        public UInt16 SpinUpTime;
        public UInt16 STStopCnt;
        public UInt16 ReasSecCnt;
        public UInt16 SeekErrRate;
        public UInt16 SeektimeDurODC;
        public UInt16 PORHr;
        public UInt16 SpinRetryCnt;
        public UInt16 PwCycleCnt;
        /// <summary>
        /// These four entries are Byte while their neighbours are UInt16. A UInt16 source needs an
        /// explicit cast, and an unchecked cast keeps only the low eight bits: 0x1234 becomes 0x34.
        /// </summary>
        public Byte EndtoEndErrCnt;
        public Byte ReportedUncorrectableErrs;
        public Byte CommandTimeOut;
        public Byte AirflowTemprature;
        public UInt16 PwOffRetCnt;
        public UInt16 LoadcycleCnt;
        public UInt16 Temp;
        public UInt16 RealEvtCnt;
        public UInt16 PendSecCnt;
        public UInt16 UncSecCntDurRdScan;
        public UInt16 UltraDMACRCErrCnt;
        public UInt16 SpindleRunCurrent;
        public UInt16 GrossSeekErrCnt;
        public UInt16 GrossLoadErrCnt;
        public UInt16 GrossSpinUpErrCnt;
        public UInt16 ServoRelUnExpErrCnt;
        public UInt16 UnlockMisRdCnt;
        public UInt16 FlashROMECCCrct;
        public UInt16 LoadHrs;
        public UInt16 LoadRetries;
        public UInt16 LoadinTime;
        public UInt16 GMRHeadAmp;
        /// <summary>
        /// Null until Reset runs. Reset then gives it eight zero elements.
        /// </summary>
        public byte[] Reserved;

        /// <summary>
        /// Zeroes every scalar and replaces Reserved with a new array. As with the threshold
        /// struct, it must be called on the field itself, not on a copy.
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
            // A freshly allocated byte array already holds zeros, so after this loop the array has
            // the same eight zero bytes the array initializer produces in the GMK Reset methods.
            for (int i = 0; i < 8; i++)
            {
                Reserved[i] = 0;
            }
        }

    } // PFVAttributeFlagEntries

    /// <summary>
    /// Definition of PathFinder2 SMART Raw Data
    /// </summary>
    public struct PathFinder2SMARTRawData
    {

        /// <summary>
        /// Null in a default instance until Reset assigns it.
        /// </summary>
        public String Header;                     // "RTI_QBM"
        public UInt16 SmartStatus;                // 0 - Not Support, 1 -Support and Enable

        public UInt16 SMARTRevs;                 // ex: 2.60 was 206H

        /// <summary>
        /// Both nested structs are stored inline. Copying the whole record copies their scalar
        /// fields, but their Reserved arrays are shared by reference between the copies until one
        /// side calls Reset again.
        /// </summary>
        public PFVThresholdValues Thresholds;//28
        public PFVAttributeFlagEntries AttrFlagEnt; //32 

        public byte WstValforReasCnt;
        public byte WstValforThroughput;
        public byte WstValforSeekTime;
        /// <summary>
        /// Like every array field in this record, this stays null until Reset, which allocates
        /// three elements. Valid indexes are 0 to 2, and index 3 throws IndexOutOfRangeException.
        /// </summary>
        public UInt16[] CumulSpinuprawCnt; //08
        public UInt16 SpinUpCntEvepartition;
        public UInt16 SpinUpCntinPart0;
        public UInt16 LastSpinUptime;
        public byte WstValforSpinUp;
        public UInt16 SpinUpRefVal;
        public UInt16[] CumulSpinUpRetrycnt;//08
        public UInt16 SpinUpCntinPart1;
        public UInt16 LastRetryCnt;
        public byte WstValforSpinUpRetry;
        public UInt16[] CumulRdErrCnt; //08
        /// <summary>
        /// The cumulative counters in this block are UInt64 scalars, so unlike the three-element
        /// arrays they need no allocation and read as zero even before Reset.
        /// </summary>
        public UInt64 ofblksRdinPart0; //Cumulaltive
        public byte WstValforRdErrRate;
        public UInt16[] CumulSeekErrCnt;           // formatted number of Cumulative Seeks //08    
        public UInt64 ofSeekCntinPart0;
        public byte WstValforSeekErrate;
        public UInt16[] CumulCRCErrCnt; //08
        public UInt64 ofBlksUltraDMAinPart0;
        public byte WstValforCRCErr;
        /// <summary>
        /// Stored as UInt64 next to the UInt16 arrays above. No member here relates this total to
        /// the array entries.
        /// </summary>
        public UInt64 TotalofCRCErr;
        public byte CRCErrFlag;
        public byte WstforPendSecorCnt;
        public UInt64 RdScanUncorErrCnt;
        public byte WstforRdScanUncor;
        public byte WstforHeadAMP;
        public byte WstforTemp;
        /// <summary>
        /// ODC status, runtime and reference-time fields are plain UInt16 values. The struct
        /// imposes no range on them beyond 0 to 65535.
        /// </summary>
        public UInt16 ODCStatus;
        public byte WstforRealEvt;
        public UInt16 ODCRuntime;
        public UInt16 ODCSeekTime;
        public UInt16 ODCRdScantime;
        public UInt16 ReftimeforODCRdScan;
        public UInt16 ReftimeforShortSelftest;
        public UInt16 ReftimeforExtendSelftest;
        public UInt16 PORECCStatus1;
        public UInt16 PORECCStatus2;
        public UInt64 PORECCPwCycleCnt;
        public UInt16 PORECCCnt;
        public UInt16 ofEmergencyUnload;
        public UInt16 PushOuterCnt;
        public UInt16[] CumulLoadRetryCnt;//08
        public UInt16 ofLoadCntinPart0; //Cumulaltive
        public UInt16 LastLoadRetryCnt;
        public byte WstValforLoadRetryCnt;
        public UInt16[] CumulLoadCnt;//08
        public UInt16 LastLoadinttime;
        public byte WstValforLoadingTime;
        public UInt16 ODCCapabirity;
        public byte ECCHostCrctCnt;
        public byte ECCHostLBAErrCnt;
        public byte ECCHostUncorErrCnt;
        public byte ECCHostUrcvdEventCnt;
        public byte ECCDevErrInRw_erhCnt;
        public byte ECCDevRcvdEventCnt;
        public byte ECCDevUrcvdEventCnt;
        public byte ECCDevForceWrtEventCnt;
        public UInt16 VCOResetCount;
        public byte SelfResetCount;
        public UInt16 FROMCrctCnt;
        public UInt16 FROMLatestCrctData;
        public UInt16 FROMLatestCrctLocation;
        public UInt16 ErrlogRefHrforDELLDST;
        public UInt16 RndRdreftimeforDELLDST;
        public UInt16 ServoMarkrefforDELLDST;
        public UInt16 GrayCoderefforDELLDST;
        public UInt16 DELLDSTCurSeg;
        public UInt64 rtcsaveRndRdST;
        public UInt16 sttimendsts;                 // Status of Sequential TORRITIX diagnostic
        public UInt16 pseekdone;                   // Priority Check position
        public UInt64 ReadScanLBA;
        public UInt16 ODCRdScanPeriod;
        public UInt64 rtcRdScanPeriod;
        public Byte ODCRdScanStatus;
        public UInt16 IopsPeriod;
        /// <summary>
        /// Read, write and seek sums are each kept as a separate L and H pair of UInt64 fields.
        /// Nothing in this struct joins the halves, so any code needing one value must combine them
        /// itself.
        /// </summary>
        public UInt64 PFADRdBlkSumL;
        public UInt64 PFADRdBlkSumH;
        public UInt64 PFADWrBlkSumL;
        public UInt64 PFADWrBlkSumH;
        public UInt64 PFADSeekSumL;
        public UInt64 PFADSeekSumH;
        public UInt16 SaveSTCurSeg;
        public Byte SaveSTStatus;
        public Byte Reserve1;
        public Byte PFADCmdTOWst;
        public UInt16 PFADRdErrCnt;
        public UInt16 PFADRdErrCntOC;
        public UInt16 PFADWrErrCnt;
        public UInt16 PFADWrErrCntOC;
        public UInt16 PFADUncErrCnt;
        public UInt16 PFADRptUncCnt;
        /// <summary>
        /// Another three-element array allocated by Reset, null before it.
        /// </summary>
        public UInt16[] PFADCmdTO;//08
        public UInt16 PFADCmdToCmdCnt;
        public UInt16 PFADCmdToCnt;
        public UInt16 PFADCmdTO5SecCnt;
        public UInt16 PFADCmdTO7SecCnt;
        public UInt16 PFADRcvdSeccCnt;
        public UInt16 PFADunRcvdSeccCnt;
        public UInt16 PFADOaaRcvdSeccCnt;
        public UInt64 SeqRdBlksODhp;
        public UInt64 SeqRdBlksIDhp;
        public UInt64 SeqRdBlksMFThp;
        public UInt16 ChkRsHours;
        public UInt16 ChkRsLBARange;
        public UInt16 ODCdelayDefault;           //DataBook PUB051588
        public UInt64 ODCdelayPORDefault;
        public UInt16 ODCdelayCmdDefault;
        public UInt64 ODCLastCompHour;
        public UInt16 SMARTPreservedSts;
        /// <summary>
        /// The UInt64 field holds any four-byte count without loss. A value wider than 32 bits
        /// would simply be stored as is.
        /// </summary>
        public UInt64 PwCycleCnt;                // actually DataBook uses UInt32 (4 bytes)
        public UInt64 STStopCnt;                 // reserved 8 bytes
        /// <summary>
        /// The two parts are declared with different widths, UInt64 and UInt16. No member here
        /// combines them into one figure.
        /// </summary>
        public UInt64 PorHrs1;
        public UInt16 PorHrs2;
        public UInt64 LoadHr;
        public UInt16 LoadSecnt;
        public UInt64 LoadUnloadCnt;             // RCR50 actually uses 8 bytes
        public UInt64 PwOffRetractCnt;
        /// <summary>
        /// Lowest and highest temperatures are UInt16 and unsigned, so they cannot hold negative
        /// values.
        /// </summary>
        public UInt16 LowestTemp;
        public UInt16 HighestTemp;
        public UInt16 GrossSeekErrCnt;
        public UInt64 GrossSeekCnt;
        public UInt16 GrossLoadErrCnt;
        public UInt64 GrossLoadCnt;
        public UInt16 GrossSpinUpErroCnt;
        public UInt64 GrossSpinUpCnt;
        public UInt16 TrackErrCnt;
        public UInt16 SAOverrunCnt;
        public UInt16 PolarityFlipCnt;
        /// <summary>
        /// These counts come as paired fields with suffixes 1 and 0. The struct keeps them separate
        /// and does not merge them.
        /// </summary>
        public UInt16 CumulUnlockCnt1;
        public UInt16 CumulUnlockCnt0;
        public UInt16 CumulMisRdCnt1;
        public UInt16 CumulMisRdCnt0;
        public UInt16 RevCntPart1;
        public UInt16 RevCntPart0;
        public Byte Reserve2;
        public Byte PFADTemp;
        public Byte NotUsed;
        public UInt16 PFADAirflowHighCnt;
        public UInt64 PFADMOHour;
        public UInt16 PFADMOSec;


        /// <summary>
        /// Reset Data Value
        /// </summary>
        public void Reset() /// this should be called before reading any log page
        {
            // Assignments follow declaration order. Each scalar becomes zero, and each array
            // becomes a new three-element array.
            Header = "";                // "RTI_QBM"
            SmartStatus = 0;              // 0 - Not Support, 1 —Support and Enable            
            SMARTRevs = 0;           // ex: 2.60 was 206H
            // Constructing first and then calling Reset on the field matters. The constructor
            // alone leaves the nested Reserved array null, and Reset on the field, not on a local
            // copy, fills it in place.
            Thresholds = new PFVThresholdValues();
            Thresholds.Reset();
            AttrFlagEnt = new PFVAttributeFlagEntries();
            AttrFlagEnt.Reset();
            WstValforReasCnt = 0;
            WstValforThroughput = 0;
            WstValforSeekTime = 0;
            // A new array is created on every Reset. A copy of this record taken earlier keeps
            // referring to the old array, so its counts are not cleared.
            CumulSpinuprawCnt = new UInt16[3] { 0, 0, 0 };
            SpinUpCntEvepartition = 0;
            SpinUpCntinPart0 = 0;
            LastSpinUptime = 0;
            WstValforSpinUp = 0;
            SpinUpRefVal = 0;
            CumulSpinUpRetrycnt = new UInt16[3] { 0, 0, 0 };
            SpinUpCntinPart1 = 0;
            LastRetryCnt = 0;
            WstValforSpinUpRetry = 0;
            CumulRdErrCnt = new UInt16[3] { 0, 0, 0 };
            ofblksRdinPart0 = 0;
            WstValforRdErrRate = 0;
            CumulSeekErrCnt = new UInt16[3] { 0, 0, 0 };
            ofSeekCntinPart0 = 0;
            WstValforSeekErrate = 0;
            CumulCRCErrCnt = new UInt16[3] { 0, 0, 0 };
            ofBlksUltraDMAinPart0 = 0;
            WstValforCRCErr = 0;
            TotalofCRCErr = 0;
            CRCErrFlag = 0;
            WstforPendSecorCnt = 0;
            RdScanUncorErrCnt = 0;
            WstforRdScanUncor = 0;
            WstforHeadAMP = 0;
            WstforTemp = 0;
            ODCStatus = 0;
            WstforRealEvt = 0;
            ODCRuntime = 0;
            ODCSeekTime = 0;
            ODCRdScantime = 0;
            ReftimeforODCRdScan = 0;
            ReftimeforShortSelftest = 0;
            ReftimeforExtendSelftest = 0;
            PORECCStatus1 = 0;
            PORECCStatus2 = 0;
            PORECCPwCycleCnt = 0;
            PORECCCnt = 0;
            ofEmergencyUnload = 0;
            PushOuterCnt = 0;
            CumulLoadRetryCnt = new UInt16[3] { 0, 0, 0 };
            ofLoadCntinPart0 = 0;
            LastLoadRetryCnt = 0;
            WstValforLoadRetryCnt = 0;
            CumulLoadCnt = new UInt16[3] { 0, 0, 0 };
            LastLoadinttime = 0;
            WstValforLoadingTime = 0;
            ODCCapabirity = 0;

            ECCHostCrctCnt = 0;
            ECCHostLBAErrCnt = 0;
            ECCHostUncorErrCnt = 0;
            ECCHostUrcvdEventCnt = 0;

            ECCDevErrInRw_erhCnt = 0;
            ECCDevRcvdEventCnt = 0;
            ECCDevUrcvdEventCnt = 0;
            ECCDevForceWrtEventCnt = 0;

            VCOResetCount = 0;
            SelfResetCount = 0;

            FROMCrctCnt = 0;
            FROMLatestCrctData = 0;
            FROMLatestCrctLocation = 0;

            ErrlogRefHrforDELLDST = 0;
            RndRdreftimeforDELLDST = 0;
            ServoMarkrefforDELLDST = 0;
            GrayCoderefforDELLDST = 0;
            DELLDSTCurSeg = 0;
            rtcsaveRndRdST = 0;
            sttimendsts = 0;
            pseekdone = 0;

            ReadScanLBA = 0;
            ODCRdScanPeriod = 0;
            rtcRdScanPeriod = 0;
            ODCRdScanStatus = 0;
            IopsPeriod = 0;
            PFADRdBlkSumL = 0;
            PFADRdBlkSumH = 0;
            PFADWrBlkSumL = 0;
            PFADWrBlkSumH = 0;
            PFADSeekSumL = 0;
            PFADSeekSumH = 0;
            SaveSTCurSeg = 0;
            SaveSTStatus = 0;
            Reserve1 = 0;
            PFADCmdTOWst = 0;
            PFADRdErrCnt = 0;
            PFADRdErrCntOC = 0;
            PFADWrErrCnt = 0;
            PFADWrErrCntOC = 0;
            PFADUncErrCnt = 0;
            PFADRptUncCnt = 0;
            // PFADCmdTO is reallocated here too, so a null check is only needed on instances that
            // have never been Reset.
            PFADCmdTO = new UInt16[3] { 0, 0, 0 };
            PFADCmdToCmdCnt = 0;
            PFADCmdToCnt = 0;
            PFADCmdTO5SecCnt = 0;
            PFADCmdTO7SecCnt = 0;
            PFADRcvdSeccCnt = 0;
            PFADunRcvdSeccCnt = 0;
            PFADOaaRcvdSeccCnt = 0;
            SeqRdBlksODhp = 0;
            SeqRdBlksIDhp = 0;
            SeqRdBlksMFThp = 0;
            ChkRsHours = 0;
            ChkRsLBARange = 0;
            ODCdelayDefault = 0;
            ODCdelayPORDefault = 0;
            ODCdelayCmdDefault = 0;
            ODCLastCompHour = 0;
            SMARTPreservedSts = 0;
            PwCycleCnt = 0;
            STStopCnt = 0;
            PorHrs1 = 0;
            PorHrs2 = 0;
            LoadHr = 0;
            LoadSecnt = 0;
            LoadUnloadCnt = 0;
            PwOffRetractCnt = 0;
            LowestTemp = 0;
            HighestTemp = 0;
            GrossSeekErrCnt = 0;
            GrossSeekCnt = 0;
            GrossLoadErrCnt = 0;
            GrossLoadCnt = 0;
            GrossSpinUpErroCnt = 0;
            GrossSpinUpCnt = 0;
            TrackErrCnt = 0;
            SAOverrunCnt = 0;
            PolarityFlipCnt = 0;
            CumulUnlockCnt1 = 0;
            CumulUnlockCnt0 = 0;
            CumulMisRdCnt1 = 0;
            CumulMisRdCnt0 = 0;
            RevCntPart1 = 0;
            RevCntPart0 = 0;
            Reserve2 = 0;
            PFADTemp = 0;
            NotUsed = 0;
            PFADAirflowHighCnt = 0;
            PFADMOHour = 0;
            PFADMOSec = 0;
        }

    }  // PathFinder2SMARTRawData

    /// <summary>
    /// definition of Kurofune Thrshold Data
    /// </summary>
    public struct KRThresholdValues
    {
        /// <summary>
        /// Carries four fewer attributes than PFVThresholdValues: no end-to-end,
        /// reported-uncorrectable, command-timeout or airflow entries. It ends in two scalar
        /// reserve bytes instead of an array, so a default instance is already fully zeroed.
        /// </summary>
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
        public byte Reserved1;
        public byte Reserved2;

        /// <summary>
        /// Reset Threshold Value to Zero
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
            Reserved1 = 0;
            Reserved2 = 0;
        }


    } //  KRThresholdValues

    /// <summary>
    /// definition of Kurofune Attribute Flag
    /// </summary>
    public struct KRAttributeFlagEntries
    {
        /// <summary>
        /// All entries, including the two reserves, are UInt16. The struct mirrors
        /// KRThresholdValues field for field, without the Byte-sized entries found in the PFV and
        /// GMK flag structs.
        /// </summary>
        public UInt16 RdErrRate;
        public UInt16 ThroughputDurODC;
        public UInt16 SpinUpTime;
        public UInt16 STStopCnt;
        public UInt16 ReasSecCnt;
        public UInt16 SeekErrRate;
        public UInt16 SeektimeDurODC;
        public UInt16 PORHr;
        public UInt16 SpinRetryCnt;
        public UInt16 PwCycleCnt;
        public UInt16 PwOffRetCnt;
        public UInt16 LoadcycleCnt;
        public UInt16 Temp;
        public UInt16 RealEvtCnt;
        public UInt16 PendSecCnt;
        public UInt16 UncSecCntDurRdScan;
        public UInt16 UltraDMACRCErrCnt;
        public UInt16 SpindleRunCurrent;
        public UInt16 GrossSeekErrCnt;
        public UInt16 GrossLoadErrCnt;
        public UInt16 GrossSpinUpErrCnt;
        public UInt16 ServoRelUnExpErrCnt;
        public UInt16 UnlockMisRdCnt;
        public UInt16 FlashROMECCCrct;
        public UInt16 LoadHrs;
        public UInt16 LoadRetries;
        public UInt16 LoadinTime;
        public UInt16 GMRHeadAmp;
        public UInt16 Reserve1;
        public UInt16 Reserve2;

        /// <summary>
        /// Like KRThresholdValues.Reset, it leaves the struct equal to its default value, since
        /// every field is a scalar.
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
            Reserve1 = 0;
            Reserve2 = 0;
        }

    };   // KRAttributeFlagEntries


    /// <summary>
    /// definition of Kurofune SMART Raw Data
    /// </summary>
    public struct KurofuneSMARTRawData
    {

        /// <summary>
        /// Fields are declared in a different order than in PathFinder2SMARTRawData. Power-cycle,
        /// start-stop and power-on-hour counters come early, and the flag entries and revision sit
        /// at the end.
        /// </summary>
        public String Header;
        public UInt16 SmartStatus;
        /// <summary>
        /// The nested KR threshold struct contains no array. Copying this record duplicates it
        /// completely rather than sharing any part.
        /// </summary>
        public KRThresholdValues Thresholds;
        public UInt64 PwCycleCnt;
        public UInt64 STStopCnt;
        public byte WstValforReasCnt;
        public byte WstValforThroughput;
        public byte WstValforSeekTime;
        /// <summary>
        /// These arrays follow the same rule as in the PathFinder2 record: null until Reset, then
        /// three elements with indexes 0 to 2.
        /// </summary>
        public UInt16[]      CumulSpinuprawCnt; //08
        public UInt16   SpinUpCntinPart0;
        public UInt16   LastSpinUptime;
        public byte WstValforSpinUp;
        public UInt16   SpinUpRefVal;
        public UInt16[] CumulSpinUpRetrycnt;//08
        public UInt16   SpinUpCntinPart1;
        public UInt16   LastRetryCnt;
        public byte WstValforSpinUpRetry;
        public UInt16[] CumulRdErrCnt;  //08
        public UInt64   ofblksRdinPart0; //Cumulaltive
        public byte WstValforRdErrRate;
        public UInt16[]  CumulSeekErrCnt;          // formatted number of Cumulative Seeks  //08
        public UInt64    ofSeekCntinPart0;
        public byte WstValforSeekErrate;
        public UInt16[]  CumulCRCErrCnt;  //08
        public UInt64    ofBlksUltraDMAinPart0;
        public byte WstValforCRCErr;
        public UInt64    TotalofCRCErr;
        public byte CRCErrFlag;
        /// <summary>
        /// As in the PathFinder2 record, the two parts have different widths and are kept apart.
        /// </summary>
        public UInt64   PorHrs1;
        public UInt16   PorHrs2;
        public byte WstforPendSecorCnt;
        public UInt64   RdScanUncorErrCnt;
        public byte WstforRdScanUncor;
        public byte WstforHeadAMP;
        public byte WstforTemp;
        public UInt16 ODCStatus;
        public byte WstforRealEvt;
        public UInt16   ODCRuntime;
        public UInt16   ODCSeekTime;
        public UInt16   ODCRdScantime;
        public UInt16   ReftimeforODCRdScan;
        public UInt16   ReftimeforShortSelftest;
        public UInt16   ReftimeforExtendSelftest;
        public UInt16   PORECCStatus1;
        public UInt16   PORECCStatus2;
        public UInt64   PORECCPwCycleCnt;
        public UInt16   PORECCCnt;
        /// <summary>
        /// Load-related totals here are UInt64. ofEmergencyUnload and PushOuterCnt below are UInt16
        /// and wrap past 65535 if incremented unchecked.
        /// </summary>
        public UInt64 LoadHr;
        public UInt16 LoadSecnt;
        public UInt64 LoadUnloadCnt;
        public UInt64 PwOffRetractCnt;
        public UInt16   ofEmergencyUnload;
        public UInt16   PushOuterCnt;
        public UInt16[] CumulLoadRetryCnt;//08
        public UInt16   ofLoadCntinPart0; //Cumulaltive
        public UInt16   LastLoadRetryCnt;
        public byte WstValforLoadRetryCnt;
        public UInt16[] CumulLoadCnt;//08
        public UInt16   LastLoadinttime;
        public byte WstValforLoadingTime;
        public UInt16 LowestTemp;
        public UInt16 HighestTemp;
        public UInt16 ODCCapabirity;

        public UInt16 GrossSeekErrCnt;
        public UInt64 GrossSeekCnt;
        public UInt16 GrossLoadErrCnt;
        public UInt64 GrossLoadCnt;
        public UInt16 GrossSpinUpErroCnt;
        public UInt64 GrossSpinUpCnt;
        public UInt16 TrackErrCnt;
        public UInt16 SAOverrunCnt;
        public UInt16 PolarityFlipCnt;

        public UInt16 CumulUnlockCnt1;         // Cumulative UnLock Counts at ID, low byte
        public UInt16 CumulUnlockCnt0;         // Cumulative UnLock Counts at ID, high byte
        public UInt16 CumulMisRdCnt1;          // Cumulative Misread Counts at ID, low byte
        public UInt16 CumulMisRdCnt0;          // Cumulative Misread Counts at ID, high byte

        /// <summary>
        /// Revolution counts are split into Part1 and Part0 fields. No member here joins them.
        /// </summary>
        public UInt16 RevCntPart1;
        public UInt16 RevCntPart0;
        /// <summary>
        /// These three ECC values take the place of the FROM correction fields of the PathFinder2
        /// record. They are plain UInt16 values with no range check.
        /// </summary>
        public UInt16 ECCCrctCnt;
        public UInt16 ECCCrectedLocation;
        public UInt16 ECCCrectedData;

        public UInt16 ErrlogRefHrforDELLDST;
        public UInt16 RndRdreftimeforDELLDST;
        public UInt16 ServoMarkrefforDELLDST;
        public UInt16 GrayCoderefforDELLDST;
        public UInt16 DELLDSTCurSeg;
        public UInt64 rtcsaveRndRdST;

        public Byte Reserve;
        /// <summary>
        /// The flag entries sit at the end of this record, unlike in PathFinder2SMARTRawData. Code
        /// that copies fields between the two record types must match them by name, not by
        /// position.
        /// </summary>
        public KRAttributeFlagEntries AttrFlagEnt;  //32 
        public UInt16 SMARTRevs;            // ex: 2.60 was 206H

        /// <summary>
        /// Reset Data Value
        /// </summary>
        public void Reset() /// this should be called before reading any log page
        {
            // Assignments run in declaration order. Nested structs are replaced and then Reset,
            // and every array is reallocated with three zero elements.
            Header = "";      // "RTI_QBM"
            SmartStatus = 0;              // 0 - Not Support, 1 —Support and Enable
            // Resetting the field after new changes nothing for this all-scalar struct. The call
            // is made on the field itself, so it changes the stored value and not a copy.
            Thresholds = new KRThresholdValues();
            Thresholds.Reset();
            PwCycleCnt = 0;
            STStopCnt = 0;
            WstValforReasCnt = 0;
            WstValforThroughput = 0;
            WstValforSeekTime = 0;
            CumulSpinuprawCnt = new UInt16[3] { 0, 0, 0 };
            SpinUpCntinPart0 = 0;
            LastSpinUptime = 0;
            WstValforSpinUp = 0;
            SpinUpRefVal = 0;
            CumulSpinUpRetrycnt = new UInt16[3] { 0, 0, 0 };
            SpinUpCntinPart1 = 0;
            LastRetryCnt = 0;
            WstValforSpinUpRetry = 0;
            CumulRdErrCnt = new UInt16[3] { 0, 0, 0 };
            ofblksRdinPart0 = 0;
            WstValforRdErrRate = 0;
            CumulSeekErrCnt = new UInt16[3] { 0, 0, 0 };
            ofSeekCntinPart0 = 0;
            WstValforSeekErrate = 0;
            CumulCRCErrCnt = new UInt16[3] { 0, 0, 0 };
            ofBlksUltraDMAinPart0 = 0;
            WstValforCRCErr = 0;
            TotalofCRCErr = 0;
            CRCErrFlag = 0;
            PorHrs1 = 0;
            PorHrs2 = 0;
            WstforPendSecorCnt = 0;
            RdScanUncorErrCnt = 0;
            WstforRdScanUncor = 0;
            WstforHeadAMP = 0;
            WstforTemp = 0;
            ODCStatus = 0;
            WstforRealEvt = 0;
            ODCRuntime = 0;
            ODCSeekTime = 0;
            ODCRdScantime = 0;
            ReftimeforODCRdScan = 0;
            ReftimeforShortSelftest = 0;
            ReftimeforExtendSelftest = 0;
            PORECCStatus1 = 0;
            PORECCStatus2 = 0;
            PORECCPwCycleCnt = 0;
            PORECCCnt = 0;
            LoadHr = 0;
            LoadSecnt = 0;
            LoadUnloadCnt = 0;
            PwOffRetractCnt = 0;
            ofEmergencyUnload = 0;
            PushOuterCnt = 0;
            CumulLoadRetryCnt = new UInt16[3] { 0, 0, 0 };
            ofLoadCntinPart0 = 0;
            LastLoadRetryCnt = 0;
            WstValforLoadRetryCnt = 0;
            CumulLoadCnt = new UInt16[3] { 0, 0, 0 };
            LastLoadinttime = 0;
            WstValforLoadingTime = 0;
            LowestTemp = 0;
            HighestTemp = 0;
            ODCCapabirity = 0;
            GrossSeekErrCnt = 0;
            GrossSeekCnt = 0;
            GrossLoadErrCnt = 0;
            GrossLoadCnt = 0;
            GrossSpinUpErroCnt = 0;
            GrossSpinUpCnt = 0;
            TrackErrCnt = 0;
            SAOverrunCnt = 0;
            PolarityFlipCnt = 0;
            CumulUnlockCnt1 = 0;
            CumulUnlockCnt0 = 0;
            CumulMisRdCnt1 = 0;
            CumulMisRdCnt0 = 0;
            RevCntPart1 = 0;
            RevCntPart0 = 0;
            ECCCrctCnt = 0;
            ECCCrectedLocation = 0;
            ECCCrectedData = 0;
            ErrlogRefHrforDELLDST = 0;
            RndRdreftimeforDELLDST = 0;
            ServoMarkrefforDELLDST = 0;
            GrayCoderefforDELLDST = 0;
            DELLDSTCurSeg = 0;
            rtcsaveRndRdST = 0;
            Reserve = 0;
            // Replaced near the end of Reset, following the field's position at the end of the
            // record.
            AttrFlagEnt = new KRAttributeFlagEntries();
            AttrFlagEnt.Reset();
            SMARTRevs = 0;
        }


    } /// KurofuneSMARTRawData

    /// <summary>
    /// definition of Gemini Thresholds.
    /// </summary>
    public struct GMKThresholdValues
    {
        /// <summary>
        /// The field list matches PFVThresholdValues name for name, including the four extra
        /// attributes. Values move between the two types field by field, since they are distinct
        /// types.
        /// </summary>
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
        /// Null until Reset allocates eight zero bytes, exactly as in PFVThresholdValues.
        /// </summary>
        public byte[] Reserved; //08

        /// <summary>
        /// Zeroes the scalars and replaces Reserved. It must be called on the stored variable,
        /// because calling it on a copy resets only that copy.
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
            Reserved = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
        }

    } //GMKThresgoldvalues


    /// <summary>
    /// definition of Gemini SMART Attribute Flag
    /// </summary>
    public struct GMKAttributeFlagEntries
    {
        /// <summary>
        /// Matches PFVAttributeFlagEntries field for field, with the same mix of UInt16 entries and
        /// four Byte entries.
        /// </summary>
        public UInt16 RdErrRate;
        public UInt16 ThroughputDurODC;
        public UInt16 SpinUpTime;
        public UInt16 STStopCnt;
        public UInt16 ReasSecCnt;
        public UInt16 SeekErrRate;
        public UInt16 SeektimeDurODC;
        public UInt16 PORHr;
        public UInt16 SpinRetryCnt;
        public UInt16 PwCycleCnt;
        /// <summary>
        /// Byte-sized like their PFV counterparts, so a UInt16 value cast into them keeps only its
        /// low eight bits.
        /// </summary>
        public Byte EndtoEndErrCnt;
        public Byte ReportedUncorrectableErrs;
        public Byte CommandTimeOut;
        public Byte AirflowTemprature;
        public UInt16 PwOffRetCnt;
        public UInt16 LoadcycleCnt;
        public UInt16 Temp;
        public UInt16 RealEvtCnt;
        public UInt16 PendSecCnt;
        public UInt16 UncSecCntDurRdScan;
        public UInt16 UltraDMACRCErrCnt;
        public UInt16 SpindleRunCurrent;
        public UInt16 GrossSeekErrCnt;
        public UInt16 GrossLoadErrCnt;
        public UInt16 GrossSpinUpErrCnt;
        public UInt16 ServoRelUnExpErrCnt;
        public UInt16 UnlockMisRdCnt;
        public UInt16 FlashROMECCCrct;
        public UInt16 LoadHrs;
        public UInt16 LoadRetries;
        public UInt16 LoadinTime;
        public UInt16 GMRHeadAmp;
        /// <summary>
        /// Null in a default instance. Reset gives it eight elements.
        /// </summary>
        public byte[] Reserved;

        /// <summary>
        /// Produces the same state as PFVAttributeFlagEntries.Reset, using an array initializer
        /// instead of a loop.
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
            Reserved = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
        }
    } //GMKAttributeFlagEntries
}
