/*
 * A settings dialog edits ten port flags, eight set-up file names, four customer values, a tester
 * name and a user name, all held in static fields of HiUtilityMainForm1. PCloginForm1_Load copies
 * those fields into the controls, and Restore_data copies the controls back, either before Close
 * applies the edits or before Save writes them. Cancel closes without copying anything back. Save
 * and Load share a single comma-separated line in HiUtyCnf.txt, so the field order in
 * butSave_Click and butLoad_Click must stay in step. Load writes the port flags straight into
 * iselport, but the other values reach the main form only through a later Save or Close.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// Summary description for PCloginForm1.
    /// </summary>
    public class PCloginForm1 : System.Windows.Forms.Form
    {
        #region UI Variables
        #region System Created Variables
        /// <summary>
        /// Holds five pages: PC Login, User Login, Port, File and Customer Inf2. Load selects the
        /// Port page when the form opens.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button butTLFolder;
        /// <summary>
        /// Restore_data appends port flags here on each call, below the designer's single starting
        /// entry.
        /// </summary>
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button butDelUser;
        private System.Windows.Forms.Button butAddUser;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// checkBox1 to checkBox10 map one to one onto iselport[1] to iselport[10].
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.Button butLoad;
        private System.Windows.Forms.Label lblTesterName;
        private System.Windows.Forms.TextBox txbTesterName;
        /// <summary>
        /// The item list lives only in this form. Load seeds it with the current user, and Add and
        /// Delete edit it, but only the selected item is copied back or saved.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbUserName;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblFCA;
        /// <summary>
        /// Each file-name text box pairs with one static field, for example txbFCA with sCAfilename
        /// and txbDNR with sNRfilename.
        /// </summary>
        private System.Windows.Forms.TextBox txbFCA;
        private System.Windows.Forms.Label lblFCB;
        private System.Windows.Forms.Label lblFCC;
        private System.Windows.Forms.Label lblFCD;
        private System.Windows.Forms.Label lblFCE;
        private System.Windows.Forms.Label lbFCF;
        private System.Windows.Forms.Label lblVI;
        private System.Windows.Forms.Label lblDNR;
        private System.Windows.Forms.TextBox txbFCB;
        private System.Windows.Forms.TextBox txbFCC;
        private System.Windows.Forms.TextBox txbFCD;
        private System.Windows.Forms.TextBox txbFCE;
        private System.Windows.Forms.TextBox txbFCF;
        private System.Windows.Forms.TextBox txbVI;
        private System.Windows.Forms.TextBox txbDNR;
        private System.Windows.Forms.Button butSave;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox gbCinf2;
        /// <summary>
        /// Restore_data reads these customer combo boxes through SelectedItem, so their typed text
        /// alone is never stored.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbC4;
        private System.Windows.Forms.ComboBox cmbC3;
        private System.Windows.Forms.ComboBox cmbC2;
        private System.Windows.Forms.ComboBox cmbC1;
        private System.Windows.Forms.Label lblCF2;
        private System.Windows.Forms.Label lblCF1;
        private System.Windows.Forms.Label lblCF4;
        private System.Windows.Forms.Label lblCF3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion






        #region UI Methods
        #region System Created Method
        /// <summary>
        /// Settings dialog whose values live in HiUtilityMainForm1's static fields. They are read
        /// on Load, written back by Restore_data, and saved to or loaded from HiUtyCnf.txt.
        /// </summary>
        public PCloginForm1(int iSelect)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The title carries the version string held by the main form.
            this.Text = "PC Login    " + "HiUtil Ver" + HiUtilityMainForm1.sPrev;
                // PCloginForm1_Load later selects tabPage2, so this first page is not the one
                // showing once the form has loaded.
                tabControl1.TabPages[0].Show();

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call releases the form's window handle and its child controls, and it runs
            // whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PCloginForm1));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.lblTesterName = new System.Windows.Forms.Label();
            this.txbTesterName = new System.Windows.Forms.TextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.cmbUserName = new System.Windows.Forms.ComboBox();
            this.butDelUser = new System.Windows.Forms.Button();
            this.butAddUser = new System.Windows.Forms.Button();
            this.lblUserName = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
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
            this.butTLFolder = new System.Windows.Forms.Button();
            this.lblFCA = new System.Windows.Forms.Label();
            this.txbFCA = new System.Windows.Forms.TextBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.gbCinf2 = new System.Windows.Forms.GroupBox();
            this.cmbC4 = new System.Windows.Forms.ComboBox();
            this.lblCF4 = new System.Windows.Forms.Label();
            this.lblCF3 = new System.Windows.Forms.Label();
            this.cmbC3 = new System.Windows.Forms.ComboBox();
            this.cmbC2 = new System.Windows.Forms.ComboBox();
            this.cmbC1 = new System.Windows.Forms.ComboBox();
            this.lblCF2 = new System.Windows.Forms.Label();
            this.lblCF1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.butSave = new System.Windows.Forms.Button();
            this.butLoad = new System.Windows.Forms.Button();
            this.butClose = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.gbCinf2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(16, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(416, 320);
            this.tabControl1.TabIndex = 4;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox7);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(408, 294);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = "PC Login";
            this.tabPage3.Visible = false;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.lblTesterName);
            this.groupBox7.Controls.Add(this.txbTesterName);
            this.groupBox7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox7.Location = new System.Drawing.Point(8, 16);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(392, 104);
            this.groupBox7.TabIndex = 7;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "PC Login";
            // 
            // lblTesterName
            // 
            this.lblTesterName.Location = new System.Drawing.Point(16, 24);
            this.lblTesterName.Name = "lblTesterName";
            this.lblTesterName.Size = new System.Drawing.Size(88, 16);
            this.lblTesterName.TabIndex = 2;
            this.lblTesterName.Text = "Tester Name";
            // 
            // txbTesterName
            // 
            this.txbTesterName.AllowDrop = true;
            this.txbTesterName.Location = new System.Drawing.Point(104, 24);
            this.txbTesterName.MaxLength = 16;
            this.txbTesterName.Name = "txbTesterName";
            this.txbTesterName.Size = new System.Drawing.Size(264, 20);
            this.txbTesterName.TabIndex = 0;
            this.txbTesterName.Text = "";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.groupBox9);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(408, 294);
            this.tabPage4.TabIndex = 5;
            this.tabPage4.Text = "User Login";
            this.tabPage4.Visible = false;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.cmbUserName);
            this.groupBox9.Controls.Add(this.butDelUser);
            this.groupBox9.Controls.Add(this.butAddUser);
            this.groupBox9.Controls.Add(this.lblUserName);
            this.groupBox9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox9.Location = new System.Drawing.Point(8, 8);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(392, 216);
            this.groupBox9.TabIndex = 9;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "User Login";
            // 
            // cmbUserName
            // 
            this.cmbUserName.Location = new System.Drawing.Point(88, 32);
            this.cmbUserName.MaxLength = 32;
            this.cmbUserName.Name = "cmbUserName";
            this.cmbUserName.Size = new System.Drawing.Size(288, 21);
            this.cmbUserName.TabIndex = 9;
            this.cmbUserName.SelectedIndexChanged += new System.EventHandler(this.cmbUserName_SelectedIndexChanged);
            // 
            // butDelUser
            // 
            this.butDelUser.Location = new System.Drawing.Point(232, 72);
            this.butDelUser.Name = "butDelUser";
            this.butDelUser.Size = new System.Drawing.Size(64, 24);
            this.butDelUser.TabIndex = 7;
            this.butDelUser.Text = "Delete";
            this.butDelUser.Click += new System.EventHandler(this.butDelUser_Click);
            // 
            // butAddUser
            // 
            this.butAddUser.Location = new System.Drawing.Point(128, 72);
            this.butAddUser.Name = "butAddUser";
            this.butAddUser.Size = new System.Drawing.Size(64, 24);
            this.butAddUser.TabIndex = 6;
            this.butAddUser.Text = "Add";
            this.butAddUser.Click += new System.EventHandler(this.butAddUser_Click);
            // 
            // lblUserName
            // 
            this.lblUserName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUserName.Location = new System.Drawing.Point(8, 32);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(78, 16);
            this.lblUserName.TabIndex = 2;
            this.lblUserName.Text = "User Name";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(408, 294);
            this.tabPage2.TabIndex = 7;
            this.tabPage2.Text = "Port";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox10);
            this.groupBox1.Controls.Add(this.checkBox9);
            this.groupBox1.Controls.Add(this.checkBox8);
            this.groupBox1.Controls.Add(this.checkBox7);
            this.groupBox1.Controls.Add(this.checkBox6);
            this.groupBox1.Controls.Add(this.checkBox5);
            this.groupBox1.Controls.Add(this.checkBox4);
            this.groupBox1.Controls.Add(this.checkBox3);
            this.groupBox1.Controls.Add(this.checkBox2);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 152);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Port Configuration";
            // 
            // checkBox10
            // 
            this.checkBox10.Location = new System.Drawing.Point(104, 120);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(72, 16);
            this.checkBox10.TabIndex = 14;
            this.checkBox10.Text = "Port 10";
            // 
            // checkBox9
            // 
            this.checkBox9.Location = new System.Drawing.Point(104, 96);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(64, 16);
            this.checkBox9.TabIndex = 13;
            this.checkBox9.Text = "Port 9";
            // 
            // checkBox8
            // 
            this.checkBox8.Location = new System.Drawing.Point(104, 72);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(64, 16);
            this.checkBox8.TabIndex = 12;
            this.checkBox8.Text = "Port 8";
            // 
            // checkBox7
            // 
            this.checkBox7.Location = new System.Drawing.Point(104, 48);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(64, 16);
            this.checkBox7.TabIndex = 11;
            this.checkBox7.Text = "Port 7";
            // 
            // checkBox6
            // 
            this.checkBox6.Checked = true;
            this.checkBox6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox6.Location = new System.Drawing.Point(104, 24);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(64, 16);
            this.checkBox6.TabIndex = 10;
            this.checkBox6.Text = "Port 6";
            // 
            // checkBox5
            // 
            this.checkBox5.Checked = true;
            this.checkBox5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox5.Location = new System.Drawing.Point(24, 120);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(64, 16);
            this.checkBox5.TabIndex = 9;
            this.checkBox5.Text = "Port 5";
            // 
            // checkBox4
            // 
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Location = new System.Drawing.Point(24, 96);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(64, 16);
            this.checkBox4.TabIndex = 8;
            this.checkBox4.Text = "Port 4";
            // 
            // checkBox3
            // 
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox3.Location = new System.Drawing.Point(24, 72);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(64, 16);
            this.checkBox3.TabIndex = 7;
            this.checkBox3.Text = "Port 3";
            // 
            // checkBox2
            // 
            this.checkBox2.Location = new System.Drawing.Point(24, 48);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(64, 16);
            this.checkBox2.TabIndex = 6;
            this.checkBox2.Text = "Port 2";
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(24, 24);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(64, 16);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Text = "Port 1";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(408, 294);
            this.tabPage1.TabIndex = 6;
            this.tabPage1.Text = "File";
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
            this.groupBox2.Controls.Add(this.butTLFolder);
            this.groupBox2.Controls.Add(this.lblFCA);
            this.groupBox2.Controls.Add(this.txbFCA);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(392, 272);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Setup Files";
            // 
            // txbDNR
            // 
            this.txbDNR.AllowDrop = true;
            this.txbDNR.Location = new System.Drawing.Point(112, 240);
            this.txbDNR.Name = "txbDNR";
            this.txbDNR.Size = new System.Drawing.Size(216, 20);
            this.txbDNR.TabIndex = 17;
            this.txbDNR.Text = "";
            // 
            // txbVI
            // 
            this.txbVI.AllowDrop = true;
            this.txbVI.Location = new System.Drawing.Point(112, 208);
            this.txbVI.Name = "txbVI";
            this.txbVI.Size = new System.Drawing.Size(216, 20);
            this.txbVI.TabIndex = 16;
            this.txbVI.Text = "";
            // 
            // txbFCF
            // 
            this.txbFCF.AllowDrop = true;
            this.txbFCF.Location = new System.Drawing.Point(112, 176);
            this.txbFCF.Name = "txbFCF";
            this.txbFCF.Size = new System.Drawing.Size(216, 20);
            this.txbFCF.TabIndex = 15;
            this.txbFCF.Text = "";
            // 
            // txbFCE
            // 
            this.txbFCE.AllowDrop = true;
            this.txbFCE.Location = new System.Drawing.Point(112, 144);
            this.txbFCE.Name = "txbFCE";
            this.txbFCE.Size = new System.Drawing.Size(216, 20);
            this.txbFCE.TabIndex = 14;
            this.txbFCE.Text = "";
            // 
            // txbFCD
            // 
            this.txbFCD.AllowDrop = true;
            this.txbFCD.Location = new System.Drawing.Point(112, 112);
            this.txbFCD.Name = "txbFCD";
            this.txbFCD.Size = new System.Drawing.Size(216, 20);
            this.txbFCD.TabIndex = 13;
            this.txbFCD.Text = "";
            // 
            // txbFCC
            // 
            this.txbFCC.AllowDrop = true;
            this.txbFCC.Location = new System.Drawing.Point(112, 80);
            this.txbFCC.Name = "txbFCC";
            this.txbFCC.Size = new System.Drawing.Size(216, 20);
            this.txbFCC.TabIndex = 12;
            this.txbFCC.Text = "";
            // 
            // txbFCB
            // 
            this.txbFCB.AllowDrop = true;
            this.txbFCB.Location = new System.Drawing.Point(112, 48);
            this.txbFCB.Name = "txbFCB";
            this.txbFCB.Size = new System.Drawing.Size(216, 20);
            this.txbFCB.TabIndex = 11;
            this.txbFCB.Text = "";
            // 
            // lblDNR
            // 
            this.lblDNR.Location = new System.Drawing.Point(16, 240);
            this.lblDNR.Name = "lblDNR";
            this.lblDNR.Size = new System.Drawing.Size(88, 24);
            this.lblDNR.TabIndex = 10;
            this.lblDNR.Text = "DNR File";
            this.lblDNR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVI
            // 
            this.lblVI.Location = new System.Drawing.Point(16, 208);
            this.lblVI.Name = "lblVI";
            this.lblVI.Size = new System.Drawing.Size(88, 24);
            this.lblVI.TabIndex = 9;
            this.lblVI.Text = "VI File";
            this.lblVI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFCF
            // 
            this.lbFCF.Location = new System.Drawing.Point(16, 176);
            this.lbFCF.Name = "lbFCF";
            this.lbFCF.Size = new System.Drawing.Size(88, 24);
            this.lbFCF.TabIndex = 8;
            this.lbFCF.Text = "CF File";
            this.lbFCF.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFCE
            // 
            this.lblFCE.Location = new System.Drawing.Point(16, 144);
            this.lblFCE.Name = "lblFCE";
            this.lblFCE.Size = new System.Drawing.Size(88, 24);
            this.lblFCE.TabIndex = 7;
            this.lblFCE.Text = "CE File";
            this.lblFCE.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFCD
            // 
            this.lblFCD.Location = new System.Drawing.Point(16, 112);
            this.lblFCD.Name = "lblFCD";
            this.lblFCD.Size = new System.Drawing.Size(88, 24);
            this.lblFCD.TabIndex = 6;
            this.lblFCD.Text = "CD File";
            this.lblFCD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFCC
            // 
            this.lblFCC.Location = new System.Drawing.Point(16, 80);
            this.lblFCC.Name = "lblFCC";
            this.lblFCC.Size = new System.Drawing.Size(88, 24);
            this.lblFCC.TabIndex = 5;
            this.lblFCC.Text = "CC File";
            this.lblFCC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFCB
            // 
            this.lblFCB.Location = new System.Drawing.Point(16, 48);
            this.lblFCB.Name = "lblFCB";
            this.lblFCB.Size = new System.Drawing.Size(88, 24);
            this.lblFCB.TabIndex = 4;
            this.lblFCB.Text = "CB File";
            this.lblFCB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // butTLFolder
            // 
            this.butTLFolder.Image = ((System.Drawing.Image)(resources.GetObject("butTLFolder.Image")));
            this.butTLFolder.Location = new System.Drawing.Point(344, 16);
            this.butTLFolder.Name = "butTLFolder";
            this.butTLFolder.Size = new System.Drawing.Size(30, 28);
            this.butTLFolder.TabIndex = 3;
            // 
            // lblFCA
            // 
            this.lblFCA.Location = new System.Drawing.Point(16, 20);
            this.lblFCA.Name = "lblFCA";
            this.lblFCA.Size = new System.Drawing.Size(88, 16);
            this.lblFCA.TabIndex = 2;
            this.lblFCA.Text = "CA File";
            this.lblFCA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txbFCA
            // 
            this.txbFCA.AllowDrop = true;
            this.txbFCA.Location = new System.Drawing.Point(112, 16);
            this.txbFCA.Name = "txbFCA";
            this.txbFCA.Size = new System.Drawing.Size(216, 20);
            this.txbFCA.TabIndex = 0;
            this.txbFCA.Text = "";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.gbCinf2);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(408, 294);
            this.tabPage5.TabIndex = 8;
            this.tabPage5.Text = "Customer Inf2";
            // 
            // gbCinf2
            // 
            this.gbCinf2.Controls.Add(this.cmbC4);
            this.gbCinf2.Controls.Add(this.lblCF4);
            this.gbCinf2.Controls.Add(this.lblCF3);
            this.gbCinf2.Controls.Add(this.cmbC3);
            this.gbCinf2.Controls.Add(this.cmbC2);
            this.gbCinf2.Controls.Add(this.cmbC1);
            this.gbCinf2.Controls.Add(this.lblCF2);
            this.gbCinf2.Controls.Add(this.lblCF1);
            this.gbCinf2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.gbCinf2.Location = new System.Drawing.Point(16, 16);
            this.gbCinf2.Name = "gbCinf2";
            this.gbCinf2.Size = new System.Drawing.Size(376, 256);
            this.gbCinf2.TabIndex = 10;
            this.gbCinf2.TabStop = false;
            this.gbCinf2.Text = "Customer Inf.2";
            // 
            // cmbC4
            // 
            this.cmbC4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbC4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.cmbC4.Location = new System.Drawing.Point(152, 112);
            this.cmbC4.Name = "cmbC4";
            this.cmbC4.Size = new System.Drawing.Size(216, 21);
            this.cmbC4.TabIndex = 46;
            // 
            // lblCF4
            // 
            this.lblCF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCF4.Location = new System.Drawing.Point(16, 120);
            this.lblCF4.Name = "lblCF4";
            this.lblCF4.Size = new System.Drawing.Size(104, 16);
            this.lblCF4.TabIndex = 45;
            this.lblCF4.Text = "Customer City";
            // 
            // lblCF3
            // 
            this.lblCF3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCF3.Location = new System.Drawing.Point(16, 88);
            this.lblCF3.Name = "lblCF3";
            this.lblCF3.Size = new System.Drawing.Size(112, 16);
            this.lblCF3.TabIndex = 44;
            this.lblCF3.Text = "Customer Country";
            // 
            // cmbC3
            // 
            this.cmbC3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbC3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.cmbC3.Location = new System.Drawing.Point(152, 80);
            this.cmbC3.Name = "cmbC3";
            this.cmbC3.Size = new System.Drawing.Size(216, 21);
            this.cmbC3.TabIndex = 43;
            // 
            // cmbC2
            // 
            this.cmbC2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbC2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.cmbC2.Location = new System.Drawing.Point(152, 48);
            this.cmbC2.Name = "cmbC2";
            this.cmbC2.Size = new System.Drawing.Size(216, 21);
            this.cmbC2.TabIndex = 42;
            // 
            // cmbC1
            // 
            this.cmbC1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbC1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.cmbC1.Location = new System.Drawing.Point(152, 16);
            this.cmbC1.Name = "cmbC1";
            this.cmbC1.Size = new System.Drawing.Size(216, 21);
            this.cmbC1.TabIndex = 41;
            // 
            // lblCF2
            // 
            this.lblCF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCF2.Location = new System.Drawing.Point(16, 56);
            this.lblCF2.Name = "lblCF2";
            this.lblCF2.Size = new System.Drawing.Size(120, 16);
            this.lblCF2.TabIndex = 4;
            this.lblCF2.Text = "Customer Location";
            // 
            // lblCF1
            // 
            this.lblCF1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCF1.Location = new System.Drawing.Point(18, 22);
            this.lblCF1.Name = "lblCF1";
            this.lblCF1.Size = new System.Drawing.Size(118, 16);
            this.lblCF1.TabIndex = 2;
            this.lblCF1.Text = "Customer Name";
            // 
            // listBox1
            // 
            this.listBox1.Items.AddRange(new object[] {
                                                           "for debug use"});
            this.listBox1.Location = new System.Drawing.Point(312, 352);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(128, 30);
            this.listBox1.TabIndex = 8;
            // 
            // butSave
            // 
            this.butSave.Location = new System.Drawing.Point(24, 344);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(96, 24);
            this.butSave.TabIndex = 7;
            this.butSave.Text = "Save to file";
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // butLoad
            // 
            this.butLoad.Location = new System.Drawing.Point(200, 344);
            this.butLoad.Name = "butLoad";
            this.butLoad.Size = new System.Drawing.Size(96, 24);
            this.butLoad.TabIndex = 6;
            this.butLoad.Text = "Load from file";
            this.butLoad.Click += new System.EventHandler(this.butLoad_Click);
            // 
            // butClose
            // 
            this.butClose.Location = new System.Drawing.Point(24, 376);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(144, 24);
            this.butClose.TabIndex = 5;
            this.butClose.Text = "Close apply change";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(200, 376);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(96, 24);
            this.butCancel.TabIndex = 8;
            this.butCancel.Text = "Cancel";
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click_1);
            // 
            // PCloginForm1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(448, 413);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butSave);
            this.Controls.Add(this.butLoad);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.listBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.MinimumSize = new System.Drawing.Size(456, 440);
            this.Name = "PCloginForm1";
            this.Text = "PCloginForm1";
            this.Load += new System.EventHandler(this.PCloginForm1_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.gbCinf2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion



        #endregion

        #region Other Event Method


        /// <summary>
        /// Reads the settings back from HiUtyCnf.txt, a path relative to the current working
        /// directory, and returns quietly if the file is absent. The expected line holds 24
        /// comma-separated fields in the order butSave_Click writes them: 10 port flags, 8 set-up
        /// file names, 4 customer values, tester name and user name.
        /// </summary>
        private void butLoad_Click(object sender, System.EventArgs e)
        {
            // Only row 0 of cnfstr is read below, and 25 columns leave one spare beyond the 24
            // saved fields.
            int Elementnum=1;
            int Totalnum=25;
            int m,n,index,length,lastindex;
            // A second line in the file makes m equal 1, which is outside the single row, and
            // throws IndexOutOfRangeException. A line with more than 25 fields throws the same
            // exception.
            string[,] cnfstr = new string[Elementnum, Totalnum];
            string fname = "HiUtyCnf.txt";
            string thestr;

            // The path is relative, so the file read depends on the process's current directory at
            // the time of the click.
            if(!System.IO.File.Exists(fname))
                return;
            System.IO.StreamReader sr = System.IO.File.OpenText(fname);

            m = 0;
            // Peek returns -1 at end of stream. An empty file therefore skips parsing, and every
            // field stays null.
            while ( sr.Peek() != -1)
            {
                thestr=sr.ReadLine();
                // index holds the position of the first comma, or -1 if there is none, which sends
                // control straight to the final-field step.
                index = thestr.IndexOf(",");
                length = thestr.Length;
                // Starting at -1 makes the first field begin at character 0. For "1,0,ab" the loop
                // yields "1" and "0", and the step after it takes "ab".
                lastindex = -1;
                n = 0;
                while (index != -1)
                {
                    cnfstr[m,n] = thestr.Substring(lastindex + 1, index - lastindex - 1);
                    lastindex = index;
                    index = thestr.IndexOf(",", index + 1);
                    n++;
                }
                // The text after the last comma is the final field, and a line with no comma is
                // one whole field.
                cnfstr[m, n] = thestr.Substring(lastindex + 1, length - lastindex - 1);
                m++;
			}

            sr.Close();

            // iselport is indexed 1 to 10, one slot per port, so port n comes from field n-1.
            n = 1;
            for (; n < 11; n++)
            {
                // Convert.ToInt32 turns a null field, from a line with fewer fields or an empty
                // file, into 0. It throws FormatException on non-numeric text such as "x". These
                // writes reach the main form at once, before any Close.
                HiUtilityMainForm1.iselport [n] = System.Convert.ToInt32 (cnfstr[0, n-1]);
            }
            // Only a flag of exactly 1 checks a box, so a saved "2" loads as unchecked.
            checkBox1.Checked = HiUtilityMainForm1.iselport[1] == 1;
            checkBox2.Checked = HiUtilityMainForm1.iselport[2] == 1;
            checkBox3.Checked = HiUtilityMainForm1.iselport[3] == 1;
            checkBox4.Checked = HiUtilityMainForm1.iselport[4] == 1;
            checkBox5.Checked = HiUtilityMainForm1.iselport[5] == 1;
            checkBox6.Checked = HiUtilityMainForm1.iselport[6] == 1;
            checkBox7.Checked = HiUtilityMainForm1.iselport[7] == 1;
            checkBox8.Checked = HiUtilityMainForm1.iselport[8] == 1;
            checkBox9.Checked = HiUtilityMainForm1.iselport[9] == 1;
            checkBox10.Checked = HiUtilityMainForm1.iselport[10] == 1;
            // The loop leaves n at 11. Stepping back to 10 points at the first file name field.
            n--;
            // n runs from 10 to 23 over the 14 remaining fields. For example, txbFCA gets field
            // 10, cmbC1 gets field 18 and cmbUserName gets field 23. A null field sets an empty
            // text box.
            txbFCA.Text = cnfstr[0, n++];
            txbFCB.Text = cnfstr[0, n++];
            txbFCC.Text = cnfstr[0, n++];
            txbFCD.Text = cnfstr[0, n++];
            txbFCE.Text = cnfstr[0, n++];
            txbFCF.Text = cnfstr[0, n++];
            txbVI.Text = cnfstr[0, n++];
            txbDNR.Text = cnfstr[0, n++];
            // The selection takes effect only when the string equals one of the items added in
            // PCloginForm1_Load, such as "Generic".
            cmbC1.SelectedItem = cnfstr[0, n++];
            cmbC2.SelectedItem = cnfstr[0, n++];
            cmbC3.SelectedItem = cnfstr[0, n++];
            cmbC4.SelectedItem = cnfstr[0, n++];
            txbTesterName.Text = cnfstr[0, n++];
            // This matches only names already in the list. A saved name that differs from the
            // current user's is not selected unless it was added first.
            cmbUserName.SelectedItem = cnfstr[0, n++];
        }
       

        /// <summary>
        /// Writes one line whose field order must match butLoad_Click exactly. Values are not
        /// quoted, so a comma inside any of them moves every later field on load.
        /// </summary>
        private void butSave_Click(object sender, System.EventArgs e)
        {
            int n;
            string outstr="";
            string fname = "HiUtyCnf.txt";

            // Copies the controls into HiUtilityMainForm1 first, so the saved values are the ones
            // Close applies rather than the values from when the form opened.
            Restore_data();

            // The ten port flags come first, in index order 1 to 10, matching the n-1 mapping in
            // butLoad_Click.
            for (n = 1; n < 11; n++)
            {
                outstr = outstr + HiUtilityMainForm1.iselport[n].ToString() + ",";
            }

            outstr = outstr + txbFCA.Text + ",";
            outstr = outstr + txbFCB.Text + ",";
            outstr = outstr + txbFCC.Text + ",";
            outstr = outstr + txbFCD.Text + ",";
            outstr = outstr + txbFCE.Text + ",";
            outstr = outstr + txbFCF.Text + ",";
            outstr = outstr + txbVI.Text + ",";
            outstr = outstr + txbDNR.Text + ",";
            // The customer values are taken from the static fields, not the combo boxes. After
            // Restore_data these hold the selected items, or the earlier values where nothing was
            // selected.
            outstr = outstr + HiUtilityMainForm1.scmbC1 + ",";
            outstr = outstr + HiUtilityMainForm1.scmbC2 + ",";
            outstr = outstr + HiUtilityMainForm1.scmbC3 + ",";
            outstr = outstr + HiUtilityMainForm1.scmbC4 + ",";
            outstr = outstr + txbTesterName.Text + ",";
            // The user name also comes from the static field, so a name typed but not selected is
            // not saved.
            outstr = outstr + HiUtilityMainForm1.sUserName + ",";
            
            // Drops the trailing comma so the line has 24 fields, not 25 with an empty last one.
            outstr = outstr.Substring(0,outstr.Length-1);   

            // ReadLine in butLoad_Click strips this line ending, so it never reaches the last
            // field.
            outstr += "\r\n";

            // CreateText replaces any existing file.
            System.IO.StreamWriter sw = System.IO.File.CreateText(fname);
            // An I/O failure, such as a read-only file, throws out of this handler.
            sw.Write(outstr);
            sw.Close();

        }

        /// <summary>
        /// Fills the controls from the main form's static fields each time the form opens.
        /// </summary>
        private void PCloginForm1_Load(object sender, System.EventArgs e)
        {
            // The current user name is added as an item so that the SelectedItem assignment below
            // can select it.
            cmbUserName.Items.Add( HiUtilityMainForm1.sUserName );

            // The lists are filled before the SelectedItem assignments, because a selection can
            // only match an item already in the list.
            cmbC1.Items .Add ("CUSTOMER_A");
            cmbC1.Items .Add ("CUSTOMER_B");
            cmbC1.Items .Add ("Generic");
            cmbC2.Items .Add ("SITE_A");
            cmbC2.Items .Add ("SITE_B");
            cmbC2.Items.Add("Other");
            cmbC3.Items .Add ("CHINA");
            cmbC3.Items .Add ("MALAYSIA");
            cmbC3.Items .Add ("JAPAN");
            cmbC3.Items .Add ("US");
            cmbC3.Items.Add("UK");
            cmbC4.Items .Add ("XIAMEN");
            cmbC4.Items .Add ("SHENZHEN");
            cmbC4.Items .Add ("TORBETIX");
            cmbC4.Items .Add ("ODAWARA");
            cmbC4.Items .Add ("SAN JOSE");
            cmbC4.Items.Add("HAVANT");

            // A main-form value that matches no item, such as an empty string, leaves that combo
            // box with nothing selected.
            cmbC1.SelectedItem = HiUtilityMainForm1.scmbC1;
            cmbC2.SelectedItem = HiUtilityMainForm1.scmbC2;
            cmbC3.SelectedItem = HiUtilityMainForm1.scmbC3;
            cmbC4.SelectedItem = HiUtilityMainForm1.scmbC4;

            // These copies are unconditional, so whatever the main form holds, including an empty
            // string, replaces the text box contents.
            txbFCA.Text = HiUtilityMainForm1.sCAfilename;
            txbFCB.Text = HiUtilityMainForm1.sCBfilename;
            txbFCC.Text = HiUtilityMainForm1.sCCfilename;
            txbFCD.Text = HiUtilityMainForm1.sCDfilename;
            txbFCE.Text = HiUtilityMainForm1.sCEfilename;
            txbFCF.Text = HiUtilityMainForm1.sCFfilename;
            txbVI.Text = HiUtilityMainForm1.sVIfilename ;
            txbDNR.Text = HiUtilityMainForm1.sNRfilename;
            txbTesterName.Text = HiUtilityMainForm1.sTesterName ;
            // This matches the item added at the top of this method, so the current user always
            // starts selected.
            cmbUserName.SelectedItem = HiUtilityMainForm1.sUserName ;

            // The Port page comes to the front by selecting it (under Mono, BringToFront left the
            // PC Login page drawn over every other page until it was selected once).
            tabControl1.SelectedTab = tabPage2;

            // A flag of 1 checks the port, and any other value unchecks it. This replaces the
            // designer's default checks on ports 3 to 6.
            if (HiUtilityMainForm1.iselport[1] == 1)
                checkBox1.Checked = true;
            else
                checkBox1.Checked = false;
            if(HiUtilityMainForm1.iselport[2]==1)
                checkBox2.Checked = true;
            else
                checkBox2.Checked = false;
            if(HiUtilityMainForm1.iselport[3]==1)
                checkBox3.Checked = true;
            else
                checkBox3.Checked = false;
            if(HiUtilityMainForm1.iselport[4]==1)
                checkBox4.Checked = true;
            else
                checkBox4.Checked = false;
            if(HiUtilityMainForm1.iselport[5]==1)
                checkBox5.Checked = true;
            else
                checkBox5.Checked = false;
            if(HiUtilityMainForm1.iselport[6]==1)
                checkBox6.Checked = true;
            else
                checkBox6.Checked = false;
            if(HiUtilityMainForm1.iselport[7]==1)
                checkBox7.Checked = true;
            else
                checkBox7.Checked = false;
            if(HiUtilityMainForm1.iselport[8]==1)
                checkBox8.Checked = true;
            else
                checkBox8.Checked = false;
            if (HiUtilityMainForm1.iselport[9] == 1)
                checkBox9.Checked = true;
            else
                checkBox9.Checked = false;
            if (HiUtilityMainForm1.iselport[10] == 1)
                checkBox10.Checked = true;
            else
                checkBox10.Checked = false;


        }

        private void cmbUserName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// Contains uses string equality, which is case-sensitive, so "Bob" and "bob" can both be
        /// added. A new name is not selected automatically, so Close keeps the previous user until
        /// the new one is picked from the list.
        /// </summary>
        private void butAddUser_Click(object sender, System.EventArgs e)
        {
            // Adds the typed name only when it is non-empty and not already listed.
            if( !cmbUserName.Items.Contains( cmbUserName.Text ) )
            if(cmbUserName.Text != "")
            {
                cmbUserName.Items.Add (cmbUserName.Text);
            }
        }

        /// <summary>
        /// Removes the list entry whose text equals what is typed in the box.
        /// </summary>
        private void butDelUser_Click(object sender, System.EventArgs e)
        {
            // A typed name that is not in the list is cleared instead of removed.
            if( cmbUserName.Items.Contains( cmbUserName.Text ) )
            {
                cmbUserName.Items.Remove( cmbUserName.Text );
            }
            else
                cmbUserName.Text = "";
        }

        /// <summary>
        /// Closes without Restore_data, so the main form keeps its previous settings.
        /// </summary>
        private void butCancel_Click_1(object sender, System.EventArgs e)
        {
            // Restore_data is skipped here, so edits made in the dialog are simply discarded.
            this.Close();
        }

        /// <summary>
        /// Applies the edits to the main form's static fields, then closes.
        /// </summary>
        private void butClose_Click(object sender, System.EventArgs e)
        {
            // The controls are read into the static fields before Close, while the form is still
            // open.
            Restore_data();
            Close();
        }

        /// <summary>
        /// Pushes every control's value into HiUtilityMainForm1's static fields, which are the only
        /// channel back to the main window. For the combo boxes it stores the selected item, not
        /// the typed text, and with no item selected it keeps the old value.
        /// </summary>
        private void Restore_data()
        {
            // A checked box becomes flag 1 and an unchecked box becomes 0, the same encoding
            // PCloginForm1_Load reads and the saved file holds.
            if (checkBox1.Checked == true)
                HiUtilityMainForm1.iselport[1] = 1;
            else
                HiUtilityMainForm1.iselport[1] = 0;
            if (checkBox2.Checked == true)
                HiUtilityMainForm1.iselport[2] = 1;
            else
                HiUtilityMainForm1.iselport[2] = 0;
            if (checkBox3.Checked == true)
                HiUtilityMainForm1.iselport[3] = 1;
            else
                HiUtilityMainForm1.iselport[3] = 0;
            if (checkBox4.Checked == true)
                HiUtilityMainForm1.iselport[4] = 1;
            else
                HiUtilityMainForm1.iselport[4] = 0;
            if (checkBox5.Checked == true)
                HiUtilityMainForm1.iselport[5] = 1;
            else
                HiUtilityMainForm1.iselport[5] = 0;
            if (checkBox6.Checked == true)
                HiUtilityMainForm1.iselport[6] = 1;
            else
                HiUtilityMainForm1.iselport[6] = 0;
            if (checkBox7.Checked == true)
                HiUtilityMainForm1.iselport[7] = 1;
            else
                HiUtilityMainForm1.iselport[7] = 0;
            if (checkBox8.Checked == true)
                HiUtilityMainForm1.iselport[8] = 1;
            else
                HiUtilityMainForm1.iselport[8] = 0;
            if (checkBox9.Checked == true)
                HiUtilityMainForm1.iselport[9] = 1;
            else
                HiUtilityMainForm1.iselport[9] = 0;
            if (checkBox10.Checked == true)
                HiUtilityMainForm1.iselport[10] = 1;
            else
                HiUtilityMainForm1.iselport[10] = 0;

            // Lists each port's flag as "n : flag" in listBox1 for inspection. Nothing reads these
            // entries.
            listBox1.Items.Add("for debug");
            // Each call appends 11 entries, the "for debug" header and ten "n : flag" lines. After
            // two Saves the list holds 23 items, counting the designer's starting one.
            for (int n = 1; n < 11; n++)
                listBox1.Items.Add(n.ToString() + " : " + HiUtilityMainForm1.iselport[n].ToString());

            // The text boxes are copied without any check, so clearing a box clears the main
            // form's value. This differs from the combo boxes below, which keep the old value when
            // nothing is selected.
            HiUtilityMainForm1.sCAfilename = txbFCA.Text;
            HiUtilityMainForm1.sCBfilename = txbFCB.Text;
            HiUtilityMainForm1.sCCfilename = txbFCC.Text;
            HiUtilityMainForm1.sCDfilename = txbFCD.Text;
            HiUtilityMainForm1.sCEfilename = txbFCE.Text;
            HiUtilityMainForm1.sCFfilename = txbFCF.Text;
            HiUtilityMainForm1.sVIfilename = txbVI.Text;
            HiUtilityMainForm1.sNRfilename = txbDNR.Text;

            // The tester name is copied exactly as typed. The designer limits this box to 16
            // characters.
            HiUtilityMainForm1.sTesterName = txbTesterName.Text ;
            if (cmbUserName.SelectedItem != null)
                HiUtilityMainForm1.sUserName = cmbUserName.SelectedItem.ToString() ;
            if (cmbC1.SelectedItem != null)
                HiUtilityMainForm1.scmbC1 = cmbC1.SelectedItem.ToString() ;
            if (cmbC2.SelectedItem != null)
                HiUtilityMainForm1.scmbC2 = cmbC2.SelectedItem.ToString();
            if (cmbC3.SelectedItem != null)
                HiUtilityMainForm1.scmbC3 = cmbC3.SelectedItem.ToString();
            if (cmbC4.SelectedItem != null)
                HiUtilityMainForm1.scmbC4 = cmbC4.SelectedItem.ToString();

        }


        #endregion



    }
}
