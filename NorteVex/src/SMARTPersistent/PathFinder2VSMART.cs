/*
 * Decodes one 256-word SMART persistent sector from a drive into a PathFinder2SMARTRawData object
 * held in PFVRaw, then turns that object into a full text report, a short log summary, CSV columns
 * and the power-on hour pair. The constructor takes a revision character from the drive's FWRev,
 * and that one value, usFWRev, decides which optional blocks are read and which lines are printed.
 * Decoding walks a single byte offset through a big-endian copy of the sector. SMARTReadRawDataSet
 * has to run before the output methods, because they all read the PFVRaw it builds, and it calls
 * SetPowerOnHours at its end.
 */
using System;
using System.Data;		//DataTable를 쓰기 위함
using System.IO;		//파일과 폴더 관련
using System.Text.RegularExpressions;	//정규식
using System.Threading;	//Thread
using System.Runtime.InteropServices;	//mmtimer
using NorteVexDirectIO;	//direct io
using NorteVex.Common;	//공통 dll
using System.Windows.Forms;


namespace NorteVex.SMARTPersistent
{
	/// <summary>
	/// PathFinder2V の SMART persistent データをデコードするクラス
	/// </summary>
	public class PathFinder2VSMART : PersistentDecode
	{
		/// <summary>
		/// Keeps the drive description and sets the revision code that later decodes and reports
		/// compare with 66.
		/// </summary>
		public PathFinder2VSMART( DirectIO aioVal, HDDInfoStruct hddinfo)
		{
			// m_Hddinfo is kept for the life of the object, but FWRev is read from it only once,
			// here.
			m_Hddinfo = hddinfo;
			// The revision is the sixth character of FWRev as its character code, so FWRev must
			// have at least six characters or Substring throws.
			char c = Convert.ToChar(m_Hddinfo.FWRev.Substring(5,1));
			// The character is kept as its code, so a sixth character 'A' gives 65 and takes the
			// older layout, while 'B' gives 66 and 'C' gives 67 and both take the newer one.
			// Lowercase letters have higher codes and also count as newer, and a digit such as '1'
			// (49) counts as older.
			usFWRev = (ushort)c;
		}

