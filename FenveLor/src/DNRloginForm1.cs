using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;

namespace FenveLor
{
	/// <summary>
	/// DNLoginForm1.csの概測の説明です。
	/// </summary>
	public class DNRloginForm1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button butCancel;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label lblCsn;
		private System.Windows.Forms.Label lblSn;
		private System.Windows.Forms.Label lblModelid;
		private System.Windows.Forms.Label lblDmodel;
		private System.Windows.Forms.ComboBox cmbSSN;
		private System.Windows.Forms.ComboBox cmbNR;
		private System.Windows.Forms.ListBox lbxNR;
		private System.Windows.Forms.Label lblNR;
		public uint uiNRerr = 0;

		public string sNRcode = "";
		public string sNRerr = "";
		public string sModelid = "";
		public string sModel = "";
		public string sSn = "";
		public string sCsn = "";
		public string sISN = "";
		public string sLogsn = "";
		public string sCPN = "";
		public string sPrev = HiUtilityMainForm1.sPrev;
		public string sLsn = "";
		public string sPN = "";
		public string sDPN = "";
		public string sErrFAL1N = "";
		public string sErrSTDN = "";
		public string sErrSTDDcrp = "";
		public string sCAdat = "";
		public string sCBdat = "";
		public string sCCdat = "";
		public string sCDdat = "";
		public string sCEdat = "";
		public string sCFdat = "";
		public string sCGdat = "";
		public string sCIdat = "";
		public string sWeek = "";
		public string sDay = "";
		public string sMonth = "";
		public string sYear = HiUtilityMainForm1.sYearNow;
		public string sFaildate = "";
		public string sDayMfg = "";
		public string sMonthMfg = "";
		public string sYearMfg = HiUtilityMainForm1.sYearMfg;
		public string sMFGdate = "";
		private string sMFGdateTemp = "";
		private DateTime dtMFG = new DateTime();
		private DateTime dtFAIL = new DateTime();
		public string sVIerr ="";
		public string sTesterName = HiUtilityMainForm1.sTesterName;
		public string sUserName = HiUtilityMainForm1.sUserName;
		public string scmbC1 = HiUtilityMainForm1.scmbC1;
		public string scmbC2 = HiUtilityMainForm1.scmbC2;
		public string scmbC3 = HiUtilityMainForm1.scmbC3;		
		public string scmbC4 = HiUtilityMainForm1.scmbC4;
		public string scmbC5 = HiUtilityMainForm1.scmbC5;
		public string scmbEUN = "";
		public string sDatetime = "";
		public string sComment = "";
		public string sErrFAL1 = "";
		public string sErrOAT = "";
		private string sDisposition = "";
		private string sProblem = "";
		private string sSTDProblem = "";

