/*
 * A Windows Forms dialog that registers and deletes MFG ID records held in a data file in the
 * utility folder. On load it fills the delete list from that file through ld5 and ud, and fills
 * the model combo from a product code/name file through pcn, asking it for the "MFGID" list. The
 * operator types an ID ended by Enter or Tab, which input_Csn checks, and then picks a model;
 * butAdd_Click runs save_check, appends one record and rebuilds the list. Deleting removes the
 * selected record from ud, rewrites the whole file and rebuilds the list. The handlers share the
 * captured values sCsn, sCPN, sCustm and sModel, which init_data clears after each save or delete.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace FenveLor
{
	/// <summary>
	///  Summary description for MfgidReg.
	/// </summary>
	public class MfgidReg : System.Windows.Forms.Form
	{
		#region "Delaration"
		private System.Windows.Forms.TextBox txbCsn;
		private System.Windows.Forms.ComboBox cmbCustm;
		private System.Windows.Forms.Label lblCsn;
		private System.Windows.Forms.ComboBox cmbModel;
		private System.Windows.Forms.Label lblCustm;
		private System.Windows.Forms.Label lblModel;
		private System.Windows.Forms.Label lblDebug;
		private System.Windows.Forms.ListBox lbxDPN;
		private System.Windows.Forms.Button butAdd;
		private System.Windows.Forms.Button butDel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label lblLbx;
		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.Button butClear;
		private System.Windows.Forms.Label lblCaution;
		private System.Windows.Forms.ToolTip tipDPN;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Record file: Reset_lbxDPN reads it, butAdd_Click appends to it and butDel_Click
		/// overwrites it.
		/// </summary>
		private string sFilename = HiUtilityMainForm1.sutyfolder +"\\USER_MFGID.dat";
		/// <summary>
		/// Product code/name pairs, read once in MfgidReg_Load to build the model list.
		/// </summary>
		private string sFN_PRDCDNM = HiUtilityMainForm1.sutyfolder +"\\PRDCDNM.dat";
		private string sCPN = "";
		private string sModel = "";
		/// <summary>
		/// Static and public, so a value set before the form opens is shown in the ID box on load;
		/// after a check it holds the accepted upper-case ID or "".
		/// </summary>
		public static string sCsn;
		/// <summary>
		/// These five arrays are filled in parallel by LoadDim, one entry per record at the same
		/// index, and emptied again by clrDim once the list rows are built.
		/// </summary>
		private string[] sCSNkey = {""};
		private string[] sDrvPN  = {""};
		private string[] sModelType = {""};
		private string[] sBarType = {""};
		private string[] sRemark = {""};
		private string[] slbxList = {""};
		private string sCustm = "";
		/// <summary>
		/// Stays -1 until a list row is selected.
		/// </summary>
		private int idelidx = -1;
		private CmbTool cmbt = new CmbTool();
		private string sfModelType = HiUtilityMainForm1.sutyfolder + "\\ModelType.dat";
		private BarCode bc = new BarCode();
		private ShowBox Mes = new ShowBox();
		private LoadDim5 ld5 = new LoadDim5();
		private UserDpn ud = new UserDpn();
		private Mfgid2PrdName mfg2p = new Mfgid2PrdName();
		private PrdCodeName pcn = new PrdCodeName();
		/// <summary>
		/// sKey and sValue1 carry the product file's pairs only during load; sMtList receives the
		/// model names for cmbModel.
		/// </summary>
		private string[] sMtList = {""};
		private string[] sKey = {""};
		private string[] sValue1 = {""};
		#endregion

	/// <summary>
	/// The same WinSize call with the shared width and height fields of HiUtilityMainForm1 runs
	/// again in butClose_Click.
	/// </summary>
	public MfgidReg()
	{
        InitializeComponent();
		this.Text = "Register/Delete MFG ID   " + HiUtilityMainForm1.sPrev;
		WinSize ws = new WinSize();
		ws.getWinSize(this,ref HiUtilityMainForm1.iwMfgidReg, ref HiUtilityMainForm1.ihMfgidReg);
	}
	/// <summary>
	///  Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
		#region Windows Form Designer generated code
		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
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
		this.lblCaution = new System.Windows.Forms.Label();
		this.butClear = new System.Windows.Forms.Button();
		this.lblLbx = new System.Windows.Forms.Label();
		this.tipDPN = new System.Windows.Forms.ToolTip(this.components);
		this.groupBox2.SuspendLayout();
		this.SuspendLayout();
		// 
		// cmbCustm
		// 
		this.cmbCustm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.lblCsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblCsn.Location = new System.Drawing.Point(24, 184);
		this.lblCsn.Name = "lblCsn";
		this.lblCsn.Size = new System.Drawing.Size(128, 24);
		this.lblCsn.TabIndex = 53;
		this.lblCsn.Text = "MFG ID";
		this.lblCsn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// txbCsn
		// 
		this.txbCsn.AcceptsReturn = true;
		this.txbCsn.AcceptsTab = true;
		this.txbCsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.txbCsn.ImeMode = System.Windows.Forms.ImeMode.Disable;
		this.txbCsn.Location = new System.Drawing.Point(152, 184);
		this.txbCsn.MaxLength = 31;
		this.txbCsn.Multiline = true;
		this.txbCsn.Name = "txbCsn";
		this.txbCsn.Size = new System.Drawing.Size(216, 22);
		this.txbCsn.TabIndex = 51;
		this.txbCsn.Text = "";
		this.txbCsn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txbCsn_KeyPress);
		this.txbCsn.TextChanged += new System.EventHandler(this.txbCsn_TextChanged);
		// 
		// cmbModel
		// 
		this.cmbModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.butClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.butClose.Location = new System.Drawing.Point(448, 240);
		this.butClose.Name = "butClose";
		this.butClose.Size = new System.Drawing.Size(64, 32);
		this.butClose.TabIndex = 56;
		this.butClose.Text = "Close";
		this.butClose.Click += new System.EventHandler(this.butClose_Click);
		// 
		// butAdd
		// 
		this.butAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.lblCustm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblCustm.Location = new System.Drawing.Point(24, 216);
		this.lblCustm.Name = "lblCustm";
		this.lblCustm.Size = new System.Drawing.Size(128, 24);
		this.lblCustm.TabIndex = 70;
		this.lblCustm.Text = "MFG ID Type";
		this.lblCustm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// lblModel
		// 
		this.lblModel.BackColor = System.Drawing.SystemColors.Control;
		this.lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.lblDebug.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblDebug.Location = new System.Drawing.Point(416, 176);
		this.lblDebug.Name = "lblDebug";
		this.lblDebug.Size = new System.Drawing.Size(104, 56);
		this.lblDebug.TabIndex = 73;
		this.lblDebug.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// lbxDPN
		// 
		this.lbxDPN.AllowDrop = true;
		this.lbxDPN.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.butDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.butDel.Location = new System.Drawing.Point(440, 96);
		this.butDel.Name = "butDel";
		this.butDel.Size = new System.Drawing.Size(64, 32);
		this.butDel.TabIndex = 58;
		this.butDel.Text = "Delete";
		this.butDel.Click += new System.EventHandler(this.butDel_Click);
		// 
		// groupBox1
		// 
		this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.groupBox2.Location = new System.Drawing.Point(8, 8);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(512, 152);
		this.groupBox2.TabIndex = 77;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Delete";
		// 
		// lblCaution
		// 
		this.lblCaution.BackColor = System.Drawing.SystemColors.Control;
		this.lblCaution.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblCaution.ForeColor = System.Drawing.Color.Red;
		this.lblCaution.Location = new System.Drawing.Point(16, 288);
		this.lblCaution.Name = "lblCaution";
		this.lblCaution.Size = new System.Drawing.Size(384, 16);
		this.lblCaution.TabIndex = 78;
		this.lblCaution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// butClear
		// 
		this.butClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
		this.lblLbx.Font = new System.Drawing.Font("Courier New", 8.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblLbx.Location = new System.Drawing.Point(8, 16);
		this.lblLbx.Name = "lblLbx";
		this.lblLbx.Size = new System.Drawing.Size(376, 16);
		this.lblLbx.TabIndex = 76;
		this.lblLbx.Text = "Cstm.PN   Drv.PN    Model             BarcodeType    Remark";
		this.lblLbx.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
		// 
		// MfgidReg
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
		this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.MinimumSize = new System.Drawing.Size(536, 336);
		this.Name = "MfgidReg";
		this.Text = "MfgidReg";
		this.Load += new System.EventHandler(this.MfgidReg_Load);
		this.groupBox2.ResumeLayout(false);
		this.ResumeLayout(false);

		}
		#endregion

	private void MfgidReg_Load(object sender, System.EventArgs e)
	{
		// Runs first, so ud holds the current records before any duplicate check in save_check.
		Reset_lbxDPN();
		#region "Add list for Model "
		sKey[0] = "";
		sValue1[0] = "";
		// A missing file only shows a warning; loading goes on with whatever the arrays hold.
		if (!ld5.LoadDim(sFN_PRDCDNM, ref sKey, ref sValue1)) ShowMes("Warning! : The required file is not found.\r\n"+sFN_PRDCDNM);
		pcn.addrange(sKey, sValue1);
		pcn.SetDefCount();
		// After pcn has been given the pairs, the fields are set to new one-element arrays.
		sKey = new string[1];
		sValue1 = new string[1];
		pcn.getNewList("MFGID", ref sMtList);
		cmbModel.Items.AddRange(sMtList);
		#endregion
		
		butAdd.Enabled = true;
		butDel.Enabled = true;
		butClear.Enabled = true;

		// The added line break makes the TextChanged handler treat a preset ID as if Enter had
		// been pressed.
		txbCsn.Text = sCsn + "\r\n";
		// Puts the caret at the start, before the trailing line break.
		txbCsn.Select(0,0);
		cmbModel.Focus();
		// With a preset ID, the model combo gets the low tab index.
		if (sCsn != "") cmbModel.TabIndex = 1;
		settooltip();
	}
	private void settooltip()
	{
		tipDPN.SetToolTip(lbxDPN, "Select the data should be removed.");
		tipDPN.SetToolTip(butClear, "Clear selection.");
		tipDPN.SetToolTip(butDel, "Remove the data from the list.");
		tipDPN.SetToolTip(txbCsn, "Input MFG ID. (Max 30 chars)\nEnter key-in required at last.");
		tipDPN.SetToolTip(cmbCustm, "Select or input MFG ID Type.");
		tipDPN.SetToolTip(cmbModel, "Select or input Model.");
		tipDPN.SetToolTip(butAdd, "Register the data to above list.");
		tipDPN.SetToolTip(butClose, "Close this window.");
	}
	/// <summary>
	/// Rebuilds both ud and the visible list from the file; called on load, after a save and after
	/// a delete.
	/// </summary>
	private void Reset_lbxDPN()
	{
		// ud is reloaded from the same arrays that build the list, so a list index points to the
		// same record for ud.del.
		ld5.LoadDim(sFilename, ref sCSNkey, ref sModelType, ref sBarType, ref sRemark, ref sDrvPN);
		ud.refresh();
		ud.addrange(sCSNkey, sModelType, sBarType, sRemark, sDrvPN);
		// One display row per record.
		slbxList = new string[sCSNkey.Length];
		// The rows must be built before clrDim empties the arrays.
		make_list_data();
		ud.clrDim(ref sCSNkey, ref sModelType, ref sBarType, ref sRemark, ref sDrvPN);
		lbxDPN.Items.Clear();
		lbxDPN.Items.AddRange(slbxList);
		lbxDPN.ClearSelected();
	}

	private void txbCsn_TextChanged(object sender, System.EventArgs e)
	{
		string stemp = txbCsn.Text;
		int ichk = 0;
		// Nothing is processed until a tab or line break arrives (the box accepts both), so an ID
		// counts only once Enter or Tab ends it. Only the text before the first tab is used, or
		// else before the first line break.
		if ((ichk = stemp.IndexOf("\t",0,stemp.Length)) != -1) stemp = stemp.Substring(0,ichk);
		else  if ((ichk = stemp.IndexOf("\n",0,stemp.Length)) != -1) stemp = stemp.Substring(0,ichk).TrimEnd('\r');
		else{	txbCsn.BackColor = Color.White;	return;}

		// Example: typing "abc123" and Enter gives "abc123\r\n"; the line break is at 6, the cut
		// and trim give "abc123", and this makes "ABC123", 6 characters, which input_Csn checks.
		stemp = stemp.ToUpper();
		lblDebug.Text = stemp;
		input_Csn(stemp);
		// Writing the text back fires this handler again. The new text holds no tab or line break,
		// so that call only sets the colour to white. The green below must therefore come after
		// this line.
		txbCsn.Text = sCsn;
		if (sCsn != "")
		{
			txbCsn.BackColor = Color.LightGreen;
			cmbModel.Focus();
		}
		lblCaution.Text = "";
	}
	private void input_Csn(string stemp)
	{
		// If bc.CASE_MFGID rejects a 6- or 14-character ID, neither branch runs and sCsn, sCPN and
		// the type list keep their earlier values.
		int ilen = stemp.Length;
		// Only 6- and 14-character IDs are checked. Any other length clears the ID, its prefix and
		// the type list.
		if (ilen == 6 || ilen == 14)
		{
			if (bc.CASE_MFGID(stemp))
			{
				sCsn = stemp;
				// The first 3 characters are kept as the prefix. This is also the key that the
				// duplicate check in save_check tests.
				sCPN = stemp.Substring(0,3);
				cmbCustm.Enabled = true;
				cmbCustm.Text = "";
				cmbCustm.BackColor = Color.White;
				cmbCustm.Items.Clear();
				cmbCustm.Items.Add("MFGID");
				cmbCustm.SelectedIndex = 0;
				// The type list gets the single entry "MFGID", which is selected and then locked.
				cmbCustm.Enabled = false;
				return;
			}
		}
		else
		{
			sCsn = "";
			sCPN = "";
			cmbCustm.Enabled = true;
			cmbCustm.Text = "";
			cmbCustm.BackColor = Color.White;
			cmbCustm.Items.Clear();
		}
	}

	/// <summary>
	/// Fired when input_Csn selects index 0, so sCustm becomes "MFGID" with no user action.
	/// </summary>
	private void cmbCustm_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		cmbCustm.BackColor = Color.LightGreen;
		sCustm = cmbCustm.SelectedItem.ToString();
		lblDebug.Text = sCustm;
		cmbModel.Focus();
		lblCaution.Text = "";
	}
	private void cmbCustm_TextChanged(object sender, System.EventArgs e)
	{
		cmbCustm.BackColor = Color.White;
		// Typed text selects an item only when its upper-case form is in the list; that selection
		// fires SelectedIndexChanged, which sets sCustm and the green colour.
		if (cmbCustm.Items.Contains(cmbCustm.Text.ToUpper())) cmbCustm.SelectedItem = cmbCustm.Text.ToUpper();
	}
	private void cmbModel_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// The chosen model text is captured here; save_check later accepts it only if the combo
		// still shows it.
		sModel = cmbModel.Text;
		lblDebug.Text = sModel;
		if (sModel == "")
			cmbModel.BackColor = Color.White;
		else
			cmbModel.BackColor = Color.LightGreen;
		lblCaution.Text = "";
	}
	private void cmbModel_TextChanged(object sender, System.EventArgs e)
	{
		cmbModel.BackColor = Color.White;
		sModel = "";
		// sModel is set only by SelectedIndexChanged. Typed text counts only when, upper-cased, it
		// matches a listed item.
		if (cmbModel.Items.Contains(cmbModel.Text.ToUpper())) cmbModel.SelectedItem = cmbModel.Text.ToUpper();
	}
	/// <summary>
	/// Also reached through Esc, since this button is the form's CancelButton.
	/// </summary>
	private void butClose_Click(object sender, System.EventArgs e)
	{
		WinSize ws = new WinSize();
		ws.getWinSize(this,ref HiUtilityMainForm1.iwMfgidReg, ref HiUtilityMainForm1.ihMfgidReg);
		Close();
	}

	private void butAdd_Click(object sender, System.EventArgs e)
	{
		// The button is disabled while saving and enabled again on every path.
		butAdd.Enabled = false;

		if (save_check())
		{
			// The record fields go in this order: prefix, model, type, full ID and an empty last
			// field.
			ud.add(sCPN,sModel,sCustm,sCsn,"");
			Csvtool f = new Csvtool();
			// Only the new record is appended to the file. The list is then reloaded from the
			// file.
			f.AppendWriteText(ud.getLastLine(),sFilename);

			// The list and ud are rebuilt from the file, so the next duplicate check sees the new
			// record.
			Reset_lbxDPN();
			init_data();
			txbCsn.Focus();
			lblCaution.Text = "Register Completed.";
		}
		butAdd.Enabled = true;
	}
	/// <summary>
	/// Checks the ID, the type, the model and then the duplicate key in that order. The first
	/// failure shows a message, moves focus to that control and returns false.
	/// </summary>
	private bool save_check()
	{
		// A value counts only while its control still shows it. Any later edit clears it, and the
		// operator must enter or select it again.
		if (sCsn != txbCsn.Text) sCsn = "";
		if (sCustm != cmbCustm.Text) sCustm = "";
		if (sModel != cmbModel.Text) sModel = "";

		string sMessage = "";
		bool breturn = false;
		if (sCsn == "")
		{
			sMessage = "Please input MFG ID (Enter key-in required).";
			txbCsn.Focus();
			ShowMes(sMessage);
		}
		else if (sCustm == "")
		{
			sMessage = "Please select MFG ID Type.";
			cmbCustm.Focus();
			ShowMes(sMessage);
		}
		else if (sModel == "")
		{
			sMessage = "Please select Model.";
			cmbModel.Focus();
			ShowMes(sMessage);
		}
		else if (ud.chkCSNkey(sCPN))
		{
			sMessage = "Please delete old data if you need revise the registered data.";
			cmbModel.Focus();
			ShowMes(sMessage);
		}
		else 
		{
			butAdd.Focus();
			breturn = true;
		}
		return breturn;
	}
	/// <summary>
	/// The message goes both to the red label and to a warning box.
	/// </summary>
	private void ShowMes(string sMessage)
	{
		lblCaution.Text = sMessage;
		Mes.Warning(sMessage);
	}
	private void init_data()
	{
		// Clearing the box fires its TextChanged handler, which finds no line break and only sets
		// the colour to white.
		txbCsn.Clear();
		cmbModel.Text = "";
		// The type list is emptied, so only a newly accepted ID fills it again.
		cmbCustm.Items.Clear();
		cmbCustm.Text = "";
		txbCsn.BackColor = Color.White;
		cmbModel.BackColor = Color.White;
		cmbCustm.BackColor = Color.White;
		sCsn = "";
		sCPN = "";
		sModel = "";
		sCustm = "";
		lblDebug.Text = "";
	}
	private void make_list_data()
	{
		// Each record array must have at least as many entries as slbxList; sDrvPN is loaded but
		// not shown in the rows.
		for (int i = 0; i < slbxList.Length; i++)
		{
			// The columns are 10, 20, 10 and 10 characters wide, 50 in all. They line up because
			// the list uses Courier New.
			slbxList[i] = treatstr(sCSNkey[i],10) + treatstr(sModelType[i],20) + treatstr(sBarType[i],10) + treatstr(sRemark[i],10);
		}
		// This header replaces the designer text, so it always matches the row layout.
		lblLbx.Text = treatstr("MFG ID",10) + treatstr("Model",20) + treatstr("MfgidTyp",10) + treatstr("Remark",10);
	}
	private string treatstr(string stemp, int ilength)
	{
		// Longer text is cut and shorter text is padded with spaces. For example, "Model" at width
		// 20 becomes 5 letters and 15 spaces.
		if (stemp.Length > ilength) stemp = stemp.Substring(0,ilength);
		else  stemp = stemp.PadRight(ilength,' ');
		return stemp;
	}
	private void lbxDPN_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Every row is tested, and with one selected row idelidx ends as that row's index.
		for (int i = 0; i < lbxDPN.Items.Count; i++)
		{
			// This keeps the last selected index. It is not reset when the selection is cleared,
			// so butDel_Click checks for a selection first.
			if (lbxDPN.GetSelected(i)) idelidx = i;
		}
	}

	private void butDel_Click(object sender, System.EventArgs e)
	{
		butDel.Enabled = false;
		if (lbxDPN.SelectedItems.Count > 0)
		{
			ud.del(idelidx);
			Csvtool f = new Csvtool();
			// The whole file is rewritten from the records left in ud, not just the deleted line.
			f.OverWriteText(ud.getNewCsv(),sFilename);
			lblCaution.Text = "";
			Reset_lbxDPN();
			init_data();
			txbCsn.Focus();
			lblCaution.Text = "Delete Completed.";
		}
		else
		{
			string sMessage = "Please select MFG ID you want delete.";
			ShowMes(sMessage);
		}
		butDel.Enabled = true;
	}

	private void butClear_Click(object sender, System.EventArgs e)
	{
		butClear.Enabled = false;
		// idelidx keeps its value; butDel_Click refuses to delete while nothing is selected.
		lbxDPN.ClearSelected();
		lblCaution.Text = "";
		butClear.Enabled = true;
	}

	private void txbCsn_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		// Any key outside the listed set is swallowed. Tab and line feed are allowed here only,
		// because they end the ID.
		System.Text.RegularExpressions.Regex rg1 = new System.Text.RegularExpressions.Regex("[^\b\t\n\r #(-+-/0-9A-Za-z]");
		if (rg1.IsMatch(e.KeyChar.ToString()))  e.Handled = true;
	}

	private void cmbCustm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		// Unlike the ID box, tab and line feed are missing from the allowed set here, so those
		// keys are swallowed.
		System.Text.RegularExpressions.Regex rg1 = new System.Text.RegularExpressions.Regex("[^\b\r #(-+-/0-9A-Za-z]");
		if (rg1.IsMatch(e.KeyChar.ToString()))  e.Handled = true;
	}

	private void cmbModel_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		// Uses the same allowed set as the type combo.
		System.Text.RegularExpressions.Regex rg1 = new System.Text.RegularExpressions.Regex("[^\b\r #(-+-/0-9A-Za-z]");
		if (rg1.IsMatch(e.KeyChar.ToString()))  e.Handled = true;
	}
}
}
