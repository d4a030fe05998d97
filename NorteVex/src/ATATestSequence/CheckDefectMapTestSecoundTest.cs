/*
 * Runs the second defect-map check step. It reads the defect map, judges it against a G-list count
 * limit and the JudgeRDMType result, sets step flags and error codes, appends logs, and saves a
 * binary log. The step number is fixed in the device constructor and also forms the option error
 * code.
 */
using System;
using System.Collections;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    public sealed class CheckDefectMapTestSecoundTest : CheckDefectMapTest
    {
        /// <summary>
        /// These assignments run after InitParam, so they replace anything it sets; ErrCodeOption
        /// starts as the step number in two hex digits.
        /// </summary>
        public CheckDefectMapTestSecoundTest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.DefectMapCheck2nd;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Leaves the device, port and drive fields unset.
        /// </summary>
        public CheckDefectMapTestSecoundTest()
        {

        }

        /// <summary>
        /// Returns the GetDefectMap result, which stays 0 when the drive was busy, and stores the
        /// UI result in m_iRsltCode.
        /// </summary>
        public override int ExcuteCheckDefectMap()
        {
            int iRet = 0;
            int iTmpSTatus = 0;
            m_Progress += 0.01;
            m_StepResult.ErrCodeL10_main = (int)0;
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.CheckDefect;
            m_StepResult.ErrCodeList = new ArrayList();
            m_Progress += 0.01;
            double SpecList = Convert.ToDouble(m_SpecList[0]);
            m_Progress += 0.01;
            iTmpSTatus = DeviceInit();
            // A DeviceInit result of 2 skips the whole check and takes the busy branch.
            if (iTmpSTatus != 2)
            {
                iRet = GetDefectMap(m_GorPList);
                m_Progress = 1;
                if (iRet == 0)
                {
                    m_StepResult.TestStopFlag = (byte)0x0000;
                    m_StepResult.ErrCode = (ushort)0x0000;
                    rslt = UIMessage.Pass;

                    // JudgeRDMType fills ErrCodeL10_main and ErrCodeList, and a non-zero return
                    // fails the step.
                    UInt64 ulRet = JudgeRDMType(ref m_StepResult.ErrCodeL10_main, ref m_StepResult.ErrCodeList);
                    if (SpecList != 0)
                    {
                        // Example: with a limit of 100, 120 G-list entries fail with stop flag
                        // 0x0010 whatever ulRet is; with 80 entries only a non-zero ulRet fails,
                        // with stop flag 0x0001.
                        if (m_GList.Count >= SpecList)
                        {
                            m_StepResult.TestStopFlag = (byte)0x0010;
                            m_StepResult.ErrCode = (ushort)0x0074;
                            rslt = UIMessage.Fail;
                        }
                        else if (ulRet != 0)
                        {
                            m_StepResult.TestStopFlag = (byte)0x0001;
                            m_StepResult.ErrCode = (ushort)0x0074;
                            rslt = UIMessage.Fail;
                        }
                    }
                    else if (ulRet != 0)
                    {
                        m_StepResult.TestStopFlag = (byte)0x0001;
                        m_StepResult.ErrCode = (ushort)0x0074;
                        rslt = UIMessage.Fail;
                    }
                    // OptionRunFlag follows the code from JudgeRDMType rather than the pass or
                    // fail result; any non-zero code also sets uiResultStatus to 1.
                    if (m_StepResult.ErrCodeL10_main == 0)
                    {
                        m_StepResult.OptionRunFlag = (ushort)0x0000;
                    }
                    else if (m_StepResult.ErrCodeL10_main == 1313)
                    {
                        m_StepResult.OptionRunFlag = (ushort)0x0020;
                        uiResultStatus = (uint)0x0001;
                    }
                    else
                    {
                        m_StepResult.OptionRunFlag = (ushort)0x0010;
                        uiResultStatus = (uint)0x0001;
                    }
                    // The full logs (defect map, error positions and read errors) are written only
                    // after a successful read.
                    m_strErrMsg.Append(GetDefectMapLog(m_GorPList, iRet, SpecList, rslt));
                    m_strErrMsg.Append(GetErrorPositionDumpLog());
                    m_strErrMsg.Append(GetReaErrorLog());
                }
                else
                {
                    rslt = UIMessage.Fail;
                    m_StepResult.TestStopFlag = (byte)0x0001;
                    m_StepResult.ErrCode = (ushort)0x0003;
                    m_StepResult.OptionRunFlag = (ushort)0x00FF;
                    // A failed read sets stop flag 0x0001 and ErrCode 3, then splits by return
                    // value: 5 is a timeout, while 2 and every other code each add their own L10
                    // code to ErrCodeList.
                    if (iRet == 5)
                    {
                        rslt = UIMessage.TimeOut;
                        uiResultStatus = (uint)0x8000;
                    }
                    else if (iRet == 2)
                    {
                        m_StepResult.ErrCodeL10_main = 1553;
                        m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                        uiResultStatus = (uint)0x0004;
                    }
                    else
                    {
                        m_StepResult.ErrCodeL10_main = 1552;
                        m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                        uiResultStatus = (uint)0x0002;
                    }
                    m_strErrMsg.Append(GetDefectMapLog(m_GorPList, iRet, SpecList, rslt));
                }
                iTmpSTatus = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
                // After any read attempt, a non-passing drive status issues a soft reset.
                if (iTmpSTatus != 0)
                {
                    IssueSoftReset();
                }
            }
            else
            {
                // The busy path records status 0x4000 and a message, and no soft reset is issued.
                rslt = UIMessage.TimeOut;
                uiResultStatus = (uint)0x4000;
                m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
            }
            m_StepResult.TestEndTime = System.DateTime.Now;
            // Example: step number 0x1A with a non-zero status gives ErrCodeOption "1AD6" and stop
            // flag 0x0011; otherwise the option code is "0000".
            if (uiResultStatus != 0)
            {
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + 0xD6.ToString("X2");
                m_StepResult.TestStopFlag = (byte)0x0011;
            }
            else
            {
                m_StepResult.ErrCodeOption = 0x0000.ToString("X4");
            }

            // Saved before the resets below, so the log holds this run's error codes.
            SaveBinaryLog();
            m_StepResult.ErrCodeL10_main = (int)0;
            m_StepResult.ErrCodeList = new ArrayList();
            m_iRsltCode = rslt;
            return iRet;
        }
    }
}
