/*
 * A Windows Forms window for working with one drive behind one I/O port. It declares the controls
 * for many tabs, two native entry points and the shared state that the form's handlers read. The
 * four-argument constructor fills the identity boxes, describes the adapter to a DirectIO object
 * and initializes it, and only on success builds the ATAUtility that does the drive work; on
 * failure it writes the status and error codes into textBox1 instead. Both constructors then mark
 * the drive type as ATA, and the full one ends by calling CheckSecurityLevel after every field it
 * could read has been set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace NorteVex.GUI
{
	/// <summary>
	/// Summary description for UtilityForm.
	/// </summary>
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TabPage tabFeatureDrv4;
		private System.Windows.Forms.GroupBox grDMADebug;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.TextBox txtBlk;
		private System.Windows.Forms.Button btnRdDMA;
		private System.Windows.Forms.TextBox txtDMALBA;
		private System.Windows.Forms.Button btnGetPCIConfig2;
		private System.Windows.Forms.Button btnGetPCIConfig;
		private System.Windows.Forms.Button btnPreparePointer;
		private System.Windows.Forms.GroupBox grSetGetOneWord;
		private System.Windows.Forms.Button btnSetOneWordExecute;
		private System.Windows.Forms.TextBox txtOneWordAddr;
		private System.Windows.Forms.Button btnGetOneWordExecute;
		private System.Windows.Forms.Label labOneWordVal;
		private System.Windows.Forms.TextBox txtOneWordVal;
		private System.Windows.Forms.Label labOneWordAddr;
		private System.Windows.Forms.Button btnWrCache;

		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.Button btnERPSet;
		private System.Windows.Forms.Button btnERPGet;
		private System.Windows.Forms.TextBox txtERPDebugOPT;
		private System.Windows.Forms.TextBox txtERPECCOTF;
		private System.Windows.Forms.TextBox txtERPSkRetry;
		private System.Windows.Forms.TextBox txtERPWrRetry;
		private System.Windows.Forms.TextBox txtERPRdRetry;
		private System.Windows.Forms.Label   labelECCOTF;
		private System.Windows.Forms.Label   labelDebOpt;
		private System.Windows.Forms.Label   labelSkRetry;
		private System.Windows.Forms.Label   labelWrRetry;
		private System.Windows.Forms.Label   labelRdRetry;
		
		private System.Windows.Forms.TabPage tabFeatureDrv3;
		private System.Windows.Forms.Button butDebigProgress;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button btnMATools;
		private System.Windows.Forms.Button btnDebug;
		private System.Windows.Forms.GroupBox grRunTestClass;

		private System.Windows.Forms.Button btnRunTestClass;
		private System.Windows.Forms.ComboBox cmbRunTestClass;
		private System.Windows.Forms.GroupBox grSMART;
		private System.Windows.Forms.Button btnRunSMART;
		private System.Windows.Forms.ComboBox cmbSMARTFunction;

		private System.Windows.Forms.Button btnPORChk;	
		private System.Windows.Forms.Button btnGetEEPROM;
		private System.Windows.Forms.Button btnBarePOR;
		private System.Windows.Forms.GroupBox grEditRsrvArea;
		private System.Windows.Forms.Button btnReadRsrv;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.TextBox txtRsrvAddr;
		private System.Windows.Forms.Button btnWriteRsrv;	

		private System.Windows.Forms.TabPage tabFeatureDrv2;	
		private System.Windows.Forms.GroupBox grPhyRdWr;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.TextBox txtPhySctCnt;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.Button btnPhyWrite;
		private System.Windows.Forms.Button btnPhyRead;
		private System.Windows.Forms.TextBox txtPhySector;
		private System.Windows.Forms.TextBox txtPhyHead;
		private System.Windows.Forms.TextBox txtPhyCylinder;
		private System.Windows.Forms.GroupBox grGPListControl;
		private System.Windows.Forms.Button btnMergeGtoP;
		private System.Windows.Forms.Button btnFileToPlist;
		private System.Windows.Forms.Button btnIniGlist;
		private System.Windows.Forms.TextBox txtOutPutPDMFilePath;
		private System.Windows.Forms.Button bntPlistToFile;
		private System.Windows.Forms.GroupBox grCHStoLBA;
		private System.Windows.Forms.CheckBox checkSkew;
		private System.Windows.Forms.Label labelSkew1;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TextBox txtSkewHead;
		private System.Windows.Forms.TextBox txtSkewCyl;
		private System.Windows.Forms.TextBox txtSkew1;
		private System.Windows.Forms.TextBox txtSkew2;
		private System.Windows.Forms.Button btnSkewTranslate;
		private System.Windows.Forms.Label labelSkew2;
		
	
		private System.Windows.Forms.TabPage tabENG2;
		private System.Windows.Forms.GroupBox grRdWrOperation;
		private System.Windows.Forms.Label LblLoopCnt;
		private System.Windows.Forms.TextBox txtRWLoop;
		private System.Windows.Forms.Button btnNoXferWrite;
		private System.Windows.Forms.Button btnReadSectors;
		private System.Windows.Forms.Button btnWriteSectors;
		private System.Windows.Forms.Button btnNoXferRead;
		private System.Windows.Forms.Button btnWriteDMA;
		private System.Windows.Forms.Label LblRWBlockSize;
		private System.Windows.Forms.Label LblRWStartLBA;
		private System.Windows.Forms.Button btnReadDMA;
		private System.Windows.Forms.TextBox txtRWBlock;
		private System.Windows.Forms.TextBox txtRWStartLBA;
	
		private System.Windows.Forms.TabPage tabENG;
		private System.Windows.Forms.GroupBox grWriteUnc;
		private System.Windows.Forms.TextBox txtWriteUNCSet;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.Button btnWriteUNC;
		private System.Windows.Forms.TextBox txtWriteUNCLBA;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.GroupBox grRdRsvArea;
		private System.Windows.Forms.Button btnRsvAreaSave;
		private System.Windows.Forms.Label labelNumOfSec;
		private System.Windows.Forms.TextBox txtNumOfSec;
		private System.Windows.Forms.Button btnReadRsvArea;
		private System.Windows.Forms.TextBox txtRsvAreaKEY;
		private System.Windows.Forms.Button btnRsvAreaMap;
		private System.Windows.Forms.Label labelRsvAreaKEY;
		private System.Windows.Forms.CheckBox chkSpecial01;
		private System.Windows.Forms.GroupBox grRHEReg;
		private System.Windows.Forms.RadioButton radioDECWrUNC;
		private System.Windows.Forms.RadioButton radioHEXWrUNC;
		private System.Windows.Forms.Button btnRHEReg;
		private System.Windows.Forms.TextBox txtRHEReg;
		private System.Windows.Forms.Label label25;
		
		/// <summary>
		/// Declared as a TabPage even though its name has the btn prefix; treat it as a page, not a
		/// button, when wiring handlers.
		/// </summary>
		private System.Windows.Forms.TabPage btnSenceUEC;
		private System.Windows.Forms.GroupBox grRequestSense;
		private System.Windows.Forms.Button btnSCSIRDSCT;
		private System.Windows.Forms.Button btnTestUnitReady;
		private System.Windows.Forms.Button btnSCSIFormatCorrupt;
		private System.Windows.Forms.Button btnSenseStatUnit;
		private System.Windows.Forms.GroupBox grModeSense;
		private System.Windows.Forms.CheckBox chkDumpNewWindow2;
		private System.Windows.Forms.Button btnModeDump;
		private System.Windows.Forms.ComboBox cmbMdCtrl;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox txtPage;
		private System.Windows.Forms.Label label17;

		private System.Windows.Forms.TabPage tabRWStream;
		private System.Windows.Forms.GroupBox grRWStreamDump;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label labSCT_STM;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox txtCurFT;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox txtPreFT;
		private System.Windows.Forms.TextBox txtSCnt_STM;
		private System.Windows.Forms.Button btnWTStream;
		private System.Windows.Forms.Label labLBA_STM;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox txtLBA_STM;
		private System.Windows.Forms.Button btnRDStream;
		
		private System.Windows.Forms.TabPage tabCMD;
		private System.Windows.Forms.GroupBox groupBox12;
		private System.Windows.Forms.Label labCommandOption;
		private System.Windows.Forms.TextBox txtCommandOption;
		private System.Windows.Forms.Button butCMDExecute;
		private System.Windows.Forms.ComboBox cmbCMDList;
		private System.Windows.Forms.ComboBox cmbCMDInput;
		private System.Windows.Forms.GroupBox groupBox11;
		private System.Windows.Forms.CheckBox chkUseDumpForm;
		private System.Windows.Forms.TextBox txtDataPat;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtECCData;
		private System.Windows.Forms.Button butRegW9;
		private System.Windows.Forms.Button butRegW6;
		private System.Windows.Forms.Button butRegW5;
		private System.Windows.Forms.Button butRegW4;
		private System.Windows.Forms.Button butRegW3;
		private System.Windows.Forms.Button butRegW2;
		private System.Windows.Forms.Button butRegW1;
		private System.Windows.Forms.TextBox txtRegCMD;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.TextBox txtDataLength;
		private System.Windows.Forms.Label label14;
		/// <summary>
		/// A CheckBox despite its rad prefix, so it has Checked state but is not part of a radio
		/// group.
		/// </summary>
		private System.Windows.Forms.CheckBox radWordFlag;
		private System.Windows.Forms.Button butRegW7;
		private System.Windows.Forms.Button butRegR9;
		private System.Windows.Forms.Button butRegW8;
		private System.Windows.Forms.Button butRegW0;
		private System.Windows.Forms.Button butRegR8;
		private System.Windows.Forms.Button butRegR7;
		private System.Windows.Forms.Button butRegR6;
		private System.Windows.Forms.Button butRegR5;
		private System.Windows.Forms.Button butRegR4;
		private System.Windows.Forms.Button butRegR3;
		private System.Windows.Forms.Button butRegR2;
		private System.Windows.Forms.Button butRegR1;
		private System.Windows.Forms.Button butRegR0;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.TextBox txtReg8;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.TextBox textBox6;
		private System.Windows.Forms.TextBox textBox7;
		private System.Windows.Forms.TextBox textBox8;
		private System.Windows.Forms.TextBox textBox9;
		private System.Windows.Forms.TextBox textBox10;
		private System.Windows.Forms.TextBox textBox11;
		private System.Windows.Forms.TextBox textBox12;
		private System.Windows.Forms.TextBox txtReg7;
		private System.Windows.Forms.TextBox txtReg0;
		private System.Windows.Forms.TextBox txtReg6;
		private System.Windows.Forms.TextBox txtReg5;
		private System.Windows.Forms.TextBox txtReg4;
		private System.Windows.Forms.TextBox txtReg3;
		private System.Windows.Forms.TextBox txtReg2;
		private System.Windows.Forms.TextBox txtReg1;
		private System.Windows.Forms.Label label13;
		
		private System.Windows.Forms.TabPage tabPlot;
		private System.Windows.Forms.GroupBox grServoMeasure;
		private System.Windows.Forms.GroupBox grServoMode2;
		/// <summary>
		/// Both of these are RadioButtons despite the btn prefix; the four-argument constructor
		/// checks btnReadPos as the default.
		/// </summary>
		private System.Windows.Forms.RadioButton btnReadPos;
		private System.Windows.Forms.RadioButton btnWritePos;
		private System.Windows.Forms.Button btnServoCheck;
		private System.Windows.Forms.TextBox TextHead;
		private System.Windows.Forms.GroupBox grServoMode1;
		/// <summary>
		/// RadioButtons as well; btnTraceOn is the one checked by default in the four-argument
		/// constructor.
		/// </summary>
		private System.Windows.Forms.RadioButton btnTraceOn;
		private System.Windows.Forms.RadioButton btnTraceOff;
		private System.Windows.Forms.TextBox TextCyl;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox grDefectMap;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox txtDefLimit;
		private System.Windows.Forms.Button btnPList;
		private System.Windows.Forms.Button btnGList;
		private System.Windows.Forms.GroupBox grZoneInfo;
		private System.Windows.Forms.Button btnRsvZone;
		private System.Windows.Forms.Button btnZoneInfo;
		private System.Windows.Forms.GroupBox grHeadAMP;
		private System.Windows.Forms.Button btnHeadAmp;

		private System.Windows.Forms.TabPage tabSMARTandLog;
		private System.Windows.Forms.GroupBox grSMARTSwtch;
		private System.Windows.Forms.Button btnSMARTAttri;
		private System.Windows.Forms.GroupBox grDriveSelfTest;
		private System.Windows.Forms.Button btnReadLogSec;
		private System.Windows.Forms.Button btnDSTAbort;
		private System.Windows.Forms.Button btnDriveSelfTest;
		
		private System.Windows.Forms.TabPage tabExpTools;
		private System.Windows.Forms.GroupBox grDCO;
		private System.Windows.Forms.Button btnDCOSettoVelviBex;
		private System.Windows.Forms.TextBox txtDCOParameter;
		private System.Windows.Forms.Button btnDCORestore;
		private System.Windows.Forms.Button btnDCOSet;
		private System.Windows.Forms.Button btnDCOIdentify;
		private System.Windows.Forms.GroupBox grSecurity;
		private System.Windows.Forms.Button btnUnlockSecuirty;
		private System.Windows.Forms.Button BtnFreeze;
		private System.Windows.Forms.GroupBox groupBox13;
		private System.Windows.Forms.RadioButton radioUserPswd;
		private System.Windows.Forms.RadioButton radiomasterPswd;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.RadioButton radioSecurityMAX;
		private System.Windows.Forms.RadioButton radioSecurityHigh;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.TextBox TextPswd;
		private System.Windows.Forms.Button btnRemovePswd;
		private System.Windows.Forms.Button btnSetPswd;
		
		
		private System.Windows.Forms.TabPage tabStdTools;
		private System.Windows.Forms.GroupBox grSetVndFT;
		private System.Windows.Forms.GroupBox grSetVendSSC;
		private System.Windows.Forms.RadioButton radioSSC_DIS;
		private System.Windows.Forms.RadioButton radioSSC_EN;
		private System.Windows.Forms.GroupBox grSpeed;
		private System.Windows.Forms.RadioButton radioSATA60;
		private System.Windows.Forms.RadioButton radioSATA30;
		private System.Windows.Forms.RadioButton radioSATA15;
		private System.Windows.Forms.Button btnSetVndFT;
		private System.Windows.Forms.GroupBox grSetFeature;
		private System.Windows.Forms.TextBox txtSetFeatureParm;
		private System.Windows.Forms.TextBox txtSetFeature;
		private System.Windows.Forms.Button btnSetFeature;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.GroupBox grCapacityClip;
		private System.Windows.Forms.TextBox txtClipCapa;
		private System.Windows.Forms.Button btnSetMaxAddress;
		private System.Windows.Forms.CheckBox chkMaxCapa;
		
		
		private System.Windows.Forms.GroupBox grFWDownLoad;
		private System.Windows.Forms.Button btnFWDirOpen;
		private System.Windows.Forms.TextBox txtFWDLDir;
		private System.Windows.Forms.ComboBox cmbNewFW;
		private System.Windows.Forms.Button btnFWDL;
		private System.Windows.Forms.Label labelNewFW;
		private System.Windows.Forms.Label labelDownLoadPath;
		
		private System.Windows.Forms.TabPage tabIdentify;
		private System.Windows.Forms.GroupBox grGraph;
		private System.Windows.Forms.Button btnBitFlip;
		private System.Windows.Forms.CheckBox chkEnaPList;
		private System.Windows.Forms.Button btnServoPic;
		private System.Windows.Forms.Button btnDiskPlotPic;
		
		private System.Windows.Forms.GroupBox grPrimaryData;
		private System.Windows.Forms.RadioButton RadioDEC;
		private System.Windows.Forms.RadioButton RadioHEX;
		private System.Windows.Forms.Button btnDLLInq;
		private System.Windows.Forms.Button btnWriteLong;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.Button btnReadLong;
		private System.Windows.Forms.CheckBox chkDumpNewWindow;
		private System.Windows.Forms.Label labLBARange;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSetLBA;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.Button btnGetID;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.CheckBox chkRWSetMaxLBAtoEndLBA;
		private System.Windows.Forms.Label LblRWEndLBA;
		private System.Windows.Forms.TextBox txtRWEndLBA;
		private System.Windows.Forms.CheckBox chkRWRandomAccess;
		private System.Windows.Forms.RadioButton radioRWHEX;
		private System.Windows.Forms.RadioButton radioRWDEC;
		private System.Windows.Forms.Button btnSMARTDiable;
		private System.Windows.Forms.Button btnSMARTEnable;
		private System.Windows.Forms.Button btnRWTestAbort;
		private System.Windows.Forms.GroupBox grRWSetWrBuff;
		private System.Windows.Forms.CheckBox chkRWDataFill;
		private System.Windows.Forms.RadioButton radioRWDataHEX;
		private System.Windows.Forms.RadioButton radioRWDataASCII;
		private System.Windows.Forms.TextBox txtRWDataPattun;
		private System.Windows.Forms.RadioButton radioRWDataRandom;
		private System.Windows.Forms.TextBox txtErrLimit;
		private System.Windows.Forms.Label LblRWErrLimit;
		private System.Windows.Forms.RadioButton radioDECRHE;
		private System.Windows.Forms.RadioButton radioHEXRHE;
		private System.Windows.Forms.Button btnStopUnit;
		private System.Windows.Forms.GroupBox grReadLogExt;
		private System.Windows.Forms.Button btnReadLogExt;
		private System.Windows.Forms.TextBox txtReadLogNumSec;
		private System.Windows.Forms.TextBox txtReadLogOffset;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.TextBox txtReadLogAddr;
		private System.Windows.Forms.Button btnSMARTErrLog;
		private System.Windows.Forms.GroupBox grLogViewer;
		private System.Windows.Forms.Button btnSMARTRAW;
		private System.Windows.Forms.Button btnEventLog;
		private System.Windows.Forms.GroupBox grDSTMode1;
		private System.Windows.Forms.RadioButton rbtnDSTOffline;
		private System.Windows.Forms.RadioButton rbtnDSTCaptive;
		private System.Windows.Forms.GroupBox grDSTMode2;
		private System.Windows.Forms.RadioButton rbtnDSTExtended;
		private System.Windows.Forms.RadioButton rbtnDSTShort;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.GroupBox grSpinTest;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.TextBox txtSpinNofTimes;
		private System.Windows.Forms.TextBox txtSpinInterval;
		private System.Windows.Forms.Button btnSpinUp;
		private System.Windows.Forms.Button btnSpinDown;
		private System.Windows.Forms.Button btnSpinTestAbort;
		private System.Windows.Forms.Button btnSpinTestStart;
		private System.Windows.Forms.GroupBox grLBAtoCHS;
		private System.Windows.Forms.RadioButton radioLBAHEX;
		private System.Windows.Forms.RadioButton radioLBADEC;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.TextBox txtLBAtpCHS_H;
		private System.Windows.Forms.TextBox txtLBAtpCHS_C;
		private System.Windows.Forms.TextBox txtLBAtpCHS_S;
		private System.Windows.Forms.TextBox txtLBAtoCHS;
		private System.Windows.Forms.Button btnLBAtoCHS;
		private System.Windows.Forms.Button btnWriteReadCompareDMA;
		private System.Windows.Forms.Button btnWriteReadTest;
		private System.Windows.Forms.Button btnMeasAsym;
		private System.Windows.Forms.ProgressBar prgRWTestProgress;
		private System.Windows.Forms.Button btnChkPwrMode;
		
		private System.Windows.Forms.Button btnFormatUnit;
		private System.Windows.Forms.Button btnSecurityErasePrepare;
		private System.Windows.Forms.Button btnShowSCB;
		private System.Windows.Forms.CheckBox chkDataCompare;
		
		private System.Windows.Forms.TextBox txtAltAddr;
		private System.Windows.Forms.TextBox txtBaseAddr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.Button btnEnable;

		private System.Windows.Forms.Button btnVendor;
		private System.Windows.Forms.Button btnAttrThresh;
		private System.Windows.Forms.Button btnAttrAtribute;
		private System.Windows.Forms.TabPage	tabPage1;
		/// <summary>
		/// A RichTextBox used as the form's message area; the constructor writes I/O initialization
		/// failures here by replacing, then appending to, its Text.
		/// </summary>
		private System.Windows.Forms.RichTextBox textBox1;
		private System.Windows.Forms.TabControl tabDisp;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtPortNo;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtModel;
		private System.Windows.Forms.TextBox txtSN;
		private System.Windows.Forms.TextBox txtFW;
		private System.Windows.Forms.TextBox txtMAXLBA;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtPortStatus;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtStatusReg;
		private System.Windows.Forms.Button btnGetDriveStatus;
		private System.Windows.Forms.CheckBox chkAltSts;
		private System.Windows.Forms.Timer	timer1;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;
		private System.Windows.Forms.StatusBarPanel statusBarPanel4;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.FontDialog fontDialog1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.CheckBox chk48bit;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.TextBox txtSecurity;
		/// <summary>
		/// A second DumpForm reference, separate from m_frmDump; neither is assigned in the
		/// constructors.
		/// </summary>
		private NorteVex.DumpForms.DumpForm frmDump;

		/// <summary>
		/// Native entry points bound by name from the Go_NoGo_Test DLL; CharSet.Auto lets the
		/// runtime choose how the string path is marshalled, Unicode on NT-based Windows. Each
		/// takes a file path plus adapter and device ids and returns an int result whose meaning
		/// the caller must interpret.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Go_NoGo_Test.dll", EntryPoint="VelviBex_checkInquiryData", CharSet=System.Runtime.InteropServices.CharSet.Auto)] 
		private static extern int VelviBex_checkInquiryData(string strFile, int adapter_id, int device_id);
		[System.Runtime.InteropServices.DllImport("Go_NoGo_Test.dll", EntryPoint="VelviBex_analyzeSmartLogs", CharSet=System.Runtime.InteropServices.CharSet.Auto)] 
		private static extern int VelviBex_analyzeSmartLogs(string strFile, int adapter_id, int device_id);

		/// <summary>
		/// Starts as a freshly constructed instance so the two-argument constructor leaves it
		/// usable; the four-argument constructor replaces it with the caller's drive information.
		/// </summary>
		public NorteVex.Common.HDDInfoStruct m_Hddinfo = new NorteVex.Common.HDDInfoStruct();
		public NorteVex.Common.UserInfoStruct m_UserInfo = new NorteVex.Common.UserInfoStruct();

		/// <summary>
		/// Created only by the four-argument constructor; after the two-argument constructor it
		/// stays null, so any code using it must expect that.
		/// </summary>
		public NorteVexDirectIO.DirectIO	m_diScan;
		public SelviNor.AspiIO			m_aiTest;
		
		public NorteVex.Common.PortInfo		m_ptAtaIO;
		public NorteVex.Common.PortInfo    m_piSCSI;
		
		/// <summary>
		/// Copied from the constructor argument and also handed to m_Utility.SecurityLevel when the
		/// utility is created; it stays 0 after the two-argument constructor.
		/// </summary>
		public int m_SecurityLevel;
		public bool bAbort;
		public bool bRun;
		public bool m_blIgnoreFail;
		public bool m_InfiniteLoop;
		public int WaitServoTime = 90;
		public int WaitHeadAmpTime = 90;
		public int WaitStandTime = 30;

		public int m_WaitTime = 30;

		/// <summary>
		/// Holds the maximum LBA as a decimal string; it is cleared before I/O initialization and
		/// then set from m_Hddinfo.MaxLBA before the range labels are built from it.
		/// </summary>
		public string	strMaxLBA;
		
		/// <summary>
		/// Declared as the HDDUtility base type but always constructed as ATAUtility here; it stays
		/// null when io_init reports failure or when the two-argument constructor is used, so
		/// callers must check it before use.
		/// </summary>
		private HDDUtility	m_Utility;
	
		/// <summary>
		/// Takes ATA_Drive (1) or SCSI_Drive (2); both constructors set ATA_Drive.
		/// </summary>
		public int m_iHDDType;
		public int m_iMicroCodeIdx;

		/// <summary>
		/// Zero-length arrays rather than null, so code that reads Length or loops over them works
		/// before any data is loaded.
		/// </summary>
		uint[] m_RsvAreaBuffer = new uint[0];
		uint[] m_WorkBuffer = new uint[0];
		
		/// <summary>
		/// Ten slots each, matching the butRegR0 to butRegR9 and butRegW0 to butRegW9 fields; the
		/// elements start null until something stores the buttons in them.
		/// </summary>
		private Button[] butRegRd = new Button[10];
		private Button[] butRegWt = new Button[10];
		
		/// <summary>
		/// Nine slots, matching txtReg0 to txtReg8; like the button arrays its elements start null.
		/// </summary>
		private TextBox[] txtReg = new TextBox[9];

		/// <summary>
		/// Stays -1 after the two-argument constructor; the four-argument constructor copies the
		/// caller's value before CheckSecurityLevel runs.
		/// </summary>
		int m_iRestrict = -1;

		/// <summary>
		/// Both abort flags start false for every new form.
		/// </summary>
		private bool m_blTestAbort = false;
		private bool m_DSTAbort = false;
	
		private NorteVex.DumpForms.DumpForm			m_frmDump;
		
		/// <summary>
		/// Values stored in m_iHDDType to tell the two drive kinds apart.
		/// </summary>
		private const int ATA_Drive  = 1;
		private const int SCSI_Drive = 2;
		

		/// <summary>
		/// Minimal constructor: InitializeComponent runs first so the controls exist, then only the
		/// port and drive type are recorded. It creates no DirectIO or utility object, fills no
		/// text boxes and does not call CheckSecurityLevel, so m_diScan and m_Utility stay null and
		/// m_iRestrict stays -1.
		/// </summary>
		public UtilityForm(NorteVex.Common.PortInfo ptAtaIO)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_ptAtaIO = ptAtaIO;

			m_iHDDType = ATA_Drive;
			
		}

		/// <summary>
		/// Full constructor; the order matters because each later step reads what an earlier step
		/// set. Controls are built first, then the port, drive information, security level and
		/// restriction are stored, the identity boxes are filled, the adapter is initialized,
		/// defaults and LBA range labels are set, and CheckSecurityLevel runs last.
		/// </summary>
		public UtilityForm(NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info, int SecurityLevel, int iRestrict)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			m_SecurityLevel = SecurityLevel; 
			m_iRestrict = iRestrict;

			// The two port addresses are shown in uppercase hexadecimal with no prefix, so an
			// address of 0x1F0 appears as "1F0"; the port number is shown in decimal.
			txtBaseAddr.Text = m_ptAtaIO.uiBaseAddr.ToString("X");
			txtAltAddr.Text = m_ptAtaIO.uiDevCtrlAddr.ToString("X");
			txtPortNo.Text = m_ptAtaIO.bPortNum.ToString();

			txtModel.Text = Hdd_info.ModelName;
			txtSN.Text = Hdd_info.SerialNo;
			txtFW.Text = Hdd_info.FWRev;
			txtMAXLBA.Text = Hdd_info.MaxLBA.ToString();
			// For a drive that reports 48-bit LBA, the 48-bit box is shown and checked and "Set
			// LBA(EX)" is appended to the command list; otherwise the box is hidden and unchecked,
			// so that command never appears for a 28-bit drive.
			if(Hdd_info.Over48BitLBAFlag == true)
			{
				chk48bit.Checked = true;
				chk48bit.Visible = true;
				cmbCMDList.Items.Add("Set LBA(EX)");
			}
			else
			{
				chk48bit.Visible = false;
				chk48bit.Checked = false;
			}
			// Each form gets its own DirectIO object; it is described and initialized below before
			// anything else uses it.
			m_diScan = new NorteVexDirectIO.DirectIO();

			bool blStatus;

			// adapter conditioning
			m_diScan.set_cardInfo(m_ptAtaIO.bPortIndex, m_ptAtaIO.uiBaseAddr_ForMemIO, m_ptAtaIO.bPortType, m_ptAtaIO.usVendorID, m_ptAtaIO.usDeviceID, m_ptAtaIO.bSlotID, m_ptAtaIO.bAddSpace, m_ptAtaIO.uiBaseAddr);
			// The init result goes through Convert.ToBoolean, so a numeric result of zero means
			// failure and any nonzero value means success.
			blStatus = Convert.ToBoolean(m_diScan.io_init());
			
			strMaxLBA = "";

			if (blStatus == true)
			{
				// Success path: the utility gets the same DirectIO, port and drive information as
				// the form, receives the security level, and UpdateButton is called with 1.
				m_Utility = new ATAUtility(m_diScan, m_ptAtaIO, m_Hddinfo);
				m_Utility.SecurityLevel = SecurityLevel;
				UpdateButton(1);
			}
			else
			{
				// Failure path: textBox1 is overwritten with the message and then DirectIO's
				// m_dwStatus and m_errorCode are appended. btnGetID is disabled and UpdateButton
				// is called with 3. The constructor does not return early, so the steps below
				// still run while m_Utility stays null.
				textBox1.Text = "Failed with I/O Driver Initialization.\r\n";
				textBox1.Text += "Please re-boot the program.\r\n";
				textBox1.Text += "Status Code : " + m_diScan.m_dwStatus.ToString();
				textBox1.Text += "\r\nError Code  : " + m_diScan.m_errorCode.ToString();
				btnGetID.Enabled = false;
				UpdateButton(3);
			}

			// Default inputs for the servo controls: cylinder 8, head 0, tracing on and read
			// position selected.
			TextCyl.Text = "8";
			TextHead.Text = "0";
			btnTraceOn.Checked = true;
			btnReadPos.Checked = true;
			
			// Refreshes the status display with the flag false; the same call is repeated after
			// the range labels are set.
			DispStatus(false);	
			
			// The maximum LBA is written as a decimal string and parsed back as an unsigned 64-bit
			// number for the labels. For a MaxLBA of 976773167 both labLBARange and labLBA_STM
			// read "(0-976773167)".
			strMaxLBA = m_Hddinfo.MaxLBA.ToString();	
			labLBARange.Text = ("(0-");
			labLBARange.Text += (Convert.ToUInt64(strMaxLBA, 10)).ToString();
			labLBARange.Text += (")");
			labLBA_STM.Text = ("(0-");
			labLBA_STM.Text += (Convert.ToUInt64(strMaxLBA, 10)).ToString();
			labLBA_STM.Text += (")");
			// The sector count range follows the ATA register width: an 8-bit count for 28-bit
			// commands gives "(0-255)", and a 16-bit count for 48-bit commands gives "(0-65535)".
			labSCT_STM.Text = ("(0-");
			if(m_Hddinfo.Over48BitLBAFlag == false)
				labSCT_STM.Text += ("255");
			else
				labSCT_STM.Text += ("65535");
			labSCT_STM.Text += (")");
			// Opens the form on the identify tab whatever tab the designer left selected.
			tabControl1.SelectedTab = tabIdentify;
			DispStatus(false);	// update Port status
			m_iHDDType = ATA_Drive;
		
			// Called last, after m_SecurityLevel, m_iRestrict and all control defaults are in
			// place, so any control state it sets is not overwritten by the earlier setup steps.
			CheckSecurityLevel();
		}
	}
}
