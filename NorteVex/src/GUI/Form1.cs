/*
 * Main window of a drive test program, built in a fixed order: the constructor shows a splash
 * screen, creates the controls, then runs StartUp. StartUp builds the window title from the shared
 * security level and customer flag, loads configuration, and regenerates pci.ini. It compares the
 * new pci.ini against a snapshot taken before regeneration, and opens the PCI card check dialog
 * when they differ or portinfo.xml is absent. It then loads port and HBA data, marks every port
 * status as 2, starts the LED device once, and loads product info. The ATA and SCSI per-port state
 * lives in parallel arrays indexed by port number and sized by MAXPORTNUMBER.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

using NorteVex.Common;
using VelviBex.LEDOperations;
using System.Collections.Generic;

namespace NorteVex.GUI
{
    /// <summary>
    /// メインフォーム Functions
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 MoveWindow sets a window's position and size from its handle in one call; a
        /// nonzero bRepaint asks the window to repaint afterwards.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int MoveWindow(IntPtr hwnd,int x,int y,int nWidth,int nHeight,int bRepaint);

        /*****************************************************
            Constants
        *****************************************************/
        private const byte MAXPORTNUMBER = 10;
        /// <summary>
        /// Sizes the second dimension of the ATA and SCSI step-result arrays, so a port can hold
        /// results for at most 50 steps.
        /// </summary>
        private const byte MAXTESTITEM = 50;          // Max number of Test-Sequence
        /// <summary>
        /// Shown with the "0.00" format both in the title and in labRev, so 2.34F appears as
        /// "2.34".
        /// </summary>
        private const float ProgramREV = 2.34F;          // Program Revision

        /// <summary>
        /// StartUp adds a title suffix only for values 1, 2 and 3; with 0 the switch adds nothing
        /// and only a trailing space is appended.
        /// </summary>
        private const byte CustomerFlag = 0;          // 0:Normal version  other:customer version
        private const byte SelfTestPriority = 1;      // 0:Legacy in pci.ini 1:HBA FirstPort

        private const int BAR_PCI   =  0;
        private const int BAR_SCAN  =  2;
        private const int BAR_TESTALL  =  4;
        private const int BAR_TESTABT  =  5;
        private const int BAR_LOADSCT  =  7;
        private const int BAR_EDITSCT  =  8;
        /// <summary>
        /// Besides its place in this group, StartUp uses this value as the security-level
        /// threshold: levels from 5 up to 9 count as Expert, and 10 or more count as Master.
        /// </summary>
        private const int BAR_LOGIN = 10;
        private const int BAR_ROMCHK = 24;
        private const int BAR_LOGIN_ENG = 26;

        /// <summary>
        /// Status codes kept far apart (0, 555, 666, 888, 999) so that no two share a value.
        /// </summary>
        private const int TEST_SET_COMPLETE = 0;
        private const int GOTO_NEXT_STEP = 555;
        private const int NOT_SUPPORTED = 666;
        private const int TEST_STOP = 888;
        private const int TEST_END = 999;
        /// <summary>
        /// Public, so other classes can name the interface mode by these three distinct values.
        /// </summary>
        public const byte INTERFACE_BOTH = 1;              // Use ST6300D and ST3300D simultaniously (Disp/Progress machanism)
        public const byte INTERFACE_ATA = 2;               // Use ST6300D or ST3300D (Disp/Progress machanism)
        public const byte INTERFACE_SCSI = 3;              // Use ST6300S or ST3300S or ST6000S or ST8000S (Disp/Progress machanism)
        /// <summary>
        /// Twips-scale widths for the step name and step status columns.
        /// </summary>
        private const int m_COLWIDTH_STEPNAME = 2200;
        private const int m_COLWIDTH_STEPSTS = 1500;
        /// <summary>
        /// Column indices for the port grids, from 0 to 9; FLEX_ROWHEAD shares index 0 with
        /// FLEX_START.
        /// </summary>
        public const int FLEX_START     = 0;
        public const int FLEX_PORT      = 1;
        public const int FLEX_MODEL     = 2;
        public const int FLEX_SNUM      = 3;
        public const int FLEX_FW        = 4;
        public const int FLEX_ENDLBA    = 5;
        public const int FLEX_STATUS    = 6;
        public const int FLEX_RESULT    = 7;
        public const int FLEX_TESTNM    = 8;
        public const int FLEX_PER       = 9;
        public const int FLEX_ROWHEAD   = 0;

        /// <summary>
        /// Judgement mode codes; Judge_NotNFF is 0, the default value of a byte field.
        /// </summary>
        private const Byte Judge_NotNFF = 0;
        private const Byte Judge_Apple  = 1;
        private const Byte Judge_TORRITIX1  = 2; // ZFxxxx or ZDxxxx
        private const Byte Judge_TORRITIX2  = 3; // xxx0x
        private const Byte Judge_TORRITIX3  = 4; // xxx8x
        /// <summary>
        /// These two range values sit between TORRITIX3 and TORRITIX4, so the numbers do not follow the
        /// TORRITIX order.
        /// </summary>
        private const Byte Judge_EndRange     = 5;
        private const Byte Judge_ContinueRange= 6;
        private const Byte Judge_TORRITIX4  = 7; // xxx1x
        private const Byte Judge_TORRITIX_Punc = 8; // Puncturing
        private const Byte Judge_Go_NoGo = 9; // GO/NoGo

        /// <summary>
        /// Drive kind codes 1 and 2; the separate iBOTH_HDD/iIDE_HDD/iSCSI_HDD set below numbers
        /// IDE as 2, not 1.
        /// </summary>
        private const byte iIDEDrive    = 1;
        private const byte iSCSIDrive   = 2;

        /// <summary>
        /// The port count, MAXPORTNUMBER, which also sizes the per-port arrays below.
        /// </summary>
        public static byte pMaxPortNumber      {get{return MAXPORTNUMBER;}}
        /// <summary>
        /// Static read-only wrappers, so other classes can read the limits without a Form1
        /// instance.
        /// </summary>
        public static byte pMaxTestItem        {get{            return MAXTESTITEM;}}
        public static float pProgramREV         {get{            return ProgramREV;}}

        private const byte iBOTH_HDD    = 1;
        private const byte iIDE_HDD     = 2;
        private const byte iSCSI_HDD    = 3;

        /// <summary>
        /// Static, so the one level is shared by all code; StartUp reads it to choose the title
        /// mode text and letter.
        /// </summary>
        public static byte pSecurityLevel
        {
            get{return SecurityLevel;}
            set{SecurityLevel = value;}
        }
        public static byte pCustomerFlag { get { return CustomerFlag; } }
        /// <summary>
        /// Turnkey版(0)/Engineer版(1)判断判断用変数
        /// </summary>
        public static byte pBuildNumber { get { return BuildNumber; } }

        /// <summary>
        /// Passed to CLEDOperations when StartUp creates the LED object.
        /// </summary>
        public static string pLEDDeviceName { get { return sLEDDeviceName; } }
        /*****************************************************
            ATA Attributes
        *****************************************************/
        // Drive Info (Program Specific)
            private ArrayList m_alBarCodeData;
            private UserInfoStruct m_userInfo;

        // Progress Dialog
            frmProgress frmPrgrs;

        // PortInfo Grid
            // ATA Drive Info
            private string[,] m_ATAPortDrives;
            /// <summary>
            /// Two-dimensional string tables, one for ATA drives and one for SCSI drives.
            /// </summary>
            private string[,] m_SCSIPortDrives;
            private int m_iTestDriveType;

            // NFF Judge
            public static int	m_EventLimit;
            public static int	m_DefectLimit;
            public static int	m_POHLimit;

            // LED Ctrl Object.
            private CLEDOperations m_LedIO;
            
            /// <summary>
            /// Public flag that other code can read or set.
            /// </summary>
            public bool blScriptLocked;

        private MainMenu mainMenu1;
        private MenuItem menuConfig;
        private MenuItem menuPCICard;
        
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MenuItem menuUsrLogin;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.ToolBarButton Spacer4;
        private System.Windows.Forms.MenuItem menuExit;

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labRev;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.MenuItem menuOption;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonPCICardConfig;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.Button btnProgress;
        private System.Windows.Forms.Button btnTestAll;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Button btnDump;
        private GroupBox groupBox1;
        private TextBox textTestFile;
        private Button butSetTestCond;

        private System.Windows.Forms.Panel panel1;

        private Button button1;

        /// <summary>
        /// Nine headings from "Port" to "%", matching FLEX_PORT through FLEX_PER.
        /// </summary>
        private String[] m_strColHeads = new String[] { "Port", "            Model", "S/N", "F/W", "Capacity", "Status", "Result", "Item & Result", "%" };
        /// <summary>
        /// Ten widths, one for each FLEX column index from 0 to 9, so this array holds one more
        /// entry than m_strColHeads.
        /// </summary>
        private int[] m_iColWitdh = new int[] { 820, 400, 2000, 1800, 1000, 800, 800, 1000,  2000, 550 };

        private StatusBar statusBar1;
        private StatusBarPanel statusBarPanel1;
        private StatusBarPanel statusBarPanel2;
        private StatusBarPanel statusBarPanel3;
        private StatusBarPanel statusBarPanel4;
        /// <summary>
        /// StartUp calls SendToBack on this grid as its last step, which puts it behind the other
        /// controls in z-order.
        /// </summary>
        private AxMSFlexGridLib.AxMSFlexGrid flexATAPortInfo;

        /*****************************************************
         User Interface Control Module
        *****************************************************/
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.Timer timerOnlyForDisply;
        private AxMSFlexGridLib.AxMSFlexGrid flexSCSIPortInfo;
        private StatusBarPanel statusBarPanel5;
        private Splitter splitter2;
        private ToolBarButton Spacer1;
        private ToolBarButton Spacer2;
        private ToolBarButton Spacer3;
        private ToolBarButton toolBarE2PROMChk;
        private ToolBarButton Spacer5;
        private ToolBarButton toolBarPCICheck;
        private ToolBarButton toolBarScan;
        private ToolBarButton toolBarStartAll;
        private ToolBarButton toolBarAbortAll;
        private ToolBarButton toolBarLoadScript;
        private ToolBarButton toolBarEditScript;
        private ToolBarButton toolBarLogin;
        private MenuItem menuUtility;
        private MenuItem menuBLBViewer;
        private System.Windows.Forms.Timer timerLoop;
        private ProgressBar prgScan;
        private MenuItem menuHotKey;
        private MenuItem FunctionF1;
        private MenuItem FunctionF4;
        private MenuItem FunctionF5;
        private MenuItem FunctionF8;
        private MenuItem FunctionF9;
        private MenuItem FunctionF12;
        private MenuItem FunctionEsc;
        private ToolBarButton Spacer6;
        private ToolBarButton Spacer7;
        private ToolBarButton Spacer8;
        private ToolBarButton Spacer9;
        private ToolBarButton Separator10;
        private ToolBarButton Separator11;
        private ToolBarButton Separator12;
        private ToolBarButton Separator13;
        private ToolBarButton Separator14;
        private ToolBarButton Separator15;
        private ToolBarButton Separator16;
        private ToolBarButton Separator17;
        private ToolBarButton Separator18;
        private ToolBarButton EngModeflag;
        private ContextMenu contextMenu1;

        /// <summary>
        /// Empty body; calling it has no effect.
        /// </summary>
        public void NOP()
        {
        }

        /// <summary>
        /// Runs once from the constructor after InitializeComponent, because it writes to labRev
        /// and flexATAPortInfo. Each step depends on the files the earlier steps leave behind.
        /// </summary>
        private void StartUp()
        {
            int iRtn;
            // pci.ini sits next to the executable; the snapshot of the previous copy goes to the
            // user temp folder, or next to the executable if that folder does not exist.
            string PCIFileName = Application.StartupPath + "\\pci.ini";    //pci.ini
            string tmpPath = System.IO.Path.GetTempPath() + "temp_pci.tmp";
            if(!Directory.Exists(System.IO.Path.GetTempPath()))
            {
                tmpPath = Application.StartupPath + "\\temp_pci.tmp";
            }
            // Placeholder; later calls overwrite it before any test reads it.
            iRtn=255;

            string TempCMPIniFile = System.IO.Path.GetTempPath() + "\\pci2.ini";   // for FileCMP

            //=================================================
            //Check For Windows XP  (WinDriver.sys upgrade)
            //=================================================
            string strIni = Application.StartupPath + "\\VelviBex.INI";
            // The driver install runs only while VelviBex.INI is absent.
            if(!System.IO.File.Exists(strIni))
            {
                InstallWindriver6();
            }

            RemoveTempFolder();

            // Display Program Info. and set Original Registry key
            this.Text = "VelviBex";
            // Starts empty, so the title gets a leading space and then the mode word, or just the
            // space when the mode word is empty.
            string strVer = "";

            string m_strMode = "";
            int i_mode= Form1.pSecurityLevel;

            // Levels below 5 have no mode word, levels 5 to 9 (below BAR_LOGIN, which is 10) are
            // Expert, and levels 10 and up are Master.
            if(i_mode < 5)
            {
                m_strMode = "";
            }
            else if( i_mode < BAR_LOGIN )
            {
                m_strMode = "Expert";
            }
            else
            {
                m_strMode = "Master";
            }

            strVer= strVer + " " + m_strMode;            
            // Same three ranges, mapped to the single letter that follows the version number.
            if(i_mode < 5)
            {
                m_strMode = "S";
            }
            else if( i_mode < BAR_LOGIN )
            {
                m_strMode = "E";
            }
            else
            {
                m_strMode = "M";
            }
            

            // Example: at level 7 the title reads "VelviBex Expert(Version:2.34E) ", and at level
            // 0 it reads "VelviBex (Version:2.34S) ". The "0.00" format follows the current
            // culture's decimal separator.
            strVer =strVer+ "(Version:"+ Form1.pProgramREV.ToString("0.00") + m_strMode + ")";
            string xstr = "";

            // The byte flag is widened to short for the switch; with 2 the title ends in " MD_for
            // Customer B".
            short iApp = Form1.pCustomerFlag;
            switch(iApp)
            {
                case 1:
                    xstr = "for Customer A";break;
                case 2:
                    xstr = "MD_for Customer B";break;
                case 3:
                    xstr = "for Customer C";break;
                default:
                    break;
            }
            strVer = strVer + " "+ xstr;
            
            this.Text += strVer;

            // Load pci.ini configuration
            LoadIniFile();

            // check the StorageMiniPort from the system drive.
            if (SysDrvInfo.blChecked == false)
            {
                // Runs only while SysDrvInfo.blChecked is false, so a repeat StartUp skips the
                // system drive check.
                SystemDriveCheckAndSetPortInfo();
            }

            // Check the current environment and copy to setup temp_pci.tmp
            if (File.Exists(PCIFileName))  //if pci.ini exists
            {
                // Keeps the pre-existing pci.ini in tmpPath before the steps below regenerate it,
                // so the comparison sees old against new.
                File.Copy(PCIFileName, tmpPath, true);
            }

            //get pci.ini
            OperatingSystem osInfo = System.Environment.OSVersion;
            // OSVersion major version 6 or above means Windows Vista or later; both branches are
            // expected to write pci.ini.
            if (osInfo.Version.Major >= 6)
            {
                // for WindowsVista
                GUI.PCICard.GetPCIConfigration oGetPCIConfig;
                oGetPCIConfig = new GUI.PCICard.GetPCIConfigration();
                iRtn = oGetPCIConfig.GetPCIConfig(PCIFileName);
            }
            else
            {
                // for WindowsXP
                GUI.PCICard.PCICardCheck oPciCheck;
                oPciCheck = new GUI.PCICard.PCICardCheck();
                iRtn = oPciCheck.RunGetPCICardInfo();               
            }

            // Check whether the pci.ini has been changed or not
            if (File.Exists(PCIFileName))  //if pci.ini exists
            {
                // Copies the freshly generated pci.ini as the second operand of the comparison.
                File.Copy(PCIFileName, TempCMPIniFile, true);
            }

            //PCI.INIFile-Compare for Form1 startup
            GUI.PCICard.FileCMPClass oFileCMP;
            // Compares the new copy with the snapshot; its result replaces any earlier value of
            // iRtn.
            oFileCMP = new GUI.PCICard.FileCMPClass(TempCMPIniFile, tmpPath);
            iRtn = oFileCMP.ExecuteFileCMP();

            // Both temporary copies are removed whatever the comparison returned.
            if(File.Exists(tmpPath))
            {
                File.Delete(tmpPath);
            }
            if(File.Exists(TempCMPIniFile))
            {
                File.Delete(TempCMPIniFile);
            }

            bool blFileChanged = false;
            // Any positive result counts as a change; only 1 also shows the hardware-change
            // message.
            if (iRtn > 0)
            {
                blFileChanged = true;
            }

            // The check dialog also opens on first run when portinfo.xml does not exist yet, even
            // if pci.ini did not change.
            if (File.Exists(Application.StartupPath + "\\portinfo.xml") == false
                || blFileChanged == true)
            {
                if (iRtn == 1)
                {
                    MessageBox.Show(" Hard Ware Change was detected !! \n Please proceed the PCI Card Check ! ");
                }
                // Gets the base address found by the system drive check.
                GUI.PCICard.FormPCICheck f = new GUI.PCICard.FormPCICheck(SysDrvInfo.uiBaseAddr);
                try
                {
                    f.ShowDialog();
                }
                finally
                {
                    // Runs in finally, so the dialog is disposed even if ShowDialog throws.
                    if (f != null)
                        ((IDisposable)f).Dispose();
                }
            }

            // Get All PortInfomation from Registry
            GetPortInfo();
            // To Get HBA Information.
            GetHBAInfo();

            // Lotation system log
            SystemInformationLogOut();

            #region from AetaTestMainWindow.FormLoad()
            // Both ATA and SCSI port tables start with every port set to status 2.
            InitPortStatus(ref m_ATAPort_sts);
            InitPortStatus(ref m_SCSIPort_sts);

            // ここでLEDを初期化する。
            // 初期化は一回のみ
            m_LedIO = new global::VelviBex.LEDOperations.CLEDOperations(Form1.pLEDDeviceName);

            // InitLED_IO must run before illuminationStart; the LED object is created only here,
            // once per StartUp.
            m_LedIO.InitLED_IO();
            m_LedIO.illuminationStart();
            #endregion from AetaTestMainWindow.FormLoad()


            // ProductInfomation Set 

            m_PRDInfoTable = new NorteVex.Common.ProductInfoTable();
            // The table is built and filled from its file before SaveIniFile writes the
            // configuration back.
            m_PRDInfoTable.ReadProductInfoFile();
      
            SaveIniFile();

            // For example 2.34F gives "Rev.2.34".
            labRev.Text = "Rev." + pProgramREV.ToString("0.00");

            //[By Key Use] for ATAPort
            this.flexATAPortInfo.SendToBack();
        }

        #region Port info

        /// <summary>
        /// Walks every element up to stPort_sts.Length and writes pSts through the array index, so
        /// the value is stored in the array element itself; an empty array is left unchanged.
        /// </summary>
        private void InitPortStatus(ref PortStatusStruct[] stPort_sts)
        {
            for(int iPortIndex = 0; iPortIndex < stPort_sts.Length ; ++iPortIndex)
            {
                //まずはいったんすべて"Reject"に設定しておく
                stPort_sts[iPortIndex].pSts = 2;
            }
        }
        #endregion Port info

        /*****************************************************
        Entity for Source Code
        *****************************************************/
        #region

        // for Key Use
        //--- ATA ---
        private PortInfo[] m_ATAPortInfoData = new PortInfo[MAXPORTNUMBER];             // Port Info for Test

        /// <summary>
        /// Holds one TestConditionStruct array per entry; it starts empty.
        /// </summary>
        private List<TestConditionStruct[]> ListTestCondition = new List<TestConditionStruct[]>(); //만든 Test 조건 part

        /// <summary>
        /// Each per-port array below is indexed by port number, from 0 to MAXPORTNUMBER - 1, and
        /// its slots start as default values or null.
        /// </summary>
        private HDDInfoStruct[] m_ATAHdd_info = new HDDInfoStruct[MAXPORTNUMBER];       // HDD info from IDENTIFY-DEVICE
        private PortStatusStruct[] m_ATAPort_sts = new PortStatusStruct[MAXPORTNUMBER];  // Port Status for each ports
        private HDDTestSequence.HDDTests[] m_ATARWTest = new HDDTestSequence.HDDTests[MAXPORTNUMBER];
        private Thread[] m_thrd_ATATest = new Thread[MAXPORTNUMBER];                  // Thread for ATA Test
        private Thread[] m_thrd_ATAAbort = new Thread[MAXPORTNUMBER];                  // Thread for ATA Abort
        /// <summary>
        /// A single DirectIO instance, created with the form and shared by every ATA port.
        /// </summary>
        private NorteVexDirectIO.DirectIO m_diScan = new NorteVexDirectIO.DirectIO();
        private LogCSVFile[] m_logCSV_ATA = new LogCSVFile[MAXPORTNUMBER];            // Test log file Objects
        /// <summary>
        /// Indexed as [port, step], giving 10 × 50 results.
        /// </summary>
        private StepResultStruct[,] m_ATAStepResult = new StepResultStruct[MAXPORTNUMBER, MAXTESTITEM];
                                                                             // Each Test-Result information for GDP-Report
        // 콤보박스에 넣어준 commandlist
        public ArrayList m_alCommandLIst = new ArrayList();

        // for SCSI
        private SelviNor.AspiIO m_aiTest = new SelviNor.AspiIO();

        private PortInfo[] m_SCSIPortInfoData = new PortInfo[MAXPORTNUMBER];            // Port Info for Test
        /// <summary>
        /// Sized with the literal 10 rather than MAXPORTNUMBER; the two are equal only while
        /// MAXPORTNUMBER stays 10.
        /// </summary>
        private HBAInfo[] m_SCSIHBAInfoData = new HBAInfo[10];               // HBA Info for Test
        private HDDInfoStruct[] m_SCSIHdd_info = new HDDInfoStruct[MAXPORTNUMBER];      // HDD info from IDENTIFY-DEVICE
        private PortStatusStruct[] m_SCSIPort_sts = new PortStatusStruct[MAXPORTNUMBER]; // Port Status for each ports
        private HDDTestSequence.HDDTests[] m_SCSIRWTest = new HDDTestSequence.HDDTests[MAXPORTNUMBER];

        private Thread[] m_thrd_SCSITest = new Thread[MAXPORTNUMBER];                 // Thread for SCSI Test
        private Thread[] m_thrd_SCSIAbort = new Thread[MAXPORTNUMBER];                 // Thread for SCSI Abort

        private LogCSVFile[] m_logCSV_SCSI = new LogCSVFile[MAXPORTNUMBER];           // Test log file Objects
        private StepResultStruct[,] m_SCSIStepResult = new StepResultStruct[MAXPORTNUMBER, MAXTESTITEM];
                                                                             // Each Test-Result information for GDP-Report
        public WrRdCompareBuf[] m_CompBufInfo = new WrRdCompareBuf[MAXPORTNUMBER];
        public IssueComList[] m_IssueComList = new IssueComList[MAXPORTNUMBER];

        // Backup connected barcode information.
        private string Backup_strLabelPN="";
        private string Backup_strRMANo="";

        #endregion

        /// <summary>
        /// Starts empty; entries are added later.
        /// </summary>
        private List<AutoDisableDeviceResult> AutoDisableDevices = new List<AutoDisableDeviceResult>();
        /// <summary>
        /// Defaults to true when the form is created.
        /// </summary>
        public bool blExternalSeqOnly = true;

        #region Splash
        /// <summary>
        /// Created during field initialization, which runs before the constructor body, so
        /// SplashDisp can show it before any controls exist.
        /// </summary>
        private Splash sp = new Splash();
        #endregion

        /// <summary>
        /// Elements stay null until ProgressBar objects are assigned to them.
        /// </summary>
        private ProgressBar[] progBar = new ProgressBar[MAXPORTNUMBER];

        //----------Constructer--------------------------------
        #region
        public Form1()
        {
            #region Splash
            // Display splash
            SplashDisp();
            #endregion

            // Must run before StartUp and StatusBarTestModeDisp, which use controls that it
            // creates.
            InitializeComponent();

            #region Splash
            CurrentTimeDisp();
            #endregion
            // Does the slow startup work while the splash is still on screen.
            StartUp();

            StatusBarTestModeDisp();
        }

        #region Splash

        // IDisposable Members
        protected override void Dispose(bool disposing)
        {
            // Only a call with disposing true releases the designer component container; the base
            // class then releases the form itself.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Runs inside the constructor, before Application.Run has started the message loop.
        /// Refresh forces an immediate repaint so the splash is visible at once, and DrawSplash
        /// then draws its content.
        /// </summary>
        private void SplashDisp()
        {
            sp.Show();
            sp.Refresh();
            sp.DrawSplash();
        }
        #endregion
    }
}
