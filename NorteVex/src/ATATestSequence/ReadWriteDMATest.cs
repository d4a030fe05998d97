/*
 * Runs a DMA surface test on an ATA drive. SetParameters turns a TestConditionStruct into an
 * operation mode (read, write, write then read back, or read, write and read back), an access
 * pattern and an LBA range. ExcuteSequence, reached through RunThread, sizes a timeout from the
 * IDENTIFY reply and then runs either the sequential scan or the random scan. Both scans issue
 * ReadDMAExt and WriteDMAExt commands in blocks of LENGTH sectors, record each failing or
 * miscompared LBA with its CHS address in ulReportErrorLBA, and set uiTestResultStatus, stopping
 * once the record count passes uiRHECriteria. ExcuteSequence then turns that status into an error
 * code, builds a text report and writes a binary log, which DecodeBinFile reads back field by
 * field in the same order.
 */
namespace NorteVex.ATATestSequence
{

	using Common;
	using ATACommands;
	using ATABrilanixCommands;
	using NorteVexDirectIO;
	using System.IO;
	using System.Collections;
    using NorteVex.GUI;
	using System;
	using System.Text;

	/// <summary>
	/// Summary description for ReadWriteDMATest.
	/// </summary>
	public class ReadWriteDMATest : ATATests
	{
		/// <summary>
		/// Result codes kept in uiTestResultStatus. PASS is the starting value and each failure
		/// replaces it. ExcuteSequence turns each member into a two-digit suffix, which for some
		/// members differs from the member's own value; for example, READDMA_FAIL (0x00) is
		/// reported as 02.
		/// </summary>
		public enum ReadWriteDMATestenum : uint
		{
			PASS = 0xFFFF,
			READDMA_FAIL = 0x00,
			WRITEDMA_FAIL = 0x04,
			READDMA_BUSY = 0x40,
			WRITEDMA_BUSY = 0x44,
			NOT_START = 0x06,
			TIMEOUT = 0x07,
			OTHER_FAIL = 0x08,
			NOT_SUPPORT = 0xF0,
			CRI_OVER = 0xE0,
			MISCOMPARE = 0xE2,
		}
		private const int RETRY = 2;
		/// <summary>
		/// Values of RdWrOperation, chosen from TestOption1: 1 selects write, 2 write then read
		/// back, 3 read, write and read back, and any other value selects read.
		/// </summary>
		private const byte READ_DMA =	0;
		private const byte WRITE_DMA =	1;
		private const byte DATA_WR_RD =	2;
		private const byte DATA_RD_WR_RD =		3;
		/// <summary>
		/// Values of SeqRndOperaion: TestOption2 equal to 1 picks random access, and any other
		/// value picks sequential access.
		/// </summary>
		private const byte SEQUENTIAL_ACCESS =	0;
		private const byte RANDOM_ACCESS =		1;

		/// <summary>
		/// Value stored in CHSRecord.btFlg for a data miscompare, beside 0 for a failed read and 1
		/// for a failed write.
		/// </summary>
		private const byte MISCOMPARE = 3;

		//	added for sstm3 preview2
		// 2007-10-22
		private const int RecCmdLen = 10;

		/// <summary>
		/// Current outcome, one of the ReadWriteDMATestenum values. It is set to PASS before a
		/// scan, overwritten by the scans and by CompareBufferFillData, mapped to the error code,
		/// and saved in the binary log.
		/// </summary>
		private uint uiTestResultStatus;
		/// <summary>
		/// Bounds of the tested range, set by SetParameters. The sequential scan steps from
		/// STARTLBA in blocks of LENGTH sectors and finishes with one block that ends at ENDLBA.
		/// </summary>
		private ulong STARTLBA;
		private ulong ENDLBA;
		private byte RdWrOperation;
		private byte SeqRndOperaion;
		private bool DataCompare;
		/// <summary>
		/// Error limit taken from TestCondition.ErrorLimit. A scan stops with CRI_OVER as soon as
		/// ulReportErrorLBA holds more records than this, so a limit of 0 stops on the first
		/// recorded error.
		/// </summary>
		private uint uiRHECriteria;
		/// <summary>
		/// Number of random blocks ScanDriveRamdomAccess tests, taken from TestCondition.TestCycle;
		/// the sequential scan does not read it.
		/// </summary>
		private uint uiNofTimes;
		/// <summary>
		/// Used by the scans to fetch the LBA of a failed command through GetErrLBA.
		/// </summary>
		private ATACommand ATACMD;
		/// <summary>
		/// Read and write command objects. Each scan creates new ones, and the random scan rebuilds
		/// them before each read or write it issues.
		/// </summary>
		private ReadDMAExt RdDMA;
		private WriteDMAExt WrDMA;
		/// <summary>
		/// Translates an error LBA into the cylinder, head and sector fields of a CHSRecord.
		/// </summary>
		private VND_TranslateLBAtoCHS xLBA;
		/// <summary>
		/// Block size in sectors for every DMA command; SetParameters replaces it with
		/// TestCondition.Spec1.
		/// </summary>
		private int LENGTH = 128;
		/// <summary>
		/// Scan time limit in seconds; ExcuteSequence replaces it before any scan runs.
		/// </summary>
		private int iTimeOut = 10;
		/// <summary>
		/// CHSRecord entries for every failed read, failed write and miscompare, in the order
		/// found. Its Count is checked against uiRHECriteria, and the list feeds both text reports
		/// and the binary log.
		/// </summary>
		private ArrayList ulReportErrorLBA = new ArrayList();
		/// <summary>
		/// Register snapshots shared by reference with the command objects. SaveBinaryLog writes
		/// them and DecodeBinFile refills them.
		/// </summary>
		private ArrayList CmdList = new ArrayList();

		/// <summary>
		/// Assigns no drive handles. DecodeBinFile reads only the stream and this object's fields,
		/// so it can run on an instance built this way.
		/// </summary>
		public ReadWriteDMATest()
        {
			return;
        }
		/// <summary>
		/// Keeps the I/O object, the port and the drive info for every later command; MaxLBA from
		/// Hdd_info bounds the LBA range and the random clamp.
		/// </summary>
		public ReadWriteDMATest( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info )
        {
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;

			InitParam();
			return;
        }

