/*
 * Runs a sequential read-verify test whose range comes from test conditions. The constructor
 * stores the DirectIO object, the port and the drive information, calls InitParam and writes the
 * step number into ErrCodeOption as two hex digits. SetParameters turns a TestConditionStruct into
 * the block count, LBA range, error limit, cycle count and flags held by the base class. RunThread
 * builds a ReadVerify command and runs ExecuteReadWriteTest in seek mode 0.
 */
using System;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Sequential read verify test class.
    /// </summary>
    public sealed class ATASeqReadVfy : ATAReadWriteTest
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the ATASeqReadVfy class.
        /// </summary>
        /// <param name="diTest">DirectIO object</param>
        /// <param name="ptAtaIO">PortInfo</param>
        public ATASeqReadVfy(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.SequentialReadVerifyTest;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        #endregion
        #region Method
        public override Int32 RunThread()
        {
            Int32 rslt;
            cmd = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            rslt = this.ExecuteReadWriteTest(0);
            return rslt;
        }
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // A sector count of 0 selects 65535 blocks when Over48BitLBAFlag is set, otherwise
            // 256.
            if (TestCondition.SectorCount == 0)
            {
                if (m_Hddinfo.Over48BitLBAFlag)
                {
                    this.SetBlock(65535);
                }
                else
                {
                    this.SetBlock(256);
                }
            }
            else
            {
                this.SetBlock(TestCondition.SectorCount);
            }

            // A nonzero percent picks a slice of MaxLBA by mode. With MaxLBA 1,000,000 and 10%,
            // mode 0 gives 900,000 to 1,000,000, mode 1 gives 450,000 to 550,000 and mode 2 gives
            // 0 to 100,000. Any other mode keeps the Start_LBA and End_LBA as given.
            if( TestCondition.TestLBAPercent != 0 )
            {
                if (TestCondition.TestLBAPercentIn0Mid1Out2 == 0)
                {
                    TestCondition.Start_LBA = (m_Hddinfo.MaxLBA * (ulong)(100 - TestCondition.TestLBAPercent)) / 100;
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA;
                }
                else if( TestCondition.TestLBAPercentIn0Mid1Out2 == 1)
                {
                    TestCondition.Start_LBA = m_Hddinfo.MaxLBA / 2 - (m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent) / 200;
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA / 2 + (m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent) / 200;
                }
                else if( TestCondition.TestLBAPercentIn0Mid1Out2 == 2)
                {
                    TestCondition.Start_LBA = 0;
                    TestCondition.End_LBA = (m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent) / 100;
                }

                this.SetStartLBA(TestCondition.Start_LBA);
                this.SetEndLBA(TestCondition.End_LBA);
            }
            else
            {
                // Without a percent, End_LBA acts as a length and defaults to MaxLBA when it is 0.
                // With MaxLBA 1,000,000 and a length of 1000, mode 0 tests 999,000 to 1,000,000
                // and mode 1 tests 499,500 to 500,500. Other modes keep Start_LBA as given and use
                // End_LBA as the end.
                if( TestCondition.End_LBA == 0 )
                {
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA;
                }
                if (TestCondition.TestLBAPercentIn0Mid1Out2 == 0)
                {
                    TestCondition.Start_LBA = m_Hddinfo.MaxLBA - TestCondition.End_LBA;
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA;
                }
                else if( TestCondition.TestLBAPercentIn0Mid1Out2 == 1)
                {
                    TestCondition.Start_LBA = m_Hddinfo.MaxLBA / 2 - TestCondition.End_LBA / 2;
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA / 2 + TestCondition.End_LBA / 2;
                }

                this.SetStartLBA(TestCondition.Start_LBA);
                // If the mode 1 arithmetic yields an end of 0, for example with MaxLBA 1 and
                // length 1, the end falls back to MaxLBA.
                if( TestCondition.End_LBA == 0 )
                {
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA;
                }
                this.SetEndLBA(TestCondition.End_LBA);
            }


            // An error limit of 0 is replaced by 5 before it is stored.
            if (TestCondition.ErrorLimit == 0)
            {
                TestCondition.ErrorLimit = 5;
            }
            this.SetMaxErrorNumber((UInt64)TestCondition.ErrorLimit);
            this.MaxCycle = TestCondition.TestCycle;
            Over48BitLBAFlag = m_Hddinfo.Over48BitLBAFlag;
            // Only option value 1 sets FailSkip; any other value leaves it unchanged.
            if (TestCondition.TestOption2 == 1)
            {
                FailSkip = true;
            }
            // Logging is switched on for every run set up here, and m_iEndTimeSec takes the value
            // from GetSMARTSelfTestTime.
            m_IsEnableLog = true;
            this.m_iEndTimeSec = GetSMARTSelfTestTime();
        }
        #endregion
    }
}
