/*
 * Runs the shared read/write loop of SCSIReadWriteTest with a ReadVerify command and argument 0 as
 * step 0x10, returning 0x400 (1024) from GetMaxSectorCount and keeping the base class progress
 * calculation.
 */
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSISeqReadVfy : SCSIReadWriteTest
    {
        public SCSISeqReadVfy(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.SequentialReadVerifyTest; //0x10
            // Step number 0x10 makes ErrCodeOption start as the text "10".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        // ***********************************************
        // **** GetMaxSectorCount
        // ***********************************************
        override public int GetMaxSectorCount()
        {
            // For ReadVerify, we want 0x400
            return 0x400;
        }
        // ***********************************************
        // **** RunThread
        // ***********************************************
        override public int RunThread()
        {
            cmd = new ReadVerify(m_aiTest, m_piSCSI);
            // cmd must be assigned before ExecuteReadWriteTest starts the loop.
            return ExecuteReadWriteTest(0);
        }
    }
}
