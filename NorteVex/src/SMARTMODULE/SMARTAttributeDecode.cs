/*
 * Supplies the per-product attribute tables that SMART.IniAttrTable loads into AttrTBL. Each entry
 * pairs an attribute ID with a display name, the DataPos byte ranges to read from the six raw
 * bytes, and the Datacoefficient divisor that SMART_AttrRaw_Calc applies. Callers run Initialize
 * and then GetIDTable; each class here builds its whole table inside GetIDTable, and its
 * Initialize does nothing.
 */
using System;
using NorteVex.Common;

namespace NorteVex.SMARTMODULE
{
    //**********************************************************************
    /// <summary>
    /// SMART Attribute ID Table for Officinalis / Aquaria series
    /// </summary>
    //**********************************************************************
    public class SMARTAttributeDecode
    {
        /// <summary> SMART Attribute ID の固定部取得
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary> SMART Attribute ID 値のテーブル取得
        /// </summary>
        public virtual AttrTable[] GetIDTable()
        {
            // The base table holds only one default entry, so SMART's lookups match no nonzero ID:
            // names stay unset and the raw text stays "0".
            AttrTable[] attrTBL = new AttrTable[1];
            attrTBL[0] = new AttrTable();
            return attrTBL;
        }
    }

    /// <summary>
    /// SMMARTAttributeDecode()の派生クラス
    /// Brilanix - TypeF の項目設定を行う
    /// </summary>
    public class BrilanixAttributeDecode : SMARTAttributeDecode
    {
        public override void Initialize()
        {
        }

        public override AttrTable[] GetIDTable()
        {
            AttrTable[] attrTBL = new AttrTable[4];

            //==================================
            // Align (Spin Up Time)
            //==================================
            attrTBL[0] = new AttrTable();

            attrTBL[0].NumOfID = 0x03; attrTBL[0].NameOfID = "Spin Up Time    ";
            // Positions are one-based and inclusive, so {1, 2} reads raw bytes 0 and 1 as one
            // field, low byte first.
            byte[] iTmpPos = { 1, 2 };
            attrTBL[0].DataPos = iTmpPos;
            // 0x00D2 is 210, so the field prints as ulData / 210 with two decimals; e.g. raw C8 00
            // (200) gives 0.95.
            attrTBL[0].Datacoefficient = 0x00d2;

            //==================================
            // Align (Power On Hours Count)
            //==================================
            attrTBL[1] = new AttrTable();

            attrTBL[1].NumOfID = 0x09; attrTBL[1].NameOfID = "Power on Hours  ";
            byte[] iTmpPos1 = { 1, 4 };
            attrTBL[1].DataPos = iTmpPos1;
            attrTBL[1].Datacoefficient = 0x00d2;

            //==================================
            // Align (Power Cycle Count)
            //==================================
            attrTBL[2] = new AttrTable();

            attrTBL[2].NumOfID = 0x0c; attrTBL[2].NameOfID = "Power Cycle Count";
            byte[] iTmpPos2 = { 1, 4 };
            attrTBL[2].DataPos = iTmpPos2;
            attrTBL[2].Datacoefficient = 0x00d2;

            //==================================
            // Temperature (Ambient)
            //==================================
            attrTBL[3] = new AttrTable();

            attrTBL[3].NumOfID = 0x2b; attrTBL[3].NameOfID = "Ambient Temperature";
            // Three pairs make three two-byte fields: with coefficient 2, raw 64 00 C8 00 2C 01
            // prints 50.00/100.00/150.00.
            byte[] iTmpPos3 = { 1, 2, 3, 4, 5, 6 };
            attrTBL[3].DataPos = iTmpPos3;
            attrTBL[3].Datacoefficient = 0x0002;

            return attrTBL;
        }
    }


    //**********************************************************************
    /// <summary> Product Type DesktopとTypeFの差
    /// </summary>
    /// <remarks>
    /// DesktopとTypeFでは SMART Attribute に違いがある。
    /// まず１つはFUJI-TypeFは0x09(Power on Hours),0x0a(Spin Up Time),0x0c(Power Cycle)
    /// の定義が顕著というのが挙がる。これらＩＤはDesktopには存在しないのでテーブル
    /// から、これらの項目は排除。また0x2b(Ambient Temperature)が定顕著であるので
    /// テーブルから削除した
    /// </remarks>
    public class DiffDesktopTypeFAttributeDecode : SMARTAttributeDecode
    {
        public override void Initialize()
        {
        }

        public override AttrTable[] GetIDTable()
        {
            AttrTable[] attrTBL = new AttrTable[2];

            // 0x03 Spin Up Time
            attrTBL[0] = new AttrTable();
            attrTBL[0].NumOfID = 0x03; attrTBL[0].NameOfID = "Spin Up Time    ";
            byte[] iTmpPos1 = { 1, 2 };
            attrTBL[0].DataPos = iTmpPos1;
            attrTBL[0].Datacoefficient = 0x00d2;

            // 0x04 Retired Block Count
            attrTBL[1] = new AttrTable();
            attrTBL[1].NumOfID = 0x04; attrTBL[1].NameOfID = "Retired Block Count";
            byte[] iTmpPos3 = { 1, 4 };
            attrTBL[1].DataPos = iTmpPos3;
            // A coefficient of 0 prints the four-byte field as a signed integer instead of a
            // quotient; e.g. raw 05 00 00 00 prints 5.
            attrTBL[1].Datacoefficient = 0x0000;

            return attrTBL;
        }
    }
}
