using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;

using System.Collections;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// The MA security commands, like MA_AKE_TrustedSend and MA_AKE_InitialLock: one 512-byte
	/// block in security protocol 0xF0, the step in LBA low. Commands that send take the block
	/// from uiBuffer (SetBuffer) through Trusted Send (0x5E); commands that receive read it into
	/// uiBuffer through Trusted Receive (0x5C).
	/// </summary>
	public abstract class MA_SecurityCommand : ATABrilanixCommand
	{
		/// <summary>
		/// Fixed per subclass. The step goes in LBA low, and the direction picks Trusted Receive or
		/// Trusted Send.
		/// </summary>
		private readonly byte bStep;
		private readonly bool blReceive;

		/// <summary>
		/// alRegisterList is assigned the caller's ArrayList reference, so the command and the
		/// caller refer to the same list object.
		/// </summary>
		protected MA_SecurityCommand(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList, byte step, bool receive)
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
			alRegisterList = alComRegisterList;
			bStep = step;
			blReceive = receive;
		}

		public override int IssueCommand(PortInfo ptAtiIO)
		{
			TaskFileRegStruct taskfileReg = new TaskFileRegStruct();
			taskfileReg.Init();
			// Security protocol 0xF0 goes in the feature register for every MA step.
			taskfileReg.FT_Reg = 0xF0;
			// One block. The transfer calls below also pass a count of 1, and the two counts must
			// agree.
			taskfileReg.SC_Reg = 0x01;
			taskfileReg.SN_Reg = 0x00;
			taskfileReg.CL_Reg = bStep;
			taskfileReg.CH_Reg = 0x00;
			taskfileReg.DH_Reg = 0xA0;
			taskfileReg.bEnableRegEx = false;

			// Receive and send differ only in command, data flag and transfer direction. Keep each
			// VU_DataFlg with its own command.
			if (blReceive)
			{
				taskfileReg.CMD_Reg = 0x5C;
				taskfileReg.VU_DataFlg = 0x10;
				return ExecuteCommandwithDataRead(ptAtiIO, taskfileReg, 1, false);
			}
			taskfileReg.CMD_Reg = 0x5E;
			taskfileReg.VU_DataFlg = 0x20;
			// uiBuffer must already hold the 512-byte block (SetBuffer) before IssueCommand is
			// called for a sending step.
			return ExecuteCommandwithDataWrite(ptAtiIO, taskfileReg, uiBuffer, 1, true);
		}
	}

	/// <summary>
	/// Each subclass fixes only the step and the direction. Steps 0x01 to 0x0A and 0x80 are all
	/// different, and only 0x01, 0x03 and 0x80 receive.
	/// </summary>
	public sealed class MA_GetSecurityStatus : MA_SecurityCommand
	{
		public MA_GetSecurityStatus(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x01, true) { }
	}

	public sealed class MA_InitiateAKE : MA_SecurityCommand
	{
		public MA_InitiateAKE(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x02, false) { }
	}

	public sealed class MA_HDDAuthenticateAKE : MA_SecurityCommand
	{
		public MA_HDDAuthenticateAKE(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x03, true) { }
	}

	public sealed class MA_HostAuthenticateAKE : MA_SecurityCommand
	{
		public MA_HostAuthenticateAKE(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x04, false) { }
	}

	public sealed class MA_Lock : MA_SecurityCommand
	{
		public MA_Lock(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x05, false) { }
	}

	public sealed class MA_Unlock : MA_SecurityCommand
	{
		public MA_Unlock(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x06, false) { }
	}

	public sealed class MA_EnableLocking : MA_SecurityCommand
	{
		public MA_EnableLocking(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x07, false) { }
	}

	public sealed class MA_DisableLocking : MA_SecurityCommand
	{
		public MA_DisableLocking(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x08, false) { }
	}

	public sealed class MA_Enroll : MA_SecurityCommand
	{
		public MA_Enroll(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x09, false) { }
	}

	public sealed class MA_UnEnroll : MA_SecurityCommand
	{
		public MA_UnEnroll(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x0A, false) { }
	}

	/// <summary>
	/// Receives the answer to MA_AKE_TrustedSend (the same step, 0x80).
	/// </summary>
	public sealed class MA_AKE_TrustedReceive : MA_SecurityCommand
	{
		public MA_AKE_TrustedReceive(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(aioVal, Hddinfo, ref alComRegisterList, 0x80, true) { }
	}
}
