/*
 * Button and menu handlers for the utility form's drive-tool tabs: low-level ATA task-file tests,
 * key filters for the input boxes, long read and write, mode page dumps, servo checks, SCSI start
 * and stop, max-address clipping, launching outside tools and firmware download. Most drive
 * handlers follow the same order: UpdateButton with the start flag and a wait cursor, one call on
 * m_Utility, its text put in textBox1, SetStatus(m_Utility.m_status), then UpdateButton with the
 * end flag. Firmware download depends on m_iMicroCodeIdx, which the combo-box selection handlers
 * keep, and on the file list that SetMicroCodeCMBBox fills. After a download or a capacity change,
 * UpDataHddinfo re-reads the drive identity into m_Hddinfo and the info boxes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SelviNor;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.ATACommands;
using NorteVex.SCSICommands;
using NorteVex.ATABrilanixTestSequence;


namespace NorteVex.GUI
{
	/// <summary>
	/// Summary description for UtilityForm.
	/// </summary>
	
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		private void button3_Click(object sender, System.EventArgs e)
		{
			// A fresh executor is built on the current scan data and port set. Each console line
			// prints the executor's own register properties, not the returned struct. This lets
			// the four dumps show how the registers change after a read and after each command.
			ATACMDExecutor atacmdctrl = new ATACMDExecutor(m_diScan,m_ptAtaIO);
			TaskFileRegStruct taskfilereg = new TaskFileRegStruct();
			
			taskfilereg.Init();

			System.Console.WriteLine(" FT:" + atacmdctrl.FTReg.ToString("X2") +
				" SC:" + atacmdctrl.SCReg.ToString("X2") +
				" SN:" + atacmdctrl.SNReg.ToString("X2") +
				" CL:" + atacmdctrl.CLReg.ToString("X2") +
				" CH:" + atacmdctrl.CHReg.ToString("X2") +
				" DH:" + atacmdctrl.DHReg.ToString("X2") +
				" ST:"  + atacmdctrl.STSReg.ToString("X2") );
			
			// The struct set up by Init is replaced here by the values read back from the port.
			taskfilereg = atacmdctrl.ReadTaskFileRegs(m_ptAtaIO);
			
			System.Console.WriteLine(" FT:" + atacmdctrl.FTReg.ToString("X2") +
				" SC:" + atacmdctrl.SCReg.ToString("X2") +
				" SN:" + atacmdctrl.SNReg.ToString("X2") +
				" CL:" + atacmdctrl.CLReg.ToString("X2") +
				" CH:" + atacmdctrl.CHReg.ToString("X2") +
				" DH:" + atacmdctrl.DHReg.ToString("X2") +
				" ST:"  + atacmdctrl.STSReg.ToString("X2") );
			
			taskfilereg.FT_Reg = 1;
			taskfilereg.SC_Reg = 2;
			taskfilereg.SN_Reg = 3;
			taskfilereg.CL_Reg = 4;
			taskfilereg.CH_Reg = 5;
			taskfilereg.DH_Reg = 6;
			taskfilereg.DVC_Reg = 0xA1;
			taskfilereg.CMD_Reg = 0xEC;
			
			// This runs the same register set as the later CMDexecute call, but through the
			// struct-based entry point, so the two paths can be compared in the console.
			taskfilereg = atacmdctrl.CMDexecuteWithTFstrust(taskfilereg,"R","1",10,false);
			
			System.Console.WriteLine(" FT:" + atacmdctrl.FTReg.ToString("X2") +
				" SC:" + atacmdctrl.SCReg.ToString("X2") +
				" SN:" + atacmdctrl.SNReg.ToString("X2") +
				" CL:" + atacmdctrl.CLReg.ToString("X2") +
				" CH:" + atacmdctrl.CHReg.ToString("X2") +
				" DH:" + atacmdctrl.DHReg.ToString("X2") +
				" ST:"  + atacmdctrl.STSReg.ToString("X2") );
			
			taskfilereg = atacmdctrl.CMDexecute(1,2,3,4,5,160,0xEC,"I","1",10);
			
			System.Console.WriteLine(" FT:" + atacmdctrl.FTReg.ToString("X2") +
				" SC:" + atacmdctrl.SCReg.ToString("X2") +
				" SN:" + atacmdctrl.SNReg.ToString("X2") +
				" CL:" + atacmdctrl.CLReg.ToString("X2") +
				" CH:" + atacmdctrl.CHReg.ToString("X2") +
				" DH:" + atacmdctrl.DHReg.ToString("X2") +
				" ST:"  + atacmdctrl.STSReg.ToString("X2") );

			// The opcode and the count argument "SC" differ from the call above.
			taskfilereg = atacmdctrl.CMDexecute(1,2,3,4,5,160,0x20,"I","SC",10);

			System.Console.WriteLine(" FT:" + atacmdctrl.FTReg.ToString("X2") +
				" SC:" + atacmdctrl.SCReg.ToString("X2") +
				" SN:" + atacmdctrl.SNReg.ToString("X2") +
				" CL:" + atacmdctrl.CLReg.ToString("X2") +
				" CH:" + atacmdctrl.CHReg.ToString("X2") +
				" DH:" + atacmdctrl.DHReg.ToString("X2") +
				" ST:"  + atacmdctrl.STSReg.ToString("X2") );
		}

		private void btnScratch_Click(object sender, System.EventArgs e)
		{
		}

		private void txtRegCMD_TextChanged(object sender, System.EventArgs e)
		{
			string strRegCmd;

			strRegCmd=txtRegCMD.Text;
			// These four command codes need the "L" length marker and word mode cleared. Any other
			// code restores "1" and word mode, but only when the box still holds "L", so a length
			// the user typed is kept.
			if(   strRegCmd =="22" 
				||strRegCmd =="23" 
				||strRegCmd =="32" 
				||strRegCmd =="33")
			{
				txtDataLength.Text="L";
				radWordFlag.Checked=false;
			}
			else
			{
				if(txtDataLength.Text == "L")
				{
					txtDataLength.Text="1";
					radWordFlag.Checked=true;
				}
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tabControl1.SelectedTab.Text == "CMD Utility")
			{
				// The registers are refreshed each time the CMD Utility tab is selected. The match
				// is on the tab caption, so renaming that tab turns this off.
				RegRead(9);
			}
		}

		private void timer2_Tick(object sender, System.EventArgs e)
		{

		}


		private void butDebigProgress_Click(object sender, System.EventArgs e)
		{
			// The bar steps 0, 10, … 90. The step from 90 goes to 100, which is over 90, so it
			// wraps back to 0.
			progressBar1.Value = progressBar1.Value + 10 ;

			if( progressBar1.Value > 90 )
			{
				progressBar1.Value = 0 ;
			}
		}

		private void OnDrawItem(object sender, StatusBarDrawItemEventArgs sbdevent)
		{
			// The progress bar lives outside the status bar and is moved onto panel 3 on each
			// redraw of that panel. The panel bounds are relative to the status bar, so the status
			// bar's location is added to them.
			if( sbdevent.Panel == statusBarPanel3 )
			{
				StatusBar sb = (StatusBar) sender ;
				Rectangle r = sbdevent.Bounds ;
				progressBar1.SetBounds(sb.Location.X + r.X , sb.Location.Y + r.Y  , r.Width , r.Height );
			}
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			// The current font is loaded into the dialog first, so cancelling it writes back the
			// unchanged font.
			fontDialog1.Font = textBox1.Font ;
			fontDialog1.ShowDialog();
			textBox1.Font = fontDialog1.Font ;
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			// The menu text holds the current state, and a click flips it. Text containing
			// "Enable" means top-most is on, so the click turns it off, and the other way round.
			if( menuItem5.Text.IndexOf("Enable") > 0 )
			{
				menuItem5.Text = "Top Most Function : Disable" ;
				this.TopMost = false ;
			}
			else
			{
				menuItem5.Text = "Top Most Function : Enable" ;
				this.TopMost = true ;
			}
		}

		private void UtilityForm_Activated(object sender, System.EventArgs e)
		{
			// The menu text is synced with TopMost each time the form is activated, so the toggle
			// above starts from the true state.
			if( this.TopMost )
				menuItem5.Text = "Top Most Function : Enable" ;
			else
				menuItem5.Text = "Top Most Function : Disable" ;
		}

		private void textBox1LastLineDisp()
		{
			textBox1.Focus();

			// A zero-length selection at the end puts the caret after the last character, which
			// scrolls the newest output into view once the box has focus.
			textBox1.Select(textBox1.Text.Length,0);    
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			textBox1.Clear();
		}

		private void txtCommandOption_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Pressing Enter in the option box runs the same path as the Execute button.
			if( e.KeyCode.ToString() == "Enter")
				butCMDExecute_Click(sender,e);

		}

		private void cmbCMDList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode.ToString() == "Enter")
				txtCommandOption.Focus();
		}

		private void cmbCMDList_Enter(object sender, System.EventArgs e)
		{
			cmbCMDList.DroppedDown = true ;
		}

		private void tabControl1_EnabledChanged(object sender, System.EventArgs e)
		{
			// Long operations disable tabControl1, and this keeps the drive-status button disabled
			// with it.
			btnGetDriveStatus.Enabled = tabControl1.Enabled ;
		}

		private void btnReadLong_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			tabControl1.Enabled = false;
			// CMDExecuteFrame is given its command name and option through these controls. Set LBA
			// must run first so that Read Long acts on the address from txtSetLBA.
			cmbCMDInput.Text = "Set LBA" ;
			txtCommandOption.Text = txtSetLBA.Text ;
			CMDExecuteFrame();
			// Output from Set LBA is cleared, so only the Read Long result stays in the box.
			textBox1.Text = "" ;
			cmbCMDInput.Text = "Read Long" ;
			CMDExecuteFrame();
			tabControl1.Enabled = true;
			Cursor.Current = Cursors.Default;		
			txtCommandOption.Text = "";
			progressBar1.Value=0 ;
			chkDumpNewWindow.Checked=false;
		
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			//Save
			saveFileDialog1.FileName = "temp";
			// FilterIndex 1 picks the txt filter. The box is saved as plain text, so any
			// formatting is dropped.
			saveFileDialog1.InitialDirectory= Form1.FileFolderNames.TextLogFolder;
			saveFileDialog1.Filter = "txt files (*.txt)|*.txt|Log files (*.log)|*.*|All files (*.*)|*.*"  ;
			saveFileDialog1.FilterIndex = 1 ;
			if( saveFileDialog1.ShowDialog() != DialogResult.OK )
				return;

			string filename = saveFileDialog1.FileName ;
			// An empty name stops the save even after OK.
			if( filename == "" || filename == null  )
				return;
			textBox1.SaveFile(filename,RichTextBoxStreamType.PlainText);
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			//Exit
			this.Close();
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			//Select All
			textBox1.SelectAll();
            // Copy after SelectAll puts the whole output on the clipboard.
            textBox1.Copy();
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			//Copy
            textBox1.Copy();
		}

		private void txtDefLimit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex sr = new System.Text.RegularExpressions.Regex("[^\u00080-9]");

			if (sr.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled = true;
			}
		}

		private void button6_Click_1(object sender, System.EventArgs e)
		{
		}

		private void butReset_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			tabControl1.Enabled = false;
			cmbCMDInput.Text = "Soft Reset" ;
			CMDExecuteFrame();
			tabControl1.Enabled = true;
			Cursor.Current = Cursors.Default;		
			txtCommandOption.Text = "";
			progressBar1.Value=0 ;
			chkDumpNewWindow.Checked=false;
		}

		private void btnImmediate_Click(object sender, System.EventArgs e)
		{
			int iStatus;
			// Only a zero status is reported. A failure leaves textBox1 unchanged.
			StandbyImmediate standby = new StandbyImmediate(m_diScan);
			if( (iStatus=standby.IssueCommand(m_ptAtaIO)) == 0 ) 
			{
				textBox1.Text = "STANDBY Immediate completed";
			}
		}

		private void btnRDStream_Click(object sender, System.EventArgs e)
		{
			string strDiskType;
			// The two hex boxes are joined into one disk-type string, for example "1A" and "2B"
			// give "1A2B".
			strDiskType = txtPreFT.Text + txtCurFT.Text;

			// When dumping to a new window, the returned text is not put in textBox1.
			if( chkDumpNewWindow.Checked )
			{
				m_Utility.GetReadStreamSctData(txtLBA_STM.Text, txtSCnt_STM.Text , strDiskType,chkDumpNewWindow.Checked,m_SecurityLevel);
			}
			else
			{
				textBox1.Text = m_Utility.GetReadStreamSctData(txtLBA_STM.Text, txtSCnt_STM.Text , strDiskType,chkDumpNewWindow.Checked,m_SecurityLevel);

			}
			SetStatus(m_Utility.m_status);
		}

		private void txtLBA_STM_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// The same filter as the limit box, with the letter L also allowed.
			System.Text.RegularExpressions.Regex sr = new System.Text.RegularExpressions.Regex("[^\u00080-9L]");

			if (sr.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled = true;
			}
		}

		private void txtSCnt_STM_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex sr = new System.Text.RegularExpressions.Regex("[^\u00080-9L]");

			if (sr.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled = true;
			}
		}

		private void txtPreFT_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// These boxes take only backspace and hex digits in either case.
			System.Text.RegularExpressions.Regex sr = new System.Text.RegularExpressions.Regex("[^\u00080-9A-Fa-f]");

			if (sr.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled = true;
			}
		}

		private void txtCurFT_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex sr = new System.Text.RegularExpressions.Regex("[^\u00080-9A-Fa-f]");

			if (sr.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled = true;
			}
		}

		private void btnWriteLong_Click(object sender, System.EventArgs e)
		{
			UpdateButton( HDDUtilityControl.BUTION_UPDATE_START );

			Cursor.Current = Cursors.WaitCursor;
			textBox1.Text = m_Utility.IssueWriteLong(txtSetLBA.Text);
			SetStatus(m_Utility.m_status);

			UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
			Cursor.Current = Cursors.Default;		
		}

		private void btnModeDump_Click(object sender, System.EventArgs e)
		{
			byte byPageControl=0;
			UpdateButton( HDDUtilityControl.BUTION_UPDATE_START );

			Cursor.Current = Cursors.WaitCursor;
			// Any combo text outside the four names falls to the Byte.MaxValue marker checked
			// below.
			switch(cmbMdCtrl.Text)
			{
				case "Current" :
					byPageControl=(byte)HDDUtilityControl.MODE_PAGE_CONTROL.Current;
					break;
				case "Changeable" :
					byPageControl=(byte)HDDUtilityControl.MODE_PAGE_CONTROL.Changeable;
					break;
				case "Default" :
					byPageControl=(byte)HDDUtilityControl.MODE_PAGE_CONTROL.Default;
					break;
				case "Saved" :
					byPageControl=(byte)HDDUtilityControl.MODE_PAGE_CONTROL.Saved;
					break;
				default :
					byPageControl=Byte.MaxValue;
					break;
			}
			// Byte.MaxValue marks that no known control was picked. txtPage must hold a valid hex
			// byte, or the dump is not run.
			if( byPageControl != Byte.MaxValue && !IsHexValue(txtPage.Text, Byte.MaxValue) )
				MessageBox.Show("Please input the Page value.");
			else if( byPageControl != Byte.MaxValue )
				textBox1.Text = m_Utility.GetModePageDump(Convert.ToByte(txtPage.Text,16),byPageControl,chkDumpNewWindow2.Checked);
			else
				MessageBox.Show("Please selcet the Control value.");
			UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The text is parsed as hex and checked against an inclusive upper bound. Empty text,
		/// non-hex characters and values too large for UInt64 all throw and come back as false. For
		/// example "FF" against Byte.MaxValue is 255 &lt;= 255 and passes, while "1FF" is 511 and
		/// fails.
		/// </summary>
		private static bool IsHexValue(string strText, ulong ulMax)
		{
			try
			{
				return Convert.ToUInt64(strText,16) <= ulMax;
			}
			catch( Exception )
			{
				return false;
			}
		}

		private void txtPage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex sr = new System.Text.RegularExpressions.Regex("[^\u00080-9A-Fa-f]");

			if (sr.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled = true;
			}
		}

		private void btnServoCheck_Click(object sender, System.EventArgs e)
		{
			UpdateButton( HDDUtilityControl.BUTION_UPDATE_START );

			Cursor.Current = Cursors.WaitCursor;
			// Cylinder and head are parsed as hex. Empty or out-of-range text stops the check.
			if( !IsHexValue(TextCyl.Text, UInt16.MaxValue) || !IsHexValue(TextHead.Text, Byte.MaxValue) )
			{
				MessageBox.Show("Please input the Cylinder and Head values.");
				UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
				Cursor.Current = Cursors.Default;
				return;
			}
			// The text was checked by IsHexValue above, so these conversions fit. For example "1A"
			// gives cylinder 26.
			UInt16 iCyl = Convert.ToUInt16(TextCyl.Text,16);
			byte byHead = Convert.ToByte(TextHead.Text,16);
			int iPower = 0;
			// The two toggles give four combinations, each mapped to one power mode.
			if( btnTraceOn.Checked == true )
			{
				if( btnReadPos.Checked == true )
					iPower = (int)HDDUtilityControl.SERVO_CHECK_POWER.TraceOn_ReadPosition;
				else
					iPower = (int)HDDUtilityControl.SERVO_CHECK_POWER.TraceOn_noReadPosition;
			}
			else
			{
				if( btnReadPos.Checked == true )
					iPower = (int)HDDUtilityControl.SERVO_CHECK_POWER.TraceOff_ReadPosition;
				else
					iPower = (int)HDDUtilityControl.SERVO_CHECK_POWER.TraceOff_noReadPosition;
			}

			textBox1.Text = m_Utility.ServoCheckLog(iCyl ,byHead ,iPower);
			SetStatus(m_Utility.m_status);

			UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
			Cursor.Current = Cursors.Default;
		}

		private void btnDLLInq_Click(object sender, System.EventArgs e)
		{
			// Both native checks get a log path in the startup folder and the port addresses as
			// ints. The two return codes are joined with no separator, so 0 and 3 show as "03".
			int rc_inq = VelviBex_checkInquiryData(Application.StartupPath + "\\Debug_Inq.log" , (int)m_ptAtaIO.uiBaseAddr, (int)m_ptAtaIO.uiDevCtrlAddr);
			int rc_smart = VelviBex_analyzeSmartLogs(Application.StartupPath + "\\Debug_SMART.log" , (int)m_ptAtaIO.uiBaseAddr, (int)m_ptAtaIO.uiDevCtrlAddr);
			MessageBox.Show("DLL ReturnCode : " + rc_inq.ToString() + rc_smart.ToString() );
		}

		private void btnStartUnit_Click(object sender, System.EventArgs e)
		{
			if( m_Utility.StartUnit() == (int)HDDUtility.MY_EXIT.SUCCESS )
				textBox1.Text = "Start Unit Success";
			else
				textBox1.Text = "Start Unit Fail";
			SetStatus(m_Utility.m_status);
		}

		private void btnStopUnit_Click(object sender, System.EventArgs e)
		{
			if( m_Utility.StopUnit() == (int)HDDUtility.MY_EXIT.SUCCESS )
				textBox1.Text = "Stop Unit Success";
			else
				textBox1.Text = "Stop Unit Fail";
			SetStatus(m_Utility.m_status);
		}

		private void btnSetMaxAddress_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			UpdateButton( HDDUtilityControl.BUTION_UPDATE_START );

			UInt64 iClipCapa=0 ;
			// && binds tighter than ||, so this reads as: max capacity is ticked, or the box holds
			// something other than "" and "0". With the box ticked and empty, iClipCapa stays 0.
			if( chkMaxCapa.Checked || txtClipCapa.Text != "" && txtClipCapa.Text != "0" )
			{
				// UInt64.MaxValue has 20 decimal digits, so a longer string cannot be a valid LBA.
				if( txtClipCapa.Text.Length > 20 )
				{
					MessageBox.Show("LBA Out of Range");
				}
				else
				{
					if( txtClipCapa.Text != "" )
						iClipCapa = Convert.ToUInt64(txtClipCapa.Text,10);
				
					textBox1.Text = m_Utility.SetMaxAddrExt(iClipCapa , chkMaxCapa.Checked);
					SetStatus(m_Utility.m_status);

					// The drive identity is re-read so the shown max LBA and capacity follow the
					// new limit.
					UpDataHddinfo();
				}
			}

			UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
			Cursor.Current = Cursors.Default;
		}

		private void btnRsvAreaMap_Click(object sender, System.EventArgs e)
		{
			// Model types below the border value use the basic map read, and the rest use the EXT
			// form.
			if( m_Hddinfo.ModelType < (byte)HDDUtility.FUJIFILM_DETERMINATION_VALUE.MDH_BORDER )
			{
				textBox1.Text = m_Utility.GetRsvAreaMaping();
			}
			else
			{
				textBox1.Text = m_Utility.GetRsvAreaMapingEXT();
			}
			SetStatus(m_Utility.m_status);

			// A soft reset is always issued after the map read, whatever the read returned.
			SoftReset srst = new SoftReset(m_diScan);
			srst.IssueCommand(m_ptAtaIO);
		}

		private void btnBitFlip_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			UpdateButton( HDDUtilityControl.BUTION_UPDATE_START );

			m_Utility.ShowBitFlip(this , m_iRestrict);

			UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
			Cursor.Current = Cursors.Default;
		}

		private void button7_Click_1(object sender, System.EventArgs e)
		{
			// The working directory is set to the startup folder so that the relative exe name
			// resolves there. This changes the current directory of the whole process.
			// WaitForInputIdle blocks until the started tool is idle for input.
			System.IO.Directory.SetCurrentDirectory(Application.StartupPath);
			System.Diagnostics.Process p = System.Diagnostics.Process.Start("RF_dump_nd.exe");
			p.WaitForInputIdle();
		}

		private void button8_Click_1(object sender, System.EventArgs e)
		{
			System.IO.Directory.SetCurrentDirectory(Application.StartupPath);
			System.Diagnostics.Process p = System.Diagnostics.Process.Start("dl1f_nd.exe");
			p.WaitForInputIdle();
		}

		private void btnFWDL_Click(object sender, System.EventArgs e)
		{
			string strCode="";
			int iRc;
			string strYesNo ;

			// SelectedIndex is -1 after ClearFWFileSelectList, so a download needs a fresh pick
			// from the list.
			if( cmbNewFW.SelectedIndex == -1 )
			{
				MessageBox.Show("Please select download file !!");
				return ;
			}

			if( cmbNewFW.SelectedItem.ToString() == "" )
			{
				MessageBox.Show("Please select download file !!");
				return ;
			}

			// Microcode confile
			if( m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.LP_HDD )
			{
				// The new code is built from m_iMicroCodeIdx, not SelectedIndex. For LP drives it
				// mixes the current revision and the file name, two characters at a time. With
				// revision "AB12CD" and file "WXYZ…", it is "AB"+"WX"+"CD"+"YZ" = "ABWXCDYZ".
				strCode = m_Hddinfo.FWRev.Substring(0,2) + cmbNewFW.Items[m_iMicroCodeIdx].ToString().Substring(0,2);
				strCode = strCode + m_Hddinfo.FWRev.Substring(4,2) + cmbNewFW.Items[m_iMicroCodeIdx].ToString().Substring(2,2) ;
			}
			else if( m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MP_HDD )
			{
				// For MP drives, the first two revision characters are kept and followed by
				// file-name characters 2-4 and 5-7.
				strCode = m_Hddinfo.FWRev.Substring(0,2) + cmbNewFW.Items[m_iMicroCodeIdx].ToString().Substring(2,3) + cmbNewFW.Items[m_iMicroCodeIdx].ToString().Substring(5,3) ;
			}
			else if( (m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MK_AT) || (m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MK_AT2) )
			{
				// For SCSI drives, the new code is file-name characters 4-7.
				strCode = cmbNewFW.Items[m_iMicroCodeIdx].ToString().Substring( 4, 4);
			}
			else
			{
				// Other product types return with no message.
				return ;
			}

			strYesNo = "VelviBex will perform a firmware update.\r\nOLD Microcode : " + m_Hddinfo.FWRev + "\r\nNEW Microcode : " + strCode + "\r\n\r\nAre you sure ?";
			iRc=(int)MessageBox.Show(strYesNo , "MicroCode Update" , MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
			if( iRc == ( int )DialogResult.Yes)
			{
				// The utility object is rebuilt for the drive's interface before the download, so
				// later m_Utility calls use this SCSI or ATA instance.
				if( (m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MK_AT) || (m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MK_AT2) )
				{
					m_Utility = new SCSIUtility(m_aiTest, m_ptAtaIO , m_Hddinfo);
				}
				else
				{
					m_Utility = new ATAUtility(m_diScan, m_ptAtaIO , m_Hddinfo);
				}
				string fileName = txtFWDLDir.Text + "\\" + cmbNewFW.SelectedItem.ToString() ;

				textBox1.Text ="WARNING:\r\nDO NOT POWER OFF THE SYSTEM OR THE DRIVE DURING THE FIRMWARE DOWNLOAD PROCESS\r\nAS THIS MAY PERMANENTLY DAMAGE THE DISK DRIVE!!!\r\nALL DRIVE FEATURES WILL BE SET TO MANUFACTURING DEFAULT.\r\n\r\n";
				// DoEvents lets the warning paint before the download blocks the UI thread.
				Application.DoEvents();
			
				UpdateButton( HDDUtilityControl.BUTION_UPDATE_START );

				Cursor.Current = Cursors.WaitCursor;
				textBox1.Text += m_Utility.FirmwareDownload(fileName);
				SetStatus(m_Utility.m_status);

				UpDataHddinfo();

				// The list is cleared after the download, so the same file cannot be sent again
				// without picking it anew.
				ClearFWFileSelectList();
			
				UpdateButton( HDDUtilityControl.BUTTON_UPDATE_END );
	
				Cursor.Current = Cursors.Default;		
			}
		}
		/// <summary>
		/// The drive identity is refreshed into m_Hddinfo and the info boxes. SCSI drives use
		/// standard inquiry, page 80h and a capacity query. ATA drives use IDENTIFY. A failed
		/// inquiry or identify returns early, leaving the old values in place.
		/// </summary>
		private void UpDataHddinfo()
		{
			if( (m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MK_AT) || (m_Hddinfo.ProductType == (int)HDDUtility.HDD_PRODUCT_TYPE.MK_AT2) )
			{
				SRB32_MC_SCSICapacity srb = new SRB32_MC_SCSICapacity();
				srb.srb_Exec = new SRB32_MC_ExecSCSICmd();
				// For SCSI, the base and device-control address fields are narrowed to bytes and
				// used as the adapter and target ids.
				srb.srb_Exec.SRB_HaId = (byte)m_ptAtaIO.uiBaseAddr ;
				srb.srb_Exec.SRB_Target = (byte)m_ptAtaIO.uiDevCtrlAddr ;
				DriveInquiry inq = new DriveInquiry(m_aiTest , m_ptAtaIO);

				if( inq.GetInquiryStandard() != (int)HDDUtility.MY_EXIT.SUCCESS )
				{
					return ;
				}
				if( inq.GetInquiryPage80H(ref m_Hddinfo ) != (int)HDDUtility.MY_EXIT.SUCCESS  )
				{
					return ;
				}
				m_Hddinfo.ModelName = inq.bufModelName;
				m_Hddinfo.SerialNo = inq.bufSerialNo;
				m_Hddinfo.FWRev  =  inq.bufFWNo;
				m_aiTest.GetScsiDriveCapacity(srb);
				m_Hddinfo.MaxLBA = srb.ulMaxLBA ;
				CapacityCalc cap = new CapacityCalc() ;
				// MaxLBA is the last address, so the sector count is one more. For example, MaxLBA
				// 999 gives 1000 sectors.
				m_Hddinfo.Capacity = cap.LBAtoCapacity(m_Hddinfo.MaxLBA+1);

				txtModel.Text = inq.bufModelName;
				txtSN.Text = inq.bufSerialNo;
				txtFW.Text = inq.bufFWNo;
				txtMAXLBA.Text = srb.ulMaxLBA.ToString() ;

				return ;
			}



			ATAIdentify identify = new ATAIdentify(m_diScan);
			if( identify.IssueCommand(m_ptAtaIO) == (int)HDDUtility.MY_EXIT.SUCCESS )
			{
				m_Hddinfo.ModelName = (identify.strModel).Trim();;
				m_Hddinfo.SerialNo = identify.strSNumber.Trim();
				m_Hddinfo.FWRev  =  identify.strFirmware.Trim();
				m_Hddinfo.FWMinorRev = identify.strFirmwareMinor.Trim();
				// The ATA max LBA comes as decimal text and is parsed in base 10.
				m_Hddinfo.MaxLBA = Convert.ToUInt64(identify.strMaxLBA.Trim());
				CapacityCalc cap = new CapacityCalc() ;
				m_Hddinfo.Capacity = cap.LBAtoCapacity(m_Hddinfo.MaxLBA+1);

				txtModel.Text = (identify.strModel).Trim();;
				txtSN.Text = identify.strSNumber.Trim();
				txtFW.Text = identify.strFirmware.Trim();
				txtMAXLBA.Text = identify.strMaxLBA.Trim() ;
			}
		}

		private void cmbNewFW_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Both selection events store the index, so the download uses the last committed or
			// programmatic pick.
			m_iMicroCodeIdx = cmbNewFW.SelectedIndex ;
		}

		private void cmbNewFW_SelectionChangeCommitted(object sender, System.EventArgs e)
		{		
			m_iMicroCodeIdx = cmbNewFW.SelectedIndex ;
		}

		private void btnFWDirOpen_Click(object sender, System.EventArgs e)
		{
			string strDir="";
			bool bDirOK = false ;
			string[] stDrives = System.IO.Directory.GetLogicalDrives();

			if( txtFWDLDir.Text == "")
			{
				strDir="c:\\";
			}
			else
			{
				string strGetDrive;
				// The first three characters are compared with the drive roots from
				// GetLogicalDrives, in the form "C:\". The match is exact and case-sensitive, and
				// an unknown root falls back to c:\.
				strGetDrive = txtFWDLDir.Text.Substring(0,3);
				for(byte i=0;i<(byte)stDrives.Length;i++ )
				{
					if( strGetDrive == stDrives[i] )
					{
						bDirOK = true;
					}
				}
				if( bDirOK )
				{
					if( !System.IO.Directory.Exists(txtFWDLDir.Text) )
					{
						// A folder on a known drive that does not exist yet is created before the
						// dialog opens.
						System.IO.Directory.CreateDirectory(txtFWDLDir.Text);
					}
					strDir = txtFWDLDir.Text ;
				}
				else
				{
					strDir="c:\\";
				}
			}
			string strMicroCode="";
			// An empty pattern list, or an empty first pattern, means this product has no firmware
			// files to offer, and the dialog is not shown.
			ArrayList alfilename = GetMicroCodeFileName();
			if( alfilename.Count > 0 )
			{
				strMicroCode = alfilename[0].ToString();
			}
			if( strMicroCode == "" )
			{
				MessageBox.Show("This Product can not MicroCode Update...");
				return ;
			}

			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.SelectedPath = strDir;
			if(dialog.ShowDialog()==DialogResult.OK)
			{
				txtFWDLDir.Text = dialog.SelectedPath;
			}
			// The list is always cleared, even if the dialog was cancelled.
			ClearFWFileSelectList();

		}

		/// <summary>
		/// Items, selection, text and the stored index are all reset together, so btnFWDL's
		/// SelectedIndex check fails until a new file is picked.
		/// </summary>
		public void ClearFWFileSelectList()
		{
			cmbNewFW.Items.Clear();
			cmbNewFW.SelectedIndex = -1;
			cmbNewFW.Text="";
			m_iMicroCodeIdx = -1;			
		}

		/// <summary>
		/// This is true only for a single character that is an even base-36 digit: 0,2…8 and A,C…Y,
		/// read as 10,12…34. For example "C" (12) gives true and "D" gives false. Lowercase letters
		/// and longer strings give false.
		/// </summary>
		public bool JudgeEvenNumber(string strAscii)
		{
			bool iEvenFlag=false;

			string[] aiColor = { "0", "2","4","6","8","A","C","E","G","I","K","M","O","Q","S","U","W","Y" } ;

			foreach(string str in aiColor)
			{
				if( strAscii == str )
				{
					iEvenFlag=true;
					break;
				}
			}
			return iEvenFlag;
		}

		public void SetMicroCodeCMBBox(string str_dir,ArrayList alkeyword)
		{
			if( str_dir =="")
				return;

			if( !System.IO.Directory.Exists(str_dir) )
				return;

			// The passed list is replaced by GetMicroCodeFileName's result, so the patterns always
			// come from there.
			alkeyword = GetMicroCodeFileName();
			
			cmbNewFW.Items.Clear();
			foreach( string filter1 in alkeyword)
			{
				// Each pattern is searched on its own. A file matching two patterns is added
				// twice.
				string [] filelist = System.IO.Directory.GetFiles(str_dir,filter1);
				foreach (string filename in filelist)
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(filename);
					// For category 32 drives, .BC and .BRC files are listed only when
					// IsChangeableCustomer accepts the fourth character of the file name, for
					// example "X" in "ABCX1234.BC". Files with other extensions are always listed.
					if (m_Hddinfo.Category == 32)
					{
						//ATA BRILANIX
						BrilanixFirmWareDownLoad downLoad  = new BrilanixFirmWareDownLoad(m_diScan, m_ptAtaIO , m_Hddinfo);
						if( (fi.Extension.ToUpperInvariant() == ".BC" || fi.Extension.ToUpperInvariant() == ".BRC") && 
							!downLoad.IsChangeableCustomer(fi.Name.Substring(3,1)) )
						{
							continue;
						}
					}
					cmbNewFW.Items.Add(fi.Name);
				}
			}

		}

	}
}
