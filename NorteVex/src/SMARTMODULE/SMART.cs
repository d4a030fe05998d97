/*
 * Turns raw SMART sectors into parsed structs, pass/fail results and report text. Every reader
 * takes the sector as 16-bit words held in uint slots, splits each word high byte first into a
 * byte buffer and decodes fixed offsets. The attribute and threshold readers share the ID table
 * that IniAttrTable loads into AttrTBL, and the log readers replace the shared stSLH header, which
 * callers pass back to the matching output method. Error-log parsing and classification look codes
 * up in the table SetExtErrCdTable loads from ODEX.bin. On QUALENIX drives they also send ATA
 * commands through the I/O objects the constructor stores.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Windows.Forms;

using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.SMARTMODULE
{
    /// <summary>
    /// Uses the inherited m_Hddinfo, m_diTest, m_ptAtaIO, m_alCommandLIst and SecurityLevel
    /// throughout. The product type, category and model in m_Hddinfo choose the attribute table,
    /// the failure rules, the error-log layout and the report columns.
    /// </summary>
    public class SMART : ATATestSequence.ATATests
    {
        ///==================================
        /// Member variable
        ///==================================
        /// <summary>
        /// SMART属性テーブルMaxサイズ
        /// </summary>
        private const int MAX_TABLE_INDEX = 256;

        //----------------------------------------
        // SMART Attribute Table
        //----------------------------------------
        public AttrTable[] AttrTBL;

        //----------------------------------------
        // SMART Self Test Log
        //----------------------------------------
        public stSMARTLogHeader stSLH;

        //----------------------------------------
        // SMART Error Log
        //----------------------------------------
        public ExtErrCdDetail[] ExtCdTable;

        //----------------------------------------
        public ArrayList m_alReadErrorList;

        /// <summary>
        /// These are per-category totals from the last SMARTErrorLogDividedInDetail run. That
        /// method zeroes them before counting, so nothing carries over between calls.
        /// </summary>
        public int m_cntSYSECC;
        public int m_cntWriteFault;
        public int m_cntNoProblem;
        public int m_cntServoFault;
        public int m_cntReadFault;
        public int m_cntOtherFault;

        //==============================
        //  Constructor
        //==============================
        public SMART()
        {
        }

        public SMART(HDDInfoStruct Hddinfo)
        {
            // The methods that issue drive commands use m_diTest, m_ptAtaIO and m_alCommandLIst,
            // and of these constructors only the four-argument one sets them.
            this.m_Hddinfo = Hddinfo;
        }

        public SMART(HDDInfoStruct Hddinfo, int iSecurityLevet)
        {
            // SecurityLevel 5 or above widens the self-test and error-log reports with extra
            // columns and banners.
            this.m_Hddinfo = Hddinfo;
            this.SecurityLevel = iSecurityLevet;
        }

        public SMART(DirectIO aioVal, PortInfo ptAtaIO,
                     HDDInfoStruct Hddinfo,
                     ref ArrayList alComRegisterList)
        {
            // The command-register list is handed by ref to every command object this class builds
            // later, so all of them share the caller's list.
            this.m_diTest = aioVal;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hddinfo;
            this.m_alCommandLIst = alComRegisterList;
        }

        /// <summary>
        /// ATTRIBUTE値チェック
        /// </summary>
        public byte[] CheckSMARTAttribute(stSmartAttrThresh[] Thresh, stAttrVal[] Attri)
        {
            // The result is always 30 bytes: IDs of failing attributes are packed from slot 0, and
            // zeros follow the last hit. Null inputs or arrays of unequal length return all zeros,
            // which looks the same as no failure. Thresh[i] must describe the same attribute as
            // Attri[i]; this holds when both come from the same sector slot order. Example: on
            // QUALENIX, flag 0x03, worst 10 and threshold 10 is a hit, but the BRILANIX2P5 branch
            // with the same values records nothing.
            byte[] bAttri = new byte[30];
            byte bCrErrNum = 0;

            // 引数チェック
            if (Thresh == null)
            {
                return bAttri;
            }

            if (Attri == null)
            {
                return bAttri;
            }

            if (Thresh.Length != Attri.Length)
            {
                return bAttri;
            }

            for (ushort i = 0; i < Attri.Length; i++)
            {
                // QUALENIX only flags attributes whose status bit 0 is set, and a worst value equal to
                // the threshold already counts.
                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    if ((Attri[i].StatusFlag & 0x01) == 0x01)
                    {
                        if (Attri[i].Worst <= Thresh[i].AttrThresh)
                        {
                            // Each hit takes the next free slot.
                            bAttri[bCrErrNum++] = Attri[i].IDNumber;
                        }
                    }
                }
                else if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.BRILANIX2P5)
                {
                    //----------------------------------
                    // Mobility2.5は温度を固定値でチェック
                    //----------------------------------
                    if (this.m_Hddinfo.ModelType == (int)ModelList.M_MOB_19500 ||
                        this.m_Hddinfo.ModelType == (int)ModelList.M_MOB_19900)
                    {
                        // On the two listed models, attribute 0xC2 with a worst value under 60
                        // fails on its own, even with threshold 0; e.g. worst 55 is recorded. The
                        // continue keeps the threshold test below from recording the same ID a
                        // second time.
                        if (Attri[i].IDNumber == (int)ATTRIBUTE_ID_MOBILITY.TEMPERATURE_CELSIUS_RAW &&
                            Attri[i].Worst < 60)
                        {
                            bAttri[bCrErrNum++] = Attri[i].IDNumber;
                            continue;
                        }
                    }

                    // Here the worst value must fall strictly below the threshold, unlike the QUALENIX
                    // branch.
                    if (Attri[i].Worst < Thresh[i].AttrThresh)
                    {
                        bAttri[bCrErrNum++] = Attri[i].IDNumber;
                        continue;
                    }

                }
                // Other product types never record a failing ID.
            }
            return bAttri;
        }



        /// <summary>
        /// 各メモリーファイル名読取りチェック
        /// </summary>
        public stSmartAttrThresh[] SMARTReadAttrThresh(uint[] uiDat)
        {
            // Reads 256 words (512 bytes). Entry j sits at byte 2 + 12*j, with the ID at +0 and
            // the threshold at +1; e.g. entry 1 reads bytes 14 and 15, and the 30 entries end at
            // byte 361. IniAttrTable runs before the name lookups so that AttrTBL matches the
            // current drive type.
            byte[] btAD = new byte[512];
            stSmartAttrThresh[] stSAT = new stSmartAttrThresh[30];

            // メンバー初期化
            for (int i = 0; i < 30; i++)
            {
                // Every slot is reset before filling, so slots whose sector entry is empty still
                // hold Reset's values apart from ID and threshold.
                stSAT[i].Reset();
            }

            //-------------------------
            // SMARTアトリビュートテーブル初期化
            //-------------------------
            IniAttrTable();

            //----------------------
            // 読込データのコピー
            //----------------------
            for (int i = 0; i < MAX_TABLE_INDEX; i++)
            {
                // Each word is split high byte first: 0x1234 becomes btAD[0]=0x12 and
                // btAD[1]=0x34. Bits above 16 in a uint are dropped, and uiDat must have at least
                // 256 elements.
                btAD[i * 2] = (byte)(uiDat[i] >> 8);
                btAD[i * 2 + 1] = (byte)(uiDat[i] & 0xff);
            }

            ushort IDNumberAdr = 0;
            ushort ThreshAdr = 1;
            ushort ptrAttTable = 2;
            ushort ptrMAX_ATT = 12;

            // 全アトリビュート分ループ
            for (ushort j = 0; j < 30; j++)
            {
                int atrOffset = ptrAttTable + ptrMAX_ATT * j;

                stSAT[j].IDNumber = btAD[atrOffset + IDNumberAdr];

                // 属性テーブルから、ID名を取得
                int i = 0;
                // A linear search that ends at the first table entry with ID 0 or at the end of
                // the table. An ID missing from the table leaves IDName as it was.
                while (AttrTBL[i].NumOfID != 0)
                {
                    if (AttrTBL[i].NumOfID == stSAT[j].IDNumber)
                    {
                        stSAT[j].IDName = AttrTBL[i].NameOfID;
                        break;
                    }
                    i++;
                    if (i >= AttrTBL.Length)
                    {
                        break;
                    }

                }

                // しきい値取得(10進数表記)
                stSAT[j].AttrThresh = btAD[atrOffset + ThreshAdr];

            }
            return stSAT;
        }

        /// <summary>
        /// SMARTしきい値出力
        /// </summary>
        public string SMARTAttrThreshOut(stSmartAttrThresh[] stSAT)
        {
            // Needs at least 30 entries, and slots with ID 0 are left out. Each row shows the ID
            // as three decimal digits and the threshold as two hex digits; e.g. ID 5 with
            // threshold 36 prints 005 and 24.
            string txtLog = "";
            txtLog += "       --- Threshols Log ---\r\n";
            txtLog += "       ---------------------\r\n";
            txtLog += "        ID     Thresh       \r\n";
            txtLog += "       ---------------------\r\n";

            // ID追加
            for (ushort j = 0; j < 30; j++)
            {
                if (stSAT[j].IDNumber != 0)
                {
                    txtLog += "       ";
                    txtLog += stSAT[j].IDNumber.ToString("D3") + "        ";
                    // しきい値取得(16進数表記)
                    txtLog += stSAT[j].AttrThresh.ToString("X2") + "        ";
                    txtLog += "\r\n";
                }
            }
            txtLog += " ---------------------\r\n";
            return txtLog;
        }

        /// <summary>
        /// 各メモリーファイル名読取りチェック
        /// </summary>
        public stSmartAttr SMARTReadAttrVal(uint[] uiDat, bool SupportFlag)
        {
            // Unpacks the words the same way as SMARTReadAttrThresh, then reads drive-level fields
            // at fixed byte positions and 30 twelve-byte attribute entries from byte 2. ModeStatus
            // comes from m_Hddinfo.SMARTMode, not from the sector. btSelfTestSupport keeps only
            // bit 4 of byte 367, so 0x10 gives 1 and 0x0F gives 0. IniAttrTable is reloaded
            // because both the names and the raw formatting read AttrTBL.
            byte[] btAD = new byte[512];
            stSmartAttr stSAV = new stSmartAttr();

            // メンバー変数初期化
            stSAV.Reset();

            //-------------------------
            // SMARTアトリビュートテーブル初期化
            //-------------------------
            IniAttrTable();

            //----------------------
            // 読込データのコピー
            //----------------------
            for (int i = 0; i < MAX_TABLE_INDEX; i++)
            {
                btAD[i * 2] = (byte)( uiDat[i] >> 8);
                btAD[i * 2 + 1] = (byte)(uiDat[i] & 0xff);
            }

            // SMART Mode 取得
            stSAV.ModeStatus = this.m_Hddinfo.SMARTMode;

            // Auto Save Flag
            stSAV.AutoSaveFlag = btAD[506];

            // Short-time 取得
            stSAV.ShortSTTime= btAD[372];

            // Extended-time 取得
            stSAV.ExtSTTime = btAD[373];
            // A byte 373 of 0xFF means the extended time is in bytes 375 (low) and 376 (high)
            // instead; e.g. 0x2C and 0x01 give 300.
            if (btAD[373] == 0xff)
            {
                stSAV.ExtSTTime = (ushort)((btAD[375]) + (btAD[376] << 8));
            }

            // 状態チェックポイント取得
            stSAV.STChkPoint = btAD[371];

            // 現在の自己診断実行ステータス
            stSAV.STStatus = btAD[363];

            // Self Test サポート状態
            stSAV.btSelfTestSupport = (byte)((btAD[367] >> 4) & 0x01);

            // Offsets inside each 12-byte entry: byte +2 is not read, and the raw bytes +5 through
            // +10 go into RawAtb in the order they appear.
            ushort IDNumberAdr = 0;
            ushort StatusFlagAdr = 1;
            ushort AttrValAdr = 3;
            ushort WorstAdr = 4;
            ushort RawAdr = 5;

            ushort ptrAttTable = 2;
            int Count = 0;
            ushort ptrMAX_ATT = 12;

            // 全アトリビュート分ループ
            for (ushort j = 0; j < 30; j++)
            {
                // Count always equals j, so AV slot j holds sector entry j, empty entries with ID
                // 0 included. Resetting again gives the slot a fresh six-byte RawAtb before it is
                // filled.
                stSAV.AV[Count].Reset();
                int atrOffset = ptrAttTable + ptrMAX_ATT * j;

                stSAV.AV[Count].IDNumber = btAD[atrOffset + IDNumberAdr];

                stSAV.AV[Count].StatusFlag = btAD[atrOffset + StatusFlagAdr];

                stSAV.AV[Count].AttrVal = btAD[atrOffset + AttrValAdr];

                stSAV.AV[Count].Worst = btAD[atrOffset + WorstAdr];

                // RAWデータ取得
                for (int i = 0; i < stSAV.AV[Count].RawAtb.Length; i++)
                {
                    stSAV.AV[Count].RawAtb[i] = btAD[atrOffset + RawAdr + i];
                }

                // 属性テーブルから、ID名を取得
                int k = 0;
                while (AttrTBL[k].NumOfID != 0)
                {
                    if (AttrTBL[k].NumOfID == stSAV.AV[Count].IDNumber)
                    {
                        stSAV.AV[Count].IDName = AttrTBL[k].NameOfID;
                        break;
                    }
                    k++;
                    if (k >= AttrTBL.Length)
                    {
                        break;
                    }
                }

                // Without SupportFlag, RawCalcData stays the empty string Reset set. With it,
                // SMART_AttrRaw_Calc formats the raw bytes through the AttrTBL entry for the ID.
                if (SupportFlag == true)    // 1.3の場合不実施
                {
                    // 属性テーブルから、Rawデータ計算実施
                    stSAV.AV[Count].RawCalcData = SMART_AttrRaw_Calc(stSAV.AV[Count].RawAtb, Count, stSAV.AV[Count].IDNumber);
                }
                Count++;
            }
            return stSAV;
        }

        /// <summary>
        /// 各メモリーファイル名読取りチェック
        /// </summary>
        public string SMARTAttributeValueOut(stSmartAttr stSAV, stSmartAttrThresh[] Thresh)
        {
            // The result is built by appending to a string, one header block and then one row per
            // non-empty slot. Thresh is indexed with the same i as AV, so it needs at least as
            // many entries.
            string txtLog = "";

            // ModeStatus 1 reads as DISABLE and any other value as ENABLE, while AutoSaveFlag
            // reads DISABLE only at 0.
            string stSmartMode = "";
            string stAutoSave = "";

            stAttrVal[] AV = stSAV.AV;

            //------------
            // SMART Mode
            //------------
            if (stSAV.ModeStatus == 1)
            {
                stSmartMode = "DISABLE";
            }
            else
            {
                stSmartMode = "ENABLE";
            }

            //------------
            //  Auto Save Mode
            //------------
            if (stSAV.AutoSaveFlag == 0)
            {
                stAutoSave = "DISABLE";
            }
            else
            {
                stAutoSave = "ENABLE";
            }

            // An ID of 0 in slot 0 is taken as no attribute data at all, and an empty string comes
            // back with no header.
            if (AV[0].IDNumber == 0)
            {
                return txtLog;
            }

            txtLog += "      SMART Function                   : " + stSmartMode + "\r\n";

            //------------
            //  Auto Save Mode
            //------------
            if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
            {
                // The autosave line appears only for QUALENIX drives.
                txtLog += "      Attribute Autosave Function      : " + stAutoSave + "\r\n";
            }

            txtLog += "      --- Attribute Value ---\r\n";
            txtLog += "      ------------------------------------------------------------------------\r\n";
            txtLog += "       No   Name               Stat  Thr  Atr  Wst  Raw            ***        \r\n";

            for (int i = 0; i < AV.Length; i++)
            {
                if (AV[i].IDNumber != 0)
                {
                    txtLog += "       ";
                    txtLog += AV[i].IDNumber.ToString("D3") + "  ";
                    // IDName is a string, so the '#' part of the format has no effect and only the
                    // 16-column right alignment applies. The same holds for the three-wide columns
                    // below, which receive already converted strings.
                    txtLog += String.Format("{0,16:#}", AV[i].IDName) + " :  ";
                    txtLog += String.Format("{0,3:#}", AV[i].StatusFlag.ToString("X2")) + "  ";
                    txtLog += String.Format("{0,3:#}", Thresh[i].AttrThresh.ToString("")) + "  ";
                    txtLog += String.Format("{0,3:#}", AV[i].AttrVal.ToString("")) + "  ";
                    txtLog += String.Format("{0,3:#}", AV[i].Worst.ToString("")) + "  ";
                    // The six raw bytes print as hex in stored order with no separator; e.g. 05 00
                    // 00 00 00 00 gives 050000000000.
                    for (int j = 0; j < AV[i].RawAtb.Length; j++)
                    {
                        txtLog += AV[i].RawAtb[j].ToString("X2");
                    }

                    //----------------------------
                    // 1.3無しの場合はRaw計算結果は表示しない
                    //----------------------------
                    if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                    {
                        // RawCalcData is shown only for QUALENIX. Other types print empty
                        // parentheses even when SMARTReadAttrVal computed a value.
                        txtLog += "   ( " + AV[i].RawCalcData.ToString() + " ) ";
                    }
                    else
                    {
                        txtLog += "   (  ) ";
                    }

                    txtLog += "\r\n";
                }
            }

            return txtLog;
        }

        /// <summary>
        /// SMARTStdLog出力
        /// </summary>
        public string SMARTAttrStdLogOut(stSmartAttr stSAV, stSmartAttrThresh[] Thresh)
        {
            // Only slot 0 is checked for emptiness, and each ID below is found by searching the
            // whole AV array. BitConverter uses the machine's byte order; on a little-endian
            // machine, raw bytes 10 0E 00 00 read as 3600.
            string txtLog = "";

            stAttrVal[] AV = stSAV.AV;

            if (AV[0].IDNumber == 0)
            {
                txtLog = "      SMART Attribute Read Error!\r\n";
                return txtLog;
            }

            // An ID that is absent reads as all-zero raw bytes.
            uint Power_On_Hours = BitConverter.ToUInt32(GetRawAtbOrZero(0x09, AV), 0);
            uint Power_Cycle_Counts = BitConverter.ToUInt32(GetRawAtbOrZero(0x0c, AV), 0);
            uint Number_Of_Start_Stop = BitConverter.ToUInt32(GetRawAtbOrZero(0x04, AV), 0);
            // The temperatures are signed 16-bit values from raw bytes 2-3 and 4-5 of ID 0xC2;
            // e.g. 2A 00 reads as 42 and FF FF as -1.
            short max_Temper = BitConverter.ToInt16(GetRawAtbOrZero(0xc2, AV), 2);
            short min_Temper = BitConverter.ToInt16(GetRawAtbOrZero(0xc2, AV), 4);
            // The G-sense and CRC counts take raw bytes 4-5 of their IDs, so the first four raw
            // bytes do not affect them.
            uint G_error_count = BitConverter.ToUInt16(GetRawAtbOrZero(0xbf, AV), 4);
            ushort UDMA_CRCErr_count = BitConverter.ToUInt16(GetRawAtbOrZero(0xc7, AV), 4);
            // The load count is built by hand from the first three raw bytes of ID 0xC1, low byte
            // first; e.g. 10 27 00 gives 10000.
            uint load_count = 0;
            load_count += GetRawAtbOrZero(0xc1, AV)[0];
            load_count += (uint)GetRawAtbOrZero(0xc1, AV)[1] << 8;
            load_count += (uint)GetRawAtbOrZero(0xc1, AV)[2] << 16;

            //------------
            //  Power On Hours
            //------------
            uint out_Power_On_Hours = Power_On_Hours / 60;
            // The printed value is the raw ID 9 count divided by 60 with the remainder dropped;
            // e.g. raw 3659 prints 60.
            txtLog += "      Power on hours                : " + out_Power_On_Hours.ToString("") + "\r\n";


            //------------
            //  Power Cycle Counts
            //------------
            txtLog += "      Power cycle count             : " + Power_Cycle_Counts.ToString("") + "\r\n";

            //------------
            //  Start Stop Counts
            //------------
            txtLog += "      Start/stop count              : " + Number_Of_Start_Stop.ToString("") + "\r\n";

            //------------
            //  Load Counts
            //------------
            txtLog += "      Load count                    : " + load_count.ToString("") + "\r\n";

            //------------
            //  UDMA CRC Err Counts
            //------------
            txtLog += "      CRC error count               : " + UDMA_CRCErr_count.ToString("") + "\r\n";

            //------------
            //  HDD Highest during poweron
            //------------
            txtLog += "      Highest Temperature (deg)     : " + max_Temper.ToString("") + "\r\n";

            //------------
            //  HDD Lowest during poweron
            //------------
            txtLog += "      Lowest Temperature (deg)      : " + min_Temper.ToString("") + "\r\n";

            //------------
            //  G-sense Error Counts
            //------------
            txtLog += "      G-sense error count           : " + G_error_count.ToString("") + "\r\n";

            return txtLog;
        }

        /// <summary>
        /// Returns the index of the first slot whose ID matches, or -1 when none does. The array is
        /// only read, despite the ref. Asking for ID 0 returns the first empty slot.
        /// </summary>
        public int GetAttributeIndex(byte bID, ref stAttrVal[] stSRAV)
        {
            int iIndex = -1;
            for (int i = 0; i < stSRAV.Length; i++)
            {
                if (stSRAV[i].IDNumber == bID)
                {
                    iIndex = i;
                    break;
                }
            }
            return iIndex;
        }

        /// <summary>
        /// Returns the raw bytes of the given ID, or six zero bytes when there is none.
        /// </summary>
        private byte[] GetRawAtbOrZero(byte bID, stAttrVal[] AV)
        {
            // On a hit, the stored array itself is returned, not a copy, so writing to the result
            // changes the attribute. On a miss, a new zero array is made on every call.
            int iIndex = this.GetAttributeIndex(bID, ref AV);
            if (iIndex < 0)
            {
                return new byte[6];
            }
            return AV[iIndex].RawAtb;
        }

        /// <summary>
        ///  SMARTアトリビューとテーブル初期化
        /// </summary>
        public void IniAttrTable()
        {
            // SMARTAttributeDecodeのインスタンス生成
            AttrTBL = new AttrTable[60];

            // Product types other than QUALENIX and BRILANIX2P5 keep the base table, whose only entry
            // has ID 0.
            SMARTAttributeDecode oSmartAtrDecode = new SMARTAttributeDecode();
            // QUALENIX uses the auto-mobility decoder only for category SLA_AUTO_MOBILITY and the
            // Type F decoder for every other category. BRILANIX2P5 uses the mobile decoder for
            // categories 8 and 16 and the desktop decoder otherwise. Whichever decoder is chosen,
            // AttrTBL ends up as its GetIDTable result, so the 60-slot array allocated at the
            // start never outlives the call.
            if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
            {
                if (this.m_Hddinfo.Category == (int)ModelProductCategory.SLA_AUTO_MOBILITY)
                {
                    oSmartAtrDecode = new QualenixAutoAttributeDecode();
                }
                else
                {
                    oSmartAtrDecode = new QualenixTypeFAttributeDecode();
                }
            }
            else if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.BRILANIX2P5)
            {
                if (this.m_Hddinfo.Category == 8 ||
                    this.m_Hddinfo.Category == 16)
                {
                    oSmartAtrDecode = new MobileAttributeDecode();
                }
                else
                {
                    oSmartAtrDecode = new DeskTopAttributeDecode();
                }
            }
            //----------------
            // SMARTAttributeDecodeのデータ設定
            //----------------
            oSmartAtrDecode.Initialize();
            // Table設定
            AttrTBL = oSmartAtrDecode.GetIDTable();
        }



        /// <summary>
        /// 属性テーブルと読込結果からRAW用データ取得
        /// </summary>
        public string SMART_AttrRaw_Calc(byte[] bDat, int iindex, byte bIDNumber)
        {
            // Formats the raw bytes of one attribute through its AttrTBL entry and returns "0"
            // when the ID is 0 or is not in the table. The entry is found by ID, so AttrTBL must
            // already hold the current drive's table from IniAttrTable.
            ulong ulData = 0;
            double dCrnt = 0;
            string strMsg = "0";

            if (bIDNumber == 0)
            {
                return strMsg;
            }

            // 現在のアトリビュートデータ + 過去アトリビュートデータ
            int iBa = 0;
            for (int i = 0; i < 6; i++)
            {
                iBa += bDat[i];
            }

            int Index = 0;
            bool blMatch = false;
            // Index moves in step with i; a null slot in the Qualenix auto table throws here if the ID
            // is not found first.
            for (int i = 0; i < AttrTBL.Length; i++)
            {
                if (AttrTBL[Index].NumOfID == bIDNumber)
                {
                    blMatch = true;
                    break;
                }
                Index++;
            }

            if (blMatch == false)
            {
                return strMsg;
            }

            if (AttrTBL[Index].NumOfID == 0)
            {
                return strMsg;
            }

            if (AttrTBL[Index].NumOfID != bIDNumber)
            {
                return strMsg;
            }


            //===============================
            // 計算実施
            //===============================
            int iCount = 0;
            strMsg = "";
            // DataPos holds pairs of one-based, inclusive byte positions into the six raw bytes,
            // and each pair makes one field; a pair of two zeros is skipped. A slash goes before
            // every field except one from the first pair, so {1,2,3,4,5,6} gives three two-byte
            // fields joined as a/b/c.
            for (iCount = 0; iCount < AttrTBL[Index].DataPos.Length / 2; iCount++)
            {
                int iDataPos = AttrTBL[Index].DataPos[iCount * 2];
                int iDataPos2 = AttrTBL[Index].DataPos[iCount * 2 + 1];

                int iBytes = iDataPos2 - iDataPos + 1;

                if (iDataPos > 0 || iDataPos2 > 0)
                {
                    //==========================
                    //座標指定が範囲内の場合実施
                    //==========================
                    // ULONG変数(min64bit)を初期化
                    ulData = 0;
                    // 計算結果
                    dCrnt = 0;

                    if (iCount != 0)
                    {
                        strMsg += "/";
                    }

                    // RAW情報取得
                    int iCalc = 0;
                    // Bytes are combined low byte first: for the pair (1,4) and raw bytes 10 0E 00
                    // 00, ulData becomes 0x0E10 = 3600.
                    for (int i = 0; i < iBytes; i++)
                    {
                        ulData += (ulong)bDat[iDataPos - 1] << 8 * iCalc;
                        iDataPos++;
                        iCalc++;
                    }

                    // 除算係数 0x0:10進数 
                    if (AttrTBL[Index].Datacoefficient == 0x0)
                    {
                        // A coefficient of 0 prints a plain integer. Two- and four-byte fields
                        // pass through signed casts, so FF FF prints -1; other widths print the
                        // value unsigned.
                        if (iBytes == 0x2)
                        {
                            strMsg += (short)ulData;
                        }
                        else if (iBytes == 0x4)
                        {
                            strMsg += (int)ulData;
                        }
                        else if (iBytes == 0x6)
                        {
                            strMsg += (long)ulData;
                        }
                        else
                        {
                            strMsg += ulData;
                        }
                    }
                    else
                    {
                        // Any nonzero coefficient divides the field and prints two decimals; e.g.
                        // coefficient 0x00D2 (210) and raw 3600 give 17.14.
                        double coef = AttrTBL[Index].Datacoefficient;
                        if (coef == 0.0)
                        {
                            coef = 1.0;
                        }

                        dCrnt = ulData / coef;
                        strMsg += dCrnt.ToString("0.00");

                    }
                }
            }
            return strMsg;
        }

        /// <summary>
        /// Self testのスタティックチェック
        /// </summary>
        public byte CheckSelfTestLog(stSelfTestLog[] stSSTL)
        {
            // Returns 1 at the first entry whose status high nibble is not 0x00, 0x10 or 0x20;
            // otherwise it returns 0. The in-progress nibble 0xF0 fails unless the test number is
            // 0x50, the one value CheckVenderSpecificTest accepts. All-zero slots pass, because
            // status 0x00 counts as success. Example: status 0x74 fails on nibble 0x70, while 0xF5
            // with test 0x50 is skipped.
            byte blStatic = 0;        // 0:Pass 1:NG
            for (int j = 0; j < stSSTL.Length; j++)
            {
                if ((stSSTL[j].ExecStatus & 0xf0) == 0xf0)
                {
                    //===========================
                    // て-るばーたフォーマット処理中は正常で返す処理追加
                    //===========================
                    if (CheckVenderSpecificTest(stSSTL[j].TestNumber) == false)
                    {
                        blStatic = 1;
                        break;
                    }
                    continue;
                }
                if ((stSSTL[j].ExecStatus & 0xf0) != 0x00 &&
                    (stSSTL[j].ExecStatus & 0xf0) != 0x10 &&
                    (stSSTL[j].ExecStatus & 0xf0) != 0x20)
                {
                    blStatic = 1;
                    break;
                }
            }
            return blStatic;
        }

        /// <summary>
        /// メーカー独自のテストコードが判定対象を確認
        /// </summary>
        private bool CheckVenderSpecificTest(byte bTestNumber)
        {
            // Returns true only for test number 0x50; every other value, listed or not, gives
            // false.
            bool blReturn = false;

            byte btTestID = bTestNumber;
            switch (btTestID)
            {
                case (byte)0x00:
                case (byte)0x01:
                case (byte)0x02:
                case (byte)0x04:
                case (byte)0x81:
                case (byte)0x82:
                case (byte)0x84:
                    blReturn = false;
                    break;

                case (byte)0x50:
                    blReturn = true;
                    break;

                case (byte)0x03:
                case (byte)0x83:
                default:
                    blReturn = false;
                    break;
            }

            return blReturn;
        }

        /// <summary>
        /// read failureのみチェック
        /// </summary>
        public byte CheckReadElementFailureOnly(ref stSelfTestLog[] stSSTL)
        {
            // Unlike CheckSelfTestLog, nibble 0x70 also passes here, and 0xF0 gets no exception,
            // so an in-progress entry fails. The method returns 1 at the first entry with any
            // other nibble.
            byte blStatic = 0;        // 0:Pass 1:NG
            for (int j = 0; j < stSSTL.Length; j++)
            {
                if ((stSSTL[j].ExecStatus & 0xf0) != 0x00 &&
                    (stSSTL[j].ExecStatus & 0xf0) != 0x10 &&
                    (stSSTL[j].ExecStatus & 0xf0) != 0x20 &&
                    (stSSTL[j].ExecStatus & 0xf0) != 0x70)
                {
                    blStatic = 1;
                    break;
                }
            }
            return blStatic;
        }

        /// <summary>
        /// 各メモリーファイル名読取りチェック
        /// </summary>
        public stSelfTestLog[] SMARTReadLogSec(uint[] uiDat, int DevFlag)
        {
            // Parses 21 entries of 24 bytes from byte 2: entry j starts at 2 + 24*j, and the last
            // one ends at byte 505. The header pointer is byte 508. The shared stSLH is replaced
            // here, and callers pass it to SMARTSelfTestLogOut or SMARTSelfTestLogLatestOut.
            byte[] btAD = new byte[512];
            stSLH = new stSMARTLogHeader();
            stSelfTestLog[] stSSTL = new stSelfTestLog[21];

            //----------------------
            // 読込データのコピー
            //----------------------
            for (int i = 0; i < MAX_TABLE_INDEX; i++)
            {
                btAD[i * 2] = (byte)(uiDat[i] >> 8);
                btAD[i * 2 + 1] = (byte)(uiDat[i] & 0xff);
            }

            //-----------
            // pointer
            //-----------
            stSLH.Pointer = btAD[508];
            stSLH.ErrorCount = 0;

            ushort PtrLogHead = 2;

            int EntryCnt = 0;
            ushort PtrEntry = 24;
            ushort TestNumberOffset = 0;

            // Self-test log ( 21 10htr)
            for (ushort j = 0; j < 21; j++)
            {
                // 2:Self-test log offset, 24:18h bytes
                int iLogOffset = PtrLogHead + (PtrEntry * j);

                // ID, DATA取得
                stSSTL[EntryCnt].Reset();

                // 01: Self-test number--------------------------------
                stSSTL[EntryCnt].TestNumber = btAD[iLogOffset + TestNumberOffset];

                // 02: Self-test execute status ------------------------
                stSSTL[EntryCnt].ExecStatus = btAD[iLogOffset + TestNumberOffset + 0x01];
                // 実施結果取得
                stSSTL[EntryCnt].ExecStatMsg = GetSelfTestExecStat(stSSTL[EntryCnt].ExecStatus, stSSTL[EntryCnt].TestNumber);

                // 03-04: Self-test execute time------------------------
                stSSTL[EntryCnt].PowerOnHours = btAD[iLogOffset + TestNumberOffset + 0x02] + ((uint)(btAD[iLogOffset + TestNumberOffset + 0x03]) << 8);

                // 05: Self-test failure checkpoint-------------------
                stSSTL[EntryCnt].FailuerChkPoint = btAD[iLogOffset + TestNumberOffset + 0x04];

                // GetSelfTestCheckPoint returns an empty string for every value, so
                // FailChkPointName is always empty.
                stSSTL[EntryCnt].FailChkPointName = GetSelfTestCheckPoint(stSSTL[EntryCnt].FailuerChkPoint);

                // 06-09: Self-test failure lba access---------------------
                stSSTL[EntryCnt].LBAofFailure = btAD[iLogOffset + TestNumberOffset + 0x05];
                // The LBA is four bytes, low byte first: 78 56 34 12 give 0x12345678. The
                // first-error LBA below is built the same way.
                stSSTL[EntryCnt].LBAofFailure += (uint)btAD[iLogOffset + TestNumberOffset + 0x06] << 8;
                stSSTL[EntryCnt].LBAofFailure += (uint)btAD[iLogOffset + TestNumberOffset + 0x07] << 16;
                stSSTL[EntryCnt].LBAofFailure += (uint)btAD[iLogOffset + TestNumberOffset + 0x08] << 24;

                // 0x0a Error status
                stSSTL[EntryCnt].ErrStatus = btAD[iLogOffset + TestNumberOffset + 0x09];

                // 0x0b Extended Erorr Status
                stSSTL[EntryCnt].ExtErrCode = btAD[iLogOffset + TestNumberOffset + 0x0a];

                // LBA of first error
                stSSTL[EntryCnt].LBAofErrSec = btAD[iLogOffset + TestNumberOffset + 0x0b];
                stSSTL[EntryCnt].LBAofErrSec += (uint)btAD[iLogOffset + TestNumberOffset + 0x0c] << 8;
                stSSTL[EntryCnt].LBAofErrSec += (uint)btAD[iLogOffset + TestNumberOffset + 0x0d] << 16;
                stSSTL[EntryCnt].LBAofErrSec += (uint)btAD[iLogOffset + TestNumberOffset + 0x0e] << 24;

                // Physical Cyl Number
                stSSTL[EntryCnt].PhyCyl = btAD[iLogOffset + TestNumberOffset + 0x0f];
                // Cylinder and sector are two bytes each, low byte first; head and loop count are
                // single bytes, and byte +0x15 is not decoded.
                stSSTL[EntryCnt].PhyCyl += (ushort)(btAD[iLogOffset + TestNumberOffset + 0x10] << 8);

                // Physical Head Number
                stSSTL[EntryCnt].PhyHead = btAD[iLogOffset + TestNumberOffset + 0x11];

                // Physical Sector Number
                stSSTL[EntryCnt].PhySec = btAD[iLogOffset + TestNumberOffset + 0x12];
                stSSTL[EntryCnt].PhySec += (ushort)(btAD[iLogOffset + TestNumberOffset + 0x13] << 8);

                // Loop count
                stSSTL[EntryCnt].LoopCnt = btAD[iLogOffset + TestNumberOffset + 0x14];

                // Servo Error Code
                stSSTL[EntryCnt].ServoErrCode = btAD[iLogOffset + TestNumberOffset + 0x16];

                // vendor specific area
                for (int i = 0; i < 0xf; i++)
                {
                    // The vendor area copies the 15 bytes from +9 to +23 of the entry, so it
                    // overlaps the decoded error, LBA, CHS, loop and servo fields. VendorSpecArea
                    // must already hold at least 15 bytes.
                    stSSTL[EntryCnt].VendorSpecArea[i] = btAD[iLogOffset + TestNumberOffset + 0x09 + i];
                }

                // EntryCnt always equals j, so slot j of the result is log entry j.
                EntryCnt++;
            }

            return stSSTL;
        }

        /// <summary>
        /// stSMARTErrLog出力
        /// </summary>
        public string SMARTSelfTestLogOut(stSelfTestLog[] stSSTL, stSMARTLogHeader stSLH)
        {
            string StateMark;
            string txtLog = "";
            int Count;

            // Pointer 0 means no log. Otherwise Pointer counts from one, and the row at index
            // Pointer-1 gets #### markers on all three of its lines; e.g. Pointer 3 marks the
            // third row and numbers it #03#. Printing stops at the first entry whose test number
            // is 0.
            if (stSLH.Pointer == 0)
            {
                txtLog += "      No Self Test Log\r\n";
                return txtLog;
            }

            // SMART SelfTestLogレポート
            if (SecurityLevel >= 5)
            {
                // At level 5 or above, QUALENIX drives get the decoded error columns and other
                // types a 15-byte vendor hex dump. Lower levels see only test, status, hours,
                // checkpoint and LBA.
                txtLog += " +------------------------------------------------------------------------------+\r\n";
                txtLog += " |               SMART Self Test Log Information ( Address 06h )                |\r\n";
                txtLog += " +------------------------------------------------------------------------------+\r\n";
                txtLog += " ------------------------------------------------------------------------------------\r\n";

                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog += " NO. TST STS Time Stamp    CHK LBA       ERG EEC LBA       PHY C-H-SKN   LPC  SVE Rvd\r\n";
                    txtLog += " --  --- --- ------------- --- --------- --- --- --------- ------------- ---- --- ---\r\n";
                }
                else
                {
                    txtLog += " NO. TST STS Time Stamp    CHK LBA                         Vendor Specific Bytes(HEX)\r\n";
                    txtLog += " --  --- --- ------------- --- --------- --------------------------------------------\r\n";
                }
            }
            else
            {
                txtLog += " NO. TST STS Time Stamp    CHK LBA       \r\n";
                txtLog += " --  --- --- ------------- --- --------- \r\n";
            }

            // 表示
            for (Count = 0; Count < 21; Count++)
            {
                if (stSSTL[Count].TestNumber == 0x00)
                {
                    break;
                }
                StateMark = "     ";
                if (Count == stSLH.Pointer - 1)
                {
                    StateMark = "#### ";
                }
                txtLog += StateMark;
                // These arguments are already strings, so the '00' and '0' parts of the formats
                // have no effect and only the widths apply. The hours column is the exception: it
                // formats a number right-aligned in ten places.
                txtLog += String.Format("{0,2:00}", stSSTL[Count].TestNumber.ToString("X2")) + "h ";
                txtLog += String.Format("{0,2:00}", stSSTL[Count].ExecStatus.ToString("X2")) + "h ";
                txtLog += String.Format("{0,10:0}", stSSTL[Count].PowerOnHours) + " hr ";
                txtLog += String.Format("{0,2:00}", stSSTL[Count].FailuerChkPoint.ToString("X2")) + "h ";
                txtLog += String.Format("{0,8:0}", stSSTL[Count].LBAofFailure.ToString("X")) + "h ";
                if (SecurityLevel >= 5)
                {
                    if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                    {
                        txtLog += String.Format("{0,2:00}", stSSTL[Count].ErrStatus.ToString("X2")) + "h ";
                        txtLog += String.Format("{0,2:00}", stSSTL[Count].ExtErrCode.ToString("X2")) + "h ";
                        txtLog += String.Format("{0,8:0}", stSSTL[Count].LBAofErrSec.ToString("X")) + "h ";
                        txtLog += String.Format("{0,5:0}", stSSTL[Count].PhyCyl) + "-";
                        txtLog += String.Format("{0,2:0}", stSSTL[Count].PhyHead) + "-";
                        txtLog += String.Format("{0,4:0}", stSSTL[Count].PhySec) + " ";
                        txtLog += String.Format("{0,4:00}", stSSTL[Count].LoopCnt.ToString("X4")) + " ";
                        txtLog += String.Format("{0,2:00}", stSSTL[Count].ServoErrCode.ToString("X2")) + "h ";
                        // The Rvd column shows VendorSpecArea[14], which is byte +23 of the entry.
                        txtLog += String.Format("{0,2:00}", stSSTL[Count].VendorSpecArea[14].ToString("X2")) + "h ";
                    }
                    else
                    {
                        // Vendor bytes print in groups of four joined by '-', with spaces inside
                        // each group and nothing after the last; e.g. 01 02 03 04-05 06 07 08-09
                        // 0A 0B 0C-0D 0E 0F.
                        for (int i = 0; i < 15; i++)
                        {
                            txtLog += stSSTL[Count].VendorSpecArea[i].ToString("X2");
                            if (i == 3 || i == 7 || i == 11)
                            {
                                txtLog += "-";
                            }
                            else if (i != 14)
                            {
                                txtLog += " ";
                            }
                        }
                    }
                }
                txtLog += "\r\n";

                // Row numbers are one-based display counts, printed with two digits.
                int iNo = (Count + 1);
                if (Count == stSLH.Pointer - 1)
                {
                    txtLog += "#" + iNo.ToString("D2") + "# ";
                }
                else
                {
                    txtLog += " " + iNo.ToString("D2") + "  ";
                }
                txtLog += "***" + GetSelfTestName(stSSTL[Count].TestNumber);
                txtLog += "\r\n";

                if (Count == stSLH.Pointer - 1)
                {
                    txtLog += "#### ";
                }
                else
                {
                    txtLog += "     ";
                }
                // The status line is the ExecStatMsg text decoded during SMARTReadLogSec.
                txtLog += stSSTL[Count].ExecStatMsg;
                txtLog += "\r\n";
                if (SecurityLevel >= 5)
                {
                    if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                    {
                        txtLog += " --  --- --- ------------- --- --------- --- --- --------- ------------- ---- --- ---\r\n";
                    }
                    else
                    {
                        txtLog += " --  --- --- ------------- --- --------- --------------------------------------------\r\n";
                    }
                }
                else
                {
                    txtLog += " --  --- --- ------------- --- --------- \r\n";
                }
            }
            return txtLog;
        }

        /// <summary>
        /// stSMARTErrLog出力
        /// </summary>
        public string SMARTSelfTestLogLatestOut(stSelfTestLog[] stSSTL, stSMARTLogHeader stSLH)
        {
            string txtLog = "";
            uint Count;

            // Prints only the entry the pointer names, at index Pointer-1, so Pointer must lie
            // between 1 and the array length (21 from SMARTReadLogSec). Unlike the full report,
            // the banner always prints here, and SecurityLevel decides only the extra columns.
            if (stSLH.Pointer == 0)
            {
                txtLog += "      No Self Test Log\r\n";
                return txtLog;
            }

            Count = stSLH.Pointer - 1;

            // SMART SelfTestLogレポート
            txtLog += " +------------------------------------------------------------------------------+\r\n";
            txtLog += " |               SMART Self Test Log Information ( Address 06h )                |\r\n";
            txtLog += " +------------------------------------------------------------------------------+\r\n";
            txtLog += " --------------------------------------------------------------------------------\r\n";

            if (SecurityLevel >= 5)
            {
                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog += " TST STS Time Stamp    CHK LBA       ERG EEC LBA       PHY C-H-SKN   LPC  SVE Rvd\r\n";
                    txtLog += " --- --- ------------- --- --------- --- --- --------- ------------- ---- --- ---\r\n";
                }
                else
                {
                    txtLog += " TST STS Time Stamp    CHK LBA                         Vendor Specific Bytes(HEX)\r\n";
                    txtLog += " --- --- ------------- --- --------- --------------------------------------------\r\n";
                }
            }
            else
            {
                txtLog += " TST STS Time Stamp    CHK LBA       \r\n";
                txtLog += " --- --- ------------- --- --------- \r\n";
            }

            // 表示
            txtLog += " ";
            txtLog += String.Format("{0,2:00}", stSSTL[Count].TestNumber.ToString("X2")) + "h ";
            txtLog += String.Format("{0,2:00}", stSSTL[Count].ExecStatus.ToString("X2")) + "h ";
            txtLog += String.Format("{0,10:0}", stSSTL[Count].PowerOnHours) + " hr ";
            txtLog += String.Format("{0,2:00}", stSSTL[Count].FailuerChkPoint.ToString("X2")) + "h ";
            txtLog += String.Format("{0,8:0}", stSSTL[Count].LBAofFailure.ToString("X")) + "h ";
            if (SecurityLevel >= 5)
            {
                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog += String.Format("{0,2:00}", stSSTL[Count].ErrStatus.ToString("X2")) + "h ";
                    txtLog += String.Format("{0,2:00}", stSSTL[Count].ExtErrCode.ToString("X2")) + "h ";
                    txtLog += String.Format("{0,8:0}", stSSTL[Count].LBAofErrSec.ToString("X")) + "h ";
                    txtLog += String.Format("{0,5:0}", stSSTL[Count].PhyCyl) + "-";
                    txtLog += String.Format("{0,2:0}", stSSTL[Count].PhyHead) + "-";
                    txtLog += String.Format("{0,4:0}", stSSTL[Count].PhySec) + " ";
                    txtLog += String.Format("{0,4:00}", stSSTL[Count].LoopCnt.ToString("X4")) + " ";
                    txtLog += String.Format("{0,2:00}", stSSTL[Count].ServoErrCode.ToString("X2")) + "h ";
                    txtLog += String.Format("{0,2:00}", stSSTL[Count].VendorSpecArea[14].ToString("X2")) + "h ";
                }
                else
                {
                    for (int i = 0; i < 15; i++)
                    {
                        txtLog += stSSTL[Count].VendorSpecArea[i].ToString("X2");
                        if (i == 3 || i == 7 || i == 11)
                        {
                            txtLog += "-";
                        }
                        else if (i != 14)
                        {
                            txtLog += " ";
                        }
                    }
                }
            }
            txtLog += "\r\n";
            txtLog += " ***" + GetSelfTestName(stSSTL[Count].TestNumber);
            txtLog += "\r\n";
            txtLog += " " + stSSTL[Count].ExecStatMsg;
            txtLog += "\r\n";
            return txtLog;
        }



        /// <summary>
        /// SelfTest名取得
        /// </summary>
        public string GetSelfTestName(byte bTestNumber)
        {
            // Any test number not listed, 0x03 and 0x83 included, falls to "Vendor Specific".
            string strMsg = "";

            byte btTestID = bTestNumber;
            switch (btTestID)
            {
                case (byte)0x00:    // Off-line Test
                    strMsg = "Off-Line Prosess, Off-Line mode";
                    break;
                case (byte)0x01:    // Short Self Test in OfflineMode
                    strMsg = "Short Self Test, Off-Line mode";
                    break;
                case (byte)0x02:    // Extended Self Test in OfflineMode
                    strMsg = "Extended Self Test, Off-Line mode";
                    break;
                case (byte)0x04:    // Selective Self Test
                    strMsg = "Selective Self Test, Off-Line mode";
                    break;

                case (byte)0x81:    // Short Self Test in Captive Mode
                    strMsg = "Short Self Test, Captive mode";
                    break;
                case (byte)0x82:    // Extended Self test in Captive Mode
                    strMsg = "Extended Self Test, Captive mode";
                    break;
                case (byte)0x84:    // Selective Self Test
                    strMsg = "Selective Self Test, Captive mode";
                    break;

                default:
                    strMsg = "Vendor Specific";
                    break;
            }

            return strMsg;
        }


        /// <summary>
        /// SelfTest失敗位置解析
        /// </summary>
        public string GetSelfTestCheckPoint(byte ChkPoint)
        {
            // Returns an empty string whatever the checkpoint byte is.
            return "";
        }

        /// <summary>
        /// 実行状態解析
        /// </summary>
        public string GetSelfTestExecStat(byte ExecStat, byte bTestNumber)
        {
            //--------------
            // エラーログ解析
            //--------------
            string strMsg = "";

            //===============
            // て-るばーたフォーマットはベンダ仕様から取得
            //===============
            if (CheckVenderSpecificTest(bTestNumber) == false)
            {
                // Only the high nibble of the status is decoded; e.g. 0x73 gives "read element
                // failure". Nibbles 0x80 to 0xE0 return an empty string. Test number 0x50 skips
                // this decoding and gets the fixed vendor text.
                switch (ExecStat & 0xf0)
                {
                    case 0x00:  // 0000b:Test completed without Error
                        strMsg = "Test completed without Error";  // DST OK
                        break;
                    case 0x10:  // 0001b:aborted by host
                        strMsg = "stopped by host ";    // stopped by host
                        break;
                    case 0x20:  // 0010b:interrupted by host with reset
                        strMsg = "interrupted by host with reset";    // interrupted by host with reset
                        break;
                    case 0x30:  // 0011b:Can’t execute self-test 
                        strMsg = "Can’t execute self-test routines";
                        break;
                    case 0x40:  // 0100b:Unknown Error
                        strMsg = "unknown failure";
                        break;
                    case 0x50:  // 0101b:Electrical failure
                        strMsg = "write or electrical element failure";
                        break;
                    case 0x60:  // 0110b:Servo failure
                        strMsg = "servo element failure";
                        break;
                    case 0x70:  // 0111b:Read failure
                        strMsg = "read element failure";
                        break;
                    case 0xf0:  // 1111b:in progress
                        strMsg = "Self-test routines in progress";
                        break;

                    default:
                        break;
                }
            }
            else
            {
                strMsg = "Refer Vendor Specification";
            }
            return strMsg;
        }


        /// <summary>
        /// Errログ読込み
        /// </summary>
        public stSMARTErrLog[] SMARTReadErrLog(uint[] uiDat)
        {
            // The three categories named in ModelProductCategory read 51 sectors of 5 entries
            // each, 255 entries in all; every other category reads one sector of 5. uiDat must
            // therefore hold 256 words per sector, 13056 for 51 sectors. Every slot is parsed and
            // marked enabled whether or not the drive wrote it, and the shared stSLH and
            // ExtCdTable are both replaced.
            uint uiMax_ERR_CNT;
            uint SectorNum;

            // モバイル、マイクロは51セクタ*5
            if (this.m_Hddinfo.Category == (int)ModelProductCategory.MF_MOBILITY ||
                this.m_Hddinfo.Category == (int)ModelProductCategory.MF_MICRO ||
                this.m_Hddinfo.Category == (int)ModelProductCategory.SLA_AUTO_MOBILITY)
            {
                uiMax_ERR_CNT = 255;
                SectorNum = 51;
            }
            else
            {
                uiMax_ERR_CNT = 5;
                SectorNum = 1;
            }

            byte[] btAD = new byte[512 * SectorNum];
            stSLH = new stSMARTLogHeader();
            stSMARTErrLog[] stSEL = new stSMARTErrLog[uiMax_ERR_CNT];


            // メンバー変数初期化
            for (int i = 0; i < stSEL.Length; i++)
            {
                stSEL[i].Reset();
            }

            //----------------------
            // 読込データのコピー
            //----------------------
            for (int i = 0; i < btAD.Length / 2; i++)
            {
                btAD[i * 2] = (byte)(uiDat[i] >> 8);
                btAD[i * 2 + 1] = (byte)(uiDat[i] & 0xff);
            }

            //===============================
            //SMARTエラーログアトリビュートオフセット値の設定
            //===============================
            //　ポインタ
            ushort Ptr = 1;
            // Header fields come only from sector 0: the one-byte pointer at byte 1 and the error
            // count at bytes 452-453, low byte first.
            ushort ErrorCnt = 452;
            ushort FifoStart = 2;
            ushort OffsetCmdData = 62;
            ushort OffsetTFile = 70;

            ushort OffsetSPBA = 76;

            ushort OffsetTADetectFlag = 81;
            ushort OffsetHDATemp = 82;
            ushort OffsetHDDStat = 89;
            ushort OffsetLifeTimeStamp = 90;

            stSLH.Pointer = btAD[Ptr];
            stSLH.ErrorCount = btAD[ErrorCnt];
            stSLH.ErrorCount += (uint)(btAD[ErrorCnt + 1]) << 8;


            // 表示用:拡張コードの取得
            SetExtErrCdTable();

            //===============================
            //  SMARTエラーログアトリビュート値の設定
            //===============================
            //１サンプリング		sizeof( SMART_ERROR_LOG_FETURE )
            //　SMARTエラーログアトリビュートサイズ
            ushort ATTR_LEN = 90;

            // Entry iSetNum of sector k starts at k*512 + 90*iSetNum (e.g. sector 1, entry 2
            // starts at 692) and lands in stSEL[k*5 + iSetNum]. Inside an entry, five 12-byte
            // command records start at +2. Then come task-file bytes +63..+69, the extended code
            // at +70, SPBA +76..+80, a flag at +81, temperature +82..+83, state +89 and lifetime
            // +90..+91.
            for (int k = 0; k < SectorNum; k++)
            {
                for (int iSetNum = 0; iSetNum < 5; iSetNum++)
                {
                    int iArrNum = k * 5 + iSetNum;

                    int iBase = k * 512 + iSetNum * ATTR_LEN;

                    for (int i = 0; i < 5; i++)
                    {
                        // Record i covers +2+12i through +13+12i: eight register bytes, then a
                        // four-byte timestamp built low byte first. The += accumulations here and
                        // below depend on Reset leaving those fields at zero.
                        int iOffseCmdData = 12 * i + FifoStart;

                        // SMARTログデータ要素内に設定する
                        stSEL[iArrNum].CmdData[i].DevCtrlReg = btAD[iBase + iOffseCmdData];
                        stSEL[iArrNum].CmdData[i].ErrReg = btAD[iBase + iOffseCmdData + 1];
                        stSEL[iArrNum].CmdData[i].SCReg = btAD[iBase + iOffseCmdData + 2];
                        stSEL[iArrNum].CmdData[i].SNReg = btAD[iBase + iOffseCmdData + 3];
                        stSEL[iArrNum].CmdData[i].CyLReg = btAD[iBase + iOffseCmdData + 4];
                        stSEL[iArrNum].CmdData[i].CyHReg = btAD[iBase + iOffseCmdData + 5];
                        stSEL[iArrNum].CmdData[i].DevHdReg = btAD[iBase + iOffseCmdData + 6];
                        stSEL[iArrNum].CmdData[i].StatReg = btAD[iBase + iOffseCmdData + 7];

                        for (int commTStamp = 0; commTStamp < 4; commTStamp++)
                            stSEL[iArrNum].CmdData[i].CmdTimestamp += (ulong)btAD[iBase + iOffseCmdData + 8 + commTStamp] << (commTStamp * 8);
                    }
                    for (int i = 0; i < 7; i++)
                    {
                        stSEL[iArrNum].TaskFileData[i] = btAD[iBase + OffsetCmdData + i + 1];
                    }

                    // 拡張コード
                    stSEL[iArrNum].ExtCode = btAD[iBase + OffsetTFile];
                    // 拡張情報
                    stSEL[iArrNum].ExtMsg = GetExtErrMsgInTable(stSEL[iArrNum].ExtCode);

                    // 読み上げ異常位置のLBAを求める
                    stSEL[iArrNum].ErrorLBA += stSEL[iArrNum].TaskFileData[2];
                    // The result is a 28-bit LBA: task-file bytes 34 12 00 E1 at [2..5] give
                    // 0x01001234, because only the low nibble of [5] is kept.
                    stSEL[iArrNum].ErrorLBA += (ulong)stSEL[iArrNum].TaskFileData[3] << 8;
                    stSEL[iArrNum].ErrorLBA += (ulong)stSEL[iArrNum].TaskFileData[4] << 16;
                    // TaskFileDataの6byte目にあるのは四ビットしか使用されていないため除外
                    stSEL[iArrNum].ErrorLBA += (ulong)(stSEL[iArrNum].TaskFileData[5] & 0x0F) << 24;

                    CHSRecord oPhyAdd = new CHSRecord();

                    // Only QUALENIX drives are asked for the physical address; other types keep the
                    // zero values of a new CHSRecord.
                    if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                    {
                        //---------------------
                        // PhyAddrCyl,PhyAddrHd 取得
                        //---------------------
                        ATAQualenixCommands.ReadPhysicalAddress oPhyRd = new ATAQualenixCommands.ReadPhysicalAddress(m_diTest, ref m_alCommandLIst);
                        // This sends a command to the drive once per parsed entry, whether or not
                        // the drive wrote it. Models at or above M_MOB_70_01 read the reply with
                        // GetPhyAddressNew.
                        oPhyRd.IssueCommand(m_ptAtaIO, stSEL[iArrNum].ErrorLBA);
                        if (this.m_Hddinfo.ModelType >= (int)ModelList.M_MOB_70_01)
                        {
                            oPhyRd.GetPhyAddressNew(m_ptAtaIO, ref oPhyAdd);
                        }
                        else
                        {
                            oPhyRd.GetPhyAddress(m_ptAtaIO, ref oPhyAdd);
                        }
                    }
                    // The casts cut cylinder and sector to 16 bits.
                    stSEL[iArrNum].PhyAddrCyl = (ushort)oPhyAdd.ulCyl;
                    stSEL[iArrNum].PhyAddrHd = oPhyAdd.btHd;
                    stSEL[iArrNum].PhyAddrSec = (ushort)oPhyAdd.uiSct;

                    // 76
                    // SPBAErrVal
                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        // SPBA cylinder, head and sector are read low byte first from +76..+77,
                        // +78 and +79..+80.
                        stSEL[iArrNum].SPBAErrCyl += (ushort)(btAD[iBase + OffsetSPBA + i] << (i * 8));
                    }

                    stSEL[iArrNum].SPBAErrHd = btAD[iBase + OffsetSPBA + 2];

                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        stSEL[iArrNum].SPBAErrSec += (ushort)(btAD[iBase + OffsetSPBA + 3 + i] << (i * 8));
                    }

                    // 81
                    stSEL[iArrNum].TADetectFlag = btAD[iBase + OffsetTADetectFlag];

                    // 82,83
                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        // HDATemp builds a signed 16-bit value: bytes 2D 00 give 45, and FF FF
                        // give -1, because the shifted high byte turns negative as a short.
                        stSEL[iArrNum].HDATemp += (short)(btAD[iBase + OffsetHDATemp + i] << (i * 8));
                    }

                    // 89
                    stSEL[iArrNum].HDDStat = btAD[iBase + OffsetHDDStat];

                    // 90,91
                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        stSEL[iArrNum].LifeTimeStamp += (ushort)(btAD[iBase + OffsetLifeTimeStamp + i] << (i * 8));
                    }

                    // 配列に必ずデータが入っているので、チェックをTrueにしておく
                    stSEL[iArrNum].blEnable = true;
                }
            }

            return stSEL;
        }

        /// <summary>
        /// stSMARTErrLog出力
        /// </summary>
        public void SMARTReadErrLogOut(stSMARTErrLog[] stSEL, stSMARTLogHeader stSLH, ref StringBuilder txtLog)
        {
            // Shows min(ErrorCount, 255 or 5 by category) entries, rotated at the pointer: slots
            // Pointer..Max-1 come first, then slots 0..Pointer-1. Example: Max 5 and Pointer 2
            // give the order 2, 3, 4, 0, 1. The rotated copy is local, and the caller's array is
            // not reordered. ErrorCount 0 prints only the header block.
            uint Max_Err_Cnt;
            if (this.m_Hddinfo.Category == (int)ModelProductCategory.MF_MOBILITY ||
                this.m_Hddinfo.Category == (int)ModelProductCategory.MF_MICRO ||
                this.m_Hddinfo.Category == (int)ModelProductCategory.SLA_AUTO_MOBILITY)
            {
                Max_Err_Cnt = 255;
            }
            else
            {
                Max_Err_Cnt = 5;
            }

            if (stSLH.ErrorCount < Max_Err_Cnt)
            {
                // 最大表示数量を制限
                Max_Err_Cnt = stSLH.ErrorCount;
            }

            // Soert
            ArrayList alSEL = new ArrayList();
            for (int i = (int)stSLH.Pointer; i < Max_Err_Cnt; i++)
            {
                alSEL.Add((object)stSEL[i]);
            }
            for (int i = 0; i < (int)stSLH.Pointer; i++)
            {
                alSEL.Add((object)stSEL[i]);
            }
            stSEL = new stSMARTErrLog[alSEL.Count];
            for (int i = 0; i < stSEL.Length; i++)
            {
                stSEL[i] = (stSMARTErrLog)alSEL[i];
            }



            // SMART ErrLogレポート
            txtLog.Append(" +------------------------------------------------------------------------------+\r\n");
            txtLog.Append(" |                        SMART Error Log Information                           |\r\n");
            txtLog.Append(" +------------------------------------------------------------------------------+\r\n");
            txtLog.Append(" [ Log Pointer : " + stSLH.Pointer.ToString());
            txtLog.Append("   ErrorCount : " + stSLH.ErrorCount.ToString() + " ]");
            txtLog.Append("\r\n");
            txtLog.Append("\r\n");

            int cntErr = 0;
            int editCnt = 0;
            // The loop counts to Max_Err_Cnt, not to the rotated length, so when Pointer exceeds
            // the count, the first Max_Err_Cnt rotated entries are the ones printed.
            for (cntErr = 0; cntErr < Max_Err_Cnt; cntErr++)
            {
                // 表示カウント数加算
                editCnt = (cntErr + 1);

                txtLog.Append(" --<< No." + editCnt.ToString("D3") + " >>--------------------------------------------------------------\r\n");
                txtLog.Append(" CMD DH CH CL SN SC FR DC Time Stamp[ms]\r\n");
                txtLog.Append(" --- -- -- -- -- -- -- -- --------------\r\n");

                for (int i = 0; i < 5; i++)
                {
                    txtLog.Append(" ");

                    // The CMD column prints StatReg, FR prints ErrReg and DC prints DevCtrlReg;
                    // the timestamp follows in decimal.
                    txtLog.Append(stSEL[cntErr].CmdData[i].StatReg.ToString("X2") + "  ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].DevHdReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyHReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyLReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SNReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SCReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].ErrReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].DevCtrlReg.ToString("X2") + "      ");

                    txtLog.Append(stSEL[cntErr].CmdData[i].CmdTimestamp.ToString("") + "  ");

                    txtLog.Append("\r\n");
                }
                txtLog.Append("\r\n ");

                // The extended code, message and temperature appear only for QUALENIX; other types
                // go straight to the lifetime stamp.
                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog.Append("- Extended Error: " + stSEL[cntErr].ExtCode.ToString("X2") + "h ");
                    txtLog.Append("- " + stSEL[cntErr].ExtMsg + ", ");
                    txtLog.Append(stSEL[cntErr].HDATemp.ToString("D3") + "[deg], ");
                }


                txtLog.Append(stSEL[cntErr].LifeTimeStamp + "[hrs]");
                txtLog.Append("\r\n ");

                //----------------------------------------
                // モバイル/マイクロは、パワーオンアワー、プリ等が不足するので別で出す
                //----------------------------------------
                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog.Append("- Physical C-H-SKN: "
                        + stSEL[cntErr].PhyAddrCyl.ToString("D5") + "-"
                        + stSEL[cntErr].PhyAddrHd.ToString("D1") + "-"
                        + stSEL[cntErr].PhyAddrSec.ToString("D3") + " ");
                    txtLog.Append("LBA Check: "
                        + stSEL[cntErr].SPBAErrCyl.ToString("D5") + "-"
                        + stSEL[cntErr].SPBAErrHd.ToString("D1") + "-"
                        + stSEL[cntErr].SPBAErrSec.ToString("D3"));
                    txtLog.Append("\r\n ");
                }

                // Task-file bytes print as [5]-[4]-[3]-[2] in hex, then the decimal LBA built from
                // them, then the sector count [1] in hex and in decimal. Status is byte [6] and
                // error byte [0].
                txtLog.Append("- DH-CH-CL-SN: "
                    + stSEL[cntErr].TaskFileData[5].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[4].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[3].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[2].ToString("X2")
                    + "h, (LBA:" + stSEL[cntErr].ErrorLBA.ToString("") + "), "
                    + "SC: " + stSEL[cntErr].TaskFileData[1].ToString("X2") + "h("
                    + stSEL[cntErr].TaskFileData[1].ToString("") + ")"
                    );
                txtLog.Append("\r\n ");
                txtLog.Append("- Status: " + stSEL[cntErr].TaskFileData[6].ToString("X2") + "(RDY/DSC/ERR), ");
                txtLog.Append("Error: " + stSEL[cntErr].TaskFileData[0].ToString("X2") + "h, ");

                String strHddStat = "";
                // HDDStat values other than 1 to 4 print an empty power state.
                switch (stSEL[cntErr].HDDStat)
                {
                    case 0x01:
                        strHddStat = "Sleep";
                        break;
                    case 0x02:
                        strHddStat = "Standby";
                        break;
                    case 0x03:
                        strHddStat = "ACT/IDLE";
                        break;
                    case 0x04:
                        strHddStat = "SMART Off-line/Self Test ";
                        break;
                    default:
                        break;
                }
                txtLog.Append("Power: " + strHddStat + "\r\n");
            }

            txtLog.Append("\r\n");
        }

        /// <summary>
        /// Errログ読込み
        /// </summary>
        public stSMARTErrLog[] ReadErrLogExt(uint[] uiDat)
        {
            // The extended log differs from SMARTReadErrLog in three ways: entries are 124 bytes,
            // four per sector; the pointer is 16 bits at bytes 2-3 and the error count sits at
            // bytes 500-501; and empty slots are skipped. Non-empty entries are packed into stSEL
            // from index 0 in read order. An index therefore matches a log slot only while no
            // earlier slot was empty. Non-QUALENIX drives read one sector, so at most 4 of their 5
            // slots fill.
            uint uiMax_ERR_CNT;
            uint SectorNum;

            uint ulCountERR = 0;

            // The extended log uses 64 sectors (up to 256 entries) only on QUALENIX; other types read
            // one sector.
            if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
            {
                uiMax_ERR_CNT = 256;
                SectorNum = 64;
            }
            else
            {
                uiMax_ERR_CNT = 5;
                SectorNum = 1;
            }

            // uiDat must cover 256 words per sector, which is 16384 words for the 64 QUALENIX
            // sectors.
            byte[] btAD = new byte[512 * SectorNum];
            stSLH = new stSMARTLogHeader();
            stSMARTErrLog[] stSEL = new stSMARTErrLog[uiMax_ERR_CNT];


            // クリア
            for (int i = 0; i < stSEL.Length; i++)
            {
                stSEL[i].Reset();
            }

            //----------------------
            // 読込データのコピー
            //----------------------
            for (int i = 0; i < btAD.Length / 2; i++)
            {
                btAD[i * 2] = (byte)(uiDat[i] >> 8);
                btAD[i * 2 + 1] = (byte)(uiDat[i] & 0xff);
            }

            //===============================
            //SMARTエラーログアトリビュートオフセット値の設定
            //===============================
            //　ポインタ
            ushort Ptr = 2;
            ushort ErrorCnt = 500;
            ushort FifoStart = 4;
            ushort OffsetCmdData = 94;
            ushort OffsetTFile = 106;

            ushort OffsetSPBA = 112;

            ushort OffsetTADetectFlag = 117;
            ushort OffsetHDATemp = 118;
            ushort OffsetHDDStat = 125;
            ushort OffsetLifeTimeStamp = 126;

            stSLH.Pointer = btAD[Ptr];
            // The pointer is two bytes, low byte first; e.g. 05 01 give 261.
            stSLH.Pointer += (uint)btAD[Ptr + 1] << 8;
            stSLH.ErrorCount = btAD[ErrorCnt];
            stSLH.ErrorCount += (uint)btAD[ErrorCnt + 1] << 8;


            // 表示用:拡張コードの取得
            SetExtErrCdTable();

            //===============================
            //  SMARTエラーログアトリビュート値の設定
            //===============================
            //１サンプリング		sizeof( SMART_ERROR_LOG_FETURE )
            //　SMARTエラーログアトリビュートサイズ
            ushort ATTR_LEN = 124;

            for (int k = 0; k < SectorNum; k++)
            {
                for (int iSetNum = 0; iSetNum < 4; iSetNum++)
                {
                    //４個で１セット
                    ulong ulSmartErrSum = 0;
                    // A slot counts as empty when the 124 bytes from +4 through +127 sum to zero,
                    // so an all-zero sector yields no entries.
                    for (int j = 0; j < 124; j++)
                    {
                        ulSmartErrSum += btAD[k * 512 + iSetNum * ATTR_LEN + 4 + j];
                    }

                    if (ulSmartErrSum == 0)
                        continue;

                    // ulCountERR counts non-empty slots, and its value minus one is the index the
                    // current entry fills.
                    ulCountERR++;

                    int iBase = k * 512 + iSetNum * ATTR_LEN;
                    int Cnt = (int)(ulCountERR - 1);

                    for (int i = 0; i < 5; i++)
                    {
                        // Command record i spans 18 bytes from +4+18i. Each register's Ex byte
                        // comes just before its plain byte, DevHd and status follow, and the
                        // timestamp sits at +14..+17, low byte first.
                        int iOffseCmdData = 18 * i + FifoStart;

                        // SMARTログデータ要素内に設定する
                        stSEL[Cnt].CmdData[i].DevCtrlReg = btAD[iBase + iOffseCmdData];
                        stSEL[Cnt].CmdData[i].ErrRegEx = btAD[iBase + iOffseCmdData + 1];
                        stSEL[Cnt].CmdData[i].ErrReg = btAD[iBase + iOffseCmdData + 2];
                        stSEL[Cnt].CmdData[i].SCRegEx = btAD[iBase + iOffseCmdData + 3];
                        stSEL[Cnt].CmdData[i].SCReg = btAD[iBase + iOffseCmdData + 4];
                        stSEL[Cnt].CmdData[i].SNRegEx = btAD[iBase + iOffseCmdData + 5];
                        stSEL[Cnt].CmdData[i].SNReg = btAD[iBase + iOffseCmdData + 6];
                        stSEL[Cnt].CmdData[i].CyLRegEx = btAD[iBase + iOffseCmdData + 7];
                        stSEL[Cnt].CmdData[i].CyLReg = btAD[iBase + iOffseCmdData + 8];
                        stSEL[Cnt].CmdData[i].CyHRegEx = btAD[iBase + iOffseCmdData + 9];
                        stSEL[Cnt].CmdData[i].CyHReg = btAD[iBase + iOffseCmdData + 10];
                        stSEL[Cnt].CmdData[i].DevHdReg = btAD[iBase + iOffseCmdData + 11];
                        stSEL[Cnt].CmdData[i].StatReg = btAD[iBase + iOffseCmdData + 12];

                        for (int commTStamp = 0; commTStamp < 4; commTStamp++)
                            stSEL[Cnt].CmdData[i].CmdTimestamp += (ulong)btAD[iBase + iOffseCmdData + 14 + commTStamp] << (commTStamp * 8);
                    }
                    // Eleven task-file bytes come from +95..+105, and the extended code follows at
                    // +106.
                    for (int i = 0; i < 11; i++)
                    {
                        stSEL[Cnt].TaskFileData[i] = btAD[iBase + OffsetCmdData + i + 1];
                    }

                    // 拡張コード
                    stSEL[Cnt].ExtCode = btAD[iBase + OffsetTFile];
                    // 拡張情報
                    stSEL[Cnt].ExtMsg = GetExtErrMsgInTable(stSEL[Cnt].ExtCode);

                    // 読み上げ異常位置のLBAを求める
                    stSEL[Cnt].ErrorLBA += stSEL[Cnt].TaskFileData[3];
                    // Example: [3]=0x78, [5]=0x56, [7]=0x34 and [4]=0x12 give 0x12345678.
                    stSEL[Cnt].ErrorLBA += (ulong)stSEL[Cnt].TaskFileData[5] << 8;
                    stSEL[Cnt].ErrorLBA += (ulong)stSEL[Cnt].TaskFileData[7] << 16;
                    // TaskFileData[4] holds LBA bits 24-31.
                    stSEL[Cnt].ErrorLBA += (ulong)stSEL[Cnt].TaskFileData[4] << 24;

                    // Only QUALENIX drives are asked for a physical address, one command per
                    // non-empty entry; for other types, the PhyAddr fields keep their Reset
                    // values.
                    if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                    {
                        CHSRecord oPhyAdd = new CHSRecord();

                        //---------------------
                        // PhyAddrCyl,PhyAddrHd 取得
                        //---------------------
                        ATAQualenixCommands.ReadPhysicalAddress oPhyRd = new ATAQualenixCommands.ReadPhysicalAddress(m_diTest, ref m_alCommandLIst);
                        oPhyRd.IssueCommand(m_ptAtaIO, stSEL[Cnt].ErrorLBA);
                        if (this.m_Hddinfo.ModelType >= (int)ModelList.M_MOB_70_01)
                        {
                            oPhyRd.GetPhyAddressNew(m_ptAtaIO, ref oPhyAdd);
                        }
                        else
                        {
                            oPhyRd.GetPhyAddress(m_ptAtaIO, ref oPhyAdd);
                        }
                        stSEL[Cnt].PhyAddrCyl = (ushort)oPhyAdd.ulCyl;
                        stSEL[Cnt].PhyAddrHd = oPhyAdd.btHd;
                        stSEL[Cnt].PhyAddrSec = (ushort)oPhyAdd.uiSct;
                    }

                    // SPBAErrVal
                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        // The SPBA fields follow the same pattern as the short log, shifted to
                        // +112..+116, and the flag, temperature, state and lifetime follow at
                        // +117, +118..+119, +125 and +126..+127.
                        stSEL[Cnt].SPBAErrCyl += (ushort)(btAD[iBase + OffsetSPBA + i] << (i * 8));
                    }
                    stSEL[Cnt].SPBAErrHd = btAD[iBase + OffsetSPBA + 2];
                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        stSEL[Cnt].SPBAErrSec += (ushort)(btAD[iBase + OffsetSPBA + 3 + i] << (i * 8));
                    }

                    stSEL[Cnt].TADetectFlag = btAD[iBase + OffsetTADetectFlag];

                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        stSEL[Cnt].HDATemp += (short)(btAD[iBase + OffsetHDATemp + i] << (i * 8));
                    }

                    stSEL[Cnt].HDDStat = btAD[iBase + OffsetHDDStat];

                    for (int i = 0; i < (sizeof(UInt16) / sizeof(Byte)); i++)
                    {
                        stSEL[Cnt].LifeTimeStamp += (ushort)(btAD[iBase + OffsetLifeTimeStamp + i] << (i * 8));
                    }
                    // 配列に必ずデータが入っているので、チェックをtrueにしておく
                    stSEL[Cnt].blEnable = true;
                }
            }

            // ErrorCount is raised to the number of non-empty slots when the header reports fewer,
            // but it is never lowered; e.g. a header count of 3 with 5 non-empty slots becomes 5.
            if (stSLH.ErrorCount < ulCountERR)
            {
                //ulCountERRの方が大きい時はエラーログの最大行数以上に存在したことになるの
                //でポインタはulCountERRの方により近い
                //故にerror log pointerはFifoPointer+１したほうがよさげ、ulCountERRを代入する
                //ことにした
                stSLH.ErrorCount = ulCountERR;
            }

            return stSEL;
        }

        /// <summary>
        /// stSMARTErrLog出力
        /// </summary>
        public void ReadErrLogExtOut(stSMARTErrLog[] stSEL, stSMARTLogHeader stSLH, ref StringBuilder txtLog)
        {
            // The count shown is ErrorCount, with values above 256 cut to 255 and then capped at
            // the array length; 256 itself passes the first check. The rotation at the pointer
            // works as in SMARTReadErrLogOut, and every rotated entry prints. Example: 256
            // entries, ErrorCount 300 and Pointer 10 print slots 10..254 and then 0..9.
            uint Max_Err_Cnt = stSLH.ErrorCount;

            // 最大表示数量を制限
            if (Max_Err_Cnt > 256)
            {
                Max_Err_Cnt = 255;
            }
            if (Max_Err_Cnt > stSEL.Length)
            {
                Max_Err_Cnt = (uint)stSEL.Length;
            }

            // Soert
            ArrayList alSEL = new ArrayList();
            for (int i = (int)stSLH.Pointer; i < Max_Err_Cnt; i++)
            {
                alSEL.Add((object)stSEL[i]);
            }
            for (int i = 0; i < (int)stSLH.Pointer; i++)
            {
                alSEL.Add((object)stSEL[i]);
            }
            stSEL = new stSMARTErrLog[alSEL.Count];
            for (int i = 0; i < stSEL.Length; i++)
            {
                stSEL[i] = (stSMARTErrLog)alSEL[i];
            }


            // SMART ErrLogレポート
            txtLog.Append(" +------------------------------------------------------------------------------+\r\n");
            txtLog.Append(" |                        SMART Error Log Information                           |\r\n");
            txtLog.Append(" +------------------------------------------------------------------------------+\r\n");
            txtLog.Append(" [ Log Pointer : " + stSLH.Pointer.ToString());
            txtLog.Append("   ErrorCount : " + stSLH.ErrorCount.ToString() + " ]");
            txtLog.Append("\r\n");
            txtLog.Append("\r\n");

            int cntErr = 0;
            int editCnt = 0;
            for (cntErr = 0; cntErr < stSEL.Length; cntErr++)
            {
                // 表示カウント数加算
                editCnt = (cntErr + 1);

                txtLog.Append(" --<< No." + editCnt.ToString("D3") + " >>--------------------------------------------------------------");
                txtLog.Append("\r\n");
                txtLog.Append(" CMD DH LBA          SC   FR   DC Time Stamp[ms]\r\n");
                txtLog.Append(" --- -- ------------ ---- ---- -- -------------\r\n");

                for (int i = 0; i < 5; i++)
                {
                    txtLog.Append(" ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].StatReg.ToString("X2") + "  ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].DevHdReg.ToString("X2") + " ");

                    // The LBA column joins CyH, CyL and SN and then their Ex bytes as twelve hex
                    // digits. The SC and FR columns pair each register with its Ex byte.
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyHReg.ToString("X2"));
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyLReg.ToString("X2"));
                    txtLog.Append(stSEL[cntErr].CmdData[i].SNReg.ToString("X2"));

                    txtLog.Append(stSEL[cntErr].CmdData[i].CyHRegEx.ToString("X2"));
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyLRegEx.ToString("X2"));
                    txtLog.Append(stSEL[cntErr].CmdData[i].SNRegEx.ToString("X2") + " ");

                    txtLog.Append(stSEL[cntErr].CmdData[i].SCReg.ToString("X2") + "");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SCRegEx.ToString("X2") + " ");

                    txtLog.Append(stSEL[cntErr].CmdData[i].ErrReg.ToString("X2") + "");
                    txtLog.Append(stSEL[cntErr].CmdData[i].ErrRegEx.ToString("X2") + " ");

                    txtLog.Append(stSEL[cntErr].CmdData[i].DevCtrlReg.ToString("X2") + " ");

                    // Timestamps are right-aligned in 12 columns.
                    txtLog.Append(String.Format("{0,12:0}", stSEL[cntErr].CmdData[i].CmdTimestamp.ToString("")) + "  ");
                    txtLog.Append("\r\n");
                }
                txtLog.Append("\r\n ");

                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog.Append("- Extended Error: " + stSEL[cntErr].ExtCode.ToString("X2") + "h ");
                    txtLog.Append("- " + stSEL[cntErr].ExtMsg + ", ");
                    txtLog.Append(stSEL[cntErr].HDATemp.ToString("D3") + "[deg], ");
                }

                txtLog.Append(stSEL[cntErr].LifeTimeStamp + "[hrs]");
                txtLog.Append("\r\n ");

                //----------------------------------------
                // モバイル/マイクロは、パワーオンアワー、プリ等が不足するので別で出す
                //----------------------------------------
                if (this.m_Hddinfo.ProductType == (int)PRODUCT_TYPE.QUALENIX)
                {
                    txtLog.Append("- Physical C-H-SKN: "
                        + stSEL[cntErr].PhyAddrCyl.ToString("D5") + "-"
                        + stSEL[cntErr].PhyAddrHd.ToString("D1") + "-"
                        + stSEL[cntErr].PhyAddrSec.ToString("D3") + " ");
                    txtLog.Append("LBA Check: "
                        + stSEL[cntErr].SPBAErrCyl.ToString("D5") + "-"
                        + stSEL[cntErr].SPBAErrHd.ToString("D1") + "-"
                        + stSEL[cntErr].SPBAErrSec.ToString("D3"));
                    txtLog.Append("\r\n ");
                }

                // The address line uses task-file bytes [9]-[7]-[5]-[3]; status is byte [10] and
                // error byte [0].
                txtLog.Append("- DH-CH-CL-SN: "
                    + stSEL[cntErr].TaskFileData[9].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[7].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[5].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[3].ToString("X2")
                    + "h, (LBA:" + stSEL[cntErr].ErrorLBA.ToString("") + "), "
                    + "SC: " + stSEL[cntErr].TaskFileData[1].ToString("X2") + "h("
                    + stSEL[cntErr].TaskFileData[1].ToString("") + ")"
                );
                txtLog.Append("\r\n ");
                txtLog.Append("- Status: " + stSEL[cntErr].TaskFileData[10].ToString("X2") + "(RDY/DSC/ERR), ");
                txtLog.Append("Error: " + stSEL[cntErr].TaskFileData[0].ToString("X2") + "h, ");

                String strHddStat = "";
                switch (stSEL[cntErr].HDDStat)
                {
                    case 0x01:
                        strHddStat = "Sleep";
                        break;
                    case 0x02:
                        strHddStat = "Standby";
                        break;
                    case 0x03:
                        strHddStat = "ACT/IDLE";
                        break;
                    case 0x04:
                        strHddStat = "SMART Off-line/Self Test ";
                        break;
                    default:
                        break;
                }
                txtLog.Append("Power: " + strHddStat + "\r\n");
            }

            txtLog.Append("\r\n");
        }

        /// <summary>
        /// stSMARTErrLog出力 (先頭4件)
        /// </summary>
        public void BrilanixReadErrLogExtOut(stSMARTErrLog[] stSEL, stSMARTLogHeader stSLH, ref StringBuilder txtLog)
        {
            // Prints the first min(ErrorCount, 4) entries in array order, with no pointer
            // rotation. With ReadErrLogExt's packing, these are the first non-empty slots read.
            // The banner appears only at SecurityLevel 5 or above, but the entries print at any
            // level.
            uint Max_Err_Cnt = stSLH.ErrorCount;

            // 最大表示数量を制限
            if (Max_Err_Cnt > 4)
            {
                Max_Err_Cnt = 4;
            }

            ArrayList alSEL = new ArrayList();
            for (int i = 0; i < Max_Err_Cnt; i++)
            {
                alSEL.Add((object)stSEL[i]);
            }
            stSEL = new stSMARTErrLog[alSEL.Count];
            for (int i = 0; i < stSEL.Length; i++)
            {
                stSEL[i] = (stSMARTErrLog)alSEL[i];
            }

            // SMART ErrLogレポート
            if (this.SecurityLevel >= 5)
            {
                txtLog.Append(" +------------------------------------------------------------------------------+\r\n");
                txtLog.Append(" |                        SMART Error Log Information                           |\r\n");
                txtLog.Append(" +------------------------------------------------------------------------------+\r\n");
            }

            int cntErr = 0;
            int editCnt = 0;
            for (cntErr = 0; cntErr < stSEL.Length; cntErr++)
            {
                // 表示カウント数加算
                editCnt = (cntErr + 1);

                txtLog.Append(" << No." + editCnt.ToString("D3") + " >>");
                txtLog.Append("\r\n");
                txtLog.Append(" CMD DH (Pre)CH-CL-SN-SC FT (Cur)CH-CL-SN-SC FT  DC Time Stamp[ms]\r\n");
                txtLog.Append(" --- -- ---------------- -- ---------------- --  -- -------------\r\n");

                for (int i = 0; i < 5; i++)
                {
                    txtLog.Append(" ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].StatReg.ToString("X2") + "  ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].DevHdReg.ToString("X2") + " ");
                    // The five-space pads align values under the headings: plain registers go
                    // under (Pre) and Ex registers under (Cur).
                    txtLog.Append("     ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyHReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyLReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SNReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SCReg.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].ErrReg.ToString("X2") + " ");
                    txtLog.Append("     ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyHRegEx.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].CyLRegEx.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SNRegEx.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].SCRegEx.ToString("X2") + "  ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].ErrRegEx.ToString("X2") + " ");
                    txtLog.Append(stSEL[cntErr].CmdData[i].DevCtrlReg.ToString("X2") + "  ");

                    txtLog.Append(String.Format("{0,12:0}", stSEL[cntErr].CmdData[i].CmdTimestamp.ToString("")) + "  ");
                    txtLog.Append("\r\n");
                }
                // Power-on hours here come from LifeTimeStamp.
                txtLog.Append(" < Power On Hours : " + stSEL[cntErr].LifeTimeStamp + "[hrs] >");
                txtLog.Append("\r\n ");
                // Previous uses task-file bytes [8], [6], [4] and [2], and Current uses [9], [7],
                // [5], [3] and [1], splitting the 11 bytes by even and odd index.
                txtLog.Append("Previous(CH-CL-SN-SC):("
                    + stSEL[cntErr].TaskFileData[8].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[6].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[4].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[2].ToString("X2")
                    + "), "
                    );
                txtLog.Append("Current(DH-CH-CL-SN-SC):("
                    + stSEL[cntErr].TaskFileData[9].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[7].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[5].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[3].ToString("X2") + "-"
                    + stSEL[cntErr].TaskFileData[1].ToString("X2")
                    + "), "
                    );
                txtLog.Append("\r\n ");
                txtLog.Append("Status: " + stSEL[cntErr].TaskFileData[10].ToString("X2") + "h, ");
                txtLog.Append("Error: " + stSEL[cntErr].TaskFileData[0].ToString("X2") + "h, ");

                String strHddStat = "";

                switch (stSEL[cntErr].HDDStat)
                {
                    case 0x01:
                        // Each name is padded to the 24 characters of the longest one, so the
                        // power field keeps a fixed width.
                        strHddStat = "Sleep                   ";
                        break;
                    case 0x02:
                        strHddStat = "Standby                 ";
                        break;
                    case 0x03:
                        strHddStat = "ACT/IDLE                ";
                        break;
                    case 0x04:
                        strHddStat = "SMART Off-line/Self Test";
                        break;
                    default:
                        break;
                }
                txtLog.Append("Power: " + strHddStat + "\r\n");
                txtLog.Append(" --------------------------------------------------------------------------------\r\n");
            }
        }

        //----------------------------------
        // 読み込みエラー領域の選定
        //----------------------------------
        public ArrayList GetPlaceOfReadFault(ref stSMARTErrLog[] stSEL)
        {
            // Collects one CHSRecord per distinct ErrorLBA among the enabled entries whose
            // extended code has type 7 in ExtCdTable, in first-seen order and with btFlg 12.
            // Example: read-fault LBAs 1000, 1000 and 2000 give two records. ExtCdTable must
            // already be loaded, because foreach over a null table throws. The whole array is
            // scanned, not only ErrorCount entries.
            ArrayList alReadError = new ArrayList();
            CHSRecord chsRecord;
            byte btExtErrType;
            bool blMatch = true; ;

            for (int i = 0; i < stSEL.Length; i++)
            {
                if (stSEL[i].blEnable == true)
                {
                    //EsDoHA2FTErrorCodeTableExtErrTypeCheck
                    btExtErrType = GetExtErrTypeInTable(stSEL[i].ExtCode);

                    //"ERROR_CODE_READ_FAILURE" value is 7。
                    if (btExtErrType == 7)
                    {
                        blMatch = true;
                        foreach (CHSRecord obs in alReadError)
                        {
                            if (stSEL[i].ErrorLBA == obs.ulLBA)
                            {
                                blMatch = false;
                                break;
                            }
                        }

                        if (blMatch == true)
                        {
                            chsRecord = new CHSRecord(stSEL[i].PhyAddrCyl, (byte)stSEL[i].PhyAddrHd, stSEL[i].PhyAddrSec);
                            chsRecord.ulLBA = stSEL[i].ErrorLBA;
                            chsRecord.btFlg = 12;
                            alReadError.Add(chsRecord);
                        }
                    }
                }
            }

            return alReadError;
        }

        //----------------------------------
        // 読み込みエラー領域の選定
        //----------------------------------
        public int CheckPlaceOfReadFault(ref stSMARTErrLog[] stSEL)
        {
            // With no read-fault LBAs, nothing is sent and the method returns 0. Otherwise it
            // disables error logging and turns engineering mode on. Only if that returns 0 does it
            // clear auto-reassign (when blAutoReassign is set), verify one sector per LBA, restore
            // auto-reassign and turn engineering mode off. Error logging is re-enabled either way.
            // The result is 0 or the first nonzero code from engineering-on or a verify, and
            // verifying stops at the first failure.
            int iResult = 0;
            ArrayList alReadError;
            ATAQualenixCommands.QualenixReadVerify oQualenixVerify = new ATAQualenixCommands.QualenixReadVerify(this.m_diTest, this.m_Hddinfo, ref this.m_alCommandLIst);
            ATACommands.SetFeatures oSetfet = new ATACommands.SetFeatures(this.m_diTest, ref this.m_alCommandLIst);

            alReadError = GetPlaceOfReadFault(ref stSEL);

            if (alReadError.Count > 0)
            {
                ATAQualenixCommands.DisableErrorLogging oDisLog = new ATAQualenixCommands.DisableErrorLogging(this.m_diTest, ref this.m_alCommandLIst);
                oDisLog.IssueCommand(m_ptAtaIO);

                ATAQualenixCommands.EngineeringMode eng = new ATAQualenixCommands.EngineeringMode(this.m_diTest, ref this.m_alCommandLIst);
                ATAQualenixCommands.NativeMode nat = new ATAQualenixCommands.NativeMode(this.m_diTest, ref this.m_alCommandLIst);

                iResult = eng.IssueCommand(m_ptAtaIO, "ON");
                if (iResult == 0)
                {
                    // DisableにしているのでAutoReassignを外す
                    if (m_Hddinfo.blAutoReassign == true)
                    {
                        // In the ATA SET FEATURES codes, 0x84 disables automatic reassignment and
                        // 0x04 re-enables it; the pair brackets the verify loop.
                        oSetfet.IssueCommand(m_ptAtaIO, 0x84, (byte)0x00);
                    }

                    // Read & Verify
                    foreach (CHSRecord LBA in alReadError)
                    {
                        iResult = oQualenixVerify.IssueCommand(m_ptAtaIO, LBA.ulLBA, 1);
                        if (iResult != 0)
                        {
                            break;
                        }
                    }

                    // AutoReassignを戻す
                    if (m_Hddinfo.blAutoReassign == true)
                    {
                        oSetfet.IssueCommand(m_ptAtaIO, 0x04, (byte)0x00);
                    }

                    eng.IssueCommand(m_ptAtaIO, "OFF");
                }

                {
                    // This block runs whether or not engineering mode came on, so logging is
                    // restored after any early failure.
                    ATAQualenixCommands.EnableErrorLogging oEnaLog = new ATAQualenixCommands.EnableErrorLogging(this.m_diTest, ref this.m_alCommandLIst);
                    oEnaLog.IssueCommand(m_ptAtaIO);
                }
            }

            return iResult;
        }

        //----------------------------------
        // 読み込みエラー領域の選定
        //----------------------------------
        public ArrayList GetPlaceOfReadError(ref stSMARTErrLog[] stSEL)
        {
            // Uses the same command sequence as CheckPlaceOfReadFault, but every LBA is verified,
            // and the records whose verify returns nonzero are collected. The list is empty when
            // there are no read-fault LBAs, when engineering mode fails to start, or when every
            // verify passes.
            int iResult = 0;
            ArrayList alReadError;
            ArrayList alNGLog = new ArrayList();
            ATAQualenixCommands.QualenixReadVerify oQualenixVerify = new ATAQualenixCommands.QualenixReadVerify(this.m_diTest, this.m_Hddinfo, ref this.m_alCommandLIst);
            ATACommands.SetFeatures oSetfet = new ATACommands.SetFeatures(this.m_diTest, ref this.m_alCommandLIst);

            alReadError = GetPlaceOfReadFault(ref stSEL);

            // ハンギング対策によるそーふとぅリセット追加
            ATACommands.SoftReset oSoftReset = new ATACommands.SoftReset(this.m_diTest);

            if (alReadError.Count > 0)
            {
                ATAQualenixCommands.DisableErrorLogging oDisLog = new ATAQualenixCommands.DisableErrorLogging(this.m_diTest, ref this.m_alCommandLIst);
                oDisLog.IssueCommand(m_ptAtaIO);

                ATAQualenixCommands.EngineeringMode eng = new ATAQualenixCommands.EngineeringMode(this.m_diTest, ref this.m_alCommandLIst);
                ATAQualenixCommands.NativeMode nat = new ATAQualenixCommands.NativeMode(this.m_diTest, ref this.m_alCommandLIst);

                iResult = eng.IssueCommand(m_ptAtaIO, "ON");
                if (iResult == 0)
                {
                    // DisableにしているのでAutoReassignを外す
                    if (m_Hddinfo.blAutoReassign == true)
                    {
                        oSetfet.IssueCommand(m_ptAtaIO, 0x84, (byte)0x00);
                    }

                    // Read&Verify
                    foreach (CHSRecord LBA in alReadError)
                    {
                        iResult = oQualenixVerify.IssueCommand(m_ptAtaIO, LBA.ulLBA, 1);
                        if (iResult != 0)
                        {
                            alNGLog.Add(LBA);
                        }
                    }

                    // AutoReassignを戻す
                    if (m_Hddinfo.blAutoReassign == true)
                    {
                        oSetfet.IssueCommand(m_ptAtaIO, 0x04, (byte)0x00);
                    }

                    eng.IssueCommand(m_ptAtaIO, "OFF");
                }

                {
                    ATAQualenixCommands.EnableErrorLogging oEnaLog = new ATAQualenixCommands.EnableErrorLogging(this.m_diTest, ref this.m_alCommandLIst);
                    oEnaLog.IssueCommand(m_ptAtaIO);
                }
            }

            return alNGLog;
        }

        //----------------------------------
        // エラーログからオブジェクトへ代入
        //----------------------------------
        public stSMARTErrLog[] GetSMARTErrorLogStruct(ref stSMARTErrLog[] stSEL, int start, int end)
        {
            // Copies the circular range start..end, inclusive, from a log whose last index is 255.
            // When start exceeds end, the range wraps: start 250 and end 2 give 6 + 3 = 9 entries,
            // slots 250..255 then 0..2. Equal start and end give one entry. A wrapping call reads
            // slot 255, so stSEL then needs 256 elements.
            int j = 0;
            int i = 0;
            int sizeSEL = 0;
            int count = 255;

            stSMARTErrLog[] stRetSEL = new stSMARTErrLog[0];

            if (start > end)
            {
                // Errorログの開始位置が終了位置を超えた場合
                //  (256 - start) + (end + 1) というトリッキー

                sizeSEL = count - start + 1;
                sizeSEL += end + 1;
                stRetSEL = new stSMARTErrLog[sizeSEL];

                // 配列内の最初からstart → indexの数まで
                for (i = start; i <= count; i++, j++)
                {
                    stRetSEL[j] = stSEL[i];
                }

                // 配列内のstarから → end → indexの数まで
                for (i = 0; i <= end; i++, j++)
                {
                    stRetSEL[j] = stSEL[i];
                }
            }
            else
            {
                // startからendの開始・開始にギャップのあいてないログ数分
                sizeSEL = end - start + 1;
                stRetSEL = new stSMARTErrLog[sizeSEL];

                for (i = start; i <= end; i++, j++)
                {
                    stRetSEL[j] = stSEL[i];
                }
            }

            return stRetSEL;
        }

        //-------------
        // SMARTエラーログを分類
        //-------------
        public void SMARTErrorLogDividedInDetail(ref stSMARTErrLog[] stSEL, ref stSMARTLogHeader stSHL)
        {
            //----------------
            // 分類される項目カウンタ
            //----------------
            m_cntSYSECC = 0;
            // All six counters start from zero on every call, so the totals reflect only this log.
            m_cntWriteFault = 0;
            m_cntNoProblem = 0;
            m_cntServoFault = 0;
            m_cntReadFault = 0;
            m_cntOtherFault = 0;

            //-------------------
            // エラーコードフォーマットの取得
            //-------------------
            SetExtErrCdTable();

            //----------
            //分類の開始
            //----------
            uint Max_Err_Cnt = stSHL.ErrorCount;
            // Only enabled entries among the first min(ErrorCount, 255, array length) are counted.
            // Types 1, 2, 6, 7 and 9 have their own counters; every other type, including type 0
            // for codes missing from ExtCdTable, counts as no problem. ExtCdTable is reloaded from
            // ODEX.bin just before this.
            if (Max_Err_Cnt >= 256)
            {
                Max_Err_Cnt = 255;
            }
            if (Max_Err_Cnt > stSEL.Length)
            {
                Max_Err_Cnt = (uint)stSEL.Length;
            }
            byte btExtErrType;
            for (int count = 0; count < Max_Err_Cnt; count++)
            {
                // Only entries filled by the log reader are classified.
                if (stSEL[count].blEnable == true)
                {
                    //-------------
                    // 拡張エラーコードの参照と、
                    // 細別オブジェクトに分類
                    //-------------
                    btExtErrType = GetExtErrTypeInTable(stSEL[count].ExtCode);
                    switch (btExtErrType)
                    {
                        case 1:
                            m_cntSYSECC++;
                            break;
                        case 2:
                            m_cntWriteFault++;
                            break;
                        case 6:
                            m_cntServoFault++;
                            break;
                        //------------------
                        // 7 は、"ERROR_CODE_READ_FAILURE" のこと
                        //------------------
                        case 7:
                            m_cntReadFault++;
                            break;
                        case 9:
                            m_cntOtherFault++;
                            break;
                        case 3:
                        case 4:
                        case 5:
                        case 0:
                            m_cntNoProblem++;
                            break;
                        default:
                            m_cntNoProblem++;
                            break;

                    }
                }
            }

            //---------------
            //リードエラー判断のために再サーチ処理
            //読めなければリードエラー、読めればオーケー
            //---------------
            if (m_cntReadFault >= 1)
            {
                // Read faults are rechecked on the drive: alNgLog holds the distinct read-fault
                // LBAs, alReadFault holds those that still fail verification, and the rest move to
                // no problem. Example: three read-fault entries on two LBAs, one of them still
                // unreadable, give ReadFault 1 and raise NoProblem by 1. Both lists scan the whole
                // array, not only the counted entries, and this step sends commands to the drive.
                ArrayList alNgLog = GetPlaceOfReadFault(ref stSEL);
                ArrayList alReadFault = GetPlaceOfReadError(ref stSEL);

                m_cntReadFault = alReadFault.Count;
                m_cntNoProblem = m_cntNoProblem + (alNgLog.Count - alReadFault.Count);
            }
        }

        //-------------
        // データテーブルから、
        // 拡張コードに対応するタイプを返す
        //-------------
        public byte GetExtErrTypeInTable(byte ExtCd)
        {
            // The first matching code wins, and a code with no entry returns 0. SetExtErrCdTable
            // must have run first.
            byte Type = 0;  //"Normal"は 0。

            foreach (ExtErrCdDetail obs in ExtCdTable)
            {
                if (ExtCd == obs.ExtErrorCode)
                {
                    Type = obs.Type;
                    break;
                }
            }

            return Type;
        }

        //-------------
        // データテーブルから、
        // 拡張コードに対応するメッセージを返す
        //-------------
        public string GetExtErrMsgInTable(byte ExtCd)
        {
            // Uses the same search as GetExtErrTypeInTable but returns the message, or an empty
            // string when no code matches.
            string stMsg = "";        // 見つからなければ""；

            foreach (ExtErrCdDetail obs in ExtCdTable)
            {
                if (ExtCd == obs.ExtErrorCode)
                {
                    stMsg = obs.stMsg;
                    break;
                }
            }

            return stMsg;
        }

        //-------------
        // 拡張コードが記述されているファイル
        // ODEX.binを開き、ExtCdTable にデータを設定する
        //-------------
        public void SetExtErrCdTable()
        {
            // Rebuilds ExtCdTable from ODEX.bin in the application folder: the file is copied to a
            // temp file, GZLibClass decompresses it into a second temp file, and that file is read
            // line by line. A missing file or a failed decompression leaves the fresh 256-slot
            // table unfilled. Both temp files are deleted before each of the three returns.
            int Max_Record = 0;

            ExtCdTable = new ExtErrCdDetail[MAX_TABLE_INDEX];

            string path = Application.StartupPath;
            string file = path + "\\ODEX.bin";
            string BinSource = System.IO.Path.GetTempFileName();
            string UzpFile = System.IO.Path.GetTempFileName();
            ///システムディレクトリからODEX.binが読めなければ何もしない;
            if (System.IO.File.Exists(file) != true)
            {
                MyFileDelete(BinSource);
                MyFileDelete(UzpFile);
                return;
            }

            ///一時ファイルにコピー;
            System.IO.File.Copy(file, BinSource, true);

            ///一時ファイルをデコード;
            NorteVex.GUI.PCICard.GZLibClass GzipObj = new NorteVex.GUI.PCICard.GZLibClass();
            if (GzipObj.UnZipFile(BinSource, ref UzpFile, true) != 0)
            {
                MyFileDelete(BinSource);
                MyFileDelete(UzpFile);
                return;
            }

            MyFileDelete(BinSource);
            ///ファイル内容をオブジェクトに読み込み;
            System.IO.StreamReader sr = new System.IO.StreamReader(UzpFile, System.Text.Encoding.Default);
            // Lines are read in the system default encoding. Each non-blank line must hold three
            // tab-separated fields: a hex code, a decimal type and a message. For example, "1A",
            // "7", "msg" gives code 0x1A, type 7 and message msg. Convert throws on a field that
            // is not a valid number.
            while (sr.Peek() != -1)
            {
                string stRead = sr.ReadLine();

                if (stRead == "")
                {
                    continue;
                }
                string[] stArry = stRead.Split('\t');

                ExtCdTable[Max_Record].ExtErrorCode = System.Convert.ToByte(stArry[0], 16);
                ExtCdTable[Max_Record].Type = System.Convert.ToByte(stArry[1], 10);
                ExtCdTable[Max_Record].stMsg = stArry[2];

                Max_Record++;
            }

            sr.Close();
            MyFileDelete(UzpFile);
        }

        #region Definitions
        /// <summary>HDDInfoStruct.Category of the Qualenix products (DriveCategory bits).</summary>
        protected enum ModelProductCategory
        {
            /// <summary>
            /// SMARTReadErrLog and SMARTReadErrLogOut use these category values to choose the
            /// 255-entry layout, and IniAttrTable checks SLA_AUTO_MOBILITY.
            /// </summary>
            MF_MOBILITY = DriveCategory.QualenixTypeF,
            MF_MICRO = DriveCategory.QualenixTypeG,
            SLA_AUTO_MOBILITY = DriveCategory.QualenixTypeFJ,
        }

        /// <summary>SMART attribute IDs of the mobility drives.</summary>
        protected enum ATTRIBUTE_ID_MOBILITY
        {
            /// <summary>
            /// CheckSMARTAttribute compares attribute IDs against this value in its
            /// fixed-temperature rule.
            /// </summary>
            TEMPERATURE_CELSIUS_RAW = 0xC2,
        }
        #endregion
    }
}
