/*
 * Looks up one serial number in a comma-separated file stored beside the executable and returns
 * that row's fields as a fixed-size array of uppercased strings. The Idx_ constants name the
 * column positions, and EndMark gives the array length.
 */
using System;
using System.Text;

using System.Windows.Forms;

namespace FenveLor
{
    public class FALabDataLoad
    {
        public static string sLoadFilePath = Application.StartupPath + @"\FALabLoginData.csv";

        public static byte Idx_SerialNumber	= 0;			// string	SN	//QSの品番
        public static byte Idx_FailedAt		= 1;			// string	Failed at	//QSのD/T
        public static byte Idx_FailDateMM	= 2;			// string	Failed Date MM	//QSの故障日時
        public static byte Idx_FailDateDD	= 3;			// string	Failed Date DD	//QSの故障日時
        public static byte Idx_FailDateYYYY	= 4;			// string	Failed Date YYYY	//QSの故障日時
        public static byte Idx_FailDateWW	= 5;			// string	Failed Date WW	//QSの故障日時
        public static byte Idx_EndUserName	= 6;			// string	End User Name	//ER
        public static byte Idx_FIR_IFIR		= 7;			// string	FIR / IFIR	//ER
        public static byte Idx_CS_System	= 8;			// string	SYSTEM
        public static byte Idx_CS_ErrSymp	= 9;			// string	ERROR SYMPTOM
        public static byte Idx_CS_ErrDscpt	= 10;			// string	ERROR DESCRIPTION
        public static byte Idx_CS_Track01	= 11;			// string	TRACK-01
        public static byte Idx_CS_Track02	= 12;			// string	TRACK-02
        /// <summary>
        /// EndMark is one past the last column index and sets the result length to 13.
        /// </summary>
        public static byte EndMark = 13;

        public static string[] LoadTextData(string sSerial)
        {
            string[] ret = new string[EndMark];
            string[] arr;

            if (System.IO.File.Exists(sLoadFilePath))
            {
                using (System.IO.StreamReader read = new System.IO.StreamReader(sLoadFilePath, System.Text.Encoding.GetEncoding(932)))
                {
                    arr = new string[0];
                    string sLine = "";

                    // The first line is read and discarded as a header, so a serial that sits on
                    // the first line is never matched.
                    if (!read.EndOfStream)
                    {
                        read.ReadLine();
                    }

                    bool bFind = false;
                    while (!read.EndOfStream)
                    {
                        // Blank lines are skipped. Every other line is split at each comma with no
                        // quote handling, so a comma inside a value shifts the later columns.
                        sLine = read.ReadLine().Trim();

                        if (sLine != "") { arr = sLine.Split(','); }
                        else { continue; }

                        // The serial is compared exactly and case-sensitively before the fields
                        // are trimmed or uppercased, and the first matching row ends the search.
                        if (arr.Length > 0 && arr[Idx_SerialNumber] == sSerial)
                        {
                            for (int i = 0; i < arr.Length; i++) { arr[i] = arr[i].ToUpper().Trim(); }

                            // Missing trailing columns become empty strings and columns beyond
                            // EndMark are dropped, so the row "S1,X" yields S1, X and eleven empty
                            // entries.
                            for (int j = 0; j < EndMark; j++)
                            {
                                if (j < arr.Length) { ret[j] = arr[j]; }
                                else { ret[j] = ""; }
                            }
                            bFind = true;
                            break;
                        }
                    }
                    // A null result means either the file is missing or no row matched, and the
                    // caller cannot tell which.
                    if (!bFind) { return null; }
                }
            }
            else { return null; }

            return ret;
        }

        public FALabDataLoad()
        {
        }
    }
}
