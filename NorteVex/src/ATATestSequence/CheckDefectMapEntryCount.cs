/*
 * Judges a drive by its defect map entry count, which the result text prints as the reassign
 * count. ExcuteCheckDefectMapEntryCount compares m_Hddinfo.ulRDMEntryCount with the criterion from
 * SetParameters and builds PASS or FAIL text. It then sets the step's result code, stop flag and
 * error code, and appends a binary log record through SaveBinaryLog. DecodeBinFile reads that
 * record back in the same field order, so the writer and the reader must change together.
 * SetParameters should run before RunThread: the criterion starts at 0, every count is at least 0,
 * so the step would fail.
 */
using System;
using NorteVex.Common;
using NorteVexDirectIO;
using NorteVex.ATATestSequence;

namespace NorteVex.ATATestSequence
{
	public class CheckDefectMapEntryCount : ATATests
	{
		/// <summary>
		/// Step result as logged, 1 for pass and 3 for any failure; it is copied to m_iRsltCode at
		/// the end of a run.
		/// </summary>
		protected int rslt = 0;

		/// <summary>
		/// 0 is pass and 3 means the count reached the criterion; the check, the message, the
		/// error-code switch and the log all read it.
		/// </summary>
		public uint uiResultStatus = 0;
		
		// Common Field
		public ulong Criteria_RDMCount = 0;		// Criteria
		public CheckDefectMapEntryCount() { }
		public CheckDefectMapEntryCount(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;

			InitParam();
			this.m_StepResult.StepNumber = (byte)OptionStepNumber.CheckDefectMapentrycount;
			// Seeds the error code with the step number as two hex digits, to which a failure
			// appends two more; a step number of 0x12 would become "12E0".
			this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
		}
		
		#region ATATests abstract-function
		public override int RunThread()
		{
			return ExcuteCheckDefectMapEntryCount();
		}
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			// Spec1 becomes the failing threshold, so a count equal to it already fails.
			this.Criteria_RDMCount = (ulong)TestCondition.Spec1;
		}
		#endregion

		#region CheckDefectMapEntryCount Inspect
		public virtual int ExcuteCheckDefectMapEntryCount()
		{
			// Cleared first because CheckCheckDefectMapEntryCount only ever sets the failure value
			// and never writes 0 itself.
			this.uiResultStatus = 0;
			
			this.CheckCheckDefectMapEntryCount();

			// The result text is appended to m_strErrMsg_STD, and that combined builder is then
			// appended to m_strErrMsg.
			this.m_strErrMsg.Append(this.m_strErrMsg_STD.Append(this.GetCheckResultMessage(this.uiResultStatus)));

			// for SRAOT FC Error code
			switch(this.uiResultStatus)
			{
				case 0:		// success
					rslt = 1;
					m_StepResult.TestStopFlag = 0x00;
					// Pass replaces the whole error code with "0000", dropping the step-number
					// prefix.
					m_StepResult.ErrCodeOption = ((UInt16)0x0000).ToString("X4");
					break;
				case 3:		// reassign count over criteria
					rslt = 3;
					m_StepResult.TestStopFlag = 0x11;
					// Appended to the two-digit step number so that the code stays four hex digits
					// for SaveBinaryLog.
					m_StepResult.ErrCodeOption += ((byte)0xE0).ToString("X2");
					break;
				default:
					rslt = 3;
					// Any other status gets the generic suffix EF instead.
					this.m_StepResult.ErrCodeOption += ((byte)0xEF).ToString("X2");
					this.m_StepResult.TestStopFlag = 0x11;
					break;
			}
			this.m_Progress = 1;
			// Stamped before SaveBinaryLog because the log record stores the end time.
			this.m_StepResult.TestEndTime = DateTime.Now;
			this.SaveBinaryLog();

			this.m_iRsltCode = rslt;
			// Always returns 0; pass or fail is reported only through m_iRsltCode.
			return 0;
		}

		public void CheckCheckDefectMapEntryCount()
		{
			// The bound is inclusive: with a criterion of 10, a count of 10 fails and 9 passes.
			if(this.m_Hddinfo.ulRDMEntryCount >= this.Criteria_RDMCount)
			{
				this.uiResultStatus = 3;
			}
		}

