/*
 * Runs, on one drive model (ModelType 0x27) and only when Form1.pSecurityLevel is above 4, three
 * rounds of processor reset, SMART enable, SMART attribute check and idle-immediate. It then
 * disables SMART and records pass or fail with an error code and a binary log.
 * Check_SMART_Attribute passes only when attribute table entry 10 has ID 0xA0 and value 0x64. A
 * failed check or failed command in any round leaves uiResultStatus non-zero, so a later
 * successful round does not clear it. GetProgress reports the m_Progress value that the rounds
 * raise step by step.
 */
using System;
using System.Text;

using NorteVexDirectIO;

using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands ;
using NorteVex.GUI;
using NorteVex.SMARTMODULE;

namespace NorteVex.ATATestSequence
{
    public class FFSFlagEnableCheck : ATATests
    {
        protected uint uiResultStatus = 0;
        protected int rslt = 0;
        protected int drivestatus = 0;
        protected byte Errcnt = 0;
        protected uint[] SMARTBuff;
        protected uint[] uiSMARTBuf;
        protected int iCommandStatus = 0;
        protected uint[] uiWrbuffer = new uint[256];
        protected uint[] uiBuffer = new uint[0];

        public FFSFlagEnableCheck(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();

            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        public FFSFlagEnableCheck()
        {

        }

        public FFSFlagEnableCheck(ref NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }

        public override double GetProgress()
        {
            double dTemp;

            // Reads m_Progress under a lock on this object, because another thread polls the
            // progress while the test runs.
            lock (this)
                dTemp = m_Progress;

            return dTemp;
        }

        public override int RunThread()
        {
            int iRet;
            iRet = ExcuteFFSFuncEnable();
            return iRet;

        }
        /// <summary>
        /// Returns the last command status, or -1 when the drive model or security level check
        /// stops the test before any command.
        /// </summary>
        public int ExcuteFFSFuncEnable()
        {
            int iRet = -1;
            double MaxCnt = 3;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.FFSenalbe;
            m_StepResult.ErrCodeL10_main = 0;

            uiResultStatus = HDD_FUNCTION_SUCCESS;

            if (m_Hddinfo.ModelType == 0x27 && Form1.pSecurityLevel > 0x04)
            {

                // Runs all three rounds with no early exit. A failure in one round does not stop
                // the later rounds.
                for (double Error_cnt = 0; Error_cnt < MaxCnt; Error_cnt++)
                {
                    iRet = MPU_Reset_exe();
                    if (iRet == HDD_FUNCTION_SUCCESS)
                    {
                        iRet = SMART_enable_exe();
                        if (iRet == HDD_FUNCTION_SUCCESS)
                        {
                            // Saved so that a successful attribute check puts back the status from
                            // earlier rounds, instead of hiding an earlier failure.
                            uint uiPrevStatus = uiResultStatus;
                            iRet = Check_SMART_Attribute();
                            if (iRet == HDD_FUNCTION_SUCCESS)
                            {
                                m_strErrMsg.Append(output_Result());
                                if (uiResultStatus == HDD_FUNCTION_SUCCESS)
                                {
                                    uiResultStatus = uiPrevStatus;
                                }
                                iRet = Idle_Immdiate();
                                if (iRet != HDD_FUNCTION_SUCCESS)
                                {
                                    uiResultStatus = 1;
                                }
                                // Progress after each round is 0.233, 0.567 and then 0.9, before
                                // being set to 1 at the end.
                                m_Progress = (Error_cnt + 1) / MaxCnt - 0.1;
                            }
                            else
                            {
                                uiResultStatus = 1;

                            }
                        }
                        else
                        {
                            uiResultStatus = 1;
                        }
                    }
                    else
                    {
                        uiResultStatus = 1;
                    }
                }

                // Runs whatever the rounds returned, and its result is ignored.
                SMART_disable_exe();
            }
            else
            {
                uiResultStatus = 0x8000;
            }

            if (uiResultStatus == HDD_FUNCTION_SUCCESS)
            {
                rslt = PF_RESULT_PASS;
                m_StepResult.ErrCodeOption = ((UInt16)0x0000).ToString("X4");
            }
            else
            {
                rslt = PF_RESULT_FAIL;
                m_StepResult.TestStopFlag = 17;

                // 0x8000 (model or security gate) and 7 (attribute mismatch) both add F0, status 1
                // adds 00, and any other value adds 1E to the step-number prefix.
                switch (uiResultStatus)
                {
                    case 0x8000:
                        m_StepResult.ErrCodeOption += ((byte)0xF0).ToString("X2");
                        break;
                    case 1:
                        m_StepResult.ErrCodeOption += ((byte)0x00).ToString("X2");
                        break;
                    case 7:
                        m_StepResult.ErrCodeOption += ((byte)0xF0).ToString("X2");
                        break;
                    default:
                        m_StepResult.ErrCodeOption += ((byte)0x1E).ToString("X2");
                        break;
                }

            }
            m_Progress = 1;
            m_StepResult.TestEndTime = System.DateTime.Now;
            SaveBinaryLog();
            m_iRsltCode = rslt;

            return iRet;
        }

        /// <summary>
        /// Each call overwrites iRet, so the earlier resets and mode changes do not affect the
        /// result. Only SetOneWordIssue and the final SPC_ModeChange(0) decide what is returned.
        /// </summary>
        public int MPU_Reset_exe()
        {
            int iRet = HDD_FUNCTION_SUCCESS;

            SoftReset SoftReset = new SoftReset(m_diTest);
            iRet = SoftReset.IssueCommand(m_ptAtaIO);
            SPC_ModeChange SPCmod = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo);
            iRet = SPCmod.IssueCommand(0);

            // MPU Reset
            StandbyImmediate StandbyImmediate = new StandbyImmediate(m_diTest);
            iRet = StandbyImmediate.IssueCommand(m_ptAtaIO);  // Standby Immediate
            iRet = SPCmod.IssueCommand(3); //Start clock

            iRet = SPCmod.SetOneWordIssue(0x3FF5E, 0x80);
            if (iRet == HDD_FUNCTION_SUCCESS)
            {
                iRet = SPCmod.IssueCommand(0);
            }
            return iRet;
        }

