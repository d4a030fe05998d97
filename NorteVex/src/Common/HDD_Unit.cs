/*
 * Defines the drive test program's shared enums, plus one struct for per-port run state. There are
 * no methods or shared state, so nothing depends on call order. Most enums are result codes for
 * drive operations in two styles: bit codes, where several causes are ORed into one value, and
 * sequential codes, where a value names exactly one cause and must be compared by equality. Other
 * enums number drive models, product families, record origins, option steps and their error bytes,
 * reserved area tables and event codes, and two map SCSI commands and ATA IDENTIFY words. Many
 * members take implicit values, so their numbers depend on their position in the list.
 */
using System;
using System.Windows.Forms;

namespace NorteVex.Common
{
    /// <summary>
    /// Failure causes are single bits from 0x01 to 0x40, so one result can carry several: a sector
    /// read failure plus a lock failure is 0x02 | 0x20 = 0x22. NOT_START and NOT_SUPPORT sit in
    /// bits 14 and 15, clear of the failure bits. The enum has no Flags attribute, so ToString on a
    /// combined value such as 0x22 prints the number rather than member names.
    /// </summary>
    public enum SMARTRDLOGStatus : uint
    {
        PASS = 0,
        SELFTESTLOG_FAIL = 1,
        READ_LOGSECTOR_FAIL = 2,
        READ_LOGSECTOR_BUSY = 4,
        OTHER_FAIL = 8,
        UNLOCKFAIL = 0x10,
        LOCKFAIL = 0x20,
        DH_REG_FAIL = 0x40,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }

    /// <summary>
    /// Bit codes in the same style, with separate FAIL and BUSY bits for the attribute, persistent
    /// and seek error log reads. For example, 0x14 means the attribute read and the persistent read
    /// both returned busy.
    /// </summary>
    public enum SMARTATTRStatus : uint
    {
        PASS = 0,
        ATTRIBUTE_FAIL = 1,
        READ_ATTRIBUTE_FAIL = 2,
        READ_ATTRIBUTE_BUSY = 4,
        READ_PERSISTENT_FAIL = 8,
        READ_PERSISTENT_BUSY = 0x10,
        READ_SEEKERRLOG_FAIL = 0x20,
        READ_SEEKERRLOG_BUSY = 0x40,
        OTHER_FAIL = 0x80,
        UNLOCKFAIL = 0x100,
        LOCKFAIL = 0x200,
        ATI_NOT_SUPPORT = 0x400, //元027HのBIOS仕様に入っている。
        DH_REG_FAIL = 0x401,

        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000,

        FAIL_ATTR_AND_PERSIS = 0,

        FAIL_ATTR_AND_SEEKER = 0,

        FAIL_PERSIS_AND_SEEKER = 0,

        FAIL_ALL_LOG = 0,
    }

    /// <summary>
    /// Unlike the bit-coded enums, these count up from 0, so a result holds one cause only. For
    /// example, 3 is COMMAND_FAIL, not RTNSTS_FAIL combined with COMMAND_BUSY, so values must be
    /// tested by equality rather than masks.
    /// </summary>
    public enum SMARTRTNStatus : uint
    {
        PASS = 0,
        RTNSTS_FAIL = 1,
        COMMAND_BUSY = 2,
        COMMAND_FAIL = 3,
        OTHER_FAIL = 4,
        UNLOCKFAIL = 5,
        LOCKFAIL = 6,
        NOT_START = 7,
        DH_REG_FAIL = 8,
        NOT_SUPPORT = 0x8000
    }

    /// <summary>
    /// Mostly single bits covering the SMART error log read, the event log read and a second event
    /// read path, so causes can be ORed. The top three bits are DH_REG_FAIL, NOT_START and
    /// NOT_SUPPORT.
    /// </summary>
    public enum SMARTELOGStatus : uint
    {
        PASS = 0,
        SMARTELOG_FAIL = 1,
        EVENTLOG_FAIL = 2,
        EVENTREAD_FAIL = 4,
        EVENTREAD_BUSY = 5,
        COMMAND_BUSY = 8,
        COMMAND_FAIL = 0x10,
        OTHER_FAIL = 0x20,
        UNLOCKFAIL = 0x40,
        LOCKFAIL = 0x80,
        EVENTOTHER_FAIL = 0x100,
        EVENTIBMREAD_FAIL = 0x200,
        EVENTIBMREAD_BUSY = 0x400,
        EVENTIBMOTHER_FAIL = 0x800,
        ERRLOGGING_NOTSUPPORT = 0x1000,
        DH_REG_FAIL = 0x2000,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }

    /// <summary>
    /// Sequential codes 0 to 8 for a drive self-test run, one cause per result, with NOT_SUPPORT
    /// alone in bit 15.
    /// </summary>
    public enum SMARTDSTSTATUS : uint
    {
        PASS = 0,
        SELFTEST_FAIL = 1,
        SELFTEST_BUSY = 2,
        COMMAND_BUSY = 3,
        COMMAND_FAIL = 4,
        UNLOCKFAIL = 5,
        LOCKFAIL = 6,
        NOT_START = 7,
        SELFTEST_COM_FAIL = 8,
        NOT_SUPPORT = 0x8000
    }


    /// <summary>
    /// Each mode change checked gets one bit per direction, so failing both ways between normal and
    /// vendor mode reports 0x01 | 0x02 = 0x03. SMART_NOT_SUPPORTED is bit 6, not a high bit.
    /// </summary>
    public enum SMARTTestStatus : uint
    {
        PASS = 0,
        NOMAL_TO_VENDOR_ERROR = 1,
        VENDOR_TO_NOMAL_ERROR = 2,
        DISABLE_TO_ENABLE_ERROR = 4,
        ENABLE_TO_DISABLE_ERROR = 8,
        NOMAL_TO_SPECIAL_ERROR = 0x10,
        SPECIAL_TO_NOMAL_ERROR = 0x20,
        SMART_NOT_SUPPORTED = 0x40
    }


