/*
 * Defines several ATAReadWriteTest steps. Each constructor stores the DirectIO handle, the port
 * and the drive info, then calls InitParam. SetParameters turns a TestConditionStruct into block
 * size, LBA range, error limit and cycle count, and RunThread builds the ATA command objects and
 * hands control to an execute routine in the base class. The inquiry write/read compare step
 * instead drives two inner sequential tests, alternating a constant pattern with an incrementing
 * one until a time or count limit is reached. DiskPlot converts zone, cylinder and sector
 * positions into a plot radius and angle.
 */
using System;
using System.Text;

namespace NorteVex
{
	namespace ATATestSequence
	{
		/// <summary>
		/// Assigns a WriteSectors command to cmd and a ReadSectors command to CompCmd, then runs
		/// ExecuteReadWriteCompTest(1, 0). Both commands receive the same m_alCommandLIst by ref.
		/// </summary>
		sealed public class ATARandomWriteReadCompare : ATAReadWriteTest
		{
			public ATARandomWriteReadCompare(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;
				InitParam();
				// ErrCodeOption is the step number as two uppercase hex digits. For example, step
				// 26 gives "1A".
				m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumber.RandomWriteReadCompareTest;
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
			}

			/// <summary>
			/// Progress is currentCycle divided by maxCycle, e.g. 3 of 10 gives 0.3. It stays 0
			/// when maxCycle is 0, so the caller never sees NaN or infinity.
			/// </summary>
			public override double GetProgress()
			{
				double Progress = 0;

				if ( maxCycle > 0 )
				{
					Progress = (double)currentCycle / (double)maxCycle;
				}
				lock(this)
				{
					return Progress;
				}
			}

			override public int RunThread()
			{
				CompCmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				cmd = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				return ExecuteReadWriteCompTest(1,0);
			}

			public override void SetParameters (NorteVex.Common.TestConditionStruct TestCondition)
			{
				// A SectorCount of 0 means the default block of 256 sectors.
				if (TestCondition.SectorCount == 0)
				{
					SetBlock(256);
				}
				else
				{
					SetBlock((int)TestCondition.SectorCount);
				}
				SetStartLBA(TestCondition.Start_LBA);
				
				// An End_LBA of 0 means the range runs to the drive's MaxLBA.
				if (TestCondition.End_LBA == 0)
				{
					TestCondition.End_LBA = m_Hddinfo.MaxLBA;
				}
				SetEndLBA(TestCondition.End_LBA);

				// An ErrorLimit of 0 is raised to 1 before it is passed on.
				if (TestCondition.ErrorLimit == 0)
				{
					TestCondition.ErrorLimit = 1;
				}
				SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
				MaxCycle = TestCondition.TestCycle;
				// Only the value 1 sets FailSkip. Any other value leaves FailSkip as it was and
				// does not clear it.
				if (TestCondition.TestOption2 == 1)
				{
					FailSkip = true;
				}
				m_IsEnableLog = true;
				m_iEndTimeSec = 0;
			}
		}

		/// <summary>
		/// Same command pair as the write-read-compare step, but it passes (1, 1) to
		/// ExecuteReadWriteCompTest. It sets no step number and does not override SetParameters, so
		/// the base class version applies.
		/// </summary>
		sealed public class ATARandomReadWriteReadCompare : ATAReadWriteTest
		{
			public ATARandomReadWriteReadCompare(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;
				InitParam();
			}

			public override double GetProgress()
			{
				double Progress = 0;

				if ( maxCycle > 0 )
				{
					Progress = (double)currentCycle / (double)maxCycle;
				}
				lock(this)
				{
					return Progress;
				}
			}

			override public int RunThread()
			{
				CompCmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				cmd = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				return ExecuteReadWriteCompTest(1, 1);
			}
		}
		#region ATA FULLSTROKE SEEK TEST
		/// <summary>
		/// Issues ReadVerify commands through ExecuteFullStrokeTest. SetParameters matches the
		/// write-read-compare step, except that it can trim the end of the range.
		/// </summary>
		sealed public class ATAFullStrokeSeekTest : ATAReadWriteTest
		{
			public ATAFullStrokeSeekTest(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;
				InitParam();
				m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumber.FullStrokeSeekTest;
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
			}

