/*
 * Holds one drive's record as public fields, which Blbtool writes to and reads from .blb files.
 * Every string starts as "", so treatstr can take its length without a null check unless a caller
 * assigns null.
 */
using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// ドライブデータ保存用クラス
    /// </summary>
    public class DrvData
    {
        /// <summary>
        /// Not among the fields save_blb writes, like sModelid, sSn, sCFdat and the STD error
        /// strings below.
        /// </summary>
        public ulong ulvistatus;

        public string sModelid = "";
        public string sSn = "";
        public string sCsn = "";
        public string sModel = "";
        public string sCAdat = "";
        public string sCBdat = "";
        public string sCCdat = "";
        public string sCDdat = "";
        public string sCGdat = "";
        public string sCIdat = "";
        public string sCFdat = "";
        public string sFaildate = "";
        public string sWeek = "";
        public string sVIerr = "";
        public string scmbC1 = "";
        public string scmbC2 = "";
        public string scmbC3 = "";
        public string scmbC4 = "";
        public string scmbC5 = "";
        public string sNRerr = "";
        public string sErrFAL1 = "";
        public string sErrOAT = "";
        public string sErrFAL1N = "";
        public string sDatetime = "";
        public string sComment = "";
        public string sCPN = "";
        public string sPrev = "";
        public string sLsn = "";
        public string sPN = "";
        public string sDPN = "";
        public string sMFGdate = "";
        public string sISN = "";
        public string sUserName = "";
        /// <summary>
        /// Together with sPN, selects the serial .blb and .log file names; it is not stored inside
        /// the record.
        /// </summary>
        public string sLogsn = "";
        public string sL1ErrCode = "";
        public string sL1ErrDcrp = "";
        public string sVelviBexVer = "";
        public string sDisposition = "";
        public string sProblem = "";
        public string scmbEUN = "";
        public string sdbfolder = "";
        public string sSTDErrDetail = "";
        public string sSTDProblem = "";
        public string sErrSTDCode = "";
        public string sErrSTDDscr = "";
        public string sTesterName = "";
        public string sSenseCode = "";

        public DrvData()
        {
        }

        public void putdata()
        {
        }
    }
}
