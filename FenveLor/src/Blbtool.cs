/*
 * Writes drive records into gzip-compressed .blb files and reads the first record back. Each
 * record is four header ints followed by DrvData strings. treatstr cuts or space-pads each string
 * to a fixed character count before it is written with a length prefix. Two fields go through a
 * UTF-16 writer and the rest through the default UTF-8 one, and load_blb must read them in the
 * same order with the same encodings. save_smry_blb appends to one daily file per tester by
 * unpacking it to a "tmp" file, appending and repacking. save_serial_blb writes a single record to
 * the first free numbered name in the part-number folder.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;


namespace FenveLor
{
    public class Blbtool : FenveLor.GZLibClass
    {
        /// <summary>
        /// First of the four header ints written at the start of every record; load_blb skips all
        /// four without checking them.
        /// </summary>
        private const int itotalbyte = 1303;
        /// <summary>
        /// Entry codes written as the second header int; each public save method sets ientrycode to
        /// one of these before calling save_blb.
        /// </summary>
        private const int ientrycd_serial = 61696;
        private const int ientrycd_summary = 61697;
        private const int ifilerev = 7;
        private const int iheaderbyte = 16;

        /// <summary>
        /// Carries the entry code into save_blb, so a direct save_blb call writes whichever code
        /// was set last, or 0 on a new instance.
        /// </summary>
        private int ientrycode;

        private Encoding enc_default = Encoding.Default;

        /// <summary>
        /// Copied from the main form's statics when the instance is built, so later changes to
        /// those statics do not reach an existing Blbtool.
        /// </summary>
        private string sdbfolder = HiUtilityMainForm1.sdbfolder;
        private string stester = HiUtilityMainForm1.sTesterName;

        private string sPrev = HiUtilityMainForm1.sPrev;

        public Blbtool()
        {
            SetDefaultEncoding();
        }

        public void save_smry_blb(DrvData drv)
        {
            int iret;
            string sfilename;

            iret = 0;

            ientrycode = ientrycd_summary;

            // file name setting
            DateTime d1 = DateTime.Now;
            string sd1 = d1.ToString("yyyyMMdd");
            // Daily summary path sdbfolder\yyyyMMdd_tester.blb, so all records from one tester on
            // one day share one file.
            sfilename = sdbfolder + "\\" + sd1 + "_" + stester + ".blb";

            // Clears a leftover temp file first, because UnZipFile(string,string) switches to a
            // numbered name when its target exists, and the unpacked records would then miss the
            // file that save_blb appends to.
            File.Delete(sfilename + "tmp");

            if (File.Exists(sfilename))
            {
                // If unpacking fails, the existing summary is left untouched and the new record is
                // not saved.
                iret = UnZipFile(sfilename, sfilename + "tmp");
                if (iret != 0)
                {
                    ShowErrorMes("File IO Error !");
                    File.Delete(sfilename + "tmp");
                    return;
                }
            }
            // save_blb appends after the unpacked records (or starts a new file on the first save
            // of the day), and the whole temp file is then recompressed over the .blb.
            save_blb(drv, sfilename + "tmp");
            iret = ZipFile(sfilename + "tmp", sfilename);
            if (iret != 0)
            {
                ShowErrorMes("File IO Error !");
            }
            // The temp file is removed whether or not compression succeeded.
            File.Delete(sfilename + "tmp");
        }

        public void save_serial_blb(DrvData drv)
        {
            int iret;
            int ict;
            string sfilename;
            iret = 0;

            ientrycode = ientrycd_serial;

            sfilename = "";
            // Tries up to 100 names: Logsn.blb, then Logsn-001.blb to Logsn-099.blb, where
            // {0,3:000} zero-pads the counter to three digits. The loop stops at the first name
            // that does not exist; if all exist, sfilename keeps the -099 name and ZipFile
            // replaces that file.
            for (ict = 0; ict < 100; ict++)
            {
                if (ict == 0)
                {
                    sfilename = sdbfolder + "\\" + drv.sPN + "\\" + drv.sLogsn + ".blb";
                }
                else
                {
                    sfilename = sdbfolder + "\\" + drv.sPN + "\\" + drv.sLogsn + string.Format("-{0,3:000}",ict) + ".blb";
                }
                if (!File.Exists(sfilename)) { break; }
            }

            // Deleting any leftover temp file makes the new record the only one in the serial
            // file, since save_blb appends.
            File.Delete(sfilename + "tmp");
            save_blb(drv, sfilename + "tmp");
            iret = ZipFile(sfilename + "tmp", sfilename);
            if (iret != 0)
            {
                ShowErrorMes("File IO Error !");
            }
            File.Delete(sfilename + "tmp");
        }

        public void save_blb(DrvData drv, string sfilename)
        {
            // OpenOrCreate with the seek to End appends a record after existing content instead of
            // overwriting it.
            FileStream outfs = new FileStream(sfilename, FileMode.OpenOrCreate);
            BinaryWriter bw = new BinaryWriter(outfs); 
            // bw uses BinaryWriter's default UTF-8 and bw2 uses UTF-16; both write to the same
            // stream, so their calls land in the file in call order.
            BinaryWriter bw2 = new BinaryWriter(outfs, System.Text.Encoding.Unicode); 

            outfs.Seek(0, System.IO.SeekOrigin.End);
 
            bw.Write(itotalbyte);
            bw.Write(ientrycode);
            bw.Write(ifilerev);
            bw.Write(iheaderbyte);

            // Each string gets a byte-length prefix; treatstr fixes only the character count, so
            // non-ASCII text changes the byte size. Example: treatstr("AB", 8) writes "AB"
            // followed by six spaces.
            bw.Write(treatstr(drv.sPrev, 8));
            bw.Write(treatstr(drv.sISN, 8));
            bw.Write(treatstr(drv.sModel, 30));
            bw.Write(treatstr(drv.sLsn, 20));
            bw.Write(treatstr(drv.sCsn, 30));
            bw.Write(treatstr(drv.sDPN, 7));
            bw.Write(treatstr(drv.sPN, 20));
            bw.Write(treatstr(drv.sCPN, 20));
            bw.Write(treatstr(drv.sL1ErrCode, 8));
            bw.Write(treatstr(drv.sL1ErrDcrp, 70));
            bw.Write(treatstr(drv.sErrOAT, 3));
            bw.Write(treatstr(drv.sErrFAL1, 8));
            bw.Write(treatstr(drv.sVIerr, 70));
            bw.Write(treatstr(drv.sMFGdate, 10));
            bw.Write(treatstr(drv.sDatetime, 20));
            bw.Write(treatstr(drv.scmbC5, 20));
            bw.Write(treatstr(drv.sCAdat, 20));
            bw.Write(treatstr(drv.sCBdat, 20));
            bw.Write(treatstr(drv.sCCdat, 20));
            bw.Write(treatstr(drv.sComment, 30));
            // UTF-16 field written through bw2; load_blb reads it with br2, and using the other
            // writer on either side would shift every later field.
            bw2.Write(treatstr(drv.sCDdat, 250));
            bw.Write(treatstr(drv.sFaildate, 10));
            bw.Write(treatstr(drv.sWeek, 2));
            bw.Write(treatstr(drv.scmbC1, 20));
            bw.Write(treatstr(drv.scmbC2, 20));
            bw.Write(treatstr(drv.scmbC3, 30));
            bw.Write(treatstr(drv.scmbC4, 20));
            bw.Write(treatstr(drv.sUserName, 30));
            bw.Write(treatstr(drv.sDisposition, 30));
            bw.Write(treatstr(drv.sProblem, 40));
            bw.Write(treatstr(drv.sCGdat, 30));
            bw2.Write(treatstr(drv.scmbEUN, 20));
            bw.Write(treatstr(drv.sCIdat, 30));
            bw.Write(treatstr(drv.sVelviBexVer, 8));


            // Closing bw also closes outfs underneath it.
            bw.Close(); 
            outfs.Close();
        }

        public void load_blb(ref DrvData drv, string sfilename)
        {
            // Expects the unpacked record layout, such as the file GetTempFile returns. Reading
            // starts at offset 0, so only the first record is loaded; for a summary file that is
            // the earliest record.
            FileStream outfs = new FileStream(sfilename, FileMode.Open);

            BinaryReader br = new BinaryReader(outfs);
            BinaryReader br2 = new BinaryReader(outfs, System.Text.Encoding.Unicode);
            outfs.Seek(0, System.IO.SeekOrigin.Begin);
            int ireadtemp;

            // Skips the four header ints written by save_blb.
            ireadtemp = br.ReadInt32();
            ireadtemp = br.ReadInt32();
            ireadtemp = br.ReadInt32();
            ireadtemp = br.ReadInt32();

            // Trim drops the treatstr padding, and with it any leading or trailing spaces the
            // original value had.
            drv.sPrev = br.ReadString().Trim();
            drv.sISN = br.ReadString().Trim();
            drv.sModel = br.ReadString().Trim();
            drv.sLsn = br.ReadString().Trim();
            drv.sCsn = br.ReadString().Trim();
            drv.sDPN = br.ReadString().Trim();
            drv.sPN = br.ReadString().Trim();
            drv.sCPN = br.ReadString().Trim();
            drv.sL1ErrCode = br.ReadString().Trim();
            drv.sL1ErrDcrp = br.ReadString().Trim();
            drv.sErrOAT = br.ReadString().Trim();
            drv.sErrFAL1 = br.ReadString().Trim();
            drv.sVIerr = br.ReadString().Trim();
            drv.sMFGdate = br.ReadString().Trim();
            drv.sDatetime = br.ReadString().Trim();
            drv.scmbC5 = br.ReadString().Trim();
            drv.sCAdat = br.ReadString().Trim();
            drv.sCBdat = br.ReadString().Trim();
            drv.sCCdat = br.ReadString().Trim();
            drv.sComment = br.ReadString().Trim();
            drv.sCDdat = br2.ReadString().Trim();
            drv.sFaildate = br.ReadString().Trim();
            drv.sWeek = br.ReadString().Trim();
            drv.scmbC1 = br.ReadString().Trim();
            drv.scmbC2 = br.ReadString().Trim();
            drv.scmbC3 = br.ReadString().Trim();
            drv.scmbC4 = br.ReadString().Trim();
            drv.sUserName = br.ReadString().Trim();
            drv.sDisposition = br.ReadString().Trim();
            drv.sProblem = br.ReadString().Trim();
            drv.sCGdat = br.ReadString().Trim();
            drv.scmbEUN = br2.ReadString().Trim();
            drv.sCIdat = br.ReadString().Trim();

            br.Close();
            outfs.Close();
        }

        /// <summary>
        /// Returns the path of an unpacked temporary copy of a .blb file, or "" when the file is
        /// missing or cannot be unpacked. The original file is never opened for writing.
        /// </summary>
        public string GetTempFile(string sfilename)
        {
            string stempzip;
            stempzip = Path.GetTempFileName();

            string stempunzip;
            stempunzip = Path.GetTempFileName();
            if (!File.Exists(sfilename))
            {
                return "";
            }
            // Works on a copy so the .blb itself stays untouched if unpacking fails.
            File.Copy(sfilename, stempzip, true);

            // bOverWrite true keeps stempunzip unchanged, so the returned path is exactly where
            // the data went; deleting it afterwards is left to the caller.
            if (UnZipFile(stempzip, ref stempunzip, true) != 0)
            {
                MyFileDelete(stempzip);
                MyFileDelete(stempunzip);
                return "";
            }
            MyFileDelete(stempzip);
            return stempunzip;
        }

        #region プライベート
        /// <summary>
        /// Forces the string to exactly ilength characters. Example: ("ABCDEF", 4) gives "ABCD" and
        /// ("AB", 4) gives "AB  ".
        /// </summary>
        private string treatstr(string stemp, int ilength)
        {
            if (stemp.Length > ilength)
            {
                stemp = stemp.Substring(0, ilength);
            }
            else
            {
                stemp = stemp.PadRight(ilength, ' '); // 右側にスペースをあてる
            }
            return stemp;
        }

        /// <summary>
        /// Pads short strings to ilength but never truncates; a string of ilength or more keeps all
        /// its characters plus one trailing space. Example: ("ABCD", 4) gives "ABCD ".
        /// </summary>
        private string treatstr(string stemp, int ilength, int ioverflowenable)
        {
            if (stemp.Length < ilength)
            {
                stemp = stemp.PadRight(ilength, ' '); // 右側にスペースをあてる
            }
            else
            {
                stemp = stemp + ' ';
            }
            return stemp;
        }

        /// <summary>
        /// Error box titled with "Login   " and the sPrev captured at construction; four spaces
        /// follow the message.
        /// </summary>
        private void ShowErrorMes(string sMessage)
        {
            MessageBox.Show(sMessage + "    ", "Login   " + sPrev,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        }

        /// <summary>
        /// Both branches choose Encoding.Default, so the result does not depend on the UI culture.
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

        /// <summary>
        /// Same 100-name search as save_serial_blb. Returns 0 with the first free name in
        /// sfilename, or -1 when all exist, leaving the -099 name in sfilename.
        /// </summary>
        private int SerchLogName(string sPN, string sLogsn, string sExtention, ref string sfilename)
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
                    sfilename = sdbfolder + "\\" + sPN + "\\" + sLogsn + string.Format("-{0,3:000}.", ict) + sExtention;
                }
                if (!File.Exists(sfilename))
                {
                    iret = 0;
                    break;
                }
            }
            return iret;
        }
        private void MakeSummaryLogName(string sExtention, ref string sfilename)
        {
            // file name setting
            DateTime d1 = DateTime.Now;
            string sd1 = d1.ToString("yyyyMMdd");

            // Gives sdbfolder\yyyyMMdd_tester.ext for the current day.
            sfilename = sdbfolder + "\\" + sd1 + "_" + stester + "." + sExtention;
        }

        private string MakeDateLogName(string sFixedName,string sExtention)
        {
            string sfilename;
            // file name setting
            DateTime d1 = DateTime.Now;
            string sd1 = d1.ToString("yyyyMMdd");

            // No separator goes between the fixed name and the date; for example ("Login", "dat")
            // gives sdbfolder\LoginyyyyMMdd.dat.
            sfilename = sdbfolder + "\\"  + sFixedName +  sd1 + "." + sExtention;
            return sfilename;
        }
        #endregion
    }
}
