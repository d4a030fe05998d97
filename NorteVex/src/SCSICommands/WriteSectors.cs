/*
 * Writes sectors with WRITE (10) from a buffer. SetDataBuffer normally runs first: it asks the
 * drive for its block length through ModeSense (falling back to 512), fills m_byBuff with one
 * repeated byte and records that length in m_uiBlockSize. The two-argument LBA overload sends
 * m_uiBlockSize × iBlock bytes from m_byBuff, and the three-argument one sends uiBps × iBlock from
 * it. The cylinder/head/sector overload sends 512 bytes per block from an array the caller passes
 * in. Each overload calls CopySenseData after executing and returns the result.
 */
using System;
using SelviNor;

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// 2Ah WRITE (10); Transfer data from the Initiator and writes it to the drive.
    /// This command is used to request disk drives to write sectors.
    /// </summary>
    public class WriteSectors : SCSICommand
    {
        // Block length used by the last SetDataBuffer call; 512 until then.
        private uint m_uiBlockSize = 512;

        public WriteSectors(AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }
        //====================================================================
        // 目的   ：　WRITE(10)用のデータバッファを設定。
        //
        // 引数　 ：
        //	byte pattern	バッファの値
        //	int m_iBlock	ブロック数
        //--------------------------------------------------------------------
        // 補足   ：
        //====================================================================
        public override void SetDataBuffer(byte pattern, int m_iBlock)
        {
            uint iSize;
            uint i;

            ModeSense clsMS = new ModeSense(m_aiTest, m_piSCSI);

            // Asks for page 0x03 with page control 0 and 255 bytes allocated; a return of 0 is
            // taken as success, and anything else keeps the 512 default.
            if (clsMS.IssueCommand(0x03, 0x00, 0xFF) == 0)
            {
                // In a MODE SENSE (6) reply, the 4-byte header is followed by the block
                // descriptor, whose last three bytes (reply bytes 9-11) hold the block length. For
                // example, 0x00, 0x02, 0x00 gives 512 and 0x00, 0x02, 0x10 gives 528.
                iSize = (((uint)clsMS.m_byBuff[9]) << 16)
                                            + (((uint)clsMS.m_byBuff[10]) << 8)
                                            + (((uint)clsMS.m_byBuff[11]));
            }
            else
            {
                iSize = 512;
            }

            // e.g. 512 × 8 blocks gives 4096 bytes. If the reply held 0 there, the array is empty
            // and IssueCommand then throws at &m_byBuff[0].
            m_byBuff = new Byte[(ulong)(iSize * m_iBlock)];
            // Recorded so that IssueCommand(ulLBA, iBlock) sends the length this buffer was sized
            // for, provided it is called with the same block count.
            m_uiBlockSize = iSize;

            for (i = 0; i < m_byBuff.Length; i++)
            {
                m_byBuff[i] = pattern;
            }
        }
        /// <summary>
        /// m_byBuff must already hold the data, normally from SetDataBuffer; like the other writes
        /// here, this one executes with direction value 0x10.
        /// </summary>
        public override unsafe int IssueCommand(
            ulong ulLBA,
            int iBlock)
        {
            byte byAdapter = 0;

            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x2A;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = (byte)((ulLBA >> 24) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((ulLBA >> 16) & 0xFF);
            m_SC_Exec.CDBByte[4] = (byte)((ulLBA >> 8) & 0xFF);
            m_SC_Exec.CDBByte[5] = (byte)((ulLBA >> 0) & 0xFF);
            m_SC_Exec.CDBByte[6] = 0;
            // 16-bit block count, e.g. 8 gives 0x00, 0x08.
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            UInt32 uiRet = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                // The length uses the block size set by SetDataBuffer (512 until then);
                // m_byBuff must be at least this long.
                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (uint)(m_uiBlockSize * iBlock));
                CopySenseData();
            }

            return ((int)uiRet);
        }
        //====================================================================
        // 目的   ：
        //
        // 引数　 ：
        //	ulong ulCyl				開始Cyl
        //	byte  bHead				開始Head
        //	ulong ulSect			開始Sect
        //	int iBlock				ブロック数	
        //  ref byte[] byBuff		データバッファ
        //--------------------------------------------------------------------
        // 補足   ：
        //====================================================================
        public unsafe int IssueCommand(
            ulong ulCyl,
            byte bHead,
            ulong ulSect,
            int iBlock,
            ref byte[] byBuff)
        {
            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            UInt32 uiRet;

            byte byAdapter = 0;		// Adapter Status

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x2A;
            m_SC_Exec.CDBByte[1] = 0;
            // Instead of an LBA, this overload fills the address bytes with cylinder (bytes 2-3),
            // head (byte 4) and sector (bytes 5-6), and sets byte 9 to 0x80 rather than 0. For
            // example, cylinder 0x0123, head 2 and sector 0x45 give 0x01, 0x23, 0x02, 0x00, 0x45.
            m_SC_Exec.CDBByte[2] = (byte)((ulCyl >> 8) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((ulCyl >> 0) & 0xFF);
            m_SC_Exec.CDBByte[4] = bHead;
            m_SC_Exec.CDBByte[5] = (byte)((ulSect >> 8) & 0xFF);
            m_SC_Exec.CDBByte[6] = (byte)((ulSect >> 0) & 0xFF);
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0x80;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                // The data comes from byBuff, with 512 bytes per block.
                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (uint)(512 * iBlock));
                CopySenseData();
            }

            return ((int)uiRet);
        }
        /// <summary>
        /// Same CDB as IssueCommand(ulLBA, iBlock), but the byte count is uiBps × iBlock (e.g. 520
        /// × 4 = 2080), taken from m_byBuff, which must be at least that long.
        /// </summary>
        public override unsafe int IssueCommand(ulong ulLBA, int iBlock, UInt32 uiBps)
        {
            byte byAdapter = 0;

            // VelviBexAspi用変数割当。定義は下の通り
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            byAdapter = 0x10;

            // Set CDB Command
            m_SC_Exec.CDBByte[0] = 0x2A;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = (byte)((ulLBA >> 24) & 0xFF);
            m_SC_Exec.CDBByte[3] = (byte)((ulLBA >> 16) & 0xFF);
            m_SC_Exec.CDBByte[4] = (byte)((ulLBA >> 8) & 0xFF);
            m_SC_Exec.CDBByte[5] = (byte)((ulLBA >> 0) & 0xFF);
            m_SC_Exec.CDBByte[6] = 0;
            m_SC_Exec.CDBByte[7] = (byte)((iBlock >> 8) & 0xFF);
            m_SC_Exec.CDBByte[8] = (byte)((iBlock >> 0) & 0xFF);
            m_SC_Exec.CDBByte[9] = 0;

            UInt32 uiRet = 0;

            //byte型ID変数に変換
            fixed (Byte* pbyBuf = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId      = (Byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target    = (Byte)m_piSCSI.uiDevCtrlAddr;

                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byAdapter, pbyBuf, (uint)(uiBps * iBlock));
                CopySenseData();
            }

            return ((int)uiRet);
        }
    }
}
