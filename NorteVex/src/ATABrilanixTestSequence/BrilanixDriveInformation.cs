/*
 * Reads the part number and manufacturing date from a drive's reserved area and turns them into
 * display strings. GetBrilanixDriveInfo and GetPartIDTable each build a CReservedArea from the
 * stored port, drive info and command list, pass on SecurityLevel, and request the same area id,
 * 3. On a failed read they issue a SoftReset. GetBrilanixDriveInfo then decodes two fixed word
 * ranges of the 256-word buffer. The raw table can also be dumped as text for the log.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixTestSequence
{
    class BrilanixDriveInformation : ATABrilanixTests

    {
        const byte NOMAL_MODE = 0;
        const byte SPECIAL_MODE = 1;

        /// <summary>
        /// Read-only accessors expose the two private mode constants.
        /// </summary>
        public byte pSPECIAL_MODE { get { return SPECIAL_MODE; } }
        public byte pNOMAL_MODE { get { return NOMAL_MODE; } }



        /// <summary>
        /// Set only by GetBrilanixDriveInfo, to a decoded string or to the fallback "0000000".
        /// </summary>
        public string m_PartNumber;
        /// <summary>
        /// The fallback is ten spaces, the same length as a formatted MM/DD/YYYY date.
        /// </summary>
        public string m_MFGDate;



        public BrilanixDriveInformation(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = diTest;          // Direct IO Parameter
            m_ptAtaIO = ptAtaIO;        // ATA Port
            m_Hddinfo = Hddinfo;        // HDD Information
            // This runs after the field assignment, so the stored copy m_Hddinfo is the one passed
            // by ref.
            SetVU48BitFlag(ref m_Hddinfo);
            m_alCommandLIst = alCommandList;
        }

        /// <summary>
        /// Returns the reserved-area read status, or 0 on the branches that never read, so 0 alone
        /// does not mean data was decoded.
        /// </summary>
        public int GetBrilanixDriveInfo()
        {
            UInt32[] uiRBuffer = new UInt32[256];
            int iRet = 0x00;


            if (m_Hddinfo.ProductType == 2)
            {
                if ((m_ptAtaIO.bPortType & 1) == 1)
                {
                    //Usb Interface
                    m_PartNumber = "0000000";
                    m_MFGDate = "          ";
                }
                else
                {

                    CReservedArea cReserveArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    cReserveArea.SecurityLevel = SecurityLevel;
                    iRet = cReserveArea.GetReserveAreaData(3, ref uiRBuffer);

                    // The read status is copied to usPIDMRdStatus here, while GetPartIDTable
                    // copies it to usRdRsvAreaStatus instead.
                    usPIDMRdStatus = cReserveArea.usRdRsvAreaStatus;
                    if (iRet == 0x00)
                    {
                        m_PartNumber = GetPartNumber(ref uiRBuffer);
                        m_MFGDate = GetMFGDate(ref uiRBuffer);
                    }
                    else
                    {
                        // After a failed read the drive gets a soft reset before the fallback
                        // strings are set.
                        SoftReset oSftRst = new SoftReset(m_diTest);
                        oSftRst.IssueCommand(m_ptAtaIO);
                        m_PartNumber = "0000000";
                        m_MFGDate = "          ";
                    }
                }
            }
            else
            {

                m_PartNumber = "0000000";
                m_MFGDate = "          ";
            }

            return iRet;
        }



        public int GetPartIDTable(ref uint[] uiRBuffer)
        {
            int iRet = -1;
            // Any array the caller passed is replaced, so the caller's reference always ends up on
            // a fresh 256-word buffer.
            uiRBuffer = new uint[256];

            CReservedArea cReserveArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            cReserveArea.SecurityLevel = SecurityLevel;

            iRet = cReserveArea.GetReserveAreaData(3, ref uiRBuffer);

            if (iRet != 0x00)
            {
                SoftReset oSftRst = new SoftReset(m_diTest);
                oSftRst.IssueCommand(m_ptAtaIO);
            }

            usRdRsvAreaStatus = cReserveArea.usRdRsvAreaStatus;
            



            return iRet;
        }


        /// <summary>
        /// The part ID table read by GetPartIDTable, as a dump for the text log.
        /// </summary>
        public string GetPartIDTableLog(ref uint[] uiRBuffer)
        {
            DumpForms.DumpForm dump = new DumpForms.DumpForm(0, 0, SecurityLevel);
            // A header line is prepended to the 256-word dump.
            return "      PartID Table\r\n" + dump.GetDump256(uiRBuffer, 6).ToString();
        }

        // Get Part Number.
        string GetPartNumber(ref UInt32[] uiRBuffer)
        {
            byte bValue1;
            byte bValue2;
            String strPartNumber = "";

            // Words 4 to 7 give at most 7 characters: word 4 gives only its high byte, and the
            // others give the low byte, then the high byte. For example, word 5 = 0x4241 appends
            // "AB".
            for (int i = 0; i < 4; i++)
            {
                int iPos = i + 4;

                bValue2 = (byte)((uiRBuffer[iPos] >> 8) & 0x00FF);
                bValue1 = (byte)((uiRBuffer[iPos]) & 0x00FF);

                if (i == 0)
                {
                    if (bValue2 >= 32 && bValue2 <= 126)
                        strPartNumber += Convert.ToChar(bValue2).ToString();
                }
                else
                {
                    // A pair is dropped entirely unless both bytes are printable ASCII (32 to
                    // 126), so later characters shift left.
                    if (bValue1 >= 32 && bValue1 <= 126 && bValue2 >= 32 && bValue2 <= 126)
                        strPartNumber = strPartNumber + Convert.ToChar(bValue1).ToString() + Convert.ToChar(bValue2).ToString();
                }
            }
            return strPartNumber;
        }

        // Get MFG Date.
        string GetMFGDate(ref UInt32[] uiRBuffer)
        {
            byte bValue1;
            byte bValue2;
            String strMFGDATE = "";
            String strYEAR;
            String strMONTH;
            String strDATE;

            // Words 8 to 11 yield up to 8 characters laid out as year (4), month (2), day (2).
            for (int i = 0; i < 4; i++)
            {
                int iPos = i + 8;

                bValue2 = (byte)((uiRBuffer[iPos] >> 8) & 0x00FF);
                bValue1 = (byte)((uiRBuffer[iPos]) & 0x00FF);

                if (bValue1 >= 32 && bValue1 <= 126 && bValue2 >= 32 && bValue2 <= 126)
                    strMFGDATE = strMFGDATE + Convert.ToChar(bValue1).ToString() + Convert.ToChar(bValue2).ToString();
            }

            // If any pair was skipped, the string is shorter than 8 and is returned unformatted.
            if (strMFGDATE.Length >= 8)
            {
                strYEAR = strMFGDATE.Substring(0, 4);
                strMONTH = strMFGDATE.Substring(4, 2);
                strDATE = strMFGDATE.Substring(6, 2);

                // A fully blank field becomes 8 spaces. Otherwise "AAAABBCC" is reordered to
                // "BB/CC/AAAA".
                if (strYEAR == "    " && strMONTH == "  " && strDATE == "  ")
                {
                    strMFGDATE = "        ";
                }
                else
                {
                    strMFGDATE = strMONTH + "/" + strDATE + "/" + strYEAR;
                }
            }
            return strMFGDATE;
        }


   
    }

}
