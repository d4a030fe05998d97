/*
 * Issues SEEK (0x70) to move to a CHS or LBA address without transferring data. Every overload
 * first calls GetStatus and returns at once when it reports 2. Otherwise the CHS forms write the
 * address registers one by one before writing the command and waiting for busy to clear. The LBA
 * form builds a task file and hands it to ExecuteCommand.
 */
using System.Collections;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// SEEK command
	/// </summary>
	public sealed class ATASeek : ATACommand
	{
		public ATASeek(DirectIO diOrg)
		{
			diCmd = diOrg;
		}
		public ATASeek(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		~ATASeek()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord chsAddr)
		{

			int nRet = 1;
			nRet = GetStatus(ref ptAtaIO); // for clear interrupt and BSY bit.
			if(nRet == 2)
			{
				return nRet;
			}
			WriteFTRegister(ref ptAtaIO, 0x0);
			WriteSCRegister(ref ptAtaIO, 0x0);
			WriteSNRegister(ref ptAtaIO, 0x0);
			// The cylinder is split into a low byte and a high byte. For example, 0x0123 gives CL
			// 0x23 and CH 0x01, and any bits above 16 are dropped.
			WriteCLRegister(ref ptAtaIO, (uint)(chsAddr.ulCyl & 0x00ff));
			WriteCHRegister(ref ptAtaIO, (byte)(chsAddr.ulCyl>>8)&0xffu);
			// The head is ORed into 0xA0, so head 5 gives 0xA5. Heads must stay within 0 to 15 so
			// that the upper bits are left untouched.
			WriteDHRegister(ref ptAtaIO, (uint)(chsAddr.btHd | 0xA0));	//0xa0:ALL
			// Writing 0x70 here starts the seek, so this write must follow every address register
			// write.
			WriteSTSRegister(ref ptAtaIO, 0x70);

			nRet = WaitBusy(m_WaitTime, ref ptAtaIO);
			return nRet;
		}
		public int IssueCommand(PortInfo ptAtaIO, byte byHead, ushort usCylinder)
		{
			int nRet = 1;
			nRet = GetStatus(ref ptAtaIO); // for clear interrupt and BSY bit.
			if(nRet == 2)
			{
				return nRet;
			}
			WriteFTRegister(ref ptAtaIO, 0x0);
			WriteSCRegister(ref ptAtaIO, 0x0);
			WriteSNRegister(ref ptAtaIO, 0x0);
			WriteCLRegister(ref ptAtaIO, (uint)(usCylinder & 0x00ff));
			WriteCHRegister(ref ptAtaIO, (byte)(usCylinder>>8)&0xffu);
			WriteDHRegister(ref ptAtaIO, (uint)(byHead | 0xA0));	//0xa0:ALL
			WriteSTSRegister(ref ptAtaIO, 0x70);

			nRet = WaitBusy(m_WaitTime, ref ptAtaIO);
			return nRet;
		}
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA)
		{
			int nRet = 1;

			nRet = GetStatus(ref ptAtaIO); // for clear interrupt and BSY bit.
			if(nRet == 2)
			{
				return nRet;
			}

			TaskFileRegStruct taskFileReg = new TaskFileRegStruct();
			taskFileReg.Init();
			// m_Hddinfo.Over48BitLBAFlag decides how the LBA is spread across the address
			// registers.
			taskFileReg = LBA_to_TFAddressReg(ptAtaIO, ulLBA, m_Hddinfo.Over48BitLBAFlag);
			taskFileReg.CMD_Reg= 0x70;

			nRet = ExecuteCommand(ptAtaIO, taskFileReg);

			return nRet;
		}
	}
}
