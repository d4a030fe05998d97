using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Access limits, applied after UpdateButton: below level 10 the writing controls stay
		/// disabled (as UpdateButton(2) leaves them) and the register, vendor and raw-transfer
		/// tabs (CMD Utility, R/W Stream, Tools2 to Tools4) are removed.
		/// </summary>
		private void CheckSecurityLevel()
		{
			if (m_SecurityLevel < 10)
			{
				btnWrite.Enabled = false;
				grWriteUnc.Enabled = false;
				grRHEReg.Enabled = false;
				tabENG2.Enabled = false;
				tabControl1.TabPages.Remove(tabCMD);
				tabControl1.TabPages.Remove(tabRWStream);
				tabControl1.TabPages.Remove(tabFeatureDrv2);
				tabControl1.TabPages.Remove(tabFeatureDrv3);
				tabControl1.TabPages.Remove(tabFeatureDrv4);
			}
		}

		/// <summary>
		/// Restores the firmware folder and lists the commands of the CMD tab: the built-in
		/// Set LBA and CLS and the command names of atcmdlst.inf.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			LoadINIFile();
			cmbCMDList.Items.Insert(0, "Set LBA");
			cmbCMDList.Items.Add("CLS");
			string sfilename = Application.StartupPath + "\\atcmdlst.inf";
			if (File.Exists(sfilename))
			{
				foreach (string sLine in File.ReadAllLines(sfilename))
				{
					string sName = sLine.Split(',')[0].Trim();
					if (sName != "" && sName != "Command Name" && !sName.StartsWith("'") && !cmbCMDList.Items.Contains(sName))
					{
						cmbCMDList.Items.Add(sName);
					}
				}
			}
		}

		/// <summary>
		/// Stops a running spin or self-test loop and releases the form's I/O driver.
		/// </summary>
		private void TestFrom_Closing(object sender, CancelEventArgs e)
		{
			m_blTestAbort = true;
			m_DSTAbort = true;
			if (m_diScan != null)
			{
				m_diScan.io_end();
			}
		}

		/// <summary>
		/// Identify (ATA) or Inquiry (SCSI): shows the drive's identity and enables the drive
		/// functions when the drive answered.
		/// </summary>
		private void btnGetID_Click(object sender, System.EventArgs e)
		{
			if (m_Utility == null)
			{
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			UpdateButton(SOTP_Utility);
			string strId = m_Utility.GetIdentify(chkDumpNewWindow.Checked);
			UpdateButton(MainStatus);
			SetStatus(m_Utility.m_status);
			if (strId != "")
			{
				textBox1.Text = strId;
				UpdateButton(2);
			}
			else
			{
				textBox1.Text = btnGetID.Text + " failed.\r\n";
				UpdateButton(1);
			}
			CheckSecurityLevel();
			Cursor.Current = Cursors.Default;
		}
	}
}
