using System;
using System.Collections;
using System.IO;
using System.Text;
using NorteVex.Common;

namespace NorteVex.HDDTestSequence
{
    /// <summary>
    /// Decodes the records of a binary log (.blb) that are not test steps, as Form1 writes them:
    /// the header with the user information (0xF000), the total result (0xF001), the drive
    /// information (0xF005), the command list (0xF007) and the barcode contents (0xF120); and,
    /// through LogCSVFile, the utility's drive record (0xF100, 0xF101) that holds all four.
    /// GetHeaderLog rebuilds the head of the text log from them.
    /// </summary>
    public class BinaryDecode : HDDTests
    {
        /// <summary>Barcode slots that the logs index (0 to 35).</summary>
        private const int BARCODE_SLOTS = 36;

        private ResultStruct m_Result;
        private BarcodeContsClass m_BarCode;

        public BinaryDecode()
        {
            m_UserInfo.Reset();
            m_Result.Init();
            m_BarCode = NewBarCode();
        }

        public UserInfoStruct GetUserInfo()
        {
            return m_UserInfo;
        }

        public ResultStruct GetResultInfo()
        {
            return m_Result;
        }

        public BarcodeContsClass GetBarCodeInfo()
        {
            return m_BarCode;
        }

        private static BarcodeContsClass NewBarCode()
        {
            BarcodeContsClass barCode = new BarcodeContsClass();
            for (int i = 0; i < BARCODE_SLOTS; i++)
            {
                barCode.Add("");
            }
            return barCode;
        }

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            // Returns 1 before any read when fewer than uiSizeAll bytes remain. 0 is returned
            // otherwise, also for an unlisted originator code, which reads nothing.
            if (fs.Length - fs.Position < uiSizeAll)
            {
                return 1;
            }
            BinaryLogFile blog = new BinaryLogFile();
            switch (uiOrig)
            {
                case (uint)OriginaterCode.Header:
                    DecodeHeader(blog, fs);
                    break;
                case (uint)OriginaterCode.TotalResult:
                    DecodeTotalResult(blog, fs);
                    break;
                case (uint)OriginaterCode.Hddinfo_Data:
                    DecodeHddinfo(blog, fs);
                    break;
                case (uint)OriginaterCode.CommandList:
                    // A 32-bit count, then that many entries; a count of 0 adds nothing. Entries
                    // are appended, so a second command list record adds to the first.
                    uint uiCount = blog.ReadUInt32(fs);
                    for (uint i = 0; i < uiCount; i++)
                    {
                        m_alCommandLIst.Add(blog.ReadByteOfTwoDimensions(fs));
                    }
                    break;
                case (uint)OriginaterCode.BarCode:
                    DecodeBarCode(blog, fs);
                    break;
                case (uint)OriginaterCode.HiUtildata:
                case (uint)OriginaterCode.HiUtilCSV:
                    // The utility record goes to LogCSVFile with the same arguments; through the
                    // ref arguments its result, user, drive and barcode information replace these
                    // fields.
                    LogCSVFile csv = new LogCSVFile();
                    csv.DecodeBinFile(fs, uiSizeAll, uiRev, uiSizeHead, uiOrig);
                    csv.GetDecodedInfo(ref m_Result, ref m_UserInfo, ref m_Hddinfo, ref m_BarCode);
                    break;
            }
            return 0;
        }

