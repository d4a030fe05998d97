using System;

using NorteVexDirectIO;
using System.IO;
using NorteVex.Common;
using System.Collections;

namespace NorteVex.ATACommands
{
    /// <summary>
    /// Implementation of ATA Security Erase Unit Command
    /// </summary>
    public sealed class SecurityEraseUnit : ATACommand
    {
        /// <summary>
        /// Constructor. Provide an object reference so the
        /// command will have direct access to the HD.
        /// </summary>
        /// <param name="diOrg"></param>
        public SecurityEraseUnit(DirectIO diOrg, ref System.Collections.ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
        }

        #region  FڱE[BV
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="diOrg"></param>
        public SecurityEraseUnit(DirectIO diOrg)
        {
            diCmd = diOrg;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~SecurityEraseUnit()
        {
        }
        #endregion

        #region CommandFunction
        /// <summary>
        /// Set Data Buffer
        /// </summary>
        /// <param name="Control">Password Control</param>
        /// <param name="PassWord">User Password</param>
        public void SetDataBuffer(UInt16 Control, UInt32[] PassWord)
        {
            // Word 0 is the ATA security control word. The password words follow from index 1.
            uiBuffer[0] = Control;
            int j = 1;
            // PassWord may hold at most 255 entries, or writes run past index 255.
            for (int i = 0; i < PassWord.Length; i++)
            {
                uiBuffer[j++] = PassWord[i];
            }

            // Zero the rest up to 256 entries, one full sector. For example, a 16-entry password
            // fills 1..16 and clears 17..255.
            for (int i = j; i < 256; i++)
            {
                uiBuffer[i] = 0x00;
            }
        }

        /// <summary>
        /// Send Security Erase Unit command 
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO)
        {
            int iStatus = 0;
            // The wait time is changed for this command only and restored after the status read.
            m_WaitTime = 1;

            // Declare and initialize a Task File Register struct
            TaskFileRegStruct tfRegStruct = new TaskFileRegStruct();

            // Inialize the variables
            tfRegStruct.Init();

            // Fill ATA command registers
            tfRegStruct.DH_Reg      = 0xA0;       // Device 0
            // SetDataBuffer must be called first, because the buffer is sent as the data-out
            // sector.
            tfRegStruct.CMD_Reg     = 0xF4;       // Security Erase Unit command
            tfRegStruct.VU_DataFlg  = 0x20;       // Write data
            // go for the status register
			iStatus = ExecuteCommandwithDataWrite(ptAtaIO, tfRegStruct, uiBuffer, 1, true);

            iStatus = GetStatus(ref ptAtaIO);

            m_WaitTime = WaitStandTime;
            return iStatus;
        }
        #endregion
    }
}
