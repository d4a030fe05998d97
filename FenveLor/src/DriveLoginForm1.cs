/*
 * Holds the state of a Windows Forms dialog titled Drive Login: most of its public string fields
 * take the values of the matching static fields of HiUtilityMainForm1 when an instance is created,
 * next to helper objects, designer control fields and fixed tags. The constructor builds the
 * controls, puts the main form's sPrev into the title, runs three ini checks through ChkIni and
 * then reads the user name and the scmbC1 to scmbC5 values from HiUtilityMainForm1 again. Dispose
 * releases the designer's component container before handing off to the base form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenveLor
{
	public partial class DriveLoginForm1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each form instance gets its own DrvData object rather than sharing one.
		/// </summary>
		public DrvData drv = new DrvData();

		private int   isbc = 0;
		private int   isbc_pre = 0;
		/// <summary>
		/// Field initializers like this one run before the constructor body, so each copied field
		/// holds the static value as it was when the form was created. A later change to the
		/// HiUtilityMainForm1 field is not seen here, and for strings only the reference is taken.
		/// </summary>
		public  string sModelid = HiUtilityMainForm1.sModelid;
		public  string sModel = HiUtilityMainForm1.sModel;
		public  string sSn = HiUtilityMainForm1.sSn;
		/// <summary>
		/// sISN and sLogsn start empty instead of being taken from the main form like their
		/// neighbours.
		/// </summary>
		public  string sISN = "";
		public  string sLogsn = "";
		public  string sCPN = HiUtilityMainForm1.sCPN;
		public  string sPrev = HiUtilityMainForm1.sPrev;
		public  string sLsn = HiUtilityMainForm1.sLsn;
		public  string sPN = HiUtilityMainForm1.sPN;
		public  string sDPN = HiUtilityMainForm1.sDPN;
		public  string sErrFAL1N = HiUtilityMainForm1.sErrFAL1N;
		public  string sCAdat = HiUtilityMainForm1.sCAdat;
		public  string sCBdat = HiUtilityMainForm1.sCBdat;
		public  string sCCdat = HiUtilityMainForm1.sCCdat;
		public  string sCDdat = HiUtilityMainForm1.sCDdat;
		public  string sCEdat = HiUtilityMainForm1.sCEdat;
		public  string sCFdat = HiUtilityMainForm1.sCFdat;
		public  string sCGdat = HiUtilityMainForm1.sCGdat;
		public  string sCIdat = HiUtilityMainForm1.sCIdat;
		public  string sWeek = HiUtilityMainForm1.sWeek;
		public  string sDay = HiUtilityMainForm1.sDay;
		public  string sMonth = HiUtilityMainForm1.sMonth;
		public  string sYear = HiUtilityMainForm1.sYear;
		public  string sFaildate = HiUtilityMainForm1.sFaildate;
		public  string sDayMfg = HiUtilityMainForm1.sDayMfg;
		public  string sMonthMfg = HiUtilityMainForm1.sMonthMfg;
		public  string sYearMfg = HiUtilityMainForm1.sYearMfg;
		public  string sMFGdate = HiUtilityMainForm1.sMFGdate;
		/// <summary>
		/// Both start at DateTime.MinValue, because new DateTime() is the default value of the
		/// structure.
		/// </summary>
		private DateTime dtMFG = new DateTime();
		private DateTime dtFAIL = new DateTime();
		private string sMFGdateTemp = "";
		public  string sVIerr = HiUtilityMainForm1.sVIerr;
		/// <summary>
		/// This unsigned copy follows the same snapshot rule as the string fields above.
		/// </summary>
		public  uint  uiVIerr = HiUtilityMainForm1.uiVIerr;
		public  string sNRerr = "";
		public  string scmbC1 = HiUtilityMainForm1.scmbC1;
		public  string scmbC2 = HiUtilityMainForm1.scmbC2;
		public  string scmbC3 = HiUtilityMainForm1.scmbC3;
		public  string scmbC4 = HiUtilityMainForm1.scmbC4;
		public  string scmbC5 = HiUtilityMainForm1.scmbC5;
		public  string scmbEUN = HiUtilityMainForm1.scmbEUN;
		public  string sDatetime = HiUtilityMainForm1.sDatetime;
		public string sComment = HiUtilityMainForm1.sComment;
		public string sErrFAL1 = HiUtilityMainForm1.sErrFAL1;
		public string sErrOAT = HiUtilityMainForm1.sErrOAT;
		public string sUserName = HiUtilityMainForm1.sUserName;
		private string sDisposition = "";
		private string sProblem = "";
		public UserDpn ud = new UserDpn();
		/// <summary>
		/// The port number is read once at creation; if the main form changes it afterwards, this
		/// form keeps the old value.
		/// </summary>
		private int    iport = HiUtilityMainForm1.iport;
	    private LoadDim5 ld5 = new LoadDim5();
	    private StringChk sc = new StringChk();
//=================================================================
private string sCHtag = "Customer Error Symptom";
private uint   uiCHmode = 3;

		/// <summary>
		/// Each of these arrays starts with one empty-string element, so Length is 1, not 0, until
		/// the array is replaced.
		/// </summary>
		private string   [] sBarType = {""};
		private string   [] sRemark = {""};
		private string   [] sKey = {""};
		private string   [] sValue1 = {""};
	    private CmbTool cmbt = new CmbTool();
	    private Mcf2Model   mcf = new Mcf2Model();
	    private Sn2PrdName  s2p = new Sn2PrdName();
	    private Mfgid2PrdName mfg2p = new Mfgid2PrdName();

        private bool bModelLabel = true;

        /// <summary>
        /// The path is built by plain concatenation at creation; for example, a sutyfolder of
        /// "work" gives "work\ModelType.dat".
        /// </summary>
        private string sfModelType = HiUtilityMainForm1.sutyfolder + "\\ModelType.dat";

        private txtLogData   tLog = new txtLogData();
        private Csvtool ct = new Csvtool();
	    private Blbtool   bt = new Blbtool();
	    private BarCode   bc = new BarCode();
		private PrdCodeName pcn = new PrdCodeName();
		private Mdl2PrdCdNm  pn = new Mdl2PrdCdNm();
		private ShowBox  Mes = new ShowBox();
		string sCGpaste="";
		ChkIni   ci = new ChkIni();

		 string scmbC5ini="";
			private string sbuf = "";
			private string szbuf = "";
			//--------------------------------------------------
			private bool bMndCsn;  // input csn item add -> mandatory
			private bool bSerialComp;  // serial compatible
			//--------------------------------------------------
			int isc = 1;

			/// <summary>
			/// These four arrays have no initializer, so they stay null until assigned, and
			/// indexing one before that throws a NullReferenceException.
			/// </summary>
			string [] sCHitem, sCHbarcode;
			string [] sCHitem2, sCHbarcode2;

			/// <summary>
			/// These controls are created together with the form but are separate from the
			/// designer-managed control fields below.
			/// </summary>
			TextBox			txbkey  = new TextBox();
			ComboBox		cmbkey  = new ComboBox();

		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button butInput;
		private System.Windows.Forms.Label lblMFGdate2;

		/// <summary>
		/// The designer's container may stay null, which is why Dispose tests it before use.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblVI;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.Label lblLBL;
		private System.Windows.Forms.TextBox txbModelid;
		private System.Windows.Forms.TextBox txbSn;
		private System.Windows.Forms.TextBox txbCsn;
		private System.Windows.Forms.Label lblCsn;
		private System.Windows.Forms.Label lblModelid;
		private System.Windows.Forms.Label lblSn;
		private System.Windows.Forms.Label lblDmodel;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListBox lbxVisual;
		private System.Windows.Forms.ComboBox cmbVisual;
		private System.Windows.Forms.TextBox txbBC;
		/// <summary>
		/// Defaults to false, as a bool field does without an initializer.
		/// </summary>
		private bool bisinput;
		private System.Windows.Forms.Label lblFIR;
		private System.Windows.Forms.ComboBox cmbFIR;
		private System.Windows.Forms.Label lblEUN;
		private System.Windows.Forms.Button butEUNadd;
		private System.Windows.Forms.ComboBox cmbEUN;
		private System.Windows.Forms.Label lblCH;
		private System.Windows.Forms.ComboBox cmbCH;
		private System.Windows.Forms.Button butCHadd;
		private System.Windows.Forms.ComboBox cmbCCchg;
		private System.Windows.Forms.Button butCCadd;
		private System.Windows.Forms.TextBox txbCCchg;
		private System.Windows.Forms.Label lblCCtag;
		private System.Windows.Forms.TextBox txbCD;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblCFtag;
		private System.Windows.Forms.Label lblCEtag;
		private System.Windows.Forms.Label lblCDtag;
		private System.Windows.Forms.Label lblCBtag;
		private System.Windows.Forms.Label lblCAtag;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cmbYear;
		private System.Windows.Forms.Label lblCG;
		private System.Windows.Forms.TextBox txbCG;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblCF3;
		private System.Windows.Forms.ComboBox cmbC5;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Label lblCstmName;
		private System.Windows.Forms.ComboBox cmbWeek;
		private System.Windows.Forms.ComboBox cmbDay;
		private System.Windows.Forms.ComboBox cmbMonth;
		private System.Windows.Forms.Label lblDPN;
		private System.Windows.Forms.Label lblscanentry;
		private System.Windows.Forms.Label lblCNtag;
		private System.Windows.Forms.Label lblDPNtag;
		private System.Windows.Forms.Label lblCaution;
		private System.Windows.Forms.Label lblErrTitle;
		private System.Windows.Forms.ToolTip tipDrvLogin;
		private System.Windows.Forms.Button butCGpaste;
		private System.Windows.Forms.ComboBox cmbCCd;
		private System.Windows.Forms.ComboBox cmbCC;
		private System.Windows.Forms.ComboBox cmbCBd;
		private System.Windows.Forms.ComboBox cmbCB;
		private System.Windows.Forms.ComboBox cmbCAd;
		private System.Windows.Forms.ComboBox cmbCA;
		private System.Windows.Forms.ComboBox cmbCFd;
		private System.Windows.Forms.ComboBox cmbCEd;
		private System.Windows.Forms.ComboBox cmbCF;
		private System.Windows.Forms.ComboBox cmbCE;
		private System.Windows.Forms.ComboBox cmbCDd;
		private System.Windows.Forms.ComboBox cmbCD;
		private System.Windows.Forms.Label lblCI;
		private System.Windows.Forms.TextBox txbCI;
		private System.Windows.Forms.Label lblComma;
		private System.Windows.Forms.Label lblCity;
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.Label lblCityCountry;
		private System.Windows.Forms.Label lblFailedAt;
		private System.Windows.Forms.Label lblMFGdate;
		private System.Windows.Forms.Label lblModeltag;
		private System.Windows.Forms.Control ctrlkey;
		private System.Windows.Forms.ComboBox cmbDayMfg;
		private System.Windows.Forms.ComboBox cmbMonthMfg;
		private System.Windows.Forms.ComboBox cmbYearMfg;
		
		//--------------------
		private bool    bNffstatus = false;
		private System.Windows.Forms.GroupBox gr2ndReject;
        private System.Windows.Forms.RadioButton rbtn2ndRejectNO;
        private System.Windows.Forms.RadioButton rbtn2ndReject;
        private System.Windows.Forms.TextBox txtDebugProductName;
		/// <summary>
		/// Six fixed two-letter tags, CA through CF, kept as constants so the text is written only
		/// once.
		/// </summary>
		private const string  sCA00="CA";
		private const string  sCB00="CB";
		private const string  sCC00="CC";
		private const string  sCD00="CD";
		private const string  sCE00="CE";
		private const string  sCF00="CF";
		/// <summary>
		/// Each of the nine masks is a single bit, stepping down from bit 15 (0x8000) to bit 7
		/// (0x0080), so any of them can be combined with OR and tested with AND in a uint without
		/// overlapping another.
		/// </summary>
		private const uint   usVING1 = 0x8000;
		private const uint   usVING2 = 0x4000;
		private const uint   usVING3 = 0x2000;
		private const uint   usVING4 = 0x1000;
		private const uint   usVING5 = 0x0800;
		private const uint   usVING6 = 0x0400;
		private const uint   usVING7 = 0x0200;
		private const uint   usVING8 = 0x0100;
		private const uint   usVING9 = 0x0080;
		/// <summary>
		/// Fixed label texts are held as constants rather than typed inline.
		/// </summary>
		private const string   slblFIR = "FIR or IFIR";
		private const string   slblDOA = "DOA or not";

		/// <summary>
		/// InitializeComponent must run first, because every designer control field is null until
		/// it has created them.
		/// </summary>
		public DriveLoginForm1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The title joins "Drive Login", three spaces and the main form's sPrev; for example,
			// an sPrev of "A" gives "Drive Login   A".
			this.Text = "Drive Login" + "   " + HiUtilityMainForm1.sPrev;

	        //
	        // Set Window size
	        //
		    WinSize ws = new WinSize();

	        //
	        // ini file check
	        //
		    ci.chk_hitestini();
		    // The three ini checks run in this order, after the controls exist and before the
		    // static values are read again below.
		    ci.chk_hiutilini();
		    ci.chk_userloginini();

		    // These values are read again after the ini checks, so these fields reflect the static
		    // fields as they stand now, while the other copied fields keep the values captured by
		    // their initializers.
		    sUserName = HiUtilityMainForm1.sUserName;
		    scmbC1 = HiUtilityMainForm1.scmbC1;
		    scmbC2 = HiUtilityMainForm1.scmbC2;
		    scmbC3 = HiUtilityMainForm1.scmbC3;
		    scmbC4 = HiUtilityMainForm1.scmbC4;
		    // The starting C5 value is kept in scmbC5ini, and scmbC5 starts equal to it; because
		    // strings are immutable, a later reassignment of scmbC5 leaves scmbC5ini unchanged.
		    scmbC5ini = HiUtilityMainForm1.scmbC5;
		    scmbC5 = scmbC5ini;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			// disposing is true only on an explicit Dispose call, not from the finalizer, so
			// managed components are released only in that case.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base form is disposed on both paths, whether or not disposing is true.
			base.Dispose( disposing );
		}
	}
}
