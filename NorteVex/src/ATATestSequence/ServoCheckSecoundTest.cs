/*
 * Runs the second servo check step of an ATA drive test sequence on top of the ServoCheck base.
 * The main constructor binds the IO handle, port and drive info and puts the step number into the
 * error code option. ExcuteSERVOCHECK then initializes the device, measures servo data when a head
 * count is known, records the step result code, resets a drive whose status check fails, and fills
 * the step result, logs and progress. State flows through fields shared with the base class, such
 * as m_StepResult, m_strErrMsg and uiServoStatus.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using System.Collections;

namespace NorteVex.ATATestSequence
{
    public sealed class ServoCheckSecoundTest : ServoCheck
    {
        public ServoCheckSecoundTest(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;

            InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.ServoCheck2nd;//エラーコードのStepNoを設定
            // The step number is written as two hex digits; for example, step 10 gives "0A".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");//オペコード拡張仕様
        }

        /// <summary>
        /// Leaves the IO handle, port and drive info unset and skips InitParam and the step number
        /// setup.
        /// </summary>
        public ServoCheckSecoundTest()
        {

        }

        public override int ExcuteSERVOCHECK()
        {
            int iRet = 0;
            int ret = 0;

            m_Progress = 0;
            //エラーステップコードを設定
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.ServoTest;

            //エラーコードリストを初期化
            m_StepResult.ErrCodeList = new ArrayList();



            //Device側の初期化
            ret = DeviceInit();
            // A DeviceInit result of 2 takes the busy branch, where no measurement runs, iRet
            // stays 0 and rslt is set to 2.
            if (ret != 2)
            {
                //Headの数が0なら、ログを残してメソッドの終了
                if (m_Hddinfo.ziData.uiNumPhyHd == 0)
                {
                    m_strErrMsg.Append("      Failed to obtain the numbers of head." + "\r\n");
                    uiServoStatus = 4;

                }
                else
                {
                    iRet = this.GetServoMeasurement();
                    m_strErrMsg.Append(GetServoLog(iRet));

                    //測定成功時にのみ、36に選択するショック変位量を計算
                    if (iRet == (int)ERR_CODE.ERR_NONE)
                    {
                        JudgeDiskShift();
                    }
                }
                rslt = SetStepErrorCode(iRet);
                m_StepResult.TestEndTime = System.DateTime.Now;

                // The status check runs after rslt and the end time are recorded, so a soft reset
                // here does not change the reported result.
                ret = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));

                if (ret != (int)ERR_CODE.ERR_NONE)
                {
                    //ステータスレジスタがBusy状態だったので、RESETコマンドを発行
                    IssueSoftReset();
                }
            }
            else
            {
                //Device init busy
                uiServoStatus = 5;
                rslt = 2;
                m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");

            }
            m_Progress = 0.9;
            m_Status = (byte)iRet;

            // Status 4 (no heads) or 5 (busy) gives the step hex followed by 213 as two hex
            // digits, plus stop flag 17.
            if (uiServoStatus != (uint)ERR_CODE.ERR_NONE)
            {
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)213).ToString("X2");
                m_StepResult.TestStopFlag = 17;
            }
            else
            {
                //エラーに関しない
                m_StepResult.ErrCodeOption = ((ushort)ERR_CODE.ERR_NONE).ToString("X4");
            }
            SaveBinaryLog();
            GetServoStructForTAB();
            m_StepResult.ErrCodeL10_main = (int)ERR_CODE.ERR_NONE;//下4桁の作成：正常終了

            //Reset error code list （上位1ケタの作成に使われて入れるので、初期化しておく）
            m_StepResult.ErrCodeList = new ArrayList();
            // rslt is stored as the result code, while the method returns the raw measurement code
            // iRet.
            m_iRsltCode = rslt;
            m_Progress = 1;
            return iRet;
        }

        /// <summary>
        /// Adds nothing to the CSV log for this step.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
        }
    }
}