		/// <summary>
		/// Decodes one 256-word persistent sector into a new PFVRaw. The fields are read strictly
		/// in sequence, each read moving iPointer on, so the order of these statements is the
		/// layout. Reordering, adding or dropping a read shifts every field after it.
		/// </summary>
		public override void SMARTReadRawDataSet(uint[] uiDat)
		{
			//アットリビュートを取得
			PFVRaw = new PathFinder2SMARTRawData();
			// Reset runs on the fresh object before any read, so fields this revision skips, such
			// as the PFAD block on older revisions, keep the values Reset gives them.
			PFVRaw.Reset();

			// There are two bytes per word, so 256 words fill exactly these 512 bytes. The offsets
			// carried by the reads below count bytes in this buffer.
			byte[] bDat = new byte[512];
			// Each word is split high byte first, so the byte buffer holds the words in big-endian
			// order. uiDat needs at least 256 elements.
			for(int iCnt = 0; iCnt < 256; iCnt++)
			{
				// Only the low 16 bits of each uint element are used. For 0x1234 the high byte
				// 0x12 lands at the even index and 0x34 at the odd one, and any bits above 16 are
				// dropped by the byte casts.
				bDat[iCnt*2] = (byte)(uiDat[iCnt]>>8);
				bDat[iCnt*2+1] = (byte)(uiDat[iCnt]&0xff);
			}

			// The first 8 bytes of the sector are not decoded.
			int iPointer = 8;
			// SmartStatus opens the decoded data. Bit 1 of it later drives the Attribute Autosave
			// line of the report.
			PFVRaw.SmartStatus = usRawDataSet( ref iPointer, bDat);
			PFVRaw.SMARTRevs = usRawDataSet( ref iPointer, bDat);
			// The thresholds run in the same attribute order as the AttrFlagEnt block below, with
			// one bRawDataSet read each. That makes 28 reads on older revisions and 32 on 'B' and
			// later.
			PFVRaw.Thresholds.RdErrRate = bRawDataSet( ref iPointer, bDat);			
			PFVRaw.Thresholds.ThroughputDurODC = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.SpinUpTime = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.STStopCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.ReasSecCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.SeekErrRate = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.SeektimeDurODC = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.PORHr = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.SpinRetryCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.PwcycleCnt = bRawDataSet( ref iPointer, bDat);
			// 66 is the code of 'B', so this means revision 'B' or later. These four thresholds
			// exist only there, and reading them shifts every later offset.
			if(usFWRev >= 66)
			{
				PFVRaw.Thresholds.EndtoEndErrCnt = bRawDataSet( ref iPointer, bDat);
				PFVRaw.Thresholds.ReportedUncorrectableErrs = bRawDataSet( ref iPointer, bDat);
				PFVRaw.Thresholds.CommandTimeOut = bRawDataSet( ref iPointer, bDat);
				PFVRaw.Thresholds.AirflowTemprature = bRawDataSet( ref iPointer, bDat);
			}
			PFVRaw.Thresholds.PwoffRetCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.LoadcycleCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.Temp = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.RealEvtCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.PendSecCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.UnSecCntDurRDScan = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.UltraDMACRCErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.SpindleRunCurrent = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.GrossSeekErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.GrossLoadErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.GrossSpinUpErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.ServoRelUnExpErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.UnlockMisRdCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.FlashROMECCCrct = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.LoadHrs = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.LoadRetries = bRawDataSet( ref iPointer, bDat);
			PFVRaw.Thresholds.LoadinTime = bRawDataSet( ref iPointer, bDat);
			// GMRHeadAmp ends the attribute list. What follows it is reserved space, not further
			// thresholds.
			PFVRaw.Thresholds.GMRHeadAmp = bRawDataSet( ref iPointer, bDat);
			// These reads only advance the pointer past reserved bytes.
			for(int iCnt = 0; iCnt < 8; iCnt++)//BUF 0~7まで
			{
				// There are eight reads, and their results are discarded. Nothing in PFVRaw
				// receives them.
				bRawDataSet( ref iPointer, bDat);
			}

			// The flags follow in the same attribute order, read with usRawDataSet except for the
			// four revision-gated entries.
			PFVRaw.AttrFlagEnt.RdErrRate = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.ThroughputDurODC = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.SpinUpTime = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.STStopCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.ReasSecCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.SeekErrRate = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.SeektimeDurODC = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.PORHr = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.SpinRetryCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.PwCycleCnt = usRawDataSet( ref iPointer, bDat);
			// These are byte reads where the other flags are ushort reads. Keep them in step with
			// the thresholds block above.
			if(usFWRev >= 66)
			{
				PFVRaw.AttrFlagEnt.EndtoEndErrCnt = bRawDataSet( ref iPointer, bDat);
				PFVRaw.AttrFlagEnt.ReportedUncorrectableErrs = bRawDataSet( ref iPointer, bDat);
				PFVRaw.AttrFlagEnt.CommandTimeOut = bRawDataSet( ref iPointer, bDat);
				PFVRaw.AttrFlagEnt.AirflowTemprature = bRawDataSet( ref iPointer, bDat);
			}
			PFVRaw.AttrFlagEnt.PwOffRetCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.LoadcycleCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.Temp = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.RealEvtCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.PendSecCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.UncSecCntDurRdScan = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.UltraDMACRCErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.SpindleRunCurrent = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.GrossSeekErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.GrossLoadErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.GrossSpinUpErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.ServoRelUnExpErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.UnlockMisRdCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.FlashROMECCCrct = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.LoadHrs = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.LoadRetries = usRawDataSet( ref iPointer, bDat);
			PFVRaw.AttrFlagEnt.LoadinTime = usRawDataSet( ref iPointer, bDat);
			// As with the thresholds, there are 28 flag reads on older revisions and 32 on 'B' and
			// later.
			PFVRaw.AttrFlagEnt.GMRHeadAmp = usRawDataSet( ref iPointer, bDat);
			// The count of reserved words depends on the revision. It must stay paired with the
			// conditional reads above or every later field lands on the wrong bytes.
			int iUseBuf = 8;
			if(usFWRev >= 66)
			{
				// On 'B' and later, four threshold reads and four flag reads are added above, and
				// four reserved word reads are dropped here. If bRawDataSet advances one byte and
				// usRawDataSet two, the 4 + 4 added bytes equal the 4 words removed, so
				// WstValforReasCnt starts at the same offset in both layouts.
				iUseBuf = 4;
			}
			for(int iCnt = 0; iCnt < iUseBuf; iCnt++)
			{
				usRawDataSet( ref iPointer, bDat);
			}

			// The worst values and counters from here to SaveSTStatus are read the same way for
			// every revision.
			PFVRaw.WstValforReasCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforThroughput = bRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforSeekTime = bRawDataSet( ref iPointer, bDat);
			// Each cumulative counter is kept in three parts, read in index order 0, 1, 2. The
			// target arrays must already have at least three elements, and the report prints them
			// from index 2 down.
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulSpinuprawCnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			// SpinUpCntEvepartition, and each matching per-partition count below, is printed in
			// hex in brackets after the highest part of its counter.
			PFVRaw.SpinUpCntEvepartition = usRawDataSet( ref iPointer, bDat);
			PFVRaw.LastSpinUptime = usRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforSpinUp = bRawDataSet( ref iPointer, bDat);
			PFVRaw.SpinUpRefVal = usRawDataSet( ref iPointer, bDat);
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulSpinUpRetrycnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			PFVRaw.SpinUpCntinPart0 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.LastRetryCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforSpinUpRetry = bRawDataSet( ref iPointer, bDat);
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulRdErrCnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			// ofblksRdinPart0, ofSeekCntinPart0 and ofBlksUltraDMAinPart0 are uiRawDataSet reads.
			// The per-partition counts for spin-up, spin retry and load retry are usRawDataSet
			// reads instead.
			PFVRaw.ofblksRdinPart0 = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforRdErrRate = bRawDataSet( ref iPointer, bDat);
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulSeekErrCnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			PFVRaw.ofSeekCntinPart0 = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforSeekErrate = bRawDataSet( ref iPointer, bDat);
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulCRCErrCnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			PFVRaw.ofBlksUltraDMAinPart0 = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforCRCErr = bRawDataSet( ref iPointer, bDat);
			// TotalofCRCErr feeds the report, the short log and the CSV CRC column alike.
			PFVRaw.TotalofCRCErr = uiRawDataSet( ref iPointer, bDat);
			// Only bit 0 of CRCErrFlag is tested when it is printed.
			PFVRaw.CRCErrFlag = bRawDataSet( ref iPointer, bDat);
			PFVRaw.WstforPendSecorCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.RdScanUncorErrCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.WstforRdScanUncor = bRawDataSet( ref iPointer, bDat);
			PFVRaw.WstforHeadAMP = bRawDataSet( ref iPointer, bDat);
			PFVRaw.WstforTemp = bRawDataSet( ref iPointer, bDat);
			// ODCStatus and the ODC times after it are printed in hex rather than decimal.
			PFVRaw.ODCStatus = usRawDataSet( ref iPointer, bDat);
			PFVRaw.WstforRealEvt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ODCRuntime = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ODCSeekTime = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ODCRdScantime = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ReftimeforODCRdScan = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ReftimeforShortSelftest = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ReftimeforExtendSelftest = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PORECCStatus1 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PORECCStatus2 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PORECCPwCycleCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PORECCCnt = usRawDataSet( ref iPointer, bDat);
			// ofEmergencyUnload and PushOuterCnt also go straight into the CSV eEmergency and
			// ePushIn columns.
			PFVRaw.ofEmergencyUnload = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PushOuterCnt = usRawDataSet( ref iPointer, bDat);
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulLoadRetryCnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			PFVRaw.ofLoadCntinPart0 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.LastLoadRetryCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforLoadRetryCnt = bRawDataSet( ref iPointer, bDat);
			for(int iCnt = 0; iCnt < 3; iCnt++)
			{
				PFVRaw.CumulLoadCnt[iCnt] = usRawDataSet( ref iPointer, bDat);
			}
			// The CumulLoadCnt parts are printed back to back. For parts 1, 2 and 3 at indexes 0,
			// 1 and 2, the report shows "321".
			PFVRaw.LastLoadinttime = usRawDataSet( ref iPointer, bDat);
			PFVRaw.WstValforLoadingTime = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ODCCapabirity = usRawDataSet( ref iPointer, bDat);
			// The eight ECC counters are single bRawDataSet reads and are printed in decimal.
			PFVRaw.ECCHostCrctCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCHostLBAErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCHostUncorErrCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCHostUrcvdEventCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCDevErrInRw_erhCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCDevRcvdEventCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCDevUrcvdEventCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.ECCDevForceWrtEventCnt = bRawDataSet( ref iPointer, bDat);
			PFVRaw.VCOResetCount = usRawDataSet( ref iPointer, bDat);
			PFVRaw.SelfResetCount = bRawDataSet( ref iPointer, bDat);
			PFVRaw.FROMCrctCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.FROMLatestCrctData = usRawDataSet( ref iPointer, bDat);
			PFVRaw.FROMLatestCrctLocation = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ErrlogRefHrforDELLDST = usRawDataSet( ref iPointer, bDat);
			PFVRaw.RndRdreftimeforDELLDST = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ServoMarkrefforDELLDST = usRawDataSet( ref iPointer, bDat);
			PFVRaw.GrayCoderefforDELLDST = usRawDataSet( ref iPointer, bDat);
			PFVRaw.DELLDSTCurSeg = usRawDataSet( ref iPointer, bDat);
			PFVRaw.rtcsaveRndRdST = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.sttimendsts = usRawDataSet( ref iPointer, bDat);
			PFVRaw.pseekdone = usRawDataSet( ref iPointer, bDat);
			PFVRaw.ReadScanLBA = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.ODCRdScanPeriod = usRawDataSet( ref iPointer, bDat);
			PFVRaw.rtcRdScanPeriod = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.ODCRdScanStatus = bRawDataSet( ref iPointer, bDat);
			PFVRaw.IopsPeriod = usRawDataSet( ref iPointer, bDat);
			// Each PFAD sum is read as a low half and then a high half. The report and the CSV
			// combine the read and write pairs, while the seek pair is printed as two separate
			// values.
			PFVRaw.PFADRdBlkSumL = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADRdBlkSumH = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADWrBlkSumL = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADWrBlkSumH = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADSeekSumL = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADSeekSumH = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.SaveSTCurSeg = usRawDataSet( ref iPointer, bDat);
			// SaveSTStatus is the last field common to both layouts before the revision split.
			PFVRaw.SaveSTStatus = bRawDataSet( ref iPointer, bDat);
			// The newer revisions fill this area with PFAD fields plus 36 reserved bytes. Older
			// ones have 97 reserved bytes instead. Either way the disk data below starts after
			// this area.
			if(usFWRev >= 66)
			{
				// PFADCmdTOWst is decoded only in this branch.
				PFVRaw.PFADCmdTOWst = bRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADRdErrCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADRdErrCntOC = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADWrErrCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADWrErrCntOC = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADUncErrCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADRptUncCnt = usRawDataSet( ref iPointer, bDat);
				// PFADCmdTO holds three parts like the cumulative counters and is printed from
				// index 2 down.
				for(int iCnt = 0; iCnt < 3; iCnt++)
				{
					PFVRaw.PFADCmdTO[iCnt] = usRawDataSet( ref iPointer, bDat);
				}
				PFVRaw.PFADCmdToCmdCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADCmdToCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADCmdTO5SecCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADCmdTO7SecCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADRcvdSeccCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADunRcvdSeccCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.PFADOaaRcvdSeccCnt = usRawDataSet( ref iPointer, bDat);
				PFVRaw.SeqRdBlksODhp = uiRawDataSet( ref iPointer, bDat);
				PFVRaw.SeqRdBlksIDhp = uiRawDataSet( ref iPointer, bDat);
				PFVRaw.SeqRdBlksMFThp = uiRawDataSet( ref iPointer, bDat);
				PFVRaw.ChkRsHours = usRawDataSet( ref iPointer, bDat);
				PFVRaw.ChkRsLBARange = usRawDataSet( ref iPointer, bDat);
				PFVRaw.ODCdelayDefault = usRawDataSet( ref iPointer, bDat);
				PFVRaw.ODCdelayPORDefault = uiRawDataSet( ref iPointer, bDat);
				PFVRaw.ODCdelayCmdDefault = usRawDataSet( ref iPointer, bDat);
				PFVRaw.ODCLastCompHour = uiRawDataSet( ref iPointer, bDat);
				// These reads only advance the pointer. They must stay so the disk data that
				// follows is read from the right place.
				for(int iCnt = 0; iCnt < 36; iCnt++)//unused
				{
					bRawDataSet( ref iPointer, bDat);
				}
			}
			else
			{
				// These reads only advance the pointer. They must stay so the disk data that
				// follows is read from the right place.
				for(int iCnt = 0; iCnt < 97; iCnt++)
				{
					// This is 97 reads, against 36 reserved reads plus the PFAD fields in the
					// other branch. Changing either count moves SMARTPreservedSts and everything
					// after it.
					bRawDataSet( ref iPointer, bDat);
				}
			}

			//disk特性情報
			PFVRaw.SMARTPreservedSts = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PwCycleCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.STStopCnt = uiRawDataSet( ref iPointer, bDat);
			// PorHrs1 and PorHrs2 are the pair that SetPowerOnHours copies. The report reads the
			// first as whole hours and the second as tenths of a second.
			PFVRaw.PorHrs1 = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PorHrs2 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.LoadHr = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.LoadSecnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.LoadUnloadCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PwOffRetractCnt = uiRawDataSet( ref iPointer, bDat);
			// Temperatures are decoded as plain words. The report and short log cast them to
			// short, while the CSV stores them as decoded.
			PFVRaw.LowestTemp = usRawDataSet( ref iPointer, bDat);
			PFVRaw.HighestTemp = usRawDataSet( ref iPointer, bDat);
			PFVRaw.GrossSeekErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.GrossSeekCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.GrossLoadErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.GrossLoadCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.GrossSpinUpErroCnt = usRawDataSet( ref iPointer, bDat);
			// Each gross error count is followed by its matching total count, so they are read in
			// error-then-total pairs.
			PFVRaw.GrossSpinUpCnt = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.TrackErrCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.SAOverrunCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PolarityFlipCnt = usRawDataSet( ref iPointer, bDat);
			// The Unlock, MisRd and RevCnt pairs are read with part 1 before part 0, and the
			// report prints them in that order separated by " / ".
			PFVRaw.CumulUnlockCnt1 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.CumulUnlockCnt0 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.CumulMisRdCnt1 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.CumulMisRdCnt0 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.RevCntPart1 = usRawDataSet( ref iPointer, bDat);
			PFVRaw.RevCntPart0 = usRawDataSet( ref iPointer, bDat);
			// PFADTemp, PFADAirflowHighCnt, PFADMOHour and PFADMOSec are decoded for every
			// revision, but they are printed only inside the report's revision block.
			PFVRaw.PFADTemp = bRawDataSet( ref iPointer, bDat);
			// This byte is read only to keep PFADAirflowHighCnt and what follows aligned.
			PFVRaw.NotUsed = bRawDataSet( ref iPointer, bDat);		//unused
			PFVRaw.PFADAirflowHighCnt = usRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADMOHour = uiRawDataSet( ref iPointer, bDat);
			PFVRaw.PFADMOSec = usRawDataSet( ref iPointer, bDat);
			// This runs last so PowerOnHours reflects the values just decoded.
			SetPowerOnHours() ;
		}

