/*
 * Decodes a 512-byte block of drive persistent S.M.A.R.T. counters and reports them as text, CSV
 * values and an object. SMARTReadRawDataSet must run first. It splits the input words into bytes,
 * walks them from a fixed start offset into a new CSRaw record, and then copies the power-on
 * values into PowerOnHours. VendorSMARTOut, VendorSMARTStdLogOut, GetDecodedData and GetCSVData
 * only read that shared record, so calling them before a read works on whatever CSRaw held before.
 * The field order in the read method is the block layout, so inserting, removing or reordering one
 * read shifts every field after it.
 */
using System;
using System.Collections;

namespace NorteVex.SMARTPersistent
{
	/// <summary>
	/// Decoder for one block layout, plugged into the PersistentDecode base through its overrides.
	/// Its state is the CSRaw record, which each read replaces.
	/// </summary>
	public class CascadeVSMART : PersistentDecode
	{
		/// <summary>
		/// The number of threshold bytes read at the start of the block, also passed to Reset.
		/// Changing it moves the offset of every later field.
		/// </summary>
		ushort	AttrCnt = 27;
		/// <summary>
		/// Does no work; nothing is decoded until SMARTReadRawDataSet is called.
		/// </summary>
		public CascadeVSMART()
		{
		}

		/// <summary>
		/// Fills CSRaw from the first 256 entries of uiDat, each carrying 16 bits. A shorter array
		/// throws IndexOutOfRangeException while the bytes are split. Each reader takes Offset by
		/// reference, so the order of calls below alone decides which bytes each field receives.
		/// </summary>
		public override void  SMARTReadRawDataSet(uint[] uiDat)
		{
			// A fresh record is built on every call, so no value from an earlier block survives.
			// Reset runs before any field is filled because the loops below index ThresholdVal up
			// to AttrCnt-1 and stSeekErrLog up to 4.
			CSRaw = new CascadeSMARTRawData();
            CSRaw.Reset(AttrCnt,5);

			byte[]		bDat = new byte[512];
			// Splits the data high byte first and keeps only the low 16 bits of each word. For
			// example, uiDat[0] = 0x1234 gives bDat[0] = 0x12 and bDat[1] = 0x34.
			for(int i=0; i<256; i++){ bDat[i*2] = (byte)(uiDat[i] >> 8); bDat[i*2+1] = (byte)(uiDat[i] & 0xFF); }

			// Decoding starts at byte 8, so bytes 0 to 7 of the block are not read into any field.
			int	Offset = 0x08;
			CSRaw.InternalFlag = usRawDataSet(ref Offset, bDat);
			// One threshold byte per attribute, 27 bytes in all, read right after the internal
			// flag.
			for(int i=0; i<AttrCnt; i++) { CSRaw.ThresholdVal[i] = bRawDataSet(ref Offset, bDat);}
			
			CSRaw.PowerCycle			= uiRawDataSet(ref Offset, bDat);
			CSRaw.StaStpCnt				= uiRawDataSet(ref Offset, bDat);

			CSRaw.WorstReassign			= bRawDataSet(ref Offset, bDat);
			CSRaw.WorstThroughput		= bRawDataSet(ref Offset, bDat);
			CSRaw.WorstSeekTime			= bRawDataSet(ref Offset, bDat);

			// Three-element counters like this one are printed by VendorSMARTOut with index 2
			// first, then 1, then 0.
			for(int i=0; i<3; i++)	CSRaw.RawSpinTotalTime[i]= usRawDataSet(ref Offset, bDat);	

            CSRaw.SpinTimeCnt           = usRawDataSet(ref Offset, bDat);
            CSRaw.LastRawSpinTime		= usRawDataSet(ref Offset, bDat);
			CSRaw.WorstSpinTime			= bRawDataSet(ref Offset, bDat);

			CSRaw.SpinTimeRef			= usRawDataSet(ref Offset, bDat);
			for(int i=0; i<3; i++)	CSRaw.RawSpintTotalRetry[i]		= usRawDataSet(ref Offset, bDat);

			CSRaw.SpinRetryCnt			= usRawDataSet(ref Offset, bDat);
			CSRaw.LastRawSpinRetry		= usRawDataSet(ref Offset, bDat);
			CSRaw.WorstSpinRetry		= bRawDataSet(ref Offset, bDat);

			for(int i=0; i<3; i++)	CSRaw.ReadErrors[i]				= usRawDataSet(ref Offset, bDat);

			CSRaw.ReadBlocks			= uiRawDataSet(ref Offset, bDat);
			CSRaw.WorstRdErr			= bRawDataSet(ref Offset, bDat);

			for(int i=0; i<3; i++)	CSRaw.SeekErrors [i]			= usRawDataSet(ref Offset, bDat);

			CSRaw.SeekCnt				= uiRawDataSet(ref Offset, bDat);
			CSRaw.WorstSeekError		= bRawDataSet(ref Offset, bDat);

			CSRaw.PowerOnHour			= uiRawDataSet(ref Offset, bDat);
			CSRaw.RemainSec				= usRawDataSet(ref Offset, bDat);
			
            for(int i=0; i<3; i++)	CSRaw.GsenseErrors[i]			= usRawDataSet(ref Offset, bDat);

            CSRaw.WriteBlocks			= uiRawDataSet(ref Offset, 	bDat);
			CSRaw.WorstGsErr			= bRawDataSet(ref Offset, 	bDat);

			CSRaw.WorstDiskShift		= bRawDataSet(ref Offset, 	bDat);

			CSRaw.LoadedHour			= uiRawDataSet(ref Offset, 	bDat);
			CSRaw.RemainldSec			= usRawDataSet(ref Offset, 	bDat);

			CSRaw.LoadCnt				= uiRawDataSet(ref Offset, 	bDat);
			CSRaw.PowerOffRetracts		= usRawDataSet(ref Offset, 	bDat);
			CSRaw.TorqAmpCnt			= usRawDataSet(ref Offset, 	bDat);
			CSRaw.EmunLoadCnt			= usRawDataSet(ref Offset, 	bDat);
			CSRaw.PushOuterCnt			= usRawDataSet(ref Offset, 	bDat);

			for(int i=0; i<3; i++)	CSRaw.TotalLoadRetry[i]	        = usRawDataSet(ref Offset, 	bDat);

			CSRaw.LoadRetryCnt			= usRawDataSet(ref Offset, 	bDat);
			CSRaw.LastLoadRetry			= usRawDataSet(ref Offset, 	bDat);
			CSRaw.WorstLoadRetry		= bRawDataSet(ref Offset, 	bDat);

			for(int i=0; i<3; i++)	CSRaw.TotalLoadInTime[i]		= usRawDataSet(ref Offset, bDat);
			CSRaw.LastLoadInTime		= usRawDataSet(ref Offset, bDat);
			CSRaw.WorstLoadInTime		= bRawDataSet(ref Offset, bDat);

			CSRaw.SpinRetryCTall		= uiRawDataSet(ref Offset, bDat);
			CSRaw.TotalCRCErrors		= uiRawDataSet(ref Offset, bDat);
			CSRaw.WorstCRCErrors		= bRawDataSet(ref Offset, bDat);

			for(int i=0; i<3; i++)	CSRaw.CRCErrors[i]				= usRawDataSet(ref Offset, bDat);

			CSRaw.UdmaBlocks			= usRawDataSet(ref Offset, bDat);
			CSRaw.WorstPendSct			= bRawDataSet(ref Offset, bDat);
			CSRaw.ScanUncCnt			= uiRawDataSet(ref Offset, bDat);
			CSRaw.WorstScanUnc			= bRawDataSet(ref Offset, bDat);
			CSRaw.WorstReaEvt			= bRawDataSet(ref Offset, bDat);
			CSRaw.WorstHeadAmp			= bRawDataSet(ref Offset, bDat);
			CSRaw.WorsTemp				= bRawDataSet(ref Offset, bDat);

			CSRaw.HighestTemp			= usRawDataSet(ref Offset, bDat);
			CSRaw.LowestTemp			= usRawDataSet(ref Offset, bDat);

			CSRaw.SpnHour				= uiRawDataSet(ref Offset, bDat);
			CSRaw.RemainSpSec			= usRawDataSet(ref Offset, bDat);

			// Eight small-unlock counts, printed as one row in VendorSMARTOut.
			for(int i=0; i<8; i++)  CSRaw.SmallUnlockCnt[i]		    = usRawDataSet(ref Offset, bDat);

			// The log pointer is read but not used when printing. The seek-error table is always
			// printed from entry 0.
			CSRaw.SeekErrLogPtr		    = usRawDataSet(ref Offset, bDat);

			// Five seek-error log entries, each read as lba, retry, sec and hour in that order.
			// Their total size is fixed by this order.
			for(int i=0; i<5; i++){
				CSRaw.stSeekErrLog[i].lba	= uiRawDataSet(ref Offset, bDat);
				CSRaw.stSeekErrLog[i].retry	= usRawDataSet(ref Offset, bDat);
				CSRaw.stSeekErrLog[i].sec	= usRawDataSet(ref Offset, bDat);
				CSRaw.stSeekErrLog[i].hour	= uiRawDataSet(ref Offset, bDat);
			}
			CSRaw.AutoSaveInterval	    = usRawDataSet(ref Offset, bDat);
			CSRaw.ReCalibrateInterval	= usRawDataSet(ref Offset, bDat);
			CSRaw.OdcMainTimer		    = uiRawDataSet(ref Offset, bDat);
			CSRaw.ScanTimer			    = uiRawDataSet(ref Offset, bDat);
			CSRaw.OdcStatus			    = usRawDataSet(ref Offset, bDat);
			CSRaw.OdcRunTime		    = usRawDataSet(ref Offset, bDat);
			CSRaw.OdcShortSeek		    = usRawDataSet(ref Offset, bDat);
			CSRaw.OdcMediumSeek		    = usRawDataSet(ref Offset, bDat);
			CSRaw.OdcFullSeek		    = usRawDataSet(ref Offset, bDat);
			CSRaw.OdcTimeForScan	    = usRawDataSet(ref Offset, bDat);
			CSRaw.stTimeForShort	    = usRawDataSet(ref Offset, bDat);
			CSRaw.stTimeForExt		    = usRawDataSet(ref Offset, bDat);

			// Runs last so PowerOnHours reflects the block just decoded, not the previous one.
			SetPowerOnHours();
		}

