/*
 * Edits program settings stored in an INI file through a tabbed dialog. On Load, hard-coded
 * defaults go into the controls first, stored values then replace them, and the security level
 * decides which folder and composition controls are shown or usable. Apply and OK write every
 * control back in one pass, creating folders on the way and substituting fallbacks for empty or
 * failed ones. They may then open the test condition dialog, and accepting it reloads the INI into
 * the controls and the condition list from TestCond.inf. The composition lists and the three
 * composition checkboxes keep two hidden text boxes in step through CreateExample, and that hidden
 * text is what gets saved and parsed again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorteVex.Common;

namespace NorteVex.GUI
{
	/// <summary>
	/// Options dialog that loads its controls from the INI file on Load and writes them all back on
	/// Apply or OK. Apply and OK may also open the test condition dialog to reselect the sequence.
	/// </summary>
	public class frmPrgOption : Form
	{
		private TabControl tabControl1;

		private Button butOK;

		private Button butCancel;

		private Button butApply;

		private TabPage tabPage2;

		private GroupBox groupBox1;

		private GroupBox groupBox2;

		private Label label2;

		private Label label1;

		private GroupBox groupBox4;

		private Label label3;

		private GroupBox groupBox5;

		private Label label4;

		private GroupBox groupBox6;

		private Label label5;

		private Button butTSFolder;

		private TextBox txtTestScriptFolder;

		private TextBox txtTextLogFolder;

		private TextBox txtSummaryLogFolder;

		private TextBox txtDBFolder;

		private TextBox txtRomChkLogFolder;

		private OpenFileDialog openFileDialog1;

		private Button butTLFolder;

		private Button butSLFolder;

		private Button butDBFolder;

		private Button butBLFolder;

		private Label label6;

		private Label label7;

		private System.ComponentModel.Container components;

		/// <summary>
		/// Fixed at construction. CheckSecurityLevel compares it with 5 and 10, and
		/// SelectScriptFile passes it to the test condition dialog.
		/// </summary>
		private int m_SecurityLevel;

		private GroupBox groupBox7;

		private Button butUSFolder;

		private Label label9;

		private TextBox txtUserInfoFolder;

		private TabPage tabPage3;

		private Label label10;

		private Label label11;

		private Label label12;

		private Label label13;

		private Label label15;

		private Label label16;

		private Label label17;

		private Label label18;

		private CheckBox chkDefultComposition;

		private CheckBox chkFolderdivid;

		private CheckBox chkPortadd;

		private Label labelExample;

		private TextBox txtFoldarComposition;

		private TextBox txtFileComposition;

		private ComboBox listfolder1;

		private ComboBox listfolder2;

		private ComboBox listfolder3;

		private ComboBox listfile1;

		private ComboBox listfile2;

		private ComboBox listfile3;

		private GroupBox grFileComp;

		private GroupBox grFolderComp;

		private TabPage tabTestSetting;

		private GroupBox grLimitDisplay;

		private CheckBox chkLimitEvent;

		private CheckBox chkLimitDefect;

		private GroupBox groupBox8;

		private NumericUpDown numericUpDown1;

		private GroupBox groupBox3;

		private CheckBox chkDisplayOfDetailErrCd;

		private GroupBox groupBox9;

		private Button btnClearAutoDisable;

		/// <summary>
		/// Set only by the clear button and read only in SaveIniFile, so pressing the button
		/// changes nothing in the file by itself.
		/// </summary>
		private bool blClearDeviceAutoDisable = false;

		private GroupBox grLEDDevice;

		private TextBox txtLEDDevice;

		private GroupBox grScriptSetting;

		private CheckBox chkShowStdSeq;

		private CheckBox chkScriptLock;

		/// <summary>
		/// Holds the caller's list object until SelectScriptFile swaps in the list read from
		/// TestCond.inf. CheckSelectedSequence reads its first element in test mode 3.
		/// </summary>
		private List<TestConditionStruct[]> localCond;

		/// <summary>
		/// Passed unchanged to the test condition dialog, as is iCustFlag.
		/// </summary>
		private HDDInfoStruct[] hddinfo;

		private int iCustFlag;

		/// <summary>
		/// Starts at 1 and is overwritten from the TestMode key by each LoadIniFile.
		/// CheckSelectedSequence is its only reader, and there 3 is the one value treated
		/// differently.
		/// </summary>
		private byte bSelectedTestMode = 1;

		/// <summary>
		/// The list is stored by reference, not copied, so until SelectScriptFile replaces
		/// localCond it is the caller's own object.
		/// </summary>
		public frmPrgOption(int SecurityLevel, List<TestConditionStruct[]> TestCond, HDDInfoStruct[] Hdd_info, int CustomerFlag)
		{
			// Must run first, because the lines below use controls that exist only once it has
			// built them.
			InitializeComponent();
			m_SecurityLevel = SecurityLevel;
			localCond = TestCond;
			hddinfo = Hdd_info;
			iCustFlag = CustomerFlag;
			// The Composition page is only detached from the tab control. Its controls still load
			// and save their INI values.
			tabControl1.Controls.Remove(tabPage3);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the click, drag and change handlers, so renaming a handler
		/// means changing its hookup here. The folder text boxes start with placeholder text and
		/// chkDisplayOfDetailErrCd starts checked, but LoadIniFile overwrites both. The POH and
		/// display-limit groups are created hidden and disabled, yet their values are still loaded
		/// and saved.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrgOption));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.butUSFolder = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUserInfoFolder = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.butBLFolder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtRomChkLogFolder = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.butDBFolder = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDBFolder = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.butSLFolder = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSummaryLogFolder = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.butTLFolder = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTextLogFolder = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.butTSFolder = new System.Windows.Forms.Button();
            this.txtTestScriptFolder = new System.Windows.Forms.TextBox();
            this.tabTestSetting = new System.Windows.Forms.TabPage();
            this.grScriptSetting = new System.Windows.Forms.GroupBox();
            this.chkShowStdSeq = new System.Windows.Forms.CheckBox();
            this.chkScriptLock = new System.Windows.Forms.CheckBox();
            this.grLEDDevice = new System.Windows.Forms.GroupBox();
            this.txtLEDDevice = new System.Windows.Forms.TextBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.btnClearAutoDisable = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkDisplayOfDetailErrCd = new System.Windows.Forms.CheckBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.grLimitDisplay = new System.Windows.Forms.GroupBox();
            this.chkLimitDefect = new System.Windows.Forms.CheckBox();
            this.chkLimitEvent = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.txtFileComposition = new System.Windows.Forms.TextBox();
            this.txtFoldarComposition = new System.Windows.Forms.TextBox();
            this.labelExample = new System.Windows.Forms.Label();
            this.grFileComp = new System.Windows.Forms.GroupBox();
            this.listfile3 = new System.Windows.Forms.ComboBox();
            this.listfile2 = new System.Windows.Forms.ComboBox();
            this.listfile1 = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.chkPortadd = new System.Windows.Forms.CheckBox();
            this.chkDefultComposition = new System.Windows.Forms.CheckBox();
            this.grFolderComp = new System.Windows.Forms.GroupBox();
            this.listfolder3 = new System.Windows.Forms.ComboBox();
            this.listfolder2 = new System.Windows.Forms.ComboBox();
            this.listfolder1 = new System.Windows.Forms.ComboBox();
            this.chkFolderdivid = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.butApply = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabTestSetting.SuspendLayout();
            this.grScriptSetting.SuspendLayout();
            this.grLEDDevice.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.grLimitDisplay.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grFileComp.SuspendLayout();
            this.grFolderComp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabTestSetting);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(6, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(544, 367);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox7);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.groupBox6);
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(536, 342);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "File Folder";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.butUSFolder);
            this.groupBox7.Controls.Add(this.label9);
            this.groupBox7.Controls.Add(this.txtUserInfoFolder);
            this.groupBox7.Location = new System.Drawing.Point(14, 224);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(512, 48);
            this.groupBox7.TabIndex = 7;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "User Information Folder";
            // 
            // butUSFolder
            // 
            this.butUSFolder.Image = ((System.Drawing.Image)(resources.GetObject("butUSFolder.Image")));
            this.butUSFolder.Location = new System.Drawing.Point(462, 14);
            this.butUSFolder.Name = "butUSFolder";
            this.butUSFolder.Size = new System.Drawing.Size(30, 28);
            this.butUSFolder.TabIndex = 4;
            this.butUSFolder.Click += new System.EventHandler(this.butUSFolder_Click);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(16, 16);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(88, 24);
            this.label9.TabIndex = 2;
            this.label9.Text = "User Name && Customer Name";
            // 
            // txtUserInfoFolder
            // 
            this.txtUserInfoFolder.AllowDrop = true;
            this.txtUserInfoFolder.Location = new System.Drawing.Point(112, 18);
            this.txtUserInfoFolder.Name = "txtUserInfoFolder";
            this.txtUserInfoFolder.Size = new System.Drawing.Size(334, 19);
            this.txtUserInfoFolder.TabIndex = 0;
            this.txtUserInfoFolder.Text = "textBox1";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Arial", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(8, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 14);
            this.label7.TabIndex = 6;
            this.label7.Text = "[ Output ]";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Arial", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(6, 274);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 14);
            this.label6.TabIndex = 5;
            this.label6.Text = "[ Input ]";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.butBLFolder);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.txtRomChkLogFolder);
            this.groupBox6.Location = new System.Drawing.Point(12, 174);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(512, 48);
            this.groupBox6.TabIndex = 4;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "ROM Check Log Folder";
            // 
            // butBLFolder
            // 
            this.butBLFolder.Image = ((System.Drawing.Image)(resources.GetObject("butBLFolder.Image")));
            this.butBLFolder.Location = new System.Drawing.Point(462, 14);
            this.butBLFolder.Name = "butBLFolder";
            this.butBLFolder.Size = new System.Drawing.Size(30, 28);
            this.butBLFolder.TabIndex = 4;
            this.butBLFolder.Click += new System.EventHandler(this.butBLFolder_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 16);
            this.label5.TabIndex = 2;
            this.label5.Text = "Rom Check Log";
            // 
            // txtRomChkLogFolder
            // 
            this.txtRomChkLogFolder.AcceptsReturn = true;
            this.txtRomChkLogFolder.AllowDrop = true;
            this.txtRomChkLogFolder.Location = new System.Drawing.Point(112, 18);
            this.txtRomChkLogFolder.Name = "txtRomChkLogFolder";
            this.txtRomChkLogFolder.Size = new System.Drawing.Size(334, 19);
            this.txtRomChkLogFolder.TabIndex = 0;
            this.txtRomChkLogFolder.Text = "textBox1";
            this.txtRomChkLogFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtRomChkLogFolder_DragDrop);
            this.txtRomChkLogFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtTestScriptFolder_DragEnter);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.butDBFolder);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.txtDBFolder);
            this.groupBox5.Location = new System.Drawing.Point(12, 122);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(512, 48);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "DB Log Folder";
            // 
            // butDBFolder
            // 
            this.butDBFolder.Image = ((System.Drawing.Image)(resources.GetObject("butDBFolder.Image")));
            this.butDBFolder.Location = new System.Drawing.Point(464, 16);
            this.butDBFolder.Name = "butDBFolder";
            this.butDBFolder.Size = new System.Drawing.Size(30, 28);
            this.butDBFolder.TabIndex = 3;
            this.butDBFolder.Click += new System.EventHandler(this.butDBFolder_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.TabIndex = 2;
            this.label4.Text = "Data Base Log";
            // 
            // txtDBFolder
            // 
            this.txtDBFolder.AllowDrop = true;
            this.txtDBFolder.Location = new System.Drawing.Point(112, 18);
            this.txtDBFolder.Name = "txtDBFolder";
            this.txtDBFolder.Size = new System.Drawing.Size(336, 19);
            this.txtDBFolder.TabIndex = 0;
            this.txtDBFolder.Text = "textBox1";
            this.txtDBFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtDBFolder_DragDrop);
            this.txtDBFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtTestScriptFolder_DragEnter);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.butSLFolder);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.txtSummaryLogFolder);
            this.groupBox4.Location = new System.Drawing.Point(12, 70);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(512, 48);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Sumary Log Folder";
            // 
            // butSLFolder
            // 
            this.butSLFolder.Image = ((System.Drawing.Image)(resources.GetObject("butSLFolder.Image")));
            this.butSLFolder.Location = new System.Drawing.Point(464, 14);
            this.butSLFolder.Name = "butSLFolder";
            this.butSLFolder.Size = new System.Drawing.Size(30, 28);
            this.butSLFolder.TabIndex = 3;
            this.butSLFolder.Click += new System.EventHandler(this.butSLFolder_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Summary Log";
            // 
            // txtSummaryLogFolder
            // 
            this.txtSummaryLogFolder.AllowDrop = true;
            this.txtSummaryLogFolder.Location = new System.Drawing.Point(112, 18);
            this.txtSummaryLogFolder.Name = "txtSummaryLogFolder";
            this.txtSummaryLogFolder.Size = new System.Drawing.Size(336, 19);
            this.txtSummaryLogFolder.TabIndex = 0;
            this.txtSummaryLogFolder.Text = "textBox1";
            this.txtSummaryLogFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtSummaryLogFolder_DragDrop);
            this.txtSummaryLogFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtTestScriptFolder_DragEnter);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.butTLFolder);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtTextLogFolder);
            this.groupBox2.Location = new System.Drawing.Point(12, 18);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(512, 48);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Text Log Folder";
            // 
            // butTLFolder
            // 
            this.butTLFolder.Image = ((System.Drawing.Image)(resources.GetObject("butTLFolder.Image")));
            this.butTLFolder.Location = new System.Drawing.Point(464, 14);
            this.butTLFolder.Name = "butTLFolder";
            this.butTLFolder.Size = new System.Drawing.Size(30, 28);
            this.butTLFolder.TabIndex = 3;
            this.butTLFolder.Click += new System.EventHandler(this.butTLFolder_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Text Log";
            // 
            // txtTextLogFolder
            // 
            this.txtTextLogFolder.AllowDrop = true;
            this.txtTextLogFolder.Location = new System.Drawing.Point(112, 18);
            this.txtTextLogFolder.Name = "txtTextLogFolder";
            this.txtTextLogFolder.Size = new System.Drawing.Size(334, 19);
            this.txtTextLogFolder.TabIndex = 0;
            this.txtTextLogFolder.Text = "textBox1";
            this.txtTextLogFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtTextLogFolder_DragDrop);
            this.txtTextLogFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtTestScriptFolder_DragEnter);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.butTSFolder);
            this.groupBox1.Controls.Add(this.txtTestScriptFolder);
            this.groupBox1.Location = new System.Drawing.Point(12, 290);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(512, 48);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Test Script Folder ";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(18, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Test Script:";
            // 
            // butTSFolder
            // 
            this.butTSFolder.Image = ((System.Drawing.Image)(resources.GetObject("butTSFolder.Image")));
            this.butTSFolder.Location = new System.Drawing.Point(464, 14);
            this.butTSFolder.Name = "butTSFolder";
            this.butTSFolder.Size = new System.Drawing.Size(30, 28);
            this.butTSFolder.TabIndex = 1;
            this.butTSFolder.Click += new System.EventHandler(this.butTSFolder_Click);
            // 
            // txtTestScriptFolder
            // 
            this.txtTestScriptFolder.AllowDrop = true;
            this.txtTestScriptFolder.Location = new System.Drawing.Point(112, 18);
            this.txtTestScriptFolder.Name = "txtTestScriptFolder";
            this.txtTestScriptFolder.Size = new System.Drawing.Size(336, 19);
            this.txtTestScriptFolder.TabIndex = 0;
            this.txtTestScriptFolder.Text = "textBox1";
            this.txtTestScriptFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtTestScriptFolder_DragDrop);
            this.txtTestScriptFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtTestScriptFolder_DragEnter);
            // 
            // tabTestSetting
            // 
            this.tabTestSetting.Controls.Add(this.grScriptSetting);
            this.tabTestSetting.Controls.Add(this.grLEDDevice);
            this.tabTestSetting.Controls.Add(this.groupBox9);
            this.tabTestSetting.Controls.Add(this.groupBox3);
            this.tabTestSetting.Controls.Add(this.groupBox8);
            this.tabTestSetting.Controls.Add(this.grLimitDisplay);
            this.tabTestSetting.Location = new System.Drawing.Point(4, 21);
            this.tabTestSetting.Name = "tabTestSetting";
            this.tabTestSetting.Size = new System.Drawing.Size(536, 342);
            this.tabTestSetting.TabIndex = 4;
            this.tabTestSetting.Text = "Setting";
            this.tabTestSetting.UseVisualStyleBackColor = true;
            this.tabTestSetting.Click += new System.EventHandler(this.tabTestSetting_Click);
            // 
            // grScriptSetting
            // 
            this.grScriptSetting.Controls.Add(this.chkShowStdSeq);
            this.grScriptSetting.Controls.Add(this.chkScriptLock);
            this.grScriptSetting.Location = new System.Drawing.Point(7, 126);
            this.grScriptSetting.Name = "grScriptSetting";
            this.grScriptSetting.Size = new System.Drawing.Size(283, 100);
            this.grScriptSetting.TabIndex = 9;
            this.grScriptSetting.TabStop = false;
            this.grScriptSetting.Text = "ScriptSetting";
            // 
            // chkShowStdSeq
            // 
            this.chkShowStdSeq.AutoSize = true;
            this.chkShowStdSeq.Location = new System.Drawing.Point(6, 18);
            this.chkShowStdSeq.Name = "chkShowStdSeq";
            this.chkShowStdSeq.Size = new System.Drawing.Size(177, 16);
            this.chkShowStdSeq.TabIndex = 1;
            this.chkShowStdSeq.Text = "Show External Sequence Only";
            this.chkShowStdSeq.UseVisualStyleBackColor = true;
            this.chkShowStdSeq.CheckedChanged += new System.EventHandler(this.chkShowStdSeq_CheckedChanged);
            // 
            // chkScriptLock
            // 
            this.chkScriptLock.AutoSize = true;
            this.chkScriptLock.Location = new System.Drawing.Point(6, 40);
            this.chkScriptLock.Name = "chkScriptLock";
            this.chkScriptLock.Size = new System.Drawing.Size(169, 16);
            this.chkScriptLock.TabIndex = 0;
            this.chkScriptLock.Text = "Lock the Selected Sequence";
            this.chkScriptLock.UseVisualStyleBackColor = true;
            // 
            // grLEDDevice
            // 
            this.grLEDDevice.Controls.Add(this.txtLEDDevice);
            this.grLEDDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grLEDDevice.Location = new System.Drawing.Point(374, 275);
            this.grLEDDevice.Name = "grLEDDevice";
            this.grLEDDevice.Size = new System.Drawing.Size(149, 55);
            this.grLEDDevice.TabIndex = 8;
            this.grLEDDevice.TabStop = false;
            this.grLEDDevice.Text = "LED Device Name";
            // 
            // txtLEDDevice
            // 
            this.txtLEDDevice.Location = new System.Drawing.Point(6, 25);
            this.txtLEDDevice.Name = "txtLEDDevice";
            this.txtLEDDevice.Size = new System.Drawing.Size(137, 21);
            this.txtLEDDevice.TabIndex = 7;
            this.txtLEDDevice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.btnClearAutoDisable);
            this.groupBox9.Location = new System.Drawing.Point(7, 66);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(283, 54);
            this.groupBox9.TabIndex = 6;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Clear Configuration";
            // 
            // btnClearAutoDisable
            // 
            this.btnClearAutoDisable.Location = new System.Drawing.Point(8, 18);
            this.btnClearAutoDisable.Name = "btnClearAutoDisable";
            this.btnClearAutoDisable.Size = new System.Drawing.Size(266, 23);
            this.btnClearAutoDisable.TabIndex = 5;
            this.btnClearAutoDisable.Text = "Clear device auto disable configuration";
            this.btnClearAutoDisable.UseVisualStyleBackColor = true;
            this.btnClearAutoDisable.Click += new System.EventHandler(this.btnClearAutoDisable_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkDisplayOfDetailErrCd);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(7, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(283, 48);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Output Items";
            // 
            // chkDisplayOfDetailErrCd
            // 
            this.chkDisplayOfDetailErrCd.AutoSize = true;
            this.chkDisplayOfDetailErrCd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDisplayOfDetailErrCd.Location = new System.Drawing.Point(6, 18);
            this.chkDisplayOfDetailErrCd.Name = "chkDisplayOfDetailErrCd";
            this.chkDisplayOfDetailErrCd.Size = new System.Drawing.Size(172, 17);
            this.chkDisplayOfDetailErrCd.TabIndex = 4;
            this.chkDisplayOfDetailErrCd.Text = "Enable STD Error Code Output";
            this.chkDisplayOfDetailErrCd.UseVisualStyleBackColor = true;
            this.chkDisplayOfDetailErrCd.Checked = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.numericUpDown1);
            this.groupBox8.Enabled = false;
            this.groupBox8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox8.Location = new System.Drawing.Point(268, 275);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(100, 55);
            this.groupBox8.TabIndex = 2;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "POH Check";
            this.groupBox8.Visible = false;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Font = new System.Drawing.Font("Courier New", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown1.Location = new System.Drawing.Point(15, 25);
            this.numericUpDown1.Maximum = new decimal(new int[] {10000,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(70, 21);
            this.numericUpDown1.TabIndex = 0;
            // 
            // grLimitDisplay
            // 
            this.grLimitDisplay.Controls.Add(this.chkLimitDefect);
            this.grLimitDisplay.Controls.Add(this.chkLimitEvent);
            this.grLimitDisplay.Enabled = false;
            this.grLimitDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grLimitDisplay.Location = new System.Drawing.Point(7, 275);
            this.grLimitDisplay.Name = "grLimitDisplay";
            this.grLimitDisplay.Size = new System.Drawing.Size(255, 55);
            this.grLimitDisplay.TabIndex = 1;
            this.grLimitDisplay.TabStop = false;
            this.grLimitDisplay.Text = "Limit of display output";
            this.grLimitDisplay.Visible = false;
            // 
            // chkLimitDefect
            // 
            this.chkLimitDefect.Font = new System.Drawing.Font("Courier New", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLimitDefect.Location = new System.Drawing.Point(120, 24);
            this.chkLimitDefect.Name = "chkLimitDefect";
            this.chkLimitDefect.Size = new System.Drawing.Size(100, 24);
            this.chkLimitDefect.TabIndex = 2;
            this.chkLimitDefect.Text = "Defect Map";
            // 
            // chkLimitEvent
            // 
            this.chkLimitEvent.Font = new System.Drawing.Font("Courier New", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLimitEvent.Location = new System.Drawing.Point(8, 24);
            this.chkLimitEvent.Name = "chkLimitEvent";
            this.chkLimitEvent.Size = new System.Drawing.Size(107, 24);
            this.chkLimitEvent.TabIndex = 1;
            this.chkLimitEvent.Text = "Event Log";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.txtFileComposition);
            this.tabPage3.Controls.Add(this.txtFoldarComposition);
            this.tabPage3.Controls.Add(this.labelExample);
            this.tabPage3.Controls.Add(this.grFileComp);
            this.tabPage3.Controls.Add(this.chkDefultComposition);
            this.tabPage3.Controls.Add(this.grFolderComp);
            this.tabPage3.Location = new System.Drawing.Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(536, 342);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = "Composition";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // txtFileComposition
            // 
            this.txtFileComposition.Location = new System.Drawing.Point(272, 320);
            this.txtFileComposition.Name = "txtFileComposition";
            this.txtFileComposition.Size = new System.Drawing.Size(248, 19);
            this.txtFileComposition.TabIndex = 6;
            this.txtFileComposition.Visible = false;
            // 
            // txtFoldarComposition
            // 
            this.txtFoldarComposition.Location = new System.Drawing.Point(8, 320);
            this.txtFoldarComposition.Name = "txtFoldarComposition";
            this.txtFoldarComposition.Size = new System.Drawing.Size(256, 19);
            this.txtFoldarComposition.TabIndex = 5;
            this.txtFoldarComposition.Visible = false;
            // 
            // labelExample
            // 
            this.labelExample.Location = new System.Drawing.Point(12, 216);
            this.labelExample.Name = "labelExample";
            this.labelExample.Size = new System.Drawing.Size(508, 32);
            this.labelExample.TabIndex = 4;
            this.labelExample.Text = "For Example.";
            // 
            // grFileComp
            // 
            this.grFileComp.Controls.Add(this.listfile3);
            this.grFileComp.Controls.Add(this.listfile2);
            this.grFileComp.Controls.Add(this.listfile1);
            this.grFileComp.Controls.Add(this.label18);
            this.grFileComp.Controls.Add(this.label17);
            this.grFileComp.Controls.Add(this.label16);
            this.grFileComp.Controls.Add(this.label15);
            this.grFileComp.Controls.Add(this.chkPortadd);
            this.grFileComp.Location = new System.Drawing.Point(272, 40);
            this.grFileComp.Name = "grFileComp";
            this.grFileComp.Size = new System.Drawing.Size(248, 168);
            this.grFileComp.TabIndex = 3;
            this.grFileComp.TabStop = false;
            this.grFileComp.Text = "File Composition";
            // 
            // listfile3
            // 
            this.listfile3.Items.AddRange(new object[] {"None",
            "SerialNo",
            "ModelType",
            "ModelName",
            "Date",
            "Micro"});
            this.listfile3.Location = new System.Drawing.Point(96, 136);
            this.listfile3.Name = "listfile3";
            this.listfile3.Size = new System.Drawing.Size(136, 20);
            this.listfile3.TabIndex = 12;
            this.listfile3.SelectedValueChanged += new System.EventHandler(this.listfile3_SelectedValueChanged);
            // 
            // listfile2
            // 
            this.listfile2.Items.AddRange(new object[] {"None",
            "SerialNo",
            "ModelType",
            "ModelName",
            "Date",
            "Micro"});
            this.listfile2.Location = new System.Drawing.Point(96, 96);
            this.listfile2.Name = "listfile2";
            this.listfile2.Size = new System.Drawing.Size(136, 20);
            this.listfile2.TabIndex = 11;
            this.listfile2.SelectedValueChanged += new System.EventHandler(this.listfile2_SelectedValueChanged);
            // 
            // listfile1
            // 
            this.listfile1.Items.AddRange(new object[] {"None",
            "SerialNo",
            "ModelType",
            "ModelName",
            "Date",
            "Micro"});
            this.listfile1.Location = new System.Drawing.Point(96, 56);
            this.listfile1.Name = "listfile1";
            this.listfile1.Size = new System.Drawing.Size(136, 20);
            this.listfile1.TabIndex = 10;
            this.listfile1.SelectedValueChanged += new System.EventHandler(this.listfile1_SelectedValueChanged);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(24, 112);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(24, 16);
            this.label18.TabIndex = 7;
            this.label18.Text = "↓";
            this.label18.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(24, 77);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(24, 16);
            this.label17.TabIndex = 6;
            this.label17.Text = "↑";
            this.label17.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(10, 134);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(80, 16);
            this.label16.TabIndex = 3;
            this.label16.Text = "order(last)";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(11, 57);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(69, 15);
            this.label15.TabIndex = 2;
            this.label15.Text = "order(first)";
            // 
            // chkPortadd
            // 
            this.chkPortadd.Location = new System.Drawing.Point(16, 24);
            this.chkPortadd.Name = "chkPortadd";
            this.chkPortadd.Size = new System.Drawing.Size(224, 24);
            this.chkPortadd.TabIndex = 0;
            this.chkPortadd.Text = "PortNo add to After file name.";
            this.chkPortadd.CheckedChanged += new System.EventHandler(this.chkPortadd_CheckedChanged);
            // 
            // chkDefultComposition
            // 
            this.chkDefultComposition.Location = new System.Drawing.Point(11, 16);
            this.chkDefultComposition.Name = "chkDefultComposition";
            this.chkDefultComposition.Size = new System.Drawing.Size(80, 16);
            this.chkDefultComposition.TabIndex = 2;
            this.chkDefultComposition.Text = "Defult Use";
            this.chkDefultComposition.Click += new System.EventHandler(this.chkDefultComposition_Click);
            // 
            // grFolderComp
            // 
            this.grFolderComp.Controls.Add(this.listfolder3);
            this.grFolderComp.Controls.Add(this.listfolder2);
            this.grFolderComp.Controls.Add(this.listfolder1);
            this.grFolderComp.Controls.Add(this.chkFolderdivid);
            this.grFolderComp.Controls.Add(this.label13);
            this.grFolderComp.Controls.Add(this.label12);
            this.grFolderComp.Controls.Add(this.label11);
            this.grFolderComp.Controls.Add(this.label10);
            this.grFolderComp.Location = new System.Drawing.Point(8, 40);
            this.grFolderComp.Name = "grFolderComp";
            this.grFolderComp.Size = new System.Drawing.Size(256, 168);
            this.grFolderComp.TabIndex = 0;
            this.grFolderComp.TabStop = false;
            this.grFolderComp.Text = "Folder Composition";
            // 
            // listfolder3
            // 
            this.listfolder3.Items.AddRange(new object[] {"None",
            "SerialNo",
            "ModelType",
            "ModelName",
            "Date",
            "Micro"});
            this.listfolder3.Location = new System.Drawing.Point(104, 136);
            this.listfolder3.Name = "listfolder3";
            this.listfolder3.Size = new System.Drawing.Size(136, 20);
            this.listfolder3.TabIndex = 10;
            this.listfolder3.SelectedValueChanged += new System.EventHandler(this.listfolder3_SelectedValueChanged);
            // 
            // listfolder2
            // 
            this.listfolder2.Items.AddRange(new object[] {"None",
            "SerialNo",
            "ModelType",
            "ModelName",
            "Date",
            "Micro"});
            this.listfolder2.Location = new System.Drawing.Point(104, 96);
            this.listfolder2.Name = "listfolder2";
            this.listfolder2.Size = new System.Drawing.Size(136, 20);
            this.listfolder2.TabIndex = 9;
            this.listfolder2.SelectedValueChanged += new System.EventHandler(this.listfolder2_SelectedValueChanged);
            // 
            // listfolder1
            // 
            this.listfolder1.Items.AddRange(new object[] {"None",
            "SerialNo",
            "ModelType",
            "ModelName",
            "Date",
            "Micro"});
            this.listfolder1.Location = new System.Drawing.Point(104, 56);
            this.listfolder1.Name = "listfolder1";
            this.listfolder1.Size = new System.Drawing.Size(136, 20);
            this.listfolder1.TabIndex = 8;
            this.listfolder1.SelectedValueChanged += new System.EventHandler(this.listfolder1_SelectedValueChanged);
            // 
            // chkFolderdivid
            // 
            this.chkFolderdivid.Location = new System.Drawing.Point(8, 24);
            this.chkFolderdivid.Name = "chkFolderdivid";
            this.chkFolderdivid.Size = new System.Drawing.Size(240, 24);
            this.chkFolderdivid.TabIndex = 7;
            this.chkFolderdivid.Text = "Folder is divided for each selected name.";
            this.chkFolderdivid.CheckedChanged += new System.EventHandler(this.chkFolderdivid_CheckedChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(32, 112);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(24, 16);
            this.label13.TabIndex = 6;
            this.label13.Text = "↓";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(32, 76);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(24, 16);
            this.label12.TabIndex = 5;
            this.label12.Text = "↑";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(10, 136);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(94, 11);
            this.label11.TabIndex = 2;
            this.label11.Text = "bracket(bottom)";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(10, 58);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(94, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "bracket(Top)";
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(136, 384);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(96, 24);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(240, 384);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(96, 24);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butApply
            // 
            this.butApply.Location = new System.Drawing.Point(344, 384);
            this.butApply.Name = "butApply";
            this.butApply.Size = new System.Drawing.Size(96, 24);
            this.butApply.TabIndex = 4;
            this.butApply.Text = "Apply";
            this.butApply.Click += new System.EventHandler(this.butApply_Click);
            // 
            // frmPrgOption
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(562, 415);
            this.Controls.Add(this.butApply);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmPrgOption";
            this.Text = "VelviBex Option ";
            this.Load += new System.EventHandler(this.frmPrgOption_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabTestSetting.ResumeLayout(false);
            this.grScriptSetting.ResumeLayout(false);
            this.grScriptSetting.PerformLayout();
            this.grLEDDevice.ResumeLayout(false);
            this.grLEDDevice.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.grLimitDisplay.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.grFileComp.ResumeLayout(false);
            this.grFolderComp.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void frmPrgOption_Load(object sender, EventArgs e)
		{
			// Calling LoadIniFile before SettingINI would let the defaults overwrite the stored
			// values.
			SettingINI();
			LoadIniFile();
			// CheckSecurityLevel runs after this, so below level 10 it overrides these enable
			// states.
			if (chkDefultComposition.Checked)
			{
				grFolderComp.Enabled = false;
				grFileComp.Enabled = false;
			}
			else
			{
				grFolderComp.Enabled = true;
				grFileComp.Enabled = true;
			}
			CheckSecurityLevel();
		}

		private void CheckSecurityLevel()
		{
			// Below 5 the test script folder and its Input label are hidden. From 5 to 9 they are
			// shown. Both ranges lock the composition controls, and level 10 or above keeps the
			// state set by Load.
			if (m_SecurityLevel < 5)
			{
				label6.Visible = false;
				groupBox1.Visible = false;
				chkDefultComposition.Enabled = false;
				grFolderComp.Enabled = false;
				grFileComp.Enabled = false;
			}
			else if (m_SecurityLevel < 10)
			{
				label6.Visible = true;
				groupBox1.Visible = true;
				chkDefultComposition.Enabled = false;
				grFolderComp.Enabled = false;
				grFileComp.Enabled = false;
			}
		}

		/// <summary>
		/// chkDefultComposition is checked first, so every CreateExample fired by the list
		/// selections and chkFolderdivid below writes only the fixed ModelType and SerialNo text.
		/// That checkbox has a Click handler, so setting Checked here does not run CreateExample
		/// itself.
		/// </summary>
		private void SettingINI()
		{
			// These defaults match the fallback values in LoadIniFile. They are what remains for
			// list slots the stored text does not reach.
			chkDefultComposition.Checked = true;
			chkFolderdivid.Checked = true;
			listfolder1.SelectedItem = "ModelType";
			listfolder2.SelectedIndex = 0;
			listfolder3.SelectedIndex = 0;
			chkPortadd.Checked = true;
			listfile1.SelectedItem = "SerialNo";
			listfile2.SelectedIndex = 0;
			listfile3.SelectedIndex = 0;
			chkLimitEvent.Checked = true;
			chkLimitDefect.Checked = true;
		}

		/// <summary>
		/// Every setting is written in one pass, including controls on hidden groups and on the
		/// detached Composition page. Each log folder and the user folder pass through
		/// CheckandCreateFolder, which creates missing folders and shows a message for each one it
		/// cannot create. A failure swaps in the fallback, and the remaining keys are still
		/// written.
		/// </summary>
		private void SaveIniFile()
		{
			IniFile iniFile = new IniFile();
			string section = "Folder";
			string key = "Test Script Folder";
			string value = txtTestScriptFolder.Text;
			// An empty script folder is saved as the startup path and is not created.
			if (value == "")
			{
				value = Application.StartupPath;
			}
			iniFile.WriteIniFileWithAPI(section, key, value);
			// Fallback for log folders whose entry is empty or cannot be created. The fallback
			// folder itself is not created here.
			string defaultLogFolder = Application.StartupPath + "\\log";
			section = "Folder";
			key = "Text Log Folder";
			value = txtTextLogFolder.Text;
			// For example, a text log entry that is empty or cannot be created is saved as the
			// startup path plus "\log" instead of the typed text.
			if (CheckandCreateFolder(value) == 1)
			{
				value = defaultLogFolder;
			}
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Text Log Folder DefaultSetting";
			value = chkDefultComposition.Checked.ToString();
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Text Log Folder Partition";
			value = chkFolderdivid.Checked.ToString();
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Text Log Folder SubDivision";
			value = txtFoldarComposition.Text;
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Text Log Folder PortNo";
			value = chkPortadd.Checked.ToString();
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Text Log filename";
			value = txtFileComposition.Text;
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Summary Log Folder";
			value = txtSummaryLogFolder.Text;
			if (CheckandCreateFolder(value) == 1)
			{
				value = defaultLogFolder;
			}
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "DB Folder";
			value = txtDBFolder.Text;
			if (CheckandCreateFolder(value) == 1)
			{
				value = defaultLogFolder;
			}
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "Rom Check Log Folder";
			value = txtRomChkLogFolder.Text;
			if (CheckandCreateFolder(value) == 1)
			{
				value = defaultLogFolder;
			}
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "Folder";
			key = "User Information Folder";
			value = txtUserInfoFolder.Text;
			// User information falls back to the startup path, not to the log folder.
			if (CheckandCreateFolder(value) == 1)
			{
				value = Application.StartupPath;
			}
			iniFile.WriteIniFileWithAPI(section, key, value);
			section = "LimitOfDisplay";
			key = "Event Log";
			string value2 = chkLimitEvent.Checked ? "TRUE" : "FALSE";
			iniFile.WriteIniFileWithAPI(section, key, value2);
			key = "Defect Map";
			value2 = (chkLimitDefect.Checked ? "TRUE" : "FALSE");
			iniFile.WriteIniFileWithAPI(section, key, value2);
			section = "LimitofPOH";
			key = "POH VALUE";
			// An empty format string behaves like the general format. A value of 250 is written as
			// "250", which Convert.ToDecimal in LoadIniFile reads back.
			iniFile.WriteIniFileWithAPI(section, key, numericUpDown1.Value.ToString(""));
			section = "DisplayOfDetailErrorCode";
			key = "DetailErrorCode";
			value2 = (chkDisplayOfDetailErrCd.Checked ? "TRUE" : "FALSE");
			iniFile.WriteIniFileWithAPI(section, key, value2);
			// The flag is never reset, so once the button is pressed every later Apply or OK in
			// this dialog repeats this write.
			if (blClearDeviceAutoDisable)
			{
				section = "Auto Disable Device";
				iniFile.WriteIniFileWithAPI(section, null, null);
			}
			section = "LEDDevice";
			key = "DeviceName";
			value2 = txtLEDDevice.Text;
			iniFile.WriteIniFileWithAPI(section, key, value2);
			section = "Script Setting";
			key = "Script Lock";
			value2 = (chkScriptLock.Checked ? "TRUE" : "FALSE");
			iniFile.WriteIniFileWithAPI(section, key, value2);
			section = "Script Setting";
			key = "Show External Sequence Only";
			value2 = (chkShowStdSeq.Checked ? "TRUE" : "FALSE");
			iniFile.WriteIniFileWithAPI(section, key, value2);
		}

		/// <summary>
		/// Returns 0 when the folder exists or was created. Returns 1 for null or empty input, or
		/// when creation fails, after showing the error.
		/// </summary>
		private int CheckandCreateFolder(string dirName)
		{
			int result = 0;
			if (dirName == "" || dirName == null)
			{
				return 1;
			}
			// Directory.Exists is false for a path that names a file, so a dropped file path
			// reaches CreateDirectory. That call throws because the name is taken, so the message
			// is shown and 1 is returned.
			if (!System.IO.Directory.Exists(dirName))
			{
				try
				{
					System.IO.Directory.CreateDirectory(dirName);
				}
				catch (Exception ex)
				{
					MessageBox.Show("Can not Create the Folder :" + dirName + "\r\n(" + ex.Message + ")");
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Runs from Load and again after the test condition dialog is accepted, so the controls
		/// then show the file as it stands after that dialog. Each key has its own fallback for
		/// when it is missing.
		/// </summary>
		private void LoadIniFile()
		{
			IniFile iniFile = new IniFile();
			string defaultFolderComposition = "ModelType";
			string defaultFileComposition = "SerialNo";
			// A missing PortNo key therefore unchecks chkPortadd, overriding the checked state
			// that SettingINI gives it.
			string defaultPortNo = "False";
			string defaultScriptFolder = Application.StartupPath;
			string defaultLogFolder = Application.StartupPath + "\\log";
			string section = "Folder";
			string key = "Test Script Folder";
			txtTestScriptFolder.Text = iniFile.ReadIniFileWithAPI(section, key, defaultScriptFolder);
			section = "Folder";
			key = "Text Log Folder";
			txtTextLogFolder.Text = iniFile.ReadIniFileWithAPI(section, key, defaultLogFolder);
			section = "Folder";
			key = "Text Log Folder DefaultSetting";
			string defValue = "True";
			// Only an exact "True" checks the box, as written by bool.ToString() in SaveIniFile.
			// The other flags are saved as "TRUE"/"FALSE" and read case-insensitively, so the two
			// formats must not be swapped.
			if (iniFile.ReadIniFileWithAPI(section, key, defValue) == "True")
			{
				chkDefultComposition.Checked = true;
			}
			else
			{
				chkDefultComposition.Checked = false;
			}
			section = "Folder";
			key = "Text Log Folder Partition";
			// defValue is still "True" here, so a missing key also checks the partition box.
			if (iniFile.ReadIniFileWithAPI(section, key, defValue) == "True")
			{
				chkFolderdivid.Checked = true;
			}
			else
			{
				chkFolderdivid.Checked = false;
			}
			section = "Folder";
			key = "Text Log Folder SubDivision";
			defValue = defaultFolderComposition;
			// Read only after both checkboxes are set. Changing chkFolderdivid fires
			// CreateExample, which would rewrite this box and lose the stored text.
			txtFoldarComposition.Text = iniFile.ReadIniFileWithAPI(section, key, defValue);
			// Copy the text before selecting list items. Each selection fires CreateExample, which
			// rewrites txtFoldarComposition.
			string composition = txtFoldarComposition.Text;
			string[] folderParts;
			// The separator follows the partition checkbox, matching CreateExample. For example,
			// "ModelType\SerialNo" fills listfolder1 and listfolder2. Parts beyond the third are
			// ignored, and missing parts leave the SettingINI defaults.
			if (chkFolderdivid.Checked)
			{
				char[] separator = new char[1]
				{
					'\\'
				};
				folderParts = composition.Split(separator);
			}
			else
			{
				char[] separator = new char[1]
				{
					'+'
				};
				folderParts = composition.Split(separator);
			}
			for (int i = 0; i < folderParts.Length; i++)
			{
				switch (i)
				{
				case 0:
					listfolder1.SelectedItem = folderParts[i];
					break;
				case 1:
					listfolder2.SelectedItem = folderParts[i];
					break;
				case 2:
					listfolder3.SelectedItem = folderParts[i];
					break;
				}
			}
			section = "Folder";
			key = "Text Log Folder PortNo";
			defValue = defaultPortNo;
			if (iniFile.ReadIniFileWithAPI(section, key, defValue) == "True")
			{
				chkPortadd.Checked = true;
			}
			else
			{
				chkPortadd.Checked = false;
			}
			section = "Folder";
			key = "Text Log filename";
			defValue = defaultFileComposition;
			// Also read after chkPortadd is set, because that change fires CreateExample and
			// rewrites this box. For example, "SerialNo_Date" splits into SerialNo for listfile1
			// and Date for listfile2.
			txtFileComposition.Text = iniFile.ReadIniFileWithAPI(section, key, defValue);
			composition = txtFileComposition.Text;
			char[] separator2 = new char[1]
			{
				'_'
			};
			string[] fileParts = composition.Split(separator2);
			for (int j = 0; j < fileParts.Length; j++)
			{
				switch (j)
				{
				case 0:
					listfile1.SelectedItem = fileParts[j];
					break;
				case 1:
					listfile2.SelectedItem = fileParts[j];
					break;
				case 2:
					listfile3.SelectedItem = fileParts[j];
					break;
				}
			}
			section = "Folder";
			key = "Summary Log Folder";
			txtSummaryLogFolder.Text = iniFile.ReadIniFileWithAPI(section, key, defaultLogFolder);
			section = "Folder";
			key = "DB Folder";
			txtDBFolder.Text = iniFile.ReadIniFileWithAPI(section, key, defaultLogFolder);
			section = "Folder";
			key = "Rom Check Log Folder";
			// The read fallback here is a RomChk folder under the startup path. SaveIniFile falls
			// back to the log folder for this key instead.
			txtRomChkLogFolder.Text = iniFile.ReadIniFileWithAPI(section, key, Application.StartupPath + "\\RomChk");
			section = "Folder";
			key = "User Information Folder";
			txtUserInfoFolder.Text = iniFile.ReadIniFileWithAPI(section, key, Application.StartupPath);
			section = "LimitOfDisplay";
			key = "Event Log";
			// Any value other than "FALSE" in any case counts as checked.
			string value = iniFile.ReadIniFileWithAPI(section, key, "TRUE");
			if (value != null)
			{
				value = value.ToUpper();
				if (value == "FALSE")
				{
					chkLimitEvent.Checked = false;
				}
				else
				{
					chkLimitEvent.Checked = true;
				}
			}
			key = "Defect Map";
			value = iniFile.ReadIniFileWithAPI(section, key, "TRUE");
			if (value != null)
			{
				value = value.ToUpper();
				if (value == "FALSE")
				{
					chkLimitDefect.Checked = false;
				}
				else
				{
					chkLimitDefect.Checked = true;
				}
			}
			section = "LimitofPOH";
			key = "POH VALUE";
			value = iniFile.ReadIniFileWithAPI(section, key, "0");
			// The stored value must parse as a decimal within the control's range of 0 to 10000.
			numericUpDown1.Value = Convert.ToDecimal(value);
			section = "DisplayOfDetailErrorCode";
			key = "DetailErrorCode";
			// The INI default of FALSE overrides the designer's Checked = true when the key is
			// missing.
			value = iniFile.ReadIniFileWithAPI(section, key, "FALSE");
			if (value != null)
			{
				value = value.ToUpper();
				if (value == "FALSE")
				{
					chkDisplayOfDetailErrCd.Checked = false;
				}
				else
				{
					chkDisplayOfDetailErrCd.Checked = true;
				}
			}
			section = "LEDDevice";
			key = "DeviceName";
			txtLEDDevice.Text = iniFile.ReadIniFileWithAPI(section, key, "DIO000");
			section = "TestMode";
			key = "TestMode";
			// The setting is parsed as decimal digits, and any non-digit makes the mode 1. For
			// example, "3" gives 3 and "3a" gives 1. The byte cast wraps, so "300" gives 44. This
			// dialog reads the key but never writes it.
			value = iniFile.ReadIniFileWithAPI(section, key, "1");
			if (value != null)
			{
				int num = 0;
				for (int j = 0; j < value.ToCharArray().Length; j++)
				{
					char c = value.ToCharArray()[j];
					if (c >= '0' && c <= '9')
					{
						// Each digit becomes a value from 0 to 9 and is added after the total is
						// shifted one decimal place. For "12", num goes to 1 and then to 1 × 10 +
						// 2 = 12. An empty value skips the loop and gives mode 0.
						byte b = Convert.ToByte(c.ToString(), 10);
						if (j != 0)
						{
							num *= 10;
						}
						num += b;
						continue;
					}
					num = 1;
					break;
				}
				bSelectedTestMode = (byte)num;
			}
			else
			{
				bSelectedTestMode = 1;
			}
			section = "Script Setting";
			key = "Script Lock";
			value = iniFile.ReadIniFileWithAPI(section, key, "FALSE");
			if (value != null)
			{
				value = value.ToUpper();
				if (value == "FALSE")
				{
					chkScriptLock.Checked = false;
				}
				else
				{
					chkScriptLock.Checked = true;
				}
			}
			section = "Script Setting";
			key = "Show External Sequence Only";
			value = iniFile.ReadIniFileWithAPI(section, key, "FALSE");
			if (value != null)
			{
				value = value.ToUpper();
				if (value == "FALSE")
				{
					chkShowStdSeq.Checked = false;
				}
				else
				{
					chkShowStdSeq.Checked = true;
				}
			}
		}

		/// <summary>
		/// Shows a folder browser owned by this form. Each caller assigns the result to its text
		/// box without checking it.
		/// </summary>
		private string GetDirNameWithOpenFileDialog(string defaultDir)
		{
			BrowseFolder browseFolder = new BrowseFolder();
			return browseFolder.BrowseDialog("Folder Select", this);
		}

		private void butTSFolder_Click(object sender, EventArgs e)
		{
			txtTestScriptFolder.Text = GetDirNameWithOpenFileDialog(txtTestScriptFolder.Text);
		}

		private void butTLFolder_Click(object sender, EventArgs e)
		{
			txtTextLogFolder.Text = GetDirNameWithOpenFileDialog(txtTestScriptFolder.Text);
		}

		private void butSLFolder_Click(object sender, EventArgs e)
		{
			txtSummaryLogFolder.Text = GetDirNameWithOpenFileDialog(txtTestScriptFolder.Text);
		}

		private void butDBFolder_Click(object sender, EventArgs e)
		{
			txtDBFolder.Text = GetDirNameWithOpenFileDialog(txtTestScriptFolder.Text);
		}

		private void butBLFolder_Click(object sender, EventArgs e)
		{
			txtRomChkLogFolder.Text = GetDirNameWithOpenFileDialog(txtTestScriptFolder.Text);
		}

		private void butUSFolder_Click(object sender, EventArgs e)
		{
			txtUserInfoFolder.Text = GetDirNameWithOpenFileDialog(txtTestScriptFolder.Text);
		}

		private void butApply_Click(object sender, EventArgs e)
		{
			// Save first so the sequence dialog and the later reload see the new values.
			SaveIniFile();
			// The result is ignored, so Apply keeps the dialog open whatever the sequence check
			// returns.
			CheckSelectedSequence();
		}

		private void butCancel_Click(object sender, EventArgs e)
		{
			// Closes without saving. Anything written by an earlier Apply stays in the file, and a
			// pending clear request is dropped.
			Close();
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			SaveIniFile();
			// SelectScriptFile always returns true, so OK always closes after saving.
			if (CheckSelectedSequence())
			{
				Close();
			}
		}

		private bool CheckSelectedSequence()
		{
			// Reselection is offered only when external-only display is on. Any mode other than 3
			// always prompts. Mode 3 prompts only when the first item of the first condition is
			// one of the two names, so localCond must then be non-empty.
			if (chkShowStdSeq.Checked)
			{
				if (bSelectedTestMode != 3)
				{
					return SelectScriptFile();
				}
				if (localCond[0][0].ItemNameForDisplay == "Firmware Update" || localCond[0][0].ItemNameForDisplay == "STD SEQ + WRITE ABORT DETECTION")
				{
					return SelectScriptFile();
				}
			}
			// When external-only display is off, no dialog is shown and OK closes right after
			// saving.
			return true;
		}

		private bool SelectScriptFile()
		{
            string testCondFile = System.Windows.Forms.Application.StartupPath + "\\TestCond.inf";
			FileWriteRead fileWriteRead = new FileWriteRead();
			// The static flag is set before the dialog is created, and this method does not reset
			// it.
			frmSetTestCond.RunningFlag = true;
			frmSetTestCond setTestCondForm = new frmSetTestCond();
			setTestCondForm.SetTestConditon(localCond, hddinfo, m_SecurityLevel, iCustFlag);
			setTestCondForm.portNo = 0;
			// Any result but Cancel re-reads the INI into the controls and replaces localCond from
			// TestCond.inf. The caller's list object is left as it was.
			if (DialogResult.Cancel != setTestCondForm.ShowDialog())
			{
				// This reload also reads bSelectedTestMode again, and the next
				// CheckSelectedSequence uses the new value.
				LoadIniFile();
				// The file must hold a List<TestConditionStruct[]>.
				localCond = (List<TestConditionStruct[]>)fileWriteRead.FileLoad(testCondFile);
			}
			return true;
		}

		/// <summary>
		/// Shared by the five folder boxes wired in InitializeComponent. Copy accepts a file drop
		/// and None refuses anything else, so DragDrop runs only for file drops.
		/// </summary>
		private void txtTestScriptFolder_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void txtTestScriptFolder_DragDrop(object sender, DragEventArgs e)
		{
			// Only the first dropped path is used, and DragEnter accepts any file drop, so the
			// path may be a file.
			string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			txtTestScriptFolder.Text = droppedPaths[0];
		}

		private void txtTextLogFolder_DragDrop(object sender, DragEventArgs e)
		{
			string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			txtTextLogFolder.Text = droppedPaths[0];
		}

		private void txtSummaryLogFolder_DragDrop(object sender, DragEventArgs e)
		{
			string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			txtSummaryLogFolder.Text = droppedPaths[0];
		}

		private void txtDBFolder_DragDrop(object sender, DragEventArgs e)
		{
			string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			txtDBFolder.Text = droppedPaths[0];
		}

		private void txtRomChkLogFolder_DragDrop(object sender, DragEventArgs e)
		{
			string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			txtRomChkLogFolder.Text = droppedPaths[0];
		}

		private void txtUserInfoFolder_DragDrop(object sender, DragEventArgs e)
		{
			string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			txtUserInfoFolder.Text = droppedPaths[0];
		}

		/// <summary>
		/// Builds the saved composition strings and the preview from the lists, skipping "None" or
		/// empty entries. For example, ModelType and SerialNo with folders divided, plus SerialNo
		/// and Date with the port number, give "ModelType\SerialNo\SerialNo_Date_portNo.log". The
		/// default mode always gives "ModelType" and "SerialNo".
		/// </summary>
		private void CreateExample()
		{
			string folderComposition = "";
			string separator = "";
			string fileComposition = "";
			if (!chkDefultComposition.Checked)
			{
				if (chkFolderdivid.Checked)
				{
					separator = "\\";
				}
				else
				{
					separator = "+";
				}
				if (listfolder1.Text != "None" && listfolder1.Text != "")
				{
					folderComposition = folderComposition + listfolder1.Text + separator;
				}
				if (listfolder2.Text != "None" && listfolder2.Text != "")
				{
					folderComposition = folderComposition + listfolder2.Text + separator;
				}
				if (listfolder3.Text != "None" && listfolder3.Text != "")
				{
					folderComposition = folderComposition + listfolder3.Text + separator;
				}
				// Drop the trailing separator left by the last appended part.
				if (folderComposition.Length > 0)
				{
					folderComposition = folderComposition.Remove(folderComposition.Length - 1, 1);
				}
				txtFoldarComposition.Text = folderComposition;
				if (listfile1.Text != "None" && listfile1.Text != "")
				{
					fileComposition = fileComposition + listfile1.Text + "_";
				}
				if (listfile2.Text != "None" && listfile2.Text != "")
				{
					fileComposition = fileComposition + listfile2.Text + "_";
				}
				if (listfile3.Text != "None" && listfile3.Text != "")
				{
					fileComposition = fileComposition + listfile3.Text + "_";
				}
				// With the port number on, the last "_" stays as the separator before "portNo".
				// With no parts selected, the file name is just "portNo".
				if (chkPortadd.Checked)
				{
					fileComposition += "portNo";
				}
				else if (fileComposition.Length > 0)
				{
					fileComposition = fileComposition.Remove(fileComposition.Length - 1, 1);
				}
				txtFileComposition.Text = fileComposition;
			}
			else
			{
				txtFoldarComposition.Text = "ModelType";
				txtFileComposition.Text = "SerialNo";
			}
			labelExample.Text = "For Example.\r\n";
			// The preview always joins folder and file with a backslash. For example, with folders
			// not divided and the port number off, ModelType and SerialNo in the folder lists and
			// SerialNo in the file list show "ModelType+SerialNo\SerialNo.log".
			labelExample.Text = labelExample.Text + "      " + txtFoldarComposition.Text + "\\" + txtFileComposition.Text + ".log";
		}

		private void listfolder1_SelectedValueChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		/// <summary>
		/// Handled on Click, not CheckedChanged, so programmatic Checked changes during Load do not
		/// run it. Load repeats the same enable logic instead.
		/// </summary>
		private void chkDefultComposition_Click(object sender, EventArgs e)
		{
			// The click has already toggled the box when this runs, so true here means the user
			// has just turned default composition on.
			if (chkDefultComposition.Checked)
			{
				grFolderComp.Enabled = false;
				grFileComp.Enabled = false;
			}
			else
			{
				grFolderComp.Enabled = true;
				grFileComp.Enabled = true;
			}
			// CreateExample rewrites both hidden boxes here, so turning default composition on
			// replaces any custom text that the next save would write.
			CreateExample();
		}

		private void listfolder2_SelectedValueChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void listfolder3_SelectedValueChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void listfile1_SelectedValueChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void listfile2_SelectedValueChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void listfile3_SelectedValueChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void chkPortadd_CheckedChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void chkFolderdivid_CheckedChanged(object sender, EventArgs e)
		{
			CreateExample();
		}

		private void tabTestSetting_Click(object sender, EventArgs e)
		{
		}

		private void btnClearAutoDisable_Click(object sender, EventArgs e)
		{
			// Only marks the request. Nothing is written until Apply or OK, and no visible change
			// confirms the press.
			blClearDeviceAutoDisable = true;
		}

		/// <summary>
		/// CheckedChanged also fires when LoadIniFile sets Checked to true, so this scan of
		/// sct\*.sct runs during Load as well. It creates the folder if absent. The box stays
		/// checked only if at least one readable file's first item is not one of the two excluded
		/// names. Files that fail to deserialize or cast are skipped.
		/// </summary>
		private void chkShowStdSeq_CheckedChanged(object sender, EventArgs e)
		{
			if (chkShowStdSeq.Checked)
			{
				// Set at the first file whose first item is neither excluded name, and the loop
				// stops there without reading later files.
				bool found = false;
				string sctFolder = Application.StartupPath + "\\sct\\";
				if (!System.IO.Directory.Exists(sctFolder))
				{
					System.IO.Directory.CreateDirectory(sctFolder);
				}
				// Only files directly in the folder match, because GetFiles with a pattern and no
				// search option does not look in subfolders.
				string[] files = System.IO.Directory.GetFiles(sctFolder, "*.sct");
				FileWriteRead fileWriteRead = new FileWriteRead();
				foreach (string fname in files)
				{
					try
					{
						TestConditionStruct[] conditions = (TestConditionStruct[])fileWriteRead.FileLoad(fname);
						if (!(conditions[0].ItemNameForDisplay == "Firmware Update") && !(conditions[0].ItemNameForDisplay == "STD SEQ + WRITE ABORT DETECTION"))
						{
							found = true;
							break;
						}
					}
					catch (System.Runtime.Serialization.SerializationException)
					{
					}
					catch (InvalidCastException)
					{
					}
				}
				if (!found)
				{
					MessageBox.Show("External sequence file not found.");
					// Unchecking fires this handler again with Checked false, which does nothing.
					chkShowStdSeq.Checked = false;
				}
			}
		}
	}
}
