/*
 * Handles the main form's function keys and file pickers, and holds form-wide static settings.
 * Each F-key handler funnels into FunctionMenu_Click. That method forwards to the matching button
 * or menu action only when that control is enabled, except for F9, which always opens the utility.
 * SetL1ErrorCodeList merges one port's per-test error codes into a single deduplicated result
 * list. The two file pickers keep the chosen path in static fields and record the outcome as a
 * status number: 1 before any choice, 0 when a file is chosen, 2 when cancelled.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Management;
using System.Threading;
using System.Windows.Forms;

using NorteVex.Common;
using NorteVex.BLBViewForms;

namespace NorteVex.GUI
{
	/// <summary>
	/// Form1 의 요약 설명입니다.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region BLBViewer Function Code   20110808

		/// <summary>
		/// Opens the viewer modally with the current static SecurityLevel; the using block disposes
		/// the form once the dialog closes.
		/// </summary>
		private void BLBViewer_Click(object sender, System.EventArgs e)
		{

				using (BLBViewForm frmBLBViewForm = new BLBViewForm((int)Form1.SecurityLevel))
				{
					frmBLBViewForm.ShowDialog();
				}

		}

		#endregion

		#region Function Code
		#region ErrorCode Function

		/// <summary>
		/// Collects nonzero codes from tests SeqRead through DefectMap for one port, stopping at
		/// the first test whose ErrCodeList is null. Codes of 0xFF and above come first in
		/// ascending order, then codes below 0xFF in descending order, each without duplicates.
		/// Example: 0x12, 0x300, 0x05, 0x12, 0x200 gives 0x200, 0x300, 0x12, 0x05.
		/// </summary>
		private void SetL1ErrorCodeList(int PortIndex, ref ResultStruct Result, ref StepResultStruct[,] StepResult, ref HDDInfoStruct hddinfo)
		{
			ArrayList ahErrs = new ArrayList();
			ArrayList adErrs = new ArrayList();

			//PGD test error list make
			for (int testIndex = 0; testIndex <= (int)pTestNum.DefectMap; testIndex++)
			{
				//Err Code 최대 Array 갯수크기로 검사하여 추가함
				if (StepResult[PortIndex, testIndex].ErrCodeList == null)
				{
					// A null list ends the scan, so later tests are not read even if they hold
					// codes.
					break;
				}
				foreach (ushort err in StepResult[PortIndex, testIndex].ErrCodeList)
				{
					if (err != 0)
					{
						// 0xFF itself falls into the second group, with the larger codes.
						if (err < 0xFF)
						{
							ahErrs.Add(err);
						}
						else
						{
							adErrs.Add(err);
						}
					}
				}
			}

			// Replaces any list already in Result rather than appending to it.
			Result.ErrCodeList = new ArrayList();
			adErrs.Sort();
			Result.ErrCodeList.AddRange(DeleteDoubleErrorCode(adErrs));
			ahErrs.Sort();
			ArrayList alsorted = new ArrayList(ahErrs.Count);
			// Inserting each ascending value at the front reverses the order, so the small codes
			// end up largest first.
			foreach (ushort value in ahErrs)
			{
				alsorted.Insert(0, value);
			}
			Result.ErrCodeList.AddRange(DeleteDoubleErrorCode(alsorted));
		}

		/// <summary>
		/// Keeps the first occurrence of each value in input order. Contains compares boxed values
		/// with Equals, so two equal ushort codes count as duplicates. Each lookup is linear,
		/// making the whole pass quadratic in the list length.
		/// </summary>
		private ArrayList DeleteDoubleErrorCode(ArrayList alErrList)
		{
			ArrayList lAfterRemoveArray = new ArrayList();

			for (int i = 0; i < alErrList.Count; i++)
			{
				if (lAfterRemoveArray.Contains(alErrList[i]) == false)
				{
					lAfterRemoveArray.Add(alErrList[i]);
				}
			}

			return lAfterRemoveArray;
		}

		private void FunctionF4_Click(object sender, System.EventArgs e)
		{
			FunctionMenu_Click(sender, e, (ushort)FunctionKey.F4);
		}

		private void FunctionF5_Click(object sender, System.EventArgs e)
		{
			FunctionMenu_Click(sender, e, (ushort)FunctionKey.F5);
		}

		private void FunctionF8_Click(object sender, System.EventArgs e)
		{
			FunctionMenu_Click(sender, e, (ushort)FunctionKey.F8);
		}

		private void FunctionF9_Click(object sender, System.EventArgs e)
		{
			FunctionMenu_Click(sender, e, (ushort)FunctionKey.F9);
		}

		private void FunctionF12_Click(object sender, System.EventArgs e)
		{
			FunctionMenu_Click(sender, e, (ushort)FunctionKey.F12);
		}

		private void FunctionEsc_Click(object sender, System.EventArgs e)
		{
			FunctionMenu_Click(sender, e, (ushort)FunctionKey.ESC);
		}

		/// <summary>
		/// Unknown values reach default and do nothing.
		/// </summary>
		private void FunctionMenu_Click(object sender, System.EventArgs e, ushort Function)
		{
			switch (Function)
			{
				case (ushort)FunctionKey.F4:
					if (btnScan.Enabled)
					{
						btnScan_Click(sender, e);
					}
					break;
				case (ushort)FunctionKey.F5:
					if (btnTestAll.Enabled)
					{
						btnTestAll_Click(sender, e);
					}
					break;
				case (ushort)FunctionKey.F8:
					if (menuOption.Enabled)
					{
						// The run flag given to the settings form mirrors whether toolbar button
						// index 4 is enabled, and it is set before button1_Click_1 runs.
						if (toolBar1.Buttons[4].Enabled)
						{
							frmSetTestCond.RunningFlag = true;
						}
						else
						{
							frmSetTestCond.RunningFlag = false;
						}
						button1_Click_1(sender, e);
					}
					break;
				case (ushort)FunctionKey.F9:
					OpenHiUtil();
					break;
				// F12 and ESC share the abort path.
				case (ushort)FunctionKey.F12:
				case (ushort)FunctionKey.ESC:
					if (btnAbort.Enabled)
					{
						btnAbort_Click(sender, e);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Function
		/// </summary>
		public enum FunctionKey
		{
			/// <summary>
			/// F1 to F12 carry the same numbers as System.Windows.Forms.Keys.F1 to F12.
			/// </summary>
			F1 = 112,
			F2 = 113,
			F3 = 114,
			F4 = 115,
			F5 = 116,
			F6 = 117,
			F7 = 118,
			F8 = 119,
			F9 = 120,
			F10 = 121,
			F11 = 122,
			F12 = 123,
			ESC = 124
		}
		#endregion

		/// <summary>
		/// Status
		/// </summary>
		public enum pSTS
		{
			Ready = 0,
			Error = 1,
			Nodirve = 2,
			Busy = 3,
			NA = 4,
			Running = 5,
			Pass = 6,
			Fail = 7,
			Abort = 8,
			Done = 9,
			PortError = 10
		}
		/// <summary>
		/// 각 테스트 인덱스 
		/// </summary>
		public enum pTestNum
		{
			/// <summary>
			/// The order gives each test's second index in the StepResult arrays.
			/// SetL1ErrorCodeList scans only up to DefectMap, so ChkServo and SMARTAttr are left
			/// out.
			/// </summary>
			SeqRead,
			SeqVfy,
			RndRead,
			RndVfy,
			SeqWrite,
			RndWrite,
			HeadAmp,
			DefectMap,
			ChkServo,
			SMARTAttr
		};

		private static Byte SecurityLevel = 0;
        private static Byte BuildNumber = 7;
		public static FileFoldersStruct FileFolderNames= new FileFoldersStruct();
		public static byte bMode = 1;
		public static Byte[] bHeadBERCheck = new byte[10];
		public static string ScriptFileName = "";
		public static string ScriptFilePath = "";
		public static string gFirmwareFileName = "";
		/// <summary>
		/// Firmware picker status: 1 until a choice is made, 0 after a file is chosen, 2 after the
		/// dialog is cancelled. glImageSelected follows the same scheme.
		/// </summary>
		public static int gFirmwareSelected = 1;
		public static string glWriteImagePath = "";
		public static int glImageSelected = 1;

		//2013.05.31 Google check mark
		public static bool blGoogle = File.Exists(Application.StartupPath + "\\GlReq.cfg");

		/// <summary>
		/// Built once, at type initialization, from the executable's folder.
		/// </summary>
		public static string sTelreraScreeningPath = Application.StartupPath + "\\scrlist.txt";
		public static bool blTelreraScreeningChk = false;

		//To Telrera SPC VBDT
		public static SystemDriveInfo SysDrvInfo = new SystemDriveInfo();

		//투록와 I/F
		public static ProductInfoTable m_PRDInfoTable = new ProductInfoTable();

		private static string sLEDDeviceName = "";

		/// <summary>
		/// Fills a text buffer through LogFile.LoadReferenceLog for the given port and drive, then
		/// writes it to the port's SaveFilePath.
		/// </summary>
		private void SaveAddReferenceLogToTextLog(HDDInfoStruct hddinfo, int PortIdx, ref PortStatusStruct port_sts)
		{
			System.Text.StringBuilder strTxtLog = new System.Text.StringBuilder();
			LogFile Log = new LogFile();
			Log.LoadReferenceLog(PortIdx, ref strTxtLog, hddinfo);
			LogFile.SaveLog(ref port_sts.SaveFilePath, ref strTxtLog);
		}
		#endregion

		#region Multi Thread
		/// <summary>
		/// Starts the dialog in the folder of the last chosen firmware file and pre-fills that
		/// file's name without extension. If no file was chosen yet, or that folder no longer
		/// exists, the dialog starts at c:\. A cancel keeps the previous gFirmwareFileName.
		/// </summary>
		private void SelectFirmwareFile()
		{
			string folderName = "";
			string fullName = "";
			string filePathName = "";
			string fileName = "";
			if (gFirmwareFileName != "") {
				fullName = gFirmwareFileName;
				filePathName = Path.GetDirectoryName(fullName);
				fileName = Path.GetFileNameWithoutExtension(fullName);
			}

			if (gFirmwareFileName == "" || Directory.Exists(filePathName) == false) {
				folderName = "c:\\";
			} else {
				folderName = filePathName;
			}

			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = folderName;// @"c:\";
            dlg.Filter = "For Desktop(*.BRD;*.BRC;*.BD;*.BC;*.BCX;*.BDX;*.BDY)|*.BRD;*.BRC;*.BD;*.BC;*.BDX;*.BCX;*.BDY";
            dlg.Filter += "|For Mobile (*.BDR;*.BD;*.BC;*.BBX;)|*.BDR;*.BD;*.BC;*.BBX;";
            dlg.Filter += "|For Odawara Product (*.BIN)|*.BIN";
            dlg.Filter += "|For Server Product (*.bin;*.rel;*.bet;)|*.bin;*.rel;*.bet";
			dlg.FileName = fileName;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				gFirmwareFileName = dlg.FileName;
				gFirmwareSelected = 0;
			}
			else
			{
				gFirmwareSelected = 2;
			}
		}

		/// <summary>
		/// Same flow as SelectFirmwareFile, applied to glWriteImagePath and glImageSelected with a
		/// single image filter.
		/// </summary>
		private void SelectImageFile()
		{
			string folderName = "";
			string fullName = "";
			string filePathName = "";
			string fileName = "";
			if (glWriteImagePath != "")
			{
				fullName = glWriteImagePath;
				filePathName = Path.GetDirectoryName(fullName);
				fileName = Path.GetFileNameWithoutExtension(fullName);
			}

			if (glWriteImagePath == "" || Directory.Exists(filePathName) == false)
			{
				folderName = "c:\\";
			}
			else
			{
				folderName = filePathName;
			}

			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = folderName;// @"c:\";
			dlg.Filter = "Image file(*.bin;*.BIN;*.buf;*.BUF;)|*.bin;*.BIN;*.buf;*.BUF;";
			dlg.FileName = fileName;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				glWriteImagePath = dlg.FileName;
				glImageSelected = 0;
			}
			else
			{
				glImageSelected = 2;
			}
		}
		#endregion




	}
}
