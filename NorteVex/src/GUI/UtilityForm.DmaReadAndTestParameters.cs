/*
 * Runs ATA read, write and write/read-compare surface tests on the selected drive from the utility
 * form, and parses and validates the LBA range, block size, loop count, error limit and write
 * pattern typed into it. Each button handler starts from CheckGetParameter, which reads the text
 * boxes in decimal or hexadecimal and sets the shared m_InfiniteLoop and m_blIgnoreFail flags. The
 * read handler then checks the range with CheckValidParameter and issues ReadDMAExt commands,
 * either in random chunks or in consecutive blocks. During the run it reports errors to textBox1,
 * calls SOFTRESET after failures or at the end, and stops early when m_blTestAbort is set or the
 * error limit is reached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

//Direct IO--미리 설정해 두어야함(콘솔 유틸과 같이)
using NorteVexDirectIO;

//Common--Common Struct
using NorteVex.Common; 
using NorteVex.ATACommands;


namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Reads without comparing data, only on SATA drives whose host adapter passes
		/// CheckSupportHBA. Random mode reads chunks of random length at random start LBAs.
		/// Sequential mode reads the range in fixed blocks, then any leftover sectors, and repeats
		/// this for the loop count. When the adapter check fails, the method returns without
		/// calling UpdateButton(9).
		/// </summary>
		private void btnReadDMA_Click(object sender, System.EventArgs e)
		{
			if (m_Hddinfo.IFType == "SATA")
			{
				if (CheckSupportHBA())
				{
					//Variable
					VelviBexEventStruct EventInfo = new VelviBexEventStruct();
					// The error count starts at zero and is checked against the limit that
					// CheckGetParameter returns.
					EventInfo.Init();
					EventInfo.usErrorCnt = 0;

					TestInit();

					textBox1.Text = "";

					int iRetVal = 0;
					// Passing true selects the data-transfer rules, so a block size above 256 is
					// rejected here before any command is issued.
					if (CheckGetParameter(ref EventInfo.ulStartLBA, ref EventInfo.ulEndLBA, ref EventInfo.usBlockSize, ref EventInfo.usLoopCnt, ref EventInfo.usMaxAllowableErr, true, ref EventInfo.bWrFlags))
					{
						// With the max-LBA box checked, the end LBA has already been taken from
						// txtMAXLBA, so only a typed range is checked here. A start equal to or
						// past the end is rejected.
						if (!chkRWSetMaxLBAtoEndLBA.Checked)
						{
							if (EventInfo.ulEndLBA - EventInfo.ulStartLBA == 0 || EventInfo.ulEndLBA < EventInfo.ulStartLBA)
							{
								textBox1.Text += "Invalid LBA Parameter";
								UpdateButton(9);
								return;
							}
						}

						// The drive's max LBA is read from txtMAXLBA as a decimal number,
						// whichever radix the user chose for the other fields.
						if (CheckValidParameter(EventInfo.ulStartLBA, EventInfo.ulEndLBA, Convert.ToUInt64(txtMAXLBA.Text, 10), EventInfo.usBlockSize, EventInfo.usLoopCnt))
						{
							if (chkRWRandomAccess.Checked)
							{
								//Variables
								System.TimeSpan Diff = new System.TimeSpan();
								System.DateTime Start_Time = System.DateTime.Now;
								System.DateTime End_Time = System.DateTime.Now;
								int iRndLength = 0;
								ulong ulRndStartLBA = 0;
								//Random Blcok Size
								textBox1.Text = "Now Testing ...\r\n";
								// This command object is replaced on the first pass of the loop
								// below, which builds a new one sized for each random chunk.
								ReadDMAExt cReadDMARndCmd = new ReadDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)EventInfo.usBlockSize);

								for (ushort lu = 0; lu < EventInfo.usLoopCnt; lu++)
								{
									// Resetting lu on every pass keeps an infinite run going, so
									// it ends only on abort or when the error limit is reached.
									if (m_InfiniteLoop == true)
									{
										lu = 0;
									}

									End_Time = System.DateTime.Now;
									Diff = End_Time - Start_Time;									        
									// The seed is the time elapsed since the test started plus the
									// loop index, so each pass gets a different value even within
									// one tick.
									iRndLength = (int)MakeRandom(128, ((ulong)Diff.Ticks)+lu);
									// A zero or out-of-range length is forced to 128, so a chunk
									// is at most 128 sectors.
									if ((iRndLength == 0) || (iRndLength > 128)) iRndLength = 128;

									// The previous start LBA is added to the seed so that
									// successive starts depend on each other as well as on the
									// time.
									ulRndStartLBA = MakeRandomLBA(EventInfo.ulStartLBA, EventInfo.ulEndLBA, ((ulong)Diff.Ticks)+lu+ulRndStartLBA);
									// A chunk that would run past the end LBA is cut short. For
									// example, a start of 990 with length 128 and an end of 1000
									// becomes a 10-sector read.
									if ((ulRndStartLBA + (ulong)iRndLength) > EventInfo.ulEndLBA)
									{
										iRndLength = (int)(EventInfo.ulEndLBA - ulRndStartLBA);
									}

									cReadDMARndCmd = new ReadDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iRndLength);

									// DoEvents lets the form process the Abort button and repaint
									// while this loop runs on the UI thread.
									Application.DoEvents();
									// Progress is a percentage of passes done. For example, pass 5
									// of 20 gives 5*100/20 = 25.
									prgRWTestProgress.Value = lu * 100 / EventInfo.usLoopCnt;

									if (m_blTestAbort == false)
									{
										//Read Test w/o Data Compare
										iRetVal = cReadDMARndCmd.IssueCommand(ulRndStartLBA, (uint)iRndLength);
										
										//Update Progressbar
										prgRWTestProgress.Value = lu * 100 / EventInfo.usLoopCnt;

										cReadDMARndCmd.Dispose();

										//////////////////////////////////////////////////////////////////
										//1.Checking Read Command //2.Retry
										if (iRetVal != 0)
										{
											//get LBA
											ulong ulLBA = cReadDMARndCmd.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
											textBox1.Text += "Read Error LBA : " + ulLBA.ToString("X") + "h\r\n";

											// A soft reset after each failed read brings the
											// device back to a state where it can take the next
											// command.
											SOFTRESET();

											//Max Erro Count Checking
											if (EventInfo.usErrorCnt < 65535)
												EventInfo.usErrorCnt++;

											// The count saturates at 65535 and is checked after it
											// is incremented, so a limit of 0 or 1 ends the test
											// at the first error. With the "-1" ignore-fail
											// setting the test never stops on errors.
											if ((EventInfo.usErrorCnt >= (EventInfo.usMaxAllowableErr)) && (m_blIgnoreFail == false))
											{
												textBox1.Text += "Error Limit Over ... Test End\r\n";
												UpdateButton(9);
												return;
											}
										}
									}
									else
									{
										//Display Test Abort
										textBox1.Text += "Test Abort\r\n";
										SOFTRESET();
										UpdateButton(9);
										return;
									}
								}

								SOFTRESET();
								UpdateButton(9);
								textBox1.Text = textBox1.Text + "Random Read DMA Test End :" + EventInfo.ulStartLBA.ToString("X") + "h to " + EventInfo.ulEndLBA.ToString("X") + "h\r\n";
								textBox1.Text = textBox1.Text + "Loop : " + EventInfo.usLoopCnt.ToString() + " times\r\n";
							}
							else
							{
								//Block Size Setting for handling over max_lba
								int iBlockSize = EventInfo.usBlockSize;
								// A block size of 0 or above 256 is treated as 256 sectors per
								// command.
								if (EventInfo.usBlockSize == 0)
								{
									iBlockSize = 256;
								}
                                else if (EventInfo.usBlockSize > 256)
                                {
                                    iBlockSize = 256;
                                }

								// The range length is compared as a 32-bit value. This stores a
								// shortened size in EventInfo, while the reads below still use
								// iBlockSize.
								if ((uint)iBlockSize > (uint)(EventInfo.ulEndLBA - EventInfo.ulStartLBA))
								{
									EventInfo.usBlockSize = (ushort)(EventInfo.ulEndLBA - EventInfo.ulStartLBA);
								}

								//Block Count
								ulong ulEndBlockCnt = (EventInfo.ulEndLBA-EventInfo.ulStartLBA) / (ulong)iBlockSize;

								//Sequential Blcok Size
								ReadDMAExt cReadDMASeqCmd = new ReadDMAExt(m_diScan, m_ptAtaIO, m_Hddinfo, (uint)iBlockSize);

								textBox1.Text = "Now Testing ...\r\n";

								// Each pass reads (end-start)/block full blocks and then the
								// leftover sectors. For example, start 0, end 1000 and block 256
								// give three full reads at 0, 256 and 512, then 232 sectors at
								// 768; LBA 1000 itself is not read.
								for (ushort lu = 0; lu < EventInfo.usLoopCnt; lu++)
								{
									if (m_InfiniteLoop == true)
									{
										lu = 0;
									}

									for (ulong blk = 0; blk < ulEndBlockCnt; blk++)
									{
										Application.DoEvents();
										// Progress counts blocks across all passes. For example,
										// with 2 loops of 3 blocks, pass 1 block 1 gives
										// (1+3)*100/6 = 66.
										prgRWTestProgress.Value = (int)((blk + ((ulong)lu*ulEndBlockCnt)) * 100 / (EventInfo.usLoopCnt * ulEndBlockCnt));

										if (m_blTestAbort == false)
										{
											//Read Test w/o Data Compare
											iRetVal = cReadDMASeqCmd.IssueCommand(EventInfo.ulStartLBA + blk * (ulong)iBlockSize, (uint)iBlockSize);

											//////////////////////////////////////////////////////////////////
											//1.Checking Read Command //2.Retry
											if (iRetVal != 0)
											{
												//Display Error LBA
												ulong ulLBA = cReadDMASeqCmd.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
												textBox1.Text += "Read Error LBA : " + ulLBA.ToString("X") + "h\r\n";

												//Max Erro Count Checking
												if (EventInfo.usErrorCnt < 65535)
													EventInfo.usErrorCnt++;

												// Unlike the random path, a failed sequential block
												// gets no soft reset here. Only stopping at the
												// limit or aborting resets the device.
												if ((EventInfo.usErrorCnt >= (EventInfo.usMaxAllowableErr)) && (m_blIgnoreFail == false))
												{
													textBox1.Text += "Error Limit Over ... Test End\r\n";
													cReadDMASeqCmd.Dispose();
													UpdateButton(9);
													return;
												}
											}
										}
										else
										{
											//Display Test Abort
											textBox1.Text += "Test Abort\r\n";
											cReadDMASeqCmd.Dispose();
											SOFTRESET();
											UpdateButton(9);
											return;
										}
									}

									//Remaining Block Validation
									if ((iRetVal == 0) && ((EventInfo.ulEndLBA - EventInfo.ulStartLBA) % (ulong)iBlockSize != 0))
									{
										//Read Test w/o Data Compare
										iRetVal = cReadDMASeqCmd.IssueCommand(EventInfo.ulStartLBA + ulEndBlockCnt * (ulong)iBlockSize, (uint)((EventInfo.ulEndLBA - EventInfo.ulStartLBA) % (ulong)iBlockSize));

										//////////////////////////////////////////////////////////////////
										//1.Checking Read Command //2.Retry
										if (iRetVal != 0)
										{
											//Display Error LBA
											ulong ulLBA = cReadDMASeqCmd.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
											textBox1.Text += "Read Error LBA : " + ulLBA.ToString("X") + "h\r\n";

											//Max Erro Count Checking
											if (EventInfo.usErrorCnt < 65535)
												EventInfo.usErrorCnt++;

											if ((EventInfo.usErrorCnt >= (EventInfo.usMaxAllowableErr)) && (m_blIgnoreFail == false))
											{
												// The leftover read is attempted only when the last
												// full block succeeded. Reaching the error limit
												// here returns without adding a message to textBox1.
												SOFTRESET();
												UpdateButton(9);
												return;
											}
										}
									}
								}

								// The summary is added only after all passes finish without abort
								// or hitting the error limit.
								textBox1.Text = textBox1.Text + "Sequential Read DMA Test End : " + EventInfo.ulStartLBA.ToString("X") + "h to " + EventInfo.ulEndLBA.ToString("X") + "h\r\n";
								textBox1.Text = textBox1.Text + "Loop : " + EventInfo.usLoopCnt.ToString() + " times\r\n";

								cReadDMASeqCmd.Dispose();
								SOFTRESET();
								UpdateButton(9);			
							}
						}
						else
						{
							UpdateButton(9);
						}
					}
					else
					{
						UpdateButton(9);
					}
				}
			}
			else
			{
				textBox1.Text = "Not Support Product";
				UpdateButton(9);
			}
		}

		/// <summary>
		/// Runs the DMA write test with no read-back phase, and compares data only if the Data
		/// Compare box is checked. Any exception from the test is turned into a message in
		/// textBox1.
		/// </summary>
		private void btnWriteDMA_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Main Test
				bool bReadWriteCompare = false;
				// Progress is forced to 100 only when the run was not aborted, so an aborted run
				// keeps its last value.
				DMAWriteTest(bReadWriteCompare, chkDataCompare.Checked);

				//Checking Test is Done or Not
				if (m_blTestAbort == false)
					prgRWTestProgress.Value = 100;
			}
			catch (Exception)
			{
				textBox1.Text += "Catch Exception Write DMA Test w/o Data Compare";
				UpdateButton(9);
			}
		}

		/// <summary>
		/// Runs the PIO write test with a read-back phase and passes the Data Compare box state
		/// through to it.
		/// </summary>
		private void btnWriteReadCompare_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Main Test
				bool bReadWriteCompare = true;
				PIOWriteTest(bReadWriteCompare, chkDataCompare.Checked);

				//Checking Test is Done or Not
				if (m_blTestAbort == false)
					prgRWTestProgress.Value = 100;

			}
			catch (Exception)
			{
				textBox1.Text += "Catch Exception Write/Read Test  w/ Data Compare";
				UpdateButton(9);
			}
		}

		/// <summary>
		/// Runs the DMA write test with read-back, and always compares data whatever the Data
		/// Compare box says.
		/// </summary>
		private void btnWriteReadCompareDMA_Click(object sender, System.EventArgs e)
		{
			try
			{
				//Main Test
				bool bReadWriteCompare = true;
				DMAWriteTest(bReadWriteCompare, true);

				//Checking Test is Done or Not
				if (m_blTestAbort == false)
					prgRWTestProgress.Value = 100;
			}
			catch (Exception)
			{
				textBox1.Text += "Catch Exception Write/Read DMA Test w/ Data Compare";
				UpdateButton(9);
			}
		}

		/// <summary>
		/// Asks the user to confirm an overwrite. No is the default button, so pressing Enter
		/// declines, and only Yes returns true.
		/// </summary>
		private bool ShowMessage()
		{
			string strMsg = "";
			strMsg = "Are you sure? (Y/N) ";

			DialogResult dlg = MessageBox.Show(strMsg, "OverWrite?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			if (dlg == System.Windows.Forms.DialogResult.Yes)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Accepts only one vendor ID combined with one of three device IDs. Any other adapter gets
		/// a message and false, which the read handler treats as not supported.
		/// </summary>
		private bool CheckSupportHBA()
		{
			if (m_ptAtaIO.usVendorID == 0x1103)
			{
				if (m_ptAtaIO.usDeviceID == 0x1740)
					return true;
				else if (m_ptAtaIO.usDeviceID == 0x2300)
					return true;
				else if (m_ptAtaIO.usDeviceID == 0x2310)
					return true;
			}


			textBox1.Text = "Not DMA Command Support HBA.";
			return false;
		}

		/// <summary>
		/// Requires start &lt; end &lt;= the drive's max LBA, so an empty range is rejected.
		/// Messages are appended to textBox1 without a line break.
		/// </summary>
		private bool CheckValidParameter(ulong ulStartLBA, ulong ulEndLBA, ulong IdentifyMAXLBA, ushort usBlockSize , ushort usLoop)
		{
			// Check Valid Start/End LBA
			if (ulStartLBA>=ulEndLBA)
			{
				textBox1.Text = textBox1.Text + "Invalid LBA";
				return false;
			}

			//LBA v/s Max LBA
			if (ulEndLBA > IdentifyMAXLBA)
			{
				textBox1.Text = textBox1.Text + "Invalid LBA";
				return false;
			}

			if (usBlockSize>65536)
			{
				textBox1.Text = textBox1.Text + "Block Size Over Load";
				return false;
			}

			if (usLoop > 9223372036854775807)
			{
				textBox1.Text = textBox1.Text + "Loop Count Over Load";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Allocates a write buffer of 512 bytes per sector for iBlockSize sectors and fills it
		/// from the chosen data mode. It also returns bit flags for the chosen options and a 32-bit
		/// compare value taken from the first four pattern bytes. A block size of 0 fails. If
		/// neither ASCII nor HEX is selected, the buffer stays all zeros and the method still
		/// returns true.
		/// </summary>
		private bool CheckValidParameterWritePatturn(ref byte bUserSelect, ref uint uiTxtDataPattern, ref byte[] bWrBuffer, int iBlockSize)
		{
			//Set Write Data Patturn
			if(iBlockSize != 0)
			{
				//Set Buffer One Block (512 Byte)
				bWrBuffer = new byte[512*iBlockSize];

				//Init
				bUserSelect = 0;    
 
				// Random mode replaces the buffer with one from SetRndValToBuffer and leaves
				// uiTxtDataPattern unchanged.
				if (radioRWDataRandom.Checked)
				{
					//Set Random Value Test
					bWrBuffer = SetRndValToBuffer(iBlockSize);
					bUserSelect |= (byte)USER_SELECTED_CTRL.RandomVal;
				}
				else
				{
					//Set non
					if (radioRWDataASCII.Checked)
					{
						//Set Limit Size
						string checkASCII = txtRWDataPattun.Text;
						if (checkASCII.Length > 1024)
						{
							textBox1.Text += "Write Pattern is too Huge !";
							return false;
						}

						//Set ASCII Select Flag
						bUserSelect |= (byte)USER_SELECTED_CTRL.ASCII;

						//Get Data ASCII to Buffer
						for (int i = 0; i < checkASCII.Length; i++)
						{
							try
							{
								// A character above 255 makes Convert.ToByte throw, and so does a
								// pattern longer than the buffer, because the index goes out of
								// range. Both cases are reported as "Data OverFlow".
								bWrBuffer[i] = Convert.ToByte(Convert.ToChar(checkASCII.Substring(i, 1)));
							}
							catch (Exception )
							{
								textBox1.Text += "Data OverFlow";
								return false;
							}
						}

						//Set Data Fill Option
						if(chkRWDataFill.Checked == true)
						{
							bUserSelect |= (byte)USER_SELECTED_CTRL.DataFill;

							// The fill repeats the pattern across the whole buffer. For example,
							// "AB" gives ABABAB...
							for(int i=checkASCII.Length; i<bWrBuffer.Length; i++)	
							{
								bWrBuffer[i] = bWrBuffer[i % checkASCII.Length];
							}
						}
						
						//Set Data Compair Value
						uiTxtDataPattern = 0x00000000;//init
						// The first four bytes are packed big-endian. For example, "ABCD" gives
						// 0x41424344. Bytes past the end of a shorter pattern are zero, or
						// repeated pattern bytes when fill is on.
						uiTxtDataPattern += (UInt32)bWrBuffer[0]<<24;
						uiTxtDataPattern += (UInt32)bWrBuffer[1]<<16;
						uiTxtDataPattern += (UInt32)bWrBuffer[2]<<8;
						uiTxtDataPattern += (UInt32)bWrBuffer[3];
					}
					else if (radioRWDataHEX.Checked)
					{
						//Get Pattern
						bUserSelect |= (byte)USER_SELECTED_CTRL.HEX;
						// Spaces are removed, so "AB CD" is read as the two bytes AB and CD.
						string checkTxt8bit = txtRWDataPattun.Text.Replace(" ", ""); 

						//Set Limit Size
						if (checkTxt8bit.Length > 1024)
						{
							textBox1.Text += "Write Pattern is too Huge !";
							return false;
						}

						//Check valid String
						if (m_Utility.CheckStringDegitHEX(checkTxt8bit, 1024) == 0)
						{
							//Set Even Length
							if (checkTxt8bit.Length % 2 != 0)
							{
								// An odd digit count gets a trailing zero, so "ABC" becomes bytes
								// AB and C0.
								checkTxt8bit += "0";
							}

							for (int i = 0; i < checkTxt8bit.Length/2; i++)
							{
								// Each pair of hex digits becomes one buffer byte, in order.
								bWrBuffer[i] = Convert.ToByte(checkTxt8bit.Substring(i*2, 2), 16);
							}

							//Set Data Fill Option
							if(chkRWDataFill.Checked == true)
							{
								bUserSelect |= (byte)USER_SELECTED_CTRL.DataFill;
								for(int i=(checkTxt8bit.Length/2); i<bWrBuffer.Length; i++)	
								{
									bWrBuffer[i] = bWrBuffer[i % (checkTxt8bit.Length/2)];
								}
							}                

							//Set 32Bit Data Compair Value
							if(checkTxt8bit.Length<8)
							{
								// Short patterns are left-padded to eight digits for the compare
								// value, so "AB" gives 0x000000AB. Longer patterns use only their
								// first eight digits.
								string strTemp = "";
								for(int i=0; i<8-checkTxt8bit.Length; i++)strTemp += "0";
								checkTxt8bit = strTemp+checkTxt8bit;

								//Abondon over than 8 Byte
								strTemp = checkTxt8bit.Substring(0,8);
							}

							uiTxtDataPattern = Convert.ToUInt32(checkTxt8bit.Substring(0,8),16);
						}
						else
						{
							textBox1.Text = textBox1.Text + "Invalid Parameter at Set Write Patturn";
							return false;
						}
					}
				}
			}
			else
			{
				textBox1.Text = textBox1.Text + "Invalid Parameter at Set Write Patturn";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses the LBA range, block size, loop count and error limit in the radix chosen by the
		/// radio buttons and returns them through the ref arguments. Where a field fails to parse,
		/// a message is appended and the field's text box is reset to its maximum. A loop count of
		/// "-1" sets m_InfiniteLoop and an error limit of "-1" sets m_blIgnoreFail; this method
		/// sets these flags but never clears them.
		/// </summary>
		private bool CheckGetParameter(ref ulong ulStartLBA, ref ulong ulEndLBA, ref ushort usBlockSize, ref ushort usLoop, ref ushort usMaxAllowedErr, bool blDataXfer, ref byte bWorkFlag)
		{
			//Radio Decimal
			if (radioRWDEC.Checked == true)
			{
				/////////////////////////////////////////////////////////
				// Checking inputed box is correctly
				/////////////////////////////////////////////////////////
				if ((m_Utility.CheckStringDegit(txtRWStartLBA.Text.ToString(), 10) != 0) || (m_Utility.CheckStringDegit(txtRWEndLBA.Text.ToString(), 10) != 0))
				{
					textBox1.Text = textBox1.Text + "Invalid LBA Parameter. Not Decimal Parameter\r\n";
					return false;
				}

				if (m_Utility.CheckStringDegit(txtRWBlock.Text.ToString(), 10) != 0)
				{
					textBox1.Text = textBox1.Text + "Invalid Block Size Parameter. Not Decimal Parameter\r\n";
					return false;
				}

				// Loop count and error limit are checked with the hex digit checker even in
				// decimal mode, and "-1" is let through to the special handling below.
				if ((m_Utility.CheckStringDegitHEX(txtRWLoop.Text.ToString(), 10) != 0) && (txtRWLoop.Text.ToString() != "-1"))
				{
					textBox1.Text = textBox1.Text + "Invalid Parameter Loop Count. Not Decimal Parameter.";
					return false;
				}

				if ((m_Utility.CheckStringDegitHEX(txtErrLimit.Text.ToString(), 10) != 0) && (txtErrLimit.Text.ToString() != "-1"))
				{
					textBox1.Text = textBox1.Text + "Invalid Parameter Error Limit Count. Not Decimal Parameter.";
					return false;
				}

				ulStartLBA = Convert.ToUInt64(txtRWStartLBA.Text, 10);
				ulEndLBA = Convert.ToUInt64(txtRWEndLBA.Text, 10);
				
				//Set Max LBA Checkbox
				if (chkRWSetMaxLBAtoEndLBA.Checked == true)
				{
					// The checkbox overrides the typed end LBA with the drive's max LBA.
					ulEndLBA = Convert.ToUInt64(txtMAXLBA.Text, 10);
				}

				//Check Parameter
				if (ulStartLBA > ulEndLBA)
				{
					textBox1.Text = textBox1.Text + "Invalid Parameter LBA.\r\nStart LBA is larger than End LBA.\r\n";
					return false;
				}
				

				// Data-transfer commands are limited to 256 sectors per command, while
				// non-transfer commands accept any 16-bit block count.
				if (blDataXfer == true)
				{
					try
					{
						usBlockSize = Convert.ToUInt16(txtRWBlock.Text, 10);
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter. Block Size.\r\nBlock Size Max is 256.";
						txtRWBlock.Text = "256";
						return false;
					}

					if (usBlockSize > 256)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Block Size.\r\nBlock Size Max is 256.";
						txtRWBlock.Text = "256";
						return false;
					}
				}
				else
				{
					//Variable Initilization for Blcok Size in Verify Non-Data Transfer Command
					try
					{
						usBlockSize = Convert.ToUInt16(txtRWBlock.Text, 10);
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter. Block Size.\r\nBlock Size Max is 65535.";
						txtRWBlock.Text = "65535";
						return false;
					}

					if (usBlockSize > 65535)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Block Size.\r\nBlock Size Max is 65535.";
						txtRWBlock.Text = "65535";
						return false;
					}
				}


				if(txtRWLoop.Text.ToString() == "-1")
				{
					m_InfiniteLoop = true;
					// An infinite run still gets 65535 as its nominal loop count, so the progress
					// math has a non-zero divisor.
					usLoop = 65535;
					bWorkFlag |= (byte)UISET_CTRL.InfinteLoop;
				}
				else
				{
					try
					{
						usLoop = Convert.ToUInt16(txtRWLoop.Text, 10);
						// A loop count of 0 is raised to 1, so every test makes at least one pass.
						if (usLoop == 0)
							usLoop = 1;
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Loop Count\r\nLoop Count Max is 65535.";
						txtRWLoop.Text = "65535";
						return false;
					}
				}

				if(txtErrLimit.Text.ToString() == "-1")
				{
					m_blIgnoreFail = true;
					// When failures are ignored, the limit is set to the largest 16-bit value.
					usMaxAllowedErr = 65535;
					bWorkFlag |= (byte)UISET_CTRL.IgnoreFail;
				}
				else
				{
					try
					{
						usMaxAllowedErr = Convert.ToUInt16(txtErrLimit.Text, 10);
					}
					catch (Exception)
					{
						textBox1.Text = "Invalid Parameter Error Limit.\r\nError Limit Max is 65535.";
						txtErrLimit.Text = "65535";
						return false;
					}
				}
			}
			else //Radio Hexadecimal
			{
				// Checking inputed box is correctly
				if ((m_Utility.CheckStringDegitHEX(txtRWStartLBA.Text.ToString(), 16) != 0) || (m_Utility.CheckStringDegitHEX(txtRWEndLBA.Text.ToString(),16) != 0))
				{
					textBox1.Text = textBox1.Text + "Invalid Parameter LBA. Not Hexadecimal Parameter.\r\n";
					return false;
				}

				if (m_Utility.CheckStringDegitHEX(txtRWBlock.Text.ToString(), 16) != 0)
				{
					textBox1.Text = textBox1.Text + "Invalid Parameter Block Size. Not Hexadecimal Parameter.";
					return false;
				}

				// In hex mode, "-1" fails the digit check and is then handled inside the failure
				// branch. Any other invalid text is rejected.
				if (m_Utility.CheckStringDegitHEX(txtRWLoop.Text.ToString(), 16) != 0)
				{
					if (txtRWLoop.Text.ToString() == "-1")
					{
						m_InfiniteLoop = true;
						usLoop = 65535;
						bWorkFlag |= (byte)UISET_CTRL.InfinteLoop;
					}
					else
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Loop Count. Not Hexadecimal Parameter.";
						return false;
					}
				}

				if (m_Utility.CheckStringDegitHEX(txtErrLimit.Text.ToString(), 16) != 0)
				{
					if (txtErrLimit.Text.ToString() == "-1")
					{
						m_blIgnoreFail = true;
						usMaxAllowedErr = 65535;
						bWorkFlag |= (byte)UISET_CTRL.IgnoreFail;
					}
					else
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Error Limit Count. Not Hexadecimal Parameter.";
						return false;
					}
				}

				ulStartLBA = Convert.ToUInt64(txtRWStartLBA.Text, 16);
				ulEndLBA = Convert.ToUInt64(txtRWEndLBA.Text, 16);
				
				//Set Max LBA Checkbox
				if (chkRWSetMaxLBAtoEndLBA.Checked == true)
				{
					// The max LBA text is read as decimal even in hex mode, matching how the read
					// handler parses it.
					ulEndLBA = Convert.ToUInt64(txtMAXLBA.Text, 10);
				}

				//Check Parameter
				if (ulStartLBA > ulEndLBA)
				{
					textBox1.Text = textBox1.Text + "Invalid Parameter LBA.\r\nStart LBA is larger than End LBA.\r\n";
					return false;
				}

				if (blDataXfer == true)
				{
					try
					{
						usBlockSize = Convert.ToUInt16(txtRWBlock.Text, 16);
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Block Size\r\nBlock Size Max is 100h.\r\n";
						txtRWBlock.Text = "100";
						return false;
					}

					if (usBlockSize > 256)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Block Size.\r\nBlock Size Max is 100h.\r\n";
						txtRWBlock.Text = "100";
						return false;
					}
				}
				else
				{
					//Variable Initilization for Blcok Size in Verify Non-Data Transfer Command
					try
					{
						usBlockSize = Convert.ToUInt16(txtRWBlock.Text, 16);
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Block Size\r\nBlock Size Max is FFFFh.\r\n";
						txtRWBlock.Text = "FFFF";
						return false;
					}

					if (usBlockSize > 65535)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Block Size.\r\nBlock Size Max is FFFFh.\r\n";
						txtRWBlock.Text = "FFFF";
						return false;
					}
				}


				// The "-1" value was already handled above, so only other loop counts are parsed
				// as hex here.
				if(txtRWLoop.Text.ToString() !="-1")
				{
					try
					{
						usLoop = Convert.ToUInt16(txtRWLoop.Text, 16);
						if (usLoop == 0)
							usLoop = 1;
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Loop Count\r\nLoop Count Max is FFFFh.\r\n";
						txtRWLoop.Text = "FFFF";
						return false;
					}
				}

				if(txtErrLimit.Text.ToString() != "-1")
				{
					try
					{
						usMaxAllowedErr = Convert.ToUInt16(txtErrLimit.Text, 16);
					}
					catch (Exception)
					{
						textBox1.Text = textBox1.Text + "Invalid Parameter Error Limit.\r\nError Limit Max is FFFFh.\r\n";
						txtErrLimit.Text = "FFFF";
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Turning on the max-LBA option disables the end LBA box, because CheckGetParameter
		/// ignores that box while the option is on.
		/// </summary>
		private void chkRWMaxLBA_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkRWSetMaxLBAtoEndLBA.Checked == true)
			{
				txtRWEndLBA.Enabled = false;
			}
			else
			{
				txtRWEndLBA.Enabled = true;
			}
		}
	}
}
