using System;
using System.Collections;

namespace NorteVex.SMARTPersistent
{
	public class KurofuneVSMART : PersistentDecode
	{
		public KurofuneVSMART()
		{
		}

		#region Public Method

		/// <summary>
		/// Decode the SMART persistent data.
		/// </summary>
		/// <param name="uiDat">SMART persistent raw data</param>
		public override void SMARTReadRawDataSet(uint[] uiDat)
		{
			// A fresh record is built on every call, so nothing from an earlier decode carries
			// over into the report, the log summary or the CSV values.
			KRRaw = new KurofuneSMARTRawData();
			KRRaw.Reset();

			//----------------------------
			//	Set buffer
			//----------------------------
			byte[] uirefDat = new byte[512];

			// Only the first 256 words are read, so uiDat must hold at least 256 entries or this
			// loop throws IndexOutOfRangeException. Words past 256 are ignored.
			for (int i = 0; i < 256; i++ )
			{
				// Each 16-bit input word is split high byte first, so the 512-byte buffer is
				// big-endian per word. Swapping these two lines would shift every multi-byte field
				// read below and corrupt all decoded values.
				uirefDat[i*2]	= (byte)(uiDat[i] >> 8);
				uirefDat[i*2+1] = (byte)(uiDat[i] & 0x00ff);
			}

			//----------------------------
			//	Decode
			//----------------------------

			// SMART Status Flags
			int index = 8;
			// Decoding starts at byte offset 8, so the first eight bytes of the buffer are
			// skipped. Each helper call advances index by the size it reads, which means every
			// read below depends on all earlier reads keeping their width and order.
			KRRaw.SmartStatus = usRawDataSet(ref index, uirefDat);

			//----------------------------
			//	SMART Threshold Data Format
			//----------------------------

			//	0	Read Error Rate - Optional
			KRRaw.Thresholds.RdErrRate = bRawDataSet(ref index, uirefDat);
			//	1	Throughput Performance - Optional
			KRRaw.Thresholds.ThroughputDurODC = bRawDataSet(ref index, uirefDat);
			//	2	Spin Up Time
			KRRaw.Thresholds.SpinUpTime = bRawDataSet(ref index, uirefDat);
			//	3	Start/Stop Count (obsolete)
			KRRaw.Thresholds.STStopCnt = bRawDataSet(ref index, uirefDat);
			//	4	Reallocated Sector Count
			KRRaw.Thresholds.ReasSecCnt = bRawDataSet(ref index, uirefDat);
			//	5	Seek Error Rate - Optional
			KRRaw.Thresholds.SeekErrRate = bRawDataSet(ref index, uirefDat);
			//	6	Seek Time Performance - Optional
			KRRaw.Thresholds.SeektimeDurODC = bRawDataSet(ref index, uirefDat);
			//	7	Power-on Hours Count - Optional
			KRRaw.Thresholds.PORHr = bRawDataSet(ref index, uirefDat);
			//	8	Spin Retry Count - Optional
			KRRaw.Thresholds.SpinRetryCnt = bRawDataSet(ref index, uirefDat);
			//	9	Power Cycle Count
			KRRaw.Thresholds.PwcycleCnt = bRawDataSet(ref index, uirefDat);
			//	10 	Power-off Retract Cycles (Power-off retract count/Emergency unloads)
			KRRaw.Thresholds.PwoffRetCnt = bRawDataSet(ref index, uirefDat);
			//	11	Load/Unload Cycles (Load/Unload cycle count)
			KRRaw.Thresholds.LoadcycleCnt = bRawDataSet(ref index, uirefDat);
			//	12	Temperature
			KRRaw.Thresholds.Temp = bRawDataSet(ref index, uirefDat);
			//	13	Realloc Event Count
			KRRaw.Thresholds.RealEvtCnt = bRawDataSet(ref index, uirefDat);
			//	14	Current Pending Sector Count
			KRRaw.Thresholds.PendSecCnt = bRawDataSet(ref index, uirefDat);
			//	15	Off-line Scan Uncorrectable Sectors count
			KRRaw.Thresholds.UnSecCntDurRDScan = bRawDataSet(ref index, uirefDat);
			//	16	Ultra DMA CRC Error Count
			KRRaw.Thresholds.UltraDMACRCErrCnt = bRawDataSet(ref index, uirefDat);
			//	17	Spindle Run Current
			KRRaw.Thresholds.SpindleRunCurrent = bRawDataSet(ref index, uirefDat);
			//	18	Gross Seek Error Count
			KRRaw.Thresholds.GrossSeekErrCnt = bRawDataSet(ref index, uirefDat);
			//	19	Gross Load Error Count
			KRRaw.Thresholds.GrossLoadErrCnt = bRawDataSet(ref index, uirefDat);
			//	20	Gross Spinup Error Count
			KRRaw.Thresholds.GrossSpinUpErrCnt = bRawDataSet(ref index, uirefDat);
			//	21	Servo Release Unexpected Error Count
			KRRaw.Thresholds.ServoRelUnExpErrCnt = bRawDataSet(ref index, uirefDat);
			//	22	Unlock / Misread Count
			KRRaw.Thresholds.UnlockMisRdCnt = bRawDataSet(ref index, uirefDat);
			//	23	Flash ROM ECC Correction
			KRRaw.Thresholds.FlashROMECCCrct = bRawDataSet(ref index, uirefDat);
			//	24	Load Hours
			KRRaw.Thresholds.LoadHrs = bRawDataSet(ref index, uirefDat);
			//	25	Load Retries
			KRRaw.Thresholds.LoadRetries = bRawDataSet(ref index, uirefDat);
			//	26	Load In Time
			KRRaw.Thresholds.LoadinTime = bRawDataSet(ref index, uirefDat);
			//	27	GMR Head Amplitude
			KRRaw.Thresholds.GMRHeadAmp = bRawDataSet(ref index, uirefDat);
			//	28	Reserved
			KRRaw.Thresholds.Reserved1 = bRawDataSet(ref index, uirefDat);
			//	29	Reserved
			KRRaw.Thresholds.Reserved2 = bRawDataSet(ref index, uirefDat);

			//----------------------------
			//	Device Attribute Data Format
			//----------------------------

			//	230	Power cycle count (ID/Attribute value = C0h/192)
			KRRaw.PwCycleCnt = uiRawDataSet(ref index, uirefDat);
			//	231	Start/stop count (ID/Attribute value = 03h/ 3)
			KRRaw.STStopCnt = uiRawDataSet(ref index, uirefDat);
			//	232	Worst attribute value for Reassigned_Sector_Count (05h)
			KRRaw.WstValforReasCnt = bRawDataSet(ref index, uirefDat);
			//	233	Worst attribute value for  Throughput_Performance (02h)
			KRRaw.WstValforThroughput = bRawDataSet(ref index, uirefDat);
			//	234	Worst attribute value for  Seek_Time_Performance (08h)
			KRRaw.WstValforSeekTime = bRawDataSet(ref index, uirefDat);
			//	235	Cumulated spinup raw count
			for (int i=0; i<3; i++) {
				// Each cumulative counter takes three 16-bit words, stored at [0], [1] and [2] in
				// buffer order. VendorSMARTOut prints them in reverse, [2] first and [0] last.
				KRRaw.CumulSpinuprawCnt[i] = usRawDataSet(ref index, uirefDat);
			}
			//	236	Spinup count in partition 0	(SPNCEPUCNT)
			KRRaw.SpinUpCntinPart0 = usRawDataSet(ref index, uirefDat);
			//	237	Last spin-up time (ID 03h/Attribute 3)
			KRRaw.LastSpinUptime = usRawDataSet(ref index, uirefDat);
			//	238	Worst attribute value for Spin_Up_Time (03h)
			KRRaw.WstValforSpinUp = bRawDataSet(ref index, uirefDat);
			//	239	Spin-up reference value  
			KRRaw.SpinUpRefVal = usRawDataSet(ref index, uirefDat);
			//	240	Cumulated spin-up retry count
			for (int i=0; i<3; i++) {
				KRRaw.CumulSpinUpRetrycnt[i] = usRawDataSet(ref index, uirefDat);
			}
			//	241	Spin-up retry count in partition
			KRRaw.SpinUpCntinPart1 = usRawDataSet(ref index, uirefDat);
			//	242	Last spin-up retry count
			KRRaw.LastRetryCnt = usRawDataSet(ref index, uirefDat);
			//	243	Worst attribute value for Spin_Retry_Count (08h)
			KRRaw.WstValforSpinUpRetry = bRawDataSet(ref index, uirefDat);
			//	244	Cumulated read error count  (ID/Attribute value = 01h/1)
			for (int i=0; i<3; i++) {
				KRRaw.CumulRdErrCnt[i] = usRawDataSet(ref index, uirefDat);
			}
			//	245	Number of blocks read 	in partition 0 (RDERCEPUCNT)
			KRRaw.ofblksRdinPart0 = uiRawDataSet(ref index, uirefDat);
			//	246	Worst attribute value for Read_Error_Rate (01h)
			KRRaw.WstValforRdErrRate = bRawDataSet(ref index, uirefDat);
			//	247	Cumulated seek error count
			for (int i=0; i<3; i++) {
				KRRaw.CumulSeekErrCnt[i] = usRawDataSet(ref index, uirefDat);
			}
			//	248	Number of seek in partition 0	(SEKCNT)
			KRRaw.ofSeekCntinPart0 = uiRawDataSet(ref index, uirefDat);
			//	249	Worst attribute value for Seek_Error_Rate (07h)
			KRRaw.WstValforSeekErrate = bRawDataSet(ref index, uirefDat);
			//	250	Cumulated Ultra DMA CRC error count (ID/Attribute value=C7h/199)
			for (int i=0; i<3; i++) {
				KRRaw.CumulCRCErrCnt[i] = usRawDataSet(ref index, uirefDat);
			}
			//	251	Number of blocks UltraDMA in partition 0 (ERUDMACNT)
			KRRaw.ofBlksUltraDMAinPart0 = uiRawDataSet(ref index, uirefDat);
			//	252	Worst attribute value for CRC Error (C7h)
			KRRaw.WstValforCRCErr = bRawDataSet(ref index, uirefDat);
			//	253	Total ecc error count   
			KRRaw.TotalofCRCErr = uiRawDataSet(ref index, uirefDat);
			//	254	Ultra dma flag   
			KRRaw.CRCErrFlag = bRawDataSet(ref index, uirefDat);
			//	255	PORHRS1	     
			KRRaw.PorHrs1 = uiRawDataSet(ref index, uirefDat);
			//	256	PORHRS2(low 2byte value = word)	     
			KRRaw.PorHrs2 = usRawDataSet(ref index, uirefDat);
			//	257	Worst attribute value for Current_Pending_Sector (C5h)
			KRRaw.WstforPendSecorCnt = bRawDataSet(ref index, uirefDat);
			//	258	Cumulated medium scan Error count (40bit) or COORERCT from ODC scan 
			KRRaw.RdScanUncorErrCnt = uiRawDataSet(ref index, uirefDat);
			//	259	Worst attribute value for Offline_Uncorrectable (C6h)
			KRRaw.WstforRdScanUncor = bRawDataSet(ref index, uirefDat);
			//	260	Worst attribute value for GMRHeadAmpl (xxh)
			KRRaw.WstforHeadAMP = bRawDataSet(ref index, uirefDat);
			//	261	Worst attribute value for Temperature (C2h/194)
			KRRaw.WstforTemp = bRawDataSet(ref index, uirefDat);
			//	262	ODCSTS
			KRRaw.ODCStatus = usRawDataSet(ref index, uirefDat);
			//	263	Worst attribute value for Reallocated_Event_Count (C4h)
			KRRaw.WstforRealEvt = bRawDataSet(ref index, uirefDat);
			//	264	ODCRUNTIME (16 bit) value ODC scan run time in ms.
			KRRaw.ODCRuntime = usRawDataSet(ref index, uirefDat);
			//	265	ODCTIME value of sequential seek time in ms during ODC scan.
			KRRaw.ODCSeekTime = usRawDataSet(ref index, uirefDat);
			//	266	ODCRDTIME value of media scan time in ms during ODC scan.
			KRRaw.ODCRdScantime = usRawDataSet(ref index, uirefDat);
			//	267	REFTIMERD ODC scan
			KRRaw.ReftimeforODCRdScan = usRawDataSet(ref index, uirefDat);
			//	268	REFTIMESS short test
			KRRaw.ReftimeforShortSelftest = usRawDataSet(ref index, uirefDat);
			//	269	REFTIMEES Extended test
			KRRaw.ReftimeforExtendSelftest = usRawDataSet(ref index, uirefDat);
			//	270	PORECC RAW STATS 1
			KRRaw.PORECCStatus1 = usRawDataSet(ref index, uirefDat);
			//	271	PORECC RAW STATS 2
			KRRaw.PORECCStatus2 = usRawDataSet(ref index, uirefDat);
			//	272	PORECC Power cycle count (at time of the first POREC)
			KRRaw.PORECCPwCycleCnt = uiRawDataSet(ref index, uirefDat);
			//	273	PORECC CNT
			KRRaw.PORECCCnt = usRawDataSet(ref index, uirefDat);
			//	274	LOADHR Loaded hours
			KRRaw.LoadHr = uiRawDataSet(ref index, uirefDat);
			//	275	LOADSECNT
			KRRaw.LoadSecnt = usRawDataSet(ref index, uirefDat);
			//	276	LOADUCNT
			KRRaw.LoadUnloadCnt = uiRawDataSet(ref index, uirefDat);
			//	277	PWRRTRCNT
			KRRaw.PwOffRetractCnt = uiRawDataSet(ref index, uirefDat);
			//	278	EUFIL
			KRRaw.ofEmergencyUnload = usRawDataSet(ref index, uirefDat);
			//	279	PUSHOUTCNT
			KRRaw.PushOuterCnt = usRawDataSet(ref index, uirefDat);
			//	280	Cumulated load retry count
			for (int i=0; i<3; i++) {
				KRRaw.CumulLoadRetryCnt[i] = usRawDataSet(ref index, uirefDat);
			}
			//	281	Number of ULRTRIAL in partition 0
			KRRaw.ofLoadCntinPart0 = usRawDataSet(ref index, uirefDat);
			//	282	Last load retry count
			KRRaw.LastLoadRetryCnt = usRawDataSet(ref index, uirefDat);
			//	283	Worst attribute value for Load_Retry_Count(xxh)  
			KRRaw.WstValforLoadRetryCnt = bRawDataSet(ref index, uirefDat);
			//	284	Cumulated load in time（ID/Attribute value= 23h/35)
			for (int i=0; i<3; i++) {
				KRRaw.CumulLoadCnt[i] = usRawDataSet(ref index, uirefDat);
			}
	
			//	285	Last load in time
			KRRaw.LastLoadinttime = usRawDataSet(ref index, uirefDat);
			//	286	Worst attribute value for Load_In_Time(xxh) 
			KRRaw.WstValforLoadingTime = bRawDataSet(ref index, uirefDat);
			//	287	Low Temp
			KRRaw.LowestTemp = usRawDataSet(ref index, uirefDat);
			//	288	High Temp
			KRRaw.HighestTemp = usRawDataSet(ref index, uirefDat);
			//	289	ODCCAP
			KRRaw.ODCCapabirity = usRawDataSet(ref index, uirefDat);
			//	290	Gross Seek error count	(ID/Attribute value = BCh/188)
			KRRaw.GrossSeekErrCnt = usRawDataSet(ref index, uirefDat);
			//	291	Gross Seek count
			KRRaw.GrossSeekCnt = uiRawDataSet(ref index, uirefDat);
			//	292	Gross Load error count	(ID/Attribute value = BDh/189)
			KRRaw.GrossLoadErrCnt = usRawDataSet(ref index, uirefDat);
			//	293	Gross Load count
			KRRaw.GrossLoadCnt = uiRawDataSet(ref index, uirefDat);
			//	294	Gross Spinup error count	(ID/Attribute value = BEh/190)
			KRRaw.GrossSpinUpErroCnt = usRawDataSet(ref index, uirefDat);
			//	295	Gross Spinup count
			KRRaw.GrossSpinUpCnt = uiRawDataSet(ref index, uirefDat);
			//	296	TRKERRCNT
			KRRaw.TrackErrCnt = usRawDataSet(ref index, uirefDat);
			//	297	RVOVERRNCNT
			KRRaw.SAOverrunCnt = usRawDataSet(ref index, uirefDat);
			//	298	PFLIPCNT
			KRRaw.PolarityFlipCnt = usRawDataSet(ref index, uirefDat);
			//	299	RVCUMLKCNT1 (RDLOCCOUNT in Advantex)
			KRRaw.CumulUnlockCnt1 = usRawDataSet(ref index, uirefDat);
			//	300	RVCUMLKCNT0 (RDLOCCOUNT in Advantex)
			KRRaw.CumulUnlockCnt0 = usRawDataSet(ref index, uirefDat);
			//	301	RVCUMMS1 (RDMERCNT in Advantex)
			KRRaw.CumulMisRdCnt1 = usRawDataSet(ref index, uirefDat);
			//	302	RVCUMMS0	
			KRRaw.CumulMisRdCnt0 = usRawDataSet(ref index, uirefDat);
			//	303	RVUTYPART1
			KRRaw.RevCntPart1 = usRawDataSet(ref index, uirefDat);
			//	304	RVUTYPART2
			KRRaw.RevCntPart0 = usRawDataSet(ref index, uirefDat);
			//	305	ECCCRCT (ID/Attribute value = C3h/195, 1 byte Norm Value)
			KRRaw.ECCCrctCnt = usRawDataSet(ref index, uirefDat);
			//	306	E-Log problem offset of ECC corrected location
			KRRaw.ECCCrectedLocation = usRawDataSet(ref index, uirefDat);
			//	307	E-Log problem pattern of ECC corrected data
			KRRaw.ECCCrectedData = usRawDataSet(ref index, uirefDat);
			//	308	reference E-Log hour counter for D-DST
			KRRaw.ErrlogRefHrforDELLDST = usRawDataSet(ref index, uirefDat);
			//	309	reference Random Read time for D-DST in ms
			KRRaw.RndRdreftimeforDELLDST = usRawDataSet(ref index, uirefDat);
			//	310	reference ServoMark error number for D-DST
			KRRaw.ServoMarkrefforDELLDST = usRawDataSet(ref index, uirefDat);
			//	311	reference Graycode error number for D-DST
			KRRaw.GrayCoderefforDELLDST = usRawDataSet(ref index, uirefDat);
			//	312	D-DST current segment (only diagnostic test will be record)
			KRRaw.DELLDSTCurSeg = usRawDataSet(ref index, uirefDat);
			//	313	rtc_save_RndRdST (D_DST save point)
			KRRaw.rtcsaveRndRdST = uiRawDataSet(ref index, uirefDat);

			//	314	(Reserved)
			for (int i = 0; i < 198; i++)
			{
				// These byte reads only move index forward; their results are discarded. The count
				// of 198 brings index to the offset where the attribute flag entries begin, so
				// changing any field width above also needs this count adjusted.
				bRawDataSet(ref index, uirefDat);
			}

			//----------------------------
			//	SMART Threshold Attribute Flag Entry Format
			//----------------------------

			//	512	Read Error Rate
			KRRaw.AttrFlagEnt.RdErrRate = usRawDataSet(ref index, uirefDat);
			//	514	Throughput Performance
			KRRaw.AttrFlagEnt.ThroughputDurODC = usRawDataSet(ref index, uirefDat);
			//	516	Spin Up Time
			KRRaw.AttrFlagEnt.SpinUpTime = usRawDataSet(ref index, uirefDat);
			//	518	Start / Stop Count
			KRRaw.AttrFlagEnt.STStopCnt = usRawDataSet(ref index, uirefDat);
			//	520	Reallocated Sectors Count
			KRRaw.AttrFlagEnt.ReasSecCnt = usRawDataSet(ref index, uirefDat);
			//	522	Seek Error Rate
			KRRaw.AttrFlagEnt.SeekErrRate = usRawDataSet(ref index, uirefDat);
			//	524	Seek Time Performance Counter
			KRRaw.AttrFlagEnt.SeektimeDurODC = usRawDataSet(ref index, uirefDat);
			//	526	Power-On Hours
			KRRaw.AttrFlagEnt.PORHr = usRawDataSet(ref index, uirefDat);
			//	528	Spin Retry Count
			KRRaw.AttrFlagEnt.SpinRetryCnt = usRawDataSet(ref index, uirefDat);
			//	530	Power Cycle Count
			KRRaw.AttrFlagEnt.PwCycleCnt = usRawDataSet(ref index, uirefDat);
			//	532	PowerOff Retract Count
			KRRaw.AttrFlagEnt.PwOffRetCnt = usRawDataSet(ref index, uirefDat);
			//	534	Load/Unload Cycle Count
			KRRaw.AttrFlagEnt.LoadcycleCnt = usRawDataSet(ref index, uirefDat);
			//	536	Current Internal Temperature
			KRRaw.AttrFlagEnt.Temp = usRawDataSet(ref index, uirefDat);
			//	538	Reallocation Event Count
			KRRaw.AttrFlagEnt.RealEvtCnt = usRawDataSet(ref index, uirefDat);
			//	540	Current Pending Sector Count
			KRRaw.AttrFlagEnt.PendSecCnt = usRawDataSet(ref index, uirefDat);
			//	542	Uncorrectable Sector Count during Read Scan
			KRRaw.AttrFlagEnt.UncSecCntDurRdScan = usRawDataSet(ref index, uirefDat);
			//	544	UltraDMA CRC Error Counter
			KRRaw.AttrFlagEnt.UltraDMACRCErrCnt = usRawDataSet(ref index, uirefDat);
			//	546	SpindleRunCurrent
			KRRaw.AttrFlagEnt.SpindleRunCurrent = usRawDataSet(ref index, uirefDat);
			//	548	Gross Seek Error Count
			KRRaw.AttrFlagEnt.GrossSeekErrCnt = usRawDataSet(ref index, uirefDat);
			//	550	Gross Load Error Count
			KRRaw.AttrFlagEnt.GrossLoadErrCnt = usRawDataSet(ref index, uirefDat);
			//	552	Gross Spinup Error Count
			KRRaw.AttrFlagEnt.GrossSpinUpErrCnt = usRawDataSet(ref index, uirefDat);
			//	554	Servo Release Unexpected Error Count
			KRRaw.AttrFlagEnt.ServoRelUnExpErrCnt = usRawDataSet(ref index, uirefDat);
			//	556	Unlock / Misread Count
			KRRaw.AttrFlagEnt.UnlockMisRdCnt = usRawDataSet(ref index, uirefDat);
			//	558	Flash ROM ECC Error Count (FECCEF)
			KRRaw.AttrFlagEnt.FlashROMECCCrct = usRawDataSet(ref index, uirefDat);
			//	560 Load Hours
			KRRaw.AttrFlagEnt.LoadHrs = usRawDataSet(ref index, uirefDat);
			//	562	Load Retry
			KRRaw.AttrFlagEnt.LoadRetries = usRawDataSet(ref index, uirefDat);
			//	564	Load In Time
			KRRaw.AttrFlagEnt.LoadinTime = usRawDataSet(ref index, uirefDat);
			//	566	Head Ampritude
			KRRaw.AttrFlagEnt.GMRHeadAmp = usRawDataSet(ref index, uirefDat);
			//	568	Reserved
			KRRaw.AttrFlagEnt.Reserve1 = usRawDataSet(ref index, uirefDat);
			//  570 Reserved
			KRRaw.AttrFlagEnt.Reserve2 = usRawDataSet(ref index, uirefDat);

			//	572	SMART revision counter
			KRRaw.SMARTRevs = usRawDataSet(ref index, uirefDat);

			// Runs last because it copies PorHrs1 and PorHrs2, which are only filled in the middle
			// of the decode above.
			SetPowerOnHours();
		}

