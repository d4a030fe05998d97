/*
 * Lists PCI devices through the DirectIO driver and writes a comma-separated report in the line
 * format that ExecuteLoadPCIInfo parses. The card count sizes two buffers: a vendor/device list
 * and a register block of 32 words per card. Each card's resource triples become numbered I/O and
 * Mem lines. A card is written only if it has more than one resource entry and its config dword
 * passes a mask test.
 */
using System;
using NorteVexDirectIO;

namespace NorteVex.GUI.PCICard
{
	public sealed class GetPCIConfigration
	{
		unsafe public int GetPCIConfig(string filepath)
		{
			System.Text.StringBuilder Path_sb = new System.Text.StringBuilder(); //まとめレポートレポジトリ
			System.Text.StringBuilder line_sb = new System.Text.StringBuilder(); //１行レポートレポジトリ
			System.Text.StringBuilder line2_sb = new System.Text.StringBuilder();

			NorteVexDirectIO.DirectIO io = new NorteVexDirectIO.DirectIO();

			uint Card_Num;
			uint Vid, Did;
			int retcode = -1;
			uint[] PCICard_List;
			io.io_DriverOpen();
			io.io_init();

			Card_Num = io.PCI_CountCards();
			// PCICard_List holds a vendor ID and a device ID for each card, so card i uses indexes
			// i*2 and i*2+1.
			PCICard_List = new uint[Card_Num * 2];
			fixed(uint *PCICardList = &PCICard_List[0])
			{
				io.GetList_PCICards(PCICardList);
			}
			
			uint BusNo = 0,SltNo = 0,FunNo = 0;
			uint IRQ = 0,FuncCnt = 0;
			int strc=32;
			int cnt = 0,CardNo = 0;

			uint[] streg = new uint[0];

			uint[] regdata;
			uint[] text;
			uint Funcwk,BaseADD;
			ushort[] PCI_Reg_Buffer;
			
			// Each card gets strc (32) words: bus, slot, function, IRQ, FuncCnt and Funcwk, then
			// one triple per resource (type flag, start, end) starting at word 6.
			regdata=new uint[Card_Num*strc];

			if( System.IO.File.Exists(filepath) == true)
			{
				System.IO.File.Delete(filepath);
			}

			fixed(uint *regdatafix = &regdata[0])
			{
				retcode = io.Get_PCIBus_Config(regdatafix ,0, 0, 0);
			}

			{
				if (retcode == 0)
				{
					text = regdata;
					regdata = new uint[0];

					for (int i=0;i<(text.Length/strc);i++)
					{
						int ioline=0,memline=0;
						Vid=(ushort)PCICard_List[i*2];
						Did=(ushort)PCICard_List[i*2+1];
						BusNo = text[i*strc+0];
						SltNo = text[i*strc+1];
						FunNo = text[i*strc+2];
						IRQ = text[i*strc+3];
						FuncCnt = text[i*strc+4];
						Funcwk = text[i*strc+5];
						streg = new uint[(FuncCnt+Funcwk) * 3];
						for (int j=0;j < (FuncCnt+Funcwk);j++)
						{
							streg[j*3] = text[i * strc + j*3+6];
							streg[j*3+1] = text[i * strc + j*3+7];
							streg[j*3+2] = text[i * strc + j*3+8];

						}
						if (streg.Length != 0)
						{
							// A card with zero or one resource entries produces no report lines.
							if(FuncCnt+Funcwk >1)
							{
								line_sb = new System.Text.StringBuilder();
								line2_sb = new System.Text.StringBuilder();

								bool fflag = true;
								string	IorM ="I/O";
								for (int j=0;j<(FuncCnt+Funcwk);j++)
								{
									streg[j*3] = text[i * strc + j*3+6];
									streg[j*3+1] = text[i * strc + j*3+7];
									streg[j*3+2] = text[i * strc + j*3+8];
									
									if(streg[j*3]!=0)
									{
										IorM = "Mem";
										// cnt numbers each type separately, so type flags 0, 1, 0
										// give the lines I/O,0 then Mem,0 then I/O,1.
										cnt =memline;
									}
									else
									{
										IorM= "I/O";
										cnt =ioline;
										
									}
									
									line_sb.Append(IorM + "," +cnt  + "," + streg[j*3+1].ToString("X4").ToLower()+  "," +  streg[j*3+2].ToString("X4").ToLower()+ "\r\n");   

									if(streg[j*3] != 0)//Memoryだったら
									{
										memline = memline + 1;
									}
									else//Memoryじゃなかったら
									{
										ioline = ioline + 1;
									}

								}

								if(fflag == true)
								{
									unsafe
									{
										PCI_Reg_Buffer = new ushort[0x100]; 
										fixed(ushort *PCI_Reg_Buffer_ptr = &PCI_Reg_Buffer[0])
										{
											io.Get_PCIConfigDump(PCI_Reg_Buffer_ptr,Vid,Did,(uint)0);
										}
									}
								
									// Words 4 and 5 of the dump form the dword at config bytes 8
									// to 11, with word 5 as the high half.
									BaseADD = ((uint)PCI_Reg_Buffer[5]<<16) + (uint)PCI_Reg_Buffer[4];

									// The test passes only when bits 24 to 27 read exactly 0001.
									// So 0x01018000 is kept, but 0x03010000 is dropped because bit
									// 25 is set.
									if ((BaseADD & 0x01000000) == 0x01000000 && (BaseADD & 0x0E000000)==0)
									{
									// Bus, slot and function are written in decimal, while
									// BaseCode and the IDs are lowercase hex. CardNo counts only
									// the cards that are written.
									line2_sb.Append("No,"+ CardNo.ToString("D2") + ",BaseCode," + BaseADD.ToString("X8").ToLower() + ",VID," + Vid.ToString("X4").ToLower()+ ",DID," +Did.ToString("X4").ToLower()  + ",Bus," + BusNo + ",Slt," + SltNo + ",Fun," + FunNo + "\r\n");
									line2_sb.Append((object)line_sb);

									line2_sb.Append(("Irq,0," + IRQ.ToString("X") + "\r\n").ToLower());

									// Word 9 is printed before word 8, which gives the dword at
									// config offset 0x10 as eight hex digits.
									line2_sb.Append(("CardBus10h," + PCI_Reg_Buffer[9].ToString("X4").ToLower() + PCI_Reg_Buffer[8].ToString("X4").ToLower()+ "\r\n"));

									Path_sb.Append((object)line2_sb);  ///////////////////設定ファイル保存
								
									CardNo++;
									}
								}
							}
						}
					}
				}

				System.IO.StreamWriter sw = new System.IO.StreamWriter(filepath, false);
				// The report starts with a blank line. If retcode is not 0, the file holds only
				// that line.
				sw.Write("\r\n" + Path_sb);
				sw.Close();				
				
				io.io_end();		

				return retcode;

			}
		}
	}
}
