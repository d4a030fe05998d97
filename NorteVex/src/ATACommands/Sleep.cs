using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Class of SLEEP Mode command
	/// </summary>
	public sealed class Sleep : ATACommand
	{
		public Sleep(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		public Sleep(DirectIO diOrg)
		{
			diCmd = diOrg;
		}
		~Sleep()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nRet = 0;
			TaskFileRegStruct taskFileReg = new TaskFileRegStruct();
			taskFileReg.Init();
			taskFileReg.DH_Reg = 0xa0;
			// This sends the SLEEP code 0xE6 with DH 0xA0. Only the GetStatus
			// result is returned.
			taskFileReg.CMD_Reg = 0xE6;
			taskFileReg.VU_DataFlg = 0;

			nRet = ExecuteCommand(ptAtaIO, taskFileReg);

			nRet = this.GetStatus(ref ptAtaIO);

			return nRet;
		}
	}
}
