using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// The Request Sense command is used to transfer sense data to the Initiator. Sense data
    /// is information about drive errors and the status of the request.
    /// </summary>
    public class RequestSense : SCSICommand
    {
        public RequestSense(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        /// <summary>
        /// Fetches 32 bytes of sense data into a new buffer, replacing any earlier result.
        /// </summary>
        public unsafe override int IssueCommand()
        {
            byte byAdapter = 0;	// Adapter Status

            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_byBuff = new Byte[32];

            byAdapter = 0x08;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x03;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            // The allocation length matches the 32-byte buffer and the transfer size below.
            m_SC_Exec.CDBByte[4] = 32;
            m_SC_Exec.CDBByte[5] = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                UInt32 uiRet = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, byAdapter, pbyBuf, 32);

                CopySenseData();
                return ((int)uiRet);
            }
        }
        //====================================================================
        // 目的　：リクエストセンスで取得した最新のセンスキーを返す。
        //
        // 引数　：なし
        //--------------------------------------------------------------------
        // 戻り値：
        //	取得したセンスキー値
        //--------------------------------------------------------------------
        // 補足	：
        //====================================================================
        public override byte GetSenseKey()
        {
            // The sense key is the low 4 bits of byte 2 in fixed-format sense data. These getters
            // read m_byBuff, so IssueCommand must have run first, or m_byBuff may be null or too
            // short.
            return (byte)(m_byBuff[2] & 0x0F);
        }
        //====================================================================
        // 目的　：リクエストセンスで取得した最新のセンスキーコードを返す。
        //
        // 引数　：なし
        //--------------------------------------------------------------------
        // 戻り値：
        //	取得したセンスキーコード値
        //--------------------------------------------------------------------
        // 補足	：
        //====================================================================
        public override byte GetSenseCode()
        {
            // Byte 12 is the additional sense code.
            return m_byBuff[12];
        }
        //====================================================================
        // 目的　：リクエストセンスで取得した最新のセンスキー値修飾子を返す。
        //
        // 引数　：なし
        //--------------------------------------------------------------------
        // 戻り値：
        //	取得したセンスキー値修飾子
        //--------------------------------------------------------------------
        // 補足	：
        //====================================================================
        public override byte GetSenseQualifier()
        {
            // Byte 13 is the additional sense code qualifier.
            return m_byBuff[13];
        }
    }
}