		/// <summary>
		/// Returns the fraction done, from 0 to 1, read under a lock on this instance for callers
		/// polling from another thread.
		/// </summary>
		public override double GetProgress()
		{
			double ret;
			lock(this)
			{
				ret = m_Progress;
			}
			return ret;
		}
		/// <summary>
		/// Worker-thread entry point. It returns the result count from ExcuteSequence: 1 for pass,
		/// 2 for NOT_START and 3 for any other failure.
		/// </summary>
		public override int RunThread()
		{
			return ExcuteSequence();
		}
		/// <summary>
		/// Must run before RunThread. It fixes the mode, the access pattern, the compare flag, the
		/// error limit and the LBA range, and picks the step number whose two hex digits begin
		/// ErrCodeOption.
		/// </summary>
		public override void SetParameters( TestConditionStruct TestCondition )
		{
			// Spec1 becomes the block length in sectors, and TestCycle becomes the number of
			// random iterations.
			LENGTH = Convert.ToInt32( TestCondition.Spec1 );
			uiNofTimes = (uint)Convert.ToInt64( TestCondition.TestCycle );
			if( TestCondition.TestOption1 == 1 )
			{
				RdWrOperation = WRITE_DMA;
			}
			else if( TestCondition.TestOption1 == 2 )
			{
				RdWrOperation = DATA_WR_RD;
			}
			else if( TestCondition.TestOption1 == 3 )
			{
				RdWrOperation = DATA_RD_WR_RD;
			}
			else
			{
				RdWrOperation	= READ_DMA;
			}

			if( TestCondition.TestOption2 == 1 )
			{
				SeqRndOperaion	= RANDOM_ACCESS;
			}
			else
			{
				SeqRndOperaion	= SEQUENTIAL_ACCESS;
			}

			// The compare flag only matters in the two read-back modes, since only their read-back
			// step checks the buffer.
			if( TestCondition.TestOption4 == 1 )
			{
				DataCompare = true;
			}
			else
			{
				DataCompare = false;
			}

			uiRHECriteria = (uint)TestCondition.ErrorLimit;

			// A positive TestLBAPercent takes a slice of MaxLBA: mode 0 the last percent, mode 1 a
			// band centred on the midpoint, mode 2 the first percent. For MaxLBA 1,000,000 and 10
			// percent, mode 0 gives 900,000 to 1,000,000, mode 1 gives 450,000 to 550,000 and mode
			// 2 gives 0 to 100,000. Any other mode value leaves STARTLBA and ENDLBA unchanged.
			if( TestCondition.TestLBAPercent > 0 )
			{
				if(TestCondition.TestLBAPercentIn0Mid1Out2 == 0)
				{
					STARTLBA = (m_Hddinfo.MaxLBA * (ulong)(100 - TestCondition.TestLBAPercent)) / 100;
					ENDLBA = m_Hddinfo.MaxLBA;
				}
				else if(TestCondition.TestLBAPercentIn0Mid1Out2 == 1)
				{
					STARTLBA = m_Hddinfo.MaxLBA/2 - m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent / 200;
					ENDLBA = m_Hddinfo.MaxLBA /2 + m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent / 200;
				}
				else if(TestCondition.TestLBAPercentIn0Mid1Out2 == 2)
				{
					STARTLBA = 0;
					ENDLBA = m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent / 100;
				}
			}
			else //  Edited - 2007-10-10
			{
				// Without a percent, the explicit range is used only when End_LBA is above
				// Start_LBA. Otherwise the scan starts at 0 and ends at End_LBA, or at MaxLBA when
				// End_LBA is 0.
				if(TestCondition.End_LBA > TestCondition.Start_LBA)
				{
					STARTLBA = (ulong)TestCondition.Start_LBA;
					ENDLBA = (ulong)TestCondition.End_LBA;
				}
				else
				{
					STARTLBA = 0;
					if(TestCondition.End_LBA == 0)
					{
						ENDLBA = m_Hddinfo.MaxLBA;
					}
					else
					{
						ENDLBA = (ulong)TestCondition.End_LBA;
					}
				}
			}

			// The step number follows mode and access. Both read-back modes share one pair of
			// numbers, the read mode has its own pair, and the write mode takes the remaining
			// pair.
			if( (RdWrOperation == DATA_RD_WR_RD) || (RdWrOperation == DATA_WR_RD) )
			{
				if( SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					m_StepResult.StepNumber = (byte)OptionStepNumber.SequentialDMADATA_CompareTest;
				}
				else
				{
					m_StepResult.StepNumber = (byte)OptionStepNumber.RandomDMADATACompareTest;
				}
			}
			else if( RdWrOperation == READ_DMA )
			{
				if( SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					m_StepResult.StepNumber = (byte)OptionStepNumber.SequentialReadDMATest;
				}
				else
				{
					m_StepResult.StepNumber = (byte)OptionStepNumber.RandomReadDMATest;
				}
			}
			else
			{
				if( SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					m_StepResult.StepNumber = (byte)OptionStepNumber.SequentialWriteDMATest;
				}
				else
				{
					m_StepResult.StepNumber = (byte)OptionStepNumber.RandomWriteDMATest;
				}
			}
			// ErrCodeOption starts as the step number in two hex digits, and ExcuteSequence
			// appends a two-digit status so that SaveBinaryLog can parse four hex digits as one
			// ushort. For example, a step number of 0x1A followed by READDMA_FAIL gives "1A02".
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2"); //  edited 2007-11-1
		}
        
        /// <summary>
        /// Runs the whole test in order: IDENTIFY, timeout sizing, command-history setup, one scan,
        /// error code and result count, report text and binary log. It then sets progress to 1 and
        /// stores and returns the result count.
        /// </summary>
        public int ExcuteSequence()
		{
			//	1. Check HDD is connected or not
			ATAIdentify cmdIdentify = new ATAIdentify( m_diTest, ref m_alCommandLIst);
			// A return of 0 means the IDENTIFY succeeded and its buffer can be read for the
			// timeout.
			int rtnCmdIdentify = cmdIdentify.IssueCommand( m_ptAtaIO );

			if( rtnCmdIdentify == 0 )
			{
				// Index 89 of the IDENTIFY buffer is multiplied by 2*60*3 and halved, which is a
				// factor of 180; a value of 10 gives 1800 seconds.
				this.iTimeOut = (int)cmdIdentify.uiBuffer[ 89 ];
				this.iTimeOut = (iTimeOut * 2 * 60 * 3 ) / 2;
			}
			else
			{
				// Fallback when IDENTIFY fails: MaxLBA integer-divided by 19535885, plus one,
				// times 18,000 seconds. A MaxLBA of 39,071,770 gives (2 + 1) * 18000 = 54,000
				// seconds.
				this.iTimeOut = (int)((this.m_Hddinfo.MaxLBA) / 19535885 + 1d)*5*60*60;
			}

			// A zero from IDENTIFY would leave a zero limit, so the size-based value is used
			// instead.
			if( this.iTimeOut < 1 )
			{
				this.iTimeOut = (int)((this.m_Hddinfo.MaxLBA) / 19535885 + 1d)*5*60*60;
			}
			// Any value still below 1 is negated, so a negative product from the int arithmetic
			// turns positive.
			if( this.iTimeOut < 1 )
			{
				this.iTimeOut *= -1;
			}

			this.ATACMD	=	new ATACommand( );
			
			// The snapshot size comes from the register count of a new ATACommand. One array
			// object is added RecCmdLen times, so CmdList starts with ten references to the same
			// empty snapshot.
			byte[,] TempCmdReg = new byte[ATACMD.IssueRegister.Length,2];
			for( int i=0; i<RecCmdLen; i++ )
			{
				CmdList.Add( TempCmdReg );
			}

			// These instances receive CmdList by ref before any scan runs. ScanDriveRamdomAccess
			// disposes these same fields on entry, so they must exist before it is called.
			this.RdDMA	= new ReadDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, ref CmdList, RecCmdLen );
			this.WrDMA	= new WriteDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, 0, ref CmdList, RecCmdLen );

