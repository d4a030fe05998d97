using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Management;

namespace NorteVex
{
    namespace SMARTPersistent
    {
        //
        //  Monica
        //
        public struct Monica_t
        {
            /// <summary>
            /// Value type, so default(Monica_t) or a fresh field of this type has every array null
            /// and signature null until Reset runs. Copying the struct copies only the array
            /// references, so two copies share the same arrays until one of them is Reset.
            /// </summary>
            public string signature; // signature; no end null
            public UInt16 status; // basic status
            /// <summary>
            /// Null until Reset. Reset gives it CounterThreshold elements, not a fixed eight.
            /// </summary>
            public Byte[] ThresholdVal; //[8]; //Attribute Threhold values for each S.M.A.R.T. attributes id
            public UInt64 PowerCycle; //power cycle counter increased each time power on
            public UInt64 CSS; //Cold Start Spin-Up Count
            public Byte WorstReassign; // the worst value of reassigned sectors
            public Byte WorstThroughput; // the worst value of T/P performance
            public Byte WorstSeekTime; // the worst value of seek time
            /// <summary>
            /// Reset sizes this and the other three-slot counters to CounterDefault, so a caller
            /// passing fewer than three makes indexes [1] and [2] throw.
            /// </summary>
            public UInt16[] RawSpinTotalTime; //[3]; //total spin time in "ms"
            public UInt16 SpinTimeCnt; // spin time counter
            public UInt16 LastRawSpinTime; // time of last spin time
            public Byte WorstSpinTime; // the worst value of spin time
            public UInt16 SpinTimeRef; // spin time ref. time
            /// <summary>
            /// The slot meanings in the trailing comment hold only when Reset was given a
            /// CounterDefault of at least three.
            /// </summary>
            public UInt16[] RawSpintTotalRetry; //[3]; // Total spin retry cnt.[0]:CUR [1]:Long [2]: Short
            public UInt16 SpinRetryCnt; //counter
            public UInt16 LastRawSpinRetry; //[2][3]; //the count of spin retry
            public Byte WorstSpinRetry; //worst value o spin retry
            public UInt16[] ReadErrors; //[3]; //the cumulative count of blocks with unrecoverable error[0]: reset at each buid[1]: reset at each drive off [2]: total
            public UInt64 ReadBlocks; // number of blocks read
            public Byte WorstRdErr; // the worst value of read error rate
            public UInt16[] SeekErrors; //[3]; // the cumulative count of seek errors [0]: reset at each buid[1]: reset at each drive off [2]: total
            public UInt64 SeekCnt; // total number of seek, including unsuccessful ones
            public Byte WorstSeekError; // the worst value of seek error rate
            public UInt64 PowerOnHour; // number of hours while power applied to the device
            public UInt16 RemainSec; // remainder seconds of the hour indicated above
            public UInt16[] GsenseErrors; //[3]; //the cumulative count of blocks with more than two G-sense errors[0]: reset at each buid[1]: reset at each drive off [2]: total
            public UInt64 WriteBlocks; // number of blocks written
            public Byte WorstGsErr; // the worst value of gsense error rate
            public Byte WorstDiskShift; // the worst value of ds error rate
            public UInt64 LoadedHour; // number of hours while arm is loaded
            public UInt16 RemainldSec; // remainder seconds of the hour indicated above
            public UInt64 LoadCnt; // number of load cycles
            public UInt16 PowerOffRetracts; // number of high g-force spin-down that have triggered head retracts
            public UInt16 TorqAmpCnt; //torque amplitude counter, number of torque amplitude saturation, positive and negative counted separately
            public UInt16 EmunLoadCnt; //Emergency unload count
            public UInt16 PushOuterCnt; //Prepare for the load(001) when the drive is in condition to pop off
            public UInt16[] TotalLoadRetry; //[3]; //Total load retry[0] : The total number of load retry[1] : reserved[2] : reserved
            public UInt16 LoadRetryCnt; //Counter
            public UInt16 LastLoadRetry; // number of retries for last load cycle
            public Byte WorstLoadRetry; // the worst value of load retry
            public UInt16[] TotalLoadInTime; //[3]; //Total Load-In Time[0] : Elapsed load time in ms[1] : reserved[2] : reserved
            public UInt16 LastLoadInTime; // Load (in) time of last load cycle
            public Byte WorstLoadInTime; // the worst value of load in time
            public UInt64 SpinRetryCTall; // total number of spin-up retries
            public UInt64 TotalCRCErrors; // total number of CRC errors when transferring data during all Ultra ATA operations.
            public Byte WorstCRCErrors; // the worst value of Ultra ATA interface CRC error rate
            public UInt16[] CRCErrors; //[3]; //CRC error rate [0]  : Last occured span U-DMAError Detail Count [1]  : [Last 2] Ultra DMA Error Detail Count  [2]   : [Last 3] Ultra DMA Error Detail Count
            public UInt16 UdmaBlocks; // Number of blocks with Ultra ATA interface CRC errors
            public Byte WorstPendSct; // the worst value of the current count of unstable sectors waiting for remapping
            public UInt64 ScanUncCnt; // cumulative count of off-line uncorrectable sectors
            public Byte WorstScanUnc; // the worst value of off-line uncorrectable sectors rate
            public Byte WorstReaEvt; // the worst value of real-time read/write error occurrence rate
            public Byte WorstHeadAmp; // the worst value of head amplitude data
            public Byte WorsTemp; // the worst value of temperature
            public UInt16 HighestTemp; //Highest Temperature ever experienced
            public UInt16 LowestTemp; //Lowest Temperature ever experienced
            public UInt64 SpnHour; // number of hours while arm is spun-up
            public UInt16 RemainSpSec; // remainder seconds of the hour indicated above
            /// <summary>
            /// Reset sizes this from its own parameter, CounterSmallunlock, not from
            /// CounterDefault.
            /// </summary>
            public UInt16[] SmallUnlockCnt; // counter of small unlocks
            public UInt16 SeekErrLogPtr;
            /// <summary>
            /// Reset sizes this from CounterSeekErrLog and leaves every entry at the default value
            /// of SeekErrLog.
            /// </summary>
            public SeekErrLog[] stSeekErrLog; //seek error log
            public UInt16 AutoSaveInterval; //Nonvolatile save interval
            public UInt16 ReCalibrateInterval; //Auto re-calibration interval
            //Off-line Data Collection:
            public UInt64 OdcMainTimer; //[1]   : Total time of off-line access in minute
            public UInt64 ScanTimer; //[2]   : Total time of scan off-line access in second
            public UInt16 OdcStatus;
            public UInt16 OdcRunTime; // [4]   : Run time of off-line access in minutes
            public UInt16 OdcShortSeek; //[5]   : off-line access short seek count
            public UInt16 OdcMediumSeek; // [6]   : off-line access medium seek count
            public UInt16 OdcFullSeek; //[7]   : off-line access full seek count
            public UInt16 OdcTimeForScan; //[8]   : Scan Off-line Execution Time
            public UInt16 stTimeForShort; //[9]   : self-test time for short
            public UInt16 stTimeForExt; // [10]  : self-test time for extended
            //[11] Reserved
            public UInt16 SmartRevNum; //          : SMART Revision Number
            public UInt16 HeadAmpMesureTimes; //[12]  : Head Amplitude Measurement Cycle Time
            public UInt16 EccCorrectedErrCnt; //[13]  : ECC Corrected Error Count
            public UInt16 LastUnLoadTime; // [14]  :the most latest parking in msec
            public UInt16 STRDMScan; //[15]  : Scan Error Rate Measured by RDM
            public UInt16 STVttScan; //[16]  : Scan time in msec
            public UInt64 STVSTScan; //[17]  : Vibration cumulative sample time while scanning
            public UInt64 STCurPushCnt; // [18]  : Load inhibit(Pop-up) count
            public UInt64 ReadSectCnt; // [19]  : number of sectors which host read since last reboot.
            public UInt64 WriteSectCnt; // [20]  : number of sectors which host wrote since last reboot.
            public UInt64 ReadCmdCnt; // [21]  : number of command which host read since last reboot.
            public UInt64 WriteCmdCnt; // [22]  : number of command which host wrote since last reboot.
            public Byte OdcCapability; //[23]  : off-line data collection capability
            public Byte rsvd1;
            public UInt16 TempLastTimePOH; // last POH for Temperature measurement (POH + Seconds/3600) at each temperature measurement cycle
            public UInt16 TempLastTimePOS; // last non-latched seconds sub-counter for Temperature measurement minutes in POH at each temperature measurement cycle
            /// <summary>
            /// This is int[] here but UInt16[] in HummingBird_t, so code that copies or prints the
            /// distribution must treat the two drive families separately.
            /// </summary>
            public int[] TempDisTribution;
            public UInt16[] HeadFlipCnt; //[2]; //Head Flip counter
            public UInt16 GampAvgRecInterval; //[3]   : Grown Media Pending interval (Hour)
            public UInt16 GampNumberOfUnit; //[4]   : The number of GP unit (GCA)
            //[5]-[15] Reserved
            public UInt16[] TotalGampOfTime; //[0+16*n]:Total Time of GAMP for unit n
            public UInt16 CounterOfRecGamp; //[1+16*n]:Counter of recent unit n
            public UInt16 MaxRecGampInLife; //[2+16*n]:Duration of maximum of recent unit n
            public UInt16 GampCriteriaExcCnt; // Counter of GAMP criteria exceeded (Life time)
            /// <summary>
            /// Reset sizes this from CounterDefault like the three-slot counters.
            /// </summary>
            public Byte[] GampCreteriaExcCntDuring; //Counter of GAMP criteria exceeded during recent period
            //[14+16*n] Reserved
            //[15+16*n] Reserved
            public UInt16 HardErrCnt; //[256]  : Counter of HardECC
            public UInt16 SoftErrCnt; //[257]  : Counter of Software Retrys
            public UInt16 CurrExcCnt; //[258]  : Counter of spindle current exceeded critical value
            //[259 - 265] Reserved
            public UInt64 MainTimer; //[266]  : Disk Operating Time
            public UInt16 WorstRunCur; //[267]  : Current value of Spindle current comparison
            public UInt16 RROcancelERP; //[274]  : arm full stroke power up cancel cnt
            //[275 - 416] Reserved

