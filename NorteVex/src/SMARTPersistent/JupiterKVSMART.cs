/*
 * Turns a drive's persistent SMART dump into an ARMSMARTRawData record, then renders that record
 * as a detailed report, a short log and CSV fields. SMARTReadRawDataSet splits each input element
 * into two bytes and walks the resulting buffer with one shared byte cursor through fixed offsets.
 * When the security level and model type allow, it also reads altitude-sense pages, and it ends by
 * calling SetPowerOnHours. VendorSMARTOut, VendorSMARTStdLogOut, GetCSVData and GetDecodedData all
 * read the ARMRaw record that decoding fills, so they give meaningful output only after a decode.
 * The short log also depends on the PowerOnHours array that SetPowerOnHours fills at the end of
 * decoding.
 */
using System;
using System.Collections;
using NorteVex.Common;

namespace NorteVex.SMARTPersistent
{
    // +==========================================================================+
    //
    //                    JupiterKVSMART  - class definition
    //
    // +==========================================================================+

    /// <summary>
    /// Decodes persistent SMART raw data of Jupiter drives
    /// </summary>
    public class JupiterKVSMART : PersistentDecode
    {
        /// <summary>
        /// Security level given at construction. At 20 or above, decoding reads the altitude-sense
        /// pages (for one model type only) and VendorSMARTOut appends a page section. Below 20,
        /// both of those are skipped.
        /// </summary>
        int m_SecurityLevel = 0;
        /// <summary>
        /// Only stores the drive description and the security level; no data is read or decoded
        /// until SMARTReadRawDataSet is called. ModelType from the description is read only by the
        /// altitude-sense gate during decoding.
        /// </summary>
        public JupiterKVSMART( HDDInfoStruct hddinfo, int SecurityLevel )
        {
            m_Hddinfo = hddinfo;
            m_SecurityLevel = SecurityLevel;
        }

