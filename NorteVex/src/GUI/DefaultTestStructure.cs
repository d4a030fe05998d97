/*
 * Maps each entry of a per-platform list of default test sequences to a TestMode byte and back,
 * and builds the default test condition array for a chosen entry. DefaultTestStructure supplies
 * fallbacks (Unknown mode, index -1, null list, empty array), and four subclasses override all
 * four methods with their own tables. The positions of the strings from GetStructureList are the
 * indices that GetTestMode and GetTestStructure take and that GetSelectedIndex returns.
 * GetTestStructure passes a PinfoSTDTestMode value to a TestCondition.SetDefault* method. The
 * methods share no state, so they can be called in any order.
 */
using NorteVex.Common;

namespace NorteVex.GUI
{
    /// <summary>
    /// The item count (MaxTestItem) TestCondition.SetDefault* take, as Form1.SetTestCondition
    /// passes it for each sequence.
    /// </summary>
    enum PinfoSTDTestMode : byte
    {
        UDRead = 8,
        UDWRD = 9,
        SeqRead = 10,
        SeqWrt = 11,
        UDST = 12,
        RP075 = 14,
    }

    /// <summary>
    /// Base with neutral results: a caller holding this type gets no list, no mode and an empty
    /// condition array.
    /// </summary>
    class DefaultTestStructure
    {
        /// <summary>
        /// Zero-length array returned when no sequence matches, so callers get an empty array
        /// rather than null from GetTestStructure.
        /// </summary>
        protected TestConditionStruct[] DefaultStruct = new TestConditionStruct[0];

        public virtual byte GetTestMode(int iIndex) { return (byte)TestMode.Unknown; }

        /// <summary>
        /// Inverse of GetTestMode, turning a stored mode back into a list position; -1 means no
        /// position.
        /// </summary>
        public virtual int GetSelectedIndex(byte bMode, int iTargetItem)
        {
            return -1;            
        }

        /// <summary>
        /// Null here, unlike GetTestStructure's empty array, so callers of the base must check for
        /// null.
        /// </summary>
        public virtual string[] GetStructureList() { return null; }
        public virtual TestConditionStruct[] GetTestStructure(int iIndex) { return DefaultStruct; }
    }

    /// <summary>
    /// Five entries: positions 0 to 4 of GetStructureList line up with the five cases in
    /// GetTestMode, GetSelectedIndex and GetTestStructure.
    /// </summary>
    class GenericDefaultTestStructure : DefaultTestStructure
    {
        public override byte GetTestMode(int iIndex)
        {
            switch (iIndex)
            {
                case 0: return (byte)TestMode.Read;
                case 1: return (byte)TestMode.Write;
                case 2: return (byte)TestMode.WriteRead;
                case 3: return (byte)TestMode.UDSTWriteRead;
                case 4: return (byte)TestMode.MBRErase;
                // Any index outside 0 to 4, negative included, falls to STD instead of failing.
                default: return (byte)TestMode.STD;
            }
        }

        public override int GetSelectedIndex(byte bMode, int iTargetItem)
        {
            switch (bMode)
            {
                case (byte)TestMode.Read: return 0;
                case (byte)TestMode.Write: return 1;
                case (byte)TestMode.WriteRead: return 2;
                case (byte)TestMode.UDSTWriteRead: return 3;
                case (byte)TestMode.MBRErase: return 4;

                // STD is not tied to a fixed position: the caller's 1-based item number becomes a
                // 0-based position, so item 3 gives 2. Item -1 gives -1 through the explicit
                // check, and item 0 also yields -1 through the subtraction.
                case (byte)TestMode.STD:
                    if (iTargetItem == -1)
                        return -1;
                    else
                        return iTargetItem - 1;

                default: return -1;
            }
        }

        public override string[] GetStructureList()
        {
            // A new array is built on each call, so a caller may change it without affecting later
            // calls.
            string[] strList = { "Standard Sequence (STD SEQ)",
                                 "STD SEQ + Sequential Read",
                                 "STD SEQ + Sequential Write + Read",
                                 "STD SEQ + Sequential Read + Write",
                                 "STD SEQ + MBR Erase"};

            return strList;
        }