			public override double GetProgress()
			{
				double Progress = 0;

				if ( maxCycle > 0 )
				{
					Progress = (double)currentCycle / (double)maxCycle;
				}
				lock(this)
				{
					return Progress;
				}
			}

			override public int RunThread()
			{
				cmd = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				return ExecuteFullStrokeTest();
			}

			public override void SetParameters (NorteVex.Common.TestConditionStruct TestCondition)
			{
				if (TestCondition.SectorCount == 0)
				{
					SetBlock(256);
				}
				else
				{
					SetBlock((int)TestCondition.SectorCount);
				}
				SetStartLBA(TestCondition.Start_LBA);

				if (TestCondition.End_LBA == 0)
				{
					TestCondition.End_LBA = m_Hddinfo.MaxLBA;
				}
				// m_iBlock is already set by SetBlock above. If a block starting at End_LBA would
				// pass MaxLBA, the end is pulled back by one block. For example, MaxLBA 1000 with
				// a 256-sector block turns End_LBA 1000 into 744, and 744 + 256 = 1000.
				if ((TestCondition.End_LBA + (ulong)m_iBlock) > m_Hddinfo.MaxLBA)
				{
					TestCondition.End_LBA = TestCondition.End_LBA - (ulong)m_iBlock;
				}
				SetEndLBA(TestCondition.End_LBA);

				if (TestCondition.ErrorLimit == 0)
				{
					TestCondition.ErrorLimit = 1;
				}
				SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
				MaxCycle = TestCondition.TestCycle;
				if (TestCondition.TestOption2 == 1)
				{
					FailSkip = true;
				}
				m_IsEnableLog = true;
				m_iEndTimeSec = 0;
			}
		}
		#endregion
		#region ATA BUTTERFLY SEEK TEST
		/// <summary>
		/// Issues ReadVerify commands through ExecuteButterflyTest. Its parameter mapping has no
		/// end-of-range trim.
		/// </summary>
		sealed public class ATAButterflySeekTest : ATAReadWriteTest
		{
			public ATAButterflySeekTest(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;
				InitParam();
				m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumber.ButterflySeekTest;
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
			}

			public override double GetProgress()
			{
				double Progress = 0;

				if ( maxCycle > 0 )
				{
					Progress = (double)currentCycle / (double)maxCycle;
				}
				lock(this)
				{
					return Progress;
				}
			}

			public override int RunThread()
			{
			cmd = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				return ExecuteButterflyTest();
			}

			public override void SetParameters(NorteVex.Common.TestConditionStruct TestCondition)
			{
				if (TestCondition.SectorCount == 0)
				{
					SetBlock(256);
				}
				else
				{
					SetBlock((int)TestCondition.SectorCount);
				}
				SetStartLBA(TestCondition.Start_LBA);

				if (TestCondition.End_LBA == 0)
				{
					TestCondition.End_LBA = m_Hddinfo.MaxLBA;
				}
				SetEndLBA(TestCondition.End_LBA);

				if (TestCondition.ErrorLimit == 0)
				{
					TestCondition.ErrorLimit = 1;
				}
				SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
				MaxCycle = TestCondition.TestCycle;
				if (TestCondition.TestOption2 == 1)
				{
					FailSkip = true;
				}
				m_IsEnableLog = true;
				m_iEndTimeSec = 0;
			}
		}
		#endregion
		#region ATA Crescendo SEEK TEST
		/// <summary>
		/// Issues ReadVerify commands through ExecuteCrescendoTest, with the same parameter mapping
		/// as the butterfly step.
		/// </summary>
		sealed public class ATACrescendoSeekTest : ATAReadWriteTest
		{
			public ATACrescendoSeekTest(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;
				InitParam();
				m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumber.CrescendoSeekTest;
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
			}

