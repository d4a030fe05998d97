/*
 * Runs the random-read step by giving a ReadSectors command to the shared read/write loop in
 * random mode, and reports progress as completed cycles over total cycles.
 */
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// Random read step, step 24 ("18"), using ReadSectors.
    /// </summary>
    public class SCSIRandomReadSct : SCSIReadWriteTest
    {
        public SCSIRandomReadSct(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {
            // The base constructor takes no arguments, so the I/O object, port and drive info are
            // stored here.
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;

            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.RandomReadTest; //0x18
            
            // The error code option is the step number as two hex digits, so 0x18 becomes "18".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        // ***********************************************
        // **** GetProgress
        // ***********************************************
        public override double GetProgress()
        {
            // For example, currentCycle 3 with maxCycle 12 gives 0.25.
            double progress = 0.0;

            // Progress is the fraction of cycles done, and is 0 while maxCycle is 0.
            if (maxCycle > 0)
                progress = (double)currentCycle / (double)maxCycle;

            lock (this)
            {
                return progress;
            }
        }       // ***********************************************
        // **** RunThread
        // ***********************************************
        override public int RunThread()
        {
            // A new ReadSectors is created on each run and must be in cmd before
            // ExecuteReadWriteTest is called.
            cmd = new ReadSectors(m_aiTest, m_piSCSI);
            // Mode 1 selects random addresses.
            return ExecuteReadWriteTest(1);
        }
    }
}
