/*
 * Turns a dump of persistent SMART data, given as 16-bit words, into a GeminiSMARTRawData record.
 * It then presents that record as a long text report, a short log summary, a CSV row and a raw
 * object. SMARTReadRawDataSet must run first: it creates GMNRaw, unpacks the words into bytes,
 * walks those bytes with one shared cursor through two regions, and ends by copying the power-on
 * fields into PowerOnHours. VendorSMARTOut, VendorSMARTStdLogOut, GetCSVData and GetDecodedData
 * only read GMNRaw, so they reflect whatever the last read stored. The drive info given to the
 * constructor decides whether one extra report line is printed.
 */
using System;
using System.Collections;

namespace NorteVex.SMARTPersistent
{
	/// <summary>
	/// Overrides of PersistentDecode for one data layout. All decoded values live in GMNRaw, and
	/// each call to SMARTReadRawDataSet replaces that record with a fresh one.
	/// </summary>
	public class GeminiVSMART : PersistentDecode
	{
		/// <summary>
		/// Number of temperature-distribution entries read after offset 0x300, so
		/// PFAD_TempDistribution must hold at least this many. VendorSMARTOut prints exactly ten
		/// entries, indices 0 to 9, under a ten-column header, so changing this count also means
		/// changing the report.
		/// </summary>
		private ushort TempListCnt = 10;
		/// <summary>
		/// Keeps the drive info for later. VendorSMARTOut checks its ModelType to decide whether
		/// the Throughput ref line is printed.
		/// </summary>
		public GeminiVSMART(NorteVex.Common.HDDInfoStruct hddinfo)
		{
			m_Hddinfo = hddinfo;
		}

