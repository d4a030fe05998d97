/*
 * Reads a drive's defect map (the grown list, the primary list, or both), sorts its entries into
 * error classes, judges the step, and writes a text log and a binary log with a revision number.
 * SetParameters stores the options. RunThread then calls ExcuteCheckDefectMap, which checks the
 * device/head register, initializes the drive, calls GetDefectMap to fill the shared lists, and
 * calls JudgeRDMType to turn the per-class counts into error codes. The log builders, GetRDMSumup
 * and the read-long dump all read the same lists. In m_DefectList the G-list rows come first, so
 * defect row i and m_GListEntry[i] describe the same entry. SaveBinaryLog writes this state, and
 * DecodeBinFile rebuilds it block by block according to the revision number.
 */
using System; 
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices; //必ず
using System.IO; 

using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATAQualenixCommands;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.Common;
using NorteVex.DumpForms;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// TestSequenceに渡せる、Check Defect Map Testクラス
    /// </summary>
    public class CheckDefectMapTest : ATATests
    {
        /// <summary>
        /// Caps the rows printed in the plain CHS/LBA listing. RHERepair also uses it as the
        /// maximum number of verify reads it tries on one entry while waiting for the error to come
        /// back.
        /// </summary>
        protected const int PRINT_DEFECT_LIMIT = 1000;
        /// <summary>
        /// Holds a TestResult value (OK 1, Non_Applicable 2, NG 3). ExcuteCheckDefectMap copies it
        /// to m_iRsltCode at the end, and SaveBinaryLog stores it as one byte, so it must stay
        /// within byte range.
        /// </summary>
        public int rslt;
        /// <summary>
        /// Holds one DefectMapCheckStatus value. ExcuteCheckDefectMap sets it, the binary log saves
        /// and restores it, and GetReaErrorLog and GetDefectMapLog(int, int) use it to choose what
        /// to print. A new instance starts at 0, which is PASS.
        /// </summary>
        protected uint uiResultStatus;

        /// <summary>
        /// The values are assigned and compared whole with ==, never combined or tested as bit
        /// masks. DH_REG_FAIL (0x9) is therefore its own status, even though its bits overlap
        /// DEFECT_DETECTED (0x1) and OTHER_FAIL (0x8).
        /// </summary>
        protected enum DefectMapCheckStatus : uint
        {
            PASS = 0,
            DEFECT_DETECTED = 0x1,
            COMMAND_FAIL = 0x2,
            COMMAND_BUSY = 0x4,
            OTHER_FAIL = 0x8,
            DH_REG_FAIL = 0x9,
            //-----------
            // 単体テストソフト専用ステータス
            NOT_START = 0x4000,
            /// <summary>
            /// Stored when GetDefectMap returns 5, the result for a product type or model that the
            /// read does not handle. NOT_START above is stored when the drive stays busy.
            /// </summary>
            NOT_SUPPORT = 0x8000
        }
        /// <summary>Check Defect Mapの機能</summary>
        public ArrayList m_DefectList = new ArrayList();
        /// <summary>
        /// Holds the G-list CHSRecord entries. m_DefectList holds these same records first and then
        /// the P-list, so only its first m_GList.Count rows are G-list rows. Many loops in this
        /// class walk m_GList.Count rows of m_DefectList for that reason instead of walking m_GList
        /// itself.
        /// </summary>
        public ArrayList m_GList = new ArrayList();
        /// <summary>
        /// Holds one RDM entry per G-list row, pairing the defect with its spare. Entries past the
        /// defect count carry only a bad spare. The ProductType.Durango branch of GetDefectMap
        /// builds these entries itself; the other branch copies them from the reassign table
        /// reader, and DecodeBinFile restores them from the log.
        /// </summary>
        public List<RDM_Entry> m_GListEntry = new List<RDM_Entry>();
        /// <summary>
        /// Holds the P-list records. On the ProductType.Durango path it also collects the rows from
        /// the G-list read whose flag is 0xff, before the P-list data itself is added and the list
        /// is sorted.
        /// </summary>
        public ArrayList m_PList = new ArrayList();
        /// <summary>
        /// Holds the reassign error log entries (RsvRDMErrorLogStruct) copied from the reassign
        /// table read, or rebuilt by DecodeBinFile. GetReaErrorLog formats them, and SaveBinaryLog
        /// writes each one field by field.
        /// </summary>
        public ArrayList m_ReaErrLog = new ArrayList();
        /// <summary>
        /// Copied from m_Hddinfo.ziData only when the drive reports at least one zone. Its physical
        /// head count tells the P-list reader how many heads to expect.
        /// </summary>
        public ZoneInfo m_ZoneInfo;
        /// <summary>
        /// Number of defect records read. On the reassign table path it is the G-list count plus
        /// the P-list count. On the ProductType.Durango path it is set only when zone data exists.
        /// </summary>
        public ulong m_ListCount;

        //Check Defect Map 
        private const byte SCRIPT_STANDARD = 0x00;
        /// <summary>
        /// Selected when TestOption5 is 0x01. ExcuteCheckDefectMap then adds a reassign count line
        /// to the standard log. Any other option value matches neither constant and adds nothing.
        /// </summary>
        private const byte SCRIPT_IBMREJECT = 0x01;

        /// <summary>
        /// These three lists stay index-aligned: slot n of each list holds the pass flag, the 512
        /// data bytes and the ECC bytes of the nth read-long. ErrorPositionReadLong adds to all
        /// three together, GetErrorPositionDump reads them through one shared index, and
        /// SaveBinaryLog writes each list as its own counted block.
        /// </summary>
        protected ArrayList m_alRdLongRslt = new ArrayList();
        protected ArrayList m_alBufferRdLong = new ArrayList();
        protected ArrayList m_alECCRdLong = new ArrayList();
        //
        protected byte m_GorPList = 0x00;        //  Glist or Plist
        /// <summary>
        /// The value 0x01 prints the short CHS/LBA listing, capped at PRINT_DEFECT_LIMIT rows. The
        /// value 0x03 prints the detailed listing with spares and type columns, and also enables
        /// the LBA-only list. Any other value prints no defect rows.
        /// </summary>
        protected byte m_EnaPrintList = 0x00;    //  リスト表示
        protected int m_LimitOfRepair; // Repair上限回数
        /// <summary>
        /// Report type taken from TestOption4. A value of 1 adds the LBA-only listing to the
        /// standard log when the security level is 4 or below.
        /// </summary>
        protected byte m_TypeOfLogOut = 0x00;  // REPORT TYPE

        /// <summary>
        /// ディフェクト範囲グラフ用データ
        /// </summary>
        public long[,] lngErrTable = new long[0, 0];
        /// <summary>
        /// Both tables start empty, and GetRDMSumup reallocates them. lngErrTable gets one row per
        /// physical head and lngErrTableZone gets five rows, one per LBA band. Each row has 11
        /// columns indexed by a type code, for example 1 CAN, 2 RHE, 3 RRE, 4 WHE, 5 WRE and 0 for
        /// other.
        /// </summary>
        public long[,] lngErrTableZone = new long[0, 0];

        /// <summary>
        /// Set only by DecodeBinFile from the counts saved in the record. GetDefectMapLog(int, int)
        /// prints them for the ProductType.Durango G-list and P-list views, instead of the current
        /// list sizes.
        /// </summary>
        protected uint m_ulNumGList = 0;
        protected uint m_ulNumPList = 0;

        /// <summary>
        /// Reassign table counters, copied from the reader after a successful table read. The log
        /// headers print them, and they round-trip through the binary log. DecodeBinFile restores
        /// NumOfSpareUsed as 16 bits for revision 4 records and as 32 bits after that.
        /// </summary>
        public ushort MaxReassignCnt = 0;
        public ushort LastReassignEntry = 0;
        public ushort pCurReassignList = 0;
        public uint NumOfSpareUsed = 0;
        public ushort pLastReassignList = 0;
        public uint MaxSpareCnt = 0;
        public ushort ReassignCnt = 0;
        public ushort MisReadCnt = 0;
        public ushort UnlockCnt = 0;
        public ushort WriteCandidate = 0;
        public ushort ReadCandidate = 0;
        public ushort NumOfReassign = 0;

        /// <summary>
        /// Keeps a copy of the last record that RHERepair could not repair. Each later failure in
        /// the same run overwrites it.
        /// </summary>
        protected CHSRecord m_chsRepErr = new CHSRecord();
        protected StringBuilder m_strRepairLog = new StringBuilder();

        /// <summary>
        /// Stays null until GetRDMSumup runs, which then stores the head table in it for the CSV
        /// log. GetDefectMapLog(byte, ...) checks it for null, so the tables are built on first use
        /// when the read path did not build them.
        /// </summary>
        protected ArrayList m_alSumupRDM = null;

        /// <summary>
        /// Holds the raw reassign table response, byte-swapped. It starts empty, so SaveBinaryLog
        /// writes a zero length prefix when no table was read.
        /// </summary>
        public byte[] bRDMRawBuffer = new byte[0];

        /// <summary>
        /// Stays SCRIPT_STANDARD until SetParameters or DecodeBinFile (revision 15 and later) sets
        /// it.
        /// </summary>
        protected byte bScriptType = SCRIPT_STANDARD;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="diTest">ドライブコマンドクラス</param>
        /// <param name="ptAtaIO">引数</param>
        /// <param name="Hdd_info">情報</param>
        public CheckDefectMapTest(DirectIO diTest, PortInfo ptAtaIO, ref HDDInfoStruct Hdd_info)
        {
            // Only this constructor stores the DirectIO and port info. Every drive command in this
            // class needs them, and SaveBinaryLog also reads the port number.
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;

            InitParam();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CheckDefectMapTest()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Hdd_info">情報</param>
        public CheckDefectMapTest(
            HDDInfoStruct Hdd_info
            )
        {
            // Sets only the drive info. m_diTest and m_ptAtaIO stay unset, so any path that sends
            // commands or saves the binary log needs the three-argument constructor instead.
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// 進捗獲得
        /// </summary>
        /// <returns></returns>
        public override double GetProgress()
        {
            // The value is read before taking the lock, so the lock does not guard this read.
            double dCurrent = m_Progress;
            double dProgress;
            lock (this)
            {
                dProgress = dCurrent;
            }
            return dProgress;
        }

        /// <summary>
        /// テストスレッド実行
        /// </summary>
        /// <returns></returns>
        public override int RunThread()
        {
            // Returns the GetDefectMap status (0, 1, 2 or 5), not the pass/fail result. The
            // TestResult value is left in rslt and m_iRsltCode.
            return ExcuteCheckDefectMap();
        }

        /// <summary>
        /// Test条件セット処理
        /// </summary>
        /// <param name="TestCondition"></param>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // The spec list is rebuilt on each call. Its first and only element is therefore the
            // G-list count limit from TestOption2, which ExcuteCheckDefectMap reads as dSpecVal.
            m_SpecList = new ArrayList();
            m_GorPList = (byte)TestCondition.TestOption1;          // GlistorPlist
            m_SpecList.Add(TestCondition.TestOption2);    // Repeater Count
            m_EnaPrintList = (byte)TestCondition.TestOption3;
            m_TypeOfLogOut = (byte)TestCondition.TestOption4;
            bScriptType = (byte)TestCondition.TestOption5;

            // The option is remapped to the list bits that GetDefectMap tests, bit 0 for the
            // G-list and bit 1 for the P-list. Option 0 gives 0x01 (G only), option 1 gives 0x03
            // (both lists), option 2 gives 0x02 (P only), and any other value falls back to 0x01.
            if (m_GorPList == 0x00)        //  Glist
            {
                m_GorPList = 0x01;
            }
            else if (m_GorPList == 0x01)   //  Plist
            {
                m_GorPList = 0x03;
            }
            else if (m_GorPList == 0x02)   //  G+List
            {
                m_GorPList = 0x02;
            }
            else
            {
                m_GorPList = 0x01;
            }
        }

        /// <summary>
        /// CheckDefcetMap機能
        /// </summary>
        /// <returns></returns>
        public virtual int ExcuteCheckDefectMap()
        {
            // Runs the whole step in order: register check, drive init, defect map read,
            // judgement, text logs, soft reset, and the binary log last. SetParameters must have
            // run first, because m_SpecList[0] and m_GorPList are read here.
            int iGetDefectMapRslt = 0;
            int iDeviceReset = 0;
            m_Progress += 0.01;

            //--------------------------------------------------------
            m_StepResult.ErrCodeL10_main = (ushort)0x00;
            //Stepのステータスセット
            m_StepResult.ErrorStepCode = ((uint)ATATests.StepCode.CDM);   // Check Defect Map Step Result Code : 0xF040 

            // A new list is made on each run, so sub codes from an earlier run on this object do
            // not carry over. JudgeRDMType and the failure branches append to this list.
            m_StepResult.ErrCodeList = new ArrayList();

            m_Progress += 0.01;
            //---------------------------------------------------------
            //Test condition Parameter

            double dSpecVal = Convert.ToDouble(m_SpecList[0]);

            m_Progress += 0.01;
            int iHeadRslt = (int)CheckDeviceHead(m_diTest, m_ptAtaIO);
            // Device init is skipped when the Device/Head register check already failed. In that
            // case iDeviceReset stays 0, and the else branch below reports 0x381.
            if (iHeadRslt != (int)CheckHeadStatus.NG)
            {
                iDeviceReset = DeviceInit();
            }

            // The read runs unless DeviceInit returned BUSY (2) or the register check returned NG
            // (0xB0). Any other DeviceInit return still lets the read go ahead.
            if (iDeviceReset != (int)CheckHeadStatus.BUSY && iHeadRslt != (int)CheckHeadStatus.NG)
            {
                // GetDefectMap returns 0 on success, 1 or 2 when a read fails, and 5 when the
                // drive is not supported. The branches below, and the log text, key on exactly
                // these values.
                iGetDefectMapRslt = GetDefectMap((byte)m_GorPList);
                m_Progress = 1.0;
                //'-------------------------------------------
                //'ディフェクトマップを取得できたかどうか判断
                if (iGetDefectMapRslt == (int)DefectMapCheckStatus.PASS)
                {
                    // A successful read starts the step as OK, with stop flag 0 and error code 0.
                    // The judgement below can only move it to NG.
                    m_StepResult.TestStopFlag = 0x00;
                    m_StepResult.ErrCode = 0x00;
                    rslt = (int)TestResult.OK;

                    #region Jugde RDM Type
                    // Both ref arguments point at m_StepResult fields, so the main code and the
                    // sub codes land directly in the step result. The returned CAN total is then
                    // tested against zero below.
                    ulong ulRetVal = JudgeRDMType(ref m_StepResult.ErrCodeL10_main, ref m_StepResult.ErrCodeList);
                    // A spec value of 0 disables the G-list count limit. Then only JudgeRDMType's
                    // return value, the CAN total, decides the result.
                    if (dSpecVal != 0)
                    {
                        // The limit is inclusive. With a spec of 50, a list of 50 entries already
                        // fails, and that failure sets stop flag 0x10 instead of 0x01.
                        if (m_GList.Count >= dSpecVal)
                        {
                            //仕様エラー
                            m_StepResult.TestStopFlag = 0x10;
                            m_StepResult.ErrCode = 0x74;
                            rslt = (int)TestResult.NG;
                        }
                        else
                        {
                            //全部の判定基準
                            if (ulRetVal != 0)
                            {
                                m_StepResult.TestStopFlag = 0x01;
                                m_StepResult.ErrCode = 0x74;
                                rslt = (int)TestResult.NG;
                            }
                        }
                    }
                    else
                    {
                        //全部の判定基準
                        if (ulRetVal != 0)
                        {
                            m_StepResult.TestStopFlag = 0x01;
                            m_StepResult.ErrCode = 0x74;
                            rslt = (int)TestResult.NG;
                        }
                    }
                    #endregion Jugde RDM Type

                    //エラーオプション値
                    if (m_StepResult.ErrCodeL10_main == 0x00)
                    {
                        // For any nonzero main code from the judgement, OptionRunFlag becomes 0x10
                        // and uiResultStatus becomes DEFECT_DETECTED (1). When no code is set,
                        // uiResultStatus keeps its earlier value, which is PASS (0) on a new
                        // instance.
                        m_StepResult.OptionRunFlag = 0x00;
                    }
                    else if (m_StepResult.ErrCodeL10_main == 0x521)
                    {
                        m_StepResult.OptionRunFlag = 0x20;
                        uiResultStatus = (uint)0x01;
                    }
                    else
                    {
                        m_StepResult.OptionRunFlag = 0x10;
                        uiResultStatus = (uint)0x01;
                    }

                    // The defect log comes before the other sections. GetReaErrorLog reads
                    // uiResultStatus, so the status assignments above must already be done when it
                    // runs.
                    m_strErrMsg.Append(GetDefectMapLog(m_GorPList, iGetDefectMapRslt, dSpecVal, rslt));
                    if (bScriptType == SCRIPT_IBMREJECT)
                    {
                        // ulRDMEntryCount is filled by GetDefectMap only after a successful
                        // reassign table read. On other paths this line prints whatever the drive
                        // info already held.
                        m_strErrMsg_STD.AppendLine("      Reassign count : " + m_Hddinfo.ulRDMEntryCount);
                    }
                    // The LBA-only listing is added to the standard log only at security level 4
                    // or below, and only when report type 1 is selected.
                    if (this.SecurityLevel <= 4 && m_TypeOfLogOut == 1)
                    {
                        m_strErrMsg_STD.Append(GetDefectMapLog_OnlyLBA(m_GorPList, iGetDefectMapRslt));
                    }
                    // Appends the reassign error section, which stays empty unless the drive is
                    // ProductType.Brilanix and uiResultStatus is PASS or DEFECT_DETECTED.
                    m_strErrMsg.Append(GetReaErrorLog());
                    //Light-Xリビジョンから
                    m_strErrMsg.Append(GetErrorPositionDumpLog());
                }
                else
                {
                    // Any nonzero read status makes the step NG, with error code 3, stop flag 1
                    // and OptionRunFlag 0xff. Each status then sets its own main code and
                    // uiResultStatus below.
                    rslt = (int)TestResult.NG;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xff;

                    // Status 5 is the unsupported case, reported as not applicable instead of NG.
                    if (iGetDefectMapRslt == 5)
                    {
                        //未対応
                        rslt = (int)TestResult.Non_Applicable;
                        uiResultStatus = (uint)0x8000;
                    }
                    else if (iGetDefectMapRslt == 2)
                    {
                        //コマンドエラー
                        m_StepResult.ErrCodeL10_main = 0x611;
                        m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                        // Status 2 maps to main code 0x611 and to uiResultStatus COMMAND_BUSY
                        // (0x4). GetDefectMapLog(int, int) later prints "Command Busy Time Out"
                        // for that status.
                        uiResultStatus = (uint)0x4;
                    }
                    else
                    {
                        //其の他
                        m_StepResult.ErrCodeL10_main = 0x610;
                        m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                        // Every other failing status, such as 1, maps to main code 0x610 and to
                        // COMMAND_FAIL (0x2).
                        uiResultStatus = (uint)0x2;
                    }

                    // For status 1 the log prints the command-failure line and the last five
                    // commands, and for status 2 the busy-timeout line. Status 5 matches neither
                    // branch, so only the header lines appear.
                    m_strErrMsg.Append(GetDefectMapLog(m_GorPList, iGetDefectMapRslt, dSpecVal, rslt));
                }
                //issue SRST
                iDeviceReset = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
                // This runs after both the pass path and the fail path. A soft reset is sent only
                // when the status code read after the test is nonzero.
                if (iDeviceReset != 0)
                {
                    IssueSoftReset();
                }
            }
            else
            {
                // If both conditions hold, BUSY is reported, because it is tested first.
                if (iDeviceReset == (int)CheckHeadStatus.BUSY)
                {
                    m_StepResult.ErrCodeL10_main = 0x380;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    m_strErrMsg.AppendLine("      Can not issue command. Drive status is busy");
                    // The busy case maps to main code 0x380 and NOT_START (0x4000).
                    uiResultStatus = (uint)0x4000;
                }
                else if (iHeadRslt == (int)CheckHeadStatus.NG)
                {
                    m_StepResult.ErrCodeL10_main = 0x381;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    m_strErrMsg.AppendLine("      Can not issue command. Device/Head Register is invalid value.");
                    // An invalid register maps to main code 0x381 and DH_REG_FAIL (0x9).
                    uiResultStatus = (uint)0x9;
                }
                // In both cases the step is Not Applicable. iGetDefectMapRslt is still 0 here, so
                // the method returns 0 even though no map was read.
                rslt = (int)TestResult.Non_Applicable;
            }
            m_StepResult.TestEndTime = DateTime.Now;

            // The binary log is written on every path. rslt, the codes and uiResultStatus must
            // therefore be final before this call, because SaveBinaryLog copies them as they
            // stand.
            this.SaveBinaryLog();
            m_iRsltCode = rslt;
            return iGetDefectMapRslt;
        }
        #region Judge Type
        /// <summary>
        /// Counts defects by class and sets the main error code and the list of sub codes. It
        /// returns the CAN count (ulTNum), and any nonzero return fails the step. The count unit
        /// depends on the model: for models 43–54 and 42/45 it is the sum of entry lengths, while
        /// other models count one per entry.
        /// </summary>
        protected ulong JudgeRDMType(ref ushort usL1MainCode, ref ArrayList alErrCdList)
        {
            // The letters map to the classes that the main-code rules below use: T is CAN, E is
            // RHE, G is WHE, L is RRE and H is WRE. ulFNum collects the value-7 entries on models
            // 43–54.
            ulong ulGNum = 0;
            ulong ulTNum = 0;
            ulong ulLNum = 0;
            ulong ulWNum = 0;
            ulong ulENum = 0;
            ulong ulHNum = 0;
            ulong ulFNum = 0;
            // The counting method depends on the model. Models 43–54 test btTrueFlg and add entry
            // lengths. Models 42/45 test btFlg and add entry lengths. All other models test btFlg
            // and add one per entry.
            switch (m_Hddinfo.ModelType)
            {
                case 43:
                case 44:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:

                    CHSRecord chs = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        // For models 43–54, G-list entries are read from the front of
                        // m_DefectList. This relies on GetDefectMap appending the G-list there
                        // before the P-list.
                        chs = (CHSRecord)m_DefectList[iCnt];
                        // The length is taken from the low byte of bLength, so each entry adds
                        // between 0 and 255 to its class.
                        byte byLentgh = (byte)(chs.bLength & 0xff);

                        // Candidate bits differ by model: bit 0x08 counts as CAN only for 43/44,
                        // and bit 0x40 only for 46–54. Otherwise the entry falls through to the
                        // low-value switch.
                        if ((chs.btTrueFlg & 8) == 8)
                        {
                            if (m_Hddinfo.ModelType == 44 || m_Hddinfo.ModelType == 43)
                            {
                                ulTNum += byLentgh;
                                continue;
                            }
                        }
                        if ((chs.btTrueFlg & 0x40) == 0x40 && m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                        {
                            ulTNum += byLentgh;
                            continue;
                        }

                        // Example: on a model 43–54 entry with btTrueFlg 0x05 and length 4, WHE
                        // (G) grows by 4. On model 46, 0x09 has bit 0x08 set, but that bit counts
                        // as a candidate only on 43/44. It also lacks 0x40, and it is not 1–7, so
                        // it lands in H.
                        switch (chs.btTrueFlg & 0xff)
                        {
                            // Values 3 and 4 are hidden defects and are not counted in any class
                            // here.
                            case 3:
                                continue;
                            case 4:
                                continue;
                            case 1:
                                ulENum += byLentgh;
                                continue;
                            case 2:
                                ulLNum += byLentgh;
                                continue;
                            case 5:
                                ulGNum += byLentgh;
                                continue;
                            case 6:
                                ulLNum += byLentgh;
                                continue;
                            case 7:
                                ulFNum += byLentgh;
                                continue;
                            default:
                                ulHNum += byLentgh;
                                continue;
                        }
                    }
                    //Entryが512Byteで表現されているとき
                    if (m_Hddinfo.iDataAreaFomat == 1)
                    {
                        // The division truncates. A class total of 15 becomes 1, and a total of 7
                        // becomes 0, which then sets no code for that class.
                        ulENum /= 8;
                        ulLNum /= 8;
                        ulGNum /= 8;
                        ulWNum /= 8;
                        ulFNum /= 8;
                        ulTNum /= 8;
                        ulHNum /= 8;
                    }
                    break;
                case 42:
                case 45:
                    ulong ulStartLen = 0;
                    // For 42/45 each entry adds its length, and flag values not listed in the
                    // switch are not counted.
                    foreach (CHSRecord chsRecord in m_GList)
                    {
                        // Here bLength is used whole. It is not masked to one byte as in the 43–54
                        // branch.
                        ulStartLen = chsRecord.bLength;
                        // Only these five exact flag values are counted. A combined value such as
                        // 0x05, the P-list flag 0x20, or 0xff adds nothing.
                        switch (chsRecord.btFlg)
                        {
                            case 0x0C:  //CAN + RHE
                                ulTNum += ulStartLen;
                                break;
                            case 0x10:  //WHE
                                ulGNum += ulStartLen;
                                break;
                            case 0x01:  //RRE
                                ulLNum += ulStartLen;
                                break;
                            case 0x04:  //RHE
                                ulENum += ulStartLen;
                                break;
                            case 0x02:  //WRE
                                ulHNum += ulStartLen;
                                break;
                        }
                    }
                    break;
                default:
                    foreach (CHSRecord chsRecord in m_GList)
                    {
                        // The flags map the same way as above, but each entry counts 1 whatever
                        // its length. For example, entries 0x0C, 0x0C and 0x04 give CAN 2 and RHE
                        // 1, so the main code is 0x650.
                        switch (chsRecord.btFlg)
                        {
                            case 0x0C:  //CAN + RHE
                                ulTNum += 1L;
                                break;
                            case 0x10:  //WHE
                                ulGNum += 1L;
                                break;
                            case 0x01:  //RRE
                                ulLNum += 1L;
                                break;
                            case 0x04:  //RHE
                                ulENum += 1L;
                                break;
                            case 0x02:  //WRE
                                ulHNum += 1L;
                                break;
                        }
                    }
                    break;
            }
            // The main code follows a fixed precedence: CAN, then RHE (E), WHE (G), RRE (L), and
            // finally WRE (H). Within each class the code depends on magnitude: more than 100,
            // more than 10, more than 1, or exactly 1. For example, CAN=0 and E=3 give 0x70. WRE
            // has one code for any count of 1 or more.
            if (ulTNum > 100)
            {
                usL1MainCode = 0x630;
            }
            else if (ulTNum > 10)
            {
                usL1MainCode = 0x640;
            }
            else if (ulTNum > 1)
            {
                usL1MainCode = 0x650;
            }
            else if (ulTNum == 1)
            {
                usL1MainCode = 0x660;
            }
            else if (ulENum > 100)
            {
                usL1MainCode = 0x74;
            }
            else if (ulENum > 10)
            {
                usL1MainCode = 0x72;
            }
            else if (ulENum > 1)
            {
                usL1MainCode = 0x70;
            }
            else if (ulENum == 1)
            {
                usL1MainCode = 0x68;
            }
            else if (ulGNum > 100)
            {
                usL1MainCode = 0x66;
            }
            else if (ulGNum > 10)
            {
                usL1MainCode = 0x64;
            }
            else if (ulGNum > 1)
            {
                usL1MainCode = 0x62;
            }
            else if (ulGNum == 1)
            {
                usL1MainCode = 0x60;
            }
            else if (ulLNum > 100)
            {
                usL1MainCode = 0x46;
            }
            else if (ulLNum > 10)
            {
                usL1MainCode = 0x44;
            }
            else if (ulLNum > 1)
            {
                usL1MainCode = 0x42;
            }
            else if (ulLNum == 1)
            {
                usL1MainCode = 0x40;
            }
            else if (ulHNum >= 1)
            {
                usL1MainCode = 0x50;
            }
            else
            {
                usL1MainCode = 0x00;
            }

            #region Sub L1 Code
            // Unlike the main code, which takes only the first nonzero class in precedence order,
            // the sub list gets one code for every nonzero class, in the order CAN, RHE, WHE, RRE,
            // WRE. For example, CAN 0, RHE 3 and RRE 12 give main code 0x70 and the sub list 0x70,
            // 0x44.
            ulong ulRetVal = (ulWNum = ulTNum);
            if (ulTNum > 100)
            {
                alErrCdList.Add((ushort)0x630);
            }
            else if (ulTNum > 10)
            {
                alErrCdList.Add((ushort)0x640);
            }
            else if (ulTNum > 1)
            {
                alErrCdList.Add((ushort)0x650);
            }
            else if (ulTNum == 1)
            {
                alErrCdList.Add((ushort)0x660);
            }
            if (ulENum > 100)
            {
                alErrCdList.Add((ushort)0x74);
            }
            else if (ulENum > 10)
            {
                alErrCdList.Add((ushort)0x72);
            }
            else if (ulENum > 1)
            {
                alErrCdList.Add((ushort)0x70);
            }
            else if (ulENum == 1)
            {
                alErrCdList.Add((ushort)0x68);
            }
            if (ulGNum > 100)
            {
                alErrCdList.Add((ushort)0x66);
            }
            else if (ulGNum > 10)
            {
                alErrCdList.Add((ushort)0x64);
            }
            else if (ulGNum > 1)
            {
                alErrCdList.Add((ushort)0x62);
            }
            else if (ulGNum == 1)
            {
                alErrCdList.Add((ushort)0x60);
            }
            if (ulLNum > 100)
            {
                alErrCdList.Add((ushort)0x46);
            }
            else if (ulLNum > 10)
            {
                alErrCdList.Add((ushort)0x44);
            }
            else if (ulLNum > 1)
            {
                alErrCdList.Add((ushort)0x42);
            }
            else if (ulLNum == 1)
            {
                alErrCdList.Add((ushort)0x40);
            }
            if (ulHNum >= 1)
            {
                alErrCdList.Add((ushort)0x50);
            }
            #endregion Sub L1 Code

            // Because only the CAN total is returned, a drive with only RHE, WHE, RRE or WRE
            // entries returns 0 here. Those classes fail the step only through the G-list spec
            // limit in ExcuteCheckDefectMap.
            return ulRetVal;
        }
        #endregion JudgeType

        /// <summary>
        /// Returns the read-long dump section. The section is produced only for main codes of 0x650
        /// or higher, and only for drives outside the listed Brilanix models. For those drives the
        /// sectors are first read with ErrorPositionReadLong.
        /// </summary>
        protected string GetErrorPositionDumpLog()
        {
            StringBuilder sLogString = new StringBuilder();
            // Among the codes JudgeRDMType sets, only 0x650 and 0x660 pass this test, which means
            // a CAN total from 1 to 10. Totals above 10 give 0x640 or 0x630, which are lower, and
            // every non-CAN code is far below. For example, CAN 3 gives 0x650 and the dump runs.
            if (m_StepResult.ErrCodeL10_main >= 0x650)
            {
                //これと仕様エラーであった場合は取得しない。
                if ((m_Hddinfo.ProductType != (byte)ProductType.Brilanix) ||
                    (m_Hddinfo.ModelType != 31 &&
                    m_Hddinfo.ModelType != 32 &&
                    m_Hddinfo.ModelType != 34 &&
                    m_Hddinfo.ModelType != 35 &&
                    m_Hddinfo.ModelType != 37 &&
                    m_Hddinfo.ModelType != 33 &&
                    m_Hddinfo.ModelType != 36 &&
                    m_Hddinfo.ModelType != 38 &&
                    m_Hddinfo.ModelType != 39 &&
                    m_Hddinfo.ModelType != 42 &&
                    m_Hddinfo.ModelType != 40 &&
                    m_Hddinfo.ModelType != 41 &&
                    m_Hddinfo.ModelType != 43 &&
                    m_Hddinfo.ModelType != 44 &&
                    m_Hddinfo.ModelType != 45 &&
                    m_Hddinfo.ModelType != 46 &&
                    m_Hddinfo.ModelType != 47 &&
                    m_Hddinfo.ModelType != 48 &&
                    m_Hddinfo.ModelType != 49 &&
                    m_Hddinfo.ModelType != 53 &&
                    m_Hddinfo.ModelType != 54 &&
                    m_Hddinfo.ModelType != 55 &&
                    m_Hddinfo.ModelType != 56 &&
                    m_Hddinfo.ModelType != 50 &&
                    m_Hddinfo.ModelType != 52 &&
                    m_Hddinfo.ModelType != 51))
                {
                    // The reads fill the three aligned read-long lists, and GetErrorPositionDump
                    // prints them right after.
                    ErrorPositionReadLong();
                    sLogString.Append(GetErrorPositionDump());
                }
            }
            return sLogString.ToString();
        }
        /// <summary>
        /// Error Position ReadLong
        /// </summary>
        /// <returns></returns>
        private int ErrorPositionReadLong()
        {
            // Returns 1 when the RHE+CAN gate fails. Otherwise it returns the code of the last
            // command tried for the last RHE row read, or 0 when the list is empty or no RHE row
            // was read.
            int iRslt = 0;
            byte[] buffer = new byte[512];
            if (m_DefectList.Count > 0)
            {
                ulong ulCountRHE = 0;
                ulong ulCountWHE = 0;
                ulong ulCountRRE = 0;
                ulong ulCountWRE = 0;
                ulong ulCountHide = 0;
                ulong ulCountCAN = 0;
                // CAN is counted separately only on models 43–54. On the other models SumupRDMType
                // already counts 0x0C entries as RHE and leaves CAN at 0, so adding CAN here gives
                // a total that covers both layouts.
                SumupRDMType(ref ulCountRHE, ref ulCountWHE, ref ulCountRRE, ref ulCountWRE, ref ulCountHide, ref ulCountCAN);
                ulCountRHE += ulCountCAN;
                // Reads run only when that total is exactly 1 or 2. A total of zero, or of three
                // or more, returns 1 before any command is sent, and the three lists stay
                // unchanged.
                if (ulCountRHE != 1 && ulCountRHE != 2)
                {
                    return 1;
                }
                // Each command object is given m_alCommandLIst by reference. SaveBinaryLog writes
                // that same list as the command templates block.
                EngineeringMode engineeringMode = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                NativeMode nativeMode = new NativeMode(m_diTest, ref m_alCommandLIst);
                ECCErrorMode eccMode = new ECCErrorMode(m_diTest, ref m_alCommandLIst);
                NorteVex.ATACommands.SetFeatures setFeatures = new NorteVex.ATACommands.SetFeatures(m_diTest, ref m_alCommandLIst);
                QualenixReadSectors qualenixReadSectors = new QualenixReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                NorteVex.ATACommands.ReadLong readLong = new NorteVex.ATACommands.ReadLong(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                VND_ReadLongExt vndReadLong = new VND_ReadLongExt(m_diTest, m_Hddinfo, ref m_alCommandLIst);

                // Entries are walked in m_DefectList order, G-list rows first. The first RHE rows
                // found are the ones read, up to the two-buffer stop at the end of the loop.
                foreach (CHSRecord chs in m_DefectList)
                {
                    // A fresh buffer is needed for each entry because the array reference itself
                    // is stored in the list.
                    buffer = new byte[512];

                    #region Read Long

                    // Only entries with the RHE bit are read. Flags 0xff and 0xee also have that
                    // bit set and are excluded.
                    if ((chs.btFlg & 0x04) == 0x04 && chs.btFlg != 0xff && chs.btFlg != 0xee)
                    {
                        // Category 4 reads through the vendor modes, which are switched on in
                        // order and switched off in reverse. A mode is switched off only if it was
                        // successfully switched on.
                        if (m_Hddinfo.Category == 4)
                        {
                            iRslt = engineeringMode.IssueCommand(m_ptAtaIO, "ON");
                            if (iRslt == 0)
                            {
                                iRslt = nativeMode.IssueCommand(m_ptAtaIO, "ON");
                                if (iRslt == 0)
                                {
                                    iRslt = eccMode.IssueCommand(m_ptAtaIO, "ON", 0);
                                    if (iRslt == 0)
                                    {
                                        iRslt = qualenixReadSectors.IssueCommand(m_ptAtaIO, chs, 1, true);
                                        if (iRslt == 0)
                                        {
                                            // The 256 16-bit words are unpacked high byte first.
                                            // For example, 0x1234 becomes bytes 0x12 and 0x34.
                                            for (int iCntW = 0; iCntW < 256; iCntW++)
                                            {
                                                buffer[iCntW * 2] = (byte)((qualenixReadSectors.uiBuffer[iCntW] & 0xff00) >> 8);
                                                buffer[(iCntW * 2) + 1] = (byte)(qualenixReadSectors.uiBuffer[iCntW] & 0xff);
                                            }
                                            // The flag, the data and the ECC are added together,
                                            // so the three lists keep the same length after every
                                            // read.
                                            m_alRdLongRslt.Add(true);
                                            m_alBufferRdLong.Add(buffer);
                                            m_alECCRdLong.Add(qualenixReadSectors.byECC);
                                        }
                                        eccMode.IssueCommand(m_ptAtaIO, "OFF", 0);
                                    }
                                    nativeMode.IssueCommand(m_ptAtaIO, "OFF");
                                }
                                engineeringMode.IssueCommand(m_ptAtaIO, "OFF");
                            }

                        }
                        else
                        {
                            // Features 0x44 and 0xbb bracket the vendor read-long, so the drive's
                            // setting is restored whether or not the read succeeded.
                            setFeatures.IssueCommand(m_ptAtaIO, 0x44, (byte)0);
                            // The vendor read-long is addressed by LBA. The category 4 path
                            // addresses the sector by its CHS record instead.
                            iRslt = vndReadLong.IssueCommand(m_ptAtaIO, chs.ulLBA, 1);
                            if (iRslt == 0)
                            {
                                for (int iCntW = 0; iCntW < 256; iCntW++)
                                {
                                    buffer[iCntW * 2] = (byte)((vndReadLong.uiBuffer[iCntW] & 0xff00) >> 8);
                                    buffer[(iCntW * 2) + 1] = (byte)(vndReadLong.uiBuffer[iCntW] & 0xff);
                                }
                                m_alRdLongRslt.Add(true);
                                m_alBufferRdLong.Add(buffer);
                                m_alECCRdLong.Add(vndReadLong.byECC);
                            }
                            setFeatures.IssueCommand(m_ptAtaIO, 0xbb, (byte)0);
                        }
                        // On failure an all-zero buffer and a false result are stored. This keeps
                        // the three lists aligned, so the dump prints "Command Failure" for this
                        // slot.
                        if (iRslt != 0)
                        {
                            byte[] buffCmdFail = new byte[512];
                            m_alRdLongRslt.Add(false);
                            m_alBufferRdLong.Add(buffCmdFail);
                            m_alECCRdLong.Add(buffCmdFail);
                        }
                    }
                    #endregion Read Long

                    // The loop stops once two buffers are held, matching the RHE limit of 2 above.
                    if (m_alBufferRdLong.Count > 1)
                    {
                        break;
                    }
                }
                // Restores the drive's default maximum ECC after the reads.
                SetDefaultMaxECC(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            }
            return iRslt;
        }
        /// <summary>
        /// エラー位置のリード・ロング変数をログ用に文字列にして返す。
        /// </summary>
        /// <returns></returns>
        public string GetErrorPositionDump()
        {
            // Builds the read-long section only from the stored read-long lists and the defect
            // lists, so it can run on state that DecodeBinFile restored.
            StringBuilder strErr = new StringBuilder();

            int iBufferCnt = 0;         //読み込んだエラー位置の数を数える。

            byte[] bufferRdLong = new byte[0];
            byte[] bufferECCByte = new byte[0];

            // A ProductType.Brilanix drive gets no section when its model is in this list or its
            // firmware generation is 1. Other product types always pass this check.
            if (m_Hddinfo.ProductType == (int)ProductType.Brilanix && (
                    m_Hddinfo.ModelType == 31 ||
                    m_Hddinfo.ModelType == 32 ||
                    m_Hddinfo.ModelType == 34 ||
                    m_Hddinfo.ModelType == 35 ||
                    m_Hddinfo.ModelType == 37 ||
                    m_Hddinfo.ModelType == 33 ||
                    m_Hddinfo.ModelType == 36 ||
                    m_Hddinfo.ModelType == 38 ||
                    m_Hddinfo.ModelType == 39 ||
                    m_Hddinfo.ModelType == 42 ||
                    m_Hddinfo.ModelType == 40 ||
                    m_Hddinfo.ModelType == 41 ||
                    m_Hddinfo.FirmwareGeneration == 0x01))
            {
                return strErr.ToString();
            }

            // Among the codes JudgeRDMType sets, only the CAN codes 0x630–0x660 reach 0x523. On
            // the judged path the section therefore appears only when the CAN total is at least 1.
            if (m_StepResult.ErrCodeL10_main >= 0x523)
            {
                if (m_DefectList.Count > 0)
                {
                    ulong ulCountRHE = 0;
                    ulong ulCountWHE = 0;
                    ulong ulCountRRE = 0;
                    ulong ulCountWRE = 0;
                    ulong ulCountHide = 0;
                    ulong ulCountCAN = 0;


                    SumupRDMType(ref ulCountRHE, ref ulCountWHE, ref ulCountRRE, ref ulCountWRE, ref ulCountHide, ref ulCountCAN);
                    ulCountRHE += ulCountCAN;
                    // This is the same gate that ErrorPositionReadLong applies, so the section is
                    // skipped whenever the reads were skipped. For example, an RHE+CAN total of 3
                    // prints nothing.
                    if (ulCountRHE != 1 && ulCountRHE != 2)
                    {
                        return "";
                    }

                    strErr.Append(" ==============================================================================================\r\n");
                    strErr.Append(" [ Reference ]  Read Long Data at RHE LBA. ( When RHE <= 2 )\r\n");
                    strErr.Append(" ----------------------------------------------------------------------------------------------\r\n");


                    // For models 43–54 the loop walks the G-list rows of m_DefectList by index.
                    // Model 45 and all other models walk the whole of m_DefectList.
                    switch (m_Hddinfo.ModelType)
                    {
                        case 43:
                        case 44:
                        case 46:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 51:
                        case 52:
                        case 53:
                        case 54:

                            CHSRecord chs = new CHSRecord();
                            for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                            {
                                chs = (CHSRecord)m_DefectList[iCnt];
                                // The length is read here but not used in the dump.
                                byte byLentgh = (byte)(m_GListEntry[iCnt].Spare.bLength & 0xff);

                                //Read Long結果バッファが勝手に初期化されているという不具合がある
                                //ReadLong出来ているものは読み込むように修正。
                                if ((chs.btFlg & 0x04) == 0x04 && chs.btFlg != 0xff && chs.btFlg != 0xee)
                                {
                                    NorteVex.DumpForms.DumpForm df = new NorteVex.DumpForms.DumpForm(0, 0, 10);
                                    strErr.Append(" ----------------------------------------------------------------------------\r\n");
                                    strErr.Append("    Read buffer - LBA : " + chs.ulLBA.ToString("X8") + "h" + " ( " + string.Format("{0,7:0}", chs.ulCyl.ToString()) + ":" + string.Format("{0,2:0}", chs.btHd.ToString()) + ":" + string.Format("{0,4:0}", chs.uiSct.ToString()) + ")     \r\n");
                                    strErr.Append(" ----------------------------------------------------------------------------\r\n");
                                    if (m_alBufferRdLong != null)
                                    {
                                        // iBufferCnt advances once for each RHE row printed, in
                                        // the same order in which ErrorPositionReadLong stored its
                                        // slots. Row k is therefore paired with the kth stored
                                        // buffer.
                                        bufferRdLong = (byte[])m_alBufferRdLong[iBufferCnt];
                                        bufferECCByte = (byte[])m_alECCRdLong[iBufferCnt];

                                        if ((bool)m_alRdLongRslt[iBufferCnt])
                                        {
                                            // A successful slot prints the 512 data bytes and then
                                            // the ECC block through the second dump overload. A
                                            // failed slot prints the last five commands instead of
                                            // bytes.
                                            strErr.Append(df.GetDump512(bufferRdLong, 1));
                                            strErr.Append("\r\n");
                                            strErr.Append(" ECC : \r\n");
                                            strErr.Append(df.GetDump512(bufferECCByte, 0x00, 0x80, 1));
                                            strErr.Append("\r\n");
                                        }
                                        else
                                        {
                                            strErr.Append("   Command Failure\r\n");
                                            //Last 5 Command
                                            strErr.Append(GetCommandHistoryLast5());
                                            strErr.Append("\r\n");
                                        }
                                        df.Dispose();
                                        iBufferCnt++;
                                    }
                                }
                                // The loop stops once every stored buffer has been printed, so
                                // extra RHE entries are not indexed past the end of the lists.
                                if (m_alBufferRdLong.Count <= iBufferCnt)
                                {
                                    break;
                                }
                            }

                            break;

                        case 45:
                        default:

                            foreach (CHSRecord chsRecord in m_DefectList)
                            {
                                if ((chsRecord.btFlg & 0x04) == 0x04 && chsRecord.btFlg != 0xff)
                                {
                                    NorteVex.DumpForms.DumpForm df = new NorteVex.DumpForms.DumpForm(0, 0, 10);
                                    strErr.Append(" ----------------------------------------------------------------------------\r\n");
                                    strErr.Append("    Read buffer - LBA : " + chsRecord.ulLBA.ToString("X8") + "h" + " ( " + string.Format("{0,7:0}", chsRecord.ulCyl.ToString()) + ":" + string.Format("{0,2:0}", chsRecord.btHd.ToString()) + ":" + string.Format("{0,4:0}", chsRecord.uiSct.ToString()) + ")     \r\n");
                                    strErr.Append(" ----------------------------------------------------------------------------\r\n");
                                    if (m_alBufferRdLong != null)
                                    {
                                        bufferRdLong = (byte[])m_alBufferRdLong[iBufferCnt];
                                        bufferECCByte = (byte[])m_alECCRdLong[iBufferCnt];

                                        if ((bool)m_alRdLongRslt[iBufferCnt])
                                        {
                                            strErr.Append(df.GetDump512(bufferRdLong, 1));
                                            strErr.Append("\r\n");
                                            // The ECC block is not printed for category 4, whose
                                            // reads come through a different command path.
                                            if (m_Hddinfo.Category != 4)
                                            {
                                                strErr.Append(" ECC : \r\n");
                                                strErr.Append(df.GetDump512(bufferECCByte, 0x00, 0x80, 1));
                                                strErr.Append("\r\n");
                                            }
                                        }
                                        else
                                        {
                                            strErr.Append("   Command Failure\r\n");
                                            //Last 5 Command
                                            strErr.Append(GetCommandHistoryLast5());
                                            strErr.Append("\r\n");
                                        }
                                        df.Dispose();
                                        iBufferCnt++;
                                    }
                                }
                                if (m_alBufferRdLong.Count <= iBufferCnt)
                                {
                                    break;
                                }
                            }
                            break;
                    }

                    // iGETERPStatus and iSETERPStatus are restored by DecodeBinFile for revision
                    // 14 and later. The value 1 prints a failure line, 2 prints a busy line, and
                    // any other value prints nothing.
                    if (iGETERPStatus == 1)
                    {
                        strErr.Append("      GetERP Command Fail." + "\r\n");
                    }
                    else if (iGETERPStatus == 2)
                    {
                        strErr.Append("      GetERP Command Busy." + "\r\n");
                    }
                    if (iSETERPStatus == 1)
                    {
                        strErr.Append("      SetERP Command Fail." + "\r\n");
                    }
                    else if (iSETERPStatus == 2)
                    {
                        strErr.Append("      SetERP Command Busy." + "\r\n");
                    }
                }
            }
            return strErr.ToString();
        }
        /// <summary>
        /// Sum Up RDM Type Formosa
        /// </summary>
        /// <param name="cntRHE"></param>
        /// <param name="cntRRE"></param>
        /// <param name="cntWHE"></param>
        /// <param name="cntWRE"></param>
        /// <param name="cntHide"></param>
        /// <param name="cntCAN"></param>
        protected void SumupRDMType(ref ulong cntRHE, ref ulong cntWHE, ref ulong cntRRE, ref ulong cntWRE, ref ulong cntHide, ref ulong cntCAN)
        {
            // All six counters are set to zero first, so callers may pass variables that already
            // hold any value.
            cntRHE = cntWHE = cntRRE = cntWRE = cntHide = cntCAN = 0;

            // Unlike JudgeRDMType, this method counts btTrueFlg values 3, 4 and 7 as hidden and
            // drops unknown values instead of counting them as WRE. On models 43–54, cntWRE stays
            // 0.
            switch (m_Hddinfo.ModelType)
            {
                case 43:
                case 44:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:

                    CHSRecord chs = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chs = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chs.bLength & 0xff);

                        if ((chs.btTrueFlg & 8) == 8)
                        {
                            if (m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44)
                            {
                                cntCAN += byLentgh;
                                continue;
                            }
                        }
                        if ((chs.btTrueFlg & 0x40) == 0x40 && m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                        {
                            cntCAN += byLentgh;
                            continue;
                        }
                        switch (chs.btTrueFlg & 0xff)
                        {
                            case 1:
                                cntRHE += byLentgh;
                                continue;
                            case 2:
                                cntRRE += byLentgh;
                                continue;
                            case 3:
                                cntHide += byLentgh;
                                continue;
                            case 4:
                                cntHide += byLentgh;
                                continue;
                            case 5:
                                cntWHE += byLentgh;
                                continue;
                            case 6:
                                cntRRE += byLentgh;
                                continue;
                            case 7:
                                cntHide += byLentgh;
                                continue;
                            default:
                                continue;
                        }
                    }
                    //Entryが512Byteで表現されているとき
                    if (m_Hddinfo.iDataAreaFomat == 1)
                    {
                        // This is the same truncating division by 8 as in JudgeRDMType, so the
                        // read-long gate sees whole units. RHE lengths summing to 12 become 1 and
                        // pass the gate, while 24 becomes 3 and fails it.
                        cntRHE /= 8;
                        cntRRE /= 8;
                        cntWHE /= 8;
                        cntWRE /= 8;
                        cntCAN /= 8;
                        cntHide /= 8;
                    }
                    break;

                case 42:
                case 45:
                    ulong ulStartLen = 0;

                    foreach (CHSRecord chsRecord in m_GList)
                    {
                        ulStartLen = chsRecord.bLength;
                        // Hidden entries (0xff) count only in cntHide. Any other flag with bit
                        // 0x04 set, including CAN+RHE 0x0C and 0xee, counts as RHE. So on model 45
                        // an entry 0x0C of length 2 adds 2 to cntRHE and nothing to cntCAN.
                        if (chsRecord.btFlg != 0xff)
                        {
                            if ((chsRecord.btFlg & 0x04) == 0x04 && chsRecord.btFlg != 0xff)
                            {
                                cntRHE += ulStartLen;
                            }
                            else if (chsRecord.btFlg == 0x10)
                            {
                                cntWHE += ulStartLen;
                            }
                            else if (chsRecord.btFlg == 0x01)
                            {
                                cntRRE += ulStartLen;
                            }
                            else if (chsRecord.btFlg == 0x02)
                            {
                                cntWRE += ulStartLen;
                            }
                        }
                        else if (chsRecord.btFlg == 0xff)
                        {
                            cntHide += ulStartLen;
                        }
                    }
                    break;

                // Default models count one per entry and never count hidden (0xff) entries.
                default:
                    foreach (CHSRecord chsRecord in m_GList)
                    {
                        if (chsRecord.btFlg != 0xff)
                        {
                            // Each entry counts once whatever its length. Three 0x04 entries of
                            // length 8 give cntRHE 3.
                            if ((chsRecord.btFlg & 0x04) == 0x04 && chsRecord.btFlg != 0xff)
                            {
                                cntRHE += 1L;
                            }
                            else if (chsRecord.btFlg == 0x10)
                            {
                                cntWHE += 1L;
                            }
                            else if (chsRecord.btFlg == 0x01)
                            {
                                cntRRE += 1L;
                            }
                            else if (chsRecord.btFlg == 0x02)
                            {
                                cntWRE += 1L;
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Sum Up RHE Formosa
        /// </summary>
        /// <param name="RHEList"></param>
        protected void SumupRHE(ref ArrayList RHEList)
        {
            // Appends RHE entries to the caller's list without clearing it first. On models 43–54,
            // btTrueFlg must equal exactly 1 or the model's candidate value (8 or 0x40). A value
            // such as 0x41 is not picked, although the bit tests elsewhere would count it.
            switch (m_Hddinfo.ModelType)
            {
                case 43:
                case 44:

                    CHSRecord chs = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chs = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chs.bLength & 0xff);

                        if (chs.btTrueFlg == 1 || chs.btTrueFlg == 8)
                        {
                            // On these models a record is added once per unit of its length, so an
                            // entry of length 3 appears three times in the list. Models
                            // 48/49/52–54 below add each record only once.
                            for (int iCntW = 0; iCntW < byLentgh; iCntW++)
                            {
                                RHEList.Add(chs);
                            }
                        }
                    }

                    break;

                case 46:
                case 47:
                case 50:
                case 51:

                    CHSRecord chs18 = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chs18 = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chs18.bLength & 0xff);

                        if (chs18.btTrueFlg == 1 || chs18.btTrueFlg == 0x40)
                        {
                            for (int iCntW = 0; iCntW < byLentgh; iCntW++)
                            {
                                RHEList.Add(chs18);
                            }
                        }
                    }

                    break;
                case 48:
                case 49:
                case 52:
                case 53:
                case 54:

                    CHSRecord chsg = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chsg = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chsg.bLength & 0xff);

                        if (chsg.btTrueFlg == 1 || chsg.btTrueFlg == 0x40)
                        {
                            RHEList.Add(chsg);
                        }
                    }

                    break;

                default:

                    foreach (CHSRecord chsRecord in m_GList)
                    {
                        // The default branch tests the RHE bit, so entries with 0x0C, 0xee and
                        // 0xff are included as well.
                        if ((chsRecord.btFlg & 0x04) == 0x04)
                        {
                            RHEList.Add(chsRecord);
                        }
                    }
                    break;
            }
        }

        protected void SumupRRE(ref ArrayList RREList)
        {
            // Appends RRE entries without clearing the list. Models 43–54 need btTrueFlg to equal
            // exactly 2, and other models need btFlg to equal exactly 0x01.
            switch (m_Hddinfo.ModelType)
            {
                case 43:
                case 44:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:

                    CHSRecord chsf = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chsf = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chsf.bLength & 0xff);
                        byte byFlg = (byte)chsf.btTrueFlg;

                        if (byFlg == 2)
                        {
                            RREList.Add(chsf);
                        }
                    }
                    break;

                case 45:
                default:
                    foreach (CHSRecord chs in m_GList)
                    {
                        if (chs.btFlg == 0x01)
                        {
                            RREList.Add(chs);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Despite its name, the 43–54 branches select the same flags as SumupRHE. Only the default
        /// branch selects entries without the RHE bit.
        /// </summary>
        protected void SumupNotRHE(ref ArrayList NotRHEList)
        {
            switch (m_Hddinfo.ModelType)
            {
                case 43:
                case 44:

                    CHSRecord chs = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chs = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chs.bLength & 0xff);

                        if (chs.btTrueFlg == 1 || chs.btTrueFlg == 8)
                        {
                            for (int iCntW = 0; iCntW < byLentgh; iCntW++)
                            {
                                NotRHEList.Add(chs);
                            }
                        }
                    }

                    break;

                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:

                    CHSRecord chsm = new CHSRecord();
                    for (int iCnt = 0; iCnt < m_GList.Count; iCnt++)
                    {
                        chsm = (CHSRecord)m_DefectList[iCnt];
                        byte byLentgh = (byte)(chsm.bLength & 0xff);

                        if (chsm.btTrueFlg == 1 || chsm.btTrueFlg == 0x40)
                        {
                            for (int iCntW = 0; iCntW < byLentgh; iCntW++)
                            {
                                NotRHEList.Add(chsm);
                            }
                        }
                    }

                    break;

                case 45:
                default:
                    // Appends every G-list entry without bit 0x04, for example 0x01, 0x02, 0x10 or
                    // 0x20. Entries with 0x0C and 0xff have that bit set and are left out.
                    foreach (CHSRecord chsRecord in m_GList)
                    {
                        if ((chsRecord.btFlg & 0x04) != 0x04)
                        {
                            NotRHEList.Add(chsRecord);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// RHEのRepair
        /// </summary>
        /// <param name="alGList"></param>
        /// <returns></returns>
        protected int RHERepair(ref ArrayList alGList)
        {
            // Returns 0 when every CAN+RHE entry was repaired. Otherwise it returns the failing
            // code of the last failed entry, or the code of a failed cache or lookahead restore,
            // which also ends the loop early.
            int iRslt = 0;
            int iRepairCnt = 0;
            int iWCacheRslt = 0;
            int iModeRslt = 0;
            SoftReset softRst = new SoftReset(m_diTest);
            EngineeringMode engineeringMode = new EngineeringMode(m_diTest, ref m_alCommandLIst);
            NativeMode nativeMode = new NativeMode(m_diTest, ref m_alCommandLIst);
            QualenixWriteSectors qualenixWrite = new QualenixWriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            QualenixReadSectors qualenixRead = new QualenixReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            NorteVex.ATACommands.SetFeatures setFeatures = new NorteVex.ATACommands.SetFeatures(m_diTest, ref m_alCommandLIst);
            NorteVex.ATAQualenixCommands.DisableErrorLogging disableErrorLog = new DisableErrorLogging(m_diTest, ref m_alCommandLIst);
            NorteVex.ATAQualenixCommands.EnableErrorLogging enableErrorLog = new EnableErrorLogging(m_diTest, ref m_alCommandLIst);
            NorteVex.ATACommands.WriteSectors write = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            NorteVex.ATACommands.ReadSectors read = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            NorteVex.ATACommands.ReadVerify readVerify = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            NorteVex.ATAQualenixCommands.QualenixReadVerify qualenixReadVerify = new QualenixReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);

            // Both write commands get their data buffer once here and reuse it for every entry.
            // The LBA write path enlarges write's buffer when it writes eight sectors.
            qualenixWrite.SetDataBuffer(0, 1);
            write.SetDataBuffer(0, 1);
            CHSRecord chsRepErr = new CHSRecord();
            foreach (CHSRecord chs in alGList)
            {
                // Only entries whose btFlg is exactly 0x0C are repaired. Every other entry is
                // passed over and keeps its repair status unchanged.
                if (chs.btFlg == 0x0C) //CAN + RHE
                {
                    // When the drive reports lookahead or the write cache as on, ATA Set Features
                    // 0x55 and 0x82 turn them off for this entry. The restore steps after the
                    // repair turn them back on with 0xaa and 0x02.
                    if (m_Hddinfo.blLookahead == true)
                    {
                        setFeatures.IssueCommand(m_ptAtaIO, 0x55, (byte)0x00);
                    }
                    if (m_Hddinfo.blWriteCache == true)
                    {
                        setFeatures.IssueCommand(m_ptAtaIO, 0x82, (byte)0x00);
                    }
                    // On ProductType.Durango drives, error logging is off for the whole repair of
                    // this entry and is turned back on after it.
                    if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                    {
                        disableErrorLog.IssueCommand(m_ptAtaIO);
                    }

                    #region Fix up read error
                    // ProductType.Durango drives verify by CHS record inside the vendor modes.
                    // Other drives verify by LBA with the standard command.
                    if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                    {
                        iModeRslt = engineeringMode.IssueCommand(m_ptAtaIO, "ON");
                        if (iModeRslt == 0)
                        {
                            iModeRslt = nativeMode.IssueCommand(m_ptAtaIO, "ON");
                            if (iModeRslt == 0)
                            {
                                // Verify is repeated up to 1000 times, and the loop stops at the
                                // first failing read. That failure is what allows the rewrite
                                // below. If all 1000 reads pass, the entry is logged 0x8b and not
                                // rewritten.
                                for (int iCnt = 0; iCnt < PRINT_DEFECT_LIMIT; iCnt++)
                                {
                                    iRslt = qualenixReadVerify.IssueCommand(m_ptAtaIO, chs, 1, true);
                                    if (iRslt != 0)
                                    {
                                        break;
                                    }
                                }
                                nativeMode.IssueCommand(m_ptAtaIO, "OFF");
                            }
                            engineeringMode.IssueCommand(m_ptAtaIO, "OFF");
                        }
                    }
                    else
                    {
                        //エラーが再現するまでRead Verifyを繰り返す
                        for (int iCnt = 0; iCnt < PRINT_DEFECT_LIMIT; iCnt++)
                        {
                            iRslt = readVerify.IssueCommand(m_ptAtaIO, chs.ulLBA, 1);
                            if (iRslt != 0)
                            {
                                break;
                            }
                        }
                    }
                    // The rewrite requires both a reproduced error and successful mode entry. A
                    // mode-entry failure is logged separately below.
                    if (iRslt != 0 && iModeRslt == 0)
                    {
                        if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                        {
                            // A soft reset clears the error state before the vendor modes are
                            // entered again for the write.
                            softRst.IssueCommand(m_ptAtaIO);
                            iRslt = engineeringMode.IssueCommand(m_ptAtaIO, "ON");
                            if (iRslt == 0)
                            {
                                iRslt = nativeMode.IssueCommand(m_ptAtaIO, "ON");
                                if (iRslt == 0)
                                {

                                    // Feature 0x84 before the write and 0x04 after it bracket the
                                    // write while auto-reassign is on.
                                    if (this.m_Hddinfo.blAutoReassign == true)
                                    {
                                        setFeatures.IssueCommand(m_ptAtaIO, 0x84, (byte)0);
                                    }
                                    iRslt = qualenixWrite.IssueCommand(m_ptAtaIO, chs, 1, true);

                                    if (iRslt == 0)
                                    {
                                        iRslt = qualenixRead.IssueCommand(m_ptAtaIO, chs, 1, true);
                                        if (iRslt != 0)
                                        {
                                            // Each failure appends a two-hex-digit code to
                                            // ErrCodeOption, with a separate code when the command
                                            // returned CheckHeadStatus.BUSY. A read-back failure
                                            // adds 40 or 00, a write failure 43 or 03, and a
                                            // mode-entry failure 89 or 84.
                                            if (iRslt == (int)CheckHeadStatus.BUSY)
                                            {
                                                m_StepResult.ErrCodeOption += ((byte)0x40).ToString("X2");
                                            }
                                            else
                                            {
                                                m_StepResult.ErrCodeOption += ((byte)0x00).ToString("X2");
                                            }
                                        }
                                    }
                                    else if (iRslt == (int)CheckHeadStatus.BUSY)
                                    {
                                        m_StepResult.ErrCodeOption += ((byte)0x43).ToString("X2");
                                    }
                                    else
                                    {
                                        m_StepResult.ErrCodeOption += ((byte)0x03).ToString("X2");
                                    }
                                    if (this.m_Hddinfo.blAutoReassign == true)
                                    {
                                        setFeatures.IssueCommand(m_ptAtaIO, 0x04, (byte)0);
                                    }

                                    nativeMode.IssueCommand(m_ptAtaIO, "OFF");
                                }
                                else
                                {
                                    if (iRslt == (int)CheckHeadStatus.BUSY)
                                    {
                                        m_StepResult.ErrCodeOption += ((byte)0x89).ToString("X2");
                                    }
                                    else
                                    {
                                        m_StepResult.ErrCodeOption += ((byte)0x84).ToString("X2");
                                    }
                                }
                                engineeringMode.IssueCommand(m_ptAtaIO, "OFF");
                            }
                            else
                            {
                                if (iRslt == (int)CheckHeadStatus.BUSY)
                                {
                                    m_StepResult.ErrCodeOption += ((byte)0x89).ToString("X2");
                                }
                                else
                                {
                                    m_StepResult.ErrCodeOption += ((byte)0x84).ToString("X2");
                                }
                            }
                        }
                        else
                        {
                            // Drives other than ProductType.Durango write and read back by LBA
                            // with the standard commands.
                            int iSecCnt = 1;
                            if (m_Hddinfo.iDataAreaFomat == 1)
                            {
                                // With data area format 1, eight sectors are written so the whole
                                // physical unit is covered. The buffer is enlarged to match.
                                iSecCnt = 8;  //Fix up時に最大値を入れる。
                                // The buffer is resized for the eight-sector write, to 8 × 512 =
                                // 4096 uint elements. The change stays on write for the later
                                // entries.
                                write.uiBuffer = new uint[iSecCnt * 512];
                            }

                            iRslt = write.IssueCommand(m_ptAtaIO, chs.ulLBA, iSecCnt);
                            if (iRslt == 0)
                            {
                                iRslt = read.IssueCommand(m_ptAtaIO, chs.ulLBA, iSecCnt);
                                if (iRslt != 0)
                                {
                                    if (iRslt == (int)CheckHeadStatus.BUSY)
                                    {
                                        m_StepResult.ErrCodeOption += ((byte)0x40).ToString("X2");
                                    }
                                    else
                                    {
                                        m_StepResult.ErrCodeOption += ((byte)0x00).ToString("X2");
                                    }
                                }
                            }
                            else if (iRslt == (int)CheckHeadStatus.BUSY)
                            {
                                m_StepResult.ErrCodeOption += ((byte)0x43).ToString("X2");
                            }
                            else
                            {
                                m_StepResult.ErrCodeOption += ((byte)0x03).ToString("X2");
                            }
                        }
                    }
                    else if (iModeRslt != 0)
                    {
                        // A mode-entry failure forces iRslt to 1, so the entry counts as failed
                        // and gets a soft reset below.
                        iRslt = 1;
                        if (iModeRslt == (int)CheckHeadStatus.BUSY)
                        {
                            m_StepResult.ErrCodeOption += ((byte)0x89).ToString("X2");
                        }
                        else
                        {
                            m_StepResult.ErrCodeOption += ((byte)0x84).ToString("X2");
                        }
                    }
                    else
                    {
                        // Both verify loops end up here when none of the 1000 reads failed.
                        // Nothing was rewritten, code 8b is logged, and the entry counts as
                        // failed.
                        iRslt = 1;
                        m_StepResult.ErrCodeOption += ((byte)0x8b).ToString("X2");
                    }
                    #endregion Fix up read error

                    if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                    {
                        enableErrorLog.IssueCommand(m_ptAtaIO);
                    }
                    // If restoring the write cache or lookahead fails, the repair loop is
                    // abandoned. The remaining entries are not attempted, and the failed status is
                    // returned.
                    if (m_Hddinfo.blWriteCache == true)
                    {
                        iWCacheRslt = setFeatures.IssueCommand(m_ptAtaIO, 0x02, (byte)0x00);
                        if (iWCacheRslt != 0)
                        {
                            #region Log
                            // A restore failure is logged only when the entry itself succeeded, as
                            // 85 for BUSY and 80 otherwise. An entry that already failed therefore
                            // does not get a second code.
                            if (iRslt == 0)
                            {
                                if (iWCacheRslt == (int)CheckHeadStatus.BUSY)
                                {
                                    m_StepResult.ErrCodeOption += ((byte)0x85).ToString("X2");
                                }
                                else
                                {
                                    m_StepResult.ErrCodeOption += ((byte)0x80).ToString("X2");
                                }
                            }
                            #endregion Log
                            iRepairCnt = iWCacheRslt;
                            break;
                        }
                    }
                    if (m_Hddinfo.blLookahead == true)
                    {
                        iWCacheRslt = setFeatures.IssueCommand(m_ptAtaIO, 0xaa, (byte)0x00);
                        if (iWCacheRslt != 0)
                        {
                            #region Log
                            // The lookahead log also requires iRepairCnt to be 0, so the code is
                            // added only if no earlier entry in this run failed.
                            if (iRslt == 0 && iRepairCnt == 0)
                            {

                                if (iWCacheRslt == (int)CheckHeadStatus.BUSY)
                                {
                                    m_StepResult.ErrCodeOption += ((byte)0x85).ToString("X2");
                                }
                                else
                                {
                                    m_StepResult.ErrCodeOption += ((byte)0x80).ToString("X2");
                                }
                            }
                            #endregion Log
                            iRepairCnt = iWCacheRslt;
                            break;
                        }
                    }
                    if (iRslt != 0)
                    {
                        // The failed record is kept in m_chsRepErr, and the drive is soft-reset
                        // before the next entry. The loop then goes on with the remaining entries.
                        m_chsRepErr = chs;
                        iRepairCnt = iRslt;
                        IssueSoftReset();
                    }
                    else
                    {
                        // The foreach variable can be written here only because CHSRecord is a
                        // reference type. The mark is therefore set on the record held in alGList.
                        chs.btRepairStatus = 0x1;
                    }
                }
            }
            return iRepairCnt;
        }
        #region GetDefectMap
        /// <summary>
        /// Get the Data of DefectMap
        /// </summary>
        /// <param name="btGPFlag">0x01	= G-List - Glist
        ///                        0x02	= P-List - Plist
        ///                        0x03	= G-List and P-List
        /// </param>
        /// <returns></returns>
        public int GetDefectMap(byte btGPFlag)
        {
            int it;
            int iRslt = 0;
            CHSRecComparer comp = new CHSRecComparer();
            m_Progress += 0.01;
            // The lists are appended to and never cleared, so a second call on the same object
            // adds every entry again. The return is 0 on success, 1 or 2 when a read fails, and 5
            // when the product type or model is not supported.
            if (m_Hddinfo.ProductType == (int)ProductType.Durango)
            {
                m_Progress += 0.01;

                comp.Key = CHSRecComparer.SortKey.CHS;
                m_Progress += 0.01;

                // With no zone data the Durango branch reads nothing and returns 0, leaving the
                // lists empty.
                if (m_Hddinfo.ziData.uiNumZone > 0)
                {
                    m_Progress += 0.01;
                    // Models below 9 return 5 here before anything is read.
                    if (m_Hddinfo.ModelType >= 9)
                    {
                        iRslt = 0;
                    }
                    else
                    {
                        return 5;
                    }
                    m_Progress += 0.01;

                    m_Progress = 0.1;
                    if ((btGPFlag & 0x01) == 0x01)
                    {
                        NorteVex.ATAQualenixTestSequence.CGlistData gList = new NorteVex.ATAQualenixTestSequence.CGlistData(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        iRslt = gList.GetGlistData(m_Hddinfo.ModelName);
                        // m_Status is taken from the last reader used. When both lists are read it
                        // ends with the P-list reader's status.
                        m_Status = gList.m_Status;
                        if (iRslt == 0)
                        {
                            // The first dimension of the returned map array gives the number of
                            // rows to walk.
                            int iListCnt = gList.m_gdGrownDefectMap.GetLength(0);
                            RDM_Entry rdmEntry = new RDM_Entry();
                            for (int iCnt = 0; iCnt < iListCnt; iCnt++)
                            {
                                // Durango entries with flag 0x00 are skipped, entries with 0xff go
                                // to the P-list, and everything else goes to the G-list.
                                if (gList.m_gdGrownDefectMap[iCnt].daDefect.btFlg != 0x00)
                                {
                                    if (gList.m_gdGrownDefectMap[iCnt].daDefect.btFlg != 0xff)
                                    {
                                        m_GList.Add(gList.m_gdGrownDefectMap[iCnt].daDefect);

                                        rdmEntry = new RDM_Entry();

                                        rdmEntry.Reset();
                                        rdmEntry.Defect = gList.m_gdGrownDefectMap[iCnt].daDefect;

                                        CHSRecord chsRecord = new CHSRecord();
                                        chsRecord.btHd = (byte)gList.m_gdGrownDefectMap[iCnt].uiReasHd;
                                        chsRecord.uiSct = (uint)gList.m_gdGrownDefectMap[iCnt].uiReasSn;
                                        // The spare cylinder is always set to 7, and the Durango
                                        // log prints a fixed 7 to match. A spare sector of 0xfff
                                        // means no spare, marked by LBA 0xffffffff, which the log
                                        // tests to print dashes.
                                        chsRecord.ulCyl = 7;
                                        chsRecord.uiPSN = gList.m_gdGrownDefectMap[iCnt].uiReasPSN;

                                        if (chsRecord.uiSct == 0xfff)
                                        {
                                            chsRecord.ulLBA = 0xffffffff;
                                        }

                                        rdmEntry.Spare = chsRecord;
                                        m_GListEntry.Add(rdmEntry);
                                    }
                                    else
                                    {
                                        m_PList.Add(gList.m_gdGrownDefectMap[iCnt].daDefect);
                                    }
                                }
                            }
                            // NumOfReassign counts only the G-list rows added here, not the rows
                            // with flag 0x00 or 0xff.
                            NumOfReassign = (ushort)m_GList.Count;
                            // The G-list is placed before the P-list. Code that indexes
                            // m_GListEntry by defect index relies on this, since entries exist
                            // only for the G-list part.
                            m_DefectList.AddRange(m_GList);
                            m_DefectList.AddRange(m_PList);
                        }
                        else
                        {
                            // Failures other than command error (2) are reduced to 1.
                            if (iRslt != 2)
                            {
                                iRslt = 1;
                            }
                        }
                    }
                    m_Progress = 0.5;
                    // When both lists are requested, the P-list result overwrites iRslt, so the
                    // return reflects the later read. A failed G-list read followed by a good
                    // P-list read returns 0.
                    if ((btGPFlag & 0x02) == 0x02)
                    {
                        NorteVex.ATAQualenixTestSequence.CPlistData pList = new NorteVex.ATAQualenixTestSequence.CPlistData(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        iRslt = pList.GetPlistData(m_Hddinfo.ModelName);
                        m_Status = pList.m_Status;
                        //Zone情報の取得
                        if (iRslt == 0)
                        {
                            if (pList.pdmData.daDefect != null)
                            {
                                it = pList.pdmData.daDefect.Count;
                                m_PList.AddRange(pList.pdmData.daDefect);
                            }
                            it = 0;
                            if (m_PList.Count > 0)
                            {
                                // The P-list is sorted by CHS here and by LBA on Brilanix, so its
                                // order does not depend on the drive's response.
                                m_PList.Sort(comp);
                            }
                            // Everything after the G-list part is removed and replaced with the
                            // sorted m_PList. That list now holds both the 0xff rows from the
                            // G-list read and the P-list data, so no P entry is listed twice.
                            m_DefectList.RemoveRange(m_GList.Count, m_DefectList.Count - m_GList.Count);
                            m_DefectList.AddRange(m_PList);
                        }
                    }
                    // m_ListCount is set only inside this zone check. Without zone data it keeps
                    // its earlier value.
                    m_ListCount = (ulong)m_DefectList.Count;

                }
                return iRslt;
            }
            else if (m_Hddinfo.ProductType == (int)ProductType.Brilanix)
            {
                m_Progress += 0.01;
                comp.Key = CHSRecComparer.SortKey.LBA;

                m_Progress += 0.01;
                SoftReset softReset = new SoftReset(m_diTest);

                m_Progress += 0.01;
                if ((btGPFlag & 0x01) == 0x01)
                {
                    CReaDefectMap reaDefMap = new CReaDefectMap(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    reaDefMap.SecurityLevel = this.SecurityLevel;
                    // The reassign table reader moves m_Progress itself through the ref argument
                    // while it works.
                    iRslt = reaDefMap.GetReaDefectMap(m_Hddinfo.ModelName, ref m_Progress);
                    // The raw response is kept byte-swapped so the binary log can store it.
                    bRDMRawBuffer = this.bCastSwapBuffer(reaDefMap.uiBuffer);
                    usRdRsvAreaStatus = reaDefMap.usRdRsvAreaStatus;
                    if (iRslt == 0)
                    {
                        // The G-list rows go in first, in the reader's order. This keeps
                        // m_DefectList[i] and m_GListEntry[i] on the same defect for every i below
                        // the G-list count.
                        m_GList.AddRange(reaDefMap.m_PhysList);
                        m_DefectList.AddRange(m_GList);
                        m_GListEntry.AddRange(reaDefMap.m_RDM_Entry);

                        MaxReassignCnt = reaDefMap.MaxReassignCnt;
                        LastReassignEntry = reaDefMap.LastReassignEntry;
                        pCurReassignList = reaDefMap.pCurReassignList;
                        NumOfSpareUsed = reaDefMap.NumOfSpareUsed;
                        pLastReassignList = reaDefMap.pLastReassignList;
                        MaxSpareCnt = reaDefMap.MaxSpareCnt;
                        ReassignCnt = reaDefMap.ReassignCnt;
                        MisReadCnt = reaDefMap.MisReadCnt;
                        UnlockCnt = reaDefMap.UnlockCnt;
                        WriteCandidate = reaDefMap.WriteCandidate;
                        ReadCandidate = reaDefMap.ReadCandidate;

                        m_ReaErrLog.AddRange(reaDefMap.m_alRDMErrLog);
                        // On this path NumOfReassign takes the table's last entry count instead of
                        // the list size.
                        NumOfReassign = LastReassignEntry;
                        m_Hddinfo.ulRDMEntryCount = reaDefMap.uiRDMTableEntryCnt;
                    }
                    else
                    {
                        //Comamnd Failure
                        softReset.IssueCommand(m_ptAtaIO);
                    }
                    m_Status = reaDefMap.m_Status;
                }
                m_ListCount = (ulong)m_DefectList.Count;

                m_Progress = 0.9;
                // The Brilanix P-list is read only when zone data exists. A soft reset afterwards
                // takes the drive out of the permanent-list mode.
                if (m_Hddinfo.ziData.uiNumZone > 0)
                {
                    m_ZoneInfo = m_Hddinfo.ziData;
                    if ((btGPFlag & 0x02) == 0x02)
                    {
                        CPriDefectMap priDefMap = new CPriDefectMap(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        priDefMap.SetNumOfHeads((byte)m_ZoneInfo.uiNumPhyHd);
                        iRslt = priDefMap.GetPriDefectMap();
                        if (iRslt == 0)
                        {
                            // GetRange over the full count adds every P-list record the reader
                            // returned.
                            m_PList.AddRange(priDefMap.m_PhysList.GetRange(0, priDefMap.m_PhysList.Count));
                            if (m_PList.Count > 0)
                            {
                                m_PList.Sort(comp);
                            }
                            m_DefectList.AddRange(m_PList);
                            // m_ListCount was set from m_DefectList before the P-list read, so
                            // only the P count is added on top here.
                            m_ListCount += (ulong)priDefMap.m_PhysList.Count;
                        }
                        m_Status = priDefMap.m_Status;
                        //disable Prmenent List Mode
                        softReset.IssueCommand(m_ptAtaIO);
                    }
                }
                // The per-head and per-zone tables are rebuilt from whatever lists were read, even
                // after a failure.
                GetRDMSumup();
                m_Progress = 1.0;
            }
            else
            {
                //未対応
                iRslt = 5;
            }
            // The ProductType.Durango branch returns before this line, leaving progress at 0.5 or
            // below. ExcuteCheckDefectMap sets it to 1.0 after the call.
            m_Progress = 1.0;
            return iRslt;
        }
        #endregion GetDefectMap
        #region Check Defect Map Log
        /// <summary>
        /// GetDefectMap()の結果ログの取得
        /// </summary>
        /// <param name="btDefectType">GListorPList</param>
        /// <param name="sts">コマンドの結果</param>
        /// <param name="specVal">判定基準</param>
        /// <returns></returns>
        public string GetDefectMapLog(byte btDefectType, int sts, double specVal, int iResult)
        {
            int i;
            bool bNoReassign = true;
            CHSRecord chs = new CHSRecord();
            StringBuilder sbResultMsg = new StringBuilder();

            // The ProductType.Durango read never builds the head and zone tables, so they are
            // built here on first use. Tables built earlier are reused as they are.
            if (m_alSumupRDM == null)
            {
                GetRDMSumup();
            }

            // Generation-1 firmware gets the reserved-area line, the head and zone tables, and a
            // reassign listing. Other drives get the auto-reassign state, counters chosen by
            // product and category, and the listing chosen by m_EnaPrintList.
            if (m_Hddinfo.FirmwareGeneration == 0x01)
            {
                sbResultMsg.Append(CReservedArea.GetRdRsvAreaLog(usRdRsvAreaStatus));
                // The tables are printed even when the defect list is empty. In that case every
                // count shows 0, unless the head count is 0, which prints the failure line
                // instead.
                sbResultMsg.Append(WriteRDMSumupLog());

                //Zone単位での集計
                if (sts == (int)DefectMapCheckStatus.PASS)
                {
                    #region defect log of Light_X
                    sbResultMsg.Append(" LBA            Phy C-H-S    Len Spare         Phy C-H-S     Cause\r\n");
                    sbResultMsg.Append(" ----------  --------------  --- ----------  --------------  ---------------------\r\n");
                    if (m_GList.Count != 0x00)
                    {
                        for (i = 0; i < m_GList.Count; i++)
                        {
                            // Row i of m_DefectList and m_GListEntry[i] describe the same defect
                            // only for the first m_GList.Count rows. This is why the loop stops at
                            // the G-list count.
                            chs = (CHSRecord)m_DefectList[i];
                            // Hidden values 3 and 4 are not printed and do not count as a
                            // reassign. Value 7 counts as a reassign but is not printed.
                            if (chs.btTrueFlg != 0x03 && chs.btTrueFlg != 0x04)
                            {
                                bNoReassign = false;
                                if (chs.btTrueFlg != 0x07)
                                {
                                    sbResultMsg.Append(" ");
                                    // The format after the colon has no effect on a string
                                    // argument, so only the width of 9 applies. An LBA of 0x1A2B
                                    // prints as 000001A2Bh, with the nine hex digits coming from
                                    // X9.
                                    sbResultMsg.Append(string.Format("{0,9:#######0}", chs.ulLBA.ToString("X9") + "h "));
                                    sbResultMsg.Append(string.Format("{0,7:######0}", chs.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "  ");
                                    byte byLentgh = (byte)(m_GListEntry[i].Spare.bLength & 0xff);
                                    sbResultMsg.Append(string.Format("{0,3:###0}", byLentgh.ToString()) + " ");
                                    // Candidate rows (bit 0x08 or 0x40) always print dashes in the
                                    // spare columns. Other rows print the spare unless the low 48
                                    // bits of its LBA are all ones.
                                    if ((chs.btTrueFlg & 0x08) == 0x08)
                                    {
                                        sbResultMsg.Append("----------  -------------- ");
                                    }
                                    else if ((chs.btTrueFlg & 0x40) == 0x40)
                                    {
                                        sbResultMsg.Append("----------  -------------- ");
                                    }
                                    else if ((m_GListEntry[i].Spare.ulLBA & 0xffffffffffff) != 0xffffffffffff)
                                    {
                                        ulong ulLBA = m_GListEntry[i].Spare.ulLBA;
                                        ulLBA = ulLBA & 0xffffffffffff;
                                        sbResultMsg.Append(string.Format("{0,9:#######0}", ulLBA.ToString("X9") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].Spare.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + " ");
                                    }
                                    else
                                    {
                                        sbResultMsg.Append("---------  -------------- ");
                                    }
                                    sbResultMsg.Append(string.Format("{0,3:###0}", chs.btTrueFlg.ToString("X2")));
                                    
                                    // The cause text follows the two hex digits of the raw
                                    // btTrueFlg. For example, 0x45 on model 46 prints 45 and
                                    // Candidate, while 0x05 prints 05 and WriteHardError.
                                    string strType = "";
                                    if ((chs.btTrueFlg & 8) == 8)
                                    {
                                        if (m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44)
                                        {
                                            strType = "Candidate";
                                        }
                                        else
                                        {
                                            strType = "UnknownError";
                                        }
                                    }
                                    else if ((chs.btTrueFlg & 0x40) == 0x40)
                                    {
                                        if (m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                                        {
                                            strType = "Candidate";
                                        }
                                        else
                                        {
                                            strType = "UnknownError";
                                        }
                                    }
                                    else
                                    {
                                        // Only the low three bits choose the cause. A value such
                                        // as 0x13, whose low bits are 3, therefore prints
                                        // UnknownError.
                                        switch (chs.btTrueFlg & 0x07)
                                        {
                                            case 1:
                                                strType = "ReadHardError";
                                                break;

                                            case 2:
                                                strType = "ReadRecoverdError";
                                                break;

                                            case 5:
                                                strType = "WriteHardError";
                                                break;

                                            case 6:
                                                strType = "ReassignCommand";
                                                break;

                                            default:
                                                strType = "UnknownError";
                                                break;
                                        }
                                    }
                                    sbResultMsg.Append(": " + strType);
                                    sbResultMsg.Append("\r\n");
                                }
                            }
                        }

                        // This prints when every G-list row was a hidden value 3 or 4.
                        if (bNoReassign == true)
                        {
                            sbResultMsg.Append("  No reassign error log...\r\n");
                        }

                    }
                    else
                    {
                        sbResultMsg.Append("  No reassign error log...\r\n");
                    }
                    #endregion defect log of Light_X
                }
                else if (sts == (int)DefectMapCheckStatus.DEFECT_DETECTED)
                {
                    // Status 1 from GetDefectMap, a failed read, lands here. Status 5 matches
                    // neither branch and adds nothing after the tables.
                    sbResultMsg.Append("      Check DefectMap Command Failure.\r\n");
                    sbResultMsg.Append(GetCommandHistoryLast5());
                }
                else if (sts == (int)DefectMapCheckStatus.COMMAND_FAIL)
                {
                    sbResultMsg.Append("      Command Busy Time Out.\r\n");
                    sbResultMsg.Append(GetCommandHistoryLast5());
                }
            }
            else
            {
                if (m_Hddinfo.blAutoReassign == true)
                {
                    sbResultMsg.Append("      Auto Reassign    : Enable\r\n");
                }
                else
                {
                    sbResultMsg.Append("      Auto Reassign    : Disable\r\n");
                }

                sbResultMsg.Append(CReservedArea.GetRdRsvAreaLog(usRdRsvAreaStatus));
                if (sts == (int)DefectMapCheckStatus.PASS)
                {
                    ulong ulCountRHE = 0;
                    ulong ulCountRRE = 0;
                    ulong ulCountWHE = 0;
                    ulong ulCountWRE = 0;
                    ulong ulCountHide = 0;
                    ulong ulCountCAN = 0;
                    SumupRDMType(ref ulCountRHE, ref ulCountWHE, ref ulCountRRE, ref ulCountWRE, ref ulCountHide, ref ulCountCAN);
                    if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                    {
                        // btDefectType is m_GorPList (0x01, 0x02 or 0x03), compared with the
                        // PositionType values. A value that matches neither prints both list
                        // counts.
                        if (btDefectType == (byte)PositionType.GList)
                        {
                            sbResultMsg.AppendLine("      [G-List]");
                            sbResultMsg.AppendLine("      Number of G-List : " + m_GList.Count);
                        }
                        else if (btDefectType == (byte)PositionType.PList)
                        {
                            sbResultMsg.AppendLine("      [P-List]");
                            sbResultMsg.AppendLine("      Number of P-List : " + m_PList.Count);
                        }
                        else
                        {
                            sbResultMsg.AppendLine("      [G-List and P-List]");
                            sbResultMsg.AppendLine("      Number of G-List : " + m_GList.Count);
                            sbResultMsg.Append("      Number of P-List : " + m_PList.Count);
                        }
                    }
                    else if (m_Hddinfo.Category == (byte)Category.NotebookHDD || m_Hddinfo.Category == (byte)Category.MobileHDD)
                    {
                        // Notebook and mobile models other than 42/45 print the reassign table
                        // counters on two lines. Models 42/45 print nothing here.
                        if (m_Hddinfo.ModelType != 45 && m_Hddinfo.ModelType != 42)
                        {
                            sbResultMsg.Append("      #RDM entry (used/max): " + string.Format("{0,5}", pCurReassignList.ToString("")) + "/" + string.Format("{0,5}", MaxReassignCnt.ToString("")));
                            sbResultMsg.Append("           Spare (used/max): " + NumOfSpareUsed.ToString("") + "/" + MaxSpareCnt.ToString(""));
                            sbResultMsg.Append("\r\n");
                            sbResultMsg.Append("             # of sectores : " + string.Format("{0,5}", LastReassignEntry.ToString("")) + "      ");
                            sbResultMsg.Append("           Last rlist      : " + string.Format("{0,5}", pLastReassignList.ToString("")));
                            sbResultMsg.Append("\r\n");
                        }
                    }
                    else if (m_Hddinfo.Category == (byte)Category.ServerHDD)
                    {
                        sbResultMsg.Append("          #RDM entry (max) : " + MaxReassignCnt.ToString(""));
                        sbResultMsg.Append("           Spare (used/max): " + NumOfSpareUsed.ToString("") + "/" + MaxSpareCnt.ToString("") + "\r\n");
                        sbResultMsg.Append("           reassign count  : " + ReassignCnt.ToString("") + "\r\n");
                        sbResultMsg.Append("           write candidate : " + WriteCandidate.ToString("") + "\r\n");
                        sbResultMsg.Append("           read  candidate : " + ReadCandidate.ToString("") + "\r\n");
                        sbResultMsg.Append("           misread  count  : " + MisReadCnt.ToString("") + "\r\n");
                        sbResultMsg.Append("           unlock   count  : " + UnlockCnt.ToString("") + "\r\n");
                        sbResultMsg.Append("           Last r entry    : " + LastReassignEntry.ToString(""));
                        sbResultMsg.Append("           Last rlist      : " + pLastReassignList.ToString("") + "\r\n");
                    }

                    sbResultMsg.Append("\r\n");

                    if (m_DefectList.Count > 0)
                    {
                        sbResultMsg.Append(WriteRDMSumupLog());
                    }
                    // The value 0x01 gives the short CHS/LBA listing and 0x03 the detailed one.
                    // Any other value prints no rows.
                    if (m_EnaPrintList == 0x01)   //ENA
                    {
                        if (m_DefectList.Count > 0)
                        {
                            sbResultMsg.Append("\r\n");
                            sbResultMsg.Append("             Cyl Hd    Sct          LBA\r\n");
                            for (i = 0; i < m_DefectList.Count; i++)
                            {
                                // Only the first 1000 entries are printed, followed by a note
                                // saying so.
                                if (i >= PRINT_DEFECT_LIMIT)
                                {
                                    sbResultMsg.Append("        << Only first " + PRINT_DEFECT_LIMIT.ToString() + " entries >>");
                                    sbResultMsg.Append("\r\n");
                                    break;
                                }
                                chs = (CHSRecord)m_DefectList[i];

                                sbResultMsg.Append("      ");
                                sbResultMsg.Append(string.Format("{0,10:#########0}", chs.ulCyl) + " ");
                                // The spaces inside these custom formats are copied into the
                                // output. A head of 3 prints as eight spaces then 3, and a sector
                                // of 17 prints as four spaces then 17. The alignment widths are
                                // smaller than these strings, so they add no padding.
                                sbResultMsg.Append(string.Format("{0, 2:        #0}", chs.btHd) + " ");
                                sbResultMsg.Append(string.Format("{0, 6:    #####0}", chs.uiSct));

                                if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                                {
                                    // Durango P-list entries (flag 0x20) show dashes instead of an
                                    // LBA.
                                    if (chs.btFlg == 0x20) //p-list
                                    {
                                        sbResultMsg.Append(" " + string.Format("{0,15:0}", ("- - - ")));
                                    }
                                    else
                                    {
                                        sbResultMsg.Append(" " + string.Format("{0,15:0}", (chs.ulLBA.ToString("X") + "h")));
                                    }
                                }
                                else
                                {
                                    sbResultMsg.Append(" " + string.Format("{0,15:0}", (chs.ulLBA.ToString("X") + "h")));
                                }
                                // CheckDefectType turns the exact btFlg into a name, left-aligned
                                // in 20 characters. Unknown flags produce blanks.
                                sbResultMsg.Append("     " + string.Format("{0,-20}", CheckDefectType(chs.btFlg)));
                                sbResultMsg.Append("\r\n");
                            }
                        }
                    }
                    else if (m_EnaPrintList == 0x03)  //付加情報付加
                    {
                        if (m_DefectList.Count > 0)
                        {
                            sbResultMsg.Append("\r\n");
                            #region Formosa
                            if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                            {
                                sbResultMsg.Append("        LBA         Phy C-H-SKN(PSN)  Spare Phy C-H-SKN(PSN)  CAN RRE WHE RHE WRE OTHER\r\n");
                                for (i = 0; i < m_DefectList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];
                                    sbResultMsg.Append("     ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8")) + "h ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "(");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiPSN) + ")  ");

                                    // The spare half is printed only for rows that have an RDM
                                    // entry, which are the G-list rows, and only when the spare
                                    // LBA is not 0xffffffff.
                                    if (i < m_GListEntry.Count && m_GListEntry[i].Spare.ulLBA != 0xffffffff)
                                    {
                                        sbResultMsg.Append("       7 ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + "(");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiPSN) + ") ");
                                    }
                                    else
                                    {
                                        sbResultMsg.Append("-------- -- ----(----) ");
                                    }
                                    // P-list (0x20) and hidden (0xff) rows print a dash group
                                    // instead of the type columns.
                                    if (chs.btFlg == 0x20 || chs.btFlg == 0xff)
                                    {
                                        sbResultMsg.Append(string.Format("{0,8:0}", "- - - -"));
                                    }
                                    else
                                    {
                                        sbResultMsg.Append(GetXXFATypeStr(chs.btFlg));
                                    }
                                    sbResultMsg.Append("\r\n");
                                }
                            }
                            #endregion
                            #region Light-ZGH
                            else if (m_Hddinfo.ModelType == 45 || m_Hddinfo.ModelType == 42)
                            {
                                sbResultMsg.Append("    LBA        Phy C-H-S    Spare         Phy C-H-S   CNT CAN RRE WHE RHE WRE OTHER BADSPR\r\n");
                                sbResultMsg.Append(" -----------------------------------------------------------------------------------------\r\n");
                                for (i = 0; i < m_DefectList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];

                                    // Hidden 0xff rows are left out of this listing.
                                    if (chs.btFlg != 0xff)
                                    {
                                        sbResultMsg.Append(" ");
                                        sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", chs.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "  ");
                                        // The listing indexes m_GListEntry for every printed row,
                                        // so it needs one RDM entry per defect row. CAN+RHE rows
                                        // (0x0C) and rows whose spare LBA is 0xffffffff print
                                        // dashes.
                                        if (m_GListEntry[i].Spare.ulLBA != 0xffffffff && m_GListEntry[i].Defect.btFlg != 0x0C)
                                        {
                                            sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].Spare.ulLBA.ToString("X8") + "h "));
                                            sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].Spare.ulCyl) + " ");
                                            sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                            sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + " ");
                                        }
                                        else
                                        {
                                            sbResultMsg.Append("--------- ------- -- ---- ");
                                        }

                                        // The CNT column prints bLength, matching the
                                        // length-weighted counts these two models use.
                                        sbResultMsg.Append(string.Format("{0,3:#0}", chs.bLength) + " ");

                                        // GetXXFATypeStr fills the six type columns, and the
                                        // trailing dot fills the BADSPR column.
                                        sbResultMsg.Append(GetXXFATypeStr(chs.btFlg) + "     . ");

                                        sbResultMsg.Append("\r\n");
                                    }
                                }
                            }
                            #endregion
                            #region Other Light-Z
                            else
                            {
                                sbResultMsg.Append("    LBA        Phy C-H-S    Spare         Phy C-H-S    CAN RRE WHE RHE WRE OTHER BADSPR\r\n");
                                for (i = 0; i < m_DefectList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];

                                    sbResultMsg.Append(" ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8") + "h "));
                                    sbResultMsg.Append(string.Format("{0,7:######0}", chs.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "  ");
                                    if (m_GListEntry[i].Spare.ulLBA != 0xffffffff && m_GListEntry[i].Defect.btFlg != 0x0C)
                                    {
                                        sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].Spare.ulLBA.ToString("X8") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].Spare.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + "  ");
                                    }
                                    else
                                    {
                                        sbResultMsg.Append("--------- ------- -- ----  ");
                                    }
                                    sbResultMsg.Append(GetXXFATypeStr(chs.btFlg) + "     . ");
                                    sbResultMsg.Append("\r\n");
                                }
                                // Entries past the defect count are bad-spare-only rows and are
                                // printed in the BADSPR column.
                                for (i = m_DefectList.Count; i < m_GListEntry.Count; i++)
                                {
                                    sbResultMsg.Append(" --------- ------- -- ----  ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].BadSpare.ulLBA.ToString("X8") + "h "));
                                    sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].BadSpare.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].BadSpare.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].BadSpare.uiSct) + "  ");
                                    // The X in the last column marks these rows as bad spares.
                                    sbResultMsg.Append(" .   .   .   .   .   .      X ");
                                    sbResultMsg.Append("\r\n");
                                }
                            }
                            #endregion
                        }
                    }
                }
                else if (sts == (int)DefectMapCheckStatus.DEFECT_DETECTED)
                {
                    sbResultMsg.Append("      Check DefectMap Command Failure.\r\n");
                    sbResultMsg.Append(GetCommandHistoryLast5());
                }
                else if (sts == (int)DefectMapCheckStatus.COMMAND_FAIL)
                {
                    sbResultMsg.Append("      Command Busy Time Out.\r\n");
                    sbResultMsg.Append(GetCommandHistoryLast5());
                }
            }
            return sbResultMsg.ToString();
        }

        /// <summary>
        /// DefectMapのエントリ数とLBAをログ出力
        /// </summary>
        /// <returns></returns>
        public StringBuilder GetDefectMapLog_OnlyLBA(byte btDefectType, int sts)
        {
            int i;
            CHSRecord chs = new CHSRecord();
            StringBuilder sbResultMsg = new StringBuilder();
            // Produces nothing unless the read succeeded. ProductType.Durango drives get list
            // sizes chosen by btDefectType, and other drives get the total defect row count.
            if (sts == (int)DefectMapCheckStatus.PASS)
            {
                if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                {
                    if (btDefectType == (byte)PositionType.GList)
                    {
                        sbResultMsg.Append("      Number of G-List : " + m_GList.Count);
                    }
                    else if (btDefectType == (byte)PositionType.PList)
                    {
                        sbResultMsg.Append("      Number of P-List : " + m_PList.Count);
                    }
                    else
                    {
                        sbResultMsg.Append("      Number of G-List : " + m_GList.Count);
                        sbResultMsg.Append("\r\n");
                        sbResultMsg.Append("      Number of P-List : " + m_PList.Count);
                    }
                }
                else
                {
                    sbResultMsg.Append("      Number of DefectMap  : " + m_DefectList.Count);
                }

                sbResultMsg.Append("\r\n");

                // The LBA list prints only when m_EnaPrintList is 0x03. Unlike the CHS listing, it
                // has no row cap.
                if (m_EnaPrintList == 0x03 && m_DefectList.Count > 0)
                {
                    sbResultMsg.Append("      LBA\r\n");
                    for (i = 0; i < m_DefectList.Count; i++)
                    {
                        chs = (CHSRecord)m_DefectList[i];
                        sbResultMsg.Append("       " + string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8") + "h ") + "\r\n");
                    }
                }
            }
            return sbResultMsg;
        }

        /// <summary>
        /// Write RDMSumupLog returns StringBuilder
        /// </summary>
        /// <returns></returns>
        public StringBuilder WriteRDMSumupLog()
        {
            StringBuilder sbResultMsg = new StringBuilder();

            #region Display Error Table(Head)
            // GetRDMSumup must already have built the tables with the same head count, because the
            // rows below are read straight from lngErrTable and lngErrTableZone.
            if (m_Hddinfo.ziData.uiNumPhyHd == 0)
            {
                sbResultMsg.Append("      Failed to obtain the numbers of head.");
                sbResultMsg.Append("\r\n");
            }
            else
            {
                if (m_Hddinfo.FirmwareGeneration == 0x01)
                {
                    sbResultMsg.Append("      Head    Total       CAN      RHE      RRE      WHE   Bad Spare  Other");
                }
                else
                {
                    sbResultMsg.Append("      Head    Total       CAN      RHE      RRE      WHE      WRE");
                }
                sbResultMsg.Append("\r\n");
            }
            ulong ulSum = 0;
            // With zero heads this loop does nothing, and only the failure line is printed.
            for (int i = 0; i < m_Hddinfo.ziData.uiNumPhyHd; i++)
            {

                if (m_Hddinfo.FirmwareGeneration == 0x01)
                {
                    // Total adds CAN, RHE, RRE, WHE and WRE (columns 1–5). Generation 1 also adds
                    // Other (column 0). For example, a generation-1 head with CAN 1, RHE 2 and
                    // Other 1 prints a total of 4.
                    ulSum = (ulong)lngErrTable[i, 1];
                    ulSum += (ulong)lngErrTable[i, 4];
                    ulSum += (ulong)lngErrTable[i, 3];
                    ulSum += (ulong)lngErrTable[i, 2];
                    ulSum += (ulong)lngErrTable[i, 5];
                    ulSum = ulSum;
                    ulSum += (ulong)lngErrTable[i, 0]; //Other

                    sbResultMsg.Append("        " + string.Format("{0,2}", i) + "    ");
                    sbResultMsg.Append(string.Format("{0,5}", ulSum) + "  ");//Total
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 1]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 2]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 3]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 4]) + " ");
                    // The Bad Spare column prints a fixed 0 for every head.
                    sbResultMsg.Append(string.Format("{0,8}", 0) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 0])); //Other
                    sbResultMsg.Append("\r\n");
                }
                else
                {
                    ulSum = (ulong)lngErrTable[i, 1];
                    ulSum += (ulong)lngErrTable[i, 4];
                    ulSum += (ulong)lngErrTable[i, 3];
                    ulSum += (ulong)lngErrTable[i, 2];
                    ulSum += (ulong)lngErrTable[i, 5];

                    sbResultMsg.Append("        " + string.Format("{0,2}", i) + "    ");
                    sbResultMsg.Append(string.Format("{0,5}", ulSum) + "  ");//Total
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 1]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 2]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 3]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 4]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTable[i, 5]));
                    sbResultMsg.Append("\r\n");
                }
            }
            #endregion Display Error Table(Head)

            #region Display Error Table(Zone)
            if (m_Hddinfo.FirmwareGeneration == 0x01)
            {
                sbResultMsg.Append("\r\n");
                sbResultMsg.Append("      Cyl     Total       CAN      RHE      RRE      WHE   Bad Spare  Other");
                sbResultMsg.Append("\r\n");
            }
            else
            {
                sbResultMsg.Append("\r\n");
                sbResultMsg.Append("      Cyl     Total       CAN      RHE      RRE      WHE      WRE");
                sbResultMsg.Append("\r\n");
            }
            string strCyl = "";
            // The five zones match the LBA bands built in GetRDMSumup: below 2 %, below 33 %,
            // below 66 %, below 98 %, and up to 100 %.
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        strCyl = "MostOD";
                        break;
                    case 1:
                        strCyl = "OD    ";
                        break;
                    case 2:
                        strCyl = "MD    ";
                        break;
                    case 3:
                        strCyl = "ID    ";
                        break;
                    case 4:
                        strCyl = "MostID";
                        break;
                }
                // The zone rows use the same column sums as the head rows.
                if (m_Hddinfo.FirmwareGeneration == 0x01)
                {
                    ulSum = (ulong)lngErrTableZone[i, 1];
                    ulSum += (ulong)lngErrTableZone[i, 2];
                    ulSum += (ulong)lngErrTableZone[i, 3];
                    ulSum += (ulong)lngErrTableZone[i, 4];
                    ulSum += (ulong)lngErrTableZone[i, 5];
                    ulSum += (ulong)lngErrTableZone[i, 0]; //Other

                    sbResultMsg.Append("      " + strCyl + "  ");
                    sbResultMsg.Append(string.Format("{0,5}", ulSum) + "  ");//Total
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 1]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 2]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 3]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 4]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", 0) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 0])); //Other
                    sbResultMsg.Append("\r\n");
                }
                else
                {
                    ulSum = (ulong)lngErrTableZone[i, 1];
                    ulSum += (ulong)lngErrTableZone[i, 2];
                    ulSum += (ulong)lngErrTableZone[i, 3];
                    ulSum += (ulong)lngErrTableZone[i, 4];
                    ulSum += (ulong)lngErrTableZone[i, 5];

                    sbResultMsg.Append("      " + strCyl + "  ");
                    sbResultMsg.Append(string.Format("{0,5}", ulSum) + "  ");//Total
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 1]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 2]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 3]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 4]) + " ");
                    sbResultMsg.Append(string.Format("{0,8}", lngErrTableZone[i, 5]));
                    sbResultMsg.Append("\r\n");
                }
            }
            #endregion Display Error Table(Zone)

            sbResultMsg.Append("\r\n");

            return sbResultMsg;
        }

        /// <summary>
        /// Read Errrorに失敗したCommandを返す
        /// </summary>
        /// <returns></returns>
        public StringBuilder GetReaErrorLog()
        {
            StringBuilder strLog = new StringBuilder();
            // Only ProductType.Brilanix drives with status PASS or DEFECT_DETECTED get this
            // section. The header line depends on category and model, and the body comes from
            // ReassignErrorLog.
            if (m_Hddinfo.ProductType == (int)ProductType.Brilanix)
            {
                if (this.uiResultStatus == (uint)DefectMapCheckStatus.PASS ||
                    this.uiResultStatus == (uint)DefectMapCheckStatus.DEFECT_DETECTED)
                {
                    if (m_ReaErrLog != null)
                    {
                        ReassignErrorLog reaErrLog = new ReassignErrorLog(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                        #region Error Log in RDM
                        switch (m_Hddinfo.Category)
                        {
                            case (int)Category.MobileHDD:
                                bool bShowHeader = false;

                                // Model 42 prints a header only when at least one entry lacks
                                // status bit 0x2000. With no such entry, or an empty log, the body
                                // follows with no header.
                                if (m_Hddinfo.ModelType == 42)
                                {
                                    for (int iCnt = 0; iCnt < m_ReaErrLog.Count; iCnt++)
                                    {
                                        RsvRDMErrorLogStruct RsvStruct = (RsvRDMErrorLogStruct)m_ReaErrLog[iCnt];

                                        if ((RsvStruct.usStatus & 0x2000) != 0x2000)
                                        {
                                            bShowHeader = true;
                                            break;
                                        }
                                    }
                                    if (bShowHeader == true)
                                    {
                                        strLog.Append("  - Error Log in RDM ---------------------------------------------------------------------------\r\n");
                                    }
                                }
                                else if (m_Hddinfo.ModelType == 39)
                                {
                                    strLog.Append("  - Error Log in RDM ---------------------------------------------------------------------------\r\n");
                                }
                                else if (m_Hddinfo.ModelType >= 39)
                                {
                                    //Nothing Wrote.
                                }
                                else
                                {
                                    strLog.Append("  - Error Log in RDM -------------------------------------------------------------------------\r\n");
                                }
                                break;

                            case (int)Category.ServerHDD:
                                // These server models get only a blank line. Model 36 gets the
                                // longer dashed header, and other server models the shorter one.
                                if (m_Hddinfo.ModelType == 43 ||
                                    m_Hddinfo.ModelType == 44 ||
                                    m_Hddinfo.ModelType == 50 ||
                                    m_Hddinfo.ModelType == 51 ||
                                    m_Hddinfo.ModelType == 52)
                                {
                                    strLog.Append("\r\n");
                                }
                                else if (m_Hddinfo.ModelType == 36)
                                {
                                    strLog.Append("\r\n");
                                    strLog.Append("  - Error Log in RDM ---------------------------------------------------------------------------\r\n");
                                }
                                else
                                {
                                    strLog.Append("\r\n");
                                    strLog.Append("  - Error Log in RDM -------------------------------------------------------------------------\r\n");
                                }
                                break;

                            default:
                                strLog.Append("  - Error Log in RDM -------------------------------------------------------------------------\r\n");
                                break;
                        }
                        #endregion
                        strLog.Append(reaErrLog.GetReasErrorLogTxt(ref m_ReaErrLog, 1, SecurityLevel));
                    }
                }
            }
            return strLog;
        }

        /// <summary>
        /// DefectMapのSumUPTable
        /// </summary>
        public void GetRDMSumup()
        {
            // The column count is 10 + 1, so type codes 0 to 10 can each index a column directly.
            int iModelSupportLogCode = 10;
            m_alSumupRDM = new ArrayList();
            // Both tables are reallocated on each call, so every count starts at zero. The head
            // table's row count equals uiNumPhyHd, the bound that WriteRDMSumupLog loops over.
            lngErrTable = new long[m_Hddinfo.ziData.uiNumPhyHd, iModelSupportLogCode + 1];
            lngErrTableZone = new long[5, iModelSupportLogCode + 1];

            byte btTypeCode = 0;
            double dblValue = 0;

            // On non-generation-1 drives, each defect row is counted once by this loop. On
            // generation-1 drives the first row starts inner passes over the G-list rows, which
            // reuse iCntr, and the break after the zone pass ends the loop, so the tables are
            // filled once.
            for (int iCntr = 0; iCntr < m_DefectList.Count; iCntr++)
            {
                CHSRecord chs = (CHSRecord)m_DefectList[iCntr];
                if (m_Hddinfo.FirmwareGeneration == 0x01)
                {
                    if ((chs.btTrueFlg & 0x08) == 0x08 && (m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44))
                    {
                        btTypeCode = 1; //CAN
                    }
                    else if ((chs.btTrueFlg & 0x40) == 0x40 && m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                    {
                        btTypeCode = 1; //CAN
                    }
                    else
                    {
                        switch (chs.btTrueFlg & 0x07)
                        {
                            case 0x01:
                                btTypeCode = 2;
                                break;
                            case 0x02:
                                btTypeCode = 3;
                                break;
                            case 0x03: //Hide Defect
                                btTypeCode = 6;
                                break;
                            case 0x04: //Hide Defect
                                btTypeCode = 6;
                                break;
                            case 0x05:
                                btTypeCode = 4;
                                break;
                            case 0x06: //ReassCMD
                                btTypeCode = 3;
                                break;
                            case 0x07: //Bad Space
                                btTypeCode = 7;
                                break;
                            default: //Unknown Error
                                btTypeCode = 0;
                                break;
                        }
                    }
                }
                else
                {
                    // For non-generation-1 drives, unknown flags get 0xff and are left out of both
                    // tables.
                    switch (chs.btFlg)
                    {
                        case 0x0C: //CAN
                            btTypeCode = 1;
                            break;
                        case 0x10: //WHE
                            btTypeCode = 4;
                            break;
                        case 0x01: //RRE
                            btTypeCode = 3;
                            break;
                        case 0x04: //RHE
                            btTypeCode = 2;
                            break;
                        case 0x02: //WRE
                            btTypeCode = 5;
                            break;
                        default: //Unknown Error
                            btTypeCode = 0xff;
                            break;
                    }
                }
                CHSRecord chsRecord = new CHSRecord();
                if (m_Hddinfo.FirmwareGeneration == 0x01)
                {
                    // The head pass runs only when the first defect's head is below the head
                    // count. Inside the pass, each row is checked against the head count again.
                    if (chs.btHd < m_Hddinfo.ziData.uiNumPhyHd)
                    {
                        for (iCntr = 0; iCntr < m_GList.Count; iCntr++)
                        {
                            chsRecord = (CHSRecord)m_DefectList[iCntr];

                            // The length comes from the Defect half of the RDM entry at the same
                            // index.
                            byte byLentgh = (byte)(m_GListEntry[iCntr].Defect.bLength & 0xff);

                            chs = chsRecord;
                            if (chs.btHd >= m_Hddinfo.ziData.uiNumPhyHd)
                            {
                                continue;
                            }
                            if ((chs.btTrueFlg & 0x08) == 0x08)
                            {
                                //If BE1 or E : 8 = CAN
                                if (m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44)
                                {
                                    lngErrTable[chs.btHd, 1] += byLentgh;
                                    continue;
                                }
                            }
                            if ((chs.btTrueFlg & 0x40) == 0x40 && m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                            {
                                lngErrTable[chs.btHd, 1] += byLentgh;
                                continue;
                            }

                            // The value 1 goes to RHE column 2, values 2 and 6 to RRE column 3, 5
                            // to WHE column 4, and 7 to column 7. Values 3 and 4 are not counted,
                            // and anything else goes to Other column 0. For example, head 1 with
                            // value 2 and length 5 adds 5 to lngErrTable[1, 3].
                            switch (chsRecord.btTrueFlg & 0xff)
                            {
                                case 3:
                                    continue;
                                case 4:
                                    continue;
                                case 1:
                                    lngErrTable[chs.btHd, 2] += byLentgh;
                                    continue;
                                case 2:
                                    lngErrTable[chs.btHd, 3] += byLentgh;
                                    continue;
                                case 5:
                                    lngErrTable[chs.btHd, 4] += byLentgh;
                                    continue;
                                case 6:
                                    lngErrTable[chs.btHd, 3] += byLentgh;
                                    continue;
                                case 7:
                                    lngErrTable[chs.btHd, 7] += byLentgh;
                                    continue;

                                default:
                                    lngErrTable[chs.btHd, 0] += byLentgh;
                                    continue;
                            }
                        }
                    }
                }
                else if (chs.btHd < m_Hddinfo.ziData.uiNumPhyHd && btTypeCode != 0xff)
                {
                    // Models 42/45 weight each entry by its length. Other non-generation-1 models
                    // count one per entry.
                    ulong ulLetngh = 1;
                    if (m_Hddinfo.ModelType == 45 || m_Hddinfo.ModelType == 42)
                    {
                        ulLetngh = chs.bLength;
                    }
                    lngErrTable[chs.btHd, btTypeCode] += (long)ulLetngh;
                }

                if (m_Hddinfo.FirmwareGeneration == 0x01)
                {
                    for (iCntr = 0; iCntr < m_GList.Count; iCntr++)
                    {
                        chsRecord = (CHSRecord)m_DefectList[iCntr];
                        byte byLentgh = (byte)(chsRecord.bLength & 0xff);

                        // The LBA is turned into a percentage of MaxLBA. LBA 300 of 1000 gives 30,
                        // which is zone 1 (OD), and LBA 990 gives 99, which is zone 4.
                        dblValue = (double)chsRecord.ulLBA;
                        dblValue = dblValue / (double)m_Hddinfo.MaxLBA * 100;

                        if ((chsRecord.btTrueFlg & 0x08) == 0x08 && (m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44))
                        {
                            //BE1,Eは8がCAN
                            btTypeCode = 1;
                        }
                        else if ((chsRecord.btTrueFlg & 0x40) == 0x40 && m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                        {
                            btTypeCode = 1;
                        }
                        else
                        {
                            switch (chsRecord.btTrueFlg & 0x07)
                            {
                                case 0x01:
                                    btTypeCode = 2;
                                    break;
                                case 0x02:
                                    btTypeCode = 3;
                                    break;
                                case 0x03:
                                case 0x04:
                                    btTypeCode = 6;
                                    break;
                                case 0x05:
                                    btTypeCode = 4;
                                    break;
                                case 0x06:
                                    btTypeCode = 3;
                                    break;
                                case 0x07:
                                    btTypeCode = 7;
                                    break;
                                default: //Unknown Error
                                    btTypeCode = 0;
                                    break;
                            }
                        }
                        // Hidden defects (code 6) appear in no zone column.
                        if (btTypeCode != 6)
                        {
                            if (dblValue < 2)
                            {
                                //2% Area
                                lngErrTableZone[0, btTypeCode] += byLentgh;
                            }
                            else if (dblValue < 33)
                            {
                                //OD Area
                                lngErrTableZone[1, btTypeCode] += byLentgh;
                            }
                            else if (dblValue < 66)
                            {
                                //MD Area
                                lngErrTableZone[2, btTypeCode] += byLentgh;
                            }
                            else if (dblValue < 98)
                            {
                                //ID Area
                                lngErrTableZone[3, btTypeCode] += byLentgh;
                            }
                            else if (dblValue <= 100)
                            {
                                //2% Area
                                lngErrTableZone[4, btTypeCode] += byLentgh;
                            }
                        }
                    }
                    break;
                }
                else if (btTypeCode != 255)
                {
                    dblValue = (double)chs.ulLBA;
                    dblValue = dblValue / (double)m_Hddinfo.MaxLBA * 100;

                    ulong ulLetngh = 1;
                    if (m_Hddinfo.ModelType == 45 || m_Hddinfo.ModelType == 42)
                    {
                        ulLetngh = chs.bLength;
                    }

                    // An LBA above MaxLBA gives more than 100 and is counted in no zone. With
                    // MaxLBA 0 the double division gives infinity or NaN, which fails every
                    // comparison, so the row is also left out.
                    if (dblValue < 2)
                    {
                        //2% Area
                        lngErrTableZone[0, btTypeCode] += (long)ulLetngh;
                    }
                    else if (dblValue < 33)
                    {
                        //OD Area
                        lngErrTableZone[1, btTypeCode] += (long)ulLetngh;
                    }
                    else if (dblValue < 66)
                    {
                        //MD Area
                        lngErrTableZone[2, btTypeCode] += (long)ulLetngh;
                    }
                    else if (dblValue < 98)
                    {
                        //ID Area
                        lngErrTableZone[3, btTypeCode] += (long)ulLetngh;
                    }
                    else if (dblValue <= 100)
                    {
                        //2% Area
                        lngErrTableZone[4, btTypeCode] += (long)ulLetngh;
                    }
                }
            }
            // Only the head table is added to m_alSumupRDM. The zone table stays in
            // lngErrTableZone.
            m_alSumupRDM.Add(lngErrTable);
        }
        //サマライズ
        private string GetXXFATypeStr(byte bType)
        {
            // Returns six columns in the order CAN, RRE, WHE, RHE, WRE, OTHER, with an X only
            // where btFlg matches exactly. 0x0C marks both CAN and RHE. An unlisted combined value
            // such as 0x05, and the P-list flag 0x20, print all dots.
            string strRslt;
            switch (bType)
            {
                //OTHER
                case 0xff:
                    strRslt = " .   .   .   .   .   X ";
                    break;
                //RRE
                case 0x01:
                    strRslt = " .   X   .   .   .   . ";
                    break;
                //WRE
                case 0x02:
                    strRslt = " .   .   .   .   X   . ";
                    break;
                //CAN
                case 0x08:
                    strRslt = " X   .   .   .   .   . ";
                    break;
                //RHE
                case 0x04:
                    strRslt = " .   .   .   X   .   . ";
                    break;
                //CAN + RHE
                case 0x0C:
                    strRslt = " X   .   .   X   .   . ";
                    break;
                //WHE
                case 0x10:
                    strRslt = " .   .   X   .   .   . ";
                    break;
                //P-List
                case 0x20:
                    strRslt = " .   .   .   .   .   . ";
                    break;
                default:
                    strRslt = " .   .   .   .   .   . ";
                    break;
            }
            return strRslt;
        }
        /// <summary>
        /// Reassignling Entryを何かを判定するメソッド
        /// </summary>
        /// <param name="bType"></param>
        /// <returns></returns>
        public string CheckDefectType(byte bType)
        {
            // Matches btFlg exactly. A combined or unknown value returns an empty string.
            string strRslt;
            switch (bType)
            {
                case 0x01:
                    strRslt = "G-List";
                    break;
                case 0x02:
                    strRslt = "Read Reassign";
                    break;
                case 0x04:
                    strRslt = "Wirte Reassign";
                    break;
                case 0x08:
                    strRslt = "Candidate";
                    break;
                case 0x10:
                    strRslt = "Write Hard Errors";
                    break;
                case 0x20:
                    strRslt = "P-List";
                    break;
                default:
                    strRslt = "";
                    break;
            }
            return strRslt;
        }

        /// <summary>
        /// GetDefectMapの結果をログにして戻す。
        /// </summary>
        /// <param name="iType"></param>
        /// <param name="SecurityLevel">セキュリティーレベル</param>
        /// <returns></returns>
        public string GetDefectMapLog(int iType, int SecurityLevel)
        {
            // Unlike the other overload, this one picks the layout from uiResultStatus, which
            // DecodeBinFile restores, instead of a live read status. It filters rows by the
            // SecurityLevel argument and prints the detailed listing whatever m_EnaPrintList
            // holds.
            int i;
            CHSRecord chs = new CHSRecord();
            StringBuilder sbResultMsg = new StringBuilder();
            // The tables are reset here, so the check below rebuilds them on every call.
            lngErrTable = new long[0, 0];
            lngErrTableZone = new long[0, 0];

            if (m_alSumupRDM == null || lngErrTable.Length == 0)
            {
                GetRDMSumup();
            }

            if (m_Hddinfo.FirmwareGeneration == 0x01)
            {
                // With no defect rows the status is never consulted, so the no-reassign line
                // prints even when the status is a failure.
                if (m_DefectList.Count > 0)
                {
                    sbResultMsg.Append(WriteRDMSumupLog());

                    switch (this.uiResultStatus)
                    {
                        case ((uint)DefectMapCheckStatus.DEFECT_DETECTED):
                        case ((uint)DefectMapCheckStatus.PASS):
                            {
                                #region defect log of Light_X

                                //reassign log
                                sbResultMsg.Append(" LBA            Phy C-H-S    Len Spare         Phy C-H-S     Cause\r\n");
                                sbResultMsg.Append(" ----------  --------------  --- ----------  --------------  ---------------------\r\n");

                                for (i = 0; i < m_GList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];

                                    // Below FACTORY level (10), the hidden values 3 and 4 and the
                                    // value-7 rows are skipped. At 10 or above they print with
                                    // their own cause text.
                                    if (SecurityLevel < (int)SECURITY_LEVEL.FACTORY &&
                                        (chs.btTrueFlg == 0x03 || chs.btTrueFlg == 0x04))
                                    {
                                        continue;
                                    }
                                    else if (SecurityLevel < (int)SECURITY_LEVEL.FACTORY &&
                                        (chs.btTrueFlg == 0x07))
                                    {
                                        continue;
                                    }
                                    sbResultMsg.Append(" ");
                                    sbResultMsg.Append(string.Format("{0,9:#######0}", chs.ulLBA.ToString("X9") + "h "));
                                    sbResultMsg.Append(string.Format("{0,7:######0}", chs.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "  ");

                                    // Here the length comes from the defect record itself, not
                                    // from the spare half of the RDM entry.
                                    byte byLentgh = (byte)(chs.bLength & 0xff);

                                    sbResultMsg.Append(string.Format("{0,3:###0}", byLentgh.ToString()) + " ");
                                    if ((chs.btTrueFlg & 0x08) == 0x08)
                                    {
                                        sbResultMsg.Append("----------  -------------- ");
                                    }
                                    else if ((chs.btTrueFlg & 0x40) == 0x40)
                                    {
                                        sbResultMsg.Append("----------  -------------- ");
                                    }
                                    else if ((m_GListEntry[i].Spare.ulLBA & 0xffffffffffff) != 0xffffffff)
                                    {
                                        ulong ulLBA = m_GListEntry[i].Spare.ulLBA;
                                        ulLBA = ulLBA & 0xffffffffffff;
                                        sbResultMsg.Append(string.Format("{0,9:#######0}", ulLBA.ToString("X9") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].Spare.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + " ");
                                    }
                                    else
                                    {
                                        sbResultMsg.Append("---------  -------------- ");
                                    }

                                    sbResultMsg.Append(string.Format("{0,3:###0}", chs.btTrueFlg.ToString("X2")));

                                    string strType = "";
                                    if ((chs.btTrueFlg & 0x08) == 0x08)
                                    {
                                        if (m_Hddinfo.ModelType == 43 || m_Hddinfo.ModelType == 44)
                                        {
                                            strType = "Candidate";
                                        }
                                        else
                                        {
                                            strType = "UnknownError";
                                        }
                                    }
                                    else if ((chs.btTrueFlg & 0x40) == 0x40)
                                    {
                                        if (m_Hddinfo.ModelType >= 46 && m_Hddinfo.ModelType <= 54)
                                        {
                                            strType = "Candidate";
                                        }
                                        else
                                        {
                                            strType = "UnknownError";
                                        }
                                    }
                                    else
                                    {
                                        switch (chs.btTrueFlg & 0x07)
                                        {
                                            case 1:
                                                strType = "ReadHardError";
                                                break;

                                            case 2:
                                                strType = "ReadRecoverdError";
                                                break;

                                            case 3: //Hide Defect
                                                if (SecurityLevel >= (int)SECURITY_LEVEL.FACTORY)
                                                {
                                                    strType = "* UnRcvRDErr *";
                                                }
                                                else
                                                {
                                                    strType = "UnknownError";
                                                }
                                                break;

                                            case 4: //Hide Defect
                                                if (SecurityLevel >= (int)SECURITY_LEVEL.FACTORY)
                                                {
                                                    strType = "* UnRcvWRErr *";
                                                }
                                                else
                                                {
                                                    strType = "UnknownError";
                                                }
                                                break;

                                            case 5: //WHE
                                                strType = "WriteHardError";
                                                break;

                                            case 6: //ReassCMD
                                                strType = "ReassignCommand";
                                                break;

                                            case 7: //BadSpase Error
                                                strType = "BadSpaceSector";
                                                break;

                                            default: //Unknown Error
                                                strType = "UnknownError";
                                                break;
                                        }
                                    }

                                    sbResultMsg.Append(": " + strType);
                                    sbResultMsg.Append("\r\n");
                                }
                                #endregion REASSIGN END
                                break;
                            }
                        case ((uint)DefectMapCheckStatus.COMMAND_FAIL):
                        case ((uint)DefectMapCheckStatus.OTHER_FAIL):
                            sbResultMsg.Append("      Check DefectMap Command Failure.\r\n");
                            sbResultMsg.Append(GetCommandHistoryLast5());
                            break;

                        case ((uint)DefectMapCheckStatus.COMMAND_BUSY):
                            sbResultMsg.Append("      Command Busy Time Out.\r\n");
                            sbResultMsg.Append(GetCommandHistoryLast5());
                            break;

                        case ((uint)DefectMapCheckStatus.NOT_START):
                            sbResultMsg.Append("      Can not issue command. Drive status is busy\r\n");
                            break;

                        case ((uint)DefectMapCheckStatus.DH_REG_FAIL):
                            sbResultMsg.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    sbResultMsg.Append("   No reassign Error log...\r\n");
                }
            }
            else
            {
                switch (this.uiResultStatus)
                {
                    case ((uint)DefectMapCheckStatus.DEFECT_DETECTED):
                    case ((uint)DefectMapCheckStatus.PASS):
                        ulong ulCountRHE = 0;
                        ulong ulCountRRE = 0;
                        ulong ulCountWHE = 0;
                        ulong ulCountWRE = 0;
                        ulong ulCountHide = 0;
                        ulong ulCountCAN = 0;
                        SumupRDMType(ref ulCountRHE, ref ulCountWHE, ref ulCountRRE, ref ulCountWRE, ref ulCountHide, ref ulCountCAN);
                        if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                        {
                            if (iType == (int)PositionType.GList)
                            {
                                sbResultMsg.Append("      [G-List]\r\n");
                                // These counts come from the decoded log header, not from the list
                                // sizes.
                                sbResultMsg.Append("      Number of G-List : " + m_ulNumGList);
                                sbResultMsg.Append("\r\n");
                            }
                            else if (iType == (int)PositionType.PList)
                            {
                                sbResultMsg.Append("      [P-List]\r\n");
                                sbResultMsg.Append("      Number of P-List : " + m_ulNumPList);
                                sbResultMsg.Append("\r\n");
                            }
                            else
                            {
                                sbResultMsg.Append("      [G-List]\r\n");
                                sbResultMsg.Append("      Number of DefectMap : " + m_DefectList.Count);
                                sbResultMsg.Append("\r\n");
                            }
                        }
                        else if (m_Hddinfo.Category == (byte)Category.NotebookHDD || m_Hddinfo.Category == (byte)Category.MobileHDD)
                        {
                            // Models 42/45 show the counters only at FACTORY level. Other notebook
                            // and mobile models always show them.
                            if (m_Hddinfo.ModelType == 42 || m_Hddinfo.ModelType == 45)
                            {
                                if (SecurityLevel >= (int)SECURITY_LEVEL.FACTORY)
                                {
                                    sbResultMsg.Append("      #RDM entry (used/max): " + string.Format("{0,5}", pCurReassignList.ToString("")) + "/" + string.Format("{0,5}", MaxReassignCnt.ToString("")));
                                    sbResultMsg.Append("           Spare (used/max): " + NumOfSpareUsed.ToString("") + "/" + MaxSpareCnt.ToString(""));
                                    sbResultMsg.Append("\r\n");
                                    sbResultMsg.Append("             # of sectores : " + string.Format("{0,5}", LastReassignEntry.ToString("")) + "      ");
                                    sbResultMsg.Append("           Last rlist      : " + string.Format("{0,5}", pLastReassignList.ToString("")));
                                    sbResultMsg.Append("\r\n");
                                }
                            }
                            else
                            {
                                sbResultMsg.Append("      #RDM entry (used/max): " + string.Format("{0,5}", pCurReassignList.ToString("")) + "/" + string.Format("{0,5}", MaxReassignCnt.ToString("")));
                                sbResultMsg.Append("           Spare (used/max): " + NumOfSpareUsed.ToString("") + "/" + MaxSpareCnt.ToString(""));
                                sbResultMsg.Append("\r\n");
                                sbResultMsg.Append("             # of sectores : " + string.Format("{0,5}", LastReassignEntry.ToString("")) + "      ");
                                sbResultMsg.Append("           Last rlist      : " + string.Format("{0,5}", pLastReassignList.ToString("")));
                                sbResultMsg.Append("\r\n");
                            }
                        }
                        else if (m_Hddinfo.Category == (byte)Category.ServerHDD)
                        {
                            sbResultMsg.Append("          #RDM entry (max) : " + MaxReassignCnt.ToString(""));
                            sbResultMsg.Append("           Spare (used/max): " + NumOfSpareUsed.ToString("") + "/" + MaxSpareCnt.ToString("") + "\r\n");
                            sbResultMsg.Append("           reassign count  : " + ReassignCnt.ToString("") + "\r\n");
                            sbResultMsg.Append("           write candidate : " + WriteCandidate.ToString("") + "\r\n");
                            sbResultMsg.Append("           read  candidate : " + ReadCandidate.ToString("") + "\r\n");
                            sbResultMsg.Append("           misread  count  : " + MisReadCnt.ToString("") + "\r\n");
                            sbResultMsg.Append("           unlock   count  : " + UnlockCnt.ToString("") + "\r\n");
                            sbResultMsg.Append("           Last r entry    : " + LastReassignEntry.ToString(""));
                            sbResultMsg.Append("           Last rlist      : " + pLastReassignList.ToString("") + "\r\n");
                        }

                        sbResultMsg.Append("\r\n");

                        if (m_DefectList.Count > 0)
                        {
                            sbResultMsg.Append(WriteRDMSumupLog());
                        }
                        if (m_DefectList.Count > 0)
                        {
                            sbResultMsg.Append("\r\n");

                            //Formosa101
                            if (m_Hddinfo.ProductType == (int)ProductType.Durango)
                            {
                                sbResultMsg.Append("        LBA         Phy C-H-SKN(PSN)  Spare Phy C-H-SKN(PSN)  CAN RRE WHE RHE WRE OTHER\r\n");
                                for (i = 0; i < m_DefectList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];
                                    sbResultMsg.Append("     ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8")) + "h ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "(");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiPSN) + ")  ");

                                    if (i < m_GListEntry.Count && m_GListEntry[i].Spare.ulLBA != 0xffffffff)
                                    {
                                        sbResultMsg.Append("       7 ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + "(");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiPSN) + ") ");
                                    }
                                    else
                                    {
                                        sbResultMsg.Append("-------- -- ----(----) ");
                                    }
                                    if (chs.btFlg == 0x20 || chs.btFlg == 0xff)
                                    {
                                        sbResultMsg.Append(string.Format("{0,8:0}", "- - - -"));
                                    }
                                    else
                                    {
                                        sbResultMsg.Append(GetXXFATypeStr(chs.btFlg));
                                    }
                                    sbResultMsg.Append("\r\n");
                                }
                            }
                            else if (m_Hddinfo.ModelType == 45 || m_Hddinfo.ModelType == 42)
                            {
                                sbResultMsg.Append("    LBA        Phy C-H-S    Spare         Phy C-H-S   CNT CAN RRE WHE RHE WRE OTHER BADSPR\r\n");
                                sbResultMsg.Append(" -----------------------------------------------------------------------------------------\r\n");
                                for (i = 0; i < m_DefectList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];

                                    // At FACTORY level, hidden 0xff rows print here too, and the
                                    // bad-spare rows follow below.
                                    if (SecurityLevel >= (int)SECURITY_LEVEL.FACTORY || chs.btFlg != 0xff)
                                    {
                                        sbResultMsg.Append(" ");
                                        sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", chs.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "  ");
                                        if (m_GListEntry[i].Spare.ulLBA != 0xffffffff && m_GListEntry[i].Defect.btFlg != 0x0C)
                                        {
                                            sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].Spare.ulLBA.ToString("X8") + "h "));
                                            sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].Spare.ulCyl) + " ");
                                            sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                            sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + " ");
                                        }
                                        else
                                        {
                                            sbResultMsg.Append("--------- ------- -- ---- ");
                                        }

                                        sbResultMsg.Append(string.Format("{0,3:#0}", chs.bLength) + " ");

                                        sbResultMsg.Append(GetXXFATypeStr(chs.btFlg) + "     . ");

                                        sbResultMsg.Append("\r\n");
                                    }
                                }
                                if (SecurityLevel >= (int)SECURITY_LEVEL.FACTORY)
                                {
                                    for (i = m_DefectList.Count; i < m_GListEntry.Count; i++)
                                    {
                                        sbResultMsg.Append(" --------- ------- -- ----  ");
                                        sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].BadSpare.ulLBA.ToString("X8") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].BadSpare.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].BadSpare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].BadSpare.uiSct) + " ");
                                        sbResultMsg.Append(string.Format("{0,3:#0}", chs.bLength) + " ");
                                        sbResultMsg.Append(" .   .   .   .   .   .      X ");
                                        sbResultMsg.Append("\r\n");
                                    }
                                }
                            }
                            else
                            {
                                sbResultMsg.Append("    LBA        Phy C-H-S    Spare         Phy C-H-S    CAN RRE WHE RHE WRE OTHER BADSPR\r\n");

                                for (i = 0; i < m_DefectList.Count; i++)
                                {
                                    chs = (CHSRecord)m_DefectList[i];

                                    sbResultMsg.Append(" ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", chs.ulLBA.ToString("X8") + "h "));
                                    sbResultMsg.Append(string.Format("{0,7:######0}", chs.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", chs.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", chs.uiSct) + "  ");
                                    if (m_GListEntry[i].Spare.ulLBA != 0xffffffff && m_GListEntry[i].Defect.btFlg != 0x0C)
                                    {
                                        sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].Spare.ulLBA.ToString("X8") + "h "));
                                        sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].Spare.ulCyl) + " ");
                                        sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].Spare.btHd) + " ");
                                        sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].Spare.uiSct) + "  ");
                                    }
                                    else
                                    {
                                        sbResultMsg.Append("--------- ------- -- ----  ");
                                    }
                                    sbResultMsg.Append(GetXXFATypeStr(chs.btFlg) + "     . ");
                                    sbResultMsg.Append("\r\n");
                                }
                                // Models other than 42/45 print the bad-spare rows at every
                                // security level.
                                for (i = m_DefectList.Count; i < m_GListEntry.Count; i++)
                                {
                                    sbResultMsg.Append(" --------- ------- -- ----  ");
                                    sbResultMsg.Append(string.Format("{0,8:#######0}", m_GListEntry[i].BadSpare.ulLBA.ToString("X8") + "h "));
                                    sbResultMsg.Append(string.Format("{0,7:######0}", m_GListEntry[i].BadSpare.ulCyl) + " ");
                                    sbResultMsg.Append(string.Format("{0,2:#0}", m_GListEntry[i].BadSpare.btHd) + " ");
                                    sbResultMsg.Append(string.Format("{0,4:###0}", m_GListEntry[i].BadSpare.uiSct) + "  ");
                                    sbResultMsg.Append(" .   .   .   .   .   .      X ");
                                    sbResultMsg.Append("\r\n");
                                }
                            }
                        }
                        break;

                    case ((uint)DefectMapCheckStatus.COMMAND_FAIL):
                    case ((uint)DefectMapCheckStatus.OTHER_FAIL):
                        sbResultMsg.Append("      Check DefectMap Command Failure.\r\n");
                        sbResultMsg.Append(GetCommandHistoryLast5());
                        break;

                    case ((uint)DefectMapCheckStatus.COMMAND_BUSY):
                        sbResultMsg.Append("      Command Busy Time Out.\r\n");
                        sbResultMsg.Append(GetCommandHistoryLast5());
                        break;

                    case ((uint)DefectMapCheckStatus.NOT_START):
                        sbResultMsg.Append("      Can not issue command. Drive status is busy\r\n");
                        break;

                    case ((uint)DefectMapCheckStatus.DH_REG_FAIL):
                        sbResultMsg.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");
                        break;

                    default:
                        break;
                }
            }
            return sbResultMsg.ToString();
        }
        #endregion
        #region Other Method of DefectMap


        /// <summary>
        /// PRINT_DEFECT_LIMITの定数の値を取得する。
        /// </summary>
        /// <returns></returns>
        public int GetPrintDefectMapLimit()
        {
            return PRINT_DEFECT_LIMIT;
        }

        /*********************************/
        //The following is expansion of TestSequenceAddInSample C# V1.8
        /********************************/
        /// <summary>
        /// デコード処理
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="uiSizeAll"></param>
        public override UInt32 DecodeBinFile(FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
        {
            // Restores the step state from one saved record at the stream's current position.
            // uiRev decides which blocks are present, and each block must be read in the order the
            // writer used, since nothing else marks where a block ends. Decoded defects are
            // appended to the existing lists.
            UInt32 uiStsRslt = (uint)ATATests.BinLogStatusCode.OK;
            ulong ulCnt;

            BinaryLogFile binLog = new BinaryLogFile();
            // If fewer than uiSizeAll bytes remain, nothing is read and NG is returned.
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                m_Status = binLog.ReadByte(fs);
                m_StepResult.TestStopFlag = binLog.ReadByte(fs);
                m_StepResult.TestStartTime = binLog.ReadDateTime(fs);
                m_StepResult.TestEndTime = binLog.ReadDateTime(fs);
                // Revision 1 adds the result, main code and option flag. The status and the step
                // name follow at revisions 6 and 11.
                if (uiRev >= 1)
                {
                    m_iRsltCode = binLog.ReadByte(fs);
                    m_StepResult.ErrCodeL10_main = binLog.ReadUInt16(fs);
                    m_StepResult.OptionRunFlag = binLog.ReadByte(fs);
                    if (uiRev >= 6)
                    {
                        this.uiResultStatus = binLog.ReadUInt32(fs);
                    }
                    if (uiRev >= 11)
                    {
                        this.m_StepNameDisplay = binLog.ReadCharsToStr(30, fs);
                    }
                }

                //Check Defect Map テスト結果エリア
                m_ulNumPList = binLog.ReadUInt32(fs);
                // The P count is read before the G count, the same order in which SaveBinaryLog
                // writes them.
                m_ulNumGList = binLog.ReadUInt32(fs);
                // The P and G counts are summed to give the number of defect records that follow.
                // Every record is put into both m_DefectList and m_GList, so after decoding the
                // two lists hold the same entries.
                ulong ulTotalList = m_ulNumPList + m_ulNumGList;
                // These reads skip the placeholder byte and the two groups of six UInt32 plus one
                // UInt32 that the writer fills with zeros. They keep the stream position aligned.
                binLog.ReadByte(fs);
                for (ulCnt = 0; ulCnt <= 5; ulCnt++)
                {
                    binLog.ReadUInt32(fs);
                }
                for (ulCnt = 0; ulCnt <= 5; ulCnt++)
                {
                    binLog.ReadUInt32(fs);
                }
                // This read consumes the estimated data length that SaveBinaryLog writes after the
                // placeholders. Its value is not used.
                binLog.ReadUInt32(fs);

                for (ulCnt = 0; ulCnt < ulTotalList; ulCnt++)
                {
                    CHSRecord chs = new CHSRecord();

                    // From revision 17 each record is 28 bytes: flag, LBA, cylinder, head, sector,
                    // PSN, length and true flag. PSN starts at revision 7, and length and true
                    // flag at 17, so older records are shorter and leave those fields as new
                    // CHSRecord() sets them.
                    chs.btFlg = binLog.ReadByte(fs);
                    chs.ulLBA = binLog.ReadUInt64(fs);
                    chs.ulCyl = binLog.ReadUInt64(fs);
                    chs.btHd = binLog.ReadByte(fs);
                    chs.uiSct = binLog.ReadUInt32(fs);
                    if (uiRev >= 7)
                    {
                        chs.uiPSN = binLog.ReadUInt32(fs);
                    }
                    if (uiRev >= 17)
                    {
                        chs.bLength = binLog.ReadByte(fs);
                        chs.btTrueFlg = binLog.ReadByte(fs);
                    }
                    m_DefectList.Add(chs);
                    m_GList.Add(chs);
                }

                //Check Defect Mapが正常に終了した場合はリザーブドエリアの情報を取る
                if (uiRev >= 4)
                {
                    // Revision 4 logs stored the spare count in 16 bits; later revisions use 32
                    // bits.
                    if (uiRev == 4)
                    {
                        this.NumOfSpareUsed = binLog.ReadUInt16(fs);
                    }
                    else
                    {
                        this.NumOfSpareUsed = binLog.ReadUInt32(fs);
                    }
                    this.ReassignCnt = binLog.ReadUInt16(fs);
                    this.WriteCandidate = binLog.ReadUInt16(fs);
                    this.ReadCandidate = binLog.ReadUInt16(fs);
                    this.MisReadCnt = binLog.ReadUInt16(fs);
                    this.UnlockCnt = binLog.ReadUInt16(fs);
                    this.LastReassignEntry = binLog.ReadUInt16(fs);
                    this.pLastReassignList = binLog.ReadUInt16(fs);
                }
                if (uiRev >= 5)
                {
                    // Revision 5 adds the maximum reassign count, the current list pointer and the
                    // maximum spare count.
                    this.MaxReassignCnt = binLog.ReadUInt16(fs);
                    this.pCurReassignList = binLog.ReadUInt16(fs);
                    this.MaxSpareCnt = binLog.ReadUInt32(fs);
                }

                //RHE検出時の位置読み込みを参照する。
                if (uiRev == 2)
                {
                    // Revision 2 stored exactly one data buffer and one ECC buffer, each with its
                    // own byte-length prefix. No pass flags were stored, so m_alRdLongRslt stays
                    // empty for these records.
                    int iBufferCnt = (int)binLog.ReadUInt32(fs);
                    byte[] bufferRdLong = binLog.ReadBytes(iBufferCnt, fs);
                    iBufferCnt = (int)binLog.ReadUInt32(fs);
                    byte[] bufferECCRdLong = binLog.ReadBytes(iBufferCnt, fs);

                    m_alBufferRdLong.Add(bufferRdLong);
                    m_alECCRdLong.Add(bufferECCRdLong);
                }
                else if (uiRev >= 3)
                {
                    // From revision 3 on, the buffers are 512-byte blocks that follow a count.
                    int iBufferCnt = (int)binLog.ReadUInt32(fs);
                    for (int iCnt = 0; iCnt < iBufferCnt; iCnt++)
                    {
                        m_alBufferRdLong.Add(binLog.ReadBytes(512, fs));
                    }
                    int iECCCnt = (int)binLog.ReadUInt32(fs);
                    for (int iCnt = 0; iCnt < iECCCnt; iCnt++)
                    {
                        m_alECCRdLong.Add(binLog.ReadBytes(512, fs));
                    }
                    if (uiRev >= 9)
                    {
                        int iRsltCnt = (int)binLog.ReadUInt32(fs);
                        for (int iCnt = 0; iCnt < iRsltCnt; iCnt++)
                        {
                            m_alRdLongRslt.Add(binLog.ReadBool(fs));
                        }
                    }
                    else
                    {
                        // Before revision 9, each stored data buffer is taken as a successful
                        // read, so one true is added per buffer.
                        for (int iCnt = 0; iCnt < iBufferCnt; iCnt++)
                        {
                            m_alRdLongRslt.Add(true);
                        }
                    }
                }
                if (uiRev >= 6)
                {
                    // The error log list is replaced, not appended to, unlike the defect lists.
                    this.m_ReaErrLog = new ArrayList();
                    RsvRDMErrorLogStruct lliErrLogStruct;
                    int iRsvErrCnt = (int)binLog.ReadUInt32(fs);
                    for (int iRep = 0; iRep < iRsvErrCnt; iRep++)
                    {

                        lliErrLogStruct = new RsvRDMErrorLogStruct();

                        lliErrLogStruct.ulErrLba = binLog.ReadUInt64(fs);
                        lliErrLogStruct.usScode = binLog.ReadUInt16(fs);
                        // The error message field grew from 20 to 30 characters at revision 13.
                        if (uiRev >= 13)
                        {
                            lliErrLogStruct.ScodeMsg = binLog.ReadCharsToStr(30, fs);
                        }
                        else
                        {
                            lliErrLogStruct.ScodeMsg = binLog.ReadCharsToStr(20, fs);
                        }
                        lliErrLogStruct.usStatus = binLog.ReadUInt16(fs);
                        lliErrLogStruct.bRetry = binLog.ReadByte(fs);
                        lliErrLogStruct.bRro = binLog.ReadByte(fs);
                        lliErrLogStruct.usTempSec = binLog.ReadUInt16(fs);
                        lliErrLogStruct.ulTempHour = binLog.ReadUInt64(fs);
                        lliErrLogStruct.fst_spare = binLog.ReadUInt16(fs);
                        lliErrLogStruct.lst_spare = binLog.ReadUInt16(fs);
                        lliErrLogStruct.temp_data = binLog.ReadUInt16(fs);
                        lliErrLogStruct.headamp = binLog.ReadUInt16(fs);
                        lliErrLogStruct.pwm_dac = binLog.ReadUInt16(fs);
                        lliErrLogStruct.rotational_acuracy = binLog.ReadUInt16(fs);
                        lliErrLogStruct.poh = binLog.ReadUInt16(fs);
                        this.m_ReaErrLog.Add(lliErrLogStruct);
                    }
                }

                //RDMの内容
                if (uiRev >= 10)
                {
                    // Each saved RDM entry is 46 bytes: a spare with LBA, cylinder, head, sector
                    // and PSN, then a bad spare with LBA, cylinder, head and sector.
                    uint uiCnt = binLog.ReadUInt32(fs);
                    for (int iCnt = 0; iCnt < (long)uiCnt; iCnt++)
                    {
                        RDM_Entry rdmSet = new RDM_Entry();
                        rdmSet.Reset();
                        // Saved entries beyond the defect count are bad-spare-only rows and get no
                        // Defect half.
                        if (iCnt < m_DefectList.Count)
                        {
                            rdmSet.Defect = (CHSRecord)m_DefectList[iCnt];
                        }
                        rdmSet.Spare.ulLBA = binLog.ReadUInt64(fs);
                        rdmSet.Spare.ulCyl = binLog.ReadUInt64(fs);
                        rdmSet.Spare.btHd = binLog.ReadByte(fs);
                        rdmSet.Spare.uiSct = binLog.ReadUInt32(fs);
                        rdmSet.Spare.uiPSN = binLog.ReadUInt32(fs);
                        rdmSet.BadSpare.ulLBA = binLog.ReadUInt64(fs);
                        rdmSet.BadSpare.ulCyl = binLog.ReadUInt64(fs);
                        rdmSet.BadSpare.btHd = binLog.ReadByte(fs);
                        rdmSet.BadSpare.uiSct = binLog.ReadUInt32(fs);
                        this.m_GListEntry.Add(rdmSet);
                    }
                }
                else
                {
                    // Before revision 10, one entry is made per defect, with only the Defect half
                    // set.
                    for (int iCnt = 0; iCnt < m_DefectList.Count; iCnt++)
                    {
                        RDM_Entry rdmSet = new RDM_Entry();
                        rdmSet.Reset();
                        rdmSet.Defect = (CHSRecord)m_DefectList[iCnt];
                        this.m_GListEntry.Add(rdmSet);
                    }
                }
                if (uiRev >= 12)
                {
                    this.usRdRsvAreaStatus = binLog.ReadUInt16(fs);
                }
                if (uiRev >= 14)
                {
                    this.iGETERPStatus = (int)binLog.ReadUInt32(fs);
                    this.iSETERPStatus = (int)binLog.ReadUInt32(fs);
                }
                if (uiRev >= 15)
                {
                    this.bScriptType = binLog.ReadByte(fs);
                }
                // The command templates (revision 8) come after the script byte in the stream,
                // because the writer puts them there, even though their revision number is lower.
                if (uiRev >= 8)
                {
                    //Template Structure
                    byte[,] bTempStruct;
                    int iTempCnt = (int)binLog.ReadUInt32(fs);
                    for (ulCnt = 0; ulCnt < (ulong)iTempCnt; ulCnt++)
                    {
                        // Each template is a two-dimensional byte array added to m_alCommandLIst.
                        bTempStruct = binLog.ReadByteOfTwoDimensions(fs);
                        this.m_alCommandLIst.Add(bTempStruct);
                    }
                }
                if (uiRev >= 18)
                {
                    // The length prefix sets the array size, and the bytes are then read one at a
                    // time.
                    this.bRDMRawBuffer = new byte[binLog.ReadUInt32(fs)];
                    for (int iCnt = 0; iCnt < this.bRDMRawBuffer.Length; iCnt++)
                    {
                        this.bRDMRawBuffer[iCnt] = binLog.ReadByte(fs);
                    }
                }
            }
            else
            {
                uiStsRslt = (uint)ATATests.BinLogStatusCode.NG;
            }
            return uiStsRslt;
        }
        /// <summary>
        /// Writes this step's binary log record. The field order must match the newest layout that
        /// DecodeBinFile reads, because the reader gates each block only by revision number. The
        /// header is first written with a placeholder length and then patched through
        /// SaveLogHeaderUpDate once the real size is known.
        /// </summary>
        public override void SaveBinaryLog()
        {
            int iCnt;
            // TEST_RESULT_LENGTH feeds only the estimated data length. DATA_LENGTH is passed
            // unchanged to both header calls.
            const uint TEST_RESULT_LENGTH = 26;
            const uint DATA_LENGTH = 18;
            uint uiDataLength = 0;

            // m_ptAtaIO must be set before this call. Of the constructors here, only the
            // three-argument one assigns it.
            byte byPortNum = m_ptAtaIO.bPortNum;

            BinaryLogFile binLog = new BinaryLogFile();
            FileStream fs = (FileStream)binLog.Open(m_Hddinfo, byPortNum, true);

            // lLogPos marks where this record starts. The header size and the final length are
            // both measured from it.
            long lLogPos = fs.Position;
            long lDataLength = 0;
            long lHeaderSize = 16;

            // The header goes out first with a length of 0. SaveLogHeaderUpDate rewrites it at the
            // end.
            binLog.SaveLogHeader((uint)0x00, (uint)ATATests.BinFileTestCode.CheckDefectMapTest, DATA_LENGTH, (uint)0x00, fs);

            binLog.WriteByte(m_Status, fs);                      //  ステータス１
            binLog.WriteByte(m_StepResult.TestStopFlag, fs);   //  全テスト停止判定*1
            binLog.WriteDateTime(m_StepResult.TestStartTime, fs);  //  テスト開始時間
            binLog.WriteDateTime(m_StepResult.TestEndTime, fs);    //  テスト終了時間
            binLog.WriteByte((byte)this.rslt, fs);           //  判定結果
            binLog.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);      //  エラーコード
            binLog.WriteByte((byte)m_StepResult.OptionRunFlag, fs);     //  補助コード
            binLog.WriteUInt32(this.uiResultStatus, fs);
            binLog.WriteStrToChars(m_StepNameDisplay, 30, fs);
            // DecodeBinFile reads the P count first and then the G count, and expects their sum to
            // equal the number of defect records written below. m_DefectList must therefore hold
            // exactly m_PList.Count + m_GList.Count records.
            binLog.WriteUInt32((uint)m_PList.Count, fs);        //  totalP
            binLog.WriteUInt32((uint)m_GList.Count, fs);        //  totalG
            // These zero placeholders match the byte and the twelve UInt32 values that
            // DecodeBinFile skips.
            binLog.WriteByte(0, fs);
            for (iCnt = 0; iCnt <= 5; iCnt++)
            {
                binLog.WriteUInt32(0, fs);
            }
            for (iCnt = 0; iCnt <= 5; iCnt++)
            {
                binLog.WriteUInt32(0, fs);
            }

            // The header size is measured from the stream after the fixed fields are written, so
            // it covers the 30-character step name and the twelve zero placeholders without
            // counting them by hand.
            lHeaderSize = fs.Position - lLogPos;

            // This declared data length is estimated from the list counts. The length actually
            // passed to the final header update is the measured stream distance, taken after
            // everything is written.
            uiDataLength = (uint)(0x04 + m_DefectList.Count * TEST_RESULT_LENGTH);
            uiDataLength += (uint)(0x04 + (m_alBufferRdLong.Count * 512));
            uiDataLength += (uint)(0x04 + (m_alECCRdLong.Count * 512));

            // Example: 2 defects, one data buffer, one ECC buffer, no error log entries and 3
            // command templates give 4+52 + 4+512 + 4+512 + 26 + 0 + 4+72 = 1190.
            uiDataLength += 0x1a;
            uiDataLength += (uint)(m_ReaErrLog.Count * 58);
            uiDataLength += (uint)(0x04 + (m_alCommandLIst.Count * 24));

            binLog.WriteUInt32(uiDataLength, fs);

            // Every defect is written, P-list entries included, but the P and G totals go into the
            // header as separate counts. The reader rebuilds the list from their sum.
            for (iCnt = 0; iCnt < m_DefectList.Count; iCnt++)
            {
                CHSRecord chs = (CHSRecord)m_DefectList[iCnt];

                // Each record is written in the full 28-byte form that revision 17 readers expect.
                binLog.WriteByte(chs.btFlg, fs);
                binLog.WriteUInt64(chs.ulLBA, fs);
                binLog.WriteUInt64(chs.ulCyl, fs);
                binLog.WriteByte(chs.btHd, fs);
                binLog.WriteUInt32(chs.uiSct, fs);
                binLog.WriteUInt32(chs.uiPSN, fs);
                binLog.WriteByte(chs.bLength, fs);
                binLog.WriteByte(chs.btTrueFlg, fs);
            }

            // NumOfSpareUsed is always written as 32 bits. Only logs at revision 4 hold it as 16
            // bits, which the reader handles.
            binLog.WriteUInt32(this.NumOfSpareUsed, fs);
            binLog.WriteUInt16(this.ReassignCnt, fs);
            binLog.WriteUInt16(this.WriteCandidate, fs);
            binLog.WriteUInt16(this.ReadCandidate, fs);
            binLog.WriteUInt16(this.MisReadCnt, fs);
            binLog.WriteUInt16(this.UnlockCnt, fs);
            binLog.WriteUInt16(this.LastReassignEntry, fs);
            binLog.WriteUInt16(this.pLastReassignList, fs);
            binLog.WriteUInt16(this.MaxReassignCnt, fs);
            binLog.WriteUInt16(this.pCurReassignList, fs);
            binLog.WriteUInt32(this.MaxSpareCnt, fs);

            // The three read-long lists are written as independent counted blocks. The reader
            // relies on the buffer and ECC lists being index-aligned with the pass/fail list.
            binLog.WriteUInt32((uint)m_alBufferRdLong.Count, fs);
            for (int iCntr = 0; iCntr < m_alBufferRdLong.Count; iCntr++)
            {
                binLog.WriteBuffer((byte[])m_alBufferRdLong[iCntr], fs);
            }
            binLog.WriteUInt32((uint)m_alECCRdLong.Count, fs);
            for (int iCntr = 0; iCntr < m_alECCRdLong.Count; iCntr++)
            {
                binLog.WriteBuffer((byte[])m_alECCRdLong[iCntr], fs);
            }
            binLog.WriteUInt32((uint)m_alRdLongRslt.Count, fs);
            for (int iCntr = 0; iCntr < m_alRdLongRslt.Count; iCntr++)
            {
                binLog.WriteBool((bool)m_alRdLongRslt[iCntr], fs);
            }

            // The error log count prefix lets the reader loop over exactly that many entries.
            binLog.WriteUInt32((uint)m_ReaErrLog.Count, fs);
            RsvRDMErrorLogStruct lliErrLogStruct;
            for (int iCntr = 0; iCntr < m_ReaErrLog.Count; iCntr++)
            {
                lliErrLogStruct = (RsvRDMErrorLogStruct)m_ReaErrLog[iCntr];
                binLog.WriteUInt64(lliErrLogStruct.ulErrLba, fs);
                binLog.WriteUInt16(lliErrLogStruct.usScode, fs);
                // The message is always written at 30 characters. Logs below revision 13 used 20,
                // and DecodeBinFile handles that case.
                binLog.WriteStrToChars(lliErrLogStruct.ScodeMsg, 30, fs);
                binLog.WriteUInt16(lliErrLogStruct.usStatus, fs);
                binLog.WriteByte(lliErrLogStruct.bRetry, fs);
                binLog.WriteByte(lliErrLogStruct.bRro, fs);
                binLog.WriteUInt16(lliErrLogStruct.usTempSec, fs);
                binLog.WriteUInt64(lliErrLogStruct.ulTempHour, fs);
                binLog.WriteUInt16(lliErrLogStruct.fst_spare, fs);
                binLog.WriteUInt16(lliErrLogStruct.lst_spare, fs);
                binLog.WriteUInt16(lliErrLogStruct.temp_data, fs);
                binLog.WriteUInt16(lliErrLogStruct.headamp, fs);
                binLog.WriteUInt16(lliErrLogStruct.pwm_dac, fs);
                binLog.WriteUInt16(lliErrLogStruct.rotational_acuracy, fs);
                binLog.WriteUInt16(lliErrLogStruct.poh, fs);
            }

            //RDMサマリの内容
            binLog.WriteUInt32((uint)this.m_GListEntry.Count, fs);
            // Every RDM entry is written, including bad-spare-only entries past the defect count.
            // The Defect half is not stored, because DecodeBinFile takes it from the defect
            // records by index.
            for (int iCntr = 0; iCntr < this.m_GListEntry.Count; iCntr++)
            {
                CHSRecord chs = this.m_GListEntry[iCntr].Spare;
                binLog.WriteUInt64(chs.ulLBA, fs);
                binLog.WriteUInt64(chs.ulCyl, fs);
                binLog.WriteByte(chs.btHd, fs);
                binLog.WriteUInt32(chs.uiSct, fs);
                binLog.WriteUInt32(chs.uiPSN, fs);

                chs = this.m_GListEntry[iCntr].BadSpare;
                binLog.WriteUInt64(chs.ulLBA, fs);
                binLog.WriteUInt64(chs.ulCyl, fs);
                binLog.WriteByte(chs.btHd, fs);
                binLog.WriteUInt32(chs.uiSct, fs);
            }

            //ResSarea情報
            binLog.WriteUInt16(this.usRdRsvAreaStatus, fs);
            binLog.WriteUInt32((uint)this.iGETERPStatus, fs);
            binLog.WriteUInt32((uint)this.iSETERPStatus, fs);
            binLog.WriteByte(this.bScriptType, fs);

            //Template Structure
            binLog.WriteUInt32((uint)this.m_alCommandLIst.Count, fs);
            for (iCnt = 0; iCnt < this.m_alCommandLIst.Count; iCnt++)
            {
                byte[,] bTempStruct = (byte[,])this.m_alCommandLIst[iCnt];
                binLog.WriteByteOfTwoDimensions(bTempStruct, fs);
            }

            // A null raw buffer is replaced with an empty one, so the length prefix is written as
            // 0 and the record stays readable.
            if (this.bRDMRawBuffer == null)
            {
                this.bRDMRawBuffer = new byte[0];
            }
            binLog.WriteUInt32((uint)this.bRDMRawBuffer.Length, fs);
            binLog.WriteBuffer(this.bRDMRawBuffer, fs);

            // The real record length is the distance the stream moved, header included. This
            // length and the measured header size replace the placeholders in the header.
            lDataLength = fs.Position - lLogPos;
            binLog.SaveLogHeaderUpDate((uint)lDataLength, (uint)ATATests.BinFileTestCode.CheckDefectMapTest, DATA_LENGTH, (uint)lHeaderSize, fs);
            // The stream is closed here, so each call opens the log again through binLog.Open.
            fs.Close();
        }
        /// <summary>
        /// CSVログ作成設定処理
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            //データ格納
            logCSV.AddStepResult(this.m_DefectList, (byte)LogCSVFile.STEP.ID.DEFECT_LIST);//CheckDefectMap
            // m_alSumupRDM is null until GetRDMSumup has run, and after that it holds only the
            // head table.
            logCSV.AddStepResult(this.m_alSumupRDM, (byte)LogCSVFile.STEP.ID.SUMUP_RDM);//CheckDefectMap
        }
        #endregion

        #region Definitions
        /// <summary>CheckDeviceHead gives 0B0h for an unusable device/head register; DeviceInit
        /// gives 2 for a drive that stayed busy.</summary>
        protected enum CheckHeadStatus
        {
            BUSY = 2,
            NG = 0xB0,
        }

        protected enum TestResult
        {
            /// <summary>
            /// Stored in rslt and m_iRsltCode. The binary log keeps it as one byte.
            /// </summary>
            OK = 1,
            Non_Applicable = 2,
            NG = 3,
        }

        /// <summary>Defect list selection (PT_GLIST / PT_PLIST).</summary>
        protected enum PositionType : byte
        {
            GList = PT_GLIST,
            PList = PT_PLIST,
        }

        protected enum SECURITY_LEVEL
        {
            /// <summary>
            /// A security level at or above FACTORY lets GetDefectMapLog(int, int) show hidden
            /// defects, bad-spare rows and the 42/45 counters.
            /// </summary>
            FACTORY = 10,
        }
        #endregion
    }
}