		public DrvData drv = new DrvData();
		private ShowBox Mes = new ShowBox();
		private txtLogData tLog = new txtLogData();
		private Csvtool ct = new Csvtool();
		private Blbtool bt = new Blbtool();
		private LoadDim5 ld5 = new LoadDim5();
		private BarCode bc = new BarCode();
		private Sn2PrdName s2p = new Sn2PrdName();
		private Mfgid2PrdName mfg2p = new Mfgid2PrdName();
		private string[] sKey ={ "" };
		private string[] sValue1 ={ "" };
		private CmbTool cmbt = new CmbTool();
		private System.Windows.Forms.Label lblCaution;
		private System.Windows.Forms.Label lbltag;
		private System.Windows.Forms.TextBox txbBC;
		private System.Windows.Forms.Label lblLBL;
		private System.Windows.Forms.ComboBox cmbDayMfg;
		private System.Windows.Forms.ComboBox cmbMonthMfg;
		private System.Windows.Forms.ComboBox cmbYearMfg;
		private System.Windows.Forms.Label lblMFGdate;
		private bool bNffstatus = false;
		private bool bcmbSSNfix = false;
		private System.Windows.Forms.Label lblDCsn;
		private System.Windows.Forms.Label lblDModelid;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblErrTitle;
		private System.Windows.Forms.ToolTip tipNR;
		private System.Windows.Forms.Label lblSerial;
		private ChkIni ci = new ChkIni();
		private System.Windows.Forms.Label lblDPN;
		private System.Windows.Forms.Label lblModeltag;
		private System.Windows.Forms.Label lblDPNtag;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSenseCode;
		private System.Windows.Forms.Label label2;
		public int iselectpos = 0;
		/// <summary>
		/// 必要なコンストラクタ変数です。
		/// </summary>
		public DNRloginForm1()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			this.Text = "DNR Login   " + HiUtilityMainForm1.sPrev;
            WinSize wsz = new WinSize();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbDayMfg = new System.Windows.Forms.ComboBox();
			this.cmbMonthMfg = new System.Windows.Forms.ComboBox();
			this.cmbYearMfg = new System.Windows.Forms.ComboBox();
			this.lblMFGdate = new System.Windows.Forms.Label();
			this.lbxNR = new System.Windows.Forms.ListBox();
			this.cmbNR = new System.Windows.Forms.ComboBox();
			this.lblNR = new System.Windows.Forms.Label();
			this.butCancel = new System.Windows.Forms.Button();
			this.butSave = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblDPNtag = new System.Windows.Forms.Label();
			this.lblDPN = new System.Windows.Forms.Label();
			this.lblSerial = new System.Windows.Forms.Label();
			this.lblDCsn = new System.Windows.Forms.Label();
			this.lblDModelid = new System.Windows.Forms.Label();
			this.lblModeltag = new System.Windows.Forms.Label();
			this.lblCsn = new System.Windows.Forms.Label();
			this.lblSn = new System.Windows.Forms.Label();
			this.lblModelid = new System.Windows.Forms.Label();
			this.lblDmodel = new System.Windows.Forms.Label();
			this.cmbSSN = new System.Windows.Forms.ComboBox();
			this.txbBC = new System.Windows.Forms.TextBox();
			this.lblLBL = new System.Windows.Forms.Label();
			this.lblCaution = new System.Windows.Forms.Label();
			this.lbltag = new System.Windows.Forms.Label();
			this.lblErrTitle = new System.Windows.Forms.Label();
			this.tipNR = new System.Windows.Forms.ToolTip(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.txtSenseCode = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.cmbDayMfg);
			this.groupBox1.Controls.Add(this.cmbMonthMfg);
			this.groupBox1.Controls.Add(this.cmbYearMfg);
			this.groupBox1.Controls.Add(this.lblMFGdate);
			this.groupBox1.Controls.Add(this.lbxNR);
			this.groupBox1.Controls.Add(this.cmbNR);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(264, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 344);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Drive Not Ready Status";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(144, 289);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(223, 13);
			this.label4.TabIndex = 55;
			this.label4.Text = "MM                  DD              YYYY";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbDayMfg
			// 
			this.cmbDayMfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbDayMfg.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbDayMfg.Location = new System.Drawing.Point(221, 305);
			this.cmbDayMfg.MaxLength = 2;
			this.cmbDayMfg.Name = "cmbDayMfg";
			this.cmbDayMfg.Size = new System.Drawing.Size(48, 23);
			this.cmbDayMfg.TabIndex = 4;
			this.cmbDayMfg.SelectedIndexChanged += new System.EventHandler(this.cmbDayMfg_SelectedIndexChanged);
			this.cmbDayMfg.TextChanged += new System.EventHandler(this.cmbDayMfg_TextChanged);
			// 
			// cmbMonthMfg
			// 
			this.cmbMonthMfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbMonthMfg.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbMonthMfg.Location = new System.Drawing.Point(144, 305);
			this.cmbMonthMfg.MaxLength = 2;
			this.cmbMonthMfg.Name = "cmbMonthMfg";
			this.cmbMonthMfg.Size = new System.Drawing.Size(72, 23);
			this.cmbMonthMfg.TabIndex = 2;
			this.cmbMonthMfg.SelectedIndexChanged += new System.EventHandler(this.cmbMonthMfg_SelectedIndexChanged);
			this.cmbMonthMfg.TextChanged += new System.EventHandler(this.cmbMonthMfg_TextChanged);
			// 
			// cmbYearMfg
			// 
			this.cmbYearMfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbYearMfg.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbYearMfg.Location = new System.Drawing.Point(277, 305);
			this.cmbYearMfg.MaxLength = 4;
			this.cmbYearMfg.Name = "cmbYearMfg";
			this.cmbYearMfg.Size = new System.Drawing.Size(64, 23);
			this.cmbYearMfg.TabIndex = 3;
			this.cmbYearMfg.SelectedIndexChanged += new System.EventHandler(this.cmbYearMfg_SelectedIndexChanged);
			this.cmbYearMfg.TextChanged += new System.EventHandler(this.cmbYearMfg_TextChanged);
			// 
			// lblMFGdate
			// 
			this.lblMFGdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMFGdate.Location = new System.Drawing.Point(40, 305);
			this.lblMFGdate.Name = "lblMFGdate";
			this.lblMFGdate.Size = new System.Drawing.Size(88, 24);
			this.lblMFGdate.TabIndex = 52;
			this.lblMFGdate.Text = "Mfg. Date";
			this.lblMFGdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbxNR
			// 
			this.lbxNR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbxNR.HorizontalScrollbar = true;
			this.lbxNR.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.lbxNR.ItemHeight = 15;
			this.lbxNR.Location = new System.Drawing.Point(6, 27);
			this.lbxNR.Name = "lbxNR";
			this.lbxNR.Size = new System.Drawing.Size(416, 259);
			this.lbxNR.TabIndex = 1;
			this.lbxNR.UseTabStops = false;
			this.lbxNR.SelectedIndexChanged += new System.EventHandler(this.lbxNR_SelectedIndexChanged);
			// 
			// cmbNR
			// 
			this.cmbNR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbNR.Location = new System.Drawing.Point(32, 128);
			this.cmbNR.MaxDropDownItems = 10;
			this.cmbNR.MaxLength = 14;
			this.cmbNR.Name = "cmbNR";
			this.cmbNR.Size = new System.Drawing.Size(80, 21);
			this.cmbNR.TabIndex = 11;
			this.cmbNR.TabStop = false;
			this.cmbNR.SelectedIndexChanged += new System.EventHandler(this.cmbNR_SelectedIndexChanged);
			this.cmbNR.TextChanged += new System.EventHandler(this.cmbNR_TextChanged);
			// 
			// lblNR
			// 
			this.lblNR.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblNR.Location = new System.Drawing.Point(539, 371);
			this.lblNR.Name = "lblNR";
			this.lblNR.Size = new System.Drawing.Size(136, 24);
			this.lblNR.TabIndex = 14;
			this.lblNR.Text = "for debug";
			this.lblNR.Visible = false;
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.butCancel.Location = new System.Drawing.Point(307, 363);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(88, 32);
			this.butCancel.TabIndex = 5;
			this.butCancel.Text = "Cancel";
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butSave
			// 
			this.butSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.butSave.Location = new System.Drawing.Point(445, 363);
			this.butSave.Name = "butSave";
			this.butSave.Size = new System.Drawing.Size(88, 32);
			this.butSave.TabIndex = 4;
			this.butSave.Text = "Save";
			this.butSave.Click += new System.EventHandler(this.butSave_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lblDPNtag);
			this.groupBox2.Controls.Add(this.lblDPN);
			this.groupBox2.Controls.Add(this.lblSerial);
			this.groupBox2.Controls.Add(this.lblDCsn);
			this.groupBox2.Controls.Add(this.lblDModelid);
			this.groupBox2.Controls.Add(this.lblModeltag);
			this.groupBox2.Controls.Add(this.lblCsn);
			this.groupBox2.Controls.Add(this.lblSn);
			this.groupBox2.Controls.Add(this.lblModelid);
			this.groupBox2.Controls.Add(this.lblDmodel);
			this.groupBox2.Controls.Add(this.cmbSSN);
			this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(8, 48);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 200);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Label Information";
			// 
			// lblDPNtag
			// 
			this.lblDPNtag.BackColor = System.Drawing.SystemColors.Control;
			this.lblDPNtag.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDPNtag.Location = new System.Drawing.Point(8, 168);
			this.lblDPNtag.Name = "lblDPNtag";
			this.lblDPNtag.Size = new System.Drawing.Size(104, 26);
			this.lblDPNtag.TabIndex = 69;
			this.lblDPNtag.Text = "Draviria GST P/N";
			this.lblDPNtag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDPN
			// 
			this.lblDPN.BackColor = System.Drawing.Color.LightSkyBlue;
			this.lblDPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDPN.Location = new System.Drawing.Point(112, 168);
			this.lblDPN.Name = "lblDPN";
			this.lblDPN.Size = new System.Drawing.Size(128, 24);
			this.lblDPN.TabIndex = 68;
			this.lblDPN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSerial
			// 
			this.lblSerial.BackColor = System.Drawing.Color.White;
			this.lblSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSerial.Location = new System.Drawing.Point(111, 103);
			this.lblSerial.Name = "lblSerial";
			this.lblSerial.Size = new System.Drawing.Size(128, 24);
			this.lblSerial.TabIndex = 2;
			this.lblSerial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDCsn
			// 
			this.lblDCsn.BackColor = System.Drawing.Color.LightSkyBlue;
			this.lblDCsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDCsn.Location = new System.Drawing.Point(40, 40);
			this.lblDCsn.Name = "lblDCsn";
			this.lblDCsn.Size = new System.Drawing.Size(200, 24);
			this.lblDCsn.TabIndex = 66;
			this.lblDCsn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDModelid
			// 
			this.lblDModelid.BackColor = System.Drawing.Color.LightSkyBlue;
			this.lblDModelid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDModelid.Location = new System.Drawing.Point(112, 72);
			this.lblDModelid.Name = "lblDModelid";
			this.lblDModelid.Size = new System.Drawing.Size(128, 24);
			this.lblDModelid.TabIndex = 65;
			this.lblDModelid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblModeltag
			// 
			this.lblModeltag.BackColor = System.Drawing.SystemColors.Control;
			this.lblModeltag.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblModeltag.Location = new System.Drawing.Point(8, 136);
			this.lblModeltag.Name = "lblModeltag";
			this.lblModeltag.Size = new System.Drawing.Size(96, 24);
			this.lblModeltag.TabIndex = 64;
			this.lblModeltag.Text = "Model";
			this.lblModeltag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCsn
			// 
			this.lblCsn.BackColor = System.Drawing.Color.Transparent;
			this.lblCsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCsn.Location = new System.Drawing.Point(8, 16);
			this.lblCsn.Name = "lblCsn";
			this.lblCsn.Size = new System.Drawing.Size(96, 24);
			this.lblCsn.TabIndex = 8;
			this.lblCsn.Text = "Customer S/N";
			this.lblCsn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSn
			// 
			this.lblSn.BackColor = System.Drawing.SystemColors.Control;
			this.lblSn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSn.Location = new System.Drawing.Point(8, 96);
			this.lblSn.Name = "lblSn";
			this.lblSn.Size = new System.Drawing.Size(96, 40);
			this.lblSn.TabIndex = 4;
			this.lblSn.Text = "Serial Number";
			this.lblSn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblModelid
			// 
			this.lblModelid.BackColor = System.Drawing.SystemColors.Control;
			this.lblModelid.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblModelid.Location = new System.Drawing.Point(8, 72);
			this.lblModelid.Name = "lblModelid";
			this.lblModelid.Size = new System.Drawing.Size(96, 24);
			this.lblModelid.TabIndex = 2;
			this.lblModelid.Text = "MFG ID";
			this.lblModelid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDmodel
			// 
			this.lblDmodel.BackColor = System.Drawing.Color.LightSkyBlue;
			this.lblDmodel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDmodel.Location = new System.Drawing.Point(112, 136);
			this.lblDmodel.Name = "lblDmodel";
			this.lblDmodel.Size = new System.Drawing.Size(128, 24);
			this.lblDmodel.TabIndex = 63;
			this.lblDmodel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbSSN
			// 
			this.cmbSSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbSSN.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbSSN.Location = new System.Drawing.Point(112, 104);
			this.cmbSSN.MaxLength = 22;
			this.cmbSSN.Name = "cmbSSN";
			this.cmbSSN.Size = new System.Drawing.Size(128, 23);
			this.cmbSSN.Sorted = true;
			this.cmbSSN.TabIndex = 1;
			this.cmbSSN.SelectedIndexChanged += new System.EventHandler(this.cmbSSN_SelectedIndexChanged);
			this.cmbSSN.DropDown += new System.EventHandler(this.cmbSSN_DropDown);
			this.cmbSSN.TextChanged += new System.EventHandler(this.cmbSSN_TextChanged);
			// 
			// txbBC
			// 
			this.txbBC.AcceptsReturn = true;
			this.txbBC.AcceptsTab = true;
			this.txbBC.BackColor = System.Drawing.Color.Yellow;
			this.txbBC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txbBC.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txbBC.Location = new System.Drawing.Point(80, 8);
			this.txbBC.MaxLength = 120;
			this.txbBC.Multiline = true;
			this.txbBC.Name = "txbBC";
			this.txbBC.Size = new System.Drawing.Size(72, 24);
			this.txbBC.TabIndex = 1;
			this.txbBC.TextChanged += new System.EventHandler(this.txbBC_TextChanged);
			this.txbBC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txbBC_KeyPress);
			// 
			// lblLBL
			// 
			this.lblLBL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLBL.Location = new System.Drawing.Point(160, 8);
			this.lblLBL.Name = "lblLBL";
			this.lblLBL.Size = new System.Drawing.Size(88, 24);
			this.lblLBL.TabIndex = 29;
			this.lblLBL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCaution
			// 
			this.lblCaution.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCaution.ForeColor = System.Drawing.Color.Red;
			this.lblCaution.Location = new System.Drawing.Point(16, 371);
			this.lblCaution.Name = "lblCaution";
			this.lblCaution.Size = new System.Drawing.Size(240, 16);
			this.lblCaution.TabIndex = 30;
			this.lblCaution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbltag
			// 
			this.lbltag.BackColor = System.Drawing.SystemColors.Control;
			this.lbltag.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbltag.Location = new System.Drawing.Point(16, 8);
			this.lbltag.Name = "lbltag";
			this.lbltag.Size = new System.Drawing.Size(64, 32);
			this.lbltag.TabIndex = 65;
			this.lbltag.Text = "Scanner entry";
			this.lbltag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblErrTitle
			// 
			this.lblErrTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblErrTitle.ForeColor = System.Drawing.Color.Black;
			this.lblErrTitle.Location = new System.Drawing.Point(16, 328);
			this.lblErrTitle.Name = "lblErrTitle";
			this.lblErrTitle.Size = new System.Drawing.Size(144, 16);
			this.lblErrTitle.TabIndex = 66;
			this.lblErrTitle.Text = "Login Error Message :";
			this.lblErrTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 264);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 15);
			this.label1.TabIndex = 67;
			this.label1.Text = "Sense Code";
			// 
			// txtSenseCode
			// 
			this.txtSenseCode.Location = new System.Drawing.Point(120, 266);
			this.txtSenseCode.Multiline = true;
			this.txtSenseCode.Name = "txtSenseCode";
			this.txtSenseCode.Size = new System.Drawing.Size(128, 26);
			this.txtSenseCode.TabIndex = 68;
			this.txtSenseCode.Text = "";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(16, 279);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 15);
			this.label2.TabIndex = 69;
			this.label2.Text = "       (Effective)";
			// 
			// DNRloginForm1
			// 
			this.AcceptButton = this.butSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(704, 407);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtSenseCode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblErrTitle);
			this.Controls.Add(this.lbltag);
			this.Controls.Add(this.lblCaution);
			this.Controls.Add(this.lblLBL);
			this.Controls.Add(this.txbBC);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butSave);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lblNR);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(712, 352);
			this.Name = "DNRloginForm1";
			this.Load += new System.EventHandler(this.DNRloginForm1_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		public bool bisinput= false;


		private void butCancel_Click(object sender, System.EventArgs e)
		{
            WinSize wsz = new WinSize();
            wsz.getWinSize(this, ref HiUtilityMainForm1.iwDNRLogin, ref HiUtilityMainForm1.ihDNRLogin);
			Close();
		}
		public uint uiVIerr = 0;
        public static ulong ulvistatus = 0;
		private void DNRloginForm1_Load(object sender, System.EventArgs e)
		{

			//各cmbデータファイル読み込み
			if(!LoadcmbData())
			{
				if(DialogResult.OK == MessageBox.Show(this,"Required complete deffinition files" ,"Error    Login   " + sPrev, MessageBoxButtons.OK, MessageBoxIcon.Error ))
				{
					Close();
				}
			}
			sMFGdateTemp = "";
			init_drvdata();
			ci.chk_hitestini();

			//コンボボックス アイテム追加			
			init_lbx_cmbVisual(cmbNR,lbxNR,HiUtilityMainForm1.sNRcode,HiUtilityMainForm1.sNRdcrp);
			string[] sday = new string[31];
			string[] smonth = new string[12];
			string[] syear = new string[6];
			DataTable table = new DataTable();
			table.Columns.Add("ID",typeof(string));
			table.Columns.Add("NAME",typeof(string));
			string[,] month_name ={{"01","Jan(01)"}, {"02","Feb(02)"}, {"03","Mar(03)"}, {"04","Apr(04)"}, {"05","May(05)"}, {"06","Jun(06)"},
									{"07","Jul(07)"}, {"08","Aug(08)"}, {"09","Sep(09)"}, {"10","Oct(10)"}, {"11","Nov(11)"}, {"12","Dec(12)"}};
			table.AcceptChanges();

			int i;
			//日付コンボ
			for(i=0; i<31; i++)
			{
				sday[i] = string.Format("{0,2:00}",i+1);
			}
			//月コンボ
			for(i=0; i<12; i++)
			{
				smonth[i] = string.Format("{0,2:00}",i+1);
				DataRow rowx = table.NewRow();
				rowx["ID"] = smonth[i];
				rowx["NAME"] = month_name[i,1];
				table.Rows.Add(rowx);
			}
			//年コンボ
			for(i=0; i<6; i++)
			{
				syear[i] = string.Format("{0,4:0000}",System.Convert.ToInt32(HiUtilityMainForm1.sYearNow) -i);
			}
			cmbYearMfg.Items.AddRange(syear);
			cmbMonthMfg.DataSource = table;
			cmbMonthMfg.DisplayMember = "NAME";
			cmbMonthMfg.ValueMember = "ID";
			cmbDayMfg.Items.AddRange(sday);

			cmbYearMfg.SelectedText= sYearMfg;
			cmbDayMfg.SelectedText= "01";

			if(HiUtilityMainForm1.sEdition == "E" || HiUtilityMainForm1.sUtiltiyType == "NeedCustomerInfomation")
			{
				sKey[0] = "";
				sValue1[0] = "";
				string smfg2p = HiUtilityMainForm1.sutyfolder + "\\MFGID_PRD.dat";
                if (!ld5.LoadDim(smfg2p, ref sKey, ref sValue1))
                {
                    ShowMes("Warning! : The required file is not found.\r\n" + smfg2p);
                }
				mfg2p.addrange(sKey,sValue1);
				mfg2p.SetDefCount();
				sKey = new string[1];
				sValue1 = new string[1];
				sKey[0] = "";
				sValue1[0] = "";
				string su2p = HiUtilityMainForm1.sutyfolder + "\\USER_MFGID.dat";
				ld5.LoadDim(su2p, ref sKey, ref sValue1);
				mfg2p.addrange(sKey,sValue1);

				sKey = new string[1];
				sValue1 = new string[1];

                Load_Drivedata();
                
				cmbSSN.Enabled = true;
				cmbSSN.Visible = true;
				lblSerial.Enabled = false;
				lblSerial.Visible = false;
				settooltip_exp();
			}
			if(HiUtilityMainForm1.sEdition == "S")
			{
				sKey[0] = "";
				sValue1[0] = "";
				string s2ptsu = HiUtilityMainForm1.sutyfolder + "\\SN8_PRD.dat";
                if (!ld5.LoadDim(s2ptsu, ref sKey, ref sValue1))
                {
                    ShowMes("Warning! : The required file is not found.\r\n" + s2ptsu);
                }
				s2p.addrange(sKey,sValue1);
				s2p.SetDefCount();
				sKey = new string[1];
				sValue1 = new string[1];
				sKey[0] = "";
				sValue1[0] = "";
				string s2pux = HiUtilityMainForm1.sutyfolder + "\\USER_SN8.dat";
				ld5.LoadDim(s2pux, ref sKey, ref sValue1);
				s2p.addrange(sKey,sValue1);
				sKey = new string[1];
				sValue1 = new string[1];

				init_std_data();
				cmbSSN.Enabled = false;
				cmbSSN.Visible = false;
				lblSerial.Enabled = true;
				lblSerial.Visible = true;
				lblCsn.Enabled = false;
				lblCsn.Visible = false;
				lblDCsn.Enabled = false;
				lblDCsn.Visible = false;
				lblModelid.Enabled = false;
				lblModelid.Visible = false;
				lblDModelid.Enabled = false;
				lblDModelid.Visible = false;
				lblModeltag.Enabled = false;
				lblModeltag.Visible = false;
				lblDmodel.Enabled = false;
				lblDmodel.Visible = false;
				lblDPNtag.Enabled = false;
				lblDPNtag.Visible = false;
				lblDPN.Enabled = false;
				lblDPN.Visible = false;
				settooltip_std();
			}
			this.KeyPreview = true;
			txbBC.Focus();
		}
		
		public bool LoadcmbData()
		{
			bool[] bret = new bool[1];
			int i;
			bool bretrun = true;
			
			bret[0] = true;
		
			bret[0] = ld5.Load_dnr_data(HiUtilityMainForm1.sNRfilename,ref HiUtilityMainForm1.uiNRmode,ref HiUtilityMainForm1.sNRcode,
				                          ref HiUtilityMainForm1.sNRdcrp,ref HiUtilityMainForm1.uiNRweight,ref HiUtilityMainForm1.uiNRfa1err,ref HiUtilityMainForm1.uiNRoaterr,
				                          ref HiUtilityMainForm1.sNRstderr,ref HiUtilityMainForm1.sNRstddcr);
			
			for(i=0; i<1; i++)
			{
				if(bret[i] == false)
				{
					bretrun = false;
				}
			}
			return bretrun;
		}

		//選択したコントロールのツールヒント表示(exp)
		private void settooltip_exp()
		{
			tipNR.SetToolTip(this.txbBC,"Input barcodes by scanner or keyboard..");
			tipNR.SetToolTip(this.cmbSSN,"Select or input Serial Number.(mandatory)");
			tipNR.SetToolTip(this.lbxNR,"Select Not Ready Status.(mandatory)");
			tipNR.SetToolTip(this.cmbMonthMfg,"Select or input Manufacturing Date.(mandatory)");
			tipNR.SetToolTip(this.butSave,"Save data.");
			tipNR.SetToolTip(this.butCancel,"Close window.");

		}
		//選択したコントロールのツールヒント表示(std)
		private void settooltip_std()
		{
			tipNR.SetToolTip(this.txbBC,"Input barcodes by scanner or keyboard..");
			tipNR.SetToolTip(this.lblSerial,"Input Serial Number from above Scanner entry.(mandatory)");
			tipNR.SetToolTip(this.lbxNR,"Select Not Ready Status.(optional)");
			tipNR.SetToolTip(this.cmbMonthMfg,"Select or input Manufacturing Date.(optional)");
			tipNR.SetToolTip(this.butSave,"Save data.");
			tipNR.SetToolTip(this.butCancel,"Close window.");
		}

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
			drv.sL1ErrCode ="";
			drv.sL1ErrDcrp = "";
			drv.sErrOAT = HiUtilityMainForm1.sErrOAT;
			drv.sUserName = HiUtilityMainForm1.sUserName;
			drv.sDisposition = "";
			drv.sProblem ="";
			drv.sVelviBexVer = HiUtilityMainForm1.sVelviBexVer;
			drv.sdbfolder = HiUtilityMainForm1.sdbfolder;
			drv.sSTDErrDetail = HiUtilityMainForm1.sSTDErrDetail;
		}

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
			drv.sMFGdate  = sMFGdate;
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
			drv.sL1ErrCode = sErrFAL1N;
			drv.sL1ErrDcrp = sNRerr;
			drv.sUserName = sUserName;
			drv.sDisposition = sDisposition;
			drv.sProblem =sProblem;
			drv.sSTDProblem = sSTDProblem;
			drv.sErrSTDCode = sErrSTDN;
			drv.sErrSTDDscr = sErrSTDDcrp;
			drv.sTesterName = sTesterName;
			drv.sSenseCode = this.txtSenseCode.Text;
			if (drv.sSenseCode.Length > 4){
				drv.sSenseCode = drv.sSenseCode.Substring(0,4);
			}
		}
		private void get_drvdata()
		{
			sModelid = drv.sModelid;
			sModel = drv.sModel;
			sSn = drv.sSn;
			sCsn = drv.sCsn;
			sISN = drv.sISN;
			sLogsn = drv.sLogsn;
			sCPN = drv.sCPN;
			sPrev = drv.sPrev;
			sLsn = drv.sLsn;
			sPN = drv.sPN;
			sDPN = drv.sDPN;
			sErrFAL1N = drv.sErrFAL1N;
			sCAdat = drv.sCAdat;
			sCBdat = drv.sCBdat;
			sCCdat = drv.sCCdat;
			sCDdat = drv.sCDdat;
			sCFdat = drv.sCFdat;
			sCGdat = drv.sCGdat;
			sCIdat = drv.sCIdat;
			sWeek = drv.sWeek;
			sFaildate = drv.sFaildate;
			sMFGdate  = drv.sMFGdate;
			sVIerr = drv.sVIerr;
			sNRerr = drv.sNRerr;
			scmbC1 = drv.scmbC1;
			scmbC2 = drv.scmbC2;
			scmbC3 = drv.scmbC3;		
			scmbC4 = drv.scmbC4;
			scmbC5 = drv.scmbC5;
			scmbEUN = drv.scmbEUN;
			sDatetime = drv.sDatetime;
			sComment = drv.sComment;
			sErrFAL1 = drv.sErrFAL1;
			sErrOAT = drv.sErrOAT;
			sUserName = drv.sUserName;
			sDisposition = drv.sDisposition;
			sProblem = drv.sProblem;
		}
		private bool init_lbx_cmbVisual(ComboBox cmb, ListBox lbx, string[] scode, string[] sdcrp)
		{
			bool bret = false;
			if(scode != null && sdcrp != null){              //ロード成功
				cmb.Items.AddRange(scode);
				string si;
				int i;
				for(i=0; i<sdcrp.Length; i++)
				{
					si = string.Format("{0,2:00 }",i+1) + sdcrp[i];
					 lbx.Items.Add(si);
				}
				bret = true;
			}
			cmb.Enabled = true;
			lbx.Enabled = true;
			return bret;
		}
		private void lbxNR_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i,ipos = 0;
			uint uiworkw = 0;	
			//No Fault Found選択時の他のエラーとの混在抑制仕様
			if(lbxNR.GetSelected(0) && !bNffstatus && lbxNR.SelectedItems.Count > 1){//前回NFF選択していない、今回新たに選択、他もある
				lbxNR.ClearSelected();
				lbxNR.BackColor = Color.White;
				lbxNR.SetSelected(0,true);
			}
			else if(bNffstatus && lbxNR.SelectedItems.Count > 1){//前回自NFF表示中に他もある
				lbxNR.SetSelected(0,false);
			}
			bNffstatus = lbxNR.GetSelected(0);

			for(i=0; i<lbxNR.Items.Count; i++)
			{
				if(lbxNR.GetSelected(i) == true)
				{
					uiNRerr |= HiUtilityMainForm1.uiNRweight[i];
				}
				else
				{
					uiNRerr &= ~HiUtilityMainForm1.uiNRweight[i];
				}
			}
			for(i=0; i<lbxNR.Items.Count; i++)
			{
				if(lbxNR.GetSelected(i) && uiworkw < HiUtilityMainForm1.uiNRweight[i])
				{
					uiworkw = HiUtilityMainForm1.uiNRweight[i];
					ipos = i;
				}
			}
			sNRerr = HiUtilityMainForm1.sNRdcrp[ipos];
			sErrFAL1N = HiUtilityMainForm1.uiNRfa1err[ipos].ToString();
			sErrOAT = HiUtilityMainForm1.uiNRoaterr[ipos].ToString();
			sErrSTDN = HiUtilityMainForm1.sNRstderr[ipos].ToString();
			sErrSTDDcrp = HiUtilityMainForm1.sNRstddcr[ipos].ToString();
			lblNR.Text = sErrFAL1;
			bisinput= true;
			if(lbxNR.SelectedItems.Count > 0)
			{
				lbxNR.BackColor = Color.LightGreen;
			}
			else
			{
				lbxNR.BackColor = Color.White;
			}
			lblCaution.Text = "";
			
		}

		private void cmbNR_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbVIDNR_SelIdxChgd(cmbNR, lbxNR);
			txbBC.Focus();
		}

		private void cmbVIDNR_SelIdxChgd(ComboBox cmb, ListBox lbx)
		{

			if(lbx.GetSelected(cmb.SelectedIndex) == false)
			{
				lbx.SetSelected(cmb.SelectedIndex,true);
			}
			else
			{
				lbx.SetSelected(cmb.SelectedIndex,false);
			}
			cmb.SelectAll();
			lblLBL.Text = cmb.SelectedText;
			cmb.SelectedText = "";
		}
		private void cmbNR_TextChanged(object sender, System.EventArgs e)
		{
			string scmb = cmbNR.Text;
			scmb = scmb.ToUpper();

			if(cmbSSN.Items.Contains(scmb))
			{
				cmbSSN.SelectedItem = scmb;
				cmbNR.SelectedText = "";
			}
			else
			{
				cmbVIDNR_TxtChgd(cmbNR);
			}
		}

		private void cmbVIDNR_TxtChgd(ComboBox cmb)
		{
			string scmb = cmb.Text.ToUpper();
			if (cmb.Items.Contains(scmb)) cmb.SelectedItem = scmb;
		}

		private void cmbDayMfg_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbDayMfg.BackColor = Color.LightGreen;
			sDayMfg = cmbDayMfg.SelectedItem.ToString();

			bisinput = true;
			txbBC.Focus();
			makeYMD(sYearMfg, sMonthMfg, sDayMfg, out sMFGdate);
			if(sYearMfg != "" && sMonthMfg != "" && sDayMfg != "")
			{
				dtMFG = new DateTime(System.Convert.ToInt32(sYearMfg), System.Convert.ToInt32(sMonthMfg), Math.Min(System.Convert.ToInt32(sDayMfg), DateTime.DaysInMonth(System.Convert.ToInt32(sYearMfg), System.Convert.ToInt32(sMonthMfg))));
			}
		}

		private void cmbDayMfg_TextChanged(object sender, System.EventArgs e)
		{
			sDayMfg = "";
			sMFGdate = "";
			cmbDayMfg.BackColor = Color.White;
			if (cmbDayMfg.Items.Contains(cmbDayMfg.Text)) cmbDayMfg.SelectedItem = cmbDayMfg.Text;
		}
		

		private void cmbMonthMfg_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbMonthMfg.BackColor = Color.LightGreen;
			DataRowView r1 = (DataRowView)cmbMonthMfg.SelectedItem;
			sMonthMfg = r1.Row[0].ToString();

			bisinput = true;
			txbBC.Focus();
			makeYMD(sYearMfg, sMonthMfg, sDayMfg, out sMFGdate);
			if(sYearMfg != "" && sMonthMfg != "" && sDayMfg != "")
			{
				dtMFG = new DateTime(System.Convert.ToInt32(sYearMfg), System.Convert.ToInt32(sMonthMfg), Math.Min(System.Convert.ToInt32(sDayMfg), DateTime.DaysInMonth(System.Convert.ToInt32(sYearMfg), System.Convert.ToInt32(sMonthMfg))));
			}
		}

		private void cmbMonthMfg_TextChanged(object sender, System.EventArgs e)
		{
			sMonthMfg = "";
			sMFGdate = "";
			cmbMonthMfg.BackColor = Color.White;
			if (cmbMonthMfg.Items.Contains(cmbMonthMfg.Text)) cmbMonthMfg.SelectedItem = cmbMonthMfg.Text;
		}

		private void cmbYearMfg_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbYearMfg.BackColor = Color.LightGreen;
			sYearMfg = cmbYearMfg.SelectedItem.ToString();
			bisinput = true;
			makeYMD(sYearMfg, sMonthMfg, sDayMfg, out sMFGdate);
			if(sYearMfg != "" && sMonthMfg != "" && sDayMfg != "")
			{
				dtMFG = new DateTime(System.Convert.ToInt32(sYearMfg), System.Convert.ToInt32(sMonthMfg), Math.Min(System.Convert.ToInt32(sDayMfg), DateTime.DaysInMonth(System.Convert.ToInt32(sYearMfg), System.Convert.ToInt32(sMonthMfg))));
			}
		}

		private void cmbYearMfg_TextChanged(object sender, System.EventArgs e)
		{
			sYearMfg = "";
			sMFGdate = "";
			cmbYearMfg.BackColor = Color.White;
			if (cmbYearMfg.Items.Contains(cmbYearMfg.Text)) cmbYearMfg.SelectedItem = cmbYearMfg.Text;
		}
		private void makeYMD(string year, string month, string day, out string sdate)
		{
			if(year != "" && month != "" && day != "")
			{
				uint uiy = System.Convert.ToUInt32(year);
				uint uid = System.Convert.ToUInt32(day);

				switch(month)
				{
					case "04":
					case "06":
					case "09":
					case "11":
						if(uid > 30)
						{
							day = "30";
						}
						break;
					case "02":
						if(uiy%4 == 0)
						{
							if(uid > 29)
							{
								day = "29";
							}
						}
						else
						{
							if(uid > 28)
							{
								day = "28";
							}
						}
						break;
					default:
						break;
				}
				sdate = month + "/" + day + "/" + year;
				lblCaution.Text = "";
			}
			else
			{
				sdate = "";
			}
		}
        private void Load_Drivedata()
        {
            cmbSSN.BackColor = Color.White;
            cmbSSN.Text = "";
            ReLoad_Drivedata();
        }

        private bool ReLoad_Drivedata()
        {
            bool bret = true;
            int i, j;
            string sfilename = "Drivedat.dat";
            if (ld5.LoadDim(sfilename, ref HiUtilityMainForm1.drive_data, 35))
            {
                i = HiUtilityMainForm1.drive_data.GetLength(0);
                HiUtilityMainForm1.sSN = new string[i];
                for (j = 0; j < i; j++)
                {
                    HiUtilityMainForm1.sSN[j] = HiUtilityMainForm1.drive_data[j, 1];
                }
                cmbSSN.Items.Clear();
                cmbSSN.Items.AddRange(HiUtilityMainForm1.sSN);
                cmbSSN.Items.Remove("sSn");
                if (!cmbSSN.Items.Contains(cmbSSN.Text))
                {
                    cmbSSN.BackColor = Color.White;
                    lblDCsn.Text = "";
                    lblDModelid.Text = "";
                    lblDmodel.Text = "";
                    lbxNR.ClearSelected();
                    lbxNR.BackColor = Color.White;
                    cmbMonthMfg.Text = "";
                    sMonthMfg = "";
                    sMFGdate = "";
                    cmbMonthMfg.BackColor = Color.White;
                    if (cmbMonthMfg.Items.Contains("")) cmbMonthMfg.SelectedItem = "";
                    bret = false;
                }
            }
            return bret;

        }
        private void cmbSSN_DropDown(object sender, System.EventArgs e)
        {
            ReLoad_Drivedata();
        }
        private void cmbSSN_TextChanged(object sender, System.EventArgs e)
        {
            bcmbSSNfix = false;
            lblDCsn.Text = "";
            lblDModelid.Text = "";
            lblDmodel.Text = "";
            lblDPN.Text = "";
            cmbMonthMfg.Text = "";
            sMonthMfg = "";
            sMFGdate = "";
            cmbDayMfg.SelectedItem = "01";

            cmbt.cmbCXd_TxtChgd(cmbSSN);
        }
        private void cmbSSN_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cmbSSN.Enabled = false;
            int i;
            string ssel = cmbSSN.SelectedItem.ToString();
            lblLBL.Text = ssel;
            for (i = 0; HiUtilityMainForm1.sSN.Length > i; i++)
            {
                if (HiUtilityMainForm1.sSN[i] == ssel)
                {
                    cmbSSN.BackColor = Color.LightGreen;
                    bcmbSSNfix = true;
                    break;
                }
            }
            iselectpos = i;
            lblNR.Text = i.ToString();
            load_selected_data(i, 0);
            load_box_data();

            lbxNR.ClearSelected();
            lbxNR.BackColor = Color.White;
            bisinput = false;
            lblCaution.Text = "";
            txbBC.Focus();
            cmbSSN.Enabled = true;
        }

        private void load_selected_data(int ipos, int ioffset)
        {
            sModelid = HiUtilityMainForm1.drive_data[ipos,0+ioffset];
            sModel = HiUtilityMainForm1.drive_data[ipos,3+ioffset];
            sSn = HiUtilityMainForm1.drive_data[ipos,1+ioffset];
            sCsn = HiUtilityMainForm1.drive_data[ipos,2+ioffset];
            sCAdat = HiUtilityMainForm1.drive_data[ipos,4+ioffset];
            sCBdat = HiUtilityMainForm1.drive_data[ipos,5+ioffset];
            sCCdat = HiUtilityMainForm1.drive_data[ipos,6+ioffset];
            sCDdat = HiUtilityMainForm1.drive_data[ipos,7+ioffset];
            sCGdat = HiUtilityMainForm1.drive_data[ipos,8+ioffset];
            sCFdat = HiUtilityMainForm1.drive_data[ipos,9+ioffset];
            scmbC1 = HiUtilityMainForm1.drive_data[ipos,14+ioffset];
            scmbC2 = HiUtilityMainForm1.drive_data[ipos,15+ioffset];
            scmbC3 = HiUtilityMainForm1.drive_data[ipos,16+ioffset];
            scmbC4 = HiUtilityMainForm1.drive_data[ipos,17+ioffset];
            scmbC5 = HiUtilityMainForm1.drive_data[ipos,18+ioffset];
            sFaildate = HiUtilityMainForm1.drive_data[ipos,10+ioffset];
            sWeek = HiUtilityMainForm1.drive_data[ipos,11+ioffset];
            sVIerr = HiUtilityMainForm1.drive_data[ipos,12+ioffset];
            sNRerr = HiUtilityMainForm1.drive_data[ipos,19+ioffset];
            sErrFAL1 = HiUtilityMainForm1.drive_data[ipos,20+ioffset];
            sErrFAL1N = HiUtilityMainForm1.drive_data[ipos,22+ioffset];
            sDatetime = HiUtilityMainForm1.drive_data[ipos,23+ioffset];
            sComment = HiUtilityMainForm1.drive_data[ipos,24+ioffset];
            sCPN = HiUtilityMainForm1.drive_data[ipos,25+ioffset];
            sPrev = HiUtilityMainForm1.drive_data[ipos,26+ioffset];
            sLsn = HiUtilityMainForm1.drive_data[ipos,27+ioffset];
            sPN = HiUtilityMainForm1.drive_data[ipos,28+ioffset];
            sDPN = HiUtilityMainForm1.drive_data[ipos,29+ioffset];

            //NR8
            sUserName = HiUtilityMainForm1.drive_data[ipos, 32 + ioffset];
            sLogsn = HiUtilityMainForm1.drive_data[ipos, 33 + ioffset];
            sCIdat = HiUtilityMainForm1.drive_data[ipos, 34 + ioffset];

            if(scmbC5 == "FIELD")
            {
                scmbEUN = sCAdat;
                sCAdat = "";
            }
            else
            {
                scmbEUN = "";
            }
        }

		private void load_box_data()
		{
			lblDModelid.Text = sModelid;
			lblDmodel.Text = sModel;
			lblDCsn.Text = sCsn ;
            lblDPN.Text = sDPN;
        }

		private bool bSaveChk()
		{
			bool bret = false;
			string s = "";

			if(HiUtilityMainForm1.sEdition == "E" || HiUtilityMainForm1.sUtiltiyType == "NeedCustomerInfomation")
			{
				if(!ReLoad_Drivedata() && bcmbSSNfix)
				{
					s = cmbSSN.Text + " has a test log already.";
					txbBC.Focus();
					ShowMes(s);
				}
				else if(!cmbSSN.Items.Contains(cmbSSN.Text))
				{
					s = "Please input or select Serial Number";
					txbBC.Focus();
					ShowMes(s);
				}
				else if(lbxNR.SelectedItems.Count == 0)
				{
					s = "Please select Drive Not Ready Status";
					txbBC.Focus();
					ShowMes(s);
				}
				else if (sMFGdate == "")
				{
					s = "Please input Mfg. Date";
					cmbMonthMfg.Focus();
					ShowMes(s);
				}
				else if(dtMFG.Subtract(DateTime.Now) > new TimeSpan(0))
				{
					s = "Please check HDD Mfg.Date";
					cmbMonthMfg.Focus();
					ShowMes(s);
				}
				else
				{
					string sdate = sFaildate;
					DateTime datetimenow;
					
					if(sdate == "")
					{
						datetimenow = DateTime.Now;
						sdate = datetimenow.ToString("MM/dd/yyyy");
					}
					
					int month = System.Convert.ToInt32(sdate.Substring(0,2));
					int date = System.Convert.ToInt32(sdate.Substring(3,2));
					int year = System.Convert.ToInt32(sdate.Substring(6,4));

					DateTime dtFAILLast = new DateTime(year,month,date);
					if(dtMFG.Subtract(dtFAILLast) > new TimeSpan(0))
					{
						s = "Please check HDD Mfg.Date";
						cmbMonthMfg.Focus();
						ShowMes(s);
					}
					else
					{
						bret = true;
					}
				}
			}
			else if(HiUtilityMainForm1.sEdition == "S")
			{
				if(lblSerial.Text == "")
				{
					s = "Please input Serial Number";
					txbBC.Focus();
					ShowMes(s);
				}
				else
				{
					bret = true;
				}
			}
			return bret;
		}

		private void butSave_Click(object sender, System.EventArgs e)
		{
			if(bSaveChk())
			{
				butSave.Enabled = false;

				string s = "";	
				
				if(sPN == "")
				{
					sPN = "UNIDENTIFIED";
				}

				if(sFaildate == "")
				{
					DateTime datetime = DateTime.Now;
					sFaildate = datetime.ToString("MM/dd/yyyy");
					s = sFaildate.Substring(0,2) + "/" + sFaildate.Substring(3,2) + "/" + sFaildate.Substring(6,4);
					sFaildate = s;
					s = "";
				}

				if(sDatetime == "")
				{
					DateTime datetimenow = DateTime.Now;
					sDatetime = datetimenow.ToString("MM/dd/yyyy HH:mm:ss");	
					s = sDatetime.Substring(0,2) + "/" + sDatetime.Substring(3,2) + "/" 
						+ sDatetime.Substring(6,4) + " " + sDatetime.Substring(11,2) 
						+ ":" + sDatetime.Substring(14,2) + ":" + sDatetime.Substring(17,2);
					sDatetime = s;
					s = "";
				}

				string sdbyyyymmdd = HiUtilityMainForm1.sdbfolder +"\\"+ sPN;

				//おまけ。と思ったが本体に必要。
				if (!Directory.Exists(sdbyyyymmdd))
				{
					Directory.CreateDirectory(sdbyyyymmdd);
				}

				setDisp_dnr();
				put_drvdata();
				if(HiUtilityMainForm1.sEdition == "E")
				{	
					//-----csv format--hiutility 6 sec-------------
					ct.comwrite(tLog.line_csv(drv), tLog.header_csv());
				}

				ct.serial_log(tLog.serial_log(drv),drv.sPN,drv.sLogsn);

				ct.smry_log(tLog.line_smry_log(drv), tLog.header_smry_log(drv));
				
				bt.save_serial_blb(drv);

				if(HiUtilityMainForm1.sEdition == "S")
				{	
					bt.save_smry_blb(drv);
				}

				if(HiUtilityMainForm1.sEdition == "E" || HiUtilityMainForm1.sUtiltiyType == "NeedCustomerInfomation")
				{
					string sfilename = "Drivedat.dat";
					s = ct.MakeCsvData(HiUtilityMainForm1.drive_data, iselectpos);
					ct.OverWriteText(s, sfilename);
				}
				if(HiUtilityMainForm1.blGoogle)
				{
					ct.google_log(tLog.line_GoogleCsv(drv), tLog.Googleheader_csv());
				}
				cmbMonthMfg.Text = "";
				cmbDayMfg.Text = "";
				sMonthMfg = "";
				sDayMfg = "";
				cmbMonthMfg.BackColor = Color.White;
				cmbDayMfg.BackColor = Color.White;
				sMFGdate = "";		
				sDatetime = "";
				sFaildate = "";				
				sPN = "";
				sModel = "";
				sModelid = "";				
				sSn = "";
				sLsn = "";
				sCsn = "";
				sDPN = "";
				sCPN = "";
				sCAdat = "";
				sCBdat = "";
				sCGdat = "";
				sCIdat = "";
				sWeek = "";
				sCDdat = "";
				sComment = "";
				sErrOAT = "";
				sCCdat = "";
				sVIerr = "";
				sNRerr = "";
#if (!UrsaMajor)
				if(HiUtilityMainForm1.sEdition == "E" || HiUtilityMainForm1.sUtiltiyType == "NeedCustomerInfomation")
				{
					Load_Drivedata();
					bcmbSSNfix = false;

				}
#endif

				cmbDayMfg.SelectedItem = "01";
				lblDCsn.Text = "";
				lblDModelid.Text = "";
				lblDmodel.Text = "";
				lblDPN.Text = "";
				lblLBL.Text = "";
				lbxNR.ClearSelected();
				lbxNR.BackColor = Color.White;
				init_std_data();
				txbBC.Clear();
                txbBC.Focus();

				lblCaution.Text = "Save Completed.";
				butSave.Enabled = true;
			}
		}
		private void init_std_data()
		{
			sSn = "";
			lblSerial.Text = "";
			lblSerial.BackColor = Color.White;
			sNRerr = "HDD-DNR-OTHER";
			sNRcode = "32000000";
			sErrFAL1N = "32000000";
			sErrOAT = "23";
			sVIerr ="NA";
		}
		private void ShowMes(string sMessage)
		{
			lblCaution.Text = sMessage;
			Mes.Warning(sMessage);
		}
		
		private void setDisp_dnr()
		{
			string s3 = sNRerr.Substring(0,3);
			if(s3 == "CID")
			{
				sDisposition = "DO NOT RETURN TO DRAVIRIA GST";
				sProblem = "HANDLING DAMAGE DETECTED";
			}

			else if(s3 == "HDD")
			{
				sDisposition = "RETURN TO DRAVIRIA GST";
				sProblem = "DNR CHECK DETECTED PROBLEM";
				sSTDProblem = sErrSTDN + " " + sErrSTDDcrp;
			}
			else if(s3 == "NFF")
			{
				sDisposition = "DO NOT RETURN TO DRAVIRIA GST";
				sProblem = "ALL CHECK PASSED SUCCESSFULLY";
				sSTDProblem = sErrSTDN + " " + sErrSTDDcrp;
			}
		}

		private void txbBC_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex("[^\b\t\n\r - ---0-9A-Za-z|]");   
			if (r1.IsMatch(e.KeyChar.ToString()))
			{
				//入力された文字が正規表現と一致したら、Handledプロパティに
				//Trueを設定する
				//通常ならフォームのKeyPressイベントが起こるが、
				//Trueを設定するとこれが起きなくなる
				e.Handled = true;
			}
		}

		private void txbBC_TextChanged(object sender, System.EventArgs e)
		{
            string si = txbBC.Text;
            if (si.IndexOf("\t", 0, txbBC.Text.Length) != -1)
            {
                //バーコードスティックを読み込んだあとなので1文字戻す
                si = si.Substring(0, si.Length - 1);
            }
            else if (si.IndexOf("\n", 0, txbBC.Text.Length) != -1)
            {
                // Enter ends the entry: CR LF on Windows, LF under Mono.
                si = si.TrimEnd('\r', '\n');
            }
            else
            {
                return;
            }
            si = si.ToUpper();
            if (HiUtilityMainForm1.sEdition == "E" || HiUtilityMainForm1.sUtiltiyType == "NeedCustomerInfomation")
            {
                string sslamp = "";
                if (si.Length >= 9)
                {
                    string s1, s2, s3;
                    s1 = "";
                    s2 = "";
                    s3 = "";
                    if (bc.MS2D(si, ref s1, ref s2, ref s3))
                    {
                        si = s1;
                    }
                }
                //リニア
                if (si.Length == 14 || si.Length == 20)
                {
                    if (bc.GET_SN_8(si, ref sSn))
                    {
                        sslamp = si;
                        si = sSn;
                    }
                }
                if (cmbSSN.Items.Contains(si))
                {
                    cmbSSN.SelectedItem = si;
                    txbBC.Clear();
                }
                if (cmbNR.Items.Contains(si))
                {
                    cmbNR.SelectedItem = si;
                    txbBC.Clear();
                }

                //DPNは無条件
                bc.JUDGE_CORRECT_PN(si, ref sDPN);
                lblDPN.Text = sDPN;

                //MFGIDは無条件
                string sModelidw = "";
                if (bc.CASE_MFGID(si, ref sModelidw, mfg2p))
                {
                    sModelid = sModelidw;
                    sLsn = sModelid + sSn;
                    lblDModelid.Text = sModelid;
                }
                if (cmbSSN.Items.Contains(si) && cmbSSN.SelectedItem.ToString() == si
                    && bc.GET_MFGDATE(sslamp, ref sMFGdateTemp))
                {
                    sslamp = sMFGdateTemp.Substring(0, 2);
                    if (cmbMonthMfg.Items.Contains(sslamp))
                    {
                        cmbMonthMfg.SelectedItem = sslamp;
                    }
                    sslamp = sMFGdateTemp.Substring(3, 2);
                    if (cmbDayMfg.Items.Contains(sslamp))
                    {
                        cmbDayMfg.SelectedItem = sslamp;
                    }
                    sslamp = sMFGdateTemp.Substring(6, 4);
                    if (cmbYearMfg.Items.Contains(sslamp))
                    {
                        cmbYearMfg.SelectedItem = sslamp;
                    }
                }
            }

            if (HiUtilityMainForm1.sEdition == "S")
            {
                int ilengthw = si.Length;
                bool bsfind = false;

                if(bc.MS2D(si) && bc.MS2D(si, ref sSn, ref sLogsn, ref sDPN, ref sCPN, ref sCsn, ref sMFGdate))
                {
                    si = sSn;
                    ilengthw = sSn.Length;
                }

                if (ilengthw == 8)
                {
                    if (bc.GET_SN_8(si, ref sSn, ref sLogsn, s2p) ||
    bc.GET_SN_MicroDrive(si, ref sSn, ref sLogsn, s2p) ||
    bc.GET_SN_8GS(si, ref sSn, ref sLogsn, ref sPN, s2p) ||
    bc.GET_SN_10PY(si, ref sSn, ref sLogsn, ref sPN) )
                    {
                        s2p.getPN(sSn, ref sPN);
                        sLsn = sSn;
                        bsfind = true;
                    }
                }
                else if (ilengthw == 10)
                {
                    if (bc.GET_SN_10PY(si, ref sSn, ref sLogsn, ref sPN) || 
						bc.GET_SN_10(si, ref sSn, ref sLogsn))
                    {
                        sLsn = sSn;
                        bsfind = true;
                    }
				}
				else if (ilengthw == 12)
				{
					if (bc.GET_SN_12(si, ref sSn, ref sLogsn))
					{
						sLsn = sSn;
                        bsfind = true;
					}
				}
				else if (ilengthw == 14)
				{
                    if (bc.GET_SN_8(si, ref sSn, ref sLogsn, s2p))
                    {
                        string sslamp = sSn.Substring(0, 6);
                        bc.JUDGE_CORRECT_PN(sslamp, ref sPN);
                        sLsn = sSn;
                        bsfind = true;
                    }
                }
                else if (ilengthw == 20)
                {
                    if (bc.GET_SN_8(si, ref sSn, ref sLogsn, s2p))
                    {
                        s2p.getPN(sSn, ref sPN);
                        sLsn = si;

                        if (bc.GET_MFGDATE(si, ref sMFGdateTemp))
                        {
                            string sMFGw = "";
                            sMFGw = sMFGdateTemp.Substring(0, 2);
                            if (cmbMonthMfg.Items.Contains(sMFGw))
                            {
                                cmbMonthMfg.SelectedItem = sMFGw;
                            }
                            sMFGw = sMFGdateTemp.Substring(3, 2);
                            if (cmbDayMfg.Items.Contains(sMFGw))
                            {
                                cmbDayMfg.SelectedItem = sMFGw;
                            }
                            sMFGw = sMFGdateTemp.Substring(6, 4);
                            if (cmbYearMfg.Items.Contains(sMFGw))
                            {
                                cmbYearMfg.SelectedItem = sMFGw;
                            }
                        }
 
                        bsfind = true;
                    }
				}

                if (bsfind == true)
                {
                    lblSerial.Text = sSn;
                    lblSerial.BackColor = Color.LightGreen;
                }
                if (cmbNR.Items.Contains(si))
                {
                    cmbNR.SelectedItem = si;
                    txbBC.Clear();
                }
			}
            
			txbBC.Clear();

		}
	}
}
