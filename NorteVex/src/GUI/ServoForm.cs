using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using NorteVex.Common;
using NorteVex.GUI;
using SelviNor;

namespace Servo_Analyzer
{
	/// <summary>
	/// Servo window of the utility form: measures the servo of one head and cylinder of the
	/// port's drive through the drive's utility (ATAUtility or SCSIUtility): the servo check log
	/// (RRO, NRRO, stability, disk shift) and, where the drive gives them, the raw PES samples,
	/// drawn as a trace.
	/// </summary>
	public class ServoForm : System.Windows.Forms.Form
	{
		private HDDUtility m_Utility;
		private ArrayList m_alRaw = new ArrayList();

		private System.Windows.Forms.Label labHead;
		private System.Windows.Forms.TextBox txtHead;
		private System.Windows.Forms.Label labCyl;
		private System.Windows.Forms.TextBox txtCyl;
		private System.Windows.Forms.Label labSample;
		private System.Windows.Forms.TextBox txtSample;
		private System.Windows.Forms.ComboBox cmbMode;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.Button btnRawData;
		private System.Windows.Forms.Panel pnlPES;
		private System.Windows.Forms.TextBox txtLog;

		public ServoForm()
		{
			InitializeComponent();
		}

		public ServoForm(NorteVexDirectIO.DirectIO diScan, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, int SecurityLevel)
			: this()
		{
			m_Utility = new ATAUtility(diScan, ptAtaIO, Hdd_info);
			SetDrive(Hdd_info, SecurityLevel);
		}

		public ServoForm(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info, int SecurityLevel)
			: this()
		{
			m_Utility = new SCSIUtility(aiTest, piSCSI, Hdd_info);
			SetDrive(Hdd_info, SecurityLevel);
		}

		private void SetDrive(HDDInfoStruct Hdd_info, int SecurityLevel)
		{
			m_Utility.SecurityLevel = SecurityLevel;
			this.Text = "Servo Analyzer - " + Hdd_info.ModelName + " " + Hdd_info.SerialNo;
			uint uiNumOfSector = 0;
			uint uiRPM = 0;
			m_Utility.GetServoParameter(ref uiNumOfSector, ref uiRPM);
			if (uiRPM != 0)
			{
				txtLog.Text = "RPM : " + uiRPM + "\r\nServo sectors : " + uiNumOfSector + "\r\n";
			}
		}

