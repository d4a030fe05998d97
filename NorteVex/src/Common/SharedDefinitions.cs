using System;

namespace NorteVex.Common
{
    /// <summary>
    /// Definitions shared by the GUI and the test sequences. Product types are the values
    /// ProductInfoTable and SCSITests.DeviceCheck put into HDDInfoStruct.ProductType (see
    /// HDDProductType); model and category numbers are the ones ProductInfoTable gives.
    /// </summary>
    public class Define
    {
        /// <summary>[User Information] Drive Type in VelviBex.ini.</summary>
        public enum DEF_IF_TEST_DRIVE_TYPE
        {
            BOTH = 1,
            ATA = 2,
            SCSI = 3,
        }

        public static class ProductType
        {
            public const int QUALENIX = (int)HDDProductType.PRODUCT_ODAWARA;
            public const int ATA = (int)HDDProductType.PRODUCT_TORBETIX;
            public const int SCSI = (int)HDDProductType.PRODUCT_QUALENIX_SCSI;
        }
    }

    public static class ProductType
    {
        public const int QUALENIX = (int)HDDProductType.PRODUCT_ODAWARA;
        public const int Durango = QUALENIX;
        public const int ThunderBolt = QUALENIX;
        public const int ES1 = QUALENIX;
        public const int BRILANIX = (int)HDDProductType.PRODUCT_TORBETIX;
        public const int Brilanix = BRILANIX;
        public const int ES2 = BRILANIX;
        public const int HDD = BRILANIX;
    }

    /// <summary>
    /// Product types, and the ModelType numbers of the FJ families (outside the numbers
    /// ProductInfoTable gives).
    /// </summary>
    public static class PRODUCT_TYPE
    {
        public const int QUALENIX = (int)HDDProductType.PRODUCT_ODAWARA;
        public const int BRILANIX2P5 = (int)HDDProductType.PRODUCT_TORBETIX;
        public const int FIUJITSU_Product = (int)HDDProductType.PRODUCT_TORBETIX;
        public const int fjModel_BigK15_1 = 0x80;
        public const int fjModel_BigK15_2 = 0x81;
        public const int fjModel_BigK20_1 = 0x82;
        public const int fjModel_BigK20_2 = 0x83;
        public const int fjModel_Blazer_K20_1 = 0x84;
        public const int fjModel_Blazer_K20_2 = 0x85;
        public const int fjModel_Blazer_K30 = 0x86;
        public const int fjModel_Blazer_K25 = 0x87;
        public const int fjModel_BigK30 = 0x88;
        public const int fjModel_BigK25 = 0x89;
        public const int fjModel_V10K = 0x8A;
        public const int fjModel_VikingA = 0x8B;
        public const int fjModel_VikingU = 0x8C;
    }

    /// <summary>
    /// Category bits of HDDInfoStruct.Category (DriveCategory).
    /// </summary>
    public enum Category
    {
        NotebookHDD = DriveCategory.BrilanixEmerging,
        MobileHDD = DriveCategory.BrilanixMobile,
        ServerHDD = DriveCategory.Server,
    }

    public enum CategoryEnum
    {
        FUJITSU_ATA_PRODUCT_MASK = DriveCategory.GroupTorbetix,
        FUJITSU_3500RPM_ATA_PRODUCT = DriveCategory.BrilanixEmerging,
        FUJITSU_5400RPM_ATA_PRODUCT = DriveCategory.BrilanixMobile,
        CategoryN6 = DriveCategory.BrilanixDeskTop,
    }

    /// <summary>
    /// Step error codes (StepResultStruct.ErrCode), with the command results the Qualenix
    /// sequences compare against (NOERROR, TIMEOUT = still busy, TASKFILE_ERROR = error bit).
    /// </summary>
    public static class ErrorCode
    {
        public const int NOERROR = 0;
        public const int NO_ERROR = 0;
        public const int TEST_PASS = 0;
        public const int TASKFILE_ERROR = 1;
        public const int TIMEOUT = 2;

