/*
 * Shows byte buffers as hex dumps in a window, writes them to files, or returns them as strings to
 * callers. Each dump row holds a six-digit hex offset, sixteen hex bytes and a column of printable
 * ASCII characters. The word-array overloads split the low 16 bits of each value into two bytes:
 * high byte first, or low byte first in the R variants. ShowDump256 and ShowDump256R also store
 * those bytes in the shared Adata list, which the Save Binary and Load Binary menu items write out
 * and replace. The print menu items copy the text box content into fields that the PrintPage
 * handler uses up over successive calls, one call per page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace NorteVex.DumpForms
{
	public class DumpForm : System.Windows.Forms.Form
	{
		#region Constructor & Destructor
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Screen position given to the constructor and applied in DumpForm_Load; both stay 0 when
		/// the constructor gets two zeros.
		/// </summary>
		private int x;
		private int y;

		#endregion

		#region Many Components
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.RichTextBox textBox1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		/// <summary>
		/// Holds the current dump as boxed bytes. ShowDump256, ShowDump256R, BData and BinaryALoad
		/// fill it, and BinaryASave writes it out, so every element must be a byte.
		/// </summary>
		private System.Collections.ArrayList Adata = new System.Collections.ArrayList();
		private System.Collections.ArrayList CmpAList = new System.Collections.ArrayList();
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MenuItem menuItem1;
		#endregion

		#region Public Properties
		/// <summary>
		/// Values of zero or less are rejected with a message box, and the previous value
		/// (initially 512) is kept.
		/// </summary>
		public int BytePerPage
		{
			get{ return BYTEperPage;}
			set{ 
				if (value > 0) BYTEperPage = value;
				else MessageBox.Show("BytePerPage Value is too small:" + value.ToString());
			}
		}

		private bool	OnePageFlag =false;
		private int		BYTEperPage = 512;

		public bool ONEPAGEFlag
		{
			get{return OnePageFlag;}
			set{OnePageFlag = value;}
		}

		public System.Collections.ArrayList ADATA
		{
			get{return Adata;}
			set{Adata = value;}
		}

		/// <summary>
		/// Replaces Adata with the given bytes, boxing each one separately so that BinaryASave can
		/// cast them back.
		/// </summary>
		public byte[] BData
		{
			set
			{
				Adata.Clear();
				Adata.AddRange((ICollection)value); 
			}
		}

		public System.Collections.ArrayList CMPAList
		{
			get{return CmpAList;}
		}
		#endregion


		/// <summary>
		/// Compared against 10 in CheckSecurityLevel to decide whether the File menu is shown.
		/// </summary>
		int m_SecurityLevel;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuPrint;
		private System.Windows.Forms.PrintDialog LogPrintDialog;
		private System.Drawing.Printing.PrintDocument LogPrintDocument;
		private System.Windows.Forms.MenuItem menuPrintPre;
		private System.Windows.Forms.MenuItem menuPrintExe;
		private System.Windows.Forms.PrintPreviewDialog LogPreviewDialog;
		int iCurrentPrintPage = 1;
		private System.Windows.Forms.PageSetupDialog LogSetupDialog;
		private System.Windows.Forms.MenuItem menuPageSetup;
 
		/// <summary>
		/// x receives iTop and y receives iRight, and DumpForm_Load later uses x as Left and y as
		/// Top. When both arguments are zero the fields keep their default 0, so the form opens at
		/// the screen origin.
		/// </summary>
		public DumpForm(int iTop, int iRight, int SecurityLevel)
		{


			InitializeComponent();
			// This code is for win2000 dual monitor mode
			if ( (iTop != 0) || (iRight != 0)) 
			{
				x = iTop;
				y = iRight;
			}

			m_SecurityLevel = SecurityLevel;
			CheckSecurityLevel();
		}

		/// <summary>
		/// Below level 10 the whole File menu is hidden, together with its Save Text, Save Binary
		/// and CSV items. Load Binary is not hidden itself, but it cannot be reached because its
		/// parent menu is hidden.
		/// </summary>
		private void CheckSecurityLevel()
		{
			if (m_SecurityLevel < 10)
			{
				menuItem4.Visible = false;
				menuItem5.Visible = false;
				menuItem6.Visible = false;
				menuItem8.Visible = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DumpForm));
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuPrint = new System.Windows.Forms.MenuItem();
			this.menuPrintPre = new System.Windows.Forms.MenuItem();
			this.menuPageSetup = new System.Windows.Forms.MenuItem();
			this.menuPrintExe = new System.Windows.Forms.MenuItem();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.textBox1 = new System.Windows.Forms.RichTextBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.LogPrintDialog = new System.Windows.Forms.PrintDialog();
			this.LogPrintDocument = new System.Drawing.Printing.PrintDocument();
			this.LogPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.LogSetupDialog = new System.Windows.Forms.PageSetupDialog();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem4,
																					  this.menuItem2,
																					  this.menuItem3,
																					  this.menuPrint});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Exit";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem5,
																					  this.menuItem6,
																					  this.menuItem7,
																					  this.menuItem8});
			this.menuItem4.Text = "File";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 0;
			this.menuItem5.Text = "Save Text";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "Save Binary";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "Load Binary";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.Text = "Save 1 page grid data as CSV File";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "Copy";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click_2);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "Font";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuPrint
			// 
			this.menuPrint.Index = 4;
			this.menuPrint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuPrintPre,
																					  this.menuPageSetup,
																					  this.menuPrintExe});
			this.menuPrint.Text = "Print";
			// 
			// menuPrintPre
			// 
			this.menuPrintPre.Index = 0;
			this.menuPrintPre.Text = "Preview";
			this.menuPrintPre.Click += new System.EventHandler(this.menuPrintPre_Click);
			// 
			// menuPageSetup
			// 
			this.menuPageSetup.Index = 1;
			this.menuPageSetup.Text = "Page Setup";
			this.menuPageSetup.Visible = false;
			this.menuPageSetup.Click += new System.EventHandler(this.menuPageSetup_Click);
			// 
			// menuPrintExe
			// 
			this.menuPrintExe.Index = 2;
			this.menuPrintExe.Text = "Print";
			this.menuPrintExe.Click += new System.EventHandler(this.menuPrintExe_Click);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.FileName = "temp";
			// 
			// tabControl1
			// 
			this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Right;
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(8, 0);
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(724, 488);
			this.tabControl1.TabIndex = 2;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.textBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 4);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(698, 480);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Text";
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.DetectUrls = false;
			this.textBox1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(697, 478);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			this.textBox1.WordWrap = false;
			// 
			// LogPrintDialog
			// 
			this.LogPrintDialog.Document = this.LogPrintDocument;
			// 
			// LogPrintDocument
			// 
			this.LogPrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.LogPrintDocument_PrintPage);
			// 
			// LogPreviewDialog
			// 
			this.LogPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.LogPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.LogPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.LogPreviewDialog.Document = this.LogPrintDocument;
			this.LogPreviewDialog.Enabled = true;
			this.LogPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("LogPreviewDialog.Icon")));
			this.LogPreviewDialog.Name = "LogPreviewDialog";
			this.LogPreviewDialog.Visible = false;
			// 
			// LogSetupDialog
			// 
			this.LogSetupDialog.Document = this.LogPrintDocument;
			// 
			// DumpForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(732, 488);
			this.Controls.Add(this.tabControl1);
			this.Menu = this.mainMenu1;
			this.Name = "DumpForm";
			this.Text = "Data Dump";
			this.Load += new System.EventHandler(this.DumpForm_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces the text box content and Adata with a dump of the low 16 bits of each value,
		/// high byte first. The upper 16 bits are dropped.
		/// </summary>
		public void ShowDump256(uint[] uiBuffer)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";
			textBox1.Text = "";

			iMax = uiBuffer.Length;
			Adata.Clear();
			Adata.Capacity = iMax;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				// Because >> binds tighter than &, the mask on the next line is still 0xFF. For
				// example, 0x1234 gives bytes 12 then 34.
				btBuffer[j] = (byte)((uiBuffer[i]& 0xFF00) >>8);
				btBuffer[j+1] = (byte)((uiBuffer[i]& 0x00FF >>0));
				j += 2;
				Adata.Add((byte)((uiBuffer[i]& 0xFF00) >>8));
				Adata.Add((byte)((uiBuffer[i]& 0x00FF >>0)));
			}
			// Only complete 16-byte rows reach the text box. For example, 9 values make 18 bytes,
			// giving one row, and the last 2 bytes are never shown. An empty array gives an upper
			// bound of -1, so the text stays empty.
			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				uint tmp;
				ulong rowOffset;
				if (i % 16 == 0)
				{
					// The offset counts bytes, rows times 16, so the third row is labeled 000020h.
					rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					// Passes the inclusive byte range of the row that just finished.
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					textBox1.Text += sBufferStr;
					textBox1.Text += "\r\n";
					sBufferStr="";
				}
			}
		}

		/// <summary>
		/// Same layout as ShowDump256, but the low byte comes first. For example, 0x1234 shows as
		/// 34 12, and Adata receives the bytes in that order.
		/// </summary>
		public void ShowDump256R(uint[] uiBuffer)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";
			textBox1.Text = "";

			iMax = uiBuffer.Length;
			Adata.Clear();
			Adata.Capacity = iMax;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				btBuffer[j] = (byte)((uiBuffer[i]& 0x00FF));
				btBuffer[j+1] = (byte)((uiBuffer[i]& 0xFF00) >>8);
				j += 2;
				Adata.Add((byte)((uiBuffer[i]& 0x00FF)));
				Adata.Add((byte)((uiBuffer[i]& 0xFF00) >>8));
			}
			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				uint tmp;
				ulong rowOffset;
				if (i % 16 == 0)
				{
					rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					textBox1.Text += sBufferStr;
					textBox1.Text += "\r\n";
					sBufferStr="";
				}
			}
		}

		/// <summary>
		/// Writes the low-byte-first dump to a file in the application startup folder and
		/// overwrites any existing file. Adata and the text box are left unchanged.
		/// </summary>
		public void SaveDump256R(uint[] uiBuffer, string strFileNm)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";

			uint tmp;
			ulong rowOffset;
			string curpath = System.Windows.Forms.Application.StartupPath;
			// The file name is joined to the startup path with a backslash and is not checked, so
			// a name that contains folders is resolved below that path.
			curpath = curpath + @"\" + strFileNm;
			StreamWriter sw = new StreamWriter(curpath, false);

			iMax = uiBuffer.Length;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				btBuffer[j] = (byte)((uiBuffer[i]& 0x00FF));
				btBuffer[j+1] = (byte)((uiBuffer[i]& 0xFF00) >>8);
				j += 2;
			}
			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				if (i % 16 == 0)
				{
					rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					sw.WriteLine(sBufferStr);
					sBufferStr="";
				}
			}
			sw.Close();
		}

		/// <summary>
		/// File counterpart of ShowDump256, high byte first. Only complete 16-byte rows are
		/// written.
		/// </summary>
		public void SaveDump256(uint[] uiBuffer, string strFileNm)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";

			uint tmp;
			ulong rowOffset;
			string curpath = System.Windows.Forms.Application.StartupPath;
			curpath = curpath + @"\" + strFileNm;
			StreamWriter sw = new StreamWriter(curpath, false);

			iMax = uiBuffer.Length;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				btBuffer[j] = (byte)((uiBuffer[i]& 0xFF00) >>8);
				btBuffer[j+1] = (byte)((uiBuffer[i]& 0x00FF >>0));
				j += 2;
			}
			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				if (i % 16 == 0)
				{
					rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					sw.WriteLine(sBufferStr);
					sBufferStr="";
				}
			}
			sw.Close();
		}

		/// <summary>
		/// Dumps the bytes as they are into the text box. Adata is not touched, and a trailing
		/// partial row is not shown.
		/// </summary>
		public void ShowDump512(byte[] btBuffer)
		{
			int iMax, i;
			int iRows =0;
			string sBufferStr="";
			textBox1.Text = "";

			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i ++)
			{
				uint tmp;
				if (i % 16 == 0)
				{
					ulong rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					textBox1.Text += sBufferStr;
					textBox1.Text += "\r\n";
					sBufferStr="";
				}
			}
		}

		/// <summary>
		/// Builds the ASCII column for buffer[st..ed], both ends included. Bytes 0x20 to 0x7E
		/// appear as characters and every other byte appears as a dot, so 41 00 7F gives "A..".
		/// </summary>
		public string GetASCIIStr(byte[] buffer, int st, int ed)
		{
			int i;
			string sTmp = "";
			for (i = st; i <= ed; i ++)
			{
				if ((buffer[i] >= 0x20) && (buffer[i] <= 0x7E))
					sTmp += Convert.ToChar(buffer[i]);
				else
					sTmp += ".";
			}
			return sTmp;
		}

		/// <summary>
		/// Applies the position stored by the constructor once the form is loaded.
		/// </summary>
		private void DumpForm_Load(object sender, System.EventArgs e)
		{
			this.Left = x;
			this.Top = y;
		}


		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Returns a high-byte-first dump with iIndent spaces before each row. Only complete rows
		/// are appended.
		/// </summary>
		public StringBuilder GetDump256(uint[] uiBuffer, int iIndent)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";
			StringBuilder tmpStringBuilder = new StringBuilder();

			iMax = uiBuffer.Length;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				btBuffer[j] = (byte)((uiBuffer[i]& 0xFF00) >>8);
				btBuffer[j+1] = (byte)((uiBuffer[i]& 0x00FF >>0));
				j += 2;
			}

			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				uint tmp;
				ulong rowOffset;

				if (i % 16 == 0)
				{
					for (int iCount=0; iCount<iIndent; iCount++)	{	sBufferStr += " ";	}
					rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					tmpStringBuilder.Append(sBufferStr + "\r\n");
					sBufferStr="";
				}
			}
			return tmpStringBuilder;
		}

		/// <summary>
		/// Returns the low-byte-first dump as a string, built row by row with the same layout as
		/// ShowDump256R.
		/// </summary>
		public string GetDump256R(uint[] uiBuffer)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";
			string buf = "";

			iMax = uiBuffer.Length;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				btBuffer[j] = (byte)((uiBuffer[i]& 0x00FF));
				btBuffer[j+1] = (byte)((uiBuffer[i]& 0xFF00) >>8);
				j += 2;
			}

			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				uint tmp;
				ulong rowOffset;
				if (i % 16 == 0)
				{
					rowOffset = ((ulong)iRows<<4);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					buf += sBufferStr;
					buf += "\r\n";
					sBufferStr="";
				}
			}
			return buf;
		}

		/// <summary>
		/// Dumps the bytes directly into a StringBuilder, with iIndent spaces before each row.
		/// </summary>
		public string GetDump512(byte[] btBuffer, int iIndent)
		{
			StringBuilder tmp;
			int iMax, i;
			int iRows =0;
			

			tmp = new StringBuilder();
			string sBufferStr="";

			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i ++)
			{
				uint tmp1;
				if (i % 16 == 0)
				{	
					for (int iCount=0; iCount<iIndent; iCount++)
						tmp.Append(" ");

					ulong rowOffset = ((ulong)iRows<<4);
					tmp.Append(rowOffset.ToString("X6"));
					tmp.Append("h : ");
					iRows++;
				}
				tmp1 = btBuffer[i];
				tmp.Append(tmp1.ToString("X2"));
				tmp.Append(" ");
				if ((i+1) % 16 == 0)
				{
					tmp.Append("  ");
					tmp.Append(GetASCIIStr(btBuffer, i-15, i));
					tmp.Append("\r\n");
				}
			}
			// Closes a partial last row without an ASCII column. For example, 20 bytes end the
			// loop with i at 20, so the second row holds 4 bytes and is ended with two spaces and
			// a line break.
			if ((i % 16) != 0)
			{
				tmp.Append("  \r\n");
			}

			sBufferStr = tmp.ToString();
			return sBufferStr;
		}

		/// <summary>
		/// Lays out the words 10 per line (20 bytes). Each line is labeled with the decimal index
		/// of its first word, and ShowASCII controls whether the ASCII column is added.
		/// </summary>
		public StringBuilder GetDumpIndentifyWORD(UInt16[] usBuffer, int iIndent, Boolean ShowASCII)
		{
			int iMax, i, j;
			int iRows =0;
			string sBufferStr = "";
			StringBuilder tmpStringBuilder = new StringBuilder();

			iMax = usBuffer.Length;
			byte[] btBuffer = new byte[iMax*2];
			j = 0;
			for (i = 0; i < iMax; i++)
			{
				btBuffer[j] = (byte)((usBuffer[i]& 0xFF00) >>8);
				btBuffer[j+1] = (byte)((usBuffer[i]& 0x00FF >>0));
				j += 2;
			}

			iMax = btBuffer.GetUpperBound(0);
			for (i = 0; i <= iMax; i++)
			{
				uint tmp;

				// The label is iIndent plus one spaces followed by the word index, so the second
				// line reads 000010.
				if (i % (20) == 0)
				{
					for (int iCount=0; iCount<iIndent; iCount++)	{	sBufferStr += " ";	}

					sBufferStr += " ";
					sBufferStr += (iRows*10).ToString("D6");
					sBufferStr += " : ";
					iRows++;
				}
				tmp = btBuffer[i];
				sBufferStr += tmp.ToString("X2");

				// A space after every odd byte index groups the bytes into four-digit words. For
				// example, bytes 12 34 56 78 print as 1234 5678.
				if ((i % 2) == 1)
				{	sBufferStr += " ";}

				if (i % 20 == 19)
				{

					if (ShowASCII)
					{
						sBufferStr += "  ";
						sBufferStr += GetASCIIStr(btBuffer, i-19, i);
					}

					// The finished line is trimmed at both ends before it is appended.
					tmpStringBuilder.Append(sBufferStr.Trim());
					tmpStringBuilder.Append("\r\n");

					sBufferStr="";
				}

				// With 512 bytes, 25 full lines cover bytes 0 to 499. The 12 bytes from 500 to 511
				// are completed here, padded and followed by their ASCII column whether or not
				// ShowASCII is set. Other partial last lines are not emitted.
				if (i == 511)
				{
					sBufferStr += "                      ";
					sBufferStr += GetASCIIStr(btBuffer, i-11, i);
					tmpStringBuilder.Append(sBufferStr.Trim());
					tmpStringBuilder.Append("\r\n");
				}
			}
			return tmpStringBuilder;
		}


		/// <summary>
		/// Dumps uilen bytes starting at index uistart. A row header appears only where the
		/// absolute index is a multiple of 16.
		/// </summary>
		public string GetDump512(byte[] btBuffer, UInt32 uistart, UInt32 uilen)
		{
			int iMax;
			int i;
			int iRows =0;
			string sBufferStr="";
			string buf = "";

			iMax = btBuffer.GetUpperBound(0);
			for (i = (int)uistart; i <= iMax; i++)
			{
				uint tmp1;
				// Stops after the last requested byte, before the end of the array is reached.
				if (i > (uistart+uilen-1))	{	break;	}
				if (i % 16 == 0)
				{	
					// The offset is the number of rows so far times 16, plus uistart. For example,
					// start 32 and length 40 give rows labeled 000020h, 000030h and 000040h, and
					// the last of these holds 8 bytes.
					ulong rowOffset = ((ulong)(iRows<<4)+uistart);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp1 = btBuffer[i];
				sBufferStr += tmp1.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					buf += sBufferStr;
					buf += "\r\n";	
					sBufferStr="";
				}
			}
			// After the loop, i is the index just past the last byte dumped. If it is not on a row
			// boundary, the partial row is flushed without ASCII, as with the 8-byte row in the
			// example above.
			if ((i % 16) != 0)
			{
				sBufferStr += "  ";
				buf += sBufferStr;
				buf += "\r\n";
				sBufferStr="";
			}
			return buf;
		}

		/// <summary>
		/// Same as the previous overload, with iIndent spaces before each row header.
		/// </summary>
		public string GetDump512(byte[] btBuffer, UInt32 uistart, UInt32 uilen, int iIndent)
		{
			int iMax;
			int i;
			int iRows =0;
			string sBufferStr="";
			string buf = "";

			iMax = btBuffer.GetUpperBound(0);
			for (i = (int)uistart; i <= iMax; i++)
			{
				uint tmp1;
				if (i > (uistart+uilen-1))	{	break;	}
				if (i % 16 == 0)
				{	
					for (int iCount=0; iCount<iIndent; iCount++)
						sBufferStr += " ";
					ulong rowOffset = ((ulong)(iRows<<4)+uistart);
					sBufferStr += rowOffset.ToString("X6");
					sBufferStr += "h : ";
					iRows++;
				}
				tmp1 = btBuffer[i];
				sBufferStr += tmp1.ToString("X2");
				sBufferStr += " ";
				if ((i+1) % 16 == 0)
				{
					sBufferStr += "  ";
					sBufferStr += GetASCIIStr(btBuffer, i-15, i);
					buf += sBufferStr;
					buf += "\r\n";	
					sBufferStr="";
				}
			}
			if ((i % 16) != 0)
			{
				sBufferStr += "  ";
				buf += sBufferStr;
				buf += "\r\n";
				sBufferStr="";
			}
			return buf;
		}

		/// <summary>
		/// Dumps a range of a buffer that must hold at least 512 bytes. Row offsets start at 0 for
		/// uiStart rather than at the absolute index.
		/// </summary>
		public string GetDump(byte[] btBuffer, UInt32 uiStart, UInt32 uiLen)
		{
			int iMax;
			int i;
			int iRows =0;
			string sTmp="";
			UInt32 uiTmp;
			ulong rowOffset;
			string buf = "";

			uiTmp = (UInt32)btBuffer.GetUpperBound(0);
			// A buffer shorter than 512 bytes returns the text "Command Fail" instead of a dump.
			// An empty array would also give an upper bound of 0xffffffff once cast to unsigned.
			if (btBuffer.Length < 512 || uiTmp == 0xffffffff)
			{
				buf = "Command Fail";
				return buf;
			}
			// The length is clamped to the buffer end, e.g. a 512-byte buffer with start 500 and
			// length 20 gives length 12, covering bytes 500..511.
			if (uiStart > uiTmp)
				uiLen = 0;
			else if (uiStart+uiLen > uiTmp + 1)
				uiLen = uiTmp + 1 - uiStart;
			for (i = 0; i < uiLen; i++)
			{
				iMax = (int)(uiStart + i);
				if (i % 16 == 0)
				{	
					rowOffset = ((ulong)iRows<<4);
					sTmp += rowOffset.ToString("X6");
					sTmp += "h : ";
					iRows++;
				}
				uiTmp = btBuffer[iMax];
				sTmp += uiTmp.ToString("X2");
				sTmp += " ";
				if ((i+1) % 16 == 0)
				{
					sTmp += "  ";
					// The ASCII column uses absolute indexes, ending at the byte just written.
					sTmp += GetASCIIStr(btBuffer, iMax-15, iMax);
					buf += sTmp;
					buf += "\r\n";
					sTmp="";
				}
			}
			// A partial last row is padded with three spaces for each missing byte so that its
			// ASCII column lines up. For example, a length of 20 leaves 4 bytes in the last row
			// and adds 36 spaces.
			if ((uiLen % 16) != 0)
			{
				for (i=0; i < (16-(uiLen % 16)); i++)
				    sTmp += "   ";
				sTmp += "  ";
				sTmp += GetASCIIStr(btBuffer, (int)(uiStart + uiLen - (uiLen % 16)), (int)(uiStart+uiLen-1));
				buf += sTmp;
				buf += "\r\n";
				sTmp="";
			}

			return buf;
		}

		/// <summary>
		/// Concatenates two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF". Both null
		/// and empty input give "".
		/// </summary>
		public string BytesToString(byte[] btBuffer)
		{
			string retVal;
			if (btBuffer == null)	{return ""; }
			if (btBuffer.Length == 0)	{return ""; }
            retVal = "";
			for (int i = 0; i < btBuffer.Length; i ++)
			{
				retVal += btBuffer[i].ToString("X2");
			}
			return retVal;
		}

		/// <summary>
		/// Reads pairs of hex digits. An odd last character is ignored, so "ABC" gives the single
		/// byte 0xAB. A pair that is not hex makes Convert.ToByte throw a FormatException.
		/// </summary>
		public byte[] StringToBytes(string sData)
		{
			if (sData == null)	{return (new byte[0]); }
			if (sData.Length == 0)	{return (new byte[0]); }

			char[] cData = sData.ToCharArray();
			string sTempData = "";
			byte[] btRetData = new byte[cData.Length/2];

			for (int i = 0; i < btRetData.Length; i ++)
			{
				sTempData  = cData[i*2].ToString();
				sTempData += cData[i*2+1].ToString();
				btRetData[i] = Convert.ToByte(sTempData, 16);
			}
			return btRetData;
		}
		
		/// <summary>
		/// Dumps the bytes into a StringBuilder and marks every 512 bytes as a page. Row offsets
		/// keep counting across pages, so page 2 starts at 000200h.
		/// </summary>
		public StringBuilder GetDumpFast512(byte[] btBuffer)
		{
			int iMax, i;
			int iRows =0;
			int iPageNum = 1;
			StringBuilder tmpStringBuilder = new StringBuilder();


			iMax = btBuffer.GetUpperBound(0);
			// The first page marker is written only when the upper bound is greater than 512,
			// which means the buffer holds at least 514 bytes.
			if (iMax > 512)
				tmpStringBuilder.Append(" << Page : " + iPageNum.ToString() + "  >>\r\n");
			for (i = 0; i <= iMax; i ++)
			{
				uint tmp;
				ulong rowOffset;
				if (i % 16 == 0)
				{
					rowOffset = ((ulong)iRows<<4);
					tmpStringBuilder.Append(rowOffset.ToString("X6"));
					tmpStringBuilder.Append("h : ");
					iRows++;
				}
				tmp = btBuffer[i];
				tmpStringBuilder.Append(tmp.ToString("X2"));
				tmpStringBuilder.Append(" ");
				if ((i+1) % 16 == 0)
				{
					tmpStringBuilder.Append("  ");
					tmpStringBuilder.Append(GetASCIIStr(btBuffer, i-15, i));
					tmpStringBuilder.Append("\r\n");
				}
				// After each 512th byte the page number is raised, and the next marker is written
				// only if more bytes follow. For example, a 1024-byte buffer gets "Page : 2" after
				// byte 511 and only a blank line after byte 1023.
				if ((i+1)%512 == 0)
				{
					iPageNum++;
					if (i < iMax)
						tmpStringBuilder.Append(" << Page : " + iPageNum.ToString() + "  >>");
					tmpStringBuilder.Append("\r\n");
				}
			}
			if ((i % 16) != 0)
			{
				tmpStringBuilder.Append("  ");
			}
			return tmpStringBuilder;
		}

		/// <summary>
		/// Sets the text. When the installed Windows UI language is Japanese (JPN), it also
		/// switches the text box to a 9-point Japanese font, replacing the default Courier New.
		/// </summary>
		public void SetTextBox(string str)
		{
			textBox1.Text = str;
			string currentCulture = CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName;
			if (currentCulture == "JPN")
			{
				Font tmpFont = new Font("ＭＳ ゴシック", 9);
				textBox1.Font = tmpFont;
			}
			
		}

		/// <summary>
		/// Same as the string overload. The builder is only read, never reassigned.
		/// </summary>
		public void SetTextBox(ref StringBuilder str)
		{
			textBox1.Text = str.ToString();
			string currentCulture = CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName;
			if (currentCulture == "JPN")
			{
				Font tmpFont = new Font("ＭＳ ゴシック", 9);
				textBox1.Font = tmpFont;
			}
		}
		
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The dialog is seeded with the current font. Cancelling leaves that font in the dialog,
		/// so the text box keeps its font.
		/// </summary>
		private void menuItem3_Click(object sender, System.EventArgs e)
		{		
			fontDialog1.Font = textBox1.Font;
			fontDialog1.ShowDialog();
			textBox1.Font = fontDialog1.Font;
		}

		/// <summary>
		/// Copies the whole text to the clipboard. The selection stays on all the text afterwards.
		/// </summary>
		private void menuItem2_Click_2(object sender, System.EventArgs e)
		{
			textBox1.SelectAll();
			textBox1.Copy();
		}
		/// <summary>
		/// Returns 1 when the string is empty or longer than ilength, 2 when it holds a character
		/// that is not hex, and 0 otherwise. Upper-casing makes the check case-insensitive, so "1a"
		/// with ilength 2 returns 0.
		/// </summary>
		public int CheckStringSuuti(string stemp, int ilength)
		{
			if (stemp.Length > ilength)	return 1;	//Error: Input data length
			if (stemp.Length == 0)		return 1;	//Error: Input data length
			stemp = stemp.ToUpper();
			for (int i=0; i < stemp.Length; i++)
			{
				char	chtemp;
				chtemp = Convert.ToChar(stemp.Substring(i, 1));
				if ((chtemp < 'A') || (chtemp > 'F'))
				{
					if ((chtemp < '0') || (chtemp > '9'))
						return 2; //Error: not hex data
				}
			}
			return 0;  // OK
		}

		/// <summary>
		/// Writes Adata to a chosen file as raw bytes, with no header, replacing any existing file.
		/// Cancelling the dialog leaves nothing written.
		/// </summary>
		private void BinaryASave()
		{
			// Save AData
			saveFileDialog1.FileName = "temp";
			saveFileDialog1.Filter = "DUMP files (*.DMP)|*.dmp|All files (*.*)|*.*";
			saveFileDialog1.InitialDirectory = NorteVex.GUI.Form1.FileFolderNames.TextLogFolder;
			saveFileDialog1.FilterIndex = 1;
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)	{	return;	}
			saveFileDialog1.RestoreDirectory = true;
			string sFileAName = saveFileDialog1.FileName;
			if (sFileAName == "" | sFileAName == null)	{	return;	}
			FileStream Abin = new FileStream(sFileAName, FileMode.Create, FileAccess.Write);
			byte[] ATemp = new byte[Adata.Count];
			for (int i=0; i<Adata.Count; i++)
				ATemp[i] = (byte)Adata[i];
			Abin.Write(ATemp,0,ATemp.GetUpperBound(0)+1);
			Abin.Close();
		}

		/// <summary>
		/// Uses a new local dialog rather than the form's field. After a confirmed choice of an
		/// existing file, Adata is cleared and refilled with the file's whole content.
		/// </summary>
		private void BinaryALoad()
		{
			// Load AData
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = NorteVex.GUI.Form1.FileFolderNames.TextLogFolder;
			openFileDialog1.Filter = "DUMP files (*.DMP)|*.dmp|All files (*.*)|*.*";
			openFileDialog1.FilterIndex = 1 ;
			openFileDialog1.RestoreDirectory = true ;

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string dumpFilePath = openFileDialog1.FileName;
				if (File.Exists(dumpFilePath))
				{
					FileStream Abin = new FileStream(dumpFilePath, FileMode.Open, FileAccess.Read);
					Adata.Clear();
					byte[] ATemp = new byte[(int)Abin.Length];
					Abin.Read(ATemp, 0, (int)Abin.Length);
					Abin.Close();
					// Boxes each byte read so that BinaryASave and ADATA users get byte elements
					// back.
					Adata.AddRange((ICollection)ATemp); 
				}
			}

		}

		private void butSave_Click(object sender, System.EventArgs e)
		{
			BinaryASave();
		}

		private void butLoad_Click(object sender, System.EventArgs e)
		{
			BinaryALoad();
		}

		private void CSVSave1page()
		{
			saveFileDialog1.FileName = "temp";
			saveFileDialog1.Filter = "TAB files (*.tab)|*.tab|txt files (*.txt)|*.txt|Log files (*.log)|*.*|All files (*.*)|*.*";
			saveFileDialog1.InitialDirectory = NorteVex.GUI.Form1.FileFolderNames.TextLogFolder;
			saveFileDialog1.FilterIndex = 1;
			saveFileDialog1.ShowDialog();
			string sFilePath = saveFileDialog1.FileName;
			if (sFilePath == "")	{	return;	}
		}

		private void CSVLoad1Page()
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;	
			openFileDialog1.InitialDirectory = System.Windows.Forms.Application.StartupPath;
			openFileDialog1.InitialDirectory = NorteVex.GUI.Form1.FileFolderNames.TextLogFolder;
			openFileDialog1.Filter = "TAB files (*.tab)|*.tab|All files (*.*)|*.*|Text files (*.txt)|*.txt|Script files (*.sct)|*.sct";
			openFileDialog1.FilterIndex = 1 ;
			openFileDialog1.RestoreDirectory = true ;

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				string dumpFilePath = openFileDialog1.FileName;
				if (File.Exists(dumpFilePath))
				{
				}
			}
			Adata.Clear();
		}

		/// <summary>
		/// Fills a list with the values 10 to 55 in steps of 5. It shows the count and the entry at
		/// index 5 (35), then each entry with its hex form, for example 55 as 37.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			ArrayList	al = new	ArrayList();
			int	i;
			al.Add(10);
			al.Add(15);
			al.Add(20);
			al.Add(25);
			al.Add(30);
			al.Add(35);
			al.Add(40);
			al.Add(45);
			al.Add(50);
			al.Add(55);
			MessageBox.Show("AL.Count:" + al.Count.ToString() + " AL.(5):" + al[5]);
			for (i=0; i<al.Count; i++)
			{
				MessageBox.Show("[" + i.ToString() + "] :" + al[i] + "(HEX:" + ((int)al[i]).ToString("X") + ")");
			}
		}

		/// <summary>
		/// Saves the text box content as plain text. Cancelling or an empty file name leaves
		/// nothing written.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.FileName = "temp";
			saveFileDialog1.Filter = "txt files (*.txt)|*.txt|Log files (*.log)|*.*|All files (*.*)|*.*";
			saveFileDialog1.InitialDirectory = NorteVex.GUI.Form1.FileFolderNames.TextLogFolder;
			saveFileDialog1.FilterIndex = 1;
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)	{	return;	}
			string sFilePath = saveFileDialog1.FileName;
			if (sFilePath == "" | sFilePath == null)	{	return;	}
			textBox1.SaveFile(sFilePath, RichTextBoxStreamType.PlainText);
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			BinaryASave();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			BinaryALoad();
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			CSVSave1page();
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{	}

		/// <summary>
		/// Keys that match the negated character class are marked handled, so the text box never
		/// receives them.
		/// </summary>
		private void txtPattern_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Input only backspace, 0-9, A-F, a-f.
			Regex reg = new Regex("[^\u00080-9A-Fa-f]");
			if (reg.IsMatch(e.KeyChar.ToString()))
			{
				e.Handled=true;	// Cancel
			}
		}
		
		/// <summary>
		/// The page range defaults to page 1. The text is copied with CR/LF and lone CR turned into
		/// LF, because PrintPage ends lines only at LF.
		/// </summary>
		private void menuPrintExe_Click(object sender, System.EventArgs e)
		{
			bPreview = false;
			LogPrintDialog.AllowSomePages = true;
			LogPrintDialog.PrintToFile = false;
			LogPrintDialog.PrinterSettings.FromPage = 1; 
			LogPrintDialog.PrinterSettings.ToPage = 1;
			sPrintString = textBox1.Text;
			sPrintString = sPrintString.Replace("\r\n", "\n");
			sPrintString = sPrintString.Replace("\r", "\n");
			if (LogPrintDialog.ShowDialog() == DialogResult.OK)
			{
				LogPrintDialog.PrinterSettings = new System.Drawing.Printing.PrinterSettings();
				LogPrintDialog.Document = LogPrintDocument;
				LogPrintDocument.Print();
			}
		}


		/// <summary>
		/// State shared by the print handlers. PrintPage advances iPrintPosition and
		/// iCurrentPrintPage from one page to the next and resets both when a job ends.
		/// </summary>
		string sPrintString;
		int iPrintPosition = 0;
		bool bPreview;

		/// <summary>
		/// Called once per printed or previewed page. It continues from iPrintPosition, lays out as
		/// many lines as fit, and sets HasMorePages. A preview always prints every page.
		/// </summary>
		private void LogPrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			if (bPreview) e.PageSettings.PrinterSettings.PrintRange = PrintRange.AllPages;

			int i, j, k;
			string strPrn;
			// Drawing starts at half the left and top margins.
			j = e.MarginBounds.Left/2; 
			k = e.MarginBounds.Top/2; 

			// Lower limit for lines, from half the vertical space outside the margins plus the
			// margin height. For example, a page 1100 high with margins 900 high gives 1000.
			i = ((e.PageBounds.Height - e.MarginBounds.Height)/2) + e.MarginBounds.Height;
			while (true)
			{
				for (; (k+textBox1.Font.GetHeight(e.Graphics) < i) && (iPrintPosition < sPrintString.Length);)
				{
					strPrn = "";

					while (true)
					{
						// A line ends at LF, which is consumed, or at the end of the text.
						if ((iPrintPosition >= sPrintString.Length) || sPrintString[iPrintPosition] == 0x0a)	{iPrintPosition++;break;}
						strPrn += sPrintString[iPrintPosition];
						
						if (e.Graphics.MeasureString(strPrn, textBox1.Font).Width > e.MarginBounds.Width)
						{
							// over width! cut 1 char
							strPrn = strPrn.Substring(0, strPrn.Length-1);
							// iPrintPosition is not advanced here, so the character that
							// overflowed the width starts the next line.
							break;
						}
						iPrintPosition++;
					}
					// In a page range, lines are drawn only from FromPage on; earlier lines are
					// laid out but not drawn. All pages are always drawn.
					if ((e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages) &&
						(iCurrentPrintPage >= e.PageSettings.PrinterSettings.FromPage))
					e.Graphics.DrawString(strPrn, textBox1.Font, Brushes.Black, j, k);
					else if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.AllPages)
					e.Graphics.DrawString(strPrn, textBox1.Font, Brushes.Black, j, k);

					k += (int)textBox1.Font.GetHeight(e.Graphics);
				}

				// Pages before FromPage reuse the same sheet. For FromPage 3, pages 1 and 2 are
				// laid out undrawn in this loop, and page 3 is the first one drawn.
				if ((e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages) &&
					(e.PageSettings.PrinterSettings.FromPage > iCurrentPrintPage))
				{
					// skip pages before the first requested page
					iCurrentPrintPage++;
					k = e.MarginBounds.Top/2;
				}
				else
				{
					break;
				}
			}

			// Once all the text is printed, the job ends and the state is reset for the next print
			// or preview.
			if (iPrintPosition >= sPrintString.Length)
			{
				e.HasMorePages = false;
				iPrintPosition = 0;
				iCurrentPrintPage = 1;
				return;
			}
			// A page range also ends once the current page reaches ToPage.
			if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
			{
				if (e.PageSettings.PrinterSettings.ToPage <= iCurrentPrintPage)
				{
					e.HasMorePages = false;
					iPrintPosition = 0;
					iCurrentPrintPage = 1;
					return;
				}
			}


			e.HasMorePages = true;
			iCurrentPrintPage++;
		}

		/// <summary>
		/// Prepares the text as for printing and shows the preview. Any exception from the preview
		/// is reported to the user as no printers being installed.
		/// </summary>
		private void menuPrintPre_Click(object sender, System.EventArgs e)
		{
			sPrintString = textBox1.Text;
			bPreview = true;
			sPrintString = sPrintString.Replace("\r\n", "\n");
			sPrintString = sPrintString.Replace("\r", "\n");
			try
			{
				LogPreviewDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				Console.WriteLine("print pre fail : " + ex.Message);
				MessageBox.Show("No printers installed.");
			}
		}

		/// <summary>
		/// Reached only through a hidden menu item. After OK, each margin is multiplied by 2.54 and
		/// truncated, so 100 becomes 254.
		/// </summary>
		private void menuPageSetup_Click(object sender, System.EventArgs e)
		{
			if (LogSetupDialog.ShowDialog() == DialogResult.OK)
			{
				int iTemp = 0;

				iTemp = (int)(LogPrintDocument.DefaultPageSettings.Margins.Left * 2.54);
				LogPrintDocument.DefaultPageSettings.Margins.Left = iTemp;

				iTemp = (int)(LogPrintDocument.DefaultPageSettings.Margins.Right * 2.54);
				LogPrintDocument.DefaultPageSettings.Margins.Right = iTemp;

				iTemp = (int)(LogPrintDocument.DefaultPageSettings.Margins.Top * 2.54);
				LogPrintDocument.DefaultPageSettings.Margins.Top = iTemp;

				iTemp = (int)(LogPrintDocument.DefaultPageSettings.Margins.Bottom * 2.54);
				LogPrintDocument.DefaultPageSettings.Margins.Bottom = iTemp;
			}
		}

	}
}
