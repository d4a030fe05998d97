/*
 * Writes data to the drive's reserved area with a vendor command whose features value is 0xA4.
 * SetDataBuffer packs a byte array into the 16-bit words kept in uiBuffer. IssueCommand sends
 * whatever uiBuffer holds, so SetDataBuffer has to be called before it.
 */
using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Write Reserved Area
	/// </summary>
	///======================================================================
	public sealed class DFT_WriteReservedArea : ATABrilanixCommand
	{
		public	DFT_WriteReservedArea(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct HDDinfo)
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = HDDinfo;
		}
		public	DFT_WriteReservedArea(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct HDDinfo, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;

			this.m_Hddinfo = HDDinfo;
		}
		~DFT_WriteReservedArea()
		{
		}
		/// <summary>
		/// bBuffer must hold at least 512*block bytes. With blSwap false each word is
		/// little-endian, so bytes 0x12, 0x34 give 0x3412; with blSwap true the same pair gives
		/// 0x1234. A block of 0 leaves an empty buffer.
		/// </summary>
		public void SetDataBuffer(byte[] bBuffer, byte block, bool blSwap)
		{
			this.uiBuffer = new uint[256 * block];

			if(blSwap)
			{
				for(int j=0;j<block;j++)
				{
					for(int i=0; i<256; i++)
						uiBuffer[j*256 + i] = (uint)(bBuffer[2*(j*256+i)+1] | (bBuffer[2*(j*256+i)] << 8));
				}
			}
			else
			{
				for(int j=0;j<block;j++)
				{
					for(int i=0; i<256; i++)
						uiBuffer[j*256 + i] = (uint)(bBuffer[2*(j*256+i)] | (bBuffer[2*(j*256+i)+1] << 8));
				}
			}
		}
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, byte iBlock, uint[] uiRBuffer)
		{
			int iError = (int)NorteVexError.WARNING;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();
			// The LBA is split 28-bit style: bits 0-23 go across Sector Number, Cylinder Low and
			// Cylinder High, and bits 24-27 go into the low nibble of Drive/Head; higher bits are
			// dropped.
			tf_reg.SC_Reg		= iBlock;
			tf_reg.SN_Reg		= (byte)(ulLBA);
			tf_reg.CL_Reg		= (byte)(ulLBA >> 8);
			tf_reg.CH_Reg		= (byte)(ulLBA >> 16);
			tf_reg.DH_Reg		= (byte)((ulLBA >> 24) & 0x0F);
			tf_reg.CMD_Reg		= 0xFE;
			tf_reg.FT_Reg		= 0xA4;

			///		Issue the command.	    1
			///		Reserved Area Write.	|
			///		dtpWaitxxxxx		    | (Check command is BUSY and wait?)
			///		dtpPIO				    | DATA Write
			///		dtpEndCmd			    1 
			///
			iError = ExecuteCommandwithDataWrite256(ptAtaIO, tf_reg, uiBuffer, iBlock, true);

			// The initial WARNING is replaced by the write helper's result.
			return iError;
		}
	}
}	//namespace