        /// <summary>
        /// Decode SMART Data out from Passed Raw Data
        /// </summary>
        /// <param name="uiDat"> Raw Data from Drive</param>
        public override void SMARTReadRawDataSet( System.UInt32[] uiDat )
        {
            // A new record is created on every decode, so nothing from an earlier dump carries
            // over. Reset runs before any field is assigned, which gives fields that this method
            // never reads their starting values.
            ARMRaw = new ARMSMARTRawData();
            ARMRaw.Reset();

            Byte[] pData;
            // Each input element yields exactly two bytes, so the buffer is twice the element
            // count. The caller must supply enough elements to cover the highest offset read
            // below; this method compares no length against those offsets.
            pData = new Byte[ uiDat.Length*2 ];
            for( int i=0; i < uiDat.Length; i++ )
            {
                // Only the low 16 bits of each element are used, high byte first. For example,
                // 0x0000ABCD puts 0xAB at pData[2i] and 0xCD at pData[2i+1]. An element of
                // 0x1234ABCD gives the same two bytes because the upper half is masked away.
                pData[i*2] = (byte)(( uiDat[i] & 0xFF00 ) >>8) ;
                pData[i*2+1] = (byte)( uiDat[i] &0xFF );
            }

            // nStart is the byte cursor shared by every read. Each helper receives it by ref, and
            // the back-to-back calls below rely on each call moving it past the value it read.
            // Reordering, adding or removing a call therefore shifts every later field until the
            // next explicit assignment to nStart.
            int nStart = 0x0010;//EB00;

            // Get 2Byte Header Information
            ARMRaw.SmartOption1     = usRawDataSet( ref nStart, pData );
            // The four header fields are read consecutively from offset 0x0010. They only advance
            // the cursor to the attribute flag block that follows.
            ARMRaw.SmartOption2     = usRawDataSet( ref nStart, pData );
            ARMRaw.SmartOption3     = usRawDataSet( ref nStart, pData );
            ARMRaw.SMARTRevs        = usRawDataSet( ref nStart, pData );
            
            //SMART Attribute
            ARMRaw.AttrFlagEnt.RdErrRate =            bRawDataSet( ref nStart, pData ) ; //EB10
            // The flag block holds one single-byte read per attribute, 33 in all. The threshold
            // block further down lists the same attributes in the same order, so an attribute
            // added here needs a matching entry there.
            ARMRaw.AttrFlagEnt.ThroughputDurODC =     bRawDataSet( ref nStart, pData ) ; //EB11
            ARMRaw.AttrFlagEnt.SpinUpTime =           bRawDataSet( ref nStart, pData ) ; //EB12
            ARMRaw.AttrFlagEnt.STStopCnt =            bRawDataSet( ref nStart, pData ) ; //EB13
            ARMRaw.AttrFlagEnt.ReasSecCnt =           bRawDataSet( ref nStart, pData ) ; //EB14
            ARMRaw.AttrFlagEnt.SeekErrRate =          bRawDataSet( ref nStart, pData ) ; //EB15
            ARMRaw.AttrFlagEnt.SeektimeDurODC =       bRawDataSet( ref nStart, pData ) ; //EB16
            ARMRaw.AttrFlagEnt.PowerOnHour =          bRawDataSet( ref nStart, pData ) ; //EB17
            ARMRaw.AttrFlagEnt.SpinRetryCnt =         bRawDataSet( ref nStart, pData ) ; //EB18
            ARMRaw.AttrFlagEnt.PwcycleCnt =           bRawDataSet( ref nStart, pData ) ; //EB19
            ARMRaw.AttrFlagEnt.EndtoEndErrCnt =       bRawDataSet( ref nStart, pData ) ; //EB1A
            ARMRaw.AttrFlagEnt.ReportedUncorrectableErrs = bRawDataSet( ref nStart, pData ) ; //EB1B
            ARMRaw.AttrFlagEnt.CommandTimeOut =       bRawDataSet( ref nStart, pData ) ; //EB1C
            ARMRaw.AttrFlagEnt.AirflowTemprature =    bRawDataSet( ref nStart, pData ) ; //EB1D
            ARMRaw.AttrFlagEnt.GSensorErrRate =       bRawDataSet( ref nStart, pData ) ; //EB1E
            ARMRaw.AttrFlagEnt.PwoffRetractCnt =      bRawDataSet( ref nStart, pData ) ; //EB1F
            ARMRaw.AttrFlagEnt.LoadcycleCnt =         bRawDataSet( ref nStart, pData ) ; //EB20
            ARMRaw.AttrFlagEnt.Temperature =          bRawDataSet( ref nStart, pData ) ; //EB21
            ARMRaw.AttrFlagEnt.ReallocEvtCnt =        bRawDataSet( ref nStart, pData ) ; //EB22
            ARMRaw.AttrFlagEnt.PendSecCnt =           bRawDataSet( ref nStart, pData ) ; //EB23
            ARMRaw.AttrFlagEnt.ScanUncorreCnt =       bRawDataSet( ref nStart, pData ) ; //EB24
            ARMRaw.AttrFlagEnt.CRCErrCnt =            bRawDataSet( ref nStart, pData ) ; //EB25
            ARMRaw.AttrFlagEnt.RunningCurrent =       bRawDataSet( ref nStart, pData ) ; //EB26
            ARMRaw.AttrFlagEnt.GrossSeekErrCnt =      bRawDataSet( ref nStart, pData ) ; //EB27
            ARMRaw.AttrFlagEnt.GrossLoadErrCnt =      bRawDataSet( ref nStart, pData ) ; //EB28
            ARMRaw.AttrFlagEnt.GrossSpinUpErrCnt =    bRawDataSet( ref nStart, pData ) ; //EB29
            ARMRaw.AttrFlagEnt.ServoRelUnExpErrCnt =  bRawDataSet( ref nStart, pData ) ; //EB2A
            ARMRaw.AttrFlagEnt.UnlockMisRdCnt =       bRawDataSet( ref nStart, pData ) ; //EB2B
            ARMRaw.AttrFlagEnt.FlashROMECCCrct =      bRawDataSet( ref nStart, pData ) ; //EB2C
            ARMRaw.AttrFlagEnt.LoadHrs =              bRawDataSet( ref nStart, pData ) ; //EB2D
            ARMRaw.AttrFlagEnt.LoadRetries =          bRawDataSet( ref nStart, pData ) ; //EB2E
            ARMRaw.AttrFlagEnt.LoadinTime =           bRawDataSet( ref nStart, pData ) ; //EB2F
            ARMRaw.AttrFlagEnt.GMRHeadAmp =           bRawDataSet( ref nStart, pData ) ; //EB30
            // reserved 15 words
            int count = 15;
            // These fifteen reads are discarded. They exist only to move the cursor so that the
            // threshold table starts where it should. Changing the count shifts every threshold
            // value.
            for( int i=0; i < count; i++ )
            {
                usRawDataSet( ref nStart, pData );
            }

            // Get Threshold Values
            ARMRaw.Thresholds.RdErrRate =            usRawDataSet( ref nStart, pData ) ; //EB50
            // Thresholds use one usRawDataSet per attribute, in the same 33-attribute order as the
            // flag block, with no reset of the cursor between them.
            ARMRaw.Thresholds.ThroughputDurODC =     usRawDataSet( ref nStart, pData ) ; //EB52
            ARMRaw.Thresholds.SpinUpTime =           usRawDataSet( ref nStart, pData ) ; //EB54
            ARMRaw.Thresholds.STStopCnt =            usRawDataSet( ref nStart, pData ) ; //EB56
            ARMRaw.Thresholds.ReasSecCnt =           usRawDataSet( ref nStart, pData ) ; //EB58
            ARMRaw.Thresholds.SeekErrRate =          usRawDataSet( ref nStart, pData ) ; //EB5A
            ARMRaw.Thresholds.SeektimeDurODC =       usRawDataSet( ref nStart, pData ) ; //EB5C
            ARMRaw.Thresholds.PowerOnHour =          usRawDataSet( ref nStart, pData ) ; //EB5E
            ARMRaw.Thresholds.SpinRetryCnt =         usRawDataSet( ref nStart, pData ) ; //EB60
            ARMRaw.Thresholds.PwcycleCnt =           usRawDataSet( ref nStart, pData ) ; //EB62
            ARMRaw.Thresholds.EndtoEndErrCnt =       usRawDataSet( ref nStart, pData ) ; //EB64
            ARMRaw.Thresholds.ReportedUncorrectableErrs = usRawDataSet( ref nStart, pData ) ; //EB66
            ARMRaw.Thresholds.CommandTimeOut =       usRawDataSet( ref nStart, pData ) ; //EB68
            ARMRaw.Thresholds.AirflowTemprature =    usRawDataSet( ref nStart, pData ) ; //EB6A
            ARMRaw.Thresholds.GSensorErrRate =       usRawDataSet( ref nStart, pData ) ; //EB6C
            ARMRaw.Thresholds.PwoffRetractCnt =      usRawDataSet( ref nStart, pData ) ; //EB6E
            ARMRaw.Thresholds.LoadcycleCnt =         usRawDataSet( ref nStart, pData ) ; //EB70
            ARMRaw.Thresholds.Temperature =          usRawDataSet( ref nStart, pData ) ; //EB72
            ARMRaw.Thresholds.ReallocEvtCnt =        usRawDataSet( ref nStart, pData ) ; //EB74
            ARMRaw.Thresholds.PendSecCnt =           usRawDataSet( ref nStart, pData ) ; //EB76
            ARMRaw.Thresholds.ScanUncorreCnt =       usRawDataSet( ref nStart, pData ) ; //EB78
            ARMRaw.Thresholds.CRCErrCnt =            usRawDataSet( ref nStart, pData ) ; //EB7A
            ARMRaw.Thresholds.RunningCurrent =       usRawDataSet( ref nStart, pData ) ; //EB7C
            ARMRaw.Thresholds.GrossSeekErrCnt =      usRawDataSet( ref nStart, pData ) ; //EB7E
            ARMRaw.Thresholds.GrossLoadErrCnt =      usRawDataSet( ref nStart, pData ) ; //EB80
            ARMRaw.Thresholds.GrossSpinUpErrCnt =    usRawDataSet( ref nStart, pData ) ; //EB82
            ARMRaw.Thresholds.ServoRelUnExpErrCnt =  usRawDataSet( ref nStart, pData ) ; //EB84
            ARMRaw.Thresholds.UnlockMisRdCnt =       usRawDataSet( ref nStart, pData ) ; //EB86
            ARMRaw.Thresholds.FlashROMECCCrct =      usRawDataSet( ref nStart, pData ) ; //EB88
            ARMRaw.Thresholds.LoadHrs =              usRawDataSet( ref nStart, pData ) ; //EB8A
            ARMRaw.Thresholds.LoadRetries =          usRawDataSet( ref nStart, pData ) ; //EB8C
            ARMRaw.Thresholds.LoadinTime =           usRawDataSet( ref nStart, pData ) ; //EB8E
            ARMRaw.Thresholds.GMRHeadAmp =           usRawDataSet( ref nStart, pData ) ; //EB90

            // reserved 15 bytes
            count = 15;
            // These reads also only advance the cursor. The next group assigns nStart = 0x00A8
            // directly, so that group's start does not depend on them.
            for( int i=0; i < count; i++ )
            {
                bRawDataSet( ref nStart, pData );
            }

            // reset cumullated retry read count
            nStart = 0x00A8;//EBA8
            // Three cumulative read-error entries. VendorSMARTOut prints index 0 with
            // NumofblksRdinPart0 in parentheses, and indexes 1 and 2 with fixed text.
            for( int i=0; i < 3; i++ )
            {
                ARMRaw.CumulRdErrCnt[i] =   usRawDataSet( ref nStart, pData );
            }
            ARMRaw.WstValofRdErrRate =      bRawDataSet( ref nStart, pData );
            
            // From here on, most groups set the cursor to an absolute offset before reading. A
            // group's start therefore does not depend on how far the previous group advanced, and
            // any gap between groups is simply jumped over.
            nStart = 0x00B0;
            // NumofblksRdinPart0 is printed in hex beside CumulRdErrCnt[0]. ODCRuntime is printed
            // in hex in the ODC section of the report.
            ARMRaw.NumofblksRdinPart0 =     uiRawDataSet( ref nStart, pData );
            ARMRaw.ODCRuntime =             usRawDataSet( ref nStart, pData );
            ARMRaw.WstValforThroughputODC = bRawDataSet( ref nStart, pData );
            
            nStart = 0x00B8;
            // Three cumulative spin-up entries. In the report, index 0 is paired with
            // SpinUpCntinPart0 read at 0x00BE, and the other two entries get a fixed suffix.
            for( int i=0; i < 3; i++ )
            {
                ARMRaw.CumulSpinuprawCnt[i] =   usRawDataSet( ref nStart, pData );
            }
            nStart = 0x00BE;
            ARMRaw.SpinUpCntinPart0 =       usRawDataSet( ref nStart, pData );
            // VendorSMARTOut multiplies LastSpinUptime by 100 and labels the result ms, so one
            // count is printed as 100 ms. A raw 35 appears as "3500 ms".
            ARMRaw.LastSpinUptime =         usRawDataSet( ref nStart, pData );
            ARMRaw.WstValforSpinUp =        bRawDataSet( ref nStart, pData );
            nStart = 0x00C4;
            // SpinUpRefVal is printed as the spin reference line.
            ARMRaw.SpinUpRefVal =           usRawDataSet( ref nStart, pData );
            
            nStart = 0x00C8;
            // A lone worst-value byte at its own offset. The report prints it on the Reassign
            // line.
            ARMRaw.WstValofReasSecCnt =     bRawDataSet( ref nStart, pData );
            
            
            nStart = 0x00CC;
            for( int i=0; i < 3; i++ )
            {
                // The three seek-error entries are printed with SeekcntinCumulated (read at
                // 0x00D4) after index 0.
                ARMRaw.CumulSeekErrCnt[i]=usRawDataSet( ref nStart, pData );
            }
            ARMRaw.WstValforSeekErrate =    bRawDataSet( ref nStart, pData );
            
            nStart = 0x00D4;
            // ODCSeekTime is printed in hex as the sequential seek value. WstValofSeekTimeODC is
            // printed as the Seek Time worst value.
            ARMRaw.SeekcntinCumulated =     uiRawDataSet( ref nStart, pData );
            ARMRaw.ODCSeekTime =            usRawDataSet( ref nStart, pData );
            ARMRaw.WstValofSeekTimeODC =    bRawDataSet( ref nStart, pData );

            nStart = 0x00DC;
            for( int i=0; i < 3; i++ )
            {
                // Spin-up retry triplet. It is followed without a reset by the partition count,
                // the last retry count and the worst value, so these five reads must stay together
                // in this order.
                ARMRaw.CumulSpinUpRetrycnt[i]=usRawDataSet( ref nStart, pData );
            }
            ARMRaw.SpinupCntCumuPart0 =     usRawDataSet( ref nStart, pData );
            ARMRaw.SpinupLastRetry =        usRawDataSet( ref nStart, pData );
            ARMRaw.WstValofSpinupRetry =    bRawDataSet( ref nStart, pData );

            nStart = 0x00E8;
            // Seven end-to-end counters are read back to back from 0x00E8. The report prints them
            // in the same order under the End to End heading.
            ARMRaw.EndtoEndRdErrCnt =       usRawDataSet( ref nStart, pData );
            ARMRaw.EndtoEndWrErrCnt =       usRawDataSet( ref nStart, pData );
            ARMRaw.EndtoEndHostUnrecoveredErrCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.EndtoEndDriveRecoveredErrCnt= usRawDataSet( ref nStart, pData );
            ARMRaw.EndtoEndDriveUnrecoveredErrCnt= usRawDataSet( ref nStart, pData );
            ARMRaw.EndtoEndDriveForceWriteCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.EndtoEndOneAfterAnotherRec = usRawDataSet( ref nStart, pData );
            
            nStart = 0x00F8;
            // Three reported-uncorrectable counters are read consecutively from 0x00F8.
            ARMRaw.ReportedUNC_RdErrOverCri = usRawDataSet( ref nStart, pData );
            ARMRaw.ReportedUNC_WrErrOverCri = usRawDataSet( ref nStart, pData );
            ARMRaw.ReportedUNC_UnrecoveredErrCnt = usRawDataSet( ref nStart, pData );
            
            nStart = 0x0100;
            for(int i=0;i<3;i++)
            {
                // Three cumulative timeout entries, followed without a reset by the command totals
                // and the worst timeout byte.
                ARMRaw.CmdTimeOutCumu[i]= usRawDataSet( ref nStart, pData );
            }
            ARMRaw.TotalCmdCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.TotalCmdTimeoutCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.FiveTimeoutCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.SevenTimeoutCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.WstValofTimeOut = bRawDataSet( ref nStart, pData );
            
            nStart = 0x0110;
            for( int i=0; i < 3; i++ )
            {
                // G-sensor triplet. The report prints it in reverse index order (2, 1, 0), unlike
                // the other triplets, with WriteBlockCntCumu in parentheses after index 2.
                ARMRaw.GsansorCumu[i] = usRawDataSet( ref nStart, pData );
            }
            ARMRaw.WstValofGsensor = bRawDataSet( ref nStart, pData );

            nStart = 0x0118;
            ARMRaw.WriteBlockCntCumu = uiRawDataSet( ref nStart, pData ) ;

            nStart = 0x0120;
            // EmgncyUnloadCnt and PushOuterLoadCnt also feed CSV slots 8 and 10.
            ARMRaw.EmgncyUnloadCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.PushOuterLoadCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.AveshortTemp = bRawDataSet( ref nStart, pData );
            ARMRaw.AveLongTemp = bRawDataSet( ref nStart, pData );

            // The 144 and then the 42 temperature samples follow the two averages with no reset.
            // Their start therefore depends on the four reads just above, and the worst
            // reallocation byte follows the last sample.
            for( int i=0; i < 144; i++ )
            {
                ARMRaw.past1440mintemp[i] = bRawDataSet( ref nStart, pData );
            }
            for( int i=0; i < 42; i++ )
            {
                ARMRaw.past1008hourtemp[i] = bRawDataSet( ref nStart, pData );
            }
            ARMRaw.WstValofReallcatedEvtCnt = bRawDataSet( ref nStart, pData );

            nStart = 0x01E4;
            // Single-byte reads pinned to 0x01E4 and 0x01E8 sit next to the read-scan
            // uncorrectable count. That count is printed in the report.
            ARMRaw.WstforPendSecorCnt = bRawDataSet( ref nStart, pData );
            nStart = 0x01E8;
            ARMRaw.RdScanUncorErrCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.WstforRdScanUncor = bRawDataSet( ref nStart, pData );
            // The CRC group is followed without a reset by the flash ROM correction fields and the
            // load-retry group, so every read down to WstLoadRetryVal is order-sensitive.
            nStart = 0x01F0;
            for( int i=0; i < 3; i++ )
            {
                ARMRaw.CumulCRCErrCnt[i] = usRawDataSet( ref nStart, pData );
            }
            ARMRaw.WstValforCRCErr = bRawDataSet( ref nStart, pData );
            // Only bit 0 of CRCErrFlag is used later: if it is set the report says ultra was done,
            // otherwise no ultra.
            ARMRaw.CRCErrFlag = bRawDataSet( ref nStart, pData );
            ARMRaw.NumofBlksUltraDMAinPart0 = uiRawDataSet( ref nStart, pData );
            // TotalofCRCErr is printed as the total CRC count and also goes to the short log and
            // CSV slot 11.
            ARMRaw.TotalofCRCErr = uiRawDataSet( ref nStart, pData );
            ARMRaw.FromCorrectionCount = usRawDataSet( ref nStart, pData );
            ARMRaw.LatestCorrectiondata = usRawDataSet( ref nStart, pData );
            ARMRaw.LatestCorrectionLocation = uiRawDataSet( ref nStart, pData ) ;
            for( int i=0; i < 3; i++ )
            {
                // Load-retry triplet. CSV slot 6 adds entries 0 and 1 only, while the report shows
                // all three with CumuLoadCntPart0 after index 0.
                ARMRaw.CumuLoadRetryCnt[i] = usRawDataSet( ref nStart, pData );
            }
            ARMRaw.CumuLoadCntPart0 = usRawDataSet( ref nStart, pData );
            ARMRaw.LastLoadRetryCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.WstLoadRetryVal = bRawDataSet( ref nStart, pData );

            nStart = 0x0214;
            for( int i=0; i < 3; i++ )
            {
                // Three load-in time entries are printed plainly, separated by spaces.
                // LastLoadTime is printed times 100 as ms.
                ARMRaw.CumuLoadTime[i] = usRawDataSet( ref nStart, pData );
            }
            ARMRaw.LastLoadTime = usRawDataSet( ref nStart, pData );
            ARMRaw.WstValofLoadTime = bRawDataSet( ref nStart, pData );

            nStart = 0x021E;
            ARMRaw.CumuLoadTimepart0 = usRawDataSet( ref nStart, pData );
            ARMRaw.WstforHeadAMP = bRawDataSet( ref nStart, pData ) ;

            nStart = 0x0228;
            // The three ECC host counters and the self-reset count are single-byte reads. They are
            // followed without a reset by the VCO, patrol, seek and load fields up to
            // UnloadErrCnt.
            ARMRaw.ECCHostCrctCnt  = bRawDataSet( ref nStart, pData );
            ARMRaw.ECCHostUncorErrCnt  = bRawDataSet( ref nStart, pData );
            ARMRaw.ECCHostLBAErrCnt= bRawDataSet( ref nStart, pData );
            ARMRaw.SelfresetCnt = bRawDataSet( ref nStart, pData );
            ARMRaw.VcoResetCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.PatrolSeekCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.SeekCnt = ulRawDataSet( ref nStart, pData );
            ARMRaw.LoadCylVmax = usRawDataSet( ref nStart, pData );
            ARMRaw.LoadERPcnt = usRawDataSet( ref nStart, pData );
            ARMRaw.UnloadErrCnt = usRawDataSet( ref nStart, pData );
            nStart = 0x0240;
            // ODCCapability is printed with X4, so a value of 0x1A shows as "001Ah".
            ARMRaw.ODCCapability = bRawDataSet( ref nStart, pData );

            nStart = 0x0242;
            // The ODC delay and cycle fields are read consecutively from 0x0242 and printed in
            // decimal.
            ARMRaw.ODCDelayDefault= usRawDataSet( ref nStart, pData );
            ARMRaw.ODCCycle= uiRawDataSet( ref nStart, pData );
            ARMRaw.ODCDelayPORdefault = uiRawDataSet( ref nStart, pData );
            ARMRaw.ODCDelayCmdDefault= usRawDataSet( ref nStart, pData );

            nStart = 0x254;
            // Seven reference values read from 0x254. Three of them, the ODC scan time and the
            // short and extended self-test times, are printed in four-digit hex.
            ARMRaw.RefValforDSTCheckFlagCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.RefValforDSTPkfOverFllow = usRawDataSet( ref nStart, pData );
            ARMRaw.ReftimeforODCRndmScan = usRawDataSet( ref nStart, pData );
            ARMRaw.Reftimeforthoughput = usRawDataSet( ref nStart, pData );
            ARMRaw.ReftimeforShortSelftest = usRawDataSet( ref nStart, pData );
            ARMRaw.ReftimeforExtendSelftest = usRawDataSet( ref nStart, pData );
            ARMRaw.ReadScanSaveParid = usRawDataSet( ref nStart, pData );
            
            nStart = 0x0264;
            // The OD and ID read sizes are printed as the sequential read block sizes. The two
            // check-random entries follow them with no reset.
            ARMRaw.ShortTestODRdsize = uiRawDataSet( ref nStart, pData );
            ARMRaw.ShortTestIDRdsize = uiRawDataSet( ref nStart, pData );
            ARMRaw.AllselfTestReadsize = uiRawDataSet( ref nStart, pData );

            ARMRaw.CheckRdmEntryHours = usRawDataSet( ref nStart, pData );
            ARMRaw.CheckRdmEntryLBArage = usRawDataSet( ref nStart, pData );

            nStart = 0x0278;
            // ODCStatus is printed in hex with an h suffix.
            ARMRaw.ODCStatus = usRawDataSet( ref nStart, pData );

            nStart = 0x027C;
            // ODCTestComphour, ReadScanCurLBA and ODCReadScanStatus are read back to back from
            // 0x027C.
            ARMRaw.ODCTestComphour = uiRawDataSet( ref nStart, pData );

            ARMRaw.ReadScanCurLBA = ulRawDataSet( ref nStart, pData );

            ARMRaw.ODCReadScanStatus = bRawDataSet( ref nStart, pData );

            nStart = 0x028C;
            // The read-scan and self-test fields run consecutively from 0x028C. Only DELLDSTCurSeg
            // and rtcsaveRndRdST appear in the report.
            ARMRaw.ReadScanUncorrectableCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.SaveDSTNum = bRawDataSet( ref nStart, pData );
            ARMRaw.ShortDSTStatus = bRawDataSet( ref nStart, pData );
            ARMRaw.DELLDSTCurSeg = usRawDataSet( ref nStart, pData );
            ARMRaw.rtcsaveRndRdST = uiRawDataSet( ref nStart, pData );
            ARMRaw.GaldalorShortDSTTime = usRawDataSet( ref nStart, pData );
            ARMRaw.SaveDSTSegment = usRawDataSet( ref nStart, pData );
            ARMRaw.SaveDSTStasus = bRawDataSet(ref nStart,pData);
            
            nStart = 0x02A0;
            // Four index and sample bytes for the temperature histories, read consecutively from
            // 0x02A0.
            ARMRaw.tempShortTermIdx  = bRawDataSet(ref nStart,pData);
            ARMRaw.tempShortTermSample = bRawDataSet(ref nStart,pData);
            ARMRaw.tempLongDSTTermIdx = bRawDataSet(ref nStart,pData);
            ARMRaw.tempLongDSTTermSample = bRawDataSet(ref nStart,pData);
            
            
            // decode Block 0
            nStart = 0x0400;
            // SmartStatus bit 8 (mask 0x0100) chooses between enabled and disabled on the report's
            // Attribute Autosave line.
            ARMRaw.SmartStatus = uiRawDataSet( ref nStart, pData );
            ARMRaw.STStopCnt = uiRawDataSet( ref nStart, pData );
            // PowerOnHours holds a raw count, not hours. SetPowerOnHours, VendorSMARTOut and
            // GetCSVData each divide it by 1.25e6 and treat the quotient as tenths of a second.
            ARMRaw.PowerOnHours = ulRawDataSet( ref nStart, pData );
            nStart = 0x0410;
            // PwCycleCnt is shown in all three outputs: the report, the short log and CSV slot 3.
            ARMRaw.PwCycleCnt = uiRawDataSet( ref nStart, pData );
            nStart = 0x0418;
            ARMRaw.EndtoEndErr = ulRawDataSet( ref nStart, pData );
            nStart = 0x0428;
            ARMRaw.UncCntReport = uiRawDataSet( ref nStart, pData);
            ARMRaw.AirFlowTemp = usRawDataSet( ref nStart, pData );
            
            nStart = 0x0430;
            ARMRaw.GSenseErrLife = uiRawDataSet( ref nStart, pData );
            
            nStart = 0x0438;
            ARMRaw.PwOffRetractCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.LoadCycleCnt = uiRawDataSet( ref nStart, pData );
            // The lowest and highest temperatures are cast to short when printed, so their 16-bit
            // values appear signed.
            ARMRaw.LowestTemp = usRawDataSet( ref nStart, pData );
            ARMRaw.HighestTemp = usRawDataSet( ref nStart, pData );
            ARMRaw.miustemp = usRawDataSet( ref nStart, pData );
            //6B
            for( ushort uw = 0; uw < 9; uw++ )
            {
                // The nine distribution bins follow miustemp with no reset. The report prints them
                // in this index order under nine range labels.
                ARMRaw.TempDistribution[uw] = usRawDataSet( ref nStart, pData );
            } 
            nStart = 0x0458;
            // LastRecPoHour is in hours and LastRecPosec in tenths of a second. The report splits
            // the tenths into minutes (divide by 600) and seconds (remainder over 10).
            ARMRaw.LastRecPoHour = usRawDataSet( ref nStart, pData );
            ARMRaw.LastRecPosec = usRawDataSet( ref nStart, pData );
            ARMRaw.Avetemp = usRawDataSet( ref nStart, pData );
            nStart = 0x0460;
            // NumofSample and AccumulatedTemp are stored together with the worst value and the
            // 1440-minute and 1008-hour extremes.
            ARMRaw.NumofSample = uiRawDataSet( ref nStart, pData );
            ARMRaw.AccumulatedTemp = uiRawDataSet( ref nStart, pData );
            ARMRaw.WstofTemp = bRawDataSet( ref nStart, pData );
            ARMRaw.HighestTemp1440min = bRawDataSet( ref nStart, pData );
            ARMRaw.LowestTemp1440min =  bRawDataSet( ref nStart, pData );
            ARMRaw.HighestTemp1008hour = bRawDataSet( ref nStart, pData );
            ARMRaw.LowestTemp1008hour = bRawDataSet( ref nStart, pData );
            
            nStart = 0x0470;
            // Each gross error count is paired with its gross total count. Offsets are pinned at
            // 0x0470, 0x0474, 0x047C and 0x0484.
            ARMRaw.GrossSeekErrCnt = usRawDataSet( ref nStart, pData );
            nStart = 0x0474;
            ARMRaw.GrossSeekCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.GrossLoadErrCnt = usRawDataSet( ref nStart, pData );
            nStart = 0x047C;
            ARMRaw.GrossLoadCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.GrossSpinUpErroCnt = usRawDataSet( ref nStart, pData );
            nStart = 0x0484;
            ARMRaw.GrossSpinUpCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.TrackErrCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.SAOverrunCnt = usRawDataSet( ref nStart, pData );
            ARMRaw.DummySAMcnt = usRawDataSet( ref nStart, pData );
            ARMRaw.ServoUnexpecteventCnt = usRawDataSet( ref nStart, pData );
            
            // Paired partition counters. The report prints each pair as the part-1 value, a slash,
            // then the part-0 value.
            ARMRaw.CumulUnlockCnt1 = usRawDataSet( ref nStart, pData );
            ARMRaw.CumulUnlockCnt0 = usRawDataSet( ref nStart, pData );
            ARMRaw.CumulMisRdCnt1 = usRawDataSet( ref nStart, pData );
            ARMRaw.CumulMisRdCnt0 = usRawDataSet( ref nStart, pData );
            ARMRaw.RevCntPart1 = usRawDataSet( ref nStart, pData );
            ARMRaw.RevCntPart0 = usRawDataSet( ref nStart, pData );
            // LoadHr (hours) and LoadSecnt (tenths of a second) together give the loaded time that
            // the report breaks into days, hours, minutes and seconds.
            ARMRaw.LoadHr = uiRawDataSet(ref nStart, pData );
            ARMRaw.LoadSecnt = usRawDataSet( ref nStart, pData );

            nStart = 0x04A4;
            // LoadHoursCnt and the system-event time fields are read consecutively from 0x04A4.
            ARMRaw.LoadHoursCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.SystemEventhour = uiRawDataSet( ref nStart, pData );
            ARMRaw.SystemEventsec = usRawDataSet( ref nStart, pData) ;
            
            nStart = 0x04B4;
            // Compensation counters are read consecutively from 0x04B4.
            ARMRaw.ForceSeekCompCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.SweepCompCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.AutoODCCompCnt = usRawDataSet( ref nStart, pData );
            
            nStart = 0x04C0;
            ARMRaw.OverLimitCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.UnderLimitCnt = uiRawDataSet( ref nStart, pData );
            
            // The block and command counters follow the two limit counts with no reset. They feed
            // CSV slots 16 to 19 and the command count lines of the report.
            ARMRaw.RdBlockCnt = ulRawDataSet( ref nStart, pData );
            ARMRaw.WrBlockCnt = ulRawDataSet( ref nStart, pData );
            ARMRaw.RdCmdCnt = ulRawDataSet( ref nStart, pData );
            ARMRaw.WrCmdCnt = ulRawDataSet( ref nStart, pData );
            ARMRaw.D2HSignatureFIScnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.AsyncSignalRecoveryCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.RetryRevoCnt = uiRawDataSet( ref nStart, pData );
            

            nStart = 0x04F8;
            // CRC and non-CRC error counts and the reset and recovery counts are read from 0x04F8.
            ARMRaw.CRCErr = usRawDataSet( ref nStart, pData ) ;
            ARMRaw.nonCRCErr = usRawDataSet( ref nStart, pData );
            ARMRaw.ComResetCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.ASREventsCnt = uiRawDataSet( ref nStart, pData );
            
            nStart = 0x0508;
            // The written and read LBA totals are read back to back from 0x0508.
            ARMRaw.TotalLBAWrittenCnt = ulRawDataSet( ref nStart, pData );
            ARMRaw.TotalLBAReadCnt = ulRawDataSet( ref nStart, pData );
            
            nStart = 0x0524;
            // Five counters are read from 0x0524. This is the last group for models or levels that
            // skip the altitude block.
            ARMRaw.RdRecoveryAttemptCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.CmdTimepoutResetCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.CRCErrRateTotalCnt = uiRawDataSet( ref nStart, pData );
            ARMRaw.OverTempLimitTime = uiRawDataSet( ref nStart, pData );
            ARMRaw.UnderTempLimitTime = uiRawDataSet( ref nStart, pData );

            // Altitude Sense Info dump and data compensation
            if( (m_SecurityLevel>=20) && (m_Hddinfo.ModelType == 44) )
            {
                // Altitude-sense pages start at 0x0600 and are read with no further cursor resets.
                // Every page's position therefore depends on the exact sequence of reads before it
                // within this block.
                nStart = 0x0600;

                int AsensPageCount  = 0;
                int OuterIdx        = 0;
                int InnerIdx        = 0;

                for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                {
                    for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                    {
                        // InnerIdx is the outer loop, so the stream fills [p,0,0], [p,1,0],
                        // [p,2,0], [p,3,0], then [p,0,1] and so on. Swapping the loops would
                        // transpose the table.
                        ARMRaw.iASharmonicTable     [AsensPageCount,OuterIdx,InnerIdx] = (int)uiRawDataSet( ref nStart, pData );
                    }
                }
                ARMRaw.uiAsTimeStamp                [AsensPageCount] = uiRawDataSet( ref nStart, pData );
                // The short cast makes the 16-bit value signed. For example, 0xFFF6 is stored as
                // -10.
                ARMRaw.sASdrv_temp                  [AsensPageCount] = (short)usRawDataSet( ref nStart, pData );
                ARMRaw.usAsRingSpeed                [AsensPageCount] = usRawDataSet( ref nStart, pData );
                // Status Table
                for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                {
                    for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                    {
                        // Page 0 reads only the harmonic and status tables. Its delta clearance,
                        // lube, average and compensation entries keep whatever the record held
                        // after Reset, yet the report still prints page 0's average and
                        // compensation.
                        ARMRaw.usAsStatusTable          [AsensPageCount,OuterIdx,InnerIdx] = usRawDataSet( ref nStart, pData );
                    }
                }
                ARMRaw.usAsSenceFlag                [AsensPageCount] = usRawDataSet( ref nStart, pData );
                //--------------------------------------------------------------
                // Set Altitude Sence 2 Page
                //--------------------------------------------------------------
                AsensPageCount = 1;
                //--------------------------------------------------------------
                // Harmonic Table
                //--------------------------------------------------------------
                for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                {
                    for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                    {
                        // Page 1 starts with a harmonic table exactly like page 0, then adds the
                        // delta clearance fields that page 0 lacks.
                        ARMRaw.iASharmonicTable     [AsensPageCount,OuterIdx,InnerIdx] = (int)uiRawDataSet( ref nStart, pData );
                    }
                }
                ARMRaw.uiAsTimeStamp                [AsensPageCount] = uiRawDataSet( ref nStart, pData );
                ARMRaw.sASdrv_temp                  [AsensPageCount] = (short)usRawDataSet( ref nStart, pData );
                ARMRaw.usAsRingSpeed                [AsensPageCount] = usRawDataSet( ref nStart, pData );
                // Delta Clr Table
                for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                {
                    for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                    {
                        // The delta clearance table is filled in the same InnerIdx-outer order as
                        // the harmonic table.
                        ARMRaw.iASdeltaClrTalbe         [AsensPageCount,OuterIdx,InnerIdx] = usRawDataSet( ref nStart, pData );
                    }
                }
                // AltSense Tack Value
                for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                {
                    // Four tack values are read per page and stored signed via the short cast.
                    ARMRaw.sAsLubePickUpValTable         [AsensPageCount,OuterIdx] = (short)usRawDataSet( ref nStart, pData );
                }
                // Delta Clr Average
                ARMRaw.sAsdeltaClrAve                [AsensPageCount] = (short)usRawDataSet( ref nStart, pData );
                
                // Delta Clr Compensation
                for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                {
                    // Two compensation entries per page. The report labels index 0 as OD and index
                    // 1 as ID.
                    ARMRaw.sAsCompensateClrAve          [AsensPageCount,InnerIdx] = (short)usRawDataSet( ref nStart, pData );
                }
                // Status Table
                for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                {
                    for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                    {
                        ARMRaw.usAsStatusTable          [AsensPageCount,OuterIdx,InnerIdx] = usRawDataSet( ref nStart, pData );
                    }
                }
                ARMRaw.usAsSenceFlag                [AsensPageCount] = usRawDataSet( ref nStart, pData );


                ///-------------------------------------------------------
                /// P2 ~ P6 Information for future Use
                ///-------------------------------------------------------
                for( AsensPageCount = 2; AsensPageCount<7; AsensPageCount++ )
                {
                    // Pages 2 through 6 use page 1's layout without the harmonic table. That is
                    // five pages, read in turn, after which the cursor sits past page 6.
                    ARMRaw.uiAsTimeStamp                [AsensPageCount] = uiRawDataSet( ref nStart, pData );
                    ARMRaw.sASdrv_temp                  [AsensPageCount] = (short)usRawDataSet( ref nStart, pData );
                    ARMRaw.usAsRingSpeed                [AsensPageCount] = usRawDataSet( ref nStart, pData );
                    //--------------------------------------------------------------
                    // Delta Clr Table
                    for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                    {
                        for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                        {
                            ARMRaw.iASdeltaClrTalbe     [AsensPageCount,OuterIdx,InnerIdx] = usRawDataSet( ref nStart, pData );
                        }
                    }
                    // AltSense Tack Value
                    for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                    {
                        ARMRaw.sAsLubePickUpValTable    [AsensPageCount,OuterIdx] = (short)usRawDataSet( ref nStart, pData );
                    }
                    // Delta Clr Average
                    ARMRaw.sAsdeltaClrAve               [AsensPageCount] = (short)usRawDataSet( ref nStart, pData );
                    // Delta Clr Compensation
                    for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                    {
                        ARMRaw.sAsCompensateClrAve      [AsensPageCount,InnerIdx] = (short)usRawDataSet( ref nStart, pData );
                    }
                    // Status Table
                    for( InnerIdx = 0; InnerIdx < 2; InnerIdx++ )
                    {
                        for( OuterIdx = 0; OuterIdx < 4; OuterIdx++ )
                        {
                            ARMRaw.usAsStatusTable  [AsensPageCount,OuterIdx,InnerIdx] = usRawDataSet( ref nStart, pData );
                        }
                    }
                    // One flag per page, printed by the report as four hex digits.
                    ARMRaw.usAsSenceFlag            [AsensPageCount] = usRawDataSet( ref nStart, pData );
                    //--------------------------------------------------------------
                }//End for(AsensPageCount=2; AsensPageCount<7; AsensPageCount++)
            }
            
            

            // Power on Information
            SetPowerOnHours();
        }

