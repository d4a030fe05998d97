/*
 * Sends an ATA READ VERIFY command (0x40) for a CHS address and returns the result of executing
 * it. On the physical path it issues SetUpperNativeAddress with the same CHS, builds the task-file
 * registers itself and brackets the sequence with device control writes. Otherwise a helper packs
 * the address.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	///The READ VERIFY SECTOR Command performs the section of a READ VERIFY SECTORS Command with no error correction option. No data
	///is transferred to the host.
	/// </summary>
	public sealed class QualenixReadVerify : ATACommands.ReadVerify
	{
		public QualenixReadVerify(DirectIO aioVal, HDDInfoStruct Hddinfo)
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
		}

		/// <summary>
		/// Keeps the caller's register list, which the physical path hands on to
		/// SetUpperNativeAddress.
		/// </summary>
		public QualenixReadVerify(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList) 
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
			alRegisterList = alComRegisterList;
		}

		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord daCHS, int iBlock, bool isPhy)
		{
			int rt = 0;
			ATACommands.TaskFileRegStruct TaskFileReg = new ATACommands.TaskFileRegStruct();
			TaskFileReg.Init();

			if (isPhy)
			{
				// Writes 0x08 to device control before the physical sequence, paired with the
				// write of 0x00 after the command.
				WriteDevCtrlRegister(ref ptAtaIO, 0x08);
				SetUpperNativeAddress SUNA = new SetUpperNativeAddress(diCmd, ref alRegisterList);
				rt = SUNA.IssueCommand(ptAtaIO, daCHS);
				// Only the low byte of iBlock fits, so 256 becomes 0.
				TaskFileReg.SC_Reg = (byte)iBlock;
				TaskFileReg.SN_Reg = (byte)(daCHS.uiSct & 0x000000ff);
				// Cylinder 0x1234 splits into CL 0x34 and CH 0x12.
				TaskFileReg.CL_Reg = (byte)(daCHS.ulCyl & 0x000000ff);
				TaskFileReg.CH_Reg = (byte)((daCHS.ulCyl >> 8) & 0x000000ff);
				// Keeps the low four head bits and sets bits 7 and 5, so head 0x13 gives 0xA3.
				TaskFileReg.DH_Reg = (byte)((daCHS.btHd & 0x0f) | 0xa0);
				TaskFileReg.CMD_Reg = 0x40;
				rt = ExecuteCommand(ptAtaIO, TaskFileReg);
				WriteDevCtrlRegister(ref ptAtaIO, 0x00);
			}
			else
			{
				// The drive's 48-bit flag is passed to the helper.
				TaskFileReg = CHS_to_TFAddressReg(ptAtaIO, daCHS, iBlock, m_Hddinfo.Over48BitLBAFlag);
				TaskFileReg.CMD_Reg = 0x40;
				rt = ExecuteCommand(ptAtaIO, TaskFileReg);
			}

			return rt;
		}

	}
}
