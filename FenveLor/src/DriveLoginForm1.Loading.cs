/*
 * Builds the drive login form when it loads. LoadcmbData fills the shared code and description
 * lists on HiUtilityMainForm1, or this form's own lists, from definition files and their add and
 * USER files. DriveLoginForm1_Load then copies the main form's drive record into drv, fills the
 * date, month, week and year combos, and loads the product, SN8, MFGID and part-number tables
 * through ld5. init_cmb applies the per-customer and per-edition control states. The rest covers
 * cancel handling, key filters for the text boxes, and model_sn_input, which takes a scanned or
 * typed value once its terminator arrives.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Data;

namespace FenveLor
{
    public partial class DriveLoginForm1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// The order matters: LoadcmbData fills the CA and CB lists that init_cmb reads, and
        /// init_drvdata fills drv before the header labels read it. Each lookup table is loaded
        /// before the keyboard setup at the end.
        /// </summary>
        private void DriveLoginForm1_Load(object sender, EventArgs e)
        {
            // The four CH arrays start with one element each, so they are not null when
            // LoadcmbData passes them by ref.
            sCHitem = new string[1];
            sCHitem2 = new string[1];
            sCHbarcode = new string[1];
            sCHbarcode2 = new string[1];

            // A false result means at least one of the five tracked definition loads failed. The
            // user is told, and the form is closed once the box is confirmed with OK.
            if (!LoadcmbData())
            {
                if (DialogResult.OK == MessageBox.Show(this, "Required complete deffinition files", "Error    Login   " + sPrev, MessageBoxButtons.OK, MessageBoxIcon.Error))
                {
                    Close();
                }
            }
            sMFGdateTemp = "";
            // drv is filled from the main form here because the labels set below read drv, not
            // the form's own fields.
            init_drvdata();

            #region definition of 2byte arrys
            //---------- WEEK copes
            string[] sWk = new string[53];
            // The week list has 53 entries (01 to 53), the day list 31, the month list 12, and the
            // year list 6, counting back from the current year.
            string[] sYrWk = new string[6];
            string[] sDay = new string[31];
            string[] sMn = new string[12];

            // monthly combo set
            DataTable dat = new DataTable();
            // Two separate tables back the fail-month and manufacturing-month combos. If they
            // shared one table, changing the selection in one combo would move the other as well.
            DataTable dat2 = new DataTable();

            dat.Columns.Add("ID", typeof(string));
            dat.Columns.Add("NAME", typeof(string));

            dat2.Columns.Add("ID", typeof(string));
            dat2.Columns.Add("NAME", typeof(string));

            // Row i holds the two-digit month ID and its display name. The loop below reads only
            // column 1 for NAME, and takes ID from sMn.
            string[,] sMonthdefs = {   { "01", "Jan(01)" },
								   { "02", "Feb(02)" },
								   { "03", "Mar(03)" },
								   { "04", "Apr(04)" },
								   { "05", "May(05)" },

								   { "06", "Jun(06)" },
								   { "07", "Jul(07)" },
								   { "08", "Aug(08)" },
								   { "09", "Sep(09)" },
								   { "10", "Oct(10)" },

								   { "11", "Nov(11)" },
								   { "12", "Dec(12)" } 
            };

            dat.AcceptChanges();
            dat2.AcceptChanges();
            #endregion

            ////////////////////
            // init cmbtag //
            txbBC.Focus();

            // The "{0,2:00}" format pads to two digits, so i = 0 gives "01" and i = 52 gives "53".
            for (int i = 0; i < 53; i++)
            {
                sWk[i] = string.Format("{0,2:00}", i + 1);
            }
            for (int i = 0; i < 31; i++)
            {
                sDay[i] = string.Format("{0,2:00}", i + 1);
            }
            // Each month adds one row to both tables. For example, i1 = 2 gives ID "03" with NAME
            // "Mar(03)".
            for (int i1 = 0; i1 < 12; i1++)
            {
                sMn[i1] = string.Format("{0,2:00}", i1 + 1);

                #region dateTable assign
                DataRow dr1, dr2;
                dr1 = dat.NewRow();
                dr2 = dat2.NewRow();

                dr1["ID"] = sMn[i1];
                dr1["NAME"] = sMonthdefs[i1, 1];

                dr2["ID"] = sMn[i1];
                dr2["NAME"] = sMonthdefs[i1, 1];

                dat.Rows.Add(dr1);
                dat2.Rows.Add(dr2);
                #endregion
            }
            // Each entry is the current year minus i2, padded to four digits, so there are six
            // years from the current one back. A non-numeric sYearNow makes Convert.ToInt32 throw.
            for (int i2 = 0; i2 < 6; i2++)
            {
                sYrWk[i2] = string.Format("{0,4:0000}", Convert.ToInt32(HiUtilityMainForm1.sYearNow) - i2);
            }


            // These labels are read from drv, which init_drvdata has just filled.
            lblCstmName.Text = drv.scmbC1;
            lblLocation.Text = "[" + drv.scmbC2 + "]";
            lblCity.Text = drv.scmbC4;
            lblCountry.Text = drv.scmbC3;
            lblFailedAt.Text = drv.scmbC5;
            butCGpaste.Enabled = false;

            cmbWeek.Items.AddRange(sWk);
            // Only the two newest years go to the fail-year combo. The manufacturing-year combo
            // gets all six further down.
            cmbYear.Items.Add(sYrWk[0]);
            cmbYear.Items.Add(sYrWk[1]);

            //今月の設定時に戻る対策
            string templeMonth = sMonth;
            // sMonth is saved before the month combos are bound, and put back before it is
            // selected. This way, a handler that runs during binding cannot leave a different
            // month selected.
            cmbMonth.DataSource = dat;
            cmbMonthMfg.DataSource = dat2;
            cmbMonth.DisplayMember = "NAME";
            cmbMonthMfg.DisplayMember = "NAME";
            cmbMonth.ValueMember = "ID";
            cmbMonthMfg.ValueMember = "ID";

            cmbDay.Items.AddRange(sDay);
            // SelectedText inserts the saved year, day and week strings as text; it does not pick
            // a list item by index.
            cmbYear.SelectedText = sYear;
            sMonth = templeMonth;
            cmbMonth.SelectedValue = sMonth;
            cmbDay.SelectedText = this.sDay;
            cmbWeek.SelectedText = sWeek;
            cmbYearMfg.Items.AddRange(sYrWk);
            cmbDayMfg.Items.AddRange(sDay);

            // Only TORRITIX uses the FIR label and list; every other customer gets the DOA ones.
            if (scmbC1 == "TORRITIX")
            {
                lblFIR.Text = slblFIR;
                cmbFIR.Items.AddRange(sFIRitem);
            }
            else
            {
                lblFIR.Text = slblDOA;
                cmbFIR.Items.AddRange(sDOAitem);
            }

            // visual inspection
            init_lbx_cmbVisual(cmbVisual, lbxVisual, HiUtilityMainForm1.sVIcode, HiUtilityMainForm1.sVIdcrp);

            // 以下設定直し対策
            lblCAtag.Enabled = false;
            lblCBtag.Enabled = false;
            cmbCAd.Enabled = false;
            cmbCBd.Enabled = false;

            init_cmb();

            // The check uses the language of the installed Windows UI, not the current user's
            // culture.
            string sLanguage = System.Globalization.CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName.ToString();
            switch (sLanguage)
            {
                // On a Japanese system the IME is left to the user. Otherwise it is turned off for
                // the description box and the end-user combo.
                case "JPN": //パソコンのユーザ環境が日本語の場合はNoControl
                    txbCD.ImeMode = ImeMode.NoControl;
                    cmbEUN.ImeMode = ImeMode.NoControl;
                    break;
                default:
                    txbCD.ImeMode = ImeMode.Disable;
                    cmbEUN.ImeMode = ImeMode.Disable;
                    break;
            }

            // Each load resets sKey and sValue1 to one empty element before they are passed by ref
            // to LoadDim.
            sKey[0] = "";
            sValue1[0] = "";
            // The product information file is read from the path returned by bt.GetTempFile, and
            // that path is deleted once its contents are in pn.
            string sPrdInfoFile = bt.GetTempFile(HiUtilityMainForm1.shitestfoler + "\\ProductInformation.bin");
            if (!ld5.LoadDim(sPrdInfoFile, ref sKey, ref sValue1))
            {
                ShowMes("Warning! : The required file is not found.\r\n" + sPrdInfoFile);
            }
            pn.addrange(sKey, sValue1);
            // SetDefCount is called after the base file and before the USER file is added.
            // The USER entries therefore come after the mark it sets.
            pn.SetDefCount();
            // Fresh one-element arrays are used here, so the next load does not start from the
            // previous file's contents.
            sKey = new string[1];
            sValue1 = new string[1];
            bt.MyFileDelete(sPrdInfoFile);

            sKey[0] = "";
            sValue1[0] = "";
            string sSn8File = HiUtilityMainForm1.sutyfolder + "\\SN8_PRD.dat";
            if (!ld5.LoadDim(sSn8File, ref sKey, ref sValue1))
            {
                ShowMes("Warning! : The required file is not found.\r\n" + sSn8File);
            }
            s2p.addrange(sKey, sValue1);
            s2p.SetDefCount();
            sKey = new string[1];
            sValue1 = new string[1];

            //------ load "USER_SN8.dat" for freedom SN8
            sKey[0] = "";
            sValue1[0] = "";
            string sUserSn8File = HiUtilityMainForm1.sutyfolder + "\\USER_SN8.dat";
            // The USER file's result is ignored. A missing USER_SN8.dat gives no warning, and
            // loading goes on with whatever LoadDim leaves in the arrays.
            ld5.LoadDim(sUserSn8File, ref sKey, ref sValue1);
            s2p.addrange(sKey, sValue1);

            sKey = new string[1];
            sValue1 = new string[1];

            sKey[0] = "";
            sValue1[0] = "";
            string sMfgidFile = HiUtilityMainForm1.sutyfolder + "\\MFGID_PRD.dat";
            if (!ld5.LoadDim(sMfgidFile, ref sKey, ref sValue1))
            {
                ShowMes("Warning! : The required file is not found.\r\n" + sMfgidFile);
            }
            mfg2p.addrange(sKey, sValue1);
            mfg2p.SetDefCount();
            sKey = new string[1];
            sValue1 = new string[1];

            //------ load "USER_MFGID.dat" for freedom MFGID
            sKey[0] = "";
            sValue1[0] = "";
            string sUserMfgidFile = HiUtilityMainForm1.sutyfolder + "\\USER_MFGID.dat";
            // As with USER_SN8.dat, a missing USER_MFGID.dat is not reported. Its entries are
            // added to mfg2p after the SetDefCount mark.
            ld5.LoadDim(sUserMfgidFile, ref sKey, ref sValue1);
            mfg2p.addrange(sKey, sValue1);
            sKey = new string[1];
            sValue1 = new string[1];

            //------Drive part number & product info at login
            string oFile = HiUtilityMainForm1.sutyfolder + "\\CPN_MDL.dat";
            // CPN_MDL.dat fills five parallel arrays. A failed load only shows a warning, and
            // bc.loaddata still receives the arrays.
            if (!ld5.LoadDim(oFile, ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType,ref sRemark))
            {
                ShowMes("Warning! : The required file is not found.\r\n" + oFile);
            }
            //------ load "CPN_MDL.dat" for PN_Barcode
            bc.loaddata(sCSNkey, sDrvPN, sModelType, sBarType,sRemark);
            // The five arrays are passed by ref to ud.clrDim before they are reused for the user
            // part-number file.
            ud.clrDim(ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType, ref sRemark);

            string sDPth = HiUtilityMainForm1.sutyfolder + "USER_DPN.dat";
            // The user part-number file is loaded without a result check, and ud.refresh runs
            // before its entries go in through ud.addrange.
            ld5.LoadDim(sDPth, ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType,ref sRemark);
            ud.refresh();
            ud.addrange(sCSNkey, sDrvPN ,sModelType,   sBarType,sRemark);
            ud.clrDim(ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType, ref sRemark);

            settooltip();
            // KeyPreview lets the form's key handlers see keystrokes before the focused control
            // does.
            this.KeyPreview = true;
            txbBC.Focus();

            // This runs last, after every control is filled and txbBC has been given focus.
            SelectCtrl(isc, ref ctrlkey);
        }

        /**************************************************************================*/

        public bool LoadcmbData()
        {
            // Slots: 0 is CA, 1 is CB, 2 is visual inspection, 3 is CHF, 4 is CHL. The USER loads
            // further down are not tracked here.
            bool[] b = new bool[5] { true, true, true, true, true };
            bool bAllLoaded = true;

            // Visual INspection ///////////////////
            b[2] = ld5.Load_vi_data(HiUtilityMainForm1.sVIfilename, ref HiUtilityMainForm1.uiVImode, ref HiUtilityMainForm1.sVIcode, ref HiUtilityMainForm1.sVIdcrp, ref HiUtilityMainForm1.uiVIweight, ref HiUtilityMainForm1.uiVIfa1err, ref HiUtilityMainForm1.uiVIoaterr);

            //----------------- CA -------------//
            b[0] = ld5.Load_cmb_data(HiUtilityMainForm1.sCAfilename, ref HiUtilityMainForm1.sCAtag, ref HiUtilityMainForm1.uiCAmode, ref HiUtilityMainForm1.sCAcode, ref HiUtilityMainForm1.sCAdcrp);

            //--------CA add file--------------//
            string sCAAddFile = HiUtilityMainForm1.sCAAddfilename;
            // If the add file exists, it is loaded into the same arrays by ref. Its result
            // replaces the base file's result in b[0]. The same pattern holds for CB, CHF and CHL
            // below.
            if (File.Exists(sCAAddFile)) b[0] = ld5.Load_cmb_data(sCAAddFile, ref HiUtilityMainForm1.sCAtag, ref HiUtilityMainForm1.uiCAmode, ref HiUtilityMainForm1.sCAcode, ref HiUtilityMainForm1.sCAdcrp);

            //----------------- CB -------------//
            b[1] = ld5.Load_cmb_data(HiUtilityMainForm1.sCBfilename, ref HiUtilityMainForm1.sCBtag, ref HiUtilityMainForm1.uiCBmode, ref HiUtilityMainForm1.sCBcode, ref HiUtilityMainForm1.sCBdcrp);

            //--------CB add file--------------//
            string sCBAddFile = HiUtilityMainForm1.sCBAddfilename;
            if (File.Exists(sCBAddFile)) b[1] = ld5.Load_cmb_data(sCBAddFile, ref HiUtilityMainForm1.sCBtag, ref HiUtilityMainForm1.uiCBmode, ref HiUtilityMainForm1.sCBcode, ref HiUtilityMainForm1.sCBdcrp);

            //----------------- CHF -------------//
            b[3] = ld5.Load_cmb_data(HiUtilityMainForm1.sCHFfilename, ref sCHtag, ref uiCHmode, ref sCHbarcode, ref sCHitem);

            //--------CHF add file--------------//
            string sCHFAddFile = HiUtilityMainForm1.sCHFAddfilename;
            // CHF and CHL both load into sCHtag and uiCHmode. The CHL load, which runs later,
            // leaves its own tag and mode there.
            if (File.Exists(sCHFAddFile)) b[3] = ld5.Load_cmb_data(sCHFAddFile, ref sCHtag, ref uiCHmode, ref sCHbarcode, ref sCHitem);

            //----------------- CHL -------------//
            b[4] = ld5.Load_cmb_data(HiUtilityMainForm1.sCHLfilename, ref sCHtag, ref uiCHmode, ref sCHbarcode2, ref sCHitem2);
            //--------CHL add file--------------//
            string sCHLAddFile = HiUtilityMainForm1.sCHLAddfilename;
            // CHL codes and items go to the second pair of CH arrays, so they stay apart from the
            // CHF ones.
            if (File.Exists(sCHLAddFile)) b[4] = ld5.Load_cmb_data(sCHLAddFile, ref sCHtag, ref uiCHmode, ref sCHbarcode2, ref sCHitem2);


            //--------CA USER--------//
            string[] ss1 = new string[0];
            string[] ss2 = new string[0];

            // The CA USER file is read into empty arrays. The result is then rebuilt with the USER
            // entries first and the existing CA entries after them. For example, 2 USER entries
            // and 5 base entries give 7 entries: USER at 0 to 1, base at 2 to 6.
            ld5.Load_cmb_data(HiUtilityMainForm1.sCAUSERfilename, ref HiUtilityMainForm1.sCAtag, ref HiUtilityMainForm1.uiCAmode, ref ss1, ref ss2);
            // ss1 and ss2, and sCAcode and sCAdcrp, are read in step by the loops below, so each
            // pair must have the same length.
            string[] SS1 = new string[ss1.Length + HiUtilityMainForm1.sCAcode.Length];
            string[] SS2 = new string[ss2.Length + HiUtilityMainForm1.sCAdcrp.Length];
            // ss is the write index shared by both loops. After the first loop it equals
            // ss1.Length, where the base entries begin.
            int ss = 0;

            for (int i = 0; i < ss1.Length; i++)
            {
                SS1[ss] = ss1[i];
                SS2[ss] = ss2[i];
                ss++;
            }
            for (int i = 0; i < HiUtilityMainForm1.sCAcode.Length; i++)
            {
                SS1[ss] = HiUtilityMainForm1.sCAcode[i];
                SS2[ss] = HiUtilityMainForm1.sCAdcrp[i];
                ss++;
            }
            // The merged arrays replace the shared static lists, so any later reader sees the USER
            // entries first.
            HiUtilityMainForm1.sCAcode = SS1;
            HiUtilityMainForm1.sCAdcrp = SS2;

            //--------CB USER--------//
            ss1 = new string[0];
            ss2 = new string[0];

            // CB is merged the same way as CA: USER entries go first, then the existing CB
            // entries.
            ld5.Load_cmb_data(HiUtilityMainForm1.sCBUSERfilename, ref HiUtilityMainForm1.sCBtag, ref HiUtilityMainForm1.uiCBmode, ref ss1, ref ss2);
            SS1 = new string[ss1.Length + HiUtilityMainForm1.sCBcode.Length];
            SS2 = new string[ss2.Length + HiUtilityMainForm1.sCBdcrp.Length];
            ss = 0;

            for (int i = 0; i < ss1.Length; i++)
            {
                SS1[ss] = ss1[i];
                SS2[ss] = ss2[i];
                ss++;
            }
            for (int i = 0; i < HiUtilityMainForm1.sCBcode.Length; i++)
            {
                SS1[ss] = HiUtilityMainForm1.sCBcode[i];
                SS2[ss] = HiUtilityMainForm1.sCBdcrp[i];
                ss++;
            }
            HiUtilityMainForm1.sCBcode = SS1;
            HiUtilityMainForm1.sCBdcrp = SS2;


            // The method returns true only if all five tracked loads succeeded.
            for (int i = 0; i < 5; i++)
            {if (!b[i])bAllLoaded = false;}
            return bAllLoaded;
        }
        #region various functions for DrivelogFoem1
        /// <summary>
        /// Sets the hover help for each input control. The cmbFIR tip is built from lblFIR.Text, so
        /// it shows whichever label text the load step set.
        /// </summary>
        private void settooltip()
        {
            tipDrvLogin.SetToolTip(this.groupBox1, "Input barcodes on drive from above Scanner entry.");

            tipDrvLogin.SetToolTip(this.txbBC, "Input barcodes by scanner or keyboard.");
            tipDrvLogin.SetToolTip(this.lbxVisual, "Select Visual Inspection result.(mandatory)");
            tipDrvLogin.SetToolTip(this.cmbMonthMfg, "Select or input Manufacturing Date.(mandatory)");
            tipDrvLogin.SetToolTip(this.cmbDay, "Select or input Fail Date / Week.(mandatory)");
            tipDrvLogin.SetToolTip(this.cmbCAd, "Select or input Failing Station.");
            tipDrvLogin.SetToolTip(this.cmbCBd, "Select or input Failing Line No.");
            tipDrvLogin.SetToolTip(this.cmbCCchg, "Select or input Customer System.(mandatory)");
            tipDrvLogin.SetToolTip(this.butCCadd, "Register Customer System.(Max 20 chars)");
            tipDrvLogin.SetToolTip(this.cmbCH, "Select or input Customer Error Symptom.(mandatory)");
            tipDrvLogin.SetToolTip(this.txbCD, "Input Customer Error Description. (Max 240 chars) (optional)\nEnter key-in required at last.");

            tipDrvLogin.SetToolTip(this.txbCG, "Input Customer Tracking No. (Max 30 chars) (optional)\nEnter key-in required at last.");
            tipDrvLogin.SetToolTip(this.butCGpaste, "Paste Customer Tracking No previous value.");
            tipDrvLogin.SetToolTip(this.txbCI, "Input Customer Tracking No.2 (Max 30 chars) (optional)\nEnter key-in required at last.");
            tipDrvLogin.SetToolTip(this.cmbEUN, "Select or input End User Name.(optional)");

            tipDrvLogin.SetToolTip(this.butEUNadd, "Register End User Name. (Max 30 chars)");

            tipDrvLogin.SetToolTip(this.cmbFIR, "Select " + lblFIR.Text + " (optional)");

            tipDrvLogin.SetToolTip(this.butSave, "Save data.");
            tipDrvLogin.SetToolTip(this.butCancel, "Close window.");
        }

        /// <summary>
        /// Sets up the CA and CB combo pairs from the shared lists, and resets the customer system,
        /// end-user, FIR, visual and manufacturing-date controls to their starting state. It also
        /// works out isbc from the customer name.
        /// </summary>
        private void init_cmb()
        {
            init_cmbCX(cmbCA, cmbCAd, lblCAtag, HiUtilityMainForm1.sCAcode, HiUtilityMainForm1.sCAdcrp, HiUtilityMainForm1.sCAtag, HiUtilityMainForm1.uiCAmode);
            init_cmbCX(cmbCB, cmbCBd, lblCBtag, HiUtilityMainForm1.sCBcode, HiUtilityMainForm1.sCBdcrp, HiUtilityMainForm1.sCBtag, HiUtilityMainForm1.uiCBmode);

            // The customer system combo gets the built-in items first. After that,
            // cmbt.load_cmbdata reads CstmSys.dat into the combo and into sCCitem by ref.
            cmbCCchg.Items.AddRange(sCCitem);  //=====Strings
            cmbt.load_cmbdata(cmbCCchg, ref sCCitem, HiUtilityMainForm1.sutyfolder + "CstmSys.dat"); //====Customer Data File

            cmbCCchg.Text = HiUtilityMainForm1.sCCdat;

            cmbCCchg.SelectAll();

            // When the customer system is selectable, the add button is shown and the free-text
            // box is hidden; otherwise the other way round.
            butCCadd.Visible = HiUtilityMainForm1.bCCchg_selectable;
            txbCCchg.Visible = !HiUtilityMainForm1.bCCchg_selectable;

            cmbC5.Items.AddRange(sC5item);

            // The "S" edition drops three entries from the cmbC5 list. Items.Remove does nothing
            // if an entry is absent.
            if (HiUtilityMainForm1.sEdition == "S")
            {
                cmbC5.Items.Remove("ORT");
                cmbC5.Items.Remove("OQA");
                cmbC5.Items.Remove("QC_TRIAL");
            }

            // The end-user list is loaded, but the block below always clears and hides the
            // end-user combo, its add button and its label.
            cmbt.load_cmbdata(cmbEUN, ref sEUNitem, HiUtilityMainForm1.sutyfolder + "EUName.dat");

            {
                cmbEUN.Text = "";
                cmbEUN.Enabled = false;
                cmbEUN.Visible = false;
                butEUNadd.Enabled = false;
                butEUNadd.Visible = false;
                lblEUN.Visible = false;
            }

            // The FIR combo and its label are always hidden here, after DriveLoginForm1_Load has
            // filled them.
            cmbFIR.Text = "";
            {
                cmbFIR.Enabled = false;
                cmbFIR.Visible = false;
                lblFIR.Visible = false;
            }

            cmbC5.SelectedText = scmbC5ini;

            lbxVisual.ClearSelected();
            lbxVisual.BackColor = Color.White;

            // The manufacturing-date controls start disabled, with an empty month, the default
            // year and day "01".
            cmbYearMfg.Enabled = false;
            cmbMonthMfg.Enabled = false;
            cmbDayMfg.Enabled = false;
            lblMFGdate.Enabled = false;
            lblMFGdate2.Enabled = false;

            cmbMonthMfg.Text = "";
            sMFGdate = "";
            cmbYearMfg.SelectedText = sYearMfg;
            cmbDayMfg.SelectedText = "01";

            bisinput = false;
            butSave.Enabled = true;
            butInput.Enabled = false;

            // Only the seven customer names listed here set isbc to 1; every other name gives 0.
            // isbc_pre keeps the starting value.
            if (scmbC1 == "IBM" || scmbC1 == "LENOVO" || scmbC1 == "TORRITIX" || scmbC1 == "HP" || scmbC1 == "APPLE" || scmbC1 == "FUJITSU" || scmbC1 == "SUN")
            {
                isbc = 1;
            }
            else
            {
                isbc = 0;
            }

            isbc_pre = isbc;

            txbCsn.Enabled = true;
        }

        /// <summary>
        /// Empties the CA through CF combo pairs, the customer system, CH and C5 lists, and the
        /// manufacturing month and day text. It also resets their background colours to white.
        /// </summary>
        private void reset_cmb()
        {
            cmbCA.Items.Clear();
            cmbCAd.Items.Clear();
            cmbCB.Items.Clear();
            cmbCBd.Items.Clear();
            cmbCC.Items.Clear();
            cmbCCd.Items.Clear();
            cmbCD.Items.Clear();
            cmbCDd.Items.Clear();
            cmbCE.Items.Clear();
            cmbCEd.Items.Clear();
            cmbCF.Items.Clear();
            cmbCFd.Items.Clear();
            cmbCCchg.Items.Clear();
            cmbCH.Items.Clear();
            cmbC5.Items.Clear();
            // The white backgrounds reset any colour set on these combos.
            cmbCAd.BackColor = Color.White;
            cmbCBd.BackColor = Color.White;
            cmbCCd.BackColor = Color.White;
            cmbCDd.BackColor = Color.White;
            cmbCEd.BackColor = Color.White;
            cmbCFd.BackColor = Color.White;
            cmbCH.BackColor = Color.White;
            cmbC5.BackColor = Color.White;

            cmbMonthMfg.Text = "";
            cmbDayMfg.Text = "";

            cmbMonthMfg.BackColor = Color.White;
            cmbDayMfg.BackColor = Color.White;
        }

        /// <summary>
        /// Copies the main form's current drive record into drv. The ISN, log serial number, NR
        /// error, L1 error fields, disposition and problem start empty, not copied.
        /// </summary>
        private void init_drvdata()
        {
            drv.sModelid = HiUtilityMainForm1.sModelid;
            drv.sModel = HiUtilityMainForm1.sModel;
            drv.sSn = HiUtilityMainForm1.sSn;
            drv.sCsn = HiUtilityMainForm1.sCsn;
            drv.sISN = "";
            drv.sLogsn = "";
            drv.sCPN = HiUtilityMainForm1.sCPN;
            drv.sPrev = HiUtilityMainForm1.sPrev;
            drv.sLsn = HiUtilityMainForm1.sLsn;
            drv.sPN = HiUtilityMainForm1.sPN;
            drv.sDPN = HiUtilityMainForm1.sDPN;
            drv.sErrFAL1N = HiUtilityMainForm1.sErrFAL1N;
            drv.sCAdat = HiUtilityMainForm1.sCAdat;
            drv.sCBdat = HiUtilityMainForm1.sCBdat;
            drv.sCCdat = HiUtilityMainForm1.sCCdat;
            drv.sCDdat = HiUtilityMainForm1.sCDdat;
            drv.sCFdat = HiUtilityMainForm1.sCFdat;
            drv.sCGdat = HiUtilityMainForm1.sCGdat;
            drv.sCIdat = HiUtilityMainForm1.sCIdat;
            drv.sWeek = HiUtilityMainForm1.sWeek;
            drv.sFaildate = HiUtilityMainForm1.sFaildate;
            drv.sMFGdate = HiUtilityMainForm1.sMFGdate;
            drv.sVIerr = HiUtilityMainForm1.sVIerr;
            drv.ulvistatus = HiUtilityMainForm1.ulVistatus;
            drv.sNRerr = "";
            drv.scmbC1 = HiUtilityMainForm1.scmbC1;
            drv.scmbC2 = HiUtilityMainForm1.scmbC2;
            drv.scmbC3 = HiUtilityMainForm1.scmbC3;
            drv.scmbC4 = HiUtilityMainForm1.scmbC4;
            drv.scmbC5 = HiUtilityMainForm1.scmbC5;
            drv.scmbEUN = HiUtilityMainForm1.scmbEUN;
            drv.sDatetime = HiUtilityMainForm1.sDatetime;
            drv.sComment = HiUtilityMainForm1.sComment;
            drv.sErrFAL1 = HiUtilityMainForm1.sErrFAL1;
            drv.sErrOAT = HiUtilityMainForm1.sErrOAT;
            drv.sL1ErrCode = "";
            drv.sL1ErrDcrp = "";
            drv.sUserName = HiUtilityMainForm1.sUserName;
            drv.sDisposition = "";
            drv.sProblem = "";
            drv.sVelviBexVer = HiUtilityMainForm1.sVelviBexVer;
            drv.sdbfolder = HiUtilityMainForm1.sdbfolder;
        }
        /// <summary>
        /// Copies this form's own field values into drv.
        /// </summary>
        private void put_drvdata()
        {
            drv.sModelid = sModelid;
            drv.sModel = sModel;
            drv.sSn = sSn;
            drv.sCsn = sCsn;
            drv.sISN = sISN;
            drv.sLogsn = sLogsn;
            drv.sCPN = sCPN;
            drv.sPrev = sPrev;
            drv.sLsn = sLsn;
            drv.sPN = sPN;
            drv.sDPN = sDPN;
            drv.sErrFAL1N = sErrFAL1N;
            drv.sCAdat = sCAdat;
            drv.sCBdat = sCBdat;
            drv.sCCdat = sCCdat;
            drv.sCDdat = sCDdat;
            drv.sCFdat = sCFdat;
            drv.sCGdat = sCGdat;
            drv.sCIdat = sCIdat;
            drv.sWeek = sWeek;
            drv.sFaildate = sFaildate;
            drv.sMFGdate = sMFGdate;
            drv.sVIerr = sVIerr;
            drv.sNRerr = sNRerr;
            drv.scmbC1 = scmbC1;
            drv.scmbC2 = scmbC2;
            drv.scmbC3 = scmbC3;
            drv.scmbC4 = scmbC4;
            drv.scmbC5 = scmbC5;
            drv.scmbEUN = scmbEUN;
            drv.sDatetime = sDatetime;
            drv.sComment = sComment;
            drv.sErrFAL1 = sErrFAL1;
            drv.sErrOAT = sErrOAT;
            // The L1 error code and description are copied from sErrFAL1 and sVIerr. ulvistatus,
            // sVelviBexVer and sdbfolder are not set here and keep the values from init_drvdata.
            drv.sL1ErrCode = sErrFAL1;
            drv.sL1ErrDcrp = sVIerr;
            drv.sUserName = sUserName;
            drv.sDisposition = sDisposition;
            drv.sProblem = sProblem;
        }

        // register new user DPN
        private void registerUserDPN(string scsn, string scpn)
        {
            // DrvPrtNmbr.sCsn is a static field, so it must be set before the dialog is shown for
            // the dialog to see the serial number.
            DrvPrtNmbr df = new DrvPrtNmbr();
            DrvPrtNmbr.sCsn = scsn;
            df.ShowDialog();

            // After the dialog closes, USER_DPN.dat is loaded again so an entry just registered is
            // present before the lookup.
            string oFile = HiUtilityMainForm1.sutyfolder + "\\USER_DPN.dat";
            ld5.LoadDim(oFile, ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType,ref sRemark);
            ud.refresh();
            ud.addrange(sCSNkey, sDrvPN ,sModelType,   sBarType,sRemark);
            ud.clrDim(ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType, ref sRemark);
            // getDpnModel receives the customer part number and writes sDPN and sModel by ref.
            ud.getDpnModel(scpn, ref sDPN, ref sModel);
        }

        #endregion

        #region various events for DriveLoginForm1

        //---------- Let' Input ////////////////
        private void butInput_Click(object sender, EventArgs e)
        {
            // The visual-inspection figure form is shown modally, and nothing from it is read back
            // here.
            VIfigFORM vf = new VIfigFORM();
            vf.ShowDialog();

            return;
        }
        //*=============*//

        private void butCancel_Click(object sender, System.EventArgs e)
        {
            // The button is disabled while the handler runs, so a repeat click cannot start a
            // second close, and it is enabled again at the end.
            butCancel.Enabled = false;

            // bisinput is set once a scanned value is processed. Without it the form closes at
            // once; with it, closing needs a Yes to the discard prompt.
            if (!bisinput)
            {
                WinSize ws = new WinSize();
                // The window size is written to the main form's width and height fields before
                // closing, on both close paths.
                ws.getWinSize(this, ref HiUtilityMainForm1.iwDrvLogin, ref HiUtilityMainForm1.ihDrvLogin);
                Close();
            }
            else
            {
                DialogResult result;
                result = MessageBox.Show(this, "Discard change?", "Warning    Login   " + HiUtilityMainForm1.sPrev, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    WinSize ws = new WinSize();
                    ws.getWinSize(this, ref HiUtilityMainForm1.iwDrvLogin, ref HiUtilityMainForm1.ihDrvLogin);
                    Close();
                }
            }
            butCancel.Enabled = true;
        }
        #endregion

        #region functions for disable input string
        /// <summary>
        /// The regex matches any single character outside its allowed set. Such a key press is
        /// marked handled, so it never reaches the box. Backspace, tab, LF and CR stay allowed so
        /// editing and scanner terminators still work.
        /// </summary>
        private void txbBC_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^\x08\x09\x0A\x0D - ---0-9A-Za-z|]");
            if (re.IsMatch(e.KeyChar.ToString())) e.Handled = true;
        }

        /// <summary>
        /// The serial number and customer serial number boxes accept only letters, digits and the
        /// four control keys.
        /// </summary>
        private void txbSn_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^\x08\x09\x0A\u000D0-9A-Za-z]");
            if (re.IsMatch(e.KeyChar.ToString())) e.Handled = true;
        }

        private void txbCsn_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^\x08\x09\x0A\u000D0-9A-Za-z]");
            if (re.IsMatch(e.KeyChar.ToString())) e.Handled = true;
        }

        /// <summary>
        /// The model ID filter uses the same set as txbBC but without the '|' character.
        /// </summary>
        private void txbModelid_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^\x08\x09\x0A\x0D - ---0-9A-Za-z]");
            if (re.IsMatch(e.KeyChar.ToString())) e.Handled = true;
        }
        #endregion

        #region different functions, model th failure symptom
        private void txbModelid_TextChanged(object sender, System.EventArgs e)
        {
            // sModelid is cleared first. If the input does not set it again, the box is cleared
            // further down.
            sModelid = "";
            model_sn_input(txbModelid);
        }
        /// <summary>
        /// Handles a completed entry in the model ID, serial number or customer serial number box:
        /// it strips the terminator, normalises the text and sends it to the handler for that box.
        /// </summary>
        private void model_sn_input(TextBox txb)
        {
            txb.BackColor = Color.White;

            // The debug text box shows sPN as it is on entry, before this input is handled.
            txtDebugProductName.Text = sPN;

            string sd;
            sd = txb.Text;

            // Only text that holds a scanner or Enter terminator is processed; anything else
            // returns here. So clearing a box at the end re-enters through TextChanged with empty
            // text and stops at once. The terminator is assumed to be at the end: a tab strips one
            // character, an Enter (CR LF, or LF under Mono) is stripped.
            if (sd.IndexOf("\t", 0, sd.Length) != -1)
            {
                sd = sd.Substring(0, sd.Length - 1);
            }
            else if (sd.IndexOf("\n", 0, sd.Length) != -1)
            {
                sd = sd.TrimEnd('\r', '\n');
            }
            else return;

            // For example, "ab12\r\n" becomes "AB12" after the trim, removechar and ToUpper.
            sd = removechar(sd);   // delete special char
            sd = sd.ToUpper();

            // The box is matched by reference, so only the handler for the sending box runs.
            if (txb == txbCsn) input_Csn(sd);
            if (txb == txbModelid) input_Modelid(sd);

            if (txb == txbSn) input_Sn(sd);

            // Any box whose value was left empty is cleared. The TextChanged that follows sees no
            // terminator and returns at once.
            if (sModelid == "") txbModelid.Text = "";
            if (sSn == "") txbSn.Text = "";
            if (sCsn == "") txbCsn.Text = "";

            // Marking input here makes butCancel_Click ask before discarding.
            bisinput = true;
        }
        #endregion
    }

}
