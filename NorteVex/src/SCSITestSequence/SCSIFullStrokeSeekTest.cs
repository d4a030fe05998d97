/*
 * A full stroke seek test step for one SCSI port built on SCSIReadWriteTest. The constructor
 * records the I/O handle, port and drive info and stamps the step result with the
 * FullStrokeSeekTest step number. SetParameters converts a test condition into the base block
 * size, LBA range, error limit and cycle count, defaulting unset values. RunThread creates a
 * ReadVerify command and runs ExecuteFullStrokeTest, while GetProgress returns the share of cycles
 * done.
 */
namespace NorteVex.SCSITestSequence
{
    using NorteVex.SCSICommands;
    using SelviNor;

    public class SCSIFullStrokeSeekTest : SCSIReadWriteTest
    {
        public SCSIFullStrokeSeekTest(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI, NorteVex.Common.HDDInfoStruct Hddinfo)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
            this.m_Hddinfo = Hddinfo;
            this.InitParam();
            this.m_StepResult.StepNumber = (byte)NorteVex.Common.OptionStepNumberForSrv.FullStrokeSeekTest;
            // ErrCodeOption carries the step number formatted as two hex digits, such as 26 giving
            // "1A".
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
        }

        public override double GetProgress()
        {
            double dProgress = 0;
            // Progress is the ratio of current to maximum cycles, left at 0 when maxCycle is 0 or
            // less.
            if (this.maxCycle > 0)
            {
                dProgress = (double)this.currentCycle / (double)this.maxCycle;
            }
            lock (this)
            {
                return dProgress;
            }
        }

        public override int RunThread()
        {
            // The verify command is recreated for every run and shared with the base routine
            // through cmd.
            this.cmd = new ReadVerify(this.m_aiTest, this.m_piSCSI);
            return this.ExecuteFullStrokeTest();
        }

        public override void SetParameters(NorteVex.Common.TestConditionStruct TestCondition)
        {
            // Sector counts outside 1 to 128 are replaced by 128; a count of 100 is used as is.
            if ((TestCondition.SectorCount == 0) || (TestCondition.SectorCount > 0x80))
            {
                base.SetBlock(0x80);
            }
            else
            {
                base.SetBlock(TestCondition.SectorCount);
            }
            base.SetStartLBA(TestCondition.Start_LBA);
            // End_LBA 0 widens the range to the drive's MaxLBA.
            if (TestCondition.End_LBA == 0)
            {
                TestCondition.End_LBA = this.m_Hddinfo.MaxLBA;
            }
            base.SetEndLBA(TestCondition.End_LBA);
            // A limit of 0 is raised to 1 so the base class never receives a zero limit.
            if (TestCondition.ErrorLimit == 0)
            {
                TestCondition.ErrorLimit = 1;
            }
            base.SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
            this.MaxCycle = TestCondition.TestCycle;
            this.m_IsEnableLog = true;
            this.m_iEndTimeSec = 0;
        }
    }
}
