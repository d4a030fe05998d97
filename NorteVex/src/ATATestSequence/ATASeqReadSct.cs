/*
 * Runs a sequential read-sectors test. The constructor stores the DirectIO object, the port and
 * the drive information and calls InitParam. RunThread creates a ReadSectors command, passes
 * control to the base class's ExecuteReadWriteTest with seek mode 0 and returns its result. No
 * step number or progress override is set here.
 */
using System;
using NorteVex.Common;
using NorteVexDirectIO;
using NorteVex.ATACommands;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Sequential read sectors test.
    /// </summary>
    public sealed class ATASeqReadSct : ATAReadWriteTest
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the ATASeqReadSct class.
        /// </summary>
        public ATASeqReadSct(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
        }
        #endregion

        #region methods
        public override Int32 RunThread()
        {
            Int32 rslt;

            cmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            rslt = this.ExecuteReadWriteTest(0);

            return rslt;
        }


        #endregion
    }
}
