/*
 * Reads a log page from the drive with a 10-byte LOG SENSE (4Dh) into a new buffer held in
 * m_byBuff. Both overloads pack the page code and page control into byte 2 and the allocation
 * length into bytes 7-8. They then pin the buffer, take adapter and target from the PortInfo,
 * execute the command and call CopySenseData before returning the result. The overloads differ
 * only in bytes 3-6: the first sends a 16-bit parameter pointer in bytes 5-6, and the second
 * copies two raw bytes into bytes 3-4.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// 4Dh LOG SENSE (10); reads a log page of the drive.
    /// </summary>
    public class LogSense : SCSICommand
    {
        public LogSense(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        //====================================================================
        // 目的	：
        //
        // 引数	：
        //	byte byModePage		ページコード
        //	byte byModeCtrl		ページコントロール
        //	uint uiParamPoint	パラメータポインタ
        //	int iBlock			アロケーション長
        //--------------------------------------------------------------------
        // 補足	：
        //====================================================================
        public unsafe int IssueCommand(
            byte byModePage,
            byte byModeCtrl,
            uint uiParamPoint,
            int iBlock)
        {
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            // The buffer is replaced on every call, so earlier data is gone once this runs. iBlock
            // must be at least 1: with 0, the empty array makes &m_byBuff[0] throw
            // IndexOutOfRangeException before anything is sent.
            m_byBuff = new Byte[iBlock];

            // 0x08 is the value every command here passes when it reads into the buffer; the
            // commands that send from the buffer pass 0x10.
            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x4D;
            m_SC_Exec.CDBByte[1] = 0;
            // Page control goes in bits 7-6 and the page code below it, e.g. page 0x02 with
            // control 1 gives 0x02 + 0x40 = 0x42. Because the two are added, a page code of 0x40
            // or more spills into the control bits.
            m_SC_Exec.CDBByte[2] = (byte)(byModePage + (byModeCtrl << 6));
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            // Only the low 16 bits of uiParamPoint are sent, high byte first: 0x1234 gives bytes
            // 5-6 = 0x12, 0x34.
            m_SC_Exec.CDBByte[5] = (byte)((uiParamPoint >> 8) & 0xFF);
            m_SC_Exec.CDBByte[6] = (byte)((uiParamPoint >> 0) & 0xFF);
            // Big-endian allocation length, e.g. iBlock 512 (0x0200) gives 0x02, 0x00.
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
        //====================================================================
        // 目的	：
        //
        // 引数	：
        //	byte byModePage		ページコード
        //	byte byModeCtrl		ページコントロール
        //	byte byPw1			CDB 3バイト目の値
        //	byte byPw2			CDB 4バイト目の値
        //	int iBlock			アロケーション長
        //--------------------------------------------------------------------
        // 補足	：
        //====================================================================
        public unsafe int IssueCommand(
            byte byModePage,
            byte byModeCtrl,
            byte byPw1,
            byte byPw2,
            int iBlock)
        {
            byte byAdapter = 0;	// Adapter Status
            // VelviBexAspi用変数割当
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_byBuff = new Byte[iBlock];

            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x4D;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = (byte)(byModePage + (byModeCtrl << 6));
            // This overload leaves bytes 5-6 at zero and sends the caller's two bytes unchanged.
            m_SC_Exec.CDBByte[3] = byPw1;
            m_SC_Exec.CDBByte[4] = byPw2;
            m_SC_Exec.CDBByte[5] = 0;
            m_SC_Exec.CDBByte[6] = 0;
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
