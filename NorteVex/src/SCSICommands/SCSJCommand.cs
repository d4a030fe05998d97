/*
 * Defines SCSI commands for the SJ project. SCSISJCommand holds only result codes, and the three
 * SCSICommand subclasses share one pattern: build a fresh SRB, fill a fixed CDB with the caller's
 * values in set positions, take adapter and target from PortInfo, and send the CDB through AspiIO
 * by its length (10, 12 or 16 bytes) with no data buffer. Each then copies the sense data and
 * returns the status as an int.
 */
using NorteVex.Common;
using SelviNor;
using System.Resources;

namespace NorteVex.SCSICommands
{
    //////////////////////////////////////////////////////////////////////
    // SCSI command for SJ Project
    //////////////////////////////////////////////////////////////////////
    public class SCSISJCommand
    {
        // SPECIAL OPERATION result define
        protected byte STS_SPC_OK = 1;
        /// <summary>
        /// SCSISJCommand keeps only these result codes for subclasses; its constructor sets no
        /// other state.
        /// </summary>
        protected byte STS_SPC_NG = 12;
        protected byte STS_SPC_BLNG = 14;

        #region Construction
        public  SCSISJCommand()
        {
            
        }
        #endregion
    }

    //////////////////////////////////////////////////////////////////////
    // SCSI Special command
    //////////////////////////////////////////////////////////////////////

    #region SpecialMode
    public class SpecialMode : SCSICommand
    {
        public SpecialMode(AspiIO aiTest, PortInfo piSCSI) : base()
        {
            this.m_aiTest	= aiTest;
            this.m_piSCSI	= piSCSI;
        }

        /// <summary>
        /// Only byte 9 depends on the argument: 0x0F when b_ON is true, and 0x00 otherwise. The CDB
        /// is sent as a 10-byte command.
        /// </summary>
        public unsafe int IssueCommand(bool b_ON)
        {
            byte		byADP;
            uint		ui_Status = 0;

            // A new SRB is created on each call so that nothing from a previous command is carried
            // over. It is kept in m_SC_Exec so that CopySenseData can read it afterward.
            m_SC_Exec = new SRB32_MC_ExecSCSICmd();
            byte* CDB = m_SC_Exec.CDBByte;
            {
                CDB[0] = 0xC0;
                CDB[1] = 0x81;
                CDB[2] = 0x01;
                CDB[3] = (byte)0x20;
                CDB[4] = (byte)0x79;
                CDB[5] = (byte)0x19;
                CDB[6] = 0x11;
                CDB[7] = (byte)0x40;
                CDB[8] = 0x15;

                if (b_ON){ CDB[9] = 0x0F; }
                else     { CDB[9] = 0x00; }
            }
            byADP =0;

            m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
            m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

			ui_Status = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byADP, null, 0);
            // Runs after execution so that m_SenseArea holds the sense data of this command, not
            // the previous one.
            CopySenseData();

            return (int)ui_Status;
        }
    }
    #endregion

    //////////////////////////////////////////////////////////////////////
    // SCSI toppage command
    //////////////////////////////////////////////////////////////////////

    #region Measure GMR Amp
    public class MeasureGMRAmp : SCSICommand
    {
        public MeasureGMRAmp(AspiIO aiTest, PortInfo piSCSI) : base()
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Sends a 12-byte CDB with the head in byte 6 and the low 32 bits of ulCyl big-endian in
        /// bytes 8 to 11; ulCyl 0x12345 becomes 00 01 23 45.
        /// </summary>
        public override unsafe int IssueCommand(ulong ulCyl, byte byHead)
        {
            byte	byADP;
            
            byte	   b0, b1, b2, b3;
            uint	   ui_Status = 0;

            m_SC_Exec = new SRB32_MC_ExecSCSICmd();

            byte* CDB = m_SC_Exec.CDBByte;
            {
                CDB[0] = 0x60;
                CDB[1] = 0x81;
                CDB[2] = 0x2B;
                CDB[3] = 0x00;
                CDB[4] = 0x00;
                CDB[5] = 0x00;
                CDB[6] = byHead;
                CDB[7] = 0x00;
                
                b0     = (byte)((ulCyl>>24)&0xFF);
                b1     = (byte)((ulCyl>>16)&0xFF);
                b2     = (byte)((ulCyl>> 8)&0xFF);
                b3     = (byte)((ulCyl    )&0xFF);

                CDB[8] = b0;
                CDB[9] = b1;
                CDB[10] = b2;
                CDB[11] = b3;
            }
            byADP   = 0x00;

			m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
			m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

			ui_Status = m_aiTest.Excute_ScsiCDB12(m_SC_Exec, byADP, null, 0);
			CopySenseData();

			return (int)ui_Status;
        }
    }
    #endregion

    #region Measure GMR Amp
    public class MeasureGMRAmpExtended : SCSICommand
    {
        public MeasureGMRAmpExtended(AspiIO aiTest, PortInfo piSCSI) : base()
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
        }

		/// <summary>
		/// Sends a 16-byte CDB with byDtOrSv in byte 3, the head in byte 10, and the low 32 bits of
		/// ulCyl big-endian in bytes 12 to 15. Bytes 6 and 7 keep whatever the new SRB holds.
		/// </summary>
		public unsafe int IssueCommand(ulong ulCyl, byte byHead, byte byDtOrSv)
		{
			byte byADP;

			byte b0, b1, b2, b3;
			uint ui_Status = 0;

			m_SC_Exec = new SRB32_MC_ExecSCSICmd();

			byte* CDB = m_SC_Exec.CDBByte;
			{
				CDB[0] = 0x9E;
				CDB[1] = 0x81;
				CDB[2] = 0x2C;
				CDB[3] = byDtOrSv;
				CDB[4] = 0xFF;
				CDB[5] = 0x00;
				CDB[8] = 0x01;
				CDB[9] = 0x18;
				CDB[10]= byHead;
				CDB[11]= 0x80;

				b0 = (byte)((ulCyl >> 24) & 0xFF);
				b1 = (byte)((ulCyl >> 16) & 0xFF);
				b2 = (byte)((ulCyl >>  8) & 0xFF);
				b3 = (byte)((ulCyl      ) & 0xFF);

				CDB[12] = b0;
				CDB[13] = b1;
				CDB[14] = b2;
				CDB[15] = b3;
			}
			byADP = 0x00;

			m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
			m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

			ui_Status = m_aiTest.Excute_ScsiCDB16(m_SC_Exec, byADP, null, 0);
			CopySenseData();

			return (int)ui_Status;
		}
	}
	#endregion

}
