/*
 * Holds SMART attribute layouts as comma-separated text rows and parses them into an AttrTable
 * array. Each derived class overrides Initialize to clear sTable and refill it with one row per
 * attribute id for one drive family, while the base Initialize only clears it. A caller picks a
 * decoder, calls Initialize, then calls GetIDTable, which walks sTable in order. GetIDTable
 * returns one entry per row holding the id, the trimmed name, up to five start-end position pairs
 * and an optional coefficient. The rows are the only state the two calls share, so GetIDTable on a
 * fresh instance returns an empty array.
 */
using System;
using System.Collections.Generic;

namespace NorteVex.SMARTMODULE
{
    /// <summary>
    /// Base decoder with no rows of its own; derived classes supply the layout text and reuse
    /// GetIDTable to parse it.
    /// </summary>
    public class SMARTAttributeDecode
    {
        /// <summary>
        /// Each row reads "id,name,range,range,range,range,range,coefficient", with every range
        /// written as "start-end" or as NA. Because the list is public, rows added here directly
        /// are parsed the same way as rows added by Initialize.
        /// </summary>
        public List<string> sTable = new List<string>();
        /// <summary>
        /// Leaves sTable empty; rows appear only once Initialize or a caller fills the list.
        /// </summary>
        public SMARTAttributeDecode()
        {

        }

        /// <summary>
        /// Clearing first means a second call on a derived class rebuilds the list rather than
        /// appending a duplicate set of rows.
        /// </summary>
        public virtual void Initialize()
        {
            this.sTable.Clear();
        }

        /// <summary>
        /// Builds one AttrTable per row of sTable, at the same index as the row. A row with fewer
        /// than eight comma fields throws IndexOutOfRangeException, and fields past the eighth are
        /// ignored. An empty sTable gives a zero-length array.
        /// </summary>
        public AttrTable[] GetIDTable()
        {
            AttrTable[] Table = new AttrTable[this.sTable.Count];
            string[] SplitWordID;
            string[] SplitWord2;

            // Both arrays are reassigned on every row and range, so these starting values are
            // never read.
            SplitWordID = new string[0];
            SplitWord2 = new string[0];

            for (int i = 0; i < this.sTable.Count; i++)
            {
                string CurrentTable = this.sTable[i];

                // The name field is split along with the numbers, so a name containing a comma
                // would shift every later field.
                SplitWordID = CurrentTable.Split(',');

                for (int j = 0; j < SplitWordID.Length; j++)
                {
                    // Trimming is what lets padded fields such as " NA" equal "NA" below, and it
                    // strips the column padding from names like "Temperature     ".
                    SplitWordID[j] = SplitWordID[j].Trim();
                }                
                                                             
                // Fields marked NA are skipped, not written, so those slots keep whatever Reset
                // leaves in them.
                Table[i].Reset();

                // Convert.ToByte throws FormatException for non-numeric text and OverflowException
                // for ids above 255.
                Table[i].NumOfID = Convert.ToByte(SplitWordID[0]);
                Table[i].NameOfID = SplitWordID[1];

                // Each of fields 2 to 6 fills a consecutive pair of DataPos slots. For example,
                // "193,Load/Unload     ,1-3,4-6, NA, NA, NA, NA" sets NumOfID 193, NameOfID
                // "Load/Unload", DataPos[0]=1, DataPos[1]=3, DataPos[2]=4 and DataPos[3]=6.
                if (SplitWordID[2] != "NA")
                {
                    // A range needs at least one dash, or reading index 1 throws. Any text after a
                    // second dash is ignored.
                    SplitWord2 = SplitWordID[2].Split('-');
                    Table[i].DataPos[0] = Convert.ToByte(SplitWord2[0]);
                    Table[i].DataPos[1] = Convert.ToByte(SplitWord2[1]);
                }
                if (SplitWordID[3] != "NA")
                {
                    SplitWord2 = SplitWordID[3].Split('-');
                    Table[i].DataPos[2] = Convert.ToByte(SplitWord2[0]);
                    Table[i].DataPos[3] = Convert.ToByte(SplitWord2[1]);
                }

                if (SplitWordID[4] != "NA")
                {
                    SplitWord2 = SplitWordID[4].Split('-');
                    Table[i].DataPos[4] = Convert.ToByte(SplitWord2[0]);
                    Table[i].DataPos[5] = Convert.ToByte(SplitWord2[1]);
                }

                if (SplitWordID[5] != "NA")
                {
                    SplitWord2 = SplitWordID[5].Split('-');
                    Table[i].DataPos[6] = Convert.ToByte(SplitWord2[0]);
                    Table[i].DataPos[7] = Convert.ToByte(SplitWord2[1]);
                }

                if (SplitWordID[6] != "NA")
                {
                    SplitWord2 = SplitWordID[6].Split('-');
                    Table[i].DataPos[8] = Convert.ToByte(SplitWord2[0]);
                    Table[i].DataPos[9] = Convert.ToByte(SplitWord2[1]);
                }

                // The coefficient is a single byte with no dash. Every row in the tables here has
                // NA in this field, so it always keeps its Reset value.
                if (SplitWordID[7] != "NA")
                {
                    Table[i].Datacoefficient = Convert.ToByte(SplitWordID[7]);
                }
            }
            // Entries follow sTable order, so callers find an attribute by matching NumOfID, not
            // by using the id as an index.
            return Table;
        }
    }

