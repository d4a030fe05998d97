/*
 * Writes a fixed-width text summary log with one line per tested drive, in a file per day and
 * tester under the summary log folder. SaveSummaryLog opens or creates that file, adding the
 * banner and column titles on creation, then pads each field to the width of its title underline.
 * The iSecurityLevel argument decides whether the customer serial number and customer description
 * columns appear, so the header and the data lines must be written at the same level or the
 * columns will not line up.
 */
#region using ディレクティブ
using System;
using System.IO;
using System.Data.Odbc;
using System.Text;
using NorteVex.GUI;
#endregion

namespace NorteVex.Common
{
	/// <summary>
	/// SummaryLogFile の概要の説明です。
	/// </summary>
	public class LogSummaryFile : LogFile
	{

		public LogSummaryFile()
		{
			// SecurityLevel, stored here, selects the error text in SaveSummaryLog, while the
			// column layout follows the iSecurityLevel argument.
			logDir = NorteVex.GUI.Form1.FileFolderNames.SummaryLogFolder;
			SecurityLevel = NorteVex.GUI.Form1.pSecurityLevel;
		}

		#region public method

		/// <summary>
		/// サマリーログを保存する
		/// </summary>
		/// <param name="hd">ＨＤＤ情報</param>
		/// <param name="rslt">結果情報</param>
		/// <param name="userInfo">ユーザ情報</param>
		/// <param name="iPort">ポート</param>
		public void SaveSummaryLog(HDDInfoStruct[] hd, 
								   ResultStruct rslt, 
								   UserInfoStruct userInfo,
								   int iPort, string CDescript, int iSecurityLevel)
		{
			string readFile;
			StringBuilder buf = new StringBuilder();

			CheckAndCreateDirectory(logDir);
			// The name comes from GetSummaryFile(userInfo); a tester named T1 gives
			// yyyyMMdd_T1.log in logDir.
			readFile = this.GetSummaryFile(userInfo);
			//サマリーログファイルオープン（サマリーログファイルが無い場合は新規にファイルを作る。）
			StreamWriter sw;
			if (File.Exists(readFile) != true)
			{
				sw = new StreamWriter(readFile, false, System.Text.Encoding.Default);
				//ログファイルヘッダを付加する
				SaveSummaryHeder(sw, userInfo, iSecurityLevel);
			}
			else
			{
				sw = new StreamWriter(readFile, true, System.Text.Encoding.Default);
			}

			// Ports are numbered from 1, so port 1 reads hd[0]; a port beyond the array length
			// throws IndexOutOfRangeException.
			int logIndex= iPort - 1;
			// Nothing is written unless both the model name and the error message are set; a drive
			// with an empty serial number still produces an empty line.
			if ((hd[logIndex].ModelName != null) && (rslt.ErrMessage != null))
			{
				if (hd[logIndex].SerialNo != "")
				{
						string strCDescript = CDescript;
						string classification = "";	
						// Error text by level: 5 and above uses Classification, 1 to 4 uses the
						// L10 standard code and message joined by a space, and 0 or below uses
						// Classification again.
						if (SecurityLevel >= 5)
							classification = rslt.Classification.TrimStart();
						else if (SecurityLevel > 0)
							classification = rslt.ErrCodeL10_Std + " " + rslt.ErrCodeL10_Std_Msg.TrimStart();
						else
							classification = rslt.Classification.TrimStart();
					string UiVer = userInfo.VelviBex_Ver + userInfo.VelviBex_Edition + "+" + userInfo.HiUtil_Ver;
					// Padded or cut to exactly 11 characters: an 8-character version gets three
					// trailing spaces, and a 14-character one loses its last three.
					UiVer = UiVer.PadRight(11).Substring(0,11);

					buf.Append(String.Format("{0,-16}",userInfo.Customer_Name));
					buf.Append(" ");
					buf.Append(String.Format("{0,-16}",userInfo.Location));
					buf.Append(" ");
					string strModelName;
					strModelName = hd[logIndex].ModelName;
					if(strModelName.Length > 0)
					{
						if((strModelName.Length >= 7)&&(strModelName.Substring(0, 7) == "Draviria"))
						{
							strModelName = strModelName.Remove(0, 8);
						}
						if((strModelName.Length >= 8) && (strModelName.Substring(0, 8) == "DRAVIRIA "))
						{
							strModelName = strModelName.Remove(0, 8);
						}
						if((strModelName.Length >= 4)&&(strModelName.Substring(0, 4) == "Hita"))
						{
							strModelName = strModelName.Remove(0, 4);
						}

						PartialString partialString = new PartialString();
						strModelName = partialString.ExtendSubString(strModelName, 0, 16);
					}
					
					buf.Append(String.Format("{0,-16}",strModelName));
					buf.Append(" ");
					buf.Append(String.Format("{0,-20}",hd[logIndex].SerialNo));
					buf.Append(" ");
					// The customer serial number column appears only at level 5 and above,
					// matching the wider header.
					if(iSecurityLevel >= 5) 
					{
						buf.Append(String.Format("{0,-29}",hd[logIndex].CustomerSN));
						buf.Append(" ");
					}
					buf.Append(String.Format("{0,-8}",hd[logIndex].FWRev));
					buf.Append(" ");
					buf.Append(String.Format("{0,-7}",hd[logIndex].PartNumber));
					buf.Append(" ");
					buf.Append(String.Format("{0,-19}",hd[logIndex].MfgDate));
					buf.Append(" ");
					buf.Append(String.Format("{0,-11}",UiVer));
					buf.Append(" ");
					// The date comes from ToShortDateString and so follows the current culture's
					// short date pattern. The times are H:M:S without zero padding, e.g. 9:5:3,
					// left-aligned in 10 columns.
					buf.Append(String.Format("{0:MM/dd/yyyy}",rslt.TestStartTime.ToShortDateString()));
					buf.Append(" ");
					buf.Append(String.Format("{0,-10}",rslt.TestStartTime.Hour.ToString("")+":"+ rslt.TestStartTime.Minute.ToString("")+":"+ rslt.TestStartTime.Second.ToString("")));
					buf.Append(" ");
					buf.Append(String.Format("{0,-10}",rslt.TestEndTime.Hour.ToString("")+":"+ rslt.TestEndTime.Minute.ToString("")+":"+ rslt.TestEndTime.Second.ToString("")));
					buf.Append(" ");
					// ユーティリティログの種別によってDispositionを変更する
					if (rslt.TestName == "Firmware Update"
						|| rslt.TestName == "Spin up at POR"
						|| rslt.TestName == "Not spin up at POR"
						|| rslt.TestName == "RI Seq for Draviria Norverix"
						|| rslt.TestName == "Change SATA Speed 1.5 Gbps"
						|| rslt.TestName == "Change SATA Speed 3.0 Gbps"
						|| rslt.TestName == "Change SATA Speed 6.0 Gbps"
						|| rslt.TestName == "Change Quiet Seek Mode"
						|| rslt.TestName == "Change Nomal Seek Mode")
					{
						// The utility test names listed above, compared exactly, get a blank
						// 28-character disposition instead of L1Disposition.
						buf.Append("                            ");
					}
					else
					{
							buf.Append(String.Format("{0,-28}",rslt.L1Disposition));
					}
					buf.Append(" ");
					buf.Append(String.Format("{0,-52}",classification));
					if(iSecurityLevel >= 5) 
					{
						buf.Append(" ");
						buf.Append(String.Format("{0,-32}",strCDescript));
					}
				}
				// WriteLine runs even when buf is empty, as it is for a drive with no serial
				// number.
				sw.WriteLine(buf.ToString());
				buf.Length = 0;
			}
			sw.Close();
		}

