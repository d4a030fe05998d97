/*
 * Runs a read-verify pass at random positions on the drive. The constructor stores the DirectIO
 * object, the port and the drive information, calls InitParam and tags the step result. RunThread
 * builds a ReadVerify command and hands it to the base class's ExecuteReadWriteTest in seek mode
 * 1. GetProgress reports completed cycles as a fraction of maxCycle.
 */
using System;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Random read verify test class.
    /// </summary>
    public sealed class ATARandomReadVfy : ATAReadWriteTest
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of ATARandomReadVfy class.
        /// </summary>
        /// <param name="diTest">DirectIO object</param>
        /// <param name="ptAtaIO">PortInfo</param>
        public ATARandomReadVfy(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
            // ErrCodeOption starts as the step number in two uppercase hex digits, so 0x19 gives
            // "19".
            m_StepResult.StepNumber = 0x19;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        #endregion
        #region Method
		public override double GetProgress()
        {
            double progress = 0;
            // Stays 0 when maxCycle is zero, which also avoids a division by zero; otherwise, for
            // example, 25 of 100 cycles gives 0.25.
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
            cmd = new NorteVex.ATACommands.ReadVerify(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            rslt = this.ExecuteReadWriteTest(1);
            return rslt;
        }
        #endregion
    }
}
