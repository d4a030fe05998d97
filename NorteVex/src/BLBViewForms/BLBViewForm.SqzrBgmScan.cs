/*
 * Decodes two binary logs taken from a loaded dump, the SQZ refresh table and the background media
 * scan log, into fixed-column text files that the user names in a save dialog. Each button handler
 * checks a dump flag and a list of supported models, then fetches the named image through
 * GetBinaryImage before calling its decoder. Both decoders read little-endian fields at fixed byte
 * offsets through uiBufferXferData. Both also share m_PreviousSavedPath, so the next save dialog
 * opens in the last folder used. Every header field and entry is written straight to the
 * StreamWriter as it is formatted.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using AxMSFlexGridLib;
using MSFlexGridLib;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.BLBViewForms;

namespace NorteVex.BLBViewForms
{
    public partial class BLBViewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds an unsigned value from NumofByte bytes at Address, least significant byte first.
        /// For example, bytes 34 12 with NumofByte 2 give 0x1234. Reading past the end of bBuf
        /// throws IndexOutOfRangeException.
        /// </summary>
        uint uiBufferXferData(byte[] bBuf , uint Address , int NumofByte)
        {
            uint	ret  = 0 ;

            for(int i = 0 ; i < NumofByte ; i++){
                ret += ((uint)bBuf[Address+i] << 8*(i));
            }
            return ret ;
        }

        /// <summary>
        /// Exits early when the dump flag shows no SQZ log was decoded. It then allows only the
        /// listed model types, so other drives get a message and no file.
        /// </summary>
        private void btnSQZR_Click(object sender, EventArgs e)
        {
            if(blSQZRDump == false){
                MessageBox.Show("This file does not have SQZ Log");
                return;
            }
            if(m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK15_1 || 
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK15_2 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK20_1 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK20_2 ||

                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K20_1 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K20_2 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K30 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K25 ||

                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK30  ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK25   ||

                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_V10K ){

                // Pulls the "SQZ_RefreshTable" image out of the decode results loaded with the
                // dump.
                byte[] bSQZBuf = GetBinaryImage("SQZ_RefreshTable" , ref m_alDecodeResults);
                if(bSQZBuf.Length == 0 || bSQZBuf == null){
                    MessageBox.Show("This file does not have SQZ Log");
                    return;
                }
                Decode_SQZTable(bSQZBuf);
            }else{
                MessageBox.Show("Not Support Product...");
            }
        }

        /// <summary>
        /// Decode SQZ Table
        /// </summary>
        void Decode_SQZTable(byte[] bSQZBuf)
        {
            if (bSQZBuf.Length == 0 || bSQZBuf == null)
            {
                return;
            }

            // Uses at most the last eight characters of the serial number for the default name:
            // "ABCDEFGHIJ" becomes "CDEFGHIJ".
            string SavingFileName = m_Hddinfo.SerialNo;
            if (SavingFileName.Length > 8)
            {
                SavingFileName = SavingFileName.Substring(SavingFileName.Length - 8, 8);
            }

            string tempFilePath = m_BLBRootPath;
            // Uses the folder of the previous save when there is one, and the BLB root otherwise.
            if (m_PreviousSavedPath != "" && m_PreviousSavedPath != string.Empty)
            {
                tempFilePath = m_PreviousSavedPath;
            }

            saveFileDialog1.Filter = "SQZ files (*.SQZ)|*.SQZ|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = ".SQZ";
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.InitialDirectory = m_RootPath;
            saveFileDialog1.FileName = tempFilePath + "\\" + SavingFileName + ".SQZ";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tempFilePath = saveFileDialog1.FileName;
            }
            else
            {
                // Cancelling the dialog writes nothing and leaves m_PreviousSavedPath unchanged.
                return;
            }

            FileInfo fi = new FileInfo(tempFilePath);
            // Remembers the chosen folder for the next SQZ or BGM save.
            m_PreviousSavedPath = fi.DirectoryName;

            StreamWriter Outstr = new StreamWriter(tempFilePath);
            StringBuilder strBuild = new StringBuilder();


            // The header fields sit at fixed offsets from 0x14 through 0x37. Most are four bytes;
            // the entry count and servo field are two bytes, and the head and surface are one byte
            // each.
            uint ulRefreshCount = uiBufferXferData(bSQZBuf, 0x14, 4);
            uint ulTotalEntryCount = uiBufferXferData(bSQZBuf, 0x18, 4);
            uint ulReadErrCount = uiBufferXferData(bSQZBuf, 0x1c, 4);
            uint ulStart_Ptr = uiBufferXferData(bSQZBuf, 0x20, 4);
            uint ulEnd_Ptr = uiBufferXferData(bSQZBuf, 0x24, 4);
            uint ulNumofEntry = uiBufferXferData(bSQZBuf, 0x28, 2);
            uint ulNumofFree = uiBufferXferData(bSQZBuf, 0x2a, 4);
            uint ulRefreshAddress = uiBufferXferData(bSQZBuf, 0x30, 4);
            byte ucRefreshHead = (byte)uiBufferXferData(bSQZBuf, 0x34, 1);
            byte ucRefreshSurface = (byte)uiBufferXferData(bSQZBuf, 0x35, 1);
            ushort usRefreshServo = (ushort)uiBufferXferData(bSQZBuf, 0x36, 2);

            strBuild.Append("Refresh Count    : " + ulRefreshCount.ToString("X8") + "\r\n");
            strBuild.Append("Entry Count      : " + ulTotalEntryCount.ToString("X8") + "\r\n");
            strBuild.Append("Read Error Count : " + ulReadErrCount.ToString("X8") + "\r\n");
            strBuild.Append("Start_Ptr        : " + ulStart_Ptr.ToString("X8") + "\r\n");
            strBuild.Append("End_Ptr          : " + ulEnd_Ptr.ToString("X8") + "\r\n");
            strBuild.Append("Num of Entry     : " + ulNumofEntry.ToString("X4") + "\r\n");
            strBuild.Append("Num of Free      : " + ulNumofFree.ToString("X4") + "\r\n");
            strBuild.Append("Refresh (CYL-HD-PES-SRV)\r\n");
            strBuild.Append("                 : " + ulRefreshAddress.ToString("X8") + "-"
                + ucRefreshHead.ToString("X2") + "-"
                + ucRefreshSurface.ToString("X2") + " "
                + usRefreshServo.ToString("X4") + "\r\n");

            // Eight 8-byte error LBAs start at 0x40. The high dword at +4 is printed before the
            // low dword at +0, so each line reads as one 16-digit hex value.
            strBuild.Append("--Error LBA[8]--\r\n");
            for (int i = 0; i < 8; i++)
            {
                strBuild.Append(uiBufferXferData(bSQZBuf, (uint)(i * 8 + 0x44), 4).ToString("X8"));
                strBuild.Append(uiBufferXferData(bSQZBuf, (uint)(i * 8 + 0x40), 4).ToString("X8"));
                strBuild.Append("\r\n");
            }
            Outstr.Write(strBuild);

            strBuild = new StringBuilder();
            strBuild.Append("\r\n");
            strBuild.Append("Address   CYL       HD  PES SRV#   Prev_Ptr     Next_Ptr\r\n");
            strBuild.Append("--------------------------------------------------------\r\n");
            Outstr.Write(strBuild);

            strBuild = new StringBuilder();

            // A base address is added to each entry's buffer offset for the Address column. BigK20
            // models use a different base from the other supported models.
            uint ulDAGAddress = 0x97fb480;
            if (m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK20_1 || m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK20_2)
            {
                ulDAGAddress = 0x98fb400;
            }

            // Entries start at 0x80 and are 16 bytes each, so a 0x180-byte buffer gives 16
            // entries. A buffer of exactly 0x80 bytes gives none and writes only the column
            // headings.
            int iEntryCount = (bSQZBuf.Length - 0x80) / 0x10;
            uint iDataAddress = 0;
            uint iCalcAddress = 0;
            byte bCyl = 0;
            byte bHead = 0;
            ushort usPEStatus = 0;
            for (int i = 0; i < iEntryCount; i++)
            {
                strBuild = new StringBuilder();
                iDataAddress = (uint)(0x80 + 0x10 * i);
                strBuild.Append((ulDAGAddress + iDataAddress).ToString("X8") + "  ");		//	Address

                iCalcAddress = uiBufferXferData(bSQZBuf, iDataAddress + 0x00, 4);
                bCyl = (byte)uiBufferXferData(bSQZBuf, iDataAddress + 0x04, 1);
                bHead = (byte)uiBufferXferData(bSQZBuf, iDataAddress + 0x05, 1);
                usPEStatus = (ushort)uiBufferXferData(bSQZBuf, iDataAddress + 0x06, 2);
                strBuild.Append(iCalcAddress.ToString("X8") + "  ");
                strBuild.Append(bCyl.ToString("X2") + "  ");
                strBuild.Append(bHead.ToString("X2") + "  ");
                strBuild.Append(usPEStatus.ToString("X4") + "    ");
                strBuild.Append(uiBufferXferData(bSQZBuf, iDataAddress + 0x08, 4).ToString("X8") + "    ");		//	Prev Ptr
                strBuild.Append(uiBufferXferData(bSQZBuf, iDataAddress + 0x0c, 4).ToString("X8"));		//	Next Ptr
                // Marks with " <-" any entry whose address, two byte fields and 16-bit field all
                // equal the refresh position read from the header.
                if (ulRefreshAddress == iCalcAddress && ucRefreshHead == bCyl && ucRefreshSurface == bHead && usRefreshServo == usPEStatus)
                {
                    strBuild.Append(" <-");
                }
                strBuild.Append("\r\n");
                Outstr.Write(strBuild);
            }

            // Closing the writer flushes the buffered text; without it the end of the file could
            // be lost.
            Outstr.Close();
        }


        /// <summary>
        /// Follows the same checks as the SQZ handler, but uses the BGM dump flag and the
        /// "BGMScanLog" image.
        /// </summary>
        private void btnBGMScan_Click(object sender, EventArgs e)
        {
            if (blBGMSDump == false)
            {
                MessageBox.Show("This file does not have BGM Log");
                return;
            }

            if (m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK15_1 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK15_2 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK20_1 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK20_2 ||

                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K20_1 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K20_2 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K30 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_Blazer_K25 ||

                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK30 ||
                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_BigK25 ||

                m_Hddinfo.ModelType == PRODUCT_TYPE.fjModel_V10K)
            {

                byte[] bBGMBuf = GetBinaryImage("BGMScanLog", ref m_alDecodeResults);
                if (bBGMBuf.Length == 0 || bBGMBuf == null)
                {
                    MessageBox.Show("This file does not have BGM Log");
                    return;
                }
                Decode_BGMTable(bBGMBuf);
            }
            else
            {
                MessageBox.Show("Not Support Product...");
            }
        }

        /// <summary>
        /// Decode BGM Table
        /// </summary>
        void Decode_BGMTable(byte[] bBGMBuf)
        {
            if (bBGMBuf.Length == 0 || bBGMBuf == null)
            {
                return;
            }


            // The file naming, folder choice and dialog follow the same steps as the SQZ decoder,
            // using the .BGM extension.
            string SavingFileName = m_Hddinfo.SerialNo;
            if (SavingFileName.Length > 8)
            {
                SavingFileName = SavingFileName.Substring(SavingFileName.Length - 8, 8);
            }

            string tempFilePath = m_BLBRootPath;
            if (m_PreviousSavedPath != "" && m_PreviousSavedPath != string.Empty)
            {
                tempFilePath = m_PreviousSavedPath;
            }

            saveFileDialog1.Filter = "BGM files (*.BGM)|*.BGM|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = ".BGM";
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.InitialDirectory = m_RootPath;
            saveFileDialog1.FileName = tempFilePath + "\\" + SavingFileName + ".BGM";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tempFilePath = saveFileDialog1.FileName;
            }
            else
            {
                return;
            }

            FileInfo fi = new FileInfo(tempFilePath);
            m_PreviousSavedPath = fi.DirectoryName;

            StreamWriter Outstr = new StreamWriter(tempFilePath);
            StringBuilder strBuild = new StringBuilder();


            // The header fields run from 0x10 to 0x3B and are written even when the buffer holds
            // no log entries.
            ushort usCurrentStatus = (ushort)uiBufferXferData(bBGMBuf, 0x10, 2);
            uint uiPointer2BGMScanLog = uiBufferXferData(bBGMBuf, 0x14, 4);
            uint uiLogCount = uiBufferXferData(bBGMBuf, 0x18, 4);
            uint uiWrapCount = uiBufferXferData(bBGMBuf, 0x1c, 4);
            uint uiBGMScanCount = uiBufferXferData(bBGMBuf, 0x20, 4);
            uint uiBGMScanErrCount = uiBufferXferData(bBGMBuf, 0x24, 4);
            uint uiReadErrCount = uiBufferXferData(bBGMBuf, 0x28, 4);
            uint uiVerifyErrCount = uiBufferXferData(bBGMBuf, 0x2c, 4);
            // The 64-bit start LBA is joined from two dwords: the high half at 0x34 is shifted
            // left 32 bits and the low half at 0x30 is added.
            ulong ulStartLba = (((ulong)uiBufferXferData(bBGMBuf, 0x34, 4)) << 32) + uiBufferXferData(bBGMBuf, 0x30, 4);
            uint ulLastCompPOH = uiBufferXferData(bBGMBuf, 0x38, 4);


            strBuild.Append("Current Status : " + usCurrentStatus.ToString("X4") + "h\r\n"); //	Current Status
            strBuild.Append("Pointer        : " + uiPointer2BGMScanLog.ToString() + "\r\n"); //	Pointer to BGM Scan Log
            strBuild.Append("Log Cnt        : " + uiLogCount.ToString() + "\r\n"); //	Log Entry Count
            strBuild.Append("Wrap Cnt       : " + uiWrapCount.ToString() + "\r\n"); //	Wrap Count
            strBuild.Append("Scan Cnt       : " + uiBGMScanCount.ToString() + "\r\n"); //	BGM Scan Count
            strBuild.Append("Scan Err Cnt   : " + uiBGMScanErrCount.ToString() + "\r\n"); //	BGM Scan Error Count
            strBuild.Append("Read Err Cnt   : " + uiReadErrCount.ToString() + "\r\n"); //	Read Error Count
            strBuild.Append("Verify ErrCnt  : " + uiVerifyErrCount.ToString() + "\r\n"); //	Verify Error Count
            strBuild.Append("Start LBA      : " + ulStartLba.ToString("X16") + "h\r\n"); //	Start LBA
            strBuild.Append("Last Comp POH  : " + ulLastCompPOH.ToString() + "\r\n"); //	Last Scan Complete POH

            Outstr.Write(strBuild);

            // Log entries begin at 0x200, so a buffer of 0x200 bytes or less has only the header
            // and gets a note instead of entries.
            if (bBGMBuf.Length > 0x200)
            {
                // A pointer of zero is taken to mean no entries have been logged.
                if (uiPointer2BGMScanLog == 0)
                {
                    strBuild = new StringBuilder();
                    strBuild.Append("\r\n");
                    strBuild.Append("No BGM Scan Logs ...\r\n");	//	No BGM Scan Log
                    Outstr.Write(strBuild);
                }
                else
                {

                    strBuild = new StringBuilder();
                    strBuild.Append("\r\n");
                    strBuild.Append("Code  CodeName       Hd  Cyl   Sec       temp UEC       LBA           POH        POS\r\n");
                    Outstr.Write(strBuild);


                    strBuild = new StringBuilder();

                    int iLogCount;
                    uint ulDataAddress;
                    ushort usLogType;
                    string strLogName = "";
                    // After a wrap every slot holds data, so all whole 32-byte slots are listed: a
                    // 0x400-byte buffer gives (0x400 - 0x200) / 0x20 = 16 entries. Without a wrap,
                    // the pointer gives the number of entries written from the first slot.
                    if (uiWrapCount != 0)
                    {
                        iLogCount = (bBGMBuf.Length - 0x200) / 0x20; //	Wrapped
                    }
                    else
                    {
                        iLogCount = (int)uiPointer2BGMScanLog; //	Not Wrap
                    }
                    for (int i = 0; i < iLogCount; i++)
                    {
                        strBuild = new StringBuilder();
                        ulDataAddress = (uint)(0x200 + 0x20 * i);
                        usLogType = (ushort)uiBufferXferData(bBGMBuf, ulDataAddress, 2);

                        strBuild.Append(usLogType.ToString("X4") + "h ");

                        // Names are padded to 14 characters so the following columns stay aligned.
                        // Any code not listed shows as "Other".
                        switch (usLogType)
                        {
                            case 1:
                                strLogName = "Scan_Started  ";
                                break;
                            case 2:
                                strLogName = "Scan_Completed";
                                break;
                            case 0x1001:
                                strLogName = "Read_Error    ";
                                break;
                            case 0x1002:
                                strLogName = "Verify_Error  ";
                                break;
                            case 0x1003:
                                strLogName = "Scan_Error    ";
                                break;
                            default:
                                strLogName = "Other         ";
                                break;
                        }
                        strBuild.Append(strLogName + " ");
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x02, 2).ToString("D2") + " ");
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x04, 4).ToString("D6") + " ");

                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x08, 4).ToString("X8") + "h  ");
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x0a, 2).ToString("D3") + " ");
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x0c, 4).ToString("X8") + "h ");
                        // The 16-bit word at 0x14 is printed before the dword at 0x10, so together
                        // they read as one 48-bit hex LBA.
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x14, 2).ToString("X4") + uiBufferXferData(bBGMBuf, ulDataAddress + 0x10, 4).ToString("X8") + "h ");
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x18, 4).ToString("D10") + " ");
                        strBuild.Append(uiBufferXferData(bBGMBuf, ulDataAddress + 0x16, 2).ToString("D5"));
                        strBuild.Append("\r\n");
                        Outstr.Write(strBuild);
                    }

                }
            }
            else
            {
                // This branch reuses the builder that still holds the header. Because the header
                // was already written, the header text appears a second time before the note.
                strBuild.Append("\r\n");
                strBuild.Append("Didn't Get BGM Scan Log Detail ...\r\n");	//	No BGM Scan Log
                Outstr.Write(strBuild);
            }
            Outstr.Close();
        }

    }
}
