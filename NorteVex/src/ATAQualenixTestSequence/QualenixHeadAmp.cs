using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;

namespace NorteVex.ATAQualenixTestSequence
{
	/// <summary>
	/// Odawara Head Amp Function Test
	/// </summary>
	public class QualenixHeadAmp : ATAQualenixTests
	{
		#region Private Variable
		/// <summary>
		/// Zone numbers measured by default; each entry indexes uiEndPhyCyl and uiNumPhySct, so the
		/// zone table must hold at least 13 entries.
		/// </summary>
		private int [] m_iNumPoint = {1,6,12};                                                 //Measure Zone (First,Medium,Last)

		public ZoneInfo m_ziData;                                           //Zone Information

		public bool m_bGetZone;                                                 //Is Get Zone Info Finish

		private int MaxMesureCnt = 6;
		private int [,,]m_iGain;			                              //Measure Gain Value
		private int [,] m_iAGCGain;																					//Calc AGC Gain Value
		public int[] m_iHdAmp;																						//HeadAmp [Head]

		public int[] m_iHdAmpIni;																					//HeadAmp Ini [Head]

		//Command Class
		PhysicalInformation cmdPhyInfo;          //HDD Information
		ATASeek             cmdSeek;                //Seek Command
		ECCDisableMode		cmdECCDis;             //ECC Disable
		NativeMode			cmdNtvMode;         //Native Mode Command
		EngineeringMode     cmdEgMode;          //Engineering Mode Command
		QualenixReadVerify		cmdRdVfy;             //Read Verify Command
		WriteSectors		cmdWrite;			//Write Command
		ReadChanelTable		cmdReadCh;			//Read NORRATIX/Gain Command
		WriteChanelTable	cmdWriteCh;			//Write NORRATIX/Gain Command
		ExtErrCode			cmdExtErr;			//Extend Error Code
		ReadDriveParam		cmdRdDrvParam;		//Read Drive Para
		ParamAjustMode		cmdPrmAjst;			//Param Ajust Mode

		#endregion

		#region Constructor
		//-------------------------
		//Constructor
		//-------------------------
		public QualenixHeadAmp(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
			// The command objects below are built with the caller's list.
			m_alCommandLIst = alCommandList;

			//Command Class Initial
			cmdPhyInfo = new PhysicalInformation(m_diTest, ref m_alCommandLIst);
			cmdSeek = new ATASeek(m_diTest, ref m_alCommandLIst);
			cmdECCDis = new ECCDisableMode(m_diTest, ref m_alCommandLIst);
			cmdNtvMode = new NativeMode(m_diTest, ref m_alCommandLIst);
			cmdEgMode = new EngineeringMode(m_diTest, ref m_alCommandLIst);
			cmdRdVfy = new QualenixReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			cmdWrite = new WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			cmdReadCh = new ReadChanelTable(m_diTest, ref m_alCommandLIst);
			cmdWriteCh = new WriteChanelTable(m_diTest, ref m_alCommandLIst);
			cmdExtErr = new ExtErrCode(m_diTest, ref m_alCommandLIst);
			cmdRdDrvParam = new ReadDriveParam(m_diTest, ref m_alCommandLIst);
			cmdPrmAjst = new ParamAjustMode(m_diTest, ref m_alCommandLIst);
		}
		#endregion


		//Array Initialize
		#region Array Initialize (constant measure zone)
		/// <summary>
		/// Array Initialize (constant measure zone)
		/// </summary>
		/// <param name="NumHeads"></param>
		/// <param name="NumMeasure"></param>
		public void Init(byte NumHeads, int NumMeasure)
		{

			// The zone dimension follows m_iNumPoint (3 by default), not the drive's zone count.
			m_iGain = new int[NumHeads, m_iNumPoint.Length, NumMeasure];
			m_iAGCGain = new int[NumHeads, m_iNumPoint.Length];
			m_iHdAmp = new int[NumHeads];
			m_iHdAmpIni = new int[NumHeads];
		}
		#endregion	

