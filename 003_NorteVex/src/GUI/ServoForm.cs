using System;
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
	/// (RRO, NRRO, stability, disk shift).
	/// </summary>
	public class ServoForm : System.Windows.Forms.Form
	{
		private HDDUtility m_Utility;

		private System.Windows.Forms.Label labHead;
		private System.Windows.Forms.TextBox txtHead;
		private System.Windows.Forms.Label labCyl;
		private System.Windows.Forms.TextBox txtCyl;
		private System.Windows.Forms.ComboBox cmbMode;
		private System.Windows.Forms.Button btnCheck;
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
			this.cmbMode = new System.Windows.Forms.ComboBox();
			this.btnCheck = new System.Windows.Forms.Button();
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
			this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMode.Items.AddRange(new object[] { "Trace On / Read Position", "Trace On", "Trace Off / Read Position", "Trace Off" });
			this.cmbMode.Location = new System.Drawing.Point(8, 36);
			this.cmbMode.Size = new System.Drawing.Size(222, 21);
			this.cmbMode.SelectedIndex = 0;
			this.btnCheck.Location = new System.Drawing.Point(240, 34);
			this.btnCheck.Size = new System.Drawing.Size(110, 25);
			this.btnCheck.Text = "Servo Check";
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			this.txtLog.Location = new System.Drawing.Point(8, 66);
			this.txtLog.Multiline = true;
			this.txtLog.ReadOnly = true;
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtLog.Size = new System.Drawing.Size(462, 180);
			this.txtLog.Font = new System.Drawing.Font("Courier New", 9F);
			this.ClientSize = new System.Drawing.Size(478, 254);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.labHead, this.txtHead, this.labCyl, this.txtCyl,
				this.cmbMode, this.btnCheck, this.txtLog });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ServoForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Servo Analyzer";
			this.ResumeLayout(false);
		}

		private void btnCheck_Click(object sender, System.EventArgs e)
		{
			byte byHead;
			ushort usCyl;
			try
			{
				byHead = Convert.ToByte(txtHead.Text, 16);
				usCyl = Convert.ToUInt16(txtCyl.Text, 16);
			}
			catch (Exception)
			{
				txtLog.Text = "Invalid head or cylinder.";
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			// The combo order is the mode order of ServoCheckLog (trace on/off, read position).
			txtLog.Text = m_Utility.ServoCheckLog(usCyl, byHead, cmbMode.SelectedIndex);
			Cursor.Current = Cursors.Default;
		}
	}
}
