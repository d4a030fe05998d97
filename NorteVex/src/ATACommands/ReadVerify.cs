using System.Collections;
using NorteVex.Common;

using NorteVexDirectIO;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// Read Verify Sectors command.
	/// </summary>
	public class ReadVerify: ATACommand
	{
		public ReadVerify()
		{
		}

		public ReadVerify(DirectIO aioVal, HDDInfoStruct Hddinfo)
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
		}

		public ReadVerify(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
		{
			diCmd = aioVal;
			m_Hddinfo = Hddinfo;
			alRegisterList = alComRegisterList;
		}

		~ReadVerify()
		{
		}

		/// <summary>
		/// use port IO(inportb, outportb) to send command for LBA mode
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, int iBlock)
		{
			int iRtn;
			TaskFileRegStruct StcTfReg = new TaskFileRegStruct();

			//Clear Register
			StcTfReg.Init();
			StcTfReg = LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, m_Hddinfo.Over48BitLBAFlag);
			// The same flag picks the 48-bit register layout above and 0x42 (READ VERIFY SECTORS
			// EXT) here; the two must agree, or the drive reads the address registers wrongly.
			if (m_Hddinfo.Over48BitLBAFlag)
				StcTfReg.CMD_Reg = 0x42;
			else
				StcTfReg.CMD_Reg = 0x40;	//Read Verify Sectors with Retry  

			//Execution Command and return results
			iRtn = ExecuteCommand(ptAtaIO, StcTfReg);

			return iRtn;
		}
		
		/// <summary>
		/// use port IO(inportb, outportb) to send command for CHS mode
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO, CHSRecord chsData, int iBlock)
		{
			int iRtn = 0;
			TaskFileRegStruct StcTfReg = new TaskFileRegStruct();

			//Clear Register
			StcTfReg.Init();
			StcTfReg = CHS_to_TFAddressReg(ptAtaIO, chsData, iBlock, m_Hddinfo.Over48BitLBAFlag);
			// As in the LBA overload, this command must match the layout CHS_to_TFAddressReg built
			// from the same flag.
			if (m_Hddinfo.Over48BitLBAFlag)
				StcTfReg.CMD_Reg = 0x42;
			else
				StcTfReg.CMD_Reg = 0x40;	//Read Verify Sectors with Retry  

			//Execution Command and return results
			iRtn = ExecuteCommand(ptAtaIO, StcTfReg);

			return iRtn;

		}
	}
}
