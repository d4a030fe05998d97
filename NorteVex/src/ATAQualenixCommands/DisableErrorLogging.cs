/*
 * Sends vendor command 0xF0 with feature 0x38, device/head 0xA0 and no data phase. Every other
 * register keeps the value Init gave it, and the method returns ExecuteCommand's status.
 * EnableErrorLogging differs only in feature 0x39.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for DisableErrorLogging.
	/// </summary>
	public sealed class DisableErrorLogging : ATAQualenixCommand
	{
		public DisableErrorLogging( DirectIO aioVal, ref ArrayList alComRegisterList)
		{
			this.diCmd = aioVal;
			this.alRegisterList = alComRegisterList;
		}

		public int IssueCommand(PortInfo ptAtaIO)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask.Init();
			trTask.FT_Reg = 0x38;
			trTask.DH_Reg = 0xA0;
			trTask.CMD_Reg = 0xF0;
			trTask.VU_DataFlg = 0x00;
			nStatus = ExecuteCommand(ptAtaIO, trTask);

			return nStatus;
		}
	}
}
