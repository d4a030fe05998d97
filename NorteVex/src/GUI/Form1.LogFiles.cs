/*
 * Builds and saves each port's test logs and loads test-condition scripts into ListTestCondition.
 * InitializeSaveFile stores a new text-log path in port_sts.SaveFilePath, which SaveTextLogHeader
 * and SaveTextLogStepInfo then append to. Each SaveBinaryLog* method opens the port's binary log
 * with BinaryLogFile.Open, writes a block header with size 0, writes fixed-width fields, then
 * measures the block from the stream position and rewrites the header through SaveLogHeaderUpDate.
 * BainaryToGZ compresses the port's .blb file and renames it to a unique name. The two button
 * handlers load or edit test conditions and then refresh the port grids.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using NorteVex;
using NorteVex.Common;
using NorteVex.GUI.PCICard;
using NorteVex.HDDTestSequence;
using AxMSFlexGridLib;

namespace NorteVex.GUI
{
	/// <summary>
	/// Form1 の概略説明です。
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region #=# Function

		//--------------------//
		// テスト結果保存     //
		//--------------------//
		/// <summary>
		/// テスト通過毎に結果を保存する処理。テキスト形式とバイナリ形式用。
		/// </summary>
		/// <param name="hdd_info">  ドライブ情報 </param>
		/// <param name="iPortNum">  ポート番号   </param>
		/// <param name="idx">  テスト条件の添え字 </param>
		/// <param name="isReadWrite">  1:Read or Write Test  0:Other test </param>
		/// <param name="iType">  テストタイプ (Random or Sequential or ...)  </param>
		/// <param name="iTimeLimit">  制限時間(Timeout判定用)  </param>
		/// <param name="iSetResult">  テスト時間・転送速度等のその他の情報   </param>
		/// <param name="bSaveFlag">  保存の有無    </param>
		/// <param name="TCS">   ローカル保存用テスト条件 </param>
		/// <param name="port_sts">  ポートのステータス (各種Flagなど)  </param>
		public string SaveTextLogStepInfo(HDDInfoStruct hdd_info, int iPortNum, int idx, bool isReadWrite, int iType, int iTimeLimit,
							int iSetResult, bool bSaveFlag, ref TestConditionStruct TCS, ref PortStatusStruct port_sts)
		{
			// Returned whether or not it is saved, so below security level 5 the method returns an
			// empty string.
			StringBuilder strLog = new StringBuilder ();

			// Below level 5 nothing is built or saved.
			if (Form1.SecurityLevel >= 5)	// レベル5以上のみログ取得可
			{
				LogFile logFile = new LogFile ();
				switch (iSetResult)	
				{
					// NOT_SUPPORTED marks a step that does not support the drive and writes the full
					// condition block; TEST_STOP marks a step skipped because its conditions did not
					// match. Other values add only the separator line.
					case NOT_SUPPORTED:
						strLog.Append (LogFile.Condition (iPortNum, TCS, idx, isReadWrite, iType, iTimeLimit, DateTime.Now, hdd_info, Form1.SecurityLevel));
						strLog.Append ("      This step does not support the target drive.\r\n");
						break;
					case TEST_STOP:
						strLog.Append ("      The next step was not performed by the mismatch of the specified conditions.\r\n");
						break;
				}
				// Added for every iSetResult value, so each step entry ends with this separator
				// even when the switch adds nothing.
				strLog.Append(" ==============================================================================================\r\n");
				// When bSaveFlag is false the text is only returned.
				if (bSaveFlag) 
				{
					try 
					{
						// Appends to the path that InitializeSaveFile stored in port_sts. A
						// failure is reported in a message box and not rethrown, so the returned
						// text is the same either way.
						LogFile.SaveLog (ref port_sts.SaveFilePath, ref strLog);
					}
					catch (Exception exc)
					{
						MessageBox.Show("Data Save Faile.\r\n(" + exc.Message + ")"); 
					}
				}
			}
			return strLog.ToString();
		}//SaveTextLogStepInfo


		//---------------------------------------------------//
		// ドライブ情報の取得とバーコードデータまたは実機情報の設定 //
		//---------------------------------------------------//
		/// <summary>
		/// コールドブート時にハードディスクの情報を取得してバーコードデータまたはドライブ情報に設定を行うメソッド。     
		/// </summary>
		/// <param name="hdd_info"> [ref] HDD情報</param>
		/// <param name="barCode"> [ref] バーコードデータ</param>
		/// <returns> バーコードデータの添え字 (見つからない場合は 0) </returns>
		private int GetLoginData(ref HDDInfoStruct hdd_info,ref BarcodeContsClass barCode)
		{
			// -1 means no barcode record has been found yet.
			int iResult = -1;
			// Replaces the caller's object, so anything passed in through barCode is discarded.
			barCode = new BarcodeContsClass ();
			// The barcode lookup runs only at pSecurityLevel 5 or above, or when the
			// uty\HiUtilreg.cfg file exists under the startup folder. Otherwise the default fill
			// below is used.
			if (Form1.pSecurityLevel >= 5 || File.Exists(Application.StartupPath + @"\uty\HiUtilreg.cfg"))
			{
				// The index it returns is used to read m_alBarCodeData, and -1 means no match.
				iResult = CompareBarCode (ref m_alBarCodeData, hdd_info);
				if (iResult != -1)
				{
					barCode = (BarcodeContsClass)m_alBarCodeData[iResult];
				}
				else
				{
					string BaseTestTime = "";
					// Fallback lookup: CheckBaseTestResult sets BaseTestTime, and LoadTABtoBarcode
					// builds a list whose first entry becomes the barcode.
					iResult = CheckBaseTestResult (hdd_info, ref BaseTestTime);
					if (iResult != -1)
					{
						ArrayList al = new ArrayList ();
						LoadTABtoBarcode (iResult , BaseTestTime , ref al);
						barCode = (BarcodeContsClass)al[0];
					}
				}
			}
			// With no record, the reported index becomes 0 and the barcode is padded to 35
			// entries, so slots up to 34 can be read later. For example, an empty barCode gets 35
			// empty strings, then slots 3, 14–18 and 27 are filled from the drive and from
			// m_userInfo.
			if (iResult == -1)
			{
				iResult = 0;
				int iCount = barCode.Count ;
				for (int i=iCount ; i<35 ; i++)
				{
					barCode.Add ("");
				}
				barCode[3] = hdd_info.ModelName;
				barCode[14] = m_userInfo.Customer_Name ;
				barCode[15] = m_userInfo.Location ;
				barCode[16] = m_userInfo.Country ;
				barCode[17] = m_userInfo.City ;
				barCode[18] = m_userInfo.Failedat;
				barCode[27] = hdd_info.SerialNo;
			}

			// According to the ucd.dat, set the "Part number" and the "Production date".
			if (hdd_info.PartNumber.Trim() == "")
			{
				// Only blank drive values are replaced. Slot 29 is padded to 7 characters, so
				// "A12" becomes "A12    ", and slot 30 is padded to 10 characters.
				hdd_info.PartNumber = barCode[29].ToString().PadRight (7, ' ');
			}
			if (hdd_info.MfgDate.Trim() == "")
			{
				hdd_info.MfgDate = barCode[30].ToString().PadRight (10, ' ');
			}
			// Index into the barcode list or the base test result, or 0 when neither matched.
			return iResult;
		}


		//-----------------//
		// テキストログ保存   //
		//-----------------//
		/// <summary>
		/// 指定ポートのテスト終了後にテキストログ保存を行う関数。       
		/// </summary>
		/// <param name="iPortNum"> [in]ポート番号      </param>
		/// <param name="hdd_info"> [ref]ドライブ情報   </param>
		/// <param name="port_sts">  ポートのステータス   </param>
		private bool InitializeSaveFile(int iPortNum, ref HDDInfoStruct hdd_info, ref PortStatusStruct port_sts)
		{		
			string FilePath;
			
			LogFile	logFile = new LogFile();
			// CreateNewLog receives hdd_info by reference, and its result is the text log path for
			// this port.
			FilePath = logFile.CreateNewLog (iPortNum, ref hdd_info);

			// An empty path means no log was created; port_sts is left unchanged and later text
			// saves have no path to use.
			if (FilePath == "") return false;
			port_sts.SaveFilePath = FilePath;
			return true;
		}


		/// <summary>
		/// テキストログファイルのヘッダー保存
		/// </summary>
		/// <param name="hddtests"> [in] テスト実行オブジェクト </param>
		/// <param name="stResult">  テストの結果    </param>
		/// <param name="port_sts"> ポートのステータス</param>
		private void SaveTextLogHeader (ref HDDTests hddtests, ref StepResultStruct stResult, ref PortStatusStruct port_sts)
		{
			
			// The port index selects this port's entry in ListTestCondition, and the port number
			// is what the log shows.
			int iPortIndex = hddtests.pTestPortIndex;
			int iPortNum = hddtests.pTestPortNumber;
			HDDInfoStruct hdd_info = hddtests.GetHddinfo();

			BarcodeContsClass barCode=new BarcodeContsClass (); 

			// Besides filling barCode, this fills a blank PartNumber or MfgDate in hdd_info before
			// the header reads them. The returned index is not used.
			GetLoginData (ref hdd_info, ref barCode);

			/// <summary> META Code 00:PASS / 01:Failed / 02:Not Tested </summary>
			const byte ErrStdL2 = 2;
			// Fills stResult.ErrMessage by reference from the error code under the L2 standard.
			hddtests.GetErrMessage ((byte)stResult.ErrCode, ErrStdL2, ref stResult.ErrMessage );

			/// <summary> True:L10  False:L2  </summary>
			const byte ErrStdL10 = 1;
			hddtests.GetLevel10FAMessage (stResult.ErrCodeL10_main, ErrStdL10 ,ref stResult.ErrCodeL10_Message);
			
			
			StringBuilder strLog = new StringBuilder ();

			// The header carries the drive, barcode and user data, the current time and the L10
			// main code, followed by the L10 result message.
			strLog.Append (LogFile.Header (iPortNum, ref hdd_info, ref barCode, ref m_userInfo, DateTime.Now, (int)Form1.SecurityLevel, stResult.ErrCodeL10_main));
			strLog.Append (LogFile.BarDNRResult (stResult.ErrCodeL10_Message));
			// Level 5 and above gets the full error log; lower levels get the standard one.
			if (Form1.SecurityLevel >= 5)
			{
				strLog.Append (hddtests.GetErrorLog());
			}
			else
			{
				strLog.Append (hddtests.GetStdErrorLog());
			}
			// Step条件情報
			string str;

			str = "";
			// The title line is aligned to 85 characters by PartialString.Align so it sits between
			// the two border lines.
			str = "Test Mode : " + ListTestCondition[iPortIndex][0].ItemNameForDisplay + " (Port No." +
				iPortNum.ToString("") + ")";
			str = PartialString.Align(str, (byte)85);

			strLog.Append ("    +-------------------------------------------------------------------------------------+\r\n");
			strLog.Append ("    |" + str + "|\r\n");
			strLog.Append ("    +-------------------------------------------------------------------------------------+\r\n");
			// Only at level 5 and above, matching SaveTextLogStepInfo, which writes step entries
			// only at those levels.
			if (Form1.SecurityLevel >= 5)
			{
				strLog.Append (" ==============================================================================================\r\n");
			}

			// Unlike SaveTextLogStepInfo there is no try/catch here, so a save failure propagates
			// to the caller, and the binary drive-info block is not written.
			LogFile.SaveLog (ref port_sts.SaveFilePath, ref strLog);

			// Save binary format files
			SaveBinaryLogHddinfo (iPortNum, ref hdd_info);

		}//SaveTextLogHeader


		private void SaveSystemInfoDAT()
		{
			StringBuilder strLog = new StringBuilder ();


		}





		/// <summary>
		/// バイナリファイルのバーコードブロック保存
		/// </summary>
		/// <param name="iPortNum">[in]ポート番号 </param>
		/// <param name="hddInfo">[in]ドライブ情報</param>
		private void SaveBinaryLogBarcode (int iPortNum, ref HDDInfoStruct hddInfo)
		{
			/// バージョン情報
			const uint Ver050 = 5;

			BinaryLogFile	logFile = new BinaryLogFile ();
			// Every block writer follows the same pattern. It records the start position, writes
			// the header with size 0, writes the fields, then rewrites the header with end minus
			// start. For example, a start of 1000 and an end of 1620 records 620.
			FileStream	fs = (FileStream)logFile.Open (hddInfo, iPortNum, true);

			long save_StartPos = fs.Position;	// Getting the first file point
			long save_blockSize = 0;		// ブロックの大きさ
			//-----------  Header  ---------- 
			BarcodeContsClass barCode=new BarcodeContsClass (); 
			int idx = 0;

			// Fills barCode from the stored data or from drive and user defaults. The fields below
			// read slots up to 34.
			GetLoginData (ref hddInfo, ref barCode);

			if (idx != -1)
			{
				logFile.SaveLogHeader((UInt32)save_blockSize, (uint)OriginaterCode.BarCode, Ver050, (UInt32)save_blockSize, fs);

				// Each field has a fixed width, so the order and widths here define the block
				// layout. Inserting or resizing a field shifts every later one.
				logFile.WriteStrToChars (barCode[26].ToString(),		  8, fs);
				logFile.WriteStrToChars (barCode[31].ToString(),		  8, fs);
				logFile.WriteStrToChars (barCode[3].ToString(),		 30, fs);	// Model name
				logFile.WriteStrToChars (barCode[27].ToString(),		 20, fs);	// NM00 Serial number
				logFile.WriteStrToChars (barCode[2].ToString(),		 30, fs);	// NM01 Vendor
				logFile.WriteStrToChars (barCode[29].ToString(),		  7, fs);	// NM01 Part number
				logFile.WriteStrToChars (barCode[28].ToString(),		 20, fs);	// BAR02 P/N
				logFile.WriteStrToChars (barCode[25].ToString(),		 20, fs);	// BAR04 E/C# (EC Level)
				logFile.WriteStrToChars (barCode[22].ToString(),		  8, fs);	// BAR02 used date
				logFile.WriteStrToChars (barCode[19].ToString(),		 70, fs);	// バーコードです
				logFile.WriteStrToChars (barCode[21].ToString(),		  3, fs);	// BAR01 Vendor-ID
				logFile.WriteStrToChars (barCode[20].ToString(),		  8, fs);	// BAR01 order date or buy date
				logFile.WriteStrToChars (barCode[12].ToString(),		 70, fs);	// BAR01 Part number
				logFile.WriteStrToChars (barCode[30].ToString(),		 10, fs);	// Production date

				logFile.WriteStrToChars (barCode[23].ToString(),		 20, fs);	// Sorce line
				logFile.WriteStrToChars (barCode[18].ToString(),		 20, fs);	// Failed at
				// Composite alignment left-pads to at least 20 characters but never cuts a longer
				// string. For example, "AB" is written as "AB" plus 18 spaces.
				logFile.WriteStr (string.Format ("{0,-20:0}",barCode[4].ToString()), fs);	// Checker P#

				logFile.WriteStrToChars (barCode[5].ToString(),		 20, fs);	// Checker Serial
				logFile.WriteStrToChars (barCode[6].ToString(),		 20, fs);	// Checker time
				logFile.WriteStrToChars (barCode[24].ToString(),		 30, fs);	// NM01 Capacity
				// Same padding as above, with a minimum of 120 characters and no truncation.
				logFile.WriteStr (string.Format ("{0,-120:0}",barCode[7].ToString()), fs);	// NM01 Dtive type

				logFile.WriteStrToChars (barCode[10].ToString(),		 10, fs);	// EC-Level to Base test
				logFile.WriteStrToChars (barCode[11].ToString(),		  2, fs);	// Select value
				logFile.WriteStrToChars (barCode[14].ToString(),		 20, fs);	// Customer Name
				logFile.WriteStrToChars (barCode[15].ToString(),		 20, fs);	// Customer Location
				logFile.WriteStrToChars (barCode[16].ToString(),		 30, fs);	// Country of Customer
				logFile.WriteStrToChars (barCode[17].ToString(),		 20, fs);	// City of Customer Location
				logFile.WriteStrToChars (barCode[32].ToString(),		 30, fs);	// PC-ID

				// Written as empty fields of 30 and 40 characters so the following fields keep
				// their positions.
				string strTestPC_IP = "";	// machine ip information (empty)
				string strTestPC_MAC = "";	// machine mac information (empty)

				logFile.WriteStrToChars (strTestPC_IP,30, fs);
				logFile.WriteStrToChars (strTestPC_MAC,40, fs);
				logFile.WriteStrToChars (barCode[8].ToString(),		 30, fs);	// Test PC name

				logFile.WriteStrToChars (barCode[34].ToString (),			 30, fs);	// Version info.

				//-----------  Uodate Header  ----------
				save_blockSize = fs.Position - save_StartPos;	// Getting block size
				// Rewrites the header written at the start with the measured size. The block code
				// and version must match that first call.
				logFile.SaveLogHeaderUpDate((UInt32)save_blockSize, (uint)OriginaterCode.BarCode, Ver050, (UInt32)save_blockSize, fs);
			}
			fs.Close();
			return;
		}//SaveBinaryLogBarcode




		/// <summary>
		/// バイナリファイルのドライブ情報保存
		/// </summary>
		/// <param name="iPortNum">[in]ポート番号 </param>
		/// <param name="hddInfo">[in]ドライブ情報</param>
		private void SaveBinaryLogHddinfo (int iPortNum, ref HDDInfoStruct hddInfo)
		{
			/// バージョン情報と大きさ
			const uint Ver120 = 23;

			BinaryLogFile	logFile = new BinaryLogFile ();
			// Same open, header, fields and header-update pattern, with block code Hddinfo_Data
			// and version constant 23.
			FileStream	fs = (FileStream)logFile.Open (hddInfo, iPortNum, true);

			long save_StartPos = fs.Position;	// Getting the first file point
			long save_blockSize =0;		// ブロックの大きさ

			//-----------  HDD-info  ----------
			logFile.SaveLogHeader((UInt32)save_blockSize, (uint)OriginaterCode.Hddinfo_Data, Ver120, (UInt32)save_blockSize, fs);

			// Enum and int fields are narrowed to byte or ushort by these casts, so only their low
			// bits are stored.
			logFile.WriteByte((byte)hddInfo.ProductType, fs);
			logFile.WriteStrToChars(hddInfo.ModelName, 40, fs);
			logFile.WriteUInt16((ushort)hddInfo.ModelType, fs);
			logFile.WriteByte(hddInfo.FirmwareGeneration, fs);
			logFile.WriteUInt16((ushort)hddInfo.iDataAreaFomat, fs);
			logFile.WriteStrToChars(hddInfo.SerialNo, 20, fs);
			logFile.WriteStrToChars(hddInfo.PartNumber, 10, fs);
			logFile.WriteStrToChars(hddInfo.MfgDate, 20, fs);
			logFile.WriteStrToChars(hddInfo.FWRev, 10, fs);
			logFile.WriteByte(hddInfo.SMARTSupport, fs);
			logFile.WriteByte(hddInfo.SecurityLockedFlag, fs);

			// MaxLBA and PowerOnHours are stored as 64-bit values.
			logFile.WriteUInt64(hddInfo.MaxLBA, fs);
			logFile.WriteUInt64(hddInfo.PowerOnHours, fs);
			logFile.WriteUInt16(hddInfo.PowerOnSec, fs);
			logFile.WriteStrToChars(hddInfo.Capacity, 15, fs);
			logFile.WriteUInt32(hddInfo.BlockLen, fs);
			logFile.WriteUInt16(hddInfo.PORError, fs);
			logFile.WriteUInt32(hddInfo.PORLba, fs);
			logFile.WriteUInt16((ushort)hddInfo.Category , fs);
			logFile.WriteBool(hddInfo.blDisableDataReg, fs);
			logFile.WriteBool(hddInfo.Over48BitLBAFlag, fs);
			logFile.WriteByte(hddInfo.SMARTMode, fs);
			logFile.WriteBool(hddInfo.blLookahead, fs);
			logFile.WriteBool(hddInfo.blWriteCache, fs);
			logFile.WriteBool(hddInfo.blErrorLogging, fs);
			logFile.WriteBool(hddInfo.blAutoReassign, fs);
			logFile.WriteStrToChars(hddInfo.MfgDate_Serial, 6, fs);
			logFile.WriteStrToChars(hddInfo.TrueFWRev, 8, fs);
			logFile.WriteBool(hddInfo.blReadLongExt, fs);

			logFile.WriteByte(hddInfo.bDisableErrLog, fs);
			logFile.WriteStrToChars(hddInfo.striVDR, 4, fs);
			logFile.WriteByte(hddInfo.bSecurebit, fs);
			logFile.WriteByte(hddInfo.bSATASpeed, fs);
			logFile.WriteStrToChars(hddInfo.CustomerSN, 22, fs);

			logFile.WriteUInt32 (hddInfo.uiMASequenceNumber , fs);
			// Each byte array is prefixed with its UInt32 length so a reader can find where it
			// ends. For example, a 16-byte host ID is stored as 4 bytes holding 16, then the 16
			// bytes. Both arrays must be non-null because Length is read.
			logFile.WriteUInt32 ((uint)hddInfo.bMAHostID.Length, fs);
			logFile.WriteBuffer (hddInfo.bMAHostID, fs);
			logFile.WriteUInt32 ((uint)hddInfo.bMASeKey.Length, fs);
			logFile.WriteBuffer (hddInfo.bMASeKey, fs);

			//-----------  Uodate Header  ----------
			save_blockSize = fs.Position - save_StartPos;	// Getting block size
			// Header rewritten with this block's measured size.
			logFile.SaveLogHeaderUpDate((UInt32)save_blockSize, (uint)OriginaterCode.Hddinfo_Data, Ver120, (UInt32)save_blockSize, fs);
			fs.Close();
			return;
		}//SaveBinaryLogHddinfo


		// バイナリファイルのIssueComList保存()
		/// <summary>
		/// バイナリファイルのIssueComList保存
		/// </summary>
		/// <param name="iPortNum">[in]ポート番号 </param>
		/// <param name="hddInfo">[in]ドライブ情報</param>
		private void SaveBinaryLogIssueComList (int iPortNum, ref HDDInfoStruct hddInfo)
		{
			/// バージョン情報と大きさ
			const uint Ver_010 = 10;

			int cnt;

			// Port numbers start at 1 and m_IssueComList starts at 0, so port 1 uses entry 0.
			int port_cnt = iPortNum -1;							// 0 start count

			BinaryLogFile	logFile = new BinaryLogFile ();
			FileStream	fs = (FileStream)logFile.Open (hddInfo, iPortNum, true);

			long save_StartPos = fs.Position;	// Getting the first file point
			long save_blockSize = 0;			// ブロックの大きさ

			//-----------  IssueaComList  ----------
			logFile.SaveLogHeader ((UInt32)save_blockSize, (uint)OriginaterCode.CommandList, Ver_010, (UInt32)save_blockSize, fs);

			// The command count comes first, then each entry as a two-dimensional byte array. Each
			// entry must be a byte[,] or the cast throws InvalidCastException.
			logFile.WriteUInt32 ((UInt32)m_IssueComList[port_cnt].alCommandList.Count, fs);

			byte[ , ] bufArray;
			for (cnt=0 ; cnt < m_IssueComList[port_cnt].alCommandList.Count ; cnt++)
			{
				bufArray = (byte[ , ])m_IssueComList [port_cnt].alCommandList[cnt];
				logFile.WriteByteOfTwoDimensions (bufArray ,  fs);
			}

			//-----------  Uodate Header  ----------
			save_blockSize = fs.Position - save_StartPos;	// Getting block size
			logFile.SaveLogHeaderUpDate((UInt32)save_blockSize, (uint)OriginaterCode.CommandList, Ver_010, (UInt32)save_blockSize, fs);
			fs.Close();

			// Cleared only after the file is closed, so the next call writes only commands added
			// since. If a write throws, the list keeps its entries.
			m_IssueComList[port_cnt].alCommandList.Clear ();

			return;
		}//SaveBinaryLogIssueComList


		/// <summary>
		/// 結果保存用バイナリファイルのクリア
		/// </summary>
		/// <param name="iPortNum">[in]ポート番号 </param>
		/// <param name="hddInfo">[in]ドライブ情報</param>
		private void SaveBinaryLogClear (int iPortNum, ref HDDInfoStruct hddInfo)
		{
			BinaryLogFile	logFile = new BinaryLogFile ();
			// Opened with the flag false instead of true, then closed at once without writing.
			FileStream	fs = (FileStream)logFile.Open (hddInfo, iPortNum, false);
			fs.Close();
		}

		/// <summary>
		/// Headerを保存する
		/// </summary>
		/// <param name="iPortNum">[in]ポート番号 </param>
		/// <param name="hddInfo">[in]ドライブ情報</param>
		private void SaveBinaryLogHeader (int iPortNum, ref HDDInfoStruct hddInfo)
		{
			/// バージョン情報と大きさ
			const uint Ver100 = 3;

			// Zero-based index into ListTestCondition for this port.
			int port_cnt = iPortNum -1;	// 0 start

			BinaryLogFile	logFile = new BinaryLogFile ();
			FileStream	fs = (FileStream)logFile.Open (hddInfo, iPortNum, true);

			long save_StartPos = fs.Position;	// Getting the first file point
			long save_blockSize = 0;		// ブロックの大きさ
			long save_LogSize = 16;

			logFile.SaveLogHeader((UInt32)save_blockSize, (uint)OriginaterCode.Header, Ver100, (UInt32)save_blockSize, fs);
			logFile.WriteDateTime (DateTime.Now, fs);
			// The port number is stored in one byte.
			logFile.WriteByte ((byte)iPortNum, fs);
			logFile.WriteByte (Form1.bMode, fs);

			logFile.WriteStrToChars (ListTestCondition[port_cnt][0].ItemNameForDisplay, 15, fs);

			// Script file name
			if (textTestFile.Text != null)
			{
				// Overwrites the shared ScriptFileName field with just the file-name part of the
				// text box.
				ScriptFileName = Path.GetFileName(textTestFile.Text);
			}
			logFile.WriteStrToChars (ScriptFileName, 20, fs);

			// Two decimals, written into 7 characters; for example, a ProgramREV of 1.5 becomes
			// "1.50".
			string sVer = (Form1.ProgramREV).ToString("0.00");
			logFile.WriteStrToChars (sVer, 7, fs);
			logFile.WriteBytes (0, 2, fs);
			logFile.WriteByte (0, fs);
			logFile.WriteStrToChars (System.Environment.UserName, 30, fs);
			// An empty 30-character field keeps the fields after it in place.
			logFile.WriteStrToChars ("", 30, fs);
			logFile.WriteStrToChars (System.Environment.MachineName, 30, fs);
			logFile.WriteStrToChars (m_userInfo.VelviBex_Edition, 1, fs);
			logFile.WriteStrToChars (m_userInfo.VelviBex_Build, 2, fs);
			logFile.WriteStrToChars (m_userInfo.HiUtil_Ver, 10, fs);
			logFile.WriteStrToChars (m_userInfo.VelviBex_UserName, 40, fs);

			logFile.WriteStrToChars (m_userInfo.Customer_Name, 20, fs);
			logFile.WriteStrToChars (m_userInfo.Location, 20, fs);
			logFile.WriteStrToChars (m_userInfo.Country, 20, fs);
			logFile.WriteStrToChars (m_userInfo.City, 20, fs);
			logFile.WriteStrToChars (m_userInfo.Failedat, 20, fs);
			logFile.WriteStrToChars (m_userInfo.Tester_Name, 20, fs);

			// Measured length of this block; it is passed as the fourth header value and equals
			// the block size.
			save_LogSize = fs.Position - save_StartPos;

			//-----------  Uodate Header  ----------
			save_blockSize = fs.Position - save_StartPos;	// Getting block size
			logFile.SaveLogHeaderUpDate((UInt32)save_blockSize, (uint)OriginaterCode.Header, Ver100, (UInt32)save_LogSize, fs);
			fs.Close();
			return;
		}//SaveBinaryLogHeader



		/// <summary>
		/// 総合結果をバイナリファイルに保存
		/// </summary>
		/// <param name="iPortNum">[in]ポート番号 </param>
		/// <param name="rslt">[ref]総合結果</param>
		/// <param name="hddInfo">[in]ドライブ情報</param>
		private void SaveBinaryLogTotalResult (int iPortNum, ref ResultStruct rslt, HDDInfoStruct hddInfo)
		{
			/// <summary> Save Version & Save Block size</summary>
			const uint Ver040 = 8;

			// Zero-based index into ListTestCondition for this port.
			int port_cnt = iPortNum - 1;	// 0 start

			BinaryLogFile	logFile = new BinaryLogFile ();
			FileStream	fs = (FileStream)logFile.Open (hddInfo, iPortNum, true);

			long save_StartPos = fs.Position;	// Getting the first file point
			long save_blockSize = 0;		// ブロックの大きさ
			long save_LogSize = 16;

			// Block code TotalResult with version constant 8; the same values are used in the
			// header update.
			logFile.SaveLogHeader((UInt32)save_blockSize, (uint)OriginaterCode.TotalResult, Ver040, (UInt32)save_blockSize, fs);
			logFile.WriteByte((byte)rslt.ErrCode, fs);
			logFile.WriteUInt32((UInt32)rslt.ErrCodeL10_main, fs);
			logFile.WriteStrToChars(rslt.ErrCodeL10_sub, 10, fs);
			logFile.WriteStrToChars(rslt.ErrCodeL10_Message, 42, fs);
			logFile.WriteStrToChars(rslt.ErrMessage, 42, fs);
			logFile.WriteStrToChars(rslt.AttributeMessage, 42, fs);
			logFile.WriteStrToChars(rslt.CategoryMessage, 42, fs);
			logFile.WriteDateTime(rslt.TestStartTime, fs);
			logFile.WriteDateTime(rslt.TestEndTime, fs);

			logFile.WriteByte((byte)iPortNum, fs);
			logFile.WriteByte (Form1.bMode, fs);
			logFile.WriteStrToChars (ListTestCondition[port_cnt][0].ItemNameForDisplay, 50, fs);

			// Script file name
			if (textTestFile.Text != null)
			{
				// Also updates ScriptFileName, but this block stores it in 50 characters where the
				// header block uses 20.
				ScriptFileName = Path.GetFileName(textTestFile.Text);
			}
			logFile.WriteStrToChars (ScriptFileName, 50, fs);	

			logFile.WriteStrToChars(rslt.ErrCodeOption , 5, fs);

			// ErrorCodeList.Count入れなきゃまずい。
			logFile.WriteUInt32 ((UInt32)rslt.ErrCodeList.Count, fs);

			// Each error code follows the count as a UInt16. For example, three codes take a
			// 4-byte count plus 6 bytes.
			for (int cnt = 0 ; cnt < rslt.ErrCodeList.Count ; cnt++)
			{
				logFile.WriteUInt16 ((UInt16)rslt.ErrCodeList[cnt], fs);
			}
			logFile.WriteUInt16((UInt16)rslt.ErrorStepCode, fs);

			logFile.WriteStrToChars(ListTestCondition[port_cnt][0].ItemName , 50, fs);
			logFile.WriteStrToChars(rslt.ErrCodeL10_Std, 10, fs);
			logFile.WriteStrToChars(rslt.ErrCodeL10_Std_Msg, 50, fs);

			logFile.WriteStrToChars(rslt.OptionErrStepName, 100, fs);

			//-----------  Uodate Header  ----------
			save_LogSize = fs.Position - save_StartPos;
			save_blockSize = fs.Position - save_StartPos;	// Getting block size
			// The block size and log size are measured from the same positions, so the header gets
			// the same value twice.
			logFile.SaveLogHeaderUpDate((UInt32)save_blockSize, (uint)OriginaterCode.TotalResult, Ver040, (UInt32)save_LogSize, fs);
			fs.Close();
			return;
		}//SaveBinaryLogTotalResult


		//----------------//
		// ログファイルの圧縮  //
		//----------------//
		/// <summary>
		/// Log を GZip で zip するメソッド。
		/// </summary>
		/// <param name="hdd_info">　[in] ドライブ情報</param>
		/// <param name="iPortNum">  [in] ポート番号  </param>
		private void BainaryToGZ(HDDInfoStruct hdd_info, int iPortNum)
		{
			// フォルダの存在チェック
			LogFile logFile = new LogFile ();
			string directory;
			// The log folder comes from the drive info and is created if it is missing.
			directory = logFile.GetLogFolderName (hdd_info);
			LogFile.CheckAndCreateDirectory (directory);

			//ZIP an original log file
			string fileName = directory + "\\port" + iPortNum. ToString() + ".blb";
			// The port's uncompressed binary log is port<N>.blb. If it is missing, a message is
			// shown and nothing is compressed or renamed.
			if (!File.Exists (fileName))
			{
				MessageBox.Show ("ZipFile Not Found!\r\n" + fileName);
				return;
			}

			string zippedFileName = directory + "\\port" + iPortNum . ToString();
			GZLibClass gzlibClass = new GZLibClass ();
			// Compressed output goes to port<N> with no extension, and a nonzero return means
			// failure.
			if (gzlibClass.ZipFile (fileName , zippedFileName) != 0)
			{
				// On failure a timestamped line with the serial number is added to port<N>.err.
				// The file is created if absent and appended to otherwise, and then the
				// uncompressed .blb is deleted.
				string errFileName = zippedFileName + ".err";
				StreamWriter errFile;
				if (File.Exists (errFileName) == false)
				{
					errFile = new StreamWriter (errFileName, false, Encoding.Default);
					errFile.WriteLine ("File Encode Error! = " + hdd_info.SerialNo + "     / Date : " + 
						string.Format ("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now));
				}
				else
				{
					errFile = new StreamWriter (errFileName, true, Encoding.Default);
					errFile.WriteLine ("File Encode Error! = " + hdd_info.SerialNo + "     / Date : " + 
						string.Format ("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now));
				}
				errFile.Close ();
				if (File.Exists (fileName) == true)
				{
					File.Delete (fileName);
				}
				return;
			}

			// On success the uncompressed source is removed, leaving only the compressed port<N>.
			File.Delete (fileName);

			// Change file name
			string mgFileName = logFile.GetLogFileName (hdd_info, iPortNum);
			fileName = directory + "\\" + mgFileName + ".blb";

			string mgFileName2;
			// If the target name is taken, suffixes -001, -002 and so on are tried below TEST_END.
			// For example, if X.blb and X-001.blb exist, the result is X-002.blb.
			if (File.Exists (fileName)==true )
			{
				mgFileName2 = mgFileName;
				for (int i=1 ; i<TEST_END; i++)
				{
					mgFileName2 = mgFileName + "-" + i.ToString("000");
					fileName = directory + "\\" + mgFileName2 + ".blb";
					if( File.Exists (fileName)==false ) break;
				}
				mgFileName = mgFileName2;
			}
			mgFileName = mgFileName + ".blb";
	
			// Changes the process's current directory so the relative name port<N> resolves inside
			// the log folder. The change remains after this method returns.
			Directory.SetCurrentDirectory (directory);
			System.IO.FileInfo fi;
			string fname="port"+iPortNum.ToString ();
			fi=new System.IO.FileInfo(fname);
			// Renames the compressed file to its final .blb name; FileInfo.MoveTo throws if that
			// name already exists.
			fi.MoveTo (mgFileName);


		}//BainaryToGZ





		//--------------------//
		// マルチポート処理     //
		//--------------------//
		/// <summary>
		/// テスト条件の "END" の直前の Step 番号を返す。
		/// </summary>
		private int CheckTestItemNo (int ip1)
		{
			// Scans from index 1 for an item named "END", ignoring case, and returns the index
			// just before it. For example, entries A, B, END give 1.
			int iTestItemNo=1; 
			while (iTestItemNo <= ListTestCondition[ip1].Length)
			{
				if (ListTestCondition[ip1][iTestItemNo].ItemName.ToUpper()=="END")
				{
					break;
				}
				iTestItemNo++;
			}
			// 最終行を上書きしないように-1を付加
			return (iTestItemNo-1);		// 0 start
		}


		//-------------------//
		// 表示内容片付け     //
		//-------------------//
		/// <summary>
		/// 表示用テーブルをモデル名とシリアルナンバーとステータスで更新する
		/// </summary>
		/// <param name="flxPort">[ref] 表示用テーブル  </param>
		/// <param name="iPort">[in] ポート番号  </param>
		/// <param name="itemNo">  [in] Step番号  </param>
		private void DispFlexGrid (ref AxMSFlexGridLib.AxMSFlexGrid flxPort, int iPort, int itemNo)
		{
			// The row index is the port; column 7 gets the step number and column 0 gets "STOP".
			flxPort.set_TextMatrix (iPort, 7, "Step:" + itemNo.ToString());

			flxPort.set_TextMatrix (iPort, 0, "STOP");

			// Both the grid row and the progress label are shown black on aqua.
			SetGridRowColor (ref flxPort, iPort, Color.Black, Color.Aqua);	// テストの中断
			SetProgressLabelColor (iPort, Color.Black, Color.Aqua);			// テスト中止
			return;
		}


		//------------------------//
		// Test Condition File Load     //
		//------------------------//
		/// <summary>
		/// Test条件設定のロードボタンを押した加の処理
		/// </summary>
		private void butSetTestCond_Click(object sender, System.EventArgs e)
		{

			string Testfile="";
			string msg="";
			Stream myStream;

			//OpenFileDialogクラスのインスタンスを作成
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			
			//はじめに表示されるフォルダを指定する
			//指定しない（空の文字列）の時は、現在のディレクトリが表示される
			openFileDialog1.InitialDirectory = Form1.FileFolderNames.TestScriptFolder;

			//[ファイルの種類]に表示される選択肢を指定する
			//指定しないとすべてのファイルが表示される
			openFileDialog1.Filter =
				"All files (*.*)|*.*|Text files (*.txt)|*.txt|Script files (*.sct)|*.sct";
			//[ファイルの種類]ではじめに
			//「Script files」が選択されているようにする
			openFileDialog1.FilterIndex = 3;

			//ダイアログ・ボックスを閉じる前に現在のディレクトリを復元するようにする
			openFileDialog1.RestoreDirectory = true;
			
			//ダイアログを表示する
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				//OKボタンがクリックされたとき
				//選択されたファイル名を表示する
				if ((myStream = openFileDialog1.OpenFile()) != null)
				{
					// The stream is only opened and closed; afterwards only the file's path is
					// used.
					myStream.Close();
				}
				Testfile = openFileDialog1.FileName;
				System.IO.FileInfo ts=new System.IO.FileInfo (Testfile);
				// The text box keeps only the file name. ScriptFilePath gets the full path, and
				// the binary log writers take the script name from this box.
				this.textTestFile.Text = ts.Name;
				openFileDialog1.Dispose();
			}
			else
			{
				openFileDialog1.Dispose();
				return;
			}

			if (File.Exists (Testfile))
			{
				// Any path containing ".SCT" after its first character takes the serialized route,
				// including for example "a.sct.txt".
				if ( Testfile.ToUpper().IndexOf(".SCT") >0 )
				{
					FileWriteRead fileObj = new FileWriteRead ();
					if (File.Exists(Testfile))
					{
					try
					{
						// If deserialization or the cast fails, the exception is swallowed. The
						// conditions stay unchanged, msg stays empty and an empty message box
						// appears.
						TestConditionStruct[] tmpTestCondition = (TestConditionStruct[])fileObj.FileLoad (Testfile);
						// item_num counts the entries up to and including "END". For example,
						// "END" at index 4 gives 5 entries, and with no "END" each port gets an
						// empty array.
						int item_num = 0;
						for (int i=0 ;i<tmpTestCondition.Length; i++)
						{
							if (tmpTestCondition[i].ItemName == "END") 
							{
								item_num = i + 1;
								break;
							}
						}
						for (int cnt = 0 ; cnt < 10 ; cnt++)
						{
							// Ten ATA port slots are checked; ports whose pSts is 5, 6 or 9 keep
							// their current conditions.
							if(this.m_ATAPort_sts[cnt].pSts != 5 && 
								this.m_ATAPort_sts[cnt].pSts != 9 &&
								this.m_ATAPort_sts[cnt].pSts != 6)
							{
							ListTestCondition[cnt] = new NorteVex.Common.TestConditionStruct[item_num];
							// Copies the loaded entries up to and including "END", filling
							// every slot of the new array.
							for (int i=0 ; i<item_num ; i++)
							{
								ListTestCondition[cnt][i] = new TestConditionStruct ();
								ListTestCondition[cnt][i].MemberOverride (tmpTestCondition[i]);
							}
							}
						}
						msg = "Test condition Load done.";
						bMode = (byte)BootStatus.TEST;
						ScriptFilePath = Testfile;
						StatusBarTestModeDisp ();
						// The folder is stored both in memory and in the ini file, so the next
						// dialog opens there.
						Form1.FileFolderNames.TestScriptFolder = Path.GetDirectoryName(Testfile);
						IniFile inifileobj = new IniFile ();
						inifileobj.WriteIniFileWithAPI("Folder", "Test Script Folder", 
							Path.GetDirectoryName(Testfile));
					}
					catch (System.Runtime.Serialization.SerializationException )
					{
					}
					catch (System.InvalidCastException )
					{
					}
					}
					else
					{
						msg = "Loadf fail. \r\n(" + Testfile + ")";
					}

				}
				else
				{
					string errString;
			
					// 戻り値 : -1 -> 正常終了
					// 戻り値 : それ以外はエラーの IEM No.
					int idx = SetTestCondition (Testfile, out errString);

					if (idx == -1)
					{
						msg = "Test condition Load done.";
						bMode = (byte)BootStatus.TEST;
						ScriptFilePath = Testfile;
						StatusBarTestModeDisp ();
					}
					else
					{
						msg = "Syntax Error : " + errString + " (Item No:" + (idx+1) + ").";
					}
				}
			}
			else 
			{
				msg = "Not found Test Condition File.";
				msg = msg + "\r\n" + Testfile;
			}
			MessageBox.Show (msg);
			
			// Both grids are refreshed after any load attempt; only a cancelled dialog returns
			// earlier.
			SetTestCondGrid (ref flexATAPortInfo, m_ATAPort_sts, 1);
			SetTestCondGrid (ref flexSCSIPortInfo, m_SCSIPort_sts, 2);

		}//butSetTestCond_Click



		//--------------------//
		// Test Condition File Generate     //
		//--------------------//
		/// <summary>
		/// Test条件設定のテスト条件設定作成ボタンを押した加の処理        
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			// スクリプトがロックされているとき
			if (blScriptLocked)
			{
				MessageBox.Show ("Script is lockking. Can't change the script. ");
				return;
			}

			string TestCondFilePath = Application.StartupPath + @"\TestCond.inf";

			// インスタンスへ条件を渡してから起動する
			FileWriteRead fileObj = new FileWriteRead ();
			// The current conditions are serialized to TestCond.inf. After the dialog they are
			// read back from the same file, so edits reach ListTestCondition only through it.
			fileObj.FileSave (TestCondFilePath , ListTestCondition);

			frmSetTestCond frmSetTestCondObj = new frmSetTestCond ();
			// The dialog receives the current conditions, the ATA drive info and the security
			// level, with port number 0.
			frmSetTestCondObj.SetTestConditon (ListTestCondition, m_ATAHdd_info, Form1.SecurityLevel, 0);
			frmSetTestCondObj.portNo =0;

			// キャンセル以外の時のみ再、読み込みを行う
			if (System.Windows.Forms.DialogResult.Cancel != frmSetTestCondObj.ShowDialog())
			{

				try 
				{
					// The ini file is reloaded first so ScriptFilePath, and with it the text box,
					// reflect the edited settings.
					LoadIniFile ();
					this.textTestFile.Text = Path.GetFileName (ScriptFilePath);
					// Must deserialize to a List of condition arrays. On a serialization or cast
					// error the rest of the refresh is skipped without a message.
					ListTestCondition = (System.Collections.Generic.List<TestConditionStruct[]>)fileObj.FileLoad (TestCondFilePath);
				
					SetTestCondGrid (ref flexATAPortInfo, m_ATAPort_sts, 1);
					SetTestCondGrid (ref flexSCSIPortInfo, m_SCSIPort_sts, 2);
				
					StatusBarTestModeDisp ();

					// For each selected drive type, ports with pSts 0 are set to 10 before that
					// grid is redrawn; a type of ALL updates both the ATA and the SCSI ports.
					if (m_iTestDriveType==(int)DriveType.ALL || m_iTestDriveType==(int)DriveType.ATA)
					{
						// ポートが接続状態ならば、「test」
						for (int cnt=0 ; cnt < this.m_ATAPort_sts.Length ; cnt++)
						{
							if (this.m_ATAPort_sts[cnt].pSts == 0) 
							{
								this.m_ATAPort_sts[cnt].pSts = 10;
							}
						}
						UpdatePortInfoGrid(ref flexATAPortInfo , ref m_ATAPortDrives , m_ATAPort_sts);
					}
					if (m_iTestDriveType==(int)DriveType.ALL || m_iTestDriveType==(int)DriveType.SCSI)
					{
						// ポートが接続状態ならば、「test」
						for (int cnt=0 ; cnt < this.m_SCSIPort_sts.Length ; cnt++)
						{
							if (this.m_SCSIPort_sts[cnt].pSts == 0) 
							{
								this.m_SCSIPort_sts[cnt].pSts = 10;
							}
						}
						UpdatePortInfoGrid(ref flexSCSIPortInfo , ref m_SCSIPortDrives , m_SCSIPort_sts);
					}
				}
				catch (System.Runtime.Serialization.SerializationException )
				{
				}
				catch (System.InvalidCastException )
				{
				}

			
			}
		}//button1_Click

	#endregion

	}//Form1 class
}//namespace