    /// <summary>
    /// Standby and idle each have a FAIL bit and a BUSY bit, so 0x05 means both failed. NOT_START
    /// is bit 14, and there is no NOT_SUPPORT member.
    /// </summary>
    public enum SPINDOWNSTATUS : uint
    {
        PASS = 0,
        STANDBY_FAIL = 1,
        STANDBY_BUSY = 2,
        IDEL_FAIL = 4,
        IDEL_BUSY = 8,
        NOT_START = 0x4000
    }


    /// <summary>
    /// Values 1 to 5 are sequential single causes; 3 means DO_NOT_CHANGE, not FAIL plus BUSY.
    /// NOT_SATA_DRIVE, NOT_START and NOT_SUPPORT occupy separate bits 13 to 15.
    /// </summary>
    public enum SETFEATURESTATUS : uint
    {
        PASS = 0x0,
        COMMAND_FAIL = 0x1,
        COMMAND_BUSY = 0x2,
        DO_NOT_CHANGE = 0x3,
        IDENT_COMMAND_FAIL = 0x4,
        IDENT_COMMAND_BUSY = 0x5,
        NOT_SATA_DRIVE = 0x2000,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }


    /// <summary>
    /// Sequential single causes from 0 to 7. Each operation has a FAIL code with its BUSY code next
    /// to it.
    /// </summary>
    public enum FormatStatus : uint
    {
        PASS = 0x0,
        FORMAT_COMMAND_FAIL = 0x1,
        FORMAT_COMMAND_BUSY = 0x2,
        OTHER_COMMAND_FAIL = 0x3,
        UNKNOWN_FAIL = 0x4,
        OTHER_COMMAND_BUSY = 0x5,
        SET_MAXADDR_FAIL = 0x6,
        SET_MAXADDR_BUSY = 0x7,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }

    /// <summary>
    /// Backed by byte and numbered implicitly from Other = 0, so Read_Hard_Error is 1 and
    /// SMART_Alert is 17. Inserting a member shifts every later value.
    /// </summary>
    public enum EventListType : byte
    {
        Other = 0x00,
        Read_Hard_Error,
        Read_Recoverd_Error,
        Write_Hard_Error,
        Write_Recoverd_Error,
        Seek_Error,
        ECC_Error,
        DAM_Error,
        LBA_Error,
        Read_CRC_Error,
        Write_CRC_Error,
        Write_Fault_Error,
        Write_Abort_Error,
        Gsense_Error_Count,
        Overrun,
        Write_AbortSSM_Error,
        Channel_Fault_Error,
        SMART_Alert,
        /// <summary>
        /// Equals 18, one past SMART_Alert, which is also the number of kinds listed before it.
        /// </summary>
        EndMark
    }

    /// <summary>
    /// Models are numbered in blocks by hundreds: 101 to 106 start at DK308, Daytona alone is 201,
    /// and 301 to 307 run from ViperA to CobraD. Members after an explicit value count up from it,
    /// so inserting one shifts the rest of its block.
    /// </summary>
    public enum SCSIModelType
    {
        DK308 = 101,
        DK309,
        DK30C,
        DK30D,
        JuraE,
        PythonA,
        Daytona = 201,
        ViperA = 301,
        ViperB,
        CobraB,
        CobraC,
        KingCobraC,
        ViperC,
        CobraD
    }

    /// <summary>
    /// Numbered from 1, so 0 names no model; Goldcrest_Slim is 15.
    /// </summary>
    public enum OdawaraModelType
    {
        DK206 = 1,
        DK207,
        DK208,
        DK209,
        DK20A,
        DK20B,
        DK20C,
        DK20D,
        DK20E,
        DK20F,
        DK10F,
        DK20FJ,
        DK10F_iVDR,
        Goldcrest,
        Goldcrest_Slim
    }

    /// <summary>
    /// Numbered from Cascade = 1, so each value depends on position; Jaguar2C is 56. EndMark is
    /// pinned at 58 and does not follow on, so a second model added after Jaguar2C would take 58
    /// and share EndMark's value.
    /// </summary>
    public enum TorbetixModelType
    {
        Cascade = 1,
        MoragaA,
        MoragaB,
        MoragaC,
        Scully,
        Molder,
        Kurofune,
        Pathfinder,
        Vancouver3,
        MoragaPlusA,
        MoragaPlusB,
        Dana,
        Vancouver3_SAT,
        Kurofune_SAT,
        Vancouver4,
        Vancouver4_SAT,
        Kurofune2,
        MoragaPlusA_SAT,
        MoragaPlusB_SAT,
        DanaPlus,
        MoragaPlusC,
        HakoneA,
        Monica,
        SurugaB,
        Pathfinder2,
        HakonePlus,
        Vancouver5,
        HummingBird,
        FireBolt4,
        GeminiK,
        Dolphin_C,
        Bronc_B,
        Gemini ,
        Bronc_K,
        Falcon_B,
        Saturn,
        Falcon_C,
        Gemini_C,
        Panther_B,
        FireBolt5,
        FireBolt5_SATA,
        Panther_C,
        Jupiter_K,
        Jupiter,
        Eagle_B,
        Eagle_B7,
        Eagle_C7,
        Jet_B,
        Jet_C,
        Mars_K,
        Mariner,
        Mars,
        Jaguar1B,
        Jaguar1C,
        Jaguar2B,
        Jaguar2C,
        EndMark = 58
    }

    public enum FFSEnableStatus : uint
    {
        PASS = 0,
        COMMAND_FAIL = 1,
        COMMAND_BUSY = 2,
        OTHER_FAIL = 3,
        NOT_START = 4,
        UNKNOWN_FAIL = 5,
        COMPARE_FAIL = 7,
        NOT_SUPPORT = 0x8000
    }

    public enum FmtCmdMode : uint
    {
        FMT_DATA_WRITE,
        FMT_PGLIST_MERGE,
        FMT_FAST
    }

