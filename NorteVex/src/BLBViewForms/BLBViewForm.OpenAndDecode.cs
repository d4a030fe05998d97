/*
 * Sets the viewer's layout and tools by security level, decodes one BLB file into a readable log,
 * and batch-converts listed BLB files into a .tab output. A BLB file chosen by drag-drop or the
 * open menu goes through DecodeBLBFile, which fills txtLog. The handler then copies txtLog into
 * txtLogViewer and, at level 15 and above, builds the command history from the form's alComHistory
 * list. Each decode copies the input to a temp file, unzips it through GZLibClass into a second
 * temp file, reads that, and deletes both. The last BLB and output folders are kept in m_RootPath
 * and m_CSVRootPath and persisted by SaveIniFile.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace NorteVex.BLBViewForms
{
	/// <summary>
	/// Summary description for BLBViewForm.
	/// </summary>
	public partial class BLBViewForm : System.Windows.Forms.Form
	{
		/* Mod for password protected function 2004.09.24 */
		
		private void CheckSecurityLevel()
		{
			// The four presets start empty and are given their real combinations below, after the
			// controls have been pinned.
			AnchorStyles isAbsolute = AnchorStyles.None;
			AnchorStyles isHCenter = AnchorStyles.None;
			AnchorStyles isNone = AnchorStyles.None;
			AnchorStyles isVCenter = AnchorStyles.None;
			


			// isAbsolute stretches with the form on every edge, isHCenter stretches across the
			// top, isNone pins to the top-left corner, and isVCenter pins to the top-right corner.
			isAbsolute = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			isHCenter = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			isNone = AnchorStyles.Top |AnchorStyles.Left;
			isVCenter = AnchorStyles.Top|AnchorStyles.Right;

			// Controls are pinned before the sizes change so that resizing the form does not also
			// move or stretch them; the working anchors are restored at the end of this method.
			tabViewer.Anchor = isNone;
			txtLogViewer.Anchor = isNone;
			txtComHistory.Anchor = isNone;
			txtComHistoryHeader.Anchor = isNone;
			listDumpLog.Anchor = AnchorStyles.Top;
			chkDumpNewWindow.Anchor = AnchorStyles.Top;
			btnSaveBinaryImage.Anchor = AnchorStyles.Top;
			btnDiskPlot.Anchor = AnchorStyles.Top;
			btnDingJudge.Anchor = AnchorStyles.Top;
			btnTABRestore.Anchor = AnchorStyles.Top;
			btnATILdecode.Anchor = AnchorStyles.Top;
			GrpDecoder.Anchor = AnchorStyles.Top;
			btnTFCFA.Anchor = AnchorStyles.Top;


			// The baseline size is 740 by 600, and it stays in force for levels below 10.
			this.Height = 600;
			tabViewer.Height = 580;
			txtLogViewer.Height = 470;
			txtComHistory.Height = 450;
			this.Width = 740;
			tabViewer.Width = 720;
			txtLogViewer.Width = 580;
			txtComHistory.Width = 580;
			txtComHistoryHeader.Width = 580;

			// The dump and decoder tools start hidden, and only the branches for level 10 and
			// above show them again.
			listDumpLog.Enabled = false;
			listDumpLog.Visible = false;
			chkDumpNewWindow.Enabled = false;
			chkDumpNewWindow.Visible = false;
			btnSaveBinaryImage.Enabled = false;
			btnSaveBinaryImage.Visible = false;
			btnDiskPlot.Enabled = false;
			btnDiskPlot.Visible = false;

			btnDingJudge.Enabled = false;
			btnDingJudge.Visible = false;
			btnTABRestore.Enabled = false;
			btnTABRestore.Visible = false;

			btnATILdecode.Visible = false;
			GrpDecoder.Visible = false;		
			btnTFCFA.Visible = false;	// Mantis 0016278/0017050


			// Below 5, three tabs are removed; from 5 to 9, only the command-history tab is
			// removed. From 10 to 14 and from 15 up the layout is the same, but txtComHistory is
			// filled only at 15 and above by the open and drop handlers.
			if (m_SecurityLevel < 5)
			{
				tabViewer.TabPages.Remove(tabTextViewer);
				tabViewer.TabPages.Remove(tabPage1);
				tabViewer.TabPages.Remove(tabComHistory);
			}
			else if (m_SecurityLevel < 10)
			{
				tabViewer.TabPages.Remove(tabComHistory);
				// Index 0 selects whichever tab is still first after the removal.
				tabViewer.SelectedIndex = 0;
			}
			else if (m_SecurityLevel < 15)
			{

				// The form grows to 800 while the tab control shrinks to 600, which leaves a strip
				// on the right for the dump controls that are anchored top-right below.
				tabViewer.SelectedIndex = 0;
				//tabViewer이 줄어든 만큼 컴포넌트의 크기를 줄임
				this.Width = 800;
				tabViewer.Width = 600;
				txtLogViewer.Width = 580;
				txtComHistory.Width = 580;
				txtComHistoryHeader.Width = 580;

				//Dump 관련 기능들을 visible 시킴 
				listDumpLog.Enabled = true;
				listDumpLog.Visible = true;
				chkDumpNewWindow.Enabled = true;
				chkDumpNewWindow.Visible = true;
				btnSaveBinaryImage.Enabled = true;
				btnSaveBinaryImage.Visible = true;
				btnDiskPlot.Enabled = true;
				btnDiskPlot.Visible = true;
				btnDingJudge.Enabled = true;
				btnDingJudge.Visible = true;
				btnTABRestore.Enabled = true;
				btnTABRestore.Visible = true;

				btnATILdecode.Visible = true;
				GrpDecoder.Visible = true;
				btnTFCFA.Visible = true;
								
			}
			else if (m_SecurityLevel >= 15) {
				tabViewer.SelectedIndex = 0;
				//tabViewer이 줄어든 만큼 컴포넌트의 크기를 줄임
				this.Width = 800;
				tabViewer.Width = 600;
				txtLogViewer.Width = 580;
				txtComHistory.Width = 580;
				txtComHistoryHeader.Width = 580;

				//Dump 관련 기능들을 visible 시킴 
				listDumpLog.Enabled = true;
				listDumpLog.Visible = true;
				chkDumpNewWindow.Enabled = true;
				chkDumpNewWindow.Visible = true;
				btnSaveBinaryImage.Enabled = true;
				btnSaveBinaryImage.Visible = true;
				btnDiskPlot.Enabled = true;
				btnDiskPlot.Visible = true;
				btnDingJudge.Enabled = true;
				btnDingJudge.Visible = true;
				btnTABRestore.Enabled = true;
				btnTABRestore.Visible = true;

				btnATILdecode.Visible = true;
				GrpDecoder.Visible = true;								
				btnTFCFA.Visible = true;

			}




			// With the sizes settled, these anchors make the viewers stretch when the user resizes
			// the form and keep the tool buttons at the top-right.
			tabViewer.Anchor = isAbsolute;
			txtLogViewer.Anchor = isAbsolute;
			txtComHistory.Anchor = isAbsolute;
			txtComHistoryHeader.Anchor = isHCenter;
			listDumpLog.Anchor = isVCenter;
			chkDumpNewWindow.Anchor = isVCenter;
			btnSaveBinaryImage.Anchor = isVCenter;
			btnDiskPlot.Anchor = isVCenter;
			btnDingJudge.Anchor = isVCenter;
			btnTABRestore.Anchor = isVCenter;
			btnATILdecode.Anchor = isVCenter;
			btnTFCFA.Anchor = isVCenter;	// Mantis 0016278/0017050
			GrpDecoder.Anchor = isVCenter;
		}

		private void BLBViewForm_Load(object sender, System.EventArgs e)
		{
			// LoadIniFile must run first, because the default output path is built from
			// m_CSVRootPath and m_TesterName, for example root\yyyyMMdd_tester.tab with today's
			// date.
			LoadIniFile();

			txtTabOutputPath.Text = m_CSVRootPath + @"\" + string.Format("{0:yyyyMMdd}", DateTime.Now) + "_" + m_TesterName + ".tab";

			//Progressbar 초기화
			progressBar1.Maximum = 100;
			progressBar1.Minimum = 0;
		}

		private void txtLogViewer_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			// The tabs stay disabled while the file decodes, so no other action can start until
			// they are enabled again at the end.
			tabViewer.Enabled = false;
			
			string[] strFilenames  = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// IsMatch with this pattern succeeds whenever ".blb" occurs anywhere in the path, and
			// it is case-sensitive, so "A.BLB" is rejected.
			Regex reg = new Regex(@"[\w\W]*\.blb");

			// Only the first dropped file is decoded; any other files in the drop are ignored.
			if( reg.IsMatch(strFilenames[0]) )
			{
				DecodeBLBFile(strFilenames[0]);
				txtLogViewer.Text = txtLog.ToString();

				if(m_SecurityLevel >= 15) {
					// DoEvents lets the new log text paint before the command history is built.
					Application.DoEvents();

					ATATestSequence.ATATests cATATests = new ATATestSequence.ATATests();
					cATATests.m_alCommandLIst = this.alComHistory;
					this.txtComHistory.Text = cATATests.GetCommandHistory().ToString();
				}

				//Save Root Dir
				FileInfo	fInfo = new FileInfo(strFilenames[0]);
				// The file's folder becomes the starting folder for the next open dialog and is
				// written out by SaveIniFile.
				m_RootPath = fInfo.DirectoryName;
				
				SaveIniFile();
			}
			else MessageBox.Show("Not BLB File!!");
	
			tabViewer.Enabled = true;
			Cursor.Current = Cursors.Default;
		}

		private void CheckDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only file drops get the Copy effect; with None, the DragDrop handler is never
			// raised.
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
			else e.Effect = DragDropEffects.None;
		}

		private void listInputFile_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			
			string[] strFilenames  = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			Regex reg = new Regex(@"[\w\W]*\.blb");
			FileInfo fInfo;

			// Each dropped name is checked by itself, so a mixed drop adds only the .blb files. A
			// path already in the list is skipped by exact, case-sensitive comparison.
			foreach( string filename in strFilenames)
			{
				fInfo = new FileInfo(filename);
				if( reg.IsMatch(fInfo.Name) )
				{
					bool	bAdd = true;
					foreach( string strItem in listInputFile.Items)
					{
						if(  strItem == fInfo.FullName )
						{
							bAdd = false;
							break;
						}
					}
					if(bAdd) 
					{
						listInputFile.Items.Add(fInfo.FullName);
					}
				}
			}
		}

		private void txtTabOutputPath_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] strFilenames  = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// The two patterns accept an all-lowercase or all-uppercase extension; a mixed case
			// such as ".Tab" is rejected.
			Regex reg = new Regex(@"[\w\W]*\.tab");
			Regex reg2 = new Regex(@"[\w\W]*\.TAB");

			if( reg.IsMatch(strFilenames[0]) || reg2.IsMatch(strFilenames[0]) )
			{
				txtTabOutputPath.Text = strFilenames[0];
			}
			else MessageBox.Show("Not CSV File!!");
		}

		private void txtTabOutputPath_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
			else e.Effect = DragDropEffects.None;
		}

		private void menuOpenBLB_Click(object sender, System.EventArgs e)
		{
			// The dialog opens in the folder of the last BLB file that was opened.
			string inputFilePath = m_RootPath;

			Stream myStream;
			OpenFileDialog openFileDialog1 = new OpenFileDialog();

			openFileDialog1.InitialDirectory = inputFilePath;
			openFileDialog1.Filter = "blb files (*.blb)|*.blb" ;
			openFileDialog1.FilterIndex = 1 ;
			openFileDialog1.RestoreDirectory = true ;

			if(openFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				// The opened stream is closed at once; only the chosen file name is used after
				// this point.
				if((myStream = openFileDialog1.OpenFile()) != null)
				{
					myStream.Close();
				}
				inputFilePath = openFileDialog1.FileName;
			}
			else
			{
				// A cancelled dialog leaves the viewer and the root folder as they are.
				return;
			}

			DecodeBLBFile(inputFilePath);
			txtLogViewer.Text = txtLog.ToString();
			
			if(m_SecurityLevel >= 15) {
				Application.DoEvents();
				ATATestSequence.ATATests cATATests = new ATATestSequence.ATATests();
				cATATests.m_alCommandLIst = this.alComHistory;
				this.txtComHistory.Text = cATATests.GetCommandHistory().ToString();
			}

			//Save Root Dir
			FileInfo	fInfo = new FileInfo(inputFilePath);
			m_RootPath = fInfo.DirectoryName;
			
			SaveIniFile();
		}

		private void btnOpenTabOutputPath_Click(object sender, System.EventArgs e)
		{
			string OutputFilePath = "c:\\";

			// An open dialog with both existence checks turned off lets the user either pick an
			// existing .tab file or type a new name.
			OpenFileDialog saveFileDialog1 = new OpenFileDialog();
			
			saveFileDialog1.InitialDirectory = m_CSVRootPath;

			saveFileDialog1.FileName = string.Format("{0:yyyyMMdd}", DateTime.Now) + "_" + m_TesterName + ".tab";
			saveFileDialog1.DefaultExt = ".tab";
			saveFileDialog1.Filter = "tab files (*.tab)|*.tab" ;
			saveFileDialog1.FilterIndex = 1 ;
			saveFileDialog1.RestoreDirectory = true ;
			saveFileDialog1.CheckFileExists = false ;
			saveFileDialog1.CheckPathExists = false ;

			if(saveFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				OutputFilePath = saveFileDialog1.FileName;
				txtTabOutputPath.Text = OutputFilePath;
			}
			else
			{
				// A cancelled dialog leaves the output path and m_CSVRootPath as they are.
				return;
			}

			//Save Root Dir
			FileInfo	fInfo = new FileInfo(OutputFilePath);
			// The folder is kept only in memory here and reaches the ini file when a conversion or
			// a BLB open next calls SaveIniFile.
			m_CSVRootPath = fInfo.DirectoryName;
		}

		private void btnTabConversion_Click(object sender, System.EventArgs e)
		{
			// Without this check, the progress calculation in DecodesToCSV would divide by a file
			// count of zero.
			if(listInputFile.Items.Count == 0)
			{
				MessageBox.Show("Please select the BLB file. ");
				return;
			}

			string strFilename = txtTabOutputPath.Text;
			// An empty box falls back to the root folder itself, which then fails the .tab test
			// below and is replaced by the default name.
			if(strFilename == "") strFilename = m_CSVRootPath;

			FileInfo	fInfo = new FileInfo(strFilename);
			// A name needs at least four characters before its last four can be taken. For
			// example, "a.tab" ends in ".tab" and is kept, while "a.TAB" or "x" falls back to
			// StartupPath\yyyyMMdd_tester.tab.
			if(fInfo.Name.Length > 3)
			{
				if (fInfo.Name.Substring(fInfo.Name.Length-4,4) != ".tab") strFilename = Application.StartupPath + @"\" + string.Format("{0:yyyyMMdd}", DateTime.Now) + "_" + m_TesterName + ".tab";
			}
			else strFilename = Application.StartupPath + @"\" + string.Format("{0:yyyyMMdd}", DateTime.Now) + "_" + m_TesterName + ".tab";
				
			fInfo = new FileInfo(strFilename);
			string strPath = fInfo.DirectoryName;
			// The output folder is created if it does not exist, so the first append to the file
			// can succeed.
			if(!Directory.Exists(strPath)) Directory.CreateDirectory(strPath);

			DecodesToCSV(strFilename);

			SaveIniFile();
		}

		/* Mod for TAB Conversion 2004.09.06 */

		// 모든 구조체 초기화
		private void InitAllStruct()
		{
			// Fresh structures keep values from a previous file from showing up in the next
			// decode; a BLBVersion of 0 means no version has been read.
			m_Hddinfo		= new Common.HDDInfoStruct();
			m_TotalResult	= new Common.ResultStruct();
			m_UserInfo		= new Common.UserInfoStruct();
			m_barCode		= new Common.BarcodeContsClass();
			ziData			= new Common.ZoneInfo();

			/* Mod for Data Version check 2004.09.04 */
			BLBVersion		= (double)0;
		}





		/// <summary>
		/// For each listed file, the file is unzipped to a temp file and its records are walked.
		/// Records with code 0xF100, 0xF101 or 0xF110 are decoded by LogCSVFile and saved to the
		/// same output path, and all other records are skipped. The progress bar advances once per
		/// listed file.
		/// </summary>
		private void DecodesToCSV(string strCSVFilePath)
		{
			uint logHeader = 0;
			uint logCode = 0;
			uint logTime = 0;
			uint logSize = 0;
			long offset = 0;
			long count = 0;
			StringBuilder strDing = new StringBuilder();

			FileStream br;
		
			//입력받은 화일들의 갯수
			int fileTotalCount = listInputFile.Items.Count;
			int fileNumber = 0;

			progressBar1.Value = 0;

			GUI.PCICard.GZLibClass gz;
			foreach(string tmpFilename in listInputFile.Items)
			{ 
				gz= new GUI.PCICard.GZLibClass();
				// A missing file is skipped but still counts toward the progress.
				if (File.Exists(tmpFilename))
				{ 
					string tmpGZ = Path.GetTempFileName();
					string tmpBLB = Path.GetTempFileName();
					// The code works on a copy; setting the attributes to Normal lets the copy be
					// deleted even if the source was read-only.
					File.Copy(tmpFilename, tmpGZ, true);
					File.SetAttributes(tmpGZ, FileAttributes.Normal);
					// A non-zero result from UnZipFile stops the whole batch. Output already
					// written for earlier files stays, and the progress bar is left where it was.
					if (gz.UnZipFile(tmpGZ, ref tmpBLB, true) != 0) 
					{ 
						File.Delete(tmpGZ);
						File.Delete(tmpBLB);					
						MessageBox.Show("Do not Decoded !!");
						return; 
					}
					File.Delete(tmpGZ);
				
					br = new FileStream(tmpBLB, FileMode.Open);
					BinaryReader binaryIn = new BinaryReader(br);
					while(binaryIn.BaseStream.Position < binaryIn.BaseStream.Length)
					{ 
						// The record's start offset is kept so that the stream can be rewound
						// after the header and decoder have read from it.
						offset = br.Position;
					
						Common.BinaryLogFile bf = new Common.BinaryLogFile();
						bf.ReadLogHeader(ref logHeader, ref logCode, ref logTime, ref logSize, br);

						switch(logCode)
						{
							case 0xF100	:
							case 0xF101	:				
							case 0xF110	:					

								//for bin - csv file = >
								Common.LogCSVFile csvFile = new Common.LogCSVFile();
								csvFile.DecodeBinFile(br, logHeader, logTime, logSize, logCode);
								csvFile.SaveCSVTextLog(csvFile.m_iPortNum, strCSVFilePath);
								break;
							default		:					
								break;
						}
					
						// The stream is rewound to the record start, and logHeader is then used as
						// the record length. For example, with a start of 100, 16 bytes read and a
						// logHeader of 64, count is 16, the stream goes back to 100 and then skips
						// to 164.
						count = br.Position - offset;
						br.Seek(count * -1, SeekOrigin.Current);
						
						// A skip happens only while more than logHeader bytes remain after the
						// current byte; otherwise the stream jumps to the end, which ends the
						// loop. A logHeader of 0 also jumps to the end, which keeps the loop from
						// running forever.
						if(br.Length - (br.Position + 1) > logHeader)
						{
							if(logHeader == 0) br.Seek(0, SeekOrigin.End);
							else if(count > logHeader) br.Seek(count, SeekOrigin.Current);
							else br.Seek(logHeader, SeekOrigin.Current);
						}
						else
						{
							br.Seek(br.Length - br.Position, SeekOrigin.Current);
						}
					}
				
					binaryIn.Close();
					br.Close();
				
					File.Delete(tmpBLB);
				}
			
				fileNumber++;
				// The value is an integer percentage; with 4 files it goes 25, 50, 75, 100.
				progressBar1.Value = fileNumber * 100 / fileTotalCount;
			}

			MessageBox.Show("Decode complete!");
			progressBar1.Value = 0;
		}

		/* Mod for TAB Restore 2004.09.23 */
		public bool DecodeBLBFile(string strBlbFilePath)
		{
			// New buffers on each call keep the text from an earlier file out of this log.
			txtLog				= new StringBuilder();
			strComHistory		= new StringBuilder();
			float fRev			= NorteVex.GUI.Form1.pProgramREV;
			byte fBuildNumber	= NorteVex.GUI.Form1.pBuildNumber;
			// A revision of 1.5 and a build of 3 give "1.50 Build03".
			string strRevBuildNo = fRev.ToString("0.00") + " Build" + fBuildNumber.ToString("D2");
			int iSecurityLevel	= NorteVex.GUI.Form1.pSecurityLevel;
			bool	bRet = false;
		
			m_alDecodeResults = new ArrayList();
			
			InitAllStruct();

			GUI.PCICard.GZLibClass gz = new GUI.PCICard.GZLibClass();
			if (File.Exists(strBlbFilePath)) 
			{ 
				string tmpGZ = Path.GetTempFileName();
				string tmpBLB = Path.GetTempFileName();
				File.Copy(strBlbFilePath, tmpGZ, true);
				File.SetAttributes(tmpGZ, FileAttributes.Normal);
				if (gz.UnZipFile(tmpGZ, ref tmpBLB, true) != 0) 
				{ 
					File.Delete(tmpGZ);
					File.Delete(tmpBLB);					
					MessageBox.Show("Do not Decoded !!");
					return false; 
				}
				File.Delete(tmpGZ);

				//Save File Name
				FileInfo	fInfo = new FileInfo(strBlbFilePath);
				int			iPos;
				// Only the last extension is removed, so "unit.x.blb" gives "unit.x"; a name whose
				// only dot is its first character is kept whole.
				if((iPos = fInfo.Name.LastIndexOf(".")) > 0)						m_BLBFilename = fInfo.Name.Substring(0,fInfo.Name.LastIndexOf("."));
				else																m_BLBFilename = fInfo.Name;

				Common.BinaryLogFile tmpBinaryLogFile = new Common.BinaryLogFile();
		
				// A null or empty result means the file could not be decoded, and the else branch
				// writes a banner into txtLog instead.
				m_alDecodeResults = GetDecodeResult(tmpBLB); 

				if(m_alDecodeResults != null && m_alDecodeResults.Count != 0)
				{
					/* Mod for Data Version 체크 2004.09.04*/
					// Security Level 관련 Symbol 삭제 2004.09.22
					if(m_UserInfo.VelviBex_Ver != "NO DATA")
					{
						// If parsing fails, BLBVersion is 0, and 0 skips the old-version check
						// below. A version such as 1.26 is rejected.
						double.TryParse(m_UserInfo.VelviBex_Ver, out BLBVersion);
						if((BLBVersion != 0) && (BLBVersion < 1.27))
						{
							txtLogViewer.Text = "\r\n";
							txtLogViewer.Text += "     *******************************************************\r\n";
							txtLogViewer.Text += "     ***     THIS FILE IS OLD VERSION IN BLB FORMAT      ***\r\n";
							txtLogViewer.Text += "     *******************************************************\r\n";
							// The callers show txtLog after the decode, so the warning goes there too.
							txtLog.Append(txtLogViewer.Text);
							// Mantis 0015826/0016873				
							File.Delete(tmpBLB);
							return false;
						}
					}
					
					/* Mod for old file decoding 2004.12.14 */

					txtLog.Append(GetTextLog(strRevBuildNo, ref m_alDecodeResults, iSecurityLevel));

					// The binary entry list is filled from level 10 up, the same level at which
					// the dump controls become visible.
					if(m_SecurityLevel >= 10)
					{
						Application.DoEvents();
						BinaryListAddListBox(ref m_alDecodeResults);
					}

					
					
					bRet = true;
				}
				else
				{
					txtLog.Append("***************************************************\r\n");
					txtLog.Append("*   DO NOT DECODE FILE ( CSV BLB or DNR BLB ? )   *\r\n");
					txtLog.Append("***************************************************\r\n");
				}
				// NUL characters are turned into spaces so the text box does not cut the log off
				// at the first NUL.
				txtLog.Replace('\0', ' ');
				File.Delete(tmpBLB);
			}
			// The method returns true only when decoding produced results and the file passed the
			// version check.
			return bRet;
		}
	}
}
