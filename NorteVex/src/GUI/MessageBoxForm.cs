using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorteVex.GUI
{
	/// <summary>
	/// Modeless prompt of the ROM check: stays open while the drives are powered on, and sets
	/// blFlag when the operator presses OK, so that Form1's wait loop starts counting.
	/// </summary>
	public class MessageBoxForm : System.Windows.Forms.Form
	{
		public bool blFlag = false;
		private System.Windows.Forms.Label labMessage;
		private System.Windows.Forms.Button btnOK;

		public MessageBoxForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labMessage = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labMessage
			// 
			this.labMessage.Location = new System.Drawing.Point(16, 16);
			this.labMessage.Name = "labMessage";
			this.labMessage.Size = new System.Drawing.Size(288, 40);
			this.labMessage.Text = "Please power on the drives to check, then press OK.";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(116, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 26);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// MessageBoxForm
			// 
			this.ClientSize = new System.Drawing.Size(320, 104);
			this.ControlBox = false;
			this.Controls.Add(this.labMessage);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MessageBoxForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ROM Check";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			blFlag = true;
			btnOK.Enabled = false;
		}
	}
}
