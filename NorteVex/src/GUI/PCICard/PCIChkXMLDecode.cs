/*
 * Reads card setup records from one XML file into a shared list of 14-slot string arrays and
 * writes them out as fixed-column text tables. LoadPCIChkXMLforATA and LoadPCIChkXMLforServer each
 * clear and refill the same CardInfoList. The Get methods return that list itself, so a list
 * obtained earlier changes on the next load. GetCardInfoLog relies on this order: it loads and
 * prints the ATA records, then reloads the same file for the Server records and prints those.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// PCICardInfoSetup.XMLの情報取得
	/// </summary>
	public sealed class PCIChkXMLDecode
	{
		/// <summary>
		/// These are slot positions inside each record array; both loaders and both log writers
		/// index the arrays with them, and the arrays are sized 14 to hold IDX_DEVICEID.
		/// </summary>
		private const byte IDX_NO = 0;
		private const byte IDX_PORTNO = 1;
		private const byte IDX_DESCRIPTION = 2;
		private const byte IDX_BASE_FROM = 3;
		private const byte IDX_BASE_TO = 4;
		private const byte IDX_DEVC_FROM = 5;
		private const byte IDX_DEVC_TO = 6;
		private const byte IDX_ENABLE = 7;
		private const byte IDX_PORTTYPE = 8;
		private const byte IDX_CARDNUMBER = 9;
		private const byte IDX_SLOT = 10;
		private const byte IDX_MEMIO_BASE = 11;
		private const byte IDX_VENDORID = 12;
		private const byte IDX_DEVICEID = 13;

		// PCICardInfoSetup.XMLファイルパス
		public string XmlPath { get { return sXmlPath; } set { sXmlPath = value; } } 
		private string sXmlPath = "";
		private List<string[]> CardInfoList = new List<string[]>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PCIChkXMLDecode()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="filepath">XMLPath</param>
		public PCIChkXMLDecode(string filepath)
		{
			sXmlPath = filepath;
		}

		/// <summary>
		/// XMLデータファイル（ATA）
		/// </summary>
		public List<string[]> GetCardInfoStructForATA()
		{
			LoadPCIChkXMLforATA();
			return CardInfoList;
		}

		/// <summary>
		/// XMLデータファイル（Server）
		/// </summary>
		public List<string[]> GetCardInfoStructForServer()
		{
			LoadPCIChkXMLforServer();
			return CardInfoList;
		}

		// ATA用PCICardInfoSetup.XMLファイルの読み込み処理
		public void LoadPCIChkXMLforATA()
		{
			string tagstr;
			string[] strArray;

			// A missing file leaves CardInfoList untouched, so the records from the previous load
			// are returned.
			if (File.Exists(sXmlPath))
			{
				using (XmlTextReader reader = new XmlTextReader(sXmlPath))
				{
					reader.XmlResolver = null;
					tagstr = "";
					CardInfoList.Clear();
					strArray = new string[14];

					while(reader.Read())
					{
						//要素（タグ名の取得）の場合
						if (reader.NodeType == XmlNodeType.Element)
						{
							tagstr =reader.Name;

							//セットアップ情報の取得（ボード毎に配列に格納）
							if (tagstr =="ATACardInfo")
							{
								strArray = new string[14];
							}
							else if (tagstr == "Detail")
							{
								// The first Detail element ends this pass, and the second loop
								// below continues from the same reader position.
								break;
							}
						}

						//テキストタグの場合
						//Textノードで値取得
						if( reader.NodeType == XmlNodeType.Text )
						{
							switch (tagstr)
							{
								case "No":
									strArray[IDX_NO] = reader.Value;			//No
									break;
								case "PortNo":
									strArray[IDX_PORTNO] = reader.Value;		//ポート番号
									break;
								case "Description":
									strArray[IDX_DESCRIPTION] = reader.Value;	//備考
									break;
								case "Base_From":
									strArray[IDX_BASE_FROM] = reader.Value;		//I/Oベースアドレス_From
									break;
								case "To":
									strArray[IDX_BASE_TO] = reader.Value;		//I/Oベースアドレス_To
									break;
								case "DevC_From":
									strArray[IDX_DEVC_FROM] = reader.Value;		//I/Oデバイス制御アドレス_From
									break;
								case "DevC_To":
									strArray[IDX_DEVC_TO] = reader.Value;		//I/Oデバイス制御アドレス_To
									break;
								case "Enable":
									strArray[IDX_ENABLE] = reader.Value;		//ポート有効
									break;
								case "PortType":
									strArray[IDX_PORTTYPE] = reader.Value;	//ポートタイプ
									break;
								case "CardNumber":
									strArray[IDX_CARDNUMBER] = reader.Value;	//カード有無（有:1、無:0）
									break;
								case "Slot":
									strArray[IDX_SLOT] = reader.Value;			//Slot
									break;
								case "MemIO_BaseAddr":
									strArray[IDX_MEMIO_BASE] = reader.Value;	//MemoryIO_BaseAddress
									break;
								default:
									break;
							}
						}

						if (reader.NodeType == XmlNodeType.EndElement)
						{
							if (reader.Name == "ATACardInfo")
							{
								// 配列に値を格納
								CardInfoList.Add(strArray);
								tagstr = "";
							}
						}
					}

					// Detail blocks are matched to cards by position: the i-th Detail fills the
					// i-th record's vendor and device IDs, moving on at each closing Detail tag.
					// More Detail blocks than cards make the list index throw.
					int i = 0;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							tagstr = reader.Name;
						}
						if( reader.NodeType == XmlNodeType.Text )
						{
							switch (tagstr)
							{
								case "Vender_ID":
									CardInfoList[i][IDX_VENDORID] = reader.Value;
									break;
								case "Device_ID":
									CardInfoList[i][IDX_DEVICEID] = reader.Value;
									break;
								default:
									break;
							}
						}
						if (reader.NodeType == XmlNodeType.EndElement)
						{
							if (reader.Name == "Detail")
							{
								i ++;	
							}
						}
					}
				}
			}
		}

		// Server用PCICardInfoSetup.XMLファイルの読み込み処理
		public void LoadPCIChkXMLforServer()
		{
			string tagstr;
			string[] strArray;

			if (File.Exists(sXmlPath))
			{
				using (XmlTextReader reader = new XmlTextReader(sXmlPath))
				{
					reader.XmlResolver = null;
					tagstr = "";
					CardInfoList.Clear();
					strArray = new string[14];

					while(reader.Read())
					{
						//要素（タグ名の取得）の場合
						if (reader.NodeType == XmlNodeType.Element)
						{
							tagstr =reader.Name;

							//セットアップ情報の取得（ボード毎に配列に格納）
							if (tagstr =="ServerCardInfo")
							{
								// Server records fill only the number, the HBA number (stored in
								// the PortNo slot), Device_Name (in the description slot) and
								// Enable; the other slots stay null.
								strArray = new string[14];
							}
						}

						//テキストタグの場合
						//Textノードで値取得
						if( reader.NodeType == XmlNodeType.Text )
						{
							switch (tagstr)
							{
								case "No":
									strArray[IDX_NO] = reader.Value;			//No
									break;
								case "HBA_No":
									strArray[IDX_PORTNO] = reader.Value;		//HBA番号
									break;
								case "Device_Name":
									strArray[IDX_DESCRIPTION] = reader.Value;	//備考
									break;
								case "Enable":
									strArray[IDX_ENABLE] = reader.Value;		//HBA有効
									break;
								default:
									break;
							}
						}

						if (reader.NodeType == XmlNodeType.EndElement)
						{
							if (reader.Name == "ServerCardInfo")
							{
								// 配列に値を格納
								CardInfoList.Add(strArray);
								tagstr = "";
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// ログ追記
		/// Server + ATA
		/// </summary>
		/// <param name="strLog">ログ</param>
		public void GetCardInfoLog(ref StringBuilder strLog)
		{
			//XMLData格納
			LoadPCIChkXMLforATA();
			// Ata用情報追記
			GetCardInfoLogForATA(ref strLog);
			//XMLData格納
			LoadPCIChkXMLforServer();
			// Server用情報追記
			GetCardInfoLogForServer(ref strLog);
		}

		/// <summary>
		/// ログ追記
		/// ATA用
		/// </summary>
		/// <param name="strLog"></param>
		public void GetCardInfoLogForATA(ref StringBuilder strLog)
		{
			string tmp_vendorid = "";
			string tmp_deviceid = "";
			string tmpStr = "";
			string tmpStrX = "";

			// ログ編集（新規防止）
			strLog.Append("<PCI Infromation ATA>\r\n");
			strLog.Append("No PortNo  Description                   VendorID DeviceID Slot      Base Address  Dev Ctrl Address MemBase Address  Enable Type  CardCnt\r\n");
			//            **  ******  ******************************  0x1234   0x5678   xx/xx/xx 0x0000-0x0000 0x0000-0x0380    0x00000000      xx  MemIO       00

			// ログ編集（情報取得）
			foreach(string[] arr1 in CardInfoList)
			{
				// 番号・ポート番号・備考
				strLog.Append(String.Format("{0,  2:0}", arr1[IDX_NO]));
				strLog.Append(" ");
				// Alignment pads each value to its column width, right-aligned for positive widths
				// and left-aligned for negative ones; the :0 part has no effect on string
				// arguments.
				strLog.Append(String.Format("{0,  6:0}", arr1[IDX_PORTNO]));
				strLog.Append(" ");
				strLog.Append(String.Format("{0,-30:0}", arr1[IDX_DESCRIPTION]));
				strLog.Append(" ");

				// IDを格納
				if (arr1[IDX_VENDORID] == ".")
				{
					// A dot placeholder is replaced with 0000 in the list array itself, so the
					// stored record changes too.
					arr1[IDX_VENDORID] = "0000";
				}
				// PadLeft followed by the last four characters gives a four-wide field: 8086 gives
				// 0x8086, 1A gives 0x  1A (padded with spaces), and 12345 gives 0x2345. A missing
				// ID is null here and throws.
				tmp_vendorid = arr1[IDX_VENDORID].PadLeft(4);
				tmp_vendorid = "0x" + tmp_vendorid.Substring(tmp_vendorid.Length-4);	

				if (arr1[IDX_DEVICEID] == ".")
				{
					arr1[IDX_DEVICEID] = "0000";
				}
				tmp_deviceid = arr1[IDX_DEVICEID].PadLeft(4);
				tmp_deviceid = "0x" + tmp_deviceid.Substring(tmp_deviceid.Length-4);	
				
				// VendorID・DeviceID・スロット
				strLog.Append(tmp_vendorid);
				strLog.Append("   ");
				strLog.Append(tmp_deviceid);
				strLog.Append("   ");
				strLog.Append(String.Format("{0, -9:0}", arr1[IDX_SLOT]));
				strLog.Append(" "); 

				// Address values are cut to four characters the same way; From 01F0 and To 01F7
				// print as 0x01F0-0x01F7, and a shorter value such as 1F0 is padded with a space.
				tmpStr = arr1[IDX_BASE_FROM].PadLeft(4);
				tmpStr = tmpStr.Substring(tmpStr.Length-4);
				tmpStrX = arr1[IDX_BASE_TO].PadLeft(4);
				tmpStrX = tmpStrX.Substring(tmpStrX.Length-4);
				strLog.Append("0x" + tmpStr + "-0x" + tmpStrX);
				strLog.Append(" "); 
				tmpStr = arr1[IDX_DEVC_FROM].PadLeft(4);
				tmpStr = tmpStr.Substring(tmpStr.Length-4);
				tmpStrX = arr1[IDX_DEVC_TO].PadLeft(4);
				tmpStrX = tmpStrX.Substring(tmpStrX.Length-4);
				strLog.Append( "0x" + tmpStr + "-0x" + tmpStrX);
				strLog.Append("    "); 

				// An empty or missing memory base is written back into the record as 00000000
				// before printing.
				if (arr1[IDX_MEMIO_BASE] == "" || arr1[IDX_MEMIO_BASE] == null)
				{
					arr1[IDX_MEMIO_BASE] = "00000000";
				}
				strLog.Append(String.Format("{0,-12:0}", "0x" + arr1[IDX_MEMIO_BASE]));
				strLog.Append("     ");

				// Only the exact text true marks the port with x; anything else leaves the column
				// blank.
				if (arr1[IDX_ENABLE] == "true")
				{
					strLog.Append("   x  ");
				}
				else
				{
					strLog.Append("      ");
				}

				strLog.Append(" ");
				// PortType is parsed as a decimal byte, and its low four bits decide the label.
				// For example, 17 is 0x11 with low nibble 1 and prints MemIO, while 16 gives 0 and
				// prints PIO. A null type converts to 0 (PIO), and text that is not a decimal byte
				// throws.
				if ((Convert.ToByte(arr1[IDX_PORTTYPE]) & 0x0f) == 1)
				{
					strLog.Append("MemIO");
				}
				else
				{
					strLog.Append("PIO  ");
				}
				strLog.Append(" ");

				// The card count is right-aligned in seven characters, and the row then ends with
				// CRLF.
				strLog.Append(String.Format("{0,  7:0}", arr1[IDX_CARDNUMBER]));
				strLog.Append("\r\n");
			}
		}

		/// <summary>
		/// ログ追記
		/// Server用
		/// </summary>
		/// <param name="strLog"></param>
		public void GetCardInfoLogForServer(ref StringBuilder strLog)
		{
			// ログ編集（新規防止）
			strLog.Append("<PCI Infromation Server>\r\n");
			// Server rows use narrower columns: the number in width 2, the HBA number in width 5
			// and the name left-aligned in 20.
			strLog.Append("No HBANo  Description          Enable\r\n");

			// ログ編集（情報取得）
			foreach(string[] arr1 in CardInfoList)
			{
				// 番号・ポート番号・備考
				strLog.Append(String.Format("{0,  2:0}", arr1[IDX_NO]));
				strLog.Append(" ");
				strLog.Append(String.Format("{0,  5:0}", arr1[IDX_PORTNO]));
				strLog.Append("  ");
				strLog.Append(String.Format("{0,-20:0}", arr1[IDX_DESCRIPTION]));
				strLog.Append(" ");

				if (arr1[IDX_ENABLE] == "true")
				{
					strLog.Append("   x  ");
				}
				else
				{
					strLog.Append("      ");
				}

				strLog.Append("\r\n");
			}
		}
	}
}
