/*
 * Writes text logs and comma-separated data with the default encoding. Most log methods build a
 * dated or serial-numbered path under sdbfolder, add the header only when the file is new, and
 * then append or overwrite. The naming helpers and the 100-name serial search match the private
 * ones in Blbtool and are public here.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace FenveLor
{
    public class Csvtool
    {
        private Encoding enc_default = Encoding.Default;

        private string sdbfolder = HiUtilityMainForm1.sdbfolder;
        private string stester = HiUtilityMainForm1.sTesterName;

        /// <summary>
        /// Relative name, so Drivedat resolves it against the process's current directory rather
        /// than sdbfolder.
        /// </summary>
        private string sfdrivedat = "Drivedat.dat";

        public Csvtool()
        {
            SetDefaultEncoding();
        }

        public void Drivedat(string slinedata)
        {
            AppendWriteText(slinedata, sfdrivedat);
        }

        public void LoginyyyyMMdd(string slinedata, string sheader)
        {
            string sfilename;
            string sdata;
            // Callers supply their own line endings; nothing is added between header and data.
            sfilename = MakeDateLogName("Login","dat");
            sdata = "";

            if (!File.Exists(sfilename))
            {
                sdata += sheader;
            }
            sdata += slinedata;
            AppendWriteText(sdata, sfilename);
        }

        public void comwrite(string slinedata, string sheader)
        {
            string sfilename = "";
            string sdata;

            MakeSummaryLogName("tab", ref sfilename);
            sdata = "";

            if (!File.Exists(sfilename))
            {
                sdata += sheader;
            }
            sdata += slinedata;
            AppendWriteText(sdata,sfilename);
        }

        public void smry_log(string slinedata, string sheader)
        {
            string sfilename = "";
            string sdata;
            MakeSummaryLogName("log", ref sfilename);
            sdata = "";

            if (!File.Exists(sfilename))
            {
                sdata += sheader;
            }
            sdata += slinedata;
            AppendWriteText(sdata, sfilename);
        }

        public void serial_log(string sdata, string sPN, string sLogsn)
        {
            string sfilename = "";
            // The search result is not checked; when all 100 names exist, the -099 file is
            // overwritten.
            SerchLogName(sPN, sLogsn, "log", ref sfilename);
            OverWriteText(sdata, sfilename);
        }

        public void google_log(string slinedata, string sheader)
        {
            string sfilename = "";
            string sdata;

            MakeGoogleSummaryLogName("tab", ref sfilename);
            sdata = "";

            if (!File.Exists(sfilename))
            {
                sdata += sheader;
            }
            sdata += slinedata;
            AppendWriteText(sdata, sfilename);
        }

        /// <summary>
        /// Joins each row's cells with commas and ends every row with CRLF. Cells are written as
        /// given, without quoting. Each row needs at least one column for the trailing-comma trim.
        /// </summary>
        public string MakeCsvData(string[,] data)
        {
            int iRowCnt,iColCnt,ien1,ien2;
            string sdata;
            string stemp;
            sdata = "";
            iRowCnt = data.GetLength(0);
            iColCnt = data.GetLength(1);

            for (ien2 = 0; ien2 < iRowCnt; ien2++)
            {
                stemp = "";
                for (ien1 = 0; ien1 < iColCnt; ien1++)
                {
                    stemp += data[ien2, ien1] + ",";
                }
                stemp = stemp.Substring(0, stemp.Length - 1);
                stemp += "\r\n";

                sdata = sdata + stemp;
            }
            return sdata;
        }

        /// <summary>
        /// Same as the one-argument version but leaves out row iselectpos. Example: three rows with
        /// iselectpos 1 give rows 0 and 2; an index outside the rows removes nothing.
        /// </summary>
        public string MakeCsvData(string[,] data,int iselectpos)
        {
            int iRowCnt, iColCnt, ien1, ien2;
            string sdata;
            string stemp;
            sdata = "";
            iRowCnt = data.GetLength(0);
            iColCnt = data.GetLength(1);

            for (ien2 = 0; ien2 < iRowCnt; ien2++)
            {
                stemp = "";
                for (ien1 = 0; ien1 < iColCnt; ien1++)
                {
                    stemp += data[ien2, ien1] + ",";
                }
                stemp = stemp.Substring(0, stemp.Length - 1);
                stemp += "\r\n";

                if (ien2 != iselectpos)
                {
                    sdata = sdata + stemp;
                }
            }
            return sdata;
        }

        /// <summary>
        /// Prepends the header only when the target file does not exist yet, matching the log
        /// methods above.
        /// </summary>
        public void AddHeaderData(string sfileheader,string sfilename,ref string sdata)
        {
            if (!File.Exists(sfilename))
            {
                sdata = sfileheader + sdata;
            }
        }

        public void OverWriteText(string sdata,string sfilename,Encoding encoding)
        {
            StreamWriter sw = new StreamWriter(sfilename,false,encoding);
            sw.Write(sdata);
            sw.Close();
        }
        public void OverWriteText(string sdata, string sfilename)
        {
            StreamWriter sw = new StreamWriter(sfilename, false, enc_default);
            sw.Write(sdata);
            sw.Close();
        }

        public void AppendWriteText(string sdata, string sfilename, Encoding encoding)
        {
            StreamWriter sw = new StreamWriter(sfilename, true, encoding);
            sw.Write(sdata);
            sw.Close();
        }
        public void AppendWriteText(string sdata, string sfilename)
        {
            StreamWriter sw = new StreamWriter(sfilename, true, enc_default);
            sw.Write(sdata);
            sw.Close();
        }

        #region プライベート
        /// <summary>
        /// Both branches choose Encoding.Default, so the culture check does not change the result.
        /// </summary>
        private void SetDefaultEncoding()
        {
            string sregionalcode;
            sregionalcode
            = System.Globalization.CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName.ToString();

            switch (sregionalcode)
            {
                case "JPN":
                    enc_default  = Encoding.Default;
                    break;
                default:
                    enc_default  = Encoding.Default;
                    break;
            }
        }

        public int SerchLogName(string sPN, string sLogsn, string sExtention, ref string sfilename)
        {
            int iret;
            int ict;
            iret = -1;
            for (ict = 0; ict < 100; ict++)
            {
                if (ict == 0)
                {
                    sfilename = sdbfolder + "\\" + sPN + "\\" + sLogsn + "." + sExtention;
                }
                else
                {
                    sfilename = sdbfolder + "\\" + sPN + "\\" + sLogsn + string.Format("-{0,3:000}.",ict) + sExtention;
                }
                if (!File.Exists(sfilename))
                {
                    iret = 0;
                    break;
                }
            }
            return iret;
        }

        public void MakeSummaryLogName(string sExtention, ref string sfilename)
        {
            // file name setting
            DateTime d1 = DateTime.Now;
            string sd1 = d1.ToString("yyyyMMdd");

            // One file per tester per day; the extension separates the .tab and .log summaries.
            sfilename = sdbfolder + "\\" + sd1 + "_" + stester + "." + sExtention;
        }

        public string MakeDateLogName(string sFixedName, string sExtention)
        {
            string sfilename;
            // file name setting
            DateTime d1 = DateTime.Now;
            string sd1 = d1.ToString("yyyyMMdd");

            sfilename = sdbfolder + "\\" + sFixedName + sd1 + "." + sExtention;
            return sfilename;
        }

        public void MakeGoogleSummaryLogName(string sExtention, ref string sfilename)
        {
            // file name setting
            DateTime d1 = DateTime.Now;
            string sd1 = d1.ToString("yyyyMMdd");

            // Same daily name with "ForGoogle" before the extension, so it sits beside the regular
            // .tab summary.
            sfilename = sdbfolder + "\\" + sd1 + "_" + stester + "ForGoogle." + sExtention;
        }
        #endregion
    }
}
