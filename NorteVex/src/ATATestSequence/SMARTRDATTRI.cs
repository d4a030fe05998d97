/*
 * Runs one SMART attribute step against an ATA drive. It unlocks a vendor SMART mode and reads
 * vendor-mode attribute and threshold sectors. For PRODUCT_TORBETIX drives it also pulls a raw
 * data set and several per-model log tables, then relocks, merges the normal-mode attributes and
 * thresholds, and judges worst values against thresholds. All results land in shared fields:
 * stSRAV, stThresh, the word buffers, the counts and the status words. The text builders,
 * SaveBinaryLog, OutputFAData and SetCSVDataRef all read those fields, and DecodeBinFile refills
 * them from a saved record in the same order SaveBinaryLog wrote them. uiResultStatus carries a
 * failure code through the run, and the end of ExcuteSMARTRDATTRI maps it to PASS, RETEST or FAIL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// One instance holds the whole state for one drive's step. Most buffers, counts and status
    /// words are public fields. The methods below fill them either during a live run or from a
    /// binary log record, and read them back when building text, binary, FA file and CSV output.
    /// SetParameters or Initialize resets the attribute, threshold, CSV and most buffer fields
    /// before they are filled again.
    /// </summary>
    public class SMARTRDATTRI : ATATests
    {
        /// <summary>
        /// Values for bScriptType, taken from TestOption1. With SCRIPT_IBMREJECT a PASS or FAIL
        /// line from the worst-value judgement is added to the standard log.
        /// </summary>
        private const byte SCRIPT_STANDARD = 0, SCRIPT_IBMREJECT = 1;

        /// <summary>
        /// Step verdict, holding one of the ATAResults values. Only the result switch in
        /// ExcuteSMARTRDATTRI sets it, and SaveBinaryLog writes it as one byte. It stays 0 on an
        /// instance that never ran the step.
        /// </summary>
        protected int rslt;
        /// <summary>
        /// 32768 means "not read yet". GetATIHeaderLog and GetSQZlog print "Not Support Product"
        /// for this value, so a table that is never read still produces a defined line.
        /// </summary>
        protected uint uiGetATIStatus = 32768;
        protected uint uiAVScanStatus = 32768;
        protected uint uiSMARTStatus = 32768;
        /// <summary>
        /// Copied from the table reader's status by ReadSqueezeRefreshTable, whether or not the
        /// read succeeded. GetSQZlog chooses its line from it, and the binary log stores it from
        /// revision 0x12.
        /// </summary>
        protected uint uiGetSQZStatus = 32768;
        /// <summary>
        /// Set by ReadBGMlogTable from the reader's status. It is saved and restored from revision
        /// 0x14 but no text builder prints it.
        /// </summary>
        protected uint uiGetBGMStatus = 32768;

        /// <summary>
        /// Failure code for the step, where GlobalDefs.ALL_OK (0) means no failure. The readers set
        /// 2 or 4 for the attribute and threshold sectors and 8 or 16 for the raw data set.
        /// ExcuteSMARTRDATTRI sets 256, 512, 16384 and 1025, and the worst judgement may store its
        /// own return value. Later writers can overwrite earlier ones, except where
        /// ExcuteSMARTRDATTRI checks for ALL_OK first.
        /// </summary>
        protected uint uiResultStatus;
        /// <summary>
        /// Sub-status copied from SMARTTest after a failed unlock (status 256) or a failed relock
        /// (status 512). GetSMARTLog hands it to GetSMARTModeChangeLog to build the failure text.
        /// From revision 7 it is also part of the binary log.
        /// </summary>
        protected uint uiSMARTLockStatus;
        /// <summary>
        /// Decoded attribute set. The vendor-mode read fills it first. After the relock, the
        /// normal-mode entries are merged in and the vendor entries win on shared IDs.
        /// SaveBinaryLog writes one 51-byte record per element of its AV array.
        /// </summary>
        protected SMARTMODULE.stSmartAttr stSRAV = new SMARTMODULE.stSmartAttr();
        /// <summary>
        /// Threshold list. After MergeAttributeToThresh it holds an entry for every attribute ID in
        /// ascending ID order, plus any thresholds that have no attribute. SaveBinaryLog and
        /// DecodeBinFile index it with the same i as stSRAV.AV.
        /// </summary>
        protected SMARTMODULE.stSmartAttrThresh[] stThresh;
        /// <summary>
        /// Boxed values in the fixed 24-entry layout built by SetParameters and Initialize. C#
        /// unboxing needs the exact stored type, so every reader must cast each entry back to the
        /// type it was added with: ulong, ushort, ushort[] or int[]. Any other cast throws
        /// InvalidCastException.
        /// </summary>
        protected ArrayList alCSVData;
        /// <summary>
        /// Raw data set from the sector-load read, held as one 16-bit word per uint element.
        /// SaveBinaryLog writes two bytes per element, high byte first. DecodeBinFile rebuilds the
        /// words the same way into a 4096-element array.
        /// </summary>
        public uint[] PersistentRawBuf;
        /// <summary>
        /// Seek error log table. ReadSeekErrorLogTable starts it empty on each read and lets the
        /// SeekErrorLogTable helper fill it through ref. GetSeekErrorLog formats it only when its
        /// word sum is nonzero.
        /// </summary>
        public uint[] SeekErrLogBuf;
        /// <summary>
        /// Attribute sector read in vendor mode, 256 words. SaveBinaryLog writes it as a fixed
        /// 512-byte block with no length prefix, and DecodeBinFile reads it back the same way in
        /// every revision.
        /// </summary>
        public uint[] VendorAttributeBuf;
        /// <summary>
        /// Attribute sector read in normal mode after the relock. The reallocated and pending
        /// sector counts come from its decoded form. The binary log stores it with a length prefix
        /// from revision 8.
        /// </summary>
        public uint[] NomalAttributeBuf;
        /// <summary>
        /// Threshold sector read in vendor mode and decoded into stThresh. Unlike the normal-mode
        /// thresholds, SaveBinaryLog does not write it.
        /// </summary>
        public uint[] VendorThresholdsBuf;
        public uint[] NomalThresholdsBuf;
        /// <summary>
        /// Raw SMART buffer from the SMARTAttrib helper. ReadSMARTAttrib resets it to an empty
        /// array and replaces it only when that helper succeeds. pReadSMARTBuf hands it out.
        /// </summary>
        public uint[] ReadSMARTBuf;
        /// <summary>
        /// Table read by ReadATIHeaderTable. GetATIHeaderLog takes the force count from offset 0x18
        /// of it when the reader supplied none. OutputFAData writes it to the _ATI.BUF file, and
        /// the binary log stores it from revision 0x0d.
        /// </summary>
        public uint[] ATIHeaderTableBuf;
        /// <summary>
        /// Total count, taken from the table reader only when the table carries the ATIC signature
        /// and set to 0 otherwise. GetATIHeaderLog prints it as the total, and for newer models it
        /// also prints idle as this value minus the force count.
        /// </summary>
        public uint uiATIReWriteCnt;
        /// <summary>
        /// Force count, set the same way as the total. GetATIHeaderLog may refill it from the table
        /// bytes when it is still 0.
        /// </summary>
        public uint uiATIReWriteCntForce;
        /// <summary>
        /// Byte dump from DumpATIInfoComp, replaced only when that read returns RET_OK.
        /// </summary>
        public byte[] bATIRefreshCompBuf;
        /// <summary>
        /// Sector value that GetATILogTable fills through ref inside DumpATIInfoComp.
        /// </summary>
        public int iATILRdSector;
        /// <summary>
        /// Squeeze table words from ReadSqueezeRefreshTable. It starts empty on each read and is
        /// replaced only on success. OutputFAData and SaveBinaryLog skip or shorten it when it is
        /// null.
        /// </summary>
        public uint[] SQZTableBuf;
        /// <summary>
        /// Count from the squeeze table, trusted only when the table carries the SQZR signature and
        /// set to 0 otherwise.
        /// </summary>
        public uint uiSQZRefreshCount;
        /// <summary>
        /// Table words from ReadBGMlogTable, replaced only when the read succeeds.
        /// </summary>
        public uint[] BGMTableBuf;
        /// <summary>
        /// Count from that table. It is taken on every successful read, with no signature test.
        /// </summary>
        public uint uiBGMCount;
        public uint[] ReadAVScanBuf;
        /// <summary>
        /// Reallocated sector count, parsed from the normal-mode attribute's raw text and cut to 16
        /// bits. It is saved from revision 0x0b and copied to the CSV row for PRODUCT_TORBETIX.
        /// </summary>
        public ushort wReallocatSecCnt;
        /// <summary>
        /// Pending sector count, parsed, truncated, saved and exported the same way as
        /// wReallocatSecCnt.
        /// </summary>
        public ushort wCandidateCnt;
        /// <summary>
        /// Printed by GetAVSvanLog only when it is nonzero and uiGetATIStatus is ALL_OK.
        /// </summary>
        public uint uiAVScanUnc;

        /* Track Flying Check */
        public uint uiTFCLogCount;
        /// <summary>
        /// Channel data length that GetTFCLog returns through ref. The revision 0x12 decoder
        /// multiplies it by 512 bytes to size bCHNLBuf.
        /// </summary>
        public ushort usChanelLength;
        /// <summary>
        /// Length reported for the FA log. At security level 5, ClipTFCFALog uses it together with
        /// uiTFCLogCount to cut bTFCFABuf. Revision 0x12 logs size bTFCFABuf as this many 512-byte
        /// sectors.
        /// </summary>
        public uint uiMaxTFCLength;
        /// <summary>
        /// The four TFC byte buffers start empty rather than null, so SaveBinaryLog can write zero
        /// lengths for drives that never read the log. ReadTFCLogBuff replaces all four only after
        /// a successful GetTFCLog.
        /// </summary>
        public byte[] bCHNLBuf = new byte[0];
        public byte[] bTFCFABuf = new byte[0];
        public byte[] bTFCFASumBuf = new byte[0];
        public byte[] bTFCFAUsageBuf = new byte[0];
        /// <summary>
        /// Both arrays are indexed [row, head]. GetTFClog reads rows 0 and 1 for every physical
        /// head, so after a read they need at least two rows and uiNumPhyHd columns. ReadTFCLogBuff
        /// fills them only for models 46 and 47.
        /// </summary>
        public ushort[,] usLatestALSdFH = new ushort[0, 0];          // [0]:Latest [1]:Latest-1 [head]
        public ushort[,] usLatestALSStatus = new ushort[0, 0];       // [0]:Latest [1]:Latest-1 [head]
        /// <summary>
        /// Stays 6 unless ReadTFCLogBuff runs, so the binary log and GetTFClog report "Not Support"
        /// for drives that skip the TFC read.
        /// </summary>
        public int iGetTFCStatus = 6;                                // 0:OK 1:NG 6:Not Support
        /// <summary>
        /// Head-change judgement from ReadTFCLogBuff, passed by ref so each call first resets it to
        /// 0. A nonzero value together with FAEDT.BIN in the program folder adds the ATI_FH warning
        /// in CheckAttributeWorstValue. The binary log stores it from revision 0x16.
        /// </summary>
        public int JudgeMultiHeadChange;

        /// <summary>
        /// Low byte of TestOption1, compared with SCRIPT_STANDARD and SCRIPT_IBMREJECT. The binary
        /// log stores it from revision 0x0c.
        /// </summary>
        private byte bScriptType;
        /// <summary>
        /// Standard-log text kept in a field, separate from the locals of the same name in
        /// GetSMARTStandardLog and GetSMARTTorbetixLog. The vendor decoders append to it, and
        /// PRODUCT_MORAGA replaces it. ExcuteSMARTRDATTRI appends it plus a line break to
        /// m_strErrMsg_STD; string concatenation treats a null field as empty.
        /// </summary>
        protected string txtLogSTD;
        /// <summary>
        /// Failing attribute IDs from CheckSMARTAttribute, where 0 marks an empty slot.
        /// SetCSVDataRef maps them to ten fixed slots. The 30 zeros it starts with mean no failures
        /// when the judgement never ran.
        /// </summary>
        private byte[] bErrorID = new byte[30];

        /// <summary>
        /// Returns the field itself, which is null on an instance where SetParameters, Initialize
        /// and ReadSMARTAttrib never ran, since neither reset touches it.
        /// </summary>
        public uint[] pReadSMARTBuf()
        {
            return ReadSMARTBuf;
        }

        /// <summary>
        /// Constructor for a live run. It stores the command interface, the port and the drive
        /// info, then calls InitParam. The two shorter constructors set neither m_diTest nor
        /// m_ptAtaIO, so the methods that issue commands need this one.
        /// </summary>
        public SMARTRDATTRI(DirectIO diTest,
                            PortInfo ptAtaIO,
                            ref HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
        }
        /// <summary>
        /// Sets only the drive info. The command interface and port stay as the base class leaves
        /// them.
        /// </summary>
        public SMARTRDATTRI(HDDInfoStruct Hdd_info)
        {
            this.m_Hddinfo = Hdd_info;
        }
        public SMARTRDATTRI()
        {
        }
        /// <summary>
        /// Progress is 0 at the start of the step, 0.5 while the TFC log is being read, and 1 once
        /// the verdict is set.
        /// </summary>
        public override double GetProgress()
        {
            double dProgress;

            // m_Progress is written by the test thread and read by the progress poller, so the
            // read is taken under the same lock object.
            lock (this)
            {
                dProgress = m_Progress;
            }

            return dProgress;
        }

        /// <summary>
        /// Runs the whole step on the calling thread through ExcuteSMARTRDATTRI.
        /// </summary>
        public override int RunThread()
        {
            return ExcuteSMARTRDATTRI();
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // The step is reset here and again in Initialize, so results from an earlier drive on
            // this instance never leak into the next run.
            this.bScriptType = (byte)TestCondition.TestOption1;

            #region //==== テスト結果 初期化 ==================
            // A fresh struct is made, then Reset is called on it and on each AV element. The AV
            // length that SaveBinaryLog later writes therefore comes from stSmartAttr.Reset until
            // a decode replaces the array.
            stSRAV = new SMARTMODULE.stSmartAttr();
            stSRAV.Reset();
            for (int i = 0; i < stSRAV.AV.Length; i++)
            {
                stSRAV.AV[i].Reset();
            }
            // Thirty empty threshold slots. ReadThresholsValue replaces this array with the
            // decoded one, so the count only matters when no threshold read succeeds.
            stThresh = new SMARTMODULE.stSmartAttrThresh[30];
            for (int i = 0; i < stThresh.Length; i++)
            {
                stThresh[i].Reset();
            }
            // Entry 20 is later cast back as ushort[] and entry 23 as int[]. Swapping either array
            // for another element type would make those casts throw.
            ushort[] us = new ushort[10];
            int[] ib = new int[10];
            // The order of these 24 entries is a fixed layout. SetCSVDataRef reads them by index
            // (13/14 temperatures, 20 distribution, 21 FFS count, 22 average temperature, 23 delta
            // fly height), and the vendor decoders fill them through GetCSVData, so inserting or
            // reordering an entry shifts every consumer.
            this.alCSVData = new ArrayList();
            this.alCSVData.Add((ulong)0);                         //PowerOnHour
            this.alCSVData.Add((ulong)0);                         //HeadLoadHour
            this.alCSVData.Add((ulong)0);                         //SpinUpHour
            this.alCSVData.Add((ulong)0);                         //PowerCycle
            this.alCSVData.Add((ulong)0);                         //StartStop
            this.alCSVData.Add((ulong)0);                         //LoadUnload
            this.alCSVData.Add((ulong)0);                         //LoadRetruct
            this.alCSVData.Add((ushort)0);                        //PowerOnRetry
            this.alCSVData.Add((ushort)0);                        //Emergency
            this.alCSVData.Add((ushort)0);                        //TorqueAmp                    
            this.alCSVData.Add((ushort)0);                        //PushOuter
            this.alCSVData.Add((ulong)0);                         //CRCError
            this.alCSVData.Add((ulong)0);                         //GSense                    
            this.alCSVData.Add((ushort)0);                        //TempHighest                    
            this.alCSVData.Add((ushort)0);                        //TempLowest
            this.alCSVData.Add((ulong)0);                         //RRO_C_ERP
            this.alCSVData.Add((ulong)0);                         //ReadSecCnt
            this.alCSVData.Add((ulong)0);                         //WriteSecCnt
            this.alCSVData.Add((ulong)0);                         //ReadCmdCnt
            this.alCSVData.Add((ulong)0);                         //WriteCmdCnt
            this.alCSVData.Add(us);                              //温度分布　10個
            this.alCSVData.Add((ulong)0);                          //FFSWorkCount
            this.alCSVData.Add((ulong)0);                          //AverageTemperature
            this.alCSVData.Add(ib);                               //Delta Fly Height　10個

            // 512 words by default. ReadRawDataSet resizes it per model before the sector load.
            this.PersistentRawBuf = new uint[(512 * 1)];
            // The other word buffers start at 256 words, one 512-byte sector each. They are
            // reallocated when their reads run.
            this.SeekErrLogBuf = new uint[256 * 1];
            this.VendorAttributeBuf = new uint[256 * 1];
            this.NomalAttributeBuf = new uint[256 * 1];
            this.VendorThresholdsBuf = new uint[256 * 1];
            this.NomalThresholdsBuf = new uint[256 * 1];
            this.ATIHeaderTableBuf = new uint[256 * 1];
            #endregion
        }
        //==== テスト結果 初期化 ============
        public virtual void Initialize()
        {
            #region //==== テスト結果 初期化 ==================
            // Same reset as in SetParameters. DecodeBinFile calls this first so that fields absent
            // from older log revisions keep these defaults.
            stSRAV = new SMARTMODULE.stSmartAttr();
            stSRAV.Reset();
            for (int i = 0; i < stSRAV.AV.Length; i++)
            {
                stSRAV.AV[i].Reset();
            }
            stThresh = new SMARTMODULE.stSmartAttrThresh[30];
            for (int i = 0; i < stThresh.Length; i++)
            {
                stThresh[i].Reset();
            }
            ushort[] us = new ushort[10];
            int[] ib = new int[10];
            this.alCSVData = new ArrayList();
            this.alCSVData.Add((ulong)0);                         //PowerOnHour
            this.alCSVData.Add((ulong)0);                         //HeadLoadHour
            this.alCSVData.Add((ulong)0);                         //SpinUpHour
            this.alCSVData.Add((ulong)0);                         //PowerCycle
            this.alCSVData.Add((ulong)0);                         //StartStop
            this.alCSVData.Add((ulong)0);                         //LoadUnload
            this.alCSVData.Add((ulong)0);                         //LoadRetruct
            this.alCSVData.Add((ushort)0);                        //PowerOnRetry
            this.alCSVData.Add((ushort)0);                        //Emergency
            this.alCSVData.Add((ushort)0);                        //TorqueAmp                    
            this.alCSVData.Add((ushort)0);                        //PushOuter
            this.alCSVData.Add((ulong)0);                         //CRCError
            this.alCSVData.Add((ulong)0);                         //GSense                    
            this.alCSVData.Add((ushort)0);                        //TempHighest                    
            this.alCSVData.Add((ushort)0);                        //TempLowest
            this.alCSVData.Add((ulong)0);                         //RRO_C_ERP
            this.alCSVData.Add((ulong)0);                         //ReadSecCnt
            this.alCSVData.Add((ulong)0);                         //WriteSecCnt
            this.alCSVData.Add((ulong)0);                         //ReadCmdCnt
            this.alCSVData.Add((ulong)0);                         //WriteCmdCnt
            this.alCSVData.Add(us);                              //温度分布　10個
            this.alCSVData.Add((ulong)0);                          //FFSWorkCount
            this.alCSVData.Add((ulong)0);                          //AverageTemperature
            this.alCSVData.Add(ib);                               //Delta Fly Height　10個

            // 1024 words here, against 512 in SetParameters. DecodeBinFile replaces this array
            // with 4096 words right after calling Initialize.
            this.PersistentRawBuf = new uint[(512 * 1) * 2];
            this.SeekErrLogBuf = new uint[256 * 1];
            this.VendorAttributeBuf = new uint[256 * 1];
            this.NomalAttributeBuf = new uint[256 * 1];
            this.VendorThresholdsBuf = new uint[256 * 1];
            this.NomalThresholdsBuf = new uint[256 * 1];
            this.ATIHeaderTableBuf = new uint[256 * 1];
            #endregion
        }
        /// <summary>
        /// Runs the whole step: unlock vendor SMART mode, read the vendor attributes and
        /// thresholds, gather the vendor logs for PRODUCT_TORBETIX drives, lock again, merge in the
        /// normal-mode attributes and thresholds, then judge worst values and map uiResultStatus to
        /// the step result.
        /// </summary>
        public virtual int ExcuteSMARTRDATTRI()
        {
            #region //===== テスト開始処理 =======================================
            // iRslt holds the device-init status and becomes the return value. It stays RET_OK
            // when init is skipped because the head register already reads DMA_devHD.
            int iRslt = CommandStatus.RET_OK    // ATA Status
            , iRwtRslt = CommandStatus.RET_OK;    // Unlock Status
            string txtPutLog = "";
            m_Progress = 0;
            // Holds the attribute summary. It is first built after the vendor read and rebuilt
            // from scratch after a successful relock, so it shows the merged attributes. If the
            // relock fails, the vendor-only summary is kept.
            StringBuilder txtMessage = new StringBuilder();

            //ステップ結果ファイル
            m_StepResult.ErrorStepCode = (ushort)(ErrorCode.STEP_SMARTRDATTRI);
            // A fresh list per run. The result switch below and CheckAttributeWorstValue add
            // detailed error codes to it.
            m_StepResult.ErrCodeList = new ArrayList();
            #endregion

            //==== Self-Monitoring, Analysis, and Reporting Technology Command ==========
            byte bStatus = (byte)CheckDeviceHead(m_diTest, m_ptAtaIO);
            // If the device/head register already reads as DMA_devHD, no init is attempted and the
            // step ends with status 1025 (RETEST) further down.
            if (bStatus != RegData.DMA_devHD)
            {
                // A busy timeout from DeviceInit skips every command below and becomes status
                // 16384, which gives RETEST.
                iRslt = DeviceInit();
            }

            // Commands are only issued when the device answered the init and the head register is
            // usable. The two else branches below record which precondition failed.
            if ((iRslt != CommandStatus.COMMAND_BUSY_TIME_OUT) && (bStatus != RegData.DMA_devHD))
            {
                #region //==== START ==========

                //解除失敗時は判定出力後終了
                SMARTTest smartTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                smartTest.SecurityLevel = SecurityLevel;
                // Everything in this block depends on vendor SMART mode being unlocked. On failure
                // only status 256 and the lock sub-status are kept.
                if ((iRwtRslt = smartTest.SMARTUnLock(ref txtPutLog)) == CommandStatus.RET_OK)
                {
                    #region //<<== SMART UnLock 成功 ==========


                    // ==== Attribute Value 読込み ==========
                    if (ReadAttributeValue(ref m_Progress) == CommandStatus.RET_OK)
                    {
                        //==== Thresholds Value 読込み ==========
                        ReadThresholsValue();

                        //==== Compare-Summery Display (Standard) ----------
                        txtMessage.Append(GetSMARTStandardLog());
                    }


                    // The soft reset comes before the sector-load read for this product line. The
                    // vendor reads below all assume the drive is still unlocked.
                    if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX)
                    {
                        NorteVex.ATACommands.SoftReset softReset = new NorteVex.ATACommands.SoftReset(m_diTest);
                        softReset.IssueCommand(m_ptAtaIO);
                        //==== SMART READ (Sector Load) Command ==========
                        if (ReadRawDataSet() == CommandStatus.RET_OK)
                        {
                            // The vendor text goes to m_strErrMsg only. The attribute summary is
                            // inserted in front of it after the relock.
                            m_strErrMsg.Append(GetSMARTTorbetixLog());
                        }
                        // Below VIEW_LOG (5) none of the extra tables are read. Their status
                        // fields then keep 32768, and the binary log records them that way.
                        if (SecurityLevel >= (ushort)SecurityLevel_Radio.VIEW_LOG)
                        {
                            // This model list must stay identical to the one in GetSeekErrorLog.
                            // Otherwise the table is read but never printed, or printed from an
                            // empty buffer.
                            if ((m_Hddinfo.ModelType == 24) || (m_Hddinfo.ModelType == 29)
                                || (m_Hddinfo.ModelType == 31) || (m_Hddinfo.ModelType == 32)
                                || (m_Hddinfo.ModelType == 34) || (m_Hddinfo.ModelType == 35)
                                || (m_Hddinfo.ModelType == 37) || (m_Hddinfo.ModelType == 39)
                                || (m_Hddinfo.ModelType == 42) || (m_Hddinfo.ModelType == 40)
                                || (m_Hddinfo.ModelType == 41) || (m_Hddinfo.ModelType == 45)
                                )
                            {
                                ReadSeekErrorLogTable(SecurityLevel);
                                m_strErrMsg.Append(GetSeekErrorLog());
                            }
                            // ATI header is read for Category 32 from model 36 up, and for
                            // Category 16 from model 34 up except 40 and 41.
                            if (((m_Hddinfo.ModelType >= 36) && (m_Hddinfo.Category == 32))
                                || ((m_Hddinfo.ModelType >= 34) && (m_Hddinfo.ModelType != 40) && (m_Hddinfo.ModelType != 41)
                                && (m_Hddinfo.Category == 16)))
                            {
                                // Read and printed back to back. GetATIHeaderLog works from the
                                // counts and status that ReadATIHeaderTable has just stored, not
                                // from a new read.
                                ReadATIHeaderTable();
                                m_strErrMsg.Append(GetATIHeaderLog());
                            }
                            if (((m_Hddinfo.ModelType >= 46) && (m_Hddinfo.FirmwareGeneration == HDDInfoTable.NEW_MODEL)))
                            {
                                // The squeeze table is printed here. The table from
                                // ReadBGMlogTable is kept only for the binary log and the FA dump.
                                ReadSqueezeRefreshTable();
                                m_strErrMsg.Append(GetSQZlog());

                                ReadBGMlogTable();
                            }

                            // Runs for every PRODUCT_TORBETIX model at VIEW_LOG or above, whatever
                            // the model type.
                            ReadSMARTAttrib();
                        }  //SecurityLevel >= 5

                        // The TFC log is read for Category 16 models from 39 up (not 40/41), and
                        // for Category 32 from 50 up. Only Category 16 prints it into the error
                        // text.
                        if (SecurityLevel >= (ushort)SecurityLevel_Radio.VIEW_LOG)
                        {
                            if (m_Hddinfo.Category == 16)
                            {
                                if ((m_Hddinfo.ModelType >= 39) && (m_Hddinfo.ModelType != 40) && (m_Hddinfo.ModelType != 41))
                                {
                                    m_Progress = 0.5;
                                    if (SecurityLevel >= 5)
                                    {
                                        // ReadTFCLogBuff clears JudgeMultiHeadChange before
                                        // reading and sets it again only for multi-head models 46
                                        // and 47. A judgement from an earlier run on this instance
                                        // therefore does not carry over into the worst-value
                                        // check.
                                        ReadTFCLogBuff(SecurityLevel, ref JudgeMultiHeadChange);
                                        m_strErrMsg.Append(GetTFClog());
                                    }
                                }
                            }
                            else if (m_Hddinfo.Category == 32)
                            {
                                if (m_Hddinfo.ModelType >= 50)
                                {
                                    m_Progress = 0.5;
                                    if (SecurityLevel >= 5)
                                    {
                                        ReadTFCLogBuff(SecurityLevel, ref JudgeMultiHeadChange);
                                    }
                                }
                            }
                        }
                        // FA binary dumps need both the per-drive flag and security level 6 or
                        // higher. They are written from whatever the buffers above hold.
                        if ((m_Hddinfo.blOutPutFAData == true) && (SecurityLevel >= 6))
                        {
                            OutputFAData();
                        }

                    }   //m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX
                    // ==== SMART LOCK 解除 ==========
                    if (smartTest.SMARTLock(ref txtPutLog) == CommandStatus.RET_OK)
                    {
                        //==== Nomal Mode 情報を読込む ==========
                        MergeNomalToVendorSMART();
                        MergeNomalToVendorThresh();

                        //Attr値とThresh値のマージ
                        stThresh = MergeAttributeToThresh(stSRAV.AV, stThresh);

                        //==== Compare-Summery Display (Standard) ----------
                        txtMessage = new StringBuilder();
                        txtMessage.Append(GetSMARTStandardLog());
                    }
                    else
                    {

                        // A lock failure is recorded only if no earlier error was set, so the
                        // first failure cause stays in uiResultStatus.
                        if (uiResultStatus == GlobalDefs.ALL_OK)
                        {
                            uiResultStatus = 512;
                            uiSMARTLockStatus = smartTest.uiResultStatus;
                        }
                    }

                    // Inserted at the front so the attribute summary comes before the vendor logs
                    // already appended to m_strErrMsg.
                    m_strErrMsg.Insert(0, txtMessage);
                    // PRODUCT_TORBETIX drives also get the summary at the front of the standard
                    // log, ahead of the decoder text already collected there.
                    if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX)
                    {
                        m_strErrMsg_STD.Insert(0, txtMessage);
                    }

                    //---------- Worst判定 ----------
                    uint ui = (uint)CheckAttributeWorstValue();

                    if (this.bScriptType == SCRIPT_IBMREJECT)
                    {
                        if (ui == CommandStatus.RET_NG)
                        {
                            m_strErrMsg_STD.Append("      FAIL\r\n");
                        }
                        else
                        {
                            m_strErrMsg_STD.Append("      PASS\r\n");
                        }
                    }

                    // The judgement result sets the status when no error or only the relock failure
                    // (512) was recorded. In every other state uiResultStatus is left as it was.
                    if ((ui != GlobalDefs.ALL_OK) && ((uiResultStatus == GlobalDefs.ALL_OK) || (uiResultStatus == 512)))
                    {
                        uiResultStatus = ui;
                    }
                    #endregion
                }
                else
                {
                    #region //>>== SMART UnLock 失敗 ==========
                    // The unlock failed, so nothing was read. GetSMARTLog later turns
                    // uiSMARTLockStatus into the mode-change text.
                    uiResultStatus = 256;
                    uiSMARTLockStatus = smartTest.uiResultStatus;
                    #endregion ^^^^^^^^^^^^^^^^^^^^^^^^^^^^^
                }
                // If the drive is left in an error state, a soft reset is issued so the next step
                // starts from a ready device.
                if (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != CommandStatus.RET_OK)
                {
                    IssueSoftReset();
                }
                #endregion //==== END ==========
            }
            else if (iRslt == CommandStatus.COMMAND_BUSY_TIME_OUT)
            {
                uiResultStatus = 16384;
            }
            else if (bStatus == RegData.DMA_devHD)
            {
                uiResultStatus = 1025;
            }

            #region //===== テスト終了処理 ==========

            // GetSMARTLog turns uiResultStatus into failure text and adds nothing for status 0.
            m_strErrMsg.Append(GetSMARTLog());
            m_strErrMsg_STD.Append(txtLogSTD + "\r\n");

            // uiResultStatus values map to the outcome: 4/16/64 are busy timeouts, 2/8/32 command
            // failures, 128/256/512 SMART mode failures, 16384 busy drive and 1025 bad head
            // register. Only the last two give RETEST and leave TestStopFlag untouched. Any
            // unlisted nonzero value falls to default, which is FAIL with a command error.
            switch (uiResultStatus)
            {
                case GlobalDefs.ALL_OK:
                    rslt = ATAResults.PASS;
                    break;
                // Status 1 sets ErrCode 113 and the stop flag, but it adds no detailed code and no
                // ErrCodeList entry.
                case 1:
                    rslt = ATAResults.FAIL;
                    m_StepResult.TestStopFlag = (int)TestStopFlg.STOP;
                    m_StepResult.ErrCode = 113;
                    break;
                case 4:
                case 16:
                case 64:
                    rslt = ATAResults.FAIL;
                    m_StepResult.TestStopFlag = (int)TestStopFlg.STOP;
                    m_StepResult.ErrCode = ErrorCode.SMART_ERR;
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
		    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_SMART_Mode; /* SMART Mode Change Error */
		    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 2:
                case 8:
                case 32:
                    rslt = ATAResults.FAIL;
                    m_StepResult.TestStopFlag = (int)TestStopFlg.STOP;
                    m_StepResult.ErrCode = ErrorCode.SMART_ERR;
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
		    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_SMART; /* SMART Command Error */
		    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;

                case 128:
                case 256:
                case 512:
                    rslt = ATAResults.FAIL;
		    m_StepResult.TestStopFlag = (int)TestStopFlg.STOP;
		    m_StepResult.ErrCode = ErrorCode.SMART_ERR;
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
		    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_Other_SMART_Mode; /* Other SMART Mode Error */
		    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 16384:
                    rslt = ATAResults.RETEST;
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
		    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_Cant_issueC_BusyTimeO; /* Can't issue command [Busy Time Out] */
		    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 1025:
                    rslt = ATAResults.RETEST;
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
		    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_Cant_issue_DMA; /* Can't issue command [DMA]*/
		    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                default:
                    rslt = ATAResults.FAIL;
                    m_StepResult.TestStopFlag = (int)TestStopFlg.STOP;
                    m_StepResult.ErrCode = ErrorCode.SMART_ERR;
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
		    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_SMART; /* SMART Command Error */
		    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
            }

            m_Progress = 1;
            m_StepResult.TestEndTime = DateTime.Now;

            //==== バイナリーログファイル作成 ==========
            SaveBinaryLog();
            m_iRsltCode = rslt;
            // Returns the ATA status of the init step, not the pass/fail verdict; the verdict is
            // in m_iRsltCode.
            return iRslt;
            #endregion
        }
        /// <summary>
        /// Retries up to RETRY_COUNT times and returns the last status. Buffer is only replaced on
        /// success, so on failure it keeps the caller's empty array.
        /// </summary>
        private int GetAttributeBuffer(ref uint[] Buffer)
        {
            int iRslt = CommandStatus.RET_OK;
            // One command object serves all retries. On success its uiBuffer is assigned to the
            // caller's array variable.
            ATACommands.ATASMART smart = new ATACommands.ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);

            // RETRY_COUNT comes from DEFAULT_COM_RETRY_COUNT. If it were 0 the loop would not run,
            // and RET_OK would be returned with Buffer unchanged.
            for (int i = 0; i < GlobalDefs.RETRY_COUNT; i++)
            {
                iRslt = smart.SMARTReadAttributeIssue();
                if (iRslt == CommandStatus.RET_OK)
                {
                    Buffer = smart.uiBuffer;
                    break;
                }
            }
            return iRslt;
        }

        /// <summary>
        /// blconvert is true for every product except PRODUCT_MORAGA. For that product it is true
        /// only for model types 9 through 15.
        /// </summary>
        private void DecodeAttributeValue(ref uint[] Buffer, ref SMARTMODULE.stSmartAttr stAttribute)
        {
            bool blconvert = false;
            if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_MORAGA)
            {
                switch (m_Hddinfo.ModelType)
                {
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        blconvert = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                blconvert = true;
            }

            //decoder
            SMARTMODULE.SMART smart = new SMARTMODULE.SMART(m_Hddinfo);
            // The decoder returns a new value that replaces the caller's through ref, so anything
            // stAttribute held before is discarded.
            stAttribute = smart.SMARTReadAttrVal(Buffer, blconvert);
        }

        //2007.11.29 Add
        private SMARTMODULE.stSmartAttr MergeAttributeValue(SMARTMODULE.stSmartAttr stBaseAttribute, SMARTMODULE.stSmartAttr stAddAttribute)
        {
            //比較器作成
            SMARTMODULE.AttrComparer comparer = new SMARTMODULE.AttrComparer();
            // Ascending IDNumber order in both lists is what the two-index merge below depends on.
            comparer.Key = SMARTMODULE.AttrComparer.SortKey.IDNumber;

            //いったんリストに入れる
            ArrayList alBaseArray = new ArrayList();
            foreach (SMARTMODULE.stAttrVal val in stBaseAttribute.AV)
            {
                if (val.IDNumber != 0)  //空き項目は追加しない
                    alBaseArray.Add(val);
            }

            // Sort is skipped on an empty list. The merge loop below then copies the other list
            // unchanged.
            if (alBaseArray.Count != 0)	// 090806 Add
            {
                alBaseArray.Sort(comparer);
            }
            ArrayList alAddArray = new ArrayList();
            foreach (SMARTMODULE.stAttrVal val in stAddAttribute.AV)
            {
                if (val.IDNumber != 0)  //空き項目は追加しない
                    alAddArray.Add(val);
            }
            if (alAddArray.Count != 0)	// 090806 Add
            {
                alAddArray.Sort(comparer);
            }

            ArrayList alMergedArray = new ArrayList();
            int iIndex1 = 0;
            int iIndex2 = 0;
            while (true)
            {
                // When one list runs out, the rest of the other is appended as is. The loop always
                // ends because every branch advances at least one index.
                if (iIndex1 >= alBaseArray.Count)
                {
                    alMergedArray.AddRange(alAddArray.GetRange(iIndex2, alAddArray.Count - iIndex2));
                    break;
                }

                if (iIndex2 >= alAddArray.Count)
                {
                    alMergedArray.AddRange(alBaseArray.GetRange(iIndex1, alBaseArray.Count - iIndex1));
                    break;
                }

                // Equal IDs advance both indexes and keep only the base entry, so the added
                // duplicate is dropped.
                if (((SMARTMODULE.stAttrVal)alBaseArray[iIndex1]).IDNumber == ((SMARTMODULE.stAttrVal)alAddArray[iIndex2]).IDNumber)
                {
                    alMergedArray.Add(alBaseArray[iIndex1]);
                    iIndex1++;
                    iIndex2++;
                }
                else if (((SMARTMODULE.stAttrVal)alBaseArray[iIndex1]).IDNumber < ((SMARTMODULE.stAttrVal)alAddArray[iIndex2]).IDNumber)
                {
                    alMergedArray.Add(alBaseArray[iIndex1]);
                    iIndex1++;
                }
                else
                {
                    alMergedArray.Add(alAddArray[iIndex2]);
                    iIndex2++;
                }
            }

            //構造体に戻す
            stBaseAttribute.AV = new SMARTMODULE.stAttrVal[alMergedArray.Count];
            for (int i = 0; i < stBaseAttribute.AV.Length; i++)
            {
                stBaseAttribute.AV[i] = (SMARTMODULE.stAttrVal)alMergedArray[i];
            }
            return stBaseAttribute;
        }

        /// <summary>
        /// Fills stSRAV from the vendor-mode attribute read. On failure stSRAV keeps its reset
        /// state, and the status becomes 4 for a retest result or 2 otherwise.
        /// </summary>
        public int ReadAttributeValue(ref double Progress)
        {
            int iRslt = CommandStatus.RET_OK;

            #region //==== メーカー情報を読込む ==========
            // 256 words, one 512-byte sector. SaveBinaryLog writes exactly this many bytes.
            VendorAttributeBuf = new uint[(512 * 1) / 2];
            if ((iRslt = GetAttributeBuffer(ref VendorAttributeBuf)) == CommandStatus.RET_OK)
            {
                DecodeAttributeValue(ref VendorAttributeBuf, ref stSRAV);
            }
            else if (iRslt == CommandStatus.RET_RETEST)
            {
                uiResultStatus = 4;
            }
            else
            {
                uiResultStatus = 2;
            }
            #endregion

            return iRslt;
        }

        /// <summary>
        /// Same retry pattern as GetAttributeBuffer, but with the thresholds read. Buffer is
        /// replaced only on success, and the status of the last attempt is returned.
        /// </summary>
        private int GetThresholdsBuffer(ref uint[] Buffer)
        {
            int iRslt = CommandStatus.RET_OK;
            ATACommands.ATASMART smart = new ATACommands.ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);

            for (int i = 0; i < GlobalDefs.RETRY_COUNT; i++)
            {
                //== SMART READ THRESHOLDS Command ==========
                iRslt = smart.SMARTReadThresholdsIssue();
                if (iRslt == CommandStatus.RET_OK)
                {
                    Buffer = smart.uiBuffer;
                    break;
                }
            }
            return iRslt;
        }

        /// <summary>
        /// Replaces the caller's array with the decoder's output. That output decides the length,
        /// so the 30 reset slots from SetParameters do not survive a successful read.
        /// </summary>
        private void DecodeThresholds(ref uint[] Buffer, ref SMARTMODULE.stSmartAttrThresh[] stThresholds)
        {
            //decoder
            SMARTMODULE.SMART smart = new SMARTMODULE.SMART(m_Hddinfo);
            stThresholds = smart.SMARTReadAttrThresh(Buffer);
        }

        /// <summary>
        /// Same sorted merge as MergeAttributeValue, keyed on threshold IDs. Base entries win on
        /// duplicate IDs and ID 0 slots are dropped.
        /// </summary>
        private SMARTMODULE.stSmartAttrThresh[] MergeThresholds(SMARTMODULE.stSmartAttrThresh[] stBaseThresh, SMARTMODULE.stSmartAttrThresh[] stAddThresh)
        {
            //比較器作成
            SMARTMODULE.ThreshComparer comparer = new SMARTMODULE.ThreshComparer();
            comparer.Key = SMARTMODULE.ThreshComparer.SortKey.IDNumber;

            //いったんリストに入れる
            ArrayList alBaseArray = new ArrayList();
            foreach (SMARTMODULE.stSmartAttrThresh val in stBaseThresh)
            {
                if (val.IDNumber != 0)	//空き項目は追加しない
                    alBaseArray.Add(val);
            }
            if (alBaseArray.Count != 0)	// 090806 Add
                alBaseArray.Sort(comparer);

            ArrayList alAddArray = new ArrayList();
            foreach (SMARTMODULE.stSmartAttrThresh val in stAddThresh)
            {
                if (val.IDNumber != 0)	//空き項目は追加しない
                    alAddArray.Add(val);
            }
            if (alAddArray.Count != 0)
                alAddArray.Sort(comparer);

            ArrayList alMergedArray = new ArrayList();
            int iIndex1 = 0;
            int iIndex2 = 0;
            while (true)
            {
                if (iIndex1 >= alBaseArray.Count)
                {
                    alMergedArray.AddRange(alAddArray.GetRange(iIndex2, alAddArray.Count - iIndex2));
                    break;
                }

                if (iIndex2 >= alAddArray.Count)
                {
                    alMergedArray.AddRange(alBaseArray.GetRange(iIndex1, alBaseArray.Count - iIndex1));
                    break;
                }

                if (((SMARTMODULE.stSmartAttrThresh)alBaseArray[iIndex1]).IDNumber == ((SMARTMODULE.stSmartAttrThresh)alAddArray[iIndex2]).IDNumber)
                {
                    alMergedArray.Add(alBaseArray[iIndex1]);
                    iIndex1++;
                    iIndex2++;
                }
                else if (((SMARTMODULE.stSmartAttrThresh)alBaseArray[iIndex1]).IDNumber < ((SMARTMODULE.stSmartAttrThresh)alAddArray[iIndex2]).IDNumber)
                {
                    alMergedArray.Add(alBaseArray[iIndex1]);
                    iIndex1++;
                }
                else
                {
                    alMergedArray.Add(alAddArray[iIndex2]);
                    iIndex2++;
                }
            }

            //構造体に戻す
            stBaseThresh = new SMARTMODULE.stSmartAttrThresh[alMergedArray.Count];
            for (int i = 0; i < stBaseThresh.Length; i++)
            {
                stBaseThresh[i] = (SMARTMODULE.stSmartAttrThresh)alMergedArray[i];
            }
            return stBaseThresh;
        }

        /// <summary>
        /// Unlike ReadAttributeValue, a failure that is neither RET_RETEST nor RET_NG leaves
        /// uiResultStatus unchanged.
        /// </summary>
        public int ReadThresholsValue()
        {
            int iRslt = CommandStatus.RET_OK;
            // A fresh 256-word array on each call. A failed read leaves zeros here rather than the
            // sector from an earlier run.
            VendorThresholdsBuf = new uint[(512 * 1) / 2];

            if ((iRslt = GetThresholdsBuffer(ref VendorThresholdsBuf)) == CommandStatus.RET_OK)
            {
                DecodeThresholds(ref VendorThresholdsBuf, ref stThresh);
            }
            else if (iRslt == CommandStatus.RET_RETEST)
            {
                uiResultStatus = 4;
            }
            else if (iRslt == CommandStatus.RET_NG)
            {
                uiResultStatus = 2;
            }
            return iRslt;
        }

        /// <summary>
        /// Each failed sector-load attempt falls back to reading the reserved area. The loop stops
        /// on the first success from either source, and usRdRsvAreaStatus keeps the last
        /// reserved-area status for the log.
        /// </summary>
        private int GetPersistentRawDataBuffer(byte bSecCnt, ref uint[] Buffer)
        {
            int iRslt = CommandStatus.RET_OK;
            ATACommands.ATASMART smart = new ATACommands.ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);

            for (int i = 0; i < GlobalDefs.RETRY_COUNT; i++)
            {
                //== SMART READ Command ==========
                iRslt = smart.SMARTReadRawDataSet(bSecCnt);
                if (iRslt == CommandStatus.RET_OK)
                {
                    Buffer = smart.uiBuffer;
                    break;
                }
                else
                {
                    // A new reserved-area reader is made for each failed sector-load attempt. It
                    // reads RSVAREA_SECCNT (15) sectors into Buffer through ref, independent of
                    // bSecCnt.
                    NorteVex.ATABrilanixTestSequence.CReservedArea cReservedArea = new NorteVex.ATABrilanixTestSequence.CReservedArea(m_diTest,m_ptAtaIO,m_Hddinfo,ref m_alCommandLIst);
                    cReservedArea.SecurityLevel = SecurityLevel;
                    iRslt = cReservedArea.GetSPCReserveAreaData(GlobalDefs.RSVAREA_SECCNT, ref Buffer);
                    this.usRdRsvAreaStatus = cReservedArea.usRdRsvAreaStatus;
                    if (iRslt == CommandStatus.RET_OK)
                    {
                        break;
                    }
                }
            }
            return iRslt;
        }
        /// <summary>
        /// Retries the table read up to RETRY_COUNT times. The helper fills Buffer itself through
        /// ref.
        /// </summary>
        private int GetSeekErrLogBuffer(ref uint[] Buffer,int SecurityLevel)
        {
            int iRslt = CommandStatus.RET_OK;

            //== SMART READ Command ==========
            NorteVex.ATABrilanixTestSequence.SeekErrorLogTable cSeekErrorLogTable = new NorteVex.ATABrilanixTestSequence.SeekErrorLogTable(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            for (int i = 0; i < GlobalDefs.RETRY_COUNT; i++)
            {
                iRslt = cSeekErrorLogTable.GetSPC_SeekErrorLogTable(ref Buffer, SecurityLevel);
                if (iRslt == CommandStatus.RET_OK)
                {
                    break;
                }
            }
            return iRslt;
        }
        //090107 Add Start For R2w
        protected int CheckAttributeWorstValue()
        {
            int ret = CommandStatus.RET_OK;
            SMARTMODULE.SMART smart = new SMARTMODULE.SMART(m_Hddinfo);
            // CheckSMARTAttribute returns one byte per failing attribute ID, with 0 in unused
            // slots. Its array replaces the 30-byte default, so the loops use its length.
            bErrorID = smart.CheckSMARTAttribute(stThresh, stSRAV.AV);

            for (int Idx = 0; Idx < bErrorID.Length; Idx++)
            {
                byte bID = bErrorID[Idx];
                // The first nonzero ID decides the main code. A listed ID breaks out at once. An
                // unlisted ID sets the unexpected code and the loop goes on, so a listed ID later
                // in the array still wins. Example: IDs 0xC2 then 0x05 end with the
                // Reallocated_Sector_Count code and OptionRunFlag WorstJudge.
                if (bID != 0)
                {
                    m_StepResult.OptionRunFlag = (byte)RunOption.WorstJudge;

                    if (bID == 0x01)          //Attr No.001 Read_Error_Rate
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_001_Read_Error_Rate;	//No.0001:Read_Error_Rate
                        break;
                    }
                    if (bID == 0x02)          //Attr No.002 Throughput_Performance
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_002_Throughput_Performance;		//No.0002:Throughput_Performance
                        break;
                    }
                    if (bID == 0x03)          //Attr No.003 Spin_Up_Time
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_003_Spin_Up_Time;		//No.0003:Spin_Up_Time
                        break;
                    }
                    if (bID == 0x05)          //Attr No.005 Reallocated_Sector_Count
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_005_Reallocated_Sector_Count;		//No.0005:Reallocated_Sector_Count 
                        break;
                    }
                    if (bID == 0x07)          //Attr No.007 Seek_Error_Rate
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_007_Seek_Error_Rate;	//No.0007:Seek_Error_Rate
                        break;
                    }
                    if (bID == 0x08)          //Attr No.008 Seek_Time_Performance
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_008_Seek_Time_Performance;	//No.0008:Seek_Time_Performance
                        break;
                    }
                    if (bID == 0x0a)          //Attr No.010 Spin_Retry_Count
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_010_Spin_Retry_Count;	//No.0010:Spin_Retry_Count
                        break;
                    }
                    if (bID == 0xdf)          //Attr No.223 Load_Retry_Count
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_223_Load_Retry_Count;	//No.0223:Load_Retry_Count
                        break;
                    }
                    if (bID == 0xe2)          //Attr No.226 Load_In_Time
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_226_Load_In_Time;		//No.0226:Load_In_Time
                        break;
                    }
                    if (bID == 0xd5)          //Attr No.213 Flying_Height
                    {
                        m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_No_213_Flying_Height;		//No.0213:Flying_Height
                        break;
                    }
                    m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_Unexpected_VSCT_Err;	//9999:Unexpected VSCT Judgement Error
                    m_StepResult.OptionRunFlag = (byte)RunOption.SMART_mode;
                }
            }

            //Add for display all judge result in FAMonitor
            int iJudgeFlag = 0;
            for (int Idx = 0; Idx < bErrorID.Length; Idx++)
            {
                byte bID = bErrorID[Idx];
                if (bID != 0)
                {
                    switch (bID)
                    {
                        case 0x01:          //Attr No.001 Read_Error_Rate
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_001_Read_Error_Rate);	//No.0001:Read_Error_Rate
                            break;
                        case 0x02:          //Attr No.002 Throughput_Performance
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_002_Throughput_Performance);		//No.0002:Throughput_Performance
                            break;
                        case 0x03:          //Attr No.003 Spin_Up_Time
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_003_Spin_Up_Time);		//No.0003:Spin_Up_Time
                            break;
                        case 0x05:          //Attr No.005 Reallocated_Sector_Count
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_005_Reallocated_Sector_Count);		//No.0005:Reallocated_Sector_Count 
                            break;
                        case 0x07:          //Attr No.007 Seek_Error_Rate
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_007_Seek_Error_Rate);	//No.0007:Seek_Error_Rate
                            break;
                        case 0x08:          //Attr No.008 Seek_Time_Performance
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_008_Seek_Time_Performance);	//No.0008:Seek_Time_Performance
                            break;
                        case 0x0a:          //Attr No.010 Spin_Retry_Count
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_010_Spin_Retry_Count);	//No.0010:Spin_Retry_Count
                            break;
                        case 0xdf:          //Attr No.223 Load_Retry_Count
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_223_Load_Retry_Count);	//No.0223:Load_Retry_Count
                            break;
                        case 0xe2:          //Attr No.226 Load_In_Time
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_226_Load_In_Time);		//No.0226:Load_In_Time
                            break;
                        case 0xd5:          //Attr No.213 Flying_Height
                            m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_No_213_Flying_Height);		//No.0213:Flying_Height
                            break;
                    }
                    if (iJudgeFlag == 0)
                    {
                        m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_Unexpected_VSCT_Err);	//9999:Unexpected VSCT Judgement Error
                        iJudgeFlag++;
                    }
                }
            }
            //Add end

            if (m_StepResult.ErrCodeL10_main != 0)
            {
                ret = CommandStatus.RET_NG;
            }

            // The ATI_FH warning depends on FAEDT.BIN existing in the program folder and a
            // head-change result from ReadTFCLogBuff. It replaces the main error code but not the
            // return value.
            if (File.Exists(Application.StartupPath + "\\FAEDT.BIN") && JudgeMultiHeadChange != 0)
            {
                m_StepResult.ErrCodeList.Add(NorteVex.GlobalDefs_JP.E_ATI_FH_CHK);	//1061:ATI_FH Check Warning
                m_StepResult.ErrCodeL10_main = NorteVex.GlobalDefs_JP.E_ATI_FH_CHK;
            }

            return ret;
        }
        //090107 Add End
        protected void MergeNomalToVendorSMART()
        {
            int iRslt = CommandStatus.RET_OK;

            // == Nomal ==========
            NomalAttributeBuf = new uint[(512 * 1) / 2];
            if ((iRslt = GetAttributeBuffer(ref NomalAttributeBuf)) == CommandStatus.RET_OK)
            {
                SMARTMODULE.stSmartAttr stAddAttr = new SMARTMODULE.stSmartAttr();
                DecodeAttributeValue(ref NomalAttributeBuf, ref stAddAttr);

                // == Nomal Value : 再配置セクタ数 / Current Pending Sector Count ==========
                int[] decIDs = new int[]{ SMARTMODULE.AttributeValue.Reallocated_Sector_CountsLID,
                                          SMARTMODULE.AttributeValue.Current_Pending_Sector_CountLID};
                //ID = 0005h
                //ID = 00C5h
                ulong[] uVals = GetAttributeRawValue(decIDs, ref stAddAttr);
                // Counts are cut to 16 bits for the CSV and binary fields. A raw value of 70000
                // would be stored as 4464.
                this.wReallocatSecCnt = (ushort)uVals[0];
                this.wCandidateCnt = (ushort)uVals[1];
                //End - Nomal
                stSRAV = MergeAttributeValue(stSRAV, stAddAttr);
            }

        }

        /// <summary>
        /// Normal-mode thresholds are merged into stThresh; on read failure stThresh stays
        /// vendor-only.
        /// </summary>
        protected void MergeNomalToVendorThresh()
        {
            int iRslt = CommandStatus.RET_OK;

            NomalThresholdsBuf = new uint[(512 * 1) / 2];
            if ((iRslt = GetThresholdsBuffer(ref NomalThresholdsBuf)) == CommandStatus.RET_OK)
            {
                // Starts as an empty array, which DecodeThresholds replaces through ref.
                SMARTMODULE.stSmartAttrThresh[] stAddThresh = new SMARTMODULE.stSmartAttrThresh[0];
                DecodeThresholds(ref NomalThresholdsBuf, ref stAddThresh);

                //Threh値のマージ
                stThresh = MergeThresholds(stThresh, stAddThresh);
            }
        }

        /// <summary>
        /// Produces one threshold per attribute, in attribute order. Thresholds with no matching
        /// attribute are kept too. Both inputs must already be sorted by ID and free of zero IDs,
        /// as the merges above leave them. An attribute with no threshold gets AttrThresh 0.
        /// </summary>
        protected SMARTMODULE.stSmartAttrThresh[] MergeAttributeToThresh(SMARTMODULE.stAttrVal[] AttrVal, SMARTMODULE.stSmartAttrThresh[] ThrVal)
        {
            //いったんリストに入れる
            ArrayList alThresh = new ArrayList();
            alThresh.AddRange(ThrVal);
            ArrayList alAttr = new ArrayList();
            alAttr.AddRange(AttrVal);

            ArrayList alMergedThresh = new ArrayList();
            int iIndex1 = 0;
            int iIndex2 = 0;
            while (true)
            {
                SMARTMODULE.stSmartAttrThresh OtherAttr = new SMARTMODULE.stSmartAttrThresh();
                if (iIndex1 >= alThresh.Count)
                {
                    //<<== 090803 Modify 以下を追加して、Attribute側に存在するが、Threshの方が存在しないケースに適応 ==========
                    for (int idx = iIndex2; idx < alAttr.Count; idx++)
                    {
                        OtherAttr = new SMARTMODULE.stSmartAttrThresh();
                        OtherAttr.IDName = ((SMARTMODULE.stAttrVal)alAttr[idx]).IDName;
                        OtherAttr.IDNumber = ((SMARTMODULE.stAttrVal)alAttr[idx]).IDNumber;
                        OtherAttr.AttrThresh = 0;
                        alMergedThresh.Add(OtherAttr);
                    }
                    //>>== 090803 Modify ==========
                    break;
                }

                if (iIndex2 >= alAttr.Count)
                {
                    alMergedThresh.AddRange(alThresh.GetRange(iIndex1, alThresh.Count - iIndex1));
                    break;
                }

                // Example: thresholds 1, 5 and attributes 1, 3, 5. Pass one matches 1 and keeps
                // the threshold. Pass two sees 5 > 3 and adds a new entry 3 with threshold 0. Pass
                // three matches 5. The thresholds then run out with no attributes left, so the
                // result is 1, 3, 5.
                if (((SMARTMODULE.stSmartAttrThresh)alThresh[iIndex1]).IDNumber == ((SMARTMODULE.stAttrVal)alAttr[iIndex2]).IDNumber)
                {
                    alMergedThresh.Add(alThresh[iIndex1]);
                    iIndex1++;
                    iIndex2++;
                }
                else if (((SMARTMODULE.stSmartAttrThresh)alThresh[iIndex1]).IDNumber < ((SMARTMODULE.stAttrVal)alAttr[iIndex2]).IDNumber)
                {
                    alMergedThresh.Add(alThresh[iIndex1]);
                    iIndex1++;
                }
                else
                {
                    OtherAttr = new SMARTMODULE.stSmartAttrThresh();
                    OtherAttr.IDName = ((SMARTMODULE.stAttrVal)alAttr[iIndex2]).IDName;
                    OtherAttr.IDNumber = ((SMARTMODULE.stAttrVal)alAttr[iIndex2]).IDNumber;
                    OtherAttr.AttrThresh = 0;
                    alMergedThresh.Add(OtherAttr);
                    iIndex2++;
                }
            }

            //構造体に戻す
            ThrVal = new SMARTMODULE.stSmartAttrThresh[alMergedThresh.Count];
            for (int i = 0; i < ThrVal.Length; i++)
            {
                ThrVal[i] = (SMARTMODULE.stSmartAttrThresh)alMergedThresh[i];
            }
            return ThrVal;
        }
        // 120g If the model is CC3S/CC3P, Trigger the Sector Load command to output the RAW data
        public int ReadRawDataSet()
        {
            // Sector count for the raw data set: FirmwareGeneration 1 reads 4 sectors for models
            // 43/44 and 8 for the others. Generation 0 reads 1 sector for the listed categories
            // and models. Everything else reads 2.
            int iRslt = CommandStatus.RET_OK;

            byte bSecCnt = 2;
            if (m_Hddinfo.FirmwareGeneration == 1)
            {
                if (m_Hddinfo.ModelType == 44 || m_Hddinfo.ModelType == 43)
                {
                    bSecCnt = 4;
                }
                else
                {
                    bSecCnt = 8;
                }
            }
            else if (m_Hddinfo.FirmwareGeneration == 0)
            {
                if (
                     m_Hddinfo.Category == 16 ||
                     m_Hddinfo.Category == 8 ||
                    (m_Hddinfo.Category == 32 &&
                        (m_Hddinfo.ModelType == 30 ||
                        m_Hddinfo.ModelType == 7 ||
                        m_Hddinfo.ModelType == 14 ||
                        m_Hddinfo.ModelType == 17 ||
                        m_Hddinfo.ModelType == 8 ||
                        m_Hddinfo.ModelType == 25 ||
                        m_Hddinfo.ModelType == 9 ||
                        m_Hddinfo.ModelType == 13 ||
                        m_Hddinfo.ModelType == 15 ||
                        m_Hddinfo.ModelType == 16 ||
                        m_Hddinfo.ModelType == 27))
                    )
                {
                    bSecCnt = 1;
                }
            }
            if (m_Hddinfo.FirmwareGeneration == 1)
            {   //for CC44 2016/4/22: Special for CC44H/P.
                #region CC44
                // Sized to the sectors read, e.g. 8 sectors give 512*8/2 = 2048 words. The binary
                // log later writes two bytes per word, so it needs at least that many bytes.
                PersistentRawBuf = new uint[(512 * bSecCnt) / 2];
                #endregion
            }
            else
            {
                #region //<<== GVc ==========
                // 512 words whatever bSecCnt is. For these models SaveBinaryLog copies
                // PersistentRawBuf into a 1024-byte block at two bytes per word, which 512 words
                // fill exactly.
                PersistentRawBuf = new uint[(512 * 1)];
                #endregion >>=========================
            }

            //== SMART READ (Sector Load) Command ==========
            if ((iRslt = GetPersistentRawDataBuffer(bSecCnt, ref PersistentRawBuf)) != CommandStatus.RET_OK)
            {
                if (iRslt == CommandStatus.RET_RETEST)
                {
                    uiResultStatus = 16;
                }
                else
                {
                    uiResultStatus = 8;
                }
            }

            return iRslt;
        }

        //==== set ctrl-DX for Ctrl-Zの & fujiのシークエラーログ ==========
        public int ReadSeekErrorLogTable(int SecurityLevel)
        {
            int iRslt = CommandStatus.RET_OK;

            // Empty placeholder; GetSPC_SeekErrorLogTable supplies the actual buffer through ref.
            SeekErrLogBuf = new uint[(512 * 0) / 2];

            //== SMART READ (Sector Load) Command ==========
            iRslt = GetSeekErrLogBuffer(ref SeekErrLogBuf, SecurityLevel);
            return iRslt;
        }

        //==== set ctrl-D7,DB ==========
        public void ReadATIHeaderTable()
        {
            // Starts as an empty array, so a failed read does not leave an earlier table in place.
            ATIHeaderTableBuf = new uint[(512 * 0) / 2];
            NorteVex.ATABrilanixTestSequence.DumpRefreshLogTable cDumpRefreshLogTable = new NorteVex.ATABrilanixTestSequence.DumpRefreshLogTable(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst, this.SecurityLevel, 0x10);
            cDumpRefreshLogTable.SecurityLevel = this.SecurityLevel;
            if (cDumpRefreshLogTable.GetRefreshLogTable(SecurityLevel) == CommandStatus.RET_OK)
            {
                ATIHeaderTableBuf = cDumpRefreshLogTable.GetBuffer();

                // Counts are only trusted when the table carries the ATIC signature; otherwise
                // both are zeroed but the raw buffer is still kept.
                if (cDumpRefreshLogTable.signature == "ATIC")
                {
                    uiATIReWriteCnt = cDumpRefreshLogTable.pRefreshCount;
                    uiATIReWriteCntForce = cDumpRefreshLogTable.pRefreshCountForce;
                }
                else
                {
                    this.uiATIReWriteCnt = 0;
                    this.uiATIReWriteCntForce = 0;
                }
            }
            // Status is copied even when the read failed. It drives GetATIHeaderLog and is written
            // to the binary log.
            uiGetATIStatus = cDumpRefreshLogTable.pResultStatus;
            return;
        }

        /// <summary>
        /// Returns an empty array on failure. The field bATIRefreshCompBuf is only replaced on
        /// success.
        /// </summary>
        public byte[] DumpATIInfoComp()
        {
            int iRet = -1;
            NorteVex.ATABrilanixTestSequence.ATIRefreshCompDump cATIRefreshCompDump = new NorteVex.ATABrilanixTestSequence.ATIRefreshCompDump(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            byte[] bRefreshCompBuf = new byte[0];
            iRet = cATIRefreshCompDump.GetATILogTable(ref bRefreshCompBuf, ref iATILRdSector);
            if (iRet == CommandStatus.RET_OK)
            {
                bATIRefreshCompBuf = bRefreshCompBuf;
            }
            return bRefreshCompBuf;
        }


        /// <summary>
        /// Same pattern as ReadATIHeaderTable with argument 0x22. The buffer starts empty and is
        /// replaced on success, the count is trusted only with the SQZR signature, and the status
        /// is copied in every case.
        /// </summary>
        public void ReadSqueezeRefreshTable()
        {
            SQZTableBuf = new uint[(512 * 0) / 2];
            NorteVex.ATABrilanixTestSequence.DumpRefreshLogTable cDumpRefreshLogTable = new NorteVex.ATABrilanixTestSequence.DumpRefreshLogTable(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst, this.SecurityLevel, 0x22);
            cDumpRefreshLogTable.SecurityLevel = this.SecurityLevel;
            if (cDumpRefreshLogTable.GetRefreshLogTable(SecurityLevel) == CommandStatus.RET_OK)
            {
                SQZTableBuf = cDumpRefreshLogTable.GetBuffer();
                // As with ATIC, the count is used only when the SQZR signature is present.
                if (cDumpRefreshLogTable.signature == "SQZR")
                {
                    this.uiSQZRefreshCount = cDumpRefreshLogTable.pRefreshCount;
                }
                else
                {
                    this.uiSQZRefreshCount = 0;
                }
            }
            this.uiGetSQZStatus = cDumpRefreshLogTable.pResultStatus;
            return;
        }

        /// <summary>
        /// Same pattern with argument 0x23, but with no signature test. The count is taken on any
        /// successful read, and a failed read leaves uiBGMCount as it was.
        /// </summary>
        public void ReadBGMlogTable()
        {
            BGMTableBuf = new uint[(512 * 0) / 2];
            //BGM
            NorteVex.ATABrilanixTestSequence.DumpRefreshLogTable cDumpRefreshLogTable = new NorteVex.ATABrilanixTestSequence.DumpRefreshLogTable(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst, this.SecurityLevel, 0x23);
            cDumpRefreshLogTable.SecurityLevel = this.SecurityLevel;

            if (cDumpRefreshLogTable.GetRefreshLogTable(SecurityLevel) == CommandStatus.RET_OK)
            {
                BGMTableBuf = cDumpRefreshLogTable.GetBuffer();
                this.uiBGMCount = cDumpRefreshLogTable.pRefreshCount;
            }

            this.uiGetBGMStatus = cDumpRefreshLogTable.pResultStatus;
            return;
        }

        /// <summary>
        /// Track Flying Check用Logパラメータ取得
        /// </summary>
        public void ReadTFCLogBuff(int SecurityLevel, ref int JudgeMultiHeadChange)
        {
            // The counts and the judgement are cleared before the level test. Below level 5 they
            // stay 0, and iGetTFCStatus keeps its earlier value, 6 on a new instance.
            this.uiTFCLogCount = 0;
            this.usChanelLength = 0;
            this.uiMaxTFCLength = 0;
            JudgeMultiHeadChange = 0;

            if (SecurityLevel >= 5)
            {
                ATABrilanixTestSequence.DumpTFCFALog cDumpTFCFALog = new NorteVex.ATABrilanixTestSequence.DumpTFCFALog(m_diTest, m_ptAtaIO, m_Hddinfo, SecurityLevel);
                //Log Dump中だよ
                m_Progress = 0.5;
                // GetTFCLog fills the three counts through ref, and its return value becomes
                // iGetTFCStatus. The four buffers are copied only when that value is RET_OK.
                this.iGetTFCStatus = cDumpTFCFALog.GetTFCLog(ref this.usChanelLength, ref this.uiTFCLogCount, ref this.uiMaxTFCLength);
                if (this.iGetTFCStatus == CommandStatus.RET_OK)
                {
                    this.bCHNLBuf = cDumpTFCFALog.GetChanelBuf();
                    this.bTFCFABuf = cDumpTFCFALog.GetTFCFABuf();
                    this.bTFCFASumBuf = cDumpTFCFALog.GetTFCFASumBuf();
                    this.bTFCFAUsageBuf = cDumpTFCFALog.GetTFCFAUsgeBuf();

                    #region 290716 Add
                    // The head-change judgement is kept only for drives with more than one
                    // physical head. On single-head drives it is still run but its result is
                    // discarded.
                    if (m_Hddinfo.ModelType == 46 || m_Hddinfo.ModelType == 47)
                    {
                        if (m_Hddinfo.ziData.uiNumPhyHd > 1)
                        {
                            JudgeMultiHeadChange = cDumpTFCFALog.GetFHchageJudgeResult(this.uiTFCLogCount, this.uiMaxTFCLength);
                        }
                        else
                        {
                            cDumpTFCFALog.GetFHchageJudgeResult(this.uiTFCLogCount, this.uiMaxTFCLength);
                        }
                        // The latest-status and delta arrays are fetched only for models 46 and
                        // 47. For other models they keep what they held before, which is empty on
                        // a new instance.
                        this.usLatestALSStatus = cDumpTFCFALog.GetLatestTFCStatus();
                        this.usLatestALSdFH = cDumpTFCFALog.GetLatestTFCdFH();
                    }
                    #endregion

                    // At level 5 the FA buffer is cut to the logged part. Higher levels keep the
                    // full dump.
                    if (SecurityLevel <= 5)
                    {
                        //必要分だけ出力
                        this.bTFCFABuf = cDumpTFCFALog.ClipTFCFALog(this.uiTFCLogCount, uiMaxTFCLength);
                    }

                }
            }
        }

        public void OutputFAData()
        {
            // Folder uses the last 8 serial characters and the file prefix the last 4. Serial
            // "AB12345678" gives folder "12345678" and files "5678_ATI.BUF" and so on.
            string SerialNo = m_Hddinfo.SerialNo;
            if (SerialNo.Length > 8)
            {
                SerialNo = SerialNo.Substring(SerialNo.Length - 8, 8);
            }
            string fname = SerialNo;    // File Name
            if (fname.Length > 4)
            {
                fname = fname.Substring(fname.Length - 4, 4);
            }

            // The folder sits under log in the program folder and is named by the product info
            // table's nickname for the model name, then by the shortened serial.
            ProductInfoTable cProductInfoTable = new ProductInfoTable();
            cProductInfoTable.ReadProductInfoFile();
            string FilePath = Application.StartupPath + "\\log\\" + cProductInfoTable.GetNickName(m_Hddinfo.ModelName) + "\\" + SerialNo;
            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
            }
            FilePath = FilePath + "\\" + fname;

            if (ATIHeaderTableBuf != null)
            {
                // FileMode.Create overwrites an earlier dump of the same drive.
                FileStream fs = new FileStream(FilePath + "_ATI.BUF", FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                // bCastBuffer turns the word buffer into bytes. bTFCFABuf is already bytes and is
                // written as it is.
                bw.Write(this.bCastBuffer(ATIHeaderTableBuf));
                // Closing the BinaryWriter also closes the FileStream under it.
                bw.Close();
            }

            if (SQZTableBuf != null)
            {
                FileStream fs = new FileStream(FilePath + "_SQZ.BUF", FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(this.bCastBuffer(SQZTableBuf));
                bw.Close();
            }

            if (BGMTableBuf != null)
            {
                FileStream fs = new FileStream(FilePath + "_BGM.BUF", FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(this.bCastBuffer(BGMTableBuf));
                bw.Close();
            }

            if (this.bTFCFABuf != null)
            {
                FileStream fs = new FileStream(FilePath + "_ALS.BUF", FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(this.bTFCFABuf);
                bw.Close();
            }
        }
        /// <summary>
        /// ReadSMARTBuf is reset to an empty array before the read. Both it and uiAVScanStatus
        /// change only when GetSMARTBuff succeeds.
        /// </summary>
        public void ReadSMARTAttrib()
        {
            ReadSMARTBuf = new uint[0];
            NorteVex.ATABrilanixTestSequence.SMARTAttrib cSMARTAttrib = new NorteVex.ATABrilanixTestSequence.SMARTAttrib(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            cSMARTAttrib.SecurityLevel = this.SecurityLevel;

            if (cSMARTAttrib.GetSMARTBuff() == CommandStatus.RET_OK)
            {
                ReadSMARTBuf = cSMARTAttrib.pGetSMARTBuffer();
                uiAVScanStatus = cSMARTAttrib.pResultStatus;
            }
        }

        /// <summary>
        /// Text for uiResultStatus, using the same grouping as the result switch, except that 128
        /// is reported here as a command failure.
        /// </summary>
        public StringBuilder GetSMARTLog()
        {
            StringBuilder txtLog = new StringBuilder();
            switch (this.uiResultStatus)
            {
                case GlobalDefs.ALL_OK:
                    break;
                case 4:
                case 16:
                case 64:
                    txtLog.Append("      Command Busy Time Out.\r\n");
                    txtLog.Append(GetCommandHistoryLast5());
                    break;
                case 2:
                case 8:
                case 32:
                case 128:
                    txtLog.Append("      Command Failure.\r\n");
                    txtLog.Append(GetCommandHistoryLast5());
                    break;
                case 256:
                case 512:
                    // A parameterless SMARTTest is created only to format the mode-change text
                    // from the saved sub-status.
                    SMARTTest smartTest = new SMARTTest();
                    txtLog.Append(smartTest.GetSMARTModeChangeLog(uiSMARTLockStatus));
                    txtLog.Append(GetCommandHistoryLast5());
                    break;
                case 16384:
                    txtLog.Append("      Can not issue command. Drive status is busy.\r\n");
                    break;
                case 1025:
                    txtLog.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");
                    break;
                // Values not listed here, such as 1, add no text.
                default:
                    break;
            }
            return txtLog;
        }
        /// <summary>
        /// Builds the compare summary from stSRAV and stThresh, so it gives vendor-only text before
        /// the relock and merged text after it. The local txtLogSTD hides the field of the same
        /// name; only the PRODUCT_MORAGA branch writes the field, through this.
        /// </summary>
        public string GetSMARTStandardLog()
        {
            string txtLogSTD = "";
            if (m_Hddinfo.SMARTSupport == HDDInfoTable.SMART_SUPPORT)
            {
                SMARTMODULE.SMART smart = new SMARTMODULE.SMART(m_Hddinfo);
                // Compare summary is returned. For PRODUCT_MORAGA the SPC standard log field is
                // also replaced, not appended.
                txtLogSTD += smart.SMARTAttributeValueOut(stSRAV, stThresh);  // Compare Summary / Display

                if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_MORAGA)
                {
                    this.txtLogSTD = "";
                    this.txtLogSTD += smart.SMARTAttrStdLogOut(stSRAV, stThresh); // for SPC
                }
            }
            else
            {
                txtLogSTD += "      SMART NOT SUPPORTED!\r\n";
            }
            return txtLogSTD;
        }
        /// <summary>
        /// Chooses a raw-data decoder by model type. The decoder fills alCSVData and supplies both
        /// the returned text and the standard-log text. The reserved-area status line comes first,
        /// but an all-zero raw buffer returns an empty string, so that line is dropped as well.
        /// </summary>
        public string GetSMARTTorbetixLog()
        {
            string txtLogSTD = "";
            txtLogSTD += NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(this.usRdRsvAreaStatus);
            if (m_Hddinfo.SMARTSupport == HDDInfoTable.SMART_SUPPORT)
            {
                //PersistentRawBufクリアとゼロクリアの確認　TempHigh TempLowで加算するため
                UInt32 UIntBuf = 0;
                // A sum of zero means the raw buffer was never filled. The sum is unsigned and
                // wraps, so only an all-zero buffer is treated as empty. Returning early keeps the
                // zeroed alCSVData and temperatures.
                for (int intBufCnt = 0; intBufCnt < PersistentRawBuf.Length; intBufCnt++)
                {
                    UIntBuf += PersistentRawBuf[intBufCnt];
                }
                if (UIntBuf == 0)
                {
                    return "";
                }

                if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX)
                {
                    // Each model family has its own raw-data decoder. Every decoder fills
                    // alCSVData and appends to both the returned text and txtLogSTD. Unlisted
                    // model types decode nothing.
                    switch (m_Hddinfo.ModelType)
                    {
                        case 1:
                            SMARTPersistent.CascadeVSMART smartCascad = new SMARTPersistent.CascadeVSMART();
                            smartCascad.SMARTReadRawDataSet(PersistentRawBuf);
                            smartCascad.GetCSVData(ref alCSVData);
                            txtLogSTD += smartCascad.VendorSMARTOut();
                            this.txtLogSTD += smartCascad.VendorSMARTStdLogOut();
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 10:
                        case 11:
                        case 12:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 24:
                        case 26:
                        case 29:
                        case 31:
                        case 32:
                        case 34:
                        case 35:
                        case 37:
                        case 39:
                        case 40:
                        case 41:
                        case 42:
                        case 45:
                            SMARTPersistent.MoragaVSMART smartMoraga = new SMARTPersistent.MoragaVSMART(m_Hddinfo);
                            smartMoraga.SMARTReadRawDataSet(PersistentRawBuf);
                            smartMoraga.GetCSVData(ref alCSVData);
                            txtLogSTD += smartMoraga.VendorSMARTOut();
                            this.txtLogSTD += smartMoraga.VendorSMARTStdLogOut();
                            break;
                        case 9:
                        case 13:
                        case 15:
                        case 16:
                            SMARTPersistent.Vancouver3VSMART smartVancouver3 = new SMARTPersistent.Vancouver3VSMART();
                            smartVancouver3.SMARTReadRawDataSet(PersistentRawBuf);
                            smartVancouver3.GetCSVData(ref alCSVData);
                            txtLogSTD += smartVancouver3.VendorSMARTOut();
                            this.txtLogSTD += smartVancouver3.VendorSMARTStdLogOut();
                            break;
                        case 7:
                        case 14:
                        case 17:
                            SMARTPersistent.KurofuneVSMART smartKurofune = new SMARTPersistent.KurofuneVSMART();
                            smartKurofune.SMARTReadRawDataSet(PersistentRawBuf);
                            smartKurofune.GetCSVData(ref alCSVData);
                            txtLogSTD += smartKurofune.VendorSMARTOut();
                            this.txtLogSTD += smartKurofune.VendorSMARTStdLogOut();
                            break;
                        case 8:
                            SMARTPersistent.PathFinderVSMART smartPathFinder = new SMARTPersistent.PathFinderVSMART();
                            smartPathFinder.SMARTReadRawDataSet(PersistentRawBuf);
                            smartPathFinder.GetCSVData(ref alCSVData);
                            txtLogSTD += smartPathFinder.VendorSMARTOut();
                            this.txtLogSTD += smartPathFinder.VendorSMARTStdLogOut();
                            break;
                        case 25:
                            SMARTPersistent.PathFinder2VSMART smartPathFinder2 = new SMARTPersistent.PathFinder2VSMART(m_diTest,m_Hddinfo);
                            smartPathFinder2.SMARTReadRawDataSet(PersistentRawBuf);
                            smartPathFinder2.GetCSVData(ref alCSVData);
                            txtLogSTD += smartPathFinder2.VendorSMARTOut();
                            this.txtLogSTD += smartPathFinder2.VendorSMARTStdLogOut();
                            break;
                        case 27:
                            SMARTPersistent.Vancouver5VSMART smartVancouver5 = new SMARTPersistent.Vancouver5VSMART(m_Hddinfo);
                            smartVancouver5.SMARTReadRawDataSet(PersistentRawBuf);
                            smartVancouver5.GetCSVData(ref alCSVData);
                            txtLogSTD += smartVancouver5.VendorSMARTOut();
                            this.txtLogSTD += smartVancouver5.VendorSMARTStdLogOut();
                            break;
                        case 30:
                            SMARTPersistent.GeminiKVSMART smartGeminiKV = new SMARTPersistent.GeminiKVSMART(m_Hddinfo);
                            smartGeminiKV.SMARTReadRawDataSet(PersistentRawBuf);
                            smartGeminiKV.GetCSVData(ref alCSVData);
                            txtLogSTD += smartGeminiKV.VendorSMARTOut();
                            this.txtLogSTD += smartGeminiKV.VendorSMARTStdLogOut();
                            break;
                        case 33:
                        case 38:
                            SMARTPersistent.GeminiVSMART smartgemini = new SMARTPersistent.GeminiVSMART(m_Hddinfo);
                            smartgemini.SMARTReadRawDataSet(PersistentRawBuf);
                            smartgemini.GetCSVData(ref alCSVData);
                            txtLogSTD += smartgemini.VendorSMARTOut();
                            this.txtLogSTD += smartgemini.VendorSMARTStdLogOut();
                            break;
                        case 36:
                            SMARTPersistent.SaturnVSMART smarttyphoon = new SMARTPersistent.SaturnVSMART(m_Hddinfo);
                            smarttyphoon.SMARTReadRawDataSet(PersistentRawBuf);
                            smarttyphoon.GetCSVData(ref alCSVData);
                            txtLogSTD += smarttyphoon.VendorSMARTOut();
                            this.txtLogSTD += smarttyphoon.VendorSMARTStdLogOut();
                            break;
                        case 43:
                        case 44:
                            SMARTPersistent.JupiterKVSMART smartJupiterKV = new SMARTPersistent.JupiterKVSMART(m_Hddinfo, GUI.Form1.pSecurityLevel); //120g
                            smartJupiterKV.SMARTReadRawDataSet(PersistentRawBuf);
                            smartJupiterKV.GetCSVData(ref alCSVData);
                            txtLogSTD += smartJupiterKV.VendorSMARTOut();
                            this.txtLogSTD += smartJupiterKV.VendorSMARTStdLogOut();
                            break;
                        case 23:
                            SMARTPersistent.MicroDriveDecode smartMicroDrive = new SMARTPersistent.MicroDriveDecode(m_Hddinfo);
                            smartMicroDrive.SMARTReadRawDataSet(PersistentRawBuf);
                            smartMicroDrive.GetCSVData(ref alCSVData);
                            txtLogSTD += smartMicroDrive.VendorSMARTOut();
                            this.txtLogSTD += smartMicroDrive.VendorSMARTStdLogOut();
                            break;
                        case 28:
                            SMARTPersistent.HummingBirdDecode smartHummingbird = new SMARTPersistent.HummingBirdDecode(m_Hddinfo);
                            smartHummingbird.SMARTReadRawDataSet(PersistentRawBuf);
                            smartHummingbird.GetCSVData(ref alCSVData);
                            txtLogSTD += smartHummingbird.VendorSMARTOut();
                            this.txtLogSTD += smartHummingbird.VendorSMARTStdLogOut();
                            break;
                        //2012/7/16: CC44: Add Start
                        case 46:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 51:
                        case 52:
                        case 53:
                        case 54:
                            SMARTPersistent.JuguarVSMART smartJuguarV = new SMARTPersistent.JuguarVSMART(m_Hddinfo,GUI.Form1.pSecurityLevel); //120g
                            smartJuguarV.SMARTReadRawDataSet(PersistentRawBuf);
                            smartJuguarV.GetCSVData(ref alCSVData);
                            txtLogSTD += smartJuguarV.VendorSMARTOut();
                            this.txtLogSTD += smartJuguarV.VendorSMARTStdLogOut();
                            break;
                        //2012/7/16: CC44: Add End
                    }

                    //温度最高最低データを保持 for FA_Cartandki
                    m_Hddinfo.sTempHigh = (short)(ushort)alCSVData[13];
                    // Entries 13 and 14 are unboxed as ushort, so a decoder that stored another
                    // type there would make this throw. The value is then read as signed: 65535
                    // becomes -1.
                    m_Hddinfo.sTempLow = (short)(ushort)alCSVData[14];
                }
            }


            return txtLogSTD;
        }

        //=== set ctrl-DX for Ctrl-Zの & fujiのシークエラーログ ==========
        public StringBuilder GetSeekErrorLog()
        {
            StringBuilder txtLog = new StringBuilder();
            if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX)
            {
                {
                    UInt32 UIntBuf = 0;
                    // Same empty-buffer test as the raw data set. An unread table produces no
                    // text.
                    for (int intBufCnt = 0; intBufCnt < SeekErrLogBuf.Length; intBufCnt++)
                    {
                        UIntBuf += SeekErrLogBuf[intBufCnt];
                    }
                    if (UIntBuf == 0)
                    {
                        return txtLog;
                    }

                    if ((m_Hddinfo.ModelType == 24) || (m_Hddinfo.ModelType == 29)
                                || (m_Hddinfo.ModelType == 31) || (m_Hddinfo.ModelType == 32)
                                || (m_Hddinfo.ModelType == 34) || (m_Hddinfo.ModelType == 35)
                                || (m_Hddinfo.ModelType == 37) || (m_Hddinfo.ModelType == 39)
                                || (m_Hddinfo.ModelType == 42) || (m_Hddinfo.ModelType == 40)
                                || (m_Hddinfo.ModelType == 41) || (m_Hddinfo.ModelType == 45)
                                )
                    {

                        ATABrilanixTestSequence.SeekErrorLogTable cSSeekErrorLogTable = new NorteVex.ATABrilanixTestSequence.SeekErrorLogTable(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        //090701 Modify For R2w
                        txtLog.Append(cSSeekErrorLogTable.GetSeekErrorLog(ref SeekErrLogBuf));
                    }
                }

            }
            return txtLog;
        }

        /// <summary>
        /// Chooses its text from uiGetATIStatus. That status is the reader's pResultStatus after
        /// ReadATIHeaderTable, or 32768 when no read ran on this instance and no log revision 0x0d
        /// or later was decoded.
        /// </summary>
        public StringBuilder GetATIHeaderLog()
        {
            StringBuilder txtLog = new StringBuilder();
            if (this.uiGetATIStatus == GlobalDefs.ALL_OK)
            {
                // The force/idle split applies only to NEW_MODEL firmware from model 46. Idle is
                // computed as total minus force, e.g. 100 total and 30 force give 70 idle.
                if ((m_Hddinfo.ModelType >= 46) && (m_Hddinfo.FirmwareGeneration == HDDInfoTable.NEW_MODEL) && (ATIHeaderTableBuf != null || ATIHeaderTableBuf.Length != 0))
                {
                    if (this.uiATIReWriteCntForce == 0)
                    {
                        // If the header reader gave no force count, it is taken from byte offset
                        // 0x18 of the table.
                        int Offset = 0x18;
                        this.uiATIReWriteCntForce = GetForceATICount(ATIHeaderTableBuf, Offset);
                    }
                    txtLog.Append("      ATI Refresh count Expriration : " + this.uiATIReWriteCnt + "(" + this.uiATIReWriteCnt.ToString("X") + "h)\r\n");
                    txtLog.Append("                        Force       : " + (uiATIReWriteCntForce) + "(" + (this.uiATIReWriteCntForce).ToString("X") + "h)\r\n");
                    // Idle is an unsigned difference, so a force count above the total wraps. For
                    // example, total 10 and force 12 print 4294967294.
                    txtLog.Append("                        Idle        : " + (this.uiATIReWriteCnt - this.uiATIReWriteCntForce) + "(" + (this.uiATIReWriteCnt - this.uiATIReWriteCntForce).ToString("X") + "h)\r\n");
                }
                else
                {
                    txtLog.Append("      ATI Rewrite count             : " + this.uiATIReWriteCnt + "(" + this.uiATIReWriteCnt.ToString("X") + "h)\r\n");
                }
            }
            else if (this.uiGetATIStatus == 5)
            {
                txtLog.Append("      ATI Rewrite count             : 0 (Signature Not Found)\r\n");
            }
            else if (this.uiGetATIStatus == 32768)
            {
                txtLog.Append("      ATI Not Support Product\r\n");
            }
            else
            {
                txtLog.Append("      Read ATIC Sectors Fail\r\n");
            }
            return txtLog;

        }

        /// <summary>
        /// Returns the 32-bit value at a byte offset of the word table after bCastBuffer converts
        /// it, or 0 when the length test fails.
        /// </summary>
        public UInt32 GetForceATICount(UInt32[] uiATIBuf, int Offset)
        {
            UInt32 uiForceCount = 0;
            byte[] bATIBuf = new byte[uiATIBuf.Length * 2];

            // bCastBuffer's result replaces the array allocated just above. BitConverter reads 4
            // bytes little-endian at the offset, e.g. offset 24 covers bytes 24 to 27.
            bATIBuf = bCastBuffer(uiATIBuf);

            if (bATIBuf.Length + 4 >= Offset)
            {
                uiForceCount = BitConverter.ToUInt32(bATIBuf, Offset);
            }

            return uiForceCount;
        }
        /// <summary>
        /// Uses the same status cases as GetATIHeaderLog for the squeeze table. 32768 means
        /// ReadSqueezeRefreshTable did not run.
        /// </summary>
        public StringBuilder GetSQZlog()
        {
            StringBuilder txtLog = new StringBuilder();
            if (this.uiGetSQZStatus == GlobalDefs.ALL_OK)
            {
                txtLog.Append("      Squeeze Refresh count         : " + this.uiSQZRefreshCount + "(" + this.uiSQZRefreshCount.ToString("X") + "h)\r\n");
            }
            else if (this.uiGetSQZStatus == 5)
            {
                txtLog.Append("      Squeeze Refresh count         : 0 (Signature Not Found)\r\n");
            }
            else if (this.uiGetSQZStatus == 32768)
            {
                txtLog.Append("      SQZ Not Support Product\r\n");
            }
            else
            {
                txtLog.Append("      Read SQZR Sectors Fail\r\n");
            }
            return txtLog;
        }
        //Track Flying Check
        public StringBuilder GetTFClog()
        {
            StringBuilder txtLog = new StringBuilder();

            // TFC text is only produced when FAEDT.BIN is present and only for models 46/47.
            if (File.Exists(Application.StartupPath + "\\FAEDT.BIN"))
            {
                if ((m_Hddinfo.ModelType == 46) || (m_Hddinfo.ModelType == 47))
                {
                    txtLog.Append("\r\n");
                    // Single-head drives still get the full table below after a successful read.
                    // This line marks that their head-change judgement was discarded in
                    // ReadTFCLogBuff.
                    if (m_Hddinfo.ziData.uiNumPhyHd <= 1)
                    {
                        txtLog.Append("      This Drive is not Target Drive\r\n");

                    }
                    if (iGetTFCStatus == GlobalDefs.ALL_OK)
                    {
                        txtLog.Append("      Latest TFC Log Count          : " + uiTFCLogCount.ToString() + "\r\n");
                        txtLog.Append("                                     ");
                        // One column per physical head. The delta values are printed signed
                        // through the short cast. Row 0 of the arrays is the latest log and row 1
                        // the one before it.
                        for (int i = 0; i < (m_Hddinfo.ziData.uiNumPhyHd); i++)
                        {
                            txtLog.Append(" Head" + i.ToString() + "  ");
                        }
                        txtLog.Append("\r\n");
                        txtLog.Append("      Latest   Delta Fly Height     : ");

                        for (int j = 0; j < m_Hddinfo.ziData.uiNumPhyHd; j++)
                        {
                            // Example: a stored 65526 prints as -10 after the short cast,
                            // right-aligned in five columns.
                            txtLog.Append(String.Format("{0,5:0}", (short)usLatestALSdFH[0, j]));
                            if (j + 1 < m_Hddinfo.ziData.uiNumPhyHd)
                            {
                                txtLog.Append(" / ");
                            }

                        }
                        txtLog.Append("\r\n");
                        txtLog.Append("      Latest-1 Delta Fly Height     : ");
                        for (int j = 0; j < m_Hddinfo.ziData.uiNumPhyHd; j++)
                        {
                            txtLog.Append(String.Format("{0,5:0}", (short)usLatestALSdFH[1, j]));
                            if (j + 1 < m_Hddinfo.ziData.uiNumPhyHd)
                            {
                                txtLog.Append(" / ");
                            }
                        }
                        txtLog.Append("\r\n");
                        txtLog.Append("      Latest   TFC Status           : ");
                        for (int j = 0; j < m_Hddinfo.ziData.uiNumPhyHd; j++)
                        {
                            // Status words print as four hex digits, so 26 prints as 001Ah.
                            txtLog.Append(usLatestALSStatus[0, j].ToString("X4") + "h");
                            if (j + 1 < m_Hddinfo.ziData.uiNumPhyHd)
                            {
                                txtLog.Append(" / ");
                            }
                        }
                        txtLog.Append("\r\n");
                        txtLog.Append("      Latest-1 TFC Status           : ");
                        for (int j = 0; j < m_Hddinfo.ziData.uiNumPhyHd; j++)
                        {
                            txtLog.Append(usLatestALSStatus[1, j].ToString("X4") + "h");
                            if (j + 1 < m_Hddinfo.ziData.uiNumPhyHd)
                            {
                                txtLog.Append(" / ");
                            }
                        }
                        txtLog.Append("\r\n");
                    }
                    else if (iGetTFCStatus == 1)
                    {
                        txtLog.Append("      TFC Log Read Fail\r\n");
                    }
                    else if (iGetTFCStatus == 6)
                    {
                        txtLog.Append("      TFC Judgement Not Support Product\r\n");

                    }
                    else
                    {
                        txtLog.Append("      TFC Log Read Fail\r\n");
                    }
                }
            }
            return txtLog;
        }
        public StringBuilder GetAVSvanLog()
        {
            StringBuilder txtLog = new StringBuilder();

            //acciton後処理
            if (uiGetATIStatus == GlobalDefs.ALL_OK)
            {
                if (uiAVScanUnc != 0)
                {
                    txtLog.Append("  Kestrava AVScan Uncrrectable Err : " + uiAVScanUnc + "\r\n");
                }
            }

            return txtLog;
        }
        //==== バイナリーログファイル作成 ==========
        public override void SaveBinaryLog()
        {
            #region //Bodyフォーマット定義
            // Header sizes passed to the binary log header writer. The decoder receives the size
            // again as uiSizeHead.
            uint STEP_SMARTRDATTRI_HEADER_SIZE = 22;
            uint STEP_SMARTRDATTRI_HEADER_SIZE2 = 42;

            /*[AVデータ]
             |ID[1]|Name[20]|ST[1]|Thresh[1]|AttrVal[1]|Worst[1]|RawData[6]|Notes[20]|  */
            uint STEP_SMARTRDATTRI_AVVALUE_SIZE = 51;

            // Estimated body size written into the header. Example: 20 attributes and 3 commands
            // give 10 + 20*51 + 512 + 512 + 4 + 3*24 = 2130.
            uint uiBodySize = 10;             //詳細情報のサイズ
            uiBodySize += (uint)(stSRAV.AV.Length * STEP_SMARTRDATTRI_AVVALUE_SIZE);
            uiBodySize += 512;     //NomalAttributeBuf
            uiBodySize += 512;     //NomalThresholdsBuf
            uiBodySize += (uint)(4 + m_alCommandLIst.Count * (4 + 4 + 8 + 8));
            #endregion

            NorteVex.Common.BinaryLogFile binary = new NorteVex.Common.BinaryLogFile();

            int iPortNum = m_ptAtaIO.bPortNum;

            FileStream fs = (FileStream)binary.Open(m_Hddinfo, iPortNum, true);
            // The sizes below are offsets from this position, not from the start of the file.
            long iHdPos = fs.Position;

            //sizeは全体のサイズ。１回目に仮指定をしておき最後にアップデートする
            binary.SaveLogHeader(0
                            , (ushort)(ErrorCode.STEP_SMARTRDATTRI), STEP_SMARTRDATTRI_HEADER_SIZE
                            , STEP_SMARTRDATTRI_HEADER_SIZE2
                            , fs);

            //共通
            binary.WriteByte(this.m_Status, fs);
            binary.WriteUInt32((uint)stSRAV.AV.Length, fs);
            binary.WriteByte(m_StepResult.TestStopFlag, fs);
            binary.WriteDateTime(m_StepResult.TestStartTime, fs);
            binary.WriteDateTime(m_StepResult.TestEndTime, fs);
            binary.WriteByte((byte)this.rslt, fs); 			//最終結果コード
            binary.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);			//最終結果コード
            binary.WriteByte((byte)m_StepResult.OptionRunFlag, fs);
            binary.WriteUInt32(this.uiResultStatus, fs);
            binary.WriteUInt32(this.uiSMARTLockStatus, fs);
            binary.WriteUInt32(this.uiGetATIStatus, fs);
            //BodyのSize
            long iBodyPos = fs.Position - iHdPos;
            binary.WriteUInt32(uiBodySize, fs);

            //本来のボディ---------------------------------------------------
            binary.WriteByte(stSRAV.AutoSaveFlag, fs);
            binary.WriteByte(stSRAV.ModeStatus, fs);
            binary.WriteUInt16(stSRAV.ShortSTTime, fs);
            binary.WriteUInt16(stSRAV.ExtSTTime, fs);
            binary.WriteByte(stSRAV.STChkPoint, fs);
            binary.WriteByte(stSRAV.STStatus, fs);
            //AttributeDataに書込むのは有効データのみなので、カウント数
            binary.WriteUInt32((uint)(stSRAV.AV.Length), fs);
            // Each record is 51 bytes: ID 1, name 20, status 1, threshold 1, value 1, worst 1, raw
            // 6, text 20. stThresh is indexed with the same i, so it must be at least as long as
            // stSRAV.AV.
            for (int i = 0; i < stSRAV.AV.Length; i++)
            {
                binary.WriteByte(stSRAV.AV[i].IDNumber, fs);
                binary.WriteStrToChars(stSRAV.AV[i].IDName, 20, fs);
                binary.WriteByte(stSRAV.AV[i].StatusFlag, fs);
                binary.WriteByte(stThresh[i].AttrThresh, fs);
                binary.WriteByte(stSRAV.AV[i].AttrVal, fs);
                binary.WriteByte(stSRAV.AV[i].Worst, fs);
                binary.WriteBuffer(stSRAV.AV[i].RawAtb, fs);
                binary.WriteStrToChars(stSRAV.AV[i].RawCalcData, 20, fs);
            }


            //Raw取得
            byte[] bNomalBuffer = new byte[512];
            // Each 16-bit word is written high byte first. 256 words fill the 512-byte buffer.
            for (int i = 0; i < VendorAttributeBuf.Length; i++)
            {
                bNomalBuffer[i * 2] = (byte)(VendorAttributeBuf[i] >> 8);
                bNomalBuffer[i * 2 + 1] = (byte)(VendorAttributeBuf[i] & 0xFF);
            }
            binary.WriteBuffer(bNomalBuffer, fs);

            //対象外の製品ではPersistentRawBufは使わないので最小サイズの物を用意(ここは1024byteのはず)
            bNomalBuffer = new byte[0];
            // Raw buffer size per model: 1024 bytes for most listed models, 2048 for 43/44, 4096
            // for 46–54. Other products get 1024 zero bytes so the record keeps its
            // length-prefixed shape.
            if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX)
            {
                switch (m_Hddinfo.ModelType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 10:
                    case 11:
                    case 12:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 24:
                    case 26:
                    case 29:
                    case 31:
                    case 32:
                    case 34:
                    case 35:
                    case 37:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 45:
                    case 9:
                    case 13:
                    case 15:
                    case 16:
                    case 7:
                    case 14:
                    case 17:
                    case 8:
                    case 23:
                    case 25:
                    case 27:
                    case 28:
                    case 30:
                    case 33:
                    case 38:
                    case 36:
                        // 1024 bytes hold 512 words, the buffer size ReadRawDataSet allocates for
                        // drives that are not generation 1.
                        bNomalBuffer = new byte[1024];
                        break;
                    case 43:
                    case 44:
                        // 2048 bytes hold 1024 words, the buffer size of a 4-sector read.
                        bNomalBuffer = new byte[1024 * 2];
                        break;
                    //2012/7/16: CC44: Add Start
                    case 46:
                    case 47:
                    case 48:
                    case 49:
                    case 50:
                    case 51:
                    case 52:
                    case 53:
                    case 54:
                        // 4096 bytes hold 2048 words, the buffer size of an 8-sector read.
                        bNomalBuffer = new byte[1024 * 4];
                        break;
                    //2012/7/16: CC44: Add End
                }

            }
            if (bNomalBuffer.Length > 0)
            {
                // Two bytes per word, high byte first. The byte buffer must be at least twice
                // PersistentRawBuf's length.
                for (int i = 0; i < PersistentRawBuf.Length; i++)
                {
                    bNomalBuffer[i * 2] = (byte)(PersistentRawBuf[i] >> 8);
                    bNomalBuffer[i * 2 + 1] = (byte)(PersistentRawBuf[i] & 0xFF);
                }
            }
            else
            {
                bNomalBuffer = new byte[1024];								//ここは1024byteをappend
                for (int i = 0; i < bNomalBuffer.Length; i++)
                {
                    // 0埋めで
                    bNomalBuffer[i] = 0;
                }
            }
            // From here each block has a length prefix. DecodeBinFile reads this one from revision
            // 0x0e; older revisions assume 1024 or 512 bytes.
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);

            //NomalControl Only - シークエラーログ
            bNomalBuffer = bCastBuffer(SeekErrLogBuf);
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);

            //NomalControl Only
            bNomalBuffer = bCastBuffer(NomalAttributeBuf);
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);

            //NomalControl Only
            bNomalBuffer = bCastBuffer(NomalThresholdsBuf);
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);

            //2007.09.08 ver8.0.0対応
            binary.WriteUInt16(usRdRsvAreaStatus, fs);
            binary.WriteUInt16(wReallocatSecCnt, fs);	//wReallocatSecCnt;
            binary.WriteUInt16(wCandidateCnt, fs);		//wCandidateCnt;

            //2007.11.29 NSV5M Add
            binary.WriteByte(this.bScriptType, fs);

            //2007.12.25 ver9.3.0対応
            binary.WriteUInt32(this.uiATIReWriteCnt, fs);
            if (ATIHeaderTableBuf == null)
                ATIHeaderTableBuf = new uint[0];
            else
                bNomalBuffer = bCastBuffer(ATIHeaderTableBuf);
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);

            //2008.11.06
            binary.WriteUInt32(this.uiATIReWriteCntForce, fs);

            // Command history follows its count, one 2-D byte array per command. The decoder reads
            // them back in the same order from revision 6.
            binary.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                byte[,] bCmdArray = (byte[,])m_alCommandLIst[i];
                binary.WriteByteOfTwoDimensions(bCmdArray, fs);	//[][4]配列
            }
            //Track Flying Check用リザルト情報書込み
            string txtParameter;
            // Three-character model tag written as exactly 3 bytes; unlisted models write "TBD".
            if (m_Hddinfo.ModelType == 39)
            {
                txtParameter = "PTB";
            }
            else if (m_Hddinfo.ModelType == 42)
            {
                txtParameter = "PTC";
            }
            else if (m_Hddinfo.ModelType == 45)
            {
                txtParameter = "EGB";
            }
            else if (m_Hddinfo.ModelType == 46)
            {
                txtParameter = "EB7";
            }
            else if (m_Hddinfo.ModelType == 47)
            {
                txtParameter = "EC7";
            }
            else if (m_Hddinfo.ModelType == 48)
            {
                txtParameter = "JTB";
            }
            else if (m_Hddinfo.ModelType == 49)
            {
                txtParameter = "JTC";
            }
            else if (m_Hddinfo.ModelType == 53)
            {
                txtParameter = "J1B";
            }
            else if (m_Hddinfo.ModelType == 54)
            {
                txtParameter = "J1C";
            }
            else if (m_Hddinfo.ModelType == 55)
            {
                txtParameter = "J2B";
            }
            else if (m_Hddinfo.ModelType == 56)
            {
                txtParameter = "J2C";
            }
            else
            {
                txtParameter = "TBD";
            }

            //メンバー変数null対応
            if (this.bCHNLBuf == null)
            {
                this.bCHNLBuf = new byte[0];
            }
            if (this.bTFCFASumBuf == null)
            {
                this.bTFCFASumBuf = new byte[0];
            }
            if (this.bTFCFAUsageBuf == null)
            {
                this.bTFCFAUsageBuf = new byte[0];
            }
            if (this.bTFCFABuf == null)
            {
                this.bTFCFABuf = new byte[0];
            }
            // Lengths are written before the buffers, in the same order as the buffers. The
            // revision 0x13 decoder reads lengths first and then the data in that order.
            binary.WriteUInt16(this.usChanelLength, fs);
            binary.WriteUInt32(this.uiTFCLogCount, fs);
            binary.WriteUInt32(this.uiMaxTFCLength, fs);
            binary.WriteUInt32((uint)this.bCHNLBuf.Length, fs);
            binary.WriteUInt32((uint)this.bTFCFAUsageBuf.Length, fs);
            binary.WriteUInt32((uint)this.bTFCFASumBuf.Length, fs);
            binary.WriteUInt32((uint)this.bTFCFABuf.Length, fs);
            binary.WriteStrToChars(txtParameter, 3, fs);//3byte
            binary.WriteBuffer(this.bCHNLBuf, fs);
            binary.WriteBuffer(this.bTFCFAUsageBuf, fs);
            binary.WriteBuffer(this.bTFCFASumBuf, fs);
            binary.WriteBuffer(this.bTFCFABuf, fs);

            //Squeeze Refresh用リザルト情報書込み

            if (m_Hddinfo.ModelType == 46)
            {
                txtParameter = "EB7";
            }
            else if (m_Hddinfo.ModelType == 47)
            {
                txtParameter = "EC7";
            }
            else if (m_Hddinfo.ModelType == 48)
            {
                txtParameter = "JTB";
            }
            else if (m_Hddinfo.ModelType == 49)
            {
                txtParameter = "JTC";
            }
            else if (m_Hddinfo.ModelType == 53)
            {
                txtParameter = "J1B";
            }
            else if (m_Hddinfo.ModelType == 54)
            {
                txtParameter = "J1C";
            }
            else if (m_Hddinfo.ModelType == 55)
            {
                txtParameter = "J2B";
            }
            else if (m_Hddinfo.ModelType == 56)
            {
                txtParameter = "J2C";
            }
            else
            {
                txtParameter = "TBD";
            }

            if (SQZTableBuf == null)
            {
                bNomalBuffer = new byte[0];
            }
            else
            {
                bNomalBuffer = bCastBuffer(this.SQZTableBuf);
            }
            // The order is tag, status, count, length and data, matching the revision 0x12
            // decoder, which skips the tag.
            binary.WriteStrToChars(txtParameter, 3, fs);
            binary.WriteUInt32(uiGetSQZStatus, fs);
            binary.WriteUInt32(this.uiSQZRefreshCount, fs);
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);


            //BGM用リザルト情報書込み
            if (BGMTableBuf == null)
            {
                bNomalBuffer = new byte[0];
            }
            else
            {
                bNomalBuffer = bCastBuffer(this.BGMTableBuf);
            }

            // The BGM block has no tag. DecodeBinFile reads it from revision 0x14.
            binary.WriteUInt32(uiGetBGMStatus, fs);
            binary.WriteUInt32(this.uiBGMCount, fs);
            binary.WriteUInt32((uint)bNomalBuffer.Length, fs);
            binary.WriteBuffer(bNomalBuffer, fs);
            #region 091106 Add
            // DecodeBinFile reads these last four fields from revision 0x16.
            binary.WriteUInt32((uint)this.iGetTFCStatus, fs);
            binary.WriteUInt32((uint)this.JudgeMultiHeadChange, fs);

            // Null arrays are replaced with empty ones, so the 2-D writer always gets an array.
            if (usLatestALSdFH == null)
            {
                usLatestALSdFH = new ushort[0, 0];
            }
            if (usLatestALSStatus == null)
            {
                usLatestALSStatus = new ushort[0, 0];
            }
            binary.WriteUShortOfTwoDimensions(usLatestALSdFH, fs);
            binary.WriteUShortOfTwoDimensions(usLatestALSStatus, fs);
            #endregion

            //--------------------------------------------------------------

            //サイズアップデート
            long iHdPos2 = fs.Position;
            // Total size covers everything from the header start to here. The header is rewritten
            // in place with this size.
            uint uiAllSize = (uint)(iHdPos2 - iHdPos);
            // The header is rewritten with the total size and the body-size offset captured
            // earlier, and the stream is closed right after.
            binary.SaveLogHeaderUpDate(uiAllSize
                                    , (ushort)(ErrorCode.STEP_SMARTRDATTRI)
                                    , STEP_SMARTRDATTRI_HEADER_SIZE
                                    , (uint)iBodyPos
                                    , fs);

            fs.Close();
        }
        /// <summary>
        /// Reads a record written by SaveBinaryLog. uiRev gates every field added over time, so the
        /// read order must follow the write order exactly. Returns 1 without reading when fewer
        /// than uiSizeAll bytes remain.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiRet = 0;

            NorteVex.Common.BinaryLogFile binary = new NorteVex.Common.BinaryLogFile();
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                this.Initialize();

                // 4096 words holds up to 8192 bytes, above the largest raw block SaveBinaryLog
                // writes (4096 bytes).
                this.PersistentRawBuf = new uint[4096];

                this.m_Status = binary.ReadByte(fs);
                // uiDet1 is read only to stay aligned. The count used for the attribute records is
                // read later.
                uint uiDet1 = binary.ReadUInt32(fs);				//Details Size
                m_StepResult.TestStopFlag = binary.ReadByte(fs);
                m_StepResult.TestStartTime = binary.ReadDateTime(fs);
                m_StepResult.TestEndTime = binary.ReadDateTime(fs);

                // Each field below is read only when uiRev is at least the revision that added it.
                // Otherwise the default set by Initialize, or the field's earlier value, stays.
                if (uiRev >= 0x01)
                {
                    this.m_iRsltCode = binary.ReadByte(fs);		//最終結果コード
                    m_StepResult.ErrCodeL10_main = binary.ReadUInt16(fs);
                    m_StepResult.OptionRunFlag = binary.ReadByte(fs);
                }

                if (uiRev >= 0x04)
                {
                    this.uiResultStatus = binary.ReadUInt32(fs);//8バイト
                }

                //<< 090709 Add Start R1pの回りを跨ぐための古いVer対応
                if (uiRev >= 0x07)
                {
                    this.uiSMARTLockStatus = binary.ReadUInt32(fs);
                }

                //2007.12.25 ver9.3.0対応
                if (uiRev >= 0x0d)
                {
                    this.uiGetATIStatus = binary.ReadUInt32(fs);
                }

                // The body size is read to stay aligned and is not compared with the data that
                // follows.
                uint uiBodySize = binary.ReadUInt32(fs);			//Details Size

                if (uiRev >= 0x03)
                {
                    stSRAV.AutoSaveFlag = binary.ReadByte(fs);			//1
                    stSRAV.ModeStatus = binary.ReadByte(fs);			//1
                    // Before revision 0x15 the self-test times were stored as one byte each.
                    if (uiRev >= 0x15)
                    {   //2手数化
                        stSRAV.ShortSTTime = binary.ReadUInt16(fs);		//2
                        stSRAV.ExtSTTime = binary.ReadUInt16(fs);		//2
                    }
                    else
                    {
                        stSRAV.ShortSTTime = binary.ReadByte(fs);		//2
                        stSRAV.ExtSTTime = binary.ReadByte(fs);			//2
                    }
                    stSRAV.STChkPoint = binary.ReadByte(fs);			//4
                    stSRAV.STStatus = binary.ReadByte(fs);				//1
                }

                //<< 090709 Add For R1p対応
                if (uiRev >= 8)
                {
                    // From revision 8 the attribute count is stored. Older logs keep the array
                    // sizes left by Initialize.
                    uint iSizeAV = binary.ReadUInt32(fs);	//AttributeDataに書込むのは有効データのみなので、カウント数
                    stSRAV.AV = new SMARTMODULE.stAttrVal[iSizeAV];
                    stThresh = new SMARTMODULE.stSmartAttrThresh[iSizeAV];
                }
                // Before revision 8 the count comes from the arrays Initialize left: the AV length
                // from stSmartAttr.Reset and the 30 threshold slots.
                for (int i = 0; i < stSRAV.AV.Length; i++)
                {
                    stSRAV.AV[i].IDNumber = binary.ReadByte(fs);		//1
                    stSRAV.AV[i].IDName = binary.ReadCharsToStr(20, fs);	//20
                    stSRAV.AV[i].StatusFlag = binary.ReadByte(fs);		//1
                    stThresh[i].AttrThresh = binary.ReadByte(fs);		//1
                    stSRAV.AV[i].AttrVal = binary.ReadByte(fs);			//1
                    stSRAV.AV[i].Worst = binary.ReadByte(fs);			//1
                    stSRAV.AV[i].RawAtb = binary.ReadBytes(6, fs);		//6
                    stSRAV.AV[i].RawCalcData = binary.ReadCharsToStr(20, fs);//20
                }

                //Raw取得
                byte[] bBufTest = binary.ReadBytes(512, fs);
                // Fills all 256 words from 512 bytes. It relies on Initialize having sized
                // VendorAttributeBuf to 256.
                for (int i = 0; i < 256; i++)
                {
                    this.VendorAttributeBuf[i] = ((uint)(bBufTest[i * 2]) << 8);
                    this.VendorAttributeBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                }

                // Raw block size: revision 0x0e and later store the length, revisions 0x09 to 0x0d
                // hold 1024 bytes, and older logs hold 512.
                if (uiRev >= 0x0e)
                {
                    int iSize = (int)binary.ReadUInt32(fs);
                    bBufTest = new byte[iSize];
                    bBufTest = binary.ReadBytes(iSize, fs);
                }
                else if (uiRev >= 0x09)
                {
                    bBufTest = binary.ReadBytes(1024, fs);
                }
                else
                {
                    bBufTest = binary.ReadBytes(512, fs);
                }

                // Rebuilds words high byte first. The byte count decides how many words are
                // filled: 1024 bytes give 512 words.
                for (int i = 0; i < (bBufTest.Length / 2); i++)
                {
                    PersistentRawBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                    PersistentRawBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                }

                // Seek error log from revision 5, length-prefixed. An odd length loses its last
                // byte because iSize / 2 rounds down.
                if (uiRev >= 0x05)
                {
                    int iSize = (int)binary.ReadUInt32(fs);
                    bBufTest = new byte[iSize];
                    bBufTest = binary.ReadBytes(iSize, fs);	//NomalControl Only - シークエラーログ
                    SeekErrLogBuf = new uint[iSize / 2];
                    for (int i = 0; i < (bBufTest.Length / 2); i++)
                    {
                        SeekErrLogBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                        SeekErrLogBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                    }
                }
                else
                {
                    SeekErrLogBuf = new uint[0];
                }

                //NomalControl Only
                if (uiRev >= 8)
                {
                    int iSize = (int)binary.ReadUInt32(fs);
                    bBufTest = new byte[iSize];
                    bBufTest = binary.ReadBytes(iSize, fs);
                    NomalAttributeBuf = new uint[iSize / 2];
                    for (int i = 0; i < (bBufTest.Length / 2); i++)
                    {
                        NomalAttributeBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                        NomalAttributeBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                    }

                    //NomalControl Only
                    iSize = (int)binary.ReadUInt32(fs);
                    bBufTest = new byte[iSize];
                    bBufTest = binary.ReadBytes(iSize, fs);
                    NomalThresholdsBuf = new uint[iSize / 2];
                    for (int i = 0; i < (bBufTest.Length / 2); i++)
                    {
                        NomalThresholdsBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                        NomalThresholdsBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                    }
                }
                else
                {
                    // Logs before revision 8 hold no normal-mode buffers, so one sector of zero
                    // words stands in for each.
                    this.NomalAttributeBuf = new uint[256];
                    this.NomalThresholdsBuf = new uint[256];
                }
                //>> 090709 Add End

                //2007.09.08 ver8.0.0対応
                if (uiRev >= 0x0a)
                {
                    this.usRdRsvAreaStatus = binary.ReadUInt16(fs);		//Reserved領域のステータス 2Byte
                    if (uiRev >= 0x0b)
                    {
                        this.wReallocatSecCnt = binary.ReadUInt16(fs);		//wReallocatSecCnt 2Byte
                        this.wCandidateCnt = binary.ReadUInt16(fs);			//wCandidateCnt 2Byte
                        //2007.11.29 NSV5M Add
                        if (uiRev >= 0x0c)
                        {
                            this.bScriptType = binary.ReadByte(fs);		//bScriptType 1Byte
                            if (uiRev >= 0x0d)
                            {
                                this.uiATIReWriteCnt = binary.ReadUInt32(fs);
                                int iSize = (int)binary.ReadUInt32(fs);
                                bBufTest = new byte[iSize];
                                bBufTest = binary.ReadBytes(iSize, fs);	//NomalControl Only
                                this.ATIHeaderTableBuf = new uint[iSize / 2];
                                for (int i = 0; i < (bBufTest.Length / 2); i++)
                                {
                                    this.ATIHeaderTableBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                                    this.ATIHeaderTableBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                                }
                                if (uiRev >= 0x13)
                                {
                                    //2008.11.06
                                    this.uiATIReWriteCntForce = binary.ReadUInt32(fs);
                                }
                            }
                        }
                    }
                }

                // Decoded commands are appended to whatever m_alCommandLIst already holds.
                if (uiRev >= 0x06)
                {
                    uint iSize = binary.ReadUInt32(fs);

                    byte[,] bCmdArray;

                    //データ読み込み
                    for (int i = 0; i < iSize; i++)
                    {
                        bCmdArray = binary.ReadByteOfTwoDimensions(fs);		//[][4]配列
                        m_alCommandLIst.Add(bCmdArray);
                    }
                }
                //Track Flying Check
                if (uiRev >= 0x0f)
                {
                    if (uiRev >= 0x13)
                    {
                        usChanelLength = binary.ReadUInt16(fs);
                        uiTFCLogCount = binary.ReadUInt32(fs);
                        uiMaxTFCLength = binary.ReadUInt32(fs);
                        bCHNLBuf = new byte[(int)binary.ReadUInt32(fs)];
                        bTFCFAUsageBuf = new byte[(int)binary.ReadUInt32(fs)];
                        bTFCFASumBuf = new byte[(int)binary.ReadUInt32(fs)];
                        bTFCFABuf = new byte[(int)binary.ReadUInt32(fs)];
                        // The three-character model tag is read and discarded.
                        binary.ReadCharsToStr(3, fs);
                        bCHNLBuf = binary.ReadBytes(bCHNLBuf.Length, fs);
                        bTFCFAUsageBuf = binary.ReadBytes(bTFCFAUsageBuf.Length, fs);
                        bTFCFASumBuf = binary.ReadBytes(bTFCFASumBuf.Length, fs);
                        bTFCFABuf = binary.ReadBytes(bTFCFABuf.Length, fs);
                    }
                    else if (uiRev >= 0x12)
                    {
                        usChanelLength = binary.ReadUInt16(fs);
                        uiTFCLogCount = binary.ReadUInt32(fs);
                        uiMaxTFCLength = binary.ReadUInt32(fs);
                        uint pTFCLogSumSize = binary.ReadUInt32(fs);
                        binary.ReadCharsToStr(3, fs);
                        // Example: usChanelLength 2 and uiMaxTFCLength 10 read 1024 channel bytes
                        // and 5120 FA bytes, for models 46–54 or 39/42.
                        bCHNLBuf = new byte[usChanelLength * GlobalDefs.sec];
                        bTFCFABuf = new byte[uiMaxTFCLength * GlobalDefs.sec];
                        int iTFCSumSec = 0;
                        if (m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                        {
                            if (pTFCLogSumSize != 0)
                            {
                                iTFCSumSec = 2;
                            }
                            // For models 46–54 the summary block is two sectors (1024 bytes) when
                            // its stored size is nonzero, and absent otherwise.
                            bTFCFASumBuf = new byte[iTFCSumSec * GlobalDefs.sec];
                            bCHNLBuf = binary.ReadBytes(usChanelLength * GlobalDefs.sec, fs);
                            bTFCFASumBuf = binary.ReadBytes(iTFCSumSec * GlobalDefs.sec, fs);
                            bTFCFABuf = binary.ReadBytes((int)uiMaxTFCLength * GlobalDefs.sec, fs);
                        }
                        if (m_Hddinfo.ModelType == 39 || m_Hddinfo.ModelType == 42)
                        {
                            bCHNLBuf = binary.ReadBytes(usChanelLength * GlobalDefs.sec, fs);
                            bTFCFABuf = binary.ReadBytes((int)uiMaxTFCLength * GlobalDefs.sec, fs);
                        }
                    }
                    else if (m_Hddinfo.ModelType == 39 || m_Hddinfo.ModelType == 42 || m_Hddinfo.ModelType == 45)
                    {
                        if (uiRev >= 0x10)
                        {
                            usChanelLength = binary.ReadUInt16(fs);
                            uiTFCLogCount = binary.ReadUInt32(fs);
                            uiMaxTFCLength = binary.ReadUInt32(fs);
                            binary.ReadCharsToStr(3, fs);
                            bCHNLBuf = new byte[usChanelLength * GlobalDefs.WORD];
                            bTFCFABuf = new byte[uiMaxTFCLength * GlobalDefs.WORD];
                            uint uiLogCount = uiTFCLogCount;
                            uint uiLogLength = uiMaxTFCLength;

                            bCHNLBuf = binary.ReadBytes(usChanelLength * GlobalDefs.sec, fs);
                            bTFCFABuf = binary.ReadBytes((int)uiMaxTFCLength * GlobalDefs.sec, fs);
                        }
                        else
                        {
                            ushort pChannelDataLength;
                            uint pALSLogLength;
                            pChannelDataLength = binary.ReadUInt16(fs);
                            pALSLogLength = binary.ReadUInt32(fs);
                            uint MaxALSLogLength = pALSLogLength;
                            // Older firmware logs are capped at 692 sectors of FA data, and these
                            // bytes are skipped without being kept.
                            if (pALSLogLength > 692) //32768/48=692.27 for old fw
                            {
                                MaxALSLogLength = 692;
                            }

                            //読み捨て
                            for (uint uintCnt = 0; uintCnt < (pChannelDataLength + MaxALSLogLength) * 512; uintCnt++)
                            {
                                binary.ReadByte(fs);
                            }
                        }
                    }
                }

                // Only revision 0x11 logs of NEW_MODEL drives 43–54 carry this block. It is read
                // and discarded to stay aligned with the next field.
                if ((uiRev < 0x12) && (uiRev >= 0x11))	//Memo:readするかどうかはバイナリ生成時と同様の評価を行えば良い
                {
                    if ((m_Hddinfo.FirmwareGeneration == HDDInfoTable.NEW_MODEL)
                        && ((m_Hddinfo.ModelType >= 43) && (m_Hddinfo.ModelType <= 54)))
                    {
                        binary.ReadUInt16(fs);
                        ushort uiTfcdFhNum = binary.ReadUInt16(fs);
                        int iTfcdFhLognum = (int)binary.ReadUInt32(fs);
                        binary.ReadCharsToStr(3, fs);
                        for (int intBufCnt = 0; intBufCnt < (iTfcdFhLognum * uiTfcdFhNum); intBufCnt++)
                        {
                            binary.ReadByte(fs);
                        }
                    }
                }

                //Squeeze Refresh
                if (uiRev >= 0x012)
                {
                    binary.ReadCharsToStr(3, fs);
                    uiGetSQZStatus = binary.ReadUInt32(fs);
                    uiSQZRefreshCount = binary.ReadUInt32(fs);
                    uint iSize = binary.ReadUInt32(fs);
                    bBufTest = new byte[(int)iSize];
                    bBufTest = binary.ReadBytes(bBufTest.Length, fs);
                    SQZTableBuf = new uint[bBufTest.Length / 2];
                    for (int i = 0; i < (bBufTest.Length / 2); i++)
                    {
                        SQZTableBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                        SQZTableBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                    }
                }

                //Background Media
                if (uiRev >= 0x14)
                {
                    uiGetBGMStatus = binary.ReadUInt32(fs);
                    uiBGMCount = binary.ReadUInt32(fs);
                    uint iSize = binary.ReadUInt32(fs);
                    bBufTest = new byte[(int)iSize];
                    bBufTest = binary.ReadBytes(bBufTest.Length, fs);
                    BGMTableBuf = new uint[bBufTest.Length / 2];
                    for (int i = 0; i < (bBufTest.Length / 2); i++)
                    {
                        BGMTableBuf[i] = ((uint)(bBufTest[i * 2])) << 8;
                        BGMTableBuf[i] += (uint)(bBufTest[i * 2 + 1]);
                    }
                }
                #region 091106 Add For FA
                if (uiRev >= 0x16)
                {
                    // From revision 0x16 the TFC status, the head-change judgement and both
                    // per-head arrays are restored. With older logs these fields keep what they
                    // held, which on a new instance is status 6 and empty arrays.
                    iGetTFCStatus = (int)binary.ReadUInt32(fs);
                    JudgeMultiHeadChange = (int)binary.ReadUInt32(fs);
                    usLatestALSdFH = binary.ReadUShortOfTwoDimensions(fs);
                    usLatestALSStatus = binary.ReadUShortOfTwoDimensions(fs);
                }
                #endregion
            }
            else
            {
                uiRet = 1;
            }
            return uiRet;


        }
        /// <summary>
        /// For PRODUCT_MORAGA, values are parsed from each attribute's "a/b/c" raw text. For
        /// PRODUCT_TORBETIX they are copied from alCSVData by the fixed index layout.
        /// </summary>
        public override void SetCSVDataRef(ref NorteVex.Common.LogCSVFile logCSV)
        {
            // デバイスリストの出力(Cart&Final)
            NorteVex.Common.SMARTAttrCSVData smartAttr = new NorteVex.Common.SMARTAttrCSVData();
            if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_MORAGA)
            {
                for (int i = 0; i < stSRAV.AV.Length; i++)
                {

                    if (stSRAV.AV[i].RawCalcData == null || stSRAV.AV[i].RawCalcData == "")
                    {
                        continue;
                    }
                    string strRowData = stSRAV.AV[i].RawCalcData;
                    // Slashes are stripped only to test that the text is numeric. The values
                    // themselves come from the unstripped text split on '/'.
                    int index = strRowData.IndexOf('/');
                    while (index >= 0)
                    {
                        strRowData = strRowData.Remove(index, 1);
                        index = strRowData.IndexOf('/');

                    }

                    // CheckString is given the slash-free text. Example: '12/3/4' becomes '1234'
                    // and passes, and the values then come from '12', '3' and '4'.
                    if (!CheckString(ref strRowData, 0))
                    {
                        continue;
                    }
                    string[] strValues = stSRAV.AV[i].RawCalcData.Split('/');
                    // Every attribute goes through all five switches, and their default branches
                    // write 0 to one CSV field each. SpinUpHour, PowerOnRetry, PushOuter and
                    // GSense are therefore only ever set to 0 on this path.
                    switch (stSRAV.AV[i].IDNumber)
                    {
                        case SMARTMODULE.AttributeValue.Power_On_HoursINT:
                            // The text is parsed as a double and cast to ulong, which drops any
                            // fractional part.
                            smartAttr.PowerOnHour = (ulong)Convert.ToDouble(strValues[0]);
                            break;
                        case 230:
                            smartAttr.HeadLoadHour = (ulong)Convert.ToDouble(strValues[0]);
                            break;
                        default:
                            smartAttr.SpinUpHour = 0;
                            break;
                    }
                    switch (stSRAV.AV[i].IDNumber)
                    {
                        case SMARTMODULE.AttributeValue.Power_Cycle_CountINT:
                            smartAttr.PowerCycle = (ulong)Convert.ToDouble(strValues[0]);
                            break;
                        case SMARTMODULE.AttributeValue.Start_Stop_CountINT:
                            smartAttr.StartStop = (ulong)Convert.ToDouble(strValues[0]);
                            break;
                        case SMARTMODULE.AttributeValue.Load_CycleINT:
                            // Load cycle and retry counts are the sum of the first two parts. With
                            // only one part they are 0.
                            if (strValues.Length > 1)
                            {
                                smartAttr.LoadUnload = (ulong)Convert.ToDouble(strValues[0]);
                                // Example: raw text '100/20' gives a load/unload count of 120.
                                smartAttr.LoadUnload += (ulong)Convert.ToDouble(strValues[1]);
                            }
                            else
                            {
                                smartAttr.LoadUnload = 0;
                            }
                            break;
                        case SMARTMODULE.AttributeValue.Load_RetryCountINT:
                            if (strValues.Length > 1)
                            {
                                smartAttr.LoadRetruct = (ulong)Convert.ToDouble(strValues[0]);
                                smartAttr.LoadRetruct += (ulong)Convert.ToDouble(strValues[1]);
                            }
                            else
                            {
                                smartAttr.LoadRetruct = 0;
                            }
                            break;
                        default:
                            smartAttr.PowerOnRetry = 0;
                            break;
                    }

                    switch (stSRAV.AV[i].IDNumber)
                    {
                        case SMARTMODULE.AttributeValue.Power_Off_Retract_Cycle_CountINT:
                            smartAttr.Emergency = (ushort)Convert.ToDouble(strValues[0]);
                            break;
                        case 200:
                            smartAttr.TorqueAmp = (ushort)Convert.ToDouble(strValues[0]);
                            break;
                        default:
                            smartAttr.PushOuter = 0;
                            break;
                    }

                    switch (stSRAV.AV[i].IDNumber)
                    {
                        case SMARTMODULE.AttributeValue.UltraDMA_CRC_ErrorCountINT:
                            if (strValues.Length > 1)
                            {
                                // CRC errors take the sum of the first two parts, or the single
                                // part alone: '3/4' gives 7 and '5' gives 5.
                                smartAttr.CRCError = (ulong)Convert.ToDouble(strValues[0]);
                                smartAttr.CRCError += (ulong)Convert.ToDouble(strValues[1]);
                            }
                            else
                            {
                                smartAttr.CRCError = (ulong)Convert.ToDouble(strValues[0]);
                            }
                            break;
                        default:
                            smartAttr.GSense = 0;
                            break;
                    }

                    switch (stSRAV.AV[i].IDNumber)
                    {
                        case SMARTMODULE.AttributeValue.TemperatureINT:
                            // With three or more parts the highest and lowest temperatures are
                            // parts 1 and 2. Otherwise both take part 0.
                            if (strValues.Length > 2)
                            {
                                // Example: '40/55/18' gives a highest temperature of 55 and a
                                // lowest of 18.
                                smartAttr.TempHighest = (ushort)Convert.ToDouble(strValues[1]);
                                smartAttr.TempLowest = (ushort)Convert.ToDouble(strValues[2]);
                            }
                            else
                            {
                                smartAttr.TempHighest = (ushort)Convert.ToDouble(strValues[0]);
                                smartAttr.TempLowest = (ushort)Convert.ToDouble(strValues[0]);
                            }
                            break;
                    }
                }
            }
            else if (m_Hddinfo.ProductType == HDDInfoTable.PRODUCT_TORBETIX)
            {
                smartAttr.PowerOnHour = (ulong)alCSVData[0];
                smartAttr.HeadLoadHour = (ulong)alCSVData[1];
                smartAttr.SpinUpHour = (ulong)alCSVData[2];
                smartAttr.PowerCycle = (ulong)alCSVData[3];
                smartAttr.StartStop = (ulong)alCSVData[4];
                smartAttr.LoadUnload = (ulong)alCSVData[5];
                smartAttr.LoadRetruct = (ulong)alCSVData[6];
                smartAttr.PowerOnRetry = (ushort)alCSVData[7];
                smartAttr.Emergency = (ushort)alCSVData[8];
                smartAttr.TorqueAmp = (ushort)alCSVData[9];
                smartAttr.PushOuter = (ushort)alCSVData[10];
                smartAttr.CRCError = (ulong)alCSVData[11];
                smartAttr.GSense = (ulong)alCSVData[12];
                smartAttr.TempHighest = (ushort)alCSVData[13];
                smartAttr.TempLowest = (ushort)alCSVData[14];
                smartAttr.RRO_C_ERP = (ulong)alCSVData[15];
                smartAttr.ReadSecCnt = (ulong)alCSVData[16];
                smartAttr.WriteSecCnt = (ulong)alCSVData[17];
                smartAttr.ReadCmdCnt = (ulong)alCSVData[18];
                smartAttr.WriteCmdCnt = (ulong)alCSVData[19];
                smartAttr.TempDisTribution = (ushort[])alCSVData[20];
                //Add for AuV.H(FFS)
                try
                {
                    // Entry 21 is read inside try, so a failed unboxing leaves FFSWorkCount at 0
                    // instead of ending the CSV row.
                    smartAttr.FFSWorkCount = (uint)alCSVData[21];
                }
                catch (Exception)
                {
                    smartAttr.FFSWorkCount = 0;
                }
                // The normal-mode reallocated and pending counts are copied only for
                // PRODUCT_TORBETIX.
                smartAttr.ReallocatSecCnt = wReallocatSecCnt;
                smartAttr.CandidateCnt = wCandidateCnt;
            }

            #region //<<== for Model ==========
            // Each failing ID maps to a fixed slot 0–9 in the same ID order as AttributeCur and
            // AttributeWst below.
            for (int i = 0; i < bErrorID.Length; i++)
            {
                if (bErrorID[i] == 0x01)
                {
                    smartAttr.AttributeID[0] = bErrorID[i];
                }
                if (bErrorID[i] == 0x02)
                {
                    smartAttr.AttributeID[1] = bErrorID[i];
                }
                if (bErrorID[i] == 0x03)
                {
                    smartAttr.AttributeID[2] = bErrorID[i];
                }
                if (bErrorID[i] == 0x05)
                {
                    smartAttr.AttributeID[3] = bErrorID[i];
                }
                if (bErrorID[i] == 0x07)
                {
                    smartAttr.AttributeID[4] = bErrorID[i];
                }
                if (bErrorID[i] == 0x08)
                {
                    smartAttr.AttributeID[5] = bErrorID[i];
                }
                if (bErrorID[i] == 0x0a)
                {
                    smartAttr.AttributeID[6] = bErrorID[i];
                }
                if (bErrorID[i] == 0xdf)
                {
                    smartAttr.AttributeID[7] = bErrorID[i];
                }
                if (bErrorID[i] == 0xe2)
                {
                    smartAttr.AttributeID[8] = bErrorID[i];
                }
                if (bErrorID[i] == 0xd5)
                {
                    smartAttr.AttributeID[9] = bErrorID[i];
                }
            }
            #endregion
            #region //<<== for Model ==========
            // Current and worst values go to the same ten slots. Attributes with other IDs are not
            // exported, and a duplicate ID keeps the last one seen.
            for (int i = 0; i < stSRAV.AV.Length; i++)
            {
                if (stSRAV.AV[i].IDNumber == 0x01)
                {
                    smartAttr.AttributeCur[0] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[0] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0x02)
                {
                    smartAttr.AttributeCur[1] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[1] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0x03)
                {
                    smartAttr.AttributeCur[2] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[2] = (byte)(stSRAV.AV[i].Worst);

                }
                else if (stSRAV.AV[i].IDNumber == 0x05)
                {
                    smartAttr.AttributeCur[3] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[3] = (byte)(stSRAV.AV[i].Worst);

                }
                else if (stSRAV.AV[i].IDNumber == 0x07)
                {
                    smartAttr.AttributeCur[4] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[4] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0x08)
                {
                    smartAttr.AttributeCur[5] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[5] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0x0a)
                {
                    smartAttr.AttributeCur[6] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[6] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0xdf)
                {
                    smartAttr.AttributeCur[7] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[7] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0xe2)
                {
                    smartAttr.AttributeCur[8] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[8] = (byte)(stSRAV.AV[i].Worst);
                }
                else if (stSRAV.AV[i].IDNumber == 0xd5)
                {
                    smartAttr.AttributeCur[9] = (byte)(stSRAV.AV[i].AttrVal);
                    smartAttr.AttributeWst[9] = (byte)(stSRAV.AV[i].Worst);
                }
            }
            #endregion

            smartAttr.ATIReWriteCnt = this.uiATIReWriteCnt;
            smartAttr.ForceATIReWriteCnt = this.uiATIReWriteCntForce;
            smartAttr.ATIStatus = this.uiGetATIStatus;
            // These fields are filled for every product from entries 23 and 22 of alCSVData, which
            // keep their reset defaults unless a vendor decoder filled them. Convert.ToInt16
            // throws OverflowException for values above 32767.
            smartAttr.LatestDeltaFH = (int[])alCSVData[23];
            smartAttr.AverageTemperature = Convert.ToInt16(alCSVData[22]);

            logCSV.AddStepResult(smartAttr);
        }
        /// <summary>
        /// Returns one value per requested ID, in request order. IDs that are absent, non-numeric
        /// or outside the three handled cases stay 0.
        /// </summary>
        public ulong[] GetAttributeRawValue(int[] iIDs, ref SMARTMODULE.stSmartAttr stSMART)
        {
            ulong[] uiVals = new ulong[iIDs.Length];
            int iEnd = 0;
            // Every attribute is compared with every requested ID, so if an ID appears twice in
            // stSMART, the later match wins.
            for (int i = 0; i < stSMART.AV.Length; i++)
            {
                for (int j = 0; j < iIDs.Length; j++)
                {
                    if (stSMART.AV[i].IDNumber == iIDs[j])
                    {
                        if (stSMART.AV[i].RawCalcData != null && stSMART.AV[i].RawCalcData != "")
                        {
                            string strRowData = stSMART.AV[i].RawCalcData;
                            int index = strRowData.IndexOf('/');
                            while (index >= 0)
                            {
                                strRowData = strRowData.Remove(index, 1);
                                index = strRowData.IndexOf('/');

                            }

                            if (CheckString(ref strRowData, 0))
                            {
                                string[] strValues = stSMART.AV[i].RawCalcData.Split('/');
                                switch (stSMART.AV[i].IDNumber)
                                {
                                    case SMARTMODULE.AttributeValue.Reallocated_Sector_CountsLID:
                                    case SMARTMODULE.AttributeValue.Reallocated_Sector_Count_remapdINT:
                                    case SMARTMODULE.AttributeValue.Current_Pending_Sector_CountLID:
                                        // Convert.ToUInt64 parses the first part as a whole
                                        // number, so '12/0' gives 12. Text with a fractional part
                                        // would throw FormatException.
                                        uiVals[j] = Convert.ToUInt64(strValues[0]);
                                        break;
                                }
                            }
                        }
                    }
                }
                if (iEnd == iIDs.Length)
                {
                    break;
                }
            }
            return uiVals;
        }

        #region Definitions
        /// <summary>Device/head register value that CheckDeviceHead reports for an unusable
        /// register.</summary>
        protected static class RegData
        {
            public const byte DMA_devHD = 0xB0;
        }

        protected static class GlobalDefs
        {
            public const uint ALL_OK = 0;
            /// <summary>
            /// Upper bound for each read-retry loop here. All of them stop early on RET_OK.
            /// </summary>
            public const int RETRY_COUNT = DEFAULT_COM_RETRY_COUNT;
            public const int RSVAREA_SECCNT = 15;   // reserved-area block of the SMART raw data
            public const int sec = 512;             // bytes per sector
            public const int WORD = 2;              // bytes per word
        }

        /// <summary>Step results (m_iRsltCode).</summary>
        protected static class ATAResults
        {
            public const int PASS = 1;
            public const int RETEST = 2;
            public const int FAIL = 3;
        }

        protected static class HDDInfoTable
        {
            public const int PRODUCT_TORBETIX = ATATests.PRODUCT_TORBETIX;
            /// <summary>
            /// Literal product code compared with m_Hddinfo.ProductType. Unlike PRODUCT_TORBETIX,
            /// it is not taken from the base class.
            /// </summary>
            public const int PRODUCT_MORAGA = 3;
            public const byte NEW_MODEL = NorteVexObject.FIRMWARE_MODEL.ARM_MODEL;
            public const byte SMART_SUPPORT = 0;
        }

        protected enum RunOption : byte
        {
            /// <summary>
            /// Written into OptionRunFlag as a byte. The first-loop branch of
            /// CheckAttributeWorstValue sets WorstJudge for a listed failing ID and SMART_mode for
            /// an unlisted one.
            /// </summary>
            SMART_mode = 0xFF,
            WorstJudge = 0x10,
        }

        protected enum TestStopFlg
        {
            /// <summary>
            /// Stop-flag value written into TestStopFlag on every FAIL path of the result switch.
            /// The two RETEST paths leave the flag unchanged.
            /// </summary>
            STOP = 0x11,
        }

        protected enum SecurityLevel_Radio : ushort
        {
            /// <summary>
            /// Level 5 gates the vendor log reads in ExcuteSMARTRDATTRI. FA dumps need level 6, and
            /// ReadTFCLogBuff trims the FA buffer only at level 5 or below.
            /// </summary>
            VIEW_LOG = 5,
        }
        #endregion
    }
}
