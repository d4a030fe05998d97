using System;
using System.IO;
using System.Text;
using NorteVex.Common;

namespace NorteVex.HDDTestSequence
{
    /// <summary>
    /// Result check record (0xF090). Written when a JUDGERST item of the script judges the
    /// results of the earlier steps as failed: the sequence stops there, and this step puts the
    /// stop into the port's text log and binary log.
    /// </summary>
    public class ResultCheck : HDDTests
    {
        /// <summary>
        /// The same code is written into the step result and into both binary log header calls, so
        /// the step and its record carry one code.
        /// </summary>
        private const uint RESULT_CHECK_LOG_CODE = 0xF090;
        private const uint RESULT_CHECK_LOG_REV = 1;
        /// <summary>Stop flag that ends the sequence.</summary>
        private const byte STOP_SEQUENCE = 0x11;

        private int m_iPortNo;

        /// <summary>
        /// Leaves port, times and stop flag at the InitParam values until DecodeBinFile fills them
        /// from a record.
        /// </summary>
        public ResultCheck()
        {
            InitParam();
        }

        public ResultCheck(HDDInfoStruct hddInfo, int portNo)
        {
            InitParam();
            m_Hddinfo = hddInfo;
            m_iPortNo = portNo;
            m_StepResult.ErrorStepCode = RESULT_CHECK_LOG_CODE;
            m_StepResult.TestStartTime = DateTime.Now;
            // The stop has no duration, so start and end are the same moment, and the log's
            // TimeStamp line prints it.
            m_StepResult.TestEndTime = m_StepResult.TestStartTime;
            m_StepResult.TestStopFlag = STOP_SEQUENCE;
            m_Status = 1;
            // DecodeBinFile sets the same result code 3, so a decoded record reports the same
            // result as a live one.
            m_iRsltCode = 3;
        }

        /// <summary>The text that the log and the binary log viewer show for the stop.</summary>
        public string GetResultCheckLog()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("                         << Result Check >>\r\n");
            sb.Append("      The results of the test steps were judged as failed. The test was stopped.\r\n");
            sb.Append("      TimeStamp : " + string.Format("{0:MM/dd/yyyy HH:mm:ss}", m_StepResult.TestEndTime) + "\r\n");
            return sb.ToString();
        }

        public void SaveTextLog(ref PortStatusStruct port_sts)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetResultCheckLog());
            sb.Append(" ==============================================================================================\r\n");
            LogFile.SaveLog(ref port_sts.SaveFilePath, ref sb);
        }

        public override void SaveBinaryLog()
        {
            BinaryLogFile blog = new BinaryLogFile();
            Stream fs = blog.Open(m_Hddinfo, m_iPortNo, true);
            // The start position is kept so the header can be rewritten with the record size once
            // the payload is written.
            long lStart = fs.Position;
            blog.SaveLogHeader(0, RESULT_CHECK_LOG_CODE, RESULT_CHECK_LOG_REV, 0, fs);
            blog.WriteByte(m_Status, fs);
            blog.WriteByte(m_StepResult.TestStopFlag, fs);
            // Only the low 8 bits of the port number are stored, and DecodeBinFile reads it back
            // as one byte.
            blog.WriteByte((byte)m_iPortNo, fs);
            blog.WriteDateTime(m_StepResult.TestEndTime, fs);
            // The size is measured from the header start, so it covers the header as well as the
            // three bytes and the timestamp.
            uint uiSize = (uint)(fs.Position - lStart);
            blog.SaveLogHeaderUpDate(uiSize, RESULT_CHECK_LOG_CODE, RESULT_CHECK_LOG_REV, uiSize, fs);
            fs.Close();
        }

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            BinaryLogFile blog = new BinaryLogFile();
            // At least 11 bytes must remain for the payload; with fewer, 1 is returned and no
            // field is changed.
            if (fs.Length - fs.Position < 11)
            {
                return 1;
            }
            m_Status = blog.ReadByte(fs);
            m_StepResult.TestStopFlag = blog.ReadByte(fs);
            m_iPortNo = blog.ReadByte(fs);
            m_StepResult.TestEndTime = blog.ReadDateTime(fs);
            // The record holds one time only, so start is set equal to end, as the constructor
            // does.
            m_StepResult.TestStartTime = m_StepResult.TestEndTime;
            m_iRsltCode = 3;
            return 0;
        }
    }
}