        /// <summary>
        /// Builds the full text report from ARMRaw by string concatenation, ending every line with
        /// CR LF. It reads only the record and the security level, so it repeats the last decode's
        /// values until the next decode runs.
        /// </summary>
        public override string VendorSMARTOut()
        {      
            string strEnvelopTemp;
            string strHeadRecTime;
            string strSinupwrcnt;
            string strSinupTM;
            string strLoadtime;

            // These are constant texts placed in parentheses after the second and third entries of
            // several cumulative triplets. They are not read from the drive.
            strEnvelopTemp = "5";
            strHeadRecTime = "12A05Fh";
            strSinupwrcnt = "50000";
            strSinupTM = "50";
            strLoadtime = "1F40h";

            string temp;
            temp = "";
            temp +="  +------------------------------------------------------------------------------+\r\n";
            temp +="  |                        S.M.A.R.T. persistent raw data                        |\r\n";
            temp +="  +------------------------------------------------------------------------------+\r\n";

            // Tests bit 8 of SmartStatus, as set during decoding at 0x0400.
            if( ( ARMRaw.SmartStatus & 0x0100) == 0x0100 )
            {
                temp += "      Attribute Autosave            : enabled\r\n";
            }
            else
            {
                temp += "      Attribute Autosave            : disabled\r\n";
            }

            temp += "      Power cycle count             : " + ((ARMRaw.PwCycleCnt)). ToString( "" ) + "\r\n";
            temp += "      Start/stop count              : " + ((ARMRaw.STStopCnt))	. ToString( "" ) + "\r\n";
            // Triplet layout: entry 0 (partner count), then entry 1 and entry 2 each with a fixed
            // suffix. For example, CumulSpinuprawCnt {3,1,0} with SpinUpCntinPart0 = 120 prints
            // "3(120) 1(5) 0(5) ".
            temp += "      Total spinup time             : " + ((ARMRaw.CumulSpinuprawCnt[0]))			. ToString( "" ) + "(" + ((ARMRaw.SpinUpCntinPart0))	. ToString( "" ) + ") " +	((ARMRaw.CumulSpinuprawCnt[1]))	. ToString( "" ) + "(" + strEnvelopTemp + ") " +	((ARMRaw.CumulSpinuprawCnt[2]))		+ "(" + strEnvelopTemp + ") " + "\r\n";
            temp += "      Last spinup time              : " + (ARMRaw.LastSpinUptime * 100)				+ " ms\r\n";
            temp += "      Spin refernce                 : " + (ARMRaw.SpinUpRefVal).ToString()			+ "\r\n";
            temp += "      Total spin retries            : " + ((ARMRaw.CumulSpinUpRetrycnt[0]))	. ToString( "" ) + "(" + ((ARMRaw.SpinupCntCumuPart0))	. ToString( "" ) + ") " +	((ARMRaw.CumulSpinUpRetrycnt[1]))	. ToString( "" ) + "(" + strEnvelopTemp + ") " + 	((ARMRaw.CumulSpinUpRetrycnt[2]))	. ToString( "" ) + "(" + strEnvelopTemp + ") " + "\r\n";
            temp += "      Last spin retry count         : " + ((ARMRaw.SpinupLastRetry))	. ToString( "" ) + "\r\n";
            // The block count is printed in hex with an h suffix, so 255 becomes "FFh".
            temp += "      Read error count              : " + ((ARMRaw.CumulRdErrCnt[0]))				. ToString( "" ) + "(" + ((ARMRaw.NumofblksRdinPart0))	.ToString("X") + "h) " + ((ARMRaw.CumulRdErrCnt[1]))	. ToString( "" ) + "(" + strHeadRecTime + ") " +	((ARMRaw.CumulRdErrCnt[2]))			+ "(" + strHeadRecTime + ") " + "\r\n";
            // The G-sensor line is finished by the next statement, which appends the last
            // parenthesised suffix and the CR LF.
            temp += "      G-Sense Error Count           : " + ((ARMRaw.GsansorCumu[2]))       . ToString( "" ) + "(" + ((ARMRaw.WriteBlockCntCumu))	. ToString( "" ) + ") " + ((ARMRaw.GsansorCumu[1]))	. ToString( "" ) + "("+ (strHeadRecTime)	. ToString( ) + ") " + ((ARMRaw.GsansorCumu[0]))	. ToString( "" ) ;
            temp += "(" + (strHeadRecTime) .ToString() + ")"+"\r\n";
            temp += "      Seek error count              : " + ((ARMRaw.CumulSeekErrCnt[0]))			. ToString( "" ) + "(" + ((ARMRaw.SeekcntinCumulated))	. ToString( "" ) + ") " +	((ARMRaw.CumulSeekErrCnt[1]))		. ToString( "" ) + "(" + strSinupwrcnt + ") " + 	((ARMRaw.CumulSeekErrCnt[2]))		. ToString( "" ) + "(" + strSinupwrcnt + ") " + "\r\n";
            // Only bit 0 of CRCErrFlag decides this line; other bits are ignored.
            if( ( ARMRaw.CRCErrFlag & 0x01) == 0x01)
            {
                temp += "      Ultra DMA flag                : ultra was done\r\n";
            }
            else
            {
                temp += "      Ultra DMA flag                : no ultra\r\n";
            }
            temp += "      CRC error count               : " + ((ARMRaw.CumulCRCErrCnt[0]))			. ToString( "" ) + "(" + ((ARMRaw.NumofBlksUltraDMAinPart0))	. ToString("X") + "h) " + ((ARMRaw.CumulCRCErrCnt[1]))		. ToString( "" ) + "(" + strLoadtime + ") " +	((ARMRaw.CumulCRCErrCnt[2]))			+ "(" + strLoadtime + ") " + "\r\n";
            temp += "      Total CRC error count         : " + ((ARMRaw.TotalofCRCErr))				. ToString( "" )		+ "\r\n";

            double	HourScale;
            int		PowerOnHours;
            int		sGivenSec;
            int		sGivenMin;	
            int		DayHour,PowerOnDays;

            // Trace: a quotient of 936,123 tenths gives seconds 93612 % 60 = 12, minutes (93612 /
            // 60) % 60 = 0, hours 936123 / 36000 = 26, and from that 2 hours into day 1.
            HourScale 				= 1.25e6;
            PowerOnHours			= (int)(ARMRaw.PowerOnHours / HourScale);
            sGivenSec = (PowerOnHours/10) % 60;
            sGivenMin = (PowerOnHours/10/60) % 60;
            // This local PowerOnHours is an int that hides the inherited array of the same name.
            // Here it goes from tenths of a second to whole hours.
            PowerOnHours		/= (3600*10);
            DayHour = PowerOnHours % 24;
            PowerOnDays = PowerOnHours /24;

            // The seconds figure is minutes × 60 + seconds past the hour, so the tenths digit is
            // dropped. The trace above prints "26 hours / 12 sec (1 day(s),2:0.12)".
            temp +="      Power on hours                : " + PowerOnHours.ToString("") + " hours / " + (sGivenMin*60 + sGivenSec) + " sec (" + PowerOnDays + " day(s)," + DayHour + ":" + sGivenMin +"."+ sGivenSec +")\r\n";

            // Loaded time example: LoadHr 50 and LoadSecnt 7385 give 2 days, hour 02, minute 7385
            // / 600 = 12 and second (7385 % 600) / 10 = 18. The D2 formats pad these as
            // "02:12.18".
            PowerOnDays			= (int)(ARMRaw.LoadHr / 24);
            DayHour = (int)(ARMRaw.LoadHr % 24);
            sGivenMin = ARMRaw.LoadSecnt/600;
            sGivenSec = (ARMRaw.LoadSecnt % 600)/10;

            temp +="      Loaded hours                  : "+ ((ARMRaw.LoadHr)).ToString("") + " hours / " + ((ARMRaw.LoadSecnt )/10) + " sec ("
                + PowerOnDays  + " day(s)," + DayHour.ToString("D2") + ":" + sGivenMin.ToString("D2") +"."+ sGivenSec.ToString("D2")+")\r\n";

            temp +="      Load/unload count             : " + ARMRaw.LoadCycleCnt.ToString() + "\r\n";
            temp +="      Power-off retract count       : " + ARMRaw.PwOffRetractCnt.ToString() + "\r\n";
            temp +="      Emergency unload count        : " + ARMRaw.EmgncyUnloadCnt.ToString() + "\r\n";
            temp +="      Push outer count              : " + ARMRaw.PushOuterLoadCnt.ToString() + "\r\n";

            temp +="      Total load retry count        : " + ARMRaw.CumuLoadRetryCnt[0].ToString() + "(" + ARMRaw.CumuLoadCntPart0.ToString() + ") " + ARMRaw.CumuLoadRetryCnt[1].ToString() + "(" + strSinupTM + ") " + ARMRaw.CumuLoadRetryCnt[2].ToString() + "(" + strSinupTM + ") " + "\r\n";
            temp +="      Last load retry count         : " + ARMRaw.LastLoadRetryCnt.ToString() + "\r\n";

            temp +="      Total load-in time            : " + ARMRaw.CumuLoadTime[0].ToString() + " " + ARMRaw.CumuLoadTime[1].ToString() + " " + ARMRaw.CumuLoadTime[2].ToString()+ "\r\n";
            // As with spin-up, one count is printed as 100 ms.
            temp +="      Last load-in time             : " + (ARMRaw.LastLoadTime * 100)+ " ms\r\n";

            temp +="      Read Scan Uncorr. Error       : " + ARMRaw.RdScanUncorErrCnt.ToString("") + "\r\n";
            temp +="      ODC Status                    : " + ARMRaw.ODCStatus.ToString("X") + "h\r\n"; 
            temp +="      ODC Runtime                   : " + ARMRaw.ODCRuntime.ToString("X") + "h\r\n";
            temp +="      ODC Sequential Seek           : " + ARMRaw.ODCSeekTime.ToString("X") + "h\r\n";
            // The X4 formats always show at least four hex digits, unlike the plain X used for ODC
            // status, runtime and seek.
            temp +="      ODC Capabirity                : " + ARMRaw.ODCCapability.ToString("X4") + "h\r\n";
            temp +="      Reference time for ODC Rd Scan: " + ARMRaw.ReftimeforODCRndmScan.ToString("X4") + "h\r\n";
            temp +="      Reference time for Short Self : " + ARMRaw.ReftimeforShortSelftest.ToString("X4") + "h\r\n";
            temp +="      Reference time for Ext Self   : " + ARMRaw.ReftimeforExtendSelftest.ToString("X4") + "h\r\n";
            
            temp +="      Total Seek Error Count        : " + ARMRaw.GrossSeekErrCnt.ToString("") + "\r\n";
            temp +="      Total Seek Count              : " + ARMRaw.GrossSeekCnt.ToString("") + "\r\n";
            temp +="      Total Load Error Count        : " + ARMRaw.GrossLoadErrCnt.ToString("") + "\r\n";
            temp +="      Total Load Count              : " + ARMRaw.GrossLoadCnt.ToString("") + "\r\n";
            temp +="      Total Spinup Error Count      : " + ARMRaw.GrossSpinUpErroCnt.ToString("") + "\r\n";
            temp +="      Total Spinup Count            : " + ARMRaw.GrossSpinUpCnt.ToString("") + "\r\n";
            temp +="      Track Error Count             : " + ARMRaw.TrackErrCnt.ToString("") + "\r\n";
            temp +="      SA Over Run Count             : " + ARMRaw.SAOverrunCnt.ToString("") + "\r\n";
            
            temp +="      Cumulated Unlock Count        : " + ARMRaw.CumulUnlockCnt1.ToString("") + " / " + ARMRaw.CumulUnlockCnt0.ToString("") + "\r\n";
            temp +="      Cumulated Misread Count       : " + ARMRaw.CumulMisRdCnt1.ToString("")  + " / " + ARMRaw.CumulMisRdCnt0.ToString("") + "\r\n";
            temp +="      Revolution Count partition    : " + ARMRaw.RevCntPart1.ToString("") + " / " + ARMRaw.RevCntPart0.ToString("") + "\r\n";
            temp +="      Sys ECC Host on the Crct Cnt  : " + ARMRaw.ECCHostCrctCnt.ToString("") + "\r\n";
            temp +="      Sys ECC Host LBA Err Cnt      : " + ARMRaw.ECCHostLBAErrCnt.ToString("") + "\r\n";
            temp +="      Sys ECC Host Uncor. Err Cnt   : " + ARMRaw.ECCHostUncorErrCnt.ToString("") + "\r\n";

            temp +="      VCO Reset Count               : " + ARMRaw.VcoResetCnt.ToString("") + "\r\n";
            temp +="      Self Reset Count              : " + ARMRaw.SelfresetCnt.ToString("") + "\r\n";

            temp +="      Flash ROM Correction Count    : " + ARMRaw.FromCorrectionCount.ToString("") + "\r\n";
            temp +="      Flash ROM Latest Data         : " + ARMRaw.LatestCorrectiondata.ToString("") + "\r\n";
            temp +="      Flash ROM Latest Location     : " + ARMRaw.LatestCorrectionLocation.ToString("") + "\r\n";
            temp +="      D-DST_CurSeg                  : " + ARMRaw.DELLDSTCurSeg.ToString("") + "\r\n";
            temp +="      rtc_save_RndRdST              : " + ARMRaw.rtcsaveRndRdST.ToString("") + "\r\n";

            temp +="      Read  Command Count           : " + ARMRaw.RdCmdCnt.ToString("") + "\r\n";
            temp +="      Write Command Count           : " + ARMRaw.WrCmdCnt.ToString("") + "\r\n";
            temp +="      PFAD_RdBlk_Sum                : " + ARMRaw.RdBlockCnt.ToString("") + "\r\n";
            temp +="      PFAD_WrBlk_Sum                : " + ARMRaw.WrBlockCnt.ToString("") + "\r\n";
            temp +="      Seq Rd Blks OD Size           : " + ARMRaw.ShortTestODRdsize.ToString("") + "\r\n";
            temp +="      Seq Rd Blks ID Size           : " + ARMRaw.ShortTestIDRdsize.ToString("") + "\r\n";
            temp +="      ODCdelayDefault               : " + ARMRaw.ODCDelayDefault.ToString("") +"\r\n";
            temp +="      ODCdelayPORDefault            : " + ARMRaw.ODCDelayPORdefault.ToString("") + "\r\n";
            temp +="      ODCdelayCmdDefault            : " + ARMRaw.ODCDelayCmdDefault.ToString("") + "\r\n";
            temp +="      ODCCycle                      : " + ARMRaw.ODCCycle.ToString("") + "\r\n";
            temp +="      Host System ECC Err           : " + ARMRaw.ECCHostCrctCnt.ToString("") + "\r\n";
            temp +="      Host System Err UnRcv         : " + ARMRaw.ECCHostUncorErrCnt.ToString("") + "\r\n";
            temp +="      Host System ECC LBA Err Count : " + ARMRaw.ECCHostLBAErrCnt.ToString("") + "\r\n";

            temp +="\r\n";
            temp +="      ----- End to End Error Count----\r\n";
            temp +="      Read  Err Cnt         : " + ARMRaw.EndtoEndRdErrCnt.ToString("") + "\r\n";
            temp +="      Write Err Cnt         : " + ARMRaw.EndtoEndWrErrCnt.ToString("") + "\r\n";
            temp +="      Host Unrecoverd Err   : " + ARMRaw.EndtoEndHostUnrecoveredErrCnt.ToString("") + "\r\n";
            temp +="      Drive Recoverd Err    : " + ARMRaw.EndtoEndDriveRecoveredErrCnt.ToString("") + "\r\n";
            temp +="      Drive Unrecoverd Err  : " + ARMRaw.EndtoEndDriveUnrecoveredErrCnt.ToString("") + "\r\n";
            temp +="      Drive Force Write     : " + ARMRaw.EndtoEndDriveForceWriteCnt.ToString("") + "\r\n";
            temp +="      One after Another Rec : " + ARMRaw.EndtoEndOneAfterAnotherRec.ToString("") + "\r\n";
            
            temp +="\r\n";
            temp += "      --- Temperature Distribution --- \r\n";
            // Same breakdown as loaded hours, but without D2 padding, so minute 5 and second 3
            // print as "5.3".
            PowerOnDays = ARMRaw.LastRecPoHour / 24;
            DayHour = ARMRaw.LastRecPoHour % 24;
            sGivenMin = ARMRaw.LastRecPosec / 600;
            sGivenSec = (ARMRaw.LastRecPosec % 600)/10;
            temp += "      Last Time Recorded            : " + ARMRaw.LastRecPoHour.ToString("") + " hours / " + ((ARMRaw.LastRecPosec )/10) + " sec (" + ( PowerOnDays ) + " day(s)," + (DayHour ) + ":" + ( sGivenMin )+"."+ ( sGivenSec )+")\r\n";
            temp +="       <5-C 5..14 15..24 25..34 35..44 45..54 55..64 65..74 >75-C\r\n";
            // The arguments are already strings, so the numeric pattern has no effect and only the
            // width applies. It right-aligns the first three bins in 5 characters and the rest in
            // 6.
            temp +="      " + string.Format("{0,5:####0}",ARMRaw.TempDistribution[0].ToString(""))
            + " " + string.Format("{0,5:####0}",ARMRaw.TempDistribution[1].ToString(""))+" "
            + string.Format("{0,5:####0}",ARMRaw.TempDistribution[2].ToString(""))+" "
            + string.Format("{0,6:####0}",ARMRaw.TempDistribution[3].ToString(""))+" "
            + string.Format("{0,6:####0}",ARMRaw.TempDistribution[4].ToString(""))+" "
            + string.Format("{0,6:####0}",ARMRaw.TempDistribution[5].ToString(""))+" "
            + string.Format("{0,6:####0}",ARMRaw.TempDistribution[6].ToString(""))+" "
            + string.Format("{0,6:####0}",ARMRaw.TempDistribution[7].ToString(""))+" "
            + string.Format("{0,6:####0}",ARMRaw.TempDistribution[8].ToString(""))+ "\r\n";

            temp +="      Averaged Temperature          : "	+((ARMRaw.Avetemp))			.ToString("") + "\r\n";

            temp +="      " +"\r\n";
            temp += "         --- Worst Attribute Values ---" + "\r\n";
            // The short cast shows the 16-bit temperature as signed. The Lowest line below and the
            // short log do the same.
            temp +="      Highest Temperature           : "   	+((short)ARMRaw.HighestTemp)		.ToString("") + "\r\n";
            temp +="      Lowest Temperature            : "		+((short)ARMRaw.LowestTemp)			.ToString("") + "\r\n";
            temp +="      Reassign                      : "     + ARMRaw.WstValofReasSecCnt		.ToString("") + "\r\n";
            temp +="      Throughput                    : "		+ (ARMRaw.WstValforThroughputODC)	.ToString("") + "\r\n";
            temp +="      Seek Time                     : "		+ ((ARMRaw.WstValofSeekTimeODC))	.ToString("") + "\r\n";
            temp +="      Spin Time                     : "		+ ((ARMRaw.WstValforSpinUp))		.ToString("") + "\r\n";
            temp +="      Spin Retry                    : "     + ARMRaw.WstValofSpinupRetry		.ToString("") + "\r\n";
            temp +="      Read Error                    : "     + ARMRaw.WstValofRdErrRate			.ToString("") + "\r\n";
            temp +="      Seek Error                    : "     + ARMRaw.WstValforSeekErrate		.ToString("") + "\r\n";
            temp +="      Load Retry                    : "		+ ARMRaw.WstLoadRetryVal			.ToString("") + "\r\n";
            temp +="      Load In Time                  : "		+ ARMRaw.WstValofLoadTime			.ToString("") + "\r\n";
            temp +="      CRC Error                     : "		+ ( ARMRaw.WstValforCRCErr)			.ToString("") + "\r\n";
            temp +="      Pending Sector                : "		+ ARMRaw.WstforPendSecorCnt			.ToString("") + "\r\n";
            temp +="      Scan Uncorrect.               : " + ARMRaw.WstforRdScanUncor				.ToString("") + "\r\n";
            temp +="      Realloc Event                 : "		+ ARMRaw.WstValofReallcatedEvtCnt	.ToString("") + "\r\n";
            temp +="      Head Amplitude                : "	+ ARMRaw.WstforHeadAMP					.ToString("") + "\r\n";
            temp +="      " +"\r\n";
            //=================================================================================================
            //Display ALS Information when Security Level is 20 or higher
            
            if( m_SecurityLevel>=20 )
            {
                temp +="         --- Allitude Sense Infomation ---" + "\r\n";
                // The loop covers pages 0 through 5, using the page index as a byte.
                for( byte i=0; i<6; i++)
                {
                    temp +="     Page["+ i +"]" + "\r\n";
                    
                    temp +="      Time Stamp            : "	+ ARMRaw.uiAsTimeStamp[i]		+ "\r\n";
                    temp +="      Temperature           : "	+ ARMRaw.sASdrv_temp[i]			+ "\r\n";
                    temp +="      Ring Speed            : "	+ ARMRaw.usAsRingSpeed[i]		+ "\r\n";
                    temp +="      Altitude Value        : "	+ ARMRaw.sAsdeltaClrAve[i]		+ "\r\n";
                    temp +="      Delta Clr Compens [OD]: "	+ ARMRaw.sAsCompensateClrAve[i,0]	+ "\r\n";
                    temp +="      Delta Clr Compens [ID]: "	+ ARMRaw.sAsCompensateClrAve[i,1]	+ "\r\n";
                    temp +="      ALS Status Flag       : "	+ ARMRaw.usAsSenceFlag[i].ToString("X4")	+ "h\r\n";
                    temp +="      " +"\r\n";
                }
            }
            //=================================================================================================

            return temp;
        }

