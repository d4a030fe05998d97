/*
 * Splits a packed UEC value into a class byte, a 16-bit code and a severity byte. It turns them
 * into a short class label, a five-character severity label, a description left-justified to 28
 * columns and a 16-bit status code. A caller builds an instance with the raw value and a status
 * word, calls ConvertUECtoScode, keeps the returned code and then reads the three labels through
 * the properties, which hold only the latest call's results. The class byte picks one branch, and
 * most branches run one switch for the description and a separate switch for the status code. The
 * severity label is chosen last, from the severity bits alone. Severity changes the description
 * only in MOTOR, SERVO, MEDIA and QM, and the status word is consulted for a single MEDIA code.
 */
using System;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Decodes one UEC value into a class label, a severity label, a description padded to 28
    /// characters, and a numeric status code. The results are held in fields, so one instance
    /// describes only the most recent ConvertUECtoScode call.
    /// </summary>
    public class UECDecode
    {
        /// <summary>
        /// Status word given by the caller. It is read only for MEDIA code 0x34, where bits 0x10
        /// and 0x20 choose the returned code.
        /// </summary>
        ushort status;
        /// <summary>
        /// Raw UEC. Only the low 32 bits are decoded. Bits 0..15 are the code, bits 16..23 the
        /// class and bits 24..31 the severity.
        /// </summary>
        UInt64 ulUEC;
        /// <summary>
        /// Backing field for UEC_CLASS. Every branch of the class switch assigns it, including the
        /// one for unknown classes, so after any call it holds a label rather than the reset value.
        /// The labels are not all the same width, and RMW_PP has no leading space. Code that lines
        /// up columns from this label must pad or trim it itself.
        /// </summary>
        string stUEC_CLASS = "";
        /// <summary>
        /// Backing field for UEC_SEV. Only the severity switch at the end of ConvertUECtoScode
        /// writes it, never a class branch. A class can therefore test the severity bits for its
        /// own naming without affecting this label, and the label can disagree with the table a
        /// class chose.
        /// </summary>
        string stUEC_SEV = "";
        /// <summary>
        /// Backing field for the description. ConvertUECtoScode resets it to Unknown, but every
        /// class branch assigns a fresh value before the final padding, so that word never reaches
        /// a caller. An unmatched code shows UNKNOWN_ERR instead, while BATS, IDLE and an unknown
        /// class show only spaces.
        /// </summary>
        string stUEC_comment = "";
        NorteVex.Common.HDDInfoStruct Hddinfo = new NorteVex.Common.HDDInfoStruct();
        /// <summary>
        /// Empty until ConvertUECtoScode has run. The class labels are not padded afterwards, so
        /// their lengths are whatever the literals hold.
        /// </summary>
        public string UEC_CLASS
        {
            get { return stUEC_CLASS; }
        }
        /// <summary>
        /// Empty until ConvertUECtoScode has run. After that it is always one of the five-character
        /// severity labels.
        /// </summary>
        public string UEC_SEV
        {
            get { return stUEC_SEV; }
        }
        /// <summary>
        /// Holds the description as padded by the last ConvertUECtoScode call, so it is at least 28
        /// characters long. Before the first call it is empty.
        /// </summary>
        public string UEC_Mesage
        {
            get { return stUEC_comment; }
        }
        /// <summary>
        /// Only stores the inputs. No decoding happens until ConvertUECtoScode is called.
        /// </summary>
        public UECDecode(NorteVex.Common.HDDInfoStruct HDD, ushort STATUS, UInt64 UEC)
        {
            // Takes the three values as given, with no range checks. Any class, code or severity
            // is accepted here and is sorted out only when ConvertUECtoScode runs, so constructing
            // the object does no decoding and costs only three assignments.
            Hddinfo = HDD;
            status = STATUS;
            // The value is kept whole, but decoding never looks above bit 31 because each
            // extraction masks after shifting. For example 0x10F070034 decodes exactly like
            // 0x0F070034: class MEDIA, code 0x34, severity HARD.
            ulUEC = UEC;
        }
        /// <summary>
        /// Fills the three label fields and returns the status code for the current UEC. The
        /// description and the returned code come from two separate switches in each class, so
        /// adding a code means editing both. A code found in only one of them gets a name but
        /// returns 0, or the reverse.
        /// </summary>
        public ushort ConvertUECtoScode()
        {
            // All outputs are reset first so that a second call on the same instance never keeps a
            // label left over from an earlier UEC.
            stUEC_comment = "Unknown";
            // Clearing the class and severity labels here means that a branch which leaves them
            // unassigned shows empty text instead of a label from an earlier call. In the present
            // code every path assigns both before the method returns.
            stUEC_CLASS = "";
            stUEC_SEV = "";
            // The code stays 0 for any class or code that has no mapping. BATS, IDLE, RA, XOR and
            // unknown classes always return 0.
            ushort usCode = 0;
            // The three parts are extracted once, before any branching, and never changed
            // afterwards, so every switch below sees the same values. They are unsigned, so the
            // hex case labels compare as plain numbers, and a label written as 0x2c matches the
            // same code as one written 0x2C.
            UInt32 dwUecClass, dwUecCode, dwUecSevCode;
            // The class is bits 16..23. For example, 0x0F070034 gives class 0x07 (MEDIA).
            dwUecClass = (UInt32)((ulUEC >> 16) & 0x00FF);
            // The code is the full low 16 bits. Every case label is at most 0xFF, so a code such
            // as 0x0134 falls through to the default branches.
            dwUecCode = (UInt32)(ulUEC & 0xFFFF);
            // The severity keeps bits 24..31 but leaves them shifted to bits 8..15. For example,
            // 0x0F070034 gives 0x0F00. Compare it against values like 0x100 and 0xF00, not 0x01
            // and 0x0F. Anything set in bits 28..31 makes the value miss every named severity.
            dwUecSevCode = (UInt32)((ulUEC >> 16) & 0xFF00);

            // Each class branch sets the class label and the description. Some branches also
            // choose the code. The severity label is set afterwards, independently of the class.
            switch (dwUecClass)
            {
                // Class 0 does no code lookup at all. Every BATS UEC gets the same blank
                // description and status 0, whatever its code and severity. For example 0x0F000012
                // gives the BATS label, severity HARD, 28 spaces and 0.
                case 0x00:
                    stUEC_CLASS = " BATS   ";
                    // This is a blank description, not a name. The padding at the end of the
                    // method widens it from 26 to 28 spaces.
                    stUEC_comment = "                          ";
                    break;

                // CF names depend only on the code, never on severity, so 0x00010012 and
                // 0x0F010012 both read DRAM_ERR and both return 0xE112. The first switch always
                // assigns a description, because its default supplies UNKNOWN_ERR for codes it
                // does not list.
                case 0x01:
                    stUEC_CLASS = " CF     ";
                    // The order of cases inside this switch has no effect on the result. 0xFF is
                    // listed before 0xEE and both are matched by value, so a new code can be
                    // inserted anywhere, as long as each value appears only once, which the
                    // compiler enforces for case labels.
                    switch (dwUecCode)    // UEC_CF_CODE=code part of UEC as defined in HLD 6.23
                    {
                        case 0x01:
                            // This literal already carries trailing spaces. The final step pads to
                            // at least 28 columns and never trims, so removing the spaces here
                            // gives the same output as long as the literal is no longer than 28
                            // characters.
                            stUEC_comment = "INVALID_REQUEST             ";
                            break;
                        case 0x05:
                            stUEC_comment = "RA_INVALID_EYECATCHER";
                            break;
                        case 0x06:
                            stUEC_comment = "RA_INVALID_LBA";
                            break;
                        case 0x11:
                            stUEC_comment = "SRAM_ERR";
                            break;
                        case 0x12:
                            stUEC_comment = "DRAM_ERR";
                            break;
                        case 0x40:
                            stUEC_comment = "E2P_RD_ERR";
                            break;
                        case 0x41:
                            stUEC_comment = "E2P_WRITE_ERR";
                            break;
                        case 0x42:
                            stUEC_comment = "E2P_ECC_ERR";
                            break;

                        case 0x44:
                            stUEC_comment = "SPINUP_ERR";
                            break;
                        case 0x48:
                            stUEC_comment = "RSVDLBA_RD_ERR";
                            break;
                        case 0x49:
                            stUEC_comment = "RSVDLBA_WR_ERR";
                            break;
                        case 0x4A:
                            stUEC_comment = "RSVDLBA_INVALID_EYECATCHER";
                            break;
                        case 0x4B:
                            stUEC_comment = "RSVDLBA_INVALID_CHECKSUM";
                            break;

                        case 0x50:
                            stUEC_comment = "WR_TEST_CMP_ERR";
                            break;
                        case 0x51:
                            stUEC_comment = "WR_TEST_RD_ERR";
                            break;
                        case 0x52:
                            stUEC_comment = "WR_TEST_WR_ERR";
                            break;
                        // For example, UEC 0x000100FF decodes to class 1, code 0xFF and severity
                        // 0. It reads FLASHWR_MUSE1 with severity INFO and returns 0xE1FF from the
                        // second switch.
                        case 0xFF:
                            stUEC_comment = "FLASHWR_MUSE1";
                            break;
                        case 0xEE:
                            stUEC_comment = "FORCE_POR_ERR";
                            break;
                        // Any code without a case lands here, including codes above 0xFF such as
                        // 0x0101. The second switch has no case for those either, so they read
                        // UNKNOWN_ERR and return 0, the same result as a named code like 0x11.
                        default:        //don't know
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    // Code 0x11 (SRAM_ERR) has a name but no entry here, so it returns 0.
                    switch (dwUecCode)
                    {
                        // Each mapped CF code returns 0xE100 plus the UEC code, so 0x40 gives
                        // 0xE140 and 0x4A gives 0xE14A. A new CF entry that keeps this pattern
                        // needs a case here as well as a name in the switch above.
                        case 0x01:
                            usCode = 0xe101;
                            break;
                        case 0x05:
                            usCode = 0xe105;
                            break;
                        case 0x06:
                            usCode = 0xe106;
                            break;
                        case 0x12:
                            usCode = 0xe112;
                            break;
                        case 0x40:
                            usCode = 0xe140;
                            break;
                        case 0x41:
                            usCode = 0xe141;
                            break;
                        case 0x42:
                            usCode = 0xe142;
                            break;
                        case 0x44:
                            usCode = 0xe144;
                            break;
                        case 0x48:
                            usCode = 0xe148;
                            break;
                        case 0x49:
                            usCode = 0xe149;
                            break;
                        case 0x4A:
                            usCode = 0xe14a;
                            break;
                        case 0x4B:
                            usCode = 0xe14b;
                            break;
                        case 0x50:
                            usCode = 0xe150;
                            break;
                        case 0x51:
                            usCode = 0xe151;
                            break;
                        case 0x52:
                            usCode = 0xe152;
                            break;
                        case 0xEE:
                            usCode = 0xe1ee;
                            break;
                        // The lowercase 0xff here and the uppercase 0xFF in the name switch are
                        // the same value, so this case pairs with FLASHWR_MUSE1.
                        case 0xff:
                            usCode = 0xe1ff;
                            break;
                        default:        //don't know
                            break;
                    }
                    // This break leaves the outer class switch. No other class branch runs, and
                    // control continues with the severity switch and then the final padding,
                    // neither of which touches usCode.
                    break;

                // SANITY names ignore severity, like CF names. Codes 0x03..0x07 and 0x80..0x84
                // have names, while 0x00..0x02, 0x08..0x7F and everything from 0x85 upward read
                // UNKNOWN_ERR.
                case 0x02:
                    stUEC_CLASS = " SANITY ";
                    switch (dwUecCode)    // UEC_SANITY_CODE = code part of UEC as defined in HLD 23.23
                    {
                        case 0x03:
                            stUEC_comment = "PROC_ERR";
                            break;
                        case 0x04:
                            stUEC_comment = "REASSIGN_WR_FAILED";
                            break;
                        case 0x05:
                            stUEC_comment = "RDM_LIST_FULL";
                            break;
                        case 0x06:
                            stUEC_comment = "UEC_NO_SPARES_AVAIL";
                            break;
                        case 0x07:
                            stUEC_comment = "AHB_ACCESS_ERR";
                            break;
                        case 0x80:
                            stUEC_comment = "SRAM_0_PARITY_ERR";
                            break;
                        case 0x81:
                            stUEC_comment = "SRAM_1_PARITY_ERR";
                            break;
                        case 0x82:
                            stUEC_comment = "SRAM_2_PARITY_ERR";
                            break;
                        case 0x83:
                            stUEC_comment = "SRAM_ECC_PARITY_ERR";
                            break;
                        case 0x84:
                            stUEC_comment = "SRAM_FC_SEQ__PARITY_ERR";
                            break;
                        default: //don't know
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    // Only 0x05 and 0x06 produce a status code in this class. Every other SANITY
                    // code returns 0.
                    switch (dwUecCode)
                    {
                        // Both mapped codes give 0xE200 plus the code, so 0x05 returns 0xE205.
                        // Named codes such as 0x80 (SRAM_0_PARITY_ERR) or 0x03 (PROC_ERR) fall to
                        // the default and return 0, so a zero result does not mean the code was
                        // unknown.
                        case 0x05:
                            usCode = 0xe205;
                            break;
                        case 0x06:
                            usCode = 0xe206;
                            break;
                        default: //don't know
                            break;
                    }
                    // SANITY therefore ends with 0xE205, 0xE206 or 0, and the severity bits have
                    // no influence on either the name or the result.
                    break;

                // MOTOR is the only class whose status code is fixed before the code is looked at.
                // 777 decimal is 0x309, which matters when comparing it with the hex codes that
                // the other classes return.
                case 0x03:
                    stUEC_CLASS = " MOTOR ";
                    // Every MOTOR UEC returns 777 (decimal, not hex), whatever the code or
                    // severity.
                    usCode = 777;
                    // With severity 0 the code is read as a state, such as START_INPROGRESS. With
                    // any other severity the same number names a fault, so 0x01 and 0x02 mean
                    // different things on each side.
                    if (dwUecSevCode == 0x00)    // UEC_MOTOR_CODE = code part of UEC as defined in HLD 23.23
                    {
                        // Only 0x01, 0x02 and 0x09 have names here. For example 0x00030009
                        // (severity 0, code 9) reads DCOMP_EXTENDED with severity INFO. 0x01030009
                        // has severity 0x100 and so takes the other table, reading
                        // MODULE_VCMN_HISIDE_OT_FAULT with severity SOFT. Both return 777.
                        switch (dwUecCode)
                        {
                            case 0x01:
                                stUEC_comment = "START_INPROGRESS";
                                break;
                            case 0x02:
                                stUEC_comment = "SPINUP_COMPLETE";
                                break;
                            case 0x09:
                                stUEC_comment = "DCOMP_EXTENDED";
                                break;
                            default: //don't know
                                stUEC_comment = "UNKNOWN_ERR";
                                break;
                        }
                    }
                    else
                    {
                        // Codes 0x1D..0x36 repeat the names of 0x01..0x1A, with a few spelling
                        // differences. A given name can therefore come from two different codes.
                        switch (dwUecCode)
                        {
                            // The test above asks only whether the severity is zero, so even a
                            // severity value such as 0x1000 lands in this table. For UEC
                            // 0x10030001 the description is 12_5_VOK_ERR, while the severity
                            // switch finds no match for 0x1000 and labels it INFO. A fault name
                            // can therefore appear beside an INFO label.
                            case 0x01:
                                stUEC_comment = "12_5_VOK_ERR";
                                break;
                            case 0x02:
                                stUEC_comment = "12VOK_ERR";
                                break;
                            case 0x03:
                                stUEC_comment = "GROSS_SPEED_ERR";
                                break;
                            case 0x04:
                                stUEC_comment = "INDSENSE_MEASUREMENT_TO";
                                break;
                            case 0x05:
                                stUEC_comment = "INTERNAL_ERR";
                                break;
                            case 0x06:
                                stUEC_comment = "INTERNAL_ERR_TO_12VNOTOK";
                                break;
                            case 0x07:
                                stUEC_comment = "MODULE_MID_DIE_OT_FAULT";
                                break;
                            case 0x08:
                                stUEC_comment = "MODULE_OV_TEMP_ERR";
                                break;
                            case 0x09:
                                stUEC_comment = "MODULE_VCMN_HISIDE_OT_FAULT";
                                break;
                            case 0x0A:
                                stUEC_comment = "MODULE_VCMP_HISIDE_OT_FAULT";
                                break;
                            case 0x0B:
                                stUEC_comment = "NO_FEEDBACK_DETECTED";
                                break;
                            case 0x0C:
                                stUEC_comment = "OL_COMM_FAILURE";
                                break;
                            case 0x0D:
                                stUEC_comment = "OV_CURRENT_ERR";
                                break;
                            case 0x0E:
                                stUEC_comment = "REGULATE_VOK_ERR";
                                break;
                            case 0x0F:
                                stUEC_comment = "SETTLE_TIMEOUT";
                                break;
                            case 0x10:
                                stUEC_comment = "SPEED_ERR";
                                break;
                            case 0x11:
                                stUEC_comment = "SPINDLE_CURRENT";
                                break;
                            case 0x12:
                                stUEC_comment = "SPINUP_COMP_ERR";
                                break;
                            case 0x13:
                                stUEC_comment = "SPINUP_KICK_ERR";
                                break;
                            case 0x14:
                                stUEC_comment = "SPINUP_TIMEOUT";
                                break;
                            case 0x15:
                                stUEC_comment = "SPNSENSE_SPEED_ERR";
                                break;
                            case 0x16:
                                stUEC_comment = "SPNSENSE_TIMEOUT";
                                break;
                            case 0x17:
                                stUEC_comment = "SYSCLK_WATCH_DOG_ERR";
                                break;
                            case 0x18:
                                stUEC_comment = "TARGET_SPEED_ERR";
                                break;
                            case 0x19:
                                // Code 0x19 is mapped to the literal UNKNOWN_ERR, as is 0x35
                                // below. These read exactly like codes that have no case at all,
                                // so the description cannot tell them apart; only the raw code
                                // can.
                                stUEC_comment = "UNKNOWN_ERR";
                                break;
                            case 0x1A:
                                stUEC_comment = "VCMDAC_WATCH_DOG_ERR";
                                break;
                            // 0x1B and 0x1C produce the same text, and unlike most of this table
                            // they have no repeat in the 0x1D..0x36 range. A reader of the
                            // description alone cannot tell which of the two codes was reported.
                            case 0x1B:
                                stUEC_comment = "POWER_DRIVER_VERSION_ERR";
                                break;
                            case 0x1C:
                                stUEC_comment = "POWER_DRIVER_VERSION_ERR";
                                break;
                            case 0x1D:
                                stUEC_comment = "12_5_VOK_ERR";
                                break;
                            case 0x1E:
                                stUEC_comment = "12VOK_ERR";
                                break;
                            case 0x1F:
                                stUEC_comment = "GROSS_SPEED_ERR";
                                break;
                            case 0x20:
                                stUEC_comment = "INDSENSE_MEASUREMENT_TO";
                                break;
                            // Here the repeated range uses INTRNL_ERR and INTRNL_ERR_TO_12VNOTOK,
                            // and 0x2B below uses SETTLE_TO. The first range uses INTERNAL_ERR,
                            // INTERNAL_ERR_TO_12VNOTOK and SETTLE_TIMEOUT instead. Code that
                            // matches on the description text must accept both spellings.
                            case 0x21:
                                stUEC_comment = "INTRNL_ERR";
                                break;
                            case 0x22:
                                stUEC_comment = "INTRNL_ERR_TO_12VNOTOK";
                                break;
                            case 0x23:
                                stUEC_comment = "MODULE_MID_DIE_OT_FAULT";
                                break;
                            case 0x24:
                                stUEC_comment = "MODULE_OV_TEMP_ERR";
                                break;
                            case 0x25:
                                stUEC_comment = "MODULE_VCMN_HISIDE_OT_FAULT";
                                break;
                            case 0x26:
                                stUEC_comment = "MODULE_VCMP_HISIDE_OT_FAULT";
                                break;
                            case 0x27:
                                stUEC_comment = "NO_FEEDBACK_DETECTED";
                                break;
                            case 0x28:
                                stUEC_comment = "OL_COMM_FAILURE";
                                break;
                            case 0x29:
                                stUEC_comment = "OV_CURRENT_ERR";
                                break;
                            case 0x2A:
                                stUEC_comment = "REGULATE_VOK_ERR";
                                break;
                            case 0x2B:
                                stUEC_comment = "SETTLE_TO";
                                break;
                            case 0x2C:
                                stUEC_comment = "SPEED_ERR";
                                break;
                            case 0x2D:
                                stUEC_comment = "SPINDLE_CURRENT";
                                break;
                            case 0x2E:
                                stUEC_comment = "SPINUP_COMP_ERR";
                                break;
                            case 0x2F:
                                stUEC_comment = "SPINUP_KICK_ERR";
                                break;
                            case 0x30:
                                stUEC_comment = "SPINUP_TIMEOUT";
                                break;
                            case 0x31:
                                stUEC_comment = "SPNSENSE_SPEED_ERR";
                                break;
                            case 0x32:
                                stUEC_comment = "SPNSENSE_TIMEOUT";
                                break;
                            case 0x33:
                                stUEC_comment = "SYSCLK_WATCH_DOG_ERR";
                                break;
                            case 0x34:
                                stUEC_comment = "TARGET_SPEED_ERR";
                                break;
                            case 0x35:
                                stUEC_comment = "UNKNOWN_ERR";
                                break;
                            case 0x36:
                                stUEC_comment = "VCMDAC_WATCH_DOG_ERR";
                                break;
                            default: //don't know
                                stUEC_comment = "UNKNOWN_ERR";
                                break;
                        }
                    }
                    // usCode was set to 777 before the severity test, and neither description path
                    // touches it, so this break always hands 777 on to the return.
                    break;

                // In SERVO, severity picks which of two name tables is used, but the status switch
                // after them reads only the code. The same code therefore returns the same status
                // at any severity, even when its name changes or becomes UNKNOWN_ERR.
                case 0x04:
                    stUEC_CLASS = " SERVO ";
                    // As in MOTOR, severity 0 selects informational names. Any other severity
                    // selects the fault table, where most codes are even.
                    if (dwUecSevCode == 0x00)    // UEC_SERVO_CODE = code part of UEC as defined in HLD 23.23
                    {
                        // Only 0x01..0x03 are named at severity 0. Code 0x02 reads
                        // R_COIL_DERATE_ON at severity 0 but EZERO_HEAD_NOT_EXIST at severity
                        // 0x100. Codes 0x01 and 0x03 with a non-zero severity read UNKNOWN_ERR,
                        // because the fault table has no entry for them.
                        switch (dwUecCode)
                        {
                            case 0x01:
                                stUEC_comment = "RATE_INPROGRESS";
                                break;
                            case 0x02:
                                stUEC_comment = "R_COIL_DERATE_ON";
                                break;
                            case 0x03:
                                stUEC_comment = "R_COIL_DERATE_OFF";
                                break;
                            default: //don't know
                                stUEC_comment = "UNKNOWN_ERR";
                                break;
                        }
                    }
                    else
                    {
                        // As in MOTOR, any non-zero value chooses this table, including values
                        // that the severity switch labels INFO. Every even code from 0x02 to 0x5E
                        // has a name, plus the odd codes 0x1D, 0x1F and 0x21. All other codes read
                        // UNKNOWN_ERR.
                        switch (dwUecCode)
                        {
                            case 0x02:
                                stUEC_comment = "EZERO_HEAD_NOT_EXIST";
                                break;
                            case 0x04:
                                stUEC_comment = "BEMF_MOVEMENT_INPROGRESS";
                                break;
                            case 0x06:
                                stUEC_comment = "BEMF_TO_ERR";
                                break;
                            case 0x08:
                                stUEC_comment = "ADC_CONVERSION_TIMEOUT";
                                break;
                            case 0x0A:
                                stUEC_comment = "LUL_CALIB_ERR";
                                break;
                            case 0x0C:
                                stUEC_comment = "INVALID_5_VOLTS";
                                break;
                            case 0x0E:
                                stUEC_comment = "INVALID_12_VOLTS";
                                break;
                            case 0x10:
                                stUEC_comment = "INVALID_HARMONIC_REQ";
                                break;
                            case 0x12:
                                stUEC_comment = "GAINBEMF_CALIB_ERR";
                                break;
                            case 0x14:
                                stUEC_comment = "VOFFBEMF_CALIB_ERR";
                                break;
                            case 0x16:
                                stUEC_comment = "INVALID_TEMPERATURE";
                                break;
                            case 0x18:
                                stUEC_comment = "TRUNCATED_REZERO";
                                break;
                            case 0x1A:
                                stUEC_comment = "HEADS_NOT_LOADED";
                                break;
                            case 0x1C:
                                stUEC_comment = "NO_SEEK_COMPLETE";
                                break;
                            case 0x1E:
                                stUEC_comment = "SEEK_TIMEOUT";
                                break;
                            case 0x20:
                                stUEC_comment = "SEEK_ERR";
                                break;
                            case 0x22:
                                stUEC_comment = "TRK_FOLLOWING_ERR";
                                break;
                            case 0x24:
                                stUEC_comment = "TRK_FOLLOW_TIMEOUT";
                                break;
                            case 0x26:
                                stUEC_comment = "KT_SEEK_OUT_OF_RANGE";
                                break;
                            case 0x28:
                                stUEC_comment = "DAC_OFFSET_CALIB_ERR";
                                break;
                            case 0x2A:
                                stUEC_comment = "LOAD_SPEED_ERR";
                                break;
                            case 0x2C:
                                stUEC_comment = "PKF_CALIB_TIMEOUT";
                                break;
                            case 0x2E:
                                stUEC_comment = "ADC_CALIB_ERR";
                                break;
                            case 0x30:
                                stUEC_comment = "ADC_OFFSET_ERR";
                                break;
                            case 0x32:
                                stUEC_comment = "ADC_LIMIT_ERR";
                                break;
                            case 0x34:
                                stUEC_comment = "BALANCER_RESISTANCE_ERR";
                                break;
                            case 0x36:
                                // The trailing space is part of the literal. The final padding
                                // only adds spaces, so the text shown is the same with or without
                                // it.
                                stUEC_comment = "BALANCER_RESISTANCE_LMT_ERR ";
                                break;
                            case 0x38:
                                stUEC_comment = "FIRST_CYLINDER_ERR";
                                break;
                            case 0x3A:
                                stUEC_comment = "VALID_CYLINDER_ERR";
                                break;
                            case 0x3C:
                                stUEC_comment = "ADC_SATURATION_ERR";
                                break;
                            case 0x3E:
                                stUEC_comment = "LATCH_BREAK_TO_ERR";
                                break;
                            case 0x40:
                                stUEC_comment = "MRR_OUT_OF_RANGE";
                                break;
                            case 0x42:
                                stUEC_comment = "VCM_RETRACT_ERR";
                                break;
                            case 0x44:
                                stUEC_comment = "LOAD_RETRY_ERR";
                                break;
                            case 0x46:
                                stUEC_comment = "DFT_SHARP_ERR";
                                break;
                            case 0x48:
                                stUEC_comment = "LUL_STATE_ERR";
                                break;
                            case 0x4A:
                                stUEC_comment = "TFCR_OUT_OF_RANGE";
                                break;
                            case 0x4C:
                                stUEC_comment = "MEASURE_GMR_TIMEOUT";
                                break;
                            case 0x4E:
                                stUEC_comment = "MEASURE_RCOIL_FAILED";
                                break;
                            case 0x50:
                                stUEC_comment = "SHARP_PARITY_ERR";
                                break;
                            case 0x52:
                                stUEC_comment = "SHARP_PARITY_RATE_ERR";
                                break;
                            case 0x54:
                                stUEC_comment = "SHARP_DECODE_ERR";
                                break;
                            case 0x56:
                                stUEC_comment = "SHARP_DECODE_RATE_ERR";
                                break;
                            case 0x58:
                                stUEC_comment = "SHARP_TO_ERR";
                                break;
                            case 0x5A:
                                stUEC_comment = "SHARP_TO_RATE_ERR";
                                break;
                            case 0x5C:
                                stUEC_comment = "SHARP_OTHER_ERR";
                                break;
                            case 0x5E:
                                stUEC_comment = "SHARP_OTHER_RATE_ERR";
                                break;
                            // These odd codes sit out of order among the even ones. A switch
                            // matches by value, so their position does not affect the result.
                            case 0x1D:
                                // 0x1D, 0x1F and 0x21 have names but no case in the status switch
                                // below, so they return 0. Their neighbours 0x1E, 0x20 and 0x22
                                // return 6, 2 and 9.
                                stUEC_comment = "SOFT_SEEK_TIMEOUT";
                                break;
                            case 0x1F:
                                stUEC_comment = "SOFT_SEEK_ERROR";
                                break;
                            case 0x21:
                                stUEC_comment = "SOFT_TRK_FOLLOWING_ERROR";
                                break;
                            default: //don't know
                                stUEC_comment = "UNKNOWN_ERR";
                                break;
                        }
                    }

                    // This mapping ignores severity, unlike the description above. It also uses
                    // codes, such as 0x11, 0x41 and 0x5F, that have no name in either SERVO
                    // description table. Those UECs return a status code while their description
                    // reads UNKNOWN_ERR.
                    switch (dwUecCode)
                    {
                        // The status codes here follow no single pattern. 0x11, 0x13 and 0x20 all
                        // return 2, 0x1E returns 6 and 0x22 returns 9, while 0x41, 0x43, 0x47,
                        // 0x5F and 0x37 return 0xE400 plus the code. Several codes therefore share
                        // one result.
                        case 0x11:
                            usCode = 0x02;
                            break;
                        case 0x13:
                            usCode = 0x02;
                            break;
                        // 0x1E shows how the two mappings diverge. With severity 0 the name table
                        // has no entry, so the description reads UNKNOWN_ERR, yet the result is
                        // still 6. With any other severity it reads SEEK_TIMEOUT and also returns
                        // 6.
                        case 0x1E:
                            usCode = 0x06;
                            break;
                        case 0x20:
                            usCode = 0x02;
                            break;
                        case 0x22:
                            usCode = 0x09;
                            break;
                        // Besides 0x41, the codes 0x13, 0x43, 0x47 and 0x37 have no SERVO name in
                        // either table. Every one of them returns a status code beside
                        // UNKNOWN_ERR.
                        case 0x41:
                            usCode = 0xe441;
                            break;
                        case 0x43:
                            usCode = 0xe443;
                            break;
                        case 0x47:
                            usCode = 0xe447;
                            break;
                        case 0x5F:
                            usCode = 0xe45f;
                            break;
                        // 0x37 sits at the end of the list, out of numeric order. Matching is by
                        // value, so its position has no effect.
                        case 0x37:
                            usCode = 0xe437;
                            break;
                        default:
                            break;
                    }
                    // End of SERVO. Whatever usCode holds now is returned unchanged, because
                    // nothing after the class switch writes it.
                    break;

                // HI names depend only on the code. The named codes are 0x01..0x06, 0x0A..0x0C and
                // a long run from 0x27 to 0x77 with some gaps. Anything else, such as 0x07 or
                // 0x0D, reads UNKNOWN_ERR.
                case 0x05:
                    stUEC_CLASS = " HI    ";
                    switch (dwUecCode)
                    {
                        case 0x01:
                            stUEC_comment = "SYSECC_ERR_FOUND";
                            break;
                        case 0x02:
                            stUEC_comment = "FRAME_ERR_FOUND";
                            break;
                        case 0x03:
                            stUEC_comment = "HOVR_FOUND";
                            break;
                        case 0x04:
                            stUEC_comment = "BHERR_FOUND";
                            break;
                        case 0x05:
                            stUEC_comment = "SDB_FRAME_ERR";
                            break;
                        case 0x06:
                            stUEC_comment = "BH_PARITY_ERR_FOUND";
                            break;

                        case 0x0A:
                            stUEC_comment = "CDBOP_ERR";
                            break;
                        case 0x0B:
                            stUEC_comment = "LBA_OUT_OF_RANGE";
                            break;
                        case 0x0C:
                            stUEC_comment = "ILLRQST_INVFLD_CDB";
                            break;
                        case 0x27:
                            stUEC_comment = "SYNCHRONOUS_DATA_XFER_ERR";
                            break;
                        case 0x28:
                            stUEC_comment = "ACK_SYNCHRONIZATION_ERR";
                            break;
                        case 0x29:
                            stUEC_comment = "UNSUPPORTED_LUN";
                            break;
                        case 0x2A:
                            stUEC_comment = "MESSAGE_REJECT_ERR";
                            break;
                        case 0x2B:
                            stUEC_comment = "ATN_DROPPED_TOO_LATE";
                            break;
                        case 0x2C:
                            stUEC_comment = "PAR_RCV_WHEN_NO_TARG_MSG";
                            break;
                        case 0x2D:
                            stUEC_comment = "BUFFER_CRC_ERR_ON_READ";
                            break;
                        case 0x2E:
                            stUEC_comment = "INTERNAL_TARGET_FAILURE";
                            break;
                        case 0x2F:
                            stUEC_comment = "SELECTION_RESELECTION_ERR";
                            break;
                        case 0x30:
                            stUEC_comment = "PAR_ERR_INIT";
                            break;
                        case 0x31:
                            stUEC_comment = "PAR_ERR_TARG";
                            break;
                        case 0x32:
                            stUEC_comment = "INIT_DETECTED_ERR_MSG_REC";
                            break;
                        case 0x33:
                            stUEC_comment = "INAPPROPRIATE_ILLEGAL_MSG";
                            break;
                        case 0x34:
                            stUEC_comment = "OVERLAPPED_CMDS_ATTEMPTED";
                            break;
                        case 0x35:
                            stUEC_comment = "MISCOMPARE_DURING_VERIFY";
                            break;
                        case 0x36:
                            stUEC_comment = "RESERVATION_CONFLICT";
                            break;
                        case 0x37:
                            stUEC_comment = "DEVICE_IDENTIFIER_CHANGED";
                            break;
                        case 0x38:
                            stUEC_comment = "INV_REL_OF_PERS_RSV";
                            break;
                        case 0x39:
                            stUEC_comment = "ESI_UNSPECIFIED_FAILURE";
                            break;
                        case 0x3A:
                            stUEC_comment = "ESI_UNSUPPORTED_FUNCTION";
                            break;
                        case 0x3B:
                            stUEC_comment = "ESI_ENCLOSURE_UNAVAILABLE";
                            break;
                        case 0x3C:
                            stUEC_comment = "SES_TIMEOUT";
                            break;
                        case 0x3E:
                            stUEC_comment = "DATA_PHASE_ERROR";
                            break;
                        case 0x3F:
                            stUEC_comment = "ABORT_BY_LIP";
                            break;
                        case 0x40:
                            stUEC_comment = "INVALID_REL_PRSV";
                            break;
                        case 0x41:
                            stUEC_comment = "LOW_POWER_COND_ON";
                            break;
                        case 0x42:
                            stUEC_comment = "SPC_BUFFER_NOT_ALLOCATED";
                            break;
                        case 0x43:
                            stUEC_comment = "IU_SCSI_CRC_ERR";
                            break;
                        case 0x44:
                            stUEC_comment = "ECHO_BUFFER_OVERWRITTEN";
                            break;
                        case 0x45:
                            stUEC_comment = "FORMATTED_NO_PLIST";
                            break;
                        case 0x46:
                            stUEC_comment = "EMC_INVALID_SKIP_CDB";
                            break;
                        case 0x47:
                            stUEC_comment = "EMC_MASK_LEN_MISMATCH";
                            break;
                        case 0x48:
                            stUEC_comment = "EMC_HARD_RESET";
                            break;
                        case 0x4A:
                            stUEC_comment = "XRDY_CREDIT_ERROR";
                            break;
                        case 0x4B:
                            stUEC_comment = "XFER_LEN_ERROR";
                            break;
                        case 0x4C:
                            stUEC_comment = "LUN_NOT_READY_SUPERCERT";
                            break;
                        case 0x4E:
                            stUEC_comment = "RCV_PATH_CRC_ERROR";
                            break;
                        case 0x50:
                            stUEC_comment = "NAK_RECEIVED";
                            break;
                        case 0x51:
                            stUEC_comment = "ACK_NAK_TIMEOUT";
                            break;
                        case 0x52:
                            stUEC_comment = "BAD_PARAMETER_OFFSET";
                            break;
                        case 0x53:
                            stUEC_comment = "LUN_NOT_READY_NOTIFY";
                            break;
                        case 0x54:
                            stUEC_comment = "I_T_NEXUS_LOSS_OCCURRED";
                            break;
                        case 0x55:
                            stUEC_comment = "INIT_RESPONSE_TIMEOUT";
                            break;
                        case 0x56:
                            stUEC_comment = "ESI_XFR_FAIL_WR_ACK";
                            break;
                        case 0x57:
                            stUEC_comment = "ESI_XFR_FAIL_RD_ACK";
                            break;
                        case 0x58:
                            stUEC_comment = "ESI_XFR_FAIL_WR_RDY";
                            break;
                        case 0x59:
                            stUEC_comment = "ESI_XFR_FAIL_RD_RDY";
                            break;
                        case 0x5A:
                            stUEC_comment = "ESI_XFR_REFUSED_WR_ACK";
                            break;
                        case 0x5B:
                            stUEC_comment = "ESI_XFR_REFUSED_RD_ACK";
                            break;
                        case 0x5C:
                            stUEC_comment = "ESI_XFR_REFUSED_WR_RDY";
                            break;
                        case 0x5D:
                            stUEC_comment = "ESI_XFR_REFUSED_RD_RDY";
                            break;
                        case 0x5E:
                            stUEC_comment = "ESI_XFR_FAIL_EDV";
                            break;
                        case 0x5F:
                            stUEC_comment = "FC_SELID_CHANGE";
                            break;
                        case 0x60:
                            stUEC_comment = "TOO_MUCH_WRITE_DATA";
                            break;
                        case 0x61:
                            stUEC_comment = "INFORMATION_UNIT_TOO_SHORT";
                            break;
                        case 0x62:
                            stUEC_comment = "INFORMATION_UNIT_TOO_LONG";
                            break;
                        case 0x63:
                            stUEC_comment = "NETAPP_PARAM1_LIST_ERROR";
                            break;
                        case 0x64:
                            stUEC_comment = "NETAPP_PARAM2_LIST_ERROR";
                            break;
                        case 0x65:
                            stUEC_comment = "NETAPP_PARAM3_LIST_ERROR";
                            break;
                        case 0x66:
                            stUEC_comment = "NOT_READY_IN_DRAVIRIA_DST";
                            break;
                        case 0x67:
                            stUEC_comment = "INSUF_REGI_RESOURCES";
                            break;
                        case 0x68:
                            stUEC_comment = "E2E_GUARD_CHECK";
                            break;
                        case 0x69:
                            stUEC_comment = "E2E_APPTAG_CHECK";
                            break;
                        case 0x6A:
                            stUEC_comment = "E2E_REFTAG_CHECK";
                            break;
                        case 0x6B:
                            stUEC_comment = "DRAMECC_LBA_ERROR";
                            break;
                        case 0x6C:
                            stUEC_comment = "DRAMECC_UNC_ERROR";
                            break;
                        case 0x6D:
                            stUEC_comment = "BUFFER_CRC_ERR_ON_READ_EMC";
                            break;
                        case 0x70:
                            stUEC_comment = "SYNC_CRC_ERROR";
                            break;
                        case 0x71:
                            stUEC_comment = "MICROCODE_CHANGED_EMC";
                            break;
                        case 0x72:
                            stUEC_comment = "LUN_NOT_READY_MAN_INTV_REQ";
                            break;
                        case 0x73:
                            stUEC_comment = "CMDS_CLRD_POWER_FAIL_EVENT";
                            break;
                        case 0x75:
                            stUEC_comment = "HP_PATH_FAIL_SYNC_CRC_ERR";
                            break;
                        case 0x76:
                            stUEC_comment = "HP_PATH_FAIL_DRAMECC_UNC_ERR";
                            break;
                        case 0x77:
                            stUEC_comment = "HP_PATH_FAIL_DRAMECC_LBA_ERR";
                            break;

                        // Gaps inside the named run also land here, among them 0x3D, 0x49, 0x4D,
                        // 0x4F, 0x6E, 0x6F and 0x74, along with the whole range 0x0D..0x26.
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }

                    // Only codes 0x01..0x06 and 0x0A..0x0C map to a status code. All other HI
                    // codes return 0.
                    switch (dwUecCode)
                    {
                        // Results are shared between codes. 0x01 and 0x04 both return 0x244, and
                        // 0x02 and 0x03 both return 0x47, so the status code alone cannot say
                        // which HI code was reported. Only 0x06 takes the form 0xE500 plus the
                        // code.
                        case 0x01:
                            usCode = 0x244;
                            break;
                        case 0x02:
                            usCode = 0x47;
                            break;
                        case 0x03:
                            usCode = 0x47;
                            break;
                        case 0x04:
                            usCode = 0x244;
                            break;
                        case 0x05:
                            usCode = 0x48;
                            break;
                        case 0x06:
                            usCode = 0xe506;
                            break;

                        // 0x0A, 0x0B and 0x0C return 0x20, 0x21 and 0x24. Named codes from 0x27
                        // upward, such as 0x2D, have no case here and return 0.
                        case 0x0A:
                            usCode = 0x20;
                            break;
                        case 0x0B:
                            usCode = 0x21;
                            break;
                        case 0x0C:
                            usCode = 0x24;
                            break;
                        default:
                            break;
                    }
                    // HI ends with one of 0x244, 0x47, 0x48, 0xE506, 0x20, 0x21, 0x24 or 0. The
                    // severity bits affect none of them.
                    break;

                // CH_AE names depend only on the code. One group covers 0x02..0x04, every odd code
                // from 0x07 to 0x57, and 0x48. A second group covers 0x80..0x98, with a gap at
                // 0x8A..0x8D. Every code not listed reads UNKNOWN_ERR.
                case 0x06:
                    stUEC_CLASS = " CH_AE ";
                    switch (dwUecCode)
                    {
                        // Only 0x02, 0x03 and 0x04 are named among the low codes before the odd
                        // run begins. Even codes from 0x06 upward, other than 0x48 and the 0x80
                        // group, have no name.
                        case 0x02:
                            stUEC_comment = "CH_AE_INTRNL_HARD_LOGIC_ERR";
                            break;
                        case 0x03:
                            stUEC_comment = "CH_AE_INTRNL_TARGET_FAILURE";
                            break;
                        case 0x04:
                            stUEC_comment = "CH_AE_CALIB_ERR";
                            break;

                        case 0x07:
                            stUEC_comment = "CHN_DATA_PPM_OR_PRECOMP_LOAD";
                            break;
                        case 0x09:
                            stUEC_comment = "HARD_CHN_DATA_TA";
                            break;
                        case 0x0B:
                            stUEC_comment = "CHN_DATA_SMM_OR_VM_OR_DDF";
                            break;
                        case 0x0D:
                            stUEC_comment = "HARD_CHN_PRE_PPM_OR_FH";
                            break;
                        case 0x0F:
                            stUEC_comment = "HARD_CHN_WRITE_OR_PRE_TA";
                            break;
                        case 0x11:
                            stUEC_comment = "CHN_PRE_SMM_OR_VM_OR_STM_OR_DDF";
                            break;
                        case 0x13:
                            stUEC_comment = "HARD_CHN_NRZ_PARITY_ERR";
                            break;
                        case 0x15:
                            // Several literals in this table end in spaces, this one among them.
                            // The final padding only adds spaces, so the text shown is the same
                            // with or without them as long as the literal stays within 28
                            // characters.
                            stUEC_comment = "PARITY_PP_CORRECTION_OR_STW ";
                            break;
                        case 0x17:
                            stUEC_comment = "HARD_CHNL_ERR";
                            break;
                        case 0x19:
                            stUEC_comment = "HARD_AE_TA_FOUND_ERR";
                            break;
                        case 0x1B:
                            stUEC_comment = "HARD_AE_OPEN_MR_ELEMENT_ERR ";
                            break;
                        case 0x1D:
                            stUEC_comment = "HARD_AE_IC_OVER_TEMP_ERR";
                            break;
                        case 0x1F:
                            stUEC_comment = "HARD_AE_IP_CLOCK_COUNT_ERR";
                            break;
                        case 0x21:
                            stUEC_comment = "HARD_AE_HIGH_MR_CURRENT_ERR";
                            break;
                        case 0x23:
                            stUEC_comment = "HARD_AE_WR_DATA_BLS_ERR";
                            break;
                        case 0x25:
                            stUEC_comment = "HARD_AE_INVLD_HEAD_ADDR_ERR";
                            break;
                        case 0x27:
                            stUEC_comment = "HARD_AE_POWER_SUPPY_ERR";
                            break;
                        case 0x29:
                            stUEC_comment = "HARD_AE_OPEN_WR_HEAD_ERR";
                            break;
                        case 0x2B:
                            stUEC_comment = "HARD_AE_WR_TRANSITION_ERR";
                            break;
                        case 0x2D:
                            stUEC_comment = "HARD_AE_NO_WR_HEAD_CRRNT_ERR";
                            break;
                        case 0x2F:
                            stUEC_comment = "HARD_CHN_PRE_TA";
                            break;
                        case 0x31:
                            stUEC_comment = "HARD_CHN_WR_OR_NRZ_PARITYERR";
                            break;
                        case 0x33:
                            stUEC_comment = "HARD_CHN_WR_SYNTH_UNLOCK_ERR";
                            break;
                        case 0x35:
                            stUEC_comment = "HARD_AE_SHORT_W/R_HEAD_ERR  ";
                            break;
                        case 0x37:
                            stUEC_comment = "HARD_AE_SHORT_WRITE_HEAD_ERR";
                            break;
                        case 0x39:
                            stUEC_comment = "HARD_AE_NON_SLCT_WR_HEAD_ERR";
                            break;
                        case 0x3B:
                            stUEC_comment = "HARD_AE_WR_CURRENT_IN_RD_ERR";
                            break;
                        case 0x3D:
                            stUEC_comment = "HARD_AE_IH_OPEN_SHORT_ERR   ";
                            break;
                        case 0x3F:
                            stUEC_comment = "HARD_AE_IH_DELAY_ERR";
                            break;
                        case 0x41:
                            stUEC_comment = "HARD_AE_WR_HEAD_ENCODE_ERR";
                            break;
                        case 0x43:
                            stUEC_comment = "HARD_AE_READBACK_ERR";
                            break;
                        case 0x45:
                            stUEC_comment = "HARD_CHNL_COARSE_TUNE_TO";
                            break;
                        case 0x47:
                            stUEC_comment = "HARD_AE_WRT_GATE_IDL_FAULT";
                            break;
                        case 0x49:
                            stUEC_comment = "HARD_CHNL_AUXADC_CALB_FAULT";
                            break;
                        // 0x48 is placed among the odd HARD_ codes, but it is a separate value
                        // with its own name and its own status code below.
                        case 0x48:
                            stUEC_comment = "SOFTL_AUXADC_CALIB_FAULT";
                            break;
                        case 0x4B:
                            stUEC_comment = "HARDL_DRVTEMP_MEAS_FAULT";
                            break;
                        case 0x4D:
                            stUEC_comment = "HARDL_LCD0_ERR";
                            break;
                        case 0x4F:
                            stUEC_comment = "HARDL_REFCLK_ERR";
                            break;
                        case 0x51:
                            stUEC_comment = "HARDL_CALIB_ERR";
                            break;
                        case 0x53:
                            stUEC_comment = "HARDL_REGINI_BGN_ERR";
                            break;
                        case 0x55:
                            stUEC_comment = "HARDL_REGINI_TOOSHRT_ERR";
                            break;
                        case 0x57:
                            stUEC_comment = "HARDL_REGINI_TOOLONG_ERR";
                            break;
                        // 0x80..0x89 and 0x8E..0x98 are named, and each of them maps in the status
                        // switch to 0xE600 plus its code. 0x8A..0x8D have no name and return 0.
                        case 0x80:
                            stUEC_comment = "SOFTL_FAULT_MOLP";
                            break;
                        case 0x81:
                            stUEC_comment = "SOFTL_FAULT_CALBLK";
                            break;
                        case 0x82:
                            stUEC_comment = "SOFTL_FAULT_NONRZCLK";
                            break;
                        case 0x83:
                            stUEC_comment = "SOFTL_FAULT_NOWRTCLK";
                            break;
                        case 0x84:
                            stUEC_comment = "SOFTL_FAULT_RWBI_OUT";
                            break;
                        case 0x85:
                            stUEC_comment = "SOFTL_FAULT_RDGATE";
                            break;
                        case 0x86:
                            stUEC_comment = "SOFTL_FAULT_SVGATE";
                            break;
                        case 0x87:
                            stUEC_comment = "SOFTL_FAULT_LAST_SPLT";
                            break;
                        case 0x88:
                            stUEC_comment = "SOFTL_FAULT_SS";
                            break;
                        case 0x89:
                            stUEC_comment = "SOFTL_FAULT_SPLT";
                            break;
                        case 0x8E:
                            stUEC_comment = "SOFTL_FAULT_BITCNTLATE";
                            break;
                        case 0x8F:
                            stUEC_comment = "SOFTL_FAULT_RPLOLATE";
                            break;
                        case 0x90:
                            stUEC_comment = "SOFTL_FAULT_MBUFR";
                            break;
                        case 0x91:
                            stUEC_comment = "SOFTL_FAULT_MBOVR";
                            break;
                        case 0x92:
                            stUEC_comment = "SOFTL_FAULT_LAST_DATA";
                            break;
                        case 0x93:
                            stUEC_comment = "SOFTL_FAULT_WPERR";
                            break;
                        case 0x94:
                            stUEC_comment = "SOFTL_FAULT_MBUF";
                            break;
                        case 0x95:
                            stUEC_comment = "SOFTL_FAULT_MBOVW";
                            break;
                        case 0x96:
                            stUEC_comment = "SOFTL_FAULT_WRGATE";
                            break;
                        case 0x97:
                            stUEC_comment = "SOFTL_FAULT_WRGATE_OVLAP";
                            break;
                        case 0x98:
                            stUEC_comment = "SOFTL_FAULT_WPLO";
                            break;

                        // Codes that appear only in the status switch, such as 0x4A or 0x8A, reach
                        // this default, so their description reads UNKNOWN_ERR.
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    // The cases that only break leave the code at 0, the same as the default. They
                    // change nothing unless a value is assigned to them.
                    switch (dwUecCode)
                    {
                        case 0x4A:
                            break;
                        case 0x4C:
                            break;
                        case 0x4E:
                            break;

                        case 0x50:
                            break;
                        case 0x52:
                            break;
                        case 0x54:
                            break;
                        case 0x56:
                            break;
                        // 0x8A..0x8D appear only here, with no name above and no value assigned.
                        // For example 0x0006008B reads UNKNOWN_ERR and returns 0, the same as a
                        // code missing from both switches.
                        case 0x8A:
                            break;
                        case 0x8B:
                            break;
                        case 0x8C:
                            break;
                        case 0x8D:
                            break;

                        // 0x17 (HARD_CHNL_ERR) is the only code below 0x48 that yields a status.
                        // Other named codes in that range, such as 0x02 or 0x45, return 0.
                        case 0x17:
                            usCode = 0xe617;
                            break;

                        // From 0x48 on, each mapped code returns 0xE600 plus the code, so 0x4B
                        // gives 0xE64B and 0x98 gives 0xE698. The even codes 0x4A..0x56 listed
                        // above have no name and no status.
                        case 0x48:
                            usCode = 0xe648;
                            break;
                        case 0x49:
                            usCode = 0xe649;
                            break;
                        case 0x4B:
                            usCode = 0xe64b;
                            break;
                        case 0x4D:
                            usCode = 0xe64d;
                            break;
                        case 0x4F:
                            usCode = 0xe64f;
                            break;
                        case 0x51:
                            usCode = 0xe651;
                            break;
                        case 0x53:
                            usCode = 0xe653;
                            break;
                        case 0x55:
                            usCode = 0xe655;
                            break;
                        case 0x57:
                            usCode = 0xe657;
                            break;

                        case 0x80:
                            usCode = 0xe680;
                            break;
                        case 0x81:
                            usCode = 0xe681;
                            break;
                        case 0x82:
                            usCode = 0xe682;
                            break;
                        case 0x83:
                            usCode = 0xe683;
                            break;
                        case 0x84:
                            usCode = 0xe684;
                            break;
                        case 0x85:
                            usCode = 0xe685;
                            break;
                        case 0x86:
                            usCode = 0xe686;
                            break;
                        case 0x87:
                            usCode = 0xe687;
                            break;
                        case 0x88:
                            usCode = 0xe688;
                            break;
                        case 0x89:
                            usCode = 0xe689;
                            break;
                        case 0x8E:
                            usCode = 0xe68e;
                            break;
                        case 0x8F:
                            usCode = 0xe68f;
                            break;
                        case 0x90:
                            usCode = 0xe690;
                            break;
                        case 0x91:
                            usCode = 0xe691;
                            break;
                        case 0x92:
                            usCode = 0xe692;
                            break;
                        case 0x93:
                            usCode = 0xe693;
                            break;
                        case 0x94:
                            usCode = 0xe694;
                            break;
                        case 0x95:
                            usCode = 0xe695;
                            break;
                        case 0x96:
                            usCode = 0xe696;
                            break;
                        case 0x97:
                            usCode = 0xe697;
                            break;
                        case 0x98:
                            usCode = 0xe698;
                            break;
                        default:
                            break;
                    }
                    // CH_AE ignores severity entirely, so only the code decides both the
                    // description and the returned value.
                    break;

                // MEDIA has the largest name table and, unlike the other classes, a non-zero
                // status default. The result is zero only for the codes that ask for it
                // explicitly, or for 0x34 when the status word holds neither tested bit.
                case 0x07:
                    stUEC_CLASS = " MEDIA ";
                    // Severity affects MEDIA names only for codes 0x01..0x0A and 0x2D. Every other
                    // MEDIA code has one fixed name.
                    switch (dwUecCode)
                    {
                        case 0x01:
                            // For codes 0x01..0x0A the name depends on whether severity is 0. Any
                            // non-zero severity selects the second name.
                            if (dwUecSevCode == 0x00) stUEC_comment = "END_OF_TRACK";
                            else stUEC_comment = "FORMAT_CORRUPTED";
                            break;
                        case 0x02:
                            // For example 0x00070002 reads REASSIGN_TO_PROCESS with severity INFO,
                            // and 0x0F070002 reads TOO_MANY_NOTCHES with severity HARD. Both
                            // return 0, because the status case for 0x02 does not test severity.
                            if (dwUecSevCode == 0x00) stUEC_comment = "REASSIGN_TO_PROCESS";
                            else stUEC_comment = "TOO_MANY_NOTCHES";
                            break;
                        // 0x03 is the one MEDIA code whose result, and not only its name, depends
                        // on severity. 0x00070003 reads CATCHUP and returns 0, while 0x01070003
                        // reads AUTO_REALLOCATED_WRITE and returns 0xE703.
                        case 0x03:
                            if (dwUecSevCode == 0x00) stUEC_comment = "CATCHUP";
                            else stUEC_comment = "AUTO_REALLOCATED_WRITE";
                            break;
                        case 0x04:
                            if (dwUecSevCode == 0x00) stUEC_comment = "XOR_COMP";
                            else stUEC_comment = "RECOMMEND_REASSIGN_WR_ERR";
                            break;
                        case 0x05:
                            if (dwUecSevCode == 0x00) stUEC_comment = "RPO_MISS";
                            else stUEC_comment = "CORRECTABLE_REWRITE";
                            break;
                        case 0x06:
                            if (dwUecSevCode == 0x00) stUEC_comment = "ABORT_EOS";
                            else stUEC_comment = "CORRECTABLE_REC_REWRITE";
                            break;
                        case 0x07:
                            if (dwUecSevCode == 0x00) stUEC_comment = "INT_ABORT_EOS";
                            else stUEC_comment = "CORRECTABLE_REC_REASSIGN";
                            break;
                        // 0x08 reads DCOMP_ERROR at severity 0 and CORRECTABLE_REASSIGN otherwise,
                        // but returns 0x218 either way.
                        case 0x08:
                            if (dwUecSevCode == 0x00) stUEC_comment = "DCOMP_ERROR";
                            else stUEC_comment = "CORRECTABLE_REASSIGN";
                            break;
                        case 0x09:
                            if (dwUecSevCode == 0x00) stUEC_comment = "DCOMP_EXTENDED";
                            else stUEC_comment = "OFFLINE_CORRECT";
                            break;
                        case 0x0A:
                            if (dwUecSevCode == 0x00) stUEC_comment = "MET_REASSIGN";
                            else stUEC_comment = "OFFLINE_CORRECT_REASSIGN";
                            break;
                        // From 0x0B on, apart from 0x2D, the severity bits no longer change the
                        // name. The SOFT_ and HARD_ prefixes in these names come from the code
                        // value, not from the severity label, so 0x00070013 reads HARD_LBA_ECC_ERR
                        // while its severity label is INFO.
                        case 0x0B:
                            stUEC_comment = "OFFLINE_CORRECT_REC_REASSIGN";
                            break;
                        case 0x0C:
                            stUEC_comment = "OFFLINE_CORRECT_REC_REWRITE";
                            break;
                        case 0x0D:
                            stUEC_comment = "OFFLINE_CORRECT_REWRITE";
                            break;
                        case 0x0E:
                            stUEC_comment = "SOFT_DAM_DATA_REWRITTEN";
                            break;
                        case 0x0F:
                            stUEC_comment = "SOFT_DAM_RCMMND_REWRITE";
                            break;
                        case 0x10:
                            stUEC_comment = "SOFT_DAM_DATA_AUTO_REALLOCAT";
                            break;
                        case 0x11:
                            stUEC_comment = "SOFT_DAM_RCMMND_REASSIGNMENT";
                            break;
                        case 0x12:
                            stUEC_comment = "SOFT_LBA_ECC_ERR";
                            break;
                        case 0x13:
                            stUEC_comment = "HARD_LBA_ECC_ERR";
                            break;
                        case 0x14:
                            stUEC_comment = "SOFT_SECTOR_OVERFLOW";
                            break;
                        case 0x15:
                            stUEC_comment = "HARD_SECTOR_OVERFLOW";
                            break;
                        case 0x16:
                            stUEC_comment = "SOFT_OVERRUN";
                            break;
                        case 0x17:
                            stUEC_comment = "HARD_OVERRUN";
                            break;
                        case 0x18:
                            stUEC_comment = "SOFT_ABORT_IMM";
                            break;
                        case 0x19:
                            stUEC_comment = "HARD_ABORT_IMM";
                            break;
                        case 0x1A:
                            stUEC_comment = "SOFT_ECC_OVERRUN";
                            break;
                        case 0x1B:
                            stUEC_comment = "HARD_ECC_OVERRUN";
                            break;
                        case 0x1C:
                            stUEC_comment = "SOFT_DRAM_CRC";
                            break;
                        case 0x1D:
                            stUEC_comment = "HARD_DRAM_CRC";
                            break;
                        case 0x1E:
                            stUEC_comment = "HARD_LBA_TABLE_PARITY";
                            break;
                        case 0x1F:
                            stUEC_comment = "HARD_ID_TABLE_PARITY";
                            break;
                        case 0x20:
                            stUEC_comment = "SOFT_SCT_OVERFLOW_CLARIION";
                            break;
                        case 0x21:
                            stUEC_comment = "HARD_SCT_OVERFLOW_CLARIION";
                            break;
                        case 0x22:
                            stUEC_comment = "SOFT_SMALL_TA";
                            break;
                        case 0x23:
                            stUEC_comment = "HARD_SMALL_TA";
                            break;
                        case 0x24:
                            stUEC_comment = "OFFLINE_CORRECT_TA_REASSIGN";
                            break;
                        case 0x25:
                            stUEC_comment = "OFFLINE_CRCT_TA_REC_REASSIGN";
                            break;
                        case 0x26:
                            stUEC_comment = "OFFLINE_CRRCT_TA_REC_REWRITE";
                            break;
                        case 0x27:
                            stUEC_comment = "OFFLINE_CRRCT_TA_REWRITE";
                            break;
                        case 0x28:
                            stUEC_comment = "CORRECTABLE_TA_REWRITE";
                            break;
                        case 0x29:
                            stUEC_comment = "CORRECTABLE_TA_REC_REWRITE";
                            break;
                        case 0x2A:
                            stUEC_comment = "CORRECTABLE_TA_REC_REASSIGN";
                            break;
                        case 0x2B:
                            stUEC_comment = "CORRECTABLE_TA_REASSIGN";
                            break;
                        case 0x2C:
                            stUEC_comment = "SOFT_CORRECTABLE";
                            break;
                        case 0x2D:
                            // This test matches only severity 0xF00. Every other severity,
                            // including 0x000, names the error SOFT_UNCORRECTABLE.
                            if (dwUecSevCode == 0xf00)
                                stUEC_comment = "HARD_UNCORRECTABLE";
                            else
                                stUEC_comment = "SOFT_UNCORRECTABLE";
                            break;
                        case 0x2E:
                            stUEC_comment = "SOFT_OFFLINE_MISCORRECT";
                            break;
                        case 0x2F:
                            stUEC_comment = "HARD_OFFLINE_MISCORRECT";
                            break;
                        case 0x30:
                            stUEC_comment = "RECOMMEND_TAR_ERROR";
                            break;
                        case 0x31:
                            stUEC_comment = "SOFT_WRITE_FAULT";
                            break;
                        case 0x32:
                            stUEC_comment = "HARD_WR_FAULT";
                            break;
                        case 0x33:
                            stUEC_comment = "SOFT_READ_WRITE_ABORT";
                            break;
                        // The name for 0x34 is fixed, but its result is the only one in the
                        // decoder that depends on the status word passed to the constructor. Two
                        // UECs with identical bits can return 0x203, 0xE734 or 0.
                        case 0x34:
                            stUEC_comment = "HARD_R/W_ABORT";
                            break;
                        case 0x35:
                            stUEC_comment = "SOFT_ABTWIN_ERR_CLARIION";
                            break;
                        case 0x36:
                            stUEC_comment = "HARD_ABTWIN_ERR_CLARIION";
                            break;
                        case 0x37:
                            stUEC_comment = "SOFT_POST_WR_ABORT";
                            break;
                        case 0x38:
                            stUEC_comment = "HARD_POST_WR_ABORT";
                            break;
                        case 0x39:
                            stUEC_comment = "SOFT_PPC_WR_ABORT";
                            break;
                        case 0x3A:
                            stUEC_comment = "HARD_PPC_WR_ABORT";
                            break;
                        case 0x3B:
                            stUEC_comment = "SOFT_DAM_ERROR";
                            break;
                        case 0x3C:
                            stUEC_comment = "HARD_DAM_ERR";
                            break;
                        case 0x3D:
                            stUEC_comment = "SOFT_SECTOR_MISS";
                            break;
                        case 0x3E:
                            stUEC_comment = "HARD_SECTOR_MISS";
                            break;
                        case 0x3F:
                            stUEC_comment = "SOFT_WRITE_UNSAFE";
                            break;
                        case 0x40:
                            stUEC_comment = "HARD_WRITE_UNSAFE";
                            break;
                        case 0x41:
                            stUEC_comment = "OCT_NOT_DISPATCHED_IBM";
                            break;
                        case 0x42:
                            stUEC_comment = "OCT_IN_RECOVERY_IBM";
                            break;
                        case 0x43:
                            stUEC_comment = "OCT_EXECUTING_IBM_UNIQUE";
                            break;
                        case 0x44:
                            stUEC_comment = "SOFT_SECTOR_MISS_CLARIION";
                            break;
                        case 0x45:
                            stUEC_comment = "HARD_SECTOR_MISS_CLARIION";
                            break;

                        // 0x46..0x49 have no case, so they read UNKNOWN_ERR. The status switch has
                        // no case for them either, so they return the MEDIA default 0xE703 rather
                        // than 0.
                        case 0x4A:
                            stUEC_comment = "SOFT_WRUNC_UNCORRECTABLE";
                            break;
                        case 0x4B:
                            stUEC_comment = "PRIMARY_DEFECT_LIST_ERR";
                            break;
                        case 0x4C:
                            stUEC_comment = "GROWN_DEFECT_LIST_ERR";
                            break;
                        case 0x4D:
                            stUEC_comment = "TOO_MANY_HEADS";
                            break;
                        case 0x4E:
                            stUEC_comment = "SKEW_TABLE_SIZE";
                            break;
                        case 0x4F:
                            stUEC_comment = "TOO_MANY_ZONES";
                            break;
                        case 0x50:
                            stUEC_comment = "TOO_MANY_SIDS";
                            break;
                        case 0x51:
                            stUEC_comment = "ALTERNATE_TRACK_TABLE_FULL";
                            break;
                        case 0x52:
                            stUEC_comment = "DRIVE_CAPACITY_TOO_SMALL";
                            break;
                        case 0x53:
                            stUEC_comment = "GLIST_FULL";
                            break;
                        case 0x54:
                            stUEC_comment = "GLIST_FULL2";
                            break;
                        case 0x55:
                            stUEC_comment = "POINTER_REPEAT_SIZE";
                            break;
                        case 0x56:
                            stUEC_comment = "DST_SLOT_SIZE";
                            break;
                        case 0x57:
                            stUEC_comment = "PLIST_FULL";
                            break;
                        case 0x58:
                            stUEC_comment = "SLIST_FULL";
                            break;
                        case 0x59:
                            stUEC_comment = "SOFT_UNKNOWN";
                            break;
                        case 0x5A:
                            stUEC_comment = "HARD_UNKNOWN";
                            break;
                        case 0x5B:
                            stUEC_comment = "TOO_MANY_SECTORS";
                            break;
                        case 0x5C:
                            stUEC_comment = "OVERALL_CMD_TIMEOUT";
                            break;
                        case 0x5D:
                            stUEC_comment = "SELFTEST_FAILED";
                            break;
                        case 0x5E:
                            stUEC_comment = "MAXSERVO_CYL_TOO_SMALL";
                            break;
                        case 0x5F:
                            stUEC_comment = "SAT_NO_BFR_OVERFLOW";
                            break;
                        case 0x60:
                            stUEC_comment = "SAT_BFR_OVERFLOW";
                            break;
                        case 0x61:
                            stUEC_comment = "RW_CMD_TIMEOUT";
                            break;
                        case 0x62:
                            stUEC_comment = "SELFTEST_HARDCACHE_FAIL";
                            break;
                        case 0x63:
                            stUEC_comment = "SELFTEST_OTFCACHE_FAIL";
                            break;
                        case 0x64:
                            stUEC_comment = "DRIVE_NO_TRACK_ZONE";
                            break;
                        case 0x65:
                            stUEC_comment = "DRIVE_SPARE_UNAVAILABLE";
                            break;

                        // 0x66..0x6C are not named and behave like any unlisted MEDIA code,
                        // reading UNKNOWN_ERR with status 0xE703.
                        case 0x6D:
                            stUEC_comment = "OCT_EXECUTING_EMC";
                            break;
                        case 0x6E:
                            stUEC_comment = "OCT_NOT_DISPATCHED_EMC";
                            break;
                        case 0x6F:
                            stUEC_comment = "OCT_IN_RECOVERY_EMC";
                            break;
                        case 0x70:
                            stUEC_comment = "SOFT_SID_TIMEOUT";
                            break;
                        case 0x71:
                            stUEC_comment = "HARD_SID_TIMEOUT";
                            break;
                        case 0x72:
                            stUEC_comment = "BUFFER_THRESHOLD_TIMEOUT";
                            break;
                        case 0x73:
                            stUEC_comment = "IDTABLE_TIMEOUT";
                            break;
                        case 0x74:
                            stUEC_comment = "SERVO_TIMEOUT";
                            break;
                        case 0x75:
                            stUEC_comment = "BUFFERS_TIMEOUT";
                            break;
                        case 0x76:
                            stUEC_comment = "HARD_EV_RW_TIMEOUT";
                            break;
                        case 0x77:
                            stUEC_comment = "DASHUNKNOWN_TIMEOUT";
                            break;
                        case 0x78:
                            stUEC_comment = "WR_LBA_REC_EMC_SYMMETRIX";
                            break;
                        case 0x79:
                            stUEC_comment = "RD_LBA_REC_EMC_SYMMETRIX";
                            break;
                        case 0x7A:
                            stUEC_comment = "CHNL_SBW_TIMEOUT";
                            break;

                        case 0x7C:
                            stUEC_comment = "SAT_BFR_CORRUPT";
                            break;
                        case 0x7D:
                            stUEC_comment = "ERR_RECOVERY_TIMEOUT";
                            break;
                        case 0x7E:
                            stUEC_comment = "WR_LBA_REC_TO_TORRITIX";
                            break;
                        case 0x7F:
                            stUEC_comment = "RD_LBA_REC_TO_TORRITIX";
                            break;

                        // 0x80..0x8F are not named, and neither is 0x91. For instance 0x0007008A
                        // reads UNKNOWN_ERR with severity INFO and returns 0xE703.
                        case 0x90:
                            stUEC_comment = "HARD_DRAM_CRC_TO_HP";
                            break;

                        case 0x92:
                            stUEC_comment = "SOFT_DRIVE_CURRPTR_ERR";
                            break;
                        case 0x93:
                            stUEC_comment = "HARD_DRIVE_CURRPTR_ERR";
                            break;
                        case 0x94:
                            stUEC_comment = "SOFT_DRIVE_DMA_TIMEOUT_ERR";
                            break;
                        case 0x95:
                            stUEC_comment = "HARD_DRIVE_DMA_TIMEOUT_ERR";
                            break;
                        case 0x96:
                            stUEC_comment = "SAT_TIMEOUT";
                            break;

                        case 0x97:
                            stUEC_comment = "ERR_RECOVERY_TO_ISERIES";
                            break;

                        case 0x98:
                            stUEC_comment = "SOFT_ID_NOT_FOUND";
                            break;
                        case 0x99:
                            stUEC_comment = "HARD_ID_NOT_FOUND";
                            break;

                        case 0x9A:
                            stUEC_comment = "SOFT_DRIVE_SKIP_EOT_TO_ERR";
                            break;
                        case 0x9B:
                            stUEC_comment = "HARD_DRIVE_SKIP_EOT_TO_ERR";
                            break;

                        case 0x9E:
                            stUEC_comment = "PHYS_SQR_WAVE_FMT_ILLEGAL";
                            break;
                        case 0x9F:
                            stUEC_comment = "SJ_SKEW_ILLEGAL";
                            break;
                        case 0xA0:
                            stUEC_comment = "CUST_CYLS_INDIV_BY_TRKSPAN";
                            break;
                        case 0xA1:
                            stUEC_comment = "WITH_1_HEAD";
                            break;
                        case 0xA2:
                            stUEC_comment = "IN_RSV_AREA_GEM_ZONES";
                            break;

                        case 0xA3:
                            stUEC_comment = "WR_OCT_EMC_SYMMETRIX";
                            break;
                        case 0xA4:
                            stUEC_comment = "RD_OCT_EMC_SYMMETRIX";
                            break;

                        case 0xA6:
                            stUEC_comment = "SOFT_R/W_ABORT_IBM_UNIQUE";
                            break;
                        case 0xA7:
                            stUEC_comment = "HARD_R/W_ABORT_IBM_UNIQUE";
                            break;
                        case 0xA8:
                            stUEC_comment = "SOFT_HEAD_ADDR_ERR_IBM";
                            break;
                        case 0xA9:
                            stUEC_comment = "HARD_HEAD_ADDR_ERR_IBM";
                            break;
                        case 0xAA:
                            stUEC_comment = "SOFT_OPEN_WR_HEAD_ERR_IBM";
                            break;
                        case 0xAB:
                            stUEC_comment = "HARD_OPEN_WR_HEAD_ERR_IBM";
                            break;
                        case 0xAC:
                            stUEC_comment = "HARD_SUPERCERT_LOG_WR_ERR";
                            break;
                        case 0xAD:
                            stUEC_comment = "HARD_SUPERCERT_LOG_RD_ERR";
                            break;

                        case 0xAE:
                            stUEC_comment = "ECC_CORRECT_EMC_SYMMETRIX";
                            break;
                        case 0xAF:
                            stUEC_comment = "HARD_SCT_MISS_SYMMETRIX";
                            break;
                        case 0xB0:
                            stUEC_comment = "SOFT_SCT_OVRFLW_SYMMETRIX";
                            break;
                        case 0xB1:
                            stUEC_comment = "OCT_TIMEOUT";
                            break;

                        case 0xB2:
                            stUEC_comment = "SOFT_ABTWIN_ERR";
                            break;
                        case 0xB3:
                            stUEC_comment = "HARD_ABTWIN_ERR";
                            break;
                        case 0xB4:
                            stUEC_comment = "SOFT_SHOCK_SENSOR";
                            break;
                        case 0xB5:
                            stUEC_comment = "HARD_SHOCK_SENSOR";
                            break;
                        case 0xB6:
                            stUEC_comment = "SAT_BAD_SID_COUNT";
                            break;
                        case 0xB7:
                            stUEC_comment = "RECOVERED_WR_COMPARE_ERR";
                            break;
                        case 0xB8:
                            stUEC_comment = "SOFT_REFTAG_ERR";
                            break;
                        case 0xB9:
                            stUEC_comment = "HARD_REFTAG_ERR";
                            break;
                        case 0xBA:
                            stUEC_comment = "SOFT_APPTAG_ERR";
                            break;
                        case 0xBB:
                            stUEC_comment = "HARD_APPTAG_ERR";
                            break;
                        case 0xBC:
                            stUEC_comment = "SOFT_GRDCHK_ERR";
                            break;
                        case 0xBD:
                            stUEC_comment = "HARD_GRDCHK_ERR";
                            break;

                        case 0xBE:
                            stUEC_comment = "SOFT_CHN_WR_SYNTH_UNLCK_ERR";
                            break;
                        case 0xBF:
                            stUEC_comment = "HARD_CHN_WR_SYNTH_UNLCK_ERR";
                            break;

                        case 0xC0:
                            stUEC_comment = "SOFT_END_SECTOR_CHECK_ERR";
                            break;
                        case 0xC1:
                            stUEC_comment = "HARD_END_SECTOR_CHECK_ERR";
                            break;

                        case 0xC2:
                            stUEC_comment = "SOFT_RDCRC_ERR";
                            break;
                        case 0xC3:
                            stUEC_comment = "HARD_RDCRC_ERR";
                            break;
                        case 0xC4:
                            stUEC_comment = "SOFT_DRAMECC_ERR";
                            break;
                        case 0xC5:
                            stUEC_comment = "HARD_DRAMECC_ERR";
                            break;
                        case 0xC6:
                            stUEC_comment = "SOFT_DRAMECCLBA_ERR";
                            break;
                        case 0xC7:
                            stUEC_comment = "HARD_DRAMECCLBA_ERR";
                            break;

                        case 0xC8:
                            stUEC_comment = "SOFT_ECWRT_ERR";
                            break;
                        case 0xC9:
                            stUEC_comment = "HARD_ECWRT_ERR";
                            break;

                        case 0xD0:
                            stUEC_comment = "PRE_LOAD_TIMEOUT";
                            break;

                        case 0xD1:
                            stUEC_comment = "PRMARY_DEFECT_LST_CLARIION";
                            break;
                        case 0xD2:
                            stUEC_comment = "GROWN_DEFECT_LST_CLARIION";
                            break;

                        case 0xDE:
                            stUEC_comment = "SOFT_R/W_ABORT_SEEK_TIMETOUT";
                            break;
                        case 0xDF:
                            stUEC_comment = "HARD_R/W_ABORT_SEEK_TIMETOUT";
                            break;

                        case 0xE0:
                            stUEC_comment = "SOFT_R/W_ABORT_ESTIMATOR";
                            break;
                        case 0xE1:
                            stUEC_comment = "HARD_R/W_ABORT_ESTIMATOR";
                            break;

                        case 0xE2:
                            stUEC_comment = "SOFT_R/W_ABORT_PREDICTOR";
                            break;
                        case 0xE3:
                            stUEC_comment = "HARD_R/W_ABORT_PREDICTOR";
                            break;

                        case 0xE4:
                            stUEC_comment = "HARD_R/W_ABORT_PES_ERR";
                            break;
                        case 0xE5:
                            stUEC_comment = "HARD_R/W_ABORT_PES_ERR";
                            break;

                        case 0xE6:
                            stUEC_comment = "SOFT_R/W_ABORT_SEEK_START";
                            break;
                        case 0xE7:
                            stUEC_comment = "HARD_R/W_ABORT_SEEK_START";
                            break;

                        case 0xE8:
                            stUEC_comment = "SOFT_R/W_ABORT_PES_RESET";
                            break;
                        case 0xE9:
                            stUEC_comment = "HARD_R/W_ABORT_PES_RESET";
                            break;

                        case 0xEA:
                            stUEC_comment = "SOFT_R/W_ABORT_SID_UNLOCK";
                            break;
                        case 0xEB:
                            stUEC_comment = "HARD_R/W_ABORT_SID_UNLOCK";
                            break;

                        case 0xEC:
                            stUEC_comment = "SOFT_R/W_ABORT_WCS_OTHER";
                            break;
                        case 0xED:
                            stUEC_comment = "HARD_R/W_ABORT_WCS_OTHER";
                            break;

                        case 0xEE:
                            stUEC_comment = "SOFT_R/W_ABORT_HARD_RESET";
                            break;
                        case 0xEF:
                            stUEC_comment = "HARD_R/W_ABORT_HARD_RESET";
                            break;

                        case 0xF0:
                            stUEC_comment = "SOFT_R/W_ABORT_RV_SENSOR";
                            break;
                        case 0xF1:
                            stUEC_comment = "HARD_R/W_ABORT_RV_SENSOR";
                            break;

                        case 0xF2:
                            stUEC_comment = "SOFT_R/W_ABORT_UNLOCKMACRO";
                            break;
                        case 0xF3:
                            stUEC_comment = "HARD_R/W_ABORT_UNLOCKMACRO";
                            break;

                        case 0xF4:
                            stUEC_comment = "SOFT_R/W_ABORT_SHARP_OTHER";
                            break;
                        case 0xF5:
                            stUEC_comment = "HARD_R/W_ABORT_SHARP_OTHER";
                            break;

                        case 0xF6:
                            stUEC_comment = "SOFT_R/W_ABORT_SHARPEXCEPT";
                            break;
                        case 0xF7:
                            stUEC_comment = "HARD_R/W_ABORT_SHARPEXCEPT";
                            break;

                        case 0xF8:
                            stUEC_comment = "SOFT_R/W_ABORT_SVGA_LIMIT";
                            break;
                        case 0xF9:
                            stUEC_comment = "HARD_R/W_ABORT_SVGA_LIMIT";
                            break;

                        case 0xFA:
                            stUEC_comment = "SOFT_R/W_ABORT_GRAY_CODE";
                            break;
                        case 0xFB:
                            stUEC_comment = "HARD_R/W_ABORT_GRAY_CODE";
                            break;

                        case 0xFC:
                            stUEC_comment = "SOFT_R/W_ABORT_BURST_ERR";
                            break;
                        case 0xFD:
                            stUEC_comment = "HARD_R/W_ABORT_BURST_ERR";
                            break;

                        case 0xFE:
                            stUEC_comment = "SOFT_R/W_ABORT_NO_STM";
                            break;
                        case 0xFF:
                            stUEC_comment = "HARD_R/W_ABORT_NO_STM";
                            break;

                        // Codes above 0xFF land here too. 0x00070134 reads UNKNOWN_ERR and,
                        // through the status default, returns 0xE703.
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }

                    // MEDIA is the only class whose default is non-zero. Any unlisted MEDIA code
                    // returns 0xe703, and 0 is returned only where a case sets it explicitly.
                    switch (dwUecCode)
                    {
                        // 0x01, 0x05 and 0x0A have names but no case in this switch, so they
                        // return the default 0xE703. Their neighbours 0x02, 0x06, 0x07 and 0x09
                        // return 0 explicitly.
                        case 0x02:
                            usCode = 0;
                            break;
                        case 0x03:
                            // Code 0x03 with severity 0 returns 0. Any other severity returns the
                            // same 0xe703 as the default.
                            if (dwUecSevCode == 0x00)
                                usCode = 0;
                            else
                                usCode = 0xe703;
                            break;
                        // 0x04 returns 0x203 at every severity, which is the same value 0x34
                        // returns when status bit 0x10 is set.
                        case 0x04:
                            usCode = 0x203;
                            break;
                        case 0x06:
                            usCode = 0;
                            break;
                        case 0x07:
                            usCode = 0;
                            break;
                        case 0x08:
                            usCode = 0x218;
                            break;
                        case 0x09:
                            usCode = 0;
                            break;

                        // Codes 0x0A..0x12 have no case here, so names such as
                        // OFFLINE_CORRECT_REASSIGN or SOFT_LBA_ECC_ERR come with 0xE703. 0x13
                        // returns 0x10 and 0x17 returns 0x190, while 0x14..0x16 between them also
                        // take 0xE703.
                        case 0x13:
                            usCode = 0x10;
                            break;
                        case 0x17:
                            usCode = 0x190;
                            break;
                        case 0x1B:
                            usCode = 0x11;
                            break;
                        // 0x1C and 0x1D share 0x44 despite the SOFT_ and HARD_ prefixes in their
                        // names. 0x1E has no case and returns 0xE703, while 0x1F returns 0x81.
                        case 0x1C:
                            usCode = 0x44;
                            break;
                        case 0x1D:
                            usCode = 0x44;
                            break;
                        case 0x1F:
                            usCode = 0x81;
                            break;
                        // 0x2c and 0x2d are written in lowercase but match the same values as 0x2C
                        // and 0x2D. Both return 0x11, so HARD_UNCORRECTABLE and SOFT_UNCORRECTABLE
                        // share one result, as do 0x1B and 0x4a.
                        case 0x2c:
                            usCode = 0x11;
                            break;
                        case 0x2d:
                            usCode = 0x11;
                            break;
                        // 0x8118 and 0x8018 exceed 0x7FFF. They fit because the return type is an
                        // unsigned 16-bit value, and converting the result to a signed short would
                        // make them negative.
                        case 0x30:
                            usCode = 0x8118;
                            break;
                        case 0x31:
                            usCode = 0x8018;
                            break;
                        case 0x32:
                            usCode = 0x03;
                            break;
                        // Only bits 0x10 and 0x20 of the status word are tested, and all other
                        // bits are ignored. Status 0x0020 gives 0xE734, while status 0x0041 gives
                        // 0.
                        case 0x34:
                            // Bit 0x10 is tested before bit 0x20, so when both are set the result
                            // is 0x203. When neither bit is set, the result is 0.
                            if ((status & 0x10) != 0)
                                usCode = 0x203;
                            else if ((status & 0x20) != 0)
                                usCode = 0xe734;
                            else
                                usCode = 0;
                            break;
                        // 0x3c (HARD_DAM_ERR) returns 0x16, 0x3e (HARD_SECTOR_MISS) returns 0x01,
                        // and 0x40 (HARD_WRITE_UNSAFE) returns 0x03, the same value as 0x32. Their
                        // SOFT_ partners 0x3B, 0x3D and 0x3F have no case and return 0xE703.
                        case 0x3c:
                            usCode = 0x16;
                            break;
                        case 0x3e:
                            usCode = 0x01;
                            break;
                        case 0x40:
                            usCode = 0x03;
                            break;
                        case 0x4a:
                            usCode = 0x11;
                            break;
                        // 0x4b and 0x4c return 0x219 and 0x319, and 0x4a returns 0x11 like 0x2C
                        // and 0x2D. 0x4D..0x51 have no case and return 0xE703.
                        case 0x4b:
                            usCode = 0x219;
                            break;
                        case 0x4c:
                            usCode = 0x319;
                            break;
                        // 0x52, 0x5a, 0x64 and 0x76 return 0xE700 plus the code, but the nearby
                        // 0x65 returns 0x32. The form of a MEDIA result therefore depends on the
                        // individual code and cannot be derived from it.
                        case 0x52:
                            usCode = 0xe752;
                            break;
                        case 0x5a:
                            usCode = 0xe75a;
                            break;
                        case 0x64:
                            usCode = 0xe764;
                            break;
                        case 0x65:
                            usCode = 0x32;
                            break;
                        case 0x76:
                            usCode = 0xe776;
                            break;
                        // 0x99 (HARD_ID_NOT_FOUND) returns 0x114, while its partner 0x98
                        // (SOFT_ID_NOT_FOUND) has no case and returns the default 0xE703.
                        case 0x99:
                            usCode = 0x114;
                            break;
                        case 0xB4:
                            // The codes 0xB4 (SOFT_SHOCK_SENSOR) and 0xB5 (HARD_SHOCK_SENSOR)
                            // follow the e7 + code pattern used by the other cases.
                            usCode = 0xe7b4;
                            break;
                        case 0xB5:
                            usCode = 0xe7b5;
                            break;
                        default:
                            usCode = 0xe703;
                            break;
                    }

                    // On leaving MEDIA, usCode has always been written by the status switch,
                    // because every case and the default assign it.
                    break;
                // CMD names ignore severity. The named codes are 0x01..0x12, 0x14..0x16,
                // 0x1E..0x29, 0x31..0x3A, 0xd0..0xd6 and 0xda..0xde. Everything else reads
                // UNKNOWN_ERR.
                case 0x08:
                    stUEC_CLASS = " CMD   ";
                    switch (dwUecCode)
                    {
                        case 0x01:
                            stUEC_comment = "CMD_DONE";
                            break;
                        case 0x02:
                            stUEC_comment = "CMD_ABORTED";
                            break;
                        case 0x03:
                            stUEC_comment = "RESET";
                            break;
                        case 0x04:
                            stUEC_comment = "NON_RESET_ABORT";
                            break;
                        case 0x05:
                            stUEC_comment = "TIMEOUT_STREAM";
                            break;
                        case 0x06:
                            stUEC_comment = "TIMEOUT_SCT";
                            break;
                        case 0x07:
                            stUEC_comment = "QUE_FULL";
                            break;
                        case 0x08:
                            stUEC_comment = "RESV_CONF";
                            break;
                        case 0x09:
                            stUEC_comment = "ACA_ACTIVE";
                            break;
                        case 0x0A:
                            stUEC_comment = "NOT_PRIORITY_CMD";
                            break;
                        case 0x0B:
                            stUEC_comment = "REASSIGN_ALREADY_IN_PROGRESS";
                            break;
                        case 0x0C:
                            stUEC_comment = "SINGLE_SPARE";
                            break;
                        case 0x0D:
                            stUEC_comment = "LINKCDB_RCVD";
                            break;
                        case 0x0E:
                            stUEC_comment = "INVALID_RW";
                            break;
                        case 0x0F:
                            stUEC_comment = "BLOCK_THIS_COMMAND";
                            break;
                        case 0x10:
                            stUEC_comment = "CMD_ABORT_STS_SENT";
                            break;
                        case 0x11:
                            stUEC_comment = "CMD_SPCERROR";
                            break;
                        case 0x12:
                            stUEC_comment = "CMD_SPCERR_CBD";
                            break;

                        case 0x14:
                            stUEC_comment = "ID_NOT_FOUND";
                            break;
                        case 0x15:
                            stUEC_comment = "INVALID_CMD_OPCODE";
                            break;
                        case 0x16:
                            stUEC_comment = "MLBA_ALREADY_SAVED";
                            break;

                        case 0x1E:
                            stUEC_comment = "LBA_OUT";
                            break;
                        case 0x1F:
                            stUEC_comment = "INVALID_PARAMETER";
                            break;
                        case 0x20:
                            stUEC_comment = "PWD_NOT_SUPPORTED";
                            break;
                        case 0x21:
                            stUEC_comment = "PWD_ENABLED";
                            break;
                        case 0x22:
                            stUEC_comment = "PWD_DISABLED";
                            break;
                        case 0x23:
                            stUEC_comment = "PWD_LOCKED";
                            break;
                        case 0x24:
                            stUEC_comment = "PWD_FROZEN";
                            break;
                        case 0x25:
                            stUEC_comment = "PWD_EXPIRED";
                            break;
                        case 0x26:
                            stUEC_comment = "PWD_NOT_ERASEPREP";
                            break;
                        case 0x27:
                            stUEC_comment = "PWD_LEVEL_ERR";
                            break;
                        case 0x28:
                            stUEC_comment = "PWD_UNMATCHED";
                            break;
                        case 0x29:
                            stUEC_comment = "SCESEC_ID_LOCKED";
                            break;

                        case 0x31:
                            stUEC_comment = "DCO_FROZEN";
                            break;
                        case 0x32:
                            stUEC_comment = "DCO_SECURITY_LOCK";
                            break;
                        case 0x33:
                            stUEC_comment = "DCO_ALREADY_MDF_DCO";
                            break;
                        case 0x34:
                            stUEC_comment = "DCO_ATTMPT_DIS_ANYFEAT_EN";
                            break;
                        case 0x35:
                            stUEC_comment = "DCO_SETMAX_LOCK";
                            break;
                        case 0x36:
                            stUEC_comment = "DCO_SETMAX_ESTABLISHED";
                            break;
                        case 0x37:
                            stUEC_comment = "DCO_NOT_SUPPORTED";
                            break;
                        case 0x38:
                            stUEC_comment = "DCO_INV_SUBCMD";
                            break;
                        case 0x39:
                            stUEC_comment = "DCO_HP_SECURITY_FROZEN";
                            break;
                        case 0x3A:
                            stUEC_comment = "DCO_OTHER";
                            break;
                        case 0xd0:
                            stUEC_comment = "DLD_INVALID_PARAMETER";
                            break;
                        case 0xd1:
                            stUEC_comment = "DLD_INVALID_DATA";
                            break;
                        case 0xd2:
                            stUEC_comment = "DLD_INVALID_SCRIPT";
                            break;
                        case 0xd3:
                            stUEC_comment = "DLD_INVALID_CUSTOMER";
                            break;
                        case 0xd4:
                            stUEC_comment = "DLD_INVALID_HARDWARE";
                            break;
                        case 0xd5:
                            stUEC_comment = "DLD_INVALID_CAPACITY";
                            break;
                        case 0xd6:
                            stUEC_comment = "DLD_BUFFER_EMPTY";
                            break;
                        case 0xda:
                            stUEC_comment = "DLD_FLASHROM_ERASE_ERR";
                            break;
                        case 0xdb:
                            stUEC_comment = "DLD_FLASHROM_WR_ERR";
                            break;
                        case 0xdc:
                            stUEC_comment = "DLD_FLASHROM_RD_ERR";
                            break;
                        case 0xdd:
                            stUEC_comment = "DLD_FLASHROM_COMPARE_ERR";
                            break;
                        case 0xde:
                            stUEC_comment = "DLD_EEPROM_RD_ERR";
                            break;
                        // Codes 0x13, 0x17..0x1D, 0x2A..0x30 and 0xd7..0xd9 reach this default.
                        // They are also among the break-only cases below, so they return 0.
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }

                    // The cases that only break, including 0x07..0x0E and others, leave the code
                    // at 0, the same as any unlisted CMD code.
                    switch (dwUecCode)
                    {
                        case 0x07:
                        case 0x08:
                        case 0x09:
                        case 0x0A:
                        case 0x0B:
                        case 0x0C:
                        case 0x0D:
                        case 0x0E:
                        case 0x10:
                        case 0x11:
                        case 0x13:
                        case 0x17:
                        case 0x18:
                        case 0x19:
                        case 0x1A:
                        case 0x1B:
                        case 0x1C:
                        case 0x1D:
                        case 0x2A:
                        case 0x2B:
                        case 0x2C:
                        case 0x2D:
                        case 0x2E:
                        case 0x2F:
                        case 0x30:
                        case 0xd7:
                        case 0xd8:
                        case 0xd9:
                            break;
                        // 0x01 (CMD_DONE) has no case here and returns 0 through the default. 0x02
                        // returns 0x24 regardless of severity.
                        case 0x02:
                            usCode = 0x24;
                            break;
                        case 0x03:
                            usCode = 0xe803;
                            break;
                        case 0x04:
                            usCode = 0xe804;
                            break;
                        case 0x05:
                            usCode = 0x83;
                            break;
                        case 0x06:
                            usCode = 0x83;
                            break;
                        // The low byte does not always repeat the UEC code. 0x03 and 0x04 give
                        // 0xE803 and 0xE804, but 0x0F gives 0xE805, 0x12 gives 0xE806 and 0x14
                        // gives 0xE812. Look up each code here rather than deriving its result.
                        case 0x0F:
                            usCode = 0xe805;
                            break;
                        case 0x12:
                            usCode = 0xe806;
                            break;
                        case 0x14:
                            usCode = 0xe812;
                            break;
                        case 0x15:
                            usCode = 0x20;
                            break;
                        case 0x16:
                            usCode = 0x21;
                            break;

                        // Results repeat across codes. 0x82 is returned for 0x23, 0x29, 0x32 and
                        // 0x35, and 0x182 for 0x24, 0x31 and 0x39, while 0x1E returns 0x21 like
                        // 0x16. The result alone cannot identify the CMD code.
                        case 0x1E:
                            usCode = 0x21;
                            break;
                        case 0x1F:
                            usCode = 0x26;
                            break;
                        case 0x20:
                            usCode = 0xe820;
                            break;
                        case 0x21:
                            usCode = 0xe821;
                            break;
                        case 0x22:
                            usCode = 0xe822;
                            break;
                        case 0x23:
                            usCode = 0x82;
                            break;
                        case 0x24:
                            usCode = 0x182;
                            break;
                        case 0x25:
                            usCode = 0x482;
                            break;
                        case 0x26:
                            usCode = 0xe826;
                            break;
                        case 0x27:
                            usCode = 0x582;
                            break;
                        case 0x28:
                            usCode = 0x382;
                            break;
                        case 0x29:
                            usCode = 0x82;
                            break;
                        case 0x31:
                            usCode = 0x182;
                            break;
                        case 0x32:
                            usCode = 0x82;
                            break;
                        case 0x33:
                            usCode = 0x226;
                            break;
                        case 0x34:
                            usCode = 0xe834;
                            break;
                        case 0x35:
                            usCode = 0x82;
                            break;
                        // 0x226 is shared by 0x33, 0x36, 0x37, 0x38, 0x3A and 0xd0..0xd5, making
                        // it the most common CMD result.
                        case 0x36:
                            usCode = 0x226;
                            break;
                        case 0x37:
                            usCode = 0x226;
                            break;
                        case 0x38:
                            usCode = 0x226;
                            break;
                        case 0x39:
                            usCode = 0x182;
                            break;
                        case 0x3A:
                            usCode = 0x226;
                            break;
                        // 0xd0..0xd5 all return 0x226, while 0xd6 and 0xda..0xde return 0xE800
                        // plus the code; for example 0xdb gives 0xE8DB.
                        case 0xd0:
                            usCode = 0x226;
                            break;
                        case 0xd1:
                            usCode = 0x226;
                            break;
                        case 0xd2:
                            usCode = 0x226;
                            break;
                        case 0xd3:
                            usCode = 0x226;
                            break;
                        case 0xd4:
                            usCode = 0x226;
                            break;
                        case 0xd5:
                            usCode = 0x226;
                            break;
                        case 0xd6:
                            usCode = 0xe8d6;
                            break;
                        case 0xda:
                            usCode = 0xe8da;
                            break;
                        case 0xdb:
                            usCode = 0xe8db;
                            break;
                        case 0xdc:
                            usCode = 0xe8dc;
                            break;
                        case 0xdd:
                            usCode = 0xe8dd;
                            break;
                        case 0xde:
                            usCode = 0xe8de;
                            break;
                        default:
                            break;
                    }
                    // For CMD codes with no assignment, usCode keeps the 0 it was given at the
                    // start of the method.
                    break;
                // MFG names only 0x11..0x15, none of them dependent on severity, and each of those
                // maps in the second switch to 0xE900 plus the code. Every other MFG code reads
                // UNKNOWN_ERR and returns 0.
                case 0x09:
                    stUEC_CLASS = " MFG   ";
                    switch (dwUecCode)
                    {
                        case 0x11:
                            stUEC_comment = "DUMMY_XFERING";
                            break;
                        case 0x12:
                            stUEC_comment = "SYSECC_CORRECTABLE";
                            break;
                        case 0x13:
                            stUEC_comment = "SYSECC_UNCORRECTABLE";
                            break;
                        case 0x14:
                            stUEC_comment = "MISCOMPARE";
                            break;
                        case 0x15:
                            stUEC_comment = "FRAME_ERR";
                            break;
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    switch (dwUecCode)
                    {
                        case 0x11:
                            usCode = 0xe911;
                            break;
                        case 0x12:
                            usCode = 0xe912;
                            break;
                        case 0x13:
                            usCode = 0xe913;
                            break;
                        case 0x14:
                            usCode = 0xe914;
                            break;
                        case 0x15:
                            usCode = 0xe915;
                            break;
                        default:
                            break;

                    }
                    break;
                // SMART names 13 codes, but only 0x01, 0x70 and 0x78 return a status, each equal
                // to 0xEA00 plus the code. The warning names 0x61..0x6A return 0.
                case 0x0A:
                    stUEC_CLASS = " SMART ";
                    switch (dwUecCode)
                    {
                        case 0x01:
                            stUEC_comment = "ATTR_VALUE_EXCEEDED";
                            break;
                        case 0x61:
                            stUEC_comment = "READ_ERR_RATE_WARNING";
                            break;
                        case 0x62:
                            stUEC_comment = "WRITE_ERR_RATE_WARNING";
                            break;
                        case 0x63:
                            stUEC_comment = "SEEK_ERR_RATE_WARNING";
                            break;
                        case 0x64:
                            stUEC_comment = "REALLOCATED_SECTOR_WARNING ";
                            break;
                        case 0x65:
                            stUEC_comment = "SERVO_AGC_WARNING";
                            break;
                        case 0x66:
                            stUEC_comment = "WRITE_INHIBIT_WARNING";
                            break;
                        case 0x67:
                            stUEC_comment = "HARD_ERR_COUNT_WARNING";
                            break;
                        case 0x68:
                            stUEC_comment = "SERVO_RRO_WARNING";
                            break;
                        case 0x69:
                            stUEC_comment = "SERVO_NRRO_WARNING";
                            break;
                        case 0x6a:
                            stUEC_comment = "SERVO_AMP_WARNING";
                            break;
                        case 0x70:
                            stUEC_comment = "STLOG_CHECK_ERR";
                            break;
                        case 0x78:
                            stUEC_comment = "SSTLOG_CHECK_ERR";
                            break;
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    switch (dwUecCode)
                    {
                        case 0x01:
                            usCode = 0xea01;
                            break;
                        case 0x70:
                            usCode = 0xea70;
                            break;
                        case 0x78:
                            usCode = 0xea78;
                            break;
                        default:
                            break;
                    }
                    break;
                // IDLE ignores the code for its description, and the empty string is padded to 28
                // spaces. The severity label is still decoded, so 0x0F0B0000 reports IDLE with
                // severity HARD and status 0.
                case 0x0B:
                    stUEC_CLASS = " IDLE  ";
                    stUEC_comment = "";
                    break;
                // The RA description is built from the code instead of being looked up, and
                // severity plays no part. The prefix is 26 characters, so a two-digit code makes
                // exactly 28. A three- or four-digit code such as 0x1A3 makes 29 or 30 characters,
                // and the final padding does not shorten it. The status stays 0.
                case 0x0C:
                    stUEC_CLASS = " RA    ";
                    // No lookup table is used for this class. The code is appended in hex with at
                    // least two digits. For example, 0x05 gives "..._05" and 0x1A3 gives
                    // "..._1A3".
                    stUEC_comment = "UNABLE_TO_READ_RID_OR_FID_" + dwUecCode.ToString("X2");
                    break;
                // XOR is the only class with a name for code 0x00, so 0x000D0000 reads DONE with
                // severity INFO. The names here ignore severity.
                case 0x0D:
                    stUEC_CLASS = " XOR   ";
                    switch (dwUecCode)
                    {
                        case 0x00:
                            stUEC_comment = "DONE";
                            break;
                        case 0x01:
                            stUEC_comment = "IPOINT";
                            break;
                        case 0x02:
                            stUEC_comment = "CATCHUP";
                            break;
                        case 0x03:
                            stUEC_comment = "DATA_COMPARE_FAIL";
                            break;
                        case 0x04:
                            stUEC_comment = "SRC1_CRC_ERR";
                            break;
                        case 0x05:
                            stUEC_comment = "SRC2_CRC_ERR";
                            break;
                        case 0x06:
                            stUEC_comment = "FIFO_OVERRUN";
                            break;
                        case 0x07:
                            stUEC_comment = "FIFO_UNDERRUN";
                            break;
                        case 0x08:
                            stUEC_comment = "SRC1_DRAMECC_ERR";
                            break;
                        case 0x09:
                            stUEC_comment = "SRC2_DRAMECC_ERR";
                            break;
                        case 0x0A:
                            stUEC_comment = "TIME_OUT";
                            break;
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    // XOR codes are described only. Every XOR UEC returns 0.
                    break;
                // QM names 0x01..0x0D, and only 0x0D depends on severity. Each named code maps in
                // the second switch to 0xEE00 plus the code, at any severity.
                case 0x0E:
                    stUEC_CLASS = " QM    ";
                    switch (dwUecCode)
                    {
                        case 0x01:
                            stUEC_comment = "ILLCMD_PORFAIL";
                            break;
                        case 0x02:
                            stUEC_comment = "ILLCMD_PORSTBY";
                            break;
                        case 0x03:
                            stUEC_comment = "ILLCMD_LOCK";
                            break;
                        case 0x04:
                            stUEC_comment = "ILLCMD_CA";
                            break;
                        case 0x05:
                            stUEC_comment = "ILLCMD_OVLAP";
                            break;
                        case 0x06:
                            stUEC_comment = "ILLCMD_LEGQ";
                            break;
                        case 0x07:
                            stUEC_comment = "ILLCMD_CMDONQ";
                            break;
                        case 0x08:
                            stUEC_comment = "ILLCMD_NCQ";
                            break;
                        case 0x09:
                            stUEC_comment = "ILLCMD_EXT";
                            break;
                        case 0x0A:
                            stUEC_comment = "ILLCMD_FUA";
                            break;
                        case 0x0B:
                            stUEC_comment = "ILLCMD_STREAM";
                            break;
                        case 0x0C:
                            stUEC_comment = "ILLCMD_INVPAR";
                            break;
                        // For example 0x000E000D reads INVALID_PAR, while 0x020E000D reads
                        // ILLCMD_LBAOUT with severity SEV_2. Both return 0xEE0D.
                        case 0x0D:
                            if (dwUecSevCode == 0x00) stUEC_comment = "INVALID_PAR";
                            else stUEC_comment = "ILLCMD_LBAOUT";
                            break;
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    switch (dwUecCode)
                    {
                        case 0x01:
                            usCode = 0xee01;
                            break;
                        case 0x02:
                            usCode = 0xee02;
                            break;
                        case 0x03:
                            usCode = 0xee03;
                            break;
                        case 0x04:
                            usCode = 0xee04;
                            break;
                        case 0x05:
                            usCode = 0xee05;
                            break;
                        case 0x06:
                            usCode = 0xee06;
                            break;
                        case 0x07:
                            usCode = 0xee07;
                            break;
                        case 0x08:
                            usCode = 0xee08;
                            break;
                        case 0x09:
                            usCode = 0xee09;
                            break;
                        case 0x0A:
                            usCode = 0xee0a;
                            break;
                        case 0x0B:
                            usCode = 0xee0b;
                            break;
                        case 0x0C:
                            usCode = 0xee0c;
                            break;
                        case 0x0D:
                            usCode = 0xee0d;
                            break;
                        default:
                            break;
                    }
                    break;
                // RMW_PP names 0x01..0x07 regardless of severity. Its class label is the only one
                // that begins with a letter rather than a space.
                case 0x0F:
                    stUEC_CLASS = "RMW_PP ";
                    switch (dwUecCode)
                    {
                        case 0x01:
                            stUEC_comment = "PP_CRIEATE";
                            break;
                        case 0x02:
                            stUEC_comment = "PP_ERROER";
                            break;
                        case 0x03:
                            stUEC_comment = "PP_ERRPR_XFER";
                            break;
                        case 0x04:
                            stUEC_comment = "PP_OVERWRITE";
                            break;
                        case 0x05:
                            stUEC_comment = "PP_CREATE_RCV";
                            break;
                        case 0x06:
                            stUEC_comment = "PP_OVERWRITE_RCV";
                            break;
                        case 0x07:
                            stUEC_comment = "PP_WRITECANCEL_RCY";
                            break;
                        default:
                            stUEC_comment = "UNKNOWN_ERR";
                            break;
                    }
                    // These values follow the e + class pattern, 0xef for RMW_PP. Of the RMW_PP
                    // codes, only 0x01 is named here, so 0x70 and 0x78 return a status code with
                    // the description UNKNOWN_ERR.
                    switch (dwUecCode)
                    {
                        case 0x01:
                            usCode = 0xef01;
                            break;
                        case 0x70:
                            usCode = 0xef70;
                            break;
                        case 0x78:
                            usCode = 0xef78;
                            break;

                        default:
                            break;
                    }
                    break;
                default:
                    // An unknown class gives a blank class label and an empty description. The
                    // description is then padded to 28 spaces, and the code is 0.
                    stUEC_CLASS = "        ";
                    stUEC_comment = "";
                    break;

            }
            // The severity is labelled from the severity bits alone, after the class switch. Any
            // value other than exact multiples 0x000..0xF00 falls back to "INFO ", so it cannot be
            // told apart from severity 0.
            switch (dwUecSevCode)
            {
                // The labels follow the value of UEC bits 24..27: 0 is INFO, 1 is SOFT and F is
                // HARD, while B and D use AREAH and AREAS. The remaining digits read SEV_ followed
                // by the hex digit, so 0x05070013 yields SEV_5.
                case 0x00:
                    stUEC_SEV = "INFO ";
                    break;
                // 0x100 comes from severity byte 0x01, as in 0x01070001. The same non-zero value
                // makes MEDIA code 0x01 read FORMAT_CORRUPTED rather than END_OF_TRACK.
                case 0x100:
                    stUEC_SEV = "SOFT ";
                    break;
                case 0x200:
                    stUEC_SEV = "SEV_2";
                    break;
                case 0x300:
                    stUEC_SEV = "SEV_3";
                    break;
                case 0x400:
                    stUEC_SEV = "SEV_4";
                    break;
                case 0x500:
                    stUEC_SEV = "SEV_5";
                    break;
                case 0x600:
                    stUEC_SEV = "SEV_6";
                    break;
                case 0x700:
                    stUEC_SEV = "SEV_7";
                    break;
                case 0x800:
                    stUEC_SEV = "SEV_8";
                    break;
                case 0x900:
                    stUEC_SEV = "SEV_9";
                    break;
                case 0xA00:
                    stUEC_SEV = "SEV_A";
                    break;
                case 0xB00:
                    stUEC_SEV = "AREAH";
                    break;
                case 0xC00:
                    stUEC_SEV = "SEV_C";
                    break;
                case 0xD00:
                    stUEC_SEV = "AREAS";
                    break;
                case 0xE00:
                    stUEC_SEV = "SEV_E";
                    break;
                // 0xF00 is also the one value the MEDIA 0x2D case tests for. 0x1F07002D has
                // severity 0x1F00, which matches neither test, so it reads SOFT_UNCORRECTABLE with
                // the default label.
                case 0xF00:
                    stUEC_SEV = "HARD ";
                    break;
                // Values that reach this default are never zero. MOTOR, SERVO, MEDIA and QM will
                // already have chosen their non-zero-severity names for the same UEC, even though
                // the label shown here is INFO.
                default:
                    stUEC_SEV = "INFO ";
                    break;
            }

            // The description is padded on the right to at least 28 characters. It is never
            // truncated, so a longer name stays longer and breaks column alignment. Padding
            // applies to the description only, not to the class or severity labels.
            stUEC_comment = string.Format("{0,-28}", stUEC_comment);
            // The returned code is the only result not kept in a field. A caller that needs it
            // later must store it, because the properties expose only the labels.
            return usCode;

        }
    }
}