		/// <summary>
		/// Output of the decoded SMART persistent data.
		/// </summary>
		/// <returns>string for output of the SMART persistent information</returns>
		public override string VendorSMARTOut()
		{
			// These labels are fixed text placed in parentheses after the cumulative counters.
			// They are literals here and are never read from the drive data.
			string infostr = "5";
			string errrtstr = "12A05Fh";
			string seektimstr = "50000";
			string unldentstr = "50";
			string unldtimstr = "1F40h";
			string tmpstr = "";

			//----------------------------
			//	機能項目毎に、情報を出力する
			//----------------------------

			tmpstr += "  +------------------------------------------------------------------------------+\r\n";
			tmpstr += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
			tmpstr += "  +------------------------------------------------------------------------------+\r\n";
			// Bit 1 of the status word decides whether attribute autosave is reported as enabled
			// or disabled. No other bit of SmartStatus is shown in the report.
			if ((KRRaw.SmartStatus & 0x0002) == 0)
				tmpstr += "      Attribute Autosave            : disabled\r\n";
			else
				tmpstr += "      Attribute Autosave            : enabled\r\n";

			tmpstr += "      Power cycle count             : " + KRRaw.PwCycleCnt.ToString("") + "\r\n";
			tmpstr += "      Start/stop count              : " + KRRaw.STStopCnt.ToString("") + "\r\n";
			tmpstr += "      Total spinup time             : "
					+ KRRaw.CumulSpinuprawCnt[2].ToString("")
					+ "(" + KRRaw.SpinUpCntinPart0.ToString("X") + "h) "
					+ KRRaw.CumulSpinuprawCnt[1].ToString("") + "(" + infostr + ") " 
					+ KRRaw.CumulSpinuprawCnt[0] + "(" + infostr + ") \r\n";
			// LastSpinUptime is stored in units of 100 ms, so a raw value of 37 is printed as 3700
			// ms.
			tmpstr += "      Last spinup time              : " + KRRaw.LastSpinUptime*100 + " ms\r\n";
			tmpstr += "      Spin refernce                 : " + KRRaw.SpinUpRefVal.ToString("") + "\r\n";
			tmpstr += "      Total spin retries            : "
					+ KRRaw.CumulSpinUpRetrycnt[2].ToString("")
					+ "(" + KRRaw.SpinUpCntinPart1.ToString("X") + "h) "
					+ KRRaw.CumulSpinUpRetrycnt[1].ToString("") + "(" + infostr + ") " 
					+ KRRaw.CumulSpinUpRetrycnt[0].ToString("") + "(" + infostr + ") \r\n";
			tmpstr += "      Last spin retry count         : " + KRRaw.LastRetryCnt.ToString("") + "\r\n";
			tmpstr += "      Read error count              : "
					+ KRRaw.CumulRdErrCnt[2].ToString("")
					+ "(" + KRRaw.ofblksRdinPart0.ToString("X") + "h) "
					+ KRRaw.CumulRdErrCnt[1].ToString("") + "(" + errrtstr + ") " 
					+ KRRaw.CumulRdErrCnt[0].ToString("") + "(" + errrtstr + ") \r\n";
			tmpstr += "      Seek error count              : "
					+ KRRaw.CumulSeekErrCnt[2].ToString("")
					+ "(" + KRRaw.ofSeekCntinPart0.ToString("X") + "h) "
					+ KRRaw.CumulSeekErrCnt[1].ToString("") + "(" + seektimstr + ") " 
					+ KRRaw.CumulSeekErrCnt[0].ToString("") + "(" + seektimstr + ") \r\n";
			tmpstr += "      CRC error count               : "
					+ KRRaw.CumulCRCErrCnt[2].ToString("")
					+ "(" + KRRaw.ofBlksUltraDMAinPart0.ToString("X") + "h) "
					+ KRRaw.CumulCRCErrCnt[1].ToString("") + "(" + unldtimstr + ") " 
					+ KRRaw.CumulCRCErrCnt[0].ToString("") + "(" + unldtimstr + ") \r\n";
			tmpstr += "      Total CRC error count         : " + KRRaw.TotalofCRCErr.ToString("") + "\r\n";
			// Only bit 0 of the flag byte is tested; all higher bits are ignored when choosing the
			// text.
			if ((KRRaw.CRCErrFlag & 0x01) == 1)
				tmpstr += "      Ultra DMA flag                : ultra was done\r\n";
			else
				tmpstr += "      Ultra DMA flag                : no ultra\r\n";
			// PorHrs1 holds whole hours. For example, 50 hours prints as 2 day(s) and 2 hours,
			// since 50 / 24 = 2 and 50 % 24 = 2.
			int pw_oh_day = (int)(KRRaw.PorHrs1 / 24), pw_oh_hh = (int)(KRRaw.PorHrs1 % 24);
			// PorHrs2 counts tenths of a second, so 600 units make one minute. For example, 1234
			// gives 1234 / 600 = 2 minutes and 1234 % 600 / 10 = 3 seconds, and the line shows
			// 1234 / 10 = 123 sec.
			int pw_oh_mm = KRRaw.PorHrs2 / 600, pw_oh_ss = KRRaw.PorHrs2 % 600 / 10;
			tmpstr += "      Power on hours                : " + KRRaw.PorHrs1.ToString("") + " hours / " + KRRaw.PorHrs2 / 10
				+ " sec (" + pw_oh_day + " day(s)," + pw_oh_hh + ":" + pw_oh_mm + "." + pw_oh_ss  + ")\r\n";
			tmpstr += "      Read Scan Uncorr. Error       : " + KRRaw.RdScanUncorErrCnt.ToString("") + "\r\n";
			tmpstr += "      ODC Status                    : " + KRRaw.ODCStatus.ToString("X") + "h\r\n";
			tmpstr += "      ODC Runtime                   : " + KRRaw.ODCRuntime.ToString("X") + "h\r\n";
			tmpstr += "      ODC Sequential Seek           : " + KRRaw.ODCSeekTime.ToString("X") + "h\r\n";
			tmpstr += "      ScanTimer                     : " + KRRaw.ODCRdScantime.ToString("X") + "h\r\n";
			tmpstr += "      Reference time for ODC Rd Scan: " + KRRaw.ReftimeforODCRdScan.ToString("X4") + "h\r\n";
			tmpstr += "      Reference time for Short Self : " + KRRaw.ReftimeforShortSelftest.ToString("X4") + "h\r\n";
			tmpstr += "      Reference time for Ext Self   : " + KRRaw.ReftimeforExtendSelftest.ToString("X4") + "h\r\n";
			tmpstr += "      POR ECC Status                : " + KRRaw.PORECCStatus1.ToString("X") + "h / " + KRRaw.PORECCStatus2.ToString("X") + "h\r\n";
			tmpstr += "      POR ECC PowerCycle count      : " + KRRaw.PORECCPwCycleCnt.ToString("X") + "h\r\n";
			tmpstr += "      POR ECC count                 : " + KRRaw.PORECCCnt.ToString("X") + "h\r\n";
			// Loaded time uses the same split as power-on time: hours in LoadHr and tenths of a
			// second in LoadSecnt. Unlike the power-on line, these fields are zero-padded to two
			// digits.
			int hded_day = (int)(KRRaw.LoadHr / 24), hded_hh = (int)(KRRaw.LoadHr % 24);
			int hded_mm = KRRaw.LoadSecnt / 600, hded_ss = KRRaw.LoadSecnt % 600 / 10;
			tmpstr += "      Loaded hours                  : " + KRRaw.LoadHr.ToString("") + " hours / " 
				+ KRRaw.LoadSecnt / 10 + " sec " + "(" + hded_day + " day(s)," + hded_hh.ToString("D2") + ":" 
				+ hded_mm.ToString("D2") + "." + hded_ss.ToString("D2")  + ")\r\n";
			tmpstr += "      Load/unload count             : " + KRRaw.LoadUnloadCnt.ToString("") + "\r\n";
			tmpstr += "      Power-off retract count       : " + KRRaw.PwOffRetractCnt.ToString("") + "\r\n";
			tmpstr += "      Emergency unload count        : " + KRRaw.ofEmergencyUnload.ToString("") + "\r\n";
			tmpstr += "      Push outer count              : " + KRRaw.PushOuterCnt.ToString("") + "\r\n";
			tmpstr += "      Total load retry count        : "
					+ KRRaw.CumulLoadRetryCnt[2].ToString("")
					+ "(" + KRRaw.ofLoadCntinPart0.ToString("X") + "h) "
					+ KRRaw.CumulLoadRetryCnt[1].ToString("") + "(" + unldentstr + ") " 
					+ KRRaw.CumulLoadRetryCnt[0].ToString("") + "(" + unldentstr + ") \r\n";
			tmpstr += "      Last load retry count         : " + KRRaw.LastLoadRetryCnt.ToString("") + "\r\n";
			// The three load-in words are joined with no separator, so "1", "23" and "4" print as
			// "1234" and the word boundaries cannot be told apart.
			tmpstr += "      Total load-in time            : "
					+ KRRaw.CumulLoadCnt[2].ToString("")
					+ KRRaw.CumulLoadCnt[1].ToString("")
					+ KRRaw.CumulLoadCnt[0].ToString("")
					+ "\r\n";
			// Same 100 ms unit as the last spin-up time, so a raw value of 5 prints as 500 ms.
			tmpstr += "      Last load-in time             : " + KRRaw.LastLoadinttime*100 + " ms\r\n";
			tmpstr += "      ODC Capabirity                : " + KRRaw.ODCCapabirity.ToString("X4") + "h\r\n";
			tmpstr += "      Gross Seek Error Count        : " + KRRaw.GrossSeekErrCnt.ToString("") + "\r\n";
			tmpstr += "      Gross Seek Count              : " + KRRaw.GrossSeekCnt.ToString("") + "\r\n";
			tmpstr += "      Gross Load Error Count        : " + KRRaw.GrossLoadErrCnt.ToString("") + "\r\n";
			tmpstr += "      Gross Load Count              : " + KRRaw.GrossLoadCnt.ToString("") + "\r\n";
			tmpstr += "      Gross Spinup Error Count      : " + KRRaw.GrossSpinUpErroCnt.ToString("") + "\r\n";
			tmpstr += "      Gross Spinup Count            : " + KRRaw.GrossSpinUpCnt.ToString("") + "\r\n";
			tmpstr += "      Track Error Count             : " + KRRaw.TrackErrCnt.ToString("") + "\r\n";
			tmpstr += "      SA Over Run Count             : " + KRRaw.SAOverrunCnt.ToString("") + "\r\n";
			tmpstr += "      Polarity Flip Count           : " + KRRaw.PolarityFlipCnt.ToString("") + "\r\n";
			tmpstr += "      Cumulated Unlock Count        : " + KRRaw.CumulUnlockCnt1.ToString("") + " / " + KRRaw.CumulUnlockCnt0.ToString("") + "\r\n";
			tmpstr += "      Cumulated Misread Count       : " + KRRaw.CumulMisRdCnt1.ToString("")  + " / " + KRRaw.CumulMisRdCnt0.ToString("")  + "\r\n";
			tmpstr += "      Revolution Count partition    : " + KRRaw.RevCntPart1.ToString("")     + " / " + KRRaw.RevCntPart0.ToString("")     + "\r\n";
			tmpstr += "      ECC Correction Count          : " + KRRaw.ECCCrctCnt.ToString("") + "\r\n";
			tmpstr += "      ECC Corrected Location        : " + KRRaw.ECCCrectedLocation.ToString("") + "\r\n";
			tmpstr += "      ECC Corrected Data            : " + KRRaw.ECCCrectedData.ToString("") + "\r\n";
			tmpstr += "      Errorlog Ref. Hour for D-DST  : " + KRRaw.ErrlogRefHrforDELLDST.ToString("") + "\r\n";
			tmpstr += "      Rndom Rd ref. time for D-DST  : " + KRRaw.RndRdreftimeforDELLDST.ToString("") + "\r\n";
			tmpstr += "      Servo Mark ref. for D-DST     : " + KRRaw.ServoMarkrefforDELLDST.ToString("") + "\r\n";
			tmpstr += "      GrayCode ref. for D-DST       : " + KRRaw.GrayCoderefforDELLDST.ToString("") + "\r\n";
			tmpstr += "      D-DST_CurSeg                  : " + KRRaw.DELLDSTCurSeg.ToString("") + "\r\n";
			tmpstr += "      rtc_save_RndRdST              : " + KRRaw.rtcsaveRndRdST.ToString("") + "\r\n";
			tmpstr += "      S.M.A.R.T. Revision Number    : " + KRRaw.SMARTRevs.ToString("") + "\r\n";
			tmpstr += "      \r\n";
			tmpstr += "         --- Worst Attribute Values ---\r\n";
			// The temperature words are reinterpreted as signed 16-bit values, so a raw 0xFFFB
			// prints as -5 instead of 65531.
			tmpstr += "      Highest Temperature           : " + ((short)KRRaw.HighestTemp).ToString("") + "\r\n";
			tmpstr += "      Lowest Temperature            : " + ((short)KRRaw.LowestTemp).ToString("") + "\r\n";
			tmpstr += "      Reassign                      : " + KRRaw.WstValforReasCnt.ToString("") + "\r\n"; 
			tmpstr += "      Throughput                    : " + KRRaw.WstValforThroughput.ToString("") + "\r\n"; 
			tmpstr += "      Seek Time                     : " + KRRaw.WstValforSeekTime.ToString("") + "\r\n"; 
			tmpstr += "      Spin Time                     : " + KRRaw.WstValforSpinUp.ToString("") + "\r\n"; 
			tmpstr += "      Spin Retry                    : " + KRRaw.WstValforSpinUpRetry.ToString("") + "\r\n"; 
			tmpstr += "      Read Error                    : " + KRRaw.WstValforRdErrRate.ToString("") + "\r\n"; 
			tmpstr += "      Seek Error                    : " + KRRaw.WstValforSeekErrate.ToString("") + "\r\n"; 
			tmpstr += "      Load Retry                    : " + KRRaw.WstValforLoadRetryCnt.ToString("") + "\r\n"; 
			tmpstr += "      Load In Time                  : " + KRRaw.WstValforLoadingTime.ToString("") + "\r\n"; 
			tmpstr += "      CRC Error                     : " + KRRaw.WstValforCRCErr.ToString("") + "\r\n"; 
			tmpstr += "      Pending Sector                : " + KRRaw.WstforPendSecorCnt.ToString("") + "\r\n"; 
			tmpstr += "      Scan Uncorrect.               : " + KRRaw.WstforRdScanUncor.ToString("") + "\r\n"; 
			tmpstr += "      Realloc Event                 : " + KRRaw.WstforRealEvt.ToString("") + "\r\n"; 
			tmpstr += "      Head Amplitude                : " + KRRaw.WstforHeadAMP.ToString("") + "\r\n"; 
			tmpstr += "      Temperature                   : " + KRRaw.WstforTemp.ToString("") + "\r\n"; 
			tmpstr += "      \r\n";
			return tmpstr;
		}

