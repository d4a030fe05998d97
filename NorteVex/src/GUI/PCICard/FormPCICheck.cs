/*!
 * @file
 * @brief PCI カード情報画面処理
 * @version 1.0.0
 * @date 2007/07/30
 */
#region <Assembly list>
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Xml;
using System.IO;

using SelviNor;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATATestSequence;


using VelviBex.LEDOperations;
#endregion

namespace NorteVex.GUI.PCICard
{
    /// <summary>
    /// PCI カード情報メインフォームクラス
    /// </summary>
    /// <remarks>
    /// ATA PCIカード情報設定画面です。
    ///  ・ポートのCHECK
    ///  ・PCIのConfiguration 制御
    /// 
    /// * INDEX *
    /// 010 : 初期化
    /// 020 : Windows Form Designerによって生成されたコード
    /// 030 : PCIカード情報参照
    /// 040 : DataSet作成
    /// 050 : 表示用DataSet作成
    /// 060 : ボタン・TEXTボックス制御
    /// </remarks>
    public class FormPCICheck : System.Windows.Forms.Form
    {
        //変数の定義
        private uint m_uiSystemDrvAddr;
        /// <summary>
        /// Name of the LED device, copied from Form1.pLEDDeviceName at the end of each constructor
        /// and handed to CLEDOperations when the Load event runs, so it has to be set before the
        /// form is first shown.
        /// </summary>
        private string sLEDDeviceName = "";
        /// <summary>
        /// LED controller created in the Load handler. Its pOpen flag decides whether the LED Check
        /// button stays visible, and btnLEDCheck_Click reinitialises it before each run.
        /// </summary>
        VelviBex.LEDOperations.CLEDOperations m_LedIO;

        private TabControl tabControl1;
        private TabPage tabPage1;
        /// <summary>
        /// Bound to myDataSet's "ATACardInfo" table. Other methods address it by cell: column 1
        /// holds the port number string ("0" to "9", "NA" or blank) and column 12 holds the drive
        /// serial.
        /// </summary>
        private DataGrid dataGrid1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		private Button btnCancel;
		private Button btnSaveClose;
        /// <summary>
        /// ATA port grid data, with an "ATACardInfo" table and a "Detail" table linked through the
        /// "No" column. MakeAndDispDataSet creates it, portinfo.xml refills it, scan results are
        /// merged into it, and SaveGridDataToXML writes it back when its flag is 0.
        /// </summary>
        private DataSet myDataSet;
        /// <summary>
        /// Server grid data holding the "ServerCardInfo" table. Unlike myDataSet it is rebuilt
        /// wholesale from CardInfoDataSrv after a scan, and it is written to portinfoForServer.xml
        /// with flag 1.
        /// </summary>
        private DataSet myDataSet2;
        /// <summary>
        /// Flag values passed to SaveGridDataToXML: 0 selects myDataSet and 1 selects myDataSet2,
        /// matching the ATA and SCSI constants inside that method.
        /// </summary>
        private byte GridForATA = 0;
        private byte GridForSCSI = 1;

        private Button btnScanPCI;
        /// <summary>
        /// Static, so the card list is shared by every instance of the form. LoadXMLfile and
        /// ScanPCI replace it, and Dispose sets it to null.
        /// </summary>
        private static CardInfoStruct[] CardInfoData;   //カード情報
        /// <summary>
        /// Only SetCardInfoHBA fills this array, so when a constructor builds the server grid it
        /// holds whatever an earlier scan left, or null after a Dispose.
        /// </summary>
        private static CardInfoStructForServer[] CardInfoDataSrv;


        /// <summary>
        /// FormClosing copies this into e.Cancel, so every close request is refused while it is
        /// true. The Save &amp; Close and Cancel handlers clear it before calling Close.
        /// </summary>
        private bool blCloseAccept = true;                  // close control flag  true=OKCloseクリック後

        private TabPage tabPCIInfoServer;
        private DataGrid dataGrid2;
        private TabPage tabPCIConfig;
        private TextBox txtPCIConfig;
        private Label label5;
        private Label label4;
        private Label label3;
        /// <summary>
        /// The configuration-tab scan fills this with "vendor,device" hex pairs, and picking one
        /// copies the pair into the vendor and device text boxes.
        /// </summary>
        private ComboBox cmbPCICardSelect;
        private Button btnGetPCIConfig;
        private TextBox txtPCI_DeviceID;
        private TextBox txtPCI_VendorID;
        private Label label7;
        private Label label6;
        private GroupBox grTransferMode;
        private RadioButton rbtnTransDWORD;
        private RadioButton rbtnTransWORD;
        private RadioButton rbtnTransByte;
        private GroupBox grReadFromBoard;
        private Label label9;
        private Label label8;
        private TextBox txtAddrType;
        private ComboBox cmbAddrSpace;
        private Button btnRdFromBard;
        private TextBox txtRdBoardValue;
        private TextBox txtRdBoardOffset;
        private Button btnPCIConf_ScanPCI;
        private TextBox txtAddSpace;
        private TextBox txtReadBytes;
        private Label label10;
        private Button btnWriteFromBoard;

        private Label label11;
        private TextBox txtPCI_SlotID;
        private Label label12;
        private GroupBox grDirect;
        private Button btnDirectWr;
        private Button btnDirectRd;
        private Label label14;
        private TextBox txtDirectValue;
        private Label label13;
        private TextBox txtDirectAddr;
        private Button button4;
        private Button button5;
        /// <summary>
        /// Hidden and disabled by the designer code, so the user cannot change its Checked state.
        /// The scan handlers pass that state on as AllPortuseFlag.
        /// </summary>
        private CheckBox chkAllPortuseFlag;
        private Button btnScanDevice;

        private Button[] butRegRd = new Button[10];          //all off
        private Button[] butRegWt = new Button[10];          //all off
        private TextBox[] txtReg = new TextBox[9];          //all off

        /// <summary>
        /// Editing control of grid column 1 (the port number column). MakeAndDispDataSet captures
        /// it so that each committed choice can be checked for duplicate ports.
        /// </summary>
        private ComboBox cb;
        private Button btnLEDCheck;
        private Button btnAll_NA;


		//Constractor/////////////////////////////////////////////////////////////////
		//Context:Constructer of this class
		//Argument:null
		//Return:null
		//Histroy:2007/06/04 Constructed.
		//Note:
        /****************************************************************************
         * 機能説明
         *	コンストラクタ
         * 
         * 入力
         *	なし
         * 
         * 戻り値
         *	なし
         ****************************************************************************/

		public FormPCICheck()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// PCI Configuration タブは表示しない
            tabControl1.TabPages.Remove(tabPCIConfig);

			//------ cardinfo.xml を読み込む ------
			LoadXMLfile(0);

            //------ Item column 作成（PCI Chip情報、カード情報）------
            // Serial No の部分 blank.
            MakeAndDispDataSet(false);

			//------ record（絡み）を作る ------
			// portinfo.xmlを読み込む 
            // dataset作成
            LoadGridDataFromXML();

            // Copied after the grids are built. It is used by the Load handler, which runs later
            // when the form is first shown.
            sLEDDeviceName = Form1.pLEDDeviceName;
        }

        /// <summary>
        /// PCICheck用画面の作成
        /// </summary>
        /// <param name="uiSysDrvAddr">選択しているディスプレイボード情報</param>
        public FormPCICheck(uint uiSysDrvAddr)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // PCI Configuration タブは表示しない
            this.tabControl1.TabPages.Remove(this.tabPCIConfig);

            // Stored before MakeAndDispDataSet runs because that method passes it to PortDataSet.
            // The parameterless constructor leaves it at 0.
            m_uiSystemDrvAddr = uiSysDrvAddr;

            //------ cardinfo.xml を読み込む ------
            LoadXMLfile(0);

            //------ Item column 作成（PCI Chip情報、カード情報）------
            // Serial No の部分 blank.
            MakeAndDispDataSet(false);

            //------ record（絡み）を作る ------
            // portinfo.xmlを読み込む 
            // dataset作成
            LoadGridDataFromXML();