			public override double GetProgress()
			{
				double Progress = 0;

				if ( maxCycle > 0 )
				{
					Progress = (double)currentCycle / (double)maxCycle;
				}
				lock(this)
				{
					return Progress;
				}
			}

			public override int RunThread()
			{
			cmd = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				return ExecuteCrescendoTest();
			}

			public override void SetParameters(NorteVex.Common.TestConditionStruct TestCondition)
			{
				if (TestCondition.SectorCount == 0)
				{
					SetBlock(256);
				}
				else
				{
					SetBlock((int)TestCondition.SectorCount);
				}
				SetStartLBA(TestCondition.Start_LBA);

				if (TestCondition.End_LBA == 0)
				{
					TestCondition.End_LBA = m_Hddinfo.MaxLBA;
				}
				SetEndLBA(TestCondition.End_LBA);

				if (TestCondition.ErrorLimit == 0)
				{
					TestCondition.ErrorLimit = 1;
				}
				SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
				MaxCycle = TestCondition.TestCycle;
				if (TestCondition.TestOption2 == 1)
				{
					FailSkip = true;
				}
				m_IsEnableLog = true;
				m_iEndTimeSec = 0;
			}
		}
		#endregion
		#region ATA SEQREAD STREAM
		/// <summary>
		/// Issues ReadStreamPIO commands through ExecuteReadWriteTest. It carries a 16-bit feature
		/// value built from two test options.
		/// </summary>
		sealed public class ATASeqReadStream : ATAReadWriteTest
		{
			/// <summary>
			/// High byte of m_uiFeature, taken from TestOption3.
			/// </summary>
			private byte m_FTReg_Ex;
			/// <summary>
			/// Low byte of m_uiFeature, taken from TestOption4.
			/// </summary>
			private byte m_FTReg;
			private uint m_uiFeature;

			public ATASeqReadStream(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;

				InitParam();
			}

			public override void SetParameters(NorteVex.Common.TestConditionStruct TestCondition)
			{
				if(TestCondition.SectorCount == 0){
					SetBlock(256);
				}
				else{
					SetBlock((int)TestCondition.SectorCount);
				}
				SetStartLBA(TestCondition.Start_LBA);
				if(TestCondition.End_LBA == 0){
					TestCondition.End_LBA = m_Hddinfo.MaxLBA;
				}
				SetEndLBA(TestCondition.End_LBA);

				if(TestCondition.ErrorLimit == 0){
					// The default error limit here is 5, not 1. This step also never sets
					// FailSkip.
					TestCondition.ErrorLimit = 5;
				}
				SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
				MaxCycle = TestCondition.TestCycle;
				Over48BitLBAFlag = m_Hddinfo.Over48BitLBAFlag;

				m_FTReg_Ex = (byte)TestCondition.TestOption3;
				m_FTReg = (byte)TestCondition.TestOption4;
				// Combines the two option bytes, e.g. TestOption3 0x12 and TestOption4 0x34 give
				// 0x1234.
				m_uiFeature = (uint)m_FTReg;
				m_uiFeature += (uint)m_FTReg_Ex << 8;
				m_IsEnableLog = true;
				m_iEndTimeSec = 0;
			}

			override public int RunThread()
			{
				// uiFTReg is assigned after construction and before ExecuteReadWriteTest runs, so
				// SetParameters must be called first for the feature value to be set.
				cmd = new NorteVex.ATAQualenixCommands.ReadStreamPIO(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				((NorteVex.ATAQualenixCommands.ReadStreamPIO)cmd).uiFTReg = m_uiFeature;

				return ExecuteReadWriteTest(0);
			}
		}
		#endregion
		#region ATA INQ WRITE READ COMPARE
		/// <summary>
		/// Alternates constant and incrementing 256-word patterns. For each pattern it writes with
		/// the inner sequential write test, then reads back and compares with the inner
		/// read-compare test. It stops at the first failure or when CheckTestEnd reports the end.
		/// </summary>
		public class ATAInqWriteReadCompare : ATAReadWriteTest
		{
			/// <summary>
			/// Start time for the time-based end. It is set when ExecuteInqWRCompareTest begins.
			/// </summary>
			private DateTime m_dtStartTime;
			/// <summary>
			/// Number of inquiry end values completed, where each one is two write-and-compare
			/// passes.
			/// </summary>
			private int m_iTestCount;
			/// <summary>
			/// Count limit used when no time limit is set.
			/// </summary>
			private int m_iMaxCount;