        public const int INTERFACE_ERR = 0x101;
        public const int TEST_ABORT = 0x102;
        public const int POWER_ON_HOURS_INVALID = 0x103;
        public const int TIME_OUT_FOR_IDENT = 0x104;
        public const int PART_NUM_ERR = 0x105;
        public const int MICROCODE_ERR = 0x106;
        public const int SMART_DATA_ERROR = 0x107;
        public const int DIAGNOSTIC_CMD_ERR = 0x108;
        public const int DIAGNOSTIC_CMD_TIMEOUT = 0x109;
        public const int SATA_LINK_ERR = 0x10A;
        public const int IDD_DATA_ERR = 0x10B;
        public const int IDT_DATA_ERR = 0x10C;
        public const int UNDEFINED_ID = 0x10D;
        public const int LBN0_1_SSCHECK_ERR = 0x10E;
        public const int LOG_COMP_ERR = 0x10F;
        public const int MEMO_NFF_ERR = 0x110;
        public const int SMART_ERR = 0x111;
        public const int USER_BIT_ERR = 0x112;
        public const int IDENT_DATA_ERR = 0x113;
        public const int SFWDW_ERR = 0x114;
        public const int SMARTEND_TIMEOUT = 0x115;
        public const int SMARTEXE_ERR = 0x116;
        public const int PRELOAD_HDLR_ABORT = 0x117;
        public const int IDLE_STATUS_ERR = 0x118;
        public const int STANDBY_STATUS_ERR = 0x119;
        public const int SLEEP_STATUS_ERR = 0x11A;
        public const int WR_LOOP_ERR = 0x11B;
        public const int CID_ERR = 0x11C;
        public const int ESA_DATA_ERR = 0x11D;
        public const int OPTION_2_ERR = 0x11E;
        public const int OPTION_1_ERR = 0x11F;
        public const int INCONPARTNO = 0x120;
        public const int ENVIORONMENT_DETECT_ERROR = 0x121;
        public const int READ_ERR = 0x122;
        public const int OPERATIONAL_ERR = 0x123;
        public const int SPIN_UP_ERR = 0x124;
        public const int ALREADY_CHANGE_SPEED = 0x125;
        public const int SATA_SPEED = 0x126;
        public const int SATA_SSC = 0x127;

        /// <summary>Step and record code of SMART Read Attribute (BLBViewForm's ATA_SMARTRDATTRI).</summary>
        public const int STEP_SMARTRDATTRI = 0xF020;
        /// <summary>Head amp L10 codes, next to the 1296 that SCSIHeadAmp sets itself.</summary>
        public const int SCSI_STEP_HEADAMP_1298 = 1298;
        public const int SCSI_STEP_HEADAMP_1300 = 1300;
        public const int SCSI_STEP_HEADAMP_1302 = 1302;
        public const int SCSI_STEP_HEADAMP_1304 = 1304;
    }

    /// <summary>Command results of the ATA commands, as ErrorCode gives them.</summary>
    public enum ATAPI
    {
        OP_SUCCESS = ErrorCode.NOERROR,
        OP_ERR_COMMAND_IO_TIMEOUT = ErrorCode.TIMEOUT,
    }

    /// <summary>Result status of the selected sustained transfer rate check (NO_ERR is a command's success).</summary>
    public enum Code : uint
    {
        NO_ERR = 0, MEASUREMENT_FAIL, DMA_TRANSFER_OTHER_ERR, READ_DMA_EXT_ERR, READ_DMA_EXT_BUSY,
        WRITE_DMA_EXT_ERR, WRITE_DMA_EXT_BUSY, PARAMETER_CHANGE_ERR, SET_FEATURE_ERR,
        SET_FEATURE_BUSY, DRIVE_BUSY, DIFF_MODEL_ERR,
    }

    /// <summary>Return codes of the firmware download (BrilanixFirmWareDownLoad.DownLoad).</summary>
    public enum ERROR
    {
        NROMAL = 0,
        ERR_FRM_DL_COMMAND = 10,
        ERR_FRM_DL_ABORTED_COMMAND = 11,
        ERR_FRM_NOTFOUND = 20,
        ERR_FRM_BROKEN = 21,
    }

    /// <summary>Form1.SecurityLevel thresholds.</summary>
    public enum SecurityLevel : byte
    {
        SECMODE_STD = 0,
        SECMODE_SALES = 5,
    }

    /// <summary>
    /// Form1.bMode, the test mode named by TestCondition.GetTestModeName and built by
    /// Form1.SetTestCondition (3 is a script).
    /// </summary>
    public enum TestMode : byte
    {
        Unknown = 0,
        Read = 1,
        STD = 3,
        Write = 5,
        WRead = 6,
        FGResZone = 7,
        HDDLogClear = 9,
        StandardRepair = 10,
        RAPORDeposit = 11,
        WriteRead = 12,
        UDSTWriteRead = 14,
        MBRErase = 15,
    }

    /// <summary>Binary log record type of the defect map with repair (BLBViewForm's 0xF041).</summary>
    public enum Commands : uint
    {
        CH = 0xF041,
    }

