/*
 * Lets an operator scan or type a label serial, part number and RMA number for a drive on a given
 * port, and compares the serial against the drive serials passed to the constructor. Compare
 * stores a result code from CheckSerialNumber in iJudgeSerialNumber and copies the typed values
 * into fields read through the properties. Closing the form then overwrites the code with 3. Paste
 * refills the part and RMA boxes from those same fields, which a caller can preset through the
 * setters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace NorteVex.GUI
{
	public class InputBoxForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtInputData;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelDriveSerial;
		private System.Windows.Forms.Label labelLabelSerial;
		private System.Windows.Forms.TextBox txtDriveSerial;
		private System.Windows.Forms.Button btnCompare;
		private System.Windows.Forms.Label labelPortNo;
		private System.Windows.Forms.TextBox txtPortNo;
        private System.Windows.Forms.TextBox txtLabelPartNo;
        private System.Windows.Forms.Label labelLabelPartNo;
        private System.Windows.Forms.Label labelRMANo;
        private System.Windows.Forms.TextBox txtRMANo;
        private Button btnPaste;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		// プロパティ変数
		public string pDriveSerialNo{
			get{return strDriveSerialNumber;}
			set{strDriveSerialNumber = value;}
		}

		/// <summary>
		/// Holds -1 until Compare or a close stores a code from the constants below.
		/// </summary>
		public int pJudgeSerialNo{
			get{return iJudgeSerialNumber;}
		}

		public string pLabelSerialNo{
			get{return stLabelSerialNumber;}
		}

        public string pLablePartNo
        {
            get { return stLabelPartNumber; }
            set { stLabelPartNumber = value; }
        }

        public string pLabelRMANo
        {
            get { return stLabelRMANumber; }
            set { stLabelRMANumber = value; }
        }

        // constant variables
		private	const	byte	COMPARE_PASS	= 0;
		private	const	byte	COMPARE_FAIL	= 1;
		private	const	byte	COMPARE_FAIL_LEN= 2;
		/// <summary>
		/// The Closing handler writes the literal 3 rather than this constant, so the two must stay
		/// equal.
		/// </summary>
		private	const	byte	CLOSED			= 3;
		private	const	byte	COMPARE_NOTSUP	= 4;
		private	const	byte	COMPARE_COM_FAIL = 5;

		// private variables
		private	string[]	stDriveSerialNumber = new string[2];
		private	int			iJudgeSerialNumber = -1;

		private	string		strDriveSerialNumber = "";			// Drive Serial Number

        private string stLabelSerialNumber = "";                // Label Serial Number

        private string stLabelPartNumber = "";
        private string stLabelRMANumber = "";
		/// <summary>
		/// Only 0 lets Compare run the serial check; any other value makes the judgement
		/// COMPARE_COM_FAIL.
		/// </summary>
		private int iComFail = -1;

		/// <summary>
		/// SerialNumber is kept by reference, so CheckSerialNumber sees the caller's array as it is
		/// at click time.
		/// </summary>
		public InputBoxForm(string[] SerialNumber, byte portno, int iRc)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Status設定
            txtDriveSerial.Enabled = false;

			// get Drive Serial Number
			stDriveSerialNumber = SerialNumber;

			// display Port No.
            txtPortNo.Text = portno.ToString() + "Port";
			iComFail = iRc;
        }

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )	{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.txtInputData = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelDriveSerial = new System.Windows.Forms.Label();
			this.labelLabelSerial = new System.Windows.Forms.Label();
			this.txtDriveSerial = new System.Windows.Forms.TextBox();
			this.btnCompare = new System.Windows.Forms.Button();
			this.labelPortNo = new System.Windows.Forms.Label();
			this.txtPortNo = new System.Windows.Forms.TextBox();
			this.txtLabelPartNo = new System.Windows.Forms.TextBox();
			this.labelLabelPartNo = new System.Windows.Forms.Label();
			this.labelRMANo = new System.Windows.Forms.Label();
			this.txtRMANo = new System.Windows.Forms.TextBox();
			this.btnPaste = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtInputData
			// 
			this.txtInputData.Location = new System.Drawing.Point(96, 72);
			this.txtInputData.Name = "txtInputData";
			this.txtInputData.Size = new System.Drawing.Size(144, 19);
			this.txtInputData.TabIndex = 0;
			this.txtInputData.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F,
				 System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 16);
			this.label1.TabIndex = 1;
            this.label1.Text = "Please SCAN or KEY IN with capital letter.";
			// 
			// labelDriveSerial
			// 
			this.labelDriveSerial.Location = new System.Drawing.Point(26, 248);
			this.labelDriveSerial.Name = "labelDriveSerial";
			this.labelDriveSerial.Size = new System.Drawing.Size(64, 16);
			this.labelDriveSerial.TabIndex = 2;
			this.labelDriveSerial.Text = "DriveSerial";
			// 
			// labelLabelSerial
			// 
			this.labelLabelSerial.Location = new System.Drawing.Point(24, 75);
			this.labelLabelSerial.Name = "labelLabelSerial";
			this.labelLabelSerial.Size = new System.Drawing.Size(72, 16);
			this.labelLabelSerial.TabIndex = 3;
			this.labelLabelSerial.Text = "LabelSerial";
			// 
			// txtDriveSerial
			// 
			this.txtDriveSerial.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDriveSerial.Location = new System.Drawing.Point(96, 245);
			this.txtDriveSerial.Name = "txtDriveSerial";
			this.txtDriveSerial.Size = new System.Drawing.Size(144, 19);
			this.txtDriveSerial.TabIndex = 4;
			this.txtDriveSerial.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// 
			// btnCompare
			// 
			this.btnCompare.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F,
				 System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCompare.Location = new System.Drawing.Point(96, 153);
			this.btnCompare.Name = "btnCompare";
			this.btnCompare.Size = new System.Drawing.Size(144, 40);
			this.btnCompare.TabIndex = 5;
			this.btnCompare.Text = "Compare";
			this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
			// 
			// labelPortNo
			// 
			this.labelPortNo.Location = new System.Drawing.Point(24, 48);
			this.labelPortNo.Name = "labelPortNo";
			this.labelPortNo.Size = new System.Drawing.Size(72, 16);
			this.labelPortNo.TabIndex = 6;
			this.labelPortNo.Text = "PortNo";
			// 
			// txtPortNo
			// 
			this.txtPortNo.BackColor = System.Drawing.Color.LightSkyBlue;
			this.txtPortNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPortNo.Enabled = false;
			this.txtPortNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F,
				 System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtPortNo.ForeColor = System.Drawing.Color.White;
			this.txtPortNo.Location = new System.Drawing.Point(96, 48);
			this.txtPortNo.Name = "txtPortNo";
			this.txtPortNo.Size = new System.Drawing.Size(144, 17);
			this.txtPortNo.TabIndex = 7;
			this.txtPortNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;


			// 
			// txtLabelPartNo
			// 
			this.txtLabelPartNo.Location = new System.Drawing.Point(96, 100);
			this.txtLabelPartNo.Name = "txtLabelPartNo";
			this.txtLabelPartNo.Size = new System.Drawing.Size(144, 19);
			this.txtLabelPartNo.TabIndex = 8;
			this.txtLabelPartNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// labelLabelPartNo
			// 
			this.labelLabelPartNo.AutoSize = true;
			this.labelLabelPartNo.Location = new System.Drawing.Point(24, 103);
			this.labelLabelPartNo.Name = "labelLabelPartNo";
			this.labelLabelPartNo.Size = new System.Drawing.Size(57, 12);
			this.labelLabelPartNo.TabIndex = 9;
			this.labelLabelPartNo.Text = "Label P/N";
			// 
			// labelRMANo
			// 
			this.labelRMANo.AutoSize = true;
			this.labelRMANo.Location = new System.Drawing.Point(24, 131);
			this.labelRMANo.Name = "labelRMANo";
			this.labelRMANo.Size = new System.Drawing.Size(50, 12);
			this.labelRMANo.TabIndex = 10;
			this.labelRMANo.Text = "RMA No.";
			// 
			// txtRMANo
			// 
			this.txtRMANo.Location = new System.Drawing.Point(96, 128);
			this.txtRMANo.Name = "txtRMANo";
			this.txtRMANo.Size = new System.Drawing.Size(144, 19);
			this.txtRMANo.TabIndex = 11;
			this.txtRMANo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnPaste
			// 
			this.btnPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F,
				 System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnPaste.Location = new System.Drawing.Point(246, 98);
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Size = new System.Drawing.Size(75, 49);
			this.btnPaste.TabIndex = 12;
			this.btnPaste.Text = "Paste";
			this.btnPaste.UseVisualStyleBackColor = true;
			this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
			// 
			// InputBoxForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(332, 202);
			this.Controls.Add(this.btnPaste);
			this.Controls.Add(this.txtRMANo);
			this.Controls.Add(this.labelRMANo);
			this.Controls.Add(this.labelLabelPartNo);
			this.Controls.Add(this.txtLabelPartNo);
			this.Controls.Add(this.txtPortNo);
			this.Controls.Add(this.txtDriveSerial);
			this.Controls.Add(this.txtInputData);
			this.Controls.Add(this.labelPortNo);
			this.Controls.Add(this.btnCompare);
			this.Controls.Add(this.labelLabelSerial);
			this.Controls.Add(this.labelDriveSerial);
			this.Controls.Add(this.label1);
			this.MaximumSize = new System.Drawing.Size(340, 236);
			this.MinimumSize = new System.Drawing.Size(340, 236);
			this.Name = "InputBoxForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InputBoxForm_Closing);
			this.Load += new System.EventHandler(this.InputBoxForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Puts the cursor in the label serial box so scanned or typed input lands there first.
		/// </summary>
		private void InputBoxForm_Load(object sender, System.EventArgs e)
		{
			// focus
			txtInputData.Focus();
        }

		/// <summary>
		/// シリアル番号チェックを行う
		/// </summary>
		/// <returns>判定結果</returns>
		private byte CheckSerialNumber()
		{
			byte result = COMPARE_PASS;
			// The pattern matches one character outside its class, which admits digits and ASCII
			// letters; a match marks the entry as unsupported.
			Regex reg = new Regex("[^\u00080-9A-Za-z]");
			bool bNonIscii = true;

			// Entries are tried in order, and each compared entry overwrites result, so only a
			// match stops early. For example, entries "AB12" and "XYZ" with input "AB13" give
			// FAIL, then FAIL_LEN; FAIL_LEN is returned and strDriveSerialNumber stays "AB12".
			foreach(string stTmp in stDriveSerialNumber){
				if (stTmp != null) {
					// An empty entry skips this loop and keeps bNonIscii from the previous entry.
					for (int i = 0; i < stTmp.Length; i++) {
						bNonIscii = reg.IsMatch(stTmp.Substring(i, 1));
						if(bNonIscii == true)	break;
					}

					// An entry with an excluded character is skipped and leaves result unchanged.
					if (bNonIscii == false) {
						// ラベルシリアル番号長さチェック
						if (txtInputData.Text.Length == stTmp.Length) {
							// シリアル番号比較
							if (stTmp == txtInputData.Text) {
								strDriveSerialNumber = stTmp;
								result = COMPARE_PASS;
								break;
							}
							else {
								// A same-length mismatch still records the entry, so
								// pDriveSerialNo shows what was compared.
								strDriveSerialNumber = stTmp;
								result = COMPARE_FAIL;
							}
						}
						else {
							result = COMPARE_FAIL_LEN;
						}
					}
				}
			}

			// A PASS reached without a match means no entry was compared (all null, empty or
			// containing excluded characters). bNonIscii is then true, so that case becomes
			// NOTSUP.
			if (result == COMPARE_PASS) {
				if (bNonIscii == true) result = COMPARE_NOTSUP;
			}

			return result;
		}


		/// <summary>
		/// Comareボタンのクリック処理 
		/// </summary>
		/// <param name="sender">送信側のボタンのオブジェクト</param> 
		/// <param name="e">イベントの引数</param>
		private void btnCompare_Click(object sender, System.EventArgs e)
		{
			if (iComFail == 0) 
			{
				byte bCheckResult = CheckSerialNumber();

				// A length mismatch keeps the previous judgement, which is -1 on the first click.
				if (bCheckResult != COMPARE_FAIL_LEN) {
					iJudgeSerialNumber = (int)bCheckResult;
				}
			}
			else
			{
				iJudgeSerialNumber = COMPARE_COM_FAIL;
			}

			// Copied on every click, whatever the check returned.
			stLabelSerialNumber = txtInputData.Text;
            stLabelPartNumber = txtLabelPartNo.Text;
            stLabelRMANumber = txtRMANo.Text;
		} 

		/// <summary>
		/// 画面クローズ処理
		/// </summary>
		/// <param name="sender">送信側のオブジェクト</param> 
		/// <param name="e">イベントの引数</param>
		private void InputBoxForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close, including after Compare, so pJudgeSerialNo reads 3 once the
			// form has closed.
			iJudgeSerialNumber = 3;
		}

        /// <summary>
        /// Paste button clicked process
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">EventArgs</param>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Shows the values last set through the properties or captured by Compare, replacing
            // whatever was typed.
            txtLabelPartNo.Text = stLabelPartNumber;
            txtRMANo.Text = stLabelRMANumber;
        }	
	}
}
