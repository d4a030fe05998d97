/*
 * Writes sectors with their extra bytes using WRITE LONG (3Fh), sending 542 bytes per block from
 * m_byBuff. The buffer persists between calls: the caller fills m_byBuff beforehand, and this
 * method only grows it, keeping its contents. After executing, it calls CopySenseData and returns
 * the result.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// 3Fh WRITE LONG (10); writes sectors together with their ECC bytes.
    /// </summary>
    public class WriteLong : SCSICommand
    {
        public WriteLong(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        //====================================================================
        // 目的   ：
        //
        // 引数　 ：
        //	ulong ulLBA			開始LBA
        //	int iBlock			ブロック数
        //--------------------------------------------------------------------
        // 補足   ：1ブロック542バイトで転送する。
        //====================================================================
        public override unsafe int IssueCommand(ulong ulLBA, int iBlock)
        {
            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            int iBps;
            ulong ulLength;
            byte byAdapter = 0;	// Adapter Status

            iBps = 542;
            // e.g. iBlock 2 gives 1084 bytes (0x00043C).
            ulLength = (ulong)(iBps * iBlock);

            //バッファが足りない場合のみ、内容を保ったまま確保し直す。
            if (m_byBuff == null || m_byBuff.Length < iBps * iBlock)
            {
                Byte[] byNew = new Byte[iBps * iBlock];
                if (m_byBuff != null) Array.Copy(m_byBuff, byNew, m_byBuff.Length);
                m_byBuff = byNew;
            }

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x3F;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = (byte)((ulLBA >> 24) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((ulLBA >> 16) & 0xFF);
            m_SC_Exec.CDBByte[4] = (byte)((ulLBA >> 8) & 0xFF);
            m_SC_Exec.CDBByte[5] = (byte)((ulLBA >> 0) & 0xFF);
            // The byte count spans bytes 6-8, so 1084 goes out as 0x00, 0x04, 0x3C.
            m_SC_Exec.CDBByte[6] = (byte)((ulLength >> 16) & 0xFF);
            m_SC_Exec.CDBByte[7] = (byte)((ulLength >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((ulLength >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            UInt32 uiRet = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                // A buffer longer than ulLength is kept as it is, and only ulLength is passed as
                // the transfer length. iBlock must be at least 1 so that m_byBuff has an element
                // for the fixed statement.
                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (uint)ulLength);
                CopySenseData();
            }

            return ((int)uiRet);
        }
    }
}