		//Array Initialize
		#region Array Initialize
		/// <summary>
		/// Array Initialize
		/// </summary>
		/// <param name="NumHeads">Max Head Count</param>
		/// <param name="NumZones">Max Zone Count</param>
		/// <param name="NumMeasure">Measure Head Amp Count</param>
		public void Init(byte NumHeads, int NumZones, int NumMeasure)
		{
			// Measures zones 1..NumZones; zone 0 is skipped. The caller passes uiNumZone-1, so a
			// 16-zone drive measures zones 1 to 15.
			m_iNumPoint = new int[NumZones];
			for(int i = 0; i < NumZones; i++)
				m_iNumPoint[i] = i+1;

			m_iGain = new int[NumHeads, NumZones, NumMeasure];
			m_iAGCGain = new int[NumHeads, NumZones];
			m_iHdAmp = new int[NumHeads];
			m_iHdAmpIni = new int[NumHeads];
		}
		#endregion

		/// <summary>
		/// Measure Head Amp
		/// </summary>
		/// <param name="dProgress"></param>
		/// <returns></returns>
		public int MeasureHeadGain(bool bWrite, ref double dProgress)
		{
			int iRet = 0;
			// Progress step per read; with 4 heads, 3 zones and 6 reads each step is 1/72. Widened
			// to long so the product cannot overflow, but it becomes a division by zero if the
			// head count or zone count is 0.
			double pgb_adv = 1d/((long)m_ziData.uiNumPhyHd*(long)m_iNumPoint.GetLength(0)*MaxMesureCnt);
			//Measure Count

			int iZoneIndex = 0;
			//Measure Zone
			int iZoneCnt;
			//Total Mesure Count
			ulong ulCyl = 0;
			//Seek Cyl
			int iValWrt = 0;
			//Write Count
			int iIni = 0;
			//Ini Gain

			CHSRecord chs = new CHSRecord();		//Seek CHS

			if(m_Hddinfo.Category == 4)
				iIni = 2;
			else
				iIni = 1;
				
			//Measure Zone/Head per Gain,Write Gain Value	Measure Count = (CH x MaxhHeadLoop)
			for(byte btHead = 0; btHead < m_ziData.uiNumPhyHd; btHead++)
			{
				for(iZoneIndex = 0; iZoneIndex < m_iNumPoint.GetLength(0); iZoneIndex++)
				{
					iZoneCnt = m_iNumPoint[iZoneIndex];			//Zone Change 
					// Measures two cylinders inside the zone's last cylinder; this wraps if the
					// end cylinder is below 2.
					ulCyl = m_ziData.uiEndPhyCyl[iZoneCnt]-2;	//Last Cylinder 

					//Adjust Measure Track
					chs.btHd = btHead;
					chs.uiSct = 0;
					chs.ulCyl = ulCyl;

					iRet = cmdSeek.IssueCommand(m_ptAtaIO,chs);

					//Param Adjust
					if(m_Hddinfo.ModelType >= 10)
					{
						iRet = cmdPrmAjst.IssueCommand(m_ptAtaIO, "ON");
					}

					//Write Sector
					int iVal;
					// The sector count is capped at 256 and later cast to byte, so 256 becomes 0
					// in the write call.
					if(m_ziData.uiNumPhySct[iZoneCnt] < 256)
						iVal = (int)(m_ziData.uiNumPhySct[iZoneCnt]);
					else
						iVal = (int)256;

					//Seek Test (Measure Number Loop)
					for(int iCnt1 = 0 ; iCnt1 < MaxMesureCnt; iCnt1++)
					{
						if(bWrite)
						{
							cmdWrite.SetDataBuffer((uint)0xFF, 256);
							cmdWrite.IssueCommand(m_ptAtaIO, chs, (byte)iVal, true);
						}

						//Read NORRATIX
						iRet = cmdReadCh.IssueCommand(m_ptAtaIO, iIni);
						m_Status = cmdReadCh.m_bStatus;
						if(iRet != 0)
						{
							m_iGain[btHead, iZoneIndex, iCnt1] = 0;
							dProgress += pgb_adv;
							continue;
						}

						if(m_Hddinfo.ModelType >= 10)
						{
							byte bt_Val;
							bt_Val = cmdReadCh.GetChanelData(20, cmdReadCh.uiBuffer);
							// Sets the top two bits of channel register 20 before the table is
							// written back; the two model families use different accessor
							// overloads.
							bt_Val |= 0xC0;
							cmdReadCh.SetChanelData(20, bt_Val, ref cmdReadCh.uiBuffer);
						}
						else
						{
							byte bt_Val;
							bt_Val = cmdReadCh.GetChanelData(0x00, 20, cmdReadCh.uiBuffer);
							bt_Val |= 0xC0;
							cmdReadCh.SetChanelData(0x00, 20, bt_Val, ref cmdReadCh.uiBuffer);
						}
						//Write NORRATIX
						iRet = cmdWriteCh.IssueCommand(m_ptAtaIO, cmdReadCh.uiBuffer, iIni);

						// A failed table write or read-verify stores 0, which CalcHeadAmp treats
						// as "no sample" and drops.
						if(iRet == 0)
						{

							iRet = cmdRdVfy.IssueCommand(m_ptAtaIO, chs, iVal, true);

							if(iRet == 0)
							{
								iRet = cmdReadCh.IssueCommand(m_ptAtaIO, iIni);
								m_Status = cmdReadCh.m_bStatus;
								if(m_Hddinfo.ModelType >= 10)
								{
									iValWrt = cmdReadCh.GetChanelData(23, cmdReadCh.uiBuffer);
								}
								else
								{
									iValWrt = cmdReadCh.GetChanelData(0x00, 23, cmdReadCh.uiBuffer);
								}

								m_iGain[btHead, iZoneIndex, iCnt1] = iValWrt;
							}
							else
							{
								m_Status = cmdRdVfy.m_bStatus;
								m_iGain[btHead, iZoneIndex, iCnt1] = 0;
							}

						}
						else
						{
							m_Status = cmdWriteCh.m_bStatus;
							m_iGain[btHead, iZoneIndex, iCnt1] = 0;
						}

						// Advances once per read, whether the read succeeded or failed.
						dProgress += pgb_adv;
					}

					//Param Adjust Off
					if(m_Hddinfo.ModelType >= 10)
					{
						cmdPrmAjst.IssueCommand(m_ptAtaIO, "OFF");
						m_Status = cmdPrmAjst.m_bStatus;
					}
				}//Zone

			}//Head

			// Only the status of the last command is returned; earlier failures show up only as
			// zero gains.
			return iRet;
		}