        public override TestConditionStruct[] GetTestStructure(int iIndex)
        {
            // A fresh TestCondition is made per call, so no condition data carries over between
            // calls.
            TestCondition tc = new TestCondition();
            // The result of each SetDefault* call is cast to TestConditionStruct[]; the cast
            // throws InvalidCastException if the returned object is of another type.
            switch (iIndex)
            {
                case 0:
                    return (TestConditionStruct[])tc.SetDefaultCondition((byte)PinfoSTDTestMode.UDRead);
                case 1:
                    return (TestConditionStruct[])tc.SetDefaultConditionWithSeqRdVerify((byte)PinfoSTDTestMode.SeqRead);
                case 2:
                    return (TestConditionStruct[])tc.SetDefaultConditionWithSeqWrAndRd((byte)PinfoSTDTestMode.SeqWrt);
                case 3:
                    return (TestConditionStruct[])tc.SetDefaultConditionFormatUserArea((byte)PinfoSTDTestMode.SeqWrt);
                case 4:
                    return (TestConditionStruct[])tc.SetDefaultConditionMBRErase((byte)PinfoSTDTestMode.SeqRead);
            }

            // Reached for any index outside 0 to 4, returning the shared empty array.
            return DefaultStruct;
        }
    }

    /// <summary>
    /// Two-entry table; its second mode is WRead rather than Write.
    /// </summary>
    class PalmDefaultTestStructure : DefaultTestStructure
    {
        public override byte GetTestMode(int iIndex)
        {            
            switch (iIndex)
            {
                case 0: return (byte)TestMode.Read;
                case 1: return (byte)TestMode.WRead;
                default: return (byte)TestMode.STD;
            }
        }

        /// <summary>
        /// Only Read, WRead and STD map to positions here; Write or any other mode gives -1.
        /// </summary>
        public override int GetSelectedIndex(byte bMode, int iTargetItem)
        {
            switch (bMode)
            {
                case (byte)TestMode.Read: return 0;
                case (byte)TestMode.WRead: return 1;

                case (byte)TestMode.STD:
                    if (iTargetItem == -1)
                        return -1;
                    else
                        return iTargetItem - 1;

                default: return -1;
            }
        }

        public override string[] GetStructureList()
        {
            string[] strList = { "Standard Sequence (STD SEQ)", "Sequential Read Verify + Standard Sequence" };

            return strList;
        }

        public override TestConditionStruct[] GetTestStructure(int iIndex)
        {
            TestCondition tc = new TestCondition();
            switch (iIndex)
            {
                case 0:
                    return (TestConditionStruct[])tc.SetDefaultCondition((byte)PinfoSTDTestMode.UDRead);
                case 1:
                    // Passes UDWRD, where the generic and other tables pass SeqRead to the same
                    // SetDefaultConditionWithSeqRdVerify method.
                    return (TestConditionStruct[])tc.SetDefaultConditionWithSeqRdVerify((byte)PinfoSTDTestMode.UDWRD);
            }

            // Any index other than 0 or 1 returns the empty array.
            return DefaultStruct;
        }
    }

    /// <summary>
    /// Four entries at positions 0 to 3, with FGResZone and RAPORDeposit as the modes for positions
    /// 2 and 3.
    /// </summary>
    class AppleDefaultTestStructure : DefaultTestStructure
    {
        public override byte GetTestMode(int iIndex)
        {
            switch (iIndex)
            {
                case 0: return (byte)TestMode.Read;
                case 1: return (byte)TestMode.Write;
                case 2: return (byte)TestMode.FGResZone;
                case 3: return (byte)TestMode.RAPORDeposit;
                default: return (byte)TestMode.STD;
            }
        }

        public override int GetSelectedIndex(byte bMode, int iTargetItem)
        {
            switch (bMode)
            {
                case (byte)TestMode.Read: return 0;
                case (byte)TestMode.Write: return 1;
                case (byte)TestMode.FGResZone: return 2;
                case (byte)TestMode.RAPORDeposit: return 3;

                case (byte)TestMode.STD:
                    if (iTargetItem == -1)
                        return -1;
                    else
                        return iTargetItem - 1;

                default: return -1;
            }
        }

