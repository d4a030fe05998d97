using NorteVexDirectIO;
using NorteVex.Common;
using System.Collections;

namespace NorteVex.ATACommands
{
    /// <summary>
    /// Issue Set Features command to the ATA I/O
    /// </summary>
    public sealed class SetFeatures : ATACommand
    {
        public SetFeatures(DirectIO diOrg)
        {
            diCmd = diOrg;
        }

        /// <summary>
        /// Constructor. Provide a reference to an ArrayList to save
        /// the registers that are being written to the device.
        /// </summary>
        /// <param name="diOrg"></param>
        public SetFeatures(DirectIO diOrg, ref System.Collections.ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SetFeatures()
        {
        }

        #region Command Function
        /// <summary>
        /// Issue Set Features command
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, byte subcode, byte param)
        {
            int iStatus = 0;
            TaskFileRegStruct tfRegStruct = new TaskFileRegStruct();

            // Inialize the variables
            tfRegStruct.Init();

            // For Set Features Names
            tfRegStruct.FT_Reg = subcode;
            // Set Features takes its subcommand-specific value in the sector count register; the
            // subcode alone selects the feature.
            tfRegStruct.SC_Reg = param;

            // Fill ATA command registers
			tfRegStruct.DH_Reg = 0xA0;
			// 0xEF is the ATA Set Features opcode; device/head 0xA0 addresses device 0.
			tfRegStruct.CMD_Reg = 0xEF;
			tfRegStruct.VU_DataFlg = 0;

			iStatus = ExecuteCommand(ptAtaIO, tfRegStruct);

            // The drive status read here replaces the ExecuteCommand result, so only this status
            // is returned.
            iStatus = GetStatus(ref ptAtaIO);

            return iStatus;
        }
        #endregion

        /// <summary>Results of IssueCommand, the status codes of GetStatus.</summary>
        public enum ErrCode
        {
            NO_ERR = 0,
            NOT_ISSUED = 1,     // aborted by the drive
            DRIVE_BUSY = 2,
        }
    }
}
