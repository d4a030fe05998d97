/*
 * Scans an LBA range with DMA reads and checks that every byte read equals one fill value. When
 * overwrite is on, it rewrites failing blocks with that value and reads them back. SetParameters
 * fixes the range, block length, fill byte, overwrite flag and error limit. ExcuteSequence then
 * derives a time limit from IDENTIFY data, runs ScanDriveSurface, maps the final status to a
 * result code and hex error text, and saves text and binary logs. ScanDriveSurface and
 * OverWriteChecking both write uiTestResultStatus, and a successful rewrite restores its earlier
 * value. DecodeBinFile reads back the fields in the order SaveBinaryLog writes them.
 */
using System;
using System.IO;
using System.Text;
using NorteVex.ATACommands;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.ATATestSequence
{
	public class CheckBufferFillVerifyWithWrite : ATATests
	{
		private const int RETRY = 2;
		/// <summary>
		/// Holds one OverWriteAndChecking value. ExcuteSequence sets it to PASS before the scan,
		/// failures replace it, and afterwards it drives the error code, the log text and the
		/// binary log.
		/// </summary>
		private uint uiTestResultStatus;
		/// <summary>
		/// The scan reads whole blocks upward from STARTLBA, then reads one last block ending just
		/// below ENDLBA.
		/// </summary>
		private ulong STARTLBA;
		private ulong ENDLBA;
		/// <summary>
		/// Error limit counted in blocks; the scan stops with CRI_OVER as soon as ulTotalErrorCount
		/// exceeds it.
		/// </summary>
		private ulong ulCriteria;
		/// <summary>
		/// Sectors per read and rewrite. It is also the divisor that turns the error percentage
		/// into blocks, and the scan casts it to ushort.
		/// </summary>
		private int ACCESSLENGTH = 255;
		private byte COMPARETARGETDATA_Byte = 0xff;
		private bool blXferData;
		private bool blOverwrite;
		/// <summary>
		/// Starts at 10 and is replaced in ExcuteSequence by a limit that ScanDriveSurface compares
		/// with elapsed seconds.
		/// </summary>
		private int iTimeOut = 10;
		/// <summary>
		/// LBA printed in the failure log line and stored in the binary log.
		/// </summary>
		private ulong ulReportLatestErrorLBA;
		/// <summary>
		/// Incremented once per failing read or compare attempt, so a block that fails both
		/// attempts counts twice.
		/// </summary>
		private ulong ulTotalErrorCount;

		/// <summary>
		/// Internal result states. ExcuteSequence maps each one to a two-digit hex code appended to
		/// the step's error text.
		/// </summary>
		protected enum OverWriteAndChecking : uint
		{
			PASS = 0xffff,
			READ_FAIL = 0,
			WRITE_FAIL = 3,
			READ_BUSY = 0x40,
			WRITE_BUSY = 0x43,
			OTHER_FAIL = 8,
			CRI_OVER = 0xe0,
			COMPAREFAIL = 15,
			NOT_START = 6,
			TIMEOUT = 7,
			NOT_SUPPORT = 0xff
		};

		public CheckBufferFillVerifyWithWrite()
		{
		}

		/// <summary>
		/// The step number 0x4d becomes the prefix "4D" of ErrCodeOption, so a compare failure
		/// later yields "4D0F".
		/// </summary>
		public CheckBufferFillVerifyWithWrite(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			this.m_diTest = diTest;
			this.m_ptAtaIO = ptAtaIO;
			this.m_Hddinfo = Hdd_info;
			this.InitParam();

			//for Result Output
			this.m_StepResult.StepNumber = 0x4d;
			this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		/// Returns the fraction done, from 0.0 to 1.0, copied under a lock on this instance.
		/// </summary>
		public override double GetProgress()
		{
			double retVal;
			lock (this)
			{
				retVal = this.m_Progress;
			}
			return retVal;
		}

		public override int RunThread()
		{
			return ExcuteSequence();
		}

		public override void SetParameters(TestConditionStruct TestCondition)
		{
			//Set ACCESSLENGTH
			this.ACCESSLENGTH = System.Convert.ToInt32(TestCondition.Spec1);

			// Overwrite is enabled only when Spec2 is exactly 1.0.
			if (TestCondition.Spec2 == 1.0)
			{
				this.blOverwrite = true;
			}
			else
			{
				this.blOverwrite = false;
			}

			if (TestCondition.TestOption1 == 1)
			{
				this.blXferData = true;
			}
			else
			{
				this.blXferData = false;
			}

			this.COMPARETARGETDATA_Byte = System.Convert.ToByte(TestCondition.TestOption2);

			//Stroge capacity percentage  : start LBA and end LBA are determined by TestLBAPercent
			if (TestCondition.TestLBAPercent > 0)
			{
				// Mode 0 takes the top part of the drive. For example, MaxLBA 1000 and percent 30
				// give STARTLBA 700 and ENDLBA 1000. Mode values other than 0, 1 and 2 leave both
				// bounds as they were.
				if (TestCondition.TestLBAPercentIn0Mid1Out2 == 0)
				{
					this.STARTLBA = (this.m_Hddinfo.MaxLBA * (ulong)(100 - TestCondition.TestLBAPercent)) / 100;
					this.ENDLBA = m_Hddinfo.MaxLBA;
				}
				else if (TestCondition.TestLBAPercentIn0Mid1Out2 == 1)
				{
					// The range is centred on the middle of the drive and spans TestLBAPercent of it.
					// Example: MaxLBA 1000 and percent 50 give STARTLBA 250 and ENDLBA 750.
					this.STARTLBA = ((m_Hddinfo.MaxLBA / 2) - ((this.m_Hddinfo.MaxLBA * (ulong)TestCondition.TestLBAPercent) / 200));
					this.ENDLBA = ((m_Hddinfo.MaxLBA / 2) + ((this.m_Hddinfo.MaxLBA * (ulong)TestCondition.TestLBAPercent) / 200));
				}
				else if (TestCondition.TestLBAPercentIn0Mid1Out2 == 2)
				{
					// Mode 2 takes the bottom part. For example, MaxLBA 1000 and percent 30 give 0
					// to 300.
					this.STARTLBA = 0;
					this.ENDLBA = (this.m_Hddinfo.MaxLBA * (ulong)TestCondition.TestLBAPercent) / 100;
				}
			}
			else
			{
				// An explicit Start_LBA and End_LBA set the range. Otherwise the range starts at 0
				// and ends at End_LBA, or at the end of the drive when End_LBA is 0.
				if (TestCondition.End_LBA > TestCondition.Start_LBA)
				{
					this.STARTLBA = (ulong)TestCondition.Start_LBA;
					this.ENDLBA = (ulong)TestCondition.End_LBA;
				}
				else
				{
					this.STARTLBA = 0;
					if (TestCondition.End_LBA == 0)
					{
						this.ENDLBA = m_Hddinfo.MaxLBA;
					}
					else
					{
						this.ENDLBA = (ulong)TestCondition.End_LBA;
					}
				}
			}

			//Set Critiria
			this.ulCriteria = (ulong)((this.m_Hddinfo.MaxLBA * TestCondition.TestOption3) / 100.0);
			// Converts the TestOption3 percentage of MaxLBA into a block count and adds one. For
			// example, MaxLBA 1,000,000, TestOption3 1 and ACCESSLENGTH 255 give 10000 / 255 = 39,
			// then 40.
			this.ulCriteria = this.ulCriteria / (ulong)ACCESSLENGTH;
			this.ulCriteria = this.ulCriteria + 1;
		}

		public int ExcuteSequence()
		{
			int iRetTest = -1;

			//Calc Timeout for identify
			ATAIdentify cmdID = new ATAIdentify(this.m_diTest, ref this.m_alCommandLIst);
			// The command is logged into m_alCommandLIst, which SaveBinaryLog later writes out.
			iRetTest = cmdID.IssueCommand(this.m_ptAtaIO);

			if (iRetTest == 0)
			{
				// Word 89 of the IDENTIFY data is multiplied by 72000 (2*60*10*60). A value of 5
				// gives a limit of 360000 seconds. If IDENTIFY fails, the default 10 becomes
				// 2,160,000.
				iTimeOut = (int)cmdID.uiBuffer[89];
				iTimeOut = iTimeOut * 2 * 60 * 10 * 60;
			}
			else
			{
				iTimeOut = iTimeOut * 216000;
			}

			//Initial result status 
			this.uiTestResultStatus = (uint)OverWriteAndChecking.PASS;

			//Scan disk surface
			this.ScanDriveSurface();

			//Translate Result code to ETF standard
			int iRstCode = 0;
			// PASS replaces the text with "0000". Every other status appends two hex digits to the
			// "4D" prefix set in the constructor, so TIMEOUT yields "4D07".
			switch (this.uiTestResultStatus)
			{
				case (uint)OverWriteAndChecking.PASS:
					this.m_StepResult.ErrCodeOption = (0).ToString("X4");
					break;
				case (uint)OverWriteAndChecking.NOT_START:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0xF2).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.NOT_SUPPORT:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0xF0).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.OTHER_FAIL:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0xEF).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.READ_BUSY:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0x42).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.READ_FAIL:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0x02).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.WRITE_BUSY:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0x43).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.WRITE_FAIL:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0x03).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.COMPAREFAIL:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0x0F).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.CRI_OVER:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0xE0).ToString("X2");
					break;
				case (uint)OverWriteAndChecking.TIMEOUT:
					this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + (0x07).ToString("X2");
					break;
			}

			// Result code 1 means pass, 2 means the step could not start, and 3 covers every other
			// status. Any result other than pass sets stop flag 0x11.
			if (this.uiTestResultStatus == (uint)OverWriteAndChecking.PASS)
			{
				iRstCode = 1;
				this.m_StepResult.TestStopFlag = 0x00;
			}
			else if (this.uiTestResultStatus == (uint)OverWriteAndChecking.NOT_START)
			{
				iRstCode = 2;
				this.m_StepResult.TestStopFlag = 0x11;
			}
			else
			{
				iRstCode = 3;
				this.m_StepResult.TestStopFlag = 0x11;
			}

			//save message log
			this.m_strErrMsg_STD.Append(this.m_strErrMsg.Append(this.ShowReultLog()));
			// The end time is set before SaveBinaryLog because the binary log records it.
			this.m_StepResult.TestEndTime = DateTime.Now;
			this.SaveBinaryLog();

			this.m_Progress = 1.0;

			this.m_iRsltCode = iRstCode;
			return iRstCode;
		}

		public int ScanDriveSurface()
		{
			int iRetMain = -1;
			const int RETRY = 2;
			ushort curBlockSize = (ushort)ACCESSLENGTH;
			// Only whole blocks are counted. With STARTLBA 0, ENDLBA 1000 and 255-sector blocks,
			// three blocks cover 0–764 and the final read covers 745–999. A range shorter than one
			// block gives zero blocks, so iRetMain stays -1 and the last-block read is skipped.
			ulong blockCount = (ENDLBA - STARTLBA) / curBlockSize;
			this.m_Progress = 0.0;

			int iLimitTime = 0;
			DateTime dtStart = DateTime.Now;

			// One read command, sized for curBlockSize, is reused for every block and for the
			// final block.
			ReadDMAExt cmdRead = new ReadDMAExt(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo, (uint)curBlockSize);

			for (ulong tag = 0; tag < blockCount; tag++)
			{
				// Saved so that a rewrite that later succeeds can undo any status set by failed
				// rewrite attempts on this block.
				uint uiBlockStartStatus = uiTestResultStatus;
				//Retry 2 times
				for (int retry = 0; retry < RETRY; retry++)
				{
					// A block is tried at most twice, and the loop exits once iRetMain is 0. After
					// a rewrite, iRetMain holds the rewrite's result, not the read's.
					iRetMain = cmdRead.IssueCommand(STARTLBA + (tag * curBlockSize), (uint)curBlockSize);
					if (iRetMain == 0)
					{
						// A compare mismatch counts one error. With overwrite on, up to two
						// rewrite-and-verify passes follow, stopping at the first that succeeds.
						iRetMain = CompareBufferFillData(cmdRead.bytBuffer, this.COMPARETARGETDATA_Byte);
						if (iRetMain != 0)
						{
							//rewrite if true
							ulTotalErrorCount++;
							if (this.blOverwrite == true)
							{
								//NOTICE : RETRY 2 times
								for (int i = 0; i < RETRY; i++)
								{
									iRetMain = OverWriteChecking(STARTLBA + tag * curBlockSize, curBlockSize);
									if (iRetMain == 0)
									{
										// A successful rewrite restores the status held before this
										// block, which clears any failure recorded by an earlier
										// overwrite attempt on this block.
										uiTestResultStatus = uiBlockStartStatus;
										break;
									}
								}
							}							
						}
					}
					else if (iRetMain == 1)
					{
						//rewrite if true
						ulTotalErrorCount++;
						if (this.blOverwrite == true)
						{
							//NOTICE : RETRY 2 times
							for (int i = 0; i < RETRY; i++)
							{
								iRetMain = OverWriteChecking(STARTLBA + tag * curBlockSize, curBlockSize);
								if (iRetMain == 0)
								{
									uiTestResultStatus = uiBlockStartStatus;
									break;
								}
							}
						}								
					}
					
					if (iRetMain == 0)
					{
						break;
					}
				}

				DateTime dtEnd = DateTime.Now;
				TimeSpan dtPass = dtEnd.Subtract(dtStart);
				// Whole elapsed seconds are built from the hours, minutes and seconds parts of the
				// span.
				iLimitTime = dtPass.Seconds;
				iLimitTime += dtPass.Minutes * 60;
				iLimitTime += dtPass.Hours * 60 * 60;

				//judge criteria
				if (ulTotalErrorCount > ulCriteria)
				{
					uiTestResultStatus = (uint)OverWriteAndChecking.CRI_OVER;
					return iRetMain;
				}
				else
				{
					if (iRetMain == 0)
					{
						// For example, after block 2 of 4 the progress becomes 0.5.
						m_Progress = (double)tag / blockCount;
					}
					else
					{
						// These tests use iRetMain, which may come from the read, the compare or
						// the last rewrite. Return 2 gives READ_BUSY and return 1 gives READ_FAIL.
						// A NOT_SUPPORT status is kept. Any status other than WRITE_FAIL or
						// WRITE_BUSY becomes OTHER_FAIL. With a write failure status, the scan
						// goes on to the next block unless the elapsed seconds exceed iTimeOut.
						if (iRetMain == 2)
						{
							uiTestResultStatus = (uint)OverWriteAndChecking.READ_BUSY;
							break;
						}
						else if (iRetMain == 1)
						{
							uiTestResultStatus = (uint)OverWriteAndChecking.READ_FAIL;
							break;
						}
						else if (this.uiTestResultStatus == (uint)OverWriteAndChecking.NOT_SUPPORT)
						{
							break;
						}
						else if (this.uiTestResultStatus != (uint)OverWriteAndChecking.WRITE_FAIL && this.uiTestResultStatus != (uint)OverWriteAndChecking.WRITE_BUSY)
						{
							uiTestResultStatus = (uint)OverWriteAndChecking.OTHER_FAIL;
							break;
						}
						else if (iLimitTime > iTimeOut)
						{
							uiTestResultStatus = (uint)OverWriteAndChecking.TIMEOUT;
							break;
						}
					}
				}
			}

			//check last block
			if (iRetMain == 0)
			{
				// Runs only when the last handled block ended with 0. It reads the curBlockSize
				// sectors just below ENDLBA, which may overlap the final scanned block.
				iRetMain = cmdRead.IssueCommand(ENDLBA - curBlockSize, (uint)curBlockSize);

				if (iRetMain == 0)
				{
					iRetMain = CompareBufferFillData(cmdRead.bytBuffer, this.COMPARETARGETDATA_Byte);
					// With overwrite on, the final block gets one rewrite without retry, and its
					// failures are not added to ulTotalErrorCount. A NOT_SUPPORT status is not
					// replaced by COMPAREFAIL.
					if ((iRetMain != 0) && (this.blOverwrite == true))
					{
						iRetMain = OverWriteChecking(ENDLBA - curBlockSize, curBlockSize);
						if ((iRetMain != 0) && (this.uiTestResultStatus != (uint)OverWriteAndChecking.NOT_SUPPORT))
						{
							uiTestResultStatus = (uint)OverWriteAndChecking.COMPAREFAIL;
						}
					}
					else if (iRetMain != 0)
					{
						ulTotalErrorCount++;
						this.ulReportLatestErrorLBA = ENDLBA - curBlockSize;
						uiTestResultStatus = (uint)OverWriteAndChecking.COMPAREFAIL;
					}
				}
				else if (iRetMain == 2)
				{
					uiTestResultStatus = (uint)OverWriteAndChecking.READ_BUSY;
				}
				else
				{
					uiTestResultStatus = (uint)OverWriteAndChecking.OTHER_FAIL;
				}

				// Progress is forced to 1.0 only when the final block was reached. Earlier exits
				// leave the last fraction.
				m_Progress = 1.0;
			}
			return iRetMain;
		}

		/// <summary>
		/// Writes the fill byte over Block sectors at ulTargetLBA, reads them back and compares
		/// them. It returns 0 only when all three steps succeed. Otherwise it sets
		/// uiTestResultStatus and, except for NOT_SUPPORT, ulReportLatestErrorLBA, and returns the
		/// failing command's code or the compare's 1.
		/// </summary>
		public int OverWriteChecking(ulong ulTargetLBA, int Block)
		{
			int iRetOverWrite = 0;

			int i = 0;
			if (i == 0)
			{
				// ProductType 1 is rejected with NOT_SUPPORT and a nonzero return.
				if (this.m_Hddinfo.ProductType != 1)
				{
					ReadDMAExt cmdReadDMA = new ReadDMAExt(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo, (uint)Block);
					WriteSectors cmdWrite = new WriteSectors(this.m_diTest, this.m_Hddinfo);
					// The write buffer is filled using the Block value passed in, before a Block
					// of 0 is raised to 1 for the write and the read-back.
					cmdWrite.SetDataBuffer(this.COMPARETARGETDATA_Byte, Block);

					if (Block == 0)
					{
						Block = 1;
					}

					// Write return 2 gives WRITE_BUSY and 0 goes on to the read-back. Any other
					// value gives WRITE_FAIL.
					iRetOverWrite = cmdWrite.IssueCommand(this.m_ptAtaIO, ulTargetLBA, Block);

					if (iRetOverWrite == 2)
					{
						this.ulReportLatestErrorLBA = ulTargetLBA;
						this.uiTestResultStatus = (uint)OverWriteAndChecking.WRITE_BUSY;
						return iRetOverWrite;
					}
					else if (iRetOverWrite == 0)
					{
						iRetOverWrite = cmdReadDMA.IssueCommand(ulTargetLBA, (uint)Block);
						if (iRetOverWrite == 0)
						{
							//if overwrite + verify ok, get the write LBA was error LBA or not
							int CompareErrBlock = 0;
							// The byte index of the first mismatch is divided by 512 to get a
							// sector offset. A mismatch at byte 1500 reports ulTargetLBA + 2.
							iRetOverWrite = CompareBufferFillData(cmdReadDMA.bytBuffer, this.COMPARETARGETDATA_Byte, ref CompareErrBlock);
							if (iRetOverWrite == 0)
							{
								return iRetOverWrite;
							}

							this.ulReportLatestErrorLBA = ulTargetLBA + (ulong)CompareErrBlock;
							this.uiTestResultStatus = (uint)OverWriteAndChecking.COMPAREFAIL;
							return iRetOverWrite;
						}
						else if (iRetOverWrite != 2)
						{
							this.ulReportLatestErrorLBA = ulTargetLBA;
							this.uiTestResultStatus = (uint)OverWriteAndChecking.READ_FAIL;
							return iRetOverWrite;
						}
						else
						{
							this.ulReportLatestErrorLBA = ulTargetLBA;
							this.uiTestResultStatus = (uint)OverWriteAndChecking.READ_BUSY;
							return iRetOverWrite;
						}
					}
					else
					{
						this.ulReportLatestErrorLBA = ulTargetLBA;
						this.uiTestResultStatus = (uint)OverWriteAndChecking.WRITE_FAIL;
						return iRetOverWrite;
					}
				}
				else
				{
					this.uiTestResultStatus = (uint)OverWriteAndChecking.NOT_SUPPORT;
					iRetOverWrite = -1;
				}

			}
			else
			{
				this.uiTestResultStatus = (uint)OverWriteAndChecking.NOT_START;
			}
			return iRetOverWrite;
		}

		/// <summary>
		/// Compare data with the data buffer
		/// </summary>
		/// <param name="bBuffer"></param>
		/// <returns>
		///  0:OK
		///  1:data mismatch
		/// </returns>
		private int CompareBufferFillData(byte[] bBuffer, byte CompareTarget)
		{
			// Stops at the first byte that differs. An empty buffer returns 0, as a match.
			int len = bBuffer.Length;
			for (int i = 0; i < len; i++)
			{
				if (bBuffer[i] != CompareTarget)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Compare data with the data buffer
		/// if there is any LBA data error, return the index of the first error LBA in buffer
		/// </summary>
		/// <param name="bBuffer"></param>
		/// <returns>
		///  0:OK
		///  1:data mismatch
		/// </returns>
		private int CompareBufferFillData(byte[] bBuffer, byte CompareTarget, ref int iCompareErrorBlock)
		{
			int len = bBuffer.Length;
			iCompareErrorBlock = 0;
			for (int i = 0; i < len; i++)
			{
				if (bBuffer[i] != CompareTarget)
				{
					// With 512-byte sectors, this turns the byte index into the sector index
					// within the buffer.
					iCompareErrorBlock = i / 512;
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Starts with the reserved-area log text for usRdRsvAreaStatus, then adds lines for the
		/// status. OTHER_FAIL adds nothing, and an unlisted value adds a blank line.
		/// </summary>
		public StringBuilder ShowReultLog()
		{
			StringBuilder sbErrorMessage = new StringBuilder();
			sbErrorMessage.Append(CReservedArea.GetRdRsvAreaLog(this.usRdRsvAreaStatus));

			switch (this.uiTestResultStatus)
			{
				case (uint)OverWriteAndChecking.PASS:
					sbErrorMessage.Append("         Erase Data OK\r\n");
					break;
				case (uint)OverWriteAndChecking.READ_FAIL:
				case (uint)OverWriteAndChecking.READ_BUSY:
					sbErrorMessage.Append("         Read Verify Fail\r\n");
					sbErrorMessage.Append("         Verify failed because LBA " + ulReportLatestErrorLBA.ToString("X") + "h error"+"\r\n");
					break;
				case (uint)OverWriteAndChecking.WRITE_FAIL:
				case (uint)OverWriteAndChecking.WRITE_BUSY:
					sbErrorMessage.Append("         Over Write Fail\r\n");
					sbErrorMessage.Append("         Verify failed because LBA " + ulReportLatestErrorLBA.ToString("X") + "h error"+ "\r\n");
					break;
				case (uint)OverWriteAndChecking.NOT_START:
					sbErrorMessage.Append("         Can not issue command. Drive status is busy. \r\n");
					break;
				case (uint)OverWriteAndChecking.COMPAREFAIL:
				case (uint)OverWriteAndChecking.CRI_OVER:
					sbErrorMessage.Append("         Data Compare Error !! \r\n");
					sbErrorMessage.Append("         Verify failed because LBA " + ulReportLatestErrorLBA.ToString("X") + "h error" + "\r\n");
					break;
				case (uint)OverWriteAndChecking.NOT_SUPPORT:
					sbErrorMessage.Append("         This step doesn't support this drive !! \r\n");
					break;
				case (uint)OverWriteAndChecking.OTHER_FAIL:
					break;
				default:
					sbErrorMessage.Append("\r\n");
					break;
			}
			return sbErrorMessage;
		}

		
/// <summary>
/// A header with size 0 is written first, followed by the step fields and the command list. The
/// header is then rewritten with the total length and the step-field length. Field order must stay
/// in step with DecodeBinFile.
/// </summary>
public override void SaveBinaryLog()
{
    BinaryLogFile fileLog = new BinaryLogFile();
    byte bPortNum = this.m_ptAtaIO.bPortNum;
    FileStream fs = (FileStream)fileLog.Open(this.m_Hddinfo, (int)bPortNum, true);
    long lStart = fs.Position;
    long lTotal = 0;
    long lStepLen = 16;

    uint uiRev = 1;

    //file header
    fileLog.SaveLogHeader(0u, (uint)OriginaterCode.CompareWrittenData, uiRev, 0u, fs);

    //Data
    fileLog.WriteStrToChars(this.m_StepNameDisplay, 30, fs); // write step name
    fileLog.WriteByte(this.m_StepResult.TestStopFlag, fs);	// test stop flag
    fileLog.WriteDateTime(this.m_StepResult.TestStartTime, fs);	// test start time
    fileLog.WriteDateTime(this.m_StepResult.TestEndTime, fs);	// test end time
    // ErrCodeOption is parsed as hex, so "4D0F" is stored as 0x4D0F and "0000" as 0.
    ushort usErrorCode = System.Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 16);
    fileLog.WriteUInt16(usErrorCode, fs);	//test result error code
    fileLog.WriteUInt32(this.uiTestResultStatus, fs);             //test result index code
    fileLog.WriteUInt64(this.ulReportLatestErrorLBA, fs);
    fileLog.WriteUInt64(this.ulTotalErrorCount, fs);
    
    //size
    lStepLen = (long)(fs.Position - lStart);

    //Command List
    fileLog.WriteUInt32((uint)this.m_alCommandLIst.Count, fs);
    for (int i = 0; i < this.m_alCommandLIst.Count; i++)
    {
        byte[,] bLog = (byte[,])this.m_alCommandLIst[i];
        fileLog.WriteByteOfTwoDimensions(bLog, fs);
    }
    
    //file header update
    lTotal = fs.Position - lStart;
    fileLog.SaveLogHeaderUpDate((uint)lTotal, (uint)OriginaterCode.CompareWrittenData, uiRev, (uint)lStepLen, fs);
    fs.Close();
}

		
/// <summary>
/// Reads the fields in the order SaveBinaryLog writes them. The error LBA and error count are read
/// only when uiRev is 1 or more, and SaveBinaryLog writes revision 1. Decoded commands are appended
/// to m_alCommandLIst. The method returns 0.
/// </summary>
public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
{
    uint uiDecodeErr = 0;

    BinaryLogFile fileLog = new BinaryLogFile();
    //Data
    this.m_StepNameDisplay = fileLog.ReadCharsToStr(30, fs); // read step name
    this.m_StepResult.TestStopFlag = fileLog.ReadByte(fs);          // read test stop flag
    this.m_StepResult.TestStartTime = fileLog.ReadDateTime(fs);       // read test start time
    this.m_StepResult.TestEndTime = fileLog.ReadDateTime(fs);     // read test end time
    ushort usErrorCode = fileLog.ReadUInt16(fs);
    this.m_StepResult.ErrCodeOption = usErrorCode.ToString("X4");     // read error code in result
    this.uiTestResultStatus = fileLog.ReadUInt32(fs);                                // read detail result
    if (uiRev >= 1)
    {
        ulReportLatestErrorLBA = fileLog.ReadUInt64(fs);
        ulTotalErrorCount = fileLog.ReadUInt64(fs);
    }
    //Command List
    int uiCount = (int)fileLog.ReadUInt32(fs);

    for (int i = 0; i < uiCount; i++)
    {
        byte[,] a2CmdLog = fileLog.ReadByteOfTwoDimensions(fs);
        this.m_alCommandLIst.Add(a2CmdLog);
    }

    return uiDecodeErr;
}

	}
}
