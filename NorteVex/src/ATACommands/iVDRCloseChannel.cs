using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// NORRATIX V9 WD R2
	///    2.4.4	Close the iVDR Channel (CloseChannel) FEh/18h P61
	/// </summary>
	public sealed class iVDRCloseChannel: ATACommand
	{
		public iVDRCloseChannel( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
			this.alRegisterList = alComRegisterList;
		}
		/// <summary>
		/// This uses the same opcode as the open command, and feature 0x18 selects the close.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO )
		{
			int	iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.FT_Reg = 0x18;						//Close channel
			TF.DH_Reg = 0xa0;
			TF.CMD_Reg = 0xaa;						//BKIOpen/Close channel
			iCheckStatus=ExecuteCommand( ptAtaIO, TF );        
			return iCheckStatus;
		}
	}
}