		/// <summary>
		/// Output of the decoded SMART persistent data for StdLog.
		/// </summary>
		/// <returns>string for output of the SMART persistent information for StdLog</returns>
		public override string VendorSMARTStdLogOut()
		{
			string tmpstr = "";
			// Only whole power-on hours go into the standard log; the sub-hour PorHrs2 part is
			// left out.
			tmpstr += "      Power on hours                : " + KRRaw.PorHrs1.ToString("") + "\r\n";
			tmpstr += "      Power cycle count             : " + KRRaw.PwCycleCnt.ToString("") + "\r\n";
			tmpstr += "      Start/stop count              : " + KRRaw.STStopCnt.ToString("") + "\r\n";
			tmpstr += "      Load count                    : " + KRRaw.LoadUnloadCnt.ToString("") + "\r\n";
			tmpstr += "      CRC error count               : " + KRRaw.TotalofCRCErr.ToString("") + "\r\n";
			// The same signed cast as in the full report is applied here, so both outputs show a
			// negative temperature the same way.
			tmpstr += "      Highest Temperature (deg)     : " + ((short)KRRaw.HighestTemp).ToString("") + "\r\n";
			tmpstr += "      Lowest Temperature (deg)      : " + ((short)KRRaw.LowestTemp).ToString("") + "\r\n";
			return tmpstr;
		}

