/*
 * Reads disk sectors into uiBuffer through the ATA task-file registers. The LBA and CHS
 * IssueCommand overloads convert the address with inherited helpers, pick opcode 0x24 or 0x20 from
 * Over48BitLBAFlag and pass the task file to ExecuteCommandwithDataRead. The byte-count CHS
 * overload instead writes each register itself and pulls the data with Set256wNData. The
 * StartLBA/EndLBA overload splits a range into 256-sector commands plus one remainder command,
 * gathers the chunks, and leaves the whole range in uiBuffer.
 */
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Summary description for ReadSectors.
	/// </summary>
	public class ReadSectors : ATACommand
	{
		public ReadSectors(){
		}

		public ReadSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo ){
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}

		/// <summary>
		/// alComRegisterList is passed by ref, but only its reference is stored, so this command
		/// and the caller share one list.
		/// </summary>
		public ReadSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
		}

		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, int iBlock)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			// The same Over48BitLBAFlag drives both the address layout and the opcode choice
			// below, so the two always agree.
			trTask = this.LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, this.m_Hddinfo.Over48BitLBAFlag );
			if( m_Hddinfo.Over48BitLBAFlag )
			{
				trTask.CMD_Reg = 0x24;	// READ_SECTORS_EXT
			}
			else
			{
				trTask.CMD_Reg = 0x20;	// READ_SECTORS
			}
			nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, iBlock, false);
			return nStatus;
		}

		public override int IssueCommand( PortInfo ptAtaIO, CHSRecord chsData, int iBlock )
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask = this.CHS_to_TFAddressReg( ptAtaIO, chsData, iBlock, m_Hddinfo.Over48BitLBAFlag );
			if( m_Hddinfo.Over48BitLBAFlag ){
				trTask.CMD_Reg = 0x24;	// READ_SECTORS_EXT
			}
			else{
				trTask.CMD_Reg = 0x20;	// READ_SECTORS
			}
			nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, iBlock, false);
			return nStatus;
		}

		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord daCHS, byte btBlock, bool isPhy)
		{
			// Sizes uiBuffer before any I/O at 256 words per sector, with btBlock 0 standing for
			// 256 sectors: 8 gives 2048 words and 0 gives 65536.
			this.uiBuffer = new uint[(btBlock == 0 ? 256 : btBlock) * 256];
			int nStatus;
			
			byte btSct, btCylL, btCylH, btHD;

			// With isPhy the CHS fields go straight into the registers. The cylinder is split into
			// low and high bytes (0x1234 gives 0x34 and 0x12), and the head goes in the low nibble
			// over 0xA0. Without isPhy all four address registers are zero.
			if( isPhy )
			{
				btSct = (byte)(daCHS.uiSct &0xFF);
				btCylL = (byte)(daCHS.ulCyl &0xFF);
				btCylH = (byte)((daCHS.ulCyl >> 8) &0xFF);
				btHD = (byte)((daCHS.btHd & 0x0f) | 0xA0);
			}
			else
			{
				btSct = 0;
				btCylL = 0;
				btCylH = 0;
				btHD = 0;
			}

			WaitBusy(m_WaitTime, ref ptAtaIO);
			nStatus = GetStatus(ref ptAtaIO);
			// A status of 2 or 4 after the first wait skips the whole command, and that status is
			// returned unchanged.
			if(nStatus != 2 && nStatus != 4)
			{
				WriteFTRegister(ref ptAtaIO, 0);
				WriteSCRegister(ref ptAtaIO, btBlock);
				WriteSNRegister(ref ptAtaIO, btSct);
				WriteCLRegister(ref ptAtaIO, btCylL);
				WriteCHRegister(ref ptAtaIO, btCylH);
				WriteDHRegister(ref ptAtaIO, btHD);
				nStatus = GetStatus(ref ptAtaIO);
				if(nStatus != 2 && nStatus != 4)
				{
					// Writes 0x20, the READ_SECTORS opcode used elsewhere here, through
					// WriteSTSRegister, then waits for busy and DRQ before the data is read.
					WriteSTSRegister(ref ptAtaIO, 0x20);
					WaitBusyDRQ(m_WaitTime, ref ptAtaIO);
				}
				// Its own status is ignored. A btBlock of 0 reads 256 sectors.
				Set256wNData(ptAtaIO, btBlock);
				WaitBusy(m_WaitTime, ref ptAtaIO);
				nStatus = GetStatus(ref ptAtaIO);
			}
		return nStatus;
		}


		/// <summary>
		/// Reads EndLBA minus StartLBA sectors, with EndLBA exclusive. The subtraction is unsigned,
		/// so StartLBA must not exceed EndLBA. Example: 1000 to 1600 gives a sum of 600, two
		/// 256-sector commands at 1000 and 1256, then one 88-sector command at 1512. A sum of 0
		/// issues no read.
		/// </summary>
		public override int IssueCommand( PortInfo ptAtaIO, ulong StartLBA, ulong EndLBA )
		{
			int nStatus = 1;
			ulong sum = EndLBA - StartLBA;

			uint[] rangeBuffer = new uint[ sum * 256 ];
			int chunkCount = 0;
			ushort j = 1;

			// j only matters when sum exceeds 255, because otherwise sum / 256 is 0 and the loop
			// does not run. Full chunks go out with count 0, which this class treats as 256
			// sectors.
			if(sum > 255)j = 0;
			else j = (ushort)sum;

			TaskFileRegStruct trTask = new TaskFileRegStruct();
			for(int i=0; i<(int)( sum / 256 ); i++)
			{
				trTask.Init();
				trTask = this.LBA_to_TFAddressReg( ptAtaIO, StartLBA+(ulong)(i*256), j ,m_Hddinfo.Over48BitLBAFlag );
				if( m_Hddinfo.Over48BitLBAFlag )
				{
					trTask.CMD_Reg = 0x24;	// READ_SECTORS_EXT
				}
				else
				{
					trTask.CMD_Reg = 0x20;	// READ_SECTORS
				}
				nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, j, false);

				// Status 3 keeps calling WaitBusy and copying uiBuffer into this chunk's slot
				// until the wait returns anything other than 3.
				if( nStatus == 3 )
				{
					while (true)
						{

							nStatus = WaitBusy( m_WaitTime, ref ptAtaIO);
							if ( nStatus == 0)
							
								break;
							if ( nStatus == 1)
							
								break;
							if ( nStatus != 3 )
								break;
					
							for(int k = 0;k<this.uiBuffer.Length;k++)
							{
								rangeBuffer[ i*this.uiBuffer.Length + k ] = this.uiBuffer[k];
							}
							chunkCount = i + 1;
						}
				}
				else if( nStatus == 0 )
				{
					// chunkCount counts finished chunks. Each chunk's data is placed at chunkCount
					// times the length of uiBuffer.
					for( uint hj=0; hj<this.uiBuffer.Length; hj++)
						rangeBuffer[chunkCount*this.uiBuffer.Length + hj] = this.uiBuffer[hj];
					
					chunkCount++;
					nStatus = 1;
				}
				else if (nStatus == 1)
				{
					// On status 1, one sector's 256 words are still taken straight from the data
					// register when DRQ (status bit 0x08) is set.
					if ( ( this.ReadSTSRegister(ref ptAtaIO) & 0x08 ) == 0x08)
					{
						for(int k= 0;k<256;k++)
							rangeBuffer[i*65536 + k] = this.ReadDATRegister(ref ptAtaIO);

						chunkCount++;
					}
				}
			}

			// The remainder is sum mod 256: 600 gives 88. An exact multiple of 256 gives 0 and
			// skips this block.
			j =  (byte)(sum & 0xff);
			if(j%256>0){

				
				trTask.Init();
				// sum / 256 * 256 is the number of sectors the full chunks already covered, so the
				// remainder starts right after them.
				trTask = this.LBA_to_TFAddressReg( ptAtaIO, StartLBA + (sum / 256 * 256), j ,m_Hddinfo.Over48BitLBAFlag );

				if( m_Hddinfo.Over48BitLBAFlag )
				{
					trTask.CMD_Reg = 0x24;	// READ_SECTORS_EXT
				}
				else
				{
					trTask.CMD_Reg = 0x20;	// READ_SECTORS
				}
				nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, j, false);

				if( nStatus == 3 )
				{
					int sct = 0;
					while (true) {
						nStatus = this.WaitBusy(this.m_WaitTime, ref ptAtaIO);
						if ( nStatus == 0)
						
							break;
						if ( nStatus == 1)
						
							break;
						if ( nStatus != 3 )
							break;

						for(int k = 0;k<256;k++)
						{
							rangeBuffer[(int)(sum / 256) * 65536 + sct*256 + k] = this.ReadDATRegister(ref ptAtaIO);
						}
						sct++;
						chunkCount++ ;
					}
				}
				else if( nStatus == 0 )
				{
					for( uint hj=0; hj<this.uiBuffer.Length; hj++ )
						rangeBuffer[chunkCount*65536 + hj] = this.uiBuffer[hj];
					
					chunkCount++;
					nStatus = 1;
				}
				else if (nStatus == 1)
				{
					if ( ( this.ReadSTSRegister(ref ptAtaIO) & 0x08 ) == 0x08)
					{
						for(int k= 0;k<256;k++)
							rangeBuffer[(int)(sum / 256) * 65536 + k] = this.ReadDATRegister(ref ptAtaIO);

						chunkCount++;
					}
				}
			}

			// The method returns the result of this last short wait. The raw status byte goes to
			// m_bStatus, and the gathered range replaces uiBuffer for the caller to read.
			nStatus = WaitBusy(this.WaitVeryShort, ref ptAtaIO);
			this.m_bStatus = (byte)this.ReadSTSRegister(ref ptAtaIO);
			this.uiBuffer = rangeBuffer;
			return nStatus;
		}

		/// <summary>
		/// Reads btBlock sectors (0 meaning 256) of 256 words each into uiBuffer, which must
		/// already be that large. The two bytes of each word are swapped, so 0x1234 is stored as
		/// 0x3412.
		/// </summary>
		protected int Set256wNData( PortInfo ptAtaIO, byte btBlock)
		{
			int nStatus = 0;
			int size = 0;
			int loopBlock;

			if (btBlock == 0)
				loopBlock = 256;
			else
				loopBlock = (int)btBlock;

			for (int j=0; j<loopBlock; j++)
			{
				size = 0;
				while(size < 256){	// 256 words
					int idx = j*256+size;
					this.uiBuffer[idx] = ReadDATRegister(ref ptAtaIO);
					uint iLow = this.uiBuffer[idx] & 0xff;
					this.uiBuffer[idx] = ( iLow <<8 ) + ((this.uiBuffer[idx] >> 8) & 0xff ); 
					size++;			
				}
			}
			return nStatus;
		}

	}
}
