/*
 * Sends vendor command 0xF0 with feature 0x0A and a signed 16-bit off-track amount in the cylinder
 * registers, with no data phase, returning ExecuteCommand's status.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for MoveOffTrack.
	/// </summary>
	public sealed class MoveOffTrack : ATAQualenixCommand
	{
		public MoveOffTrack(  DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}

		public MoveOffTrack(  DirectIO aioVal, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
		}

		public int IssueCommand(PortInfo ptAtaIO, short sOffTrack)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			//Command Setting
			trTask.Init();
			trTask.Init();
			trTask.FT_Reg = 0x0A;
			trTask.SC_Reg = 0x00;
			trTask.SN_Reg = 0x00;
			// The short is split into its two's-complement bytes: 300 (0x012C) gives high 0x01 and
			// low 0x2C, and -2 (0xFFFE) gives 0xFF and 0xFE.
			trTask.CH_Reg = (byte)((sOffTrack & 0xff00) >> 8);
			trTask.CL_Reg = (byte)((sOffTrack & 0xff));
			trTask.DH_Reg = 0xA0;
			trTask.CMD_Reg = 0xF0;
			trTask.VU_DataFlg = 0x00;
			nStatus = ExecuteCommand(ptAtaIO, trTask);

			return nStatus;
		}
	}
}
