using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorteVex.GUI
{
	/// <summary>
	/// Version box of the About menu: program name, revision and build of the executable.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labName;
		private System.Windows.Forms.Label labVersion;
		private System.Windows.Forms.Button btnOK;

		public frmAbout()
		{
			InitializeComponent();
			// Revision gets two decimals and the build at least two digits, e.g. 1.5 and 7 give
			// "Version 1.50  (Build 07)".
			labVersion.Text = "Version " + Form1.pProgramREV.ToString("0.00") + "  (Build "
				+ Form1.pBuildNumber.ToString("D2") + ")";
		}

		private void InitializeComponent()
		{
			this.labName = new System.Windows.Forms.Label();
			this.labVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labName
			// 
			this.labName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.labName.Location = new System.Drawing.Point(16, 16);
			this.labName.Name = "labName";
			this.labName.Size = new System.Drawing.Size(280, 28);
			this.labName.Text = "VelviBex";
			// 
			// labVersion
			// 
			this.labVersion.Location = new System.Drawing.Point(16, 52);
			this.labVersion.Name = "labVersion";
			this.labVersion.Size = new System.Drawing.Size(280, 20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(112, 84);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 26);
			this.btnOK.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(312, 124);
			this.Controls.Add(this.labName);
			this.Controls.Add(this.labVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About VelviBex";
			this.ResumeLayout(false);
		}
	}
}
