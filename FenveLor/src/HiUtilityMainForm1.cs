using System;
using System.IO;
using System.Windows.Forms;

namespace FenveLor
{
    /// <summary>
    /// HiUtil's main window. Its static fields are the state every dialog reads and writes
    /// (folders, edition, station, definition files, code tables, window sizes, the drive
    /// record); the buttons open the dialogs.
    /// </summary>
    public class HiUtilityMainForm1 : System.Windows.Forms.Form
    {
        //------ folders and program
        public static string sutyfolder = Application.StartupPath + "\\uty\\";
        /// <summary>
        /// Unlike sutyfolder, this folder and sdbfolder have no trailing backslash. A name joined
        /// to them needs a leading backslash, as GlReq.cfg does.
        /// </summary>
        public static string shitestfoler = Application.StartupPath;
        public static string sdbfolder = Application.StartupPath + "\\log";
        /// <summary>
        /// sPrev is the version shown in the window titles and the About box, and it is written to
        /// uty\Login.ini as LoginVer.
        /// </summary>
        public static string sPrev = "1.0";
        /// <summary>
        /// Stays "S" unless uty\HiUtilreg.cfg exists when the form loads, in which case it becomes
        /// "E".
        /// </summary>
        public static string sEdition = "S";
        public static string sUtiltiyType = "Nomal";
        public static string sVelviBexVer = "";
        public static string sVelviBexBuild = "";
        public static string sSTDErrDetail = "";
        public static bool blGoogle = false;
        public static bool bCCchg_selectable = true;
        //------ station
        public static string sUserName = "";
        public static string sTesterName = "";
        public static string scmbC1 = "";
        public static string scmbC2 = "";
        public static string scmbC3 = "";
        public static string scmbC4 = "";
        public static string scmbC5 = "";
        public static string scmbEUN = "";
        public static int[] iselport = new int[11];
        public static int iport = 0;
        //------ definition files
        public static string sCAfilename = "";
        public static string sCBfilename = "";
        public static string sCCfilename = "";
        public static string sCDfilename = "";
        public static string sCEfilename = "";
        public static string sCFfilename = "";
        public static string sVIfilename = "";
        public static string sNRfilename = "";
        /// <summary>
        /// Static initializers run in declaration order, so sutyfolder must stay declared above
        /// these paths. If it were declared after them, it would still be null here and each path
        /// would be only the bare file name, such as CA_ADD.csv.
        /// </summary>
        public static string sCAAddfilename = sutyfolder + "CA_ADD.csv";
        public static string sCBAddfilename = sutyfolder + "CB_ADD.csv";
        public static string sCAUSERfilename = sutyfolder + "CA_USER.csv";
        public static string sCBUSERfilename = sutyfolder + "CB_USER.csv";
        public static string sCHFfilename = sutyfolder + "CHF.csv";
        public static string sCHFAddfilename = sutyfolder + "CHF_ADD.csv";
        public static string sCHLfilename = sutyfolder + "CHL.csv";
        public static string sCHLAddfilename = sutyfolder + "CHL_ADD.csv";
        //------ code tables
        public static string sCAtag = "";
        public static string sCBtag = "";
        public static uint uiCAmode, uiCBmode, uiCDmode, uiVImode, uiNRmode;
        /// <summary>
        /// The code tables start as empty arrays, not null, so their Length can be read before any
        /// definition file is loaded.
        /// </summary>
        public static string[] sCAcode = new string[0], sCAdcrp = new string[0];
        public static string[] sCBcode = new string[0], sCBdcrp = new string[0];
        public static string[] sVIcode = new string[0], sVIdcrp = new string[0];
        public static uint[] uiVIweight = new uint[0], uiVIfa1err = new uint[0], uiVIoaterr = new uint[0];
        public static string[] sNRcode = new string[0], sNRdcrp = new string[0];
        public static string[] sNRstderr = new string[0], sNRstddcr = new string[0];
        public static uint[] uiNRweight = new uint[0], uiNRfa1err = new uint[0], uiNRoaterr = new uint[0];
        //------ drive record
        public static string sModelid = "", sModel = "", sSn = "", sCsn = "", sCPN = "", sLsn = "", sPN = "", sDPN = "";
        public static string sCAdat = "", sCBdat = "", sCCdat = "", sCDdat = "", sCEdat = "", sCFdat = "", sCGdat = "", sCIdat = "";
        // The fail date starts at today (Drive Login selects this month's entry by value).
        public static string sYearNow = DateTime.Now.ToString("yyyy");
        /// <summary>
        /// sYear copies sYearNow, so it also depends on declaration order. All date parts are taken
        /// once, when the class initializes.
        /// </summary>
        public static string sYear = sYearNow, sMonth = DateTime.Now.ToString("MM"), sDay = DateTime.Now.ToString("dd");
        public static string sWeek = "", sFaildate = "";
        public static string sDayMfg = "", sMonthMfg = "", sYearMfg = "", sMFGdate = "";
        public static string sVIerr = "", sErrFAL1 = "", sErrFAL1N = "", sErrOAT = "", sDatetime = "", sComment = "";
        public static uint uiVIerr = 0;
        public static ulong ulVistatus = 0;
        public static string[] sSN = new string[0];
        /// <summary>
        /// Starts with no rows. Every row has 35 columns.
        /// </summary>
        public static string[,] drive_data = new string[0, 35];
        //------ window sizes (WinSize.dat)
        public static int iwMain, ihMain, iwDrvLogin, ihDrvLogin, iwDNRLogin, ihDNRLogin;
        /// <summary>
        /// This is the only window size with a default. The other sizes start at 0.
        /// </summary>
        public static int iwCtrCty = 350, ihCtrCty = 288;
        public static int iwAbout, ihAbout, iwDrvPrtNmbr, ihDrvPrtNmbr, iwSNReg, ihSNReg, iwMfgidReg, ihMfgidReg;