			private ATASeqWriteSct m_tWrite;
			private ATASeqReadSctCmp m_tReadCmp;

			public ATAInqWriteReadCompare(
				NorteVexDirectIO.DirectIO diTest
				,NorteVex.Common.PortInfo ptAtaIO
				,NorteVex.Common.HDDInfoStruct Hdd_info
				)
			{
				m_diTest = diTest;
				m_ptAtaIO = ptAtaIO;
				m_Hddinfo = Hdd_info;
				InitParam();
			}

			/// <summary>
			/// Calls CheckTestEnd only to refresh m_Progress and ignores its continue flag.
			/// </summary>
			public override double GetProgress()
			{
				double Progress = 0;

				CheckTestEnd(0);
				Progress = (double)m_Progress;

				lock(this)
				{
					return Progress;
				}
			}

			public override void SetParameters(NorteVex.Common.TestConditionStruct TestCondition)
			{
				// The inner tests are created here, so SetParameters must run before RunThread,
				// which uses them.
				m_tWrite = new ATASeqWriteSct(m_diTest, m_ptAtaIO, m_Hddinfo);
				m_tReadCmp = new ATASeqReadSctCmp(m_diTest, m_ptAtaIO, m_Hddinfo);

				// The caller's range and block size are replaced by LBA 0–4095 in 256-sector
				// blocks. Both inner tests and this test use that range.
				TestCondition.Start_LBA = 0;
				TestCondition.End_LBA = 4095;
				TestCondition.SectorCount = 256;

				m_tWrite.SetParameters(TestCondition);
				// Logging is switched off after each inner SetParameters call, so this value is
				// the one that holds.
				m_tWrite.m_IsEnableLog = false;

				m_tReadCmp.SetParameters(TestCondition);
				m_tReadCmp.m_IsEnableLog = false;

				SetBlock(256);
				SetStartLBA(0);
				SetEndLBA(4095);

				if(TestCondition.ErrorLimit == 0){
					TestCondition.ErrorLimit = 5;
				}
				SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
				MaxCycle = TestCondition.TestCycle;
				Over48BitLBAFlag = m_Hddinfo.Over48BitLBAFlag;

				if (TestCondition.TestOption2 == 1)
				{
					FailSkip = true;
				}
				m_IsEnableLog = true;
				// TestOption3 is read as minutes. A value of 0 keeps m_iEndTimeSec at 0, which
				// selects the count-based end in CheckTestEnd.
				m_iEndTimeSec = (int)TestCondition.TestOption3 * 60;
				if (m_iBlock != 0)
				{
					// With the fixed range this is 512 × (4096 / 256) = 8192. One pass over both
					// patterns adds 512 to m_iTestCount, so the test ends after 16 full passes.
					m_iMaxCount = 512 * (int)((m_ulEndLBA - m_ulStartLBA + 1) / (ulong)m_iBlock);
				}
				else
				{
					m_iMaxCount = 512 * (int)((m_ulEndLBA - m_ulStartLBA + 1) / 1);
				}
			}

			public override int RunThread()
			{
				return ExecuteInqWRCompareTest(0);
			}