    /// <summary>
    /// Levels rise numerically in the listed order, from Standard_Mode 0 to Debug_Mode 0x14 (20).
    /// The values are not contiguous, so casting an int such as 3 gives an unnamed level.
    /// </summary>
    public enum SecurityLevelEnum
    {
        Standard_Mode = 0,
        Expert_Mode = 0x5,
        Qualify_Mode = 0x6,
        Engineer_Mode = 0xa,
        Master_Mode = 0xf,
        Debug_Mode = 0x14
    }

    public enum FirmwareGeneration
    {
        AOO = 0,
        ARM = 1,
        Server = 2
    }

    /// <summary>
    /// Grouped by tens: 0 to 2 hold PASS, RAMONLY and CANCELED; 10 to 13 are command failure and
    /// busy codes; 20 to 25 run from FILE_NOT_FOUND to NOT_CHANGEABLE.
    /// </summary>
    public enum FWUpdateResult
    {
        PASS,
        RAMONLY,
        CANCELED,
        COMMANDFAIL = 10,
        COMMANDBUSY,
        COMMANDROMFAIL,
        COMMANDROMBUSY,
        FILE_NOT_FOUND = 20,
        FILE_BROKEN,
        ROMFILE_BROKEN,
        NOT_MATCH,
        NOT_SUPPORT,
        NOT_CHANGEABLE
    }

    public enum FirmwareSelected
    {
        Selected,
        NotSelected,
        Canceled
    }


    /// <summary>
    /// Sequential causes from 0 to 5. SKIP is 0x8001, right after NOT_SUPPORT, so a test of bit 15
    /// alone matches both.
    /// </summary>
    public enum MAFunctionAStatus : uint
    {
        PASS = 0,
        GETSECURITYSTATUS_COM_FAIL = 1,
        GETSECURITYSTATUS_COM_BUSY = 2,
        GETSECURITYSTATUS_COM_UNKNOWN = 3,
        LOCKING_ENABLE_LOCKED = 4,
        UNLOCKED_BY_VELVIBEX = 5,
        NOT_SUPPORT = 0x8000,
        SKIP = 0x8001
    }


    public enum NoXferWriteStatus : uint
    {
        PASS = 0,
        COMMAND_FAIL = 1,
        COMMAND_BUSY = 2,
        UNKNOWN_FAIL = 3,
        TOTAL_TIME_OUT = 4,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }


    /// <summary>
    /// Implicit numbering makes NOT_START 4 here, whereas NoXferWriteStatus and several other enums
    /// in this file use 0x4000 for it. A code must not be cast from one of these enums to another.
    /// </summary>
    public enum ReadWriteStatus
    {
        PASS = 0,
        COMMAND_FAIL,
        COMMAND_BUSY,
        OTHER_FAIL,
        NOT_START,
        UNKNOWN_FAIL,
        TOTALTIMEOUT,
        COMPARE_FAIL,
        NOT_SUPPORT = 0x8000
    }


    /// <summary>
    /// Code 0 is UNKNOWN, and the three speeds take 1 to 3 in ascending order.
    /// </summary>
    public enum SATASpeedEnum : byte
    {
        UNKNOWN = 0,
        SPD_15 = 1,
        SPD_30 = 2,
        SPD_60 = 3
    } 
    /// <summary>
    /// Plain sequential categories from Ohter = 0 to BAD = 7, not bits like RDMType.
    /// </summary>
    public enum RDMSumupType : byte
    {
        Ohter = 0,
        RHE,      // 遅いRecoverd Error AutoReassign
        ReaRHE,   // 遅いRecoverd Error AutoReassign with Data
        RRE,      // Quick Recoverd Error AutoReassign
        WHE,      // 遅いRecoverd Error AutoReassign
        WRE,      // Quick Recoverd Error AutoReassign
        Hide,
        BAD
    }
    /// <summary>
    /// Entry types are bits: RRE 0x01, WRE 0x02, RHE 0x04, CAN 0x08, WHE 0x10 and PDM 0x20. CAN_RHE
    /// is 0x08 | 0x04 = 0x0C, and RDM sets all eight bits. BAD covers the top nibble 0xF0, which
    /// contains the WHE and PDM bits, so masking with BAD is also non-zero for those two.
    /// </summary>
    public enum RDMType : byte
    {
        RDM = 0xFF,
        RRE = 0x01,
        WRE = 0x02,
        RHE = 0x04,
        CAN = 0x08,
        CAN_RHE = 0x0C,
        WHE = 0x10,
        PDM = 0x20,
        BAD = 0xF0,
    }
    /// <summary>
    /// Record identifiers grouped by process in 0xF0n0 blocks, with report, SCSI and screening
    /// records at 0xF100, 0xF200 and 0xF300. Implicit members count on from the previous one, so
    /// TotalResult is 0xF001 and BusCheck_Data is 0xF006.
    /// </summary>
    public enum OriginaterCode
    {
        //  Parameter Process
        Header = 0xF000,
        TotalResult,
        StepResult,
        Id_Inq_Data,
        Zone_Data,
        Hddinfo_Data,
        BusCheck_Data,
        /// <summary>
        /// 61447 is 0xF007, the value right after BusCheck_Data, written in decimal.
        /// </summary>
        CommandList = 61447,

        //  Test Preparation Process
        PrepareTestSeq = 0xF00A,
        ReadWritetTest = 0xF010,

        //  Check Data and Result Data Process
        SMARTAttri = 0xF020,
        SelfTestLog = 0xF021,
        SMARTStatus = 0xF022,
        SMARTThresh = 0xF023,
        SMARTErrLog = 0xF024,
        EventLog = 0xF025,
        SelfTestResultSH = 0xF026,
        DSTLogClear = 0xF027,
        SelfTestResultEX = 0xF028,

        // Reserved Area Check Process
        CheckErrLog = 0xF030,
        CheckHealthLog = 0xF031,
        CheckEventLog = 0xF032,
        /// <summary>
        /// Starts a run of implicit values ending with ReadWriteDMATest at 0xF048.
        /// </summary>
        CheckDefect = 0xF040,
        CheckDefectRep,
        CheckDefectRHERep,
        CheckDefectReasCnt,
        CheckEventAndRDM,
        CheckUnrecoveredLBA,
        ClearTragetSector,
        CompareWrittenData,
        ReadWriteDMATest,

