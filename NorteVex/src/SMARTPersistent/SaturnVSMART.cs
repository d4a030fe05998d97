/*
 * Decodes a persistent SMART record, given as 16-bit words, into a SaturnSMARTRawData object and
 * renders it as a long text report, a short summary, a CSV row and a power-on-hours pair.
 * SMARTReadRawDataSet unpacks the words into bytes and walks them with one shared position through
 * the read helpers. It fills STNRaw field by field and ends with SetPowerOnHours. The output
 * methods only read STNRaw, so a decode must run before them. The layout is fixed by the order of
 * reads: one run from byte 0x08 and a second from byte 0x300.
 */
namespace NorteVex.SMARTPersistent
{
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using NorteVex.Common;

	#region Implementation of the SaturnVSMART Class
	/// <summary>
	/// Overrides the PersistentDecode hooks for one record layout; all decoded values live in
	/// STNRaw, which every override either fills or reads.
	/// </summary>
	public class SaturnVSMART : PersistentDecode
	{
		/// <summary>
		/// Number of temperature-distribution words read in the second block. VendorSMARTOut prints
		/// exactly indices 0 to 9 under ten column headings, and every field read after the
		/// distribution shifts if this count changes.
		/// </summary>
		private ushort TempListCnt = 10;
	#region Constructor :  SaturnVSMART(HDDInfoStruct IN)
		/// <summary>
		/// Only stores the drive info; nothing is decoded until SMARTReadRawDataSet is called.
		/// </summary>
		public SaturnVSMART(HDDInfoStruct hddinfo)
		{
			m_Hddinfo = hddinfo;
		}
	#endregion
	#region SMART Raw Data Buffer Decoding
		/// <summary>
		/// Precondition: uiDat must hold enough words for every read below, including the second
		/// block, which starts at byte 0x300 (word 384) and continues past it. Each call replaces
		/// STNRaw with a fresh, reset object, so no value from an earlier decode carries over into
		/// the new one.
		/// </summary>
		public override void SMARTReadRawDataSet(uint [] uiDat)
		{
			STNRaw = new SaturnSMARTRawData();
			STNRaw.Reset();		
			// Each input element yields two bytes, so the buffer is twice the element count.
			byte [] bRaw = new byte[(uiDat.Length)*2];
			int i;
			for(i = 0; i < uiDat.Length; i++)
			{
				// Only the low 16 bits of each element are used, high byte first. For example
				// 0x1234 gives bRaw[0]=0x12 and bRaw[1]=0x34, while 0x00ABCDEF gives 0xCD and
				// 0xEF, dropping the upper bits.
				bRaw[i*2]   = (byte)(uiDat[i]>>8);
				bRaw[i*2+1] = (byte)((uiDat[i]&0xff));
			}
			// Decoding starts at byte 8. ptr is passed by ref to every helper, and each helper
			// moves it past the field it read, so the sequence of calls below is the record
			// layout: inserting, removing or reordering a single call shifts every later field.
			int ptr = 0x08;
			// Bit 1 of SmartStatus (mask 0x02) is later reported as the attribute autosave state.
			STNRaw.SmartStatus		= usRawDataSet(ref ptr, bRaw);
			STNRaw.SMARTRevs		= usRawDataSet(ref ptr, bRaw);

			// One threshold byte per attribute, in the same attribute order as the flag words that
			// follow.
			STNRaw.Thresholds.RdErrRate			= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.ThroughputDurODC	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.SpinUpTime		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.STStopCnt			= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.ReasSecCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.SeekErrRate		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.SeektimeDurODC	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.PORHr				= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.SpinRetryCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.PwcycleCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.EndtoEndErrCnt	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.ReportedUncorrectableErrs = bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.CommandTimeOut	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.AirflowTemprature = bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.PwoffRetCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.LoadcycleCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.Temp				= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.RealEvtCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.PendSecCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.UnSecCntDurRDScan = bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.UltraDMACRCErrCnt	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.SpindleRunCurrent	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.GrossSeekErrCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.GrossLoadErrCnt	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.GrossSpinUpErrCnt	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.ServoRelUnExpErrCnt = bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.UnlockMisRdCnt	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.FlashROMECCCrct	= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.LoadHrs			= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.LoadRetries		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.LoadinTime		= bRawDataSet(ref ptr, bRaw);
			STNRaw.Thresholds.GMRHeadAmp		= bRawDataSet(ref ptr, bRaw);
			//--- Reserved Threshold Values
			for(int i1 = 0; i1 < 16; i1++)
			{
				// Sixteen reserved threshold bytes are read and thrown away only to move ptr on to
				// the flag table.
				bRawDataSet(ref ptr, bRaw);
			}
			
			//--- Attribute flag entries
			STNRaw.AttrFlagEnt.RdErrRate			= usRawDataSet(ref ptr, bRaw);
			// Flag entries are words rather than bytes, read in the same attribute order as the
			// thresholds above.
			STNRaw.AttrFlagEnt.ThroughputDurODC 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.SpinUpTime		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.STStopCnt			= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.ReasSecCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.SeekErrRate		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.SeektimeDurODC	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.PORHr				= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.SpinRetryCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.PwCycleCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.EndtoEndErrCnt	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.ReportedUncorrectableErrs = usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.CommandTimeOut	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.AirflowTemprature	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.PwOffRetCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.LoadcycleCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.Temp				= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.RealEvtCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.PendSecCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.UncSecCntDurRdScan= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.UltraDMACRCErrCnt	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.SpindleRunCurrent	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.GrossSeekErrCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.GrossLoadErrCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.GrossSpinUpErrCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.ServoRelUnExpErrCnt	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.UnlockMisRdCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.FlashROMECCCrct	= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.LoadHrs			= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.LoadRetries		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.LoadinTime		= usRawDataSet(ref ptr, bRaw);
			STNRaw.AttrFlagEnt.GMRHeadAmp		= usRawDataSet(ref ptr, bRaw);
			//--- Reserved Flag Attribute Values
			for(int i1 = 0; i1 < 16; i1++)
			{
				// Sixteen reserved flag words are skipped the same way, keeping the worst-value
				// bytes at their offsets.
				usRawDataSet(ref ptr, bRaw);
			}

			//--- Worst Attribute Values 
			STNRaw.WstValforReasCnt = bRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforThroughput = bRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforSeekTime = bRawDataSet(ref ptr, bRaw);

			//--- Spinup Time Count Values
			for(int i1 = 0; i1 < 3; i1++)
			{
				// Spin-up time is kept as a three-part cumulative counter; the report prints part
				// 2 first, then parts 1 and 0.
				STNRaw.CumulSpinuprawCnt[i1]		= usRawDataSet(ref ptr, bRaw);
			}
			// SpinUpCntinPart0 is printed in hex beside part 2 of the spin-up counter and is also
			// exported as CSV column 2.
			STNRaw.SpinUpCntinPart0		= usRawDataSet(ref ptr, bRaw);
			STNRaw.LastSpinUptime		= usRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforSpinUp		= bRawDataSet(ref ptr, bRaw);
			STNRaw.SpinUpRefVal			= usRawDataSet(ref ptr, bRaw);

			//--- Spinup Retry Count Values
			for(int i1 = 0; i1 < 3; i1++)
			{
				STNRaw.CumulSpinUpRetrycnt[i1] = usRawDataSet(ref ptr, bRaw);
			}
			// This word is the partition count for the spin retry group. The report line for
			// spin retries prints it as SpinUpCntinPart1.
			STNRaw.SpinUpCntinPart1	= usRawDataSet(ref ptr, bRaw);
			STNRaw.LastRetryCnt 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforSpinUpRetry = bRawDataSet(ref ptr, bRaw);

			//-- Read Error 
			for(int i1 = 0 ; i1 < 3; i1++)
			{
				STNRaw.CumulRdErrCnt[i1]= usRawDataSet(ref ptr, bRaw);
			}
			// A double-word read, unlike the word-sized partition counts of the spin groups; the
			// report prints it in hex next to part 2 of the read-error counter.
			STNRaw.ofblksRdinPart0		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforRdErrRate		= bRawDataSet(ref ptr, bRaw);

			//-- Seek Error 
			for(int i1 = 0; i1 < 3; i1++)
			{
				STNRaw.CumulSeekErrCnt[i1] =  usRawDataSet(ref ptr, bRaw);
			}
			STNRaw.ofSeekCntinPart0	= uiRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforSeekErrate 	= bRawDataSet(ref ptr, bRaw);

			//--- CRC Errors : Ultra DMA flag is set when Ultra ADMA Mode is used to Transfer 
			for(int i1 = 0; i1 < 3; i1++)
			{
				STNRaw.CumulCRCErrCnt[i1] = usRawDataSet(ref ptr, bRaw);
			}
			// Double-word partition count for the CRC counter, shown in hex beside its part 2.
			STNRaw.ofBlksUltraDMAinPart0 = uiRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforCRCErr 		= bRawDataSet(ref ptr, bRaw);
			// TotalofCRCErr appears in the long report, the short summary and CSV column 11.
			STNRaw.TotalofCRCErr 		= uiRawDataSet(ref ptr, bRaw);
			// Only bit 0 of CRCErrFlag is tested by the report.
			STNRaw.CRCErrFlag 			= bRawDataSet(ref ptr, bRaw);

			STNRaw.WstforPendSecorCnt	= bRawDataSet(ref ptr, bRaw);
			STNRaw.RdScanUncorErrCnt = uiRawDataSet(ref ptr, bRaw);
			STNRaw.WstforRdScanUncor	= bRawDataSet(ref ptr, bRaw);
			

			STNRaw.WstforHeadAMP  		=  bRawDataSet(ref ptr, bRaw);
			// An unnamed byte is read and dropped here so that ODCStatus and the fields after it
			// stay aligned.
			bRawDataSet(ref ptr, bRaw);

			// The ODC words are printed in hex; the three reference times use X4, so 0x1F prints
			// as 001Fh.
			STNRaw.ODCStatus			= usRawDataSet(ref ptr, bRaw);
			STNRaw.WstforRealEvt  		= bRawDataSet(ref ptr, bRaw);
			STNRaw.ODCRuntime 			= usRawDataSet(ref ptr, bRaw);
			STNRaw.ODCSeekTime 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.ODCRdScantime		= usRawDataSet(ref ptr, bRaw);
			STNRaw.ReftimeforODCRdScan	= usRawDataSet(ref ptr, bRaw);
			STNRaw.ReftimeforShortSelftest	= usRawDataSet(ref ptr, bRaw);
			STNRaw.ReftimeforExtendSelftest	= usRawDataSet(ref ptr, bRaw);
			STNRaw.PORECCStatus1		= usRawDataSet(ref ptr, bRaw);
			STNRaw.PORECCStatus2 		= usRawDataSet(ref ptr, bRaw);
			// PORECCPwCycleCnt is a double-word between word fields; the report prints both POR
			// ECC counts in hex.
			STNRaw.PORECCPwCycleCnt 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PORECCCnt 			= usRawDataSet(ref ptr, bRaw);
			STNRaw.ofEmergencyUnload		= usRawDataSet(ref ptr, bRaw);
			STNRaw.PushOuterCnt 		= usRawDataSet(ref ptr, bRaw);

			//--- Load Retry Count Values 
			for(int i1 = 0; i1 < 3; i1++)
			{
				STNRaw.CumulLoadRetryCnt[i1] = usRawDataSet(ref ptr, bRaw);
			}
			// Word-sized partition count for the load retry counter, printed in hex beside its
			// part 2.
			STNRaw.ofLoadCntinPart0  			= usRawDataSet(ref ptr, bRaw);
			STNRaw.LastLoadRetryCnt   			= usRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforLoadRetryCnt   		= bRawDataSet(ref ptr, bRaw);

			//--- Load In Time Count Values 
			for(int i1 = 0; i1 < 3; i1++)
			{
				STNRaw.CumulLoadCnt[i1] = usRawDataSet(ref ptr, bRaw);
			}
			STNRaw.LastLoadinttime	 			= usRawDataSet(ref ptr, bRaw);
			STNRaw.WstValforLoadingTime	  	= bRawDataSet(ref ptr, bRaw);

			//--- Odced Capability
			STNRaw.ODCCapabirity	= usRawDataSet(ref ptr, bRaw);

			STNRaw.ECCHostCrctCnt			= bRawDataSet(ref ptr, bRaw);
			STNRaw.ECCHostUncorErrCnt		= bRawDataSet(ref ptr, bRaw);
			STNRaw.ECCHostLBAErrCnt			= bRawDataSet(ref ptr, bRaw);
			
			// Save_ST_Num and PFAD_flags are decoded but not used by any output method of this
			// class.
			STNRaw.Save_ST_Num			= bRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_flags			= bRawDataSet(ref ptr, bRaw);
			// Three reserved bytes after PFAD_flags are skipped to reach VCOResetCount.
			for(int i1 = 0; i1 < 3; i1++)
			{
				bRawDataSet(ref ptr, bRaw);
			}
			STNRaw.VCOResetCount 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.SelfResetCount		= bRawDataSet(ref ptr, bRaw);
			STNRaw.FROMCrctCnt			= bRawDataSet(ref ptr, bRaw);
			STNRaw.FROMLatestCrctLocation	= uiRawDataSet(ref ptr, bRaw);
			STNRaw.FROMLatestCrctData	= usRawDataSet(ref ptr, bRaw);

			// The D-DST group is printed in decimal under its own labels in the long report.
			STNRaw.ErrlogRefHrforDELLDST = usRawDataSet(ref ptr, bRaw);
			STNRaw.RndRdreftimeforDELLDST = usRawDataSet(ref ptr, bRaw);
			STNRaw.ServoMarkrefforDELLDST = usRawDataSet(ref ptr, bRaw);
			STNRaw.GrayCoderefforDELLDST = usRawDataSet(ref ptr, bRaw);
			STNRaw.DELLDSTCurSeg = usRawDataSet(ref ptr, bRaw);
			STNRaw.rtcsaveRndRdST = uiRawDataSet(ref ptr, bRaw);
			STNRaw.sttimendsts = usRawDataSet(ref ptr, bRaw);
			STNRaw.pseekdone = usRawDataSet(ref ptr, bRaw);
			STNRaw.ReadScanLBA = uiRawDataSet(ref ptr, bRaw);
			STNRaw.ODCRdScanPeriod = usRawDataSet(ref ptr, bRaw);
			STNRaw.rtcRdScanPeriod = uiRawDataSet(ref ptr, bRaw);
			STNRaw.ODCRdScanStatus = bRawDataSet(ref ptr, bRaw);
			// A single-pass loop that discards one byte before IopsPeriod.
			for(int i1 = 0; i1 < 1; i1++)
			{
				bRawDataSet(ref ptr, bRaw);				
			}
			STNRaw.IopsPeriod = usRawDataSet(ref ptr, bRaw);
			// The read, write and seek sums are each stored as an L and an H double-word; the
			// report joins the read pair and the write pair into one number each but prints the
			// seek pair as two separate values.
			STNRaw.PFADRdBlkSumL = uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFADRdBlkSumH = uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFADWrBlkSumL = uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFADWrBlkSumH = uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFADSeekSumL = uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFADSeekSumH = uiRawDataSet(ref ptr, bRaw);
			STNRaw.SaveSTCurSeg = usRawDataSet(ref ptr, bRaw);
			STNRaw.SaveSTStatus = bRawDataSet(ref ptr, bRaw);
			STNRaw.PFADCmdTOWst = bRawDataSet(ref ptr, bRaw);
			STNRaw.PFADRdErrCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADRdErrCntOC = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADWrErrCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADWrErrCntOC = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADUncErrCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADRptUncCnt = usRawDataSet(ref ptr, bRaw);
			// PFADCmdTO holds three words, which the report prints in reverse order as 2 / 1 / 0.
			for(int i1 = 0; i1 < 3; i1++)
				STNRaw.PFADCmdTO[i1] = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADCmdToCmdCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADCmdToCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADCmdTO5SecCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADCmdTO7SecCnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.HostSysECCErr = usRawDataSet(ref ptr, bRaw);
			STNRaw.DevSysECCErrRcv = usRawDataSet(ref ptr, bRaw);
			STNRaw.DevSysECCErrUnRcv = usRawDataSet(ref ptr, bRaw);
			STNRaw.DevSysECCErrForceWr = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFADOaaRcvdSeccCnt = usRawDataSet(ref ptr, bRaw);
			// Sequential-read block counts are double-words printed in decimal.
			STNRaw.SeqRdBlksODhp = uiRawDataSet(ref ptr, bRaw);
			STNRaw.SeqRdBlksIDhp = uiRawDataSet(ref ptr, bRaw);
			STNRaw.SeqRdBlksMFThp = uiRawDataSet(ref ptr, bRaw);
			STNRaw.ChkRsHours = usRawDataSet(ref ptr, bRaw);
			STNRaw.ChkRsLBARange = usRawDataSet(ref ptr, bRaw);
			STNRaw.ODCdelayDefault = usRawDataSet(ref ptr, bRaw);
			STNRaw.ODCdelayPORDefault = uiRawDataSet(ref ptr, bRaw);
			STNRaw.ODCdelayCmdDefault = usRawDataSet(ref ptr, bRaw);
			STNRaw.ODCLastCompHour = uiRawDataSet(ref ptr, bRaw);
			// Jump to the fixed start of the second block at byte 0x300, so its position does not
			// depend on where the first run ended; any bytes between the last first-block field
			// and this offset are not decoded.
			ptr = 0x300;//(768)
			STNRaw.SMARTPreservedSts		= usRawDataSet(ref ptr, bRaw);
			STNRaw.PwCycleCnt 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.STStopCnt 			= uiRawDataSet(ref ptr, bRaw);

			// PorHrs1 holds whole hours and PorHrs2 the remainder in tenths of a second:
			// VendorSMARTOut divides it by 10 for seconds and by 600 for minutes, and
			// SetPowerOnHours copies both.
			STNRaw.PorHrs1 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PorHrs2 	= usRawDataSet(ref ptr, bRaw);
			// LoadHr and LoadSecnt use the same hours-plus-tenths split as the power-on pair.
			STNRaw.LoadHr	 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.LoadSecnt  		= usRawDataSet(ref ptr, bRaw);

			STNRaw.LoadUnloadCnt   	= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PwOffRetractCnt	= uiRawDataSet(ref ptr, bRaw);

			// Both temperatures are printed after a cast to short, so they are treated as signed
			// values.
			STNRaw.LowestTemp	  	= usRawDataSet(ref ptr, bRaw);
			STNRaw.HighestTemp 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.GrossSeekErrCnt 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.GrossSeekCnt		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.GrossLoadErrCnt 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.GrossLoadCnt		= uiRawDataSet(ref ptr, bRaw);

			STNRaw.GrossSpinUpErroCnt	= usRawDataSet(ref ptr, bRaw);
			STNRaw.GrossSpinUpCnt		= uiRawDataSet(ref ptr, bRaw);

			STNRaw.TrackErrCnt		= usRawDataSet(ref ptr, bRaw);
			STNRaw.SAOverrunCnt	 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.PolarityFlipCnt 	= usRawDataSet(ref ptr, bRaw);

			// Each unlock and misread pair is read part 1 first, and the report prints them in
			// that order as "1 / 0".
			STNRaw.CumulUnlockCnt1 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.CumulUnlockCnt0 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.CumulMisRdCnt1		= usRawDataSet(ref ptr, bRaw);
			STNRaw.CumulMisRdCnt0		= usRawDataSet(ref ptr, bRaw);

			STNRaw.RevCntPart1 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.RevCntPart0 		= usRawDataSet(ref ptr, bRaw);

			STNRaw.PFADTemp			= bRawDataSet(ref ptr, bRaw);
			// NotUsed is read only so that the word fields after it stay aligned.
			STNRaw.NotUsed 			= bRawDataSet(ref ptr, bRaw);
			
			STNRaw.PFADAirflowHighCnt 	= usRawDataSet(ref ptr, bRaw);

			STNRaw.PFADMOHour  		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFADMOSec 		= usRawDataSet(ref ptr, bRaw);
			// Time stamp of the temperature distribution, split into hours and tenths of a second
			// like the power-on pair.
			STNRaw.TempDistributionPOH 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.TempDistributionSec	= usRawDataSet(ref ptr, bRaw);

			// Reads TempListCnt words, one per temperature bucket named in the report heading.
			for(int i1 = 0; i1 < TempListCnt; i1++)
			{
				STNRaw.PFAD_TempDistribution[i1] = usRawDataSet(ref ptr, bRaw);
			}
	
			// PFAD_AvgTemp appears in the report and, widened to ulong, in CSV column 22.
			STNRaw.PFAD_AvgTemp 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_NumSampTemp 	= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_TempAcc 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_aero_crc_err_cnt 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_aero_noncrc_err_cnt = usRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_fseek_cnt 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_sweep_cnt 		= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_aodc_cnt 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_OverLimitCount 	= uiRawDataSet(ref ptr, bRaw);
			STNRaw.PFAD_UnderLimitCount 	= uiRawDataSet(ref ptr, bRaw);
			// The drive and SoC temperature words are decoded but not used by any output method of
			// this class.
			STNRaw.as_drv_temp_1_3 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_soc_temp_1_3 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_drv_temp_2_3 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_soc_temp_2_3 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_drv_temp_1_2 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_soc_temp_1_2 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_drv_temp_2_2 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_soc_temp_2_2 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_drv_temp_1_1 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_soc_temp_1_1 		= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_drv_temp_2_2_2 	= usRawDataSet(ref ptr, bRaw);
			STNRaw.as_soc_temp_2_1 		= usRawDataSet(ref ptr, bRaw);
			// Three pairs of six-word tables follow, each kgrad table before its delta table; like
			// the temperature words above they are decoded into STNRaw but never printed or
			// exported here.
			for(int i1 = 0; i1 < 6; i1++)
				STNRaw.as_kgrad_val_tbl_3[i1] = usRawDataSet(ref ptr, bRaw);
			for(int i1 = 0; i1 < 6; i1++)
				STNRaw.as_delta_clr_raw_tbl_3[i1] = usRawDataSet(ref ptr, bRaw);
			for(int i1 = 0; i1 < 6; i1++)
				STNRaw.as_kgrad_val_tbl_3_2[i1] = usRawDataSet(ref ptr, bRaw);
			for(int i1 = 0; i1 < 6; i1++)
				STNRaw.as_delta_clr_raw_tbl_3_2[i1] = usRawDataSet(ref ptr, bRaw);
			for(int i1 = 0; i1 < 6; i1++)
				STNRaw.as_kgrad_val_tbl_3_3[i1] = usRawDataSet(ref ptr, bRaw);
			for(int i1 = 0; i1 < 6; i1++)
				STNRaw.as_delta_clr_raw_tbl_3_3[i1] = usRawDataSet(ref ptr, bRaw);

			// Must stay last: it copies the power-on values just decoded into PowerOnHours.
			SetPowerOnHours();
		}

