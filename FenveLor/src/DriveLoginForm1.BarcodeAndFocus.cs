/*
 * Drives data entry on the drive login form. A scanner box routes each scanned code into the
 * form's combo boxes, and when the scan completes a serial number that has saved analysis data, it
 * refills the form from that data. Text boxes show typed text but store it in a backing string
 * such as sCDdat only when a line break or Tab arrives, and combo picks store theirs through
 * SelectedIndexChanged. drv_login_check reads those backing strings and the date values before a
 * save, so a field that was typed but never committed still counts as empty. Ctrl shortcuts for
 * moving focus, copying, pasting and undoing share the focus helpers ChkFocus and SelectCtrl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;


namespace FenveLor
{
	public partial class DriveLoginForm1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static initializers take the values HiUtilityMainForm1 holds when this class is first
		/// initialized; later assignments on either side are not seen by the other.
		/// </summary>
		public static string		sCsn     = HiUtilityMainForm1.sCsn;
		public static ulong         ulvistatus = HiUtilityMainForm1.ulVistatus;

		/// <summary>
		/// Default item lists for the choice boxes; sCCitem and sEUNitem are passed by ref to
		/// cmbt.save_add_cmbdata, so that call may replace the array itself.
		/// </summary>
		private static string[]	sCCitem  = {"XXXX-YYY","NO DATA"};
		private static string[]	sEUNitem = {"NO DATA"};
		private static string[]	sFIRitem = {"IFIR","FIR<=90D","FIR>90D","UNKNOWN"};
		private static string[]	sDOAitem = {"DOA","NON DOA","UNKNOWN"};
		/// <summary>
		/// Failed-at categories; the scanner handler and drv_login_check compare against several of
		/// these exact strings, such as FIELD and ORT, so the spelling has to stay in step.
		/// </summary>
		private static string[]	sC5item = {"LINE","FIELD","RECEIVING INSPECTION","QUALIFICATION","PILOT RUN","ORT","OQA","QC_TRIAL","OTHER"};
		/// <summary>
		/// These start as empty arrays rather than null, so their Length is 0 until they are
		/// filled.
		/// </summary>
		private static string[] sCSNkey  = new string[0];
		private static string[] sDrvPN   = new string[0];
		private static string[] sModelType  = new string[0];


        /// <summary>
        /// Checks the committed values in a fixed order and stops at the first gap: it shows the
        /// message, moves focus to the control that needs fixing and returns false. Only when every
        /// check passes does it focus butSave and return true. Because the checks run in order, a
        /// form with several gaps reports just the first one, and the next call reports the next
        /// one.
        /// </summary>
        private bool drv_login_check()
        {
            bool brtn = false;
            string sm = "";

			// Only the exact mode string "Nomal" gets the full check list; any other sUtiltiyType
			// checks just the model and serial and fills in a default visual result.
			if(HiUtilityMainForm1.sUtiltiyType=="Nomal"){
                // The model is required only when bModelLabel is set; an empty sModel passes
                // otherwise.
                if (sModel == "" && bModelLabel)
                {
    				sm = "Please input Customer S/N or Model Type";
    				txbBC.Focus();
    				ShowMes(sm);
				}
				else if( sSn == ""){
					sm = "Please input Serial Number";
					txbBC.Focus();
					ShowMes(sm);
				}else if( !rbtn2ndReject.Checked && !rbtn2ndRejectNO.Checked ){
					sm = "Please select Multipul Time Failure radio button.";
					gr2ndReject.Focus();
					ShowMes(sm);
				}else if( uiVIerr == 0){
					sm = "Please select Visual Inspection Result";
					lbxVisual.Focus();
					ShowMes(sm);
				}else if( lbxVisual.GetSelected(0)==false && sMFGdate == ""){
				sm = "Please input HDD Mfg.Date";
				    cmbMonthMfg.Focus();
				    ShowMes(sm);
				}else if( (dtMFG.Subtract(DateTime.Now)).TotalSeconds > 0){
					sm = "Please check HDD Mfg.Date";
					cmbMonthMfg.Focus();
					ShowMes(sm);
				}else if( scmbC5=="" ){
					sm = "Please input Failed at";
					cmbC5.Focus();
					ShowMes(sm);
				}else if( sYear == "" ){
				    sm = "Please input Fail Date";
				    cmbYear.Focus();
				    ShowMes(sm);
				}else if( sMonth == "" ){
					sm = "Please input Fail Date";
					cmbMonth.Focus();
					ShowMes(sm);
				}else if( sDay  == "" ){
					sm = "Please input Fail Date";
					cmbDay.Focus();
					ShowMes(sm);
				}else if( sWeek  == "" ){
					sm = "Please input Fail Week";
					cmbWeek.Focus();
					ShowMes(sm);
				}else if( (dtFAIL.Subtract(DateTime.Now)).TotalSeconds >0 ){
					sm = "Please check Fail.Date";
					cmbMonth.Focus();
					ShowMes(sm);
				}else if( (dtMFG.Subtract(dtFAIL)).TotalSeconds > 0 ){
					sm = "Please check Fail.Date";
					cmbMonth.Focus();
					ShowMes(sm);
				}else if( HiUtilityMainForm1.uiCAmode>1 && sCAdat=="" && scmbC5 != "FIELD" ){
					sm = "Please input Failing Station";
					cmbCAd.Focus();
					ShowMes(sm);
				}else if( HiUtilityMainForm1.uiCBmode>1 && sCBdat=="" && scmbC5 != "FIELD"){
					sm = "Please input Failing Line No";
					cmbCBd.Focus();
					ShowMes(sm);
				}else if( sCCdat==""){
					sm = "Please input Customer System";
					cmbCCchg.Focus();
					ShowMes(sm);
				}else if( sComment=="" ){
					sm = "Please input Customer Error Symptom";
					cmbCH.Focus();
					ShowMes(sm);
				}else if( HiUtilityMainForm1.uiCDmode>1 && sCDdat=="" ){
					sm = "Please input Customer Error Description";
					txbCD.Focus();
					ShowMes(sm);
				}else{
				    butSave.Focus();
				    brtn = true;
				}
			}else{
				if (sModel == "" && bModelLabel) {
				    sm = "Please input Customer S/N or Model Type";
				    txbBC.Focus();
				    ShowMes(sm);
				} else if( sSn == ""){
					sm = "Please input Serial Number";
					txbBC.Focus();
					ShowMes(sm);
				} else {
					// When no visual result was chosen, the first list item is selected so that
					// the save has a value, and the check still passes.
					if( uiVIerr == 0){
						lbxVisual.SelectedIndex=0;
					}
					butSave.Focus();
					brtn=true;
				}
			}
            return brtn;
		}

		/// <summary>
		/// The message appears twice: in lblCaution, where it stays on the form, and in the
		/// Mes.Warning popup. Handlers that accept a valid value clear lblCaution again.
		/// </summary>
		private void ShowMes(string sMessage)
		{
			lblCaution.Text = sMessage;
			Mes.Warning(sMessage);
		}

        /// <summary>
        /// Runs on every change to the scanner box but acts only once the text holds a Tab or line
        /// break, which ends a scan or an Enter; all other keystrokes return at once. The cleaned,
        /// upper-cased code is then tried against the short-code combos, the symptom barcodes, the
        /// 2D barcode parser and the serial, customer S/N and model inputs. After that the box is
        /// cleared for the next scan.
        /// </summary>
        private void txbBC_TextChanged(object sender, System.EventArgs e)
        {
            string strText;

            strText = txbBC.Text;
            // The Tab is taken to be the last character and is dropped: "ABC\t" becomes "ABC".
            if (strText.IndexOf("\t", 0, txbBC.Text.Length) != -1)
            {
                strText = strText.Substring(0, strText.Length - 1);
            }
            else if (strText.IndexOf("\n", 0, txbBC.Text.Length) != -1)
            {
                // Likewise, the Enter (CR LF on Windows, LF under Mono) is assumed to be at the
                // end and is cut: "ABC\r\n" becomes "ABC".
                strText = strText.TrimEnd('\r', '\n');
            }
            else { return; }
            // Any finished scan clears the previous warning.
            lblCaution.Text = "";
            strText = strText.ToUpper();
            // A scan equal to an item of one of these combos selects that item; only the first
            // combo holding the text is set, checked in this order.
            if (cmbCA.Items.Contains(strText))
            {
                cmbCA.SelectedItem = strText;
                txbBC.Clear();
            }
            else if (cmbCB.Items.Contains(strText))
            {
                cmbCB.SelectedItem = strText;
                txbBC.Clear();
            }
            else if (cmbCC.Items.Contains(strText))
            {
                cmbCC.SelectedItem = strText;
                txbBC.Clear();
            }
            else if (cmbCD.Items.Contains(strText))
            {
                cmbCD.SelectedItem = strText;
                txbBC.Clear();
            }
            else if (cmbCE.Items.Contains(strText))
            {
                cmbCE.SelectedItem = strText;
                txbBC.Clear();
            }
            else if (cmbCF.Items.Contains(strText))
            {
                cmbCF.SelectedItem = strText;
                txbBC.Clear();
            }
            else if (cmbVisual.Items.Contains(strText))
            {
                cmbVisual.SelectedItem = strText;
                txbBC.Clear();
            }
            // Symptom barcodes are tried for every scan, whether or not a combo above matched.
            cmbCHitemcontain(strText);

            // Codes shorter than 9 characters never reach the 2D parser; the one-argument MS2D
            // call decides whether the text is parsed as one.
            if (strText.Length >= 9 && bc.MS2D(strText))
            {
                bc.MS2D(strText, ref sSn, ref sLogsn, ref sModel, ref sDPN, ref sCPN, ref sCsn, ref sMFGdate);
                // When the code yields no model, the model is looked up from sCPN, and if that
                // fails registerUserDPN is tried. After each lookup that finds a model, the code
                // is parsed again with an overload that leaves out sModel.
                if (sModel == "")
                {
                    ud.getDpnModel(sCPN, ref sDPN, ref sModel);
                    if (sModel != "")
                    {
                        bc.MS2D(strText, ref sSn, ref sLogsn, ref sDPN, ref sCPN, ref sCsn, ref sMFGdate);
                    }
                }
                if (sModel == "")
                {
                    registerUserDPN(strText, sCPN);
                    if (sModel != "")
                    { bc.MS2D(strText, ref sSn, ref sLogsn, ref sDPN, ref sCPN, ref sCsn, ref sMFGdate); }
                }
                // The part number is looked up from the model, and the parsed serial and DPN are
                // then fed into the serial and customer S/N inputs.
                pn.getPN(sModel, ref sPN);
                input_Sn(sSn);
                input_Csn(sDPN);
            }

            // These three inputs also always see the raw scan, so a plain serial or customer S/N
            // scan works without the 2D path.
            input_Csn(strText);
            input_Modelid(strText);
            input_Sn(strText);
            // bSerialComp is reset at once, so the saved data is loaded a single time per
            // completed serial.
            if (bSerialComp)
            {
                bSerialComp = false;
                Console.WriteLine("Serial Number Input... File Read Start...");
                // A null result means there is no saved data for this serial, and the form is left
                // as it is.
                string[] inp = FALabDataLoad.LoadTextData(sSn);
                if (inp != null)
                {
                    // Fields are blanked first, so values from a previous drive do not survive
                    // where the saved data is empty.
                    cmbC5.Text = "";
                    cmbDay.Text = "";
                    cmbYear.Text = "";
                    cmbWeek.Text = "";
                    cmbEUN.Text = "";
                    cmbFIR.Text = "";
                    cmbCAd.Text = "";
                    cmbCBd.Text = "";
                    cmbCCchg.Text = "";
                    cmbCH.Text = "";
                    txbCD.Text = "";
                    txbCG.Text = "";
                    txbCI.Text = "";
                    lbxVisual.SelectedIndex = 0;

                    //解析データで選択
                    if (inp[(int)FALabDataLoad.Idx_FailedAt] != "")
                    {
                        cmbC5.Text = inp[(int)FALabDataLoad.Idx_FailedAt];
                        // The handler is called directly only when the text matched a list item,
                        // so the backing field, colour and focus are set as for a manual pick;
                        // text that matches no item is shown but not passed to the handler.
                        if (cmbC5.SelectedIndex != -1) { cmbC5_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    if (inp[(int)FALabDataLoad.Idx_FailDateMM] != "")
                    {
                        // PadLeft does the zero filling, because the numeric format part has no
                        // effect on a string argument and the width only pads with spaces: "3"
                        // becomes "03", and "12" stays as it is.
                        cmbMonth.SelectedValue = string.Format("{0,2:00}", inp[(int)FALabDataLoad.Idx_FailDateMM].PadLeft(2, '0'));
                        if (cmbMonth.SelectedIndex != -1) { cmbMonth_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    if (inp[(int)FALabDataLoad.Idx_FailDateDD] != "")
                    {
                        cmbDay.Text = string.Format("{0,2:00}", inp[(int)FALabDataLoad.Idx_FailDateDD].PadLeft(2, '0'));
                        if (cmbDay.SelectedIndex != -1) { cmbDay_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    if (inp[(int)FALabDataLoad.Idx_FailDateYYYY] != "")
                    {
                        // The year is padded to four digits the same way, so "24" would become
                        // "0024".
                        cmbYear.Text = string.Format("{0,4:00}", inp[(int)FALabDataLoad.Idx_FailDateYYYY].PadLeft(4, '0'));
                        if (cmbYear.SelectedIndex != -1) { cmbYear_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    if (inp[(int)FALabDataLoad.Idx_FailDateWW] != "")
                    {
                        cmbWeek.Text = string.Format("{0,2:00}", inp[(int)FALabDataLoad.Idx_FailDateWW].PadLeft(2, '0'));
                        if (cmbWeek.SelectedIndex != -1) { cmbWeek_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    // Where the failure happened decides which controls take the end user name and
                    // FIR columns. FIELD uses cmbEUN and cmbFIR; LINE, RECEIVING INSPECTION and
                    // PILOT RUN put the same two columns into cmbCAd and cmbCBd; ORT, OQA and
                    // QC_TRIAL fill only cmbCAd; any other place fills neither.
                    if (cmbC5.Text == "FIELD")
                    {
                        if (inp[(int)FALabDataLoad.Idx_EndUserName] != "")
                        {
                            cmbEUN.Text = inp[(int)FALabDataLoad.Idx_EndUserName];
                            if (cmbEUN.SelectedIndex != -1) { cmbEUN_SelectedIndexChanged("", System.EventArgs.Empty); }
                        }
                        if (inp[(int)FALabDataLoad.Idx_FIR_IFIR] != "")
                        {
                            cmbFIR.Text = inp[(int)FALabDataLoad.Idx_FIR_IFIR];
                            if (cmbFIR.SelectedIndex != -1) { cmbFIR_SelectedIndexChanged("", System.EventArgs.Empty); }
                        }
                    }
                    else if (cmbC5.Text == "LINE" || cmbC5.Text == "RECEIVING INSPECTION" || cmbC5.Text == "PILOT RUN")
                    {
                        if (inp[(int)FALabDataLoad.Idx_EndUserName] != "")
                        {
                            cmbCAd.Text = inp[(int)FALabDataLoad.Idx_EndUserName];
                            if (cmbCAd.SelectedIndex != -1) { cmbCAd_SelectedIndexChanged("", System.EventArgs.Empty); }
                        }
                        if (inp[(int)FALabDataLoad.Idx_FIR_IFIR] != "")
                        {
                            cmbCBd.Text = inp[(int)FALabDataLoad.Idx_FIR_IFIR];
                            if (cmbCBd.SelectedIndex != -1) { cmbCBd_SelectedIndexChanged("", System.EventArgs.Empty); }
                        }
                    }
                    else if (cmbC5.Text == "ORT" || cmbC5.Text == "OQA" || cmbC5.Text == "QC_TRIAL")
                    {
                        if (inp[(int)FALabDataLoad.Idx_EndUserName] != "")
                        {
                            cmbCAd.Text = inp[(int)FALabDataLoad.Idx_EndUserName];
                            if (cmbCAd.SelectedIndex != -1) { cmbCAd_SelectedIndexChanged("", System.EventArgs.Empty); }
                        }
                    }

                    if (inp[(int)FALabDataLoad.Idx_CS_System] != "")
                    {
                        cmbCCchg.Text = inp[(int)FALabDataLoad.Idx_CS_System];
                        if (cmbCCchg.SelectedIndex != -1) { cmbCCchg_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    if (inp[(int)FALabDataLoad.Idx_CS_ErrSymp] != "")
                    {
                        cmbCH.Text = inp[(int)FALabDataLoad.Idx_CS_ErrSymp];
                        if (cmbCH.SelectedIndex != -1) { cmbCH_SelectedIndexChanged("", System.EventArgs.Empty); }
                    }
                    // The appended line break makes each text box's TextChanged handler treat the
                    // value as committed, so it is cleaned and stored in sCDdat, sCGdat or sCIdat;
                    // an empty column ends as an empty value in a white box.
                    txbCD.Text = inp[(int)FALabDataLoad.Idx_CS_ErrDscpt] + "\r\n";
                    txbCG.Text = inp[(int)FALabDataLoad.Idx_CS_Track01] + "\r\n";
                    txbCI.Text = inp[(int)FALabDataLoad.Idx_CS_Track02] + "\r\n";
                }
            }
            // Control codes clear one stored value each; they run after the inputs above have
            // already seen the same text.
            if (strText == "CLR_MID") { sModelid = ""; txbBC.Clear(); }
            if (strText == "CLR_SN") { sSn = ""; txbBC.Clear(); }
            if (strText == "CLR_CSN") { sCsn = ""; txbBC.Clear(); }
            // Clearing raises this handler again with empty text, which holds no Tab or line break
            // and so returns at once.
            txbBC.Clear();
            bisinput = true;
        }

		/// <summary>
		/// Uses sCHbarcode for FIELD failures and sCHbarcode2 for every other place; while no place
		/// is chosen, the scan is not matched at all.
		/// </summary>
		private void cmbCHitemcontain( string stemp )
		{
			if( scmbC5 != "" )
			{
				if( scmbC5 == "FIELD" )
				{
					itemcontain( stemp, sCHbarcode, cmbCH );
				} else {
					itemcontain( stemp, sCHbarcode2, cmbCH );
				}
			}
		}
		
		/// <summary>
		/// The position found in the barcode array is used as the combo position, so this relies on
		/// the array being in the same order as the combo's items.
		/// </summary>
		private void itemcontain( string stemp, string[] sbarcode, ComboBox cmb )
		{
			int index=-1;
			chkitemcontain( stemp, sbarcode, ref index );
			if( index != -1 )	cmb.SelectedIndex = index;
		}
		
		/// <summary>
		/// Linear search for the first exact, case-sensitive match. index is left unchanged when
		/// nothing matches, which is why callers preset it to -1, and an empty array ends the loop
		/// before any pass.
		/// </summary>
		private void chkitemcontain( string stemp, string[] sbarcode, ref	int index )
		{
			int cnt=0;
			for( cnt=0; cnt<=sbarcode.Length-1; cnt++ )
			{
				if( stemp == sbarcode[cnt] )
				{
					index = cnt;
					break;
				} 
			}
		}

        /// <summary>
        /// The value is stored only when the text holds a line break or a Tab. It is then cleaned,
        /// upper-cased and written back. Writing it back raises this handler again, but by then the
        /// markers are gone, so it does not repeat.
        /// </summary>
        private void txbCD_TextChanged(object sender, System.EventArgs e)
        {
            string strText;

            // The box turns white on every change and green only after a non-empty commit, so
            // green shows that a stored value is present.
            txbCD.BackColor = System.Drawing.Color.White;
            strText = txbCD.Text;
            if (strText.IndexOf("\n", 0, strText.Length) != -1 || strText.IndexOf("\t", 0, strText.Length) != -1)
            {
                strText = removechar(strText).ToUpper();
                sCDdat = strText;
                txbCD.Text = strText;
                if (strText != "")
                {
                    txbCD.BackColor = System.Drawing.Color.LightGreen;
                    // Focus moves on only for a non-empty value; an empty commit keeps focus in
                    // the box.
                    tbComment.Focus();
                }
                bisinput = true;
            }
        }

        /// <summary>
        /// Drops every CR, LF, Tab and comma wherever it appears, then trims whitespace at both
        /// ends: " A,B\r\n" gives "AB". Spaces inside the text are kept.
        /// </summary>
        private string removechar(string stemp)
        {
            int cnt;
            string sttmp="";
            for (cnt = 0; cnt < stemp.Length; cnt++)
            {
                if (stemp.Substring(cnt, 1) != "\r" && stemp.Substring(cnt, 1) != "\n" &&
                    stemp.Substring(cnt, 1) != "\t" && stemp.Substring(cnt, 1) != ",")
                {
                    sttmp += stemp.Substring(cnt, 1);
                }
            }
            sttmp = sttmp.Trim();
            return sttmp;
        }

        /// <summary>
        /// Any typed character outside the pattern's allowed set is marked handled and so dropped;
        /// backspace, CR and LF are in the set, so editing and Enter still reach the box. Only
        /// typing is filtered: text set by code or pasted through Ctrl+V does not pass through
        /// here.
        /// </summary>
        private void txbCD_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\n\r -+-./0-9:-@A-Z^_'a-z\u0100-\uFFFF]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        private void txbCCchg_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        /// <summary>
        /// Used only when the customer system is typed rather than picked; it commits on a line
        /// break alone, unlike txbCD, which also accepts a Tab.
        /// </summary>
        private void txbCCchg_TextChanged(object sender, System.EventArgs e)
        {
            string strText;
            if (HiUtilityMainForm1.bCCchg_selectable == false)
            {
                txbCCchg.BackColor = System.Drawing.Color.White;
                strText = txbCCchg.Text;
                if (strText.IndexOf("\n", 0, strText.Length) != -1)
                {
                    strText = removechar(strText).ToUpper();
                    sCCdat = strText;
                    txbCCchg.Text = strText;
                    if (strText != "")
                    {
                        txbCCchg.BackColor = System.Drawing.Color.LightGreen;
                        txbCD.Focus();
                    }
                    bisinput = true;
                }
            }
        }

        private void cmbCCchg_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        private void butCCadd_Click(object sender, System.EventArgs e)
        {
            cmbt.save_add_cmbdata(cmbCCchg, ref sCCitem, (HiUtilityMainForm1.sutyfolder + "CstmSys.dat"));
        }

        /// <summary>
        /// A pick stores the item as the committed customer system and moves focus on to txbCD.
        /// </summary>
        private void cmbCCchg_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            sCCdat = cmbCCchg.SelectedItem.ToString();
            cmbCCchg.BackColor = System.Drawing.Color.LightGreen;
            bisinput = true;
            lblCaution.Text = "";
            txbCD.Focus();
        }

        /// <summary>
        /// In selectable mode any typing clears sCCdat, so a value counts only after a list pick.
        /// </summary>
        private void cmbCCchg_TextChanged(object sender, System.EventArgs e)
        {
            if (HiUtilityMainForm1.bCCchg_selectable == true)
            {
                sCCdat = "";
                cmbt.cmbCXd_TxtChgd(cmbCCchg);
            }
        }

        private void cmbCH_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        /// <summary>
        /// Stores the item text without its first three characters: an item "ABCDEF" gives "DEF", a
        /// three-character item gives "", and a shorter one makes Substring throw.
        /// </summary>
        private void cmbCH_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            sComment = (cmbCH.SelectedItem.ToString()).Substring(3);
            cmbCH.BackColor = System.Drawing.Color.LightGreen;
            bisinput = true;
            lblCaution.Text = "";
            txbBC.Focus();
        }

        /// <summary>
        /// Typing clears sComment until an item is picked again.
        /// </summary>
        private void cmbCH_TextChanged(object sender, System.EventArgs e)
        {
            sComment = "";
            cmbt.cmbCXd_TxtChgd(cmbCH);
        }

        private void butCHadd_Click(object sender, System.EventArgs e)
        {
            cmbt.save_add_cmbdata(cmbCH, ref sCHitem, (HiUtilityMainForm1.sutyfolder + "CsErSptm.dat"));
        }

        private void cmbEUN_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\n\r-+-/0-9:<-@A-Z_a-z\u0100-\uFFFF]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        private void cmbEUN_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            scmbEUN = cmbEUN.SelectedItem.ToString();
            cmbEUN.BackColor = System.Drawing.Color.LightGreen;
            bisinput = true;
            lblCaution.Text = "";
            txbCD.Focus();
        }

        private void cmbEUN_TextChanged(object sender, System.EventArgs e)
        {
            scmbEUN = "";
            cmbt.cmbCXd_TxtChgd(cmbEUN);
        }

        private void butEUNadd_Click(object sender, System.EventArgs e)
        {
            cmbt.save_add_cmbdata(cmbEUN, ref sEUNitem, (HiUtilityMainForm1.sutyfolder + "EUName.dat"));
        }

        private void cmbFIR_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\n\r-+-/0-9:<-@A-Z_a-z]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        /// <summary>
        /// A FIR pick is stored in sCBdat, the same field the failing line number check reads;
        /// drv_login_check skips that check for FIELD.
        /// </summary>
        private void cmbFIR_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            sCBdat = cmbFIR.SelectedItem.ToString();
            cmbFIR.BackColor = System.Drawing.Color.LightGreen;
            bisinput = true;
            lblCaution.Text = "";
            txbBC.Focus();
        }

        private void cmbFIR_TextChanged(object sender, System.EventArgs e)
        {
            sCBdat = "";
            cmbt.cmbCXd_TxtChgd(cmbFIR);
        }

        /// <summary>
        /// Tab is in the allowed set here, so the Tab commit in txbCG_TextChanged can be typed.
        /// </summary>
        private void txbCG_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\t\n\r #(-+-/0-9A-Za-z]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        /// <summary>
        /// Commits on a line break or Tab like txbCD, but does not move focus.
        /// </summary>
        private void txbCG_TextChanged(object sender, System.EventArgs e)
        {
            string strText;
            txbCG.BackColor = System.Drawing.Color.White;
            strText = txbCG.Text;
            if (strText.IndexOf("\n", 0, strText.Length) != -1 || strText.IndexOf("\t", 0, strText.Length) != -1)
            {
                // When the IME mode is not NoControl, the text passes through ASCII: each
                // non-ASCII character becomes '?', and every '?' is then removed, typed ones
                // included. "Aé1?" becomes "A?1?" and then "A1".
                if (txbCG.ImeMode != ImeMode.NoControl)
                {
                    System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                    byte[] stemp = ascii.GetBytes(strText);
                    strText = ascii.GetString(stemp).Replace("?", "");
                }

                strText = removechar(strText).ToUpper();
                sCGdat = strText;
                txbCG.Text = strText;
                if (strText != "")
                {
                    txbCG.BackColor = System.Drawing.Color.LightGreen;
                }

                bisinput = true;
            }
        }

        /// <summary>
        /// The pasted text is committed by txbCG_TextChanged only if it holds a line break or Tab;
        /// otherwise it is shown, but sCGdat is left unchanged.
        /// </summary>
        private void butCGpaste_Click(object sender, System.EventArgs e)
        {
            txbCG.Text = sCGpaste;
            butSave.Focus();
        }

        private void txbCI_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex rgx = new Regex(@"[^\b\t\n\r #(-+-/0-9A-Za-z]");
            if (rgx.IsMatch(e.KeyChar.ToString()))
            { e.Handled = true; }
        }

        /// <summary>
        /// Same commit steps as txbCG, storing the result in sCIdat.
        /// </summary>
        private void txbCI_TextChanged(object sender, System.EventArgs e)
        {
            string strText;
            txbCI.BackColor = System.Drawing.Color.White;
            strText = txbCI.Text;
            if (strText.IndexOf("\n", 0, strText.Length) != -1 || strText.IndexOf("\t", 0, strText.Length) != -1)
            {
                if (txbCI.ImeMode != ImeMode.NoControl)
                {
                    System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                    byte[] stemp = ascii.GetBytes(strText);
                    strText = ascii.GetString(stemp).Replace("?", "");
                }

                strText = removechar(strText).ToUpper();
                sCIdat = strText;
                txbCI.Text = strText;
                if (strText != "")
                {
                    txbCI.BackColor = System.Drawing.Color.LightGreen;
                }

                bisinput = true;
            }
        }

        /// <summary>
        /// Handles Ctrl shortcuts for the whole form; keys pressed without Ctrl, and Ctrl keys not
        /// listed, do nothing here.
        /// </summary>
        private void DriveLoginForm1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        if(e.Control == true){
            string sttmp="";
            int ilen=0;
            switch(e.KeyCode){
              // Ctrl+N steps isc forward through the 21 positions of SelectCtrl, wrapping from 21
              // to 1 and skipping controls that cannot take focus; Ctrl+B steps back, wrapping
              // from 1 to 21. isc is kept between presses, so stepping starts from the last
              // position these keys reached, not from the control that has focus.
              case Keys.N:
                do{
                    isc++;
                    if (isc > 21) { isc = 1; }
                    SelectCtrl(isc, ref ctrlkey);
                }while(ctrlkey.CanFocus == false);
                ctrlkey.Focus();
                break;

              case Keys.B:
                do {
                    isc--;
                    if (isc < 1) { isc =21; }
                    SelectCtrl(isc, ref ctrlkey);
                }while(ctrlkey.CanFocus == false);
                ctrlkey.Focus();
                break;

              // Ctrl+C: text boxes copy their selection, the listed combos copy their selected
              // text, and any other control copies its whole Text.
              case Keys.C:
                ChkFocus(ref ctrlkey);
                switch(ctrlkey.Name){
                  case "txbCD":
                  case "txbCG":
                  case "txbCI":
                  case "txbBC":
                    txbkey = (TextBox)ctrlkey;
                    txbkey.Copy();
                    break;
                  case "cmbCAd":
                  case "cmbCBd":
                  case "cmbEUN":
                  case "cmbFIR":
                  case "cmbCCchg":
                  case "cmbCH":
                    cmbkey = (ComboBox)ctrlkey;
                    System.Windows.Forms.Clipboard.SetDataObject(cmbkey.SelectedText);
                    break;
                  default:
                    System.Windows.Forms.Clipboard.SetDataObject(ctrlkey.Text);
                    break;
                }
                break;

              case Keys.V:
                // Clipboard content that is not text gives null, which becomes an empty string.
                // The focused control's text is saved in szbuf before pasting, for Ctrl+Z.
                sttmp = (string)System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Text) ?? "";
                lblLBL.Text = sttmp;
                ChkFocus(ref ctrlkey);
                szbuf = ctrlkey.Text;
                switch(ctrlkey.Name){
                  case "txbCD":
                  case "txbCG":
                  case "txbCI":
                  case "txbBC":
                    txbkey= (TextBox)ctrlkey;
                    if(txbkey.ImeMode != ImeMode.NoControl){
                        System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                        byte[] stemp = ascii.GetBytes(sttmp);
                        sttmp = ascii.GetString(stemp).Replace("?", "");
                    }
                    sttmp = sttmp.Replace(",","").ToString();
                    // Room left for the paste, keeping two characters for a CR LF: MaxLength 100
                    // with 40 characters typed and 10 selected gives 100 - 2 - 40 + 10 = 68, so an
                    // 80-character clipboard is cut to 68.
                    ilen  = txbkey.MaxLength         // 入力の最大値
                          - 2                        // 改行の復帰＋ラインフィード
                          - txbkey.Text.Length       // テキスト済みの桁数
                          + txbkey.SelectedText.Length;   // 貼り付け選択済みの桁数
                    // A full box gives 0, and Paste then only replaces the selection with nothing.
                    if(ilen < 0){
                        ilen = 0;
                    }
                    if (sttmp.Length > ilen){
                        sttmp = sttmp.Substring(0,ilen);
                    }
                    txbkey.Paste(sttmp);
                    break;
                  case "cmbCAd":
                  case "cmbCBd":
                  case "cmbEUN":
                  case "cmbFIR":
                  case "cmbCCchg":
                  case "cmbCH":
                  case "cmbC5":
                    // For combos nothing is pasted here; the clipboard is only rewritten with the
                    // cleaned text.
                    cmbkey = (ComboBox)ctrlkey;
                    if(cmbkey.ImeMode != ImeMode.NoControl){
                        System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                        byte[] stemp = ascii.GetBytes(sttmp);
                        sttmp = ascii.GetString(stemp).Replace("?", "");
                    }
                    sttmp = sttmp.Replace(",","").ToString();
                    System.Windows.Forms.Clipboard.SetDataObject(sttmp.ToString());

                    break;

                  default:
                    break;
                }
                break;

              // Ctrl+A selects all text in the listed text boxes and combos; other controls are
              // left alone.
              case Keys.A:
                ChkFocus(ref ctrlkey);
                switch(ctrlkey.Name){
                  case "txbCD":
                  case "txbCG":
                  case "txbCI":
                  case "txbBC":
                    txbkey = (TextBox)ctrlkey;
                    txbkey.SelectAll();
                    break;
                  case "cmbCAd":
                  case "cmbCBd":
                  case "cmbEUN":
                  case "cmbFIR":
                  case "cmbCCchg":
                  case "cmbCH":
                    cmbkey = (ComboBox)ctrlkey;
                    cmbkey.SelectAll();
                    break;
                  default:
                    break;
                }
                break;
              // Ctrl+Z writes the text saved by the last Ctrl+V into whichever control has focus
              // now, which need not be the one that was pasted into.
              case Keys.Z:
                ChkFocus(ref ctrlkey);
                ctrlkey.Text = szbuf;
                break;

              default:
                break;
            }
        }
        }

        /// <summary>
        /// Returns the first focused control in a fixed list and falls back to txbBC when none of
        /// them has focus. butCGpaste is not in the list, so with it focused the shortcuts act on
        /// txbBC.
        /// </summary>
        private void ChkFocus(ref System.Windows.Forms.Control Ctrl)
        {
            if (txbBC.Focused == true)
            {
                Ctrl = txbBC;
                return;
            }
            else if(lbxVisual.Focused == true){
                Ctrl = lbxVisual;
                return;
            }
            else if(cmbMonthMfg.Focused == true){
                Ctrl = cmbMonthMfg;
                return;
            }
            else if(cmbDayMfg.Focused == true){
                Ctrl = cmbDayMfg;
                return;
            }
            else if(cmbYearMfg.Focused == true){
                Ctrl = cmbYearMfg;
                return;
            }
            else if(cmbC5.Focused == true){
                Ctrl = cmbC5;
                return;
            }
            else if(cmbMonth.Focused == true){
                Ctrl = cmbMonth;
                return;
            }
            else if(cmbDay.Focused == true){
                Ctrl = cmbDay;
                return;
            }
            else if(cmbYear.Focused == true){
                Ctrl = cmbYear;
                return;
            }
            else if(cmbCAd.Focused == true){
                Ctrl = cmbCAd;
                return;
            }
            else if(cmbEUN.Focused == true){
                Ctrl = cmbEUN;
                return;
            }
            else if(cmbCBd.Focused == true){
                Ctrl = cmbCBd;
                return;
            }
            else if(cmbFIR.Focused == true){
                Ctrl = cmbFIR;
                return;
            }
            else if(cmbCCchg.Focused == true){
                Ctrl = cmbCCchg;
                return;
            }
            else if(cmbCH.Focused == true){
                Ctrl = cmbCH;
                return;
            }
            else if(txbCD.Focused == true){
                Ctrl = txbCD;
                return;
            }
            else if(txbCG.Focused == true){
                Ctrl = txbCG;
                return;
            }
            else if(txbCI.Focused == true){
                Ctrl = txbCI;
                return;
            }
            else if(butSave.Focused == true){
                Ctrl = butSave;
                return;
            }
            else if(butCancel.Focused == true){
                Ctrl = butCancel;
                return;
            }
            Ctrl = txbBC;
        }

        /// <summary>
        /// Maps positions 1 to 21 to controls in the order listed; any other number leaves Ctrl as
        /// it was.
        /// </summary>
        private void SelectCtrl(int isc, ref System.Windows.Forms.Control Ctrl)
        {
            if (isc == 1)
            {
                Ctrl = txbBC;
                return;
            }
            else if(isc == 2){
                Ctrl = lbxVisual;
                return;
            }
            else if(isc == 3){
                Ctrl = cmbMonthMfg;
                return;
            }
            else if(isc == 4){
                Ctrl = cmbDayMfg;
                return;
            }
            else if(isc == 5){
                Ctrl = cmbYearMfg;
                return;
            }
            else if(isc == 6){
                Ctrl = cmbC5;
                return;
            }
            else if(isc == 7){
                Ctrl = cmbMonth;
                return;
            }
            else if(isc == 8){
                Ctrl = cmbDay;
                return;
            }
            else if(isc == 9){
                Ctrl = cmbYear;
                return;
            }
            else if(isc == 10){
                Ctrl = cmbCAd;
                return;
            }
            else if(isc == 11){
                Ctrl = cmbEUN;
                return;
            }
            else if(isc == 12){
                Ctrl = cmbCBd;
                return;
            }
            else if(isc == 13){
                Ctrl = cmbFIR;
                return;
            }
            else if(isc == 14){
                Ctrl = cmbCCchg;
                return;
            }
            else if(isc == 15){
                Ctrl = cmbCH;
                return;
            }
            else if(isc == 16){
                Ctrl = txbCD;
                return;
            }
            else if(isc == 17){
                Ctrl = txbCG;
                return;
            }
            else if(isc == 18){
                Ctrl = butCGpaste;
                return;
            }
            else if(isc == 19){
                Ctrl = txbCI;
                return;
            }
            else if(isc == 20){
                Ctrl = butSave;
                return;
            }
            else if(isc == 21){
                Ctrl = butCancel;
            }
        }

        /// <summary>
        /// Clicking this button selects the second visual inspection item, as radioButton1_Click
        /// also does.
        /// </summary>
        private void rbtn2ndRejectYES_Click(object sender, System.EventArgs e)
        {
            lbxVisual.SelectedIndex = 1;
        }

        private void radioButton1_Click(object sender, System.EventArgs e)
        {
            lbxVisual.SelectedIndex = 1;
        }
	}
}
