/*
 * Runs a SCSI drive's head amplifier test step, judges each head against a spec window, and writes
 * the outcome to a text log and to a binary log that can be read back. ExcuteHeadAmpTest drives
 * the step: GetHeadAmp reads zone information to size the per-head arrays, hands measurement to a
 * product-specific helper, and turns current and initial amp values into percentages. The step
 * then sets pass/fail flags, derives the L1 main error code through JudgeL1MainCode, appends
 * GetHeadAmpLog text and calls SaveBinaryLog. The per-head arrays, m_specVal and the measure
 * cylinders are shared state filled in that order, so the log and save methods need GetHeadAmp to
 * have run first. DecodeBinFile restores the same fields from a saved record, in the byte order
 * that SaveBinaryLog writes them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// Head amp test step built on SCSITests; it fills the inherited m_StepResult, m_Progress,
    /// m_Status, m_iRsltCode and m_strErrMsg for the sequence.
    /// </summary>
    public class SCSIHeadAmp : SCSITests
    {
        /// <summary>
        /// Results of the head amp measurement: 0 done, the ASPI statuses 2 (aborted: busy time out) and
        /// 4 (error), 5 not supported, 6 a model the measurement does not handle.
        /// </summary>
        public static class SCSIAttribute
        {
            public const int RETURN_SUCCESS = 0;
            public const int DRIVE_BUSY_TIMEOUT = 2;
            public const int RETURN_FAILURE = 4;
            public const int RETURN_NOT_SUPPORT = 5;
            public const int RETURN_FORCEEND = 6;
        }

        /// <summary>
        /// Current amp value per head, filled by the product helper; Init sizes it to the physical
        /// head count.
        /// </summary>
        public int[] m_iHdAmp;
        /// <summary>
        /// Initial amp value per head (the MFG column of the log); a 0 here means there is no
        /// reference, and that head's ratio is left at 0.
        /// </summary>
        public int[] m_iHdAmpIni;
        /// <summary>
        /// Current over initial in percent, e.g. 150 over 200 gives 75.0; for ProductType 3,
        /// JudgeL1MainCode later overwrites it with current minus initial.
        /// </summary>
        public float[] m_dHdAmpPer;
        /// <summary>
        /// Per-head verdict, true for pass; one false entry adds a star to that head's log line and
        /// a 1 byte in the binary log.
        /// </summary>
        public bool[] m_bHdPF;
        /// <summary>
        /// Physical head count from the zone information; it keeps its earlier value when the zone
        /// read fails, and 0 suppresses both the ratio calculation and the log table.
        /// </summary>
        public int m_iNumHeads;
        /// <summary>
        /// Lower bound of the pass window used by ExcuteHeadAmpTest; a head passes only when its
        /// ratio lies strictly between this value and this value plus 100.
        /// </summary>
        public float m_specVal;

        /// <summary>
        /// Gain buffers that Init sizes per head; they are read only by DebugOutputHeadAmp.
        /// </summary>
        private Byte[] m_bAGCGain;
        private Byte[] m_bIniGain;

        /// <summary>
        /// Single measure cylinder, shown in the log for models below 302 and always written to the
        /// binary log.
        /// </summary>
        private uint m_uiMeasureCylinder;
        /// <summary>
        /// Per-head measure cylinders, shown in the log for ModelType 302 and up and written as the
        /// last block of the binary log.
        /// </summary>
        private uint[] uiaMeasureCylinder;

        /// <summary>
        /// Stores the ASPI interface, port and drive info that GetHeadAmp later passes to the zone
        /// and product helpers, then runs the inherited InitParam.
        /// </summary>
        public SCSIHeadAmp(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info){

            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            this.InitParam();
        }
        public SCSIHeadAmp(HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
            this.InitParam();
        }

        public SCSIHeadAmp()
        {

        }

        /// <summary>
        /// Reads m_Progress under lock(this), so a caller on another thread sees the value
        /// GetHeadAmp moves from 0 through 0.1 to 1.0.
        /// </summary>
        public override double GetProgress()
        {
            double prog;

            lock (this)
            {
                prog = this.m_Progress;
            }
            return prog;
        }

        public override int RunThread()
        {
            return this.ExcuteHeadAmpTest();
        }

        /// <summary>
        /// Spec1 is read first, but every case of the switch, default included, assigns m_specVal,
        /// so the result depends on ModelType alone: 104 gives 32, 105 gives 64, and every other
        /// model gives 50.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            m_specVal = (float)TestCondition.Spec1;

            switch (m_Hddinfo.ModelType)
            {
                case 104:
                    m_specVal = 32.0f;
                    break;

                case 105:
                    m_specVal = 64.0f;
                    break;

                case 106:
                    m_specVal = 50.0f;
                    break;

                default:
                    m_specVal = 50.0f;
                    break;
            }
        }

        #region 初期化
        //--------------------------------------------------------------
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="NumHeads">ヘッド数</param>
        //--------------------------------------------------------------
        public void Init(Byte NumHeads)
        {
            // Reallocates every per-head array, which also clears values from an earlier run to
            // zero; GetHeadAmp calls it once the zone information gives the head count.
            m_bAGCGain = new Byte[NumHeads];
            m_bIniGain = new Byte[NumHeads];
            m_iHdAmp = new Int32[NumHeads];
            m_iHdAmpIni = new Int32[NumHeads];
            m_bHdPF = new bool[NumHeads];
            m_dHdAmpPer = new float[NumHeads];
            uiaMeasureCylinder = new uint[NumHeads];
        }
        #endregion

        //--------------------------------------------------------------
        /// <summary>
        /// SCSIヘッドアンプテストメイン
        /// </summary>
        //--------------------------------------------------------------
        public virtual int ExcuteHeadAmpTest()
        {
            int iRslt = 0;
            int i;
            int iHdNum;
            int iRetRslt = 0;

            // Resets the step result so that a rerun starts with an empty error list and a zero
            // L10 code.
            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_HeadAmp;

            iRslt = GetHeadAmp();
            // Not supported: no per-head judgment is made, ErrCode stays 0, the L10 code stays 0
            // and the step result is 4.
            if (iRslt == SCSIAttribute.RETURN_NOT_SUPPORT)
            {
                m_strErrMsg.Append(GetHeadAmpLog(iRslt));
                m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                m_StepResult.ErrCode = 0;
                iRetRslt = 4;
            }
            else if (iRslt == SCSIAttribute.RETURN_FORCEEND)
            {
                // Force end sets the L10 code to 1296 directly and skips JudgeL1MainCode and the
                // per-head judgment.
                m_StepResult.ErrCodeL10_main = 1296;
                m_strErrMsg.Append(GetHeadAmpLog(iRslt));
                m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                m_StepResult.ErrCode = 0;
                iRetRslt = 4;

            }
            else
            {
                // Takes the head count from the current amp array, which has zero length after a
                // failed zone read, so the loop below then does nothing.
                iHdNum = m_iHdAmp.Length;

                iRetRslt = 1;
                if (iRslt == SCSIAttribute.RETURN_SUCCESS )
                {
                    iRetRslt = 1;
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                }
                else
                {
                    // Busy time out, command failure and a failed zone read all mark the step
                    // failed (ErrCode 3, AffStop, result 3) before any head is judged.
                    m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                    m_StepResult.ErrCode = 3;
                    iRetRslt = 1;
                    m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.AffStop;
                    iRetRslt = 3;
                }

                // PASS/FAILを判定する
                m_bHdPF = new bool[iHdNum];
                for (i = 0; i < iHdNum; i++)
                {
                    // A ratio of 0.0 means the head had no initial value and counts as pass. With
                    // a spec of 50, a ratio of 50 or 150 fails with ErrCode 87, while 75 passes.
                    if (m_dHdAmpPer[i] != 0.0f)
                    {
                        if ( m_dHdAmpPer[i] <= this.m_specVal ||
                             m_dHdAmpPer[i] >= (this.m_specVal + 100) )
                        {
                            m_bHdPF[i] = false;
                            iRetRslt = 3;
                            m_StepResult.ErrCode = 87;
                            m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.AffStop;

                        }
                        else
                        {
                            m_bHdPF[i] = true;
                        }
                    }
                    else
                    {
                        m_bHdPF[i] = true;
                    }
                }

                // Runs after the pass/fail loop; for ProductType 3 it replaces the ratios with
                // differences, so the log text and the binary log that follow show differences
                // rather than percentages.
                JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, iRslt);
                m_strErrMsg.Append(GetHeadAmpLog(iRslt));
            }

            // ADD: ErrCodeListに結果を登録する。
            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);


            m_StepResult.TestEndTime = DateTime.Now;
            // m_Status keeps the raw GetHeadAmp code and m_iRsltCode the step result (1 pass, 3
            // fail, 4 skipped); SaveBinaryLog writes both, so they must be set before it is
            // called.
            m_Status = (byte)iRslt;
            m_iRsltCode = iRetRslt;
            SaveBinaryLog();
            return iRslt;
        }
        //==============================================================
        /// <summary>
        /// 判定結果の格納
        /// </summary>
        /// <param name="usL1MainCode">L1Mainの格納先</param>
        /// <param name="uiRslt">スレ実行判定結果</param>
        /// <returns>0:正常 1:異常</returns>
        protected int JudgeL1MainCode(ref ushort usL1MainCode, int uiRslt)
        {
            // Returns 1 when the code left in usL1MainCode is nonzero. With no heads it maps busy
            // time out to 1297 and every other status to 1296; otherwise it derives one code per
            // head and keeps the smallest.
            int ret = 0;
            int i, ic;
            ushort us;

            ic = m_dHdAmpPer.Length;
            if (ic == 0)
            {
                if (uiRslt == SCSIAttribute.DRIVE_BUSY_TIMEOUT)
                {
                    usL1MainCode = 1297;
                }
                else if (uiRslt == SCSIAttribute.RETURN_FAILURE)
                {
                    usL1MainCode = 1296;
                }
                else
                {
                    usL1MainCode = 1296;
                }
            }
            else if (uiRslt == SCSIAttribute.RETURN_FORCEEND)
            {
                usL1MainCode = 1296;
            }
            else
            {
                usL1MainCode = 0;
                for (i = 0; i < ic; i++)
                {
                    us = 0;
                    // A zero ratio is coded only for busy time out (1297) or failure (1296).
                    // ProductType 3 is banded on the difference, and other products on the
                    // percentage: below 30 and below 70 give the two low codes, above 170 and
                    // above 130 the two high ones. For example, 85 gives no code and 140 gives the
                    // 1304 code.
                    if (m_dHdAmpPer[i] == 0.0f)
                    {                        
                        if (uiRslt == SCSIAttribute.DRIVE_BUSY_TIMEOUT)
                        {
                            us = 1297;
                        }
                        else if (uiRslt == SCSIAttribute.RETURN_FAILURE)
                        {
                            us = 1296;
                        }

                    }

                    else if (m_Hddinfo.ProductType == 3)
                    {
                        // Current minus initial, e.g. 120 − 100 gives 20 (no code) and 45 − 100
                        // gives −55, which falls in the −50 band.
                        m_dHdAmpPer[i] = m_iHdAmp[i] - m_iHdAmpIni[i];

                        // 上下判定値はここを指定する。
                        if (m_dHdAmpPer[i] <= -60.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1298; }
                        else if( m_dHdAmpPer[i] <= -50.0f ){ us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1300; }
                        else if (m_dHdAmpPer[i] >= 60.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1302; }
                        else if (m_dHdAmpPer[i] >= 50.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1304; }

                    }
                    else if (m_dHdAmpPer[i] < 30.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1298; }
                    else if (m_dHdAmpPer[i] < 70.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1300; }
                    else if (m_dHdAmpPer[i] > 170.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1302; }
                    else if (m_dHdAmpPer[i] > 130.0f) { us = (ushort)ErrorCode.SCSI_STEP_HEADAMP_1304; }

                    if (us != 0)
                    {
                        // The first nonzero code is taken, and a later head replaces it only with
                        // a smaller value.
                        if (usL1MainCode == 0)
                        {
                            usL1MainCode = us;
                        }
                        else if (usL1MainCode > us)
                        {
                            usL1MainCode = us;
                        }

                        // HGSTの最初のシリアル対応
                        if (m_Hddinfo.SerialNo.Substring(0, 2) == "JL" ||
                            m_Hddinfo.SerialNo.Substring(0, 2) == "JM")
                        {
                            // A serial number starting with JL or JM clears any head code;
                            // Substring(0, 2) needs SerialNo to have at least two characters.
                            usL1MainCode = 0;
                        }
                        
                        // [Hendrix開発用] HeadAmpのErrを０にする。
                        if (m_Hddinfo.ModelType == 307)
                        {
                            // ModelType 307 also clears the code, so those drives always report 0
                            // here.
                            usL1MainCode = 0;
                        }


                    }

                }
            }

            // The return value only mirrors usL1MainCode; ExcuteHeadAmpTest ignores it and reads
            // the ref parameter instead.
            if (usL1MainCode != 0)
            {
                ret = 1;
            }

            return ret;
        }

        public int GetHeadAmp()

        {
            // Returns the zone read code if that read fails. Otherwise it returns the code of the
            // product helper: ProductType 3 uses the Qualenix helper, ProductType 5 uses the SJ
            // helper, and any other type keeps the zeroed arrays with code 0.
            int retCode = 0;
            CHSRecord currCHS = new CHSRecord();
            this.m_Progress = 0;
            int i;
            int iHdAmpCnt;
            float fPer;

            // ゾーン情報を取得
            CZoneInformation clZone = new CZoneInformation(m_aiTest, m_piSCSI, m_Hddinfo);
            ZoneInfo currZone = new ZoneInfo();
            if ((retCode = clZone.GetZoneInformation(ref currZone)) == 0)
            {
                m_iNumHeads = (int)currZone.uiNumPhyHd;
                // The head count is cast to byte, so Init sizes the arrays for at most 255 heads.
                Init((byte)m_iNumHeads);
                this.m_Progress = 0.1;

                // 製品種別でクラスを変更する
                if (m_Hddinfo.ProductType == 3)
                {
                    // The helper fills the current and initial arrays in place and moves
                    // m_Progress through the ref argument.
                    SCSIQualenixHeadAmp qualenixHd = new SCSIQualenixHeadAmp(m_aiTest, m_piSCSI, m_Hddinfo);
                    retCode = qualenixHd.GetHeadAmp(ref m_Progress, ref m_iHdAmp, ref m_iHdAmpIni, m_iNumHeads);
                    m_uiMeasureCylinder = qualenixHd.m_uiMeasureCyl;
                }
                else if (m_Hddinfo.ProductType == 5)
                {
                    // ModelType 307 is not measured and is reported as not supported (5).
                    if (m_Hddinfo.ModelType == 307)
                    {
                        // Skip
                        retCode = 5;
                    }
                    else
                    {
                        SCSISJHeadAmp sjSeqHd = new SCSISJHeadAmp(m_aiTest, m_piSCSI, m_Hddinfo);

                        // ゾーン情報のセット
                        sjSeqHd.SetZoneInfo(currZone);

                        // The SJ helper needs the zone information set before measuring.
                        retCode = sjSeqHd.GetHeadAmp_SP(ref m_Progress, ref m_iHdAmp, ref m_iHdAmpIni, m_iNumHeads);
                        if (retCode == SCSIAttribute.RETURN_SUCCESS)
                        {
                            // ModelType 301 reports one cylinder; other models copy per-head
                            // cylinders, which assumes the helper's array is no longer than the
                            // head count.
                            if (m_Hddinfo.ModelType == 301)
                            {
                                m_uiMeasureCylinder = sjSeqHd.m_uiPosCyl;
                            }
                            else
                            {
                                Array.Copy(sjSeqHd.uiaPosCyl, uiaMeasureCylinder, sjSeqHd.uiaPosCyl.Length);
                            }
                        }
                        else if (retCode != SCSIAttribute.RETURN_FORCEEND)
                        {
                            // Any other helper failure except force end becomes not supported, so
                            // busy time out and command failure do not reach the caller from this
                            // branch.
                            retCode = 5;
                        }
                    }
                }
            }
            else
            {
                // After a failed zone read, zero-length arrays let the judgment and log code loop
                // over no heads.
                m_iHdAmpIni = new int[0];
                m_iHdAmp = new int[0];
                m_dHdAmpPer = new float[0];

            }

            // どれかのヘッドアンプが取得できた場合は、残りの値を作る
            // Webデータ出力用に変数を作る。
            if (retCode != SCSIAttribute.RETURN_NOT_SUPPORT && m_iNumHeads != 0)
            {
                // For every result except not supported, the ratio is rebuilt from the current and
                // initial arrays, e.g. 180 / 200 × 100 = 90.0; a head with an initial value of 0
                // gets 0.
                iHdAmpCnt = m_iHdAmpIni.Length;
                
                m_dHdAmpPer = new float[iHdAmpCnt];
                for (i = 0; i < iHdAmpCnt; i++)
                {
                    if (m_iHdAmpIni[i] != 0)
                    {
                        fPer = (float)m_iHdAmp[i] / (float)m_iHdAmpIni[i];
                        fPer *= 100.0f;
                        m_dHdAmpPer[i] = fPer;
                    }
                    else
                    {
                        // LOADされたヘッドアンプ値に０が入っていた時。
                        m_dHdAmpPer[i] = 0;
                    }
                }
            }
            // Progress ends at 1.0 on every path, failures included.
            this.m_Progress = 1.0;

            return retCode;
        }

        ///////////////////////////////////////////////////////////////////////
        //  Function    : GetHeadAmpLog
        //
        //  Description : 結果の表示
        //
        //   Input      : sts    : 動作したかどうか
        //  Output      : 結果文字列
        public string GetHeadAmpLog(int sts)
        {
            // Builds the text for one status. For a nonzero head count it lists the measure
            // cylinders, then one line per head with initial, current, ratio or difference, and a
            // star on fail. The failure, busy and force-end messages then replace that text
            // instead of being added to it; not supported gives only its own line.
            string szRslt = "";

            if (sts != SCSIAttribute.RETURN_NOT_SUPPORT)
            {
                if (m_iNumHeads != 0)
                {

                    // ModelType 302 and up prints one cylinder per head, with the label only on
                    // the first line so the rest align under it.
                    if (m_Hddinfo.ModelType >= 302)
                    {
                        // headごとの測定位置を表示する。
                        for (int i = 0; i < uiaMeasureCylinder.Length; i++)
                        {
                            if (i == 0)
                            {
                                // {0,2:#0} right-aligns the head number in two characters, e.g.
                                // head 3 prints as " 3".
                                szRslt += "        MeasureCylinder HD[" + string.Format("{0,2:#0}", i) + "]  = "
                               + uiaMeasureCylinder[i].ToString("") + "\r\n";

                            }
                            else
                            {
                                szRslt += "                        HD[" + string.Format("{0,2:#0}", i) + "]  = "
                               + uiaMeasureCylinder[i].ToString("") + "\r\n";

                            }
                            
                        
                        }
                    }
                    else
                    {
                        szRslt += "        MeasureCylinder = " + m_uiMeasureCylinder.ToString("") + "\r\n";

                    }
                        
                    // ODAとBDR/SPで文章を変えている。
                    if (m_Hddinfo.ProductType == 3)
                    {
                        // ProductType 3 heads its last column Dif because JudgeL1MainCode has
                        // turned the ratios into differences by the time this runs.
                        szRslt += "        HD    MFG      Current   (Dif)\r\n";
                    }
                    else
                    {
                        szRslt += "        HD    MFG      Current    (%)\r\n";
                    }
                    for (int i = 0; i < m_iHdAmp.Length; i++)
                    {
                        szRslt += "        ";
                        szRslt = szRslt + string.Format("{0,2:#0}", i) + "    ";

                        // A head with no initial value prints dashes for MFG and ratio but still
                        // shows the current value.
                        if (m_iHdAmpIni[i] != 0)
                        {
                            szRslt = szRslt + string.Format("{0,3:##0}", m_iHdAmpIni[i]) + "        ";
                            szRslt = szRslt + string.Format("{0,3:##0}", m_iHdAmp[i]) + "    ";
                            szRslt += string.Format("{0,5:##0.0}", m_dHdAmpPer[i]);
                        }
                        else
                        {
                            szRslt += " -         ";
                            szRslt = szRslt + string.Format("{0,3:##0}", m_iHdAmp[i]) + "    ";
                            szRslt += "   - ";
                        }

                        if (m_bHdPF[i] == false)
                        {
                            szRslt += "  *";
                        }

                        szRslt += "\r\n";

                    }
                }

                if (sts == SCSIAttribute.RETURN_FAILURE)
                {
                    // Assignment, not append, so the head table built above is dropped for this
                    // status.
                    szRslt = "      Head Amp Command Failure.\r\n";
                }
                else if (sts == SCSIAttribute.DRIVE_BUSY_TIMEOUT)
                {
                    szRslt = "      Busy Time Out.\r\n";
                }
                else if (sts == SCSIAttribute.RETURN_FORCEEND)
                {
                    szRslt = "      Check Specification.\r\n";
                }
            }
            else
            {
                if (sts == SCSIAttribute.RETURN_NOT_SUPPORT)
                {
                    szRslt = "      Not Supported with this drive.\r\n";
                }
            }


            return szRslt;
        }

        /////////////////////////////////////////////////////////
        // 便宜のためにSCSIシーケンスの共通情報を記録しておく。
        /////////////////////////////////////////////////////////
        public override void SaveBinaryLog()
        {
            // Writes one HeadAmp record to the drive's binary log. A header is written with an
            // estimated size, then the fields are written in the order DecodeBinFile reads them,
            // and the header is updated with the real length and the offset of the size field.
            int i;
            uint BinaryLogHeader = 2;
            uint HeadAmpLogSize;
            uint ExcuteTimeSize = 41;
            Byte NumHeads;

            NumHeads = (byte)m_iNumHeads;

            BinaryLogFile bl = new BinaryLogFile();
            FileStream fs = (FileStream)bl.Open(m_Hddinfo, m_piSCSI.bPortNum, true);

            long nowPos = fs.Position;
            long TrailPos = 0;
            long sizePos = 16;

            // Estimated size for the sequence part, e.g. 4 heads gives 4 + 64 + 4 = 72 bytes;
            // SaveLogHeaderUpDate later corrects it from the real position.
            HeadAmpLogSize = (uint)(( 4 )                  // 現在HeadAmp
                           + ( 4 * NumHeads * 4 )    // 現在、FACTORY HeadAmpと計算した値1 
                           + ( 4 ));                 // Pass/ﾌｪｲﾙ									      

            // シーケンスヘッダをセーブ
            bl.SaveLogHeader(
                    ExcuteTimeSize + HeadAmpLogSize,  // 第3引数のサイズ
                    (uint)OriginaterCode.SCSI_HeadAmp,                                   // ERRCODE
                    BinaryLogHeader,
                    ExcuteTimeSize,
                    fs);

            // 実行時間関係の保存
            bl.WriteUInt16((UInt16)m_StepResult.ErrCode, fs);                  // ERRCODE
            bl.WriteByte((Byte)m_iRsltCode, fs);                               // リザルトコード
            bl.WriteByte(m_StepResult.TestStopFlag, fs);                       // TestStopFlag																			  
            bl.WriteDateTime(m_StepResult.TestStartTime, fs);                  // HD Test Start Time
            bl.WriteDateTime(m_StepResult.TestEndTime, fs);                    // HD Test Stop Time		
            bl.WriteByte(m_Status, fs);                                        // 終了ステータス


            // シーケンス固有ログの保存
            float sv = Convert.ToSingle(m_specVal);
            // The spec is written through WriteFloatToUInt32 with 1, and DecodeBinFile reads it
            // back through ReadUint32ToFloat with the same 1.
            bl.WriteFloatToUInt32((float)sv, 1, fs);                            // スペック
            bl.WriteByte(NumHeads, fs);

            // Offset of the size field from the record start, passed to SaveLogHeaderUpDate.
            sizePos = fs.Position - nowPos;
            bl.WriteUInt32(HeadAmpLogSize, fs) ;

            // The single cylinder is written for every model; DecodeBinFile reads it only for
            // revision 1 and up.
            bl.WriteUInt32(m_uiMeasureCylinder, fs) ;
            // ここからはHeadAmpの測定結果を記録
            for (i = 0; i < NumHeads; i++)
            {
                bl.WriteUInt32((UInt32)m_iHdAmp[i], fs);
            }

            for (i = 0; i < NumHeads; i++)
            {
                bl.WriteUInt32((UInt32)m_iHdAmpIni[i], fs);
            }
            if (m_Hddinfo.ProductType == 3)
            {
                for (i = 0; i < NumHeads; i++)
                {
                    // ProductType 3 values are differences and are written cast to an integer, so
                    // any fraction is truncated.
                    bl.WriteUInt32((UInt32)m_dHdAmpPer[i], fs);
                }
            }
            else
            {
                for (i = 0; i < NumHeads; i++)
                {
                    bl.WriteFloatToUInt32(m_dHdAmpPer[i], 1, fs);
                }
            }
            // One byte per head, 0 for pass and 1 for fail; this loop and the next follow
            // m_bHdPF's length, so they expect it and uiaMeasureCylinder to have at least NumHeads
            // entries.
            for (i = 0; i < m_bHdPF.Length; i++)
            {
                if (m_bHdPF[i] == true)
                {
                    bl.WriteByte(0, fs);
                }
                else
                {
                    bl.WriteByte(1, fs);
                }

            }

            // Rev=2で追加
            // ヘッドごとの測定位置
            for (i = 0; i < m_bHdPF.Length; i++)
            {
                bl.WriteUInt32(uiaMeasureCylinder[i], fs);
            }

            // Real length of everything written since the record start.
            TrailPos = fs.Position - nowPos;

            bl.SaveLogHeaderUpDate((uint)(TrailPos),
                   (uint)OriginaterCode.SCSI_HeadAmp,
                   BinaryLogHeader,
                   (uint)sizePos,
                   fs);

            // The stream from bl.Open is closed here on success; an exception in the writes above
            // leaves it open.
            fs.Close();
        }

        /////////////////////////////////////////////////////////////////////
        //  Function    : DecodeBinFile
        //
        //  Description : ファイルを読み込み各メンバ変数に値をセットする。
        //
        //   Input      : fs:Streamで定義したファイル, uiSizeAll :シーケンス全体のサイズ,
        //                uiSizeHead: ヘッダ部のみのサイズ, uiOrig:デフォルトを読むｆラグ
        //
        //  Output      : エラー情報
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            // Returns 1 and leaves every field unchanged when fewer than uiSizeAll bytes remain.
            // Otherwise it reads the fields in the order SaveBinaryLog writes them, with revision
            // 1 adding the single cylinder and the pass/fail bytes and revision 2 adding the
            // per-head cylinders.
            uint uiRslt = 0;
            int i;
            BinaryLogFile bl = new BinaryLogFile();

            // HeadAmpの測定回数は可変のため、
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                // 実行時間関係															  
                m_StepResult.ErrCode = bl.ReadUInt16(fs);
                m_iRsltCode = bl.ReadByte(fs);
                m_StepResult.TestStopFlag = bl.ReadByte(fs);
                m_StepResult.TestStartTime = bl.ReadDateTime(fs);
                m_StepResult.TestEndTime = bl.ReadDateTime(fs);
                m_Status = bl.ReadByte(fs);

                // シーケンス特有ログの読み込み
                m_specVal = bl.ReadUint32ToFloat(1, fs);

                // The head count is a single byte, matching the byte written by SaveBinaryLog.
                Byte NumHeads = bl.ReadByte(fs);
                // Read to keep the stream in step; the value itself is not used.
                uint logSize = bl.ReadUInt32(fs);
                if (uiRev >= 1)
                {
                    m_uiMeasureCylinder = bl.ReadUInt32(fs);
                }

                // The arrays are rebuilt from the stored head count, not from any zone
                // information.
                m_iNumHeads = NumHeads;

                m_iHdAmp = new Int32[NumHeads];
                m_iHdAmpIni = new Int32[NumHeads];
                m_dHdAmpPer = new float[NumHeads];
                uiaMeasureCylinder = new uint[NumHeads];

                for (i = 0; i < NumHeads; i++)
                {
                    m_iHdAmp[i] = (Int32)bl.ReadUInt32(fs);
                }

                for (i = 0; i < NumHeads; i++)
                {
                    m_iHdAmpIni[i] = (Int32)bl.ReadUInt32(fs);
                }
                if (m_Hddinfo.ProductType == 3)
                {
                    for (i = 0; i < NumHeads; i++)
                    {
                        // ProductType 3 differences were stored as integers, so they come back
                        // whole.
                        m_dHdAmpPer[i] = (Int32)bl.ReadUInt32(fs);
                    }

                }
                else
                {
                    for (i = 0; i < NumHeads; i++)
                    {
                        m_dHdAmpPer[i] = bl.ReadUint32ToFloat(1, fs);
                    }
                }

                // Pass Faileの判断
                m_bHdPF = new bool[NumHeads];
                if (uiRev >= 1)
                {
                    for (i = 0; i < NumHeads; i++)
                    {
                        // 役：0が合格
                        if (bl.ReadByte(fs) == 0)
                        {
                            // Only a 0 byte sets pass; any other byte leaves the default false,
                            // which is fail.
                            m_bHdPF[i] = true;
                        }
                    }
                }
                else
                {
                    // 上で値を作っているのであとの判定はそこから作る。
                    for (i = 0; i < NumHeads; i++)
                    {
                        // For revision 0 there are no stored verdicts, so they are rebuilt against
                        // the lower bound only: a ratio of 0.0 or at or below the spec fails, and
                        // there is no upper bound.
                        if (m_dHdAmpPer[i] != 0.0f)
                        {
                            if (m_dHdAmpPer[i] <= this.m_specVal)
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

                // The per-head cylinders are read only for revision 2 and up, and stay zero
                // otherwise.
                if (uiRev >= 2)
                {
                    // ヘッドごとの測定位置
                    for (i = 0; i < NumHeads; i++)
                    {
                        uiaMeasureCylinder[i] = bl.ReadUInt32(fs);
                    }
                }
            }
            else
            {
                // Too little data left; the stream position is not moved.
                uiRslt = 1;
            }

            return uiRslt;
        }

        /// <summary>
        /// Hands the current and initial amp arrays to the CSV log through a CHeadAmp; the array
        /// references are shared, so later changes to these arrays are visible there.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // ヘッドアンプだけ使う。
            CHeadAmp hdAmp = new CHeadAmp();

            hdAmp.m_iHdAmp = this.m_iHdAmp;
            hdAmp.m_iHdAmpIni = this.m_iHdAmpIni;

            logCSV.AddStepResult(hdAmp);
        }

        /// <summary>
        /// AGCゲインと初期ゲインのダンプをファイルに出力するデバッグ用コード。
        /// </summary>
        public void DebugOutputHeadAmp(Byte maxHd)
        {

            // Writes the hex dumps of both gain buffers to a fixed file in a Log_HdAmp folder
            // under the application's startup path, replacing any earlier file; CreateDirectory
            // does nothing if the folder already exists.
            StreamWriter sw;
            string spath;
            string strAGCGainDump = "";
            string strIniGainDump = "";

            spath = Application.StartupPath;
            System.IO.Directory.CreateDirectory(spath + "\\Log_HdAmp");
            spath += "\\Log_HdAmp\\" + "Odawara_HeadAmp.txt";
            sw = new StreamWriter(spath, false);
            strAGCGainDump = GetDump512(m_bAGCGain);
            strIniGainDump = GetDump512(m_bIniGain);
            sw.WriteLine(strAGCGainDump);
            sw.WriteLine(strIniGainDump);
            sw.Close();
        }
    }
}
