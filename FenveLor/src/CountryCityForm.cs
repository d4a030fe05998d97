/*
 * Lets the user choose a customer country and city from two editable combo lists, add or remove
 * list entries, and store the choices. The data lives in static fields of HiUtilityMainForm1: the
 * working folder, the two chosen values and the window size. On load, each combo gets the built-in
 * defaults and then the contents of Country.dat or City.dat through CmbTool, and the last stored
 * choices are shown as text. Picking an item copies it into the shared field and marks the visit
 * as changed. The Close button then saves the window size and, if anything was picked, rewrites
 * CntryCty.ini before closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// Has no return value; it reports back only through the HiUtilityMainForm1 fields and the
    /// files it writes.
    /// </summary>
    public class CountryCityForm : Form
    {
        /// <summary>
        /// Default lists, added to the combos before the data files are read. They are static, so
        /// replacements made through the ref calls outlast this instance.
        /// </summary>
        private static string[] sC3country = new string[5]
        {
            "CHINA",
            "MALAYSIA",
            "JAPAN",
            "US",
            "UK"
        };

        /// <summary>
        /// The six cities are not linked by index to the five countries, and each list is loaded
        /// and saved on its own.
        /// </summary>
        private static string[] sC4city = new string[6]
        {
            "SHENZHEN",
            "XIAMEN",
            "TORBETIX",
            "ODAWARA",
            "SAN JOSE",
            "HAVANT"
        };

        /// <summary>
        /// Does all reading and writing of the list files; the form only passes it a combo, a
        /// static array and a file path.
        /// </summary>
        private CmbTool cmbt = new CmbTool();
        private ShowBox Mes = new ShowBox();
        /// <summary>
        /// With MF_BYCOMMAND (0), RemoveMenu reads nPosition as a command ID rather than a menu
        /// position, so SC_CLOSE names the close command itself.
        /// </summary>
        private const uint SC_CLOSE = 61536;
        private const uint MF_BYCOMMAND = 0;
        private ComboBox cmbC4;
        private ComboBox cmbC3;
        private Label lblCF4;
        private Label lblCF3;
        private Button butDelCountry;
        private Button butAddCountry;
        private Button butAddCity;
        private Button butDelCity;
        private Label lblCity;
        private ToolTip tipCntryCty;
        private GroupBox gbCinf;
        private IContainer components;
        /// <summary>
        /// Set only after both choices exist, right before Close is called.
        /// </summary>
        private bool bFinished;
        /// <summary>
        /// Set by either selection handler and never cleared, so a single pick during a visit makes
        /// Close rewrite CntryCty.ini.
        /// </summary>
        private bool bchange;
        private Button butClose;

        public CountryCityForm()
        {
            this.InitializeComponent();
            // Reading Handle forces the window handle to be created here in the constructor.
            // Removing SC_CLOSE from the system menu also disables the title-bar close box, so the
            // Close button is the only way out.
            IntPtr systemMenu = CountryCityForm.GetSystemMenu(this.Handle, 0U);
            CountryCityForm.RemoveMenu(systemMenu, SC_CLOSE, MF_BYCOMMAND);
            this.Text = "Country and City   " + HiUtilityMainForm1.sPrev;
            // Restores the size kept in the shared width and height fields. butClose_Click writes
            // it back.
            new WinSize().setWinSize(this, ref HiUtilityMainForm1.iwCtrCty, ref HiUtilityMainForm1.ihCtrCty);
        }

        [DllImport("USER32.DLL", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(
          IntPtr hWnd,
          uint bRevert);

        [DllImport("USER32.DLL", EntryPoint = "RemoveMenu")]
        private static extern uint RemoveMenu(
          IntPtr hMenu,
          uint nPosition,
          uint wFlags);

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.butDelCountry = new Button();
            this.butAddCountry = new Button();
            this.gbCinf = new GroupBox();
            this.butDelCity = new Button();
            this.butAddCity = new Button();
            this.cmbC4 = new ComboBox();
            this.lblCF4 = new Label();
            this.lblCF3 = new Label();
            this.cmbC3 = new ComboBox();
            this.lblCity = new Label();
            this.butClose = new Button();
            this.tipCntryCty = new ToolTip(components);
            this.gbCinf.SuspendLayout();
            this.SuspendLayout();
            this.butDelCountry.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.butDelCountry.Location = new Point(224, 64);
            this.butDelCountry.Name = "butDelCountry";
            this.butDelCountry.Size = new Size(64, 24);
            this.butDelCountry.TabIndex = 12;
            this.butDelCountry.Text = "Delete";
            this.butDelCountry.Click += new EventHandler(this.butDelCountry_Click);
            this.butAddCountry.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.butAddCountry.Location = new Point(136, 64);
            this.butAddCountry.Name = "butAddCountry";
            this.butAddCountry.Size = new Size(64, 24);
            this.butAddCountry.TabIndex = 11;
            this.butAddCountry.Text = "Add";
            this.butAddCountry.Click += new EventHandler(this.butAddCountry_Click);
            this.gbCinf.Controls.Add(butDelCity);
            this.gbCinf.Controls.Add(butAddCity);
            this.gbCinf.Controls.Add(cmbC4);
            this.gbCinf.Controls.Add(lblCF4);
            this.gbCinf.Controls.Add(lblCF3);
            this.gbCinf.Controls.Add(cmbC3);
            this.gbCinf.Controls.Add(butAddCountry);
            this.gbCinf.Controls.Add(butDelCountry);
            this.gbCinf.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.gbCinf.Location = new Point(8, 16);
            this.gbCinf.Name = "gbCinf";
            this.gbCinf.Size = new Size(320, 192);
            this.gbCinf.TabIndex = 0;
            this.gbCinf.TabStop = false;
            this.gbCinf.Text = "Customer Information";
            this.butDelCity.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.butDelCity.Location = new Point(224, 152);
            this.butDelCity.Name = "butDelCity";
            this.butDelCity.Size = new Size(64, 24);
            this.butDelCity.TabIndex = 14;
            this.butDelCity.Text = "Delete";
            this.butDelCity.Click += new EventHandler(this.butDelCity_Click);
            this.butAddCity.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.butAddCity.Location = new Point(136, 152);
            this.butAddCity.Name = "butAddCity";
            this.butAddCity.Size = new Size(64, 24);
            this.butAddCity.TabIndex = 13;
            this.butAddCity.Text = "Add";
            this.butAddCity.Click += new EventHandler(this.butAddCity_Click);
            this.cmbC4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.cmbC4.ImeMode = ImeMode.Disable;
            this.cmbC4.Location = new Point(128, 112);
            this.cmbC4.Name = "cmbC4";
            this.cmbC4.Size = new Size(184, 21);
            this.cmbC4.TabIndex = 2;
            this.cmbC4.KeyPress += new KeyPressEventHandler(this.cmbC4_KeyPress);
            this.cmbC4.SelectedIndexChanged += new EventHandler(this.cmbC4_SelectedIndexChanged);
            this.lblCF4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.lblCF4.Location = new Point(8, 120);
            this.lblCF4.Name = "lblCF4";
            this.lblCF4.Size = new Size(112, 16);
            this.lblCF4.TabIndex = 45;
            this.lblCF4.Text = "Customer City";
            this.lblCF3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.lblCF3.Location = new Point(8, 32);
            this.lblCF3.Name = "lblCF3";
            this.lblCF3.Size = new Size(120, 16);
            this.lblCF3.TabIndex = 44;
            this.lblCF3.Text = "Customer Country";
            this.cmbC3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.cmbC3.ImeMode = ImeMode.Disable;
            this.cmbC3.Location = new Point(128, 24);
            this.cmbC3.Name = "cmbC3";
            this.cmbC3.Size = new Size(184, 21);
            this.cmbC3.TabIndex = 1;
            this.cmbC3.KeyPress += new KeyPressEventHandler(this.cmbC3_KeyPress);
            this.cmbC3.SelectedIndexChanged += new EventHandler(this.cmbC3_SelectedIndexChanged);
            this.lblCity.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.lblCity.Location = new Point(32, 224);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new Size(152, 16);
            this.lblCity.TabIndex = 30;
            this.butClose.Location = new Point(224, 224);
            this.butClose.Name = "butClose";
            this.butClose.Size = new Size(88, 24);
            this.butClose.TabIndex = 31;
            this.butClose.Text = "Close";
            this.butClose.Click += new EventHandler(this.butClose_Click);
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(342, 261);
            this.Controls.Add(butClose);
            this.Controls.Add(gbCinf);
            this.Controls.Add(lblCity);
            this.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.MinimumSize = new Size(350, 288);
            this.Name = "CountryCityForm";
            this.Load += new EventHandler(this.CountryCityForm1_Load);
            this.gbCinf.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Order matters: defaults go in first, then the file data merged through the helper, then
        /// the stored choices as plain text, and tooltips last.
        /// </summary>
        private void CountryCityForm1_Load(object sender, EventArgs e)
        {
            // File names are appended straight to sutyfolder, so the folder string must end with a
            // path separator.
            if (!Directory.Exists(HiUtilityMainForm1.sutyfolder))
                Directory.CreateDirectory(HiUtilityMainForm1.sutyfolder);
            this.cmbC3.Items.AddRange((object[]) CountryCityForm.sC3country);
            this.cmbC4.Items.AddRange((object[]) CountryCityForm.sC4city);
            // The array is passed by ref, so the helper can replace the static list. Whatever it
            // leaves there is what the add and delete buttons and later instances of this form
            // see.
            this.cmbt.load_cmbdata(this.cmbC3, ref CountryCityForm.sC3country, HiUtilityMainForm1.sutyfolder + "Country.dat");
            this.cmbt.load_cmbdata(this.cmbC4, ref CountryCityForm.sC4city, HiUtilityMainForm1.sutyfolder + "City.dat");
            // Shows the last stored choices as text; an empty stored value leaves the edit box
            // blank.
            this.cmbC3.Text = HiUtilityMainForm1.scmbC3;
            this.cmbC4.Text = HiUtilityMainForm1.scmbC4;
            this.settooltip();
        }

        private void settooltip()
        {
            this.tipCntryCty.SetToolTip(cmbC3, "Select or input Customer Country.");
            this.tipCntryCty.SetToolTip(butAddCountry, "Register Customer Country to the list.");
            this.tipCntryCty.SetToolTip(butDelCountry, "Remove Customer Country from the list.");
            this.tipCntryCty.SetToolTip(cmbC4, "Select or input Customer City.");
            this.tipCntryCty.SetToolTip(butAddCity, "Register Customer City to the list.");
            this.tipCntryCty.SetToolTip(butDelCity, "Remove Customer City from the list.");
            this.tipCntryCty.SetToolTip(butClose, "Close this window.");
        }

        private void Form1_Closing(object sender, CancelEventArgs e)
        {
            if (this.bFinished)
                e.Cancel = false;
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Closing needs both stored choices to be non-empty. Otherwise one or two warnings appear,
        /// the form stays open and the button is enabled again.
        /// </summary>
        private void butClose_Click(object sender, EventArgs e)
        {
            // Disabled while the handler runs so a second click cannot start another pass.
            this.butClose.Enabled = false;
            // Checks the values stored by the selection handlers, not the combo text, so typing
            // alone does not set them.
            if (HiUtilityMainForm1.scmbC3 == "")
                this.Mes.Warning("Please input Customer Country!");
            if (HiUtilityMainForm1.scmbC4 == "")
                this.Mes.Warning("Please input Customer City!");
            if (HiUtilityMainForm1.scmbC3 != "" && HiUtilityMainForm1.scmbC4 != "")
            {
                // The size is captured before closing so the next constructor can restore it.
                new WinSize().getWinSize(this, ref HiUtilityMainForm1.iwCtrCty, ref HiUtilityMainForm1.ihCtrCty);
                // The settings file is rewritten only when a list item was picked during this
                // visit. The window size is stored every time.
                if (this.bchange)
                    this.save_countrycity();
                this.bFinished = true;
                this.Close();
            }
            this.butClose.Enabled = true;
        }

        private void save_countrycity()
        {
            // CreateText overwrites any existing file. With JAPAN and TORBETIX picked, the file
            // holds two CRLF-ended lines, "Country=JAPAN" and "City=TORBETIX".
            StreamWriter streamWriter = File.CreateText(HiUtilityMainForm1.sutyfolder + "CntryCty.ini");
            streamWriter.Write("Country=" + HiUtilityMainForm1.scmbC3 + "\r\n");
            streamWriter.Write("City=" + HiUtilityMainForm1.scmbC4 + "\r\n");
            streamWriter.Close();
        }

        /// <summary>
        /// Only keystrokes go through this filter; text set in code, such as the stored choices on
        /// load, is not checked. A new Regex is built on every key press.
        /// </summary>
        private void cmbC3_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Drops any key outside this class: backspace, Enter, space, '#', '(' through '+', '-'
            // through '/', digits and ASCII letters.
            if (new Regex("[^\b\r #(-+-/0-9A-Za-z]").IsMatch(e.KeyChar.ToString()))
                e.Handled = true;
        }

        private void cmbC4_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter as the country box, so both fields accept the same characters.
            if (new Regex("[^\b\r #(-+-/0-9A-Za-z]").IsMatch(e.KeyChar.ToString()))
                e.Handled = true;
        }

        /// <summary>
        /// A SelectedIndex of -1 means no list item is chosen, so the handler returns and leaves
        /// the stored value as it was.
        /// </summary>
        private void cmbC3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbC3.SelectedIndex == -1)
                return;
            this.cmbC3.Enabled = false;
            HiUtilityMainForm1.scmbC3 = this.cmbC3.SelectedItem.ToString();
            // lblCity shows whichever value was picked last, either a country or a city.
            this.lblCity.Text = HiUtilityMainForm1.scmbC3;
            this.bchange = true;
            this.cmbC3.Enabled = true;
        }

        private void cmbC4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbC4.SelectedIndex == -1)
                return;
            this.cmbC4.Enabled = false;
            HiUtilityMainForm1.scmbC4 = this.cmbC4.SelectedItem.ToString();
            this.lblCity.Text = HiUtilityMainForm1.scmbC4;
            this.bchange = true;
            this.cmbC4.Enabled = true;
        }

        /// <summary>
        /// The static array is passed by ref, so any array the helper builds replaces the shared
        /// country list for this and later instances.
        /// </summary>
        private void butAddCountry_Click(object sender, EventArgs e)
        {
            this.butAddCountry.Enabled = false;
            this.cmbt.save_add_cmbdata(this.cmbC3, ref CountryCityForm.sC3country, HiUtilityMainForm1.sutyfolder + "Country.dat");
            this.butAddCountry.Enabled = true;
        }

        private void butDelCountry_Click(object sender, EventArgs e)
        {
            this.butDelCountry.Enabled = false;
            this.cmbt.save_del_cmbdata(this.cmbC3, ref CountryCityForm.sC3country, HiUtilityMainForm1.sutyfolder + "Country.dat");
            this.butDelCountry.Enabled = true;
        }

        /// <summary>
        /// Works like the country handlers, using the city combo, the city list and City.dat.
        /// </summary>
        private void butAddCity_Click(object sender, EventArgs e)
        {
            this.butAddCity.Enabled = false;
            this.cmbt.save_add_cmbdata(this.cmbC4, ref CountryCityForm.sC4city, HiUtilityMainForm1.sutyfolder + "City.dat");
            this.butAddCity.Enabled = true;
        }

        private void butDelCity_Click(object sender, EventArgs e)
        {
            this.butDelCity.Enabled = false;
            this.cmbt.save_del_cmbdata(this.cmbC4, ref CountryCityForm.sC4city, HiUtilityMainForm1.sutyfolder + "City.dat");
            this.butDelCity.Enabled = true;
        }
    }
}
