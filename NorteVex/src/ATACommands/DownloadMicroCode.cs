using System;
using System.Windows.Forms;
using System.Collections;
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// ATA9-ACS Working Draft ATA and ATAPI SCommand Set (ATA8-ACS) Rev.5
	/// IFS2 2.3 DOWNLOD MICROCODE (92h)
	/// A.89 Table A206 - DOWNLOAD MICROCODE Task File input
	/// AD05H   012F    0   1   92      0000
	/// AD04H	012F	0	1	92		1
	/// Table A208 - DOWNLOAD MICROCODE Task file outputs (2 of 2)
	/// Features/error  A   Count Number    Cylinder High   Cylinder Low    Device/Head Status  LBA Low
	///                                     Block   Block   0   0   0
	/// uiData		:Writing Data
	/// uBlockNumber:The Block number for wrigint data
	/// 
	/// </summary>
	public sealed class DownloadMicroCode: ATACommand
	{
		public DownloadMicroCode( DirectIO aioVal, ref ArrayList alComRegisterList ) 
		{
			this.diCmd = aioVal;
			this.alRegisterList = alComRegisterList;
		}
		/// <summary>
		/// iBlock carries the sector count in its low byte and the block number in the next byte.
		/// For example, 0x0312 sends a count of 0x12 and SN=0x03.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO, uint[] uiData, int iBlock )
		{
			int	iCheckStatus = 0;
			// This waits for BSY to clear before the registers are loaded, but its status is then
			// overwritten by the command's own result.
			iCheckStatus = WaitBusy( m_WaitTime, ref ptAtaIO );

			Byte byLoopCount = (byte) iBlock;        //Local variable
			Byte byWriteBlock = (byte) (iBlock>>8);     //SN Reg.
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			// Feature 0x07 selects the download-and-save mode of DOWNLOAD MICROCODE.
			TF.FT_Reg = 0x07;				//Feature Download Mode
			TF.SC_Reg = byLoopCount;			//Sector count Reg.(M)
			TF.SN_Reg = byWriteBlock;			//Sector Number Reg.(block)
			TF.DH_Reg = 0xa0;				//bUDev
			TF.CMD_Reg = 0x92;				//Download Microcode 	
			TF.VU_DataFlg	= 0;//no check
			// The whole iBlock value is passed on, not just the count byte, so the transfer length
			// follows the caller's value.
			iCheckStatus=ExecuteCommandwithDataWrite256( ptAtaIO, TF, uiData, iBlock, true );        
			return iCheckStatus;
		}
	}
}
