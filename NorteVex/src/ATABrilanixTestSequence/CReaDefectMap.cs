/*
 * Reads a drive's reserved-area defect map and decodes it into defect, spare and bad-spare CHS
 * records plus a sorted error log. GetReaDefectMap fetches the raw words into uiBuffer, through a
 * mode-change sector read for ID_MOLDER and through CReservedArea for the other models. It then
 * copies that model's byte offsets into m_GListEntry and calls DecodeRDM, which depends on both.
 * DecodeRDM reads header counters and error-log records from the byte image, walks the reassign
 * table, and sends each entry's defect and spare LBA through GetPhysicalCHS, which retries the
 * vendor translation once after a soft reset. Results land in public fields and lists that no
 * method here clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVex.ATABrilanixCommands;

using NorteVexDirectIO;


namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Holds one drive's defect-map decode. The constructor binds the I/O handles and
    /// GetReaDefectMap is the entry point. State is kept per instance: uiBuffer holds the raw read,
    /// m_GListEntry the chosen layout, and the public counters and lists receive the results.
    /// Nothing in the class empties m_RDM_Entry, m_PhysList or m_alRDMErrLog, so calling
    /// GetReaDefectMap a second time on the same object appends to the first run's entries.
    /// </summary>
    public class CReaDefectMap : ATABrilanixTests
    {
        /// <summary>
        /// Model types of the drives whose reserved-area defect map is decoded here. The values
        /// the product table (CommonUseData) gives a nickname are kept; the others are numbered
        /// from 100 so they match no table value.
        /// </summary>
        private enum ModelID
        {
            /// <summary>
            /// Case labels cast these members to int and compare them with m_Hddinfo.ModelType, so
            /// each number must equal the value the HDD info reports. DecodeRDM also tests
            /// ModelType &gt;= ID_MICHELANGELO, that is 121, which makes the ordering matter too:
            /// ID_PATHFIN_II (120), ID_GEMINI_K (30) and ID_MARS_K (50) fall below that bound,
            /// while ID_MONICA (127), ID_HUMMING (128) and the members numbered up to ID_EAGLE_B10
            /// (140) are at or above it.
            /// </summary>
            ID_MOLDER = 6,
            ID_CASCADE = 1,
            ID_MORAGA = 2,
            ID_MORILAND = 100,
            ID_MORAGA_ANA = 101,
            ID_MORAGAPLUS = 10,
            ID_MORAGAPLUSXL = 11,
            ID_FALCON_K = 102,
            ID_MORAGAPLUSC = 103,
            ID_HAKONE_K = 104,
            ID_CHIFFON_K = 105,
            ID_SURUGA_K = 106,
            ID_FIREBOLT_4 = 107,
            ID_DOLPHIN_K = 108,
            ID_BRONCO_B = 109,
            ID_BRONCOK = 110,
            ID_FALCON_B = 111,
            ID_HALIBUT_B = 112,
            ID_PANTHER_B = 113,
            ID_PUMA_B = 114,
            ID_FIREBOLT_5 = 40,
            ID_DSP_5 = 115,
            ID_EAGLEB = 116,
            ID_VANCOUVER3 = 9,
            ID_JAGUAR = 117,
            ID_PALIOUS = 118,
            ID_JAGUAR_IN = 119,
            ID_PATHFIN_II = 120,
            ID_GEMINI_K = 30,
            ID_MICHELANGELO = 121,
            ID_UVN3 = 122,
            ID_SATURN = 123,
            ID_KUROFUNE = 7,
            ID_KUROFUNE_R = 124,
            ID_SATURN_R = 125,
            ID_VANCOUVER4 = 15,
            ID_MUSTANG_R = 126,
            ID_SCULLY = 5,
            ID_DANA = 12,
            ID_DANAP = 20,
            ID_MONICA = 127,
            ID_HUMMING = 128,
            ID_JUPITER_K = 129,
            ID_MONTHE_CARLO_K = 130,
            ID_MONTHE_CARLO_K_II = 131,
            ID_NORIO_K = 132,
            ID_MONTHE_CARLO_K_III = 133,
            ID_THIN_EDO = 134,
            ID_THIN_LEVEL = 135,
            ID_MARS_K = 50,
            ID_MARS_K_II = 136,
            ID_MARS_K_III = 137,
            ID_EAGLE_B7 = 138,
            ID_EAGLE_B9 = 139,
            ID_EAGLE_B10 = 140,
        }

        /// <summary>Drive categories with their own reassign-table layout.</summary>
        private enum DAT_CATEGORY
        {
            /// <summary>
            /// GetReaDefectMap does not consult these values. DecodeRDM compares m_Hddinfo.Category
            /// with AV to choose the error-log record size and the spare-address rule, and
            /// CheckGListType compares it with all three to choose a flag translation. A Category
            /// outside these three values makes CheckGListType return 0xFF for any flag.
            /// </summary>
            DAT_CATEGORY_AV = 1,
            DAT_CATEGORY_DX = 2,
            DAT_CATEGORY_EX = 3,
        }

        /// <summary>
        /// Results of GetReaDefectMap: passed (the reserved-area read's 0), the read's non-DCM
        /// answer, an unknown model, any other read failure.
        /// </summary>
        internal static class Common
        {
            /// <summary>
            /// GetReaDefectMap passes 0 and 1 from the reserved-area read through unchanged and
            /// maps every other read status to NO_REGULAR, so the caller loses that status. On the
            /// non-ID_MOLDER path usRdRsvAreaStatus still carries the reader's own status. INVALID
            /// means the read passed but ModelType has no layout case. After a passed read with a
            /// known model, the result is what DecodeRDM returns: 0, or the status of the first
            /// LBA-to-CHS translation that failed.
            /// </summary>
            public const int STATUS_PASSED = 0;
            public const int DAT_CHK_NON_DCM = 1;
            public const int INVALID = 2;
            public const int NO_REGULAR = 3;
        }

        /// <summary>
        /// Byte offsets into the reserved-area byte image for the ID_DANA layout. ID_ENTRY_TABLE is
        /// where reassign entries begin, ENTRY_CNT is their stride, POINT_REA_TABLE holds the
        /// 16-bit count of reassign entries that DecodeRDM loops over, ERRLOG_TABLE is where
        /// error-log records start, and MAX_ENTRY bounds the spare-slot scan. Entry i starts at
        /// 2208 + 8 × i, and 2208 + 2028 × 8 = 18432 = RDM_DANA_TOTAL, so the last slot ends
        /// exactly at the end of the image.
        /// </summary>
        private const int RDM_DANA_TOTAL = 18432;
        private const int RDM_DANA_MAX_ENTRY = 2028;
        private const int RDM_DANA_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_DANA_POINT_REA_TABLE = 12;
        private const int RDM_DANA_ID_ENTRY_TABLE = 2208;
        private const int RDM_DANA_ENTRY_CNT = 8;
        private const int RDM_DANA_ERRLOG_TABLE = 2076;
        /// <summary>
        /// The ID_ offsets point at header counters that DecodeRDM copies into the public fields of
        /// matching meaning. The trailing comments give each field's width. DecodeRDM reads these
        /// as two bytes, low byte first, except NUM_OF_SPARE and NUM_OF_SPARE_MAX, which it widens
        /// to four bytes.
        /// </summary>
        private const int RDM_DANA_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_DANA_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_DANA_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_DANA_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_DANA_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_DANA_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_DANA_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_DANA_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_DANA_ID_MISS_RD_COUNT = 4;	//2byte
        /// <summary>
        /// ID_DANAP keeps ID_DANA's header offsets but moves the error log to 844 and the entry
        /// table to 976, and allows 2948 slots. Entry i therefore starts at 976 + 8 × i, so slot
        /// 100 begins at 1776.
        /// </summary>
        private const int RDM_DANAP_TOTAL = 18432;
        private const int RDM_DANAP_MAX_ENTRY = 2948;
        private const int RDM_DANAP_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_DANAP_POINT_REA_TABLE = 12;
        private const int RDM_DANAP_ID_ENTRY_TABLE = 976;
        private const int RDM_DANAP_ENTRY_CNT = 8;
        private const int RDM_DANAP_ERRLOG_TABLE = 844;
        private const int RDM_DANAP_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_DANAP_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_DANAP_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_DANAP_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_DANAP_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_DANAP_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_DANAP_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_DANAP_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_DANAP_ID_MISS_RD_COUNT = 4;	//2byte
        /// <summary>
        /// ID_MONICA layout: ID_DANA's header offsets, error log at 1236, entries from 1368 in
        /// 8-byte steps, at most 3667 slots. Slot 10 begins at 1368 + 80 = 1448.
        /// </summary>
        private const int RDM_MONICA_TOTAL = 31232;
        private const int RDM_MONICA_MAX_ENTRY = 3667;
        private const int RDM_MONICA_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_MONICA_POINT_REA_TABLE = 12;
        private const int RDM_MONICA_ID_ENTRY_TABLE = 1368;
        private const int RDM_MONICA_ENTRY_CNT = 8;
        private const int RDM_MONICA_ERRLOG_TABLE = 1236;
        private const int RDM_MONICA_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_MONICA_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_MONICA_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_MONICA_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_MONICA_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_MONICA_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_MONICA_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_MONICA_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_MONICA_ID_MISS_RD_COUNT = 4;	//2byte
        /// <summary>
        /// ID_MOLDER entries are 6 bytes, the only ENTRY_CNT below 8. Its layout gives no
        /// error-log, counter or spare-base offsets, and GetReaDefectMap sets its SpareLBAHighByte
        /// to 0. GetReserveAreaDataSpcCmd fills a 768-element uiBuffer for this model, and 768 × 2
        /// = 1536 matches RDM_MOLDER_TOTAL.
        /// </summary>
        private const int RDM_MOLDER_TOTAL = 1536;
        private const int RDM_MOLDER_MAX_ENTRY = 108;
        private const int RDM_MOLDER_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_MOLDER_POINT_REA_TABLE = 12;
        private const int RDM_MOLDER_ID_ENTRY_TABLE = 668;
        private const int RDM_MOLDER_ENTRY_CNT = 6;
        /// <summary>
        /// ID_SCULLY layout: entries from 840 in 8-byte steps, at most 250 slots, and no error-log
        /// or counter offsets. GetReaDefectMap gives it a spare base of 0, so its spare addresses
        /// are translated exactly as stored.
        /// </summary>
        private const int RDM_SCULLY_TOTAL = 2840;
        private const int RDM_SCULLY_MAX_ENTRY = 250;
        private const int RDM_SCULLY_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_SCULLY_POINT_REA_TABLE = 12;
        private const int RDM_SCULLY_ID_ENTRY_TABLE = 840;
        private const int RDM_SCULLY_ENTRY_CNT = 8;
        /// <summary>
        /// ID_HUMMING layout: error log at 486 and entries at 616 in 8-byte steps. Its 616 + 3685 ×
        /// 8 = 30096 lies well inside the 37376-byte TOTAL.
        /// </summary>
        private const int RDM_HUMMING_TOTAL = 37376;
        private const int RDM_HUMMING_MAX_ENTRY = 3685;
        private const int RDM_HUMMING_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_HUMMING_POINT_REA_TABLE = 12;
        private const int RDM_HUMMING_ID_ENTRY_TABLE = 616;
        private const int RDM_HUMMING_ENTRY_CNT = 8;
        private const int RDM_HUMMING_ERRLOG_TABLE = 486;
        private const int RDM_HUMMING_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_HUMMING_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_HUMMING_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_HUMMING_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_HUMMING_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_HUMMING_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_HUMMING_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_HUMMING_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_HUMMING_ID_MISS_RD_COUNT = 4;	//2byte
        /// <summary>
        /// SPARE_LBA_HIGH values are added by DecodeRDM to the 16-bit or 20-bit spare address
        /// stored in an entry. For example, a stored 0x0010 on an ID_HUMMING drive, with the extra
        /// nibble zero and a run offset of 0, becomes 160628736 + 16 = 160628752 before it is
        /// translated.
        /// </summary>
        private const int RDM_HUMMING_SPARE_LBA_HIGH = 160628736;
        /// <summary>
        /// ID_CASCADE layout: 2064 + 2238 × 8 = 19968 = RDM_CASCADE_TOTAL, so its entry slots run
        /// up to the end of the image.
        /// </summary>
        private const int RDM_CASCADE_TOTAL = 19968;
        private const int RDM_CASCADE_MAX_ENTRY = 2238;
        private const int RDM_CASCADE_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_CASCADE_POINT_REA_TABLE = 12;
        private const int RDM_CASCADE_ID_ENTRY_TABLE = 2064;
        private const int RDM_CASCADE_ENTRY_CNT = 8;
        private const int RDM_CASCADE_ERRLOG_TABLE = 1936;
        private const int RDM_CASCADE_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_CASCADE_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_CASCADE_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_CASCADE_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_CASCADE_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_CASCADE_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_CASCADE_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_CASCADE_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_CASCADE_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_CASCADE_SPARE_LBA_HIGH = 131072000;
        /// <summary>
        /// Layout shared by ID_MORAGA, ID_MORILAND and ID_MORAGA_ANA. Entry i starts at 1784 + 8 ×
        /// i, and 1784 + 3873 × 8 = 32768 = RDM_MORAGA_TOTAL.
        /// </summary>
        private const int RDM_MORAGA_TOTAL = 32768;
        private const int RDM_MORAGA_MAX_ENTRY = 3873;
        private const int RDM_MORAGA_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_MORAGA_POINT_REA_TABLE = 12;
        private const int RDM_MORAGA_ID_ENTRY_TABLE = 1784;
        private const int RDM_MORAGA_ENTRY_CNT = 8;
        private const int RDM_MORAGA_ERRLOG_TABLE = 1656;
        private const int RDM_MORAGA_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_MORAGA_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_MORAGA_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_MORAGA_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_MORAGA_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_MORAGA_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_MORAGA_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_MORAGA_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_MORAGA_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_MORAGA_SPARE_LBA_HIGH = 197132288;
        /// <summary>
        /// Layout shared by ID_MORAGAPLUS, ID_MORAGAPLUSXL and ID_FALCON_K. 856 + 3989 × 8 = 32768
        /// = RDM_MORAGAPLUS_TOTAL.
        /// </summary>
        private const int RDM_MORAGAPLUS_TOTAL = 32768;
        private const int RDM_MORAGAPLUS_MAX_ENTRY = 3989;
        private const int RDM_MORAGAPLUS_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_MORAGAPLUS_POINT_REA_TABLE = 12;
        private const int RDM_MORAGAPLUS_ID_ENTRY_TABLE = 856;
        private const int RDM_MORAGAPLUS_ENTRY_CNT = 8;
        private const int RDM_MORAGAPLUS_ERRLOG_TABLE = 726;
        private const int RDM_MORAGAPLUS_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_MORAGAPLUS_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_MORAGAPLUS_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_MORAGAPLUS_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_MORAGAPLUS_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_MORAGAPLUS_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_MORAGAPLUS_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_MORAGAPLUS_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_MORAGAPLUS_ID_MISS_RD_COUNT = 4;	//2byte
        /// <summary>
        /// GetReaDefectMap gives ID_FALCON_K the first base and ID_MORAGAPLUS and ID_MORAGAPLUSXL
        /// the B base. The B value equals RDM_MORAGAPLUSC_SPARE_LBA_HIGH and
        /// RDM_HAKONE_SPARE_LBA_HIGH.
        /// </summary>
        private const int RDM_MORAGAPLUS_SPARE_LBA_HIGH = 80740352;
        private const int RDM_MORAGAPLUSB_SPARE_LBA_HIGH = 241172480;
        /// <summary>
        /// ID_MORAGAPLUSC layout: 888 + 3985 × 8 = 32768, again filling the whole image.
        /// </summary>
        private const int RDM_MORAGAPLUSC_TOTAL = 32768;
        private const int RDM_MORAGAPLUSC_MAX_ENTRY = 3985;
        private const int RDM_MORAGAPLUSC_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_MORAGAPLUSC_POINT_REA_TABLE = 12;
        private const int RDM_MORAGAPLUSC_ID_ENTRY_TABLE = 888;
        private const int RDM_MORAGAPLUSC_ENTRY_CNT = 8;
        private const int RDM_MORAGAPLUSC_ERRLOG_TABLE = 756;
        private const int RDM_MORAGAPLUSC_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_MORAGAPLUSC_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_MORAGAPLUSC_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_MORAGAPLUSC_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_MORAGAPLUSC_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_MORAGAPLUSC_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_MORAGAPLUSC_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_MORAGAPLUSC_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_MORAGAPLUSC_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_MORAGAPLUSC_SPARE_LBA_HIGH = 241172480;
        /// <summary>
        /// Layout shared by ID_HAKONE_K and ID_CHIFFON_K. 1064 + 4987 × 8 = 40960 =
        /// RDM_HAKONE_TOTAL.
        /// </summary>
        private const int RDM_HAKONE_TOTAL = 40960;
        private const int RDM_HAKONE_MAX_ENTRY = 4987;
        private const int RDM_HAKONE_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_HAKONE_POINT_REA_TABLE = 12;
        private const int RDM_HAKONE_ID_ENTRY_TABLE = 1064;
        private const int RDM_HAKONE_ENTRY_CNT = 8;
        private const int RDM_HAKONE_ERRLOG_TABLE = 936;
        private const int RDM_HAKONE_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_HAKONE_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_HAKONE_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_HAKONE_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_HAKONE_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_HAKONE_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_HAKONE_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_HAKONE_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_HAKONE_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_HAKONE_SPARE_LBA_HIGH = 241172480;
        /// <summary>
        /// Layout used for ID_SURUGA_K. 1088 + 4984 × 8 = 40960.
        /// </summary>
        private const int RDM_SURUGAB_TOTAL = 40960;
        private const int RDM_SURUGAB_MAX_ENTRY = 4984;
        private const int RDM_SURUGAB_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_SURUGAB_POINT_REA_TABLE = 12;
        private const int RDM_SURUGAB_ID_ENTRY_TABLE = 1088;
        private const int RDM_SURUGAB_ENTRY_CNT = 8;
        private const int RDM_SURUGAB_ERRLOG_TABLE = 954;
        private const int RDM_SURUGAB_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_SURUGAB_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_SURUGAB_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_SURUGAB_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_SURUGAB_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_SURUGAB_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_SURUGAB_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_SURUGAB_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_SURUGAB_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_SURUGAB_SPARE_LBA_HIGH = 324009984;
        /// <summary>
        /// ID_FIREBOLT_4 has the same slot count and spare base as the SURUGAB layout, but its
        /// entries start at 1016 and its error log at 882.
        /// </summary>
        private const int RDM_FIREBOLT4_TOTAL = 40960;
        private const int RDM_FIREBOLT4_MAX_ENTRY = 4984;
        private const int RDM_FIREBOLT4_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_FIREBOLT4_POINT_REA_TABLE = 12;
        private const int RDM_FIREBOLT4_ID_ENTRY_TABLE = 1016;
        private const int RDM_FIREBOLT4_ENTRY_CNT = 8;
        private const int RDM_FIREBOLT4_ERRLOG_TABLE = 882;
        private const int RDM_FIREBOLT4_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_FIREBOLT4_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_FIREBOLT4_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_FIREBOLT4_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_FIREBOLT4_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_FIREBOLT4_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_FIREBOLT4_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_FIREBOLT4_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_FIREBOLT4_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_FIREBOLT4_SPARE_LBA_HIGH = 324009984;
        /// <summary>
        /// ID_DOLPHIN_K layout. Its TOTAL of 656000 is far above the other layouts'; the spare-slot
        /// scan in DecodeRDM is bounded by the byte image's length rather than by this value.
        /// </summary>
        private const int RDM_DOLPHINC_TOTAL = 656000;
        private const int RDM_DOLPHINC_MAX_ENTRY = 4984;
        private const int RDM_DOLPHINC_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_DOLPHINC_POINT_REA_TABLE = 12;
        private const int RDM_DOLPHINC_ID_ENTRY_TABLE = 1128;
        private const int RDM_DOLPHINC_ENTRY_CNT = 8;
        private const int RDM_DOLPHINC_ERRLOG_TABLE = 996;
        private const int RDM_DOLPHINC_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_DOLPHINC_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_DOLPHINC_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_DOLPHINC_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_DOLPHINC_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_DOLPHINC_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_DOLPHINC_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_DOLPHINC_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_DOLPHINC_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_DOLPHINC_SPARE_LBA_HIGH = 473956352;
        /// <summary>
        /// ID_BRONCO_B layout. BRONCOB and BRONCOK declare identical offsets and slot counts (1248,
        /// 1116, 4964) and differ only in their spare base.
        /// </summary>
        private const int RDM_BRONCOB_TOTAL = 40960;
        private const int RDM_BRONCOB_MAX_ENTRY = 4964;
        private const int RDM_BRONCOB_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_BRONCOB_POINT_REA_TABLE = 12;
        private const int RDM_BRONCOB_ID_ENTRY_TABLE = 1248;
        private const int RDM_BRONCOB_ENTRY_CNT = 8;
        private const int RDM_BRONCOB_ERRLOG_TABLE = 1116;
        private const int RDM_BRONCOB_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_BRONCOB_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_BRONCOB_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_BRONCOB_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_BRONCOB_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_BRONCOB_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_BRONCOB_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_BRONCOB_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_BRONCOB_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_BRONCOB_SPARE_LBA_HIGH = 507510784;
        private const int RDM_BRONCOK_TOTAL = 40960;
        private const int RDM_BRONCOK_MAX_ENTRY = 4964;
        private const int RDM_BRONCOK_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_BRONCOK_POINT_REA_TABLE = 12;
        private const int RDM_BRONCOK_ID_ENTRY_TABLE = 1248;
        private const int RDM_BRONCOK_ENTRY_CNT = 8;
        private const int RDM_BRONCOK_ERRLOG_TABLE = 1116;
        private const int RDM_BRONCOK_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_BRONCOK_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_BRONCOK_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_BRONCOK_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_BRONCOK_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_BRONCOK_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_BRONCOK_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_BRONCOK_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_BRONCOK_ID_MISS_RD_COUNT = 4;	// 2byte
        private const int RDM_BRONCOK_SPARE_LBA_HIGH = 1013972992;
        /// <summary>
        /// Layout shared by ID_FALCON_B and ID_HALIBUT_B. 1328 + 4954 × 8 = 40960.
        /// </summary>
        private const int RDM_FALCONB_TOTAL = 40960;
        private const int RDM_FALCONB_MAX_ENTRY = 4954;
        private const int RDM_FALCONB_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_FALCONB_POINT_REA_TABLE = 12;
        private const int RDM_FALCONB_ID_ENTRY_TABLE = 1328;
        private const int RDM_FALCONB_ENTRY_CNT = 8;
        private const int RDM_FALCONB_ERRLOG_TABLE = 1200;
        private const int RDM_FALCONB_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_FALCONB_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_FALCONB_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_FALCONB_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_FALCONB_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_FALCONB_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_FALCONB_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_FALCONB_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_FALCONB_ID_MISS_RD_COUNT = 4;	// 2byte
        private const int RDM_FALCONB_SPARE_LBA_HIGH = 683671552;
        /// <summary>
        /// Layout shared by ID_PANTHER_B and ID_PUMA_B. 1488 + 4934 × 8 = 40960. ID_PUMA_B also
        /// gets its own run-length rule in DecodeRDM.
        /// </summary>
        private const int RDM_PANTHERB_TOTAL = 40960;
        private const int RDM_PANTHERB_MAX_ENTRY = 4934;
        private const int RDM_PANTHERB_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_PANTHERB_POINT_REA_TABLE = 12;
        private const int RDM_PANTHERB_ID_ENTRY_TABLE = 1488;
        private const int RDM_PANTHERB_ENTRY_CNT = 8;
        private const int RDM_PANTHERB_ERRLOG_TABLE = 1356;
        private const int RDM_PANTHERB_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_PANTHERB_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_PANTHERB_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_PANTHERB_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_PANTHERB_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_PANTHERB_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_PANTHERB_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_PANTHERB_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_PANTHERB_ID_MISS_RD_COUNT = 4;	// 2byte
        private const int RDM_PANTHERB_SPARE_LBA_HIGH = 1055916032;
        /// <summary>
        /// Layout shared by ID_FIREBOLT_5 and ID_DSP_5. 1288 + 4959 × 8 = 40960.
        /// </summary>
        private const int RDM_FIREBOLT5_TOTAL = 40960;
        private const int RDM_FIREBOLT5_MAX_ENTRY = 4959;
        private const int RDM_FIREBOLT5_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_FIREBOLT5_POINT_REA_TABLE = 12;
        private const int RDM_FIREBOLT5_ID_ENTRY_TABLE = 1288;
        private const int RDM_FIREBOLT5_ENTRY_CNT = 8;
        private const int RDM_FIREBOLT5_ERRLOG_TABLE = 1158;
        private const int RDM_FIREBOLT5_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_FIREBOLT5_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_FIREBOLT5_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_FIREBOLT5_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_FIREBOLT5_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_FIREBOLT5_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_FIREBOLT5_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_FIREBOLT5_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_FIREBOLT5_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_FIREBOLT5_SPARE_LBA_HIGH = 324009984;
        /// <summary>
        /// Spare base that GetReaDefectMap picks for ID_DSP_5 instead of the FIREBOLT5 one.
        /// </summary>
        private const int RDM_FIREBOLT5SATA_SPARE_LBA_HIGH = 507510784;
        // EAGLEB
        private const int RDM_EAGLEB_MAX_ENTRY = 4912;
        private const int RDM_EAGLEB_ENTRY_CNT = 8;
        private const int RDM_EAGLEB_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_EAGLEB_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_EAGLEB_POINT_REA_TABLE = 12;
        private const int RDM_EAGLEB_ID_NUM_OF_SPARE = 14;	// 4byte
        private const int RDM_EAGLEB_ID_POINT_LAST_SPARE = 18;// 2byte
        private const int RDM_EAGLEB_ID_NUM_OF_SPARE_MAX = 26;// 4byte
        private const int RDM_EAGLEB_ID_REA_COUNT = 30;	// 2byte
        private const int RDM_EAGLEB_ID_RD_CANDIDATE_COUNT = 32;	// 2byte
        private const int RDM_EAGLEB_ID_WR_CANDIDATE_COUNT = 4;	// 2byte
        private const int RDM_EAGLEB_ID_UNLOCK_COUNT = 4;	// 2byte
        private const int RDM_EAGLEB_ID_MISS_RD_COUNT = 4;	//2byte
        private const int RDM_EAGLEB_ERRLOG_TABLE = 1530;
        private const int RDM_EAGLEB_ID_ENTRY_TABLE = 1664;
        private const int RDM_EAGLEB_TOTAL = 40960;
        private const int RDM_EAGLEB_SPARE_LBA_HIGH = 1367343104;
        /// <summary>
        /// Type-2 layout used for ID_VANCOUVER3 and ID_JAGUAR. Entries begin at 0x10 = 16, and 16 +
        /// 1901 × 8 = 15224 ends before the header counters, which sit at the back of the image
        /// from 15596 upward. The error log follows at 15872, inside the 16384-byte TOTAL.
        /// </summary>
        private const int RDM_VANCOUVER3_TOTAL = 16384;
        private const int RDM_VANCOUVER3_MAX_ENTRY = 1901;
        // Vancouver3
        private const int RDM_VANCOUVER3_ID_NUM_OF_ENTRYES = 10;	// first 10byte
        private const int RDM_VANCOUVER3_ID_ENTRY_TABLE = 0x10;	// 1601byte
        private const int RDM_VANCOUVER3_ENTRY_CNT = 8;		// 8byte
        private const int RDM_VANCOUVER3_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_VANCOUVER3_ID_NUM_OF_SPARE = 12;	// 4byte
        private const int RDM_VANCOUVER3_ID_NUM_OF_SPARE_MAX = 15596;	// 4byte
        private const int RDM_VANCOUVER3_ID_POINT_LAST_SPARE = 15598;
        private const int RDM_VANCOUVER3_ID_REA_COUNT = 15600;	// 2byte
        private const int RDM_VANCOUVER3_ID_MISS_RD_COUNT = 15604;	//2byte
        private const int RDM_VANCOUVER3_ID_UNLOCK_COUNT = 15606;	// 2byte
        private const int RDM_VANCOUVER3_ID_WR_CANDIDATE_COUNT = 15608;	// 2byte
        private const int RDM_VANCOUVER3_ID_RD_CANDIDATE_COUNT = 15610;	// 2byte
        private const int RDM_VANCOUVER3_ERRLOG_TABLE = 15872;
        private const int RDM_VANCOUVER3_SPARE_LBA_HIGH = 520093696;
        /// <summary>
        /// The PATHFIN offsets equal the VANCOUVER3 ones. ID_PALIOUS, ID_JAGUAR_IN, ID_PATHFIN_II,
        /// ID_GEMINI_K, ID_MICHELANGELO, ID_UVN3 and ID_SATURN use them, and these models differ
        /// only in the spare base.
        /// </summary>
        private const int RDM_PATHFIN_TOTAL = 16384;
        private const int RDM_PATHFIN_MAX_ENTRY = 1901;
        private const int RDM_PATHFIN_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_PATHFIN_POINT_REA_TABLE = 12;
        private const int RDM_PATHFIN_ID_ENTRY_TABLE = 0x10;
        private const int RDM_PATHFIN_ENTRY_CNT = 8;
        private const int RDM_PATHFIN_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_PATHFIN_ID_NUM_OF_SPARE = 12;	// 4byte
        private const int RDM_PATHFIN_ID_NUM_OF_SPARE_MAX = 15596;	// 4byte
        private const int RDM_PATHFIN_ID_POINT_LAST_SPARE = 15598;	// 2byte
        private const int RDM_PATHFIN_ID_REA_COUNT = 15600;	// 2byte
        private const int RDM_PATHFIN_ID_MISS_RD_COUNT = 15604;	// 2byte
        private const int RDM_PATHFIN_ID_UNLOCK_COUNT = 15606;	// 2byte
        private const int RDM_PATHFIN_ID_WR_CANDIDATE_COUNT = 15608;	// 2byte
        private const int RDM_PATHFIN_ID_RD_CANDIDATE_COUNT = 15610;	// 2byte
        private const int RDM_PATHFIN_ERRLOG_TABLE = 15872;
        private const int RDM_PATHFIN_SPARE_LBA_HIGH = 703594496;
        /// <summary>
        /// Spare bases for models on the PATHFIN offsets. ID_PATHFIN_II takes the first value,
        /// ID_JAGUAR_IN the VANCOUVER5 value, ID_GEMINI_K its own value, ID_MICHELANGELO and
        /// ID_UVN3 the GEMINI value, and ID_SATURN the SATURN value.
        /// </summary>
        private const int RDM_PATHFIN_II_SPARE_LBA_HIGH = 335544320;
        private const int RDM_VANCOUVER5_SPARE_LBA_HIGH = 983564288;
        private const int RDM_GEMINI_K_SPARE_LBA_HIGH = 1973420032;
        private const int RDM_GEMINI_SPARE_LBA_HIGH = 1475346432;
        private const int RDM_SATURN_SPARE_LBA_HIGH = 1978662912;
        // KUROFUNE L5Z
        private const int RDM_KUROFUNE_TOTAL = 16384;
        private const int RDM_KUROFUNE_MAX_ENTRY = 1901;
        private const int RDM_KUROFUNE_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_KUROFUNE_POINT_REA_TABLE = 12;
        private const int RDM_KUROFUNE_ID_ENTRY_TABLE = 0x10;
        private const int RDM_KUROFUNE_ENTRY_CNT = 8;
        private const int RDM_KUROFUNE_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_KUROFUNE_ID_NUM_OF_SPARE = 12;	// 4byte
        private const int RDM_KUROFUNE_ID_NUM_OF_SPARE_MAX = 15596;	// 4byte
        private const int RDM_KUROFUNE_ID_POINT_LAST_SPARE = 15598;	// 2byte
        private const int RDM_KUROFUNE_ID_REA_COUNT = 15600;	// 2byte
        private const int RDM_KUROFUNE_ID_MISS_RD_COUNT = 15604;	// 2byte
        private const int RDM_KUROFUNE_ID_UNLOCK_COUNT = 15606;	// 2byte
        private const int RDM_KUROFUNE_ID_WR_CANDIDATE_COUNT = 15608;	// 2byte
        private const int RDM_KUROFUNE_ID_RD_CANDIDATE_COUNT = 15610;	// 2byte
        private const int RDM_KUROFUNE_ERRLOG_TABLE = 15872;
        private const int RDM_KUROFUNE_SPARE_LBA_HIGH = 788529152;
        private const int RDM_KUROFUNE_II_SPARE_LBA_HIGH = 983564288;
        //Vancouver4
        private const int RDM_VANCOUVER4_TOTAL = 16384;
        private const int RDM_VANCOUVER4_MAX_ENTRY = 1901;
        private const int RDM_VANCOUVER4_ID_NUM_OF_ENTRYES = 10;
        private const int RDM_VANCOUVER4_POINT_REA_TABLE = 12;
        private const int RDM_VANCOUVER4_ID_ENTRY_TABLE = 0x10;
        private const int RDM_VANCOUVER4_ENTRY_CNT = 8;
        private const int RDM_VANCOUVER4_ID_REA_COUNT_MAX = 8; //2byte
        private const int RDM_VANCOUVER4_ID_NUM_OF_SPARE = 12;	// 4byte
        private const int RDM_VANCOUVER4_ID_NUM_OF_SPARE_MAX = 15596;	// 4byte
        private const int RDM_VANCOUVER4_ID_POINT_LAST_SPARE = 15598;	// 2byte
        private const int RDM_VANCOUVER4_ID_REA_COUNT = 15600;	// 2byte
        private const int RDM_VANCOUVER4_ID_MISS_RD_COUNT = 15604;	// 2byte
        private const int RDM_VANCOUVER4_ID_UNLOCK_COUNT = 15606;	// 2byte
        private const int RDM_VANCOUVER4_ID_WR_CANDIDATE_COUNT = 15608;	// 2byte
        private const int RDM_VANCOUVER4_ID_RD_CANDIDATE_COUNT = 15610;	// 2byte
        private const int RDM_VANCOUVER4_ERRLOG_TABLE = 15872;
        private const int RDM_VANCOUVER4_SPARE_LBA_HIGH = 706740224;
        // for 3.5"
        private const int RDM_JUPITER_K_TOTAL = 32768;
        private const int RDM_JUPITER_K_MAX_ENTRY = 2015;
        private const int RDM_JUPITER_K_ID_NUM_OF_ENTRYES = 12;
        private const int RDM_JUPITER_K_SPERE_LBA_OFFSET = 8;
        private const int RDM_JUPITER_K_REASSIGN_START_POS = 16;
        private const int RDM_JUPITER_K_ENTRY_SIZE = 16;
        private const int RDM_JUPITER_K_LENGTH_OFFSET = 12;
        private const int RDM_JUPITER_K_CAUSE_OFFSET = 14;
        private const int RDM_JUPITER_K_PAD_OFFSET = 15;
        /// <summary>
        /// These two bases are ulong. 8467972096 exceeds the uint maximum of 4294967295, and
        /// 4000055296 exceeds the int maximum.
        /// </summary>
        private const ulong RDM_JUPITER_K_SPARE_LBA_HIGH = 4000055296;
        private const ulong RDM_MARS_K_SPARE_LBA_HIGH = 8467972096;
        /// <summary>
        /// EAGLEB7 is the base for ID_EAGLE_B7 and ID_EAGLE_B9. JET is the base for
        /// ID_MONTHE_CARLO_K, ID_MONTHE_CARLO_K_II, ID_THIN_EDO and ID_THIN_LEVEL.
        /// </summary>
        private const int RDM_EAGLEB7_SPARE_LBA_HIGH = 687865856;
        private const int RDM_JET_SPARE_LBA_HIGH = 1527906304;

        /// <summary>
        /// Bits of an entry's 4-bit flag nibble that CheckGListType tests. RDM_OTHER, 0, means none
        /// of them is set.
        /// </summary>
        private const byte RDM_OTHER = 0x00;
        private const byte RDM_RCVD_RD_ERR = 0x01;
        private const byte RDM_UNRCVD_WR_ERR = 0x02;
        private const byte RDM_UNRCVD_RD_ERR = 0x04;
        private const byte RDM_CANDIDATE = 0x08;

        /// <summary>
        /// Number of error-log records DecodeRDM scans: 8 records of 16 bytes (128 bytes) normally,
        /// or 16 records of 32 bytes (512 bytes) when Category is AV.
        /// </summary>
        private const int MaxReaErrLogCount = 8;
        private const int MaxReaErrLogCount_DeskTop = 16;

        public ulong[] ulLBA;

        /// <summary>
        /// Header counters that DecodeRDM fills, low byte first, from the m_GListEntry offsets, but
        /// only when FirmwareGeneration is not 1. On generation 1 they keep whatever they held
        /// before.
        /// </summary>
        public ushort MaxReassignCnt;
        public ushort LastReassignEntry;
        public ushort pCurReassignList;
        /// <summary>
        /// Assembled from four bytes at ID_NumOfSpare. Bytes 0x10 0x00 0x01 0x00 give 0x00010010 =
        /// 65552.
        /// </summary>
        public uint NumOfSpareUsed;
        public ushort pLastReassignList;
        /// <summary>
        /// Four bytes read from ID_MaxSpare. It is set to 0 instead when Category is 32 and
        /// ModelType is 121 or higher.
        /// </summary>
        public uint MaxSpareCnt;
        public ushort ReassignCnt;
        public ushort MisReadCnt;
        public ushort UnlockCnt;
        public ushort WriteCandidate;
        public ushort ReadCandidate;
        /// <summary>
        /// On generation 1 this is the 4-byte count at offset EntryCount, and it also drives the
        /// table loop. On other generations it is the single byte at ID_NumOfEntry and is only
        /// reported.
        /// </summary>
        public uint uiRDMTableEntryCnt;

        /// <summary>
        /// Raw words from the reserved-area read. The initial 256 elements are replaced by the 768
        /// that GetReserveAreaDataSpcCmd allocates, and on the other path the buffer is passed by
        /// ref to CReservedArea.GetReserveAreaData. DecodeRDM reads whatever it holds when it runs.
        /// </summary>
        public uint[] uiBuffer = new uint[256];
        /// <summary>
        /// Byte image that DecodeRDM indexes with every layout offset. A completed decode sets it
        /// to null at the end; a decode that returns early on a translation failure leaves it set.
        /// </summary>
        public byte[] btBuffer = new byte[512];
        /// <summary>
        /// Holds one RDM_Entry per defect sector, carrying Defect and, when the spare field is not
        /// the all-ones marker, Spare. On generation 0 it also holds one entry per bad spare slot,
        /// carrying BadSpare only.
        /// </summary>
        public List<RDM_Entry> m_RDM_Entry = new List<RDM_Entry>();
        /// <summary>
        /// Holds the defect CHSRecord of each decoded sector, in the same order as the matching
        /// RDM_Entry records. Bad-spare records are not added here.
        /// </summary>
        public ArrayList m_PhysList = new ArrayList();
        /// <summary>
        /// Layout chosen by GetReaDefectMap and read by DecodeRDM, so the layout switch must run
        /// before decoding. The object is created once with this class, so a field a model's case
        /// leaves unassigned keeps its initial or earlier value.
        /// </summary>
        private RsvGListStruct m_GListEntry = new RsvGListStruct();
        /// <summary>
        /// Scratch record. DecodeRDM replaces it with a new instance for each non-empty error-log
        /// slot before filling it, so no field carries over from the previous record.
        /// </summary>
        private RsvRDMErrorLogStruct m_RdmLog = new RsvRDMErrorLogStruct();
        /// <summary>
        /// Error-log records decoded on generations other than 1. DecodeRDM sorts the list with
        /// TimeStampComparer after each decode.
        /// </summary>
        public ArrayList m_alRDMErrLog = new ArrayList();

        /// <summary>
        /// Stores the DirectIO handle, port, HDD info and shared command list that every command
        /// built later receives. SetVU48BitFlag runs on m_Hddinfo here, before any command object
        /// exists, so later commands see what it sets.
        /// </summary>
        public CReaDefectMap(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.SetVU48BitFlag(ref m_Hddinfo);
            this.m_alCommandLIst = alCommandList;
        }

        /// <summary>
        /// Runs the whole decode: read the reserved area, choose the layout, decode. dbProgress
        /// changes only after a passed read. DecodeRDM adds up to 0.6 to it, and this method then
        /// sets it to 0.9 whatever the decode or the layout lookup returned.
        /// </summary>
        public int GetReaDefectMap(string strModel, ref double dbProgress)
        {
            int ret;

            Console.WriteLine(m_Hddinfo.SerialNo + " [DefectMap] Get BrilanixG-List Start");
            // ID_MOLDER uses the mode-change read in GetReserveAreaDataSpcCmd. Every other model
            // goes through CReservedArea, which receives uiBuffer by ref. In both cases DecodeRDM
            // later reads whatever uiBuffer holds.
            if (m_Hddinfo.ModelType == (int)ModelID.ID_MOLDER)
            {
                ret = GetReserveAreaDataSpcCmd();
            }
            else
            {
                CReservedArea reserveArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                // The reader gets this object's SecurityLevel before reading, and its
                // usRdRsvAreaStatus is copied back afterwards so callers can inspect it. The
                // ID_MOLDER path leaves usRdRsvAreaStatus untouched.
                reserveArea.SecurityLevel = SecurityLevel;
                ret = reserveArea.GetReserveAreaData(1, ref uiBuffer);
                this.usRdRsvAreaStatus = reserveArea.usRdRsvAreaStatus;
            }
            // Only a passed read leads to decoding; the non-DCM answer is returned as is, and any
            // other status becomes NO_REGULAR.
            switch (ret)
            {
                // DAT_CHK_NON_DCM is returned with no layout chosen, no decode and dbProgress
                // unchanged.
                case Common.DAT_CHK_NON_DCM:
                    break;

                case Common.STATUS_PASSED:
                    // Each case copies one model family's offsets into m_GListEntry. Models listed
                    // together in one case share every offset, and some of them get a different
                    // spare base through the inner if.
                    switch (m_Hddinfo.ModelType)
                    {
                        case (int)ModelID.ID_CASCADE:
                            m_GListEntry.ID_NumOfEntry = RDM_CASCADE_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_CASCADE_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_CASCADE_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_CASCADE_TOTAL;
                            m_GListEntry.EntryCount = RDM_CASCADE_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_CASCADE_MAX_ENTRY;
                            // pListType 1 makes DecodeRDM take a generation-0 entry's flag from
                            // the high nibble of byte 6; pListType 2, used by the VANCOUVER-style
                            // layouts, takes the low nibble.
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_CASCADE_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_CASCADE_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_CASCADE_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_CASCADE_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_CASCADE_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_CASCADE_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_CASCADE_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_CASCADE_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_CASCADE_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_CASCADE_ID_MISS_RD_COUNT;
                            // Base added to each stored spare address before it is translated; see
                            // the SPARE_LBA_HIGH constants.
                            m_GListEntry.SpareLBAHighByte = RDM_CASCADE_SPARE_LBA_HIGH;
                            break;
                        // Three model types decode with the MORAGA offsets and spare base.
                        case (int)ModelID.ID_MORAGA:
                        case (int)ModelID.ID_MORILAND:
                        case (int)ModelID.ID_MORAGA_ANA:
                            m_GListEntry.ID_NumOfEntry = RDM_MORAGA_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_MORAGA_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_MORAGA_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_MORAGA_TOTAL;
                            m_GListEntry.EntryCount = RDM_MORAGA_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_MORAGA_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_MORAGA_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_MORAGA_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_MORAGA_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_MORAGA_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_MORAGA_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_MORAGA_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_MORAGA_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_MORAGA_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_MORAGA_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_MORAGA_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_MORAGA_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_MORAGAPLUS:
                        case (int)ModelID.ID_MORAGAPLUSXL:
                        case (int)ModelID.ID_FALCON_K:
                            m_GListEntry.ID_NumOfEntry = RDM_MORAGAPLUS_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_MORAGAPLUS_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_MORAGAPLUS_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_MORAGAPLUS_TOTAL;
                            m_GListEntry.EntryCount = RDM_MORAGAPLUS_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_MORAGAPLUS_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_MORAGAPLUS_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_MORAGAPLUS_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_MORAGAPLUS_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_MORAGAPLUS_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_MORAGAPLUS_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_MORAGAPLUS_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_MORAGAPLUS_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_MORAGAPLUS_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_MORAGAPLUS_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_MORAGAPLUS_ID_MISS_RD_COUNT;
                            // Inside this shared case, only ID_FALCON_K gets the plain MORAGAPLUS
                            // base; ID_MORAGAPLUS and ID_MORAGAPLUSXL get the B base.
                            if (m_Hddinfo.ModelType == (int)ModelID.ID_FALCON_K)
                                m_GListEntry.SpareLBAHighByte = RDM_MORAGAPLUS_SPARE_LBA_HIGH;
                            else
                                m_GListEntry.SpareLBAHighByte = RDM_MORAGAPLUSB_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_MORAGAPLUSC:
                            m_GListEntry.ID_NumOfEntry = RDM_MORAGAPLUSC_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_MORAGAPLUSC_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_MORAGAPLUSC_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_MORAGAPLUSC_TOTAL;
                            m_GListEntry.EntryCount = RDM_MORAGAPLUSC_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_MORAGAPLUSC_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_MORAGAPLUSC_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_MORAGAPLUSC_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_MORAGAPLUSC_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_MORAGAPLUSC_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_MORAGAPLUSC_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_MORAGAPLUSC_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_MORAGAPLUSC_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_MORAGAPLUSC_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_MORAGAPLUSC_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_MORAGAPLUSC_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_MORAGAPLUSC_SPARE_LBA_HIGH;
                            break;
                        // ID_HAKONE_K and ID_CHIFFON_K share the HAKONE offsets and spare base.
                        case (int)ModelID.ID_HAKONE_K:
                        case (int)ModelID.ID_CHIFFON_K:
                            m_GListEntry.ID_NumOfEntry = RDM_HAKONE_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_HAKONE_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_HAKONE_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_HAKONE_TOTAL;
                            m_GListEntry.EntryCount = RDM_HAKONE_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_HAKONE_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_HAKONE_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_HAKONE_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_HAKONE_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_HAKONE_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_HAKONE_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_HAKONE_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_HAKONE_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_HAKONE_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_HAKONE_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_HAKONE_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_HAKONE_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_SURUGA_K:
                            m_GListEntry.ID_NumOfEntry = RDM_SURUGAB_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_SURUGAB_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_SURUGAB_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_SURUGAB_TOTAL;
                            m_GListEntry.EntryCount = RDM_SURUGAB_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_SURUGAB_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_SURUGAB_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_SURUGAB_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_SURUGAB_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_SURUGAB_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_SURUGAB_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_SURUGAB_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_SURUGAB_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_SURUGAB_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_SURUGAB_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_SURUGAB_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_SURUGAB_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_FIREBOLT_4:
                            m_GListEntry.ID_NumOfEntry = RDM_FIREBOLT4_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_FIREBOLT4_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_FIREBOLT4_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_FIREBOLT4_TOTAL;
                            m_GListEntry.EntryCount = RDM_FIREBOLT4_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_FIREBOLT4_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_FIREBOLT4_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_FIREBOLT4_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_FIREBOLT4_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_FIREBOLT4_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_FIREBOLT4_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_FIREBOLT4_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_FIREBOLT4_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_FIREBOLT4_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_FIREBOLT4_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_FIREBOLT4_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_FIREBOLT4_SPARE_LBA_HIGH;
                            break;
                        // ID_DOLPHIN_K decodes with the DOLPHINC constants.
                        case (int)ModelID.ID_DOLPHIN_K:
                            m_GListEntry.ID_NumOfEntry = RDM_DOLPHINC_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_DOLPHINC_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_DOLPHINC_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_DOLPHINC_TOTAL;
                            m_GListEntry.EntryCount = RDM_DOLPHINC_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_DOLPHINC_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_DOLPHINC_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_DOLPHINC_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_DOLPHINC_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_DOLPHINC_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_DOLPHINC_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_DOLPHINC_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_DOLPHINC_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_DOLPHINC_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_DOLPHINC_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_DOLPHINC_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_DOLPHINC_SPARE_LBA_HIGH;
                            break;
                        // ID_BRONCO_B and ID_BRONCOK get identical offsets and differ only in the
                        // spare base assigned at the end of each case.
                        case (int)ModelID.ID_BRONCO_B:
                            m_GListEntry.ID_NumOfEntry = RDM_BRONCOB_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_BRONCOB_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_BRONCOB_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_BRONCOB_TOTAL;
                            m_GListEntry.EntryCount = RDM_BRONCOB_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_BRONCOB_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_BRONCOB_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_BRONCOB_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_BRONCOB_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_BRONCOB_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_BRONCOB_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_BRONCOB_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_BRONCOB_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_BRONCOB_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_BRONCOB_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_BRONCOB_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_BRONCOB_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_BRONCOK:
                            m_GListEntry.ID_NumOfEntry = RDM_BRONCOK_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_BRONCOK_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_BRONCOK_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_BRONCOK_TOTAL;
                            m_GListEntry.EntryCount = RDM_BRONCOK_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_BRONCOK_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_BRONCOK_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_BRONCOK_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_BRONCOK_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_BRONCOK_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_BRONCOK_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_BRONCOK_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_BRONCOK_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_BRONCOK_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_BRONCOK_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_BRONCOK_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_BRONCOK_SPARE_LBA_HIGH;
                            break;
                        // ID_FALCON_B and ID_HALIBUT_B share the FALCONB offsets and spare base.
                        case (int)ModelID.ID_FALCON_B:
                        case (int)ModelID.ID_HALIBUT_B:
                            m_GListEntry.ID_NumOfEntry = RDM_FALCONB_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_FALCONB_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_FALCONB_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_FALCONB_TOTAL;
                            m_GListEntry.EntryCount = RDM_FALCONB_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_FALCONB_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_FALCONB_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_FALCONB_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_FALCONB_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_FALCONB_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_FALCONB_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_FALCONB_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_FALCONB_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_FALCONB_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_FALCONB_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_FALCONB_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_FALCONB_SPARE_LBA_HIGH;
                            break;
                        // ID_PANTHER_B and ID_PUMA_B share the PANTHERB offsets. Later, DecodeRDM
                        // gives ID_PUMA_B a fixed single pass per entry with a minimum bLength of
                        // 1.
                        case (int)ModelID.ID_PANTHER_B:
                        case (int)ModelID.ID_PUMA_B:
                            m_GListEntry.ID_NumOfEntry = RDM_PANTHERB_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_PANTHERB_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_PANTHERB_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_PANTHERB_TOTAL;
                            m_GListEntry.EntryCount = RDM_PANTHERB_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_PANTHERB_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_PANTHERB_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_PANTHERB_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_PANTHERB_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_PANTHERB_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_PANTHERB_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_PANTHERB_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_PANTHERB_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_PANTHERB_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_PANTHERB_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_PANTHERB_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_PANTHERB_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_FIREBOLT_5:
                        case (int)ModelID.ID_DSP_5:
                            m_GListEntry.ID_NumOfEntry = RDM_FIREBOLT5_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_FIREBOLT5_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_FIREBOLT5_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_FIREBOLT5_TOTAL;
                            m_GListEntry.EntryCount = RDM_FIREBOLT5_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_FIREBOLT5_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_FIREBOLT5_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_FIREBOLT5_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_FIREBOLT5_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_FIREBOLT5_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_FIREBOLT5_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_FIREBOLT5_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_FIREBOLT5_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_FIREBOLT5_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_FIREBOLT5_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_FIREBOLT5_ID_MISS_RD_COUNT;
                            // Inside this shared case, ID_DSP_5 gets the FIREBOLT5SATA base and
                            // ID_FIREBOLT_5 the FIREBOLT5 base.
                            if(m_Hddinfo.ModelType == (int)ModelID.ID_DSP_5)
                                m_GListEntry.SpareLBAHighByte = RDM_FIREBOLT5SATA_SPARE_LBA_HIGH;
                            else
                                m_GListEntry.SpareLBAHighByte = RDM_FIREBOLT5_SPARE_LBA_HIGH;
                            break;
                        // ID_EAGLEB assigns its offsets in a different order from the other cases.
                        // Like ID_PUMA_B, it gets the byte-7 length rule with a minimum of 1 in
                        // DecodeRDM.
                        case (int)ModelID.ID_EAGLEB:
                            m_GListEntry.Max_Entry = RDM_EAGLEB_MAX_ENTRY;
                            m_GListEntry.ReaErrLogTable = RDM_EAGLEB_ERRLOG_TABLE;
                            m_GListEntry.ID_Table = RDM_EAGLEB_ID_ENTRY_TABLE;
                            m_GListEntry.Total = RDM_EAGLEB_TOTAL;
                            m_GListEntry.SpareLBAHighByte = RDM_EAGLEB_SPARE_LBA_HIGH;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.EntryCount = RDM_EAGLEB_ENTRY_CNT;
                            m_GListEntry.ID_MaxReaCnt = RDM_EAGLEB_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfEntry = RDM_EAGLEB_ID_NUM_OF_ENTRYES;
                            m_GListEntry.pReatable = RDM_EAGLEB_POINT_REA_TABLE;
                            m_GListEntry.ID_NumOfSpare = RDM_EAGLEB_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_EAGLEB_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_EAGLEB_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_EAGLEB_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_EAGLEB_ID_RD_CANDIDATE_COUNT;
                            break;
                        // ID_VANCOUVER3 and ID_JAGUAR use the type-2 layout, whose counters lie at
                        // the end of the image.
                        case (int)ModelID.ID_VANCOUVER3:
                        case (int)ModelID.ID_JAGUAR:
                            m_GListEntry.ID_NumOfEntry = RDM_VANCOUVER3_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_VANCOUVER3_ID_ENTRY_TABLE;
                            // pReatable takes the NUM_OF_ENTRYES offset (10), not a separate
                            // pointer offset. DecodeRDM therefore reads ReaTabCnt,
                            // LastReassignEntry and pCurReassignList from the same two bytes on
                            // these layouts.
                            m_GListEntry.pReatable = RDM_VANCOUVER3_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_VANCOUVER3_TOTAL;
                            m_GListEntry.EntryCount = RDM_VANCOUVER3_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_VANCOUVER3_MAX_ENTRY;
                            // pListType 2 selects the low nibble of byte 6 as the generation-0
                            // flag.
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_VANCOUVER3_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_VANCOUVER3_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_VANCOUVER3_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_VANCOUVER3_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_VANCOUVER3_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_VANCOUVER3_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_VANCOUVER3_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_VANCOUVER3_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_VANCOUVER3_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_VANCOUVER3_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_VANCOUVER3_SPARE_LBA_HIGH;
                            break;
                        // ID_PALIOUS uses the PATHFIN offsets with the PATHFIN spare base.
                        case (int)ModelID.ID_PALIOUS:
                            m_GListEntry.ID_NumOfEntry = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_PATHFIN_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_PATHFIN_TOTAL;
                            m_GListEntry.EntryCount = RDM_PATHFIN_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_PATHFIN_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_PATHFIN_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_PATHFIN_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_PATHFIN_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_PATHFIN_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_PATHFIN_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_PATHFIN_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_PATHFIN_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_PATHFIN_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_PATHFIN_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_PATHFIN_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_PATHFIN_SPARE_LBA_HIGH;
                            break;
                        case (int)ModelID.ID_JAGUAR_IN:
                        case (int)ModelID.ID_PATHFIN_II:
                            m_GListEntry.ID_NumOfEntry = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_PATHFIN_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_PATHFIN_TOTAL;
                            m_GListEntry.EntryCount = RDM_PATHFIN_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_PATHFIN_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_PATHFIN_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_PATHFIN_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_PATHFIN_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_PATHFIN_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_PATHFIN_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_PATHFIN_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_PATHFIN_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_PATHFIN_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_PATHFIN_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_PATHFIN_ERRLOG_TABLE;
                            // ID_PATHFIN_II gets its own base; ID_JAGUAR_IN gets the VANCOUVER5
                            // base.
                            if (m_Hddinfo.ModelType == (int)ModelID.ID_PATHFIN_II)
                                m_GListEntry.SpareLBAHighByte = RDM_PATHFIN_II_SPARE_LBA_HIGH;
                            else
                                m_GListEntry.SpareLBAHighByte = RDM_VANCOUVER5_SPARE_LBA_HIGH;
                            break;
                        // ID_GEMINI_K uses the PATHFIN offsets with the GEMINI_K base.
                        case (int)ModelID.ID_GEMINI_K:
                            m_GListEntry.ID_NumOfEntry = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_PATHFIN_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_PATHFIN_TOTAL;
                            m_GListEntry.EntryCount = RDM_PATHFIN_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_PATHFIN_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_PATHFIN_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_PATHFIN_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_PATHFIN_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_PATHFIN_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_PATHFIN_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_PATHFIN_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_PATHFIN_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_PATHFIN_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_PATHFIN_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_PATHFIN_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_GEMINI_K_SPARE_LBA_HIGH;
                            break;
                        // ID_MICHELANGELO and ID_UVN3 use the PATHFIN offsets with the GEMINI
                        // base.
                        case (int)ModelID.ID_MICHELANGELO:
                        case (int)ModelID.ID_UVN3:
                            m_GListEntry.ID_NumOfEntry = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_PATHFIN_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_PATHFIN_TOTAL;
                            m_GListEntry.EntryCount = RDM_PATHFIN_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_PATHFIN_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_PATHFIN_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_PATHFIN_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_PATHFIN_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_PATHFIN_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_PATHFIN_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_PATHFIN_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_PATHFIN_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_PATHFIN_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_PATHFIN_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_PATHFIN_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_GEMINI_SPARE_LBA_HIGH;
                            break;
                        // ID_SATURN uses the PATHFIN offsets with the SATURN base.
                        case (int)ModelID.ID_SATURN:
                            m_GListEntry.ID_NumOfEntry = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_PATHFIN_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_PATHFIN_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_PATHFIN_TOTAL;
                            m_GListEntry.EntryCount = RDM_PATHFIN_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_PATHFIN_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_PATHFIN_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_PATHFIN_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_PATHFIN_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_PATHFIN_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_PATHFIN_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_PATHFIN_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_PATHFIN_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_PATHFIN_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_PATHFIN_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_PATHFIN_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_SATURN_SPARE_LBA_HIGH;
                            break;
                        // ID_KUROFUNE and ID_KUROFUNE_R share the KUROFUNE offsets and base.
                        case (int)ModelID.ID_KUROFUNE:
                        case (int)ModelID.ID_KUROFUNE_R:
                            m_GListEntry.ID_NumOfEntry = RDM_KUROFUNE_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_KUROFUNE_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_KUROFUNE_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_KUROFUNE_TOTAL;
                            m_GListEntry.EntryCount = RDM_KUROFUNE_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_KUROFUNE_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_KUROFUNE_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_KUROFUNE_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_KUROFUNE_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_KUROFUNE_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_KUROFUNE_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_KUROFUNE_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_KUROFUNE_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_KUROFUNE_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_KUROFUNE_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_KUROFUNE_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_KUROFUNE_SPARE_LBA_HIGH;
                            break;
                        // ID_SATURN_R uses the KUROFUNE offsets but the KUROFUNE_II base.
                        case (int)ModelID.ID_SATURN_R:
                            m_GListEntry.ID_NumOfEntry = RDM_KUROFUNE_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_KUROFUNE_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_KUROFUNE_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_KUROFUNE_TOTAL;
                            m_GListEntry.EntryCount = RDM_KUROFUNE_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_KUROFUNE_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_KUROFUNE_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_KUROFUNE_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_KUROFUNE_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_KUROFUNE_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_KUROFUNE_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_KUROFUNE_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_KUROFUNE_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_KUROFUNE_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_KUROFUNE_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_KUROFUNE_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_KUROFUNE_II_SPARE_LBA_HIGH;
                            break;
                        // ID_VANCOUVER4 and ID_MUSTANG_R share the VANCOUVER4 offsets and base.
                        case (int)ModelID.ID_VANCOUVER4:
                        case (int)ModelID.ID_MUSTANG_R:
                            m_GListEntry.ID_NumOfEntry = RDM_VANCOUVER4_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_VANCOUVER4_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_VANCOUVER4_ID_NUM_OF_ENTRYES;
                            m_GListEntry.Total = RDM_VANCOUVER4_TOTAL;
                            m_GListEntry.EntryCount = RDM_VANCOUVER4_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_VANCOUVER4_MAX_ENTRY;
                            m_GListEntry.pListType = 2;
                            m_GListEntry.ID_MaxReaCnt = RDM_VANCOUVER4_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_VANCOUVER4_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_VANCOUVER4_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_pLastSpare = RDM_VANCOUVER4_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_ReaEventCnt = RDM_VANCOUVER4_ID_REA_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_VANCOUVER4_ID_MISS_RD_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_VANCOUVER4_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_VANCOUVER4_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_VANCOUVER4_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ReaErrLogTable = RDM_VANCOUVER4_ERRLOG_TABLE;
                            m_GListEntry.SpareLBAHighByte = RDM_VANCOUVER4_SPARE_LBA_HIGH;
                            break;
                        // Reached only after a passed GetReserveAreaDataSpcCmd, because ID_MOLDER
                        // is read by that method. This case assigns no error-log or counter
                        // offsets.
                        case (int)ModelID.ID_MOLDER:
                            m_GListEntry.ID_NumOfEntry = RDM_MOLDER_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_MOLDER_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_MOLDER_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_MOLDER_TOTAL;
                            m_GListEntry.EntryCount = RDM_MOLDER_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_MOLDER_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            // A zero base makes the translated spare address the stored value
                            // itself, plus the nibble and run offset that DecodeRDM may add.
                            m_GListEntry.SpareLBAHighByte = 0;
                            break;
                        // ID_SCULLY assigns only the entry-table offsets, like ID_MOLDER, with a
                        // zero spare base.
                        case (int)ModelID.ID_SCULLY:
                            m_GListEntry.ID_NumOfEntry = RDM_SCULLY_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_SCULLY_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_SCULLY_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_SCULLY_TOTAL;
                            m_GListEntry.EntryCount = RDM_SCULLY_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_SCULLY_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.SpareLBAHighByte = 0;
                            break;
                        // ID_DANA sets a zero base. DecodeRDM also treats its spare field as 20
                        // bits when testing for the no-spare marker.
                        case (int)ModelID.ID_DANA:
                            m_GListEntry.ID_NumOfEntry = RDM_DANA_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_DANA_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_DANA_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_DANA_TOTAL;
                            m_GListEntry.EntryCount = RDM_DANA_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_DANA_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_DANA_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_DANA_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_DANA_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_DANA_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_DANA_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_DANA_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_DANA_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_DANA_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_DANA_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_DANA_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = 0;
                            break;
                        // ID_DANAP uses its own offsets, a zero base, and the same 20-bit spare
                        // marker test as ID_DANA.
                        case (int)ModelID.ID_DANAP:
                            m_GListEntry.ID_NumOfEntry = RDM_DANAP_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_DANAP_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_DANAP_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_DANAP_TOTAL;
                            m_GListEntry.EntryCount = RDM_DANAP_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_DANAP_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_DANAP_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_DANAP_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_DANAP_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_DANAP_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_DANAP_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_DANAP_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_DANAP_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_DANAP_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_DANAP_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_DANAP_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = 0;
                            break;
                        // ID_MONICA uses its own offsets and a zero spare base.
                        case (int)ModelID.ID_MONICA:
                            m_GListEntry.ID_NumOfEntry = RDM_MONICA_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_MONICA_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_MONICA_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_MONICA_TOTAL;
                            m_GListEntry.EntryCount = RDM_MONICA_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_MONICA_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_MONICA_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_MONICA_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_MONICA_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_MONICA_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_MONICA_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_MONICA_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_MONICA_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_MONICA_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_MONICA_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_MONICA_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = 0;
                            break;
                        // ID_HUMMING is the only type-1 layout in this group with a non-zero spare
                        // base.
                        case (int)ModelID.ID_HUMMING:
                            m_GListEntry.ID_NumOfEntry = RDM_HUMMING_ID_NUM_OF_ENTRYES;
                            m_GListEntry.ID_Table = RDM_HUMMING_ID_ENTRY_TABLE;
                            m_GListEntry.pReatable = RDM_HUMMING_POINT_REA_TABLE;
                            m_GListEntry.Total = RDM_HUMMING_TOTAL;
                            m_GListEntry.EntryCount = RDM_HUMMING_ENTRY_CNT;
                            m_GListEntry.Max_Entry = RDM_HUMMING_MAX_ENTRY;
                            m_GListEntry.pListType = 1;
                            m_GListEntry.ReaErrLogTable = RDM_HUMMING_ERRLOG_TABLE;
                            m_GListEntry.ID_MaxReaCnt = RDM_HUMMING_ID_REA_COUNT_MAX;
                            m_GListEntry.ID_NumOfSpare = RDM_HUMMING_ID_NUM_OF_SPARE;
                            m_GListEntry.ID_pLastSpare = RDM_HUMMING_ID_POINT_LAST_SPARE;
                            m_GListEntry.ID_MaxSpare = RDM_HUMMING_ID_NUM_OF_SPARE_MAX;
                            m_GListEntry.ID_ReaEventCnt = RDM_HUMMING_ID_REA_COUNT;
                            m_GListEntry.ID_RdCandidateCnt = RDM_HUMMING_ID_RD_CANDIDATE_COUNT;
                            m_GListEntry.ID_WrCandidateCnt = RDM_HUMMING_ID_WR_CANDIDATE_COUNT;
                            m_GListEntry.ID_UnlockCnt = RDM_HUMMING_ID_UNLOCK_COUNT;
                            m_GListEntry.ID_MissReadCnt = RDM_HUMMING_ID_MISS_RD_COUNT;
                            m_GListEntry.SpareLBAHighByte = RDM_HUMMING_SPARE_LBA_HIGH;
                            break;

                        // 3.5'
                        case (int)ModelID.ID_JUPITER_K:
                        // These model types share the 16-byte entry layout. Their spare base is
                        // chosen in the inner switch below.
                        case (int)ModelID.ID_MONTHE_CARLO_K:
                        case (int)ModelID.ID_MONTHE_CARLO_K_II:
                        case (int)ModelID.ID_NORIO_K:
                        case (int)ModelID.ID_MONTHE_CARLO_K_III:
                        case (int)ModelID.ID_THIN_EDO:
                        case (int)ModelID.ID_THIN_LEVEL:
                        case (int)ModelID.ID_MARS_K:
                        case (int)ModelID.ID_MARS_K_II:
                        case (int)ModelID.ID_MARS_K_III:
                        case (int)ModelID.ID_EAGLE_B7:
                        case (int)ModelID.ID_EAGLE_B9:
                        case (int)ModelID.ID_EAGLE_B10:
                            m_GListEntry.Total = RDM_JUPITER_K_TOTAL;
                            m_GListEntry.Max_Entry = RDM_JUPITER_K_MAX_ENTRY;
                            // The entry-count offset of 12 goes into pReatable; on generations
                            // other than 1, DecodeRDM reads ReaTabCnt from there.
                            m_GListEntry.pReatable = RDM_JUPITER_K_ID_NUM_OF_ENTRYES;
                            // Speare_offset is used only by this group's cases. DecodeRDM reads a
                            // generation-1 entry's spare address from bytes 8 and 9 of the entry.
                            m_GListEntry.Speare_offset = RDM_JUPITER_K_SPERE_LBA_OFFSET;
                            // The error log and the entry table both start at 16 here. DecodeRDM
                            // reads error-log records only when FirmwareGeneration is not 1.
                            m_GListEntry.ReaErrLogTable = RDM_JUPITER_K_REASSIGN_START_POS;
                            m_GListEntry.ID_Table = RDM_JUPITER_K_REASSIGN_START_POS;
                            // On generation 1, DecodeRDM reads EntryCount as the offset of the
                            // 4-byte entry count, not as a stride, and uses a literal 16-byte
                            // stride. For example, bytes 0x05 0x01 0x00 0x00 at offset 12 give 261
                            // entries.
                            m_GListEntry.EntryCount = 12;
                            m_GListEntry.Length_offset = RDM_JUPITER_K_LENGTH_OFFSET;
                            m_GListEntry.cause_offset = RDM_JUPITER_K_CAUSE_OFFSET;
                            m_GListEntry.pad_offset = RDM_JUPITER_K_PAD_OFFSET;
                            // Chooses the spare base within the group. Each label below picks one
                            // of four constants.
                            switch (m_Hddinfo.ModelType)
                            {
                                case (int)ModelID.ID_JUPITER_K:
                                case (int)ModelID.ID_NORIO_K:

                                    m_GListEntry.SpareLBAHighByte = RDM_JUPITER_K_SPARE_LBA_HIGH;
                                    break;
                                case (int)ModelID.ID_MARS_K:
                                case (int)ModelID.ID_MARS_K_II:
                                case (int)ModelID.ID_MARS_K_III:

                                    m_GListEntry.SpareLBAHighByte = RDM_MARS_K_SPARE_LBA_HIGH;
                                    break;
                                case (int)ModelID.ID_EAGLE_B7:
                                case (int)ModelID.ID_EAGLE_B9:
                                    m_GListEntry.SpareLBAHighByte = RDM_EAGLEB7_SPARE_LBA_HIGH;
                                    break;
                                case (int)ModelID.ID_MONTHE_CARLO_K:
                                case (int)ModelID.ID_MONTHE_CARLO_K_II:
                                case (int)ModelID.ID_THIN_EDO:
                                case (int)ModelID.ID_THIN_LEVEL:
                                    m_GListEntry.SpareLBAHighByte = RDM_JET_SPARE_LBA_HIGH;
                                    break;
                            }
                            break;
                        // A passed read for a model type with no case here yields INVALID, skips
                        // DecodeRDM, and still sets dbProgress to 0.9.
                        default:
                            ret = Common.INVALID;
                            break;
                    }

                    // DecodeRDM runs only when a layout was found, because every offset it reads
                    // comes from m_GListEntry.
                    if (ret == Common.STATUS_PASSED)
                        ret = this.DecodeRDM(ref dbProgress);
                    // This overwrites whatever DecodeRDM added, so after a passed read the caller
                    // always sees 0.9.
                    dbProgress = 0.9;
                    break;

                // Any read status other than 0 or 1, such as a failed mode change on ID_MOLDER,
                // becomes NO_REGULAR.
                default:
                    ret = Common.NO_REGULAR;
                    break;
            }
            return ret;
        }


        /// <summary>
        /// Decodes the layout chosen in m_GListEntry from uiBuffer. The steps run in order: header
        /// counters and error log (generations other than 1), spare-slot count (generation 0), one
        /// pass per reassign-table entry producing Defect and Spare records, then bad-spare records
        /// (generation 0). It returns 0, or the first failing translation status, in which case it
        /// stops at once.
        /// </summary>
        private int DecodeRDM(ref double dbProgress)
        {
            uint ReaTabCnt = 0;
            uint SpareEntryCnt = 0;
            int ret = 0;
            int i;
            ulong l_index;
            int CylderTemp = 0;
            ulong SpareHighByteTemp;
            byte btFlg;
            ushort EntryCntTemp = 0;
            ushort EntryCntTemp2;
            ushort EntryCntLimit = 0;
            double dbCntIncAmt = 0;

            if (m_GListEntry.Total <= uiBuffer.Length * 2)
            {
                this.btBuffer = new byte[(int)m_GListEntry.Total];
                int uiHalfCount = (int)m_GListEntry.Total / 2;
            }
            else
            {
                this.btBuffer = new byte[uiBuffer.Length * 2];
                int uiHalfCount = uiBuffer.Length;
            }

            // Every offset below indexes this array, which bCastSwapBuffer builds from uiBuffer.
            // Every multi-byte field read in this method is assembled low byte first.
            btBuffer = bCastSwapBuffer(uiBuffer);

            // Generation 1 keeps its entry count as four bytes at offset EntryCount and has no
            // header counters or error log to decode here.
            if (this.m_Hddinfo.FirmwareGeneration == 1)
            {
                this.uiRDMTableEntryCnt = 0;
                for (int iByte = 0; iByte < 4; iByte++)
                {
                    // Each byte is shifted by 8 × its position. Bytes 0x05 0x01 0x00 0x00 give 5 +
                    // 256 = 261.
                    this.uiRDMTableEntryCnt += ((uint)this.btBuffer[m_GListEntry.EntryCount + iByte] << (iByte * 8));
                }
                ReaTabCnt = this.uiRDMTableEntryCnt;
            }
            else
            {
                // uiRDMTableEntryCnt takes one byte at ID_NumOfEntry, while LastReassignEntry
                // reads two bytes at the same offset. Bytes 0x2C 0x01 therefore give 44 here and
                // 300 in LastReassignEntry.
                this.uiRDMTableEntryCnt = this.btBuffer[m_GListEntry.ID_NumOfEntry];
                ReaTabCnt = 0;
                // ReaTabCnt, the number of reassign entries the main loop walks, is the 16-bit
                // value at pReatable. pCurReassignList below reads the same two bytes, so on this
                // path it always equals ReaTabCnt.
                ReaTabCnt = this.btBuffer[m_GListEntry.pReatable];
                ReaTabCnt += ((uint)this.btBuffer[(m_GListEntry.pReatable) + 1] << 8);
                // Each counter is the byte at its offset plus the next byte shifted left by 8. For
                // example, 0x10 0x00 gives 16.
                this.MaxReassignCnt = this.btBuffer[m_GListEntry.ID_MaxReaCnt];
                this.MaxReassignCnt += ((ushort)(this.btBuffer[(m_GListEntry.ID_MaxReaCnt) + 1] << 8));
                this.LastReassignEntry = this.btBuffer[m_GListEntry.ID_NumOfEntry];
                this.LastReassignEntry += ((ushort)(this.btBuffer[(m_GListEntry.ID_NumOfEntry) + 1] << 8));
                this.pCurReassignList = this.btBuffer[m_GListEntry.pReatable];
                this.pCurReassignList += ((ushort)(this.btBuffer[(m_GListEntry.pReatable) + 1] << 8));
                this.NumOfSpareUsed = this.btBuffer[m_GListEntry.ID_NumOfSpare];
                this.NumOfSpareUsed += ((uint)this.btBuffer[(m_GListEntry.ID_NumOfSpare) + 1] << 8);
                this.pLastReassignList = this.btBuffer[m_GListEntry.ID_pLastSpare];
                this.pLastReassignList += ((ushort)(this.btBuffer[(m_GListEntry.ID_pLastSpare) + 1] << 8));
                this.ReassignCnt = this.btBuffer[m_GListEntry.ID_ReaEventCnt];
                this.ReassignCnt += ((ushort)(this.btBuffer[(m_GListEntry.ID_ReaEventCnt) + 1] << 8));
                this.MisReadCnt = this.btBuffer[m_GListEntry.ID_MissReadCnt];
                this.MisReadCnt += ((ushort)(this.btBuffer[(m_GListEntry.ID_MissReadCnt) + 1] << 8));
                this.UnlockCnt = this.btBuffer[m_GListEntry.ID_UnlockCnt];
                this.UnlockCnt += ((ushort)(this.btBuffer[(m_GListEntry.ID_UnlockCnt) + 1] << 8));
                this.WriteCandidate = this.btBuffer[m_GListEntry.ID_WrCandidateCnt];
                this.WriteCandidate += ((ushort)(this.btBuffer[(m_GListEntry.ID_WrCandidateCnt) + 1] << 8));
                this.ReadCandidate = this.btBuffer[m_GListEntry.ID_RdCandidateCnt];
                this.ReadCandidate += ((ushort)(this.btBuffer[(m_GListEntry.ID_RdCandidateCnt) + 1] << 8));
                this.MisReadCnt = 0;
                this.UnlockCnt = 0;
                this.WriteCandidate = 0;
                // These two lines finish the 32-bit NumOfSpareUsed whose low two bytes were added
                // above. Bytes 0x10 0x00 0x01 0x00 give 65552.
                this.NumOfSpareUsed += ((uint)this.btBuffer[(m_GListEntry.ID_NumOfSpare) + 2] << 16);
                this.NumOfSpareUsed += ((uint)this.btBuffer[(m_GListEntry.ID_NumOfSpare) + 3] << 24);

                // AvantP
                if ((this.m_Hddinfo.Category == 32)
                    && (this.m_Hddinfo.ModelType >= (int)ModelID.ID_MICHELANGELO)
                    )
                {
                    // Category 32 with ModelType 121 or higher skips the read. ModelType is
                    // compared numerically, so this covers ID_MICHELANGELO and the later members
                    // numbered up to 140, but not table-numbered models such as ID_GEMINI_K (30).
                    this.MaxSpareCnt = 0;
                }
                else
                {
                    // Four bytes, low first, at ID_MaxSpare. On the type-2 layouts that offset is
                    // 15596.
                    this.MaxSpareCnt = btBuffer[m_GListEntry.ID_MaxSpare];
                    this.MaxSpareCnt += ((uint)btBuffer[(m_GListEntry.ID_MaxSpare) + 1] << 8);
                    this.MaxSpareCnt += ((uint)btBuffer[(m_GListEntry.ID_MaxSpare) + 2] << 16);
                    this.MaxSpareCnt += ((uint)btBuffer[(m_GListEntry.ID_MaxSpare) + 3] << 24);

                }

                // uiErrLogStartLBA holds the byte offset of the first error-log record in
                // btBuffer.
                int uiErrLogStartLBA = m_GListEntry.ReaErrLogTable;
                int iMaxErrLogCount = 0;
                int iErrLogSize = 0;

                // Record n starts at ReaErrLogTable + n × record size. For example, record 3 on
                // the MORAGA layout with 16-byte records starts at 1656 + 48 = 1704.
                if (m_Hddinfo.Category == (int)DAT_CATEGORY.DAT_CATEGORY_AV)
                {
                    iMaxErrLogCount = MaxReaErrLogCount_DeskTop;
                    iErrLogSize = 32;
                }
                else
                {
                    iMaxErrLogCount = MaxReaErrLogCount;
                    iErrLogSize = 16;
                }
                long lErrLogCheck = 0;

                #region // ReaDefectMap
                // Scans every error-log slot. The slots are not counted or linked, so empty ones
                // can appear between filled ones.
                for (int iErrLog = 0; iErrLog < iMaxErrLogCount; iErrLog++)
                {
                    lErrLogCheck = 0;
                    for (int iDetail = 0; iDetail < iErrLogSize; iDetail++)
                    {
                        // The byte sum is a zero test: a record of all zeros is skipped, and any
                        // non-zero byte causes it to be decoded. On AV the whole 32-byte record is
                        // summed, though only its first 16 bytes are decoded.
                        lErrLogCheck += btBuffer[uiErrLogStartLBA
                                            + (iErrLog * iErrLogSize)
                                            + iDetail];
                    }
                    if (lErrLogCheck != 0)
                    {
                        //ErrData
                        m_RdmLog = new RsvRDMErrorLogStruct();
                        // Bytes 0 to 3 of the record form the 32-bit error LBA, low byte first.
                        m_RdmLog.ulErrLba = btBuffer[uiErrLogStartLBA
                                                    + iErrLog * iErrLogSize];
                        m_RdmLog.ulErrLba += (((ulong)btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 1])
                                                    << 8);
                        m_RdmLog.ulErrLba += (((ulong)btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 2])
                                                    << 16);
                        m_RdmLog.ulErrLba += (((ulong)btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 3]) << 24);
                        // A record whose LBA is 0xFFFFFFFF is dropped without being added, even
                        // though it had non-zero bytes.
                        if ((m_RdmLog.ulErrLba & 0xFFFFFFFF) != 0xFFFFFFFF)
                        {
                            // Bytes 4 and 5 form usScode, which GetDescription then turns into
                            // ScodeMsg using m_Hddinfo.
                            m_RdmLog.usScode = btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 4];
                            m_RdmLog.usScode += (ushort)(btBuffer[uiErrLogStartLBA
                                                        + (iErrLog * iErrLogSize)
                                                        + 5]
                                                        << 8);
                            m_RdmLog.ScodeMsg = SCodeDecode.GetDescription(m_Hddinfo, m_RdmLog.usScode);
                            m_RdmLog.usStatus = btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 6];
                            m_RdmLog.usStatus += (ushort)(btBuffer[uiErrLogStartLBA
                                                        + (iErrLog * iErrLogSize)
                                                        + 7]
                                                        << 8);
                            // Bytes 8 and 9 are stored as single-byte fields.
                            m_RdmLog.bRetry = btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 8];
                            m_RdmLog.bRro = btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 9];
                            // Bytes 10 and 11 form the 16-bit usTempSec.
                            m_RdmLog.usTempSec = btBuffer[uiErrLogStartLBA
                                                    + (iErrLog * iErrLogSize)
                                                    + 10];
                            m_RdmLog.usTempSec += (ushort)(btBuffer[uiErrLogStartLBA
                                                         + (iErrLog * iErrLogSize)
                                                         + 11]
                                                         << 8);
                            // Bytes 12 to 15 form the 32-bit ulTempHour, low byte first.
                            m_RdmLog.ulTempHour = btBuffer[uiErrLogStartLBA
                                                         + (iErrLog * iErrLogSize)
                                                         + 12];
                            m_RdmLog.ulTempHour += ((ulong)btBuffer[uiErrLogStartLBA
                                                        + (iErrLog * iErrLogSize)
                                                        + 13]
                                                        << 8);
                            m_RdmLog.ulTempHour += ((ulong)btBuffer[uiErrLogStartLBA
                                                        + (iErrLog * iErrLogSize)
                                                        + 14]
                                                        << 16);
                            m_RdmLog.ulTempHour += ((ulong)btBuffer[uiErrLogStartLBA
                                                        + (iErrLog * iErrLogSize)
                                                        + 15]
                                                        << 24);
                            // Only records with a non-zero byte and a non-all-ones LBA reach the
                            // list.
                            m_alRDMErrLog.Add(m_RdmLog);
                        }
                    }
                }
                #endregion
            }
            // The sort covers the whole list, including records appended by earlier calls on this
            // object. On generation 1 it only reorders what is already there.
            TimeStampComparer tc = new TimeStampComparer();
            tc.Key = TimeStampComparer.SortKey.TimeSTamp;
            m_alRDMErrLog.Sort(tc);

            // Only generation 0 counts spare slots and later emits BadSpare records. A generation
            // other than 0 or 1 decodes the header and error log but skips both.
            if (m_Hddinfo.FirmwareGeneration == 0)
            {
                //Count Spare CYL
                for (i = (int)ReaTabCnt; i < m_GListEntry.Max_Entry; i++)
                {
                    // The scan starts at the first slot after the ReaTabCnt used entries. For
                    // example, with ReaTabCnt 3 on the MORAGA layout it starts at 1784 + 24 = 1808
                    // and reads bytes 1812 and 1813.
                    l_index = (ulong)(i * m_GListEntry.EntryCount) + (ulong)m_GListEntry.ID_Table;
                    // Stops before reading past btBuffer, so MAX_ENTRY only bounds the scan while
                    // the image is long enough.
                    if ((l_index + 5) >= (ulong)btBuffer.Length) break;
                    CylderTemp = btBuffer[l_index + 4] + (btBuffer[l_index + 5] << 8);
                    // A slot whose bytes 4 and 5 are 0xFFFF ends the run, so SpareEntryCnt counts
                    // the contiguous filled slots only.
                    if (CylderTemp == 0xFFFF) break;
                    SpareEntryCnt++;
                }
            }
            //Convert LBA->CHS
            NorteVex.ATABrilanixCommands.VND_TranslateLBAtoCHS xlLBA = new NorteVex.ATABrilanixCommands.VND_TranslateLBAtoCHS(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            // xlLBA is built once and reused for every translation in this decode.
            double dbInc = 0.0;
            // Progress is spread over the reassign entries: with ReaTabCnt 4, each entry adds
            // 0.15, for 0.6 in all. With no entries, the division is skipped and nothing is added.
            if (ReaTabCnt > 0)
            {
                dbInc = (double)ReaTabCnt;
                dbCntIncAmt = 0.6 / dbInc;
            }
            for (i = 0; i < (long)ReaTabCnt; i++)
            {
                EntryCntTemp = 0;

                // On generation 0, entry i starts at ID_Table + i × EntryCount, and every pass of
                // the do-while below reads that same entry. Generation 1 recomputes the start
                // inside the loop with a 16-byte stride.
                l_index = (ulong)(i * this.m_GListEntry.EntryCount + this.m_GListEntry.ID_Table);

                // One pass per sector of the entry's run. EntryCntTemp counts from 0 up to
                // EntryCntLimit inclusive, and each pass adds one RDM_Entry.
                do
                {
                    RDM_Entry RDMEntry = new RDM_Entry();
                    RDMEntry.Reset();
                    CHSRecord phyCHS = new CHSRecord();

                    if (this.m_Hddinfo.FirmwareGeneration == 1)
                    {
                        // Generation-1 entries are 16 bytes apart; entry 2 on the ID_JUPITER_K
                        // layout starts at 16 + 32 = 48.
                        l_index = (ulong)(i * 16 + this.m_GListEntry.ID_Table);

                        phyCHS.ulLBA = this.btBuffer[l_index];
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 1]) << 8);
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 2]) << 16);
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 3]) << 24);
                        // The defect LBA is 48 bits, from bytes 0 to 5. Bytes 01 00 00 00 01 00
                        // give 2^32 + 1 = 4294967297.
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 4]) << 32);
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 5]) << 40);
                    }
                    else
                    {

                        // Generation-0 defect LBAs are 32 bits, from bytes 0 to 3.
                        phyCHS.ulLBA = this.btBuffer[l_index];
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 1]) << 8);
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 2]) << 16);
                        phyCHS.ulLBA += ((ulong)(this.btBuffer[l_index + 3]) << 24);
                    }
                    // On pass k the defect sector is the entry's LBA plus k, so a run of three
                    // covers LBA, LBA+1 and LBA+2.
                    phyCHS.ulLBA += EntryCntTemp;
                    // Sets the run length (bLength) and the pass limit by model type. Only the
                    // default branch can make the do-while repeat.
                    switch (this.m_Hddinfo.ModelType)
                    {
                        case (int)ModelID.ID_JUPITER_K:
                        case (int)ModelID.ID_NORIO_K:
                        case (int)ModelID.ID_EAGLE_B7:
                        case (int)ModelID.ID_EAGLE_B9:
                        case (int)ModelID.ID_MARS_K:
                        case (int)ModelID.ID_MARS_K_II:
                        case (int)ModelID.ID_MARS_K_III:
                            // These models store a one-byte length at byte 12, and the limit of 0
                            // gives one RDM_Entry per table entry.
                            EntryCntTemp2 = this.btBuffer[l_index + RDM_JUPITER_K_LENGTH_OFFSET];
                            phyCHS.bLength = (byte)EntryCntTemp2;
                            EntryCntLimit = 0;
                            break;
                        case (int)ModelID.ID_MONTHE_CARLO_K:
                        case (int)ModelID.ID_MONTHE_CARLO_K_II:
                        case (int)ModelID.ID_THIN_LEVEL:
                        case (int)ModelID.ID_THIN_EDO:
                            // These models store a 16-bit length at bytes 12 and 13. bLength keeps
                            // its low byte, and the limit stays 0.
                            EntryCntTemp2 = (ushort)(this.btBuffer[l_index + RDM_JUPITER_K_LENGTH_OFFSET]
                                           + (this.btBuffer[l_index + RDM_JUPITER_K_LENGTH_OFFSET + 1] << 8));
                            EntryCntLimit = 0;
                            phyCHS.bLength = (byte)EntryCntTemp2;
                            break;
                        case (int)ModelID.ID_PUMA_B:
                        case (int)ModelID.ID_EAGLEB:
                            // ID_PUMA_B and ID_EAGLEB read the length from byte 7 but never
                            // repeat.
                            EntryCntTemp2 = this.btBuffer[l_index + 0x07];

                            // A stored length of 0 is recorded as 1.
                            if (EntryCntTemp2 != 0)
                            {
                                phyCHS.bLength = (byte)EntryCntTemp2;
                            }
                            else
                            {
                                phyCHS.bLength = (byte)1;
                            }

                            EntryCntLimit = 0;
                            break;
                        default:
                            // The default reads the length from byte 7 and also uses it as the
                            // pass limit.
                            EntryCntTemp2 = this.btBuffer[l_index + 0x07];
                            phyCHS.bLength = (byte)EntryCntTemp2;
                            // Because the loop test is <=, a byte of 2 yields three RDM_Entry
                            // records for LBA, LBA+1 and LBA+2, each with its spare offset by the
                            // same amount, while a byte of 0 yields one.
                            EntryCntLimit = EntryCntTemp2;
                            break;
                    }

                    // Each defect is translated before its flag is set. A failure returns at once,
                    // leaving earlier entries in the lists and btBuffer still set.
                    ret = GetPhysicalCHS(xlLBA, ref phyCHS);
                    if (ret == 0)
                    {
                        if (this.m_Hddinfo.FirmwareGeneration == 1)
                        {
                            // Byte 0x0E is the cause byte (RDM_JUPITER_K_CAUSE_OFFSET, 14). Cause
                            // 1 maps to 0x04, 2 to 0x01, 3 or 4 to 0xEE, 5 to 0x10, 8 or 64 to
                            // 0x0C, and any other value, including 6 and 7, to 0xFF. 0x04, 0x01,
                            // 0x10 and 0x0C are also values that CheckGListType produces; 0xEE is
                            // not.
                            phyCHS.btTrueFlg = (byte)(this.btBuffer[l_index + 0x0e] & 0xff);
                            if (phyCHS.btTrueFlg == 1)
                                phyCHS.btFlg = (byte)0x04;
                            else if (phyCHS.btTrueFlg == 2)
                                phyCHS.btFlg = (byte)0x01;
                            else if (phyCHS.btTrueFlg == 3)
                                phyCHS.btFlg = (byte)0xee;
                            else if (phyCHS.btTrueFlg == 4)
                                phyCHS.btFlg = (byte)0xee;
                            else if (phyCHS.btTrueFlg == 5)
                                phyCHS.btFlg = (byte)0x10;
                            else if (phyCHS.btTrueFlg == 6)
                                phyCHS.btFlg = (byte)0xff;
                            else if (phyCHS.btTrueFlg == 7)
                                phyCHS.btFlg = (byte)0xff;
                            else if (phyCHS.btTrueFlg == 8)
                                phyCHS.btFlg = (byte)0x0c;
                            else if (phyCHS.btTrueFlg == 64)
                                phyCHS.btFlg = (byte)0x0c;
                            else
                                phyCHS.btFlg = (byte)0xff;
                        }
                        else
                        {

                            if (this.m_GListEntry.pListType == 1)
                            {
                                // Type 1 takes the high nibble of byte 6: 0x4A gives 0x4.
                                btFlg = (byte)(this.btBuffer[l_index + 6] >> 4 & 0x0F);
                            }
                            else if (this.m_GListEntry.pListType == 2)
                            {
                                // Type 2 takes the low nibble of byte 6: 0x4A gives 0xA.
                                btFlg = (byte)(this.btBuffer[l_index + 6] & 0x0F);
                            }
                            else
                            {
                                btFlg = 0x00;
                            }
                            // The nibble becomes btFlg through the category-specific table in
                            // CheckGListType.
                            phyCHS.btFlg = CheckGListType(btFlg);
                        }
                    }
                    else
                    {
                        return ret;
                    }
                    // The defect is stored before the spare is handled. If the spare translation
                    // then fails, this CHSRecord stays in m_PhysList while its RDM_Entry is never
                    // added.
                    this.m_PhysList.Add(phyCHS);
                    RDMEntry.Defect = phyCHS;

                    {
                        // The braces scope the spare decode; SparePhyCHS becomes RDMEntry.Spare
                        // only if its translation passes.
                        CHSRecord SparePhyCHS = new CHSRecord();
                        ulong lBadSpareLBA;

                        // Bytes 4 and 5 hold the stored spare address, which is used here first to
                        // test for the no-spare marker.
                        lBadSpareLBA = (ulong)(this.btBuffer[l_index + 0x04] + (this.btBuffer[l_index + 0x05] << 8));
                        // For ID_DANA and ID_DANAP, the marker test uses 20 bits: bytes 4 and 5
                        // plus the low nibble of byte 6.
                        if (this.m_Hddinfo.ModelType == (int)ModelID.ID_DANA
                            || this.m_Hddinfo.ModelType == (int)ModelID.ID_DANAP)
                        {   // 3th BYTE uses only 4bit
                            lBadSpareLBA += (ulong)((this.btBuffer[l_index + 0x06] & 0x0F) << 16);
                            // 0xFFFFF, meaning all 20 bits set, is turned into the all-ones marker
                            // that the check below tests for.
                            if (lBadSpareLBA == 0xFFFFF)
                            {
                                lBadSpareLBA = 0xFFFFFFFF;
                            }
                        }
                        else if (lBadSpareLBA == 0xFFFF)
                        {
                            // On other models, a 16-bit 0xFFFF is the marker.
                            lBadSpareLBA = 0xFFFFFFFF;

                            SparePhyCHS.bLength = this.btBuffer[l_index + 0x0C];
                        }

                        // Only an entry whose spare field is not the marker gets a Spare record. A
                        // marked entry is added with its Defect alone.
                        if ((lBadSpareLBA & 0xFFFFFFFF) != 0xFFFFFFFF)
                        {

                            // The value is rebuilt from bytes 4 and 5 alone, so the 20-bit value
                            // built above for ID_DANA and ID_DANAP served only the marker test.
                            // The branches below decide which extra bits are added or which field
                            // replaces it.
                            lBadSpareLBA = (ulong)(this.btBuffer[l_index + 0x04] + (this.btBuffer[l_index + 0x05] << 8));
                            if (this.m_Hddinfo.Category != (int)DAT_CATEGORY.DAT_CATEGORY_AV)
                            {   // BAR
                                // For generation 1 on non-AV drives, the 16-bit spare address
                                // comes from bytes Speare_offset and Speare_offset + 1 (8 and 9 on
                                // the ID_JUPITER_K layout), and bLength from byte 12.
                                if (this.m_Hddinfo.FirmwareGeneration == 1)
                                {
                                    lBadSpareLBA = (ulong)this.btBuffer[(ulong)((long)l_index + (long)this.m_GListEntry.Speare_offset)];
                                    lBadSpareLBA += (ulong)(this.btBuffer[(ulong)((long)l_index + (long)this.m_GListEntry.Speare_offset + 1)] << 8);

                                    SparePhyCHS.bLength = (byte)this.btBuffer[l_index + 0x0C];
                                }
                                else
                                {
                                    // For other generations on non-AV drives, the low nibble of
                                    // byte 6 supplies bits 16 to 19. 0x1234 with a byte 6 of 0x03
                                    // gives 0x31234.
                                    lBadSpareLBA += (ulong)(this.btBuffer[l_index + 0x06] & 0x0f) << 16;
                                }
                            }
                            else
                            {   // AV
                                // For AV drives, only generation 1 replaces the value with the
                                // Speare_offset field; other generations keep the plain 16 bits
                                // from bytes 4 and 5.
                                if ((this.m_Hddinfo.Category == (int)DAT_CATEGORY.DAT_CATEGORY_AV)
                                && (this.m_Hddinfo.FirmwareGeneration == 1))
                                {
                                    lBadSpareLBA = (ulong)this.btBuffer[(ulong)((long)l_index + (long)this.m_GListEntry.Speare_offset)];
                                    lBadSpareLBA += (ulong)(this.btBuffer[(ulong)((long)l_index + (long)this.m_GListEntry.Speare_offset + 1)] << 8);

                                    SparePhyCHS.bLength = (byte)this.btBuffer[l_index + 0x0C];
                                }
                            }
                            // Adding the model's base turns the stored value into a full spare
                            // LBA; ID_MOLDER, ID_SCULLY, ID_DANA, ID_DANAP and ID_MONICA add 0.
                            lBadSpareLBA += this.m_GListEntry.SpareLBAHighByte;    // convert 16bit to 32bit
                            // If the low 16 bits are all ones after the base is added, they are
                            // cleared. For example, 0x0203FFFF becomes 0x02030000 before
                            // translation.
                            if ((lBadSpareLBA & 0xFFFF) == 0xFFFF)
                            {
                                lBadSpareLBA &= 0xFFFFFFFFFFFF0000;
                            }
                            // The spare run follows the defect run: pass k uses the spare address
                            // plus k.
                            SparePhyCHS.ulLBA = lBadSpareLBA + EntryCntTemp;
                            // A spare translation failure returns immediately, leaving the current
                            // RDM_Entry unadded.
                            ret = this.GetPhysicalCHS(xlLBA, ref SparePhyCHS);
                            if (ret == 0)
                            {
                                RDMEntry.Spare = SparePhyCHS;
                            }
                            else
                            {
                                return ret;
                            }
                        }
                    }
                    // The entry is added with Defect set and Spare set only when a spare address
                    // was present and translated.
                    this.m_RDM_Entry.Add(RDMEntry);
                    // Advances to the next sector of the run, and the while test then compares it
                    // with EntryCntLimit.
                    EntryCntTemp++;
                } while (EntryCntTemp <= EntryCntLimit);
                // Progress moves once per table entry, not once per sector of a run.
                dbProgress += dbCntIncAmt;
            }
            // Generation 0 also reports the SpareEntryCnt slots counted earlier, the ones right
            // after the used entries, as bad spares.
            if (this.m_Hddinfo.FirmwareGeneration == 0)
            {
                CHSRecord SparePhyCHS = new CHSRecord();
                for (i = (int)ReaTabCnt; i < ReaTabCnt + SpareEntryCnt; i++)
                {
                    RDM_Entry RDMEntry = new RDM_Entry();
                    RDMEntry.Reset();
                    SparePhyCHS = new CHSRecord();
                    // These slots use the same stride and table start as the reassign entries.
                    l_index = (ulong)(i * this.m_GListEntry.EntryCount + this.m_GListEntry.ID_Table);

                    // The spare address is the low nibble of byte 6 as bits 16 to 19, plus bytes 4
                    // and 5, plus the model base. Bytes 0x34 0x12 0x05 give 0x51234 = 332340
                    // before the base is added.
                    SpareHighByteTemp = (ulong)((this.btBuffer[l_index + 6] & 0x0F) << 16);
                    CylderTemp = this.btBuffer[l_index + 4] + (this.btBuffer[l_index + 5] << 8);

                    SpareHighByteTemp += (ulong)CylderTemp;
                    SpareHighByteTemp += this.m_GListEntry.SpareLBAHighByte;

                    SparePhyCHS.ulLBA = SpareHighByteTemp;

                    // A failure here also ends the decode with that status, after any earlier bad
                    // spares were added.
                    ret = GetPhysicalCHS(xlLBA, ref SparePhyCHS);
                    if (ret == Common.STATUS_PASSED)
                    {
                        // BadSpare is set alone; Defect and Spare keep the values Reset gave them.
                        RDMEntry.BadSpare = SparePhyCHS;
                        this.m_RDM_Entry.Add(RDMEntry);
                    }
                    else
                    {
                        return ret;
                    }
                }
            }
            if (this.m_PhysList.Count > 0)
            {
                ret = 0;
            }

            // The byte image is dropped once decoding completes; code that reads btBuffer
            // afterwards finds null.
            btBuffer = null;
            return ret;
        }

        /// <summary>
        /// Translates chsPhy.ulLBA into CHS with the vendor command, making at most two attempts
        /// and running IssueSoftReset after every failed one, including the second. On success, the
        /// address is read into chsPhy through the 48-bit getter when Over48BitLBAFlag is set,
        /// otherwise through GetCHSAddress. It returns the last attempt's status.
        /// </summary>
        private int GetPhysicalCHS(NorteVex.ATABrilanixCommands.VND_TranslateLBAtoCHS xlLBA, ref CHSRecord chsPhy)
        {
            int iRetry, ret = -1;
            m_Status = xlLBA.m_bStatus;
            // Two attempts in all: a pass on the first skips the reset, and two failures mean two
            // resets before returning.
            for (iRetry = 0; iRetry < 2; iRetry++)
            {
                ret = xlLBA.IssueCommand(this.m_ptAtaIO, (ulong)chsPhy.ulLBA);
                if (ret == Common.STATUS_PASSED)
                    break;
                IssueSoftReset();
            }
            // m_Status is refreshed after the attempts, so it holds the translator's status from
            // the last command issued.
            m_Status = xlLBA.m_bStatus;
            if (ret == Common.STATUS_PASSED)
            {
                if (this.m_Hddinfo.Over48BitLBAFlag)
                {
                    xlLBA.GetCHS48BitAddress(m_ptAtaIO, ref chsPhy, this.m_Hddinfo.blDisableDataReg);
                }
                else
                {
                    xlLBA.GetCHSAddress(this.m_ptAtaIO, ref chsPhy);
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads the reserved area for ID_MOLDER. It switches the drive into SPC_MODE_RW_RSV_ST,
        /// reads 3 sectors from a fixed address, copies and byte-swaps the words into a new
        /// 768-element uiBuffer, and switches back to SPC_MODE_NORMAL. If the first mode change
        /// fails, nothing is read, no switch back is issued, and that status is returned.
        /// </summary>
        private int GetReserveAreaDataSpcCmd()
        {
            int ret, i;
            uint uiTempData;
            NorteVex.ATABrilanixCommands.SPC_ModeChange chModeChg;
            chModeChg = new NorteVex.ATABrilanixCommands.SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

            ret = chModeChg.IssueCommand((int)NorteVex.ATABrilanixCommands.SPC_MODE.SPC_MODE_RW_RSV_ST);
            if (ret == Common.STATUS_PASSED)
            {
                ReadSectors ReadCmd = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                // Three sectors are read in one command, and the copy below assumes the result
                // fits in 768 words.
                ret = ReadCmd.IssueCommand(m_ptAtaIO, 0x3FE2006, 3);
                if (ret == Common.STATUS_PASSED)
                {
                    // 768 words match the three sectors and the 1536 bytes of RDM_MOLDER_TOTAL.
                    // Elements beyond the copied length stay 0.
                    this.uiBuffer = new uint[768];
                    Array.Copy(ReadCmd.uiBuffer, this.uiBuffer, ReadCmd.uiBuffer.Length);
                    for (i = 0; i < this.uiBuffer.Length; i++)
                    {
                        uiTempData = this.uiBuffer[i] & 0x000000FF;

                        // Swaps the two low bytes of each word and drops any higher bits:
                        // 0x00001234 becomes 0x00003412.
                        this.uiBuffer[i] = (uiTempData << 8) + ((this.uiBuffer[i] >> 8) & 0x000000FF);
                    }
                }
                // The drive is switched back to normal mode whether or not the read passed, so it
                // is never left in reserved-area mode. A failed read status is returned as is;
                // otherwise the value returned is the status of this switch.
                int retMode = chModeChg.IssueCommand((int)NorteVex.ATABrilanixCommands.SPC_MODE.SPC_MODE_NORMAL);
                if (ret == Common.STATUS_PASSED)
                    ret = retMode;
            }
            return ret;
        }

        /// <summary>
        /// convert flag byte to flag by model
        /// </summary>
        /// <param name="btFlg"></param> 
        /// <returns>flag by model</returns>
        private byte CheckGListType(byte btFlg)
        {
            // Maps an entry's 4-bit flag nibble to the btFlg value by category. DX or EX: 0x09
            // gives 0x01, 0x0C gives 0x0C, 0x08 gives 0x08, 0x0A gives 0x10, and 0x00 gives 0xFF.
            // AV: the candidate bit is tested first, so 0x09 gives 0x02, while 0x04 gives 0x0C.
            // Every other category gives 0xFF.
            byte retFlg = (byte)0;
            // DX and EX
            if ((m_Hddinfo.Category == (int)DAT_CATEGORY.DAT_CATEGORY_DX) || (m_Hddinfo.Category == (int)DAT_CATEGORY.DAT_CATEGORY_EX))
            {
                // For DX and EX, the candidate bit is only noted first; an error bit tested below
                // can override it.
                if ((btFlg & RDM_CANDIDATE) == RDM_CANDIDATE)
                {
                    retFlg = (byte)(RDM_CANDIDATE);
                }
                // A recovered read error wins over every other bit, including candidate.
                if ((btFlg & RDM_RCVD_RD_ERR) == RDM_RCVD_RD_ERR)
                {
                    retFlg = RDM_RCVD_RD_ERR;
                }
                else if ((btFlg & RDM_UNRCVD_WR_ERR) == RDM_UNRCVD_WR_ERR)
                {
                    // An unrecovered write error is reported as 0x10, and a candidate bit set with
                    // it is lost.
                    retFlg = (byte)0x10;
                }
                else if ((btFlg & RDM_UNRCVD_RD_ERR) == RDM_UNRCVD_RD_ERR)
                {
                    // An unrecovered read error keeps the candidate bit when both are set: 0x0C
                    // stays 0x0C and 0x04 stays 0x04.
                    if (retFlg == RDM_CANDIDATE)
                        retFlg = (byte)(RDM_UNRCVD_RD_ERR + RDM_CANDIDATE);
                    else
                        retFlg = (byte)(RDM_UNRCVD_RD_ERR);
                }
                else if (retFlg != RDM_CANDIDATE)
                {
                    // Reached only when no error bit is set and the candidate bit is clear; a
                    // candidate-only nibble keeps 0x08 instead.
                    retFlg = (byte)0xff;
                }
            }
            // AV
            else if (m_Hddinfo.Category == (int)DAT_CATEGORY.DAT_CATEGORY_AV)
            {
                // For AV the tests run in order of priority, and the first bit found decides the
                // result.
                if ((btFlg & RDM_CANDIDATE) == RDM_CANDIDATE)
                {
                    // A set candidate bit yields 0x02, whatever else is set.
                    retFlg = (byte)0x02;
                }
                else if ((btFlg & RDM_RCVD_RD_ERR) == RDM_RCVD_RD_ERR)
                {
                    retFlg = (byte)(RDM_RCVD_RD_ERR);
                }
                else if ((btFlg & RDM_UNRCVD_WR_ERR) == RDM_UNRCVD_WR_ERR)
                {
                    retFlg = (byte)0x10;
                }
                else if ((btFlg & RDM_UNRCVD_RD_ERR) == RDM_UNRCVD_RD_ERR)
                {
                    // On AV an unrecovered read error is always reported together with the
                    // candidate value, as 0x0C.
                    retFlg = (byte)(RDM_UNRCVD_RD_ERR + RDM_CANDIDATE);
                }
                else
                {
                    retFlg = (byte)0xff;
                }
            }
            // Other
            else
            {
                // Any Category other than DX, EX or AV maps every nibble to 0xFF.
                retFlg = (byte)0xff;
            }
            return retFlg;
        }
    }
}
