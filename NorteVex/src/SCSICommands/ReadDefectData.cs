/*
 * Reads the drive's defect list with READ DEFECT DATA (10) into a new iBlock-byte buffer in
 * m_byBuff, then calls CopySenseData and returns the result of the execution.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// 37h READ DEFECT DATA (10); reads the drive's defect list into a buffer
    /// of the requested allocation length.
    /// </summary>
    public class ReadDefectData : SCSICommand
    {
        public ReadDefectData(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public override unsafe int IssueCommand(UInt32 uiParam, int iBlock)
        {
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_byBuff = new Byte[iBlock];

            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x37;
            m_SC_Exec.CDBByte[1] = 0;
            // uiParam is spread big-endian over bytes 2-5, so its top byte lands in byte 2; e.g.
            // 0x0A1B2C3D gives 0x0A, 0x1B, 0x2C, 0x3D.
            m_SC_Exec.CDBByte[2] = (byte)((uiParam >> 24) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((uiParam >> 16) & 0xFF);
            m_SC_Exec.CDBByte[4] = (byte)((uiParam >> 8) & 0xFF);
            m_SC_Exec.CDBByte[5] = (byte)((uiParam >> 0) & 0xFF);
            m_SC_Exec.CDBByte[6] = 0;
            // 16-bit allocation length. iBlock must be 1 or more, since the fixed statement below
            // takes &m_byBuff[0].
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                UInt32 uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iBlock);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
}
