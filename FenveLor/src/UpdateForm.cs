/*
 * Builds a form with labels, three sorted combo boxes, buttons and two group boxes, and attaches
 * no event handlers to any control. A separate method fills the model-name combo with a fixed list
 * of entries.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// Every control here is created with Visible set to false, so none of them appears as built.
    /// </summary>
    public class UpdateForm : Form
    {
        private Label lblUpdate;
        private Button butUpdate;
        private Label lblLoad;
        private Label lblSSN;
        private Label lblSMID;
        private Label lblSMN;
        private ComboBox cmbSSN;
        private ComboBox cmbSMID;
        private ComboBox cmbSMN;
        private Button butLoad;
        private GroupBox groupBox4;
        private Button butUpdate_com;
        private GroupBox groupBox5;
        private Button butAdd;
        /// <summary>
        /// Never assigned in InitializeComponent, so the null check in Dispose skips it; the child
        /// controls are released by base.Dispose through Controls.
        /// </summary>
        private Container components;

        public UpdateForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// groupBox4 and groupBox5 each hold one button, and the other controls sit directly on the
        /// form. Layout is suspended on both boxes and the form before setup and resumed
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUpdate = new Label();
            this.butUpdate = new Button();
            this.lblLoad = new Label();
            this.lblSSN = new Label();
            this.lblSMID = new Label();
            this.lblSMN = new Label();
            this.cmbSSN = new ComboBox();
            this.cmbSMID = new ComboBox();
            this.cmbSMN = new ComboBox();
            this.butLoad = new Button();
            this.groupBox4 = new GroupBox();
            this.butUpdate_com = new Button();
            this.groupBox5 = new GroupBox();
            this.butAdd = new Button();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            this.lblUpdate.Location = new Point(24, 16);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new Size(154, 26);
            this.lblUpdate.TabIndex = 34;
            this.lblUpdate.Text = "Update Drive Data";
            this.lblUpdate.TextAlign = ContentAlignment.MiddleLeft;
            this.lblUpdate.Visible = false;
            this.butUpdate.Location = new Point(280, 216);
            this.butUpdate.Name = "butUpdate";
            this.butUpdate.Size = new Size(116, 26);
            this.butUpdate.TabIndex = 33;
            this.butUpdate.Text = "Update";
            this.butUpdate.Visible = false;
            this.lblLoad.Location = new Point(72, 296);
            this.lblLoad.Name = "lblLoad";
            this.lblLoad.Size = new Size(336, 17);
            this.lblLoad.TabIndex = 32;
            this.lblLoad.Text = "lblLoad";
            this.lblLoad.Visible = false;
            this.lblSSN.Location = new Point(280, 144);
            this.lblSSN.Name = "lblSSN";
            this.lblSSN.Size = new Size(116, 16);
            this.lblSSN.TabIndex = 31;
            this.lblSSN.Text = "S / N";
            this.lblSSN.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSSN.Visible = false;
            this.lblSMID.Location = new Point(80, 152);
            this.lblSMID.Name = "lblSMID";
            this.lblSMID.Size = new Size(125, 16);
            this.lblSMID.TabIndex = 30;
            this.lblSMID.Text = "S/N";
            this.lblSMID.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSMID.Visible = false;
            this.lblSMN.Location = new Point(56, 80);
            this.lblSMN.Name = "lblSMN";
            this.lblSMN.Size = new Size(144, 25);
            this.lblSMN.TabIndex = 29;
            this.lblSMN.Text = "Model Name";
            this.lblSMN.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSMN.Visible = false;
            this.cmbSSN.Location = new Point(280, 168);
            this.cmbSSN.Name = "cmbSSN";
            this.cmbSSN.Size = new Size(125, 20);
            this.cmbSSN.Sorted = true;
            this.cmbSSN.TabIndex = 28;
            this.cmbSSN.Visible = false;
            this.cmbSMID.Location = new Point(96, 176);
            this.cmbSMID.Name = "cmbSMID";
            this.cmbSMID.Size = new Size(134, 20);
            this.cmbSMID.Sorted = true;
            this.cmbSMID.TabIndex = 27;
            this.cmbSMID.Visible = false;
            this.cmbSMN.Location = new Point(32, 104);
            this.cmbSMN.Name = "cmbSMN";
            this.cmbSMN.Size = new Size(201, 20);
            this.cmbSMN.Sorted = true;
            this.cmbSMN.TabIndex = 26;
            this.cmbSMN.Visible = false;
            this.butLoad.Location = new Point(280, 88);
            this.butLoad.Name = "butLoad";
            this.butLoad.Size = new Size(116, 26);
            this.butLoad.TabIndex = 25;
            this.butLoad.Text = "Load";
            this.butLoad.Visible = false;
            this.groupBox4.Controls.Add(butUpdate_com);
            this.groupBox4.Location = new Point(16, 56);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(230, 232);
            this.groupBox4.TabIndex = 35;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Common CSV";
            this.groupBox4.Visible = false;
            this.butUpdate_com.Location = new Point(77, 181);
            this.butUpdate_com.Name = "butUpdate_com";
            this.butUpdate_com.Size = new Size(115, 26);
            this.butUpdate_com.TabIndex = 0;
            this.butUpdate_com.Text = "Update";
            this.butUpdate_com.Visible = false;
            this.groupBox5.Controls.Add(butAdd);
            this.groupBox5.Location = new Point(264, 56);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(154, 232);
            this.groupBox5.TabIndex = 36;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Login CSV";
            this.groupBox5.Visible = false;
            this.butAdd.Location = new Point(19, 198);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new Size(115, 26);
            this.butAdd.TabIndex = 0;
            this.butAdd.Text = "Add";
            this.butAdd.Visible = false;
            this.AutoScaleBaseSize = new Size(5, 12);
            this.ClientSize = new Size(440, 325);
            this.Controls.Add(lblUpdate);
            this.Controls.Add(butUpdate);
            this.Controls.Add(lblLoad);
            this.Controls.Add(lblSSN);
            this.Controls.Add(lblSMID);
            this.Controls.Add(lblSMN);
            this.Controls.Add(cmbSSN);
            this.Controls.Add(cmbSMID);
            this.Controls.Add(cmbSMN);
            this.Controls.Add(butLoad);
            this.Controls.Add(groupBox4);
            this.Controls.Add(groupBox5);
            this.Name = "UpdateForm";
            this.Text = "UpdateForm";
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// cmbSMN is Sorted, so these entries display alphabetically rather than in this order: HTE
        /// entries come before HTS, and HTS before IC25N. Items.Add does not skip duplicates, so
        /// running this twice lists each name twice.
        /// </summary>
        private void UpdateForm_Load(object sender, EventArgs e)
        {
            this.cmbSMN.Items.Add("IC25N020ATMR04-0");
            this.cmbSMN.Items.Add("IC25N030ATMR04-0");
            this.cmbSMN.Items.Add("IC25N040ATMR04-0");
            this.cmbSMN.Items.Add("IC25N060ATMR04-0");
            this.cmbSMN.Items.Add("IC25N080ATMR04-0");
            this.cmbSMN.Items.Add("HTS548020M9AT00");
            this.cmbSMN.Items.Add("HTS548030M9AT00");
            this.cmbSMN.Items.Add("HTS548040M9AT00");
            this.cmbSMN.Items.Add("HTS548060M9AT00");
            this.cmbSMN.Items.Add("HTS548080M9AT00");
            this.cmbSMN.Items.Add("HTE548040M9AT00");
            this.cmbSMN.Items.Add("HTE548060M9AT00");
            this.cmbSMN.Items.Add("HTE548080M9AT00");
            // This entry sorts after every HTS548 name, because its fourth character, '7', follows
            // '5'.
            this.cmbSMN.Items.Add("HTS726060M9AT00");
        }
    }
}
