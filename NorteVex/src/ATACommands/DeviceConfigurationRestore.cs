using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// American National Standards Institute.
	/// T13/1153D X3.xxx-xxxx Information Technology - ATA/ATAPI Command Set - 8(ATA8-ACS)Revision 4
	///			A.	Extended Command Set
	///			A.14 DEVICE CONFIGURATION RESTORE (7.3)
	/// </summary>
	public sealed class DeviceConfigurationRestore: ATACommand
	{
		public DeviceConfigurationRestore( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
			this.alRegisterList = alComRegisterList;
		}
		public DeviceConfigurationRestore( DirectIO diOrg, HDDInfoStruct hddInfo )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
		}
		/// <summary>
		/// Feature 0xC0 under opcode 0xB1 restores the factory device configuration and moves no
		/// data.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS A.14	DEVICE CONFIGURATION RESTORE (B1h/C0h)
			int	iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.FT_Reg = 0xC0;						//Device configuration RESTORE=0xC0
			TF.DH_Reg = 0xe0;						//bUDev
			TF.CMD_Reg = 0xB1;						//DEVICE CONFIGURATION COMMAND=0xB1
			TF.VU_DataFlg = 0x10;
			iCheckStatus=ExecuteCommand( ptAtaIO, TF );        
			return iCheckStatus;
		}
	}
}
