/*
 * Runs drive diagnostic sequences over a DirectIO port. BrilanixHeadAmp averages per-head
 * amplifier values, head asymmetry and BER figures over repeated rounds. In each round it issues a
 * measure command, retries with a soft reset on failure, then reads a reserved-area table and adds
 * its entries to running sums. BrilanixSecurityErase runs an ATA security erase with time-limited
 * polling. For head amplifiers the caller uses GetHeadAmp, which picks the size class and zone
 * data, calls Init, runs MeasureHeadGain and then CalcHeadAmp. Every command shares the caller's
 * command list passed by reference.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Holds per-head sums and pass counters that persist from Init until CalcHeadAmp; the three
	/// pass-count properties report how many rounds of each measurement actually succeeded.
	/// </summary>
	public class BrilanixHeadAmp:ATABrilanixTests
	{
		/// <summary>Categories of 2.5-inch drives (m_HDDSize 2).</summary>
		private enum EnumBrilanixCategory
		{
			K1 = 1,
			K2 = 2,
		}

		/// <summary>First model whose head-amp table has the 2.5-inch layout.</summary>
		private enum EnumBrilanixDriveProduct
		{
			STELLA25 = 1,
		}

		/// <summary>
		/// Head-gain measurement makes 50 rounds, each allowing up to 4 command attempts; the round
		/// count also sets the progress step of 0.5/50 = 0.01 per successful round.
		/// </summary>
		protected const int HEAD_AMP_MEASUREMENT_LOOP = 50;
		protected const int HEAD_AMP_MEASUREMENT_RETRY = 4;
        public NorteVex.Common.ZoneInfo m_ziData;

        /// <summary>
        /// Per-head averages filled by CalcHeadAmp: m_iHdAmp from the table words at head+24,
        /// m_iHdAmpIni from those at head+8.
        /// </summary>
        public int[] m_iHdAmp;
		public int[] m_iHdAmpIni;
		/// <summary>
		/// Running sums over successful rounds; CalcHeadAmp divides them by iMeasurementPassCount.
		/// </summary>
		private ulong[] m_ulCalcAmp;
		private ulong[] m_ulCalcAmpIni;
		
		private int[] m_iMFGData;
		/// <summary>
		/// Size class set by GetHeadAmp from the drive category: 2 for K1 or K2, 3 for category 32;
		/// MeasureHeadGain decodes entries differently for each and accumulates nothing for any
		/// other value.
		/// </summary>
		private byte m_HDDSize;
	

		private int iMeasurementPassCount;
		private int iBER_PassCount;
		private int iAsym_PassCount;
		private DFT_MeasureHead cmdMeasureHead;
		private DFT_InquiryReservedAreaMapping cmdInqRvAreaMap;
		private DFT_ReadReservedArea cmdReadRvArea;
        /// <summary>
        /// Becomes true once zone data is available, either cached in m_Hddinfo or freshly read
        /// through CZoneData; measurement only runs when it is true.
        /// </summary>
        public bool m_bGetZone;

		public int pMeasurementCnt
		{
			get
			{
				return iMeasurementPassCount;
			}
		}
		public int pBerMeasurementCnt
		{
			get
			{
				return iBER_PassCount;
			}
		}
		public int pAsymMeasurementCnt
		{
			get
			{
				return iAsym_PassCount;
			}
		}
		/// <summary>
		/// Sets the 48-bit vendor flag on m_Hddinfo before anything uses it, and gives all three
		/// reserved-area and measure command objects the caller's command list.
		/// </summary>
		public BrilanixHeadAmp(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
            SetVU48BitFlag(ref m_Hddinfo);
            m_alCommandLIst = alCommandList;
			cmdMeasureHead = new DFT_MeasureHead(diTest, ref m_alCommandLIst);
			cmdInqRvAreaMap = new DFT_InquiryReservedAreaMapping(diTest, ref m_alCommandLIst);
			cmdReadRvArea = new DFT_ReadReservedArea(diTest, ref m_alCommandLIst);
		}
		/// <summary>
		/// Must run before MeasureHeadGain: sizes every per-head array to NumHeads and zeroes the
		/// sums and all three pass counters, so each GetHeadAmp call starts from nothing.
		/// </summary>
		public void Init(byte NumHeads)
		{
			m_iHdAmp = new int[NumHeads];
			m_iHdAmpIni = new int[NumHeads];
			m_ulCalcAmp = new ulong[NumHeads];
			m_ulCalcAmpIni = new ulong[NumHeads];
			m_iMFGData = new int[NumHeads];

			for(int iHdNo = 0; iHdNo < (int)(NumHeads); iHdNo++)
			{
				m_ulCalcAmp[iHdNo] = 0;
				m_ulCalcAmpIni[iHdNo] = 0;
			}	
			iMeasurementPassCount = 0;
			iBER_PassCount = 0;
			iAsym_PassCount = 0;
		}

		/// <summary>
		/// Returns ERROR_NOERROR only if all 50 rounds succeed; on the first failure it stops with
		/// a specific error code, but rounds already counted in iMeasurementPassCount keep their
		/// sums.
		/// </summary>
		private int MeasureHeadGain(byte btNumHeads, ref double dProgress, ref byte[] bAMPRaw)
		{
			int iResult = 0;
			byte iHdNo;
			double dTempProgress;
			uint[] uiBuffer = new uint[btNumHeads];
			ulong iResidual;

			//softreset func
			SoftReset cmdSoftReset = new SoftReset(m_diTest);

			//readreservedarea
			CReservedArea rdr = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			rdr.SecurityLevel = SecurityLevel;
			dTempProgress = 0.5 / (double)(HEAD_AMP_MEASUREMENT_LOOP);
			for(int i = 0; i < HEAD_AMP_MEASUREMENT_LOOP; i++)
			{
				// Up to four attempts; a soft reset follows every failed attempt, including the
				// last one.
				for(int j = 0; j < HEAD_AMP_MEASUREMENT_RETRY; j++)
				{
					iResult = cmdMeasureHead.IssueCommand(m_ptAtaIO);

					if(iResult == (int)(ErrorHandle.ERROR_NOERROR))
						break;
					
					cmdSoftReset.IssueCommand(m_ptAtaIO);
				}
				if(iResult != (int) (ErrorHandle.ERROR_NOERROR))
				{
					m_Status = cmdMeasureHead.m_bStatus;
					iResult = (int) (ErrorHandle.ERROR_FJ_PREPARE_MEASURE_HEAD_GAIN);
					break;
				}

				// Table 6 carries the tag in words 0 and 1, initial values from word 8 and current
				// values from word 24, one word per head.
				iResult = rdr.GetReserveAreaData(6, ref uiBuffer);
				byte[] bSignature = new byte[4];					
				bSignature[0] = (byte) (uiBuffer[0] & 0x0FF);				
				bSignature[1] = (byte) (uiBuffer[0] >> 8);				
				bSignature[2] = (byte) (uiBuffer[1] & 0x0FF);				
				bSignature[3] = (byte) (uiBuffer[1] >> 8);				
				string strSignature;
				strSignature = GetASCIIStr(bSignature, 0, 3);
				// The tag is checked before the read result, so a failed read whose buffer lacks
				// the tag reports ERROR_FJ_HEAD_AMP_TAG.
				if(strSignature == "AMPM")
				{
					if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
					{
						iMeasurementPassCount++;								
						for(iHdNo = 0; iHdNo < btNumHeads; iHdNo++)
						{
							if(m_HDDSize == 2)
							{
								// Models at or above STELLA25 keep a 16-bit value per head;
								// earlier 2.5-inch models use only the low byte.
								if(m_Hddinfo.ModelType >= (int)(EnumBrilanixDriveProduct.STELLA25))
								{
									m_ulCalcAmpIni[iHdNo] += (uint)(uiBuffer[iHdNo + 8] & 0x0FFFF);
									m_ulCalcAmp[iHdNo] += (uint)(uiBuffer[iHdNo + 24] & 0x0FFFF);
								}
								else
								{
									m_ulCalcAmpIni[iHdNo] += (uint)(uiBuffer[iHdNo + 8] & 0x0FF);
									m_ulCalcAmp[iHdNo] +=(uint)(uiBuffer[iHdNo + 24] & 0x0FF);
								}
							}
							else if(m_HDDSize == 3)
							{
								// For 3.5-inch drives the code adds scale minus raw value: scale
								// 512 with a 16-bit field for firmware generation 1, otherwise 256
								// with the low byte. A raw 0x01F0 (496) adds 16; a raw 0 would
								// give the full scale and is counted as 0.
								if(m_Hddinfo.FirmwareGeneration == 1)
								{
									iResidual = 512 - (ulong)(uiBuffer[iHdNo + 8] & 0x0FFFF);
									if(iResidual == 512)
									{
										iResidual = 0;
									}
									m_ulCalcAmpIni[iHdNo] += iResidual;
									iResidual = 512 - (ulong)(uiBuffer[iHdNo + 24] & 0x0FFFF);
									if(iResidual == 512)
									{
										iResidual = 0;
									}
									m_ulCalcAmp[iHdNo] += iResidual;
								}
								else
								{
									iResidual = 256 - (ulong)(uiBuffer[iHdNo + 8] & 0x0FF);
									if(iResidual == 256)
									{
										iResidual = 0;
									}
									m_ulCalcAmpIni[iHdNo] += iResidual;
									iResidual = 256 - (ulong)(uiBuffer[iHdNo + 24] & 0x0FF);
									if(iResidual == 256)
									{
										iResidual = 0;
									}
									m_ulCalcAmp[iHdNo] += iResidual;
								}
							}										
						}
						// Progress advances only on a successful round, so 50 good rounds add 0.5
						// in total.
						dProgress += dTempProgress;
					}
					else
					{
						iResult = (int) (ErrorHandle.ERROR_FJ_READ_RESERVE_AREA);
						break;
					}
				}
				else
				{
					iResult =(int) (ErrorHandle.ERROR_FJ_HEAD_AMP_TAG);
					break;						
				}
			}
			
			// On success bAMPRaw gets each buffer word as low byte then high byte, taken from the
			// last round read; it must hold at least twice as many bytes as the buffer has words.
			if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
			{
				for(int i = 0; i < uiBuffer.Length; i++)
				{
					bAMPRaw[i * 2] = (byte) (uiBuffer[i] & 0x0FF);
					bAMPRaw[i * 2 + 1] = (byte) (uiBuffer[i] >> 8);
				}
			}

			m_Status = rdr.m_Status;		
			usRdRsvAreaStatus = rdr.usRdRsvAreaStatus;
			return iResult;
		}	
	
		/// <summary>
		/// Returns success whenever at least one round passed, even if a later round failed; the
		/// averages then cover only the passed rounds, e.g. 30 good rounds are averaged over 30.
		/// </summary>
		public int GetHeadAmp(ref double dProgress, ref byte[] bAMPRaw)
		{
			int ret = 0;
			m_bGetZone = false;

            if (m_Hddinfo.Category == (int)(EnumBrilanixCategory.K1) || m_Hddinfo.Category == (int) (EnumBrilanixCategory.K2))
			{
				m_HDDSize = 2;
			}
			else if(m_Hddinfo.Category == 32)	//K3
			{
				m_HDDSize = 3;
			}
			else
			{
				ret = (int) (ErrorHandle.ERROR_FJ_GET_HEAD_AMP);
			}
			// Reuses zone data cached in the drive info when its blStatus is set; otherwise reads
			// it through CZoneData and copies that helper's status values for the caller.
			if(m_Hddinfo.ziData.blStatus)
			{
				m_bGetZone = true ;
				m_ziData = m_Hddinfo.ziData ;
			}
			else
			{
				CZoneData zoneData = new CZoneData(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
				zoneData.SecurityLevel = SecurityLevel;
				zoneData.SetModel(m_strModel);
				ret = zoneData.SetZoneData();
				m_Status = zoneData.m_Status;

				if( ret == 0 )
				{
					m_bGetZone = true;
					m_ziData = zoneData.m_ziData;
				}
				usZONERdStatus = zoneData.usRdRsvAreaStatus;
				usMFGPRdStatus = zoneData.usMFGPRdStatus;
			}
			
			if(m_bGetZone == true)	
			{			
				// The physical head count from the zone data sizes the arrays and bounds every
				// per-head loop.
				Init((byte)m_ziData.uiNumPhyHd);
				ret = MeasureHeadGain((byte)m_ziData.uiNumPhyHd, ref dProgress, ref bAMPRaw);
	
				if(iMeasurementPassCount > 0)
				{
					ret =  (int) (ErrorHandle.ERROR_NOERROR);
					CalcHeadAmp((byte)m_ziData.uiNumPhyHd);
				}
			
			}
			return ret;
		}
		/// <summary>
		/// Integer division truncates: a sum of 1234 over 50 passes gives 24. iMeasurementPassCount
		/// must be above zero, as GetHeadAmp checks, or the division throws.
		/// </summary>
		public int CalcHeadAmp(byte btNumHd)
		{
			int iHdNo;
			for(iHdNo = 0; iHdNo < btNumHd; iHdNo++)
			{
				m_iHdAmpIni[iHdNo] = (int)(m_ulCalcAmpIni[iHdNo] / (ulong)iMeasurementPassCount);
				m_iHdAmp[iHdNo] = (int)(m_ulCalcAmp[iHdNo] / (ulong)iMeasurementPassCount);
			}
			return 0;
		}		

		/// <summary>
		/// Overwrites Log_HdAmp\Torbetix_HeadAmp.txt under the application's startup folder with
		/// two lines, current values then initial values; maxHd must not exceed the head count
		/// given to Init.
		/// </summary>
		public void DebugOutputHeadAmp(byte maxHd)
		{
			string strHdAmp = "";
			string strHdAmpIni = "";
			int i;
			string strDir;
			strDir = Application.StartupPath;
			Directory.CreateDirectory(strDir + "\\Log_HdAmp");	
			strDir = strDir + "\\Log_HdAmp\\Torbetix_HeadAmp.txt"; 

			StreamWriter sWriter = new StreamWriter(strDir,false);
			
			for(i = 0; i < maxHd; i++)
			{
				strHdAmp += "HD:" + i + " " + m_iHdAmp[i] + " ";
				strHdAmpIni += "HD:" + i + " " + m_iHdAmpIni[i] + " ";
			}
			sWriter.WriteLine(strHdAmp);
			sWriter.WriteLine(strHdAmpIni );
				
			sWriter.Close();
		}

		/// <summary>
		/// Makes up to 10 rounds, each with up to 3 command attempts and a soft reset after each
		/// failed one; if all three fail the loop stops. Each round whose command succeeds adds
		/// 0.02 to progress, even if the table read then fails.
		/// </summary>
		public int GetHeadAsymmetry(ref byte[] bBuffer, ref double dProgress)
		{
			byte MAX_RETRY = 10;
			byte MAX_RTY_CMD = 3;
			int iResult = 0;		  
			DFT_MeasureHeadAsymmetry cmdHeadAsymmetry = new DFT_MeasureHeadAsymmetry(m_diTest, ref m_alCommandLIst);
			CReservedAreaExt cmdHACM = new CReservedAreaExt(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			cmdHACM.SecurityLevel = SecurityLevel;
			SoftReset cmdSoftReset = new SoftReset(m_diTest);
			byte iCount = 0;
			// One slot per 16-bit value in bBuffer: sums of ordinary readings, sums of 0x7FFF
			// readings, and per-slot counts of ordinary readings.
			long[] lBuffer = new long[(bBuffer.Length) / 2];
			long[] lFF7F = new long[(bBuffer.Length) / 2];
			byte[] btPCD = new byte[(bBuffer.Length) / 2];
			double dTempProgress = 0.2 / (double)(MAX_RETRY);

			for(int i = 0; i < MAX_RETRY; i++)
			{
				for(int iRty = 0; iRty < MAX_RTY_CMD; iRty++)
				{
					iResult = cmdHeadAsymmetry.IssueCommand(m_ptAtaIO);
					if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
						break;

					cmdSoftReset.IssueCommand(m_ptAtaIO);
				}
				if(iResult != (int) (ErrorHandle.ERROR_NOERROR))
					break;
				uint[] uiBuf = new uint[256] ;
				iResult = cmdHACM.GetReserveAreaData(13, ref uiBuf);
				usHACMRdStatus = cmdHACM.usRdRsvAreaStatus;
				if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
				{
					iCount ++;

					for(int j=0; j<bBuffer.Length; j+=2)
					{
						// In byte offsets 48 to 80 (words 24 to 40) the value 0x7FFF is kept apart
						// from other readings; every other value is taken as a signed 16-bit
						// number, so 0xFFFB counts as -5.
						if((j >= 48 && j <= 80) && uiBuf[j/2] == (uint)0x7FFF)
						{
							lFF7F[j/2] += unchecked((short)(uiBuf[j/2]));
						}
						else
						{
							btPCD[j/2]++;
							lBuffer[j/2] += unchecked((short)(uiBuf[j/2]));
						}
					}
				}
				dProgress += dTempProgress;
			}
			// Outside offsets 48 to 80 every successful round increments btPCD, so those divisors
			// are at least 1. An in-range slot averages only its non-0x7FFF readings if it has
			// any: -4, 0x7FFF and -6 give -10/2 = -5, written as 0xFB, 0xFF. A slot that read
			// 0x7FFF every time keeps 0x7FFF.
			if(iCount > 0)
			{
				iResult = (int) (ErrorHandle.ERROR_NOERROR);
				iAsym_PassCount = iCount;
				for(int i = 0; i < bBuffer.Length; i+=2)
				{
					if((i >= 48 && i <= 80) && btPCD[i/2] == 0)
					{
						// Divides by the number of passes that succeeded.
						lFF7F[i/2] = lFF7F[i/2] / (long)iCount;
						bBuffer[i] = (byte) (lFF7F[i/2] & 0x0FF);
						bBuffer[i+1] = (byte) ((lFF7F[i/2] & 0x0FF00) >> 8);
					}
					else
					{
						lBuffer[i/2] = lBuffer[i/2] / (long)btPCD[i/2];
						bBuffer[i] = (byte) (lBuffer[i/2] & 0x0FF);
						bBuffer[i+1] = (byte) ((lBuffer[i/2] & 0x0FF00) >> 8);
					}
				}
			}

			return iResult;
		}

		/// <summary>
		/// Up to 5 rounds, ending early after 70 elapsed seconds or 3 consecutive failed rounds; a
		/// good BERM read resets the failure count. A busy result (ERROR_FJ_WAIT_BEM_BUSY) does not
		/// count as a failure but still uses a round and its 0.04 progress step.
		/// </summary>
		public int GetBER(ref byte[] bBuffer, ref double dProgress)
		{
			byte MAX_RETRY = 5;
			byte MAX_RTY_CMD= 3;
			int iResult = 0;
			DFT_MeasureBER cmdBER = new DFT_MeasureBER(m_diTest, ref m_alCommandLIst);
			CReservedAreaExt cmdBERM = new CReservedAreaExt(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			cmdBERM.SecurityLevel = SecurityLevel;
			SoftReset cmdSoftReset = new SoftReset(m_diTest);
			byte iRtyCount = 0;
			byte iPassCount = 0;
			ulong[] llBuffer = new ulong[bBuffer.Length];
			ulong uiUpValue = 0;
			byte[] btPCD = new byte[(bBuffer.Length) / 2];

			DateTime t1, t2;
			TimeSpan ts;

			int TimerCounter = 0;
			int TimerMax = 70;					//unit is second

			double dTempProgress = 0.2 / (double)(MAX_RETRY);
			t1 = DateTime.Now;
			for(int i = 0; i < MAX_RETRY; i++)
			{
				t2 = DateTime.Now;
				ts = t2.Subtract(t1);
				// Elapsed time uses only the seconds and minutes parts, which covers the 70-second
				// limit.
				TimerCounter = ts.Seconds;
				TimerCounter += ts.Minutes * 60;
				if((TimerCounter >= TimerMax)||(iRtyCount >= MAX_RTY_CMD))
				{
					break;
				}

				iResult = cmdBER.IssueCommand(m_ptAtaIO);

				if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
				{
					uint[] uiBuf = new uint[256];
					iResult = cmdBERM.GetReserveAreaData(14, ref uiBuf);
					usBERMRdStatus = cmdBERM.usRdRsvAreaStatus;
					if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
					{
						byte[] bSignature = new byte[4];					
						bSignature[0] = (byte) (uiBuf[0] & 0x0FF);				
						bSignature[1] = (byte) (uiBuf[0] >> 8);				
						bSignature[2] = (byte) (uiBuf[1] & 0x0FF);				
						bSignature[3] = (byte) (uiBuf[1] >> 8);				
						string strSignature;
						strSignature = GetASCIIStr(bSignature, 0, 3);
						// A wrong tag ends the loop at once with ERROR_FJ_BER_TAG, though earlier
						// good rounds still make the method return success.
						if(strSignature == "BERM")
						{
							iRtyCount = 0;
							iPassCount++;
							for(int j = 0; j < bBuffer.Length; j+= 2)
							{
								// In byte offsets 16 to 48 (words 8 to 24) values above 9000 are
								// left out of the average and only the largest is kept. Other
								// values are summed byte by byte: low byte into llBuffer[j], high
								// byte into llBuffer[j+1].
								if((j >= 16 && j <= 48) && uiBuf[j/2] > 9000)
								{
									if(uiUpValue < uiBuf[j/2])
										uiUpValue = uiBuf[j/2]; 
								}
								else
								{
									btPCD[j/2]++;
									llBuffer[j] += uiBuf[j/2] & 0x0FF;
									llBuffer[j + 1] += (uiBuf[j/2] & 0x0FF00) >> 8;
								}
							}
						}
						else
						{
							iResult = (int) (ErrorHandle.ERROR_FJ_BER_TAG);
							break;
						}
					}
					else
					{
						iRtyCount = (byte)(iRtyCount + 1);
					}
				}
				else if(iResult != (int) (ErrorHandle.ERROR_FJ_WAIT_BEM_BUSY))
				{
					iRtyCount = (byte)(iRtyCount + 1);
				}

				dProgress += dTempProgress;
			}

			if(iPassCount > 0)
			{
				iResult = (int) (ErrorHandle.ERROR_NOERROR);
				iBER_PassCount = iPassCount;
			
			
				// Each byte is averaged on its own: readings 0x0203 and 0x0405 give low (3+5)/2 =
				// 4 and high (2+4)/2 = 3, so 0x0304. An in-range slot that only saw values above
				// 9000 instead gets the bytes of the largest such value added to what bBuffer
				// already holds there.
				for(int i = 0; i < bBuffer.Length; i+= 2)
				{
					if((i >= 16 && i<= 48) && btPCD[i/2] == 0)
					{
						bBuffer[i] += (byte) (uiUpValue & 0x0FF);
						bBuffer[i +1] += (byte) ((uiUpValue & 0x0FF00) >> 8);
					}
					else
					{
						bBuffer[i] = (byte) (llBuffer[i] / btPCD[i/2]);
						bBuffer[i+1] = (byte) (llBuffer[i+1] / btPCD[i/2]);
					}
				}
			}
			return iResult;
		}

	}
	/// <summary>
	/// Runs an ATA security erase and appends progress and error lines to strErrLog, which keeps
	/// growing across calls.
	/// </summary>
	public sealed class BrilanixSecurityErase:ATABrilanixTests
	{
		private enum EnumBrilanixProdType
		{
			Desktop = 1,
		}

		/// <summary>
		/// Word 89 of the IDENTIFY data, which in the ATA standard gives the security erase time in
		/// 2-minute units.
		/// </summary>
		private const int m_iPosSETime = 89;
		private int m_iSecurtyEraseTime;
		private string m_strErrLog;

		public BrilanixSecurityErase(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			m_alCommandLIst = alCommandList;
		}

		public string strErrLog
		{
			get
			{
				return m_strErrLog;
			}
		}

		/// <summary>
		/// Returns the last command or status result; failures are also appended to strErrLog as
		/// indented lines.
		/// </summary>
		public int SecurityErase(ref double m_Progress)
		{
			int iResult;
			int OpFinish = 0;	//dummy

			ATAIdentify cmdIdt = new ATAIdentify(m_diTest, ref m_alCommandLIst);
			iResult = cmdIdt.IssueCommand(m_ptAtaIO);
			if(iResult == (int) (ErrorHandle.ERROR_NOERROR))
			{
				m_iSecurtyEraseTime = (int)(cmdIdt.uiBuffer[m_iPosSETime]);
				// Converts 2-minute units to seconds with a 1.5 margin: a word value of 60 gives
				// 60*2*60*1.5 = 10800 seconds. A value of 0 skips the erase and returns the
				// identify result.
				m_iSecurtyEraseTime = (int)(m_iSecurtyEraseTime * 2 * 60 * 1.5);

				if(m_iSecurtyEraseTime != 0)
				{
					ushort oMode = 0x00;
					uint[] uiData = new uint[16];	

					{
						SecurityEraseUnit  cmdSTU = new SecurityEraseUnit(m_diTest, ref m_alCommandLIst) ;
						SecurityErasePrepare cmdSTP = new SecurityErasePrepare(m_diTest, ref m_alCommandLIst);
						// In ATA, SECURITY ERASE PREPARE must come right before SECURITY ERASE
						// UNIT, which is why the retry below issues it again.
						iResult = cmdSTP.IssueCommand(m_ptAtaIO);
						if( iResult == (int) (ErrorHandle.ERROR_NOERROR))
						{
							// For desktop products the 16-word buffer starts filled with 0x2020
							// and the password is packed two bytes per word, first byte high.
							// Bytes 0x41, 0x42, 0x43 give 0x4142 and then 0x4300, which the
							// odd-length step turns into 0x4320.
							if(m_Hddinfo.ProductType == (int)(EnumBrilanixProdType.Desktop))
							{
								uint[] uiByte = uiData;
								for(byte k = 0; k < uiByte.Length; k++)
								{
									uiByte[k] = 0x2020;
								}
								byte[] btPW = m_Hddinfo.bPassword;
								for(int j = 0; j < btPW.Length; j++)
								{
									if(j % 2 == 0)
									{
										uiByte[j/2] = (uint) btPW[j]<<8;
									}
									else
									{
										uiByte[j/2] = uiByte[j/2]|btPW[j];
									}
									if(j + 1 >= btPW.Length)
										break;
					
								}
								if(btPW.Length % 2 == 1)
								{
									int iPos = btPW.Length / 2;
									uiByte[iPos] = uiByte[iPos] & 0xFF00;
									uiByte[iPos] = uiByte[iPos] | 0x0020;
								}
								cmdSTU.SetDataBuffer(oMode, uiByte);
								iResult = cmdSTU.IssueCommand(m_ptAtaIO);
								// If the erase in mode 0 fails, prepare and erase are repeated in
								// mode 0x0100; only an ERROR_CMD_ERROR from that retry starts the
								// polling loop.
								if(iResult != (int) (ErrorHandle.ERROR_NOERROR))
								{
									oMode = 0x0100;
								
									iResult = cmdSTP.IssueCommand(m_ptAtaIO);

									cmdSTU.SetDataBuffer(oMode, uiByte);

									iResult = cmdSTU.IssueCommand(m_ptAtaIO);

									if(iResult == (int) (ErrorHandle.ERROR_CMD_ERROR))
										OpFinish = (int) (ErrorHandle.ERROR_CMD_ERROR);
								}								
							}
							else
							{
								// Other products send a 32-word zero buffer in mode 0x0100 once,
								// with no retry and no polling.
								oMode = 0x0100;

								uint[] uiByte = new uint[32];
								for(int j = 0; j < uiByte.Length; j++)
								{
									uiByte[j] = 0x0000;
								}
								cmdSTU.SetDataBuffer(oMode, uiByte);

								iResult = cmdSTU.IssueCommand(m_ptAtaIO);
							}

							int iTime = 0;
							DateTime t1, t2;
							t1 = DateTime.Now;

							// Polls every 10 seconds until the status is neither ERROR_CMD_ERROR
							// nor ERROR_FJ_ABORT_ERROR, an abort is seen, or the elapsed time
							// passes m_iSecurtyEraseTime. Progress is elapsed time over the limit:
							// 5400 of 10800 seconds gives 0.5.
							if(OpFinish == (int) (ErrorHandle.ERROR_CMD_ERROR))
							{
								while(iTime <= m_iSecurtyEraseTime)
								{
                                    OpFinish = cmdSTU.GetStatus(ref m_ptAtaIO);
									if((OpFinish != (int) (ErrorHandle.ERROR_CMD_ERROR)) && (OpFinish != (int) (ErrorHandle.ERROR_FJ_ABORT_ERROR) ))
									{
										m_strErrLog += "         Security Erase Unit Complete\r\n";
										iResult = OpFinish;
										break;
									}
									if(iTime > m_iSecurtyEraseTime)
									{
										SoftReset cmdSRST = new SoftReset(m_diTest);
										cmdSRST.IssueCommand(m_ptAtaIO);
										m_strErrLog += "         Security Erase Unit Time Over\r\n";
										iResult = OpFinish;
										break;				
									}
									if(OpFinish == (int) (ErrorHandle.ERROR_FJ_ABORT_ERROR) )
									{
										m_strErrLog += "         Security Erase Unit Error\r\n";
										iResult = OpFinish;
										break;
									}								


									t2 = DateTime.Now;
									TimeSpan ts;
									ts = t2.Subtract(t1);
									iTime = ts.Seconds;
									iTime += ts.Minutes * 60;
									iTime += ts.Hours * 60 * 60;
			
									m_Progress = (double)iTime / (double)m_iSecurtyEraseTime;
						
									System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10)) ;

								}
								// On timeout the drive gets a soft reset and the method returns
								// the last polled status.
								if(iTime> m_iSecurtyEraseTime)
								{
									SoftReset cmdSRST = new SoftReset(m_diTest);
									cmdSRST.IssueCommand(m_ptAtaIO);
									m_strErrLog += "         Security Erase Unit Time Over\r\n";
									iResult = OpFinish;
								}
							}
							else if(iResult == (int) (ErrorHandle.ERROR_FJ_ABORT_ERROR) )
							{
								// When polling did not run, an abort result from the erase command
								// is logged and followed by a soft reset.
								m_strErrLog += "         Security Erase Unit Error\r\n";
								SoftReset cmdSRST = new SoftReset(m_diTest);
								cmdSRST.IssueCommand(m_ptAtaIO);
							}
						}
						else
						{
							m_strErrLog += "         Security Erase Prepare Error\r\n";
						}
					}	
				}
				else
				{
					m_strErrLog += "         Security Erase Time Error  Time = 0 !\r\n";
				}
			}
			else
			{
				m_strErrLog += "         Identify Command Fail\r\n";
			}
			return iResult;
		}

	}
}
