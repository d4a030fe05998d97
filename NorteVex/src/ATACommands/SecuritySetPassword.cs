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
    /// Issues the ATA Security Set Password command.
    /// </summary>
    public sealed class SecuritySetPassword : ATACommand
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
        public SecuritySetPassword(DirectIO diOrg, PortInfo ptAtaIO, ref ArrayList alComRegisterList)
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
        public SecuritySetPassword(DirectIO diOrg, PortInfo ptAtaIO)
        {
            diCmd = diOrg;
            portATA = ptAtaIO;
        }
        /// <summary>
        /// This method is used to set Security Password
        /// </summary>
        /// <param name="bIdentifier">Max Pswd or User pswd</param>
        /// <param name="bSecurityLevel">High<---->Maximum</param>
        /// <param name="bPswd">byte array value of the password to be set</param>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand(byte bIdentifier, byte bSecurityLevel, byte[] bPswd)
        {
            //CH_3 : As per ATAPI_Spec_7 added 32nd byte as 32 in Password Field for Data Set 
            int iRetVal = -1;
            uiBuffer = new uint[256];
            const byte ByteLevelMask = 0xFE;
            int index;
            int iTempIndex;
            // Words 1 to 16 are the 32-byte password field. They start as spaces (0x2020) so short
            // passwords arrive space-padded.
            for (iTempIndex = 1; iTempIndex < 17; iTempIndex++)
            {
                uiBuffer[iTempIndex] = 0x2020;

            }
            // The identifier sits in the high byte of word 0 and the security level is added into
            // its low byte. The level must stay at or below 0xFF, or the sum carries into the
            // identifier byte.
            uiBuffer[0] = (((uint)bIdentifier & ByteLevelMask) | bIdentifier) << 8;
            uiBuffer[0] += bSecurityLevel;
            // Bytes pack two per word, first byte high, from word 1 onward. A null array throws.
            // Arrays longer than 32 bytes write beyond the password field, and arrays over 510
            // bytes overrun the block.
            for (iTempIndex = 0; iTempIndex < bPswd.Length; iTempIndex++)
            {
                if (iTempIndex % 2 == 0)
                    uiBuffer[iTempIndex / 2 + 1] = (uint)bPswd[iTempIndex] << 8;
                else
                    uiBuffer[iTempIndex / 2 + 1] |= bPswd[iTempIndex];
                if (iTempIndex + 1 >= bPswd.Length)
                    break;
            }
            // With an odd length, the final word keeps its high byte and gets a space in its low
            // byte. For example, three bytes 0x41,0x42,0x43 give 0x4142 and 0x4320.
            if (bPswd.Length % 2 == 1)
            {
                index = bPswd.Length / 2;
                uiBuffer[index + 1] &= 0xff00;
                uiBuffer[index + 1] |= 0x0020;
            }
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            // 0xF1 is the Security Set Password opcode. It writes one sector of data.
            tmpTaskFRegStrut.CMD_Reg = 0xF1;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }
        /// <summary>
        /// This method is used to set Security Password
        /// </summary>
        /// <param name="bIdentifier">Max Pswd or User pswd</param>
        /// <param name="bSecurityLevel">High<---->Maximum</param>
        /// <param name="sPswd">string value of the password to be set</param>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand(byte bIdentifier, byte bSecurityLevel, String sPswd)
        {
            int iRetVal = -1;
            uiBuffer = new uint[256];
            int iTempIndex;
            for (iTempIndex = 1; iTempIndex < 17; iTempIndex++)
            {
                uiBuffer[iTempIndex] = 0x2020;

            }
            // Here the identifier goes into the high byte of word 0 and the level into the low
            // byte, with the same carry limit on the level.
            uiBuffer[0] = (((uint)bIdentifier) << 8) + bSecurityLevel;
            // updating sPswd with 32 bytes
            sPswd = sPswd.PadRight(32);
            sPswd = sPswd.Substring(0, 32);
            sPswd = sPswd.Trim();
            char[] charArrayString = sPswd.ToCharArray();
            // Null throws at PadRight. Empty or all-space input becomes 32 spaces so the field is
            // still filled.
            if (sPswd.Length == 0)
            {
                sPswd = sPswd.PadRight(32);
                charArrayString = sPswd.ToCharArray();
            }
            int index = 0;
            for (iTempIndex = 0; iTempIndex < charArrayString.Length; iTempIndex++)
            {
                index = iTempIndex / 2;
                if (iTempIndex % 2 == 0)
                    uiBuffer[index + 1] = (uint)charArrayString[iTempIndex] << 8;
                else
                    uiBuffer[index + 1] |= charArrayString[iTempIndex];
                // This is reached only on the last, unpaired character of an odd-length string.
                // That character lands in the high byte and a space in the low byte, so "ABC"
                // gives 0x4142 and 0x4320.
                if ((index * 2) + 1 >= charArrayString.Length)
                {
                    uiBuffer[index + 1] |= (uint)charArrayString[iTempIndex] << 8 | 0x0020;
                    break;
                }
            }
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            tmpTaskFRegStrut.CMD_Reg = 0xF1;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }
    }
}
