/*
 * Reads the channel table from a reserved-area page and turns it into a text log with one BPI/TPI
 * line per physical head. GetChannelTable fills a 256-word buffer from page 0 or page 4, and the
 * caller then passes that buffer to one of three formatters. The formatters differ in byte order,
 * in where the table pointer is stored and in how each head's entry is packed. Each one splits the
 * words into bytes, calls SetTableMaxIndex to load the clamp limits for the drive's model type,
 * clamps every head's values to those limits, and prints either generated labels or labels taken
 * from a per-model table. The limits and the chosen label arrays are instance fields that each
 * formatter overwrites, and pModelType must be set before GetTpiBpiInfoLog is called if special
 * labeling is wanted.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using NorteVex.Common;
using NorteVex.ATACommands;


namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Turns the channel table from the reserved area into one line per head with the bit-density
    /// (BPI) and track-density (TPI) setting. The layout of the table and the labels used depend on
    /// the model type.
    /// </summary>
    class ChannelTableInformation : ATABrilanixTests
    {
        /// <summary>Model types whose channel table has its own TPI/BPI labels.</summary>
        private enum m_eModelType
        {
            /// <summary>
            /// These numbers matter beyond naming. The formatters cast members to int to compare
            /// them with m_Hddinfo.ModelType, and they also test ModelType &gt;= MTM, so reordering
            /// or renumbering members changes which models take the generated-label branch.
            /// </summary>
            MRE = 1,
            MRF = 2,
            MRD = 3,
            MRH = 4,
            MRK = 5,
            MRS = 6,
            MTC = 7,
            MTD = 8,
            MTF = 9,
            MQB = 10,
            MTH = 11,
            MTJ = 12,
            MTK = 13,
            /// <summary>
            /// GetTpiBpiInfoLog and GetTpiBpiInfoLogForDeskTop use this value as a threshold. A
            /// drive model type of 14 or more prints generated labels such as "TPI4", and a lower
            /// one looks its labels up in tpi_comment and bpi_comment.
            /// </summary>
            MTM = 14,
            MTL = 15,
            MTQ = 16,
            MQA = 17,
            MQF = 18,
            MQG = 19,
            MLK = 20,
            MLH = 21,
            MBA = 22,
            MBB = 23,
            ML7 = 24,
            ML8 = 25,
            ML9 = 26,
            MLA = 27,
            MLB = 28,
            MRA = 29,
            MRB = 30,
            MRC = 31,
            MPA = 32,
            MEA = 33,
            MPB = 34,
            MEB = 35,
            MPC = 36,
            MKA = 37,
        }

        /// <summary>
        /// Holds a labeling mode, NOMAL_MODE or SPECIAL_MODE, and not a drive model. It starts at
        /// 0, so GetTpiBpiInfoLog uses normal labeling unless a caller sets pModelType first.
        /// </summary>
        private byte ModelType;
        /// <summary>
        /// The setter accepts any byte. The only test on this field is equality with NOMAL_MODE, so
        /// every nonzero value acts as special mode.
        /// </summary>
        public byte pModelType { get { return ModelType; } set { ModelType = value; } }
        /// <summary>
        /// These defaults stay in force for any model that SetTableMaxIndex does not list. Each
        /// value is the last valid index of the matching label table, whose final entry is "Error".
        /// </summary>
        private int TPI_MAX_INDEX = 6;
        /// <summary>
        /// SetTableMaxIndex overwrites both defaults for the model types it lists and leaves them
        /// unchanged for all others.
        /// </summary>
        private int BPI_MAX_INDEX = 7;

        /// <summary>
        /// These are the limits for each model family, chosen in SetTableMaxIndex. For SRB,
        /// SRB_TPI_COMMENT holds TPI0 to TPI7 followed by "Error", so GetTpiBpiInfoLog clamps a TPI
        /// nibble of 12 to 8 and prints "Error" with 8 in parentheses.
        /// </summary>
        const int SRB_TPI_MAX_INDEX = 8;
        const int SRB_BPI_MAX_INDEX = 9;
        /// <summary>
        /// HKP_TPI_COMMENT runs TPI0 to TPI8 with "Error" at index 9, and HKP_BPI_COMMENT runs BPI0
        /// to BPI6 with "Error" at index 7, which matches these two limits.
        /// </summary>
        const int HKP_TPI_MAX_INDEX = 9;
        const int HKP_BPI_MAX_INDEX = 7;
        const int HCE_TPI_MAX_INDEX = 8;
        const int HCE_BPI_MAX_INDEX = 8;
        /// <summary>
        /// SetTableMaxIndex applies the DPC limits to both MRK and MRS, and GetTpiBpiInfoLog gives
        /// both of them DPC_TPI_COMMENT and DPC_BPI_COMMENT, whose eighth entry is "Error".
        /// </summary>
        const int DPC_TPI_MAX_INDEX = 7;
        const int DPC_BPI_MAX_INDEX = 7;
        /// <summary>
        /// Each value is the number of the last entry ("Error") in the matching label table. For
        /// example, BRB has 10 TPI labels plus "Error", so its maximum is 10. A value greater than
        /// the table length can index past the end when the table is used for labels.
        /// </summary>
        const int BRB_TPI_MAX_INDEX = 10; //2013-04-03
        const int BRB_BPI_MAX_INDEX = 10;
        /// <summary>
        /// BRK_TPI_COMMENT runs TPI0 to TPI12 with "Error" at index 13. GetTpiBpiInfoLog reads TPI
        /// from a four-bit field (0 to 15), so 14 and 15 are the only values this clamp changes
        /// there.
        /// </summary>
        const int BRK_TPI_MAX_INDEX = 13;
        const int BRK_BPI_MAX_INDEX = 10;
        /// <summary>
        /// SetTableMaxIndex applies these limits to MTF and MQB, and GetTpiBpiInfoLogForDeskTop
        /// pairs them with the GMN label tables. For example, a desktop BPI byte of 0x20 is clamped
        /// to 14 and printed as "Error".
        /// </summary>
        const int GMN_TPI_MAX_INDEX = 10;
        const int GMN_BPI_MAX_INDEX = 14;
        /// <summary>
        /// Five model types share these limits. In the generated-label branch the test is value
        /// &gt; 17 - 1, so a TPI of 16 prints "TPI16", and 17 or any larger value, after clamping,
        /// prints "Error".
        /// </summary>
        const int FLB_TPI_MAX_INDEX = 17;
        const int FLB_BPI_MAX_INDEX = 10;
        /// <summary>
        /// These limits apply to MQA. MQA is numbered above MTM, so its heads print generated
        /// labels: a BPI of 17 prints "BPI17", and 18 or more prints "Error".
        /// </summary>
        const int STN_TPI_MAX_INDEX = 11;
        const int STN_BPI_MAX_INDEX = 18;
        /// <summary>
        /// MTQ uses these limits, and GetTpiBpiInfoLog pairs them with FB5_TPI_COMMENT and
        /// FB5_BPI_COMMENT, which both end in "Error" at index 8.
        /// </summary>
        const int FB5_TPI_MAX_INDEX = 8;
        const int FB5_BPI_MAX_INDEX = 8;
        /// <summary>
        /// SetTableMaxIndex applies the JPK pair to MQF and the JPT pair to MQG. Both are above
        /// MTM, so these limits only decide where generated labels switch to "Error".
        /// </summary>
        const int JPK_TPI_MAX_INDEX = 11;
        const int JPK_BPI_MAX_INDEX = 20;
        const int JPT_TPI_MAX_INDEX = 14;
        const int JPT_BPI_MAX_INDEX = 20;
        /// <summary>
        /// SetTableMaxIndex applies these limits to MLK and MLH. For a TPI of 15 the output is
        /// "TPI15", and 16 or more prints "Error".
        /// </summary>
        const int EB7_TPI_MAX_INDEX = 16;
        const int EB7_BPI_MAX_INDEX = 9;
        /// <summary>
        /// MBA, MBB, ML7 and ML8 share these limits. A BPI of 9 prints "BPI9", and any byte of 10
        /// or more prints "Error".
        /// </summary>
        const int JET_TPI_MAX_INDEX = 16;
        const int JET_BPI_MAX_INDEX = 10;
        /// <summary>
        /// SetTableMaxIndex applies this TPI limit to ML9, MLA and MLB. The MRK model type itself
        /// takes the DPC limits.
        /// </summary>
        const int MRK_TPI_MAX_INDEX = 12;
        const int MRK_BPI_MAX_INDEX = 18;//2013-04-03


        /* Comment for Error Print Message */
        // MRA Ch Tbl.
        string[] MRA_TPI_COMMENT = new string[]{"High", 
                                                "Mid", 
                                                "Low", 
                                                "Error", 
                                                "Error", 
                                                "Error",
                                                "Error"};
        /// <summary>
        /// MRA is not listed in SetTableMaxIndex, so the default limits 6 and 7 apply. They match
        /// the seven TPI and eight BPI entries here, so TPI values 3 to 6 and BPI values 5 to 7 all
        /// print "Error".
        /// </summary>
        string[] MRA_BPI_COMMENT = new string[]{"High", 
                                                "Mid-High", 
                                                "Mid", 
                                                "Mid-Low",
                                                "Low", 
                                                "Error", 
                                                "Error", 
                                                "Error"};
        // MRB Ch Tbl.
        string[] MRB_TPI_COMMENT = new string[]{"High", 
                                                "Mid", 
                                                "Low",   
                                                "VeryLow", 
                                                "Error", 
                                                "Error",
                                                "Error"};
        /// <summary>
        /// These are the same BPI labels as MRA. MRB differs only in its TPI table, which adds
        /// "VeryLow" at index 3.
        /// </summary>
        string[] MRB_BPI_COMMENT = new string[]{"High", 
                                                "Mid-High", 
                                                "Mid", 
                                                "Mid-Low",
                                                "Low", 
                                                "Error", 
                                                "Error", 
                                                "Error"};
        // MRC Ch Tbl.	
        string[] MRC_TPI_COMMENT = new string[] {"High", 
                                                "Mid", 
                                                "Low",   
                                                "VeryLow", 
                                                "Error", 
                                                "Error",
                                                "Error"};
        /// <summary>
        /// MRC_TPI_COMMENT and MRC_BPI_COMMENT hold the same entries as the MRB tables, but they
        /// are separate arrays chosen by a separate case.
        /// </summary>
        string[] MRC_BPI_COMMENT = new string[] {"High", 
                                                "Mid-High", 
                                                "Mid", 
                                                "Mid-Low",
                                                "Low", 
                                                "Error", 
                                                "Error", 
                                                "Error"};

        // MPA & MEA Ch Tbl
        string[] MPA_TPI_COMMENT = new string[]{"High", 
                                                "Mid", 
                                                "Low",   
                                                "VeryLow", 
                                                "VeryLow2", 
                                                "Error", 
                                                "Error"};
        /// <summary>
        /// MPA and MEA share these tables. The BPI scale starts one step higher, at "S-High", so
        /// BPI index 1 is "High", whereas in the MRA table "High" is index 0.
        /// </summary>
        string[] MPA_BPI_COMMENT = new string[]{"S-High", 
                                                "High", 
                                                "Mid High", 
                                                "Mid",
                                                "Mid Low", 
                                                "Low", 
                                                "Error", 
                                                "Error"};

        // MPB & MEB Ch Tbl
        string[] MPB_TPI_COMMENT = new string[]{"High", 
                                                "Mid", 
                                                "Low",  
                                                 "VeryLow", 
                                                 "VeryLow2", 
                                                 "VeryLow3", 
                                                 "Error"};
        /// <summary>
        /// "S2-High " ends in a space, but the 11-character padding keeps the columns the same
        /// width. With the default BPI limit of 7, index 7 is this table's "Error".
        /// </summary>
        string[] MPB_BPI_COMMENT = new string[]{"S2-High ",
                                                 "S-High", 
                                                 "High", 
                                                 "Mid High", 
                                                 "Mid",
                                                 "Mid Low", 
                                                 "Low", 
                                                 "Error"};

        // MPC Ch Tbl.
        string[] MPC_TPI_COMMENT = new string[]{"High", 
                                                "Mid", 
                                                "Low",   
                                                "VeryLow", 
                                                "VeryLow2", 
                                                "",
                                                "Error"};
        /// <summary>
        /// In MPC_TPI_COMMENT, index 5 is an empty string, so a TPI of 5 prints a blank label, with
        /// 5 still shown in parentheses.
        /// </summary>
        string[] MPC_BPI_COMMENT = new string[]{"S-High ",
                                                 "High", 
                                                 "Mid High", 
                                                 "Mid",
                                                 "Mid Low", 
                                                 "Low", 
                                                 "Error", 
                                                 "Error"};
        // HKA Ch Tbl
        string[] HKA_TPI_COMMENT = new string[]{"High", 
                                                "Mid", 
                                                "Low",   
                                                "VeryLow", 
                                                "VeryLow2", 
                                                "",
                                                "Error"};
        /// <summary>
        /// GetTpiBpiInfoLog gives these tables to MKA. Their entries are the same as the MPC
        /// tables, including the blank TPI label at index 5.
        /// </summary>
        string[] HKA_BPI_COMMENT = new string[]{"S-High ",
                                                 "High", 
                                                 "Mid High", 
                                                 "Mid",
                                                 "Mid Low", 
                                                 "Low", 
                                                 "Error", 
                                                 "Error"};





        /// <summary>
        /// From here on, the tables use numbered labels. Each one is indexed directly by the
        /// clamped value, and its final entry is "Error".
        /// </summary>
        string[] SRB_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "Error"};
        /// <summary>
        /// SRB_BPI_COMMENT has ten entries, BPI0 to BPI8 and then "Error", to match
        /// SRB_BPI_MAX_INDEX of 9.
        /// </summary>
        string[] SRB_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "Error"};

        /// <summary>
        /// MRD drives get the HKP tables, and their limits 9 and 7 land on the "Error" entries of
        /// these two arrays.
        /// </summary>
        string[] HKP_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "Error"};
        string[] HKP_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "Error"};
        /// <summary>
        /// Only MRH gets the HCE tables. Each holds ten numbered labels and a final "Error", eleven
        /// entries in all.
        /// </summary>
        string[] HCE_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "Error"};
        string[] HCE_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "Error"};
        /// <summary>
        /// MRK and MRS share the DPC tables. A BPI nibble of 6 prints "BPI6", and 7 or more prints
        /// "Error".
        /// </summary>
        string[] DPC_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "Error"};
        string[] DPC_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "Error"};





        /// <summary>
        /// MTC drives get the BRB tables. Both have ten numbered labels and "Error" at index 10,
        /// which matches both BRB limits.
        /// </summary>
        string[] BRB_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "Error"};
        string[] BRB_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "Error"};
        /// <summary>
        /// BRK_TPI_COMMENT has fourteen entries, so all TPI nibbles 0 to 12 map to their own
        /// labels.
        /// </summary>
        string[] BRK_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "TPI10",
                                                "TPI11",
                                                "TPI12",
                                                "Error"};
        string[] BRK_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "Error"};
        string[] GMN_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "Error"};
        /// <summary>
        /// After BPI9 this table switches to the letters A to D for values 10 to 13. A desktop BPI
        /// byte of 12 therefore prints "BPIC".
        /// </summary>
        string[] GMN_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "BPIA",
                                                "BPIB",
                                                "BPIC",
                                                "BPID",
                                                "Error"};
        /// <summary>
        /// GetTpiBpiInfoLog gives the FLB tables to MTH, MTJ, MTK and MTL. The four-bit TPI value
        /// never exceeds 15, so it always lands on a numbered label.
        /// </summary>
        string[] FLB_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "TPI10",
                                                "TPI11",
                                                "TPI12",
                                                "TPI13",
                                                "TPI14",
                                                "TPI15",
                                                "Error"};
        string[] FLB_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "Error"};
        /// <summary>
        /// STN_TPI_COMMENT and STN_BPI_COMMENT are chosen for MQA in GetTpiBpiInfoLogForDeskTop.
        /// </summary>
        string[] STN_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "Error"};
        string[] STN_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "BPI10",
                                                "BPI11",
                                                "BPI12",
                                                "BPI13",
                                                "BPI14",
                                                "BPI15",
                                                "BPI16",
                                                "Error"};
        /// <summary>
        /// The FB5 tables serve MTQ. Each has eight numbered labels and "Error" at index 8.
        /// </summary>
        string[] FB5_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "Error"};
        string[] FB5_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "Error"};

        string[] JPK_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "Error"};
        string[] JPK_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "BPI10",
                                                "BPI11",
                                                "BPI12",
                                                "BPI13",
                                                "BPI14",
                                                "BPI15",
                                                "BPI16",
                                                "BPI17",
                                                "BPI18",
                                                "Error"};
        string[] JPT_TPI_COMMENT = new string[]{"TPI0", 
                                                "TPI1", 
                                                "TPI2",   
                                                "TPI3", 
                                                "TPI4", 
                                                "TPI5",
                                                "TPI6",
                                                "TPI7",
                                                "TPI8",
                                                "TPI9",
                                                "TPI10",
                                                "TPI11",
                                                "TPI12",
                                                "Error"};
        string[] JPT_BPI_COMMENT = new string[]{"BPI0", 
                                                "BPI1", 
                                                "BPI2",   
                                                "BPI3", 
                                                "BPI4", 
                                                "BPI5",
                                                "BPI6",
                                                "BPI7",
                                                "BPI8",
                                                "BPI9",
                                                "BPI10",
                                                "BPI11",
                                                "BPI12",
                                                "BPI13",
                                                "BPI14",
                                                "BPI15",
                                                "BPI16",
                                                "BPI17",
                                                "BPI18",
                                                "Error"};



        /// <summary>
        /// These are compared with the ModelType field, not with the drive's model type, and have
        /// the same values as the mode constants in BrilanixDriveInformation.
        /// </summary>
        const byte NOMAL_MODE = 0;
        const byte SPECIAL_MODE = 1;
        /// <summary>
        /// LIST_COOUNT sets the length of m_CHNLTabOffsetList, which is 16.
        /// </summary>
        const int LIST_COOUNT = 16;

        /// <summary>
        /// These placeholders are used for models with no label table. Their lengths, 7 and 8,
        /// match the default maximum indexes of 6 and 7, so a clamped index stays inside the array.
        /// </summary>
        private string[] tpi_comment = new string[] { "", "", "", "", "", "", "" };
        /// <summary>
        /// GetTpiBpiInfoLog and GetTpiBpiInfoLogForDeskTop assign both label arrays in every branch
        /// of their switches before reading them, so these initial values matter only to code that
        /// reads the arrays before either formatter runs.
        /// </summary>
        private string[] bpi_comment = new string[] { "", "", "", "", "", "", "", "" };
        /// <summary>
        /// The list of 16 offsets is allocated here.
        /// </summary>
        private int[] m_CHNLTabOffsetList = new int[LIST_COOUNT];

        /// <summary>
        /// These let a caller write pModelType = pSPECIAL_MODE instead of a literal 1.
        /// </summary>
        public byte pSPECIAL_MODE { get { return SPECIAL_MODE; } }
        public byte pNOMAL_MODE { get { return NOMAL_MODE; } }


        ////////////////////////////////////////////////////////////////////
        // Constructor
        ////////////////////////////////////////////////////////////////////
        public ChannelTableInformation(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            // The direct-IO object, port and drive information stored here are passed to every
            // CReservedArea and SoftReset this class creates.
            m_diTest = diTest;          // Direct IO Parameter
            m_ptAtaIO = ptAtaIO;        // ATA Port
            m_Hddinfo = Hddinfo;        // HDD Information
            // It is called by ref on the stored field, so whatever it sets is already in m_Hddinfo
            // before any reserved-area read.
            SetVU48BitFlag(ref m_Hddinfo);
            // The caller's ArrayList is kept as a reference, and each CReservedArea built later
            // receives this same list by ref.
            m_alCommandLIst = alCommandList;
        }


        /// <summary>
        /// Reads the channel table into a new 256-word buffer. First-generation firmware and
        /// category 0x20 drives keep the table on page 0, and all other drives keep it on page 4.
        /// </summary>
        public int GetChannelTable(ref uint[] uiRBuffer)
        {
            // Every branch below assigns iRet, so the value returned is always the status of the
            // page read.
            int iRet = -1;

            // The caller's array is replaced, so null or an array of any length may be passed in.
            // The caller sees the new 256-word array through the ref parameter.
            uiRBuffer = new uint[256];
            // A new reserved-area object is built on each call. It receives the same port, drive
            // information and command list as the constructor stored.
            CReservedArea cReserveArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

            // The security level must be copied before the read. The object was just created and
            // would otherwise use its own default.
            cReserveArea.SecurityLevel = SecurityLevel;
            // Generation is tested first, so a generation-1 drive reads page 0 whatever its
            // category. Only drives that are neither generation 1 nor category 0x20 read page 4.
            if (m_Hddinfo.FirmwareGeneration == 1)
            {
                iRet = cReserveArea.GetReserveAreaData(0, ref uiRBuffer);
            }
            else if (m_Hddinfo.Category == 0x20)
            {
                iRet = cReserveArea.GetReserveAreaData(0, ref uiRBuffer);
            }
            else
            {
                iRet = cReserveArea.GetReserveAreaData(4, ref uiRBuffer);
            }

            // After a failed read, the drive is soft-reset so the next command starts from a known
            // state. The status is copied even on failure.
            if (iRet != 0x00)
            {
                SoftReset oSftRst = new SoftReset(m_diTest);
                oSftRst.IssueCommand(m_ptAtaIO);
            }

            // The status comes from the reserved-area object, not from the soft reset, so a caller
            // can report why the table read failed.
            usRdRsvAreaStatus = cReserveArea.usRdRsvAreaStatus;
            
            // Zero means success. The formatters do not know whether the read worked, so the
            // caller must check this value before passing the buffer on.
            return iRet;
        }


        // TPI & BPI Table Maximum Index
        public void SetTableMaxIndex()
        {
            // The limits are chosen from the drive's model type in m_Hddinfo, not from the
            // labeling-mode field. Every formatter calls this method before clamping, so a caller
            // does not need to call it first.
            switch (m_Hddinfo.ModelType)
            {
                // Unlisted model types, including MRA, MRB, MRC, MPA, MEA, MPB, MEB, MPC and MKA,
                // keep the current limits, which are 6 and 7 unless an earlier assignment changed
                // them.
                default:
                    break;

                // MRE and MRF share the SRB limits, and GetTpiBpiInfoLog gives both of them the
                // SRB label tables as well.
                case (int)m_eModelType.MRE:	// SRB
                case (int)m_eModelType.MRF: // HSB
                    TPI_MAX_INDEX = SRB_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = SRB_BPI_MAX_INDEX;
                    break;
                case (int)m_eModelType.MRD:	// HKP
                    TPI_MAX_INDEX = HKP_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = HKP_BPI_MAX_INDEX;
                    break;

                case (int)m_eModelType.MRH:	// HCE
                    TPI_MAX_INDEX = HCE_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = HCE_BPI_MAX_INDEX;
                    break;


                // MRK and MRS share the DPC limits of 7 and 7, matching the eight-entry DPC
                // tables.
                case (int)m_eModelType.MRK:	// DPC
                case (int)m_eModelType.MRS:	// HDC
                    TPI_MAX_INDEX = DPC_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = DPC_BPI_MAX_INDEX;
                    break;

                case (int)m_eModelType.MTC: // BRB
                    TPI_MAX_INDEX = BRB_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = BRB_BPI_MAX_INDEX;
                    break;

                case (int)m_eModelType.MTD: // BRK
                    TPI_MAX_INDEX = BRK_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = BRK_BPI_MAX_INDEX;
                    break;
                // GMN+ (MQB) uses the GMN limits, and the desktop formatter gives it the GMN label
                // tables too.
                case (int)m_eModelType.MTF: // GMN
                case (int)m_eModelType.MQB: // GMN+ 
                    TPI_MAX_INDEX = GMN_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = GMN_BPI_MAX_INDEX;
                    break;
                // MTM is listed here, but it has no label-table case in GetTpiBpiInfoLog. Because
                // it equals the MTM threshold, its heads print generated labels.
                case (int)m_eModelType.MTH: // FLB
                case (int)m_eModelType.MTJ: // FLB2
                case (int)m_eModelType.MTK: // STB
                case (int)m_eModelType.MTM: // NLB SIMPLIFIED 4K ONLY light
                case (int)m_eModelType.MTL: // FLBSAS
                    TPI_MAX_INDEX = FLB_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = FLB_BPI_MAX_INDEX;
                    break;

                // MTQ takes the FB5 limits, 8 for both TPI and BPI.
                case (int)m_eModelType.MTQ: // MBD
                    TPI_MAX_INDEX = FB5_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = FB5_BPI_MAX_INDEX;
                    break;

                // MQA takes the STN limits: TPI 11 and BPI 18.
                case (int)m_eModelType.MQA: // MBC
                    TPI_MAX_INDEX = STN_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = STN_BPI_MAX_INDEX;
                    break;

                // MQF takes the JPK limits: TPI 11 and BPI 20.
                case (int)m_eModelType.MQF: // FYU
                    TPI_MAX_INDEX = JPK_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = JPK_BPI_MAX_INDEX;
                    break;

                // MQG takes the JPT limits: TPI 14 and BPI 20.
                case (int)m_eModelType.MQG: // MBI
                    TPI_MAX_INDEX = JPT_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = JPT_BPI_MAX_INDEX;
                    break;

                // MLK and MLH take the EB7 limits: TPI 16 and BPI 9.
                case (int)m_eModelType.MLK: //  d+, phd, 4k
                case (int)m_eModelType.MLH: //  d3, phd, 4k
                    TPI_MAX_INDEX = EB7_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = EB7_BPI_MAX_INDEX;
                    break;

                // Four model types share the JET limits: TPI 16 and BPI 10.
                case (int)m_eModelType.MBA: //  MBx5, LAKE_ERIE
                case (int)m_eModelType.MBB: //  MBx5, LAKE_FRANCS
                case (int)m_eModelType.ML7: //  MLx6, SAMMAMISH BASE
                case (int)m_eModelType.ML8: //  MLx6, SAMMAMISH FLAT
                    TPI_MAX_INDEX = JET_TPI_MAX_INDEX;
                    BPI_MAX_INDEX = JET_BPI_MAX_INDEX;
                    break;
                // These three take a TPI limit of 12 and a BPI limit of 18.
                case (int)m_eModelType.ML9: //  MLx6 TANGIER
                case (int)m_eModelType.MLA: //  MLx6 GRAHAM
                case (int)m_eModelType.MLB: //  MLx7 RY3
                    TPI_MAX_INDEX = MRK_TPI_MAX_INDEX;
                    // This is the same value as MRK_BPI_MAX_INDEX, written as a literal.
                    BPI_MAX_INDEX = 18;
                    break;
            }
        }


        // Get Channel Tbl Log for DeskTop ModelType
        public StringBuilder GetTpiBpiInfoLogForDeskTop(ref uint[] uiRBuffer)
        {
            // This method formats a table in which each head has two consecutive bytes, BPI and
            // then TPI, starting at a little-endian pointer held in bytes 8 and 9. On every path
            // it returns the builder, and on failure a message is the only output.
            StringBuilder strLogBuilder = new StringBuilder();

            // A null or empty buffer gives an empty builder with no message, unlike the zero-head
            // case below.
            if (uiRBuffer == null) return strLogBuilder;
            if (uiRBuffer.Length == 0) return strLogBuilder;
            // Without a head count, no per-head lines can be produced, so only the failure message
            // is returned.
            if (m_Hddinfo.ziData.uiNumPhyHd == 0)
            {
                strLogBuilder.Append("      Failed to obtain the numbers of head.\r\n");
                return strLogBuilder;
            }

            // Each 16-bit word is split low byte first, so byte offsets in the table map directly
            // onto the buffer. For example, the word 0x1234 becomes bytes 0x34, 0x12.
            byte[] bBuffer = new byte[uiRBuffer.Length * 2];
            // Only bits 0 to 15 of each uint are used, because the byte casts drop everything
            // above bit 15.
            for (int i = 0; i < uiRBuffer.Length; i++)
            {
                bBuffer[i * 2 + 1] = (byte)(uiRBuffer[i] >> 8);
                bBuffer[i * 2] = (byte)(uiRBuffer[i] & 0x00FF);

            }

            // This must run before the clamping below, because the clamp and the label branches
            // both read TPI_MAX_INDEX and BPI_MAX_INDEX.
            SetTableMaxIndex();

            // One slot per physical head. uiNumPhyHd is the only head count used, both for reading
            // and for printing.
            byte[] bTPI = new byte[m_Hddinfo.ziData.uiNumPhyHd];
            byte[] bBPI = new byte[m_Hddinfo.ziData.uiNumPhyHd];
            
            // Default channel table pointer
            ushort usChannelTblPointer = (ushort)((int)bBuffer[8] + (int)(bBuffer[9] << 8));
            // This only checks that the start offset is inside the buffer. The per-head reads
            // reach pointer + 2 * heads - 1, so a pointer near the end can still go past it.
            if (usChannelTblPointer > bBuffer.Length)
            {
                // This message has no trailing newline, unlike the head-count message.
                strLogBuilder.Append("      offset value out of range.");
                return strLogBuilder;
            }

            // For example, bytes 8 and 9 equal to 0x40 and 0x00 give a pointer of 0x0040. With
            // three heads, head 0 reads BPI from byte 0x40 and TPI from 0x41, and head 2 reads BPI
            // from 0x44 and TPI from 0x45.
            for (int i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                bBPI[i] = bBuffer[usChannelTblPointer + i * 2];
                bTPI[i] = bBuffer[usChannelTblPointer + i * 2 + 1];

                // The value is clamped to the maximum, which is the "Error" label, so an
                // out-of-range value is printed as Error instead of indexing past the label table.
                if (bTPI[i] > TPI_MAX_INDEX) { bTPI[i] = (byte)TPI_MAX_INDEX; }
                // Here the values are whole bytes (0 to 255), so the clamp acts often. For
                // example, 0xFF with the default BPI limit of 7 becomes 7.
                if (bBPI[i] > BPI_MAX_INDEX) { bBPI[i] = (byte)BPI_MAX_INDEX; }
            }

            // Only GMN and STN models get label tables here. Other models get empty placeholder
            // arrays sized to the current maximum indexes.
            switch (m_Hddinfo.ModelType)
            {
                // The default arrays hold nulls and have max + 1 entries, so every clamped index
                // fits. String.Format prints a null as an empty string, so these heads show a
                // blank label padded to 11 characters, and only the numbers in parentheses carry
                // the values.
                default:
                    tpi_comment = new string[TPI_MAX_INDEX + 1];
                    bpi_comment = new string[BPI_MAX_INDEX + 1];
                    break;
                // GMN and GMN+ use the GMN tables, whose last indexes are exactly their limits, 10
                // for TPI and 14 for BPI.
                case (int)m_eModelType.MTF://GMN
                case (int)m_eModelType.MQB://GMN+
                    tpi_comment = GMN_TPI_COMMENT;
                    bpi_comment = GMN_BPI_COMMENT;
                    break;
                case (int)m_eModelType.MQA://STN_TPI_COMMENT
                    tpi_comment = STN_TPI_COMMENT;
                    bpi_comment = STN_BPI_COMMENT;                   
                    break;
                
                
                
            }


            // The header is written once, and one line per head follows.
            strLogBuilder.Append("  << TPI/BPI Information >>" + "\r\n");
            for (int i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                // A complete line reads "    Head 0  =  BPI : BPI3       TPI : TPI5       (3/5)",
                // with each label padded to 11 characters.
                strLogBuilder.Append("    Head " + i + "  =  ");
                // Models numbered from MTM upward print generated labels such as "BPI3", so they
                // do not depend on any label table. An index at the maximum or above prints as
                // "Error".
                if (m_Hddinfo.ModelType >= (int)m_eModelType.MTM)
                {
                    string strBpi = "";
                    string strTpi = "";
                    // With a BPI limit of 14, a value of 13 prints "BPI13" and the clamped 14
                    // prints "Error". Because of the clamp, every raw value at or above the limit
                    // ends up here.
                    if (bBPI[i] > BPI_MAX_INDEX - 1) { strBpi = "Error"; }
                    else { strBpi = "BPI" + bBPI[i]; }
                    if (bTPI[i] > TPI_MAX_INDEX - 1) { strTpi = "Error"; }
                    else { strTpi = "TPI" + bTPI[i]; }
                    // Each label is left-aligned in 11 characters so the columns line up across
                    // heads.
                    strLogBuilder.Append("BPI : " + string.Format("{0,-11}", strBpi));   // Q37_M10 BP
                    strLogBuilder.Append("TPI : " + string.Format("{0,-11}", strTpi));   // Q37_M10 BP
                    // The raw clamped indexes are added in parentheses as BPI/TPI.
                    strLogBuilder.Append("(" + bBPI[i] + "/" + bTPI[i] + ")");
                    strLogBuilder.Append("\r\n");
                }
                else
                {
                    // The clamped index is at most BPI_MAX_INDEX. Each array chosen above for
                    // models below MTM has at least BPI_MAX_INDEX + 1 entries, for example 15 GMN
                    // labels against a limit of 14.
                    strLogBuilder.Append("BPI : " + string.Format("{0,-11}", bpi_comment[bBPI[i]]));   // Q37_M10 BP
                    // The same rule holds for TPI: GMN_TPI_COMMENT has 11 entries against a limit
                    // of 10, and the default array has TPI_MAX_INDEX + 1 entries.
                    strLogBuilder.Append("TPI : " + string.Format("{0,-11}", tpi_comment[bTPI[i]]));   // Q37_M10 BP
                    strLogBuilder.Append("(" + bBPI[i] + "/" + bTPI[i] + ")");
                    strLogBuilder.Append("\r\n");
                }


            }


            return strLogBuilder;
        }



        // Get Channel Tbl Log
        public StringBuilder GetTpiBpiInfoLog(ref uint[] uiRBuffer)
        {
            // This method formats a table with one byte per head, TPI in the high nibble and BPI
            // in the low nibble, starting at a little-endian pointer held in bytes 20 and 21 of
            // the converted buffer. The loop counter i is shared by all loops in the method.
            int i;
            StringBuilder strLogBuilder = new StringBuilder();

            // A null or empty buffer returns an empty builder, the same as in the desktop
            // formatter.
            if (uiRBuffer == null) return strLogBuilder;
            if (uiRBuffer.Length == 0) return strLogBuilder;
            if (m_Hddinfo.ziData.uiNumPhyHd == 0)
            {
                strLogBuilder.Append("      Failed to obtain the numbers of head.\r\n");
                return strLogBuilder;
            }


            // There are two bytes per word, so a 256-word table gives 512 bytes.
            byte[] bBuffer = new byte[uiRBuffer.Length * 2];

            // If the first word is 0x4843, words are split low byte first. Otherwise they are
            // split high byte first, so the same byte offsets work for both word orders.
            if (uiRBuffer[0] == 0x4843)
            {
                // For example, 0x4843 itself becomes bytes 0x43 and 0x48, the same order used by
                // the desktop formatter.
                for (i = 0; i < uiRBuffer.Length; i++)
                {
                    bBuffer[i * 2 + 1] = (byte)(uiRBuffer[i] >> 8);
                    bBuffer[i * 2] = (byte)(uiRBuffer[i] & 0x00FF);

                }
            }
            else
            {
                // For example, the word 0x1234 becomes bytes 0x12 and then 0x34, the reverse of
                // the branch above.
                for (i = 0; i < uiRBuffer.Length; i++)
                {
                    bBuffer[i * 2] = (byte)(uiRBuffer[i] >> 8);
                    bBuffer[i * 2 + 1] = (byte)(uiRBuffer[i] & 0x00FF);

                }
            }

            // The limits must be loaded before the clamp, because both the clamp and the label
            // choice below depend on them.
            SetTableMaxIndex();

            byte[] bTPI = new byte[m_Hddinfo.ziData.uiNumPhyHd];
            byte[] bBPI = new byte[m_Hddinfo.ziData.uiNumPhyHd];


            // Default channel table pointer
            ushort usChannelTblPointer = (ushort)((int)bBuffer[20] + (int)(bBuffer[21] << 8));
            // For example, bytes 20 and 21 equal to 0x30 and 0x00 give a pointer of 48, so head 0
            // reads byte 48, head 1 reads byte 49, and so on.
            for (i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                // For example, the byte 0x52 gives TPI 5 and BPI 2.
                bTPI[i] = (byte)((bBuffer[usChannelTblPointer + i] & 0xF0) >> 4);
                bBPI[i] = (byte)(bBuffer[usChannelTblPointer + i] & 0x0F);



                // Nibbles run from 0 to 15, so the clamp acts only when a limit is below 15. With
                // the default TPI limit of 6, a nibble of 9 becomes 6.
                if (bTPI[i] > TPI_MAX_INDEX) { bTPI[i] = (byte)TPI_MAX_INDEX; }
                if (bBPI[i] > BPI_MAX_INDEX) { bBPI[i] = (byte)BPI_MAX_INDEX; }
            }

            // Each case pairs model types with their label tables. The default case builds arrays
            // of nulls with max + 1 entries, so a clamped index always fits.
            switch (m_Hddinfo.ModelType)
            {
                default:
                    tpi_comment = new string[TPI_MAX_INDEX + 1];
                    bpi_comment = new string[BPI_MAX_INDEX + 1];
                    break;
                // MRA keeps the default limits 6 and 7, which are the last indexes of its
                // seven-entry and eight-entry tables.
                case (int)m_eModelType.MRA:    // MRA
                    tpi_comment = MRA_TPI_COMMENT;
                    bpi_comment = MRA_BPI_COMMENT;
                    break;
                case (int)m_eModelType.MRB:    // MRB
                    tpi_comment = MRB_TPI_COMMENT;
                    bpi_comment = MRB_BPI_COMMENT;
                    break;


                case (int)m_eModelType.MRC:    // MRC
                    tpi_comment = MRC_TPI_COMMENT;
                    bpi_comment = MRC_BPI_COMMENT;
                    break;

                // MPA and MEA share one pair of tables, and neither is listed in SetTableMaxIndex.
                case (int)m_eModelType.MPA:    // MPA
                case (int)m_eModelType.MEA:    // MEA
                    tpi_comment = MPA_TPI_COMMENT;
                    bpi_comment = MPA_BPI_COMMENT;
                    break;

                // MPB and MEB share the tables whose first BPI label is skipped in normal mode
                // below.
                case (int)m_eModelType.MPB:    // MPB
                case (int)m_eModelType.MEB:    // MEB
                    tpi_comment = MPB_TPI_COMMENT;
                    bpi_comment = MPB_BPI_COMMENT;
                    break;

                case (int)m_eModelType.MPC:    // MPC 
                    tpi_comment = MPC_TPI_COMMENT;
                    bpi_comment = MPC_BPI_COMMENT;
                    break;
                // MKA takes the HKA tables under the default limits 6 and 7.
                case (int)m_eModelType.MKA:
                    tpi_comment = HKA_TPI_COMMENT;
                    bpi_comment = HKA_BPI_COMMENT;

                    break;

                // MRE and MRF get the SRB tables, which match their limits of 8 and 9.
                case (int)m_eModelType.MRE:	// SRB
                case (int)m_eModelType.MRF: // HSB
                    tpi_comment = SRB_TPI_COMMENT;
                    bpi_comment = SRB_BPI_COMMENT;
                    break;
                // MRD gets the HKP tables, which match its limits of 9 and 7.
                case (int)m_eModelType.MRD:	// HKP
                    tpi_comment = HKP_TPI_COMMENT;
                    bpi_comment = HKP_BPI_COMMENT;
                    break;

                case (int)m_eModelType.MRH:	// HCE
                    tpi_comment = HCE_TPI_COMMENT;
                    bpi_comment = HCE_BPI_COMMENT;

                    break;


                // MRK and MRS share the DPC tables, which match their limits of 7 and 7.
                case (int)m_eModelType.MRK:		// DPC
                case (int)m_eModelType.MRS:		// HDC
                    tpi_comment = DPC_TPI_COMMENT;
                    bpi_comment = DPC_BPI_COMMENT;
                    break;

                // MTC gets the BRB tables, with "Error" at index 10 in both.
                case (int)m_eModelType.MTC:		// BRB
                    tpi_comment = BRB_TPI_COMMENT;
                    bpi_comment = BRB_BPI_COMMENT;
                    break;

                case (int)m_eModelType.MTD:		// BRK
                    tpi_comment = BRK_TPI_COMMENT;
                    bpi_comment = BRK_BPI_COMMENT;
                    break;
                // MTM is missing from this list, so it falls to the default case and gets null
                // labels.
                case (int)m_eModelType.MTH: // FLB
                case (int)m_eModelType.MTJ: // FLB2
                case (int)m_eModelType.MTK: // STB
                case (int)m_eModelType.MTL: // FLBSAS
                    tpi_comment = FLB_TPI_COMMENT;
                    bpi_comment = FLB_BPI_COMMENT;
                    break;

                // MTQ gets the FB5 tables, matching its limits of 8 and 8.
                case (int)m_eModelType.MTQ: // MBD
                    tpi_comment = FB5_TPI_COMMENT;
                    bpi_comment = FB5_BPI_COMMENT;
                    break;
            }


            // The header is written once, and one line per head follows.
            strLogBuilder.Append("  << TPI/BPI Information >>" + "\r\n");
            for (i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                strLogBuilder.Append("    Head " + i + "  =  ");
                // This is the same threshold as in the desktop formatter. The label tables and the
                // labeling mode matter only below MTM.
                if (m_Hddinfo.ModelType >= (int)m_eModelType.MTM)
                {
                    string strBpi = "";
                    string strTpi = "";
                    // In this branch pModelType is ignored. The mode only changes how BPI labels
                    // are looked up in the table branch.
                    if (bBPI[i] > BPI_MAX_INDEX - 1) { strBpi = "Error"; }
                    else { strBpi = "BPI" + bBPI[i]; }
                    if (bTPI[i] > TPI_MAX_INDEX - 1) { strTpi = "Error"; }
                    else { strTpi = "TPI" + bTPI[i]; }
                    strLogBuilder.Append("BPI : " + string.Format("{0,-11}", strBpi));   // Q37_M10 BP
                    strLogBuilder.Append("TPI : " + string.Format("{0,-11}", strTpi));   // Q37_M10 BP
                    strLogBuilder.Append("(" + bBPI[i] + "/" + bTPI[i] + ")");
                    strLogBuilder.Append("\r\n");
                }
                else
                {
                    // ModelType here is the field set through pModelType, not the drive's model
                    // type. It chooses between normal and special labeling.
                    if (ModelType == NOMAL_MODE) //normal mode
                    {
                        // In normal mode, MPB and MEB skip the first BPI label ("S2-High "),
                        // shifting every label by one. The shifted index is capped at the last
                        // entry of the table, which is "Error".
                        if (m_Hddinfo.ModelType == (int)m_eModelType.MPB
                            || m_Hddinfo.ModelType == (int)m_eModelType.MEB)
                        {
                            // For example, a BPI of 2 looks up index 3, "Mid High". A BPI of 7
                            // gives Math.Min(8, 7) = 7, which is "Error".
                            strLogBuilder.Append("BPI : " + string.Format("{0,-11}", bpi_comment[Math.Min(bBPI[i] + 1, bpi_comment.Length - 1)]));   // Q37_M10 BP
                        }
                        else
                        {
                            // Every other model uses the clamped value directly as its label
                            // index.
                            strLogBuilder.Append("BPI : " + string.Format("{0,-11}", bpi_comment[bBPI[i]]));   // Q37_M10 BP
                        }

                    }
                    else //special mode
                    {
                        // In special mode, every model uses the direct index, including MPB and
                        // MEB, so the "S2-High " label can appear only in this mode.
                        strLogBuilder.Append("BPI : " + string.Format("{0,-11}", bpi_comment[bBPI[i]]));   // Q37_M10 BP
                    }


                    // The TPI label does not depend on the mode and always uses the clamped value
                    // directly.
                    strLogBuilder.Append("TPI : " + string.Format("{0,-11}", tpi_comment[bTPI[i]]));   // Q37_M10 BP
                    // The parentheses show the clamped raw values, not the shifted index. For MPB
                    // in normal mode, a BPI of 2 prints "Mid High" followed by "(2/".
                    strLogBuilder.Append("(" + bBPI[i] + "/" + bTPI[i] + ")");
                    strLogBuilder.Append("\r\n");
                }


            }


            return strLogBuilder;
        }



        
        // Get Channel Tbl Log
        public StringBuilder GetTpiBpiInfoLogForARM(ref uint[] uiRBuffer)
        {
            // This method formats a table that keeps separate BPI and TPI arrays, one byte per
            // head in each, found through pointers stored at byte offsets 68 and 72. Every model
            // prints generated labels here.
            int i;
            StringBuilder strLogBuilder = new StringBuilder();

            if (uiRBuffer == null) return strLogBuilder;
            if (uiRBuffer.Length == 0) return strLogBuilder;
            if (m_Hddinfo.ziData.uiNumPhyHd == 0)
            {
                strLogBuilder.Append("      Failed to obtain the numbers of head.\r\n");
                return strLogBuilder;
            }

            // bCastSwapBuffer produces the byte array, and all offsets below refer to positions in
            // its output.
            byte[] bBuffer = bCastSwapBuffer(uiRBuffer);

            // The limits must be loaded before the clamp, because the generated labels switch to
            // "Error" at these limits.
            SetTableMaxIndex();

            byte[] bTPI = new byte[m_Hddinfo.ziData.uiNumPhyHd];
            byte[] bBPI = new byte[m_Hddinfo.ziData.uiNumPhyHd];

            // Default channel table pointer
            ushort usChannelTblPointer = (ushort)((int)bBuffer[8] + (int)(bBuffer[9] << 8));

            // Only the default table pointer is range-checked. The BPI and TPI pointers read below
            // are used without any check.
            if (usChannelTblPointer > bBuffer.Length)
            {
                // This message also has no trailing newline.
                strLogBuilder.Append("      offset value out of range.");
                return strLogBuilder;
            }


            // These constants are the offsets of the pointer fields. The next two lines replace
            // them with the little-endian pointers stored at those offsets.
            ushort usBPIPointer = 68;
            // Each pointer field is two bytes long: bytes 68 and 69 hold the BPI pointer, and
            // bytes 72 and 73 hold the TPI pointer.
            ushort usTPIPointer = 72;

            // For example, bytes 68 and 69 equal to 0x00 and 0x01 give a BPI array at offset
            // 0x0100, which is 256.
            usBPIPointer = (ushort)((int)bBuffer[usBPIPointer] + (int)(bBuffer[usBPIPointer+1] << 8));                
            usTPIPointer = (ushort)((int)bBuffer[usTPIPointer] + (int)(bBuffer[usTPIPointer+1] << 8));                

            // The BPI and TPI arrays are separate, so their pointers need not be adjacent.
            for (i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                // Each head takes one byte from each array. For example, head 2 uses the bytes at
                // usBPIPointer + 2 and usTPIPointer + 2.
                bBPI[i] = bBuffer[usBPIPointer + i];                
                bTPI[i] = bBuffer[usTPIPointer + i];
                // Values are whole bytes here, so any value above a limit is clamped to that limit
                // and then printed as "Error".
                if (bTPI[i] > TPI_MAX_INDEX) { bTPI[i] = (byte)TPI_MAX_INDEX; }
                if (bBPI[i] > BPI_MAX_INDEX) { bBPI[i] = (byte)BPI_MAX_INDEX; }
            }

            // The header is written once, and one line per head follows.
            strLogBuilder.Append("  << TPI/BPI Information >>" + "\r\n");
            for (i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                strLogBuilder.Append("    Head " + i + "  =  ");
                string strBpi = "";
                string strTpi = "";
                // There is no model-type test and no table lookup here, so tpi_comment,
                // bpi_comment and pModelType have no effect on this output.
                if (bBPI[i] > BPI_MAX_INDEX - 1) { strBpi = "Error"; }
                else { strBpi = "BPI" + bBPI[i]; }
                if (bTPI[i] > TPI_MAX_INDEX - 1) { strTpi = "Error"; }
                else { strTpi = "TPI" + bTPI[i]; }
                strLogBuilder.Append("BPI : " + string.Format("{0,-11}", strBpi));   // Q37_M10 BP
                strLogBuilder.Append("TPI : " + string.Format("{0,-11}", strTpi));   // Q37_M10 BP
                // The parentheses show the clamped values, so an out-of-range byte shows up as the
                // limit itself, for example "(10/16)" for JET.
                strLogBuilder.Append("(" + bBPI[i] + "/" + bTPI[i] + ")");
                strLogBuilder.Append("\r\n");
            }


            // The builder is returned for the caller to append to its log.
            return strLogBuilder;
        }
    }
}