		/// <summary>
		/// Reads are strictly positional: every reader call gets StartAddr by ref, and each call
		/// relies on the previous one having moved it forward. The order of these statements
		/// therefore is the data layout. Inserting, removing or swapping the reader of one read
		/// shifts every field after it, up to the jump to 0x300.
		/// </summary>
		public override void SMARTReadRawDataSet( uint[] uiDat )
		{
			// A new record per call, reset before filling, so nothing from an earlier dump
			// survives in fields this method does not assign.
			GMNRaw = new GeminiSMARTRawData();
			GMNRaw.Reset();
	
			Byte[] ucDat;
			// Each input word yields two bytes, high byte first: 0x1234 becomes 0x12 then 0x34, so
			// ucDat is twice as long as uiDat. Only bits 0 to 15 of each uint are kept; anything
			// above is lost to the shift and the mask.
			ucDat = new Byte[uiDat.Length * 2];
			for (int i=0; i<uiDat.Length; i++)
			{
				ucDat[i*2] = (Byte)(uiDat[i]>>8);
				ucDat[i*2+1] = (Byte)(uiDat[i] & 0xff);
			}
			int StartAddr, j;
			// Decoding starts at byte 8; the bytes before it are never read.
			StartAddr = 8;

			GMNRaw.SmartStatus  = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SMARTRevs    = usRawDataSet(ref StartAddr, ucDat);
	
			// Threshold bytes, one bRawDataSet call per attribute, in the order they sit in the
			// dump.
			GMNRaw.Thresholds.RdErrRate               = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.ThroughputDurODC        = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.SpinUpTime              = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.STStopCnt               = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.ReasSecCnt              = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.SeekErrRate             = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.SeektimeDurODC          = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.PORHr                   = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.SpinRetryCnt            = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.PwcycleCnt              = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.EndtoEndErrCnt          = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.ReportedUncorrectableErrs	= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.CommandTimeOut          = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.AirflowTemprature       = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.PwoffRetCnt             = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.LoadcycleCnt            = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.Temp                    = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.RealEvtCnt              = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.PendSecCnt              = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.UnSecCntDurRDScan       = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.UltraDMACRCErrCnt       = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.SpindleRunCurrent       = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.GrossSeekErrCnt         = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.GrossLoadErrCnt         = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.GrossSpinUpErrCnt       = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.ServoRelUnExpErrCnt     = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.UnlockMisRdCnt          = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.FlashROMECCCrct         = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.LoadHrs                 = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.LoadRetries             = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.LoadinTime              = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Thresholds.GMRHeadAmp              = bRawDataSet(ref StartAddr, ucDat);
			// Sixteen byte reads whose results are discarded. They only move StartAddr past
			// entries that have no field here, so the flag block below starts in the right place.
			j = 16;
			while (j!=0) 
			{
				bRawDataSet( ref StartAddr, ucDat );
				j--;
			}

			// Per-attribute flag entries, read with usRawDataSet in the same attribute order as
			// the thresholds above.
			GMNRaw.AttrFlagEnt.RdErrRate                = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.ThroughputDurODC         = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.SpinUpTime               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.STStopCnt                = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.ReasSecCnt               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.SeekErrRate              = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.SeektimeDurODC           = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.PORHr                    = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.SpinRetryCnt             = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.PwCycleCnt               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.EndtoEndErrCnt           = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.ReportedUncorrectableErrs = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.CommandTimeOut           = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.AirflowTemprature        = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.PwOffRetCnt              = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.LoadcycleCnt             = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.Temp                     = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.RealEvtCnt               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.PendSecCnt               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.UncSecCntDurRdScan       = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.UltraDMACRCErrCnt        = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.SpindleRunCurrent        = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.GrossSeekErrCnt          = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.GrossLoadErrCnt          = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.GrossSpinUpErrCnt        = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.ServoRelUnExpErrCnt      = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.UnlockMisRdCnt           = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.FlashROMECCCrct          = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.LoadHrs                  = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.LoadRetries              = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.LoadinTime               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.AttrFlagEnt.GMRHeadAmp               = usRawDataSet(ref StartAddr, ucDat);
			// Sixteen discarded usRawDataSet reads, the same count as the skipped threshold slots,
			// carry the cursor to the worst-value fields.
			j = 16;
			while (j!=0) 
			{
				usRawDataSet( ref StartAddr, ucDat );
				j--;
			}

			// Worst values for three attributes; VendorSMARTOut prints them, with the others, in
			// its Worst Attribute Values section.
			GMNRaw.WstValforReasCnt     = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforThroughput  = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforSeekTime    = bRawDataSet(ref StartAddr, ucDat);

			// Three cumulative entries stored as index 0, 1, 2 in dump order. The report prints
			// them in reverse, index 2 first.
			for (int i=0; i<3; i++)
				GMNRaw.CumulSpinuprawCnt[i] = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SpinUpCntinPart0 = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LastSpinUptime   = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforSpinUp  = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SpinUpRefVal     = usRawDataSet(ref StartAddr, ucDat);


			for (int i=0; i<3; i++)
				GMNRaw.CumulSpinUpRetrycnt[i] = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SpinUpCntinPart1				  = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LastRetryCnt					  = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforSpinUpRetry			= bRawDataSet(ref StartAddr, ucDat);


			// The same pattern repeats for read, seek and CRC errors: three cumulative entries, a
			// part-0 total and a worst value. Here the part-0 total uses uiRawDataSet rather than
			// usRawDataSet, and each reader has to match what is stored or every later field lands
			// on the wrong bytes.
			for (int i=0; i<3; i++)
				GMNRaw.CumulRdErrCnt[i] = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ofblksRdinPart0      = uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforRdErrRate   = bRawDataSet(ref StartAddr, ucDat);

			for (int i=0; i<3; i++)
				GMNRaw.CumulSeekErrCnt[i] = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ofSeekCntinPart0     = uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforSeekErrate  = bRawDataSet(ref StartAddr, ucDat);

			for (int i=0; i<3; i++)
				GMNRaw.CumulCRCErrCnt[i] = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ofBlksUltraDMAinPart0    = uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforCRCErr          = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.TotalofCRCErr            = uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.CRCErrFlag               = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstforPendSecorCnt       = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.RdScanUncorErrCnt        = uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstforRdScanUncor        = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstforHeadAMP            = bRawDataSet(ref StartAddr, ucDat);
			// Discarded byte read that only advances the cursor between WstforHeadAMP and
			// ODCStatus.
			bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCStatus                = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstforRealEvt            = bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCRuntime               = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCSeekTime              = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCRdScantime            = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ReftimeforODCRdScan      = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ReftimeforShortSelftest  = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ReftimeforExtendSelftest = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PORECCStatus1            = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PORECCStatus2            = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PORECCPwCycleCnt         = uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PORECCCnt                = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ofEmergencyUnload        = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PushOuterCnt             = usRawDataSet(ref StartAddr, ucDat);

			// Load retry and load-in time groups follow the same three-entry pattern.
			// CumulLoadRetryCnt[0] and [1] are later summed for the CSV row.
			for (int i=0; i<3; i++)
				GMNRaw.CumulLoadRetryCnt[i]	= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ofLoadCntinPart0         = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LastLoadRetryCnt         = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforLoadRetryCnt    = bRawDataSet(ref StartAddr, ucDat);

			for (int i=0; i<3; i++)
				GMNRaw.CumulLoadCnt[i]			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LastLoadinttime			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.WstValforLoadingTime		= bRawDataSet(ref StartAddr, ucDat);
			// In this stretch byte, usRawDataSet and uiRawDataSet reads alternate one by one. Each
			// field must keep its reader for the ones after it to stay aligned.
			GMNRaw.ODCCapabirity			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ECCHostCrctCnt			= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ECCHostUncorErrCnt		= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ECCHostLBAErrCnt			= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Save_ST_Num				= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_flags				= bRawDataSet(ref StartAddr, ucDat);
			// Three discarded byte reads before VCOResetCount.
			j = 3;
			while (j!=0) 
			{
				bRawDataSet( ref StartAddr, ucDat );
				j--;
			}
			GMNRaw.VCOResetCount			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SelfResetCount			= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.FROMCrctCnt				= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.FROMLatestCrctLocation	= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.FROMLatestCrctData		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ErrlogRefHrforDELLDST	= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.RndRdreftimeforDELLDST	= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ServoMarkrefforDELLDST	= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrayCoderefforDELLDST	= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.DELLDSTCurSeg			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.rtcsaveRndRdST			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.sttimendsts				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.pseekdone				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ReadScanLBA				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCRdScanPeriod			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.rtcRdScanPeriod			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCRdScanStatus			= bRawDataSet(ref StartAddr, ucDat);
			// A loop of one: a single discarded byte read before IopsPeriod.
			j = 1;
			while (j!=0) 
			{
				bRawDataSet( ref StartAddr, ucDat );
				j--;
			}

			GMNRaw.IopsPeriod				= usRawDataSet(ref StartAddr, ucDat);
			// Each sum is read as separate L and H fields. VendorSMARTOut and GetCSVData build T1
			// and T2 from the read and write pairs, while the seek pair is only printed as two
			// separate lines.
			GMNRaw.PFADRdBlkSumL			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADRdBlkSumH			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADWrBlkSumL			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADWrBlkSumH			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADSeekSumL				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADSeekSumH				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SaveSTCurSeg				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SaveSTStatus				= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADCmdTOWst				= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADRdErrCnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADRdErrCntOC			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADWrErrCnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADWrErrCntOC			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADUncErrCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADRptUncCnt			= usRawDataSet(ref StartAddr, ucDat);
			// Three command-timeout entries, printed last-first like the cumulative counts.
			for (int i=0; i<3; i++)
				GMNRaw.PFADCmdTO[i]				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADCmdToCmdCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADCmdToCnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADCmdTO5SecCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADCmdTO7SecCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.HostSysECCErr			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.DevSysECCErrRcv			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.DevSysECCErrUnRcv		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.DevSysECCErrForceWr		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADOaaRcvdSeccCnt		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SeqRdBlksODhp			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SeqRdBlksIDhp			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SeqRdBlksMFThp			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ChkRsHours				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ChkRsLBARange			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCdelayDefault			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCdelayPORDefault		= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCdelayCmdDefault		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.ODCLastCompHour			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Load_Cylvel_Max			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Load_Erp_Count			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.UnLoad_Error_Count		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.Throughput_ref			= usRawDataSet(ref StartAddr, ucDat);

			// Jumps to a fixed offset instead of continuing, so the second region is found no
			// matter where the first one ended. The reads above must finish at or before 0x300 to
			// avoid overlapping it, and a misaligned read above cannot shift anything read from
			// here on.
			StartAddr = 0x300;
	
			GMNRaw.SMARTPreservedSts        = usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PwCycleCnt				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.STStopCnt				= uiRawDataSet(ref StartAddr, ucDat);
			// Power-on time comes in two parts: PorHrs1, shown as hours, and PorHrs2, which the
			// report divides by 10 to show seconds. Both are copied to PowerOnHours at the end.
			GMNRaw.PorHrs1					= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PorHrs2					= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LoadHr					= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LoadSecnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.LoadUnloadCnt			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PwOffRetractCnt			= uiRawDataSet(ref StartAddr, ucDat);
			// The reports cast LowestTemp and HighestTemp to short before printing so that
			// below-zero readings show as negative. The CSV row stores them without that cast.
			GMNRaw.LowestTemp				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.HighestTemp				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrossSeekErrCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrossSeekCnt				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrossLoadErrCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrossLoadCnt				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrossSpinUpErroCnt		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.GrossSpinUpCnt			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.TrackErrCnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.SAOverrunCnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PolarityFlipCnt			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.CumulUnlockCnt1			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.CumulUnlockCnt0			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.CumulMisRdCnt1			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.CumulMisRdCnt0			= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.RevCntPart1				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.RevCntPart0				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADTemp					= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.NotUsed					= bRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADAirflowHighCnt		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADMOHour				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFADMOSec				= usRawDataSet(ref StartAddr, ucDat);
            // Time stamp for the temperature distribution, split into hours and a tenths count in
            // the same way as the power-on time.
            GMNRaw.TempDistributionPOH      = usRawDataSet(ref StartAddr, ucDat);
            GMNRaw.TempDistributionSec      = usRawDataSet(ref StartAddr, ucDat);
			// Reads TempListCnt entries. With the default of 10 this fills the bins named in the
			// report's header line, coldest bin at index 0.
			for (int i=0; i<TempListCnt; i++)
				GMNRaw.PFAD_TempDistribution[i]		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_AvgTemp					= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_NumSampTemp				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_TempAcc					= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_aero_crc_err_cnt		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_aero_noncrc_err_cnt		= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_fseek_cnt				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_sweep_cnt				= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_aodc_cnt				= usRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_OverLimitCount			= uiRawDataSet(ref StartAddr, ucDat);
			GMNRaw.PFAD_UnderLimitCount			= uiRawDataSet(ref StartAddr, ucDat);

			// Must stay last: it copies PorHrs1 and PorHrs2, which hold this dump's values only
			// after the reads above.
			SetPowerOnHours();
		}