		/// <summary>
		/// Get Head Amp
		/// </summary>
		/// <param name="dProgress"></param>
		/// <returns></returns>
		public int GetHeadAmp(ref double dProgress)
		{
			int iRet = 0;	//return
			int i;		//Loop

			int iNumHead = 0;
			int iNumZone = 0;

			iRet = cmdPhyInfo.GetStatus(ref  m_ptAtaIO);
			if(iRet == 2)
				return iRet;

			//Get Zone Information
			iRet = cmdPhyInfo.IssueCommand(m_ptAtaIO);
			if(iRet == 0)
			{
				m_bGetZone = true;

				iRet = cmdPhyInfo.SetZoneInformation();
				//Get Zone Information
				if(iRet > 0)
				{
					m_ziData = cmdPhyInfo.ziData;

					iNumHead = (int)(m_ziData.uiNumPhyHd);
					// One less than the zone count, because Init then numbers the zones from 1.
					iNumZone = (int)(m_ziData.uiNumZone)-1;

					//Check ModelNo
					if(m_Hddinfo.ModelType == 9)
					{
						Init((byte)iNumHead,MaxMesureCnt);
					}
					else if(m_Hddinfo.Category == 2 ||
						m_Hddinfo.Category == 4 ||
						m_Hddinfo.Category == 128)
					{
						// Category 2, 4 and 128 drives measure every zone; model 9 keeps the fixed
						// three zones.
						Init((byte)iNumHead, iNumZone, MaxMesureCnt);
					}
					else
					{
						// Unsupported drive category: returns before any mode is switched on.
						return 22;	
					}
				}
				else
				{
					m_bGetZone = false;
					return 2;
				}
			}
			else
			{
				m_bGetZone = false;
				return 2;
			}

			//ECC Disable
			cmdECCDis.IssueCommand(m_ptAtaIO, "ON");
			//Eng. Mode
			cmdEgMode.IssueCommand(m_ptAtaIO, "ON");
			//Native Mode
			cmdNtvMode.IssueCommand(m_ptAtaIO, "ON");

			// The measurement result is overwritten by the parameter read that follows.
			iRet = MeasureHeadGain(false, ref dProgress);

			//Read Head Amp Ini
			iRet = cmdRdDrvParam.IssueCommand(m_ptAtaIO, 0x10);
			if(iRet == 0)
			{
				int iGainIniOffset = 0;
				if(m_Hddinfo.Category == 0x04)
				{
					iGainIniOffset = 248;
					cmdRdDrvParam.GetHdAmpIniW(ref m_iHdAmpIni,iGainIniOffset, (int)m_ziData.uiNumZone);
				}
				else if(m_Hddinfo.Category == 0x02 ||
					m_Hddinfo.Category == 0x80)
				{
					iGainIniOffset = 68;
					cmdRdDrvParam.GetHdAmpIniW(ref m_iHdAmpIni,iGainIniOffset, (int)m_ziData.uiNumZone);
				}
				else
				{
					iGainIniOffset = 20;
					cmdRdDrvParam.GetHdAmpIniW(ref m_iHdAmpIni,iGainIniOffset);
				}
			}
			else
			{
				// If the initial values cannot be read they are zeroed and 2 is returned, but the
				// head amp is still calculated.
				iRet = 0x02;
				for(i = 0; i < m_iHdAmpIni.GetLength(0); i++)
					m_iHdAmpIni[i] = 0;
			}

			//Native Mode END
			cmdNtvMode.IssueCommand(m_ptAtaIO, "OFF");
			//Eng Mode END
			cmdEgMode.IssueCommand(m_ptAtaIO, "OFF");
			//ECC Enable
			cmdECCDis.IssueCommand(m_ptAtaIO, "OFF");
			m_Status = cmdECCDis.m_bStatus;

			// Runs after every mode is switched off, so the calculation works only on the stored
			// gains.
			CalcHeadAmp((byte)iNumHead, (byte)m_iNumPoint.GetLength(0), (byte)MaxMesureCnt);
			return iRet;
		}

