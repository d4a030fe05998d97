/*
 * Windows Forms click handlers that turn the utility form's fields into drive operations and print
 * the results in textBox1. The operations cover SMART, physical CHS and log reads, ERP retry
 * settings, one-word access, ATA security passwords, event logs, SCSI sense codes, PCI
 * configuration listings, READ DMA dumps and DCO Identify. Most handlers validate or parse text
 * boxes, then call the shared m_Utility helper or build a command object from the form's m_diScan,
 * m_Hddinfo and m_ptAtaIO. The PCI handlers instead open DirectIO themselves and call io_end when
 * they finish. Each handler runs on the UI thread and blocks until its command returns.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using System.Text;
using System.IO;
using System.Threading;

using NorteVex.UtilityTools;
using NorteVex.Common;
using NorteVex.DumpForms;
using NorteVex.ATACommands;

namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
	#region SMART TOOL
		/// <summary>
		/// Runs the SMART action picked in cmbSMARTFunction, chosen by its index, and writes a
		/// heading line to textBox1. Any text the utility call returns is appended after that
		/// heading.
		/// </summary>
		private void btnRunSMART_Click(object sender, System.EventArgs e)
		{
			// Index -1 means nothing is selected, so SelectedItem would be null on the next check.
			if(cmbSMARTFunction.SelectedIndex == -1 )
			{
				MessageBox.Show( "Please select Function !!");
				return;				
			}
			// A blank entry is rejected the same way as no selection.
			if(cmbSMARTFunction.SelectedItem.ToString() == "" )
			{
				MessageBox.Show( "Please select Function !!");
				return;
			}

			// Each case matches a fixed position in the combo box list, so reordering the list
			// items changes which command runs.
			switch(cmbSMARTFunction.SelectedIndex)
			{
				case 0 :
					textBox1.Text = "SMART Enable Command Issue.\r\n";
					m_Utility.SmartEnable();	
					break;
				case 1 :
					textBox1.Text = "SMART Disable Command Issue.\r\n";
					m_Utility.SmartDisable();
					break;
				case 2 :
					textBox1.Text = "SMART Vendor Mode Change Issue.\r\n";
					break;
				case 3 :
					textBox1.Text = "SMART Nomal Mode Change Issue.\r\n";
					break;
				// Cases that return data assign the heading first and then use += to append the
				// utility's returned text after it.
				case 4 :	
					textBox1.Text = "SMART Return Status Command Issue.\r\n";
					textBox1.Text += m_Utility.SmartReturnStatus();
					break;
				case 5 :	
					textBox1.Text = "SMART Read Attribute Command Issue.\r\n";
					textBox1.Text += m_Utility.SmartReadAttribute();
					break;
				case 6 :
					textBox1.Text = "SMART Read Raw Data Set Command Issue.\r\n";	
					textBox1.Text += m_Utility.SmartReadRawDataSet();
					break;
				case 7 :	
					textBox1.Text = "SMART Read Log Sector ( Error Log ) Command Issue.\r\n";	
					textBox1.Text += m_Utility.ReadErrorLog();
					break;
				case 8 :
					textBox1.Text = "SMART Read Log Sector ( Self Test Log )Command Issue.\r\n";	
					textBox1.Text += m_Utility.SmartReadLogSector();
					break;
				case 9 :
					textBox1.Text = "Clear Self Test Log Issue by MicroCode Download.\r\n";	
					textBox1.Text += m_Utility.ClearSelfTestLog();
					break;
				case 10 :
					textBox1.Text = "SMART Attribute Initialize Command Issue.\r\n";	
					break;
				case 11 :
					textBox1.Text = "Clear SMART Error Log Sector.\r\n";
					// The two arguments are passed to the utility exactly as written here.
					textBox1.Text += m_Utility.ClearSMARTErrorLogSector( 3, 1u );
					break;

				case 12 :
					textBox1.Text = "Read Threashold Command Issue.\r\n";	
					textBox1.Text += m_Utility.SmartReadThreshols();					
					break;
					
				// Only reached when the combo box holds more items than the cases listed above.
				default :
					textBox1.Text = "Selected Item Invalid.\r\n";
					break;
			}
		}
        #endregion

		/// <summary>
		/// Reads the given number of sectors starting at a physical cylinder/head/sector address
		/// and shows the utility's result.
		/// </summary>
		private void btnPhyRead_Click(object sender, System.EventArgs e)
		{
			CHSRecord chsData = new CHSRecord();
			// Convert parses these fields as decimal and throws on empty or non-numeric text. A
			// head value above 255 overflows the byte and throws OverflowException.
			chsData.ulCyl = Convert.ToUInt64( txtPhyCylinder.Text );
			chsData.btHd = Convert.ToByte( txtPhyHead.Text );
			chsData.uiSct = Convert.ToUInt32( txtPhySector.Text );
			int iSctCnt = Convert.ToInt32( txtPhySctCnt.Text );

			textBox1.Text = m_Utility.ReadPhysicalCHS(chsData , iSctCnt).ToString();

		}

        /// <summary>
        /// Maps the selected combo box index to a test class name and asks m_Utility to run it.
        /// </summary>
        private void btnRunTestClass_Click(object sender, System.EventArgs e)
        {
            if (cmbRunTestClass.SelectedIndex == -1)
            {
                MessageBox.Show("Please select Function !!");
                return;
            }
            if (cmbRunTestClass.SelectedItem.ToString() == "")
            {
                MessageBox.Show("Please select Function !!");
                return;
            }

            string strTCName = "";

            // The cases compare the index to DefineNORRATIX.TESTCLASS values, so the combo box
            // order must follow that enum's numbering.
            switch (cmbRunTestClass.SelectedIndex)
            {
                case (int)DefineNORRATIX.TESTCLASS.CHECKWRITEABORTINEVENTLOG:
                    strTCName = "CHECKWRITEABORTINEVENTLOG";
                    break;
                case (int)DefineNORRATIX.TESTCLASS.CHECKDEFMAPREASENTRY:
                    strTCName = "CHECKDEFMAPREASENTRY";
                    break;
                case (int)DefineNORRATIX.TESTCLASS.EVENTLOG:
                    strTCName = "EVENTLOG";
                    break;
                case (int)DefineNORRATIX.TESTCLASS.CLEARSELFTESTLOG:
                    strTCName = "CLEARSELFTESTLOG";
                    break;
                case (int)DefineNORRATIX.TESTCLASS.SMARTATTRI:
                    strTCName = "SMARTATTRI";
                    break;
                case (int)DefineNORRATIX.TESTCLASS.RDPERFORMANCE:
                    strTCName = "RDPERFORMANCE";
                    break;
                case (int)DefineNORRATIX.TESTCLASS.SUNSPECIAL:
                    strTCName = "SUNSPECIAL";
                    break;
            }

            // An index that matches no case leaves the name empty, and then nothing runs and
            // textBox1 is left unchanged.
            if (strTCName != "")
            {
                textBox1.Text = this.m_Utility.RunTestClass(strTCName).ToString();
            }
        }

        /// <summary>
        /// Issues a DCO Identify, shows its buffer as a 256-entry dump, and then issues a
        /// WriteSectors command.
        /// </summary>
        private void btnDebug_Click(object sender, EventArgs e)
        {
            // Both command objects receive this list by ref, so they share one history list.
            ArrayList arHistory = new ArrayList();

            // The dump window gets a security level high enough to show its File menu.
            DumpForm Dump = new DumpForm(0, 0, DefineNORRATIX.DEBUG_DUMP_SECURITY_LEVEL);

            DeviceConfigurationIdentify devConfigIdentify = new DeviceConfigurationIdentify(m_diScan, m_Hddinfo, ref arHistory);

            // The dump below reads uiBuffer, so this command must be issued before it.
            devConfigIdentify.IssueCommand(m_ptAtaIO);

            textBox1.Text = Dump.GetDump256(devConfigIdentify.uiBuffer, 0).ToString();

            WriteSectors writesector = new WriteSectors(m_diScan, m_Hddinfo, ref arHistory);

            // The two arguments are passed to the command exactly as written here.
            writesector.IssueCommand(m_ptAtaIO, 0x1000, 0x0100);
        }

        /// <summary>
        /// Parses the sector count, offset and log address as hexadecimal and shows the READ LOG
        /// EXT buffer returned by m_Utility.
        /// </summary>
        private void btnReadLogExt_Click(object sender, EventArgs e)
        {
            uint uinum_sec;
            uint uioffset_hexa;
            Byte btlogaddr;

            // Base 16 parsing, so "10" means sixteen. An empty or non-hex field throws.
            uinum_sec = Convert.ToUInt32(txtReadLogNumSec.Text, 16);
            uioffset_hexa = Convert.ToUInt32(txtReadLogOffset.Text, 16);
            btlogaddr = Convert.ToByte(txtReadLogAddr.Text, 16);

            textBox1.Text = this.m_Utility.GetReadLogExtBuffer(uinum_sec, uioffset_hexa, btlogaddr).ToString();
        }

        /// <summary>
        /// Reads the ERP parameters into a register set, then splits the registers into 16-bit and
        /// 8-bit hex fields. After a read it enables the Set button.
        /// </summary>
        private void btnERPGet_Click(object sender, System.EventArgs e)
        {
            TaskFileRegStruct Reg = new TaskFileRegStruct();
            Reg.Init();

            textBox1.Text = this.m_Utility.GetERPParameter(ref Reg).ToString();

            // The byte order depends on the drive settings. With blDisableDataReg set and
            // ModelType not 10, the base register is the high byte. Otherwise the Ex register is
            // the high byte and the seek value comes from Data_Reg.
            if (this.m_Hddinfo.blDisableDataReg == true && this.m_Hddinfo.ModelType != 10)
            {
                // Example: SC_Reg 0x12 and SC_RegEx 0x34 show as "1234" here, while the else
                // branch would show "3412".
                txtERPRdRetry.Text = "" + ((UInt16)(Reg.SC_RegEx + (Reg.SC_Reg << 8))).ToString("X4");
                txtERPWrRetry.Text = ((UInt16)(Reg.SN_RegEx + (Reg.SN_Reg << 8))).ToString("X4");
                // The seek retry value is built from the two cylinder Ex registers, with CL_RegEx
                // as the high byte.
                txtERPSkRetry.Text = ((UInt16)(Reg.CH_RegEx + (Reg.CL_RegEx << 8))).ToString("X4");
                txtERPECCOTF.Text = Reg.CH_Reg.ToString("X2");
                txtERPDebugOPT.Text = Reg.CL_Reg.ToString("X2");
            }
            else
            {
                txtERPRdRetry.Text = ((UInt16)(Reg.SC_Reg + (Reg.SC_RegEx << 8))).ToString("X4");
                txtERPWrRetry.Text = ((UInt16)(Reg.SN_Reg + (Reg.SN_RegEx << 8))).ToString("X4");
                txtERPSkRetry.Text = Reg.Data_Reg.ToString("X4");
                txtERPECCOTF.Text = Reg.CH_Reg.ToString("X2");
                txtERPDebugOPT.Text = Reg.CL_Reg.ToString("X2");
            }

            // Set stays disabled until a Get has filled the fields, so the first write starts from
            // values read from the drive.
            btnERPSet.Enabled = true;

        }

        /// <summary>
        /// Parses the hex fields back into registers using the same byte layout btnERPGet_Click
        /// used to display them, then writes them with SetERPParameter.
        /// </summary>
        private void btnERPSet_Click(object sender, EventArgs e)
        {
            TaskFileRegStruct Reg = new TaskFileRegStruct();
            Reg.Init();

            // This condition must stay the same as the one in btnERPGet_Click, or the values would
            // be written back with their bytes swapped.
            if (this.m_Hddinfo.blDisableDataReg == true && this.m_Hddinfo.ModelType != 10)
            {
                // Example: "1234" gives SC_Reg 0x12 and SC_RegEx 0x34, which btnERPGet_Click
                // displays again as "1234".
                Reg.SC_Reg = (byte)((Convert.ToUInt16(txtERPRdRetry.Text, 16)) >> 8);
                Reg.SC_RegEx = (byte)((Convert.ToUInt16(txtERPRdRetry.Text, 16)) & 0xFF);
                Reg.SN_Reg = (byte)(Convert.ToUInt16(txtERPWrRetry.Text, 16) >> 8);
                Reg.SN_RegEx = (byte)(Convert.ToUInt16(txtERPWrRetry.Text, 16) & 0xFF);
                Reg.CL_RegEx = (byte)(Convert.ToUInt16(txtERPSkRetry.Text, 16) >> 8);
                Reg.CH_RegEx = (byte)(Convert.ToUInt16(txtERPSkRetry.Text, 16) & 0xFF);
                Reg.CH_Reg = (byte)(Convert.ToUInt16(txtERPECCOTF.Text, 16) & 0xFF);
                Reg.CL_Reg = (byte)(Convert.ToUInt16(txtERPDebugOPT.Text, 16) & 0xFF);
            }
            else
            {
                // In this layout the Ex register takes the high byte. Example: "1234" gives
                // SC_RegEx 0x12 and SC_Reg 0x34.
                Reg.SC_RegEx = (byte)(Convert.ToUInt16(txtERPRdRetry.Text, 16) >> 8);
                Reg.SC_Reg = (byte)(Convert.ToUInt16(txtERPRdRetry.Text, 16) & 0xFF);
                Reg.SN_RegEx = (byte)(Convert.ToUInt16(txtERPWrRetry.Text, 16) >> 8);
                Reg.SN_Reg = (byte)(Convert.ToUInt16(txtERPWrRetry.Text, 16) & 0xFF);

                // For ModelType 1, the ECC field is not put in CH_Reg. Instead it is ORed into the
                // low byte of Data_Reg, and CH_Reg keeps the value Init gave it.
                if (this.m_Hddinfo.ModelType == 1)
                {

                    Reg.Data_Reg = Convert.ToUInt16(txtERPSkRetry.Text, 16);
                    // Example: seek "0100" and ECC "05" give Data_Reg 0x0105.
                    Reg.Data_Reg = (UInt16)(Reg.Data_Reg | ((byte)(Convert.ToUInt16(txtERPECCOTF.Text, 16) & 0xFF)));

                }
                else
                {

                    Reg.Data_Reg = Convert.ToUInt16(txtERPSkRetry.Text, 16);
                    Reg.CH_Reg = (byte)(Convert.ToUInt16(txtERPECCOTF.Text, 16) & 0xFF);
                }


                Reg.CL_Reg = (byte)(Convert.ToUInt16(txtERPDebugOPT.Text, 16) & 0xFF);
            }

            // The utility's return value is shown as text whatever it is.
            textBox1.Text = this.m_Utility.SetERPParameter(ref Reg).ToString();

        }

        /// <summary>
        /// Only when ProductType is 2, switches the write cache off and then on, in that order. For
        /// any other product it does nothing.
        /// </summary>
        private void btnWrCache_Click(object sender, EventArgs e)
        {
            if (this.m_Hddinfo.ProductType == 2)
            {
                this.m_Utility.EnableWriteCache(DefineNORRATIX.HDD_ACTION_OFF);
                this.m_Utility.EnableWriteCache(DefineNORRATIX.HDD_ACTION_ON);
            }
        }

        /// <summary>
        /// Sends a one-word request with HDD_ACTION_ON for a hex address and value. On success it
        /// writes the returned value back into the value box.
        /// </summary>
        private void btnOneWordExecute_Click(object sender, EventArgs e)
        {
            int Result;
            ulong ulAddress, ulData;

            // Empty fields are set to "0" in the text boxes themselves before parsing, so the user
            // sees the default that was used.
            if (txtOneWordAddr.Text == "") txtOneWordAddr.Text = "0";
            if (txtOneWordVal.Text == "") txtOneWordVal.Text = "0";
            // HexNumber accepts digits without a "0x" prefix. A prefix or any other character
            // fails the parse and shows the message.
            if (false == ulong.TryParse(txtOneWordAddr.Text, System.Globalization.NumberStyles.HexNumber, null, out ulAddress))
            {
                MessageBox.Show("Invalid Parameter : ADDRESS");
                return;
            }
            if (false == ulong.TryParse(txtOneWordVal.Text, System.Globalization.NumberStyles.HexNumber, null, out ulData))
            {
                MessageBox.Show("Invalid Parameter : VALUE");
                return;
            }

            // ulData is passed by ref so the call can return a value in it. That value is shown
            // only on COMMAND_PASS.
            Result = this.m_Utility.SetGetOneWord(ulAddress, ref ulData, DefineNORRATIX.HDD_ACTION_ON);

            // Any result code other than pass, busy or fail goes to the last branch.
            if (Result == DefineNORRATIX.COMMAND_PASS)
            {
                textBox1.Text = "Command Complete";
                txtOneWordVal.Text = ulData.ToString("X");
            }
            else if (Result == DefineNORRATIX.COMMAND_BUSY)
            {
                MessageBox.Show("Command Busy.");
            }
            else if (Result == DefineNORRATIX.COMMAND_FAIL)
            {
                MessageBox.Show("Command Failure.");
            }
            else
            {
                MessageBox.Show("Unkonwn Error.");
            }
        }

        /// <summary>
        /// Same as btnOneWordExecute_Click but sends HDD_ACTION_OFF and leaves the value box
        /// unchanged on success.
        /// </summary>
        private void btnSetOneWordExecute_Click(object sender, EventArgs e)
        {
            int Result;
            ulong ulAddress, ulData;

            // Unlike the handler above, empty fields are not set to "0" first, so an empty box
            // fails TryParse and shows the error.
            if (false == ulong.TryParse(txtOneWordAddr.Text, System.Globalization.NumberStyles.HexNumber, null, out ulAddress))
            {
                MessageBox.Show("Invalid Parameter : ADDRESS");
                return;
            }
            if (false == ulong.TryParse(txtOneWordVal.Text, System.Globalization.NumberStyles.HexNumber, null, out ulData))
            {
                MessageBox.Show("Invalid Parameter : VALUE");
                return;
            }

            Result = this.m_Utility.SetGetOneWord(ulAddress, ref ulData, DefineNORRATIX.HDD_ACTION_OFF);

            if (Result == DefineNORRATIX.COMMAND_PASS)
            {
                textBox1.Text = "Command Complete";
            }
            else if (Result == DefineNORRATIX.COMMAND_BUSY)
            {
                MessageBox.Show("Command Busy.");
            }
            else if (Result == DefineNORRATIX.COMMAND_FAIL)
            {
                MessageBox.Show("Command Failure.");
            }
            else
            {
                MessageBox.Show("Unkonwn Error.");
            }
        }
        /// <summary>
        /// Shows the utility's prepare pointer list as text.
        /// </summary>
        private void btnPreparePointer_Click(object sender, EventArgs e)
        {

            textBox1.Text = this.m_Utility.GetPreparePointerList().ToString();
        }

        /// <summary>
        /// Opens the MA tools dialog modally with this form's scan info, drive info and ATA I/O
        /// object. The form waits until the dialog closes.
        /// </summary>
        private void btnMATools_Click(object sender, EventArgs e)
        {

            MAUtilityTools dlgMAUtility = new MAUtilityTools(this.m_diScan, this.m_Hddinfo, m_ptAtaIO);

            dlgMAUtility.ShowDialog();

        }

        private void CommandExectuer_Click(object sender, System.EventArgs e)
        {

        }


        #region "ATADebugFlash ATACommand"

        /// <summary>
        /// SetPassword Command
        /// </summary>
        private void btnSetPswd_Click(object sender, EventArgs e)
        {
            // Sends ATA SECURITY SET PASSWORD with the typed password. The radio buttons choose
            // master or user password and the security level.
            string strUserPwd = TextPswd.Text.ToString();
            // An empty password stops here before any command is built.
            if (TextPswd.Text == null || TextPswd.Text == "")
            {
                textBox1.Text = "Password Empty.\r\n";
                return;
            }

            // Both values stay 0 unless their radio button is checked, so an unchecked master
            // radio sends 0 as the password type and an unchecked MAX radio sends 0 as the level.
            byte btCheckPswd = 0;
            byte btSecurityLevel = 0;
            int iResult = 0;

            if (radiomasterPswd.Checked == true)
            {
                btCheckPswd = DefineNORRATIX.MASTER_PWD;
            }
            if (radioSecurityMAX.Checked == true)
            {
                btSecurityLevel = DefineNORRATIX.SECURITY_MAX;
            }

            NorteVex.ATACommands.SecuritySetPassword clsSecuritySetPassword = new NorteVex.ATACommands.SecuritySetPassword(m_diScan, m_ptAtaIO);
            iResult = clsSecuritySetPassword.IssueCommand(btCheckPswd, btSecurityLevel, strUserPwd);

            if (iResult == DefineNORRATIX.ERR_NONE)
            {
                textBox1.Text = "Set Passoword Sccuess.\r\n";
            }
            else
            {
                textBox1.Text = "Set Passoword Fail.\r\n";
            }
        }

        /// <summary>
        /// RemovePassword Command
        /// </summary>
        private void btnRemovePswd_Click(object sender, EventArgs e)
        {
            // Removing a password takes two commands: unlock with the password, then disable it.
            string strUserPwd = TextPswd.Text.ToString();
            if (TextPswd.Text == null || TextPswd.Text == "")
            {
                textBox1.Text = "Password Empty.\r\n";
                return;
            }

            byte btCheckPswd = 0;
            int iResult = 0;

            if (radiomasterPswd.Checked == true)
            {
                btCheckPswd = DefineNORRATIX.MASTER_PWD;
            }

            SecurityUnlock clsSecurityUnlock = new SecurityUnlock(m_diScan, m_ptAtaIO);
            iResult = clsSecurityUnlock.IssueCommand(btCheckPswd, strUserPwd);

            // The disable command is only sent after the unlock succeeds. A failed unlock reports
            // "Unlock" rather than "Remove" so the user can tell which step failed.
            if (iResult == DefineNORRATIX.ERR_NONE)
            {
                SecurityDisablePassword clsSecurityDisablePassword = new SecurityDisablePassword(m_diScan, m_ptAtaIO);
                iResult = clsSecurityDisablePassword.IssueCommand(btCheckPswd, strUserPwd);

                if (iResult == DefineNORRATIX.ERR_NONE)
                {
                    textBox1.Text = "Revome Passoword Sccuess.\r\n";
                }
                else
                {
                    textBox1.Text = "Remove Passoword Fail.\r\n";
                }
            }
            else
            {
                textBox1.Text = "Unlock Passoword Fail.\r\n";
            }

        }

        /// <summary>
        /// Security Freeze Lock
        /// </summary>

        private void BtnFreeze_Click(object sender, EventArgs e)
        {
            // Sends SECURITY FREEZE LOCK. It takes no input, and on success it only tells the user
            // where to check the result.
            int iResult = -1;

            SecurityFreezeLock clsSecurityFreezeLock = new SecurityFreezeLock(m_diScan, m_ptAtaIO);
            iResult = clsSecurityFreezeLock.IssueCommand();

            if (iResult == DefineNORRATIX.ERR_NONE)
            {
                textBox1.Text = "Check Identify Word 128.\r\n";
            }
            else
            {
                textBox1.Text = "Security Freeze Lcok Fail.\r\n";
            }

        }

        /// <summary>
        /// UnlockSecuirty Command
        /// </summary>

        private void btnUnlockSecuirty_Click(object sender, EventArgs e)
        {
            // Sends SECURITY UNLOCK with the typed password as user or master password and reports
            // whether it succeeded. No disable follows.
            string strUserPwd = TextPswd.Text.ToString();
            if (TextPswd.Text == null || TextPswd.Text == "")
            {
                textBox1.Text = "Password Empty.\r\n";
                return;
            }

            byte btCheckPswd = 0;
            int iResult = 0;

            if (radiomasterPswd.Checked == true)
            {
                btCheckPswd = DefineNORRATIX.MASTER_PWD;
            }

            SecurityUnlock clsSecurityUnlock = new SecurityUnlock(m_diScan, m_ptAtaIO);
            iResult = clsSecurityUnlock.IssueCommand(btCheckPswd, strUserPwd);

            if (iResult == DefineNORRATIX.ERR_NONE)
            {
                textBox1.Text = "Unlock Passoword Seccess.\r\n";

            }
            else
            {
                textBox1.Text = "Unlock Passoword Fail.\r\n";
            }
        }

        #endregion "ATADebugFlash ATACommand"


        #region "EVENT_LOG_TEST"

        /// <summary>
        /// Reads the drive's event log and formats it into textBox1 in four dependent steps.
        /// </summary>
        private void btnViewEVLG_Click(object sender, EventArgs e)
        {

            double dCalcEVTLength = 0.0f;
            // The buffer and body array start empty and are filled by the calls below through ref.
            uint[] puiBuffer = new uint[0];
            ATABrilanixTestSequence.EvtBody[] tagEvtBody = new ATABrilanixTestSequence.EvtBody[0];
            ATABrilanixTestSequence.EvtHead tagEvtHead = new ATABrilanixTestSequence.EvtHead();
            CHSRecord chsData = new CHSRecord();
            StringBuilder strEvtLog = new StringBuilder();
            ATABrilanixTestSequence.ReadEvtLog clsReadEVTLG = new ATABrilanixTestSequence.ReadEvtLog(m_diScan, m_ptAtaIO, m_Hddinfo);
            
            int iHiddenEvt = DefineNORRATIX.ERR_NONE;

            // Order matters: the raw read fills puiBuffer, SetEventStruct parses it into head and
            // body, CheckHiddenEvent sets iHiddenEvt from the body, and OutEventLog formats all of
            // them.
            clsReadEVTLG.ReadEvtLogIssue(ref puiBuffer, ref dCalcEVTLength);
            clsReadEVTLG.SetEventStruct(ref puiBuffer, ref tagEvtHead, ref tagEvtBody, ref chsData);
            clsReadEVTLG.CheckHiddenEvent(tagEvtBody, ref iHiddenEvt);
            // The form's security level and the hidden-event flag go to the formatter, so what it
            // prints can change with them.
            clsReadEVTLG.OutEventLog(ref tagEvtHead, ref tagEvtBody, ref strEvtLog, m_SecurityLevel, iHiddenEvt);

            textBox1.Text = strEvtLog.ToString();
        }

        #region "SMART ATTRIBUTE TEST"
        /// <summary>
        /// For ATA drives only, unlocks SMART, reads attribute values and thresholds, and shows the
        /// standard SMART log.
        /// </summary>
        private void btnSMARTAttri_Click(object sender, EventArgs e)
        {
            double dCalcLB = 0.0f;
            string strResult = "";

            if (m_iHDDType == DefineNORRATIX.ATA_TYPE)
            {
                ATATestSequence.SMARTTest clsSMART = new ATATestSequence.SMARTTest(this.m_diScan, this.m_ptAtaIO, m_Hddinfo);
                ATATestSequence.SMARTRDATTRI clsSMARTRDATTRI = new ATATestSequence.SMARTRDATTRI(this.m_diScan, this.m_ptAtaIO,ref m_Hddinfo);

                // The && stops early: attributes are only read if the unlock returned 0, and if
                // either step is non-zero textBox1 is left as it was.
                if (clsSMART.SMARTUnLock(ref strResult) == 0 && clsSMARTRDATTRI.ReadAttributeValue(ref dCalcLB) == 0)
                {
                    // Thresholds are read before GetSMARTStandardLog is called, so the log text
                    // can include them.
                    clsSMARTRDATTRI.ReadThresholsValue();

                    textBox1.Text = clsSMARTRDATTRI.GetSMARTStandardLog();
                }
            }
        }

        #endregion "SMART ATTRIBUTE TEST"

        #region "SMART RAW & TEST"
        /// <summary>
        /// When ProductType is 2, resets the drive, reads the SMART raw data set and shows its log.
        /// For other products nothing happens.
        /// </summary>
        private void btnSMARTRAW_Click(object sender, EventArgs e)
        {

            ATATestSequence.SMARTRDATTRI clsSMARTRDATTRI = new ATATestSequence.SMARTRDATTRI(this.m_diScan, this.m_ptAtaIO, ref m_Hddinfo);

            if (m_Hddinfo.ProductType == 2)
            {
                // A soft reset is issued and the reader re-initialized before the raw read.
                NorteVex.ATACommands.SoftReset clsSoftReset = new NorteVex.ATACommands.SoftReset(m_diScan);
                clsSoftReset.IssueCommand(m_ptAtaIO);
                clsSMARTRDATTRI.Initialize();

                if (clsSMARTRDATTRI.ReadRawDataSet() == 0)
                {
                    // Text is only shown when ReadRawDataSet returns 0.
                    textBox1.Text = clsSMARTRDATTRI.GetSMARTTorbetixLog();
                }
            }

        }
        #endregion

        #endregion "EVENT_LOG_TEST"


        #region SCSI COMMAND
        /// <summary>
        /// Each SCSI button asks m_Utility for sense data using its own SCSI_SENSE_DATA constant.
        /// </summary>
        private void btnSenseStartUnit_Click(object sender, EventArgs e)
        {
            // The Request Sense group is disabled while the call runs and re-enabled afterwards.
            // If GetSenceCode throws, the group stays disabled.
            grRequestSense.Enabled = false;
            textBox1.Text = this.m_Utility.GetSenceCode(DefineNORRATIX.SCSI_SENSE_DATA_001);
            grRequestSense.Enabled = true;
        }

        private void btnStopUnit_Click_1(object sender, EventArgs e)
        {
            grRequestSense.Enabled = false;
            textBox1.Text = this.m_Utility.GetSenceCode(DefineNORRATIX.SCSI_SENSE_DATA_005);
            grRequestSense.Enabled = true;
        }

        private void btnTestUnitReady_Click_1(object sender, EventArgs e)
        {
            grRequestSense.Enabled = false;
            textBox1.Text = this.m_Utility.GetSenceCode(DefineNORRATIX.SCSI_SENSE_DATA_002);
            grRequestSense.Enabled = true;
        }

        private void btnSCSIFormatCorrupt_Click(object sender, EventArgs e)
        {
            grRequestSense.Enabled = false;
            textBox1.Text = this.m_Utility.GetSenceCode(DefineNORRATIX.SCSI_SENSE_DATA_003);
            grRequestSense.Enabled = true;
        }

        private void btnSCSIRDSCT_Click(object sender, EventArgs e)
        {
            grRequestSense.Enabled = false;
            textBox1.Text = this.m_Utility.GetSenceCode(DefineNORRATIX.SCSI_SENSE_DATA_004);
            grRequestSense.Enabled = true;
        }
        #endregion SCSI COMMAND

        #region PCI CONFIG TOOL
        /// <summary>
        /// Lists PCI devices whose 32-bit class/base value has bit 24 set and bits 25 to 27 clear.
        /// For each it prints the Mem and I/O ranges, IRQ and two config words, then saves the text
        /// to pci.txt in the startup folder.
        /// </summary>
        private unsafe void btnGetPCIConfig_Click(object sender, EventArgs e)
        {
            StringBuilder str = new StringBuilder();
            StringBuilder s = new StringBuilder();
            StringBuilder tCapa = new StringBuilder();
            DirectIO DIO = new DirectIO();
            
            DIO.io_DriverOpen();
            DIO.io_init();

            // ids holds two entries per card, vendor ID then device ID, filled by
            // GetList_PCICards.
            uint counts = DIO.PCI_CountCards();
            uint[] ids = new uint[counts * 2];
            fixed (uint* pIds = &ids[0])
            {
                DIO.GetList_PCICards(pIds);
            }

            uint bus = 0;
            uint slt = 0;
            uint func = 0;
            uint ireq = 0;
            uint barCnt = 0;
            uint memCnt = 0;

            uint[] pciBuff;
            // Each card has a 32-entry block in cnfigbuf. Entries 0 to 5 are bus, slot, function,
            // IRQ, bar count and mem count, and the ranges follow as 3-entry groups starting at
            // entry 6.
            uint BUF_LEN = 32;
            uint[] cnfigbuf = new uint[BUF_LEN * counts];

            int iMemoNumLocal     = 0;
            int iMemoNumRemote    = 0;

            //20090122 무조건 생성
            string filepath = Application.StartupPath + "\\pci.txt";
            // Deleting the file first means an old listing is gone even if the code below throws
            // before writing.
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }

            int iResult;
            fixed (uint* pConfig = &cnfigbuf[0])
            {
                iResult = DIO.Get_PCIBus_Config(pConfig, 0x0, 0x0, 0x0);
            }

            // If the bus read fails, the loop is skipped and an empty listing is shown and
            // written.
            if (iResult == (int)IOResult.Success)
            {
                uint[] tbuf = cnfigbuf;
                cnfigbuf = new uint[0];
                uint venderID = 0;
                uint deviceID = 0;
                uint baseCode = 0;
                int deviceNumber = 0;
                int memoNumber = 0;
                // The loop runs once per card, since tbuf.Length / BUF_LEN equals counts. The card
                // at position i uses ids[i*2] and ids[i*2+1].
                for (int i = 0; i < (tbuf.Length / BUF_LEN); i++)
                {
                    iMemoNumLocal = 0;
                    iMemoNumRemote = 0;

                    // The casts keep only the low 16 bits of each ID.
                    venderID = (ushort)ids[i * 2];
                    deviceID = (ushort)ids[i * 2 + 1];
                    bus = tbuf[(i * BUF_LEN) + 0x0];
                    slt = tbuf[(i * BUF_LEN) + 0x1];
                    func = tbuf[(i * BUF_LEN) + 0x2];
                    barCnt = tbuf[(i * BUF_LEN) + 0x4];
                    memCnt = tbuf[(i * BUF_LEN) + 0x5];
                    ireq = tbuf[(i * BUF_LEN) + 0x3];
                    pciBuff = new uint[(memCnt + barCnt) * 3];
                    for (int c = 0; c < (memCnt + barCnt); c++)
                    {
                        //[memCnt+barCnt][3]
                        pciBuff[(c * 3) + 0] = tbuf[(i * BUF_LEN) + ((c * 3) + 0x6) + 0];
                        pciBuff[(c * 3) + 1] = tbuf[(i * BUF_LEN) + ((c * 3) + 0x6) + 1];
                        pciBuff[(c * 3) + 2] = tbuf[(i * BUF_LEN) + ((c * 3) + 0x6) + 2];
                    }

                    // A card is listed only when it has more than one range in total.
                    if ((pciBuff.Length != 0) && ((memCnt + barCnt) > 1))
                    {
                        s = new StringBuilder();
                        tCapa = new StringBuilder();
                        bool isUsed = true;
                        uint BaseCode = 0;
                        string sMemIO = "Mem";// Mem:Memory, I/O:I/O
                        for (int m = 0; m < (memCnt + barCnt); m++)
                        {
                            pciBuff[(m * 3) + 0] = tbuf[(i * BUF_LEN) + ((m * 3) + 0x6) + 0];
                            pciBuff[(m * 3) + 1] = tbuf[(i * BUF_LEN) + ((m * 3) + 0x6) + 1];
                            pciBuff[(m * 3) + 2] = tbuf[(i * BUF_LEN) + ((m * 3) + 0x6) + 2];

                            // A non-zero first entry marks a Mem range and zero marks I/O. Each
                            // kind has its own running number. Example: first entries 1, 0, 1
                            // print Mem,0 then I/O,0 then Mem,1.
                            if (pciBuff[(m * 3) + 0] != 0)
                            {
                                sMemIO = "Mem";
                                memoNumber = iMemoNumRemote;
                            }
                            else
                            {
                                sMemIO = "I/O";
                                memoNumber = iMemoNumLocal;
                            }


                            // Each range prints as "kind,number,value1,value2", with the two
                            // values in lower-case hex padded to at least four digits.
                            tCapa.Append(sMemIO + "," +
                                     memoNumber + "," +
                                     (pciBuff[(m * 3) + 1]).ToString("X4").ToLower() + "," +
                                     (pciBuff[(m * 3) + 2]).ToString("X4").ToLower() + "\r\n");

                            if (pciBuff[(m * 3) + 0] != 0)
                            {
                                iMemoNumRemote++;
                            }
                            else
                            {
                                iMemoNumLocal++;
                            }
                           
                        }

                        if (isUsed)
                        {
                            UInt16[] buff = new UInt16[256];

                            fixed (UInt16* pBuff = &buff[0])
                            {
                                DIO.Get_PCIConfigDump(pBuff, venderID, deviceID, baseCode);
                            }
                            // Config words 4 and 5 are combined into one 32-bit value, with word 5
                            // as the high half.
                            BaseCode = ((uint)buff[5] << 16) + (uint)buff[4];

                            // Only cards that pass this bit test are printed and get a number.
                            // deviceNumber therefore counts listed cards, not all cards.
                            if ((BaseCode & 0x01000000) == 0x01000000 && (BaseCode & 0x0e000000) == 0)
                            {
                                s.Append("No," + (deviceNumber).ToString("D2") + ",BaseCode," + BaseCode.ToString("X8").ToLower() + ",VID," + venderID.ToString("X4").ToLower() +
                                ",DID," + deviceID.ToString("X4").ToLower() + ",Bus," + bus + ",Slt," + slt + ",Fun," + func + "\r\n");
                                s.Append(tCapa);
                                s.Append("Irq,0," +
                                ireq.ToString("X").ToLower() + "\r\n");
                                // Config words 9 and 8 are printed together as one eight-digit hex
                                // value, word 9 first.
                                s.Append("CardBus10h," + buff[9].ToString("X4").ToLower() +
                                 buff[8].ToString("X4").ToLower() + "\r\n");
                                str.Append(s);
                                deviceNumber++;
                            }
                        }
                    }
                }
            }

            // The driver is closed before the text is shown and the file is written.
            DIO.io_end();

            textBox1.Text = str.ToString();
#region PCI Dump
            // The second argument false overwrites any existing file. Close flushes the text to
            // disk.
            StreamWriter wr = new StreamWriter(filepath, false); // No AutoFlush
            wr.Write(str);
            wr.Close();
#endregion
        }





        /// <summary>
        /// Prints a 256-byte hex dump of PCI config space for each card, 16 bytes per row.
        /// </summary>
        private unsafe void btnGetPCIConfig2_Click(object sender, EventArgs e)
        {
            StringBuilder str = new StringBuilder();
            DirectIO DIO = new DirectIO();
            DIO.io_init();

            uint counts = DIO.PCI_CountCards();

            uint[] ids = new uint[256];
            // Row 0 holds each card's first ids entry and row 1 its second.
            uint[,] idx = new uint[2, counts * 2];
            fixed (uint* pIds = &ids[0])
            {
                DIO.GetList_PCICards(pIds);
            }

            int row_v = 0;
            int row_d = 1;
            PCIConfig[] st = new PCIConfig[counts];
            for (int i = 0; i < counts; i++)
            {
                idx[row_v, i] = ids[i * 2];
                idx[row_d, i] = ids[i * 2 + 1];
            }

            uint bus = 0;
            uint slt = 0;
            uint func = 0;

            str = new StringBuilder();
            ushort[] buff = new ushort[256];
            byte[] bBuffer = new byte[0];

            for (int i = 0; i < counts; i++)
            {
                // bus and slt receive the two ids entries, vendor then device, and these are
                // passed to Get_PCIConfigDump with func, which stays 0.
                bus = idx[row_v, i];
                slt = idx[row_d, i];
                fixed (ushort* pBuff = &buff[0])
                {
                    DIO.Get_PCIConfigDump(pBuff, bus, slt, func);
                }

                // Each 16-bit word is split high byte first, so the dump shows bytes in that
                // order.
                bBuffer = UshortToByteWithSWAP(buff);

                str.Append("Vender: "+bus.ToString("X4")+",  Device: "+slt.ToString("X4")+"\r\n");
                str.Append("    : 0  1  2  3  4  5  6  7  8  9  A  B  C  D  E  F\r\n" + 0.ToString("X3") + "h: ");
                for (int k = 0; k < (bBuffer.Length); k++)
                {
                    if ((k % 16 == 0) && (k != 0))
                    {
                        str.Append("\r\n" + k.ToString("X3") + "h: ");
                    }
                    str.Append(bBuffer[k].ToString("X2"));
                    str.Append(" ");
                }

                st[i].Reset();
                st[i].usDeviceID = buff[0];
                st[i].usVenderID = buff[1];
                // These byte offsets index the swapped buffer, so each one is a half of the config
                // word at offset / 2.
                st[i].bRevID = bBuffer[8];
                st[i].bLintLine = bBuffer[60];
                st[i].bIntPin = bBuffer[61];

                str.Append("\r\n");
                str.Append("\r\n");
            }
            textBox1.Text = str.ToString();

            DIO.io_end();


            ids = new uint[256];
            for (int i = 0; i < buff.Length; i++)
            {
                ids[i] = (uint)buff[i];
            }
        }

        /// <summary>
        /// Splits each 16-bit value into two bytes, high byte first. Example: 0x1234 becomes 0x12,
        /// 0x34. The output is twice as long as the input.
        /// </summary>
        private byte[] UshortToByteWithSWAP(ushort[] usBuf)
        {
            byte[] buff = new byte[usBuf.Length * 2];
            for (int i = 0; i < usBuf.Length; i++)
            {
                buff[i * 2] = (byte)(usBuf[i] >> 8);
                buff[i * 2 + 1] = (byte)(usBuf[i]);
            }
            return buff;
        }


        #endregion


        #region READ DMA TEST

        /// <summary>
        /// Reads sectors with READ DMA EXT from a decimal LBA and block count, and shows the data
        /// as a hex dump of 16 bytes per row.
        /// </summary>
        private void btnRdDMA_Click(object sender, EventArgs e)
        {
            int iBlockSize = 1;
            ulong ulMxLba = 0;
            int iResult = 0;

            StringBuilder str = new StringBuilder();

            // The LBA must be no greater than the value in txtMAXLBA. Non-numeric text in either
            // box makes Convert throw.
            if (txtDMALBA.Text == "" || Convert.ToUInt64(txtDMALBA.Text) > Convert.ToUInt64(txtMAXLBA.Text))
            {
                textBox1.Text = "Invalid LBA";
                return;
            }
            // Block counts up to 0xFF are accepted, and 0 also passes this check.
            if (txtBlk.Text == "" || Convert.ToUInt32(txtBlk.Text) > 0xFF)
            {
                textBox1.Text = "Invalid Block Size";
                return;
            }
            else
            {
                ulMxLba = Convert.ToUInt64(txtDMALBA.Text);
                iBlockSize = (int)Convert.ToUInt32(txtBlk.Text);
            }

            ReadDMAExt clsReadDMAExt = new ReadDMAExt(m_diScan, m_ptAtaIO, this.m_Hddinfo, (uint)iBlockSize);
            iResult = clsReadDMAExt.IssueCommand(ulMxLba, (uint)iBlockSize);

            if (iResult == DefineNORRATIX.COMMAND_PASS)
            {
                str.Append("     : 0  1  2  3  4  5  6  7  8  9  A  B  C  D  E  F\r\n" + 0.ToString("X5") + "h: ");

                // Row offsets use five hex digits, which allows for multi-sector buffers.
                for (int j = 0; j < (clsReadDMAExt.bytBuffer.Length); j++)
                {
                    if ((j % 16 == 0) && (j != 0))
                    {
                        // When j % 512 == 16, the first row of a sector has just ended, so the
                        // sector number is added to that row. Example: j = 528 adds "Sct: LBA+1".
                        if (j % 512 == 16)
                        {
                            str.Append("      Sct: " + (ulMxLba + (ulong)(j / 512)).ToString());
                        }
                        str.Append("\r\n" + j.ToString("X5") + "h: ");
                    }
                    str.Append(clsReadDMAExt.bytBuffer[j].ToString("X2"));
                    str.Append(" ");
                }
                str.Append("\r\n");
                textBox1.Text = str.ToString();
            }
            else
            {
                textBox1.Text = "Read DMA Fail";
            }
        }

        #endregion

        #region DCO Identify TEST

        /// <summary>
        /// Issues DEVICE CONFIGURATION IDENTIFY and reports the result code. On success it shows
        /// word 7 of the buffer and stores the buffer.
        /// </summary>
        private void btnDCOIdentify_Click(object sender, EventArgs e)
        {
            NorteVex.ATACommands.DeviceConfigurationIdentify clsDCOIdentify = new NorteVex.ATACommands.DeviceConfigurationIdentify(m_diScan, m_Hddinfo);
            int iResult = clsDCOIdentify.IssueCommand(m_ptAtaIO);

            if (iResult == DefineNORRATIX.COMMAND_PASS)
            {
                textBox1.Text = "Command Success";
                // Word 7 is shown in hex without padding.
                txtDCOParameter.Text = clsDCOIdentify.uiBuffer[7].ToString("X");
				// m_WorkBuffer holds the same array object as the command's buffer. It is not
				// copied.
				m_WorkBuffer = clsDCOIdentify.uiBuffer;
            }
            else if (iResult == DefineNORRATIX.ERR_DEVNOT)
            {
                textBox1.Text = "Command Error Nodisk";
            }
            else if (iResult == DefineNORRATIX.ERR_DEVBUSY)
            {
                textBox1.Text = "Command Error Busy";
            }
            else
            {
                textBox1.Text = "Command Error Abort";
            }
        }
        #endregion
	}
}
