/*
 * Reads one fixed drive sector that holds a FIT record, works out which of six layouts the record
 * uses, splits it into fixed-width text fields, and formats those fields as an indented text
 * report. GetFITData issues the read through the DirectIO, port and drive-info fields set by the
 * constructor, unpacks the returned 16-bit words into bytes, picks a layout number, and hands the
 * bytes to one of five Set* parsers. FITDataLogOut takes the resulting array together with that
 * same layout number. Its index choices and length checks follow each parser's field order, so a
 * parser and its report case must change together.
 */
using System.Windows.Forms;
using NorteVex.Common;
using NorteVexDirectIO;

using NorteVex.ATACommands;


namespace NorteVex.ATAQualenixTestSequence
{   	
	#region "Public Class : QualenixGetFITData"
	public sealed class QualenixGetFITData : ATAQualenixTests
	{  
        /// <summary>
        /// Stores the I/O object, port and drive description in inherited fields, which GetFITData
        /// later uses to build and issue the sector read. No argument is checked here.
        /// </summary>
        public QualenixGetFITData(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
        }	
		
        /*==========================================================*
         * GetFITData()
         * (1) Read Sector(CHS:5,0,76)
         * (2) Set File of FIT Data
         *==========================================================*/
        public int GetFITData( ref string[] FITData, ref byte FormatRev) 
        {

            // Holds the status from IssueCommand. Zero is treated as success, and any other value
            // is handed back to the caller unchanged.
            int iRet = 0;
            int iSecCnt = 1;
            // The empty array is what the caller receives when the read fails or when no layout
            // case matches.
            string[] FIT_Data = { };
            
            //-----------------------------
            // Read Sector
            //-----------------------------
            CHSRecord tmpCHS = new CHSRecord();
            // All six layouts are read from this one fixed address: cylinder 5, head 0, sector 76.
            tmpCHS.ulCyl = 5;
            tmpCHS.btHd = 0;
            tmpCHS.uiSct = 76;
            // The inherited command list is passed by reference, so the command can update the
            // list the class holds.
            ATACommand pDataRead = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            iRet = pDataRead.IssueCommand(m_ptAtaIO, tmpCHS, iSecCnt);

            // On failure, FITData becomes empty and FormatRev keeps whatever value the caller
            // passed in.
            if (iRet != 0)
            {
                FITData = FIT_Data;
                return iRet;
            }

            //-----------------------------
            // Set Data
            //-----------------------------
            byte[] wk_bDat = new byte[pDataRead.uiBuffer.Length*2];
            // Each 16-bit word is split high byte first. For example, the word 0x3233 becomes
            // bytes 0x32 and 0x33, which read as the characters '2' then '3'. This keeps
            // two-character text stored in one word in reading order.
            for (int i = 0; i < pDataRead.uiBuffer.Length; i++)
            {
                wk_bDat[i*2] = (byte)(pDataRead.uiBuffer[i] >> 8);
                wk_bDat[i*2 + 1] = (byte)(pDataRead.uiBuffer[i] & 0x00ff);
            }

            string KeyStr = "";
            // Appending the integer 23 to an empty string gives the two-character text "23", which
            // each layout test below compares against.
            KeyStr += 23;
            string DataStr = "";
            // The checks run in a fixed order and the first match wins. If bytes 158–159 read
            // "23", layout 1 is chosen even when a later offset would also match.
            DataStr += ((char)wk_bDat[158]).ToString() + (char)wk_bDat[159];
            if (KeyStr == DataStr)
            { FormatRev = 1; }
            else 
            {
                DataStr = "";
                // Bytes 249–250 lie inside the 41-byte customer field that SetOldFormat01 reads
                // from offsets 216–256.
                DataStr += ((char)wk_bDat[249]).ToString() + (char)wk_bDat[250];
                if (KeyStr == DataStr)
                { FormatRev = 2; }
                else
                {
                    DataStr = "";
                    // Offset 235 is the first byte after the 235 bytes (0–234) that SetOldFormat02
                    // consumes.
                    DataStr += ((char)wk_bDat[235]).ToString() + (char)wk_bDat[236];
                    if (KeyStr == DataStr)
                    { FormatRev = 3; }
                    else 
                    {
                        DataStr = "";
                        // Offset 176 is the first byte after the 176 bytes (0–175) that
                        // SetFormat00 consumes.
                        DataStr += ((char)wk_bDat[176]).ToString() + (char)wk_bDat[177];
                        if (KeyStr == DataStr)
                        { FormatRev = 4; }
                        else
                        { 
                            string tmp;
                            // Byte 14 is compared as a raw value formatted as two hex digits, not
                            // as a digit character. A value of 0x01 gives "01" and selects layout
                            // 5. The character '1' (0x31) gives "31" and matches nothing.
                            tmp = wk_bDat[14].ToString("X2");
                            if (tmp == "01")
                            { FormatRev = 5; }
                            else if (tmp == "02")
                            { FormatRev = 6; }
                        }
                    }
                }
            }

            // If no test matched, FormatRev still holds the caller's value and that value picks
            // the case. A caller passing 0 reaches the default and gets the empty array. A caller
            // passing 4 would run SetFormat00 on unrecognised bytes.
            switch (FormatRev)
            {
                case 1:
                        FIT_Data = SetOldFormat00(ref wk_bDat);
                    break;
                case 2:
                        FIT_Data = SetOldFormat01(ref wk_bDat);
                    break;
                case 3:
                        FIT_Data = SetOldFormat02(ref wk_bDat);
                    break;
                case 4:
                        FIT_Data = SetFormat00(ref wk_bDat);
                    break;
                case 5:
                case 6:
                        FIT_Data = SetFormat01(ref wk_bDat, FormatRev);
                    break;
                default:
                    break;
            }
            FITData = FIT_Data;
            return iRet;
        }
			
