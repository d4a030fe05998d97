/*
 * Specialises ReadSectors for a CHS read with a physical flag, always sending READ_SECTORS (0x20).
 * The physical path brackets the read with device-control writes and sets the upper address with
 * SetUpperNativeAddress first. The logical path converts the address with CHS_to_TFAddressReg.
 */
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Summary description for QualenixReadSectors.
	/// </summary>
	public sealed class QualenixReadSectors : ReadSectors
	{
		public QualenixReadSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
		}

		public QualenixReadSectors(  DirectIO aioVal, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alComRegisterList )
		{
			this.diCmd = aioVal;
			this.m_Hddinfo = Hddinfo;
			this.alRegisterList = alComRegisterList;
		}

		//CHS Access Read Command
		//Set PhyAccessFlg True : Physical without Addrress Converting (not LBA)
		//Set PhyAccessFlg False : Logical LBA (with Addrress Converting (not LBA))
		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord daCHS, int iBlock, bool isPhy)
		{
			int nStatus = 0;
			TaskFileRegStruct trTask = new TaskFileRegStruct();

			trTask.Init();
			// Device control is set to 0x08 before SetUpperNativeAddress and set back to 0x00
			// after the read. The SetUpperNativeAddress status is overwritten by the read's
			// status.
			if(isPhy)
			{
				WriteDevCtrlRegister(ref ptAtaIO, 0x08);
				SetUpperNativeAddress SetUpperNative = new SetUpperNativeAddress(diCmd, ref alRegisterList);
				nStatus = SetUpperNative.IssueCommand(ptAtaIO, daCHS);
				// iBlock is cast to a byte, so 256 goes out as 0; the cylinder is split as in
				// ReadSectors.
				trTask.SC_Reg = (byte)iBlock;
				trTask.SN_Reg = (byte)(daCHS.uiSct & 0xFF);
				trTask.CL_Reg = (byte)(daCHS.ulCyl & 0xFF);
				trTask.CH_Reg = (byte)((daCHS.ulCyl >> 8) & 0xFF);
				trTask.DH_Reg = (byte)((daCHS.btHd & 0x0f) | 0xA0);
				trTask.CMD_Reg = 0x20;	// READ_SECTORS
				nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, iBlock, false);
				WriteDevCtrlRegister(ref ptAtaIO, 0x00);	//Reset
			}
			else
			{
				trTask = this.CHS_to_TFAddressReg(ptAtaIO, daCHS, iBlock, m_Hddinfo.Over48BitLBAFlag );
				// Unlike the base CHS overload, 0x20 is sent even when Over48BitLBAFlag is set,
				// although the flag still reaches CHS_to_TFAddressReg.
				trTask.CMD_Reg = 0x20;	// READ_SECTORS
				nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, iBlock, false);
			}
			return nStatus;
		}
	}
}