        /// <summary>
        /// Returns the status of the SMART read, while the attribute test result goes into
        /// uiResultStatus as 0 or 7.
        /// </summary>
        public int Check_SMART_Attribute()
        {
            byte[] SMART_AttributeID = new byte[28];
            byte[] SMART_AttributeData = new byte[28];

            int iret;
            SMARTTest SMARTTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SMARTTest.SecurityLevel = SecurityLevel;
            ATASMART ATASMART = new ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
            stSmartAttr m_sAttrVal;
            iret = ATASMART.SMARTReadAttributeIssue();
            if (iret == HDD_FUNCTION_SUCCESS)
            {
                SMART SMART = new SMART(m_Hddinfo);
                m_sAttrVal = SMART.SMARTReadAttrVal(ATASMART.uiBuffer,false);

                // Copies the first 28 entries of the parsed attribute table.
                for (int attr_id = 0; attr_id < 28; attr_id++)
                {
                    SMART_AttributeID[attr_id] = m_sAttrVal.AV[attr_id].IDNumber;
                    SMART_AttributeData[attr_id] = m_sAttrVal.AV[attr_id].AttrVal;               
                }
                uiResultStatus = HDD_FUNCTION_SUCCESS;
            }
            else
            {
                uiResultStatus = 0x8000;
            }



            // Decides the result from the attribute check alone, overwriting the 0x8000 set on a
            // failed read. A failed read leaves both arrays zero, which gives 7.
            if ((SMART_AttributeID[10] == 0xA0) && (SMART_AttributeData[10] == 0x64))
            {
                uiResultStatus = HDD_FUNCTION_SUCCESS;
            }
            else
            {
                // Status 7 maps to error byte F0 in ExcuteFFSFuncEnable.
                uiResultStatus = 7;
            }


            return iret;
        }

        public int SMART_enable_exe()
        {
            int iRet = -1;
            
            // Passed to SMARTEnableIssue as zero.
            byte uiSetFeature = 0;
            ATASMART ATASMART = new ATASMART(m_diTest, m_ptAtaIO);

            iRet = ATASMART.SMARTEnableIssue(uiSetFeature);


            return iRet;
        }
        public int Idle_Immdiate()
        {
            int iRet = -1;
            IdleImmediate IdleImmediate = new IdleImmediate(m_diTest,ref m_alCommandLIst);
            iRet = IdleImmediate.IssueCommand(m_ptAtaIO);
            return iRet;
        }

        public int SMART_disable_exe()
        {
            int iRet = -1;
            ATASMART ATASMART = new ATASMART(m_diTest, m_ptAtaIO);

            iRet = ATASMART.SMARTDisableIssue();


            return iRet;
        }

        /// <summary>
        /// Reflects uiResultStatus right after Check_SMART_Attribute, so the message shows only the
        /// current round's attribute check.
        /// </summary>
        public StringBuilder output_Result()
        {

            StringBuilder strResult = new StringBuilder();
            if (uiResultStatus != HDD_FUNCTION_SUCCESS)
            {
                strResult.Append("  FFS Status Checking Fail\r\n");
            }
            else
            {
                strResult.Append("  Update Success\r\n");
            }
         
            return strResult;

        } 
    }
}
