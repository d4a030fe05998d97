/*
 * Handlers and helpers for the UtilityForm's firmware-download and drive-tool controls. They read
 * the form's text boxes, call m_Utility, SMARTTest or the event-log classes against the drive
 * described by m_Hddinfo, and write results to textBox1. Most long-running handlers switch the
 * buttons with UpdateButton(SOTP_Utility) and show a wait cursor, then restore MainStatus and the
 * default cursor at the end. Two fields carry state between handlers: m_RsvAreaBuffer is filled by
 * the reserve-area read and written out by the save handler. m_DSTAbort is cleared by the
 * self-test handler and set by the abort button while the self-test loop pumps messages.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NorteVex.Common;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.DumpForms;
using NorteVex.ATACommands;
using NorteVexDirectIO;


namespace NorteVex.GUI
{
	public partial class UtilityForm : Form
	{
		/// <summary>
		/// Builds a list of file-name patterns with '?' and '*' wildcards for firmware images that
		/// suit the connected drive. SetMicroCodeCMBBox uses the list when the firmware combo box
		/// gets focus. The list comes back empty if the revision strings are too short for the
		/// selected branch, or if the drive matches none of the branches.
		/// </summary>
		public ArrayList GetMicroCodeFileName()
		{
			ArrayList FilelgList = new ArrayList();
			string FileLg = "";

			// ProductType is tested before the Category mask, so a drive with a matching
			// ProductType never reaches the Category branches.
			if(m_Hddinfo.ProductType==(int)ProductTypeEnum.FUJITSU_NOTEBOOK_PRODUCT)
			{
				if(m_Hddinfo.FWRev.Length<4)
				{
					return(FilelgList);
				}
				// The four notebook patterns don't use the revision text; the length check above
				// only decides whether any pattern is returned.
				FileLg = "MFJN????.BIN";
				FilelgList.Add(FileLg);
				FileLg = "MFJN????.REL";
				FilelgList.Add(FileLg);
				FileLg = "MFJN????.BET";
				FilelgList.Add(FileLg);
				FileLg = "MFJF????.BIN";
				FilelgList.Add(FileLg);
			}
			else if(m_Hddinfo.ProductType==(int)ProductTypeEnum.FUJITSU_5400RPM_PRODUCT)
			{
				// For the 5400 RPM product, the 56AH model gets the VM and VP patterns and every
				// other model gets VB.
				if(m_Hddinfo.ModelType == (int)ModelTypeEnum.FUJITSU_56AH_PRODUCT )
				{
					if(m_Hddinfo.FWRev.Length<4)
					{
						return(FilelgList);
					}
					FileLg = "VM??????.BIN";
					FilelgList.Add(FileLg);
					FileLg = "VP??????.BIN";
					FilelgList.Add(FileLg);
				}
				else
				{
					if(m_Hddinfo.FWRev.Length<4)
					{
						return(FilelgList);
					}
					FileLg = "VB??????.BIN";
					FilelgList.Add(FileLg);
				}

			}
			else if(m_Hddinfo.ProductType==(int)ProductTypeEnum.FUJITSU_MOBILE25_PRODUCT)
			{
				// Both lengths are checked before Substring so the index reads below can't go out
				// of range.
				if(m_Hddinfo.FWRev.Length<8 || m_Hddinfo.FWMinorRev.Length<2)
				{
					return(FilelgList);
				}
				// Characters 2-3 and 6-7 of FWRev and 0-1 of FWMinorRev, e.g. "AB12CD34" and "XY"
				// give "1234XY*.BIN".
				FileLg = m_Hddinfo.FWRev.Substring(2,2);
				FileLg += m_Hddinfo.FWRev.Substring(6,2);
				FileLg += m_Hddinfo.FWMinorRev.Substring(0,2);
				FileLg += "*.BIN";
				FilelgList.Add(FileLg);
			}
			else if((m_Hddinfo.Category & (int)CategoryEnum.FUJITSU_ATA_PRODUCT_MASK) != 0)
			{

				if(m_Hddinfo.FWRev.Length<2)
				{
					return(FilelgList);
				}
				// Later steps read FWMinorRev up to index 2; a 2-character string uses "?" for
				// that character.
				if(m_Hddinfo.FWMinorRev.Length<2)
				{
					return(FilelgList);
				}

				// Example: FWRev "AB12" and FWMinorRev "3X5" give head "AB", rhs "3X5" and third
				// "5". If FWMinorRev were only "3X", third would be "?".
				string FWRevHead = m_Hddinfo.FWRev.Substring(0,2);
				string FWRevRhs = m_Hddinfo.FWMinorRev;
				string FWRevThird = (FWRevRhs.Length>2) ? FWRevRhs.Substring(2,1) : "?";

				if(m_Hddinfo.Category == (int)CategoryEnum.FUJITSU_3500RPM_ATA_PRODUCT)
				{
					// IsOldNamingRule is asked of a BrilanixFirmWareDownLoad built on the same
					// scan, I/O and drive info. It picks between the two pattern sets below.
					BrilanixFirmWareDownLoad FDL = new BrilanixFirmWareDownLoad(m_diScan,m_ptAtaIO,m_Hddinfo);
					if(!(FDL.IsOldNamingRule()))
					{
						// With the example values, the new rule gives "AB3X5???.BRD",
						// "AB0X????.BD", "AB3?5???.BRC" and "AB0?????.BC".
						FileLg = FWRevHead;
						FileLg += FWRevRhs;
						FileLg += "???.BRD";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;
						// "0" followed by the second character of FWMinorRev; the length check
						// above guarantees that character exists.
						FileLg+="0"+FWRevRhs.Substring(1,1);
						FileLg+="????.BD";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;
						FileLg+=FWRevRhs.Substring(0,1);
						FileLg += "?";
						FileLg += FWRevThird;
						FileLg += "???.BRC";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;
						FileLg += "0?????.BC";
						FilelgList.Add(FileLg);
					}
					else
					{
						FileLg = FWRevHead;
						FileLg += FWRevRhs;
						FileLg += "???.BRD";
						FilelgList.Add(FileLg);
						string Temp = "";
						// The interface letter is "A" for ATA and "C" for SATA. Any other IFType
						// leaves it empty, so the pattern is one character shorter.
						if(m_Hddinfo.IFType == "ATA")
							Temp = "A";
						else if(m_Hddinfo.IFType == "SATA")
							Temp = "C";

						FileLg = FWRevHead;
						FileLg+=FWRevRhs.Substring(0,2)+Temp;
						FileLg += "???.BD";
						FilelgList.Add(FileLg);

						FileLg = FWRevHead;
						FileLg += FWRevRhs.Substring(0,1);
						FileLg += "?";
						FileLg += FWRevThird;
						FileLg += "???.BRC";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;

						FileLg += FWRevRhs.Substring(0,1);
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BC";
						FilelgList.Add(FileLg);
					}
				}
				else if(m_Hddinfo.Category == (int)CategoryEnum.FUJITSU_5400RPM_ATA_PRODUCT)
				{
					// The same interface letter is used here. In generation 1 it can be replaced
					// below, and that replacement carries on into the later .BD and .BC patterns.
					string Temp = "";
					if(m_Hddinfo.IFType == "ATA")
						Temp = "A";
					else if(m_Hddinfo.IFType == "SATA")
						Temp = "C";

					FileLg = FWRevHead;
					FileLg += FWRevRhs.Substring(0,1);
					FileLg += "?";
					FileLg += Temp;
					FileLg += "???.BDR";
					FilelgList.Add(FileLg);

					// In generation 1, a third minor-revision character of B, C or D replaces the
					// interface letter. Any other character keeps it. Example: SATA, FWRevHead
					// "XY", FWMinorRev "5QC" gives "XY5?C???.BD" and "XY0?C???.BD".
					if(m_Hddinfo.FirmwareGeneration==1)
					{
						// for 2.5RW
						if(FWRevThird=="B")
						{
							Temp = "B";
						}
						else if(FWRevThird=="C")
						{
							Temp = "C";
						}
						else if(FWRevThird=="D")
						{
							Temp = "D";
						}						
						FileLg = FWRevHead;
						FileLg += FWRevRhs.Substring(0,1);
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BD";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;
						FileLg += "0";
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BD";
						FilelgList.Add(FileLg);
					}
					else
					{
						// MK5051GSY gets the interface-letter pattern plus fixed "E" and "F"
						// variants, and a final pattern with '?' in the letter position.
						if(m_Hddinfo.ModelType == (int)ModelTypeEnum.MK5051GSY)
						{
							FileLg = FWRevHead;
							FileLg+=FWRevRhs.Substring(0,2)+Temp;
							FileLg += "???.BD";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg+=FWRevRhs.Substring(0,2)+"E";
							FileLg += "???.BD";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg+=FWRevRhs.Substring(0,2)+"F";
							FileLg += "???.BD";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg += "0"+FWRevRhs.Substring(1,1)+"?";
							FileLg += "???.BD";
							FilelgList.Add(FileLg);
						}
						else
						{
							FileLg = FWRevHead;
							FileLg+=FWRevRhs.Substring(0,2)+Temp;
							FileLg += "???.BD";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg += "0"+FWRevRhs.Substring(1,1)+Temp;
							FileLg += "???.BD";
							FilelgList.Add(FileLg);
						}
					}
					// for 2.5RW
					if(m_Hddinfo.FirmwareGeneration==1)
					{
						// The B/C/D check is repeated so Temp is set for the .BC patterns even
						// though the .BD section set it the same way.
						if(FWRevThird=="B")
						{
							Temp = "B";
						}
						else if(FWRevThird=="C")
						{
							Temp = "C";
						}
						else if(FWRevThird=="D")
						{
							Temp = "D";
						}
						FileLg = FWRevHead;
						FileLg += FWRevRhs.Substring(0,1);
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BC";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;
						FileLg += "0";
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BC";
						FilelgList.Add(FileLg);
						
					}
					else
					{
						// MK5051GSY's .BC patterns use fixed letters E, F and C, ignoring Temp.
						// The last one puts "0" in the second position instead of '?'.
						if(m_Hddinfo.ModelType == (int)ModelTypeEnum.MK5051GSY)
						{
							FileLg = FWRevHead;
							FileLg += FWRevRhs.Substring(0,1);
							FileLg += "?";
							FileLg += "E";
							FileLg += "???.BC";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg += FWRevRhs.Substring(0,1);
							FileLg += "?";
							FileLg += "F";
							FileLg += "???.BC";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg += FWRevRhs.Substring(0,1);
							FileLg += "?";
							FileLg += "C";
							FileLg += "???.BC";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg += FWRevRhs.Substring(0,1);
							FileLg += "0";
							FileLg += "C";
							FileLg += "???.BC";
							FilelgList.Add(FileLg);
						}
						else
						{
							// For MK5051GSW, a third character "T" replaces the interface letter
							// in the two .BC patterns.
							if(m_Hddinfo.ModelType == (int)ModelTypeEnum.MK5051GSW)
							{
								if(FWRevThird=="T")
								{
									Temp = "T";
								}
							}

							FileLg = FWRevHead;
							FileLg += FWRevRhs.Substring(0,1);
							FileLg += "?";
							FileLg += Temp;
							FileLg += "???.BC";
							FilelgList.Add(FileLg);
							FileLg = FWRevHead;
							FileLg += "0";
							FileLg += "?";
							FileLg += Temp;
							FileLg += "???.BC";
							FilelgList.Add(FileLg);
						}
					}
					// for 2.5RW
					if(m_Hddinfo.FirmwareGeneration==1)
					{	
						// Generation 1 also adds .BBX patterns, always with the letter "A".
						Temp = "A";
						FileLg = FWRevHead;
						FileLg += FWRevRhs.Substring(0,1);
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BBX";
						FilelgList.Add(FileLg);
						FileLg = FWRevHead;
						FileLg += "0";
						FileLg += "?";
						FileLg += Temp;
						FileLg += "???.BBX";
						FilelgList.Add(FileLg);
					}
				}
			}
			// The list is in the order the patterns were added, so the combo box is filled in that
			// order.
			return(FilelgList);
		}
	
		/// <summary>
		/// Marks every key as handled, so the firmware combo box can't be typed into and only
		/// offers choices from the list.
		/// </summary>
		private void cmbNewFW_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		
		
		/// <summary>
		/// Restores the firmware folder text from uty\Utility.ini under the application startup
		/// path. It falls back to an empty string when the key is absent.
		/// </summary>
		private void LoadINIFile()
		{
			IniFile IniFile = new IniFile(Application.StartupPath+@"\uty\Utility.ini");
			string RegStream = "MicroCode Updata";
			string RegKey = "Foldar";
			txtFWDLDir.Text = IniFile.ReadIniFileWithAPI(RegStream,RegKey,"");
		}
		/// <summary>
		/// Writes the folder upper-cased to the same INI section and key that LoadINIFile reads.
		/// </summary>
		private void SaveINIFile()
		{
			IniFile IniFile = new IniFile(Application.StartupPath+@"\uty\Utility.ini");
			string RegStream = "MicroCode Updata";
			string RegKey = "Foldar";
			string WriteData = txtFWDLDir.Text.ToUpper();
			IniFile.WriteIniFileWithAPI(RegStream,RegKey,WriteData);
		}
		/// <summary>
		/// Saving on Closed keeps the last folder for the next time the form opens.
		/// </summary>
		private void UtilityForm_Closed(object sender, EventArgs e)
		{

			SaveINIFile();
		}

		private void cmbNewFW_MouseDown(object sender, MouseEventArgs e)
		{

		}

		/// <summary>
		/// Parses the LBA as hex or decimal according to the radio button, logs an event, runs RHE
		/// registration and records the result in the DDD0 log.
		/// </summary>
		private void btnRHEReg_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			ArrayList StatusLg = new ArrayList();
			ulong Lba =0;
			// Ext stays true in this handler, so Command is always 0x85 here.
			bool Ext = true;
			// Get the LBA
			if(txtRHEReg.Text==string.Empty)
			{
				textBox1.Text = "Invalid LBA. Please Check LBA\r\n";
				return;
			}
			string TempStr = txtRHEReg.Text;
			if(radioHEXRHE.Checked)
			{
				try
				{
					Lba = Convert.ToUInt64(TempStr,16);
				}
				catch(Exception)
				{
					textBox1.Text = "Invalid LBA. Please Check LBA\r\n";
					return;
				}
			}
			else
			{
				try
				{
					Lba = Convert.ToUInt64(TempStr,10);
				}
				catch(Exception)
				{
					textBox1.Text = "Invalid LBA. Please Check LBA\r\n";
					return;
				}
			}
			
			byte Command = 0x85;
			if(Ext==false)
				Command = 0x45;

			byte LogCMD = 0x42;
			// LogCMD is 0x42 when the drive reports 48-bit LBA and 0x40 otherwise.
			// btnWriteUNC_Click makes the same choice.
			if(m_Hddinfo.Over48BitLBAFlag == false)
			{
				LogCMD = 0x40;	
			}
			// The event record is written before the registration call, so it is logged even if
			// registration reports an error.
			VelviBexEventStruct VelviBexEvent = new VelviBexEventStruct();
			VelviBexEvent.Init();
			VelviBexEvent.usEventCode = 0x2004;
			VelviBexEvent.ulStartLBA = Lba;
			VelviBexEvent.bCmdCode = Command;
			RecordVelviBexEventLog RecordLog = new RecordVelviBexEventLog(m_diScan,m_ptAtaIO,m_Hddinfo);
			RecordLog.RecordEvent_SingleLBAAddessWithWrite(VelviBexEvent);
			
			// StatusLg is filled by RHERegistration and then passed to RecordLogtoDDD0 with the
			// command bytes.
			textBox1.Text = m_Utility.RHERegistration(Lba,Ext,ref StatusLg);
			textBox1.Text += "\r\n";

			RecordLogtoDDD0(Lba,LogCMD,Command,StatusLg);	
			
			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Parses an LBA and a hex parameter, checks the LBA against the maximum in txtMAXLBA, and
		/// calls the four-argument RHERegistration overload with Ext false.
		/// </summary>
		private void btnWriteUNC_Click(object sender, EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			ArrayList StatusLg = new ArrayList();
			ulong Lba =0;
			byte Sector =0;
			// Get the LBA
			string TempStr = txtWriteUNCLBA.Text;
			bool Ext = false;
			if(radioHEXWrUNC.Checked)
			{
				try
				{
					Lba = Convert.ToUInt64(TempStr,16);
				}
				catch(Exception)
				{
					textBox1.Text = "Invalid LBA. Please Check LBA\r\n";
					return;
				}
			}
			else
			{
				try
				{
					Lba = Convert.ToUInt64(TempStr,10);
				}
				catch(Exception)
				{
					textBox1.Text = "Invalid LBA. Please Check LBA\r\n";
					return;
				}
			}
			try
			{
				// Only the low byte is kept after the cast; for example "1FF" parses as 0x1FF and
				// becomes 0xFF.
				Sector = (byte)Convert.ToUInt64(txtWriteUNCSet.Text,16);
			}
			catch(Exception)
			{
				textBox1.Text = "Invalid Parameter.. Please Check Param\r\n";
				return;
			}

			// txtMAXLBA is read as hex; an LBA equal to it is accepted, and only larger values are
			// refused.
			if(Lba>Convert.ToUInt64(txtMAXLBA.Text,16))
			{
				textBox1.Text = "Invalid LBA. Please Check LBA\r\n";
			}
			else
			{
				textBox1.Text = m_Utility.RHERegistration(Lba,Ext,Sector,ref StatusLg);
				textBox1.Text += "\r\n";
			
				// The command byte is fixed at 0x45 here. Unlike btnRHEReg_Click, the DDD0 record
				// is written before the event record.
				byte Command = 0x45;
				byte LogCMD = 0x40;
				if(m_Hddinfo.Over48BitLBAFlag == true)
				{
					LogCMD = 0x42;
				}
				RecordLogtoDDD0(Lba,LogCMD,Command,StatusLg);

				VelviBexEventStruct VelviBexEvent = new VelviBexEventStruct();
				VelviBexEvent.Init();
				VelviBexEvent.usEventCode = 0x2004;
				VelviBexEvent.ulStartLBA = Lba;
				VelviBexEvent.bCmdCode = Command;
				RecordVelviBexEventLog RecordLog = new RecordVelviBexEventLog(m_diScan,m_ptAtaIO,m_Hddinfo);
				RecordLog.RecordEvent_SingleLBAAddessWithWrite(VelviBexEvent);
			}

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		private void btnSetFeature_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			if(txtSetFeature.Text!=null && txtSetFeatureParm.Text!=null)
			{
				string FeatureStr = txtSetFeature.Text;
				string ParmStr = txtSetFeatureParm.Text;

				try
				{
					// Each value must fit in one byte as hex; for example "100" overflows and
					// drops to the catch, which shows a message box instead of writing to
					// textBox1.
					byte Feature = Convert.ToByte(FeatureStr,16);
					byte Parm = Convert.ToByte(ParmStr,16);
					textBox1.Text = m_Utility.SetFeature(Feature,Parm);
					textBox1.Text +="\r\n";
				}
				catch
				{
					MessageBox.Show("Invalid parameter");
				}

				
			}

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		private void txtFWDLDir_TextChanged(object sender, EventArgs e)
		{
			ClearFWFileSelectList();
		}

		/// <summary>
		/// A checked max-capacity box disables the clip-capacity entry; unchecking enables it
		/// again.
		/// </summary>
		private void chkMaxCapa_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkMaxCapa.Checked)
			{
				txtClipCapa.Enabled = false;
			}
			else
			{
				txtClipCapa.Enabled = true;
			}
		}

		private void txtClipCapa_KeyPress(object sender, KeyPressEventArgs e)
		{
			InputRestrictOfHex(sender, e);
		}

		private void btnBarePOR_Click(object sender, EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.BarePOR();

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		private void btnGetEEPROM_Click(object sender, EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.GetEEPROM().ToString();

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		private void btnPORChk_Click(object sender, EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.PORCheck();

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// In special mode the key is a hex LBA of at most eight digits, read with a decimal sector
		/// count. Otherwise the key is a signature name or "ALL".
		/// </summary>
		private void btnReadRsvArea_Click(object sender, EventArgs e)
		{
			UpdateButton(SOTP_Utility);
			Cursor.Current = Cursors.WaitCursor;

			ulong Lba = 0;
			int NumOfSec = 1;
			
			if(chkSpecial01.Checked)
			{
				// More than eight hex digits is refused before parsing, which limits the LBA to 32
				// bits.
				if(txtRsvAreaKEY.Text.Length>8)
				{
					textBox1.Text = "LBA Out of lange";
				}
				else if(txtRsvAreaKEY.Text!="" &&  txtNumOfSec.Text!="")
				{
					// Non-hex or non-decimal text is reported as an invalid parameter.
					try
					{
						Lba = Convert.ToUInt64(txtRsvAreaKEY.Text,16);
						NumOfSec = Convert.ToInt32(txtNumOfSec.Text,10);
					}
					catch(Exception)
					{
						textBox1.Text = "Invalid Parameter.. Please Check Param\r\n";
						UpdateButton(MainStatus);
						Cursor.Current = Cursors.Default;
						return;
					}
					// m_RsvAreaBuffer is passed by ref, so btnRsvAreaSave_Click later saves
					// whatever this call left in it.
					textBox1.Text = m_Utility.GetSPCRsvArea(Lba,NumOfSec,ref m_RsvAreaBuffer).ToString();
				}
			}
			else 
			{
				if(txtRsvAreaKEY.Text!="")
				{
					// When the key is "ALL", the maps for IDs 0 to 7 are appended to textBox1
					// without clearing it first, each under an "ID :" heading. Each call reuses
					// m_RsvAreaBuffer, so only the last map's data stays there.
					if(txtRsvAreaKEY.Text=="ALL")
					{
						int[] Types = {0,1,2,3,4,5,6,7};
						foreach(int Type in Types)
						{
							textBox1.Text += "ID : "+Type.ToString()+"\r\n";
							textBox1.Text += m_Utility.GetRsvAreaMap(Type,ref m_RsvAreaBuffer).ToString();
						}
					}
					else
					{
						// Signatures are upper-cased before lookup, so the match ignores letter
						// case.
						textBox1.Text = m_Utility.GetRsvAreaMap(txtRsvAreaKEY.Text.ToUpper(),ref m_RsvAreaBuffer).ToString();
					}
				}
			}

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Relabels the key box and enables the sector count only in special mode, matching the two
		/// input forms btnReadRsvArea_Click accepts.
		/// </summary>
		private void chkSpecial01_CheckedChanged(object sender, EventArgs e)
		{
			if(chkSpecial01.Checked)
			{
				labelRsvAreaKEY.Text = "LBA(HEX)";
				labelNumOfSec.Enabled = true;
				txtNumOfSec.Enabled = true;
			}
			else
			{
				labelRsvAreaKEY.Text = "Signature";
				labelNumOfSec.Enabled = false;
				txtNumOfSec.Enabled = false;
			}
		}

		private void txtNumOfSec_KeyPress(object sender, KeyPressEventArgs e)
		{
			InputRestrictOfDec(sender, e);		
		
		}

		private void btnRsvZone_Click(object sender, EventArgs e)
		{
			textBox1.Text = m_Utility.GetRsvZoneInfo().ToString();
		}

		/// <summary>
		/// The combo box is refilled from the current folder and patterns each time it gets focus.
		/// Editing the folder text clears the list through txtFWDLDir_TextChanged.
		/// </summary>
		private void cmbNewFW_Enter(object sender, EventArgs e)
		{
			SetMicroCodeCMBBox(txtFWDLDir.Text,GetMicroCodeFileName());
		}

		/// <summary>
		/// Maps the SpinUp result: 0 is success, 1 is failure, 2 or 3 means the drive was busy, and
		/// anything else is reported as unknown.
		/// </summary>
		private void btnSpinUp_Click(object sender, EventArgs e)
		{
			int ret = m_Utility.SpinUp();
			textBox1.Text = "";
			string status = "";
			if(ret == 0)
				status = "Spin Up Seccess";
			else if((ret == 2) || (ret == 3))
				status = "Spin Up Fail Drive Busy";
			else if(ret == 1)
				status = "Spin Up Fail";
			else
				status = "Unknown Fail";
			textBox1.Text = status;
		}

		private void btnSpinDown_Click(object sender, System.EventArgs e)
		{
			// Uses the same result mapping as btnSpinUp_Click.
			int ret = m_Utility.SpinDown();
			textBox1.Text = "";

			string status = "";
			if(ret == 0)
				status = "Spin Down Seccess";
			else if((ret == 2) || (ret == 3))
				status = "Spin Down Fail Drive Busy";
			else if(ret == 1)
				status = "Spin Down Fail";
			else
				status = "Unknown Fail";
			textBox1.Text = status;
		}

		/// <summary>
		/// Moves the "PSN" label to whichever box will show the physical sector number after
		/// translation.
		/// </summary>
		private void checkSkew_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkSkew.Checked)
			{
				labelSkew1.Text = "PSN";
				labelSkew2.Text = "";
			}
			else
			{
				labelSkew1.Text = "";
				labelSkew2.Text = "PSN";	
			}
		}

		private void btnSkewTranslate_Click(object sender, System.EventArgs e)
		{
				// Empty or non-numeric text is reported as an invalid parameter.
				CHSRecord pCHS = new CHSRecord();
				try
				{
					pCHS.btHd = Convert.ToByte(txtSkewHead.Text,10);
					pCHS.ulCyl = Convert.ToUInt64(txtSkewCyl.Text,10);
					pCHS.uiSct = Convert.ToUInt32(txtSkew1.Text,10);
				}
				catch(Exception)
				{
					textBox1.Text = "Invalid Parameter.. Please Check Param\r\n";
					return;
				}

				// TranslateSkew always receives the head, cylinder and sector typed above. Mode 1
				// puts the PSN in txtSkew1 and the sector in txtSkew2; mode 0 does the reverse.
				if(checkSkew.Checked)
				{
					m_Utility.TranslateSkew(1,ref pCHS);
					txtSkew2.Text = pCHS.uiSct.ToString("d");
					txtSkew1.Text = pCHS.uiPSN.ToString("d");
				}
				else
				{
					m_Utility.TranslateSkew(0,ref pCHS);
					txtSkew1.Text = pCHS.uiSct.ToString("d");
					txtSkew2.Text = pCHS.uiPSN.ToString("d");
				}
		}

		private void button7_Click_2(object sender, EventArgs e)
		{
			string OutPutPDMFilePath = txtOutPutPDMFilePath.Text;
			// Both PList buttons take their file path from the same text box; this one calls
			// WritePlist and the other calls ReadPlist.
			m_Utility.WritePlist(OutPutPDMFilePath);
		}

		private void btnIniGlist_Click(object sender, EventArgs e)
		{
			m_Utility.IniGList();
		}

		private void bntPlistToFile_Click(object sender, EventArgs e)
		{
			string OutPutPDMFilePath = txtOutPutPDMFilePath.Text;
			m_Utility.ReadPlist(OutPutPDMFilePath);
		}

		private void btnMergeGtoP_Click(object sender, EventArgs e)
		{
			m_Utility.MergeGtoP();
		}

		private void btnReadRsrv_Click(object sender, EventArgs e)
		{
			
			ulong RsrvAddr = 0;
			int  BufIndex = 0;
			int  BufSec = 512;
			// The address is parsed as hex with TryParse, so invalid text silently does nothing.
			// One 512-byte sector is read and shown as a dump in textBox1.
			if(ulong.TryParse(txtRsrvAddr.Text,System.Globalization.NumberStyles.HexNumber,null,out RsrvAddr))
			{
				m_Utility.GetRsrvData(RsrvAddr,BufIndex,BufSec);

				byte[] ReadBuffer = m_Utility.GetReadBuffer();
				DumpForm Dump = new DumpForm(0,0,10);
				textBox1.Text = Dump.GetDump(ReadBuffer,0,512);
			}
		}

		/// <summary>
		/// Rebuilds sector data from the dump text in textBox1, usually produced by
		/// btnReadRsrv_Click, and writes it to the hex address.
		/// </summary>
		private void btnWriteRsrv_Click(object sender, EventArgs e)
		{
			ulong RsrvAddr = 0;
			int  BufIndex = 0;
			int  BufSec = 512;

			if(ulong.TryParse(txtRsrvAddr.Text,System.Globalization.NumberStyles.HexNumber,null,out RsrvAddr))
			{
				// Each dump line contributes 49 characters starting at column 9. Lines of 58
				// characters or fewer are skipped.
				int POS = 9;
				int LEN = 49;

				char[] RETCODE = { '\r', '\n' };
				string[] DDDLINE = textBox1.Text.Split(RETCODE);

				string ReadSeqs ="";
				bool HeadAdd=false;
				foreach(string Line in DDDLINE)
				{
					if(Line.Length <= POS+LEN) continue;
  					ReadSeqs += Line.Substring(POS,LEN);
				}

				string HeaderString = "   0    1    2    3    4    5    6    7    8    9-------------------------------------------------";
				
				// If the dump's column header was picked up by the column slice, it is removed and
				// HeadAdd tells SetRsrvData that it was present.
				if(ReadSeqs.Contains(HeaderString))
				{
					ReadSeqs = ReadSeqs.Replace(HeaderString,"");
					HeadAdd = true;
				}

				// Spaces are removed and the text is right-padded with '0' to 1024 characters; a
				// short or partly deleted dump is filled with zeros.
				ReadSeqs = ReadSeqs.Replace(" ","").PadRight(1024,'0');

				m_Utility.SetRsrvData(RsrvAddr,BufIndex,BufSec,ReadSeqs,HeadAdd);
			}
		}

		private void btnRsvAreaSave_Click(object sender, System.EventArgs e)
		{
			//
			// Create or select File.
			// 
			saveFileDialog1.FileName = "";
			// The dialog opens in the log folder and only offers .bin files. A cancelled dialog
			// leaves FileName empty, and the handler returns.
			saveFileDialog1.InitialDirectory = Application.StartupPath+@"\log";
			saveFileDialog1.Filter = "bin files (*.bin)|*.bin";
			saveFileDialog1.FilterIndex = 0;
			saveFileDialog1.DefaultExt = ".bin";
			saveFileDialog1.ShowDialog();
			string strFileName = saveFileDialog1.FileName;
			if(strFileName == "" || strFileName == null)	return;
			
			BinaryLogFile BinLoglg = new BinaryLogFile();
			FileStream MyFileStream = (FileStream)BinLoglg.Open(strFileName,false);

			// Each element of m_RsvAreaBuffer becomes two bytes, high byte first. For example
			// 0x1234 is written as 0x12 then 0x34.
			byte[] Temp = new byte[m_RsvAreaBuffer.Length*2];

			for(int i=0;i<m_RsvAreaBuffer.Length;i++)
			{
				Temp[i*2] = (byte)(m_RsvAreaBuffer[i]>>8);
				Temp[i*2+1] = (byte)(m_RsvAreaBuffer[i]&0xff);
			}

			BinLoglg.WriteBuffer(Temp,MyFileStream);
			MyFileStream.Close();		

		}

		private void btnReadLogSec_Click(object sender, System.EventArgs e)
		{
			UpdateButton(SOTP_Utility);
            Cursor.Current = Cursors.WaitCursor;

			textBox1.Text = m_Utility.SmartReadLogSector();
			// An empty result is replaced with a message, so textBox1 is never left blank.
			if(textBox1.Text == "")	textBox1.Text = "No SMART Self Test Log.";

			SetStatus(m_Utility.m_status);

			UpdateButton(MainStatus);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Unlocks SMART, starts a short or extended self-test in captive or off-line mode, and
		/// polls until it completes, times out or is aborted. It then reports the result and
		/// elapsed time and locks SMART again.
		/// </summary>
		private void btnDriveSelfTest_Click(object sender, EventArgs e)
		{
			UpdateButton(SOTP_SMARTLock);
			Cursor.Current = Cursors.WaitCursor;

			// Cleared before the loop; btnDSTAbort_Click sets it while Application.DoEvents runs.
			m_DSTAbort = false;
			
			int waitTime;
			int intvTime = 0;
			int prevTime = 0;
			byte status = 0;
			byte type = 0;
			string sType = "";
			string sDSTMode = "";
            int timeSec = 0;

			NorteVex.ATATestSequence.SMARTTest smartTest = new NorteVex.ATATestSequence.SMARTTest(m_diScan,m_ptAtaIO,m_Hddinfo);
			smartTest.SecurityLevel = m_SecurityLevel;

			// unlock
			string statusStr = "";
			if(smartTest.SMARTUnLock(ref statusStr) == 0)
			{
				smartTest.SetAttributeStruct();

				// check Self Test Supported
				if(smartTest.DSTSupported == 0)
				{
					UpdateButton(1);
					Cursor.Current = Cursors.Default;
					return;
				}
				
				// set Self Test mode and type
				if(rbtnDSTCaptive.Checked)
				{
					// Bit 0x80 selects captive mode, and the low bits pick the test: 0x01 short,
					// 0x02 extended. For example, captive extended is 0x82.
					type |= 0x80;
					sDSTMode = "Captive";
				}
				else
				{
					sDSTMode = "Off line";
				}

				if(rbtnDSTExtended.Checked)
				{
					type |= 0x02;
					// The extended timeout is 1.5 times the drive's reported minutes. For example,
					// 10 minutes gives 900 s, polled every 5 s.
					waitTime = (int)((double)smartTest.DSTExtendedTime * 60 * 1.5);
					intvTime = 5;
					sType = "Extended Self Test,"+sDSTMode;
                    timeSec = smartTest.DSTExtendedTime * 60;
				}
				else
				{
					type |= 0x01;
					// The short timeout is three times the reported minutes. For example, 2
					// minutes gives 360 s, polled every 10 s.
					waitTime = (int)((double)smartTest.DSTShortTime * 60 * 3);
					intvTime = 10;
					sType = "Short Self Test,"+sDSTMode;
                    timeSec = smartTest.DSTShortTime * 60;
				}
				DateTime stStart = DateTime.Now;
			
				// issue DST command
				int ret = m_Utility.DriveSelfTest(type);

				// Results 0 and 2 are both treated as a started test; any other value goes to the
				// failure banner.
				if((ret == 0) ||(ret == 2))
				{
					// display DST progress
					double progress = 0.0;
					int retSec = 0;
					DateTime stt = DateTime.Now;
		
					textBox1.Text = sType+"   0% Completed.\r\n";
					while(true)
					{
						// Pumping messages keeps the form responsive, so the abort button can set
						// m_DSTAbort during the loop.
						Application.DoEvents();

						DateTime ed = DateTime.Now;
						TimeSpan sp = ed.Subtract(stt);
						// Elapsed seconds are summed from the seconds, minutes and hours
						// components of the span.
						retSec = sp.Seconds;
						retSec +=sp.Minutes*60;
						retSec +=sp.Hours*60*60;

						if((retSec > waitTime)||(m_DSTAbort == true)) break;

						// prevTime is moved intvTime seconds past now, so the drive is queried at
						// most once per interval.
						if(prevTime < retSec)
						{
							prevTime = retSec + intvTime;

							if(rbtnDSTCaptive.Checked)
							{
								status = (byte)smartTest.ReadStatus(m_diScan,m_ptAtaIO);

								// In captive mode the status register's 0x80 bit clearing ends the
								// wait. Progress is estimated from elapsed time against waitTime.
								if((status&0x80) == 0)	break; // DST completed
		
								progress = ((double)retSec / (double)waitTime)*100;
								progress = (int)progress;
								textBox1.Text = sType+"   ";
								textBox1.Text+=progress.ToString()+"% Completed.\r\n";
							}
							else
							{
								smartTest.SetAttributeStruct();
								// Off-line, an upper nibble other than 0xF in the self-test status
								// means the test is no longer running.
								if((smartTest.DSTStatusInAttr & 0xf0) != 0xf0)	break;	// DST completed

								// The low nibble counts the remaining work in tenths, so 7 shows
								// (10-7)*10 = 30%.
								if(progress != ((10-(smartTest.DSTStatusInAttr&0x0f))*10))
								{
									progress = ((10-(smartTest.DSTStatusInAttr&0x0f))*10);
									textBox1.Text = sType+"   ";
									textBox1.Text+=progress.ToString()+"% Completed.\r\n";
								}
							}

						}
					}

					textBox1.Text = "";
					DateTime edDST = DateTime.Now;

					// DST finished
					if(rbtnDSTCaptive.Checked)
					{
						// The last captive status byte read is compared with 0x50; any other value
						// leads to a soft reset.
						if(status != (0x50))
						{
							SoftReset srCommand = new SoftReset(m_diScan);
							srCommand.IssueCommand(m_ptAtaIO);
						}
					}
					else if((smartTest.DSTStatusInAttr & 0xf0) == 0xf0)
					{
						// When an off-line test is still running at exit (timeout or abort), type
						// 0x7f is sent to stop it.
						byte typeAbort = 0x7f;
						m_Utility.DriveSelfTest(typeAbort);
					}

					if(retSec > waitTime)
					{
						textBox1.Text+="**********************\r\n";
						textBox1.Text+="* Self-test Timeout. *\r\n";
						textBox1.Text+="**********************\r\n";
					}

					// Attributes are reread so the switch uses the status after any reset or abort
					// above.
					smartTest.SetAttributeStruct();
					switch(smartTest.DSTStatusInAttr & 0xf0)
					{
						// OK
						case 0x00:
							textBox1.Text += "Self-test completed without error. Please check the self-test Log.\r\n";
							break;
						case 0xf0:
							//BUSY
							textBox1.Text += "Can not stop the self-test\r\n";
							break;
						case 0x10:
							textBox1.Text += "The self-test routine aborted by the host\r\n";
							break;
						case 0x20:
							textBox1.Text += "The self-test routine interrupted by the host with a hard or soft reset\r\n";
							break;
						default:
							textBox1.Text += "Self-test failed. Please check the self-test Log.\r\n";
							break;
					}
					textBox1.Text += m_Utility.SmartReadLogSectorLatest();

                    // Elapsed time runs from just before the command was issued to just after the
                    // loop. It is shown next to the drive's reported time in seconds.
                    TimeSpan cspan = edDST.Subtract(stStart);
                    int DSTTimes = cspan.Seconds;
                    DSTTimes +=cspan.Minutes*60;
                    DSTTimes +=cspan.Hours*60*60;
                    textBox1.Text+=" Elapsed Time (sec)   :"+DSTTimes;
                    textBox1.Text += "  /  Reference Time (sec) : "+timeSec+"\r\n";

                    textBox1.Text = textBox1.Text??"";
				}
				else
				{
					textBox1.Text = "******************************\r\n";
					textBox1.Text += "* Self Test Command Failure. *\r\n";
					textBox1.Text += "******************************\r\n";
				}

				// smart lock
				smartTest.SMARTLock(ref statusStr);
			}
			else
			{
				// The mode-change log text is built here, but only the fixed banner is shown in
				// textBox1.
				string str = smartTest.GetSMARTModeChangeLog(smartTest.uiResultStatus).ToString();
				str = str.Replace("\r\n","");
				textBox1.Text = "*************************************\r\n";
				textBox1.Text += "     SMART Mode Change Failure.     *\r\n";
				textBox1.Text += "*************************************\r\n";
			}
			// Offset 7 from the ATA base address is the status register. Its value is shown
			// whether the test ran or not.
			status = m_diScan.in_port(m_ptAtaIO.bPortIndex,m_ptAtaIO.uiBaseAddr+7);
			SetStatus(status);

			UpdateButton(2);
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Only sets the flag; the self-test loop checks it on its next pass and then runs the
		/// normal stop and report steps.
		/// </summary>
		private void btnDSTAbort_Click(object sender, EventArgs e)
		{
			m_DSTAbort = true;
		}

	}
}//namespace NorteVex.GUI
