using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using NorteVex.Common;
using NorteVex.HDDTestSequence;
using NorteVex.ATATestSequence;

namespace NorteVex.BLBViewForms
{
	public partial class BLBViewForm : System.Windows.Forms.Form
	{
		/// <summary>Record types of the steps the TAB restore reads (as GetDecodeBinObject decodes them).</summary>
		private enum StepTable : uint
		{
			/// <summary>
			/// GetBinaryImage uses these same codes as literals. It also handles 0xF00A, which has
			/// no entry here.
			/// </summary>
			tSMARTReadAttributeThresholds_ID = 0xF020,
			tSMARTReadLogSector_ID = 0xF021,
			tSMARTReturnToReady_ID = 0xF022,
			tSMARTReadErrorLog_ID = 0xF025,
			tCheckDefectMap_ID = 0xF040,
			tCheckServo_ID = 0xF050,
			tHeadAmpInfo_ID = 0xF060,
		}

		/// <summary>
		/// Load and save share this section name; a change must be made in both.
		/// </summary>
		private const string INI_SECTION = "BLB Viewer";

		#region Settings
		/// <summary>
		/// Folders remembered in VelviBex.ini; they start at the text log and DB log folders, and
		/// the tester name comes from uty\UserLogin.ini.
		/// </summary>
		private void LoadIniFile()
		{
			IniFile ini = new IniFile();
			// The third argument is the value used when the key is missing.
			m_RootPath = ini.ReadIniFileWithAPI(INI_SECTION, "Root Path", GUI.Form1.FileFolderNames.TextLogFolder);
			m_CSVRootPath = ini.ReadIniFileWithAPI(INI_SECTION, "CSV Root Path", GUI.Form1.FileFolderNames.DBLogFolder);
			m_PreviousSavedPath = ini.ReadIniFileWithAPI(INI_SECTION, "Previous Saved Path", "");
			// Not persisted; it restarts from Root Path on every load.
			m_BLBRootPath = m_RootPath;
			IniFile userIni = new IniFile(Application.StartupPath + "\\uty\\UserLogin.ini");
			// Read only; SaveIniFile never writes the tester name back.
			m_TesterName = userIni.ReadIniFileWithAPI("User Information", "TesterName", "");
		}

		private void SaveIniFile()
		{
			IniFile ini = new IniFile();
			ini.WriteIniFileWithAPI(INI_SECTION, "Root Path", m_RootPath);
			ini.WriteIniFileWithAPI(INI_SECTION, "CSV Root Path", m_CSVRootPath);
			ini.WriteIniFileWithAPI(INI_SECTION, "Previous Saved Path", m_PreviousSavedPath);
		}

		private void BLBViewForm_Closed(object sender, System.EventArgs e)
		{
			SaveIniFile();
		}
		#endregion

		#region Decode results
		/// <summary>The first decoded step of the given record type, or null.</summary>
		public HDDTests GetBinaryTestStep(ref ArrayList alDecodeResults, uint uiOrigCode)
		{
			// Null entries are skipped; only the first step with that code is returned.
			foreach (HDDTests step in alDecodeResults)
			{
				if (step != null && step.m_uiOrigCode == uiOrigCode)
				{
					return step;
				}
			}
			return null;
		}

		/// <summary>Name of a step in the text log: the name the step logged, else its record type.</summary>
		private string GetTestStepName(uint opcode, HDDTests hdt)
		{
			// A name that is only whitespace falls back as well. For example, 0xF003 gives "Step
			// F003".
			if (hdt != null && hdt.m_StepNameDisplay != null && hdt.m_StepNameDisplay.Trim() != "")
			{
				return hdt.m_StepNameDisplay.Trim();
			}
			return "Step " + opcode.ToString("X4");
		}

