/*
 * Turns five LOG SENSE page buffers read from the drive into lists of counter values, and formats
 * them as a text report. The constructor fixes the page codes in m_bDefaultPages. Callers read one
 * 512-byte buffer per code in that order and pass the list to SetSMARTLogData. SetSMARTLogData
 * pulls fields out of each page through the inherited GetSMARTIDData and stores one list per page
 * in m_alLogSenseDumpData. GetSMARTLogText reads those lists back by position, so it must run
 * after SetSMARTLogData; Clear resets both the inherited state and the stored lists.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Security.Cryptography;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// save log sense parameter
    /// </summary>
    public class LogSenseSJData_Viper : SMARTSJLogData
    {
        /// <summary>
        /// One ArrayList of extracted values per entry of m_bDefaultPages, added in the same order;
        /// GetSMARTLogText reads each value by its position within these lists.
        /// </summary>
        public ArrayList m_alLogSenseDumpData = new ArrayList();

        /// <summary>
        /// The order of codes here sets the order in which callers issue LOG SENSE, the order of
        /// lists in m_alLogSenseDumpData and the order of sections in the report; adding a code
        /// needs matching cases in both SetSMARTLogData and GetSMARTLogText.
        /// </summary>
        public LogSenseSJData_Viper()
        {
            m_bDefaultPages = new byte[5];
        
            m_bDefaultPages[0] = 0x2;//for write
            m_bDefaultPages[1] = 0x3;//for read
            m_bDefaultPages[2] = 0x5;//for verify
            m_bDefaultPages[3] = 0x6;//for non-medium
            m_bDefaultPages[4] = 0x37;//PS page
        }

        public override void Clear()
        {
            // Clears the inherited state first, then drops the per-page lists so that a following
            // SetSMARTLogData starts filling from index 0 again.
            base.Clear();
            m_alLogSenseDumpData.Clear();
        }

        public override int GetRowDataSize()
        {
            // One 512-byte response per page, the same length the callers request: 512 * 5 pages =
            // 2560.
            return 512 * m_bDefaultPages.Length;
        }

        public override int SetSMARTLogData(ref ArrayList LogPageDump)
        {
            // Walks the page codes in m_bDefaultPages order and builds exactly one list of values
            // for each code.
            for (int i = 0; i < m_bDefaultPages.Length; i++)
            {
                ArrayList alSMARTData = new ArrayList();
                switch (m_bDefaultPages[i])
                {
                    // The numeric arguments are the page code in decimal followed by two values;
                    // on pages 2, 3 and 5 the first of these steps by 12 from 8 to 80 while the
                    // second stays 8, giving seven values whose order matches indexes 0 to 6 in
                    // GetSMARTLogText.
                    case 0x2:
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 8, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 20, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 32, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 44, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 56, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 68, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 2, 80, 8));
                        break;
                    case 0x3:
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 8, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 20, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 32, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 44, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 56, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 68, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 3, 80, 8));
                        break;

                    case 0x5:
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 8, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 20, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 32, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 44, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 56, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 68, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 5, 80, 8));
                        break;

                    // Page 6 contributes a single value, which the report prints as index 0.
                    case 0x6:
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 6, 8, 8));
                        break;
                        
                    // 0x37 is passed as 55, its decimal form; its ten values use mixed last
                    // arguments (4, 8, 1 or 2) and are added in the order of report indexes 0 to
                    // 9, so reordering these calls changes which label each value is printed
                    // under.
                    case 0x37:
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 8, 4));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 12, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 20, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 28, 1));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 29, 2));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 31, 1));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 32, 1));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 33, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 41, 8));
                        alSMARTData.Add(GetSMARTIDData(ref LogPageDump, 55, 52, 2));
                        break;
                    // An unknown code still yields an empty list, which keeps list positions in
                    // step with m_bDefaultPages.
                    default:
                        break;
                }
                // Appends without clearing first, so a second call without Clear leaves the
                // earlier run's lists at the front of m_alLogSenseDumpData.
                m_alLogSenseDumpData.Add(alSMARTData);
            }

            // Returns 0 on every path; the callers hand this back as their own result code.
            return 0;
        }

        public override string GetSMARTLogText()
        {
            StringBuilder sb = new StringBuilder();
            ArrayList alSMARTData;
            byte bTargetId = 0;
            int i_SMARTPageIndex;
            // Emits one section per page code in m_bDefaultPages order, each section ending with a
            // blank line.
            for (int i = 0; i < m_bDefaultPages.Length; i++)
            {
                bTargetId = m_bDefaultPages[i];
                // The index from GetLogPageIndex selects the stored list for this code, and it
                // lines up only because SetSMARTLogData added one list per code in the same order;
                // if SetSMARTLogData has not run, the list is empty and the indexer below throws
                // ArgumentOutOfRangeException.
                i_SMARTPageIndex = GetLogPageIndex(bTargetId, ref m_bDefaultPages);

                alSMARTData = (ArrayList)m_alLogSenseDumpData[i_SMARTPageIndex];
                
                // The page code prints as two uppercase hex digits, so 0x2 shows as 02 and 0x37 as
                // 37.
                sb.Append("      --- Log Page : " + bTargetId.ToString("X2") + " h --- ");
                // A code without a case here prints only its header line and the trailing blank
                // line.
                switch (bTargetId)
                {
                    case 0x2:
                        sb.Append("[for Write Errors]\r\n");
                        sb.Append("      --------------------------------------------------------------------------\r\n");
                        // Each label is bound to a fixed index of the page 2 list, so label order
                        // here must track the call order in SetSMARTLogData.
                        sb.Append(string.Format("       Errors recovered without delay          :{0}\r\n", alSMARTData[0]));
                        sb.Append(string.Format("       Count of LBA's with WRITE fault errors  :{0}\r\n", alSMARTData[1]));
                        sb.Append(string.Format("       Count of LBA's with id type errors      :{0}\r\n", alSMARTData[2]));
                        sb.Append(string.Format("       Total errors recovered                  :{0}\r\n", alSMARTData[3]));
                        sb.Append(string.Format("       Times recovery invoked                  :{0}\r\n", alSMARTData[4]));
                        sb.Append(string.Format("       Total bytes written                     :{0}\r\n", alSMARTData[5]));
                        sb.Append(string.Format("       Count of LBA's with hard errors         :{0}\r\n", alSMARTData[6]));
                        break;

                    case 0x3:
                        sb.Append("[for Read Errors]\r\n");
                        sb.Append("      --------------------------------------------------------------------------\r\n");
                        sb.Append(string.Format("       Errors recovered without delay          :{0}\r\n", alSMARTData[0]));
                        sb.Append(string.Format("       Count of LBA's with ECC fault errors    :{0}\r\n", alSMARTData[1]));
                        sb.Append(string.Format("       Count of LBA's with id type errors      :{0}\r\n", alSMARTData[2]));
                        sb.Append(string.Format("       Total errors recovered                  :{0}\r\n", alSMARTData[3]));
                        sb.Append(string.Format("       Times recovery invoked                  :{0}\r\n", alSMARTData[4]));
                        sb.Append(string.Format("       Total bytes read                        :{0}\r\n", alSMARTData[5]));
                        sb.Append(string.Format("       Count of LBA's with hard errors         :{0}\r\n", alSMARTData[6]));
                        break;

                    case 0x5:
                        sb.Append("[for Verify Errors]\r\n");
                        sb.Append("      --------------------------------------------------------------------------\r\n");
                        sb.Append(string.Format("       Errors recovered without delay          :{0}\r\n", alSMARTData[0]));
                        sb.Append(string.Format("       Count of LBA's with ECC fault errors    :{0}\r\n", alSMARTData[1]));
                        sb.Append(string.Format("       Count of LBA's with id type errors      :{0}\r\n", alSMARTData[2]));
                        sb.Append(string.Format("       Total errors recovered                  :{0}\r\n", alSMARTData[3]));
                        sb.Append(string.Format("       Times recovery invoked                  :{0}\r\n", alSMARTData[4]));
                        sb.Append(string.Format("       Total bytes written                     :{0}\r\n", alSMARTData[5]));
                        sb.Append(string.Format("       Count of LBA's with hard errors         :{0}\r\n", alSMARTData[6]));

                        break;

                    case 0x06:
                        sb.Append("[for Non-medium Errors]\r\n");
                        sb.Append("      --------------------------------------------------------------------------\r\n");
                        sb.Append(string.Format("       Non medium error = {0} (blks)\r\n", alSMARTData[0]));

                        break;

                    case 0x37:
                        sb.Append("[Performance Statistics]\r\n");
                        sb.Append("      --------------------------------------------------------------------------\r\n");

                        // The ten labels map to indexes 0 to 9 of the page 0x37 list and rely on
                        // SetSMARTLogData having added exactly ten values for this page.
                        sb.Append(string.Format("       Approx. Running Hours                   :{0}\r\n", alSMARTData[0]));
                        sb.Append(string.Format("       Total Bytes Read                        :{0}\r\n", alSMARTData[1]));
                        sb.Append(string.Format("       Total Bytes Written                     :{0}\r\n", alSMARTData[2]));
                        sb.Append(string.Format("       Max Drive Temperature                   :{0}\r\n", alSMARTData[3]));
                        sb.Append(string.Format("       GList Size                              :{0}\r\n", alSMARTData[4]));
                        sb.Append(string.Format("       Number of PFA Occurrences               :{0}\r\n", alSMARTData[5]));
                        sb.Append(string.Format("       PFA Occurence Types                     :{0}\r\n", alSMARTData[6]));
                        sb.Append(string.Format("       Total Read Commands                     :{0}\r\n", alSMARTData[7]));
                        sb.Append(string.Format("       Total Write Commands                    :{0}\r\n", alSMARTData[8]));
                        sb.Append(string.Format("       Flash Correction Count                  :{0}\r\n", alSMARTData[9]));

                        break;
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        public override void SaveBinaryLog(FileStream fs, NorteVex.Common.BinaryLogFile blog)
        {
        }
    }
}