		/// <summary>
		/// Calc HeadAmp
		/// </summary>
		/// <param name="maxHd"></param>
		/// <param name="numPt"></param>
		/// <param name="cnt"></param>
		/// <returns></returns>
		public int CalcHeadAmp(byte maxHd, byte numPt, byte cnt)
		{
			int iRet = 0;	//return

			int i;		//Loop
			int iWk;	//Work ,Get Max value
			int iVal;	
			int iSumLen = 0;
			int iSumCnt = 0;
			ArrayList alGains = new ArrayList();
			alGains.Clear();

			//Calculate the Maximum Gain per Head
			for(byte btHd = 0; btHd < maxHd; btHd++)
			{
				iWk = 0;
				iSumLen = 0;
				iSumCnt = 0;
				alGains.Clear();
				for(byte btPoint = 0; btPoint < numPt; btPoint++)
				{
					int iCount = 0;
					for(i = 0; i < cnt; i++)
					{
						// Zero readings are failed reads and are left out of the average.
						if(m_iGain[btHd,btPoint,i] != 0)
							alGains.Add(m_iGain[btHd,btPoint,i]);
					}
					int iSum = 0;
					iCount = alGains.Count;
					if(iCount != 0)
					{
						alGains.Sort();
						// With three or more samples the lowest and highest are dropped before
						// averaging, e.g. 10,12,13,30 gives (12+13)/2=12. One or two samples use
						// the lowest value.
						if(iCount > 2)
						{
							for(i = 1 ; i < iCount-1; i++)
							{
								iSum += (int)(alGains[i]);
							}
							iVal = iSum / (iCount-2);
							m_iAGCGain[btHd,btPoint] = iVal;   
						}
						else
						{
							m_iAGCGain[btHd,btPoint] = (int)alGains[0];   
							iVal = (int)alGains[0];
						}
					}
					else
					{
						iVal = 0;
					}

					//Before MaxValue Get
					if(btPoint == 0)
						iWk = iVal;
					else if(iWk < iVal)
						iWk = iVal;

					iSumLen += iVal;
					if(iVal != 0)
						iSumCnt++;

					alGains.Clear();
				}

				// Newer models use the mean of non-zero zone values instead of the maximum; with
				// no samples the mean is set to 255, giving a head amp of 0.
				if(m_Hddinfo.ModelType >= 10)
				{
					if(iSumCnt != 0)
						iWk = iSumLen / iSumCnt;
					else
						iWk = 255;
				}

				// Head amp is the gain inverted over 0..255; a maximum gain of 200 gives 55.
				m_iHdAmp[btHd] = 255 - iWk;
			}
			return iRet;
		}


