/*
 * Parses the pci.ini report line by line into ten CardInfoStruct slots. Each "No" line starts a
 * new card, and the lines after it fill that card's ranges, IRQs and CardBus windows. Vendor,
 * device and description names come from a PCIVenderID lookup. For CardBus cards, the window
 * ranges are read through MemIODLL.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MemIODLL;
using Microsoft.Win32;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// Holds one card: six range slots, six DevCtrl slots, a type byte per slot (Mem lines set bit
	/// 0x10) and two IRQ slots.
	/// </summary>
	public struct CardInfoStruct  
	{
		public bool bEnable;
		public byte bNo;
		public string sPortNo;
		public uint BaseCode;
		public ushort VenderID;
		public ushort DeviceID;
		public byte BusNo;
		public byte Slot;
		public byte Function;
		public byte[]  bPortType;
		public ulong[] StartAddress;
		public ulong[] EndAddress;
		public ulong[] DevCtrlStart;
		public ulong[] DevCtrlEnd;
		public byte[]  Irq;
		public string VenderName;
		public string DeviceName;
		public string Description;
		public ulong MemIOBaseAddr;
		public byte bCardCnt;//C.F掛け合わせ回路の設定用

		/// <summary>
		/// Allocates the arrays only and leaves the ID, name and address fields unchanged, so the
		/// loader sets those afterwards.
		/// </summary>
		public void Reset()
		{
			bEnable = true;
			sPortNo = "NA";
			bPortType = new byte[6];
			StartAddress = new ulong[6];
			EndAddress = new ulong[6];
			DevCtrlStart = new ulong[6];
			DevCtrlEnd = new ulong[6];
			Irq = new byte[2];
		}
	};

	public struct CardInfoStructForServer
	{
		public ushort usHBA_No;
		public string strDeviceName;

		public void Reset()
		{
			usHBA_No = 0;
			strDeviceName = "";
		}
	};
	public class LoadPCICardInfo
	{
		public void test(int a)
		{
		}

        CardInfoStruct[] CardInfo = new CardInfoStruct[10];

		public LoadPCICardInfo()
		{
		}

		public object SetCardInfo()
		{
			object CardInfoForServer = new object();
			// Hands out the array itself, so a later load changes what the caller already holds.
			CardInfoForServer = (object) CardInfo;
			return CardInfoForServer;
		}

		//■カードバス用
		uint[] CardBusCheck(uint BaseAddress)
		{
			// Builds four values from byte pairs. For i from 0 to 3, the byte at
			// BaseAddress+2056+2i is the low byte and the next byte is the high byte, so 0x34 then
			// 0x12 give 0x1234.
			uint[] RetData = new uint[4];

			int i;
			ushort MemBaseAddr,MemStartAddr;

			MemIODLL.IOandMemAcceess CardBusAccess = new MemIODLL.IOandMemAcceess();

			CardBusAccess.address = BaseAddress;
			CardBusAccess.writeflag = 0;
			CardBusAccess.io_flag = 0;
			CardBusAccess.word1_dword2flag = 0;
			CardBusAccess.renge = 1;
			CardBusAccess.data = 0;
			CardBusAccess.AccessToSameAddressFlag = 0;
			CardBusAccess.execute();

			for(i=0 ; i<4 ; i++)
			{
				CardBusAccess.address = (BaseAddress + (uint)(i*2+2056));
				CardBusAccess.execute();
				MemBaseAddr = (ushort)CardBusAccess.data;

				CardBusAccess.address = (BaseAddress + (uint)(i*2+1+2056));
				CardBusAccess.execute();
				MemStartAddr = (ushort)CardBusAccess.data;
				
				RetData[i] = (MemBaseAddr+(uint)(MemStartAddr*0x100));
			}

			return(RetData);
		}

		//■PCIカード情報ロード
		public int ExecuteLoadPCIInfo()
		{
			StreamReader sr; 
			string strPath="pci.ini";

			// When pci.ini is missing, shows a message box and returns 1; otherwise returns 0.
			if (File.Exists(strPath)==false)//もしなかったら
			{
				System.Windows.Forms.MessageBox.Show("File Not Found! \n pci.ini");
				return 1;
			}

			sr = File.OpenText(strPath);	//オープン
			// Starts at -1 so that the first No line fills slot 0; every other line writes to the
			// current card.
			int ReadCntFunctionID = -1;
			int Irqcnt = 0,Porcnt = 0,Steflg = 0,Sptcnt = 0;

			while(sr.Peek() != -1)  //endまで
			{
				string line = sr.ReadLine();  //一行ずつ読み込み
				string[] strArray = line.Split(new Char[] {','});

				string head = strArray[0].ToString();//read1バイト目

				switch(head)
				{
					case "No":
						ReadCntFunctionID++;
						CardInfo[ReadCntFunctionID].Reset();
						CardInfo[ReadCntFunctionID].BaseCode = HexToDec(strArray[3]);
						CardInfo[ReadCntFunctionID].VenderID = (ushort)HexToDec(strArray[5]);
						CardInfo[ReadCntFunctionID].DeviceID = (ushort)HexToDec(strArray[7]);

						CardInfo[ReadCntFunctionID].BusNo   = (byte)HexToDec(strArray[9]);
						CardInfo[ReadCntFunctionID].Slot    = (byte)HexToDec(strArray[11]);
						CardInfo[ReadCntFunctionID].Function= (byte)HexToDec(strArray[13]);

						// Resets the per-card counters. Porcnt is the next range slot, Sptcnt the
						// next DevCtrl slot, Steflg picks which of the two an I/O line fills, and
						// Irqcnt is the next IRQ slot.
						Irqcnt=0;Sptcnt=0;Steflg=0;Porcnt=0;

						PCIVenderID serch = new PCIVenderID();
						serch.SetSerchConditions(strArray[5],strArray[7]);
						if (serch.ExecuteSerch() == 0)
						{
							CardInfo[ReadCntFunctionID].VenderName  = serch.GetPCIVenderName();
							CardInfo[ReadCntFunctionID].DeviceName  = serch.GetPCIDeviceName();
							CardInfo[ReadCntFunctionID].Description = serch.GetPCIDescription();
						}

						// This vendor, with device 0x3112 or above, gets type 1 in all six slots
						// before any Mem line ORs in 0x10.
						if((CardInfo[ReadCntFunctionID].VenderID == 0x1095)&&(CardInfo[ReadCntFunctionID].DeviceID>=0x3112))
						{
							for (uint i=0;i<CardInfo[ReadCntFunctionID].bPortType.Length;i++)
							{
								CardInfo[ReadCntFunctionID].bPortType[i]=1;										
							}
						}
						break;

					case "I/O":

						// The clamp makes extra entries overwrite slot 5, the last of the six.
						if(Porcnt > 5){Porcnt = 5;}//入りみだれた場合
						// I/O lines alternate between the two kinds of slot. For lines a, b, c: a
						// goes to Start[0], b goes to DevCtrl[0] and sets Sptcnt to 1, and c goes
						// to Start[1].
						if(Steflg == 0)
						{
							CardInfo[ReadCntFunctionID].StartAddress[Porcnt] = (ushort)HexToDec(strArray[2]);
							CardInfo[ReadCntFunctionID].EndAddress[Porcnt] = (ushort)HexToDec(strArray[3]);
							Steflg = 1;
							Porcnt++;
						}
						else
						{
							CardInfo[ReadCntFunctionID].DevCtrlStart[Sptcnt] = (ushort)HexToDec(strArray[2]);
							CardInfo[ReadCntFunctionID].DevCtrlEnd[Sptcnt] = (ushort)HexToDec(strArray[3]);
							Steflg = 0;
							Sptcnt = Porcnt;
						}
						break;

					case "Mem":

						if(Porcnt > 5){Porcnt = 5;}//入りみだれた場合
						CardInfo[ReadCntFunctionID].bPortType[Porcnt] |= 0x10;

						// For these two devices, a Mem line also resets Steflg, so the next I/O
						// line takes a range slot.
						if((CardInfo[ReadCntFunctionID].VenderID==0x105A)&&(CardInfo[ReadCntFunctionID].DeviceID==0x3D17)
							||(CardInfo[ReadCntFunctionID].VenderID==0x105A)&&(CardInfo[ReadCntFunctionID].DeviceID==0x3D18))
						{
							CardInfo[ReadCntFunctionID].StartAddress[Porcnt] = HexToDec(strArray[2]);
							CardInfo[ReadCntFunctionID].EndAddress[Porcnt] = HexToDec(strArray[3]);
							Steflg = 0;
						}
						else
						{

							CardInfo[ReadCntFunctionID].StartAddress[Porcnt] = HexToDec(strArray[2]);
							CardInfo[ReadCntFunctionID].EndAddress[Porcnt] = HexToDec(strArray[3]);
						}
						CardInfo[ReadCntFunctionID].MemIOBaseAddr = CardInfo[ReadCntFunctionID].StartAddress[Porcnt];

						Porcnt++;
						break;

					case "Irq":

						// Only two IRQs are kept; a third or later one overwrites slot 1.
						if(Irqcnt > 1){Irqcnt = 1;}
						CardInfo[ReadCntFunctionID].Irq[Irqcnt] = (byte)HexToDec(strArray[2]);
						Irqcnt++;
						break;

					case "CardBus10h":

						// Dividing by 0x100 drops the low byte, so a BaseCode of 0x06070002
						// qualifies.
						if((CardInfo[ReadCntFunctionID].BaseCode / 0x100) == 0x60700)//CardBus Check
						{
							uint[] Memdt = new uint[4];
							uint CrdBusBase;

							CrdBusBase = System.Convert.ToUInt32(strArray[1],16);

							Memdt = CardBusCheck(CrdBusBase);

							// A window is stored only when start is less than end, and it takes
							// the next range slot.
							if(Memdt[0] < Memdt[1])//テーブルが空欄じゃなかったら4バイト
							{
								CardInfo[ReadCntFunctionID].StartAddress[Porcnt] = (ushort)Memdt[0];
								CardInfo[ReadCntFunctionID].EndAddress[Porcnt] = (ushort)Memdt[1];
								Sptcnt ++;
								Steflg = 0;
								Porcnt++;
							}

							if(Memdt[2] < Memdt[3])
							{
								CardInfo[ReadCntFunctionID].StartAddress[Porcnt] = (ushort)Memdt[2];
								CardInfo[ReadCntFunctionID].EndAddress[Porcnt] = (ushort)Memdt[3];
								Sptcnt ++;
								Steflg = 0;
								Porcnt++;
							}
						}
						break;

					default:

						break;
				}
			}

			sr.Close();		//クローズ

			return 0;
		}

		/// <summary>
		/// Reads the digits from right to left with weights that are powers of 16, so "1A" gives
		/// 10*1 + 1*16 = 26. Empty input or input longer than eight characters gives 0.
		/// </summary>
		public uint HexToDec(string x)
		{
			int i, r;
            uint ret=0;

			if (x.Length > 8)
			{
				return 0;
			}

			x = x.ToUpper();
			uint sum = 1;
			for (i = x.Length; i > 0; i--)
			{	
				char q = System.Convert.ToChar(x.Substring(i - 1, 1));
				if (q >= 'A')
				{
					r = q - 'A' + 10;
				}
                else
                {
                    // A character below 'A' that is not a decimal digit makes ToUInt16 throw
                    // FormatException.
                    r = System.Convert.ToUInt16(q.ToString());
                }

				ret += (uint)r * sum;
				sum *= 16;
			}

            return (ret);
			}
	}
}
