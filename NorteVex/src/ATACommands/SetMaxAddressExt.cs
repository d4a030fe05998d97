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
	/// A.278 SET MAX ADDRESS EXT(See 7.24)
	///  
	/// IFS2 2.2.2 SET MAX ADDRESS EXT (X'37)
	///  Read LBA data
	///  no data,LBA Mode(28 Bit or 48 Bit)
	/// </summary>
	public sealed class SetMaxAddressExt: ATACommand
	{
		public SetMaxAddressExt( DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}
		public SetMaxAddressExt( DirectIO aioVal,	HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;    
			this.alRegisterList = alComRegisterList;
		}
/// <summary>
/// A.278 SET MAX ADDRESS EXT Table A.296 - Errors
/// </summary>
/// <param name="ptAtaIO">port and device infomation</param>
/// <param name="addr">new max address</param>
/// <returns></returns>
		public override int IssueCommand( PortInfo ptAtaIO, ulong addr )
		{	//ATA8-ACS IF-S Rev2a A.278 SET MAX ADDRESS EXT
			int iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			// The 48-bit register layout is used only when the drive reports Over48BitLBAFlag.
			// Otherwise the address is packed as 28-bit.
			TF = LBA_to_TFAddressReg( ptAtaIO, addr, m_Hddinfo.Over48BitLBAFlag );
			TF.SC_Reg = 0x1;
			// This is an OR, as in SetMaxAddress, so any drive/head bits
			// returned by LBA_to_TFAddressReg are kept alongside 0x40.
			TF.DH_Reg |= 0x40;		//LBA-Flag
			TF.CMD_Reg = 0x37;	//SET MAX ADDRESS EXT

			iCheckStatus=ExecuteCommand(ptAtaIO, TF);
			return 	iCheckStatus;
		}
	}
}