		/// <summary>
		/// Builds the long report from GMNRaw by string concatenation, each line ending in CRLF. It
		/// reads no dump itself, so SMARTReadRawDataSet must have run first.
		/// </summary>
		public override string VendorSMARTOut()
		{
			#region SMARTOut
			String str;
            // Fixed strings printed in parentheses beside the cumulative counts. They are
            // literals, not values from the dump, and the same literal appears beside both index 1
            // and index 0 of a group.
            String MaxStdSpinupCnt = "5";
			String ProgSpinupCnt   = "12A05Fh";
            String McycleCnt       = "50000";
            String MaxStdLoadTime  = "50";
            String SinvalidData	 = "1F40h";

            str  = "  +------------------------------------------------------------------------------+\r\n";
			str += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
			str += "  +------------------------------------------------------------------------------+\r\n";
			// Only bit 1 (mask 0x0002) of SmartStatus is tested: a status of 0x0003 reports
			// enabled, while 0x0001 reports disabled.
			if ( (GMNRaw.SmartStatus & 0x0002) == 0 )  
				str += "      Attribute Autosave            : disabled\r\n";
			else
				str += "      Attribute Autosave            : enabled\r\n";
            str += "      S.M.A.R.T. Revision Number    : "+GMNRaw.SMARTRevs.ToString( ) +"\r\n";
			str += "      Power cycle count             : "+GMNRaw.PwCycleCnt.ToString( ) +"\r\n";
			str += "      Start/stop count              : "+GMNRaw.STStopCnt.ToString("") +"\r\n";
			// Each cumulative line prints index 2, then the part-0 count in hex with an h suffix,
			// then index 1 and index 0, each followed by its literal. For example, entries {4,7,9}
			// with a part-0 count of 0x1F print as 9(1Fh) 7(5) 4(5).
			str += "      Total spinup time             : "+GMNRaw.CumulSpinuprawCnt[2].ToString( ) +"("+ GMNRaw.SpinUpCntinPart0.ToString( "X" ) +"h) "+ GMNRaw.CumulSpinuprawCnt[1].ToString( ) +"("+ MaxStdSpinupCnt +") "+ GMNRaw.CumulSpinuprawCnt[0] +"(" + MaxStdSpinupCnt +") "+"\r\n";
			// The stored value is multiplied by 100 and labelled ms, so a stored 25 prints as 2500
			// ms.
			str += "      Last spinup time              : "+ (GMNRaw.LastSpinUptime * 100).ToString( ) +" ms\r\n";
			str += "      Spin refernce                 : "+ GMNRaw.SpinUpRefVal.ToString( ) +"\r\n";
			str += "      Total spin retries            : "+GMNRaw.CumulSpinUpRetrycnt[2].ToString( ) +"("+  GMNRaw.SpinUpCntinPart1.ToString( "X" ) +"h) "+ GMNRaw.CumulSpinUpRetrycnt[1].ToString( ) +"("+ MaxStdSpinupCnt +") "+ GMNRaw.CumulSpinUpRetrycnt[0].ToString( ) +"("+ MaxStdSpinupCnt +") "+"\r\n";
			str += "      Last spin retry count         : "+ GMNRaw.LastRetryCnt.ToString( ) +"\r\n";
			str += "      Read error count              : "+GMNRaw.CumulRdErrCnt[2].ToString( ) +"("+ GMNRaw.ofblksRdinPart0.ToString( "X" ) +"h) "+ GMNRaw.CumulRdErrCnt[1].ToString( )   +"("+ ProgSpinupCnt +") "+ GMNRaw.CumulRdErrCnt[0].ToString( )   +"("+ ProgSpinupCnt +") "+"\r\n";
			str += "      Seek error count              : "+GMNRaw.CumulSeekErrCnt[2].ToString( ) +"("+ GMNRaw.ofSeekCntinPart0.ToString( "X" )  +"h) "+ GMNRaw.CumulSeekErrCnt[1].ToString( ) +"("+ McycleCnt +") "+ GMNRaw.CumulSeekErrCnt[0].ToString( ) +"("+ McycleCnt +") "+"\r\n";
			str += "      CRC error count               : "+GMNRaw.CumulCRCErrCnt[2].ToString( )+"("+ GMNRaw.ofBlksUltraDMAinPart0.ToString( "X" ) +"h) "+ GMNRaw.CumulCRCErrCnt[1].ToString( ) +"("+ SinvalidData +") "+ GMNRaw.CumulCRCErrCnt[0].ToString( ) +"("+ SinvalidData +") "+"\r\n";
			str += "      Total CRC error count         : "+GMNRaw.TotalofCRCErr.ToString( ) +"\r\n";


			// Only bit 0 of CRCErrFlag chooses between the two Ultra DMA texts.
			if ( (GMNRaw.CRCErrFlag & 0x01) == 0x01 )
				str += "      Ultra DMA flag                : ultra was done" +"\r\n";
			else 
				str += "      Ultra DMA flag                : no ultra" +"\r\n";

			int power_on_day, power_on_hour;
			int time_tmp, minute, sec;
			// Worked example for PorHrs1 = 50 and PorHrs2 = 12345: days 50/24 = 2, hour 50%24 = 2,
			// time_tmp 12345/600 = 20, minute 12345%600/10 = 34, and PorHrs2/10 prints as 1234
			// sec. The line reads 50 hours / 1234 sec (2 day(s),2:20.34). Dividing by 600 and then
			// 10 treats PorHrs2 as tenths of a second, so time_tmp is whole minutes and minute is
			// the seconds within that minute.
			power_on_day  = (int)(GMNRaw.PorHrs1 / 24);
			power_on_hour = (int)(GMNRaw.PorHrs1 % 24);
			time_tmp =  GMNRaw.PorHrs2 / 600 ;
			minute   =  GMNRaw.PorHrs2 % 600 / 10 ;
			sec      =  GMNRaw.PorHrs2 % 600 % 10 ;
			str += "      Power on hours                : "+ GMNRaw.PorHrs1.ToString() +" hours / "+ GMNRaw.PorHrs2/10 +" sec ("+ power_on_day +" day(s),"+ power_on_hour +":"+ time_tmp +"." + minute + 
				")"+"\r\n";

			str += "      Read Scan Uncorr. Error       : "+GMNRaw.RdScanUncorErrCnt.ToString( ) +"\r\n";
			// These ODC and reference-time fields print in hexadecimal with an h suffix. X4 pads
			// to four digits, so 0x1A prints as 001Ah, while plain X gives 1Ah.
			str += "      ODC Status                    : "+ GMNRaw.ODCStatus.ToString( "X" )            +"h\r\n";
			str += "      ODC Runtime                   : "+ GMNRaw.ODCRuntime.ToString( "X" )           +"h\r\n";
			str += "      ODC Sequential Seek           : "+ GMNRaw.ODCSeekTime.ToString( "X" )          +"h\r\n";
			str += "      ScanTimer                     : "+ GMNRaw.ODCRdScantime.ToString( "X" )        +"h\r\n";
			str += "      Reference time for ODC Rd Scan: "+ GMNRaw.ReftimeforODCRdScan.ToString( "X4" )  +"h\r\n";
			str += "      Reference time for Short Self : "+ GMNRaw.ReftimeforShortSelftest.ToString( "X4" ) +"h\r\n";
			str += "      Reference time for Ext Self   : "+ GMNRaw.ReftimeforExtendSelftest.ToString( "X4" ) +"h\r\n";
			str += "      POR ECC Status                : "+ GMNRaw.PORECCStatus1.ToString( "X" ) +"h / "+ GMNRaw.PORECCStatus2.ToString( "X" )  +"h\r\n";
			str += "      POR ECC PowerCycle count      : "+ GMNRaw.PORECCPwCycleCnt.ToString( "X" )     +"h\r\n";
			str += "      POR ECC count                 : "+ GMNRaw.PORECCCnt.ToString( "X" )             +"h\r\n";


			// Same split as the power-on line, reusing its locals. Unlike that line, the result
			// pads hour, minutes and seconds to two digits with D2, so 2, 5 and 3 print as
			// 02:05.03.
			power_on_day  = (int)(GMNRaw.LoadHr / 24);
			power_on_hour = (int)(GMNRaw.LoadHr % 24);
			time_tmp =  GMNRaw.LoadSecnt / 600 ;
			minute   =  GMNRaw.LoadSecnt % 600 / 10 ;
			sec      =  GMNRaw.LoadSecnt % 600 % 10 ;

			str += "      Loaded hours                  : "+ GMNRaw.LoadHr.ToString() +" hours / "+ GMNRaw.LoadSecnt/10 +" sec ("+ power_on_day +" day(s),"+ power_on_hour.ToString("D2") +":"+ 
				time_tmp.ToString("D2") +"." + minute.ToString("D2") +")"+"\r\n";

           
			str += "      Load/unload count             : " + GMNRaw.LoadUnloadCnt.ToString( ) +"\r\n";
			str += "      Power-off retract count       : " + GMNRaw.PwOffRetractCnt.ToString( ) +"\r\n";
			str += "      Emergency unload count        : "+ GMNRaw.ofEmergencyUnload.ToString( ) +"\r\n";
			str += "      Push outer count              : "+ GMNRaw.PushOuterCnt.ToString( ) +"\r\n";
			// Load retry group, printed like the spin-up groups but with MaxStdLoadTime as the
			// literal.
			str += "      Total load retry count        : "+ GMNRaw.CumulLoadRetryCnt[2].ToString( ) +"("+ GMNRaw.ofLoadCntinPart0.ToString( "X" ) +"h) "+ GMNRaw.CumulLoadRetryCnt[1].ToString( ) +"("+ MaxStdLoadTime +") "+ GMNRaw.CumulLoadRetryCnt[0].ToString( ) +"("+ MaxStdLoadTime +") "+"\r\n";
			str += "      Last load retry count         : "+ GMNRaw.LastLoadRetryCnt.ToString( ) +"\r\n";
			// Load-in counts are printed last-first and separated by spaces, with no part-0 count
			// or literals.
			str += "      Total load-in time            : "+ GMNRaw.CumulLoadCnt[2].ToString( ) +" "+  GMNRaw.CumulLoadCnt[1].ToString( ) +" "+  GMNRaw.CumulLoadCnt[0].ToString( ) +"\r\n";
			// Same scaling as the last spinup time: the stored value times 100, shown as ms.
			str += "      Last load-in time             : "+ (GMNRaw.LastLoadinttime  * 100).ToString( ) +" ms\r\n";
			str += "      ODC Capabirity                : " + GMNRaw.ODCCapabirity.ToString( "X4" ) +"h\r\n";
			str += "      Total Seek Error Count        : " + GMNRaw.GrossSeekErrCnt.ToString() +"\r\n";
			str += "      Total Seek Count              : " + GMNRaw.GrossSeekCnt.ToString() +"\r\n";
			str += "      Total Load Error Count        : " + GMNRaw.GrossLoadErrCnt.ToString() +"\r\n";
			str += "      Total Load Count              : " + GMNRaw.GrossLoadCnt.ToString() +"\r\n";
			str += "      Total Spinup Error Count      : " + GMNRaw.GrossSpinUpErroCnt.ToString() +"\r\n";
			str += "      Total Spinup Count            : " + GMNRaw.GrossSpinUpCnt.ToString() +"\r\n";
			str += "      Track Error Count             : " + GMNRaw.TrackErrCnt.ToString() +"\r\n";
			str += "      SA Over Run Count             : " + GMNRaw.SAOverrunCnt.ToString() +"\r\n";
			str += "      Polarity Flip Count           : " + GMNRaw.PolarityFlipCnt.ToString() +"\r\n";
			// Each pair prints its 1 field before its 0 field, separated by a slash.
			str += "      Cumulated Unlock Count        : " + GMNRaw.CumulUnlockCnt1.ToString() +" / " + GMNRaw.CumulUnlockCnt0.ToString() +"\r\n";
			str += "      Cumulated Misread Count       : " + GMNRaw.CumulMisRdCnt1.ToString() +" / " + GMNRaw.CumulMisRdCnt0.ToString() +"\r\n";
			str += "      Revolution Count partition    : " + GMNRaw.RevCntPart1.ToString() +" / " + GMNRaw.RevCntPart0.ToString() +"\r\n";
			str += "      Sys ECC Host on the Crct Cnt  : "+ GMNRaw.ECCHostCrctCnt.ToString( ) +"\r\n";
			str += "      Sys ECC Host LBA Err Cnt      : "+ GMNRaw.ECCHostLBAErrCnt.ToString( ) +"\r\n";
			str += "      Sys ECC Host Uncor. Err Cnt   : "+ GMNRaw.ECCHostUncorErrCnt.ToString( ) +"\r\n";
			str += "      VCO Reset Count               : "+ GMNRaw.VCOResetCount.ToString( ) +"\r\n";
			str += "      Self Reset Count              : "+ GMNRaw.SelfResetCount.ToString( ) +"\r\n";
			str += "      Flash ROM Correction Count    : "+ GMNRaw.FROMCrctCnt.ToString( ) +"\r\n";
			str += "      Flash ROM Latest Data         : "+ GMNRaw.FROMLatestCrctData.ToString( ) +"\r\n";
			str += "      Flash ROM Latest Location     : "+ GMNRaw.FROMLatestCrctLocation.ToString( ) +"\r\n";
			str += "      Errorlog Ref. Hour for D-DST  : "+ GMNRaw.ErrlogRefHrforDELLDST.ToString( ) +"\r\n";
			str += "      Rndom Rd ref. time for D-DST  : "+ GMNRaw.RndRdreftimeforDELLDST.ToString( ) +"\r\n";
			str += "      Servo Mark ref. for D-DST     : "+ GMNRaw.ServoMarkrefforDELLDST.ToString( ) +"\r\n";
			str += "      GrayCode ref. for D-DST       : "+ GMNRaw.GrayCoderefforDELLDST.ToString( ) +"\r\n";
			str += "      D-DST_CurSeg                  : "+ GMNRaw.DELLDSTCurSeg.ToString( ) +"\r\n";
			str += "      rtc_save_RndRdST              : "+ GMNRaw.rtcsaveRndRdST.ToString( ) +"\r\n";
			str += "      st_time_ndst_s                : "+ GMNRaw.sttimendsts.ToString( ) +"\r\n";
			str += "      pseek_done                    : "+ GMNRaw.pseekdone.ToString( ) +"\r\n";
			str += "      ReadScanLBA                   : "+ GMNRaw.ReadScanLBA.ToString( ) +"\r\n";
			str += "      ODC_RdScanPeriod              : "+ GMNRaw.ODCRdScanPeriod.ToString( ) +"\r\n";
			str += "      rtc_RdScanPeriod              : "+ GMNRaw.rtcRdScanPeriod.ToString( ) +"\r\n";
			str += "      ODC_RdScanStatus              : "+ GMNRaw.ODCRdScanStatus.ToString( "X" ) +"h\r\n";
			str += "      iops_period                   : "+ GMNRaw.IopsPeriod.ToString( ) +"\r\n";
			// The read and write block sums are printed from T1 and T2, built from their L and H
			// fields. The seek sum parts are printed as they are, on two lines.
			ulong T1, T2;
			T1 = GMNRaw.PFADRdBlkSumL | (GMNRaw.PFADRdBlkSumH<<32);
			str += "      PFAD_RdBlk_Sum                : "+ T1.ToString( ) +"\r\n";
			T2 = GMNRaw.PFADWrBlkSumL | (GMNRaw.PFADWrBlkSumH<<32);
			str += "      PFAD_WrBlk_Sum                : "+ T2.ToString( )+"\r\n";
			str += "      PFAD_Seek_SumL                : "+ GMNRaw.PFADSeekSumL.ToString( ) +"\r\n";
			str += "      PFAD_Seek_SumH                : "+ GMNRaw.PFADSeekSumH.ToString( ) +"\r\n";
			str += "      save_ST_CurSeg                : "+ GMNRaw.SaveSTCurSeg.ToString( ) +"\r\n";
			str += "      save_ST_Status                : "+ GMNRaw.SaveSTStatus.ToString( "X" ) +"h\r\n";
			str += "      PFADRdErrCnt                  : "+ GMNRaw.PFADRdErrCnt.ToString( ) +"\r\n";
			str += "      PFADRdErrCntOC                : "+ GMNRaw.PFADRdErrCntOC.ToString( ) +"\r\n";
			str += "      PFADWrErrCnt                  : "+ GMNRaw.PFADWrErrCnt.ToString( ) +"\r\n";
			str += "      PFADWrErrCntOC                : "+ GMNRaw.PFADWrErrCntOC.ToString( ) +"\r\n";
			str += "      PFADUncErrCnt                 : "+ GMNRaw.PFADUncErrCnt.ToString( ) +"\r\n";
			str += "      PFADRptUncCnt                 : "+ GMNRaw.PFADRptUncCnt.ToString( ) +"\r\n";
			str += "      PFADCmdTO                     : "+ GMNRaw.PFADCmdTO[2].ToString( ) +" / " + GMNRaw.PFADCmdTO[1].ToString( ) +" / " + GMNRaw.PFADCmdTO[0].ToString( ) +"\r\n";
			str += "      PFADCmdTOCmdCnt               : "+ GMNRaw.PFADCmdToCmdCnt.ToString( )     +"\r\n";
			str += "      PFADCmdTOCnt                  : "+ GMNRaw.PFADCmdToCnt.ToString( )        +"\r\n";
			str += "      PFADCmdTO5SecCnt              : "+ GMNRaw.PFADCmdTO5SecCnt.ToString( )     +"\r\n";
			str += "      PFADCmdTO7SecCnt              : "+ GMNRaw.PFADCmdTO7SecCnt.ToString( )     +"\r\n";
			str += "      Host System ECC Err           : "+ GMNRaw.HostSysECCErr.ToString( )         +"\r\n";
			str += "      DeviceSystemECC Err Rcv       : "+ GMNRaw.DevSysECCErrRcv.ToString( )       +"\r\n";
			str += "      DeviceSystemECC Err UnRcv     : "+ GMNRaw.DevSysECCErrUnRcv.ToString( )     +"\r\n";
			str += "      DeviceSystemECC Err ForceWrite: "+ GMNRaw.DevSysECCErrForceWr.ToString( )   +"\r\n";
			str += "      PFADOaaRcvdSeccCnt            : "+ GMNRaw.PFADOaaRcvdSeccCnt.ToString( )     +"\r\n";
			str += "      SeqRdBlksODhp                 : "+ GMNRaw.SeqRdBlksODhp.ToString( )           +"\r\n";
			str += "      SeqRdBlksIDhp                 : "+ GMNRaw.SeqRdBlksIDhp.ToString( )           +"\r\n";
			str += "      SeqRdBlksMFThp                : "+ GMNRaw.SeqRdBlksMFThp.ToString( )          +"\r\n";
			str += "      ChkRsHours                    : "+ GMNRaw.ChkRsHours.ToString( )              +"\r\n";
			str += "      ChkRsLBARange                 : "+ GMNRaw.ChkRsLBARange.ToString( )           +"\r\n";
			str += "      ODCdelayDefault               : "+ GMNRaw.ODCdelayDefault.ToString( )         +"\r\n";
			str += "      ODCdelayPORDefault            : "+ GMNRaw.ODCdelayPORDefault.ToString( )      +"\r\n";
			str += "      ODCdelayCmdDefault            : "+ GMNRaw.ODCdelayCmdDefault.ToString( )      +"\r\n";
			str += "      ODCLastCompHour               : "+ GMNRaw.ODCLastCompHour.ToString( )         +"\r\n";
			str += "      Load cylvel max               : "+ GMNRaw.Load_Cylvel_Max.ToString( )         +"\r\n";
			str += "      Load ERP count                : "+ GMNRaw.Load_Erp_Count.ToString( )          +"\r\n";
			str += "      UnLoad Error count            : "+ GMNRaw.UnLoad_Error_Count.ToString( )      +"\r\n";
			// Throughput_ref is read from every dump but printed only when the drive info's
			// ModelType equals 0x26.
			if (m_Hddinfo.ModelType == 0x26)
				str += "      Throughput ref                : "+ GMNRaw.Throughput_ref.ToString( )      +"\r\n";
			str += "      PFADTemp                      : "+ GMNRaw.PFADTemp.ToString( )                +"\r\n";
			str += "      PFADAirflowHighCnt            : "+ GMNRaw.PFADAirflowHighCnt.ToString( )      +"\r\n";
			str += "      PFADMOHour                    : "+ GMNRaw.PFADMOHour.ToString( )              +"\r\n";
			str += "      PFADMOSec                     : "+ GMNRaw.PFADMOSec.ToString( )               +"\r\n";
            str += "      --- Temperature Distribution --- \r\n";
            // Same hour and tenths split as the power-on line, applied to the
            // temperature-distribution time stamp.
            power_on_day  = GMNRaw.TempDistributionPOH / 24;
            power_on_hour = GMNRaw.TempDistributionPOH % 24;
            time_tmp = GMNRaw.TempDistributionSec / 600;
            minute = GMNRaw.TempDistributionSec % 600 / 10;
            sec = GMNRaw.TempDistributionSec % 600 % 10;

            str += "      Last Time Recorded            : " + GMNRaw.TempDistributionPOH.ToString() + " hours / "
                 + GMNRaw.TempDistributionSec / 10 + " sec (" + power_on_day.ToString() + " day(s)," + 
				 power_on_hour.ToString() + ":" + time_tmp.ToString() + "." + minute.ToString() + ")" + "\r\n";
            str += "      <-5-C -4..4 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C" + "\r\n";
            // Each entry is turned into a string before formatting, so String.Format only
            // right-aligns it to the given width and the ####0 pattern does not apply to it.
            // Widths are 5 for entries 0 to 2 and 9, and 6 for entries 3 to 8, to sit under the
            // header labels.
            str += "      " + 
                   String.Format("{0,5:####0}", GMNRaw.PFAD_TempDistribution[0].ToString()) + " " +
                   String.Format("{0,5:####0}", GMNRaw.PFAD_TempDistribution[1].ToString()) + " " +
                   String.Format("{0,5:####0}", GMNRaw.PFAD_TempDistribution[2].ToString()) + " " +
                   String.Format("{0,6:####0}", GMNRaw.PFAD_TempDistribution[3].ToString()) + " " +
                   String.Format("{0,6:####0}", GMNRaw.PFAD_TempDistribution[4].ToString()) + " " +
                   String.Format("{0,6:####0}", GMNRaw.PFAD_TempDistribution[5].ToString()) + " " +
                   String.Format("{0,6:####0}", GMNRaw.PFAD_TempDistribution[6].ToString()) + " " +
                   String.Format("{0,6:####0}", GMNRaw.PFAD_TempDistribution[7].ToString()) + " " +
                   String.Format("{0,6:####0}", GMNRaw.PFAD_TempDistribution[8].ToString()) + " " +
                   String.Format("{0,5:####0}", GMNRaw.PFAD_TempDistribution[9].ToString()) +" \r\n";
			str += "      Averaged Temperature          : "+ GMNRaw.PFAD_AvgTemp.ToString( )            +"\r\n";
			str += "      \r\n";
			str += "         --- Worst Attribute Values ---\r\n";
			// The short cast makes a value with bit 15 set print as negative, so a stored 0xFFFB
			// shows as -5.
			str += "      Highest Temperature           : "+ ((short)GMNRaw.HighestTemp).ToString( )   +"\r\n";
			str += "      Lowest Temperature            : "+ ((short)GMNRaw.LowestTemp).ToString( )    +"\r\n";
			// Worst values are printed in a fixed order of their own, which differs from the order
			// they were read in.
			str += "      Reassign                      : "+ GMNRaw.WstValforReasCnt.ToString( )        +"\r\n";
			str += "      Throughput                    : "+ GMNRaw.WstValforThroughput.ToString( )     +"\r\n";
			str += "      Seek Time                     : "+ GMNRaw.WstValforSeekTime.ToString( )       +"\r\n";
			str += "      Spin Time                     : "+ GMNRaw.WstValforSpinUp.ToString( )         +"\r\n";
			str += "      Spin Retry                    : "+ GMNRaw.WstValforSpinUpRetry.ToString( )    +"\r\n";
			str += "      Read Error                    : "+ GMNRaw.WstValforRdErrRate.ToString( )      +"\r\n";
			str += "      Seek Error                    : "+ GMNRaw.WstValforSeekErrate.ToString( )     +"\r\n";   
			str += "      Load Retry                    : "+ GMNRaw.WstValforLoadRetryCnt.ToString( )   +"\r\n";
			str += "      Load In Time                  : "+ GMNRaw.WstValforLoadingTime.ToString( )    +"\r\n";
			str += "      CRC Error                     : "+ GMNRaw.WstValforCRCErr.ToString( )         +"\r\n";
			str += "      Pending Sector                : "+ GMNRaw.WstforPendSecorCnt.ToString( )      +"\r\n";
			str += "      Scan Uncorrect.               : "+ GMNRaw.WstforRdScanUncor.ToString( )       +"\r\n";
			str += "      Realloc Event                 : "+ GMNRaw.WstforRealEvt.ToString( )           +"\r\n";
			str += "      Head Amplitude                : "+ GMNRaw.WstforHeadAMP.ToString( )           +"\r\n";
			str += "      \r\n";
			#endregion

			return str;
		}
		
                             


