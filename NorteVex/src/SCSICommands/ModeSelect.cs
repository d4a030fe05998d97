/*
 * Sends a caller-supplied mode parameter list to the drive with MODE SELECT, as a 6-byte command
 * (15h) in ModeSelect or a 10-byte one (55h) in ModeSelect10. Both store the caller's array in
 * m_byBuff and build byte 1 from bit 0 of bySavePage plus 0x10. Both then encode iPageLen as the
 * list length, pin the array and execute with direction value 0x10, then call CopySenseData and
 * return the result.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    public class ModeSelect : SCSICommand
    {
        public ModeSelect(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public unsafe int IssueCommand(
            byte bySavePage, int iPageLen, ref byte[] byBuff)
        {
            uint uiRet;
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            // Only the reference is stored, so the caller's own array is pinned and sent. It must
            // have at least one element and hold iPageLen bytes.
            m_byBuff = byBuff;

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x15;
            // Define If Savable and  PageFormat 
            m_SC_Exec.CDBByte[1] = (byte)((0x01 & bySavePage) + 0x10);
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            // The 6-byte form has a single length byte, so only the low byte of iPageLen goes
            // here, e.g. 24 gives 0x18; ModeSelect10 carries two length bytes.
            m_SC_Exec.CDBByte[4] = LOBYTE((UInt32)iPageLen);
            m_SC_Exec.CDBByte[5] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (Byte)m_piSCSI.uiDevCtrlAddr;

                uiRet = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iPageLen);
                CopySenseData();
                return ((int)uiRet);

            }
        }
    }
    public class ModeSelect10 : SCSICommand
    {
        public ModeSelect10(
            AspiIO aiTest,
            NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        public unsafe int IssueCommand(
            byte bySavePage, int iPageLen, ref byte[] byBuff)
        {
            uint uiRet;
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            // As in ModeSelect, the caller's array itself becomes m_byBuff and is what gets
            // pinned.
            m_byBuff = byBuff;

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x55;
            // Define If Savable and  PageFormat
            m_SC_Exec.CDBByte[1] = (byte)((0x01 & bySavePage) + 0x10);
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;
            m_SC_Exec.CDBByte[6] = 0;
            // High byte then low byte, e.g. iPageLen 280 (0x0118) gives 0x01, 0x18.
            m_SC_Exec.CDBByte[7] = (byte)(((byte)(iPageLen >> 8)) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)(((byte)(iPageLen >> 0)) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (Byte)m_piSCSI.uiDevCtrlAddr;

                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iPageLen);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
}
