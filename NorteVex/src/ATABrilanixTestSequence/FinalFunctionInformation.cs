/*
 * Reads factory records from a drive's reserved area and turns them into a report string or binary
 * dump files. Each public read first issues ModeCmd with 3, reads one sector at an LBA chosen from
 * the model type or category, and then issues ModeCmd with 0. If the mode change fails, the read
 * is skipped and the drive is soft-reset instead. If the read fails, the drive is soft-reset
 * before mode 0 is requested. GetFinalFunctionCode returns that sector's words, and
 * GetFinalFunctionCodeLog decodes code, date and revision text from them. RawDataDump takes the
 * locations and sizes of two raw-data blocks from its header sector and copies each block to a
 * file through the private save helpers.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Text;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;
using NorteVexDirectIO;


namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// 最終工場情報記録機能のテストクラス
    /// </summary>
    internal class FinalFunctionInformation : ATABrilanixTests
    {
        #region member
        /// <summary>
        /// The three command objects are built once in the constructor and shared by every method,
        /// so RdCmd.uiBuffer always holds the data from the most recent read.
        /// </summary>
        private NorteVex.ATABrilanixCommands.SPC_ModeChange ModeCmd;
        private NorteVex.ATACommands.ReadSectors RdCmd;
        private NorteVex.ATACommands.SoftReset sr;

        // 工場Rawdata格納領域を指定(モデルによって変更)
        private const uint MFG_RAWDATA_LBA_10 = 0x03FE0850;
        /// <summary>
        /// Each model family has its own fixed LBA. The last two entries do not fit in 32 bits,
        /// which is why they are UInt64.
        /// </summary>
        private const uint MFG_RAWDATA_LBA_CS = 0x0FFE8000;
        private const uint MFG_RAWDATA_LBA_25 = 0x7FE80000;
        private const uint MFG_RAWDATA_LBA_35 = 0x7FED0000;
        private const uint MFG_RAWDATA_LBA_18 = 0x7FE80061;
        private const uint MFG_RAWDATA_LBA_GMN = 0xFE0D0000;
        private const UInt64 MFG_RAWDATA_LBA_JPK = 0x3F0003641;
        private const UInt64 MFG_RAWDATA_LBA_EG7 = 0x3F0015CDD;
        
        // 工場テストログ格納領域を指定(モデルによって変更)
        private const uint MFG_TESTLOG_LBA_10 = 0x03FE0600;
        private const uint MFG_TESTLOG_LBA_CS = 0x0FFED000;
        private const uint MFG_TESTLOG_LBA_25 = 0x7FED0000;
        private const uint MFG_TESTLOG_LBA_35 = 0x7FEA01FD;
        private const uint MFG_TESTLOG_LBA_18 = 0x7FE60000;
        private const uint MFG_TESTLOG_LBA_GMN = 0xFE0A02FD;
        private const UInt64 MFG_TESTLOG_LBA_JPK = 0x3F0003640;
        private const UInt64 MFG_TESTLOG_LBA_EG7 = 0x3F0016421;

        // ID情報格納位置オフセット(2Byte単位)
        private const int FUNC_CODE_OFFSET = 0x10;
        private const int FUNC_DATE_OFFSET = 0x18;
        private const int FINL_CODE_OFFSET = 0x20;
        private const int FINL_DATE_OFFSET = 0x28;
        private const int DRV_REV_OFFSET = 0x80;
        private const int RSV_LENGTH = 512;
        #endregion

        #region contructor
        /// <summary>
        /// The command objects are built after SetVU48BitFlag has run, so they receive the HDD info
        /// as updated by that call.
        /// </summary>
        public FinalFunctionInformation(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            SetVU48BitFlag(ref m_Hddinfo);
            m_alCommandLIst = alCommandList;

            ModeCmd = new NorteVex.ATABrilanixCommands.SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            RdCmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            sr = new NorteVex.ATACommands.SoftReset(m_diTest);
        }
        #endregion

        #region public method
        /// <summary>
        /// 最終工場情報記録機能のコードを取得します。
        /// </summary>
        /// <param name="uiRBuffer">取得したコード（格納されている領域を全体的にとってきます）</param>
        /// <returns>0：正常・1：異常終了（異常が発生した個所でリターンコード値が返されます）</returns>
        public int GetFinalFunctionCode(ref UInt32[] uiRBuffer)
        {
            int iReturn = -1;
            UInt64 ulLBA = 0;

            // Mode 3 must succeed before the reserved area is read; once it has, the method ends
            // by requesting mode 0 on both the success and failure paths.
            iReturn = ModeCmd.IssueCommand(3);
            if (iReturn == 0)
            {
                // ModelType selects the test-log LBA. A type not listed falls through to default
                // and leaves ulLBA at 0, so LBA 0 is read.
                switch (m_Hddinfo.ModelType)
                {
                    case 12:
                    case 20:
                    case 23:

                        ulLBA = MFG_TESTLOG_LBA_10;
                        break;

                    case 1:
        
                        ulLBA = MFG_TESTLOG_LBA_CS; 
                        break;
 
                    case 2:
                    case 3:
                    case 4:
                    case 10:
                    case 11:
                    case 18:
                    case 19:
                    case 21:
                    case 22:
                    case 24:
                    case 26:
                    case 29:
                    case 31:
                    case 32:
                    case 34:
                    case 35:
                    case 37:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 45:

                        ulLBA = MFG_TESTLOG_LBA_25;
                        break;

                    case 7:
                    case 8:
                    case 9:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 25:
                    case 27:
                    case 30:

                        ulLBA = MFG_TESTLOG_LBA_35;
                        break;

                    case 28:

                        ulLBA = MFG_TESTLOG_LBA_18;
                        break;

                    case 33:
                    case 36:
                    case 38:

                        ulLBA = MFG_TESTLOG_LBA_GMN;
                        break;

                    case 43:
                    case 44:
                        ulLBA = MFG_TESTLOG_LBA_JPK;
                        break;

                    case 46:
                    case 47:
                    case 48:
                    case 49:
                    case 50:
                    case 51:
                    case 52:
                    case 53:
                    case 54:
                        ulLBA = MFG_TESTLOG_LBA_EG7;
                        break;

                    default:
                        break;
                }

                // One sector is read. On success the caller's array reference is replaced with
                // RdCmd's buffer; on failure the caller's array is left as it was.
                iReturn = RdCmd.IssueCommand(m_ptAtaIO, ulLBA, 1);
                if (iReturn == (int)ERROR.NROMAL)
                {
                    uiRBuffer = RdCmd.uiBuffer;
                }
                else
                {
                    // After a failed read the drive is reset before mode 0 is requested.
                    sr.IssueCommand(m_ptAtaIO);
                }

                // The result of restoring the mode is not checked; the return value reflects only
                // the read.
                ModeCmd.IssueCommand(0);
            }
            else
            {
                sr.IssueCommand(m_ptAtaIO);
            }
            return iReturn;
        }

        /// <summary>
        /// 最終工場情報記録機能のコードログを検収作業報告書に記載する際の書式にまで整えた文字列を返します
        /// </summary>
        /// <param name="uiRBuffer">取得したコード（格納されている領域を全体的にとってきます）</param>
        /// <returns>整形後のログ文字列</returns>
        public StringBuilder GetFinalFunctionCodeLog(ref UInt32[] uiRBuffer)
        {

            StringBuilder sb = new StringBuilder();
            // A null or empty buffer returns an empty builder instead of throwing.
            if (uiRBuffer == null)
            {
                return sb;  //空の文字列を返します。
            }
            else
            {
                if (uiRBuffer.Length == 0)
                {
                    return sb;
                }
            }

            // Each word is split high byte first: 0x4142 becomes bytes 0x41 then 0x42.
            byte[] btContent = new byte[uiRBuffer.Length * 2];
            for (int i = 0; i < uiRBuffer.Length; i++)
            {
                btContent[i * 2 + 1] = (byte)(uiRBuffer[i] & 0x00FF);
                btContent[i * 2] = (byte)(uiRBuffer[i] >> 8);
            }

            string Function = "";
            string FuncDate = "";
            string Final = "";
            string FinalDate = "";
            string CodeLevel = "";

            // Each field is taken as 8 bytes starting at its offset, with the offset used as a
            // byte index into btContent and each byte becoming one character. The buffer must
            // therefore hold at least DRV_REV_OFFSET + 8 = 136 bytes (68 words), or the indexing
            // throws.
            for (int i = 0; i < 8; i++)
            {
                Function += Convert.ToChar(btContent[FUNC_CODE_OFFSET + i]);
                FuncDate += Convert.ToChar(btContent[FUNC_DATE_OFFSET + i]);
                Final += Convert.ToChar(btContent[FINL_CODE_OFFSET + i]);
                FinalDate += Convert.ToChar(btContent[FINL_DATE_OFFSET + i]);
                CodeLevel += Convert.ToChar(btContent[DRV_REV_OFFSET + i]);
            }

            // NUL bytes are removed so that unused field positions leave no characters in the
            // report.
            Function = Function.Replace("\0", "");
            FuncDate = FuncDate.Replace("\0", "");
            Final = Final.Replace("\0", "");
            FinalDate = FinalDate.Replace("\0", "");
            CodeLevel = CodeLevel.Replace("\0", "");

            // The {0,8} format right-aligns to width 8; for example, a 6-character date gets two
            // leading spaces.
            sb.Append("  Func  date : " + string.Format("{0,8}", FuncDate) + "[ "
                        + string.Format("{0,8}", Function) + " ]" + "\r\n");

            sb.Append("  Final date : " + string.Format("{0,8}", FinalDate) + "[ "
                        + string.Format("{0,8}", Final) + " ]" + "\r\n");
            sb.Append("  Code level at FINAL : " + CodeLevel);
            sb.Append("\r\n");
            return sb;
        }

        /// <summary>
        /// 最終工場情報記録機能内に格納されている生データのバイナリファイルを出力し、Logフォルダに記録します
        /// </summary>
        /// <returns>0：正常・1：異常終了（異常が発生した個所でリターンコード値が返されます）</returns>
        public int RawDataDump()
        {
            int iReturn = -1;
            UInt64 ulLBA = 0;
            // LogFile supplies the output paths built from the HDD info.
            LogFile log = new LogFile();
            log.GetLogFolderName(m_Hddinfo);


            iReturn = ModeCmd.IssueCommand(3);
            if (iReturn == 0)
            {
                // Here the header LBA is chosen by Category first and then by ModelType or
                // FirmwareGeneration. A category other than 8, 16 or 32 leaves ulLBA at 0.
                switch (m_Hddinfo.Category)
                {
                    case 8:
                        if (m_Hddinfo.ModelType == 28)
                        {
                            ulLBA = MFG_RAWDATA_LBA_18;
                        }
                        else
                        {
                            ulLBA = MFG_RAWDATA_LBA_10;
                        }
                        break;

                    case 16:
                        if (m_Hddinfo.ModelType == 1)
                        {
                            ulLBA = MFG_RAWDATA_LBA_CS;
                        }
                        else if (m_Hddinfo.FirmwareGeneration == 1)
                        {
                            ulLBA = MFG_RAWDATA_LBA_EG7;
                        }
                        else
                        {
                            ulLBA = MFG_RAWDATA_LBA_25;
                        }
                        break;

                    case 32:
                        switch (m_Hddinfo.ModelType)
                        {
                            case 33:
                            case 36:
                            case 38:
                                ulLBA = MFG_RAWDATA_LBA_GMN;
                                break;
                            case 43:
                            case 44:
                                ulLBA = MFG_RAWDATA_LBA_JPK;
                                break;
                            case 50:
                            case 51:
                            case 52:
                                ulLBA = MFG_RAWDATA_LBA_EG7;
                                break;
                            default:
                                ulLBA = MFG_RAWDATA_LBA_35;
                                break;
                        }
                        break;
                }
                iReturn = RdCmd.IssueCommand(m_ptAtaIO, ulLBA, 1);
                if (iReturn == (int)ERROR.NROMAL)
                {

                    // Each value is built from two 16-bit words, high word first. Words 8 and 9
                    // give the function data LBA, words 6 and 7 its size in bytes, words 16 and 17
                    // the final data LBA, and words 14 and 15 its size. For example, words 0x0001
                    // and 0x2000 give 0x00012000.
                    UInt64 functionRawDataLBA = ((UInt64)RdCmd.uiBuffer[4 * 2] << 16) + RdCmd.uiBuffer[4 * 2 + 1];
                    UInt64 functionRawDataSize = ((UInt64)RdCmd.uiBuffer[3 * 2] << 16) + RdCmd.uiBuffer[3 * 2 + 1];
                    UInt64 finalRawDataLBA = ((UInt64)RdCmd.uiBuffer[8 * 2] << 16) + RdCmd.uiBuffer[8 * 2 + 1];
                    UInt64 finalRawDataSize = ((UInt64)RdCmd.uiBuffer[7 * 2] << 16) + RdCmd.uiBuffer[7 * 2 + 1];

                    // For firmware generation 1, each non-zero LBA gets bits 32 and 33 set:
                    // 0x00012000 becomes 0x300012000. A zero LBA stays zero.
                    if (m_Hddinfo.FirmwareGeneration == 0x01)
                    {
                        if (functionRawDataLBA != 0)
                        {
                            functionRawDataLBA |= 0x300000000;
                        }
                        if (finalRawDataLBA != 0)
                        {
                            finalRawDataLBA |= 0x300000000;
                        }
                    }

                    // Both dump names reuse the log path with its last three characters replaced:
                    // the function data file ends in "640" and the final data file in "680".
                    String funcRawdatafilePath = log.GetFilePath(0, m_Hddinfo, "log");
                    funcRawdatafilePath = funcRawdatafilePath.Remove(funcRawdatafilePath.Length - 3, 3) + "640";
                    SaveFunctionTestLog(funcRawdatafilePath, functionRawDataLBA, functionRawDataSize);

                    String finalRawdatafilePath = funcRawdatafilePath.Remove(funcRawdatafilePath.Length - 3, 3) + "680";

                    // These six model types use the helper that splits a read at a fixed LBA
                    // boundary; all others use the plain chunked copy.
                    if (m_Hddinfo.ModelType == 30 ||
                        m_Hddinfo.ModelType == 33 ||
                        m_Hddinfo.ModelType == 36 ||
                        m_Hddinfo.ModelType == 38 ||
                        m_Hddinfo.ModelType == 43 ||
                        m_Hddinfo.ModelType == 44)
                    {
                        SaveFinalTestLogForGeminiK(finalRawdatafilePath, finalRawDataLBA, finalRawDataSize);
                    }
                    else
                    {
                        SaveFinalTestLog(finalRawdatafilePath, finalRawDataLBA, finalRawDataSize);
                    }
                }
                else
                {
                    sr.IssueCommand(m_ptAtaIO);    // Soft Reset
                }
                // Mode 0 is requested after both the successful and the failed read; the save
                // helpers run before it, while mode 3 is still active.
                ModeCmd.IssueCommand(0);
            }
            else
            {
                sr.IssueCommand(m_ptAtaIO);    // Soft Reset
            }
            return iReturn;
        }

        /// <summary>
        /// ファンクションテスト時の生データを、指定したディレクトリに保存します
        /// </summary>
        /// <param name="filepath">保存する先</param>
        /// <param name="ulLBA">データが記録されているLBA(指定モデルの工場領域であることを確認ください)</param>
        /// <param name="ulSize">データ容量</param>
        private void SaveFunctionTestLog(String filepath, UInt64 ulLBA, UInt64 ulSize)
        {
            // The byte size is rounded up to whole sectors: 1,000 bytes gives (1000 + 511) / 512 =
            // 2 sectors.
            int iSectors = (int)((ulSize + 0x1FF) / 512);
            byte[] btReadLogValue = new byte[0];
            BinaryLogFile blog = new BinaryLogFile();
            FileStream fswLog = (System.IO.FileStream)blog.Open(filepath, false);
            // Reading is done in chunks of 256 sectors, with 0 passed as the count for each full
            // chunk, and the remainder is read afterwards. For example, 600 sectors give chunks at
            // LBA+0 and LBA+256, then 88 sectors at LBA+512.
            uint uixmax = (uint)iSectors / 256;
            for (int i = 0; i < uixmax; i++)
            {
                // Read results are not checked here; whatever RdCmd.uiBuffer holds is written to
                // the file.
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA + (ulong)i * 256, 0);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
            }
            ulong Offset = (ulong)uixmax * 256;
            int RemainingSect = iSectors % 256;
            if (RemainingSect > 0)
            {
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA + Offset, RemainingSect);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
            }
            // The file is cut to the exact byte size, which drops the padding of the last sector;
            // for example, 1,000 of the 1,024 bytes read are kept.
            fswLog.SetLength((long)ulSize);
            fswLog.Close();
        }
        /// <summary>
        /// 最終ファンクションテスト時の生データを、指定したディレクトリに保存します
        /// </summary>
        /// <param name="filepath">保存する先</param>
        /// <param name="ulLBA">データが記録されているLBA(指定モデルの工場領域であることを確認ください)</param>
        /// <param name="ulSize">データ容量</param>
        private void SaveFinalTestLog(String filepath, UInt64 ulLBA, UInt64 ulSize)
        {
            // This is the same chunked copy as SaveFunctionTestLog, applied to the final-test
            // block: size rounded up to sectors, 256-sector chunks, a remainder read, and the file
            // then trimmed to ulSize bytes.
            int iSectors = (int)((ulSize + 0x1FF) / 512);
            byte[] btReadLogValue = new byte[0];
            BinaryLogFile blog = new BinaryLogFile();
            FileStream fswLog = (System.IO.FileStream)blog.Open(filepath, false);
            uint uixmax = (uint)iSectors / 256;
            for (int i = 0; i < uixmax; i++)
            {
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA + (ulong)i * 256, 0);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
            }
            ulong Offset = (ulong)uixmax * 256;
            int RemainingSect = iSectors % 256;
            if (RemainingSect > 0)
            {
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA + Offset, RemainingSect);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
            }
            fswLog.SetLength((long)ulSize);
            fswLog.Close();
        }
        private void SaveFinalTestLogForGeminiK(String filepath, UInt64 ulLBA, UInt64 ulSize)
        {
            // tmpULBA is the number of sectors from ulLBA up to 0x7FED0200. If ulLBA lies past
            // that value, the unsigned subtraction wraps to a very large number and the split
            // below is skipped.
            UInt64 tmpULBA = 0x7FED0200 - ulLBA;
            UInt64 tmpUIsz = (ulSize + 0x1FF) / 512;
            UInt64 tmpUSum = 0;
            UInt64 tmpULBA2;
            byte[] btReadLogValue = new byte[0];
            BinaryLogFile blog = new BinaryLogFile();
            FileStream fswLog = (System.IO.FileStream)blog.Open(filepath, false);

            //領域をまたぐ分を吸い出す
            if (tmpULBA < tmpUIsz)
            {
                // When the block crosses that point, the sectors before it are read first, and
                // reading resumes at (ulLBA & 0xFFFFF000) + 0x1000. For example, with ulLBA
                // 0x7FED01F0 and 40 sectors, 16 are read here, 24 remain, and reading resumes at
                // 0x7FED1000. The mask also clears any LBA bits above 32.
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA, (int)tmpULBA);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
                tmpUIsz = tmpUIsz - tmpULBA;
                tmpUSum = tmpUSum + 0x1000;
                ulLBA = ulLBA & 0xFFFFF000;
            }

            // The remaining sectors are copied in 256-sector chunks, starting tmpUSum sectors past
            // ulLBA.
            uint uixmax = (uint)(tmpUIsz / 256);
            for (int i = 0; i < uixmax; i++)
            {
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA + tmpUSum + (ulong)i * 256, 0);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
            }
            // tmpUSum is advanced past the full chunks so that the remainder read starts right
            // after the last one.
            tmpUSum += (ulong)uixmax * 256;
            tmpULBA2 = (tmpUIsz % 256);
            if (tmpULBA2 > 0)
            {
                RdCmd.IssueCommand(m_ptAtaIO, ulLBA + tmpUSum, (int)tmpULBA2);
                btReadLogValue = new byte[RdCmd.uiBuffer.Length * 2];
                for (int j = 0; j < RdCmd.uiBuffer.Length; j++)
                {
                    btReadLogValue[j * 2 + 1] = (byte)(RdCmd.uiBuffer[j] & 0x00FF);
                    btReadLogValue[j * 2] = (byte)(RdCmd.uiBuffer[j] >> 8);
                }
                blog.WriteBuffer(btReadLogValue, fswLog);
            }
            // As in the other helpers, the file is trimmed to ulSize bytes, removing the padding
            // of the last sector.
            fswLog.SetLength((long)ulSize);
            fswLog.Close();
        }
        #endregion
    }
}
