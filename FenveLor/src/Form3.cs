/*
 * Windows Forms window that shows a "Setup Files" group of eight read-only text boxes, each beside
 * a label from "CA File" to "DNR File". The group is created both disabled and hidden. Nothing in
 * this class fills the boxes, handles drops on them or shows the group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb; 

namespace FenveLor { 
	/// <summary>
	/// Summary description for Form3.
	/// </summary>
	public class Form3 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds all sixteen labels and text boxes, so its Visible and Enabled settings hide or
		/// disable them together.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txbDNR;
		private System.Windows.Forms.TextBox txbVI;
		private System.Windows.Forms.TextBox txbFCF;
		private System.Windows.Forms.TextBox txbFCE;
		private System.Windows.Forms.TextBox txbFCD;
		private System.Windows.Forms.TextBox txbFCC;
		private System.Windows.Forms.TextBox txbFCB;
		private System.Windows.Forms.Label lblDNR;
		private System.Windows.Forms.Label lblVI;
		private System.Windows.Forms.Label lbFCF;
		private System.Windows.Forms.Label lblFCE;
		private System.Windows.Forms.Label lblFCD;
		private System.Windows.Forms.Label lblFCC;
		private System.Windows.Forms.Label lblFCB;
		private System.Windows.Forms.Label lblFCA;
		/// <summary>
		/// Declared last but placed topmost at y=16, with tab index 30, the lowest of the text
		/// boxes.
		/// </summary>
		private System.Windows.Forms.TextBox txbFCA;
		// required designer variable
		private System.ComponentModel.Container components = null;

		public Form3()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose releases the designer container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base form disposes its child controls, including groupBox2.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txbDNR = new System.Windows.Forms.TextBox();
			this.txbVI = new System.Windows.Forms.TextBox();
			this.txbFCF = new System.Windows.Forms.TextBox();
			this.txbFCE = new System.Windows.Forms.TextBox();
			this.txbFCD = new System.Windows.Forms.TextBox();
			this.txbFCC = new System.Windows.Forms.TextBox();
			this.txbFCB = new System.Windows.Forms.TextBox();
			this.lblDNR = new System.Windows.Forms.Label();
			this.lblVI = new System.Windows.Forms.Label();
			this.lbFCF = new System.Windows.Forms.Label();
			this.lblFCE = new System.Windows.Forms.Label();
			this.lblFCD = new System.Windows.Forms.Label();
			this.lblFCC = new System.Windows.Forms.Label();
			this.lblFCB = new System.Windows.Forms.Label();
			this.lblFCA = new System.Windows.Forms.Label();
			this.txbFCA = new System.Windows.Forms.TextBox();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txbDNR);
			this.groupBox2.Controls.Add(this.txbVI);
			this.groupBox2.Controls.Add(this.txbFCF);
			this.groupBox2.Controls.Add(this.txbFCE);
			this.groupBox2.Controls.Add(this.txbFCD);
			this.groupBox2.Controls.Add(this.txbFCC);
			this.groupBox2.Controls.Add(this.txbFCB);
			this.groupBox2.Controls.Add(this.lblDNR);
			this.groupBox2.Controls.Add(this.lblVI);
			this.groupBox2.Controls.Add(this.lbFCF);
			this.groupBox2.Controls.Add(this.lblFCE);
			this.groupBox2.Controls.Add(this.lblFCD);
			this.groupBox2.Controls.Add(this.lblFCC);
			this.groupBox2.Controls.Add(this.lblFCB);
			this.groupBox2.Controls.Add(this.lblFCA);
			this.groupBox2.Controls.Add(this.txbFCA);
			this.groupBox2.Enabled = false;
			this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(16, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(216, 160);
			this.groupBox2.TabIndex = 30;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Setup Files";
			this.groupBox2.Visible = false;
			// 
			// txbDNR
			// 
			this.txbDNR.AllowDrop = true;
			this.txbDNR.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbDNR.Location = new System.Drawing.Point(64, 128);
			this.txbDNR.Name = "txbDNR";
			this.txbDNR.ReadOnly = true;
			this.txbDNR.Size = new System.Drawing.Size(144, 20);
			this.txbDNR.TabIndex = 37;
			this.txbDNR.Text = "";
			// 
			// txbVI
			// 
			this.txbVI.AllowDrop = true;
			this.txbVI.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbVI.Location = new System.Drawing.Point(64, 112);
			this.txbVI.Name = "txbVI";
			this.txbVI.ReadOnly = true;
			this.txbVI.Size = new System.Drawing.Size(144, 20);
			this.txbVI.TabIndex = 36;
			this.txbVI.Text = "";
			// 
			// txbFCF
			// 
			this.txbFCF.AllowDrop = true;
			this.txbFCF.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbFCF.Location = new System.Drawing.Point(64, 96);
			this.txbFCF.Name = "txbFCF";
			this.txbFCF.ReadOnly = true;
			this.txbFCF.Size = new System.Drawing.Size(144, 20);
			this.txbFCF.TabIndex = 35;
			this.txbFCF.Text = "";
			// 
			// txbFCE
			// 
			this.txbFCE.AllowDrop = true;
			this.txbFCE.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbFCE.Location = new System.Drawing.Point(64, 80);
			this.txbFCE.Name = "txbFCE";
			this.txbFCE.ReadOnly = true;
			this.txbFCE.Size = new System.Drawing.Size(144, 20);
			this.txbFCE.TabIndex = 34;
			this.txbFCE.Text = "";
			// 
			// txbFCD
			// 
			this.txbFCD.AllowDrop = true;
			this.txbFCD.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbFCD.Location = new System.Drawing.Point(64, 64);
			this.txbFCD.Name = "txbFCD";
			this.txbFCD.ReadOnly = true;
			this.txbFCD.Size = new System.Drawing.Size(144, 20);
			this.txbFCD.TabIndex = 33;
			this.txbFCD.Text = "";
			// 
			// txbFCC
			// 
			this.txbFCC.AllowDrop = true;
			this.txbFCC.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbFCC.Location = new System.Drawing.Point(64, 48);
			this.txbFCC.Name = "txbFCC";
			this.txbFCC.ReadOnly = true;
			this.txbFCC.Size = new System.Drawing.Size(144, 20);
			this.txbFCC.TabIndex = 32;
			this.txbFCC.Text = "";
			// 
			// txbFCB
			// 
			this.txbFCB.AllowDrop = true;
			this.txbFCB.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbFCB.Location = new System.Drawing.Point(64, 32);
			this.txbFCB.Name = "txbFCB";
			this.txbFCB.ReadOnly = true;
			this.txbFCB.Size = new System.Drawing.Size(144, 20);
			this.txbFCB.TabIndex = 31;
			this.txbFCB.Text = "";
			// 
			// lblDNR
			// 
			this.lblDNR.Location = new System.Drawing.Point(8, 128);
			this.lblDNR.Name = "lblDNR";
			this.lblDNR.Size = new System.Drawing.Size(56, 24);
			this.lblDNR.TabIndex = 10;
			this.lblDNR.Text = "DNR File";
			this.lblDNR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVI
			// 
			this.lblVI.Location = new System.Drawing.Point(8, 112);
			this.lblVI.Name = "lblVI";
			this.lblVI.Size = new System.Drawing.Size(56, 24);
			this.lblVI.TabIndex = 9;
			this.lblVI.Text = "VI File";
			this.lblVI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbFCF
			// 
			this.lbFCF.Location = new System.Drawing.Point(8, 96);
			this.lbFCF.Name = "lbFCF";
			this.lbFCF.Size = new System.Drawing.Size(56, 24);
			this.lbFCF.TabIndex = 8;
			this.lbFCF.Text = "CF File";
			this.lbFCF.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFCE
			// 
			this.lblFCE.Location = new System.Drawing.Point(8, 80);
			this.lblFCE.Name = "lblFCE";
			this.lblFCE.Size = new System.Drawing.Size(56, 24);
			this.lblFCE.TabIndex = 7;
			this.lblFCE.Text = "CE File";
			this.lblFCE.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFCD
			// 
			this.lblFCD.Location = new System.Drawing.Point(8, 64);
			this.lblFCD.Name = "lblFCD";
			this.lblFCD.Size = new System.Drawing.Size(56, 24);
			this.lblFCD.TabIndex = 6;
			this.lblFCD.Text = "CD File";
			this.lblFCD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFCC
			// 
			this.lblFCC.Location = new System.Drawing.Point(8, 48);
			this.lblFCC.Name = "lblFCC";
			this.lblFCC.Size = new System.Drawing.Size(56, 24);
			this.lblFCC.TabIndex = 5;
			this.lblFCC.Text = "CC File";
			this.lblFCC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFCB
			// 
			this.lblFCB.Location = new System.Drawing.Point(8, 32);
			this.lblFCB.Name = "lblFCB";
			this.lblFCB.Size = new System.Drawing.Size(56, 24);
			this.lblFCB.TabIndex = 4;
			this.lblFCB.Text = "CB File";
			this.lblFCB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFCA
			// 
			this.lblFCA.Location = new System.Drawing.Point(8, 20);
			this.lblFCA.Name = "lblFCA";
			this.lblFCA.Size = new System.Drawing.Size(56, 16);
			this.lblFCA.TabIndex = 2;
			this.lblFCA.Text = "CA File";
			this.lblFCA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txbFCA
			// 
			this.txbFCA.AllowDrop = true;
			this.txbFCA.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txbFCA.Location = new System.Drawing.Point(64, 16);
			this.txbFCA.Name = "txbFCA";
			this.txbFCA.ReadOnly = true;
			this.txbFCA.Size = new System.Drawing.Size(144, 20);
			this.txbFCA.TabIndex = 30;
			this.txbFCA.Text = "";
			// 
			// Form3
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(248, 181);
			this.Controls.Add(this.groupBox2);
			this.Name = "Form3";
			this.Text = "Form3";
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