        // Servo Check Process
        ServoTest = 0xF050,

        // Head Check Process
        CheckHeadAmp = 0xF060,
        CheckHeadBER,

        // Surface Check Process
        CheckScratchh = 0xF070,

        // Format Process
        FormatUnit = 0xF080,
        FormatUserArea = 0xF081,

        // Result Check Process
        ResultCheck = 0xF090,

        // etc Process
        FirmwareUpdate = 0xF0A0,
        ChangeMAXLBA = 0xF0A1,
        WriteBinaryData = 0xF0A2,
        SetPassoword = 0xF0A3,
        DisablePassword = 0xF0A4,
        SecurityErase = 0xF0A5,
        ReassignErrLog = 0xF0B0,

        FALABRequest = 0xF0C0,
        SMARTAttriLogClear = 0xF0D0,
        SMARTLogClear = 0xF0E0,
        SPINDOWNUP = 0xF0F0,
        EVVENIADUMP = 0xF0F1,
        SETFEATURES = 0xF0F2,
        SetVendorFeatures = 0xF0F3,

        ExtendHDDInfo = 0xF0F4,
        DCOCommand = 0xF0F5,
        ChkRDMEntryCnt = 0xF0F6,
        ChkTemperature = 0xF0F7,
        ChkDingTest = 0xF0F8,
        ChkSustain = 0xF0F9,
        MAState = 0xF0FA,
        Dump_NFF = 0xF0FB,
        FFSenalbe = 0xF0FC,

        CheckMinMAXLBA = 0xF0FD,

        //  Make Report Process
        HiUtildata = 0xF100,
        HiUtilCSV = 0xF101,
        VelviBexCSV = 0xF110,
        BarCode = 0xF120,

        /// <summary>
        /// This block is listed before the 0xF200 SCSI block, so numeric order here does not follow
        /// source order.
        /// </summary>
        TelreraScreening = 0xF300,
        AppleINDYSimulation = 0xF301,
        SMARTScreening = 0xF302,

        //  SCSI Process
        SCSI_Inquiry = 0xF201,
        SCSI_ModeSense,
        SCSI_RWTest = 0xF210,
        SCSI_SMART = 0xF220,
        SCSI_SMART_OD,
        SCSI_SMART_SJ,
        SCSI_DSTLog = 0xF230,
        SCSI_DSTResult,
        SCSI_LogSense = 0xF240,
        SCSI_SSBLog = 0xF251,
        SCSI_EventLog,
        SCSI_Defect = 0xF260,
        SCSI_Servo = 0xF270,
        SCSI_HeadAmp = 0xF280,
        SCSI_WriteAbort = 0xF290,
        SCSI_FormatUnit = 0xF2A0,
        SCSI_FirmwareUpdate = 0xF2B0,
        SCSI_ReassingErrLog = 0xF2C0,
        SCSI_TorritixPuncture = 0xF2D0,
        SCSI_SPINDOWNUP = 0xF2E0,
    }
    /// <summary>
    /// The middle byte is the SCSI operation code, for example 0x12 in SCINQUIRY, 0x28 in SCREAD10
    /// and 0x5A in SCMODESEN10, and the low byte is always 0x00. The top byte sorts the commands
    /// into three groups. It is 0x08 for those that return data, such as reads, sense, inquiry and
    /// capacity; 0x10 for those that send data, such as writes and selects; and 0x00 for those with
    /// none, such as SEEK, VERIFY and START STOP.
    /// </summary>
    public enum SCSICmdParam : uint
    {
        SCTSTURDY = 0x000000,
        SCREZERO = 0x000100,
        SCREQSENSE = 0x080300,
        SCFORMAT = 0x100400,
        SCREASSBLK = 0x100700,
        SCREAD6 = 0x080800,
        SCWRITE6 = 0x100A00,
        SCSEEK6 = 0x000B00,
        SCINQUIRY = 0x081200,
        SCMODESEL6 = 0x101500,
        SCRELEASE = 0x001700,
        SCSTARTSTP = 0x001B00,
        SCMODESEN6 = 0x081A00,
        SCRCVDIAG = 0x081C00,
        CSENDDIAG = 0x101D00,
        SCRDCAPAC = 0x082500,
        SCREAD10 = 0x082800,
        SCWRITE10 = 0x102A00,
        SCWRITESAME = 0x104100,
        SCSEEK10 = 0x002B00,
        SCWRTVERIFY = 0x102E00,
        SCVERIFY = 0x002F00,
        SCRDDEFECT = 0x083700,
        SCWRITEBUFF = 0x103B00,
        SCREADBUFF = 0x083C00,
        SCREADLONG = 0x083E00,
        SCWRITELONG = 0x103F00,
        SCLOGSELECT = 0x104C00,
        SCLOGSENSE = 0x084D00,
        SCLOGDUMP = 0x08E600,
        SCMODESEL10 = 0x105500,
        SCMODESEN10 = 0x085A00,
        SCRDDEFEXTND = 0x08B700
    }
    /// <summary>
    /// Codes are grouped by range: 0x01 to 0x04 for measurement and command outcomes; 0x0A to 0x0C
    /// for CAN_NOT_GET_CUR, _MFG and both; 0x14 to 0x17 for support and judgement cases; 0x1E and
    /// 0x1F; 0x28 and 0x29 for the ERP commands; and 0xE0. Only the first three are distinct bits.
    /// </summary>
    public enum HeadAMPResult
    {
        PASS = 0x000,
        MEASUREMENT_FAIL = 0x001,
        COMMAND_FAIL = 0x002,
        COMMAND_BUSY = 0x004,
        CAN_NOT_GET_CUR = 0x00A,
        CAN_NOT_GET_MFG = 0x00B,
        CAN_NOT_GET_CUR_MFG = 0x00C,
        MFG_NOT_SUPPORT = 0x014,
        MFG_INVALID = 0x015,
        NOT_SUPPORT = 0x016,
        SKIP_AMP_VAL_JUDGE = 0x017,
        NOT_START = 0x01E,
        DH_REG_FAIL = 0x01F,
        GETERP_COM_FAIL = 0x28,
        SETERP_COM_FAIL = 0x29,
        SIGNATURE_FAIL = 0xE0
    }
    /// <summary>
    /// Byte codes from Pass = 0 to NotSupport = 9, with separate error and busy codes for the
    /// primary and backup reads.
    /// </summary>
    public enum ReadReservedAreaStatus : byte
    {
        Pass = 0x00,
        DFTComError,
        PrimaryReadError,
        BackupReadError,
        ModeChangeFail,
        SignatureFail,
        PrimaryReadBusy,
        BackupReadBusy,
        ModeChangeBusy,
        NotSupport
    }
    /// <summary>
    /// Sequential single causes 1 to 6, plus NOT_SUPPORT in bit 15. Each mode change and sector
    /// read has a FAIL code followed by its BUSY code.
    /// </summary>
    public enum RefreshLogStatus : uint
    {
        PASS = 0x0000,
        MODE_CHANGE_FAIL = 0x0001,
        MODE_CHANGE_BUSY = 0x0002,
        READ_SECTOR_FAIL = 0x0003,
        READ_SECTOR_BUSY = 0x0004,
        HEADER_NOT_FOUND = 0x0005,
        UNKNOWN_FAIL = 0x0006,
        NOT_SUPPORT = 0x8000
    }

