using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO; //DLL include
using NorteVex.Common;

namespace NorteVex.ATACommands
{
/// <summary>
/// RECALIBRATE
/// </summary>
	/// <summary>
	/// American National Standards Institute.InformationTechnology/ATA Attachment with Packet
	/// INTERFACE-7, VOLUME 1, Project 1153D, Revision 4b, July 22, 1994
	/// _______________-__________-__________-__-__Recalibrate
	///  Recalibrate Theses command has been exeuted imadiately at the time of power-on
	///  This is used until end of v213 IF-S
	///  Without sending top begin it.BSY 0 is when completion ends it.
	///  check both command busy and then operate DF,ERR  
	/// </summary>
	public sealed class Recalibrate: ATACommand
	{
		public Recalibrate( DirectIO aioVal,	ref ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.alRegisterList = alComRegisterList;
		}
		public Recalibrate( DirectIO aioVal )
		{
			this.diCmd = aioVal;
		}
		/// <summary>
		///10h-1Fh CLI RECALIBRATE. Command with no parameters. Mandatory.
		/// </summary>
		/// <param name="ptAtaIO"></param>
		/// <returns></returns>
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS IF-S Rev2a Table A.213
			int iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.DH_Reg = 0xa0;	//bUDev
			// Any opcode from 0x10 to 0x1F is read as RECALIBRATE, and 0x10 is the base value.
			TF.CMD_Reg = 0x10;	//condition for RECALIBRATE
			TF.VU_DataFlg = 0;  //For JTAG

			iCheckStatus=ExecuteCommand( ptAtaIO, TF );
			return 	iCheckStatus;
		}
	}
}
