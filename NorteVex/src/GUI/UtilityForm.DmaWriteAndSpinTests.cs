/*
 * Runs the drive tests and utility actions behind a Windows Forms utility screen: a DMA write test
 * with optional read-back and compare, spin up/down cycling, soft reset, SMART enable/disable and
 * error-log display, and a head asymmetry measurement. DMAWriteTest validates the form's LBA
 * range, block size and data pattern, then issues WriteDMAExt commands (and ReadDMAExt when
 * reading back) either at random LBAs or in sequential blocks, with helpers supplying random
 * numbers, random buffers and byte comparison. Long loops call Application.DoEvents so the abort
 * buttons can set m_blTestAbort, which each loop checks before the next command. Errors are
 * counted against the allowed maximum, test events are recorded through RecordVelviBexEventLog,
 * and most handlers restore the buttons through UpdateButton on every exit.
 */
using System;
using System.Windows.Forms;

using NorteVex.GUI;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.SCSITestSequence;
using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// DMAWriteTest
		/// </summary>
		/// <param name="blWriteThenRead"></param>
		private void DMAWriteTest(bool blWriteThenRead, bool blDataCompare)
		{
			// The test runs only on SATA drives that report 48-bit LBA support; any other drive
			// gets a message and no command is sent.
			if (m_Hddinfo.Over48BitLBAFlag && m_Hddinfo.IFType == "SATA")
			{
				// If either check returns false the method ends here, before TestInit clears the
				// output box or the button state changes.
				if (ShowMessage() && CheckSupportHBA())
				{
					VelviBexEventStruct TestParm = new VelviBexEventStruct();
					TestParm.Init();
					// TestInit must run before the loops because it clears m_blTestAbort and
					// m_InfiniteLoop, which the loops read on every pass.
					TestInit();
					// max 128 sector(65536B)　の制限有
					int iMAXSec =128;
					// CheckGetParameter fills the start and end LBA, block size, loop count,
					// allowed error count and write flags in TestParm through its ref arguments.
					if (CheckGetParameter(ref TestParm.ulStartLBA, ref TestParm.ulEndLBA, ref TestParm.usBlockSize, ref TestParm.usLoopCnt, ref TestParm.usMaxAllowableErr, true, ref TestParm.bWrFlags))
					{
						int iRet = 0;

						if (!chkRWSetMaxLBAtoEndLBA.Checked)
						{
							// This range check is skipped when the max-LBA checkbox is ticked;
							// otherwise the end must be strictly above the start, so start 100
							// with end 100 is rejected.
							if ((TestParm.ulEndLBA - TestParm.ulStartLBA) == 0 || TestParm.ulEndLBA < TestParm.ulStartLBA)
							{
								this.textBox1.Text = "Invalid LBA Parameter";
								UpdateButton(9);
								return;
							}
						}
						// The maximum LBA typed in the form is parsed as a decimal number and
						// passed along with the range, block size and loop count.
						if (CheckValidParameter(TestParm.ulStartLBA,TestParm.ulEndLBA,System.Convert.ToUInt64(this.txtMAXLBA.Text, 10),TestParm.usBlockSize,TestParm.usLoopCnt))
						{
							// use define value when BlockSize is 0
							int iBlockSize = TestParm.usBlockSize;
							// Block size is clamped to 1..128 sectors: 0 or 200 both become 128,
							// while 64 stays 64.
							if (TestParm.usBlockSize == 0)
							{
								iBlockSize = iMAXSec;	// maximum blocksize for DMA
							}
							else if (TestParm.usBlockSize > iMAXSec)
							{
								iBlockSize = iMAXSec;
							}

							// A range shorter than one block shrinks the block to the range
							// itself, e.g. start 1000 and end 1050 give a 50-sector block.
							if ((uint)iBlockSize > (TestParm.ulEndLBA - TestParm.ulStartLBA))
							{
								iBlockSize = (int)(TestParm.ulEndLBA - TestParm.ulStartLBA);
							}

							byte[] bytWriteBuffer = new byte[0];
							int iOffset = 0;

							// The pattern check sizes and fills bytWriteBuffer for iBlockSize
							// sectors and may change the write flags and data pattern in TestParm.
							if (CheckValidParameterWritePatturn(ref TestParm.bWrFlags, ref TestParm.uiDataPattern, ref bytWriteBuffer, iBlockSize))
							{
								// One logger is reused for the start record, each error-limit or
								// abort record and the final record.
								NorteVex.ATABrilanixTestSequence.RecordVelviBexEventLog cteatelog
									= new NorteVex.ATABrilanixTestSequence.RecordVelviBexEventLog(m_diScan,m_ptAtaIO,m_Hddinfo);
								// The start record is written with the flags as read from the
								// form, before the read-back and ignore-fail bits below are added.
								TestParm.usEventCode = 0x2006;
								TestParm.bCmdCode = 0x35;
								cteatelog.RecordEvent_WriteSectorTest(TestParm);

								if (blWriteThenRead)
								{
									// Bit 0x80 goes into every later log record of a
									// write-then-read run.
									TestParm.bWrFlags = (byte)(TestParm.bWrFlags | 0x80);
								}
								if (this.m_blIgnoreFail)
								{
									// Bit 0x10 goes into every later log record when failures are
									// being ignored.
									TestParm.bWrFlags = (byte)(TestParm.bWrFlags | 0x10);
								}
								TestParm.OverWriteFlag = true;
								NorteVex.ATACommands.WriteDMAExt WriteDMA;
								NorteVex.ATACommands.ReadDMAExt ReadDMA;
								// These starting command objects are replaced on every iteration
								// before use.
								WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize, 0x00);
								// createinit for random mode
								ReadDMA = new ReadDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize);

								// 乱数mode
								if (this.chkRWRandomAccess.Checked)
								{
									TimeSpan ts = new TimeSpan();

									DateTime dt,dtCurrentTime;
									dt = DateTime.Now;
									dtCurrentTime = DateTime.Now;
									// Random mode picks a fresh block size and LBA on every
									// iteration, so the fixed block size from above is discarded.
									iBlockSize = 0;	// initial value
									ulong RandomLBA = 0;
									// test console.
									this.textBox1.Text = "Now Testing ...\r\n";
									// Progress, the error limit and the final "Loop" line all
									// refer to usLoopCnt, and each iteration writes one randomly
									// placed block.
									for (ushort i = 0; i < TestParm.usLoopCnt; i++)
									{
										if (this.m_InfiniteLoop)
										{
											// With m_InfiniteLoop set, i is held at 0 so the loop
											// never reaches usLoopCnt; only abort or the error
											// limit end it.
											i = 0;
										}
										// spinup spindown対策
										dtCurrentTime = DateTime.Now;
										ts = dtCurrentTime - dt;
										// The seed combines elapsed ticks and i so that iterations
										// within one clock tick still get different seeds.
										iBlockSize = (int)MakeRandom((ulong)iMAXSec,(ulong)ts.Ticks + i);
										// at 0sec or over MAX sec change MAX Sec.
										if (iBlockSize == 0 || iBlockSize > iMAXSec)
										{
											// A random size of 0 becomes a full 128-sector block.
											iBlockSize = iMAXSec;
										}
										// randomized LBA
										RandomLBA = MakeRandomLBA(TestParm.ulStartLBA,TestParm.ulEndLBA,i);
										// don't push over the boundary randomized-->adjust of randomized number
										if ((RandomLBA + (ulong)iBlockSize) > TestParm.ulEndLBA)
										{
											// The block is trimmed to end at ulEndLBA: RandomLBA
											// 950, size 100 and end 1000 give a 50-sector write.
											iBlockSize = (int)(TestParm.ulEndLBA - RandomLBA);
										}

										// UI controll
										Application.DoEvents();
										// Integer percentage, e.g. i = 5 of 20 loops gives 25.
										prgRWTestProgress.Value = i * 100 / TestParm.usLoopCnt;
										if (!m_blTestAbort)
										{
											try
											{
											    // The write object is rebuilt each pass because
											    // iBlockSize changes each pass.
											    WriteDMA.Dispose();
											    WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize, bytWriteBuffer);
											    // 乱数データ WrDMA
											    if (this.radioRWDataRandom.Checked)
											    {
												    bytWriteBuffer = SetRndValToBuffer(iBlockSize);
    												// In random-data mode a new buffer is generated and
    												// loaded for every write, so the later compare uses
    												// this pass's data.
    												WriteDMA.SetBuffertoDrive(bytWriteBuffer);
											    }
											    // error retry 3 time
											    for (byte j = 0; j < 3; j++)
											    {
												    // Up to three attempts; a return of 0 or 2 stops the
												    // retries, but 2 still takes the error path below
												    // because only 0 counts as success.
												    iRet = WriteDMA.IssueCommand(RandomLBA, (uint)iBlockSize);
												    if (iRet == 0 || iRet == 2)
												    {
													    break;
												    }
											    }
											}
											catch (System.Exception exception)
											{
												// After logging the failed range, the write is
												// retried with a freshly built object filled with
												// 0x00 unless random data is selected.
												exception = null;
												if (blWriteThenRead)
												{
													this.textBox1.Text += "Catch Exception Rd/WR Compare Random Write Operation\r\n";
												}
												else
												{
													this.textBox1.Text += "Catch Exception WR DMA\r\n";
												}
												this.textBox1.Text = this.textBox1.Text + "LBA =" + RandomLBA.ToString("X") + " to " + (RandomLBA + (ulong) iBlockSize).ToString("X") + "\r\n";
											    
												// error retry 3 time
											    try
											    {
												    WriteDMA.Dispose();
												    WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize, 0x00);
												    // 乱数データ WrDMA
												    if (this.radioRWDataRandom.Checked)
												    {
													    bytWriteBuffer = SetRndValToBuffer(iBlockSize);
													    WriteDMA.SetBuffertoDrive(bytWriteBuffer);
												    }
											    
												    // error retry 3 time
												    for (byte j = 0; j < 3; j++)
												    {
													    iRet = WriteDMA.IssueCommand(RandomLBA, (uint)iBlockSize);
													    if (iRet == 0 || iRet == 2)
													    {
														    break;
													    }
												    }
											    }
											    catch (System.Exception ex)
											    {
												    // An exception in the retry is dropped, and iRet
												    // keeps whatever value it held before.
												    ex = null;
											    }
											}
											// Any nonzero status reads the failing LBA from the
											// drive and then soft-resets it before the next
											// command.
											if (iRet != 0)
											{
												ulong ErrLBA = WriteDMA.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
												this.textBox1.Text = this.textBox1.Text + "Write Error LBA :" + ErrLBA.ToString("X") + "h\r\n";
												SOFTRESET();
												// The counter stops at 65535 so the ushort cannot
												// wrap back to 0.
												if (TestParm.usErrorCnt < 65535)
												{
													TestParm.usErrorCnt++;
												}

												// The test stops once errors reach
												// usMaxAllowableErr, unless failures are being
												// ignored.
												if (TestParm.usErrorCnt >= TestParm.usMaxAllowableErr && !this.m_blIgnoreFail)
												{
													cteatelog.RecordEvent_WriteSectorTest(TestParm);
													this.textBox1.Text += "Error Limit Over ... Test End\r\n";
													UpdateButton(9);
													return;
												}
											}
											// write then read testの場合のみ 
											else if (blWriteThenRead)
											{
												// 別class宣言 DMAreadの設定後 readを実行
												try
												{
												    // The read object is rebuilt for this pass's block
												    // size, and its bytBuffer receives the data read
												    // back.
												    ReadDMA.Dispose();
												    ReadDMA = new ReadDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize);
												    iRet = ReadDMA.IssueCommand(RandomLBA, (uint)iBlockSize);
											    }
											    catch (System.Exception exception)
											    {
												    exception = null;
												    this.textBox1.Text += "Catch Exception Rd/WR Compare Random Read Operation\r\n";
												    this.textBox1.Text = this.textBox1.Text + "LBA =" + RandomLBA.ToString("X") + " to " + (RandomLBA + (ulong) iBlockSize).ToString("X") + "\r\n";
											    }

												// read データ == 書き込みデータ
												if (iRet == 0)
												{
													if (blDataCompare)
													{
														// A miscompare is reported at the sector holding the
														// first differing byte: offset 1030 from LBA 0x500
														// reports 0x502.
														iRet = this.bDataCompare(ReadDMA.bytBuffer,bytWriteBuffer, ref iOffset);
														if (iRet != 0)			// 差異データ有
														{
															this.textBox1.Text = this.textBox1.Text + "MisCompare!! LBA : " + ((ulong)RandomLBA+ (ulong)(iOffset/512)).ToString("X") + "h\r\n";
														}
													}
												}
												// read自体が失敗
												else
												{
													// A failed read is handled like a failed write:
													// report, soft reset, count and check against the
													// limit.
													ulong ErrLBA = ReadDMA.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
													this.textBox1.Text = this.textBox1.Text + "Read Error LBA : " + ErrLBA.ToString("X") + "h\r\n";
													SOFTRESET();
													if (TestParm.usErrorCnt < 65535)
													{
														TestParm.usErrorCnt++;
													}

													if (TestParm.usErrorCnt >= TestParm.usMaxAllowableErr && !this.m_blIgnoreFail)
													{
														cteatelog.RecordEvent_WriteSectorTest(TestParm);
														this.textBox1.Text += "Error Limit Over ... Test End\r\n";
														UpdateButton(9);
														return;
													}
												}
											}
										}
										// ABORT
										else
										{
											// CHANGE bWrFlags
											// ABORT flag
											TestParm.bWrFlags = (byte)(TestParm.bWrFlags | 0x40);
											// The abort record carries the 0x40 bit and the error
											// count reached so far.
											cteatelog.RecordEvent_WriteSectorTest(TestParm);
											this.textBox1.Text += "Test Abort\r\n";
											SOFTRESET();
											UpdateButton(9);
											return;
										}
									}
									// Normal completion writes a final log record, prints the
									// range and loop count, and soft-resets the drive.
									cteatelog.RecordEvent_WriteSectorTest(TestParm);
									this.textBox1.Text = this.textBox1.Text + "Write Test End : " + TestParm.ulStartLBA.ToString("X") + "h to " + TestParm.ulEndLBA.ToString("X") + "h\r\n";
									this.textBox1.Text = this.textBox1.Text + "Loop : " + TestParm.usLoopCnt.ToString()+" times\r\n";
									SOFTRESET();
								}// end random
								// random以外
								else
								{
									// 一回でできる回数
									ulong ulMaxTimes = (TestParm.ulEndLBA - TestParm.ulStartLBA) / (ulong)iBlockSize;
									// Sequential mode writes the range as ulMaxTimes full blocks
									// per loop: start 0, end 1000 and block 128 give 7 blocks
									// covering LBAs 0 to 895.
									WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize, bytWriteBuffer);

									this.textBox1.Text = "Now Testing ...\r\n";

									for (ushort i = 0; i < TestParm.usLoopCnt; i++)
									{
										if (this.m_InfiniteLoop)
										{
											i = 0;
										}
										WriteDMA.Dispose();
										// Each loop starts from a fresh write object holding the
										// current buffer.
										WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize, bytWriteBuffer);

										// 普通のlooptest
										for (ulong j = 0; j < ulMaxTimes; j++)
										{
											// UI controll
											Application.DoEvents();
											// Percentage over all loops and blocks: j = 3, i = 1,
											// 7 blocks and 2 loops give (3 + 7) * 100 / 14 = 71.
											prgRWTestProgress.Value = (int)(((j + i * ulMaxTimes) * 100) / (TestParm.usLoopCnt * ulMaxTimes));
											if (!m_blTestAbort)
											{
												try
												{
													// 乱数データ WrDMA
													if (this.radioRWDataRandom.Checked)
													{
														bytWriteBuffer = SetRndValToBuffer(iBlockSize);
														WriteDMA.SetBuffertoDrive(bytWriteBuffer);
													}

													// Block j starts at ulStartLBA + j * iBlockSize, so
													// blocks follow each other without gaps.
													iRet = WriteDMA.IssueCommand(TestParm.ulStartLBA + j * (ulong)iBlockSize,(uint)iBlockSize);				
												}
												catch (System.Exception exception)
												{
													// An exception leaves iRet at its previous value, so
													// the failure is only counted below if that value
													// was nonzero.
													exception = null;
													if (blDataCompare)
													{
														this.textBox1.Text += "Catch Expection Rd/WR Compare Sequential Write Operation\r\n";
													}
													else
													{
														this.textBox1.Text += "Catch Expection WR DMA\r\n";
													}
													this.textBox1.Text = this.textBox1.Text + "LBA =" +
														(TestParm.ulStartLBA  + j * (ulong)iBlockSize).ToString("X") + " to " + 
														(TestParm.ulStartLBA + (j + 1) * (ulong)iBlockSize).ToString("X") + "\r\n";
												}
												// In this mode the error count has no 65535 cap and
												// the limit applies whether or not failures are
												// ignored.
												if (iRet != 0)
												{
													ulong ErrLBA = WriteDMA.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
													this.textBox1.Text = this.textBox1.Text + "Write Error LBA :" + ErrLBA.ToString("X") + "h\r\n";
													TestParm.usErrorCnt++;
													if (TestParm.usErrorCnt >= TestParm.usMaxAllowableErr)
													{
														cteatelog.RecordEvent_WriteSectorTest(TestParm);
														this.textBox1.Text += "Error Limit Over ... Test End\r\n";
														UpdateButton(9);
														return;
													}
												}
												else if (blDataCompare)
												{
													// 別class宣言 DMAreadの設定後 readを実行
													try
													{
														// Here the read-back runs whenever blDataCompare is
														// set; blWriteThenRead is not consulted in
														// sequential mode.
														ReadDMA.Dispose();
														ReadDMA = new ReadDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize);
														iRet = ReadDMA.IssueCommand(TestParm.ulStartLBA + j * (ulong)iBlockSize,(uint)iBlockSize);
													}
													catch (System.Exception exception)
													{
														exception = null;
														this.textBox1.Text += "Catch Expection Rd/WR Compare Sequenctial Read Operation\r\n";
														this.textBox1.Text = this.textBox1.Text + "LBA =" +
															(TestParm.ulStartLBA  + j * (ulong)iBlockSize).ToString("X") + " to " + 
															(TestParm.ulStartLBA + (j + 1) * (ulong)iBlockSize).ToString("X") + "\r\n";
													}

													// read データ == 書き込みデータ
													if (iRet == 0)
													{
														// The compare uses the buffer last written, which in
														// random-data mode was regenerated just before this
														// write.
														iRet = this.bDataCompare(ReadDMA.bytBuffer,bytWriteBuffer, ref iOffset);
														if (iRet != 0)			// 差異データ有
														{
															this.textBox1.Text = this.textBox1.Text + "MisCompare!! LBA : " + (TestParm.ulStartLBA + j * (ulong)iBlockSize + (ulong)(iOffset/512)).ToString("X") + "h\r\n";
														}
													}
														// read自体が失敗
													else
													{
														ulong ErrLBA = ReadDMA.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
														this.textBox1.Text = this.textBox1.Text + "Read Error LBA : " + ErrLBA.ToString("X") + "h\r\n";
														SOFTRESET();
														TestParm.usErrorCnt++;
														if (TestParm.usErrorCnt >= TestParm.usMaxAllowableErr)
														{
															cteatelog.RecordEvent_WriteSectorTest(TestParm);
															this.textBox1.Text += "Error Limit Over ... Test End\r\n";
															UpdateButton(9);
															return;
														}
													}
												}
											}
											// ABORT
											else
											{
												// CHANGE bWrFlags
												// ABORT flag
												TestParm.bWrFlags = (byte)(TestParm.bWrFlags | 0x40);
												cteatelog.RecordEvent_WriteSectorTest(TestParm);
												this.textBox1.Text += "Test Abort\r\n";
												SOFTRESET();
												UpdateButton(9);
												return;
											}
										}
											// 一回+存在する余剰部分の変換を実行
										if ((iRet == 0) && ((TestParm.ulEndLBA - TestParm.ulStartLBA) % (ulong)iBlockSize != 0))
										{
											// write write
											if (this.radioRWDataRandom.Checked)
											{
												// The random tail buffer is sized for the leftover
												// sector count only.
												bytWriteBuffer = SetRndValToBuffer((int)((TestParm.ulEndLBA - TestParm.ulStartLBA) % (ulong)iBlockSize));
												WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo,(uint)((TestParm.ulEndLBA - TestParm.ulStartLBA) % (ulong)iBlockSize),bytWriteBuffer);
											}
											else
											{ 
												WriteDMA = new WriteDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo,(uint)((TestParm.ulEndLBA - TestParm.ulStartLBA) % (ulong)iBlockSize),0x00);
											}
											// The tail starts right after the last full block and
											// is never read back or compared.
											iRet = WriteDMA.IssueCommand(TestParm.ulStartLBA+ulMaxTimes*(ulong)iBlockSize,(uint)((TestParm.ulEndLBA - TestParm.ulStartLBA) % (ulong)iBlockSize));
											if (iRet != 0)
											{
												ulong ErrLBA = WriteDMA.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
												this.textBox1.Text = this.textBox1.Text + "Write Error LBA :" + ErrLBA.ToString("X") + "h\r\n";
												TestParm.usErrorCnt++;
												if (TestParm.usErrorCnt >= TestParm.usMaxAllowableErr)
												{
													cteatelog.RecordEvent_WriteSectorTest(TestParm);
													this.textBox1.Text += "Error Limit Over ... Test End\r\n";
													SOFTRESET();
													UpdateButton(9);
													return;
												}
											}
										}
									}
									// After all loops the final record and summary are written,
									// then the drive is soft-reset and the buttons restored.
									cteatelog.RecordEvent_WriteSectorTest(TestParm);
									this.textBox1.Text = this.textBox1.Text + "Write Test End : " + TestParm.ulStartLBA.ToString("X") + "h to " + TestParm.ulEndLBA.ToString("X") + "h\r\n";
									this.textBox1.Text = this.textBox1.Text + "Loop : " + TestParm.usLoopCnt.ToString()+" times\r\n";
									SOFTRESET();
									UpdateButton(9);
									return;
								}//else random
							}
							// Each failed validation step falls back here and restores the buttons
							// with state 9 before returning.
							UpdateButton(9);
							return;
						}					
						UpdateButton(9);
						return;
					}
					UpdateButton(9);
					return;
				}
			}
			else
			{
				textBox1.Text = "Not Support Product";
			}

		}
		/// <summary>
		/// Returns StartLBA plus the range length less one, scaled by a fraction from
		/// RandomGenerater seeded with the current ticks plus n, truncated: start 1000, end 2000
		/// and fraction 0.25 give 1249.
		/// </summary>
		ulong MakeRandomLBA(ulong StartLBA, ulong EndLBA,ulong n)
		{
			ulong ulRandomLBA = 0;
			RandomGenerater getrandomlba = new RandomGenerater();
			getrandomlba.initRandomValue((ulong)System.DateTime.Now.Ticks + n);
			ulRandomLBA = StartLBA+(ulong)((EndLBA - StartLBA - 1) * getrandomlba.GetDoubleRndNum());
			return ulRandomLBA;
		}
		/// <summary>
		/// Scales a RandomGenerater value seeded with the current ticks plus n by Base + 1 and
		/// truncates: Base 128 and fraction 0.5 give 64.
		/// </summary>
		ulong MakeRandom(ulong Base,ulong n)
		{
			ulong ulRandom = 0;
			RandomGenerater rnd = new RandomGenerater();
			rnd.initRandomValue((ulong)System.DateTime.Now.Ticks + n);
			ulRandom =(ulong)((Base + 1) * rnd.GetDoubleRndNum());
			return ulRandom;
		}

		/// <summary>
		/// SetRndValToBuffer
		/// </summary>
		/// <param name="uiNumofSec"></param>
		/// <returns></returns>
		private byte[] SetRndValToBuffer(int uiNumofSec)
		{
			System.TimeSpan ts = new TimeSpan();
			DateTime dt, dtCurrentTime;
			dt = DateTime.Now;
			dtCurrentTime = DateTime.Now;
	
			uint uiRandomData = 0;
			byte[] bArrWriteBuff;
			// sector size * number of sector
			bArrWriteBuff = new byte[uiNumofSec * 512];
						
			for(uint index = 0;index < bArrWriteBuff.Length / 4;index++)
			{
				//  spinup spindown対策
				dtCurrentTime = DateTime.Now;
				ts = dtCurrentTime - dt;
				// Adding the index to the elapsed ticks gives each word its own seed even when the
				// clock has not moved between words.
				uiRandomData = (uint)MakeRandom(0xFFFFFFFF,(ulong)ts.Ticks + index);
				// Each value is stored most significant byte first, so 0x12345678 becomes bytes 12
				// 34 56 78.
				bArrWriteBuff[index * 4 + 3] = (byte)(uiRandomData & 0xFF);
				bArrWriteBuff[index * 4 + 2] = (byte)((uiRandomData >> 8) & 0xFF);
				bArrWriteBuff[index * 4 + 1] = (byte)((uiRandomData >> 16) & 0xFF);
				bArrWriteBuff[index * 4] = (byte)((uiRandomData >> 24) & 0xFF);
			}
			return bArrWriteBuff;
		}
		/// <summary>
		/// Sends an ATA soft reset through m_ptAtaIO; the command status is not examined.
		/// </summary>
		private void SOFTRESET()
		{
			SoftReset resetHDD;
			resetHDD = new NorteVex.ATACommands.SoftReset(m_diScan);
			resetHDD.IssueCommand(m_ptAtaIO);
		}

		/// <summary>
		/// Puts the form into its running state: UpdateButton(8), both loop flags cleared, the
		/// abort button enabled and the output box emptied.
		/// </summary>
		private void TestInit()
		{
			UpdateButton(8);
			m_blTestAbort = false;
			m_InfiniteLoop = false;
			btnRWTestAbort.Enabled = true;
			textBox1.Text = "";
		}

		/// <summary>
		/// Packs the low 16 bits of each uint into two bytes, high byte first, so 0x1234 becomes
		/// 0x12, 0x34; the upper 16 bits are dropped.
		/// </summary>
		private byte[] bCastBuffer(uint[] uiBuffer)
		{
			byte[] bBuffer = new byte[uiBuffer.Length * 2];
			for (int i = 0; i < uiBuffer.Length; i++)
			{
				bBuffer[i << 1] = (byte)(uiBuffer[i] >> 8);
				bBuffer[(i << 1) + 1] = (byte)uiBuffer[i];
			}
			return bBuffer;
		}

		/// <summary>
		/// Compares only up to the shorter buffer's length, so extra bytes in the longer one are
		/// ignored; returns 1 with iOffset at the first differing byte, or 0 with iOffset 0.
		/// </summary>
		private int bDataCompare(byte[] Buff1, byte[] Buff2, ref int iOffset)
		{
			iOffset = 0;
			int iLength = Buff1.Length;
			if (Buff2.Length < Buff1.Length)
			{
				iLength = Buff2.Length;
			}
			for (int i = 0; i < iLength; i++)
			{
				if (Buff1[i] != Buff2[i])
				{
					iOffset = i;
					return 1;
				}
			}
			return 0;
		}

		#region 13.	 Utility


		#region Control Operate
		/// <summary>
		/// btnSMARTEnable_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSMARTEnable_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			int status = 0;
			status = this.m_Utility.SmartEnable();
			if (status == (int)Utility.STATUS.Success)
			{
				NorteVex.ATABrilanixTestSequence.RecordVelviBexEventLog createlog = new NorteVex.ATABrilanixTestSequence.RecordVelviBexEventLog(m_diScan,m_ptAtaIO,m_Hddinfo);

				// set 0 for parameter initiation
				VelviBexEventStruct hiteststruct = new VelviBexEventStruct();
				hiteststruct.Init();

				hiteststruct.bSubCmd = 0xD8;
				createlog.RecordEvent_SMART(hiteststruct);

				textBox1.Text = "SMART was Enabled.";
			}
			else
			{
				textBox1.Text = "SMART Command Fail.\r\n";
				textBox1.Text += "Counld not Enable SMART Auto Save.";
			}
			UpdateButton(MainStatus);
		}

		/// <summary>
		/// Mirrors the enable handler but also sets event code 0x4001 and sub-command 0xD9 before
		/// recording.
		/// </summary>
		private void btnSMARTDiable_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			int status = 0;
			status = this.m_Utility.SmartDisable();
			if (status == (int)Utility.STATUS.Success)
			{
				// set 0 for parameter initiation
				VelviBexEventStruct hiteststruct = new VelviBexEventStruct();
				hiteststruct.Init();
				// for SMART Test log. 2006-11-23
				hiteststruct.usEventCode = 0x4001;
				hiteststruct.bSubCmd = 0xD9;
				NorteVex.ATABrilanixTestSequence.RecordVelviBexEventLog createlog = new NorteVex.ATABrilanixTestSequence.RecordVelviBexEventLog(m_diScan,m_ptAtaIO,m_Hddinfo);
				createlog.RecordEvent_SMART(hiteststruct);

				textBox1.Text = "SMART was Disabled.";
			}
			else
			{
				textBox1.Text = "SMART Command Fail.\r\n";
				textBox1.Text += "Counld not Disable SMART Auto Save.";
			}
			UpdateButton(MainStatus);
		}

		/// <summary>
		/// The flag is read by the running test at its next check, which the test's own DoEvents
		/// calls make possible while it is looping.
		/// </summary>
		private void btnTestAbort_Click(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			m_blTestAbort = true;
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			SOFTRESET();
			UpdateButton(MainStatus);
		}

		/// <summary>
		/// The wait cursor is shown while the error log is read, and an empty result is replaced
		/// with a "No SMART Error Log." message.
		/// </summary>
		private void btnSMARTErrLog_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = this.m_Utility.ReadErrorLog().ToString();
			if (textBox1.Text == "")
			{
				textBox1.Text = "No SMART Error Log.";
			}
			// The status left by ReadErrorLog is passed to SetStatus before the buttons are
			// restored.
			SetStatus(this.m_Utility.m_status);
			UpdateButton(MainStatus);
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Reads the cycle count and interval in seconds from the form, then cycles the drive
		/// according to m_iHDDType; any other type goes straight to the success message.
		/// </summary>
		private void btnSpinTestStart_Click(object sender, System.EventArgs e)
		{
			UpdateButton(8);
			int iNofTime = 0;
			int iInterval = 0;
			try
			{
				// A non-numeric entry ends the handler here, after the button state is restored.
				iNofTime = System.Convert.ToInt32(this.txtSpinNofTimes.Text);
			}
			catch (System.Exception exception)
			{
				exception = null;
				textBox1.Text = "Invalid Data in 'Times' Box\r\nPlease Check";
				UpdateButton(9);
				return;

			}
			try
			{
				// Same handling as the count box: a non-numeric interval shows a message and
				// restores the buttons.
				iInterval = System.Convert.ToInt32(this.txtSpinInterval.Text);
			}
			catch (System.Exception exception)
			{
				exception = null;
				textBox1.Text = "Invalid Data in 'Interval' Box\r\nPlease Check";
				UpdateButton(9);
				return;

			}
			StandbyImmediate SetSleepCmd = new NorteVex.ATACommands.StandbyImmediate(m_diScan);
			SoftReset resetHDD;
			resetHDD = new SoftReset(m_diScan);
			ReadVerify vry = new ReadVerify(m_diScan, m_Hddinfo);

			int status = 0;
			this.m_blTestAbort = false;

			// Type 1 runs iNofTime spin-down and spin-up cycles; a count of 0 skips the loop and
			// still reports success.
			if (m_iHDDType == 1)
			{
				for (int i = 0; i < iNofTime; i++)
				{
					if(this.m_blTestAbort)
					{
						this.textBox1.Text = "Spin Up/Down Test Abort";
						UpdateButton(9);
						return;
					}
					// The first failure of either step reports a reason chosen from the returned
					// status and ends the test without further cycles.
					status = m_Utility.SpinDown();
					if (status != (int)Utility.STATUS.Success)
					{
						if (status == (int)Utility.STATUS.AbtErr)
						{
							textBox1.Text = "Spin Down Fail - Command Fail";
						}
						else if (status == (int)Utility.STATUS.NSupprtErr || status == (int)Utility.STATUS.BsyErr)
						{
							textBox1.Text = "Spin Down Fail - Drive Busy";
						}
						else
						{
							textBox1.Text = "Spin Down Fail - Unknown Fail";
						}
						UpdateButton(9);
						return;
					}
					else
					{
						// The interval is in seconds: 5 waits 5000 ms between spin-down and
						// spin-up.
						Wait_msec(iInterval * 1000);
						status = this.m_Utility.SpinUp();
						if (status != (int)Utility.STATUS.Success)
						{
							if (status == (int)Utility.STATUS.NSupprtErr || status == (int)Utility.STATUS.BsyErr)
							{
								textBox1.Text = "Spin Up Fail - Drive Busy";
							}
							else if (status == (int)Utility.STATUS.AbtErr)
							{
								textBox1.Text = "Spin Up Fail - Command Fail";
							}
							else
							{
								textBox1.Text = "Spin Up Fail - Unknown Fail";
							}
							UpdateButton(9);
							return;
						}
						else
						{
							// drill down for just 1sectors RO command at each succeess
							vry.IssueCommand(m_ptAtaIO,(ulong)100,1);
						}
					}
				}
			}
			// ATA driveの存在するproduct
			else if (m_iHDDType == 2)
			{
				// Type 2 performs one StopUnit/StartUnit cycle regardless of the count entered.
				if (!this.m_blTestAbort)
				{		// Icebergでは通常の使い方

					status = m_Utility.StopUnit();
					if (status == (int)Utility.STATUS.Success)
					{
						Wait_msec(iInterval * 1000);
						status = m_Utility.StartUnit();
						if (status == (int)Utility.STATUS.NSupprtErr || status == (int)Utility.STATUS.BsyErr)
						{
							textBox1.Text = "Spin Up Fail - Drive Busy";
							UpdateButton(9);
							return;
						}
						else if (status == (int)Utility.STATUS.AbtErr)
						{
							textBox1.Text = "Spin Up Fail - Command Fail";
							UpdateButton(9);
							return;
						}
						else if (status != (int)Utility.STATUS.Success)
						{
							textBox1.Text = "Spin Up Fail - Unknown Fail";
							UpdateButton(9);
							return;
						}
					}
					else
					{
						if (status == (int)Utility.STATUS.AbtErr)
						{
							textBox1.Text = "Spin Down Fail - Command Fail";
						}
						else if (status == (int)Utility.STATUS.NSupprtErr || status == (int)Utility.STATUS.BsyErr)
						{
							textBox1.Text = "Spin Down Fail - Drive Busy";
						}
						else
						{
							textBox1.Text = "Spin Down Fail - Unknown Fail";
						}
						UpdateButton(9);
						return;
					}
				}
				else
				{
					textBox1.Text = "Spin Up/Down Test Abort";
					UpdateButton(9);
					return;
				}
			}
			textBox1.Text = "Spin Up/Down Test Success";
			UpdateButton(9);
		}

		private void btnSpinTestAbort_Click(object sender, System.EventArgs e)
		{
			this.m_blTestAbort = true;
		}

		/// <summary>
		/// Shows a head asymmetry table built from the 512-byte buffer filled by GetHeadAsymmetry
		/// and the head count from the zone data.
		/// </summary>
		private void btnMeasAsym_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			byte[] bBuffer = new byte[512];
			double dProgress = 0.0;
			Application.DoEvents();
			int iRet = GetHeadAsymmetry(ref bBuffer, ref dProgress);
			string sHeadAsym = "";
			NorteVex.ATABrilanixTestSequence.CZoneData ctrZone = new NorteVex.ATABrilanixTestSequence.CZoneData(m_diScan, m_ptAtaIO, m_Hddinfo);

			int iZoneRet = ctrZone.SetZoneData();
			// The zone status takes over only when the measurement itself succeeded, so either
			// failure selects the error message.
			if (iRet == 0) iRet = iZoneRet;
			m_Hddinfo.ziData = ctrZone.GetZoneInfo();
			short[] wMfgHA = new short[0];
			short[] wAverageHA = new short[0];

			if (bBuffer != null)
			{
				wMfgHA = new short[m_Hddinfo.ziData.uiNumPhyHd];
				wAverageHA = new short[m_Hddinfo.ziData.uiNumPhyHd];
				for (int ii = 0; ii < wMfgHA.Length; ii++)
				{
					// Each head has two little-endian 16-bit values, one at byte 16 + 2 * head and
					// one at 48 + 2 * head; head 1 uses bytes 18-19 and 50-51.
					wAverageHA[ii] = (short)((bBuffer[16 + ii * 2 + 1] << 8) + bBuffer[16 + ii * 2]);
					wMfgHA[ii] = (short)((bBuffer[48 + ii * 2 + 1] << 8) + bBuffer[48 + ii * 2]);
				}
				sHeadAsym += "   Reference data Head Asym\r\n";
				if (iRet == 0)
				{
					// Zero heads in the zone data means no rows can be printed, which is reported
					// as missing zone information.
					if (wMfgHA.Length > 0)
					{
						sHeadAsym += "        HD    MFG      Current\r\n";
						for (int ii = 0; ii < wAverageHA.Length; ii++)
						{
							sHeadAsym += "        ";
							sHeadAsym += string.Format("{0,2:#0}", ii) + "    ";
							sHeadAsym += string.Format("{0,3:##0}", wAverageHA[ii]) + "        ";
							sHeadAsym += string.Format("{0,5:####0}", wMfgHA[ii]);
							sHeadAsym += "\r\n";
						}
					}
					else
					{
						sHeadAsym += "      Can't get Zone information table.\r\n";
					}

				}
				else
				{
					sHeadAsym += "      Can't get Head Asymmetry Measurement value.\r\n";
				}
			}

			textBox1.Text = sHeadAsym;
			UpdateButton(MainStatus);
		}
		/// <summary>
		/// GetHeadAsymmetry(ref byte[] bBuffer, ref double dProgress)
		/// </summary>
		/// <param name="bBuffer"></param>
		/// <param name="dProgress"></param>
		/// <returns></returns>
		private int GetHeadAsymmetry(ref byte[] bBuffer, ref double dProgress)
		{
			byte bAverage = 10;
			// bAverage ends at 1, so one measurement pass runs and dProgress rises by 0.2 in
			// total.
			bAverage = 1;
			byte bErrRetry = 3;
			int iRet = 0;
			// create command class
			DFT_MeasureHeadAsymmetry HeadAsymCommand = new DFT_MeasureHeadAsymmetry(m_diScan);
			NorteVex.ATABrilanixTestSequence.CReservedAreaExt ErrInformationAccess = new NorteVex.ATABrilanixTestSequence.CReservedAreaExt(m_diScan, m_ptAtaIO, m_Hddinfo);
			SoftReset resetHDD = new SoftReset(m_diScan);

			byte bErrBit = 0;			// ビット状態を定義する変数．

			long[] lHeadAsym = new long[bBuffer.Length / 2];
			long[] lAveIcek = new long[bBuffer.Length / 2];
			byte[] bArrCnt = new byte[bBuffer.Length / 2];

			double dStep = 0.200 / bAverage;
			for (int i = 0; i < bAverage; i++)
			{
				for (int j = 0; j < bErrRetry; j++)
				{
					// Up to three attempts, with a soft reset after each failure; if all three
					// fail the pass loop stops and that status is returned.
					iRet = HeadAsymCommand.IssueCommand(m_ptAtaIO);
					if (iRet == 0)
					{
						break;
					}
					else
					{
						resetHDD.IssueCommand(m_ptAtaIO);
					}
				}
				if (iRet != 0)
				{
					break;
				}
				else
				{
					uint[] bBufferSub = new UInt32[256];
					iRet = ErrInformationAccess.GetReserveAreaData(13, ref bBufferSub);
					// read回数カウント
					if (iRet == 0)
					{
						// bErrBit counts passes whose reserved-area read succeeded; results are
						// written to bBuffer only when at least one did.
						bErrBit++;
						for (int ii = 0; ii < bBuffer.Length; ii += 2)
						{
							// Words at byte offsets 48 to 80 holding exactly 0x7fff are summed
							// apart and not counted; every other word is counted and summed as a
							// signed 16-bit value, so 0x0000FFFD adds -3.
							if (ii >= 48 && ii <= 80 && bBufferSub[ii / 2] == 0x7fff)
							{
								lAveIcek[ii / 2] += (Int16)bBufferSub[ii / 2];	// signed 16bit
							}
							else
							{
								bArrCnt[ii / 2]++;
								lHeadAsym[ii / 2] += (Int16)bBufferSub[ii / 2];	// signed 16bit
							}
						}
					}
				}
				dProgress += dStep;
			}
			if (bErrBit > 0)
			{
				iRet = (int)Utility.STATUS.Success;
				for (int ii = 0; ii < bBuffer.Length; ii += 2)
				{
					// A word in the 48..80 range that was 0x7fff on every pass keeps the 0x7fff
					// average; if any pass gave another value, only those values are averaged.
					if (ii >= 48 && ii <= 80 && bArrCnt[ii / 2] == 0)
					{
						lAveIcek[ii / 2] = lAveIcek[ii / 2] / bAverage;
						bBuffer[ii] = (byte)(lAveIcek[ii / 2] & 0xff);
						bBuffer[ii + 1] = (byte)((lAveIcek[ii / 2] & 0xff00) >> 8);
					}
					else
					{
						lHeadAsym[ii / 2] = lHeadAsym[ii / 2] / (long)bArrCnt[ii / 2];
						// The average is stored low byte first, so -3 becomes 0xFD then 0xFF.
						bBuffer[ii] = (byte)(lHeadAsym[ii / 2] & 0xff);
						bBuffer[ii + 1] = (byte)((lHeadAsym[ii / 2] & 0xff00) >> 8);
					}
				}
			}
			return iRet;
		}
		#endregion
		#endregion
	}
}