            public void Reset( Byte CounterThreshold, Byte CounterDefault, Byte CounterSeekErrLog, Byte CounterHeadFlip, Byte CounterTempDis,
                               Byte CounterSmallunlock )
            {
                // Reset leaves this as an empty string rather than null, so code can read its
                // Length without a null check.
                signature = ""; // signature; no end null
                status = 0; // basic status
                // The length comes from the caller. Readers must use ThresholdVal.Length rather
                // than a fixed count.
                ThresholdVal = new Byte[ CounterThreshold ]; //[8]; //Attribute Threhold values for each S.M.A.R.T. attributes id
                PowerCycle = 0; //power cycle counter increased each time power on
                CSS = 0; //Cold Start Spin-Up Count
                WorstReassign = 0; // the worst value of reassigned sectors
                WorstThroughput = 0; // the worst value of T/P performance
                WorstSeekTime = 0; // the worst value of seek time
                // Every array that Reset sizes from CounterDefault gets the same length, so one
                // parameter controls all of the [0]/[1]/[2] counters together.
                RawSpinTotalTime = new UInt16[ CounterDefault ]; //[3]; //total spin time in "ms"
                SpinTimeCnt = 0; // spin time counter
                LastRawSpinTime = 0; // time of last spin time
                WorstSpinTime = 0; // the worst value of spin time
                SpinTimeRef = 0; // spin time ref. time
                RawSpintTotalRetry = new UInt16[ CounterDefault ]; //[3]; // Total spin retry cnt.[0]:CUR [1]:Long [2]: Short
                SpinRetryCnt = 0; //counter
                LastRawSpinRetry = 0; //[2][3]; //the count of spin retry
                WorstSpinRetry = 0; //worst value o spin retry
                ReadErrors =
                    new UInt16
                        [ CounterDefault ]; //[3]; //the cumulative count of blocks with unrecoverable error[0]: reset at each buid[1]: reset at each drive off [2]: total
                ReadBlocks = 0; // number of blocks read
                WorstRdErr = 0; // the worst value of read error rate
                SeekErrors =
                    new UInt16
                        [ CounterDefault ]; //[3]; // the cumulative count of seek errors [0]: reset at each buid[1]: reset at each drive off [2]: total
                SeekCnt = 0; // total number of seek, including unsuccessful ones
                WorstSeekError = 0; // the worst value of seek error rate
                PowerOnHour = 0; // number of hours while power applied to the device
                RemainSec = 0; // remainder seconds of the hour indicated above
                GsenseErrors =
                    new UInt16
                        [ CounterDefault ]; //[3]; //the cumulative count of blocks with more than two G-sense errors[0]: reset at each buid[1]: reset at each drive off [2]: total
                WriteBlocks = 0; // number of blocks written
                WorstGsErr = 0; // the worst value of gsense error rate
                WorstDiskShift = 0; // the worst value of ds error rate
                LoadedHour = 0; // number of hours while arm is loaded
                RemainldSec = 0; // remainder seconds of the hour indicated above
                LoadCnt = 0; // number of load cycles
                PowerOffRetracts = 0; // number of high g-force spin-down that have triggered head retracts
                TorqAmpCnt = 0; //torque amplitude counter, number of torque amplitude saturation, positive and negative counted separately
                EmunLoadCnt = 0; //Emergency unload count
                PushOuterCnt = 0; //Prepare for the load(001) when the drive is in condition to pop off
                TotalLoadRetry = new UInt16[ CounterDefault ]; //[3]; //Total load retry[0] : The total number of load retry[1] : reserved[2] : reserved
                LoadRetryCnt = 0; //Counter
                LastLoadRetry = 0; // number of retries for last load cycle
                WorstLoadRetry = 0; // the worst value of load retry
                TotalLoadInTime = new UInt16[ CounterDefault ]; //[3]; //Total Load-In Time[0] : Elapsed load time in ms[1] : reserved[2] : reserved
                LastLoadInTime = 0; // Load (in) time of last load cycle
                WorstLoadInTime = 0; // the worst value of load in time
                SpinRetryCTall = 0; // total number of spin-up retries
                TotalCRCErrors = 0; // total number of CRC errors when transferring data during all Ultra ATA operations.
                WorstCRCErrors = 0; // the worst value of Ultra ATA interface CRC error rate
                CRCErrors = new UInt16[ CounterDefault ]; //[3]; //CRC error rate [0]  : Last occured span U-DMAError Detail Count [1]  : [Last 2] Ultra DMA Error Detail Count  [2]   : [Last 3] Ultra DMA Error Detail Count
                UdmaBlocks = 0; // Number of blocks with Ultra ATA interface CRC errors
                WorstPendSct = 0; // the worst value of the current count of unstable sectors waiting for remapping
                ScanUncCnt = 0; // cumulative count of off-line uncorrectable sectors
                WorstScanUnc = 0; // the worst value of off-line uncorrectable sectors rate
                WorstReaEvt = 0; // the worst value of real-time read/write error occurrence rate
                WorstHeadAmp = 0; // the worst value of head amplitude data
                WorsTemp = 0; // the worst value of temperature
                HighestTemp = 0; //Highest Temperature ever experienced
                LowestTemp = 0; //Lowest Temperature ever experienced
                SpnHour = 0; // number of hours while arm is spun-up
                RemainSpSec = 0; // remainder seconds of the hour indicated above
                // Sized independently of the three-slot counters. Its length can differ from
                // theirs.
                SmallUnlockCnt = new UInt16[ CounterSmallunlock ]; // counter of small unlocks
                // Reset sets this back to zero at the same time as it reallocates the log. With a
                // CounterSeekErrLog of zero the log is empty, so index zero is also out of range.
                SeekErrLogPtr = 0;
                // Every element starts at the default value of SeekErrLog. Nothing is filled in
                // here.
                stSeekErrLog = new SeekErrLog[ CounterSeekErrLog ]; //seek error log
                AutoSaveInterval = 0; //Nonvolatile save interval
                ReCalibrateInterval = 0; //Auto re-calibration interval
                OdcMainTimer = 0; //[1]   : Total time of off-line access in minute
                ScanTimer = 0; //[2]   : Total time of scan off-line access in second
                OdcStatus = 0;
                OdcRunTime = 0; // [4]   : Run time of off-line access in minutes
                OdcShortSeek = 0; //[5]   : off-line access short seek count
                OdcMediumSeek = 0; // [6]   : off-line access medium seek count
                OdcFullSeek = 0; //[7]   : off-line access full seek count
                OdcTimeForScan = 0; //[8]   : Scan Off-line Execution Time
                stTimeForShort = 0; //[9]   : self-test time for short
                stTimeForExt = 0; // [10]  : self-test time for extended
                //[11] Reserved
                SmartRevNum = 0; //          : SMART Revision Number
                HeadAmpMesureTimes = 0; //[12]  : Head Amplitude Measurement Cycle Time
                EccCorrectedErrCnt = 0; //[13]  : ECC Corrected Error Count
                LastUnLoadTime = 0; // [14]  :the most latest parking in msec
                STRDMScan = 0; //[15]  : Scan Error Rate Measured by RDM
                STVttScan = 0; //[16]  : Scan time in msec
                STVSTScan = 0; //[17]  : Vibration cumulative sample time while scanning
                STCurPushCnt = 0; // [18]  : Load inhibit(Pop-up) count
                ReadSectCnt = 0; // [19]  : number of sectors which host read since last reboot.
                WriteSectCnt = 0; // [20]  : number of sectors which host wrote since last reboot.
                ReadCmdCnt = 0; // [21]  : number of command which host read since last reboot.
                WriteCmdCnt = 0; // [22]  : number of command which host wrote since last reboot.
                OdcCapability = 0; //[23]  : off-line data collection capability
                rsvd1 = 0;
                TempLastTimePOH = 0; // last POH for Temperature measurement (POH + Seconds/3600) at each temperature measurement cycle
                TempLastTimePOS =
                    0; // last non-latched seconds sub-counter for Temperature measurement minutes in POH at each temperature measurement cycle
                // Allocated as int[] to match the field declaration. HummingBird_t allocates
                // UInt16[] for the field of the same name.
                TempDisTribution = new int[ CounterTempDis ];
                // Sized from CounterHeadFlip, which is separate from CounterDefault.
                HeadFlipCnt = new UInt16[ CounterHeadFlip ]; //[2]; //Head Flip counter
                GampAvgRecInterval = 0; //[3]   : Grown Media Pending interval (Hour)
                GampNumberOfUnit = 0; //[4]   : The number of GP unit (GCA)
                //[5]-[15] Reserved
                TotalGampOfTime = new UInt16[ CounterDefault ]; //[0+16*n]:Total Time of GAMP for unit n
                CounterOfRecGamp = 0; //[1+16*n]:Counter of recent unit n
                MaxRecGampInLife = 0; //[2+16*n]:Duration of maximum of recent unit n
                GampCriteriaExcCnt = 0; // Counter of GAMP criteria exceeded (Life time)
                GampCreteriaExcCntDuring = new Byte[ CounterDefault ]; //Counter of GAMP criteria exceeded during recent period
                //[14+16*n] Reserved
                //[15+16*n] Reserved
                HardErrCnt = 0; //[256]  : Counter of HardECC
                SoftErrCnt = 0; //[257]  : Counter of Software Retrys
                CurrExcCnt = 0; //[258]  : Counter of spindle current exceeded critical value
                //[259 - 265] Reserved
                MainTimer = 0; //[266]  : Disk Operating Time
                WorstRunCur = 0; //[267]  : Current value of Spindle current comparison
                RROcancelERP = 0; //[274]  : arm full stroke power up cancel cnt
                //[275 - 416] Reserved
            }
        }

