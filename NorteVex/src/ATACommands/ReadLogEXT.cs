using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	///  ATA8-ACS IF-S Rev2b IFS2 2.15.1 Read Log Ext (2Fh)
	/// </summary>
	public sealed class ReadLogEXT: ATACommand
	{
		public ReadLogEXT( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList)
		{
			diCmd	= diOrg;
			m_Hddinfo = hddInfo;
			alRegisterList = alComRegisterList;
		}
		public ReadLogEXT( DirectIO diOrg, HDDInfoStruct hddInfo)
		{
			diCmd	= diOrg;
			m_Hddinfo = hddInfo;
		}
		/// <summary>
		/// This is the 28-bit style form. Only the low byte of uiLogSct reaches SN, and the offset
		/// is split across CL and its extended byte. iBlock sets the transfer length.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, uint uiLogSct, uint uiOffset, int iBlock)
		{	//ATA8-ACS IFS2 2.15.1 Read Log Ext (2Fh)Page216
			int		iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.SN_Reg		= (byte) uiLogSct;			//Logical sector number 0 to 255 :SN
			TF.CL_RegEx	= (byte) ((uiOffset>>8) & 0xff);//Log sector offset higher order bits
			TF.CL_Reg	= (byte) (uiOffset & 0xff);	//Log sector offset lower order bits 
			TF.DH_Reg = 0xe0;							//bUDev
			TF.CMD_Reg = 0x2f;							//READ LOG EXT
			TF.VU_DataFlg = 0x10;						//Binary type with no MSG Queue information
			//Phy 0, Log 0, low nible of Phy cap
			iCheckStatus=ExecuteCommandwithDataRead( ptAtaIO, TF, iBlock, false );        
			return iCheckStatus;
		}
		/// <summary>
		/// This form writes the high-order bytes to the device directly, with HOB set, before the
		/// low-order bytes go through the normal command path. The order matters, because the later
		/// low-order writes push these values into the previous-content slots.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, uint uiLogSct, uint uiOffset, byte byAddress)
		{	//ATA8-ACS IFS2 2.15.1 Read Log Ext (2Fh)Page216
			//LBA48 mode.
			int		iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();

			TF.Init();
			// The high byte of the sector count is placed in SC_Reg only briefly, to be written
			// with HOB=1 below.
			TF.SC_Reg		= (byte) ((uiLogSct >> 8) & 0xff);			//Logical sector number 0 to 255 :SN
			TF.CL_Reg	= (byte) ((uiOffset >> 8) & 0xff);	//Log sector offset lower order bits 
			WriteDevCtrlRegister( ref ptAtaIO, 0x82 );		//Set HOB=1
			WriteSCRegister( ref ptAtaIO, TF.SC_Reg );		//Write Reg HOB=1
			WriteCLRegister( ref ptAtaIO, TF.CL_Reg );		//Write Reg HOB=1
			WriteDevCtrlRegister( ref ptAtaIO, 0x02 );		//Set HOB=0
			// Init is called again so the high bytes staged above are not sent a second time as
			// low-order values.
			TF.Init();
			TF.SN_Reg	= byAddress;							//Logical sector number 0 to 255 :SN
			TF.SC_Reg	= (byte) (uiLogSct & 0xff);			//Logical sector number 0 to 255 :SN
			TF.CL_Reg	= (byte) (uiOffset & 0xff);	//Log sector offset lower order bits 
			TF.DH_Reg = 0xe0;							//bUDev
			TF.CMD_Reg = 0x2f;							//READ LOG EXT
			TF.VU_DataFlg = 0x20;//Binary output with Message Queue information format
			//Phy 0, Log 0, low nible of Phy cap
			iCheckStatus=ExecuteCommandwithDataRead( ptAtaIO, TF, (int) uiLogSct, false );        
			return iCheckStatus;
		}
		/// <summary>
		/// dmy only selects this overload. Here the high bytes travel in the *_RegEx fields instead
		/// of being written by hand with HOB.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, uint uiLogSct, uint uiOffset, byte byAddress, byte dmy)
		{	//ATA8-ACS IFS2 2.15.1 Read Log Ext (2Fh)Page216
			int		iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.SC_RegEx	= (byte)((uiLogSct >> 8) & 0xff);//Log sector number higher order bits
			TF.CL_RegEx	= (byte)((uiOffset >> 8) & 0xff);//Log sector offset higher order bits
			TF.SN_Reg		= byAddress;							//Logical sector number 0 to 255 :SN
			TF.SC_Reg		= (byte) (uiLogSct & 0xff);			//Logical sector number 0 to 255 :SN
			TF.CL_Reg	= (byte) (uiOffset & 0xff);			//Log sector offset lower order bits 
			TF.DH_Reg = 0xe0;							//bUDev
			TF.CMD_Reg = 0x2f;							//READ LOG EXT
			TF.VU_DataFlg = 0x20;//Binary output with Message Queue information format
			//Phy 0, Log 0, low nible of Phy cap
			iCheckStatus=ExecuteCommandwithDataRead( ptAtaIO, TF, (int) uiLogSct, false );        
			return iCheckStatus;
		}
	}
}
