/*
 * Runs a head amplitude test step on a drive. It judges each head's current amplitude as a
 * percentage of its MFG or initial value, then records the outcome as a step result, a text log
 * and a binary log. RunThread calls ExcuteHeadAmpTest, which checks the device register,
 * initializes the drive and calls GetHeadAmp. GetHeadAmp hands off to the measurement class for
 * the product type and fills the per-head arrays and percentages. ExcuteHeadAmpTest then judges
 * those values against the limits from SetParameters and picks an L1 main code. GetHeadAmpLog and
 * SaveBinaryLog read the same shared fields, and DecodeBinFile refills them from a saved log of
 * any revision.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;

using NorteVex.Common;
using NorteVex.ATABrilanixCommands;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Test step object. Its public arrays and status fields are filled either by a live
    /// measurement or by DecodeBinFile, and both log writers read them afterwards.
    /// </summary>
    public class CHeadAmp : ATATests
    {
        /// <summary>
        /// Step result set by ExcuteHeadAmpTest: 2 when no judging is done, 3 on a warning or
        /// failure, 1 otherwise. It is copied to m_iRsltCode and written as one byte in the binary
        /// log.
        /// </summary>
        protected int rslt;
        /// <summary>
        /// Starts as GetHeadAmp's return value. Later it is replaced by 0x01 on a judged failure,
        /// 0x14, 0x15 or 0x17 for the downgraded models, or 0x1E or 0x1F when no command could be
        /// issued. GetHeadAmpLog switches on it to choose its message.
        /// </summary>
        protected uint uiResultStatus = 0;

        /// <summary>
        /// Current amplitude per head, indexed by head number. It shares the product class's array
        /// rather than holding a copy, and it is replaced by an empty array whenever GetHeadAmp
        /// finds no usable data.
        /// </summary>
        public int[] m_iHdAmp = null;
        /// <summary>
        /// Reference (MFG or initial) amplitude per head, the divisor of the percentage; a zero
        /// entry yields a percentage of 0.
        /// </summary>
        public int[] m_iHdAmpIni = null;
        /// <summary>
        /// Current as a percentage of reference per head: for example current 45 against reference
        /// 50 gives 90.0.
        /// </summary>
        public float[] m_dHdAmpPer = null;
        /// <summary>
        /// Per-head pass flags built by ExcuteHeadAmpTest. False is marked with '*' in the text log
        /// and written as 1 in the binary log.
        /// </summary>
        public bool[] m_bHdPF = null;
        /// <summary>
        /// Number of heads with data. It is 0 when nothing was measured; the text table is then
        /// left out and SaveBinaryLog writes no per-head entries.
        /// </summary>
        public int m_iNumHeads = 0;
        /// <summary>
        /// Spec value from TestCondition.Spec1. It is only read back by DecodeBinFile, for logs
        /// older than revision 2, to rebuild the pass flags.
        /// </summary>
        public float m_specVal = new float();

        /// <summary>
        /// Product identifier from the health record; it is set for model type 17 only when the
        /// identifier is at least 1 and the table version at least 4.
        /// </summary>
        protected int m_HLRC_ProIdent = new int();
        protected int m_HLRC_TableVersion = new int();

        /// <summary>
        /// Raw 512-byte area. If it is still null when SaveBinaryLog runs, it is written as zeros
        /// so that the binary section keeps its fixed length.
        /// </summary>
        public byte[] bHeadAsymRawData = null; //獲得結果のローデータ(512byte)
        public short[] sHeadAsymCurrent = null;
        public short[] sHeadAsymMfg = null;
        /// <summary>
        /// Raw BER result area from GetBER. GetHeadAmpLog decodes one little-endian 16-bit word per
        /// physical head, starting at byte 16.
        /// </summary>
        public byte[] bBERRawData = null;
        /// <summary>
        /// Decoded BER word per physical head. It is signed, so raw words above 0x7FFF read as
        /// negative.
        /// </summary>
        public short[] sBER = null;
        /// <summary>
        /// Log value shown beside each BER word: 1 for 0xFFFF, -8 for zero, and otherwise the
        /// formula in GetHeadAmpLog.
        /// </summary>
        public double[] dlLogBER = null;

        protected uint uiAsymStatus = 0;
        /// <summary>
        /// Return value of GetBER. GetHeadAmpLog prints the BER table for 0, a timeout for 0x02, a
        /// signature failure for 0xE0 and a general failure for anything else.
        /// </summary>
        protected uint uiBERStatus = 0;
        /// <summary>
        /// Set to 1 when any head's BER word, read unsigned, is 5000 or more. It is also copied to
        /// the GUI array slot for this port.
        /// </summary>
        public byte m_CheckBER = 0;
        /// <summary>
        /// The two limits come from TestOption1string as "low@high". A head passes only when its
        /// percentage lies strictly between them.
        /// </summary>
        protected double m_LimitHi = 0.0;    //Strong limit
        protected double m_LimitLow = 0.0;   //Weak limit

        /// <summary>
        /// Measurement pass count reported by the product class; the log shows it as a percentage
        /// of 50.
        /// </summary>
        public int iMeasurementPassCount = 0;
        /// <summary>
        /// BER measurement count; the log shows it as a percentage of 5.
        /// </summary>
        public int iBERMeasurementCount = 0;
        public int iAsymMeasurementCount = 0;

        /// <summary>
        /// 512-byte buffer that the product-type-2 measurement fills; SaveBinaryLog stores it raw.
        /// </summary>
        public byte[] bAMPRawData = null;

        /// <summary>
        /// HIT起動時の場合
        /// </summary>
        /// <param name="diTest">ダイレクト経由クラス</param>
        /// <param name="ptAtaIO">ポート情報</param>
        /// <param name="Hdd_info">ドライブ情報</param>
        public CHeadAmp(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            // Keeps the I/O handle, the port and the drive info that every command of this step
            // uses, then calls InitParam.
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;

            //各種変数の初期化
            InitParam();
        }

        /// <summary>
        /// HiScan内でのみ使用する場合
        /// </summary>
        /// <param name="Hdd_info">ドライブ情報</param>
        public CHeadAmp(ref HDDInfoStruct Hdd_info)
        {
            // Only the drive info is assigned here; the I/O handle and the port are not set by
            // this constructor.
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Leaves this class's fields at their declared defaults, for example before DecodeBinFile
        /// fills them from a log.
        /// </summary>
        public CHeadAmp()
        {
        }

        /// <summary>
        /// 進捗取得
        /// </summary>
        /// <returns>進捗。(％表示は1を100％とする）</returns>
        public override double GetProgress()
        {
            // Reads the progress under the instance lock. GetHeadAmp sets it to 0, then 0.5, then
            // 1, and the product classes update it through ref in between.
            lock (this)
            {
                return (m_Progress);
            }
        }

        //HIT_TST_00164_Start コメント
        /// <summary>
        /// 別スレッド実行クラス
        /// </summary>
        /// <returns>実行結果</returns>
        public override int RunThread()
        {
            // Returns the raw measurement status (iRtn), not rslt; the judged result is left in
            // m_iRsltCode.
            int iRslt = ExcuteHeadAmpTest();
            return (iRslt);
        }
        //HIT_TST_00164_End

        //HIT_TST_00164_Start コメント
        /// <summary>
        /// 試験条件設定
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Only DecodeBinFile reads this value back, for old logs; live judging uses the two
            // limits below.
            m_specVal = (float)TestCondition.Spec1;

            // Example: "60@150" gives a low limit of 60 and a high limit of 150. An empty string,
            // or any other number of '@' parts, leaves both limits unchanged, and they default to
            // 0.0.
            string strTmp = TestCondition.TestOption1string;
            if (!string.IsNullOrEmpty(strTmp))
            {
                string[] strWork = strTmp.Split('@');
                if (strWork.GetLength(0) == 2)
                {
                    m_LimitLow = Convert.ToDouble(strWork[0]);
                    m_LimitHi = Convert.ToDouble(strWork[1]);
                }
            }
        }
        //HIT_TST_00164_End

        //HIT_TST_00164_Start 引数追加
        /// <summary>
        /// HeadAmp測定実行クラス
        /// </summary>
        /// <returns>実行結果</returns>
        public virtual int ExcuteHeadAmpTest()
        {
            int cnt;
            int iRtn = 0;

            // Clears the L1 code and starts a new code list. Every path below adds exactly one
            // entry to ErrCodeList, so the list holds one code per run.
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            m_StepResult.ErrorStepCode = (ushort)TSTCode.HeadAmpCur;
            //HIT_TST_00164_End

            int iDeviceState = (int)CheckDeviceHead(m_diTest, m_ptAtaIO);
            // A device state of 0xB0 blocks the whole measurement: DeviceInit and GetHeadAmp are
            // both skipped, and the else branch records 0x0381.
            if (iDeviceState != 0xB0)
            {
                // A return of 2 from DeviceInit sends the step to the busy branch instead of
                // measuring.
                iRtn = DeviceInit();
            }

            // Measures only when the device state is not 0xB0 and DeviceInit did not return 2.
            // When the state is 0xB0, iRtn is still 0 here.
            if (iRtn != 2 && iDeviceState != 0xB0)
            {
                //HeadampExec
                iRtn = GetHeadAmp();
                // The raw status is kept so that GetHeadAmpLog can pick its message. The judging
                // and the model cases below may overwrite it.
                uiResultStatus = (uint)iRtn;

                // GetHeadAmp returns 20 when all reference values are zero, 21 when the
                // health-record identifier or version is too low, and 22 when nothing was
                // measured. All three end as a skip: rslt 2, cleared error fields and no per-head
                // judging.
                if ((iRtn == 20) ||
                    (iRtn == 21) ||
                    (iRtn == 22))
                {
                    //2010/01/05 Rev3.23
                    m_strErrMsg.Append(GetHeadAmpLog(iRtn));
                    // This path returns before the L1 code is judged, so ErrCodeL10_main stays 0
                    // and that 0 is the code added to the list.
                    rslt = 2;

                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCodeL10_main = 0;
                    m_StepResult.OptionRunFlag = 0;
                }
                else
                {
                    // Head count for the judging loop. It is 0 when GetHeadAmp emptied the arrays,
                    // and then only the L1 judge below can fail the step.
                    cnt = m_iHdAmp.Length;

                    // Starts at 1; the branches below raise it to 3 for a warning or a failure.
                    rslt = 1;
                    // Status 0 is a clean completion. Status 4 and every other non-zero status
                    // give the same warning, ErrCode 0x00 + 0x01 = 0x01.
                    if (iRtn == 0)
                    {
                        m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE;
                        m_StepResult.TestStopFlag = 0;
                    }
                    else if (iRtn == 4)
                    {
                        m_StepResult.TestStopFlag = 0;
                        m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_WARNING;

                        rslt = 3;
                    }
                    else
                    {
                        m_StepResult.TestStopFlag = 0;
                        m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_WARNING;

                        rslt = 3;
                    }

                    // One flag per head, rebuilt on every run.
                    m_bHdPF = new bool[cnt];
                    for (int i = 0; i < cnt; i++)
                    {
                        //HIT_TST_00164_End
                        if (m_dHdAmpPer[i] != 0)
                        {
                            if (m_dHdAmpPer[i] <= m_LimitLow)
                            {
                                m_bHdPF[i] = false;

                                rslt = 3;
                                // COMPLETE + ERR_FAIL gives 0x03. Any single failing head sets it
                                // and stops the test sequence through TestStopFlag.
                                m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_FAIL;

                                m_StepResult.TestStopFlag = 1;
                                m_StepResult.OptionRunFlag = 0xFF;
                                // 0x01 falls into the same log case as 0x00, so the per-head table
                                // is still printed and failing heads are marked.
                                uiResultStatus = 0x01;
                            }
                            else if (m_dHdAmpPer[i] >= m_LimitHi)
                            {
                                m_bHdPF[i] = false;

                                rslt = 3;
                                m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_FAIL;

                                m_StepResult.TestStopFlag = 1;
                                m_StepResult.OptionRunFlag = 0xFF;
                                uiResultStatus = 0x01;
                            }
                            else
                            {
                                m_bHdPF[i] = true;
                            }
                        }
                        else
                        {
                            // The head always fails. The step itself fails only if the measurement
                            // returned 0; with a non-zero status the warning already set above
                            // stays.
                            m_bHdPF[i] = false;
                            if (iRtn == 0)
                            {

                                rslt = 3;
                                m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_FAIL;

                                m_StepResult.TestStopFlag = 1;
                                m_StepResult.OptionRunFlag = 0xFF;
                                uiResultStatus = 0x01;
                            }
                        }
                        //HIT_TST_00164_End
                    }

                    //L1エラーコード取得
                    if (m_Hddinfo.ProductType == 1)
                    {
                        // Product type 1 uses its own thresholds. A non-zero L1 code fails the
                        // step even if every head passed the limits above, but uiResultStatus is
                        // not changed here.
                        if (JudgeL1MainCode_Qualenix(ref m_StepResult.ErrCodeL10_main, iRtn) != 0)
                        {
                            //1検出時はその時点で終了
                            rslt = 3;
                            m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_FAIL;

                            m_StepResult.TestStopFlag = 1;
                            m_StepResult.OptionRunFlag = 0xFF;
                        }
                    }
                    else
                    {
                        // Any other product uses the stricter bands of JudgeL1MainCode, which
                        // always gives a code when there are no percentages.
                        if (JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, iRtn) != 0)
                        {
                            //1検出時はその時点で終了
                            rslt = 3;
                            m_StepResult.ErrCode = (ushort)STTSResult.COMPLETE + (ushort)STTSResult.ERR_FAIL;

                            m_StepResult.TestStopFlag = 1;
                            m_StepResult.OptionRunFlag = 0xFF;
                        }
                    }

                    // For the listed BRILANIX models the step is downgraded to a skip after
                    // judging, and the error fields are cleared. Models 39-54 are downgraded only
                    // when the measurement itself succeeded.
                    if (m_Hddinfo.ProductType == 2)
                    {
                        // A signature failure only clears the error fields. rslt keeps its judged
                        // value, unlike in the model cases below.
                        if (uiResultStatus == 0xE0) //signature fail 2010/1/5 Rev3.23 BRILANIX シグネチャ不一致
                        {
                            m_StepResult.ErrCode = 0;
                            m_StepResult.TestStopFlag = 0;
                            m_StepResult.ErrCodeL10_main = 0;
                            m_StepResult.OptionRunFlag = 0;

                        }
                        else
                        {
                            // Models 7, 14 and 23 become status 0x15 and models 12 and 20 become
                            // status 0x14. GetHeadAmpLog prints "Invalid MFG value" or "MFG value
                            // is not supported" for them and leaves out their table.
                            switch (m_Hddinfo.ModelType)
                            {
                                case 7:
                                case 14:
                                case 23:
                                    rslt = 2;
                                    m_StepResult.ErrCode = 0;
                                    m_StepResult.TestStopFlag = 0;
                                    m_StepResult.ErrCodeL10_main = 0;
                                    m_StepResult.OptionRunFlag = 0;

                                    uiResultStatus = 0x15;
                                    break;
                                case 12:
                                case 20:
                                    rslt = 2;
                                    m_StepResult.ErrCode = 0;
                                    m_StepResult.TestStopFlag = 0;
                                    m_StepResult.ErrCodeL10_main = 0;
                                    m_StepResult.OptionRunFlag = 0;

                                    uiResultStatus = 0x14;
                                    break;
                                case 39:
                                case 42:
                                case 46:
                                case 47:
                                case 48:
                                case 49:
                                case 53:
                                case 54:
                                    // If the measurement returned non-zero, these models keep the
                                    // judged warning or failure.
                                    if (iRtn == 0)
                                    {
                                        rslt = 2;
                                        m_StepResult.ErrCode = 0;
                                        m_StepResult.TestStopFlag = 0;
                                        m_StepResult.ErrCodeL10_main = 0;
                                        m_StepResult.OptionRunFlag = 0;

                                        uiResultStatus = 0x17;
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                    }

                    // The log is built only after every override, so it reflects the final
                    // uiResultStatus.
                    m_strErrMsg.Append(GetHeadAmpLog(iRtn));
                }

                // Adds the single L1 code for this run; it is 0 when no judge set one or a model
                // case cleared it.
                m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

                //ドライブ初期化
                DeviceInit();
            }
            else
            {
                //2010/01/05 Rev3.23 コマンド発行ERROR時の値修正
                if (iRtn == 0x02)
                {
                    // The busy message is appended here directly; GetHeadAmpLog is not called on
                    // this path.
                    m_StepResult.ErrCodeL10_main = 0x0380;  //Command Err
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    m_strErrMsg.Append("      Can not issue command. Drive status is busy.\r\n");

                    // In GetHeadAmpLog, 0x1E prints the same busy text and returns before the BER
                    // section.
                    uiResultStatus = 0x1E;
                }
                else if (iDeviceState == 0xB0)
                {
                    // Reached only when the device state blocked the measurement and DeviceInit
                    // was never called.
                    m_StepResult.ErrCodeL10_main = 0x0381;  //Err Device/Head err
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    m_strErrMsg.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");

                    uiResultStatus = 0x1F;
                }

                // The step is marked as not run; ErrCode is left as it was before this call.
                rslt = 2;
            }

            // Set before SaveBinaryLog, which writes this end time into the log header.
            m_StepResult.TestEndTime = System.DateTime.Now;


            // バイナリログ出力
            SaveBinaryLog();

            // The judged result is stored for the caller; the return value below is the raw
            // status.
            m_iRsltCode = rslt;

            // Returns GetHeadAmp's status, or DeviceInit's return value when the step did not
            // measure.
            return iRtn;
        }

        /// <summary>
        /// Head振幅取得
        /// </summary>
        /// <returns>測定結果</returns>
        public int GetHeadAmp()
        {
            // iSts is the status returned to ExcuteHeadAmpTest. iQUALENIXSts holds the product
            // type 1 status across the percentage step.
            int iSts = 0;
            int iQUALENIXSts = 0;

            // Progress restarts at 0 on every measurement.
            m_Progress = 0;

            if (m_Hddinfo.ProductType == 1) //QUALENIX
            {
                // The shared command list is passed by ref, so the product class's commands appear
                // in both logs.
                NorteVex.ATAQualenixTestSequence.QualenixHeadAmp cQualenixHeadAmp = new NorteVex.ATAQualenixTestSequence.QualenixHeadAmp(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                //HIT_TST_00164_Start コメント
                cQualenixHeadAmp.SetModel(m_Hddinfo.ModelName);
                //HIT_TST_00164_End

                iSts = cQualenixHeadAmp.GetHeadAmp(ref m_Progress);
                // Device status byte kept for the binary log header.
                m_Status = cQualenixHeadAmp.m_Status;

                if ((iSts == 5) || (iSts == 6))   //Device Hold & History is empty
                {
                    // Empty arrays, not null, so the loops in the judge and log methods run zero
                    // times.
                    m_iNumHeads = 0;
                    m_iHdAmp = new int[0];
                    m_iHdAmpIni = new int[0];
                    m_dHdAmpPer = new float[0];

                    iSts = 22;
                }
                else
                {
                    // Without zone data the arrays are emptied and the status becomes 2, which
                    // ExcuteHeadAmpTest treats as a warning.
                    if (cQualenixHeadAmp.m_bGetZone)
                    {
                        m_iHdAmp = cQualenixHeadAmp.m_iHdAmp;
                        m_iHdAmpIni = cQualenixHeadAmp.m_iHdAmpIni;
                        m_iNumHeads = cQualenixHeadAmp.m_iHdAmp.Length;
                    }
                    else
                    {
                        m_iNumHeads = 0;
                        m_iHdAmp = new int[0];
                        m_iHdAmpIni = new int[0];
                        m_dHdAmpPer = new float[0];

                        iSts = 2;
                    }
                    // For QUALENIX, the sub-status is kept here and put back after the percentage step,
                    // so a non-zero QUALENIX status still gets its percentages computed.
                    iQUALENIXSts = iSts;
                    // With iSts at 0, the percentage step below runs even when the product class
                    // reported a problem.
                    iSts = 0;
                }
            }
            else if (m_Hddinfo.ProductType == 2) //BRILANIX
            {
                //判定内容等は古い内容だが、25Kの機種はZone0固定でZoneWt値が無く、その結果Judge NGになるので判定除外  2009-01-16
                if (m_Hddinfo.ModelType == 17)
                {

                    //HACMのバージョンを取る
                    NorteVex.ATABrilanixTestSequence.BrilanixHealthRec cHealthRec = new NorteVex.ATABrilanixTestSequence.BrilanixHealthRec(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    // The measurement objects get this step's security level before they issue
                    // commands.
                    cHealthRec.SecurityLevel = SecurityLevel;
                    iSts = cHealthRec.GetHealthRec();

                    if (iSts == 0)
                    {
                        // Both checks must hold. For example, identifier 1 with table version 3
                        // gives status 21 and the step is skipped.
                        if ((cHealthRec.pProductIdentifier >= 1) &&
                            (cHealthRec.pTableVersion >= 4))
                        {
                            m_HLRC_ProIdent = (int)cHealthRec.pProductIdentifier;
                            m_HLRC_TableVersion = (int)cHealthRec.pTableVersion;
                        }
                        else
                        {
                            m_iNumHeads = 0;
                            m_iHdAmp = new int[0];
                            m_iHdAmpIni = new int[0];
                            m_dHdAmpPer = new float[0];

                            iSts = 21;
                        }
                    }
                    else
                    {
                        m_iNumHeads = 0;
                        m_iHdAmp = new int[0];
                        m_iHdAmpIni = new int[0];
                        m_dHdAmpPer = new float[0];

                        // A status of 2 from the health record becomes 4, and any other failure
                        // becomes 2. Example: a busy record read gives 4, which later selects the
                        // HA1HD0BUSY code.
                        if (iSts == 2)
                        {
                            iSts = 4;
                        }
                        else
                        {
                            iSts = 2;
                        }
                    }
                    // The read status is copied whether or not the record was usable, so the log
                    // can show it.
                    usHLRCRdStatus = cHealthRec.usRdRsvAreaStatus;
                }
                else if (m_Hddinfo.ModelType == 28)
                {
                    // Model type 28 is not measured; status 22 makes ExcuteHeadAmpTest skip it.
                    iSts = 22;
                }

                // Reached by model type 17 when its health record passed, and by every other
                // product-type-2 model except 28.
                if (iSts == 0)
                {
                    // The mode change is issued first; its status is then replaced by the
                    // measurement's status.
                    SPC_ModeChange spcModeChange = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo);
                    iSts = spcModeChange.IssueCommand(0);

                    // New zeroed buffer on each run, filled by the measurement and later stored
                    // raw in the binary log.
                    bAMPRawData = new byte[512];
                    NorteVex.ATABrilanixTestSequence.BrilanixHeadAmp cBrilanixHeadAmp = new NorteVex.ATABrilanixTestSequence.BrilanixHeadAmp(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                    //HIT_TST_00164_Start コメント
                    cBrilanixHeadAmp.SetModel(m_Hddinfo.ModelName);
                    //HIT_TST_00164_End

                    cBrilanixHeadAmp.SecurityLevel = SecurityLevel;

                    iSts = cBrilanixHeadAmp.GetHeadAmp(ref m_Progress, ref bAMPRawData);
                    // The reserved-area read statuses and the pass count are copied for both logs.
                    usMFGPRdStatus = cBrilanixHeadAmp.usMFGPRdStatus;
                    usZONERdStatus = cBrilanixHeadAmp.usZONERdStatus;
                    usRdRsvAreaStatus = cBrilanixHeadAmp.usRdRsvAreaStatus;
                    m_Status = cBrilanixHeadAmp.m_Status;
                    iMeasurementPassCount = cBrilanixHeadAmp.pMeasurementCnt;
                    // Zone data comes with arrays that the step adopts directly; their length
                    // becomes the head count.
                    if (cBrilanixHeadAmp.m_bGetZone)
                    {
                        m_iHdAmp = cBrilanixHeadAmp.m_iHdAmp;
                        m_iHdAmpIni = cBrilanixHeadAmp.m_iHdAmpIni;
                        m_iNumHeads = cBrilanixHeadAmp.m_iHdAmp.Length;

                        // With a good status, a reference of all zeros (for example {0, 0}) gives
                        // status 20. Zeroed percentage and flag arrays are kept so that the log
                        // can still print every head.
                        if (iSts == 0)
                        {
                            bool bAllZero = true;
                            for (int i = 0; i < m_iHdAmpIni.Length; i++)
                            {
                                if (m_iHdAmpIni[i] != 0)
                                {
                                    bAllZero = false;
                                }
                            }
                            if (bAllZero == true)
                            {
                                iSts = 20;
                                m_dHdAmpPer = new float[m_iNumHeads];
                                m_bHdPF = new bool[m_iNumHeads];
                            }
                        }
                        else
                        {
                            // Zone data with a failed status is dropped and the product class's
                            // status is passed on unchanged.
                            m_iNumHeads = 0;
                            m_iHdAmp = new int[0];
                            m_iHdAmpIni = new int[0];
                            m_dHdAmpPer = new float[0];
                        }
                    }
                    else
                    {
                        m_iNumHeads = 0;
                        m_iHdAmp = new int[0];
                        m_iHdAmpIni = new int[0];
                        m_dHdAmpPer = new float[0];

                        // Same mapping as for the health record: 2 becomes 4 and any other failure
                        // becomes 2.
                        if (iSts == 2)
                        {
                            iSts = 4;
                        }
                        else
                        {
                            iSts = 2;
                        }
                    }

                    // Half of the progress is counted as the amplitude measurement, before the
                    // optional BER pass.
                    m_Progress = 0.5;

                    ushort usRDBG = 0;
                    // For model type 30, the sixth character of FWRev is compared by its character
                    // code; for example '9' is 57 and enables BER. Substring throws if FWRev is
                    // shorter than six characters.
                    if (m_Hddinfo.ModelType == 30)
                    {
                        char wk = Convert.ToChar(m_Hddinfo.FWRev.Substring(5, 1));
                        usRDBG = (ushort)wk;
                    }

                    // Both buffers are allocated for every measured product-type-2 drive, so
                    // SaveBinaryLog finds them even when no BER is taken.
                    bHeadAsymRawData = new byte[512];
                    bBERRawData = new byte[512];
                    // This model list must match the one in GetHeadAmpLog, which decides whether
                    // the BER buffer is decoded and printed.
                    if ((m_Hddinfo.ModelType == 25) ||
                        (m_Hddinfo.ModelType == 27) ||
                        (m_Hddinfo.ModelType == 24) ||
                        (m_Hddinfo.ModelType == 29) ||
                        (m_Hddinfo.ModelType == 30 && usRDBG >= 56) ||
                        (m_Hddinfo.ModelType == 31) ||
                        (m_Hddinfo.ModelType == 32) ||
                        (m_Hddinfo.ModelType == 33) ||
                        (m_Hddinfo.ModelType == 34) ||
                        (m_Hddinfo.ModelType == 35) ||
                        (m_Hddinfo.ModelType == 36) ||
                        (m_Hddinfo.ModelType == 37) ||
                        (m_Hddinfo.ModelType == 38) ||
                        (m_Hddinfo.ModelType == 39) ||
                        (m_Hddinfo.ModelType == 42) ||
                        (m_Hddinfo.ModelType == 40) ||
                        (m_Hddinfo.ModelType == 41) ||
                        (m_Hddinfo.FirmwareGeneration == 1))
                    {
                        // The BER status and count are kept separately and do not change iSts, so
                        // a BER failure never fails the amplitude step.
                        uiBERStatus = (uint)cBrilanixHeadAmp.GetBER(ref bBERRawData, ref m_Progress);
                        iBERMeasurementCount = cBrilanixHeadAmp.pBerMeasurementCnt;
                        usBERMRdStatus = cBrilanixHeadAmp.usBERMRdStatus;

                        // After BER, the status register is read. If it is not clean, a soft reset
                        // is tried, and the default max ECC is restored only when the final status
                        // is 0.
                        int iSts0 = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
                        if (iSts0 != 0)
                        {
                            iSts0 = IssueSoftReset();
                        }
                        if (iSts0 == 0)
                        {
                            SetDefaultMaxECC(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        }
                    }
                }
            }
            else
            {
                // Any product type other than 1 or 2 is not measured and skips with status 22.
                iSts = 22;
            }

            // Percentages are computed only on success; every failure path has already left empty
            // or zeroed arrays.
            if (iSts == 0)
            {
                int cntZone, i;
                float dpct;

                if (m_iNumHeads != 0)
                {
                    // The count is taken from the reference array; m_iHdAmp is indexed by the same
                    // positions.
                    cntZone = m_iHdAmpIni.Length;
                    m_dHdAmpPer = new float[cntZone];

                    for (i = 0; i < cntZone; i++)
                    {
                        if (m_iHdAmpIni[i] != 0)
                        {
                            // Example: current 45 and reference 50 give 0.9, then 90.0.
                            dpct = (float)m_iHdAmp[i] / (float)m_iHdAmpIni[i];
                            dpct = dpct * 100;
                            m_dHdAmpPer[i] = dpct;
                        }
                        else
                        {
                            // A zero reference gives 0, which the judges treat as "no value"
                            // rather than as a low reading.
                            m_dHdAmpPer[i] = 0;
                        }
                    }
                }
                else
                {
                    m_dHdAmpPer = new float[0];
                }

                if (m_Hddinfo.ProductType == 1)
                {
                    // Restores the product type 1 sub-status so that ExcuteHeadAmpTest can judge
                    // it.
                    iSts = iQUALENIXSts;
                }
            }

            // Progress reaches 1 on every path, including skips.
            m_Progress = 1;

            return iSts;
        }

        /// <summary>
        /// ログ作成
        /// </summary>
        /// <returns>ログ</returns>
        public StringBuilder GetHeadAmpLog(int sts)
        {
            // strLog first holds the per-head table; the switch below decides whether it is
            // included. Later it is reused for the BER section.
            string strLog = "";
            string strWk;
            int i, per, per0;
            StringBuilder sb = new StringBuilder();
            //HIT_TST_00164_Start コメント
            ushort usRDBG = 0;
            //HIT_TST_00164_End

            if (m_iNumHeads != 0)
            {
                // Example: 40 passes gives (int)(40 / 50.0 * 100.0) = 80.
                if (iMeasurementPassCount > 0)
                {
                    per = (int)(iMeasurementPassCount / 50.0 * 100.0);

                    strLog += "      - Head Amp Measurement -  Mes.Count(%):" + per + "\r\n";
                }

                // Columns are the head index, the reference (MFG) value, the current value and the
                // percentage.
                strLog += "        HD    MFG      Current    (%)\r\n";
                for (i = 0; i < m_iHdAmp.Length; i++)
                {
                    strLog += "        ";
                    // "{0,2:#0}" right-aligns within two characters, so head 3 prints as " 3".
                    // "{0,5:##0.0}" prints 90 as " 90.0".
                    strWk = string.Format("{0,2:#0}", i);
                    strLog += strWk + "    ";
                    strWk = string.Format("{0,3:##0}", m_iHdAmpIni[i]);
                    strLog += strWk + "        ";
                    strWk = string.Format("{0,3:##0}", m_iHdAmp[i]);
                    strLog += strWk + "    ";
                    strWk = string.Format("{0,5:##0.0}", m_dHdAmpPer[i]);
                    strLog += strWk;
                    // The flag array must cover every head. For status 20, GetHeadAmp allocates it
                    // so that the table can still be printed.
                    if (m_bHdPF[i] == false)
                    {
                        strLog += "  *";
                    }
                    strLog += "\r\n";
                }
            }

            // The four reserved-area read statuses come first, for every result status, including
            // those that return early.
            sb.Append(NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(usHLRCRdStatus));
            sb.Append(NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(usMFGPRdStatus));
            sb.Append(NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(usZONERdStatus));
            sb.Append(NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(usRdRsvAreaStatus));

            switch (uiResultStatus)
            {
                // 0x00 and the judged-failure value 0x01 both print the table alone.
                case 0x00:
                case 0x01:
                    sb.Append(strLog);
                    break;
                // Busy status: the message and the last five commands, without the table.
                case 0x04:
                    sb.Append("      Command Busy Time Out.\r\n");
                    sb.Append(GetCommandHistoryLast5());
                    break;
                // Product type 1 also gets the table after a command failure, because its
                // percentages were still computed.
                case 0x02:
                    if (m_Hddinfo.ProductType == 1)
                    {
                        sb.Append("      Command Failure.\r\n");
                        sb.Append(strLog);
                    }
                    else
                    {
                        sb.Append("      Command Failure.\r\n");
                    }
                    sb.Append(GetCommandHistoryLast5());
                    break;
                case 0x0A:
                    sb.Append("      Command Failure : Can't get Current value.\r\n");
                    sb.Append(GetCommandHistoryLast5());
                    break;
                case 0x0B:
                    sb.Append("      Command Failure : Can't get MFG value.\r\n");
                    // Of the three value-read failures, only the MFG one includes the table before
                    // the command history.
                    sb.Append(strLog);
                    sb.Append(GetCommandHistoryLast5());
                    break;
                case 0x0C:
                    sb.Append("      Command Failure : Can't get Current and MFG value.\r\n");
                    sb.Append(GetCommandHistoryLast5());
                    break;
                //2010/1/5 Rev3.23 FUJIシグネチャ不一致
                case 0xE0:
                    // The table follows the signature-failure message because the judged values
                    // are still present.
                    sb.Append("      - Head Amp Measurement -\r\n" +
                              "      Can not get measurement result by signature fail.\r\n");
                    sb.Append(strLog);
                    break;
                case 0x14:
                    // Product type 1 always gets the table. For product type 2, the models skipped
                    // in ExcuteHeadAmpTest and model type 17 leave it out.
                    sb.Append("      Skipped : MFG value is not supported.\r\n");
                    if (m_Hddinfo.ProductType == 1)
                    {
                        sb.Append(strLog);
                    }
                    else
                    {
                        //HIT_TST_00164_Start コメント
                        if (m_Hddinfo.ModelType != 12 &&
                            m_Hddinfo.ModelType != 20 &&
                            m_Hddinfo.ModelType != 23 &&
                            m_Hddinfo.ModelType != 7 &&
                            m_Hddinfo.ModelType != 14 &&
                            m_Hddinfo.ModelType != 17)
                        {
                            sb.Append(strLog);
                        }
                        //HIT_TST_00164_End
                    }
                    break;
                case 0x15:
                    // Same table rule as the unsupported-MFG case above.
                    sb.Append("      Skipped : Invalid MFG value.\r\n");
                    if (m_Hddinfo.ProductType == 1)
                    {
                        sb.Append(strLog);
                    }
                    else
                    {
                        //HIT_TST_00164_Start コメント
                        if (m_Hddinfo.ModelType != 12 &&
                            m_Hddinfo.ModelType != 20 &&
                            m_Hddinfo.ModelType != 23 &&
                            m_Hddinfo.ModelType != 7 &&
                            m_Hddinfo.ModelType != 14 &&
                            m_Hddinfo.ModelType != 17)
                        {
                            sb.Append(strLog);
                        }
                        //HIT_TST_00164_End
                    }
                    break;
                case 0x16:
                    // Returns with only the reserved-area lines; no BER section is added.
                    return (sb);
                case 0x17:
                    // The table is printed because these models were measured but not judged.
                    sb.Append("      Skipped : Does not judge the headamp value.\r\n");
                    sb.Append(strLog);
                    break;
                case 0x1E:
                    sb.Append("      Can not issue command. Drive status is busy.\r\n");
                    // Busy and invalid-register states return before the BER section.
                    return (sb);
                case 0x1F:
                    sb.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");
                    return (sb);
                // Other values, for example the skip statuses 20 to 22, print neither a message
                // nor the table, but the BER section below is still built.
                default:
                    break;
            }

            //Bit Error Rate
            strLog = "";
            // Repeats the firmware character check from GetHeadAmp so that the same models are
            // decoded.
            if (m_Hddinfo.ModelType == 30)
            {
                char wk = Convert.ToChar(m_Hddinfo.FWRev.Substring(5, 1));
                usRDBG = (ushort)wk;
            }

            if ((m_Hddinfo.ModelType == 25) ||
                (m_Hddinfo.ModelType == 27) ||
                (m_Hddinfo.ModelType == 24) ||
                (m_Hddinfo.ModelType == 29) ||
                (m_Hddinfo.ModelType == 30 && usRDBG >= 56) ||
                (m_Hddinfo.ModelType == 31) ||
                (m_Hddinfo.ModelType == 32) ||
                (m_Hddinfo.ModelType == 33) ||
                (m_Hddinfo.ModelType == 34) ||
                (m_Hddinfo.ModelType == 35) ||
                (m_Hddinfo.ModelType == 36) ||
                (m_Hddinfo.ModelType == 37) ||
                (m_Hddinfo.ModelType == 38) ||
                (m_Hddinfo.ModelType == 39) ||
                (m_Hddinfo.ModelType == 42) ||
                (m_Hddinfo.ModelType == 40) ||
                (m_Hddinfo.ModelType == 41) ||
                (m_Hddinfo.FirmwareGeneration == 1))
            {
                // Skipped when the BER buffer is null, for example a product type 1 drive or a log
                // of revision below 4.
                if (bBERRawData != null)
                {
                    // Sized by the physical head count from the zone info, not by m_iNumHeads.
                    sBER = new short[m_Hddinfo.ziData.uiNumPhyHd];
                    dlLogBER = new double[m_Hddinfo.ziData.uiNumPhyHd];
                    for (i = 0; i < sBER.Length; i++)
                    {
                        // Head 0 uses bytes 16 and 17, head 1 bytes 18 and 19, low byte first.
                        // Example: 0x10 then 0x27 gives 0x2710 = 10000.
                        sBER[i] = (short)((bBERRawData[16 + i * 2 + 1] << 8) + (bBERRawData[16 + i * 2]));
                        if (sBER[i] != 0)
                        {
                            // The short is widened with its sign, so a raw 0xFFFF (-1) masks back
                            // to 0xFFFF and is caught here.
                            if ((sBER[i] & 0xFFFF) == 0xFFFF)
                            {
                                dlLogBER[i] = 1;
                            }
                            else
                            {
                                // Example: raw 900 gives log10(0.1) + log10(1/4096), about -1 -
                                // 3.61 = -4.61.
                                dlLogBER[i] = Math.Log10((double)sBER[i] / 9000.0) + Math.Log10(1.0 / 4096.0);
                            }

                            //判定用（色付け用）
                            if ((ushort)sBER[i] >= 5000)
                            {
                                // The comparison reads the word unsigned. The GUI array slot is
                                // port number minus one, and port 0 is never written.
                                m_CheckBER = 1;
                                if (m_ptAtaIO.bPortNum != 0)
                                {
                                    NorteVex.GUI.Form1.bHeadBERCheck[m_ptAtaIO.bPortNum - 1] = m_CheckBER;
                                }
                            }
                        }
                        else
                        {
                            // A zero word is shown as -8.00.
                            dlLogBER[i] = -8;
                        }
                    }

                    strLog += "\r\n";
                    // Example: 4 BER passes gives (int)(4 / 5.0 * 100.0) = 80.
                    per0 = (int)(iBERMeasurementCount / 5.0 * 100.0);
                    strLog += "      - B.E.R Measurement -  Mes.Count(%):" + per0 + "\r\n";
                    if (uiBERStatus == 0)
                    {
                        // The BER area read status is printed only when the BER measurement
                        // succeeded.
                        strLog += NorteVex.ATABrilanixTestSequence.CReservedArea.GetRdRsvAreaLog(usBERMRdStatus);
                        // With no physical heads the arrays are empty, so a message replaces the
                        // table.
                        if (m_Hddinfo.ziData.uiNumPhyHd > 0)
                        {
                            strLog += "        HD    B.E.R      logBER\r\n";
                            for (i = 0; i < sBER.Length; i++)
                            {
                                strLog += "        ";
                                strWk = string.Format("{0,2:#0}", i);
                                strLog += strWk + "    ";
                                if ((sBER[i] & 0xFFFF) == 0xFFFF)
                                {
                                    strLog += "FFFF        ";
                                }
                                else
                                {
                                    // "{0,4:###0}" right-aligns the signed value within four
                                    // characters.
                                    strWk = string.Format("{0,4:###0}", sBER[i]);
                                    strLog += strWk + "        ";
                                }
                                // "{0,5:#0.00}" prints -4.61 as "-4.61" and the zero case as
                                // "-8.00".
                                strWk = string.Format("{0,5:#0.00}", dlLogBER[i]);
                                strLog += strWk;
                                strLog += "\r\n";
                            }
                        }
                        else
                        {
                            strLog += "      Can't get Zone information table.\r\n";
                        }
                    }
                    else if (uiBERStatus == 0x02)
                    {
                        strLog += "\r\n      B.E.R Measurement Timeout.\r\n";
                    }
                    else if (uiBERStatus == 0xE0)
                    {
                        strLog += "\r\n      Can not get measurement result by signature fail.\r\n";		//2010/1/5 Rev3.23 FUJIシグネチャ不一致
                    }
                    else
                    {
                        strLog += "\r\n      B.E.R Measurement Fail.\r\n";
                    }
                    // The ERP command statuses are reported whatever the BER status: 1 is shown as
                    // a failure and 2 as busy.
                    if (iGETERPStatus == 1)
                    {
                        strLog += "      GetERP Command Fail.\r\n";
                    }
                    else if (iGETERPStatus == 2)
                    {
                        strLog += "      GetERP Command Busy.\r\n";
                    }
                    if (iSETERPStatus == 1)
                    {
                        strLog += "      SetERP Command Fail.\r\n";
                    }
                    else if (iSETERPStatus == 2)
                    {
                        strLog += "      SetERP Command Busy.\r\n";
                    }
                }
            }

            // The BER part comes last; it is empty for models outside the list.
            sb.Append(strLog);
            return (sb);
        }

        /// <summary>
        /// L1エラーコード取得
        /// </summary>
        /// <param name="usL1MainCode">前回失敗履歴の命令情報</param>
        /// <param name="uiRslt">試験結果</param>
        /// <returns>-</returns>
        protected int JudgeL1MainCode(ref ushort usL1MainCode, int uiRslt)
        {
            //上からの判定規格を記載した並び順を守ること。以下のうちどれかの規格に抵触した場合に判定を行なうようにすること。
            int i, cnt;
            // Returns 1 when any L1 code was chosen and 0 otherwise; the code itself goes out
            // through the ref.
            int iRes = 0;

            cnt = m_dHdAmpPer.Length;

            // With no percentages a code is always set: busy status 4 gives HA1HD0BUSY, and every
            // other status gives HA1HD0Fail.
            if (cnt == 0)
            {
                if (uiRslt == 4) //Busy
                {
                    usL1MainCode = (ushort)CFGCode.HA1HD0BUSY;
                }
                else if (uiRslt == 2) //Err
                {
                    usL1MainCode = (ushort)CFGCode.HA1HD0Fail;
                }
                else
                {
                    usL1MainCode = (ushort)CFGCode.HA1HD0Fail;
                }
            }
            else
            {
                // The bands are: 0 is special, below 30 is LOWER30, 30 up to below 70 is LOWER70,
                // above 170 is OVER170 and above 130 is OVER130. Values from 70 to 130 get no
                // code.
                usL1MainCode = 0;
                for (i = 0; i < cnt; i++)
                {
                    ushort usCDtmp = 0;

                    // Zero means the head has no value. The run's status then decides the code,
                    // and a clean status counts it as below 30.
                    if (m_dHdAmpPer[i] == (float)0)
                    {
                        if (uiRslt == 4) //Busy
                        {
                            usCDtmp = (ushort)CFGCode.HA1HD0BUSY;
                        }
                        else if (uiRslt == 2) //Err
                        {
                            usCDtmp = (ushort)CFGCode.HA1HD0Fail;
                        }
                        else
                        {
                            usCDtmp = (ushort)CFGCode.HA1LOWER30;
                        }
                    }
                    else if (m_dHdAmpPer[i] < (float)30)
                    {
                        usCDtmp = (ushort)CFGCode.HA1LOWER30;
                    }
                    else if (m_dHdAmpPer[i] < (float)70)
                    {
                        usCDtmp = (ushort)CFGCode.HA1LOWER70;
                    }
                    else if (m_dHdAmpPer[i] > (float)170)
                    {
                        usCDtmp = (ushort)CFGCode.HA1OVER170;
                    }
                    else if (m_dHdAmpPer[i] > (float)130)
                    {
                        usCDtmp = (ushort)CFGCode.HA1OVER130;
                    }


                    if (usCDtmp != 0)
                    {
                        if (usL1MainCode == 0)
                        {
                            usL1MainCode = usCDtmp;
                        }
                        else
                        {
                            // The smallest code wins. Example: heads at 25% (0x0603) and 160%
                            // (0x0606) give 0x0603.
                            if (usL1MainCode > usCDtmp)
                            {
                                usL1MainCode = usCDtmp;
                            }
                        }
                    }
                }
            }

            // Any non-zero code makes ExcuteHeadAmpTest fail the step.
            if (usL1MainCode != 0)
            {
                iRes = 1;
            }

            return iRes;
        }

        /// <summary>
        /// ODAでのL1エラーコード取得
        /// </summary>
        /// <param name="usL1MainCode">前回失敗履歴の命令情報</param>
        /// <param name="uiRslt">試験結果</param>
        /// <returns>-</returns>
        protected int JudgeL1MainCode_Qualenix(ref ushort usL1MainCode, int uiRslt)
        {
            //上からの判定規格を記載した並び順を守ること。以下のうちどれかの規格に抵触した場合に判定を行なうようにすること。
            int i, cnt;
            int iRes = 0;

            cnt = m_dHdAmpPer.Length;

            // Cleared first, so with no percentages and a status other than 2 or 4 no code is set
            // and 0 is returned. JudgeL1MainCode gives HA1HD0Fail in that case.
            usL1MainCode = 0;

            if (cnt == 0)
            {
                if (uiRslt == 4) //Busy
                {
                    usL1MainCode = (ushort)CFGCode.HA1HD0BUSY;
                }
                else if (uiRslt == 2) //Err
                {
                    usL1MainCode = (ushort)CFGCode.HA1HD0Fail;
                }
            }

            // Narrower bands than JudgeL1MainCode: below 30 is LOWER30, 30 up to below 60 is
            // LOWER70 and above 155 is OVER170. There is no OVER130 band, so 140% passes here.
            for (i = 0; i < cnt; i++)
            {
                ushort usCDtmp = 0;

                if (m_dHdAmpPer[i] == (float)0)
                {
                    if (uiRslt == 4) //Busy
                    {
                        usCDtmp = (ushort)CFGCode.HA1HD0BUSY;
                    }
                    else if (uiRslt == 2) //Err
                    {
                        usCDtmp = (ushort)CFGCode.HA1HD0Fail;
                    }
                    else
                    {
                        usCDtmp = (ushort)CFGCode.HA1LOWER30;
                    }
                }
                else if (m_dHdAmpPer[i] < (float)30)
                {
                    usCDtmp = (ushort)CFGCode.HA1LOWER30;
                }
                else if (m_dHdAmpPer[i] < (float)60)
                {
                    usCDtmp = (ushort)CFGCode.HA1LOWER70;
                }
                else if (m_dHdAmpPer[i] > (float)155)
                {
                    usCDtmp = (ushort)CFGCode.HA1OVER170;
                }


                if (usCDtmp != 0)
                {
                    if (usL1MainCode == 0)
                    {
                        usL1MainCode = usCDtmp;
                    }
                    else
                    {
                        // Same priority rule: the smallest code among all heads is kept.
                        if (usL1MainCode > usCDtmp)
                        {
                            usL1MainCode = usCDtmp;
                        }
                    }
                }
            }

            if (usL1MainCode != 0)
            {
                iRes = 1;
            }

            return iRes;
        }

        //HIT_TST_00164_Start コメント

        /// <summary>
        /// バイナリログ出力
        /// 各テスト毎に処理記述が必要
        /// </summary>
        public override void SaveBinaryLog()
        {
            int i;
            uint pwVer, pwSizeAll, pwSizeTopHeader;
            byte HDnum;
            // The head count is stored as one byte. Each per-head loop below writes HDnum entries,
            // so every array must be at least that long.
            HDnum = (byte)m_iNumHeads;

            //BinaryLogFileクラスの生成
            BinaryLogFile binLogFile = new BinaryLogFile();

            // Port number, or 0 when it is zero; it is passed to Open along with the drive info.
            int iPCRec = 0;
            if (m_ptAtaIO.bPortNum != 0)
                iPCRec = m_ptAtaIO.bPortNum;

            //ログファイル生成と先頭位置への移動
            FileStream fsBinLog = (FileStream)(binLogFile.Open(m_Hddinfo, iPCRec, true));

            //各セクション開始位置情報
            long topPos = fsBinLog.Position;
            // The header and item sizes computed next are estimates for the first header write.
            // For 4 heads and 10 commands, the item size is 4 + 48 + 4 + 240 = 296 and the header
            // size is 53. Both are replaced by measured sizes at the end.
            long sizeTopHeader = 0;

            //バージョン情報
            pwVer = 11;	//ver11

            //ヘッダ部のデータサイズ(バージョン情報のサイズとヘッダ部のサイズを除いたサイズ）
            pwSizeTopHeader = (uint)(4 + 4 + 1        /*DriveInfoHeader*/
                                + 2 + 1 + 8 + 8 + 1 + 1/*LogHeader*/
                                + 2 + 1 + 2 + 1 + 4 + 4 + 4 + 4 + 1);	//ver11

            //アイテム部のデータサイズ（アイテム情報とアイテム情報を除いたサイズ）
            pwSizeAll = (uint)(4 + 4 * HDnum * 3 /*uiSize + uiHDAmp * Ver2.24*/
                             + (4 + m_alCommandLIst.Count * 24));

            //先頭ヘッダ部の書き込み
            binLogFile.SaveLogHeader(pwSizeAll + pwSizeTopHeader, (ushort)TSTCode.HeadAmpCur, pwVer, pwSizeTopHeader, fsBinLog);

            //Step stop result header
            binLogFile.WriteUInt16((ushort)m_StepResult.ErrCode, fsBinLog);
            // The fields below follow the header in exactly the order DecodeBinFile reads them.
            // Changing the order or adding a field needs a matching change there and a new
            // revision number.
            binLogFile.WriteByte(m_StepResult.TestStopFlag, fsBinLog);
            binLogFile.WriteDateTime(m_StepResult.TestStartTime, fsBinLog);
            binLogFile.WriteDateTime(m_StepResult.TestEndTime, fsBinLog);

            //ステップ毎の独自のヘッダ
            binLogFile.WriteByte(m_Status, fsBinLog);
            // Written for revision 1 and later; the decoder reads this byte into m_iRsltCode.
            binLogFile.WriteByte((byte)rslt, fsBinLog);
            binLogFile.WriteUInt16(m_StepResult.ErrCodeL10_main, fsBinLog);
            binLogFile.WriteByte((byte)m_StepResult.OptionRunFlag, fsBinLog);

            binLogFile.WriteUInt32(uiResultStatus, fsBinLog);
            // Limits are written with argument 1, and the decoder reads them back with the same
            // argument.
            binLogFile.WriteFloatToUInt32((float)m_LimitLow, 1, fsBinLog);	//HIT_TST_00164
            binLogFile.WriteFloatToUInt32((float)m_LimitHi, 1, fsBinLog);	//HIT_TST_00164

            //2010/1/5 Rev3.23
            binLogFile.WriteByte(HDnum, fsBinLog);				//Ver1.1 1Byte保存に変更

            // Measured header size from the start position to after the head count, used in the
            // final header update.
            sizeTopHeader = fsBinLog.Position - topPos;

            //ここから、セクション
            //セクションヘッダ部書き込み
            binLogFile.WriteUInt32(pwSizeAll, fsBinLog);

            //詳細データ
            //HD毎のAmp値
            for (i = 0; i < HDnum; i++)
            {
                // Current, reference and percentage values follow in that order, HDnum entries
                // each.
                binLogFile.WriteUInt32((uint)m_iHdAmp[i], fsBinLog);
            }
            //HD毎の初期 or MFG値
            for (i = 0; i < HDnum; i++)
            {
                binLogFile.WriteUInt32((uint)m_iHdAmpIni[i], fsBinLog);
            }
            //HD毎のAmp値の規格比(%）
            for (i = 0; i < HDnum; i++)
            {
                binLogFile.WriteFloatToUInt32((float)m_dHdAmpPer[i], 1, fsBinLog);
            }
            //HD毎の判定結果
            for (i = 0; i < HDnum; i++)
            {
                // Pass is stored as 0 and fail as 1; the decoder maps 0 back to true.
                if (m_bHdPF[i] == true)
                {
                    binLogFile.WriteByte(0, fsBinLog);
                }
                else
                {
                    binLogFile.WriteByte(1, fsBinLog);
                }
            }

            //各ワークエリアのローデータ

            //HeadAsym使用エリア本データ（det0)
            if (bHeadAsymRawData == null)
            {
                // A null buffer becomes 512 zero bytes, so the three raw areas always take 3 × 512
                // bytes. The field stays non-null after this.
                bHeadAsymRawData = new byte[512];
            }
            for (i = 0; i < bHeadAsymRawData.Length; i++)
            {
                binLogFile.WriteByte(bHeadAsymRawData[i], fsBinLog);
            }

            //BER使用エリア本データ（det0)
            if (bBERRawData == null)
            {
                bBERRawData = new byte[512];
            }
            for (i = 0; i < bBERRawData.Length; i++)
            {
                binLogFile.WriteByte(bBERRawData[i], fsBinLog);
            }

            //Header Amp使用エリア本データ（det0)
            if (bAMPRawData == null)
            {
                bAMPRawData = new byte[512];
            }
            // The amplitude raw area is read back only for revision 11 and later.
            for (i = 0; i < bAMPRawData.Length; i++)
            {
                binLogFile.WriteByte(bAMPRawData[i], fsBinLog);
            }


            //HeadAsym使用エリアステータス（det1）
            binLogFile.WriteUInt32(uiAsymStatus, fsBinLog);

            //BER使用エリアステータス（det2）
            binLogFile.WriteUInt32(uiBERStatus, fsBinLog);

            //Soft Reset繰り返しによるValue改善確認の為の処理
            binLogFile.WriteUInt32((uint)iMeasurementPassCount, fsBinLog);
            // The three counts are written in pass, asym, BER order, matching the decoder.
            binLogFile.WriteUInt32((uint)iAsymMeasurementCount, fsBinLog);
            binLogFile.WriteUInt32((uint)iBERMeasurementCount, fsBinLog);

            //予約領域リードステータス
            binLogFile.WriteUInt16(usRdRsvAreaStatus, fsBinLog);
            // Six read statuses of two bytes each, in the order the decoder reads them for
            // revisions 8 to 9.
            binLogFile.WriteUInt16(usHLRCRdStatus, fsBinLog);
            binLogFile.WriteUInt16(usZONERdStatus, fsBinLog);
            binLogFile.WriteUInt16(usHACMRdStatus, fsBinLog);
            binLogFile.WriteUInt16(usBERMRdStatus, fsBinLog);
            binLogFile.WriteUInt16(usMFGPRdStatus, fsBinLog);	//ver1.0.0.10 2012/11/14
            //判定用（バイト毎に色付け用）
            binLogFile.WriteByte(m_CheckBER, fsBinLog);

            //Ver.2.48 2011/11/9
            //ERP Commandのステータス
            binLogFile.WriteUInt32((uint)iGETERPStatus, fsBinLog);
            // The ERP statuses are stored as 32-bit values after the BER check byte.
            binLogFile.WriteUInt32((uint)iSETERPStatus, fsBinLog);

            //アイテム「命令」
            binLogFile.WriteUInt32((uint)m_alCommandLIst.Count, fsBinLog);
            // The command count comes first, then each entry as a two-dimensional byte array.
            for (int k = 0; k < m_alCommandLIst.Count; k++)
            {
                byte[,] tagCommandLog = (byte[,])m_alCommandLIst[k];
                binLogFile.WriteByteOfTwoDimensions(tagCommandLog, fsBinLog);
            }

            //終端位置を確認
            pwSizeAll = (uint)(fsBinLog.Position - topPos);

            //ファイルサイズのアップデート
            binLogFile.SaveLogHeaderUpDate(pwSizeAll, (ushort)TSTCode.HeadAmpCur, pwVer, (uint)sizeTopHeader, fsBinLog);
            // The stream is closed only after the header has been rewritten with the measured
            // total and header sizes.
            fsBinLog.Close();


        }

        //HIT_TST_00164_End

        /// <summary>
        /// バイナリログ読込（工程間用）
        /// 各テスト毎に処理記述が必要
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            // Returns 0 after reading and 1 when fewer than uiSizeAll bytes remain; in that case
            // nothing is read.
            uint rt = 0;
            uint i;
            BinaryLogFile binlogFile = new BinaryLogFile();

            //ログファイルサイズ整合性確認処理
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                //Step stop result header
                m_StepResult.ErrCode = binlogFile.ReadUInt16(fs);
                // The first fields are read in the same order SaveBinaryLog writes them.
                m_StepResult.TestStopFlag = binlogFile.ReadByte(fs);
                m_StepResult.TestStartTime = binlogFile.ReadDateTime(fs);
                m_StepResult.TestEndTime = binlogFile.ReadDateTime(fs);

                //ステップ毎の独自のヘッダ
                m_Status = binlogFile.ReadByte(fs);

                if (uiRev >= 1)
                {
                    // Revision 1 added the result, L1 code and option flag; revision 3 added the
                    // 32-bit result status.
                    m_iRsltCode = binlogFile.ReadByte(fs);
                    m_StepResult.ErrCodeL10_main = binlogFile.ReadUInt16(fs);
                    m_StepResult.OptionRunFlag = binlogFile.ReadByte(fs);

                    if (uiRev >= 3) //2010/1/5 Rev3.23 FUJIシグネチャ不一致
                    {
                        uiResultStatus = binlogFile.ReadUInt32(fs);
                    }
                }
                // Revision 2 and later store the two limits; older logs store the single spec
                // value in their place.
                if (uiRev >= 2)
                {
                    //Limit
                    m_LimitLow = (float)binlogFile.ReadUint32ToFloat(1, fs);
                    m_LimitHi = (float)binlogFile.ReadUint32ToFloat(1, fs);
                }
                else
                {
                    m_specVal = (float)binlogFile.ReadUint32ToFloat(1, fs);
                }
                // The head count is one byte and sizes all the per-head arrays below.
                byte HDnum = binlogFile.ReadByte(fs);							//Ver2.24 HD数  1Byte化に対応

                // The item size is read to move past it; the per-head data follows.
                uint itmSizeAll = binlogFile.ReadUInt32(fs);	//アイテムのサイズ

                // Existing arrays are replaced by new ones sized to the logged head count.
                m_iNumHeads = (int)HDnum;
                m_iHdAmp = new int[(int)HDnum];
                m_iHdAmpIni = new int[(int)HDnum];
                m_dHdAmpPer = new float[(int)HDnum];

                //詳細データ
                //HD毎のAmp値
                for (i = 0; i < HDnum; i++)
                {
                    m_iHdAmp[i] = (int)binlogFile.ReadUInt32(fs);
                }
                //HD毎の初期 or MFG値
                for (i = 0; i < HDnum; i++)
                {
                    m_iHdAmpIni[i] = (int)binlogFile.ReadUInt32(fs);
                }
                //HD毎のAmp値の規格比(%）
                for (i = 0; i < HDnum; i++)
                {
                    // Revision 5 and later are read with argument 1, and older ones with argument
                    // 0.
                    if (uiRev >= 5)
                    {
                        //%*100は会社独自の記法
                        m_dHdAmpPer[i] = (float)binlogFile.ReadUint32ToFloat(1, fs);
                    }
                    else
                    {
                        m_dHdAmpPer[i] = (float)binlogFile.ReadUint32ToFloat(0, fs);
                    }
                }

                //HD毎の判定結果
                m_bHdPF = new bool[(int)HDnum];

                if (uiRev >= 3) //2010/1/5 Rev3.23 FUJIシグネチャ不一致
                {
                    for (i = 0; i < HDnum; i++)
                    {
                        if (binlogFile.ReadByte(fs) == 0)
                        {
                            m_bHdPF[i] = true;
                        }
                    }
                }
                else
                {
                    //判定再現記述
                    for (i = 0; i < HDnum; i++)
                    {
                        // Logs older than revision 3 have no flags, so they are rebuilt: a head
                        // passes only when non-zero and above m_specVal. With a spec of 60, 60
                        // fails and 61 passes.
                        if (m_dHdAmpPer[i] != 0)
                        {
                            if (m_dHdAmpPer[i] <= m_specVal)
                            {
                                m_bHdPF[i] = false;
                            }
                            else
                            {
                                m_bHdPF[i] = true;
                            }
                        }
                        else
                        {
                            m_bHdPF[i] = false;

                        }
                    }
                }

                // Revision 4 added the asym and BER raw areas; revision 11 adds the amplitude area
                // after them.
                if (uiRev >= 4) //2011/2/9
                {
                    //詳細データ
                    //HeadAsym使用エリアローデータ（det0)
                    bHeadAsymRawData = new byte[512];
                    for (i = 0; i < bHeadAsymRawData.Length; i++)
                    {
                        bHeadAsymRawData[i] = (byte)(binlogFile.ReadByte(fs));
                    }

                    //BER使用エリアローデータ（det0)
                    bBERRawData = new byte[512];
                    for (i = 0; i < bBERRawData.Length; i++)
                    {
                        bBERRawData[i] = (byte)(binlogFile.ReadByte(fs));
                    }
                }

                //HeadAmp使用エリアローデータ
                if (uiRev >= 11)
                {
                    bAMPRawData = new byte[512];
                    for (i = 0; i < bAMPRawData.Length; i++)
                    {
                        bAMPRawData[i] = (byte)(binlogFile.ReadByte(fs));
                    }
                }

                // Revision 6 adds the two area statuses and revision 7 the three counts, in writer
                // order.
                if (uiRev >= 6) //2011/2/9
                {
                    //HeadAsym使用エリアステータス
                    uiAsymStatus = (uint)binlogFile.ReadUInt32(fs);

                    //BER使用エリアステータス
                    uiBERStatus = (uint)binlogFile.ReadUInt32(fs);
                }

                if (uiRev >= 7) //2011/2/18
                {
                    //Soft Reset繰り返しによるValue改善確認の為の処理
                    iMeasurementPassCount = (int)binlogFile.ReadUInt32(fs);
                    iAsymMeasurementCount = (int)binlogFile.ReadUInt32(fs);
                    iBERMeasurementCount = (int)binlogFile.ReadUInt32(fs);
                }

                // Revision 8 adds five read statuses, revision 9 the MFGP status, and revision 10
                // the BER check byte and the two ERP statuses.
                if (uiRev >= 8) //2011/2/18
                {
                    //予約領域リードステータス
                    usRdRsvAreaStatus = (ushort)binlogFile.ReadUInt16(fs);
                    usHLRCRdStatus = (ushort)binlogFile.ReadUInt16(fs);
                    usZONERdStatus = (ushort)binlogFile.ReadUInt16(fs);
                    usHACMRdStatus = (ushort)binlogFile.ReadUInt16(fs);
                    usBERMRdStatus = (ushort)binlogFile.ReadUInt16(fs);
                    if (uiRev >= 9)
                    {
                        usMFGPRdStatus = (ushort)binlogFile.ReadUInt16(fs);	//ver1.0.0.10
                    }
                    if (uiRev >= 10)
                    {
                        //判定用（バイト毎に色付け用）
                        m_CheckBER = (byte)binlogFile.ReadByte(fs);

                        //Ver.2.48 2011/11/9
                        iGETERPStatus = (int)binlogFile.ReadUInt32(fs);
                        iSETERPStatus = (int)binlogFile.ReadUInt32(fs);
                    }
                }

                // Revision 5 and later carry the command list. Entries are appended to
                // m_alCommandLIst, which is not cleared first.
                if (uiRev >= 5)
                {//Ver.2.48 2011/11/10
                    //アイテム「命令」
                    uint pwCommandNo = binlogFile.ReadUInt32(fs);		//命令数
                    for (int k = 0; k < pwCommandNo; k++)
                    {
                        byte[,] tagCommandLog = binlogFile.ReadByteOfTwoDimensions(fs);
                        m_alCommandLIst.Add(tagCommandLog);
                    }
                }
            }
            else
            {
                // A log shorter than its stated size is reported as 1, and this step's fields stay
                // untouched.
                rt = 1;
            }



            return (rt);
        }

        //CSVデータを保存
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // Hands the whole step to the CSV writer, which reads its fields.
            logCSV.AddStepResult(this);
        }

        #region Definitions
        /// <summary>L1 main codes of the head amplitude judgement. JudgeL1MainCode keeps the
        /// smallest code found, so the order of the values is the priority of the checks.</summary>
        protected enum CFGCode : ushort
        {
            /// <summary>
            /// Chosen when there are no percentages, or a zero percentage, together with busy
            /// status 4.
            /// </summary>
            HA1HD0BUSY = 0x0601,
            HA1HD0Fail = 0x0602,
            HA1LOWER30 = 0x0603,
            HA1LOWER70 = 0x0604,
            HA1OVER170 = 0x0605,
            HA1OVER130 = 0x0606,
        }

        /// <summary>Step error code: completed, plus the warning or failure part.</summary>
        protected enum STTSResult : ushort
        {
            /// <summary>
            /// Combined by addition into ErrCode: 0x01 marks a warning and 0x03 a failure.
            /// </summary>
            COMPLETE = 0x00,
            ERR_WARNING = 0x01,
            ERR_FAIL = 0x03,
        }

        /// <summary>
        /// Step code placed in ErrorStepCode and passed to both binary log header writes, so
        /// records of this step carry it.
        /// </summary>
        protected enum TSTCode : ushort
        {
            HeadAmpCur = 0xF060,
        }
        #endregion
    }
}