        /* ***************************************************************
            HUMMINGBIRD
               ****************************************************************/
        public struct HummingBird_t
        {
            /// <summary>
            /// Same field set and the same Reset contract as Monica_t, except that TempDisTribution
            /// is UInt16[] and there are extra fields after RROcancelERP. The struct has value
            /// semantics, so its arrays are null until Reset and are shared between copies.
            /// </summary>
            public string signature; // signature; no end null
            public UInt16 status; // basic status
            public Byte[] ThresholdVal; //[8]; //Attribute Threhold values for each S.M.A.R.T. attributes id
            public UInt64 PowerCycle; //power cycle counter increased each time power on
            public UInt64 CSS; //Cold Start Spin-Up Count
            public Byte WorstReassign; // the worst value of reassigned sectors
            public Byte WorstThroughput; // the worst value of T/P performance
            public Byte WorstSeekTime; // the worst value of seek time
            public UInt16[] RawSpinTotalTime; //[3]; //total spin time in "ms"
            public UInt16 SpinTimeCnt; // spin time counter
            public UInt16 LastRawSpinTime; // time of last spin time
            public Byte WorstSpinTime; // the worst value of spin time
            public UInt16 SpinTimeRef; // spin time ref. time
            public UInt16[] RawSpintTotalRetry; //[3]; // Total spin retry cnt.[0]:CUR [1]:Long [2]: Short
            public UInt16 SpinRetryCnt; //counter
            public UInt16 LastRawSpinRetry; //[2][3]; //the count of spin retry
            public Byte WorstSpinRetry; //worst value o spin retry
            public UInt16[] ReadErrors; //[3]; //the cumulative count of blocks with unrecoverable error[0]: reset at each buid[1]: reset at each drive off [2]: total
            public UInt64 ReadBlocks; // number of blocks read
            public Byte WorstRdErr; // the worst value of read error rate
            public UInt16[] SeekErrors; //[3]; // the cumulative count of seek errors [0]: reset at each buid[1]: reset at each drive off [2]: total
            public UInt64 SeekCnt; // total number of seek, including unsuccessful ones
            public Byte WorstSeekError; // the worst value of seek error rate
            public UInt64 PowerOnHour; // number of hours while power applied to the device
            public UInt16 RemainSec; // remainder seconds of the hour indicated above
            public UInt16[] GsenseErrors; //[3]; //the cumulative count of blocks with more than two G-sense errors[0]: reset at each buid[1]: reset at each drive off [2]: total
            public UInt64 WriteBlocks; // number of blocks written
            public Byte WorstGsErr; // the worst value of gsense error rate
            public Byte WorstDiskShift; // the worst value of ds error rate
            public UInt64 LoadedHour; // number of hours while arm is loaded
            public UInt16 RemainldSec; // remainder seconds of the hour indicated above
            public UInt64 LoadCnt; // number of load cycles
            public UInt16 PowerOffRetracts; // number of high g-force spin-down that have triggered head retracts
            public UInt16 TorqAmpCnt; //torque amplitude counter, number of torque amplitude saturation, positive and negative counted separately
            public UInt16 EmunLoadCnt; //Emergency unload count
            public UInt16 PushOuterCnt; //Prepare for the load(001) when the drive is in condition to pop off
            public UInt16[] TotalLoadRetry; //[3]; //Total load retry[0] : The total number of load retry[1] : reserved[2] : reserved
            public UInt16 LoadRetryCnt; //Counter
            public UInt16 LastLoadRetry; // number of retries for last load cycle
            public Byte WorstLoadRetry; // the worst value of load retry
            public UInt16[] TotalLoadInTime; //[3]; //Total Load-In Time[0] : Elapsed load time in ms[1] : reserved[2] : reserved
            public UInt16 LastLoadInTime; // Load (in) time of last load cycle
            public Byte WorstLoadInTime; // the worst value of load in time
            public UInt64 SpinRetryCTall; // total number of spin-up retries
            public UInt64 TotalCRCErrors; // total number of CRC errors when transferring data during all Ultra ATA operations.
            public Byte WorstCRCErrors; // the worst value of Ultra ATA interface CRC error rate
            public UInt16[] CRCErrors; //[3]; //CRC error rate [0]  : Last occured span U-DMAError Detail Count [1]  : [Last 2] Ultra DMA Error Detail Count  [2]   : [Last 3] Ultra DMA Error Detail Count
            public UInt16 UdmaBlocks; // Number of blocks with Ultra ATA interface CRC errors
            public Byte WorstPendSct; // the worst value of the current count of unstable sectors waiting for remapping
            public UInt64 ScanUncCnt; // cumulative count of off-line uncorrectable sectors
            public Byte WorstScanUnc; // the worst value of off-line uncorrectable sectors rate
            public Byte WorstReaEvt; // the worst value of real-time read/write error occurrence rate
            public Byte WorstHeadAmp; // the worst value of head amplitude data
            public Byte WorsTemp; // the worst value of temperature
            public UInt16 HighestTemp; //Highest Temperature ever experienced
            public UInt16 LowestTemp; //Lowest Temperature ever experienced
            public UInt64 SpnHour; // number of hours while arm is spun-up
            public UInt16 RemainSpSec; // remainder seconds of the hour indicated above
            public UInt16[] SmallUnlockCnt; // counter of small unlocks
            public UInt16 SeekErrLogPtr;
            public SeekErrLog[] stSeekErrLog; //seek error log
            public UInt16 AutoSaveInterval; //Nonvolatile save interval
            public UInt16 ReCalibrateInterval; //Auto re-calibration interval
            //Off-line Data Collection:
            public UInt64 OdcMainTimer; //[1]   : Total time of off-line access in minute
            public UInt64 ScanTimer; //[2]   : Total time of scan off-line access in second
            public UInt16 OdcStatus;
            public UInt16 OdcRunTime; // [4]   : Run time of off-line access in minutes
            public UInt16 OdcShortSeek; //[5]   : off-line access short seek count
            public UInt16 OdcMediumSeek; // [6]   : off-line access medium seek count
            public UInt16 OdcFullSeek; //[7]   : off-line access full seek count
            public UInt16 OdcTimeForScan; //[8]   : Scan Off-line Execution Time
            public UInt16 stTimeForShort; //[9]   : self-test time for short
            public UInt16 stTimeForExt; // [10]  : self-test time for extended
            //[11] Reserved
            public UInt16 SmartRevNum; //          : SMART Revision Number
            public UInt16 HeadAmpMesureTimes; //[12]  : Head Amplitude Measurement Cycle Time
            public UInt16 EccCorrectedErrCnt; //[13]  : ECC Corrected Error Count
            public UInt16 LastUnLoadTime; // [14]  :the most latest parking in msec
            public UInt16 STRDMScan; //[15]  : Scan Error Rate Measured by RDM
            public UInt16 STVttScan; //[16]  : Scan time in msec
            public UInt64 STVSTScan; //[17]  : Vibration cumulative sample time while scanning
            public UInt64 STCurPushCnt; // [18]  : Load inhibit(Pop-up) count
            public UInt64 ReadSectCnt; // [19]  : number of sectors which host read since last reboot.
            public UInt64 WriteSectCnt; // [20]  : number of sectors which host wrote since last reboot.
            public UInt64 ReadCmdCnt; // [21]  : number of command which host read since last reboot.
            public UInt64 WriteCmdCnt; // [22]  : number of command which host wrote since last reboot.
            public Byte OdcCapability; //[23]  : off-line data collection capability
            public Byte rsvd1;
            public UInt16 TempLastTimePOH; // last POH for Temperature measurement (POH + Seconds/3600) at each temperature measurement cycle
            public UInt16 TempLastTimePOS; // last non-latched seconds sub-counter for Temperature measurement minutes in POH at each temperature measurement cycle
            /// <summary>
            /// UInt16[] here against int[] in Monica_t, so element values above 65535 cannot be
            /// stored.
            /// </summary>
            public UInt16[] TempDisTribution;
            public UInt16[] HeadFlipCnt; //[2]; //Head Flip counter
            public UInt16 GampAvgRecInterval; //[3]   : Grown Media Pending interval (Hour)
            public UInt16 GampNumberOfUnit; //[4]   : The number of GP unit (GCA)
            //[5]-[15] Reserved
            public UInt16[] TotalGampOfTime; //[0+16*n]:Total Time of GAMP for unit n
            public UInt16 CounterOfRecGamp; //[1+16*n]:Counter of recent unit n
            public UInt16 MaxRecGampInLife; //[2+16*n]:Duration of maximum of recent unit n
            public UInt16 GampCriteriaExcCnt; // Counter of GAMP criteria exceeded (Life time)
            public Byte[] GampCreteriaExcCntDuring; //Counter of GAMP criteria exceeded during recent period
            //[14+16*n] Reserved
            //[15+16*n] Reserved
            public UInt16 HardErrCnt; //[256]  : Counter of HardECC
            public UInt16 SoftErrCnt; //[257]  : Counter of Software Retrys
            public UInt16 CurrExcCnt; //[258]  : Counter of spindle current exceeded critical value
            //[259 - 265] Reserved
            public UInt64 MainTimer; //[266]  : Disk Operating Time
            public UInt16 WorstRunCur; //[267]  : Current value of Spindle current comparison
            public UInt16 RROcancelERP; //[274]  : arm full stroke power up cancel cnt

