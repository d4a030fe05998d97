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
	///			A.15 DEVICE CONFIGURATION FREEZE LOCK (7.4)
	/// </summary>
	public sealed class DeviceConfigurationFreezeLock: ATACommand
	{
		public DeviceConfigurationFreezeLock( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
			this.alRegisterList = alComRegisterList;
		}
		/// <summary>
		/// Feature 0xC1 under opcode 0xB1 locks the device configuration until the next power
		/// cycle, so later SET or RESTORE calls are rejected.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS A.15	DEVICE CONFIGURATION FREEZE LOCK (B1h/C1h)
			int	iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.FT_Reg = 0xC1;						//Device configuration FREEZE LOCK=0xC1
			TF.DH_Reg = 0xe0;						//bUDev
			TF.CMD_Reg = 0xB1;						//DEVICE CONFIGURATION COMMAND=0xB1
			TF.VU_DataFlg = 0x10;
			iCheckStatus=ExecuteCommand( ptAtaIO, TF );        
			return iCheckStatus;
		}
	}
}
