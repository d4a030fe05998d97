using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Command Class : Vendor DFT Measure BER
	/// </summary>
	public sealed class DFT_MeasureBER : ATABrilanixCommand
	{
        /// <summary>
        /// Wait time while measuring
        /// </summary>
        public const int WaitMeasureTime = 120;

		#region Constructor
		/// <summary>
		/// Constructor : Command Class
		/// </summary>
		/// <param name="diOrg">DirectIO Object</param>
		/// <param name="alComRegisterList">Command Resister List</param>
		public DFT_MeasureBER(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			diCmd = diOrg;
			alRegisterList = alComRegisterList;
		}
		#endregion

		#region Execute Command Method
		/// <summary>
		/// Execute Command
		/// </summary>
		/// <returns>result code (0 = Normal)</returns>
		/// <param name="ptAtaIO">Port Information</param>
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int iRet = 0;

			TaskFileRegStruct joInTaskFile;

            // BER uses its own wait time rather than WaitLongTime, and it applies only for this
            // one ExecuteCommand call.
            m_WaitTime = WaitMeasureTime;
			
			joInTaskFile = new TaskFileRegStruct();
			joInTaskFile.Init();
			joInTaskFile.DH_Reg = 0xA0 | (byte)0x00;      //Device Select 
			// Features 0xB1 selects the bit-error-rate measurement under diagnostic command 0xFE.
			joInTaskFile.FT_Reg = (byte)0xB1;             //Features
			joInTaskFile.CMD_Reg = (byte)0xFE;            //Command(DIAGNOSTIC)

			joInTaskFile.VU_DataFlg = DataFlag.DF_NONDATA;

			iRet = ExecuteCommand(ptAtaIO, joInTaskFile);

            // The standard timeout is put back so that the 120 wait does not carry over to later
            // commands.
            m_WaitTime = WaitStandTime;
			return (iRet);
		}
		#endregion
	}
}