            //------------------------------------------------
            public Byte OnTheFlyCorectCnt; /* 275 On the Fly ECC corectab sec cnt*/
            public Byte UncorectErrCnt; /* 276 On the Fly UncorrectErrCnt*/
            public Byte ErrLBACnt;
            public UInt16 AbleZeroTTU; /* 278 Able to clear TTU*/
            public UInt16 UnLoadImmediateCnt; /* 280 Unload imm*/
            public UInt16 EmUnLoadImmediateCnt; /* 282 Emergency Unload imm*/

            /// <summary>
            /// Declared without a size. It holds whatever array a caller assigns, and it is null on
            /// a default instance.
            /// </summary>
            public UInt16[] ReadErrorRaw; /* 284 raw read err   */
            public UInt16[] SeekErrorRaw; /* 292 raw seek err   */
            //--------------------------------------	
            //[275 - 416] Reserved

            public void Reset( Byte CounterThreshold, Byte CounterDefault, Byte CounterSeekErrLog, Byte CounterHeadFlip, Byte CounterTempDis,
                               Byte CounterSmallunlock )
            {
                // Empty string, not null, after Reset.
                signature = ""; // signature; no end null
                status = 0; // basic status
                ThresholdVal = new Byte[ CounterThreshold ]; //[8]; //Attribute Threhold values for each S.M.A.R.T. attributes id
                PowerCycle = 0; //power cycle counter increased each time power on
                CSS = 0; //Cold Start Spin-Up Count
                WorstReassign = 0; // the worst value of reassigned sectors
                WorstThroughput = 0; // the worst value of T/P performance
                WorstSeekTime = 0; // the worst value of seek time
                RawSpinTotalTime = new UInt16[ CounterDefault ]; //[3]; //total spin time in "ms"
                SpinTimeCnt = 0; // spin time counter
                LastRawSpinTime = 0; // time of last spin time
                WorstSpinTime = 0; // the worst value of spin time
                SpinTimeRef = 0; // spin time ref. time
                RawSpintTotalRetry = new UInt16[ CounterDefault ]; //[3]; // Total spin retry cnt.[0]:CUR [1]:Long [2]: Short
                SpinRetryCnt = 0; //counter
                LastRawSpinRetry = 0; //[2][3]; //the count of spin retry
                WorstSpinRetry = 0; //worst value o spin retry
                ReadErrors =
                    new UInt16
                        [ CounterDefault ]; //[3]; //the cumulative count of blocks with unrecoverable error[0]: reset at each buid[1]: reset at each drive off [2]: total
                ReadBlocks = 0; // number of blocks read
                WorstRdErr = 0; // the worst value of read error rate
                SeekErrors =
                    new UInt16
                        [ CounterDefault ]; //[3]; // the cumulative count of seek errors [0]: reset at each buid[1]: reset at each drive off [2]: total
                SeekCnt = 0; // total number of seek, including unsuccessful ones
                WorstSeekError = 0; // the worst value of seek error rate
                PowerOnHour = 0; // number of hours while power applied to the device
                RemainSec = 0; // remainder seconds of the hour indicated above
                GsenseErrors =
                    new UInt16
                        [ CounterDefault ]; //[3]; //the cumulative count of blocks with more than two G-sense errors[0]: reset at each buid[1]: reset at each drive off [2]: total
                WriteBlocks = 0; // number of blocks written
                WorstGsErr = 0; // the worst value of gsense error rate
                WorstDiskShift = 0; // the worst value of ds error rate
                LoadedHour = 0; // number of hours while arm is loaded
                RemainldSec = 0; // remainder seconds of the hour indicated above
                LoadCnt = 0; // number of load cycles
                PowerOffRetracts = 0; // number of high g-force spin-down that have triggered head retracts
                TorqAmpCnt = 0; //torque amplitude counter, number of torque amplitude saturation, positive and negative counted separately
                EmunLoadCnt = 0; //Emergency unload count
                PushOuterCnt = 0; //Prepare for the load(001) when the drive is in condition to pop off
                TotalLoadRetry = new UInt16[ CounterDefault ]; //[3]; //Total load retry[0] : The total number of load retry[1] : reserved[2] : reserved
                LoadRetryCnt = 0; //Counter
                LastLoadRetry = 0; // number of retries for last load cycle
                WorstLoadRetry = 0; // the worst value of load retry
                TotalLoadInTime = new UInt16[ CounterDefault ]; //[3]; //Total Load-In Time[0] : Elapsed load time in ms[1] : reserved[2] : reserved
                LastLoadInTime = 0; // Load (in) time of last load cycle
                WorstLoadInTime = 0; // the worst value of load in time
                SpinRetryCTall = 0; // total number of spin-up retries
                TotalCRCErrors = 0; // total number of CRC errors when transferring data during all Ultra ATA operations.
                WorstCRCErrors = 0; // the worst value of Ultra ATA interface CRC error rate
                CRCErrors = new UInt16[ CounterDefault ]; //[3]; //CRC error rate [0]  : Last occured span U-DMAError Detail Count [1]  : [Last 2] Ultra DMA Error Detail Count  [2]   : [Last 3] Ultra DMA Error Detail Count
                UdmaBlocks = 0; // Number of blocks with Ultra ATA interface CRC errors
                WorstPendSct = 0; // the worst value of the current count of unstable sectors waiting for remapping
                ScanUncCnt = 0; // cumulative count of off-line uncorrectable sectors
                WorstScanUnc = 0; // the worst value of off-line uncorrectable sectors rate
                WorstReaEvt = 0; // the worst value of real-time read/write error occurrence rate
                WorstHeadAmp = 0; // the worst value of head amplitude data
                WorsTemp = 0; // the worst value of temperature
                HighestTemp = 0; //Highest Temperature ever experienced
                LowestTemp = 0; //Lowest Temperature ever experienced
                SpnHour = 0; // number of hours while arm is spun-up
                RemainSpSec = 0; // remainder seconds of the hour indicated above
                SmallUnlockCnt = new UInt16[ CounterSmallunlock ]; // counter of small unlocks
                SeekErrLogPtr = 0;
                // Entries start at the default value of SeekErrLog, and the log pointer above is
                // reset together with them.
                stSeekErrLog = new SeekErrLog[ CounterSeekErrLog ]; //seek error log
                AutoSaveInterval = 0; //Nonvolatile save interval
                ReCalibrateInterval = 0; //Auto re-calibration interval
                OdcMainTimer = 0; //[1]   : Total time of off-line access in minute
                ScanTimer = 0; //[2]   : Total time of scan off-line access in second
                OdcStatus = 0;
                OdcRunTime = 0; // [4]   : Run time of off-line access in minutes
                OdcShortSeek = 0; //[5]   : off-line access short seek count
                OdcMediumSeek = 0; // [6]   : off-line access medium seek count
                OdcFullSeek = 0; //[7]   : off-line access full seek count
                OdcTimeForScan = 0; //[8]   : Scan Off-line Execution Time
                stTimeForShort = 0; //[9]   : self-test time for short
                stTimeForExt = 0; // [10]  : self-test time for extended
                //[11] Reserved
                SmartRevNum = 0; //          : SMART Revision Number
                HeadAmpMesureTimes = 0; //[12]  : Head Amplitude Measurement Cycle Time
                EccCorrectedErrCnt = 0; //[13]  : ECC Corrected Error Count
                LastUnLoadTime = 0; // [14]  :the most latest parking in msec
                STRDMScan = 0; //[15]  : Scan Error Rate Measured by RDM
                STVttScan = 0; //[16]  : Scan time in msec
                STVSTScan = 0; //[17]  : Vibration cumulative sample time while scanning
                STCurPushCnt = 0; // [18]  : Load inhibit(Pop-up) count
                ReadSectCnt = 0; // [19]  : number of sectors which host read since last reboot.
                WriteSectCnt = 0; // [20]  : number of sectors which host wrote since last reboot.
                ReadCmdCnt = 0; // [21]  : number of command which host read since last reboot.
                WriteCmdCnt = 0; // [22]  : number of command which host wrote since last reboot.
                OdcCapability = 0; //[23]  : off-line data collection capability
                rsvd1 = 0;
                TempLastTimePOH = 0; // last POH for Temperature measurement (POH + Seconds/3600) at each temperature measurement cycle
                TempLastTimePOS =
                    0; // last non-latched seconds sub-counter for Temperature measurement minutes in POH at each temperature measurement cycle
                // UInt16 elements, unlike the int array that Monica_t.Reset allocates.
                TempDisTribution = new UInt16[ CounterTempDis ];
                HeadFlipCnt = new UInt16[ CounterHeadFlip ]; //[2]; //Head Flip counter
                GampAvgRecInterval = 0; //[3]   : Grown Media Pending interval (Hour)
                GampNumberOfUnit = 0; //[4]   : The number of GP unit (GCA)
                //[5]-[15] Reserved
                TotalGampOfTime = new UInt16[ CounterDefault ]; //[0+16*n]:Total Time of GAMP for unit n
                CounterOfRecGamp = 0; //[1+16*n]:Counter of recent unit n
                MaxRecGampInLife = 0; //[2+16*n]:Duration of maximum of recent unit n
                GampCriteriaExcCnt = 0; // Counter of GAMP criteria exceeded (Life time)
                GampCreteriaExcCntDuring = new Byte[ CounterDefault ]; //Counter of GAMP criteria exceeded during recent period
                //[14+16*n] Reserved
                //[15+16*n] Reserved
                HardErrCnt = 0; //[256]  : Counter of HardECC
                SoftErrCnt = 0; //[257]  : Counter of Software Retrys
                CurrExcCnt = 0; //[258]  : Counter of spindle current exceeded critical value
                //[259 - 265] Reserved
                MainTimer = 0; //[266]  : Disk Operating Time
                WorstRunCur = 0; //[267]  : Current value of Spindle current comparison
                RROcancelERP = 0; //[274]  : arm full stroke power up cancel cnt
                //[275 - 416] Reserved
            }
        }