		private void InitializeComponent()
		{
			this.labHead = new System.Windows.Forms.Label();
			this.txtHead = new System.Windows.Forms.TextBox();
			this.labCyl = new System.Windows.Forms.Label();
			this.txtCyl = new System.Windows.Forms.TextBox();
			this.labSample = new System.Windows.Forms.Label();
			this.txtSample = new System.Windows.Forms.TextBox();
			this.cmbMode = new System.Windows.Forms.ComboBox();
			this.btnCheck = new System.Windows.Forms.Button();
			this.btnRawData = new System.Windows.Forms.Button();
			this.pnlPES = new System.Windows.Forms.Panel();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.labHead.Location = new System.Drawing.Point(8, 12);
			this.labHead.Size = new System.Drawing.Size(60, 16);
			this.labHead.Text = "Head(H)";
			this.txtHead.Location = new System.Drawing.Point(70, 9);
			this.txtHead.Size = new System.Drawing.Size(40, 20);
			this.txtHead.Text = "0";
			this.labCyl.Location = new System.Drawing.Point(120, 12);
			this.labCyl.Size = new System.Drawing.Size(50, 16);
			this.labCyl.Text = "Cyl(H)";
			this.txtCyl.Location = new System.Drawing.Point(170, 9);
			this.txtCyl.Size = new System.Drawing.Size(60, 20);
			this.txtCyl.Text = "0";
			this.labSample.Location = new System.Drawing.Point(240, 12);
			this.labSample.Size = new System.Drawing.Size(60, 16);
			this.labSample.Text = "Samples";
			this.txtSample.Location = new System.Drawing.Point(300, 9);
			this.txtSample.Size = new System.Drawing.Size(50, 20);
			this.txtSample.Text = "256";
			this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMode.Items.AddRange(new object[] { "Trace On / Read Position", "Trace On", "Trace Off / Read Position", "Trace Off" });
			this.cmbMode.Location = new System.Drawing.Point(8, 36);
			this.cmbMode.Size = new System.Drawing.Size(222, 21);
			this.cmbMode.SelectedIndex = 0;
			this.btnCheck.Location = new System.Drawing.Point(240, 34);
			this.btnCheck.Size = new System.Drawing.Size(110, 25);
			this.btnCheck.Text = "Servo Check";
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			this.btnRawData.Location = new System.Drawing.Point(360, 34);
			this.btnRawData.Size = new System.Drawing.Size(110, 25);
			this.btnRawData.Text = "PES Raw Data";
			this.btnRawData.Click += new System.EventHandler(this.btnRawData_Click);
			this.pnlPES.BackColor = System.Drawing.Color.White;
			this.pnlPES.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlPES.Location = new System.Drawing.Point(8, 66);
			this.pnlPES.Size = new System.Drawing.Size(462, 160);
			this.pnlPES.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPES_Paint);
			this.txtLog.Location = new System.Drawing.Point(8, 232);
			this.txtLog.Multiline = true;
			this.txtLog.ReadOnly = true;
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtLog.Size = new System.Drawing.Size(462, 180);
			this.txtLog.Font = new System.Drawing.Font("Courier New", 9F);
			this.ClientSize = new System.Drawing.Size(478, 420);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.labHead, this.txtHead, this.labCyl, this.txtCyl,
				this.labSample, this.txtSample, this.cmbMode, this.btnCheck, this.btnRawData, this.pnlPES, this.txtLog });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ServoForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Servo Analyzer";
			this.ResumeLayout(false);
		}

		private bool GetPosition(out byte byHead, out ushort usCyl)
		{
			byHead = 0;
			usCyl = 0;
			try
			{
				byHead = Convert.ToByte(txtHead.Text, 16);
				usCyl = Convert.ToUInt16(txtCyl.Text, 16);
			}
			catch (Exception)
			{
				txtLog.Text = "Invalid head or cylinder.";
				return false;
			}
			return true;
		}

		private void btnCheck_Click(object sender, System.EventArgs e)
		{
			byte byHead;
			ushort usCyl;
			if (m_Utility == null || !GetPosition(out byHead, out usCyl))
			{
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			// The combo order is the mode order of ServoCheckLog (trace on/off, read position).
			txtLog.Text = m_Utility.ServoCheckLog(usCyl, byHead, cmbMode.SelectedIndex);
			Cursor.Current = Cursors.Default;
		}

		private void btnRawData_Click(object sender, System.EventArgs e)
		{
			byte byHead;
			ushort usCyl;
			uint uiNumOfSmp;
			if (m_Utility == null || !GetPosition(out byHead, out usCyl) || !uint.TryParse(txtSample.Text, out uiNumOfSmp))
			{
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			ArrayList alRaw = m_Utility.GetServoRawData(byHead, usCyl, uiNumOfSmp);
			m_alRaw = (alRaw != null) ? alRaw : new ArrayList();
			Cursor.Current = Cursors.Default;
			// The list holds PES and position pairs; the PES values are the even entries.
			int iSamples = m_alRaw.Count / 2;
			if (iSamples == 0)
			{
				txtLog.Text = "No PES data from this drive.";
			}
			else
			{
				double dSum = 0, dSq = 0;
				for (int i = 0; i < iSamples; i++)
				{
					double d = (short)Convert.ToUInt16(m_alRaw[i * 2]);
					dSum += d;
					dSq += d * d;
				}
				double dAve = dSum / iSamples;
				txtLog.Text = "Head " + byHead.ToString("X") + "  Cyl " + usCyl.ToString("X") + "\r\nSamples : " + iSamples
					+ "\r\nPES average : " + dAve.ToString("0.00")
					+ "\r\nPES sigma   : " + Math.Sqrt(Math.Max(0, dSq / iSamples - dAve * dAve)).ToString("0.00") + "\r\n";
			}
			pnlPES.Invalidate();
		}

		private void pnlPES_Paint(object sender, PaintEventArgs e)
		{
			int iSamples = m_alRaw.Count / 2;
			int h = pnlPES.ClientSize.Height;
			int w = pnlPES.ClientSize.Width;
			e.Graphics.DrawLine(Pens.Gray, 0, h / 2, w, h / 2);
			if (iSamples < 2)
			{
				return;
			}
			PointF[] pts = new PointF[iSamples];
			for (int i = 0; i < iSamples; i++)
			{
				short pes = (short)Convert.ToUInt16(m_alRaw[i * 2]);
				pts[i] = new PointF((float)i * (w - 1) / (iSamples - 1), h / 2 - pes * (h / 2f) / 32768f);
			}
			e.Graphics.DrawLines(Pens.Blue, pts);
		}
	}
}