		/// <summary>
		/// テキスト出力のメソッド
		/// </summary>
		public override string VendorSMARTOut()
		{
			// Builds the full report by appending fixed-width label lines that end in CRLF. It
			// reads only PFVRaw and usFWRev, so SMARTReadRawDataSet must have run first.
			string strret = "";
			// These five strings are constant labels shown in brackets after the lower cumulative
			// parts. They are never read from the sector.
			string strBufAuto = "5";
			string strBufRaw = "12A05Fh";
			string strBufSeektime = "50000";
			string strBufSpinup = "50";
			string strBufSearr = "1F40h";

			//attr text output
			strret += "  +------------------------------------------------------------------------------+\r\n";
			strret += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
			strret += "  +------------------------------------------------------------------------------+\r\n";
			//attribute autosave状況を取得
			if((PFVRaw.SmartStatus & 0x0002) == 0x0000)
			{
				strret += "      Attribute Autosave            : disabled\r\n";
			}
			else
			{
				strret += "      Attribute Autosave            : enabled\r\n";
			}
			// ToString("") uses the default format, so these values print as plain decimal with no
			// padding.
			strret += "      S.M.A.R.T. Revision Number    : " + PFVRaw.SMARTRevs.ToString("") + "\r\n";
			strret += "      Power cycle count             : " + PFVRaw.PwCycleCnt.ToString("") + "\r\n";
			strret += "      Start/stop count              : " + PFVRaw.STStopCnt.ToString("") + "\r\n";
			// Each cumulative array is printed from index 2 down to 0. The value in brackets after
			// each entry is a fixed label from the strings above, not a field.
			strret += "      Total spinup time             : " + PFVRaw.CumulSpinuprawCnt[2].ToString("") + "(" + PFVRaw.SpinUpCntEvepartition.ToString("X") + "h) " + PFVRaw.CumulSpinuprawCnt[1].ToString("") + "(" + strBufAuto + ") " + PFVRaw.CumulSpinuprawCnt[0] + "(" + strBufAuto + ") \r\n";
			// The stored value counts 100 ms units, so 7 prints as 700 ms.
			strret += "      Last spinup time              : " + PFVRaw.LastSpinUptime*100 + " ms\r\n";
			strret += "      Spin refernce                 : " + PFVRaw.SpinUpRefVal.ToString("") + "\r\n";
			strret += "      Total spin retries            : " + PFVRaw.CumulSpinUpRetrycnt[2].ToString("") + "(" + PFVRaw.SpinUpCntinPart0.ToString("X") + "h) " + PFVRaw.CumulSpinUpRetrycnt[1].ToString("") + "(" + strBufAuto + ") " + PFVRaw.CumulSpinUpRetrycnt[0].ToString("") + "(" + strBufAuto + ") \r\n";
			strret += "      Last spin retry count         : " + PFVRaw.LastRetryCnt.ToString("") + "\r\n";	//Spin Retry
			// The read error, seek error and CRC error lines follow the same three-part layout,
			// with the per-partition count in hex after the highest part.
			strret += "      Read error count              : " + PFVRaw.CumulRdErrCnt[2].ToString("")  + "(" + PFVRaw.ofblksRdinPart0.ToString("X") + "h) " + PFVRaw.CumulRdErrCnt[1].ToString("") + "(" + strBufRaw + ") " + PFVRaw.CumulRdErrCnt[0].ToString("") + "(" + strBufRaw + ") \r\n";
			strret += "      Seek error count              : " + PFVRaw.CumulSeekErrCnt[2].ToString("")  + "(" + PFVRaw.ofSeekCntinPart0.ToString("X") + "h) " + PFVRaw.CumulSeekErrCnt[1].ToString("") + "(" + strBufSeektime + ") " + PFVRaw.CumulSeekErrCnt[0].ToString("") + "(" + strBufSeektime + ") \r\n";
			strret += "      CRC error count               : " + PFVRaw.CumulCRCErrCnt[2].ToString("")  + "(" + PFVRaw.ofBlksUltraDMAinPart0.ToString("X") + "h) " + PFVRaw.CumulCRCErrCnt[1].ToString("") + "(" + strBufSearr + ") " + PFVRaw.CumulCRCErrCnt[0].ToString("") + "(" + strBufSearr + ") \r\n";
			strret += "      Total CRC error count         : " + PFVRaw.TotalofCRCErr.ToString("") + "\r\n";
			// Only bit 0 counts here: a flag of 0x03 prints "ultra was done" and 0x02 prints "no
			// ultra".
			if((PFVRaw.CRCErrFlag & 0x0001) == 1)
			{
				strret += "      Ultra DMA flag                : ultra was done\r\n";
			}
			else
			{
				strret += "      Ultra DMA flag                : no ultra\r\n";
			}

			// PorHrs1 holds whole hours. For example, 50 gives 2 day(s) and 2 hours.
			int iHours = (int)(PFVRaw.PorHrs1 / 24);
			int iWHours = (int)(PFVRaw.PorHrs1 % 24);
			// PorHrs2 counts tenths of a second. For example, 1234 prints as 123 sec and as 2.3:
			// 1234 / 600 = 2 and 1234 % 600 / 10 = 3.
			int iSecond = PFVRaw.PorHrs2 / 600;
			int iMSecond = PFVRaw.PorHrs2 % 600 / 10;
			// With PorHrs1 at 50 and PorHrs2 at 1234 this prints "50 hours / 123 sec (2
			// day(s),2:2.3)". Since 600 tenths make a minute, iSecond holds minutes and iMSecond
			// holds seconds, and neither is zero-padded on this line.
			strret += "      Power on hours                : " + PFVRaw.PorHrs1.ToString("")	+ " hours / " + (PFVRaw.PorHrs2 / 10) + " sec (" + iHours + " day(s)," + iWHours + ":" + iSecond + "." + iMSecond + ")\r\n";

			strret += "      Read Scan Uncorr. Error       : " + PFVRaw.RdScanUncorErrCnt.ToString("") + "\r\n";
			// "X" gives hex with no padding, while "X4" below pads to four digits, so 0x1A prints
			// as "1A" and as "001A".
			strret += "      ODC Status                    : " + PFVRaw.ODCStatus.ToString("X") + "h\r\n";
			strret += "      ODC Runtime                   : " + PFVRaw.ODCRuntime.ToString("X") + "h\r\n";
			strret += "      ODC Sequential Seek           : " + PFVRaw.ODCSeekTime.ToString("X") + "h\r\n";
			strret += "      ScanTimer                     : " + PFVRaw.ODCRdScantime.ToString("X") + "h\r\n";

			// The three reference times use the padded four-digit hex form.
			strret += "      Reference time for ODC Rd Scan: " + PFVRaw.ReftimeforODCRdScan.ToString("X4") + "h\r\n";
			strret += "      Reference time for Short Self : " + PFVRaw.ReftimeforShortSelftest.ToString("X4") + "h\r\n";
			strret += "      Reference time for Ext Self   : " + PFVRaw.ReftimeforExtendSelftest.ToString("X4") + "h\r\n";
			strret += "      POR ECC Status                : " + PFVRaw.PORECCStatus1.ToString("X") + "h / " + PFVRaw.PORECCStatus2.ToString("X") + "h\r\n";
			strret += "      POR ECC PowerCycle count      : " + PFVRaw.PORECCPwCycleCnt.ToString("X") + "h\r\n";
			strret += "      POR ECC count                 : " + PFVRaw.PORECCCnt.ToString("X") + "h\r\n";

			// This is the same split as the power-on hours, but padded to two digits. LoadHr 26
			// and LoadSecnt 1234 give "1 day(s),02:02.03".
			iHours = (int)(PFVRaw.LoadHr / 24);
			iWHours = (int)(PFVRaw.LoadHr % 24);
			iSecond = PFVRaw.LoadSecnt / 600;
			iMSecond = PFVRaw.LoadSecnt % 600 / 10;
			strret += "      Loaded hours                  : " + PFVRaw.LoadHr.ToString("")	+ " hours / " + PFVRaw.LoadSecnt / 10 + " sec (" + iHours + " day(s)," + iWHours.ToString("D2") + ":" + iSecond.ToString("D2") + "." + iMSecond.ToString("D2") + ")\r\n";

			strret += "      Load/unload count             : " + PFVRaw.LoadUnloadCnt.ToString("") + "\r\n";
			strret += "      Power-off retract count       : " + PFVRaw.PwOffRetractCnt.ToString("") + "\r\n";
			strret += "      Emergency unload count        : " + PFVRaw.ofEmergencyUnload.ToString("") + "\r\n";
			strret += "      Push outer count              : " + PFVRaw.PushOuterCnt.ToString("") + "\r\n";
			strret += "      Total load retry count        : " + PFVRaw.CumulLoadRetryCnt[2].ToString("")  + "(" + PFVRaw.ofLoadCntinPart0.ToString("X") + "h) " + PFVRaw.CumulLoadRetryCnt[1].ToString("") + "(" + strBufSpinup + ") " + PFVRaw.CumulLoadRetryCnt[0].ToString("") + "(" + strBufSpinup + ") \r\n";
			strret += "      Last load retry count         : " + PFVRaw.LastLoadRetryCnt.ToString("") + "\r\n";
			// The three parts are concatenated without separators, highest index first.
			strret += "      Total load-in time            : " + PFVRaw.CumulLoadCnt[2].ToString("") + PFVRaw.CumulLoadCnt[1].ToString("") + PFVRaw.CumulLoadCnt[0].ToString("") + "\r\n";
			// This is in 100 ms units, like the last spinup time.
			strret += "      Last load-in time             : " + PFVRaw.LastLoadinttime*100 + " ms\r\n";
			strret += "      ODC Capabirity                : " + PFVRaw.ODCCapabirity.ToString("X4") + "h\r\n";
			strret += "      Gross Seek Error Count        : " + PFVRaw.GrossSeekErrCnt.ToString("") + "\r\n";
			strret += "      Gross Seek Count              : " + PFVRaw.GrossSeekCnt.ToString("") + "\r\n";
			strret += "      Gross Load Error Count        : " + PFVRaw.GrossLoadErrCnt.ToString("") + "\r\n";
			strret += "      Gross Load Count              : " + PFVRaw.GrossLoadCnt.ToString("") + "\r\n";
			strret += "      Gross Spinup Error Count      : " + PFVRaw.GrossSpinUpErroCnt.ToString("") + "\r\n";
			strret += "      Gross Spinup Count            : " + PFVRaw.GrossSpinUpCnt.ToString("") + "\r\n";
			strret += "      Track Error Count             : " + PFVRaw.TrackErrCnt.ToString("") + "\r\n";
			strret += "      SA Over Run Count             : " + PFVRaw.SAOverrunCnt.ToString("") + "\r\n";
			strret += "      Polarity Flip Count           : " + PFVRaw.PolarityFlipCnt.ToString("") + "\r\n";
			strret += "      Cumulated Unlock Count        : " + PFVRaw.CumulUnlockCnt1.ToString("") + " / " + PFVRaw.CumulUnlockCnt0.ToString("") + "\r\n";
			strret += "      Cumulated Misread Count       : " + PFVRaw.CumulMisRdCnt1.ToString("")  + " / " + PFVRaw.CumulMisRdCnt0.ToString("") + "\r\n";
			strret += "      Revolution Count partition    : " + PFVRaw.RevCntPart1.ToString("")  + " / " + PFVRaw.RevCntPart0.ToString("") + "\r\n";

			strret += "      Sys ECC Host on the Crct Cnt  : " + PFVRaw.ECCHostCrctCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Host LBA Err Cnt      : " + PFVRaw.ECCHostLBAErrCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Host Uncor. Err Cnt   : " + PFVRaw.ECCHostUncorErrCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Host Unrcvd Event Cnt : " + PFVRaw.ECCHostUrcvdEventCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Dev Err in rw_erh Cnt : " + PFVRaw.ECCDevErrInRw_erhCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Dev Rcvd Event Cnt    : " + PFVRaw.ECCDevRcvdEventCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Dev Urcvd Event Cnt   : " + PFVRaw.ECCDevUrcvdEventCnt.ToString("") + "\r\n";	
			strret += "      Sys ECC Dev Frc Wrt Event Cnt : " + PFVRaw.ECCDevForceWrtEventCnt.ToString("") + "\r\n";	
			strret += "      VCO Reset Count               : " + PFVRaw.VCOResetCount.ToString("") + "\r\n";

			strret += "      Self Reset Count              : " + PFVRaw.SelfResetCount.ToString("") + "\r\n";
			strret += "      Flash ROM Correction Count    : " + PFVRaw.FROMCrctCnt.ToString("") + "\r\n";

			strret += "      Flash ROM Latest Data         : " + PFVRaw.FROMLatestCrctData.ToString("") + "\r\n";
			strret += "      Flash ROM Latest Location     : " + PFVRaw.FROMLatestCrctLocation.ToString("") + "\r\n";

			strret += "      Errorlog Ref. Hour for D-DST  : " + PFVRaw.ErrlogRefHrforDELLDST.ToString("") + "\r\n";
			strret += "      Rndom Rd ref. time for D-DST  : " + PFVRaw.RndRdreftimeforDELLDST.ToString("") + "\r\n";
			strret += "      Servo Mark ref. for D-DST     : " + PFVRaw.ServoMarkrefforDELLDST.ToString("") + "\r\n";
			strret += "      GrayCode ref. for D-DST       : " + PFVRaw.GrayCoderefforDELLDST.ToString("") + "\r\n";
			strret += "      D-DST_CurSeg                  : " + PFVRaw.DELLDSTCurSeg.ToString("") + "\r\n";
			strret += "      rtc_save_RndRdST              : " + PFVRaw.rtcsaveRndRdST.ToString("") + "\r\n";
			strret += "      st_time_ndst_s                : " + PFVRaw.sttimendsts.ToString("") + "\r\n";
			strret += "      pseek_done                    : " + PFVRaw.pseekdone.ToString("") + "\r\n";

			strret += "      ReadScanLBA                   : " + PFVRaw.ReadScanLBA.ToString("") + "\r\n";
			strret += "      ODC_RdScanPeriod              : " + PFVRaw.ODCRdScanPeriod.ToString("") + "\r\n";
			strret += "      rtc_RdScanPeriod              : " + PFVRaw.rtcRdScanPeriod.ToString("") + "\r\n";
			strret += "      ODC_RdScanStatus              : " + PFVRaw.ODCRdScanStatus.ToString("X") + "h\r\n";

			strret += "      iops_period                   : " + PFVRaw.IopsPeriod.ToString("") + "\r\n";
			ulong lLoginttime = PFVRaw.PFADRdBlkSumL + (PFVRaw.PFADRdBlkSumH <<32);
			strret += "      PFAD_RdBlk_Sum                : " + lLoginttime.ToString("") + "\r\n";
			lLoginttime = PFVRaw.PFADWrBlkSumL + (PFVRaw.PFADWrBlkSumH <<32);
			strret += "      PFAD_WrBlk_Sum                : " + lLoginttime.ToString("") + "\r\n";
			strret += "      PFAD_Seek_SumL                : " + PFVRaw.PFADSeekSumL.ToString("") + "\r\n";
			strret += "      PFAD_Seek_SumH                : " + PFVRaw.PFADSeekSumH.ToString("") + "\r\n";
			strret += "      save_ST_CurSeg                : " + PFVRaw.SaveSTCurSeg.ToString("") + "\r\n";
			strret += "      save_ST_Status                : " + PFVRaw.SaveSTStatus.ToString("X") + "h\r\n";

			// These fields are decoded only for revision 'B' and later, so they are printed only
			// then.
			if(usFWRev >= 66)
			{
				// These fields are filled only by the revision 'B' branch of the decode, so on
				// older revisions this block is left out of the report entirely.
				strret += "      PFADRdErrCnt                  : " + PFVRaw.PFADRdErrCnt.ToString("") + "\r\n";
				strret += "      PFADRdErrCntOC                : " + PFVRaw.PFADRdErrCntOC.ToString("") + "\r\n";
				strret += "      PFADWrErrCnt                  : " + PFVRaw.PFADWrErrCnt.ToString("") + "\r\n";
				strret += "      PFADWrErrCntOC                : " + PFVRaw.PFADWrErrCntOC.ToString("") + "\r\n";
				strret += "      PFADUncErrCnt                 : " + PFVRaw.PFADUncErrCnt.ToString("") + "\r\n";
				strret += "      PFADRptUncCnt                 : " + PFVRaw.PFADRptUncCnt.ToString("") + "\r\n";
				strret += "      PFADCmdTO                     : " + PFVRaw.PFADCmdTO[2].ToString("") + " / " + PFVRaw.PFADCmdTO[1].ToString("") + " / " + PFVRaw.PFADCmdTO[0].ToString("") + "\r\n";
				strret += "      PFADCmdTOCmdCnt               : " + PFVRaw.PFADCmdToCmdCnt.ToString("") + "\r\n";
				strret += "      PFADCmdTOCnt                  : " + PFVRaw.PFADCmdToCnt.ToString("") + "\r\n";
				strret += "      PFADCmdTO5SecCnt              : " + PFVRaw.PFADCmdTO5SecCnt.ToString("") + "\r\n";
				strret += "      PFADCmdTO7SecCnt              : " + PFVRaw.PFADCmdTO7SecCnt.ToString("") + "\r\n";
				strret += "      PFADRcvdSeccCnt               : " + PFVRaw.PFADRcvdSeccCnt.ToString("") + "\r\n";
				strret += "      PFADunRcvdSeccCnt             : " + PFVRaw.PFADunRcvdSeccCnt.ToString("") + "\r\n";
				strret += "      PFADOaaRcvdSeccCnt            : " + PFVRaw.PFADOaaRcvdSeccCnt.ToString("") + "\r\n";
				strret += "      SeqRdBlksODhp                 : " + PFVRaw.SeqRdBlksODhp.ToString("") + "\r\n";
				strret += "      SeqRdBlksIDhp                 : " + PFVRaw.SeqRdBlksIDhp.ToString("") + "\r\n";
				strret += "      SeqRdBlksMFThp                : " + PFVRaw.SeqRdBlksMFThp.ToString("") + "\r\n";
				strret += "      ChkRsHours                    : " + PFVRaw.ChkRsHours.ToString("") + "\r\n";
				strret += "      ChkRsLBARange                 : " + PFVRaw.ChkRsLBARange.ToString("") + "\r\n";
				strret += "      ODCdelayDefault               : " + PFVRaw.ODCdelayDefault.ToString("") + "\r\n";
				strret += "      ODCdelayPORDefault            : " + PFVRaw.ODCdelayPORDefault.ToString("") + "\r\n";
				strret += "      ODCdelayCmdDefault            : " + PFVRaw.ODCdelayCmdDefault.ToString("") + "\r\n";
				strret += "      ODCLastCompHour               : " + PFVRaw.ODCLastCompHour.ToString("") + "\r\n";
				strret += "      PFADTemp                      : " + PFVRaw.PFADTemp.ToString("") + "\r\n";
				strret += "      PFADAirflowHighCnt            : " + PFVRaw.PFADAirflowHighCnt.ToString("") + "\r\n";
				strret += "      PFADMOHour                    : " + PFVRaw.PFADMOHour.ToString("") + "\r\n";
				strret += "      PFADMOSec                     : " + PFVRaw.PFADMOSec.ToString("") + "\r\n";
			}
			// A blank indented line separates the main fields from the worst values.
			strret += "      \r\n";
			strret += "         --- Worst Attribute Values ---\r\n";
			// The temperatures are cast to short so values stored in two's complement print as
			// negative.
			strret += "      Highest Temperature           : " + ((short)PFVRaw.HighestTemp).ToString("") + "\r\n";
			strret += "      Lowest Temperature            : " + ((short)PFVRaw.LowestTemp).ToString("") + "\r\n";
			strret += "      Reassign                      : " + PFVRaw.WstValforReasCnt.ToString("") + "\r\n";
			strret += "      Throughput                    : " + PFVRaw.WstValforThroughput.ToString("") + "\r\n";
			strret += "      Seek Time                     : " + PFVRaw.WstValforSeekTime.ToString("") + "\r\n";
			strret += "      Spin Time                     : " + PFVRaw.WstValforSpinUp.ToString("") + "\r\n";
			strret += "      Spin Retry                    : " + PFVRaw.WstValforSpinUpRetry.ToString("") + "\r\n";
			strret += "      Read Error                    : " + PFVRaw.WstValforRdErrRate.ToString("") + "\r\n";
			strret += "      Seek Error                    : " + PFVRaw.WstValforSeekErrate.ToString("") + "\r\n";
			strret += "      Load Retry                    : " + PFVRaw.WstValforLoadRetryCnt.ToString("") + "\r\n";
			strret += "      Load In Time                  : " + PFVRaw.WstValforLoadingTime.ToString("") + "\r\n";
			strret += "      CRC Error                     : " + PFVRaw.WstValforCRCErr.ToString("") + "\r\n";
			strret += "      Pending Sector                : " + PFVRaw.WstforPendSecorCnt.ToString("") + "\r\n";
			strret += "      Scan Uncorrect.               : " + PFVRaw.WstforRdScanUncor.ToString("") + "\r\n";
			strret += "      Realloc Event                 : " + PFVRaw.WstforRealEvt.ToString("") + "\r\n";
			strret += "      Head Amplitude                : " + PFVRaw.WstforHeadAMP.ToString("") + "\r\n";
			strret += "      Temperature                   : " + PFVRaw.WstforTemp.ToString("") + "\r\n";
			// This line sits outside the revision check, so older revisions print whatever Reset
			// left in PFADCmdTOWst.
			strret += "      PFAD Command TO Worst         : " + PFVRaw.PFADCmdTOWst.ToString("") + "\r\n";
			strret += "      \r\n";

			return strret;
		}
		/// <summary>
		/// Gives the short summary used in the standard log, with the same field sources as the
		/// full report.
		/// </summary>
		public override string VendorSMARTStdLogOut()
		{
			// Uses only the whole hours in PorHrs1 and leaves out the tenths in PorHrs2. It relies
			// on the same decoded PFVRaw as the full report.
			string strret = "";
			strret += "      Power on hours                : " + PFVRaw.PorHrs1.ToString("")	+ "\r\n";
			// Each line ends in CRLF like the full report, so the two outputs can be appended to
			// one another.
			strret += "      Power cycle count             : " + PFVRaw.PwCycleCnt.ToString("")				+ "\r\n";
			strret += "      Start/stop count              : " + PFVRaw.STStopCnt.ToString("")					+ "\r\n";
			strret += "      Load count                    : " + PFVRaw.LoadUnloadCnt.ToString("")				+ "\r\n";
			strret += "      CRC error count               : " + PFVRaw.TotalofCRCErr.ToString("")					+ "\r\n";
			// The temperatures get the same short cast as the full report, so a stored 0xFFFB
			// prints as -5.
			strret += "      Highest Temperature (deg)     : " + ((short)PFVRaw.HighestTemp).ToString("") + "\r\n";
			strret += "      Lowest Temperature (deg)      : " + ((short)PFVRaw.LowestTemp).ToString("") + "\r\n";
			return strret;
		}