			/// <summary>
			/// Each outer pass runs two start values (0x00 and 0xFF), each over 256 end values, and
			/// each end value gets two write/compare passes. A failure returns at once with rslt 3
			/// and TestStopFlag 1. The return value is always iRet, which stays 0.
			/// </summary>
			public int ExecuteInqWRCompareTest(int iSeekMode)
			{
				// fSwitch persists across passes. Because the inner loop runs twice, each end
				// value writes the base pattern first and the incrementing pattern second.
				bool fSwitch = true;	//true: base pattern, false: incrementing pattern
				int iRet = 0;
				int iPattern;
				int i;
				int iInqEnd;
				byte btInqStart;
				byte btInqEnd;
				uint[] uiArray;
				NorteVex.ATACommands.ATACommand cmdreadspin;
				NorteVex.ATACommands.ATACommand testcmd;
				NorteVex.ATACommands.SoftReset resetcmd;


				resetcmd = new NorteVex.ATACommands.SoftReset(m_diTest);
				testcmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				cmdreadspin = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);


				m_strErrMsg = new StringBuilder();

				m_dtStartTime = DateTime.Now;
				m_iTestCount = 0;

				while (CheckTestEnd(iSeekMode) == 1)
				{
					for (iPattern = 0; iPattern <= 1; iPattern++)
					{
						switch (iPattern)
						{
							case 0:
								btInqStart = 0x00;
								break;
							case 1:
								btInqStart = 0xff;
								break;
							default:
								btInqStart = 0x00;
								break;
						}
						for (iInqEnd = 0x00; iInqEnd <= 0xff; iInqEnd++)
						{
							btInqEnd = (byte)iInqEnd;
							for (i = 0; i <= 1; i++)
							{
								// A soft reset is issued before every write pass.
								resetcmd.IssueCommand(m_ptAtaIO);

								if (fSwitch == true)
								{
									// Every word repeats the start byte in both bytes, e.g. 0xFF
									// gives 0xFFFF.
									uiArray = GetBasePattern(btInqStart, 256);
									fSwitch = false;
								}
								else
								{
									// Starts at btInqEnd and counts upward, wrapping after 0xFF.
									uiArray = GetInqPattern(btInqEnd, 0xff, 256);
									fSwitch = true;
								}
								cmdreadspin.uiBuffer = uiArray;
								m_tWrite.SetCommand(cmdreadspin);
								m_tWrite.ExecuteReadWriteTest(0);
								// A result code of 1 from the write counts as success. Only then
								// is the same array handed to the read-compare test as the
								// expected data.
								if (m_tWrite.GetResultCode() == 1)
								{
									m_tReadCmp.SetCommand(testcmd);
									m_tReadCmp.m_uiCmpBuffer = uiArray;
									m_tReadCmp.ExecuteReadeCmpTest(0);
									if (m_tReadCmp.GetResultCode() != 1)
									{
										// Result code 4 appends a dump of the expected buffer and
										// then the buffer read back, and sets ErrCode 40. Every
										// other non-1 compare result, and any failed write, sets
										// ErrCode 0x61.
										if (m_tReadCmp.GetResultCode() == 4)
										{
										using (NorteVex.DumpForms.DumpForm form = new NorteVex.DumpForms.DumpForm(0, 0, 0))
										{
											m_strErrMsg.Append(form.GetDump256(uiArray, 0));
											m_strErrMsg.Append("\r\n");
											m_strErrMsg.Append(form.GetDump256(m_tReadCmp.m_uiErrBuffer, 0));
											m_strErrMsg.Append("\r\n");
										}

											rslt = 3;
											m_StepResult.ErrCode = 40;
											m_StepResult.TestStopFlag = 1;
											return iRet;
										}
										rslt = 3;
										m_StepResult.ErrCode = 0x61;
										m_StepResult.TestStopFlag = 1;
										return iRet;
									}
								}
								else
								{
									rslt = 3;
									m_StepResult.ErrCode = 0x61;
									m_StepResult.TestStopFlag = 1;
									return iRet;
								}
							}
							// The count rises once per end value, after both passes. The end check
							// is then repeated at each loop level so a stop exits all three loops.
							m_iTestCount++;
							if (CheckTestEnd(iSeekMode) == 0)
							{
								break;
							}
						}
						if (CheckTestEnd(iSeekMode) == 0)
						{
							break;
						}
					}
					if (CheckTestEnd(iSeekMode) == 0)
					{
						break;
					}
				}

