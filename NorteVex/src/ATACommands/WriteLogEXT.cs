using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// IFS2 2.32 Write Log Ext (3Fh)Page220
	///  
	/// </summary>
	public sealed class WriteLogEXT: ATACommand
	{
		public WriteLogEXT( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList)
		{
			diCmd	= diOrg;
			m_Hddinfo = hddInfo;
			alRegisterList = alComRegisterList;
		}
		/// <summary>
		/// WRITE LOG EXT is a PIO data-out command: every overload here writes its log sectors
		/// with zeros, which clears them.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, uint uiLogSct, uint uiOffset, int iBlock)
		{	//ATA8-ACS IFS2 2.32 Write Log Ext (3Fh)Page220
			int		iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.SN_Reg		= (byte) uiLogSct;			//Logical sector number 0 to 255 :SN
			TF.CL_RegEx	= (byte) (uiOffset>>8 & 0xff);//Log sector offset higher order bits
			TF.CL_Reg	= (byte) (uiOffset & 0xff);	//Log sector offset lower order bits 
			TF.DH_Reg = 0xe0;							//bUDev
			TF.CMD_Reg = 0x3f;							//WRITE LOG EXT
			TF.VU_DataFlg = 0x10;						//Binary type with no MSG Queue information
			//Phy 0, Log 0, low nible of Phy cap
			iCheckStatus=ExecuteCommandwithDataWrite( ptAtaIO, TF, new uint[0], iBlock, false );        
			return iCheckStatus;
		}
		/// <summary>
		/// This is the same ordering as in ReadLogEXT: the high bytes are written with HOB=1 and
		/// HOB is cleared before the low-order bytes are loaded.
		/// </summary>
		public int IssueCommand( PortInfo ptAtaIO, uint uiLogSct, uint uiOffset, byte byAddress)
		{	//ATA8-ACS IFS2 2.32 Write Log Ext (3Fh)Page220
			//LBA48 mode.
			int		iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();

			TF.Init();
			TF.SC_Reg		= (byte) ((uiLogSct >> 8) & 0xff);			//Logical sector number 0 to 255 :SN
			TF.CL_Reg	= (byte) ((uiOffset >> 8) & 0xff);	//Log sector offset lower order bits 
			WriteDevCtrlRegister( ref ptAtaIO, 0x82 );		//Set HOB=1
			WriteSCRegister( ref ptAtaIO, TF.SC_Reg );		//Write Reg HOB=1
			WriteCLRegister( ref ptAtaIO, TF.CL_Reg );		//Write Reg HOB=1
			WriteDevCtrlRegister( ref ptAtaIO, 0x02 );		//Set HOB=0
			// Init is called again so the staged high bytes are not sent twice.
			TF.Init();
			TF.SN_Reg	= byAddress;							//Logical sector number 0 to 255 :SN
			TF.SC_Reg	= (byte) (uiLogSct & 0xff);			//Logical sector number 0 to 255 :SN
			TF.CL_Reg	= (byte) (uiOffset & 0xff);	//Log sector offset lower order bits 
			TF.DH_Reg = 0xe0;							//bUDev
			TF.CMD_Reg = 0x3f;							//WRITE LOG EXT
			TF.VU_DataFlg = 0x20;//Binary output with Message Queue information format
			//Phy 0, Log 0, low nible of Phy cap
			iCheckStatus=ExecuteCommandwithDataWrite( ptAtaIO, TF, new uint[0], (int) uiLogSct, false );        
			return iCheckStatus;
		}
		/// <summary>
		/// dmy only selects this overload. The high bytes are carried in the *_RegEx fields.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, uint uiLogSct, uint uiOffset, byte byAddress, byte dmy)
		{	//ATA8-ACS IFS2 2.32 Write Log Ext (3Fh)Page220
			int		iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.SC_RegEx	= (byte)((uiLogSct >> 8) & 0xff);//Log sector number higher order bits
			TF.CL_RegEx	= (byte)((uiOffset >> 8) & 0xff);//Log sector offset higher order bits
			TF.SN_Reg		= byAddress;							//Logical sector number 0 to 255 :SN
			TF.SC_Reg		= (byte) (uiLogSct & 0xff);			//Logical sector number 0 to 255 :SN
			TF.CL_Reg	= (byte) (uiOffset & 0xff);			//Log sector offset lower order bits 
			TF.DH_Reg = 0xe0;							//bUDev
			TF.CMD_Reg = 0x3f;							//WRITE LOG EXT
			TF.VU_DataFlg = 0x20;//Binary output with Message Queue information format
			//Phy 0, Log 0, low nible of Phy cap
			iCheckStatus=ExecuteCommandwithDataWrite( ptAtaIO, TF, new uint[0], (int) uiLogSct, false );        
			return iCheckStatus;
		}
	}
}
