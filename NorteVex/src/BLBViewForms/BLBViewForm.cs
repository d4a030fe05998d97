/*
 * Declares the state and layout of a Windows Forms viewer window. Field initializers create the
 * structure objects, text buffers and lists that each form instance owns. InitializeComponent then
 * builds a tab control with text, command-history and file-conversion pages, plus a side panel of
 * a list, a checkbox and buttons. Both constructors run InitializeComponent first, so every
 * control exists before any later constructor step. Menu items, buttons, drop targets and the
 * print document are wired to event handlers. The print and preview dialogs share one
 * PrintDocument, so both render through the same PrintPage handler.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

using NorteVex.Common;

namespace NorteVex.BLBViewForms
{
	/// <summary>
	/// Summary description for BLBViewForm.
	/// </summary>
	public partial class BLBViewForm : System.Windows.Forms.Form
	{
		private int m_SecurityLevel;

		/// <summary>
		/// These four objects are created with the form, so each form instance starts with its own
		/// non-null copies.
		/// </summary>
		private HDDInfoStruct m_Hddinfo = new HDDInfoStruct();
		private ResultStruct m_TotalResult = new ResultStruct();
		private UserInfoStruct m_UserInfo = new UserInfoStruct();
		private BarcodeContsClass m_barCode = new BarcodeContsClass();

		/// <summary>
		/// These are untyped ArrayLists, so items come back as object and need a cast when read.
		/// </summary>
		private System.Collections.ArrayList alComHistory = new System.Collections.ArrayList();

		private System.Text.StringBuilder txtLog = new System.Text.StringBuilder();
		private System.Text.StringBuilder strComHistory = new System.Text.StringBuilder();

		private System.Collections.ArrayList m_alDecodeResults = new System.Collections.ArrayList();

		private int m_iRsltCode;
		private string m_BLBFilename = "";

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuOpenBLB;
		private System.Windows.Forms.MenuItem menuExit;
		
		private string m_RootPath	= "";
		private string m_CSVRootPath = "";
		private string m_BLBRootPath	= "";
		private string	m_TesterName	= "";
		private string	m_PreviousSavedPath	= "";

		private ZoneInfo ziData = new ZoneInfo();

		private System.Windows.Forms.TabPage tabTextViewer;
		private System.Windows.Forms.GroupBox grCSVDrop;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// The designer sets no range here, so the bar keeps the WinForms default of 0 to 100.
		/// </summary>
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.GroupBox groupBox3;
		/// <summary>
		/// Multi-extended selection lets shift and ctrl pick several entries. The list is also a
		/// drop target and reports key presses through listInputFile_KeyDown.
		/// </summary>
		private System.Windows.Forms.ListBox listInputFile;
		private System.Windows.Forms.CheckBox chkSMART;
		/// <summary>
		/// The tab control is anchored on all four sides, at (8,8) with size 602x525. It therefore
		/// ends at x=610 and stretches as the form is resized.
		/// </summary>
		private System.Windows.Forms.TabControl tabViewer;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.MenuItem menuSaveDecodedBLB;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TabPage tabComHistory;

		/// <summary>
		/// The page counter for printing starts at 1, not 0.
		/// </summary>
		private int iCurrentPrintPage = 1;
		private string	sPrintString;
		private int		iPrintPosition;
		private bool	bPreview;
		private System.Windows.Forms.TextBox txtComHistory;
		private System.Windows.Forms.Button btnTabConversion;
		private System.Windows.Forms.TextBox txtTabOutputPath;
		private System.Windows.Forms.Button btnOpenTabOutputPath;
		/// <summary>
		/// BLBPrintDialog and BLBPreviewDialog both take this document, so printing and previewing
		/// produce pages from the same PrintPage handler.
		/// </summary>
		private System.Drawing.Printing.PrintDocument BLBPrintDocument;
		private System.Windows.Forms.PrintDialog BLBPrintDialog;
		private System.Windows.Forms.PrintPreviewDialog BLBPreviewDialog;
		private System.Windows.Forms.MenuItem menuPrintBLB;
		private System.Windows.Forms.MenuItem menuPrintBLBPre;
		private System.Windows.Forms.MenuItem menuPrintBLBExe;
		/// <summary>
		/// Of the side-panel controls, only this list, chkDumpNewWindow and btnSaveBinaryImage are
		/// anchored top-right. btnDiskPlot, the two hidden buttons and GrpDecoder keep the default
		/// top-left anchoring.
		/// </summary>
		private System.Windows.Forms.ListBox listDumpLog;
		private System.Windows.Forms.CheckBox chkDumpNewWindow;
		private System.Windows.Forms.Button btnSaveBinaryImage;
		private System.Windows.Forms.Button btnDiskPlot;
		private System.Windows.Forms.TextBox txtComHistoryHeader;
		/// <summary>
		/// A monospaced font with word wrap off and both scroll bars keeps long lines unbroken, so
		/// columns stay aligned.
		/// </summary>
		private System.Windows.Forms.TextBox txtLogViewer;

		private System.Windows.Forms.MenuItem menuDecodeAllBLB;

		private double BLBVersion = 0;

		/// <summary>
		/// All five flags start false and are not set anywhere in this layout code.
		/// </summary>
		private bool blTFCFADump = false;
		private bool blATICDump = false;
		private bool blATILDump = false;
		private bool blSQZRDump = false;
		private bool blBGMSDump = false;
        
		private System.Windows.Forms.Button btnDingJudge;
		private System.Windows.Forms.Button btnTABRestore;
		private System.Windows.Forms.GroupBox GrpDecoder;
		private System.Windows.Forms.Button btnATILdecode;
		private System.Windows.Forms.Button btnTFCFA;
		private System.Windows.Forms.Button btnATIC;
		private System.Windows.Forms.Button btnSQZR;
		private System.Windows.Forms.Button btnBGMScan;

		/// <summary>
		/// This overload leaves m_SecurityLevel at zero and never calls CheckSecurityLevel.
		/// </summary>
		public BLBViewForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The level is stored before CheckSecurityLevel runs, and both follow InitializeComponent,
		/// so the check sees the given level and the controls already built.
		/// </summary>
		public BLBViewForm(int SecurityLevel)
		{
			InitializeComponent();
			m_SecurityLevel = SecurityLevel;
			CheckSecurityLevel();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components, including mainMenu1, which is registered with this container,
			// are released only when disposing is true. base.Dispose always runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-built layout. Every drop target shares CheckDragEnter for DragEnter but has its
		/// own DragDrop handler. btnDingJudge and btnTABRestore start disabled and hidden, and menu
		/// Index values follow their AddRange order.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLBViewForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuOpenBLB = new System.Windows.Forms.MenuItem();
            this.menuSaveDecodedBLB = new System.Windows.Forms.MenuItem();
            this.menuDecodeAllBLB = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.menuPrintBLB = new System.Windows.Forms.MenuItem();
            this.menuPrintBLBPre = new System.Windows.Forms.MenuItem();
            this.menuPrintBLBExe = new System.Windows.Forms.MenuItem();
            this.tabViewer = new System.Windows.Forms.TabControl();
            this.tabTextViewer = new System.Windows.Forms.TabPage();
            this.txtLogViewer = new System.Windows.Forms.TextBox();
            this.tabComHistory = new System.Windows.Forms.TabPage();
            this.txtComHistoryHeader = new System.Windows.Forms.TextBox();
            this.txtComHistory = new System.Windows.Forms.TextBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnTabConversion = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnOpenTabOutputPath = new System.Windows.Forms.Button();
            this.txtTabOutputPath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listInputFile = new System.Windows.Forms.ListBox();
            this.grCSVDrop = new System.Windows.Forms.GroupBox();
            this.chkSMART = new System.Windows.Forms.CheckBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.BLBPrintDocument = new System.Drawing.Printing.PrintDocument();
            this.BLBPrintDialog = new System.Windows.Forms.PrintDialog();
            this.BLBPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.listDumpLog = new System.Windows.Forms.ListBox();
            this.chkDumpNewWindow = new System.Windows.Forms.CheckBox();
            this.btnSaveBinaryImage = new System.Windows.Forms.Button();
            this.btnDiskPlot = new System.Windows.Forms.Button();
            this.btnDingJudge = new System.Windows.Forms.Button();
            this.btnTABRestore = new System.Windows.Forms.Button();
            this.GrpDecoder = new System.Windows.Forms.GroupBox();
            this.btnBGMScan = new System.Windows.Forms.Button();
            this.btnSQZR = new System.Windows.Forms.Button();
            this.btnATIC = new System.Windows.Forms.Button();
            this.btnTFCFA = new System.Windows.Forms.Button();
            this.btnATILdecode = new System.Windows.Forms.Button();
            this.tabViewer.SuspendLayout();
            this.tabTextViewer.SuspendLayout();
            this.tabComHistory.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.GrpDecoder.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuPrintBLB});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuOpenBLB,
            this.menuSaveDecodedBLB,
            this.menuDecodeAllBLB,
            this.menuExit});
            this.menuItem1.Text = "File";
            // 
            // menuOpenBLB
            // 
            this.menuOpenBLB.Index = 0;
            this.menuOpenBLB.Text = "Open";
            this.menuOpenBLB.Click += new System.EventHandler(this.menuOpenBLB_Click);
            // 
            // menuSaveDecodedBLB
            // 
            this.menuSaveDecodedBLB.Index = 1;
            this.menuSaveDecodedBLB.Text = "Save";
            this.menuSaveDecodedBLB.Click += new System.EventHandler(this.menuSaveDecodedBLB_Click);
            // 
            // menuDecodeAllBLB
            // 
            this.menuDecodeAllBLB.Index = 2;
            this.menuDecodeAllBLB.Text = "Decode all BLB";
            this.menuDecodeAllBLB.Click += new System.EventHandler(this.menuDecodeAllBLB_Click);
            // 
            // menuExit
            // 
            this.menuExit.Index = 3;
            this.menuExit.Text = "Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuPrintBLB
            // 
            this.menuPrintBLB.Index = 1;
            this.menuPrintBLB.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuPrintBLBPre,
            this.menuPrintBLBExe});
            this.menuPrintBLB.Text = "Print";
            // 
            // menuPrintBLBPre
            // 
            this.menuPrintBLBPre.Index = 0;
            this.menuPrintBLBPre.Text = "Preview";
            this.menuPrintBLBPre.Click += new System.EventHandler(this.menuPrintBLBPre_Click);
            // 
            // menuPrintBLBExe
            // 
            this.menuPrintBLBExe.Index = 1;
            this.menuPrintBLBExe.Text = "Print";
            this.menuPrintBLBExe.Click += new System.EventHandler(this.menuPrintBLBExe_Click);
            // 
            // tabViewer
            // 
            this.tabViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabViewer.Controls.Add(this.tabTextViewer);
            this.tabViewer.Controls.Add(this.tabComHistory);
            this.tabViewer.Controls.Add(this.tabPage1);
            this.tabViewer.Location = new System.Drawing.Point(8, 8);
            this.tabViewer.Name = "tabViewer";
            this.tabViewer.SelectedIndex = 0;
            this.tabViewer.Size = new System.Drawing.Size(602, 525);
            this.tabViewer.TabIndex = 1;
            this.tabViewer.DragEnter += new System.Windows.Forms.DragEventHandler(this.CheckDragEnter);
            // 
            // tabTextViewer
            // 
            this.tabTextViewer.Controls.Add(this.txtLogViewer);
            this.tabTextViewer.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabTextViewer.Location = new System.Drawing.Point(4, 24);
            this.tabTextViewer.Name = "tabTextViewer";
            this.tabTextViewer.Size = new System.Drawing.Size(594, 497);
            this.tabTextViewer.TabIndex = 0;
            this.tabTextViewer.Text = "TEXT Viewer";
            // 
            // txtLogViewer
            // 
            this.txtLogViewer.AllowDrop = true;
            this.txtLogViewer.BackColor = System.Drawing.SystemColors.Window;
            this.txtLogViewer.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLogViewer.Location = new System.Drawing.Point(7, 3);
            this.txtLogViewer.Multiline = true;
            this.txtLogViewer.Name = "txtLogViewer";
            this.txtLogViewer.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLogViewer.Size = new System.Drawing.Size(583, 472);
            this.txtLogViewer.TabIndex = 0;
            this.txtLogViewer.WordWrap = false;
            this.txtLogViewer.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtLogViewer_DragDrop);
            this.txtLogViewer.DragEnter += new System.Windows.Forms.DragEventHandler(this.CheckDragEnter);
            // 
            // tabComHistory
            // 
            this.tabComHistory.Controls.Add(this.txtComHistoryHeader);
            this.tabComHistory.Controls.Add(this.txtComHistory);
            this.tabComHistory.Location = new System.Drawing.Point(4, 21);
            this.tabComHistory.Name = "tabComHistory";
            this.tabComHistory.Size = new System.Drawing.Size(594, 500);
            this.tabComHistory.TabIndex = 2;
            this.tabComHistory.Text = "CommandHistory";
            // 
            // txtComHistoryHeader
            // 
            this.txtComHistoryHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComHistoryHeader.Location = new System.Drawing.Point(7, 5);
            this.txtComHistoryHeader.Name = "txtComHistoryHeader";
            this.txtComHistoryHeader.Size = new System.Drawing.Size(583, 21);
            this.txtComHistoryHeader.TabIndex = 1;
            this.txtComHistoryHeader.Text = "COM - FE - DH - SC - SN - CL - CH  | STS - ER - DH - SC - SN - CL - CH";
            // 
            // txtComHistory
            // 
            this.txtComHistory.AcceptsReturn = true;
            this.txtComHistory.AcceptsTab = true;
            this.txtComHistory.AllowDrop = true;
            this.txtComHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComHistory.Location = new System.Drawing.Point(7, 25);
            this.txtComHistory.Multiline = true;
            this.txtComHistory.Name = "txtComHistory";
            this.txtComHistory.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtComHistory.Size = new System.Drawing.Size(583, 459);
            this.txtComHistory.TabIndex = 0;
            this.txtComHistory.WordWrap = false;
            this.txtComHistory.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtComHistory_DragDrop);
            this.txtComHistory.DragEnter += new System.Windows.Forms.DragEventHandler(this.CheckDragEnter);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.progressBar1);
            this.tabPage1.Controls.Add(this.btnTabConversion);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(594, 500);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "File Conversion";
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label5.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(240, 463);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(344, 24);
            this.label5.TabIndex = 17;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(240, 431);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(344, 24);
            this.progressBar1.TabIndex = 16;
            // 
            // btnTabConversion
            // 
            this.btnTabConversion.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTabConversion.Location = new System.Drawing.Point(8, 351);
            this.btnTabConversion.Name = "btnTabConversion";
            this.btnTabConversion.Size = new System.Drawing.Size(217, 136);
            this.btnTabConversion.TabIndex = 14;
            this.btnTabConversion.Text = "START Conversion";
            this.btnTabConversion.Click += new System.EventHandler(this.btnTabConversion_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnOpenTabOutputPath);
            this.groupBox3.Controls.Add(this.txtTabOutputPath);
            this.groupBox3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(240, 343);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(344, 80);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Output Path";
            // 
            // btnOpenTabOutputPath
            // 
            this.btnOpenTabOutputPath.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpenTabOutputPath.Location = new System.Drawing.Point(8, 16);
            this.btnOpenTabOutputPath.Name = "btnOpenTabOutputPath";
            this.btnOpenTabOutputPath.Size = new System.Drawing.Size(56, 24);
            this.btnOpenTabOutputPath.TabIndex = 1;
            this.btnOpenTabOutputPath.Text = "Open";
            this.btnOpenTabOutputPath.Click += new System.EventHandler(this.btnOpenTabOutputPath_Click);
            // 
            // txtTabOutputPath
            // 
            this.txtTabOutputPath.AllowDrop = true;
            this.txtTabOutputPath.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTabOutputPath.Location = new System.Drawing.Point(8, 48);
            this.txtTabOutputPath.Name = "txtTabOutputPath";
            this.txtTabOutputPath.Size = new System.Drawing.Size(328, 21);
            this.txtTabOutputPath.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listInputFile);
            this.groupBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(577, 318);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input File List  ( Please Drag Drop BLB File )";
            // 
            // listInputFile
            // 
            this.listInputFile.AllowDrop = true;
            this.listInputFile.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listInputFile.HorizontalScrollbar = true;
            this.listInputFile.ItemHeight = 15;
            this.listInputFile.Location = new System.Drawing.Point(8, 24);
            this.listInputFile.Name = "listInputFile";
            this.listInputFile.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listInputFile.Size = new System.Drawing.Size(562, 289);
            this.listInputFile.TabIndex = 6;
            this.listInputFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.listInputFile_DragDrop);
            this.listInputFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.CheckDragEnter);
            this.listInputFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listInputFile_KeyDown);
            // 
            // grCSVDrop
            // 
            this.grCSVDrop.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grCSVDrop.Location = new System.Drawing.Point(8, 8);
            this.grCSVDrop.Name = "grCSVDrop";
            this.grCSVDrop.Size = new System.Drawing.Size(256, 184);
            this.grCSVDrop.TabIndex = 11;
            this.grCSVDrop.TabStop = false;
            this.grCSVDrop.Text = "groupBox3";
            // 
            // chkSMART
            // 
            this.chkSMART.Location = new System.Drawing.Point(504, 40);
            this.chkSMART.Name = "chkSMART";
            this.chkSMART.Size = new System.Drawing.Size(96, 24);
            this.chkSMART.TabIndex = 1;
            this.chkSMART.Text = "SMART";
            // 
            // BLBPrintDocument
            // 
            this.BLBPrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.BLBPrintDocument_PrintPage);
            // 
            // BLBPrintDialog
            // 
            this.BLBPrintDialog.Document = this.BLBPrintDocument;
            // 
            // BLBPreviewDialog
            // 
            this.BLBPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.BLBPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.BLBPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.BLBPreviewDialog.Document = this.BLBPrintDocument;
            this.BLBPreviewDialog.Enabled = true;
            this.BLBPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("BLBPreviewDialog.Icon")));
            this.BLBPreviewDialog.Name = "BLBPreviewDialog";
            this.BLBPreviewDialog.Visible = false;
            // 
            // listDumpLog
            // 
            this.listDumpLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.listDumpLog.HorizontalScrollbar = true;
            this.listDumpLog.ItemHeight = 15;
            this.listDumpLog.Location = new System.Drawing.Point(612, 30);
            this.listDumpLog.Name = "listDumpLog";
            this.listDumpLog.Size = new System.Drawing.Size(175, 169);
            this.listDumpLog.TabIndex = 2;
            this.listDumpLog.TabStop = false;
            this.listDumpLog.DoubleClick += new System.EventHandler(this.listDumpLog_DoubleClick);
            // 
            // chkDumpNewWindow
            // 
            this.chkDumpNewWindow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDumpNewWindow.Location = new System.Drawing.Point(615, 206);
            this.chkDumpNewWindow.Name = "chkDumpNewWindow";
            this.chkDumpNewWindow.Size = new System.Drawing.Size(104, 15);
            this.chkDumpNewWindow.TabIndex = 3;
            this.chkDumpNewWindow.TabStop = false;
            this.chkDumpNewWindow.Text = "New Window";
            // 
            // btnSaveBinaryImage
            // 
            this.btnSaveBinaryImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveBinaryImage.Location = new System.Drawing.Point(615, 225);
            this.btnSaveBinaryImage.Name = "btnSaveBinaryImage";
            this.btnSaveBinaryImage.Size = new System.Drawing.Size(170, 25);
            this.btnSaveBinaryImage.TabIndex = 4;
            this.btnSaveBinaryImage.TabStop = false;
            this.btnSaveBinaryImage.Text = "Save Binary Image";
            this.btnSaveBinaryImage.Click += new System.EventHandler(this.btnSaveBinaryImage_Click);
            // 
            // btnDiskPlot
            // 
            this.btnDiskPlot.Location = new System.Drawing.Point(615, 255);
            this.btnDiskPlot.Name = "btnDiskPlot";
            this.btnDiskPlot.Size = new System.Drawing.Size(170, 25);
            this.btnDiskPlot.TabIndex = 5;
            this.btnDiskPlot.Text = "Disk Plot";
            this.btnDiskPlot.Click += new System.EventHandler(this.btnDiskPlot_Click);
            // 
            // btnDingJudge
            // 
            this.btnDingJudge.Enabled = false;
            this.btnDingJudge.Location = new System.Drawing.Point(615, 286);
            this.btnDingJudge.Name = "btnDingJudge";
            this.btnDingJudge.Size = new System.Drawing.Size(170, 24);
            this.btnDingJudge.TabIndex = 6;
            this.btnDingJudge.Text = "Ding Judgement";
            this.btnDingJudge.UseVisualStyleBackColor = true;
            this.btnDingJudge.Visible = false;
            this.btnDingJudge.Click += new System.EventHandler(this.btnDingJudge_Click);
            // 
            // btnTABRestore
            // 
            this.btnTABRestore.Enabled = false;
            this.btnTABRestore.Location = new System.Drawing.Point(615, 316);
            this.btnTABRestore.Name = "btnTABRestore";
            this.btnTABRestore.Size = new System.Drawing.Size(170, 23);
            this.btnTABRestore.TabIndex = 7;
            this.btnTABRestore.Text = "TAB Restore";
            this.btnTABRestore.UseVisualStyleBackColor = true;
            this.btnTABRestore.Visible = false;
            this.btnTABRestore.Click += new System.EventHandler(this.btnTABRestore_Click);
            // 
            // GrpDecoder
            // 
            this.GrpDecoder.Controls.Add(this.btnBGMScan);
            this.GrpDecoder.Controls.Add(this.btnSQZR);
            this.GrpDecoder.Controls.Add(this.btnATIC);
            this.GrpDecoder.Controls.Add(this.btnTFCFA);
            this.GrpDecoder.Controls.Add(this.btnATILdecode);
            this.GrpDecoder.Location = new System.Drawing.Point(612, 349);
            this.GrpDecoder.Name = "GrpDecoder";
            this.GrpDecoder.Size = new System.Drawing.Size(172, 187);
            this.GrpDecoder.TabIndex = 8;
            this.GrpDecoder.TabStop = false;
            this.GrpDecoder.Text = "Decoder";
            // 
            // btnBGMScan
            // 
            this.btnBGMScan.Location = new System.Drawing.Point(7, 152);
            this.btnBGMScan.Name = "btnBGMScan";
            this.btnBGMScan.Size = new System.Drawing.Size(159, 27);
            this.btnBGMScan.TabIndex = 4;
            this.btnBGMScan.Text = "BGMS";
            this.btnBGMScan.UseVisualStyleBackColor = true;
            this.btnBGMScan.Click += new System.EventHandler(this.btnBGMScan_Click);
            // 
            // btnSQZR
            // 
            this.btnSQZR.Location = new System.Drawing.Point(6, 119);
            this.btnSQZR.Name = "btnSQZR";
            this.btnSQZR.Size = new System.Drawing.Size(159, 27);
            this.btnSQZR.TabIndex = 3;
            this.btnSQZR.Text = "SQZR";
            this.btnSQZR.UseVisualStyleBackColor = true;
            this.btnSQZR.Click += new System.EventHandler(this.btnSQZR_Click);
            // 
            // btnATIC
            // 
            this.btnATIC.Location = new System.Drawing.Point(7, 53);
            this.btnATIC.Name = "btnATIC";
            this.btnATIC.Size = new System.Drawing.Size(159, 27);
            this.btnATIC.TabIndex = 2;
            this.btnATIC.Text = "ATIC";
            this.btnATIC.UseVisualStyleBackColor = true;
            this.btnATIC.Click += new System.EventHandler(this.btnATIC_Click);
            // 
            // btnTFCFA
            // 
            this.btnTFCFA.Location = new System.Drawing.Point(7, 86);
            this.btnTFCFA.Name = "btnTFCFA";
            this.btnTFCFA.Size = new System.Drawing.Size(159, 27);
            this.btnTFCFA.TabIndex = 1;
            this.btnTFCFA.Text = "TFCFA";
            this.btnTFCFA.UseVisualStyleBackColor = true;
            this.btnTFCFA.Click += new System.EventHandler(this.btnTFCFA_Click);
            // 
            // btnATILdecode
            // 
            this.btnATILdecode.Location = new System.Drawing.Point(6, 21);
            this.btnATILdecode.Name = "btnATILdecode";
            this.btnATILdecode.Size = new System.Drawing.Size(159, 27);
            this.btnATILdecode.TabIndex = 0;
            this.btnATILdecode.Text = "ATIL";
            this.btnATILdecode.UseVisualStyleBackColor = true;
            this.btnATILdecode.Click += new System.EventHandler(this.btnATILdecode_Click);
            // 
            // BLBViewForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 14);
            this.ClientSize = new System.Drawing.Size(792, 545);
            this.Controls.Add(this.GrpDecoder);
            this.Controls.Add(this.btnTABRestore);
            this.Controls.Add(this.btnDingJudge);
            this.Controls.Add(this.btnDiskPlot);
            this.Controls.Add(this.btnSaveBinaryImage);
            this.Controls.Add(this.chkDumpNewWindow);
            this.Controls.Add(this.listDumpLog);
            this.Controls.Add(this.tabViewer);
            this.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu = this.mainMenu1;
            this.Name = "BLBViewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BLBViewer";
            this.Load += new System.EventHandler(this.BLBViewForm_Load);
            this.Closed += new System.EventHandler(this.BLBViewForm_Closed);
            this.tabViewer.ResumeLayout(false);
            this.tabTextViewer.ResumeLayout(false);
            this.tabTextViewer.PerformLayout();
            this.tabComHistory.ResumeLayout(false);
            this.tabComHistory.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.GrpDecoder.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