        /// <summary>
        /// Produces a short summary. Power-on hours come from the inherited PowerOnHours[0], which
        /// only SetPowerOnHours fills, so a decode must come first; the value is whole hours with
        /// no seconds part.
        /// </summary>
        public override String VendorSMARTStdLogOut()
        {
            string sBuffer ="";
            //Power on time
            sBuffer += "      Power on hours                : " + this.PowerOnHours[0].ToString("") + "\r\n"; 
            //Power cycle
            sBuffer += "      Power cycle count             : " + ((ARMRaw.PwCycleCnt))			. ToString( "" ) + "\r\n";
            sBuffer += "      Start/stop count              : " + ((ARMRaw.STStopCnt))			. ToString( "" ) + "\r\n";
            sBuffer += "      Load count                    : " + ARMRaw.LoadCycleCnt.ToString("") + "\r\n";
            sBuffer += "      CRC error count               : " + ((ARMRaw.TotalofCRCErr))		. ToString( "" )		+ "\r\n";
            sBuffer += "      Highest Temperature (deg)     : "      	+((short)ARMRaw.HighestTemp)			.ToString("") + "\r\n";
            sBuffer +="      Lowest Temperature (deg)      : "		+((short)ARMRaw.LowestTemp)				.ToString("") + "\r\n";
            return sBuffer;
        }


