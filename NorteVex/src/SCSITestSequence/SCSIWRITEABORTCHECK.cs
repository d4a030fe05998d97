/*
 * Runs the write-abort check step as a fixed skip: it records a "does not support this drive"
 * message, a failed result, a stop flag and the AbortCheck_Skip code, then saves a binary log
 * record. SaveBinaryLog and DecodeBinFile write and read the same fields in the same order, so a
 * change to one must be matched in the other. The decoded message is read back through
 * GetWriteAbortCheckLog.
 */
using System;
using NorteVex;
using NorteVex.Common;
using VelviBex;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// Summary description for SCSIWRITEABORTCHECK.
	/// </summary>
	public class SCSIWriteAbortCheck : SCSITests
	{
		/// <summary>
		/// Filled only by DecodeBinFile, so it stays empty on a live run.
		/// </summary>
		string sMessage = "";

		public SCSIWriteAbortCheck(AspiIO aiTest, PortInfo piSCSI, 
									HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo	= Hdd_info;

			InitParam();

			m_StepResult.StepNumber				= (byte)OptionStepNumberForSrv.WriteAbortCheck;			// 0x40:64(StepNo for WriteAbortCheck)
            m_StepResult.ErrCodeOption = (m_StepResult.StepNumber).ToString("X2");
		}

		/// <summary>
		/// Calls InitParam but sets no port, and SaveBinaryLog reads the port number.
		/// </summary>
		public SCSIWriteAbortCheck()
		{
            InitParam();
		}

		public override double GetProgress()
		{
			double	TempProg;
			lock(this)
			{
				TempProg	= m_Progress;
			}
			return TempProg;
		}

        public override int RunThread()
        {
            return ExcuteWriteAbortCheck();
        }

		/// <summary>
		/// Always returns 0. The step outcome is RSLT_STEP_FAILED in m_iRsltCode, and TestStopFlag
		/// 0x01 stops the sequence.
		/// </summary>
		public int ExcuteWriteAbortCheck()
		{
			m_Progress = 0;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrorStepCode = (uint)MassProdErrCode.WriteAbort;		//Error-Check
            m_StepResult.ErrCodeList = new System.Collections.ArrayList();

            m_strErrMsg.Append("      This step does not support this drive.\r\n");
            m_Progress = 50;

            m_StepResult.TestStopFlag = 0x01;   // Test is terminated.
                                                // This is nessesarily step.

            m_iRsltCode = StepCommon.RSLT_STEP_FAILED;
            // Appends AbortCheck_Skip as two hex digits after the step number that the constructor
            // put in ErrCodeOption.
            m_StepResult.ErrCodeOption += ((byte)MassProdErrCode.AbortCheck_Skip).ToString("X2");
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();

            m_Progress = 100;

			return 0;
		}


        /// <summary>
        /// Opens the port's log file and writes a header. It then writes the step name in
        /// STEP_NAME_LEN characters, the result byte, the 16-bit error code, the stop flag, both
        /// timestamps and the message in a 50-character field.
        /// </summary>
        public override void SaveBinaryLog()
        {
            BinaryLogFile binLog = new BinaryLogFile();
            int iFileFlg = m_piSCSI.bPortNum;	//pi.bPortNum
            System.IO.FileStream fs = (System.IO.FileStream)binLog.Open(m_Hddinfo,
                                (int)m_piSCSI.bPortNum, true);

            binLog.SaveLogHeader(110, (uint)MassProdErrCode.WriteAbort, 0, 110, fs);
            binLog.WriteStrToChars(m_StepNameDisplay, BinaryLogFile.STEP_NAME_LEN, fs);
            binLog.WriteByte((byte)m_iRsltCode, fs);
            binLog.WriteUInt16((UInt16)m_StepResult.ErrCode, fs);
            binLog.WriteByte(m_StepResult.TestStopFlag, fs);
            {
                binLog.WriteDateTime(m_StepResult.TestStartTime, fs);
                binLog.WriteDateTime(m_StepResult.TestEndTime, fs);
            }

            string szMsgLine = "      This step does not support this drive.\r\n";
            binLog.WriteStrToChars(szMsgLine, 50, fs);
            fs.Close();
        }

        public override uint DecodeBinFile(System.IO.FileStream fs,
                                            uint uiSizeAll, uint uiRev,
                                            uint uiSizeHead, uint uiOrig)
        {
            uint RtnInt = 0;
            BinaryLogFile binLog = new BinaryLogFile();

            // Reads nothing and returns 1 when fewer than uiSizeAll bytes remain; otherwise it
            // reads the fields in the order SaveBinaryLog wrote them.
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                m_StepNameDisplay = binLog.ReadCharsToStr(BinaryLogFile.STEP_NAME_LEN, fs);
                m_iRsltCode = binLog.ReadByte(fs);
                m_StepResult.ErrCode = binLog.ReadUInt16(fs);
                m_StepResult.TestStopFlag = binLog.ReadByte(fs);

                {
                    m_StepResult.TestStartTime = binLog.ReadDateTime(fs);
                    m_StepResult.TestEndTime = binLog.ReadDateTime(fs);
                }

                sMessage = binLog.ReadCharsToStr(50, fs);
            }
            else
            {
                RtnInt = 1;
            }

            return RtnInt;
        }

        public string GetWriteAbortCheckLog()
        {
            return sMessage;
        }
	}
}
