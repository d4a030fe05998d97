/*
 * Controls which parts of the utility form can be used, and handles its sector read/write, disk
 * plot, servo, SMART, log, status and register buttons. UpdateButton maps a pattern number to a
 * set of Enabled flags. Several handlers call it with SOTP_Utility before their drive work and
 * with MainStatus afterwards, showing a wait cursor in between. They then put the m_Utility result
 * text in textBox1 and its m_status byte in the status box. The write handler rebuilds a sector
 * image from the dump in textBox1 and writes it through m_Utility, then appends a record to a
 * reserved-area log through RecordLogtoDDD0 and records an event.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using NorteVex.DiskPlotForms;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATACommands;



namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sets Enabled on a fixed group of controls for each pattern number from 1 to 9; any other
		/// value changes nothing because the switch has no default. Each case touches only the
		/// controls it lists, so the resulting screen also depends on the previous pattern, and
		/// where one case assigns a control twice the later assignment is the one that stays.
		/// </summary>
		void UpdateButton(int ptn)
		{
			switch (ptn) {
				case 1:	// Drive removed/End of test
					btnGetID.Enabled = true;
					btnRead.Enabled = false;
					btnReadLong.Enabled = false;
					btnServoPic.Enabled = true;
					btnBitFlip.Enabled = true;
					btnDiskPlotPic.Enabled =true;		// 2008.05.28
					chkEnaPList.Enabled = true;
					grFWDownLoad.Enabled = true;
					grCapacityClip.Enabled = true;
					grDSTMode1.Enabled = true;
					grDSTMode2.Enabled = true;
					btnReadLogSec.Enabled = true;
					btnDriveSelfTest.Enabled = true;
					
					// test button appropriately
				{
					// The braces only group these assignments, so they run unconditionally, unlike
					// case 2 where the matching write controls sit behind the security level
					// check. grLogViewer is turned off here and back on a few lines below, so it
					// ends enabled.
					btnWrite.Enabled = false;
						btnServoCheck.Enabled = false;
					btnRHEReg.Enabled = false;
					txtRHEReg.Enabled = false;
					txtRsvAreaKEY.Enabled = false;
					btnReadRsvArea.Enabled = false;
					btnRsvAreaMap.Enabled = false;
					btnRsvAreaSave.Enabled = false;
					btnModeDump.Enabled = false;
					btnSMARTRAW.Enabled = false;
					btnEventLog.Enabled = false;
					grRdWrOperation.Enabled = false;
					grLogViewer.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grWriteUnc.Enabled = false;
					grSetVndFT.Enabled = false;
					
					grRdWrOperation.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grWriteUnc.Enabled = false;
					grRHEReg.Enabled = false;
					grReadLogExt.Enabled= false;			//V1.09a
					grRdRsvArea.Enabled=false;			//V1.09a
					tabENG.Enabled = false;
					tabENG2.Enabled = false;
					btnLBAtoCHS.Enabled = false;		//V1.09a
					
					btnSMARTRAW.Enabled = false;
					btnEventLog.Enabled = false;
					// After the disables above, the graph and log-viewer groups and the bit-flip
					// button end up enabled; these are the final states for this pattern.
					grGraph.Enabled = true;
					grLogViewer.Enabled  = true;		// 2008.05.28
                    btnBitFlip.Enabled = true;
				}
					break;
				
				// Enables the read, log, SMART, reserved-area and engineering controls; no control
				// in this case is set to false.
				case 2:	// Drive identified
					btnGetID.Enabled = true;
					btnRead.Enabled = true;
					btnReadLong.Enabled = true;
					btnServoPic.Enabled = true;
					btnBitFlip.Enabled = true;
					btnDiskPlotPic.Enabled = true;		// 2008.05.28
					chkEnaPList.Enabled = true;
					grFWDownLoad.Enabled = true;
					grCapacityClip.Enabled = true;
					grDSTMode1.Enabled = true;
					grDSTMode2.Enabled = true;
					btnReadLogSec.Enabled = true;
					btnDriveSelfTest.Enabled = true;
					btnServoCheck.Enabled = true;

					btnSetFeature.Enabled = true;
					txtSetFeature.Enabled = true;
					txtSetFeatureParm.Enabled = true;
					btnRHEReg.Enabled = true;
					txtRHEReg.Enabled = true;
					btnReadLogExt.Enabled= true;			//V1.09a
					txtReadLogOffset.Enabled= true;		//V1.09a
					txtReadLogNumSec.Enabled= true;		//V1.09a
					txtReadLogAddr.Enabled= true;		//V1.09a
					txtRsvAreaKEY.Enabled = true;
					btnReadRsvArea.Enabled = true;
					btnRsvAreaMap.Enabled = true;
					btnRsvAreaSave.Enabled = true;
					btnModeDump.Enabled = true;
					btnSMARTAttri.Enabled = true;
					btnSMARTRAW.Enabled = true;
					btnEventLog.Enabled = true;
					grSetVndFT.Enabled = true;
					grRdWrOperation.Enabled = true;
					grLogViewer.Enabled = true;
					grLBAtoCHS.Enabled = true;
					grReadLogExt.Enabled= true;			//V1.09a
					grRdRsvArea.Enabled=true;			//V1.09a
					tabENG.Enabled = true;
					btnLBAtoCHS.Enabled = true;		//V1.09a
					
					grGraph.Enabled = true;
                    btnBitFlip.Enabled = true;          // 2008.06.02
                    btnServoPic.Enabled = true;
					grSMARTSwtch.Enabled = true;	// 2008.08.06
					grDriveSelfTest.Enabled = true;  // 2008.08.06
					grReadLogExt.Enabled = true;
					grLogViewer.Enabled = true;
					btnSenseStatUnit.Enabled = true;	// 2008.1.31
					btnTestUnitReady.Enabled = true;	// 2008.1.31
					btnStopUnit.Enabled = true;			// 2008.1.31
					btnSMARTRAW.Enabled = true;
					btnEventLog.Enabled = true;

					btnSMARTEnable.Enabled = true;
					btnSMARTDiable.Enabled = true;
					btnReadLogSec.Enabled = true;
					btnSMARTErrLog.Enabled = true;
					grSpinTest.Enabled = true;			//V1.11

					// test button appropriately
					if(m_SecurityLevel >= 10) {
						btnWrite.Enabled = true;
						grWriteUnc.Enabled = true;
						grRHEReg.Enabled = true;
						tabENG2.Enabled = true;
					}
					break;

				// Turns off almost every drive-command control, including identify itself; the
				// SMART attribute button, btnReadLogSec and the graph group are not touched here,
				// so they keep their earlier state.
				case 3:	// Device id(identify device is good)
					btnGetID.Enabled = false;
					btnRead.Enabled = false;
					btnWrite.Enabled = false;
					btnReadLong.Enabled = false;
					btnServoPic.Enabled = false;
					btnBitFlip.Enabled = false;
					btnDiskPlotPic.Enabled = false;		// 2008.05.28
					chkEnaPList.Enabled = false;
					grFWDownLoad.Enabled = false;
					grCapacityClip.Enabled = false;
					grDSTMode1.Enabled = false;
					grDSTMode2.Enabled = false;
					btnDriveSelfTest.Enabled = false;

					btnServoCheck.Enabled = false;
					btnSetFeature.Enabled = false;
					txtSetFeature.Enabled = false;
					txtSetFeatureParm.Enabled = false;
					btnRHEReg.Enabled = false;
					txtRHEReg.Enabled = false;
					btnReadLogExt.Enabled= false;			//V1.09a
					txtReadLogOffset.Enabled= false;		//V1.09a
					txtReadLogNumSec.Enabled= false;		//V1.09a
					txtReadLogAddr.Enabled= false;		//V1.09a
					txtRsvAreaKEY.Enabled = false;
					btnReadRsvArea.Enabled = false;
					btnRsvAreaMap.Enabled = false;
					btnRsvAreaSave.Enabled = false;
					btnModeDump.Enabled = false;
					btnSMARTRAW.Enabled = false;
					btnEventLog.Enabled = false;
					grRdWrOperation.Enabled = false;
					grLogViewer.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grWriteUnc.Enabled = false;
					grSetVndFT.Enabled = false;
					grRdWrOperation.Enabled = false;
					grLogViewer.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grWriteUnc.Enabled = false;
					grRHEReg.Enabled = false;
					grReadLogExt.Enabled= false;			//V1.09a
					grRdRsvArea.Enabled=false;			//V1.09a
					tabENG.Enabled = false;
					tabENG2.Enabled = false;
					btnLBAtoCHS.Enabled = false;		//V1.09a
					btnSenseStatUnit.Enabled = false;	// 2008.1.31
					btnTestUnitReady.Enabled = false;	// 2008.1.31
					btnStopUnit.Enabled = false;			// 2008.1.31
					btnSMARTRAW.Enabled = false;
					btnEventLog.Enabled = false;

					btnSMARTEnable.Enabled = false;
					btnSMARTDiable.Enabled = false;
					btnSMARTErrLog.Enabled = false;
					break;

				// Like pattern 3, but it leaves the firmware download, capacity clip, self-test
				// mode groups, drive self-test button, the three unit buttons and the SMART
				// enable/disable/error-log buttons untouched, and it also turns off the SMART
				// attribute button.
				case 4: // Discovering device (HDD to be discovered)
					btnGetID.Enabled = false;
					btnRead.Enabled = false;
					btnWrite.Enabled = false;
					btnReadLong.Enabled = false;
					btnServoPic.Enabled = false;
					btnBitFlip.Enabled = false;
					btnDiskPlotPic.Enabled = false;		// 2008.05.28
					chkEnaPList.Enabled = false;
					btnServoCheck.Enabled = false;
					btnSetFeature.Enabled = false;
					txtSetFeature.Enabled = false;
					txtSetFeatureParm.Enabled = false;
					btnRHEReg.Enabled = false;
					txtRHEReg.Enabled = false;
					btnReadLogExt.Enabled= false;			//V1.09a
					txtReadLogOffset.Enabled= false;		//V1.09a
					txtReadLogNumSec.Enabled= false;		//V1.09a
					txtReadLogAddr.Enabled= false;		//V1.09a
					txtRsvAreaKEY.Enabled = false;
					btnReadRsvArea.Enabled = false;
					btnRsvAreaMap.Enabled = false;
					btnRsvAreaSave.Enabled = false;
					btnModeDump.Enabled = false;
					btnSMARTAttri.Enabled = false;
					btnSMARTRAW.Enabled = false;
					btnEventLog.Enabled = false;
					grRdWrOperation.Enabled = false;
					grLogViewer.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grWriteUnc.Enabled = false;
					grSetVndFT.Enabled = false;
					grRdWrOperation.Enabled = false;
					grLogViewer.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grWriteUnc.Enabled = false;
					grRHEReg.Enabled = false;
					grReadLogExt.Enabled= false;			//V1.09a
					grRdRsvArea.Enabled=false;			//V1.09a
					tabENG.Enabled = false;
					tabENG2.Enabled = false;
					btnLBAtoCHS.Enabled = false;		//V1.09a
					break;

				// A lighter variant that disables only the identify, sector read/write, servo,
				// bit-flip and disk plot buttons and the P-list checkbox.
				case 5:	// Discovering device (HDD to be discovered)
					btnGetID.Enabled = false;
					btnRead.Enabled = false;
					btnWrite.Enabled = false;
					btnReadLong.Enabled = false;
					btnServoPic.Enabled = false;
					btnBitFlip.Enabled = false;
					btnDiskPlotPic.Enabled = false;		// 2008.05.28
					chkEnaPList.Enabled = false;
					break;

				// Patterns 6 and 7 switch the whole tab control at once, so the controls inside it
				// cannot be used while it is off, whatever their own settings.
				case 6:	// Other process was running
					tabControl1.Enabled = false;
					break;

				case 7: // Other process ends
					tabControl1.Enabled = true;
					break;

				// Unlike 6, this disables tabs and groups one by one, including the read/write
				// stream inputs and their labels; btnSpinTestAbort is the only control this case
				// turns on. tabIdentify is not listed here, although pattern 9 enables it.
				case 8: // Other process started
					tabStdTools.Enabled=false;
					tabExpTools.Enabled=false;
					tabSMARTandLog.Enabled=false;
					tabENG.Enabled=false;
					tabPlot.Enabled= false;
					tabCMD.Enabled=false;
					tabRWStream.Enabled=false;
					tabFeatureDrv2.Enabled=false;
					tabFeatureDrv3.Enabled=false;
					tabFeatureDrv4.Enabled=false;

					grPrimaryData.Enabled=false;
					grFWDownLoad.Enabled=false;
					grCapacityClip.Enabled=false;

					grSetFeature.Enabled = false;
					grSetVndFT.Enabled = false;
					grSecurity.Enabled=false;
					grDCO.Enabled=false;
					grSMARTSwtch.Enabled=false;
					grDriveSelfTest.Enabled=false;
					grModeSense.Enabled=false;
					grRequestSense.Enabled=false;
					grWriteUnc.Enabled=false;
					grRHEReg.Enabled=false;
					grReadLogExt.Enabled=false;
					grRdRsvArea.Enabled=false;
					grCHStoLBA.Enabled=false;
					grGPListControl.Enabled = false;
					grPhyRdWr.Enabled = false;
					grGraph.Enabled = false;
					grLogViewer.Enabled = false;
					grLBAtoCHS.Enabled = false;
					grRWSetWrBuff.Enabled=false;
					btnReadSectors.Enabled=false;
					btnReadDMA.Enabled=false;
					btnNoXferRead.Enabled=false;
					btnWriteSectors.Enabled=false;
					btnWriteDMA.Enabled=false;
					btnNoXferWrite.Enabled=false;
					txtRWStartLBA.Enabled=false;
					txtRWEndLBA.Enabled=false;
					txtRWBlock.Enabled=false;
					txtRWLoop.Enabled=false;
					radioRWDEC.Enabled=false;
					radioRWHEX.Enabled=false;
					chkRWSetMaxLBAtoEndLBA.Enabled=false;
					chkRWRandomAccess.Enabled=false;
					btnSpinDown.Enabled=false;
					btnSpinTestStart.Enabled=false;
					txtSpinInterval.Enabled=false;
					txtSpinNofTimes.Enabled=false;
					btnSpinTestAbort.Enabled=true;
					btnWriteReadTest.Enabled=false;
					btnWriteReadCompareDMA.Enabled=false;
					chkDataCompare.Enabled=false;
					txtErrLimit.Enabled=false;
					LblLoopCnt.Enabled = false;
					LblRWBlockSize.Enabled = false;
					LblRWEndLBA.Enabled = false;
					LblRWErrLimit.Enabled = false;
					LblRWStartLBA.Enabled = false;
					break;

				// Reverses pattern 8 control by control; the same level-10 rule as in pattern 2
				// applies to tabENG2, grWriteUnc and grRHEReg.
				case 9:	// Other process end
					tabIdentify.Enabled=true;
					tabStdTools.Enabled=true;
					tabExpTools.Enabled=true;
					tabSMARTandLog.Enabled=true;
					tabENG.Enabled=true;
					tabENG2.Enabled = (m_SecurityLevel >= 10);
					tabPlot.Enabled= true;
					tabCMD.Enabled=true;
					tabRWStream.Enabled=true;
					tabFeatureDrv2.Enabled=true;
					tabFeatureDrv3.Enabled=true;
					tabFeatureDrv4.Enabled=true;

					grPrimaryData.Enabled=true;
					grFWDownLoad.Enabled=true;
					grCapacityClip.Enabled=true;

					grSetFeature.Enabled = true;
					grSetVndFT.Enabled = true;
					grSecurity.Enabled=true;
					grDCO.Enabled=true;
					grSMARTSwtch.Enabled=true;
					grDriveSelfTest.Enabled=true;
					grModeSense.Enabled=true;
					grRequestSense.Enabled=true;
					grWriteUnc.Enabled = (m_SecurityLevel >= 10);
					grRHEReg.Enabled = (m_SecurityLevel >= 10);
					grReadLogExt.Enabled=true;
					grRdRsvArea.Enabled=true;
					grCHStoLBA.Enabled=true;
					grGPListControl.Enabled = true;
					grPhyRdWr.Enabled = true;
					grGraph.Enabled = true;
					grLogViewer.Enabled = true;
					grLBAtoCHS.Enabled = true;
					grRWSetWrBuff.Enabled=true;
					btnReadSectors.Enabled=true;
					btnReadDMA.Enabled=true;
					btnNoXferRead.Enabled=true;
					btnWriteSectors.Enabled=true;
					btnWriteDMA.Enabled=true;
					btnNoXferWrite.Enabled=true;
					txtRWStartLBA.Enabled=true;
					txtRWEndLBA.Enabled=true;
					txtRWBlock.Enabled=true;
					txtRWLoop.Enabled=true;
					radioRWDEC.Enabled=true;
					radioRWHEX.Enabled=true;
					chkRWSetMaxLBAtoEndLBA.Enabled=true;
					chkRWRandomAccess.Enabled=true;
					btnSpinDown.Enabled=true;
					btnSpinTestStart.Enabled=true;
					txtSpinInterval.Enabled=true;
					txtSpinNofTimes.Enabled=true;
					btnWriteReadTest.Enabled=true;
					btnWriteReadCompareDMA.Enabled=true;
					chkDataCompare.Enabled=true;
					txtErrLimit.Enabled=true;
					LblLoopCnt.Enabled = true;
					LblRWBlockSize.Enabled = true;
					LblRWEndLBA.Enabled = true;
					LblRWErrLimit.Enabled = true;
					LblRWStartLBA.Enabled = true;

					// Corrects the blanket enable above: while chkRWSetMaxLBAtoEndLBA is checked,
					// the end-LBA box stays disabled.
					if (chkRWSetMaxLBAtoEndLBA.Checked == true) {
						txtRWEndLBA.Enabled=false;
					} else {
						txtRWEndLBA.Enabled=true;
					}

					break;
			}
		}
		/// <summary>
		/// Reads the sector at the LBA typed in txtSetLBA through m_Utility, passing the number
		/// format from the radio buttons and the security level; if neither radio button is checked
		/// the format falls back to hex.
		/// </summary>
		private void btnRead_Click(object sender, System.EventArgs e)
		{
			bool bIsHex;
			if (RadioHEX.Checked == true) {
				bIsHex = true;
			}else if (RadioDEC.Checked == true) {
				bIsHex = false;
			}else {
				bIsHex = true;	// Default is HEX Mode
			}

			// When the dump goes to a new window, the returned text is not put into textBox1; in
			// both cases the status box is refreshed from m_Utility.m_status afterwards.
			if(chkDumpNewWindow.Checked) {
				m_Utility.GetReadSctData(txtSetLBA.Text, chkDumpNewWindow.Checked, m_SecurityLevel, bIsHex);
			}else{
				textBox1.Text = m_Utility.GetReadSctData(txtSetLBA.Text, chkDumpNewWindow.Checked, m_SecurityLevel, bIsHex);
			}
			SetStatus(m_Utility.m_status);
		}
		/// <summary>
		/// Writes one sector image taken from textBox1 to the LBA in txtSetLBA, after a Yes/No
		/// confirmation whose default button is No, and then logs the write in two places. textBox1
		/// is expected to hold a dump from a read of the target LBA, as the error message below
		/// asks.
		/// </summary>
		private void btnWrite_Click(object sender, System.EventArgs e)
		{
			string strRead;
			DialogResult dirRslt;

			dirRslt = MessageBox.Show("Are you really sure?", 
				"OverWrite?", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Warning, 
				MessageBoxDefaultButton.Button2);
			if(dirRslt == DialogResult.Yes) {
				bool bIsHex;

				if (RadioHEX.Checked == true) {
					bIsHex = true;
				}else if (RadioDEC.Checked == true) {
					bIsHex = false;
				}else {
					bIsHex = true;	// Default is HEX Mode
				}

				// The range passed to SetWriteSctData is 0 to 512, and bIsCheckGood stays false
				// unless the LBA text passes the digit check below.
				bool bIsCheckGood=false;
				int iSecStart=0;
				int iSecEnd = 512;
				ulong ULngChkLBA = 0;
				ulong ULngStartLBA = 0;
				bool bIsReadCommand = false;
				ArrayList RtnStatusList = new ArrayList();

				// CheckLBA
				if (bIsHex == true) {
					// A zero result from the 15-character digit check counts as valid; only then
					// is the text converted, in base 16 here or as a decimal in the branch below.
					if( m_Utility.CheckStringDegitHEX(txtSetLBA.Text, 15) == 0) {
						ULngStartLBA = Convert.ToUInt64(txtSetLBA.Text, 16);
						bIsCheckGood = true;
					}
				}else{
					if( m_Utility.CheckStringDegit(txtSetLBA.Text, 15) == 0) {
						ULngStartLBA = (ulong)Convert.ToDecimal(txtSetLBA.Text);
						bIsCheckGood = true;
					}
				}

				// An LBA past m_Hddinfo.MaxLBA is rejected the same way as bad characters, so it
				// also ends with the "Invalid character in LBA" message.
				if (ULngStartLBA > m_Hddinfo.MaxLBA) {
					bIsCheckGood = false;
				}

				if(bIsCheckGood == true) {
					// The write goes ahead only if the text also parses as a hexadecimal UInt64;
					// if it does not, the method ends with no write and no message.
					if(UInt64.TryParse(
						txtSetLBA.Text, 
						System.Globalization.NumberStyles.HexNumber, 
						null,	out ULngChkLBA)) {
						char[] charSplit = {'\r','\n'};
						string[] strTmp;
						// Splitting on CR and LF separately turns each CRLF into a line plus an
						// empty entry, so those empty entries count toward the 20. With fewer
						// entries the dump is rejected and nothing is written.
						strTmp = textBox1.Text.Split(charSplit);
						if (strTmp.Length < 20) {
							textBox1.Text = "Invalid Buffer.\r\nPlease Read Target LBA and Write Correct Buffer.\r\n";
							return;
						}

						// Only lines longer than 58 characters contribute, and from each one the
						// 49 characters starting at index 9 are kept, dropping the first 9 and
						// anything past index 57. Gathering stops once more than 1536 characters
						// are collected: 31 lines give 1519, and the 32nd brings the total to 1568
						// and ends the loop.
						int iCMax = 9;
						int iLen = 49;
						strRead = "";
						foreach ( string single in strTmp)
						{
							if (single.Length > iCMax+iLen) {
								strRead += single.Substring(iCMax, iLen);
								if( strRead.Length > 1536+0) {
									break;
								}
							}
						}

						// Shift UnitCode "0    1    2    3    4    5    6    7    8    9-------------------------------------------------";
						string strPatternShiftSector =  "   0    1    2    3    4    5    6    7    8    9-------------------------------------------------";
						// If the gathered text contains this column-ruler line, the ruler is
						// removed and bIsReadCommand is set; that flag is passed on to
						// SetWriteSctData.
						if(strRead.Contains(strPatternShiftSector)) {
							strRead = strRead.Replace(strPatternShiftSector, "");
							bIsReadCommand = true;
						}

						// With every space removed, short text is padded on the right with '0'
						// characters up to 1024, so SetWriteSctData always gets at least that many
						// characters; longer text is left as it is.
						strRead = strRead.Replace(" ", "");
						strRead = strRead.PadRight(1024, '0');

						m_Utility.SetWriteSctData(txtSetLBA.Text, iSecStart, iSecEnd, strRead, m_SecurityLevel, bIsHex, bIsReadCommand, ref RtnStatusList);

						// Put Log to DDD0 after the write.
						{
							byte bReadCommand;
							byte bWriteCommand;

							// The read/write command pair recorded with the log entry depends on
							// whether the drive uses 48-bit addressing; the same write byte goes
							// into the event record below.
							if(m_Hddinfo.Over48BitLBAFlag) {
								bReadCommand = (byte)0x24;
								bWriteCommand = (byte)0x34;
							}else{
								bReadCommand = (byte)0x20;
								bWriteCommand = (byte)0x30;							
							}

							// The reserved-area log entry is written first. Then a one-block event
							// with loop count 0 at the same start LBA is recorded through the
							// event-log class built from the scan, I/O and drive-info objects.
							RecordLogtoDDD0(ULngStartLBA, bReadCommand, bWriteCommand, RtnStatusList);

							RecordVelviBexEventLog rVelviBexEventLog = new RecordVelviBexEventLog(m_diScan, m_ptAtaIO, m_Hddinfo);
							VelviBexEventStruct VelviBexEventItem = new VelviBexEventStruct();

							VelviBexEventItem.Init();
							VelviBexEventItem.bCmdCode = bWriteCommand;		// Write Command
							VelviBexEventItem.ulStartLBA = ULngStartLBA;
							VelviBexEventItem.usBlockSize = (ushort)1;
							VelviBexEventItem.usLoopCnt = (ushort)0;
							VelviBexEventItem.usEventCode = 0x2001;
							if (bWriteCommand != 0x30 && bWriteCommand != 0x31 && bWriteCommand != 0x34) {
								VelviBexEventItem.usEventCode = 0x2002;
							}
							rVelviBexEventLog.RecordEvent_SingleLBAAddessWithWrite(VelviBexEventItem);

						}
					}
				}else {
					textBox1.Text = "Invalid character in LBA.\r\n";
					return;
				}

			}else {
				textBox1.Text = "Over Write Cancel.\r\n";
			}

		}
		/// <summary>
		/// Appends one 16-byte record to the log kept in reserved area 27. It reads the area into a
		/// word buffer and unpacks it to bytes, then updates the header and the record slot.
		/// Finally it folds the bytes back into the words and writes them to the start LBA and
		/// sector count that the read returned.
		/// </summary>
		private void RecordLogtoDDD0(ulong ulACCESS_LBA, byte bREADCOMMAND, byte bWRITECOMMAND, ArrayList RtnStatusList)
		{
			string strDDD_Log = "DDD0";
			UInt16 usLogEntries = 0;		// register 0-1byte
			UInt16 usWrPoint = 0;			// register 2-3byte
			// Despite its name, this value is used only as the byte offset of the first record,
			// right after the 16-byte header.
			UInt16 usMaxEntries = 16;		// register 4-5byte   MaxEntries:16
			UInt16 usOffsetPoint = 0;
			UInt16 usNumOfSecPerLog = 0;
			UInt16 usNumOfLogPerSec = 0;
			ulong ulStartLBA = 0;					// first LBA of DDD0			// 2008.1.16 4byte --> 8byte 
			uint[] uiFujitsuFileBuffer = new uint[0];
			byte[] ucFileBuffer = new byte[0];
			byte ucCNT = 1;
			int iFinalRetValue = 0;

			// The drive gets a soft reset before the reserved area is read and written.
			NorteVex.ATACommands.SoftReset SoftRstCMD = new NorteVex.ATACommands.SoftReset(m_diScan);
			SoftRstCMD.IssueCommand(m_ptAtaIO);

			//== NewCommand ==
			NorteVex.ATABrilanixCommands.DFT_WriteReservedArea DFT_WritedAreaCmd = new NorteVex.ATABrilanixCommands.DFT_WriteReservedArea(m_diScan, m_Hddinfo);
			CReservedArea CReservedAreaUnit = new CReservedArea(m_diScan, m_ptAtaIO, m_Hddinfo);

			// Area 27 is read; besides the words, the call returns the area's start LBA and its
			// sectors per log, which size the record arithmetic and the final write.
			CReservedAreaUnit.GetReserveAreaData(27, ref uiFujitsuFileBuffer, ref ulStartLBA, ref usNumOfSecPerLog);
			ucFileBuffer = new byte[uiFujitsuFileBuffer.Length*2];

			// Each word supplies two bytes with its low byte second: a word 0x4142 becomes 0x41 at
			// index 2i and 0x42 at 2i+1, and any bits above 16 are dropped.
			for(int i = 0;i < uiFujitsuFileBuffer.Length; i++)
			{
				ucFileBuffer[i*2+1] = (byte)uiFujitsuFileBuffer[i];
				ucFileBuffer[i*2] = (byte)(uiFujitsuFileBuffer[i] >> 8);
			}

			// Stamps the tag into the first four bytes in the same swapped order: even-position
			// characters go one slot later and odd ones one slot earlier, so "DDD0" lands as
			// 'D','D','0','D' in bytes 0 to 3.
			for(byte i = 0; i < strDDD_Log.Length; i++)
			{
				if(i % 2 == 0){
					ucFileBuffer[i + 1] = Convert.ToByte( Convert.ToChar(strDDD_Log.Substring(i,1) ) );
				}else{
					ucFileBuffer[i - 1] = Convert.ToByte( Convert.ToChar(strDDD_Log.Substring(i,1) ) );
				}
			}
			// Get DDD0 log
			usLogEntries = (UInt16)ucFileBuffer[8];
			// Header bytes 8-9 hold the entry count and bytes 10-11 the write point, both stored
			// low byte first.
			usLogEntries += (UInt16)(ucFileBuffer[9] << 8);

			usWrPoint = (UInt16)ucFileBuffer[10];
			usWrPoint += (UInt16)(ucFileBuffer[11] << 8);

			// Records per pass: sectors times 512 bytes, divided by 16 bytes per record, minus one
			// for the header. With one sector that is 31, so entry 40 goes to offset 16 + (40 %
			// 31) * 16 = 160, and the position wraps back to the first record after 31 entries.
			usNumOfLogPerSec = (UInt16)((usNumOfSecPerLog * 512) / 16 - 1);
			usOffsetPoint = (ushort)(usMaxEntries + (usLogEntries % usNumOfLogPerSec) * 16);

			// Set DDD0 log
			ucFileBuffer[8] = (byte)(usLogEntries + 1);
			// The stored count is one more than before, to include the record being added now.
			ucFileBuffer[9] = (byte)((usLogEntries + 1) >> 8);

			// The write point becomes the number of completed wraps so far, e.g. 40 / 31 = 1.
			usWrPoint = (UInt16)(usLogEntries / usNumOfLogPerSec);
			if(usWrPoint > 0xFFFF) 
				usWrPoint = 0;
			ucFileBuffer[10] = (byte)usWrPoint;
			ucFileBuffer[11] = (byte)(usWrPoint << 8);

			// Bytes 12 to 14 are cleared and byte 15 gets ucCNT, which is 1.
			ucFileBuffer[12] = 0;
			ucFileBuffer[13] = 0;
			ucFileBuffer[14] = 0;
			ucFileBuffer[15] = ucCNT;

			// Access LBA
			for(int i=0; i<8; i++) {
				// Record bytes 0-7 carry the accessed LBA, least significant byte first.
				ucFileBuffer[usOffsetPoint + i] = (byte)(ulACCESS_LBA >> i*8);		// 8byte
			}

			// Read log command
			ucFileBuffer[usOffsetPoint + 0 + 8] = bREADCOMMAND;						// 8byte + 1
			// After the LBA, the record holds the read command and a zero, then a 16-bit status
			// value, then the write command and a zero, then a second status value, each status
			// stored low byte first.
			ucFileBuffer[usOffsetPoint + 1 + 8] = (byte)0;

			// Output Status
			byte[,] ucStatusBuf;
			// The status value uses element [11,1] of a status array as the high byte and element
			// [0,1] as the low byte; when the list is empty it stays 0.
			int iErrRegister = 0;
			if( RtnStatusList.Count != 0 ) {
				ucStatusBuf = (byte[,])RtnStatusList[0];
				iErrRegister = (ucStatusBuf[11, 1] << 8) + ucStatusBuf[0, 1];
			}
			ucFileBuffer[usOffsetPoint + 2 + 8] = (byte)iErrRegister;				// 8byte + 2
			ucFileBuffer[usOffsetPoint + 3 + 8] = (byte)(iErrRegister >> 8);

			// Write log command
			ucFileBuffer[usOffsetPoint + 4 + 8] = bWRITECOMMAND;					// 8byte + 3
			ucFileBuffer[usOffsetPoint + 5 + 8] = (byte)0;

			// Output Status
			if(RtnStatusList.Count > 2) {
				ucStatusBuf = (byte[,])RtnStatusList[1];
				iErrRegister = (ucStatusBuf[11, 1] << 8) + ucStatusBuf[0, 1];
			}
			ucFileBuffer[usOffsetPoint + 6 + 8] = (byte)iErrRegister;				// 8byte + 4
			ucFileBuffer[usOffsetPoint + 7 + 8] = (byte)(iErrRegister >> 8);

			// Folds the bytes back into the word buffer; the write command below receives both
			// buffers, the byte one through SetDataBuffer and the word one as its data argument.
			for(int j = 0; j < uiFujitsuFileBuffer.Length; j++) {
				uiFujitsuFileBuffer[j] = uiFujitsuFileBuffer[j] | ((uint)ucFileBuffer[j*2+1] << 8) + ucFileBuffer[j*2];
			}

			//== New Command ==
			DFT_WritedAreaCmd.SetDataBuffer(ucFileBuffer, (byte)usNumOfSecPerLog, false);
			iFinalRetValue = DFT_WritedAreaCmd.IssueCommand(m_ptAtaIO, ulStartLBA, (byte)usNumOfSecPerLog, uiFujitsuFileBuffer);
		}

		/// <summary>
		/// Shows the disk plot built from the drive's defect data. Checking the P-list box selects
		/// read mode 3, otherwise mode 1. Zone information is fetched only when m_Hddinfo has no
		/// zones yet, and is then cached there for later calls.
		/// </summary>
		private void btnShowPlot_Click(object sender, System.EventArgs e)
		{
			int iRtnValue = 0;
			byte bReadMode;
			ArrayList alPhyAdr = new ArrayList();

			Cursor.Current = Cursors.WaitCursor;
			// SOTP_Utility locks the controls while the drive is busy; each exit path below
			// returns them to MainStatus.
			UpdateButton(SOTP_Utility);

			if (chkEnaPList.Checked == true) {
				bReadMode = 0x03;
			}else {
				bReadMode = 0x01;
			}

			if(m_Hddinfo.ziData.uiNumZone == 0) {
				CZoneInformation Zinfo = new CZoneInformation(m_diScan, m_ptAtaIO, m_Hddinfo);
				iRtnValue = Zinfo.GetZoneInformation(ref Zinfo.m_ziData);
				// On a zone read failure the buttons and cursor are restored before returning,
				// because the restore at the end of the method is skipped.
				if (iRtnValue == 0) {
					m_Hddinfo.ziData = Zinfo.m_ziData;
				}else {
					MessageBox.Show("Cannot get ZONE info.");
					UpdateButton(MainStatus);
					Cursor.Current = Cursors.Default;
					return;
				}
			}
			// Make plot window
			DiskPlotForm P = new DiskPlotForm(m_diScan, m_ptAtaIO, m_Hddinfo, bReadMode);
			// Load Fujitsu defect list from drive
			iRtnValue = P.GetPlotData(ref alPhyAdr, bReadMode);
			// The plot parameters are set even when GetPlotData failed. The dialog opens only for
			// result 0; result 1 shows the map failure message and any other value the
			// not-supported message.
			P.SetDiskPlotParam(alPhyAdr, m_Hddinfo.ziData);

			if(iRtnValue == 0) {
				P.ShowDialog(this);
			}else if (iRtnValue == 1) {
				MessageBox.Show("Get DefectMap Failed.");
			}else {
				MessageBox.Show("Not Supported with this drive.");
			}

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Opens the servo view through m_Utility, passing this form and the security level, with
		/// the controls locked in the SOTP_Utility state while it runs.
		/// </summary>
		private void btnShowServo_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			UpdateButton(SOTP_Utility);

			m_Utility.ShowServo(this, m_SecurityLevel);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The SMART attribute text replaces textBox1; the head-amp, zone, G-list and P-list
		/// handlers below follow the same lock, run, show and restore sequence.
		/// </summary>
		private void btnReadRaw_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.SmartReadAttribute();
			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The text returned by the extended test command goes into textBox1, and its status byte
		/// goes into the status box.
		/// </summary>
		private void btnLongTest_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text	= m_Utility.SmartExtenedTestCMD();
			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		private void btnRetrunSta_Click(object sender, System.EventArgs e)
		{
		}

		private void btnReadErrLog_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Asks m_Utility for the status text, the port value and a colour, passing bChkAlt
		/// straight through. The text and colour go to txtStatusReg and the port value is shown in
		/// decimal. It always returns 0.
		/// </summary>
		private int DispStatus(bool bChkAlt)
		{
			uint   portStatus = 0;		// ATA_COMSTATUS
			Color  StsColor = default(Color);

			// Please change color in StatusDisp/Str2StatusString.GetStatusString [Status check].
			txtStatusReg.Text = m_Utility.CheckStatus(bChkAlt, ref portStatus, ref StsColor);
			txtPortStatus.Text = portStatus.ToString();

			txtStatusReg.BackColor = StsColor;
			return 0;
		}

		private void btnGetDriveStatus_Click(object sender, System.EventArgs e)
		{
			DispStatus(chkAltSts.Checked);
		}

		private void txtPortStatus_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void txtStatusReg_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void btnHeadAmp_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.GetHeadAmpLog();
			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
			// Focus is returned to the head-amp button after the controls are restored.
			btnHeadAmp.Focus();
		}

		private void btnZoneInfo_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.GetZoneInfo();
			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Shows the status byte as two uppercase hex digits, e.g. 10 becomes "0A".
		/// </summary>
		private void SetStatus(byte status)
		{
			txtStatusReg.Text = status.ToString("X2");
		}

		private void btnGList_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			// The first argument is 1 here and 2 in btnPList_Click, and the limit text is passed
			// on unparsed.
			textBox1.Text = m_Utility.GetDefectMapLog(1, txtDefLimit.Text);
			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		private void btnPList_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.GetDefectMapLog(2, txtDefLimit.Text);
			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}


		/// <summary>
		/// Maps a register button caption to a number. Trailing white space is trimmed, "R" and "W"
		/// give 9, and any other caption uses its last character as a digit, so "Reg5" gives 5. A
		/// caption ending in a non-digit throws FormatException, and an empty caption throws
		/// because Substring gets index -1.
		/// </summary>
		private int clickbutonNo(string temp)
		{
			temp = temp.TrimEnd(new Char[0]);
			if (temp == "R" || temp == "W") {
				return 9;
			}
			int iBtnNo = temp.Length;
			iBtnNo = Convert.ToInt32(temp.Substring((iBtnNo-1),1));
			return iBtnNo;
		}

		/// <summary>
		/// Disables the whole form during RegRead so no other click can start a command meanwhile.
		/// Afterwards it shows the last line of textBox1, re-enables the form and resets
		/// progressBar1 to 0.
		/// </summary>
		private void butRegRd_Click(object sender, System.EventArgs e)
		{
			int iBtnNo = clickbutonNo(((Button)sender).Text);
			Cursor.Current = Cursors.WaitCursor;
			this.Enabled = false;
			RegRead(iBtnNo);
			textBox1LastLineDisp();		// save 2010.03.25
			Cursor.Current = Cursors.Default;
			this.Enabled = true;
			progressBar1.Value = 0;
		}



	}
}
