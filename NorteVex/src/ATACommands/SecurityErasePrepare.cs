using NorteVexDirectIO;
using System.IO;
using NorteVex.Common;
using System.Collections;

namespace NorteVex.ATACommands
{
/// <summary>
    /// Implementation of ATA Security Erase Prepare Command
    /// </summary>
    public sealed class SecurityErasePrepare : ATACommand
    {
        /// <summary>
        /// Constructor. Provide an object reference so the
        /// command will have direct access to the HD.
        /// </summary>
        /// <param name="diOrg"></param>
        public SecurityErasePrepare(DirectIO diOrg, ref System.Collections.ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
        }
        #region ФڱE[BV
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="diOrg"></param>
        public SecurityErasePrepare(DirectIO diOrg)
        {
            diCmd = diOrg;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SecurityErasePrepare()
        {
        }
        #endregion

        #region CommandFunction
        /// <summary>
        /// Issue Security Erase Prepare command
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO)
        {
            int iStatus = 0;

            // Declare and initialize a Task File Register struct
            TaskFileRegStruct tfRegStruct = new TaskFileRegStruct();

            // Inialize the variables
            tfRegStruct.Init();

            // Fill ATA command registers
            tfRegStruct.DH_Reg    = 0xA0;        // Device 0
            // Under ATA, Security Erase Prepare must be the command issued immediately before
            // Security Erase Unit. If any other command comes between them, the drive aborts the
            // erase.
            tfRegStruct.CMD_Reg   = 0xF3;        // Security Erase Prepare command
            // This flag value differs from Set Features (0) and Erase Unit (0x20), so keep it as
            // it is.
            tfRegStruct.VU_DataFlg = 0x10;
            // go for the status register
			iStatus = ExecuteCommand(ptAtaIO, tfRegStruct);

            // The caller gets the status register read after the command, not the ExecuteCommand
            // result.
            iStatus = GetStatus(ref ptAtaIO);

            return iStatus;
        }
        #endregion
    }
}
