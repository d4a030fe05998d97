using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
    /// <summary>
    /// Command Class : DFT Measure Head Asymmetry
    /// </summary>
    public sealed class DFT_MeasureHeadAsymmetry : ATABrilanixCommand
    {

        #region Constructor
        /// <summary>
        /// Constructor : Command Class
        /// </summary>
        /// <param name="diOrg">DirectIO Object</param>
        /// <param name="alComRegisterList">Command Resister List</param>
		public DFT_MeasureHeadAsymmetry(DirectIO diOrg, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
        }

        /// <summary>
        /// Constructor : Command Class with only PIO command
        /// </summary>
        /// <param name="diOrg">DirectIO Object</param>
        public DFT_MeasureHeadAsymmetry(DirectIO diOrg)
        {
            // This constructor leaves alRegisterList unassigned, so only code that needs no
            // register list can be used with it.
            diCmd = diOrg;
        }
        #endregion

        #region Execute Command Method
        /// <summary>
        /// Execute Command
        /// </summary>
        /// <param name="ptAtaIO">Port Information</param>
        public override int IssueCommand(PortInfo ptAtaIO)
        {
            int iRet = 0;

            TaskFileRegStruct joInTaskFile;

			// The asymmetry measurement waits with the long timeout while it runs.
			m_WaitTime = WaitLongTime;
            
			joInTaskFile = new TaskFileRegStruct();
            joInTaskFile.Init();
            joInTaskFile.DH_Reg = 0xA0 | (byte)0x00;      //Device Select 
            // Features 0xB0 selects asymmetry. It shares command 0xFE with the other measurements
            // and differs only in this byte.
            joInTaskFile.FT_Reg = (byte)0xB0;             //Features
            joInTaskFile.CMD_Reg = (byte)0xFE;            //Command(DIAGNOSTIC)

			joInTaskFile.VU_DataFlg = DataFlag.DF_NONDATA;
            
			iRet = ExecuteCommand(ptAtaIO, joInTaskFile);

			// The standard timeout is restored for the next command issued through this object.
			m_WaitTime = WaitStandTime;
            return (iRet);
        }
		#endregion
    }
}
