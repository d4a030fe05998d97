/*
 * Runs a second SMART self-test log read as its own step, reusing the inherited log read, text
 * report and binary log writer. The sequence is device init, SMART unlock, log sector read and
 * relock, and it leaves one status value in uiResultStatus. The switch turns that value into rslt
 * and the step error fields, and the following block rewrites ErrCodeOption and the stop flag.
 * Both of these run before SaveBinaryLog, which records them. This step adds no CSV data.
 */
using System;
using System.Text;
using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVex.SMARTMODULE;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Second pass of the SMART self-test log read, run as step 0xA4.
    /// </summary>
    public class SMARTRDLOGSECSecoundTest : SMARTRDLOGSEC
    {
        public SMARTRDLOGSECSecoundTest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();

            // ErrCodeOption starts as "A4". On failure ExecuteSMARTRDLOGSEC appends a two-digit
            // hex code to it.
            m_StepResult.StepNumber = (byte)OptionStepNumber.SMARTSelfTestLog2nd;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        /// <summary>
        /// Sets no port, IO objects, step number or ErrCodeOption and does not call InitParam, so
        /// this object cannot issue the commands used by the sequence below.
        /// </summary>
        public SMARTRDLOGSECSecoundTest()
        {
        }

        /// <summary>
        /// Replaces the base sequence. RunThread calls it through the inherited virtual method.
        /// uiResultStatus is not cleared here, so it keeps any value it held before.
        /// </summary>
        public override int ExcuteSMARTRDLOGSEC()
        {
            int iRet = (int)NorteVex.Product.ErrorCode.ASNormalEnd;
            string ErrMessage = "";
            m_Progress = 0;
            m_StepResult.ErrorStepCode = 0xf001;
            m_StepResult.ErrCodeList = new System.Collections.ArrayList();

            // Unlike the first pass, this skips the device/head check and the MBR read, so
            // Buf_MBR0 keeps whatever it held before.
            iRet = this.DeviceInit();

            // DeviceInit returning ASIllegalFlow is the only condition that skips the SMART
            // commands here, since there is no device/head check.
            if (iRet != (int)NorteVex.Product.ErrorCode.ASIllegalFlow)
            {
                SMARTTest objSMARTTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref this.m_alCommandLIst);
                objSMARTTest.SecurityLevel = this.SecurityLevel;
                if (objSMARTTest.SMARTUnLock(ref ErrMessage) == (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                {
                    iRet = ReadLogSector(ref ErrMessage, ref m_Progress);
                    if (objSMARTTest.SMARTLock(ref ErrMessage) != (int)NorteVex.Product.ErrorCode.ASNormalEnd && iRet == (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                    {
                        // 1 << 5 is 0x20, the relock-failed value. It is set only when the read
                        // itself succeeded, so a read failure status from ReadLogSector is kept.
                        uiResultStatus = 1 << 5;
                        uiSMARTLockStatus = objSMARTTest.uiResultStatus;
                    }
                }
                else
                {
                    // 1 << 4 is 0x10, the unlock-failed value. The log is not read and no relock
                    // is attempted.
                    uiResultStatus = 1 << 4;
                    uiSMARTLockStatus = objSMARTTest.uiResultStatus;
                }

                // Runs after every command path, so a drive left in a non-normal status gets a
                // soft reset before the report is built.
                if (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                {
                    IssueSoftReset();
                }
            }
            else if (iRet == (int)NorteVex.Product.ErrorCode.ASIllegalFlow)
            {
                uiResultStatus = 1 << 14;
            }

            StringBuilder txtLog = this.GetSelfTestLog();
            m_strErrMsg.Append(txtLog);
            // Only the STD product type gets the indented copy. Five spaces go in front of the
            // first line and after each "\r\n".
            if (m_Hddinfo.ProductType == (ushort)NorteVex.Product.ProductInformation.ProductType.STD)
            {
                m_strErrMsg_STD.Append("     " + txtLog.Replace("\r\n", "\r\n     "));
                m_strErrMsg_STD.Append("\r\n");
            }

            // Uses the same mapping as the base pass, except that status 0x40 has no case here and
            // would reach default like any other unknown value.
            switch (uiResultStatus)
            {
                case 0x0000:
                    rslt = 1;
                    break;
                case 0x0001:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    break;
                case 0x0004:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.BusyForLogRead;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 0x0002:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.ASFailForLogRead;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 0x0008:
                case 0x0010:
                case 0x0020:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.AbnormalCmd;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                // Illegal flow sets the result only, with no error code added.
                case 1 << 14:
                    rslt = (int)NorteVex.Product.ErrorCode.ASIllegalFlow;
                    break;
                default:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.AbnormalCmd;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
            }
            m_Progress = 1;
            m_StepResult.TestEndTime = DateTime.Now;
            // Any status other than 0 marks the step with stop flag 0x11, which replaces the flag
            // set by the switch. A pass replaces ErrCodeOption with the four-digit normal-end
            // code.
            if (uiResultStatus != (uint)NorteVex.Product.ErrorCode.ASNormalEnd)
            {
                // The step number 0xA4 gives "A4", and the byte value of ASCommandRetryStatsBad
                // adds two more hex digits, giving a four-character code.
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)NorteVex.Product.ErrorCode.ASCommandRetryStatsBad).ToString("X2");
                m_StepResult.TestStopFlag = 0x11;
            }
            else
            {
                // On a pass the step number is dropped, and ErrCodeOption becomes ASNormalEnd as
                // four hex digits.
                m_StepResult.ErrCodeOption = ((ushort)NorteVex.Product.ErrorCode.ASNormalEnd).ToString("X4");
            }
            // SaveBinaryLog writes TestStopFlag, ErrCodeL10_main and rslt, so the 0x11 override
            // and the switch results must be set before this call.
            this.SaveBinaryLog();
            // The error code and list are cleared only after the binary log has been written, so
            // the log keeps them but the step result does not.
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new System.Collections.ArrayList();
            // The step result code comes from the switch above. The return value is the DeviceInit
            // or ReadLogSector code.
            m_iRsltCode = rslt;
            return iRet;
        }

        /// <summary>
        /// CSVファイルに記載する内容を追加
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
        }
    }
}
