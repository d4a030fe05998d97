/*
 * Turns a per-port flag copied from the GUI into a pass or fail result for the head BER step, logs
 * the outcome as text and as a binary record, and can read that record back. The constructor must
 * run first, because it puts the step number into ErrCodeOption, which the failure path then
 * extends. SetParameters must run before ExcuteCheckHeadBER, which is reached through RunThread,
 * because the flag it copies decides the outcome. SaveBinaryLog and DecodeBinFile share one field
 * order, so a change to either must be made to both.
 */
namespace NorteVex.ATATestSequence
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text;
    using NorteVex.Common;
    using NorteVex.GUI;
    using NorteVexDirectIO;

    public class CheckHeadBER : ATATests
    {
        /// <summary>
        /// Result code, 3 when the BER flag is set and 1 otherwise; it is written as one byte to
        /// the binary log and copied to m_iRsltCode.
        /// </summary>
        private int rslt;
        public uint uiResultStatus;
        /// <summary>
        /// Copied from Form1.bHeadBERCheck; only the value 1 counts as a failure, and any other
        /// value passes.
        /// </summary>
        private byte m_HeadBERCheck;

        public CheckHeadBER()
        {
        }

        public CheckHeadBER(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
            this.m_StepResult.StepNumber = (byte)OptionStepNumber.OptionCheckHeadBER;
            // Two hex digits of the step number; ExcuteCheckHeadBER either appends two more digits
            // or replaces the whole string.
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
        }

        public override double GetProgress()
        {
            double progress;
            // Progress is read under the object's lock so a monitoring thread gets a consistent
            // value while the step runs.
            lock (this)
            {
                progress = this.m_Progress;
            }
            return progress;
        }

        public override int RunThread()
        {
            return this.ExcuteCheckHeadBER();
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Port numbers are treated as 1-based, so port 1 reads element 0. Port 0 leaves the
            // flag at its previous value, which is 0 on a new object.
            if (this.m_ptAtaIO.bPortNum != 0)
            {
                this.m_HeadBERCheck = Form1.bHeadBERCheck[this.m_ptAtaIO.bPortNum - 1];
            }
        }

        /// <summary>
        /// Always returns 0; the pass or fail outcome is passed out through m_iRsltCode, which is
        /// set last, after the binary log has been written.
        /// </summary>
        public int ExcuteCheckHeadBER()
        {
            int returnCode = 0;
            this.m_StepResult.ErrorStepCode = 0xF001;
            this.m_StepResult.ErrCodeL10_main = 0;
            if (this.m_HeadBERCheck == 1)
            {
                this.rslt = 3;
                this.m_StepResult.TestStopFlag = 0x11;
                // Appends two hex digits to the step-number string, e.g. "1A" would become "1AE0",
                // which SaveBinaryLog then parses as the 16-bit value 0x1AE0.
                this.m_StepResult.ErrCodeOption += 0xe0.ToString("X2");
            }
            else
            {
                this.rslt = 1;
                // A pass replaces the step number with "0000", so it logs 0 as the option error
                // code.
                this.m_StepResult.ErrCodeOption = 0.ToString("X4");
            }
            this.m_strErrMsg.Append(this.GetHeadBERErrorLog());
            this.m_Progress = 1.0;
            this.m_StepResult.TestEndTime = DateTime.Now;
            // Must come after TestEndTime is set, because the log records both the start and end
            // times.
            this.SaveBinaryLog();
            this.m_iRsltCode = this.rslt;
            return returnCode;
        }

        public StringBuilder GetHeadBERErrorLog()
        {
            StringBuilder builder = new StringBuilder();
            if (this.m_HeadBERCheck == 1)
            {
                builder.Append("      BER Count Failure." + System.Environment.NewLine);
            }
            return builder;
        }

        public override void SaveBinaryLog()
        {
            uint revision = 0;
            BinaryLogFile file = new BinaryLogFile();
            // Each record is appended to the file; position marks where this step's record starts,
            // so both sizes can be measured from it.
            System.IO.FileStream fs = (System.IO.FileStream) file.Open(this.m_Hddinfo, this.m_ptAtaIO.bPortNum, true);
            long position = fs.Position;
            long sizeAll = 0L;
            long sizeHead = 0x10L;
            // Writes a placeholder header with total size 0 and a 16-byte head size; both values
            // are rewritten at the end, once the real sizes are known.
            file.SaveLogHeader((uint) sizeAll, (uint)OriginaterCode.CheckHeadBER, revision, (uint) sizeHead, fs);
            file.WriteByte(this.m_Status, fs);
            file.WriteByte(this.m_StepResult.TestStopFlag, fs);
            file.WriteDateTime(this.m_StepResult.TestStartTime, fs);
            file.WriteDateTime(this.m_StepResult.TestEndTime, fs);
            file.WriteByte((byte) this.rslt, fs);
            // Parses the hex string left by ExcuteCheckHeadBER back into a number, e.g. "0000"
            // gives 0.
            ushort errCodeOption = Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 0x10);
            file.WriteUInt16(errCodeOption, fs);
            file.WriteUInt32(this.uiResultStatus, fs);
            file.WriteByte(this.m_HeadBERCheck, fs);
            file.WriteStrToChars(this.m_StepNameDisplay, 30, fs);
            // The head size covers the header plus the fixed fields above, measured from the start
            // of the record.
            sizeHead = fs.Position - position;
            // The command count is written before the entries so DecodeBinFile knows how many
            // entries to read.
            file.WriteUInt32((uint) this.m_alCommandLIst.Count, fs);
            for (int i = 0; i < this.m_alCommandLIst.Count; i++)
            {
                byte[,] res = (byte[,]) this.m_alCommandLIst[i];
                file.WriteByteOfTwoDimensions(res, fs);
            }
            sizeAll = fs.Position - position;
            // Rewrites the header with the real sizes; sizeAll counts the header, the fixed fields
            // and every command entry.
            file.SaveLogHeaderUpDate((uint) sizeAll, (uint)OriginaterCode.CheckHeadBER, revision, (uint) sizeHead, fs);
            fs.Close();
        }

        /// <summary>
        /// Reads the fields back in the order SaveBinaryLog wrote them after the header. Returns 1
        /// without reading anything when fewer than uiSizeAll bytes remain, and 0 otherwise.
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
                // The stored result byte is restored into m_iRsltCode, not rslt.
                this.m_iRsltCode = file.ReadByte(fs);
                ushort errCodeOption = file.ReadUInt16(fs);
                // Reformatted as four hex digits, so a stored 0 becomes "0000".
                this.m_StepResult.ErrCodeOption = errCodeOption.ToString("X4");
                this.uiResultStatus = file.ReadUInt32(fs);
                this.m_HeadBERCheck = file.ReadByte(fs);
                this.m_StepNameDisplay = file.ReadCharsToStr(30, fs);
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