        /// <summary>Form1.SaveBinaryLogHeader.</summary>
        private void DecodeHeader(BinaryLogFile blog, Stream fs)
        {
            // The header's start time goes only to the step result; m_Result gets its start time
            // from the total result record.
            m_StepResult.TestStartTime = blog.ReadDateTime(fs);
            m_Result.TestPortNumber = blog.ReadByte(fs);
            blog.ReadByte(fs);                                      // test mode number
            blog.ReadCharsToStr(15, fs);                            // test mode name
            blog.ReadCharsToStr(20, fs);                            // script name
            m_UserInfo.VelviBex_Ver = blog.ReadCharsToStr(7, fs);
            // Three bytes after the version are read only to keep the position.
            blog.ReadBytes(3, fs);
            m_UserInfo.User_Name = blog.ReadCharsToStr(30, fs);
            // A 30-character field read only to keep the position.
            blog.ReadCharsToStr(30, fs);
            m_UserInfo.PC_Name = blog.ReadCharsToStr(30, fs);
            m_UserInfo.VelviBex_Edition = blog.ReadCharsToStr(1, fs);
            m_UserInfo.VelviBex_Build = blog.ReadCharsToStr(2, fs);
            m_UserInfo.HiUtil_Ver = blog.ReadCharsToStr(10, fs);
            m_UserInfo.VelviBex_UserName = blog.ReadCharsToStr(40, fs);
            m_UserInfo.Customer_Name = blog.ReadCharsToStr(20, fs);
            m_UserInfo.Location = blog.ReadCharsToStr(20, fs);
            m_UserInfo.Country = blog.ReadCharsToStr(20, fs);
            m_UserInfo.City = blog.ReadCharsToStr(20, fs);
            m_UserInfo.Failedat = blog.ReadCharsToStr(20, fs);
            m_UserInfo.Tester_Name = blog.ReadCharsToStr(20, fs);
        }

        /// <summary>Form1.SaveBinaryLogTotalResult.</summary>
        private void DecodeTotalResult(BinaryLogFile blog, Stream fs)
        {
            m_Result.ErrCode = blog.ReadByte(fs);
            // The unsigned value is cast to int, so values above int.MaxValue turn negative.
            m_Result.ErrCodeL10_main = (int)blog.ReadUInt32(fs);
            m_Result.ErrCodeL10_sub = blog.ReadCharsToStr(10, fs);
            m_Result.ErrCodeL10_Message = blog.ReadCharsToStr(42, fs);
            m_Result.ErrMessage = blog.ReadCharsToStr(42, fs);
            m_Result.AttributeMessage = blog.ReadCharsToStr(42, fs);
            m_Result.CategoryMessage = blog.ReadCharsToStr(42, fs);
            m_Result.TestStartTime = blog.ReadDateTime(fs);
            m_Result.TestEndTime = blog.ReadDateTime(fs);
            m_Result.TestPortNumber = blog.ReadByte(fs);
            m_Result.TestMode = blog.ReadByte(fs).ToString();      // test mode number, as Form1 keeps it
            m_Result.ScriptName = blog.ReadCharsToStr(50, fs);
            m_Result.ScriptFileName = blog.ReadCharsToStr(50, fs);
            m_Result.ErrCodeOption = blog.ReadCharsToStr(5, fs);
            // A 32-bit count, then that many 16-bit codes; the list is replaced, not appended to.
            uint uiCount = blog.ReadUInt32(fs);
            m_Result.ErrCodeList = new ArrayList();
            for (uint i = 0; i < uiCount; i++)
            {
                m_Result.ErrCodeList.Add(blog.ReadUInt16(fs));
            }
            m_Result.ErrorStepCode = blog.ReadUInt16(fs);
            m_Result.TestName = blog.ReadCharsToStr(50, fs);
            m_Result.ErrCodeL10_Std = blog.ReadCharsToStr(10, fs);
            m_Result.ErrCodeL10_Std_Msg = blog.ReadCharsToStr(50, fs);
            m_Result.OptionErrStepName = blog.ReadCharsToStr(100, fs);
            // Keeps the step result's times equal to the total result's.
            m_StepResult.TestStartTime = m_Result.TestStartTime;
            m_StepResult.TestEndTime = m_Result.TestEndTime;
        }

