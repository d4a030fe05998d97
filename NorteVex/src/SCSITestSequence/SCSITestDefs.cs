using System;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// One entry of the self-test results log page (10h), as DecodeSelfTestLogEntry reads it.
    /// </summary>
    public class SelfTestRsltRecord
    {
        public byte bySelfTestCD;
        public byte bySelfTestRslt;
        public uint uiNum;
        public ulong ulTime;
        public ulong ulLBA;
        public byte bySenKey;
        public byte bySenCode;
        public byte bySenQual;
    }

    /// <summary>
    /// Head, cylinder and the RRO range of one Qualenix servo measurement. A struct, so that an
    /// array of results starts with every entry at zero.
    /// </summary>
    public struct QualenixServoResult
    {
        public uint uiHead;
        public uint uiCyl;
        public double dRROMax;
        public double dRROMin;
    }

    /// <summary>
    /// Step statuses (STS_*: 0 normal, 5 not supported, odd failed) and step result codes
    /// (RSLT_*: 1 pass, 3 fail, 4 not supported) of the SCSI log steps.
    /// </summary>
    public enum CommonConstant
    {
        STS_NORMAL = 0,
        STS_TESTFAIL = 1,
        STS_SMARTNOUSE = 5,
        RSLT_PASS = 1,
        RSLT_FAIL = 3,
        RSLT_NSUPT = 4,
        BUFFERSIZE_512 = 512,
    }

    /// <summary>TestStopFlag values: 17 (11h) is "just for log".</summary>
    public enum Enum_TestStopFlag
    {
        Nothing = 0,
        JustLog = 0x11,
    }

    /// <summary>
    /// Results of the self-test log and scratch steps. The command results are ASPI statuses
    /// (0 done, 2 aborted, 4 error); PASS and FAIL are step result codes, NOT_SUPPORT the 5 that
    /// every SCSI step uses for "not supported".
    /// </summary>
    public enum IF_ERR2
    {
        ITN_RESULT_OK = 0,
        ITN_RESULT_PASS = 1,
        ITN_RESULT_DATA_PATTERN_MISMATCH = 2,
        ITN_RESULT_FAIL = 3,
        ITN_RESULT_CTL_CMD_FAIL = 4,
        ITN_RESULT_NOT_SUPPORT = 5,
    }

    /// <summary>Binary log record types (and ErrorStepCode) of the self-test log and scratch steps.</summary>
    public enum LogCodeL1L10Def
    {
        LA_SCRATCH_CHK = 0xF070,
        LA_SELF_TEST_LOG_STEP_NORRATIX = 0xF230,
    }

    /// <summary>Record sizes (16-byte header plus the fixed fields) of those binary log records.</summary>
    public enum BinLogLayout
    {
        BIN_LOG_SELF_TEST_Result = 16 + 21,
        BIN_LOG_SSTF_Scratch = 16 + 20,
    }

    /// <summary>L10 main codes of the self-test log and scratch steps.</summary>
    public enum DriverCmnDef
    {
        ERR_L1_L10ForAllPass = 0x0000,
        ERR_L1_L10ForSelfTestLogCommand = 0x0700,
        ERR_L1_L10ForSelfTestLogAbort = 0x0701,
        ERR_L1_L10ForAllSelfTestLog = 0x072d,
        ERR_L1_L10ForAllScratch = 0xFFFF,
    }

    /// <summary>
    /// Product types (HDDInfoStruct.ProductType) and the SJ model types (301-307, as
    /// DriveInquiry.GetProductType sets them).
    /// </summary>
    public static class DevInfoDef
    {
        public const int NORRATIX_DT_QUALENIX = 3;
        public const int NORRATIX_DT_SJ = 5;
        public const int MT_USKY = 301;
        public const int MT_USBY = 302;
        public const int MT_USDY = 303;
        public const int MT_USKY_A5 = 304;
        public const int MT_USBY_A5 = 305;
        public const int MT_USLY = 306;
        public const int MT_USZY = 307;
    }

    /// <summary>SJ model types (ProductType 5) as DriveInquiry.GetProductType sets them.</summary>
    public enum Product_Info : uint
    {
        KHAZAD = 301,
        MOSSAD,
        MOSSAD_SA,
        MOSSAD_KGP,
        MOSSAD_SA_KGP,
        MOSSAD_KHP,
        MOSSAD_KHP_SA,
    }

    /// <summary>SJ model types (ProductType 5) as DriveInquiry.GetProductType sets them.</summary>
    public static class ModelInfo
    {
        public const int Viper = 301;
        public const int Sparta = 302;
        public const int SparkleIV_SATA = 303;
        public const int SharkTank_PM2 = 304;
        public const int SharkTank_PM5 = 305;
        public const int SharkTank_PM7 = 306;
        public const int SkinnyO_P1 = 307;
    }

    /// <summary>SJ model types (ProductType 5) as DriveInquiry.GetProductType sets them.</summary>
    public enum eModelType
    {
        MRPL_PADA = 301,
        SLIM_OXP,
        SLIM_SKY,
        SLIM_ROY_25,
        SLIM_ROY_35,
        MRPL_FP4,
        MRPL_VIPER,
    }

    /// <summary>LOG SENSE page control (PC field): 01b, current cumulative values.</summary>
    public enum eLogSenseParameterPointerControl
    {
        CURRENT_CUMULATIVE_VALUES = 1,
    }

    /// <summary>Binary log record types (and ErrorStepCode) of the zone information and SMART steps.</summary>
    public enum C_BLK : uint
    {
        ZONEINFO = 0xF004,
        SMARTLOG = 0xF220,
    }

    /// <summary>
    /// Results of the firmware download (the SCSI_FIRMWARE_UPDATE statuses it stands for) and the
    /// L10 main codes of the drive self-test.
    /// </summary>
    public enum WarningMsg
    {
        NO_ERROR = 0,
        EXECUTION_FAIL = 10,
        DEV_BUSY = 11,
        DST_EXECUTION_FAIL = 0x0700,
        DST_BUSY_FAIL = 0x0701,
        DST_FAIL = 0x072d,
    }

    /// <summary>
    /// ErrorStepCode and record type of the SSB log and write abort steps, and their ErrCodeOption
    /// codes.
    /// </summary>
    public enum MassProdErrCode
    {
        SN_OK = 0,
        eSerNo_Err = 0x52,
        AbortCheck_Skip = 0xF0,
        SSBLOG = 0xF252,
        WriteAbort = 0xF290,
    }

    /// <summary>
    /// SSB log read results besides an ASPI status: the drive holds format data, rejected the
    /// command, or is a product whose log this step does not read.
    /// </summary>
    public enum SSBLogErrCode
    {
        FMT_FORMAT_DATA = 0x100,
        FMT_INVALID_COMMAND = 0x101,
        COMPAREFINISHED = 5,
    }

    /// <summary>Step results shared by the SSB log and write abort steps.</summary>
    public static class StepCommon
    {
        /// <summary>ErrCode of a step whose drive command failed.</summary>
        public const ushort STEP_END_FAIL = 3;
        public const int RSLT_STEP_FAILED = 3;
        /// <summary>LogCSVFile.AddStepResult list type of event records.</summary>
        public const int CODE_AREA_SSBLOG = 0;
    }
}

namespace NorteVex.Common
{
    /// <summary>Result of the SCSI format command.</summary>
    public static class NORRATIX_ErrCode
    {
        public const int SUCCESS = 0;
    }
}