		#region "FITDataLogOut"
        /// <summary>
        /// Builds one line per field, each made of six spaces, a label, a colon, the value and
        /// CRLF. It returns an empty string when FormatRev matches no case or when the array is
        /// shorter than that layout needs. For example, the empty array GetFITData returns on
        /// failure produces "" for every layout.
        /// </summary>
        public string FITDataLogOut(ref string[] FITData, ref byte FormatRev)
        {
            string tmpString = "";
            switch (FormatRev)
            {
                case 1:
                    // Eight is exactly the length SetOldFormat00 returns, so every index used
                    // below exists.
                    if (FITData.Length >= 8)
                    {
                        tmpString += "      S/N          :" + FITData[0] + "\r\n";	// string 10  | 0  - 9
                        tmpString += "      PreTestDate  :" + FITData[1] + "\r\n";	// string 8   | 10 - 17
                        tmpString += "      FITDate      :" + FITData[7] + "\r\n";	// string 8   | 65 - 72
                        tmpString += "      FITJudge     :" + FITData[6] + "\r\n";	// string 2   | 63 - 64
                        tmpString += "      BaseLot      :" + FITData[2] + "\r\n";	// string 24  | 18 - 41
                        tmpString += "      DiskLot      :" + FITData[3] + "\r\n";	// string 24  | 42 - 65
                        tmpString += "      HSALot       :" + FITData[4] + "\r\n";	// string 24  | 66 - 89
                        tmpString += "      PCBLot       :" + FITData[5] + "\r\n";	// string 24  | 90 - 113
                    }
                    break;
                case 2:
                    // Layouts 2 and 3 are printed by nearly the same index mapping. Layout 2 keeps
                    // its judge at index 9, and the byte ranges noted beside the fields differ.
                    if (FITData.Length >= 16)
                    {
                        tmpString += "      S/N          :" + FITData[0] + "\r\n";      // string 10  | 0   ~ 10
                        tmpString += "      PreTestDate  :" + FITData[1] + "\r\n";      // string 8   | 10  ~ 17
                        tmpString += "      FITDate      :" + FITData[7] + "\r\n";      // string 8   | 65  ~ 72
                        tmpString += "      FITJudge     :" + FITData[9] + "\r\n";      // string 2   | 63  ~ 64
                        // Index 15 is the 41-character text that SetOldFormat01 reads last.
                        tmpString += "      Customer     :" + FITData[15] + "\r\n";     // string 41  | 131 ~ 171
                        tmpString += "      BaseLot      :" + FITData[2] + "\r\n";      // string 24  | 18  ~ 41
                        tmpString += "      DiskLot      :" + FITData[3] + "\r\n";      // string 24  | 42  ~ 65
                        tmpString += "      HSALot       :" + FITData[4] + "\r\n";      // string 24  | 66  ~ 89
                        tmpString += "      PCBLot       :" + FITData[5] + "\r\n";      // string 24  | 90  ~ 113
                        // Substring(3,8) keeps characters 3 through 10 of the 12-character field,
                        // so the field must have at least 11 characters. SetOldFormat01 always
                        // builds 12.
                        tmpString += "      SMART ID#4   :" + FITData[10].Substring(3,8) + "\r\n";   // string 12  | 150 ~ 161
                        tmpString += "      SMART ID#9   :" + FITData[11].Substring(3,8) + "\r\n";   // string 12  | 162 ~ 173
                        tmpString += "      SMART ID#12  :" + FITData[12].Substring(3,8) + "\r\n";   // string 12  | 174 ~ 185
                        // This field has 16 characters, and Substring(3,12) keeps characters 3
                        // through 14.
                        tmpString += "      SMART ID#193 :" + FITData[13].Substring(3,12) + "\r\n";   // string 16  | 186 ~ 201
                        tmpString += "      SMART ID#230 :" + FITData[14].Substring(3,8) + "\r\n";   // string 12  | 212 ~ 223
                    }
                    break;
                case 3:
                    // SetOldFormat02 places the judge at index 6. Its 2-character index 9 and
                    // index 8 are not printed.
                    if (FITData.Length >= 16)
                    {
                        tmpString += "      S/N          :" + FITData[0] + "\r\n";      // string 10  | 0   ~ 10
                        tmpString += "      PreTestDate  :" + FITData[1] + "\r\n";      // string 8   | 10  ~ 17
                        tmpString += "      FITDate      :" + FITData[7] + "\r\n";      // string 8   | 65  ~ 72
                        tmpString += "      FITJudge     :" + FITData[6] + "\r\n";      // string 2   | 63  ~ 64
                        tmpString += "      Customer     :" + FITData[15] + "\r\n";     // string 41  | 131 ~ 171
                        tmpString += "      BaseLot      :" + FITData[2] + "\r\n";      // string 24  | 18  ~ 41
                        tmpString += "      DiskLot      :" + FITData[3] + "\r\n";      // string 24  | 42  ~ 65
                        tmpString += "      HSALot       :" + FITData[4] + "\r\n";      // string 24  | 66  ~ 89
                        tmpString += "      PCBLot       :" + FITData[5] + "\r\n";      // string 24  | 90  ~ 113
                        tmpString += "      SMART ID#4   :" + FITData[10].Substring(3,8) + "\r\n";   // string 12  | 151 ~ 162
                        tmpString += "      SMART ID#9   :" + FITData[11].Substring(3,8) + "\r\n";   // string 12  | 163 ~ 174
                        tmpString += "      SMART ID#12  :" + FITData[12].Substring(3,8) + "\r\n";   // string 12  | 175 ~ 186
                        tmpString += "      SMART ID#193 :" + FITData[13].Substring(3,12) + "\r\n";   // string 16  | 187 ~ 202
                        tmpString += "      SMART ID#230 :" + FITData[14].Substring(3,8) + "\r\n";   // string 12  | 213 ~ 224
                    }
                    break;
                case 4:
                    // Twenty-two is the exact length SetFormat00 returns. Indices 4, 12, 15, 18
                    // and 21 are never printed.
                    if (FITData.Length >= 22)
                    {
                        tmpString += "      TesterNo     :" + FITData[0] + "\r\n";	
                        tmpString += "      FITDate      :" + FITData[1] + "\r\n";						
                        tmpString += "      FITJudge     :" + FITData[2] + "\r\n";						
                        tmpString += "      ErrorCode    :" + FITData[3] + "\r\n";						
                        tmpString += "      Customer     :" + FITData[5] + "\r\n";	
                        // The SMART fields in layouts 4 to 6 have 16 characters, so Substring(3,8)
                        // drops the first three and the last five characters.
                        tmpString += "      SMART ID#4   :" + FITData[6].Substring(3,8) + "\r\n";
                        tmpString += "      SMART ID#9   :" + FITData[7].Substring(3,8) + "\r\n";			
                        tmpString += "      SMART ID#12  :" + FITData[8].Substring(3,8) + "\r\n";			
                        tmpString += "      SMART ID#193 :" + FITData[9].Substring(3,12) + "\r\n";	
                        tmpString += "      SMART ID#230 :" + FITData[10].Substring(3,8) + "\r\n";	
                        tmpString += "      POH Result   :" + FITData[11] + "\r\n";						
                        // Index 14 is the single byte the parser reads right after the 12-byte ETF
                        // name. Indices 17 and 20 play the same role after the aging and heatrun
                        // names.
                        tmpString += "      ETF File     :" + FITData[13] + "\r\n";						
                        tmpString += "      ETF          :" + FITData[14] + "\r\n";						
                        tmpString += "      Aging File   :" + FITData[16] + "\r\n";																
                        tmpString += "      Aging        :" + FITData[17] + "\r\n";																
                        tmpString += "      Heatrun File :" + FITData[19] + "\r\n";												
                        tmpString += "      Heatrun      :" + FITData[20] + "\r\n";		
                    }
                    break;
                case 5:
                case 6:
                    // The check "greater than 35" means at least 36 elements. SetFormat01
                    // allocates 36 for both layout 5 and layout 6, so both pass. Index 35 is
                    // filled only for layout 6 and is never printed.
                    if (FITData.Length > 35)
                    {
                        tmpString += "      TesterNo     :" + FITData[0 ] + "\r\n";
                        // S/N comes from index 13, the 6 bytes at offsets 130–135. FITRevision
                        // uses index 33, the 3 bytes at 215–217. CustomerLable uses index 34, the
                        // 25 bytes at 218–242.
                        tmpString += "      S/N          :" + FITData[13] + "\r\n";
                        tmpString += "      FITRevision  :" + FITData[33] + "\r\n";
                        tmpString += "      FITDate      :" + FITData[1 ] + "\r\n";				    
                        tmpString += "      FITJudge     :" + FITData[2] + "\r\n";					
                        tmpString += "      ErrorCode    :" + FITData[3] + "\r\n";					
                        tmpString += "      Customer     :" + FITData[5] + "\r\n";	
                        tmpString += "      CustomerLable:" + FITData[34] + "\r\n";
                        tmpString += "      SMART ID#4   :" + FITData[6].Substring(3,8) + "\r\n";	
                        tmpString += "      SMART ID#9   :" + FITData[7].Substring(3,8) + "\r\n";		
                        tmpString += "      SMART ID#12  :" + FITData[8].Substring(3,8) + "\r\n";		
                        tmpString += "      SMART ID#193 :" + FITData[9].Substring(3,12) + "\r\n";
                        tmpString += "      SMART ID#230 :" + FITData[10].Substring(3,8) + "\r\n";
                        // Max LBA prints the 10 bytes of index 11 (offsets 112–121). POH prints
                        // the 8 bytes of index 12 (offsets 122–129).
                        tmpString += "      Max LBA      :" + FITData[11] + "\r\n";					
                        tmpString += "      POH          :" + FITData[12] + "\r\n";					
                        // Each Rev/File/value group prints the 2-byte field, the 12-byte name, and
                        // the first single byte after that name. The second single byte (indices
                        // 17, 21, 25 and 29) is not printed.
                        tmpString += "      ETF Rev      :" + FITData[14] + "\r\n";					
                        tmpString += "      ETF File     :" + FITData[15] + "\r\n";					
                        tmpString += "      ETF          :" + FITData[16] + "\r\n";					
                        tmpString += "      Aging Rev    :" + FITData[18] + "\r\n";							
                        tmpString += "      Aging File   :" + FITData[19] + "\r\n";							
                        tmpString += "      Aging        :" + FITData[20] + "\r\n";							
                        tmpString += "      Heatrun Rev  :" + FITData[22] + "\r\n";						
                        tmpString += "      Heatrun File :" + FITData[23] + "\r\n";						
                        tmpString += "      Heatrun      :" + FITData[24] + "\r\n";						
                        tmpString += "      Special1 Rev :" + FITData[26] + "\r\n";				
                        tmpString += "      Special1 File:" + FITData[27] + "\r\n";				
                        tmpString += "      Special1     :" + FITData[28] + "\r\n";				
                        tmpString += "      Special2 Rev :" + FITData[30] + "\r\n";					
                        tmpString += "      Special2 File:" + FITData[31] + "\r\n";					
                        tmpString += "      Special2     :" + FITData[32] + "\r\n";	
                    }

                    break;
                default:
                break;
            }
            return tmpString;
        }		
		#endregion
		

