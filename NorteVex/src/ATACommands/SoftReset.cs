/*
 * Resets the device by pulsing the SRST bit in the device control register, then waits for busy to
 * clear. IssueCommand skips the reset entirely and returns 4 when the first one-unit wait reports
 * 4.
 */
using System;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// DEVICE RESET command
	/// </summary>
	public sealed class SoftReset : ATACommand
	{
		private static void Sleep(int ntm)
		{
			// Busy-waits for ntm seconds, counting only the seconds and minutes parts of the
			// elapsed span.
			DateTime tm1 = DateTime.Now;
			DateTime tm2;
			TimeSpan ts;
			int ntmTmp;
			do{
				tm2 = DateTime.Now;
				ts = tm2.Subtract(tm1);
				ntmTmp = 0;
				ntmTmp += ts.Seconds;
				ntmTmp += ts.Minutes*60; //minute
			}while(ntmTmp < ntm);
		}

		public SoftReset(DirectIO aioVal)
		{
			diCmd = aioVal;
		}
		~SoftReset()
		{
		}

		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nRet = 0;

			nRet = WaitBusy(1, ref ptAtaIO);

			if(nRet != 4) //ABORT
			{
				// 0x4 sets SRST and 0x2 keeps interrupts masked. The DISABLE_IRQ write that
				// follows ends the reset pulse.
				WriteDevCtrlRegister(ref ptAtaIO, (byte)(0x2 | 0x4));
				Delay(0x2);
				WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
				Delay(0x2);
				// Selects device 0xA0 again after the reset, before the final wait.
				WriteDHRegister(ref ptAtaIO, 0xa0);	//0xa0:ALL
				nRet = WaitBusy(m_WaitTime, ref ptAtaIO);
			}
			return nRet;
		}
	}
}
