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
	public sealed class ReadNaitiveMaxAddressExt: ATACommand
	{
		public ReadNaitiveMaxAddressExt( DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}
		public ReadNaitiveMaxAddressExt( DirectIO aioVal,	HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;    
			this.alRegisterList = alComRegisterList;
		}
		/// <summary>
		///27h READ NATIVE MAX ADDRESS EXT. Command with no parameters.
		/// </summary>
		/// <param name="ptAtaIO"></param>
		/// <returns></returns>
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS IF-S Rev2b Table A.57-Command set
			int iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.DH_Reg = 0xe0;	//bUDev
			TF.CMD_Reg = 0x27;	//Read Native Max Address EXT
    
			iCheckStatus=ExecuteCommand(ptAtaIO,TF);
			return 	iCheckStatus;
		}
		/// <summary>
		/// Call this only after IssueCommand. The six address bytes are read in two passes of the
		/// same three registers, first with HOB clear and then with HOB set.
		/// </summary>
		public ulong Get48bitLBAaddress( PortInfo ptAtaIO )
		{
			ulong    LBApara;
			//Read low order (HOB=0)
			byte bSN1=(byte)this.ReadSNRegister( ref ptAtaIO );
			byte bCL1=(byte)this.ReadCLRegister( ref ptAtaIO );
			byte bCH1=(byte)this.ReadCHRegister( ref ptAtaIO );
			//Read high order (HOB=1)
			this.WriteDevCtrlRegister( ref ptAtaIO, 0x82 );		//Set HOB=1    
			byte bSN0=(byte)this.ReadSNRegister( ref ptAtaIO );
			byte bCL0=(byte)this.ReadCLRegister( ref ptAtaIO );
			byte bCH0=(byte)this.ReadCHRegister( ref ptAtaIO );
			// HOB must be cleared again, or later register reads on this port would keep returning
			// the high-order bytes.
			this.WriteDevCtrlRegister( ref ptAtaIO, 0x02 );		//Set HOB=0

			LBApara  = (ulong)bSN1;
			LBApara += (ulong)bCL1 << 8;
			LBApara += (ulong)bCH1 << 16;
			// The HOB=1 bytes form bits 47:24. For example, low bytes 01 02 03 with high bytes 04
			// 05 06 give 0x060504030201.
			LBApara += (ulong)bSN0 << 24;
			LBApara += (ulong)bCL0 << 32;
			LBApara += (ulong)bCH0 << 40;
			return LBApara;
		}
	}
}
