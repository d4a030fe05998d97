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
	///			A.16 DEVICE CONFIGURATION IDENTIFY (7.5)
	/// </summary>
	public sealed class DeviceConfigurationIdentify: ATACommand
	{
		public DeviceConfigurationIdentify( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
			this.alRegisterList = alComRegisterList;
		}
		public DeviceConfigurationIdentify( DirectIO diOrg, HDDInfoStruct hddInfo )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
		}
		/// <summary>
		/// Feature 0xC2 reads one 512-byte configuration block, so the count passed is 1.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS A.16	DEVICE CONFIGURATION IDENTIFY (B1h/C2h)
			int	iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.FT_Reg = 0xC2;						//Device configuration IDENTIFY=0xC2
			TF.DH_Reg = 0xe0;						//bUDev
			TF.CMD_Reg = 0xB1;						//DEVICE CONFIGURATION COMMAND=0xB1
			TF.VU_DataFlg = 0x10;
			iCheckStatus=ExecuteCommandwithDataRead( ptAtaIO, TF, 1, false );        
			return iCheckStatus;
		}
	}
}
