using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenveLor
{
	/// <summary>
	/// Register Drive Part Number: for a customer label whose part number (CPN) no table knows,
	/// registers the drive part number and model in USER_DPN.dat (CSNkey,DrvPN,ModelType,
	/// BarType,Remark). Drive Login sets sCsn to the scanned label, opens this dialog and reloads
	/// USER_DPN.dat afterwards.
	/// </summary>
	public class DrvPrtNmbr : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCsn;
		private System.Windows.Forms.TextBox txbCsn;
		private System.Windows.Forms.Label lblCustm;
		private System.Windows.Forms.Label lblCPN;
		private System.Windows.Forms.Label lblDPN;
		private System.Windows.Forms.TextBox txbDPN;
		private System.Windows.Forms.Label lblModel;
		private System.Windows.Forms.ComboBox cmbModel;
		private System.Windows.Forms.Button butAdd;
		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.Label lblCaution;
		public static string sCsn = "";
		/// <summary>
		/// The path is built when the form is constructed, from sutyfolder's value at that moment.
		/// </summary>
		private string sFilename = HiUtilityMainForm1.sutyfolder + "\\USER_DPN.dat";
		private string sCPN = "";
		private string sCustm = "";
		/// <summary>
		/// Each array starts as one empty entry; LoadDim replaces them through ref.
		/// </summary>
		private string[] sCSNkey = {""};
		private string[] sDrvPN = {""};
		private string[] sModelType = {""};
		private string[] sBarType = {""};
		private string[] sRemark = {""};
		private BarCode bc = new BarCode();
		private ShowBox Mes = new ShowBox();
		private LoadDim5 ld5 = new LoadDim5();
		private UserDpn ud = new UserDpn();

		public DrvPrtNmbr()
		{
			InitializeComponent();
			this.Text = "Register Drive Part Number   " + HiUtilityMainForm1.sPrev;
			WinSize ws = new WinSize();
			ws.getWinSize(this, ref HiUtilityMainForm1.iwDrvPrtNmbr, ref HiUtilityMainForm1.ihDrvPrtNmbr);
		}

		private void InitializeComponent()
		{
			this.lblCsn = new System.Windows.Forms.Label();
			this.txbCsn = new System.Windows.Forms.TextBox();
			this.lblCustm = new System.Windows.Forms.Label();
			this.lblCPN = new System.Windows.Forms.Label();
			this.lblDPN = new System.Windows.Forms.Label();
			this.txbDPN = new System.Windows.Forms.TextBox();
			this.lblModel = new System.Windows.Forms.Label();
			this.cmbModel = new System.Windows.Forms.ComboBox();
			this.butAdd = new System.Windows.Forms.Button();
			this.butClose = new System.Windows.Forms.Button();
			this.lblCaution = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.lblCsn.Location = new System.Drawing.Point(16, 16);
			this.lblCsn.Name = "lblCsn";
			this.lblCsn.Size = new System.Drawing.Size(112, 24);
			this.lblCsn.Text = "Customer S/N";
			this.txbCsn.Location = new System.Drawing.Point(128, 16);
			this.txbCsn.Name = "txbCsn";
			this.txbCsn.ReadOnly = true;
			this.txbCsn.Size = new System.Drawing.Size(232, 20);
			this.txbCsn.TabStop = false;
			this.lblCustm.Location = new System.Drawing.Point(128, 44);
			this.lblCustm.Name = "lblCustm";
			this.lblCustm.Size = new System.Drawing.Size(120, 24);
			this.lblCPN.Location = new System.Drawing.Point(248, 44);
			this.lblCPN.Name = "lblCPN";
			this.lblCPN.Size = new System.Drawing.Size(112, 24);
			this.lblDPN.Location = new System.Drawing.Point(16, 76);
			this.lblDPN.Name = "lblDPN";
			this.lblDPN.Size = new System.Drawing.Size(112, 24);
			this.lblDPN.Text = "Drive P/N";
			this.txbDPN.Location = new System.Drawing.Point(128, 76);
			this.txbDPN.MaxLength = 20;
			this.txbDPN.Name = "txbDPN";
			this.txbDPN.Size = new System.Drawing.Size(232, 20);
			this.txbDPN.TabIndex = 0;
			this.lblModel.Location = new System.Drawing.Point(16, 108);
			this.lblModel.Name = "lblModel";
			this.lblModel.Size = new System.Drawing.Size(112, 24);
			this.lblModel.Text = "Model";
			this.cmbModel.Location = new System.Drawing.Point(128, 108);
			this.cmbModel.MaxLength = 30;
			this.cmbModel.Name = "cmbModel";
			this.cmbModel.Size = new System.Drawing.Size(232, 21);
			this.cmbModel.TabIndex = 1;
			this.butAdd.Location = new System.Drawing.Point(168, 176);
			this.butAdd.Name = "butAdd";
			this.butAdd.Size = new System.Drawing.Size(88, 24);
			this.butAdd.TabIndex = 2;
			this.butAdd.Text = "Register";
			this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
			this.butClose.Location = new System.Drawing.Point(272, 176);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(88, 24);
			this.butClose.TabIndex = 3;
			this.butClose.Text = "Close";
			this.butClose.Click += new System.EventHandler(this.butClose_Click);
			this.lblCaution.ForeColor = System.Drawing.Color.Red;
			this.lblCaution.Location = new System.Drawing.Point(16, 144);
			this.lblCaution.Name = "lblCaution";
			this.lblCaution.Size = new System.Drawing.Size(344, 24);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(376, 213);
			this.Controls.Add(this.lblCsn);
			this.Controls.Add(this.txbCsn);
			this.Controls.Add(this.lblCustm);
			this.Controls.Add(this.lblCPN);
			this.Controls.Add(this.lblDPN);
			this.Controls.Add(this.txbDPN);
			this.Controls.Add(this.lblModel);
			this.Controls.Add(this.cmbModel);
			this.Controls.Add(this.butAdd);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.lblCaution);
			this.Name = "DrvPrtNmbr";
			this.Load += new System.EventHandler(this.DrvPrtNmbr_Load);
			this.ResumeLayout(false);
		}

		private void DrvPrtNmbr_Load(object sender, System.EventArgs e)
		{
			// The models CPN_MDL.dat already knows are offered; another one may be typed.
			ld5.LoadDim(HiUtilityMainForm1.sutyfolder + "\\CPN_MDL.dat", ref sCSNkey, ref sDrvPN, ref sModelType, ref sBarType, ref sRemark);
			foreach (string s in sModelType)
			{
				// Empty names and repeats are skipped, since many CPN rows share one model.
				if (s != "" && !cmbModel.Items.Contains(s)) cmbModel.Items.Add(s);
			}
			// This must run before the labels are set, because it fills sCustm and sCPN.
			input_Csn(sCsn);
			txbCsn.Text = sCsn;
			lblCustm.Text = sCustm;
			lblCPN.Text = sCPN;
			txbDPN.Focus();
		}

		/// <summary>
		/// Finds the label's format and its customer part number the way Drive Login reads it.
		/// </summary>
		private void input_Csn(string stemp)
		{
			// s1-s5 only receive outputs that are not used here.
			string s1 = "", s2 = "", s3 = "", s4 = "", s5 = "";
			sCPN = "";
			sCustm = "";
			// This else-if chain is not split by length, so the first format that matches wins.
			if (bc.MS2D(stemp)) { sCustm = "MS2D"; bc.MS2D(stemp, ref s1, ref s2, ref s3, ref s4, ref sCPN, ref s5, ref s1); }
			else if (bc.CASE_IBM_EVRITRA(stemp)) { sCustm = "IBM_EVRITRA"; bc.CASE_IBM_EVRITRA(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_GENERIC_22(stemp)) { sCustm = "GENERIC_22"; bc.CASE_GENERIC_22(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_TORRITIX(stemp)) { sCustm = "TORRITIX"; bc.CASE_TORRITIX(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_GENERIC_17(stemp)) { sCustm = "GENERIC_17"; bc.CASE_GENERIC_17(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_HP_MOBILE(stemp)) { sCustm = "HP_MOBILE"; bc.CASE_HP_MOBILE(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_APPLE(stemp)) { sCustm = "APPLE"; bc.CASE_APPLE(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_PELVITIA(stemp)) { sCustm = "PELVITIA"; bc.CASE_PELVITIA(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_SOLVIMEX(stemp)) { sCustm = "SOLVIMEX"; bc.CASE_SOLVIMEX(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_DRAVIRIA_RSD(stemp)) { sCustm = "DRAVIRIA_RSD"; bc.CASE_DRAVIRIA_RSD(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_SUN_11(stemp)) { sCustm = "SUN_11"; bc.CASE_SUN_11(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_SUN_10(stemp)) { sCustm = "SUN_10"; bc.CASE_SUN_10(stemp, ref sCPN, ref s1, ref s2); }
			else if (bc.CASE_HP_DESKTOP(stemp)) { sCustm = "HP_DESKTOP"; bc.CASE_HP_DESKTOP(stemp, ref sCPN, ref s1, ref s2); }
		}

		private void butAdd_Click(object sender, System.EventArgs e)
		{
			// Trimming makes whitespace-only input count as empty, and the stored values are upper
			// case.
			string sDPN = txbDPN.Text.Trim().ToUpper();
			string sModel = cmbModel.Text.Trim().ToUpper();
			// An empty sCPN means no format in input_Csn matched the label.
			if (sCPN == "")
				ShowMes("Not support label format.");
			else if (sDPN == "")
			{
				txbDPN.Focus();
				ShowMes("Please input Drive Part Number.");
			}
			else if (sModel == "")
			{
				cmbModel.Focus();
				ShowMes("Please select Model.");
			}
			else
			{
				// add must come first: getLastLine then returns this entry, so the file gets the
				// same line the table holds.
				ud.add(sCPN, sDPN, sModel, sCustm, "");
				Csvtool ct = new Csvtool();
				ct.AppendWriteText(ud.getLastLine(), sFilename);
				lblCaution.Text = "Register Completed.";
				// This closes without the getWinSize call that butClose_Click makes.
				Close();
			}
		}

		private void butClose_Click(object sender, System.EventArgs e)
		{
			WinSize ws = new WinSize();
			ws.getWinSize(this, ref HiUtilityMainForm1.iwDrvPrtNmbr, ref HiUtilityMainForm1.ihDrvPrtNmbr);
			Close();
		}

		private void ShowMes(string sMessage)
		{
			lblCaution.Text = sMessage;
			Mes.Warning(sMessage);
		}
	}
}
