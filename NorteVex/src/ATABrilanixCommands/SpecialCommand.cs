using System.Collections;
using System.Collections.Generic;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Task-file keys of the vendor commands (VU_DataFlg): the high nibble gives the data phase,
	/// the low bit lets the command run while the drive is security locked.
	/// </summary>
	public static class DataFlag
	{
		public const byte DF_NONDATA		= 0x00;
		public const byte DF_NONDATA_IGNORE	= 0x01;
		public const byte DF_READ			= 0x10;
		public const byte DF_READ_IGNORE	= 0x11;
	}

	/// <summary>
	/// Results of the reserved-area and dump commands, as GetStatus decodes them.
	/// </summary>
	public enum NorteVexError
	{
		NO_ERROR	= (int)ATAStatus.STATUS_IDLE,
		WARNING		= (int)ATAStatus.COMMAND_SUCCESS,	// ended with the error bit
		DRQ_EXIST	= (int)ATAStatus.DEVICE_REQUEST,
	}

	/// <summary>
	/// Modes of SPC_ModeChange: normal (DFT) mode, and the mode in which the reserved area is
	/// read and written through the ordinary sector commands (1 is the special mode).
	/// </summary>
	public enum SPC_MODE
	{
		SPC_MODE_NORMAL		= 0,
		SPC_MODE_RW_RSV_ST	= 3,
	}

	/// <summary>
	/// Special (SPC) command: vendor command 0xFA, the function in the feature register. Every
	/// special command loads one layout of the 48-bit task file:
	///   FT = function, FT(prev) = parameter byte (memory, mode, head ...),
	///   SN, CL, CH, SN(prev) = 32-bit address (or cylinder), low byte first,
	///   SC, SC(prev), CL(prev), CH(prev) = 32-bit value (count or data word), low byte first.
	/// The drive answers in the same registers; GetInformationBlock reads them back as words.
	/// </summary>
	public class SpecialCommand : ATABrilanixCommand
	{
		protected const byte SPC_COMMAND		= 0xFA;
		protected const byte SPC_GET_ONE_WORD	= 0xE0;
		protected const byte SPC_SET_ONE_WORD	= 0xE1;
		protected const byte SPC_GET_DATA		= 0xE2;
		protected const byte SPC_SET_DATA		= 0xE3;
		protected const byte SPC_READ_MEMORY	= 0xE4;
		protected const byte SPC_READ_MEMORY_ARM	= 0xE5;
		protected const byte SPC_READ_PHYSICAL	= 0xE6;
		protected const byte SPC_SEEK_DUMP		= 0xE7;
		protected const byte SPC_SEEK_DUMP_ARM	= 0xE8;
		protected const byte SPC_MODE_CHANGE	= 0xE9;
		protected const byte SPC_SEEK_DUMP_OT	= 0xEA;
		protected const byte SPC_POINTER_LIST	= 0xEB;
		protected const byte SPC_SERVO_MISC		= 0xEC;
		protected const byte SPC_GET_SCSB		= 0xED;

		/// <summary>Words of the special command status block.</summary>
		protected const int SCSB_WORDS = 12;

		public SpecialCommand(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
		{
			diCmd = diOrg;
			portATA = ptAtaIO;
			m_Hddinfo = Hddinfo;
		}

		public SpecialCommand(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: this(diOrg, ptAtaIO, Hddinfo)
		{
			alRegisterList = alComRegisterList;
		}

		/// <summary>
		/// Takes the caller's drive information again (after it changed the model or the
		/// data-register flag).
		/// </summary>
		public void RefreshHDDinfo(ref HDDInfoStruct Hddinfo)
		{
			m_Hddinfo = Hddinfo;
		}

		/// <summary>
		/// Reads the word at a drive memory address; the word comes back in SC (low byte) and SN
		/// (high byte), see GetSecCntReg and GetSecNumReg.
		/// </summary>
		public int GetOneWordIssue(ulong ulAddress)
		{
			return Execute(SpcTaskFile(SPC_GET_ONE_WORD, 0, ulAddress, 0), false);
		}

		public int SetOneWordIssue(ulong ulAddress, ushort usData)
		{
			return Execute(SpcTaskFile(SPC_SET_ONE_WORD, 0, ulAddress, usData), false);
		}

		/// <summary>
		/// Reads the 32-bit value at a drive memory address; GetInformationBlock gives it as two
		/// words, low word first.
		/// </summary>
		public int GetDataIssue(ulong ulAddress)
		{
			return Execute(SpcTaskFile(SPC_GET_DATA, 0, ulAddress, 0), false);
		}

		public int SetDataIssue(ulong ulAddress, uint uiData)
		{
			return Execute(SpcTaskFile(SPC_SET_DATA, 0, ulAddress, uiData), false);
		}

		public ushort GetSecCntReg()
		{
			return (ushort)(ReadSCRegister(ref portATA) & 0xFF);
		}

		public ushort GetSecNumReg()
		{
			return (ushort)(ReadSNRegister(ref portATA) & 0xFF);
		}

		/// <summary>
		/// The answer of the last special command, read from the task file: word 0 = SN:SC,
		/// word 1 = CH:CL, word 2 and 3 the same registers' previous (high-order) bytes.
		/// </summary>
		public ushort[] GetInformationBlock()
		{
			ushort[] usBlock = new ushort[4];
			usBlock[0] = (ushort)((ReadSCRegister(ref portATA) & 0xFF) | ((ReadSNRegister(ref portATA) & 0xFF) << 8));
			usBlock[1] = (ushort)((ReadCLRegister(ref portATA) & 0xFF) | ((ReadCHRegister(ref portATA) & 0xFF) << 8));
			if (m_Hddinfo.blDisableDataReg)
			{
				VND_GetPreviousParameters getpreparam = new VND_GetPreviousParameters(diCmd, ref alRegisterList);
				if (getpreparam.IssueCommand(portATA) == PASS)
				{
					usBlock[2] = (ushort)(getpreparam.preScnt | (getpreparam.preSnum << 8));
					usBlock[3] = (ushort)(getpreparam.preCylL | (getpreparam.preCylH << 8));
				}
			}
			else
			{
				WriteDevCtrlRegister(ref portATA, 0x82);
				usBlock[2] = (ushort)((ReadSCRegister(ref portATA) & 0xFF) | ((ReadSNRegister(ref portATA) & 0xFF) << 8));
				usBlock[3] = (ushort)((ReadCLRegister(ref portATA) & 0xFF) | ((ReadCHRegister(ref portATA) & 0xFF) << 8));
				WriteDevCtrlRegister(ref portATA, DISABLE_IRQ);
			}
			return usBlock;
		}

		/// <summary>
		/// Reads the special command status block (one sector from the drive, of which the first
		/// 12 words count). An empty block is returned when the drive gives no data.
		/// </summary>
		public ushort[] Get_SCSB()
		{
			ushort[] usSCSB = new ushort[SCSB_WORDS];
			if (Execute(SpcTaskFile(SPC_GET_SCSB, 0, 0, 1), true) == PASS)
			{
				for (int i = 0; i < SCSB_WORDS && i < uiBuffer.Length; i++)
					usSCSB[i] = (ushort)uiBuffer[i];
			}
			return usSCSB;
		}

		protected TaskFileRegStruct SpcTaskFile(byte bFunction, byte bParam, ulong ulAddress, uint uiValue)
		{
			TaskFileRegStruct tfCmd = new TaskFileRegStruct();
			tfCmd.Init();
			tfCmd.bEnableRegEx = true;
			tfCmd.FT_Reg	= bFunction;
			tfCmd.FT_RegEx	= bParam;
			tfCmd.SN_Reg	= (byte)(ulAddress & 0xFF);
			tfCmd.CL_Reg	= (byte)((ulAddress >> 8) & 0xFF);
			tfCmd.CH_Reg	= (byte)((ulAddress >> 16) & 0xFF);
			tfCmd.SN_RegEx	= (byte)((ulAddress >> 24) & 0xFF);
			tfCmd.SC_Reg	= (byte)(uiValue & 0xFF);
			tfCmd.SC_RegEx	= (byte)((uiValue >> 8) & 0xFF);
			tfCmd.CL_RegEx	= (byte)((uiValue >> 16) & 0xFF);
			tfCmd.CH_RegEx	= (byte)((uiValue >> 24) & 0xFF);
			tfCmd.DH_Reg	= 0xA0;
			tfCmd.CMD_Reg	= SPC_COMMAND;
			tfCmd.VU_DataFlg = DataFlag.DF_NONDATA;
			return tfCmd;
		}

		/// <summary>
		/// Issues a special command. With blDataIn the drive's sectors are read while it asks
		/// for it (DRQ): bytBuffer gets the bytes as the drive sent them, uiBuffer the words with
		/// the first byte high, as DataRead256 gives them. Returns the final status (PASS when the drive is ready again).
		/// </summary>
		protected int Execute(TaskFileRegStruct tfCmd, bool blDataIn)
		{
			if (blDataIn)
				tfCmd.VU_DataFlg = DataFlag.DF_READ;

			int iRet = ExecuteCommand(portATA, tfCmd);
			if (blDataIn && iRet == (int)ATAStatus.DEVICE_REQUEST)
			{
				List<uint> lsWords = new List<uint>();
				while ((ReadSTSRegister(ref portATA) & 0x08) == 0x08)
				{
					for (int i = 0; i < 256; i++)
						lsWords.Add(ReadDATRegister(ref portATA) & 0xFFFF);
					iRet = WaitBusy(m_WaitTime, ref portATA);
				}
				uiBuffer = lsWords.ToArray();
				CopybBufferR(uiBuffer, 0, (ulong)uiBuffer.Length);
				ReverseByte(ref uiBuffer, 0, uiBuffer.Length);
			}
			m_bStatus = (byte)ReadSTSRegister(ref portATA);
			return iRet;
		}
	}

	/// <summary>
	/// Changes the drive mode (function E9h, mode in SC): SPC_MODE_NORMAL, 1 (special) or
	/// SPC_MODE_RW_RSV_ST. On the change the drive reports its power-on-reset record in the
	/// information block: word 0 = POR error, words 1-2 = the error LBA.
	/// </summary>
	public sealed class SPC_ModeChange : SpecialCommand
	{
		public SPC_ModeChange(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
			: base(diOrg, ptAtaIO, Hddinfo)
		{
		}

		public SPC_ModeChange(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(diOrg, ptAtaIO, Hddinfo, ref alComRegisterList)
		{
		}

		public int IssueCommand(int iMode)
		{
			return Execute(SpcTaskFile(SPC_MODE_CHANGE, 0, 0, (uint)iMode), false);
		}

		public override int IssueCommand(PortInfo ptAtaIO, int iMode)
		{
			portATA = ptAtaIO;
			return IssueCommand(iMode);
		}
	}

	/// <summary>
	/// Reads drive memory (memory id in the parameter byte, e.g. 2 = data buffer, 6 = EEPROM)
	/// from an address; the length goes in the value registers. The ARM form is the same
	/// request for ARM firmware (FirmwareGeneration 1).
	/// </summary>
	public sealed class SPC_ReadFromMemory : SpecialCommand
	{
		public SPC_ReadFromMemory(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
			: base(diOrg, ptAtaIO, Hddinfo)
		{
		}

		public SPC_ReadFromMemory(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(diOrg, ptAtaIO, Hddinfo, ref alComRegisterList)
		{
		}

		public int IssueCommand(byte bMemory, uint uiAddress, ushort usLength)
		{
			return Execute(SpcTaskFile(SPC_READ_MEMORY, bMemory, uiAddress, usLength), true);
		}

		public int IssueCommandARM(byte bMemory, uint uiAddress, ushort usLength)
		{
			return Execute(SpcTaskFile(SPC_READ_MEMORY_ARM, bMemory, uiAddress, usLength), true);
		}
	}

	/// <summary>
	/// Reads physical sectors of the current track (read mode in the parameter byte, sector
	/// and count as address and value) into bytBuffer.
	/// </summary>
	public sealed class SPC_ReadPhysicalSector : SpecialCommand
	{
		public SPC_ReadPhysicalSector(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
			: base(diOrg, ptAtaIO, Hddinfo)
		{
		}

		public int IssueCommand(byte bMode, ushort usSector, ushort usCount)
		{
			return Execute(SpcTaskFile(SPC_READ_PHYSICAL, bMode, usSector, usCount), true);
		}
	}

	/// <summary>
	/// Seeks to a cylinder and head and dumps the servo data of usCount 32-byte sectors into
	/// the drive buffer; the information block then gives the buffer address (word 0) and the
	/// transfer size (word 1) for SPC_ReadFromMemory. Layout: head in DH, cylinder in the
	/// address bytes 0-2 and the seek criteria in byte 3, the dump selector as parameter, the
	/// count, microstep and system-ECC flag in value bytes 0-1, 2 and 3.
	/// </summary>
	public sealed class SPC_SeekAndDump : SpecialCommand
	{
		public SPC_SeekAndDump(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
			: base(diOrg, ptAtaIO, Hddinfo)
		{
		}

		public SPC_SeekAndDump(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
			: base(diOrg, ptAtaIO, Hddinfo, ref alComRegisterList)
		{
		}

		public int IssueCommand(byte bHead, uint uiCylinder, ushort usCount, byte bSeekCriteria, byte bSelect, byte bMicroStep, byte bSysECC)
		{
			return SeekAndDump(SPC_SEEK_DUMP, bHead, uiCylinder, usCount, bSeekCriteria, bSelect, bMicroStep, bSysECC);
		}

		public int IssueCommandARM(byte bHead, uint uiCylinder, ushort usCount, byte bSeekCriteria, byte bSelect, byte bMicroStep, byte bSysECC)
		{
			return SeekAndDump(SPC_SEEK_DUMP_ARM, bHead, uiCylinder, usCount, bSeekCriteria, bSelect, bMicroStep, bSysECC);
		}

		/// <summary>
		/// Off-track form: the head stays usCount PES samples at the microstep offset.
		/// </summary>
		public int IssueCommand_OT(byte bHead, long lCylinder, uint uiNumOfPES, int iSeekCriteria, byte bSelect, byte bMicroStep)
		{
			return SeekAndDump(SPC_SEEK_DUMP_OT, bHead, (uint)lCylinder, (ushort)uiNumOfPES, (byte)iSeekCriteria, bSelect, bMicroStep, 0);
		}

		private int SeekAndDump(byte bFunction, byte bHead, uint uiCylinder, ushort usCount, byte bSeekCriteria, byte bSelect, byte bMicroStep, byte bSysECC)
		{
			m_WaitTime = WaitLongTime;
			TaskFileRegStruct tfCmd = SpcTaskFile(bFunction, bSelect, (uiCylinder & 0xFFFFFF) | ((uint)bSeekCriteria << 24),
				usCount | ((uint)bMicroStep << 16) | ((uint)bSysECC << 24));
			tfCmd.DH_Reg |= (byte)(bHead & 0x0F);
			int iRet = Execute(tfCmd, false);
			m_WaitTime = WaitStandTime;
			return iRet;
		}
	}

	/// <summary>
	/// Prepares the drive's pointer list; the information block gives its buffer address
	/// (word 0) and size (word 1) for SPC_ReadFromMemory.
	/// </summary>
	public sealed class SPC_PreparePointerList : SpecialCommand
	{
		public SPC_PreparePointerList(DirectIO diOrg, PortInfo ptAtaIO, ref ArrayList alComRegisterList)
			: base(diOrg, ptAtaIO, new HDDInfoStruct(), ref alComRegisterList)
		{
		}

		public override int IssueCommand()
		{
			return Execute(SpcTaskFile(SPC_POINTER_LIST, 0, 0, 0), false);
		}
	}

	/// <summary>
	/// Servo miscellaneous setting: the item as parameter, the value in SC. Item 1 reads the
	/// setting back in word 0 of the information block.
	/// </summary>
	public sealed class SPC_ServoMisc : SpecialCommand
	{
		public SPC_ServoMisc(DirectIO diOrg, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
			: base(diOrg, ptAtaIO, Hddinfo)
		{
		}

		public int IssueCommand(byte bItem, byte bValue)
		{
			return Execute(SpcTaskFile(SPC_SERVO_MISC, bItem, 0, bValue), false);
		}
	}
}
