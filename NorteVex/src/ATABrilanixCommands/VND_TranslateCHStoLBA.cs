/*
 * Asks the drive to translate a CHS address to LBA with a non-data vendor command, features 0xED.
 * Before that it runs VND_SetPreviousParameters with a task file that has only Drive/Head set.
 */
using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Translate CHS to LBA
	/// </summary>
	///======================================================================
	public sealed class VND_TranslateCHStoLBA : ATABrilanixCommand
	{
		public	VND_TranslateCHStoLBA(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct Hddinfo)
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = Hddinfo;
		}
		public	VND_TranslateCHStoLBA(NorteVexDirectIO.DirectIO diOrg, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = Hddinfo;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;
		}
		~VND_TranslateCHStoLBA()
		{
		}
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int iRet;
			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();
			tf_reg.DH_Reg= 0xA0;

			VND_SetPreviousParameters sp = new VND_SetPreviousParameters(diCmd, ref alRegisterList);
            // Only the translate command's result is returned from this method.
            sp.IssueCommand(ptAtaIO, tf_reg);
            
			tf_reg.FT_Reg = 0xED;     // Command code of VND_TranslateCHStoLBA
			tf_reg.DH_Reg = 0xA0;
			tf_reg.CMD_Reg = 0xFE;
			tf_reg.VU_DataFlg = DataFlag.DF_NONDATA_IGNORE;

			iRet = ExecuteCommand(ptAtaIO, tf_reg); 

			return iRet;
		}
	}
}
