using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// American National Standards Institute.
	/// T13/1153D X3.xxx-xxxx InformationTechnology /AT Attachment-8/ATA and ATAPI Command Set (ATA8-ACS)Working Draft
	/// R1b July 15,2005
	/// A.17 READ NATIVE MAX ADDRESS(See 7.23)
	///  execute Read Native Max Address
	///  no data,CHS mode
	/// </summary>
	public sealed class ReadNaitiveMaxAddress: ATACommand
	{
		public ReadNaitiveMaxAddress( DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}
		public ReadNaitiveMaxAddress( DirectIO aioVal,	HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;    
			this.alRegisterList = alComRegisterList;
		}
		/// <summary>
		///F8h READ NATIVE MAX ADDRESS. Command with no parameters.
		/// </summary>
		/// <param name="ptAtaIO"></param>
		/// <returns></returns>
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS IF-S Rev2a A.17
			int iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.DH_Reg = 0xe0;	//bUDev
			TF.CMD_Reg = 0xf8;	//Read Native Max Address
    
			iCheckStatus=ExecuteCommand(ptAtaIO,TF);
			return 	iCheckStatus;
		}
		/// <summary>
		/// The result is assembled from the registers the drive left after IssueCommand, so call it
		/// only after a successful IssueCommand on the same port.
		/// </summary>
		public ulong GetLBAaddress( PortInfo ptAtaIO )
		{
			ulong    LBApara;
			LBApara   = (ulong)this.ReadSNRegister(ref ptAtaIO);
			LBApara  += (ulong)this.ReadCLRegister(ref ptAtaIO) << 8;//Cylinder low
			LBApara  += (ulong)this.ReadCHRegister(ref ptAtaIO) << 16;//Cylinder high
			// Only the low nibble of Device/Head holds address bits 27:24, so the result never
			// exceeds 28 bits. For example, SN=0x10, CL=0x20, CH=0x30 and DH=0xE5 give 0x05302010.
			LBApara += (ulong)(this.ReadDHRegister(ref ptAtaIO)&0x0f) << 24;
			return LBApara;
		}
	}
}
