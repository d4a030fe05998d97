/*
 * Runs the shared read/write loop of SCSIReadWriteTest with a WriteSectors command and argument 0
 * as step 0x11, reporting progress as currentCycle over maxCycle.
 */
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSISeqWriteSct : SCSIReadWriteTest
    {
        public SCSISeqWriteSct(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.SequentialWriteTest_Wr10; //0x11
            
            // Step number 0x11 makes ErrCodeOption start as the text "11".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        // ***********************************************
        // **** GetProgress
        // ***********************************************
        public override double GetProgress()
        {
            double progress = 0.0;

            // A zero maxCycle leaves progress at 0.0 instead of dividing by zero.
            if (maxCycle > 0)
                progress = (double)currentCycle / (double)maxCycle;

            lock (this)
            {
                return progress;
            }
        }        // ***********************************************
        // **** RunThread
        // ***********************************************
        override public int RunThread()
        {
            cmd = new WriteSectors(m_aiTest, m_piSCSI);
            // The data buffer is prepared on the new command with m_iBlock from the base class
            // before ExecuteReadWriteTest runs.
            cmd.SetDataBuffer(0, m_iBlock);
            return ExecuteReadWriteTest(0);
        }
    }
}
