/*
 * Issues ATA command 0xE9 over a sector range starting at an LBA, with a caller-chosen byte in the
 * features register and data sent from the inherited uiBuffer.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATAQualenixCommands
{
	public sealed class QualenixWriteSame : ATAQualenixCommand
	{
		public QualenixWriteSame(DirectIO aioVal, HDDInfoStruct Hddinfo)
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
		}

		public QualenixWriteSame(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList) 
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
			alRegisterList = alComRegisterList;
		}

		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, ulong ulNumOfSec, byte bParm)
		{
			int rt = 0;
			ATACommands.TaskFileRegStruct TaskFileReg = new ATACommands.TaskFileRegStruct();
			TaskFileReg.Init();

			// The sector count is narrowed to int.
			TaskFileReg = LBA_to_TFAddressReg(ptAtaIO, ulLBA, (int)ulNumOfSec, m_Hddinfo.Over48BitLBAFlag);
			// This is set after the helper returns a fresh register set, so bParm replaces any
			// features value it carries.
			TaskFileReg.FT_Reg = bParm;
			TaskFileReg.CMD_Reg = 0xE9;
			// The register list is shared only through the three-argument constructor.
			rt = ExecuteCommandwithDataWrite(ptAtaIO, TaskFileReg, uiBuffer, 1, true);
			return rt;
		}
	}
}