		/// <summary>
		/// Returns the live PFVRaw. A later decode builds a new object, so a value returned earlier
		/// keeps its contents.
		/// </summary>
		public override Object GetDecodedData()
		{
			// DecodedData is set on every call, so it matches PFVRaw only after this method has
			// run.
			DecodedData = PFVRaw;
			return DecodedData;
		}
		/// <summary>
		/// CSVData must already hold an element at every SMARTCSVData index used, because the
		/// ArrayList indexer does not grow the list. Entries this drive family does not track are
		/// set to zero. The casts fix the boxed type stored in each column.
		/// </summary>
		public override void GetCSVData(ref System.Collections.ArrayList CSVData)
		{
			// ePoh takes only the whole hours and leaves out the tenths held in PorHrs2.
			CSVData[(int)SMARTCSVData.ePoh] = PFVRaw.PorHrs1;
			CSVData[(int)SMARTCSVData.eLHr] = PFVRaw.LoadHr;
			// eStart holds SpinUpCntEvepartition, the count the report prints in hex after the
			// highest spinup part, widened to ulong.
			CSVData[(int)SMARTCSVData.eStart] = (ulong)PFVRaw.SpinUpCntEvepartition;
			CSVData[(int)SMARTCSVData.ePwCyc] = PFVRaw.PwCycleCnt;
			CSVData[(int)SMARTCSVData.eSStop] = PFVRaw.STStopCnt;
			// Columns without a cast box the decoded field as it stands, so their stored type is
			// the field's own type.
			CSVData[(int)SMARTCSVData.eLUnLd] = PFVRaw.LoadUnloadCnt;
			// Only the two lower partitions of the load retry counts are summed here.
			CSVData[(int)SMARTCSVData.eLUnLRetry] = (ulong)(PFVRaw.CumulLoadRetryCnt[0]+PFVRaw.CumulLoadRetryCnt[1]);
			// The cast keeps only the low 16 bits, so 70000 is stored as 4464.
			CSVData[(int)SMARTCSVData.ePoffRetract] = (ushort)PFVRaw.PwOffRetractCnt;
			CSVData[(int)SMARTCSVData.eEmergency] = PFVRaw.ofEmergencyUnload;
			// Each boxed column has a set type, ushort here and ulong for ePostAlign and
			// eAltitude. Unboxing one with any other type throws InvalidCastException.
			CSVData[(int)SMARTCSVData.eCacheWrt] = (ushort)0;
			CSVData[(int)SMARTCSVData.ePushIn] = PFVRaw.PushOuterCnt;
			CSVData[(int)SMARTCSVData.eCRCErr] = PFVRaw.TotalofCRCErr;
			CSVData[(int)SMARTCSVData.ePostAlign] = (ulong)0;
			// The temperatures are stored as decoded, without the short cast that the report uses.
			CSVData[(int)SMARTCSVData.eUpperTemp] = PFVRaw.HighestTemp;
			CSVData[(int)SMARTCSVData.eLowerTemp] = PFVRaw.LowestTemp;
			CSVData[(int)SMARTCSVData.eAltitude] = (ulong)0;
			CSVData[(int)SMARTCSVData.eReadBlk] = PFVRaw.PFADRdBlkSumL+(PFVRaw.PFADRdBlkSumH<<32);	//read block	
			CSVData[(int)SMARTCSVData.eWriteBlk] = PFVRaw.PFADWrBlkSumL + (PFVRaw.PFADWrBlkSumH<<32);	//write block
		}