		/// <summary>
		/// Short summary of seven lines taken from GMNRaw. Power-on time shows PorHrs1 alone, and
		/// the temperatures use the same signed cast as the long report.
		/// </summary>
		public override string VendorSMARTStdLogOut()
		{
			string str = "";
			str += "      Power on hours                : "+ GMNRaw.PorHrs1.ToString() +"\r\n";
			str += "      Power cycle count             : "+ GMNRaw.PwCycleCnt.ToString() +"\r\n";
			str += "      Start/stop count              : "+ GMNRaw.STStopCnt.ToString() +"\r\n";
			str += "      Load count                    : "+ GMNRaw.LoadUnloadCnt.ToString( ) +"\r\n";
			str += "      CRC error count               : "+ GMNRaw.TotalofCRCErr.ToString( ) +"\r\n";
			str += "      Highest Temperature (deg)     : "+ ((short)GMNRaw.HighestTemp).ToString( )   +"\r\n";
			str += "      Lowest Temperature (deg)      : "+ ((short)GMNRaw.LowestTemp).ToString( )    +"\r\n";

			return str;
		}

		/// <summary>
		/// Stores GMNRaw in the inherited DecodedData field and returns it. Until
		/// SMARTReadRawDataSet has run, this class has not assigned GMNRaw.
		/// </summary>
		public override object GetDecodedData()
		{
			DecodedData = (Object)GMNRaw;
			return DecodedData;

		}

