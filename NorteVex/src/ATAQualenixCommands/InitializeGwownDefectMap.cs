/*
 * Sends vendor command 0xF0 with feature 0x40, device/head 0xA0 and no data phase, returning
 * ExecuteCommand's status. Its IssueCommand overrides the single-argument base method, so it also
 * runs when called through a base-class reference.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for InitializeGwownDefectMap.
	/// </summary>
	public sealed class InitializeGwownDefectMap : ATAQualenixCommand
	{
		public InitializeGwownDefectMap(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			this.alRegisterList = alComRegisterList;
		}

		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask.FT_Reg = 0x40;
			trTask.DH_Reg = 0xA0;
			trTask.CMD_Reg = 0xF0;
			trTask.VU_DataFlg = 0x0;

			nStatus = ExecuteCommand(ptAtaIO, trTask);

			return nStatus;
		}

	}
}
