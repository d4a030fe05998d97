/*
 * Reads a sector together with its extra bytes using READ LONG (3Eh) into a new uiBps-byte buffer
 * in m_byBuff, which the caller reads after the call. The result is returned after CopySenseData.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// 3Eh READ LONG (10); reads a sector together with its ECC bytes
    /// into a newly allocated buffer.
    /// </summary>
    public class ReadLong : SCSICommand
    {
        public ReadLong(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        //====================================================================
        // 目的   ：
        //
        // 引数　 ：
        //	ulong ulLBA			開始LBA
        //	UInt32 uiBps		転送バイト数
        //--------------------------------------------------------------------
        // 補足   ：
        //====================================================================
        public unsafe override int IssueCommand(ulong ulLBA, UInt32 uiBps)
        {
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            byte byAdapter = 0;

            //バッファを新たに確保する。
            m_byBuff = new Byte[uiBps];

            byAdapter   = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x3E;
            m_SC_Exec.CDBByte[1] = 0;
            // Only the low 32 bits of ulLBA are sent, big-endian; 0x0000000100000010 goes out as
            // 0x00, 0x00, 0x00, 0x10.
            m_SC_Exec.CDBByte[2] = (byte)((ulLBA >> 24) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((ulLBA >> 16) & 0xFF);
            m_SC_Exec.CDBByte[4] = (byte)((ulLBA >> 8) & 0xFF);
            m_SC_Exec.CDBByte[5] = (byte)((ulLBA >> 0) & 0xFF);
            m_SC_Exec.CDBByte[6] = 0;
            // The byte count is sent as 16 bits, e.g. uiBps 542 (0x021E) gives 0x02, 0x1E. A uiBps
            // of 0 leaves an empty buffer, and the fixed statement then throws.
            m_SC_Exec.CDBByte[7] = (byte)((uiBps >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((uiBps >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (Byte)m_piSCSI.uiDevCtrlAddr;

                // The transfer length is uiBps, the same size as the buffer.
                UInt32 uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, uiBps);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
}