		#region "SetFITData()"
        /// <summary>
        /// Every parser starts iPos at buffer offset 0 and moves forward field by field. Each
        /// element starts as null, and null plus a char becomes a one-character string, so every
        /// allocated element ends up non-null. Bytes become chars by their numeric value, with no
        /// trimming, so zero bytes stay in the text. Here the 8 fields cover buffer offsets 0–123.
        /// </summary>
        public string[] SetOldFormat00(ref byte[] wk_bDat)
        {
            int iPos = 0;
            string[] FIT_Data = new string[8];

            // Actual offsets are: serial 0–9, pretest date 10–17, the four lot fields from 18 to
            // 113 in steps of 24, judge 114–115, and date 116–123.
            for (int i = 0; i < 10; i++) { FIT_Data[0] += (char)wk_bDat[iPos]; iPos++; }//5 - 14		M_SERIAL_NO
            for (int i = 0; i < 8; i++) { FIT_Data[1] += (char)wk_bDat[iPos]; iPos++; }//15 - 22		M_PRETEST_DATE
            for (int i = 0; i < 24; i++) { FIT_Data[2] += (char)wk_bDat[iPos]; iPos++; }//23 - 46	M_BASE_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[3] += (char)wk_bDat[iPos]; iPos++; }//47 - 70	M_DISK_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[4] += (char)wk_bDat[iPos]; iPos++; }//71 - 94	M_HSA_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[5] += (char)wk_bDat[iPos]; iPos++; }//95 - 118	M_PCB_LOT_NO
            for (int i = 0; i < 2; i++) { FIT_Data[6] += (char)wk_bDat[iPos]; iPos++; }//119 - 120		M_FIT_JUDGE
            for (int i = 0; i < 8; i++) { FIT_Data[7] += (char)wk_bDat[iPos]; iPos++; }//121 - 128	M_FIT_DATE

            return FIT_Data;
        }

