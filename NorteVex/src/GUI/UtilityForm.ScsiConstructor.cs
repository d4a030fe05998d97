/*
 * Sets up the utility window for a SCSI-attached drive. The constructor stores the port, drive
 * information and restriction value, and fills the address and drive-information fields. It then
 * creates a SCSIUtility that holds the same security level, removes tabs and hides controls that
 * are not used here, and ends with the Identify tab selected. Dispose releases the designer
 * components before the base form.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using SelviNor;
using NorteVex.Common;

namespace NorteVex.GUI
{
	/// <summary>
	/// Utility 重载
	/// </summary>
	public partial class UtilityForm : System.Windows.Forms.Form
	{
        public UtilityForm(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI, 
            NorteVex.Common.HDDInfoStruct Hdd_info, int SecurityLevel, int iRestrict)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_ptAtaIO = piSCSI;
            m_aiTest = aiTest;
            m_Hddinfo = Hdd_info;
            m_iRestrict = iRestrict;
            label5.Text = "HostID";
            label2.Text = "TargetID";
            // Both addresses are shown in hexadecimal without a prefix (255 becomes "FF"), while
            // the port number is shown in decimal.
            txtBaseAddr.Text = m_ptAtaIO.uiBaseAddr.ToString("X");
            txtAltAddr.Text = m_ptAtaIO.uiDevCtrlAddr.ToString("X");
            txtPortNo.Text = m_ptAtaIO.bPortNum.ToString();
            //HDD Information
            txtModel.Text = Hdd_info.ModelName;
            txtSN.Text = Hdd_info.SerialNo;
            txtFW.Text = Hdd_info.FWRev;
            txtMAXLBA.Text = Hdd_info.MaxLBA.ToString();
            // Builds the range label in three steps; a MaxLBA of 1000 gives "(0-1000)".
            labLBARange.Text = "(0-";
            labLBARange.Text += Hdd_info.MaxLBA.ToString();
            labLBARange.Text += ")";
            // End of Information
            groupBox7.Visible = false;
            txtPortStatus.Text = "";

            m_Utility = new SCSIUtility(aiTest, piSCSI, Hdd_info);
            // The utility and the form keep their own copies of the same level.
            m_Utility.SecurityLevel = SecurityLevel;
            m_SecurityLevel = SecurityLevel;

            btnGetID.Text = "Inquiry";
            txtDefLimit.Text = "0";

            btnWriteLong.Visible = false;
            btnWriteLong.Enabled = false;
            btnReadLong.Visible = false;
            btnReadLong.Enabled = false;

            // Hide Flag RW CMD FIS and Stream 
            tabControl1.TabPages.Remove(tabCMD);
            tabControl1.TabPages.Remove(tabRWStream);
            
            // Hide Flag Servo Mode only for internal use by ATA IO
            TextHead.Text="0"; 
            TextHead.Enabled = false;
            TextCyl.Text="0";
            TextCyl.Enabled= false;
            grServoMode1.Visible = false;
            grServoMode2.Visible = false;

            //Hide Flag Mode Sense/ Select Current Page
            txtPage.MaxLength = 2;
            txtPage.Text="3F";

            cmbMdCtrl.Text="";
            cmbMdCtrl.Items.Add("Current");
            cmbMdCtrl.Items.Add("Changeable");
            cmbMdCtrl.Items.Add("Default");
            cmbMdCtrl.Items.Add("Saved");

            UpdateButton(1);
            CheckSecurityLevel(); 
            btnLBAtoCHS.Visible = false;
            btnReset.Visible = false;
            btnBitFlip.Visible = false;
            btnSetMaxAddress.Visible = false;
            btnRsvAreaMap.Visible = false;
            btnDLLInq.Visible = false;
            btnEventLog.Visible = false;
            btnDriveSelfTest.Visible = false;

            tabControl1.SelectedTab = tabIdentify;
            // CheckSecurityLevel runs a second time here, after the type is set to 2 and the
            // Identify tab is selected.
            m_iHDDType = 2;
			CheckSecurityLevel();      
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when disposing is true, but base.Dispose runs
			// in every case.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
