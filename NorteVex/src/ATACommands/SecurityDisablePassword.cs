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
    /// Issues the ATA Security Disable Password command.
    /// </summary>
    public sealed class SecurityDisablePassword : ATACommand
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
        public SecurityDisablePassword(DirectIO diOrg, PortInfo ptAtaIO, ref ArrayList alComRegisterList)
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
        public SecurityDisablePassword(DirectIO diOrg, PortInfo ptAtaIO)
        {
            diCmd = diOrg;
            portATA = ptAtaIO;
        }
        /// <summary>
        /// Issues Security Disable Password Command with Password
        /// </summary>
        /// <param name="bIdentifier">High if max pswd, Low if user pswd</param>
        /// <param name="sPswd">Password string</param>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand(byte bIdentifier, String sPswd)
        {
            // Words 1 to 16 carry the 32 password bytes, two per word with the first byte in the
            // high half. They are prefilled with 0x2020 (two spaces) so any short password ends up
            // space-padded.
            int iRetVal = -1;
            // A fresh 256-word (512-byte) block is built on every call, so nothing from an earlier
            // command carries over.
            uiBuffer = new uint[256];
            const byte ByteLevelMask = 0xFE;
            int iTempIndex;
            for (iTempIndex = 1; iTempIndex < 17; iTempIndex++)
            {
                uiBuffer[iTempIndex] = 0x2020;

            }
            uiBuffer[0] = (((uint)bIdentifier & ByteLevelMask) | bIdentifier) << 8;
            // updating sPswd with 32 bytes
            sPswd = sPswd.PadRight(32);
            sPswd = sPswd.Substring(0, 32);
            sPswd = sPswd.Trim();
            char[] charArrayString = sPswd.ToCharArray();
            // A null string throws at PadRight. An empty or all-space string trims to nothing and
            // is rebuilt here as 32 spaces, so the block still holds a full space-filled password.
            if (sPswd.Length == 0)
            {
                sPswd = sPswd.PadRight(32);
                charArrayString = sPswd.ToCharArray();
            }
            int index = 0;
            // Each character is cast straight to uint, so only characters below 0x100 fit in one
            // byte. Higher code units spill into bits above the 16-bit word.
            for (iTempIndex = 0; iTempIndex < charArrayString.Length; iTempIndex++)
            {
                index = iTempIndex / 2;
                if (iTempIndex % 2 == 0)
                    uiBuffer[index + 1] = (uint)charArrayString[iTempIndex] << 8;
                else
                    uiBuffer[index + 1] |= charArrayString[iTempIndex];
                // This is true only on the first character of an odd-length string's last pair.
                // That character goes into the high byte and a space goes into the low byte. For
                // example, "ABC" packs as word1 = 0x4142 and word2 = 0x4320.
                if ((index * 2) + 1 >= charArrayString.Length)
                {
                    uiBuffer[index + 1] |= (uint)charArrayString[iTempIndex] << 8 | 0x0020;
                    break;
                }
            }
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            // 0xF6 is the Security Disable Password opcode. The block is sent as one data sector.
            tmpTaskFRegStrut.CMD_Reg = 0xF6;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }

        /// <summary>
        /// Issues Security Disable Password Command with Password
        /// </summary>
        /// <param name="bIdentifier">High if max pswd, Low if user pswd</param>
        /// <param name="bPswd">Password array</param>
        /// <returns>result of the command execution</returns>
        public override int IssueCommand(byte bIdentifier, byte[] bPswd)
        {
            int iRetVal = -1;
            uiBuffer = new uint[256]; const byte ByteLevelMask = 0xFE;
            int index, iTempIndex;
            for (iTempIndex = 1; iTempIndex < 17; iTempIndex++)
            {
                uiBuffer[iTempIndex] = 0x2020;

            }
            uiBuffer[0] = (((uint)bIdentifier & ByteLevelMask) | bIdentifier) << 8;
            // Bytes pair big-endian into words from word 1. A null array throws here. Arrays
            // longer than 32 bytes write past word 16, and arrays over 510 bytes run off the
            // 256-word block.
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
            // With an odd length, the last word's low byte is forced to a space. For example,
            // {0x41,0x42,0x43} gives word1 = 0x4142 and word2 = 0x4320.
            if (bPswd.Length % 2 == 1)
            {
                index = bPswd.Length / 2;
                uiBuffer[index + 1] &= 0xff00;
                uiBuffer[index + 1] |= 0x0020;
            }
            TaskFileRegStruct tmpTaskFRegStrut = new TaskFileRegStruct();
            tmpTaskFRegStrut.Init();
            tmpTaskFRegStrut.CMD_Reg = 0xF6;
            iRetVal = ExecuteCommandwithDataWrite(portATA, tmpTaskFRegStrut, uiBuffer, 1, true);
            return iRetVal;
        }
    }
}
