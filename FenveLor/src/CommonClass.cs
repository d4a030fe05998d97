/*
 * Keeps form sizes within the primary monitor and stores them as key=value lines in WinSize.dat
 * under the utility folder. getWinSize and setWinSize clamp a width and height to the monitor
 * before reading or applying them. saveWinSize writes HiUtilityMainForm1's static size fields as
 * four-digit values. loadWinSize reads them back, changing a field only when its line carries
 * exactly four digits. CommonClass itself holds nothing.
 */
using System;
using System.Windows.Forms;
using System.IO.Compression;

using Microsoft.Win32;

namespace FenveLor
{
    public class CommonClass
    {
        public CommonClass(){}
    }

    public class WinSize
    {
        /// <summary>
        /// Path built from the main form's static folder when the WinSize is created.
        /// </summary>
        private string sFilename = HiUtilityMainForm1.sutyfolder + @"\WinSize.dat";

        /// <summary>
        /// Scratch values shared by getWinSize and setWinSize; getPriMonSize refreshes the monitor
        /// size at the start of each.
        /// </summary>
        int iw;
        int ih;
        int iwPM;
        int ihPM;

        public void WinsSize(){}

        private void getPriMonSize()
        {
            iwPM = SystemInformation.PrimaryMonitorSize.Width;
            ihPM = SystemInformation.PrimaryMonitorSize.Height;
        }

        /// <summary>
        /// Reads the form's current size and returns it clamped to the primary monitor; the form
        /// itself is not resized.
        /// </summary>
        public void getWinSize(Form form, ref int iwidth, ref int iheight)
        {
            getPriMonSize();

            iw = form.Width;
            ih = form.Height;

            if (iw > iwPM) { iw = iwPM;}
            if (ih > ihPM) { ih = ihPM; }
            iwidth = iw;
            iheight = ih;
        }

        /// <summary>
        /// Clamps the requested size to the primary monitor before applying it. The ref parameters
        /// are only read, so callers keep their unclamped values.
        /// </summary>
        public void setWinSize(Form form, ref int iwidth, ref int iheight)
        {
            getPriMonSize();
            iw = iwidth;
            ih = iheight;
            if (iw > iwPM) { iw = iwPM; }
            if (ih > ihPM) { ih = ihPM; }
            form.Width = iw;
            form.Height = ih;
        }

        public void saveWinSize()
        {
            string strCSV;
            strCSV = "";
            // {0,4:0000} zero-pads to four digits, so 800 is stored as "0800". A value of 10000 or
            // more, or a negative one, comes out longer and is ignored on load.
            strCSV += string.Format("Main.Width={0,4:0000}\r\n", HiUtilityMainForm1.iwMain);
            strCSV += string.Format("Main.Height={0,4:0000}\r\n", HiUtilityMainForm1.ihMain);
            strCSV += string.Format("DrvLogin.Width={0,4:0000}\r\n", HiUtilityMainForm1.iwDrvLogin);
            strCSV += string.Format("DrvLogin.Height={0,4:0000}\r\n", HiUtilityMainForm1.ihDrvLogin);
            strCSV += string.Format("DNRLogin.Width={0,4:0000}\r\n", HiUtilityMainForm1.iwDNRLogin);
            strCSV += string.Format("DNRLogin.Height={0,4:0000}\r\n", HiUtilityMainForm1.ihDNRLogin);
            strCSV += string.Format("CtrCty.Width={0,4:0000}\r\n", HiUtilityMainForm1.iwCtrCty);
            strCSV += string.Format("CtrCty.Height={0,4:0000}\r\n", HiUtilityMainForm1.ihCtrCty);
            strCSV += string.Format("About.Width={0,4:0000}\r\n", HiUtilityMainForm1.iwAbout);
            strCSV += string.Format("About.Height={0,4:0000}\r\n", HiUtilityMainForm1.ihAbout);
            strCSV += string.Format("DrvPrtNmbr.Width={0,4:0000}\r\n", HiUtilityMainForm1.iwDrvPrtNmbr);
            strCSV += string.Format("DrvPrtNmbr.Height={0,4:0000}\r\n", HiUtilityMainForm1.ihDrvPrtNmbr);

            Csvtool ctt = new Csvtool();
            ctt.OverWriteText(strCSV, sFilename);        
        }