        /// <summary>Form1.SaveBinaryLogHddinfo.</summary>
        private void DecodeHddinfo(BinaryLogFile blog, Stream fs)
        {
            m_Hddinfo.ProductType = blog.ReadByte(fs);
            m_Hddinfo.ModelName = blog.ReadCharsToStr(40, fs);
            m_Hddinfo.ModelType = blog.ReadUInt16(fs);
            m_Hddinfo.FirmwareGeneration = blog.ReadByte(fs);
            m_Hddinfo.iDataAreaFomat = blog.ReadUInt16(fs);
            m_Hddinfo.SerialNo = blog.ReadCharsToStr(20, fs);
            m_Hddinfo.PartNumber = blog.ReadCharsToStr(10, fs);
            m_Hddinfo.MfgDate = blog.ReadCharsToStr(20, fs);
            m_Hddinfo.FWRev = blog.ReadCharsToStr(10, fs);
            m_Hddinfo.SMARTSupport = blog.ReadByte(fs);
            m_Hddinfo.SecurityLockedFlag = blog.ReadByte(fs);
            m_Hddinfo.MaxLBA = blog.ReadUInt64(fs);
            m_Hddinfo.PowerOnHours = blog.ReadUInt64(fs);
            m_Hddinfo.PowerOnSec = blog.ReadUInt16(fs);
            m_Hddinfo.Capacity = blog.ReadCharsToStr(15, fs);
            m_Hddinfo.BlockLen = blog.ReadUInt32(fs);
            m_Hddinfo.PORError = blog.ReadUInt16(fs);
            m_Hddinfo.PORLba = blog.ReadUInt32(fs);
            m_Hddinfo.Category = blog.ReadUInt16(fs);
            m_Hddinfo.blDisableDataReg = blog.ReadBool(fs);
            m_Hddinfo.Over48BitLBAFlag = blog.ReadBool(fs);
            m_Hddinfo.SMARTMode = blog.ReadByte(fs);
            m_Hddinfo.blLookahead = blog.ReadBool(fs);
            m_Hddinfo.blWriteCache = blog.ReadBool(fs);
            m_Hddinfo.blErrorLogging = blog.ReadBool(fs);
            m_Hddinfo.blAutoReassign = blog.ReadBool(fs);
            m_Hddinfo.MfgDate_Serial = blog.ReadCharsToStr(6, fs);
            m_Hddinfo.TrueFWRev = blog.ReadCharsToStr(8, fs);
            m_Hddinfo.blReadLongExt = blog.ReadBool(fs);
            m_Hddinfo.bDisableErrLog = blog.ReadByte(fs);
            m_Hddinfo.striVDR = blog.ReadCharsToStr(4, fs);
            m_Hddinfo.bSecurebit = blog.ReadByte(fs);
            m_Hddinfo.bSATASpeed = blog.ReadByte(fs);
            m_Hddinfo.CustomerSN = blog.ReadCharsToStr(22, fs);
            m_Hddinfo.uiMASequenceNumber = blog.ReadUInt32(fs);
            // The host ID and the key are each preceded by their byte length as a 32-bit value.
            m_Hddinfo.bMAHostID = blog.ReadBytes((int)blog.ReadUInt32(fs), fs);
            m_Hddinfo.bMASeKey = blog.ReadBytes((int)blog.ReadUInt32(fs), fs);
        }

