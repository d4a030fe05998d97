/*
 * Sends IDLE IMMEDIATE (0x95) to device 0xA0 with no data phase. It returns the status read
 * afterwards and discards ExecuteCommand's own result. Both constructors only store the DirectIO
 * handle and, when given, the shared register list.
 */
using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Class of IDLE IMMEDIATE command
	/// </summary>
	public sealed class IdleImmediate : ATACommand
	{
		public IdleImmediate(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		public IdleImmediate(DirectIO diOrg)
		{
			diCmd = diOrg;
		}
		~IdleImmediate()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nRet = 0;
			TaskFileRegStruct taskFileReg = new TaskFileRegStruct();

			taskFileReg.Init();
			taskFileReg.DH_Reg = 0xa0;	
			taskFileReg.CMD_Reg = 0x95;
			taskFileReg.VU_DataFlg = 0;	

			nRet = ExecuteCommand(ptAtaIO, taskFileReg);

			nRet = this.GetStatus(ref ptAtaIO);
	        return nRet;
		}
	}
}