		/// <summary>
		/// The raw image listed under strKeyword in the dump list (BinaryListAddListBox), taken
		/// from the first decoded step that holds it; word buffers are turned into bytes as the
		/// binary log stores them. Empty when the file has no such image.
		/// </summary>
		public byte[] GetBinaryImage(string strKeyword, ref ArrayList alDecodeResults)
		{
			foreach (HDDTests decodeclass in alDecodeResults)
			{
				if (decodeclass == null)
				{
					continue;
				}
				object image = null;
				// Each cast assumes the record code fixes the decoded class; any other class under
				// that code throws InvalidCastException.
				switch (decodeclass.m_uiOrigCode)
				{
					case 0xF050:
						if (strKeyword == "HealthRecord") image = ((ServoCheck)decodeclass).HealthRecordRawData;
						break;
					case 0xF060:
						if (strKeyword == "AMPRaw") image = ((CHeadAmp)decodeclass).bAMPRawData;
						else if (strKeyword == "HeadAsy") image = ((CHeadAmp)decodeclass).bHeadAsymRawData;
						else if (strKeyword == "BERRaw") image = ((CHeadAmp)decodeclass).bBERRawData;
						break;
					case 0xF040:
						if (strKeyword == "RDMT") image = ((CheckDefectMapTest)decodeclass).bRDMRawBuffer;
						break;
					case 0xF020:
						SMARTRDATTRI attr = (SMARTRDATTRI)decodeclass;
						// Keywords must match the dump list text exactly, case included; an
						// unknown keyword leaves image null and the search moves on.
						switch (strKeyword)
						{
							case "PersistenRawData": image = attr.PersistentRawBuf; break;
							case "SeekErrorLog": image = attr.SeekErrLogBuf; break;
							case "VendorAttribute": image = attr.VendorAttributeBuf; break;
							case "GenericAttribute": image = attr.NomalAttributeBuf; break;
							case "VendorThresholds": image = attr.VendorThresholdsBuf; break;
							case "GenericThresholds": image = attr.NomalThresholdsBuf; break;
							case "ATI_RefreshTable": image = attr.ATIHeaderTableBuf; break;
							case "SQZ_RefreshTable": image = attr.SQZTableBuf; break;
							case "ChannelTable": image = attr.bCHNLBuf; break;
							case "TFCFA Summary": image = attr.bTFCFASumBuf; break;
							case "TFCFA Usage": image = attr.bTFCFAUsageBuf; break;
							case "TFCFA Detail": image = attr.bTFCFABuf; break;
							case "BGMScanLog": image = attr.BGMTableBuf; break;
						}
						break;
					case 0xF025:
						SMARTRDERRLOG err = (SMARTRDERRLOG)decodeclass;
						switch (strKeyword)
						{
							case "DMP1": image = err.Buf_DMP1; break;
							case "DMP2": image = err.Buf_DMP2; break;
							case "DMP3": image = err.Buf_DMP3; break;
							case "DMP4": image = err.Buf_DMP4; break;
							case "DMP5": image = err.Buf_DMP5; break;
							case "DMP6": image = err.Buf_DMP6; break;
							case "DMPP": image = err.Buf_DMPP; break;
							case "SDM1": image = err.Buf_SDM1; break;
							case "SDM2": image = err.Buf_SDM2; break;
							case "SDM3": image = err.Buf_SDM3; break;
							case "SDM4": image = err.Buf_SDM4; break;
							case "SDM5": image = err.Buf_SDM5; break;
							case "SDM6": image = err.Buf_SDM6; break;
							case "SVLG": image = err.Buf_SVLG; break;
							case "EVLG": image = err.Buf_EVTRAW; break;
							case "DDD0": image = err.Buf_DDD0; break;
							case "ATIL": image = err.Buf_bATIL; break;
						}
						break;
					case 0xF021:
						if (strKeyword == "MBR") image = ((SMARTRDLOGSEC)decodeclass).Buf_MBR0;
						break;
					case 0xF00A:
						if (strKeyword == "EEP-ROM") image = ((ATAPrepareTestSequence)decodeclass).bEEPROMDump;
						else if (strKeyword == "DIAG_SUM") image = ((ATAPrepareTestSequence)decodeclass).bDIAGSector;
						else if (strKeyword == "DIAG") image = ((ATAPrepareTestSequence)decodeclass).bLatestEventDIAGSector;
						break;
				}
				// A word buffer is returned even when empty. An empty byte buffer lets the search
				// go on to later steps.
				if (image is uint[])
				{
					return decodeclass.bCastBuffer((uint[])image);
				}
				if (image is byte[] && ((byte[])image).Length != 0)
				{
					return (byte[])image;
				}
			}
			// An empty array, never null, so saving writes an empty file and dumping shows
			// nothing.
			return new byte[0];
		}
		#endregion