        /// <summary>
        ///  Get Raw Data Structure for StandAlone using 
        /// Decoding PersistentDecode has prepared for Drive type Jupiter,Saturn, ... etc
        /// Data Passing Order. 
        /// </summary>
        /// <returns>Object Type of SMART Raw Data Structure</returns>
        public override Object GetDecodedData()
        {
            // Publishes the record from the latest decode through the inherited DecodedData field
            // and returns it as an Object for the caller to cast back.
            DecodedData = ARMRaw;
            return DecodedData;
        }


        /// <remarks>
        /// ARMRpt.CSVData[ 0] = PowerUpHours
        /// ARMRpt.CSVData[ 1] = LoadHr;
        /// ARMRpt.CSVData[ 2] = SpinUpCntinPart0
        /// ARMRpt.CSVData[ 3] = PwCycleCnt
        /// ARMRpt.CSVData[ 4] = STStopCnt
        /// ARMRpt.CSVData[ 5] = LoadCycleCnt
        /// ARMRpt.CSVData[ 6] = CumuLoadRetryCnt[0] + CumuLoadRetryCnt[1]
        /// ARMRpt.CSVData[ 7] = PwOffRetractCnt
        /// ARMRpt.CSVData[ 8] = EmgncyUnloadCnt
        /// ARMRpt.CSVData[ 9] = 0
        /// ARMRpt.CSVData[10] = PushOuterLoadCnt
        /// ARMRpt.CSVData[11] = TotalofCRCErr
        /// ARMRpt.CSVData[12] = 0
        /// ARMRpt.CSVData[13] = HighestTemp
        /// ARMRpt.CSVData[14] = LowestTemp
        /// ARMRpt.CSVData[15] = 0
        /// ARMRpt.CSVData[16] = RdBlockCnt
        /// ARMRpt.CSVData[17] = WrBlockCnt
        /// ARMRpt.CSVData[18] = RdCmdCnt
        /// ARMRpt.CSVData[19] = WrCmdCnt
		/// ARMRpt.CSVData[20] = TempDistribution[9]
		/// ARMRpt.CSVData[21] = FFSWorkCnt
		/// ARMRpt.CSVData[22] = AveTmp
        /// </remarks>
        public override void GetCSVData( ref ArrayList CSVData )
        {
            // Writes 23 slots by index. An ArrayList indexer does not grow the list, so the caller
            // must pass one with at least 23 entries or an ArgumentOutOfRangeException is thrown.
            // Slots hold differently typed boxed values, so readers must unbox each slot as its
            // own type.
            double HourScale;
            ulong PowerUpHours;

            HourScale = 1.25e6;
            // This is the same conversion as SetPowerOnHours[0]: a raw value of 45e9 gives 36000
            // tenths, and 36000 / 10 / 3600 gives 1 hour.
            PowerUpHours = (uint)(this.ARMRaw.PowerOnHours / HourScale);
            PowerUpHours = (uint)( PowerUpHours / 10 / 3600 );

            CSVData[ 0] = PowerUpHours;
            CSVData[ 1] = (ulong)this.ARMRaw.LoadHr;
            CSVData[ 2] = (ulong)this.ARMRaw.SpinUpCntinPart0;
            CSVData[ 3] = (ulong)this.ARMRaw.PwCycleCnt;
            CSVData[ 4] = (ulong)this.ARMRaw.STStopCnt;
            CSVData[ 5] = (ulong)this.ARMRaw.LoadCycleCnt;
            // Only the first two load-retry entries are summed; index 2 is left out.
            CSVData[ 6] = (ulong)(this.ARMRaw.CumuLoadRetryCnt[0] + this.ARMRaw.CumuLoadRetryCnt[1]);
            CSVData[ 7] = (ushort)this.ARMRaw.PwOffRetractCnt;
            CSVData[ 8] = this.ARMRaw.EmgncyUnloadCnt;
            // Placeholder slots. Slot 9 holds a boxed ushort zero while slots 12 and 15 hold ulong
            // zeros, which matters to code that unboxes them.
            CSVData[ 9] =(ushort)0;
            CSVData[10] = this.ARMRaw.PushOuterLoadCnt;
            CSVData[11] = (ulong)this.ARMRaw.TotalofCRCErr;
            CSVData[12] = 0ul;
            CSVData[13] = this.ARMRaw.HighestTemp;
            CSVData[14] = this.ARMRaw.LowestTemp;
            CSVData[15] = 0ul;
            CSVData[16] = this.ARMRaw.RdBlockCnt;
            CSVData[17] = this.ARMRaw.WrBlockCnt ;
            CSVData[18] = this.ARMRaw.RdCmdCnt;
            CSVData[19] = this.ARMRaw.WrCmdCnt;
            // Stores the whole nine-bin array as a single slot rather than one bin value.
            CSVData[20] = this.ARMRaw.TempDistribution;
        	CSVData[21] = this.ARMRaw.FFSWorkCnt;
        	CSVData[22] = (ulong)this.ARMRaw.Avetemp;
        }

