/*
 * Holds the program's shared folder paths and wraps Windows INI file access.
 * FileFoldersStruct.Reset points the script folder at the application startup folder and the four
 * log folders at its log subfolder, and clears the two detail entries. IniFile reads and writes
 * section and entry values through the Win32 GetPrivateProfileString and WritePrivateProfileString
 * calls, always against the one file path fixed at construction.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NorteVex.Common
{
    #region -- public struct FileFoldersStruct --
	public struct FileFoldersStruct
	{
		public string TestScriptFolder;
		public string TextLogFolder;
        public string TextLogFolderDetail;
        public string TextLogFileDetail;


		public string SummaryLogFolder;
		public string DBLogFolder;
		public string RomChkLogFolder;

		public void Reset()
		{
			TestScriptFolder = Application.StartupPath;
			TextLogFolder = Application.StartupPath + @"\log";
			SummaryLogFolder = Application.StartupPath + @"\log";
			DBLogFolder = Application.StartupPath + @"\log";
			RomChkLogFolder = Application.StartupPath + @"\log";
            TextLogFolderDetail = "";
            TextLogFileDetail = "";

        }
	}
    #endregion

    #region -- IniFile --

    public class IniFile
 	{
 		 /// <summary>
 		 /// API関数のimport
 		 /// </summary>
 		/// <param name="lpApplicationName">[section]名</param>
 		/// <param name="lpEntryName">=[name]</param>
 		/// <param name="lpEntryString">[name]に格納する[string]</param>
 		/// <param name="lpFileName">xxx.iniファイルパス</param>
 		 [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
 		private static extern uint WritePrivateProfileString(
 			string lpApplicationName,
 			string lpEntryName,
 			string lpEntryString,
 			string lpFileName);
 
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
    	private static extern UInt32 GetPrivateProfileString(
        string lpApplicationName, string lpEntryName,
        string lpDefault, System.Text.StringBuilder lpReturnedString,
        uint nSize, string lpFileName);
 
        #region IniFile メソッド
 		//コンストラクタ
 		public IniFile()
 		{
 			// Without a path argument, the file is VelviBex.ini in the application startup folder.
 			filename = Application.StartupPath + "\\VelviBex.ini";
 		}
 		
 		public IniFile(string iniFilename)
 		{
 			filename = iniFilename;
 		}
 
 		/// <summary>
 		/// API関数をimportして、指定した.iniファイルから、設定値を取得する。
 		/// </summary>
 		/// <param name="section">セクション名</param>
 		/// <param name="entry">エントリー名</param>
 		/// <param name="defaultstring">デフォルト設定値</param>
 		/// <returns>設定値</returns>
 		public string ReadIniFileWithAPI(string section, string entry, string defaultstring)
 		{
 			// The 256-char buffer caps the result, because the API truncates longer values to fit.
 			// When the section or entry is absent, the API copies defaultstring instead.
 			System.Text.StringBuilder sbuilder = new System.Text.StringBuilder(256);
 			GetPrivateProfileString(section, entry,  defaultstring,  sbuilder, (uint)sbuilder.Capacity, filename);
 			return sbuilder.ToString();
 		}
 		
 		/// <summary>
 		/// API関数をimportして、指定した.iniファイルへ、設定値を記入する。
 		/// </summary>
 		/// <param name="section">セクション名</param>
 		/// <param name="entry">エントリー名</param>
 		/// <param name="writeString">記入する設定値</param>
 		public void WriteIniFileWithAPI(string section, string entry, string writeString)
 		{
			// The INI file's folder is created if it is missing, before the value is written.
			string path = System.IO.Path.GetDirectoryName(filename);
			if(!System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);
			}
 			WritePrivateProfileString(section, entry,writeString, filename);
 		}
 
 		#endregion
 
 		#region IniFile 変数
 		/// <summary>
 		/// 読み込む.iniファイル名
 		/// </summary>
 		private string filename;
 		#endregion
 
 	}

    #endregion
}