        //****************************** Monica 2
        public struct STNThresholdValues
        {
            public Byte RdErrRate;
            public Byte ThroughputDurODC;
            public Byte SpinUpTime;
            public Byte STStopCnt;
            public Byte ReasSecCnt;
            public Byte SeekErrRate;
            public Byte SeektimeDurODC;
            public Byte PORHr;
            public Byte SpinRetryCnt;
            public Byte PwcycleCnt;
            public Byte EndtoEndErrCnt;
            public Byte ReportedUncorrectableErrs;
            public Byte CommandTimeOut;
            public Byte AirflowTemprature;
            public Byte PwoffRetCnt;
            public Byte LoadcycleCnt;
            public Byte Temp;
            public Byte RealEvtCnt;
            public Byte PendSecCnt;
            public Byte UnSecCntDurRDScan;
            public Byte UltraDMACRCErrCnt;
            public Byte SpindleRunCurrent;
            public Byte GrossSeekErrCnt;
            public Byte GrossLoadErrCnt;
            public Byte GrossSpinUpErrCnt;
            public Byte ServoRelUnExpErrCnt;
            public Byte UnlockMisRdCnt;
            public Byte FlashROMECCCrct;
            public Byte LoadHrs;
            public Byte LoadRetries;
            public Byte LoadinTime;
            public Byte GMRHeadAmp;
            /// <summary>
            /// Null on a default instance, and eight bytes long after Reset.
            /// </summary>
            public Byte[] Reserved;

