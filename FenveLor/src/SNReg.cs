/*
 * A Windows Forms dialog that keeps a list of serial-number records in a data file under
 * HiUtilityMainForm1.sutyfolder, showing them for deletion and accepting new ones. On load,
 * Reset_lbxDPN reads the records into ud and fills the list box, and the product code file fills
 * the model combo. A serial is committed from the text box, checked by input_Csn, and locks the
 * type combo to "SN_8". Register then runs save_check and appends one line, while Delete removes a
 * row and rewrites the whole file. Both reload the list and reset the inputs afterwards. The
 * handlers share the state held in sCsn, sCPN, sCustm, sModel and idelidx.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// Register/Delete Serial Number
    /// Serial Number Registration
    /// </summary>
    public class SNReg : Form
    {
        private TextBox txbCsn;
        private ComboBox cmbCustm;
        private Label lblCsn;
        private ComboBox cmbModel;
        private Label lblCustm;
        private Label lblModel;

        /// <summary>
        /// Records file read by Reset_lbxDPN, appended to by Register and fully rewritten by
        /// Delete.
        /// </summary>
        private string sFilename = HiUtilityMainForm1.sutyfolder + @"\USER_SN8.dat";
        private string sFN_PRDCDNM = HiUtilityMainForm1.sutyfolder + @"\PRDCDNM.dat";
        private Label lblDebug;
        /// <summary>
        /// Key derived in input_Csn from the decoded serial; it is both what gets stored as the
        /// record key and what the duplicate check in save_check tests.
        /// </summary>
        private string sCPN = "";
        private string sModel = "";
        private ListBox lbxDPN;
        private Button butAdd;
        private Button butDel;

        /// <summary>
        /// These five arrays are filled by ref from the records file, read in parallel by index in
        /// make_list_data, then handed to ud.clrDim.
        /// </summary>
        private string[] sCSNkey = { "" };
        private string[] sDrvPN = { "" };
        private string[] sModelType = { "" };
        private string[] sBarType = { "" };
        private string[] sRemark = { "" };

        private string[] slbxList = { "" };

        /// <summary>
        /// Static, so a value set before the form opens is preloaded into the text box by
        /// SNReg_Load and committed through txbCsn_TextChanged.
        /// </summary>
        public static string sCsn;

        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label lblLbx;
        private Button butClose;
        private Button butClear;
        private string sCustm = "";
        /// <summary>
        /// Index of the last list row seen selected, passed to ud.del; it keeps its old value when
        /// the selection is cleared, which is why butDel_Click checks SelectedItems first.
        /// </summary>
        private int idelidx = -1;
        private Label lblCaution;
        private CmbTool cmbt = new CmbTool();

        private BarCode bc = new BarCode();
        private ShowBox Mes = new ShowBox();
        private LoadDim5 ld5 = new LoadDim5();
        private UserDpn ud = new UserDpn();
        private Mfgid2PrdName mfg2p = new Mfgid2PrdName();
        PrdCodeName pcn = new PrdCodeName();

        /// <summary>
        /// Reused as the output buffer for each pcn.getNewList call while building the model combo.
        /// </summary>
        private string[] sMtList = { "" };
        private string[] sKey = { "" };
        private string[] sValue1 = { "" };
        private ToolTip tipDPN;
        private System.ComponentModel.IContainer components;

        public SNReg()
        {
            InitializeComponent();

            //用HiUtilityMainForm1.sPrev來顯示檔名或是Sample中的檔名
            this.Text = "Register/Delete Serial Number   " + HiUtilityMainForm1.sPrev;
            // Passes the form and the shared width and height fields by ref; butClose_Click makes
            // the same call before closing.
            WinSize ws = new WinSize();
            ws.getWinSize(this, ref HiUtilityMainForm1.iwSNReg, ref HiUtilityMainForm1.ihSNReg);
        }

        /// <summary>
        /// 清除任何正在被使用的資源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form 設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbCustm = new System.Windows.Forms.ComboBox();
            this.lblCsn = new System.Windows.Forms.Label();
            this.txbCsn = new System.Windows.Forms.TextBox();
            this.cmbModel = new System.Windows.Forms.ComboBox();
            this.butClose = new System.Windows.Forms.Button();
            this.butAdd = new System.Windows.Forms.Button();
            this.lblCustm = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblDebug = new System.Windows.Forms.Label();
            this.lbxDPN = new System.Windows.Forms.ListBox();
            this.butDel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.butClear = new System.Windows.Forms.Button();
            this.lblLbx = new System.Windows.Forms.Label();
            this.lblCaution = new System.Windows.Forms.Label();
            this.tipDPN = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbCustm
            // 
            this.cmbCustm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbCustm.Location = new System.Drawing.Point(152, 216);
            this.cmbCustm.Name = "cmbCustm";
            this.cmbCustm.Size = new System.Drawing.Size(152, 21);
            this.cmbCustm.TabIndex = 52;
            this.cmbCustm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbCustm_KeyPress);
            this.cmbCustm.TextChanged += new System.EventHandler(this.cmbCustm_TextChanged);
            this.cmbCustm.SelectedIndexChanged += new System.EventHandler(this.cmbCustm_SelectedIndexChanged);
            // 
            // lblCsn
            // 
            this.lblCsn.BackColor = System.Drawing.SystemColors.Control;
            this.lblCsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCsn.Location = new System.Drawing.Point(24, 184);
            this.lblCsn.Name = "lblCsn";
            this.lblCsn.Size = new System.Drawing.Size(128, 24);
            this.lblCsn.TabIndex = 53;
            this.lblCsn.Text = "Serial Number";
            this.lblCsn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txbCsn
            // 
            this.txbCsn.AcceptsReturn = true;
            this.txbCsn.AcceptsTab = true;
            this.txbCsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txbCsn.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txbCsn.Location = new System.Drawing.Point(152, 184);
            this.txbCsn.MaxLength = 31;
            this.txbCsn.Multiline = true;
            this.txbCsn.Name = "txbCsn";
            this.txbCsn.Size = new System.Drawing.Size(216, 22);
            this.txbCsn.TabIndex = 51;
            this.txbCsn.Text = "";
            this.txbCsn.TextChanged += new System.EventHandler(this.txbCsn_TextChanged);
            this.txbCsn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txbCsn_KeyPress);
            // 
            // cmbModel
            // 
            this.cmbModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbModel.Location = new System.Drawing.Point(152, 248);
            this.cmbModel.Name = "cmbModel";
            this.cmbModel.Size = new System.Drawing.Size(152, 21);
            this.cmbModel.TabIndex = 53;
            this.cmbModel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbModel_KeyPress);
            this.cmbModel.TextChanged += new System.EventHandler(this.cmbModel_TextChanged);
            this.cmbModel.SelectedIndexChanged += new System.EventHandler(this.cmbModel_SelectedIndexChanged);
            // 
            // butClose
            // 
            this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butClose.Location = new System.Drawing.Point(448, 240);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(64, 32);
            this.butClose.TabIndex = 56;
            this.butClose.Text = "Close";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butAdd
            // 
            this.butAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butAdd.Location = new System.Drawing.Point(328, 240);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(64, 32);
            this.butAdd.TabIndex = 55;
            this.butAdd.Text = "Register";
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // lblCustm
            // 
            this.lblCustm.BackColor = System.Drawing.SystemColors.Control;
            this.lblCustm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustm.Location = new System.Drawing.Point(24, 216);
            this.lblCustm.Name = "lblCustm";
            this.lblCustm.Size = new System.Drawing.Size(128, 24);
            this.lblCustm.TabIndex = 70;
            this.lblCustm.Text = "Serial Number Type";
            this.lblCustm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModel
            // 
            this.lblModel.BackColor = System.Drawing.SystemColors.Control;
            this.lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModel.Location = new System.Drawing.Point(24, 248);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(128, 24);
            this.lblModel.TabIndex = 71;
            this.lblModel.Text = "Model";
            this.lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDebug
            // 
            this.lblDebug.BackColor = System.Drawing.SystemColors.Control;
            this.lblDebug.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDebug.Location = new System.Drawing.Point(416, 176);
            this.lblDebug.Name = "lblDebug";
            this.lblDebug.Size = new System.Drawing.Size(104, 56);
            this.lblDebug.TabIndex = 73;
            this.lblDebug.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbxDPN
            // 
            this.lbxDPN.AllowDrop = true;
            this.lbxDPN.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbxDPN.HorizontalScrollbar = true;
            this.lbxDPN.ItemHeight = 15;
            this.lbxDPN.Location = new System.Drawing.Point(8, 32);
            this.lbxDPN.Name = "lbxDPN";
            this.lbxDPN.Size = new System.Drawing.Size(408, 109);
            this.lbxDPN.TabIndex = 57;
            this.lbxDPN.SelectedIndexChanged += new System.EventHandler(this.lbxDPN_SelectedIndexChanged);
            // 
            // butDel
            // 
            this.butDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butDel.Location = new System.Drawing.Point(440, 96);
            this.butDel.Name = "butDel";
            this.butDel.Size = new System.Drawing.Size(64, 32);
            this.butDel.TabIndex = 58;
            this.butDel.Text = "Delete";
            this.butDel.Click += new System.EventHandler(this.butDel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 168);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 112);
            this.groupBox1.TabIndex = 76;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Register";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.butClear);
            this.groupBox2.Controls.Add(this.lblLbx);
            this.groupBox2.Controls.Add(this.butDel);
            this.groupBox2.Controls.Add(this.lbxDPN);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(512, 152);
            this.groupBox2.TabIndex = 77;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Delete";
            // 
            // butClear
            // 
            this.butClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butClear.Location = new System.Drawing.Point(432, 40);
            this.butClear.Name = "butClear";
            this.butClear.Size = new System.Drawing.Size(72, 32);
            this.butClear.TabIndex = 77;
            this.butClear.Text = "Clear select";
            this.butClear.Click += new System.EventHandler(this.butClear_Click);
            // 
            // lblLbx
            // 
            this.lblLbx.BackColor = System.Drawing.SystemColors.Control;
            this.lblLbx.Font = new System.Drawing.Font("Courier New", 8.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLbx.Location = new System.Drawing.Point(8, 16);
            this.lblLbx.Name = "lblLbx";
            this.lblLbx.Size = new System.Drawing.Size(376, 16);
            this.lblLbx.TabIndex = 76;
            this.lblLbx.Text = "Cstm.PN   Drv.PN    Model             BarcodeType    Remark";
            this.lblLbx.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblCaution
            // 
            this.lblCaution.BackColor = System.Drawing.SystemColors.Control;
            this.lblCaution.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaution.ForeColor = System.Drawing.Color.Red;
            this.lblCaution.Location = new System.Drawing.Point(16, 288);
            this.lblCaution.Name = "lblCaution";
            this.lblCaution.Size = new System.Drawing.Size(384, 16);
            this.lblCaution.TabIndex = 78;
            this.lblCaution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SNReg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.butClose;
            this.ClientSize = new System.Drawing.Size(528, 309);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.lblCustm);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.butAdd);
            this.Controls.Add(this.txbCsn);
            this.Controls.Add(this.cmbModel);
            this.Controls.Add(this.lblCsn);
            this.Controls.Add(this.cmbCustm);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblDebug);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblCaution);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(536, 336);
            this.Name = "SNReg";
            this.Text = "SNReg";
            this.Load += new System.EventHandler(this.SNReg_Load);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// SNReg_List:Window立起時的Setting。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SNReg_Load(object sender, System.EventArgs e)
        {
            // Loads and shows the existing records before any of the input controls are prepared.
            Reset_lbxDPN();

            //PRODUCT檔讀取
            sKey[0] = "";
            sValue1[0] = "";
            // A missing product file only raises a warning; loading continues and pcn still
            // receives whatever the arrays hold.
            if (!ld5.LoadDim(sFN_PRDCDNM, ref sKey, ref sValue1))
            {
                ShowMes("Warning! : The required file is not found.\r\n" + sFN_PRDCDNM);
            }
            pcn.addrange(sKey, sValue1);
            pcn.SetDefCount();

            // Fresh one-element arrays replace the loaded ones once pcn has taken their contents.
            sKey = new string[1];
            sValue1 = new string[1];

            //機種下拉選單設定
            pcn.getNewList("UNKNOWN", ref sMtList);
            // The "UNKNOWN" list goes in first and the "MFGID" list is appended after it, so it
            // follows in the combo.
            cmbModel.Items.AddRange(sMtList);
            pcn.getNewList("MFGID", ref sMtList);
            cmbModel.Items.AddRange(sMtList);

            butAdd.Enabled = true;
            butDel.Enabled = true;
            butClear.Enabled = true;

            // The appended line break makes TextChanged commit the preset serial right away. If
            // sCsn is null, the text is just "\r\n", so input_Csn receives "" and sets sCsn to "".
            txbCsn.Text = sCsn + "\r\n";
            txbCsn.Select(0, 0);
            cmbModel.Focus();

            // With a preset serial, Model is given an earlier tab position.
            if (sCsn != "")
            {
                cmbModel.TabIndex = 1;
            }

            settooltip();
        }

        /// <summary>
        /// tooltip:Display the tooltip.
        /// </summary>
        private void settooltip()
        {
            //
            //Delete list
            //
            //Select the data should be removed.
            tipDPN.SetToolTip(this.lbxDPN, "Select the data should be removed.");
            //Clear selection.
            tipDPN.SetToolTip(this.butClear, "Clear selection.");
            //Remove the data from the list.
            tipDPN.SetToolTip(this.butDel, "Remove the data from the list.");
            //
            //Register list
            //
            //Serial Number (Max 30 chars)\nEnter key-in required at last.
            //意思：請輸入S/N。最大長度31，輸入完成後請按Enter。
            tipDPN.SetToolTip(this.txbCsn, "Input Serial Number. (Max 30 chars)\nEnter key-in required at last.");
            //選擇個客戶的BarCode制式(SN_8...)。
            tipDPN.SetToolTip(this.cmbCustm, "Select or input Serial Number Type.");
            tipDPN.SetToolTip(this.cmbModel, "Select or input Model.");
            tipDPN.SetToolTip(this.butAdd, "Register the data to above list.");
            tipDPN.SetToolTip(this.butClose, "Close this window.");
        }

        /// <summary>
        /// lbxDPN_Reset: add data to display
        /// </summary>
        private void Reset_lbxDPN()
        {
            //load file USER_SN8.dat
            ld5.LoadDim(sFilename, ref sCSNkey, ref sModelType, ref sBarType, ref sRemark, ref sDrvPN);

            // ud is emptied before the reload, so its contents always mirror the file just read,
            // row for row in file order.
            ud.refresh();
            ud.addrange(sCSNkey, sModelType, sBarType, sRemark, sDrvPN);
            // One display row per loaded key; make_list_data indexes the other four arrays by the
            // same positions.
            slbxList = new string[sCSNkey.Length];
            make_list_data();
            // Runs only after make_list_data has used the arrays, since the list text is built
            // from them.
            ud.clrDim(ref sCSNkey, ref sModelType, ref sBarType, ref sRemark, ref sDrvPN);

            //setup ListBox
            lbxDPN.Items.Clear();
            lbxDPN.Items.AddRange(slbxList);
            lbxDPN.ClearSelected();
        }

        private void txbCsn_TextChanged(object sender, System.EventArgs e)
        {
            // Writing txbCsn.Text below fires this handler again. That text holds no tab or break,
            // so the nested call only whitens the box and returns, and the green colour set
            // afterwards wins.
            string stemp = txbCsn.Text;
            int ipnt;
            // Input counts as entered only once a tab or line break reaches the multiline box, and only
            // the text before it is used. A tab is searched first, so it wins when both are
            // present.
            if ((ipnt = stemp.IndexOf("\t", 0, stemp.Length)) != -1)
            {
                stemp = stemp.Substring(0, ipnt);
            }
            else
                if ((ipnt = stemp.IndexOf("\n", 0, stemp.Length)) != -1)
            {
                stemp = stemp.Substring(0, ipnt).TrimEnd('\r');
            }
            else
            {
                txbCsn.BackColor = System.Drawing.Color.White;
                return;
            }
            // Input is upper-cased before validation, so "ab12cd34" is tested as "AB12CD34".
            stemp = stemp.ToUpper();
            lblDebug.Text = stemp;

            input_Csn(stemp);

            // A rejected serial leaves sCsn empty, so this clears the box; an accepted one
            // replaces the text and drops the terminator.
            txbCsn.Text = sCsn;
            if (sCsn != "")
            {
                txbCsn.BackColor = System.Drawing.Color.LightGreen;
                cmbModel.Focus();
            }

            lblCaution.Text = "";
        }

        /// <summary>
        /// input_Csn:從S/N判斷是幾碼的，如果是8碼的就判定是SN_8。
        /// </summary>
        /// <param name="stemp"></param>
        private void input_Csn(string stemp)
        {
            int ilen = stemp.Length;
            // Only 8- or 14-character input is handed to bc.GET_SN_8; every other length is
            // rejected without a call.
            if ((ilen == 8) || (ilen == 14))//8NC的情況
            {
                string sSn = "";
                if (bc.GET_SN_8(stemp, ref sSn))
                {
                    sCsn = stemp;
                    // Takes characters 0–1 and 7 of the decoded value, so "AB12345C" gives "ABC";
                    // sSn needs at least eight characters.
                    sCPN = sSn.Substring(0, 2) + sSn.Substring(7, 1);//CPN, 考慮字母型的區分
                    cmbCustm.Enabled = true;
                    cmbCustm.Text = "";
                    cmbCustm.BackColor = System.Drawing.Color.White;
                    cmbCustm.Items.Clear();
                    cmbCustm.Items.Add("SN_8");
                    // Selecting the only item fires cmbCustm_SelectedIndexChanged, which stores
                    // "SN_8" in sCustm, before the combo is locked.
                    cmbCustm.SelectedIndex = 0;
                    cmbCustm.Enabled = false;
                    return;
                }
            }

            // Rejection clears the serial and key and leaves the type combo enabled but with no
            // items.
            sCsn = "";
            sCPN = "";

            cmbCustm.Enabled = true;
            cmbCustm.Text = "";
            cmbCustm.BackColor = System.Drawing.Color.White;
            cmbCustm.Items.Clear();
        }

        private void cmbCustm_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cmbCustm.BackColor = System.Drawing.Color.LightGreen;
            // sCustm is the value later checked by save_check against the combo text.
            sCustm = cmbCustm.SelectedItem.ToString();
            lblDebug.Text = sCustm;
            cmbModel.Focus();

            lblCaution.Text = "";
        }

        private void cmbCustm_TextChanged(object sender, System.EventArgs e)
        {
            cmbCustm.BackColor = System.Drawing.Color.White;
            // Typing a name matching an item (case-insensitively for upper-case items) selects it,
            // which sets sCustm through the selection handler.
            if (cmbCustm.Items.Contains(cmbCustm.Text.ToUpper())) cmbCustm.SelectedItem = cmbCustm.Text.ToUpper();
        }

        /// <summary>
        /// test: Select Model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbModel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            sModel = cmbModel.Text;
            lblDebug.Text = sModel;
            // Empty text shows white and a value shows green, mirroring the other inputs.
            if (sModel == "")
            {
                cmbModel.BackColor = System.Drawing.Color.White;
            }
            else
            {
                cmbModel.BackColor = System.Drawing.Color.LightGreen;
            }

            lblCaution.Text = "";
        }

        private void cmbModel_TextChanged(object sender, System.EventArgs e)
        {
            cmbModel.BackColor = System.Drawing.Color.White;
            // Every edit invalidates the stored model; only selecting an item or typing one that
            // matches it sets sModel again.
            sModel = "";
            if (cmbModel.Items.Contains(cmbModel.Text.ToUpper())) cmbModel.SelectedItem = cmbModel.Text.ToUpper();
        }

        /// <summary>
        /// butClose:關閉Windows
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butClose_Click(object sender, System.EventArgs e)
        {
            WinSize ws = new WinSize();
            // Reports the current size through the shared fields before the form closes.
            ws.getWinSize(this, ref HiUtilityMainForm1.iwSNReg, ref HiUtilityMainForm1.ihSNReg);

            Close();
        }

        /// <summary>
        /// butAdd:Register ：登錄資料到file USER_SN8.dat
        /// </summary>
        private void butAdd_Click(object sender, System.EventArgs e)
        {
            // The button stays disabled while this runs and is re-enabled whatever the outcome.
            butAdd.Enabled = false;
            if (save_check()) 
            {
                // The record goes into ud first, then ud.getLastLine supplies the single line
                // appended to the file, so existing lines are not rewritten.
                ud.add(sCPN, sModel, sCustm, sCsn, "");

                Csvtool ct = new Csvtool();
                ct.AppendWriteText(ud.getLastLine(), sFilename);

                // Reloading from the file refreshes both ud and the list before the inputs are
                // reset.
                Reset_lbxDPN();
                init_data();
                txbCsn.Focus();
                lblCaution.Text = "Register Completed.";
            }
            butAdd.Enabled = true;
        }

        private bool save_check()
        {
            // Text edited after commit no longer equals the stored value, so that value is voided.
            // For example, committing "AB12CD34" and then typing more forces the serial prompt.
            if (sCsn != txbCsn.Text)
            {
                sCsn = "";
            }
            
            if (sCustm != cmbCustm.Text)
            {
                sCustm = "";
            }

            if (sModel != cmbModel.Text)
            {
                sModel = "";
            }

            string stemp = "";
            bool bflag = false;
            // The first failing check, in field order, shows its message and takes focus; a key
            // already known to ud.chkCSNkey is refused last.
            if (sCsn == "")
            {
                stemp = "Please input Serial Number (Enter key-in required).";
                txbCsn.Focus();
                ShowMes(stemp);
            }
            else
                if (sCustm == "")
            {
                stemp = "Please select Serial Number Type.";
                cmbCustm.Focus();
                ShowMes(stemp);
            }
            else
                if (sModel == "")
            {
                stemp = "Please select Model.";
                cmbModel.Focus();
                ShowMes(stemp);
            }
            else
                if (ud.chkCSNkey(sCPN))
            {
                // A key is never registered twice; changing a record means deleting it first and
                // then registering it again.
                stemp = "Please delete old data if you need revise the registered data.";
                cmbModel.Focus();
                ShowMes(stemp);
            }
            else
            {
                butAdd.Focus();
                bflag = true;
            }
            return bflag;
        }

        private void ShowMes(string sMessage)
        {
            // The message goes both to the red label and to a warning box.
            lblCaution.Text = sMessage;
            Mes.Warning(sMessage);
        }

        private void init_data()
        {
            txbCsn.Clear();
            cmbModel.Text = "";
            // The type items are cleared, so the type must come again from a newly committed
            // serial.
            cmbCustm.Items.Clear();
            cmbCustm.Text = "";

            txbCsn.BackColor = System.Drawing.Color.White;
            cmbModel.BackColor = System.Drawing.Color.White;
            cmbCustm.BackColor = System.Drawing.Color.White;

            sCsn = "";
            sCPN = "";
            sModel = "";
            sCustm = "";

            lblDebug.Text = "";
        }

        private void make_list_data()
        {
            // Each row is 50 fixed-width characters (widths 10, 20, 10, 10), which line up as
            // columns in the monospaced list font.
            for (int ii = 0; ii < slbxList.Length; ii++)
            {
                slbxList[ii] = treatstr(sCSNkey[ii], 10)
                            + treatstr(sModelType[ii], 20)
                            + treatstr(sBarType[ii], 10)
                            + treatstr(sRemark[ii], 10);
            }
            // The header is rebuilt with the same widths, replacing the designer's caption text.
            lblLbx.Text = treatstr("S/N", 10) + treatstr("Model", 20)
                        + treatstr("S/NTyp", 10) + treatstr("Remark", 10);
        }

        private string treatstr(string stemp, int ilength)
        {
            // Longer text is cut and shorter text padded, so "Model" at width 20 becomes "Model"
            // plus 15 spaces.
            if (stemp.Length > ilength)
            {
                stemp = stemp.Substring(0, ilength);
            }
            else
            {
                stemp = stemp.PadRight(ilength, ' ');
            }

            return stemp;
        }

        /// <summary>
        /// lbxDPN:Selected the item you want delete.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxDPN_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps the last selected row found; the list row index is what butDel_Click passes to
            // ud.del.
            for (int ii = 0; ii < lbxDPN.Items.Count; ii++)
            {
                if (lbxDPN.GetSelected(ii))
                {
                    idelidx = ii;
                }
            }
        }

        /// <summary>
        /// butDel:Delete Button to single item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butDel_Click(object sender, System.EventArgs e)
        {
            butDel.Enabled = false;
            // The selection count, not idelidx, decides whether anything is deleted.
            if (lbxDPN.SelectedItems.Count > 0)
            {
                ud.del(idelidx);
                Csvtool ct = new Csvtool();

                // Deletion rewrites the whole file from ud.getNewCsv, then reloads it so list
                // positions match ud again.
                ct.OverWriteText(ud.getNewCsv(), sFilename);
                lblCaution.Text = "";
                Reset_lbxDPN();
                init_data();
                txbCsn.Focus();
                lblCaution.Text = "Delete Completed.";
            }
            else
            {
                string stemp = "Please select Serial Number you want delete.";
                ShowMes(stemp);
            }
            butDel.Enabled = true;
        }


        /// <summary>
        /// butClear_Click: Clear select
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butClear_Click(object sender, System.EventArgs e)
        {
            butClear.Enabled = false;
            // Only clears the list selection; idelidx keeps its last value.
            lbxDPN.ClearSelected();
            lblCaution.Text = "";
            butClear.Enabled = true;
        }

        private void txbCsn_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //半形數字（0-9）、半形字母（a-z和A-Z）
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^\b\t\n\r #(-+-/0-9A-Za-z]");
            // The pattern matches any key outside the allowed letters, digits, space, some
            // punctuation and control keys, and such keys are swallowed. This box also accepts tab
            // and line feed, since they commit the entry.
            if (reg.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        private void cmbCustm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^\b\r #(-+-/0-9A-Za-z]");
            // Same filter as the serial box but without tab and line feed, since this combo needs
            // no commit key.
            if (reg.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        private void cmbModel_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Same character filter as the type combo.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^\b\r #(-+-/0-9A-Za-z]");
            if (reg.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

    }
}
