using System;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Random read sectors test class.
    /// </summary>
    public sealed class ATARandomReadSct : ATAReadWriteTest
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of ATARandomReadSct class.
        /// </summary>
        /// <param name="diTest">DirectIO object</param>
        /// <param name="ptAtaIO">PortInfo</param>
        public ATARandomReadSct(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
            // Step number 0x18 also seeds the error code option.
            m_StepResult.StepNumber = (byte)OptionStepNumber.RandomReadTest;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        #endregion

		#region methods
		public override double GetProgress()
		{
			double progress = 0;
			if (maxCycle > 0)
			{
				// Random mode has no moving LBA to measure, so progress counts cycles against
				// MaxCycle.
				progress = ((double)currentCycle / (double)maxCycle);
			}

			// Exclusive Begin
			lock (this)
			{
				return progress;
			}
			// Exclusive end
		}

		/// <summary>
		/// Executes the thread that executes the test.
		/// </summary>
		/// <returns>Command result</returns>
		public override Int32 RunThread()
		{
			Int32 rslt;
			cmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			// Read Sectors with random seek mode (1).
			rslt = this.ExecuteReadWriteTest(1);
			return rslt;
		}
		#endregion
    }
}