        /// <summary>
        /// Reads 257 bytes (offsets 0–256), so the buffer must hold at least 257 bytes or indexing
        /// throws. The layout-2 marker bytes at 249–250 end up inside index 15.
        /// </summary>
        public string[] SetOldFormat01(ref byte[] wk_bDat)
        {
            int iPos = 0;
            string[] FIT_Data = new string[16];

            for (int i = 0; i < 10; i++) { FIT_Data[0]  += (char)wk_bDat[iPos]; iPos++; }//5 - 14		M_SERIAL_NO
            for (int i = 0; i < 8; i++) { FIT_Data[1]  += (char)wk_bDat[iPos]; iPos++; }//15 - 22		M_PRETEST_DATE
            for (int i = 0; i < 24; i++) { FIT_Data[2]  += (char)wk_bDat[iPos]; iPos++; }//23 - 46	M_BASE_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[3]  += (char)wk_bDat[iPos]; iPos++; }//47 - 70	M_DISK_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[4]  += (char)wk_bDat[iPos]; iPos++; }//71 - 94	M_HSA_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[5]  += (char)wk_bDat[iPos]; iPos++; }//95 - 118	M_PCB_LOT_NO
            // Index 6 covers offsets 114–137, date 138–145, the 4-byte field 146–149 and judge
            // 150–151. The SMART fields then run from 152 to 215, and the customer name from 216
            // to 256.
            for (int i = 0; i < 24; i++) { FIT_Data[6]  += (char)wk_bDat[iPos]; iPos++; }//119 - 142	M_CST
            for (int i = 0; i < 8; i++) { FIT_Data[7]  += (char)wk_bDat[iPos]; iPos++; }//143 - 150	M_FIT_DATE
            for (int i = 0; i < 4; i++) { FIT_Data[8]  += (char)wk_bDat[iPos]; iPos++; }//151 - 154	M_CASE_TEMP
            for (int i = 0; i < 2; i++) { FIT_Data[9]  += (char)wk_bDat[iPos]; iPos++; }//155 - 156	M_FIT_JUDGE
            for (int i = 0; i < 12; i++) { FIT_Data[10] += (char)wk_bDat[iPos]; iPos++; }//157 - 168	M_SMART_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[11] += (char)wk_bDat[iPos]; iPos++; }//169 - 180	M_SMART_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[12] += (char)wk_bDat[iPos]; iPos++; }//181 - 192	M_SMART_RESULT
            for (int i = 0; i < 16; i++) { FIT_Data[13] += (char)wk_bDat[iPos]; iPos++; }//193 - 208	M_SMART_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[14] += (char)wk_bDat[iPos]; iPos++; }//209 - 220	M_SMART_RESULT
            for (int i = 0; i < 41; i++) { FIT_Data[15] += (char)wk_bDat[iPos]; iPos++; }//221 - 261	M_CUSTOMER_NAME

            return FIT_Data;
        }

