/*
 * Runs the shared read/write loop of SCSIReadWriteTest with a ReadSectors command and argument 0,
 * reporting progress as currentCycle over maxCycle; the constructor only stores the I/O, port and
 * drive objects.
 */
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSISeqReadSct : SCSIReadWriteTest
    {
        public SCSISeqReadSct(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
        }
        // ***********************************************
        // **** GetProgress
        // ***********************************************
        public override double GetProgress()
        {
            double progress = 0.0;

            // With maxCycle at zero, progress stays 0.0 instead of dividing by zero.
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
            // cmd is assigned before ExecuteReadWriteTest starts the loop.
            cmd = new ReadSectors(m_aiTest, m_piSCSI);
            return ExecuteReadWriteTest(0);
        }
    }
}
