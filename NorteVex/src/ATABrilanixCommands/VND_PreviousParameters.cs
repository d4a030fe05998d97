using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// On drives whose data register is locked (blDisableDataReg) the high-order bytes of a
	/// 48-bit task file travel through these two commands instead of the HOB registers:
	/// VND_SetPreviousParameters (8Ah) loads FT, SC, SN, CL and CH as the previous bytes of the
	/// next command, VND_GetPreviousParameters (8Bh) returns the previous bytes of the last
	/// command in SC, SN, CL and CH.
	/// </summary>
	public sealed class VND_SetPreviousParameters : ATABrilanixCommand
	{
		public VND_SetPreviousParameters(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}

		public int IssueCommand(PortInfo ptAtaIO, TaskFileRegStruct TF)
		{
			TaskFileRegStruct tfCmd = new TaskFileRegStruct();
			tfCmd.Init();
			tfCmd.FT_Reg = TF.FT_Reg;
			tfCmd.SC_Reg = TF.SC_Reg;
			tfCmd.SN_Reg = TF.SN_Reg;
			tfCmd.CL_Reg = TF.CL_Reg;
			tfCmd.CH_Reg = TF.CH_Reg;
			tfCmd.DH_Reg = 0xA0;
			tfCmd.CMD_Reg = 0x8A;
			tfCmd.VU_DataFlg = DataFlag.DF_NONDATA_IGNORE;

			return ExecuteCommand(ptAtaIO, tfCmd);
		}
	}

	public sealed class VND_GetPreviousParameters : ATABrilanixCommand
	{
		public byte preScnt;
		public byte preSnum;
		public byte preCylL;
		public byte preCylH;

		public VND_GetPreviousParameters(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}

		/// <summary>
		/// The pre* fields are read only when the command passed.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			TaskFileRegStruct tfCmd = new TaskFileRegStruct();
			tfCmd.Init();
			tfCmd.DH_Reg = 0xA0;
			tfCmd.CMD_Reg = 0x8B;
			tfCmd.VU_DataFlg = DataFlag.DF_NONDATA_IGNORE;

			int iRet = ExecuteCommand(ptAtaIO, tfCmd);
			if (iRet == PASS)
			{
				preScnt = (byte)ReadSCRegister(ref ptAtaIO);
				preSnum = (byte)ReadSNRegister(ref ptAtaIO);
				preCylL = (byte)ReadCLRegister(ref ptAtaIO);
				preCylH = (byte)ReadCHRegister(ref ptAtaIO);
			}
			return iRet;
		}
	}
}