        /// <summary>
        /// Splits the raw power-on count into PowerOnHours[0] (whole hours) and PowerOnHours[1]
        /// (tenths of a second past that hour). Example: a quotient of 37234 tenths gives 3723 s,
        /// so hour 1, minute 2, second 3, tenth 4, and [1] = 3·10 + 2·600 + 4 = 1234.
        /// </summary>
        public override void SetPowerOnHours()
        {           
            double HourScale;
            ulong PowerUpHours;
            ulong PowerUpMilliSecond;
            ulong GivenSec, GivenMin, GivenHour;

            HourScale = 1.25e6;
            // The quotient is truncated toward zero to an unsigned 32-bit count of tenths of a
            // second.
            PowerUpHours = (uint)(this.ARMRaw.PowerOnHours / HourScale);
            
            // The last decimal digit is the tenths part, which is added back unchanged in [1].
            PowerUpMilliSecond = (uint)PowerUpHours % 10;

            GivenSec = (uint)(PowerUpHours /10) % 60;          
            GivenHour = (uint)(PowerUpHours / 10) / 3600;
 
            GivenMin = ((uint)(PowerUpHours/10) / 60) % 60;

            PowerOnHours[0] = GivenHour;
            // Recombining seconds, minutes and tenths gives a single tenths-of-a-second offset
            // within the hour, from 0 up to 35999.
            PowerOnHours[1] = GivenSec * 10 + GivenMin * 600 + PowerUpMilliSecond;
        }

    } // End of class JupiterKVSMART
} // End of namespace NorteVex.SMARTPersistent
