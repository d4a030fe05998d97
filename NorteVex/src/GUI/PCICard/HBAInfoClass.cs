/*
 * Loads per-HBA entries (number, model name and enabled flag) from an XML file into a fixed array
 * of 21 entries indexed by HBA number, and hands out single entries by index. The constructor
 * reads portinfoForServer.xml from the application's startup folder at once, so SetFileName only
 * takes effect when ExecuteSerch is called again afterwards.
 */
using System.Xml;
using System;
using System.Windows.Forms;
using NorteVex.Common;

namespace NorteVex.GUI.PCICard
{
    public class HBAInfoClass : Object
    {
        // Item count number of info struct
        private const int DUMY_PORTINFO_NUMBER = 20;
        private string filename;
        /// <summary>
        /// Entries run from index 0 to DUMY_PORTINFO_NUMBER (20); an HBA number above 20 in the
        /// file makes ExecuteSerch throw.
        /// </summary>
        private HBAInfo[] pi = new HBAInfo[DUMY_PORTINFO_NUMBER + 1];

        public HBAInfoClass() : base()
        {
            filename = Application.StartupPath + "\\portinfoForServer.xml";
            ExecuteSerch();
        }

        /// <summary>
        /// ファイル名のセット
        /// </summary>
        /// <param name="temp"></param>
        public void SetFileName(string temp)
        {
            filename = temp;
        }
        
        /// <summary>
        /// ポート情報の取得
        /// </summary>
        /// <param name="ptno">HBA番号</param>
        /// <param name="bHBA_No">HBA_No</param>
        /// <param name="strHBAModel">HBAModel</param>
        /// <param name="blEnable">Enable</param>
        /// <returns></returns>
        public uint GetHBAInfo(int ptno, ref byte bHBA_No, ref string strHBAModel, ref bool blEnable)
        {
            // There is no range check here: a ptno outside 0-20 throws from the array access, and
            // otherwise the method returns 0.
            bHBA_No = pi[ptno].bHBA_No;
            strHBAModel = pi[ptno].strHBAModel;
            blEnable = pi[ptno].blEnable;

            return 0;
        }

        public void ExecuteSerch()
        {
            string tagstr = "";
            uint ptno = 0;
            XmlTextReader reader = new XmlTextReader(filename);
            reader.XmlResolver = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // The name of the last opened element routes the next text node; it is cleared
                    // at each closing tag, so text is only taken directly inside a known element.
                    tagstr = reader.Name;
                }
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    tagstr = "";
                }
                if (reader.NodeType == XmlNodeType.Text)
                {
                    switch (tagstr)
                    {
                        case "HBA_No":
                            // HBA_No selects the entry that the following Device_Name and Enable
                            // values fill, so it must come first in each record; values that
                            // appear before any HBA_No land in entry 0.
                            ptno = Convert.ToUInt32(reader.Value);
                            pi[ptno].bHBA_No = (byte)ptno;
                            break;

                        case "Device_Name":
                            pi[ptno].strHBAModel = reader.Value;
                            break;

                        case "Enable":
                            // Only the exact text false disables an entry; any other value, such
                            // as False, enables it.
                            if (reader.Value == "false")
                            {
                                pi[ptno].blEnable = false;
                            }
                            else
                            {
                                pi[ptno].blEnable = true;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            reader.Close();
        }
    }
}
