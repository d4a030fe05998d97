/*
 * Declares plain data holders for error-log handling: a code-to-text pair, a set of reassignment
 * cause codes, and structs of defect-list counters and offsets, two amplifier offsets, and one
 * error-log entry. None of these types has methods, so callers fill and read every field directly.
 */
using System;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// ExtCode is paired with two texts, Msg and DspMsg; both strings are null in a
    /// default-constructed value.
    /// </summary>
    public struct ExtendMsgTable
    {
        public ushort ExtCode;
        public string Msg;
        public string DspMsg;
    }

    // Error Log Management

    public enum ReassignCauseEnum : int
    {
        /// <summary>
        /// The values are not contiguous: 0x03 and 0x04 have no member, so casting a raw cause of 3
        /// or 4 gives an unnamed value.
        /// </summary>
        ReadHardError = 0x01,
        ReadRecoverError = 0x02,
        WriteHardError = 0x05,
        ReassignCommand = 0x06,
        BasSpaceSector = 0x07,
        NeedNewSpareSector = 0x08
    }

    /// <summary>
    /// Fields mix int, ushort, UInt64 and byte widths, so a filler must convert each raw value to
    /// its field's own type; copies made by assignment do not share later updates.
    /// </summary>
    public struct RsvGListStruct
    {
        public int Total;
        public int Max_Entry;
        public int ID_NumOfEntry;
        public int pReatable;
        public int ID_Table;
        public int EntryCount;
        public ushort ID_NumOfSpare;
        public ushort ID_MaxReaCnt;
        public ushort ID_pLastSpare;
        public ushort ID_MaxSpare;
        public ushort ID_ReaEventCnt;
        public ushort ID_RdCandidateCnt;
        public ushort ID_WrCandidateCnt;
        public ushort ID_UnlockCnt;
        public ushort ID_MissReadCnt;
        public UInt64 SpareLBAHighByte;
        public int ReaErrLogTable;
        public byte pListType;

        public int Speare_offset;
        public int pad_offset;
        public int Length_offset;
        public int cause_offset;
    }

    public struct RsvHDAmpStruct
    {
        public int MPG_AMP_OFFSET;
        public int CURR_AMP_OFFSET;
    }

    /// <summary>
    /// ScodeMsg is the only reference field here, so a default entry has it null while every
    /// numeric field is zero.
    /// </summary>
    public struct RsvRDMErrorLogStruct
    {
        public UInt64 ulErrLba;
        public UInt64 ulSpareLBA;
        public UInt16 usScode;
        public string ScodeMsg;
        public UInt16 usStatus;
        public Byte bRetry;
        public Byte bRro;
        public UInt16 usTempSec;
        public UInt64 ulTempHour;
        public UInt64 ulUEC;
        public UInt16 fst_spare;
        public UInt16 lst_spare;
        public UInt16 temp_data;
        public UInt16 headamp;
        public UInt16 pwm_dac;
        public UInt16 rotational_acuracy;
        public UInt16 poh;
    }
}
