/*
 * Defines shared enumerations and one error-record struct used across the test sequences.
 * DriveCategory is a bit-flag set whose group members are ORed from single-bit categories. Most
 * status enums follow one pattern: 0 for pass, small codes for command failure, busy or a
 * criterion over limit, and separate high single-bit values for not started and not supported. The
 * remaining enums name CBReg codes, CSVOderEnum positions, CSV data types, sector formats and
 * defect-list kinds.
 */
using System;

namespace NorteVex.Common
{
    /// <summary>
    /// Each category is a single bit, so values can be ORed; Other at 0xffff sets all sixteen low
    /// bits and therefore overlaps every group mask.
    /// </summary>
    public enum DriveCategory : int
    {
        QualenixTypeOther = 0x01,
        QualenixTypeF = 0x02,
        QualenixTypeG = 0x04,
        BrilanixEmerging = 0x08, //8
        BrilanixMobile = 0x10,
        BrilanixDeskTop = 0x20, // 32
        Server = 0x40, // 64
        QualenixTypeFJ = 0x80,  //128
        ESFF = 0x100,
        Other = 0xffff,
        /// <summary>
        /// Group masks combine members, e.g. GroupTorbetix = 0x20|0x10|0x08 = 0x38.
        /// </summary>
        GroupOdawara = QualenixTypeFJ | QualenixTypeOther | QualenixTypeF | QualenixTypeG,
        GroupTorbetix = BrilanixDeskTop | BrilanixMobile | BrilanixEmerging,
        /// <summary>
        /// GroupOdawara is 0x80|0x01|0x02|0x04 = 0x87, so GroupIDE is 0x38|0x87 = 0xBF; Server
        /// (0x40) and ESFF (0x100) fall outside it, since 0x40 &amp; 0xBF = 0.
        /// </summary>
        GroupIDE = GroupTorbetix | GroupOdawara,
    }

    /// <summary>
    /// Unlike most status enums, NOT_START here is the small code 0x04 rather than 0x4000, and
    /// codes 0x06 to 0x0C have no name.
    /// </summary>
    public enum AppleINDYStatus : UInt32
    {
        PASS = 0,
        COMMAND_FAIL = 0x01,
        COMMAND_BUSY = 0x02,
        OTHER_FAIL = 0x03,
        NOT_START = 0x04,
        UNKNOWN_FAIL = 0x05,
        RHEFOUND = 0x0D,
        TOOMANYRHE = 0x0E,
        CRITERIAOVER = 0x0F,
        NOT_SUPPORT = 0x8000
    }

    public enum CHECKEVENTLOGSTATUS : UInt32
    {
        PASS = 0,
        COMMAND_FAIL = 0x01,
        COMMAND_BUSY = 0x02,
        READ_ELOG_FAIL = 0x03,
        CRETERIA_OVER = 0x04,
        /// <summary>
        /// NOT_START and NOT_SUPPORT are single high bits, 0x4000 and 0x8000, kept apart from the
        /// small failure codes; the same pair recurs in several enums below.
        /// </summary>
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }

    public enum CheckDefectMapEntryCountSTATUS : UInt32
    {
        PASS = 0,
        COMMAND_FAIL = 0x01,
        COMMAND_BUSY = 0x02,
        CRITERIA_OVER_RDMCOUNT = 0x03,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }
    public enum CheckTemperatureSTATUS : UInt32
    {
        PASS = 0,
        COMMAND_FAIL = 0x01,
        COMMAND_BUSY = 0x02,
        CRITERIA_OVER_TEMP_HIGH = 0x03,
        CRITERIA_OVER_TEMP_LOW = 0x04,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }
    /// <summary>
    /// Only pass, a log dump failure at 0x02 and not supported are named; 0x01 has no member.
    /// </summary>
    public enum DumpNFFStatus : UInt32
    {
        PASS = 0,
        LogDumpFail = 0x02,
        NOT_SUPPORT = 0x8000,
    }

    public enum CBReg : byte
    {
        /// <summary>
        /// Two pairs share a value, ER with FT at 1 and STS with COM at 7, so converting 1 or 7
        /// back to a name cannot tell the pair apart.
        /// </summary>
        DAT = 0, ER = 1, FT = 1, SC = 2, SN = 3, CL = 4, CH = 5, DH = 6, STS = 7, COM = 7
    }

