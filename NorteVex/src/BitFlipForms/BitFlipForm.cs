using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using SelviNor;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.GUI.PCICard;

namespace NorteVex.BitFlipForms
{
	/// <summary>
	/// A fixed-size dialog whose state is kept mostly in public fields. Its static fields (sector
	/// size, chunk counts, the chunk counter array and the ECC address awaiting restore) are shared
	/// by every instance in the process, so a constructor or a run on one form changes them for any
	/// other.
	/// </summary>
	public class BitFlipForm : System.Windows.Forms.Form
	{
		/// <summary>One entry of the drive's ID table (servo ID, flag, pointer, servo number).</summary>
		public class IDTable
		{
			/// <summary>
			/// Low 12 bits of the entry's first word after its two low bytes are swapped, as parsed
			/// by GetNumOfSector; an entry whose ID is 0 is the last one read.
			/// </summary>
			public ushort usID;
			/// <summary>
			/// Upper four bits of the low byte of the entry's second word.
			/// </summary>
			public byte bFlag;
			/// <summary>
			/// High byte of the entry's third word; on first-generation firmware DrawBitFlip_ATA
			/// compares it with 0xF0 when placing servo marker lines.
			/// </summary>
			public byte bPtr;
			/// <summary>
			/// Fourth word with its low two bytes swapped and masked to 12 bits, like usID.
			/// </summary>
			public ushort usServo;
		}

        // Common Members
        #region MemberValiables
        public NorteVexDirectIO.DirectIO m_diTest;
        /// <summary>
        /// Set only by the SCSI constructor; the DirectIO handle m_diTest is set only by the other
        /// constructor, so one of the two stays null for the life of the form.
        /// </summary>
        public SelviNor.AspiIO      m_AspiTest;
        /// <summary>
        /// Port description handed to every drive command object the form creates.
        /// </summary>
        public NorteVex.Common.PortInfo        m_PortInfo;
        /// <summary>
        /// Drive identity and zone geometry. The constructor replaces this initial instance with
        /// the caller's, and LoadHeader overwrites its Category and zone tables with the ones
        /// stored in a result file, so zone lookups after a load follow the file rather than the
        /// connected drive.
        /// </summary>
        public NorteVex.Common.HDDInfoStruct   m_Hddinfo		= new NorteVex.Common.HDDInfoStruct();
		
		/// <summary>
		/// Marker string written first in every result file; both runners reject a loaded file
		/// whose first string differs from this literal text.
		/// </summary>
		public string sTitle = "BitFlipResult";
		/// <summary>
		/// Format revision written into new files. LoadHeader still accepts older ones: from
		/// revision 1 an extra int follows the fixed fields, from 2 the zone tables follow, and
		/// only revision 3 stores the zone format itself.
		/// </summary>
		public int iSaveRevision = 3;
		/// <summary>
		/// Revision read from the loaded file; InitPict draws only logical sector labels for
		/// revision 0 and 1 files, which carry no zone tables.
		/// </summary>
		public int iLoadRevision;
		/// <summary>
		/// False puts the form into load-only mode and also changes which shutdown path the Closed
		/// handler takes.
		/// </summary>
		private bool bDriveConnected;
		/// <summary>
		/// A value of -1 locks the form into load-only mode just like a missing drive, and keeps
		/// TestEnd from re-enabling the settings after a run.
		/// </summary>
		private int iRestrict;
		/// <summary>
		/// ECC word read from the drive before a run changes it; TestEnd and the Closed handler
		/// write it back to MAX_ECC_ADDR.
		/// </summary>
		public ushort usSettingECC;
		
		/// <summary>
		/// Rebuilt by GetNumOfSector on first-generation firmware and indexed by the sector offset
		/// k when servo markers are placed.
		/// </summary>
		public System.Collections.Generic.List<IDTable> IDTablelist     = new System.Collections.Generic.List<IDTable>();
		/// <summary>
		/// Receives each re-read of the sector; CountBadBits compares it byte by byte with
		/// bRefBuffer over CHUNKSPEARSECTOR * BYTESPERCHUNK bytes.
		/// </summary>
		public byte[] bReadBuffer                               = new byte[BYTESPERSECTOR];
        /// <summary>
        /// Reference copy from the first read of each sector. A failed reference read leaves it all
        /// zero on the DirectIO paths and filled with one fixed byte on the SCSI path.
        /// </summary>
        public byte[] bRefBuffer                                = new byte[BYTESPERSECTOR];
        /// <summary>
        /// Drive memory addresses read as single words by the fallback branches of the ATA read
        /// methods: the HPAGE word is passed on to the memory read, and the DSTATUS word must have
        /// bit 0x0020 set before that read is tried.
        /// </summary>
        public static ulong HPAGE   = 0x3F300;
        public static ulong DSTATUS = 0x3F284;
        public static ulong DERROR  = 0x3F286;
        /// <summary>
        /// Address whose word GetNumOfSector takes as the value to look for in the sector table on
        /// later firmware.
        /// </summary>
        public static ulong J_MAXSEC = 0x3F0A0;
        /// <summary>
        /// Address of the ECC word changed for the current run; 0 means nothing awaits restoring.
        /// Being static it survives between runs until TestEnd or the Closed handler writes
        /// usSettingECC back and clears it.
        /// </summary>
        public static ulong MAX_ECC_ADDR = 0;
		
		/// <summary>
		/// Rewritten by the DirectIO constructor: 4096 for the listed FLEX_M2SS and FLEX_M2PS
		/// models, 512 otherwise. With 8-byte chunks this gives 512 or 64 chunks per sector.
		/// </summary>
		public static int BYTESPERSECTOR        = 512;
        public static int BYTESPERCHUNK         = 8;
        /// <summary>
        /// One blank pixel between sector columns; the runners add it to Spot.x before each column
        /// group is painted.
        /// </summary>
        public static int INSECTORGAP           = 1;
        /// <summary>
        /// Pixels left between cylinder bands; getWidthAndHight subtracts (cylinders - 1) of these
        /// from the plot height before sharing it out.
        /// </summary>
        public static int INBANDGAP             = 3;
        /// <summary>
        /// Microstep spacing: 256 / 8 gives SAMPLEMICROSTEPS = 32 rows per cylinder, at microsteps
        /// 248, 240, ... down to 0.
        /// </summary>
        public static int CHECKEDMICROSTEP      = 8; 
        /// <summary>
        /// Static initialisers run in textual order, so this starts as 512 / 8 = 64; the DirectIO
        /// constructor recomputes it after changing BYTESPERSECTOR.
        /// </summary>
        public static int CHUNKSPEARSECTOR      = (BYTESPERSECTOR/BYTESPERCHUNK);
        public static int SAMPLEMICROSTEPS      = (256/CHECKEDMICROSTEP); 
        /// <summary>
        /// SeekPhysicalEx loops while iRetry &lt;= 5, so a failing seek is tried six times before
        /// its error is returned.
        /// </summary>
        public static int SEEKRETRIES           = 5;
        /// <summary>
        /// Size of the per-sector bad-read map; Sec Length and the servo table scan in
        /// GetNumOfSector both stay below it.
        /// </summary>
        public static int MAXCHECKSECTORS       = 1200;
        /// <summary>
        /// The read methods loop while iRetry &lt; 1, so each physical read is attempted only once.
        /// </summary>
        public static int RDRETRIES             = 1;
        public static int CHECKEDREADCOUNT      = 4;
      
        /// <summary>
        /// Plot margins in pixels. On the 640 x 481 picture box they leave 640 - 80 = 560 px of
        /// width for sectors and 481 - 135 = 346 px of height for cylinders.
        /// </summary>
        public static int TOPCLEARANCE          = 35;
        public static int BOTTOMCLEARANCE       = 100;
        public static int LEFTCLEARANCE         = 70;
        public static int RIGHTCLEARANCE        = 10;
        /// <summary>
        /// Number of adjacent shown sectors merged into one column group; it stays 1 unless
        /// getWidthAndHight falls back to 64-chunk cells, where it may grow up to 10.
        /// </summary>
        public int iSecDevide;
        /// <summary>
        /// Count of stepped sectors drawn: (Sec Length - 1) / Sec Step + 1, e.g. length 10 and step
        /// 3 show offsets 0, 3, 6 and 9, so 4.
        /// </summary>
        public int iShowSecNum;

        /// <summary>
        /// Pixel width of one chunk cell, set by getWidthAndHight.
        /// </summary>
        public float fWidth;
        /// <summary>
        /// Pixel height of one microstep row; 32 of these make one cylinder band.
        /// </summary>
        public float fHeight;
       
        /// <summary>
        /// Flag values passed to ModeChange.
        /// </summary>
        public static int SPECIAL = 1;
        public static int NORMAL = 0;
 
        /// <summary>
        /// Flag values passed to GetFileName; SAVE also selects the default file name and the save
        /// dialog.
        /// </summary>
        public static int SAVE = 1;
        public static int LOAD = 0;
      
        /// <summary>
        /// Cylinder span drawn: target minus and plus half the cylinder count (integer halves),
        /// e.g. target 1000 with 5 cylinders gives 998 to 1002.
        /// </summary>
        public long lStartCyl;
        public long lStopCyl;
        /// <summary>
        /// First and last stepped sector: uiStopSec = start + ((length - 1) / step) * step, e.g.
        /// start 100, length 10, step 3 gives 109.
        /// </summary>
        public uint uiStartSec;
        public uint uiStopSec;
       
        /// <summary>
        /// Position and size of the rectangle being painted; the same shape also records where the
        /// colour bar sits.
        /// </summary>
        public struct pointstruct
        {
            public float x;
            public float y;
            public float fWidth;
            public float fHeight;
            public void Reset()
            {
                this.x = 0;
                this.y = 0;
                this.fWidth = 0;
                this.fHeight = 0;
            }
        }
        /// <summary>
        /// Current cell; x moves right by one cell width after each fill and y follows the
        /// microstep row.
        /// </summary>
        public pointstruct Spot;
        /// <summary>
        /// Off-screen image shown by the picture box. All drawing goes onto it through BFGraphics,
        /// and GetSpotColor reads pixels back from it.
        /// </summary>
        private System.Drawing.Bitmap BFBitmap;
        private System.Drawing.Graphics BFGraphics;
        /// <summary>
        /// Location of the gradient bar drawn by InitPict; GetSpotColor maps a rate r to the pixel
        /// at x + width * r on it.
        /// </summary>
        public pointstruct ColorBarSpot;
        /// <summary>
        /// Set by the Abort button and tested after every chunk cell; the per-sector DoEvents call
        /// is what lets the click be processed while a run is in progress.
        /// </summary>
        public bool bAbort;
        /// <summary>
        /// Set only after ModeChange(SPECIAL) succeeds; TestEnd restores the ECC word and normal
        /// mode only when it is set.
        /// </summary>
        public bool bModeChange;
        /// <summary>
        /// Open only while saving: SaveHeader creates it on the temporary file and
        /// CloseSaveLoadFiles closes it.
        /// </summary>
        private System.IO.BinaryWriter BinWrite;
        /// <summary>
        /// Open only while loading: LoadHeader creates it on the unpacked temporary copy and
        /// CloseSaveLoadFiles closes it.
        /// </summary>
        private System.IO.BinaryReader BinRead;

		/// <summary>
		/// Path of the raw data being written, i.e. the chosen name with ".tmp" appended; its
		/// folder also seeds the next save or load dialog.
		/// </summary>
		public string sSaveFileName             = "";
        /// <summary>
        /// Last picture path; its folder seeds the next picture dialog.
        /// </summary>
        public string sBMPSaveFileName          = "";
        /// <summary>
        /// Compressed result file picked for loading; its ".tmp" sibling holds the unpacked data
        /// for the duration of the run.
        /// </summary>
        public string sLoadFileName             = "";
        /// <summary>
        /// Category read from the loaded file; axis labels and row skipping use it instead of the
        /// drive's category when loading.
        /// </summary>
        public int iLoadCategory;
        /// <summary>
        /// Header text and timestamp that InitPict stored in a saved file; a load run shows them
        /// again instead of the current drive text and time.
        /// </summary>
        public string sLoadDriveInfo            = "";
        public string sLoadDateTime             = "";

        /// <summary>
        /// Per-chunk counters for the sector being processed, holding differing bytes summed over
        /// all re-reads. Static, cleared before each sector and resized whenever CHUNKSPEARSECTOR
        /// changes.
        /// </summary>
        public static ushort[] BitErrorData     = new ushort[CHUNKSPEARSECTOR];
        /// <summary>
        /// Chunks per drawn cell, tried in order by getWidthAndHight; the closing -1 asks for
        /// 64-chunk cells with several sectors grouped per column.
        /// </summary>
        public static int[] iChunkStepList      = new int[8];
        public static int   iChunkSize          = 2;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Label BitFlipMsgLabel;
        private System.Windows.Forms.GroupBox BitFlipGroupBox;
        private System.Windows.Forms.Label BFLabel1;
        private System.Windows.Forms.Label BFLabel2;
        private System.Windows.Forms.Label BFLabel3;
        private System.Windows.Forms.Label BFLabel4;
        private System.Windows.Forms.Label BFLabel5;
        private System.Windows.Forms.Label BFLabel6;
        private System.Windows.Forms.TextBox BFCylBox;
        private System.Windows.Forms.TextBox BFSecBox;
        private System.Windows.Forms.TextBox BFSecStepBox;
        private System.Windows.Forms.TextBox BFCmpCntBox;
        private System.Windows.Forms.ComboBox BFHeadBox;
        private System.Windows.Forms.ComboBox BFCylRangeBox;
        private System.Windows.Forms.ComboBox BFSecLengthBox;
        private System.Windows.Forms.Label BFLabel7;
        private System.Windows.Forms.PictureBox BitFlipPicBox;
        private System.Windows.Forms.Button BtnCpyBitFlip;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.CheckBox BFSaveCheckBox;
        private System.Windows.Forms.CheckBox BFLoadCheckBox;
        private System.Windows.Forms.Button BtnSaveBitFlip;
        /// <summary>
        /// When checked it selects alternate read commands and ECC handling on several ATA models;
        /// the designer leaves it hidden and disabled.
        /// </summary>
        private System.Windows.Forms.CheckBox chkParameter1;
		
		private System.ComponentModel.Container components = null;
        #endregion
        #region FunctionList
        // program initial function
        public BitFlipForm(NorteVexDirectIO.DirectIO diMain, NorteVex.Common.PortInfo ptAtaInfo, NorteVex.Common.HDDInfoStruct Hdd_info, bool bConnected, int iRest)
		{
            // InitializeComponent must come first, since every later step reads or sets the
            // controls it creates.
            InitializeComponent();
            this.m_diTest = diMain;
			this.m_PortInfo				= ptAtaInfo;
			this.m_Hddinfo				= Hdd_info;
            this.bDriveConnected	= bConnected;
			this.iRestrict			= iRest;
			// Without a drive, or with iRestrict -1, the form opens in load-only mode: Load is
			// forced on and both check boxes and the settings group are locked.
			if(!bDriveConnected)
			{
                this.BitFlipMsgLabel.Text = "Could not detect the drive or could not get the Zone Information";
                this.BFLoadCheckBox.Checked = true;
                this.BFLoadCheckBox.Enabled = false;
                this.BFSaveCheckBox.Checked = false;
                this.BFSaveCheckBox.Enabled = false;
                this.BitFlipGroupBox.Enabled = false;
			}
			else if(iRestrict == -1)
			{
                this.BitFlipMsgLabel.Text = "L1.0 FA has not been performed.";
                this.BFLoadCheckBox.Checked = true;
                this.BFLoadCheckBox.Enabled = false;
                this.BFSaveCheckBox.Checked = false;
                this.BFSaveCheckBox.Enabled = false;
                this.BitFlipGroupBox.Enabled = false;
			}
			else
			{
				this.BitFlipMsgLabel.Text  = "";
				this.BFLoadCheckBox.Checked = false;
				this.BFLoadCheckBox.Enabled = true;
				this.BFSaveCheckBox.Checked = false;
				this.BFSaveCheckBox.Enabled = true;
                // QUALENIX drives get a different label for the sector box.
                if (m_Hddinfo.ProductType == Common.Define.ProductType.QUALENIX)
                {
                    this.BFLabel3.Text = "Sec(PSN):";
                }
                else
                {
                    this.BFLabel3.Text = "         Sec :";
                }
			}
            
            // Chunks per cell to try, in order: powers of two up to 64, then -1 to request sector
            // grouping. The array is static, so this refill serves every instance.
            iChunkStepList[0] = 1; 
            iChunkStepList[1] = 2;
            iChunkStepList[2] = 4;
            iChunkStepList[3] = 8;
            iChunkStepList[4] = 16;
            iChunkStepList[5] = 32;
            iChunkStepList[6] = 64;
            iChunkStepList[7] = -1;

            // Head choices 0 to heads - 1 from the zone data; the Head box is a drop-down list, so
            // only these values can be picked.
            for (int i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
               BFHeadBox.Items.Add(i);
            }

            this.Spot.Reset();
            this.ColorBarSpot.Reset();

            // Initial setting of ColorBar position
            this.ColorBarSpot.x = 192;
            // The gradient spans x 192 to 448 at y 453, 256 px wide, so a rate r is later sampled
            // at pixel 192 + 256 * r.
            this.ColorBarSpot.y = 453;
            this.ColorBarSpot.fWidth = 256;
            this.ColorBarSpot.fHeight = 10;

            // The bitmap matches the picture box size and becomes its Image, so drawing into
            // BFGraphics shows once the box is refreshed.
            this.BFBitmap = new System.Drawing.Bitmap(this.BitFlipPicBox.Width, this.BitFlipPicBox.Height);
            this.BitFlipPicBox.Image = this.BFBitmap;
            this.BFGraphics = System.Drawing.Graphics.FromImage(this.BFBitmap);

            // Defaults: range 2 means 5 cylinders, head 0, and 3 sectors per row.
            this.BFCylRangeBox.Text = "2";
            this.BFHeadBox.Text = "0";
            this.BFSecLengthBox.Text = "3";

            if (m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS ||
                m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_CYMCAP ||
                m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_DAPETO ||
                m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_EXTERNALS ||
                m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS ||
                m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS_EXTERNAL)
            {
                // Sector size is static, so this choice holds for every later use in the process;
                // the chunk count and the counter array are rebuilt just below to match it.
                BYTESPERSECTOR = 4096;
            }
            else
            {
                BYTESPERSECTOR = 512;
            }
            // 4096 / 8 gives 512 chunks; 512 / 8 gives 64.
            CHUNKSPEARSECTOR = (BYTESPERSECTOR / BYTESPERCHUNK);
            BitErrorData = new ushort[CHUNKSPEARSECTOR];
		}