    public enum HDDStatus : byte
    {
        OK = 0x00,
        ERROR,
        BUSY,
        DRQ,
        NODISK,
        OTHER,
        NOTSUP,
        THRESHOLD_OVER,
        HDD_READY,
        HDD_NOT_HDD_DEVICE,
        HDD_FUJITSU_CMD_ACCEPTED
    }

    /// <summary>
    /// Single-cause codes, not bits: UNLOCKFAIL is 6, which equals 2 | 4, so it cannot be combined
    /// with the others.
    /// </summary>
    public enum SMARTAttriLogClearStatus
    {
        PASS = 0,
        COMMAND_WRST_BUSY = 2,
        COMMAND_CLRW_BUSY = 3,
        COMMAND_WRST_FAIL = 4,
        COMMAND_CLRW_FAIL = 5,
        UNLOCKFAIL = 6,
        NOT_SUPPORT = 0x8000
    }

    /// <summary>
    /// The same outcome names as SMARTAttriLogClearStatus use different numbers here; UNLOCKFAIL is
    /// 8, not 6, so a code from one enum must not be read as the other.
    /// </summary>
    public enum SMARTLogClearStatus
    {
        PASS = 0,
        COMMAND_WRST_BUSY = 2,
        COMMAND_WRST_FAIL = 4,
        UNLOCKFAIL = 8,
        NOT_SUPPORT = 0x8000
    }

    /// <summary>
    /// MODESENSE, MODESELECT and FORMAT_UNIT each have a FAIL code followed by a BUSY code (1/2,
    /// 3/4, 5/6), followed by FORMAT_UNIT_UNKNOWN 7 and UNKNOWN_ERROR 8.
    /// </summary>
    public enum FormatUnitStatus : uint
    {
        PASS = 0x0,
        MODESENSE_FAIL = 0x1,
        MODESENSE_BUSY = 0x2,
        MODESELECT_FAIL = 0x3,
        MODESELECT_BUSY = 0x4,
        FORMAT_UNIT_FAIL = 0x5,
        FORMAT_UNIT_BUSY = 0x6,
        FORMAT_UNIT_UNKNOWN = 0x7,
        UNKNOWN_ERROR = 0x8,
        NOT_SUPPORT = 0x8000
    }
    /// <summary>
    /// PRODUCT_ERROR is 0, so a default-initialised value reads as the error case. The product
    /// families take 1 to 5, and PRODUCT_OTHER is 0xFF.
    /// </summary>
    public enum HDDProductType
    {
        PRODUCT_ERROR = 0,
        PRODUCT_ODAWARA,
        PRODUCT_TORBETIX,
        PRODUCT_QUALENIX_SCSI,
        PRODUCT_BRILANIX_SCSI,
        PRODUCT_SJ_SCSI,
        PRODUCT_OTHER = 0xFF
    }

