#region File Header and Namespace Inclusions
// File contents to follow below
using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
#endregion

namespace NorteVex.ATACommands
{
    //CH_1 : As per ATAPI_Spec_5
    /// <summary>
    /// Issues the ATA Security Freeze Lock command.
    /// </summary>
    public sealed class SecurityFreezeLock : ATACommand
    {
        /// <summary>
        /// Constructor by Passing DirectIO Object
        /// </summary>
        /// <param name="diOrg">DirectIO object to be used</param>
        /// <param name="ptAtaIO">Port Info for ATA IO</param>
        /// <param name="alComRegisterList">
        /// RegisterInfo Datatype was added to the System
        /// This parameter allows in information need to be exchanged between program,
        /// Where program sends values which are going to write to Task File Register at 0th index of ArrayList (alComRegisterList) and
        /// Once actual command has been executed, AlComRegisterList has values read from registers
        /// </param>
        public SecurityFreezeLock(DirectIO diOrg, PortInfo ptAtaIO, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            portATA = ptAtaIO;
            alRegisterList = alComRegisterList;
        }
        /// <summary>
        /// Constructor by Passing DirectIO Object
        /// </summary>
        /// <param name="diOrg">DirectIO object to be used</param>
        /// <param name="ptAtaIO">Port Info for ATA IO</param>
        public SecurityFreezeLock(DirectIO diOrg, PortInfo ptAtaIO)
        {
            diCmd = diOrg;
            portATA = ptAtaIO;
        }
        /// <summary>
        ///  Issues Command
        /// </summary>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand()
        {
            // This method builds no data block. It passes the inherited uiBuffer as it currently
            // stands, so whatever an earlier call on this object left there goes with the command.
            int iRetVal = -1;
            // Initializing New Task File Register
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            // 0xF5 is the Security Freeze Lock opcode.
            tmpTaskFRegStrut.CMD_Reg = 0xF5;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }
    }
}