				// rslt is the base-class result field. It counts as a pass only if it is still 0
				// when the loops finish.
				if (rslt == 0)
				{
					rslt = 1;
					m_StepResult.TestStopFlag = 0;
					m_StepResult.ErrCode = 0;
				}
				else
				{
					rslt = 3;
					m_StepResult.ErrCode = 40;
					m_StepResult.TestStopFlag = 1;
				}

				m_iRsltCode = rslt;
				return iRet;
			}

			/// <summary>
			/// Each word holds the current byte in both its low and high byte. The byte increments
			/// and resets to 0 when it exceeds btEdPtn. With btEdPtn 0xFF the byte itself wraps,
			/// e.g. start 0xFE gives 0xFEFE, 0xFFFF, 0x0000, 0x0101.
			/// </summary>
			protected uint[] GetInqPattern(byte btStPtn, byte btEdPtn, int iArrayLength)
			{
				uint[] uiPtnArray = new uint[iArrayLength];
				int i = 0;
				uint data;
				byte btTmp;
				btTmp = btStPtn;
				for (i = 0; i < iArrayLength; i++)
				{
					data = (uint)btTmp;
					data = data + (uint)(btTmp << 8);
					uiPtnArray[i] = data;
					btTmp++;
					if (btTmp > btEdPtn)
					{
						btTmp = 0;
					}
				}
				return uiPtnArray;
			}
			protected uint[] GetBasePattern(byte btBasePtn, int iArrayLength)
			{
				uint[] uiPtnArray = new uint[iArrayLength];
				int i = 0;
				for (i = 0; i < iArrayLength; i++)
				{
					uint data = (uint)btBasePtn;
					data = data + (uint)(btBasePtn << 8);
					uiPtnArray[i] = data;
				}
				return uiPtnArray;
			}

			/// <summary>
			/// In time mode, elapsed seconds combine the Seconds, Minutes and Hours components,
			/// e.g. 1 h 2 min 5 s gives 3725. The test ends only once elapsed time is strictly
			/// greater than the limit. In count mode it ends when the count reaches the maximum.
			/// Either way, progress is clamped to 1.0.
			/// </summary>
			protected override int CheckTestEnd(int iSeekMode)
			{
				int iTestCont = 1;
				DateTime dtCurrentTime;
				TimeSpan tsElapsedTime;
				double dbProgress;
				int iElapsedTime = 0;
				if (m_iEndTimeSec != 0)
				{
					dtCurrentTime = DateTime.Now;
					tsElapsedTime = dtCurrentTime.Subtract(m_dtStartTime);
					iElapsedTime = tsElapsedTime.Seconds;
					iElapsedTime += (tsElapsedTime.Minutes * 60);
					iElapsedTime += (tsElapsedTime.Hours * 60 * 60);
					dbProgress = (double)iElapsedTime / (double)m_iEndTimeSec;
					if (iElapsedTime > m_iEndTimeSec)
					{
						iTestCont = 0;
					}
				}
				else
				{
					dbProgress = (double)m_iTestCount / (double)m_iMaxCount;
					if (m_iTestCount >= m_iMaxCount)
					{
						iTestCont = 0;
					}
				}
				if (dbProgress > 1.0)
				{
					m_Progress = 1.0;
				}
				else
				{
					m_Progress = dbProgress;
				}

				return iTestCont;
			}
		}
		#endregion
		#region DiskPlot
		/// <summary>
		/// Maps physical disk positions onto polar plot coordinates using the zone table passed in.
		/// </summary>
		public class DiskPlot
		{
			private NorteVex.Common.ZoneInfo zdPlot;

			public DiskPlot(NorteVex.Common.ZoneInfo zdZone)
			{
				zdPlot = zdZone;
			}

