/*
 * Specialises WriteSectors for a CHS write with a physical flag, always sending WRITE_SECTORS
 * (0x30) with the data already in uiBuffer. The physical path brackets the write with
 * device-control writes and SetUpperNativeAddress. The logical path converts the address with
 * CHS_to_TFAddressReg.
 */
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for QualenixWriteSectors.
	/// </summary>
	public sealed class QualenixWriteSectors : WriteSectors
	{
		public QualenixWriteSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}

		public QualenixWriteSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
		}

		
		//CHS Access Write Command
		//Set PhyAccessFlg True : Physical without Addrress Converting (not LBA)
		//Set PhyAccessFlg False : Logical LBA (with Addrress Converting (not LBA))
		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord daCHS, int iBlock, bool isPhy)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			// Device control is set to 0x08 before SetUpperNativeAddress and back to 0x00 after
			// the write. The SetUpperNativeAddress status is overwritten by the write's status,
			// and uiBuffer must be filled through SetDataBuffer or uiSetDataBuffer first.
			if(isPhy)
			{
				WriteDevCtrlRegister(ref ptAtaIO, 0x08);
				SetUpperNativeAddress SetUpperNative = new SetUpperNativeAddress(diCmd, ref alRegisterList);
				nStatus = SetUpperNative.IssueCommand(ptAtaIO, daCHS);
				// iBlock is cast to a byte, so 256 goes out as 0; the cylinder is split into low
				// and high bytes.
				trTask.SC_Reg = (byte)iBlock;
				trTask.SN_Reg = (byte)(daCHS.uiSct & 0xFF);
				trTask.CL_Reg = (byte)(daCHS.ulCyl & 0xFF);
				trTask.CH_Reg = (byte)((daCHS.ulCyl >> 8) & 0xFF);
				trTask.DH_Reg = (byte)((daCHS.btHd & 0x0f) | 0xA0);
				trTask.CMD_Reg = 0x30;	// WRITE_SECTORS
				nStatus = this.ExecuteCommandwithDataWrite(ptAtaIO, trTask, this.uiBuffer, iBlock, true);
				WriteDevCtrlRegister(ref ptAtaIO, 0x00);
			}
			else
			{
				trTask = this.CHS_to_TFAddressReg(ptAtaIO, daCHS, iBlock, m_Hddinfo.Over48BitLBAFlag );
				// Unlike the base CHS overload, 0x30 is used even when Over48BitLBAFlag is set.
				trTask.CMD_Reg = 0x30;	// WRITE_SECTORS
				nStatus = this.ExecuteCommandwithDataWrite(ptAtaIO, trTask, this.uiBuffer, iBlock, true);
			}

			return nStatus;
		}

	}
}
