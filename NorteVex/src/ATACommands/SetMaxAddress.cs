using System.Collections;
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// American National Standards Institute.
	/// T13/1153D X3.xxx-xxxx InformationTechnology /AT Attachment-8/ATA and ATAPI Command Set (ATA8-ACS)Working Draft
	/// R1b July 15,2005
	/// A.277 SET MAX ADDRESS(See 7.22)
	///  
	///  Read LBA data
	///  no data,CHS mode
	///      IFS2 2.2.1 SET MAX ADDRESS (F9h)
	/// </summary>
	public sealed class SetMaxAddress: ATACommand
	{
		public SetMaxAddress( DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}
		public SetMaxAddress( DirectIO aioVal,	HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;    
			this.alRegisterList = alComRegisterList;
		}
/// <summary>
/// A.277 SET MAX ADDRESS Table A.294 - Errors
/// </summary>
/// <param name="ptAtaIO">port and device infomation</param>
/// <param name="addr">new max address</param>
/// <returns></returns>
		public override int IssueCommand( PortInfo ptAtaIO, ulong addr )
		{	//ATA8-ACS IF-S Rev2a A.277 SET MAX ADDRESS
			int iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			// LBA_to_TFAddressReg returns a fresh register set, so the Init above it is
			// overwritten. It is called with false, which limits the address to the 28-bit layout.
			TF = LBA_to_TFAddressReg( ptAtaIO, addr, false );     
			// A count of 1 is passed to the drive with the new max address. The value of that bit
			// is not set anywhere else here.
			TF.SC_Reg = 0x1;
			// This is an OR, so the drive/head bits that LBA_to_TFAddressReg placed, including
			// address bits 27:24, are kept while LBA mode is switched on.
			TF.DH_Reg |= 0x40;		//LBA-Flag
			TF.CMD_Reg = 0xf9;	//SET MAX ADDRESS

			iCheckStatus=ExecuteCommand(ptAtaIO, TF);
			return 	iCheckStatus;
		}
	}
}
