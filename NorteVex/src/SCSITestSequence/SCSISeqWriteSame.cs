/*
 * Runs the shared read/write loop of SCSIReadWriteTest with a WriteSame command and argument 0 as
 * step 0x12, returning 0x400 (1024) from GetMaxSectorCount and keeping the base class progress
 * calculation.
 */
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSISeqWriteSame : SCSIReadWriteTest
    {
        public SCSISeqWriteSame(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.SequentialWriteTest_Same; //0x12
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        // ***********************************************
        // **** GetMaxSectorCount
        // ***********************************************
        override public int GetMaxSectorCount()
        {
            // For WriteSame, we want 0x400
            return 0x400;
        }
        // ***********************************************
        // **** RunThread
        // ***********************************************
        override public int RunThread()
        {
            cmd = new WriteSame(m_aiTest, m_piSCSI);
            // The buffer is set on the new command with arguments 0 and 1 before the loop starts,
            // where SCSISeqWriteSct passes m_iBlock as the second argument.
            cmd.SetDataBuffer(0, 1);
            return ExecuteReadWriteTest(0);
        }
    }
}
