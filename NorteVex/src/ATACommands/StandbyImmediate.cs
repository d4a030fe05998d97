/*
 * Sends STANDBY IMMEDIATE (0x94) to device 0xA0 with no data transfer, then returns the status
 * read by GetStatus; ExecuteCommand's return value is replaced. The constructors only keep the
 * DirectIO handle and, when given, the shared register list.
 */
using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Class of STANDBY IMMEDIATE command
	/// </summary>
	public sealed class StandbyImmediate : ATACommand
	{
		public StandbyImmediate(DirectIO diOrg)
		{
			diCmd = diOrg;
		}
		public StandbyImmediate(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		~StandbyImmediate()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nRet = 0;
			TaskFileRegStruct taskFileReg = new TaskFileRegStruct();

			taskFileReg.Init();
			taskFileReg.DH_Reg = 0xa0;	// All device CHS mode
			taskFileReg.CMD_Reg = 0x94;
			taskFileReg.VU_DataFlg = 0;

			nRet = ExecuteCommand(ptAtaIO, taskFileReg);

			nRet = this.GetStatus(ref ptAtaIO);
	        return nRet;
		}
	}
}
