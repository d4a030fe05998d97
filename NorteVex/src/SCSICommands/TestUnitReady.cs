/*
 * Builds and sends single SCSI commands over the AspiIO layer: Test Unit Ready, Start and Stop
 * Unit, two Format Unit variants and a microcode download. Each IssueCommand allocates a fresh
 * SRB32_MC_ExecSCSICmd, so no CDB byte carries over from an earlier call. It then fills the CDB,
 * takes adapter and target from the PortInfo given to the constructor and runs the command through
 * Excute_ScsiCDB6 or Excute_ScsiCDB10. Finally it calls CopySenseData and returns the status as an
 * int. Commands with data pin their buffer with fixed for the length of the transfer.
 */
using System;
using NorteVex.Common;
using SelviNor;
using System.Windows.Forms;
using System.Management;

namespace NorteVex.SCSICommands
{
    public class TestUnitReady : SCSICommand
    {
        public TestUnitReady(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Issue SCSI Test Unit Ready Command
        /// </summary>
        /// <returns>Status</returns>
        public override unsafe int IssueCommand()
        {
            uint uiStatus;

            byte Flags = 0;//インクリメントフラグ

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            Flags = 0x00;// no data

            // Opcode 0x00 with all other bytes zero is Test Unit Ready. No buffer is passed (null,
            // length 0), so the outcome is only the returned status and the copied sense data.
            m_SC_Exec.CDBByte[0] = 0x00;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;

            // Adapter id and target are the low bytes of uiBaseAddr and uiDevCtrlAddr; the casts
            // drop higher bits, so a uiBaseAddr of 0x102 selects adapter 2.
            m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
            m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);

            uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, null, 0);
            CopySenseData();
            return (int)uiStatus;
        }
    }

    public class StartUnit : SCSICommand
    {
        public StartUnit(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        public override unsafe int IssueCommand()
        {
            uint uiStatus;

            byte Flags = 0;

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            Flags = 0x00;// no data

            m_SC_Exec.CDBByte[0] = 0x1B;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            // Start Stop Unit (0x1B) here differs from StopUnit only in byte 4: bit 0 set asks the
            // unit to start, while StopUnit sends 0 there.
            m_SC_Exec.CDBByte[4] = 0x0001;
            m_SC_Exec.CDBByte[5] = 0;

            m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
            m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);
            uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, null, 0);
            CopySenseData();
            return (int)uiStatus;
        }
    }

    public class StopUnit : SCSICommand
    {
        public StopUnit(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        public override unsafe int IssueCommand()
        {
            uint uiStatus;

            byte Flags = 0;

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            Flags = 0x00;// no data

            m_SC_Exec.CDBByte[0] = 0x1B;
            m_SC_Exec.CDBByte[1] = 0;
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;

            m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
            m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);
            uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, null, 0);
            CopySenseData();
            return (int)uiStatus;

        }

    }

    //Formatunit
    public class FormatUnit : SCSICommand
    {
        public FormatUnit(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Issue SCSI Format UNIT Command
        /// </summary>
        /// <param name="flgCmpList">Complist use 1</param>
        /// <returns>execute return</returns>
        public unsafe int IssueCommand(bool flgCmpList, bool flgFmtData, byte byHeader)
        {

            uint uiStatus;

            byte Flags = 0;

            // The 512-byte zeroed buffer is allocated, but only its first 4 bytes, the parameter
            // list header, are transferred (length 4 below). byHeader goes into header byte 1 only
            // when flgFmtData is set.
            m_byBuff = new byte[512];
          
            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            Flags = 0x10;// data out

            m_SC_Exec.CDBByte[0] = 0x04;

            if (flgFmtData)
            {
                // In CDB byte 1, 0x10 sets the FmtData bit and 0x18 adds the CmpLst bit.
                // flgCmpList has no effect when flgFmtData is false.
                if (flgCmpList) m_SC_Exec.CDBByte[1] = 0x18;
                else m_SC_Exec.CDBByte[1] = 0x10;
                m_byBuff[1] = byHeader;
            }
            else
            {
                m_SC_Exec.CDBByte[1] = 0;
            }
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0xc0;
           
            fixed (byte* SafeBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
                m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);
               
                uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, SafeBuff, 4);

                CopySenseData();
            }
            CopySenseData();
            return (int)uiStatus;
        }
    }

	
	public class ScsiDownloadMicroCode : SCSICommand
	{
		
		public ScsiDownloadMicroCode(SelviNor.AspiIO aiTest, PortInfo piSCSI)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
		}

        public override unsafe int IssueCommand(byte[] bData,uint NumOfbyte)
        {
            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            uint uiStatus;

            byte Flags = 0;

            Flags = 0x10;// data out

            //SCSI_COMMAND
            m_SC_Exec.CDBByte[0] = 0x3B;
            // Write Buffer (0x3B) with mode 5 downloads microcode and saves it. Bytes 6-8 carry
            // the low 24 bits of NumOfbyte, e.g. 0x20000 gives 02 00 00, while the full NumOfbyte
            // is passed as the transfer length.
            m_SC_Exec.CDBByte[1] = 5;//change changeArea
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            m_SC_Exec.CDBByte[5] = 0;
            m_SC_Exec.CDBByte[6] = (byte)((NumOfbyte >> 16) & 0xff);
            m_SC_Exec.CDBByte[7] = (byte)((NumOfbyte >> 8) & 0xff);
            m_SC_Exec.CDBByte[8] = (byte)(NumOfbyte & 0xff);
            m_SC_Exec.CDBByte[9] = 0;

            // Pinning from bData[0] means an empty bData throws before any command is sent.
            fixed (byte* SafeBuff = &bData[0])
            {
                m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
                m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);
               
                uiStatus = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, Flags, SafeBuff, NumOfbyte);

                CopySenseData();
            }
            return (int)uiStatus;
            
        }
	}

    public class SCSIFormatUnitCmd : SCSICommand
    {
        public SCSIFormatUnitCmd(SelviNor.AspiIO aiTest, PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        public override unsafe int IssueCommand(uint exec_seq)
        {
            uint uiStatus;

            byte Flags = 0;

            // The buffer is rebuilt and zeroed per call, so only header byte 1 is nonzero when the
            // 4-byte header goes out.
            m_byBuff = new byte[512];

            //Complete list Header
            for (int i = 0; i < 512; i++)
            {
                m_byBuff[i] = ((byte)0);
            }

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            Flags = 0x10;// data out

            m_SC_Exec.CDBByte[0] = 0x04;
            // exec_seq 0 sends header byte 0xA2 or 0xB2, and any other value sends 0xA6 or 0xB6,
            // with model type 106 taking the A values. CDB byte 1 is 0x10 in both branches, so the
            // header is always sent as the parameter list.
            if (exec_seq == 0)
            {
                if (m_Hddinfo.ModelType == 106)
                {
                    m_byBuff[1] = (byte)0xA2;
                }
                else
                {
                    m_byBuff[1] = (byte)0xB2;
                }

                m_SC_Exec.CDBByte[1] = (byte)0x10;
            }
            else
            {
                m_SC_Exec.CDBByte[1] = (byte)0x10;
                if (m_Hddinfo.ModelType == 106)
                {// DALVETIA-RW
                    m_byBuff[1] = (byte)0xA6;
                    // The assignment to byte 5 below skips this case, so byte 5 is sent as 0x80.
                    m_SC_Exec.CDBByte[5] = 0x80;
                }
                else
                {// WTE,2T,2T2W
                    m_byBuff[1] = (byte)0xB6;
                }
            }
            m_SC_Exec.CDBByte[2] = 0;
            m_SC_Exec.CDBByte[3] = 0;
            m_SC_Exec.CDBByte[4] = 0;
            if (exec_seq == 0 || m_Hddinfo.ModelType != 106) m_SC_Exec.CDBByte[5] = 0x00;

            fixed (byte* SafeBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)(m_piSCSI.uiBaseAddr);
                m_SC_Exec.SRB_Target = (byte)(m_piSCSI.uiDevCtrlAddr);

                uiStatus = m_aiTest.Excute_ScsiCDB6(m_SC_Exec, Flags, SafeBuff, 4);
                CopySenseData();
            }
            CopySenseData();
            return (int)uiStatus;
        }
    }
}
