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
    /// Issues the ATA Security Unlock command.
    /// </summary>
    public sealed class SecurityUnlock : ATACommand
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
        public SecurityUnlock(DirectIO diOrg, PortInfo ptAtaIO, ref ArrayList alComRegisterList)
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
        public SecurityUnlock(DirectIO diOrg, PortInfo ptAtaIO)
        {
            diCmd = diOrg;
            portATA = ptAtaIO;
        }
        /// <summary>
        /// Issues Security Unlock Command with Password
        /// </summary>
        /// <param name="bIdentifier">High if max pswd, Low if user pswd</param>
        /// <param name="bPswd">Password array</param>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand(byte bIdentifier, byte[] bPswd)
        {
            int iRetVal = -1;
            uiBuffer = new uint[256];
            int iTempIndex;
            // Words 1 to 16 hold the 32 password bytes. They are prefilled with spaces so shorter
            // passwords compare as space-padded.
            for (iTempIndex = 1; iTempIndex < 17; iTempIndex++)
            {
                uiBuffer[iTempIndex] = 0x2020;

            }
            const byte ByteLevelMask = 0xFE;
            uiBuffer[0] = (((uint)bIdentifier & ByteLevelMask) | bIdentifier) << 8;
            // Pairs of bytes form big-endian words from word 1. A null array throws. More than 32
            // bytes spills past the password field, and more than 510 bytes overruns the 256-word
            // block.
            for (iTempIndex = 0; iTempIndex < bPswd.Length; iTempIndex++)
            {
                if (iTempIndex % 2 == 0)
                    uiBuffer[iTempIndex / 2 + 1] = (uint)bPswd[iTempIndex] << 8;
                else
                    uiBuffer[iTempIndex / 2 + 1] |= bPswd[iTempIndex];

                if (iTempIndex + 1 >= bPswd.Length)
                {
                    break;
                }
            }
            // An odd-length array leaves its last byte alone in a word. That word's low byte is
            // set to a space, so {0x41,0x42,0x43} gives 0x4142 and 0x4320.
            if (bPswd.Length % 2 == 1)
            {
                int index = bPswd.Length / 2;
                uiBuffer[index + 1] &= 0xff00;
                uiBuffer[index + 1] |= 0x0020;
            }
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            // 0xF2 is the Security Unlock opcode. One data sector follows.
            tmpTaskFRegStrut.CMD_Reg = 0xF2;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }
        /// <summary>
        /// Issues Security Unlock Command with Password
        /// </summary>
        /// <param name="bIdentifier">High if max pswd, Low if user pswd</param>
        /// <param name="sPswd">Password string</param>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand(byte bIdentifier, String sPswd)
        {
            int iRetVal = -1;
            uiBuffer = new uint[256];
            int iTempIndex;
            for (iTempIndex = 1; iTempIndex < 17; iTempIndex++)
            {
                uiBuffer[iTempIndex] = 0x2020;
            }
            const byte ByteLevelMask = 0xFE;
            uiBuffer[0] = (((uint)bIdentifier & ByteLevelMask) | bIdentifier) << 8;
            // updating sPswd to 32 bytes
            sPswd = sPswd.PadRight(32);
            sPswd = sPswd.Substring(0, 32);
            sPswd = sPswd.Trim();
            // Converting sPswd to char array
            char[] charArrayString = sPswd.ToCharArray();
            // Null throws at PadRight. An empty or all-space string is replaced by 32 spaces so
            // the full field is sent.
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
                // This is hit only for the trailing character of an odd-length string. It fills
                // the high byte and puts a space in the low byte, as in "ABC" giving 0x4142 and
                // 0x4320.
                if ((index * 2) + 1 >= charArrayString.Length)
                {
                    uiBuffer[index + 1] |= (uint)charArrayString[iTempIndex] << 8 | 0x0020;
                    break;
                }
            }
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            tmpTaskFRegStrut.CMD_Reg = 0xF2;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }
    }
}
