/*
 * Two drive-family tables of SMART attributes, each a subclass of SMARTAttributeDecode with an
 * empty Initialize and a GetIDTable that builds a new AttrTable array on every call. Each entry
 * pairs an attribute ID (NumOfID) with a display label, a two-element DataPos of 1-based raw byte
 * positions, and a Datacoefficient. The desktop table holds the same two entries as
 * DiffDesktopTypeFAttributeDecode, and the mobile table repeats them and adds seven more, all with
 * distinct IDs. Neither class has fields, so no call order is needed.
 */
using NorteVex.Common;

namespace NorteVex.SMARTMODULE
{
    /// <summary>
    /// SMARTAttributeDecode()の派生クラス
    /// DeskTop Aquariusの項目設定を行う
    /// </summary>
    public class DeskTopAttributeDecode : SMARTAttributeDecode
    {
        /// <summary>
        /// Empty, like the base method, so GetIDTable needs no setup call before it.
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Same two entries as the desktop/TypeF difference table.
        /// </summary>
        public override AttrTable[] GetIDTable()
        {
            // The array is sized to exactly the two entries set below, so no slot is left null;
            // adding an entry means raising this size and using the next index, or the store
            // throws.
            AttrTable[] attrTBL = new AttrTable[2];

            //==================================
            // Align (Spin Up Time)
            //==================================
            attrTBL[0] = new AttrTable();
            // Every table here with ID 0x03 uses bytes 1 to 2 and coefficient 0x00d2 (210); the
            // label keeps its trailing spaces as written.
            attrTBL[0].NumOfID = 0x03; attrTBL[0].NameOfID = "Spin Up Time    ";
            byte[] iTmpPos = { 1, 2 };
            attrTBL[0].DataPos = iTmpPos;
            attrTBL[0].Datacoefficient = 0x00d2;

            //==================================
            // Align (Retired Block Count)
            //==================================
            attrTBL[1] = new AttrTable();
            attrTBL[1].NumOfID = 0x04; attrTBL[1].NameOfID = "Retired Block Count";
            byte[] iTmpPos1 = { 1, 4 };
            attrTBL[1].DataPos = iTmpPos1;
            attrTBL[1].Datacoefficient = 0x0000;

            return attrTBL;
        }
    }

    /// <summary>
    /// SMARTAttributeDecode()の派生クラス
    /// Mobileの項目設定を行う
    /// </summary>
    public class MobileAttributeDecode : SMARTAttributeDecode
    {
        public override void Initialize()
        {
        }

        public override AttrTable[] GetIDTable()
        {
            // Nine slots, each filled once at indices 0 to 8, and no two entries share an ID.
            AttrTable[] attrTBL = new AttrTable[9];

            //==================================
            // Align (Spin Up Time)
            //==================================
            attrTBL[0] = new AttrTable();

            attrTBL[0].NumOfID = 0x03; attrTBL[0].NameOfID = "Spin Up Time    ";
            byte[] iTmpPos = { 1, 2 };
            attrTBL[0].DataPos = iTmpPos;
            attrTBL[0].Datacoefficient = 0x00d2;

            //==================================
            // Retired Block Count (Start/Stop Count)
            //==================================
            attrTBL[1] = new AttrTable();

            attrTBL[1].NumOfID = 0x04; attrTBL[1].NameOfID = "Retired Block Count";
            byte[] iTmpPos1 = { 1, 4 };
            attrTBL[1].DataPos = iTmpPos1;
            attrTBL[1].Datacoefficient = 0x0000;

            //==================================
            // Power On Hours
            //==================================
            attrTBL[2] = new AttrTable();

            // Divisor 0x0258 is 600, so a raw value of 1200 prints 2.00.
            attrTBL[2].NumOfID = 0x06; attrTBL[2].NameOfID = "Power on Hours      ";
            // Of the nine entries, four carry a nonzero coefficient: 0x03 and 0xc4 at 210, this
            // one at 600, and 0xf0 at 10200; the rest use 0.
            byte[] iTmpPos2 = { 1, 4 };
            attrTBL[2].DataPos = iTmpPos2;
            attrTBL[2].Datacoefficient = 0x0258;

            //==================================
            // Temperature (Temperature Celsius)
            //==================================
            attrTBL[3] = new AttrTable();

            // Bytes 1 to 2 divided by 0xd2 (210).
            attrTBL[3].NumOfID = 0xc4; attrTBL[3].NameOfID = "Temperature Celsius";
            // ID 0xc4 reuses the span and coefficient of Spin Up Time, while the Qualenix tables
            // give the same ID a four-byte span with coefficient 0 under another label.
            byte[] iTmpPos4 = { 1, 2 };
            attrTBL[3].DataPos = iTmpPos4;
            attrTBL[3].Datacoefficient = 0x00d2;

            //==================================
            // Power Cycle Count (Power Cycle Counts)
            //==================================
            attrTBL[4] = new AttrTable();

            attrTBL[4].NumOfID = 0xc0; attrTBL[4].NameOfID = "Power Cycle Count   ";
            byte[] iTmpPos5 = { 1, 4 };
            attrTBL[4].DataPos = iTmpPos5;
            attrTBL[4].Datacoefficient = 0x0000;

            //==================================
            // Load/unload Cycle
            //==================================
            attrTBL[5] = new AttrTable();
            attrTBL[5].NumOfID = 0xc1; attrTBL[5].NameOfID = "Load/unload Cycle  ";
            byte[] iTmpPos6 = { 1, 4 };
            attrTBL[5].DataPos = iTmpPos6;
            attrTBL[5].Datacoefficient = 0x0000;

            //==================================
            // Off-line scan uncorrectable sector
            //==================================
            attrTBL[6] = new AttrTable();

            attrTBL[6].NumOfID = 0xc6; attrTBL[6].NameOfID = "Off-line scan uncorrectable sector";
            byte[] iTmpPos7 = { 1, 4 };
            attrTBL[6].DataPos = iTmpPos7;
            attrTBL[6].Datacoefficient = 0x0000;

            //==================================
            // UltraDMA CRC Errors(RAW)
            //==================================
            attrTBL[7] = new AttrTable();

            attrTBL[7].NumOfID = 0xc7; attrTBL[7].NameOfID = "UltraDMA CRC Errors";
            byte[] iTmpPos8 = { 1, 4 };
            attrTBL[7].DataPos = iTmpPos8;
            attrTBL[7].Datacoefficient = 0x0000;

            //==================================
            // Head Flying Hours
            //==================================
            attrTBL[8] = new AttrTable();

            // ID 0xf0 also appears in both Qualenix tables, where its span ends at 7 and its
            // coefficient is 9724736 instead.
            attrTBL[8].NumOfID = 0xf0; attrTBL[8].NameOfID = "Head Flying Hours";
            // Divisor 0x27d8 is 10200; this family reads all six raw bytes rather than seven
            // positions.
            byte[] iTmpPos9 = { 1, 6 };
            attrTBL[8].DataPos = iTmpPos9;
            attrTBL[8].Datacoefficient = 0x000027d8;

            // Every slot holds an entry, so a caller can read NumOfID across the whole array
            // without a null check.
            return attrTBL;
        }
    }
}
