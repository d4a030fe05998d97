/*
 * Checks the drive's recorded high and low temperatures against an upper and lower limit.
 * ExcuteCheckTemperature sets uiResultStatus to 3 when either reading is above Criteria_TempHigh
 * and to 4 when either is below Criteria_TempLow. It then builds the result text, sets the result
 * code, stop flag and error code, and appends a binary log record through SaveBinaryLog.
 * DecodeBinFile reads that record back in the same order. SetParameters should run before
 * RunThread, because both limits start at 0 and any temperature above 0 would then fail.
 */
using System;
using System.Text;
using System.Windows.Forms;

using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
	public class CheckTemperatureTest : ATATests
	{
		/// <summary>
		/// 1 for pass and 3 for either failure; written to the log as one byte and copied to
		/// m_iRsltCode.
		/// </summary>
		protected int rslt = 0;

		/// <summary>
		/// 0 is pass, 3 is too hot and 4 is too cold; it is cleared at the start of each run and
		/// logged as four bytes.
		/// </summary>
		public uint uiResultStatus = 0;
		
		// Common Field
		public short Criteria_TempHigh = 0;		// Criteria
		public short Criteria_TempLow = 0;		// Criteria
		public CheckTemperatureTest() { }
		public CheckTemperatureTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;

			InitParam();
			this.m_StepResult.StepNumber = (byte)OptionStepNumber.TemperatureCheck;
			// Seeds the error code with the two-digit hex step number, to which a failure appends
			// two more digits.
			this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
		}
		
		#region ATATests abstract-function
		public override int RunThread()
		{
			return ExcuteCheckTemperature();
		}
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			// Only the low 16 bits are kept and are reinterpreted as signed, so 60 stays 60 and
			// 0xFFF6 becomes -10.
			this.Criteria_TempHigh = (Int16)(Convert.ToUInt64(TestCondition.Spec1) & 0xFFFF);
			this.Criteria_TempLow = (Int16)(Convert.ToUInt64(TestCondition.Spec2) & 0xFFFF);
		}
		#endregion

        #region CheckTemperature Inspect
        // INS_FC_CheckTemperature
        public virtual int ExcuteCheckTemperature()
        {
            // Cleared first because CheckTemperatureOver only writes failure values.
            this.uiResultStatus = 0;

            this.CheckTemperatureOver();

            // The result text is appended to m_strErrMsg_STD, and that combined builder is then
            // appended to m_strErrMsg.
            this.m_strErrMsg.Append(this.m_strErrMsg_STD.Append(this.GetCheckResultMessage(this.uiResultStatus)));

            // for SRAOT FC Error code
            switch (this.uiResultStatus)
            {
                case 0:     // success
                    rslt = 1;
                    // Pass replaces the whole error code with "0000" and leaves TestStopFlag as it
                    // was.
                    m_StepResult.ErrCodeOption = ((UInt16)0x0000).ToString("X4");
                    break;
                case 3:     // temperature high
                    rslt = 3;
                    m_StepResult.ErrCodeOption += ((byte)0xE0).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    break;
                case 4:     // temperature low
                    rslt = 3;
                    // Both the high and low cases append E0, so the error code alone cannot tell
                    // them apart; the logged uiResultStatus can.
                    m_StepResult.ErrCodeOption += ((byte)0xE0).ToString("X2");
                    m_StepResult.TestStopFlag = 0x11;
                    break;
                default:
                    rslt = 3;
                    // Any other status gets the generic suffix EF.
                    this.m_StepResult.ErrCodeOption += ((byte)0xEF).ToString("X2");
                    this.m_StepResult.TestStopFlag = 0x11;
                    break;
            }
            this.m_Progress = 1;
            // Stamped before SaveBinaryLog because the log stores the end time.
            this.m_StepResult.TestEndTime = DateTime.Now;
            this.SaveBinaryLog();

            this.m_iRsltCode = rslt;

            // Always returns 0; callers read pass or fail from m_iRsltCode.
            return 0;
        }

        public void CheckTemperatureOver()
        {
            // Both readings are tested against the upper limit, and this test runs first, so it
            // wins when both limits are broken: with limits 55 and 5, readings 60 and 3 give
            // status 3.
            if (this.m_Hddinfo.sTempHigh > this.Criteria_TempHigh || this.m_Hddinfo.sTempLow > this.Criteria_TempHigh) // 현재 온도
            {
                this.uiResultStatus = 3;
                return;
            }

            // Limits are exclusive: a reading equal to a limit passes, so with a low limit of 5 a
            // reading of 5 passes and 4 gives status 4.
            if (this.m_Hddinfo.sTempHigh < this.Criteria_TempLow || this.m_Hddinfo.sTempLow < this.Criteria_TempLow) // 현재 온도
            {
                this.uiResultStatus = 4;
                return;
            }
        }

		public System.Text.StringBuilder GetCheckResultMessage(uint uiStatus)
		{
			System.Text.StringBuilder strRetMsg = new System.Text.StringBuilder();

			// Statuses other than 0, 3 and 4 return an empty builder; unlike the other lines, the
			// Result line has no trailing line break.
			switch(uiStatus)
			{
				case 0:
                    // The criterion is printed with default formatting and left-padded to three
                    // characters, so 5 shows as "  5".
                    strRetMsg.Append("     Temperature High(criteria) : " + string.Format("{0,4:---0}", this.m_Hddinfo.sTempHigh) + "(" + this.Criteria_TempHigh.ToString("").PadLeft(3, ' ') + ")\r\n");
                    strRetMsg.Append("     Temperature Low(criteria)  : " + string.Format("{0,4:---0}", this.m_Hddinfo.sTempLow) + "(" + this.Criteria_TempLow.ToString("").PadLeft(3, ' ') + ")\r\n");
					strRetMsg.Append("     Result                     : PASS");
					break;
				case 3:
					strRetMsg.Append("     Temperature High(criteria) : " + string.Format("{0,4:---0}", this.m_Hddinfo.sTempHigh) + "(" + this.Criteria_TempHigh.ToString("").PadLeft(3, ' ') + ")\r\n");
                    strRetMsg.Append("     Temperature Low(criteria)  : " + string.Format("{0,4:---0}", this.m_Hddinfo.sTempLow) + "(" + this.Criteria_TempLow.ToString("").PadLeft(3, ' ') + ")\r\n");
					strRetMsg.Append("     Result                     : FAIL");
					break;
				case 4:
                    strRetMsg.Append("     Temperature High(criteria) : " + string.Format("{0,4:---0}", this.m_Hddinfo.sTempHigh) + "(" + this.Criteria_TempHigh.ToString("").PadLeft(3, ' ') + ")\r\n");
                    strRetMsg.Append("     Temperature Low(criteria)  : " + string.Format("{0,4:---0}", this.m_Hddinfo.sTempLow) + "(" + this.Criteria_TempLow.ToString("").PadLeft(3, ' ') + ")\r\n");
					strRetMsg.Append("     Result                     : FAIL");
					break;
			}
			return strRetMsg;
		}
		#endregion

		#region ATATests abstract-function

		public override void SaveBinaryLog()
		{
			uint uiStepTestTime = 0;

			BinaryLogFile BinLogFile = new BinaryLogFile();
			// Record layout: a header, then 55 bytes of step fields (1+1+8+8+1+2+4+30), then a
			// size word, then four 16-bit temperatures.
			System.IO.FileStream binFwriteFile = (System.IO.FileStream)BinLogFile.Open(this.m_Hddinfo, this.m_ptAtaIO.bPortNum, true);
			long lOffsetCur = binFwriteFile.Position;		// BinaryLog에 Record되기 시작하는 Offset
			long lOffset = 0;	// BinaryLog에 Record된 Size
			long lTotBlockLength = 16;

			// The header is first written with offset 0 and a preliminary length of 16, and it is
			// updated at the end with the measured sizes.
			BinLogFile.SaveLogHeader((uint)lOffset, (uint)OriginaterCode.ChkTemperature, uiStepTestTime, (uint)lTotBlockLength, binFwriteFile);

			BinLogFile.WriteByte(this.m_Status, binFwriteFile);								// 1 Byte
			BinLogFile.WriteByte(this.m_StepResult.TestStopFlag, binFwriteFile);			// 1 Byte
			BinLogFile.WriteDateTime(this.m_StepResult.TestStartTime, binFwriteFile);		// 8 Bytes
			BinLogFile.WriteDateTime(this.m_StepResult.TestEndTime, binFwriteFile);			// 8 Bytes
			BinLogFile.WriteByte((byte)this.rslt, binFwriteFile);							// 1 Byte
			// Parses the hex error-code string; more than four hex digits would overflow UInt16
			// and throw.
			UInt16 errCode = Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 16);
			BinLogFile.WriteUInt16(errCode, binFwriteFile);									// 2 Bytes
			BinLogFile.WriteUInt32(uiResultStatus, binFwriteFile);							// 4 Bytes
			BinLogFile.WriteStrToChars(this.m_StepNameDisplay, 30, binFwriteFile);			// 30 Char Bytes

			//////////////////////////////////////////////////////////////////////////
			// Save Test IV
			lTotBlockLength = binFwriteFile.Position - lOffsetCur;
			// lTotBlockLength was just measured from the record start, so it covers the header and
			// the step fields but not this block.
			uint uiTestCondiSize = 24;
			BinLogFile.WriteUInt32(uiTestCondiSize, binFwriteFile);
			// Casting to UInt16 keeps the bit pattern, so -10 is stored as 0xFFF6 and
			// DecodeBinFile's cast back to Int16 restores -10.
			BinLogFile.WriteUInt16((UInt16)this.Criteria_TempHigh, binFwriteFile);					// 2 Bytes;
			BinLogFile.WriteUInt16((UInt16)this.Criteria_TempLow, binFwriteFile);					// 2 Bytes;
			BinLogFile.WriteUInt16((UInt16)this.m_Hddinfo.sTempHigh, binFwriteFile);					// 2 Bytes;
			BinLogFile.WriteUInt16((UInt16)this.m_Hddinfo.sTempLow, binFwriteFile);					// 2 Bytes;

			//////////////////////////////////////////////////////////////////////////
			// Test Block Size Update
			lOffset = binFwriteFile.Position - lOffsetCur;
			// lOffset spans the whole record from its starting position, with the temperature
			// block included.
			BinLogFile.SaveLogHeaderUpDate((uint)lOffset, (uint)OriginaterCode.ChkTemperature, uiStepTestTime, (uint)lTotBlockLength, binFwriteFile);

			binFwriteFile.Close();
		}

		#region Binary Log Read Method
		public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiErrorCode = 0;
			BinaryLogFile BinLogFile = new BinaryLogFile();

			// Reads only when at least uiSizeAll bytes remain; otherwise the fields keep their
			// values and 0 is still returned.
			if(fs.Length - fs.Position >= (long)uiSizeAll )
			{
				this.m_Status = BinLogFile.ReadByte(fs);					// 1 Byte
				this.m_StepResult.TestStopFlag = BinLogFile.ReadByte(fs);	// 1 Byte
				this.m_StepResult.TestStartTime = BinLogFile.ReadDateTime(fs);	// 8 Bytes
				this.m_StepResult.TestEndTime = BinLogFile.ReadDateTime(fs);	// 8 Bytes
				this.m_iRsltCode = BinLogFile.ReadByte(fs);					// 1 Byte
				// The stored 16-bit code is turned back into four hex digits.
				this.m_StepResult.ErrCodeOption = BinLogFile.ReadUInt16(fs).ToString("X4");// 2 Bytes
				this.uiResultStatus = BinLogFile.ReadUInt32(fs);					// 4 Bytes
				this.m_StepNameDisplay = BinLogFile.ReadCharsToStr(30, fs);		// StepNameDisplay 30 Chars

				//////////////////////////////////////////////////////////////////////////
				// TestCondition
				uint uiTestCondiSize = BinLogFile.ReadUInt32(fs);
				// The order must match SaveBinaryLog: the high limit, the low limit, then the
				// measured high and low readings.
				this.Criteria_TempHigh = (Int16)BinLogFile.ReadUInt16(fs);
				this.Criteria_TempLow = (Int16)BinLogFile.ReadUInt16(fs);
				this.m_Hddinfo.sTempHigh = (Int16)BinLogFile.ReadUInt16(fs);
				this.m_Hddinfo.sTempLow = (Int16)BinLogFile.ReadUInt16(fs);
			}

			return uiErrorCode;
		}
		#endregion
		#endregion
	}
}
