/*
 * Writes disk sectors from uiBuffer through the ATA task-file registers. The caller must fill
 * uiBuffer first, either with a repeated pattern through SetDataBuffer or by packing a byte array
 * into 16-bit words through uiSetDataBuffer. The caller then calls an IssueCommand overload, which
 * converts the LBA or CHS address, picks 0x34 or 0x30 from Over48BitLBAFlag, and sends the buffer.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;


namespace NorteVex.ATACommands
{
	/// <summary>
	/// Summary description for WriteSectors.
	/// </summary>
	public class WriteSectors : ATACommand
	{
		public WriteSectors(){
		}

		public WriteSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo ){
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}

		public WriteSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
		}

		/// <summary>
		/// Fills 256 entries per sector with Pattern; a block of 0 leaves an empty buffer.
		/// </summary>
		public void SetDataBuffer( uint Pattern, int block){
			this.uiBuffer = new uint[ 256 * block ];
			for( int i=0; i<block; i++ ){
				for( int j=0; j<256; j++){
					int idx = i * 256 + j;
					uiBuffer[idx] = Pattern;
				}
			}
		}
		/// <summary>
		/// Packs whole 512-byte sectors big-endian per word, so bytes 0x12, 0x34 become 0x1234, and
		/// any bytes short of a full sector are dropped. 1024 bytes give iBlock 2. Above 255
		/// sectors only the first 256 are packed and iBlock is set to 0: 200000 bytes (390 sectors)
		/// give iBlock 0 and 65536 words.
		/// </summary>
		public void uiSetDataBuffer(byte[] BinaryData, ref int iBlock)
		{
			if( BinaryData.Length / 512 > 255)
			{
				iBlock = 0;
				this.uiBuffer = new uint[256*256];
			}
			else
			{
				iBlock = BinaryData.Length / 512;
				this.uiBuffer = new uint[iBlock * 256];
			}

			int idx = 0;
			int blockCount = Math.Min(BinaryData.Length / 512, 256);
			for(int i=0; i<blockCount; i++)
			{
				for( int j=0; j<256; j++)
				{
					idx = (i << 8) + j;
					uiBuffer[idx] =  (uint)(( BinaryData[idx<<1] ) << 8);
					uiBuffer[idx] += BinaryData[(idx<<1)+1];
				}
			}
		}

		/// <summary>
		/// Same packing for exactly iBlock sectors; BinaryData must hold at least 512 * iBlock
		/// bytes.
		/// </summary>
		public void uiSetDataBuffer(byte[] BinaryData, int iBlock)
		{
			this.uiBuffer = new uint[256 * iBlock];
			int idx = 0;
			for(int i=0; i<iBlock; i++)
			{
				for( int j=0; j<256; j++)
				{
					idx = (i << 8) + j;
					uiBuffer[idx] =  (uint)(( BinaryData[idx<<1] ) << 8);
					uiBuffer[idx] += BinaryData[(idx<<1)+1];
				}
			}
		}

				
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, int iBlock)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask = this.LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, m_Hddinfo.Over48BitLBAFlag );
			if( m_Hddinfo.Over48BitLBAFlag )
			{
				trTask.CMD_Reg = 0x34;	// WRITE_SECTORS_EXT
			}
			else
			{
				trTask.CMD_Reg = 0x30;	// WRITE_SECTORS
			}
			
			// The LBA path sends through ExecuteCommandwithDataWrite256, while the CHS path below
			// uses ExecuteCommandwithDataWrite.
			nStatus = this.ExecuteCommandwithDataWrite256(ptAtaIO, trTask, this.uiBuffer, iBlock, true);
			return nStatus;
		}

		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord daCHS, int iBlock)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask = this.CHS_to_TFAddressReg(ptAtaIO, daCHS, iBlock, m_Hddinfo.Over48BitLBAFlag );
			if( m_Hddinfo.Over48BitLBAFlag )
			{
				trTask.CMD_Reg = 0x34;	// WRITE_SECTORS_EXT
			}
			else
			{
				trTask.CMD_Reg = 0x30;	// WRITE_SECTORS
			}
			
			nStatus = this.ExecuteCommandwithDataWrite(ptAtaIO, trTask, this.uiBuffer, iBlock, true);
		return nStatus;
		}

		/// <summary>
		/// Reads rather than writes. It fills uiBuffer from the data register with each word's
		/// bytes swapped, and btBlock 0 means 256 sectors.
		/// </summary>
		protected int Set256wNData(PortInfo ptAtaIO, byte btBlock)
		{
			int nStatus = 0;
			int size = 0;
			int loopBlock;

			if (btBlock == 0)
				loopBlock = 256;
			else
				loopBlock = (int)btBlock;

			for (int j = 0; j < loopBlock; j++)
			{
				size = 0;
				while(size < 256)
				{	// 256 words
					int idx = j * 256 + size;
					this.uiBuffer[idx] = ReadDATRegister(ref ptAtaIO);
					uint iLow = this.uiBuffer[idx] & 0xff;
					this.uiBuffer[idx] = (iLow << 8) + ((this.uiBuffer[idx] >> 8) & 0xff); 
					size++;			
				}
			}
			return nStatus;
		}

	}
}
