/*
 * Sends vendor command 0xF0 with feature 0x1E and param in the sector-count register. The sector
 * and cylinder registers are zeroed and device/head is 0xA0, and the method returns
 * ExecuteCommand's status.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for ChangeFromTACHtoServo.
	/// </summary>
	public sealed class ChangeFromTACHtoServo : ATAQualenixCommand
	{
		public ChangeFromTACHtoServo(  DirectIO aioVal, ref ArrayList alComRegisterList)
		{
			this.diCmd = aioVal;
			this.alRegisterList = alComRegisterList;
		}

		public int IssueCommand(PortInfo ptAtaIO, byte param)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask.Init();
			trTask.FT_Reg = 0x1E;
			trTask.SC_Reg = param;
			trTask.SN_Reg = 0x00;
			trTask.CH_Reg = 0x00;
			trTask.CL_Reg = 0x00;
			trTask.DH_Reg = 0xA0;
			trTask.CMD_Reg = 0xF0;
			// VU_DataFlg 0x00 marks no data phase, as in the other non-data 0xF0 commands here.
			trTask.VU_DataFlg = 0x00;
			nStatus = this.ExecuteCommand(ptAtaIO, trTask);

			return nStatus;
		}
	}
}
