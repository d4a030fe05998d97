using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
    /// <summary>
    /// Command Class : DFT Measure Head
    /// </summary>
    public sealed class DFT_MeasureHead : ATABrilanixCommand 
    {
        #region Constructor
        /// <summary>
        /// Constructor : Command Class
        /// </summary>
        /// <param name="diOrg">DirectIO Object</param>
        /// <param name="alComRegisterList">Command Resister List</param>
        public DFT_MeasureHead(DirectIO diOrg, ref ArrayList alComRegisterList)
        {
            // The command shares the caller's register list object rather than taking a copy.
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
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

            // The head measurement runs inside the drive, so this command waits with the long
            // timeout instead of the standard one.
            m_WaitTime = WaitLongTime;
           
            joInTaskFile = new TaskFileRegStruct();
            joInTaskFile.Init();
            joInTaskFile.DH_Reg = 0xA0 | (byte)0x00;      //Device Select 
            // Features 0xA5 selects the head measurement under the shared 0xFE diagnostic command.
            joInTaskFile.FT_Reg = (byte)0xA5;             //Features
            joInTaskFile.CMD_Reg = (byte)0xFE;            //Command(DIAGNOSTIC)

			joInTaskFile.VU_DataFlg = DataFlag.DF_NONDATA;
            
			iRet = ExecuteCommand(ptAtaIO, joInTaskFile);

            // The standard timeout is restored so that later commands issued through this object
            // are not held to the long wait.
            m_WaitTime = WaitStandTime;
            return (iRet);
        }
        #endregion
    }
}
