/*
 * Two Qualenix drive-family SMART attribute tables share an abstract base whose only override is
 * an empty Initialize. QualenixTypeFAttributeDecode fills a 24-slot array by literal indices, and
 * QualenixAutoAttributeDecode fills a 31-slot array through a running index, leaving its trailing
 * slots null. Each entry carries an attribute ID, a display label, a DataPos pair of 1-based raw
 * byte positions and a Datacoefficient; three Auto entries also set a second pair in DataPos2.
 * Every GetIDTable call builds new arrays and objects, and neither class has fields, so no call
 * order is needed.
 */
using NorteVex.Common;

namespace NorteVex.SMARTMODULE
{
    /// <summary>
    /// Shared base for the Qualenix families; both subclasses supply only their own ID table.
    /// </summary>
    public abstract class QualenixAttributeDecode : SMARTAttributeDecode
    {
        /// <summary>
        /// Empty, as in SMARTAttributeDecode; because this base does not override GetIDTable, a
        /// subclass that omits it would return the base table's single default entry.
        /// </summary>
        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// Covers IDs from 0x01 up to 0xf0 in ascending order, except that the last entry goes back to
    /// 0x0c.
    /// </summary>
    public class QualenixTypeFAttributeDecode : QualenixAttributeDecode
    {
        /// <summary>
        /// Entries are looked up by ID, first match wins, so order matters only where an ID
        /// repeats.
        /// </summary>
        public override AttrTable[] GetIDTable()
        {
            //============================
            //Surface DefectTable Setting
            //============================
            AttrTable[] attrTBL = new AttrTable[24];
            // Entries use literal indices 0 to 23, so the array size above must equal the highest
            // index plus one; all 24 slots end up filled.
            attrTBL[0] = new AttrTable();

            //1
            attrTBL[0].NumOfID = 0x1; attrTBL[0].NameOfID = "Read Row Error Rate";
            // IDs 0x01, 0x02, 0x05, 0x07, 0x08, 0xbf and 0xc3 all take the full span from position
            // 1 to position 6 with coefficient 0.
            byte[] iTmpPos = { 1, 6 };
            attrTBL[0].DataPos = iTmpPos;
            attrTBL[0].Datacoefficient = 0x0000;

            //2
            attrTBL[1] = new AttrTable();
            attrTBL[1].NumOfID = 0x2; attrTBL[1].NameOfID = "Throughput Performance";
            byte[] iTmpPos1 = { 1, 6 };
            attrTBL[1].DataPos = iTmpPos1;
            attrTBL[1].Datacoefficient = 0x0000;

            //3
            attrTBL[2] = new AttrTable();
            // Bytes 1 to 2 with coefficient 0x00d2 match the desktop and mobile entries for this
            // ID, though this label is spelled differently.
            attrTBL[2].NumOfID = 0x3; attrTBL[2].NameOfID = "Spin-Up Time";
            byte[] iTmpPos2 = { 1, 2 };
            attrTBL[2].DataPos = iTmpPos2;
            attrTBL[2].Datacoefficient = 0x00d2;

            //4
            attrTBL[3] = new AttrTable();
            // ID 0x04 is labelled Start/Stop Count here but Retired Block Count in the desktop and
            // mobile tables, so the label depends on which family table is chosen.
            attrTBL[3].NumOfID = 0x4; attrTBL[3].NameOfID = "Start/Stop Count";
            byte[] iTmpPos3 = { 1, 4 };
            attrTBL[3].DataPos = iTmpPos3;
            attrTBL[3].Datacoefficient = 0x0000;

            //5
            attrTBL[4] = new AttrTable();
            // Six-byte span here, while the Auto table reads the same ID over positions 1 to 4.
            attrTBL[4].NumOfID = 0x5; attrTBL[4].NameOfID = "Reallocated Sector";
            byte[] iTmpPos4 = { 1, 6 };
            attrTBL[4].DataPos = iTmpPos4;
            attrTBL[4].Datacoefficient = 0x0000;

            //6
            attrTBL[5] = new AttrTable();
            // There is no entry for ID 0x06, unlike the mobile table, so from this index on the
            // index no longer equals the ID minus one.
            attrTBL[5].NumOfID = 0x7; attrTBL[5].NameOfID = "Seek Error Rate";
            byte[] iTmpPos5 = { 1, 6 };
            attrTBL[5].DataPos = iTmpPos5;
            attrTBL[5].Datacoefficient = 0x0000;

            //7
            attrTBL[6] = new AttrTable();
            attrTBL[6].NumOfID = 0x8; attrTBL[6].NameOfID = "Seek Time Performance";
            byte[] iTmpPos6 = { 1, 6 };
            attrTBL[6].DataPos = iTmpPos6;
            attrTBL[6].Datacoefficient = 0x0000;

            //8
            attrTBL[7] = new AttrTable();
            attrTBL[7].NumOfID = 0x9; attrTBL[7].NameOfID = "Power on Hours Count";
            byte[] iTmpPos7 = { 1, 4 };
            attrTBL[7].DataPos = iTmpPos7;
            // Divisor 0xe10 is 3600, so a raw count of 7200 prints as 2.00.
            attrTBL[7].Datacoefficient = 0xe10;

            //9
            attrTBL[8] = new AttrTable();
            attrTBL[8].NumOfID = 0xa; attrTBL[8].NameOfID = "Spin Retry Count";
            byte[] iTmpPos8 = { 1, 4 };
            attrTBL[8].DataPos = iTmpPos8;
            attrTBL[8].Datacoefficient = 0x0000;

            //10
            attrTBL[9] = new AttrTable();
            attrTBL[9].NumOfID = 0xb; attrTBL[9].NameOfID = "Calibration Retry Count";
            byte[] iTmpPos9 = { 1, 4 };
            attrTBL[9].DataPos = iTmpPos9;
            attrTBL[9].Datacoefficient = 0x0000;

            //11
            attrTBL[10] = new AttrTable();
            // First of the two entries with ID 0x0c; the other, Head Load Count, sits at index 23.
            attrTBL[10].NumOfID = 0xc; attrTBL[10].NameOfID = "Power Cycle Count";
            byte[] iTmpPos10 = { 1, 4 };
            attrTBL[10].DataPos = iTmpPos10;
            attrTBL[10].Datacoefficient = 0x0000;

            //12
            attrTBL[11] = new AttrTable();
            // IDs jump from 0x0c to 0xbf here; the IDs in between have no entry.
            attrTBL[11].NumOfID = 0xbf; attrTBL[11].NameOfID = "G-Sense Error Rate";
            byte[] iTmpPos11 = { 1, 6 };
            attrTBL[11].DataPos = iTmpPos11;
            attrTBL[11].Datacoefficient = 0x0000;

            //13
            attrTBL[12] = new AttrTable();
            // IDs 0xc0 and 0xc1 use positions 1 to 4 with coefficient 0, matching their entries in
            // the mobile and Auto tables.
            attrTBL[12].NumOfID = 0xc0; attrTBL[12].NameOfID = "Power-Off Retract Count";
            byte[] iTmpPos12 = { 1, 4 };
            attrTBL[12].DataPos = iTmpPos12;
            attrTBL[12].Datacoefficient = 0x0000;

            //14
            attrTBL[13] = new AttrTable();
            attrTBL[13].NumOfID = 0xc1; attrTBL[13].NameOfID = "Load/Unload Cycle Count";
            byte[] iTmpPos13 = { 1, 4 };
            attrTBL[13].DataPos = iTmpPos13;
            attrTBL[13].Datacoefficient = 0x0000;

            //15
            attrTBL[14] = new AttrTable();
            attrTBL[14].NumOfID = 0xc2; attrTBL[14].NameOfID = "HDA Temperature";
            // A start and end of 3 reads the single third raw byte, so only one byte is shown.
            byte[] iTmpPos14 = { 3, 3 };
            attrTBL[14].DataPos = iTmpPos14;
            attrTBL[14].Datacoefficient = 0x0000;

            //16
            attrTBL[15] = new AttrTable();
            // 0xc3 takes the full six-byte span, as it does in the Auto table.
            attrTBL[15].NumOfID = 0xc3; attrTBL[15].NameOfID = "Hardware ECC Recovered";
            byte[] iTmpPos15 = { 1, 6 };
            attrTBL[15].DataPos = iTmpPos15;
            attrTBL[15].Datacoefficient = 0x0000;

            //17
            attrTBL[16] = new AttrTable();
            // ID 0xc4 uses four bytes with coefficient 0 here, but in the mobile table it is
            // Temperature Celsius over bytes 1 to 2 with coefficient 210.
            attrTBL[16].NumOfID = 0xc4; attrTBL[16].NameOfID = "Re-Allocation Event count";
            byte[] iTmpPos16 = { 1, 4 };
            attrTBL[16].DataPos = iTmpPos16;
            attrTBL[16].Datacoefficient = 0x0000;

            //18
            attrTBL[17] = new AttrTable();
            // The Auto table gives this ID the same span plus a DataPos2 of 7 to 7; no entry in
            // this table sets DataPos2.
            attrTBL[17].NumOfID = 0xc5; attrTBL[17].NameOfID = "Currend Pending Sector Count";
            byte[] iTmpPos17 = { 1, 4 };
            attrTBL[17].DataPos = iTmpPos17;
            attrTBL[17].Datacoefficient = 0x0000;

            //19
            attrTBL[18] = new AttrTable();
            // Entries 0xc6 and 0xc7 use the same four-byte span and zero coefficient as their
            // mobile and Auto counterparts.
            attrTBL[18].NumOfID = 0xc6; attrTBL[18].NameOfID = "Off-line Scan Uncorrectable";
            byte[] iTmpPos18 = { 1, 4 };
            attrTBL[18].DataPos = iTmpPos18;
            attrTBL[18].Datacoefficient = 0x0000;

            //20
            attrTBL[19] = new AttrTable();
            attrTBL[19].NumOfID = 0xc7; attrTBL[19].NameOfID = "UltraDMA CRC Errors";
            byte[] iTmpPos19 = { 1, 4 };
            attrTBL[19].DataPos = iTmpPos19;
            attrTBL[19].Datacoefficient = 0x0000;

            //21
            attrTBL[20] = new AttrTable();
            // Two-byte span with coefficient 0x4000; the Auto table keeps both and adds a DataPos2
            // of 3 to 4, covering the next two bytes.
            attrTBL[20].NumOfID = 0xc8; attrTBL[20].NameOfID = "Thin Track Amount";
            byte[] iTmpPos20 = { 1, 2 };
            attrTBL[20].DataPos = iTmpPos20;
            // Divisor 0x4000 is 16384, so raw 0x8000 prints 2.00.
            attrTBL[20].Datacoefficient = 0x4000;

            //22
            attrTBL[21] = new AttrTable();
            attrTBL[21].NumOfID = 0xc9; attrTBL[21].NameOfID = "Thin Tracks Corrected";
            byte[] iTmpPos21 = { 1, 4 };
            attrTBL[21].DataPos = iTmpPos21;
            attrTBL[21].Datacoefficient = 0x0000;

            //23
            attrTBL[22] = new AttrTable();
            // Identical in ID, label, span and coefficient to the Auto table's 0xf0 entry, and
            // different from the mobile 0xf0 entry, which ends at position 6 with 10200.
            attrTBL[22].NumOfID = 0xf0; attrTBL[22].NameOfID = "Head Flying Hours";
            // Position 7 lies past the six raw bytes; SMART_AttrRaw_Calc indexes bDat[6] for it,
            // which throws on a six-byte array.
            byte[] iTmpPos22 = { 1, 7 };
            attrTBL[22].DataPos = iTmpPos22;
            // Divisor 0x0946340 is 9724736.
            attrTBL[22].Datacoefficient = 0x0946340;

            //24
            attrTBL[23] = new AttrTable();
            // ID 0x0c is already used above by Power Cycle Count, and lookup stops at the first
            // match, so this entry is never reached by ID.
            attrTBL[23].NumOfID = 0xc; attrTBL[23].NameOfID = "Head Load Count";
            // The span runs to position 7 like Head Flying Hours, but the coefficient is 0.
            byte[] iTmpPos23 = { 1, 7 };
            attrTBL[23].DataPos = iTmpPos23;
            attrTBL[23].Datacoefficient = 0x0000;

            // No null slots, since indices 0 to 23 are all set above.
            return attrTBL;
        }
    }