		public System.Text.StringBuilder GetCheckResultMessage(uint uiStatus)
		{
			// A status other than 0 or 3 returns an empty builder.
			System.Text.StringBuilder strRetMsg = new System.Text.StringBuilder();

			switch(uiStatus)
			{
				case 0:
					strRetMsg.Append("      Reassign count : " + this.m_Hddinfo.ulRDMEntryCount + "\r\n");
					strRetMsg.Append("      Criteria value : " + this.Criteria_RDMCount + "\r\n");
					strRetMsg.Append("      Result         : PASS\r\n");
					break;
				case 3:
					strRetMsg.Append("      Reassign count : " + this.m_Hddinfo.ulRDMEntryCount + "\r\n");
					strRetMsg.Append("      Criteria value : " + this.Criteria_RDMCount +"\r\n");
					strRetMsg.Append("      Result         : FAIL\r\n");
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
			// size word, then the criterion and the count as 8-byte values.
			System.IO.FileStream binFwriteFile = (System.IO.FileStream)BinLogFile.Open(this.m_Hddinfo, this.m_ptAtaIO.bPortNum, true);
			long lOffsetCur = binFwriteFile.Position;		// BinaryLog에 Record되기 시작하는 Offset
			long lOffset = 0;	// BinaryLog에 Record된 Size
			long lTotBlockLength = 16;

			// The header is written first with offset 0 and a preliminary block length of 16, and
			// it is updated at the end once the record's sizes are measured.
			BinLogFile.SaveLogHeader((uint)lOffset, (uint)OriginaterCode.ChkRDMEntryCnt, uiStepTestTime, (uint)lTotBlockLength, binFwriteFile);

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
			// the step fields but not this test-condition block.
			uint uiTestCondiSize = 24;
			BinLogFile.WriteUInt32(uiTestCondiSize, binFwriteFile);
			BinLogFile.WriteUInt64(this.Criteria_RDMCount, binFwriteFile);					// 8 Bytes;
			BinLogFile.WriteUInt64(this.m_Hddinfo.ulRDMEntryCount, binFwriteFile);			// 8 Bytes;

			//////////////////////////////////////////////////////////////////////////
			// Test Block Size Update
			lOffset = binFwriteFile.Position - lOffsetCur;
			// lOffset spans the whole record from its starting position, with the test-condition
			// block included.
			BinLogFile.SaveLogHeaderUpDate((uint)lOffset, (uint)OriginaterCode.ChkRDMEntryCnt, uiStepTestTime, (uint)lTotBlockLength, binFwriteFile);

			binFwriteFile.Close();
		}

		#region Binary Log Read Method
		public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiErrorCode = 0;
			BinaryLogFile BinLogFile = new BinaryLogFile();

			// Reads only when at least uiSizeAll bytes remain; otherwise every field keeps its
			// value and 0 is still returned.
			if(fs.Length - fs.Position >= (long)uiSizeAll )
            {
                this.m_Status = BinLogFile.ReadByte(fs);					// 1 Byte
                this.m_StepResult.TestStopFlag = BinLogFile.ReadByte(fs);	// 1 Byte
                this.m_StepResult.TestStartTime = BinLogFile.ReadDateTime(fs);  // 8 Bytes
                this.m_StepResult.TestEndTime = BinLogFile.ReadDateTime(fs);    // 8 Bytes
                this.m_iRsltCode = BinLogFile.ReadByte(fs);                 // 1 Byte
                // The stored 16-bit code is turned back into four hex digits, so 0x12E0 gives
                // "12E0".
                this.m_StepResult.ErrCodeOption = BinLogFile.ReadUInt16(fs).ToString("X4");// 2 Bytes
                this.uiResultStatus = BinLogFile.ReadUInt32(fs);					// 4 Bytes
                this.m_StepNameDisplay = BinLogFile.ReadCharsToStr(30, fs);		// StepNameDisplay 30 Chars

                //////////////////////////////////////////////////////////////////////////
                // TestCondition
                uint uiTestCondiSize = BinLogFile.ReadUInt32(fs);
               
                this.Criteria_RDMCount = BinLogFile.ReadUInt64(fs);		// Criteria Count
                this.m_Hddinfo.ulRDMEntryCount = BinLogFile.ReadUInt64(fs);		// Testing Count
			}

			return uiErrorCode;
		}
		#endregion
		#endregion
	}
}
