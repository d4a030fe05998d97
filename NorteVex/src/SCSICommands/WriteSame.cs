/*
 * Issues WRITE SAME (41h) from whatever m_byBuff already holds. Nothing here allocates or fills
 * the buffer, so it must be set up before the call; afterwards CopySenseData runs and the result
 * is returned.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    public class WriteSame : SCSICommand
    {
        public WriteSame(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public override unsafe int IssueCommand(
            UInt64 ulLBA,
            int iBlock,
            UInt32 uiBps)
        {
            byte byAdapter = 0;

            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x41;
            m_SC_Exec.CDBByte[1] = 0;
            // Only the low 32 bits of ulLBA are sent, big-endian.
            m_SC_Exec.CDBByte[2] = (byte)((ulLBA >> 24) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((ulLBA >> 16) & 0xFF);
            m_SC_Exec.CDBByte[4] = (byte)((ulLBA >>  8) & 0xFF);
            m_SC_Exec.CDBByte[5] = (byte)((ulLBA >>  0) & 0xFF);
            m_SC_Exec.CDBByte[6] = 0;
            // iBlock is the 16-bit count of blocks to write, e.g. 0x0100 gives 0x01, 0x00; uiBps
            // below is the size of the data sent.
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            UInt32 uiRet = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                // The transfer length is uiBps, not uiBps × iBlock, and m_byBuff must hold at
                // least that many bytes.
                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, uiBps);
                CopySenseData();
            }

            return ((int)uiRet);
        }
    }
}