		/// <summary>
		/// Power On Hours
		/// </summary>
		public override void SetPowerOnHours()
		{
			// PowerOnHours needs at least two elements. Index 0 gets whole hours and index 1 gets
			// tenths of a second.
			PowerOnHours[0] = PFVRaw.PorHrs1;
			PowerOnHours[1] = PFVRaw.PorHrs2;
		}

		/// <summary>
		/// Set only in the constructor, and compared with 66 by both the decode and the report, so
		/// both see the same layout choice for this instance.
		/// </summary>
		ushort usFWRev;


		/// <summary>Columns of the SMART CSV data (CSVData indexes).</summary>
		private enum SMARTCSVData
		{
			/// <summary>
			/// The members count up from 0 to 17 with no gaps, so each one is the ArrayList index
			/// of its column and CSVData needs at least 18 entries. Inserting a member moves every
			/// later column.
			/// </summary>
			ePoh = 0,
			eLHr,
			eStart,
			ePwCyc,
			eSStop,
			eLUnLd,
			eLUnLRetry,
			ePoffRetract,
			eEmergency,
			eCacheWrt,
			ePushIn,
			eCRCErr,
			ePostAlign,
			eUpperTemp,
			eLowerTemp,
			eAltitude,
			eReadBlk,		// read block
			eWriteBlk,		// write block
		}
	}
}