		/// <summary>
		/// Builds the full multi-line report from CSRaw. Each line is a padded label plus values
		/// ending in CRLF. The fixed strings below are printed verbatim in parentheses after the
		/// index 1 and index 0 entries of the three-element counters. Index 2 is followed by a live
		/// counter from the record instead.
		/// </summary>
		public override string VendorSMARTOut()
		{
			string	rdblk			= "5";
			string	wrblk			= "2540BEh";
			string	swkblk			= "500000";
			string	ssblk			= "50";
			string	crcblk			= "0FA0h";

			string	logStr	    = "";
            logStr += "  +------------------------------------------------------------------------------+\r\n";
            logStr += "  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            logStr += "  +------------------------------------------------------------------------------+\r\n";

            // Only bit 1 (mask 0x02) of InternalFlag selects the autosave text. For example, a
            // flag of 0x03 prints enabled and 0x01 prints disabled.
            if ((CSRaw.InternalFlag & 0x02) == 0x00) logStr += "      Attribute Autosave            : disabled\r\n";
            else                            logStr += "      Attribute Autosave            : enabled\r\n";

            logStr += "      Power cycle count             : " + CSRaw.PowerCycle.ToString("") + "\r\n";
            logStr += "      Start/stop count              : " + CSRaw.StaStpCnt.ToString("") + "\r\n";

            logStr += "      Total spinup time             : " + CSRaw.RawSpinTotalTime[2].ToString("") + "(" + CSRaw.SpinTimeCnt.ToString("") + ") " + CSRaw.RawSpinTotalTime[1].ToString("") + "(" + rdblk + ") " + CSRaw.RawSpinTotalTime[0].ToString("") + "(" + rdblk + ") " + "\r\n";
            // The stored value is scaled by 100 for the millisecond figure. For example, 35 prints
            // as 3500 ms.
            logStr += "      Last spinup time              : " + ((CSRaw.LastRawSpinTime) * 100).ToString("") + " ms\r\n";
            logStr += "      Spin refernce                 : " + CSRaw.SpinTimeRef.ToString("") + "\r\n";
            logStr += "      Total spin retries            : " +  CSRaw.RawSpintTotalRetry[2].ToString("") + "(" + CSRaw.SpinRetryCnt.ToString("") + ") " + CSRaw.RawSpintTotalRetry[1].ToString("") + "(" + rdblk + ") " + CSRaw.RawSpintTotalRetry[0].ToString("") + "(" + rdblk + ") " + "\r\n";
            logStr += "      Last spin retry count         : " + CSRaw.LastRawSpinRetry.ToString("") + "\r\n";
            logStr += "      Cumulated spin retry count    : " + CSRaw.SpinRetryCTall.ToString("") + "\r\n";

            logStr += "      Read error count              : " + CSRaw.ReadErrors[2].ToString("") + "(" + CSRaw.ReadBlocks.ToString("") + ") " + CSRaw.ReadErrors[1].ToString("") + "(" + wrblk + ") " + CSRaw.ReadErrors[0].ToString("") + "(" + wrblk + ") " + "\r\n";
            logStr += "      G-sense error count           : " + CSRaw.GsenseErrors[2].ToString("") + "(" + CSRaw.WriteBlocks.ToString("") + ") " + CSRaw.GsenseErrors[1].ToString("") + "(" + wrblk + ") " + CSRaw.GsenseErrors[0].ToString("") + "(" + wrblk + ") " + "\r\n";
            logStr += "      Seek error count              : " + CSRaw.SeekErrors[2].ToString("") + "(" + CSRaw.SeekCnt.ToString("") + ") " + CSRaw.SeekErrors[1].ToString("") + "(" + swkblk + ") " + CSRaw.SeekErrors[0].ToString("") + "(" + swkblk + ") " + "\r\n";

			// Whole hours become days and leftover hours. The seconds field is split as tenths:
			// minutes and seconds come from RemainSec/10. For example, PowerOnHour 50 and
			// RemainSec 12345 give day 2, hor 2, mis 20, sec 34, printed as "50 hours / 1234 sec
			// (2 day(s),2:20.34)".
			int	day = (int)(CSRaw.PowerOnHour   / (ulong)24);
			int	hor = (int)(CSRaw.PowerOnHour   % (ulong)24);
			int	mis = (CSRaw.RemainSec / 10) / 60;
			int	sec = (CSRaw.RemainSec / 10) % 60;
			int	dsc = (CSRaw.RemainSec % 10);

            logStr += "      Power on hours                : " + CSRaw.PowerOnHour.ToString("") + " hours / " + (CSRaw.RemainSec / 10).ToString("") + " sec (" + day.ToString("") + " day(s)," + hor.ToString("") + ":" + mis.ToString("") + "." + sec.ToString("") + ")\r\n";

			// Same split as power-on time, applied to the loaded hours and their tenths-of-second
			// remainder. The variables are reused, so this block must stay before the line that
			// prints them.
			day = (int)(CSRaw.LoadedHour    / (ulong)24);
			hor = (int)(CSRaw.LoadedHour    % (ulong)24);
			mis = (CSRaw.RemainldSec / 10) / 60;
			sec = (CSRaw.RemainldSec / 10) % 60;
			dsc = (CSRaw.RemainldSec % 10);

            logStr += "      Loaded hours                  : " + CSRaw.LoadedHour.ToString("") + " hours / " + (CSRaw.RemainldSec / 10).ToString("") + " sec (" + day.ToString("") + " day(s)," + hor.ToString("") + ":" + mis.ToString("") + "." + sec.ToString("") + ")\r\n";
            logStr += "      Load/unload count             : " + CSRaw.LoadCnt.ToString("") + "\r\n";
            logStr += "      Total load retry count        : " + CSRaw.TotalLoadRetry[2].ToString("") + "(" + CSRaw.LoadRetryCnt.ToString("") + ") " + CSRaw.TotalLoadRetry[1].ToString("") + "(" + ssblk + ") " + CSRaw.TotalLoadRetry[0].ToString("") + "(" + ssblk + ") " + "\r\n";
            logStr += "      Last load retry count         : " + CSRaw.LastLoadRetry.ToString("") + "\r\n";
            // Scaled by 100 like the last spinup time, so 12 prints as 1200 ms.
            logStr += "      Last load-in time             : " + ((CSRaw.LastLoadInTime) * 100).ToString("") + " ms\r\n";

            logStr += "      Power-off retract count       : " + CSRaw.PowerOffRetracts.ToString("") + "\r\n";
            logStr += "      Torq-amp count                : " + CSRaw.TorqAmpCnt.ToString("") + "\r\n";
            logStr += "      Emergency unload count        : " + CSRaw.EmunLoadCnt.ToString("") + "\r\n";
            logStr += "      Push outer count              : " + CSRaw.PushOuterCnt.ToString("") + "\r\n";

            logStr += "      Total CRC error count         : " + CSRaw.TotalCRCErrors.ToString("") + "\r\n";
            logStr += "      CRC error count               : " + CSRaw.CRCErrors[2].ToString("") + "(" + CSRaw.UdmaBlocks.ToString("") + ") " + CSRaw.CRCErrors[1].ToString("") + "(" + crcblk + ") " + CSRaw.CRCErrors[0].ToString("") + "(" + crcblk + ") " + "\r\n";

            logStr += "      Read Scan Uncorr. Error       : " + CSRaw.ScanUncCnt.ToString("") + "\r\n";

            logStr += "      Autosave Interval             : " + CSRaw.AutoSaveInterval.ToString("") + "\r\n";
            logStr += "      Recalibarete Interval         : " + CSRaw.ReCalibrateInterval.ToString("") + "\r\n";
            logStr += "      ODC main timer                : " + CSRaw.OdcMainTimer.ToString("") + "\r\n";
            logStr += "      ScanTimer                     : " + CSRaw.ScanTimer.ToString("") + "\r\n";
            // Printed as four upper-case hex digits plus "h". For example, 0x1A prints as 001Ah.
            logStr += "      ODC Status                    : " + CSRaw.OdcStatus.ToString("X4") + "h\r\n";
            logStr += "      ODC Runtime                   : " + CSRaw.OdcRunTime.ToString("") + "\r\n";
            logStr += "      ODC Sequential Seek           : " + CSRaw.OdcShortSeek.ToString("") + "\r\n";
            // Each count is right-aligned in a four-character field. Zero still prints as "0"
            // because the last format digit is 0.
            logStr += "      Small Unlock count            : " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[0]) + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[1])
                                                                + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[2]) + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[3])
                                                                + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[4]) + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[5])
                                                                + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[6]) + " " + string.Format("{0,4:###0}", CSRaw.SmallUnlockCnt[7]) + "\r\n";

			// Same day/hour/minute split for spinning time, using RemainSpSec in tenths of a
			// second.
			day = (int)(CSRaw.SpnHour	/ (ulong)24);
			hor = (int)(CSRaw.SpnHour	% (ulong)24);
			mis = (CSRaw.RemainSpSec / 10) / 60;
			sec = (CSRaw.RemainSpSec / 10) % 60;
			dsc = (CSRaw.RemainSpSec % 10);

            logStr += "      Spinning hours                : " + CSRaw.SpnHour.ToString("") + " hours / " + (CSRaw.RemainSpSec / 10).ToString("") + " sec (" + day.ToString("") + " day(s)," + hor.ToString("") + ":" + mis.ToString("") + "." + sec.ToString("") + ")\r\n";

            logStr += "      \r\n";
            logStr += "         --- Worst Attribute Values ---\r\n";
            // The temperatures are shown as signed 16-bit values, so stored 0xFFF6 prints as -10
            // rather than 65526.
            logStr += "      Highest Temperature           : " + ((short)CSRaw.HighestTemp).ToString("") + "\r\n";
            logStr += "      Lowest Temperature            : " + ((short)CSRaw.LowestTemp).ToString("") + "\r\n";
            logStr += "      Reassign                      : " + CSRaw.WorstReassign.ToString("") + "\r\n";
            logStr += "      Throughput                    : " + CSRaw.WorstThroughput.ToString("") + "\r\n";
            logStr += "      Seek Time                     : " + CSRaw.WorstSeekTime.ToString("") + "\r\n";
            logStr += "      Spin Time                     : " + CSRaw.WorstSpinTime.ToString("") + "\r\n";
            logStr += "      Spin Retry                    : " + CSRaw.WorstSpinRetry.ToString("") + "\r\n";
            logStr += "      Read Error                    : " + CSRaw.WorstRdErr.ToString("") + "\r\n";
            logStr += "      Seek Error                    : " + CSRaw.WorstSeekError.ToString("") + "\r\n";
            logStr += "      G-Sensor                      : " + CSRaw.WorstGsErr.ToString("") + "\r\n";
            logStr += "      Disk Shift                    : " + CSRaw.WorstDiskShift.ToString("") + "\r\n";
            logStr += "      Load Retry                    : " + CSRaw.WorstLoadRetry.ToString("") + "\r\n";
            logStr += "      Load In Time                  : " + CSRaw.WorstLoadInTime.ToString("") + "\r\n";
            logStr += "      CRC Error                     : " + CSRaw.WorstCRCErrors.ToString("") + "\r\n";
            logStr += "      Pending Sector                : " + CSRaw.WorstPendSct.ToString("") + "\r\n";
            logStr += "      Scan Uncorrect.               : " + CSRaw.WorstScanUnc.ToString("") + "\r\n";
            logStr += "      Realloc Sector                : " + CSRaw.WorstReaEvt.ToString("") + "\r\n";
            logStr += "      Head Amplitude                : " + CSRaw.WorstHeadAmp.ToString("") + "\r\n";
            logStr += "      Temperature                   : " + CSRaw.WorsTemp.ToString("") + "\r\n";
            logStr += "      \r\n";

            logStr += "      Seek Error Log             Error LBA  Rty Time stamp\r\n";
            logStr += "                                 ---------  --- ----------------\r\n";
			// Prints up to five log rows. An entry whose lba has all 32 low bits set prints "--"
			// and ends the table, so entries after it are never shown, even if filled.
			for(int i=0; i<5; i++){
				if(((CSRaw.stSeekErrLog[i].lba & 0xffffffff) == 0xffffffff)){
                    logStr += "                                   --\r\n";
									break;
                }

			// Each entry's hour and sec are split like the power-on time, and here the tenths
			// digit is printed too. For example, hour 26 and sec 725 give day 1, hor 2, mis 1, sec
			// 12, dsc 5, printed as "    1 02:01 12.5" after the LBA and retry.
			day = (int)(CSRaw.stSeekErrLog[i].hour / (ulong)24);
			hor = (int)(CSRaw.stSeekErrLog[i].hour % (ulong)24);
			mis = ((CSRaw.stSeekErrLog[i].sec)/10) / 60;
			sec = ((CSRaw.stSeekErrLog[i].sec)/10) % 60;
			dsc = ((CSRaw.stSeekErrLog[i].sec) % 10);

                // LBA is eight hex digits, retry is right-aligned in 3 characters and the day in
                // 5, with hours, minutes and seconds zero-padded to two digits.
                logStr += "                                 " + CSRaw.stSeekErrLog[i].lba.ToString("X8")
                                 + "h  " + string.Format("{0,3:##0}", CSRaw.stSeekErrLog[i].retry) + " " + string.Format("{0,5:####0}", day)
                                + " " + hor.ToString("D2") + ":" + mis.ToString("D2")
                                 + " " + sec.ToString("D2") + "." + dsc + "\r\n";
			}

			return logStr;
		}

		/// <summary>
		/// Short summary of headline counters. Unlike the full report, it shows only index 1 of
		/// GsenseErrors and prints power-on hours without the seconds part.
		/// </summary>
		public override string VendorSMARTStdLogOut()
		{
			string	logStr	="";

            logStr += "      Power on hours                : " + CSRaw.PowerOnHour.ToString("") + "\r\n";
			logStr += "      Power cycle count             : " + CSRaw.PowerCycle.ToString("") + "\r\n";
			logStr += "      Start/stop count              : " + CSRaw.StaStpCnt.ToString("") + "\r\n";
			logStr += "      Load count                    : " + CSRaw.LoadCnt.ToString("") + "\r\n";
			logStr += "      CRC error count               : " + CSRaw.TotalCRCErrors.ToString("") + "\r\n";
			// The same signed 16-bit conversion as the full report, so sub-zero readings appear
			// negative.
			logStr += "      Highest Temperature (deg)     : " + ((short)CSRaw.HighestTemp).ToString("") + "\r\n";
			logStr += "      Lowest Temperature (deg)      : " + ((short)CSRaw.LowestTemp).ToString("") + "\r\n";
			logStr += "      G-sense error count           : " + CSRaw.GsenseErrors[1].ToString("") + "\r\n";

			return logStr;
		}
		/// <summary>
		/// Publishes the current CSRaw through the base DecodedData member and returns it. The
		/// result reflects the last SMARTReadRawDataSet call.
		/// </summary>
		public override object GetDecodedData ()
		{
			DecodedData	= CSRaw;
			return DecodedData;
		}

		/// <summary>
		/// Overwrites slots 0 to 14 by index. The ArrayList indexer cannot grow the list, so the
		/// caller must pass one that already holds at least 15 elements, or an
		/// ArgumentOutOfRangeException is thrown. The values are stored as objects in the list.
		/// </summary>
		public override void GetCSVData(ref ArrayList CSVData)
		{
			CSVData[0]	= CSRaw.PowerOnHour;
			CSVData[1]	= CSRaw.LoadedHour;
			CSVData[2]	= CSRaw.SpnHour;
			CSVData[3]	= CSRaw.PowerCycle;
			CSVData[4]	= CSRaw.StaStpCnt;
			CSVData[5]	= CSRaw.LoadCnt;
			// Load retries are reported as the sum of elements 0 and 1, converted to ulong after
			// the addition. Element 2 is left out of the total.
			CSVData[6]	= (ulong)(CSRaw.TotalLoadRetry[0]+CSRaw.TotalLoadRetry[1]);
			CSVData[7]	= CSRaw.PowerOffRetracts;
			CSVData[8]	= CSRaw.EmunLoadCnt;
			CSVData[9]	= CSRaw.TorqAmpCnt;
			CSVData[10]	= CSRaw.PushOuterCnt;
			CSVData[11]	= CSRaw.TotalCRCErrors;
			// G-sense errors use the same rule: elements 0 and 1 added, element 2 excluded.
			CSVData[12]	= (ulong)(CSRaw.GsenseErrors[0]+CSRaw.GsenseErrors[1]);
			CSVData[13]	= CSRaw.HighestTemp;
			CSVData[14]	= CSRaw.LowestTemp;
		}

		/// <summary>
		/// Stores whole power-on hours in slot 0 and the remainder, in tenths of a second, in slot
		/// 1 of the base PowerOnHours array. It reads CSRaw, so it depends on a prior decode.
		/// </summary>
		public override void SetPowerOnHours()
		{
			PowerOnHours[0]	= CSRaw.PowerOnHour;
			PowerOnHours[1]	= CSRaw.RemainSec;
		}
	}
}
