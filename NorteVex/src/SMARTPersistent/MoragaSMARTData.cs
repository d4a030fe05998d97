/*
 * Holds in-memory images of SMART persistent data for several drive families, plus a comparer that
 * orders Moraga seek-error log entries by time. Each raw-data struct is a flat set of public
 * fields. Its string and array fields stay null in a default-initialized value until its Reset
 * assigns them. Reset zeroes the scalars it lists and allocates arrays whose lengths are fixed or
 * come from the caller. SeekErrLogComparer casts its arguments to MoragaSeekErrInf, the element
 * type of MoragaSMARTRawData.stSeekErrLog, so that array can be sorted through the non-generic
 * IComparer. The structs share no state; they only repeat field layouts.
 */
using System;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// Non-generic comparer that decides order through the public Key field. Key is a field that is
    /// never assigned here, so it starts at TimeStamp, because that enum member has the value 0.
    /// </summary>
    public class SeekErrLogComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Only one ordering exists. Any other value cast into SortKey reaches the default branch
        /// of Compare.
        /// </summary>
        public enum SortKey
        { 
            TimeStamp = 0,
        };
        /// <summary>
        /// Public and mutable, so changing it between two sorts changes the ordering that later
        /// Compare calls produce.
        /// </summary>
        public SortKey Key;

        /// <summary>
        /// Returns -1 when x has the earlier timestamp, 0 when the timestamps are equal and 1
        /// otherwise. The timestamp is compared field by field: hour_h first, then hour, then sec.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Both arguments are cast to MoragaSeekErrInf before any field is read, so passing an
            // object of another type throws InvalidCastException.
            MoragaSeekErrInf xa = (MoragaSeekErrInf)x;
            MoragaSeekErrInf ya = (MoragaSeekErrInf)y;

            // With the default Key the TimeStamp branch runs, so the comparer works without any
            // setup.
            switch (Key)
            {
                case SortKey.TimeStamp:
                    // hour_h is the most significant part, so a smaller hour_h decides the result
                    // whatever hour and sec hold. For example, x.hour_h 2 against y.hour_h 3
                    // returns -1 even when x.hour is larger.
                    if (xa.hour_h < ya.hour_h)
                        return (-1);
                    // This branch is reached only when hour_h ties. hour then decides, and sec is
                    // read only when hour also ties.
                    if (xa.hour_h == ya.hour_h)
                    {
                        // Example: hour_h 4 on both sides, x.hour 7 and y.hour 9, gives -1 without
                        // looking at sec.
                        if (xa.hour < ya.hour)
                            return (-1);
                        if (xa.hour == ya.hour)
                        {
                            // Example: x = (hour_h 1, hour 5, sec 10) and y = (1, 5, 12) gives -1,
                            // and swapping them gives 1. Array.Sort given this comparer therefore
                            // puts x first, so entries end up in ascending time order.
                            if (xa.sec < ya.sec)
                                return (-1);
                            // When hour_h, hour and sec are all equal, this returns 0.
                            if (xa.sec == ya.sec)
                                return (0);
                            else
                                return (1);
                        }
                        else
                            return (1);
                    }
                    else
                        return (1);
                // Any Key outside the enum returns 1 for every pair, including an entry compared
                // with itself, so the result no longer depends on the data.
                default:
                    return (1);
            }
        }
    }

    /// <summary>
    /// Flat image of one Cascade SMART block. Its arrays are references, so assigning the struct to
    /// another variable copies only the references. Both copies then share ThresholdVal, the
    /// counter arrays and stSeekErrLog until one of them calls Reset and gets new arrays.
    /// </summary>
    public struct CascadeSMARTRawData	// for both CascadeRB and CascadeLP
    {
        /// <summary>
        /// Null in a default struct until Reset assigns the fixed literal.
        /// </summary>
        public string Signature;
        public UInt16 InternalFlag;
        /// <summary>
        /// Length equals the AttrCnt passed to Reset. For example, 30 allows indices 0 to 29, and 0
        /// gives an empty array rather than null.
        /// </summary>
        public byte[] ThresholdVal;
        public UInt64 PowerCycle;
        public UInt64 StaStpCnt;
        public byte WorstReassign;
        public byte WorstThroughput;
        public byte WorstSeekTime;
        /// <summary>
        /// One of several UInt16[] fields that Reset allocates with exactly three elements, so any
        /// indexed access must stay within 0 to 2.
        /// </summary>
        public UInt16[] RawSpinTotalTime;
        public UInt16 SpinTimeCnt;
        public UInt16 LastRawSpinTime;
        public byte WorstSpinTime;
        public UInt16 SpinTimeRef;
        /// <summary>
        /// Also three elements after Reset, like RawSpinTotalTime.
        /// </summary>
        public UInt16[] RawSpintTotalRetry;
        public UInt16 SpinRetryCnt;
        public UInt16 LastRawSpinRetry;
        public byte WorstSpinRetry;
        /// <summary>
        /// ReadErrors, SeekErrors, GsenseErrors, TotalLoadRetry, TotalLoadInTime and CRCErrors all
        /// get three elements from Reset.
        /// </summary>
        public UInt16[] ReadErrors;
        public UInt64 ReadBlocks;
        public byte WorstRdErr;
        public UInt16[] SeekErrors;
        public UInt64 SeekCnt;
        public byte WorstSeekError;
        public UInt64 PowerOnHour;
        public UInt16 RemainSec;
        public UInt16[] GsenseErrors;
        public UInt64 WriteBlocks;
        public byte WorstGsErr;
        public byte WorstDiskShift;
        public UInt64 LoadedHour;
        public UInt16 RemainldSec;
        public UInt64 LoadCnt;
        public UInt16 PowerOffRetracts;
        public UInt16 TorqAmpCnt;
        public UInt16 EmunLoadCnt;
        public UInt16 PushOuterCnt;
        public UInt16[] TotalLoadRetry;
        public UInt16 LoadRetryCnt;
        public UInt16 LastLoadRetry;
        public byte WorstLoadRetry;
        public UInt16[] TotalLoadInTime;
        public UInt16 LastLoadInTime;
        public byte WorstLoadInTime;
        public UInt64 SpinRetryCTall;
        public UInt64 TotalCRCErrors;
        public byte WorstCRCErrors;
        public UInt16[] CRCErrors;
        public UInt16 UdmaBlocks;
        public byte WorstPendSct;
        public UInt64 ScanUncCnt;
        public byte WorstScanUnc;
        public byte WorstReaEvt;
        public byte WorstHeadAmp;
        public byte WorsTemp;
        public UInt16 HighestTemp;
        public UInt16 LowestTemp;
        public UInt64 SpnHour;
        public UInt16 RemainSpSec;
        /// <summary>
        /// Reset allocates eight elements here, whereas the Moraga struct sizes the same field by
        /// head count.
        /// </summary>
        public UInt16[] SmallUnlockCnt;
        /// <summary>
        /// Set to 0 by Reset. Nothing in this struct ties it to the length of stSeekErrLog.
        /// </summary>
        public UInt16 SeekErrLogPtr;
        /// <summary>
        /// Length comes from the SeekErrLogCnt argument of Reset. Each element starts as the
        /// default value of CascadeSeekErrInf.
        /// </summary>
        public CascadeSeekErrInf[] stSeekErrLog;
        public UInt16 AutoSaveInterval;
        public UInt16 ReCalibrateInterval;
        public UInt64 OdcMainTimer;
        public UInt64 ScanTimer;
        public UInt16 OdcStatus;
        public UInt16 OdcRunTime;
        public UInt16 OdcShortSeek;
        public UInt16 OdcMediumSeek;
        public UInt16 OdcFullSeek;
        public UInt16 OdcTimeForScan;
        public UInt16 stTimeForShort;
        public UInt16 stTimeForExt;

        /// <summary>
        /// Returns the struct to its initial state in place. Scalars go to 0, Signature gets the
        /// fixed literal, and each array is replaced by a new zero-filled one, so an array obtained
        /// before the call keeps its old contents. Because the method mutates the struct, calling
        /// it on a copy, such as one returned by a property getter or held in a readonly field,
        /// leaves the original unchanged.
        /// </summary>
        public void Reset(UInt16 AttrCnt, UInt16 SeekErrLogCnt)
        {
            this.Signature = "SMRT0000";
            this.InternalFlag = 0;
            // A new array is allocated rather than the old one cleared, so a previous holder of
            // ThresholdVal is not affected.
            this.ThresholdVal = new byte[AttrCnt];
            this.PowerCycle = 0;
            this.StaStpCnt = 0;
            this.WorstReassign = 0;
            this.WorstThroughput = 0;
            this.WorstSeekTime = 0;
            this.RawSpinTotalTime = new UInt16[3];
            this.SpinTimeCnt = 0;
            this.LastRawSpinTime = 0;
            this.WorstSpinTime = 0;
            this.SpinTimeRef = 0;
            this.RawSpintTotalRetry = new UInt16[3];
            this.SpinRetryCnt = 0;
            this.LastRawSpinRetry = 0;
            this.WorstSpinRetry = 0;
            this.ReadErrors = new UInt16[3];
            this.ReadBlocks = 0;
            this.WorstRdErr = 0;
            this.SeekErrors = new UInt16[3];
            this.SeekCnt = 0;
            this.WorstSeekError = 0;
            this.PowerOnHour = 0;
            this.RemainSec = 0;
            this.GsenseErrors = new UInt16[3];
            this.WriteBlocks = 0;
            this.WorstGsErr = 0;
            this.WorstDiskShift = 0;
            this.LoadedHour = 0;
            this.RemainldSec = 0;
            this.LoadCnt = 0;
            this.PowerOffRetracts = 0;
            this.TorqAmpCnt = 0;
            this.EmunLoadCnt = 0;
            this.PushOuterCnt = 0;
            this.TotalLoadRetry = new UInt16[3];
            this.LoadRetryCnt = 0;
            this.LastLoadRetry = 0;
            this.WorstLoadRetry = 0;
            this.TotalLoadInTime = new UInt16[3];
            this.LastLoadInTime = 0;
            this.WorstLoadInTime = 0;
            this.SpinRetryCTall = 0;
            this.TotalCRCErrors = 0;
            this.WorstCRCErrors = 0;
            this.CRCErrors = new UInt16[3];
            this.UdmaBlocks = 0;
            this.WorstPendSct = 0;
            this.ScanUncCnt = 0;
            this.WorstScanUnc = 0;
            this.WorstReaEvt = 0;
            this.WorstHeadAmp = 0;
            this.WorsTemp = 0;
            this.HighestTemp = 0;
            this.LowestTemp = 0;
            this.SpnHour = 0;
            this.RemainSpSec = 0;
            // Eight elements, a fixed count independent of the arguments.
            this.SmallUnlockCnt = new UInt16[8];
            this.SeekErrLogPtr = 0;
            // SeekErrLogCnt of 0 yields an empty log. Any other count yields that many default
            // entries.
            this.stSeekErrLog = new CascadeSeekErrInf[SeekErrLogCnt];
            this.AutoSaveInterval = 0;
            this.ReCalibrateInterval = 0;
            this.OdcMainTimer = 0;
            this.ScanTimer = 0;
            this.OdcStatus = 0;
            this.OdcRunTime = 0;
            this.OdcShortSeek = 0;
            this.OdcMediumSeek = 0;
            this.OdcFullSeek = 0;
            this.OdcTimeForScan = 0;
            this.stTimeForShort = 0;
            this.stTimeForExt = 0;
        }
    }

	//define CascadeLp SMART data structure    //width=0x1C0 (meaning the data length of each block)
	// copy from CascadeSMARTRawData to avoid type casting warning message
    public struct CascadeLpSMARTRawData		// for CascadeLP
    {
        /// <summary>
        /// Field list matches CascadeSMARTRawData name for name and type for type, apart from the
        /// seek-log element type. Keeping the two layouts in step means editing both.
        /// </summary>
        public string Signature;
        public UInt16 InternalFlag;
        /// <summary>
        /// Sized by AttrCnt in Reset and null before it, as in the Cascade struct.
        /// </summary>
        public byte[] ThresholdVal;
        public UInt64 PowerCycle;
        public UInt64 StaStpCnt;
        public byte WorstReassign;
        public byte WorstThroughput;
        public byte WorstSeekTime;
        /// <summary>
        /// Like its Cascade counterpart, this and the other UInt16[] counters get three elements
        /// from Reset.
        /// </summary>
        public UInt16[] RawSpinTotalTime;
        public UInt16 SpinTimeCnt;
        public UInt16 LastRawSpinTime;
        public byte WorstSpinTime;
        public UInt16 SpinTimeRef;
        public UInt16[] RawSpintTotalRetry;
        public UInt16 SpinRetryCnt;
        public UInt16 LastRawSpinRetry;
        public byte WorstSpinRetry;
        public UInt16[] ReadErrors;
        public UInt64 ReadBlocks;
        public byte WorstRdErr;
        public UInt16[] SeekErrors;
        public UInt64 SeekCnt;
        public byte WorstSeekError;
        public UInt64 PowerOnHour;
        public UInt16 RemainSec;
        public UInt16[] GsenseErrors;
        public UInt64 WriteBlocks;
        public byte WorstGsErr;
        public byte WorstDiskShift;
        public UInt64 LoadedHour;
        public UInt16 RemainldSec;
        public UInt64 LoadCnt;
        public UInt16 PowerOffRetracts;
        public UInt16 TorqAmpCnt;
        public UInt16 EmunLoadCnt;
        public UInt16 PushOuterCnt;
        public UInt16[] TotalLoadRetry;
        public UInt16 LoadRetryCnt;
        public UInt16 LastLoadRetry;
        public byte WorstLoadRetry;
        public UInt16[] TotalLoadInTime;
        public UInt16 LastLoadInTime;
        public byte WorstLoadInTime;
        public UInt64 SpinRetryCTall;
        public UInt64 TotalCRCErrors;
        public byte WorstCRCErrors;
        public UInt16[] CRCErrors;
        public UInt16 UdmaBlocks;
        public byte WorstPendSct;
        public UInt64 ScanUncCnt;
        public byte WorstScanUnc;
        public byte WorstReaEvt;
        public byte WorstHeadAmp;
        public byte WorsTemp;
        public UInt16 HighestTemp;
        public UInt16 LowestTemp;
        public UInt64 SpnHour;
        public UInt16 RemainSpSec;
        /// <summary>
        /// Eight elements after Reset.
        /// </summary>
        public UInt16[] SmallUnlockCnt;
        public UInt16 SeekErrLogPtr;
        /// <summary>
        /// The only field whose type differs from CascadeSMARTRawData: its elements are
        /// CascadeLpSeekErrInf.
        /// </summary>
        public CascadeLpSeekErrInf[] stSeekErrLog;
        public UInt16 AutoSaveInterval;
        public UInt16 ReCalibrateInterval;
        public UInt64 OdcMainTimer;
        public UInt64 ScanTimer;
        public UInt16 OdcStatus;
        public UInt16 OdcRunTime;
        public UInt16 OdcShortSeek;
        public UInt16 OdcMediumSeek;
        public UInt16 OdcFullSeek;
        public UInt16 OdcTimeForScan;
        public UInt16 stTimeForShort;
        public UInt16 stTimeForExt;

        /// <summary>
        /// Follows the same steps, in the same order, as CascadeSMARTRawData.Reset, so the two
        /// resets leave matching field values. Only the seek log is filled with default
        /// CascadeLpSeekErrInf entries. Calling it through a copy changes only that copy.
        /// </summary>
        public void Reset(UInt16 AttrCnt, UInt16 SeekErrLogCnt)
        {
            this.Signature = "SMRT0000";
            this.InternalFlag = 0;
            // Empty, not null, when AttrCnt is 0.
            this.ThresholdVal = new byte[AttrCnt];
            this.PowerCycle = 0;
            this.StaStpCnt = 0;
            this.WorstReassign = 0;
            this.WorstThroughput = 0;
            this.WorstSeekTime = 0;
            this.RawSpinTotalTime = new UInt16[3];
            this.SpinTimeCnt = 0;
            this.LastRawSpinTime = 0;
            this.WorstSpinTime = 0;
            this.SpinTimeRef = 0;
            this.RawSpintTotalRetry = new UInt16[3];
            this.SpinRetryCnt = 0;
            this.LastRawSpinRetry = 0;
            this.WorstSpinRetry = 0;
            this.ReadErrors = new UInt16[3];
            this.ReadBlocks = 0;
            this.WorstRdErr = 0;
            this.SeekErrors = new UInt16[3];
            this.SeekCnt = 0;
            this.WorstSeekError = 0;
            this.PowerOnHour = 0;
            this.RemainSec = 0;
            this.GsenseErrors = new UInt16[3];
            this.WriteBlocks = 0;
            this.WorstGsErr = 0;
            this.WorstDiskShift = 0;
            this.LoadedHour = 0;
            this.RemainldSec = 0;
            this.LoadCnt = 0;
            this.PowerOffRetracts = 0;
            this.TorqAmpCnt = 0;
            this.EmunLoadCnt = 0;
            this.PushOuterCnt = 0;
            this.TotalLoadRetry = new UInt16[3];
            this.LoadRetryCnt = 0;
            this.LastLoadRetry = 0;
            this.WorstLoadRetry = 0;
            this.TotalLoadInTime = new UInt16[3];
            this.LastLoadInTime = 0;
            this.WorstLoadInTime = 0;
            this.SpinRetryCTall = 0;
            this.TotalCRCErrors = 0;
            this.WorstCRCErrors = 0;
            this.CRCErrors = new UInt16[3];
            this.UdmaBlocks = 0;
            this.WorstPendSct = 0;
            this.ScanUncCnt = 0;
            this.WorstScanUnc = 0;
            this.WorstReaEvt = 0;
            this.WorstHeadAmp = 0;
            this.WorsTemp = 0;
            this.HighestTemp = 0;
            this.LowestTemp = 0;
            this.SpnHour = 0;
            this.RemainSpSec = 0;
            this.SmallUnlockCnt = new UInt16[8];
            this.SeekErrLogPtr = 0;
            // The log length comes from SeekErrLogCnt, and SeekErrLogPtr has just been set to 0.
            this.stSeekErrLog = new CascadeLpSeekErrInf[SeekErrLogCnt];
            this.AutoSaveInterval = 0;
            this.ReCalibrateInterval = 0;
            this.OdcMainTimer = 0;
            this.ScanTimer = 0;
            this.OdcStatus = 0;
            this.OdcRunTime = 0;
            this.OdcShortSeek = 0;
            this.OdcMediumSeek = 0;
            this.OdcFullSeek = 0;
            this.OdcTimeForScan = 0;
            this.stTimeForShort = 0;
            this.stTimeForExt = 0;
        }
    }    
    //length = 0x1C0 (meaning the data length of each block)

	// Copy from CascadeSMARTRawData, but increase parameters deu to various head amount
	public struct MoragaSMARTRawData
	{
		/// <summary>
		/// Extends the Cascade field list. The per-head arrays are sized by MaxHeadsCnt at Reset
		/// instead of a fixed eight, and many further counters follow the seek log. As with the
		/// other structs, copying the value shares every array between the copies.
		/// </summary>
		public string Signature;                                   			// bytes (0x0000 - 0x0007 //offset - length)
        public UInt16 InternalFlag;                               		    // bytes (0x0008 - 0x0009)
        /// <summary>
        /// Length equals the AttrCnt passed to Reset.
        /// </summary>
        public byte[] ThresholdVal;                                 		// bytes (0x0300 - 0x0359)
        public UInt64 PowerCycle;                                              	// bytes (0x0360 - 0x0367)
        public UInt64 StaStpCnt;                                       				// bytes (0x0368 - 0x036F)
        public byte WorstReassign;                                          	// byte (0x037D)
        public byte WorstThroughput;
        public byte WorstSeekTime;                                      		// byte (0x0385)
        /// <summary>
        /// Three elements after Reset, as are the other three-entry UInt16[] counters up to
        /// CRCErrors.
        /// </summary>
        public UInt16[] RawSpinTotalTime;                                    // 6 bytes (0x0388 - 0x038D)
        public UInt16 SpinTimeCnt;                                     			 // byte (0x038E)
        public UInt16 LastRawSpinTime;                                       // 2 bytes (0x0390 - 0x0391)
        public byte WorstSpinTime;                                         // byte (0x0393)
        public UInt16 SpinTimeRef;                                         // 2 bytes (0x0396- 0x0397)
        public UInt16[] RawSpintTotalRetry;                                  //6 bytes (0x0398 - 0x039D)
        public UInt16 SpinRetryCnt;                                    // byte (0x039E)
        public UInt16 LastRawSpinRetry;                                      // 2 bytes (0x03A0 - 0x03A1)
        public byte WorstSpinRetry;                                        //	byte (0x03A3)
        public UInt16[] ReadErrors;                                          // 3 bytes (0x03A4-0x03A5??, 0x03AD, 0x03B4, 0x03B5, 0x03BC, 0X03BD),,
		public UInt64 ReadBlocks;                                            // 4 bytes (0x03A6 - 0x03A9)
        public byte WorstRdErr;                                         // byte (0x03AB)
        public UInt16[] SeekErrors;                                          // 3 bytes (0x03AC, 0x03B4, 0x03B5, 0x03BC, 0X03BD),,
		public UInt64 SeekCnt;                                               // 4 bytes (0x03AE - 0x03B1)
        public byte WorstSeekError;                                         // byte (0x03B3)
        public UInt64 PowerOnHour;                                              // 4 bytes (0x03B6 - 0x03B9)
        public UInt16 RemainSec;                                          // byte (0x03BB)
        public UInt16[] GsenseErrors;                                     // 3 bytes (0x03C4-0x03C5,0x03BC -0x03C1, 0X03C3)
		public UInt64 WriteBlocks;                                       // 4 bytes (0x03BE - 0x03C1)
        public byte WorstGsErr;                                     // byte (0x03C3)
        public byte WorstDiskShift;                                  // byte (0x03BD)
        public UInt64 LoadedHour;                                  // 4 bytes (0x03C6 - 0x03C9)
        public UInt16 RemainldSec;                               // byte (0x03CB)
        public UInt64 LoadCnt;                                   // 4 bytes (0x03CE - 0x03D1)
        public UInt16 PowerOffRetracts;                   // byte (0x03D3)
        public UInt16 TorqAmpCnt;                  // byte (0x03D5)
        public UInt16 EmunLoadCnt;                   // byte (0x03D7)
        public UInt16 PushOuterCnt;                   // byte (0x03D9)
        public UInt16[] TotalLoadRetry;                      //6 bytes (0x03DA - 0x03DF)
        public UInt16 LoadRetryCnt;                  // byte (0x03E2)
        public UInt16 LastLoadRetry;                      // 2 bytes (0x03E4-0x3E5)
        public byte WorstLoadRetry;                     // byte (0x3E7)
        public UInt16[] TotalLoadInTime;                    // 	6 bytes (0x03E8-0x03ED)
        public UInt16 LastLoadInTime;                       // 2 bytes (0x03EE-0x3EF)
        public byte WorstLoadInTime;            // byte (0x3F1)
        public UInt64 SpinRetryCTall;                 // 4 bytes (0x03F2-0x3F5)
        public UInt64 TotalCRCErrors;              // 4 bytes (0x03F6-0x3F9)
        public byte WorstCRCErrors;          // byte (0x03FB)
        public UInt16[] CRCErrors;                  // 3 bytes (0x03FC, 0x0404, 0x0405, 0x040C, 0x040D)
        public UInt16 UdmaBlocks;             // 2 bytes (0x03FE-0x3FF)
        public byte WorstPendSct;         // byte (0x0413)
        public UInt64 ScanUncCnt;         // 4 bytes (0x0414-0x0417)
        public byte WorstScanUnc;     // byte (0x0419)
        public byte WorstReaEvt;      // byte (0x041B)
        public byte WorstHeadAmp;     // byte (0x041D)
        public byte WorsTemp;         // byte (0x041F)
        public UInt16 HighestTemp;          // 2 bytes (0x0420-0x0421)
        public UInt16 LowestTemp;           // 2 bytes (0x0422-0x0423)
        public UInt64 SpnHour;         // 4 bytes (0x0424-0x0427)
        public UInt16 RemainSpSec;          // 2 bytes (0x0428-0x0429)
        /// <summary>
        /// Reset gives it MaxHeadsCnt elements, so a head count of 0 yields an empty array.
        /// </summary>
        public UInt16[] SmallUnlockCnt;          // 2 * #heads
        public UInt16 SeekErrLogPtr;      // 2 bytes (0x04E8-0x04E49)
        public byte SeekErrLogStatus;         // byte (0x04EA)
        /// <summary>
        /// The same element type that SeekErrLogComparer casts to, so this array can be passed to
        /// Array.Sort with that comparer. Its length is the SeekErrLogCnt given to Reset.
        /// </summary>
        public MoragaSeekErrInf[] stSeekErrLog;    // *tmSeekErrLog   15*16=240 bytes (0x0500-0x05EF == 0)
        public byte PushOuterLogPointer;        // byte (0x05F0)
        public byte PushOuterLogStatus;     // byte (0x05F1)
        /// <summary>
        /// Reset sizes this list with SeekErrLogCnt as well, so both logs have equal length
        /// immediately after Reset.
        /// </summary>
        public PushOuterLog[] PushOuterLogList;     // [15] //15*16=240 bytes (0x0500-0x05EF == 0)
        public UInt16 CRC_PhyEventCounter;           // 2 bytes (0x05F2-05F3)
        public UInt16 NonCRC_PhyEventCounter;            // 2 bytes (0x5F4-05F5)
        /// <summary>
        /// Three elements after Reset.
        /// </summary>
        public UInt16[] ECCOTFcount;                 // 3 bytes (0x5F6-0602-2)
        public UInt32 OTFCntBlock;              // 4 bytes (0x5FC-0x5FF)
        public byte WorstECCOTFCnt;        // byte (0x602)
        public UInt32 TotalOTFChkSizeinLife;        // 4 bytes (0x603-0x606)
        public UInt32 TotalOTFCntinLife;         // 4 bytes (0x607-0x60A)
        /// <summary>
        /// Reset assigns a new HPUniqueAttributes here and a new AttributeTherhold2 on the next
        /// line, replacing whatever instances were held before.
        /// </summary>
        public HPUniqueAttributes HPAttr;         // 0x60B-0x63f
        public AttributeTherhold2 AttrTher2;        // 0x640-0x6DF
        public UInt16 AutoSaveInterval;         // 2 bytes (0x06E0-0x6E1)
        public UInt16 ReCalibrateInterval;        // 2 bytes (0x06E2-0x6E3)
        public UInt64 OdcMainTimer;        // 4 bytes (0x06E6-0x6E9)
        public UInt64 ScanTimer;        // 4 bytes (0x06F0-0x6F3)
        public UInt16 OdcStatus;        // 2 bytes (0x06F6-0x6F7)
        public UInt16 OdcRunTime;        // 2 bytes (0x06FE-0x6FF)
        public UInt16 OdcShortSeek;       // 2 bytes (0x0700-0x0701)
        public UInt16 OdcMediumSeek;        // 2 bytes (0x0702-0x0703)
        public UInt16 OdcFullSeek;        // 2 bytes (0x0706-0x0707)
        public UInt16 OdcTimeForScan;        // 2 bytes (0x0708-0x0709)
        public UInt16 stTimeForShort;        // 2 bytes (0x070A-0x070B)
        public UInt16 stTimeForExt;        // 2 bytes (0x07003-0x0711)
        /// <summary>
        /// Reset sets this to 0 along with the other scalars.
        /// </summary>
        public UInt16 SmartRevNum;        // 2 bytes (0x0722-0x0723)
        public UInt16 HeadAmpMesureTimes;         // 2 bytes (0x072E-0x072F)
        public UInt16 EccCorrectedErrCnt;         // 2 bytes (0x0736-0x0737)
        public UInt16 LastUnLoadTime;          // 2 bytes (0x073E-0x073F)
        public UInt16 STRDMScan;           // 2 bytes (0x0741)
        public UInt16 STVttScan;           // 2 bytes (0x0743)
        public UInt64 STVSTScan;         // 4 bytes (0x0744-0x0746)
        public UInt64 STCurPushCnt;      // 4 bytes (0x0752-0x0765)
        public UInt64 ReadSectCnt;          // 8 bytes (0x0766-0x076d)
        public UInt64 WriteSectCnt;       // 8 bytes (0x076e-0x0775)
        public UInt64 ReadCmdCnt;       // 8 bytes (0x077a-0x0781)
        public UInt64 WriteCmdCnt;      // 8 bytes (0x0782-0x0789)
        public byte OdcCapability;      // byte(0x078A)
        public byte rsvd1;              // byte (0x078B)
        public UInt16 TempLastTimePOH;      // 2 bytes (0x078C-0x078D)
        public UInt16 TempLastTimePOS;      // 2 bytes (0x078E-0x078F)
        /// <summary>
        /// Length comes from the TempListCnt argument of Reset, independent of the head count.
        /// </summary>
        public UInt16[] TempDisTribution;   // 10 * 2 = 20 bytes (0x0790-0x07A3)
        /// <summary>
        /// HeadFlipCnt and DeltaDACCnt both get MaxHeadsCnt elements from Reset, the same length as
        /// SmallUnlockCnt.
        /// </summary>
        public UInt16[] HeadFlipCnt; // (10 - 1) * 2 = 18 bytes (0x07A6-0x07B7)
        public UInt16[] DeltaDACCnt; // (10 - 1) * 2 = 18 bytes (0x07BA-0x07CB)
        /// <summary>
        /// Reset does not assign this array, so it is null in a default struct and otherwise keeps
        /// whatever array it held before Reset.
        /// </summary>
        public byte[] rsvd2;                                // 29 bytes (0x7CC - 0x07E8)
        public byte SelfTestSTFlagForTORRITIX;          //(0x7E9)
        public UInt16 GampAvgRecInterval;           // 2 bytes (0x07EC-0x07ED)
        public UInt16 GampCumulatedAvgSize;         // 2 bytes (0x07EE-0x07EF)
        /// <summary>
        /// Three elements after Reset.
        /// </summary>
        public UInt16[] GampCumulatedAvg;  // 2 bytes * 3 (0x07F0-0x07F5)
        public UInt16 GampAvgNewCumulation;  // 2 bytes (0x07F6-0x07F7)
        public UInt16 MaxAvgEver;       // 2 bytes (0x07F8-0x07F9)
        public UInt16 GampCreteriaExcCntEver;       // 2 bytes (0x07FA-0x07FB)
        /// <summary>
        /// Three bytes after Reset.
        /// </summary>
        public byte[] GampCreteriaExcCnt;   // 3 bytes (0x07FC-0x07FE)
        public UInt64 MaximumdeltaOfCylid;      // 4 bytes (0x07FF-0x0802)
        public UInt16 CumulatedcntOfLoadExceeds;        // 2 bytes (0x0803-0x0804)
        public UInt16 WriteAbortSSMHardCnt;     // 2 bytes (0x0805-0x0806)
        public UInt16 WriteAbortSSMSoftCnt;     // 2 bytes (0x0807-0x0808)
        public UInt16 WriteAbortSSMRunExcCnt;   // 2 bytes (0x0809-0x080A)
        public UInt16 WriteAbortSSMSSCECnt;     // 2 bytes (0x080B-0x080C)
        public UInt64 SpindleForceStopTimer;    // 4 bytes (0x080D-0x0810)
        public byte WorstRunCurent;     //(0x811)
        public UInt64 CntOfForcedSeek1; // 4 bytes (0x0812-0x0815)
        public UInt64 CntOfForcedSeek2; // 4 bytes (0x0816-0x0819)
        public UInt16 ErrorLogCntInSelfTest;        // 2 bytes (0x081A-0x081B)
        public UInt16 UnloadImmediateCnt;       // 2 bytes (0x081C-0x081D)
        public UInt16 EmergencyUnloadImmediateCnt;      // 2 bytes (0x081E-0x081F)
        public byte OntheFlyCorrectCnt; //(0x820)
        public byte UncorrectableErrorCnt;      //0x821
        public byte LBAErrorCnt;        //0x822
        public byte SysECCHostUnRecoveredCnt;       //(0x823)
        public byte SysDevErrFoundInRW_erhCnt;      //(0x824)
        public byte SysDevRecoveredLogCnt;      //(0x825)
        public byte SysDevUnRecoveredLogCnt;        //(0x826)
        public byte SysDevForceWrLogCnt;        //(0x827)
        public byte STCurSegToBeResumed;        //(0x828)
        public byte STNumToBeResumed;       //(0x829)
        public byte STStatusToBeResumed;        //(0x82A)
        public UInt32 ScanLBAToBeResumed;   // 4 bytes (0x0830-0x0833)
        public UInt32 MaxDeltaOfCyl;    // 4 bytes (0x0834-0x0837)
        public UInt16 LadingExceedsCriteria;        // 2 bytes (0x0838-0x0839)
        public UInt16 GSenseErrorCriteria;      // 2 bytes (0x083A-0x083B)
        public UInt64 GSenseErrorCntInLife;     //  4 bytes (0x083C-0x083F)
        public UInt16 LifeAvgTemperature;       //  4 bytes (0x0840-0x0841)
        public UInt32 NumOfTemperatureMeasured;     //  4 bytes (0x0842-0x0845)
        public UInt32 CumulatedValOfMeasuredTemperature;    // 2 bytes (0x0848-0x0849)
        public byte F_RomEccCorrectCnt;     //(0x84A)
        public UInt32 LocationOfLastCorrct;     // 4 bytes (0x0850-0x0853)
        public UInt16 DataOfLastCorrect;        // 2 bytes (0x0854-0x0855)
        /// <summary>
        /// Reset does not assign FFSWorkCount or WorstFFSStatus, so they keep their previous
        /// values, which are zero in a default struct.
        /// </summary>
        public UInt32 FFSWorkCount;     // 4 bytes (0x0864-0x0867)
        public byte WorstFFSStatus;     //(0x868)
        public UInt16 AddressOfRawData;     //2 bytes (0x086a-0x086B)
        public UInt16 RdRetAjustment;       //2 bytes (0x086C-0x086D)
        public UInt16 AddressOfRdRetAdjustment;     //2 bytes (0x086E-0x086F)
        public UInt16 SeekRetAdjustment;        //2 bytes (0x0870-0x0871)
        public UInt16 AddressOfSeekRetAdjustment;       //2 bytes (0x0872-0x0873)
        public UInt32 NonGarant_POH_HiPOSec;        // 4 bytes (0x87C-0x087F)
        public UInt32 NonGarant_POH_LoPOSec;        // 4 bytes (0x0880-0x0883)
        public UInt16 NonGarant_POH_NGTmp_RecHour;      // 2 bytes (0x0884-0x0885)
        public UInt16 NonGarant_POH_NGTmp_RecSec;       // 2 bytes (0x0886-0x0887)
        public UInt16 Tempareture_WrCmd_Last;       // 2 bytes (0x0888-0x0889)
        public UInt16 Tempareture_WrCmd_High;       // 2 bytes (0x088A-0x088B)
        public UInt16 Tempareture_WrCmd_Low;        // 2 bytes (0x088C-0x088D)
        public byte Tempareture_WrCmd_Wst;      //(0x88E)
        public UInt32 ReportError;      // 4 bytes (0x8A0-0x8A3)
        public UInt32 ProtocolError;        // 4 bytes (0x8A4-0x8A7)
        public UInt32 WritePreAMPErrorCnt;      // 4 bytes (0x8A8-0x8AB)
        public byte NonGarant_Temp_Thr_NGTemp_High;     //(0x8AC)
        public byte NonGarant_Temp_Thr_NGTemp_Low;      //(0x8AD)
        public byte NonGarant_Temp_Thr_VenderID;        //(0x8AE)
        /// <summary>
        /// Reset does not assign the members from here to NumofLastCorrect, so they keep their
        /// previous values; a freshly defaulted struct holds zeros.
        /// </summary>
        public byte SpindleRunCur;      //(0xB00)
        public byte SSMErrCnt;      //(0xB01)
        public byte GMRHeadAmp;     //(0xB02)
        public byte Tempareture_WrCmd_Attr;     //(0xB05)
        public UInt32 AccumulatedHoursAbove;        // 4 bytes (0xB20-0xB23)
        public UInt32 AccumulatedHoursBelow;        // 4 bytes (0xB24-0xB27)
        public UInt32 TemporaryRecordTime;      // 4 bytes (0xB34-0xB37)
        public UInt32 ReportError2;     // 4 bytes (0xB38-0xB3B)
        public byte NumofLastCorrect;       //(0xB74)	

        /// <summary>
        /// Rebuilds the struct in place from four sizes. AttrCnt sizes ThresholdVal, SeekErrLogCnt
        /// sizes both logs, MaxHeadsCnt sizes SmallUnlockCnt, HeadFlipCnt and DeltaDACCnt, and
        /// TempListCnt sizes TempDisTribution. The other arrays it allocates have three elements.
        /// Example: Reset(30, 15, 4, 10) leaves stSeekErrLog and PushOuterLogList with 15 entries
        /// each, the three per-head arrays with 4 and TempDisTribution with 10.
        /// </summary>
        public void Reset(UInt16 AttrCnt, UInt16 SeekErrLogCnt, UInt16 MaxHeadsCnt, UInt16 TempListCnt)
        {
            this.Signature = "SMRT0000";
            this.InternalFlag = 0;
            // New array each call, so an earlier reference to ThresholdVal keeps its old contents.
            this.ThresholdVal = new byte[AttrCnt];
            this.PowerCycle = 0;
            this.StaStpCnt = 0;
            this.WorstReassign = 0;
            this.WorstThroughput = 0;
            this.WorstSeekTime = 0;
            this.RawSpinTotalTime = new UInt16[3];
            this.SpinTimeCnt = 0;
            this.LastRawSpinTime = 0;
            this.WorstSpinTime = 0;
            this.SpinTimeRef = 0;
            this.RawSpintTotalRetry = new UInt16[3];
            this.SpinRetryCnt = 0;
            this.LastRawSpinRetry = 0;
            this.WorstSpinRetry = 0;
            this.ReadErrors = new UInt16[3];
            this.ReadBlocks = 0;
            this.WorstRdErr = 0;
            this.SeekErrors = new UInt16[3];
            this.SeekCnt = 0;
            this.WorstSeekError = 0;
            this.PowerOnHour = 0;
            this.RemainSec = 0;
            this.GsenseErrors = new UInt16[3];
            this.WriteBlocks = 0;
            this.WorstGsErr = 0;
            this.WorstDiskShift = 0;
            this.LoadedHour = 0;
            this.RemainldSec = 0;
            this.LoadCnt = 0;
            this.PowerOffRetracts = 0;
            this.TorqAmpCnt = 0;
            this.EmunLoadCnt = 0;
            this.PushOuterCnt = 0;
            this.TotalLoadRetry = new UInt16[3];
            this.LoadRetryCnt = 0;
            this.LastLoadRetry = 0;
            this.WorstLoadRetry = 0;
            this.TotalLoadInTime = new UInt16[3];
            this.LastLoadInTime = 0;
            this.WorstLoadInTime = 0;
            this.SpinRetryCTall = 0;
            this.TotalCRCErrors = 0;
            this.WorstCRCErrors = 0;
            this.CRCErrors = new UInt16[3];
            this.UdmaBlocks = 0;
            this.WorstPendSct = 0;
            this.ScanUncCnt = 0;
            this.WorstScanUnc = 0;
            this.WorstReaEvt = 0;
            this.WorstHeadAmp = 0;
            this.WorsTemp = 0;
            this.HighestTemp = 0;
            this.LowestTemp = 0;
            this.SpnHour = 0;
            this.RemainSpSec = 0;
            // Per-head sizing replaces the fixed eight used by the Cascade resets.
            this.SmallUnlockCnt = new UInt16[MaxHeadsCnt];

            this.SeekErrLogPtr = 0;
            this.SeekErrLogStatus = 0;
            // Entries start as the default value of MoragaSeekErrInf. A sort with
            // SeekErrLogComparer treats default entries as having all-zero hour_h, hour and sec,
            // so they sort before any entry with a later time.
            this.stSeekErrLog = new MoragaSeekErrInf[SeekErrLogCnt];
            this.PushOuterLogPointer = 0;
            this.PushOuterLogStatus = 0;
            // Shares SeekErrLogCnt with stSeekErrLog. A different length for this list would need
            // its own parameter.
            this.PushOuterLogList = new PushOuterLog[SeekErrLogCnt];
            this.CRC_PhyEventCounter = 0;
            this.NonCRC_PhyEventCounter = 0;
            this.ECCOTFcount = new UInt16[3];
            this.OTFCntBlock = 0;
            this.WorstECCOTFCnt = 0;
            this.TotalOTFChkSizeinLife = 0;
            this.TotalOTFCntinLife = 0;
            this.HPAttr = new HPUniqueAttributes();
            this.AttrTher2 = new AttributeTherhold2();
            this.AutoSaveInterval = 0;
            this.ReCalibrateInterval = 0;
            this.OdcMainTimer = 0;
            this.ScanTimer = 0;
            this.OdcStatus = 0;
            this.OdcRunTime = 0;
            this.OdcShortSeek = 0;
            this.OdcMediumSeek = 0;
            this.OdcFullSeek = 0;
            this.OdcTimeForScan = 0;
            this.stTimeForShort = 0;
            this.stTimeForExt = 0;
            this.SmartRevNum = 0;
            this.HeadAmpMesureTimes = 0;
            this.EccCorrectedErrCnt = 0;
            this.LastUnLoadTime = 0;
            this.STRDMScan = 0;
            this.STVttScan = 0;
            this.STVSTScan = 0;
            this.STCurPushCnt = 0;
            this.ReadSectCnt = 0;
            this.WriteSectCnt = 0;
            this.ReadCmdCnt = 0;
            this.WriteCmdCnt = 0;
            this.OdcCapability = 0;
            this.rsvd1 = 0;
            this.TempLastTimePOH = 0;
            this.TempLastTimePOS = 0;
            // TempListCnt of 0 gives an empty array.
            this.TempDisTribution = new UInt16[TempListCnt];
            this.HeadFlipCnt = new UInt16[MaxHeadsCnt];
            this.DeltaDACCnt = new UInt16[MaxHeadsCnt];
            this.SelfTestSTFlagForTORRITIX = 0;
            this.GampAvgRecInterval = 0;
            this.GampCumulatedAvgSize = 0;
            this.GampCumulatedAvg = new UInt16[3];
            this.GampAvgNewCumulation = 0;
            this.MaxAvgEver = 0;
            this.GampCreteriaExcCntEver = 0;
            // Byte array, unlike the UInt16 counters beside it, with three elements.
            this.GampCreteriaExcCnt = new byte[3];
            this.MaximumdeltaOfCylid = 0;
            this.CumulatedcntOfLoadExceeds = 0;
            this.WriteAbortSSMHardCnt = 0;
            this.WriteAbortSSMSoftCnt = 0;
            this.WriteAbortSSMRunExcCnt = 0;
            this.WriteAbortSSMSSCECnt = 0;
            this.SpindleForceStopTimer = 0;
            this.WorstRunCurent = 0;
            this.CntOfForcedSeek1 = 0;
            this.CntOfForcedSeek2 = 0;
            this.ErrorLogCntInSelfTest = 0;
            this.UnloadImmediateCnt = 0;
            this.EmergencyUnloadImmediateCnt = 0;
            this.OntheFlyCorrectCnt = 0;
            this.UncorrectableErrorCnt = 0;
            this.LBAErrorCnt = 0;
            this.SysECCHostUnRecoveredCnt = 0;
            this.SysDevErrFoundInRW_erhCnt = 0;
            this.SysDevRecoveredLogCnt = 0;
            this.SysDevUnRecoveredLogCnt = 0;
            this.SysDevForceWrLogCnt = 0;
            this.STCurSegToBeResumed = 0;
            this.STNumToBeResumed = 0;
            this.STStatusToBeResumed = 0;
            this.ScanLBAToBeResumed = 0;
            this.MaxDeltaOfCyl = 0;
            this.LadingExceedsCriteria = 0;
            this.GSenseErrorCriteria = 0;
            this.GSenseErrorCntInLife = 0;
            this.LifeAvgTemperature = 0;
            this.NumOfTemperatureMeasured = 0;
            this.CumulatedValOfMeasuredTemperature = 0;
            this.AddressOfRawData = 0;
            this.RdRetAjustment = 0;
            this.AddressOfRdRetAdjustment = 0;
            this.SeekRetAdjustment = 0;
            this.AddressOfSeekRetAdjustment = 0;
            this.NonGarant_POH_HiPOSec = 0;
            this.NonGarant_POH_LoPOSec = 0;
            this.NonGarant_POH_NGTmp_RecHour = 0;
            this.NonGarant_POH_NGTmp_RecSec = 0;
            this.Tempareture_WrCmd_Last = 0;
            this.Tempareture_WrCmd_High = 0;
            this.Tempareture_WrCmd_Low = 0;
            this.Tempareture_WrCmd_Wst = 0;
            this.ReportError = 0;
            this.ProtocolError = 0;
            this.WritePreAMPErrorCnt = 0;
            this.NonGarant_Temp_Thr_NGTemp_High = 0;
            this.NonGarant_Temp_Thr_NGTemp_Low = 0;
            this.NonGarant_Temp_Thr_VenderID = 0;
            this.F_RomEccCorrectCnt = 0;
            this.LocationOfLastCorrct = 0;
            // Last assignment in Reset. Members declared after this point are not touched by it.
            this.DataOfLastCorrect = 0;
        }
    }

    // Copy from CascadeSMARTRawData
    public struct Vancouver3SMARTRawData
    {
        /// <summary>
        /// Layout with its own field names and order, separate from the Cascade and Moraga structs.
        /// As with them, copying the value shares its arrays between the copies.
        /// </summary>
        public string header; //0x0000
        public UInt16 smartstatus;
        /// <summary>
        /// Reset always allocates 26 bytes here, whatever argument it receives.
        /// </summary>
        public byte[] AttrThresholdVal; //26
        public byte[] Reserved;//undefined
        public UInt64 PwcycleCnt;
        public UInt64 StstopCnt;
        public byte WstReasCnt;
        public byte WstThruput;
        public byte WstSeekTime;
        public UInt16[] RawSpinTotalTime;
        public UInt16 SpinUpCntinPart;
        public UInt16 LastRawSpinTime;
        public byte WstSpinTime;
        public UInt16 SpintTimeRef;
        public UInt16[] RawSpinTotalRetry;
        public UInt16 SpinRetryct;
        public UInt16 LastRawSpinRetry;
        public byte WstSpinRetry;
        public UInt16[] RdErrCnt;
        public UInt64 RdBlocks;
        public byte WstRdErr;
        public UInt16[] SeekErrCnt;
        public UInt64 SeekErrBlocks;
        public byte WstSeekErr;
        public UInt16[] CRCErrCnt;
        public UInt64 CRCErrBlocks;
        public byte WstCRCErr;
        public UInt64 TotalCRCErr;
        public byte UDMAFlag;//0x0144
        /// <summary>
        /// PorHrs1 and PorHrs2 form a UInt64 and UInt16 pair, as do Loadedhours1 and Loadedhours2.
        /// Reset clears both halves of each pair.
        /// </summary>
        public UInt64 PorHrs1;
        public UInt16 PorHrs2;
        public byte WstPendSct;
        public UInt64 ScanUncCnt;
        public byte WstScanUnc;//0x0152
        public byte WstHdAmp;
        public byte WstTemp;
        public UInt16 ODCStatus;
        public byte ODCReaEvt;
        public UInt16 ODCRunTime;
        public UInt16 ODCShortSeek;
        public UInt16 ODCTimeforScan;
        public UInt16 ODCTimeforSeg;
        public UInt16 STTimeForShort;
        public UInt16 STTimeForExt;
        /// <summary>
        /// Reset gives this two elements, unlike the three-element counters elsewhere in the
        /// struct.
        /// </summary>
        public UInt16[] PORECCstatus;
        public UInt64 PORECCPwCycleCnt;
        public UInt16 PORECCCnt;
        public UInt64 Loadedhours1;
        public UInt16 Loadedhours2;
        public UInt64 LoadUnloadCnt;
        public UInt16 PwOffRet;
        public UInt16 EmuLoadCnt;
        public UInt16 PushouterCnt;
        public UInt16[] TotalLoadRetry;
        public UInt16 LoadRetryct;
        public UInt16 LastLoadRetry;
        public byte WstLoadRetry;
        public UInt16[] TotalLoadInTime;
        public UInt16 LastLoadInTime;
        public byte WstLoadInTime;
        public UInt16 LowestTemp;
        public UInt16 HighestTemp;
        /// <summary>
        /// Clears the struct in place, with every array length fixed inside the method.
        /// AttrThresholdVal gets 26 bytes, Reserved gets 4 bytes, PORECCstatus gets 2 entries and
        /// each other UInt16 array gets 3. Calling it on a copy leaves the original unchanged.
        /// </summary>
        public void Reset(UInt16 AttrCnt)
        {
    
            this.header = "";
            this.smartstatus = 0;		//0x0008-0x000F
            this.AttrThresholdVal = new byte[26];	//0x0300-0x0359
            // Four bytes, allocated fresh on each call.
            this.Reserved = new byte[4];	//0x035A-0x03FF

            this.PwcycleCnt = 0;	//0x0400 - 0x0407
            this.StstopCnt = 0;	//0x0408 - 0x040F
            this.WstReasCnt = 0;
            this.WstThruput = 0;
            this.WstSeekTime = 0;
            // This and the remaining UInt16[] counters, apart from PORECCstatus, get three
            // elements.
            this.RawSpinTotalTime = new UInt16[3];
            this.SpinUpCntinPart = 0;
            this.LastRawSpinTime = 0;
            this.WstSpinTime = 0;
            this.SpintTimeRef = 0;
            this.RawSpinTotalRetry = new UInt16[3];

            this.SpinRetryct = 0;
            this.LastRawSpinRetry = 0;
            this.WstSpinRetry = 0;
            this.RdErrCnt = new UInt16[3];
            this.RdBlocks = 0;
            this.WstRdErr = 0;
            this.SeekErrCnt = new UInt16[3];
            this.SeekErrBlocks = 0;
            this.WstSeekErr = 0;
            this.CRCErrCnt = new UInt16[3];
            this.CRCErrBlocks = 0;
            this.WstCRCErr = 0;
            this.TotalCRCErr = 0;
            this.UDMAFlag = 0;
            this.PorHrs1 = 0;
            this.PorHrs2 = 0;
            this.WstPendSct = 0;
            this.ScanUncCnt = 0;
            this.WstScanUnc = 0;
            this.WstHdAmp = 0;
            this.WstTemp = 0;
            this.ODCStatus = 0;
            this.ODCReaEvt = 0;
            this.ODCRunTime = 0;
            this.ODCShortSeek = 0;
            this.ODCTimeforScan = 0;
            this.ODCTimeforSeg = 0;
            this.STTimeForShort = 0;
            this.STTimeForExt = 0;
            // Two elements, set apart from the three-element arrays around it.
            this.PORECCstatus = new UInt16[2];
            this.PORECCPwCycleCnt = 0;
            this.PORECCCnt = 0;
            this.Loadedhours1 = 0;
            this.Loadedhours2 = 0;
            this.LoadUnloadCnt = 0;
            this.PwOffRet = 0;
            this.EmuLoadCnt = 0;
            this.PushouterCnt = 0;
            this.TotalLoadRetry = new UInt16[3];
            this.LoadRetryct = 0;
            this.LastLoadRetry = 0;
            this.WstLoadRetry = 0;
            // Last array allocated. Its three elements start at zero like the others.
            this.TotalLoadInTime = new UInt16[3];
            this.LastLoadInTime = 0;
            this.WstLoadInTime = 0;
            this.LowestTemp = 0;
            this.HighestTemp = 0;
        }
    }
}
