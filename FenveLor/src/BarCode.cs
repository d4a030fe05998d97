/*
 * Recognises scanned label strings and pulls part numbers, serial numbers, model names and dates
 * out of them. Each label family has a one-argument check that only tests the string's shape with
 * StringChk.Chk. It is paired with an extracting overload that reruns the check, cuts a fixed
 * slice and, for customer part numbers, looks the slice up in that family's UserDpn table.
 * loaddata must fill those thirteen tables before any CASE_ extractor or the table-driven MS2D
 * overload can find a match. Results come back through ref parameters, and the bool return reports
 * success.
 */
using System;
using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// Barcode 解譯類別
    /// </summary>
    public class BarCode
    {
        /// <summary>
        /// Shared checker, used only by wwyy2date; the public check methods each build their own
        /// local StringChk instead.
        /// </summary>
        private StringChk sc = new StringChk();
        /// <summary>
        /// Public model lookup that CASE_MODEL_MCF consults with the first two characters of a
        /// model label. Because the field is public and not readonly, callers can reach or replace
        /// it.
        /// </summary>
        public FenveLor.Mcf2Model mcf = new FenveLor.Mcf2Model();
        

        /// <summary>
        /// Thirteen lookup tables, one per bar-type name that loaddata accepts. Each CASE_
        /// extractor, and the table-driven MS2D overload, queries only its own table through
        /// getDpnModel. A row loaded under the wrong type name is therefore never found by the
        /// family that scans it.
        /// </summary>
        private FenveLor.UserDpn ud_ibm_evritra = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_generic_22 = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_torritix = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_generic_17 = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_hp_mobile = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_apple = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_pelvitia = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_solvimex = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_draviria_rsd = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_sun_11 = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_sun_10 = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_hp_desktop = new FenveLor.UserDpn();
        private FenveLor.UserDpn ud_ms2d = new FenveLor.UserDpn();


        /// <summary>
        /// 建構子
        /// </summary>
        public BarCode()
        {
            // refresh runs on every table at construction, so it has already run before any lookup
            // even if loaddata is never called.
            init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            //初始化

            ud_ibm_evritra.refresh();
            // The thirteen tables are refreshed in field order. A new bar type needs a field, a
            // line here, a line in setdefcount and a case in the loaddata switch; otherwise its
            // rows are never stored or prepared.
            ud_generic_22.refresh();
            ud_torritix.refresh();
            ud_generic_17.refresh();
            ud_hp_mobile.refresh();
            ud_apple.refresh();
            ud_pelvitia.refresh();
            ud_solvimex.refresh();
            ud_draviria_rsd.refresh();
            ud_sun_11.refresh();
            ud_sun_10.refresh();
            ud_hp_desktop.refresh();
            ud_ms2d.refresh();



        }

        /// <summary>
        /// Calls SetDefCount on every table. loaddata runs it only after all rows have been added,
        /// so each table sees its complete set of rows.
        /// </summary>
        private void setdefcount()
        {
            ud_ibm_evritra.SetDefCount();
            ud_generic_22.SetDefCount();
            ud_torritix.SetDefCount();
            ud_generic_17.SetDefCount();
            ud_hp_mobile.SetDefCount();
            ud_apple.SetDefCount();
            ud_pelvitia.SetDefCount();
            ud_solvimex.SetDefCount();
            ud_draviria_rsd.SetDefCount();
            ud_sun_11.SetDefCount();
            ud_sun_10.SetDefCount();
            ud_hp_desktop.SetDefCount();
            ud_ms2d.SetDefCount();
        }

        /// <summary>
        /// 載入 PN，for CMP use
        /// </summary>
        /// <param name="sCSNkey"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelType"></param>
        /// <param name="sBarType"></param>
        /// <param name="sRemark"></param>
        /// <returns></returns>
        public bool loaddata(string[] sCSNkey, string[] sDrvPN, string[] sModelType,string[] sBarType,string[] sRemark)
        {
            // br is never set to false, so loaddata returns true even when no row matched a known
            // bar type.
            bool br = true;
            // init runs before any add, so each table's refresh happens before this load's rows go
            // in.
            init();


            // The five arrays are read in parallel by index, with sCSNkey's length as the bound;
            // row i of every array describes one entry. An empty sCSNkey adds nothing, but init
            // and setdefcount still run.
            for(int i=0;i < sCSNkey.Length ;i++)
            {
                // Matching is an exact, case-sensitive string comparison. A row whose bar type is
                // not one of the thirteen names falls through the switch and is skipped without
                // error. For example, a row typed "APPLE" goes to ud_apple, where CASE_APPLE later
                // looks up a three-character key.
                switch(sBarType[i])
                {
                    case "IBM_EVRITRA":
                        ud_ibm_evritra.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "GENERIC_22":
                        ud_generic_22.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "TORRITIX":
                        ud_torritix.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "GENERIC_17":
                        ud_generic_17.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "HP_MOBILE":
                        ud_hp_mobile.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "APPLE":
                        ud_apple.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "PELVITIA":
                        ud_pelvitia.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "SOLVIMEX":
                        ud_solvimex.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "DRAVIRIA_RSD":
                        ud_draviria_rsd.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "SUN_11":
                        ud_sun_11.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "SUN_10":
                        ud_sun_10.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "HP_DESKTOP":
                        ud_hp_desktop.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                    case "MS2D":
                        ud_ms2d.add(sCSNkey[i], sDrvPN[i], sModelType[i], sBarType[i], sRemark[i]);
                        break;
                }
            }

            // Runs once, after every row is stored, rather than after each add.
            setdefcount();

            return br;
        }

        /// <summary>
        /// 判斷是否為2D MS Format (Format #2)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool MS2D(string stemp)
        {
            bool br = false;

            // Strings shorter than nine characters are rejected first, which also keeps the
            // two-character Substring below in range.
            if (stemp.Length < 9) return br;
            // The label must begin with N followed directly by the field delimiter.
            if (stemp.Substring(0, 2) != "N|") return br;

            // countItem yields delimiters plus one, so exactly nine delimiters (ten fields) are
            // accepted and a label with one field too many or too few fails. For example, "N|a|b"
            // counts as 3 fields.
            int icount = 0;
            countItem(stemp, "|", ref icount);
            if (icount == 10) br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為2D MS Format 並抓取PN及SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sDPN"></param>
        /// <param name="sCPN"></param>
        /// <returns></returns>
        public bool MS2D(string stemp, ref string sSn, ref string sDPN, ref string sCPN)
        {
            bool br = false;
            // Every extracting MS2D overload reruns the structural check first, so none of them
            // depends on the caller having called the one-argument form.
            if (!MS2D(stemp)) return br;

            // Ten slots match the field count just required, so decomp2D fills every slot. By the
            // reads below, field 1 is the drive part number, field 2 the serial and field 7 the
            // customer part number.
            string[] sCode = new string[10];
            decomp2D(stemp, "|", ref sCode);

            // Only three of the ten fields are read in this overload; the rest of the buffer is
            // ignored.
            sDPN = sCode[1];
            sSn = sCode[2];
            sCPN = sCode[7];
            // No table lookup takes place here, so any structurally valid label succeeds.
            br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為2D MS Format 並抓取PN及SN (Format#2)
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sDPN"></param>
        /// <param name="sCPN"></param>
        /// <returns></returns>
        public bool MS2D(string stemp,
                         ref string sSn,ref string sLogsn,ref string sModel, 
                         ref string sDPN, ref string sCPN, ref string sCsn, ref string sMFGdate)
        {
            bool br = false;
            if (!MS2D(stemp)) return br;

            string[] sCode = new string[10];
            decomp2D(stemp, "|", ref sCode);

            // Only the first seven characters of field 7 serve as the lookup key. When the field
            // is shorter, sCPN keeps whatever the caller passed in.
            if(sCode[7].Length >= 7)
                sCPN = sCode[7].Substring(0, 7);

            // The ud_ms2d table, filled from rows typed "MS2D", resolves the key. Its result is
            // what the method returns when the model comes back empty.
            br = ud_ms2d.getDpnModel(sCPN, ref sDPN, ref sModel);

            // A non-empty model means the label is recognised, and only then are the raw fields
            // copied out. The sDPN filled by the lookup is replaced by field 1, and the
            // seven-character sCPN by the full field 7.
            if (sModel != "")
            {
                sDPN = sCode[1];
                sSn = sCode[2];
                sLogsn = sCode[2];
                sCPN = sCode[7];
                sCsn = sCode[8];

                // Field 5 goes through wwyy2date: its first two characters count weeks and its
                // last two give the year. If it fails the pattern, sMFGdate is left unchanged but
                // br is still set true.
                wwyy2date(sCode[5], ref sMFGdate);
                
                br = true;
            }

            return br;
        }

        /// <summary>
        /// 判斷是否為2D MS Format 並抓取PN及SN (Format#2)
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sDPN"></param>
        /// <param name="sCPN"></param>
        /// <returns></returns>
        public bool MS2D(string stemp,
                         ref string sSn, ref string sLogsn,
                         ref string sDPN, ref string sCPN, ref string sCsn, ref string sMFGdate)
        {
            bool br = false;
            if (!MS2D(stemp)) return br;

            string[] sCode = new string[10];
            decomp2D(stemp, "|", ref sCode);

            // No table lookup takes place: any label that passes the structural check is accepted
            // and its fields are copied straight out. The serial is written to both sSn and
            // sLogsn.
            sDPN = sCode[1];
            sSn = sCode[2];
            sLogsn = sCode[2];
            sCPN = sCode[7];
            sCsn = sCode[8];

            wwyy2date(sCode[5], ref sMFGdate);

            // True whenever the structure matched, whether or not the date conversion succeeded.
            br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為2D MS Format 並抓取PN及SN (Format#2)
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="drv"></param>
        /// <returns></returns>
        public bool MS2D(string stemp, ref DrvData drv)
        {
            bool br = false;
            if (!MS2D(stemp)) return br;

            string[] sCode = new string[10];
            decomp2D(stemp, "|", ref sCode);

            string sCPN, sDrvPN, sModelStr, sModelidStr;
            sCPN = "";
            sDrvPN = "";
            sModelStr = "";
            sModelidStr = "";

            // The key is the first seven characters of field 7, or empty when the field is
            // shorter; an empty key falls to the default case.
            if (sCode[7].Length >= 7)
                sCPN = sCode[7].Substring(0, 7);

            // Recognition is hard-coded here rather than read from ud_ms2d. Only the one listed
            // key is known; any other key leaves drv unchanged and returns false.
            switch (sCPN)
            {
                case "X801852":
                    sDrvPN = "HTS541020G9SA00";
                    sModelStr = "MORAGAPLUS-B";
                    sModelidStr = "MPB1VA";
                    drv.sLogsn = sCode[2];
                    break;
                default:
                    sDrvPN = "";
                    sModelStr = "";
                    sModelidStr = "";
                    break;
            }

            // sDrvPN is non-empty only when a case matched, so it serves as the found flag.
            if (sDrvPN != "")
            {
                drv.sModelid = sModelidStr;
                drv.sModel = sDrvPN;
                drv.sPN = sModelStr;
                drv.sDPN = sCode[1];
                drv.sSn = sCode[2];
                drv.sCPN = sCode[7];
                drv.sCsn = sCode[8];

                // The date is written straight into drv.sMFGdate; if field 5 fails the pattern,
                // that member keeps its earlier value.
                wwyy2date(sCode[5], ref drv.sMFGdate);

                br = true;
            }
            
            return br;
        }

        /// <summary>
        /// Turns a four-character wwyy string into an MM/dd/yyyy date by counting whole weeks from
        /// January 1 of 20yy. Example: "0504" gives year 2004 and ww 5, so January 1 plus 28 days,
        /// which is "01/29/2004". sdate is written only when the pattern check passes.
        /// </summary>
        private bool wwyy2date(string swwyy, ref string sdate)
        {
            bool br = false;
            if (!sc.Chk(swwyy, "####")) return br;

            // The century is fixed at 20, so years can only fall in 2000–2099.
            string syear = "20" + swwyy.Substring(2, 2);
            int ww = Convert.ToInt32(swwyy.Substring(0, 2));


            // Convert.ToDateTime parses this text using the current culture.
            DateTime dtYear = Convert.ToDateTime(syear + "/01/01");

            // Week 1 is January 1 itself, and each later week adds seven days. A week of 00 steps
            // back seven days into the previous year.
            dtYear = dtYear.AddDays(7*(ww-1));

            // In a custom format string "/" stands for the culture's date separator, so the
            // separator in the output follows the current culture.
            sdate = dtYear.ToString("MM/dd/yyyy");
            string syy, sMM, sdd;
            syy = dtYear.ToString("yyyy");
            sMM = dtYear.ToString("MM");
            sdd = dtYear.ToString("dd");
            br = true;

            
            return br;
        }

        /// <summary>
        /// Counts the fields of stemp split on sdelimita by hopping with IndexOf from one delimiter
        /// to the next. icount ends as delimiters plus one, so a string with no delimiter counts as
        /// one field. The return value stays false; MS2D reads only icount.
        /// </summary>
        private bool countItem(string stemp, string sdelimita, ref int icount)
        {
            bool br = false;
            int MaxBufLen = 255;
            int i;
            int j = stemp.IndexOf(sdelimita);
            int n = stemp.Length;

            int k1;
            k1 = -1;
            i = 0; 
            while (j != -1)
            {
                if (i < MaxBufLen) stemp.Substring(k1 + 1, j - k1 - 1);
                k1 = j;
                // With the one-character "|" that MS2D passes, each search starts just past the
                // previous hit, so every delimiter is counted once.
                j = stemp.IndexOf(sdelimita, j + 1);
                i++;
            }
            icount = i + 1;
            return br;
        }

        /// <summary>
        /// 將條碼拆解 (For 2D MS Format)
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sdelimita"></param>
        /// <param name="sBuf"></param>
        /// <returns></returns>
        private bool decomp2D(string stemp, string sdelimita, ref string[] sBuf)
        {
            bool br = false;

            // The buffer's own length caps how many fields are stored; fields beyond the cap are
            // still walked but dropped.
            int MaxBufLen = sBuf.GetLength(0);
            int i;

            int j = stemp.IndexOf(sdelimita);
            int k1;

            int n = stemp.Length;
            k1 = -1;
            i = 0;

            // Each pass copies the text between the previous delimiter (k1, starting at -1) and
            // the current one, so adjacent delimiters yield empty fields. For "N|A|B" this loop
            // stores "N" and "A".
            while(j != -1)
            {
                if (i < MaxBufLen) sBuf[i] = stemp.Substring(k1 + 1, j - k1 - 1);
                k1 = j;
                j = stemp.IndexOf(sdelimita, j + 1);
                i++;
            }
            // The text after the last delimiter becomes the final field, "B" in the example above,
            // provided a slot is left.
            if(i < MaxBufLen) sBuf[i] = stemp.Substring(k1 + 1, n - k1 - 1);
            
            i++;
            // Slots past the last field are set to "", so a reused buffer holds no values from an
            // earlier call.
            for (int a = i; a < MaxBufLen; a++) sBuf[a] = "";
            
            return br;

        }

        /// <summary>
        /// 判斷是否為Correct PN format
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool JUDGE_CORRECT_PN(string stemp,ref string sDPN)
        {
            bool br = false;
            StringChk sc = new StringChk();

            // The input must fit one of two seven-symbol patterns. Callers pass exactly seven
            // characters cut from a longer label.
            if ((sc.Chk(stemp, "##@####")) || (sc.Chk(stemp, "#@#####")))
            {
                string sDPNKey;
                // The first three characters are the prefix key tested against the list below.
                sDPNKey = stemp.Substring(0, 3);
                switch (sDPNKey)
                {
                    case "07N":
                    case "08K":
                    case "13G":
                    case "14R":
                    case "17P":
                    case "17R":
                    case "18P":
                    case "19K":
                    case "21R":
                    case "22K":
                    case "24P":
                    case "33P":
                    case "96P":
                        // sDPN receives the whole seven-character input, not just the prefix.
                        sDPN = stemp;
                        br = true;
                        break;
                }
                // This second switch runs whether or not the first one matched, and a listed
                // two-character prefix also accepts the value. If neither switch matches, sDPN is
                // left untouched and false is returned.
                switch (stemp.Substring(0, 2))
                {
                    case "0A":
                    case "0B":
                    case "0C":
                    case "0Y":
                    case "0F":
                    case "0J":
                        sDPN = stemp;
                        br = true;
                        break;
                }
            }
            return br;
        }

        /// <summary>
        /// 判斷是否為MFG DATE
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sMFGdate"></param>
        /// <returns></returns>
        public bool GET_MFGDATE(string stemp, ref string sMFGdate)
        {
            bool br = false;
            // Cleared up front so that every false return leaves an empty date.
            sMFGdate = "";

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "######@&&&&&@&&&&&&@"))
            {
                string syear, smonth, sday;
                // The first six characters are read as yymmdd.
                syear = stemp.Substring(0, 2);
                smonth = stemp.Substring(2, 2);
                sday = stemp.Substring(4, 2);

                uint syear_100 = 2000 + Convert.ToUInt32(syear);
                uint smonth_100 = Convert.ToUInt32(smonth);
                uint sday_100 = Convert.ToUInt32(sday);

                //check the format is right or wrong
                if (smonth_100 == 0 || smonth_100 > 12) return br;
                // Together with the month test above, a month outside 1–12 or a day outside 1–31
                // returns false with the cleared date.
                if (sday_100 == 0 || sday_100 > 31) return br;

                // A day beyond the month's length is lowered to the month's last day instead of
                // being rejected, and a year counts as leap when divisible by four. Example: a
                // leading "030231" gives year 2003, which is not divisible by four, so the day
                // becomes 28 and the result is "02/28/2003".
                switch (smonth)
                {
                    case "02":
                        if (syear_100 % 4 == 0)
                        {
                            //leap year
                            if (sday_100 > 29) sday = "29";
                        }
                        else
                        {
                            //non-leap year
                            if (sday_100 > 28) sday = "28";
                        }
                        break;
                    case "04":
                    case "06":
                    case "09":
                    case "11":
                        if (sday_100 > 30) sday = "30";
                        break;
                    default:
                        if (sday_100 > 31) sday = "31";
                        break;
                }


                // Built from the original text pieces, so the two-digit month and day keep their
                // leading zeros.
                sMFGdate = smonth + "/" + sday + "/20" + syear;
                br = true;
            }

            return br;
        }

        /// <summary>
        /// 判斷是否為IBM Evritra(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_IBM_EVRITRA(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // Shape test only; no table is consulted. This pattern is identical to the first
            // CASE_GENERIC_22 pattern, so which family a label lands in depends on which check the
            // caller tries first.
            if (sc.Chk(stemp, "11S##@####&&&&&&&&&&&&")) br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為IBM Evritra(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_IBM_EVRITRA(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_IBM_EVRITRA(stemp)) return br;

            // The seven characters after the three-character leading prefix form the customer part
            // number key.
            sCstmPN = stemp.Substring(3, 7);

            // The result, and whether sDrvPN and sModelStr get filled, depends on ud_ipm_evritra's
            // rows typed "IBM_EVRITRA" in loaddata.
            br = ud_ibm_evritra.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }

        /// <summary>
        /// 判斷是否為Generic 22(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_GENERIC_22(string stemp)
        {
            bool br = false;
            string sDPNKey = "";

            StringChk sc = new StringChk();
            // Either of two patterns is accepted, and characters 3–9 must also pass
            // JUDGE_CORRECT_PN. The part number that method writes into sDPNKey is not kept.
            if ((sc.Chk(stemp, "11S##@####&&&&&&&&&&&&")) || (sc.Chk(stemp, "11S#@#####&&&&&&&&&&&&")))
            {
                if (JUDGE_CORRECT_PN(stemp.Substring(3, 7), ref sDPNKey))
                {
                    br = true;
                }
            }
            return br;
        }

        /// <summary>
        /// 判斷是否為Generic 22(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_GENERIC_22(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_GENERIC_22(stemp)) return br;

            // Same slice as the IBM_EVRITRA extractor, but looked up in ud_generic_22.
            sCstmPN = stemp.Substring(3, 7);

            br = ud_generic_22.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }

        /// <summary>
        /// 判斷是否為Dell(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_TORRITIX(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // The non-short-circuit | evaluates both pattern checks; the outcome equals a logical
            // OR of the two.
            if (sc.Chk(stemp, "&&#&&###&&&&&#&&&&&&") | sc.Chk(stemp, "&&#&&&&&&&&&&&&&&&&&&&&"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Dell(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_TORRITIX(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_TORRITIX(stemp)) return br;

            // The key is the six characters starting at index 2.
            sCstmPN = stemp.Substring(2, 6);

            br = ud_torritix.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }

        /// <summary>
        /// 判斷是否為Generic 17(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_GENERIC_17(string stemp)
        {
            bool br = false;
            string sDPNKey = "";

            StringChk sc = new StringChk();
            // The first seven positions of both patterns equal the two shapes JUDGE_CORRECT_PN
            // accepts, and that method then checks the prefix of those seven characters.
            if ((sc.Chk(stemp, "##@####&&&&&&&&#&")) || (sc.Chk(stemp, "#@#####&&&&&&&&#&")))
            {
                if (JUDGE_CORRECT_PN(stemp.Substring(0, 7), ref sDPNKey))
                {
                    br = true;
                }
            }
            return br;
        }

        /// <summary>
        /// 判斷是否為Generic 17(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_GENERIC_17(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_GENERIC_17(stemp)) return br;

            // Here the part number sits at the very start of the label, unlike the 22-symbol
            // family, where it follows a three-character prefix.
            sCstmPN = stemp.Substring(0, 7);

            br = ud_generic_17.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }


        /// <summary>
        /// 判斷是否為HP Mobile CPN Format(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_HP_MOBILE(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // Shape test only; the lookup happens in the extracting overload.
            if (sc.Chk(stemp, "2&&&&&&&&&&&&&"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為HP Mobile CPN Format(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_HP_MOBILE(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_HP_MOBILE(stemp)) return br;

            // Only four characters, at indexes 1 to 4, form the key, so this family's table must
            // hold four-character customer part numbers.
            sCstmPN = stemp.Substring(1, 4);

            br = ud_hp_mobile.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }

        /// <summary>
        /// 判斷是否為HP Desktop CPN Format(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_HP_DESKTOP(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "####-####"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為HP Desktop CPN Format(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_HP_DESKTOP(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_HP_DESKTOP(stemp)) return br;

            // The whole scanned string is the key, so table entries must be stored in the same
            // form as scanned.
            sCstmPN = stemp;

            // The result comes from ud_hp_desktop, filled by rows typed "HP_DESKTOP".
            br = ud_hp_desktop.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }

        /// <summary>
        /// 判斷是否為Apple(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_APPLE(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "&&#&&&&&&&&&&"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Apple(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_APPLE(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_APPLE(stemp)) return br;

            // The key is the three characters at indexes 9 to 11; the rest of the label is not
            // used.
            sCstmPN = stemp.Substring(9, 3);
            
            br = ud_apple.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }


        /// <summary>
        /// 判斷是否為Pelvitia(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_PELVITIA(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "1P@@######-##"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Pelvitia(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_PELVITIA(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_PELVITIA(stemp)) return br;

            // Eight characters starting at index 2, after the two-character leading prefix, form
            // the key; the trailing part of the label is left out.
            sCstmPN = stemp.Substring(2, 8);

            br = ud_pelvitia.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);
            
            return br;
        }


        /// <summary>
        /// 判斷是否為Solvimex(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_SOLVIMEX(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "G8BC&&&&&&&&"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Solvimex(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_SOLVIMEX(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_SOLVIMEX(stemp)) return br;

            // The first twelve characters, the full pattern length, form the key, so the fixed
            // leading prefix is part of every table entry.
            sCstmPN = stemp.Substring(0, 12);

            br = ud_solvimex.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }


        /// <summary>
        /// 判斷是否為Draviria RSD(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_DRAVIRIA_RSD(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "DKR&&-&&&&&"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Draviria RSD(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_DRAVIRIA_RSD(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_DRAVIRIA_RSD(stemp)) return br;

            // The first eleven characters, the pattern's full length, form the key, prefix
            // included.
            sCstmPN = stemp.Substring(0, 11);

            br = ud_draviria_rsd.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }


        /// <summary>
        /// 判斷是否為Sun_11(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_SUN_11(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "###-####-##"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Sun_11(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_SUN_11(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_SUN_11(stemp)) return br;

            // The key is the first eight characters, dropping the three-symbol suffix the pattern
            // ends with.
            sCstmPN = stemp.Substring(0, 8);

            br = ud_sun_11.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }


        /// <summary>
        /// 判斷是否為Sun_10(errata版)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_SUN_10(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            if (sc.Chk(stemp, "#######-##"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為Sun_10(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool CASE_SUN_10(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_SUN_10(stemp)) return br;

            // The key is the first seven characters, dropping the three-symbol suffix the pattern
            // ends with.
            sCstmPN = stemp.Substring(0, 7);

            br = ud_sun_10.getDpnModel(sCstmPN, ref sDrvPN, ref sModelStr);

            return br;
        }

        /// <summary>
        /// 判斷是否為Mfgid(APS U)
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_MFGID(string stemp)
        {
            bool br = false;
            int ilen;

            ilen = stemp.Length;

            // Only lengths 6, 14 and 20 are accepted; any other length falls out of the switch and
            // returns false.
            switch (ilen)
            {
                case 6:
                case 14:
                case 20:
                    // The candidate id is the first six characters for 6- and 14-character input,
                    // and indexes 6–11 for 20-character input. These are the same positions where
                    // GET_SN_8's 14- and 20-character patterns place an "@&&&&&" segment.
                    if (ilen == 6 || ilen == 14)
                    {
                        stemp = stemp.Substring(0, 6);
                    }
                    else if (ilen == 20)
                    {
                        stemp = stemp.Substring(6, 6);
                    }

                    StringChk sc = new StringChk();
                    if (!sc.Chk(stemp, "@&&&&&"))
                        return br;
                    else
                        br = true;

                    break;
            }
            return br;
        }

        /// <summary>
        /// 判斷是否為Mfgid(APS U)並抓取MFGID
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sMfgid"></param>
        /// <returns></returns>
        public bool CASE_MFGID(string stemp, ref string sMfgid, FenveLor.Mfgid2PrdName mfg2p)
        {
            bool br = false;
            // Reruns the shape test, then repeats the same slicing, because the validator's
            // reassignment of stemp only changed its own copy.
            if (!CASE_MFGID(stemp)) return br;

            int ilen;
            ilen = stemp.Length;

            if (ilen == 6 || ilen == 14)
            {
                stemp = stemp.Substring(0, 6);
            }
            else if (ilen == 20)
            {
                stemp = stemp.Substring(6, 6);
            }

            // The sliced id must also be known to mfg2p before it is written to sMfgid. For a
            // 20-character label, that id is the six characters after the leading six that
            // GET_MFGDATE reads as yymmdd.
            if (mfg2p.chkMfgid(stemp))
            {
                sMfgid = stemp;
                br = true;
            }

            return br;
        }


        /// <summary>
        /// 判斷是否為MODEL_DRAVIRIA_SCSI
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sModelStr"></param>
        /// <param name="sModelidStr"></param>
        /// <returns></returns>
        public bool CASE_MODEL_DRAVIRIA_SCSI(string stemp, ref string sModelStr, ref string sModelidStr)
        {
            bool br = false;
            // Length is checked separately because every table key is exactly ten characters, some
            // ending in a space.
            if (stemp.Length != 10) return br;

            StringChk sc = new StringChk();
            // Either pattern is enough; they differ only in the last position, where the first
            // pattern has a space.
            if ((!sc.Chk(stemp, "DK##&@-## ")) && (!sc.Chk(stemp, "DK##&@-##@"))) return br;

            string sModel, sModelid;
            sModel = "";
            sModelid = "";

            // Lookup is a hard-coded table. The model name drops any trailing space, while the id
            // keeps all ten characters: "DK23CA-30 " yields model "DK23CA-30" and id "DK23CA-30 ".
            // An unlisted string leaves both outputs untouched and returns false.
            switch (stemp)
            {
            	case "DK14FA-20 ":
                    sModel = "DK14FA-20";
                    sModelid = stemp;
            		break;
                case "DK13FA-40 ":
                    sModel = "DK13FA-40";
                    sModelid = stemp;
                    break;
                case "DK14FA-15D":
                    sModel = "DK14FA-15D";
                    sModelid = stemp;
			        break;
                case "DK13FA-30D":
                    sModel = "DK13FA-30D";
                    sModelid = stemp;
			        break;
                case "DK23FA-30 ":
                    sModel = "DK23FA-30";
                    sModelid = stemp;
		            break;
                case "DK23FA-40 ":
                    sModel = "DK23FA-40";
                    sModelid = stemp;
			        break;
                case "DK23FA-60 ":
                    sModel = "DK23FA-60";
                    sModelid = stemp;
			        break;
                case "DK23FA-80 ":
                    sModel = "DK23FA-80";
                    sModelid = stemp;
			        break;
                case "DK23FB-20 ":
                    sModel = "DK23FB-20";
                    sModelid = stemp;
			        break;
                case "DK23FB-30 ":
                    sModel = "DK23FB-30";
                    sModelid = stemp;
			        break;
                case "DK23FB-40 ":
                    sModel = "DK23FB-40";
                    sModelid = stemp;
			        break;
                case "DK23FB-60 ":
                    sModel = "DK23FB-60";
                    sModelid = stemp;
			        break;
                case "DK23FA-20J":
                    sModel = "DK23FA-20J";
                    sModelid = stemp;
			        break;
                case "DK23FA-20N":
                    sModel = "DK23FA-20N";
                    sModelid = stemp;
			        break;
                case "DK23EA-20 ":
                    sModel = "DK23EA-20";
                    sModelid = stemp;
			        break;
                case "DK23EA-30 ":
                    sModel = "DK23EA-30";
                    sModelid = stemp;
			        break;
                case "DK23EA-40 ":
                    sModel = "DK23EA-40";
                    sModelid = stemp;
			        break;
                case "DK23EA-60 ":
                    sModel = "DK23EA-60";
                    sModelid = stemp;
			        break;
                case "DK23EB-20 ":
                    sModel = "DK23EB-20";
                    sModelid = stemp;
			        break;
                case "DK23EB-40 ":
                    sModel = "DK23EB-40";
                    sModelid = stemp;
			        break;
                case "DK23DA-10F":
                    sModel = "DK23DA-10F";
                    sModelid = stemp;
			        break;
                case "DK23DA-20F":
                    sModel = "DK23DA-20F";
                    sModelid = stemp;
			        break;
                case "DK23DA-30F":
                    sModel = "DK23DA-30F";
                    sModelid = stemp;
			        break;
                case "DK23DA-30D":
                    sModel = "DK23DA-30D";
                    sModelid = stemp;
			        break;
                case "DK23DA-40F":
                    sModel = "DK23DA-40F";
                    sModelid = stemp;
			        break;
                case "DK23DA-16N":
                    sModel = "DK23DA-16N";
                    sModelid = stemp;
			        break;
                case "DK23CA-60 ":
                    sModel = "DK23CA-60";
                    sModelid = stemp;
			        break;
                case "DK23CA-75 ":
                    sModel = "DK23CA-75";
                    sModelid = stemp;
			        break;
                case "DK23CA-10 ":
                    sModel = "DK23CA-10";
                    sModelid = stemp;
			        break;
                case "DK23CA-12 ":
                    sModel = "DK23CA-12";
                    sModelid = stemp;
			        break;
                case "DK23CA-15 ":
                    sModel = "DK23CA-15";
                    sModelid = stemp;
			        break;
                case "DK23CA-15F":
                    sModel = "DK23CA-15F";
                    sModelid = stemp;
			        break;
                case "DK23CA-20 ":
                    sModel = "DK23CA-20";
                    sModelid = stemp;
			        break;
                case "DK23CA-20F":
                    sModel = "DK23CA-20F";
                    sModelid = stemp;
			        break;
                case "DK23CA-30 ":
                    sModel = "DK23CA-30";
                    sModelid = stemp;
			        break;
                case "DK23CA-30F":
                    sModel = "DK23CA-30F";
                    sModelid = stemp;
			        break;
                default:
                    sModelid = "";
			        break;
            }

            // sModelid doubles as the found flag; it stays empty only in the default case.
            if (sModelid != "")
            {
                sModelStr = sModel;
                sModelidStr = sModelid;
                br = true;
            }

            return br;
        }

        /// <summary>
        /// 判斷是否為MODEL_15
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sModelStr"></param>
        /// <param name="sModelidStr"></param>
        /// <returns></returns>
        public bool CASE_MODEL_15(string stemp, ref string sModelStr, ref string sModelidStr)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // The string must fit this pattern before the hard-coded table is searched; otherwise
            // false is returned with the outputs untouched.
            if (!sc.Chk(stemp, "H@@######&&&&&&")) return br;

            string sModel, sModelid;
            sModel = "";
            sModelid = "";

            // For the HMS entries the id is the fixed text "UNKNOWN". For the other entries that
            // set an id, model and id are both the scanned string. Only entries that leave a
            // non-empty id are reported as found.
            switch (stemp)
            {
                case "HMS360404D5CF00":
                    sModelid = "UNKNOWN";
                    sModel = stemp;
                    break;
                case "HMS360402D5CF00":
                    sModelid = "UNKNOWN";
                    sModel = stemp;
                    break;
                case "HMS360606D5CF00":
                    sModelid = "UNKNOWN";
                    sModel = stemp;
                    break;
                case "HMS360604D5CF00":
                    sModelid = "UNKNOWN";
                    sModel = stemp;
                    break;
                case "HMS360602D5CF00":
                    sModelid = "UNKNOWN";
                    sModel = stemp;
                    break;
                case "HTS721040G9AT00":
                    sModel = stemp;
                    break;
                case "HTS721060G9AT00":
                    sModel = stemp;
                    break;
                case "HTS721080G9AT00":
                    sModel = stemp;
                    break;
                case "HTS721010G9AT00":
                    sModel = stemp;
                    break;
                case "HEJ423030F9AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HEN423030F9AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HEJ423020F9AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HEN423020F9AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HHV428080F9SV00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HHV428040F9SV00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HHD424020F7SV00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HHD426030G7SV00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426060G9AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426040G9AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426030G7AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426020G7AT00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426030G7CE00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426020G7CE10":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426020G7CE00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426060G8CE00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426040G8CE00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426030G5CE00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                case "HTC426020G5CE00":
                    sModelid = stemp;
                    sModel = stemp;
                    break;
                default:
                    sModelid = "";
                    break;
            }

            if (sModelid != "")
            {
                sModelStr = sModel;
                sModelidStr = sModelid;
                br = true;
            }

            return br;
        }


        /// <summary>
        /// 判斷是否為MODEL_15
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool CASE_MODEL_15(string stemp)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // Shape test only, against this overload's own pattern, and no table is consulted. A
            // true result here does not mean the three-argument overload will find the model.
            if (!sc.Chk(stemp, "H@@#&####&&&&&&")) return br;

            br = true;

            return br;
        }


        /// <summary>
        /// 判斷是否為MODEL_DRAVIRIA_FCAL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sModelStr"></param>
        /// <param name="sModelidStr"></param>
        /// <returns></returns>
        public bool CASE_MODEL_DRAVIRIA_FCAL(string stemp, ref string sModelStr, ref string sModelidStr)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // The shape check narrows input to the DK32FJ- family before the table. Each of the
            // sixteen listed codes returns itself as both model and id.
            if (!sc.Chk(stemp, "DK32FJ-##@@")) return br;

            string sModel, sModelid;
            sModel = "";
            sModelid = "";

            switch (stemp)
            {
                case "DK32FJ-30FC":
                    sModel = "DK32FJ-30FC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-14FC":
                    sModel = "DK32FJ-14FC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-72FC":
                    sModel = "DK32FJ-72FC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-36FC":
                    sModel = "DK32FJ-36FC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-30NC":
                    sModel = "DK32FJ-30NC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-14NC":
                    sModel = "DK32FJ-14NC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-72NC":
                    sModel = "DK32FJ-72NC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-36NC":
                    sModel = "DK32FJ-36NC";
                    sModelid = stemp;
                    break;
                case "DK32FJ-30NW":
                    sModel = "DK32FJ-30NW";
                    sModelid = stemp;
                    break;
                case "DK32FJ-14NW":
                    sModel = "DK32FJ-14NW";
                    sModelid = stemp;
                    break;
                case "DK32FJ-72NW":
                    sModel = "DK32FJ-72NW";
                    sModelid = stemp;
                    break;
                case "DK32FJ-36NW":
                    sModel = "DK32FJ-36NW";
                    sModelid = stemp;
                    break;
                case "DK32FJ-30FE":
                    sModel = "DK32FJ-30FE";
                    sModelid = stemp;
                    break;
                case "DK32FJ-14FE":
                    sModel = "DK32FJ-14FE";
                    sModelid = stemp;
                    break;
                case "DK32FJ-72FE":
                    sModel = "DK32FJ-72FE";
                    sModelid = stemp;
                    break;
                case "DK32FJ-36FE":
                    sModel = "DK32FJ-36FE";
                    sModelid = stemp;
                    break;
                default:
                    sModelid = "";
                    break;
            }

            if (sModelid != "")
            {
                sModelStr = sModel;
                sModelidStr = sModelid;
                br = true;
            }


            return br;
        }

        /// <summary>
        /// 判斷是否為MODEL_MCF
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sModelStr"></param>
        /// <param name="sModelidStr"></param>
        /// <returns></returns>
        public bool CASE_MODEL_MCF(string stemp, ref string sModelStr, ref string sModelidStr)
        {
            bool br = false;

            StringChk sc = new StringChk();
            // A nine-symbol pattern; a string of any other shape returns false without touching
            // the outputs.
            if (!sc.Chk(stemp, "@&&&&&&&&")) return br;

            string sModel;
            sModel = "";

            //1st char -> ModelName
            if (stemp.Substring(0, 1) == "G")
                sModel = "GOLDCREST-FAMILY";

            // A leading G first sets a family name. mcf.getModel then receives the first two
            // characters and that name by ref, so whatever it leaves in sModel decides the result.
            mcf.getModel(stemp.Substring(0, 2), ref sModel);

            if (sModel != "")
            {
                sModelStr = sModel;
                // The id is the six characters at indexes 2–7, leaving out the two-character
                // prefix and the ninth character: "GX123456Z" gives "123456".
                sModelidStr = stemp.Substring(2, 6);
                br = true;
            }

            return br;
        }

        /// <summary>
        /// 判斷是否為8碼SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public bool GET_SN_8(string stemp)
        {
            bool br = false;
            int ilen;

            ilen = stemp.Length;

            // Lengths 8, 14 and 20 are each tested against their own pattern, and any other length
            // returns false. The 20-character pattern is the same one GET_MFGDATE uses.
            switch (ilen)
            {
                case 8:
                case 14:
                case 20:
                    StringChk sc = new StringChk();
                    if (ilen == 8)
                    {
                        if (sc.Chk(stemp, "&&&&&&&@"))
                            br = true;
                        else
                            return br;
                    }
                    else if (ilen == 14)
                    {
                        if (sc.Chk(stemp, "@&&&&&@&&&&&&@"))
                            br = true;
                        else
                            return br;
                    }
                    else if (ilen == 20)
                    {
                        if (sc.Chk(stemp, "######@&&&&&@&&&&&&@"))
                            br = true;
                        else
                            return br;
                    }
                    break;
            }
            return br;
        }

        /// <summary>
        /// 判斷是否為8碼SN並抓取SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <returns></returns>
        public bool GET_SN_8(string stemp, ref string sSn)
        {
            bool br = false;
            if (!GET_SN_8(stemp)) return br;

            int ilen;
            ilen = stemp.Length;

            // The serial is the last eight characters of a 14- or 20-character label (indexes 6–13
            // or 12–19), and the whole string for length 8.
            if (ilen == 14)
            {
                stemp = stemp.Substring(6, 8);
            }
            else if (ilen == 20)
            {
                stemp = stemp.Substring(12, 8);
            }

            sSn = stemp;
            br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為8碼SN並抓取SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <param name="s2p"></param>
        /// <returns></returns>
        public bool GET_SN_8(string stemp, ref string sSn, ref string sLogsn, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;
            if (!GET_SN_8(stemp)) return br;

            int ilen;
            ilen = stemp.Length;

            if (ilen == 14)
            {
                stemp = stemp.Substring(6, 8);
            }
            else if (ilen == 20)
            {
                stemp = stemp.Substring(12, 8);
            }

            // The candidate serial must also pass s2p.chkSN; only then are sSn and sLogsn both set
            // to it.
            if (s2p.chkSN(stemp))
            {
                sSn = stemp;
                sLogsn = stemp;
                br = true;
            }

            return br;
        }

        /// <summary>
        /// Convenience overload that discards the log serial.
        /// </summary>
        public bool GET_SN_8(string stemp, ref string sSn, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;
            string sLogSn = "";

            br = GET_SN_8(stemp,ref sSn,ref sLogSn,s2p);

            return br;
        }

        /// <summary>
        /// 判斷是否為MicroDrive
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <param name="sMfgid"></param>
        /// <param name="s2p"></param>
        /// <returns></returns>
        public bool GET_SN_MicroDrive(string stemp, ref string sSn, ref string sLogsn, ref string sMfgid, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;
            // Exactly eight characters, checked against the same pattern GET_SN_8 uses for that
            // length, after which s2p.chkMD decides.
            if (stemp.Length != 8) return br;

            StringChk sc = new StringChk();
            if (!sc.Chk(stemp, "&&&&&&&@")) return br;

            if (s2p.chkMD(stemp))
            {
                sSn = stemp;
                sLogsn = stemp;
                // sMfgid is set to the fixed text "UNKNOWN" rather than taken from the label.
                sMfgid = "UNKNOWN";
                br = true;
            }

            return br;
        }

        /// <summary>
        /// 判斷是否為MicroDrive
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sMfgid"></param>
        /// <param name="s2p"></param>
        /// <returns></returns>
        public bool GET_SN_MicroDrive(string stemp, ref string sSn, ref string sMfgid, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;
            string sLogsn = "";

            br = GET_SN_MicroDrive(stemp,ref sSn,ref sLogsn, ref sMfgid, s2p);

            return br;
        }

        /// <summary>
        /// Convenience overload that discards both the log serial and the manufacturing id.
        /// </summary>
        public bool GET_SN_MicroDrive(string stemp, ref string sSn, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;
            string sLogsn = "";
            string sMfgid = "";

            br = GET_SN_MicroDrive(stemp, ref sSn, ref sLogsn, ref sMfgid, s2p);

            return br;
        }


        /// <summary>
        /// 判斷是否為Goldcrest-Slim
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <param name="sPN"></param>
        /// <param name="s2p"></param>
        /// <returns></returns>
        //errata 0.21
        public bool GET_SN_8GS(string stemp, ref string sSn, ref string sLogsn, ref string sPN, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;

            if (stemp.Length != 8) return br;

            StringChk sc = new StringChk();
            if (!sc.Chk(stemp, "&&&&&&&&")) return br;

            // Only four two-character prefixes are recognised. The full string becomes the serial
            // and its last six characters the log serial, so "GN123456" gives log serial "123456".
            switch (stemp.Substring(0, 2))
            {
                case "GN":
                case "GM":
                case "GL":
                case "GK":
                    sSn = stemp;
                    sPN = "GOLDCREST-SLIM";
                    sLogsn = stemp.Substring(2, 6);
                    br = true;
                    break;
            }


            return br;
        }

        public bool GET_SN_8GS(string stemp, ref string sSn, FenveLor.Sn2PrdName s2p)
        {
            bool br = false;
            string sLogsn = "";
            string sPN = "";

            br = GET_SN_8GS(stemp, ref sSn,ref sLogsn,ref sPN, s2p);

            return br;
        }

        /// <summary>
        /// 判斷是否為10碼SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <returns></returns>
        //errata 0.20 
        public bool GET_SN_10(string stemp, ref string sSn, ref string sLogsn)
        {
            bool br = false;
            if (stemp.Length != 10) return br;

            StringChk sc = new StringChk();
            if (!sc.Chk(stemp, "&&&&&&&&&&")) return br;

            sSn = stemp;
            // The log serial is the last six of the ten characters.
            sLogsn = stemp.Substring(4, 6);
            br = true;

            return br;
        }

        public bool GET_SN_10(string stemp, ref string sSn)
        {
            bool br = false;
            string sLogsn = "";

            br = GET_SN_10(stemp, ref sSn,ref sLogsn);

            return br;
        }


        /// <summary>
        /// 判斷是否為Python-A
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <param name="sPN"></param>
        /// <returns></returns>
        //errata 0.22
        public bool GET_SN_10PY(string stemp, ref string sSn, ref string sLogsn, ref string sPN)
        {
            bool br = false;
            // Both 10- and 8-character forms are handled; anything else returns false before any
            // output is written.
            if ((stemp.Length != 10) && (stemp.Length != 8)) return br;

            StringChk sc = new StringChk();

            if (stemp.Length == 10)
            {
                // Both patterns must pass for the 10-character form.
                if (!sc.Chk(stemp, "##@&&&&&&@")) return br;
                if (!sc.Chk(stemp, "5#V&&&&&&A")) return br;

                // Dropping the first two characters leaves eight, the same length as the log
                // serial of the 8-character form.
                sLogsn = stemp.Substring(2, 8);
            }
            else if (stemp.Length == 8)
            {
                if (!sc.Chk(stemp, "@&&&&&&@")) return br;
                if (!sc.Chk(stemp, "V&&&&&&A")) return br;

                sLogsn = stemp;
            }

            // In either form the serial is the full input, and the product name is fixed.
            sSn = stemp;
            sPN = "PYTHON-A";
            br = true;

            return br;
        }

        public bool GET_SN_10PY(string stemp, ref string sSn)
        {
            bool br = false;
            string sLogsn = "";
            string sPN = "";

            br = GET_SN_10PY(stemp, ref sSn, ref sLogsn,ref sPN);

            return br;
        }



        /// <summary>
        /// 判斷是否為12碼SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <returns></returns>
        //errata 0.20 argued by IBM
        public bool GET_SN_12(string stemp, ref string sSn, ref string sLogsn)
        {
            bool br = false;
            if (stemp.Length != 12) return br;

            StringChk sc = new StringChk();
            if (!sc.Chk(stemp, "&&&&&&&&&&&&")) return br;

            sSn = stemp;
            // The log serial is the last six of the twelve characters.
            sLogsn = stemp.Substring(6, 6);
            br = true;

            return br;
        }

        public bool GET_SN_12(string stemp, ref string sSn)
        {
            bool br = false;
            string sLogsn = "";

            br = GET_SN_12(stemp, ref sSn, ref sLogsn);

            return br;
        }





        /// <summary>
        /// 判斷是否為6碼SN
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sSn"></param>
        /// <param name="sLogsn"></param>
        /// <returns></returns>
        //errata 0.20 argued by IBM
        public bool GET_SN_6(string stemp, ref string sSn, ref string sLogsn)
        {
            bool br = false;
            if (stemp.Length != 6) return br;

            StringChk sc = new StringChk();
            if (!sc.Chk(stemp, "&&&&&&")) return br;

            sSn = stemp;
            // For six-character serials, the serial and the log serial are the same string.
            sLogsn = stemp;
            br = true;

            return br;
        }

        public bool GET_SN_6(string stemp, ref string sSn)
        {
            bool br = false;
            string sLogsn = "";

            br = GET_SN_6(stemp, ref sSn, ref sLogsn);

            return br;

        }

        #region * Dummy *
        /// <summary>
        /// Passes when the input matches the one-symbol pattern "@" under StringChk.Chk.
        /// </summary>
        public bool Dummy(string stemp)
        {
            StringChk sc = new StringChk();
            bool br = false;

            if (sc.Chk(stemp, "@"))
                br = true;

            return br;
        }

        /// <summary>
        /// 判斷是否為DRAVIRIA_SN&amp;MODEL(errata版)並抓取DPN及MODEL
        /// </summary>
        /// <param name="stemp"></param>
        /// <param name="sCstmPN"></param>
        /// <param name="sDrvPN"></param>
        /// <param name="sModelStr"></param>
        /// <returns></returns>
        public bool Dummy(string stemp, ref string sCstmPN, ref string sDrvPN, ref string sModelStr)
        {
            bool br = false;
            if (!CASE_TORRITIX(stemp)) return br;

            string sCstmPN1, sDrvPN1, sModelStr1;

            sCstmPN1 = "";
            sDrvPN1 = "";
            sModelStr1 = "";


            if (sModelStr1 != "")
            {
                sCstmPN = sCstmPN1;
                sDrvPN = sDrvPN1;
                sModelStr = sModelStr1;
                br = true;
            }


            return br;
        }
    #endregion
    }
}
