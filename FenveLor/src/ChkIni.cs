/*
 * Reads four key=value settings files and copies the values it recognises into static fields of
 * HiUtilityMainForm1. Each public method builds a path, passes it to LoadDim5.LoadDim to fill a
 * string array with the file's lines, then checks every line against fixed, case-sensitive
 * prefixes and stores the rest of the line. chk_userloginini sets scmbC1, and chk_hiutilini uses
 * scmbC1 to pick its file, so chk_userloginini must run first. chk_countrycity and
 * chk_userloginini both write scmbC3 and scmbC4, so whichever runs later sets their value.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FenveLor
{
    public class ChkIni
    {
        public ChkIni()
        {
        }

        //---------------------------------------------------
        // HiTestini
        //---------------------------------------------------
        public bool chk_hitestini()
        {
            bool bret;
            int i;
            string sw1 = "";
            string strFile;

            // bret stays false unless LoadDim returns true, and in that case none of the fields
            // are touched.
            bret = false;

            //------------------------------------
            // File Checking
            //------------------------------------
            strFile = "VelviBex.ini";
            // sbuf is passed by ref to LoadDim, and the loop scans whatever the array holds after
            // that call.
            string[] sbuf = { "" };
            LoadDim5 c1 = new LoadDim5();
            if (c1.LoadDim(strFile, ref sbuf) == true)
            {
                for (i = 0; i < sbuf.Length; i++)
                {
                    sw1 = sbuf[i];
                    int m = sw1.Length;

                    // The length test comes first and && short-circuits, so Substring is never
                    // asked for more characters than the line has. A line that is exactly the
                    // prefix, such as "DB Folder=", stores an empty string. When a key appears
                    // twice, the later line wins.
                    if ((m >= 10) && (sw1.Substring(0, 10) == "DB Folder="))
                    {
                        HiUtilityMainForm1.sdbfolder = sw1.Substring(10, m - 10);
                    }
                    if ((m >= 8) && (sw1.Substring(0, 8) == "Version="))
                    {
                        HiUtilityMainForm1.sVelviBexVer = sw1.Substring(8, m - 8);
                    }
                    if ((m >= 6) && (sw1.Substring(0, 6) == "Build="))
                    {
                        HiUtilityMainForm1.sVelviBexBuild = sw1.Substring(6, m - 6);
                    }
                    if ((m >= 16) && (sw1.Substring(0, 16) == "DetailErrorCode="))
                    {
                        HiUtilityMainForm1.sSTDErrDetail = sw1.Substring(16, m - 16);
                    }
                }
                // Version and build are joined after the loop, so their order in the file doesn't
                // matter: Version=2.1 and Build=7 give "2.1-7". The join also runs when either key
                // is absent and then uses whatever the field already held. A repeated call on a
                // file with no Version line adds another "-build" suffix.
                HiUtilityMainForm1.sVelviBexVer = HiUtilityMainForm1.sVelviBexVer + "-" + HiUtilityMainForm1.sVelviBexBuild;
                bret = true;
            }
            return bret;
        }

        //---------------------------------------------------
        // HiUtilini
        //---------------------------------------------------
        public bool chk_hiutilini()
        {
            bool bret;
            int i;
            string sw1 = "";
            string strFile;

            bret = false;

            //------------------------------------
            // File Checking
            //------------------------------------
            strFile = HiUtilityMainForm1.sutyfolder + "HiUtilini." + HiUtilityMainForm1.scmbC1;
            // The file extension is the customer name held in scmbC1. If scmbC1 is "ABC", the path
            // tried is sutyfolder + "HiUtilini.ABC", and when that file does not exist the GENERIC
            // file is used instead. sutyfolder is joined with no separator, so it must already end
            // with one.
            if (!File.Exists(strFile))
                strFile = HiUtilityMainForm1.sutyfolder + "HiUtilini.GENERIC";
            string[] sbuf = { "" };
            LoadDim5 c1 = new LoadDim5();
            if (c1.LoadDim(strFile, ref sbuf) == true)
            {
                for (i = 0; i < sbuf.Length; i++)
                {
                    sw1 = sbuf[i];
                    int m = sw1.Length;

                    // Each definition-file value is a name relative to sutyfolder, and the folder
                    // is prefixed to it, so CAdefFile=ca.def stores sutyfolder + "ca.def".
                    if ((m >= 10) && (sw1.Substring(0, 10) == "CAdefFile="))
                    {
                        HiUtilityMainForm1.sCAfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "CBdefFile="))
                    {
                        HiUtilityMainForm1.sCBfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "CCdefFile="))
                    {
                        HiUtilityMainForm1.sCCfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "CDdefFile="))
                    {
                        HiUtilityMainForm1.sCDfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "CEdefFile="))
                    {
                        HiUtilityMainForm1.sCEfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "CFdefFile="))
                    {
                        HiUtilityMainForm1.sCFfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "VIdefFile="))
                    {
                        HiUtilityMainForm1.sVIfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                    if ((m >= 10) && (sw1.Substring(0, 10) == "NRdefFile="))
                    {
                        HiUtilityMainForm1.sNRfilename = HiUtilityMainForm1.sutyfolder + sw1.Substring(10, m - 10);
                    }
                }
                // true only means the file was loaded; a file containing none of these keys still
                // returns true and leaves the fields unchanged.
                bret = true;
            }
            return bret;
        }

        //---------------------------------------------------
        // UserLogin.ini
        //---------------------------------------------------
        public bool chk_userloginini()
        {
            bool bret;
            int i;
            string sw1 = "";
            string strFile;

            bret = false;

            //------------------------------------
            // File Checking
            //------------------------------------
            strFile = HiUtilityMainForm1.sutyfolder + "\\UserLogin.ini";
            // The path built above puts its own backslash after sutyfolder, unlike the paths for
            // the other three files.
            string[] sbuf = { "" };
            LoadDim5 c1 = new LoadDim5();
            if (c1.LoadDim(strFile, ref sbuf) == true)
            {
                for (i = 0; i < sbuf.Length; i++)
                {
                    sw1 = sbuf[i];
                    int m = sw1.Length;

                    if ((m >= 11) && (sw1.Substring(0, 11) == "TesterName="))
                    {
                        HiUtilityMainForm1.sTesterName = sw1.Substring(11, m - 11);
                    }
                    if ((m >= 9) && (sw1.Substring(0, 9) == "UserName="))
                    {
                        HiUtilityMainForm1.sUserName = sw1.Substring(9, m - 9);
                    }
                    // CustomerName goes into scmbC1, which chk_hiutilini later uses to select its
                    // HiUtilini file; Location, CustomerCountry, CustomerCity and FailedAt fill
                    // scmbC2 through scmbC5.
                    if ((m >= 13) && (sw1.Substring(0, 13) == "CustomerName="))
                    {
                        HiUtilityMainForm1.scmbC1 = sw1.Substring(13, m - 13);
                    }
                    if ((m >= 9) && (sw1.Substring(0, 9) == "Location="))
                    {
                        HiUtilityMainForm1.scmbC2 = sw1.Substring(9, m - 9);
                    }
                    if ((m >= 16) && (sw1.Substring(0, 16) == "CustomerCountry="))
                    {
                        HiUtilityMainForm1.scmbC3 = sw1.Substring(16, m - 16);
                    }
                    if ((m >= 13) && (sw1.Substring(0, 13) == "CustomerCity="))
                    {
                        HiUtilityMainForm1.scmbC4 = sw1.Substring(13, m - 13);
                    }
                    if ((m >= 9) && (sw1.Substring(0, 9) == "FailedAt="))
                    {
                        HiUtilityMainForm1.scmbC5 = sw1.Substring(9, m - 9);
                    }
                }
                bret = true;
            }
            return bret;
        }

        //---------------------------------------------------
        // CntryCty.ini
        //---------------------------------------------------
        public bool chk_countrycity()
        {
            bool bret;
            int i;
            string sw1 = "";
            string strFile;

            bret = false;

            //------------------------------------
            // File Checking
            //------------------------------------
            strFile = HiUtilityMainForm1.sutyfolder + "CntryCty.ini";
            string[] sbuf = { "" };
            LoadDim5 c1 = new LoadDim5();
            if (c1.LoadDim(strFile, ref sbuf) == true)
            {
                for (i = 0; i < sbuf.Length; i++)
                {
                    sw1 = sbuf[i];
                    int m = sw1.Length;

                    // City and Country overwrite scmbC4 and scmbC3, the same fields that
                    // UserLogin.ini's CustomerCity and CustomerCountry set, so the order in which
                    // the two methods are called decides which values remain.
                    if ((m >= 5) && (sw1.Substring(0, 5) == "City="))
                    {
                        HiUtilityMainForm1.scmbC4 = sw1.Substring(5, m - 5);
                    }
                    if ((m >= 8) && (sw1.Substring(0, 8) == "Country="))
                    {
                        HiUtilityMainForm1.scmbC3 = sw1.Substring(8, m - 8);
                    }
                }
                bret = true;
            }
            return bret;
        }
    }
}