        /// <summary>
        /// The serial is 12 bytes here rather than 10, which shifts every later field by two. The
        /// 16 fields cover offsets 0–234.
        /// </summary>
        public string[] SetOldFormat02(ref byte[] wk_bDat)
        {
            int iPos = 0;
            string[] FIT_Data = new string[16];

            for (int i = 0; i < 12; i++) { FIT_Data[0]  += (char)wk_bDat[iPos]; iPos++; }//5 - 16		M_SERIAL_NO
            for (int i = 0; i < 8; i++) { FIT_Data[1]  += (char)wk_bDat[iPos]; iPos++; }//17 - 24		M_PRETEST_DATE
            for (int i = 0; i < 24; i++) { FIT_Data[2]  += (char)wk_bDat[iPos]; iPos++; }//25 - 48		M_BASE_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[3]  += (char)wk_bDat[iPos]; iPos++; }//49 - 72		M_DISK_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[4]  += (char)wk_bDat[iPos]; iPos++; }//73 - 96		M_HSA_LOT_NO
            for (int i = 0; i < 24; i++) { FIT_Data[5]  += (char)wk_bDat[iPos]; iPos++; }//97 - 120		M_PCB_LOT_NO
            for (int i = 0; i < 2; i++) { FIT_Data[6]  += (char)wk_bDat[iPos]; iPos++; }//121 - 122	M_FIT_JUDGE
            for (int i = 0; i < 8; i++) { FIT_Data[7]  += (char)wk_bDat[iPos]; iPos++; }//123 - 130	M_FIT_DATE
            // Indices 8 and 9 are two bytes each, at offsets 126–127 and 128–129. The SMART fields
            // follow from 130 to 193, and the customer name covers 194–234.
            for (int i = 0; i < 2; i++) { FIT_Data[8]  += (char)wk_bDat[iPos]; iPos++; }//131 - 132		Reserve
            for (int i = 0; i < 2; i++) { FIT_Data[9]  += (char)wk_bDat[iPos]; iPos++; }//133 - 134	M_Flag_Version
            for (int i = 0; i < 12; i++) { FIT_Data[10] += (char)wk_bDat[iPos]; iPos++; }//135 - 146	M_SMART_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[11] += (char)wk_bDat[iPos]; iPos++; }//147 - 158	M_SMART_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[12] += (char)wk_bDat[iPos]; iPos++; }//159 - 170	M_SMART_RESULT
            for (int i = 0; i < 16; i++) { FIT_Data[13] += (char)wk_bDat[iPos]; iPos++; }//171 - 186	M_SMART_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[14] += (char)wk_bDat[iPos]; iPos++; }//187 - 198	M_SMART_RESULT
            for (int i = 0; i < 41; i++) { FIT_Data[15] += (char)wk_bDat[iPos]; iPos++; }//199 - 239	M_CUSTOMER_NAME
            return FIT_Data;
        }

