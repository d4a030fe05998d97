using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// LogSelect は、ドライブのログパラメータを設定する
    /// </summary>
    public class LogSelect : SCSICommand
    {
        public LogSelect(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        //====================================================================
        // 目的	：割り当てられたバッファのログパラメータを送信する
        //			
        //	
        // 引数	：
        //	byte byPCR		PCRビット
        //	byte bySP		SPビット
        //  int iPageLen	ページサイズ長
        //	ref byte[] byBuff バッファ
        //--------------------------------------------------------------------
        // 補足	：LOG_SELECTコマンド通知
        //====================================================================
        public unsafe  int IssueCommand(byte byPCR, byte bySP, int iPageLen, ref byte[] byBuff)
        {
            	// VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            uint uiRet;
            byte byAdapter = 0;	// Adapter Status
            m_byBuff = byBuff;


            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x4C;
            // byPCR is shifted into bit 1 and bySP goes into bit 0; each should be 0 or 1, or it
            // spills into other bits.
            m_SC_Exec.CDBByte[1] = (byte)((byPCR << 1) + bySP);
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            // The low 16 bits of iPageLen go in the CDB, while the full iPageLen is passed as
            // the transfer length.
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;
            m_SC_Exec.CDBByte[6] = 0;
            m_SC_Exec.CDBByte[7] = (byte)((iPageLen >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = LOBYTE((uint)iPageLen);
            m_SC_Exec.CDBByte[9] = 0;

            //byte型ID変数に変換
            fixed ( byte* pbyBuf = &m_byBuff[0] )
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;
                // The 10-byte CDB built above is passed through the 10-byte entry point.
                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (UInt32)iPageLen);
                CopySenseData();
                return ((int)uiRet);
            }
        }
    }
}