			RdDMA.Dispose();
			WrDMA.Dispose();

			//	2. Issue DMA by setting	
			this.uiTestResultStatus	=	(uint)ReadWriteDMATestenum.PASS;
			
			// TestOption2 chooses between the full sequential sweep and uiNofTimes random blocks.
			// Both scans report through uiTestResultStatus, ulReportErrorLBA and m_Progress; their
			// return value is not used here.
			if( SeqRndOperaion == SEQUENTIAL_ACCESS )
			{
				ScanDriveSurface();
			}
			else
			{
				ScanDriveRamdomAccess();
			}

			//	2007-10-05, added for STD ONLY
            switch (this.uiTestResultStatus)
            {
				// Appends the status suffix to the step number. For most cases the suffix is the
				// status value itself, but NOT_START, OTHER_FAIL, READDMA_BUSY and READDMA_FAIL
				// append F2, EF, 42 and 02 instead.
				case (uint)ReadWriteDMATestenum.NOT_SUPPORT:
					m_StepResult.ErrCodeOption += ((byte)0xF0).ToString("X2");
					break;

				case (uint)ReadWriteDMATestenum.CRI_OVER:
					m_StepResult.ErrCodeOption += ((byte)0xE0).ToString("X2");
					break;

				case (uint)ReadWriteDMATestenum.MISCOMPARE:
					m_StepResult.ErrCodeOption += ((byte)0xE2).ToString("X2");
					break;
				// PASS replaces the whole code with 0000 instead of appending to it.
				case (uint)ReadWriteDMATestenum.PASS:
				{
					ushort tsd = 0;
					m_StepResult.ErrCodeOption = tsd.ToString("X4");
				}
					break;
				case (uint)ReadWriteDMATestenum.NOT_START:
					m_StepResult.ErrCodeOption += ((byte)0xF2).ToString("X2");	//0xF2
					break;

				case (uint)ReadWriteDMATestenum.OTHER_FAIL:
					m_StepResult.ErrCodeOption += ((byte)0xEF).ToString("X2");	//0xEF
					break;

				case (uint)ReadWriteDMATestenum.READDMA_BUSY:
					m_StepResult.ErrCodeOption += ((byte)0x42).ToString("X2");	//0x42
					break;
				case (uint)ReadWriteDMATestenum.READDMA_FAIL:
					m_StepResult.ErrCodeOption += ((byte)0x02).ToString("X2");	//0x02
					break;
				case (uint)ReadWriteDMATestenum.WRITEDMA_BUSY:
					m_StepResult.ErrCodeOption += ((byte)ReadWriteDMATestenum.WRITEDMA_BUSY).ToString("X2");	//0x44
					break;
				case (uint)ReadWriteDMATestenum.WRITEDMA_FAIL:
					m_StepResult.ErrCodeOption += ((byte)ReadWriteDMATestenum.WRITEDMA_FAIL).ToString("X2");	//0x04
					break;
				case (uint)ReadWriteDMATestenum.TIMEOUT:
					m_StepResult.ErrCodeOption += ((byte)ReadWriteDMATestenum.TIMEOUT).ToString("X2");	//0x07
					break;
			}
			
			int result_cnt = 0;