        public void loadWinSize()
        {
            string[] sdata = { "" };

            LoadDim5 ld = new LoadDim5();

            // Each line is checked against every key, so line order does not matter and a repeated
            // key lets the later line win.
            if (ld.LoadDim(sFilename, ref sdata))
            {
                for (int ict = 0; ict < sdata.Length; ict++)
                {
                    readtextdata(sdata[ict], "Main.Width=", ref HiUtilityMainForm1.iwMain);
                    readtextdata(sdata[ict], "Main.Height=", ref HiUtilityMainForm1.ihMain);
                    readtextdata(sdata[ict], "DrvLogin.Width=", ref HiUtilityMainForm1.iwDrvLogin);
                    readtextdata(sdata[ict], "DrvLogin.Height=", ref HiUtilityMainForm1.ihDrvLogin);
                    readtextdata(sdata[ict], "DNRLogin.Width=", ref HiUtilityMainForm1.iwDNRLogin);
                    readtextdata(sdata[ict], "DNRLogin.Height=", ref HiUtilityMainForm1.ihDNRLogin);
                    readtextdata(sdata[ict], "CtrCty.Width=", ref HiUtilityMainForm1.iwCtrCty);
                    readtextdata(sdata[ict], "CtrCty.Height=", ref HiUtilityMainForm1.ihCtrCty);
                    readtextdata(sdata[ict], "About.Width=", ref HiUtilityMainForm1.iwAbout);
                    readtextdata(sdata[ict], "About.Height=", ref HiUtilityMainForm1.ihAbout);
                    readtextdata(sdata[ict], "DrvPrtNmbr.Width=", ref HiUtilityMainForm1.iwDrvPrtNmbr);
                    readtextdata(sdata[ict], "DrvPrtNmbr.Height=", ref HiUtilityMainForm1.ihDrvPrtNmbr);
                }
            }
        }

        /// <summary>
        /// Sets ivalue only when the line starts with the key and the rest is exactly four digits;
        /// otherwise the field keeps its previous value. Example: "Main.Width=0800" sets 800.
        /// </summary>
        private void readtextdata(string stemp, string sKeystring, ref int ivalue)
        {
            int ilen = stemp.Length;
            int ilenstr = sKeystring.Length;

            if (ilen >= ilenstr)
            {
                if (stemp.Substring(0, ilenstr) == sKeystring)
                {
                    string stempstr;
                    stempstr = stemp.Substring(ilenstr, ilen - ilenstr);

                    if (stringchk(stempstr, "####"))
                    {
                        ivalue = System.Convert.ToInt32(stempstr);
                    }
                }
            }
        }

        /// <summary>
        /// Matches sin against a pattern of equal length, where '#' requires a digit and any other
        /// pattern character accepts anything.
        /// </summary>
        private bool stringchk(string sin, string spat)
        {
            int ilen1;
            int ilen2;
            ilen1 = sin.Length;
            ilen2 = spat.Length;

            int ict;

            if (ilen1 != ilen2)
            {
                return false;
            }
            else
            {
                char ch1;
                char ch2;
                bool bret = true;

                for (ict = 0; ict < ilen1; ict++)
                {
                    ch1 = System.Convert.ToChar(sin.Substring(ict, 1));
                    ch2 = System.Convert.ToChar(spat.Substring(ict, 1));

                    // Characters other than '#' in the pattern have no case, so they pass without
                    // a check.
                    switch (ch2)
                    {
                        case '#':
                            bret &= isnumeric(ch1);
                            break;
                    }
                }
                return bret;
            }
        }

        private bool isnumeric(char cletter)
        {
            if ((cletter >= '0') && (cletter <= '9'))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
