using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
    /// <summary>
    /// Summary description for QualenixDownloadMicroCode.
    /// </summary>
    public sealed class QualenixDownloadMicroCode : ATAQualenixCommand
    {
        public QualenixDownloadMicroCode(DirectIO aioVal, ref ArrayList alComRegisterList)
        {
            this.diCmd = aioVal;
            this.alRegisterList = alComRegisterList;
        }

        /// <summary>
        /// Sends vendor command 0xF0 with feature 0x60, a non-data command (VU_DataFlg 0x00 as in
        /// the other non-data 0xF0 commands here), to put the drive into boot loader state before
        /// microcode blocks are sent.
        /// </summary>
        public int BootLoaderStart(PortInfo ptAtaIO)
        {
            int nStatus = 0;
            TaskFileRegStruct trTask = new TaskFileRegStruct();
            trTask.Init();
            trTask.FT_Reg = 0x60;
            trTask.DH_Reg = 0xA0;
            trTask.CMD_Reg = 0xF0;
            trTask.VU_DataFlg = 0x00;
            nStatus = this.ExecuteCommand(ptAtaIO, trTask);

            return nStatus;
        }
        /// <summary>
        /// Sends one 512-byte block of microcode. When isFirstBlock is true the 0xF0/0x61 command is issued
        /// first, together with the data; when false only the data is written, continuing a
        /// transfer already started.
        /// </summary>
        public int IssueCommand(PortInfo ptAtaIO, uint[] uiData, bool isFirstBlock)
        {
            int nStatus = 0;
            // The result of this wait is overwritten by the write below, so a busy timeout is not
            // returned to the caller.
            nStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
            if (isFirstBlock)
            {
                TaskFileRegStruct stTaskFileReg = new TaskFileRegStruct();
                stTaskFileReg.Init();
                stTaskFileReg.FT_Reg = 0x61;
                stTaskFileReg.DH_Reg = 0xA0;
                stTaskFileReg.CMD_Reg = 0xF0;
                stTaskFileReg.VU_DataFlg = 0x20;
                nStatus = ExecuteCommandwithDataWrite(ptAtaIO, stTaskFileReg, uiData, 1, true);
            }
            else
            {
                nStatus = DataWrite(ptAtaIO, uiData, 1, true);
            }
            return nStatus;
        }
        /// <summary>
        /// Same flow as IssueCommand, but uses command 0x92 with feature 0x07, sector count 0x40
        /// and sector number 0x03 in place of the vendor 0xF0 command.
        /// </summary>
        public int IVDRIssueCommand(PortInfo ptAtaIO, uint[] uiData, bool isFirstBlock)
        {
            int nStatus = 0;
            nStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
            if (isFirstBlock)
            {
                TaskFileRegStruct stTaskFileReg = new TaskFileRegStruct();
                stTaskFileReg.Init();
                stTaskFileReg.FT_Reg = 0x07;
                stTaskFileReg.SC_Reg = 0x40;
                stTaskFileReg.SN_Reg = 0x03;
                stTaskFileReg.DH_Reg = 0xA0;
                stTaskFileReg.CMD_Reg = 0x92;
                stTaskFileReg.VU_DataFlg = 0x20;
                nStatus = ExecuteCommandwithDataWrite(ptAtaIO, stTaskFileReg, uiData, 1, true);
            }
            else
            {
                nStatus = DataWrite(ptAtaIO, uiData, 1, true);
            }
            return nStatus;
        }
    }
}
