/*
 * Shows a window with one row per drive port, each row holding a port number, model and serial
 * labels, a step counter over a step bar, and a test name over a wide progress bar. When the form
 * loads it first restores its position, size and window state from the "Progress Form" section of
 * an INI file, then builds MaxProgressItemNo rows and adds them to the form. SaveFormConfig writes
 * the same keys that LoadFormConfig reads. Callers set MaxProgressItemNo before the form loads and
 * afterwards update a row through SetProgressItems and the public control arrays.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NorteVex.Common;

namespace NorteVex.GUI
{
    /// <summary>
    /// Summary description for frmProgress.
    /// </summary>
    public class frmProgress : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds designer-created components so Dispose can release them; it stays null unless the
        /// designer assigns it.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Each control array is indexed by zero-based port and stays null until frmProgress_Load
        /// creates it, so SetProgressItems cannot be called before the form has loaded.
        /// </summary>
        public ProgressBar[] progBarPercent;
        public ProgressBar[] progBarStep;

        public Label[] LabPortNo;
        public Label[] LabStepNo;
        public Label[] LabItemName;
        public Label[] LabModelName;
        public Label[] LabSerial;

        /// <summary>
        /// Must be set before the form loads, because the row arrays are sized from it at that
        /// point; a value of zero gives an empty form with only the header labels.
        /// </summary>
        public int MaxProgressItemNo;

        /// <summary>
        /// Column header labels; their X positions line up roughly with the row controls that
        /// frmProgress_Load places under them.
        /// </summary>
        private Label label1;
        private Label label2;
        private Label label5;
        private Label label4;

        public frmProgress()
        {
            //
            // Required for Windows Form Designer support
            //
                        
            InitializeComponent();       
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(94, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Drive";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(418, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Progress";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Arial", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label5.Location = new System.Drawing.Point(12, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 16);
            this.label5.TabIndex = 7;
            this.label5.Text = "Port";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(208, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 16);
            this.label4.TabIndex = 9;
            this.label4.Text = "Step";
            // 
            // frmProgress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(662, 243);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "frmProgress";
            this.Text = "Progress";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProgress_Closing);
            this.Load += new System.EventHandler(this.frmProgress_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Restores the stored geometry before building the rows, then lays each row out 30 pixels
        /// below the previous one: row 2 starts at Top 30*2+20 = 80.
        /// </summary>
        private void frmProgress_Load(object sender, System.EventArgs e)
        {
            LoadFormConfig();

            progBarPercent = new ProgressBar[MaxProgressItemNo];
            progBarStep = new ProgressBar[MaxProgressItemNo];
            LabPortNo = new Label[MaxProgressItemNo];
            LabStepNo = new Label[MaxProgressItemNo];
            LabItemName = new Label[MaxProgressItemNo];
            LabModelName = new Label[MaxProgressItemNo];
            LabSerial = new Label[MaxProgressItemNo];

            Font    F, f;
            F = new Font("Arial", 9);
            f = new Font("Arial", 8);
            int Left, Width;
            // The horizontal layout comes from a running Left plus a 10-pixel gap: port 15..40,
            // model and serial at 50 (width 130), step bar at 190 (width 80), and percent bar at
            // 280 (width 330, ending at 610).
            for(int i = 0 ; i < MaxProgressItemNo ; i++){
                /// Port number label
                Left = 15;      Width = 25;
                LabPortNo[i] = new Label();
                LabPortNo[i].Top = 30 * i + 20;
                LabPortNo[i].Left = Left;
                LabPortNo[i].Height = 25;
                LabPortNo[i].Width = Width;
                LabPortNo[i].Text = (i + 1).ToString();
                LabPortNo[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabPortNo[i].BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                LabPortNo[i].BackColor = Color.Gray;
                LabPortNo[i].ForeColor = Color.White;
                LabPortNo[i].BringToFront();
                /// Model number label
                Left = Left + Width + 10;    Width = 130;
                LabModelName[i] = new Label();
                LabModelName[i].Top = 30 * i + 20;
                LabModelName[i].Left = Left;
                LabModelName[i].Height = 14;
                LabModelName[i].Width = Width;
                LabModelName[i].Text = "";
                LabModelName[i].Font = f;
                LabModelName[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabModelName[i].BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                /// Seiral number label
                LabSerial[i] = new Label();
                // The serial label starts 13 pixels below the model label's top, so the two 13-14
                // pixel labels stack into the same 25-pixel row height as the bars.
                LabSerial[i].Top = 30 * i + 33;
                LabSerial[i].Left = Left;
                LabSerial[i].Height = 13;
                LabSerial[i].Width = Width;
                LabSerial[i].Text = "";
                LabSerial[i].Font = f;
                LabSerial[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabSerial[i].BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                /// Step number 
                Left = Left + Width + 10;    Width = 40;
                LabStepNo[i] = new Label();
                LabStepNo[i].Top = 30 * i + 26;
                // Centres the 40-wide step label over the 80-wide step bar: 190 + (80-40)/2 = 210.
                // Top 30*i+26 also centres it vertically within the bar's 20..45 band.
                LabStepNo[i].Left = Left + (80 - Width) / 2;
                LabStepNo[i].Height = 13;
                LabStepNo[i].Width = Width;
                LabStepNo[i].Text = "";
                LabStepNo[i].Font = F;
                LabStepNo[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabStepNo[i].BorderStyle = System.Windows.Forms.BorderStyle.None;

                /// Step progress bar
                Width = 80;
                progBarStep[i] = new ProgressBar();
                progBarStep[i].Top = 30 * i + 20;
                progBarStep[i].Left = Left;
                progBarStep[i].Height = 25;
                progBarStep[i].Width = Width;
                progBarStep[i].BringToFront();
                /// Step progress item name
                Left = Left + Width + 10;    Width = 160;
                LabItemName[i] = new Label();
                LabItemName[i].Top = 30 * i + 26;
                // Centres the 160-wide test name over the 330-wide percent bar: 280 + (330-160)/2
                // = 365.
                LabItemName[i].Left = Left + (330 - Width) / 2;
                LabItemName[i].Height = 13;
                LabItemName[i].Width = Width;
                LabItemName[i].Text = "";
                LabItemName[i].Font = F;
                LabItemName[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                LabItemName[i].BorderStyle = System.Windows.Forms.BorderStyle.None;
                LabItemName[i].BringToFront();
                /// Progress bar
                Width = 330;
                progBarPercent[i] = new ProgressBar();
                progBarPercent[i].Top = 30 * i + 20;
                progBarPercent[i].Left = Left;
                progBarPercent[i].Height = 25;
                progBarPercent[i].Width = Width;
                progBarPercent[i].SendToBack();
            }
            // The arrays are added to the form only after the loop, so every row's controls appear
            // together in a single AddRange per control kind.
            this.Controls.AddRange(progBarPercent);
            this.Controls.AddRange(progBarStep);
            this.Controls.AddRange(LabPortNo);
            this.Controls.AddRange(LabItemName);
            this.Controls.AddRange(LabStepNo);
            this.Controls.AddRange(LabModelName);
            this.Controls.AddRange(LabSerial);

            OperatingSystem OSv;
            OSv = Environment.OSVersion;
            int OSmajor = OSv.Version.Major;
            string sOS = OSmajor.ToString();
        }

        /// <summary>
        /// Writes the window state as its enum name (for example "Maximized"), followed by the
        /// current Top, Left, Width and Height, all as decimal strings under the "Progress Form"
        /// section.
        /// </summary>
        private void SaveFormConfig()
        {
            IniFile INIFile = new IniFile();

            string Head = "Progress Form";
            string Tail;
            /// Save state
            Tail = "WindowState";
            string sState = WindowState.ToString();
            INIFile.WriteIniFileWithAPI(Head, Tail, sState);
            /// Save top
            Tail = "Top";
            int iTop = this.Top;
            sState = iTop.ToString();
            INIFile.WriteIniFileWithAPI(Head, Tail, sState);
            /// Save left
            Tail = "Left";
            int iLeft = this.Left;
            sState = iLeft.ToString();
            INIFile.WriteIniFileWithAPI(Head, Tail, sState);
            /// Save width
            Tail = "Width";
            int iWidth = this.Width;
            sState = iWidth.ToString();
            INIFile.WriteIniFileWithAPI(Head, Tail, sState);
            /// Save height
            Tail = "Height";
            sState = this.Height.ToString();
            INIFile.WriteIniFileWithAPI(Head, Tail, sState);
        }

        /// <summary>
        /// Each key is read with a fallback default (Top 50, Left 50, Width 692, Height 355,
        /// WindowState Normal). Convert.ToInt32 throws on a stored value that is not numeric.
        /// </summary>
        private void LoadFormConfig()
        {
            IniFile INIFile = new IniFile();
            string Head = "Progress Form";
            string Tail, sState;
            /// Determine top
            Tail = "Top";
            sState = "50";
            sState = INIFile.ReadIniFileWithAPI(Head, Tail, sState);
            int iTop = Convert.ToInt32(sState);
            // Clamps the top edge to the range 0 to screen height minus 100 so some of the window
            // stays visible; on a 1080-high monitor, a saved 5000 becomes 980.
            if (iTop < 0) iTop = 0;
            if (iTop > SystemInformation.PrimaryMonitorSize.Height - 100) {
                iTop = SystemInformation.PrimaryMonitorSize.Height - 100;
            }
            this.Top = iTop;
            /// Determine left
            Tail = "Left";
            sState = "50";
            sState = INIFile.ReadIniFileWithAPI(Head, Tail, sState);
            int iLeft = Convert.ToInt32(sState);
            if (iLeft < 0) iLeft = 0;
            if (iLeft > SystemInformation.PrimaryMonitorSize.Width - 100) {
                iLeft = SystemInformation.PrimaryMonitorSize.Width - 100;
            }
            this.Left = iLeft;
            /// Determine width
            Tail = "Width";
            sState = "692";
            sState = INIFile.ReadIniFileWithAPI(Head, Tail, sState);
            int iWidth = Convert.ToInt32(sState);
            if (iWidth < 0) iWidth = 0;
            // Width and height are clamped to the full primary monitor size, not reduced by 100
            // like the position.
            if (iWidth > SystemInformation.PrimaryMonitorSize.Width) {
                iWidth = SystemInformation.PrimaryMonitorSize.Width;
            }
            this.Width = iWidth;
            /// Determine height
            Tail = "Height";
            sState = "355";
            sState = INIFile.ReadIniFileWithAPI(Head, Tail, sState);
            int iHeight = Convert.ToInt32(sState);
            if (iHeight < 0) iHeight = 0;
            if(iHeight > SystemInformation.PrimaryMonitorSize.Height){
                iHeight = SystemInformation.PrimaryMonitorSize.Height;
            }
            this.Height = iHeight;
            /// Determine window state
            Tail = "WindowState";
            sState = FormWindowState.Normal.ToString();
            sState = INIFile.ReadIniFileWithAPI(Head, Tail, sState);
            // The match ignores case because the text is upper-cased first, and any value other
            // than "Maximized" restores a normal window. When maximized, the origin is reset to
            // (0, 0) after the state change.
            if (sState.ToUpper() == "MAXIMIZED") {
                this.WindowState = FormWindowState.Maximized;
                /// Move top-left position to (0, 0)
                this.Top = 0;
                this.Left = 0;
            }
            else
                this.WindowState = FormWindowState.Normal;
        }

        private void frmProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
                
        /// <summary>
        /// Updates one row for a new test: the name, the step text, such as "3/10" for nTest 3 and
        /// nTestEnd 10, a percent bar reset to 0, and the drive's model and serial. iPortIndex must
        /// lie between 0 and MaxProgressItemNo-1, or the array access throws.
        /// </summary>
        public void SetProgressItems(int iPortIndex, string sTestName, int nTest, int nTestEnd, 
            HDDInfoStruct Hdd_info)
        {
            // BringToFront runs on every update because the name and step labels overlap their
            // progress bars, and this keeps the text drawn above the bars.
            LabItemName[iPortIndex].Text = sTestName;      LabItemName[iPortIndex].BringToFront();
            LabStepNo[iPortIndex].Text = nTest.ToString() + @"/" + nTestEnd.ToString();  LabStepNo[iPortIndex].BringToFront();
            progBarPercent[iPortIndex].Value = 0;
            string sModelName = Hdd_info.ModelName;
            // When the model begins with "Hitachi" and has at least 8 characters, the first 8 are
            // removed, meaning the prefix and the character after it: "Hitachi HDS721010" becomes
            // "HDS721010". A bare "Hitachi" of 7 characters is left as it is. ModelName must not
            // be null, because its Length is read.
            if(sModelName.Length >= 8 && sModelName.Substring(0,7) == "Hitachi"){
                sModelName = sModelName.Remove(0, 8);
            }
            LabModelName[iPortIndex].Text = sModelName;
            LabSerial[iPortIndex].Text = Hdd_info.SerialNo;
        }
    }
}