        /// <summary>Form1.SaveBinaryLogBarcode.</summary>
        private void DecodeBarCode(BinaryLogFile blog, Stream fs)
        {
            // A fresh 36-slot list means slots this record never writes (0, 1, 9, 13, 33, 35) stay
            // empty instead of keeping values from an earlier record.
            m_BarCode = NewBarCode();
            // Slots are filled in the order Form1 writes them, not by index. Each slot in iFirst
            // takes the width at the same position in iFirstLen, so the two arrays must keep the
            // same length and order; a shift in either misaligns every later read.
            int[] iFirst = { 26, 31, 3, 27, 2, 29, 28, 25, 22, 19, 21, 20, 12, 30, 23, 18 };
            int[] iFirstLen = { 8, 8, 30, 20, 30, 7, 20, 20, 8, 70, 3, 8, 70, 10, 20, 20 };
            for (int i = 0; i < iFirst.Length; i++)
            {
                m_BarCode[iFirst[i]] = blog.ReadCharsToStr(iFirstLen[i], fs).Trim();
            }
            // Slots 4 and 7 use ReadStr rather than a fixed character count; the fixed widths
            // around them must still match Form1's layout.
            m_BarCode[4] = blog.ReadStr(fs).Trim();
            m_BarCode[5] = blog.ReadCharsToStr(20, fs).Trim();
            m_BarCode[6] = blog.ReadCharsToStr(20, fs).Trim();
            m_BarCode[24] = blog.ReadCharsToStr(30, fs).Trim();
            m_BarCode[7] = blog.ReadStr(fs).Trim();
            int[] iLast = { 10, 11, 14, 15, 16, 17, 32 };
            int[] iLastLen = { 10, 2, 20, 20, 30, 20, 30 };
            for (int i = 0; i < iLast.Length; i++)
            {
                m_BarCode[iLast[i]] = blog.ReadCharsToStr(iLastLen[i], fs).Trim();
            }
            // Read only to advance the stream; dropping these two reads would put the wrong text
            // in slots 8 and 34.
            blog.ReadCharsToStr(30, fs);                            // test PC IP
            blog.ReadCharsToStr(40, fs);                            // test PC MAC
            m_BarCode[8] = blog.ReadCharsToStr(30, fs).Trim();
            m_BarCode[34] = blog.ReadCharsToStr(30, fs).Trim();
        }

        /// <summary>
        /// The head of the text log: version, total result, disposition and drive information,
        /// as Form1 writes them at the end of a test.
        /// </summary>
        public StringBuilder GetHeaderLog(HDDInfoStruct hddinfo, ResultStruct rslt, UserInfoStruct userInfo, BarcodeContsClass barCode)
        {
            StringBuilder sb = new StringBuilder();
            // A null list becomes 36 empty slots, and a shorter one is padded, so the log writers
            // can index slots 0 to 35; padding adds to the caller's list.
            if (barCode == null)
            {
                barCode = NewBarCode();
            }
            while (barCode.Count < BARCODE_SLOTS)
            {
                barCode.Add("");
            }
            sb.Append(LogFile.CopyLight(userInfo.VelviBex_Ver + userInfo.VelviBex_Edition + "-" + userInfo.VelviBex_Build, userInfo.HiUtil_Ver, SecurityLevel));
            // Both must run before the total result and disposition lines, which use the
            // classification and L1Disposition they set.
            SetClassificationMsg(ref rslt);
            SetDisposition(hddinfo, ref rslt);
            // Level 5 and up writes the total result with barcodes, 1 to 4 the standard one, 0 or
            // below none.
            if (SecurityLevel >= 5)
            {
                sb.Append(LogFile.BarTotalResult(hddinfo, rslt, barCode));
            }
            else if (SecurityLevel > 0)
            {
                sb.Append(LogFile.BarTotalResultSTD(hddinfo, rslt));
            }
            sb.Append("    +-------------------------------------------------------------------------------------+\r\n");
            sb.Append("    |" + PartialString.Align("DISPOSITION", 85) + "|\r\n");
            sb.Append("    +-------------------------------------------------------------------------------------+\r\n");
            sb.Append("                   ********************************************************\r\n");
            // Prefixing "" gives a string even when L1Disposition is null; 54 characters plus two
            // asterisks match the 56-star rows.
            sb.Append("                   *" + PartialString.Align(("" + rslt.L1Disposition).Trim(), 54) + "*\r\n");
            sb.Append("                   ********************************************************\r\n");
            sb.Append("\r\n");
            // The cast keeps the low 16 bits: a main code of 70000 is passed as 4464.
            sb.Append(LogFile.Header(rslt.TestPortNumber, ref hddinfo, ref barCode, ref userInfo, rslt.TestStartTime, SecurityLevel, (ushort)rslt.ErrCodeL10_main));
            return sb;
        }
    }
}
