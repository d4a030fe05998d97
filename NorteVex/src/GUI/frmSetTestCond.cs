/*
 * Edits the test sequence that runs on each drive port and saves the chosen sequence for the main
 * form. SetTestConditon copies the caller's per-port condition arrays and drive info into
 * ListTestCondLocal and Hddinfo, then applies the security level and the customer flag, which also
 * picks DefTest; this has to happen before the form loads. On load, the sequence list is built
 * from DefTest's built-in names and the .sct files in the sct folder, and choosing an entry resets
 * every port's array from DefTest. On the Script Select tab, the main and sub item lists, the
 * option panels and the Add/Delete buttons edit ListTestCondLocal[portNo] in place; each array
 * holds a header at index 0 and steps up to an entry named END. Apply runs SaveAndClose, which
 * confirms risky modes, resolves the script file, checks revisions, trims every port at END and
 * writes TestCond.inf and ini keys, while FormClosing refuses to close as long as blCloseAccept is
 * set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;

using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.GUI.PCICard;


namespace NorteVex.GUI
{
    /// <summary>
    /// Works on copies of the caller's data, which reach disk only through SaveAndClose or
    /// ScriptSave; the dialog result is OK after a completed Apply and Cancel after the hidden
    /// cancel button.
    /// </summary>
    public class frmSetTestCond : System.Windows.Forms.Form
    {
        /// <summary>
        /// Sentinel for selectNO in the load handler: it stays -1 when no listed .sct file equals
        /// the path stored under the ini key Test Script File.
        /// </summary>
        private const int FILE_NOT_FOUND = -1;  // Script file open error

        /// <summary>
        /// Below 10 the Script Select tab is removed; 20 and above reveals the script edit, save
        /// and close controls (see CheckSecurityLevel).
        /// </summary>
        private int m_SecurityLevel;
        /// <summary>
        /// Selects which DefaultTestStructure subclass backs DefTest, and is also passed to
        /// GetTestModeName when SaveAndClose records the file of a built-in mode.
        /// </summary>
        private int m_CustomerFlag;
        private System.Windows.Forms.CheckBox chckSavetoAll;

        /// <summary>
        /// Zero-based port index into ListTestCondLocal and Hddinfo; the hidden port spinner shows
        /// it plus one, and its ValueChanged handler writes it back minus one.
        /// </summary>
        public int portNo;
        /// <summary>
        /// Static flag shared by every instance; the load handler enables Apply only while it is
        /// true.
        /// </summary>
        public static bool RunningFlag;

        /// <summary>
        /// Array index, within ListTestCondLocal[portNo], of the entry shown in the option panels.
        /// DispTestOptions sets it, and every Leave and ValueChanged handler of those panels writes
        /// into that entry. Its start value 0 is the header entry.
        /// </summary>
        private int SelectedTestItemNo;
        /// <summary>
        /// Set from the Script Lock ini key by LoadIniFile; any value other than FALSE, in any
        /// casing, counts as true.
        /// </summary>
        private bool blScriptLocked;
        /// <summary>
        /// Supplies built-in sequence names, structures, test modes and the initial list selection;
        /// assigned only in CheckSecurityLevel, for customer flags 0 to 3.
        /// </summary>
        private DefaultTestStructure DefTest;

        /// <summary>
        /// Holds one command block parsed from the SeqCmd.BIN command file: the command name, its
        /// display name, up to four spec rows and up to eight option rows, each row kept as a name,
        /// a Kugiri string and a number spread over three parallel arrays.
        /// </summary>
        public struct TestSeqCommandStruct
        {
            public string itemName;
            public string itemNameForDisp;
            public string[] SpecItemName;
            public string[] SpecKugiri;
            public double[] SpecValue;
            public string[] OptItemName;
            public string[] OptKugiri;
            public double[] OptValue;
            /// <summary>
            /// The arrays are null in a fresh struct, so Reset must run before any row is stored.
            /// It allocates new arrays rather than clearing the old ones, so a copy of the struct
            /// taken earlier keeps its own arrays and values.
            /// </summary>
            public void Reset()
            {
                SpecItemName = new string[4];
                SpecKugiri = new string[4];
                SpecValue = new double[4];
                OptItemName = new string[8];
                OptKugiri = new string[8];
                OptValue = new double[8];
            }
        }

        
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabTestMode;
        private System.Windows.Forms.TabPage tabScriptSelect;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckedListBox chkTestItem;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabPage tabOpt1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button butAddTestItem;
        private System.Windows.Forms.Button butDelTestItem;
		private System.Windows.Forms.CheckedListBox chkSubTestItem;
        private System.Windows.Forms.CheckBox radMainTestItemListFoucusedFlag;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtFrom;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox txtBlock;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TrackBar trackTestPercentage;
        private System.Windows.Forms.TrackBar trackInMidOut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labTestPercentage;
        private System.Windows.Forms.TextBox txtCycle;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labCycMin;
        private System.Windows.Forms.TabPage tabSpec;
        private System.Windows.Forms.GroupBox gbSpec1;
        private System.Windows.Forms.TabPage tabOthers1;
        private System.Windows.Forms.Label labSpec1Item;
        private System.Windows.Forms.TextBox txtSpec1Val;
        private System.Windows.Forms.Label labSpec1muki;
        private System.Windows.Forms.GroupBox gbSpec2;
        private System.Windows.Forms.Label labSpec2muki;
        private System.Windows.Forms.TextBox txtSpec2Val;
        private System.Windows.Forms.Label labSpec2Item;
        private System.Windows.Forms.GroupBox gbSpec3;
        private System.Windows.Forms.Label labSpec3muki;
        private System.Windows.Forms.TextBox txtSpec3Val;
        private System.Windows.Forms.Label labSpec3Item;
        private System.Windows.Forms.GroupBox gbSpec4;
        private System.Windows.Forms.Label labSpec4muki;
        private System.Windows.Forms.TextBox txtSpec4Val;
        private System.Windows.Forms.Label labSpec4Item;

        private System.Windows.Forms.CheckBox checkTestPercentage;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.ComboBox cmbTestItemName;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMaxLBAAddress;
        private System.Windows.Forms.TextBox txtSN;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtModelName;
        private System.Windows.Forms.Label label8;
        private NumericUpDown numericUpDown1;
        private Label label9;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private Label label10;
        private TextBox txtStepName;
        private Label labNumberofStep;
        private Button btnSaveAndClose;
        private Label labTestLBApercent;
        private GroupBox gbOpt1;
        private Label label16;
        private TextBox txtOpt1Val;
        private Label labOpt1Item;
        private GroupBox gbOpt2;
        private Label label17;
        private TextBox txtOpt2Val;
        private Label labOpt2Item;
        private GroupBox gbOpt3;
        private Label label20;
        private TextBox txtOpt3Val;
        private Label labOpt3Item;
        private GroupBox gbOpt4;
        private Label label22;
        private TextBox txtOpt4Val;
        private Label labOpt4Item;

        private ComboBox cmbLabelNo;
        private GroupBox groupBox10;
        private RadioButton radFTestRef;
        private RadioButton radLoadFile;
        private ListBox Item_TestSeq;
        private TabControl tabTestOption;
        private TabPage tabOpt3;
        private GroupBox gbOpt7;
        private Label label23;
        private TextBox txtOpt7Val;
        private Label labOpt7Item;
        private GroupBox gbOpt8;
        private TextBox txtOpt8Val;
        private Label labOpt8Item;
        private GroupBox gbOpt5;
        private Label label19;
        private TextBox txtOpt5Val;
        private Label labOpt5Item;
        private GroupBox gbOpt6;
        private Label label25;
        private TextBox txtOpt6Val;
        private Label labOpt6Item;
        private GroupBox gbErrLimit;
        private Label label21;
        private TextBox txtErrLimitVal;
        private Label labErrLimitItem;
        private TextBox txtScriptName;
        private Label label24;
        private Label label_Comment;
        private TextBox txtTestItem;
        private Label label26;
        private TextBox txtScriptRev;
        private RadioButton radioButton1;
        private Button btnScriptSave;
        private Button btnClose;

        /// <summary>
        /// Per-port condition arrays, indexed by port number. Each array has a header at index 0
        /// (script name in ItemName, step name in ItemNameForDisplay, step count in
        /// NumberForDisplay, and Rev), followed by steps up to an entry whose ItemName is END.
        /// SetTestConditon gives the list ten slots; other methods index it both up to
        /// Form1.pMaxPortNumber and up to the fixed count 10.
        /// </summary>
        private List<TestConditionStruct[]> ListTestCondLocal = new List<TestConditionStruct[]>();
        /// <summary>
        /// Drive information per port; replaced by a clone of the caller's array in SetTestConditon
        /// and read for serial number, model name and MaxLBA.
        /// </summary>
        private HDDInfoStruct[] Hddinfo = new HDDInfoStruct[Form1.pMaxPortNumber];
        /// <summary>
        /// FormClosing copies this into e.Cancel, so the form refuses to close while it is true. It
        /// starts true; the close buttons and SaveAndClose clear it, and SaveAndClose sets it again
        /// when a revision check warns.
        /// </summary>
        private bool blCloseAccept = true;
        /// <summary>
        /// Read from the ini key Show External Sequence Only. When true, built-in sequences are
        /// left out of the list, two named scripts are hidden and SaveAndClose always uses mode 3.
        /// It keeps this start value if the ini read returns null.
        /// </summary>
        private bool blExternalSeqOnly = true;

        /// <summary>
        /// Must be called after construction and before the form is shown, because the load handler
        /// relies on the DefTest set here. The list gets ten slots, and each of the caller's first
        /// ten arrays is rebuilt entry by entry through MemberOverride into new entry objects, so
        /// the form edits its own entries. The caller's list must hold at least ten arrays.
        /// </summary>
        public void SetTestConditon(List<TestConditionStruct[]> TestCond, HDDInfoStruct[] Hdd_info,int SecurityLevel,int CustomerFlag)
        {
            for (int i = 0; i < 10; i++)
            {
                ListTestCondLocal.Add(null);
            }
            // Count is ten on a new form, so TestCond[0] to TestCond[9] are read.
            for (int i = 0; i < ListTestCondLocal.Count; i++)
            {
                ListTestCondLocal[i] = new TestConditionStruct[TestCond[i].Length];
                for (int j = 0; j < TestCond[i].Length; j++)
                {
                    ListTestCondLocal[i][j] = new TestConditionStruct();
                    ListTestCondLocal[i][j].MemberOverride(TestCond[i][j]);
                }
            }

            // Array.Clone gives a new array, so replacing a slot in the caller's array later does
            // not change this one.
            Hddinfo = (HDDInfoStruct[])Hdd_info.Clone();
            m_SecurityLevel = SecurityLevel;
            m_CustomerFlag = CustomerFlag;
            // Runs last so that the security level and customer flag it reads are already stored.
            CheckSecurityLevel();
        }

        /// <summary>
        /// Adjusts the UI for m_SecurityLevel and picks DefTest from m_CustomerFlag. Levels 10 to
        /// 19 keep the Script Select tab but leave the edit controls hidden as the designer set
        /// them. The default case comes first but only catches values other than 0 to 3, and those
        /// leave DefTest unchanged (null on a new form).
        /// </summary>
        void CheckSecurityLevel()
        {
            // Without this tab, tabControl1 has no index 1, so the edit path in
            // tabControl1_SelectedIndexChanged cannot be reached.
            if (m_SecurityLevel < 10)
            {
                tabControl1.TabPages.Remove(tabScriptSelect);
            }
            else
                if (m_SecurityLevel >= 20)
                {
                    // The designer hides and disables these controls, so this branch is the only
                    // place where they become usable.
                    this.groupBox10.Visible = true;
                    this.groupBox10.Enabled = true;
                    this.radioButton1.Visible = true;
                    this.radioButton1.Enabled = true;
                    this.radioButton3.Visible = true;
                    this.radioButton3.Enabled = true;
                    this.btnScriptSave.Visible = true;
                    this.btnScriptSave.Enabled = true;
                    this.btnClose.Visible = true;
                    this.btnClose.Enabled = true;
            }
            switch (m_CustomerFlag)
            {
                default:
                    break;
                case 0:
                    DefTest = new GenericDefaultTestStructure();
                    break;
                case 1:
                    DefTest = new PalmDefaultTestStructure();
                    break;
                case 2:
                    DefTest = new AppleDefaultTestStructure();
                    break;
                case 3:
                    DefTest = new TORRITIXDefaultTestStructure();
                    break;
            }
        }


        /// <summary>
        /// Builds the controls only; SetTestConditon supplies the data, the security level and
        /// DefTest afterwards.
        /// </summary>
        public frmSetTestCond()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose and not from a finalizer,
            // following the designer pattern.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabTestMode = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label_Comment = new System.Windows.Forms.Label();
            this.Item_TestSeq = new System.Windows.Forms.ListBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.radLoadFile = new System.Windows.Forms.RadioButton();
            this.radFTestRef = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.tabScriptSelect = new System.Windows.Forms.TabPage();
            this.label26 = new System.Windows.Forms.Label();
            this.txtScriptRev = new System.Windows.Forms.TextBox();
            this.txtScriptName = new System.Windows.Forms.TextBox();
            this.labNumberofStep = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txtStepName = new System.Windows.Forms.TextBox();
            this.tabTestOption = new System.Windows.Forms.TabControl();
            this.tabOpt1 = new System.Windows.Forms.TabPage();
            this.txtTestItem = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.labCycMin = new System.Windows.Forms.Label();
            this.txtCycle = new System.Windows.Forms.TextBox();
            this.txtBlock = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.labTestLBApercent = new System.Windows.Forms.Label();
            this.checkTestPercentage = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labTestPercentage = new System.Windows.Forms.Label();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.trackInMidOut = new System.Windows.Forms.TrackBar();
            this.trackTestPercentage = new System.Windows.Forms.TrackBar();
            this.tabSpec = new System.Windows.Forms.TabPage();
            this.gbSpec4 = new System.Windows.Forms.GroupBox();
            this.labSpec4muki = new System.Windows.Forms.Label();
            this.txtSpec4Val = new System.Windows.Forms.TextBox();
            this.labSpec4Item = new System.Windows.Forms.Label();
            this.gbSpec3 = new System.Windows.Forms.GroupBox();
            this.labSpec3muki = new System.Windows.Forms.Label();
            this.txtSpec3Val = new System.Windows.Forms.TextBox();
            this.labSpec3Item = new System.Windows.Forms.Label();
            this.gbSpec2 = new System.Windows.Forms.GroupBox();
            this.labSpec2muki = new System.Windows.Forms.Label();
            this.txtSpec2Val = new System.Windows.Forms.TextBox();
            this.labSpec2Item = new System.Windows.Forms.Label();
            this.gbSpec1 = new System.Windows.Forms.GroupBox();
            this.labSpec1muki = new System.Windows.Forms.Label();
            this.txtSpec1Val = new System.Windows.Forms.TextBox();
            this.labSpec1Item = new System.Windows.Forms.Label();
            this.tabOthers1 = new System.Windows.Forms.TabPage();
            this.gbOpt7 = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtOpt7Val = new System.Windows.Forms.TextBox();
            this.labOpt7Item = new System.Windows.Forms.Label();
            this.gbOpt8 = new System.Windows.Forms.GroupBox();
            this.txtOpt8Val = new System.Windows.Forms.TextBox();
            this.labOpt8Item = new System.Windows.Forms.Label();
            this.gbOpt5 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtOpt5Val = new System.Windows.Forms.TextBox();
            this.labOpt5Item = new System.Windows.Forms.Label();
            this.gbOpt6 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtOpt6Val = new System.Windows.Forms.TextBox();
            this.labOpt6Item = new System.Windows.Forms.Label();
            this.gbOpt4 = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtOpt4Val = new System.Windows.Forms.TextBox();
            this.labOpt4Item = new System.Windows.Forms.Label();
            this.gbOpt3 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtOpt3Val = new System.Windows.Forms.TextBox();
            this.labOpt3Item = new System.Windows.Forms.Label();
            this.gbOpt2 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtOpt2Val = new System.Windows.Forms.TextBox();
            this.labOpt2Item = new System.Windows.Forms.Label();
            this.gbOpt1 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtOpt1Val = new System.Windows.Forms.TextBox();
            this.labOpt1Item = new System.Windows.Forms.Label();
            this.tabOpt3 = new System.Windows.Forms.TabPage();
            this.gbErrLimit = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtErrLimitVal = new System.Windows.Forms.TextBox();
            this.labErrLimitItem = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkSubTestItem = new System.Windows.Forms.CheckedListBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.chkTestItem = new System.Windows.Forms.CheckedListBox();
            this.radMainTestItemListFoucusedFlag = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbLabelNo = new System.Windows.Forms.ComboBox();
            this.butDelTestItem = new System.Windows.Forms.Button();
            this.cmbTestItemName = new System.Windows.Forms.ComboBox();
            this.butAddTestItem = new System.Windows.Forms.Button();
            this.label24 = new System.Windows.Forms.Label();
            this.btnSaveAndClose = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.txtModelName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtMaxLBAAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chckSavetoAll = new System.Windows.Forms.CheckBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnScriptSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabTestMode.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.tabScriptSelect.SuspendLayout();
            this.tabTestOption.SuspendLayout();
            this.tabOpt1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackInMidOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackTestPercentage)).BeginInit();
            this.tabSpec.SuspendLayout();
            this.gbSpec4.SuspendLayout();
            this.gbSpec3.SuspendLayout();
            this.gbSpec2.SuspendLayout();
            this.gbSpec1.SuspendLayout();
            this.tabOthers1.SuspendLayout();
            this.gbOpt7.SuspendLayout();
            this.gbOpt8.SuspendLayout();
            this.gbOpt5.SuspendLayout();
            this.gbOpt6.SuspendLayout();
            this.gbOpt4.SuspendLayout();
            this.gbOpt3.SuspendLayout();
            this.gbOpt2.SuspendLayout();
            this.gbOpt1.SuspendLayout();
            this.tabOpt3.SuspendLayout();
            this.gbErrLimit.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Right;
            this.tabControl1.Controls.Add(this.tabTestMode);
            this.tabControl1.Controls.Add(this.tabScriptSelect);
            this.tabControl1.Location = new System.Drawing.Point(10, 61);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(694, 398);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabTestMode
            // 
            this.tabTestMode.Controls.Add(this.groupBox3);
            this.tabTestMode.Controls.Add(this.groupBox1);
            this.tabTestMode.Location = new System.Drawing.Point(4, 4);
            this.tabTestMode.Name = "tabTestMode";
            this.tabTestMode.Size = new System.Drawing.Size(668, 390);
            this.tabTestMode.TabIndex = 0;
            this.tabTestMode.Text = "Test Mode";
            // 
            // groupBox3
            // 
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(434, 24);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(192, 355);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Test Options";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.label_Comment);
            this.groupBox1.Controls.Add(this.Item_TestSeq);
            this.groupBox1.Controls.Add(this.groupBox10);
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(24, 26);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 347);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Test Sequence";
            // 
            // radioButton1
            // 
            this.radioButton1.Enabled = false;
            this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.radioButton1.Location = new System.Drawing.Point(8, 244);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(386, 24);
            this.radioButton1.TabIndex = 17;
            this.radioButton1.Text = "View Script Mode";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Visible = false;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // label_Comment
            // 
            this.label_Comment.Location = new System.Drawing.Point(10, 200);
            this.label_Comment.Name = "label_Comment";
            this.label_Comment.Size = new System.Drawing.Size(384, 28);
            this.label_Comment.TabIndex = 16;
            this.label_Comment.Text = "notes";
            // 
            // Item_TestSeq
            // 
            this.Item_TestSeq.AllowDrop = true;
            this.Item_TestSeq.ItemHeight = 12;
            this.Item_TestSeq.Location = new System.Drawing.Point(6, 18);
            this.Item_TestSeq.Name = "Item_TestSeq";
            this.Item_TestSeq.ScrollAlwaysVisible = true;
            this.Item_TestSeq.Size = new System.Drawing.Size(388, 124);
            this.Item_TestSeq.TabIndex = 15;
            this.Item_TestSeq.SelectedIndexChanged += new System.EventHandler(this.Item_TestSeq_SelectedIndexChanged);
            this.Item_TestSeq.DragDrop += new System.Windows.Forms.DragEventHandler(this.Item_TestSeq_DragDrop);
            this.Item_TestSeq.DragEnter += new System.Windows.Forms.DragEventHandler(this.Item_TestSeq_DragEnter);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.radLoadFile);
            this.groupBox10.Controls.Add(this.radFTestRef);
            this.groupBox10.Enabled = false;
            this.groupBox10.Location = new System.Drawing.Point(52, 298);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(306, 41);
            this.groupBox10.TabIndex = 5;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = " Default Script";
            this.groupBox10.Visible = false;
            // 
            // radLoadFile
            // 
            this.radLoadFile.Location = new System.Drawing.Point(164, 15);
            this.radLoadFile.Name = "radLoadFile";
            this.radLoadFile.Size = new System.Drawing.Size(102, 20);
            this.radLoadFile.TabIndex = 1;
            this.radLoadFile.Text = "Load from File";
            // 
            // radFTestRef
            // 
            this.radFTestRef.Checked = true;
            this.radFTestRef.Location = new System.Drawing.Point(18, 15);
            this.radFTestRef.Name = "radFTestRef";
            this.radFTestRef.Size = new System.Drawing.Size(182, 20);
            this.radFTestRef.TabIndex = 0;
            this.radFTestRef.TabStop = true;
            this.radFTestRef.Text = "Full Test Script";
            // 
            // radioButton3
            // 
            this.radioButton3.Enabled = false;
            this.radioButton3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton3.Location = new System.Drawing.Point(8, 266);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(386, 30);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.Text = "Edit Script Mode";
            this.radioButton3.Visible = false;
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // tabScriptSelect
            // 
            this.tabScriptSelect.Controls.Add(this.label26);
            this.tabScriptSelect.Controls.Add(this.txtScriptRev);
            this.tabScriptSelect.Controls.Add(this.txtScriptName);
            this.tabScriptSelect.Controls.Add(this.labNumberofStep);
            this.tabScriptSelect.Controls.Add(this.label10);
            this.tabScriptSelect.Controls.Add(this.txtStepName);
            this.tabScriptSelect.Controls.Add(this.tabTestOption);
            this.tabScriptSelect.Controls.Add(this.groupBox5);
            this.tabScriptSelect.Controls.Add(this.groupBox4);
            this.tabScriptSelect.Controls.Add(this.label24);
            this.tabScriptSelect.Location = new System.Drawing.Point(4, 4);
            this.tabScriptSelect.Name = "tabScriptSelect";
            this.tabScriptSelect.Size = new System.Drawing.Size(668, 390);
            this.tabScriptSelect.TabIndex = 1;
            this.tabScriptSelect.Text = "Script Select";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(382, 6);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(49, 12);
            this.label26.TabIndex = 15;
            this.label26.Text = "Revision";
            // 
            // txtScriptRev
            // 
            this.txtScriptRev.Enabled = false;
            this.txtScriptRev.Location = new System.Drawing.Point(437, 3);
            this.txtScriptRev.Name = "txtScriptRev";
            this.txtScriptRev.Size = new System.Drawing.Size(57, 19);
            this.txtScriptRev.TabIndex = 14;
            this.txtScriptRev.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtScriptRev.Leave += new System.EventHandler(this.txtScriptRev_Leave);
            // 
            // txtScriptName
            // 
            this.txtScriptName.Location = new System.Drawing.Point(88, 4);
            this.txtScriptName.Name = "txtScriptName";
            this.txtScriptName.Size = new System.Drawing.Size(104, 19);
            this.txtScriptName.TabIndex = 12;
            this.txtScriptName.Leave += new System.EventHandler(this.txtScriptName_Leave);
            // 
            // labNumberofStep
            // 
            this.labNumberofStep.Location = new System.Drawing.Point(592, 6);
            this.labNumberofStep.Name = "labNumberofStep";
            this.labNumberofStep.Size = new System.Drawing.Size(54, 19);
            this.labNumberofStep.TabIndex = 11;
            this.labNumberofStep.Visible = false;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(18, 6);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(68, 17);
            this.label10.TabIndex = 10;
            this.label10.Text = "Script Name";
            // 
            // txtStepName
            // 
            this.txtStepName.Location = new System.Drawing.Point(264, 4);
            this.txtStepName.Name = "txtStepName";
            this.txtStepName.Size = new System.Drawing.Size(104, 19);
            this.txtStepName.TabIndex = 9;
            this.txtStepName.Leave += new System.EventHandler(this.txtStepName_Leave);
            // 
            // tabTestOption
            // 
            this.tabTestOption.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabTestOption.Controls.Add(this.tabOpt1);
            this.tabTestOption.Controls.Add(this.tabSpec);
            this.tabTestOption.Controls.Add(this.tabOthers1);
            this.tabTestOption.Controls.Add(this.tabOpt3);
            this.tabTestOption.Location = new System.Drawing.Point(380, 34);
            this.tabTestOption.Multiline = true;
            this.tabTestOption.Name = "tabTestOption";
            this.tabTestOption.SelectedIndex = 0;
            this.tabTestOption.Size = new System.Drawing.Size(282, 260);
            this.tabTestOption.TabIndex = 5;
            // 
            // tabOpt1
            // 
            this.tabOpt1.Controls.Add(this.txtTestItem);
            this.tabOpt1.Controls.Add(this.label1);
            this.tabOpt1.Controls.Add(this.textBox1);
            this.tabOpt1.Controls.Add(this.groupBox6);
            this.tabOpt1.Controls.Add(this.groupBox2);
            this.tabOpt1.Location = new System.Drawing.Point(4, 4);
            this.tabOpt1.Name = "tabOpt1";
            this.tabOpt1.Size = new System.Drawing.Size(264, 235);
            this.tabOpt1.TabIndex = 0;
            this.tabOpt1.Text = "Rd/Wr Test Option";
            // 
            // txtTestItem
            // 
            this.txtTestItem.Enabled = false;
            this.txtTestItem.Location = new System.Drawing.Point(8, 2);
            this.txtTestItem.Name = "txtTestItem";
            this.txtTestItem.Size = new System.Drawing.Size(248, 19);
            this.txtTestItem.TabIndex = 4;
            this.txtTestItem.Leave += new System.EventHandler(this.txtTestItem_Leave);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 26);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "Max LBA Address ";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.textBox1.Location = new System.Drawing.Point(134, 22);
            this.textBox1.Name = "textBox1";
            this.textBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.textBox1.Size = new System.Drawing.Size(122, 19);
            this.textBox1.TabIndex = 2;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.labCycMin);
            this.groupBox6.Controls.Add(this.txtCycle);
            this.groupBox6.Controls.Add(this.txtBlock);
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Location = new System.Drawing.Point(6, 178);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(254, 49);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            // 
            // labCycMin
            // 
            this.labCycMin.Location = new System.Drawing.Point(128, 20);
            this.labCycMin.Name = "labCycMin";
            this.labCycMin.Size = new System.Drawing.Size(38, 19);
            this.labCycMin.TabIndex = 9;
            this.labCycMin.Text = "Cycle";
            // 
            // txtCycle
            // 
            this.txtCycle.Location = new System.Drawing.Point(168, 17);
            this.txtCycle.Name = "txtCycle";
            this.txtCycle.Size = new System.Drawing.Size(60, 19);
            this.txtCycle.TabIndex = 1;
            this.txtCycle.Leave += new System.EventHandler(this.txtCycle_Leave);
            this.txtCycle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCycle_KeyPress);
            // 
            // txtBlock
            // 
            this.txtBlock.Location = new System.Drawing.Point(54, 17);
            this.txtBlock.Name = "txtBlock";
            this.txtBlock.Size = new System.Drawing.Size(50, 19);
            this.txtBlock.TabIndex = 0;
            this.txtBlock.Leave += new System.EventHandler(this.txtBlock_Leave);
            this.txtBlock.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBlock_KeyPress);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(14, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 17);
            this.label6.TabIndex = 8;
            this.label6.Text = "Block";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.labTestLBApercent);
            this.groupBox2.Controls.Add(this.checkTestPercentage);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.labTestPercentage);
            this.groupBox2.Controls.Add(this.txtTo);
            this.groupBox2.Controls.Add(this.txtFrom);
            this.groupBox2.Controls.Add(this.trackInMidOut);
            this.groupBox2.Controls.Add(this.trackTestPercentage);
            this.groupBox2.Location = new System.Drawing.Point(6, 44);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(254, 130);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "LBA ";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 10);
            this.label3.TabIndex = 5;
            this.label3.Text = "In Mid Out";
            // 
            // labTestLBApercent
            // 
            this.labTestLBApercent.Location = new System.Drawing.Point(202, 111);
            this.labTestLBApercent.Name = "labTestLBApercent";
            this.labTestLBApercent.Size = new System.Drawing.Size(48, 15);
            this.labTestLBApercent.TabIndex = 9;
            this.labTestLBApercent.Text = "100";
            this.labTestLBApercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkTestPercentage
            // 
            this.checkTestPercentage.Location = new System.Drawing.Point(200, 35);
            this.checkTestPercentage.Name = "checkTestPercentage";
            this.checkTestPercentage.Size = new System.Drawing.Size(86, 15);
            this.checkTestPercentage.TabIndex = 8;
            this.checkTestPercentage.Text = "Enable";
            this.checkTestPercentage.Visible = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(24, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "To";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(22, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(42, 17);
            this.label4.TabIndex = 6;
            this.label4.Text = "From";
            // 
            // labTestPercentage
            // 
            this.labTestPercentage.Location = new System.Drawing.Point(86, 111);
            this.labTestPercentage.Name = "labTestPercentage";
            this.labTestPercentage.Size = new System.Drawing.Size(124, 15);
            this.labTestPercentage.TabIndex = 4;
            this.labTestPercentage.Text = "Test LBA Range (%) :";
            // 
            // txtTo
            // 
            this.txtTo.Location = new System.Drawing.Point(68, 41);
            this.txtTo.Name = "txtTo";
            this.txtTo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtTo.Size = new System.Drawing.Size(160, 19);
            this.txtTo.TabIndex = 1;
            this.txtTo.Leave += new System.EventHandler(this.txtTo_Leave);
            this.txtTo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTo_KeyPress);
            // 
            // txtFrom
            // 
            this.txtFrom.Location = new System.Drawing.Point(68, 17);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtFrom.Size = new System.Drawing.Size(160, 19);
            this.txtFrom.TabIndex = 0;
            this.txtFrom.TextChanged += new System.EventHandler(this.txtFrom_TextChanged);
            this.txtFrom.Leave += new System.EventHandler(this.txtFrom_Leave);
            this.txtFrom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFrom_KeyPress);
            // 
            // trackInMidOut
            // 
            this.trackInMidOut.Location = new System.Drawing.Point(8, 74);
            this.trackInMidOut.Maximum = 2;
            this.trackInMidOut.Name = "trackInMidOut";
            this.trackInMidOut.Size = new System.Drawing.Size(60, 45);
            this.trackInMidOut.TabIndex = 3;
            this.trackInMidOut.ValueChanged += new System.EventHandler(this.trackInMidOut_ValueChanged);
            this.trackInMidOut.Leave += new System.EventHandler(this.trackInMidOut_Leave);
            // 
            // trackTestPercentage
            // 
            this.trackTestPercentage.Location = new System.Drawing.Point(68, 74);
            this.trackTestPercentage.Maximum = 100;
            this.trackTestPercentage.Name = "trackTestPercentage";
            this.trackTestPercentage.Size = new System.Drawing.Size(190, 45);
            this.trackTestPercentage.TabIndex = 2;
            this.trackTestPercentage.TickFrequency = 5;
            this.trackTestPercentage.Value = 10;
            this.trackTestPercentage.ValueChanged += new System.EventHandler(this.trackTestPercentage_ValueChanged);
            this.trackTestPercentage.Leave += new System.EventHandler(this.trackTestPercentage_Leave);
            // 
            // tabSpec
            // 
            this.tabSpec.Controls.Add(this.gbSpec4);
            this.tabSpec.Controls.Add(this.gbSpec3);
            this.tabSpec.Controls.Add(this.gbSpec2);
            this.tabSpec.Controls.Add(this.gbSpec1);
            this.tabSpec.Location = new System.Drawing.Point(4, 4);
            this.tabSpec.Name = "tabSpec";
            this.tabSpec.Size = new System.Drawing.Size(264, 235);
            this.tabSpec.TabIndex = 1;
            this.tabSpec.Text = "Spec";
            // 
            // gbSpec4
            // 
            this.gbSpec4.Controls.Add(this.labSpec4muki);
            this.gbSpec4.Controls.Add(this.txtSpec4Val);
            this.gbSpec4.Controls.Add(this.labSpec4Item);
            this.gbSpec4.Enabled = false;
            this.gbSpec4.Location = new System.Drawing.Point(16, 180);
            this.gbSpec4.Name = "gbSpec4";
            this.gbSpec4.Size = new System.Drawing.Size(242, 39);
            this.gbSpec4.TabIndex = 3;
            this.gbSpec4.TabStop = false;
            this.gbSpec4.Text = "Spec 4";
            this.gbSpec4.Visible = false;
            // 
            // labSpec4muki
            // 
            this.labSpec4muki.Location = new System.Drawing.Point(112, 17);
            this.labSpec4muki.Name = "labSpec4muki";
            this.labSpec4muki.Size = new System.Drawing.Size(38, 20);
            this.labSpec4muki.TabIndex = 2;
            this.labSpec4muki.Text = "<";
            // 
            // txtSpec4Val
            // 
            this.txtSpec4Val.BackColor = System.Drawing.SystemColors.Menu;
            this.txtSpec4Val.Location = new System.Drawing.Point(160, 9);
            this.txtSpec4Val.Name = "txtSpec4Val";
            this.txtSpec4Val.Size = new System.Drawing.Size(68, 19);
            this.txtSpec4Val.TabIndex = 1;
            this.txtSpec4Val.Text = "0";
            this.txtSpec4Val.Leave += new System.EventHandler(this.txtSpec4Val_Leave);
            this.txtSpec4Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSpec1Val_KeyPress);
            // 
            // labSpec4Item
            // 
            this.labSpec4Item.Location = new System.Drawing.Point(18, 15);
            this.labSpec4Item.Name = "labSpec4Item";
            this.labSpec4Item.Size = new System.Drawing.Size(208, 18);
            this.labSpec4Item.TabIndex = 0;
            this.labSpec4Item.Text = "Spec1";
            // 
            // gbSpec3
            // 
            this.gbSpec3.Controls.Add(this.labSpec3muki);
            this.gbSpec3.Controls.Add(this.txtSpec3Val);
            this.gbSpec3.Controls.Add(this.labSpec3Item);
            this.gbSpec3.Enabled = false;
            this.gbSpec3.Location = new System.Drawing.Point(14, 132);
            this.gbSpec3.Name = "gbSpec3";
            this.gbSpec3.Size = new System.Drawing.Size(242, 39);
            this.gbSpec3.TabIndex = 2;
            this.gbSpec3.TabStop = false;
            this.gbSpec3.Text = "Spec 3";
            this.gbSpec3.Visible = false;
            // 
            // labSpec3muki
            // 
            this.labSpec3muki.Location = new System.Drawing.Point(112, 17);
            this.labSpec3muki.Name = "labSpec3muki";
            this.labSpec3muki.Size = new System.Drawing.Size(38, 20);
            this.labSpec3muki.TabIndex = 2;
            this.labSpec3muki.Text = "<";
            // 
            // txtSpec3Val
            // 
            this.txtSpec3Val.BackColor = System.Drawing.SystemColors.Menu;
            this.txtSpec3Val.Location = new System.Drawing.Point(160, 9);
            this.txtSpec3Val.Name = "txtSpec3Val";
            this.txtSpec3Val.Size = new System.Drawing.Size(68, 19);
            this.txtSpec3Val.TabIndex = 1;
            this.txtSpec3Val.Text = "0";
            this.txtSpec3Val.Leave += new System.EventHandler(this.txtSpec3Val_Leave);
            this.txtSpec3Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSpec1Val_KeyPress);
            // 
            // labSpec3Item
            // 
            this.labSpec3Item.Location = new System.Drawing.Point(18, 15);
            this.labSpec3Item.Name = "labSpec3Item";
            this.labSpec3Item.Size = new System.Drawing.Size(208, 18);
            this.labSpec3Item.TabIndex = 0;
            this.labSpec3Item.Text = "Spec1";
            // 
            // gbSpec2
            // 
            this.gbSpec2.Controls.Add(this.labSpec2muki);
            this.gbSpec2.Controls.Add(this.txtSpec2Val);
            this.gbSpec2.Controls.Add(this.labSpec2Item);
            this.gbSpec2.Enabled = false;
            this.gbSpec2.Location = new System.Drawing.Point(11, 78);
            this.gbSpec2.Name = "gbSpec2";
            this.gbSpec2.Size = new System.Drawing.Size(242, 52);
            this.gbSpec2.TabIndex = 1;
            this.gbSpec2.TabStop = false;
            this.gbSpec2.Text = "Spec 2";
            this.gbSpec2.Visible = false;
            // 
            // labSpec2muki
            // 
            this.labSpec2muki.Location = new System.Drawing.Point(116, 28);
            this.labSpec2muki.Name = "labSpec2muki";
            this.labSpec2muki.Size = new System.Drawing.Size(38, 20);
            this.labSpec2muki.TabIndex = 2;
            this.labSpec2muki.Text = "<";
            // 
            // txtSpec2Val
            // 
            this.txtSpec2Val.BackColor = System.Drawing.SystemColors.Menu;
            this.txtSpec2Val.Location = new System.Drawing.Point(162, 26);
            this.txtSpec2Val.Name = "txtSpec2Val";
            this.txtSpec2Val.Size = new System.Drawing.Size(68, 19);
            this.txtSpec2Val.TabIndex = 1;
            this.txtSpec2Val.Text = "0";
            this.txtSpec2Val.Leave += new System.EventHandler(this.txtSpec2Val_Leave);
            this.txtSpec2Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSpec1Val_KeyPress);
            // 
            // labSpec2Item
            // 
            this.labSpec2Item.Location = new System.Drawing.Point(22, 26);
            this.labSpec2Item.Name = "labSpec2Item";
            this.labSpec2Item.Size = new System.Drawing.Size(208, 22);
            this.labSpec2Item.TabIndex = 0;
            this.labSpec2Item.Text = "Spec1";
            // 
            // gbSpec1
            // 
            this.gbSpec1.Controls.Add(this.labSpec1muki);
            this.gbSpec1.Controls.Add(this.txtSpec1Val);
            this.gbSpec1.Controls.Add(this.labSpec1Item);
            this.gbSpec1.Enabled = false;
            this.gbSpec1.Location = new System.Drawing.Point(10, 13);
            this.gbSpec1.Name = "gbSpec1";
            this.gbSpec1.Size = new System.Drawing.Size(242, 59);
            this.gbSpec1.TabIndex = 0;
            this.gbSpec1.TabStop = false;
            this.gbSpec1.Text = "Spec 1";
            this.gbSpec1.Visible = false;
            // 
            // labSpec1muki
            // 
            this.labSpec1muki.Location = new System.Drawing.Point(116, 28);
            this.labSpec1muki.Name = "labSpec1muki";
            this.labSpec1muki.Size = new System.Drawing.Size(38, 20);
            this.labSpec1muki.TabIndex = 2;
            this.labSpec1muki.Text = "<";
            // 
            // txtSpec1Val
            // 
            this.txtSpec1Val.BackColor = System.Drawing.SystemColors.Menu;
            this.txtSpec1Val.Location = new System.Drawing.Point(162, 26);
            this.txtSpec1Val.Name = "txtSpec1Val";
            this.txtSpec1Val.Size = new System.Drawing.Size(68, 19);
            this.txtSpec1Val.TabIndex = 1;
            this.txtSpec1Val.Text = "0";
            this.txtSpec1Val.Leave += new System.EventHandler(this.txtSpec1Val_Leave);
            this.txtSpec1Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSpec1Val_KeyPress);
            // 
            // labSpec1Item
            // 
            this.labSpec1Item.Location = new System.Drawing.Point(22, 26);
            this.labSpec1Item.Name = "labSpec1Item";
            this.labSpec1Item.Size = new System.Drawing.Size(208, 22);
            this.labSpec1Item.TabIndex = 0;
            this.labSpec1Item.Text = "Spec1";
            this.labSpec1Item.Leave += new System.EventHandler(this.labSpec1Item_Leave);
            // 
            // tabOthers1
            // 
            this.tabOthers1.AutoScroll = true;
            this.tabOthers1.Controls.Add(this.gbOpt7);
            this.tabOthers1.Controls.Add(this.gbOpt8);
            this.tabOthers1.Controls.Add(this.gbOpt5);
            this.tabOthers1.Controls.Add(this.gbOpt6);
            this.tabOthers1.Controls.Add(this.gbOpt4);
            this.tabOthers1.Controls.Add(this.gbOpt3);
            this.tabOthers1.Controls.Add(this.gbOpt2);
            this.tabOthers1.Controls.Add(this.gbOpt1);
            this.tabOthers1.Location = new System.Drawing.Point(4, 4);
            this.tabOthers1.Name = "tabOthers1";
            this.tabOthers1.Size = new System.Drawing.Size(274, 235);
            this.tabOthers1.TabIndex = 2;
            this.tabOthers1.Text = "Option";
            // 
            // gbOpt7
            // 
            this.gbOpt7.Controls.Add(this.label23);
            this.gbOpt7.Controls.Add(this.txtOpt7Val);
            this.gbOpt7.Controls.Add(this.labOpt7Item);
            this.gbOpt7.Location = new System.Drawing.Point(11, 336);
            this.gbOpt7.Name = "gbOpt7";
            this.gbOpt7.Size = new System.Drawing.Size(242, 50);
            this.gbOpt7.TabIndex = 13;
            this.gbOpt7.TabStop = false;
            this.gbOpt7.Text = "Opt 7";
            this.gbOpt7.Visible = false;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(116, 22);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(38, 19);
            this.label23.TabIndex = 2;
            this.label23.Text = ":";
            // 
            // txtOpt7Val
            // 
            this.txtOpt7Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt7Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt7Val.Name = "txtOpt7Val";
            this.txtOpt7Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt7Val.TabIndex = 1;
            this.txtOpt7Val.Text = "0";
            this.txtOpt7Val.Leave += new System.EventHandler(this.txtOpt7Val_Leave);
            this.txtOpt7Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt7Item
            // 
            this.labOpt7Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt7Item.Name = "labOpt7Item";
            this.labOpt7Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt7Item.TabIndex = 0;
            this.labOpt7Item.Text = "Opt7";
            this.labOpt7Item.Leave += new System.EventHandler(this.labOpt7Item_Leave);
            // 
            // gbOpt8
            // 
            this.gbOpt8.Controls.Add(this.txtOpt8Val);
            this.gbOpt8.Controls.Add(this.labOpt8Item);
            this.gbOpt8.Location = new System.Drawing.Point(11, 392);
            this.gbOpt8.Name = "gbOpt8";
            this.gbOpt8.Size = new System.Drawing.Size(242, 50);
            this.gbOpt8.TabIndex = 12;
            this.gbOpt8.TabStop = false;
            this.gbOpt8.Text = "Opt 8";
            this.gbOpt8.Visible = false;
            // 
            // txtOpt8Val
            // 
            this.txtOpt8Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt8Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt8Val.Name = "txtOpt8Val";
            this.txtOpt8Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt8Val.TabIndex = 1;
            this.txtOpt8Val.Text = "0";
            this.txtOpt8Val.Leave += new System.EventHandler(this.txtOpt8Val_Leave);
            // 
            // labOpt8Item
            // 
            this.labOpt8Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt8Item.Name = "labOpt8Item";
            this.labOpt8Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt8Item.TabIndex = 0;
            this.labOpt8Item.Text = "Opt8";
            // 
            // gbOpt5
            // 
            this.gbOpt5.Controls.Add(this.label19);
            this.gbOpt5.Controls.Add(this.txtOpt5Val);
            this.gbOpt5.Controls.Add(this.labOpt5Item);
            this.gbOpt5.Location = new System.Drawing.Point(11, 226);
            this.gbOpt5.Name = "gbOpt5";
            this.gbOpt5.Size = new System.Drawing.Size(242, 50);
            this.gbOpt5.TabIndex = 11;
            this.gbOpt5.TabStop = false;
            this.gbOpt5.Text = "Opt 5";
            this.gbOpt5.Visible = false;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(116, 22);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 19);
            this.label19.TabIndex = 2;
            this.label19.Text = ":";
            // 
            // txtOpt5Val
            // 
            this.txtOpt5Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt5Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt5Val.Name = "txtOpt5Val";
            this.txtOpt5Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt5Val.TabIndex = 1;
            this.txtOpt5Val.Text = "0";
            this.txtOpt5Val.Leave += new System.EventHandler(this.txtOpt5Val_Leave);
            this.txtOpt5Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt5Item
            // 
            this.labOpt5Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt5Item.Name = "labOpt5Item";
            this.labOpt5Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt5Item.TabIndex = 0;
            this.labOpt5Item.Text = "Opt5";
            this.labOpt5Item.Leave += new System.EventHandler(this.labOpt5Item_Leave);
            // 
            // gbOpt6
            // 
            this.gbOpt6.Controls.Add(this.label25);
            this.gbOpt6.Controls.Add(this.txtOpt6Val);
            this.gbOpt6.Controls.Add(this.labOpt6Item);
            this.gbOpt6.Location = new System.Drawing.Point(11, 282);
            this.gbOpt6.Name = "gbOpt6";
            this.gbOpt6.Size = new System.Drawing.Size(242, 50);
            this.gbOpt6.TabIndex = 14;
            this.gbOpt6.TabStop = false;
            this.gbOpt6.Text = "Opt 6";
            this.gbOpt6.Visible = false;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(116, 22);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(38, 19);
            this.label25.TabIndex = 2;
            this.label25.Text = ":";
            // 
            // txtOpt6Val
            // 
            this.txtOpt6Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt6Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt6Val.Name = "txtOpt6Val";
            this.txtOpt6Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt6Val.TabIndex = 1;
            this.txtOpt6Val.Text = "0";
            this.txtOpt6Val.Leave += new System.EventHandler(this.txtOpt6Val_Leave);
            this.txtOpt6Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt6Item
            // 
            this.labOpt6Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt6Item.Name = "labOpt6Item";
            this.labOpt6Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt6Item.TabIndex = 0;
            this.labOpt6Item.Text = "Opt6";
            this.labOpt6Item.Leave += new System.EventHandler(this.labOpt6Item_Leave);
            // 
            // gbOpt4
            // 
            this.gbOpt4.Controls.Add(this.label22);
            this.gbOpt4.Controls.Add(this.txtOpt4Val);
            this.gbOpt4.Controls.Add(this.labOpt4Item);
            this.gbOpt4.Location = new System.Drawing.Point(11, 169);
            this.gbOpt4.Name = "gbOpt4";
            this.gbOpt4.Size = new System.Drawing.Size(242, 50);
            this.gbOpt4.TabIndex = 4;
            this.gbOpt4.TabStop = false;
            this.gbOpt4.Text = "Opt 4";
            this.gbOpt4.Visible = false;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(116, 22);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(38, 19);
            this.label22.TabIndex = 2;
            this.label22.Text = ":";
            // 
            // txtOpt4Val
            // 
            this.txtOpt4Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt4Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt4Val.Name = "txtOpt4Val";
            this.txtOpt4Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt4Val.TabIndex = 1;
            this.txtOpt4Val.Text = "0";
            this.txtOpt4Val.Leave += new System.EventHandler(this.txtOpt4Val_Leave);
            this.txtOpt4Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt4Item
            // 
            this.labOpt4Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt4Item.Name = "labOpt4Item";
            this.labOpt4Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt4Item.TabIndex = 0;
            this.labOpt4Item.Text = "Opt4";
            this.labOpt4Item.Leave += new System.EventHandler(this.labOpt4Item_Leave);
            // 
            // gbOpt3
            // 
            this.gbOpt3.Controls.Add(this.label20);
            this.gbOpt3.Controls.Add(this.txtOpt3Val);
            this.gbOpt3.Controls.Add(this.labOpt3Item);
            this.gbOpt3.Location = new System.Drawing.Point(11, 113);
            this.gbOpt3.Name = "gbOpt3";
            this.gbOpt3.Size = new System.Drawing.Size(242, 50);
            this.gbOpt3.TabIndex = 3;
            this.gbOpt3.TabStop = false;
            this.gbOpt3.Text = "Opt 3";
            this.gbOpt3.Visible = false;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(116, 22);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(38, 19);
            this.label20.TabIndex = 2;
            this.label20.Text = ":";
            // 
            // txtOpt3Val
            // 
            this.txtOpt3Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt3Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt3Val.Name = "txtOpt3Val";
            this.txtOpt3Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt3Val.TabIndex = 1;
            this.txtOpt3Val.Text = "0";
            this.txtOpt3Val.Leave += new System.EventHandler(this.txtOpt3Val_Leave);
            this.txtOpt3Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt3Item
            // 
            this.labOpt3Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt3Item.Name = "labOpt3Item";
            this.labOpt3Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt3Item.TabIndex = 0;
            this.labOpt3Item.Text = "Opt3";
            this.labOpt3Item.Leave += new System.EventHandler(this.labOpt3Item_Leave);
            // 
            // gbOpt2
            // 
            this.gbOpt2.Controls.Add(this.label17);
            this.gbOpt2.Controls.Add(this.txtOpt2Val);
            this.gbOpt2.Controls.Add(this.labOpt2Item);
            this.gbOpt2.Location = new System.Drawing.Point(10, 59);
            this.gbOpt2.Name = "gbOpt2";
            this.gbOpt2.Size = new System.Drawing.Size(242, 49);
            this.gbOpt2.TabIndex = 2;
            this.gbOpt2.TabStop = false;
            this.gbOpt2.Text = "Opt 2";
            this.gbOpt2.Visible = false;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(116, 22);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(38, 19);
            this.label17.TabIndex = 2;
            this.label17.Text = ":";
            // 
            // txtOpt2Val
            // 
            this.txtOpt2Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt2Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt2Val.Name = "txtOpt2Val";
            this.txtOpt2Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt2Val.TabIndex = 1;
            this.txtOpt2Val.Text = "0";
            this.txtOpt2Val.Leave += new System.EventHandler(this.txtOpt2Val_Leave);
            this.txtOpt2Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt2Item
            // 
            this.labOpt2Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt2Item.Name = "labOpt2Item";
            this.labOpt2Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt2Item.TabIndex = 0;
            this.labOpt2Item.Text = "Opt2";
            this.labOpt2Item.Leave += new System.EventHandler(this.labOpt2Item_Leave);
            // 
            // gbOpt1
            // 
            this.gbOpt1.Controls.Add(this.label16);
            this.gbOpt1.Controls.Add(this.txtOpt1Val);
            this.gbOpt1.Controls.Add(this.labOpt1Item);
            this.gbOpt1.Location = new System.Drawing.Point(10, 4);
            this.gbOpt1.Name = "gbOpt1";
            this.gbOpt1.Size = new System.Drawing.Size(242, 50);
            this.gbOpt1.TabIndex = 1;
            this.gbOpt1.TabStop = false;
            this.gbOpt1.Text = "Opt 1";
            this.gbOpt1.Visible = false;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(116, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(38, 19);
            this.label16.TabIndex = 2;
            this.label16.Text = ":";
            // 
            // txtOpt1Val
            // 
            this.txtOpt1Val.BackColor = System.Drawing.SystemColors.Window;
            this.txtOpt1Val.Location = new System.Drawing.Point(160, 20);
            this.txtOpt1Val.Name = "txtOpt1Val";
            this.txtOpt1Val.Size = new System.Drawing.Size(68, 19);
            this.txtOpt1Val.TabIndex = 1;
            this.txtOpt1Val.Text = "0";
            this.txtOpt1Val.Leave += new System.EventHandler(this.txtOpt1Val_Leave);
            this.txtOpt1Val.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labOpt1Item
            // 
            this.labOpt1Item.Location = new System.Drawing.Point(22, 20);
            this.labOpt1Item.Name = "labOpt1Item";
            this.labOpt1Item.Size = new System.Drawing.Size(208, 21);
            this.labOpt1Item.TabIndex = 0;
            this.labOpt1Item.Text = "Opt1";
            this.labOpt1Item.Leave += new System.EventHandler(this.labOpt1Item_Leave);
            // 
            // tabOpt3
            // 
            this.tabOpt3.Controls.Add(this.gbErrLimit);
            this.tabOpt3.Location = new System.Drawing.Point(4, 4);
            this.tabOpt3.Name = "tabOpt3";
            this.tabOpt3.Size = new System.Drawing.Size(264, 235);
            this.tabOpt3.TabIndex = 3;
            this.tabOpt3.Text = "Option2";
            // 
            // gbErrLimit
            // 
            this.gbErrLimit.Controls.Add(this.label21);
            this.gbErrLimit.Controls.Add(this.txtErrLimitVal);
            this.gbErrLimit.Controls.Add(this.labErrLimitItem);
            this.gbErrLimit.Location = new System.Drawing.Point(11, 4);
            this.gbErrLimit.Name = "gbErrLimit";
            this.gbErrLimit.Size = new System.Drawing.Size(242, 50);
            this.gbErrLimit.TabIndex = 2;
            this.gbErrLimit.TabStop = false;
            this.gbErrLimit.Text = "ErrorLimit";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(116, 22);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(38, 19);
            this.label21.TabIndex = 2;
            this.label21.Text = ":";
            // 
            // txtErrLimitVal
            // 
            this.txtErrLimitVal.BackColor = System.Drawing.SystemColors.Window;
            this.txtErrLimitVal.Enabled = false;
            this.txtErrLimitVal.Location = new System.Drawing.Point(160, 20);
            this.txtErrLimitVal.Name = "txtErrLimitVal";
            this.txtErrLimitVal.Size = new System.Drawing.Size(68, 19);
            this.txtErrLimitVal.TabIndex = 1;
            this.txtErrLimitVal.Text = "1";
            this.txtErrLimitVal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtErrLimitVal.Leave += new System.EventHandler(this.txtErrLimitVal_Leave);
            this.txtErrLimitVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOpt1Val_KeyPress);
            // 
            // labErrLimitItem
            // 
            this.labErrLimitItem.Location = new System.Drawing.Point(22, 20);
            this.labErrLimitItem.Name = "labErrLimitItem";
            this.labErrLimitItem.Size = new System.Drawing.Size(208, 21);
            this.labErrLimitItem.TabIndex = 0;
            this.labErrLimitItem.Text = "ErrorLimit";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkSubTestItem);
            this.groupBox5.Controls.Add(this.splitter1);
            this.groupBox5.Controls.Add(this.chkTestItem);
            this.groupBox5.Controls.Add(this.radMainTestItemListFoucusedFlag);
            this.groupBox5.Location = new System.Drawing.Point(16, 28);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(352, 358);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            // 
            // chkSubTestItem
            // 
            this.chkSubTestItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkSubTestItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.chkSubTestItem.HorizontalScrollbar = true;
            this.chkSubTestItem.Items.AddRange(new object[] {
            "Write Buffer/Read Buffer Compare",
            "Head Characteristics",
            "SMART Check",
            "Error History Check",
            "Servo Check",
            ""});
            this.chkSubTestItem.Location = new System.Drawing.Point(199, 15);
            this.chkSubTestItem.Name = "chkSubTestItem";
            this.chkSubTestItem.Size = new System.Drawing.Size(150, 340);
            this.chkSubTestItem.TabIndex = 2;
            this.chkSubTestItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkSubTestItem_MouseUp);
            this.chkSubTestItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkSubTestItem_MouseDown);
            this.chkSubTestItem.SelectedValueChanged += new System.EventHandler(this.chkSubTestItem_SelectedValueChanged);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(196, 15);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 340);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // chkTestItem
            // 
            this.chkTestItem.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkTestItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.chkTestItem.HorizontalScrollbar = true;
            this.chkTestItem.Items.AddRange(new object[] {
            "Function Check",
            "Sequential R",
            "Random Read",
            "SMART Self "});
            this.chkTestItem.Location = new System.Drawing.Point(3, 15);
            this.chkTestItem.Name = "chkTestItem";
            this.chkTestItem.Size = new System.Drawing.Size(193, 340);
            this.chkTestItem.TabIndex = 0;
            this.chkTestItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkTestItem_MouseUp);
            this.chkTestItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkTestItem_MouseDown);
            // 
            // radMainTestItemListFoucusedFlag
            // 
            this.radMainTestItemListFoucusedFlag.Checked = true;
            this.radMainTestItemListFoucusedFlag.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.radMainTestItemListFoucusedFlag.Location = new System.Drawing.Point(108, 320);
            this.radMainTestItemListFoucusedFlag.Name = "radMainTestItemListFoucusedFlag";
            this.radMainTestItemListFoucusedFlag.Size = new System.Drawing.Size(62, 20);
            this.radMainTestItemListFoucusedFlag.TabIndex = 4;
            this.radMainTestItemListFoucusedFlag.Text = "checkBox1";
            this.radMainTestItemListFoucusedFlag.ThreeState = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmbLabelNo);
            this.groupBox4.Controls.Add(this.butDelTestItem);
            this.groupBox4.Controls.Add(this.cmbTestItemName);
            this.groupBox4.Controls.Add(this.butAddTestItem);
            this.groupBox4.Location = new System.Drawing.Point(374, 301);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(290, 78);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = " [ Add and Delete items]";
            // 
            // cmbLabelNo
            // 
            this.cmbLabelNo.Location = new System.Drawing.Point(242, 22);
            this.cmbLabelNo.Name = "cmbLabelNo";
            this.cmbLabelNo.Size = new System.Drawing.Size(46, 20);
            this.cmbLabelNo.Sorted = true;
            this.cmbLabelNo.TabIndex = 4;
            this.cmbLabelNo.Visible = false;
            // 
            // butDelTestItem
            // 
            this.butDelTestItem.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butDelTestItem.Location = new System.Drawing.Point(8, 46);
            this.butDelTestItem.Name = "butDelTestItem";
            this.butDelTestItem.Size = new System.Drawing.Size(66, 23);
            this.butDelTestItem.TabIndex = 3;
            this.butDelTestItem.Text = "Delete";
            this.butDelTestItem.Click += new System.EventHandler(this.butDelTestItem_Click);
            // 
            // cmbTestItemName
            // 
            this.cmbTestItemName.Location = new System.Drawing.Point(74, 22);
            this.cmbTestItemName.Name = "cmbTestItemName";
            this.cmbTestItemName.Size = new System.Drawing.Size(168, 20);
            this.cmbTestItemName.TabIndex = 1;
            this.cmbTestItemName.TextChanged += new System.EventHandler(this.cmbTestItemName_TextChanged);
            // 
            // butAddTestItem
            // 
            this.butAddTestItem.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butAddTestItem.Location = new System.Drawing.Point(8, 22);
            this.butAddTestItem.Name = "butAddTestItem";
            this.butAddTestItem.Size = new System.Drawing.Size(66, 24);
            this.butAddTestItem.TabIndex = 0;
            this.butAddTestItem.Text = "Add ";
            this.butAddTestItem.Click += new System.EventHandler(this.butAddTestItem_Click);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(194, 6);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(76, 17);
            this.label24.TabIndex = 13;
            this.label24.Text = "for Display";
            // 
            // btnSaveAndClose
            // 
            this.btnSaveAndClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSaveAndClose.Location = new System.Drawing.Point(250, 466);
            this.btnSaveAndClose.Name = "btnSaveAndClose";
            this.btnSaveAndClose.Size = new System.Drawing.Size(100, 26);
            this.btnSaveAndClose.TabIndex = 1;
            this.btnSaveAndClose.Text = "Apply";
            this.btnSaveAndClose.Click += new System.EventHandler(this.btnSaveAndClose_Click);
            // 
            // button5
            // 
            this.button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button5.ForeColor = System.Drawing.SystemColors.Control;
            this.button5.Location = new System.Drawing.Point(671, 461);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(8, 8);
            this.button5.TabIndex = 2;
            this.button5.TabStop = false;
            this.button5.Text = "Cancel";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txtModelName);
            this.groupBox7.Controls.Add(this.label8);
            this.groupBox7.Controls.Add(this.txtSN);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.txtMaxLBAAddress);
            this.groupBox7.Controls.Add(this.label2);
            this.groupBox7.Enabled = false;
            this.groupBox7.Location = new System.Drawing.Point(72, 2);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(608, 52);
            this.groupBox7.TabIndex = 3;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "HDD Information";
            this.groupBox7.Visible = false;
            // 
            // txtModelName
            // 
            this.txtModelName.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txtModelName.Location = new System.Drawing.Point(60, 24);
            this.txtModelName.Name = "txtModelName";
            this.txtModelName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtModelName.Size = new System.Drawing.Size(148, 19);
            this.txtModelName.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(10, 26);
            this.label8.Name = "label8";
            this.label8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label8.Size = new System.Drawing.Size(46, 15);
            this.label8.TabIndex = 8;
            this.label8.Text = "Model";
            // 
            // txtSN
            // 
            this.txtSN.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txtSN.Location = new System.Drawing.Point(252, 22);
            this.txtSN.Name = "txtSN";
            this.txtSN.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtSN.Size = new System.Drawing.Size(100, 19);
            this.txtSN.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(216, 28);
            this.label7.Name = "label7";
            this.label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label7.Size = new System.Drawing.Size(30, 15);
            this.label7.TabIndex = 6;
            this.label7.Text = "S/N";
            // 
            // txtMaxLBAAddress
            // 
            this.txtMaxLBAAddress.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txtMaxLBAAddress.Location = new System.Drawing.Point(470, 24);
            this.txtMaxLBAAddress.Name = "txtMaxLBAAddress";
            this.txtMaxLBAAddress.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtMaxLBAAddress.Size = new System.Drawing.Size(122, 19);
            this.txtMaxLBAAddress.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(368, 26);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(100, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "Max LBA Address ";
            // 
            // chckSavetoAll
            // 
            this.chckSavetoAll.Checked = true;
            this.chckSavetoAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chckSavetoAll.Enabled = false;
            this.chckSavetoAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chckSavetoAll.Location = new System.Drawing.Point(24, 468);
            this.chckSavetoAll.Name = "chckSavetoAll";
            this.chckSavetoAll.Size = new System.Drawing.Size(184, 20);
            this.chckSavetoAll.TabIndex = 5;
            this.chckSavetoAll.Text = "Update to All Ports";
            this.chckSavetoAll.Visible = false;
            this.chckSavetoAll.CheckedChanged += new System.EventHandler(this.chckSavetoAll_CheckedChanged);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDown1.Location = new System.Drawing.Point(10, 13);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(62, 39);
            this.numericUpDown1.TabIndex = 6;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDown1.Visible = false;
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label9
            // 
            this.label9.Enabled = false;
            this.label9.Location = new System.Drawing.Point(14, 2);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Port No";
            this.label9.Visible = false;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileName = "doc1";
            // 
            // btnScriptSave
            // 
            this.btnScriptSave.Enabled = false;
            this.btnScriptSave.Location = new System.Drawing.Point(373, 468);
            this.btnScriptSave.Name = "btnScriptSave";
            this.btnScriptSave.Size = new System.Drawing.Size(99, 23);
            this.btnScriptSave.TabIndex = 8;
            this.btnScriptSave.Text = "Save Script";
            this.btnScriptSave.UseVisualStyleBackColor = true;
            this.btnScriptSave.Visible = false;
            this.btnScriptSave.Click += new System.EventHandler(this.btnScriptSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(478, 468);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmSetTestCond
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(721, 546);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnScriptSave);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.chckSavetoAll);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.btnSaveAndClose);
            this.Controls.Add(this.tabControl1);
            this.Name = "frmSetTestCond";
            this.Text = "Set Test Condition";
            this.Load += new System.EventHandler(this.frmSetTestCond_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSetTestCond_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabTestMode.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.tabScriptSelect.ResumeLayout(false);
            this.tabScriptSelect.PerformLayout();
            this.tabTestOption.ResumeLayout(false);
            this.tabOpt1.ResumeLayout(false);
            this.tabOpt1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackInMidOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackTestPercentage)).EndInit();
            this.tabSpec.ResumeLayout(false);
            this.gbSpec4.ResumeLayout(false);
            this.gbSpec4.PerformLayout();
            this.gbSpec3.ResumeLayout(false);
            this.gbSpec3.PerformLayout();
            this.gbSpec2.ResumeLayout(false);
            this.gbSpec2.PerformLayout();
            this.gbSpec1.ResumeLayout(false);
            this.gbSpec1.PerformLayout();
            this.tabOthers1.ResumeLayout(false);
            this.gbOpt7.ResumeLayout(false);
            this.gbOpt7.PerformLayout();
            this.gbOpt8.ResumeLayout(false);
            this.gbOpt8.PerformLayout();
            this.gbOpt5.ResumeLayout(false);
            this.gbOpt5.PerformLayout();
            this.gbOpt6.ResumeLayout(false);
            this.gbOpt6.PerformLayout();
            this.gbOpt4.ResumeLayout(false);
            this.gbOpt4.PerformLayout();
            this.gbOpt3.ResumeLayout(false);
            this.gbOpt3.PerformLayout();
            this.gbOpt2.ResumeLayout(false);
            this.gbOpt2.PerformLayout();
            this.gbOpt1.ResumeLayout(false);
            this.gbOpt1.PerformLayout();
            this.tabOpt3.ResumeLayout(false);
            this.gbErrLimit.ResumeLayout(false);
            this.gbErrLimit.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Initialize

        /// <summary>
        /// Reads two switches from the Script Setting ini section, passing FALSE as the default.
        /// The text is upper-cased and compared with FALSE, so only false in any casing turns a
        /// switch off; any other text, an empty one included, turns it on. A null result leaves the
        /// field at its previous value.
        /// </summary>
        private void LoadIniFile()
        {
            IniFile ini = new IniFile();
            string sRootPath = Application.StartupPath;
            string strSection;
            string strKey;
            string val;

            strSection = "Script Setting";
            strKey = "Script Lock";
            val = ini.ReadIniFileWithAPI(strSection, strKey, "FALSE");
            if ( val != null)
            {
               val= val.ToUpper();
                if (val == "FALSE")
                {
                    blScriptLocked = false;
                }
                else   //*true
                {
                    blScriptLocked = true;
                }
            }

            strSection = "Script Setting";
            strKey = "Show External Sequence Only";
            val = ini.ReadIniFileWithAPI(strSection, strKey, "FALSE");
            if (val != null)
            {
                val = val.ToUpper();
                if (val == "FALSE")
                {
                    blExternalSeqOnly = false;
                }
                else   //*true
                {
                    blExternalSeqOnly = true;
                }
            }

        }

        /// <summary>
        /// LoadIniFile runs first because blExternalSeqOnly decides what goes into the sequence
        /// list. The list then takes DefTest's built-in names, followed by the header display name
        /// of each readable .sct file. Files that fail to deserialize are offered for deletion. The
        /// command combo is filled from SeqCmd.BIN, and the initial selection comes from DefTest
        /// unless external-only mode finds no stored script.
        /// </summary>
        private void frmSetTestCond_Load(object sender, System.EventArgs e)
        {

            LoadIniFile();

            chkSubTestItem.Items.Clear();
            chkTestItem.Items.Clear();
            // Minimum is set before Value so that the assignment stays in range. Setting Value can
            // raise numericUpDown1_ValueChanged, which sets portNo back to Value minus one, the
            // same number.
            numericUpDown1.Minimum = 1;
            numericUpDown1.Maximum = Form1.pMaxPortNumber;
            numericUpDown1.Value = portNo + 1;
            label_Comment.Text = "Please click the \"Scan Drive\" button again \r\n";
            label_Comment.Text += "                                     after you click the \"Apply\" button.";
            Item_TestSeq.Items.Clear();
            // Item_TestSeq_SelectedIndexChanged and SaveAndClose pass the list index straight to
            // DefTest, so the built-in names must keep the first positions.
            if (!blExternalSeqOnly)
            {
                foreach (string Listitem in DefTest.GetStructureList())
                {
                    Item_TestSeq.Items.Add(Listitem);
                }
            }

            {
                IniFile iniFile = new IniFile();
                // Full path of the script chosen by an earlier Apply; SaveAndClose writes this
                // key.
                string selectedFile = iniFile.ReadIniFileWithAPI("Folder", "Test Script File", "");
                int selectNO = FILE_NOT_FOUND;
                FileWriteRead filemanager = new FileWriteRead();
                TestConditionStruct[] testConditionStructs;

                ArrayList deleteScriptList = new ArrayList();

                // One confirmation text for all files that fail to load; it embeds
                // Form1.pProgramREV.
                String message = "";
                message += "The script file which cannot be used with VelviBex version " + Form1.pProgramREV.ToString() + " is installed.\r\n";
                message += "The old script file is deleted.\r\n";
                message += "Are you sure?";
                    // Scripts live in the sct folder under the start-up path; the folder is
                    // created when missing so that GetFiles below does not throw.
                    string scriptFolder = Application.StartupPath + "\\sct\\";
                    if (!Directory.Exists(scriptFolder))
                    {
                        Directory.CreateDirectory(scriptFolder);
                    }
                    string[] matchingFiles = Directory.GetFiles(scriptFolder, "*.sct");

                    foreach (string fileName in matchingFiles)
                    {
                        try
                        {
                        // A file counts as unusable when deserialization fails or its content is
                        // not a TestConditionStruct array; both cases queue it for deletion. Only
                        // the display name of entry 0 is used for the list.
                        testConditionStructs = (TestConditionStruct[])filemanager.FileLoad(fileName);
                            // In external-only mode these two scripts are skipped before the
                            // selection check, so neither can become the initial selection.
                            if (blExternalSeqOnly)
                            {
                                if (testConditionStructs[0].ItemNameForDisplay == "Firmware Update" ||
                                    testConditionStructs[0].ItemNameForDisplay == "STD SEQ + WRITE ABORT DETECTION")
                                {
                                    continue;
                                }
                            }
                            Item_TestSeq.Items.Add(testConditionStructs[0].ItemNameForDisplay);
                            if (fileName == selectedFile)
                            {
                                // Count is read after the Add, so this is the 1-based list
                                // position. Example: with three built-in names and the stored file
                                // being the second script loaded, Count is 5 while the item's
                                // index is 4; DefTest.GetSelectedIndex receives the 5.
                                selectNO = Item_TestSeq.Items.Count;
                            }
                        }
                        catch (SerializationException)
                        {
                            deleteScriptList.Add(fileName);
                        }
                        catch (InvalidCastException)
                        {
                            deleteScriptList.Add(fileName);
                        }

                    }
                // Deletion needs an explicit Yes. On No the files stay and are reported again on
                // the next load. Failed files never reach the list, so the list is the same either
                // way.
                if (deleteScriptList.Count > 0)
                {
                    if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show(message, "Script Deleted",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1))
                    {
                        foreach (string fileName in deleteScriptList)
                        {
                            if (File.Exists(fileName))
                            {
                                File.Delete(fileName);
                            }

                        }
                    }
                }


                // Cleared because GetTestSeqCommand in mode 1 appends one entry for each command
                // block.
                cmbTestItemName.Items.Clear();

                GetTestSeqCommand(1, "");
                // In external-only mode with no stored script, nothing is selected, and Apply
                // stays inert until the user picks an entry (btnSaveAndClose_Click returns on
                // index -1). Otherwise DefTest maps the mode and position to an index, and setting
                // it raises Item_TestSeq_SelectedIndexChanged, which loads that structure into
                // every port.
                if (blExternalSeqOnly && selectNO == FILE_NOT_FOUND)
                {
                    Item_TestSeq.SelectedIndex = -1;
                }
                else
                {
                    Item_TestSeq.SelectedIndex = DefTest.GetSelectedIndex(Form1.bMode, selectNO);
                }
                btnSaveAndClose.Enabled = RunningFlag;
           }

        }

        /// <summary>
        /// Unzips SeqCmd.BIN into a temporary text file and parses it line by line. Mode 1 adds
        /// every command name to cmbTestItemName; mode 2 stops at the first block whose normalised
        /// name equals SerchString. The struct returned is the block held when reading stops: the
        /// matched block in mode 2, otherwise the last block in the file. When the file is missing
        /// or unzipping does not return 0, only the empty arrays from Reset come back.
        /// </summary>
        private TestSeqCommandStruct GetTestSeqCommand(byte Mode1AddListBox_2Serch, string SerchString)
        {
            TestSeqCommandStruct TestSeqCommand = new TestSeqCommandStruct();

            string commandFile = Application.StartupPath + "\\SeqCmd.BIN";
            // GetTempFileName creates an empty file and returns its path. UnZipFile receives the
            // path by reference and may change it, and the file is deleted after parsing.
            string tempFilePath = Path.GetTempFileName();

            TestSeqCommand.Reset();

            if (File.Exists(commandFile))
            {
                GZLibClass gzip = new GZLibClass();
                if (gzip.UnZipFile(commandFile, ref tempFilePath, true) == 0)
                {
                    StreamReader tempFileStream;
                    tempFileStream = File.OpenText(tempFilePath);
                    string textdata;
                    string BaseSeqitemName = "";
                    string[] textArray;
                    int specNo = 0;
                    int optNo = 0;
                    bool escape = false;
                    StringSeikika ss = new StringSeikika();
                    // Tabs are removed from the search text so that it compares with names whose
                    // tabs were removed as they were read.
                    SerchString = ss.RemoveTab(SerchString);

                    // Each line is split on both comma and colon, so a name containing either
                    // character is cut there. Only the first field, trimmed and stripped of tabs,
                    // decides the line type, and it must be longer than one character, so a bare S
                    // or O line is ignored.
                    while (!escape && tempFileStream.Peek() != -1)
                    {
                        textdata = tempFileStream.ReadLine();
                        textArray = textdata.Split(',', ':');
                        textdata = ss.RemoveTab(textArray[0].ToString().TrimStart());
                        Console.WriteLine("[" + textdata + "]");
                        if (textdata.Length > 1)
                        {
                            switch (textdata.Substring(0, 1))
                            {
                                // A star line starts a new block. In mode 2 the previous block is
                                // checked first; on a match, escape is set and the inner break
                                // leaves the switch before Reset, so the matched block's rows
                                // survive and the while loop ends. Example: a search for Read Test
                                // stops at the star line that follows the Read Test block.
                                case "*"://命令名
                                    if (Mode1AddListBox_2Serch == 2)
                                    {
                                        if (ss.Seikika(BaseSeqitemName) == ss.Seikika(SerchString))
                                        {
                                            escape = true;
                                            break;
                                        }
                                    }
                                    // Reset clears the row arrays, so spec and option rows belong
                                    // to the block after the latest star line.
                                    TestSeqCommand.Reset();
                                    // The name is the first field without its star; for example,
                                    // *Read Test gives Read Test.
                                    TestSeqCommand.itemName = textArray[0].ToString().Substring(1).Trim();
                                    BaseSeqitemName = TestSeqCommand.itemName;
                                    if (Mode1AddListBox_2Serch == 1)
                                    {
                                        cmbTestItemName.Items.Add(BaseSeqitemName);
                                    }
                                    specNo = 0;
                                    optNo = 0;
                                    break;
                                // Display name line; the text after the dollar sign becomes
                                // itemNameForDisp.
                                case "$"://text name
                                    TestSeqCommand.itemNameForDisp = textArray[0].ToString().Substring(1).Trim();
                                    break;
                                // Spec row such as Spec1,Temp,<,55: field 1 is the name, field 2
                                // the Kugiri string and field 3 the value, giving Temp, < and 55.
                                // Lines with at most two fields are skipped, and the bound check
                                // drops rows beyond the fourth.
                                case "S":
                                    if (textArray.GetUpperBound(0) <= 1)
                                    {
                                        break;
                                    }
                                    if (TestSeqCommand.SpecItemName.GetUpperBound(0) >= specNo)
                                    {
                                        TestSeqCommand.SpecItemName[specNo] = textArray[1].ToString();
                                        TestSeqCommand.SpecKugiri[specNo] = textArray[2].ToString();
                                        TestSeqCommand.SpecValue[specNo] = Convert.ToDouble(textArray[3]);
                                        specNo = specNo + 1;
                                    }
                                    break;
                                // Option row, read like a spec row but with up to eight slots; an
                                // empty value field is stored as 0.
                                case "O":
                                    if (textArray.GetUpperBound(0) <= 1)
                                    {
                                        break;
                                    }
                                    if (TestSeqCommand.OptItemName.GetUpperBound(0) >= optNo)
                                    {
                                        TestSeqCommand.OptItemName[optNo] = textArray[1].ToString();
                                        TestSeqCommand.OptKugiri[optNo] = textArray[2].ToString();
                                        if (textArray[3] == "")
                                        {
                                            TestSeqCommand.OptValue[optNo] = 0;
                                        }
                                        else
                                        {
                                            TestSeqCommand.OptValue[optNo] = Convert.ToDouble(textArray[3]);
                                        }
                                        optNo = optNo + 1;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // The reader is closed before the delete, because Windows refuses to delete a
                    // file that is still open.
                    tempFileStream.Close();
                    File.Delete(tempFilePath);
                }
            }
            // Only an empty display name is replaced by the command name; a null one is returned
            // as is.
            if (TestSeqCommand.itemNameForDisp == "")
            {
                TestSeqCommand.itemNameForDisp = TestSeqCommand.itemName;
            }
            return TestSeqCommand;
        }
        #endregion

        #region updatefunction
        /// <summary>
        /// Runs on every tab change. The working sequence is replaced only in edit mode and only
        /// when moving to the Script Select tab (index 1): either with DefTest's structure 0 for
        /// every port, or with a file picked in ScriptLoad. A cancelled or failed pick switches
        /// back to tab 0, which raises this handler again for index 0, where only UpdateDisp runs.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (radioButton3.Checked)
            {
                if (tabControl1.SelectedIndex == 1)
                {
                    if (radFTestRef.Checked)
                    {
                        radioButton3.Checked = true;
                        ReSetTestConditionLocal(DefTest.GetTestStructure(0));
                    }
                    else
                    {
                        // ScriptLoad returns 1 when the dialog is cancelled or the file does not
                        // exist, and 0 otherwise.
                        int retval = ScriptLoad();
                        if (retval > 0)
                        {
                            tabControl1.SelectedIndex = 0;
                        }
                    }
                    // UpdateDisp below refills txtStepName from the header entry of the port's
                    // array, replacing this text whenever that array is not empty.
                    txtStepName.Text = "Test Script 1";
                }
            }
            UpdateDisp();
        }

        /// <summary>
        /// Redraws the main item list for portNo and the drive fields. The focus flag is reset to
        /// Indeterminate, so Add and Delete insert or remove nothing until one of the lists is
        /// clicked again. Max LBA is shown only when a serial number is present; a port with an
        /// empty serial gets a blank Max LBA box.
        /// </summary>
        private void UpdateDisp()
        {
            radMainTestItemListFoucusedFlag.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            DispTestCondition(ListTestCondLocal);
				txtSN.Text = Hddinfo[portNo].SerialNo;
			txtModelName.Text = Hddinfo[portNo].ModelName;

            if (txtSN.Text == "" || txtSN.Text == null)
            {
                txtMaxLBAAddress.Text = "";
            }
            else
            {
                txtMaxLBAAddress.Text = Hddinfo[portNo].MaxLBA.ToString();
            }
        }
        #endregion

        #region addbutton

        /// <summary>
        /// Disables the Add button and shows the wait cursor while AddTestItem runs, which reads
        /// and unzips the command file.
        /// </summary>
        private void butAddTestItem_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            butAddTestItem.Enabled = false;
            AddTestItem();
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            butAddTestItem.Enabled = true;
        }

        /// <summary>
        /// Builds the entry to insert for the command named in cmbTestItemName. The name fields set
        /// first are overwritten by the block that GetTestSeqCommand returns in mode 2, together
        /// with four specs and eight options. TestCondition.KugiriMoji2Byte turns the spec Kugiri
        /// strings into stored bytes. Mode 2 returns the last block when no name matches, so an
        /// unknown name yields the file's last command.
        /// </summary>
        private TestConditionStruct SetAddingTestCond()
        {
            TestConditionStruct AddTstCond = new TestConditionStruct();

            AddTstCond.ItemName = cmbTestItemName.Text;
            AddTstCond.ItemNameForDisplay = AddTstCond.ItemName;
            AddTstCond.ExecuFlag = true;

            TestSeqCommandStruct ttt = new TestSeqCommandStruct();
            ttt = GetTestSeqCommand(2, cmbTestItemName.Text);

            AddTstCond.ItemName = ttt.itemName;
            AddTstCond.ItemNameForDisplay = ttt.itemNameForDisp;
            AddTstCond.Spec1 = ttt.SpecValue[0];
            AddTstCond.Spec2 = ttt.SpecValue[1];
            AddTstCond.Spec3 = ttt.SpecValue[2];
            AddTstCond.Spec4 = ttt.SpecValue[3];
            AddTstCond.SpecString1 = ttt.SpecItemName[0];
            AddTstCond.SpecString2 = ttt.SpecItemName[1];
            AddTstCond.SpecString3 = ttt.SpecItemName[2];
            AddTstCond.SpecString4 = ttt.SpecItemName[3];

            TestCondition TestConditionLocal = new TestCondition();

            AddTstCond.SpecDef1 = TestConditionLocal.KugiriMoji2Byte(ttt.SpecKugiri[0]);
            AddTstCond.SpecDef2 = TestConditionLocal.KugiriMoji2Byte(ttt.SpecKugiri[1]);
            AddTstCond.SpecDef3 = TestConditionLocal.KugiriMoji2Byte(ttt.SpecKugiri[2]);
            AddTstCond.SpecDef4 = TestConditionLocal.KugiriMoji2Byte(ttt.SpecKugiri[3]);
            AddTstCond.TestOption1 = ttt.OptValue[0];
            AddTstCond.TestOption2 = ttt.OptValue[1];
            AddTstCond.TestOption3 = ttt.OptValue[2];
            AddTstCond.TestOption4 = ttt.OptValue[3];
            AddTstCond.TestOption5 = ttt.OptValue[4];
            AddTstCond.TestOption6 = ttt.OptValue[5];
            AddTstCond.TestOption7 = ttt.OptValue[6];
            AddTstCond.TestOption8 = ttt.OptValue[7];
            AddTstCond.TestOption1string = ttt.OptItemName[0];
            AddTstCond.TestOption2string = ttt.OptItemName[1];
            AddTstCond.TestOption3string = ttt.OptItemName[2];
            AddTstCond.TestOption4string = ttt.OptItemName[3];
            AddTstCond.TestOption5string = ttt.OptItemName[4];
            AddTstCond.TestOption6string = ttt.OptItemName[5];
            AddTstCond.TestOption7string = ttt.OptItemName[6];
            AddTstCond.TestOption8string = ttt.OptItemName[7];


            return AddTstCond;
        }

        /// <summary>
        /// Inserts a new entry for the selected command. A main-list row must be selected, because
        /// its array index is the insertion point; the new entry goes in front of that row. LABEL,
        /// GOTO and LOOP take a label number from cmbLabelNo into Spec1. The focus flag picks the
        /// target: Checked inserts into the main array, Unchecked into the selected sub item's
        /// group, and Indeterminate inserts nothing.
        /// </summary>
        private void AddTestItem()
        {
            if (cmbTestItemName.Text == "")
            {
                MessageBox.Show("Please Select Test Item!.");
                return;
            }

            if (chkTestItem.SelectedItems.Count == 0)
            {
                return;
            }
            int itemNo;
            // With firstfindFlag true, this returns the Number of the first entry whose row number
            // and display name match the selected row.
            itemNo = GetTestItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkTestItem.SelectedItem.ToString(), true);
            int retuchki;
            // Row index kept so that the same row can be reselected after the list is rebuilt.
            retuchki = chkTestItem.SelectedIndex;
            if (itemNo < 0)
            {
                return;
            }

            TestConditionStruct AddTstCond = new TestConditionStruct();
            AddTstCond = SetAddingTestCond();

            // Label numbers come from GetNextLabelNo, so a new label gets the smallest unused
            // number; the display name becomes Label followed by that number.
            if (cmbTestItemName.Text.ToUpper() == "LABEL")
            {
                AddTstCond.Spec1 = Convert.ToDouble(cmbLabelNo.Text);
                AddTstCond.ItemNameForDisplay = "Label" + cmbLabelNo.Text;
            }
            else if (cmbTestItemName.Text.ToUpper() == "GOTO")
            {
                // A jump must name a label. GetItemNoFromLabelNo returns 0 when no LABEL before
                // END carries that number; index 0 is the header and never a label.
                if (cmbLabelNo.Text == null || cmbLabelNo.Text == "")
                {
                    MessageBox.Show("Label No Invalid!.");
                    return;
                }
                int No;                 // LabelNo を ItemNoに変換
                No = GetItemNoFromLabelNo(Convert.ToInt32(cmbLabelNo.Text));
                if (No == 0)
                {
                    MessageBox.Show("Label No Not Found!.");
                    return;
                }
                AddTstCond.Spec1 = Convert.ToDouble(cmbLabelNo.Text);
                AddTstCond.ItemNameForDisplay = "Goto : label" + cmbLabelNo.Text;
            }
            else if (cmbTestItemName.Text.ToUpper() == "LOOP")
            {

                if (cmbLabelNo.Text == null || cmbLabelNo.Text == "")
                {
                    MessageBox.Show("Label No Invalid!.");
                    return;
                }
                int No;                 // LabelNo を ItemNoに変換
                No = GetItemNoFromLabelNo(Convert.ToInt32(cmbLabelNo.Text));
                if (No == 0)
                {
                    MessageBox.Show("Label No Not Found!.");
                    return;
                }
                // A loop may only jump backwards: the label's index must be below the insertion
                // index. Example: a label at index 3 allows a loop inserted at index 6 but refuses
                // one at index 3 or 2. Loops also get TestOption1 set to 1.
                if (No >= itemNo)
                {
                    MessageBox.Show("Can not jump to the further step!.");
                    return;
                }
                AddTstCond.Spec1 = Convert.ToDouble(cmbLabelNo.Text);
                AddTstCond.ItemNameForDisplay = "Loop : label" + cmbLabelNo.Text;
                AddTstCond.TestOption1 = 1;
            }



            // Checked means the main list was clicked last (chkTestItem_MouseDown).
            if (radMainTestItemListFoucusedFlag.CheckState == CheckState.Checked)
            {
                // The static overload rebuilds the array one entry longer and renumbers every
                // entry.
                AddTestItem(ListTestCondLocal, portNo , itemNo, AddTstCond);
                DispTestCondition(ListTestCondLocal);
                chkSubTestItem.Items.Clear();
                // DispTestCondition set the flag to Indeterminate, so it is restored to Checked;
                // this lets a second Add target the main list without another click.
                chkTestItem.SetSelected(retuchki, true);
                radMainTestItemListFoucusedFlag.CheckState = CheckState.Checked;
            }
            else
            {
                // Indeterminate means neither list has been clicked since the last redraw, so
                // nothing is inserted.
                if (radMainTestItemListFoucusedFlag.CheckState == CheckState.Indeterminate)
                {
                }
                else
                {
                    if (chkSubTestItem.SelectedItems.Count == 0)
                    {
                        return;
                    }
                    // For a sub item, the insertion point is the Number of the last entry in the
                    // selected main row's group whose ItemName equals the selected sub row text.
                    itemNo = GetTestSubItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkSubTestItem.SelectedItem.ToString());
                    if (itemNo < 0)
                    {
                        return;
                    }
                    // The sub entry is named after the combo text; AddTestSubItem then replaces
                    // its display name with the group's display name.
                    AddTstCond.ItemName = cmbTestItemName.Text;
                    AddTstCond.ItemNameForDisplay = AddTstCond.ItemName;
                    AddTestSubItem(ListTestCondLocal, portNo, itemNo, AddTstCond);

                    chkSubTestItem.Items.Clear();
                    if (chkTestItem.SelectedItems.Count == 0)
                    {
                        return;
                    }
                    // Main rows are 0-based while NumberForDisplay is 1-based, hence the plus one.
                    DispSubTestCondition(ListTestCondLocal, (chkTestItem.SelectedIndex + 1), chkTestItem.SelectedItem.ToString(), chkTestItem.GetItemChecked(chkTestItem.SelectedIndex));
                }
            }
            // After a label-related insert the label combo is refilled, so the next LABEL gets a
            // fresh number and LOOP/GOTO see the current set of labels.
            if (cmbTestItemName.Text.ToUpper() == "LABEL" || cmbTestItemName.Text.ToUpper() == "GOTO" || cmbTestItemName.Text.ToUpper() == "LOOP")
            {
                CmbLabelNoUpdate();
            }
        }



        private void butTestItemInsert_Click(object sender, System.EventArgs e)
        {
        }
        #endregion
        #region test condition process

        /// <summary>
        /// Removes entry DellitemNo from the port's array. The remaining entries are copied in
        /// order into an array one shorter, with Number and NumberForDisplay set to their new
        /// positions, and then copied again into a fresh array that replaces the list slot.
        /// Example: [header, A, B, END] minus index 2 gives [header, A, END], numbered 0 to 2.
        /// </summary>
        static void TorritixTestItem(List<TestConditionStruct[]> TstCond, int index, int DellitemNo)
        {
            TestConditionStruct[] TorritixTstCond = new TestConditionStruct[TstCond[index].Length - 1];
            int TorritixTstCondPointer = 0;
            for (int i = 0; i < TstCond[index].Length; i++)
            {
                if (i != DellitemNo)
                {
                    TorritixTstCond[TorritixTstCondPointer] = new TestConditionStruct();
                    TorritixTstCond[TorritixTstCondPointer].MemberOverride(TstCond[index][i]);
                    TorritixTstCond[TorritixTstCondPointer].Number = TorritixTstCondPointer;
                    TorritixTstCond[TorritixTstCondPointer].NumberForDisplay = TorritixTstCondPointer;
                    TorritixTstCondPointer++;
                }
            }

            TstCond[index] = new TestConditionStruct[TorritixTstCond.Length];
            for (int i = 0; i < TstCond[index].Length; i++)
            {
                TstCond[index][i] = new TestConditionStruct();
                TstCond[index][i].MemberOverride(TorritixTstCond[i]);
            }
        }

        /// <summary>
        /// Removes sub entry DellitemNo by shifting every entry after it, up to END, one slot down
        /// with Number lowered by one; shifted entries that share the deleted entry's row number
        /// also lower NumberForSubItem. The array keeps its length, so after the shift the slot
        /// that held END still holds a second copy of it.
        /// </summary>
        static void TorritixTestSubItem(List<TestConditionStruct[]> TstCond, int index, int DellitemNo)
        {
            int i = 1;
            for (i = 1; i < TstCond[index].Length; i++)
            {
                if ("END" == TstCond[index][i].ItemName)
                {
                    break;
                }
            }
            // TestEndNo is one past END, so the shift below moves END itself down as well.
            int TestEndNo = i + 1;

            for (i = DellitemNo; i < TestEndNo - 1; i++)
            {
                TstCond[index][i].MemberOverride(TstCond[index][i + 1]);
                TstCond[index][i].Number--;
                if (TstCond[index][i].NumberForDisplay == TstCond[index][DellitemNo].NumberForDisplay)
                {
                    TstCond[index][i].NumberForSubItem--;
                }

            }
        }
        #endregion

        /// <summary>
        /// del testitems
        /// </summary>
        private void TorritixTestIemFrame()
        {
            // Checked deletes the selected main-row entry, Unchecked deletes the selected sub
            // item, and Indeterminate deletes nothing.
            int thiscount, thiscount2, thiscount3;
            if (radMainTestItemListFoucusedFlag.CheckState == CheckState.Checked)
            {
                thiscount2 = chkTestItem.SelectedIndex;

                if (chkTestItem.SelectedItems.Count == 0)
                {
                    return;
                }
                thiscount = GetTestItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkTestItem.SelectedItem.ToString(), true);
                if (thiscount < 0)
                {
                    return;
                }
                // Refuses to delete END or anything after it: DispTestCondition copies END's row
                // number into the header. Example: END on row 5 sets the header to 5, so any entry
                // on row 5 or later is kept.
                if (ListTestCondLocal[portNo][thiscount].NumberForDisplay >= ListTestCondLocal[portNo][0].NumberForDisplay)
                {
                    return;
                }
                // A label that a LOOP or GOTO still names cannot be deleted, since those entries
                // would then point at no label; ChecktheLabelisUsed returns 1 when such an entry
                // exists.
                if (ListTestCondLocal[portNo][thiscount].ItemName.ToUpper() == "LABEL")
                {
                    thiscount3 = ChecktheLabelisUsed(ListTestCondLocal[portNo][thiscount].Spec1);
                    if (thiscount3 > 0)
                    {
                        MessageBox.Show("The Label is used by Loop/Goto, Please delete them first!.");
                        return;
                    }
                }
                TorritixTestItem(ListTestCondLocal, portNo, thiscount);
                DispTestCondition(ListTestCondLocal);
                chkSubTestItem.Items.Clear();
                // Reselecting raises no MouseDown, and DispTestCondition reset the flag, so the
                // flag is restored to Checked by hand.
                chkTestItem.SetSelected(thiscount2, true);
                radMainTestItemListFoucusedFlag.CheckState = CheckState.Checked;
            }
            else if (radMainTestItemListFoucusedFlag.CheckState == CheckState.Unchecked)
            {
                if (chkSubTestItem.SelectedItems.Count == 0)
                {
                    return;
                }
                thiscount = GetTestSubItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkSubTestItem.SelectedItem.ToString());
                if (thiscount < 0)
                {
                    return;
                }
                if (ListTestCondLocal[portNo][thiscount].ItemName.ToUpper() == "LABEL")
                {
                    thiscount3 = ChecktheLabelisUsed(ListTestCondLocal[portNo][thiscount].Spec1);
                    if (thiscount3 > 0)
                    {
                        MessageBox.Show("The Label is used by Loop/Goto, Please delete them first!.");
                        return;
                    }
                }
                TorritixTestSubItem(ListTestCondLocal, portNo, thiscount);

                chkSubTestItem.Items.Clear();
                if (chkTestItem.SelectedItems.Count == 0)
                {
                    return;
                }
                // Items were cleared just above, so this reads -1, and the assignment after the
                // redraw clears the sub selection.
                thiscount = chkSubTestItem.SelectedIndex;

                DispSubTestCondition(ListTestCondLocal, (chkTestItem.SelectedIndex + 1), chkTestItem.SelectedItem.ToString(), chkTestItem.GetItemChecked(chkTestItem.SelectedIndex));
                chkSubTestItem.SelectedIndex = thiscount;
            }
            if (cmbTestItemName.Text.ToUpper() == "LABEL" || cmbTestItemName.Text.ToUpper() == "GOTO" || cmbTestItemName.Text.ToUpper() == "LOOP")
            {
                CmbLabelNoUpdate();
            }
        }

        #region Del

        /// <summary>
        /// Wait cursor and a disabled button around TorritixTestIemFrame, the delete path.
        /// </summary>
        private void butDelTestItem_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            butDelTestItem.Enabled = false;
            TorritixTestIemFrame();
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            butDelTestItem.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Fills chkTestItem from index 1 through the END entry of the current port, one row per
        /// entry, main or sub, so row r shows array index r + 1. Each row's check mirrors
        /// ExecuFlag. The header then takes END's row number as its step count, and the header
        /// fields fill the name, step, count and revision boxes. An empty array leaves everything
        /// untouched.
        /// </summary>
        private void DispTestCondition(List<TestConditionStruct[]> TstCond)
        {
            int index;
            int port = portNo;
            if (TstCond[port].Length < 1)
            {
                return;
            }
            chkTestItem.Items.Clear();
            chkTestItem.BeginUpdate();
            for (index = 1; index < TstCond[port].Length; index++)
            {
                if (TstCond[port][index].ItemNameForDisplay == TstCond[port][index].ItemName)
                {
                    if (TstCond[port][index].ExecuFlag)
                    {
                        chkTestItem.Items.Add(TstCond[port][index].ItemNameForDisplay, System.Windows.Forms.CheckState.Checked);
                    }
                    else
                    {
                        chkTestItem.Items.Add(TstCond[port][index].ItemNameForDisplay, System.Windows.Forms.CheckState.Unchecked);
                    }
                }
                else
                {
                    if (TstCond[port][index].ExecuFlag)
                    {
                        chkTestItem.Items.Add(TstCond[port][index].ItemNameForDisplay, System.Windows.Forms.CheckState.Checked);
                    }
                    else
                    {
                        chkTestItem.Items.Add(TstCond[port][index].ItemNameForDisplay, System.Windows.Forms.CheckState.Unchecked);
                    }
                    Console.WriteLine(TstCond[port][index].ItemNameForDisplay);
                }
                if (TstCond[port][index].ItemNameForDisplay != null)
                {
                    string ItemName = TstCond[port][index].ItemNameForDisplay;
                }

                if ("END" == TstCond[port][index].ItemName)
                {
                    break;
                }
            }

            // index stays below Length only when the loop broke on END, and in that case the
            // header records END's row. Example: END at index 6 with row number 6 gives a step
            // count of 6.
            if (index < TstCond[port].Length)
            {
                ListTestCondLocal[port][0].NumberForDisplay = TstCond[port][index].NumberForDisplay;
            }

            chkTestItem.EndUpdate();
            // Rebuilding the list drops the selection, so the focus flag returns to Indeterminate.
            radMainTestItemListFoucusedFlag.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            txtScriptName.Text = ListTestCondLocal[port][0].ItemName;
            txtStepName.Text = ListTestCondLocal[port][0].ItemNameForDisplay;
            labNumberofStep.Text = ListTestCondLocal[port][0].NumberForDisplay.ToString();
            txtScriptRev.Text = ListTestCondLocal[port][0].Rev.ToString();
        }

        /// <summary>
        /// Fills chkSubTestItem with the entries of one main-row group: those whose
        /// NumberForDisplay equals SubtestItemNo, whose NumberForSubItem is above zero and whose
        /// display name equals sTestItemForDisp, up to END. Each entry's ExecuFlag is then combined
        /// with the main row's flag, so unchecking a main row clears all of its sub entries.
        /// </summary>
        private void DispSubTestCondition(List<TestConditionStruct[]> TstCond, int SubtestItemNo, string sTestItemForDisp, bool InMainItemsThisTestItemExecuteFlag)
        {
            int index;
            int port = portNo;
            int firstsubitemno = -1;
            int j = 0;

            chkSubTestItem.Items.Clear();
            chkSubTestItem.BeginUpdate();
            if (TstCond[port].Length < 1)
            {
                return;
            }

            for (index = 1; index < TstCond[port].Length; index++)
            {
                if (TstCond[port][index].NumberForDisplay == SubtestItemNo &&
                    TstCond[port][index].NumberForSubItem > 0 &&
                    sTestItemForDisp == TstCond[port][index].ItemNameForDisplay)
                {
                    if (TstCond[port][index].ExecuFlag)
                    {
                        chkSubTestItem.Items.Add(TstCond[port][index].ItemName, System.Windows.Forms.CheckState.Checked);
                    }
                    else
                    {
                        chkSubTestItem.Items.Add(TstCond[port][index].ItemName, System.Windows.Forms.CheckState.Unchecked);
                    }
                    if (firstsubitemno == -1)
                    {
                        firstsubitemno = index;
                    }
                    if (chkSubTestItem.Items.Count < 0)
                    {
                        return;//when items are empty
                    }
                    // Each row was just added with its ExecuFlag as check state, so this keeps
                    // ExecuFlag only while the main row is checked; j counts the rows added so far
                    // and is the current row index.
                    if ((chkSubTestItem.GetItemChecked(j)) && (InMainItemsThisTestItemExecuteFlag != false))
                    {
                        ListTestCondLocal[portNo][index].ExecuFlag = true;
                        Console.Write("[*]:" + ListTestCondLocal[portNo][index].ItemName + "   :" + "true");
                    }
                    else
                    {
                        ListTestCondLocal[portNo][index].ExecuFlag = false;
                        Console.Write("[*]:" + ListTestCondLocal[portNo][index].ItemName + "   :" + "false");
                    }
                    j++;

                }
                if (TstCond[port][index].ItemName == "END")
                {
                    break;
                }
            }
            chkSubTestItem.EndUpdate();
            // firstsubitemno is an array index. The row is selected only when the list has more
            // rows than that index, and the index is then passed to DispTestOptions as a Number.
            if (firstsubitemno >= 0)
            {
                if (chkSubTestItem.Items.Count > firstsubitemno)
                {
                    chkSubTestItem.SelectedIndex = firstsubitemno;
                    DispTestOptions(TstCond,port, firstsubitemno);
                }
            }
        }

        /// <summary>
        /// 入れ込み挿入する
        /// </summary>
        static void AddTestItem(List<TestConditionStruct[]> TstCond, int index, int additemNo, TestConditionStruct AddTstCond)
        {
            // Builds an array one entry longer: slot additemNo takes the new entry, and every
            // other slot takes the next old entry in order. Example: [header, A, B, END] with X at
            // 2 gives [header, A, X, B, END]. Number and NumberForDisplay of every slot, header
            // included, are set to the slot index.
            TestConditionStruct[] AddTstCondition = new TestConditionStruct[TstCond[index].Length + 1];
            int j = 0;
            for (int i = 0; i < AddTstCondition.Length; i++)
            {
                AddTstCondition[i] = new TestConditionStruct();
                if (i == additemNo)
                {
                    AddTstCondition[i].MemberOverride(AddTstCond);
                }
                else
                {
                    AddTstCondition[i].MemberOverride(TstCond[index][j]);
                    j++;
                }
                AddTstCondition[i].Number = i;
                AddTstCondition[i].NumberForDisplay = i;
            }
            // The result is copied once more into fresh objects and stored in the list slot,
            // replacing the old array.
            TstCond[index] = new TestConditionStruct[AddTstCondition.Length];
            for (int k = 0; k < TstCond[index].Length; k++)
            {
                TstCond[index][k] = new TestConditionStruct();
                TstCond[index][k].MemberOverride(AddTstCondition[k]);
            }
        }


        /// <summary>
        /// Inserts AddTstCond at additemNo inside an existing row group. The array grows by one
        /// slot only when END already sits in the last slot; otherwise the shift overwrites the
        /// slot after END. Entries from additemNo to END move up one with Number raised, and those
        /// in the insertion row's group also raise NumberForSubItem.
        /// </summary>
        static void AddTestSubItem(List<TestConditionStruct[]> TstCond, int index, int additemNo, TestConditionStruct AddTstCond)
        {
            int i = 1;
            for (i = 1; i < TstCond[index].Length; i++)
            {
                if ("END" == TstCond[index][i].ItemName)
                {
                    break;
                }
            }
            int TestEndNo = i + 1;
            // Example: Length 5 with END at index 4 gives TestEndNo 5, so a six-slot array is made
            // and its new last slot gets a fresh entry before the shift.
            if (TestEndNo >= TstCond[index].Length)
            {
                TestConditionStruct[] grown = new TestConditionStruct[TestEndNo + 1];
                Array.Copy(TstCond[index], grown, TstCond[index].Length);
                grown[TestEndNo] = new TestConditionStruct();
                TstCond[index] = grown;
            }

            //お尻から挿入データスペースまでのデータを後ろにずらす
            for (i = TestEndNo; i > additemNo; i--)
            {
                TstCond[index][i].MemberOverride(TstCond[index][i - 1]);
                TstCond[index][i].Number++;
                if (TstCond[index][i].NumberForDisplay == TstCond[index][additemNo].NumberForDisplay)
                {
                    TstCond[index][i].NumberForSubItem++;
                }
            }

            // The new entry takes the row number, sub number and display name of the slot it
            // displaces, is marked to execute, and is stored in the slot directly rather than
            // through MemberOverride.
            AddTstCond.Number = additemNo;
            AddTstCond.NumberForDisplay = TstCond[index][additemNo].NumberForDisplay;
            AddTstCond.NumberForSubItem = TstCond[index][additemNo].NumberForSubItem;
            AddTstCond.ItemNameForDisplay = TstCond[index][additemNo].ItemNameForDisplay;
            AddTstCond.ExecuFlag = true;
            TstCond[index][additemNo] = AddTstCond;
            TstCond[index][additemNo].Number = additemNo;
        }



        /// <summary>
        /// Finds the array index (Number) of the entry shown on main-list row GridGyouNoFrom0: the
        /// row number plus one must equal NumberForDisplay, and the display name must match. With
        /// firstfindFlag the first match is returned, otherwise the last; -1 when nothing matches
        /// before END. END is tested after the match check, so END itself can match.
        /// </summary>
        static int GetTestItemNo(List<TestConditionStruct[]> TstCond, int index, int GridGyouNoFrom0, string Itemname, bool firstfindFlag)
        {
            int i;
            int size;
            int yyy = -1;
            size = (TstCond[index]).Length;
            for (i = 1; i < size; i++)
            {
                if ((TstCond[index][i].NumberForDisplay == (GridGyouNoFrom0 + 1)) && (TstCond[index][i].ItemNameForDisplay == Itemname))
                {
                    yyy = TstCond[index][i].Number;
                    if (firstfindFlag)
                    {
                        return yyy;
                    }
                }
                if ("END" == TstCond[index][i].ItemName)
                {
                    break;
                }
            }
            return yyy;
        }


        /// <summary>
        /// Same search for a sub item, matching ItemName instead of the display name; it always
        /// returns the last match before END, or -1.
        /// </summary>
        static int GetTestSubItemNo(List<TestConditionStruct[]> TstCond, int index, int MainGridGyouNoFrom0, string Itemname)
        {
            int i;
            int size;
            int yyy = -1;
            size = (TstCond[index]).Length;

            for (i = 1; i < size; i++)
            {
                if ((TstCond[index][i].NumberForDisplay == (MainGridGyouNoFrom0 + 1)) && (TstCond[index][i].ItemName == Itemname))
                {
                    yyy = TstCond[index][i].Number;
                }
                if ("END" == TstCond[index][i].ItemName)
                {
                    break;
                }
            }
            return yyy;
        }

        /// <summary>
        /// Sets ExecuFlag on every entry that shares mainItemNo's NumberForDisplay, from index 1 to
        /// END. END is tested after the assignment, so it is included when it shares that row. The
        /// portNo parameter hides the field of the same name.
        /// </summary>
        private void SubItemCheckInit(int portNo, int mainItemNo, bool TrueOrFalse)
        {

            for (int i = 1; i < ListTestCondLocal[portNo].Length; i++)
            {
                if (ListTestCondLocal[portNo][i].NumberForDisplay == ListTestCondLocal[portNo][mainItemNo].NumberForDisplay)
                {
                    ListTestCondLocal[portNo][i].ExecuFlag = TrueOrFalse;
                }
                if ("END" == ListTestCondLocal[portNo][i].ItemName)
                {
                    return;
                }

            }
        }

        #region subtestitem

        /// <summary>
        /// Marks the main list as focused for Add and Delete and shows the row's display name. Row
        /// r maps to array index r + 1, so with no selection (-1) the header entry is read.
        /// </summary>
        private void chkTestItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            radMainTestItemListFoucusedFlag.CheckState = CheckState.Checked;
            txtTestItem.Text = ListTestCondLocal[portNo][chkTestItem.SelectedIndex + 1].ItemNameForDisplay;
        }
        /// <summary>
        /// Marks the sub list as focused, so Add and Delete work on sub items.
        /// </summary>
        private void chkSubTestItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            radMainTestItemListFoucusedFlag.CheckState = CheckState.Unchecked;
        }
        #endregion

        #region check

        /// <summary>
        /// Copies the selected sub row's check box into the ExecuFlag of its entry, found through
        /// GetTestSubItemNo. Checking a sub item also checks its main row, at row index
        /// NumberForDisplay minus one, when that row exists; unchecking leaves the main row as it
        /// is. The state is then dumped to the console.
        /// </summary>
        private void SubItemItemCheckedContentsSet()
        {
            if (chkSubTestItem.SelectedItems.Count == 0)
            {
                return;
            }
            int selectedItemNo = chkSubTestItem.SelectedIndex;
            if (selectedItemNo < 0)
            {
                return;
            }
            string sArrayNewValue = chkSubTestItem.SelectedItem.ToString();
            selectedItemNo = GetTestSubItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkSubTestItem.SelectedItem.ToString());
            if (selectedItemNo < 0)
            {
                return;
            }
            if (chkSubTestItem.SelectedIndex < 0)
            {
                return;
            }
            if (chkSubTestItem.GetItemChecked(chkSubTestItem.SelectedIndex))
            {
                ListTestCondLocal[portNo][selectedItemNo].ExecuFlag = true;
                int MainItemNumber = ListTestCondLocal[portNo][selectedItemNo].NumberForDisplay - 1;
                if (MainItemNumber < chkTestItem.Items.Count)
                {
                    if (MainItemNumber >= 0)
                    {
                        chkTestItem.SetItemChecked(MainItemNumber, true);
                    }
                }
            }

            else
            {
                ListTestCondLocal[portNo][selectedItemNo].ExecuFlag = false;
            }

            debugtestcondConsoleWrite();
            Console.Write("\r\n");

            for (int i = 0; i < chkSubTestItem.Items.Count; i++)
            {
                Console.Write(" (k)" +chkSubTestItem.GetItemChecked(i).ToString());
            }
            Console.Write(" SelectedItrem:" + chkSubTestItem.SelectedIndex.ToString() + "\r\n");
          }

        /// <summary>
        /// Subtestitem NO.と内部ExecuFlag比較
        /// 通常は問題なし
        /// </summary>
        private void debugtestcondConsoleWrite()
        {
            // Debug dump of the current port. The loop runs at most as many times as the list has
            // port slots and stops at END. Any exception is caught and its message written, so the
            // dump never interrupts the caller.
            int size = ListTestCondLocal.Count;
            int i = 0;
            Console.Write(" [Port:" + portNo + "]" + "\r\n");
            try
            {
                for (i = 0; i < size; i++)
                {
                    Console.Write(" i:" + i +
                        " .Number:" + ListTestCondLocal[portNo][i].Number +
                        " .NumberForDisplay:" + ListTestCondLocal[portNo][i].NumberForDisplay +
                        " NoSub:" + ListTestCondLocal[portNo][i].NumberForSubItem +
                        " ItemName:" + ListTestCondLocal[portNo][i].ItemName.ToString() +
                        " ItemNameForDisp:" + ListTestCondLocal[portNo][i].ItemNameForDisplay.ToString() +
                        " From:" + ListTestCondLocal[portNo][i].Start_LBA +
                        " To:" + ListTestCondLocal[portNo][i].End_LBA +
                        " Cycle:" + ListTestCondLocal[portNo][i].TestCycle +
                        " Checked:" + ListTestCondLocal[portNo][i].ExecuFlag + "\r\n ");
                    if ("END" == ListTestCondLocal[portNo][i].ItemName)
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {

                Console.Write(e.Message);
            }
        }


        private void debugsubItemCheckedConditionConsoleWrite()
        {
            // Prints the check state of the first four sub rows; when fewer exist, GetItemChecked
            // throws and the message is written instead.
            try
            {
                Console.Write("\r\n");
                for (int yy = 0; yy < 4; yy++)
                {
                    Console.Write("(" + yy + "):" + chkSubTestItem.GetItemChecked(yy).ToString());
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);

            }
        }

        #endregion
        //
        #region disp

        private void DispTestOptions(List<TestConditionStruct[]> TstCond, int port, int ItemNumber)
        {
            // Shows entry ItemNumber of the port in the option panels. The loop finds the last
            // slot whose Number equals ItemNumber and replaces null slots along the way; with no
            // match, indexNo stays 0, the header.
            int i;
            int indexNo = 0;

            for (i = 1; i < TstCond[port].Length; i++)
            {
                if (TstCond[port][i] == null)
                {
                    TstCond[port][i] = new TestConditionStruct();
                }
                if (TstCond[port][i].Number == ItemNumber)
                {
                    indexNo = i;
                }
            }
            // Cycle_0MIN_1Flag switches the unit label of the cycle box between Cycle and Min.
            if (!TstCond[port][indexNo].Cycle_0MIN_1Flag)
            {
                labCycMin.Text = "Cycle";
            }
            else
            {
                labCycMin.Text = "Min";
            }

            if (TstCond[port][indexNo].TestLBAPercent != 0)
            {
                if ((TstCond[port][indexNo].TestLBAPercent > 0) && (TstCond[port][indexNo].TestLBAPercent < 100))
                {
                    trackInMidOut.Value = (int)TstCond[port][indexNo].TestLBAPercentIn0Mid1Out2;
                }
            }
            // Set before the controls below are filled, so the Leave and ValueChanged handlers
            // raised by this update write to the newly shown entry.
            SelectedTestItemNo = indexNo;
            txtTestItem.Text = TstCond[port][indexNo].ItemNameForDisplay;

            labSpec1Item.Text = TstCond[port][indexNo].SpecString1;
            txtSpec1Val.Text = TstCond[port][indexNo].Spec1.ToString();

            labSpec2Item.Text = TstCond[port][indexNo].SpecString2;
            txtSpec2Val.Text = TstCond[port][indexNo].Spec2.ToString();

            labSpec3Item.Text = TstCond[port][indexNo].SpecString3;
            txtSpec3Val.Text = TstCond[port][indexNo].Spec3.ToString();

            labSpec4Item.Text = TstCond[port][indexNo].SpecString4;
            txtSpec4Val.Text = TstCond[port][indexNo].Spec4.ToString();

            labOpt1Item.Text = TstCond[port][indexNo].TestOption1string;
            txtOpt1Val.Text = TstCond[port][indexNo].TestOption1.ToString();

            labOpt2Item.Text = TstCond[port][indexNo].TestOption2string;
            txtOpt2Val.Text = TstCond[port][indexNo].TestOption2.ToString();

            labOpt3Item.Text = TstCond[port][indexNo].TestOption3string;
            txtOpt3Val.Text = TstCond[port][indexNo].TestOption3.ToString();

            labOpt4Item.Text = TstCond[port][indexNo].TestOption4string;
            txtOpt4Val.Text = TstCond[port][indexNo].TestOption4.ToString();

            labOpt5Item.Text = TstCond[port][indexNo].TestOption5string;
            txtOpt5Val.Text = TstCond[port][indexNo].TestOption5.ToString();

            labOpt6Item.Text = TstCond[port][indexNo].TestOption6string;
            txtOpt6Val.Text = TstCond[port][indexNo].TestOption6.ToString();

            labOpt7Item.Text = TstCond[port][indexNo].TestOption7string;
            txtOpt7Val.Text = TstCond[port][indexNo].TestOption7.ToString();

            labOpt8Item.Text = TstCond[port][indexNo].TestOption8string;
            txtOpt8Val.Text = TstCond[port][indexNo].TestOption8.ToString();

            // The handler is detached while the slider is set, because it would recompute
            // Start_LBA and End_LBA from MaxLBA and overwrite the stored range. A stored
            // percentage above 100, the slider maximum, makes the assignment throw.
            trackTestPercentage.ValueChanged -= new System.EventHandler(this.trackTestPercentage_ValueChanged);
            trackTestPercentage.Value = (int)TstCond[port][indexNo].TestLBAPercent;
            trackTestPercentage.ValueChanged += new System.EventHandler(this.trackTestPercentage_ValueChanged);
            labTestLBApercent.Text = trackTestPercentage.Value.ToString();
            // A percentage of zero is shown as Disable.
            if (trackTestPercentage.Value == 0)
            {
                labTestLBApercent.Text = "Disable";
            }
            // The designer sets this slider's Maximum to 2, so positions 0 to 2 are valid and a
            // larger stored value throws. Its ValueChanged handler stays attached and stores the
            // same value back.
            trackInMidOut.Value = (int)TstCond[port][indexNo].TestLBAPercentIn0Mid1Out2 ;

            txtFrom.Text = TstCond[port][indexNo].Start_LBA.ToString();
            txtTo.Text = TstCond[port][indexNo].End_LBA.ToString();
            txtCycle.Text = TstCond[port][indexNo].TestCycle.ToString();
            txtBlock.Text = TstCond[port][indexNo].SectorCount.ToString();

            TestCondition TestConditionLocal = new TestCondition();

            // KugiriByte2Moji turns each stored SpecDef byte back into the text shown between the
            // spec name and its value.
            labSpec1muki.Text = TestConditionLocal.KugiriByte2Moji(TstCond[port][indexNo].SpecDef1);
            labSpec2muki.Text = TestConditionLocal.KugiriByte2Moji(TstCond[port][indexNo].SpecDef2);
            labSpec3muki.Text = TestConditionLocal.KugiriByte2Moji(TstCond[port][indexNo].SpecDef3);
            labSpec4muki.Text = TestConditionLocal.KugiriByte2Moji(TstCond[port][indexNo].SpecDef4);

            // Each spec and option group is shown only when its name string is non-empty, so the
            // command's own definition decides which fields are visible.
            if ((TstCond[port][indexNo].SpecString1 == null) || (TstCond[port][indexNo].SpecString1 == ""))
            {
                gbSpec1.Visible = false;
            }
            else
            {
                gbSpec1.Visible = true;
            }
            if ((TstCond[port][indexNo].SpecString2 == null) || (TstCond[port][indexNo].SpecString2 == ""))
            {
                gbSpec2.Visible = false;
            }
            else
            {
                gbSpec2.Visible = true;
            }
            if ((TstCond[port][indexNo].SpecString3 == null) || (TstCond[port][indexNo].SpecString3 == ""))
            {
                gbSpec3.Visible = false;
            }
            else
            {
                gbSpec3.Visible = true;
            }
            if ((TstCond[port][indexNo].SpecString4 == null) || (TstCond[port][indexNo].SpecString4 == ""))
            {
                gbSpec4.Visible = false;
            }
            else
            {
                gbSpec4.Visible = true;
            }

            if ((TstCond[port][indexNo].TestOption1string == null) || (TstCond[port][indexNo].TestOption1string == ""))
            {
                gbOpt1.Visible = false;
            }
            else
            {
                gbOpt1.Visible = true;
            }
            if ((TstCond[port][indexNo].TestOption2string == null) || (TstCond[port][indexNo].TestOption2string == ""))
            {
                gbOpt2.Visible = false;
            }
            else
            {
                gbOpt2.Visible = true;
            }
            if ((TstCond[port][indexNo].TestOption3string == null) || (TstCond[port][indexNo].TestOption3string == ""))
            {
                gbOpt3.Visible = false;
            }
            else
            {
                gbOpt3.Visible = true;
            }
            if ((TstCond[port][indexNo].TestOption4string == null) || (TstCond[port][indexNo].TestOption4string == ""))
            {
                gbOpt4.Visible = false;
            }
            else
            {
                gbOpt4.Visible = true;
            }

            if ((TstCond[port][indexNo].TestOption5string == null) || (TstCond[port][indexNo].TestOption5string == ""))
            {
                gbOpt5.Visible = false;
            }
            else
            {
                gbOpt5.Visible = true;
            }
            if ((TstCond[port][indexNo].TestOption6string == null) || (TstCond[port][indexNo].TestOption6string == ""))
            {
                gbOpt6.Visible = false;
            }
            else
            {
                gbOpt6.Visible = true;
            }
            if ((TstCond[port][indexNo].TestOption7string == null) || (TstCond[port][indexNo].TestOption7string == ""))
            {
                gbOpt7.Visible = false;
            }
            else
            {
                gbOpt7.Visible = true;
            }
            if ((TstCond[port][indexNo].TestOption8string == null) || (TstCond[port][indexNo].TestOption8string == ""))
            {
                gbOpt8.Visible = false;
            }
            else
            {
                gbOpt8.Visible = true;
            }
        }
        #endregion

        #region keypress
        /// <summary>
        /// Inside a character class, \b is the backspace character, so the pattern matches any key
        /// other than backspace and digits, and such keys are swallowed. Example: 7 goes through, a
        /// is dropped.
        /// </summary>
        private void txtFrom_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex regex = new Regex("[^\b0-9]");
            if (regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same digit-and-backspace filter as txtFrom.
        /// </summary>
        private void txtTo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex regex = new Regex("[^\b0-9]");
            if (regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same digit-and-backspace filter as txtFrom.
        /// </summary>
        private void txtBlock_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex regex = new Regex("[^\b0-9]");
            if (regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same digit-and-backspace filter as txtFrom.
        /// </summary>
        private void txtCycle_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex regex = new Regex("[^\b0-9]");
            if (regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

       
        /// <summary>
        /// Also lets the decimal point through; the designer attaches it to all four spec boxes.
        /// </summary>
        private void txtSpec1Val_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex regex = new Regex("[^\b0-9.]");
            if (regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }
        #endregion

        #region leave
        /// <summary>
        /// Stores the box as the Start_LBA of the shown entry; an empty box leaves the stored value
        /// unchanged.
        /// </summary>
        private void txtFrom_Leave(object sender, System.EventArgs e)
        {
            if ((txtFrom.Text == null) || (txtFrom.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].Start_LBA = Convert.ToUInt64(txtFrom.Text);
        }
        /// <summary>
        /// The hidden 8x8 cancel button: a Cancel result plus a cleared blCloseAccept lets
        /// FormClosing allow the close.
        /// </summary>
        private void button5_Click(object sender, System.EventArgs e)
        {//close button
            this.DialogResult = DialogResult.Cancel;
            blCloseAccept = false;
            Close();
        }
        /// <summary>
        /// Stores the box as End_LBA; an empty box leaves the stored value unchanged.
        /// </summary>
        private void txtTo_Leave(object sender, System.EventArgs e)
        {
            if ((txtTo.Text == null) || (txtTo.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].End_LBA = Convert.ToUInt64(txtTo.Text);
        }

        /// <summary>
        /// Stores the block count as SectorCount; an empty box is ignored.
        /// </summary>
        private void txtBlock_Leave(object sender, System.EventArgs e)
        {
            if ((txtBlock.Text == null) || (txtBlock.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].SectorCount = Convert.ToInt32(txtBlock.Text);
        }

        /// <summary>
        /// Stores the cycle count as TestCycle; an empty box is ignored.
        /// </summary>
        private void txtCycle_Leave(object sender, System.EventArgs e)
        {
            if ((txtCycle.Text == null) || (txtCycle.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].TestCycle = Convert.ToUInt64(txtCycle.Text);
        }


        /// <summary>
        /// Renames the shown entry and its row in the main list. The row index is the entry index
        /// minus one, matching DispTestCondition's layout; for example, entry 3 is row 2.
        /// </summary>
        private void txtTestItem_Leave(object sender, System.EventArgs e)
        {
            if ((txtTestItem.Text == null) || (txtTestItem.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].ItemNameForDisplay = txtTestItem.Text;
            chkTestItem.Items [SelectedTestItemNo -1]= txtTestItem.Text;
        }

        #endregion

        /// <summary>
        /// Switches the edited port; the spinner counts ports from 1, so Value 1 is port index 0.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            portNo = (int)numericUpDown1.Value-1;
            UpdateDisp();
        }

        /// <summary>
        /// Selecting a sub row shows that entry's options; the lookup uses the selected main row's
        /// group and the sub row's text.
        /// </summary>
        private void chkSubTestItem_SelectedValueChanged(object sender, EventArgs e)
        {


            if (chkSubTestItem.SelectedItems.Count == 0)
            {
                return;
            }
            int selectedItemNo = chkSubTestItem.SelectedIndex;
            if (selectedItemNo < 0)
            {
                return;
            }
            string sArrayNewValue = chkSubTestItem.SelectedItem.ToString();
            selectedItemNo = GetTestSubItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkSubTestItem.SelectedItem.ToString());
            if (selectedItemNo < 0)
            {
                return;
            }

            DispTestOptions(ListTestCondLocal, portNo, selectedItemNo);
        }


        /// <summary>
        /// Copies the sub row's check state to ExecuFlag when the mouse button is released.
        /// </summary>
        private void chkSubTestItem_MouseUp(object sender, MouseEventArgs e)
        {

            SubItemItemCheckedContentsSet();
        }

        /// <summary>
        /// Handles a click on a main row: it shows the row's options, then syncs its check box with
        /// ExecuFlag. Checking a row that was not executing switches on every entry of its group.
        /// Unchecking is accepted only in edit mode, and otherwise the check is put back; in edit
        /// mode, unchecking a running row switches its group off. The sub list is then redrawn.
        /// </summary>
        private void ChkTestItem_ReDraw()
        {
            if (chkTestItem.SelectedItems.Count == 0)
            {
                return;
            }
            int selectedItemNo = chkTestItem.SelectedIndex;
            if (selectedItemNo < 0)
            {
                return;
            }
            string sArrayNewValue = chkTestItem.SelectedItem.ToString();
            selectedItemNo = GetTestItemNo(ListTestCondLocal, portNo, chkTestItem.SelectedIndex, chkTestItem.SelectedItem.ToString(), true);
            if (selectedItemNo < 0)
            {
                return;
            }
            DispTestOptions(ListTestCondLocal, portNo, selectedItemNo);
            bool wasExecuted;
            if (chkTestItem.GetItemChecked(chkTestItem.SelectedIndex))
            {
                // SubItemCheckInit runs only when the state changes, so sub items unchecked by
                // hand stay unchecked when the row is clicked again while already on.
                wasExecuted = ListTestCondLocal[portNo][selectedItemNo].ExecuFlag; //サブ項目チェック初期化
                ListTestCondLocal[portNo][selectedItemNo].ExecuFlag = true;
                if (wasExecuted == false)
                {
                    SubItemCheckInit(portNo, selectedItemNo, true);                    
                }

            }

            else if(!radioButton3.Checked)
            {
                this.chkTestItem.SetItemChecked(this.chkTestItem.SelectedIndex, true);//チェックを元に戻す

            }
            else
            {
                wasExecuted = ListTestCondLocal[portNo][selectedItemNo].ExecuFlag; //サブ項目チェック初期化
                ListTestCondLocal[portNo][selectedItemNo].ExecuFlag = false;
                if (wasExecuted == true)
                {
                    SubItemCheckInit(portNo, selectedItemNo, false);           
                }

            }
            
            DispSubTestCondition(ListTestCondLocal, selectedItemNo, sArrayNewValue, chkTestItem.GetItemChecked(chkTestItem.SelectedIndex));

        }


        private void chkTestItem_MouseUp(object sender, MouseEventArgs e)
        {

             ChkTestItem_ReDraw();
        }


        #region Test Percentage
        /// <summary>
        /// Recomputes the test range from the percentage. TestCondition.GetLBAfromPercent fills
        /// From and To from the port's MaxLBA, the percentage and the In/Mid/Out position; then
        /// both boxes and the stored range are updated, and the percentage is stored as a byte.
        /// </summary>
        private void trackTestPercentage_ValueChanged(object sender, System.EventArgs e)
        {
            ulong From = 0;
            ulong To = 0;
            TestCondition TestConditionLocal = new TestCondition();
            TestConditionLocal.GetLBAfromPercent(ref From, ref To, Hddinfo[portNo].MaxLBA, trackTestPercentage.Value, trackInMidOut.Value);
            txtFrom.Text = From.ToString();
            txtTo.Text = To.ToString();

            ListTestCondLocal[portNo][SelectedTestItemNo].Start_LBA = From;
            ListTestCondLocal[portNo][SelectedTestItemNo].End_LBA = To;

            labTestLBApercent.Text = trackTestPercentage.Value.ToString();
            if (trackTestPercentage.Value == 0)
            {
                labTestLBApercent.Text = "Disable";
            }


            ListTestCondLocal[portNo][SelectedTestItemNo].TestLBAPercent = (byte)trackTestPercentage.Value;
        }

        /// <summary>
        /// Stores the slider position 0, 1 or 2; the range is not recomputed until the percentage
        /// slider moves.
        /// </summary>
        private void trackInMidOut_ValueChanged(object sender, System.EventArgs e)
        {

            ListTestCondLocal[portNo][SelectedTestItemNo].TestLBAPercentIn0Mid1Out2 = (byte) trackInMidOut.Value;

        }

        private void txtFrom_TextChanged(object sender, EventArgs e)
        {
            Console.WriteLine("\r\nTXT FROM Changed  :No.[" + SelectedTestItemNo.ToString() + "][" + txtFrom + "] TestCond[]="+
                ListTestCondLocal[portNo][SelectedTestItemNo].Start_LBA.ToString());
        }
        #endregion


        /// <summary>
        /// Applies the chosen sequence. It fixes Form1.bMode and asks for confirmation where
        /// required; a No restores the previous mode and returns with the form still open. Every
        /// port then shares port 0's array, and either a script file is resolved and
        /// revision-checked (mode 3) or the edited array is taken (other modes). Finally every port
        /// gets its own copy trimmed after END, the list goes to TestCond.inf and the mode to the
        /// ini file.
        /// </summary>
        private void SaveAndClose()
        {
            string scriptfileName;
            int i, j;
            // Cleared first so that the OK result at the end can close the form; the revision
            // checks set it again to keep the form open after a warning.
            blCloseAccept= false;
            var previousMode = Form1.bMode;
            string displaymessage1 = "You have selected \"WRITE or FORMAT or ERASE \" optional sequence.\r\n" +
       "These optional sequences delete the data on the HDD.\r\n" +
       "Are you sure ? ";
            if (!blExternalSeqOnly)
            {
                // External-only mode always uses mode 3, the script-file path below; otherwise
                // DefTest maps the list position to a mode.
                Form1.bMode = DefTest.GetTestMode(Item_TestSeq.SelectedIndex);
            }
            else
            {
                Form1.bMode = 3;
            }

            string displaymessage;
            // Modes 8, 9 and 10 get an informational box with no way to cancel; modes 12, 14 and
            // 15 need a Yes to continue.
            if ((Form1.bMode == 8) || (Form1.bMode == 9) || (Form1.bMode == 10))
            {

                displaymessage = "THIS SEQUENCE IS DESTRUCTIVE!!\r\n";
                displaymessage += "Data integrity is not maintained. Please make sure that all\r\n";
                displaymessage += "important data on the drive to test is backed up.\r\n";
                displaymessage += "Description\r\n";
                displaymessage += "- VelviBex Basic Analysis.\r\n";
                displaymessage += "- Capacity Unclip to native LBA size.\r\n";
                displaymessage += "- Recover from user / system induced errors if bad sector is only one.\r\n";
                displaymessage += "- Initialize all user data by format unit command.\r\n";
                displaymessage += "- Initialize the SMART selftest log\r\n";
                displaymessage += "- Full surface scan\r\n";
                MessageBox.Show(displaymessage);
            }
            else if ((Form1.bMode == 12) || (Form1.bMode == 14) || (Form1.bMode == 15))
            {
                if ((DialogResult.Yes != MessageBox.Show(displaymessage1, "Warning!",
MessageBoxButtons.YesNo,
MessageBoxIcon.Exclamation,
MessageBoxDefaultButton.Button1)))
                {
                    Form1.bMode = previousMode;
                    return;

                }
            }

			string strSeqWarning = "*** Warning ***\r\n";
            // Two sequences, matched by their exact list text, ask once more with No as the
            // default button; No restores the mode and returns.
            if((String)Item_TestSeq.SelectedItem == "Google Erase + Verify")
            {
				string strSeqGoogle = "This test sequence does not include Diagnostics.\r\n" +
									  "Please Run STD_SEQ when you would like to decide\r\n" +
									  "the drive disposition and returning to Draviria.\r\n\r\n" +
									  "Are you sure to continue without the Diagnostics? (Y/N)";

				if( (DialogResult.Yes != MessageBox.Show(strSeqGoogle, strSeqWarning,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Exclamation,
				MessageBoxDefaultButton.Button2)))
				{
					Form1.bMode = previousMode;
					return;
				}
			}

			if((String)Item_TestSeq.SelectedItem == "STD SEQ + OQA Emulation" )
            {
				if( (DialogResult.Yes != MessageBox.Show(displaymessage1, strSeqWarning,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Exclamation,
				MessageBoxDefaultButton.Button2)))
				{
					Form1.bMode = previousMode;
					return;
				}
			}
            
            // Every other port slot now refers to port 0's array object, so from here on
            // ListTestCondLocal[portNo] is that same array, and its length matches
            // TestConditionLocal's. The bound 10 matches the ten slots that SetTestConditon
            // creates.
            TestConditionStruct[] TestCond = ListTestCondLocal[0];
            TestConditionStruct[] TestConditionLocal;
            // Allocated with null slots; mode 3 replaces it with a loaded file, and the other
            // branch fills it entry by entry.
            TestConditionLocal = new TestConditionStruct[TestCond.Length];
            for (i = 1; i < 10; i++)
            {
                ListTestCondLocal[i] = TestCond;
            }

            FileWriteRead fwr = new FileWriteRead();
            //script check
            if (Form1.bMode == 3) //ﾜﾝｽﾎﾟｯﾄｽｸﾘﾌﾟﾄならスクリプト保存を行わない
            {
                
                // Mode 3: the script is the .sct file whose header display name equals the
                // selected list text; files that fail to load are skipped without a message.
                scriptfileName = "";
                string[] plist = Directory.GetFiles(Application.StartupPath + "\\sct\\", "*.sct");

                foreach (string fileName in plist)
                {
                    try
                    {
                        TestConditionLocal = (TestConditionStruct[])fwr.FileLoad(fileName);
                        if (Item_TestSeq.SelectedItem.ToString() == TestConditionLocal[0].ItemNameForDisplay)
                        {
                            scriptfileName = fileName;
                            Form1.ScriptFileName = scriptfileName;	// for Application Log
                            break;
                        }
                    }
                    catch (SerializationException)
                    {
                    }
                    catch (InvalidCastException)
                    {
                    }
                }

                // With no match, the mode falls back to 1 and the method returns without saving;
                // the form stays open.
                if (scriptfileName == "")
                {
                    MessageBox.Show("SequenceFile is not found!! Please check your Sequence Folder\r\n" +
                        "Folder Path :\r\n\"" + Application.StartupPath + "\\sct\\\"");
                    Form1.bMode = 1;
                    return;
                }

                // The folder and the full path are remembered so that the load handler can
                // preselect this script next time.
                Form1.FileFolderNames.TestScriptFolder = Path.GetDirectoryName(scriptfileName);
                IniFile iniFile = new IniFile();
                iniFile.WriteIniFileWithAPI("Folder", "Test Script File", scriptfileName);
                Form1.bMode = 3; //選択スクリプトに書き換え // Critical !!

                bool blScriptFound = false;
                TestRevisionManagement revManager = new TestRevisionManagement();
                TestRevisionManagementStruct revInfo;
                // Revision check for the whole script: a table entry matching the header's
                // ItemName or display name, compared case-insensitively, is checked against the
                // header Rev. A newer table revision warns and keeps the form open, but the save
                // below still runs.
                for (int k = 0; k < revManager.TestScriptTableList.Count; k++)
                {
                    revInfo = (TestRevisionManagementStruct)revManager.TestScriptTableList[k];
                    if (revInfo.stScriptName.ToUpper() == TestConditionLocal[0].ItemName.ToUpper() ||
                        revInfo.stScriptName.ToUpper() == TestConditionLocal[0].ItemNameForDisplay.ToUpper())
                    {
                        blScriptFound = true;
                        if (revInfo.bRev > TestConditionLocal[0].Rev)
                        {
                            MessageBox.Show("Selected script file is not the latest version. Please update the script file.", "Warning",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
                            blCloseAccept = true;
                        }
                    }
                }

                // These header names only get a notice; no confirmation is asked.
                if (TestConditionLocal[0].ItemName == "Change SATA Speed 1.5 Gbps" ||
                    TestConditionLocal[0].ItemName == "Change SATA Speed 3.0 Gbps" ||
                    TestConditionLocal[0].ItemName == "Change SATA Speed 6.0 Gbps")
                {
                    MessageBox.Show("In order for the change to take effect you MUST power off the drive.");
                }
                if (TestConditionLocal[0].ItemName == "Standard + Format Fast" ||
                    TestConditionLocal[0].ItemName == "Standard + Format User")
                {
                    MessageBox.Show("Warning!! Any inerruption may cause the format corrupted issue.\r\nThis script cause data loss.");
                }

                // Scripts missing from the script table are checked step by step instead. Each
                // step name up to END is upper-cased, normalised with Seikika and looked up in
                // column 0 of the step table, and its Rev is compared with column 1. A newer table
                // revision, a newer script revision or a missing name warns once, keeps the form
                // open and ends the check. Example: a step with Rev 2 against a table Rev 3
                // reports an outdated script.
                if (!blScriptFound)
                {
                    StringSeikika ss = new StringSeikika();
                    string tableItemName = "";
                    string scriptItemName = "";
                    int tableRev = 0;
                    int scriptRev = 0;
                    TestStepManagement stepManager = new TestStepManagement();
                    int nameColumn = 0;
                    int revColumn = 1;
                    Console.WriteLine("Upper 0:" + stepManager.Table.GetUpperBound(0));
                    Console.WriteLine("Upper 1:" + stepManager.Table.GetUpperBound(1));
                    bool blStepOK = false;
                    bool blStepFound = false;
                    for (int k = 1; k < TestConditionLocal.Length; k++)
                    {
                        scriptItemName = TestConditionLocal[k].ItemName.ToUpper();
                        scriptItemName = ss.Seikika(scriptItemName);
                        scriptRev = TestConditionLocal[k].Rev;
                        if (scriptItemName == "END")
                        {
                            break;
                        }
                        blStepOK = true;
                        blStepFound = false;
                        for (int m = 0; m <= stepManager.Table.GetUpperBound(0); m++)
                        {
                            tableItemName = stepManager.Table[m, nameColumn];
                            // Column 1 is parsed with Convert.ToInt32, so it must hold an integer.
                            tableRev = Convert.ToInt32(stepManager.Table[m, revColumn]);
                            if (tableItemName == scriptItemName)
                            {
                                if (tableRev > scriptRev)
                                {
                                    MessageBox.Show("Selected script file is not the latest version. Please update the script file.", "Warning",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button1);
                                    blStepOK = false;
                                }
                                else if (tableRev < scriptRev)
                                {
                                    MessageBox.Show("This VelviBex is not the latest version. Please update the VelviBex.", "Warning",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button1);
                                    blStepOK = false;
                                }
                                blStepFound = true;
                                break;
                            }
                        }
                        if (!blStepFound)
                        {
                            MessageBox.Show("This VelviBex is not the latest version. Please update the VelviBex.", "Warning",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
                            blStepOK = false;
                        }
                        if (!blStepOK)
                        {
                            blCloseAccept = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Other modes: the current port's edited array is copied and renumbered by
                // position, and the ini key stores the file name that
                // TestCondition.GetTestModeName gives for this mode and customer flag.
                for (i = 0; i < TestConditionLocal.Length; i++)
                {
                    TestConditionLocal[i] = new TestConditionStruct();
                    TestConditionLocal[i].MemberOverride(ListTestCondLocal[portNo][i]);
                    TestConditionLocal[i].Number = i;
                    TestConditionLocal[i].NumberForDisplay = i;

                }
                TestCondition TestConditionLocal2 = new TestCondition();
                String FilePath = TestConditionLocal2.GetTestModeName(Form1.bMode,m_CustomerFlag);
                IniFile iniFile = new IniFile();
                iniFile.WriteIniFileWithAPI("Folder", "Test Script File", FilePath);
            }

            // endindex is the number of entries to keep, from the header through END. Example: END
            // at index 7 gives 8. With no END it stays 0, and every port gets an empty array.
            int endindex = 0;
            for (i = 0; i < TestConditionLocal.Length; i++)
            {
                if ("END" == TestConditionLocal[i].ItemName)
                {
                    endindex = i + 1;
                    break;
                }
            }
            System.Console.WriteLine("Compare:");

            // Each port slot receives its own copy, which ends the sharing set up above.
            for (j = 0; j < ListTestCondLocal.Count; j++)
            {
                ListTestCondLocal[j] = new TestConditionStruct[endindex];
                for (i = 0; i < endindex; i++)
                {
                    ListTestCondLocal[j][i] = new TestConditionStruct();
                    ListTestCondLocal[j][i].MemberOverride(TestConditionLocal[i]);
                }
            }
            // TestCond.inf in the start-up folder receives the whole per-port list.
            scriptfileName = Application.StartupPath + "\\TestCond.inf";
            fwr.FileSave(scriptfileName, ListTestCondLocal);
            IniFile ini = new IniFile();
            ini.WriteIniFileWithAPI("TestMode", "TestMode", Form1.bMode.ToString(""));
            // Setting DialogResult starts closing a modal form, and FormClosing cancels it while
            // blCloseAccept is set.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Writes port 0's array to a file chosen in a save dialog that opens on the remembered
        /// script folder. FilterIndex is 1-based, so 3 preselects the .sct filter. Cancel saves
        /// nothing, and the dialog is disposed after use.
        /// </summary>
        private void ScriptSave()
        {

            saveFileDialog1.Filter = "All files (*.*)|*.*|Text files (*.txt)|*.txt|Script files (*.sct)|*.sct";
            saveFileDialog1.InitialDirectory = Form1.FileFolderNames.TestScriptFolder;
            saveFileDialog1.FilterIndex = 3;
            saveFileDialog1.FileName = "";
            DialogResult dr;
            dr = saveFileDialog1.ShowDialog();
            if (dr != DialogResult.OK)
            {
                return;
            }
            string filename = saveFileDialog1.FileName;
            saveFileDialog1.Dispose();
            if (filename != "")
            {
                FileWriteRead fwr = new FileWriteRead();
                fwr.FileSave(filename, ListTestCondLocal[0]);
            }
        }

        /// <summary>
        /// Loads a script picked in an open dialog into every port and redraws. It returns 1 for a
        /// cancelled dialog or a missing file and 0 otherwise, including when the file could not be
        /// read. The folder is remembered in memory and under the ini key Test Script Folder, which
        /// is separate from the Test Script File key that the load handler reads.
        /// </summary>
        private int ScriptLoad()
        {
            string filename;
            int j;
            TestConditionStruct[] TestConditionLocal;
            FileWriteRead fwr = new FileWriteRead();
            openFileDialog1.Filter = "All files (*.*)|*.*|Text files (*.txt)|*.txt|Script files (*.sct)|*.sct";
            openFileDialog1.InitialDirectory = Form1.FileFolderNames.TestScriptFolder;
            openFileDialog1.FilterIndex = 3;
            DialogResult dr = openFileDialog1.ShowDialog();
            if (dr != DialogResult.OK)
            {
                return 1;  //Dialog Cancel
            }
            filename = openFileDialog1.FileName;
            if (File.Exists(filename))
            {
                String message = "";
                message += "The script file which cannot be used with VelviBex version " + Form1.pProgramREV.ToString() + " is installed.\r\n";
                message += "The old script file is deleted.\r\n";
                message += "Are you sure?";
                    ArrayList deleteScriptList = new ArrayList();
                    try
                    {
                        TestConditionLocal = (TestConditionStruct[])fwr.FileLoad(filename);
                        for (j = 0; j < Form1.pMaxPortNumber; j++)
                        {
                            // All ports refer to the same loaded array object until SaveAndClose
                            // copies them apart.
                            ListTestCondLocal[j] = TestConditionLocal;
                        }
                        UpdateDisp();

                        String folderName = Path.GetDirectoryName(filename);
                        Form1.FileFolderNames.TestScriptFolder = folderName;
                        IniFile iniFile = new IniFile();
                        iniFile.WriteIniFileWithAPI("Folder", "Test Script Folder", folderName);
                    }
                    catch (SerializationException)
                    {
                        deleteScriptList.Add(filename);
                    }
                    catch (InvalidCastException)
                    {
                        deleteScriptList.Add(filename);
                    }
                    // An unreadable file is offered for deletion, and the working sequence stays
                    // as it was.
                    if (deleteScriptList.Count > 0)
                    {
                        if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show(message, "Script Deleted",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1))
                        {
                            foreach (string fileName in deleteScriptList)
                            {
                                if (File.Exists(fileName))
                                {
                                    File.Delete(fileName);
                                }
                            }

                        }

                    }
            }
            else
            {
                return 1;
            }
            return 0;
        }

        private void txtSpec1Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtSpec1Val.Text == null) || (txtSpec1Val.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].Spec1 = Convert.ToDouble(txtSpec1Val.Text);
        }

        private void txtSpec2Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtSpec2Val.Text == null) || (txtSpec2Val.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].Spec2 = Convert.ToDouble(txtSpec2Val.Text);
        }

        private void txtSpec3Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtSpec3Val.Text == null) || (txtSpec3Val.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].Spec3 = Convert.ToDouble(txtSpec3Val.Text);
        }

        private void txtSpec4Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtSpec4Val.Text == null) || (txtSpec4Val.Text == ""))
            {
                return;
            }
            ListTestCondLocal[portNo][SelectedTestItemNo].Spec4 = Convert.ToDouble(txtSpec4Val.Text);
        }

        private void labSpec1Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].SpecString1 = labSpec1Item.Text;
        }

        /// <summary>
        /// Header entry 0 holds the step display name here and the script name in the next handler.
        /// </summary>
        private void txtStepName_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][0].ItemNameForDisplay = txtStepName.Text;
        }

        private void txtScriptName_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][0].ItemName = txtScriptName.Text;
        }

        /// <summary>
        /// View mode (radioButton1) disables editing, and any other state enables it. Only the
        /// first four option groups are toggled; groups 5 to 8 keep their designer state.
        /// </summary>
        private void EnableSetwithTestMode()
        {

            if (radioButton1.Checked)
            {
                groupBox4.Enabled = false;
                gbSpec1.Enabled = false;
                gbOpt1.Enabled = false;
                gbSpec2.Enabled = false;
                gbOpt2.Enabled = false;
                gbSpec3.Enabled = false;
                gbOpt3.Enabled = false;
                gbSpec4.Enabled = false;
                gbOpt4.Enabled = false;
                groupBox6.Enabled = false;
                groupBox2.Enabled = false;
                txtStepName.Enabled = false;
                txtScriptName.Enabled = false;
                txtScriptRev.Enabled = false;
				txtTestItem.Enabled=false;
                txtErrLimitVal.Enabled = false;
                
            }
            else
            {
                groupBox4.Enabled = true;
                gbSpec1.Enabled = true;
                gbOpt1.Enabled = true;
                gbSpec2.Enabled = true;
                gbOpt2.Enabled = true;
                gbSpec3.Enabled = true;
                gbOpt3.Enabled = true;
                gbSpec4.Enabled = true;
                gbOpt4.Enabled = true;
                groupBox6.Enabled = true;
                groupBox2.Enabled = true;
                txtStepName.Enabled = true;
                txtScriptName.Enabled = true;
                txtScriptRev.Enabled = true;
				txtTestItem.Enabled = true;
                txtErrLimitVal.Enabled = true;
             }
        }

        /// <summary>
        /// Replaces every port's array with a fresh copy of temp, one MemberOverride per entry, so
        /// the ports do not share entry objects.
        /// </summary>
        private void ReSetTestConditionLocal(TestConditionStruct[] temp)
        {
            for (int i = 0; i < ListTestCondLocal.Count; i++)
            {
                ListTestCondLocal[i] = new TestConditionStruct[temp.Length];
                for (int j = 0; j < ListTestCondLocal[i].Length; j++)
                {
                    ListTestCondLocal[i][j] = new TestConditionStruct();
                    ListTestCondLocal[i][j].MemberOverride(temp[j]);
                }
            }
        }

        #region testmode

        /// <summary>
        /// Each of these helpers loads one of TestCondition's built-in default sequences into every
        /// port through ReSetTestConditionLocal; the number passed goes to TestCondition unchanged.
        /// </summary>
        void SetFullTestCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultCondition(8));
        }

        void SetQuickTestCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultShortTestCondition(9));
        }

        void SetDataEraseTestCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultDataEraseTestCondition(3));

        }

        void SetFullTestThanSeqRdVfyCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionthanSeqRdVerify(9));
        }


        void SetFullTestWithSeqRdVfyCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionWithSeqRdVerify(10));
        }

        void SetFullTestAddRepairCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionAddRepair(14));
        }

        void SetFullTestClearRDMCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionClearRDM(11));
        }

        void SetFullTestFormatUserAreaCondition()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionFormatUserArea(11));
        }

        void SetFullTestDSTLogClear()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionDSTLogClear(12));
        }

        void SetDefaultConditionDSTLogClearAndFormat()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionDSTLogClearAndFormat(12));
        }

        void SetFullTestSeqWriteRead()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionWithSeqWrAndRd(11));
        }

        void SetFullTestSeqReadWriteRead()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionWithSeqRdAndWrAndRd(12));
        }

        void SetFullTestMBRErase()
        {
            TestCondition TestConditionLocal = new TestCondition();
            ReSetTestConditionLocal((TestConditionStruct[])TestConditionLocal.SetDefaultConditionMBRErase(10));
        }

        #endregion

        



        /// <summary>
        /// Both mode radio buttons refresh the enabled state; CheckedChanged fires on the button
        /// losing its check as well as on the one gaining it.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            EnableSetwithTestMode();
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            EnableSetwithTestMode();
        }

        /// <summary>
        /// Apply does nothing until a sequence is selected.
        /// </summary>
        private void btnSaveAndClose_Click(object sender, EventArgs e)
        {
            if (Item_TestSeq.SelectedIndex == -1)
            {
                return;
            }
            SaveAndClose();
        }

        /// <summary>
        /// Runs every value box's Leave handler so that the shown entry holds the latest text
        /// before the save, whichever control had focus.
        /// </summary>
        private void btnScriptSave_Click(object sender, EventArgs e)
        {
            txtErrLimitVal_Leave(sender, e);
            txtOpt1Val_Leave(sender, e);
            txtOpt2Val_Leave(sender, e);
            txtOpt3Val_Leave(sender, e);
            txtOpt4Val_Leave(sender, e);
            txtOpt5Val_Leave(sender, e);
            txtOpt6Val_Leave(sender, e);
            txtOpt7Val_Leave(sender, e);
            txtOpt8Val_Leave(sender, e);
            txtSpec1Val_Leave(sender, e);
            txtSpec2Val_Leave(sender, e);
            txtSpec3Val_Leave(sender, e);
            txtSpec4Val_Leave(sender, e);
            ScriptSave();
        }

        /// <summary>
        /// Forces the box back to checked; the re-raised event then finds it already checked and
        /// changes nothing more.
        /// </summary>
        private void chckSavetoAll_CheckedChanged(object sender, EventArgs e)
        {
            chckSavetoAll.Checked = true;
        }

        /// <summary>
        /// Stores the slider value as a byte when focus leaves the slider.
        /// </summary>
        private void trackTestPercentage_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestLBAPercent = (byte)trackTestPercentage.Value;
        }

        private void trackInMidOut_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestLBAPercentIn0Mid1Out2 = (byte)trackInMidOut.Value;
        }
        /// <summary>
        /// Digit, point and backspace filter that the designer attaches to the option boxes and the
        /// error limit box.
        /// </summary>
        private void txtOpt1Val_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Regex regex = new Regex("[^\b0-9.]");
            if (regex.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Stores TestOption1 of the shown entry; an empty box is ignored.
        /// </summary>
        private void txtOpt1Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt1Val.Text == null) || (txtOpt1Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption1 = Convert.ToDouble(txtOpt1Val.Text);
        }

        private void labOpt1Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption1string = labOpt1Item.Text;
        }

        private void txtOpt2Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt2Val.Text == null) || (txtOpt2Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption2 = Convert.ToDouble(txtOpt2Val.Text);
        }

        private void labOpt2Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption2string = labOpt2Item.Text;
        }

        private void txtOpt3Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt3Val.Text == null) || (txtOpt3Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption3 = Convert.ToDouble(txtOpt3Val.Text);
        }

        private void labOpt3Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption3string = labOpt3Item.Text;
        }

        private void txtOpt4Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt4Val.Text == null) || (txtOpt4Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption4 = Convert.ToDouble(txtOpt4Val.Text);
        }

        private void labOpt4Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption4string = labOpt4Item.Text;
        }

        private void txtOpt5Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt5Val.Text == null) || (txtOpt5Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption5 = Convert.ToDouble(txtOpt5Val.Text);
        }

        private void labOpt5Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption5string = labOpt5Item.Text;
        }

        private void txtOpt6Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt6Val.Text == null) || (txtOpt6Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption6 = Convert.ToDouble(txtOpt6Val.Text);
        }

        private void labOpt6Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption6string = labOpt6Item.Text;
        }

        private void txtOpt7Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt7Val.Text == null) || (txtOpt7Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption7 = Convert.ToDouble(txtOpt7Val.Text);
        }

        private void labOpt7Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption7string = labOpt7Item.Text;
        }

        /// <summary>
        /// Option 8 is kept as text: the box's text goes into TestOption8string and is echoed in
        /// the label, while TestOption8 is left alone. The designer attaches no key filter to this
        /// box.
        /// </summary>
        private void txtOpt8Val_Leave(object sender, System.EventArgs e)
        {
            if ((txtOpt8Val.Text == null) || (txtOpt8Val.Text == ""))
            {
                return;
            }

            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption8string = txtOpt8Val.Text;
            labOpt8Item.Text = txtOpt8Val.Text;
        }

        /// <summary>
        /// Also copies from the text box, not from the label.
        /// </summary>
        private void labOpt8Item_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].TestOption8string = txtOpt8Val.Text;
        }

        /// <summary>
        /// Converts the error limit text with Convert.ToInt32; an empty or non-numeric text throws
        /// FormatException.
        /// </summary>
        private void txtErrLimitVal_Leave(object sender, System.EventArgs e)
        {
            ListTestCondLocal[portNo][SelectedTestItemNo].ErrorLimit = Convert.ToInt32(txtErrLimitVal.Text);
        }


        /// <summary>
        /// Returns 1 when a LOOP or GOTO before END has Spec1 equal to LabelNo, else 0. The
        /// comparison is on doubles, so label 3 matches a Spec1 of 3.0.
        /// </summary>
        private int ChecktheLabelisUsed(double LabelNo)
        {
            int index;
            int RetValue = 0;

            for (index = 1; index < ListTestCondLocal[portNo].Length; index++)
            {
                if ((ListTestCondLocal[portNo][index].ItemName.ToUpper() == "LOOP") || (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "GOTO"))
                {
                    if (ListTestCondLocal[portNo][index].Spec1 == LabelNo)
                    {
                        RetValue = 1;
                        break;
                    }
                }
                else if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "END")
                {
                    return RetValue;
                }
            }


            return RetValue;
        }

        /// <summary>
        /// Returns the array index of the LABEL before END whose Spec1 equals LabelNo, or 0 when
        /// there is none; index 0 is the header, so 0 never names a real label.
        /// </summary>
        private int GetItemNoFromLabelNo(int LabelNo)
        {
            int index;
            int RetValue = 0;

            for (index = 1; index < ListTestCondLocal[portNo].Length; index++)
            {
                if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "LABEL")
                {
                    if (ListTestCondLocal[portNo][index].Spec1 == LabelNo)
                    {
                        RetValue = index;
                        break;
                    }
                }
                else if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "END")
                {
                    return RetValue;
                }
            }

            return RetValue;
        }


        /// <summary>
        /// Puts the smallest positive label number not yet used by a LABEL before END into
        /// cmbLabelNo as its only item. Each candidate is tested by scanning to END: a matching
        /// label moves on to the next candidate, and reaching END adds the candidate. Example:
        /// labels 1, 2 and 4 give 3. If the array has no END, nothing is added inside the loop, and
        /// 10000 is added after it.
        /// </summary>
        private void GetNextLabelNo()
        {
            int index;
            int LabelCount = 0;

            cmbLabelNo.Items.Clear();

            for (LabelCount = 1; LabelCount < 10000; LabelCount++)
            {
                for (index = 1; index < ListTestCondLocal[portNo].Length; index++)
                {
                    if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "LABEL")
                    {
                        if (ListTestCondLocal[portNo][index].Spec1 == LabelCount)
                        {

                            break;
                        }
                    }
                    else if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "END")
                    {
                        cmbLabelNo.Items.Add(LabelCount.ToString());

                        return;
                    }
                }
            }
            cmbLabelNo.Items.Add(LabelCount.ToString());



        }

        /// <summary>
        /// Lists the label numbers of all LABEL entries before END. The designer sets cmbLabelNo to
        /// Sorted, so the order is by text: 1, 10, 2.
        /// </summary>
        private void GetCurrentLabelNos()
        {
            int index;


            cmbLabelNo.Items.Clear();

            for (index = 1; index < ListTestCondLocal[portNo].Length; index++)
            {
                if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "LABEL")
                {
                    cmbLabelNo.Items.Add(ListTestCondLocal[portNo][index].Spec1.ToString());
                }
                else if (ListTestCondLocal[portNo][index].ItemName.ToUpper() == "END")
                {
                    return;
                }
            }


        }
        /// <summary>
        /// Shows the label combo only for LABEL, LOOP and GOTO, compared case-insensitively, and
        /// preselects its first item: the next free number for LABEL, and the first label by text
        /// for LOOP and GOTO.
        /// </summary>
        private void CmbLabelNoUpdate()
        {
            if (cmbTestItemName.Text.ToUpper() == "LABEL")
            {
                GetNextLabelNo();
                cmbLabelNo.Visible = true;
            }
            else if ((cmbTestItemName.Text.ToUpper() == "LOOP") || cmbTestItemName.Text.ToUpper() == "GOTO")
            {
                GetCurrentLabelNos();
                cmbLabelNo.Visible = true;
            }
            else
            {
                cmbLabelNo.Visible = false;
                return;

            }

            if (cmbLabelNo.Items.Count > 0)
            {
                cmbLabelNo.SelectedIndex = 0;

            }


        }
        private void cmbTestItemName_TextChanged(object sender, EventArgs e)
        {
            CmbLabelNoUpdate();
        }

        /// <summary>
        /// Accepts only file drops, shown as a copy.
        /// </summary>
        private void Item_TestSeq_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Copies dropped script files into the sct folder and lists them. The pattern is not
        /// anchored, so any path containing .sct matches. Each file is loaded before copying, so an
        /// unreadable one is neither listed nor copied. An existing target asks first: No ends the
        /// whole drop, and Yes allows overwriting when the dropped file is not the target itself.
        /// Only the last load error is reported, once, after the loop.
        /// </summary>
        private void Item_TestSeq_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            Regex myRegex = new Regex(@"[\w\W]*\.sct");
            System.IO.FileInfo fileinfo;

            FileWriteRead fwr = new FileWriteRead();
            bool overWrite = false;
            string toPath = "";
            TestConditionStruct[] TestConditionLocal;

            string errorStr = "";
            foreach (string filename in files)
            {
                if (myRegex.IsMatch(filename))
                {
                    overWrite = false;
                    fileinfo = new System.IO.FileInfo(filename);
                    toPath = Application.StartupPath + "\\sct\\" + fileinfo.Name;
                    if (File.Exists(toPath))
                    {
                        if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show("Same sequence file name is found. Are you sure to replace with the new one ?", "Warning!!",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button2))
                        {
                            if (toPath != filename)
                            {
                                overWrite = true;
                            }
                        }
                        else { return; }
                    }
                    try
                    {
                        TestConditionLocal = (TestConditionStruct[])fwr.FileLoad(filename);
                        Item_TestSeq.Items.Add(TestConditionLocal[0].ItemNameForDisplay);
                        fileinfo.CopyTo(toPath, overWrite);
                    }
                    catch (SerializationException)
                    {
                        errorStr = "This script file cannot be used with VelviBex version " + Form1.pProgramREV.ToString() + ".\r\n" +
                            "Please use the right script file for this VelviBex version.";
                    }
                    catch (InvalidCastException)
                    {
                        errorStr = "This script file cannot be used with VelviBex version " + Form1.pProgramREV.ToString() + ".\r\n" +
                            "Please use the right script file for this VelviBex version.";
                    }

                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Not Sequence File !!");
                }

            }
            if (errorStr != "")
            {
                System.Windows.Forms.MessageBox.Show(errorStr);
            }



        }

        /// <summary>
        /// Stores the revision in the header; Convert.ToByte accepts 0 to 255 and throws outside
        /// that range.
        /// </summary>
        private void txtScriptRev_Leave(object sender, EventArgs e)
        {
            ListTestCondLocal[portNo][0].Rev = Convert.ToByte(txtScriptRev.Text);
        }

        /// <summary>
        /// Every selection change, including one made by code in the load handler, replaces all
        /// ports with DefTest's structure for the new index, so unsaved edits are dropped.
        /// </summary>
        private void Item_TestSeq_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReSetTestConditionLocal(DefTest.GetTestStructure(Item_TestSeq.SelectedIndex));
        }

        /// <summary>
        /// Close requests are refused while blCloseAccept is true; the buttons clear it before
        /// calling Close.
        /// </summary>
        private void frmSetTestCond_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = blCloseAccept;
        }

        /// <summary>
        /// Visible only from security level 20; lets an editor close the form without applying.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            blCloseAccept = false;
            Close();
        }
    }
}
