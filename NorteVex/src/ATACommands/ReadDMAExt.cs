using System;
using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// American National Standards Institute.
	/// INTERFACE-7, VOLUME 2, Project 1153D, Revision 4b, July 22, 1994
	/// 3.13	READ DMA EXT (DMA COMMAND, LBA48)
	///  Read DMA Exp data
	///  no data,LBA48 Mode
	/// </summary>
	public sealed class ReadDMAExt: ATACommand , IDisposable
	{
		/// <summary>
		/// This register set is kept on the instance and reused by every IssueCommand call.
		/// </summary>
		private TaskFileRegStruct TF = new TaskFileRegStruct();

		/// <summary>
		/// This is the limit on the shared register history. The oldest entry is dropped once the
		/// count exceeds it.
		/// </summary>
		int m_RecCmdLen = 2000;

		/// <summary>
		/// This contruction is needed totally.
		/// </summary>
		public ReadDMAExt()
		{
		}
		/// <summary>
		/// ATA protocol for read register.
		/// It--->TF Regs--->Register Command--->Get Return--->It 
		/// 
		/// ATA8-ACS p86 Table 24 Error table
		/// ATA8-ACS p85 Table 21 Slot allocation
		/// </summary>
		/// <param name="aioVal"></param>
		/// <param name="ptAtaIO"></param>
		/// <param name="Hddinfo"></param>
		public ReadDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec, ref ArrayList alComRegisterList )
		{
			if ( uiNumSec == 0 ) uiNumSec = 256;
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;    
			this.alRegisterList = alComRegisterList;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec);
			this.bytBuffer = new byte[512*uiNumSec];
		}
		public ReadDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec, ref ArrayList alComRegisterList, int len )
		{
			if ( uiNumSec == 0 ) uiNumSec = 256;
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;    
			this.alRegisterList = alComRegisterList;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec);
			this.bytBuffer = new byte[512*uiNumSec];
			this.m_RecCmdLen = len;
		}
		public ReadDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec)
		{
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;
			// Each constructor treats 0 as 256 sectors, the count that zero stands for in an
			// 8-bit count register.
			if ( uiNumSec == 0 ) uiNumSec = 256;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec  );
			this.bytBuffer = new byte[512*uiNumSec];
		}
		/// <summary>
		/// This releases the DMA resources reserved for this port in the constructor. It is needed
		/// after each instance that called InitializeDMA.
		/// </summary>
		public void Dispose()
		{
			diCmd.ReleaseDMA( (int) portATA.bPortIndex );
		}
		public override unsafe int IssueCommand( ulong ulLBA, uint uiNumSec )
		{	//ATA8-ACS IFS2 3.13	READ DMA EXT (25h)
			TF.Init();
			TF = LBA_to_TFAddressReg( portATA, ulLBA, (int) uiNumSec, m_Hddinfo.Over48BitLBAFlag );
			if( m_Hddinfo.Over48BitLBAFlag )
			{
				TF.CMD_Reg = 0x25;		//READ DMA EXT
			}
			else
			{
				TF.CMD_Reg = 0xc9;		//READ DMA
			}
			//12 bytes of data
			Byte[] combuffer = new Byte[ 12 ] ;
			combuffer[0] = TF.FT_Reg;
			combuffer[2] = TF.SN_Reg;
			combuffer[4] = TF.SC_Reg;
			combuffer[6] = TF.CL_Reg;
			combuffer[8] = TF.CH_Reg;
			combuffer[1] = TF.FT_RegEx;
			combuffer[3] = TF.SN_RegEx;
			combuffer[5] = TF.SC_RegEx;
			combuffer[7] = TF.CL_RegEx;
			combuffer[9] = TF.CH_RegEx; 
			combuffer[10] = TF.DH_Reg;
			combuffer[11] = TF.CMD_Reg;
			this.SetIssueRegister( TF );			//Set the issued register
			fixed( byte* pbuffer = &this.bytBuffer[ 0 ] )
			{
				// Only the low 32 bits of ulLBA are passed to ReadDMA, while the issued registers
				// carry the full address.
				this.diCmd.ReadDMA( (int) portATA.bPortIndex, (uint)ulLBA, uiNumSec, pbuffer, portATA.usDeviceID );
			}
			this.SetReturnRegister( portATA, this.TF );//Set the return register
			//Accumlate the registers
			byte[,] allRegister = new byte[ this.IssueRegister.Length, 2 ];
			for( int i = 0; i < this.IssueRegister.Length; i++ )
			{
				allRegister[ i, 0 ] = this.IssueRegister[ i ];
				allRegister[ i, 1 ] = this.ReturnRegister[ i ];
			}
			// The check runs before Add, so the list can hold m_RecCmdLen + 1 entries.
			if( this.alRegisterList.Count > m_RecCmdLen )
			{
				this.alRegisterList.RemoveAt( 0 );
			}
			this.alRegisterList.Add( allRegister );
			return GetStatus( ref portATA );
		}

		/// <summary>Results of IssueCommand, the status codes of GetStatus.</summary>
		public enum ErrCode
		{
			NO_ERR = 0,
			DMAXFER_ERR = 1,		// completed with ERR
			DRIVE_BUSY = 2,
			DMAXFER_OTHER_ERR = 5,	// any other status
		}
	}

}