		/// <summary>
		/// Debug Output to File
		/// </summary>
		/// <param name="maxHd"></param>
		/// <param name="numPt"></param>
		/// <param name="maxCnt"></param>
		public void DebugOutputHeadAmp(byte maxHd, byte numPt, byte maxCnt)
		{
			string dir;
			string strPathW;//Pattern
			int i, j, k;    //Loop Count
			StreamWriter sw_W;//Write Stream
			string strbuff = "";
			string strTotalGain = "";
			string strIniGain = "";
			string strWrt = "";

			dir = Application.StartupPath;
			//Out Folder Create
			Directory.CreateDirectory(dir + @"\Log_HdAmp");

			//File Name Create				 
			strPathW = (dir + @"\Log_HdAmp\Odawara_HeadAmp.txt");
			//StreamWriter Open
			sw_W = new StreamWriter(strPathW, false);

			sw_W.WriteLine("HeadAmp DK20E_Gain");
			for(i = 0; i < maxHd; i++)
			{
				strTotalGain  += "HD:" +i.ToString()+ " " + m_iHdAmp[i].ToString() + " ";
				strIniGain += "HD:" + i.ToString() + " " + m_iHdAmpIni[i].ToString() + " ";
				strWrt += "HD:" + i.ToString();

				for(j = 0; j < numPt; j++)
				{
					strbuff += "HD:" + i.ToString() + " Z:" + m_iNumPoint[j].ToString("00")+ " Gain:";
					if(j == 0)
						strWrt += " Z:" + m_iNumPoint[j].ToString("00") +" AGCGain:" + m_iAGCGain[i,j];
					else
						strWrt += ",Z:" + m_iNumPoint[j].ToString("00") +" AGCGain:" + m_iAGCGain[i,j];
					for(k = 0; k < maxCnt; k++)
					{
						if(k == 0)
							strbuff += m_iGain[i,j,k].ToString("000");
						else
							strbuff += "," + m_iGain[i,j,k].ToString("000");
					}
					strbuff += "\r\n";
				}
				strWrt += "\r\n";
			}
			//Write Buffer
			sw_W.WriteLine(strbuff);
			sw_W.WriteLine(strWrt);
			//Total Gain
			sw_W.WriteLine(strTotalGain);
			//Ini Gain
			sw_W.WriteLine(strIniGain);

			sw_W.Close();

		}
	}
}
