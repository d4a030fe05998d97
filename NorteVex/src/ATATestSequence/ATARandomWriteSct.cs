/*
 * Runs a write-sectors test at random positions. The constructor stores the DirectIO object, the
 * port and the drive information and calls InitParam. RunThread creates a WriteSectors command,
 * sets up its data buffer, then runs the base class's ExecuteReadWriteTest in seek mode 1.
 * GetProgress gives currentCycle over maxCycle, or 0 when maxCycle is zero.
 */
using System;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    public sealed class ATARandomWriteSct : ATAReadWriteTest
    {
        #region ctor
        public ATARandomWriteSct(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
        }
        #endregion
		#region Method
        public override double GetProgress()
        {
            double progress = 0;
            if (maxCycle > 0)
            {
                progress = ((double)currentCycle / (double)maxCycle);
            }

            // Exclusive Begin
            lock (this)
            {
                return progress;
            }
            // Exclusive end
        }
        public override Int32 RunThread()
        {
            Int32 rslt;
            // The data buffer can only be prepared once the command object exists, and it is set
            // before ExecuteReadWriteTest issues the command.
            cmd = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            ((NorteVex.ATACommands.WriteSectors)cmd).SetDataBuffer(0, 1);
            rslt = this.ExecuteReadWriteTest(1); //1-seek mode
            return rslt;
        }
		#endregion
    }
}
