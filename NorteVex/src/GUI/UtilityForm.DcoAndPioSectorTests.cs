/*
 * Handles the UtilityForm buttons that send ATA and vendor commands to the drive and report each
 * outcome in textBox1. The buttons restore or set the device configuration, edit word 7 of the
 * shared m_WorkBuffer that the set command sends, translate an LBA to cylinder/head/sector, set
 * vendor SATA speed and SSC features, and run read, no-transfer read and no-transfer write tests
 * over an LBA range. Every command object is built from m_diScan and, for most, m_Hddinfo, and is
 * issued through m_ptAtaIO. The test loops stop on m_blTestAbort, restart their counter while
 * m_InfiniteLoop is set, and stop at the error limit unless m_blIgnoreFail is set. Progress goes
 * to prgRWTestProgress, and each test path ends with UpdateButton(9).
 */
using System;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.GUI {
	/// <summary>
	/// HDDtest のローカル Form です。
	/// </summary>
	public partial class UtilityForm : System.Windows.Forms.Form {
		/// <summary>
		/// Issues the configuration restore and maps its return value to a message: 0 is success, 4
		/// no disk, 2 busy, and any other value is shown as an abort.
		/// </summary>
		private void btnDCORestore_Click(object sender, System.EventArgs e) {
			DeviceConfigurationRestore diDCORestore = new DeviceConfigurationRestore(this.m_diScan,this.m_Hddinfo);
			int iTemp;
			iTemp = diDCORestore.IssueCommand(this.m_ptAtaIO);
			if(iTemp == 0){
				this.textBox1.Text = "Command Success";
			}
			else if(iTemp == 4){
				this.textBox1.Text = "Command Error Nodisk";
			}
			else if(iTemp == 2){
				this.textBox1.Text = "Command Error Busy";
			}
			else {
				this.textBox1.Text = "Command Error Abort";
			}
		}

		/// <summary>
		/// Sends m_WorkBuffer as the data of the configuration set command, so any edit that
		/// btnDCOSettoVelviBex_Click made to word 7 goes to the drive here. Return values map to
		/// the same messages as the restore button.
		/// </summary>
		private void btnDCOSet_Click(object sender, System.EventArgs e) {
			DeviceConfigurationSet diDCOSet = new DeviceConfigurationSet(this.m_diScan,this.m_Hddinfo);
			diDCOSet.SetWriteBuffer(ref this.m_WorkBuffer);
			int iTemp;
			iTemp = diDCOSet.IssueCommand(this.m_ptAtaIO);
			if(iTemp == 0){
				this.textBox1.Text = "Command Success";
			}
			else if(iTemp == 4){
				this.textBox1.Text = "Command Error Nodisk";
			}
			else if(iTemp == 2){
				this.textBox1.Text = "Command Error Busy";
			}
			else {
				this.textBox1.Text = "Command Error Abort";
			}
			
		}

		private void btnDCOSettoVelviBex_Click(object sender, System.EventArgs e) {
			uint uiData;
			// The text is read as hex; text that isn't valid hex, or that exceeds 32 bits, throws
			// from Convert because no try surrounds this call.
			uiData = Convert.ToUInt32(this.txtDCOParameter.Text,16);
			// Ignore Unsupportes SATA Features & Unsupported Forced UDMA Mode Bit
			uiData = (uiData & 0xFBFF);
			this.m_WorkBuffer[7] = (uiData);
			// The box is rewritten with the masked value, so the user sees what was stored in word
			// 7.
			this.txtDCOParameter.Text = uiData.ToString("X");
		}

		private void btnLBAtoCHS_Click(object sender, System.EventArgs e) {
			int iTemp = 1;
			ulong ulAddress = 0;
			CHSRecord chRecord = new CHSRecord();
			VND_TranslateLBAtoCHS diVndTlChs = new VND_TranslateLBAtoCHS(this.m_diScan,this.m_Hddinfo);
			//僶嬱匯壥偺儂儘僠僃僢僋
			if(this.m_Utility.CheckStringDegit(this.txtLBAtoCHS.Text,16) == 0 || this.m_Utility.CheckStringDegitHEX(this.txtLBAtoCHS.Text,16) == 0){
				if(this.radioLBAHEX.Checked){
					try
					{
						ulAddress = Convert.ToUInt64(this.txtLBAtoCHS.Text,16);
					}
					catch
					{
						this.textBox1.Text = "Illegal address in LBA.\r\n";
						return;
					}
				}
				else {
					try
					{
						ulAddress = Convert.ToUInt64(this.txtLBAtoCHS.Text,10);
					}
					catch
					{
						this.textBox1.Text = "Illegal address in LBA.\r\n";
						return;
					}
				}
				// Addresses above MaxLBA are rejected before any command is sent, and only
				// ProductType 2 drives are given the vendor translate command.
				if(ulAddress <= this.m_Hddinfo.MaxLBA){
					if(this.m_Hddinfo.ProductType == 2){    //Fuji僵僢僾
						chRecord.ulLBA = ulAddress;
						iTemp = diVndTlChs.IssueCommand(this.m_ptAtaIO,chRecord.ulLBA);
						if(iTemp == 0){
							// The CHS result is read back in the 48-bit form when the drive uses
							// 48-bit LBA, otherwise in the 28-bit form. Both fill chRecord, which
							// is then shown in the three boxes.
							if(this.m_Hddinfo.Over48BitLBAFlag){
								iTemp = diVndTlChs.GetCHS48BitAddress(this.m_ptAtaIO,ref chRecord,this.m_Hddinfo.blDisableDataReg);
							}
							else {
								diVndTlChs.GetCHSAddress(this.m_ptAtaIO,ref chRecord);
							}
							this.txtLBAtpCHS_C.Text = (chRecord.ulCyl).ToString();
							this.txtLBAtpCHS_H.Text = (chRecord.btHd).ToString();
							this.txtLBAtpCHS_S.Text = (chRecord.uiSct).ToString();
						}
						else {
							this.textBox1.Text = "TranslateLBA to CHS Command Fail.\r\n";
						}
					}
					else {
						this.textBox1.Text = "Not Supported with this drive.\r\n";
					}
				}
				else {
					this.textBox1.Text = "Illegal address in LBA.\r\n";
				}
			}
			else {
				this.textBox1.Text = "Invalid character in LBA.\r\n";
			}
		}

		private void btnSetVndFT_Click(object sender, System.EventArgs e) {
			// UpdateButton(SOTP_Utility) and UpdateButton(MainStatus) bracket this command; the read/write tests
			// finish with UpdateButton(9).
			this.UpdateButton(SOTP_Utility);
			// Identify must succeed before any vendor command is sent. After it, only SATA drives
			// with ProductType 2 and ModelType 30 or higher get the speed and SSC commands.
			VND_SetVendorFeatures diVndSVndFt = new VND_SetVendorFeatures(this.m_diScan);
			ATAIdentify diIdentity = new ATAIdentify(this.m_diScan);
			RecordVelviBexEventLog diEventWrite = new RecordVelviBexEventLog(this.m_diScan,this.m_ptAtaIO,this.m_Hddinfo);
			VelviBexEventStruct stEvent;
			stEvent = new VelviBexEventStruct();
			stEvent.Init();
            // The event struct is shared by the speed and SSC steps. Each successful command
            // records it with its own bSubCmd set just before.
            stEvent.usEventCode = 12290;
			int iTemp = 0;
			iTemp = diIdentity.IssueCommand(this.m_ptAtaIO);
			if(iTemp == 0){
				if(this.m_Hddinfo.IFType == "SATA"){
					if(this.m_Hddinfo.ProductType == 2 && this.m_Hddinfo.ModelType >= 30){
						if(this.radioSATA60.Checked){
							// A 6.0Gbps setting needs ModelType 50 or higher, and it is the only
							// case that passes bPhyCmd to the command as well.
							if(this.m_Hddinfo.ModelType >= 50){
								stEvent.bPhyCmd = 3;
								stEvent.bSubCmd = 84;
								iTemp = diVndSVndFt.IssueCommand(this.m_ptAtaIO,stEvent.bSubCmd,stEvent.bPhyCmd);
								if(iTemp == 0){
									diEventWrite.RecordEvent_SetFeatureVenderFeature(stEvent);
									this.textBox1.Text = "This drive was set to SATA Speed 6.0Gbps.\r\n";
								}
								else {
									this.textBox1.Text = "Set SATA Feature Fail\r\n";
									this.m_Utility.SpinDown();
									this.SOFTRESET();
									this.UpdateButton(MainStatus);
									return;
								}
							}
							else {
								this.textBox1.Text = "This drive don't Support SATA Speed 6.0Gps\r\n";
							}
						}
						else if(this.radioSATA15.Checked || this.radioSATA30.Checked){
							if(this.radioSATA15.Checked){
								stEvent.bSubCmd = 82;
							}
							else {
								stEvent.bSubCmd = 210;
							}
							// If the speed command fails, the drive is spun down and soft reset,
							// the buttons are restored, and the method returns before SSC is
							// tried.
							iTemp = diVndSVndFt.IssueCommand(this.m_ptAtaIO,stEvent.bSubCmd);
							if(iTemp == 0){
								diEventWrite.RecordEvent_SetFeatureVenderFeature(stEvent);
								if(this.radioSATA15.Checked){
									this.textBox1.Text = "This drive was set to SATA Speed 1.5Gbps.\r\n";
								}
								else {
									this.textBox1.Text = "This drive was set to SATA Speed 3.0Gbps.\r\n";
								}
							}
							else {
								this.textBox1.Text = "Set SATA Feature Fail\r\n";
								this.m_Utility.SpinDown();
								this.SOFTRESET();
								this.UpdateButton(MainStatus);
								return;
							}
						}
						if(this.radioSSC_EN.Checked){
							stEvent.bSubCmd = 81;
						}
						else {
							stEvent.bSubCmd = 209;
						}
						// The SSC messages use += so they follow the speed message. With the 1.5
						// or 3.0 choice, for example, the box shows the speed line and then the
						// SSC line.
						iTemp = diVndSVndFt.IssueCommand(this.m_ptAtaIO,stEvent.bSubCmd);
						if(iTemp == 0){
							diEventWrite.RecordEvent_SetFeatureVenderFeature(stEvent);
							if(this.radioSSC_EN.Checked){
								this.textBox1.Text += "SATA SSC Feature Enable Success\r\n";
							}
							else {
								this.textBox1.Text += "SATA SSC Feature Disable Success\r\n";
							}
						}
						else {
							this.textBox1.Text += "Set SATA SSC Feature Fail\r\n";
							this.m_Utility.SpinDown();
							this.SOFTRESET();
							this.UpdateButton(MainStatus);
							return;
						}
						// The prompt appears only when every command that was sent returned 0.
						MessageBox.Show("This feature will be applied after Power Cycle\r\nPlease change Power OFF/ON");
					}
					else {
						this.textBox1.Text = "Not Support Product";
					}
				}
				else {
					this.textBox1.Text = "PATA drive was connected. This step doesn't support PATA drive";
				}
			}
            else
            {
                this.textBox1.Text = "Identify Check Fail\r\n";
            }
			// Spin-down, soft reset and button update also run when the drive is rejected; the
			// vendor command failure paths do the same before they return early.
			this.m_Utility.SpinDown();
			this.SOFTRESET();
			this.UpdateButton(MainStatus);
		}

		private void btnReadSectors_Click(object sender, System.EventArgs e) {
			bool blTrueFalse = true;
			// True selects ReadSectors, which transfers data. The progress bar is forced to 100
			// only when the test was not aborted.
			this.SelectablePIOReadSector(blTrueFalse);
			if(!this.m_blTestAbort){
				this.prgRWTestProgress.Value = 100;
			}
		}

		private void btnWriteSectors_Click(object sender, System.EventArgs e) {
			bool blTrueFalse = false;
			try
			{
				// Any exception from the write test is caught here; its text is appended and the
				// buttons are restored with UpdateButton(9).
				this.PIOWriteTest(blTrueFalse,this.chkDataCompare.Checked);
				if(!this.m_blTestAbort){
					this.prgRWTestProgress.Value = 100;
				}
			}
			catch
			{
				this.textBox1.Text += "Catch Exception Write Test w/o Data Compare";
				UpdateButton(9);
			}
		}

		private void btnNoXferRead_Click(object sender, System.EventArgs e) {
			bool blTrueFalse = false;
			// False selects the vendor no-transfer read, so the drive reads the sectors without
			// sending data to the host.
			this.SelectablePIOReadSector(blTrueFalse);
			if(!m_blTestAbort){
				this.prgRWTestProgress.Value = 100;
			}
		}
		/// <summary>
		/// Runs a read test over the range from CheckGetParameter, either random or sequential,
		/// with ReadSectors when blDataXfer is true and VND_NoTransferRead otherwise. Each failing
		/// command is reported by its error LBA, soft reset in most cases, and counted toward
		/// usMaxAllowableErr.
		/// </summary>
		private void SelectablePIOReadSector(bool blDataXfer) {
			VelviBexEventStruct stHtEvent;
			stHtEvent = new VelviBexEventStruct();
			stHtEvent.Init();
			this.TestInit();
			stHtEvent.usErrorCnt = 0;
			this.textBox1.Text = "";
			byte bTemp = 0;
			if(this.CheckGetParameter(ref stHtEvent.ulStartLBA,
				                      ref stHtEvent.ulEndLBA,
				                      ref stHtEvent.usBlockSize,
				                      ref stHtEvent.usLoopCnt,
				                      ref stHtEvent.usMaxAllowableErr,
				                      blDataXfer,
				                      ref bTemp)){
				int iTemp = 0;
				if(!this.chkRWSetMaxLBAtoEndLBA.Checked){
					// An empty or reversed range is rejected unless the end LBA comes from the max
					// LBA. The unsigned subtraction wraps when end is less than start, which is
					// why that case is tested on its own.
					if(stHtEvent.ulEndLBA - stHtEvent.ulStartLBA == 0 || stHtEvent.ulEndLBA<stHtEvent.ulStartLBA){
						this.textBox1.Text = "Invalid LBA Parameter";
						UpdateButton(9);
						return;
					}
				}
				// The max LBA is parsed as decimal from txtMAXLBA and checked with the range,
				// block size and loop count.
				if(this.CheckValidParameter(stHtEvent.ulStartLBA,
					                        stHtEvent.ulEndLBA,
					                        (Convert.ToUInt64(this.txtMAXLBA.Text,10)),
					                        stHtEvent.usBlockSize,
					                        stHtEvent.usLoopCnt)){
					ReadSectors diReadSector = new ReadSectors(this.m_diScan,this.m_Hddinfo);
					VND_NoTransferRead diVndNTrans = new VND_NoTransferRead(this.m_diScan,this.m_Hddinfo);
					if(this.chkRWRandomAccess.Checked){
						TimeSpan tpTemp;
						DateTime startTime;
						DateTime nowTime = DateTime.Now;
						startTime = DateTime.Now;

						int iBlkSize = 0;

						ulong ulLBA=0;
						//僥僗僩悢暘奐傝曉偟
						tpTemp = nowTime - startTime;
						textBox1.Text = "Now Testing ...\r\n";
						for(ushort i = 0;i < stHtEvent.usLoopCnt;i++) {			
							// DoEvents lets the form handle clicks during the loop, which is how
							// an abort request can set m_blTestAbort between commands.
							Application.DoEvents();
							if(this.m_InfiniteLoop) {
								// 柍尷儖乕僾側傜僇僂儞僞傪0偵栠偡
								i = 0;
							}
							nowTime = DateTime.Now;
							tpTemp = nowTime - startTime;
							// The block size is random, seeded from the elapsed ticks plus i, and
							// a result of 0 or one above usBlockSize falls back to usBlockSize.
							iBlkSize = (byte)this.MakeRandom((ulong)stHtEvent.usBlockSize,(ulong)tpTemp.Ticks + i);
							if(iBlkSize == 0 || iBlkSize > stHtEvent.usBlockSize){
								iBlkSize = stHtEvent.usBlockSize;
							}
							ulLBA = this.MakeRandomLBA(stHtEvent.ulStartLBA,stHtEvent.ulEndLBA,i);
							// The block is trimmed so it stops at ulEndLBA. For example, an end of
							// 1000, an LBA of 990 and a block of 20 give a block of 10.
							if(ulLBA + (ulong)iBlkSize >= stHtEvent.ulEndLBA){
								iBlkSize = (int)(stHtEvent.ulEndLBA - ulLBA);
							}
							if(!this.m_blTestAbort){
								if(blDataXfer){
									iTemp = diReadSector.IssueCommand(this.m_ptAtaIO,ulLBA,iBlkSize);
								}
								else {
									ulong ulBlkSize = (ulong)iBlkSize;
									iTemp = diVndNTrans.IssueCommand(this.m_ptAtaIO,ulLBA,ulBlkSize);
								}
								// Progress counts whole loops. For example, i = 5 with usLoopCnt =
								// 20 gives 25.
								this.prgRWTestProgress.Value = ((int)i * 100)/stHtEvent.usLoopCnt;
								if(iTemp != 0){
									ulLBA = 0;
									if(blDataXfer){
										ulLBA = diReadSector.GetErrLBA(this.m_ptAtaIO,this.m_Hddinfo.Over48BitLBAFlag);
									}
									else {
										ulLBA = diVndNTrans.GetErrLBA(this.m_ptAtaIO,this.m_Hddinfo.Over48BitLBAFlag);
									}
									this.textBox1.Text += "Read Error LBA : "+ulLBA.ToString("X") + "h\r\n";
									this.SOFTRESET();
									// The error count stops at 65535 so the ushort can't wrap, and
									// reaching usMaxAllowableErr ends the test unless
									// m_blIgnoreFail is set.
									if(stHtEvent.usErrorCnt < 65535){
										stHtEvent.usErrorCnt++;
									}
									if(stHtEvent.usErrorCnt >= stHtEvent.usMaxAllowableErr && m_blIgnoreFail==false){
										this.textBox1.Text += "Error Limit Over ... Test End\r\n";
										this.UpdateButton(9);
										return;
									}
								}
							}
							else {
								this.textBox1.Text += "Test Abort\r\n";
								this.SOFTRESET();
								UpdateButton(9);
								return;
							}
						}
						if(blDataXfer){
							this.textBox1.Text += "Random Read Test End :" + stHtEvent.ulStartLBA.ToString("X") + "h to " + stHtEvent.ulEndLBA.ToString("X") + "h\r\n";
						}
						else {
							this.textBox1.Text += "Random No Xfer Read Test End :" + stHtEvent.ulStartLBA.ToString("X") + "h to " + stHtEvent.ulEndLBA.ToString("X") + "h\r\n";
						}
						this.textBox1.Text += "Loop : " + stHtEvent.usLoopCnt.ToString() + " times\r\n";
						this.SOFTRESET();
						this.UpdateButton(9);
					}
					else {
						int iBlkSize = stHtEvent.usBlockSize;
						if(stHtEvent.usBlockSize == 0){
							iBlkSize = 256;
						}
						if(stHtEvent.usBlockSize == 0){
							iBlkSize = 0xFFFF;
						}
						// The block size never exceeds the range length. For example, a range from
						// 0x100 to 0x180 with a block of 0x100 gives a block of 0x80.
						if((uint)iBlkSize > (uint)(stHtEvent.ulEndLBA - stHtEvent.ulStartLBA)){
							iBlkSize = (int)(stHtEvent.ulEndLBA - stHtEvent.ulStartLBA);
						}
						// Only full blocks are counted here; a range of 1000 with a block of 256
						// gives 3 loops, and the 232 remaining sectors are read after the inner
						// loop.
						ulong ulloopCnt = (stHtEvent.ulEndLBA - stHtEvent.ulStartLBA)/(ulong)iBlkSize;
						textBox1.Text = "Now Testing ...\r\n";
						for(ushort i = 0;i < stHtEvent.usLoopCnt;i++) {			
							if(this.m_InfiniteLoop) {
								// 柍尷儖乕僾側傜僇僂儞僞傪0偵栠偡
								i = 0;
							}
							// j is a ulong, so every full block of the range is covered by this
							// loop.
							for(ulong j = 0;j<ulloopCnt;j++) {
								if(!this.m_blTestAbort){
									if(blDataXfer){
										// ReadSectors is given the first and the end LBA of each
										// block, while the no-transfer read is given the first LBA
										// and the sector count.
										iTemp = diReadSector.IssueCommand(this.m_ptAtaIO,stHtEvent.ulStartLBA+j*(ulong)iBlkSize,stHtEvent.ulStartLBA+(j+1)*(ulong)iBlkSize);
									}
									else {
										iTemp = diVndNTrans.IssueCommand(this.m_ptAtaIO,stHtEvent.ulStartLBA+j*(ulong)iBlkSize,iBlkSize);
									}
									// Progress covers every block of every loop. For example,
									// usLoopCnt = 2, ulloopCnt = 3, i = 1 and j = 1 give 4 * 100 /
									// 6 = 66.
									this.prgRWTestProgress.Value = (int)((j+i*ulloopCnt) * 100/(stHtEvent.usLoopCnt*ulloopCnt));
									if(iTemp != 0){
										ulong ulRdErrLBA = 0;
										if(blDataXfer){
											ulRdErrLBA = diReadSector.GetErrLBA(this.m_ptAtaIO,this.m_Hddinfo.Over48BitLBAFlag);
										}
										else {
											ulRdErrLBA = diVndNTrans.GetErrLBA(this.m_ptAtaIO,this.m_Hddinfo.Over48BitLBAFlag,this.m_Hddinfo.blDisableDataReg);
										}
										this.textBox1.Text += "Read Error LBA : "+ulRdErrLBA.ToString("X") + "h\r\n";
										this.SOFTRESET();
										if(stHtEvent.usErrorCnt <65535){
											stHtEvent.usErrorCnt ++;
										}
										if(stHtEvent.usErrorCnt >= stHtEvent.usMaxAllowableErr && m_blIgnoreFail==false){
											this.textBox1.Text += "Error Limit Over ... Test End\r\n";
											this.UpdateButton(9);
											return;
										}
									}
								}
								else {
									this.textBox1.Text += "Test Abort\r\n";
									this.SOFTRESET();
									UpdateButton(9);
									return;
								}
							}
							// The partial block at the end of the range is read only when the last
							// full-block command returned 0. Its count is the remainder of the
							// range divided by the block size.
							if(iTemp == 0){
								if((stHtEvent.ulEndLBA - stHtEvent.ulStartLBA)%(ulong)iBlkSize != 0){
									if(blDataXfer){
										iTemp = diReadSector.IssueCommand(this.m_ptAtaIO,stHtEvent.ulStartLBA+ulloopCnt*(ulong)iBlkSize,stHtEvent.ulEndLBA);
									}
									else {
										iTemp = diVndNTrans.IssueCommand(this.m_ptAtaIO, stHtEvent.ulStartLBA + ulloopCnt * (ulong)iBlkSize, (stHtEvent.ulEndLBA - stHtEvent.ulStartLBA) % (ulong)iBlkSize);
									}
									if(iTemp != 0){
										ulong ulRdErrLBA = 0;
										if(blDataXfer){
											ulRdErrLBA = diReadSector.GetErrLBA(this.m_ptAtaIO,this.m_Hddinfo.Over48BitLBAFlag);
										}
										else {
											ulRdErrLBA = diVndNTrans.GetErrLBA(this.m_ptAtaIO,this.m_Hddinfo.Over48BitLBAFlag,this.m_Hddinfo.blDisableDataReg);
										}
										this.textBox1.Text += "Read Error LBA : "+ulRdErrLBA.ToString("X") + "h\r\n";
										if(stHtEvent.usErrorCnt <65535){
											stHtEvent.usErrorCnt ++;
										}
										if(stHtEvent.usErrorCnt >= stHtEvent.usMaxAllowableErr && m_blIgnoreFail==false){
											this.textBox1.Text += "Error Limit Over ... Test End\r\n";
											this.UpdateButton(9);
											return;
										}
									}
								}
							}
						}
						if(blDataXfer){
							this.textBox1.Text += "Sequential Read Test End :" + stHtEvent.ulStartLBA.ToString("X") + "h to " + stHtEvent.ulEndLBA.ToString("X") + "h\r\n";
						}
						else {
							this.textBox1.Text += "Sequential No Xfer Read Test End : " + stHtEvent.ulStartLBA.ToString("X") + "h to " + stHtEvent.ulEndLBA.ToString("X") + "h\r\n";
						}
						this.textBox1.Text += "Loop : " + stHtEvent.usLoopCnt.ToString() + " times\r\n";
						this.SOFTRESET();
						this.UpdateButton(9);
						return;
					}
				}
				else {
				    this.UpdateButton(9);
				    return;
				}
			}
			else {
				this.UpdateButton(9);
				return;
			}
			this.UpdateButton(9);
		}

		private void btnNoXferWrite_Click(object sender, System.EventArgs e)
		{
			// Runs only on drives with 48-bit LBA, and only when ShowMessage returns true. Other
			// drives get the "Not Support Product" message below.
			if (this.m_Hddinfo.Over48BitLBAFlag)
			{
				if (ShowMessage())
				{
					VelviBexEventStruct stHtEvent;
					stHtEvent = new VelviBexEventStruct();
					stHtEvent.Init();
					this.TestInit();
					byte bTemp = 0;
					if (this.CheckGetParameter(ref stHtEvent.ulStartLBA,
											  ref stHtEvent.ulEndLBA,
											  ref stHtEvent.usBlockSize,
											  ref stHtEvent.usLoopCnt,
											  ref stHtEvent.usMaxAllowableErr,
											  false,
											  ref bTemp))
					{
						int iTemp = 0;
						if (!this.chkRWSetMaxLBAtoEndLBA.Checked)
						{
							if (stHtEvent.ulEndLBA - stHtEvent.ulStartLBA == 0 || stHtEvent.ulEndLBA < stHtEvent.ulStartLBA)
							{
								this.textBox1.Text = "Invalid LBA Parameter";
								UpdateButton(9);
								return;
							}
						}
						if (this.CheckValidParameter(stHtEvent.ulStartLBA,
													stHtEvent.ulEndLBA,
													(Convert.ToUInt64(this.txtMAXLBA.Text, 10)),
													stHtEvent.usBlockSize,
													stHtEvent.usLoopCnt))
						{
							// A block size of 0 means 0xFFFF, and the block is then limited to the
							// range length, as in the read test.
							int iBlkSize = (int)stHtEvent.usBlockSize;
							if (stHtEvent.usBlockSize == 0)
							{
								iBlkSize = 0xFFFF;
							}
							if ((uint)iBlkSize > (uint)(stHtEvent.ulEndLBA - stHtEvent.ulStartLBA))
							{
								iBlkSize = (int)(stHtEvent.ulEndLBA - stHtEvent.ulStartLBA);
							}
							byte[] WriteBuffer = new byte[0];
							// The pattern check fills bWrFlags, uiDataPattern and WriteBuffer for
							// the chosen block size. The test starts only if it passes.
							if (this.CheckValidParameterWritePatturn(ref stHtEvent.bWrFlags, ref stHtEvent.uiDataPattern, ref WriteBuffer, iBlkSize))
							{
								RecordVelviBexEventLog diEventWrite = new RecordVelviBexEventLog(this.m_diScan, this.m_ptAtaIO, this.m_Hddinfo);
								// One event is recorded before any write is sent. OverWriteFlag is
								// set afterwards, so the records made on abort, error limit or
								// completion carry it.
								stHtEvent.usEventCode = 8198;
								stHtEvent.bCmdCode = 130;
								diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
								stHtEvent.OverWriteFlag = true;

								VND_NoTransferWrite diVndNTranWrt = new VND_NoTransferWrite(this.m_diScan, this.m_Hddinfo);
								textBox1.Text = "Now Testing ...\r\n";
								if (this.chkRWRandomAccess.Checked)
								{
									TimeSpan tpTemp;
									DateTime startTime;
									DateTime nowTime = DateTime.Now;
									startTime = DateTime.Now;

									iBlkSize = 0;

									ulong ulLBA = 0;
									//僥僗僩悢暘奐傝曉偟
									tpTemp = nowTime - startTime;
									textBox1.Text = "Now Testing ...\r\n";
									for (ushort i = 0; i < stHtEvent.usLoopCnt; i++)
									{
										Application.DoEvents();
										if (this.m_InfiniteLoop)
										{
											// 柍尷儖乕僾側傜僇僂儞僞傪0偵栠偡
											i = 0;
										}
										nowTime = DateTime.Now;
										tpTemp = nowTime - startTime;
										// Random block sizes range up to 0xFFFF, with 0 raised to
										// 0xFFFF, and the block is then trimmed so it ends at
										// ulEndLBA.
										iBlkSize = (int)this.MakeRandom((ulong)0xFFFF, (ulong)tpTemp.Ticks + i);
										if (iBlkSize == 0 || iBlkSize > 0xFFFF)
										{
											iBlkSize = 0xFFFF;
										}
										ulLBA = this.MakeRandomLBA(stHtEvent.ulStartLBA, stHtEvent.ulEndLBA, i);
										if (ulLBA + (ulong)iBlkSize > stHtEvent.ulEndLBA)
										{
											iBlkSize = (int)(stHtEvent.ulEndLBA - ulLBA);
										}
										if (!this.m_blTestAbort)
										{
											// An exception from the write command ends the test,
											// and the message replaces the text box instead of
											// being appended to it.
											try
											{
												iTemp = diVndNTranWrt.IssueCommand(this.m_ptAtaIO, ulLBA, (ulong)iBlkSize);
												this.prgRWTestProgress.Value = ((int)i * 100) / stHtEvent.usLoopCnt;
											}
											catch
											{
												this.textBox1.Text = "Catch Exception\r\n";
												UpdateButton(9);
												return;
											}

											if (iTemp != 0)
											{
												ulong ulWrErrLBA = diVndNTranWrt.GetErrLBA(this.m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag);
												this.textBox1.Text += "Write Error LBA : " + ulWrErrLBA.ToString("X") + "h\r\n";
												this.SOFTRESET();
												if (stHtEvent.usErrorCnt < 65535)
												{
													stHtEvent.usErrorCnt++;
												}
												if (stHtEvent.usErrorCnt >= stHtEvent.usMaxAllowableErr && m_blIgnoreFail == false)
												{
													diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
													this.textBox1.Text += "Error Limit Over ... Test End\r\n";
													this.UpdateButton(9);
													return;
												}
											}
										}
										else
										{
											// Bit 64 is ORed into bWrFlags before the abort is
											// recorded, so the logged event tells an aborted run
											// from a finished one.
											stHtEvent.bWrFlags = (byte)(stHtEvent.bWrFlags | 64);
											diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
											textBox1.Text += "Test Abort\r\n";
											this.SOFTRESET();
											UpdateButton(9);
											return;
										}
									}
									diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
									this.textBox1.Text += "Random Write Test End : " + stHtEvent.ulStartLBA.ToString("X") + "h to " + stHtEvent.ulEndLBA.ToString("X") + "h\r\n";
									this.textBox1.Text += "Loop : " + stHtEvent.usLoopCnt.ToString() + " times\r\n";
									this.SOFTRESET();
									this.UpdateButton(9);
									return;
								}
								// The sequential path runs only without random access, because the
								// random branch always returns. It uses the block size computed
								// before that branch.
								ulong ulloopCnt = (stHtEvent.ulEndLBA - stHtEvent.ulStartLBA) / (ulong)iBlkSize;
								for (ushort i = 0; i < stHtEvent.usLoopCnt; i++)
								{
									if (this.m_InfiniteLoop)
									{
										// 柍尷儖乕僾側傜僇僂儞僞傪0偵栠偡
										i = 0;
									}
									for (ulong j = 0; j < ulloopCnt; j++)
									{
										if (!this.m_blTestAbort)
										{
											iTemp = diVndNTranWrt.IssueCommand(this.m_ptAtaIO, stHtEvent.ulStartLBA + j * (ulong)iBlkSize, (ulong)iBlkSize);
											this.prgRWTestProgress.Value = (int)((j + i * ulloopCnt) * 100 / (stHtEvent.usLoopCnt * ulloopCnt));
											if (iTemp != 0)
											{
												ulong ulWrErrLBA = diVndNTranWrt.GetErrLBA(this.m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag);
												this.textBox1.Text += "Write Error LBA :" + ulWrErrLBA.ToString("X") + "h\r\n";
												this.SOFTRESET();
												if (stHtEvent.usErrorCnt < 65535)
												{
													stHtEvent.usErrorCnt++;
												}
												if (stHtEvent.usErrorCnt >= stHtEvent.usMaxAllowableErr && m_blIgnoreFail == false)
												{
													diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
													this.textBox1.Text += "Error Limit Over ... Test End\r\n";
													this.UpdateButton(9);
													return;
												}
											}
										}
										else
										{
											stHtEvent.bWrFlags = (byte)(stHtEvent.bWrFlags | 64);
											diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
											this.textBox1.Text += "Test Abort\r\n";
											this.SOFTRESET();
											this.UpdateButton(9);
											return;
										}
									}
									if (iTemp == 0)
									{
										if ((stHtEvent.ulEndLBA - stHtEvent.ulStartLBA) % (ulong)iBlkSize != 0)
										{
											// The tail write covers the sectors left after the
											// full blocks, and it is sent only when the last
											// full-block write returned 0.
											iTemp = diVndNTranWrt.IssueCommand(this.m_ptAtaIO, stHtEvent.ulStartLBA + ulloopCnt * (ulong)iBlkSize, (stHtEvent.ulEndLBA - stHtEvent.ulStartLBA) % (ulong)iBlkSize);
											if (iTemp != 0)
											{
												ulong ulWrErrLBA = diVndNTranWrt.GetErrLBA(this.m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag);
												this.textBox1.Text += "Write Error LBA :" + ulWrErrLBA.ToString("X") + "h\r\n";
												if (stHtEvent.usErrorCnt < 65535)
												{
													stHtEvent.usErrorCnt++;
												}
												if (stHtEvent.usErrorCnt >= stHtEvent.usMaxAllowableErr && m_blIgnoreFail == false)
												{
													diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
													this.textBox1.Text += "Error Limit Over ... Test End\r\n";
													this.SOFTRESET();
													this.UpdateButton(9);
													return;
												}
											}
										}
									}
								}
								diEventWrite.RecordEvent_WriteSectorTest(stHtEvent);
								this.textBox1.Text += "Sequential Write Test End : " + stHtEvent.ulStartLBA.ToString("X") + "h to " + stHtEvent.ulEndLBA.ToString("X") + "h\r\n";
								this.textBox1.Text += "Loop : " + stHtEvent.usLoopCnt.ToString() + " times\r\n";
								this.SOFTRESET();
								this.UpdateButton(9);
								return;
							}
							else
							{
								this.UpdateButton(9);
								return;
							}
						}
						else
						{
							this.UpdateButton(9);
							return;
						}
					}
					else
					{
						this.UpdateButton(9);
						return;
					}
				}
			}
			else 
			{
				// Drives without 48-bit LBA get only this message; no test parameters are read.
				this.textBox1.Text = "Not Support Product";
			}
			
		}
	}
}
