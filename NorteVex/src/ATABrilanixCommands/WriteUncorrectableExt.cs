using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// WRITE UNCORRECTABLE EXT (45h) for one sector. The mode goes in the feature register:
	/// 55h/5Ah pseudo uncorrectable with/without logging, A5h/AAh flagged without/with logging.
	/// </summary>
	public sealed class WriteUncorrectableExt : ATABrilanixCommand
	{
		public WriteUncorrectableExt(DirectIO aioVal, HDDInfoStruct Hddinfo)
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
		}

		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, byte btMode)
		{
			TaskFileRegStruct tfCmd = LBA_to_TFAddressReg(ptAtaIO, ulLBA, 1, true);
			tfCmd.FT_Reg = btMode;
			tfCmd.CMD_Reg = 0x45;
			tfCmd.VU_DataFlg = DataFlag.DF_NONDATA;

			return ExecuteCommand(ptAtaIO, tfCmd);
		}
	}
}
