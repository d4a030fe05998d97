/*
 * Repeats the head amp measurement through the base class, reusing its measurement, judging, text
 * log and binary log, and adds a two-part option error code for this step. The constructor stamps
 * the step number into the result. After judging, the option code becomes the step number followed
 * by D0 on a not-supported, force-ended or non-zero L1 outcome, or "0000" otherwise. Once the
 * binary log is written, the L1 code and its list are cleared, and the CSV hook adds no row.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    public class SCSIHeadAmpSecondTest : SCSIHeadAmp
    {
        /// <summary>
        /// The value written to the option code when the run passes; formatted with X4 it gives
        /// "0000".
        /// </summary>
        public static class ErrorSet
        {
            public const int RETURN_NORMAL = 0;
        }


        public SCSIHeadAmpSecondTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info){

            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            this.InitParam();

            // Qualenix232
            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.HeadAmp2nd;
            // Until ExcuteHeadAmpTest finishes, the option code is only the step number as two hex
            // digits.
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        //--------------------------------------------------------------
        /// <summary>
        /// SCSIヘッドアンプテストメイン
        /// </summary>
        //--------------------------------------------------------------
        public override int ExcuteHeadAmpTest()
        {
            int iRslt;
            int i;
            int iHdNum;
            int iRetRslt = 0;

            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_HeadAmp;

            // GetHeadAmp fills the per-head arrays and percentages that the judging below reads,
            // and its raw status becomes this method's return value.
            iRslt = GetHeadAmp();
            if (iRslt == SCSIAttribute.RETURN_NOT_SUPPORT)
            {
                m_strErrMsg.Append(GetHeadAmpLog(iRslt));
                m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                m_StepResult.ErrCode = 0;
                iRetRslt = 4;
            }
            else if (iRslt == SCSIAttribute.RETURN_FORCEEND)
            {
                // Unlike the base class, a force-end here leaves ErrCodeL10_main at 0. Only
                // JudgeL1MainCode on the other path can set it.
                m_strErrMsg.Append(GetHeadAmpLog(iRslt));
                m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                m_StepResult.ErrCode = 0;
                iRetRslt = 4;

            }
            else
            {
                iHdNum = m_iHdAmp.Length;


                iRetRslt = 1;
                if (iRslt == SCSIAttribute.RETURN_SUCCESS)
                {
                    iRetRslt = 1;
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                }
                else
                {
                    m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.NonAffStop;
                    m_StepResult.ErrCode = 3;
                    iRetRslt = 1;
                    m_StepResult.TestStopFlag = (byte)StepResultStruct.TestStopFlagBit.AffStop;
                    iRetRslt = 3;
                }


                // PASS/FAILを判定する
                m_bHdPF = new bool[iHdNum];
                // This is the same band as the base class. With m_specVal 50, a head at 150 fails
                // and one at 149.9 passes, and a percentage of 0 (no factory value) always passes.
                for (i = 0; i < iHdNum; i++)
                {
                    if (m_dHdAmpPer[i] != 0.0f)
                    {
                        if (m_dHdAmpPer[i] <= this.m_specVal ||
                             m_dHdAmpPer[i] >= (this.m_specVal + 100))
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

                JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, iRslt);
                m_strErrMsg.Append(GetHeadAmpLog(iRslt));
            }
            // ADD: ErrCodeListに結果を登録する。
            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

            m_StepResult.TestEndTime = DateTime.Now;


            // Qualenix232
            if ( iRetRslt == 4 || m_StepResult.ErrCodeL10_main != 0)
            {
                // A result of 4 covers both not-supported and force-end, so either of them or any
                // non-zero L1 code appends D0; a step number of 0x12 would give "12D0".
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)0xD0).ToString("X2");
                // Stop flag 17 replaces whatever the branches above chose.
                m_StepResult.TestStopFlag = 17;
            }
            else
            {
                m_StepResult.ErrCodeOption = ErrorSet.RETURN_NORMAL.ToString("X4");
            }


            SaveBinaryLog();

            // Odawara42対応
            m_StepResult.ErrCodeL10_main = 0;
            // Clearing after logging means a caller reading m_StepResult sees L1 code 0 and an
            // empty list, whatever the judging found.
            m_StepResult.ErrCodeList = new ArrayList();
            m_iRsltCode = iRetRslt;
            // A caller checking this for 0 sees success even when heads fell outside the band,
            // because head failures change only iRetRslt.
            return iRslt;
        }



        ////////////////////////////////////////////////
        // CSVを作らないので上書き必要
        ////////////////////////////////////////////////
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // Overridden to add nothing, so this second run puts no head-amp row in the CSV.
            return;
        }


    }
}
