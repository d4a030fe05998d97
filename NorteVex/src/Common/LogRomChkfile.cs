/*
 * Appends one comma-separated line per ROM check to a daily CSV file for each tester in the ROM
 * check log folder. SaveRomCheckLog builds the name from RomChk_, the date as yyyyMMdd and the
 * tester name. It writes the column header line only when that file does not yet exist, then
 * reopens the file in append mode and adds the data line. Both writes use the system's default
 * ANSI encoding.
 */
using System;
using System.IO ;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Text;
using NorteVex.GUI;

namespace NorteVex.Common
{
	/// <summary>
	/// ロムチェックログファイルクラス
	/// </summary>
	public class LogRomChkFile : LogFile
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LogRomChkFile()
		{
			// The folder and the security level are read from Form1's shared settings when the
			// object is created.
			logDir = NorteVex.GUI.Form1.FileFolderNames.RomChkLogFolder;
			SecurityLevel = NorteVex.GUI.Form1.pSecurityLevel;
		}
    
		/// <summary>
		/// カラムヘッダの挿入
		/// </summary>
		/// <param name="sw">StreamWriter型</param>
		private void SaveRomCheckHeder(StreamWriter sw)
		{
			StringBuilder buf = new StringBuilder();
					
			// Fifteen columns, each followed by a comma, so every line ends with a trailing comma;
			// SaveRomCheckLog appends its fields in this same order.
			buf.Append("LABEL_SN,");
			buf.Append("EEPROM_SN,");
			buf.Append("RESULT,");
			buf.Append("PORT_NO,");
            buf.Append("LABEL_PN,");
			buf.Append("RMA_NO,");	
			buf.Append("TEST_DATE,");
			buf.Append("OPERATER,");
			buf.Append("CSTM_NAME,");
			buf.Append("CSTM_FACTRY,");
			buf.Append("CSTM_CITY,");
			buf.Append("CSTM_COUNTRY,");
			buf.Append("FAILED_AT,");
			buf.Append("TESTER_NAME,");
			buf.Append("VELVIBEX_VER,");

			sw.WriteLine(buf.ToString());
			buf.Length = 0;
		}

		/// <summary>
		/// ロムチェックログをCSVに書き込む
		/// </summary>
		public void SaveRomCheckLog(int			
									iPort, 
									ref UserInfoStruct userInfo,
									string			strEEPROMSN,	//EEPROM シリアルNO
									string			strLabeLSN,		//ラベル　シリアルNO
									string			strLabelPN,		//ラベル　パーツNO
									string			strRMANo,		//返却番号	
									string			strResult		//結果
									)
		{
			string readFile;

			CheckAndCreateDirectory(logDir);

			readFile = logDir + @"\" + "RomChk_"
				+ string.Format(@"{0:yyyyMMdd}", DateTime.Now) 
				+ userInfo.Tester_Name
				+ ".csv";


			//ロムチェックログファイルオープン（ファイルが無い場合は新規にファイルを作る。）
			StreamWriter sw;

			// The header is written only when the file is new; an existing file just receives
			// another data line.
			if (File.Exists(readFile) != true)
			{
				using (sw = new StreamWriter(readFile, false, System.Text.Encoding.Default))
				{
					//ログファイルヘッダを付加する
					SaveRomCheckHeder(sw);
					sw.Close();
				}

				System.Windows.Forms.Application.DoEvents();

			}
			
			//追記モードで開く
			using (sw = new StreamWriter(readFile, true, System.Text.Encoding.Default))
			{
				StringBuilder buf = new StringBuilder();

				buf.Append(strLabeLSN + ",");
				buf.Append(strEEPROMSN + ",");
				buf.Append(strResult	+ ",");
				buf.Append(iPort + ",");
				buf.Append(strLabelPN + ",");
				buf.Append(strRMANo + ",");
				// The date column is the current date as yyyyMMdd followed by a literal T.
				buf.Append(string.Format(@"{0:yyyyMMdd}",DateTime.Now) + "T,");
				buf.Append(userInfo.VelviBex_UserName +",");
				buf.Append(userInfo.Customer_Name +",");
				buf.Append(userInfo.Location +",");
				buf.Append(userInfo.City +",");
				buf.Append(userInfo.Country +",");
				buf.Append(userInfo.Failedat +",");
				buf.Append(userInfo.Tester_Name +",");
				// Version, edition and build are joined with no separator into one column.
				buf.Append( userInfo.VelviBex_Ver + userInfo.VelviBex_Edition + userInfo.VelviBex_Build + ",");

				sw.WriteLine(buf.ToString());
				sw.Close();
				buf.Length = 0;
			}

		}
	}
}
