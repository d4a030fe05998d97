using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenveLor
{
	/// <summary>
	/// The visual-inspection figure: the drive picture the operator checks a visual fail
	/// against. Drive Login opens it from "Let's Input" once a fail item is selected.
	/// </summary>
	public class VIfigFORM : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picFigure;
		private System.Windows.Forms.Button butClose;

		public VIfigFORM()
		{
			InitializeComponent();
			this.Text = "Visual Inspection   " + HiUtilityMainForm1.sPrev;
		}

		/// <summary>
		/// Close carries DialogResult.OK and is the AcceptButton, so clicking it or pressing Enter
		/// ends the modal dialog without a click handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VIfigFORM));
			this.picFigure = new System.Windows.Forms.PictureBox();
			this.butClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.picFigure.Image = ((System.Drawing.Image)(resources.GetObject("picFigure.Image")));
			this.picFigure.Location = new System.Drawing.Point(8, 8);
			this.picFigure.Name = "picFigure";
			this.picFigure.Size = new System.Drawing.Size(480, 320);
			this.picFigure.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butClose.Location = new System.Drawing.Point(400, 336);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(88, 24);
			this.butClose.Text = "Close";
			this.AcceptButton = this.butClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 368);
			this.Controls.Add(this.picFigure);
			this.Controls.Add(this.butClose);
			this.Name = "VIfigFORM";
			this.ResumeLayout(false);
		}
	}
}
