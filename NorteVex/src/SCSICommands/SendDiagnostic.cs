using System;
using NorteVex.Common;
using SelviNor;
using System.Windows.Forms;
using System.Management;

namespace NorteVex.SCSICommands
{
    //Send Diagnostic
    public class SendDiagnostic : SCSICommand
    {
        public SendDiagnostic(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }


        /// <summary>
        /// Issue SCSI SendDiagnostic Command
        /// </summary>
        /// <param name="bySelfTestCode">sub code</param>
        /// <param name="iPageLen">byBuff length</param>
        /// <param name="byBuff">Set data to disk</param>
        /// <returns>Status</returns>
        public unsafe int IssueCommand(byte bySelfTestCode, int iPageLen, ref byte[] byBuff)
        {
            uint uiStatus;

            byte Flags = 0;

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();
            m_byBuff = byBuff;

            Flags = 0x10;// data out

            //CMD
            m_SC_Exec.CDBByte[0] = 0x1D;

            // sub command
            m_SC_Exec.CDBByte[1] = bySelfTestCode;
            // Rsv
            m_SC_Exec.CDBByte[2] = 0;
            // 6 byte cmd hi param
            m_SC_Exec.CDBByte[3] = (byte)((iPageLen >> 8) & 0xff);
            // low param
            m_SC_Exec.CDBByte[4] = (byte)(iPageLen & 0xff);
            // Rsv
            m_SC_Exec.CDBByte[5] = 0;


            // Pinning reads element 0, so an empty or null byBuff throws before the command is
            // issued.
            fixed (byte* SafeBuff = &m_byBuff[0])
            {
                    m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
                    m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);

                    // The CDB carries iPageLen in 16 bits, but the adapter is given iPageLen as
                    // the transfer size, so iPageLen must not exceed byBuff.Length.
                    uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, SafeBuff, (uint)iPageLen);
                    CopySenseData();
            }
       
            return (int)uiStatus;
        }

        /// <summary>
        /// Build the sub command head info parameter page
        /// </summary>
        /// <param name="bBuffer">parameter buffer</param>
        public void SetSubCmdHeadInfo(ref byte[] bBuffer)
        {
            // This replaces the caller's array with a fresh 256-byte page. Any buffer passed in is
            // discarded.
            bBuffer = new byte[256];
            bBuffer[0] = 0xC0;
            bBuffer[9] = 0x80;
        }

        /// <summary>
        /// Build the write seek parameter page
        /// </summary>
        /// <param name="bBuffer">parameter buffer</param>
        /// <param name="bHd">head</param>
        /// <param name="uiCyl">cylinder</param>
        public void SetWriteSeek(ref byte[] bBuffer, byte bHd, uint uiCyl)
        {
            bBuffer = new byte[6];
            bBuffer[0] = 0x29;
            bBuffer[2] = bHd;
            // Only the low 16 bits of the cylinder are stored, big-endian: cylinder 0x1234 gives
            // 0x12 then 0x34.
            bBuffer[3] = (byte)((uiCyl >> 8) & 0xff);
            bBuffer[4] = (byte)(uiCyl & 0xff);
        }

        /// <summary>
        /// Build the AGC gain parameter page
        /// </summary>
        /// <param name="bBuffer">parameter buffer</param>
        /// <param name="uiNum">gain value</param>
        public void SetAGCGain(ref byte[] bBuffer, uint uiNum)
        {
            bBuffer = new byte[6];
            bBuffer[0] = 0x29;
            bBuffer[1] = 0x87;
            bBuffer[2] = 0x16;
            // The gain is stored big-endian in 16 bits, so a gain of 300 gives 0x01 then 0x2C.
            bBuffer[3] = (byte)((uiNum >> 8) & 0xff);
            bBuffer[4] = (byte)(uiNum & 0xff);
        }

        /// <summary>
        /// Build the RAS SMART clear parameter page
        /// </summary>
        /// <param name="bBuffer">parameter buffer</param>
        public void SetRASSMARTClear_Python(ref byte[] bBuffer)
        {
            // The page is 10 bytes long, so pass 10 as iPageLen when issuing it.
            bBuffer = new byte[10];
            bBuffer[0] = 0xCA;
            bBuffer[7] = 1;
            bBuffer[8] = 0;
            bBuffer[9] = 0x80;
        }
    }

    /// <summary>
    /// Receive Diagnostic Results command
    /// </summary>
    public class RecvDiagResult : SCSICommand
    {
        /// <summary>
        /// The results are left in m_byBuff, which the next IssueCommand on this object replaces.
        /// </summary>
        public RecvDiagResult(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Issue SCSI RecvDiagnostic Command
        /// </summary>
        /// <param name="iPageLen">byBuff length</param>
        /// <returns>SCSI status</returns>
        public override unsafe int IssueCommand(int iPageLen)
        {
            uint uiStatus;

            byte Flags = 0;

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();
            m_byBuff = new byte[iPageLen];

            Flags = 0x08;// data in

            //CMD
            m_SC_Exec.CDBByte[0] = 0x1C;
            //set subcommand success value to 0
            m_SC_Exec.CDBByte[1] = 0;
            //RSV
            m_SC_Exec.CDBByte[2] = 0;
            //allocate size
            m_SC_Exec.CDBByte[3] = (byte)((iPageLen >> 8) & 0xff);
            // The allocation length is 16 bits, so an iPageLen above 65535 wraps in the CDB while
            // the buffer stays full size.
            m_SC_Exec.CDBByte[4] = (byte)(iPageLen & 0xff);
            //RSV
            m_SC_Exec.CDBByte[5] = 0;

            // An iPageLen of zero leaves an empty array, and pinning it throws.
            fixed (byte* SafeBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
                m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);
              
                uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, SafeBuff, (uint)iPageLen);
                CopySenseData();
            }

            return (int)uiStatus;
        }
    }
}