		#region File menu
		private void menuSaveDecodedBLB_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.InitialDirectory = m_RootPath;
			saveFileDialog1.FileName = m_BLBFilename + ".txt";
			saveFileDialog1.Filter = "text files (*.txt)|*.txt";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// This saves what the viewer shows at the moment, which after a dump or ding
				// judgement is that text, not the decoded log.
				File.WriteAllText(saveFileDialog1.FileName, txtLogViewer.Text, Encoding.Default);
			}
		}

		/// <summary>Decodes every .blb file of a folder to a .txt file beside it.</summary>
		private void menuDecodeAllBLB_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.SelectedPath = m_RootPath;
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			int iCount = 0;
			// Top folder only. A three-letter extension pattern also matches longer extensions
			// starting with it, such as .blbx.
			foreach (string strFile in Directory.GetFiles(dlg.SelectedPath, "*.blb"))
			{
				if (DecodeBLBFile(strFile))
				{
					// Overwrites any .txt of the same name. Files DecodeBLBFile rejects are
					// skipped and not counted.
					File.WriteAllText(Path.ChangeExtension(strFile, ".txt"), txtLog.ToString(), Encoding.Default);
					iCount++;
				}
			}
			// Shows txtLog as the last DecodeBLBFile call left it.
			txtLogViewer.Text = txtLog.ToString();
			m_RootPath = dlg.SelectedPath;
			SaveIniFile();
			Cursor.Current = Cursors.Default;
			MessageBox.Show(iCount + " file(s) decoded.");
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Print
		private void menuPrintBLBPre_Click(object sender, System.EventArgs e)
		{
			bPreview = true;
			// "\r\n" is replaced first so it becomes one '\n', not two. PrintPage splits lines
			// only at '\n'.
			sPrintString = txtLogViewer.Text.Replace("\r\n", "\n").Replace("\r", "\n");
			try
			{
				BLBPreviewDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				Console.WriteLine("print pre fail : " + ex.Message);
				// ShowDialog throws when no printer is installed.
				MessageBox.Show("No printers installed.");
			}
		}

		private void menuPrintBLBExe_Click(object sender, System.EventArgs e)
		{
			bPreview = false;
			BLBPrintDialog.AllowSomePages = true;
			BLBPrintDialog.PrinterSettings.FromPage = 1;
			BLBPrintDialog.PrinterSettings.ToPage = 1;
			sPrintString = txtLogViewer.Text.Replace("\r\n", "\n").Replace("\r", "\n");
			if (BLBPrintDialog.ShowDialog() == DialogResult.OK)
			{
				BLBPrintDocument.Print();
			}
		}

		/// <summary>
		/// Lays out sPrintString line by line, cutting lines at the margin width; pages before the
		/// first requested page are laid out but not drawn.
		/// </summary>
		private void BLBPrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Preview ignores the page range and lays out every page.
			if (bPreview) e.PageSettings.PrinterSettings.PrintRange = PrintRange.AllPages;
			Font font = txtLogViewer.Font;
			int left = e.MarginBounds.Left / 2;
			int top = e.MarginBounds.Top / 2;
			// This is half the space outside the margins plus the margin height. For example, a
			// page 1100 high with margin height 900 gives 1000.
			int bottom = ((e.PageBounds.Height - e.MarginBounds.Height) / 2) + e.MarginBounds.Height;
			bool blSome = e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages;
			while (true)
			{
				int y = top;
				while (y + font.GetHeight(e.Graphics) < bottom && iPrintPosition < sPrintString.Length)
				{
					StringBuilder line = new StringBuilder();
					while (iPrintPosition < sPrintString.Length && sPrintString[iPrintPosition] != '\n')
					{
						line.Append(sPrintString[iPrintPosition]);
						if (e.Graphics.MeasureString(line.ToString(), font).Width > e.MarginBounds.Width)
						{
							// The character that overflowed is dropped and iPrintPosition is not
							// advanced, so it starts the next line.
							line.Length--;
							break;
						}
						iPrintPosition++;
					}
					if (iPrintPosition < sPrintString.Length && sPrintString[iPrintPosition] == '\n')
					{
						iPrintPosition++;
					}
					if (!blSome || iCurrentPrintPage >= e.PageSettings.PrinterSettings.FromPage)
					{
						e.Graphics.DrawString(line.ToString(), font, Brushes.Black, left, y);
					}
					y += (int)font.GetHeight(e.Graphics);
				}
				// Pages before FromPage are laid out in this same call without drawing, so the
				// first page sent is FromPage.
				if (blSome && e.PageSettings.PrinterSettings.FromPage > iCurrentPrintPage && iPrintPosition < sPrintString.Length)
				{
					iCurrentPrintPage++;
					continue;
				}
				break;
			}
			if (iPrintPosition >= sPrintString.Length || (blSome && e.PageSettings.PrinterSettings.ToPage <= iCurrentPrintPage))
			{
				e.HasMorePages = false;
				// The position and page counter are reset so the next preview or print starts from
				// the top.
				iPrintPosition = 0;
				iCurrentPrintPage = 1;
				return;
			}
			e.HasMorePages = true;
			iCurrentPrintPage++;
		}
		#endregion

		#region Lists and dumps
		/// <summary>A .blb file dropped on the command history shows that file's command history.</summary>
		private void txtComHistory_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] strFilenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// The pattern is unanchored and matches any name containing ".blb", such as
			// "a.blb.bak". Only the first dropped file is used.
			if (!new Regex(@"[\w\W]*\.blb").IsMatch(strFilenames[0]))
			{
				MessageBox.Show("Not BLB File!!");
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			if (DecodeBLBFile(strFilenames[0]))
			{
				txtLogViewer.Text = txtLog.ToString();
				ATATestSequence.ATATests cATATests = new ATATestSequence.ATATests();
				cATATests.m_alCommandLIst = this.alComHistory;
				this.txtComHistory.Text = cATATests.GetCommandHistory().ToString();
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>Delete removes the selected files from the conversion list.</summary>
		private void listInputFile_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				// Removes from the highest index down so the selected indices still to remove do
				// not shift.
				for (int i = listInputFile.SelectedIndices.Count - 1; i >= 0; i--)
				{
					listInputFile.Items.RemoveAt(listInputFile.SelectedIndices[i]);
				}
			}
		}

		/// <summary>Shows the selected image as a hex dump, in a dump window when asked.</summary>
		private void listDumpLog_DoubleClick(object sender, System.EventArgs e)
		{
			if (listDumpLog.SelectedItem == null)
			{
				return;
			}
			string strKeyword = listDumpLog.SelectedItem.ToString();
			if (chkDumpNewWindow.Checked)
			{
				DumpForms.DumpForm frmDump = new DumpForms.DumpForm(0, 0, m_SecurityLevel);
				frmDump.Text = m_BLBFilename + " : " + strKeyword;
				byte[] image = GetBinaryImage(strKeyword, ref m_alDecodeResults);
				frmDump.BData = image;		// what File > Save Binary writes
				frmDump.ShowDump512(image);
				frmDump.Show();
			}
			else
			{
				txtLogViewer.Text = "[" + strKeyword + "]\r\n" + GetBinaryImageLog(strKeyword, ref m_alDecodeResults).ToString();
			}
		}

		private void btnSaveBinaryImage_Click(object sender, System.EventArgs e)
		{
			if (listDumpLog.SelectedItem == null)
			{
				MessageBox.Show("Please select the binary image.");
				return;
			}
			string strKeyword = listDumpLog.SelectedItem.ToString();
			// Falls back to the BLB root until a binary has been saved once.
			saveFileDialog1.InitialDirectory = (m_PreviousSavedPath != "") ? m_PreviousSavedPath : m_BLBRootPath;
			saveFileDialog1.FileName = m_BLBFilename + "_" + strKeyword + ".bin";
			saveFileDialog1.Filter = "binary files (*.bin)|*.bin";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				File.WriteAllBytes(saveFileDialog1.FileName, GetBinaryImage(strKeyword, ref m_alDecodeResults));
				// Written to the ini only when the form closes.
				m_PreviousSavedPath = new FileInfo(saveFileDialog1.FileName).DirectoryName;
			}
		}

		/// <summary>Plots the file's defect map over its zone layout.</summary>
		private void btnDiskPlot_Click(object sender, System.EventArgs e)
		{
			HDDTests defect = GetBinaryTestStep(ref m_alDecodeResults, (uint)StepTable.tCheckDefectMap_ID);
			if (defect == null)
			{
				MessageBox.Show("This file does not have defect map.");
				return;
			}
			// The file's own ZoneInformation step overrides the drive information's zone layout.
			ZoneInfo zone = m_Hddinfo.ziData;
			HDDTests zoneStep = GetBinaryTestStep(ref m_alDecodeResults, (uint)BinaryLogFile.EnumTestNo.ZoneInformation);
			if (zoneStep != null)
			{
				zone = ((CZoneInformation)zoneStep).m_ziData;
			}
			DiskPlotForms.DiskPlotForm frmPlot = new DiskPlotForms.DiskPlotForm(m_Hddinfo);
			frmPlot.SetDiskPlotParam(((CheckDefectMapTest)defect).m_DefectList, zone);
			frmPlot.ShowDialog(this);
		}

		/// <summary>Judges the file's defect map for ding clusters (CheckDingTest's rule).</summary>
		private void btnDingJudge_Click(object sender, System.EventArgs e)
		{
			HDDTests defect = GetBinaryTestStep(ref m_alDecodeResults, (uint)StepTable.tCheckDefectMap_ID);
			if (defect == null)
			{
				MessageBox.Show("This file does not have defect map.");
				return;
			}
			CheckDingTest ding = new CheckDingTest(m_Hddinfo);
			ding.m_DingList = new List<CHSRecord[]>();
			// A copy of the defect list is passed, so changes DingJudgeResult makes to that
			// ArrayList leave the decoded step's list untouched.
			bool blDing = ding.DingJudgeResult(new ArrayList(((CheckDefectMapTest)defect).m_DefectList), ref ding.m_DingList);
			txtLogViewer.Text = "[Ding Judgement] " + m_BLBFilename + "\r\n"
				+ (blDing ? ding.GetStrDingList().ToString() : "      Ding not found !!\r\n");
		}
		#endregion
	}
}