            /// <summary>
            /// Zeroes every threshold and replaces Reserved with a new eight-byte array. Any
            /// earlier Reserved array that a copy still holds keeps its old contents.
            /// </summary>
            public void Reset()
            {
                RdErrRate = 0;
                ThroughputDurODC = 0;
                SpinUpTime = 0;
                STStopCnt = 0;
                ReasSecCnt = 0;
                SeekErrRate = 0;
                SeektimeDurODC = 0;
                PORHr = 0;
                SpinRetryCnt = 0;
                PwcycleCnt = 0;
                EndtoEndErrCnt = 0;
                ReportedUncorrectableErrs = 0;
                CommandTimeOut = 0;
                AirflowTemprature = 0;
                PwoffRetCnt = 0;
                LoadcycleCnt = 0;
                Temp = 0;
                RealEvtCnt = 0;
                PendSecCnt = 0;
                UnSecCntDurRDScan = 0;
                UltraDMACRCErrCnt = 0;
                SpindleRunCurrent = 0;
                GrossSeekErrCnt = 0;
                GrossLoadErrCnt = 0;
                GrossSpinUpErrCnt = 0;
                ServoRelUnExpErrCnt = 0;
                UnlockMisRdCnt = 0;
                FlashROMECCCrct = 0;
                LoadHrs = 0;
                LoadRetries = 0;
                LoadinTime = 0;
                GMRHeadAmp = 0;
                // A newly allocated array is already zeroed, so the loop below changes no values.
                Reserved = new Byte[ 8 ];
                for ( int i = 0; i < 8; i++ )
                    Reserved[ i ] = 0;
            }
        }


