/*
 * Issues one ATA command that has no data phase. It fills a new task-file register set with fixed
 * values, including command register 0x5E, and passes it to the inherited ExecuteCommand. The
 * constructor must first store the I/O object, drive info and register list in the base-class
 * fields that the command run relies on.
 */
using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;

using System.Collections;

namespace NorteVex.ATABrilanixCommands
{
    public sealed class MA_AKE_InitialLock: ATABrilanixCommand
    {
        public MA_AKE_InitialLock(DirectIO aioVal,HDDInfoStruct Hddinfo,ref ArrayList alComRegisterList)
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
            taskfileReg.SC_Reg = 0x00;
            taskfileReg.SN_Reg = 0x00;
            taskfileReg.CL_Reg = 0xF0;
            taskfileReg.CH_Reg = 0x00;
            taskfileReg.DH_Reg = 0xA0;
            taskfileReg.CMD_Reg = 0x5E;
            taskfileReg.bEnableRegEx = false;
            taskfileReg.VU_DataFlg = 0x00;

            // No buffer is passed here, so only the registers set above go to the device. The
            // starting value of 1 is always replaced by this call's result.
            lRetVal = ExecuteCommand(ptAtiIO, taskfileReg);

            return lRetVal;

        }
    }
}