        /// <summary>
        /// Reads 176 bytes (offsets 0–175): tester 0–2, date 3–10, judge 11, code 12–13, and the
        /// 2-byte index 4 at 14–15. After those come six 16-byte fields from 16 to 111.
        /// </summary>
        public string[] SetFormat00(ref byte[] wk_bDat)
        {
            int iPos = 0;
            string[] FIT_Data = new string[22];

            for (int i = 0; i < 3; i++) { FIT_Data[0]  += (char)wk_bDat[iPos]; iPos++; }//3 - 5		TESTER_NO
            for (int i = 0; i < 8; i++) { FIT_Data[1]  += (char)wk_bDat[iPos]; iPos++; }//6 - 13		FIT_Date
            for (int i = 0; i < 1; i++) { FIT_Data[2]  += (char)wk_bDat[iPos]; iPos++; }//14 			FIT_Judge
            for (int i = 0; i < 2; i++) { FIT_Data[3]  += (char)wk_bDat[iPos]; iPos++; }//15 - 16	ERR_CODE
            for (int i = 0; i < 2; i++) { FIT_Data[4]  += (char)wk_bDat[iPos]; iPos++; }//17 - 18	TEST_UNIT
            for (int i = 0; i < 16; i++) { FIT_Data[5]  += (char)wk_bDat[iPos]; iPos++; }//19 - 34	CUST_INFO
            for (int i = 0; i < 16; i++) { FIT_Data[6]  += (char)wk_bDat[iPos]; iPos++; }//35 - 50	SMART_NO1_CATCH
            for (int i = 0; i < 16; i++) { FIT_Data[7]  += (char)wk_bDat[iPos]; iPos++; }//51 - 66	SMART_NO1_ID
            for (int i = 0; i < 16; i++) { FIT_Data[8]  += (char)wk_bDat[iPos]; iPos++; }//67 - 82	SMART_NO1_LIMIT
            for (int i = 0; i < 16; i++) { FIT_Data[9]  += (char)wk_bDat[iPos]; iPos++; }//83 - 98	ADD_SMART_NO1_CATCH
            for (int i = 0; i < 16; i++) { FIT_Data[10] += (char)wk_bDat[iPos]; iPos++; }//99 - 114	ADD_SMART_NO1_ID
            // Indices 11 and 12 take 8 bytes each (112–127). Three groups of a 12-byte name, 1
            // byte and 3 bytes follow, starting at 128, 144 and 160.
            for (int i = 0; i < 8; i++) { FIT_Data[11] += (char)wk_bDat[iPos]; iPos++; }//115 - 122	POH_RESULT
            for (int i = 0; i < 8; i++) { FIT_Data[12] += (char)wk_bDat[iPos]; iPos++; }//123 - 130	Reserve
            for (int i = 0; i < 12; i++) { FIT_Data[13] += (char)wk_bDat[iPos]; iPos++; }//131 - 142	ETF_FILE_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[14] += (char)wk_bDat[iPos]; iPos++; }//143 			ETF_VERSION
            for (int i = 0; i < 3; i++) { FIT_Data[15] += (char)wk_bDat[iPos]; iPos++; }//144 - 146	ETF_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[16] += (char)wk_bDat[iPos]; iPos++; }//147 - 158	AGING_FILE_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[17] += (char)wk_bDat[iPos]; iPos++; }//159 			AGING_VERSION
            for (int i = 0; i < 3; i++) { FIT_Data[18] += (char)wk_bDat[iPos]; iPos++; }//160 - 162	AGING_RESULT
            for (int i = 0; i < 12; i++) { FIT_Data[19] += (char)wk_bDat[iPos]; iPos++; }//163 - 174	HEATRUN_FILE_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[20] += (char)wk_bDat[iPos]; iPos++; }//175 			HEATRUN_VERSION
            for (int i = 0; i < 3; i++) { FIT_Data[21] += (char)wk_bDat[iPos]; iPos++; }//176 - 178	HEATRUN_RESULT
 
            return FIT_Data;
        }

