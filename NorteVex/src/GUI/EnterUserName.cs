using System;
using System.Drawing;
using System.Windows.Forms;

using NorteVex.Common;

namespace NorteVex.GUI
{
	/// <summary>
	/// Operator login: shows the [User Information] entries of uty\UserLogin.ini and writes them
	/// back on OK, where Form1.EnterUserInfo reads them. It sets no security level.
	/// </summary>
	public class EnterUserName : System.Windows.Forms.Form
	{
		private const string SECTION = "User Information";
		/// <summary>
		/// KEYS, LABELS and the values in the constructor must stay in the same order and length,
		/// since one index ties them.
		/// </summary>
		private static readonly string[] KEYS = { "UserName", "CustomerName", "TesterName", "Location", "FailedAt", "CustomerCountry", "CustomerCity" };
		private static readonly string[] LABELS = { "User Name", "Customer Name", "Tester Name", "Location", "Failed At", "Country", "City" };

		private System.Windows.Forms.Label[] labItem = new Label[KEYS.Length];
		private System.Windows.Forms.TextBox[] txtItem = new TextBox[KEYS.Length];
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// The file is resolved from the program folder, not the working directory.
		/// </summary>
		private IniFile m_ini = new IniFile(Application.StartupPath + "\\uty\\UserLogin.ini");

		public EnterUserName(UserInfoStruct userInfo)
		{
			InitializeComponent();
			// The caller's values stand where the file has none.
			string[] current = { userInfo.VelviBex_UserName, userInfo.Customer_Name, userInfo.Tester_Name,
				userInfo.Location, userInfo.Failedat, userInfo.Country, userInfo.City };
			for (int i = 0; i < KEYS.Length; i++)
			{
				// A value in the file wins over the caller's. A null caller value becomes empty.
				txtItem[i].Text = m_ini.ReadIniFileWithAPI(SECTION, KEYS[i], current[i] == null ? "" : current[i]);
			}
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			for (int i = 0; i < KEYS.Length; i++)
			{
				this.labItem[i] = new System.Windows.Forms.Label();
				this.labItem[i].Location = new System.Drawing.Point(12, 15 + 28 * i);
				this.labItem[i].Size = new System.Drawing.Size(100, 20);
				this.labItem[i].Text = LABELS[i];
				this.txtItem[i] = new System.Windows.Forms.TextBox();
				this.txtItem[i].Location = new System.Drawing.Point(116, 12 + 28 * i);
				this.txtItem[i].Name = "txt" + KEYS[i];
				this.txtItem[i].Size = new System.Drawing.Size(200, 20);
				this.txtItem[i].TabIndex = i;
				this.Controls.Add(this.labItem[i]);
				this.Controls.Add(this.txtItem[i]);
			}
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(116, 16 + 28 * KEYS.Length);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 26);
			this.btnOK.TabIndex = KEYS.Length;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(220, 16 + 28 * KEYS.Length);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 26);
			this.btnCancel.TabIndex = KEYS.Length + 1;
			this.btnCancel.Text = "Cancel";
			// 
			// EnterUserName
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(330, 56 + 28 * KEYS.Length);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EnterUserName";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "User Login";
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < KEYS.Length; i++)
			{
				// Values are saved trimmed. Cancel closes through its DialogResult and writes
				// nothing.
				m_ini.WriteIniFileWithAPI(SECTION, KEYS[i], txtItem[i].Text.Trim());
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
