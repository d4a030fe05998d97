/*
 * Plots a drive's defect list as dots, with one drawn disk per physical head: each defect's head
 * picks the disk, its cylinder sets the radius and its sector position sets the angle. Data enters
 * through SetDiskPlotParam, either read from the drive by CheckDefectMapTest or handed in with a
 * ZoneInfo. That call builds the DiskPlot mapper, sizes the per-head center table and creates the
 * backing bitmap that m_gPicBox draws on. ClearPlot then draws the disk outlines and fixes the
 * radius band, and the Draw button turns the checked boxes into a flag mask before DrawPlotDefect
 * marks the matching records. Plot drawing goes to the bitmap held in picDisk.Image, which the
 * scroll handler redraws from and the clipboard button copies.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using NorteVexDirectIO;

namespace NorteVex.DiskPlotForms
{
	/// <summary>
	/// Form that plots the drive's defect map on one disk circle per head.
	/// </summary>
	public class DiskPlotForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Divisors for the disk radius in DrawCircle: a quarter of the picture width less 5,
		/// capped at a quarter of its height.
		/// </summary>
		private const float DR_WIDTH    = 4.0f;
		private const float DR_HEIGHT   = 4.0f;

		private System.Windows.Forms.Button btnShowPlot;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.CheckBox chkPList;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.PictureBox picDisk;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Graphics over the bitmap made by SetInitPictureHeight; it stays null until
		/// SetDiskPlotParam succeeds, and plot steps draw through it rather than on the control.
		/// </summary>
		private System.Drawing.Graphics m_gPicBox;
		private System.Windows.Forms.VScrollBar vScrollBar1;
		private System.Windows.Forms.CheckBox chkWRE;
		private System.Windows.Forms.CheckBox chkWHE;
		private System.Windows.Forms.CheckBox chkRRE;
		private System.Windows.Forms.CheckBox chkRHE;
		private System.Windows.Forms.CheckBox chkRHECAN;
		private System.Windows.Forms.HScrollBar hScrollBar1;
		private System.Windows.Forms.Button btnCpyDisk;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;

		/// <summary>
		/// SetInitPoint splits the picture width into quarters and its height into eighths, and
		/// disk rows are DISKCENTER_Y_STEP eighths apart; with a 480x515 box the centers land at x
		/// 120 or 360 and y 128, 384 or 640.
		/// </summary>
		private int PT_CENTER_X    = 4;
		private int PT_CENTER_Y    = 8;
		private int DISKCENTER_Y_STEP = 4;

		/// <summary>
		/// Readable band ends on the 3300-unit scale DrawCircle uses; they are set there on each
		/// draw.
		/// </summary>
		private float m_fBegReadD;
		private float m_fEndReadD;
		/// <summary>
		/// The same band scaled to pixels, passed to GetPlotRadius as the radius limits, so
		/// DrawCircle must run before DrawPlotDefect.
		/// </summary>
		private float m_fBegDisk;
		private float m_fEndDisk;

		private PortInfo  m_ptAtaIO;
		private DirectIO  m_diTest;
		protected HDDInfoStruct m_Hddinfo;
		
		private ZoneInfo  m_ziPlot;
		private DiskPlot  m_dpData;
		public  byte      m_DRAVIRIA_IBM_Flg;
        /// <summary>
        /// Bit mask of defect types chosen by the check boxes, rebuilt on each Draw click.
        /// </summary>
        private byte      m_CHECK_FLG;
		private ArrayList m_phyDefectMap;
        
		/// <summary>
		/// Center of each head's disk; SetDiskPlotParam replaces it with one entry per head, and
		/// SetInitPoint refills it on every DrawCircle.
		/// </summary>
		private Point[]   m_ptDiskInit = new Point[6];
		private Point     posForm;

		/// <summary>
		/// Defect type bits carried in a record's btFlg; PP_TYPE_RDM_CAN_RHE is the CAN and RHE
		/// bits together (0x08 | 0x04).
		/// </summary>
		public const  byte PP_TYPE_RDM		  = 0xFF;
		public const  byte PP_TYPE_RDM_RRE	  = 0x01;
		public const  byte PP_TYPE_RDM_WRE	  = 0x02;
		public const  byte PP_TYPE_RDM_RHE	  = 0x04;
		public const  byte PP_TYPE_RDM_CAN	  = 0x08;
		public const  byte PP_TYPE_RDM_CAN_RHE= 0x0C;
		public const  byte PP_TYPE_RDM_WHE	  = 0x10;
		public const  byte PP_TYPE_PDM		  = 0x20;
		public const  byte PT_GLIST = 0x1;
		public const  byte PT_PLIST = 0x2;
		public const  byte PT_BOTH  = PT_GLIST | PT_PLIST;
		/// <summary>
		/// Heads that fit in the visible box at two per row; a larger head count makes
		/// SetInitPictureHeight grow the bitmap below it.
		/// </summary>
		private const byte m_PrintNumHead_MAX = 4;
		
		public DiskPlotForm(byte flg, int iTop, int iRight)
		{
			m_DRAVIRIA_IBM_Flg = flg;
			posForm = new Point(iTop, iRight);
			InitializeComponent();
		}

		public DiskPlotForm( DirectIO diTest, PortInfo ptAtaInfo, HDDInfoStruct Hdd_info)
		{
			posForm = new Point(0, 0);
			InitializeComponent();
			// SetDiskPlotParam(byte) and GetPlotData pass these to CheckDefectMapTest.
			m_diTest   = diTest;
			m_ptAtaIO  =  ptAtaInfo;
			m_Hddinfo = Hdd_info;
		}



		/// <summary>
		/// Constructor that can hide the PList option
		/// </summary>
		public DiskPlotForm( DirectIO diTest, PortInfo ptAtaInfo, HDDInfoStruct Hdd_info, byte bFlag)
		{
			posForm = new Point(0, 0);
			InitializeComponent();
			m_diTest  = diTest;
			m_ptAtaIO = ptAtaInfo;
			m_Hddinfo = Hdd_info;
			// With a value of 1 the PDM box is hidden; it starts unchecked, so PDM records then
			// never enter the mask.
			if ( bFlag == 1 ) // Only gList
			{
				chkPList.Visible = false;
			}
			else
			{
				chkPList.Visible = true;
			}
		}

		public DiskPlotForm( HDDInfoStruct Hdd_info)
		{
			posForm = new Point(0, 0);
			InitializeComponent();
			// The I/O fields stay null here; the byte overload of SetDiskPlotParam would pass
			// those nulls to CheckDefectMapTest, while the ArrayList overload reads neither.
			m_Hddinfo = Hdd_info;
		}
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.picDisk = new System.Windows.Forms.PictureBox();
			this.btnShowPlot = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.chkRHECAN = new System.Windows.Forms.CheckBox();
			this.chkPList = new System.Windows.Forms.CheckBox();
			this.chkWRE = new System.Windows.Forms.CheckBox();
			this.chkWHE = new System.Windows.Forms.CheckBox();
			this.chkRRE = new System.Windows.Forms.CheckBox();
			this.chkRHE = new System.Windows.Forms.CheckBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.btnCpyDisk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picDisk)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
			this.SuspendLayout();
			// 
			// picDisk
			// 
			this.picDisk.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.picDisk.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picDisk.Location = new System.Drawing.Point(142, 30);
			this.picDisk.Name = "picDisk";
			this.picDisk.Size = new System.Drawing.Size(480, 515);
			this.picDisk.TabIndex = 4;
			this.picDisk.TabStop = false;
			this.picDisk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picDisk_MouseDown);
			this.picDisk.Resize += new System.EventHandler(this.picDisk_Resize);
			// 
			// btnShowPlot
			// 
			this.btnShowPlot.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnShowPlot.Location = new System.Drawing.Point(20, 204);
			this.btnShowPlot.Name = "btnShowPlot";
			this.btnShowPlot.Size = new System.Drawing.Size(96, 39);
			this.btnShowPlot.TabIndex = 5;
			this.btnShowPlot.Text = "Draw";
			this.btnShowPlot.Click += new System.EventHandler(this.btnShowPlot_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(8, 9);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(128, 186);
			this.tabControl1.TabIndex = 6;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.chkRHECAN);
			this.tabPage2.Controls.Add(this.chkPList);
			this.tabPage2.Controls.Add(this.chkWRE);
			this.tabPage2.Controls.Add(this.chkWHE);
			this.tabPage2.Controls.Add(this.chkRRE);
			this.tabPage2.Controls.Add(this.chkRHE);
			this.tabPage2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(120, 160);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Item Select";
			// 
			// chkRHECAN
			// 
			this.chkRHECAN.Checked = true;
			this.chkRHECAN.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRHECAN.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkRHECAN.ForeColor = System.Drawing.Color.Navy;
			this.chkRHECAN.Location = new System.Drawing.Point(8, 0);
			this.chkRHECAN.Name = "chkRHECAN";
			this.chkRHECAN.Size = new System.Drawing.Size(104, 26);
			this.chkRHECAN.TabIndex = 26;
			this.chkRHECAN.Text = "RHE (CAN)";
			// 
			// chkPList
			// 
			this.chkPList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkPList.ForeColor = System.Drawing.Color.Green;
			this.chkPList.Location = new System.Drawing.Point(8, 130);
			this.chkPList.Name = "chkPList";
			this.chkPList.Size = new System.Drawing.Size(104, 26);
			this.chkPList.TabIndex = 25;
			this.chkPList.Text = "PDM/PList";
			this.chkPList.CheckedChanged += new System.EventHandler(this.chkPList_CheckedChanged);
			// 
			// chkWRE
			// 
			this.chkWRE.Checked = true;
			this.chkWRE.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkWRE.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkWRE.ForeColor = System.Drawing.Color.DarkOrange;
			this.chkWRE.Location = new System.Drawing.Point(8, 104);
			this.chkWRE.Name = "chkWRE";
			this.chkWRE.Size = new System.Drawing.Size(104, 26);
			this.chkWRE.TabIndex = 23;
			this.chkWRE.Text = "WRE";
			// 
			// chkWHE
			// 
			this.chkWHE.Checked = true;
			this.chkWHE.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkWHE.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkWHE.ForeColor = System.Drawing.Color.Red;
			this.chkWHE.Location = new System.Drawing.Point(8, 78);
			this.chkWHE.Name = "chkWHE";
			this.chkWHE.Size = new System.Drawing.Size(104, 26);
			this.chkWHE.TabIndex = 22;
			this.chkWHE.Text = "WHE";
			// 
			// chkRRE
			// 
			this.chkRRE.Checked = true;
			this.chkRRE.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRRE.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkRRE.ForeColor = System.Drawing.Color.DeepSkyBlue;
			this.chkRRE.Location = new System.Drawing.Point(8, 52);
			this.chkRRE.Name = "chkRRE";
			this.chkRRE.Size = new System.Drawing.Size(104, 26);
			this.chkRRE.TabIndex = 21;
			this.chkRRE.Text = "RRE";
			// 
			// chkRHE
			// 
			this.chkRHE.Checked = true;
			this.chkRHE.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRHE.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkRHE.ForeColor = System.Drawing.Color.Blue;
			this.chkRHE.Location = new System.Drawing.Point(8, 26);
			this.chkRHE.Name = "chkRHE";
			this.chkRHE.Size = new System.Drawing.Size(104, 26);
			this.chkRHE.TabIndex = 20;
			this.chkRHE.Text = "RHE";
			this.chkRHE.CheckedChanged += new System.EventHandler(this.chkGList_CheckedChanged);
			// 
			// btnExit
			// 
			this.btnExit.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnExit.Location = new System.Drawing.Point(24, 555);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(96, 26);
			this.btnExit.TabIndex = 8;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 555);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanel1,
																						  this.statusBarPanel2,
																						  this.statusBarPanel3});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(648, 18);
			this.statusBar1.TabIndex = 9;
			this.statusBar1.Text = "statusBar1";
			this.statusBar1.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.OnDrawItem);
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Name = "statusBarPanel1";
			this.statusBarPanel1.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.statusBarPanel1.Width = 350;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel2.Name = "statusBarPanel2";
			this.statusBarPanel2.Width = 140;
			// 
			// statusBarPanel3
			// 
			this.statusBarPanel3.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel3.Name = "statusBarPanel3";
			this.statusBarPanel3.Width = 140;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(632, 581);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(104, 17);
			this.progressBar1.TabIndex = 10;
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Location = new System.Drawing.Point(624, 30);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(15, 515);
			this.vScrollBar1.TabIndex = 11;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HandleScroll);
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Location = new System.Drawing.Point(144, 581);
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(480, 17);
			this.hScrollBar1.TabIndex = 12;
			this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HandleScroll);
			// 
			// btnCpyDisk
			// 
			this.btnCpyDisk.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCpyDisk.Location = new System.Drawing.Point(12, 256);
			this.btnCpyDisk.Name = "btnCpyDisk";
			this.btnCpyDisk.Size = new System.Drawing.Size(116, 26);
			this.btnCpyDisk.TabIndex = 13;
			this.btnCpyDisk.Text = "Copy to Clip board";
			this.btnCpyDisk.Click += new System.EventHandler(this.btnCpyDisk_Click);
			// 
			// DiskPlotForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(648, 573);
			this.Controls.Add(this.btnCpyDisk);
			this.Controls.Add(this.hScrollBar1);
			this.Controls.Add(this.vScrollBar1);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnShowPlot);
			this.Controls.Add(this.picDisk);
			this.Name = "DiskPlotForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Disk Plot";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.picDisk)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			this.ResumeLayout(false);

		}
						
		
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// ClearPlot draws through m_gPicBox, so SetDiskPlotParam must have succeeded before
			// the form loads, or this call throws a NullReferenceException.
			ClearPlot();
			this.Text = "Disk Plot   ";
            this.Text = this.Text + "[Model: " + m_Hddinfo.ModelName;
			this.Text = this.Text + " SN: "    + m_Hddinfo.SerialNo + "]";
		}
		

		public int GetPlotData( ref ArrayList chsList,byte btDefType)
		{
			int iRet = 0;
			// m_Hddinfo goes by ref, so the test can write back into this form's drive info.
			CheckDefectMapTest t = new CheckDefectMapTest( m_diTest, m_ptAtaIO, ref m_Hddinfo);
            iRet = t.GetDefectMap( btDefType);
			// chsList is replaced by a copy of the test's list only when the read returns 0; on
			// any other code it is left as the caller passed it.
			if ( iRet == 0 )
			{
				chsList = new ArrayList(t.m_DefectList);
			}
			return iRet;
		}

		public int SetDiskPlotParam( byte btGPFlag)
		{
			int iRet = 0;
			CheckDefectMapTest t = new CheckDefectMapTest( m_diTest, m_ptAtaIO, ref m_Hddinfo);
			// Lets pending window messages run before the drive read, which runs on the UI thread
			// until it returns.
			Application.DoEvents();
			iRet = t.GetDefectMap(btGPFlag);

			if ( iRet == 0 )
			{
				m_phyDefectMap  = new ArrayList(t.m_DefectList);
				m_ziPlot = t.m_ZoneInfo;
				m_dpData = new DiskPlot( m_ziPlot);
				// The center table and bitmap must exist before the scroll setup, which reads
				// picDisk.Image, and before any ClearPlot.
				m_ptDiskInit = new Point[m_ziPlot.uiNumPhyHd]; 
						
				SetInitPictureHeight( ref picDisk, (int)m_ziPlot.uiNumPhyHd);
                DisplayScrollBars();
                SetScrollBarValues();
				picDisk.Refresh(); 
			}
			return iRet;
		}

		public int SetDiskPlotParam( ArrayList ArrList, ZoneInfo Zoin)
		{
			int iRet = 0;
			// A null list returns 1 and leaves every plot field as it was; an empty list is
			// accepted and plots no points.
			if ( ArrList != null )
			{
				m_phyDefectMap  = new ArrayList(ArrList);
				m_ziPlot = Zoin;
				m_dpData = new DiskPlot( Zoin);
				m_ptDiskInit = new Point[m_ziPlot.uiNumPhyHd]; 
						
				SetInitPictureHeight( ref picDisk, (int)m_ziPlot.uiNumPhyHd);
                DisplayScrollBars();
                SetScrollBarValues();
				picDisk.Refresh(); 
			}
			else
			{
				iRet = 1;
			}
			return iRet;
		}

		private void DrawCircle(Graphics g)
		{
			int iX, iY, iCntHD;
			float r, DR, DB;
			Point ptMove = new Point();

			Pen P_PEN = new Pen(Color.Black, 1);
			Pen Gray_Pen = new Pen(Color.Gray, 1);
			Font drawFont = new Font("Times New Roman", 10);

			// Set the initial x,y position for each head
			SetInitPoint( ref m_ptDiskInit, picDisk, (int)m_ziPlot.uiNumPhyHd);

			// For the 480x515 box: 480/4-5 = 115 against 515/4 = 128.75, so r stays 115.
			r = picDisk.Width/DR_WIDTH-5;
			if ( r > (picDisk.Height/DR_HEIGHT) )
			{
				r = picDisk.Height/DR_HEIGHT; 
			}

			int DD	= 1000; //[mm]
			int DV = 3300;
				
			m_fBegReadD = 3050f;
			m_fEndReadD = 1588f;

				
			// Radii scale by r/3300: DR = 115*1000/3300 ≈ 34.8, and the gray band circles are
			// 115*3050/3300 ≈ 106.3 and 115*1588/3300 ≈ 55.3.
			DR     = r*DD/DV;
				
			DB     = r;
			m_fBegDisk = r/DV*m_fBegReadD;	
			m_fEndDisk = r/DV*m_fEndReadD;	
				

			// Draw all HD
			for( iCntHD=0; iCntHD<m_ziPlot.uiNumPhyHd; iCntHD++)
			{
				// Get the center point of HD
				iX = m_ptDiskInit[iCntHD].X;
				iY = m_ptDiskInit[iCntHD].Y; 

				P_PEN.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				// CompPoint shifts the center up and left by the radius, giving the bounding-box
				// corner DrawEllipse needs for a circle of that radius.
				ptMove = CompPoint( iX, iY, r);
				// Draw by specified type
				g.DrawEllipse( P_PEN, ptMove.X ,  ptMove.Y ,  r*2  , r*2  );
					
				ptMove = CompPoint( iX, iY, DR);
				g.DrawEllipse( P_PEN, ptMove.X ,  ptMove.Y ,  DR*2  , DR*2  );
			
				ptMove = CompPoint( iX, iY, m_fBegDisk);
				g.DrawEllipse( Gray_Pen, ptMove.X , ptMove.Y , m_fBegDisk*2 , m_fBegDisk*2  );
			
				ptMove = CompPoint( iX, iY, m_fEndDisk);			
				g.DrawEllipse( Gray_Pen, ptMove.X , ptMove.Y , (m_fEndDisk)*2, (m_fEndDisk)*2   );
														
				// The label's corner sits DR/2 left of the center and DR/2 minus 9 pixels above
				// it.
				ptMove = CompPoint( iX, iY+9, DR/2);
				g.DrawString( "HD#" + iCntHD.ToString() , drawFont , Brushes.Black , ptMove );            
			}
		}


        //Displays/hides scrollbars depending on whether the form size 
        //is big enough to display the image in full

        public void DisplayScrollBars()
        {
            if (picDisk.Width > (picDisk.Width - vScrollBar1.Width))
                hScrollBar1.Visible = false;
            else
                hScrollBar1.Visible = true;
            // The vertical bar shows only when the bitmap is taller than the box, which happens
            // when more than four heads made SetInitPictureHeight grow it; picDisk.Image must
            // already be set.
            if (picDisk.Height < picDisk.Image.Height)
                vScrollBar1.Visible = true;
            else
                vScrollBar1.Visible = false;
        }

        /// <summary>
        /// Draws straight onto the control surface from the stored bitmap, offset by the two scroll
        /// values, so the bitmap itself is not changed.
        /// </summary>
        private void HandleScroll(Object sender, ScrollEventArgs se)
        {
            //STEP 1 - Create a Graphics object for the picturebox
            Graphics g = picDisk.CreateGraphics();

            //STEP 2 - Now, using the Graphics object, draw the portion of the bitmap defined by the 
            //scrollbars and leave the rest of the picturebox blank 
            g.DrawImage(picDisk.Image,
                new Rectangle(0, 0, picDisk.Right - vScrollBar1.Width, picDisk.Bottom - hScrollBar1.Height),
                new Rectangle(hScrollBar1.Value,
                vScrollBar1.Value,
                picDisk.Right - vScrollBar1.Width,
                picDisk.Bottom - hScrollBar1.Height),
                GraphicsUnit.Pixel);

            //STEP 3 - Inform the picturebox that it is no longer valid and needs to be repainted.
            picDisk.Update();
        }

        public void SetScrollBarValues()
        {
            //Dynamically set horizontal scrollbar values based on the width of the image, 
            //the width of the form and whether the vertical scrollbar is visible
            vScrollBar1.Minimum = 0;
            hScrollBar1.Minimum = 0;

            // When the image is not wider than the client area this is skipped and the bar keeps
            // its earlier Maximum.
            if ((picDisk.Image.Width - picDisk.ClientSize.Width) > 0)
                //Maximum value to "slide" is the portion of the image width outside the scrollbar client width
                hScrollBar1.Maximum = picDisk.Image.Width - picDisk.ClientSize.Width;

            //If the vertical scrollbar is visible, resize the horizontal scrollbar to accomodate the
            //scroll box on the vertical scrollbar
            if (vScrollBar1.Visible == true) hScrollBar1.Maximum += vScrollBar1.Width;

            hScrollBar1.LargeChange = hScrollBar1.Maximum / 10;	// Control scroll speed of mouse
            hScrollBar1.SmallChange = hScrollBar1.Maximum / 20;

            //We need to add the LargeChange value to the Maximum because the thumb width is proportional
            //to the LargeChange value which affects where the Maximum value actually falls
            hScrollBar1.Maximum += hScrollBar1.LargeChange;

            Size imageSize = picDisk.Image.Size;

            // Example: an image 260 pixels taller than the client area, with the horizontal bar
            // hidden, gives Maximum 260, LargeChange 26, SmallChange 13 and a final Maximum of
            // 286.
            if (imageSize.Height - picDisk.ClientSize.Height > 0)
                vScrollBar1.Maximum = picDisk.Image.Size.Height - picDisk.ClientSize.Height;

            if (hScrollBar1.Visible == true) vScrollBar1.Maximum += hScrollBar1.Height;

            vScrollBar1.LargeChange = vScrollBar1.Maximum / 10;
            vScrollBar1.SmallChange = vScrollBar1.Maximum / 20;
            vScrollBar1.Maximum += vScrollBar1.LargeChange;

        }

		private void chkGList_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void chkPList_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		private void picDisk_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void picDisk_Resize(object sender, System.EventArgs e)
		{ 
		}

		// to change the point position to draw the circle
		private Rectangle CompRect( int x, int y, float r, float line)
		{
			Rectangle rect = new Rectangle();
			rect.X = x-(int)r;
			rect.Y = y-(int)r;
			rect.Height = (int)line;	
			rect.Width  = (int)line;

			return(rect);
		}

		// to change the point position to draw the circle
		private Point CompPoint( int x, int y, float rr)
		{
			Point rect = new Point();
			rect.X = x-(int)rr;
			rect.Y = y-(int)rr;

			return(rect);
		}

		private void SetInitPoint( ref Point[] ptCircInit, PictureBox picObj, int iNumHD)
		{
			int iXWide, iYHigh;
			// Integer division: a 480x515 box gives iXWide 120 and iYHigh 64.
			iXWide = picObj.Width/PT_CENTER_X;
			iYHigh = picObj.Height/PT_CENTER_Y;
		
			for ( int iHD=0; iHD<iNumHD; iHD++)
			{
				// Heads pair up per row, even ones at a quarter width and odd ones at three
				// quarters; head 5 shares row 2 with head 4, so both get y = 64*(2+2*4) = 640.
				if( (iHD%2) == 0 ) // even On the left
				{
					ptCircInit[iHD].X =  iXWide; 
					ptCircInit[iHD].Y =  iYHigh*(2+ iHD/2*DISKCENTER_Y_STEP)   ;	

				}
				else // Odd
				{
					ptCircInit[iHD].X =  iXWide*(3); 
					ptCircInit[iHD].Y =  iYHigh*(2+ (iHD-1)/2*DISKCENTER_Y_STEP)  ;
				}
			}
		}

		private void SetInitPictureHeight( ref PictureBox picDisk, int iNumHD)
		{
			
			if ( iNumHD > m_PrintNumHead_MAX )
			{
				Bitmap  hbmp;
				int valX;
				int valY;
				// Six heads in a 515-high box: valX = 515/2 = 257 per row and valY = 257*((6+1)/2)
				// = 771, tall enough for the third row at 640; an odd head count rounds up to a
				// full row.
				valX = picDisk.Height/(m_PrintNumHead_MAX/2);
				valY = valX * ((iNumHD+1)/2);
				hbmp = new Bitmap( picDisk.Width ,  valY );
				picDisk.Image = hbmp;
				m_gPicBox = Graphics.FromImage( hbmp );
			}
			else
			{
				Bitmap  hbmp;
				hbmp = new Bitmap( picDisk.Width, 
					picDisk.Height );
				picDisk.Image = hbmp;
				m_gPicBox = Graphics.FromImage( hbmp );
			}
		}

		private void picDisk_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		private void ClearPlot()
		{ 
			// Wipes earlier dots, then redraws the outlines, which also recomputes the head
			// centers and the radius band the next DrawPlotDefect uses.
			m_gPicBox.Clear(Color.White); 
			picDisk.Refresh(); 
			DrawCircle( m_gPicBox);
			picDisk.Refresh();  
		}

		// Test only
		public void TestPlot()
		{
			double dAngle, dCalRadian;
			float  data_radian, CalCos, CalSin;
			CHSRecord[] stHD = new CHSRecord[3];
			int iCnt, iZone;
			ZoneInfo tmpdefZone;

			// Builds a two-zone, four-head sample layout and plots one fixed point (head 0,
			// cylinder 3600, sector 680); it reads m_ptDiskInit and the band fields, so DrawCircle
			// must have run first.
			tmpdefZone = new ZoneInfo();
			tmpdefZone.Clear();
			Point Center = new Point();
			Point newpt = new Point();
			tmpdefZone.uiBegPhyCyl = new uint[3];
			tmpdefZone.uiNumPhyCyl = new uint[3];
			tmpdefZone.uiNumPhySct = new uint[3];
			tmpdefZone.uiEndPhyCyl = new uint[3];
			tmpdefZone.btPhyHd     = new byte[3];
			tmpdefZone.uiNumCylOfHead = new uint[3];

			tmpdefZone.uiNumPhyHd  = 4;
			tmpdefZone.uiNumZone   = 13;
			tmpdefZone.iPesNum     = 0;
			tmpdefZone.uiSkewDeg   = 0;
			tmpdefZone.uiBegPhyCyl[0] = 0;
			tmpdefZone.uiNumPhyCyl[0] = 6;
			tmpdefZone.uiNumPhySct[0] = 600;
			tmpdefZone.uiBegPhyCyl[1] = 7;
			tmpdefZone.uiNumPhyCyl[1] = 3793;
			tmpdefZone.uiNumPhySct[1] = 780;

			stHD[0].btHd  = 0 ;
			stHD[0].uiSct = 680;
			stHD[0].ulCyl = 3600 ; 

			DiskPlot m_pdData = new DiskPlot( tmpdefZone);

			for ( iCnt=0; iCnt<1; iCnt++)
			{
				iZone = m_pdData.GetZoneNow( stHD[iCnt].ulCyl);
				data_radian  = m_pdData.GetPlotRadius( iZone, (uint)stHD[iCnt].ulCyl
					, m_fBegDisk, m_fEndDisk);

				dAngle = m_pdData.GetPlotAngle( iZone, stHD[iCnt].uiSct);

				Center = m_ptDiskInit[ stHD[iCnt].btHd];
				dCalRadian = System.Math.PI/180* (dAngle);
				CalCos = (float)System.Math.Cos( dCalRadian);
				CalSin = (float)System.Math.Sin( dCalRadian);
			
				// The signs here are the reverse of DrawPlotDefect, placing the same angle at the
				// point mirrored through the center.
				newpt.X = (int)(Center.X- (data_radian)*CalCos);
				newpt.Y = (int)(Center.Y+ (data_radian)*CalSin); 				  

				Pen redPen = new Pen(Color.Red, 1 );
				newpt = CompPoint( newpt.X, newpt.Y, 2 );
				m_gPicBox.DrawEllipse( redPen , newpt.X,  newpt.Y, 2  , 2   );
				picDisk.Refresh();  
			}	 
		}

		public void DrawPlotDefect()
		{
			double dAngle, dCalRadian;
			float  data_radian, CalCos, CalSin;
			int iListCnt, rHandle = 0;
			int iZone;
			CHSRecord chsRec = new CHSRecord();
			Point Center = new Point();
			Point newpt = new Point();

			Pen blackPen = new Pen(Color.Black, 1 );

			// An empty list sets the bar to 0..0 and draws nothing, but the refresh still runs.
			rHandle= m_phyDefectMap.Count;
			progressBar1.Value = 0;
			progressBar1.Minimum = 0;
			progressBar1.Maximum = rHandle;
			for ( iListCnt=0; iListCnt<rHandle; iListCnt++)
			{
				 // A record passes only if every bit of its flag is in the mask: with only RHE
				 // checked the mask is 0x04, so a 0x0C record fails (0x0C & 0x04 = 0x04); with RHE
				 // (CAN) checked the mask holds 0x0C and admits 0x04, 0x08 and 0x0C records.
				 chsRec = ((CHSRecord)m_phyDefectMap[iListCnt]);
				// if the HD is valid one and the flag is one of the selected types
				if( (chsRec.btHd < m_ziPlot.uiNumPhyHd) && (chsRec.btFlg!=0) &&
					( (chsRec.btFlg & m_CHECK_FLG) == chsRec.btFlg) )
				{
					blackPen.Color = GetPlotColor( chsRec.btFlg);
					// A uiBegPhyCyl array longer than uiNumZone is taken as per-head zone tables,
					// so the lookup then takes the head as well.
					if (m_ziPlot.uiBegPhyCyl.GetLength(0) > m_ziPlot.uiNumZone)
					{
						iZone = m_dpData.GetZoneNow( chsRec.ulCyl, chsRec.btHd);
					}
					else
					{	
						iZone = m_dpData.GetZoneNow( chsRec.ulCyl);
					}
                    // Records with no matching zone are skipped, and the progress bar is not
                    // advanced for them.
                    if(iZone == -1)
                    {
                        continue; // There is no zone information
                    }
                    data_radian  = m_dpData.GetPlotRadius( iZone,(uint) chsRec.ulCyl
						, m_fBegDisk, m_fEndDisk);
                    // ProductType 1 takes the angle from uiPSN; any other type uses uiSct.
                    if(m_Hddinfo.ProductType == 1)
                        dAngle = m_dpData.GetPlotAngle( iZone, chsRec.uiPSN);
                    else
                        dAngle = m_dpData.GetPlotAngle( iZone, chsRec.uiSct);


					Center = m_ptDiskInit[ chsRec.btHd];
					// The angle is in degrees, and screen y grows downward, so subtracting the
					// sine puts 90° straight above the center: radius 80 at 90° from center
					// (120,128) lands at (120,48).
					dCalRadian = System.Math.PI/180* (dAngle);
					CalCos = (float)System.Math.Cos( dCalRadian);
					CalSin = (float)System.Math.Sin( dCalRadian);
			
					newpt.X = (int)(Center.X+ (data_radian)*CalCos);
					newpt.Y = (int)(Center.Y- (data_radian)*CalSin); 				  

					// Draw the defect point
					m_gPicBox.DrawRectangle(  blackPen, newpt.X,  newpt.Y, 1  , 1   ); 
								
				}
				progressBar1.Value = iListCnt;
			}
			progressBar1.Value =rHandle;
			// Sets the vertical bar back to the top; a programmatic Value change does not raise
			// Scroll, so HandleScroll does not run here.
			vScrollBar1.Value = 0;
			picDisk.Refresh();  
		}

		private Color GetPlotColor( byte bFlag)
		{
			// Colors match the check box text colors; a value with no case, such as 0x08 alone or
			// two bits like 0x06, plots in OliveDrab.
			Color rPen = new Color();
			switch (bFlag)
			{
				case PP_TYPE_RDM_CAN_RHE	: rPen = Color.Navy;
											break;
				case PP_TYPE_RDM_WHE		: rPen = Color.Red;
											break;
				case PP_TYPE_RDM_RRE		: rPen = Color.DeepSkyBlue;
											break;
				case PP_TYPE_RDM_RHE		: rPen = Color.Blue;
											break;
				case PP_TYPE_RDM_WRE		: rPen = Color.DarkOrange;
											break;
				case PP_TYPE_PDM				: rPen = Color.Green;
											break;
				default 				: rPen = Color.OliveDrab;
											break;
			}
			return rPen;
		}

		private void DrawCircle( ref Graphics g)
		{
			int tx, ty;
			Pen P_PEN;

			tx = this.ClientRectangle.Width ;
			ty = this.ClientRectangle.Height;
			P_PEN = new Pen(Color.Black, 1);

            m_gPicBox.Clear(Color.White);
			m_gPicBox.TranslateTransform((tx)/2,(ty)/2);
			m_gPicBox.ScaleTransform(1, -1);
			m_gPicBox.DrawEllipse( P_PEN, 0,0,100,100);
		}
 
		private void btnShowPlot_Click(object sender, System.EventArgs e)
		{
			ClearPlot();
            // The mask starts at zero on each click; RHE (CAN) assigns 0x0C and later boxes OR
            // their bits in, so with every box unchecked the mask stays 0 and no record passes.
            m_CHECK_FLG = 0x0;
			if( chkRHECAN.Checked )
				m_CHECK_FLG = PP_TYPE_RDM_CAN_RHE;
			if( chkRHE.Checked )
				m_CHECK_FLG |= PP_TYPE_RDM_RHE;
			if( chkRRE.Checked )
				m_CHECK_FLG |= PP_TYPE_RDM_RRE;
			if( chkWHE.Checked )
				m_CHECK_FLG |= PP_TYPE_RDM_WHE;
			if( chkWRE.Checked )
				m_CHECK_FLG |= PP_TYPE_RDM_WRE;
			if( chkPList.Checked )
				m_CHECK_FLG |= PP_TYPE_PDM;
				
			
			// The wait cursor shows only while DrawPlotDefect runs on the UI thread.
			Cursor.Current = Cursors.WaitCursor;
			DrawPlotDefect();
			Cursor.Current = Cursors.Default;
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
            Close();
		}
		// when the panel is owner draw style
		// relocate the progressbar to a proper point
		private void OnDrawItem(object sender, 
			System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			// Only the owner-drawn first panel moves the progress bar; the panel bounds are
			// relative to the status bar, so the status bar's location is added.
			if (sbdevent.Panel == statusBarPanel1)
			{
				StatusBar sb     = (StatusBar)sender;
				Rectangle r      = sbdevent.Bounds;
				progressBar1.SetBounds( sb.Location.X + r.X, sb.Location.Y + r.Y, r.Width, r.Height);
			}
		}
		// Copy the diskplot image to clipboard
		private void btnCpyDisk_Click(object sender, System.EventArgs e)
		{
			// Copies the whole bitmap, including rows scrolled out of view.
			Clipboard.SetDataObject(picDisk.Image);

		}
	}
}