        /// <summary>
        /// Mirrors STNThresholdValues field for field, but each entry is a UInt16 flag word instead
        /// of a byte. Two names differ in spelling from the threshold struct (PwCycleCnt and
        /// PwOffRetCnt against PwcycleCnt and PwoffRetCnt, and UncSecCntDurRdScan against
        /// UnSecCntDurRDScan), so mapping code must pair the fields by hand.
        /// </summary>
        public struct STNAttributeFlagEntries
        {
            public UInt16 RdErrRate;
            public UInt16 ThroughputDurODC;
            public UInt16 SpinUpTime;
            public UInt16 STStopCnt;
            public UInt16 ReasSecCnt;
            public UInt16 SeekErrRate;
            public UInt16 SeektimeDurODC;
            public UInt16 PORHr;
            public UInt16 SpinRetryCnt;
            public UInt16 PwCycleCnt;
            public UInt16 EndtoEndErrCnt;
            public UInt16 ReportedUncorrectableErrs;
            public UInt16 CommandTimeOut;
            public UInt16 AirflowTemprature;
            public UInt16 PwOffRetCnt;
            public UInt16 LoadcycleCnt;
            public UInt16 Temp;
            public UInt16 RealEvtCnt;
            public UInt16 PendSecCnt;
            public UInt16 UncSecCntDurRdScan;
            public UInt16 UltraDMACRCErrCnt;
            public UInt16 SpindleRunCurrent;
            public UInt16 GrossSeekErrCnt;
            public UInt16 GrossLoadErrCnt;
            public UInt16 GrossSpinUpErrCnt;
            public UInt16 ServoRelUnExpErrCnt;
            public UInt16 UnlockMisRdCnt;
            public UInt16 FlashROMECCCrct;
            public UInt16 LoadHrs;
            public UInt16 LoadRetries;
            public UInt16 LoadinTime;
            public UInt16 GMRHeadAmp;
            /// <summary>
            /// Byte array even though the entries are UInt16. It is null until Reset and eight
            /// bytes long after it.
            /// </summary>
            public Byte[] Reserved;