		/// <summary>
		/// Writes into fixed slots of a list the caller supplies. The ArrayList indexer does not
		/// grow the list, so CSVData must already hold at least 23 entries, or an
		/// ArgumentOutOfRangeException is thrown. Slots 18 and 19 keep whatever the caller put
		/// there.
		/// </summary>
		public override void GetCSVData( ref ArrayList CSVData )
		{
			CSVData[ 0] = GMNRaw.PorHrs1;
			CSVData[ 1] = GMNRaw.LoadHr;
			// The explicit casts decide the boxed type in each slot, and unboxing needs that exact
			// type. Code that reads the row must expect ulong here, for example.
			CSVData[ 2] = (ulong)GMNRaw.SpinUpCntinPart0;
			CSVData[ 3] = GMNRaw.PwCycleCnt;
			CSVData[ 4] = GMNRaw.STStopCnt ;
			CSVData[ 5] = GMNRaw.LoadUnloadCnt;
			// The two entries are added before the cast, so 40000 + 30000 gives 70000 rather than
			// wrapping at 16 bits.
			CSVData[ 6] = (ulong)(GMNRaw.CumulLoadRetryCnt[0]  +  GMNRaw.CumulLoadRetryCnt[1]);
			// The ushort cast keeps only the low 16 bits of PwOffRetractCnt.
			CSVData[ 7] = (ushort)GMNRaw.PwOffRetractCnt;
			CSVData[ 8] = GMNRaw.ofEmergencyUnload;
			// Slots 9, 12, 15 and 21 get zero constants of differing boxed types: ushort, ulong,
			// ulong and int.
			CSVData[ 9] = (ushort)0;
			CSVData[10] = GMNRaw.PushOuterCnt;
			CSVData[11] = GMNRaw.TotalofCRCErr;
			CSVData[12] = (ulong)0;
			CSVData[13] = GMNRaw.HighestTemp;
			CSVData[14] = GMNRaw.LowestTemp;
			CSVData[15] = (ulong)0;
			ulong T1, T2;
			T1 = GMNRaw.PFADRdBlkSumL | (GMNRaw.PFADRdBlkSumH<<32);
			T2 = GMNRaw.PFADWrBlkSumL | (GMNRaw.PFADWrBlkSumH<<32);
			CSVData[16] = T1;
			CSVData[17] = T2;
			// Slot 20 holds the whole distribution collection as one object rather than a number.
			CSVData[20] = (Object)GMNRaw.PFAD_TempDistribution;
			CSVData[21] = 0;
			CSVData[22] = (ulong)GMNRaw.PFAD_AvgTemp;
		}

		/// <summary>
		/// Copies the two power-on parts into the inherited PowerOnHours: index 0 gets the hour
		/// count and index 1 the tenths count. SMARTReadRawDataSet calls it as its last step.
		/// Called before any read, it would use a GMNRaw this class has not assigned.
		/// </summary>
		public override void SetPowerOnHours()
		{
			PowerOnHours[0] = GMNRaw.PorHrs1;
			PowerOnHours[1] = GMNRaw.PorHrs2;
		}
	}

}
