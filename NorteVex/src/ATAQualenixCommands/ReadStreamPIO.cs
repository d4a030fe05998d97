/*
 * Reads sectors by LBA with opcode 0x2B and a 16-bit feature value split across the extended and
 * regular feature registers. The inherited three-argument IssueCommand takes that value from
 * m_uiFTReg, which is set beforehand through the write-only uiFTReg property and is 0 if never
 * set. The four-argument overload takes the value as a parameter and leaves m_uiFTReg unchanged.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
    /// <summary>
    /// Summary description for ReadStreamPIO.
    /// </summary>
    public sealed class ReadStreamPIO : ATAQualenixCommand
    {
        uint m_uiFTReg;

        public ReadStreamPIO(DirectIO diOrg, HDDInfoStruct hddInfo)
        {
            this.diCmd = diOrg;
            this.m_Hddinfo = hddInfo;
        }

        public ReadStreamPIO(DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList)
        {
            this.diCmd = diOrg;
            this.m_Hddinfo = hddInfo;
            this.alRegisterList = alComRegisterList;
        }

        public uint uiFTReg
        {
            set
            {
                this.m_uiFTReg = value;
            }
        }

        public override int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, int iBlock)
        {
            int nStatus = 0;
            TaskFileRegStruct trTask = new TaskFileRegStruct();

            trTask.Init();
            trTask = LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, m_Hddinfo.Over48BitLBAFlag);
            // 0x0123 gives FT_RegEx 0x01 and FT_Reg 0x23; bits above the low 16 are dropped.
            trTask.FT_RegEx = (byte)((this.m_uiFTReg & 0xFF00) >> 8);
            trTask.FT_Reg = (byte)(this.m_uiFTReg & 0xFF);
            // 0xE0 replaces whatever device/head value LBA_to_TFAddressReg produced.
            trTask.DH_Reg = 0xE0;
            trTask.CMD_Reg = 0x2B;
            // 0x10 is the same flag value the other data-reading 0xF0 commands here use.
            trTask.VU_DataFlg = 0x10;
            nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, iBlock, false);

            return nStatus;
        }

        public int IssueCommand(PortInfo ptAtaIO, ulong ulLBA, int iBlock, uint uiFTReg)
        {
            int nStatus = 0;
            TaskFileRegStruct trTask = new TaskFileRegStruct();

            trTask.Init();
            trTask = LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, m_Hddinfo.Over48BitLBAFlag);
            // Same split as above, taken from the argument instead of the stored field.
            trTask.FT_RegEx = (byte)((uiFTReg & 0xFF00) >> 8);
            trTask.FT_Reg = (byte)(uiFTReg & 0xFF);
            trTask.DH_Reg = 0xE0;
            trTask.CMD_Reg = 0x2B;
            trTask.VU_DataFlg = 0x10;
            nStatus = this.ExecuteCommandwithDataRead(ptAtaIO, trTask, iBlock, false);

            return nStatus;
        }
    }
}