    /// <summary>
    /// Codes with bit 15 set form a separate block starting at 0x8001. Several numbers mean
    /// something else in EventCodeTypeForIBM: 0x0001, 0x0106, 0x0130, 0x0151 and 0x0210 all name
    /// different events. A raw code must be decoded against the right one of the two tables.
    /// </summary>
    public enum EventCodeType : ushort
    {
        Reseved = 0x0000,
        RdWrErr = 0x0001,
        SeekErr = 0x0002,
        RdWrHardErr = 0x0003,
        WriteTAR = 0x0005,
        CanRecoverErr = 0x0006,
        SMARTAlert = 0x0100,
        FLYHeight = 0x0101,
        SRVSTABILTY = 0x0102,
        SMARTAutoSave = 0x0103,
        SMARTAutoODC = 0x0104,
        SMARTSelfTest = 0x0105,
        BufTESTErr = 0x0106,
        HeadFlip = 0x0107,
        DevConfig = 0x0110,
        SecurityPass = 0x0120,
        SetFeatures = 0x0130,
        PWupSTANDBY = 0x0131,
        ForceSpinDown = 0x0140,
        RunCurBase = 0x0141,
        SSMLightErr = 0x0142,
        AddOnFilterSPFLv = 0x0143,
        ECCHOSTErr = 0x0151,
        ECCDevRecover = 0x0152,
        ECCDevUnRecover = 0x0153,
        ECCDEVIGNORE = 0x0154,
        ECCDevRecover35 = 0x0155,
        ECCDevUnRecover35 = 0x0156,
        ECCDEVIGNORE35 = 0x0157,
        UnexpLoadSpeed = 0x0160,
        SkipTempMeasure = 0x0170,
        FFSUnloadOccued = 0x0180,
        UnloadImmedissued = 0x0181,
        GSensorError = 0x0190,
        MicrocodeUpdata = 0x0200,
        MESSAGE_LOG = 0x0201,
        MergeRDM = 0x0210,
        ClearRDM = 0x0211,
        SetMaxLBA = 0x0212,
        RecoverRDMADR = 0x0220,
        ReciverRDMPOR = 0x0221,
        RecRsrvdArea = 0x0800,
        RdWrSoftErr = 0x8001,
        WriteVfyRHE = 0x8002,
        UDMACRCRdErr = 0x8003,
        UDMACRCWRErr = 0x8004,
        EmPowerOffCnt = 0x8100,
        LogTestHistory = 0x8101,
        ATIRefreshInfo = 0x8103,
        WriteLong = 0x8200,
        WriteUncor = 0x8201,
        CRCErrRead = 0x8303,
        CRCErrWrite = 0x8304,
        EEPROMECCcorect = 0x8400
    }
    /// <summary>
    /// SMARTSelfTest is 0x0106 here but 0x0105 in EventCodeType, so a name shared by both enums
    /// does not imply the same value.
    /// </summary>
    public enum EventCodeTypeForIBM : ushort
    {
        RdWrHardErr = 0x0001,
        SMARTAlert = 0x0100,
        SMARTAutoSave = 0x0103,
        SMARTAutoODC = 0x0104,
        SMARTSelfTest = 0x0106,
        DevConfig = 0x0110,
        SecurityPass = 0x0120,
        AutoAcoustic = 0x0130,
        PWupSTANDBY = 0x0131,
        ReadSECCErr = 0x0151,
        WriteSECCErr = 0x0156,
        MicrocodeUpdata = 0x0200,
        FormatUnit = 0x0210,
        SetMaxLBA = 0x0212,
        RecRsrvdArea = 0x0800,
        RdWrSoftErr = 0x8001,
        UDMACRCRdErr = 0x8003,
        UDMACRCWRErr = 0x8004,
        WriteLong = 0x8200
    }

    /// <summary>
    /// Each member's int value is its position, from Zone 0 to BGMS 35; the quoted numbers in the
    /// trailing comments are not these values. Reordering or inserting members renumbers everything
    /// after the change.
    /// </summary>
    public enum ReservedAreaTableID : int //注意！順序変更はNG！
    {
        //以下、TableID存在するもの
        Zone = 0,//必須
        RDMT,   //必須
        ELOG,   //必須
        PTID,   //必須 “1”
        CHNM,   //"2"
        MFGP,   //必須 "3"
        AMPM,   //必須 "4"
        HLRC,   //必須 "7"
        ELG1,   //必須 "8"
        ELG2,   //必須 "9"
        DMP1,   //必須
        SDM1,   //必須
        SVLG,   //必須 "10"
        HACM,
        BERM,   //必須 "36"
        SMRT,   //必須 "37"
        ATIC,
        AVSC,
        FFEL,   //"45"
        MTDL,   //"44"
        SERR,   //"40"
        SDM2,   //"2e"
        SDM3,   //"2f"
        SDM4,   //"40"
        SDM5,   //"41"
        SDM6,   //"42"
        ATIL,   //"43"
        DDD0,   //"48"
        DMP2,   //"49"
        DMP3,   //"4a"
        DMP4,   //"4b"
        DMP5,   //"4c"
        DMP6,   //"4d"
        DMPP,   //"4F"
        SQZR,   //"51"
        BGMS,   //76B
        /// <summary>
        /// Equals 36, the number of table IDs before it.
        /// </summary>
        EndMark
    }
    /// <summary>
    /// Byte step codes grouped by range: 0x10 to 0x26 for preparation and normal tests, 0x40 to
    /// 0x4F for checks, 0x70 to 0x72 for log clears, 0x80 to 0x9F for firmware and feature
    /// settings, 0xA0 to 0xA6 for re-acquisition checks, then 0xB0 and 0xB7.
    /// </summary>
    public enum OptionStepNumber : byte
    {
        // 準備・共効工程
        SequentialReadVerifyTest = 0x10,
        SequentialWriteTest = 0x11,
        MBRErase = 0x12,
        FormatUserArea = 0x13,
        MergeRDMtoPDM = 0x14,
        // 通常工程
        SustainedTransferRate = 0x15,
        DriveSelfTestExtended = 0x16,
        DriveSelfTestShort = 0x17,
        RandomReadTest = 0x18,
        RandomSeekTest = 0x19,
        RandomWriteReadCompareTest = 0x1A,
        ButterflySeekTest = 0x1B,
        CrescendoSeekTest = 0x1C,
        FullStrokeSeekTest = 0x1D,
        SpinDownUpTest = 0x1E,
        Security = 0x1F,
        SequentialReadDMATest = 0x20,
        SequentialWriteDMATest = 0x21,
        RandomReadDMATest = 0x22,
        RandomWriteDMATest = 0x23,
        RandomWriteReadDMACompareTest = 0x24,
        SequentialDMADATA_CompareTest = 0x25,
        RandomDMADATACompareTest = 0x26,
        // チェック工程
        WriteAbortCheck = 0x40,
        RHERepairforDALVITRO = 0x41,
        WriteAbortCheckInEventLog = 0x42,
        CheckDefectMap = 0x43,
        CheckDefectMapentrycount = 0x44,
        CheckDing = 0x45,
        OptionDumpLBA60 = 0x46,
        OptionCheckHeadBER = 0x47,
        TelreraScreening = 0x48,
        AppleDNA_DNP_POHCheck = 0x49,    // 2008/04/14 追加
        TemperatureCheck = 0x4A,
        SUNSpecialSequence = 0x4B,   // 2008/06/09 追加

