/*
 * Decodes a block of persistent S.M.A.R.T. raw data and presents it in several forms.
 * SMARTReadRawDataSet turns 256 words into 512 big-endian bytes and reads fields in order,
 * starting at byte 8, through the inherited readers. It stores them in a new CascadeLpSMARTRawData
 * held in CSLRaw, then copies the power-on time into PowerOnHours. The other overrides only read
 * CSLRaw: one builds a full text report, one a short summary, one fills fixed CSV slots and one
 * hands out the record itself. SMARTReadRawDataSet must therefore run before any of them.
 */
using System;

namespace NorteVex.SMARTPersistent
{
	/// <summary>
	/// Decoder for one persistent-data layout, built on the shared PersistentDecode base, whose
	/// CSLRaw, DecodedData and PowerOnHours members it fills.
	/// </summary>
	public class CascadeLpLpVSMART : NorteVex.SMARTPersistent.PersistentDecode
	{
		/// <summary>
		/// Number of threshold bytes read right after InternalFlag; it is also the count passed to
		/// Reset.
		/// </summary>
		ushort AttrCnt = 28;

		public CascadeLpLpVSMART() {}
				
		/// <summary>
		/// Rebuilds CSLRaw from scratch on every call. A record handed out earlier by
		/// GetDecodedData is therefore replaced, not overwritten, by a later decode.
		/// </summary>
		public override void SMARTReadRawDataSet(uint[] uiDat)
		{

			//初始化
			CSLRaw = new NorteVex.SMARTPersistent.CascadeLpSMARTRawData();
			// Reset gets AttrCnt before any array is filled; the ThresholdVal loop below writes
			// exactly AttrCnt entries.
			CSLRaw.Reset(AttrCnt, 5);	
			//把　unit16數據編碼成 Unit8數組, 得到512字節
			//採用高位在前低位在後的方式
			byte[] bytData = new byte[512];
			// Only the first 256 words are used, so uiDat needs at least 256 elements or this loop
			// throws IndexOutOfRangeException. Example: uiDat[0] = 0x1234 gives bytData[0] = 0x12
			// and bytData[1] = 0x34.
			for(int i=0; i<256; i++)
			{
				// Shifting by 8 and casting to byte keeps bits 8 to 15 only, so any bits above the
				// low 16 of a word are dropped.
				bytData[i*2] = (byte)(uiDat[i]>>8);
				bytData[(i*2)+1] = (byte)(uiDat[i] & 0x00ff);
			}
			
			//data解碼
			int rpt = 8;		//從第8個開始

			// The cursor starts at 8, so the first four words are skipped. Every reader gets rpt
			// by reference, which makes the order of the calls below the record layout: adding,
			// removing or reordering one call shifts every later field.
			CSLRaw.InternalFlag  = usRawDataSet(ref rpt, bytData);

			//  解　ThresholdVal
			for(int i=0; i<AttrCnt; i++)
				CSLRaw.ThresholdVal[i] = bRawDataSet(ref rpt, bytData);

			CSLRaw.PowerCycle        = uiRawDataSet(ref rpt, bytData);
			CSLRaw.StaStpCnt         = uiRawDataSet(ref rpt, bytData);
			CSLRaw.WorstReassign     = bRawDataSet(ref rpt, bytData);
			CSLRaw.WorstThroughput   = bRawDataSet(ref rpt, bytData);
			CSLRaw.WorstSeekTime     = bRawDataSet(ref rpt, bytData);
			// Each three-entry group is read in index order 0, 1, 2 and is followed by its
			// counters. VendorSMARTOut prints index 2 next to the counter read right after the
			// group.
			for(int i=0; i<3; i++)
				CSLRaw.RawSpinTotalTime[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.SpinTimeCnt       = usRawDataSet(ref rpt, bytData);
			CSLRaw.LastRawSpinTime   = usRawDataSet(ref rpt, bytData);
			CSLRaw.WorstSpinTime     = bRawDataSet(ref rpt, bytData);
			CSLRaw.SpinTimeRef       = usRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.RawSpintTotalRetry[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.SpinRetryCnt      = usRawDataSet(ref rpt, bytData);
			CSLRaw.LastRawSpinRetry  = usRawDataSet(ref rpt, bytData);
			CSLRaw.WorstSpinRetry    = bRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.ReadErrors[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.ReadBlocks        = uiRawDataSet(ref rpt, bytData);
			CSLRaw.WorstRdErr        = bRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.SeekErrors[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.SeekCnt           = uiRawDataSet(ref rpt, bytData);
			CSLRaw.WorstSeekError    = bRawDataSet(ref rpt, bytData);
			CSLRaw.PowerOnHour       = uiRawDataSet(ref rpt, bytData);
			CSLRaw.RemainSec         = usRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.GsenseErrors[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.WriteBlocks       = uiRawDataSet(ref rpt, bytData);
			CSLRaw.WorstGsErr        = bRawDataSet(ref rpt, bytData);
			CSLRaw.WorstDiskShift    = bRawDataSet(ref rpt, bytData);
			CSLRaw.LoadedHour        = uiRawDataSet(ref rpt, bytData);
			CSLRaw.RemainldSec       = usRawDataSet(ref rpt, bytData);
			CSLRaw.LoadCnt           = uiRawDataSet(ref rpt, bytData);
			CSLRaw.PowerOffRetracts  = usRawDataSet(ref rpt, bytData);
			CSLRaw.TorqAmpCnt        = usRawDataSet(ref rpt, bytData);
			CSLRaw.EmunLoadCnt       = usRawDataSet(ref rpt, bytData);
			CSLRaw.PushOuterCnt      = usRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.TotalLoadRetry[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.LoadRetryCnt      = usRawDataSet(ref rpt, bytData);
			CSLRaw.LastLoadRetry     = usRawDataSet(ref rpt, bytData);
			CSLRaw.WorstLoadRetry    = bRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.TotalLoadInTime[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.LastLoadInTime    = usRawDataSet(ref rpt, bytData);
			CSLRaw.WorstLoadInTime   = bRawDataSet(ref rpt, bytData);
			CSLRaw.SpinRetryCTall    = uiRawDataSet(ref rpt, bytData);
			CSLRaw.TotalCRCErrors    = uiRawDataSet(ref rpt, bytData);
			CSLRaw.WorstCRCErrors    = bRawDataSet(ref rpt, bytData);
			for(int i=0; i<3; i++)
				CSLRaw.CRCErrors[i]  = usRawDataSet(ref rpt, bytData);
			CSLRaw.UdmaBlocks        = usRawDataSet(ref rpt, bytData);
			CSLRaw.WorstPendSct      = bRawDataSet(ref rpt, bytData);
			CSLRaw.ScanUncCnt        = uiRawDataSet(ref rpt, bytData);
			CSLRaw.WorstScanUnc      = bRawDataSet(ref rpt, bytData);
			CSLRaw.WorstReaEvt       = bRawDataSet(ref rpt, bytData);
			CSLRaw.WorstHeadAmp      = bRawDataSet(ref rpt, bytData);
			CSLRaw.WorsTemp          = bRawDataSet(ref rpt, bytData);
			CSLRaw.HighestTemp       = usRawDataSet(ref rpt, bytData);
			CSLRaw.LowestTemp        = usRawDataSet(ref rpt, bytData);
			CSLRaw.SpnHour           = uiRawDataSet(ref rpt, bytData);
			CSLRaw.RemainSpSec       = usRawDataSet(ref rpt, bytData);
			for(int i=0; i<8; i++)
				CSLRaw.SmallUnlockCnt[i] = usRawDataSet(ref rpt, bytData);
			CSLRaw.SeekErrLogPtr     = usRawDataSet(ref rpt, bytData);
			// Five seek-error-log entries, each read as lba, retry, sec, hour in that order.
			for(int i=0; i<5; i++)
			{
				CSLRaw.stSeekErrLog[i].lba   = uiRawDataSet(ref rpt, bytData);
				CSLRaw.stSeekErrLog[i].retry = usRawDataSet(ref rpt, bytData);
				CSLRaw.stSeekErrLog[i].sec   = usRawDataSet(ref rpt, bytData);
				CSLRaw.stSeekErrLog[i].hour  = uiRawDataSet(ref rpt, bytData);
			}
			CSLRaw.AutoSaveInterval	 = usRawDataSet(ref rpt, bytData);
			CSLRaw.ReCalibrateInterval	 = usRawDataSet(ref rpt, bytData);
			CSLRaw.OdcMainTimer		 = uiRawDataSet(ref rpt, bytData);
			CSLRaw.ScanTimer		 = uiRawDataSet(ref rpt, bytData);
			CSLRaw.OdcStatus		 = usRawDataSet(ref rpt, bytData);
			CSLRaw.OdcRunTime		 = usRawDataSet(ref rpt, bytData);
			CSLRaw.OdcShortSeek		 = usRawDataSet(ref rpt, bytData);
			CSLRaw.OdcMediumSeek		 = usRawDataSet(ref rpt, bytData);
			CSLRaw.OdcFullSeek		 = usRawDataSet(ref rpt, bytData);
			CSLRaw.OdcTimeForScan	 = usRawDataSet(ref rpt, bytData);
			CSLRaw.stTimeForShort	 = usRawDataSet(ref rpt, bytData);
			CSLRaw.stTimeForExt		 = usRawDataSet(ref rpt, bytData);
			
			// Must stay last, because it copies PowerOnHour and RemainSec, which are only set by
			// the reads above.
			SetPowerOnHours();
		}


		/// <summary>
		/// Builds the full multi-line report from CSLRaw, using CRLF line ends and fixed label
		/// columns. It reads only values set by SMARTReadRawDataSet.
		/// </summary>
		public override string VendorSMARTOut()
		{
			int iDy, iHr, iSc, iMs, iScAll;
			int iCnt;
			// Fixed texts printed in parentheses after the index-1 and index-0 entries of the
			// three-entry groups; they do not depend on the decoded data.
			string str = "5";
			string slba = "2540BEh";
			string ans = "500000";
			string re24 = "50";
			string re26 = "0FA0h";
			string Out = "";
			
			Out += "  +------------------------------------------------------------------------------+\r\n";
			Out += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
			Out += "  +------------------------------------------------------------------------------+\r\n";

			// Only bit 1 of InternalFlag is tested. 0x0003 prints enabled, while 0x0001 prints
			// disabled.
			if( (CSLRaw.InternalFlag & (ushort)0x2) == 0)
				Out += "      Attribute Autosave            : disabled\r\n";
			else
				Out += "      Attribute Autosave            : enabled\r\n";
			Out += "      Power cycle count             : " + CSLRaw.PowerCycle.ToString() + "\r\n";
			Out += "      Start/stop count              : " + CSLRaw.StaStpCnt.ToString() + "\r\n";
			// Entries are printed in the order 2, 1, 0. Only index 2 is paired with a decoded
			// counter; the other two get the fixed str text.
			Out += "      Total spinup time             : " + CSLRaw.RawSpinTotalTime[2].ToString() + "(" + CSLRaw.SpinTimeCnt.ToString() + ") " + CSLRaw.RawSpinTotalTime[1].ToString() + "(" + str + ") " + CSLRaw.RawSpinTotalTime[0].ToString() + "(" + str + ") \r\n";
			// The stored value is scaled by 100 for display, so a raw 35 prints as 3500 ms.
			Out += "      Last spinup time              : " + (CSLRaw.LastRawSpinTime*100).ToString() + " ms\r\n";
			Out += "      Spin refernce                 : " + CSLRaw.SpinTimeRef.ToString() + "\r\n";
			Out += "      Total spin retries            : " + CSLRaw.RawSpintTotalRetry[2].ToString() + "(" + CSLRaw.SpinRetryCnt.ToString() + ") " + CSLRaw.RawSpintTotalRetry[1].ToString() + "(" + str + ") " + CSLRaw.RawSpintTotalRetry[0].ToString() + "(" + str + ") \r\n";
			Out += "      Last spin retry count         : " + CSLRaw.LastRawSpinRetry.ToString() + "\r\n";
			Out += "      Cumulated spin retry count    : " + CSLRaw.SpinRetryCTall.ToString() + "\r\n";
			Out += "      Read error count              : " + CSLRaw.ReadErrors[2].ToString() + "(" + CSLRaw.ReadBlocks.ToString() + ") " + CSLRaw.ReadErrors[1].ToString() + "(" + slba + ") " + CSLRaw.ReadErrors[0].ToString() + "(" + slba + ") \r\n";
			Out += "      G-sense error count           : " + CSLRaw.GsenseErrors[2].ToString() + "(" + CSLRaw.WriteBlocks.ToString() + ") " + CSLRaw.GsenseErrors[1].ToString() + "(" + slba + ") " + CSLRaw.GsenseErrors[0].ToString() + "(" + slba + ") \r\n";
			Out += "      Seek error count              : " + CSLRaw.SeekErrors[2].ToString() + "(" + CSLRaw.SeekCnt.ToString() + ") " + CSLRaw.SeekErrors[1].ToString() + "(" + ans + ") " + CSLRaw.SeekErrors[0].ToString() + "(" + ans + ") \r\n";
			
			// RemainSec is treated as tenths of a second: /10 gives seconds, /600 gives minutes.
			// Example: PowerOnHour 50 and RemainSec 1234 give 2 days and 2 hours, iSc 2, iMs (1234
			// % 600 = 34) / 10 = 3, printing "50 hours / 123 sec (2 day(s),2:2.3)".
			iDy = (int)(CSLRaw.PowerOnHour / 24);
			iHr = (int)(CSLRaw.PowerOnHour % 24);
			iSc = (int)CSLRaw.RemainSec / 600;
			iMs = (CSLRaw.RemainSec % 600) / 10;
			iScAll = (CSLRaw.RemainSec % 600) % 10;

			Out += "      Power on hours                : " + CSLRaw.PowerOnHour.ToString() +" hours / " + (CSLRaw.RemainSec/10).ToString() + " sec (" + iDy.ToString() + " day(s)," + iHr.ToString() + ":" + iSc.ToString() + "." + iMs.ToString() + ")\r\n";

			// Same day, hour and tenth-of-a-second split as for power-on time, applied to
			// LoadedHour and RemainldSec.
			iDy = (int)(CSLRaw.LoadedHour / 24);
			iHr = (int)(CSLRaw.LoadedHour % 24);
			iSc = (int)CSLRaw.RemainldSec / 600;
			iMs = (CSLRaw.RemainldSec % 600) / 10;
			iScAll = (CSLRaw.RemainldSec % 600) % 10;

			Out += "      Loaded hours                  : " + CSLRaw.LoadedHour.ToString() + " hours / " + (CSLRaw.RemainldSec/10).ToString() + " sec (" + iDy.ToString() + " day(s)," + iHr.ToString() + ":" + iSc.ToString() + "." + iMs.ToString() + ")\r\n";
			Out += "      Load/unload count             : " + CSLRaw.LoadCnt.ToString() + "\r\n";
			Out += "      Total load retry count        : " + CSLRaw.TotalLoadRetry[2].ToString() + "(" + CSLRaw.LoadRetryCnt.ToString() + ") " + CSLRaw.TotalLoadRetry[1].ToString() + "(" + re24 + ") " + CSLRaw.TotalLoadRetry[0].ToString() + "(" + re24 + ") \r\n";
			Out += "      Last load retry count         : " + CSLRaw.LastLoadRetry.ToString() + "\r\n";
			Out += "      Last load-in time             : " + (CSLRaw.LastLoadInTime*100).ToString() + " ms\r\n";
			Out += "      Power-off retract count       : " + CSLRaw.PowerOffRetracts.ToString() + "\r\n";
			Out += "      Torq-amp count                : " + CSLRaw.TorqAmpCnt.ToString() + "\r\n";
			Out += "      Emergency unload count        : " + CSLRaw.EmunLoadCnt.ToString() + "\r\n";
			Out += "      Push outer count              : " + CSLRaw.PushOuterCnt.ToString() + "\r\n";
			Out += "      Total CRC error count         : " + CSLRaw.TotalCRCErrors.ToString() + "\r\n";
			Out += "      CRC error count               : " + CSLRaw.CRCErrors[2].ToString() + "(" + CSLRaw.UdmaBlocks.ToString() + ") " + CSLRaw.CRCErrors[1].ToString() + "(" + re26 + ") " + CSLRaw.CRCErrors[0].ToString() + "(" + re26 + ") \r\n";
			Out += "      Read Scan Uncorr. Error       : " + CSLRaw.ScanUncCnt.ToString() + "\r\n";
			Out += "      Autosave Interval             : " + CSLRaw.AutoSaveInterval.ToString() + "\r\n";
			Out += "      Recalibarete Interval         : " + CSLRaw.ReCalibrateInterval.ToString() + "\r\n";
			Out += "      ODC main timer                : " + CSLRaw.OdcMainTimer.ToString() + "\r\n";
			Out += "      ScanTimer                     : " + CSLRaw.ScanTimer.ToString() + "\r\n";
			// Printed as four uppercase hex digits with an h suffix, so 0x1A shows as 001Ah.
			Out += "      ODC Status                    : " + CSLRaw.OdcStatus.ToString("X4") + "h\r\n";
			Out += "      ODC Runtime                   : " + CSLRaw.OdcRunTime.ToString() + "\r\n";
			Out += "      ODC Sequential Seek           : " + CSLRaw.OdcShortSeek.ToString() + "\r\n";
			// Each of the eight counters is right-aligned to width 4. The "###0" pattern still
			// prints a zero as "0" instead of blank.
			Out += "      Small Unlock count            : " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[0]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[1]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[2]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[3]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[4]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[5]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[6]) + " " + String.Format("{0,4:###0}", CSLRaw.SmallUnlockCnt[7]) + "\r\n";
			// Same split again, for SpnHour and RemainSpSec.
			iDy = (int)(CSLRaw.SpnHour / 24);
			iHr = (int)(CSLRaw.SpnHour % 24);
			iSc = (int)CSLRaw.RemainSpSec / 600;
			iMs = (CSLRaw.RemainSpSec % 600) / 10;
			iScAll = (CSLRaw.RemainSpSec % 600) % 10;
			Out += "      Spinning hours                : " + CSLRaw.SpnHour.ToString() + " hours / " + (CSLRaw.RemainSpSec/10).ToString() + " sec (" + iDy.ToString() + " day(s)," + iHr.ToString() + ":" + iSc.ToString() + "." + iMs.ToString() + ")\r\n";

			Out += "      \r\n";
			Out += "         --- Worst Attribute Values ---\r\n";
			// The casts to short show the temperatures as signed 16-bit values, so a stored 0xFFF6
			// prints as -10.
			Out += "      Highest Temperature           : " + ((short)CSLRaw.HighestTemp).ToString() + "\r\n";
			Out += "      Lowest Temperature            : " + ((short)CSLRaw.LowestTemp).ToString() + "\r\n";
			Out += "      Reassign                      : " + CSLRaw.WorstReassign.ToString() + "\r\n";
			Out += "      Throughput                    : " + CSLRaw.WorstThroughput.ToString() + "\r\n";
			Out += "      Seek Time                     : " + CSLRaw.WorstSeekTime.ToString() + "\r\n";
			Out += "      Spin Time                     : " + CSLRaw.WorstSpinTime.ToString() + "\r\n";
			Out += "      Spin Retry                    : " + CSLRaw.WorstSpinRetry.ToString() + "\r\n";
			Out += "      Read Error                    : " + CSLRaw.WorstRdErr.ToString() + "\r\n";
			Out += "      Seek Error                    : " + CSLRaw.WorstSeekError.ToString() + "\r\n";
			Out += "      G-Sensor                      : " + CSLRaw.WorstGsErr.ToString() + "\r\n";
			Out += "      Disk Shift                    : " + CSLRaw.WorstDiskShift.ToString() + "\r\n";
			Out += "      Load Retry                    : " + CSLRaw.WorstLoadRetry.ToString() + "\r\n";
			Out += "      Load In Time                  : " + CSLRaw.WorstLoadInTime.ToString() + "\r\n";
			Out += "      CRC Error                     : " + CSLRaw.WorstCRCErrors.ToString() + "\r\n";
			Out += "      Pending Sector                : " + CSLRaw.WorstPendSct.ToString() + "\r\n";
			Out += "      Scan Uncorrect.               : " + CSLRaw.WorstScanUnc.ToString() + "\r\n";
			Out += "      Realloc Sector                : " + CSLRaw.WorstReaEvt.ToString() + "\r\n";
			Out += "      Head Amplitude                : " + CSLRaw.WorstHeadAmp.ToString() + "\r\n";
			Out += "      Temperature                   : " + CSLRaw.WorsTemp.ToString() + "\r\n";
			Out += "      \r\n";
			Out += "      Seek Error Log             Error LBA  Rty Time stamp\r\n";
			Out += "                                 ---------  --- ----------------\r\n";
			// Prints at most five log rows and stops at the first unused entry. If all five are in
			// use, no "--" marker is printed. If the first entry is unused, only the marker
			// appears.
			for(iCnt=0; iCnt<5; iCnt++)
			{
				// An lba of all ones marks an unused slot. Entries after it are not shown, even if
				// they hold data.
				if( (CSLRaw.stSeekErrLog[iCnt].lba & 0xffffffff) == 0xffffffff )
				{
					Out += "                                   --\r\n";
					break;
				}
				iDy = (int)(CSLRaw.stSeekErrLog[iCnt].hour / 24);
				iHr = (int)(CSLRaw.stSeekErrLog[iCnt].hour % 24);
				iSc = (int)CSLRaw.stSeekErrLog[iCnt].sec / 600;
				iMs = (CSLRaw.stSeekErrLog[iCnt].sec % 600) / 10;
				iScAll = (CSLRaw.stSeekErrLog[iCnt].sec % 600) % 10;
				// Row layout is the LBA as eight hex digits plus h, retry in width 3, then days in
				// width 5 followed by hours:minutes, seconds and tenths. Example: hour 30 and sec
				// 725 give days 1, hours 06, minutes 01, seconds (725 % 600 = 125) / 10 = 12 and
				// tenths 5, printed as "    1 06:01 12.5".
				Out += "                                 " + CSLRaw.stSeekErrLog[iCnt].lba.ToString("X8") + "h" + "  " + String.Format("{0,3:##0}", CSLRaw.stSeekErrLog[iCnt].retry) + " " + String.Format("{0,5:####0}", iDy) + " " + iHr.ToString("D2") + ":" + iSc.ToString("D2") + " " + iMs.ToString("D2") + "." + iScAll + "\r\n";
			}

			return Out;
		}


		/// <summary>
		/// Short summary of eight lines taken from the same CSLRaw fields as the full report, with
		/// no header and no log table.
		/// </summary>
		public override string VendorSMARTStdLogOut()
		{
			string Out = "";
			Out += "      Power on hours                : " + CSLRaw.PowerOnHour.ToString() + "\r\n";
			Out += "      Power cycle count             : " + CSLRaw.PowerCycle.ToString() + "\r\n";
			Out += "      Start/stop count              : " + CSLRaw.StaStpCnt.ToString() + "\r\n";
			Out += "      Load count                    : " + CSLRaw.LoadCnt.ToString() + "\r\n";
			Out += "      CRC error count               : " + CSLRaw.TotalCRCErrors.ToString() + "\r\n";
			Out += "      Highest Temperature (deg)     : " + ((short)CSLRaw.HighestTemp).ToString() + "\r\n";
			Out += "      Lowest Temperature (deg)      : " + ((short)CSLRaw.LowestTemp).ToString() + "\r\n";
			// Unlike the full report, this line shows only index 1 of GsenseErrors.
			Out += "      G-sense error count           : " + CSLRaw.GsenseErrors[1].ToString() + "\r\n";

			return Out;
		}

		
		/// <summary>
		/// Stores CSLRaw in the inherited DecodedData and returns that same reference, so callers
		/// see the live record until the next decode replaces it.
		/// </summary>
		public override object GetDecodedData()
		{
			DecodedData = CSLRaw;
			return DecodedData;
		}


		/// <summary>
		/// Writes through the ArrayList indexer, which does not add elements. The caller must pass
		/// a list that already holds at least 16 items, or an ArgumentOutOfRangeException is
		/// thrown. Slot types differ, since each value is boxed as its own type.
		/// </summary>
		public override void GetCSVData(ref System.Collections.ArrayList CSVData)
		{
			CSVData[0] = CSLRaw.PowerOnHour;
			CSVData[1] = CSLRaw.LoadedHour;
			CSVData[2] = CSLRaw.SpnHour;
			
			CSVData[3] = CSLRaw.PowerCycle;
			CSVData[4] = CSLRaw.StaStpCnt;
			CSVData[5] = CSLRaw.LoadCnt;
			// The two entries are added before the cast, so the slot holds their sum as UInt64.
			// Example: 3 and 4 store 7.
			CSVData[6] = (UInt64)(CSLRaw.TotalLoadRetry[0]+CSLRaw.TotalLoadRetry[1]);
			CSVData[7] = CSLRaw.PowerOffRetracts;
			CSVData[8] = CSLRaw.EmunLoadCnt;
			CSVData[9] = CSLRaw.TorqAmpCnt;
			CSVData[10] = CSLRaw.PushOuterCnt;
			CSVData[11] = CSLRaw.TotalCRCErrors;
			CSVData[12] = (UInt64)(CSLRaw.GsenseErrors[0]+CSLRaw.GsenseErrors[1]);
			
			CSVData[13] = CSLRaw.HighestTemp;
			CSVData[14] = CSLRaw.LowestTemp;
			// Slot 15 is always set to zero, which keeps every slot from 0 to 15 written on each
			// call.
			CSVData[15] = 0ul;
		}

		/// <summary>
		/// Keeps whole hours in slot 0 and the tenth-of-a-second remainder in slot 1 of the
		/// inherited PowerOnHours. It is only correct after those two fields have been decoded.
		/// </summary>
		public override void SetPowerOnHours()
		{
			PowerOnHours[0] = CSLRaw.PowerOnHour;
			PowerOnHours[1] = CSLRaw.RemainSec;
		}
	}
}
