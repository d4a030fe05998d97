/*
 * Collects the failed-drive login inputs and saves them as one record. Each input control has two
 * handlers: a text change clears the stored string field and turns the control white, and a valid
 * selection fills the field, turns it green and sets bisinput. Save reads those fields. It first
 * checks that typed Customer System and End User Name values were registered. It then derives the
 * serial numbers, timestamp and disposition, writes the logs and finally calls init_data to reset
 * the form. Paired code/detail combos keep the same index, and the category combo (cmbC5) shows or
 * hides the CA, CB, EUN and FIR inputs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace FenveLor{
// Login for Failed Drive
	public partial class DriveLoginForm1 : System.Windows.Forms.Form {

		//------------------------------------------------------------------------
		// Year_changed Properties 

		private void cmbYear_TextChanged(object sender, System.EventArgs e) {
			// Any edit clears the stored year and fail date. A value is stored again only once the
			// text matches a list item, because selecting that item raises the selection handler.
			sYear = "";
			sFaildate = "";
			cmbYear.BackColor = System.Drawing.Color.White;
			if (cmbYear.Items.Contains(cmbYear.Text)) cmbYear.SelectedItem = cmbYear.Text;
		}

		//------------------------------------------------------------------------
		// "Manufacturing Date" Properties
		private void cmbDayMfg_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbDayMfg.BackColor = System.Drawing.Color.LightGreen;
			// The day is taken as typed in the list and may exceed the month's length. makeYMD and
			// the Math.Min below each cap it separately.
			sDayMfg = cmbDayMfg.SelectedItem.ToString();
			bisinput = true;
			txbBC.Focus();
			// makeYMD leaves sMFGdate empty until year, month and day are all chosen, so the three
			// handlers can fire in any order.
			makeYMD(sYearMfg, sMonthMfg, sDayMfg, ref sMFGdate);
			if(sYearMfg!="" && sMonthMfg!="" && sDayMfg!="") {
				// The day is clamped to the real month length. For example, 2023, 02, 31 gives
				// DaysInMonth 28, so dtMFG becomes day 28.
				dtMFG = new DateTime(Convert.ToInt32(sYearMfg),
					Convert.ToInt32(sMonthMfg), Math.Min(Convert.ToInt32(sDayMfg),
					DateTime.DaysInMonth(Convert.ToInt32(sYearMfg), Convert.ToInt32(sMonthMfg))));
			}
		}

		private void cmbDayMfg_TextChanged(object sender, System.EventArgs e) {
			// Clearing the day also clears sMFGdate but leaves dtMFG at its last built value.
			sDayMfg = "";
			sMFGdate = "";
			cmbDayMfg.BackColor = System.Drawing.Color.White;
			if (cmbDayMfg.Items.Contains(cmbDayMfg.Text)) cmbDayMfg.SelectedItem = cmbDayMfg.Text;
		}

		private void cmbMonthMfg_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbMonthMfg.BackColor = System.Drawing.Color.LightGreen;
			// Month items are data rows, and column 0 holds the month string. makeYMD matches it
			// against two-digit values such as "02", so a month without a leading zero falls into
			// its 31-day default.
			DataRowView drv0 = (DataRowView)cmbMonthMfg.SelectedItem;
			sMonthMfg = drv0.Row[0].ToString();
			bisinput = true;
			txbBC.Focus();
			makeYMD(sYearMfg, sMonthMfg, sDayMfg, ref sMFGdate);
			if (sYearMfg != "" && sMonthMfg != "" && sDayMfg != "") {
				dtMFG = new DateTime(Convert.ToInt32(sYearMfg),
					Convert.ToInt32(sMonthMfg), Math.Min(Convert.ToInt32(sDayMfg),
					DateTime.DaysInMonth(Convert.ToInt32(sYearMfg), Convert.ToInt32(sMonthMfg))));
			}
		}

		private void cmbMonthMfg_TextChanged(object sender, System.EventArgs e) {
			sMonthMfg = "";
			sMFGdate = "";
			cmbMonthMfg.BackColor = System.Drawing.Color.White;
			if (cmbMonthMfg.Items.Contains(cmbMonthMfg.Text)) cmbMonthMfg.SelectedItem = cmbMonthMfg.Text;
		}

		private void cmbYearMfg_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbYearMfg.BackColor = System.Drawing.Color.LightGreen;
			sYearMfg = cmbYearMfg.SelectedItem.ToString();
			bisinput = true;
			// Picking a year moves focus on to the month combo, while month and day return focus
			// to txbBC.
			cmbMonthMfg.Focus();
			makeYMD(sYearMfg, sMonthMfg, sDayMfg, ref sMFGdate);
			if(sYearMfg!="" && sMonthMfg!="" && sDayMfg!="") {
				dtMFG = new DateTime(Convert.ToInt32(sYearMfg),
					Convert.ToInt32(sMonthMfg), Math.Min(Convert.ToInt32(sDayMfg),
					DateTime.DaysInMonth(Convert.ToInt32(sYearMfg), Convert.ToInt32(sMonthMfg))));
			}
		}

		private void cmbYearMfg_TextChanged(object sender, System.EventArgs e) {
			sYearMfg = "";
			sMFGdate = "";
			cmbYearMfg.BackColor = System.Drawing.Color.White;
			if (cmbYearMfg.Items.Contains(cmbYearMfg.Text)) cmbYearMfg.SelectedItem = cmbYearMfg.Text;
		}

		/// <summary>
		/// Builds "MM/DD/YYYY" from the three strings, capping the day at the month's length.
		/// February allows 29 when the year is divisible by 4 and 28 otherwise. Example: year
		/// "2024", month "02", day "31" gives "02/29/2024". If any part is empty, sdate is set to
		/// "".
		/// </summary>
		private void makeYMD(string year, string month, string day, ref string sdate)
		{
			if(year!="" && month!="" && day!="") {
				uint uiyear = Convert.ToUInt32(year);
				uint uiday = Convert.ToUInt32(day);
				// Months "04", "06", "09" and "11" cap at 30. Every other month string, including
				// unpadded ones, caps at 31.
				switch(month) {
				case "02":
					if(uiyear%4 == 0) {
						if(uiday > 29) {
							day = "29";
						}
					} else {
						if(uiday > 28) {
							day = "28";
						}
					}
					break;
				case "04":
				case "06":
				case "09":
				case "11":
					if(uiday > 30) {
						day = "30"; 
					}
					break;
				default:
					if(uiday > 31) {
						day = "31"; 
					}
					break;
				}
			    // The capped day exists only in this string; the caller's day value is left
			    // uncapped.
			    sdate = month + "/" + day + "/" + year;
			}
			else {
				sdate = "";
			}
		}


		//------------------------------------------------------------------------
		// "Comment" Properties
		private void tbComment_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Keys outside this negated character class match it and are swallowed by setting
			// Handled. Backspace, CR and LF fall inside the class, so they still reach the box,
			// and the LF is what the TextChanged handler waits for.
			Regex regex = new Regex("[^\b\n\r -+-./0-9:-@A-Z^_'a-z]");
			if (regex.IsMatch(e.KeyChar.ToString())) {
				e.Handled = true;
			}
		}

		private void tbComment_TextChanged(object sender, System.EventArgs e) {
			int iRcount;
			tbComment.BackColor = System.Drawing.Color.White;
			string sNohyp = tbComment.Text;
			// The comment is taken only when a line feed appears, that is when the user presses
			// Enter. Until then, typing just resets the background.
			iRcount = sNohyp.IndexOf("\n", 0, sNohyp.Length);
			if(iRcount != -1) {
				// The text is cleaned by removechar, upper-cased and written back into the box.
				// sComment holds the same value for Save.
				sNohyp = removechar(sNohyp).ToUpper();
				sComment = sNohyp;
				tbComment.Text = sNohyp;
				if(sNohyp != "") {
					tbComment.BackColor = System.Drawing.Color.LightGreen;
					txbBC.Focus();
				}
				bisinput = true;
			}
		}

		//------------------------------------------------------------------------
		// "Save" Properties
		private void butSave_Click(object sender, System.EventArgs e) {
			// A Customer System value typed into cmbCCchg must equal sCCdat, which is set by
			// selection, before Save proceeds. Otherwise the user is told to press Add and focus
			// returns to that combo.
			if(cmbCCchg.Text != sCCdat) {
				string sMes = "Please click Add button to register input data to the list of Customer System.";
				cmbCCchg.Focus();
				ShowMes(sMes);
				return;
			}
			if(cmbEUN.Text != scmbEUN) {
				string sMes = "Please click Add button to register input data to the list of End User Name.";
				cmbEUN.Focus();
				ShowMes(sMes);
				return;
			}
			// The button stays disabled while the save runs and is re-enabled at the end whether
			// or not drv_login_check passed.
			butSave.Enabled = false;
			//--------------------------------------- 2008/07/25 ----
			if(txbCD.Text != sCDdat) {
				// When a text box differs from its stored field, a CRLF is appended to the box
				// text. The stored fields themselves are not changed here.
				txbCD.Text = txbCD.Text + "\r\n";
			}
			if (txbCG.Text != sCGdat) {
				txbCG.Text = txbCG.Text + "\r\n";
			}
			if (txbCI.Text != sCIdat) {
				txbCI.Text = txbCI.Text + "\r\n";
			}
			//--------------------------------------------------------
			if(drv_login_check()) {
				
				if(pn.chkOD(this.sModel))	sLsn = sSn;

				// The logging serial (sLsn) and internal serial (sISN) depend on the model-id
				// length: 11, 10, 6, 2 or 0. Other lengths leave both as they were.
				if(sModelid.Length == 11) {
					// For an 11-character id with this seven-character prefix, a 10-character
					// serial keeps characters 2 to 9. For example, "AB12345678" gives "12345678",
					// while an 8-character serial is used as is.
					if(sModelid.Substring(0, 7) == "DK32FJ-") {
						sLsn = sSn;
						if(sSn.Length == 10) sISN = sSn.Substring(2, 8);
						else if(sSn.Length == 8) sISN = sSn;
						sLogsn = sISN;
					}
				}
				else
					if(sModelid.Length == 10) {
						// A 10-character id with '-' at index 6 logs the bare serial.
						if(sModelid.Substring(6, 1) == "-") sLsn = sSn;
					}
				else if(sModelid.Length == 6) {
					// A 6-character id prefixes the serial unless sLsn already holds 20
					// characters.
					if(sLsn.Length!=20) sLsn = sModelid + sSn;
					sISN = sSn;
				}
				else if(sModelid.Length == 2) {
					sLsn = sModelid + sSn;
					sISN = sSn;
				}
				else if(sModelid.Length == 0) {
					sLsn = sSn;
					sISN = sSn;
				}
				//---SN2PRDCDNM-------------
				if(s2p.chkMD(sSn)) {
					sLsn = sSn;
					sISN = sSn;
				}
				//------Set Main COMBOITEM data for combo ini ----------------------
				HiUtilityMainForm1.scmbC5 = this.scmbC5;
				//-------------------- for Week ---------------------------------
				HiUtilityMainForm1.sYear = sYear;
				HiUtilityMainForm1.sMonth = sMonth;
				HiUtilityMainForm1.sDay = sDay;
				HiUtilityMainForm1.sWeek = sWeek;
				//-------------------- for Mfg Year -lbx_cmbV Year Restriction--------
				HiUtilityMainForm1.sYearMfg = sYearMfg;
				//-------------------- construct Load time --------
				string sD0,sD1;
				DateTime dtNow = DateTime.Now;
				// The custom format turns '/' and ':' into the current culture's date and time
				// separators. Assuming single-character separators, the fixed offsets pick out
				// month (0), day (3), year (6), hour (11), minute (14) and second (17). The
				// rebuilt string then uses literal '/' and ':' whatever the culture is.
				sD1 = sDatetime = dtNow.ToString("MM/dd/yyyy HH:mm:ss");
				sD0 = sDatetime.Substring(0,2);  //month
				sD1 = sD0 + "/" + sDatetime.Substring(3, 2)    + "/"
							  + sDatetime.Substring(6, 4) + " "
							  + sDatetime.Substring(11, 2) + ":"
							  + sDatetime.Substring(14, 2) + ":"
							  + sDatetime.Substring(17, 2);
				sDatetime = sD1; // Controlling date issue side
				sD1 = "";
				//------------------------------------------------
				//   Construct Disposed PN and Description data ---
				//------------------------------------------------
				setDisp_dlogin();
				sNRerr = "NA";  // 4 char version
				// Append for 2nd reject
				if(rbtn2ndReject.Checked) sCDdat = sCDdat + "(2ND REJECT";

				put_drvdata();
				//-------------------------------------------------------------
				sD1 = "";
				sD1 = tLog.line_drvdata(drv);
				//------------------------------------------------
				//    if uiVIerr==1(VIERR2=="CID") ==> Drive_data
				//    =                            ==> Blb
				//------------------------------------------------
				string spath;
				// First Visual Fail
				if(uiVIerr == 1) {
					ct.Drivedat(sD1);
				} else {
				    spath = HiUtilityMainForm1.sdbfolder + "\\" + sPN;
					//---------- If there is no path, creted path -------------
				    if(!Directory.Exists(spath)) Directory.CreateDirectory(spath);
					if(HiUtilityMainForm1.sEdition == "E")
						ct.comwrite(tLog.line_csv(this.drv), tLog.header_csv());
					ct.serial_log(tLog.serial_log(this.drv), drv.sPN, drv.sLogsn);
					ct.smry_log(tLog.line_smry_log(this.drv), tLog.header_smry_log(this.drv));
					//--Blb ------
					bt.save_serial_blb(this.drv);
					if(HiUtilityMainForm1.sEdition == "S")
						bt.save_smry_blb(this.drv);
				}
				//-----------------------------------
				if (sCGdat != "") 
				{
					// sCGdat is copied into the paste buffer before init_data clears it, so the CG
					// text can be pasted into the next record.
					sCGpaste = sCGdat+"\r\n";
					butCGpaste.Enabled = true;
				}
				init_data();
				bisinput = false;
				txbBC.Focus();
				lblCaution.Text = "Save Completed.";
			}
			butSave.Enabled = true;
		}

		private void setDisp_dlogin() {
			// sVIerr must hold at least three characters, or Substring throws. Only the prefixes
			// "CID", "HDD" and "NFF" set disposition and problem, and any other prefix leaves both
			// fields unchanged.
			string strDispErr = this.sVIerr.Substring(0, 3);
			if(strDispErr == "CID") {
				sDisposition = "DO NOT RETURN TO FABRIKAM STORAGE";
				sProblem = "HANDLING DAMAGE DETECTED";
			}
			else
				if(strDispErr == "HDD") {
					sDisposition = "RETURN TO FABRIKAM STORAGE";
					sProblem = "VISUAL CHECK DETECTED PROBLEM";
				}
			else
				if(strDispErr == "NFF") {
					sDisposition = "DO NOT RETURN TO FABRIKAM STORAGE";
					sProblem = "ALL CHECK PASSED SUCCESSFULLY";
				}
		}

		//------------------------------------------------------------------------
		// Init(functions and Properties)
		//------------------------------------------------------------------------
		private void init_data() {
			// Returns every input control and stored field to its empty state after a successful
			// save. The paste buffer, the year and week fields and the manufacturing year, month
			// and day strings are not cleared here.
			txbModelid.Clear();
			txbSn.Clear();
			txbCsn.Clear();
			txbModelid.BackColor = Color.White;
			txbSn.BackColor = Color.White;
			txbCsn.BackColor = Color.White;
			//-------------------------------
			cmbCA.Text = "";
			cmbCB.Text = "";
			cmbCC.Text = "";
			cmbCD.Text = "";
			cmbCE.Text = "";
			cmbCF.Text = "";
			//--------------------------------
			cmbCAd.Text = "";
			cmbCBd.Text = "";
			cmbCCd.Text = "";
			cmbCDd.Text = "";
			cmbCEd.Text = "";
			cmbCFd.Text = "";
			//--------------------------------
			cmbCCchg.Text = "";
			//--------------------------------
			cmbCH.Text = "";
			//--------------------------------
			rbtn2ndReject.Checked = false;
			rbtn2ndRejectNO.Checked = false;
			reset_cmb();
			init_cmb();
			txbCG.Clear();
			txbCI.Clear();
			tbComment.Clear();
			txbCCchg.Clear();
			txbCD.Clear();
			lblDmodel.Text = "";
			lblDmodel.BackColor = Color.White;
			sModelid = "";
			sModel = "";
			sSn = "";
			sCsn= "";
			sISN = "";
			sLogsn = "";
			// -1 marks that no port is selected.
			iport = -1;
			//---------------------------------
			sCAdat = "";
			sCBdat = "";
			sCCdat = "";
			sCDdat = "";
			sCEdat = "";
			sCFdat = "";
			sCGdat = "";
			sCIdat = "";


			//----------------------------------
			sVIerr = "";
			sNRerr = "";
			uiVIerr = 0;
			sComment = "";
			//----------------------------------
			sCPN = "";
			sLsn = "";
			//----------------
			sPN = "";
			sDPN = "";
			//------------------------------------
			sMFGdate = "";
			//------------------------------------
			lblLBL.Text = "";
			//-------------------------------
			lblDPN.Text = "";
			lblDPN.BackColor = Color.White;
			//----------------------------------------------------------------------
			txbBC.Clear();
			//----------------------------------------------------------------------
			bMndCsn = false;
			cmbC5.Text = "";
			// Setting the text to "" first ensures that restoring scmbC5ini raises TextChanged
			// even if the combo already showed that text. That handler clears scmbC5.
			cmbC5.Text = scmbC5ini;
		}

		/// <summary>
		/// Loads the codes into the combo and numbered descriptions into the list box. The format
		/// "{0,2:00 }" pads the 1-based index to two digits plus a space, so the first description
		/// "X" becomes "01 X". Both controls are enabled even when either array is null, and the
		/// return value reports whether anything was loaded.
		/// </summary>
		private bool init_lbx_cmbVisual(ComboBox cmb, ListBox lbx,
												 string[] scode,
												 string[] sdcrp) {
			bool bInit = false;
			string sitem = "";
			if(scode != null && sdcrp != null) {
				cmb.Items.AddRange(scode);
				//----- Visual display data update ----------
				for(int i = 0; i < sdcrp.Length; i++) {
					sitem = String.Format("{0,2:00 }", (i + 1)) + sdcrp[i];
					lbx.Items.Add(sitem);
				}
				bInit = true;
			}
			cmb.Enabled = true;
			lbx.Enabled = true;
			return bInit;
		}
		//------------------------------------------------------------------------
		// cmbCX : "CX"
		//------------------------------------------------------------------------
		private string cmbCX_SelIdxChgd(ComboBox cmb, ComboBox cmbd) {
			cmbd.SelectedIndex = cmb.SelectedIndex;
			cmbd.BackColor = Color.LightGreen;
			//------------------------------------
			cmb.Enabled = false;
			cmb.Enabled = true;
			//------------------------------------
			bisinput = true;
			return lblLBL.Text = cmbd.SelectedItem.ToString();
		}
		//------------------------------------------------------------------------
		// ComboBox_X(detail) top equalize  top Char of ComboBox_X
		//------------------------------------------------------------------------
		private void cmbCXd_SelIdxChgd(ComboBox cmb, ComboBox cmbd, ref string scxdat) {
			// Stores the chosen detail text in the caller's field, passed by ref, so each detail
			// combo updates its own sCXdat.
			scxdat = cmbd.SelectedItem.ToString();
			//-----------------------------
			cmbd.BackColor = Color.LightGreen;
			//-----------------------------
			cmbd.Enabled = false;
			cmbd.Enabled = true;
			//-----------------------------
			bisinput = true;
			lblCaution.Text = "";  // clear
			txbBC.Focus();
		}
		//------------------------------------------------------------------------
		// TextChanged : "CX"
		//------------------------------------------------------------------------
		private void cmbCX_TxtChgd(ComboBox cmb) {
			// Selecting by the upper-cased text lets a lower-case entry match an upper-case code
			// in any of the six code combos. The cmb argument only has its background reset.
			string sup = cmb.Text.ToUpper();
			//--------------------
			cmb.BackColor = Color.White;
			//-----------------
			cmbCA.SelectedItem = sup;
			cmbCB.SelectedItem = sup;
			cmbCC.SelectedItem = sup;
			cmbCD.SelectedItem = sup;
			cmbCE.SelectedItem = sup;
			cmbCF.SelectedItem = sup;
		}
		//------- SELECTEDINDECX Changed ----------------------
		private bool init_cmbCX(ComboBox cmb, ComboBox cmbd, Label lbltag,
										string[] scode, string[] sdcrp,
										string stag, uint uimode) {
			bool bInit = false;
			if(scode != null && sdcrp != null) {
				cmb.Items.AddRange(scode);
				cmbd.Items.AddRange(sdcrp);
				bInit = true;
			}
			// Only bit 0 of uimode matters. For example, 3 shows and enables the pair and its tag,
			// while 2 hides them. The tag text is set in either case.
			bool bmode = Convert.ToBoolean(uimode & 0x01);
			cmb.Enabled = bmode;
			cmb.Visible = bmode;
			cmbd.Enabled = bmode;
			cmbd.Visible = bmode;
			lbltag.Text = stag;
			lbltag.Visible = bmode;
			return bInit;
		}
		//------------------------------------------------------------------------
		//	  "CX" 
		//------------------------------------------------------------------------
		private void cmbCA_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCX_SelIdxChgd(cmbCA, cmbCAd);
		}

		private void cmbCAd_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCXd_SelIdxChgd(cmbCA, cmbCAd, ref sCAdat);
		}

		private void cmbCA_TextChanged(object sender, System.EventArgs e) {
		}

		private void cmbCAd_TextChanged(object sender, System.EventArgs e) {
			// Editing the detail text drops the stored value until a list item is chosen again.
			sCAdat = "";
			cmbt.cmbCXd_TxtChgd(cmbCAd);
		}
		private void cmbCB_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCX_SelIdxChgd(cmbCB, cmbCBd);
		}

		private void cmbCBd_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCXd_SelIdxChgd(cmbCB, cmbCBd, ref sCBdat);
		}

		private void cmbCB_TextChanged(object sender, System.EventArgs e) {
		}

		private void cmbCBd_TextChanged(object sender, System.EventArgs e) {
			sCBdat = "";
			cmbt.cmbCXd_TxtChgd(cmbCBd);
		}

		private void cmbCC_SelectedIndexChanged(object sender, System.EventArgs e) {
			sCCdat = cmbCX_SelIdxChgd(cmbCC, cmbCCd);
		}

		private void cmbCCd_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCXd_SelIdxChgd(cmbCC, cmbCCd, ref sCCdat);
		}

		private void cmbCC_TextChanged(object sender, System.EventArgs e) {
		}

		private void cmbCCd_TextChanged(object sender, System.EventArgs e) {
			sCCdat = "";
			cmbt.cmbCXd_TxtChgd(cmbCCd);
		}

		private void cmbCAd_KeyPress(object sender, KeyPressEventArgs e) {
			//------------------------------------------ 2008/07/23 for "/"----
			Regex regex = new Regex("[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
			if (regex.IsMatch(e.KeyChar.ToString())) {
				e.Handled = true;
			}
		}
		
		private void cmbCBd_KeyPress(object sender, KeyPressEventArgs e) {
			Regex regex = new Regex("[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
			if (regex.IsMatch(e.KeyChar.ToString())) {
				e.Handled = true;
			}
		}
		private void cmbCCd_KeyPress(object sender, KeyPressEventArgs e) {
			//------------------------------------------ 2008/08/08 10digit----
			Regex regex = new Regex("[^\b\r -+-./0-9:-@A-Z^_'a-z]");
			if (regex.IsMatch(e.KeyChar.ToString())) {
				e.Handled = true;
			}
		}
		private void cmbCDd_KeyPress(object sender, KeyPressEventArgs e) {
			//------------------------------------------ 2008/07/23 for "/"----
			Regex regex = new Regex("[^\b\r -+-./0-9:-@A-Z^_'a-z]");
			if (regex.IsMatch(e.KeyChar.ToString())) {
				e.Handled = true;
			}
		}
		private void cmbCD_SelectedIndexChanged(object sender, System.EventArgs e) {
			sCDdat = cmbCX_SelIdxChgd(cmbCD, cmbCDd);
		}

		private void cmbCDd_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCXd_SelIdxChgd(cmbCD, cmbCDd, ref sCDdat);
		}

		private void cmbCD_TextChanged(object sender, System.EventArgs e) {
		}

		private void cmbCDd_TextChanged(object sender, System.EventArgs e) {
			sCDdat = "";
			cmbt.cmbCXd_TxtChgd(cmbCDd);
		}

		private void cmbCE_SelectedIndexChanged(object sender, System.EventArgs e) {
			sCEdat = cmbCX_SelIdxChgd(cmbCE, cmbCEd);
		}

		private void cmbCEd_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCXd_SelIdxChgd(cmbCE, cmbCEd, ref sCEdat);
		}

		private void cmbCE_TextChanged(object sender, System.EventArgs e) {
		}

		private void cmbCEd_TextChanged(object sender, System.EventArgs e) {
			sCEdat = "";
			cmbt.cmbCXd_TxtChgd(cmbCEd);
		}

		private void cmbCF_SelectedIndexChanged(object sender, System.EventArgs e) {
			sCFdat = cmbCX_SelIdxChgd(cmbCF, cmbCFd);
		}

		private void cmbCFd_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbCXd_SelIdxChgd(cmbCF, cmbCFd, ref sCFdat);
		}

		private void cmbCF_TextChanged(object sender, System.EventArgs e) {
		}

		private void cmbCFd_TextChanged(object sender, System.EventArgs e) {
			sCFdat = "";
			cmbt.cmbCXd_TxtChgd(cmbCFd);
		}
		//------------------------------------------------------------------------
		// "Visual" Properties
		//------------------------------------------------------------------------
		private void lbxVisual_SelectedIndexChanged(object sender, System.EventArgs e) {
			// j ends as the index of the selected item with the highest weight, or 0 when nothing
			// is selected.
			int i=0, j=0;
			uint maxweight=0;
			//--------------------------------------------------
			// if 1st item(No Fail) is selected, 
			// other check item is cleared.
			//------------Because of UFAL --------------------
			if (lbxVisual.GetSelected(0) && bNffstatus==false && lbxVisual.SelectedItems.Count > 1)
            {
				lbxVisual.ClearSelected();
				lbxVisual.BackColor = Color.White;
				lbxVisual.SetSelected(0, true);
			}
			else
				if (bNffstatus && lbxVisual.SelectedItems.Count > 1)
				{	//If status is NFF exec check item and 1st
					//be clear.
					lbxVisual.SetSelected(0, false);
				}
			//-------------------------------- 28 Nov. 2007 ------------------------
			bNffstatus = lbxVisual.GetSelected(0);
			// Each item owns a weight mask in uiVIerr, which is set when the item is selected and
			// cleared when it is not. For example, with weights 1, 2 and 4, selecting items 1 and
			// 2 gives 6. Only the first item's weight alone gives the value 1 that Save checks.
			for(i=0; i<lbxVisual.Items.Count; i++) {
				if (lbxVisual.GetSelected(i)) 
					uiVIerr |= HiUtilityMainForm1.uiVIweight[i];
				else uiVIerr &= ~HiUtilityMainForm1.uiVIweight[i];
			}
			//-------------------------------- 28 Nov. 2007 ------------------------
			if (uiVIerr > 0) butInput.Enabled = true;
			else butInput.Enabled = false;

			// To know Worse case in selection
			for(i=0; i<lbxVisual.Items.Count; i++) {
				if (lbxVisual.GetSelected(i) == true && maxweight < HiUtilityMainForm1.uiVIweight[i]) {
					maxweight = HiUtilityMainForm1.uiVIweight[i];
					j = i;
				}
				//------ Controls Mfg issues, JP-Field Use--------------------------
				if (lbxVisual.GetSelected(0)) {    // Only 1st Item of Visual-List---
					cmbYearMfg.Enabled = false;
					cmbMonthMfg.Enabled = false;
					cmbDayMfg.Enabled = false;
					lblMFGdate.Enabled = false;
					lblMFGdate2.Enabled = false;
				}
				else {
					cmbYearMfg.Enabled = true;
					cmbMonthMfg.Enabled = true;
					cmbDayMfg.Enabled = true;
					lblMFGdate.Enabled = true;
					lblMFGdate2.Enabled = true;
				}
				//-------------------------------------------------------------------
			}
			// When nothing is selected, j is 0, so the first item's description and codes are
			// still taken into sVIerr, sErrFAL1 and sErrOAT.
			sVIerr = HiUtilityMainForm1.sVIdcrp[j];
			sErrFAL1 = HiUtilityMainForm1.uiVIfa1err[j].ToString();
			sErrOAT = HiUtilityMainForm1.uiVIoaterr[j].ToString();
			lblVI.Text = sErrFAL1;
			bisinput = true;
			txbBC.Focus();
			if (lbxVisual.SelectedItems.Count > 0) {
				lbxVisual.BackColor = Color.LightGreen;
			}
			else {
				lbxVisual.BackColor = Color.White;
				//------ Controls Mfg issues
				cmbYearMfg.Enabled = false;
				cmbMonthMfg.Enabled = false;
				cmbDayMfg.Enabled = false;
				lblMFGdate.Enabled = false;
				lblMFGdate2.Enabled = false;
				//-------------------------
			}
			lblCaution.Text = "";  // clear lblCaution.Textmessages
		} //lbxVisual_SelectedIndexChanged

		private void cmbVisual_SelectedIndexChanged(object sender, System.EventArgs e) {
			cmbVIDNR_SelIdxChgd(cmbVisual, lbxVisual);
		}

		private void cmbVIDNR_SelIdxChgd(ComboBox cmb, ListBox lbx) {
			// Each pick in the code combo toggles the matching list item, so choosing the same
			// code twice deselects it again.
			if(lbx.GetSelected(cmb.SelectedIndex) == false) {
				lbx.SetSelected(cmb.SelectedIndex, true);
			}
			else {
				lbx.SetSelected(cmb.SelectedIndex, false);
			}
			// Selecting all and replacing it with "" empties the combo's edit text after its value
			// is copied to lblLBL.
			cmb.SelectAll();
			lblLBL.Text = cmb.SelectedText;
			cmb.SelectedText = "";
		}

		private void cmbVisual_TextChanged(object sender, System.EventArgs e) {
			cmbVIDNR_TxtChgd(cmbVisual);
		}

		private void cmbVIDNR_TxtChgd(ComboBox cmb) {
			string sup = cmb.Text.ToUpper();
			// A typed code that matches an item in upper case selects it. That raises
			// SelectedIndexChanged, which toggles the visual list.
			if (cmb.Items.Contains(sup)) cmb.SelectedItem = sup;
		}

		private void cmbItemsAddNum(ComboBox cmb, string[] sdim) {
			string sdim0 = "";
			for(int i = 0; i < sdim.Length; i++) {
				// Uses the same "01 "-style numbering as init_lbx_cmbVisual.
				sdim0 = String.Format("{0,2:00 }", (i + 1)) + sdim[i];
				cmb.Items.Add(sdim0);
			}
		}

		//------------------------------------------------------------------------
		// New Failure Code ComboBox
		//--------------------- 08Dec2007----------------------------------------
		private void cmbC5_KeyPress(object sender, KeyPressEventArgs e) {
			Regex regex = new Regex("[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
			if (regex.IsMatch(e.KeyChar.ToString())) {
				e.Handled = true;
			}
		}

		private void cmbC5_TextChanged(object sender, EventArgs e) {
			scmbC5 = "";
			cmbt.cmbCXd_TxtChgd(cmbC5);
		}

		private void cmbC5_SelectedIndexChanged(object sender, EventArgs e) {
			cmbC5.BackColor = Color.LightGreen;
			scmbC5 = cmbC5.SelectedItem.ToString();
			//--------------------------------------------------------------
			if (scmbC5 == "ORT" || scmbC5 == "OQA" || scmbC5  == "QC_TRIAL") { // for ODD Serial No.
				bModelLabel = false;
			}
			else {                // for others
				bModelLabel = true;
			}
			//---------------------------------
			// This part is about listing 2nd reject disposition.
			//---------------------------------
			cmbCH.Items.Clear();
			if (scmbC5 == "ORT" || scmbC5 == "OQA" || scmbC5  == "QC_TRIAL") {
				cmbItemsAddNum(cmbCH, sCHitem2);
				cmbCAd.Text = "";
				cmbCBd.Text = "";
				// The detail texts are cleared before sCAdat and sCBdat are set. Their TextChanged
				// handlers empty those fields, so the "NA" values have to come afterwards.
				sCAdat = "";
				sCBdat = "NA";
				// The CA and CB controls are changed only when their mode is nonzero. The CB combo
				// is disabled for every category except the final else branch.
				if (HiUtilityMainForm1.uiCAmode != 0) {
					cmbCAd.Enabled = true;
					cmbCAd.Visible = true;
					lblCAtag.Enabled = true;
					lblCAtag.Visible = true;
				}
				if (HiUtilityMainForm1.uiCBmode != 0) {
					cmbCBd.Enabled = false;
					lblCBtag.Enabled = false;
				}
				//--------- 2008/07/01 for EUN item display ----------------
				scmbEUN = "";
				cmbEUN.Text = "";
				cmbEUN.Visible = false;
				cmbEUN.Enabled = false;
				butEUNadd.Visible = false;
				butEUNadd.Enabled = false;
				lblEUN.Visible = false;
				//----------------------------------------------------------
				//--------- 2008/07/04 for FIR item display ----------------
				cmbFIR.Text = "";
				cmbFIR.Visible = false;
				cmbFIR.Enabled = false;
				lblFIR.Visible = false;
				lblFIR.Enabled = false;
				//----------------------------------------------------------

			}
			else if (scmbC5 == "QUALIFICATION" || scmbC5 == "OTHER")
			{
				cmbItemsAddNum(cmbCH, sCHitem2);
				cmbCAd.Text = "";
				cmbCBd.Text = "";
				// Both details are preset to "NA" here, and CA stays visible but disabled.
				sCAdat = "NA";
				sCBdat = "NA";
				if (HiUtilityMainForm1.uiCAmode != 0) {
					cmbCAd.Enabled = false;
					cmbCAd.Visible = true;
					lblCAtag.Enabled = false;
					lblCAtag.Visible = true;
				}
				if (HiUtilityMainForm1.uiCBmode != 0) {
					cmbCBd.Enabled = false;
					lblCBtag.Enabled = false;
				}
				//--------- 2008/07/01 for EUN item display ----------------
				scmbEUN = "";
				cmbEUN.Text = "";
				cmbEUN.Visible = false;
				cmbEUN.Enabled = false;
				butEUNadd.Visible = false;
				butEUNadd.Enabled = false;
				lblEUN.Visible = false;
				//----------------------------------------------------------
				//--------- 2008/07/04 for FIR item display ----------------
				cmbFIR.Text = "";
				cmbFIR.Visible = false;
				cmbFIR.Enabled = false;
				lblFIR.Visible = false;
				lblFIR.Enabled = false;
				//----------------------------------------------------------
			}
			else if (scmbC5 == "FIELD")
			{
				cmbItemsAddNum(cmbCH, sCHitem);
				cmbCAd.Text = "";
				cmbCBd.Text = "";
				sCAdat = "";
				sCBdat = "NA";
				if (HiUtilityMainForm1.uiCAmode != 0) {
					cmbCAd.Enabled = false;
					cmbCAd.Visible = false;
					lblCAtag.Enabled = false;
					lblCAtag.Visible = false;
				}
				if (HiUtilityMainForm1.uiCBmode != 0) {
					cmbCBd.Enabled = false;
					lblCBtag.Enabled = false;
				}
				//--------- 2008/07/04 for EUN item display ----------------
				scmbEUN = "";
				cmbEUN.Text = "";
				cmbEUN.Visible = true;
				cmbEUN.Enabled = true;
				butEUNadd.Visible = true;
				butEUNadd.Enabled = true;
				lblEUN.Visible = true;
				//----------------------------------------------------------
				//--------- 2008/07/04 for FIR item display ----------------
				sCBdat = "";
				cmbFIR.Text = "";
				cmbFIR.Enabled = true;
				cmbFIR.Visible = true;
				lblFIR.Enabled = true;
				lblFIR.Visible = true;
				//----------------------------------------------------------
			}
			else
			{
				cmbItemsAddNum(cmbCH, sCHitem2);
				cmbCAd.Text = "";
				cmbCBd.Text = "";
				sCAdat = "";
				sCBdat = "";
				if (HiUtilityMainForm1.uiCAmode != 0) {
					cmbCAd.Enabled = true;
					cmbCAd.Visible = true;
					lblCAtag.Enabled = true;
					lblCAtag.Visible = true;
				}
				if (HiUtilityMainForm1.uiCBmode != 0) {
					cmbCBd.Enabled = true;
					lblCBtag.Enabled = true;
				}
				//--------- 2008/07/01 for EUN item display ----------------
				scmbEUN = "";
				cmbEUN.Text = "";
				cmbEUN.Visible = false;
				cmbEUN.Enabled = false;
				butEUNadd.Visible = false;
				butEUNadd.Enabled = false;
				lblEUN.Visible = false;
				//----------------------------------------------------------
				//--------- 2008/07/04 for FIR item display ----------------
				sCBdat = "";
				cmbFIR.Text = "";
				cmbFIR.Visible = false;
				cmbFIR.Enabled = false;
				lblFIR.Visible = false;
				lblFIR.Enabled = false;
				//----------------------------------------------------------
			}
			//---------------------------------
			cmbCH.Text = "";
			// Changing the category also discards any comment already taken, though the comment
			// box text stays.
			sComment = "";
			//-------
			bisinput = true;
			lblCaution.Text = "";  // clear
			txbBC.Focus();
		}		
	}
}
