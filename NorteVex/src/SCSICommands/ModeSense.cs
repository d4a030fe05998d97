/*
 * Reads mode pages with MODE SENSE into a new iBlock-byte buffer kept in m_byBuff for the caller
 * to read afterwards: 6-byte (1Ah) in ModeSense and 10-byte (5Ah) in ModeSense10. Both put page
 * control in bits 7-6 of byte 2 above the page code, pin the buffer, execute with direction value
 * 0x08, and call CopySenseData before returning. WriteSectors.SetDataBuffer uses ModeSense to
 * learn the block length.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    public class ModeSense : SCSICommand
    {
        public ModeSense(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public unsafe int IssueCommand(
            Byte byModePage,
            Byte byModeCtrl,
            int iBlock)
        {
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            // iBlock must be at least 1, because an empty array makes &m_byBuff[0] below throw.
            m_byBuff = new Byte[iBlock];

            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x1A;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = (byte)(byModePage + (byModeCtrl << 6));
            m_SC_Exec.CDBByte[3] = 0;
            // With only one length byte, 255 (0xFF) is the largest allocation the 6-byte form can
            // state; the buffer and the transfer length still use the full iBlock.
            m_SC_Exec.CDBByte[4] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[5] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (Byte)m_piSCSI.uiDevCtrlAddr;
                UInt32 uiRet = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iBlock);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
    public class ModeSense10 : SCSICommand
    {
        public ModeSense10(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public unsafe int IssueCommand(
            Byte byModePage,
            Byte byModeCtrl,
            int iBlock)
        {
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_byBuff = new Byte[iBlock];

            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x5A;
            // Sets bit 3 of byte 1, the DBD bit in the SCSI command set, so the reply omits block
            // descriptors; ModeSense keeps byte 1 at 0.
            m_SC_Exec.CDBByte[1] = 0x08;
            m_SC_Exec.CDBByte[2] = (byte)(byModePage + (byModeCtrl << 6));
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;
            m_SC_Exec.CDBByte[6] = 0;
            // e.g. iBlock 508 (0x01FC) gives 0x01, 0xFC.
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (Byte)m_piSCSI.uiDevCtrlAddr;
                UInt32 uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iBlock);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
}
