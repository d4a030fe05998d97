#pragma warning disable 1591
#pragma warning disable 0108
namespace NorteVex.GUI {
    
    
    /// <summary>
    /// Form1 の概要
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form {
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuConfig = new System.Windows.Forms.MenuItem();
            this.menuPCICard = new System.Windows.Forms.MenuItem();
            this.menuUsrLogin = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.menuOption = new System.Windows.Forms.MenuItem();
            this.menuUtility = new System.Windows.Forms.MenuItem();
            this.menuBLBViewer = new System.Windows.Forms.MenuItem();
            this.menuHotKey = new System.Windows.Forms.MenuItem();
            this.FunctionF4 = new System.Windows.Forms.MenuItem();
            this.FunctionF1 = new System.Windows.Forms.MenuItem();
            this.FunctionF5 = new System.Windows.Forms.MenuItem();
            this.FunctionF8 = new System.Windows.Forms.MenuItem();
            this.FunctionF9 = new System.Windows.Forms.MenuItem();
            this.FunctionF12 = new System.Windows.Forms.MenuItem();
            this.FunctionEsc = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labRev = new System.Windows.Forms.Label();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarPCICheck = new System.Windows.Forms.ToolBarButton();
            this.Spacer1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarScan = new System.Windows.Forms.ToolBarButton();
            this.Spacer2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarStartAll = new System.Windows.Forms.ToolBarButton();
            this.toolBarAbortAll = new System.Windows.Forms.ToolBarButton();
            this.Spacer3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarLoadScript = new System.Windows.Forms.ToolBarButton();
            this.toolBarEditScript = new System.Windows.Forms.ToolBarButton();
            this.Spacer4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarLogin = new System.Windows.Forms.ToolBarButton();
            this.Spacer5 = new System.Windows.Forms.ToolBarButton();
            this.Spacer6 = new System.Windows.Forms.ToolBarButton();
            this.Spacer7 = new System.Windows.Forms.ToolBarButton();
            this.Spacer8 = new System.Windows.Forms.ToolBarButton();
            this.Spacer9 = new System.Windows.Forms.ToolBarButton();
            this.Separator10 = new System.Windows.Forms.ToolBarButton();
            this.Separator11 = new System.Windows.Forms.ToolBarButton();
            this.Separator12 = new System.Windows.Forms.ToolBarButton();
            this.Separator13 = new System.Windows.Forms.ToolBarButton();
            this.Separator14 = new System.Windows.Forms.ToolBarButton();
            this.Separator15 = new System.Windows.Forms.ToolBarButton();
            this.Separator16 = new System.Windows.Forms.ToolBarButton();
            this.Separator17 = new System.Windows.Forms.ToolBarButton();
            this.toolBarE2PROMChk = new System.Windows.Forms.ToolBarButton();
            this.Separator18 = new System.Windows.Forms.ToolBarButton();
            this.EngModeflag = new System.Windows.Forms.ToolBarButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textTestFile = new System.Windows.Forms.TextBox();
            this.butSetTestCond = new System.Windows.Forms.Button();
            this.btnDump = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            this.btnTestAll = new System.Windows.Forms.Button();
            this.btnProgress = new System.Windows.Forms.Button();
            this.btnScan = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.buttonPCICardConfig = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel4 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel5 = new System.Windows.Forms.StatusBarPanel();
            this.timerOnlyForDisply = new System.Windows.Forms.Timer(this.components);
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.flexATAPortInfo = new AxMSFlexGridLib.AxMSFlexGrid();
            this.flexSCSIPortInfo = new AxMSFlexGridLib.AxMSFlexGrid();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.timerLoop = new System.Windows.Forms.Timer(this.components);
            this.prgScan = new System.Windows.Forms.ProgressBar();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flexATAPortInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flexSCSIPortInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuConfig,
                                                                                      this.menuOption,
                                                                                      this.menuUtility,
                                                                                      this.menuHotKey,
                                                                                      this.menuAbout});
            // 
            // menuConfig
            // 
            this.menuConfig.Index = 0;
            this.menuConfig.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuPCICard,
                                                                                       this.menuUsrLogin,
                                                                                       this.menuExit});
            this.menuConfig.Text = "Config";
            // 
            // menuPCICard
            // 
            this.menuPCICard.Index = 0;
            this.menuPCICard.Text = "PCI Card (P)";
            this.menuPCICard.Click += new System.EventHandler(this.menuPCICard_Click);
            // 
            // menuUsrLogin
            // 
            this.menuUsrLogin.Index = 1;
            this.menuUsrLogin.Text = "User Login";
            this.menuUsrLogin.Click += new System.EventHandler(this.menuUsrLogin_Click);
            // 
            // menuExit
            // 
            this.menuExit.Index = 2;
            this.menuExit.Text = "Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuOption
            // 
            this.menuOption.Index = 1;
            this.menuOption.Text = "Option";
            this.menuOption.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuUtility
            // 
            this.menuUtility.Enabled = false;
            this.menuUtility.Index = 2;
            this.menuUtility.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                        this.menuBLBViewer});
            this.menuUtility.Text = "Utility";
            this.menuUtility.Visible = false;
            // 
            // menuBLBViewer
            // 
            this.menuBLBViewer.Index = 0;
            this.menuBLBViewer.Text = "BLB Viewer";
            this.menuBLBViewer.Click += new System.EventHandler(this.BLBViewer_Click);
            // 
            // menuHotKey
            // 
            this.menuHotKey.Index = 3;
            this.menuHotKey.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.FunctionF4,
                                                                                       this.FunctionF1,
                                                                                       this.FunctionF5,
                                                                                       this.FunctionF8,
                                                                                       this.FunctionF9,
                                                                                       this.FunctionF12,
                                                                                       this.FunctionEsc});
            this.menuHotKey.Text = "HotKey";
            // 
            // FunctionF4
            // 
            this.FunctionF4.Index = 0;
            this.FunctionF4.Shortcut = System.Windows.Forms.Shortcut.F4;
            this.FunctionF4.Text = "Scan Drive";
            this.FunctionF4.Click += new System.EventHandler(this.FunctionF4_Click);
            // 
            // FunctionF1
            // 
            this.FunctionF1.Index = 1;
            this.FunctionF1.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.FunctionF1.Text = "Help";
            // 
            // FunctionF5
            // 
            this.FunctionF5.Index = 2;
            this.FunctionF5.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.FunctionF5.Text = "Start ALL";
            this.FunctionF5.Click += new System.EventHandler(this.FunctionF5_Click);
            // 
            // FunctionF8
            // 
            this.FunctionF8.Index = 3;
            this.FunctionF8.Shortcut = System.Windows.Forms.Shortcut.F8;
            this.FunctionF8.Text = "Test Option";
            this.FunctionF8.Click += new System.EventHandler(this.FunctionF8_Click);
            // 
            // FunctionF9
            // 
            this.FunctionF9.Index = 4;
            this.FunctionF9.Shortcut = System.Windows.Forms.Shortcut.F9;
            this.FunctionF9.Text = "Login";
            this.FunctionF9.Click += new System.EventHandler(this.FunctionF9_Click);
            // 
            // FunctionF12
            // 
            this.FunctionF12.Index = 5;
            this.FunctionF12.Shortcut = System.Windows.Forms.Shortcut.F12;
            this.FunctionF12.Text = "Abort ALL";
            this.FunctionF12.Click += new System.EventHandler(this.FunctionF12_Click);
            // 
            // FunctionEsc
            // 
            this.FunctionEsc.Index = 6;
            this.FunctionEsc.Text = "Esc(AbortALL)";
            this.FunctionEsc.Click += new System.EventHandler(this.FunctionEsc_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Index = 4;
            this.menuAbout.Text = "About";
            this.menuAbout.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labRev
            // 
            this.labRev.Location = new System.Drawing.Point(602, 20);
            this.labRev.Name = "labRev";
            this.labRev.Size = new System.Drawing.Size(72, 17);
            this.labRev.TabIndex = 10;
            this.labRev.Text = "label1";
            this.labRev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.toolBarPCICheck,
                                                                                        this.Spacer1,
                                                                                        this.toolBarScan,
                                                                                        this.Spacer2,
                                                                                        this.toolBarStartAll,
                                                                                        this.toolBarAbortAll,
                                                                                        this.Spacer3,
                                                                                        this.toolBarLoadScript,
                                                                                        this.toolBarEditScript,
                                                                                        this.Spacer4,
                                                                                        this.toolBarLogin,
                                                                                        this.Spacer5,
                                                                                        this.Spacer6,
                                                                                        this.Spacer7,
                                                                                        this.Spacer8,
                                                                                        this.Spacer9,
                                                                                        this.Separator10,
                                                                                        this.Separator11,
                                                                                        this.Separator12,
                                                                                        this.Separator13,
                                                                                        this.Separator14,
                                                                                        this.Separator15,
                                                                                        this.Separator16,
                                                                                        this.Separator17,
                                                                                        this.toolBarE2PROMChk,
                                                                                        this.Separator18,
                                                                                        this.EngModeflag});
            this.toolBar1.ButtonSize = new System.Drawing.Size(70, 45);
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(729, 50);
            this.toolBar1.TabIndex = 14;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarPCICheck
            // 
            this.toolBarPCICheck.ImageIndex = 0;
            this.toolBarPCICheck.Name = "toolBarPCICheck";
            this.toolBarPCICheck.Tag = "PCI";
            this.toolBarPCICheck.Text = "PCI Check";
            // 
            // Spacer1
            // 
            this.Spacer1.Name = "Spacer1";
            this.Spacer1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarScan
            // 
            this.toolBarScan.ImageIndex = 1;
            this.toolBarScan.Name = "toolBarScan";
            this.toolBarScan.Tag = "SCAN";
            this.toolBarScan.Text = "Scan Drive";
            // 
            // Spacer2
            // 
            this.Spacer2.Name = "Spacer2";
            this.Spacer2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarStartAll
            // 
            this.toolBarStartAll.ImageIndex = 2;
            this.toolBarStartAll.Name = "toolBarStartAll";
            this.toolBarStartAll.Tag = "Start";
            this.toolBarStartAll.Text = "Start ALL";
            // 
            // toolBarAbortAll
            // 
            this.toolBarAbortAll.ImageIndex = 3;
            this.toolBarAbortAll.Name = "toolBarAbortAll";
            this.toolBarAbortAll.Tag = "Abort";
            this.toolBarAbortAll.Text = "Abort ALL";
            // 
            // Spacer3
            // 
            this.Spacer3.Name = "Spacer3";
            this.Spacer3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarLoadScript
            // 
            this.toolBarLoadScript.Enabled = false;
            this.toolBarLoadScript.ImageIndex = 4;
            this.toolBarLoadScript.Name = "toolBarLoadScript";
            this.toolBarLoadScript.Tag = "LoadScript";
            this.toolBarLoadScript.Text = "Load Script";
            this.toolBarLoadScript.Visible = false;
            // 
            // toolBarEditScript
            // 
            this.toolBarEditScript.Enabled = false;
            this.toolBarEditScript.ImageIndex = 5;
            this.toolBarEditScript.Name = "toolBarEditScript";
            this.toolBarEditScript.Tag = "EditScript";
            this.toolBarEditScript.Text = "Edit Script";
            this.toolBarEditScript.Visible = false;
            // 
            // Spacer4
            // 
            this.Spacer4.Name = "Spacer4";
            this.Spacer4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarLogin
            // 
            this.toolBarLogin.ImageIndex = 6;
            this.toolBarLogin.Name = "toolBarLogin";
            this.toolBarLogin.Tag = "Login";
            this.toolBarLogin.Text = "Login";
            // 
            // Spacer5
            // 
            this.Spacer5.Name = "Spacer5";
            this.Spacer5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Spacer6
            // 
            this.Spacer6.Name = "Spacer6";
            this.Spacer6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Spacer7
            // 
            this.Spacer7.Name = "Spacer7";
            this.Spacer7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Spacer8
            // 
            this.Spacer8.Name = "Spacer8";
            this.Spacer8.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Spacer9
            // 
            this.Spacer9.Name = "Spacer9";
            this.Spacer9.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator10
            // 
            this.Separator10.Name = "Separator10";
            this.Separator10.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator11
            // 
            this.Separator11.Name = "Separator11";
            this.Separator11.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator12
            // 
            this.Separator12.Name = "Separator12";
            this.Separator12.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator13
            // 
            this.Separator13.Name = "Separator13";
            this.Separator13.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator14
            // 
            this.Separator14.Name = "Separator14";
            this.Separator14.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator15
            // 
            this.Separator15.Name = "Separator15";
            this.Separator15.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator16
            // 
            this.Separator16.Name = "Separator16";
            this.Separator16.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // Separator17
            // 
            this.Separator17.Name = "Separator17";
            this.Separator17.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarE2PROMChk
            // 
            this.toolBarE2PROMChk.Enabled = false;
            this.toolBarE2PROMChk.Name = "toolBarE2PROMChk";
            this.toolBarE2PROMChk.Tag = "E2PRomCheck";
            this.toolBarE2PROMChk.Text = "ROMCheck";
            this.toolBarE2PROMChk.Visible = false;
            // 
            // Separator18
            // 
            this.Separator18.Name = "Separator18";
            this.Separator18.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // EngModeflag
            // 
            this.EngModeflag.Enabled = false;
            this.EngModeflag.Name = "EngModeflag";
            this.EngModeflag.Tag = "LoginENG";
            this.EngModeflag.Text = "ENG Mode";
            this.EngModeflag.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Controls.Add(this.btnDump);
            this.groupBox2.Controls.Add(this.btnAbort);
            this.groupBox2.Controls.Add(this.btnTestAll);
            this.groupBox2.Controls.Add(this.btnProgress);
            this.groupBox2.Controls.Add(this.btnScan);
            this.groupBox2.Controls.Add(this.button3);
            this.groupBox2.Controls.Add(this.buttonPCICardConfig);
            this.groupBox2.Location = new System.Drawing.Point(214, 386);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(480, 63);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox2";
            this.groupBox2.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.textTestFile);
            this.groupBox1.Controls.Add(this.butSetTestCond);
            this.groupBox1.Location = new System.Drawing.Point(258, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(218, 52);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(146, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(66, 43);
            this.button1.TabIndex = 16;
            this.button1.Text = "Edit Sequence";
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // textTestFile
            // 
            this.textTestFile.AllowDrop = true;
            this.textTestFile.Location = new System.Drawing.Point(8, 30);
            this.textTestFile.Name = "textTestFile";
            this.textTestFile.Size = new System.Drawing.Size(138, 19);
            this.textTestFile.TabIndex = 15;
            this.textTestFile.Text = "textTestFile";
            this.textTestFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.textTestFile_DragDrop);
            this.textTestFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.textTestFile_DragEnter);
            // 
            // butSetTestCond
            // 
            this.butSetTestCond.Location = new System.Drawing.Point(8, 9);
            this.butSetTestCond.Name = "butSetTestCond";
            this.butSetTestCond.Size = new System.Drawing.Size(136, 17);
            this.butSetTestCond.TabIndex = 2;
            this.butSetTestCond.Text = "Set Test Condition";
            this.butSetTestCond.Click += new System.EventHandler(this.butSetTestCond_Click);
            // 
            // btnDump
            // 
            this.btnDump.Location = new System.Drawing.Point(208, 15);
            this.btnDump.Name = "btnDump";
            this.btnDump.Size = new System.Drawing.Size(46, 22);
            this.btnDump.TabIndex = 17;
            this.btnDump.Text = "Tool";
            this.btnDump.Visible = false;
            this.btnDump.Click += new System.EventHandler(this.btnDump_Click);
            // 
            // btnAbort
            // 
            this.btnAbort.Location = new System.Drawing.Point(188, 37);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(66, 22);
            this.btnAbort.TabIndex = 16;
            this.btnAbort.Text = "Abort All";
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // btnTestAll
            // 
            this.btnTestAll.Location = new System.Drawing.Point(102, 37);
            this.btnTestAll.Name = "btnTestAll";
            this.btnTestAll.Size = new System.Drawing.Size(86, 22);
            this.btnTestAll.TabIndex = 15;
            this.btnTestAll.Text = "Test Start All";
            this.btnTestAll.Click += new System.EventHandler(this.btnTestAll_Click);
            // 
            // btnProgress
            // 
            this.btnProgress.Location = new System.Drawing.Point(146, 15);
            this.btnProgress.Name = "btnProgress";
            this.btnProgress.Size = new System.Drawing.Size(62, 22);
            this.btnProgress.TabIndex = 14;
            this.btnProgress.Text = "Progress";
            this.btnProgress.Visible = false;
            this.btnProgress.Click += new System.EventHandler(this.btnProgress_Click);
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(102, 15);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(44, 22);
            this.btnScan.TabIndex = 8;
            this.btnScan.Text = "Scan";
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(10, 37);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(92, 22);
            this.button3.TabIndex = 5;
            this.button3.Text = "Disp port info ";
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // buttonPCICardConfig
            // 
            this.buttonPCICardConfig.Location = new System.Drawing.Point(10, 15);
            this.buttonPCICardConfig.Name = "buttonPCICardConfig";
            this.buttonPCICardConfig.Size = new System.Drawing.Size(92, 22);
            this.buttonPCICardConfig.TabIndex = 4;
            this.buttonPCICardConfig.Text = "PCI Card Config";
            this.buttonPCICardConfig.Visible = false;
            this.buttonPCICardConfig.Click += new System.EventHandler(this.buttonOpenPCICardCheck_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 321);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                          this.statusBarPanel1,
                                                                                          this.statusBarPanel2,
                                                                                          this.statusBarPanel3,
                                                                                          this.statusBarPanel4,
                                                                                          this.statusBarPanel5});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(729, 21);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 16;
            this.statusBar1.Text = "statusBar1";
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.Name = "statusBarPanel1";
            this.statusBarPanel1.ToolTipText = "Test Mode";
            this.statusBarPanel1.Width = 10;
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.statusBarPanel2.Name = "statusBarPanel2";
            this.statusBarPanel2.ToolTipText = "Script Name";
            this.statusBarPanel2.Width = 10;
            // 
            // statusBarPanel3
            // 
            this.statusBarPanel3.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.statusBarPanel3.Name = "statusBarPanel3";
            this.statusBarPanel3.ToolTipText = "Script File Name";
            this.statusBarPanel3.Width = 10;
            // 
            // statusBarPanel4
            // 
            this.statusBarPanel4.Name = "statusBarPanel4";
            this.statusBarPanel4.Width = 10;
            // 
            // statusBarPanel5
            // 
            this.statusBarPanel5.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.statusBarPanel5.MinWidth = 110;
            this.statusBarPanel5.Name = "statusBarPanel5";
            this.statusBarPanel5.ToolTipText = "Current PC Time";
            this.statusBarPanel5.Width = 110;
            // 
            // timerOnlyForDisply
            // 
            this.timerOnlyForDisply.Enabled = true;
            this.timerOnlyForDisply.Interval = 60000;
            this.timerOnlyForDisply.Tick += new System.EventHandler(this.timerOnlyForDisply_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter2);
            this.panel1.Controls.Add(this.flexATAPortInfo);
            this.panel1.Controls.Add(this.flexSCSIPortInfo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(729, 292);
            this.panel1.TabIndex = 17;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(0, 214);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(729, 3);
            this.splitter2.TabIndex = 8;
            this.splitter2.TabStop = false;
            // 
            // flexATAPortInfo
            // 
            this.flexATAPortInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.flexATAPortInfo.Location = new System.Drawing.Point(0, 0);
            this.flexATAPortInfo.Name = "flexATAPortInfo";
            this.flexATAPortInfo.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("flexATAPortInfo.OcxState")));
            this.flexATAPortInfo.Size = new System.Drawing.Size(729, 214);
            this.flexATAPortInfo.TabIndex = 7;
            this.flexATAPortInfo.ClickEvent += new System.EventHandler(this.flexATAPortInfo_ClickEvent);
            this.flexATAPortInfo.DblClick += new System.EventHandler(this.flexATAPortInfo_DblClick);
            // 
            // flexSCSIPortInfo
            // 
            this.flexSCSIPortInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexSCSIPortInfo.Location = new System.Drawing.Point(0, 0);
            this.flexSCSIPortInfo.Name = "flexSCSIPortInfo";
            this.flexSCSIPortInfo.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("flexSCSIPortInfo.OcxState")));
            this.flexSCSIPortInfo.Size = new System.Drawing.Size(729, 292);
            this.flexSCSIPortInfo.TabIndex = 18;
            this.flexSCSIPortInfo.ClickEvent += new System.EventHandler(this.flexSCSIPortInfo_ClickEvent);
            this.flexSCSIPortInfo.DblClick += new System.EventHandler(this.flexSCSIPortInfo_DblClick);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "");
            // 
            // prgScan
            // 
            this.prgScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.prgScan.Location = new System.Drawing.Point(0, 325);
            this.prgScan.Name = "prgScan";
            this.prgScan.Size = new System.Drawing.Size(138, 14);
            this.prgScan.TabIndex = 20;
            this.prgScan.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(729, 342);
            this.Controls.Add(this.prgScan);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.labRev);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "Main1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Closed += new System.EventHandler(this.Form1_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flexATAPortInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flexSCSIPortInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        [System.STAThread()]
        private static void Main() {
            // Counts running processes with this executable's name, including this one, so more
            // than one means another copy is already open; a renamed copy would not be detected.
            if(System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length > 1){
                System.Windows.Forms.MessageBox.Show(" VelviBex has already been running! \n Can not boot another VelviBex at the same time!!.","Double Boot Failure",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);            
               System.Environment.Exit(1);
            }
            // Runs the form's message loop until the window closes.
            System.Windows.Forms.Application.Run(new Form1());
        }
    }
}
#pragma warning restore 1591