		/// <summary>
		/// サマリーログファイル名を生成する。
		/// </summary>
		/// <returns>サマリーログファイル名</returns>
		public string GetSummaryFile()
		{
			// Builds the name without the tester suffix, logDir\yyyyMMdd.log; SaveSummaryLog uses
			// the overload that adds an underscore and the tester name.
			string dateNow, f;
			DateTime d = DateTime.Now;
			dateNow = string.Format(@"{0:yyyyMMdd}", d);
			f = this.logDir + @"\" + dateNow + ".log"; 
			return f;
		}

		#endregion public method

		#region 非publicメソッド
		public string GetSummaryFile(UserInfoStruct userInfo)
		{
			string dateNow, f;
			DateTime d = DateTime.Now;
			dateNow = string.Format(@"{0:yyyyMMdd}", d);
			f = this.logDir + @"\" + dateNow + "_" + userInfo.Tester_Name + ".log"; 
			return f;
		}

		/// <summary>
		/// サマリーログのカラムヘッダを付加する
		/// </summary>
		/// <param name="sw">出力先のストリーム</param>
		private void SaveSummaryHeder(StreamWriter sw, UserInfoStruct userInfo, int iSecurityLevel)
		{
			StringBuilder buf = new StringBuilder();
			DateTime d = System.DateTime.Now;
			string	ye = d.Year.ToString();
			buf.Append("    +----------------------------------------------------------------+\r\n");
			buf.Append("    |   VelviBex - Draviria HDD Diagnostic Test                         |\r\n");
			buf.Append("    |        (C) 2004-" + ye + " Example Disk Company Limited              |\r\n");
			buf.Append("    +----------------------------------------------------------------+\r\n");
			buf.Append("\r\n");
			buf.Append("\r\n");
			buf.Append("    +----------------------------------------------------------------+\r\n");
			buf.Append("    |                   Test Summary Log                             |\r\n");
			buf.Append("    +----------------------------------------------------------------+\r\n");
			buf.Append("\r\n");
			// Two header variants whose dash runs set the field widths used in SaveSummaryLog; the
			// level 5 and above variant adds a customer serial column and a customer description
			// column.
			if(iSecurityLevel < 5) 
			{
				buf.Append("Customer         Location         Model            Serial No            FW Rev.  P/N     MFG Date            VelviBex Ver. Start Date Start Time End Time   Disposition                  Error Description\r\n");
				buf.Append("---------------- ---------------- ---------------- -------------------- -------- ------- ------------------- ----------- ---------- ---------- ---------- ---------------------------- ---------------------------------------------------- ");
			}
			else 
			{
				buf.Append("Customer         Location         Model            Serial No            Customer Serial No            FW Rev.  P/N     MFG Date            VelviBex Ver. Start Date Start Time End Time   Disposition                  Error Description                                    Customer Error Description\r\n");
				buf.Append("---------------- ---------------- ---------------- -------------------- ----------------------------- -------- ------- ------------------- ----------- ---------- ---------- ---------- ---------------------------- ---------------------------------------------------- ------------------------------");
			}
			// The last header line has no CRLF of its own; WriteLine ends it.
			sw.WriteLine(buf.ToString());
		}
		#endregion 非publicメソッド
	}
}