        private System.Windows.Forms.Button butDrvLogin;
        private System.Windows.Forms.Button butDNRLogin;
        private System.Windows.Forms.Button butPCLogin;
        private System.Windows.Forms.Button butSNReg;
        private System.Windows.Forms.Button butMfgidReg;
        private System.Windows.Forms.Button butCtrCty;
        private System.Windows.Forms.Button butAbout;

        public HiUtilityMainForm1()
        {
            InitializeComponent();
            this.Text = "HiUtil Ver" + sPrev;
        }

        private void InitializeComponent()
        {
            this.butDrvLogin = new System.Windows.Forms.Button();
            this.butDNRLogin = new System.Windows.Forms.Button();
            this.butPCLogin = new System.Windows.Forms.Button();
            this.butSNReg = new System.Windows.Forms.Button();
            this.butMfgidReg = new System.Windows.Forms.Button();
            this.butCtrCty = new System.Windows.Forms.Button();
            this.butAbout = new System.Windows.Forms.Button();
            this.SuspendLayout();
            System.Windows.Forms.Button[] buts = { butDrvLogin, butDNRLogin, butPCLogin, butSNReg, butMfgidReg, butCtrCty, butAbout };
            string[] stexts = { "Drive Login", "DNR Login", "PC Login", "Register/Delete Serial Number", "Register/Delete MFG ID", "Country and City", "About" };
            for (int i = 0; i < buts.Length; i++)
            {
                buts[i].Location = new System.Drawing.Point(24, 16 + i * 40);
                buts[i].Size = new System.Drawing.Size(272, 32);
                buts[i].TabIndex = i;
                buts[i].Text = stexts[i];
                buts[i].Click += new System.EventHandler(this.but_Click);
                this.Controls.Add(buts[i]);
            }
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(320, 308);
            this.Name = "HiUtilityMainForm1";
            this.Load += new System.EventHandler(this.HiUtilityMainForm1_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.HiUtilityMainForm1_Closing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its common dialogs and for OLE
        /// features such as the clipboard.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new HiUtilityMainForm1());
        }

        /// <summary>
        /// Loads the station state: VelviBex.ini, uty\UserLogin.ini (which names the customer and
        /// so the HiUtilini file), the definition file names, country and city, window sizes. The
        /// edition follows VelviBex's own switches: uty\HiUtilreg.cfg (login records, "E") and
        /// GlReq.cfg (the Google log).
        /// </summary>
        private void HiUtilityMainForm1_Load(object sender, System.EventArgs e)
        {
            // chk_userloginini must run before chk_hiutilini, because UserLogin.ini names the
            // customer and so the HiUtilini file.
            ChkIni ci = new ChkIni();
            ci.chk_hitestini();
            ci.chk_userloginini();
            ci.chk_hiutilini();
            ci.chk_countrycity();
            // The edition and the Google flag are decided on every start from whether the files
            // exist. Their contents are not read.
            sEdition = File.Exists(sutyfolder + "HiUtilreg.cfg") ? "E" : "S";
            blGoogle = File.Exists(shitestfoler + "\\GlReq.cfg");
            // VelviBex reads the login version for its logs from uty\Login.ini.
            new Csvtool().OverWriteText("[LoginMain]\r\nLoginVer=" + sPrev + "\r\n", sutyfolder + "Login.ini", System.Text.Encoding.ASCII);
            WinSize ws = new WinSize();
            ws.getWinSize(this, ref iwMain, ref ihMain);
            ws.loadWinSize();
            ws.setWinSize(this, ref iwMain, ref ihMain);
        }

        private void HiUtilityMainForm1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WinSize ws = new WinSize();
            ws.getWinSize(this, ref iwMain, ref ihMain);
            ws.saveWinSize();
        }

        private void but_Click(object sender, System.EventArgs e)
        {
            // f stays null only for the About button, or for any other sender. Those get a message
            // box with the version instead of a form.
            Form f = null;
            if (sender == butDrvLogin) f = new DriveLoginForm1();
            if (sender == butDNRLogin) f = new DNRloginForm1();
            if (sender == butPCLogin) f = new PCloginForm1(0);
            if (sender == butSNReg) f = new SNReg();
            if (sender == butMfgidReg) f = new MfgidReg();
            if (sender == butCtrCty) f = new CountryCityForm();
            // The dialog is modal with this form as owner, so the main window waits until it
            // closes. A new dialog is built on every click.
            if (f != null) f.ShowDialog(this);
            else MessageBox.Show(this, "HiUtil Ver" + sPrev, "About", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