        /// <summary>
        /// Matches SetFormat00 up to index 10, offsets 0–111. Byte 14, which GetFITData uses to
        /// choose layout 5 or 6, is the first byte of index 4 here. FRev greater than 5 applies
        /// only to layout 6, which reads 10 extra bytes.
        /// </summary>
        public string[] SetFormat01(ref byte[] wk_bDat, byte FRev)
        {
            int iPos = 0;
            string[] FIT_Data = new string[36];

            for (int i = 0; i < 3; i++) { FIT_Data[0]  += (char)wk_bDat[iPos]; iPos++; }//3 - 5		TESTER_NO
            for (int i = 0; i < 8; i++) { FIT_Data[1]  += (char)wk_bDat[iPos]; iPos++; }//6 - 13		FIT_Date
            for (int i = 0; i < 1; i++) { FIT_Data[2]  += (char)wk_bDat[iPos]; iPos++; }//14 			FIT_Judge
            for (int i = 0; i < 2; i++) { FIT_Data[3]  += (char)wk_bDat[iPos]; iPos++; }//15 - 16	ERR_CODE
            for (int i = 0; i < 2; i++) { FIT_Data[4]  += (char)wk_bDat[iPos]; iPos++; }//17 - 18	TEST_UNIT
            for (int i = 0; i < 16; i++) { FIT_Data[5]  += (char)wk_bDat[iPos]; iPos++; }//19 - 34	CUST_INFO
            for (int i = 0; i < 16; i++) { FIT_Data[6]  += (char)wk_bDat[iPos]; iPos++; }//35 - 50	SMART_NO1_CATCH
            for (int i = 0; i < 16; i++) { FIT_Data[7]  += (char)wk_bDat[iPos]; iPos++; }//51 - 66	SMART_NO1_ID
            for (int i = 0; i < 16; i++) { FIT_Data[8]  += (char)wk_bDat[iPos]; iPos++; }//67 - 82	SMART_NO1_LIMIT
            for (int i = 0; i < 16; i++) { FIT_Data[9]  += (char)wk_bDat[iPos]; iPos++; }//83 - 98	ADD_SMART_NO1_CATCH
            for (int i = 0; i < 16; i++) { FIT_Data[10] += (char)wk_bDat[iPos]; iPos++; }//99 - 114	ADD_SMART_NO1_ID
            // This field is 10 bytes rather than SetFormat00's 8, so every later offset differs
            // from that parser.
            for (int i = 0; i < 10; i++) { FIT_Data[11] += (char)wk_bDat[iPos]; iPos++; }//115 - 124	POH_RESULT
            for (int i = 0; i < 8; i++) { FIT_Data[12] += (char)wk_bDat[iPos]; iPos++; }//125 - 132	Reserve
            for (int i = 0; i < 6; i++) { FIT_Data[13] += (char)wk_bDat[iPos]; iPos++; }//133 - 138	Flag_Version
            for (int i = 0; i < 2; i++) { FIT_Data[14] += (char)wk_bDat[iPos]; iPos++; }//139 - 140	Reserve
            // From offset 138, four groups repeat: a 12-byte name, two single bytes and 2 bytes,
            // at 138, 154, 170 and 186. The last name is at 202–213, followed by one byte at 214
            // and 3 bytes at 215–217.
            for (int i = 0; i < 12; i++) { FIT_Data[15] += (char)wk_bDat[iPos]; iPos++; }//141 - 152	ETF_FILE_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[16] += (char)wk_bDat[iPos]; iPos++; }//153 ETF_VERSION
            for (int i = 0; i < 1; i++) { FIT_Data[17] += (char)wk_bDat[iPos]; iPos++; }//154 ETF_RESULT
            for (int i = 0; i < 2; i++) { FIT_Data[18] += (char)wk_bDat[iPos]; iPos++; }//155 - 156	Reserve
            for (int i = 0; i < 12; i++) { FIT_Data[19] += (char)wk_bDat[iPos]; iPos++; }//157 - 168	AGING_FILE_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[20] += (char)wk_bDat[iPos]; iPos++; }//169 AGING_VERSION
            for (int i = 0; i < 1; i++) { FIT_Data[21] += (char)wk_bDat[iPos]; iPos++; }//170 AGING_RESULT
            for (int i = 0; i < 2; i++) { FIT_Data[22] += (char)wk_bDat[iPos]; iPos++; }//171 - 172	Reserve
            for (int i = 0; i < 12; i++) { FIT_Data[23] += (char)wk_bDat[iPos]; iPos++; }//173 - 184	HEATRUN_FILE_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[24] += (char)wk_bDat[iPos]; iPos++; }//185 HEATRUN_VERSION
            for (int i = 0; i < 1; i++) { FIT_Data[25] += (char)wk_bDat[iPos]; iPos++; }//186 HEATRUN_RESULT
            for (int i = 0; i < 2; i++) { FIT_Data[26] += (char)wk_bDat[iPos]; iPos++; }//187 - 188	Reserve
            for (int i = 0; i < 12; i++) { FIT_Data[27] += (char)wk_bDat[iPos]; iPos++; }//189 - 200	SPECIAL_FILE1_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[28] += (char)wk_bDat[iPos]; iPos++; }//201 SPECIAL_FILE1_VERSION
            for (int i = 0; i < 1; i++) { FIT_Data[29] += (char)wk_bDat[iPos]; iPos++; }//202 SPECIAL_FILE1_RESULT
            for (int i = 0; i < 2; i++) { FIT_Data[30] += (char)wk_bDat[iPos]; iPos++; }//203 - 204	Reserve
            for (int i = 0; i < 12; i++) { FIT_Data[31] += (char)wk_bDat[iPos]; iPos++; }//205 - 216	SPECIAL_FILE2_NAME
            for (int i = 0; i < 1; i++) { FIT_Data[32] += (char)wk_bDat[iPos]; iPos++; }//217 SPECIAL_FILE2_VERSION
            for (int i = 0; i < 3; i++) { FIT_Data[33] += (char)wk_bDat[iPos]; iPos++; }//218 - 220	SPECIAL_FILE2_RESULT
            // The 25 bytes of index 34 end at offset 242. Layout 5 therefore reads 243 bytes in
            // total.
            for (int i = 0; i < 25; i++) { FIT_Data[34] += (char)wk_bDat[iPos]; iPos++; }//221 - 245	CUST_DEFINE_INFO
            if (FRev > 5)
            {
                // Layout 6 adds offsets 243–252. For layout 5, FIT_Data[35] stays null.
                for (int i = 0; i < 10; i++) { FIT_Data[35] += (char)wk_bDat[iPos]; iPos++; }//246 - 255
            }

            return FIT_Data;
        }
		#endregion
	}	
	#endregion
}
