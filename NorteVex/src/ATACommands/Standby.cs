/*
 * Sends command 0x96 with DH 0xE2 and no data transfer, then returns the status read afterwards;
 * ExecuteCommand's own result is discarded. The constructors only store the DirectIO handle and,
 * when given, the shared register list.
 */
using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Class of STANDBY command
	/// </summary>
	public sealed class Standby : ATACommand
	{
		public Standby(DirectIO diOrg)
		{
			diCmd = diOrg;
		}
		public Standby(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		~Standby()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			
			int nRet = 0;
			TaskFileRegStruct taskFileReg = new TaskFileRegStruct();

			taskFileReg.Init();
			taskFileReg.DH_Reg = 0xE2;	
			taskFileReg.CMD_Reg = 0x96;
			taskFileReg.VU_DataFlg = 0;	

			nRet = ExecuteCommand(ptAtaIO, taskFileReg);

			nRet = this.GetStatus(ref ptAtaIO);
	        return nRet;
		}
	}
}
