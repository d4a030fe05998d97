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
	/// 3.75 WRITE DMA EXT (DMA COMMAND LBA48)
	///  Write DMA Exp data
	///  no data,LBA48 Mode
	/// </summary>
	public sealed class WriteDMAExt: ATACommand, IDisposable
	{
		int m_RecCmdLen = 2000;
		/// <summary>
		/// This contruction is needed totally.
		/// </summary>
		public WriteDMAExt()
		{
		}
		/// <summary>
		/// following 3 contractor is for write sector.
		/// set the write pattern
		/// be care if you changet the return message.
		/// 
		/// ATA protocol for read register.
		///     It--->TF Regs--->Register Command--->Get Return--->It 
		/// 
		/// Table 24 — Error table, p86
		/// Table 21 — Slot allocatio, p85
		/// </summary>
		/// <param name="aioVal"></param>
		/// <param name="ptAtaIO"></param>
		/// <param name="Hddinfo"></param>
		/// <param name="uiNumSec"></param>
		/// <param name="Pattern"></param>
		/// <param name="alComRegisterList">register history</param>
		public unsafe WriteDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec, Byte Pattern, ref ArrayList alComRegisterList) 
		{
			if ( uiNumSec == 0 ) uiNumSec = 256;
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec);
			// The buffer is filled with the pattern and copied to the DMA area right away, so
			// every IssueCommand writes that same pattern.
			SetDataBuffer( Pattern, (int) uiNumSec );
			fixed( byte *pbyDstAddr = &this.bytBuffer[ 0 ] )
			{					
				diCmd.WriteBuffer( (int) ptAtaIO.bPortIndex, uiNumSec, pbyDstAddr);//Write DMA Pattern
			}
		}
		public unsafe WriteDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec, Byte Pattern, ref ArrayList alComRegisterList,int len) 
		{
			if ( uiNumSec == 0 ) uiNumSec = 256;
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec);
			SetDataBuffer( Pattern, (int) uiNumSec );
			fixed( byte *pbyDstAddr = &this.bytBuffer[ 0 ] )
			{					
				diCmd.WriteBuffer( (int) ptAtaIO.bPortIndex, uiNumSec, pbyDstAddr);//Write DMA Pattern
			}
			this.m_RecCmdLen = len;
		}
		public unsafe WriteDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec, Byte Pattern) 
		{
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec);
			SetDataBuffer( Pattern, (int) uiNumSec );
			fixed( byte *pbyDstAddr = &this.bytBuffer[ 0 ] )
			{					
				diCmd.WriteBuffer( (int) ptAtaIO.bPortIndex, uiNumSec, pbyDstAddr);//Write DMA Pattern
			}
		}
		public unsafe WriteDMAExt( DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, uint uiNumSec, Byte[] bWrBuff ) 
		{
			this.diCmd = aioVal;
			this.portATA = ptAtaIO;
			this.m_Hddinfo = Hddinfo;
			diCmd.InitializeDMA((int)portATA.bPortIndex,uiNumSec);
			// The caller's buffer is copied to the DMA area and kept as bytBuffer.
			this.bytBuffer = bWrBuff;
			fixed( byte *pbyDstAddr = &bWrBuff[ 0 ] )
			{					
				diCmd.WriteBuffer( (int) ptAtaIO.bPortIndex, uiNumSec, pbyDstAddr);//Write DMA Pattern
			}
		}
		public void Dispose()
		{
			diCmd.ReleaseDMA( (int) portATA.bPortIndex );
		}
		/// <summary>
		/// This builds 512 bytes per block, all equal to Pattern. For example, block 4 gives 2048
		/// bytes.
		/// </summary>
		public void SetDataBuffer( Byte Pattern, int block ) 
		{
			this.bytBuffer = new byte[512*block];
			//Data Write set Pattern
			for( int i=0;i<block;i++)
			{
				for( int j=0;j<512;j++ )
				{
					int iPos = (i*512) + j;
					this.bytBuffer[ iPos ] = Pattern;
				}
			}
		}	
/// <summary>
/// ATA8-ACS IFS2 3.51	WRITE DMA EXT (35h)
/// 
/// </summary>
/// <param name="ulLBA"></param>
/// <param name="uiNumSec"></param>
/// <returns></returns>
		public override unsafe int IssueCommand( ulong ulLBA, uint uiNumSec )
		{	//ATA8-ACS IFS2 3.51	WRITE DMA EXT (35h)
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF = LBA_to_TFAddressReg( portATA, ulLBA, (int) uiNumSec, m_Hddinfo.Over48BitLBAFlag );
			if( m_Hddinfo.Over48BitLBAFlag )
			{
				TF.CMD_Reg = 0x35;		//WRITE DMA EXT
			}
			else
			{
				TF.CMD_Reg = 0xca;		//WRITE DMA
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
			fixed( byte* pbyDstAddr = &this.bytBuffer[ 0 ] )
			{					
				// Only the low 32 bits of ulLBA are passed to WriteDMA.
				this.diCmd.WriteDMA( (int) portATA.bPortIndex, (uint)ulLBA, uiNumSec, pbyDstAddr );//Write DMA
			}
			this.SetReturnRegister( portATA, TF );//Set the return register
			//Accumlate the registers
			byte[,] allRegister = new byte[ IssueRegister.Length, 2 ];
			for( int i = 0; i < IssueRegister.Length; i++ )
			{
				allRegister[ i, 0 ] = IssueRegister[ i ];
				allRegister[ i, 1 ] = ReturnRegister[ i ];
			}
			// The check runs before Add, so the history can reach m_RecCmdLen + 1 entries.
			if( this.alRegisterList.Count > m_RecCmdLen )
			{
				this.alRegisterList.RemoveAt( 0 );
			}
			this.alRegisterList.Add( allRegister );
			return GetStatus( ref portATA );
		}
		/// <summary>
		/// The sector count is the length divided by 512. For example, 4096 bytes gives 8. A
		/// remainder is left out of the DMA area.
		/// </summary>
		public unsafe void SetBuffertoDrive( Byte[] bWrBuff )
		{
			diCmd.InitializeDMA((int)portATA.bPortIndex, (uint)( bWrBuff.Length >> 9 ) );
			this.bytBuffer = bWrBuff;
			fixed( byte* pbatDstAddr = &this.bytBuffer[ 0 ] )
			{					
				diCmd.WriteBuffer( (int) portATA.bPortIndex, (uint)( bWrBuff.Length >> 9 ), pbatDstAddr );
			}
		}
	}

}
