/*
 * Reorders fixed-position date text in the form MM?DD?YYYY, optionally followed by ?HH?NN?SS, into
 * a compact year-first string ending in "T". Input of any other length is returned unchanged.
 */
using Microsoft.Win32;

using FenveLor;

namespace FenveLor
{
    public class ChangeDateForm
    {
        private string smm;
        private string sdd;
        private string syyyy;
        private string shh;
        private string snn;
        private string sss;
        private string stemp;
        private int ilen;

        private string sPrev = HiUtilityMainForm1.sPrev;

        public ChangeDateForm(){}

        public string yyyymmdd(string smmddyyyy)
        {
            stemp = smmddyyyy;

            ilen = smmddyyyy.Length;

            //16進数だったら日付に変換しない
            if ((ilen == 10) || (ilen == 19))
            {
                // Characters are taken by position only; the separators at indexes 2, 5, 10, 13
                // and 16 are skipped unchecked. Example: "mm/dd/yyyy hh:nn:ss" becomes
                // "yyyymmddhhnnssT".
                smm = smmddyyyy.Substring(0, 2);
                sdd = smmddyyyy.Substring(3, 2);
                syyyy = smmddyyyy.Substring(6, 4);
                stemp = syyyy + smm + sdd;
                if (ilen == 19)
                {
                    shh = smmddyyyy.Substring(11, 2);
                    snn = smmddyyyy.Substring(14, 2);
                    sss = smmddyyyy.Substring(17, 2);
                    stemp = stemp + shh + snn + sss;
                }
                stemp = stemp + "T";
            }
            return stemp;
        }
    }
}
