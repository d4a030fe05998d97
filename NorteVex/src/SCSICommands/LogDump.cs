/*
 * Sends a 10-byte command with opcode 0xE6 that reads iBlock bytes from the device into a new
 * m_byBuff. A 24-bit parameter offset and a 24-bit transfer length are packed into the CDB. The
 * call returns the AspiIO status, and the sense data is copied afterwards.
 */
using System;
using NorteVex.Common;
using SelviNor;
using NorteVexDirectIO;
using System.Windows.Forms;
using System.Management;

namespace NorteVex.SCSICommands
{
    //LogDump
    public class LogDump : SCSICommand
    {
        public LogDump(AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Issue SCSI Log Dump Command
        /// </summary>
        /// <param name="uiParamPoint">address to 4byte param</param>
        /// <returns>Status</returns>
        public override unsafe int IssueCommand(uint uiParamPoint, int iBlock)
        {
            uint uiStatus;

            byte Flags = 0;

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();
            // The buffer is sized by iBlock and replaced on every call, so data from an earlier
            // dump does not survive. An iBlock of 0 makes the fixed statement below throw on
            // m_byBuff[0].
            m_byBuff = new byte[iBlock];

            // Only the low 24 bits of uiParamPoint and iBlock reach the CDB, most significant byte
            // first, in bytes 3-5 and 6-8. For iBlock = 4096 (0x1000), bytes 6-8 become 00 10 00.
            Flags = 0x08;// data in

            //CDB_BYTE0
            m_SC_Exec.CDBByte[0] = 0xE6;
            //CDB_BYTE1
            m_SC_Exec.CDBByte[1] = 0;
            //CDB_BYTE2
            m_SC_Exec.CDBByte[2] = 0;
            //CDB_BYTE3
            m_SC_Exec.CDBByte[3] = (byte)((uiParamPoint >> 16) & 0xff);
            //CDB_BYTE4
            m_SC_Exec.CDBByte[4] = (byte)((uiParamPoint >> 8) & 0xff);
            //CDB_BYTE5
            m_SC_Exec.CDBByte[5] = (byte)(uiParamPoint & 0xff);
            //CDB_BYTE6
            m_SC_Exec.CDBByte[6] = (byte)((iBlock >> 16) & 0xff);
            //CDB_BYTE7
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xff);
            //CDB_BYTE8
            m_SC_Exec.CDBByte[8] = (byte)(iBlock & 0xff);
            //CDB_BYTE9
            m_SC_Exec.CDBByte[9] = 0;

            fixed (byte* SafeBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
                m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);

       
                uiStatus = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, Flags, SafeBuff, (uint)iBlock);
                CopySenseData();
            }

            return (int)uiStatus;
        }
    }
}