			// Pass gives count 1 and stop flag 0. NOT_START gives count 2 and any other status
			// gives count 3; both non-pass results set stop flag 0x11.
			if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.PASS )
			{
				result_cnt = 1;
				this.m_StepResult.TestStopFlag = 0;
			}
			else
			{
				if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.NOT_START )
				{
					result_cnt = 2;
				}
				else
				{
					result_cnt = 3;
				}
				this.m_StepResult.TestStopFlag = 0x11;
			}

			// A Form1.pSecurityLevel of 5 or above picks the detailed report with CHS fields and
			// command history, and lower levels get LBAs only. The text is appended to
			// m_strErrMsg, and that whole builder is then appended to m_strErrMsg_STD.
			int pSecurityLevel = Form1.pSecurityLevel;
			if( pSecurityLevel >= 5 )
			{
				m_strErrMsg_STD.Append( m_strErrMsg.Append( ShowReultLog() ) );
			}
			else
			{
				m_strErrMsg_STD.Append( m_strErrMsg.Append( ShowReultLogSTD() ) );
			}

			// The end time must be set before SaveBinaryLog, which writes it.
			m_StepResult.TestEndTime	=	System.DateTime.Now;
			SaveBinaryLog();

			m_Progress	=	1;

			m_iRsltCode = result_cnt;
			return result_cnt;
		}
		/// <summary>
		/// Walks the range in blocks of LENGTH sectors from STARTLBA, running on each block the
		/// reads and writes the mode asks for, then repeats the steps on one block ending at ENDLBA
		/// to cover the tail left by the division. A failed read records the error and re-reads
		/// from the sector after it until a read succeeds, the remaining length runs out or the
		/// limit is passed. A failed write is issued once more and then recorded. It returns the
		/// last command result.
		/// </summary>
		public int ScanDriveSurface()
		{
			int iReturn = -1;
			ulong fnbNofIterations;
			
			// Only whole blocks are counted. For STARTLBA 0, ENDLBA 1000 and LENGTH 128, seven
			// blocks cover LBAs 0 to 895, and the tail block below starts at 872.
			fnbNofIterations = (ENDLBA - STARTLBA) / (ushort)LENGTH;
			m_Progress = 0;
			int sec;
			
			System.DateTime dtStart = System.DateTime.Now; //[Calendar class can be used instead.]
			System.DateTime dtEnd;
			System.TimeSpan spanDifference;

			// New command objects for this scan; both take the same CmdList by ref.
			this.RdDMA = new ReadDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, ref CmdList, RecCmdLen );
			this.WrDMA = new WriteDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, 0, ref CmdList, RecCmdLen );
			this.xLBA = new VND_TranslateLBAtoCHS( this.m_diTest, this.m_Hddinfo );
			this.ATACMD	=	new ATACommand( m_diTest );

			for(ulong rl=0; rl<fnbNofIterations ; rl++)
			{
				if( RdWrOperation == DATA_RD_WR_RD || RdWrOperation == READ_DMA )
				{
					// IssueCommand returns 0 on success. A return of 2 maps to the busy status, 1
					// to the fail status, and any other nonzero value to OTHER_FAIL.
					iReturn = this.RdDMA.IssueCommand( STARTLBA + rl * (ushort)LENGTH, (uint)LENGTH );

					if( iReturn != 0 )
					{
						if( iReturn == 2 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
						}
						else if( iReturn == 1 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
						}
						else
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
						}
						
						// Each pass records the LBA given by GetErrLBA, using the 48-bit form when
						// Over48BitLBAFlag is set, and xLBA fills in its CHS fields before the
						// record is stored.
						do
						{
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 0;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}

							this.ulReportErrorLBA.Add( ChsForError );

							// The remaining length is (rl + 1) * LENGTH minus the error LBA,
							// capped at LENGTH, and the retry reads from the next sector for one
							// sector fewer. For rl 0, LENGTH 128 and an error at LBA 100, si_leng
							// is 28 and the retry covers LBAs 101 to 127.
							int si_leng = (int)((rl + 1) * (ushort)LENGTH - ChsForError.ulLBA );
							if( si_leng > LENGTH )
							{
								si_leng = LENGTH;
							}
							// A length below 1, or a record count above uiRHECriteria, ends the
							// retries and leaves iReturn nonzero.
							if( (si_leng < 1) || (ulReportErrorLBA.Count > uiRHECriteria) )
							{
								break;
							}
							iReturn = this.RdDMA.IssueCommand( ChsForError.ulLBA + 1, (uint)si_leng - 1 );
						}
						while( iReturn != 0 );
					}
				}

				if( RdWrOperation == DATA_RD_WR_RD || RdWrOperation == DATA_WR_RD || RdWrOperation == WRITE_DMA )
				{
					// A failed write is issued once more at the same LBA. Only a second failure
					// sets the status and records one error with btFlg 1, and no partial re-write
					// follows.
					iReturn = this.WrDMA.IssueCommand( STARTLBA + rl * (ushort)LENGTH, (uint)LENGTH );
					if( iReturn != 0 )
					{
						iReturn = this.WrDMA.IssueCommand( STARTLBA + rl * (ushort)LENGTH, (uint)LENGTH );
					
						if( iReturn != 0 )
						{
							if( iReturn == 2 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.WRITEDMA_BUSY;
							}
							else if( iReturn == 1 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.WRITEDMA_FAIL;
							}
							else
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
							}
							
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 1;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}

							this.ulReportErrorLBA.Add( ChsForError );
						}
					}
				}
				// Read-back step for the two data modes. On success with DataCompare set, every
				// byte is compared with 0x00.
				if( RdWrOperation == DATA_WR_RD || RdWrOperation == DATA_RD_WR_RD )
				{
					iReturn = this.RdDMA.IssueCommand( STARTLBA + rl * (ushort)LENGTH, (uint)LENGTH );

					if( iReturn != 0 )
					{
						if( iReturn == 2 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
						}
						else if( iReturn == 1 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
						}
						else
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
						}

						do
						{
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 0;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );

							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}
							this.ulReportErrorLBA.Add( ChsForError );
							int si_leng = (int)((rl + 1) * (ushort)LENGTH - ChsForError.ulLBA);
							if( si_leng > LENGTH )
							{
								si_leng = LENGTH;
							}
							if( (si_leng < 1) || (this.ulReportErrorLBA.Count > uiRHECriteria) )
							{
								break;
							}
							iReturn = this.RdDMA.IssueCommand( ChsForError.ulLBA + 1, (uint)(si_leng - 1) );
						}
						while( iReturn != 0 );
					}
					else
					{
						if( this.DataCompare )
						{
							int iOffset = 0;
							// On a mismatch the call returns 1, and iOffset holds the sector index
							// within the block, so the recorded LBA is the block start plus that
							// index. A mismatch at byte 1300 gives an offset of 2.
							iReturn = this.CompareBufferFillData( this.RdDMA.bytBuffer, 0x00, ref iOffset );

							if( iReturn != 0 )
							{
								CHSRecord ChsForError = new CHSRecord();
								ChsForError.btFlg = MISCOMPARE;
								ChsForError.ulLBA = STARTLBA + (rl * (ushort)LENGTH) + (ulong)iOffset;
								this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );	//	edited 223007-10-28
								this.ulReportErrorLBA.Add( ChsForError );
								// MISCOMPARE is set only when no earlier failure has replaced
								// PASS, so an earlier read or write status is kept.
								if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.PASS )
								{
									uiTestResultStatus = (uint)ReadWriteDMATestenum.MISCOMPARE;
								}
							}
						}
					}
				}
				//	time out check
				dtEnd = System.DateTime.Now;
				spanDifference = dtEnd.Subtract( dtStart );
				// Elapsed seconds are built from the hours, minutes and seconds parts of the span.
				sec = spanDifference.Seconds;
				sec += spanDifference.Minutes * 60;
				sec += spanDifference.Hours * 60 * 60;
                		// Passing the error limit ends the scan at once with CRI_OVER, skipping
                		// the tail block and the Dispose calls below.
                		if( this.ulReportErrorLBA.Count > this.uiRHECriteria )
				{
					this.uiTestResultStatus = (uint)ReadWriteDMATestenum.CRI_OVER;
					return iReturn;
				}

				// Progress advances only after a block whose last step succeeded; after block 3 of
				// 7 it shows 3/7.
				if( iReturn == 0 )
				{
					m_Progress = (double)rl / (double)fnbNofIterations;
				}
				else
				{
					// A nonzero last result with any of these statuses ends the loop, so the sweep
					// stops at the first block that still fails after its retries. The time limit
					// is checked only when the status is none of them.
					if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.READDMA_BUSY || 
						this.uiTestResultStatus == (uint)ReadWriteDMATestenum.READDMA_FAIL ||
						this.uiTestResultStatus == (uint)ReadWriteDMATestenum.WRITEDMA_FAIL || 
						this.uiTestResultStatus == (uint)ReadWriteDMATestenum.WRITEDMA_BUSY || 
						this.uiTestResultStatus == (uint)ReadWriteDMATestenum.MISCOMPARE ||
						this.uiTestResultStatus == (uint)ReadWriteDMATestenum.OTHER_FAIL )
					{
						break;	//	already set;
					}
					
					if( sec > iTimeOut )
					{
						this.uiTestResultStatus = (uint)ReadWriteDMATestenum.TIMEOUT;
						break;
					}
				}
			}
			
			// The tail block runs only when the loop ended on a success, and it repeats the mode's
			// steps on ENDLBA - LENGTH.
			if( iReturn == 0 )
			{
				if( RdWrOperation == DATA_RD_WR_RD || RdWrOperation == READ_DMA )
				{
					iReturn = this.RdDMA.IssueCommand( ENDLBA - (ulong)LENGTH, (uint)LENGTH );

					if( iReturn != 0 )
					{
						if( iReturn == 2 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
						}
						else if( iReturn == 1 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
						}
						else
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
						}

						do
						{
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 0;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}
							this.ulReportErrorLBA.Add( ChsForError );
							// For the tail, the remaining length is measured to MaxLBA and capped
							// at LENGTH. An error LBA above MaxLBA is pulled back to MaxLBA -
							// LENGTH before the retry.
							int si_leng = (int)(this.m_Hddinfo.MaxLBA - ChsForError.ulLBA);
							if( ChsForError.ulLBA > this.m_Hddinfo.MaxLBA )
							{
								ChsForError.ulLBA = this.m_Hddinfo.MaxLBA - (ulong)LENGTH;
							}
							if( si_leng > LENGTH )
							{
								si_leng = LENGTH;
							}
							if( (si_leng < 1) || (this.ulReportErrorLBA.Count > uiRHECriteria) )
							{
								break;
							}
							iReturn = this.RdDMA.IssueCommand( ChsForError.ulLBA + 1, (uint)si_leng - 1 );
						}
						while( iReturn != 0 );
					}
				}
				if( RdWrOperation == DATA_RD_WR_RD || RdWrOperation == DATA_WR_RD || RdWrOperation == WRITE_DMA )
				{
					iReturn = this.WrDMA.IssueCommand( ENDLBA - (ulong)LENGTH, (uint)LENGTH );
					if( iReturn != 0 )
					{
						iReturn = this.WrDMA.IssueCommand( ENDLBA - (ulong)LENGTH, (uint)LENGTH );
						if (iReturn != 0)
						{
							if( iReturn == 2 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.WRITEDMA_BUSY;
							}
							else if( iReturn == 1 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.WRITEDMA_FAIL;
							}
							else
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
							}
							
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 1;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );
							this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );	//	edited 223007-10-28
							this.ulReportErrorLBA.Add( ChsForError );
						}
					}
				}

				if( RdWrOperation == DATA_WR_RD || RdWrOperation == DATA_RD_WR_RD )
				{
					// Tail read-back: success leads to the compare, and failure leads to the
					// re-read loop. Here that loop also stops once the record count passes the
					// limit, and it sets the status afresh on each pass.
					iReturn = this.RdDMA.IssueCommand( ENDLBA - (ulong)LENGTH, (uint)LENGTH );

					if( iReturn == 0 )
					{
						if( this.DataCompare )
						{
							int iOffset = 0;
							iReturn = this.CompareBufferFillData( this.RdDMA.bytBuffer, 0x00, ref iOffset );
							
							if( iReturn != 0 )
							{
								CHSRecord ChsForError = new CHSRecord();
								ChsForError.ulLBA = ENDLBA - (ulong)LENGTH + (ulong)iOffset;
								this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );	//	edited 223007-10-28
								this.ulReportErrorLBA.Add( ChsForError );
								if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.PASS )
								{
									uiTestResultStatus = (uint)ReadWriteDMATestenum.MISCOMPARE;
								}
							}
						}
					}
					else
					{
						do
						{
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 0;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}
							this.ulReportErrorLBA.Add( ChsForError );

							if( iReturn == 2 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
							}
							else if( iReturn == 1 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
							}
							else
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
							}
							
							int si_leng = (int)(this.m_Hddinfo.MaxLBA - ChsForError.ulLBA);
							if( ChsForError.ulLBA > this.m_Hddinfo.MaxLBA )
							{
								ChsForError.ulLBA = this.m_Hddinfo.MaxLBA - (ulong)LENGTH;
							}
							if( si_leng > LENGTH )
							{
								si_leng = LENGTH;
							}
							if( (si_leng < 1) || (this.ulReportErrorLBA.Count > uiRHECriteria) )
							{
								break;
							}
							iReturn = this.RdDMA.IssueCommand( ChsForError.ulLBA + 1, (uint)si_leng - 1 );
						}
						while( (iReturn != 0 ) && (this.ulReportErrorLBA.Count <= this.uiRHECriteria ) );
						// After the loop, a last result of 1 or 2 sets the status again to
						// READDMA_FAIL or READDMA_BUSY.
						if( iReturn == 1 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
						}
						if( iReturn == 2 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
						}
					}
				}
			}
            // This final limit check covers records added by the tail block.
            if( this.ulReportErrorLBA.Count > this.uiRHECriteria )
            {
				this.uiTestResultStatus = (uint)ReadWriteDMATestenum.CRI_OVER;
            }

			this.RdDMA.Dispose();
			this.WrDMA.Dispose();

			this.m_Progress = 1;
			
			return iReturn;
		}
		/// <summary>
		/// Tests uiNofTimes blocks at random start LBAs between STARTLBA and ENDLBA, and no block
		/// starts beyond MaxLBA - LENGTH. Each iteration rebuilds the command objects it uses and
		/// then runs the same read, write and read-back steps as the sequential scan on that block.
		/// It returns at once when the limit is passed or any failure status is set, and stops with
		/// TIMEOUT when the elapsed seconds exceed iTimeOut.
		/// </summary>
		public int ScanDriveRamdomAccess()
		{
			int iReturn = -1;
			int sec;
			
			System.DateTime dtStart = System.DateTime.Now; //[Calendar class can be used instead.]
			System.DateTime dtEnd;
			System.TimeSpan spanDifference;
			
			ulong iRandomLBA = 0;

			// Disposes the objects created in ExcuteSequence, so these fields must already be set.
			this.RdDMA.Dispose();
			this.WrDMA.Dispose();
			this.ATACMD			=	new ATACommand( m_diTest );
			this.xLBA			=	new VND_TranslateLBAtoCHS( this.m_diTest, this.m_Hddinfo );
			this.m_Progress		= 0;

			for( uint rl=0; rl<this.uiNofTimes; rl++ )
			{
				// Passing rl changes each iteration's seed even when the clock tick has not moved.
				iRandomLBA = MakeRandomLBA( STARTLBA, ENDLBA, rl );
				
				// With MaxLBA 1000 and LENGTH 128, any start of 872 or more becomes 872.
				if( iRandomLBA >= (this.m_Hddinfo.MaxLBA - (ulong)LENGTH) )
				{
					iRandomLBA = this.m_Hddinfo.MaxLBA - (ulong)LENGTH;
				}
				
				if( RdWrOperation == DATA_RD_WR_RD || RdWrOperation == READ_DMA )
				{
					this.RdDMA.Dispose();
					this.RdDMA = new ReadDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, ref CmdList, RecCmdLen );
					iReturn = this.RdDMA.IssueCommand( iRandomLBA, (uint)LENGTH );

					if( iReturn != 0 )
					{
						if( iReturn == 2 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
						}
						else if( iReturn == 1 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
						}
						else
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
						}

						do
						{
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 0;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );

							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}
							this.ulReportErrorLBA.Add( ChsForError );

							// The remaining length is iRandomLBA minus the error LBA, capped at
							// LENGTH, and the retry starts one sector past the error.
							int si_leng = (int)(iRandomLBA - ChsForError.ulLBA);
							if( si_leng > LENGTH )
							{
								si_leng = LENGTH;
							}
							if( (si_leng < 1) || (ulReportErrorLBA.Count > uiRHECriteria) )
							{
								break;
							}
							iReturn = this.RdDMA.IssueCommand( ChsForError.ulLBA + 1, (uint)si_leng - 1 );
						}
						while( iReturn != 0 );
					}
				}

				if( RdWrOperation == DATA_RD_WR_RD || RdWrOperation == DATA_WR_RD || RdWrOperation == WRITE_DMA )
				{
					this.WrDMA.Dispose();
					this.WrDMA = new WriteDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, 0, ref CmdList, RecCmdLen );
					iReturn = this.WrDMA.IssueCommand( iRandomLBA, (uint)LENGTH );
					
					if( iReturn != 0 )
					{
						// As in the sequential scan, one repeat of the write comes before anything
						// is recorded.
						iReturn = this.WrDMA.IssueCommand( iRandomLBA, (uint)LENGTH );
						if( iReturn != 0 )
						{
							if( iReturn == 2 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.WRITEDMA_BUSY;
							}
							else if( iReturn == 1 )
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.WRITEDMA_FAIL;
							}
							else
							{
								this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
							}
							
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 1;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );
							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}
							this.ulReportErrorLBA.Add( ChsForError );
						}
					}
				}

				if( RdWrOperation == DATA_WR_RD || RdWrOperation == DATA_RD_WR_RD )
				{
					// The reader is rebuilt for the read-back, just as before the first read.
					this.RdDMA.Dispose();
					this.RdDMA = new ReadDMAExt( this.m_diTest, m_ptAtaIO, m_Hddinfo, (uint)LENGTH, ref CmdList, RecCmdLen );
					iReturn = this.RdDMA.IssueCommand( iRandomLBA, (uint)LENGTH );

					if( iReturn != 0 )
					{
						if( iReturn == 2 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_BUSY;
						}
						else if( iReturn == 1 )
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.READDMA_FAIL;
						}
						else
						{
							this.uiTestResultStatus = (uint)ReadWriteDMATestenum.OTHER_FAIL;
						}
						
						do
						{
							CHSRecord ChsForError = new CHSRecord();
							ChsForError.btFlg = 0;
							ChsForError.ulLBA = this.ATACMD.GetErrLBA( m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag );
							this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );

							if( this.m_Hddinfo.Over48BitLBAFlag )
							{
								this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
							}
							else
							{
								this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
							}
							this.ulReportErrorLBA.Add( ChsForError );
							int si_leng = (int)(iRandomLBA - ChsForError.ulLBA);
							if( si_leng > LENGTH )
							{
								si_leng = LENGTH;
							}
							if( (si_leng < 1) || (ulReportErrorLBA.Count > uiRHECriteria) )
							{
								break;
							}
							iReturn = this.RdDMA.IssueCommand( ChsForError.ulLBA + 1, (uint)(si_leng - 1) );
						}
						while( iReturn != 0 );
					}
					else
					{
						if( this.DataCompare )
						{
							int iOffset = 0;
							iReturn = this.CompareBufferFillData( this.RdDMA.bytBuffer, 0x00, ref iOffset );
							// A first miscompare triggers one more read and compare of the same
							// block. Only a second miscompare is recorded, at iRandomLBA plus the
							// sector offset.
							if( iReturn != 0 )
							{
								iReturn = this.RdDMA.IssueCommand( iRandomLBA, (uint)LENGTH );
								iReturn = this.CompareBufferFillData( this.RdDMA.bytBuffer, 0x00, ref iOffset );
								if( iReturn != 0 )
								{
									CHSRecord ChsForError = new CHSRecord();
									ChsForError.btFlg = MISCOMPARE;
									ChsForError.ulLBA = iRandomLBA + (ulong)iOffset;
									this.xLBA.IssueCommand( m_ptAtaIO, ChsForError.ulLBA );
									if( this.m_Hddinfo.Over48BitLBAFlag )
									{
										this.xLBA.GetCHS48BitAddress( m_ptAtaIO, ref ChsForError, this.m_Hddinfo.blDisableDataReg );
									}
									else
									{
										this.xLBA.GetCHSAddress( m_ptAtaIO, ref ChsForError );
									}
									this.ulReportErrorLBA.Add( ChsForError );
									if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.PASS )
									{
										uiTestResultStatus = (uint)ReadWriteDMATestenum.MISCOMPARE;
									}
								}
							}
						}
					}
				}
				dtEnd = System.DateTime.Now;
				spanDifference = dtEnd.Subtract( dtStart );
				sec = spanDifference.Seconds;
				sec += spanDifference.Minutes * 60;
				sec += spanDifference.Hours * 60 * 60;
                if( this.ulReportErrorLBA.Count > this.uiRHECriteria )
				{
					this.uiTestResultStatus = (uint)ReadWriteDMATestenum.CRI_OVER;
					return iReturn;
				}
				
				// Unlike the sequential scan, any failure status ends the test here whatever
				// iReturn is, and the method returns without the Dispose calls below.
				if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.READDMA_BUSY || 
					this.uiTestResultStatus == (uint)ReadWriteDMATestenum.READDMA_FAIL ||
					this.uiTestResultStatus == (uint)ReadWriteDMATestenum.WRITEDMA_FAIL || 
					this.uiTestResultStatus == (uint)ReadWriteDMATestenum.WRITEDMA_BUSY || 
					this.uiTestResultStatus == (uint)ReadWriteDMATestenum.MISCOMPARE ||
					this.uiTestResultStatus == (uint)ReadWriteDMATestenum.OTHER_FAIL )
				{
					return iReturn;	//	already set;
				}
					
				if( sec > iTimeOut )
				{
					this.uiTestResultStatus = (uint)ReadWriteDMATestenum.TIMEOUT;
					break;
				}
				
				// Progress is the share of iterations done; iteration 25 of 100 shows 0.25.
				m_Progress = (double)rl / (double)uiNofTimes;
			}

			RdDMA.Dispose();
			WrDMA.Dispose();

			m_Progress =	1;
			return iReturn;
		}
        /// <summary>
        /// Scans the buffer for the first byte that differs from CompareTarget and returns 1 with
        /// iOffset set to that byte's 512-byte sector index. It returns 0 when every byte matches,
        /// including for an empty buffer. It also moves uiTestResultStatus from PASS to MISCOMPARE.
        /// </summary>
        private int CompareBufferFillData( byte[] bBuffer, byte CompareTarget, ref int iOffset )
		{
			int size = bBuffer.Length;

			for(int i=0; i<size; i++)
			{
				if( bBuffer[i] != CompareTarget )
				{
					iOffset = i/512;
					if( this.uiTestResultStatus == (uint)ReadWriteDMATestenum.PASS )
					{
						this.uiTestResultStatus = (uint)ReadWriteDMATestenum.MISCOMPARE;
					}
					return 1; //  miscmmpare error
				}
			}
			return 0;
		}
		/// <summary>
		/// Compares two buffers byte by byte. It returns 1 on a length difference or at the first
		/// differing byte, and 0 when they are equal, including when both are empty.
		/// </summary>
		private int CompareBufferFillData( byte[] bBufferA, byte[] bBufferB )
		{
			if ( bBufferA.Length != bBufferB.Length )
			{
				return 1;
			}
			for( int i=0; i<bBufferA.Length; i++ )
			{
				if( bBufferA[i] != bBufferB[i] )
				{
					return 1;
				}
			}
			return 0;
		}
		/// <summary>
		/// Seeds a new RandomGenerater with the current tick count plus n and scales its double by
		/// EndLBA - StartLBA - 1 before adding StartLBA. If the double is 0.5 and the range is 0 to
		/// 1001, the result is 500.
		/// </summary>
		private ulong MakeRandomLBA( ulong StartLBA, ulong EndLBA, ulong n )
		{
			ulong ulFinalLBA = 0;
			
			RandomGenerater td = new RandomGenerater();
			td.initRandomValue( (ulong)System.DateTime.Now.Ticks + n );

			ulFinalLBA = StartLBA + (ulong)( ( EndLBA - StartLBA - 1 ) * td.GetDoubleRndNum() );
			return ulFinalLBA;
		}
		
		/// <summary>
		/// Builds the detailed report. It starts with the operation name taken from mode and
		/// access, then the range, then one line per recorded error with its LBA in hex; at
		/// security level 5 or above, each error line also carries cylinder, head and sector. Five
		/// entries of command history follow the error lines, and with no errors a single no-error
		/// line is written instead.
		/// </summary>
		public StringBuilder ShowReultLog()
		{
			string sOperation = "";
			string head	=	"        ";
			
			if( RdWrOperation == DATA_WR_RD )
			{
				if( this.SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					sOperation = "Sequential Write then Read Compare DMA Test";
				}
				else
				{
					sOperation = "Random Write then Read Compare DMA Test";
				}
			}
			else if( RdWrOperation == DATA_RD_WR_RD )
			{
				if( this.SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					sOperation = "Sequential Read & Write then Read Compare DMA Test";
				}
				else
				{
					sOperation = "Random Read & Write then Read Compare DMA Test";
				}
			}
			else if( RdWrOperation == READ_DMA )
			{
				if (this.SeqRndOperaion == SEQUENTIAL_ACCESS)
				{
					sOperation = "Sequential Read DMA";
				}
				else
				{
					sOperation = "Random Read DMA";
				}
			}
			else if( RdWrOperation == WRITE_DMA )
			{
				if( this.SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					sOperation = "Sequential Write DMA";
				}
				else
				{
					sOperation = "Random Write DMA";
				}
			}
			
			StringBuilder stringBuilder = new StringBuilder();
			int pSecurityLevel = Form1.pSecurityLevel;
			
			stringBuilder.Append(head + sOperation + "\r\n" );
			// Range bounds are printed in hex, right-aligned in 12 characters.
			stringBuilder.Append( head + "Test Range  [Start LBA :" + string.Format( "{0,12}", this.STARTLBA.ToString("X") ) + "h -> End LBA :" + string.Format( "{0,12}", this.ENDLBA.ToString("X") ) + "h]" + "\r\n" );
			if( this.ulReportErrorLBA.Count != 0 )
			{
				for(int i=0 ; i<this.ulReportErrorLBA.Count; i++)
				{
					CHSRecord chsrec	= (CHSRecord)ulReportErrorLBA[i];
					if( pSecurityLevel >= 5 )
					{
						stringBuilder.Append( head + "Error LBA :" + string.Format( "{0,12}", chsrec.ulLBA.ToString("X") ) + "h" +
							"   Cyl: " + string.Format( "{0,8}", chsrec.ulCyl ) + "  H: " + string.Format( "{0,2}", chsrec.btHd ) + "   S: " + string.Format( "{0,4}", chsrec.uiSct ) + "\r\n" );
					}
					else
					{
						stringBuilder.Append( head + "Error LBA :" + string.Format( "{0,12}",chsrec.ulLBA.ToString("X") ) + "ｈ\r\n");
					}
				}
				// Command history is added only when errors were recorded.
				stringBuilder.Append( this.GetCommandHistory( 5, CmdList) );
			}
			else //  Edited - 2007-10-10
			{
				stringBuilder.Append( head + "No Uncorrectable Error" + "\r\n");
			}
			return stringBuilder;
		}
		/// <summary>
		/// Builds the same header as ShowReultLog but lists error LBAs only, with no CHS fields and
		/// no command history.
		/// </summary>
		public StringBuilder ShowReultLogSTD()
		{
			string sOperation = "";
			string head	=	"        ";
			
			if( RdWrOperation == DATA_WR_RD )
			{
				if( this.SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					sOperation = "Sequential Write then Read Compare DMA Test";
				}
				else
				{
					sOperation = "Random Write then Read Compare DMA Test";
				}
			}
			else if( RdWrOperation == DATA_RD_WR_RD )
			{
				if( this.SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					sOperation = "Sequential Read & Write then Read Compare DMA Test";
				}
				else
				{
					sOperation = "Random Read & Write then Read Compare DMA Test";
				}
			}
			else if( RdWrOperation == READ_DMA )
			{
				if (this.SeqRndOperaion == SEQUENTIAL_ACCESS)
				{
					sOperation = "Sequential Read DMA";
				}
				else
				{
					sOperation = "Random Read DMA";
				}
			}
			else if( RdWrOperation == WRITE_DMA )
			{
				if( this.SeqRndOperaion == SEQUENTIAL_ACCESS )
				{
					sOperation = "Sequential Write DMA";
				}
				else
				{
					sOperation = "Random Write DMA";
				}
			}
			
			StringBuilder stringBuilder = new StringBuilder();
			int pSecurityLevel = Form1.pSecurityLevel;
			
			stringBuilder.Append(head + sOperation + "\r\n" );
			stringBuilder.Append( head + "Test Range  [Start LBA :" + string.Format( "{0,12}", this.STARTLBA.ToString("X") ) + "h -> End LBA :" + string.Format( "{0,12}", this.ENDLBA.ToString("X") ) + "h]" + "\r\n" );
			if( this.ulReportErrorLBA.Count != 0 )
			{
				for(int i=0 ; i<this.ulReportErrorLBA.Count; i++)
				{
					CHSRecord chsrec	= (CHSRecord)ulReportErrorLBA[i];
					stringBuilder.Append( head + "Error LBA :" + string.Format( "{0,12}",chsrec.ulLBA.ToString("X") ) + "ｈ\r\n");
				}
			}
			else //  Edited - 2007-10-10
			{
				stringBuilder.Append( head + "No Uncorrectable Error" + "\r\n");
			}
			return stringBuilder;
			
		}
		
		/// <summary>
		/// Writes one record to the drive's binary log. A header goes first with zero sizes,
		/// followed by the step name in 30 chars, stop flag, start and end times, the error code as
		/// a ushort, status, limit, mode, access, range, the error records and then the command
		/// history. SaveLogHeaderUpDate then rewrites the header with the total size and the size
		/// up to the end of the error records. DecodeBinFile reads the fields in this same order.
		/// </summary>
		public override void SaveBinaryLog()
		{
			BinaryLogFile ba = new BinaryLogFile();

			int driveNo = this.m_ptAtaIO.bPortNum;
			FileStream stream = (FileStream)ba.Open( m_Hddinfo, driveNo, true );

			// lBeginPos marks the record start, so both sizes are measured from it with the header
			// included.
			long lSize, lBeginPos = stream.Position;

			long lSize2 = 0;
			uint uiSectorSize = 0;

			ba.SaveLogHeader( 0, (uint)OriginaterCode.ReadWriteDMATest, uiSectorSize, 0, stream );

			ba.WriteStrToChars( this.m_StepNameDisplay, 30, stream );
			ba.WriteByte( this.m_StepResult.TestStopFlag, stream );
			ba.WriteDateTime( this.m_StepResult.TestStartTime, stream );
			ba.WriteDateTime( this.m_StepResult.TestEndTime, stream );

			// ErrCodeOption must be hex digits that fit in 16 bits; "1A02" becomes 0x1A02.
			// Convert.ToUInt16 throws on anything else.
			ushort tsd = System.Convert.ToUInt16( this.m_StepResult.ErrCodeOption, 16 );
			ba.WriteUInt16( tsd, stream );
			ba.WriteUInt32( this.uiTestResultStatus, stream );
			ba.WriteUInt32( this.uiRHECriteria, stream );
			ba.WriteByte( this.RdWrOperation, stream );
			ba.WriteByte( this.SeqRndOperaion, stream );
			ba.WriteUInt64( this.STARTLBA, stream );
			ba.WriteUInt64( this.ENDLBA, stream );
			
			ba.WriteUInt32( (uint)this.ulReportErrorLBA.Count, stream );
			CHSRecord chsrec	= new CHSRecord();
			for(int i=0 ; i<this.ulReportErrorLBA.Count; i++)
			{
				chsrec	= (CHSRecord)ulReportErrorLBA[i];
				ba.WriteUInt64( chsrec.ulLBA, stream );
				ba.WriteUInt64( chsrec.ulCyl, stream );
				ba.WriteByte( chsrec.btHd, stream );
				ba.WriteUInt32( chsrec.uiSct, stream );
			}
			// lSize ends before the command history, so the header tells a reader where the
			// history begins.
			lSize = stream.Position - lBeginPos;

			//	2007-10-04 added Error Command Report
			ba.WriteUInt32( (uint)CmdList.Count, stream );
			for( int i=0; i<CmdList.Count; i++)
			{
				byte[,] TempCmdReg = (byte[,])CmdList[i];
				ba.WriteByteOfTwoDimensions( TempCmdReg, stream );
			}
			//	11.23
			lSize2 = stream.Position - lBeginPos;
			
			ba.SaveLogHeaderUpDate( (uint)lSize2, (uint)OriginaterCode.ReadWriteDMATest, uiSectorSize, (uint)lSize, stream );
			stream.Close();
		}
		/// <summary>
		/// Reads one record body in the order SaveBinaryLog wrote it, starting after the header,
		/// and restores the fields the reports use; ErrCodeOption is rebuilt as four hex digits.
		/// Error records and command snapshots are appended to the lists already held. The size,
		/// revision and originator arguments are not read, and the method always returns 0.
		/// </summary>
		public override uint DecodeBinFile( FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig )
		{
			uint uiErrFlg = 0;
			BinaryLogFile bf = new BinaryLogFile();

			this.m_StepNameDisplay = bf.ReadCharsToStr( 30, fs );
			this.m_StepResult.TestStopFlag = bf.ReadByte( fs );
			this.m_StepResult.TestStartTime = bf.ReadDateTime( fs );
			this.m_StepResult.TestEndTime = bf.ReadDateTime( fs );
			
			ushort tsd = bf.ReadUInt16( fs );
			this.m_StepResult.ErrCodeOption = tsd.ToString("X4");

			this.uiTestResultStatus = bf.ReadUInt32( fs );
			this.uiRHECriteria = bf.ReadUInt32( fs );
			this.RdWrOperation = (byte)bf.ReadByte( fs );
			this.SeqRndOperaion = (byte)bf.ReadByte( fs );
			this.STARTLBA = bf.ReadUInt64( fs );
			this.ENDLBA = bf.ReadUInt64( fs );

			int ulCount = (int)bf.ReadUInt32( fs );
			CHSRecord chsrec	= new CHSRecord();
			for(int i=0 ; i<ulCount ; i++)
			{
				chsrec	= new CHSRecord();
				chsrec.ulLBA	= bf.ReadUInt64( fs );
				chsrec.ulCyl	= bf.ReadUInt64( fs );
				chsrec.btHd	= bf.ReadByte( fs );
				chsrec.uiSct	= bf.ReadUInt32( fs );
				this.ulReportErrorLBA.Add( chsrec );
			}
			
			//	2007-10-04 added Error Command Report
			{
				// The command-history block follows the error records; each entry is a
				// two-dimensional register array added to CmdList.
				ulCount = (int)bf.ReadUInt32( fs );
				byte[,] TempCmdReg;
				for( int i=0; i<ulCount; i++)
				{
					TempCmdReg = bf.ReadByteOfTwoDimensions( fs );
					CmdList.Add( TempCmdReg );
				}
			}
			return uiErrFlg;
		}
	}
}