			/// <summary>
			/// The band from fEndDisk to fBegDisk is split equally among zones, with zone 0
			/// outermost. The first cylinder of a zone sits at the top of its band. iZone may carry
			/// a per-head offset, so the arrays use it directly while the band uses iZone modulo
			/// the zone count. For example, 100 to 20 with 4 zones gives 20 per band. A
			/// 100-cylinder zone 0 starting at 0 then places cylinder 0 at 99.8 and cylinder 99 at
			/// 80.
			/// </summary>
			public float GetPlotRadius(int iZone, uint uiPhyCyl, float fBegDisk, float fEndDisk)
			{
				float fPitch = 0;
				float fCPitch;
				float fPosN, fPosY;
				float fPlotRad;
				uint uiCyl;
				int iZoneNow = iZone % (int)zdPlot.uiNumZone;

				fPitch = (fBegDisk - fEndDisk) / (float)zdPlot.uiNumZone;

				fCPitch = fPitch / (float)zdPlot.uiNumPhyCyl[iZone];
				uiCyl = zdPlot.uiBegPhyCyl[iZone] + zdPlot.uiNumPhyCyl[iZone] - 1 - uiPhyCyl;
				fPosN = (float)uiCyl * fCPitch;

				fPosY = (float)(zdPlot.uiNumZone - 1 - iZoneNow) * fPitch;

				fPlotRad = fPosY + fPosN + fEndDisk;
				return fPlotRad;
			}

			/// <summary>
			/// Each sector spans 360 divided by the zone's sector count, and the skew is added. For
			/// example, 400 sectors with skew 0 places sector 100 at 90°. A result of exactly 360
			/// is not wrapped.
			/// </summary>
			public double GetPlotAngle(int iZone, uint uiPhySct)
			{
				double dbAngle = 0;
				double dbSctAngle = 360.0;

				dbSctAngle /= zdPlot.uiNumPhySct[iZone];
				dbAngle = dbSctAngle * uiPhySct;

				dbAngle += zdPlot.uiSkewDeg;

				if (dbAngle > 360.0)
				{
					dbAngle %= 360.0;
				}
				return dbAngle;
			}

			/// <summary>
			/// Scans only the first uiNumZone entries and returns the first zone whose cylinder
			/// range contains the value, or -1 if none does.
			/// </summary>
			public int GetZoneNow(ulong ulPhyCyl)
			{
				ulong ulHCylBeg, ulHCylEnd;
				// Check each Zone to find where the current physical cylinder belong to

				for (int i = 0; i < zdPlot.uiNumZone; i++)
				{
					ulHCylBeg = zdPlot.uiBegPhyCyl[i];
					ulHCylEnd = ulHCylBeg + zdPlot.uiNumPhyCyl[i] - 1;

					if ((ulHCylBeg <= ulPhyCyl) && (ulPhyCyl <= ulHCylEnd))
					{
						return i;
					}
				}
				return -1;
			}

			/// <summary>
			/// Entries for head h start at h × uiNumZone, so 10 zones and head 2 scan indices
			/// 20–29. The returned index includes that offset and can be passed straight to
			/// GetPlotRadius or GetPlotAngle.
			/// </summary>
			public int GetZoneNow(ulong ulPhyCyl, byte btHead)
			{
				ulong ulHCylBeg, ulHCylEnd;
				int iZoneOffset = (int)zdPlot.uiNumZone * btHead;
				int i;
				// Check each Zone to find where the current physical cylinder belong to

				for (i = iZoneOffset; i < iZoneOffset + (int)zdPlot.uiNumZone; i++)
				{
					ulHCylBeg = zdPlot.uiBegPhyCyl[i];
					ulHCylEnd = ulHCylBeg + zdPlot.uiNumPhyCyl[i] - 1;

					if ((ulHCylBeg <= ulPhyCyl) && (ulPhyCyl <= ulHCylEnd))
					{
						return i;
					}
				}
				return -1;
			}
		}
		#endregion
	}
}
