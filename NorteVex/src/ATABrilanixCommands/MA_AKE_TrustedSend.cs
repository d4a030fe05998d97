/*
 * Sends one ATA command that has a data-out phase. It uses the same command and feature values as
 * the non-data command next to it, but sets SC_Reg to 0x01 and CL_Reg to 0x80. The inherited
 * uiBuffer goes out through ExecuteCommandwithDataWrite.
 */
using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;

using System.Collections;

namespace NorteVex.ATABrilanixCommands
{
    public sealed class MA_AKE_TrustedSend: ATABrilanixCommand
    {
        public MA_AKE_TrustedSend(DirectIO aioVal,HDDInfoStruct Hddinfo,ref ArrayList alComRegisterList)
        {
            diCmd = aioVal;
            m_Hddinfo = Hddinfo;
            alRegisterList = alComRegisterList;
        }

        public override int IssueCommand(PortInfo ptAtiIO)
        {
            int lRetVal = 1;
            TaskFileRegStruct taskfileReg = new TaskFileRegStruct();
            taskfileReg.Init();
            taskfileReg.FT_Reg = 0xF0;
            // A sector count of 0x01 matches the count of 1 passed to the write call below.
            taskfileReg.SC_Reg = 0x01;
            taskfileReg.SN_Reg = 0x00;
            taskfileReg.CL_Reg = 0x80;
            taskfileReg.CH_Reg = 0x00;
            taskfileReg.DH_Reg = 0xA0;
            taskfileReg.CMD_Reg = 0x5E;
            taskfileReg.bEnableRegEx = false;
            taskfileReg.VU_DataFlg = 0x00;

            // This class never fills uiBuffer, so the caller must load it before IssueCommand
            // runs.
            lRetVal = ExecuteCommandwithDataWrite(ptAtiIO, taskfileReg,uiBuffer,1,true);

            return lRetVal;

        }
    }
}
