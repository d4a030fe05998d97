namespace NorteVex.ATATestSequence
{
    // Result codes and flags shared by several ATA test steps. Step results (m_iRsltCode) are
    // 1 completed, 2 skipped, 3 failed; command results are the ATACommand status codes
    // (0 ready, 1 error, 2 busy); a test stop flag of 0x11 ends the sequence.

    /// <summary>Step results of the defect map and scratch steps.</summary>
    public static class UIMessage
    {
        public const int Pass = 1;
        public const int TimeOut = 2;
        public const int Fail = 3;
        public const int SemiSummary = 4;   // fewer than 10 defects in the scratch list
        public const int FullSummary = 5;   // 10 defects or more
    }

    /// <summary>Command results of the buffer and SMART log commands, and the step result of a failure.</summary>
    public enum RegisterWithError
    {
        SUCCESS = 0,
        DEVICE_BUSY = 2,
        FAIL = 3,
        COMPARE_ERROR = 3,
    }

    public static class CommandStatus
    {
        public const int RET_OK = 0;
        public const int STATUS_PASS = 0;
        public const int RET_NG = 1;
        public const int RET_RETEST = 2;
        public const int COMMAND_BUSY_TIME_OUT = 2;
    }

    /// <summary>Origin codes of the binary log records.</summary>
    public enum TEST_LOG_FMT : uint
    {
        HEAD_UPDATE_LOG = 0xF0A0,
        HEAD_FALABREQUEST = 0xF0C0,
    }

    public static class ATABinLogInfo
    {
        public const int STEP_NAME_LEN = 30;

        /// <summary>Revisions of the drive self-test log clear record.</summary>
        public enum CORPUS_CATID_FIRSTPRODUCT_SEC_MEAS_GET_DST_LOG_REV
        {
            REV00 = 0,
            REV02 = 2,
        }
    }

    /// <summary>Results of the spin down/up and dump steps: step result, or DeviceInit's busy code.</summary>
    public enum eJUDGE
    {
        JUDGE_PASSED = 1,
        JUDGE_WARNNING = 2,
        JUDGE_FAIL = 3,
    }

    public enum eTEST_STOP_FLAG
    {
        STOP_NO_ERROR = 0,
        STOP_ERROR = 1,
    }

    /// <summary>Byte appended to ErrCodeOption.</summary>
    public enum eERROR_CODE
    {
        ERR_BUSY_TIME_OUT = 0x41,
        ERR_BUSY_TIME_OUT_READ = 0x42,
        ERR_CMD_FAIL = 0x80,
        ERR_WARNING = 0xE0,
        ERR_NORMAL = 0xE1,
        ERR_UNKNOWN = 0xFF,
    }

    /// <summary>Step numbers (two hex digits of ErrCodeOption) and the no-error option.</summary>
    public enum eTEST_STATUS
    {
        ST_ERR_NON = 0x0000,
        STEP_ATA_TEST_30 = 0x30,
        STEP_ATA_TEST_70 = 0x70,
    }

    public enum StopFlagEnum : byte
    {
        NORMAL = 0x00,
        RUN_OUT = 0x01,
    }

    /// <summary>Step numbers of the set features steps.</summary>
    public static class StepEnum
    {
        public const byte SetFeatures_Test = 0x1A;
        public const byte Spin_Down = 0x1B;
        public const byte Default_Seek_Setting = 0x1C;
        public const byte Quiet_Seek_Setting = 0x1D;
        public const byte Spin_Up = 0x1E;
        public const byte Set_Force_Speed_Gen1 = 0x20;
        public const byte Set_Force_Speed_Gen2 = 0x21;
        public const byte Set_Speed_Gen3 = 0x22;
    }

    public enum ProductEnum : byte
    {
        HDD = ATATests.PRODUCT_TORBETIX,
    }

    /// <summary>Results of the zone information and scratch steps: command status codes, and
    /// TGT_ERR for a product without zone data.</summary>
    public enum RETSTS
    {
        PASS = 0,
        FAIL = 1,
        STOP = 4,       // no device answers
        TGT_ERR = 0x80,
    }

    /// <summary>DeviceInit result for a port whose drive stayed busy.</summary>
    public enum PortEnum
    {
        PORT_NOT_READY = 2,
    }
}