		/// <summary>
		/// Builds the full report from STNRaw by string concatenation with CRLF line ends; it
		/// relies on a prior SMARTReadRawDataSet.
		/// </summary>
		public override string VendorSMARTOut()
		{
			// These five strings are fixed text printed in parentheses after parts 1 and 0 of the
			// three-part counters; they are not read from the record.
			string load_cnt1 = "5";
			string total_crc_cnt = "12A05Fh";
			string seek_cnt = "50000";
			string spin_cnt = "50";
			string arg = "1F40h";
			string temp_text;

			temp_text = "";
			temp_text += "  +------------------------------------------------------------------------------+\r\n";
			temp_text += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
			temp_text += "  +------------------------------------------------------------------------------+\r\n";
			// Bit 1 clear is reported as autosave disabled, set as enabled.
			if ((STNRaw.SmartStatus & 0x02) == 0)			
				temp_text += "      Attribute Autosave            : disabled\r\n";
			else
				temp_text += "      Attribute Autosave            : enabled\r\n";
			temp_text += "      S.M.A.R.T. Revision Number    : " + STNRaw.SMARTRevs.ToString("")  + "\r\n";
            temp_text += "      Power cycle count             : " + STNRaw.PwCycleCnt.ToString("") + "\r\n";
            temp_text += "      Start/stop count              : " + STNRaw.STStopCnt.ToString("") + "\r\n";
            // Layout for each three-part counter: part 2, the partition count in hex with an "h"
            // suffix, then parts 1 and 0, each followed by a fixed label. Example: parts {3,4,5}
            // with count 0x1A give "5(1Ah) 4(5) 3(5) ".
            temp_text += "      Total spinup time             : " + STNRaw.CumulSpinuprawCnt[2].ToString("") + "(" + STNRaw.SpinUpCntinPart0.ToString("X") + "h) " +
                          STNRaw.CumulSpinuprawCnt[1].ToString("") + "(" + load_cnt1 + ") " + STNRaw.CumulSpinuprawCnt[0] + "(" + load_cnt1 + ") " + "\r\n";
            // The raw value is multiplied by 100 to print milliseconds, so a raw 35 prints as 3500
            // ms.
            temp_text += "      Last spinup time              : " + (STNRaw.LastSpinUptime * 100) +" ms\r\n";
			temp_text += "      Spin refernce                 : " + STNRaw.SpinUpRefVal.ToString("") + "\r\n";
            temp_text += "      Total spin retries            : " + STNRaw.CumulSpinUpRetrycnt[2].ToString("") + "(" + STNRaw.SpinUpCntinPart1.ToString("X") + "h) " +
		             STNRaw.CumulSpinUpRetrycnt[1].ToString("") + "(" + load_cnt1 + ") " + STNRaw.CumulSpinUpRetrycnt[0].ToString("") + "(" + load_cnt1 + ") " + "\r\n";
            temp_text += "      Last spin retry count         : " + STNRaw.LastRetryCnt.ToString("") + "\r\n";
            temp_text += "      Read error count              : " + STNRaw.CumulRdErrCnt[2].ToString("") + "(" + STNRaw.ofblksRdinPart0.ToString("X") + "h) " +
                           STNRaw.CumulRdErrCnt[1].ToString("") + "(" + total_crc_cnt + ") " + STNRaw.CumulRdErrCnt[0].ToString("") + "(" + total_crc_cnt + ") " + "\r\n";
            temp_text += "      Seek error count              : " + STNRaw.CumulSeekErrCnt[2].ToString("") + "(" + STNRaw.ofSeekCntinPart0.ToString("X") + "h) " +
                           STNRaw.CumulSeekErrCnt[1].ToString("") + "(" + seek_cnt + ") " + STNRaw.CumulSeekErrCnt[0].ToString("") + "(" + seek_cnt + ") " + "\r\n";
            temp_text += "      CRC error count               : " + STNRaw.CumulCRCErrCnt[2].ToString("") + "(" + STNRaw.ofBlksUltraDMAinPart0.ToString("X") + "h) " +
                           STNRaw.CumulCRCErrCnt[1].ToString("") + "(" + arg + ") " + STNRaw.CumulCRCErrCnt[0].ToString("") + "(" + arg + ") " + "\r\n";
            temp_text += "      Total CRC error count         : " + STNRaw.TotalofCRCErr.ToString("") + "\r\n";
            if ((STNRaw.CRCErrFlag & 0x01) == 0x01)
                temp_text += "      Ultra DMA flag                : ultra was done\r\n"; else
                temp_text += "      Ultra DMA flag                : no ultra\r\n";

            // Example: PorHrs1=50 and PorHrs2=7385 give 2 days and 2 hours; 7385/600 is 12 minutes
            // and (7385 % 600)/10 is 18 seconds, so the line reads "50 hours / 738 sec (2
            // day(s),2:12.18)". The parts are not zero-padded on this line.
            ulong day = STNRaw.PorHrs1/24;
            ulong hrs = STNRaw.PorHrs1%24;
            ulong min = (ulong)STNRaw.PorHrs2 / 600;
            ulong sec = (ulong)(STNRaw.PorHrs2 % 600) / 10;
			temp_text += "      Power on hours                : " + (STNRaw.PorHrs1.ToString("")) + " hours / " + (STNRaw.PorHrs2/10) + " sec (" + day + " day(s)," + hrs + ":" + min + "." + sec + ")\r\n";
			temp_text += "      Read Scan Uncorr. Error       : " + STNRaw.RdScanUncorErrCnt.ToString("") + "\r\n";
            temp_text += "      ODC Status                    : " + STNRaw.ODCStatus.ToString("X") + "h\r\n";
            temp_text += "      ODC Runtime                   : " + STNRaw.ODCRuntime.ToString("X") + "h\r\n";
            temp_text += "      ODC Sequential Seek           : " + STNRaw.ODCSeekTime.ToString("X") + "h\r\n";
            temp_text += "      ScanTimer                     : " + STNRaw.ODCRdScantime.ToString("X") + "h\r\n";
            temp_text += "      Reference time for ODC Rd Scan: " + STNRaw.ReftimeforODCRdScan.ToString("X4") + "h\r\n";
			temp_text += "      Reference time for Short Self : " + STNRaw.ReftimeforShortSelftest.ToString("X4") + "h\r\n";
			temp_text += "      Reference time for Ext Self   : " + STNRaw.ReftimeforExtendSelftest.ToString("X4") + "h\r\n";
			temp_text += "      POR ECC Status                : " + STNRaw.PORECCStatus1.ToString("X") + "h / " + STNRaw.PORECCStatus2.ToString("X") + "h\r\n";
            temp_text += "      POR ECC PowerCycle count      : " + STNRaw.PORECCPwCycleCnt.ToString("X") + "h\r\n";
            temp_text += "      POR ECC count                 : " + STNRaw.PORECCCnt.ToString("X") + "h\r\n";
            // day, hrs, min and sec are reused; the loaded-hours line pads each part to two digits
            // with D2, so 2 hours, 5 minutes and 3 seconds print as 02:05.03.
            day = STNRaw.LoadHr/24;
            hrs = STNRaw.LoadHr%24;
            min = (ulong)STNRaw.LoadSecnt / 600;
            sec = (ulong)(STNRaw.LoadSecnt % 600) / 10;
            temp_text += "      Loaded hours                  : " + (STNRaw.LoadHr.ToString("")) + " hours / " + (STNRaw.LoadSecnt/10) + " sec (" + day + " day(s)," + hrs.ToString("D2") + ":" + min.ToString("D2") + "." + sec.ToString("D2") + ")\r\n";
			temp_text += "      Load/unload count             : " + STNRaw.LoadUnloadCnt.ToString("") + "\r\n";
			temp_text += "      Power-off retract count       : " + STNRaw.PwOffRetractCnt.ToString("") + "\r\n";
			temp_text += "      Emergency unload count        : " + STNRaw.ofEmergencyUnload.ToString("") + "\r\n";
			temp_text += "      Push outer count              : " + STNRaw.PushOuterCnt.ToString("") + "\r\n";
            temp_text += "      Total load retry count        : " + STNRaw.CumulLoadRetryCnt[2].ToString("") + "(" + STNRaw.ofLoadCntinPart0.ToString("X") + "h) " +
		                  STNRaw.CumulLoadRetryCnt[1].ToString("") + "(" + spin_cnt + ") " + STNRaw.CumulLoadRetryCnt[0].ToString("") + "(" + spin_cnt + ") " + "\r\n";
            temp_text += "      Last load retry count         : " + STNRaw.LastLoadRetryCnt.ToString("") + "\r\n";
            // Load-in time parts print 2, 1, 0 separated by spaces, without the partition count
            // and labels used for the other counters.
            temp_text += "      Total load-in time            : " + STNRaw.CumulLoadCnt[2].ToString("") + " " + STNRaw.CumulLoadCnt[1].ToString("") + " " + STNRaw.CumulLoadCnt[0].ToString("") + "\r\n";
            temp_text += "      Last load-in time             : " + STNRaw.LastLoadinttime * 100 + " ms\r\n";
			temp_text += "      ODC Capabirity                : " + STNRaw.ODCCapabirity.ToString("X4") + "h\r\n";
			temp_text += "      Total Seek Error Count        : " + STNRaw.GrossSeekErrCnt.ToString("") + "\r\n";
			temp_text += "      Total Seek Count              : " + STNRaw.GrossSeekCnt.ToString("") + "\r\n";
			temp_text += "      Total Load Error Count        : " + STNRaw.GrossLoadErrCnt.ToString("") + "\r\n";
			temp_text += "      Total Load Count              : " + STNRaw.GrossLoadCnt.ToString("") + "\r\n";
			temp_text += "      Total Spinup Error Count      : " + STNRaw.GrossSpinUpErroCnt.ToString("") + "\r\n";
			temp_text += "      Total Spinup Count            : " + STNRaw.GrossSpinUpCnt.ToString("") + "\r\n";
			temp_text += "      Track Error Count             : " + STNRaw.TrackErrCnt.ToString("") + "\r\n";
			temp_text += "      SA Over Run Count             : " + STNRaw.SAOverrunCnt.ToString("") + "\r\n";
			temp_text += "      Polarity Flip Count           : " + STNRaw.PolarityFlipCnt.ToString("") + "\r\n";
            temp_text += "      Cumulated Unlock Count        : " + STNRaw.CumulUnlockCnt1.ToString("") + " / " + STNRaw.CumulUnlockCnt0.ToString("") + "\r\n";
            temp_text += "      Cumulated Misread Count       : " + STNRaw.CumulMisRdCnt1.ToString("") + " / " + STNRaw.CumulMisRdCnt0.ToString("") + "\r\n";
            temp_text += "      Revolution Count partition    : " + STNRaw.RevCntPart1.ToString("") + " / " + STNRaw.RevCntPart0.ToString("") + "\r\n";
			temp_text += "      Sys ECC Host on the Crct Cnt  : " + STNRaw.ECCHostCrctCnt.ToString("") + "\r\n";
			temp_text += "      Sys ECC Host LBA Err Cnt      : " + STNRaw.ECCHostLBAErrCnt.ToString("") + "\r\n";
			temp_text += "      Sys ECC Host Uncor. Err Cnt   : " + STNRaw.ECCHostUncorErrCnt.ToString("") + "\r\n";
			temp_text += "      VCO Reset Count               : " + STNRaw.VCOResetCount.ToString("") + "\r\n";
			temp_text += "      Self Reset Count              : " + STNRaw.SelfResetCount.ToString("") + "\r\n";
			temp_text += "      Flash ROM Correction Count    : " + STNRaw.FROMCrctCnt.ToString("") + "\r\n";
			temp_text += "      Flash ROM Latest Data         : " + STNRaw.FROMLatestCrctData.ToString("") + "\r\n";
			temp_text += "      Flash ROM Latest Location     : " + STNRaw.FROMLatestCrctLocation.ToString("") + "\r\n";
			temp_text += "      Errorlog Ref. Hour for D-DST  : " + STNRaw.ErrlogRefHrforDELLDST.ToString("") + "\r\n";
			temp_text += "      Rndom Rd ref. time for D-DST  : " + STNRaw.RndRdreftimeforDELLDST.ToString("") + "\r\n";
			temp_text += "      Servo Mark ref. for D-DST     : " + STNRaw.ServoMarkrefforDELLDST.ToString("") + "\r\n";
			temp_text += "      GrayCode ref. for D-DST       : " + STNRaw.GrayCoderefforDELLDST.ToString("") + "\r\n";
			temp_text += "      D-DST_CurSeg                  : " + STNRaw.DELLDSTCurSeg.ToString("") + "\r\n";
			temp_text += "      rtc_save_RndRdST              : " + STNRaw.rtcsaveRndRdST.ToString("") + "\r\n";
			temp_text += "      st_time_ndst_s                : " + STNRaw.sttimendsts.ToString("") + "\r\n";
			temp_text += "      pseek_done                    : " + STNRaw.pseekdone.ToString("") + "\r\n";
			temp_text += "      ReadScanLBA                   : " + STNRaw.ReadScanLBA.ToString("") + "\r\n";			
			temp_text += "      ODC_RdScanPeriod              : " + STNRaw.ODCRdScanPeriod.ToString("") + "\r\n";
			temp_text += "      rtc_RdScanPeriod              : " + STNRaw.rtcRdScanPeriod.ToString("") + "\r\n";
			temp_text += "      ODC_RdScanStatus              : " + STNRaw.ODCRdScanStatus.ToString("X") + "h\r\n";
			temp_text += "      iops_period                   : " + STNRaw.IopsPeriod.ToString("") + "\r\n";
			// The read block sum is built by adding the H word shifted left 32 bits to the L word;
			// the write sum on the next pair is built the same way.
			ulong llTemp = STNRaw.PFADRdBlkSumL + (STNRaw.PFADRdBlkSumH<<32);
			temp_text += "      PFAD_RdBlk_Sum                : " + llTemp.ToString("") + "\r\n";
			ulong qwTemp = STNRaw.PFADWrBlkSumL + (STNRaw.PFADWrBlkSumH<<32);
			temp_text += "      PFAD_WrBlk_Sum                : " + qwTemp.ToString("") + "\r\n";
			temp_text += "      PFAD_Seek_SumL                : " + STNRaw.PFADSeekSumL.ToString("") + "\r\n";
			temp_text += "      PFAD_Seek_SumH                : " + STNRaw.PFADSeekSumH.ToString("") + "\r\n";
			temp_text += "      save_ST_CurSeg                : " + STNRaw.SaveSTCurSeg.ToString("") + "\r\n";
			temp_text += "      save_ST_Status                : " + STNRaw.SaveSTStatus.ToString("X") + "h\r\n";
			temp_text += "      PFADRdErrCnt                  : " + STNRaw.PFADRdErrCnt.ToString("") + "\r\n";
			temp_text += "      PFADRdErrCntOC                : " + STNRaw.PFADRdErrCntOC.ToString("") + "\r\n";
			temp_text += "      PFADWrErrCnt                  : " + STNRaw.PFADWrErrCnt.ToString("") + "\r\n";
			temp_text += "      PFADWrErrCntOC                : " + STNRaw.PFADWrErrCntOC.ToString("") + "\r\n";
			temp_text += "      PFADUncErrCnt                 : " + STNRaw.PFADUncErrCnt.ToString("") + "\r\n";
			temp_text += "      PFADRptUncCnt                 : " + STNRaw.PFADRptUncCnt.ToString("") + "\r\n";
			temp_text += "      PFADCmdTO                     : " + STNRaw.PFADCmdTO[2].ToString("") + " / " + STNRaw.PFADCmdTO[1].ToString("") +
				                                                             " / " + STNRaw.PFADCmdTO[0].ToString("") + "\r\n";
			temp_text += "      PFADCmdTOCmdCnt               : " + STNRaw.PFADCmdToCmdCnt.ToString("") + "\r\n";
			temp_text += "      PFADCmdTOCnt                  : " + STNRaw.PFADCmdToCnt.ToString("") + "\r\n";
			temp_text += "      PFADCmdTO5SecCnt              : " + STNRaw.PFADCmdTO5SecCnt.ToString("") + "\r\n";
			temp_text += "      PFADCmdTO7SecCnt              : " + STNRaw.PFADCmdTO7SecCnt.ToString("") + "\r\n";
			temp_text += "      Host System ECC Err           : " + STNRaw.HostSysECCErr.ToString("") + "\r\n";
			temp_text += "      DeviceSystemECC Err Rcv       : " + STNRaw.DevSysECCErrRcv.ToString("") + "\r\n";
			temp_text += "      DeviceSystemECC Err UnRcv     : " + STNRaw.DevSysECCErrUnRcv.ToString("") + "\r\n";
			temp_text += "      DeviceSystemECC Err ForceWrite: " + STNRaw.DevSysECCErrForceWr.ToString("") + "\r\n";
			temp_text += "      PFADOaaRcvdSeccCnt            : " + STNRaw.PFADOaaRcvdSeccCnt.ToString("") + "\r\n";
			temp_text += "      SeqRdBlksODhp                 : " + STNRaw.SeqRdBlksODhp.ToString("") + "\r\n";
			temp_text += "      SeqRdBlksIDhp                 : " + STNRaw.SeqRdBlksIDhp.ToString("") + "\r\n";
			temp_text += "      SeqRdBlksMFThp                : " + STNRaw.SeqRdBlksMFThp.ToString("") + "\r\n";
			temp_text += "      ChkRsHours                    : " + STNRaw.ChkRsHours.ToString("") + "\r\n";
			temp_text += "      ChkRsLBARange                 : " + STNRaw.ChkRsLBARange.ToString("") + "\r\n";
			temp_text += "      ODCdelayDefault               : " + STNRaw.ODCdelayDefault.ToString("") + "\r\n";
			temp_text += "      ODCdelayPORDefault            : " + STNRaw.ODCdelayPORDefault.ToString("") + "\r\n";
			temp_text += "      ODCdelayCmdDefault            : " + STNRaw.ODCdelayCmdDefault.ToString("") + "\r\n";
			temp_text += "      ODCLastCompHour               : " + STNRaw.ODCLastCompHour.ToString("") + "\r\n";
			temp_text += "      PFADTemp                      : " + STNRaw.PFADTemp.ToString("") + "\r\n";
			temp_text += "      PFADAirflowHighCnt            : " + STNRaw.PFADAirflowHighCnt.ToString("") + "\r\n";
			temp_text += "      PFADMOHour                    : " + STNRaw.PFADMOHour.ToString("") + "\r\n";
			temp_text += "      PFADMOSec                     : " + STNRaw.PFADMOSec.ToString("") + "\r\n";
			temp_text += "      --- Temperature Distribution --- \r\n";
			// Same day, hour, minute and second split as the power-on line, applied to the
			// distribution time stamp.
			day = (ulong)STNRaw.TempDistributionPOH/24;
			hrs = (ulong)STNRaw.TempDistributionPOH%24;
			min = (ulong)STNRaw.TempDistributionSec / 600;
			sec = (ulong)(STNRaw.TempDistributionSec % 600) / 10;
			temp_text += "      Last Time Recorded            : " + STNRaw.TempDistributionPOH.ToString("") + " hours / " + (STNRaw.TempDistributionSec/10) + " sec (" + day + " day(s)," + hrs + ":" + min + "." + sec + ")\r\n";
			// Ten fixed bucket headings, matching the ten PFAD_TempDistribution entries printed
			// below.
			temp_text += "      <-5-C -4..4 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C\r\n";
			// Each count is turned into a string before formatting, so only the field width
			// applies (5 or 6, right-aligned) to line the numbers up under the headings; the ####0
			// pattern has no effect on a string.
			temp_text += "      "
					+ string.Format("{0,5:####0}", STNRaw.PFAD_TempDistribution[0].ToString(""))  + " "
					+ string.Format("{0,5:####0}", STNRaw.PFAD_TempDistribution[1].ToString("")) + " "
					+ string.Format("{0,5:####0}", STNRaw.PFAD_TempDistribution[2].ToString("")) + " "
					+ string.Format("{0,6:####0}", STNRaw.PFAD_TempDistribution[3].ToString("")) + " "
					+ string.Format("{0,6:####0}", STNRaw.PFAD_TempDistribution[4].ToString("")) + " "
					+ string.Format("{0,6:####0}", STNRaw.PFAD_TempDistribution[5].ToString("")) + " "
					+ string.Format("{0,6:####0}", STNRaw.PFAD_TempDistribution[6].ToString("")) + " "
					+ string.Format("{0,6:####0}", STNRaw.PFAD_TempDistribution[7].ToString("")) + " "
					+ string.Format("{0,6:####0}", STNRaw.PFAD_TempDistribution[8].ToString("")) + " "
					+ string.Format("{0,5:####0}", STNRaw.PFAD_TempDistribution[9].ToString("")) + " \r\n";
			temp_text += "      Averaged Temperature          : " + STNRaw.PFAD_AvgTemp.ToString("") + "\r\n";
			temp_text += "      \r\n";
			temp_text += "         --- Worst Attribute Values ---\r\n";
			// The cast to short prints the stored word as signed, so a word of 0xFFFB would show
			// as -5.
			temp_text += "      Highest Temperature           : " + ((short)STNRaw.HighestTemp).ToString("") + "\r\n";
			temp_text += "      Lowest Temperature            : " + ((short)STNRaw.LowestTemp).ToString("") + "\r\n";
			// The worst-value bytes gathered throughout the first block are listed together here.
			temp_text += "      Reassign                      : " + STNRaw.WstValforReasCnt.ToString("") + "\r\n";
			temp_text += "      Throughput                    : " + STNRaw.WstValforThroughput.ToString("") + "\r\n";
			temp_text += "      Seek Time                     : " + STNRaw.WstValforSeekTime.ToString("") + "\r\n";
			temp_text += "      Spin Time                     : " + STNRaw.WstValforSpinUp.ToString("") + "\r\n";
			temp_text += "      Spin Retry                    : " + STNRaw.WstValforSpinUpRetry.ToString("") + "\r\n";
			temp_text += "      Read Error                    : " + STNRaw.WstValforRdErrRate.ToString("") + "\r\n";
			temp_text += "      Seek Error                    : " + STNRaw.WstValforSeekErrate.ToString("") + "\r\n";
			temp_text += "      Load Retry                    : " + STNRaw.WstValforLoadRetryCnt.ToString("") + "\r\n";
			temp_text += "      Load In Time                  : " + STNRaw.WstValforLoadingTime.ToString("") + "\r\n";
			temp_text += "      CRC Error                     : " + STNRaw.WstValforCRCErr.ToString("") + "\r\n";
			temp_text += "      Pending Sector                : " + STNRaw.WstforPendSecorCnt.ToString("") + "\r\n";
			temp_text += "      Scan Uncorrect.               : " + STNRaw.WstforRdScanUncor.ToString("") + "\r\n";
			temp_text += "      Realloc Event                 : " + STNRaw.WstforRealEvt.ToString("") + "\r\n";
			temp_text += "      Head Amplitude                : " + STNRaw.WstforHeadAMP.ToString("") + "\r\n";
			temp_text += "      \r\n";
			return temp_text;
		}
		/// <summary>
		/// Short summary that uses only the whole power-on hours; the sub-hour word is left out.
		/// </summary>
		public override string VendorSMARTStdLogOut()
		{
			string temp_text = "";
			temp_text += "      Power on hours                : " + (STNRaw.PorHrs1.ToString("")) + "\r\n";
			temp_text += "      Power cycle count             : " + STNRaw.PwCycleCnt.ToString("") + "\r\n";
			temp_text += "      Start/stop count              : " + STNRaw.STStopCnt.ToString("") + "\r\n";
			temp_text += "      Load count                    : " + STNRaw.LoadUnloadCnt.ToString("") + "\r\n";
			temp_text += "      CRC error count               : " + STNRaw.TotalofCRCErr.ToString("") + "\r\n";

			temp_text += "      Highest Temperature (deg)     : " + ((short)STNRaw.HighestTemp).ToString("") + "\r\n";
			temp_text += "      Lowest Temperature (deg)      : " + ((short)STNRaw.LowestTemp).ToString("") + "\r\n";
			return temp_text;
		}
		/// <summary>
		/// Stores the current STNRaw in DecodedData and returns that same value.
		/// </summary>
		public override object GetDecodedData()
		{

			DecodedData = STNRaw;
			return DecodedData;
		}
		/// <summary>
		/// Writes fixed columns into a caller-supplied list. ArrayList's indexer does not grow the
		/// list, so CSVData must already hold at least 23 entries; indices 18 and 19 are left as
		/// they were.
		/// </summary>
		public override void GetCSVData(ref ArrayList CSVData)
		{


			// Columns 0 and 1 take whole power-on and loaded hours; the sub-hour words are not
			// exported.
			CSVData[0] = STNRaw.PorHrs1;
			CSVData[1] = STNRaw.LoadHr;
			CSVData[2] = (ulong)(STNRaw.SpinUpCntinPart0);
			CSVData[3] = STNRaw.PwCycleCnt;
			CSVData[4] = STNRaw.STStopCnt;
			CSVData[5] = STNRaw.LoadUnloadCnt;
			// Column 6 is the sum of parts 0 and 1 of the load retry counter, without part 2; for
			// example parts {4,6,9} give 10.
			CSVData[6] = (ulong)(STNRaw.CumulLoadRetryCnt[0]+STNRaw.CumulLoadRetryCnt[1]);
			// The cast keeps only the low 16 bits, so a count of 70000 is stored as 4464.
			CSVData[7] = (UInt16)STNRaw.PwOffRetractCnt;
			CSVData[8] = STNRaw.ofEmergencyUnload;
			// Columns 9, 12, 15 and 21 receive constant zeros.
			CSVData[9] = (UInt16)0;
			CSVData[10] = STNRaw.PushOuterCnt;
			CSVData[11] = STNRaw.TotalofCRCErr;
			CSVData[12] = (ulong)0;
			// Temperatures go into columns 13 and 14 without the short cast that the text reports
			// apply.
			CSVData[13] = STNRaw.HighestTemp;
			CSVData[14] = STNRaw.LowestTemp;
			CSVData[15] = (ulong)0;
			ulong lTemp = STNRaw.PFADRdBlkSumL + (STNRaw.PFADRdBlkSumH<<32);
			ulong wTemp = STNRaw.PFADWrBlkSumL + (STNRaw.PFADWrBlkSumH<<32);
			CSVData[16] = lTemp;
			CSVData[17] = wTemp;
			// Column 20 holds the whole distribution object rather than a single number.
			CSVData[20] = STNRaw.PFAD_TempDistribution;
			CSVData[21] = 0;//iTempStart
			CSVData[22] = (ulong)STNRaw.PFAD_AvgTemp;
		}
		/// <summary>
		/// Index 0 receives whole hours and index 1 the tenths-of-a-second remainder; every decode
		/// calls this at its end.
		/// </summary>
		public override void SetPowerOnHours()
		{
			PowerOnHours[0] = STNRaw.PorHrs1;
			PowerOnHours[1] = STNRaw.PorHrs2;
		}

	#endregion
	}
	#endregion  // Implementation of the SaturnVSMART Class
}
