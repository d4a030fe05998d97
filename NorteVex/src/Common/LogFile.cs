/*
 * Turns a drive's HDDInfoStruct and its test results into the text of diagnostic logs, and works
 * out where that text goes on disk. Instance methods expand two patterns against the drive: the
 * folder pattern, whose levels split on '\' and whose tokens join on '+', and the file pattern,
 * whose tokens split on '_'. The path getters then join the two, create the folder, and look for
 * an unused name by adding a three-digit suffix. The static builders return the banner, the drive
 * and customer header, each test's start line and the result box, which callers write with SaveLog
 * (append) or InsertSaveLog (new text ahead of the old). Per-port "portN.log" and "portN.ref"
 * files sit in the same drive folder, and text that SaveReferenceLog appends to the .ref file
 * stays there until LoadReferenceLog reads it into a builder and deletes the file. Every path is
 * rebuilt from the patterns on each call, so all calls for one drive must see the same drive
 * fields to reach the same folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace NorteVex.Common
{
	/// <summary>
	/// Builds the per-drive text logs and their folder and file names, and writes them to disk; the
	/// folder and file patterns, security level and output limits are copied from GUI.Form1 once,
	/// at construction.
	/// </summary>
	public class LogFile
	{
		/// <summary>Field sizes of the binary log: a 16-byte header and a 30-byte step name.</summary>
		public enum eLOG_HEADER_SIZE : uint { HEADER_SIZE_16 = 16 }
		public enum eLOG_STEPNAME_SIZE { HEADER_SIZE_30 = 30 }

		/// <summary>
		/// Product types (HDDProductType) and ModelType numbers (as ProductInfoTable gives them)
		/// that name a drive in the log header.
		/// </summary>
		public static class Constants
		{
			/// <summary>
			/// The four product-type constants pick the branch in every type test here: nickname
			/// lookup, serial formatting in names and headers, and the MFG ID rule. A drive whose
			/// ProductType matches none of them gets "UNKNOWN" as its nickname, no serial in the
			/// folder name and a "NotSupportedModel-" serial in the file name. In the full header
			/// it takes the hybrid/SED handling, because that else branch catches every remaining
			/// type.
			/// </summary>
			public const int HT_PRODUCT_TYPE_IDE_IS_S_LFF = (int)HDDProductType.PRODUCT_ODAWARA;
			public const int HT_PRODUCT_TYPE_IDE_IS_IS_LFF = (int)HDDProductType.PRODUCT_TORBETIX;
			public const int HT_PRODUCT_TYPE_HYBRID_DRIVE = (int)HDDProductType.PRODUCT_QUALENIX_SCSI;
			public const int HT_PRODUCT_TYPE_SED = (int)HDDProductType.PRODUCT_SJ_SCSI;
			/// <summary>
			/// These are ModelType numbers, compared with hd.ModelType. GetModelTypeName's hybrid
			/// switch uses JURA_E and PYTHON_A, and its SED switch uses the other seven.
			/// Condition's sector-count rule uses PYTHON_A together with the seven SED models.
			/// </summary>
			public const int NORRATIX_PRODUCT_JURA_E = 0x69;
			public const int NORRATIX_PRODUCT_PYTHON_A = 0x6a;
			public const int NORRATIX_PRODUCT_VIPER_A = 0x12d;
			public const int NORRATIX_PRODUCT_VIPER_B = 0x12e;
			public const int NORRATIX_PRODUCT_COBRA_B = 0x12f;
			public const int NORRATIX_PRODUCT_COBRA_C = 0x130;
			public const int NORRATIX_PRODUCT_KINGCOBRA = 0x131;
			public const int NORRATIX_PRODUCT_VIPER_C = 0x132;
			public const int NORRATIX_PRODUCT_COBRA_D = 0x133;
			/// <summary>
			/// This is the threshold for extra detail. Header, CopyLight and Condition add their
			/// internal-only lines when the level passed in is at least this value, and below it
			/// Condition also uses a different number column.
			/// </summary>
			public const int SECURITY_LEVEL_5 = 5;
		}

		/// <summary>
		/// Reads Form1's static settings, so they must already be set when the first LogFile is
		/// created. An instance made before they are set keeps the earlier values for its whole
		/// life.
		/// </summary>
		public LogFile()
		{
            // logDir is the root of every drive folder; the two patterns read next are expanded
            // per drive by GetLogFolderName and GetLogFileName.
            logDir = GUI.Form1.FileFolderNames.TextLogFolder;
            logFolderDetial = GUI.Form1.FileFolderNames.TextLogFolderDetail;
            logFileDetail = GUI.Form1.FileFolderNames.TextLogFileDetail;
            SecurityLevel = GUI.Form1.pSecurityLevel;
            CustomerFlag = GUI.Form1.pCustomerFlag;
            // The output limits start from Form1's values but can be changed per instance through
            // EventLimit and DefectLimit without touching Form1.
            m_EventLimit = GUI.Form1.m_EventLimit;
            m_DefectLimit = GUI.Form1.m_DefectLimit;
            // GetModelTypeName reads this table for both LFF product types, so Form1 must hold it
            // before the instance is made if those drives are to be named.
            PRD_TBL = GUI.Form1.m_PRDInfoTable;
		}

        protected string defaultLogDir = Application.StartupPath + "\\log";
        /// <summary>
        /// Root folder, given without a trailing separator. The expanded folder pattern is appended
        /// to it and already starts with a backslash.
        /// </summary>
        protected string logDir;
        /// <summary>
        /// Folder pattern: each '\'-separated part becomes one folder level, and within a level the
        /// tokens joined by '+' are written back to back.
        /// </summary>
        protected string logFolderDetial;
        /// <summary>
        /// File name pattern, without an extension. Its '_'-separated tokens are written back to
        /// back, and the path getters add the extension and any numeric suffix.
        /// </summary>
        protected string logFileDetail;
        protected string portfalg;

        protected int SecurityLevel;
        protected int CustomerFlag;
        private int m_EventLimit;                 // EventLogの出力上限
        private int m_DefectLimit;                // Defectの出力上限

        private ProductInfoTable PRD_TBL;          // 工場コードから製品名を取得する

        /// <summary>
        /// Plain get and set over m_EventLimit, with no range check; DefectLimit below works the
        /// same way.
        /// </summary>
        public int EventLimit
        {
            get { return m_EventLimit; }
            set { m_EventLimit = value; }
        }
        public int DefectLimit
        {
            get { return m_DefectLimit; }
            set { m_DefectLimit = value; }
        }

		/// <summary>
		/// Returns the product nickname used in log names and pattern tokens, chosen by
		/// hd.ProductType and hd.ModelType; any unmatched type gives "UNKNOWN", and an empty
		/// ModelName gives "". hd.ModelName may be trimmed of a vendor prefix during the lookup,
		/// but it is put back before returning.
		/// </summary>
		public string GetModelTypeName(HDDInfoStruct hd)
		{
            // Stays empty only on the early return for an empty model name; every branch of the
            // product-type test below assigns it.
            string ModelTypeName = "";
            // Holds the caller's string before any trimming so it can be put back at the end. The
            // early return below leaves ModelName untouched and needs no restore.
            string savedModelName = hd.ModelName;

            // An empty model name returns "" here, before any lookup; a null name skips the
            // trimming below and still goes through the type lookup.
            if (hd.ModelName == "")
            {
                return ModelTypeName;
            }

            if (hd.ModelName != null)
            {
                // The length test keeps Substring from throwing ArgumentOutOfRangeException on
                // names shorter than the prefix being compared.
                if (hd.ModelName.Length >= 7)
                {
                    if (hd.ModelName.Substring(0, 7) == "Draviria")
                    {
                        hd.ModelName = hd.ModelName.Remove(0, 8);
                    }
                }
                // Same length guard, here for the eight-character comparison below.
                if (hd.ModelName.Length >= 8)
                {
                    if (hd.ModelName.Substring(0, 8) == "DRAVIRIA ")
                    {
                        hd.ModelName = hd.ModelName.Remove(0, 8);
                    }
                }
            }



            // Both LFF types look the nickname up in the product table by the (possibly trimmed)
            // model name; the hybrid and SED types map ModelType constants to fixed names instead.
            if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
            {
                // IDE S/T-LFF
                ModelTypeName = PRD_TBL.GetNickName(hd.ModelName);
            }
            else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_IS_LFF)
            {
                // IDE I/T-LFF // I/T-LFF
                ModelTypeName = PRD_TBL.GetNickName(hd.ModelName);
            }
            else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_HYBRID_DRIVE)
            {
                // HDDN
                switch (hd.ModelType)
                {
                    // Only these two model numbers have names for hybrid drives; every other
                    // ModelType falls to "UNKNOWN".
                    case Constants.NORRATIX_PRODUCT_JURA_E:
                        ModelTypeName = "JURA-E";
                        break;
                    case Constants.NORRATIX_PRODUCT_PYTHON_A:
                        ModelTypeName = "PYTHON-A";
                        break;

                    default:
                        ModelTypeName = "UNKNOWN";
                        break;
                }
            }
            else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_SED)
            {
                // SED
                switch (hd.ModelType)
                {
                    // Seven SED model numbers are named here, and VIPER_B is the only one whose
                    // name also depends on the serial number.
                    case Constants.NORRATIX_PRODUCT_VIPER_A:
                        ModelTypeName = "VIPER-A";
                        break;

                    case Constants.NORRATIX_PRODUCT_VIPER_B:
                        // For VIPER_B the serial prefix picks the variant: "JL" or "JM" gives
                        // "VIPER-BP", anything else "VIPER-B". This reads two characters, so the
                        // serial must have at least two.
                        if (hd.SerialNo.Substring(0, 2) == "JL" || hd.SerialNo.Substring(0, 2) == "JM")
                        {
                            ModelTypeName = "VIPER-BP";
                        }
                        else
                        {
                            ModelTypeName = "VIPER-B";
                        }
                        break;

                    case Constants.NORRATIX_PRODUCT_COBRA_B:
                        ModelTypeName = "COBRA-B";
                        break;

                    case Constants.NORRATIX_PRODUCT_COBRA_C:
                        ModelTypeName = "COBRA-C";
                        break;

                    case Constants.NORRATIX_PRODUCT_KINGCOBRA:
                        ModelTypeName = "KINGCOBRA";
                        break;

                    case Constants.NORRATIX_PRODUCT_VIPER_C:
                        ModelTypeName = "VIPER-C";
                        break;

                    case Constants.NORRATIX_PRODUCT_COBRA_D:
                        ModelTypeName = "COBRA-D";
                        break;

                    default:
                        ModelTypeName = "UNKNOWN";
                        break;
                }
            }
            else
            {
                // A product type outside the four constants gets "UNKNOWN" without ModelType being
                // looked at.
                ModelTypeName = "UNKNOWN";
            }

            // Restores the caller's model name, so the prefix trimming above never shows in the
            // headers that print hd.ModelName.
            hd.ModelName = savedModelName;
            // Callers insert this text into folder names, file names and pattern tokens without
            // any further checks.
            return ModelTypeName;
        }


        /// <summary>
        /// Get MODEL_NAME + SerialNo
        /// </summary>
        /// <param name="hd"></param>
        /// <returns></returns>
        public string GetLogFolderName(HDDInfoStruct hd)
        {
            // folderpath is set once, at the end. buf collects the relative part, one
            // backslash-prefixed level per pattern part.
            string folderpath;
            string buf = "";

            // SerialNoは、大文字か小文字かの区別がつかないため、設定では大文字としているが小文字の場合はそのまま使用する

            // 記録先切り替え
            string[] sPath = logFolderDetial.Split('\\');
            // Every level, including an empty first one, starts with "\", so the result is always
            // logDir followed by at least one separator.
            for (int i = 0; i < sPath.Length; i++)
            {
                // path区切り
                buf += "\\";

                // 記録先判定
                string[] sBuf = sPath[i].Split('+');

                // Tokens of one level are appended with nothing between them. Example: the pattern
                // "ModelType\SerialNo+Date" gives two levels, "\<nickname>" and
                // "\<serial><timestamp>".
                foreach (string sbuf in sBuf)
                {
                    // Token matching is exact and case-sensitive: "serialno" is not "SerialNo" and
                    // falls to the default branch.
                    switch (sbuf)
                    {
                        case "SerialNo":
                            // An unlisted product type adds nothing for this token, so the folder
                            // name simply leaves the serial out.
                            if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_IS_LFF)
                            {
                                // serialno(IS-IS-LFF)
                                buf += hd.SerialNo;
                            }
                            else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
                            {
                                // The IS-S-LFF serial goes through ExtendRight with width 8, which
                                // matches the 8-width used for that type in GetLogFileName and in
                                // the drive header.
                                PartialString objPS = new PartialString();
                                // serialno(IS-S-LFF)
                                buf += objPS.ExtendRight(hd.SerialNo, 8);
                            }
                            else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_HYBRID_DRIVE ||
                                     hd.ProductType == Constants.HT_PRODUCT_TYPE_SED)
                            {
                                // serialno(IDE_HARD_IDE_TYPE3_HYBIRD/IDE_HARD_IDE_TYPE5_SED)
                                buf += hd.SerialNo;
                            }
                            break;

                        case "ModelType":
                            // GetModelTypeName restores hd.ModelName before it returns, so a later
                            // empty token in the same pattern still appends the full model name.
                            buf += GetModelTypeName(hd);
                            break;

                        // An empty token, such as one from "++" or an empty level, inserts the
                        // model name.
                        case "": // 上記で処理されなかった文字列
                            // A null ModelName appends nothing here, because concatenating null
                            // with a string adds no characters.
                            buf += hd.ModelName;
                            break;

                        case "Date":
                            // The clock is read on every expansion, and every method that finds
                            // the drive folder expands the pattern again. With this token, calls
                            // made in different seconds resolve to different folders.
                            buf += string.Format("{0:yyyyMMdd_HHmm_ss}", DateTime.Now);
                            break;

                        case "Micro":
                            // The firmware revision is inserted as it is, without trimming.
                            buf += hd.FWRev;
                            break;


                        // Any token not listed above, including a misspelt one, inserts the model
                        // type name, so a bad pattern still produces a usable folder.
                        default:
                            buf += GetModelTypeName(hd);
                            break;
                    }
                }
            }

            // Example: logDir "<root>" with the pattern "ModelType" gives "<root>\<nickname>". The
            // folder is only named here; the callers create it.
            folderpath = logDir + buf;

            return folderpath;
        }

        /// <summary>
        /// Get Port_serialNo + Model Name
        /// </summary>
        /// <param name="hd"></param>
        /// <param name="portNum"></param>
        /// <returns></returns>
        public string GetLogFileName(HDDInfoStruct hd, int portNum)
        {
            // path stays empty when every token adds nothing; the check after the loop then
            // replaces it with a timestamp.
            string path = "";

            // ファイル名形式切り替え
            string[] sPath = logFileDetail.Split('_');
            // Tokens are written back to back with no separator, even though the pattern separates
            // them with '_'. Example: "SerialNo_ModelType_portNo" on port 2 gives
            // "<serial><nickname>_port2"; the underscore comes from the portNo branch.
            foreach (string sbuf in sPath)
            {
                switch (sbuf)
                {
                    // Same per-type serial rule as the folder name, except that an unlisted
                    // product type still gets a serial, marked with a prefix.
                    case "SerialNo":
                        if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_IS_LFF)
                        {
                            // serialno(IS-IS-LFF)
                            path += hd.SerialNo;
                        }
                        else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
                        {
                            PartialString objPS = new PartialString();
                            // serialno(IS-S-LFF)
                            path += objPS.ExtendRight(hd.SerialNo, 8);
                        }
                        else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_HYBRID_DRIVE ||
                                 hd.ProductType == Constants.HT_PRODUCT_TYPE_SED)
                        {
                            // serialno(IDE_HARD_IDE_TYPE3_HYBIRD/IDE_HARD_IDE_TYPE5_SED)
                            path += hd.SerialNo;
                        }
                        else
                        {
                            PartialString objPS = new PartialString();
                            // The "NotSupportedModel-" prefix marks names made for product types
                            // that match none of the four constants; the default branch below does
                            // the same.
                            path += "NotSupportedModel-" + objPS.ExtendSubString(hd.SerialNo, 0);
                        }
                        break;

                    case "ModelType":
                        path += GetModelTypeName(hd);
                        break;

                    // Empty tokens come from doubled, leading or trailing underscores, as in
                    // "SerialNo__portNo", and each one inserts the model name.
                    case "": // 上記で処理されなかった文字列
                        path += hd.ModelName;
                        break;

                    case "Date":
                        // The timestamp contains underscores, but it is added after the pattern
                        // has been split, so it does not split the pattern.
                        path += string.Format("{0:yyyyMMdd_HHmm_ss}", DateTime.Now);
                        break;

                    // portNum is already 1-based here; the callers pass portindex + 1.
                    case "portNo":
                        // Example: portNum 3 appends "_port3". This is the only token that adds
                        // its own separator.
                        path += "_port" + portNum;
                        break;

                    case "Micro":
                        // FWRev is converted with its own ToString, so its type decides the text.
                        path += hd.FWRev.ToString();
                        break;

                    // Unknown tokens fall back to the serial number, not the model name as the
                    // folder pattern does.
                    default:
                        if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_IS_LFF)
                        {
                            // serialno(IS-IS-LFF)
                            path += hd.SerialNo;
                        }
                        else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
                        {
                            PartialString objPS = new PartialString();
                            // serialno(IS-S-LFF)
                            path += objPS.ExtendRight(hd.SerialNo, 8);
                        }
                        else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_HYBRID_DRIVE ||
                                 hd.ProductType == Constants.HT_PRODUCT_TYPE_SED)
                        {
                            // serialno(IDE_HARD_IDE_TYPE3_HYBIRD/IDE_HARD_IDE_TYPE5_SED)
                            path += hd.SerialNo;
                        }
                        else
                        {
                            PartialString objPS = new PartialString();
                            path += "NotSupportedModel-" + objPS.ExtendSubString(hd.SerialNo, 0);
                        }


                        break;
                }

            }


            // An empty or all-unmatched pattern still gives a unique timestamp name, so the path
            // never ends in a bare ".log".
            if (path == "")
            {
                // This fallback uses the hyphenated form yyyyMMdd-HHmmss, not the underscore form
                // of the Date token.
                path += string.Format("{0:yyyyMMdd-HHmmss}", DateTime.Now);
            }


            // The result has no extension; GetFilePath, GetSerialLogPath and CreateNewLog add one.
            return path;
        }



        /// <summary>
        /// 記録先、テストログ取得
        /// </summary>
        /// <param name="portindex"></param>
        /// <param name="hd"></param>
        /// <param name="strExtent"></param>
        /// <returns></returns>
        public string GetFilePath(int portindex, HDDInfoStruct hd, string strExtent)
        {
            // nIndex turns the zero-based portindex into the 1-based number that GetLogFileName
            // prints: portindex 0 gives port 1.
            uint nIndex;
            string strPath, strTmpDir, strFileName, strNextPath;
            string strTmpFile = "";


            // Get port number
            nIndex = (uint)portindex + 1;


            // Folder name格納設定
            strTmpDir = GetLogFolderName(hd);


            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strTmpDir);


            // Filename Xceed required format
            strFileName = GetLogFileName(hd, (int)nIndex);


            // Path作成
            strPath = strTmpDir + "\\" + strFileName + "." + strExtent;

            // If File already exists, Increment file name by number
            if (System.IO.File.Exists(strPath))
            {
                // logfileは999個まで有効
                for (int i = 1; i < 1000; i++)
                {
                    // i.ToString("000") keeps the suffix three digits wide, so the numbered files
                    // sort in order up to 999.
                    strTmpFile = strFileName + "-" + i.ToString("000");
                    // Example: with "<name>.txt" and "<name>-001.txt" both present, the loop stops
                    // at i = 2 and returns "<name>-002.txt".
                    strNextPath = strTmpDir + "\\" + strTmpFile + "." + strExtent;
                    if (!System.IO.File.Exists(strNextPath))
                    {
                        strPath = strNextPath;
                        break; // OK, New file filename is good
                    }
                }
            }


            // Only the folder is created here; opening or creating the file is left to the caller.
            return strPath;
        }


        /// <summary>
        /// Seirial log取得
        /// </summary>
        /// <param name="portindex"></param>
        /// <param name="hd"></param>
        /// <returns></returns>
        public string GetSerialLogPath(int portindex, HDDInfoStruct hd)
        {
            // Same folder and file-name steps as GetFilePath, with the extension fixed to "log".
            uint nIndex;
            string strPath, strTmpDir, strFileName, strNextPath;
            string strTmpFile = "";

            // Get port number
            nIndex = (uint)portindex + 1;

            // Folder name格納設定
            strTmpDir = GetLogFolderName(hd);

            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strTmpDir);

            // Filename Xceed required format
            strFileName = GetLogFileName(hd, (int)nIndex);

            // Path作成
            strPath = strTmpDir + "\\" + strFileName + ".log";


            // If File already exists, Increment file name by number
            // logfileは999個まで有効
            if (System.IO.File.Exists(strPath))
            {
                for (int i = 1; i < 1000; i++)
                {
                    strTmpFile = strFileName + "-" + i.ToString("000");

                    strNextPath = strTmpDir + "\\" + strTmpFile + ".log";

                    if (!System.IO.File.Exists(strNextPath))
                        break;

                    strPath = strNextPath;
                }
            }


            return strPath;
        }

        


        /// <summary>
        /// Short single-line result header. The MFG date and part number line appears only for
        /// IS-S-LFF drives.
        /// </summary>
        public static string Header(int indexOnlyForDisp, HDDInfoStruct hd, string ProgramREV)
        {

            string log = " ================================================================================\r\n";

            // indexOnlyForDisp is printed as given. DateTime.Now.ToString() follows the current
            // culture, so the timestamp format changes with the machine's regional settings.
            log = log + "   << VelviBex Rev:" + ProgramREV + " Result >>" + "  Port No." + indexOnlyForDisp.ToString() + "   TimeStamp   " + System.DateTime.Now.ToString() + "\r\n";
            log += "      Model   :" + hd.ModelName + "  Hdd#:" + hd.SerialNo + "  F/W :" + hd.FWRev + "\r\n";

            if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
            {
                // This line has no line ending of its own; the "\r\n" at the start of the closing
                // rule ends it. For other product types that same "\r\n" leaves a blank line after
                // the model line instead.
                log += "      MFG Date:" + hd.MfgDate + "        P/N: " + hd.PartNumber;
            }

            log = log + "\r\n ================================================================================\r\n";


            return log;
        }

        /// <summary>
        /// Full drive, customer and inspection header. barCode is passed by ref, and its entries 18
        /// and 32 may be filled in from userInfo, so the caller sees those values afterwards.
        /// </summary>
        public static System.Text.StringBuilder Header(int indexOnlyForDisp, ref HDDInfoStruct hd, ref BarcodeContsClass barCode, ref UserInfoStruct userInfo, System.DateTime stDate, int iSecurityLevel, ushort ErrCodeL10_main)
        {
            System.Text.StringBuilder log = new System.Text.StringBuilder();
            string capacity;
            string serialNo, mfgid;


            // Hybrid and SED drives set this to 1, which leaves out the MFG ID line below.
            byte HddSSBDostation = 0;
            // The serial is formatted by product type: ExtendRight with width 6 here, width 8 for
            // IS-S-LFF, and ExtendSubString from position 0 for every other type. The IS-IS-LFF
            // folder and file names use the raw serial, so the header can show it differently.
            if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_IS_LFF)
            {
                // IS-IS-LFF
                PartialString objPS = new PartialString();
                serialNo = objPS.ExtendRight(hd.SerialNo, 6);
                mfgid = "";
            }
            else if (hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
            {
                // IS-S-LFF
                PartialString objPS = new PartialString();
                // Width 8 matches the call used for this type in the folder and file names, so the
                // header serial and the name serial come from the same call.
                serialNo = objPS.ExtendRight(hd.SerialNo, 8);

                // ModelType 12 never gets an MFG ID. Other IS-S-LFF drives take the first 6
                // characters of a serial of 14 or more characters; shorter serials give an empty
                // ID.
                if (hd.ModelType == 12)
                {
                    mfgid = "";
                }
                else if (hd.SerialNo.Length >= 14) /* older F/W supports 12 digit Serial No */
                {
                    mfgid = objPS.ExtendSubString(hd.SerialNo, 0, 6);
                }
                else
                {
                    mfgid = "";
                }
            }
            else // HYBRID / SED
            {
                // Every product type that is neither LFF constant lands here, not only hybrid and
                // SED drives, and gets the layout without the MFG ID line.
                PartialString objPS = new PartialString();
                serialNo = objPS.ExtendSubString(hd.SerialNo, 0);
                mfgid = "";
                HddSSBDostation = 1;
            }

            // capacity
            CapacityCalc capacityCalc = new CapacityCalc();
            // Capacity counts MaxLBA + 1 sectors, because the maximum LBA is the last address
            // counting from 0. A zero MaxLBA prints "0 MB" without calling the converter.
            if (hd.MaxLBA > 0)
            {                    
                capacity = capacityCalc.LBAtoCapacity(hd.MaxLBA + 1);                    
            }
            else
            {
                capacity = "0 MB";
            }


            // Get POH
            POHCalc pohCalc = new POHCalc();
            // The Power-On Hours text comes from POHCalc, which is given both the hours field and
            // the seconds field.
            string strPOH = pohCalc.GetPOHLog(hd.PowerOnHours, hd.PowerOnSec);


            // 空白だったら、Login情報を格納 
            if (barCode[18].ToString() == "")
            {
                // This fill happens before any line is built, so both the "Failed at" line and the
                // "FIELD" test further down see the filled value.
                barCode[18] = userInfo.Failedat;
            }
            if (barCode[32].ToString() == "")
            {
                // Entry 32 is filled with the logged-in user name in the same way, and it is
                // printed below as the VelviBex user name.
                barCode[32] = userInfo.VelviBex_UserName;
            }


            //ログヘッダ to log text file
            log.Append("    +----------------------------------------------------------------+\r\n");
            log.Append("    |                       DRIVE INFORMATION                        |\r\n");
            log.Append("    +----------------------------------------------------------------+\r\n");
            log.Append("     Serial Number   :  " + serialNo + "\r\n");
            if (HddSSBDostation == 0)
            {
                log.Append("     MFG ID          :  " + mfgid + "\r\n");
            }
            log.Append("     Model           :  " + hd.ModelName + "\r\n");
            log.Append("     Part Number     :  " + hd.PartNumber + "\r\n");
            log.Append("     MFG Date        :  " + hd.MfgDate + "\r\n");
            log.Append("     Firmware Rev.   :  " + hd.FWRev + "\r\n");
            if (iSecurityLevel >= Constants.SECURITY_LEVEL_5)
            {
                // The internal firmware revision is shown only at security level 5 and above;
                // below that only FWRev appears.
                log.Append("     FW Rev. (Int.)  :  " + hd.TrueFWRev + "\r\n");
            }
            log.Append("     Current Max.LBA :  " + hd.MaxLBA + "  = " + capacity + " (1GB = 1,000,000,000 Byte)\r\n");
            log.Append("     Power-On Hours  :  " + strPOH + "\r\n");

            // In a custom format, "/" and ":" are replaced by the current culture's date and time
            // separators, so this line can differ from MM/dd/yyyy on machines with other settings.
            log.Append("     Test Date       :  " + string.Format("{0:MM/dd/yyyy HH:mm:ss}", stDate) + "\r\n");
            log.Append("\r\n");


            //Customer情報
            String Date = barCode[10].ToString();
            
            log.Append("    +----------------------------------------------------------------+\r\n");
            log.Append("    |                     CUSTOMER INFORMATION                       |\r\n");
            log.Append("    +----------------------------------------------------------------+\r\n");
            // Customer fields are trimmed before printing, so padding inside the barcode entries
            // does not reach the log.
            log.Append("     Customer [Customer ODM]    :  " + barCode[14].ToString().Trim() + "  [" + barCode[15].ToString().Trim() + "]\r\n");
            // City (entry 17) is printed before country (entry 16), the reverse of their index
            // order.
            log.Append("     Customer City, Country     :  " + barCode[17].ToString().Trim() + ",  " + barCode[16].ToString().Trim() + "\r\n");
            log.Append("     Customer S/N               :  " + barCode[2].ToString().Trim() + "\r\n");
            log.Append("     Failed at                  :  " + barCode[18].ToString().Trim() + "\r\n");
            log.Append("     Fail Date                  :  " + Date.Trim() + "\r\n");
            log.Append("     Fail Week                  :  " + barCode[11].ToString().Trim() + "\r\n");
            // When "Failed at" is exactly "FIELD", entries 4 and 5 are printed as end-user name
            // and DOA flag; otherwise the same entries are printed as station and line number.
            if (barCode[18].ToString() == "FIELD")
            {
                log.Append("     End User Name              :  " + barCode[4].ToString().Trim() + "\r\n");
                log.Append("     DOA or Not                 :  " + barCode[5].ToString().Trim() + "\r\n");
            }
            else
            {
                log.Append("     Failling Station           :  " + barCode[4].ToString().Trim() + "\r\n");
                log.Append("     Failling Line No.          :  " + barCode[5].ToString().Trim() + "\r\n");
            }
            log.Append("     Customer System            :  " + barCode[6].ToString().Trim() + "\r\n");
            log.Append("     Customer Error Symptom     :  " + barCode[24].ToString().Trim() + "\r\n");
            log.Append("     Customer Error Description :  " + barCode[7].ToString().Trim() + "\r\n");
            log.Append("     VelviBex User Name           :  " + barCode[32].ToString().Trim() + "\r\n");
            log.Append("     Customer Tracking No.      :  " + barCode[8].ToString().Trim() + "\r\n");
            // Entry 34 holds the second tracking number; together with entry 8 it fills both
            // tracking lines.
            log.Append("     Customer Tracking No.2     :  " + barCode[34].ToString().Trim() + "\r\n");
            log.Append("\r\n");



            //Visual Result
            log.Append("    +----------------------------------------------------------------+\r\n");
            log.Append("    |                       INSPECTION RESULT                        |\r\n");
            log.Append("    +----------------------------------------------------------------+\r\n");
            log.Append("    [1] Visual Inspection\r\n");
            // Visual inspection text from entry 12 is printed untrimmed, unlike the customer
            // block, and an empty entry prints "NA".
            if (barCode[12].ToString() != "")
            {
                log.Append("           " + barCode[12].ToString() + "\r\n");
            }
            else
            {
                log.Append("           NA\r\n");
            }
            // PadRight(1, '0') makes an empty entry 22 read as "0", which skips the not-ready
            // section. Its detail text is printed only when the code starts with "3" or begins
            // with "115"; other codes print "NA".
            if (barCode[22].ToString().PadRight(1, '0').Substring(0, 1) != "0")
            {
                // Worked cases for entry 22: "301" starts with "3" and prints entry 19. "1150"
                // passes the three-character "115" test and also prints entry 19. "2" pads to
                // "200" and prints "NA". An empty entry pads to "0" and skips the whole section.
                log.Append("\r\n");
                log.Append("    [2] Drive Not Ready Inspection\r\n");
                if (barCode[22].ToString().PadRight(1, '0').Substring(0, 1) == "3")
                {
                    // When entry 19 is empty, the heading is printed with no detail line under it,
                    // and no "NA" either.
                    if (barCode[19].ToString() != "")
                    {
                        log.Append("           " + barCode[19].ToString() + "\r\n");
                    }
                }
                else if (barCode[22].ToString().PadRight(3, '0').Substring(0, 3) == "115")
                {
                    if (barCode[19].ToString() != "")
                    {
                        log.Append("           " + barCode[19].ToString() + "\r\n");
                    }
                }
                else
                {
                    log.Append("           NA\r\n");
                }
            }



            // The POR block requires security level 5 or higher, an IS-S-LFF drive and edition "E"
            // or "L".
            if (iSecurityLevel >= Constants.SECURITY_LEVEL_5 && hd.ProductType == Constants.HT_PRODUCT_TYPE_IDE_IS_S_LFF)
            {
                // The edition is compared exactly and case-sensitively, so "e" or "l" does not
                // open the block.
                if (userInfo.VelviBex_Edition == "E" || userInfo.VelviBex_Edition == "L")
                {
                    log.Append("    +----------------------------------------------------------------+\r\n");
                    log.Append("    |                           POR CHECK                            |\r\n");
                    log.Append("    +----------------------------------------------------------------+\r\n");
                    // Both values print as fixed-width uppercase hex: four digits for the error
                    // and eight for the LBA.
                    log.Append("      POR ERROR : " + hd.PORError.ToString("X4") + "\r\n");
                    log.Append("      POR LBA   : " + hd.PORLba.ToString("X8") + "\r\n");
                }
            }



            log.Append("\r\n");


            if (iSecurityLevel >= Constants.SECURITY_LEVEL_5)
            {
                // The security block appears only for main codes 0x310 and 0x317. A flag value of
                // 3 takes priority and reports frozen, whatever the code.
                if (ErrCodeL10_main == 0x310 || ErrCodeL10_main == 0x317)

                {
                    log.Append("    +----------------------------------------------------------------+\r\n");
                    log.Append("    |                    SECURITY STATUS CHECK                       |\r\n");
                    log.Append("    +----------------------------------------------------------------+\r\n");
                    // The raw flag is printed as four hex digits before the status line interprets
                    // it.
                    log.Append("       DEVICE  STASUS : " + hd.SecurityLockedFlag.ToString("X4") + "\r\n");
                    if (hd.SecurityLockedFlag == 3)
                    {
                        log.Append("      SECURITY STASUS : Security Frozen\r\n");
                    }
                    else if (ErrCodeL10_main == 0x310)
                    {
                        log.Append("      SECURITY STASUS : PASSWORD LOCKED\r\n");
                    }
                    else if (ErrCodeL10_main == 0x317)
                    {
                        log.Append("      SECURITY STASUS : PASSWORD UNMATHED\r\n");
                    }
                    log.Append("\r\n");
                }
            }



            return log;
        }

        /// <summary>
        /// Banner at the top of every log. The year is the current one at the time of writing, and
        /// the internal-use notice is added only at security level 5 and above.
        /// </summary>
        public static System.Text.StringBuilder CopyLight(string ProgramREV, string LoginREV, int iSecurityLevel)
        {
            System.Text.StringBuilder log = new System.Text.StringBuilder();
            System.DateTime today = System.DateTime.Now;
            string strYear;
            int int_year = today.Year;
            strYear = int_year.ToString();

            log.Append(" +----------------------------------------------------------------------------+\r\n");
            log.Append(" |   VelviBex - Draviria HDD Diagnostic Test                                     |\r\n");
            // LoginREV is a string, so the "0" custom format is ignored and only the right-aligned
            // width of 5 applies. "12" becomes "   12", and a longer value is kept whole and
            // widens the row.
            log.Append(" |                                   Ver." + ProgramREV + "( Login " + string.Format("{0,5:0}", LoginREV) + " )              |\r\n");
            log.Append(" |        (C) 2004-" + strYear + " Draviria Global Storage Technologies                   |\r\n");
            log.Append(" +----------------------------------------------------------------------------+\r\n");
            if (iSecurityLevel >= Constants.SECURITY_LEVEL_5)
            {
                log.Append(" ==============================================================================\r\n");
                log.Append("   << This LOG is PREPARED for DRAVIRIA GST internal FA discussion only >>      \r\n");
                log.Append("  DO NOT PASS or COPY this LOG or CONTENTS to CUSTOMER without FA Lab approval.\r\n");
                log.Append(" ==============================================================================\r\n");

            }
            return log;

        }

        public static System.Text.StringBuilder BarDNRResult(string DNRMessage)
        {
		
			System.Text.StringBuilder log = new System.Text.StringBuilder();

			return log;
		}


        /// <summary>
        /// Writes the boxed classification block with the option-test decode. tmpErrCodeOp is
        /// padded to at least 5 characters, so its first two characters (the test) and the next two
        /// (the error) can always be taken.
        /// </summary>
        public static System.Text.StringBuilder BarTotalResult(HDDInfoStruct hd, ResultStruct TotalResult, BarcodeContsClass barCode)
        {
            // Holds each list entry after the cast to ushort, so it can be printed with the X3 hex
            // format.
            ushort ERRLIST;



			System.Text.StringBuilder log = new System.Text.StringBuilder();
			
			
			#region "<< Torritix exit Diag Result >>"
			
			// Applied to a string, the custom format part is ignored and only the left-aligned
			// width of 3 takes effect.
			string tmpErrCode = string.Format("{0,-3:000}", TotalResult.ErrCodeL10_main.ToString("X3"));
            string tmpErrCodeMes = string.Format("{0,-5:0}", TotalResult.ErrCodeL10_sub);
            // A sub code that formats as five spaces is printed as "00000", so the combined code
            // keeps eight visible characters.
            if (tmpErrCodeMes == "     ")
            {
                tmpErrCodeMes = "00000";
            }

			
            // Example: main code 0x310 formats as "310". With a blank sub code replaced by
            // "00000", the combined code is "31000000", printed with a trailing " h".
            string tmpErrCodeALL = tmpErrCode + tmpErrCodeMes;
            // The message is left-aligned in 45 characters. A longer message keeps its full length
            // and pushes the row's closing '*' to the right.
            string tmpErrCodeMes2 = string.Format("{0,-45:0}", TotalResult.ErrCodeL10_Message);
            // Worked example: the option code "1002" pads to "1002 ". The first pair, "10",
            // selects the sequential read verify test, and the second pair, "02", selects its
            // command-fail description.
            string tmpErrCodeOp = string.Format("{0,-5:0}", TotalResult.ErrCodeOption);
            string tmpErrCodeAPM = string.Format("{0,-2:00}", TotalResult.ErrCode.ToString("X2"));
            string tmpErrMes = string.Format("{0,-42:0}", TotalResult.ErrMessage);
            string tmpErrCatMes = string.Format("{0,-42:0}", TotalResult.CategoryMessage);



			log.Append(" ******************************************************************************\r\n");
			log.Append(" * << VelviBex Result Classification >>                                         *\r\n");
			log.Append(" *                                                                            *\r\n");
			log.Append(" *         " + TotalResult.Classification + "                             *\r\n");
			log.Append(" *                                                                            *\r\n");
			// The box edge lines up only when the combined code is eight characters: three for the
			// main code and five for the sub code.
			log.Append(" * VelviBex Level 1.0 ErrCode    : " + tmpErrCodeALL + " h                                   *\r\n");
			log.Append(" * VelviBex Level 1.0 Description: " + string.Format("{0,-45}", tmpErrCodeMes2) + "*\r\n");
            log.Append(" * VelviBex Option ErrCode       : " + string.Format("{0,-45}", tmpErrCodeOp) + "*\r\n");

            ushort opflag = 0;
            // opflag is printed as "000" or "001" in place of the error list when the list is null
            // or empty; 1 means the drive reports any power-on time at all.
            UInt64 poh_val = hd.PowerOnHours + hd.PowerOnSec;
            if (poh_val > 0)
            {
                opflag = 1;
            }

            // Dell用テスト開始前(Power on hour 2時間以下)ならオプションテストを上書きしない
            if (TotalResult.TestName == "TORRITIX Ohio NFF Test" && hd.PowerOnHours <= 2)
            {
                // This override is checked after the power-on test, so it wins even when the drive
                // has some power-on time.
                opflag = 0;
            }
            

            // Every branch of the switch below assigns a test name, the default included, and
            // errorstr is also set on every path.
            string temptest = "";





            string errorstr = "";

			string tmpErrOpCode1 = tmpErrCodeOp.Substring((0),(2));

			// Test codes are compared as exact two-character strings, so a lower-case "1a" does
			// not match "1A" and takes the default branch.
			switch (tmpErrOpCode1)
			{
				// Each test-code case has its own table for the second pair, so the same pair can
				// mean different things for different tests.
				case "10":
				{
					temptest = "Sequencial Read Verify Test";
					string tmpErrOp = tmpErrCodeOp.Substring((2),(2));

					switch (tmpErrOp)
					{
						case "02":
							errorstr = "Command Fail(Read Verify)";
							break;
						case "42":
							errorstr = "Command time Out(Read Verify)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "11":
				{
					temptest = "Sequencial Write Test(No Transfer)";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "05":
							errorstr = "Command Fail (No Xfer Wrtite)";
							break;
						case "45":
							errorstr = "Command Time Out(No Xfer Wrtite)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						case "F0":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "12":
				{
					temptest = "MBR Erase";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "03":
							errorstr = "Command Fail (Wrtite Sector)";
							break;
						case "43":
							errorstr = "Command time Out (Wrtite Sector)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}                        
					break;
				}
					
				case "13":
				{
					temptest = "Format User Area";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "08":
							errorstr = "Command Fail(Format)";
							break;
						case "1E":
							errorstr = "Command Fail(Unknown)";
							break;
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "48":
							errorstr = "Command time Out(Format)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						case "F0":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Here "5F" reports the time limit, while for test "15" the same pair means a
				// command time-out.
				case "14":
				{
					temptest = "Merge RDM + PDM + Format";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "08":
							errorstr = "Command Fail(Format)";
							break;
						case "1E":
							errorstr = "Command Fail(Unknown)";
							break;
						case "20":
							errorstr = "Read Rearved Area Fail(RDM)";
							break;
						case "48":
							errorstr = "Command time Out(Format)";
							break;
						case "5F":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "15":
				{
					temptest = "Sustained Transfer Rate";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "01":
							errorstr = "Command Fail(Read DMA)";
							break;
						case "04":
							errorstr = "Command Fail(Write DMA)";
							break;
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "41":
							errorstr = "Command time Out(Read DMA)";
							break;
						case "44":
							errorstr = "Command time Out(Write DMA)";
							break;
						case "5F":
							errorstr = "Command time Out(Other)";
							break;
						case "80":
							errorstr = "DMA Transfer Fail";
							break;
						case "81":
							errorstr = "Parameter Change Fail";
							break;
						case "E0":
							errorstr = "Criteria Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "16":
				{
					temptest = "Drive Self Test Extend";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "07":
							errorstr = "Command Fail(DST)";
							break;
						case "47":
							errorstr = "Command Time Out(DST)";
							break;
						case "80":
							errorstr = "Self Test Fail";
							break;
						case "F2":
							errorstr = "Drive Busy";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "17":
				{
					temptest = "Drive Self Test Short";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "07":
							errorstr = "Command Fail(DST)";
							break;
						case "47":
							errorstr = "Command Time Out(DST)";
							break;
						case "80":
							errorstr = "Self Test Fail";
							break;
						case "F2":
							errorstr = "Drive Busy";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "18":
				{
					temptest = "Ramdom Read Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "40":
							errorstr = "Command Time Out(Read Sector)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "19":
				{
					temptest = "Ramdom Seek Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "02":
							errorstr = "Command Fail(Read Verify)";
							break;
						case "42":
							errorstr = "Command Time Out(Read Verify)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// This test uses "E2" for the time limit, where most of the seek and read tests
				// use "E1".
				case "1A":
				{
					temptest = "Rramdom Write / Read Compare Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "03":
							errorstr = "Command Fail(Write Sector)";
							break;
						case "40":
							errorstr = "Command Time Out(Read Sector)";
							break;
						case "43":
							errorstr = "Command Time Out(Write Sector)";
							break;
						case "E2":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "1B":
				{
					temptest = "Butterfly Seek Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "02":
							errorstr = "Command Fail(Read Verify)";
							break;
						case "42":
							errorstr = "Command Time Out(Read Verify)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "1C":
				{
					temptest = "Cresendo Seek Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "02":
							errorstr = "Command Fail(Read Verify)";
							break;
						case "42":
							errorstr = "Command Time Out(Read Verify)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "1D":
				{
					temptest = "Full Stroke Seek Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "02":
							errorstr = "Command Fail(Read Verify)";
							break;
						case "42":
							errorstr = "Command Time Out(Read Verify)";
							break;
						case "E1":
							errorstr = "Time Limit Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Here pair "42" means the idle failure, not the read-verify time-out it means in
				// the seek tests.
				case "1E":
				{
					temptest = "Spin Down / Up Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "80":
							errorstr = "Standby Fail";
							break;
						case "42":
							errorstr = "Idel Fail";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "1F":
				{
					temptest = "Security Change";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						case "F1":
							errorstr = "Security Lock Skip";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Codes 20 to 26 share one error table; only the test name differs.
				case "20":
				case "21":
				case "22":
				case "23":
				case "24":
				case "25":
				case "26":
				{
					// This inner switch only chooses the test name; the error description comes
					// from the shared table after it.
					switch (tmpErrOpCode1)
					{
						case "20":
						{
							temptest = "Sequential Read DMA Test";
							break;
						}
						case "21":
						{
							temptest = "Sequential Write DMA Test";
							break;
						}
						case "22":
						{
							temptest = "Random Read DMA Test";
							break;
						}
						case "23":
						{
							temptest = "Random Write DMA Test";
							break;
						}
						case "24":
						{
							temptest = "Random Write Read DMA CompareTest";
							break;
						}
						case "25":
						{
							temptest = "Sequential DMA Test With Data Compare";
							break;
						}
						case "26":
						{
							temptest = "Random  DMA Test With Data Compare";
							break;
						}
						default:
							errorstr = "Unknown Error";
							break;
					}
					// Unlike the other cases, the error pair is parsed as hexadecimal here. A pair
					// that is not valid hex throws a FormatException.
					byte tmpErrOp = System.Convert.ToByte(tmpErrCodeOp.Substring(2,2), 16);
					// Because the pair is parsed as a number, "e2" and "E2" both give 0xE2 here,
					// unlike the string tables. An option of only "20" pads to "20   ", whose pair
					// is two spaces and cannot be parsed.
					switch (tmpErrOp)
					{
						case 0x02:
							errorstr = "Command Fail (Read DMA)";
							break;
						case 0x42:
							errorstr = "Command Busy (Read DMA)";
							break;
						case 0x04:
							errorstr = "Command Fail (Write DMA)";
							break;
						case 0x44:
							errorstr = "Command Busy (Write DMA)";
							break;
						case 0x06:
							errorstr = "Not Start";
							break;
						case 0x07:
							errorstr = "Time Limit Over";
							break;
						case 0xEF:
							errorstr = "Other Fail";
							break;
						case 0xF0:
							errorstr = "Not Support";
							break;
						case 0xE0:
							errorstr = "Error Critetia Over";
							break;
						case 0xE2:
							errorstr = "Data Miscompare";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "40":
				{
					// The trailing spaces are part of the name; the {0,-45} format below pads the
					// name but never cuts it.
					temptest = "Write Abort Check                     ";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "03":
							errorstr = "Command Fail(Write Sector)";
							break;
						case "20":
							errorstr = "Read Reserved Area Fail(RDM)";
							break;
						case "40":
							errorstr = "Command TimeOut(Read Sector)";
							break;
						case "43":
							errorstr = "Command TimeOut(Write Sector)";
							break;
						case "49":
							errorstr = "Command TimeOut(Read Reserved Area)";
							break;
						case "80":
							errorstr = "Command Fail(Cache Enable)";
							break;
						case "81":
							errorstr = "Command Fail(Defect Map Clear)";
							break;
						case "82":
							errorstr = "Command Fail(SMART Mode Chage)";
							break;
						case "83":
							errorstr = "Command Fail(SMART Error Log Read)";
							break;
						case "84":
							errorstr = "Command Fail(Vender/Native ModeChage)";
							break;
						case "85":
							errorstr = "Command Busy(Cache Enable)";
							break;
						case "86":
							errorstr = "Command Busy(Defect Map Clear)";
							break;
						case "87":
							errorstr = "Command Busy(SMART Mode Chage)";
							break;
						case "88":
							errorstr = "Command Busy(SMART Error Log Change) ";
							break;
						case "89":
							errorstr = "CommandBusy(Vender/Native Mode Chage)";
							break;
						case "8A":
							errorstr = "DefectMap Read Fail after Read Check ";
							break;
						case "8B":
							errorstr = "Error Location respond not Error";
							break;
						case "8C":
							errorstr = "SMART Error Log has 2 Read Error";
							break;
						case "8D":
							errorstr = "SMART ErrorLog increased around Check";
							break;
						case "8E":
							errorstr = "Read Hard Error is not 1";
							break;
						case "8F":
							errorstr = "SMART Error Log has not Read Error";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Same pair table as test "40", except that "8E" is absent and falls to "Unknown
				// Error".
				case "41":
				{
					temptest = "RHE Repair (for DALVITRO)";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "03":
							errorstr = "Command Fail(Write Sector)";
							break;
						case "20":
							errorstr = "Read Reserved Area Fail(RDM)";
							break;
						case "40":
							errorstr = "Command TimeOut(Read Sector)";
							break;
						case "43":
							errorstr = "Command TimeOut(Write Sector)";
							break;
						case "49":
							errorstr = "Command TimeOut(Read Reserved Area)";
							break;
						case "80":
							errorstr = "Command Fail(Cache Enable)";
							break;
						case "81":
							errorstr = "Command Fail(Defect Map Clear)";
							break;
						case "82":
							errorstr = "Command Fail(SMART Mode Chage)";
							break;
						case "83":
							errorstr = "Command Fail(SMART Error Log Read)";
							break;
						case "84":
							errorstr = "Command Fail(Vender/Native ModeChage)";
							break;
						case "85":
							errorstr = "Command Busy(Cache Enable)";
							break;
						case "86":
							errorstr = "Command Busy(Defect Map Clear)";
							break;
						case "87":
							errorstr = "Command Busy(SMART Mode Chage)";
							break;
						case "88":
							errorstr = "Command Busy(SMART Error Log Change)";
							break;
						case "89":
							errorstr = "Command Busy(Vender/Native ModeChage)";
							break;
						case "8A":
							errorstr = "DefectMap Read Fail after Read Check ";
							break;
						case "8B":
							errorstr = "Error Location respond not Error";
							break;
						case "8C":
							errorstr = "SMART Error Log has 2 Read Error";
							break;
						case "8D":
							errorstr = "SMART ErrorLog increased around check";
							break;
						case "8F":
							errorstr = "SMART Error Log has not Read Error";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
				case "42":
				{
					temptest = "Write Abort Check In EventLog";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "3F":
							errorstr = "Read Reserved Area Fail(Other)";
							break;
						case "E0":
							errorstr = "Criteria Over";
							break;
						case "F0":
							errorstr = "Not Support";
							break;
						case "F2":
							errorstr = "Drive Busy";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "43":
				{
					temptest = "Check Defect Map";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "20":
							errorstr = "Read Reserved Area(RDM)";
							break;
						case "49":
							errorstr = "Command TimeOut(Read Reserved Area)";
							break;
						case "E0":
							errorstr = "Criteria Over";
							break;
						case "F1":
							errorstr = "Skip";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}        
					break;
				}
					
				case "44":
				{
					temptest = "Check Defect Map Entry Count";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "E0":
							errorstr = "Criteria Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "45":
				{
					temptest = "Check Ding";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "20":
							errorstr = "Read Reserved Area Fail(RDM)";
							break;
						case "49":
							errorstr = "Command Fail(Read Reserved Area)";
							break;
						case "80":
							errorstr = "Ding";
							break;
						case "81":
							errorstr = "Not Ding";
							break;
						case "F0":
							errorstr = "Not Support";
							break;
						case "F1":
							errorstr = "Skip";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "46":
				{
					temptest = "Option Dump LBA 60";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "40":
							errorstr = "Command TimeOut(Read Sector)";
							break;
						case "80":
							errorstr = "DST Result Fail";
							break;
						case "F1":
							errorstr = "Skip";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "47":
				{
					temptest = "Option Check Head BER";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "E0":
							errorstr = "Criteria Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "48":
				{
					temptest = "Telrera Screening";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "80":
							errorstr = "HDD Serial";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "49":
				{
					temptest = "Apple DNA/DNP POH Check";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "E0":
							errorstr = "Criteria Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "4A":
				{
					temptest = "Temperature";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "E0":
							errorstr = "Criteria Over";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "4B":
				{
					temptest = "Check EventLog and RDM";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "20":
							errorstr = "Read Rearved Area Fail(RDM)";
							break;
						case "3F":
							errorstr = "Read Reserved Area Fail(Other)";
							break;
						case "49":
							errorstr = "Command TimeOut(Read Reserved Area)";
							break;
						case "5F":
							errorstr = "Command time Out(Other)";
							break;
						case "E0":
							errorstr = "Criteria Over";
							break;
						// For this test, both "E0" and "EE" print "Criteria Over".
						case "EE":
							errorstr = "Criteria Over";
							break;
						case "F0":
							errorstr = "Not Support";
							break;
						case "F2":
							errorstr = "Drive Busy";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "4C":
				{
					temptest = "Check Min & Max LBA Data";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "01":
							errorstr = "Read Sector Fail (Min LBA)";
							break;
						case "02":
							errorstr = "Read Sector Fail (Max LBA)";
							break;
						case "03":
							errorstr = "Read Sector Fail (Min&Max)";
							break;
						case "04":
							errorstr = "Read Native Max Address Command Fail";
							break;
						case "05":
							errorstr = "Not Zero data";
							break;
						case "06":
							errorstr = "Test Not Start";
							break;
						case "07":
							errorstr = "Unknown Fail";
							break;
						case "08":
							errorstr = "Disaccord Parts Number";
							break;
						case "09":
							errorstr = "Read Log Sector Fail";
							break;
						case "FF":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "4D":
				{
					temptest = "Check Unrecoverable Sector";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "02":
							errorstr = "Command TimeOut(Read Verify)";
							break;
						case "03":
							errorstr = "Command Fail(Write Sector)";
							break;
						case "06":
							errorstr = "Not Start";
							break;
						case "08":
							errorstr = "Other Fail";
							break;
						case "20":
							errorstr = "Read Reserved Area Fail(RDM)";
							break;
						case "42":
							errorstr = "Command Fail(Read Verify)";
							break;
						case "43":
							errorstr = "Command TimeOut(Write Sector)";
							break;
						case "49":
							errorstr = "Command TimeOut(Read Reserved Area)";
							break;
						case "E0":
							errorstr = "Criteria Over";
							break;
						case "8A":
							errorstr = "All Surface Scan Error";
							break;
						case "FF":
							errorstr = "Not Support";
							break;
						case "0F":
							errorstr = "Data Compare Fail";
							break;
						case "40":
							errorstr = "Read Busy";
							break;
						case "07":
							errorstr = "Time out";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "4E":
				{
					temptest = "Clear Target LBA Data";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "Command Fail(Read Sector)";
							break;
						case "03":
							errorstr = "Command Fail(Write Sector)";
							break;
						case "06":
							errorstr = "Not Start";
							break;
						case "08":
							errorstr = "Other Fail";
							break;
						case "40":
							errorstr = "Command TimeOut(Read Sector)";
							break;
						case "43":
							errorstr = "Command TimeOut(Write Sector)";
							break;
						case "FF":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "4F":
				{
					temptest = "SMART Value Screening";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "06":
							errorstr = "Not Start";
							break;
						case "D2":
							errorstr = "Read SMART Fail";
							break;
						case "E8":
							errorstr = "Other Fail";
							break;
						case "E0":
							errorstr = "Criteria Over";
							break;
						case "F2":
							errorstr = "Drive Busy";
							break;
						case "FF":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Tests 70, 71, 72, 85 and 86 share the same pairs: "1F" for a command failure and
				// "5F" for its time-out.
				case "70":
				{
					temptest = "Drive Self Test Log Clear";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}                        
					break;
				}
					
				case "71":
				{
					temptest = "SMART Attribute Log Clear";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "72":
				{
					temptest = "SMART Log Clear";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "80":
				{
					temptest = "Firmware Update";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						case "EF":
							errorstr = "Other";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Tests 81 to 84 use "06" for a set-feature failure and "46" for its time-out.
				case "81":
				{
					temptest = "Change Normal Seek Mode";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "06":
							errorstr = "Command Fail(Set Feature)";
							break;
						case "46":
							errorstr = "Command TimeOut(Set Feature)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "82":
				{
					temptest = "Change Quiet Seek Mode";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "06":
							errorstr = "Command Fail(Set Feature)";
							break;
						case "46":
							errorstr = "Command TimeOut(Set Feature)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "83":
				{
					temptest = "Disable Spin up at POR";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "06":
							errorstr = "Command Fail(Set Feature)";
							break;
						case "46":
							errorstr = "Command TimeOut(Set Feature)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "84":
				{
					temptest = "Enable Spin Up at POR";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "06":
							errorstr = "Command Fail(Set Feature)";
							break;
						case "46":
							errorstr = "Command TimeOut(Set Feature)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "85":
				{
					temptest = "Change SATA Speed 1.5G";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "86":
				{
					temptest = "Change SATA Speed 3.0G";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// This code covers both standard and vendor set-feature steps, so its table holds
				// both the set-feature pairs and the generic "1F"/"5F" pairs.
				case "9F":
				{
					temptest = "Other Set Feature / Other Set Vender Feature";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "06":
							errorstr = "Command Fail(Set Feature)";
							break;
						case "46":
							errorstr = "Command TimeOut(Set Feature)";
							break;
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Tests A0 to A6 each accept one pair, D0 to D6 in the same order; any other pair
				// prints "Unknown Error".
				case "A0":
				{
					temptest = "Head Amp Mesurement";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "D0":
							errorstr = "Head Amp";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A1":
				{
					temptest = "SMART Return Status";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "D1":
							errorstr = "SMART Return Status at Log Dump Page";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A2":
				{
					temptest = "SMART Attribute";
					string ls_ErrOp;
					ls_ErrOp = tmpErrCodeOp.Substring(2,2);
					switch (ls_ErrOp)
					{
						case "D2":
							errorstr = "SMART Attribute at SMART Log";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A3":
				{
					temptest = "SMART Errlog / Eventlog / SSBlog";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "D3":
							errorstr = "SMART Errlog / Eventlog / SSBlog";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A4":
				{
					temptest = "SMART SelfTest Log";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "D4":
							errorstr = "SMART SelfTest Log at Self Test Log";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A5":
				{
					temptest = "Servo Check";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "D5":
							errorstr = "Servo Measurment";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A6":
				{
					temptest = "Defect Map Check";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "D6":
							errorstr = "Defect Map Check";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				case "A7":
				{
					temptest = "Read Performance Test";
					string tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "43":
							errorstr = "Command Busy";
							break;
						case "02":
							errorstr = "Read Verify";
							break;
						case "0E":
							errorstr = "Criteria Over";
							break;
						case "0F":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// For this test, both "0F" and "FF" print "Not Support".
				case "87":
				{
					temptest = "Change MAX LBA";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "1F":
							errorstr = "Command Fail(Other)";
							break;
						case "5F":
							errorstr = "Command TimeOut(Other)";
							break;
						case "0F":
							errorstr = "Not Support";
							break;
						case "FF":
							errorstr = "Not Support";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// For "FF" and "00" a description is built here, but it is never printed.
				case "FF":
				{
					temptest = "No Option Done";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "FF":
							errorstr = "No Option Done";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
				case "00":
				{
					temptest = "All Option Test Sequence Passed";
					string tmpErrOp;
					tmpErrOp = tmpErrCodeOp.Substring(2,2);
					switch (tmpErrOp)
					{
						case "00":
							errorstr = "All Option Test Sequence Passed";
							break;
						default:
							errorstr = "Unknown Error";
							break;
					}
					break;
				}
					
				// Unknown test codes set both strings with a leading space, and that space is
				// printed inside the padded field.
				default:
				{
					temptest = " Unknown Error";
					errorstr = " Unknown Error";
					break;
				}
			}
			
			// The step name is padded to 45 characters; a longer name pushes the closing '*' to
			// the right.
			log.Append(" * Option Error Step           : " + string.Format("{0,-45}", temptest) + "*\r\n");
			// Pass ("00") and not-run ("FF") results have no error description line.
			if ((tmpErrCodeOp.Substring(0,2) != "FF") && (tmpErrCodeOp.Substring(0,2) != "00"))
			{
				log.Append(" * Option Error Description    : " + string.Format("{0,-45}", errorstr) + "*\r\n");
			}
			
			// The row is left open here. Exactly one of the three branches below finishes it,
			// either with its own row ending or with the full-row ending inside the loop.
			log.Append(" * VelviBex Level 1.0 ErrList    : ");


			// A null list and an empty list print the same opflag line.
			if (TotalResult.ErrCodeList != null)
			{
				if (TotalResult.ErrCodeList.Count > 0)
				{
					int i = 1;
					// Each code takes 4 characters: "X3" plus "-". A full row of 10 codes is 39
					// characters plus "      *", which lines up with the 45-wide fields above.
					int MAXWORD = 42;	// 8d5 -> +  3文字 + X4byte + 空白
					int wordCount = 10;
					for( i = 1; i < TotalResult.ErrCodeList.Count + 1; ++i ) // Loop for DisplayArea
					{
						// 見やすいように改行する
						if ( i != 1 )
						{
						    // A new row starts with a continuation prefix after every 10 codes (i
						    // = 11, 21, ...); the first code of a row gets no dash.
						    if ( (i % wordCount) == 1 && i != 2 )
						    {
							    log.Append(" *                             : ");
						    }
						    else
						    {
							    log.Append("-");
						    }
					    }

						// Codes are read in list order. The index is i - 1 because i counts from
						// 1, so that the modulo tests count the codes already printed.
						ERRLIST = (ushort)TotalResult.ErrCodeList[i - 1];
						
						// X3 gives a minimum of three hex digits, so a code above 0xFFF prints
						// four and shifts the rest of the row one place right.
						log.Append(ERRLIST.ToString("X3"));
						

						// 行番号最後の一つ前で次の事
						if( i % wordCount == 0 )
						{
							log.Append("      *\r\n");
						}
					}

					// i leaves the loop at Count + 1, so this brings it back to the number of
					// codes. A partial last row is then padded to the box edge. Example: 3 codes
					// gives 42 - (3 - 1) * 4 = 34 spaces after "XXX-XXX-XXX", 45 characters in
					// all.
					--i;
					if( i % wordCount != 0 )
					{
						int wordNum = MAXWORD - (( i % wordCount - 1 ) * 4 );
						// The loop counter is reused for the padding count, since its previous
						// value is no longer needed.
						for( i = 0; i < wordNum; ++i)
						{
							log.Append(" ");
						}
						log.Append("*\r\n");
					}
				}
				else
				{
					// opflag takes the same three-character slot a code would, and fixed spaces
					// follow it to the box edge.
					log.Append(opflag.ToString("X3") + "                                          *\r\n");
				}
			}
			else
			{
					log.Append(opflag.ToString("X3") + "                                          *\r\n");

			}
			log.Append(" ******************************************************************************\r\n");
			// Main code 0x990 leaves out the disposition block entirely.
			if (TotalResult.ErrCodeL10_main != 0x990)
			{
				log.Append("\r\n");
				log.Append(" ==============================================================================\r\n");
				// The disposition is left-aligned in 54 characters, so the closing " >>" lines up
				// for shorter texts.
				log.Append("   << DISPOSITION : " + string.Format("{0,-54}", TotalResult.L1Disposition) + " >>\r\n");
				// The information line appears only when the extended description is neither null
				// nor empty.
				if (TotalResult.L1DiscriptionExt != null)
				{
					if (TotalResult.L1DiscriptionExt.Length > 0)
					{				log.Append("   << INFOMATION  : " + string.Format("{0,-54}", TotalResult.L1DiscriptionExt) + " >>\r\n");	}
				}
				log.Append(" ==============================================================================\r\n");
				log.Append("\r\n");
			}
			
			#endregion
			return log;
		}

        /// <summary>
        /// Standard-edition result box, with no option-test decode.
        /// </summary>
        public static System.Text.StringBuilder BarTotalResultSTD(HDDInfoStruct hd, ResultStruct TotalResult)
        {
			System.Text.StringBuilder log = new System.Text.StringBuilder();
			
			
			#region "<< Bar-VelviBex STANDARD Result >>"
			
			// ErrCodeL10_Std is left-aligned in at least three characters with fixed spaces after
			// it, without the X3 hex conversion the full box applies to its main code.
			string tmpErrCode = string.Format("{0,-3:000}", TotalResult.ErrCodeL10_Std);
			// The message is padded to 45 characters, so the row reaches the box edge only when
			// the message is no longer than that.
			string tmpErrCodeMes = string.Format("{0,-45:0}", TotalResult.ErrCodeL10_Std_Msg);
			
			
			//判定結果
			log.Append(" ******************************************************************************\r\n");
			log.Append(" * << VelviBex Result >>                                                        *\r\n");
			log.Append(" * VelviBex ErrCode    : " + tmpErrCode + "                                                   *\r\n");
			log.Append(" * VelviBex Description: " + tmpErrCodeMes + "          *\r\n");
			log.Append(" ******************************************************************************\r\n");
			// The main code, not the standard code, decides whether the disposition block is
			// written, using the same 0x990 rule as the full box.
			if (TotalResult.ErrCodeL10_main != 0x990)
			{
				// Unlike the full box, no blank line is written before or after this block.
				log.Append(" ==============================================================================\r\n");
				log.Append("   << DISPOSITION : " + string.Format("{0,-54}", TotalResult.L1Disposition) + " >>\r\n");
				if (TotalResult.L1DiscriptionExt != null)
				{
					if (TotalResult.L1DiscriptionExt.Length > 0)
					{
					log.Append("   << INFOMATION  : " + string.Format("{0,-54}", TotalResult.L1DiscriptionExt) + " >>\r\n");
				}}
				log.Append(" ==============================================================================\r\n");
			}
			
			#endregion
			
			return log;
		
		
		}
		

        /// <summary>
        /// Builds the "Started" line for one test. Above security level 5 it also adds the range,
        /// sector count and cycle detail. An item name with '@' holds two names: iType 1 takes the
        /// first, any other iType the second.
        /// </summary>
        public static string Condition(int index, TestConditionStruct Cond, int testItemNo, bool IsReadWrite, int iType, int iTimeLimit, System.DateTime dtStarted, HDDInfoStruct hdd_info, int iSecurityLevel)
        {
            string log;


            // 実行履歴に表示
            string TestName = "";
            // ItemNameForDisplay must not be null, because Split is called on it. Example: "Seq
            // Vfy@Sequential Verify" gives two names; iType 1 shows "Seq Vfy" and any other iType
            // shows "Sequential Verify". Any parts after the second are ignored.
            string[] aItemBuf = Cond.ItemNameForDisplay.Split('@');
            if (aItemBuf.Length >= 2)
            {
                if (iType == 1)
                {
                    TestName = aItemBuf[0];
                }
                else
                {
                    TestName = aItemBuf[1];
                }
            }
            else
            {
                TestName = Cond.ItemNameForDisplay;
            }


            // Below level 5 the display number is used; at level 5 and above the internal item
            // number is used, with a wider name column.
            if (iSecurityLevel < Constants.SECURITY_LEVEL_5)
            {
                // NumberForDisplay is turned into a string first, so the "0" format does nothing
                // and only the left-aligned width of 2 applies: 5 prints as "5 " and 12 as "12".
                log = "    [" + string.Format("{0,-2:0}", Cond.NumberForDisplay.ToString()) + "] " + string.Format("{0,-50:0}", TestName) + "  Started  : " + string.Format("{0:MM/dd/yyyy HH:mm:ss}", dtStarted) + "\r\n";
            }
            else
            {
                // Here the internal item number is printed without padding and the name gets 56
                // columns. There is no space after "Started  :".
                log = "    [" + testItemNo.ToString() + "] " + string.Format("{0,-56:0}", TestName) + "  Started  :" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", dtStarted) + "\r\n";
            }

            // Everything below is added only at security level 5 or above; lower levels get just
            // the single Started line.
            if (iSecurityLevel >= Constants.SECURITY_LEVEL_5)
            {
                // A test that neither reads nor writes gets no range line, only the closing dashed
                // line after this block.
                if (IsReadWrite)
                {
                    log += " ----------------------------------------------------------------------------------------------\r\n";


                    // JURA_E is not in this list, so that model takes the other branch. PYTHON_A,
                    // which GetModelTypeName names as a hybrid, is capped here along with the SED
                    // models.
                    if (hdd_info.ModelType == Constants.NORRATIX_PRODUCT_VIPER_A ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_VIPER_B ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_COBRA_B ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_COBRA_C ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_KINGCOBRA ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_VIPER_C ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_COBRA_D ||
                        hdd_info.ModelType == Constants.NORRATIX_PRODUCT_PYTHON_A)
                    {

                        // For the listed Norratix models a sector count of 0, or one over the cap,
                        // is printed as the cap: 1024 for these two tests, 128 for the rest.
                        if (TestName == "Seq Vfy" || TestName == "Sequential Write Test")
                        {
                            // The comparison uses TestName after the '@' split, so the same item
                            // can be capped at 1024 or at 128 depending on iType.
                            if (Cond.SectorCount == 0 || Cond.SectorCount > 1024)
                            {
                                Cond.SectorCount = 1024;
                            }
                        }
                        else
                        {
                            if (Cond.SectorCount == 0 || Cond.SectorCount > 128)
                            {
                                Cond.SectorCount = 128;
                            }
                        }
                    }
                    else // IDE_TYPE1_PRODUCT or IDE_TYPE2_PRODUCT
                    {
                        // Other models only replace 0: 65535 with 48-bit LBA, 256 without.
                        if (Cond.SectorCount == 0)
                        {
                            if (hdd_info.Over48BitLBAFlag)
                            {
                                Cond.SectorCount = 65535;
                            }
                            else
                            {
                                Cond.SectorCount = 256;
                            }
                        }
                    }


                    ulong tmpCycle = 0;
                    // A cycle count of 0 is shown as 1.
                    if (Cond.TestCycle == 0)
                    {
                        tmpCycle = 1;
                    }
                    else
                    {
                        tmpCycle = Cond.TestCycle;
                    }


                    if (Cond.CHSFlag)
                    {
                        // CHS ranges print cylinders in decimal, while the LBA branch below prints
                        // hexadecimal with an "h" suffix.
                        log = log + "     Range:[Cyl :" + string.Format("{0,8}", Cond.Start_Cyl.ToString()) + " ]";
                        log = log + "-- [Cyl :" + string.Format("{0,8}", Cond.End_Cyl.ToString()) + " ]";
                        // The sector count has a minimum width of 3; values such as 1024 or 65535
                        // simply widen the field.
                        log = log + "[SC:" + string.Format("{0,3}", Cond.SectorCount.ToString()) + "]";
                        log = log + "[Cycle(s):" + string.Format("{0,5}", tmpCycle.ToString()) + "]";
                        log += "\r\n";

                        // In CHS mode the time limit is printed as given, without the LBA-percent
                        // scaling used in the other branch.
                        if (iTimeLimit != 0)
                        {
                            log = log + "     Time limit of " + TestName + " : " + iTimeLimit.ToString("") + " sec\r\n";
                        }
                    }
                    else
                    {
                        log = log + "     Range:[LBA :" + string.Format("{0,8}", Cond.Start_LBA.ToString("X")) + "h]";
                        log = log + "-- [LBA :" + string.Format("{0,8}", Cond.End_LBA.ToString("X")) + "h]";
                        log = log + "[SC:" + string.Format("{0,3}", Cond.SectorCount.ToString()) + "]";
                        log = log + "[Cycle(s):" + string.Format("{0,5}", tmpCycle.ToString()) + "]";
                        log += "\r\n";
                        // When iTimeLimit is 0, no time-limit line is written.
                        if (iTimeLimit != 0)
                        {
                            // A TestLBAPercent of 0 prints the full limit instead of scaling it
                            // down to zero.
                            if (Cond.TestLBAPercent != 0)
                            {
                                // The time limit is scaled to the tested share of the LBA range,
                                // using integer division. Example: 600 s at 25 % prints 150 sec.
                                log = log + "     Time limit of " + TestName + " : " + (iTimeLimit * Cond.TestLBAPercent / 100).ToString("") + " sec\r\n";
                            }
                            else
                            {
                                log = log + "     Time limit of " + TestName + " : " + iTimeLimit.ToString("") + " sec\r\n";
                            }
                        }
                    }
                }

                // This closing rule is added for every test at level 5 and above, so a read/write
                // test is framed by two rules and any other test gets one.
                log += " ----------------------------------------------------------------------------------------------\r\n";

            }

            return log;
        }

        /// <summary>
        /// Empties the per-port "portN.log" in the drive folder, creating the file if needed. This
        /// one writes with code page 932, while the static writers use Encoding.Default.
        /// </summary>
        public void ClearLog(int portindex, HDDInfoStruct hd)
        {
            uint nIndex;
            string strFile, strDir;

            // nIndex is the 1-based port number used in the "portN.log" name: portindex 0 gives
            // "port1.log".
            nIndex = (uint)portindex + 1;

            // Folder name格納設定
            strDir = GetLogFolderName(hd);

            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strDir);

            // This name does not use the file-name pattern, so a port's file name stays the same
            // whatever the pattern holds.
            strFile = strDir + "\\port" + nIndex.ToString() + ".log";

            // Passing false for append truncates an existing file or creates a new one. Nothing is
            // written, so the file ends up empty.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strFile, false, System.Text.Encoding.GetEncoding(932));
            sw.Write("");
            sw.Close();
        }

        /// <summary>
        /// Truncates the file with up to 3 tries, 1 s apart. Only IOException is retried; other
        /// exceptions reach the caller, and after three failures the method returns without telling
        /// the caller.
        /// </summary>
        public static void ClearLog(string strFilePath)
        {

            // saveOK is set only after the empty write completes inside the using blocks, and it
            // ends the retry loop.
            bool saveOK = false;
            int nTry = 3;

            for (int i = 0; i < nTry; ++i)
            {
                // save
                try
                {
                    // FileMode.Create truncates an existing file or makes a new one, so the empty
                    // write leaves a zero-length file.
                    using (FileStream fsWriteLog = new FileStream(strFilePath, FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(fsWriteLog, Encoding.Default))
                        {
                            sw.Write("");
                            sw.Close();
                            fsWriteLog.Close();

                            saveOK = true;
                        }
                    }
                }
                catch (IOException ex)
                {
                    // The failure is only written to the console; the loop then waits and tries
                    // again.
                    Console.WriteLine(ex.ToString());
                }

                if (saveOK) break;
                // The pause also follows the third failed try, so a complete failure takes about 3
                // s before the method returns.
                System.Threading.Thread.Sleep(1000);
            }

        }


        /// <summary>
        /// Returns a new .log path, numbered "-001" to "-999" if the base name is taken. If all of
        /// those exist, it returns the "-999" path, which already exists.
        /// </summary>
        public string CreateNewLog(int portindex, ref HDDInfoStruct hd)
        {
            string strFolder;
            string strFileName;
            string strPath;



            // Folder name格納設定
            strFolder = GetLogFolderName(hd);


            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strFolder);


            //Filename Xceed required format
            strFileName = GetLogFileName(hd, portindex + 1);


            // Path作成
            strPath = strFolder + "\\" + strFileName + ".log";

            // If File already exists, Increment file name by number
            if (System.IO.File.Exists(strPath))
            {
                // logfileは999個まで有効
                for (int idx = 1; idx < 1000; idx++)
                {
                    // Example: "<name>.log" and "<name>-001.log" exist but "<name>-002.log" does
                    // not, so the loop stops at idx 2 with that path.
                    strPath = strFolder + "\\" + strFileName + "-" + idx.ToString("000") + ".log";
                    if (!System.IO.File.Exists(strPath))
                        break; // OK, New file filename is good
                }
            }

            // The return value is the full path with the folder included, not only the file name.
            strFileName = strPath;

            return strFileName;
        }

        /// <summary>
        /// ログファイルを要求パスへ保存する
        /// [ファイルアクセス失敗したらThreadを停止する]
        /// </summary> 
		public static bool SaveLog(ref string strFilePath, ref System.Text.StringBuilder log)
		{
			
			// saveOK becomes true only after the write finishes, and it is the method's return
			// value.
			bool saveOK = false;
			int nTry = 3;
			
			
			for (int i = 0; i < nTry; ++i)
			{
				// save
				try
				{
					// FileMode.Append creates the file when it is missing and otherwise writes
					// after the existing content.
					using(FileStream fsWriteLog = new FileStream(strFilePath, FileMode.Append))
					{
						using(StreamWriter sw = new StreamWriter(fsWriteLog, Encoding.Default))
						{
							// The builder is written but not cleared, so calling SaveLog again
							// with the same builder writes the text twice.
							sw.Write(log);
							sw.Close();
							fsWriteLog.Close();
							saveOK =  true;
						}
					}
				}
				catch (IOException ex)
				{
					Console.WriteLine(ex.ToString());
				}

				
				// In the worst case, after a successful write, ten failed exclusive opens add
				// about 10 s before the method returns true.
				if (saveOK)
				{
					for (int j = 0; j < 10; ++j)
					{
						try
						{
							// Opening with FileShare.None succeeds only when no other handle is
							// open. Each failure waits 1 s; after 10 failures it gives up
							// silently.
							Stream streamRead = File.Open(strFilePath,FileMode.Open,FileAccess.Read, FileShare.None);
							
							if(streamRead != null)
							{
								streamRead.Close();
								break;
							}
						}
						catch
						{
							System.Threading.Thread.Sleep(1000);
						}
					}
					// The retry loop ends after the first successful write, whether or not the
					// exclusive open succeeded.
					break;
				}
				
				// Reached only after a failed write; three failures take about 3 s and then return
				// false.
				System.Threading.Thread.Sleep(1000);
			}
			
			
			return saveOK;
		}
        
		/// <summary>
        /// 既存ログファイルに、要求ファイルを先頭部分に挿入する
        /// [ファイルアクセス失敗したらThreadを停止する]
        /// </summary> 
		public static bool InsertSaveLog(ref string strFilePath, ref System.Text.StringBuilder log)
		{
			
			// readOK gates the write phase: if the file cannot be read, it is never truncated.
			bool readOK = false;
			bool saveOK = false;
			int nTry = 3;
			
			//Read log
			for (int i = 0; i < nTry; ++i)
			{
				try
				{
					// A missing file raises FileNotFoundException, which is an IOException. It is
					// therefore retried, and the method returns false without touching log.
					using(FileStream fsReadLog = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						using(StreamReader sr = new StreamReader(fsReadLog, Encoding.Default))
						{
							// The file's text is added after the caller's new text, so the rewrite
							// puts the new text first. Example: log "B" and a file holding "A"
							// give a file holding "BA".
							log.Append(sr.ReadToEnd());
							sr.Close();
							fsReadLog.Close();
							readOK = true;
						}
					}
				}
				catch (IOException ex)
				{
					Console.WriteLine(ex.ToString());
				}
				
				// The same exclusive-open wait as in SaveLog runs after the read, before the write
				// phase starts.
				if(readOK)
				{
					for (int j = 0; j < 10; ++j)
					{
						try
						{
							Stream streamRead = File.Open(strFilePath,FileMode.Open,FileAccess.Read, FileShare.None);
							if(streamRead != null)
							{
								streamRead.Close();
								break;
							}
						}
						catch
						{
							System.Threading.Thread.Sleep(1000);
						}
				
					}
					break;
				}
				
				
				System.Threading.Thread.Sleep(1000);
			}
			
			
			//save log
			if (readOK)
			{
				// Up to three write tries, each writing the full combined text, because log is
				// cleared only after a write succeeds.
				for (int i = 0; i < nTry; ++i)
				{
					try
					{
						// FileMode.Create truncates the file before the combined text is written,
						// so the read above must have succeeded first.
						using(FileStream fsWriteLog = new FileStream(strFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
						{
							using(StreamWriter sw = new StreamWriter(fsWriteLog, Encoding.Default))
							{
								sw.Write(log);
								sw.Close();
								fsWriteLog.Close();
								saveOK = true;
								// The caller's builder is cleared only after a successful write;
								// after a failed write it still holds the combined text.
								log.Length = 0;	// 次回の為に初期化
							}
						}
					}
					catch (IOException ex)
					{
						Console.WriteLine(ex.ToString());
					}
					
					if (saveOK)
					{
						for (int j = 0; j < 10; ++j)
						{
							try
							{
								Stream streamRead = File.Open(strFilePath,FileMode.Open,FileAccess.Read, FileShare.None);
							
								if(streamRead != null)
								{
									streamRead.Close();
									break;
								}
							}
							catch
							{
								System.Threading.Thread.Sleep(1000);
							}
						}
						break;
					}
					
					System.Threading.Thread.Sleep(1000);
				}
			}
			
			// Returns false when the read failed, or when the read succeeded but all three writes
			// failed.
			return saveOK;
			
		}


        /// <summary>
        /// Empties or creates the port's "portN.ref" file in the drive folder, so the next
        /// SaveReferenceLog calls start from nothing.
        /// </summary>
        public void ClearReferenceLog(int portindex, HDDInfoStruct hd)
        {
            uint nIndex;
            string strFile, strDir;

            nIndex = (uint)portindex + 1;

            // Folder name格納設定
            strDir = GetLogFolderName(hd);

            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strDir);

            // The .ref name uses the 1-based port number and, like portN.log, ignores the
            // file-name pattern.
            strFile = strDir + "\\port" + nIndex.ToString() + ".ref";

            // No text is written, so only the truncation done by passing false for append matters
            // here.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strFile, false, System.Text.Encoding.GetEncoding(932));
            sw.Write("");
            sw.Close();
        }

        /// <summary>
        /// Appends the port's ".ref" contents to log and then deletes the file. A missing file
        /// throws before anything is appended.
        /// </summary>
        public void LoadReferenceLog(int portindex, ref System.Text.StringBuilder log, HDDInfoStruct hd)
        {
            string strPath, strDir;
            int nPort;

            // nPort builds the same "portN.ref" name as ClearReferenceLog and SaveReferenceLog, so
            // all three reach one file as long as the drive folder resolves the same.
            nPort = portindex + 1;

            // Folder name格納設定
            strDir = GetLogFolderName(hd);

            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strDir);

            strPath = strDir + "\\port" + nPort.ToString() + ".ref";
                    
            // The file is read with Encoding.Default, the same encoding SaveReferenceLog writes
            // with.
            System.IO.StreamReader sr = new System.IO.StreamReader(strPath, Encoding.Default);
            log.Append(sr.ReadToEnd());
            sr.Close();
			// Deleting the file after the read hands its text over once. A second call with no
			// save or clear in between finds no file and throws.
			System.IO.File.Delete(strPath);

        }

        /// <summary>
        /// Appends log to the port's ".ref" file and then clears log, so the same text is not saved
        /// twice.
        /// </summary>
        public void SaveReferenceLog(int portindex, ref System.Text.StringBuilder log, HDDInfoStruct hd)
        {
            string strPath, strDir;
            int nPort;

            nPort = portindex + 1;

            // Folder name格納設定
            strDir = GetLogFolderName(hd);

            // フォルダが無い場合は作る
            CheckAndCreateDirectory(strDir);

            strPath = strDir + "\\port" + nPort.ToString() + ".ref";

            // Append mode (true) adds to the end of an existing file or creates it, so repeated
            // saves build up text until LoadReferenceLog takes it.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(strPath, true, Encoding.Default);
            sw.Write(log);
            sw.Close();

            log.Length = 0;	// 次回の為に初期化

        }
		
		/// <summary>
		/// CreateDirectory also creates any missing parent folders, and does nothing if the folder
		/// already exists.
		/// </summary>
		public static void CheckAndCreateDirectory(string directoryPath)
		{
			// Check exist the directory
			if(!System.IO.Directory.Exists(directoryPath)) 
			{
				// Create folder
				System.IO.Directory.CreateDirectory(directoryPath);
			}
		}
	}
}
