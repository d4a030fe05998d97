/*
 * Loads a product lookup table and defines plain data holders for drive measurements, logs and
 * user details. ProductInfoTable unpacks a compressed, comma-separated file from the application
 * folder into three parallel arrays. Each query then matches a drive model string against the
 * rows' wildcard patterns and turns the matching row's nickname into numeric codes through fixed
 * switch and if tables. The constructor starts with empty arrays, so every lookup returns its
 * default until ReadProductInfoFile has loaded at least one row. The other structs and classes
 * only carry data, and their constructors or Reset methods set the starting values, some of them
 * non-zero.
 */
namespace NorteVex.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Answers per-model queries from the loaded table. GetIndex finds the row, and each Get method
    /// reads the row's nickname or criteria or converts the nickname through one of the private
    /// Convert methods. When no row matches, each getter returns its own fallback value.
    /// </summary>
    public class ProductInfoTable
    {
        /// <summary>
        /// The table file has a fixed name in the executable's startup folder. ReadProductInfoFile
        /// only reads it through a temporary copy and never writes it.
        /// </summary>
        private string sFilePath = (Application.StartupPath + @"\ProductInformation.bin");
        /// <summary>
        /// sCriteria, sModelName and sNickName are parallel: row i of the table sits at index i of
        /// all three. They are always replaced together, so an index from GetIndex is valid for
        /// each of them.
        /// </summary>
        private string[] sCriteria;
        private string[] sModelName;
        private string[] sNickName;

        public ProductInfoTable()
        {
            // Empty arrays make the GetIndex loop run zero times, so every lookup returns -1 or a
            // fallback until a load succeeds.
            this.sModelName = new string[0];
            this.sNickName = new string[0];
            this.sCriteria = new string[0];
        }

        private void CheckThisStruct()
        {
        }

        /// <summary>
        /// With no matching row the result is 0xffff. That is the same value
        /// ConvertNickNameToCategoryType gives for an unlisted nickname, so callers cannot tell a
        /// missing row from an unknown nickname.
        /// </summary>
        public int GetCategoryType(string sHdd_Model)
        {
            int categoryType = 0xffff;
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                categoryType = this.ConvertNickNameToCategoryType(this.sNickName[index]);
            }
            return categoryType;
        }

        /// <summary>
        /// Returns the third and fourth CSV fields of the matching row, joined by a tab when the
        /// file was loaded, or "" when no row matches.
        /// </summary>
        public string GetCriteria(string sHdd_Model)
        {
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                return this.sCriteria[index];
            }
            return "";
        }

        /// <summary>
        /// Returns 0 when no row matches, which is the same value most nicknames map to.
        /// </summary>
        public byte GetDataFormat(string sHdd_Model)
        {
            byte dataFormat = 0;
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                dataFormat = this.ConvertNickNameToDataFormat(this.sNickName[index]);
            }
            return dataFormat;
        }

        /// <summary>
        /// Returns the index of the first row whose model pattern occurs in the given model string,
        /// or -1. The table entry is the pattern and the argument is the text searched, so IsMatch
        /// gets its arguments in that order.
        /// </summary>
        public int GetIndex(string sHdd_Model)
        {
            // Only null and "" are rejected here. A string of spaces passes and is trimmed to "",
            // which only a pattern that is all wildcards, or empty, can match.
            if ((sHdd_Model == "") || (sHdd_Model == null))
            {
                return -1;
            }
            // An empty char array makes TrimStart and TrimEnd remove white space, so leading and
            // trailing blanks in the drive's model string do not affect matching.
            sHdd_Model = sHdd_Model.TrimStart(new char[0]);
            sHdd_Model = sHdd_Model.TrimEnd(new char[0]);
            int index = 0;
            bool found = false;
            // Rows are tried in file order and the loop stops at the first hit. A broad pattern
            // placed early in the file hides any narrower pattern that comes after it.
            for (int i = 0; i < this.sModelName.Length; i++)
            {
                found = this.IsMatch(sHdd_Model, this.sModelName[i]);
                if (found)
                {
                    index = i;
                    break;
                }
            }
            // index starts at 0, so the flag and not index decides between a real row 0 and no
            // match.
            if (found)
            {
                return index;
            }
            return -1;
        }

        /// <summary>
        /// Falls back to 0 when no row matches.
        /// </summary>
        public byte GetMicroGen(string sHdd_Model)
        {
            byte microGen = 0;
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                microGen = this.ConvertNickNameToMicroGen(this.sNickName[index]);
            }
            return microGen;
        }

        /// <summary>
        /// Falls back to 0, the same value ConvertNickNameToModelType gives for null or unlisted
        /// nicknames.
        /// </summary>
        public int GetModelType(string sHdd_Model)
        {
            int modelType = 0;
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                modelType = this.ConvertNickNameToModelType(this.sNickName[index]);
            }
            return modelType;
        }

        /// <summary>
        /// Returns the nickname exactly as read from the file, untrimmed, or "" when nothing
        /// matches.
        /// </summary>
        public string GetNickName(string sHdd_Model)
        {
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                return this.sNickName[index];
            }
            return "";
        }

        /// <summary>
        /// Falls back to 0xff, matching the default branch of ConvertNickNameToProductType.
        /// </summary>
        public int GetProductType(string sHdd_Model)
        {
            int productType = 0xff;
            int index = this.GetIndex(sHdd_Model);
            if (index != -1)
            {
                productType = this.ConvertNickNameToProductType(this.sNickName[index]);
            }
            return productType;
        }

        /// <summary>
        /// Turns a wildcard pattern into an unanchored regular expression: * becomes .* and ?
        /// becomes a single-character dot. Other characters go to Regex unchanged, so regex
        /// metacharacters keep their regex meaning. An invalid pattern makes the Regex constructor
        /// throw ArgumentException. The match is case-sensitive.
        /// </summary>
        public bool IsMatch(string sDestination, string sSource)
        {
            string pattern = sSource;
            // Adding * on both sides makes this a substring test. Example: "AB?12" becomes
            // "*AB?12*", then ".*AB?12.*", then ".*AB.12.*", which matches "XAB312Y" but not
            // "ab312". An empty sSource becomes ".*.*" and matches every model string.
            pattern = "*" + pattern + "*";
            pattern = pattern.Replace("*", ".*");
            pattern = pattern.Replace("?", ".");
            Regex regex = new Regex(pattern);
            return regex.IsMatch(sDestination);
        }

        /// <summary>
        /// Returns true only when the file exists, unzips with a zero result and gives at least one
        /// data row. The original file is never opened directly: it is copied to a temp file,
        /// unzipped to a second temp file, parsed, and both temp files are deleted. On every path
        /// that returns early, the arrays keep their previous contents.
        /// </summary>
        public bool ReadProductInfoFile()
        {
            bool loaded = false;
            // A missing file returns false without touching the current table.
            if (File.Exists(this.sFilePath))
            {
                // GetTempFileName creates an empty file on disk, which is why File.Copy below
                // needs overwrite set to true to replace it.
                string tempFileName = Path.GetTempFileName();
                // sDest is passed by ref to UnZipFile, so the call may change which path is read
                // and later deleted.
                string sDest = Path.GetTempFileName();
                File.Copy(this.sFilePath, tempFileName, true);
                NorteVex.GUI.PCICard.GZLibClass gzLib = new NorteVex.GUI.PCICard.GZLibClass();
                // Any non-zero result is treated as failure. Both temp files are removed and false
                // is returned, leaving the old table in place.
                if (gzLib.UnZipFile(tempFileName, ref sDest, true) != 0)
                {
                    gzLib.MyFileDelete(tempFileName);
                    gzLib.MyFileDelete(sDest);
                    return loaded;
                }
                // The compressed copy is no longer needed once the unzipped file exists.
                gzLib.MyFileDelete(tempFileName);
                string line = "";
                string[] strArray = new string[0];
                List<string> list = new List<string>();
                using (FileStream stream = new FileStream(sDest, FileMode.Open))
                {
                    // Encoding.Default reads the text in the system's default code page on .NET
                    // Framework, so non-ASCII names depend on the machine's locale.
                    using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                    {
                        while (!reader.EndOfStream)
                        {
                            line = reader.ReadLine();
                            char[] separator = new char[] { ',' };
                            strArray = line.Split(separator);
                            // Split always returns at least one element, so strArray[0] is safe to
                            // read. Lines whose first field is "ModelName" and lines with fewer
                            // than four fields are dropped. Fields past the fourth are ignored,
                            // and fields are not trimmed, so a nickname with stray spaces will not
                            // hit any Convert case.
                            if ((strArray[0] != "ModelName") && (strArray.Length >= 4))
                            {
                                list.Add(line);
                            }
                        }
                    }
                }
                // All three arrays are sized from the same list and filled in one loop, which
                // keeps them parallel. This happens even when the list is empty, so a file with no
                // data rows clears the previous table.
                this.sModelName = new string[list.Count];
                this.sNickName = new string[list.Count];
                this.sCriteria = new string[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    char[] separator = new char[] { ',' };
                    strArray = list[i].Split(separator);
                    this.sModelName[i] = strArray[0];
                    this.sNickName[i] = strArray[1];
                    // Example: the line "M1,NICK,10,20" stores "10\t20" as the row's criteria.
                    this.sCriteria[i] = strArray[2] + "\t" + strArray[3];
                }
                // Zero kept rows still replace the arrays with empty ones, but the method reports
                // false.
                if (list.Count > 0)
                {
                    loaded = true;
                }
                gzLib.MyFileDelete(sDest);
            }
            return loaded;
        }

        /// <summary>
        /// Exact, case-sensitive lookup of the nickname. Each group maps to a distinct single-bit
        /// value (1, 2, 4, 8, 0x10, 0x20, 0x40 or 0x80). A null or unlisted nickname falls to the
        /// default 0xffff.
        /// </summary>
        private int ConvertNickNameToCategoryType(string sHdd_Nick)
        {
            int categoryType = 0;
            switch (sHdd_Nick)
            {
                case "CALAMANDER":
                case "DOGWOOD":
                case "EUCALYPTUS-A":
                case "EUCALYPTUS-B":
                    categoryType = 1;
                    break;
                case "FRESNO-A":
                case "FRESNO-B":
                case "VEGA-1M":
                case "FIRECREST":
                    categoryType = 2;
                    break;
                case "FIREBOLT-2 J":
                case "FIREBOLT-2 N":
                case "FIREBOLT-3 J":
                case "FIREBOLT-3 N":
                    categoryType = 0x80;
                    break;
                case "GOLDCREST-CE":
                case "GOLDCREST-PC":
                case "GOLDCREST-SLIM":
                    categoryType = 4;
                    break;
                case "CASCADE":
                case "CASCADE-LP":
                case "CASCADE EA":
                case "MORAGA-A":
                case "MORAGA-B":
                case "MORAGA-B EA":
                case "MORAGA-C":
                case "MORAGA-C EA":
                case "MORAGAPLUS-A":
                case "MORAGAPLUS-B":
                case "MORAGAPLUS-B EA":
                case "MORAGAPLUS-C":
                case "MORAGAPLUS-C EA":
                case "HAKONE-A":
                case "SURUGA-B":
                case "HAKONEPLUS":
                case "FIREBOLT-4 J":
                case "FIREBOLT-4 N":
                case "FIREBOLT-4":
                case "DOLPHIN-C":
                case "BRONCO-B":
                case "BRONCO-K":
                case "FALCON-B":
                case "FALCON-C":
                case "PANTHER-B":
                case "PANTHER-C":
                case "FIREBOLT-5":
                case "EAGLE-B":
                case "EAGLE-B7":
                case "EAGLE-C7":
                case "JET-B":
                case "JET-C":
                case "JAGUAR-1B":
                case "JAGUAR-1C":
                    categoryType = 0x10;
                    break;
                case "VANCOUVER-III":
                case "VANCOUVER-IV":
                case "KUROFUNE":
                case "PATHFINDER":
                case "KUROFUNE-II":
                case "PATHFINDER-II":
                case "VANCOUVER-V":
                case "GEMINI-K":
                case "GEMINI":
                case "SATURN":
                case "GEMINI-C":
                case "JUPITER-K":
                case "JUPITER":
                case "SATURN-C":
                case "JUPITER-C":
                case "MARS-K":
                case "MARINER":
                case "MARINER-C":
                case "MARS":
                case "MARS-KC":
                    categoryType = 0x20;
                    break;
                case "MONICA":
                case "DANA":
                case "DANAPLUS":
                case "MULDER":
                case "SCULLY":
                case "HUMMINGBIRD":
                    categoryType = 8;
                    break;
                case "PYTHON-A":
                case "JURA-E":
                case "VIPER-A":
                case "VIPER-B":
                case "VIPER-BP":
                case "COBRA-B":
                case "VIPER-C":
                case "KINGCOBRA":
                case "COBRA-D":
                    categoryType = 0x40;
                    break;
                default:
                    categoryType = 0xffff;
                    break;
            }
            return categoryType;
        }

        /// <summary>
        /// Returns 1 only for JET-B, JET-C, MARS, JAGUAR-1B and JAGUAR-1C. Every other value,
        /// including null and close variants such as MARS-K, gives 0.
        /// </summary>
        private byte ConvertNickNameToDataFormat(string sHdd_Nick)
        {
            byte dataFormat = 0;
            if (sHdd_Nick != null)
            {
                if (((sHdd_Nick != "JET-B") && (sHdd_Nick != "JET-C")) && (((sHdd_Nick != "MARS") && (sHdd_Nick != "JAGUAR-1B")) && (sHdd_Nick != "JAGUAR-1C")))
                {
                    return dataFormat;
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Two fixed groups map to 1 and 2, and anything else, null included, maps to 0.
        /// </summary>
        private byte ConvertNickNameToMicroGen(string sHdd_Nick)
        {
            byte microGen = 0;
            switch (sHdd_Nick)
            {
                case "JUPITER-K":
                case "JUPITER":
                case "JUPITER-C":
                case "EAGLE-B7":
                case "EAGLE-C7":
                case "JET-B":
                case "JET-C":
                case "MARS-K":
                case "MARINER":
                case "MARINER-C":
                case "MARS":
                case "JAGUAR-1B":
                case "JAGUAR-1C":
                case "MARS-KC":
                    microGen = 1;
                    break;
                case "PYTHON-A":
                case "JURA-E":
                case "VIPER-A":
                case "VIPER-B":
                case "VIPER-BP":
                case "COBRA-B":
                case "VIPER-C":
                case "KINGCOBRA":
                case "COBRA-D":
                    microGen = 2;
                    break;
                default:
                    microGen = 0;
                    break;
            }
            return microGen;
        }

        /// <summary>
        /// Groups map to 1, 2, 3 or 5, and null or unlisted names map to 0xff. The value 4 is not
        /// produced by this switch.
        /// </summary>
        private int ConvertNickNameToProductType(string sHdd_Nick)
        {
            int productType = 0;
            switch (sHdd_Nick)
            {
                case "CALAMANDER":
                case "DOGWOOD":
                case "EUCALYPTUS-A":
                case "EUCALYPTUS-B":
                case "FRESNO-A":
                case "FRESNO-B":
                case "FIREBOLT-2 J":
                case "FIREBOLT-2 N":
                case "FIRECREST":
                case "FIREBOLT-3 J":
                case "FIREBOLT-3 N":
                case "VEGA-1M":
                case "GOLDCREST-CE":
                case "GOLDCREST-PC":
                case "GOLDCREST-SLIM":
                    productType = 1;
                    break;
                case "CASCADE":
                case "CASCADE-LP":
                case "CASCADE EA":
                case "MORAGA-A":
                case "MORAGA-B":
                case "MORAGA-B EA":
                case "MORAGA-C":
                case "MORAGA-C EA":
                case "MORAGAPLUS-A":
                case "MORAGAPLUS-B":
                case "MORAGAPLUS-B EA":
                case "MORAGAPLUS-C":
                case "MORAGAPLUS-C EA":
                case "HAKONE-A":
                case "SURUGA-B":
                case "HAKONEPLUS":
                case "FIREBOLT-4 J":
                case "FIREBOLT-4 N":
                case "FIREBOLT-4":
                case "DOLPHIN-C":
                case "BRONCO-B":
                case "BRONCO-K":
                case "FALCON-B":
                case "FALCON-C":
                case "PANTHER-B":
                case "PANTHER-C":
                case "FIREBOLT-5":
                case "VANCOUVER-III":
                case "VANCOUVER-IV":
                case "KUROFUNE":
                case "PATHFINDER":
                case "KUROFUNE-II":
                case "PATHFINDER-II":
                case "VANCOUVER-V":
                case "GEMINI-K":
                case "GEMINI":
                case "SATURN":
                case "GEMINI-C":
                case "JUPITER-K":
                case "JUPITER":
                case "EAGLE-B":
                case "SATURN-C":
                case "JUPITER-C":
                case "MONICA":
                case "DANA":
                case "DANAPLUS":
                case "MULDER":
                case "SCULLY":
                case "HUMMINGBIRD":
                case "EAGLE-B7":
                case "EAGLE-C7":
                case "JET-B":
                case "JET-C":
                case "MARS-K":
                case "MARINER":
                case "MARS":
                case "MARINER-C":
                case "JAGUAR-1B":
                case "JAGUAR-1C":
                case "MARS-KC":
                    productType = 2;
                    break;
                case "PYTHON-A":
                case "JURA-E":
                    productType = 3;
                    break;
                case "VIPER-A":
                case "VIPER-B":
                case "VIPER-BP":
                case "COBRA-B":
                case "VIPER-C":
                case "KINGCOBRA":
                case "COBRA-D":
                    productType = 5;
                    break;
                default:
                    productType = 0xff;
                    break;
            }
            return productType;
        }

        /// <summary>
        /// Each nickname maps to a fixed number, and null or unlisted names return 0. Numbers
        /// repeat across product types. For example, 9 is used for EUCALYPTUS-A (product type 1)
        /// and VANCOUVER-III (product type 2). A model type alone therefore does not separate such
        /// nicknames, and it needs GetProductType alongside it. Some variants also share a value,
        /// such as SATURN and SATURN-C at 0x24.
        /// </summary>
        private int ConvertNickNameToModelType(string sHdd_Nick)
        {
            int modelType = 0;
            string str = sHdd_Nick;
            if (str != null)
            {
                if (str == "CALAMANDER")
                {
                    return 7;
                }
                if (str == "DOGWOOD")
                {
                    return 8;
                }
                if (str == "EUCALYPTUS-A")
                {
                    return 9;
                }
                if (str == "EUCALYPTUS-B")
                {
                    return 9;
                }
                if (str == "FRESNO-A")
                {
                    return 10;
                }
                if (str == "FRESNO-B")
                {
                    return 10;
                }
                if (str == "FIREBOLT-2 J")
                {
                    return 10;
                }
                if (str == "FIREBOLT-2 N")
                {
                    return 10;
                }
                if (str == "FIRECREST")
                {
                    return 11;
                }
                if (str == "FIREBOLT-3 J")
                {
                    return 12;
                }
                if (str == "FIREBOLT-3 N")
                {
                    return 12;
                }
                if (str == "VEGA-1M")
                {
                    return 13;
                }
                if (str == "GOLDCREST-CE")
                {
                    return 14;
                }
                if (str == "GOLDCREST-PC")
                {
                    return 14;
                }
                if (str == "GOLDCREST-SLIM")
                {
                    return 15;
                }
                if (str == "CASCADE")
                {
                    return 1;
                }
                if (str == "CASCADE-LP")
                {
                    return 1;
                }
                if (str == "CASCADE EA")
                {
                    return 1;
                }
                if (str == "MORAGA-A")
                {
                    return 2;
                }
                if (str == "MORAGA-B")
                {
                    return 3;
                }
                if (str == "MORAGA-B EA")
                {
                    return 3;
                }
                if (str == "MORAGA-C")
                {
                    return 4;
                }
                if (str == "MORAGA-C EA")
                {
                    return 4;
                }
                if (str == "MORAGAPLUS-A")
                {
                    return 10;
                }
                if (str == "MORAGAPLUS-B")
                {
                    return 11;
                }
                if (str == "MORAGAPLUS-B EA")
                {
                    return 11;
                }
                if (str == "MORAGAPLUS-C")
                {
                    return 0x15;
                }
                if (str == "MORAGAPLUS-C EA")
                {
                    return 0x15;
                }
                if (str == "HAKONE-A")
                {
                    return 0x16;
                }
                if (str == "SURUGA-B")
                {
                    return 0x18;
                }
                if (str == "HAKONEPLUS")
                {
                    return 0x1a;
                }
                if (str == "FIREBOLT-4 J")
                {
                    return 0x1d;
                }
                if (str == "FIREBOLT-4 N")
                {
                    return 0x1d;
                }
                if (str == "FIREBOLT-4")
                {
                    return 0x1d;
                }
                if (str == "DOLPHIN-C")
                {
                    return 0x1f;
                }
                if (str == "BRONCO-B")
                {
                    return 0x20;
                }
                if (str == "BRONCO-K")
                {
                    return 0x22;
                }
                if (str == "FALCON-B")
                {
                    return 0x23;
                }
                if (str == "FALCON-C")
                {
                    return 0x25;
                }
                if (str == "PANTHER-B")
                {
                    return 0x27;
                }
                if (str == "PANTHER-C")
                {
                    return 0x2a;
                }
                // 40 is decimal and fits between PANTHER-B at 0x27 (39) and PANTHER-C at 0x2a
                // (42).
                if (str == "FIREBOLT-5")
                {
                    return 40;
                }
                if (str == "EAGLE-B")
                {
                    return 0x2d;
                }
                if (str == "VANCOUVER-III")
                {
                    return 9;
                }
                if (str == "VANCOUVER-IV")
                {
                    return 15;
                }
                if (str == "KUROFUNE")
                {
                    return 7;
                }
                if (str == "PATHFINDER")
                {
                    return 8;
                }
                if (str == "KUROFUNE-II")
                {
                    return 0x11;
                }
                if (str == "PATHFINDER-II")
                {
                    return 0x19;
                }
                if (str == "VANCOUVER-V")
                {
                    return 0x1b;
                }
                if (str == "GEMINI-K")
                {
                    return 30;
                }
                if (str == "GEMINI")
                {
                    return 0x21;
                }
                if (str == "SATURN")
                {
                    return 0x24;
                }
                if (str == "GEMINI-C")
                {
                    return 0x26;
                }
                if (str == "JUPITER-K")
                {
                    return 0x2b;
                }
                if (str == "JUPITER")
                {
                    return 0x2c;
                }
                if (str == "EAGLE-B7")
                {
                    return 0x2e;
                }
                if (str == "SATURN-C")
                {
                    return 0x24;
                }
                if (str == "JUPITER-C")
                {
                    return 0x2c;
                }
                if (str == "MONICA")
                {
                    return 0x17;
                }
                if (str == "DANA")
                {
                    return 12;
                }
                if (str == "DANAPLUS")
                {
                    return 20;
                }
                if (str == "MULDER")
                {
                    return 6;
                }
                if (str == "SCULLY")
                {
                    return 5;
                }
                if (str == "HUMMINGBIRD")
                {
                    return 0x1c;
                }
                if (str == "EAGLE-C7")
                {
                    return 0x2f;
                }
                if (str == "JET-B")
                {
                    return 0x30;
                }
                if (str == "JET-C")
                {
                    return 0x31;
                }
                // 50 is decimal, equal to 0x32, between JET-C at 0x31 and MARINER at 0x33.
                if (str == "MARS-K")
                {
                    return 50;
                }
                if (str == "MARINER")
                {
                    return 0x33;
                }
                if (str == "MARS")
                {
                    return 0x34;
                }
                if (str == "MARINER-C")
                {
                    return 0x33;
                }
                if (str == "JAGUAR-1B")
                {
                    return 0x35;
                }
                if (str == "JAGUAR-1C")
                {
                    return 0x36;
                }
                if (str == "MARS-KC")
                {
                    return 50;
                }
                if (str == "PYTHON-A")
                {
                    return 0x6a;
                }
                if (str == "JURA-E")
                {
                    return 0x69;
                }
                // Values from here on exceed a byte, for example 0x12d = 301, which is one reason
                // the result type is int.
                if (str == "VIPER-A")
                {
                    return 0x12d;
                }
                if (str == "VIPER-B")
                {
                    return 0x12e;
                }
                if (str == "VIPER-BP")
                {
                    return 0x12e;
                }
                if (str == "COBRA-B")
                {
                    return 0x12f;
                }
                if (str == "COBRA-C")
                {
                    return 0x130;
                }
                if (str == "VIPER-C")
                {
                    return 0x132;
                }
                if (str == "KINGCOBRA")
                {
                    return 0x131;
                }
                if (str == "COBRA-D")
                {
                    return 0x133;
                }
            }
            return modelType;
        }
    }

    /// <summary>
    /// The string fields of a struct start as null. Reset sets every field to "", so code that
    /// concatenates or compares them does not have to handle null after a Reset.
    /// </summary>
    public struct UserInfoStruct
    {
        public string VelviBex_Ver;
        public string VelviBex_SubVer;
        public string VelviBex_Type;
        public string VelviBex_Edition;
        public string HiUtil_Ver;
        public string User_Name;
        public string OS_Version;
        public string PC_Name;
        public string Customer_Name;
        public string Tester_Name;
        public string Location;
        public string Failedat;
        public string Country;
        public string City;
        public string VelviBex_UserName;
        public string VelviBex_Build;
        public string CPUID;
        public void Reset()
        {
            this.VelviBex_Ver = "";
            this.VelviBex_SubVer = "";
            this.VelviBex_Type = "";
            this.VelviBex_Edition = "";
            this.HiUtil_Ver = "";
            this.User_Name = "";
            this.OS_Version = "";
            this.PC_Name = "";
            this.Customer_Name = "";
            this.Tester_Name = "";
            this.Location = "";
            this.Failedat = "";
            this.Country = "";
            this.City = "";
            this.VelviBex_UserName = "";
            this.VelviBex_Build = "";
            this.CPUID = "";
        }
    }

    /// <summary>
    /// Reset gives both arrays length zero rather than null and clears the status byte. Being a
    /// struct, the buffer is copied on assignment, but the copies still share the same arrays.
    /// </summary>
    public struct WrRdCompareBuf
    {
        public byte btStatus;
        public uint[] ExpectData;
        public uint[] ActualData;
        public void Reset()
        {
            this.btStatus = 0;
            this.ExpectData = new uint[0];
            this.ActualData = new uint[0];
        }
    }

    /// <summary>
    /// alCommandList is null in a default instance, and only Reset creates the list.
    /// </summary>
    public struct IssueComList
    {
        public ArrayList alCommandList;
        public void Reset()
        {
            this.alCommandList = new ArrayList();
        }
    }

    /// <summary>
    /// Reset rebuilds all three records. Spare and BadSpare then get ulLBA set to 4294967295, which
    /// is uint.MaxValue, while Defect keeps the value its constructor gives.
    /// </summary>
    public struct RDM_Entry
    {
        public CHSRecord Defect;
        public CHSRecord Spare;
        public CHSRecord BadSpare;
        public void Reset()
        {
            this.Defect = new CHSRecord();
            this.Spare = new CHSRecord();
            this.Spare.ulLBA = 4294967295;
            this.BadSpare = new CHSRecord();
            this.BadSpare.ulLBA = 4294967295;
        }
    }

    /// <summary>
    /// An ArrayList with one extra flag that starts false and is not changed by any code here.
    /// </summary>
    public class BarcodeContsClass : ArrayList
    {
        public bool m_bIsScanOK;

        public BarcodeContsClass()
        {
            this.m_bIsScanOK = false;
        }
    }

    /// <summary>
    /// The constructor gives m_doRro, m_doNRro, m_doDiskShift and m_doStb the value 9999.99, while
    /// m_doCombined, the averages and the min and max values start at 0. uitStatus starts at 4.
    /// m_MeasurePoint and m_PeakFileter are not set and keep the field default 0.
    /// </summary>
    public class ServoCalcDat
    {
        public byte m_bHead;
        public uint m_uiCylinder;
        public double m_doRro;
        public double m_doNRro;
        public double m_doCombined;
        public double m_doDiskShift;
        public double m_doStb;
        public double[,] m_FftMagnPeak;
        public double m_Ave;
        public short m_Max;
        public short m_Min;
        public string m_strUnit;
        public uint uitStatus;
        public double dRROMax;
        public double dRROMin;
        public byte m_MeasurePoint;
        public byte m_PeakFileter;
        public ServoCalcDat()
        {
            this.m_bHead = 0;
            this.m_uiCylinder = 0;
            this.m_doRro = 9999.99;
            this.m_doNRro = 9999.99;
            this.m_doCombined = 0.0;
            this.m_doDiskShift = 9999.99;
            this.m_doStb = 9999.99;
            // The peak table has 10 rows of 2 values each, and every entry starts at 0.0.
            this.m_FftMagnPeak = new double[10, 2];
            this.m_strUnit = "";
            this.m_Ave = 0.0;
            this.m_Max = 0;
            this.m_Min = 0;
            this.dRROMax = 0.0;
            this.dRROMin = 0.0;
            this.uitStatus = 4;
        }
    }

    /// <summary>
    /// Sort key for sector samples. CompareTo orders only by m_usNNSectorNo and then by
    /// m_doNNPositionDat, and ignores m_usSectorNo and m_doPositionDat.
    /// </summary>
    public class SecNoAndPosDat : IComparable
    {
        public ushort m_usSectorNo;
        public double m_doPositionDat;
        public ushort m_usNNSectorNo;
        public double m_doNNPositionDat;
        public SecNoAndPosDat()
        {
            this.m_usSectorNo = 0;
            this.m_doPositionDat = 0.0;
            this.m_usNNSectorNo = 0;
            this.m_doNNPositionDat = 0.0;
        }

        /// <summary>
        /// Example: (NN sector 3, position 1.5) against (3, 2.0) gives -1, and (4, 0.0) against (3,
        /// 9.0) gives 1. If either position is NaN, neither &lt; nor == holds and 1 is returned.
        /// obj must be a SecNoAndPosDat: any other type throws InvalidCastException and null throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (this.m_usNNSectorNo < ((SecNoAndPosDat)obj).m_usNNSectorNo)
            {
                return -1;
            }
            if (this.m_usNNSectorNo == ((SecNoAndPosDat)obj).m_usNNSectorNo)
            {
                if (this.m_doNNPositionDat < ((SecNoAndPosDat)obj).m_doNNPositionDat)
                {
                    return -1;
                }
                if (this.m_doNNPositionDat == ((SecNoAndPosDat)obj).m_doNNPositionDat)
                {
                    return 0;
                }
                return 1;
            }
            return 1;
        }
    }

    /// <summary>
    /// Per-sector summary with count, max, min, average and sum, all starting at 0. m_usDataCnt is
    /// a ushort, so it holds counts up to 65535.
    /// </summary>
    public class SecInfDat
    {
        public ushort m_usSecNo;
        public ushort m_usDataCnt;
        public double m_doMaxPosDat;
        public double m_doMinPosDat;
        public double m_doAvgPosDat;
        public double m_doSumPosDat;
        public SecInfDat()
        {
            this.m_usSecNo = 0;
            this.m_usDataCnt = 0;
            this.m_doMaxPosDat = 0.0;
            this.m_doMinPosDat = 0.0;
            this.m_doAvgPosDat = 0.0;
            this.m_doSumPosDat = 0.0;
        }
    }

    /// <summary>
    /// One frequency and magnitude pair, both starting at 0.0.
    /// </summary>
    public class FFT_Dat
    {
        public double m_doFreq;
        public double m_doMagn;
        public FFT_Dat()
        {
            this.m_doFreq = 0.0;
            this.m_doMagn = 0.0;
        }
    }

    /// <summary>
    /// Counters and attribute values for one drive. Scalars start at 0 except ATIStatus, which
    /// starts at 0x8000. Every array starts with 10 zeroed elements.
    /// </summary>
    public class SMARTAttrCSVData
    {
        public ulong PowerOnHour;
        public ulong HeadLoadHour;
        public ulong SpinUpHour;
        public ulong PowerCycle;
        public ulong StartStop;
        public ulong LoadUnload;
        public ulong LoadRetruct;
        public ushort PowerOnRetry;
        public ushort Emergency;
        public ushort TorqueAmp;
        public ushort PushOuter;
        public ulong CRCError;
        public ulong GSense;
        public ushort TempHighest;
        public ushort TempLowest;
        public ulong RRO_C_ERP;
        public byte[] AttributeID;
        public byte[] AttributeCur;
        public byte[] AttributeWst;
        public ulong ReadSecCnt;
        public ulong WriteSecCnt;
        public ulong ReadCmdCnt;
        public ulong WriteCmdCnt;
        public ushort[] TempDisTribution;
        public ulong RecoverableRDCnt;
        public ulong UnRecoverableRDCnt;
        public ulong RecoverableWTCnt;
        public ulong UnRecoverableWTCnt;
        public ulong WriteByte;
        public ulong ReadByte;
        public ulong FFSWorkCount;
        public ulong ReallocatSecCnt;
        public ulong CandidateCnt;
        public uint ATIReWriteCnt;
        public uint ForceATIReWriteCnt;
        public uint ATIStatus;
        public short AverageTemperature;
        public int[] LatestDeltaFH;

        public SMARTAttrCSVData()
        {
            this.PowerOnHour = 0L;
            this.HeadLoadHour = 0L;
            this.SpinUpHour = 0L;
            this.PowerCycle = 0L;
            this.StartStop = 0L;
            this.LoadUnload = 0L;
            this.LoadRetruct = 0L;
            this.PowerOnRetry = 0;
            this.Emergency = 0;
            this.TorqueAmp = 0;
            this.PushOuter = 0;
            this.CRCError = 0L;
            this.GSense = 0L;
            this.TempHighest = 0;
            this.TempLowest = 0;
            this.RRO_C_ERP = 0L;
            // AttributeID, AttributeCur and AttributeWst are all allocated with the same length of
            // 10, which lets one index refer to the same attribute in each of them.
            this.AttributeID = new byte[10];
            this.AttributeCur = new byte[10];
            this.AttributeWst = new byte[10];
            this.ReadSecCnt = 0L;
            this.WriteSecCnt = 0L;
            this.ReadCmdCnt = 0L;
            this.WriteCmdCnt = 0L;
            this.TempDisTribution = new ushort[10];
            this.RecoverableRDCnt = 0L;
            this.UnRecoverableRDCnt = 0L;
            this.RecoverableWTCnt = 0L;
            this.UnRecoverableWTCnt = 0L;
            this.WriteByte = 0L;
            this.ReadByte = 0L;
            this.FFSWorkCount = 0L;
            this.ReallocatSecCnt = 0L;
            this.CandidateCnt = 0L;
            this.ATIReWriteCnt = 0x0;
            this.ForceATIReWriteCnt = 0x0;
            // 0x8000 sets only bit 15, so this starting value differs from all the other fields,
            // which start at zero.
            this.ATIStatus = 0x8000;
            this.AverageTemperature = 0;
            this.LatestDeltaFH = new int[10];
        }
    }

    /// <summary>
    /// One self-test log entry: an empty message and zeroed status, segment, hour and LBA fields.
    /// </summary>
    public class SMARTSelfTestLogCSVData
    {
        public string DST_MSG;
        public ushort DST_STAT;
        public ulong DST_SEG;
        public ulong DST_POH;
        public ulong DST_LBA;
        public SMARTSelfTestLogCSVData()
        {
            this.DST_MSG = "";
            this.DST_STAT = 0;
            this.DST_SEG = 0L;
            this.DST_POH = 0L;
            this.DST_LBA = 0L;
        }
    }

    /// <summary>
    /// Two list counts, both starting at 0.
    /// </summary>
    public class DEFECTDATALogCSVData
    {
        public uint PLIST_COUNT;
        public uint GLIST_COUNT;
        public DEFECTDATALogCSVData()
        {
            this.PLIST_COUNT = 0;
            this.GLIST_COUNT = 0;
        }
    }
}