		/// <summary>
		/// Take the decoded SMART persistent data
		/// </summary>
		/// <returns>Decoded SMART persistent data</returns>
		public override object GetDecodedData()
		{
			// Returns the record built by the last SMARTReadRawDataSet call. Calling this before
			// any decode returns whatever KRRaw holds at that time.
			DecodedData = KRRaw;
			return DecodedData;
		}

		/// <summary>
		/// Take the SMART persistent data for parameters of output CSV data
		/// </summary>
		/// <param name="CSVData">ArrayList of the output CSV data</param>
		public override void GetCSVData(ref ArrayList CSVData)
		{
			// The caller's list must already hold at least 16 elements, because slots are assigned
			// by index and never added. A shorter list makes ArrayList throw
			// ArgumentOutOfRangeException.
			CSVData[0] = KRRaw.PorHrs1;
			CSVData[1] = KRRaw.LoadHr;
			// The 16-bit partition counter is widened to ulong, so this slot holds the same type
			// as the other count fields.
			CSVData[2] = (ulong)KRRaw.SpinUpCntinPart0;
			CSVData[3] = KRRaw.PwCycleCnt;
			CSVData[4] = KRRaw.STStopCnt;
			CSVData[5] = KRRaw.LoadUnloadCnt;
			// Only partitions [0] and [1] of the load retry counter are summed; [2] is left out.
			// The addition is done in int before the cast, so two 16-bit values cannot overflow
			// here.
			CSVData[6] = (ulong)(KRRaw.CumulLoadRetryCnt[0] + KRRaw.CumulLoadRetryCnt[1]);
			// The cast keeps only the low 16 bits of the 32-bit retract count. For example, 70000
			// is written as 4464.
			CSVData[7] = (ushort)KRRaw.PwOffRetractCnt;
			CSVData[8] = KRRaw.ofEmergencyUnload;
			// Slots 9, 12 and 15 always receive zero. They are typed ushort and ulong so each slot
			// keeps the element type the caller expects at that position.
			CSVData[9] = (ushort)0;
			CSVData[10] = KRRaw.PushOuterCnt;
			CSVData[11] = KRRaw.TotalofCRCErr;
			CSVData[12] = 0ul;
			CSVData[13] = KRRaw.HighestTemp;
			CSVData[14] = KRRaw.LowestTemp;
			CSVData[15] = 0ul;
		}

		/// <summary>
		/// Update of the Power On Hours from SMART persistent information
		/// </summary>
		public override void SetPowerOnHours()
		{
			// Slot 0 holds whole hours and slot 1 holds the tenth-of-a-second remainder, matching
			// the split used in the report above.
			PowerOnHours[0] = KRRaw.PorHrs1;
			PowerOnHours[1] = KRRaw.PorHrs2;
		}
		#endregion
	}
}