        public BitFlipForm(SelviNor.AspiIO AspiMain, NorteVex.Common.PortInfo ptAtaInfo, NorteVex.Common.HDDInfoStruct Hdd_info, bool bConnected, int iRest)
        {
            // Same setup as the DirectIO constructor, except the drive is reached through
            // m_AspiTest, the sector label keeps its designer text, and the static sector size and
            // chunk arrays are left as they are.
            InitializeComponent();
            this.m_AspiTest = AspiMain;
            this.m_PortInfo = ptAtaInfo;
            this.m_Hddinfo = Hdd_info;
            this.bDriveConnected = bConnected;
            this.iRestrict = iRest;
            if (!bDriveConnected)
            {
                this.BitFlipMsgLabel.Text = "Could not detect the drive or could not get the Zone Information";
                this.BFLoadCheckBox.Checked = true;
                this.BFLoadCheckBox.Enabled = false;
                this.BFSaveCheckBox.Checked = false;
                this.BFSaveCheckBox.Enabled = false;
                this.BitFlipGroupBox.Enabled = false;
            }
            else if (iRestrict == -1)
            {
                this.BitFlipMsgLabel.Text = "L1.0 FA has not been performed.";
                this.BFLoadCheckBox.Checked = true;
                this.BFLoadCheckBox.Enabled = false;
                this.BFSaveCheckBox.Checked = false;
                this.BFSaveCheckBox.Enabled = false;
                this.BitFlipGroupBox.Enabled = false;
            }
            else
            {
                this.BitFlipMsgLabel.Text = "";
                this.BFLoadCheckBox.Checked = false;
                this.BFLoadCheckBox.Enabled = true;
                this.BFSaveCheckBox.Checked = false;
                this.BFSaveCheckBox.Enabled = true;
            }

            iChunkStepList[0] = 1;
            iChunkStepList[1] = 2;
            iChunkStepList[2] = 4;
            iChunkStepList[3] = 8;
            iChunkStepList[4] = 16;
            iChunkStepList[5] = 32;
            iChunkStepList[6] = 64;
            iChunkStepList[7] = -1;

            for (int i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {
                BFHeadBox.Items.Add(i);
            }

            this.Spot.Reset();
            this.ColorBarSpot.Reset();

            // Initial setting of ColorBar position
            this.ColorBarSpot.x = 192;
            this.ColorBarSpot.y = 453;
            this.ColorBarSpot.fWidth = 256;
            this.ColorBarSpot.fHeight = 10;

            this.BFBitmap = new System.Drawing.Bitmap(this.BitFlipPicBox.Width, this.BitFlipPicBox.Height);
            this.BitFlipPicBox.Image = this.BFBitmap;
            this.BFGraphics = System.Drawing.Graphics.FromImage(this.BFBitmap);

            this.BFCylRangeBox.Text = "2";
            this.BFHeadBox.Text = "0";
            this.BFSecLengthBox.Text = "3";
        }
        // Release resources
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #region Windows Form Designer generated code
		// Form initial function
		private void InitializeComponent()
		{
            this.btnExecute = new System.Windows.Forms.Button();
            this.BitFlipMsgLabel = new System.Windows.Forms.Label();
            this.BitFlipGroupBox = new System.Windows.Forms.GroupBox();
            this.BFSecLengthBox = new System.Windows.Forms.ComboBox();
            this.BFCylRangeBox = new System.Windows.Forms.ComboBox();
            this.BFHeadBox = new System.Windows.Forms.ComboBox();
            this.BFCmpCntBox = new System.Windows.Forms.TextBox();
            this.BFSecStepBox = new System.Windows.Forms.TextBox();
            this.BFSecBox = new System.Windows.Forms.TextBox();
            this.BFCylBox = new System.Windows.Forms.TextBox();
            this.BFLabel7 = new System.Windows.Forms.Label();
            this.BFLabel6 = new System.Windows.Forms.Label();
            this.BFLabel5 = new System.Windows.Forms.Label();
            this.BFLabel4 = new System.Windows.Forms.Label();
            this.BFLabel3 = new System.Windows.Forms.Label();
            this.BFLabel2 = new System.Windows.Forms.Label();
            this.BFLabel1 = new System.Windows.Forms.Label();
            this.BitFlipPicBox = new System.Windows.Forms.PictureBox();
            this.BtnCpyBitFlip = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            this.BFSaveCheckBox = new System.Windows.Forms.CheckBox();
            this.BFLoadCheckBox = new System.Windows.Forms.CheckBox();
            this.BtnSaveBitFlip = new System.Windows.Forms.Button();
            this.chkParameter1 = new System.Windows.Forms.CheckBox();
            this.BitFlipGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitFlipPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExecute
            // 
            this.btnExecute.Font = new System.Drawing.Font("Arial", 9F);
            this.btnExecute.Location = new System.Drawing.Point(289, 508);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(92, 26);
            this.btnExecute.TabIndex = 27;
            this.btnExecute.Text = "Execute";
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // BitFlipMsgLabel
            // 
            this.BitFlipMsgLabel.Location = new System.Drawing.Point(289, 488);
            this.BitFlipMsgLabel.Name = "BitFlipMsgLabel";
            this.BitFlipMsgLabel.Size = new System.Drawing.Size(348, 17);
            this.BitFlipMsgLabel.TabIndex = 32;
            // 
            // BitFlipGroupBox
            // 
            this.BitFlipGroupBox.Controls.Add(this.BFSecLengthBox);
            this.BitFlipGroupBox.Controls.Add(this.BFCylRangeBox);
            this.BitFlipGroupBox.Controls.Add(this.BFHeadBox);
            this.BitFlipGroupBox.Controls.Add(this.BFCmpCntBox);
            this.BitFlipGroupBox.Controls.Add(this.BFSecStepBox);
            this.BitFlipGroupBox.Controls.Add(this.BFSecBox);
            this.BitFlipGroupBox.Controls.Add(this.BFCylBox);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel7);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel6);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel5);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel4);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel3);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel2);
            this.BitFlipGroupBox.Controls.Add(this.BFLabel1);
            this.BitFlipGroupBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BitFlipGroupBox.Location = new System.Drawing.Point(1, 503);
            this.BitFlipGroupBox.Name = "BitFlipGroupBox";
            this.BitFlipGroupBox.Size = new System.Drawing.Size(280, 117);
            this.BitFlipGroupBox.TabIndex = 33;
            this.BitFlipGroupBox.TabStop = false;
            this.BitFlipGroupBox.Text = "Setting";
            // 
            // BFSecLengthBox
            // 
            this.BFSecLengthBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BFSecLengthBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFSecLengthBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFSecLengthBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "24",
            "28",
            "32"});
            this.BFSecLengthBox.Location = new System.Drawing.Point(208, 65);
            this.BFSecLengthBox.MaxDropDownItems = 10;
            this.BFSecLengthBox.Name = "BFSecLengthBox";
            this.BFSecLengthBox.Size = new System.Drawing.Size(44, 23);
            this.BFSecLengthBox.TabIndex = 13;
            this.BFSecLengthBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal);
            // 
            // BFCylRangeBox
            // 
            this.BFCylRangeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BFCylRangeBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFCylRangeBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFCylRangeBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6"});
            this.BFCylRangeBox.Location = new System.Drawing.Point(220, 13);
            this.BFCylRangeBox.MaxDropDownItems = 5;
            this.BFCylRangeBox.Name = "BFCylRangeBox";
            this.BFCylRangeBox.Size = new System.Drawing.Size(44, 23);
            this.BFCylRangeBox.TabIndex = 12;
            this.BFCylRangeBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal);
            // 
            // BFHeadBox
            // 
            this.BFHeadBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BFHeadBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFHeadBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFHeadBox.Location = new System.Drawing.Point(64, 39);
            this.BFHeadBox.MaxDropDownItems = 10;
            this.BFHeadBox.Name = "BFHeadBox";
            this.BFHeadBox.Size = new System.Drawing.Size(44, 23);
            this.BFHeadBox.TabIndex = 11;
            this.BFHeadBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal);
            // 
            // BFCmpCntBox
            // 
            this.BFCmpCntBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFCmpCntBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFCmpCntBox.Location = new System.Drawing.Point(208, 91);
            this.BFCmpCntBox.Name = "BFCmpCntBox";
            this.BFCmpCntBox.Size = new System.Drawing.Size(64, 21);
            this.BFCmpCntBox.TabIndex = 10;
            this.BFCmpCntBox.Text = "4";
            this.BFCmpCntBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal);
            // 
            // BFSecStepBox
            // 
            this.BFSecStepBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFSecStepBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFSecStepBox.Location = new System.Drawing.Point(64, 91);
            this.BFSecStepBox.Name = "BFSecStepBox";
            this.BFSecStepBox.Size = new System.Drawing.Size(64, 21);
            this.BFSecStepBox.TabIndex = 9;
            this.BFSecStepBox.Text = "1";
            this.BFSecStepBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal);
            // 
            // BFSecBox
            // 
            this.BFSecBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFSecBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFSecBox.Location = new System.Drawing.Point(64, 65);
            this.BFSecBox.Name = "BFSecBox";
            this.BFSecBox.Size = new System.Drawing.Size(64, 21);
            this.BFSecBox.TabIndex = 8;
            this.BFSecBox.Text = "100";
            this.BFSecBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal);
            // 
            // BFCylBox
            // 
            this.BFCylBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFCylBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.BFCylBox.Location = new System.Drawing.Point(64, 13);
            this.BFCylBox.Name = "BFCylBox";
            this.BFCylBox.Size = new System.Drawing.Size(64, 21);
            this.BFCylBox.TabIndex = 7;
            this.BFCylBox.Text = "1000";
            this.BFCylBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InputRestrictOfDecimal2);
            // 
            // BFLabel7
            // 
            this.BFLabel7.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel7.Location = new System.Drawing.Point(148, 95);
            this.BFLabel7.Name = "BFLabel7";
            this.BFLabel7.Size = new System.Drawing.Size(60, 18);
            this.BFLabel7.TabIndex = 6;
            this.BFLabel7.Text = "Cmp Cnt :";
            // 
            // BFLabel6
            // 
            this.BFLabel6.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel6.Location = new System.Drawing.Point(136, 69);
            this.BFLabel6.Name = "BFLabel6";
            this.BFLabel6.Size = new System.Drawing.Size(76, 18);
            this.BFLabel6.TabIndex = 5;
            this.BFLabel6.Text = "Sec Length :";
            // 
            // BFLabel5
            // 
            this.BFLabel5.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel5.Location = new System.Drawing.Point(140, 17);
            this.BFLabel5.Name = "BFLabel5";
            this.BFLabel5.Size = new System.Drawing.Size(84, 18);
            this.BFLabel5.TabIndex = 4;
            this.BFLabel5.Text = "Cyl Range : +-";
            // 
            // BFLabel4
            // 
            this.BFLabel4.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel4.Location = new System.Drawing.Point(4, 95);
            this.BFLabel4.Name = "BFLabel4";
            this.BFLabel4.Size = new System.Drawing.Size(64, 18);
            this.BFLabel4.TabIndex = 3;
            this.BFLabel4.Text = "Sec Step :";
            // 
            // BFLabel3
            // 
            this.BFLabel3.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel3.Location = new System.Drawing.Point(4, 69);
            this.BFLabel3.Name = "BFLabel3";
            this.BFLabel3.Size = new System.Drawing.Size(72, 18);
            this.BFLabel3.TabIndex = 2;
            this.BFLabel3.Text = "         Sec :";
            // 
            // BFLabel2
            // 
            this.BFLabel2.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel2.Location = new System.Drawing.Point(24, 43);
            this.BFLabel2.Name = "BFLabel2";
            this.BFLabel2.Size = new System.Drawing.Size(44, 18);
            this.BFLabel2.TabIndex = 1;
            this.BFLabel2.Text = "Head :";
            // 
            // BFLabel1
            // 
            this.BFLabel1.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLabel1.Location = new System.Drawing.Point(36, 17);
            this.BFLabel1.Name = "BFLabel1";
            this.BFLabel1.Size = new System.Drawing.Size(32, 18);
            this.BFLabel1.TabIndex = 0;
            this.BFLabel1.Text = "Cyl :";
            // 
            // BitFlipPicBox
            // 
            this.BitFlipPicBox.BackColor = System.Drawing.Color.Black;
            this.BitFlipPicBox.Location = new System.Drawing.Point(4, 4);
            this.BitFlipPicBox.Name = "BitFlipPicBox";
            this.BitFlipPicBox.Size = new System.Drawing.Size(640, 481);
            this.BitFlipPicBox.TabIndex = 35;
            this.BitFlipPicBox.TabStop = false;
            // 
            // BtnCpyBitFlip
            // 
            this.BtnCpyBitFlip.Font = new System.Drawing.Font("Arial", 9F);
            this.BtnCpyBitFlip.Location = new System.Drawing.Point(289, 594);
            this.BtnCpyBitFlip.Name = "BtnCpyBitFlip";
            this.BtnCpyBitFlip.Size = new System.Drawing.Size(116, 26);
            this.BtnCpyBitFlip.TabIndex = 38;
            this.BtnCpyBitFlip.Text = "Copy to Clip board";
            this.BtnCpyBitFlip.Click += new System.EventHandler(this.BtnCpyBitFlip_Click);
            // 
            // btnAbort
            // 
            this.btnAbort.Enabled = false;
            this.btnAbort.Font = new System.Drawing.Font("Arial", 9F);
            this.btnAbort.Location = new System.Drawing.Point(549, 508);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(92, 26);
            this.btnAbort.TabIndex = 39;
            this.btnAbort.Text = "Abort";
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // BFSaveCheckBox
            // 
            this.BFSaveCheckBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFSaveCheckBox.Location = new System.Drawing.Point(389, 508);
            this.BFSaveCheckBox.Name = "BFSaveCheckBox";
            this.BFSaveCheckBox.Size = new System.Drawing.Size(84, 26);
            this.BFSaveCheckBox.TabIndex = 40;
            this.BFSaveCheckBox.Text = "Save Data";
            this.BFSaveCheckBox.CheckedChanged += new System.EventHandler(this.BFSaveCheckBox_CheckedChanged);
            // 
            // BFLoadCheckBox
            // 
            this.BFLoadCheckBox.Font = new System.Drawing.Font("Arial", 9F);
            this.BFLoadCheckBox.Location = new System.Drawing.Point(389, 530);
            this.BFLoadCheckBox.Name = "BFLoadCheckBox";
            this.BFLoadCheckBox.Size = new System.Drawing.Size(112, 26);
            this.BFLoadCheckBox.TabIndex = 41;
            this.BFLoadCheckBox.Text = "Load From File";
            this.BFLoadCheckBox.CheckedChanged += new System.EventHandler(this.BFLoadCheckBox_CheckedChanged);
            // 
            // BtnSaveBitFlip
            // 
            this.BtnSaveBitFlip.Font = new System.Drawing.Font("Arial", 9F);
            this.BtnSaveBitFlip.Location = new System.Drawing.Point(417, 594);
            this.BtnSaveBitFlip.Name = "BtnSaveBitFlip";
            this.BtnSaveBitFlip.Size = new System.Drawing.Size(84, 26);
            this.BtnSaveBitFlip.TabIndex = 42;
            this.BtnSaveBitFlip.Text = "Save Picture";
            this.BtnSaveBitFlip.Click += new System.EventHandler(this.BtnSaveBitFlip_Click);
            // 
            // chkParameter1
            // 
            this.chkParameter1.AutoSize = true;
            this.chkParameter1.Enabled = false;
            this.chkParameter1.Font = new System.Drawing.Font("Arial", 9F);
            this.chkParameter1.Location = new System.Drawing.Point(389, 557);
            this.chkParameter1.Name = "chkParameter1";
            this.chkParameter1.Size = new System.Drawing.Size(70, 19);
            this.chkParameter1.TabIndex = 43;
            this.chkParameter1.Text = "Param1";
            this.chkParameter1.UseVisualStyleBackColor = true;
            this.chkParameter1.Visible = false;
            // 
            // BitFlipForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(649, 626);
            this.Controls.Add(this.chkParameter1);
            this.Controls.Add(this.BtnSaveBitFlip);
            this.Controls.Add(this.BFLoadCheckBox);
            this.Controls.Add(this.BFSaveCheckBox);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.BtnCpyBitFlip);
            this.Controls.Add(this.BitFlipPicBox);
            this.Controls.Add(this.BitFlipGroupBox);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.BitFlipMsgLabel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BitFlipForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bit Flip Analyzer";
            this.Closed += new System.EventHandler(this.BitFlipForm_Closed);
            this.BitFlipGroupBox.ResumeLayout(false);
            this.BitFlipGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitFlipPicBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        #endregion
        #region Event Handler
        // Execute button
        private void btnExecute_Click(object sender, System.EventArgs e)
		{
			// Locks every control except Abort for the duration of the run; only TestEnd
			// re-enables them, so every runner path has to end through it.
			this.btnExecute.Enabled = false;
			this.BFSaveCheckBox.Enabled = false;
			this.BFLoadCheckBox.Enabled = false;
			this.BitFlipGroupBox.Enabled = false;
			this.BtnCpyBitFlip.Enabled = false;
            this.BtnSaveBitFlip.Enabled = false;
            this.btnAbort.Enabled = true;
            this.chkParameter1.Enabled = false;
			// Both flags are cleared per run so an earlier abort or mode change does not carry
			// over.
			bAbort = false;
			bModeChange = false;
			
			BitFlipMsgLabel.Text = "";
            // SCSI drives use the AspiIO runner; ATA and QUALENIX share the DirectIO runner.
            if (m_Hddinfo.ProductType == Common.Define.ProductType.SCSI)
            {
                DrawBitFlip_SCSI();
            }
            else
            {
                DrawBitFlip_ATA();
            }
		}
		// ATA Bit Flip
		public void DrawBitFlip_ATA()
		{
			// ATA and QUALENIX run. It takes parameters from the UI or a file, sizes the layout,
			// switches the drive to special mode, then compares repeated reads for each cylinder,
			// microstep and sector. Every exit path goes through TestEnd.
			int iErr = 0;
			// Loop indices: j is the cylinder row, i the microstep row, k the sector offset and l
			// the chunk index.
			int i,j,k,l;
			double dSamplePESAbsSum = 0;	// Average value for all sectors within sample. Total number of error bits of all sequential
											// magnetic track (for selected track at the time)
			float fPixYaxis;
			float fDataHight;
			float fDataBottom;
			int iSamplePESCount;
			float fPrevPixXaxis = 0;
			int iChunkCount = 0;
            int iChunkStep=0;	
			uint uiCAlc=0;
			long lTargetCyl = 0;			// Track to check.
			long lCyl = 0;
			long lRsvdMinCyl = 0;
			long lRsvdMaxCyl = 0;
			uint uiTargetHead = 0;			// Head to check.
			uint uiEndPhyCyl=0;
            uint uiCylLen = 0;			    // Length of track in cylinders.		
			uint uiTargetSec = 0;			// First sector to start checking.
			uint uiOrgTargetSec = 0;		
			uint uiSecLen =0;				// Length of sectors to check per track.
			int iSecStep =0;				// Stepping between sectors.
			uint uiCompareCount = 0;		// Number of times to do a successive read compare on the same sector.	
			// Stays 0, so row j is drawn at TOPCLEARANCE + (band height + INBANDGAP) * j.
			int iDetectedRev=0;
            // Lowest cylinder to draw; GetParameterForEachProduct sets it when measuring, and a
            // load run sets int.MinValue.
            int iMinCyl=0;
			int iCurZone = 0;
            float fGraphBar = 0.0f;
            int iPesIndex = 0;
            int iNumOfSector=0;
            // Servo marker switch: 1 draws marker lines, and once the cylinder loop clears it, it
            // stays 0 for the rest of the run.
            int iSrvInfo = 1;

            // Per-sector bad-read flags indexed by sector offset k; ReadPhysicalEx sets the entry
            // for the sector just read.
            byte[] bCheckSec = new byte[MAXCHECKSECTORS];

			// setting parameter
            if (!BFLoadCheckBox.Checked) // get parameter from UI
            {
                // Fails for models outside GetParameterForEachProduct's list; on success it also
                // fills the reserved cylinder window used to skip rows further down.
                if (GetParameterForEachProduct(ref lRsvdMinCyl, ref lRsvdMaxCyl, ref iSrvInfo, ref iMinCyl) != 0) // set minimum cyl
				{
                    BitFlipMsgLabel.Text = "This drive isn't supported !!";
					TestEnd();
					return;
				}
            	if(ReadAndCheckParameters(ref lTargetCyl, ref uiCylLen, ref uiTargetHead, ref uiTargetSec, 
									ref uiOrgTargetSec, ref uiSecLen, ref iSecStep, ref uiCompareCount, ref iSrvInfo, ref uiEndPhyCyl)!= 0)
				{
                    BitFlipMsgLabel.Text = "Invalid Palameters !!";
					TestEnd();
					return;
				}
				// save option -> get file name
                if (BFSaveCheckBox.Checked)
			    {
                    // SaveHeader has to run before InitPict, which appends the drive text and
                    // timestamp right after the header fields.
                    if (GetFileName(SAVE) == 0) // success
                    {
                        SaveHeader(lTargetCyl, uiCylLen, uiTargetHead, uiTargetSec, uiSecLen,
                                    iSecStep, uiCompareCount, lRsvdMinCyl, lRsvdMaxCyl, uiEndPhyCyl);
                    }
                    else // fail
                    {
                        BitFlipMsgLabel.Text = "File Name was not selected !!";
					    TestEnd();
					    return;
                    }
                }
			}
			else  // get parameter from Saved File
			{
                // A load run takes every parameter from the file header; GetFileName(LOAD) returns
                // -1 when the dialog is cancelled.
                if (GetFileName(LOAD) == 0) // success
                {
                    string sTitle = "";
                    LoadHeader(ref sTitle, ref lTargetCyl, ref uiCylLen, ref uiTargetHead, ref uiTargetSec,
                                ref uiSecLen, ref iSecStep, ref uiCompareCount, ref lRsvdMinCyl, ref lRsvdMaxCyl, ref uiEndPhyCyl);
                    
                    // LoadHeader sets "Fail..." when the file cannot be unpacked, so this check
                    // also catches unreadable files.
                    if (sTitle != "BitFlipResult")
                    {
                        BitFlipMsgLabel.Text = "Selected file is not Bit Flip Result !!";
                        TestEnd();
                        return;
                    }
                    // A replay draws no servo markers and has no cylinder floor, so every row
                    // stored in the file is shown.
                    iSrvInfo = 0;
                    iMinCyl = int.MinValue;
                }
				else  // fail
                {
                    BitFlipMsgLabel.Text = "File Name was not selected !!";
					TestEnd();
					return;
                }
			}
            // uiCylLen is odd (range * 2 + 1), so halving it gives a band centred on the target,
            // e.g. 1000 with 5 cylinders spans 998 to 1002.
            lStartCyl = lTargetCyl - (uiCylLen / 2);
			lStopCyl = lTargetCyl + (uiCylLen / 2);
            uiStartSec = uiTargetSec;
			uiStopSec = uiTargetSec + ((uiSecLen-1) / (uint)iSecStep) * (uint)iSecStep;
			
            // calc picturebox width and height which represent sectors
			float fBandWidth = (float)BitFlipPicBox.Size.Width - (LEFTCLEARANCE + RIGHTCLEARANCE);// sector
            // 560 x 346 px on the designer's picture box; getWidthAndHight later turns the height
            // into one cylinder band's height.
            float fBandHight = (float)BitFlipPicBox.Height - (TOPCLEARANCE + BOTTOMCLEARANCE); // cylinder 
			
            // initial array & memory
			for (i = 0; i < bRefBuffer.Length; i++)
            {
                // Both buffers start zeroed so the first comparison cannot see data left from an
                // earlier run.
                bRefBuffer[i] = bReadBuffer[i] = 0;
            }
            // screen size proper
			if (getWidthAndHight(ref iChunkCount, ref iChunkStep, fBandWidth, ref fBandHight,
                                  uiTargetSec, iSecStep) != 0)
            {
                // getWidthAndHight fails when even 10-sector groups do not fit the width or the
                // row height would be zero or less.
                TestEnd();
                return;
            }

			// Marker placement assumes one sector per column, so markers are turned off when
			// sectors are merged.
			if(iSecDevide>1)
			{
				iSrvInfo = 0;
			}
			
			// InitPict paints the colour bar that GetSpotColor samples, so it must come before any
			// cell is filled.
			InitPict(lTargetCyl, uiCylLen, uiTargetHead, uiTargetSec,
							uiSecLen, iSecStep, uiCompareCount, iChunkStep, uiEndPhyCyl);
 			if (!BFLoadCheckBox.Checked)
			{
				// mode change
				if(ModeChange(SPECIAL)!=0)
				{
					// Failing here leaves bModeChange false, so TestEnd neither restores ECC nor
					// leaves special mode.
					BitFlipMsgLabel.Text = "Mode Change Fail !!";
					TestEnd();
					return;
				}
				// From here on TestEnd will restore the ECC word and switch back to normal mode.
				bModeChange = true;
				
				// ECC setting for the physical read
				if(m_Hddinfo.ProductType == Common.Define.ProductType.ATA)
				{
					// On the listed ATA models the drive's ECC word is read first into
					// usSettingECC and then changed for the run; each model group uses its own
					// address and its own change, and TestEnd writes usSettingECC back to
					// MAX_ECC_ADDR.
					NorteVex.ATABrilanixCommands.SpecialCommand m_ARMSpecialCommand = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);
					if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K ||
					   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U ||
					   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P ||
					   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2 ||
					   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q ||
					   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W)
					{
						// With Param1 the word is only read here; FLEX_M2K, FLEX_M2 and FLEX_M2W
						// have it zeroed at once, while FLEX_M2U, M2P and M2Q get it zeroed before
						// every microstep row.
						if(chkParameter1.Checked)
						{
							MAX_ECC_ADDR=258648;
							if(m_ARMSpecialCommand.GetOneWordIssue(MAX_ECC_ADDR)==0)
							{
                                // The word comes back split across two registers: the sector count
                                // register is the low byte and the sector number register the high
                                // byte.
                                usSettingECC = (ushort)(m_ARMSpecialCommand.GetSecCntReg() + (ushort)(m_ARMSpecialCommand.GetSecNumReg() << 8));
                                if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K ||
                                   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2 ||
                                   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W)
                                {
								    m_ARMSpecialCommand.SetOneWordIssue(MAX_ECC_ADDR, 0);
                                }
							}
						}
						else
						{
							MAX_ECC_ADDR=259922;
							if(m_ARMSpecialCommand.GetOneWordIssue(MAX_ECC_ADDR)==0)
							{
                                usSettingECC = (ushort)(m_ARMSpecialCommand.GetSecCntReg() + (ushort)(m_ARMSpecialCommand.GetSecNumReg() << 8));
								// Sets bit 4 (value 16) of the saved word and keeps its other
								// bits.
								ushort newEccSetting = (ushort)(usSettingECC | 16);
								m_ARMSpecialCommand.SetOneWordIssue(MAX_ECC_ADDR, newEccSetting);
							}
						}
					}
					else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2S ||
						    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2R ||
						    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2V)
					{
						if(chkParameter1.Checked)
						{
							System.Windows.Forms.MessageBox.Show("This product don't support this command");
							TestEnd();
							return;
						}
						MAX_ECC_ADDR=261120;
						if(m_ARMSpecialCommand.GetOneWordIssue(MAX_ECC_ADDR)==0)
						{
                            usSettingECC = (ushort)(m_ARMSpecialCommand.GetSecCntReg() + (ushort)(m_ARMSpecialCommand.GetSecNumReg() << 8));
                            // These models get one fixed word written instead of a modified copy
                            // of the saved one.
                            ushort newEccSetting = 4128;
							m_ARMSpecialCommand.SetOneWordIssue(MAX_ECC_ADDR, newEccSetting);
						}
					}
					else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X_MANYANYPRI ||
					        m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X)
					{
						if(chkParameter1.Checked)
						{
							System.Windows.Forms.MessageBox.Show("This product don't support this command");
							TestEnd();
							return;
						}
						MAX_ECC_ADDR=4209664;
						// These models read and write the word through the data-block commands;
						// the saved value is the first word of the returned information block.
						if(m_ARMSpecialCommand.GetDataIssue(MAX_ECC_ADDR)==0)
						{
							ushort[] us_InformationBlock = m_ARMSpecialCommand.GetInformationBlock();
							usSettingECC = us_InformationBlock[0];	
							// Sets bit 5 (value 32) of the saved word.
							ushort newEccSetting = (ushort)(usSettingECC | 32);
							m_ARMSpecialCommand.SetDataIssue(MAX_ECC_ADDR, newEccSetting);
						}
					}
					else if(m_Hddinfo.ModelType >= (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Y &&
					        m_Hddinfo.ModelType <= (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_DAPETO)
					{
						if(chkParameter1.Checked)
						{
							System.Windows.Forms.MessageBox.Show("This product don't support this command");
							TestEnd();
							return;
						}
						// Models whose enum value lies between FLEX_M2Y and FLEX_M2SS_DAPETO use
						// the same steps at another address; this relies on the enum's numeric
						// order.
						MAX_ECC_ADDR=4272640;
						if(m_ARMSpecialCommand.GetDataIssue(MAX_ECC_ADDR)==0)
						{
							ushort[] us_InformationBlock = m_ARMSpecialCommand.GetInformationBlock();
							usSettingECC = us_InformationBlock[0];	
							ushort newEccSetting = (ushort)(usSettingECC | 32);
							m_ARMSpecialCommand.SetDataIssue(MAX_ECC_ADDR, newEccSetting);
						}
					}
				}
			}
			// main loop start...
			for (j = 0; j < (long)uiCylLen; j++)
			{
				// setting physical cyl
				lCyl = lTargetCyl + (uiCylLen / 2) - (uint)j;
				
				// zone of the cylinder
				if (iSrvInfo != 0)
				{
					// Rows run from the highest cylinder down: j = 0 is target + half the length.
					// A cylinder outside every zone, including any negative one, turns servo
					// markers off for the rest of the run.
					iCurZone = GetZoneFromCyl(lCyl, uiTargetHead);
					if (iCurZone < 0)
					{
						iSrvInfo = 0;
					}
				}
				// draw rect
				if (lCyl >= iMinCyl)
                {
                    // Cylinders down to iMinCyl are measured, including negative ones.
                    // When measuring, GetParameterForEachProduct sets this floor: -50 or -100, and 0 for
                    // QUALENIX. A loaded run has no floor.
                    int ProductCategory = 0;
                    // A replay uses the category stored in the file, since the connected drive, if
                    // any, may be a different kind.
                    if(BFLoadCheckBox.Checked)
                        ProductCategory = iLoadCategory;
                    else
                        ProductCategory = m_Hddinfo.Category;

                    if((ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_FLEX) ||
                        (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M1) ||
                        (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_Z1) ||
                        (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2W) ||
                        (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2B))
					{
						// These categories skip rows beyond the head's last physical cylinder; the
						// skipped row stays black.
						if(lCyl > uiEndPhyCyl)
						{
							continue;
						}
					}
                    else if ((ProductCategory == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_G1) || (ProductCategory == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_K1))
					{
						// For G1 and K1, rows above lRsvdMaxCyl are skipped, and so are rows
						// strictly between uiEndPhyCyl and lRsvdMinCyl; e.g. with end 100000 and
						// window 150000 to 150101, 120000 is skipped and 150050 is drawn.
						if(lCyl > lRsvdMaxCyl || (lCyl < lRsvdMinCyl && lCyl > uiEndPhyCyl))
						{
							continue;
						}
						if (lCyl <= lRsvdMaxCyl && lCyl >= lRsvdMinCyl)
						{
							// Inside the reserved window servo markers go off and stay off for the
							// remaining rows.
							iSrvInfo = 0;
						}
					}
					
                    if (iSrvInfo != 0)
                    {
                        // Advances iPesIndex to the first marker at or after the start sector,
                        // using the zone's sector count split into iPesNum equal parts; e.g. 400
                        // sectors and 8 markers put them every 50 sectors, so start 120 leaves
                        // iPesIndex at 3 (sector 150).
                        for (iPesIndex = 0; iPesIndex < m_Hddinfo.ziData.iPesNum; iPesIndex++)
                        {
                            fGraphBar = (float)m_Hddinfo.ziData.uiNumPhySct[m_Hddinfo.ziData.uiNumZone * uiTargetHead + iCurZone]
                                / m_Hddinfo.ziData.iPesNum * iPesIndex;
                            if (fGraphBar >= (float)uiStartSec)
                            {
                                break;
                            }
                        }
                    }

					if (lCyl < lStartCyl)
					{
						break;
					}
					BitFlipMsgLabel.Text = "[Seek Physical] Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:128";
					if (!BFLoadCheckBox.Checked)
					{
                        if (m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
                        {
                            // For QUALENIX, the non-skewed sector is recomputed for each cylinder from
                            // the user's original sector.
                            uint j_physecnum = CheckSecArea(lCyl, uiTargetHead, uiOrgTargetSec, uiEndPhyCyl);
                            // The non-skewed sector becomes uiTargetSec, which every read of this
                            // cylinder offsets by k; failure ends the run at once.
                            if (ConvertSkewONOFF(lCyl, uiTargetHead, j_physecnum, ref uiTargetSec) != 0)
                            {
                                TestEnd();
                                return;
                            }
                        }
					
						// Seek at microstep 128 before the sweep; a failure ends the cylinder loop
						// and leaves the later rows unmeasured.
						iErr = SeekPhysicalEx(lCyl, uiTargetHead, 0, 17, 128, 128);
						if (iErr != 0)
						{
							break;
						}
					}

					if (iSrvInfo != 0)
					{
						// Only needed for marker placement; a negative count ends the cylinder
						// loop.
						iNumOfSector = GetNumOfSector();
						if(iNumOfSector < 0)
						{
							break;
						}
					}
					// Top edge of this cylinder's band.
					fPixYaxis = TOPCLEARANCE + (fBandHight + INBANDGAP) * (j - iDetectedRev);
                        
					/////////////////////////////////////////////////
					// each cyl
					/////////////////////////////////////////////////
					for (i = 0; i < SAMPLEMICROSTEPS; i++)
					{
                        // Microsteps run downward: i = 0 gives 31 * 8 = 248 and i = 31 gives 0, so
                        // the top row of a band is the highest microstep.
                        int mStep = ((SAMPLEMICROSTEPS-1)*CHECKEDMICROSTEP) - (i * CHECKEDMICROSTEP);
                        byte bmStep=0;
						if (!BFLoadCheckBox.Checked)
						{
							BitFlipMsgLabel.Text = "[Reek Physical]  Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:" + mStep;
                            // Ready ReadPhysical
							bmStep = (byte)(((SAMPLEMICROSTEPS-1)*CHECKEDMICROSTEP) - (i * CHECKEDMICROSTEP));
							// Each microstep row re-seeks with its offset while cylinder and head
							// stay fixed.
							iErr = SeekPhysicalEx(lCyl, uiTargetHead, 0, 17, 128, bmStep);
							if (iErr != 0)
							{
                                // A failed seek marks every sector bad, so CountBadBits adds a
                                // full chunk (8) per flagged entry to each counter. When saving, a
                                // full-rate record (compare count * 8 per chunk) is still written
                                // for every stepped sector so the file keeps the record count a
                                // replay reads; the row itself is left undrawn.
                                for(int n= 0; n < uiSecLen; n++)
	                                bCheckSec[n] = 1;
   		                        CountBadBits(0, (int)uiSecLen, bCheckSec);
                                if (BFSaveCheckBox.Checked)
                                {
                                    for (int n = 0; n < uiSecLen; n += iSecStep)
                                        for (l = 0; l < BitErrorData.Length; l++)
                                            BinWrite.Write((ushort)(uiCompareCount * BYTESPERCHUNK));
                                }
								continue;
							}
                        }
						
						if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.ATA)
						{
							if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U ||
							   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P ||
							   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q)
							{
								// With Param1 these models have their ECC word zeroed again before
								// each microstep row.
								if(chkParameter1.Checked)
								{
									NorteVex.ATABrilanixCommands.SpecialCommand m_ARMSpecialCommand = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);
									m_ARMSpecialCommand.SetOneWordIssue(MAX_ECC_ADDR, 0);
								}
							}
						}
						// Y axis pos
						Spot.y = fPixYaxis + (fHeight*i);
						// Written as a difference of two products so float rounding matches the
						// neighbouring row edges; it equals fHeight up to rounding.
						Spot.fHeight = (fHeight * (i + 1)) - (fHeight * i);
						// X start pos
						Spot.x = LEFTCLEARANCE - INSECTORGAP;
						// Left edge before the first column; marker positions are interpolated
						// from it.
						fPrevPixXaxis = Spot.x;
						// display pes number
						DisplayPES(i);
						
						// each skip
						iSamplePESCount = 0;
						// Sector offsets 0, step, 2 * step, ... below Sec Length; the counters are
						// cleared for each one.
						for (k = 0; k < uiSecLen; k += iSecStep)
						{
							for(l=0;l<BitErrorData.Length;l++)
								BitErrorData[l] = 0;
							if (!BFLoadCheckBox.Checked)
							{
                                // Maps the logical offset into the zone's physical range before
                                // reading, e.g. with 400 sectors per track, sector 405 becomes 5.
                                uiCAlc = CheckSecArea(lCyl, uiTargetHead, (uint)(uiTargetSec + k), uiEndPhyCyl);
                                // Lets the Abort click and label updates be processed once per
                                // sector.
                                System.Windows.Forms.Application.DoEvents();

                                if (m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
                                    BitFlipMsgLabel.Text = "[Read Physical]  Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:" + mStep;
                                else
                                    BitFlipMsgLabel.Text = "[Read Physical]  Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:" + mStep + " Sec:"
                                                            + uiCAlc;

                                // first read a time
								iErr = ReadPhysicalRefs(lCyl, uiTargetHead, uiCAlc);
								// After one reference read the sector is re-read uiCompareCount
								// times, each compared with that same reference; with 4 re-reads a
								// chunk counter can reach 4 * 8 = 32.
								for (int m = 0; m < uiCompareCount; m++)
								{
									for(int n = 0; n < uiSecLen; n++)
										bCheckSec[n] = 0;
									
									// second read
									iErr = ReadPhysicalEx(lCyl, uiTargetHead, uiCAlc, (uint)k, ref bReadBuffer, ref bCheckSec);
									// ReadPhysicalEx flags entry k on failure, so this adds either
									// the byte differences or, for a failed read, a full chunk to
									// every counter.
									CountBadBits(k, k+1, bCheckSec);
								}//end for compare count
								// Record layout: BitErrorData.Length ushorts per stepped sector,
								// per microstep row, per drawn cylinder, in loop order; a replay
								// reads them back in that order.
								if (BFSaveCheckBox.Checked)
								{
								    for (l = 0; l < BitErrorData.Length; l++)
                                    {
									    BinWrite.Write(BitErrorData[l]);
                                    }
								}
							}
							else  // Read from File
							{
								// Replays one sector's counters in the order they were saved;
								// running out of data ends the run at this point.
								for(l=0;l<BitErrorData.Length;l++)
								{
								    if (BinRead.BaseStream.Position < BinRead.BaseStream.Length)
								    {
									    BitErrorData[l] = BinRead.ReadUInt16();
								    }
                                    else
                                    {
								        TestEnd();
                                        return;
                                    }
								}
							}
								
							// With iSecDevide 1 this is true for every sector and gives the
							// one-pixel gap between columns.
							if(k/iSecStep % iSecDevide == iSecDevide-1)
							{
                                Spot.x += INSECTORGAP;
							}
							
							// each chunk
							for (l=0;l<CHUNKSPEARSECTOR;l+=iChunkStep)
							{
								// A new column group starts its sum from zero.
								if(k/iSecStep % iSecDevide == 0)
								{
									dSamplePESAbsSum = 0;
								}
								// A cell sums iChunkStep neighbouring chunk counters.
								for(iChunkCount=0;iChunkCount<iChunkStep;iChunkCount++)
								{
									dSamplePESAbsSum += BitErrorData[l+iChunkCount];
								}
								// At the last sector of a group the sum becomes a rate from 0 to
								// 1: the count divided by the most it could reach. E.g. compare
								// count 4, chunk step 2, one sector per group: 4 * 8 * 2 = 64, so
								// 16 differing bytes give 0.25, the aqua stop of the bar.
								if(k/iSecStep % iSecDevide == iSecDevide-1)
								{
									iSamplePESCount++;
								    dSamplePESAbsSum = dSamplePESAbsSum/((double)uiCompareCount*BYTESPERCHUNK*iChunkStep*iSecDevide);

                                    //Color change
                                    Spot.fWidth = fWidth * iSamplePESCount - fWidth * (iSamplePESCount - 1);
									// The colour is read from the bar pixel under the rate, so the
									// cell matches the legend.
									System.Drawing.Brush spotBrush = new System.Drawing.SolidBrush(GetSpotColor(dSamplePESAbsSum));
                                    BFGraphics.FillRectangle(spotBrush, Spot.x,
                                                            Spot.y, Spot.fWidth, Spot.fHeight);
                                    spotBrush.Dispose();

									// Next sample rectangle starting point
									Spot.x += Spot.fWidth;
								}
								// Checked after every cell, so an abort takes effect within the
								// current sector.
								if (bAbort)
								{
									TestEnd();
                                    return;
                                }
							}//end for chunk
							
							// setting GraphBar
							if(i==(SAMPLEMICROSTEPS-1) && iSrvInfo != 0)
							{
								// Marker lines are drawn on the last microstep row, as vertical
								// lines spanning the whole band. First-generation firmware takes
								// the marker from the ID table entry for sector offset k.
								if(m_Hddinfo.FirmwareGeneration == 1)
								{
									IDTable chkid = IDTablelist[k];
									if(chkid.bPtr == 0xf0)
									{
										fGraphBar = k + chkid.bPtr * 0.0048828125f;
									}
								}
								else
								{
									// Later firmware spaces markers evenly: sector count / iPesNum
									// * index. A marker landing exactly on the sector start is
									// drawn yellow at the column's left edge and the index
									// advances.
									fGraphBar = (float)iNumOfSector/(float)m_Hddinfo.ziData.iPesNum*iPesIndex;
									if (fGraphBar == (long)uiTargetSec + k)
									{
										fDataHight = fPrevPixXaxis;
										fDataBottom = fPixYaxis + Spot.fHeight*SAMPLEMICROSTEPS;
										BFGraphics.DrawLine(System.Drawing.Pens.Yellow, fDataHight, fPixYaxis, fDataHight, fDataBottom);
										iPesIndex++;
									}
								}
								// A marker inside the sector is placed by linear interpolation
								// across the column, e.g. position 100.5 in a column from x 200 to
								// 210 is drawn at 205.
								if (fGraphBar > (long)uiTargetSec + k && fGraphBar < (long)uiTargetSec + k + 1)
								{
									fDataHight = (Spot.x - fPrevPixXaxis) * 
										(fGraphBar - ((long)uiTargetSec + k)) + fPrevPixXaxis;
									fDataBottom = fPixYaxis + Spot.fHeight*SAMPLEMICROSTEPS;
									
									if(fGraphBar==(int)fGraphBar)
									{
										BFGraphics.DrawLine(System.Drawing.Pens.Yellow, fDataHight, fPixYaxis, fDataHight, fDataBottom);
									}
									else
									{
										BFGraphics.DrawLine(System.Drawing.Pens.White, fDataHight, fPixYaxis, fDataHight, fDataBottom);
									}
									iPesIndex++;
								}
								// The next sector's interpolation starts from this column's right
								// edge.
								fPrevPixXaxis = Spot.x;
							}
						}//end for next sector
						// While measuring, the picture is refreshed after each microstep row so
						// progress shows.
						if (!BFLoadCheckBox.Checked)
						{
							BitFlipPicBox.Refresh();
						}
					}//end for next pes
					// A replay refreshes only once per cylinder.
					if(BFLoadCheckBox.Checked)
					{
						BitFlipPicBox.Refresh();
					}
					// draw zone
					if (IsZoneChange(lCyl, uiTargetHead))
					{
						// A zone's first cylinder gets a grey line under its band; rows go down in
						// cylinder number, so the line separates that zone from the next lower
						// one.
						BFGraphics.DrawLine(System.Drawing.Pens.LightGray, LEFTCLEARANCE - 35, Spot.y + Spot.fHeight+1 , BitFlipPicBox.Size.Width-RIGHTCLEARANCE+5, Spot.y+Spot.fHeight+1);
					}
				}
			}
			// Also reached when the cylinder loop stops early on a seek or sector-count failure.
			BitFlipMsgLabel.Text = "Completed !!";
			TestEnd();
		}
		// SCSI Bit Flip
		public void DrawBitFlip_SCSI()
		{
			// The unit is started before anything else, even when the run will only replay a file.
			NorteVex.SCSICommands.StartUnit StartUnitCommand = new NorteVex.SCSICommands.StartUnit(m_AspiTest, m_PortInfo);
			StartUnitCommand.IssueCommand();

			// Same flow as DrawBitFlip_ATA without ECC changes, reserved-cylinder skipping or
			// marker lines; here the microstep travels with each read instead of a separate seek.
			int iErr = 0;
			int i,j,k,l;
			double dSamplePESAbsSum = 0;
			float fPixYaxis;
			int iSamplePESCount;
			int iChunkCount = 0;
			int iChunkStep=0;		
			uint uiCAlc=0;
			long lTargetCyl = 0;
			long lCyl = 0;
			long lRsvdMinCyl = 0;
			long lRsvdMaxCyl = 0;
			uint uiTargetHead = 0;
			uint uiEndPhyCyl=0;
			uint uiCylLen = 0;
			uint uiTargetSec = 0;
			uint uiOrgTargetSec = 0;
			uint uiSecLen = 0;
			int iSecStep = 0;
			uint uiCompareCount = 0;
			int iDetectedRev = 0;
			int iMinCyl = 0;
			int iCurZone = 0;
			byte[] bCheckSec = new byte[MAXCHECKSECTORS];
			int iSrvInfo = 1;
			
			if (!BFLoadCheckBox.Checked)
			{
				if(GetParameterForEachProduct(ref lRsvdMinCyl,ref lRsvdMaxCyl,ref iSrvInfo,ref iMinCyl)!=0)
				{
					BitFlipMsgLabel.Text = "This drive isn't supported !!";
					TestEnd();
					return;
				}
				if(ReadAndCheckParameters(ref lTargetCyl, ref uiCylLen, ref uiTargetHead, ref uiTargetSec, 
					ref uiOrgTargetSec, ref uiSecLen, ref iSecStep, ref uiCompareCount, ref iSrvInfo, ref uiEndPhyCyl)!= 0)
				{
					BitFlipMsgLabel.Text = "Invalid Palameters !!";
					TestEnd();
					return;
				}
				if (BFSaveCheckBox.Checked)
				{
					if(GetFileName(SAVE)==0)
					{
						SaveHeader(lTargetCyl, uiCylLen, uiTargetHead, uiTargetSec, uiSecLen, 
							iSecStep, uiCompareCount, lRsvdMinCyl, lRsvdMaxCyl, uiEndPhyCyl);
					}
					else
					{
						BitFlipMsgLabel.Text = "File Name was not selected !!";
						TestEnd();
						return;
					}
				}

			}
			else
			{
				if(GetFileName(LOAD)==0)
				{
				string sTitle = "";
				LoadHeader(ref sTitle, ref lTargetCyl, ref uiCylLen, ref uiTargetHead, ref uiTargetSec,
					ref uiSecLen, ref iSecStep, ref uiCompareCount, ref lRsvdMinCyl, ref lRsvdMaxCyl, ref uiEndPhyCyl);
				if(sTitle!="BitFlipResult")
				{
					BitFlipMsgLabel.Text = "Selected file is not Bit Flip Result !!";
					TestEnd();
					return;
				}
				iSrvInfo = 0;
				iMinCyl = int.MinValue;
				}
				else
				{
					BitFlipMsgLabel.Text = "File Name was not selected !!";
					TestEnd();
					return;
				}
			}

			lStartCyl=lTargetCyl-(uiCylLen/2);
			lStopCyl=lTargetCyl+(uiCylLen/2);
			uiStartSec=uiTargetSec;
			uiStopSec=uiTargetSec+((uiSecLen-1)/(uint)iSecStep)*(uint)iSecStep;

			float fBandWidth = (float)BitFlipPicBox.Size.Width-(LEFTCLEARANCE+RIGHTCLEARANCE);
            float fBandHight = (float)BitFlipPicBox.Height-(TOPCLEARANCE+BOTTOMCLEARANCE);

			// Fresh zeroed buffers of the current length replace the old arrays.
			bRefBuffer = new byte[bRefBuffer.Length];
			bReadBuffer = new byte[bRefBuffer.Length];
			
			if(getWidthAndHight(ref iChunkCount, ref iChunkStep, fBandWidth, ref fBandHight,
				uiTargetSec, iSecStep)!=0)
			{
				TestEnd();
				return;
			}

			if(iSecDevide>1)
			{
				iSrvInfo = 0;
			}
			
			InitPict(lTargetCyl, uiCylLen, uiTargetHead, uiTargetSec, 
				uiSecLen, iSecStep, uiCompareCount, iChunkStep, uiEndPhyCyl);
			if (!BFLoadCheckBox.Checked)
			{
				if(ModeChange(SPECIAL)!=0)
				{
					BitFlipMsgLabel.Text = "Mode Change Fail !!";
					TestEnd();
					return;
				}
				bModeChange = true;
				
			}
			for (j=0;j<(long)uiCylLen;j++)
			{
				lCyl=lTargetCyl+(uiCylLen/2)-(uint)j;
				
				if(iSrvInfo!=0)
				{
					iCurZone = GetZoneFromCyl(lCyl,uiTargetHead);
					if(iCurZone<0)
					{
						iSrvInfo = 0;
					}
				}
				
				if(lCyl >= iMinCyl)
				{	
					if (lCyl < lStartCyl)
					{
						break;
					}
					BitFlipMsgLabel.Text = "[Seek Physical] Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:128";
					
					fPixYaxis = TOPCLEARANCE + (fBandHight + INBANDGAP)*(j-iDetectedRev);
					for(i=0;i<SAMPLEMICROSTEPS;i++)
					{
						int mStep = ((SAMPLEMICROSTEPS-1)*CHECKEDMICROSTEP) - (i * CHECKEDMICROSTEP);
						ushort bmStep = 0;
						if (!BFLoadCheckBox.Checked)
						{
							BitFlipMsgLabel.Text = "[Reek Physical]  Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:" + mStep;
							// Passed with every read of this row; a replay leaves it 0 since no
							// read happens.
							bmStep = (ushort)((SAMPLEMICROSTEPS-1)*CHECKEDMICROSTEP - i*CHECKEDMICROSTEP);
						}
                        Spot.y = fPixYaxis + fHeight * i;
                        Spot.fHeight = (fHeight * (i + 1)) - (fHeight * i);
                        Spot.x = LEFTCLEARANCE - INSECTORGAP;
						DisplayPES(i);

						// each skip
						iSamplePESCount = 0;
						for (k=0;k<uiSecLen;k+=iSecStep)
						{	
							for(l=0;l<BitErrorData.Length;l++)
								BitErrorData[l] = 0;
							if (!BFLoadCheckBox.Checked)
							{
								uiCAlc = CheckSecArea(lCyl,uiTargetHead,(uint)(uiTargetSec+k), uiEndPhyCyl);
                                System.Windows.Forms.Application.DoEvents();
								BitFlipMsgLabel.Text = "[Read Physical]  Cyl:" + lCyl + " Hd:" + uiTargetHead + " uStep:" + mStep + " Sec:"
														+ uiCAlc;
								// A failed reference read fills bRefBuffer with one fixed byte
								// instead of zeros.
								iErr = ReadPhysicalRefs_SCSI((ulong)lCyl,(byte)uiTargetHead,uiCAlc,bmStep,ref bRefBuffer);
								for (int m=0;m<uiCompareCount;m++)
								{
									for(int n=0;n<uiSecLen;n++)
										bCheckSec[n] = 0;
									
									iErr = ReadPhysicalEx_SCSI((ulong)lCyl,(byte)uiTargetHead,uiCAlc,bmStep,ref bReadBuffer, ref bCheckSec);
									// ReadPhysicalEx_SCSI records its result under the microstep
									// index, so the entry for sector offset k is set here from the
									// return code.
									bCheckSec[k] = (byte)(iErr == 0 ? 0 : 1);
									CountBadBits(k, k+1, bCheckSec);
								}//end for compare count
								if (BFSaveCheckBox.Checked)
								{
									for (l=0;l<BitErrorData.Length;l++)
									{
										BinWrite.Write(BitErrorData[l]);
									}
								}
							}
							else  // Read from File
							{
								for(l=0;l<BitErrorData.Length;l++)
								{
									if (BinRead.BaseStream.Position < BinRead.BaseStream.Length)
									{
										BitErrorData[l] = BinRead.ReadUInt16();
									}
                                    else
                                    {
                                        TestEnd();
                                        return;
                                    }
                                }
							}

							if(k/iSecStep % iSecDevide == iSecDevide-1)
							{
                                Spot.x += INSECTORGAP;
							}
							for (l=0;l<CHUNKSPEARSECTOR;l+=iChunkStep)
							{
								if(k/iSecStep % iSecDevide == 0)
								{
									dSamplePESAbsSum = 0;
								}
								for(iChunkCount=0;iChunkCount<iChunkStep;iChunkCount++)
								{
									dSamplePESAbsSum += BitErrorData[l+iChunkCount];
								}
								if(k/iSecStep % iSecDevide == iSecDevide-1)
								{
									iSamplePESCount++;
									dSamplePESAbsSum = dSamplePESAbsSum/((double)uiCompareCount*BYTESPERCHUNK*iChunkStep*iSecDevide);
                                    //Color change
									Spot.fWidth = fWidth * iSamplePESCount - fWidth * (iSamplePESCount - 1);
                                    System.Drawing.Color bitFlipColor = GetSpotColor(dSamplePESAbsSum);
                                    System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(bitFlipColor);
                                    BFGraphics.FillRectangle(solidBrush, Spot.x,
										Spot.y, Spot.fWidth, Spot.fHeight);
									solidBrush.Dispose();

									// Next sample rectangle starting point
									Spot.x += Spot.fWidth;
								}
								if (bAbort)
								{
									TestEnd();
                                    return;
                                }
							}//end for chunk
						}//end for next sector
						if (!BFLoadCheckBox.Checked)
						{
							BitFlipPicBox.Refresh();
						}
					}//end for next pes
					if(BFLoadCheckBox.Checked)
					{
						BitFlipPicBox.Refresh();
					}
					// draw zone
					if (IsZoneChange(lCyl, uiTargetHead))
					{
						BFGraphics.DrawLine(System.Drawing.Pens.LightGray, LEFTCLEARANCE - 35, Spot.y + Spot.fHeight+1 , BitFlipPicBox.Size.Width-RIGHTCLEARANCE+5, Spot.y+Spot.fHeight+1);
					}
				}
			}
			BitFlipMsgLabel.Text = "Completed !!";
			TestEnd();
		}
        #endregion
        #region Functions
        // Display Information, Header, etc.
		public void InitPict(long lTargetCyl, uint uiCylLen, uint uiTargetHead, uint uiTargetSec,
			uint uiSecLen, int iSecStep, uint uiCompareCount, int iChunkStep, uint uiEndPhyCyl)
		{
			// Clears the whole bitmap, then draws the header text, axis labels, legend and footer.
			// When saving it also appends the header text and timestamp to the file, so it must
			// run after SaveHeader and before the first sector record.
			int iSecWidth;
			//////////////////// Initialize image /////////////////////
			System.Drawing.Brush bgBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			BFGraphics.FillRectangle(bgBrush, 0, 0, BitFlipPicBox.Width, BitFlipPicBox.Height);
            bgBrush.Dispose();
			
			System.Drawing.Brush Brush = new System.Drawing.SolidBrush(System.Drawing.Color.White);
			System.Drawing.Font titleFont = new System.Drawing.Font("Ariel", 10);
			System.Drawing.Font Font = new System.Drawing.Font("Ariel", 9);

			// Header
            string mhddName;		
            // A replay shows the drive text stored in the file.
            if(BFLoadCheckBox.Checked)
                mhddName = sLoadDriveInfo;
            else
            {
                mhddName = "S/N: "+m_Hddinfo.SerialNo+"   uCode: "+m_Hddinfo.FWRev;
                // FLEX category appends the whole minor revision; other non-SCSI drives append its
                // first two characters.
                if(m_Hddinfo.Category==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_FLEX)
                    mhddName+=m_Hddinfo.FWMinorRev;
                else if(m_Hddinfo.ProductType != Common.Define.ProductType.SCSI && m_Hddinfo.FWMinorRev != null)
                    mhddName+=m_Hddinfo.FWMinorRev.Substring(0, 2);
            }
			BFGraphics.DrawString(mhddName, titleFont, Brush, 3, 3);
			BFGraphics.DrawString("DRAVIRIA Confidential",titleFont, Brush, 500, 3);
						
            int ProductCategory = 0;
            if (BFLoadCheckBox.Checked)
                ProductCategory = iLoadCategory;
            else
                ProductCategory = m_Hddinfo.Category;
			
            // These categories label the vertical axis as an offset; the rest as PES.
            if((ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M1) ||
                (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_Z1) ||
                (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2B) || 
                (ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2W))
			{
		    	BFGraphics.DrawString("OFFSET", Font, Brush, LEFTCLEARANCE-50, 17);
			}
			else
			{
				BFGraphics.DrawString("PES", Font, Brush, LEFTCLEARANCE-30, 17);
			}

			// Y Axis - Cylinder@Head
			BFGraphics.TranslateTransform(0, BitFlipPicBox.Height);
            // With the origin moved to the bottom-left and the frame turned 270 degrees, text runs
            // upward along the left edge, and x now measures height from the bottom.
            BFGraphics.RotateTransform(270);
			BFGraphics.DrawString("Cylinder@Head", titleFont, Brush, 230, 3);
			// Band height in whole pixels, e.g. 346 / 5 = 69, putting the first label at 100 + (34
			// - 27) = 107 from the bottom.
			int iBRectHeight = (int)(BitFlipPicBox.Height - BOTTOMCLEARANCE - TOPCLEARANCE)/(int)uiCylLen;
            int iBTextXaxis = (int)(BOTTOMCLEARANCE + (iBRectHeight / 2 - 27));

           for (int j=0;j<(long)uiCylLen;j++)
           {
				// Labels count upward from the lowest cylinder at the bottom, matching rows drawn
				// downward from the highest.
				long lCyl=lTargetCyl-uiCylLen/2+(uint)j;
				// More than 5 cylinders use the smaller font.
				if (uiCylLen > 5)
				BFGraphics.DrawString(lCyl.ToString()+"@"+uiTargetHead.ToString(), Font, Brush, iBTextXaxis + (j * iBRectHeight), 18);
				else
				BFGraphics.DrawString(lCyl.ToString()+"@"+uiTargetHead.ToString(), titleFont, Brush, iBTextXaxis + (j * iBRectHeight), 18);
			}
			// Another 90 degrees completes the full turn and the opposite translation returns to
			// plain picture coordinates.
			BFGraphics.RotateTransform(90);
			BFGraphics.TranslateTransform(0, -BitFlipPicBox.Height);

			// X Axis - sector
			iSecWidth = (int)(BitFlipPicBox.Width - (RIGHTCLEARANCE+LEFTCLEARANCE))/(int)uiSecLen;
			// Sector labels are spaced 560 / Sec Length pixels apart, e.g. 186 for 3 sectors.
			iBTextXaxis = LEFTCLEARANCE+iSecWidth/2-10;
			for(int i=0; i<uiSecLen; i+=iSecStep)
			{
				uint uiSecNum = uiTargetSec + (uint)i;
				// Up to 16 sectors every stepped sector is labelled; beyond that only even sector
				// numbers.
				if(uiSecLen<=16 || uiSecNum%2==0)
				{
					// Revision 0 and 1 files carry no zone tables, so only the logical sector
					// number is shown below the plot.
					if (BFLoadCheckBox.Checked && iLoadRevision <= 1)
					{
						BFGraphics.DrawString(uiSecNum.ToString(), titleFont, Brush, iBTextXaxis + (i * iSecWidth), 390);
					}
					else
					{
						// Otherwise each column shows the physical sector for the top cylinder
						// above the plot and for the bottom cylinder below it.
						uint tmpPhySecCount = CheckSecArea(lTargetCyl+uiCylLen/2, uiTargetHead, uiSecNum, uiEndPhyCyl);
						BFGraphics.DrawString(tmpPhySecCount.ToString(), titleFont, Brush, iBTextXaxis + (i * iSecWidth), 18);
						tmpPhySecCount = CheckSecArea(lTargetCyl-uiCylLen/2, uiTargetHead, uiSecNum, uiEndPhyCyl);
						BFGraphics.DrawString(tmpPhySecCount.ToString(), titleFont, Brush, iBTextXaxis + (i * iSecWidth), 390);
					}
				}
			}

			iBTextXaxis = (int)(BitFlipPicBox.Width - (RIGHTCLEARANCE+LEFTCLEARANCE))/2;
			iBTextXaxis += LEFTCLEARANCE-70;
			BFGraphics.DrawString("Physical Sector Number", titleFont, Brush, iBTextXaxis, 405);
			
			string sChunk;
			// Bytes per drawn cell: 512 / (64 / chunk step) = 8 * chunk step, e.g. 32 bytes at
			// step 4.
			int iOneChunkByte = BYTESPERSECTOR/(CHUNKSPEARSECTOR/iChunkStep);
			sChunk = "[1 Chunk : " + iOneChunkByte.ToString() + " byte]";
			BFGraphics.DrawString(sChunk, titleFont, Brush, iBTextXaxis + 20 , 418);

            // draw bitflip color bar image
            System.Drawing.RectangleF spotBitFlip = new System.Drawing.RectangleF(ColorBarSpot.x, ColorBarSpot.y,
                ColorBarSpot.fWidth, ColorBarSpot.fHeight);

			//Color change
			System.Drawing.Drawing2D.LinearGradientBrush linBrush = new System.Drawing.Drawing2D.LinearGradientBrush(spotBitFlip,
                System.Drawing.Color.Blue, System.Drawing.Color.Red,
                System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			// Gradient stops at 0, 25, 50, 75 and 100 percent; GetSpotColor reads these pixels
			// back, so nothing may be painted over the bar.
			Color[] clrs = { Color.Blue, Color.Aqua, Color.Yellow, Color.Red, Color.DarkRed };
            float[] pos = { 0f, 0.25f, 0.5f, 0.75f, 1f};
            System.Drawing.Drawing2D.ColorBlend cblend = new System.Drawing.Drawing2D.ColorBlend();
            cblend.Colors = clrs;
            cblend.Positions = pos;
            linBrush.InterpolationColors = cblend;
			
			BFGraphics.FillRectangle(linBrush, spotBitFlip);
			BFGraphics.DrawString("Bit Flipping Rate", titleFont, Brush, 270, 438);
			BFGraphics.DrawString("0%                            50%                       100%", titleFont, Brush, 190, 464);
			
            // Infomation
			string sAdditional;
			// Footer shows the main form's program revision with two decimals.
			sAdditional = "VelviBex Expert Version " + NorteVex.GUI.Form1.pProgramREV.ToString("0.00");
			BFGraphics.DrawString(sAdditional, titleFont, Brush, 5, 464);

            // build information
            string sBuildDate;
            if (BFLoadCheckBox.Checked)
                sBuildDate = sLoadDateTime;
            else
            {
                DateTime dtNow = DateTime.Now;
                // Time of this run, or the one stored in a loaded file.
                sBuildDate = String.Format("{0:ddd, MMM dd HH:mm yyyy}", dtNow);
            }
            BFGraphics.DrawString(sBuildDate, Font, Brush, 500, 464);

			if (
				(ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M1 ) ||
				(ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_Z1 ) ||
				(ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2B) || 
				(ProductCategory==(int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2W)
				)
			{
				BFGraphics.DrawString("Skew : OFF", titleFont, Brush, 5, 438);
			}
			
            // These two strings follow SaveHeader's fields and are what LoadHeader reads last.
            if(BFSaveCheckBox.Checked)
            {
                BinWrite.Write(mhddName);
                BinWrite.Write(sBuildDate);
            }
			// release obj
            linBrush.Dispose();
			Brush.Dispose();			
			BitFlipPicBox.Refresh();
		} //end of InitPict
		// CheckSector valid
		private uint CheckSecArea(long lCyl, uint uiHead, uint uiSec, uint uiEndPhyCyl)
		{
			// Returns the sector unchanged for cylinders outside 0 to uiEndPhyCyl; inside, a
			// sector past the zone's last one wraps to the start, once.
			uint uiBackPhysSec = 0;
			uint uiLastTmpSec  = 0;
			int  iSecZone      = 0;

			if ((lCyl < 0) || (lCyl > uiEndPhyCyl))
			{
				uiBackPhysSec = uiSec;
			}
			else
			{
				iSecZone      = GetZoneFromCyl(lCyl, uiHead);
				// last sector of the zone
				uiLastTmpSec  = GetMaxSecFromZone( iSecZone, uiHead ) -1;
				// wrap the logical address into the physical range
				if(uiSec > uiLastTmpSec)
					uiBackPhysSec = uiSec - uiLastTmpSec - 1;
				else
					uiBackPhysSec = uiSec;
			}

			return uiBackPhysSec;
		}
        // Check parameters
		private int ReadAndCheckParameters(ref long lTargetCyl, ref uint uiCylLen, ref uint uiTargetHead, ref uint uiTargetSec,
								ref uint uiOrgTargetSec, ref uint uiSecLen, ref int iSecStep, ref uint uiCompareCount,
								ref int iSrvInfo, ref uint uiEndPhyCyl)
		{
			// Returns 0 or -1. Reads every value from the controls, derives the head's last
			// physical cylinder from its last zone entry, repairs zero step and compare counts,
			// and rejects a start sector above the largest per-zone count.
			int iErr = 0;
			int iMaxCyl;

			if ((BFCylBox.Text == "") || (BFSecBox.Text == "") || (BFSecStepBox.Text == "") || (BFCmpCntBox.Text == ""))
			{
				iErr = -1;
				return iErr;
			}						
			// Get values
			lTargetCyl = Convert.ToInt64(BFCylBox.Text);
			// Range r means 2r + 1 cylinders centred on the target, e.g. 2 gives 5.
			uiCylLen = Convert.ToUInt32(BFCylRangeBox.Text)*2+1;
			uiTargetHead = Convert.ToUInt32(BFHeadBox.Text);
			uiTargetSec = Convert.ToUInt32(BFSecBox.Text);
			uiOrgTargetSec = uiTargetSec;
			uiSecLen = Convert.ToUInt32(BFSecLengthBox.Text);
			iSecStep = Convert.ToInt32(BFSecStepBox.Text);
			uiCompareCount = Convert.ToUInt32(BFCmpCntBox.Text);

			// last zone of the target head
			if(m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI ||
               m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI_LBN)
			{
				// Per-head zone tables are stored head by head, so the head's last entry is
				// numZone * (head + 1) - 1, e.g. 20 zones and head 1 give 39.
				iMaxCyl = (int)(m_Hddinfo.ziData.uiNumZone*uiTargetHead+m_Hddinfo.ziData.uiNumZone)-1;
			}
			else
			{
				iMaxCyl = (int)(m_Hddinfo.ziData.uiNumZone)-1;
			}
			uiEndPhyCyl = (uint)(m_Hddinfo.ziData.uiEndPhyCyl[iMaxCyl]);

			// A zero step would divide by zero later, so it is raised to 1 and shown in the box.
			if(iSecStep == 0)
			{
				iSecStep = 1;
				BFSecStepBox.Text = "1";
			}
			if(uiCompareCount == 0)
			{
				uiCompareCount = 1;
				BFCmpCntBox.Text = "1";
			}
			// Marker placement needs every sector and a non-negative cylinder.
			if((iSecStep > 1) || (lTargetCyl < 0))
			{
				iSrvInfo = 0;
			}
			
			// Checked against the largest count in any zone of any head, not the target's zone.
			if(uiTargetSec > getMaxPhySecOfDrive())
			{
				iErr = -1; // worng physical sector number
			}

			return iErr;
		}
		private uint getMaxPhySecOfDrive()
		{
		    // Plain maximum over every entry of the per-zone sector count table; 0 if the table is
		    // empty.
		    uint uiMax = 0;
		    uint currZoneSec = 0;

			for (int i = 0; i < m_Hddinfo.ziData.uiNumPhySct.GetLength(0); i++)
			{
				currZoneSec = m_Hddinfo.ziData.uiNumPhySct[i];
				if (uiMax < currZoneSec)
				    uiMax = currZoneSec;
			}
			return uiMax;
		}

		// get file path with Browse save/load option for bit flipping data
        private int GetFileName(int iFlag)
        {
            // Returns 0 when a file was chosen and -1 on cancel. The dialog opens in the folder of
            // the last file used for the same purpose if it still exists, otherwise in a log
            // folder under the start-up path.
            string InitPath = "";
            string filename = "";
            string sDirectroyName = "";
            string sCopySaveFileName = "";

            if (iFlag == SAVE)
			{
				if(sSaveFileName != "")
				{
					sCopySaveFileName = sSaveFileName;
				}
				if(m_Hddinfo.ProductType == Common.Define.ProductType.ATA)
				{
					// Long ATA serials contribute the 8 characters from index 6 as the default
					// name.
					if(m_Hddinfo.SerialNo.Length >= 14)
					{
						filename = m_Hddinfo.SerialNo.Substring(6,8)+".BFR";
					}
					else
					{
						filename = m_Hddinfo.SerialNo+".BFR";
					}
				}
				else
				{
					filename = m_Hddinfo.SerialNo+".BFR";
				}
            }
			else
			{
				sCopySaveFileName = sLoadFileName;
			}
			if (sCopySaveFileName!="")
			{
				sDirectroyName = Path.GetDirectoryName(sCopySaveFileName) ;
			}
			if(sCopySaveFileName == "" || !Directory.Exists(sDirectroyName))
			{
				InitPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "log");
			}
			else
			{
				InitPath = sDirectroyName;
			}
			if(iFlag == SAVE)
            {
                System.Windows.Forms.SaveFileDialog sfdFileName = new System.Windows.Forms.SaveFileDialog();
                sfdFileName.InitialDirectory = InitPath;
                sfdFileName.Filter = "Bit Flip Result(*.BFR)|*.BFR";
                sfdFileName.FileName = filename;
                if (sfdFileName.ShowDialog() == DialogResult.OK)
                {
                    // Data goes to a .tmp file next to the chosen one; CloseSaveLoadFiles
                    // compresses it afterwards.
                    sSaveFileName = sfdFileName.FileName + ".tmp";
                }
                else
                {
                    return -1;
                }
            }
			else
			{
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.InitialDirectory = InitPath;
                dlg.Filter = "Bit Flip Result(*.BFR)|*.BFR";
                dlg.FileName = filename;
                if(dlg.ShowDialog()==System.Windows.Forms.DialogResult.OK)
                {
                    sLoadFileName = dlg.FileName;
                }
                else
                {
                    return -1;
                }   
			}
			return 0;
        }
        // File Name for storing the picture as a bitmap file
        private int GetFileNameForBMP(ref int iFileFormat)
        {
            // Same folder logic as GetFileName; also returns the filter index (1 BMP, 2 JPG, 3
            // PNG) that BtnSaveBitFlip_Click uses to pick the format.
            string InitPath = "";
            string filename = "";
            string sDirectroyName = "";
            string sCopySaveFileName = "";

			if(sBMPSaveFileName != "")
			{
				sCopySaveFileName = sBMPSaveFileName;
			}
			// The default name is empty with no drive or for SCSI.
			if(!bDriveConnected)
			{
				filename = "" ;
			}
			else if(m_Hddinfo.ProductType == Common.Define.ProductType.QUALENIX)
			{
				filename = m_Hddinfo.SerialNo;
			}
			else if(m_Hddinfo.ProductType == Common.Define.ProductType.ATA)
			{
				if(m_Hddinfo.SerialNo.Length >= 14)
				{
					filename = m_Hddinfo.SerialNo.Substring(6,8);
				}
				else
					filename = m_Hddinfo.SerialNo;
			}
			else
			{
				filename = "" ;
			}
			
			if (sCopySaveFileName!="")
			{
				sDirectroyName = Path.GetDirectoryName(sCopySaveFileName) ;
			}
            if (sCopySaveFileName == "" || !Directory.Exists(sDirectroyName))
            {
                InitPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "log");
            }
            else
            {
                InitPath = sDirectroyName;
            }
            System.Windows.Forms.SaveFileDialog sfdFileName = new System.Windows.Forms.SaveFileDialog();
            sfdFileName.InitialDirectory = InitPath;
            sfdFileName.Filter = "Bit Flip Picture(*.BMP)|*.BMP|Bit Flip Picture(*.JPG)|*.JPG|Bit Flip Picture(*.PNG)|*.PNG";
            sfdFileName.FileName = filename;
            if (sfdFileName.ShowDialog() == DialogResult.OK)
            {
                sBMPSaveFileName = sfdFileName.FileName;
                iFileFormat = sfdFileName.FilterIndex;
            }
            else
            {
                return -1;
            }
			return 0;
        }

		// get minimum cyl of product
		private int GetParameterForEachProduct(ref long lRsvdMinCyl, ref long lRsvdMaxCyl, ref int iSrvInfo, ref int iMinCyl)
		{
			// Returns -1 for models not listed, reported as unsupported. For listed models it
			// fills the reserved cylinder window, whether markers start on, and the lowest
			// cylinder to draw; QUALENIX returns early with the window left at 0.
			int iErr=0;
			// QUALENIX drives get no servo markers and no negative cylinders.
			if (m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
			{
				iSrvInfo = 0;
				iMinCyl = 0;
				return iErr;
			}
			switch(m_Hddinfo.ModelType)
			{
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1_EALYRTA:
					lRsvdMinCyl = 150000;
					lRsvdMaxCyl = 150069;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1_HAMBPRO4R5_S4:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1_SHARKTHP:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1A1:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1B:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1G1:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1G1P:
					lRsvdMinCyl = 150000;
					lRsvdMaxCyl = 150101;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1_COLUMBIA_ZSMC:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2FK:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2T:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2T_HAMBPRO4R5_S8:
					lRsvdMinCyl = 300000;
					lRsvdMaxCyl = 300101;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U:
					lRsvdMinCyl = 300000;
					lRsvdMaxCyl = 300164;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2S:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2R:
					lRsvdMinCyl = 300000;
					lRsvdMaxCyl = 300187;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1AP:
					lRsvdMinCyl = 150000;
					lRsvdMaxCyl = 150031;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_JET_C3Series1_ET1:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_ZSCA6:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_JET_C3Series_K2:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S1_S:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_JET_C3Series2_ET1:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_ZSCA20:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_ZSCA30:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_ZSCA40:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_ZSCA50:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2TSCA:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1MB:
					// These models get a window below cylinder 0 and start with markers off.
					lRsvdMinCyl = -46;
					lRsvdMaxCyl = -1;
					iSrvInfo = 0;
					iMinCyl = -50;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W:
					lRsvdMinCyl = -192;
					lRsvdMaxCyl = -1;
					iSrvInfo = 0;
					iMinCyl = -100;
					break;
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X_MANYANYPRI:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2G:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Y:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS_EXTERNAL:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2YSA:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S1:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S2:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_CYMCAP:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_DAPETO:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_EXTERNALS:
				case (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS:
					lRsvdMinCyl = 8000000;
					lRsvdMaxCyl = 8000249;
					iSrvInfo = 1;
					iMinCyl = -50;
					break;

				default:
					iErr = -1;
					break;
			}
			
			return iErr;
		}
		// Save File Header
		private void SaveHeader(long lTargetCyl, uint uiCylLen, uint uiTargetHead, uint uiTargetSec, uint uiSecLen, 
						int iSecStep, uint uiCompareCount, long lRsvdMinCyl, long lRsvdMaxCyl, uint uiEndPhyCyl)
		{
			// The field order here is the file format LoadHeader reads back.
			BinWrite = new BinaryWriter(File.OpenWrite(sSaveFileName));

			BinWrite.Write(sTitle);
			BinWrite.Write(iSaveRevision);
			BinWrite.Write(m_Hddinfo.Category);
            BinWrite.Write((long)lTargetCyl);
			BinWrite.Write(uiCylLen);
			BinWrite.Write(uiTargetHead);
			BinWrite.Write(uiTargetSec);
			BinWrite.Write(uiSecLen);
			BinWrite.Write(iSecStep);
			BinWrite.Write(uiCompareCount);
			BinWrite.Write((long)lRsvdMinCyl);
			BinWrite.Write((long)lRsvdMaxCyl);
			BinWrite.Write(uiEndPhyCyl);
			// Placeholder int that LoadHeader skips for revision 1 and later.
			BinWrite.Write((int)0);
			
			BinWrite.Write(m_Hddinfo.ziData.bZoneFormatType);
			BinWrite.Write(m_Hddinfo.ziData.uiNumPhyHd);
			BinWrite.Write(m_Hddinfo.ziData.uiNumZone);
			// Only ZR_MULTI_MULTI writes heads * zones entries; every other format,
			// ZR_MULTI_MULTI_LBN included, writes numZone entries.
			if(m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI)
			{
				int Idx = 0;
				for(int hd = 0; hd < m_Hddinfo.ziData.uiNumPhyHd; hd++)
				{
					for(int zn = 0; zn < m_Hddinfo.ziData.uiNumZone; zn++)
					{
						BinWrite.Write(m_Hddinfo.ziData.uiBegPhyCyl[Idx]);
						BinWrite.Write(m_Hddinfo.ziData.uiEndPhyCyl[Idx]);
						BinWrite.Write(m_Hddinfo.ziData.uiNumPhyCyl[Idx]);
						BinWrite.Write(m_Hddinfo.ziData.uiNumPhySct[Idx]);
						Idx++;
					}
				}
			}
			else
			{
				for (int i = 0; i < m_Hddinfo.ziData.uiNumZone; i++)
				{
					BinWrite.Write(m_Hddinfo.ziData.uiBegPhyCyl[i]);
					BinWrite.Write(m_Hddinfo.ziData.uiEndPhyCyl[i]);
					BinWrite.Write(m_Hddinfo.ziData.uiNumPhyCyl[i]);
					BinWrite.Write(m_Hddinfo.ziData.uiNumPhySct[i]);
				}
			}
		}
		// Load File (Header)
        private void LoadHeader(ref string sTitle, ref long lTargetCyl, ref uint uiCylLen, ref uint uiTargetHead, ref uint uiTargetSec,
						ref uint uiSecLen, ref int iSecStep, ref uint uiCompareCount, ref long lRsvdMinCyl, ref long lRsvdMaxCyl, ref uint uiEndPhyCyl)
		{
			// Unpacks the chosen file to a .tmp copy and reads it; the reader stays open for the
			// sample records, and CloseSaveLoadFiles deletes the copy.
			string strTmpfilename = sLoadFileName + ".tmp";
            GZLibClass gzlib = new GZLibClass();

			if(gzlib.UnZipFile(sLoadFileName, ref strTmpfilename, true, 3)==0)
            {
			    BinRead = new BinaryReader(File.OpenRead(strTmpfilename));
                
                sTitle = BinRead.ReadString();
                iLoadRevision = BinRead.ReadInt32();
                iLoadCategory = BinRead.ReadInt32();
				// Overwrites the drive's category with the file's, so later category checks follow
				// the file.
				m_Hddinfo.Category= iLoadCategory;
                lTargetCyl = BinRead.ReadInt64();
                uiCylLen = BinRead.ReadUInt32();
                uiTargetHead = BinRead.ReadUInt32();
                uiTargetSec = BinRead.ReadUInt32();
                uiSecLen = BinRead.ReadUInt32();
                iSecStep = BinRead.ReadInt32();
                uiCompareCount = BinRead.ReadUInt32();
                lRsvdMinCyl = BinRead.ReadInt64();
                lRsvdMaxCyl = BinRead.ReadInt64();
                uiEndPhyCyl = BinRead.ReadUInt32();
                // Revision 1 and later carry the extra int written by SaveHeader.
                if (iLoadRevision >= 1)
                {
                    BinRead.ReadInt32();
                }
                if (iLoadRevision >= 2)
                {
                    // Revision 2 stored no zone format, so it is inferred from the category.
                    if (iLoadRevision == 2)
                    {
                        if (m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_G1)
                        {
                            m_Hddinfo.ziData.bZoneFormatType = (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI;
                        }
                        else
                        {
                            m_Hddinfo.ziData.bZoneFormatType = (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_SINGLE_SINGLE;
                        }
                    }
                    else
                    {
                        m_Hddinfo.ziData.bZoneFormatType = BinRead.ReadByte();
                    }
                    m_Hddinfo.ziData.uiNumPhyHd = BinRead.ReadUInt32();
                    m_Hddinfo.ziData.uiNumZone = BinRead.ReadUInt32();
                    // Arrays are sized heads * zones whatever the format; single-table formats
                    // fill only the first numZone entries.
                    m_Hddinfo.ziData.uiBegPhyCyl = new uint[m_Hddinfo.ziData.uiNumPhyHd * m_Hddinfo.ziData.uiNumZone];
                    m_Hddinfo.ziData.uiNumPhyCyl = new uint[m_Hddinfo.ziData.uiNumPhyHd * m_Hddinfo.ziData.uiNumZone];
                    m_Hddinfo.ziData.uiNumPhySct = new uint[m_Hddinfo.ziData.uiNumPhyHd * m_Hddinfo.ziData.uiNumZone];
                    m_Hddinfo.ziData.uiEndPhyCyl = new uint[m_Hddinfo.ziData.uiNumPhyHd * m_Hddinfo.ziData.uiNumZone];
                    if (m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI)
                    {
                        int Idx = 0;
                        for (int hd = 0; hd < m_Hddinfo.ziData.uiNumPhyHd; hd++)
                        {
                            for (int zn = 0; zn < m_Hddinfo.ziData.uiNumZone; zn++)
                            {
                                m_Hddinfo.ziData.uiBegPhyCyl[Idx] = BinRead.ReadUInt32();
                                m_Hddinfo.ziData.uiEndPhyCyl[Idx] = BinRead.ReadUInt32();
                                m_Hddinfo.ziData.uiNumPhyCyl[Idx] = BinRead.ReadUInt32();
                                m_Hddinfo.ziData.uiNumPhySct[Idx] = BinRead.ReadUInt32();
                                Idx++;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_Hddinfo.ziData.uiNumZone; i++)
                        {
                            m_Hddinfo.ziData.uiBegPhyCyl[i] = BinRead.ReadUInt32();
                            m_Hddinfo.ziData.uiEndPhyCyl[i] = BinRead.ReadUInt32();
                            m_Hddinfo.ziData.uiNumPhyCyl[i] = BinRead.ReadUInt32();
                            m_Hddinfo.ziData.uiNumPhySct[i] = BinRead.ReadUInt32();
                        }
                    }
                }
				// The two strings InitPict appended after the header.
				sLoadDriveInfo = BinRead.ReadString();
				sLoadDateTime = BinRead.ReadString();
            }
            else
            {
               // Makes the caller's title check reject the file.
               sTitle = "Fail...";
            }
		}
		// Each Cyl's paint Height and chunk Width
		private int getWidthAndHight(ref int iChunkCount, ref int iChunkStep, float fBandWidth, ref float fBandHight,
									uint uiTargetSec, int iSecStep)
		{
			// Finds the first chunk step in iChunkStepList, starting at index iChunkCount, whose
			// cells fit the width at one pixel or more after the gaps, then derives the row
			// height. Sets fWidth, fHeight, iSecDevide and iShowSecNum, and returns -1 when no
			// layout fits.
			int iErr = 0;
			while(true)
			{
				iSecDevide = 1;
				iChunkStep = (int)iChunkStepList[iChunkCount];
				// Sectors shown; uiStartSec equals uiTargetSec, so this is (length - 1) / step +
				// 1.
				iShowSecNum = (int)(uiStopSec - uiTargetSec)/iSecStep - (int)(uiStartSec - uiTargetSec)/iSecStep + 1;

				// automatically calculate width and length
                if (iChunkStep == -1)
                {
                    // Last resort: 64 chunks per cell, grouping more sectors per column until it
                    // fits. E.g. 400 sectors: 560 - 399 = 161 < 400, but with 2 per group 560 -
                    // 199 = 361 >= 200, so fWidth is about 1.8.
                    iChunkStep = 64;
                    while (true)
                    {
                        if (iSecDevide > 10)
                        {
                            return -1;
                        }
                        if (fBandWidth - INSECTORGAP * (iShowSecNum / iSecDevide - 1)
                                >= (float)(CHUNKSPEARSECTOR / iChunkStep * iShowSecNum / iSecDevide))
                        {
                            fWidth = (fBandWidth - INSECTORGAP * (iShowSecNum / iSecDevide - 1))
                                        / (float)(CHUNKSPEARSECTOR / iChunkStep * iShowSecNum / iSecDevide);
                            break;
                        }
                        iSecDevide++;
                    }
                    break;
                }

				// Fits when the width minus one-pixel gaps holds chunks / step cells per sector,
				// e.g. 3 sectors at step 1: 560 - 2 = 558 >= 192, so fWidth = 558 / 192, about
				// 2.9.
				if(fBandWidth - INSECTORGAP*(iShowSecNum-1) >= (float)(CHUNKSPEARSECTOR/iChunkStep*iShowSecNum))
				{
				    fWidth = ( fBandWidth  - INSECTORGAP*(iShowSecNum-1))/(float)(CHUNKSPEARSECTOR/iChunkStep*iShowSecNum);
				    break;
				}
				iChunkCount++;
			}
			
			// Row height: band height minus gaps, shared by 32 rows per cylinder, e.g. 5 cylinders
			// give (346 - 12) / 160, about 2.09.
			fHeight = ((float)(fBandHight - (lStopCyl-lStartCyl)*INBANDGAP))/(SAMPLEMICROSTEPS*(lStopCyl-lStartCyl+1));
			if(fHeight <= 0)
			{
				iErr = -1;
				return iErr;
			}
			// Returned to the caller as one cylinder's band height, 32 rows tall.
			fBandHight = fHeight*SAMPLEMICROSTEPS;
			
			return iErr;
		}
		// conversion of normal mode & special mode
		private int ModeChange(int iFlag)
		{
			// Returns 0 on success. ATA uses one command with 1 or 0; QUALENIX chains three
			// commands, stopping at the first failure, and turns them off in reverse order; any
			// other product type returns -1.
			int iErr=0;
			if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.ATA)
			{
				NorteVex.ATABrilanixCommands.SPC_ModeChange ATASPC01 = new NorteVex.ATABrilanixCommands.SPC_ModeChange(m_diTest, m_PortInfo, m_Hddinfo);
			
				if(iFlag==SPECIAL)
				{
					iErr = ATASPC01.IssueCommand(1);
				}
				else
				{
					iErr = ATASPC01.IssueCommand(0);
				}
			}
			else if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
			{
				NorteVex.ATAQualenixCommands.EngineeringMode Eng= new NorteVex.ATAQualenixCommands.EngineeringMode(m_diTest);
				NorteVex.ATAQualenixCommands.NativeMode Native = new NorteVex.ATAQualenixCommands.NativeMode(m_diTest);
				NorteVex.ATAQualenixCommands.ECCErrorMode Ecc = new NorteVex.ATAQualenixCommands.ECCErrorMode(m_diTest);
				
				if(iFlag==SPECIAL)
				{
					iErr = Eng.IssueCommand(m_PortInfo, "ON");
					if(iErr==0)
						iErr = Native.IssueCommand(m_PortInfo, "ON");
					if(iErr==0)
						iErr = Ecc.IssueCommand(m_PortInfo, "ON", 0x01);	
				}
				else
				{
					iErr = Ecc.IssueCommand(m_PortInfo, "OFF", 0x00);
					if(iErr==0)
						iErr = Native.IssueCommand(m_PortInfo, "OFF");
					if(iErr==0)
						iErr = Eng.IssueCommand(m_PortInfo, "OFF");
				}
			}
			else
			{
				iErr = -1;
			}
			return iErr;
		}
		// get zone number from cylinder
		private int GetZoneFromCyl(long lCyl, uint uiHead)
		{
			// Returns the zone index relative to the head's first entry, or -1 for a negative
			// cylinder or one outside every zone.
			uint uiStartIdx = 0;
			uint i;
			
			if(m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI)
			{
				// Multi formats store zones head by head, so the search starts at head * numZone.
				uiStartIdx = uiHead*m_Hddinfo.ziData.uiNumZone;
			}
            else if (m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI_LBN)
            {
                uiStartIdx = uiHead * m_Hddinfo.ziData.uiNumZone;
            }
			else
			{
				uiStartIdx = 0;
			}
			
			if(lCyl < 0)
			{
				return -1;
			}

			for (i = uiStartIdx; i < m_Hddinfo.ziData.uiBegPhyCyl.GetLength(0); i++)
			{
				if (lCyl >= m_Hddinfo.ziData.uiBegPhyCyl[i] && lCyl <= m_Hddinfo.ziData.uiEndPhyCyl[i])
				{
					return (int)(i-uiStartIdx);
				}
				// For QUALENIX, the cylinder just after a zone's end also maps to that zone.
				if (m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX &&
				    lCyl == (m_Hddinfo.ziData.uiEndPhyCyl[i]+1))
				{
					return (int)(i-uiStartIdx);
				}
			}
			return -1;
		}
		// get Max sector from zone
		private uint GetMaxSecFromZone(int iZone, uint uiHead)
		{
			// Returns the count CheckSecArea treats as the zone's upper bound; it subtracts 1 to
			// get the last sector.
			uint uiMaxSec;
			int iTmpZone;

            if (m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI ||
                m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI_LBN)
            {
				iTmpZone = (int)(m_Hddinfo.ziData.uiNumZone * uiHead + iZone);
			}
			else
			{
				iTmpZone = iZone;
			}

            // LBN format: first-generation firmware takes the zone's own entry minus 1, later
            // firmware the following entry minus 1.
            if (m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI_LBN)
            {
				if(m_Hddinfo.FirmwareGeneration == 1)
					uiMaxSec = m_Hddinfo.ziData.uiNumPhySct[iTmpZone] - 1;
				else
					uiMaxSec = m_Hddinfo.ziData.uiNumPhySct[iTmpZone + 1] - 1;
			}
			else
			{
				uiMaxSec = m_Hddinfo.ziData.uiNumPhySct[iTmpZone];
			}
			return uiMaxSec;
		}
		// Compare between cylinder being tested now and same zone cylinder
		private bool IsZoneChange(long iCyl, uint uiHead)
		{
			// True when the cylinder is the first cylinder of one of the head's zones; the
			// per-head offset applies only to ZR_MULTI_MULTI.
			int iBegIdx;
			if (m_Hddinfo.ziData.bZoneFormatType == (int)NorteVex.Common.DriveZoneInfo.EZoneFormatType.ZR_MULTI_MULTI)
			{
				iBegIdx = (int)(m_Hddinfo.ziData.uiNumZone * uiHead);
			}
			else
			{
				iBegIdx = 0;
			}
			for (int i = iBegIdx; i < iBegIdx + m_Hddinfo.ziData.uiNumZone; i++)
			{
				if (m_Hddinfo.ziData.uiBegPhyCyl[i] == iCyl)
					return true;
			}
			return false;
		}
		// Get NumOfSector
		private int GetNumOfSector()
		{
			// Returns a sector count for the current track taken from drive memory, or -1 when the
			// count word cannot be read.
			int iErr = 0;
			int i;
			int numSecCount;		
			ushort[] nosidArray = new ushort[8];

			NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
			NorteVex.ATABrilanixCommands.SPC_SeekAndDump SPC04 = new NorteVex.ATABrilanixCommands.SPC_SeekAndDump(m_diTest, m_PortInfo, m_Hddinfo);
			
			if(m_Hddinfo.FirmwareGeneration == 1)
			{
				// First-generation firmware: 4-word entries are parsed from memory area 2 until
				// one has ID 0; that entry is counted too. The list is rebuilt on each call.
				IDTablelist = new System.Collections.Generic.List<IDTable>();
				byte i_Area = 2;
				iErr = SPC03.IssueCommandARM(i_Area, 0, 100);
				int tableIdx = 0;
				int dataIdx  = 0;
				while(true)
				{
					dataIdx = tableIdx*4;
					IDTable idElement  = new IDTable();
					// Swaps the two low bytes of the word, then keeps 12 bits.
					idElement.usID     = (ushort)((((byte)SPC03.uiBuffer[dataIdx]<<8) + (byte)(SPC03.uiBuffer[dataIdx]>>8)) & 0x0FFF);
					idElement.bFlag    = (byte)(SPC03.uiBuffer[dataIdx+1] & 0xF0);
					idElement.bPtr     = (byte)(SPC03.uiBuffer[dataIdx+2]>>8);
					idElement.usServo  = (ushort)((((byte)SPC03.uiBuffer[dataIdx+3]<<8) + (byte)(SPC03.uiBuffer[dataIdx+3]>>8)) & 0x0FFF);
					
					IDTablelist.Add( idElement );
					
					if(idElement.usID==0)
					{
						numSecCount = IDTablelist.Count;
						break;
					}
					tableIdx++;
				}
				return numSecCount;
			}
			
			byte issueNum =4;
			iErr = SPC03.IssueCommand(issueNum, 0, 70);
			
			// Later firmware: the word at J_MAXSEC is the value to look for, then the 4-byte table
			// entries are scanned for that value followed by 0xC0.
			iErr = SPC04.GetOneWordIssue(J_MAXSEC);
			if(iErr!=0)
			{
				return -1;
			}
			nosidArray = SPC04.GetInformationBlock();
			numSecCount = (int)nosidArray[0];
			
			// table entries start with index 1
			for(i=1; i<MAXCHECKSECTORS; i++)
			{
				// Entry i starts at byte (i - 1) * 4; if none matches, the loop leaves i at
				// MAXCHECKSECTORS, which is returned.
				int tmpIndex = (i-1)*4;
				if((SPC03.bytBuffer[tmpIndex] == numSecCount) && (SPC03.bytBuffer[tmpIndex+1] == 0xC0))
				{
					break;
				}
			}
			return i;
		}
		// Display target PES
		private void DisplayPES(int iStep)
		{
			// Draws the vertical-axis label beside rows 0, 16 and 31 only, at the current Spot.y;
			// offset categories label 128, 0 and -128, the others 255, 128 and 0.
			System.Drawing.Brush BTextColor = new System.Drawing.SolidBrush(System.Drawing.Color.White);
			System.Drawing.Font Font = new System.Drawing.Font("Ariel", 9);

            int ProductCategory = 0;
            if (BFLoadCheckBox.Checked)
                ProductCategory = iLoadCategory;
            else
                ProductCategory = m_Hddinfo.Category;

            if ((ProductCategory == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M1) ||
                (ProductCategory == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_Z1) ||
                (ProductCategory == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2B)||
                (ProductCategory == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_M2W))
			{
                if (iStep == 0)
                {
                    BFGraphics.DrawString("128", Font, BTextColor, LEFTCLEARANCE - 30, Spot.y);
                }
                else if (iStep == SAMPLEMICROSTEPS/2)
                {
                    BFGraphics.DrawString("0", Font, BTextColor, LEFTCLEARANCE - 15, Spot.y - 5);
                }
                else if (iStep == SAMPLEMICROSTEPS - 1)
                {
                    BFGraphics.DrawString("-128", Font, BTextColor, LEFTCLEARANCE - 35, Spot.y - 10);
                }

			}
			else
			{
				if (iStep == 0)
				{
                    BFGraphics.DrawString("255", Font, BTextColor, LEFTCLEARANCE - 30, Spot.y);
				}
				else if (iStep == SAMPLEMICROSTEPS/2)
				{
                    BFGraphics.DrawString("128", Font, BTextColor, LEFTCLEARANCE - 30, Spot.y - 5);
				}
				else if (iStep == SAMPLEMICROSTEPS - 1)
				{
                    BFGraphics.DrawString("0", Font, BTextColor, LEFTCLEARANCE - 15, Spot.y - 10);
				}
			}
			return;
		}
		// ON/OFF skew function
		public int ConvertSkewONOFF(long lCyl, uint uiHd, uint uiSec, ref uint uiTargetSec)
		{
			// Tries setting the native address up to 3 times and, if that works, reading the
			// skewed address up to 3 times. On success uiTargetSec receives the physical sector;
			// otherwise it is left as it was and the error shows in the label.
			int iErr = 0;
			NorteVex.Common.CHSRecord chsBuffer = new NorteVex.Common.CHSRecord((ulong)lCyl, (byte)uiHd, uiSec);
			NorteVex.ATAQualenixCommands.ReadSkewedAddress ReadSkewedCommand = new NorteVex.ATAQualenixCommands.ReadSkewedAddress(m_diTest);
			NorteVex.ATAQualenixCommands.SetUpperNativeAddress SetNatAddrCommand = new NorteVex.ATAQualenixCommands.SetUpperNativeAddress(m_diTest);
			for (int iLoop = 0; iLoop < 3; iLoop++)
			{
				iErr = SetNatAddrCommand.IssueCommand(m_PortInfo, chsBuffer);
				if (iErr == 0)
					break;
			}
			if (iErr == 0)
			{
				for (int iLoop = 0; iLoop < 3; iLoop++)
				{
					iErr = ReadSkewedCommand.IssueCommand(m_PortInfo, chsBuffer, 1);
					if (iErr == 0)
						break;
				}
			}
			if (iErr != 0)
			{
				BitFlipMsgLabel.Text = "Could not get the non-skewed sector !!";
			}
			else
			{
				uiTargetSec = ReadSkewedCommand.GetPhySectorSNA(m_PortInfo);
			}
			return iErr;
		}
		// ATA Seek Physical
		private int SeekPhysicalEx(long lCyl, uint uiHead, uint uiNofPES, int iSeekCriteria, byte bParam, byte mStep)
		{
			// Starts at -1 so an unsupported category or product fails after the retries.
			int iErr = -1;
			int iRetry = 0;
			NorteVex.ATABrilanixCommands.SPC_SeekAndDump SPSD04 = new NorteVex.ATABrilanixCommands.SPC_SeekAndDump(m_diTest, m_PortInfo, m_Hddinfo);
			NorteVex.ATACommands.ATASeek ATASEED = new NorteVex.ATACommands.ATASeek(m_diTest);

			do
			{
				// RAW_SEEK
				if ((m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_FLEX)
				    || (m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_G1)
				    || (m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_K1))
				{
					// FLEX, G1 and K1 categories do the off-track seek in one command that takes
					// the microstep.
					iErr = SPSD04.IssueCommand_OT((byte)uiHead ,lCyl, uiNofPES, iSeekCriteria, bParam, mStep);
				}
				else if (m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
				{
					// Shifts the microstep so that 128 becomes 0 for the QUALENIX off-track move.
					// Example: 248 becomes 120 and 0 becomes -128.
					short qualenix_step = (short)(mStep - 0x80);
					NorteVex.ATAQualenixCommands.MoveOffTrack ATABRK58 = new NorteVex.ATAQualenixCommands.MoveOffTrack(m_diTest, m_Hddinfo);
					iErr=ATABRK58.IssueCommand(m_PortInfo, qualenix_step);
					if(iErr==0)
					{
						NorteVex.Common.CHSRecord chsBuffer = new NorteVex.Common.CHSRecord((ulong)lCyl, (byte)uiHead, 1);
						// QUALENIX seeks to sector 1 of the cylinder after the off-track move;
						// nothing seeks if the move fails.
						iErr = ATASEED.IssueCommand(m_PortInfo, chsBuffer);
					}
				}
				else
				{
					iErr = -1;
				}
				if (iErr == 0)
					break;
				iRetry++;
			} while (SEEKRETRIES >= iRetry);
			return iErr;
		}
		// Count Bit Misupdate
		public void CountBadBits(int iLenStart, int iLenStop, byte[] bBadMap)
		{
			// Adds into the static BitErrorData for sectors iLenStart to iLenStop - 1. A flagged
			// sector adds BYTESPERCHUNK to every chunk; otherwise each byte differing between
			// bReadBuffer and bRefBuffer adds 1 to its chunk, e.g. byte 27 counts in chunk 3. The
			// counts are differing bytes, not bits.
			int i, j;

			int cmpPoint;
			int bChunkCmpIndex;
			int iTmp;

			for (i = iLenStart; i < iLenStop; i++)
			{
				if (bBadMap[i] != 0)
				{
					for (j = 0; j < CHUNKSPEARSECTOR; j++)
					{
						BitErrorData[j] += (ushort)BYTESPERCHUNK;
					}
					continue;
				}
				for (j = 0; j < CHUNKSPEARSECTOR; j++)
				{
					bChunkCmpIndex = j * BYTESPERCHUNK;
					for (iTmp = 0; iTmp < BYTESPERCHUNK; iTmp++)
					{
						cmpPoint = bChunkCmpIndex + iTmp;
						if (bReadBuffer[cmpPoint] != bRefBuffer[cmpPoint])
						{
							BitErrorData[j] ++;
						}
					}
				}
			}
		}
		// ReadPhysical to Buffer A
		public int ReadPhysicalRefs(long lCyl, uint uiHead, uint uiSec)
		{
			// Picks the model's read method and fills bRefBuffer; ReadPhysicalEx repeats the same
			// model-to-method table, so a new model must go into both.
			int iErr = 0;// normal
			if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.ATA) 
			{
				if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1_COLUMBIA_ZSMC ||
				   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2FK)
				{
					iErr = ReadPhysicalSingleDPC(uiSec,ref bRefBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2T ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2T_HAMBPRO4R5_S8)
				{
					iErr = ReadPhysicalSingleBRK(uiSec,ref bRefBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2 ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W)
				{
					iErr = ReadPhysicalSingleGMN(uiSec,ref bRefBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2S ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2R ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2V)
				{
					iErr = ReadPhysicalSinglePTB(uiSec,ref bRefBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X_MANYANYPRI ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2G ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Y ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2YSA ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S2 ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S1)
				{
					iErr = ReadPhysicalSingleJPK(uiSec,ref bRefBuffer);
				}
				else if (m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS_EXTERNAL ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_CYMCAP ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_DAPETO ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_EXTERNALS ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS)
				{
					iErr = ReadPhysicalSingleJET(uiSec,ref bRefBuffer);
				}
				else if(m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_FLEX ||
						m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_G1 ||
						m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_K1)
				{
					iErr = ReadPhysicalSingle(uiSec,ref bRefBuffer);
				}
			}
			else if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
			{
				iErr = ReadPhysicalSingleQualenix(lCyl, uiHead, uiSec, ref bRefBuffer);
			}
			// A failed read zeroes the reference so comparisons run against a known pattern.
			if (iErr != 0)
			{
				for (int i = 0; i < BYTESPERSECTOR; i++)
				{
					bRefBuffer[i] = 0;
				}
			}
			return iErr;
		}
		// ReadPhysical to Buffer A
		public int ReadPhysicalRefs_SCSI(ulong ulCyl, byte bHead, uint uiSec, ushort mStep, ref byte[] bRefBuffer)
		{

			// The parameter bRefBuffer hides the field; the runner passes the field by reference,
			// so the same array is filled.
			int iErr = 1;			// error
			NorteVex.SCSICommands.PhysicalReadEXT SYNCSCSI52 = new NorteVex.SCSICommands.PhysicalReadEXT(m_AspiTest, m_PortInfo);
			bool ifShowPopupError = true;
			iErr = SYNCSCSI52.IssueCommand(ulCyl, bHead, (ushort)uiSec, mStep, 1, ifShowPopupError);

			if (iErr == 0)
			{
				// Each 16-bit word gives two bytes, low byte first, e.g. word 0x1234 gives 0x34
				// then 0x12.
				for (int i = 0; i < BYTESPERSECTOR/2; i++)
				{
					bRefBuffer[(i*2)+1] = (byte)(SYNCSCSI52.uiBuffer[i]>>8);
					bRefBuffer[(i*2)] = (byte)(SYNCSCSI52.uiBuffer[i]&0xFF);
				}
			}
			if (iErr != 0)
			{
				for (int i = 0; i < BYTESPERSECTOR ; i++)
				{
					bRefBuffer[i] = 136;
				}
			}
			return iErr;
		}
		// ATA Read Physical
		public int ReadPhysicalEx(long lCyl, uint uiHead, uint uiSec, uint uiStep, ref byte[] bBuffer, ref byte[] bMap)
		{
			// Same dispatch as ReadPhysicalRefs, filling bBuffer and setting bMap[uiStep] to 1 on
			// failure or 0 on success.
			int iErr = 0;// normal
			
			if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.ATA) 
			{
				if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M1_COLUMBIA_ZSMC ||
				   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2FK)
				{
					iErr = ReadPhysicalSingleDPC(uiSec, ref bBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2T ||
						m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2T_HAMBPRO4R5_S8)
				{
					iErr = ReadPhysicalSingleBRK(uiSec, ref bBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2 ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W)
				{
					iErr = ReadPhysicalSingleGMN(uiSec, ref bBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2S ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2R ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2V)
				{
					iErr = ReadPhysicalSinglePTB(uiSec, ref bBuffer);
				}
				else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X_MANYANYPRI ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Y ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2G ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2YSA ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S2 ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S1)
				{
					iErr = ReadPhysicalSingleJPK(uiSec, ref bBuffer);
				}
				else if (m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS_EXTERNAL ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_CYMCAP ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_DAPETO ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_EXTERNALS ||
						 m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2PS)
				{
					iErr = ReadPhysicalSingleJET(uiSec, ref bBuffer);
				}
				else if(m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_FLEX ||
						m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_G1 ||
						m_Hddinfo.Category == (int)NorteVex.Common.HDDInfoStruct.ECategory.CAT_K1)
				{
					iErr = ReadPhysicalSingle(uiSec, ref bBuffer);
				}
			}
			// just for a qualenix type 18 may 2008
			else if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.QUALENIX)
			{
				iErr = ReadPhysicalSingleQualenix(lCyl, uiHead, uiSec, ref bBuffer);
			}
			if (iErr == 0)
			{
				bMap[uiStep] = 0;
			}
			else
			{
				bMap[uiStep] = 1;
			}
			return iErr;
		}
		// SCSI Read Physical
		public int ReadPhysicalEx_SCSI(ulong ulCyl, byte bHead, uint uiSec, ushort mStep, ref byte[] bBuffer, ref byte[] bMap)
		{
			// Reads one sector at the given microstep into bBuffer and marks bMap at the microstep
			// value, not the sector offset.
			int iErr = 1;			// error

			NorteVex.SCSICommands.PhysicalReadEXT SYNCSCSI52 = new NorteVex.SCSICommands.PhysicalReadEXT(m_AspiTest, m_PortInfo);
			bool ifShowPopupError = true;
			iErr = SYNCSCSI52.IssueCommand(ulCyl, bHead, (ushort)uiSec, mStep, 1, ifShowPopupError);

			if (iErr == 0)
			{
				for (int i = 0; i < BYTESPERSECTOR/2; i++)
				{
					bBuffer[(i*2)+1] = (byte)(SYNCSCSI52.uiBuffer[i]>>8);
					bBuffer[(i*2)] = (byte)(SYNCSCSI52.uiBuffer[i]&0xFF);
				}
			}
			if (iErr == 0)
			{
				bMap[mStep] = 0;
			}
			else
			{
				bMap[mStep] = 1;
			}
			return iErr;
		}
		// ATA Read Physical (default)
		public int ReadPhysicalSingle(uint uiSec, ref byte[] bBuffer)
		{
			// One attempt, since RDRETRIES is 1. If the read fails, the sector may still be taken
			// from drive memory when its status allows it; success returns 0 with the bytes
			// copied.
			int iErr = 0;// normal
			int iRetry = 0;
			int iData = 0;
			
			do
			{
				ushort us_HPAGE, us_DSTATUS;
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);

	            iErr = SPC02.IssueCommand(0, (ushort)uiSec, 1);

				if(iErr == 0)
				{	
					for (iData=0;iData<BYTESPERSECTOR;iData++)
					{
						bBuffer[iData] = SPC02.bytBuffer[iData];
					}
					break;
				}

                // These JET models check a 14-byte status block instead of the HPAGE and DSTATUS
                // words.
                if (m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_JET_C3Series1_ET1 ||
                    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_JET_C3Series2_ET1 ||
                    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_JET_C3Series_K2 ||
                    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_S1_S)
                {
                    NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
                    iData = SPC03.IssueCommand(0x01, 0x0000, 0);
                    byte[] bytArray = new byte[14];
                    for (int l = 0; l < bytArray.Length; l++)
                    {
                        bytArray[l] = SPC03.bytBuffer[l];
                    }
                    // read the buffered sector only when its status marks it
                    if (bytArray[1] == 0x02 && bytArray[2] != 0x01 && ((bytArray[5] & 0x20) == 0x20 || (bytArray[5] & 0x80) == 0x80))
                    {
                        iData = SPC03.IssueCommand(0x02, 4032, 1);
                        if (iData == 0)
                        {
                            iErr = 0;
                            for (iData=0;iData<BYTESPERSECTOR;iData++)
                            {
                                bBuffer[iData] = SPC03.bytBuffer[iData];
                            }
                            break;
                        }
                    }
                }
                else
                {
                    //Get PageInfo.
				    ushort[] canpbuffer = new ushort[0];
				    ushort[] candbuffer = new ushort[0];
				    // The HPAGE word is passed to the memory read, which is tried only if bit
				    // 0x0020 of the DSTATUS word is set.
				    iData = SPC02.GetOneWordIssue(HPAGE);
				    if(iData == 0)
				    {
					    canpbuffer = SPC02.GetInformationBlock();
					    us_HPAGE = canpbuffer[0];
					    //Cause of fail for SectorNumber
					    iData = SPC02.GetOneWordIssue(DSTATUS);
					    if(iData == 0)
					    {
						    candbuffer = SPC02.GetInformationBlock();
						    us_DSTATUS = candbuffer[0];
						    if((us_DSTATUS & 0x0020) != 0)
						    {
							    NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03_01 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
							    iData = SPC03_01.IssueCommand(2, us_HPAGE, 1);
							    if(iData == 0)
							    {
								    iErr = 0;
								    for (iData=0;iData<BYTESPERSECTOR;iData++)
								    {
									    bBuffer[iData] = SPC03_01.bytBuffer[iData];
								    }
								    break;
							    }
						    }
					    }
				    }
                }
				iRetry++;
			}
			while (RDRETRIES > iRetry);
			return iErr;
		}
		// ATA Read Physical by GMN
		public int ReadPhysicalSingleGMN(uint uiSec, ref byte[] bBuffer)
		{
			// Like ReadPhysicalSingle's default branch, with Param1 choosing a different read
			// option and sector count.
			int iErr = 0;// normal
			int iRetry = 0;
			int iData = 0;
			
			do
			{
				ushort us_HPAGE, us_DSTATUS;
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);
				if (chkParameter1.Checked)
				{
					iErr = SPC02.IssueCommand(0x08, (ushort)uiSec, 2);
				}
				else {
					iErr = SPC02.IssueCommand(0x10, (ushort)uiSec, 1);
				}
				if(iErr == 0)
				{	
					for (iData=0;iData<BYTESPERSECTOR;iData++)
					{
						bBuffer[iData] = SPC02.bytBuffer[iData];
					}
					break;
				}
				ushort[] canpbuffer = new ushort[0];
				ushort[] candbuffer = new ushort[0];
				iData = SPC02.GetOneWordIssue(HPAGE);
				if(iData == 0)
				{
					canpbuffer = SPC02.GetInformationBlock();
					us_HPAGE = canpbuffer[0];
					//Cause of fail for SectorNumber
					iData = SPC02.GetOneWordIssue(DSTATUS);
					if(iData == 0)
					{
						candbuffer = SPC02.GetInformationBlock();
						us_DSTATUS = candbuffer[0];
						if((us_DSTATUS & 0x0020) != 0)
						{
							NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
							iData = SPC03.IssueCommand(2, us_HPAGE, 1);
							if(iData == 0)
							{
								iErr = 0;
								for (iData=0;iData<BYTESPERSECTOR;iData++)
								{
									bBuffer[iData] = SPC03.bytBuffer[iData];
								}
								break;
							}
						}
					}
				}
				iRetry++;
			}
			while (RDRETRIES > iRetry);
			return iErr;
		}
		// ATA Read Physical by JPK
		public int ReadPhysicalSingleJPK(uint uiSec, ref byte[] bBuffer)
		{	
			// On failure, words 10 and 11 of the special buffer form a 32-bit memory pointer, low
			// word first, for the fallback read.
			int iErr = 0;// normal
			int iRetry = 0;
			int iData = 0;
			uint uiDSTATUS, uiBuffPtr;
			ushort[] m_SpecialBuffer = new ushort[12];
			NorteVex.ATABrilanixCommands.SpecialCommand Special03 = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);

			do
			{
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);
				// Read Physical Sector Command
				if (chkParameter1.Checked)
				{
					iErr = SPC02.IssueCommand(0x04, (ushort)uiSec, 2);
				}
				else
				{
					iErr = SPC02.IssueCommand(0x08, (ushort)uiSec, 1);
				}
				// if Success Read Physical then retrun!!
				if(iErr == 0)
				{
					for (iData=0;iData<BYTESPERSECTOR;iData++)
					{
						bBuffer[iData] = SPC02.bytBuffer[iData];
					}
					break;
				}
				
				ushort[] candbuffer = new ushort[0];
				// Get Information from SPECIAL Buffer
				m_SpecialBuffer = Special03.Get_SCSB();
				uint uiUncCntAddr = 4208384;
				// buffer pointer from SPECIAL Buffer
				uiBuffPtr = m_SpecialBuffer[10];
				uiBuffPtr = uiBuffPtr | ((uint)m_SpecialBuffer[11] << 16);
				// Only the success of this read matters; its data is not used.
				iData = SPC02.GetDataIssue(uiUncCntAddr);
				if(iData == 0)
				{
					ulong ulErrorAddr = 4209028;
					iData = SPC02.GetDataIssue(ulErrorAddr);
					if(iData == 0)
					{
						candbuffer = SPC02.GetInformationBlock();
						uiDSTATUS = candbuffer[0];
						//Converting from 2byteUnit to 4byteUnit
						uiDSTATUS = uiDSTATUS | ((uint)candbuffer[1] << 16);
						if((uiDSTATUS & (0x0020)) != 0)
						{
							//Read asserted sector data from buffer
							NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03_01 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
							iData = SPC03_01.IssueCommandARM(16, uiBuffPtr, 1);
							if(iData == 0)
							{
								iErr = 0;
								//write to data buffer 
								for (iData=0;iData<BYTESPERSECTOR;iData++)
								{
									bBuffer[iData] = SPC03_01.bytBuffer[iData];
								}
								break;
							}
						}
					}
				}
				iRetry++;
			}while (RDRETRIES > iRetry);
			
			return iErr;
		}
		// ATA Read Physical by PTB
		public int ReadPhysicalSinglePTB(uint uiSec, ref byte[] bBuffer)
		{	
			// No fallback: the read either succeeds or its error is returned.
			int iErr = 0;// normal
			int iRetry = 0;
			int iData = 0;
			
			do
			{
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);
				if (chkParameter1.Checked)
				{
					// Param1 zeroes the ECC word just for this read and restores it right after;
					// this local address hides the static MAX_ECC_ADDR, so the run's restore state
					// is not touched.
					ulong MAX_ECC_ADDR = 260440;
					ulong usSettingECC = 0;
					NorteVex.ATABrilanixCommands.SpecialCommand SpecialCommand01 = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);
					SpecialCommand01.GetOneWordIssue(MAX_ECC_ADDR);
					usSettingECC = (ushort)(SpecialCommand01.GetSecCntReg() + (ushort)(SpecialCommand01.GetSecNumReg()<<8));
					SpecialCommand01.SetOneWordIssue(MAX_ECC_ADDR, 0);
					iErr = SPC02.IssueCommand(0x08, (ushort)uiSec, 1);
					SpecialCommand01.SetOneWordIssue(MAX_ECC_ADDR, (ushort)usSettingECC);
				}
				else {
					iErr = SPC02.IssueCommand(0x90, (ushort)uiSec, 1);
				}
				if(iErr == 0)
				{
					for (iData=0;iData<BYTESPERSECTOR;iData++)
					{
						bBuffer[iData] = SPC02.bytBuffer[iData];
					}
					break;
				}
				iRetry++;
			}
			while (RDRETRIES > iRetry);
			return iErr;
		}
		// ATA Read Physical by BRK
		public int ReadPhysicalSingleBRK(uint uiSec, ref byte[] bBuffer)
		{
			// Success also needs a memory check: after the read, area 0x0A is fetched and accepted
			// only if the low byte of its first word is 0xEE.
			int iErr = 0;// normal
			int iRetry = 0;
			int iData = 0;
			do
			{
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);
				NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
				ushort[] SPSR = new ushort[7];
				ushort[] canpbuffer = new ushort[0];
				if (chkParameter1.Checked)
				{
					iErr = SPC02.IssueCommand(0x0A, (ushort)uiSec, 1);
				}
				else {
					iErr = SPC02.IssueCommand(0x12, (ushort)uiSec, 1);
				}
				iData = SPC03.IssueCommand(0x01, 0x00, 1);
				for(int j=0; j<SPSR.Length; j++)
				{
					// Status words are assembled high byte first.
					SPSR[j] = (ushort)((SPC03.bytBuffer[j*2]<<8) + SPC03.bytBuffer[j*2+1]);
				}
				// Even a failed read is used when bit 0x0020 of status word 2 is set.
				if(iErr == 0 || (iErr != 0 && (SPSR[2] & 0x0020) == 0x0020))
				{
					iData = SPC03.IssueCommand(0x0A, 0x00, 1);
					if(iData == 0)
					{
						canpbuffer = SPC03.GetInformationBlock();
						if ((canpbuffer[0] & 0x00FF) == 0xEE)
						{
							for (iData=0;iData<BYTESPERSECTOR;iData++)
							{
								bBuffer[iData] = SPC03.bytBuffer[iData];
							}
							break;
						}
						else
						{
							iErr = -1;
						}
					}
					else
					{
						// A failed memory read ends the attempt at once.
						iErr = -1;
						break;					
					}
				}
				iRetry++;
			}
			while (RDRETRIES > iRetry);
			
			return iErr;
		}
		// ATA Read Physical by JET
		public int ReadPhysicalSingleJET(uint uiSec, ref byte[] bBuffer)
		{	
			// Reads at 8 times the sector number (sector 12 reads at 96) with count 8, or 16 with
			// Param1.
			int iErr = 0;// normal
			int iRetry = 0;
			int iData = 0;
			uint uiDSTATUS, uiBuffPtr;
			ushort[] m_SpecialBuffer = new ushort[12];
			NorteVex.ATABrilanixCommands.SpecialCommand Special03 = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);

			do
			{
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);
				// Read Physical Sector Command
                if (chkParameter1.Checked)
                {
					iErr = SPC02.IssueCommand(0x04, (ushort)(uiSec * 8), 16);
                }
                else
                {
                    iErr = SPC02.IssueCommand(0x08, (ushort)(uiSec * 8), 8);
                }
				// Replaces the caller's array with one sized to the returned data, so through the
				// ref parameter the form's buffer field itself is swapped.
				bBuffer = new byte[SPC02.bytBuffer.Length];
				// if Success Read Physical then retrun!!
				if(iErr == 0)
				{
					for (iData=0;iData<SPC02.bytBuffer.Length;iData++)
					{
						bBuffer[iData] = SPC02.bytBuffer[iData];
					}
					break;
				}
				ushort[] candbuffer = new ushort[0];
				// Get Information from SPECIAL Buffer
				m_SpecialBuffer = Special03.Get_SCSB();
				uint uiUncCntAddr = 4208384;
				// buffer pointer from SPECIAL Buffer
				uiBuffPtr = m_SpecialBuffer[10];
				uiBuffPtr = uiBuffPtr | ((uint)m_SpecialBuffer[11] << 16);
				iData = SPC02.GetDataIssue(uiUncCntAddr);
				if(iData == 0)
				{
					ulong ulErrorAddr = 4209028;
					iData = SPC02.GetDataIssue(ulErrorAddr);
					if(iData == 0)
					{
						candbuffer = SPC02.GetInformationBlock();
						uiDSTATUS = candbuffer[0];
						uiDSTATUS = uiDSTATUS | ((uint)candbuffer[1] << 16);
						if((uiDSTATUS & (0x0020)) != 0)
						{
							NorteVex.ATABrilanixCommands.SPC_ReadFromMemory SPC03_01 = new NorteVex.ATABrilanixCommands.SPC_ReadFromMemory(m_diTest, m_PortInfo, m_Hddinfo);
							iData = SPC03_01.IssueCommandARM(16, uiBuffPtr, 1);
							if(iData == 0)
							{
								iErr = 0;
								for (iData=0;iData<BYTESPERSECTOR;iData++)
								{
									bBuffer[iData] = SPC03_01.bytBuffer[iData];
								}
								break;
							}
						}
					}
				}
				iRetry++;
			}
			while (RDRETRIES > iRetry);
			
			return iErr;
		}
		// ATA Read Physical by DPC
		public int ReadPhysicalSingleDPC(uint uiSec, ref byte[] bBuffer)
		{
			// A read counts only if the DSTATUS word masked with 0x00ED is then zero; otherwise -1
			// with the buffer unchanged.
			int iErr = 0; // normal
			int iRetry = 0;
			int iData = 0; // normal

			do
			{
				ushort us_DSTATUS;
				NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector SPC02 = new NorteVex.ATABrilanixCommands.SPC_ReadPhysicalSector(m_diTest, m_PortInfo, m_Hddinfo);
				// Read Physical Sector Command
				if (chkParameter1.Checked)
				{
					iErr = SPC02.IssueCommand(0x08, (ushort)uiSec, 1);
				}
				else
				{
					iErr = SPC02.IssueCommand(0x10, (ushort)uiSec, 1);
				}
				if(iErr == 0)
				{					
					// Get DSTATUS again
					ushort[] canpbuffer = new ushort[0];
					iData = SPC02.GetOneWordIssue(DSTATUS);
					if(iData == 0)
					{
						canpbuffer = SPC02.GetInformationBlock();
						us_DSTATUS = canpbuffer[0];
						if((us_DSTATUS & 0x00ED) != 0)
						{
							iErr = -1;
							break;
						}
						else
						{
							for (iData=0;iData<BYTESPERSECTOR;iData++)
							{
								bBuffer[iData] = SPC02.bytBuffer[iData];
							}
							break;
						}
					}
				}
				iRetry++;
			}
			while (RDRETRIES > iRetry);
			return iErr;
		}
		// ATA Read Physical by QUALENIX
		public int ReadPhysicalSingleQualenix(long lCyl, uint uiHead, uint uiSec, ref byte[] bBuffer)
		{
			// Reads one sector at the given cylinder, head and sector and unpacks its words low
			// byte first.
			int iErr=0;
			NorteVex.ATAQualenixCommands.QualenixReadSectors ReadSec = new NorteVex.ATAQualenixCommands.QualenixReadSectors(m_diTest, m_Hddinfo);
		
			NorteVex.Common.CHSRecord buffer = new NorteVex.Common.CHSRecord((ulong)((uint)lCyl), (byte)uiHead, uiSec);
			iErr = ReadSec.IssueCommand(m_PortInfo, buffer, 1, true);
			if (iErr == 0)
			{
				for (int i = 0; i < BYTESPERSECTOR/2; i++)
				{
					bBuffer[(i*2)+1] = (byte)(ReadSec.uiBuffer[i]>>8);
					bBuffer[(i*2)] = (byte)(ReadSec.uiBuffer[i]&0xFF);
				}
			}
			return iErr;
		}
		// Get pointbar color
		public System.Drawing.Color GetSpotColor(double dRate)
		{
			// Exact 0 and 1 return the end colours directly; other rates read the bar pixel at 192
			// + 256 * rate, e.g. 0.5 reads x 320, the yellow stop. A pixel outside the bitmap
			// shows the exception text and returns dark red.
			int iColorPoint;
			if(dRate == 0)
			{
				return System.Drawing.Color.Blue;
			}
			else if (dRate == 1)
			{
				return System.Drawing.Color.DarkRed;
			}
			
			iColorPoint = (int)(ColorBarSpot.fWidth*dRate + ColorBarSpot.x);
			try
			{
                return BFBitmap.GetPixel(iColorPoint, (int)ColorBarSpot.y);
			}
			catch (System.ArgumentOutOfRangeException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
				return System.Drawing.Color.DarkRed;
			}
		}
        #endregion
        // Finish the test and restore drive and UI state
		public void TestEnd()
		{
			// Common exit for every run path. For non-SCSI drives it soft-resets, restores the
			// saved ECC word and normal mode if a mode change happened, calls SetDefaultMaxECC,
			// closes files and re-enables the settings unless the form is load-only.
			if(m_Hddinfo.ProductType != NorteVex.Common.Define.ProductType.SCSI)
			{
				NorteVex.ATACommands.SoftReset SRST01 = new NorteVex.ATACommands.SoftReset(m_diTest);
				SRST01.IssueCommand(m_PortInfo);
				NorteVex.ATABrilanixCommands.SpecialCommand SPC04 = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);
				
				int iErr;					
				if(bModeChange == true)
				{
					if(m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.ATA &&
					   (m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2 ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2S ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2R ||
					    m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2V))
					{
						// Word-access models get usSettingECC back through SetOneWordIssue,
						// block-access models through SetDataIssue.
						SPC04.SetOneWordIssue(MAX_ECC_ADDR, usSettingECC);
					}
					else if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X_MANYANYPRI ||
					        m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2X ||
					        m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2G ||
					        m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Y ||
					        (m_Hddinfo.ModelType >= (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Y &&
					         m_Hddinfo.ModelType <= (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2SS_DAPETO))
				    {
						SPC04.SetDataIssue(MAX_ECC_ADDR, usSettingECC);
				    }
					// Cleared so the Closed handler does not restore the word again.
					MAX_ECC_ADDR = 0;
					// converting Special mode to Normal mode
					iErr=ModeChange(NORMAL);
					// A failed return to normal mode is followed by one more soft reset.
					if(iErr != 0)
						SRST01.IssueCommand(m_PortInfo);
				}
				System.Collections.ArrayList retMonResult = new System.Collections.ArrayList();
				NorteVex.ATATestSequence.ATATests chkMAXECC = new NorteVex.ATATestSequence.ATATests();
				chkMAXECC.SetDefaultMaxECC(m_diTest, m_PortInfo, m_Hddinfo, ref retMonResult);

				CloseSaveLoadFiles();
				BitFlipPicBox.Refresh();
				// Load-only forms keep their settings locked.
				if(bDriveConnected && iRestrict != -1)
				{
					BFSaveCheckBox.Enabled = true;
					BFLoadCheckBox.Enabled = true;
					BitFlipGroupBox.Enabled = true;
				}				
			}
			else
			{
				ModeChange(NORMAL);
				CloseSaveLoadFiles();
			}
			// These run on every path, so the form becomes usable again after any exit.
			btnAbort.Enabled = false;
			btnExecute.Enabled = true;
			BtnCpyBitFlip.Enabled = true;
			BtnSaveBitFlip.Enabled = true;
		}
		/// <summary>
		/// Closes the run's save and load files: the saved data is compressed, and the load's temp
		/// file is deleted.
		/// </summary>
		private void CloseSaveLoadFiles()
		{
			// Acts only while the matching check box is ticked; the writer is closed before
			// compressing so all data is flushed, and the temporary file is removed only when
			// compression reports 0.
			if(BinWrite != null && BFSaveCheckBox.Checked == true)
			{
				BinWrite.Close();
				GZLibClass gzlib = new GZLibClass();
				if (gzlib.ZipFile(sSaveFileName, sSaveFileName.Substring(0, sSaveFileName.Length - 3), 3) == 0 && File.Exists(sSaveFileName))
					File.Delete(sSaveFileName);
			}
			if(BinRead != null && BFLoadCheckBox.Checked == true)
			{
				BinRead.Close();
				string strTmpfilename = sLoadFileName + ".tmp";
				if (File.Exists(strTmpfilename))
				    File.Delete(strTmpfilename);
			}
		}
        #region Eventhandler
        private void BitFlipForm_Closed(object sender, System.EventArgs e)
		{
			// With a connected non-SCSI drive, restores any ECC word still pending, returns to
			// normal mode, calls SetDefaultMaxECC and puts the drive into standby.
			if(bDriveConnected)
			{
				if(m_Hddinfo.ProductType!= NorteVex.Common.Define.ProductType.SCSI)
				{
					NorteVex.ATABrilanixCommands.SpecialCommand chkSpecialCommand = null;
					
					// MAX_ECC_ADDR is non-zero only when a run changed the word and TestEnd has
					// not yet restored it.
					if(MAX_ECC_ADDR != 0 && m_Hddinfo.ProductType == NorteVex.Common.Define.ProductType.ATA)
					{
						if(m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2K ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2U ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2P ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2 ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2Q ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2W ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2S ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2R ||
						   m_Hddinfo.ModelType == (int)NorteVex.Common.HDDInfoStruct.EModelType.FLEX_M2V)
						{
							chkSpecialCommand = new NorteVex.ATABrilanixCommands.SpecialCommand(m_diTest, m_PortInfo, m_Hddinfo);
							chkSpecialCommand.SetOneWordIssue(MAX_ECC_ADDR, usSettingECC);
							MAX_ECC_ADDR = 0;
						}
					}
					// converting Special mode to Normal mode
					ModeChange(NORMAL);
					System.Collections.ArrayList retMonResult = new System.Collections.ArrayList();
					NorteVex.ATATestSequence.ATATests chkMAXECC = new NorteVex.ATATestSequence.ATATests();
					chkMAXECC.SetDefaultMaxECC(m_diTest, m_PortInfo, m_Hddinfo, ref retMonResult);

					NorteVex.ATACommands.StandbyImmediate StandbyOne = new NorteVex.ATACommands.StandbyImmediate(m_diTest);
					StandbyOne.IssueCommand(m_PortInfo);
				}
			}
            else
			{
				ModeChange(NORMAL);
				new NorteVex.SCSICommands.StopUnit(m_AspiTest, m_PortInfo);
			}
		}

		// Copy the Bit Flip picture to a clip board
		private void BtnCpyBitFlip_Click(object sender, System.EventArgs e)
		{
			// Copies the bitmap the picture box shows, including everything drawn so far.
			System.Windows.Forms.Clipboard.SetDataObject(BitFlipPicBox.Image);
		}
		// Abort button
		private void btnAbort_Click(object sender, System.EventArgs e)
		{
			// Only sets the flag; the running loop sees it after the next cell, once DoEvents
			// delivers this click.
			bAbort = true;
		}
		private void InputRestrictOfDecimal(object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{
			// Inside a character class \b means backspace, so digits and backspace pass and any
			// other key is swallowed by setting Handled.
			System.Text.RegularExpressions.Regex RESecLengthBoxcDigit = null;
			RESecLengthBoxcDigit = new System.Text.RegularExpressions.Regex("[^\b0-9]");
			if (RESecLengthBoxcDigit.IsMatch(e.KeyChar.ToString())) 
				e.Handled = true; 
		}
		// get Parameter(negative number)
		private void InputRestrictOfDecimal2(object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{
			// Also lets a minus sign through, for negative cylinder numbers.
			System.Text.RegularExpressions.Regex RESecLengthBoxcDigit = null;
			RESecLengthBoxcDigit = new System.Text.RegularExpressions.Regex("[^\b0-9-]");
			if (RESecLengthBoxcDigit.IsMatch(e.KeyChar.ToString())) 
				e.Handled = true; 
		}
		// Save checkbox
		private void BFSaveCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Save and Load exclude each other: ticking one clears the other.
			if(BFSaveCheckBox.Checked)
			{
				BFLoadCheckBox.Checked = false;
			}
		}
		// Load checkbox
		private void BFLoadCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if(BFLoadCheckBox.Checked)
			{
				BFSaveCheckBox.Checked = false;
			}
		}
		// Save the picture to a file
		private void BtnSaveBitFlip_Click(object sender, System.EventArgs e)
		{
			int iCheck=0;
			int iFormat=0;
			
			// The format follows the dialog's filter index; an index outside 1 to 3 saves nothing.
			iCheck = GetFileNameForBMP(ref iFormat);
			if(iCheck==0)
			{
				switch(iFormat)
				{
					case 1 : //bmp
						BitFlipPicBox.Image.Save(sBMPSaveFileName, System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case 2 : //Jpeg
						BitFlipPicBox.Image.Save(sBMPSaveFileName, System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case 3 : //Png
						BitFlipPicBox.Image.Save(sBMPSaveFileName, System.Drawing.Imaging.ImageFormat.Png);
						break;
					default :
						break;
				}
				
			}
			else
			{
                BitFlipMsgLabel.Text = "File Name was not selected !!";
				return;
			}
		}
		#endregion
	}
}