    /// <summary>
    /// Layout table selected by using this subclass; it has the most rows of the four tables.
    /// </summary>
    public class MobileAttributeDecode : SMARTAttributeDecode
    {
        /// <summary>
        /// Ids run in ascending order. Several rows use one wide range, such as "241,...,1-6",
        /// which sets only DataPos[0]=1 and DataPos[1]=6.
        /// </summary>
        public override void Initialize()
        {
            this.sTable.Clear();
            this.sTable.Add("  1,Raw Rd Err Rate ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  2,Throughput      ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  3,Spin-up time    ,1-2,5-6,5-6, NA, NA, NA");
            this.sTable.Add("  4,Start/Stop Count,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("  5,Realloc Sec Cnt ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  6,Read Chnl Margin,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  7,Seek Err Rate   ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  8,Seek time       ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  9,Power-on hours  ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add(" 10,Spin Retry Count,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add(" 11,Drv Calib RtyCnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add(" 12,Power Cycle Cnt ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("160,FFS SelfTestStat,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("161,FFS Work Count  ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("184,EndToEnd ErrDet ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("187,ReportedUncrrErr,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("188,Command time-out,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("189,High Fly Writes ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("190,Airflow temp    ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("191,Shock Sensor Cnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("192,Power-off Retrac,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("193,Load/unload Cyc ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("194,Temperature     ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("195,ECC OTF Correct ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("196,Realloc Sct Evt ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("197,Cur Pend Sec Cnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("198,Off-LScan UncSct,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("199,UDMA CRC Err Cnt ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("200,WritePreAMP Err ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("211,Spin Run Current,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("212,SSM Error Count ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("213,RRO-C ERP Cnt   ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("218,F-ROM ECC CorCnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("220,Disk shift      ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("221,G-Sense Err Rate,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("222,Loaded Hours    ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("223,Load Retry Count,1-2,3-4, NA, NA, NA, NA");
            this.sTable.Add("225,Load Cycle Count,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("226,Load-in Time    ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("227,Torq-amp Count  ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("228,Power-off Retrac,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("230,GMR Head Ampl   ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("231,HDATemp at WrCom,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("240,Head Flying Min ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("241,Total LBA Write ,1-6, NA, NA, NA, NA, NA");
            this.sTable.Add("242,Total LBA Read  ,1-6, NA, NA, NA, NA, NA");
            this.sTable.Add("251,Non-GuaTempHours,1-3,4-6, NA, NA, NA, NA");
            this.sTable.Add("252,Reported Err Cnt,1-3,4-6, NA, NA, NA, NA");
            this.sTable.Add("254,FFS Work Count  ,1-2,3-4,5-6, NA, NA, NA");
        }
    }

    /// <summary>
    /// Layout table for the DeskTop variant. It shares many ids with the Mobile table but gives
    /// some of them different ranges, such as id 9 as 1-4,5-6 in place of 1-2,3-4,5-6.
    /// </summary>
    public class DeskTopAttributeDecode : SMARTAttributeDecode
    {
        /// <summary>
        /// Row 190 uses four ranges, so it fills DataPos[0] through DataPos[7] with
        /// 1,2,3,3,4,4,5,6. Rows 213 to 216 split into a two-wide range 1-2 and a four-wide range
        /// 3-6.
        /// </summary>
        public override void Initialize()
        {
            this.sTable.Clear();
            this.sTable.Add("  1,Raw Rd Error Rat,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  2,Throughput      ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  3,Spin-up time    ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  4,Start/stop count,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("  5,Realloc Sec Cnt ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  7,Seek Err Rate   ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  8,Seek time       ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("  9,Power-on hours  ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add(" 10,Spin Retry Count,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add(" 12,Power Cycle Cnt ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("184,EndToEnd Err Cnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("187,ReportedUncrrErr,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("188,Command time-out,1-2,3-4,5-6, NA, NA, NA");
            // The single-position ranges 3-3 and 4-4 give start and end equal values, so
            // DataPos[2] and DataPos[3] are both 3, and DataPos[4] and DataPos[5] are both 4.
            this.sTable.Add("190,Airflow temp    ,1-2,3-3,4-4,5-6, NA, NA");
            this.sTable.Add("191,Shock Sensor Cnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("192,Power-off Retrac,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("193,Load Cycle Cnt  ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("194,Temperature     ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("196,Rea Sector Event,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("197,Cur Pend Sec Cnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("198,UncSctDuringScan,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("199,UDMA CRC Err Cnt,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("211,Spin Running Cur,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("213,Gr Seek Err Cnt ,1-2,3-6, NA, NA, NA, NA");
            this.sTable.Add("214,Gr Load Err Cnt ,1-2,3-6, NA, NA, NA, NA");
            this.sTable.Add("215,Gr SpinUp Err   ,1-2,3-6, NA, NA, NA, NA");
            this.sTable.Add("216,Unexp Err Cnt   ,1-2,3-6, NA, NA, NA, NA");
            this.sTable.Add("217,Unlock/Mis RdCnt,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("218,F-ROM ECC CorCnt,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("222,Loaded Hours    ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("223,Load Retry Count,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("226,Load-in Time    ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("230,GMR Head Ampl   ,1-2,3-4,5-6, NA, NA, NA");
        }
    }

    /// <summary>
    /// Attribute layout for the QualenixTypeF family.
    /// </summary>
    public class QualenixTypeFAttributeDecode : SMARTAttributeDecode
    {
        /// <summary>
        /// Most rows here have one or two ranges. Row 191 is the only row in any table with five
        /// ranges, so it fills all ten DataPos slots from DataPos[0] through DataPos[9] with
        /// 1,1,2,2,3,3,4,4,5,6.
        /// </summary>
        public override void Initialize()
        {
            this.sTable.Clear();
            this.sTable.Add("  1,Raw Rd Error Rat,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("  2,Throughput      ,1-2, NA, NA, NA, NA, NA");
            this.sTable.Add("  3,Slow Spin Up cnt,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("  4,Start/Stop Count,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("  5,Reallo. Sec Cnt ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("  7,Seek er Rate    ,1-2,3-4, NA, NA, NA, NA");
            this.sTable.Add("  8,Seek Performance,1-2, NA, NA, NA, NA, NA");
            this.sTable.Add("  9,Power-On Hours  ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add(" 10,Spin Retry      ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add(" 12,Dri Power Cycle ,1-4, NA, NA, NA, NA, NA");
            // This row reaches the last range field, so any change to the range layout must keep
            // the coefficient as the eighth field.
            this.sTable.Add("191,Shock Sence     ,1-1,2-2,3-3,4-4,5-6, NA");
            this.sTable.Add("192,Em-Retract Count,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("193,Load/Unload     ,1-3,4-6, NA, NA, NA, NA");
            this.sTable.Add("194,Tmp(CUR/MAX/MIN),1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("195,ECC On The Fly  ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("196,Reallo. Sec Evnt,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("197,Pending Sec Cnt ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("198,Off-L Scan U.S. ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("199,CRC Err Count   ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("200,Write P AMP Err ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("201,TA Error Count  ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("223,Load/Unload Rtry,1-3,4-6, NA, NA, NA, NA");
            this.sTable.Add("230,Head Fly Hours  ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("250,Rd Er Rate[R/E] ,1-2,3-4, NA, NA, NA, NA");
        }
    }

    /// <summary>
    /// Attribute layout for the QualenixAuto family. It differs from QualenixTypeF in a few ranges (ids 9,
    /// 191, 196, 197, 230) and adds id 231.
    /// </summary>
    public class QualenixAutoAttributeDecode : SMARTAttributeDecode
    {
        /// <summary>
        /// Rows 9, 196, 197 and 230 each reduce to the single range 1-4, so only DataPos[0]=1 and
        /// DataPos[1]=4 are set for them.
        /// </summary>
        public override void Initialize()
        {
            this.sTable.Clear();
            this.sTable.Add("  1,Raw Rd Error Rat,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("  2,Throughput      ,1-2, NA, NA, NA, NA, NA");
            this.sTable.Add("  3,Slow Spin Up cnt,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("  4,Start/Stop Count,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("  5,Reallo. Sec Cnt ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("  7,Seek er Rate    ,1-2,3-4, NA, NA, NA, NA");
            this.sTable.Add("  8,Seek Performance,1-2, NA, NA, NA, NA, NA");
            this.sTable.Add("  9,Power-On Hours  ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add(" 10,Spin Retry      ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add(" 12,Dri Power Cycle ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("191,Shock Sence     ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("192,Em-Retract Count,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("193,Load/Unload     ,1-3,4-6, NA, NA, NA, NA");
            this.sTable.Add("194,Tmp(CUR/MAX/MIN),1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("195,ECC On The Fly  ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("196,Reallo. Sec Evnt,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("197,Pending Sec Cnt ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("198,Off-L Scan U.S. ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("199,CRC Err Count   ,1-4,5-6, NA, NA, NA, NA");
            this.sTable.Add("200,Write P AMP Err ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("201,TA Error Count  ,1-4, NA, NA, NA, NA, NA");
            this.sTable.Add("223,Load/Unload Rtry,1-3,4-6, NA, NA, NA, NA");
            this.sTable.Add("230,Head Fly Hours  ,1-4, NA, NA, NA, NA, NA");
            // Row 231 is laid out like row 194, with three two-wide ranges filling DataPos[0]
            // through DataPos[5] with 1,2,3,4,5,6.
            this.sTable.Add("231,HDA Temp at wr  ,1-2,3-4,5-6, NA, NA, NA");
            this.sTable.Add("250,Rd Er Rate[R/E] ,1-2,3-4, NA, NA, NA, NA");
        }
    }

}
