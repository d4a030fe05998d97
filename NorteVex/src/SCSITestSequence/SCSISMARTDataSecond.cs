using System;
using System.Collections;
using SelviNor;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    ///     SMART Data Reading.
    /// </summary>
    /// <remarks>
    /// Step number
    /// - 31(0x1F)-- SCSISMARTData
    /// - 162(0xA2)-- SCSISMARTDataSecond
    /// Error option
    /// - 1-DataError
    /// - 2-DataGetError
    /// - 4-Not support
    /// - 17-Just for log
    /// - 18-DataGetError and just log
    /// - 34(0x22)-Set Parameter Error
    /// </remarks>
    public class SCSISMARTDataSecond : SCSISMARTData
    {

        /// <summary>
        ///     Ccreate a new instance of the SCSISMARTDataSecond class,using the specified AspiIO objects and port.
        ///     Initialize SMART data.
        /// </summary>
        /// <param name="aiTest">An AspiIO object</param>
        /// <param name="piSCSI">A PortInfo object</param>
        /// <param name="Hdd_info">A HDDInfoStruct object</param>
        public SCSISMARTDataSecond(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();

            #region Common Initialize
            // Step 162 replaces the step number set by InitParam, so this must run after InitParam
            // or the base value would win.
            this.m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.SMARTLog2nd;//Set step number for 2nd S.M.A.R.T. data test Fail infomation offset.
            // ErrCodeOption starts as the two hex digits of the step number, e.g. 162 gives "A2";
            // a failure later appends a second byte to it.
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");//Key.
            #endregion
        }

        #region public override methodes.
        /// <summary>
        /// Records the second SMART read. Only a supported, error-free read passes cleanly; any
        /// other outcome is logged but never stops the test.
        /// </summary>
        public override int ExcuteCheckSMARTAttr()
        {
            int iResult = (int)CommonConstant.RSLT_FAIL;
            int retSts = 0;

            this.m_StepResult.TestStartTime = System.DateTime.Now;
            this.m_StepResult.ErrCodeL10_main = 0;
            // Error step code written for this step; it is a fixed value and not derived from the
            // step number.
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_SMART;
            // A fresh list keeps error codes from an earlier run of this object out of this step
            // record.
            this.m_StepResult.ErrCodeList = new ArrayList();
            retSts = CheckSMARTReadAttribute();
            if (retSts == (int)CommonConstant.STS_NORMAL)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                iResult = (int)CommonConstant.RSLT_PASS;
                this.m_strErrMsg.Append(this.GetSMARTLogText(retSts));
            }
            else if (retSts == (int)CommonConstant.STS_SMARTNOUSE)
            {
                this.m_StepResult.ErrCode = 0;
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                this.m_strErrMsg.Append(this.GetSMARTLogText(retSts));
                iResult = (int)CommonConstant.RSLT_NSUPT;
            }
            else
            {
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.Nothing;
                // A read failure still yields RSLT_PASS, so ErrCode 3 is the only mark the failure
                // leaves in the step record.
                this.m_StepResult.ErrCode = 3;
                this.m_strErrMsg.Append(this.GetSMARTLogText(retSts));
                iResult = (int)CommonConstant.RSLT_PASS;
            }
            this.m_StepResult.TestEndTime = System.DateTime.Now;
            // Not supported or ErrCode set: the key becomes step byte plus D2, e.g. "A2" + "D2" =
            // "A2D2", and the stop flag turns to JustLog so the run goes on.
            if (iResult == (int)CommonConstant.RSLT_NSUPT || this.m_StepResult.ErrCode != 0)//DataError or DataNotSupport.
            {
                this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2") + ((byte)0xD2).ToString("X2");
                this.m_StepResult.TestStopFlag = (byte)Enum_TestStopFlag.JustLog;
            }
            else
                this.m_StepResult.ErrCodeOption = 0.ToString("X4");
            // Runs after the key and stop flag are final, so the binary log gets the finished
            // record.
            this.SaveBinaryLog();

            // Cleared after saving so the next step does not inherit this step's error list.
            this.m_StepResult.ErrCodeL10_main = 0;
            this.m_StepResult.ErrCodeList = new ArrayList();
            this.m_iRsltCode = iResult;
            return retSts;
        }

        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
        }
        #endregion
    }
}
