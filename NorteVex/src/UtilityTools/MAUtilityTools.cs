/*
 * Provides a single-tab form whose buttons each send one command through au and report the
 * outcome. Most device handlers follow one path: check IsDeviceUse, call au, set cmdresult from
 * whether the return code is zero, append the response buffer to txtDisplay as a df dump, then
 * call updatedisplay to copy au's key and data values back into the hex boxes. Commands that take
 * arguments parse them from those same boxes, so one command's output becomes the next command's
 * input unless the user edits it. Initialize must run before any button is used, and the
 * constructor does this. The AES and HMAC buttons read the boxes and write only to the log.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorteVex.UtilityTools {

	/// <summary>
	/// A Windows Forms window whose controls are built in InitializeComponent and whose device work
	/// goes through the au field; the handlers below share au, df and the text boxes as their only
	/// state.
	/// </summary>
	public class MAUtilityTools : Form {
		/// <summary>
		/// Assigned only in Initialize. Every command handler, updatedisplay, AES, HMAC and
		/// SetManagementKey read results, buffers and key values from it.
		/// </summary>
		private ATABrilanixTestSequence.AuthenticationSecurity au;
		/// <summary>
		/// Every device command handler checks this first. The AES, HMAC and SetManagementKey
		/// handlers do not check it; they rely on au having been created in the constructor.
		/// </summary>
		private bool IsDeviceUse;
		/// <summary>
		/// This value and the next one are passed to HDD_STB_FT_Challenge to choose between the L2
		/// and L1 challenge buttons.
		/// </summary>
		private const byte L2_HOST_WRITE = 0x01;
		private const byte L1_HOST_WRITE = 0x11;

		/// <summary>
		/// Formats response buffers for the log and converts the hex text boxes to bytes and back.
		/// </summary>
		DumpForms.DumpForm df = new DumpForms.DumpForm( 0 , 0 , 10 );			// ダンプ
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button btnDisableLocking;
        private System.Windows.Forms.Button btnUnLock;
        private System.Windows.Forms.Button btnHOSTAuthenticate;
        private System.Windows.Forms.Button btnHDDAuthenticate;
        private System.Windows.Forms.Button btnInitiateAKE;
        private System.Windows.Forms.Button btnGetSecurityStatus;
        private System.Windows.Forms.GroupBox grData;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtFHOST;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtFHDD;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtHOSTID;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtNHOST;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtNHDD;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grKey;
        private System.Windows.Forms.TextBox txtSeKey;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMnKey;
        private System.Windows.Forms.TextBox txtDisplay;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TextBox txtSequenceNumber;
        private System.Windows.Forms.GroupBox grCBC;
        private System.Windows.Forms.GroupBox grAES;
        private System.Windows.Forms.TextBox txtInputData;
        private System.Windows.Forms.TextBox txtHash;
        private System.Windows.Forms.CheckBox chkUseKey;
        private System.Windows.Forms.Button btnHMAC;
        private System.Windows.Forms.Button btnDecrypt;
        private System.Windows.Forms.Button btnEncrypt;
        private System.Windows.Forms.TextBox txtEncData;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnUnEnroll;
        private System.Windows.Forms.Button btnEnroll;
        private System.Windows.Forms.Button btnLock;
        private System.Windows.Forms.Button btnEnableLocking;
        private System.Windows.Forms.CheckBox chkUseKeyforHash;
        private System.Windows.Forms.Button btnSetMnKey;
        private System.Windows.Forms.Button clrbtn;
        /// <summary>
        /// Passed by ref into the au constructor each time Initialize runs, so the callee may read
        /// or reassign this field. Nothing else in this form touches it.
        /// </summary>
        private ArrayList ComHistory = new ArrayList();

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must come first so the text boxes exist before any handler can run.
		/// Initialize then creates au, so every button works as soon as the form is built.
		/// </summary>
		public MAUtilityTools( NorteVexDirectIO.DirectIO dio , NorteVex.Common.HDDInfoStruct hddinfo , NorteVex.Common.PortInfo portinfo ) {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			Initialize( dio , hddinfo , portinfo );
		}

		/// <summary>
		/// Calling this again replaces au, but keeps the same ComHistory list. The boxes still show
		/// the old object's values until a command calls updatedisplay.
		/// </summary>
		public void Initialize( NorteVexDirectIO.DirectIO dio , NorteVex.Common.HDDInfoStruct hddinfo , NorteVex.Common.PortInfo portinfo  ) {
			// A new au is built on each call, and the previous one's keys, sequence number and
			// states are no longer reachable from this form.
			au = new ATABrilanixTestSequence.AuthenticationSecurity( dio , portinfo , hddinfo , ref ComHistory );
			// Set only after au is assigned. Nothing in this class sets it back to false, so once
			// Initialize has run every guarded handler proceeds.
			IsDeviceUse = true;
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// InitializeComponent never assigns components, so it stays null and only base.Dispose
			// does any work here.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.btnFTL1Challenge = new System.Windows.Forms.Button();
			this.btnFTL2Challenge = new System.Windows.Forms.Button();
			this.cmdresult = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.AKEsts = new System.Windows.Forms.TextBox();
			this.LCKsts = new System.Windows.Forms.TextBox();
			this.SENRsts = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.clrbtn = new System.Windows.Forms.Button();
			this.btnSetMnKey = new System.Windows.Forms.Button();
			this.btnUnEnroll = new System.Windows.Forms.Button();
			this.btnEnroll = new System.Windows.Forms.Button();
			this.btnLock = new System.Windows.Forms.Button();
			this.btnEnableLocking = new System.Windows.Forms.Button();
			this.grCBC = new System.Windows.Forms.GroupBox();
			this.chkUseKeyforHash = new System.Windows.Forms.CheckBox();
			this.txtHash = new System.Windows.Forms.TextBox();
			this.btnHMAC = new System.Windows.Forms.Button();
			this.grAES = new System.Windows.Forms.GroupBox();
			this.chkUseKey = new System.Windows.Forms.CheckBox();
			this.txtInputData = new System.Windows.Forms.TextBox();
			this.btnEncrypt = new System.Windows.Forms.Button();
			this.btnDecrypt = new System.Windows.Forms.Button();
			this.btnDisableLocking = new System.Windows.Forms.Button();
			this.btnUnLock = new System.Windows.Forms.Button();
			this.btnHOSTAuthenticate = new System.Windows.Forms.Button();
			this.btnHDDAuthenticate = new System.Windows.Forms.Button();
			this.btnInitiateAKE = new System.Windows.Forms.Button();
			this.btnGetSecurityStatus = new System.Windows.Forms.Button();
			this.grData = new System.Windows.Forms.GroupBox();
			this.txtEncData = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtSequenceNumber = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtFHOST = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtFHDD = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtHOSTID = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtNHOST = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtNHDD = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.grKey = new System.Windows.Forms.GroupBox();
			this.txtSeKey = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtMnKey = new System.Windows.Forms.TextBox();
			this.txtDisplay = new System.Windows.Forms.TextBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.btnInitailLock = new System.Windows.Forms.Button();
			this.tabPage1.SuspendLayout();
			this.grCBC.SuspendLayout();
			this.grAES.SuspendLayout();
			this.grData.SuspendLayout();
			this.grKey.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.btnInitailLock);
			this.tabPage1.Controls.Add(this.btnFTL1Challenge);
			this.tabPage1.Controls.Add(this.btnFTL2Challenge);
			this.tabPage1.Controls.Add(this.cmdresult);
			this.tabPage1.Controls.Add(this.label14);
			this.tabPage1.Controls.Add(this.label13);
			this.tabPage1.Controls.Add(this.label12);
			this.tabPage1.Controls.Add(this.label11);
			this.tabPage1.Controls.Add(this.AKEsts);
			this.tabPage1.Controls.Add(this.LCKsts);
			this.tabPage1.Controls.Add(this.SENRsts);
			this.tabPage1.Controls.Add(this.label10);
			this.tabPage1.Controls.Add(this.clrbtn);
			this.tabPage1.Controls.Add(this.btnSetMnKey);
			this.tabPage1.Controls.Add(this.btnUnEnroll);
			this.tabPage1.Controls.Add(this.btnEnroll);
			this.tabPage1.Controls.Add(this.btnLock);
			this.tabPage1.Controls.Add(this.btnEnableLocking);
			this.tabPage1.Controls.Add(this.grCBC);
			this.tabPage1.Controls.Add(this.grAES);
			this.tabPage1.Controls.Add(this.btnDisableLocking);
			this.tabPage1.Controls.Add(this.btnUnLock);
			this.tabPage1.Controls.Add(this.btnHOSTAuthenticate);
			this.tabPage1.Controls.Add(this.btnHDDAuthenticate);
			this.tabPage1.Controls.Add(this.btnInitiateAKE);
			this.tabPage1.Controls.Add(this.btnGetSecurityStatus);
			this.tabPage1.Controls.Add(this.grData);
			this.tabPage1.Controls.Add(this.grKey);
			this.tabPage1.Controls.Add(this.txtDisplay);
			this.tabPage1.Location = new System.Drawing.Point(4, 21);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(855, 546);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "MAFunction";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// btnFTL1Challenge
			// 
			this.btnFTL1Challenge.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnFTL1Challenge.Location = new System.Drawing.Point(309, 304);
			this.btnFTL1Challenge.Name = "btnFTL1Challenge";
			this.btnFTL1Challenge.Size = new System.Drawing.Size(113, 23);
			this.btnFTL1Challenge.TabIndex = 31;
			this.btnFTL1Challenge.Text = "FT L1 Challenge";
			this.btnFTL1Challenge.UseVisualStyleBackColor = true;
			this.btnFTL1Challenge.Click += new System.EventHandler(this.btnFTL1Challenge_Click);
			// 
			// btnFTL2Challenge
			// 
			this.btnFTL2Challenge.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnFTL2Challenge.Location = new System.Drawing.Point(309, 275);
			this.btnFTL2Challenge.Name = "btnFTL2Challenge";
			this.btnFTL2Challenge.Size = new System.Drawing.Size(113, 23);
			this.btnFTL2Challenge.TabIndex = 30;
			this.btnFTL2Challenge.Text = "FT L2 Challenge";
			this.btnFTL2Challenge.UseVisualStyleBackColor = true;
			this.btnFTL2Challenge.Click += new System.EventHandler(this.btnFTL2Challenge_Click);
			// 
			// cmdresult
			// 
			this.cmdresult.Location = new System.Drawing.Point(345, 360);
			this.cmdresult.Name = "cmdresult";
			this.cmdresult.Size = new System.Drawing.Size(104, 19);
			this.cmdresult.TabIndex = 29;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(254, 363);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(89, 12);
			this.label14.TabIndex = 28;
			this.label14.Text = "Command Result";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(257, 492);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(77, 12);
			this.label13.TabIndex = 27;
			this.label13.Text = "AKE Initiate";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(255, 445);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(47, 12);
			this.label12.TabIndex = 26;
			this.label12.Text = "Locking";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(256, 402);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(29, 12);
			this.label11.TabIndex = 25;
			this.label11.Text = "SENR";
			// 
			// AKEsts
			// 
			this.AKEsts.Location = new System.Drawing.Point(256, 508);
			this.AKEsts.Name = "AKEsts";
			this.AKEsts.Size = new System.Drawing.Size(193, 19);
			this.AKEsts.TabIndex = 24;
			// 
			// LCKsts
			// 
			this.LCKsts.Location = new System.Drawing.Point(256, 468);
			this.LCKsts.Name = "LCKsts";
			this.LCKsts.Size = new System.Drawing.Size(193, 19);
			this.LCKsts.TabIndex = 23;
			// 
			// SENRsts
			// 
			this.SENRsts.Location = new System.Drawing.Point(256, 421);
			this.SENRsts.Name = "SENRsts";
			this.SENRsts.Size = new System.Drawing.Size(193, 19);
			this.SENRsts.TabIndex = 22;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("ＭＳ ゴシック", 10F);
			this.label10.Location = new System.Drawing.Point(297, 385);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(112, 14);
			this.label10.TabIndex = 21;
			this.label10.Text = "Security Status";
			// 
			// clrbtn
			// 
			this.clrbtn.Location = new System.Drawing.Point(228, 332);
			this.clrbtn.Name = "clrbtn";
			this.clrbtn.Size = new System.Drawing.Size(74, 22);
			this.clrbtn.TabIndex = 20;
			this.clrbtn.Text = "Clear";
			this.clrbtn.UseVisualStyleBackColor = true;
			this.clrbtn.Click += new System.EventHandler(this.clrbtn_Click);
			// 
			// btnSetMnKey
			// 
			this.btnSetMnKey.Location = new System.Drawing.Point(8, 246);
			this.btnSetMnKey.Name = "btnSetMnKey";
			this.btnSetMnKey.Size = new System.Drawing.Size(112, 23);
			this.btnSetMnKey.TabIndex = 19;
			this.btnSetMnKey.Text = "SetManagementKey";
			this.btnSetMnKey.UseVisualStyleBackColor = true;
			this.btnSetMnKey.Click += new System.EventHandler(this.btnSetMnKey_Click);
			// 
			// btnUnEnroll
			// 
			this.btnUnEnroll.Location = new System.Drawing.Point(228, 304);
			this.btnUnEnroll.Name = "btnUnEnroll";
			this.btnUnEnroll.Size = new System.Drawing.Size(75, 23);
			this.btnUnEnroll.TabIndex = 18;
			this.btnUnEnroll.Text = "UnEnroll";
			this.btnUnEnroll.UseVisualStyleBackColor = true;
			this.btnUnEnroll.Click += new System.EventHandler(this.btnUnEnroll_Click);
			// 
			// btnEnroll
			// 
			this.btnEnroll.Location = new System.Drawing.Point(228, 275);
			this.btnEnroll.Name = "btnEnroll";
			this.btnEnroll.Size = new System.Drawing.Size(75, 23);
			this.btnEnroll.TabIndex = 17;
			this.btnEnroll.Text = "Enroll";
			this.btnEnroll.UseVisualStyleBackColor = true;
			this.btnEnroll.Click += new System.EventHandler(this.btnEnroll_Click);
			// 
			// btnLock
			// 
			this.btnLock.Location = new System.Drawing.Point(126, 275);
			this.btnLock.Name = "btnLock";
			this.btnLock.Size = new System.Drawing.Size(96, 23);
			this.btnLock.TabIndex = 16;
			this.btnLock.Text = "Lock";
			this.btnLock.UseVisualStyleBackColor = true;
			this.btnLock.Click += new System.EventHandler(this.btnLock_Click);
			// 
			// btnEnableLocking
			// 
			this.btnEnableLocking.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnEnableLocking.Location = new System.Drawing.Point(126, 332);
			this.btnEnableLocking.Name = "btnEnableLocking";
			this.btnEnableLocking.Size = new System.Drawing.Size(96, 23);
			this.btnEnableLocking.TabIndex = 15;
			this.btnEnableLocking.Text = "EnableLocking";
			this.btnEnableLocking.UseVisualStyleBackColor = true;
			this.btnEnableLocking.Click += new System.EventHandler(this.btnEnableLocking_Click);
			// 
			// grCBC
			// 
			this.grCBC.Controls.Add(this.chkUseKeyforHash);
			this.grCBC.Controls.Add(this.txtHash);
			this.grCBC.Controls.Add(this.btnHMAC);
			this.grCBC.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grCBC.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.grCBC.Location = new System.Drawing.Point(7, 462);
			this.grCBC.Name = "grCBC";
			this.grCBC.Size = new System.Drawing.Size(243, 75);
			this.grCBC.TabIndex = 10;
			this.grCBC.TabStop = false;
			this.grCBC.Text = "Hash";
			// 
			// chkUseKeyforHash
			// 
			this.chkUseKeyforHash.AutoSize = true;
			this.chkUseKeyforHash.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.chkUseKeyforHash.Location = new System.Drawing.Point(6, 51);
			this.chkUseKeyforHash.Name = "chkUseKeyforHash";
			this.chkUseKeyforHash.Size = new System.Drawing.Size(84, 16);
			this.chkUseKeyforHash.TabIndex = 14;
			this.chkUseKeyforHash.Text = "Management";
			this.chkUseKeyforHash.UseVisualStyleBackColor = true;
			// 
			// txtHash
			// 
			this.txtHash.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtHash.Location = new System.Drawing.Point(6, 12);
			this.txtHash.Multiline = true;
			this.txtHash.Name = "txtHash";
			this.txtHash.Size = new System.Drawing.Size(231, 33);
			this.txtHash.TabIndex = 1;
			// 
			// btnHMAC
			// 
			this.btnHMAC.Location = new System.Drawing.Point(187, 47);
			this.btnHMAC.Name = "btnHMAC";
			this.btnHMAC.Size = new System.Drawing.Size(50, 23);
			this.btnHMAC.TabIndex = 13;
			this.btnHMAC.Text = "HMAC";
			this.btnHMAC.UseVisualStyleBackColor = true;
			this.btnHMAC.Click += new System.EventHandler(this.btnHMAC_Click);
			// 
			// grAES
			// 
			this.grAES.Controls.Add(this.chkUseKey);
			this.grAES.Controls.Add(this.txtInputData);
			this.grAES.Controls.Add(this.btnEncrypt);
			this.grAES.Controls.Add(this.btnDecrypt);
			this.grAES.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grAES.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.grAES.Location = new System.Drawing.Point(7, 385);
			this.grAES.Name = "grAES";
			this.grAES.Size = new System.Drawing.Size(243, 75);
			this.grAES.TabIndex = 9;
			this.grAES.TabStop = false;
			this.grAES.Text = "AES";
			// 
			// chkUseKey
			// 
			this.chkUseKey.AutoSize = true;
			this.chkUseKey.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.chkUseKey.Location = new System.Drawing.Point(6, 53);
			this.chkUseKey.Name = "chkUseKey";
			this.chkUseKey.Size = new System.Drawing.Size(84, 16);
			this.chkUseKey.TabIndex = 0;
			this.chkUseKey.Text = "Management";
			this.chkUseKey.UseVisualStyleBackColor = true;
			// 
			// txtInputData
			// 
			this.txtInputData.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtInputData.Location = new System.Drawing.Point(6, 12);
			this.txtInputData.Multiline = true;
			this.txtInputData.Name = "txtInputData";
			this.txtInputData.Size = new System.Drawing.Size(231, 33);
			this.txtInputData.TabIndex = 3;
			// 
			// btnEncrypt
			// 
			this.btnEncrypt.Location = new System.Drawing.Point(131, 48);
			this.btnEncrypt.Name = "btnEncrypt";
			this.btnEncrypt.Size = new System.Drawing.Size(50, 23);
			this.btnEncrypt.TabIndex = 11;
			this.btnEncrypt.Text = "ENC";
			this.btnEncrypt.UseVisualStyleBackColor = true;
			this.btnEncrypt.Click += new System.EventHandler(this.btnEncrypt_Click);
			// 
			// btnDecrypt
			// 
			this.btnDecrypt.Location = new System.Drawing.Point(187, 48);
			this.btnDecrypt.Name = "btnDecrypt";
			this.btnDecrypt.Size = new System.Drawing.Size(50, 23);
			this.btnDecrypt.TabIndex = 12;
			this.btnDecrypt.Text = "DEC";
			this.btnDecrypt.UseVisualStyleBackColor = true;
			this.btnDecrypt.Click += new System.EventHandler(this.btnDecrypt_Click);
			// 
			// btnDisableLocking
			// 
			this.btnDisableLocking.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnDisableLocking.Location = new System.Drawing.Point(126, 360);
			this.btnDisableLocking.Name = "btnDisableLocking";
			this.btnDisableLocking.Size = new System.Drawing.Size(96, 23);
			this.btnDisableLocking.TabIndex = 8;
			this.btnDisableLocking.Text = "DisableLocking";
			this.btnDisableLocking.UseVisualStyleBackColor = true;
			this.btnDisableLocking.Click += new System.EventHandler(this.btnDisableLocking_Click);
			// 
			// btnUnLock
			// 
			this.btnUnLock.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnUnLock.Location = new System.Drawing.Point(126, 304);
			this.btnUnLock.Name = "btnUnLock";
			this.btnUnLock.Size = new System.Drawing.Size(96, 23);
			this.btnUnLock.TabIndex = 7;
			this.btnUnLock.Text = "UnLock";
			this.btnUnLock.UseVisualStyleBackColor = true;
			this.btnUnLock.Click += new System.EventHandler(this.btnUnLock_Click);
			// 
			// btnHOSTAuthenticate
			// 
			this.btnHOSTAuthenticate.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnHOSTAuthenticate.Location = new System.Drawing.Point(7, 360);
			this.btnHOSTAuthenticate.Name = "btnHOSTAuthenticate";
			this.btnHOSTAuthenticate.Size = new System.Drawing.Size(113, 23);
			this.btnHOSTAuthenticate.TabIndex = 6;
			this.btnHOSTAuthenticate.Text = "HOSTAuthenticate";
			this.btnHOSTAuthenticate.UseVisualStyleBackColor = true;
			this.btnHOSTAuthenticate.Click += new System.EventHandler(this.btnHOSTAuthenticate_Click);
			// 
			// btnHDDAuthenticate
			// 
			this.btnHDDAuthenticate.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnHDDAuthenticate.Location = new System.Drawing.Point(7, 332);
			this.btnHDDAuthenticate.Name = "btnHDDAuthenticate";
			this.btnHDDAuthenticate.Size = new System.Drawing.Size(113, 23);
			this.btnHDDAuthenticate.TabIndex = 0;
			this.btnHDDAuthenticate.Text = "HDDAuthenticate";
			this.btnHDDAuthenticate.UseVisualStyleBackColor = true;
			this.btnHDDAuthenticate.Click += new System.EventHandler(this.btnHDDAuthenticate_Click);
			// 
			// btnInitiateAKE
			// 
			this.btnInitiateAKE.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnInitiateAKE.Location = new System.Drawing.Point(7, 304);
			this.btnInitiateAKE.Name = "btnInitiateAKE";
			this.btnInitiateAKE.Size = new System.Drawing.Size(113, 23);
			this.btnInitiateAKE.TabIndex = 5;
			this.btnInitiateAKE.Text = "InitiateAKE";
			this.btnInitiateAKE.UseVisualStyleBackColor = true;
			this.btnInitiateAKE.Click += new System.EventHandler(this.btnInitiateAKE_Click);
			// 
			// btnGetSecurityStatus
			// 
			this.btnGetSecurityStatus.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnGetSecurityStatus.Location = new System.Drawing.Point(7, 275);
			this.btnGetSecurityStatus.Name = "btnGetSecurityStatus";
			this.btnGetSecurityStatus.Size = new System.Drawing.Size(113, 23);
			this.btnGetSecurityStatus.TabIndex = 4;
			this.btnGetSecurityStatus.Text = "GetSecurityStatus";
			this.btnGetSecurityStatus.UseVisualStyleBackColor = true;
			this.btnGetSecurityStatus.Click += new System.EventHandler(this.btnGetSecurityStatus_Click);
			// 
			// grData
			// 
			this.grData.Controls.Add(this.txtEncData);
			this.grData.Controls.Add(this.label9);
			this.grData.Controls.Add(this.txtSequenceNumber);
			this.grData.Controls.Add(this.label8);
			this.grData.Controls.Add(this.txtFHOST);
			this.grData.Controls.Add(this.label7);
			this.grData.Controls.Add(this.txtFHDD);
			this.grData.Controls.Add(this.label6);
			this.grData.Controls.Add(this.txtHOSTID);
			this.grData.Controls.Add(this.label5);
			this.grData.Controls.Add(this.txtNHOST);
			this.grData.Controls.Add(this.label4);
			this.grData.Controls.Add(this.txtNHDD);
			this.grData.Controls.Add(this.label3);
			this.grData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grData.Location = new System.Drawing.Point(7, 78);
			this.grData.Name = "grData";
			this.grData.Size = new System.Drawing.Size(318, 162);
			this.grData.TabIndex = 3;
			this.grData.TabStop = false;
			this.grData.Text = "Data ( HEX )";
			// 
			// txtEncData
			// 
			this.txtEncData.Location = new System.Drawing.Point(77, 122);
			this.txtEncData.Multiline = true;
			this.txtEncData.Name = "txtEncData";
			this.txtEncData.Size = new System.Drawing.Size(231, 33);
			this.txtEncData.TabIndex = 13;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(10, 124);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(47, 12);
			this.label9.TabIndex = 12;
			this.label9.Text = "EncData";
			// 
			// txtSequenceNumber
			// 
			this.txtSequenceNumber.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtSequenceNumber.Location = new System.Drawing.Point(77, 56);
			this.txtSequenceNumber.Name = "txtSequenceNumber";
			this.txtSequenceNumber.Size = new System.Drawing.Size(90, 19);
			this.txtSequenceNumber.TabIndex = 11;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label8.Location = new System.Drawing.Point(10, 55);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(41, 12);
			this.label8.TabIndex = 10;
			this.label8.Text = "SeqNum";
			// 
			// txtFHOST
			// 
			this.txtFHOST.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtFHOST.Location = new System.Drawing.Point(77, 100);
			this.txtFHOST.Name = "txtFHOST";
			this.txtFHOST.Size = new System.Drawing.Size(231, 19);
			this.txtFHOST.TabIndex = 9;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label7.Location = new System.Drawing.Point(10, 100);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(35, 12);
			this.label7.TabIndex = 8;
			this.label7.Text = "FHOST";
			// 
			// txtFHDD
			// 
			this.txtFHDD.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtFHDD.Location = new System.Drawing.Point(77, 78);
			this.txtFHDD.Name = "txtFHDD";
			this.txtFHDD.Size = new System.Drawing.Size(231, 19);
			this.txtFHDD.TabIndex = 7;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label6.Location = new System.Drawing.Point(10, 78);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(29, 12);
			this.label6.TabIndex = 6;
			this.label6.Text = "FHDD";
			// 
			// txtHOSTID
			// 
			this.txtHOSTID.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtHOSTID.Location = new System.Drawing.Point(218, 56);
			this.txtHOSTID.Name = "txtHOSTID";
			this.txtHOSTID.Size = new System.Drawing.Size(90, 19);
			this.txtHOSTID.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label5.Location = new System.Drawing.Point(174, 59);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 12);
			this.label5.TabIndex = 4;
			this.label5.Text = "HOSTID";
			// 
			// txtNHOST
			// 
			this.txtNHOST.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtNHOST.Location = new System.Drawing.Point(77, 12);
			this.txtNHOST.Name = "txtNHOST";
			this.txtNHOST.Size = new System.Drawing.Size(231, 19);
			this.txtNHOST.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.Location = new System.Drawing.Point(10, 12);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 12);
			this.label4.TabIndex = 2;
			this.label4.Text = "NHOST";
			// 
			// txtNHDD
			// 
			this.txtNHDD.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtNHDD.Location = new System.Drawing.Point(77, 34);
			this.txtNHDD.Name = "txtNHDD";
			this.txtNHDD.Size = new System.Drawing.Size(231, 19);
			this.txtNHDD.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label3.Location = new System.Drawing.Point(10, 34);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 0;
			this.label3.Text = "NHDD";
			// 
			// grKey
			// 
			this.grKey.Controls.Add(this.txtSeKey);
			this.grKey.Controls.Add(this.label2);
			this.grKey.Controls.Add(this.label1);
			this.grKey.Controls.Add(this.txtMnKey);
			this.grKey.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grKey.Location = new System.Drawing.Point(7, 3);
			this.grKey.Name = "grKey";
			this.grKey.Size = new System.Drawing.Size(318, 72);
			this.grKey.TabIndex = 2;
			this.grKey.TabStop = false;
			this.grKey.Text = "Key ( HEX )";
			// 
			// txtSeKey
			// 
			this.txtSeKey.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtSeKey.Location = new System.Drawing.Point(77, 43);
			this.txtSeKey.Name = "txtSeKey";
			this.txtSeKey.Size = new System.Drawing.Size(231, 19);
			this.txtSeKey.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(10, 46);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(47, 12);
			this.label2.TabIndex = 3;
			this.label2.Text = "Session";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(10, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "Management";
			// 
			// txtMnKey
			// 
			this.txtMnKey.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtMnKey.Location = new System.Drawing.Point(77, 18);
			this.txtMnKey.Name = "txtMnKey";
			this.txtMnKey.Size = new System.Drawing.Size(231, 19);
			this.txtMnKey.TabIndex = 1;
			// 
			// txtDisplay
			// 
			this.txtDisplay.Font = new System.Drawing.Font("ＭＳ ゴシック", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtDisplay.Location = new System.Drawing.Point(455, 3);
			this.txtDisplay.Multiline = true;
			this.txtDisplay.Name = "txtDisplay";
			this.txtDisplay.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtDisplay.Size = new System.Drawing.Size(393, 535);
			this.txtDisplay.TabIndex = 0;
			this.txtDisplay.WordWrap = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tabControl1.Location = new System.Drawing.Point(0, 1);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(863, 571);
			this.tabControl1.TabIndex = 0;
			// 
			// btnInitailLock
			// 
			this.btnInitailLock.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnInitailLock.Location = new System.Drawing.Point(309, 331);
			this.btnInitailLock.Name = "btnInitailLock";
			this.btnInitailLock.Size = new System.Drawing.Size(113, 23);
			this.btnInitailLock.TabIndex = 32;
			this.btnInitailLock.Text = "Initail Lock";
			this.btnInitailLock.UseVisualStyleBackColor = true;
			this.btnInitailLock.Click += new System.EventHandler(this.btnInitailLock_Click);
			// 
			// MAUtilityTools
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(864, 573);
			this.Controls.Add(this.tabControl1);
			this.Name = "MAUtilityTools";
			this.Text = "UtilityTools";
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.grCBC.ResumeLayout(false);
			this.grCBC.PerformLayout();
			this.grAES.ResumeLayout(false);
			this.grAES.PerformLayout();
			this.grData.ResumeLayout(false);
			this.grData.PerformLayout();
			this.grKey.ResumeLayout(false);
			this.grKey.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// GetSecurityStatus
		private void btnGetSecurityStatus_Click(object sender , EventArgs e) {
			// When this is false the click does nothing at all: no command is sent and no box
			// changes.
			if ( IsDeviceUse ) {
				int intRtn = au.GetSecurityStatus();

				if( intRtn != 0 ) {
					txtDisplay.Text += "GetSecurityStatus Fail\r\n";
				}
				txtDisplay.Text += "SecurityStatus Buffer :\r\n";
				// The buffer is dumped whether or not the command failed.
				txtDisplay.Text += df.GetDump512( au.GetSecurityStatusBuffer() , 0 );

				// This runs before the status boxes are filled, so a failed command still
				// refreshes the key and data boxes from au.
				updatedisplay();
                LCKsts.Clear();
                SENRsts.Clear();
                AKEsts.Clear();

                cmdresult.Clear();
                // A return value of 0 means success and any other value means failure, the same
                // rule every handler here uses.
                cmdresult.Text += ( intRtn != 0 ) ? "Command Fail" : "Command Success";

                // These state bytes are read only after GetSecurityStatus has run. A code outside
                // the listed cases leaves its box empty, because all three boxes were cleared
                // above.
                byte SENRstat = au.pEnrollmentState;
                byte LCKstat = au.pLockingState;
                byte AKEstat = au.pAuthenticateState;
                // For example, a SENRstat of 3 shows "Enrolled", while a value of 4 or more leaves
                // SENRsts empty.
                switch (SENRstat)
                {
                    case 0:
                        SENRsts.Text += "UnEnrolled / PowerDown";
                        break;
                    case 1:
                        SENRsts.Text += "UnEnrolled";
                        break;
                    case 2:
                        SENRsts.Text += "Enrolled / PowerDown";
                        break;
                    case 3:
                        SENRsts.Text += "Enrolled";
                        break;

                    default:
                        break;
                }

                // Seven codes, 0 to 6, are named here. A code of 7 or above leaves LCKsts blank.
                switch (LCKstat)
                {
                    case 0:
                        LCKsts.Text += "UnEnrolled/PowerDown";
                        break;
                    case 1:
                        LCKsts.Text += "UnEnrolled/UnLocked";
                        break;
                    case 2:
                        LCKsts.Text += "Locking Disable / PowerDown";
                        break;
                    case 3:
                        LCKsts.Text += "Locking Disabled / Unlocked";
                        break;
                    case 4:
                        LCKsts.Text += "Locking Enabled / Power Down";
                        break;
                    case 5:
                        LCKsts.Text += "Locking Enabled / Locked";
                        break;
                    case 6:
                        LCKsts.Text += "Locking Enabled / UnLocked";
                        break;

                    default:
                        break;
                }
                // Codes 0x00 to 0x04 are named, and any higher code leaves AKEsts empty.
                switch (AKEstat)
                {
                    case 0x00:
                        AKEsts.Text += "Authentication Disabled";
                        break;

                    case 0x01:
                        AKEsts.Text += "Unauthenticated";
                        break;

                    case 0x02:
                        AKEsts.Text += "AKE Initiated";
                        break;

                    case 0x03:
                        AKEsts.Text += "HDD Authenticated";
                        break;

                    case 0x04:
                        AKEsts.Text += "Host HDD Authentication Done";
                        break;

                    default:
                        break;
                }
			}
		}

		// InitiateAKE
		private void btnInitiateAKE_Click(object sender , EventArgs e) {
			if ( IsDeviceUse ) {
				int intRtn = au.InitiateAKE();
                // The result box is set to success before the check and replaced only when intRtn
                // is nonzero, so it always ends up holding exactly one of the two messages.
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "InitiateAKE Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				// The response buffer is dumped even when the command failed, so the log shows
				// what came back in either case.
				txtDisplay.Text += "InitiateAKE Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetInitiateAKEBuffer() , 0 );

				updatedisplay();
			}
		}

		// HDDAuthenticate
		private void btnHDDAuthenticate_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				// This takes no arguments from the boxes. Whatever it needs is already held in au
				// from earlier commands.
				int intRtn = au.HDDAuthenticate(); 
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "HDDAuthenticate Fail\r\n";
                    // Assigning Text replaces the success message, just as Clear followed by an
                    // append does in the other handlers.
                    cmdresult.Text = "Command Fail";
				}
				txtDisplay.Text += "HDDAuthenticate Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetHDDAuthenticateBuffer() , 0 );

				updatedisplay();
			}		
		}

		// HOSTAuthenticate
		private void btnHOSTAuthenticate_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				int intRtn = au.HostAuthenticate();
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0) {
					txtDisplay.Text += "HOSTAuthenticate Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "HOSTAuthenticate Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetHOSTAuthenticateBuffer() , 0 );
				updatedisplay();
			}
		}

		// Lock
		private void btnLock_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				// The sequence number box is parsed as hex, so "1A" sends 26; updatedisplay writes
				// it back with ToString("X"), so the value round-trips. Empty or non-hex text
				// throws FormatException, and more than eight hex digits throws OverflowException,
				// before anything is sent to the drive.
				int intRtn = au.MaLock( Convert.ToUInt32( txtSequenceNumber.Text , 16 ) , df.StringToBytes( txtSeKey.Text ) );
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "lock Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "lock Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetLockBuffer() , 0 );
				updatedisplay();
			}		
		}

		// UnLock
		private void btnUnLock_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				// Both arguments are evaluated before the call, so bad hex in either box throws
				// and MaUnLock is never called. The same holds for Lock and both locking handlers.
				int intRtn = au.MaUnLock( Convert.ToUInt32( txtSequenceNumber.Text , 16 ) , df.StringToBytes( txtSeKey.Text ) );
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "Unlock Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "Unlock Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetUnLockBuffer() , 0 );
				updatedisplay();
			}		
		}

		// EnableLocking
		private void btnEnableLocking_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				// After a previous command, the sequence number and session key boxes hold the
				// values updatedisplay copied from au, unless the user has edited them since.
				int intRtn = au.EnableLocking( Convert.ToUInt32( txtSequenceNumber.Text , 16 ) , df.StringToBytes( txtSeKey.Text ) );
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "EnableLocking Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "EnableLocking Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetEnabelLockingBuffer() , 0 );
				updatedisplay();
			}		
		}

		// DisableLocking
		private void btnDisableLocking_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				// The same inputs and parsing as EnableLocking. The only differences are the call
				// and the buffer it dumps.
				int intRtn = au.DisableLocking( Convert.ToUInt32( txtSequenceNumber.Text , 16 ) , df.StringToBytes( txtSeKey.Text ) );
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "DisableLocking Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "DisableLocking Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetDisabelLockingBuffer() , 0 );
				updatedisplay();
			}		
		}

		// UnEnroll
		private void btnUnEnroll_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {

				// Sequence number, host ID and session key all come from the text boxes as they
				// stand, so they must hold valid hex before this is pressed.
				int intRtn = au.UnEnroll( Convert.ToUInt32( txtSequenceNumber.Text , 16 ) , df.StringToBytes( txtHOSTID.Text ) , df.StringToBytes( txtSeKey.Text ) );
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "UnEnroll Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "UnEnroll Buffer :\r\n";
				// No updatedisplay call follows, so the key, ID and sequence number boxes keep
				// their old values after UnEnroll.
				txtDisplay.Text += df.GetDump512( au.GetUnEnrollBuffer() , 0 );
			}		
		}

		// Enroll
		private void btnEnroll_Click(object sender, System.EventArgs e) {
			if ( IsDeviceUse ) {
				// The key, ID and data boxes are not refreshed after this either, and the buffer
				// is dumped only to the log.
				int intRtn = au.Enroll();
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
				if( intRtn != 0 ) {
					txtDisplay.Text += "Enroll Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                }
				txtDisplay.Text += "Enroll Buffer :\r\n";
				txtDisplay.Text += df.GetDump512( au.GetEnrollBuffer() , 0 );
				
			}		
        }

        /// <summary>
        /// Runs a challenge with no input from the boxes. The outcome is shown only as one log line
        /// and the result box.
        /// </summary>
        private void btnFTL2Challenge_Click(object sender, EventArgs e)
        {
            if (IsDeviceUse)
            {
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
                // The constant chooses which challenge level is run. No response buffer is dumped
                // for it, and the key and data boxes are not refreshed.
                int IntRtn = au.HDD_STB_FT_Challenge(L2_HOST_WRITE);

                if (IntRtn != 0)
                {
                    txtDisplay.Text += "L2 Challenge fail\r\n";
                    // Assigning Text replaces the success message written before the call.
                    cmdresult.Text = "Command Fail";
                    return;
                }
                else
                {
                    txtDisplay.Text += "L2 Challenge Success\r\n";
                    cmdresult.Text = "Command Success";
                }
            }
        }

        private void btnFTL1Challenge_Click(object sender, EventArgs e)
        {
            if (IsDeviceUse)
            {
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
                // This is the same flow as the L2 handler, except the constant passed in is
                // L1_HOST_WRITE.
                int IntRtn = au.HDD_STB_FT_Challenge(L1_HOST_WRITE);

                if (IntRtn != 0)
                {
                    txtDisplay.Text += "L1 Challenge fail\r\n";
                    cmdresult.Text = "Command Fail";
                    return;
                }
                else
                {
                    txtDisplay.Text += "L1 Challenge Success\r\n";
                    cmdresult.Text = "Command Success";
                }
            }
        }

        /// <summary>
        /// Unlike most device handlers, this one dumps no response buffer and never calls
        /// updatedisplay, so only the log line and the result box change.
        /// </summary>
        private void btnInitailLock_Click(object sender, EventArgs e)
        {
            if (IsDeviceUse)
            {
                // The success message is written only when intRtn is zero, because the failure
                // branch returns first.
                int intRtn = au.MA_Initial_Lock();
                cmdresult.Clear();
                cmdresult.Text += "Command Success";
                if (intRtn != 0)
                {
                    txtDisplay.Text += "MA Pre-locking Fail\r\n";
                    cmdresult.Clear();
                    cmdresult.Text += "Command Fail";
                    return;
                }
                txtDisplay.Text += "MA Pre-locking Success\r\n";
            }
        }

		// updatedisplay
		private void updatedisplay() {
			// Every key and data box is overwritten from au after a command, so any hand edits to
			// those boxes are lost. The next Lock, UnLock or locking command then uses the session
			// key and sequence number that au holds.
			txtEncData.Text = df.BytesToString( au.GetEncryptData() );
			txtMnKey.Text = df.BytesToString(au.GetManagementeKey());
			txtSeKey.Text = df.BytesToString(au.GetSessionKey());
			txtNHDD.Text = df.BytesToString(au.GetNHDD());
			txtNHOST.Text = df.BytesToString(au.GetNHOST());
			txtHOSTID.Text = df.BytesToString(au.GetHOSTID());
			txtFHDD.Text = df.BytesToString(au.GetFHDD());
			txtFHOST.Text = df.BytesToString(au.GetFHOST());
			// Writes uppercase hex with no prefix or leading zeros, for example 255 becomes "FF"
			// and 0 becomes "0". The Lock and locking handlers parse that text back with base 16.
			txtSequenceNumber.Text = au.pSequenceNumber.ToString("X");
        }

        private Label label13;
        private Label label12;
        private Label label11;
        private TextBox AKEsts;
        private TextBox LCKsts;
        private TextBox SENRsts;
        private Label label10;
        private TextBox cmdresult;
        private Label label14;
        private Button btnFTL1Challenge;
        private Button btnFTL2Challenge;
        private Button btnInitailLock;
        private byte[] bEncryptedData = new byte[0];

		// 暗号化・復号化 AES
		private void btnEncrypt_Click(object sender, EventArgs e) {
			// Encrypt and decrypt share one helper and differ only in this flag.
			AES( (byte) 0x01);
		}

		private void btnDecrypt_Click(object sender, EventArgs e) {
			this.AES( (byte) 0x00 );
		}

		/// <summary>
		/// A bflag of 0x01 encrypts and 0x00 decrypts. The whole input, from offset 0 to its full
		/// length, is processed with a single key. The result is only appended to the log; no field
		/// is changed.
		/// </summary>
		private void AES( byte bflag ) {
			// The input is taken only from the text box. Nothing is read from the data boxes or
			// from au here.
			byte[] bInputData = df.StringToBytes( txtInputData.Text );
			byte[] bOutputData;
			byte[] bKey;
			// The checkbox labelled Management picks the management key. Unchecked, the session
			// key box is used.
			if( chkUseKey.Checked ) {
				// The key bytes are read from the box as typed, not from au. A key changed by hand
				// therefore takes effect here even without SetManagementKey.
				bKey = df.StringToBytes( txtMnKey.Text );
			} else {
				bKey = df.StringToBytes( txtSeKey.Text );
			}

			// The length passed is the full converted input. Any block-size or padding rule is
			// left to au.AES.
			bOutputData = au.AES( bflag , bInputData , 0 , bInputData.Length , bKey );
			txtDisplay.Text += df.BytesToString( bOutputData );
			txtDisplay.Text += "\r\n";
		}

		// ハッシュ値算出
		private void btnHMAC_Click(object sender, EventArgs e) {
			// This uses its own checkbox, chkUseKeyforHash, independent of the AES checkbox. Each
			// tool can therefore pick a different key.
			byte[] bData = df.StringToBytes( txtHash.Text );
			byte[] bKey;
			if( chkUseKeyforHash.Checked ) {
				bKey = df.StringToBytes( txtMnKey.Text );
			} else {
				bKey = df.StringToBytes( txtSeKey.Text );
			}
			
			// Empty hash text gives a zero length, and that zero is passed on unchanged.
			int iCnt = bData.Length;

			// The hash is taken from offset 0 over iCnt bytes, and the result goes only to the
			// log.
			byte[] bHash = au.GetHash( bData , 0 , iCnt , bKey );
			txtDisplay.Text += df.BytesToString( bHash );
			txtDisplay.Text += "\r\n";
		}

		// SetMnKeyボタンクリック
		private void btnSetMnKey_Click(object sender, EventArgs e) {
			// Only au is updated here. The box keeps the typed text until the next updatedisplay
			// shows au's value again.
			au.SetManagementKey( df.StringToBytes( txtMnKey.Text ) );
		}

		// Clearボタン
		private void clrbtn_Click(object sender, EventArgs e) {
			// Only the log and the three status boxes are cleared. The command result box and the
			// key and data boxes keep their text.
			txtDisplay.Clear();
            // Status boxes are cleared so stale states do not remain after the log is emptied.
            // GetSecurityStatus fills them again.
            AKEsts.Clear();
            SENRsts.Clear();
            LCKsts.Clear();
		}
    }
}