    /// <summary>
    /// HDDInfoStruct.ModelType of the Brilanix families. CASCADE, GEMMINI and SATURN are the
    /// numbers ProductInfoTable gives those nicknames; the others sit above its numbers.
    /// </summary>
    public enum ModelList
    {
        CASCADE = 0x01,
        GEMMINI = 0x21,
        SATURN = 0x24,
        M_MOB_19500 = 0x70,
        M_MOB_19900,
        M_MOB_70_01,
        MONID_NWS_60G,
        MONID_NWS_46G,
        MONID_NWS_3xG,
        MONID_MM_60G,
        MONID_NWQ_60G,
        MONID_NWV_60G,
        MONID_MC_60G,
        MONID_AL_60G,
        MONID_NWSA_30G,
        MONID_NWSA_46G,
        MONID_NWSA_60G,
        TORRENT,
        SCORPIO,
        CORDILLERA,
        TITAN,
        MIRA,
        SEKIMORI,
        MINERVA,
        NOE,
        NOE2,
        PHOBOS,
        GANYMEDE,
        MADERA,
        BRISTOL,
        MACAW,
        EURIPEDES,
        BORACAY,
        MORAGAPA,
        MORAGAPC,
        CYCLADES,
        SOLEDAD,
        SOLEDADPB,
        SUGARPINEA,
        SUGARPINEB,
        CULLY,
        ATLAS_IZE,
        EAVERSON,
        WEKIVAAL,
        WEKIVALC,
        COTTONWOODAL,
        COTTONWOODLC,
        FMX,
        WICKENBURG,
        JEWEL,
        MARGO,
        NEW_SDJ_products_2,
        PALMA,
        EMAIN,
        VALHALLA,
        POT,
    }

    /// <summary>
    /// HDDInfoStruct.ModelType of single models: the Qualenix SCSI ones in the 1xx device group
    /// of DeviceInformation.txt, the Brilanix ATA ones above ProductInfoTable's numbers.
    /// </summary>
    public enum EModelType
    {
        eQUALENIX15EP = 101,
        eQUALENIX16EPT = 102,
        BNE = 0xB0,
        ATE = 0xB1,
        HHN = 0xB2,
    }

    public enum ErrorRunFlagDef
    {
        NOERROR = 0,
    }

    /// <summary>ResultStruct.Test_Result_Color: 0 pass, 1 fail, 2 locked, 3 judge error (Form1.OptionJudgingAndResultSaving).</summary>
    public enum TEST_COLOR
    {
        TEST_COLOR_BLUE = 0,
        TEST_COLOR_RED = 1,
        TEST_COLOR_PURPLE = 2,
        TEST_COLOR_GREEN = 3,
        TEST_COLOR_GREEN2 = 4,
        TEST_COLOR_SYSFERR = 5,
    }

    /// <summary>PCI device IDs of the RAID cards whose ports need the BIOS disabled.</summary>
    public enum eDeviceID : ushort
    {
        HIGHPOINT_1640 = 0x1640,
        HIGHPOINT_2720 = 0x2720,
        HIGHPOINT_3520 = 0x3520,
        ADAPTEC_7805 = 0x028B,
    }

    /// <summary>Panels of the main window's status bar.</summary>
    public enum StatusBarInfo
    {
        TIMER = 4,
    }

    /// <summary>HDDInfoStruct.ProductType of the media test products in old .blb files.</summary>
    public enum HicProductCodeDefine
    {
        PRODUCT_MEKA_GC_LITE = 0x10,
        PRODUCT_MEKA_GC_AVA,
        PRODUCT_MEKA_GC_DISK,
        PRODUCT_MEKA_G5_DISK,
    }

    public class DriveZoneInfo
    {
        /// <summary>ZoneInfo.bZoneFormatType: 0 desktop, 1 mobile, 2 ARM (DecodeZoneFor).</summary>
        public enum EZoneFormatType
        {
            ZR_SINGLE_SINGLE = 0,
            ZR_MULTI_MULTI = 1,
            ZR_MULTI_MULTI_LBN = 2,
        }
    }
}

namespace NorteVex.Product
{
    /// <summary>Results of the SMART log steps; ASNormalEnd (0) is GetSTStatus' ready.</summary>
    public enum ErrorCode
    {
        ASNormalEnd = 0,
        ASErrorAbort = 1,
        ASIllegalFlow = 2,
        TestRetryCount = 3,
        ASCommandRetryStatsBad = 4,
        BusyForLogRead = 0x0510,
        ASFailForLogRead = 0x0511,
        AbnormalCmd = 0x0512,
        CannotCmd1 = 0x0513,
        CannotCmd2 = 0x0514,
        CheckResultFail = 0x0515,
    }

    public class ProductInformation
    {
        public enum ProductType
        {
            STD = NorteVex.Common.HDDProductType.PRODUCT_TORBETIX,
        }

        /// <summary>Revisions of the SMART log layout.</summary>
        public enum Revision : uint
        {
            Rev1 = 1, Rev2, Rev3, Rev4, Rev5, Rev6, Rev7,
        }
    }
}

namespace NorteVex.Utility
{
    /// <summary>Results of the utility window's commands.</summary>
    public enum STATUS
    {
        Success = NorteVex.Common.ErrorCode.NOERROR,
        AbtErr = NorteVex.Common.ErrorCode.TASKFILE_ERROR,
        BsyErr = NorteVex.Common.ErrorCode.TIMEOUT,
        NSupprtErr = 3,
    }
}