    /// <summary>
    /// Drops IDs 0x01 to 0x04 and the second 0x0c from the TypeF set and adds 0xca to 0xcd, 0xd7,
    /// 0xd8, 0xfe and 0xff, with no repeated ID.
    /// </summary>
    public class QualenixAutoAttributeDecode : QualenixAttributeDecode
    {
        /// <summary>
        /// Entries are filled through a running index j; the array size must stay at least the
        /// number of entries or the next store throws.
        /// </summary>
        public override AttrTable[] GetIDTable()
        {
            //============================
            //Surface DefectTable Setting
            //============================
            AttrTable[] attrTBL = new AttrTable[31];
            // j counts the next free slot; 26 entries are set, so slots 26 to 30 stay null.
            int j = 0;

            // Each block stores at attrTBL[j] and then advances j, so a block inserted anywhere
            // shifts later entries without renumbering them; 27 entries end up at indices 0 to 26,
            // leaving slots 27 to 30 null.
            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0x5; attrTBL[j].NameOfID = "Reallocated Sector";
            byte[] iTmpPos = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0x7; attrTBL[j].NameOfID = "Seek Error Rate";
            byte[] iTmpPos1 = { 1, 6 };
            attrTBL[j].DataPos = iTmpPos1;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0x8; attrTBL[j].NameOfID = "Seek Time Performance";
            byte[] iTmpPos2 = { 1, 6 };
            attrTBL[j].DataPos = iTmpPos2;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            // Same span and coefficient 0xe10 (3600) as the TypeF entry for ID 0x09.
            attrTBL[j].NumOfID = 0x9; attrTBL[j].NameOfID = "Power on Hours Count";
            byte[] iTmpPos3 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos3;
            attrTBL[j].Datacoefficient = 0xe10;
            j++;

            attrTBL[j] = new AttrTable();
            // Spin Retry Count and Calibration Retry Count (0x0a, 0x0b) match their TypeF entries
            // exactly.
            attrTBL[j].NumOfID = 0xa; attrTBL[j].NameOfID = "Spin Retry Count";
            byte[] iTmpPos4 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos4;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xb; attrTBL[j].NameOfID = "Calibration Retry Count";
            byte[] iTmpPos5 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos5;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            // ID 0x0c appears only once here, so Power Cycle Count is its only label.
            attrTBL[j].NumOfID = 0xc; attrTBL[j].NameOfID = "Power Cycle Count";
            byte[] iTmpPos6 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos6;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xbf; attrTBL[j].NameOfID = "G-Sense Error Rate";
            byte[] iTmpPos7 = { 1, 6 };
            attrTBL[j].DataPos = iTmpPos7;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc0; attrTBL[j].NameOfID = "Power-Off Retract Count";
            byte[] iTmpPos8 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos8;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc1; attrTBL[j].NameOfID = "Load/Unload Cycle Count";
            byte[] iTmpPos9 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos9;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc2; attrTBL[j].NameOfID = "HDA Temperature";
            // DataPos2 holds a second position pair; SMART_AttrRaw_Calc reads only DataPos, so
            // this pair is not shown by that method.
            byte[] iTmpPos10 = { 3, 3 },
                  iTmpPos10_1 = { 7, 7 };
                  
            attrTBL[j].DataPos = iTmpPos10;
            // Only three entries in this table set DataPos2 (0xc2, 0xc5, 0xc8); the others keep
            // whatever value a new AttrTable gives it.
            attrTBL[j].DataPos2 = iTmpPos10_1;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc3; attrTBL[j].NameOfID = "Hardware ECC Recovered";
            byte[] iTmpPos11 = { 1, 6 };
            attrTBL[j].DataPos = iTmpPos11;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc4; attrTBL[j].NameOfID = "Re-Allocation Event count";
            byte[] iTmpPos12 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos12;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc5; attrTBL[j].NameOfID = "Currend Pending Sector Count";
            byte[] iTmpPos13 = { 1, 4 },
                  iTmpPos13_1 = { 7, 7 };

            // Same second pair, 7 to 7, as HDA Temperature, set beside a four-byte main span.
            attrTBL[j].DataPos = iTmpPos13;
            attrTBL[j].DataPos2 = iTmpPos13_1;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc6; attrTBL[j].NameOfID = "Off-line Scan Uncorrectable";
            byte[] iTmpPos14 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos14;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc7; attrTBL[j].NameOfID = "UltraDMA CRC Errors";
            byte[] iTmpPos15 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos15;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc8; attrTBL[j].NameOfID = "Thin Track amount";
            byte[] iTmpPos16 = { 1, 2 },
                  iTmpPos16_1 = { 3, 4 };
                  
            // The main span covers positions 1 to 2 and the second pair covers the adjacent
            // positions 3 to 4, so together they reach position 4 without overlapping.
            attrTBL[j].DataPos = iTmpPos16;
            attrTBL[j].DataPos2 = iTmpPos16_1;
            // Coefficient 0x4000 (16384) matches the TypeF entry for this ID.
            attrTBL[j].Datacoefficient = 0x4000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xc9; attrTBL[j].NameOfID = "Thin Track corrected";
            byte[] iTmpPos17 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos17;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xca; attrTBL[j].NameOfID = "Data Block Reallocated Count";
            // IDs 0xca, 0xcb and 0xcc share the two-byte span 1 to 2 with coefficient 0 and exist
            // only in this table.
            byte[] iTmpPos18 = { 1, 2 };
            attrTBL[j].DataPos = iTmpPos18;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xcb; attrTBL[j].NameOfID = "Data Block Re-write Count";
            byte[] iTmpPos19 = { 1, 2 };
            attrTBL[j].DataPos = iTmpPos19;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xcc; attrTBL[j].NameOfID = "DESL Retry Count";
            byte[] iTmpPos20 = { 1, 2 };
            attrTBL[j].DataPos = iTmpPos20;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xcd; attrTBL[j].NameOfID = "Retired Reallocated Sector Count";
            // Start and end equal to 1 read the first raw byte alone.
            byte[] iTmpPos21 = { 1, 1 };
            attrTBL[j].DataPos = iTmpPos21;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xd7; attrTBL[j].NameOfID = "Disk Shift";
            // IDs 0xd7 and 0xd8 also exist only in this table; 0xd7 uses four positions and 0xd8
            // six.
            byte[] iTmpPos22 = { 1, 4 };
            attrTBL[j].DataPos = iTmpPos22;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xd8; attrTBL[j].NameOfID = "G -Sense Data";
            byte[] iTmpPos23 = { 1, 6 };
            attrTBL[j].DataPos = iTmpPos23;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xf0; attrTBL[j].NameOfID = "Head Flying Hours";
            // Placed before 0xfe and 0xff, so IDs stay ascending through the whole Auto table.
            byte[] iTmpPos24 = { 1, 7 };
            attrTBL[j].DataPos = iTmpPos24;
            attrTBL[j].Datacoefficient = 0x0946340;
            j++;

            attrTBL[j] = new AttrTable();
            // The two IDs 0xfe and 0xff close the table, and their labels are stored verbatim,
            // spelling included.
            attrTBL[j].NumOfID = 0xfe; attrTBL[j].NameOfID = "(Private) Servo Data";
            byte[] iTmpPos25 = { 1, 6 };
            attrTBL[j].DataPos = iTmpPos25;
            attrTBL[j].Datacoefficient = 0x0000;
            j++;

            attrTBL[j] = new AttrTable();
            attrTBL[j].NumOfID = 0xff; attrTBL[j].NameOfID = "(Private) Read/Write Tarabyt";
            // Bytes 1 to 3 give a 24-bit value printed as an unsigned integer because its width is
            // neither 2, 4 nor 6.
            byte[] iTmpPos26 = { 1, 3 };
            attrTBL[j].DataPos = iTmpPos26;
            // This last block does not advance j, so at return j is 26, the index of this entry;
            // an entry appended after it must first increment j, or it overwrites this one.
            attrTBL[j].Datacoefficient = 0x0000;

            // The unused trailing slots are null; a scan that walks past entry 26 and reads
            // NumOfID on one would throw.
            return attrTBL;
        }
    }
}
