/*
 * Runs the defect-map step a second time under its own step number. It keeps the base list reading
 * and limit check, but appends log text only on success, turns any error into a log-only stop with
 * a combined option code, and clears the main error code after the binary log is written. It adds
 * nothing to the CSV log.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelviNor;
using NorteVex.Common;

namespace NorteVex.SCSITestSequence
{
    public class SCSIDefectDataSecond : SCSIDefectData
    {
        /// <summary>Step number of the second run, and its ErrCodeOption code (low byte of 0xF260).</summary>
        public enum TestCodeStep
        {
            H010X_DEFECT = 0x60,
            H010_DEFECT_2Times = 164,
        }


        /// <summary>
        /// The base parameterless constructor runs first and sets nothing, so this one assigns
        /// every field itself. StepNumber 164 gives an ErrCodeOption of "A4".
        /// </summary>
        public SCSIDefectDataSecond(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            Console.WriteLine(m_Hddinfo.SerialNo + "_[ Start Defect Class ]");

            InitParam();
            m_StepResult.StepNumber = (int)TestCodeStep.H010_DEFECT_2Times;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
            m_DefectList = new ArrayList();
            m_GList = new ArrayList();
            m_PList = new ArrayList();

            m_uiTransByte = 0xffff;
        }

        public override int ExcuteCheckDefectMap()
        {
            int iRet = 0;
            int iStatus;
            double dSpcVl;

            #region Test Result Date initial

            m_StepResult.TestStartTime = DateTime.Now;
            // TestStepCode resolves to the base class's nested enum, so ErrorStepCode matches the
            // base step's code; this class's own numbers are in TestCodeStep.
            m_StepResult.ErrorStepCode = (uint)TestStepCode.H010X_DEFECT;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            #endregion

            dSpcVl = (double)Convert.ToDouble(m_SpecList[0]);
            this.m_SpecVal = dSpcVl;

            iStatus = GetDefectData(m_GorPList);
            if (iStatus == 0)
            {
                //Defect List Specification
                if (dSpcVl != 0)
                {
                    if (m_GList.Count >= dSpcVl)
                    {
                        m_StepResult.ErrCode = 0x74;
                        m_StepResult.TestStopFlag = 1;
                        iRet = 3;
                    }
                    else
                    {
                        m_StepResult.ErrCode = 0;
                        m_StepResult.TestStopFlag = 0;
                        iRet = 1;
                    }
                }
                else
                {
                    iRet = 1;
                }
                // Unlike the base, log text is added only when every read succeeded, so a command
                // failure adds no text.
                m_strErrMsg.Append(GetDefectMapLog(iStatus));
            }
            else if (iStatus == 1) // CMD Fail
            {
                m_StepResult.TestStopFlag = 0;
                m_StepResult.ErrCode = 3;
                m_StepResult.ErrCodeL10_main = 1552;
                iRet = 1;
            }
            else
            {
                m_StepResult.ErrCodeL10_main = 1553;
                m_StepResult.TestStopFlag = 0;
                m_StepResult.ErrCode = 0;
                iRet = 1;
            }

            #region Test Result Decision

            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
            #endregion

            m_StepResult.TestEndTime = DateTime.Now;

            // Any error gives "A4" plus "60", which is "A460", and the JustLog flag replaces the
            // stop flag 1 that the limit check set. A pass gives "0000".
            if (m_StepResult.ErrCode != 0 || m_StepResult.ErrCodeL10_main != 0)
            {
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)(TestCodeStep.H010X_DEFECT)).ToString("X2");
                m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.JustLog;
            }
            else
            {
                m_StepResult.ErrCodeOption = ((ushort)(0)).ToString("X4");
            }

            // The binary log captures the codes as they stand here. The main code and its list are
            // then cleared, while ErrCode and ErrCodeOption keep their values.
            SaveBinaryLog();
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            m_iRsltCode = iRet;
            return iStatus;
        }

        /// <summary>
        /// Left empty, so the second run adds no counts to the CSV log.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
        }
    }
}