        public override string[] GetStructureList()
        {
            // Position 2 pairs with FGResZone and SetDefaultConditionAddRepair; position 3 pairs
            // with RAPORDeposit.
            string[] strList = { "Standard Sequence (STD SEQ)",
                                 "STD SEQ + Sequential Read",
                                 "STD SEQ + RDM to PDM merge",
                                 "STD SEQ + POH Check" };                                 

            return strList;
        }

        public override TestConditionStruct[] GetTestStructure(int iIndex)
        {
            TestCondition tc = new TestCondition();
            switch (iIndex)
            {
                case 0:
                    return (TestConditionStruct[])tc.SetDefaultCondition((byte)PinfoSTDTestMode.UDRead);
                case 1:
                    return (TestConditionStruct[])tc.SetDefaultConditionWithSeqRdVerify((byte)PinfoSTDTestMode.SeqRead);
                case 2:
                    // The only use of RP075 in these tables.
                    return (TestConditionStruct[])tc.SetDefaultConditionAddRepair((byte)PinfoSTDTestMode.RP075);
                case 3:
                    // Builds the same conditions as case 0, so positions 0 and 3 differ only in
                    // the mode GetTestMode reports.
                    return (TestConditionStruct[])tc.SetDefaultCondition((byte)PinfoSTDTestMode.UDRead);
            }

            return DefaultStruct;
        }
    }

    /// <summary>
    /// Five entries whose positions 3 and 4 pair HDDLogClear and StandardRepair with the two DST
    /// log clear builders.
    /// </summary>
    class TORRITIXDefaultTestStructure : DefaultTestStructure
    {
        public override byte GetTestMode(int iIndex)
        {
            switch (iIndex)
            {
                case 0: return (byte)TestMode.Read;
                case 1: return (byte)TestMode.Write;
                // Position 2 reports UDSTWriteRead, and GetTestStructure builds it with
                // SetDefaultConditionFormatUserArea.
                case 2: return (byte)TestMode.UDSTWriteRead;
                case 3: return (byte)TestMode.HDDLogClear;
                case 4: return (byte)TestMode.StandardRepair;
                default: return (byte)TestMode.STD;
            }
        }

        /// <summary>
        /// A mode from another platform's table, such as FGResZone, falls to the default and gives
        /// -1.
        /// </summary>
        public override int GetSelectedIndex(byte bMode, int iTargetItem)
        {
            switch (bMode)
            {                
                case (byte)TestMode.Read: return 0;
                case (byte)TestMode.Write: return 1;
                case (byte)TestMode.UDSTWriteRead: return 2;
                case (byte)TestMode.HDDLogClear: return 3;
                case (byte)TestMode.StandardRepair: return 4;

                case (byte)TestMode.STD:
                    if (iTargetItem == -1)
                        return -1;
                    else
                        return iTargetItem - 1;

                default: return -1;
            }
        }

        public override string[] GetStructureList()
        {
            // Five labels in the same order as the cases in GetTestMode and GetTestStructure;
            // inserting one shifts every later position in all three methods.
            string[] strList = { "Standard Sequence (STD SEQ)", 
                                 "STD SEQ + Sequential Read",
                                 "STD SEQ + Format User Area",
                                 "STD SEQ + DST Log Clear",
                                 "STD SEQ + Standard Repair"};

                                   
            return strList;
        }

        public override TestConditionStruct[] GetTestStructure(int iIndex)
        {
            TestCondition tc = new TestCondition();
            switch (iIndex)
            {                
                case 0:
                    return (TestConditionStruct[])tc.SetDefaultCondition((byte)PinfoSTDTestMode.UDRead);
                case 1:
                    return (TestConditionStruct[])tc.SetDefaultConditionWithSeqRdVerify((byte)PinfoSTDTestMode.SeqRead);
                case 2:
                    return (TestConditionStruct[])tc.SetDefaultConditionFormatUserArea((byte)PinfoSTDTestMode.SeqWrt);
                case 3:
                    // Cases 3 and 4 both pass UDST and differ only in the TestCondition method
                    // called.
                    return (TestConditionStruct[])tc.SetDefaultConditionDSTLogClear((byte)PinfoSTDTestMode.UDST);
                case 4:
                    return (TestConditionStruct[])tc.SetDefaultConditionDSTLogClearAndFormat((byte)PinfoSTDTestMode.UDST);
            }
            // Indices other than 0 to 4 return the shared empty array.
            return DefaultStruct;
            
        }
    }
}
