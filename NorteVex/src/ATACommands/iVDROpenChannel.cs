using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// NORRATIX V9 WD R2
	///    2.4.3	Open the iVDR Channel (OpenChannel) FEh/10h P61
	/// </summary>
	public sealed class iVDROpenChannel: ATACommand
	{
		public iVDROpenChannel( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
			this.alRegisterList = alComRegisterList;
		}
		/// <summary>
		/// Opcode 0xAA with feature 0x10 opens the channel. No data is moved.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO )
		{
			int	iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.FT_Reg = 0x10;						//OpenChannel
			TF.DH_Reg = 0xa0;
			TF.CMD_Reg = 0xaa;						//BKIOpen/Close channel
			iCheckStatus=ExecuteCommand( ptAtaIO, TF );        
			return iCheckStatus;
		}
	}
}