        CheckMinMaxLBA = 0x4C,		//追加

        OWCheckingTargetLBA = 0x4D,
        ClearTargetLBA = 0x4E,

        SMARTValueScreening = 0x4F,		//追加

        // SMARTログクリア
        DriveSelfTestLogClear = 0x70,
        SMARTAttributeLogClear = 0x71,
        SMARTLogClear = 0x72,

        // その他F/W設定
        FirmwareUpdate = 0x80,
        ChangeNomalSeekMode = 0x81,
        ChangeQuietSeekMode = 0x82,
        DisableSpinupatPOR = 0x83,
        EnableSpinupatPOR = 0x84,
        ChangeSATASpeed15Gbps = 0x85,
        ChangeSATASpeed30Gbps = 0x86,
        ChangeMAXLBA = 0x87,
        /// <summary>
        /// Takes 0x88, after ChangeMAXLBA, rather than sitting with the other speed steps at 0x85
        /// and 0x86.
        /// </summary>
        ChangeSATASpeed60Gbps = 0x88,
        OtherSetFeature = 0x9F,

        // 再取得チェック工程
        HeadAmp2nd = 0xA0,
        SMARTReturnStatus2nd = 0xA1,
        SMARTAttribute2nd = 0xA2,
        SMARTErrLogandEventLog2nd = 0xA3,
        SMARTSelfTestLog2nd = 0xA4,
        ServoCheck2nd = 0xA5,
        DefectMapCheck2nd = 0xA6,

        AppleINDYSimulation = 0xB7

        ,WriteBinayFile		=0xb0, //追加
    }

    /// <summary>
    /// Uses the same ranges as OptionStepNumber, but many values name different steps. For example,
    /// 0x12 is SequentialWriteTest_Same here but MBRErase there, and 0x41 is
    /// Detect_TORRITIX_Puncture here.
    /// </summary>
    public enum OptionStepNumberForSrv : byte
    {
        // Common,Preparation Process
        SequentialReadVerifyTest = 0x10,
        SequentialWriteTest_Wr10 = 0x11,
        SequentialWriteTest_Same = 0x12,
        FMT_FAST_SRV_w_Data_Wr = 0x13,
        FMT_USER_SRV_wo_Data_Wr = 0x14,
        FMT_MERGE_RDMtoPDM = 0x15,
		// Normal Process
        DST_Quick = 0x17,
        RandomReadTest = 0x18,
		RandomSeekTest = 0x19,
		RandomWriteReadCompareTest = 0x1A,
		ButterflySeekTest = 0x1B,
		CrescendoSeekTest = 0x1C,
		FullStrokeSeekTest = 0x1D,
		SpinDownUpTest = 0x1E,
        // Check Process
        WriteAbortCheck = 0x40,
        Detect_TORRITIX_Puncture = 0x41,
        // F/W update
        FirmwareUpdate = 0x80,
        // Re-acquisition check
        HeadAmp2nd = 0xA0,
        LogPageDump2nd = 0xA1,
        SMARTLog2nd = 0xA2,
        EventLog_SSBLog2nd = 0xA3,
        SelfTestLog2nd = 0xA4,
        ServoCheck2nd = 0xA5,
        DefectMapCheck2nd = 0xA6
    }
    /// <summary>
    /// Each preparation failure has a busy code 0x40 higher, from ReadSectorFail 0x00 and
    /// ReadSectorBusy 0x40 to FormatFail 0x08 and FormatBusy 0x48. Re-acquisition failures 0xD0 to
    /// 0xD6 sit 0x30 above OptionStepNumber steps 0xA0 to 0xA6, so HeadAmp2nd 0xA0 pairs with
    /// HeadAmpFail 0xD0.
    /// </summary>
    public enum OptionErrCode : byte
    {
        // Preparation Process
        ReadSectorFail = 0x00,
        ReadDMAFail,
        ReadVerifyFail,
        WriteSectorFail,
        WriteDMAFail,
        NoxferWriteFail,
        SetFeatureFail,
        DSTFail,
        FormatFail,
        UnkwonError = 0x1E,
        OtherCommandsFail = 0x1F,
        ReadReservedAreaFail_RDM = 0x20,
        ReadReservedAreaFail_PTID = 0x21,
        ReadReservedAreaFail_ZONE = 0x22,
        ReadReservedAreaFail_PSHT = 0x23,
        ReadReservedAreaFail_SRVM = 0x24,
        ReadReservedAreaFail_CHNL = 0x25,
        ReadReservedAreaFail_HLRC = 0x26,
        ReadReservedAreaFail_MFGP = 0x27,
        ReadReservedAreaFail_AMPM = 0x28,
        ReadReservedAreaFail_BERM = 0x29,
        ReadReservedAreaFail_MSTR = 0x2A,
        ReadReservedAreaFail_Other = 0x3F,
        ReadSectorBusy = 0x40,
        ReadDMABusy,
        ReadVerifyBusy,
        WriteSectorBusy,
        WriteDMABusy,
        NoxferWriteBusy,
        SetFeatureBusy,
        DSTBusy,
        FormatBusy,
        ReadReaservedAreaBusy,
        OtherCommandsBusy = 0x5F,
        /// <summary>
        /// Runs implicitly up to OhterErrorInErrorLog at 0x8F: fail codes 0x80 to 0x84, then busy
        /// codes 0x85 to 0x89 in the same command order.
        /// </summary>
        CommandFail_CacheEnable = 0x80,
        CommandFail_DefectMapClear,
        CommandFail_SMARTModeChange,
        CommandFail_SMARTErrorLogRead,
        CommandFail_VendorNativeModeChange,
        CommandBusy_CacheEnable,
        CommandBusy_DefectMapClear,
        CommandBusy_SMARTModeChange,
        CommandBusy_SMARTErrorLogRead,
        CommandBusy_VendorNativeModeChange,
        ReadCheckFail,
        HardErrorIsNoError,
        OtherHardErrorFound,
        IncreaseHardError,
        InvalidHardErrorCount,
        OhterErrorInErrorLog,
        // Normal Process
        DingFound = 0x80,
        DingNotFound,
        DMATransferFail = 0x80,
        ParameterChangeFail,
        STANDBYFail = 0x80,
        IDELFail,
        SelfTestFail = 0x80,
        DSTResultFail = 0x80,
        HDDSerial_for_Telrera = 0x80,
        // Re-acquisition check
        HeadAmpFail = 0xD0,
        SMARTReturnStatusFail = 0xD1,
        SMARTAttributeFail = 0xD2,
        SMARTErrorLogEventLogFail = 0xD3,
        SelfTestLogFail = 0xD4,
        ServoCheckFail = 0xD5,
        DefectMapCheckFail = 0xD6,
        // etc
        CriteriaOver = 0xE0,
        /// <summary>
        /// FinCriteriaOver is 0xEE, listed before TimeLimitOver 0xE1, and CompareError follows
        /// TimeLimitOver implicitly at 0xE2.
        /// </summary>
        FinCriteriaOver = 0xEE,
        TimeLimitOver = 0xE1,
        CompareError,
        //"Check"Process output this value, when it finds an Error
        Other = 0xEF,
        NotSupport,
        Skip,
        DriveBusy
    }
    /// <summary>
    /// Each preparation failure has a busy code 0x40 higher, such as ReadFail 0x00 with ReadBusy
    /// 0x40, or LogSelectFail 0x0D with LogSelectBusy 0x4D. The 0xD0 to 0xD6 re-acquisition codes
    /// are OptionStepNumberForSrv 0xA0 to 0xA6 plus 0x30.
    /// </summary>
    public enum OptionErrCodeForSrv : byte
    {
        // Preparation Process
        ReadFail = 0x00,
        VerifyFail = 0x02,
        WriteFail = 0x03,
        WriteSameFail = 0x05,
        SendDiagFail = 0x07,
        FormatUnitFail = 0x08,
        ModeSenseFail = 0x0A,
        ModeSelectFail = 0x0B,
        LogSenseFail = 0x0C,
        LogSelectFail = 0x0D,
        UnkwonError = 0x1E,
        OtherCommandsFail = 0x1F,
        ReadBusy = 0x40,
        VerifyBusy = 0x42,
        WriteBusy = 0x43,
        WriteSameBusy = 0x45,
        SendDiagBusy = 0x47,
        FormatUnitBusy = 0x48,
        ModeSenseBusy = 0x4A,
        ModeSelectBusy = 0x4B,
        LogSenseBusy = 0x4C,
        LogSelectBusy = 0x4D,
        OtherCommandsBusy = 0x5F,
        // Normal Process
        PatternMatch = 0x80,
        PatternNotMatch,
        StopUnitFail = 0x80,
        StartUnitFail,
        DSTFail = 0x80,
        // Re-acquisition check
        HeadAmp2ndFail = 0xD0,
        LogPageDump2ndFail = 0xD1,
        SMARTLog2ndFail = 0xD2,
        EventLog_SSBLog2ndFail = 0xD3,
        SelfTestLog2ndFail = 0xD4,
        ServoCheck2ndFail = 0xD5,
        DefectMapCheck2ndFail = 0xD6,
        // etc
        CriteriaOver = 0xE0,
        TimeLimitOver = 0xE1,
        CompareError,
        //"Check"Process output this value, when it finds an Error
        Other = 0xEF,
        NotSupport,
        Skip,
        DriveBusy
    }

