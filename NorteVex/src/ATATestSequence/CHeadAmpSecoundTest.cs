/*
 * Runs the second head-amplitude check of an ATA test sequence on top of the CHeadAmp base, using
 * its helpers and fields throughout. ExcuteHeadAmpTest initialises the device and reads the
 * per-head amplitudes. It judges each amplitude against m_LimitLow and m_LimitHi, lets a
 * product-specific L1 judge add its verdict, then applies model overrides for one product type.
 * The outcome lands in m_StepResult, uiResultStatus, rslt and m_iRsltCode, with log text appended
 * to m_strErrMsg. The parameterless constructor assigns nothing and skips InitParam.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;


namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// Summary description for CHeadAmpSecoundTest.
	/// </summary>
    public sealed class CHeadAmpSecoundTest : CHeadAmp
    {
        //===============================================================================================
        public CHeadAmpSecoundTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            //Set Item Number
            m_StepResult.StepNumber = (byte)OptionStepNumber.HeadAmp2nd;		//Head Amp Second
            // ErrCodeOption starts as the step number in two hex digits, e.g. step 5 gives "05";
            // each run later overwrites it.
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        public CHeadAmpSecoundTest()
        {
            
        }
        //===============================================================================================
        public override int ExcuteHeadAmpTest()
        {
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new System.Collections.ArrayList();
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.CheckHeadAmp;
            int Num, i;
            // A DeviceInit result of 2 is treated as a busy drive: nothing is measured and the
            // outer else branch reports status 30.
            int alarmChk = DeviceInit();
            if (alarmChk != 2)
            {
                alarmChk = GetHeadAmp();
                // The raw GetHeadAmp code becomes the initial status; later steps may replace it
                // with 1, 20 or 21.
                uiResultStatus = (uint)alarmChk;
                if (alarmChk == 20 || alarmChk == 21 || alarmChk == 22)//20:OK,21:NG,but Accept;22:NG
                {
                    // For codes 20 to 22 no per-head judging runs; only the log text is kept and
                    // every error field is cleared.
                    m_strErrMsg.Append(GetHeadAmpLog(alarmChk));
                    rslt = 2;//温度条件が満たされていない場合は、should not testableでリトライする
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCodeL10_main = 0;
                    m_StepResult.OptionRunFlag = 0;
                }
                else
                {
                    // Num comes from m_iHdAmp, but m_dHdAmpPer and the new m_bHdPF are also
                    // indexed up to Num.
                    Num = m_iHdAmp.Length;
                    rslt = HGDefine.TEST_RESULT_PASS;
                    // Only code 0 keeps the PASS verdict; every other code starts as NG with
                    // ErrCode 0x03 before the per-head limits are checked.
                    if (alarmChk == 0)
                    {
                        m_StepResult.ErrCode = 0;
                        m_StepResult.TestStopFlag = 0;
                    }
                    else if (alarmChk == 4)
                    {
                        m_StepResult.TestStopFlag = 0;
                        m_StepResult.ErrCode = 0x03;
                        rslt = HGDefine.TEST_RESULT_NG;
                    }
                    else
                    {
                        m_StepResult.TestStopFlag = 0;
                        m_StepResult.ErrCode = 0x03;
                        rslt = HGDefine.TEST_RESULT_NG;
                    }

                    m_bHdPF = new bool[Num];
                    for (i = 0; i < Num; i++)
                    {
                        if (m_dHdAmpPer[i] != 0)//找出有抓到值的
                        {
                            // Both limits fail inclusively: with limits 80 and 120, readings of 80
                            // and 120 fail and 100 passes. A failing head sets ErrCode 87 and
                            // status 1, so the final block changes TestStopFlag from 1 to 17
                            // unless a model override below resets the status.
                            if (m_dHdAmpPer[i] <= m_LimitLow)
                            {
                                m_bHdPF[i] = false;
                                rslt = HGDefine.TEST_RESULT_NG;
                                m_StepResult.ErrCode = 87;
                                m_StepResult.TestStopFlag = 1;
                                m_StepResult.OptionRunFlag = 0xFF;
                                uiResultStatus = 1;
                            }
                            else if (m_dHdAmpPer[i] >= m_LimitHi)
                            {
                                m_bHdPF[i] = false;
                                rslt = HGDefine.TEST_RESULT_NG;
                                m_StepResult.ErrCode = 87;
                                m_StepResult.TestStopFlag = 1;
                                m_StepResult.OptionRunFlag = 0xFF;
                                uiResultStatus = 1;
                            }
                            else
                            {
                                m_bHdPF[i] = true;
                            }
                        }
                        else
                        {
                            // A zero reading marks the head failed in m_bHdPF but leaves rslt and
                            // the error fields untouched.
                            m_bHdPF[i] = false;
                        }
                    }
                    // L1 Main code
                    if (m_Hddinfo.ProductType == (int)HDDType.eHDD_QUALENIX) //QUALENIX
                    {
                        // The judge writes the L1 main code into m_StepResult through ref; a
                        // non-zero return forces the same NG fields as a limit failure without
                        // changing uiResultStatus.
                        if (JudgeL1MainCode_Qualenix(ref m_StepResult.ErrCodeL10_main, alarmChk) != TEST_RESULT_SUCCESS)
                        {
                            rslt = HGDefine.TEST_RESULT_NG;
                            m_StepResult.ErrCode = 87;
                            m_StepResult.TestStopFlag = 1;
                            m_StepResult.OptionRunFlag = 0xFF;
                        }
                    }
                    else
                    {
                        if (JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, alarmChk) != TEST_RESULT_SUCCESS)
                        {
                            rslt = HGDefine.TEST_RESULT_NG;
                            m_StepResult.ErrCode = 87;
                            m_StepResult.TestStopFlag = 1;
                            m_StepResult.OptionRunFlag = 0xFF;
                        }
                    }
                    //EF & EFP温度为20度时，直接做Second Head Amp Test可得到Head Bypass数据及superNicole(TS90370-EA75-V2)、45NLow BFI3(TS90370-EA87-V2)
                    //有温度就出数据，是否满足规格（20-22度）不判HIT;
                    if (m_Hddinfo.ProductType == (int)HDDType.eHDD_NORRATIX)
                    {
                        // For the listed models everything judged above is discarded: rslt becomes
                        // 2, all error fields are cleared and the status is 21 or 20, so the final
                        // block writes "0000" even after a limit failure. Other model types keep
                        // the judged result.
                        switch (m_Hddinfo.ModelType)
                        {
                            case ((int)MODEClType.NORRATIX_TYPE_EF1):
                            case ((int)MODEClType.NORRATIX_TYPE_EF3):
                            case ((int)MODEClType.NORRATIX_TYPE_EFP1):
                            case ((int)MODEClType.NORRATIX_TYPE_EFP3):
                                rslt = TEST_RESULT_SHOULD_NOT_TESTABLE;
                                m_StepResult.ErrCode = 0;
                                m_StepResult.TestStopFlag = 0;
                                m_StepResult.ErrCodeL10_main = 0;
                                m_StepResult.OptionRunFlag = 0;
                                uiResultStatus = 21;
                                break;
                            case ((int)MODEClType.NORRATIX_TYPE_SL2):
                            case ((int)MODEClType.NORRATIX_TYPE_GS21):
                                rslt = TEST_RESULT_SHOULD_NOT_TESTABLE;
                                m_StepResult.ErrCode = 0;
                                m_StepResult.TestStopFlag = 0;
                                m_StepResult.ErrCodeL10_main = 0;
                                m_StepResult.OptionRunFlag = 0;
                                uiResultStatus = 20;
                                break;
                        }
                    }
                    // The log text is built from the original GetHeadAmp code, not from the status
                    // as changed by judging.
                    m_strErrMsg.Append(GetHeadAmpLog(alarmChk));
                }
                // The L1 code is added to ErrCodeList after all overrides, so an overridden model
                // records 0.
                m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                DeviceInit();
            }
            else {
                rslt = TEST_RESULT_SHOULD_NOT_TESTABLE;
                m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
                uiResultStatus = 30;
            }
            m_StepResult.TestEndTime = System.DateTime.Now;
            // Any status outside 0, 20, 21 and 22 (1 from a limit failure, 30 from a busy drive,
            // or another GetHeadAmp code) sets TestStopFlag 17 and appends D0 to the step number,
            // e.g. step 5 gives "05D0"; otherwise the option code is "0000".
            if (uiResultStatus != 0 && uiResultStatus != 21 && uiResultStatus != 20&& uiResultStatus != 22)
            {
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)0xD0).ToString("X2");
                m_StepResult.TestStopFlag = 17;
            }
            else
            {
                m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
            }
            SaveBinaryLog();
            // The L1 code and list are cleared only after SaveBinaryLog, ready for the next run.
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new System.Collections.ArrayList();
            // The verdict (1 pass, 2 should-not-testable, 3 NG) is stored in m_iRsltCode. The
            // caller receives the raw GetHeadAmp code instead, or 2 when the drive was busy.
            m_iRsltCode = rslt;
            return alarmChk;
        }

        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            
        }

        #region Definitions
        /// <summary>
        /// Return value of the L1 judges that means success.
        /// </summary>
        private const int TEST_RESULT_SUCCESS = 0;
        /// <summary>
        /// Same value as the literal 2 used for the 20 to 22 codes.
        /// </summary>
        private const int TEST_RESULT_SHOULD_NOT_TESTABLE = 2;

        private static class HGDefine
        {
            public const int TEST_RESULT_PASS = 1;
            public const int TEST_RESULT_NG = 3;
        }

        private enum HDDType
        {
            eHDD_QUALENIX = PRODUCT_ODAWARA,
            eHDD_NORRATIX = PRODUCT_TORBETIX,
        }

        /// <summary>Model types whose head amplitude is logged but not judged (CHeadAmp reports
        /// them with status 21 and 20).</summary>
        private enum MODEClType
        {
            NORRATIX_TYPE_EF1 = 7,
            NORRATIX_TYPE_EF3 = 14,
            NORRATIX_TYPE_EFP1 = 23,
            NORRATIX_TYPE_EFP3 = 0x107,
            NORRATIX_TYPE_SL2 = 12,
            NORRATIX_TYPE_GS21 = 20,
        }
        #endregion
    }
}
