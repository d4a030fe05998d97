/*
 * Decides whether a drive should be stopped by looking up part of its serial number in a text file
 * whose path comes from the GUI. It records the outcome as text and as a binary log record that
 * DecodeBinFile can read back. SetParameters captures the path and file name; ExcuteScreening,
 * reached through RunThread, checks the file, calls CheckSerialList, writes the log and sets
 * m_iRsltCode last. A missing list file passes the drive rather than failing it. SaveBinaryLog and
 * DecodeBinFile must keep the same field order.
 */
namespace NorteVex.ATATestSequence
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using NorteVex.Common;
    using NorteVex.GUI;
    using NorteVexDirectIO;

    /// <summary>
    /// Test step that fails a drive when its serial number appears in the list file at
    /// sTelreraScreeningPath. uiResultStatus holds SERIAL_MATCH, SERIAL_UNMATCH or FILE_NOT_FOUND.
    /// </summary>
    public sealed class TelreraScreening : ATATests
    {
        /// <summary>
        /// 3 when the serial matches and 1 for no match or a missing list; written as one byte to
        /// the log.
        /// </summary>
        private int rslt;
        public uint uiResultStatus;
        public string strListPath = "";
        /// <summary>
        /// Only the file's name, without its directory, kept for the binary log; it stays empty if
        /// the file was absent when SetParameters ran.
        /// </summary>
        public string strListFileName = "";
        public const uint SERIAL_MATCH = 1;
        public const uint SERIAL_UNMATCH = 2;
        public const uint FILE_NOT_FOUND = 3;

        public TelreraScreening()
        {
        }

        public TelreraScreening(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
            this.m_StepResult.StepNumber = (byte)OptionStepNumber.TelreraScreening;
            // Starts as the two-digit step number; a match appends two hex digits, and the other
            // outcomes replace it with "0000".
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
        }

        public override double GetProgress()
        {
            double progress;
            // Progress is read under the object's lock so a monitoring thread gets a consistent
            // value.
            lock (this)
            {
                progress = this.m_Progress;
            }
            return progress;
        }

        public override int RunThread()
        {
            return this.ExcuteScreening();
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            this.strListPath = Form1.sTelreraScreeningPath;
            // The path is stored even when the file does not exist, because existence is checked
            // again in ExcuteScreening.
            FileInfo info = new FileInfo(this.strListPath);
            if (info.Exists)
            {
                this.strListFileName = info.Name;
            }
        }

        /// <summary>
        /// Returns 0 in every branch; the outcome is passed out through m_iRsltCode and
        /// uiResultStatus.
        /// </summary>
        public int ExcuteScreening()
        {
            int returnCode = 0;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.TelreraScreening;
            this.m_StepResult.ErrCodeL10_main = 0;
            // Checked at run time, so a file created or removed after SetParameters is judged by
            // its state at this point.
            if (File.Exists(this.strListPath))
            {
                if (this.CheckSerialList())
                {
                    this.rslt = 3;
                    this.m_StepResult.TestStopFlag = 0x11;
                    // For example, a step-number string "2B" would become "2B80", which is later
                    // parsed as 0x2B80.
                    this.m_StepResult.ErrCodeOption += 0x80.ToString("X2");
                    this.uiResultStatus = SERIAL_MATCH;
                }
                else
                {
                    this.rslt = 1;
                    this.uiResultStatus = SERIAL_UNMATCH;
                    this.m_StepResult.ErrCodeOption = 0.ToString("X4");
                }
            }
            else
            {
                // A missing list counts as a pass, but uiResultStatus keeps FILE_NOT_FOUND so the
                // log can tell it apart from a real non-match.
                this.rslt = 1;
                this.uiResultStatus = FILE_NOT_FOUND;
                this.m_StepResult.ErrCodeOption = 0.ToString("X4");
            }
            this.m_strErrMsg.Append(this.GetTelreraScreeningLog());
            this.m_Progress = 1.0;
            this.m_StepResult.TestEndTime = DateTime.Now;
            this.SaveBinaryLog();
            this.m_iRsltCode = this.rslt;
            return returnCode;
        }

        /// <summary>
        /// Scans the list line by line and stops at the first match; an empty file returns false.
        /// Lines are compared exactly, with no trimming, and only lines eight characters long can
        /// match.
        /// </summary>
        public bool CheckSerialList()
        {
            bool found = false;
            using (StreamReader reader = new StreamReader(this.strListPath, Encoding.Default))
            {
                string line = "";
                while (reader.Peek() != -1)
                {
                    line = reader.ReadLine();
                    // The serial is left-padded with spaces to 14 characters and characters 6 to
                    // 13 are taken: "ABCDEFGHIJKL" gets two leading spaces and yields "EFGHIJKL".
                    // For serials of up to 14 characters this is the last eight characters; longer
                    // serials get no padding, so a slice from their middle is taken.
                    if ((line.Length == 8) && (line == this.m_Hddinfo.SerialNo.PadLeft(14, ' ').Substring(6, 8)))
                    {
                        found = true;
                        break;
                    }
                }
                reader.Close();
            }
            return found;
        }

        /// <summary>
        /// Only a match produces a message; no match and a missing file both return an empty
        /// builder.
        /// </summary>
        public StringBuilder GetTelreraScreeningLog()
        {
            StringBuilder builder = new StringBuilder();
            switch (this.uiResultStatus)
            {
                case SERIAL_MATCH:
                    builder.Append("      Serial number found in screening list." + System.Environment.NewLine);
                    break;
            }
            return builder;
        }

        public override void SaveBinaryLog()
        {
            uint revision = 0;
            BinaryLogFile file = new BinaryLogFile();
            System.IO.FileStream fs = (System.IO.FileStream) file.Open(this.m_Hddinfo, this.m_ptAtaIO.bPortNum, true);
            long position = fs.Position;
            long sizeAll = 0L;
            long sizeHead = 0x10L;
            // Writes a placeholder header with total size 0 and a 16-byte head size; both are
            // rewritten once the real sizes are known.
            file.SaveLogHeader((uint) sizeAll, (uint)OriginaterCode.TelreraScreening, revision, (uint) sizeHead, fs);
            file.WriteByte(this.m_Status, fs);
            file.WriteByte(this.m_StepResult.TestStopFlag, fs);
            file.WriteDateTime(this.m_StepResult.TestStartTime, fs);
            file.WriteDateTime(this.m_StepResult.TestEndTime, fs);
            file.WriteByte((byte) this.rslt, fs);
            ushort errCodeOption = Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 0x10);
            file.WriteUInt16(errCodeOption, fs);
            file.WriteUInt32(this.uiResultStatus, fs);
            // The step name and the list file name each fill a fixed 30-character field, and
            // DecodeBinFile reads them in this order.
            file.WriteStrToChars(this.m_StepNameDisplay, 30, fs);
            file.WriteStrToChars(this.strListFileName, 30, fs);
            // The head size covers the header plus the fixed fields, measured from the start of
            // the record.
            sizeHead = fs.Position - position;
            file.WriteUInt32((uint) this.m_alCommandLIst.Count, fs);
            for (int i = 0; i < this.m_alCommandLIst.Count; i++)
            {
                byte[,] res = (byte[,]) this.m_alCommandLIst[i];
                file.WriteByteOfTwoDimensions(res, fs);
            }
            sizeAll = fs.Position - position;
            // Rewrites the header with the measured total size and head size.
            file.SaveLogHeaderUpDate((uint) sizeAll, (uint)OriginaterCode.TelreraScreening, revision, (uint) sizeHead, fs);
            fs.Close();
        }

        /// <summary>
        /// Reads the fields back in SaveBinaryLog's order after the header. Returns 1 without
        /// reading anything when fewer than uiSizeAll bytes remain, and 0 otherwise.
        /// </summary>
        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint result = 0;
            BinaryLogFile file = new BinaryLogFile();
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                this.m_Status = file.ReadByte(fs);
                this.m_StepResult.TestStopFlag = file.ReadByte(fs);
                this.m_StepResult.TestStartTime = file.ReadDateTime(fs);
                this.m_StepResult.TestEndTime = file.ReadDateTime(fs);
                this.m_iRsltCode = file.ReadByte(fs);
                ushort errCodeOption = file.ReadUInt16(fs);
                this.m_StepResult.ErrCodeOption = errCodeOption.ToString("X4");
                // Restores which of SERIAL_MATCH, SERIAL_UNMATCH or FILE_NOT_FOUND applied when
                // the record was written.
                this.uiResultStatus = file.ReadUInt32(fs);
                this.m_StepNameDisplay = file.ReadCharsToStr(30, fs);
                this.strListFileName = file.ReadCharsToStr(30, fs);
                int commandCount = (int) file.ReadUInt32(fs);
                for (int i = 0; i < commandCount; i++)
                {
                    byte[,] item = file.ReadByteOfTwoDimensions(fs);
                    // Entries are appended to whatever m_alCommandLIst already holds.
                    this.m_alCommandLIst.Add(item);
                }
            }
            else
            {
                result = 1;
            }
            return result;
        }
    }
}
