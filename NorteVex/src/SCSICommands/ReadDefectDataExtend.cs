/*
 * Reads the defect list with the 12-byte READ DEFECT DATA (B7h) into a new iBlock-byte buffer,
 * runs it through the 12-byte execute call, then calls CopySenseData and returns the result.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// B7h READ DEFECT DATA (12); reads the drive's defect list with a
    /// 12-byte command.
    /// </summary>
    public class ReadDefectDataExtend : SCSICommand
    {
        public ReadDefectDataExtend(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public unsafe override int IssueCommand(UInt32 uiParam, int iBlock)
        {
            byte byAdapter = 0;
            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_byBuff = new Byte[iBlock];

            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0xB7;
            // Only the low byte of uiParam is kept, e.g. 0x0115 gives 0x15.
            m_SC_Exec.CDBByte[1] = (byte)uiParam;
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;
            m_SC_Exec.CDBByte[6] = 0;
            m_SC_Exec.CDBByte[7] = 0;
            // Bytes 6-7 stay zero, so the allocation length in the command is at most 65535; e.g.
            // iBlock 0x0400 gives 0x04, 0x00 in bytes 8-9.
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[9] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[10] = 0;
            m_SC_Exec.CDBByte[11] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId  = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target= (Byte)m_piSCSI.uiDevCtrlAddr;

                // The 12-byte entry point matches the twelve CDB bytes set above.
                UInt32 uiRet = m_aiTest.Excute_ScsiCDB12(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iBlock);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
}
