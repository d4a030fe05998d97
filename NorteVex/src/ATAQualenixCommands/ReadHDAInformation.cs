/*
 * Sends vendor command 0xF0 with feature 0x64 and param in the sector-count register as a non-data
 * command (VU_DataFlg 0). It returns ExecuteCommand's status, and this call reads no data back.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for ReadHDAInformation.
	/// </summary>
	public sealed class ReadHDAInformation : ATAQualenixCommand
	{
		public ReadHDAInformation(  DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			this.alRegisterList = alComRegisterList;
		}

		public int IssueCommand(PortInfo ptAtaIO, byte param)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask.FT_Reg = 0x64;
			trTask.SC_Reg = param;
			trTask.DH_Reg = 0xA0;
			trTask.CMD_Reg = 0xF0;
			trTask.VU_DataFlg = 0x0;
			nStatus = this.ExecuteCommand(ptAtaIO, trTask);

			return nStatus;
		}
	}
}