    /// <summary>
    /// Being a struct, it is copied on assignment and when passed by value, so changing a field of
    /// a copy leaves the original unchanged.
    /// </summary>
    public struct PortStatusStruct
    {
        /// <summary>Step result codes (HDDTests.GetResultCode), and the pSts of an empty port.</summary>
        public const int STS_RUN = 0;
        public const int STS_OK = 1;
        public const int STS_NOTSUPPORT = 4;
        public const int STS_ABORT = 255;
        /// <summary>
        /// Declared last, but its value 2 lies between STS_OK and STS_NOTSUPPORT.
        /// </summary>
        public const int STS_NODRIVE = 2;

        public string Status;
        public int pSts;
        public int CurrentTestNo; // テスト番号
        public int CurrentLoopCycle; // サイクル番号
        public int CurrentTestNo_ExceptForLabel; // ラベルを除いたテスト番号
        public int MaxTestItemNo;

        public string TestSeqName;
        public string TestSeqFileName;

        public string SaveFilePath;
    }

    /// <summary>
    /// Values are word indexes into the 256-word ATA IDENTIFY DEVICE data, with _S and _E as the
    /// first and last word inclusive. For example, the model name spans words 27 to 46, which is 20
    /// words or 40 characters, and the microcode version spans words 23 to 26, which is 8
    /// characters.
    /// </summary>
    public enum IdentifyItemEnum
    {
        ATA_BufferSize = 21,  // Buffer Size : DMI キャッシュメモリ(KB)
        ATA_MicroCodeVersion_S = 23,
        ATA_MicroCodeVersion_E = 26,
        ATA_ModelName_S = 27,
        ATA_ModelName_E = 46,
        ATA_SATACapabilities = 76,
        ATA_SetSMARTSupport = 82,
        ATA_SMARTLogging = 84,
        ATA_SetSMARTMode = 85,
        ATA_FormatUnitTime = 89,
        /// <summary>
        /// In the ATA layout, the 48-bit sector count occupies words 100 to 103; only its first
        /// word is named.
        /// </summary>
        ATA_NumOfLBA_48bit = 100,
        ATA_SecuirtyStatusbit = 128,
        /// <summary>
        /// Words 151 and 152 lie in the vendor-specific part of the IDENTIFY data, so their content
        /// is set by the drive firmware.
        /// </summary>
        Vnd_BufferSize = 151, // Product Name :コントローラ TotalBuffer (KB)
        Vnd_MicroCode_Minor = 152,
        ATA_RotationRate = 217
    }
} //end of namespace
