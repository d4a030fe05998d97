/*
 * Reads block sectors with vendor command 0xF0 and feature 0x46. The sector goes in the
 * sector-number register and the low 16 bits of cylinder in the cylinder registers. On status 0
 * the words left in uiBuffer are copied into a new bytBuffer.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for QualenixReadFlashROM.
	/// </summary>
	public sealed class QualenixReadFlashROM : ATAQualenixCommand
	{
		public QualenixReadFlashROM(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			this.alRegisterList = alComRegisterList;
		}

		public int  IssueCommand(PortInfo ptAtaIO, byte sector, ulong cylinder, int block)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			trTask.FT_Reg = 0x46;
			// block is cast to a byte, so 256 is sent as 0.
			trTask.SC_Reg = (byte)block;
			trTask.SN_Reg = sector;
			trTask.CL_Reg = (byte)(cylinder & 0xff);
			trTask.CH_Reg = (byte)((cylinder>>8) & 0xff);
			trTask.DH_Reg = 0xA0;
			trTask.CMD_Reg = 0xF0;
			trTask.VU_DataFlg = 0x10;
			nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, block, false);
			if (nStatus == 0)
			{
				this.bytBuffer = new byte[512 * block];
				// High byte first: word 0x1234 becomes 0x12 at 2i and 0x34 at 2i+1, the reverse of
				// MediaSTWSupport's order.
				for( int i=0; i<this.uiBuffer.Length; i++ ){
					this.bytBuffer[i * 2 + 1] = (byte)(this.uiBuffer[i] & 0xFF );
					this.bytBuffer[i * 2] = (byte)(this.uiBuffer[i] >> 8 & 0xFF );
				}
			}
			return nStatus;
		}
	}
}