namespace NorteVex
{
    /// <summary>L10 error codes of the SMART attribute step; the numbers in the comments of the
    /// callers are the hex codes.</summary>
    public static class GlobalDefs_JP
    {
        public const ushort E_No_001_Read_Error_Rate = 0x0001;
        public const ushort E_No_002_Throughput_Performance = 0x0002;
        public const ushort E_No_003_Spin_Up_Time = 0x0003;
        public const ushort E_No_005_Reallocated_Sector_Count = 0x0005;
        public const ushort E_No_007_Seek_Error_Rate = 0x0007;
        public const ushort E_No_008_Seek_Time_Performance = 0x0008;
        public const ushort E_No_010_Spin_Retry_Count = 0x0010;
        public const ushort E_No_213_Flying_Height = 0x0213;
        public const ushort E_No_223_Load_Retry_Count = 0x0223;
        public const ushort E_No_226_Load_In_Time = 0x0226;
        public const ushort E_Cant_issueC_BusyTimeO = 0x0380;
        public const ushort E_Cant_issue_DMA = 0x0381;
        public const ushort E_SMART = 0x0850;
        public const ushort E_SMART_Mode = 0x0860;
        public const ushort E_Other_SMART_Mode = 0x0861;
        public const ushort E_ATI_FH_CHK = 0x1061;
        public const ushort E_Unexpected_VSCT_Err = 0x9999;
    }
}

namespace NorteVex.Common
{
    /// <summary>Step results (m_iRsltCode).</summary>
    public enum RsltCodeEnum
    {
        PASS = 1,
        SKIP = 2,
        FAIL = 3,
    }

    public enum ErrorCodeOfFail
    {
        NoError = 1,
        NA = 2,
        Fail = 3,
    }

    public enum TestStopFlags : byte
    {
        Continue = 0x00,
        DontTest = 0x11,
    }

    /// <summary>CHSRecord.btRepairStatus: 1 repaired by the defect map step, 2 reassignment failed.</summary>
    public enum RDMRepairFlag : byte
    {
        Repaired = 1,
        SecondaryFail = 2,
    }

    /// <summary>DeviceInit result that cancels a screening step (the drive stayed busy).</summary>
    public enum eSCREEN_TEST_RESULT
    {
        CANCEL = 2,
    }

    public static class SecrityInformation
    {
        public const int MINIMUM_FACTORY = 10;
    }

    /// <summary>Results of the SMART self-test steps.</summary>
    public static class PUBDEF
    {
        public const uint DRATATIA_OK = 0;
        public const uint TSAMSG_SMSL_TEST_NG = 1;
        public const uint TSAMSG_SMSL_READ_NG = 2;
        public const uint TSAMSG_SMSL_SCEXE_NG = 3;
        public const uint TSAMSG_SMSL_GET_NG = 4;
        public const uint TSAMSG_SMSL_TIMEOUT = 5;
        public const uint TSAMSG_SMSL_LOCK_NG = 6;
        public const uint TSAMSG_SMSL_ULCK_NG = 7;
        public const uint TSAMSG_SMSL_HHD_BSY = 8;
    }

    /// <summary>Categories (DriveCategory) of the drives that keep an event log.</summary>
    public static class HddCategory
    {
        public const int TOP = (int)DriveCategory.BrilanixEmerging;
        public const int SLIM = (int)DriveCategory.BrilanixMobile;
        public const int UPPER = (int)DriveCategory.BrilanixDeskTop;
    }

    public static class CONST
    {
        public static class SLEVEL
        {
            public const int L_15 = 15;
        }

        /// <summary>Model types (ProductInfoTable) that the firmware update and FA lab steps
        /// treat apart.</summary>
        public enum DRV_MD
        {
            M_RAIDBSP = 1, M_RAID, M_TOMAKOMAI_ASKA, M_TOMAKOMAI_ASKB, M_TOMAKOMAI_ASEKA,
            M_TOMAKOMAI_ASEKB, M_TOMAKOMAI_BUX, M_TOMAKOMAI_ASUK, M_TOMAKOMAI_ASUAR,
            M_TOMAKOMAI_ASUL, M_TOMAKOMAI_ASUA, M_ASUKAR_BSP, M_ASUL_BSP, M_ASUA_BSP,
            M_ASUAR_TOS, M_ASUAR_BSP, M_ASUKA_BSP, M_ASUKA_BSPEM, M_ASUKA_BSPSHEC, M_ASUKA_TOS,
            M_ASUKA_CXEM, M_ASU8K_TOS, M_ASU8K_CXEM, M_ASU8K_BSP,
        }
    }
}