            // 新名称の使用
            ConvertToNewPCICheckFormat();
            sLEDDeviceName = Form1.pLEDDeviceName;
        }


        //////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// PCI カード情報 DataSet 破棄
        /// </summary>
        /// <remarks>
        /// カード情報の解放と DataSet の解放を行います。
        /// </remarks>
        /// <param></param>
        /// <returns></returns>
        /// <overrides>非承認</overrides>
        /// <history>new 2009/07/--</history>
        //////////////////////////////////////////////////////////////////////////////
        protected override void Dispose(bool disposing)
        {           
            // DataSetの破棄
			CardInfoDataSrv = null;
			// Both static card arrays are cleared whether or not disposing is true, so the next
			// form instance has to reload them through LoadXMLfile or ScanPCI.
			CardInfoData = null;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
			this.btnSaveClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.tabPCIInfoServer = new System.Windows.Forms.TabPage();
            this.dataGrid2 = new System.Windows.Forms.DataGrid();
            this.tabPCIConfig = new System.Windows.Forms.TabPage();
            this.grDirect = new System.Windows.Forms.GroupBox();
            this.button5 = new System.Windows.Forms.Button();
            this.btnDirectWr = new System.Windows.Forms.Button();
            this.btnDirectRd = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.txtDirectValue = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtDirectAddr = new System.Windows.Forms.TextBox();
            this.txtPCI_SlotID = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtAddSpace = new System.Windows.Forms.TextBox();
            this.btnPCIConf_ScanPCI = new System.Windows.Forms.Button();
            this.txtAddrType = new System.Windows.Forms.TextBox();
            this.cmbAddrSpace = new System.Windows.Forms.ComboBox();
            this.grReadFromBoard = new System.Windows.Forms.GroupBox();
            this.button4 = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.btnWriteFromBoard = new System.Windows.Forms.Button();
            this.txtReadBytes = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnRdFromBard = new System.Windows.Forms.Button();
            this.txtRdBoardValue = new System.Windows.Forms.TextBox();
            this.txtRdBoardOffset = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.grTransferMode = new System.Windows.Forms.GroupBox();
            this.rbtnTransDWORD = new System.Windows.Forms.RadioButton();
            this.rbtnTransWORD = new System.Windows.Forms.RadioButton();
            this.rbtnTransByte = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPCI_DeviceID = new System.Windows.Forms.TextBox();
            this.txtPCI_VendorID = new System.Windows.Forms.TextBox();
            this.cmbPCICardSelect = new System.Windows.Forms.ComboBox();
            this.btnGetPCIConfig = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPCIConfig = new System.Windows.Forms.TextBox();
            this.btnScanPCI = new System.Windows.Forms.Button();
            this.chkAllPortuseFlag = new System.Windows.Forms.CheckBox();
            this.btnScanDevice = new System.Windows.Forms.Button();
            this.btnLEDCheck = new System.Windows.Forms.Button();
            this.btnAll_NA = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.tabPCIInfoServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
            this.tabPCIConfig.SuspendLayout();
            this.grDirect.SuspendLayout();
            this.grReadFromBoard.SuspendLayout();
            this.grTransferMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Location = new System.Drawing.Point(682, 494);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSaveClose
            // 
            this.btnSaveClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveClose.Location = new System.Drawing.Point(576, 494);
            this.btnSaveClose.Name = "btnSaveClose";
            this.btnSaveClose.Size = new System.Drawing.Size(100, 32);
            this.btnSaveClose.TabIndex = 31;
            this.btnSaveClose.Text = "Save && Close";
            this.btnSaveClose.Click += new System.EventHandler(this.btnSaveClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPCIInfoServer);
            this.tabControl1.Controls.Add(this.tabPCIConfig);
            this.tabControl1.ItemSize = new System.Drawing.Size(59, 17);
            this.tabControl1.Location = new System.Drawing.Point(8, 9);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(772, 468);
            this.tabControl1.TabIndex = 22;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dataGrid1);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(764, 443);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "ATA PCI Card Information";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dataGrid1
            // 
            this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid1.DataMember = "";
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(8, 8);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Size = new System.Drawing.Size(750, 432);
            this.dataGrid1.TabIndex = 0;
            // 
            // tabPCIInfoServer
            // 
            this.tabPCIInfoServer.Controls.Add(this.dataGrid2);
            this.tabPCIInfoServer.Location = new System.Drawing.Point(4, 21);
            this.tabPCIInfoServer.Name = "tabPCIInfoServer";
            this.tabPCIInfoServer.Padding = new System.Windows.Forms.Padding(3);
            this.tabPCIInfoServer.Size = new System.Drawing.Size(764, 443);
            this.tabPCIInfoServer.TabIndex = 3;
            this.tabPCIInfoServer.Text = "SERVER ASPI Card Information";
            this.tabPCIInfoServer.UseVisualStyleBackColor = true;
            // 
            // dataGrid2
            // 
            this.dataGrid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid2.DataMember = "";
            this.dataGrid2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid2.Location = new System.Drawing.Point(8, 8);
            this.dataGrid2.Name = "dataGrid2";
            this.dataGrid2.Size = new System.Drawing.Size(750, 432);
            this.dataGrid2.TabIndex = 1;
            // 
            // tabPCIConfig
            // 
            this.tabPCIConfig.Controls.Add(this.grDirect);
            this.tabPCIConfig.Controls.Add(this.txtPCI_SlotID);
            this.tabPCIConfig.Controls.Add(this.label12);
            this.tabPCIConfig.Controls.Add(this.txtAddSpace);
            this.tabPCIConfig.Controls.Add(this.btnPCIConf_ScanPCI);
            this.tabPCIConfig.Controls.Add(this.txtAddrType);
            this.tabPCIConfig.Controls.Add(this.cmbAddrSpace);
            this.tabPCIConfig.Controls.Add(this.grReadFromBoard);
            this.tabPCIConfig.Controls.Add(this.grTransferMode);
            this.tabPCIConfig.Controls.Add(this.label7);
            this.tabPCIConfig.Controls.Add(this.label6);
            this.tabPCIConfig.Controls.Add(this.txtPCI_DeviceID);
            this.tabPCIConfig.Controls.Add(this.txtPCI_VendorID);
            this.tabPCIConfig.Controls.Add(this.cmbPCICardSelect);
            this.tabPCIConfig.Controls.Add(this.btnGetPCIConfig);
            this.tabPCIConfig.Controls.Add(this.label5);
            this.tabPCIConfig.Controls.Add(this.label4);
            this.tabPCIConfig.Controls.Add(this.label3);
            this.tabPCIConfig.Controls.Add(this.txtPCIConfig);
            this.tabPCIConfig.Location = new System.Drawing.Point(4, 21);
            this.tabPCIConfig.Name = "tabPCIConfig";
            this.tabPCIConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabPCIConfig.Size = new System.Drawing.Size(764, 443);
            this.tabPCIConfig.TabIndex = 2;
            this.tabPCIConfig.Text = "PCI Configuration";
            this.tabPCIConfig.UseVisualStyleBackColor = true;
            // 
            // grDirect
            // 
            this.grDirect.Controls.Add(this.button5);
            this.grDirect.Controls.Add(this.btnDirectWr);
            this.grDirect.Controls.Add(this.btnDirectRd);
            this.grDirect.Controls.Add(this.label14);
            this.grDirect.Controls.Add(this.txtDirectValue);
            this.grDirect.Controls.Add(this.label13);
            this.grDirect.Controls.Add(this.txtDirectAddr);
            this.grDirect.Location = new System.Drawing.Point(199, 239);
            this.grDirect.Name = "grDirect";
            this.grDirect.Size = new System.Drawing.Size(172, 119);
            this.grDirect.TabIndex = 18;
            this.grDirect.TabStop = false;
            this.grDirect.Text = "Direct";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(59, 63);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 6;
            this.button5.Text = "button5";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // btnDirectWr
            // 
            this.btnDirectWr.Location = new System.Drawing.Point(61, 90);
            this.btnDirectWr.Name = "btnDirectWr";
            this.btnDirectWr.Size = new System.Drawing.Size(48, 23);
            this.btnDirectWr.TabIndex = 5;
            this.btnDirectWr.Text = "Write";
            this.btnDirectWr.UseVisualStyleBackColor = true;
            this.btnDirectWr.Click += new System.EventHandler(this.btnDirectWr_Click);
            // 
            // btnDirectRd
            // 
            this.btnDirectRd.Location = new System.Drawing.Point(8, 90);
            this.btnDirectRd.Name = "btnDirectRd";
            this.btnDirectRd.Size = new System.Drawing.Size(47, 23);
            this.btnDirectRd.TabIndex = 4;
            this.btnDirectRd.Text = "Read";
            this.btnDirectRd.UseVisualStyleBackColor = true;
            this.btnDirectRd.Click += new System.EventHandler(this.btnDirectRd_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 40);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(32, 12);
            this.label14.TabIndex = 3;
            this.label14.Text = "value";
            // 
            // txtDirectValue
            // 
            this.txtDirectValue.Location = new System.Drawing.Point(59, 37);
            this.txtDirectValue.Name = "txtDirectValue";
            this.txtDirectValue.Size = new System.Drawing.Size(100, 19);
            this.txtDirectValue.TabIndex = 2;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 15);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 12);
            this.label13.TabIndex = 1;
            this.label13.Text = "Address";
            // 
            // txtDirectAddr
            // 
            this.txtDirectAddr.Location = new System.Drawing.Point(59, 12);
            this.txtDirectAddr.Name = "txtDirectAddr";
            this.txtDirectAddr.Size = new System.Drawing.Size(100, 19);
            this.txtDirectAddr.TabIndex = 0;
            // 
            // txtPCI_SlotID
            // 
            this.txtPCI_SlotID.Location = new System.Drawing.Point(74, 104);
            this.txtPCI_SlotID.Name = "txtPCI_SlotID";
            this.txtPCI_SlotID.Size = new System.Drawing.Size(120, 19);
            this.txtPCI_SlotID.TabIndex = 17;
            this.txtPCI_SlotID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 104);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 12);
            this.label12.TabIndex = 16;
            this.label12.Text = "Slot ID";
            // 
            // txtAddSpace
            // 
            this.txtAddSpace.Location = new System.Drawing.Point(87, 153);
            this.txtAddSpace.Name = "txtAddSpace";
            this.txtAddSpace.Size = new System.Drawing.Size(107, 19);
            this.txtAddSpace.TabIndex = 15;
            this.txtAddSpace.Text = "0";
            this.txtAddSpace.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnPCIConf_ScanPCI
            // 
            this.btnPCIConf_ScanPCI.Location = new System.Drawing.Point(5, 9);
            this.btnPCIConf_ScanPCI.Name = "btnPCIConf_ScanPCI";
            this.btnPCIConf_ScanPCI.Size = new System.Drawing.Size(191, 23);
            this.btnPCIConf_ScanPCI.TabIndex = 14;
            this.btnPCIConf_ScanPCI.Text = "Scan PCI Card";
            this.btnPCIConf_ScanPCI.UseVisualStyleBackColor = true;
            this.btnPCIConf_ScanPCI.Click += new System.EventHandler(this.btnPCIConf_ScanPCI_Click);
            // 
            // txtAddrType
            // 
            this.txtAddrType.BackColor = System.Drawing.SystemColors.Control;
            this.txtAddrType.Enabled = false;
            this.txtAddrType.Location = new System.Drawing.Point(87, 175);
            this.txtAddrType.Name = "txtAddrType";
            this.txtAddrType.Size = new System.Drawing.Size(107, 19);
            this.txtAddrType.TabIndex = 13;
            this.txtAddrType.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbAddrSpace
            // 
            this.cmbAddrSpace.FormattingEnabled = true;
            this.cmbAddrSpace.Location = new System.Drawing.Point(87, 152);
            this.cmbAddrSpace.Name = "cmbAddrSpace";
            this.cmbAddrSpace.Size = new System.Drawing.Size(107, 20);
            this.cmbAddrSpace.TabIndex = 12;
            this.cmbAddrSpace.Visible = false;
            // 
            // grReadFromBoard
            // 
            this.grReadFromBoard.Controls.Add(this.button4);
            this.grReadFromBoard.Controls.Add(this.label11);
            this.grReadFromBoard.Controls.Add(this.btnWriteFromBoard);
            this.grReadFromBoard.Controls.Add(this.txtReadBytes);
            this.grReadFromBoard.Controls.Add(this.label10);
            this.grReadFromBoard.Controls.Add(this.btnRdFromBard);
            this.grReadFromBoard.Controls.Add(this.txtRdBoardValue);
            this.grReadFromBoard.Controls.Add(this.txtRdBoardOffset);
            this.grReadFromBoard.Controls.Add(this.label9);
            this.grReadFromBoard.Controls.Add(this.label8);
            this.grReadFromBoard.Location = new System.Drawing.Point(6, 239);
            this.grReadFromBoard.Name = "grReadFromBoard";
            this.grReadFromBoard.Size = new System.Drawing.Size(188, 120);
            this.grReadFromBoard.TabIndex = 11;
            this.grReadFromBoard.TabStop = false;
            this.grReadFromBoard.Text = "Read From Board";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(90, 21);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(17, 12);
            this.label11.TabIndex = 7;
            this.label11.Text = "0x";
            // 
            // btnWriteFromBoard
            // 
            this.btnWriteFromBoard.Location = new System.Drawing.Point(59, 90);
            this.btnWriteFromBoard.Name = "btnWriteFromBoard";
            this.btnWriteFromBoard.Size = new System.Drawing.Size(48, 23);
            this.btnWriteFromBoard.TabIndex = 6;
            this.btnWriteFromBoard.Text = "Write";
            this.btnWriteFromBoard.UseVisualStyleBackColor = true;
            this.btnWriteFromBoard.Click += new System.EventHandler(this.btnWriteFromBoard_Click);
            // 
            // txtReadBytes
            // 
            this.txtReadBytes.Location = new System.Drawing.Point(107, 40);
            this.txtReadBytes.Name = "txtReadBytes";
            this.txtReadBytes.Size = new System.Drawing.Size(75, 19);
            this.txtReadBytes.TabIndex = 5;
            this.txtReadBytes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(4, 40);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(35, 12);
            this.label10.TabIndex = 4;
            this.label10.Text = "Count";
            // 
            // btnRdFromBard
            // 
            this.btnRdFromBard.Location = new System.Drawing.Point(6, 90);
            this.btnRdFromBard.Name = "btnRdFromBard";
            this.btnRdFromBard.Size = new System.Drawing.Size(48, 23);
            this.btnRdFromBard.TabIndex = 0;
            this.btnRdFromBard.Text = "Read";
            this.btnRdFromBard.UseVisualStyleBackColor = true;
            this.btnRdFromBard.Click += new System.EventHandler(this.btnRdFromBard_Click);
            // 
            // txtRdBoardValue
            // 
            this.txtRdBoardValue.Location = new System.Drawing.Point(59, 65);
            this.txtRdBoardValue.Name = "txtRdBoardValue";
            this.txtRdBoardValue.Size = new System.Drawing.Size(123, 19);
            this.txtRdBoardValue.TabIndex = 3;
            this.txtRdBoardValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRdBoardOffset
            // 
            this.txtRdBoardOffset.Location = new System.Drawing.Point(107, 15);
            this.txtRdBoardOffset.Name = "txtRdBoardOffset";
            this.txtRdBoardOffset.Size = new System.Drawing.Size(75, 19);
            this.txtRdBoardOffset.TabIndex = 2;
            this.txtRdBoardOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(4, 65);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 12);
            this.label9.TabIndex = 1;
            this.label9.Text = "VALUE";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "OFFSET";
            // 
            // grTransferMode
            // 
            this.grTransferMode.Controls.Add(this.rbtnTransDWORD);
            this.grTransferMode.Controls.Add(this.rbtnTransWORD);
            this.grTransferMode.Controls.Add(this.rbtnTransByte);
            this.grTransferMode.Location = new System.Drawing.Point(6, 194);
            this.grTransferMode.Name = "grTransferMode";
            this.grTransferMode.Size = new System.Drawing.Size(188, 39);
            this.grTransferMode.TabIndex = 10;
            this.grTransferMode.TabStop = false;
            this.grTransferMode.Text = "Transfer Mode";
            // 
            // rbtnTransDWORD
            // 
            this.rbtnTransDWORD.AutoSize = true;
            this.rbtnTransDWORD.Location = new System.Drawing.Point(118, 18);
            this.rbtnTransDWORD.Name = "rbtnTransDWORD";
            this.rbtnTransDWORD.Size = new System.Drawing.Size(64, 16);
            this.rbtnTransDWORD.TabIndex = 2;
            this.rbtnTransDWORD.TabStop = true;
            this.rbtnTransDWORD.Text = "DWORD";
            this.rbtnTransDWORD.UseVisualStyleBackColor = true;
            // 
            // rbtnTransWORD
            // 
            this.rbtnTransWORD.AutoSize = true;
            this.rbtnTransWORD.Location = new System.Drawing.Point(59, 18);
            this.rbtnTransWORD.Name = "rbtnTransWORD";
            this.rbtnTransWORD.Size = new System.Drawing.Size(56, 16);
            this.rbtnTransWORD.TabIndex = 1;
            this.rbtnTransWORD.TabStop = true;
            this.rbtnTransWORD.Text = "WORD";
            this.rbtnTransWORD.UseVisualStyleBackColor = true;
            // 
            // rbtnTransByte
            // 
            this.rbtnTransByte.AutoSize = true;
            this.rbtnTransByte.Location = new System.Drawing.Point(6, 18);
            this.rbtnTransByte.Name = "rbtnTransByte";
            this.rbtnTransByte.Size = new System.Drawing.Size(47, 16);
            this.rbtnTransByte.TabIndex = 0;
            this.rbtnTransByte.TabStop = true;
            this.rbtnTransByte.Text = "Byte";
            this.rbtnTransByte.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 175);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(76, 12);
            this.label7.TabIndex = 9;
            this.label7.Text = "Address Type";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 154);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 12);
            this.label6.TabIndex = 8;
            this.label6.Text = "Address Space";
            // 
            // txtPCI_DeviceID
            // 
            this.txtPCI_DeviceID.Location = new System.Drawing.Point(74, 83);
            this.txtPCI_DeviceID.Name = "txtPCI_DeviceID";
            this.txtPCI_DeviceID.Size = new System.Drawing.Size(120, 19);
            this.txtPCI_DeviceID.TabIndex = 6;
            this.txtPCI_DeviceID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPCI_VendorID
            // 
            this.txtPCI_VendorID.Location = new System.Drawing.Point(74, 61);
            this.txtPCI_VendorID.Name = "txtPCI_VendorID";
            this.txtPCI_VendorID.Size = new System.Drawing.Size(120, 19);
            this.txtPCI_VendorID.TabIndex = 0;
            this.txtPCI_VendorID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbPCICardSelect
            // 
            this.cmbPCICardSelect.FormattingEnabled = true;
            this.cmbPCICardSelect.Location = new System.Drawing.Point(74, 38);
            this.cmbPCICardSelect.Name = "cmbPCICardSelect";
            this.cmbPCICardSelect.Size = new System.Drawing.Size(120, 20);
            this.cmbPCICardSelect.TabIndex = 5;
            this.cmbPCICardSelect.SelectionChangeCommitted += new System.EventHandler(this.cmbPCICardSelect_SelectionChangeCommitted);
            // 
            // btnGetPCIConfig
            // 
            this.btnGetPCIConfig.Location = new System.Drawing.Point(5, 128);
            this.btnGetPCIConfig.Name = "btnGetPCIConfig";
            this.btnGetPCIConfig.Size = new System.Drawing.Size(189, 23);
            this.btnGetPCIConfig.TabIndex = 4;
            this.btnGetPCIConfig.Text = "Get PCI Config Dump";
            this.btnGetPCIConfig.UseVisualStyleBackColor = true;
            this.btnGetPCIConfig.Click += new System.EventHandler(this.btnGetPCIConfig_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 82);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "Device ID";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "Vendor ID";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "PCI Card";
            // 
            // txtPCIConfig
            // 
            this.txtPCIConfig.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPCIConfig.Location = new System.Drawing.Point(200, 9);
            this.txtPCIConfig.Multiline = true;
            this.txtPCIConfig.Name = "txtPCIConfig";
            this.txtPCIConfig.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtPCIConfig.Size = new System.Drawing.Size(602, 224);
            this.txtPCIConfig.TabIndex = 0;
            this.txtPCIConfig.WordWrap = false;
            // 
            // btnScanPCI
            // 
            this.btnScanPCI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnScanPCI.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnScanPCI.Location = new System.Drawing.Point(152, 494);
            this.btnScanPCI.Name = "btnScanPCI";
            this.btnScanPCI.Size = new System.Drawing.Size(100, 32);
            this.btnScanPCI.TabIndex = 17;
            this.btnScanPCI.Text = "Scan PCI Card";
            this.btnScanPCI.Click += new System.EventHandler(this.btnScanPCI_Click);
            // 
            // chkAllPortuseFlag
            // 
            this.chkAllPortuseFlag.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.chkAllPortuseFlag.Enabled = false;
            this.chkAllPortuseFlag.Location = new System.Drawing.Point(8, 483);
            this.chkAllPortuseFlag.Name = "chkAllPortuseFlag";
            this.chkAllPortuseFlag.Size = new System.Drawing.Size(118, 21);
            this.chkAllPortuseFlag.TabIndex = 38;
            this.chkAllPortuseFlag.Text = "All Port Use Flag";
            this.chkAllPortuseFlag.Visible = false;
            // 
            // btnScanDevice
            // 
            this.btnScanDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnScanDevice.Location = new System.Drawing.Point(258, 494);
            this.btnScanDevice.Name = "btnScanDevice";
            this.btnScanDevice.Size = new System.Drawing.Size(86, 32);
            this.btnScanDevice.TabIndex = 39;
            this.btnScanDevice.Text = "Scan Device";
            this.btnScanDevice.UseVisualStyleBackColor = true;
            this.btnScanDevice.Click += new System.EventHandler(this.btnScanDevice_Click);
            // 
            // btnLEDCheck
            // 
            this.btnLEDCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLEDCheck.Location = new System.Drawing.Point(350, 494);
            this.btnLEDCheck.Name = "btnLEDCheck";
            this.btnLEDCheck.Size = new System.Drawing.Size(82, 32);
            this.btnLEDCheck.TabIndex = 40;
            this.btnLEDCheck.Text = "LED Check";
            this.btnLEDCheck.UseVisualStyleBackColor = true;
            this.btnLEDCheck.Click += new System.EventHandler(this.btnLEDCheck_Click);
            // 
            // btnAll_NA
            // 
            this.btnAll_NA.Location = new System.Drawing.Point(8, 510);
            this.btnAll_NA.Name = "btnAll_NA";
            this.btnAll_NA.Size = new System.Drawing.Size(47, 24);
            this.btnAll_NA.TabIndex = 41;
            this.btnAll_NA.Text = "All NA";
            this.btnAll_NA.UseVisualStyleBackColor = true;
            this.btnAll_NA.Click += new System.EventHandler(this.btnAll_NA_Click);
            this.btnAll_NA.Visible = false;
            // 
            // FormPCICheck
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(792, 538);
            this.Controls.Add(this.btnAll_NA);
            this.Controls.Add(this.btnLEDCheck);
            this.Controls.Add(this.btnScanDevice);
            this.Controls.Add(this.chkAllPortuseFlag);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSaveClose);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnScanPCI);
            this.MinimumSize = new System.Drawing.Size(800, 530);
            this.Name = "FormPCICheck";
            this.Text = "PCIChkForm";
            this.Load += new System.EventHandler(this.FormPCICheck_Load_1);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPCICheck_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.tabPCIInfoServer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
            this.tabPCIConfig.ResumeLayout(false);
            this.tabPCIConfig.PerformLayout();
            this.grDirect.ResumeLayout(false);
            this.grDirect.PerformLayout();
            this.grReadFromBoard.ResumeLayout(false);
            this.grReadFromBoard.PerformLayout();
            this.grTransferMode.ResumeLayout(false);
            this.grTransferMode.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// For each "ATACardInfo" row whose Enable value is false, sets Enable to true and PortNo
        /// to "NA", then accepts changes so the row no longer reads as modified. For example, a row
        /// with Enable false and PortNo "3" ends as Enable true and PortNo "NA". The uint
        /// constructor calls this after portinfo.xml has been read.
        /// </summary>
        public void ConvertToNewPCICheckFormat()
        {
            // Opens an edit on the grid's current row and then commits every pending change in the
            // DataSet. AcceptChanges also ends open edits, so earlier grid edits are not left
            // pending when the loop starts.
            myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].BeginEdit();
            myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].Table.DataSet.AcceptChanges();
            for (int i = 0; i < myDataSet.Tables["ATACardInfo"].Rows.Count; i++)
            {
                Console.WriteLine("Before:" + myDataSet.Tables["ATACardInfo"].Rows[i]["Enable"].ToString());
                // Convert.ToBoolean throws if Enable holds DBNull, so each row is expected to
                // carry a boolean or a parsable string here.
                if (Convert.ToBoolean(myDataSet.Tables["ATACardInfo"].Rows[i]["Enable"]) == false)
                {
                    myDataSet.Tables["ATACardInfo"].Rows[i].BeginEdit();
                    myDataSet.Tables["ATACardInfo"].Rows[i]["Enable"] = true;
                    // "NA" is the unassigned marker the other methods test for: it is left out of
                    // the free-port pool, the duplicate-port check and the serial lookup.
                    myDataSet.Tables["ATACardInfo"].Rows[i]["PortNo"] = "NA";
                    myDataSet.Tables["ATACardInfo"].Rows[i].Table.DataSet.AcceptChanges();
                }
                Console.WriteLine("After:" + myDataSet.Tables["ATACardInfo"].Rows[i]["Enable"].ToString());
            }
        }

        /// <summary>
        /// PCI カード情報検出
        /// </summary>
        /// <remarks>
        /// （用途）
        /// 　　本ツールで使用するカード（RAID除く）を検出して各情報を取得する
        /// （入力）
        ///   - AllPortuseFlag
        /// （ｲﾝﾃﾞｯｸｽ）
        ///  010 : PCI 情報取得
        ///  020 : PCI 情報取得
        ///  030 : カード情報取得
        ///  040 : カード情報取得
        ///  050 : カード情報から HBA 情報取得
        ///  060 : カード情報から HBA カード情報を表示データセット更新
        ///  070 : カード情報から HBA 情報を表示データセット更新
        /// </remarks>
        /// <param name="AllPortuseFlag">
        /// True：全てのポート情報検出、False：デバイスが検出されたポートのみ検出
        /// </param>
        /// <returns>なし</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2009/07/–– 新規</history>
        /// 
        public void ScanPCI(bool AllPortuseFlag)
        {
            // 初期化
            string sInifileName = Application.StartupPath + "\\pci.ini";
            // On OS major version 6 or later this runs GetPCIConfigration with the pci.ini path;
            // on earlier versions it runs PCICardCheck.RunGetPCICardInfo instead. Within this
            // method the wait cursor is set only on the earlier path.
            OperatingSystem os = Environment.OSVersion;

            //------------------------------------------------------------
            // PCI情報取得
            // 情報の取得 pci.ini ⇒ cardinfo.xml
            //------------------------------------------------------------
            if (os.Version.Major >= 6)
            {
                // PCI情報の取得 PCIconfig.exe　⇒cardinfo.logを生成
                GetPCIConfigration pciConfig = new GetPCIConfigration();
                // An existing pci.ini first has its attributes reset to Normal, which clears
                // read-only, before the collector runs. When the file is absent the same call is
                // made without that step.
                if (File.Exists(sInifileName) == true)
                {
                    File.SetAttributes(sInifileName, FileAttributes.Normal);
                    pciConfig.GetPCIConfig(sInifileName);
                }
                else
                {
                    pciConfig.GetPCIConfig(sInifileName);
                }
            }
            else
            {
                // pci.exe 実行
                PCICardCheck pciChk = new PCICardCheck();

                // 画面カーソル変更(砂時計)
                Cursor.Current = Cursors.WaitCursor;
				
				if ( File.Exists( sInifileName ) == true )
                {
					File.SetAttributes( sInifileName, FileAttributes.Normal );
                    pciChk.RunGetPCICardInfo();
                }
                else
                {
                    pciChk.RunGetPCICardInfo();
                }
            }

            //------------------------------------------------------------
            // PCIカード情報取得
            // 取得したPCI 情報から表示データセットを更新
            //------------------------------------------------------------
            LoadPCICardInfo pciLoadInfo = new LoadPCICardInfo();
            // Reads the freshly collected information and replaces the static CardInfoData.
            // UpdateAndDispDataSet builds its comparison set from this array, so this step must
            // come first.
            pciLoadInfo.ExecuteLoadPCIInfo();
            CardInfoData = (CardInfoStruct[])pciLoadInfo.SetCardInfo();

            //------------------------------------------------------------
            // カード情報から HBA 情報取得
            // SCSI HBAカード情報をデータセットに反映 
            //------------------------------------------------------------
            SetCardInfoHBA();
            //------------------------------------------------------------
            // 取得したPCI 情報から表示データセットを更新
            //------------------------------------------------------------
			UpdateAndDispDataSet(AllPortuseFlag);	// HBA card 情報による表示データセット更新
            // The ATA grid is merged into the user's existing rows, while the server grid is
            // rebuilt from the CardInfoDataSrv array that SetCardInfoHBA has just produced. That
            // is why SetCardInfoHBA runs before this call.
            UpdateAndDispDataSetHBA(AllPortuseFlag);    // HBA ⇒ portinfoForServer.xml に保存
        }

        /// <summary>
        /// SCSI HBAカード情報をデータセットに反映
        /// </summary>
        /// <remarks>
        /// （用途）
        /// 　　HBA情報(SCSI)をデータセットに反映
        /// （入力）
        ///　　 なし
        /// （ｲﾝﾃﾞｯｸｽ）
        ///  010 : 初期化
        ///  020 : ASPI初期化
        ///  030 : HBAカード情報取得
        /// </remarks>
        /// <returns>無し</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2009/07/149- 新規</history>
        /// 
        public void SetCardInfoHBA()
        {
            // Holds the status of the latest adapter inquiry, used to format the error text.
            int n;

            n = 0;
            // Collects one entry for each adapter whose inquiry succeeded, in adapter id order.
            ArrayList allcard = new ArrayList();
            AspiIO aspi = new AspiIO();
            int aspiLoadResult = aspi.LoadAspi();

            // A zero result from LoadAspi skips the whole scan and leaves CardInfoDataSrv as it
            // was.
            if (aspiLoadResult != 0)
            {
                uint r = aspi.GetAPSI32Support();
                // Splits the support word into bytes. Bits 8–15 go to anHaCount, which is checked
                // as a status; bits 0–7 go to anManager, which bounds the adapter loop. For r =
                // 0x0103 that gives status 0x01 and a loop over ids 0, 1 and 2.
                Byte anHaCount = (Byte)((r & 0x0000FF00) >> 8);
                Byte anManager = (Byte)(r & 0x000000FF);
                string str = aspi.GetAspiSCode2Message(anHaCount);

                switch (anHaCount)
                {
                    // Status 0x01 or 0xE8 lets the scan continue. Any other status shows a message
                    // and returns before CardInfoDataSrv is touched.
                    case 0x01:
                    case 0xE8:
                        break;
                    default:
                        MessageBox.Show("SCSI HBA has returned Status Error.");
                        return;
                }

                // HBAデバイスのスキャン
                SRB32_MC_HAInquiry HInf_SRB = new SRB32_MC_HAInquiry();
                SRB32_MC_GDEVBlock GDev_SRB = new SRB32_MC_GDEVBlock();

                // HBAカードのスキャン開始
                CardInfoStructForServer tmpDataSx; tmpDataSx = new CardInfoStructForServer();
                HInf_SRB.SRB_HaId = 0x00;
                // Ids run from 0 up to anManager - 1. With anManager 0 no adapter is queried and
                // the array built below comes out empty.
                while (HInf_SRB.SRB_HaId < anManager)
                {
                    ushort ret = aspi.GetScsiHaInquiry(HInf_SRB);
                    n= ret;

                    if (ret != 0)
                    {
                        // A nonzero status skips this adapter and appends "Status:" plus the
                        // status in two hex digits to str (status 4 gives "Status:04 -
                        // ErrorStop"). The loop then moves on to the next id.
                        str = str + "   Status:" + n.ToString("X2") +" - ErrorStop\r\n";
                    }
                    else
                    {
                        // A new entry is created and reset for each adapter, then given only that
                        // adapter's id and identifier string.
                        tmpDataSx = new CardInfoStructForServer();
                        tmpDataSx.Reset();
                        tmpDataSx.usHBA_No = HInf_SRB.SRB_HaId;
                        tmpDataSx.strDeviceName = HInf_SRB.HA_Identifier;
                        allcard.Add(tmpDataSx);
                    }
                    HInf_SRB.SRB_HaId++;
                }

                // Sized to the number of successful inquiries, so it is an empty array rather than
                // null when no adapter answered.
                CardInfoDataSrv = new CardInfoStructForServer[allcard.Count];
                for (int i = 0; i < CardInfoDataSrv.Length; i++)
                {
                    CardInfoDataSrv[i] = (CardInfoStructForServer)allcard[i];
                }
            }
        }

        /// <summary>
        /// カード情報データセットを作成
        /// </summary>
        /// <remarks>
        /// （用途）
        /// 　　表示用　GridView用データセットを作成する
        /// （入力）
        ///  AllPortuseFlag
        /// （ｲﾝﾃﾞｯｸｽ）
        ///  010 : 
        ///  020 : 
        /// </remarks>
        /// <param name="AllPortuseFlag">全ポートStatus使用ポートのみ</param>
        /// <returns>無し</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2007/03</history>
        /// 
        private void MakeAndDispDataSet(bool AllPortuseFlag)
        {
            PortDataSet pdset = new PortDataSet();
            // Builds a fresh DataSet from the static card list and the stored system drive address
            // and makes it the current myDataSet. Only the two constructors call this, before
            // portinfo.xml is read into it.
            myDataSet = pdset.MakeDataSet(CardInfoData, AllPortuseFlag, m_uiSystemDrvAddr);
            // DataSetの作成し、表示のデータセットに登録
            if (this.dataGrid1.TableStyles != null)
            {
            	// TableStyle 未設定時に例外を出さないため
                this.dataGrid1.TableStyles.Clear();
            }
            // データセットのデータセットスタイル作成追加
            this.dataGrid1.TableStyles.Add(pdset.makeDataStyleForDataGrid("ATACardInfo"));
            // 表示用データセットの指定
            this.dataGrid1.SetDataBinding(myDataSet, "ATACardInfo");

            // The style's second column (index 1) is cast to DataGridComboBoxColumn. The style
            // from makeDataStyleForDataGrid must therefore put that column type there, or the cast
            // throws InvalidCastException.
            DataGridTableStyle datagridstyle = dataGrid1.TableStyles["ATACardInfo"];
            DataGridComboBoxColumn dgcs = (DataGridComboBoxColumn)datagridstyle.GridColumnStyles[1];
            cb = dgcs.ComboBox;
            // Because MakeAndDispDataSet runs once per constructor, this handler is attached once
            // per form instance.
            cb.SelectionChangeCommitted += new EventHandler(cb_SelectionChangeCommitted);

            // サーバ用を作成し、表示のデータセットに登録
            myDataSet2 = pdset.MakeDataSetForServerHBA(CardInfoDataSrv, AllPortuseFlag,m_uiSystemDrvAddr);
            if (this.dataGrid2.TableStyles != null)
            {
            	// TableStyle 未設定時に例外を出さないため
                this.dataGrid2.TableStyles.Clear();
            }
            // The server grid gets its own style and binds to "ServerCardInfo".
            // LoadGridDataFromXML replaces its rows when portinfoForServer.xml exists.
            this.dataGrid2.TableStyles.Add(pdset.makeDataStyleServerForDataGrid("ServerCardInfo"));
            this.dataGrid2.SetDataBinding(myDataSet2, "ServerCardInfo");
        }

        /// <summary>
        /// 取得した PCI 情報により表示データセットを更新
        /// </summary>
        /// <remarks>
        /// （用途）
        /// 　　表示用　GridView用データセットを更新する
        /// （入力）
        /// 　　AllPortuseFlag
        /// （ｲﾝﾃﾞｯｸｽ）
        ///  010 : 表示データセット作成
        ///  020 : 旧データセットを検索、一致する情報をコピー
        ///  030 : 旧データセットにない場合、新データセットの情報を追加
        ///  040 : 表示データセットを更新
        /// </remarks>
        /// <param name="AllPortuseFlag">
        ///　　全ポートStatus使用ポートのみ
        ///　　True：デバイスが検出されたポートのみ使用
        ///　　False：全てのポート情報使用
        ///</param>
        /// <returns>なし</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2009/07/–– 新規</history>
        /// 
        private void UpdateAndDispDataSet(bool AllPortuseFlag)
        {
            //--------------------------------------
            // 作成 ：　新データセット
            // 参照 ：　旧データセット
            // 出力 ：　PCI情報を反映した表示データセット（ATACardInfo）
            //--------------------------------------
            // 初期化
            PortDataSet				pdset = new PortDataSet();
            // retSet is a temporary set built from the latest CardInfoData. Only its address
            // columns and any unmatched rows are carried into myDataSet, so port numbers the user
            // set on existing rows survive a rescan.
            DataSet					retSet = pdset.MakeDataSet(CardInfoData, AllPortuseFlag, m_uiSystemDrvAddr);   // 新データセット
            string					sColumn = "";               // データセット取得時の検索文字列
            UInt32					uiColumn = 0;               // データセット取得時の検索情報
            int						inewRowCount = 0;           // 新データセット行数
            
			// Snapshot of the existing rows, taken before anything is appended, so rows added by
			// this call are not matched against later scanned rows. Its length also seeds the "No"
			// numbering of appended rows.
			DataRow[]				currentRows = myDataSet.Tables["ATACardInfo"].Select("No >= 0");    // 現在のデータセット
            DataRow[]				currentRows_Detail;
            string					thisLocaldevice = "";
            string					thisLocalvendor = "";
            string					thisLocalSlot = "";
            string					thisLocalcard = "";
            string					Localdevice = "";
            string					Localvendor = "";
            string					Localcard = "";
            string					Localslot = "";
            // One flag per existing row. A matched row is flagged so it absorbs at most one
            // scanned row, which keeps two identical cards from collapsing onto the same entry.
            bool[]					foundFlag = new bool[currentRows.Length];
            int						m;                          // カウンター

            for (m = 0; m < foundFlag.Length; m++)
            {
                foundFlag[m] = false;
            }

            DataRow[]				retRows = retSet.Tables["ATACardInfo"].Select("No >= 0");    // 新データセット行
            DataRow[]				newRows_Detail;

            bool					FoundDataFlag = false;      // 情報発見フラグ
            List<int>				pList = new List<int>();    // ポート最大数リスト

	        //--------------------------------------
            // 空ポートを検出し、利用可能ポート情報リストを作成
            // 利用可能ポートを new リストへセット
	        //--------------------------------------
            for (int i = 0; i < 10; i++)
            {
                // The candidate ports are the ten numbers 0 to 9.
                pList.Add(i);           // pList ポートリスト作成
            }
            for (int readrow = 0; readrow < currentRows.Length; readrow++)
            {
                string temp = currentRows[readrow]["PortNo"].ToString();
                // Ports already held by existing rows are removed from the pool; "NA" and blank
                // values are skipped. Any other non-numeric value makes Convert.ToInt32 throw
                // FormatException. Example: existing ports "0", "2" and "NA" leave 1 and 3 to 9
                // free.
                if (temp != "NA" && temp != "" && pList.Contains(Convert.ToInt32(temp)))
                {
                    pList.Remove(Convert.ToInt32(temp));
                }
            }

            //--------------------------------------
            // 新リストと等しい旧データセット行を検出、StatusPort 情報を置き換える
            // 新リストにない場合、新データセットから新リストへ情報を追加する
            //--------------------------------------
            for (int rowx = 0; rowx < retRows.Length; rowx++)
            {
                //--------------------------------------
                // データセットの作成、取得
                //--------------------------------------
                uiColumn = Convert.ToUInt32(retRows[rowx]["No"].ToString());
                // Detail rows are found by the same number as the main row, quoted in the filter,
                // for example No = '4'.
                sColumn = "No = '" + uiColumn + "'";
                newRows_Detail = retSet.Tables["Detail"].Select(sColumn);

                //--------------------------------------
                // データセットの更新
                //--------------------------------------
                if (newRows_Detail.Length > 0)
                {
                    // Only scanned rows that have a matching Detail row reach this point; a
                    // scanned row without one is neither merged nor appended. The four match keys
                    // are card number and slot from the main row, plus vendor and device IDs from
                    // the Detail row.
                    Localcard = retRows[rowx]["CardNumber"].ToString();
                    Localslot = retRows[rowx]["Slot"].ToString();
                    Localvendor = newRows_Detail[0]["Vender_ID"].ToString();
                    Localdevice = newRows_Detail[0]["Device_ID"].ToString();
                    FoundDataFlag = false;

                    //--------------------------------------
                    // LIST を走査
                    //--------------------------------------
                    for (m = 0; m < currentRows.Length; m++)
                    {
                        uiColumn = Convert.ToUInt32(currentRows[m]["No"].ToString());
                        sColumn = "No = '" + uiColumn + "'";

                        // 旧データセットを使用していない場合処理継続
                        currentRows_Detail = myDataSet.Tables["Detail"].Select(sColumn);
                        // An existing row with no Detail row cannot be matched and is left
                        // untouched.
                        if (currentRows_Detail.Length > 0)
                        {
                            //--------------------------------------
                            // 比較対象の ⇒ thisLocal...
                            //--------------------------------------
                            thisLocalcard = currentRows[m]["CardNumber"].ToString();
                            thisLocalSlot = currentRows[m]["Slot"].ToString();
                            thisLocalvendor = currentRows_Detail[0]["Vender_ID"].ToString();
                            thisLocaldevice = currentRows_Detail[0]["Device_ID"].ToString();

                            //--------------------------------------
                            // 旧データセットで更新する条件
                            //  - CardNumber が等しい
                            //  - Vendor_ID が等しい
                            //  - Device_ID が等しい
                            //  - Slot が等しい
                            //  - 未更新の行
                            //--------------------------------------
                            if (    (thisLocalcard == Localcard)
                                &&  (thisLocalvendor == Localvendor)
                                &&  (thisLocaldevice == Localdevice)
                                &&  (thisLocalSlot == Localslot)
                                &&  (foundFlag[m] == false)
                                )
                            {
                                // A match needs equal card number, vendor ID, device ID and slot
                                // on a row not yet claimed. Only the address range columns and the
                                // memory-mapped base are copied, so the existing row keeps its
                                // port number and other settings.
                                FoundDataFlag = true;
                                currentRows[m]["Base_From"] = retRows[rowx]["Base_From"];
                                currentRows[m]["To"] = retRows[rowx]["To"];
                                currentRows[m]["DevC_From"] = retRows[rowx]["DevC_From"];
                                currentRows[m]["DevC_To"] = retRows[rowx]["DevC_To"];
                                currentRows[m]["MemIO_BaseAddr"] = retRows[rowx]["MemIO_BaseAddr"];
                                // Writes the updated row's values to the console as a trace.
                                Console.WriteLine(currentRows[m]["CardNumber"].ToString());
                                Console.WriteLine(currentRows[m]["Slot"].ToString());
                                Console.WriteLine(currentRows[m]["Base_From"].ToString());
                                Console.WriteLine(currentRows[m]["To"].ToString());
                                Console.WriteLine(currentRows[m]["DevC_From"].ToString());
                                Console.WriteLine(currentRows[m]["DevC_To"].ToString());
                                Console.WriteLine(currentRows[m]["MemIO_BaseAddr"].ToString());
                                foundFlag[m] = FoundDataFlag;
                                // The first unclaimed match wins, and the search for this scanned
                                // row stops there.
                                break;
                            }
                        }
                    }

                //--------------------------------------
                // 新データセットでのみ存在する場合、空きポート（無ければ NA）で登録
                //--------------------------------------
                    if (FoundDataFlag == false)
                    {
                        // An unmatched scanned row takes the lowest free port, or "NA" once the
                        // pool is empty. With ports 1 and 3 free, three new cards get "1", "3" and
                        // "NA" in scan order.
                        string PortNo = "NA";

                        if (pList.Count > 0)
                        {
                            PortNo = pList[0].ToString();
                            pList.Remove(pList[0]);
                        }

                        // Table indexes 0 and 1 are taken as the main and Detail tables. Cloning
                        // gives an empty table with the same schema, so the imported copy can be
                        // renumbered and given its port without changing retSet.
                        DataTable onetable = retSet.Tables[0].Clone();
                        onetable.ImportRow(retRows[rowx]);
                        // New rows are numbered after the existing ones: with 5 existing rows, the
                        // first appended row gets No "5" and the next gets "6".
                        onetable.Rows[0]["No"] = (currentRows.Length + inewRowCount).ToString();
                        onetable.Rows[0]["PortNo"] = PortNo;
                        myDataSet.Tables["ATACardInfo"].ImportRow(onetable.Rows[0]);
                        // Indexing by the same number relies on the table holding exactly the
                        // snapshotted rows plus those appended so far. AcceptChanges marks the
                        // imported row Unchanged.
                        myDataSet.Tables["ATACardInfo"].Rows[(currentRows.Length + inewRowCount)].AcceptChanges();

                        onetable = retSet.Tables[1].Clone();
                        onetable.ImportRow(newRows_Detail[0]);
                        onetable.Rows[0]["No"] = (currentRows.Length + inewRowCount).ToString();
                        onetable.Rows[0]["PortNo"] = PortNo;
                        myDataSet.Tables["Detail"].ImportRow(onetable.Rows[0]);
                        // The Detail copy gets the same No and PortNo so the two tables stay
                        // paired. The index relies on Detail having one row per main row.
                        myDataSet.Tables["Detail"].Rows[(currentRows.Length + inewRowCount)].AcceptChanges();
                        onetable.Clear();
                        inewRowCount++;
                    }
                }
            }

            // Grid 表示用データセットの指定
            this.dataGrid1.SetDataBinding(myDataSet, "ATACardInfo");
        }

        /// <summary>
        /// 検出した HBA の情報で表示データセットを更新
        /// </summary>
        /// <remarks>
        /// （用途）
        /// 　　表示用　GridView用データセットを更新する
        /// （入力）
        ///　　AllPortuseFlag
        /// （ｲﾝﾃﾞｯｸｽ）
        ///  010 : 表示データセット作成 12 October 2012
        ///  020 : ⇒データセットに表示
        /// </remarks>
        /// <param name="AllPortuseFlag">
        ///　AllPortuseFlag
        ///　　True：デバイスが検出されたポートのみ使用
        ///　　False：全てのポート情報使用
        ///</param>
        /// <returns>なし</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 20121012</history>
        /// 
        private void UpdateAndDispDataSetHBA(bool AllPortuseFlag)
        {
            PortDataSet pdset = new PortDataSet();
            // The server grid is rebuilt from CardInfoDataSrv rather than merged, so any rows
            // LoadGridDataFromXML read from portinfoForServer.xml are replaced after a scan.
            myDataSet2 = pdset.MakeDataSetForServerHBA(CardInfoDataSrv, AllPortuseFlag, m_uiSystemDrvAddr);
            this.dataGrid2.SetDataBinding(myDataSet2, "ServerCardInfo");
        }
	

		/// <summary>
		/// カード情報の ⇒ cardinfo.xml から読込
		/// </summary>
		/// <remarks>
		/// （用途）
		/// 　　cardinfo.xml からカード情報を読込み
		/// （入力）
		///　　 NoMessageFlag
		/// （ｲﾝﾃﾞｯｸｽ）
		///  010 : ファイル検索
		///  020 : カード情報読込
		/// </remarks>
		/// <param name="NoMessageFlag">1：ファイルが無い場合メッセージを表示</param>
		/// <returns>無し</returns>
		/// <overrides>新規</overrides>
		/// <history>1.0.0 2009/07/149- 新規</history>
		/// 
        private void LoadXMLfile(uint NoMessageFlag)
        {
            // The card file is looked up in the application's startup folder.
            string fileName = Application.StartupPath + "\\cardinfo.xml";

            // ファイルサーチ & PCI情報格納(読込)
            if (File.Exists(fileName) == true)
            {
                CardInfoXMLFile xmlFileCheck = new CardInfoXMLFile(fileName);
                // Replaces the static card list shared by all form instances. When the file is
                // missing, the previous contents (possibly null) stay in place.
                CardInfoData = xmlFileCheck.LoadCardInfoXMLfile();

                // ファイルのロード機能だけ呼ぶとき
                if (NoMessageFlag == 1)
                {
                    // Both branches end the method either way; the flag only decides whether a
                    // missing file is reported. The constructors pass 0, so nothing is shown while
                    // the form is being built.
                    return;     // Scan PCIのときは、ポート数が足りないのはエラーにならない
                }
            }
            else
            {
                // DataSetにLoad中はメッセージを出さない。
                if (NoMessageFlag == 1)
                {
                    // Shown only when the caller passed 1.
                    MessageBox.Show("File Not Found !!:" + "\n\n" + fileName);
                }
                return;
            }
        }


        /// <summary>
        /// GridView⇒xmlへの保存
        /// </summary>
        /// <remarks>
        /// （用途）
        ///		をxmlに保存する
        /// （入力）
        ///   - sfilename
        ///		- 保存するファイル名
        ///			"portinfo.xml"，"portinfoForServer.xml"
        ///   - bFlag
        ///		- GridViewにパラメータを明示的に表示することを指示するフラグ
        ///	（参照）
        /// 属性情報を取得する。
        ///	（ｲﾝﾃﾞｯｸｽ）
        /// 1. 明示的表示フラグの保存
        ///		・写すときに、分かりやすくするため
        /// 2. CardInfoData[].Write_ReadBack_Sector
        ///		・
        /// 3. SectorにAutoMode以外の数字で入れる。
        ///		・
        /// 4. その他設定
        ///		・Timeはdouble系で取り扱う
        ///		・
		///		・
        /// </remarks>
        /// <param name="sfilename">保存するファイル名</param>
        /// <param name="bFlag">GridViewにパラメータを明示的に表示することを指示するフラグ</param>
        /// <returns>無し</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2007/03</history>
        /// 
        public void SaveGridDataToXML(string sfilename, byte bFlag)
        {
			//------ 初期化
            const byte ATA = 0;
            // A bFlag other than 0 or 1 writes no data but still leaves an empty file, because the
            // stream is opened before the flag is checked.
            const byte SCSI = 1;
            string DataFile = Application.StartupPath + "\\" + sfilename;
            // FileMode.Create truncates an existing file, so each save replaces the previous
            // contents.
            FileStream fs = new FileStream(DataFile, FileMode.Create);
            XmlTextWriter wtr = new XmlTextWriter(fs, Encoding.UTF8);

			//------ 形式を設定するプロパティ
            wtr.Formatting = Formatting.Indented;
            
            if (bFlag == ATA)
            {
                // WriteXml given only a writer writes the current rows of every table without an
                // inline schema. Reading the file back therefore depends on the DataSet already
                // having its tables defined.
                myDataSet.WriteXml(wtr);
            }
            else if (bFlag == SCSI)
                myDataSet2.WriteXml(wtr);

            // Closing the writer also closes the FileStream underneath it.
            wtr.Close();
            return;
        }


		/// <summary>
		/// GridView⇒xmlへの保存
		/// </summary>
		/// <remarks>
		/// プログラム処理
		///  Case ＞＞＞ " SaveGridDatatoXML
		/// </remarks>
		/// <returns>無し</returns>
		/// <overrides>新規</overrides>
		/// <history>1.0.0 2009/07/149- 新規</history>
		/// 
        public void SaveGridDatatoXML()
        {   
            // The ATA grid goes to portinfo.xml and the server grid to portinfoForServer.xml, the
            // same two names LoadGridDataFromXML reads.
            SaveGridDataToXML("portinfo.xml", GridForATA);
            SaveGridDataToXML("portinfoForServer.xml", GridForSCSI);
        }

		/// <summary>
		/// xml⇒GridViewへの読込
		/// </summary>
		/// <remarks>
		/// （用途）
		///		xmlに保存されているポートの情報をGridViewに反映する。
		/// （入力）
		///     なし
		///	（参照）
		///     なし
		///	（ｲﾝﾃﾞｯｸｽ）
		/// 1. ファイル"portinfo.xml"のチェック
		/// 2. 上記ファイルが存在する場合、GridViewにロード
		/// 3. ファイル"portinfoForServer.xml"のチェック
		/// 4. 上記ファイルが存在する場合、GridViewにロード
        /// </remarks>
        /// <returns>無し</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2007/03</history>
        /// 
        public void LoadGridDataFromXML()
        {
            // The constructors call this after MakeAndDispDataSet, so myDataSet already has the
            // table schema that the saved XML is read into.
            string DataFile = Application.StartupPath + "\\portinfo.xml";
            if (File.Exists(DataFile) == true)
            {
                if (myDataSet == null)
                {
                    // Returning here also skips the server file below.
                    return;
                }
                // Clear removes all rows but keeps the tables, so the file's rows replace those
                // built from cardinfo.xml.
                myDataSet.Clear();

                FileStream fs = new FileStream(DataFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlTextReader rdr = new XmlTextReader(fs);
                // With no resolver, external references in the file are not fetched during the
                // read.
                rdr.XmlResolver = null;
                myDataSet.ReadXml(rdr);
                // Closing the reader also closes its FileStream.
                rdr.Close();
            }
            DataFile = Application.StartupPath + "\\portinfoForServer.xml";
            if (File.Exists(DataFile) == true)
            {
                if (myDataSet2 == null)
                {
                    return;
                }
                // The same row replacement, applied to the server grid.
                myDataSet2.Clear();

                FileStream fs = new FileStream(DataFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlTextReader rdr = new XmlTextReader(fs);
                rdr.XmlResolver = null;
                myDataSet2.ReadXml(rdr);
                rdr.Close();
            }
        }

        /// <summary>
        /// 取得した PCI 情報により表示データセットを更新
        /// </summary>
        /// <remarks>
        /// （用途）
        /// 　　表示用　GridView用データセットを更新する
        /// （入力）
        /// 　　AllPortuseFlag
        /// （ｲﾝﾃﾞｯｸｽ）
        ///  010 : 表示データセット作成
        ///  020 : 旧データセットを検索、一致する情報をコピー
        ///  030 : 新データセットの情報を追加
        ///  040 : 表示データセットを更新
        /// </remarks>
        /// <param name="AllPortuseFlag">
        ///　　全ポートStatus使用ポートのみ
        ///　　True：デバイスが検出されたポートのみ使用
        ///　　False：全てのポート情報使用
        ///</param>
        /// <returns>なし</returns>
        /// <overrides>新規</overrides>
        /// <history>1.0.0 2009/07/149- 新規</history>
        /// 
        public void PCIPortAllNA(bool AllPortuseFlag)
        {
            //--------------------------------------
            // 作成 ：　新データセット
            // 参照 ：　旧データセット
            // 出力 ：　PCI情報を反映した表示データセット（ATACardInfo）
            //--------------------------------------
            // 初期化
            PortDataSet pdset = new PortDataSet();
            // Uses the same matching and free-port logic as UpdateAndDispDataSet, but appends
            // every scanned row that has a Detail row, matched or not. A matched card therefore
            // both updates its existing row and gets a new appended row with the next free port.
            // btnAll_NA_Click is the caller.
            DataSet retSet = pdset.MakeDataSet(CardInfoData, AllPortuseFlag, m_uiSystemDrvAddr);   // 新データセット
            string sColumn = "";                // データセット取得時の検索文字列
            uint uiColumn = 0;                  // データセット取得時の検索情報
            int inewRowCount = 0;               // 新データセット行数
            // Snapshot of the existing rows; its length seeds the "No" numbering of appended rows.
            DataRow[] currentRows = myDataSet.Tables["ATACardInfo"].Select("No >= 0");     // 現在のデータセット
            DataRow[] currentRows_Detail;
            string thisLocaldevice = "";
            string thisLocalvendor = "";
            string thisLocalSlot = "";
            string thisLocalcard = "";
            string Localdevice = "";
            string Localvendor = "";
            string Localcard = "";
            string Localslot = "";
            // One claim flag per existing row, so each existing row takes addresses from at most
            // one scanned row.
            bool[] foundFlag = new bool[currentRows.Length];
            int m;                              // カウンター

            for (m = 0; m < foundFlag.Length; m++)
            {
                foundFlag[m] = false;
            }

            DataRow[] retRows = retSet.Tables["ATACardInfo"].Select("No >= 0");   // 新データセット行
            DataRow[] newRows_Detail;
            bool FoundDataFlag = false;         // 情報発見フラグ
            List<int> pList = new List<int>();  // ポート最大数リスト

            //--------------------------------------
            // 利用可能ポート情報のリストを作成
            // 空ポートを検出し、利用可能ポート情報のリストを作成
            //--------------------------------------
            for (int i = 0; i < 10; i++)
            {
                // Candidate ports 0 to 9. The loop below drops those already in use, skipping "NA"
                // and blank values.
                pList.Add(i);           // pList ポートリスト作成
            }

            for (int readrow = 0; readrow < currentRows.Length; readrow++)
            {
                string temp = currentRows[readrow]["PortNo"].ToString();
                if (temp != "NA" && temp != "" && pList.Contains(Convert.ToInt32(temp)))
                {
                    pList.Remove(Convert.ToInt32(temp));
                }
            }

            //--------------------------------------
            // 新リストと等しい旧データセット行を検出、StatusPort 情報を置き換える
            // 新データセットの行を新リストへ追加する
            //--------------------------------------
            for (int rowx = 0; rowx < retRows.Length; rowx++)
            {
                //--------------------------------------
                // データセットの作成、取得
                //--------------------------------------
                uiColumn = Convert.ToUInt32(retRows[rowx]["No"].ToString());
                // Detail lookup by quoted number, for example No = '2'.
                sColumn = "No = '" + uiColumn + "'";
                newRows_Detail = retSet.Tables["Detail"].Select(sColumn);
                    
                //--------------------------------------
                // データセットの更新
                //--------------------------------------
                if (newRows_Detail.Length > 0)
                {
                    Localcard = retRows[rowx]["CardNumber"].ToString();
                    Localslot = retRows[rowx]["Slot"].ToString();
                    Localvendor = newRows_Detail[0]["Vender_ID"].ToString();
                    Localdevice = newRows_Detail[0]["Device_ID"].ToString();
                    FoundDataFlag = false;

                    //--------------------------------------
                    // LIST を走査
                    //--------------------------------------
                    for (m = 0; m < currentRows.Length; m++)
                    {
                        uiColumn = Convert.ToUInt32(currentRows[m]["No"].ToString());
                        sColumn = "No = '" + uiColumn + "'";

                        // 旧データセットを使用していない場合処理継続
                        currentRows_Detail = myDataSet.Tables["Detail"].Select(sColumn);
                        // Existing rows without a Detail row are not compared.
                        if (currentRows_Detail.Length > 0)
                        {
                            //--------------------------------------
                            // 比較対象の ⇒ thisLocal...
                            //--------------------------------------
                            thisLocalcard = currentRows[m]["CardNumber"].ToString();
                            thisLocalSlot = currentRows[m]["Slot"].ToString();
                            thisLocalvendor = currentRows_Detail[0]["Vender_ID"].ToString();
                            thisLocaldevice = currentRows_Detail[0]["Device_ID"].ToString();

                            //--------------------------------------
                            // 一致不一致条件
                            //  - CardNumber が等しい
                            //  - Vendor_ID が等しい
                            //  - Device_ID が等しい
                            //  - Slot が等しい
                            //  - 未更新の行
                            //--------------------------------------
                            if (    (thisLocalcard == Localcard)
                                &&  (thisLocalvendor == Localvendor)
                                &&  (thisLocaldevice == Localdevice)
                                &&  (thisLocalSlot == Localslot) 
                                &&  (foundFlag[m] == false)
                                )
                            {
                                    // On a match, the address range columns and the memory-mapped
                                    // base are copied into the existing row, which keeps its port.
                                    FoundDataFlag = true;
                                    currentRows[m]["Base_From"] = retRows[rowx]["Base_From"]; 
                                    currentRows[m]["To"] = retRows[rowx]["To"];
                                    currentRows[m]["DevC_From"] = retRows[rowx]["DevC_From"];
                                    currentRows[m]["DevC_To"] = retRows[rowx]["DevC_To"];
                                    currentRows[m]["MemIO_BaseAddr"] = retRows[rowx]["MemIO_BaseAddr"];
                                    foundFlag[m] = FoundDataFlag;
                                    break;
                            }
                        }
                    }
                    
                //--------------------------------------
                // 新データセットの行を空きポート（無ければ NA）で登録
                //--------------------------------------
                    string PortNo = "NA";

                    // Every scanned row with a Detail row is appended here, with the lowest free
                    // port or "NA". For example, 3 existing rows and 2 scanned rows add rows No
                    // "3" and "4".
                    if (pList.Count > 0)
                    {
                        PortNo = pList[0].ToString();
                        pList.Remove(pList[0]);
                    }

                    // Cloning gives an empty copy of the schema, so the imported row can be
                    // renumbered without changing retSet.
                    DataTable onetable = retSet.Tables[0].Clone();
                    onetable.ImportRow(retRows[rowx]);
                    onetable.Rows[0]["No"] = (currentRows.Length + inewRowCount).ToString();
                    onetable.Rows[0]["PortNo"] = PortNo;
                    myDataSet.Tables["ATACardInfo"].ImportRow(onetable.Rows[0]);
                    // The index relies on the table holding exactly the snapshotted rows plus the
                    // rows appended in this call.
                    myDataSet.Tables["ATACardInfo"].Rows[(currentRows.Length + inewRowCount)].AcceptChanges();

                    onetable = retSet.Tables[1].Clone();
                    onetable.ImportRow(newRows_Detail[0]);
                    onetable.Rows[0]["No"] = (currentRows.Length + inewRowCount).ToString();
                    onetable.Rows[0]["PortNo"] = PortNo;
                    myDataSet.Tables["Detail"].ImportRow(onetable.Rows[0]);
                    // The Detail row gets the same number and port as its main row.
                    myDataSet.Tables["Detail"].Rows[(currentRows.Length + inewRowCount)].AcceptChanges();
                    onetable.Clear();
                    inewRowCount++;
                }
            }
            
            // Grid 表示用データセットの指定
            this.dataGrid1.SetDataBinding(myDataSet, "ATACardInfo");
        }
		

		/// <summary>
		/// Save Close ボタンイベント ⇒ " btnSaveClose_Click
		/// </summary>
		/// <remarks>
		/// プログラム処理
		///  Case ＞＞＞ "btnSaveClose_Click
		/// </remarks>
		/// <param name="sender">送信側オブジェクト</param>
		/// <param name="e">イベント引数形式</param>
		/// <returns>無し</returns>
		/// <overrides>新規</overrides>
		/// <history>1.0.0 2009/07/149- 新規</history>
		/// 
        private void btnSaveClose_Click(object sender, System.EventArgs e)
        {   
            PortDataSet pdset = new PortDataSet();
            // CheckPortNo receives myDataSet by ref before the save, as it does in
            // btnScanDevice_Click.
            pdset.CheckPortNo(ref myDataSet);
            // Serial cells filled by Scan Device are blanked so they are not written to
            // portinfo.xml.
            ClearCurrentSerial();
            // HDD Serial # 
            SaveGridDatatoXML();
            // Cleared so FormClosing lets this Close through; without it the close would be
            // cancelled.
            blCloseAccept = false;  // OK Close 使用
            Close();
        }


		/// <summary>
		/// Scan PCI カード ボタンイベント ⇒ btnScanPCI_Click
		/// </summary>
		/// <remarks>
		/// プログラム処理
		///  Case ＞＞＞ "btnScanPCI_Click
		/// </remarks>
		/// <param name="sender">送信側オブジェクト</param>
		/// <param name="e">イベント引数形式</param>
		/// <returns>無し</returns>
		/// <overrides>新規</overrides>
		/// <history>1.0.0 2009/07/149- 新規</history>
		/// 
        private void btnScanPCI_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The flag comes from the hidden check box. The wait cursor covers the whole scan.
            bool AllPortuseFlag = chkAllPortuseFlag.Checked;
            ScanPCI(AllPortuseFlag);
            Cursor.Current = Cursors.Default;
        }
		
		
		/// <summary>
		/// Cancel ボタンイベント ⇒ btnCancel_Click
		/// </summary>
		/// <remarks>
		/// プログラム処理
		///  Case ＞＞＞ "btnCancel_Click
		/// </remarks>
		/// <param name="sender">送信側オブジェクト</param>
		/// <param name="e">イベント引数形式</param>
		/// <returns>無し</returns>
		/// <overrides>新規</overrides>
		/// <history>1.0.0 2009/07/149- 新規</history>
		/// 
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes without saving. Apart from Save & Close this is the only way out, since
            // FormClosing refuses closes while the flag is true.
            blCloseAccept = false;  // OK Close 使用
            Close();
        }

        private void FormPCICheck_Load_1(object sender, System.EventArgs e)
        {
            // With no portinfo.xml yet, Cancel is disabled, so the first session can only end
            // through Save & Close, which creates the file.
            if (File.Exists(@Application.StartupPath + "\\portinfo.xml") == false)
            {
                //ボタンを使えないように変更
                this.btnCancel.Enabled = false;
            }

            // Both configuration-tab lists start empty, and later handlers append to them.
            cmbPCICardSelect.Items.Clear();
            cmbAddrSpace.Items.Clear();

            m_LedIO = new CLEDOperations(sLEDDeviceName);
            m_LedIO.InitLED_IO();

            // If the LED device did not open, the LED Check button is hidden and disabled.
            if (m_LedIO.pOpen == false)
            {
                this.btnLEDCheck.Visible = false;
                this.btnLEDCheck.Enabled = false;
            }
        }

        int clickbutonNo(string temp)
        {
            temp = temp.TrimEnd();
            if (temp == "R" || temp == "W")
            {
                return 9;
            }
            else
            {
                int len = temp.Length;
                len = Convert.ToInt32(temp.Substring(len - 1, 1));
                return len;
            }
        }

        /// <summary>
        /// Returns 0 when stemp is 1 to ilength hex digits in either case, 1 when it is empty or
        /// longer than ilength, and 2 at the first other character. With ilength 4, "1aF" gives 0,
        /// "12G" gives 2 and "12345" gives 1. A "0x" prefix is rejected by the character check.
        /// </summary>
        public int CheckStringSuuti(string stemp, int ilength)
        {
            //0x表示なし桁数あり
            if (stemp.Length > ilength || stemp.Length == 0)
            {
                return 1;
            }

            stemp = stemp.ToUpper();

            for (int i = 0; i < stemp.Length; i++)
            {
                char vv = Convert.ToChar(stemp.Substring(i, 1));
                if (vv < 'A' || vv > 'F')
                {
                    if (vv < '0' || vv > '9')
                    {
                        //ここはA-F以外を通る
                        return 2;
                    }
                }

            }
            return 0;

        }

        private void MoveCursor_LastRow(TextBox txtb)
        {
            // Puts the caret after the last character, focuses the box, then scrolls so the newest
            // output is in view.
            txtb.SelectionStart = txtb.Text.Length;
            txtb.Focus();
            txtb.ScrollToCaret();
        }

        private void btnPCIConf_ScanPCI_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();
            di.io_init();
            // The driver returns two words per card. The buffer is sized cardCount * 2 and pinned
            // with fixed so its address stays valid during the native call.
            uint cardCount = di.PCI_CountCards();
            uint[] pBuf = new uint[cardCount * 2];

            unsafe
            {
                fixed (uint* krBuff = &pBuf[0])
                {
                    di.GetList_PCICards(krBuff);
                }
            }
            di.io_end();

            String str = "";
            for (int i = 0; i < (int)cardCount; i++)
            {
                // Each entry is the vendor, then the device, in uppercase hex without padding or
                // prefix. For example 0x1AB and 0x4 give "1AB,4", the form the selection handler
                // splits.
                str = pBuf[i * 2].ToString("X") + "," + pBuf[i * 2 + 1].ToString("X");
                cmbPCICardSelect.Items.Add(str);
            }
        }



        private void cmbPCICardSelect_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string temp;

            temp = cmbPCICardSelect.Items[cmbPCICardSelect.SelectedIndex].ToString();

            string s = temp;
            // split[0] and split[1] are the hex vendor and device IDs. The slot box is reset to
            // "0" for the newly chosen card.
            string[] split = s.Split(new Char[] { ',' });

            txtPCI_VendorID.Text = split[0];
            txtPCI_DeviceID.Text = split[1];
            txtPCI_SlotID.Text = "0";
            
        }


        private void btnRdFromBard_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();
            di.io_DriverOpen();

            uint data = 0;
            // Vendor, device, address space and offset are parsed as hex without "0x"; slot and
            // count are decimal. Empty or invalid text throws FormatException.
            uint VenID = Convert.ToUInt32(txtPCI_VendorID.Text, 16);
            uint DevID = Convert.ToUInt32(txtPCI_DeviceID.Text, 16);
            uint SlotAdd = Convert.ToUInt32(txtPCI_SlotID.Text, 10);   
            uint AddrSpace = Convert.ToUInt32(txtAddSpace.Text, 16);
            uint Offset = Convert.ToUInt32(txtRdBoardOffset.Text, 16);
            // Read modes are 0, 1 and 2 for byte, word and dword; the write handler uses 10, 11
            // and 12.
            uint Mode = 0;
            if (rbtnTransByte.Checked == true)      { Mode = 0; }
            else if (rbtnTransWORD.Checked == true) { Mode = 1; }
            else { Mode = 2; }

            uint Count = Convert.ToUInt32(txtReadBytes.Text);

            // Appends a line break so this read's output starts on a fresh line of the text box.
            this.txtPCIConfig.Text += "\r\n";
            // Each pass reads one item at Offset into data and advances Offset by the item width.
            // Lines break after 16 bytes, 8 words or 4 dwords, so each line covers 16 bytes.
            // Example: WORD mode with offset "10" and count 10 reads 0x10, 0x12 … 0x22 and breaks
            // after the eighth value.
            for (uint i = 0; i < (int)Count; i++)
            {
                unsafe
                {
                    di.PCI_CardReadWrite(VenID, DevID, SlotAdd, AddrSpace, Offset, Mode, &data);
                    if (rbtnTransByte.Checked == true)      
                    { 
                        txtPCIConfig.Text += data.ToString("X2") + " ";
                        //改行チェック
                        if((i+1)%16==0 && i!= 0)
                        {
                            txtPCIConfig.Text += "\r\n";
                        }

                        Offset = Offset + 1; 
                    }
                    else if (rbtnTransWORD.Checked == true) 
                    {
                        txtPCIConfig.Text += data.ToString("X4") + " ";
                        //改行ﾁｪｯｸ
                        if ((i + 1) % 8 == 0 && i != 0)
                        {
                            txtPCIConfig.Text += "\r\n";
                        }
  
                        Offset = Offset + 2; 
                    }
                    else 
                    {
                        txtPCIConfig.Text += data.ToString("X8") + " ";
                        //改行ﾁｪｯｸ
                        if ((i + 1) % 4 == 0 && i != 0)
                        {
                            txtPCIConfig.Text += "\r\n";
                        }
        
                        Offset = Offset + 4;
                    }
                }
            }

            // The view is scrolled to the end before the driver is closed.
            MoveCursor_LastRow(this.txtPCIConfig);
            di.io_end();
            
        }


        private void btnWriteFromBoard_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();
            di.io_DriverOpen();

            uint VenID = Convert.ToUInt32(txtPCI_VendorID.Text, 16);
            uint DevID = Convert.ToUInt32(txtPCI_DeviceID.Text, 16);
            uint SlotAdd = Convert.ToUInt32(txtPCI_SlotID.Text, 10);
            uint AddrSpace = Convert.ToUInt32(txtAddSpace.Text, 16);
            uint Offset = Convert.ToUInt32(txtRdBoardOffset.Text, 16);
            uint Mode = 0;
            if (rbtnTransByte.Checked == true) { Mode = 10; }
            else if (rbtnTransWORD.Checked == true) { Mode = 11; }
            else { Mode = 12; }
            // Only one write is made, of Wval at Offset. Its address is passed, so the driver
            // reads the value from this local.
            uint Wval = Convert.ToUInt32(txtRdBoardValue.Text, 16);
            uint Count = Convert.ToUInt32(txtReadBytes.Text);

            this.txtPCIConfig.Text += "\r\n";

            unsafe
            {
                di.PCI_CardReadWrite(VenID, DevID, SlotAdd, AddrSpace, Offset, Mode, &Wval);
            }


            MoveCursor_LastRow(this.txtPCIConfig);
            di.io_end();
            
        }

        private void btnGetPCIConfig_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();
            di.io_DriverOpen();


            // Empty boxes fall back to built-in IDs and to slot 0.
            uint VenID;
            // txtPCI_VendorID（Default value）を16進数に変換し uint に格納します。
            if (txtPCI_VendorID.Text != "")
            {
                VenID = Convert.ToUInt32(txtPCI_VendorID.Text, 16);
            }
            else
            {
                VenID = 0x8086;
            }

            uint DevID;
            // txtPCI_DeviceID（Default value）を16進数に変換し uint に格納します。
            if (txtPCI_DeviceID.Text != "")
            {
                DevID = Convert.ToUInt32(txtPCI_DeviceID.Text, 16);
            }
            else
            {
                DevID = 0x06c4;
            }

            uint SlotAdd;
            // txtPCI_SlotID（Default value）を10進数に変換し uint に格納します。
            if (txtPCI_SlotID.Text != "")
            {
                SlotAdd = Convert.ToUInt32(txtPCI_SlotID.Text, 10);
            }
            else
            {
                SlotAdd = 0;
            }

            // 256 sixteen-bit words, pinned for the native call.
            ushort[] Dump = new ushort[256];
            unsafe
            {
                fixed (ushort* pDump = &Dump[0])
                {
                    di.Get_PCIConfigDump(pDump, VenID, DevID, SlotAdd);
                }
            }

            //アドレススペース取得
            for (int aa = 0; aa < 10; aa++) 
            {
                // Ten addresses from get_DirectAddress are listed first; they are queried before
                // io_end closes the driver.
                cmbAddrSpace.Items.Add(di.get_DirectAddress(aa).ToString("X"));
            }

            di.io_end();

            // Widened to uint because GetDump256 takes a uint array.
            uint[] Dump2 = new uint[256];
            for (int i = 0; i < Dump.Length; i++)
            {
                Dump2[i] = Dump[i];
            }

            NorteVex.DumpForms.DumpForm dForm = new NorteVex.DumpForms.DumpForm(0, 0, 10);
            //16byte単位で表示
            txtPCIConfig.Text = dForm.GetDump256(Dump2, 0).ToString();
            

            // Six 32-bit values are assembled from word pairs 8–9 through 18–19, low word first.
            // Dump2[8] = 0xE001 and Dump2[9] = 0 give "E001"; Dump2[10] = 0 and Dump2[11] = 0xFEB0
            // give "FEB00000". They follow the ten direct addresses in cmbAddrSpace, which the
            // designer code hides.
            uint aaa = Dump2[8] + (Dump2[9] << 16);
            uint bbb = Dump2[10] + (Dump2[11] << 16);
            uint ccc = Dump2[12] + (Dump2[13] << 16);
            uint ddd = Dump2[14] + (Dump2[15] << 16);
            uint eee = Dump2[16] + (Dump2[17] << 16);
            uint fff = Dump2[18] + (Dump2[19] << 16);
            cmbAddrSpace.Items.Add(aaa.ToString("X"));
            cmbAddrSpace.Items.Add(bbb.ToString("X"));
            cmbAddrSpace.Items.Add(ccc.ToString("X"));
            cmbAddrSpace.Items.Add(ddd.ToString("X"));
            cmbAddrSpace.Items.Add(eee.ToString("X"));
            cmbAddrSpace.Items.Add(fff.ToString("X"));

        }

        private void btnDirectRd_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();

            byte s = 0;
            
            // The IDs are parsed as 16-bit hex here, so values above FFFF throw OverflowException.
            // The slot is decimal, 0 to 255.
            UInt16 VenID = Convert.ToUInt16(txtPCI_VendorID.Text, 16);
            UInt16 DevID = Convert.ToUInt16(txtPCI_DeviceID.Text, 16);
            byte SlotAdd = Convert.ToByte(txtPCI_SlotID.Text);

            byte AddrSpace = 0;
            UInt32 Offset = Convert.ToUInt32(txtDirectAddr.Text, 16);

            // Registers card entry 0 before io_init opens access, using the typed address as both
            // the memory-mapped base and the base address, with port type 0 and address space 0.
            di.set_cardInfo(0, Offset, s, VenID, DevID, SlotAdd, AddrSpace, Offset);
            // A nonzero io_init result counts as success. On zero nothing is read, but io_end
            // still runs.
            bool ret = Convert.ToBoolean(di.io_init());
            if (ret == true)
            {
                // Reads a dword at offset 0 of card entry 0 and shows it in hex without prefix.
                txtDirectValue.Text = (di.in_portdw(0, 0)).ToString("X");
            }
            
            di.io_end();
        }

        private void btnDirectWr_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();
            
            byte s = 0;

            UInt16 VenID = Convert.ToUInt16(txtPCI_VendorID.Text, 16);
            UInt16 DevID = Convert.ToUInt16(txtPCI_DeviceID.Text, 16);
            byte SlotAdd = Convert.ToByte(txtPCI_SlotID.Text);
         
            byte AddrSpace = 0;
            UInt32 Offset = Convert.ToUInt32(txtDirectAddr.Text, 16);
            UInt32 data = Convert.ToUInt32(txtDirectValue.Text, 16);

            // Same registration as the read handler. If io_init succeeds, the value parsed from
            // txtDirectValue is written at offset 0 of entry 0.
            di.set_cardInfo(0, Offset, s, VenID, DevID, SlotAdd, AddrSpace, Offset);
            bool ret = Convert.ToBoolean(di.io_init());
            if (ret == true)
            {
                di.out_portdw(0, 0, data);
            }

            di.io_end();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            DirectIO di = new DirectIO();
            di.io_DriverOpen();

            UInt16 VenID = Convert.ToUInt16(txtPCI_VendorID.Text, 16);
            UInt16 DevID = Convert.ToUInt16(txtPCI_DeviceID.Text, 16);
            byte SlotAdd = Convert.ToByte(txtPCI_SlotID.Text);

            di.io_end();
        }


        /// <summary>
        /// ScanDeviceボタン押下時処理.
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベントデータ</param>
        private void btnScanDevice_Click(object sender, EventArgs e)
        {
            // Collects one card entry per grid row through set_cardInfo, then opens access once
            // with io_init before any drive is read.
            DirectIO diScan = new DirectIO();

            // ポート数の挿入
            PortDataSet pdset = new PortDataSet();
            // The grid state, including unsaved edits, is written to portinfotemp.xml so
            // PortInfoClass reads the current port assignments rather than portinfo.xml.
            pdset.CheckPortNo(ref myDataSet);   // portinfo.xml の portnumber 格納
            // test only transfer myDataSet 一応ファイルで保存してみます。
            string DataFile = "portinfotemp.xml";
            SaveGridDataToXML(DataFile, GridForATA);
            
            // Declared once and passed by ref, so values left by one port's lookup remain in these
            // locals for the next port. set_cardInfo also receives them when GetPortInfo returns
            // nonzero.
            UInt32 u32PortIndex = 0x00000000;           // ポート Index
            UInt32 u32BaseAddr = 0x00000000;            // ATA Base Addr
            UInt32 u32CtrlAddr = 0x00000000;            // ATA Device Ctrl Addr
            UInt32 retVal;                              // return value
            byte u8PortType = 0;
            UInt16 u16Vendor = 0;
            UInt16 u16Device = 0;
            UInt32 u32MemIO_BaseAddr = 0x00000000;      // MemIO用ATA Base Addr
            byte u8SlotID = 0x00;          // 対象カードのSlot ID
            byte u8AddSpace = 0x00;        // 対象カードのAddress Space

            PortInfoClass GetPort = new PortInfoClass(DataFile);
            // One entry per grid row; the row count bounds both the port lookup and the drive
            // arrays.
            int n = myDataSet.Tables["ATACardInfo"].Rows.Count;
            PortInfo[] PortInfAll = new PortInfo[n];
            for (int i = 0; i < n; i++)
            {
                PortInfAll[i].Reset();

                //GetPortInfoメソッドでポート情報の取得
                u32PortIndex = Convert.ToUInt32(i);
                retVal = GetPort.GetPortInfo(ref u32PortIndex,
                                                    ref u32BaseAddr,
                                                    ref u32CtrlAddr,
                                                    ref u8PortType,
                                                    ref u16Vendor,
                                                    ref u16Device,
                                                    ref u32MemIO_BaseAddr,
                                                    ref u8SlotID,
                                                    ref u8AddSpace);

                // 0 は正常終了
                if (retVal == 0)
                {
                    // bPortNum is one-based and bPortIndex zero-based: index 2 gives number 3.
                    PortInfAll[i].bPortNum      = (Byte)(u32PortIndex + 1);
                    PortInfAll[i].bPortIndex    = (Byte)u32PortIndex;
                    PortInfAll[i].uiBaseAddr    = u32BaseAddr;
                    PortInfAll[i].uiBaseAddr_ForMemIO = u32MemIO_BaseAddr;
                    PortInfAll[i].uiDevCtrlAddr = u32CtrlAddr;
                    PortInfAll[i].bPortType     = u8PortType;
                    PortInfAll[i].usVendorID    = u16Vendor;
                    PortInfAll[i].usDeviceID    = u16Device;
                    PortInfAll[i].bSlotID       = u8SlotID;
                    PortInfAll[i].bAddSpace     = u8AddSpace;
                    PortInfAll[i].SetRegisterAddress();
                }

                // set card info.
                diScan.set_cardInfo(i,
                                    u32MemIO_BaseAddr,
                                    u8PortType,
                                    u16Vendor,
                                    u16Device,
                                    u8SlotID,
                                    u8AddSpace,
                                    u32BaseAddr);
            }
            // Access is opened only after every entry is registered.
            diScan.io_init();

            //データの読み込み
            ATATests ata = new ATATests();
            HDDInfoStruct[] ppHDDInfo = new HDDInfoStruct[n];
            PortStatusStruct[] ppStatus = new PortStatusStruct[n];
            for (int ii = 0; ii < n; ii++)
            {
                ppHDDInfo[ii] = new HDDInfoStruct();
                ppStatus[ii] = new PortStatusStruct();

                // Ports with base address 0 are not probed, so their HDDInfoStruct stays as
                // freshly constructed.
                if (PortInfAll[ii].uiBaseAddr != 0)
                {
                    //Highpointカードの接続検出
                    ForHighPointCardDisable(ref diScan, ref PortInfAll[ii], ii);
                    // The product table is created and read from its file again for each probed
                    // port.
                    ProductInfoTable pit = new ProductInfoTable();
                    pit.ReadProductInfoFile();
                    // On success the serial is traced to the console; the loop below copies it
                    // into the grid.
                    if (ata.GetHddInfo(diScan, PortInfAll[ii], ref ppHDDInfo[ii], ref ppStatus[ii], ii, ref pit))
                    {
                        Console.WriteLine(ii.ToString() + ":serial:" + ppHDDInfo[ii].SerialNo);
                    }
                }
            }
            String strPortNo;
            int prtindex = 0;

            //HDD Serial # 
            for (int i = 0; i < myDataSet.Tables["ATACardInfo"].Rows.Count; i++)
            {
                // Rows are read through the grid indexer, so the port text is what the grid shows
                // in column 1.
                strPortNo = this.dataGrid1[i, 1].ToString();
                if (strPortNo != "NA" && strPortNo != "")
                {
                    prtindex = Convert.ToInt32(strPortNo);
                    // The port number in column 1 is the port index (0 to 9) that ppHDDInfo is
                    // filled by, so port "3" reads ppHDDInfo[3].
                    dataGrid1[i, 12] = ppHDDInfo[prtindex].SerialNo;
                }
                else
                {
                    // Rows without a port, or with "NA", get an empty serial.
                    dataGrid1[i, 12] = "";
                }
            }
            dataGrid1.Refresh();

            // Access is closed only after the grid has been filled and refreshed.
            diScan.io_end();
        }
        /// <summary>
        /// Highpointカードのレジスタ制御.
        /// </summary>
        /// <remarks>
        /// Highpointカード接続/未接続が切り替わる時のレジスタ操作を追加しました。
        /// Highpoint製カードを使用する場合は本メソッドをコールして下さい。
        /// </remarks>
        /// <param name="diScan">DirectIOオブジェクト.</param>
        /// <param name="ptAtaIO">ポート情報.</param>
        /// <param name="iIdx">コントロール配列のインデックス.</param>
        private void ForHighPointCardDisable(ref DirectIO diScan, ref PortInfo ptAtaIO, int iIdx)
        {
            // ushort型として同値になるように、各16進数変換結果を キャストしています。
            if (((ushort)ptAtaIO.usVendorID == (ushort)0x1103 && (ushort)ptAtaIO.usDeviceID == (ushort)0x1740)
                || ((ushort)ptAtaIO.usVendorID == (ushort)0x1103 && (ushort)ptAtaIO.usDeviceID == (ushort)0x2300)
                || ((ushort)ptAtaIO.usVendorID == (ushort)0x1103 && (ushort)ptAtaIO.usDeviceID == (ushort)0x2310)
                || ((ushort)ptAtaIO.usVendorID == (ushort)0x9005 && (ushort)ptAtaIO.usDeviceID == (ushort)0x0241))
            {
                // Highpointカード時はHighpointレジスタを制御.
                uint regAddrData = ptAtaIO.uiBaseAddr - 0xD8;
                // Only four vendor/device ID pairs reach this code. The control register sits 0xD8
                // below the port's base address and is accessed through card entry iIdx; a base of
                // 0xE000 gives register 0xDF28.
                uint regSetData = diScan.in_portdw(iIdx, regAddrData);
                // 何らかの装置を検出している時のみ追加の処理を行います。
                if ((regSetData & 0x00000001) == (uint)0x00000001)
                {
                    // 制御値を異なるように設定すると、ウェイトなしでデバイスを検出できないため、
                    // Bit#1 を操作する.
                    uint regWrData = (uint)0x00000000;
                    regWrData = (uint)0x00000002;
                    // When bit 0 is set, bit 1 is ORed in and the other bits are written back
                    // unchanged, so a read of 0x00000001 writes 0x00000003. With bit 0 clear,
                    // nothing is written.
                    diScan.out_portdw(iIdx, regAddrData, (regSetData | regWrData));

                    regSetData = diScan.in_portdw(iIdx, regAddrData);
                }
            }
            return;
        }
        private void ClearCurrentSerial()
        {
            // Writes through the grid indexer into column 12 of each row, which updates the bound
            // table.
            for (int i = 0; i < myDataSet.Tables["ATACardInfo"].Rows.Count; i++)
            {
                this.dataGrid1[i, 12] = "";
            }
        }

        void FormPCICheck_FormClosing(object sender, FormClosingEventArgs e)
        {
            // True cancels the close, so only handlers that clear blCloseAccept first can close
            // the form.
            e.Cancel = blCloseAccept;
        }

        private void cb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Commits pending changes in the DataSet before the check reads port values back from
            // the grid.
            myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].BeginEdit();
            myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].Table.DataSet.AcceptChanges();
            List<string> lstPort = new List<string>();
            // Gathers the ports of every other row, leaving out "NA" and blank, so several rows
            // may hold "NA" at once.
            for (int i = 0; i < myDataSet.Tables["ATACardInfo"].Rows.Count; i++)
            {
                if (i != this.dataGrid1.CurrentRowIndex && this.dataGrid1[i, 1].ToString() != "NA" && this.dataGrid1[i, 1].ToString() != "")
                    lstPort.Add(this.dataGrid1[i, 1].ToString());
            }

            string tmpString = this.dataGrid1[this.dataGrid1.CurrentRowIndex, 1].ToString();
            // Example: rows 0 and 1 hold "0" and "1". Choosing "1" on row 0 shows "Port 1 is
            // already assigned to other device!", cancels the edit and sets the combo back to the
            // row's second-column value.
            if (lstPort.Contains(tmpString))
            {
                MessageBox.Show("Port " + tmpString + " is already assigned to other device!");
                myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].CancelEdit();
                cb.SelectedValue = myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].ItemArray.GetValue(1).ToString();
            }
            else
            {
                // A unique choice also sets Enable to true and commits.
                myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex]["Enable"] = true;
                myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].Table.DataSet.AcceptChanges();
            }
            myDataSet.Tables["ATACardInfo"].Rows[this.dataGrid1.CurrentRowIndex].EndEdit();
        }

        private void btnLEDCheck_Click(object sender, EventArgs e)
        {
            // LED access is reopened each time the button is used.
            m_LedIO.InitLED_IO();

            if (m_LedIO.pOpen == true)
            {
                // Goes through ports 0 to Form1.pMaxPortNumber - 1 in turn: all three LEDs on, ask
                // (the port is shown one-based), then off. Answering No breaks before the off
                // call, leaving that port lit before Exit_LED_IO.
                for (int i = 0; i < Form1.pMaxPortNumber; i++)
                {
                    m_LedIO.LED_updata_bit(i, m_LedIO.pTurnON, m_LedIO.pTurnON, m_LedIO.pTurnON);
                    if (DialogResult.Yes != System.Windows.Forms.MessageBox.Show("Are LEDs of port " + (i + 1).ToString() + " lighting?\r\n", "Confirm configuration of LEDs",
                                                                                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1))
                    {
                        break;
                    }
                    m_LedIO.LED_updata_bit(i, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);
                }
                m_LedIO.Exit_LED_IO();

            }
        }

        private void btnAll_NA_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // btnAll_NA is hidden by the designer code. When clicked, it runs PCIPortAllNA with
            // the hidden check box's state.
            bool AllPortuseFlag = chkAllPortuseFlag.Checked;
            PCIPortAllNA(AllPortuseFlag);
            Cursor.Current = Cursors.Default;
        }



	}
}
