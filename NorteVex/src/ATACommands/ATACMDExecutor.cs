/*
 * Runs an ATA command given as raw task-file bytes, plus text selectors for data direction and
 * transfer length, then returns the registers read back from the port. CMDexecute packs the seven
 * register bytes and hands them to CMDexecuteWithTFstrust. That method works out the block count,
 * picks the execution helper by direction letter, and reads the task file.
 */
using System;
using System.Windows.Forms;
using System.Management;
using NorteVexDirectIO;

namespace NorteVex.ATACommands
{	public sealed class ATACMDExecutor:ATACommand
	{	public ATACMDExecutor(NorteVexDirectIO.DirectIO diOrg, NorteVex.Common.PortInfo ptAtaIO)
        { diCmd = diOrg;
			portATA = ptAtaIO;
        }
		public TaskFileRegStruct CMDexecute(byte FT, byte SC, byte SN, byte CL, byte CH, byte DH, byte CMD, string DataXferNonN_InI_OutO, string DataXferLengthString, UInt32 Wait_ms)
		{	TaskFileRegStruct AtaRegs = new TaskFileRegStruct(), RtnTaskFileRegs = new TaskFileRegStruct();
			Boolean identifyFlg = false;

			AtaRegs.Init();
			//For Identify Command Specially
			if (CMD == 0xec)
			{	identifyFlg = true;
			}

			AtaRegs.FT_Reg = FT;
			AtaRegs.SC_Reg = SC;
			AtaRegs.SN_Reg = SN;
			AtaRegs.CL_Reg = CL;
			AtaRegs.CH_Reg = CH;
			AtaRegs.DH_Reg = DH;
			AtaRegs.CMD_Reg = CMD;

			RtnTaskFileRegs = CMDexecuteWithTFstrust(AtaRegs, DataXferNonN_InI_OutO, DataXferLengthString, Wait_ms, identifyFlg);

			return RtnTaskFileRegs;
		} //CMDexecute

		public TaskFileRegStruct CMDexecuteWithTFstrust(TaskFileRegStruct WTF, string DataXferNonN_InI_OutO, string DataXferLengthString, UInt32 Wait_ms, Boolean identifyFlag)
		{	Int32 blockCount;
			int retVal;
			TaskFileRegStruct AtaRegs = new TaskFileRegStruct();

			AtaRegs.Init();
			
			NorteVex.Common.StringSeikika strAriti = new NorteVex.Common.StringSeikika();

			// A zero result is the only case in which text other than "SC" is parsed below, and
			// that parse uses the raw string rather than the normalized one.
			retVal = strAriti.CheckStringSuuti(strAriti.Seikika(DataXferLengthString), 4);	//最大4バイトまで大丈夫

			blockCount = 1;
			// "SC" takes the block count from the sector count register, where 0 means 256. Numbers outside 1..256
			// fall back to 1, as does any text that is not numeric.
			if (DataXferLengthString == "SC")
			{	blockCount = WTF.SC_Reg;
				if (blockCount == 0)
				{
					blockCount = 256;
				}
			}
			else if(retVal == 0x00)
			{
				blockCount = Convert.ToInt32(DataXferLengthString);
				// For example "12" gives 12 blocks, while "300" or "0" gives 1.
				if (blockCount > 256 || blockCount < 1)
				{
					blockCount = 1;
				}
			}

			// Both letter cases are listed and "R" and "I" share the read path; any other text
			// issues nothing here but still reaches the register read below.
			switch(DataXferNonN_InI_OutO)
            {	case "N" :
				case "n" :
					retVal = ExecuteCommand(portATA, WTF);
					break;
				case "R" :
				case "r" :
					retVal = ExecuteCommandwithDataRead(portATA, WTF, blockCount, identifyFlag);
					break;
				case "I" :
				case "i" :	//NCQ発行時
					retVal = ExecuteCommandwithDataRead(portATA, WTF, blockCount, identifyFlag);
					break;
				case "W" :
				case "w" :
					break;
				case "O" :
				case "o" :
					break;
			}
			
			// The helper's status in retVal is discarded, so callers see the outcome only through
			// these registers.
			AtaRegs = ReadTaskFileRegs(portATA);

			return AtaRegs;
		}//CMDexecutewithTFstrust
	}
}