            /// <summary>
            /// Zeroes every flag word and allocates a new eight-byte Reserved array, the same as
            /// the threshold struct's Reset.
            /// </summary>
            public void Reset()
            {
                RdErrRate = 0;
                ThroughputDurODC = 0;
                SpinUpTime = 0;
                STStopCnt = 0;
                ReasSecCnt = 0;
                SeekErrRate = 0;
                SeektimeDurODC = 0;
                PORHr = 0;
                SpinRetryCnt = 0;
                PwCycleCnt = 0;
                EndtoEndErrCnt = 0;
                ReportedUncorrectableErrs = 0;
                CommandTimeOut = 0;
                AirflowTemprature = 0;
                PwOffRetCnt = 0;
                LoadcycleCnt = 0;
                Temp = 0;
                RealEvtCnt = 0;
                PendSecCnt = 0;
                UncSecCntDurRdScan = 0;
                UltraDMACRCErrCnt = 0;
                SpindleRunCurrent = 0;
                GrossSeekErrCnt = 0;
                GrossLoadErrCnt = 0;
                GrossSpinUpErrCnt = 0;
                ServoRelUnExpErrCnt = 0;
                UnlockMisRdCnt = 0;
                FlashROMECCCrct = 0;
                LoadHrs = 0;
                LoadRetries = 0;
                LoadinTime = 0;
                GMRHeadAmp = 0;
                // A newly allocated array is already zeroed, so the loop below changes no values.
                Reserved = new Byte[ 8 ];
                for ( int i = 0; i < 8; i++ )
                    Reserved[ i ] = 0;
            }
        }

    }
}
