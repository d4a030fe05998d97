/*
 * Runs the health-log step: reads FIT data and its revision from a QUALENIX drive, formats them
 * into the step message on success, and maps the status to a result code. Other product types get
 * the not-supported status without any drive access.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.Common;
    using NorteVexDirectIO;

    /// <summary>
    /// Test step that reads FIT health data from QUALENIX drives and reports BRILANIX and other drives as
    /// not supported.
    /// </summary>
    public class HealthLog : ATATests
    {
        /// <summary>
        /// Filled by GetFITData through a ref; SetParameters resets it to an empty array.
        /// </summary>
        public string[] FITData;
        public byte FITRev;

        public HealthLog(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
        }

        public override double GetProgress()
        {
            double progress;
            lock (this)
            {
                progress = this.m_Progress;
            }
            return progress;
        }

        public override int RunThread()
        {
            int Sts = ExcuteHealthLog();
            return (Sts);
        }

        /// <summary>
        /// Clears FITData before a run; FITRev keeps its previous value.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            this.FITData = new string[0];
        }

        public int ExcuteHealthLog()
        {
            int Sts = STS_I_CMD_COMPLETE_SUCCESS;
            int retVal = 0;

            string strLog = "";
            this.m_Progress = 0;
            if (this.m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_QUALENIX)
            {
                ATAQualenixTestSequence.QualenixGetFITData qualenixGetFITData = new ATAQualenixTestSequence.QualenixGetFITData(this.m_diTest, this.m_ptAtaIO, this.m_Hddinfo);
                Sts = qualenixGetFITData.GetFITData(ref this.FITData, ref this.FITRev);
                if (Sts == STS_I_CMD_COMPLETE_SUCCESS)
                {
                    strLog += qualenixGetFITData.FITDataLogOut(ref this.FITData, ref this.FITRev);
                }
            }
            else if (this.m_Hddinfo.ProductType == HDDInfoStruct.HDDTYPE_BRILANIX)
            {
                Sts = STS_I_TEST_NOT_SUPPORT;
            }
            else
            {
                Sts = STS_I_TEST_NOT_SUPPORT;
            }

            // Success gives 1, command failure 3 with stop flag 1, busy timeout 3 with stop flag
            // 0, and not supported 2; any other status leaves 0. Both failures set ErrCode 3, and
            // the busy message replaces any earlier text rather than appending.
            if (Sts == STS_I_CMD_COMPLETE_SUCCESS)
            {
                retVal = 0x01;
            }
            else if (Sts == STS_I_CMD_COMPLETE_FAILURE)
            {
                strLog += "      ReadSectors Command Failure!\r\n";
                retVal = 3;
                this.m_StepResult.TestStopFlag = 1;
                this.m_StepResult.ErrCode = 3;
            }
            else if (Sts == STS_I_BSY_TIME_OUT)
            {
                strLog = "      Busy Time Out.\r\n";
                this.m_StepResult.TestStopFlag = 0;
                this.m_StepResult.ErrCode = 3;
                retVal = 3;
            }
            else if (Sts == STS_I_TEST_NOT_SUPPORT)
            {
                retVal = 2;
            }
            this.m_strErrMsg.Append(strLog);
            this.m_Progress = 1;
            this.m_iRsltCode = retVal;
            // Returns the raw status, while m_iRsltCode holds the mapped code.
            return (Sts);
        }
    }
}