    public enum DefaultOptionErrCode : ushort
    {
        Pass = 0x00,
        /// <summary>
        /// NotRun takes 0xffff, the top of the ushort range.
        /// </summary>
        NotRun = 0xffff
    }
    /// <summary>
    /// A default value leaves Item, TransferMode and ExtCodeString null and ErrTime at
    /// DateTime.MinValue, so readers must handle those before formatting.
    /// </summary>
    public struct ErrorInfoStruct
    {
        public Int32 Step;  // step No in RPT file
        public string Item;   // item name in RPT file
        public Byte ItemNo; // item no in FW alloc which item number I've called fw.
        public DateTime ErrTime; // Part Failure Time
        public Byte Status; // error status 
        public Byte ErrReg; // error register
        public Byte CMDCode;
        public Byte ErrCode0; // error code 0                         
        public Byte ErrCode1; // error code 1 
        public Byte ErrCode2; // error code 2

        public UInt64 ErrorLBA; // Error LBA 
        public UInt64 phyCyl; // error Cylinder 
        public Byte phyHead; // Error Head
        public UInt32 phySector; // Error Sector 
        public UInt32 phyPSN; // Error PSN

        public Byte SoftErrorFlag;
        public string TransferMode;
        public UInt32 ResultCode;
        public UInt32 RetryNo;

        public string ExtCodeString;
    }
    /// <summary>
    /// There is no NOT_START member; send-diagnostic and log-sense failure and busy states take
    /// separate codes 0x01 to 0x04.
    /// </summary>
    public enum DSTStatus : UInt32
    {
        PASS = 0,
        SENDDIAG_FAIL = 0x01,
        SENDDIAG_BUSY = 0x02,
        LOGSENSE_FAIL = 0x03,
        LOGSENSE_BUSY = 0x04,
        DST_FAIL = 0x05,
        NOT_SUPPORT = 0x8000
    }
    public enum EVVENIADUMPSTATUS : UInt32
    {
        PASS = 0,
        COMMAND_FAIL = 0x01,
        COMMAND_BUSY = 0x02,
        DST_RESULT_FAIL = 0x03,         // DST Result is not passed.
        NO_SINGATURE = 0x04,          // no signature in SMART Summary error log
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000,
    }
    public enum CheckDingTestSTATUS : UInt32            // Ding test
    {
        PASS = 0,
        READ_DEFECTMAP_FAIL = 0x01,
        READ_DEFECTMAP_BUSY = 0x02,
        DING = 0x03,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000,
    }

    public enum CSVOderEnum
    {
        /// <summary>
        /// Members run without gaps from 0 to 23, so they can index a 24-slot array directly; a new
        /// member must take 24 to keep that.
        /// </summary>
        PowerOnHour = 0,
        HeadLoadHour = 1,
        SpinUpHour = 2,
        PowerCycle = 3,
        StartStop = 4,
        LoadUnload = 5,
        LoadRetruct = 6,
        PowerOnRetry = 7,
        Emergency = 8,
        TorqueAmp = 9,
        PushOuter = 10,
        CRCError = 11,
        GSense = 12,
        TempHighest = 13 ,
        TempLowest = 14 ,
        RRO_C_ERP = 15 ,
        ReadSecCnt = 16 ,
        WriteSecCnt = 17 ,
        ReadCmdCnt = 18 ,
        WriteCmdCnt = 19 ,
        TempDisTribution = 20,
        FFSWorkCount = 21,
        TempLifeAve = 22,
        LatestDeltaFH = 23
    }

    public enum CSVDataType : byte
    {
        EventLog = 0,
        RDM = 1,
        SumupRDM = 2,
    }
    public enum DataAreaFormatEnum : int
    {
        /// <summary>
        /// Native512 is 0, so a default-valued field of this type reads as Native512.
        /// </summary>
        Native512 = 0,
        Emulation4k = 1,
        Native4k = 2,
    }
    public enum DefectMapTypeFlag : int
    {
        PT_GLIST = 0x01,
        PT_PLIST = 0x02,
        /// <summary>
        /// PT_BOTH is 0x01 | 0x02 = 0x03, so it includes both single-list flags.
        /// </summary>
        PT_BOTH = (PT_GLIST | PT_PLIST)
    }

    public enum DEFAULTSTATUS : UInt32
    {
        PASS = 0,
        COMMAND_FAIL = 0x01,
        COMMAND_BUSY = 0x02,
        UNKNOWN_FAIL = 0x03,
        NOT_START = 0x4000,
        NOT_SUPPORT = 0x8000
    }

}
