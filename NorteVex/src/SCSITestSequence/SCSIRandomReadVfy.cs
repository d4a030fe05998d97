/*
 * Runs the shared read/write loop inherited from SCSIReadWriteTest with a ReadVerify command and
 * argument 1, where the sequential variants pass 0, and reports as step 25 (0x19) with progress
 * taken as currentCycle over maxCycle.
 */
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSIRandomReadVfy : SCSIReadWriteTest
    {
        public SCSIRandomReadVfy(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            InitParam();
            m_StepResult.StepNumber = 25; //0x19
            // ErrCodeOption starts as the step number in two hex digits, so 25 gives "19".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        // ***********************************************
        // **** GetProgress
        // ***********************************************
        public override double GetProgress()
        {
            double progress = 0.0;

            // A maxCycle of zero leaves progress at 0.0 rather than dividing by zero.
            if (maxCycle > 0)
                progress = (double)currentCycle / (double)maxCycle;

            lock (this)
            {
                return progress;
            }
        }      
        // ***********************************************
        // **** RunThread
        // ***********************************************
        override public int RunThread()
        {
            cmd = new ReadVerify(m_aiTest, m_piSCSI);
            return ExecuteReadWriteTest(1);
        }
    }
}
