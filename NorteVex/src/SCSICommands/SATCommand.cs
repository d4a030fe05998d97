/*
 * Builds vendor-specific 10-byte and 16-byte command descriptor blocks and sends them to a drive
 * through the SelviNor.AspiIO object held by the SCSICommand base. Each class stores the AspiIO
 * and PortInfo from its constructor in the inherited m_aiTest and m_piSCSI fields. Each
 * IssueCommand creates a new SRB32_MC_ExecSCSICmd and fills its CDBByte array. It then takes the
 * adapter and target numbers from PortInfo and calls Excute_ScsiCDB10 or Excute_ScsiCDB16 with a
 * direction byte, buffer and length. Finally it calls CopySenseData and returns the uint error
 * code cast to int. Reads use direction 0x08 and leave received data in m_byBuff, the write uses
 * 0x10 with the caller's array, and commands with no data use 0x00 with a null buffer.
 */
using System;
#region SPC Commands

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// Sends the 10-byte command with a page selector byte and receives up to iBlock bytes into a
    /// buffer that is reallocated on every call.
    /// </summary>
    public class SPCModeSense : SCSICommand
    {
        /// <summary>
        /// IssueCommand needs both fields set, since it reads the port addresses from m_piSCSI and
        /// issues the command through m_aiTest.
        /// </summary>
        public SPCModeSense(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Mode Sense Command
        /// </summary>
        /// <param name="byModePage">Mode page number</param>
        /// <param name="byModeCtrl">Mode Control: 0; change, 1; default</param>
        /// <param name="iBlock">T10 block 512bytes</param>
        /// <returns></returns>
        public unsafe int IssueCommand(byte byModePage, byte byModeCtrl, int iBlock)
        {
            //  按照 Spec Rev 31中的定义， CDB Feature 是0x80, Bus Type (SCSI I/F)为0x31

            byte byDir = 0x08;
            uint uiErrCode;
            // m_byBuff is replaced with a new 1024-byte array on every call, so data received by
            // an earlier call is gone once this runs again.
            m_byBuff = new byte[1024];
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            // Bit 7 comes from the lowest bit of byModeCtrl and bits 0 to 6 from byModePage. For
            // example, page 0x3F with control 1 gives 0x80 | 0x3F = 0xBF. Control 2 shifts to
            // 0x100, which the 0x80 mask clears, and page 0x85 is reduced to 0x05.
            byte byFeature = (byte)((byModeCtrl << 7) & 0x80 | byModePage & 0x7F);

            m_SC_Exec.CDBByte[0] = 0xC0;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x31;
            m_SC_Exec.CDBByte[3] = byFeature;//0x80,mode page control
            m_SC_Exec.CDBByte[4] = 0x00;
            m_SC_Exec.CDBByte[5] = 0x00;
            m_SC_Exec.CDBByte[6] = 0x00;
            m_SC_Exec.CDBByte[7] = 0x00;
            // Only the low 16 bits of iBlock go into the CDB, high byte first. For example, 512
            // gives 0x02, 0x00, and 70000 (0x11170) gives 0x11, 0x70.
            m_SC_Exec.CDBByte[8] = (byte)(iBlock >> 8);//Transfer Block
            m_SC_Exec.CDBByte[9] = (byte)(iBlock & 0xFF);

            // fixed pins the array so the raw pointer stays valid while the call runs. Taking
            // &m_byBuff[0] throws IndexOutOfRangeException if the array is empty.
            fixed (byte* byPBuff = &m_byBuff[0])
            {
                // Only the low byte of each PortInfo field is used, so a value above 255 is
                // truncated in the request block.
                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;		//Motherboard 0, DVB 1
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;	//DVB 1Block (690x16bit)
                uiErrCode = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byDir, byPBuff, (uint)iBlock);
                // Sense data is copied right after the call, whatever the error code was, so the
                // base holds the sense of this command before the method returns.
                CopySenseData();
            }
            // The uint code is cast unchecked, so values above int.MaxValue come back negative.
            return (int)uiErrCode;
        }
    }

    /// <summary>
    /// Reads iLength bytes into a freshly allocated m_byBuff from an address in a device memory
    /// chosen by byDevsel.
    /// </summary>
    public class SPCReadMemory : SCSICommand
    {
        public SPCReadMemory(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        public unsafe int IssueCommand(ulong ulAddr, byte byDevsel, int iLength)
        {
            byte byDir = 0x08;
            uint uiErrCode;
            // The buffer is sized to exactly iLength. A zero length throws at the fixed statement,
            // and a negative length throws OverflowException here.
            m_byBuff = new byte[iLength];
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            // Only the low 32 bits of ulAddr are encoded, most significant byte first. For
            // example, 0x12345678 becomes 12 34 56 78, and any bits above bit 31 are dropped.
            byte byAddr0 = (byte)((ulAddr >> 24) & 0xFF);
            byte byAddr1 = (byte)((ulAddr >> 16) & 0xFF);
            byte byAddr2 = (byte)((ulAddr >> 8) & 0xFF);
            byte byAddr3 = (byte)((ulAddr) & 0xFF);

            m_SC_Exec.CDBByte[0] = 0xC0;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x14;
            // Only the low three bits of byDevsel are kept, so 9 is sent as 1.
            m_SC_Exec.CDBByte[3] = (byte)(byDevsel & 0x07);
            m_SC_Exec.CDBByte[4] = byAddr0;//PRAM address
            m_SC_Exec.CDBByte[5] = byAddr1;//PRAM address
            m_SC_Exec.CDBByte[6] = byAddr2;//PRAM address
            m_SC_Exec.CDBByte[7] = byAddr3;//PRAM address
            // The CDB carries only the low 16 bits of iLength. For example, 300 is sent as 0x01,
            // 0x2C.
            m_SC_Exec.CDBByte[8] = (byte)(iLength >> 8);//length
            m_SC_Exec.CDBByte[9] = (byte)(iLength & 0xFF);

            fixed (byte* byPBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;		//Motherboard 0, DVB 1
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;	//DVB 1Block (690x16bit)
                uiErrCode = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byDir, byPBuff, (uint)iLength);
                CopySenseData();
            }
            return (int)uiErrCode;
        }
    }

    /// <summary>
    /// Fills the same CDB, buffer and direction as SPCReadMemory, so a change to either class's
    /// bytes has to be made in both to keep them matching.
    /// </summary>
    public class NoSPCReadMemory : SCSICommand
    {
        public NoSPCReadMemory(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Follows the same steps as SPCReadMemory.IssueCommand: a new iLength-byte buffer, the
        /// address in bytes 4 to 7, and the length in bytes 8 and 9.
        /// </summary>
        public unsafe int IssueCommand(ulong ulAddr, byte byDevsel, int iLength)
        {
            byte byDir = 0x08;
            uint uiErrCode;
            m_byBuff = new byte[iLength];
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            byte byAddr0 = (byte)((ulAddr >> 24) & 0xFF);
            byte byAddr1 = (byte)((ulAddr >> 16) & 0xFF);
            byte byAddr2 = (byte)((ulAddr >> 8) & 0xFF);
            byte byAddr3 = (byte)((ulAddr) & 0xFF);

            m_SC_Exec.CDBByte[0] = 0xC0;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x14;
            m_SC_Exec.CDBByte[3] = (byte)(byDevsel & 0x07);
            m_SC_Exec.CDBByte[4] = byAddr0;//PRAM address
            m_SC_Exec.CDBByte[5] = byAddr1;//PRAM address
            m_SC_Exec.CDBByte[6] = byAddr2;//PRAM address
            m_SC_Exec.CDBByte[7] = byAddr3;//PRAM address
            m_SC_Exec.CDBByte[8] = (byte)(iLength >> 8);//length
            m_SC_Exec.CDBByte[9] = (byte)(iLength & 0xFF);

            fixed (byte* byPBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;		//Motherboard 0, DVB 1
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;	//DVB 1Block (690x16bit)
                uiErrCode = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byDir, byPBuff, (uint)iLength);
                CopySenseData();
            }
            return (int)uiErrCode;
        }
    }

    /// <summary>
    /// Sends the caller's bytes to a device memory address. It differs from SPCReadMemory in CDB
    /// byte 2 (0x18 instead of 0x14) and in direction 0x10.
    /// </summary>
    public class SPCWriteMemory : SCSICommand
    {
        public SPCWriteMemory(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// byBuff is never reassigned here, so the caller's variable still refers to the same array
        /// afterwards.
        /// </summary>
        public unsafe int IssueCommand(uint uiAddr, byte byDevsel, int iBlock, ref byte[] byBuff)
        {
            byte byDir = 0x10;
            uint uiErrCode;
            // m_byBuff refers to the caller's array rather than a copy, and iBlock is passed as
            // the transfer length. An empty array throws at the fixed statement.
            m_byBuff = byBuff;
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            byte byAddr0 = (byte)((uiAddr >> 24) & 0xFF);
            byte byAddr1 = (byte)((uiAddr >> 16) & 0xFF);
            byte byAddr2 = (byte)((uiAddr >> 8) & 0xFF);
            byte byAddr3 = (byte)((uiAddr) & 0xFF);

            m_SC_Exec.CDBByte[0] = 0xC0;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x18;
            m_SC_Exec.CDBByte[3] = (byte)(byDevsel & 0x07);
            m_SC_Exec.CDBByte[4] = byAddr0;					//PRAM address
            m_SC_Exec.CDBByte[5] = byAddr1;					//PRAM address
            m_SC_Exec.CDBByte[6] = byAddr2;					//PRAM address
            m_SC_Exec.CDBByte[7] = byAddr3;					//PRAM address
            // Like the read, only the low 16 bits of iBlock reach bytes 8 and 9.
            m_SC_Exec.CDBByte[8] = (byte)(iBlock >> 8);		//length
            m_SC_Exec.CDBByte[9] = (byte)(iBlock & 0xFF);

            fixed (byte* byPBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;		//Motherboard 0, DVB 1
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;	//DVB 1Block (690x16bit)
                uiErrCode = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, byDir, byPBuff, (uint)iBlock);
                CopySenseData();
            }
            return (int)uiErrCode;
        }
    }

    /// <summary>
    /// Issues 16-byte commands that move no data, keeping the HDDInfoStruct so each call can switch
    /// on its ModelType.
    /// </summary>
    public class SeekAndDumpExtended : SCSICommand
    {
        /// <summary>
        /// The drive description is stored alongside the adapter and port and is read on every
        /// IssueCommand call.
        /// </summary>
        public SeekAndDumpExtended(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI, NorteVex.Common.HDDInfoStruct Hddinfo)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hddinfo;
        }

        /// <summary>
        /// Places bHd in byte 3, fixes byte 6 at 0x80, and puts bSDMF, bCriteria and bDumpF in
        /// bytes 7, 8 and 9. The 32-bit cylinder goes big-endian into bytes 12 to 15. For example,
        /// cylinder 70000 (0x00011170) gives 00 01 11 70.
        /// </summary>
        public unsafe int IssueCommand(byte bHd, uint uiCyl, byte bCriteria, byte bSDMF, byte bDumpF)
        {
            byte byDir = 0x00;
            byte byAddr0;
            byte byAddr1;
            byte byAddr2;
            byte byAddr3;
            uint uiErrCode = 0;

            m_SC_Exec
                = new SelviNor.SRB32_MC_ExecSCSICmd();

            byAddr0 = (byte)((uiCyl >> 24) & 0xff);
            byAddr1 = (byte)((uiCyl >> 16) & 0xff);
            byAddr2 = (byte)((uiCyl >> 8) & 0xff);
            byAddr3 = (byte)((uiCyl) & 0xff);
            m_SC_Exec.CDBByte[0] = 0x9E;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x21;
            m_SC_Exec.CDBByte[3] = bHd;
            m_SC_Exec.CDBByte[4] = 0x00;
            m_SC_Exec.CDBByte[5] = 0x00;
            m_SC_Exec.CDBByte[6] = 0x80;
            m_SC_Exec.CDBByte[7] = bSDMF;
            m_SC_Exec.CDBByte[8] = bCriteria;
            m_SC_Exec.CDBByte[9] = bDumpF;

            // Both branches leave bytes 10 and 11 at zero and the cylinder in bytes 12 to 15. The
            // listed ModelType values therefore produce the same CDB as any other model.
            switch (m_Hddinfo.ModelType)
            {
                case 301:
                case 302:
                case 303:
                case 304:
                case 305:
                case 307:
                    // Clearing 10 through 15 and then overwriting 12 to 15 leaves only bytes 10
                    // and 11 as the zeroed padding.
                    for (int i = 10; i < 16; i++)
                    {
                        m_SC_Exec.CDBByte[i] = 0;
                    }
                    m_SC_Exec.CDBByte[12] = byAddr0;
                    m_SC_Exec.CDBByte[13] = byAddr1;
                    m_SC_Exec.CDBByte[14] = byAddr2;
                    m_SC_Exec.CDBByte[15] = byAddr3;
                    break;
                default:
                    m_SC_Exec.CDBByte[10] = 0x00;
                    m_SC_Exec.CDBByte[11] = 0x00;
                    m_SC_Exec.CDBByte[12] = byAddr0;
                    m_SC_Exec.CDBByte[13] = byAddr1;
                    m_SC_Exec.CDBByte[14] = byAddr2;
                    m_SC_Exec.CDBByte[15] = byAddr3;
                    break;
            }
            m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
            m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

            // With no data phase, a null buffer and length 0 are passed, so nothing needs pinning.
            uiErrCode = m_aiTest.Excute_ScsiCDB16(m_SC_Exec, byDir, null, 0);
            CopySenseData();
            return (int)uiErrCode;
        }

        /// <summary>
        /// This variant takes the cylinder as ulong, of which only the low 32 bits are encoded. It
        /// sends Offset in byte 6 where the other overload sends 0x80, and zeroes bytes 7 and 9.
        /// </summary>
        public unsafe int IssueCommand(byte bHd, ulong ulCyl, byte bCriteria, byte Offset)
        {
            byte byDir = 0x00;
            uint uiErrCode = 0;

            m_SC_Exec
                = new SelviNor.SRB32_MC_ExecSCSICmd();

            m_SC_Exec.CDBByte[0] = 0x9E;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x21;
            m_SC_Exec.CDBByte[3] = bHd;
            m_SC_Exec.CDBByte[4] = 0x00;
            m_SC_Exec.CDBByte[5] = 0x00;
            m_SC_Exec.CDBByte[6] = Offset;
            m_SC_Exec.CDBByte[7] = 0x00;
            m_SC_Exec.CDBByte[8] = bCriteria;
            m_SC_Exec.CDBByte[9] = 0x00;

            switch (m_Hddinfo.ModelType)
            {
                case 301:
                case 302:
                case 303:
                case 304:
                case 305:
                case 307:
                    m_SC_Exec.CDBByte[10] = 0x00;
                    m_SC_Exec.CDBByte[11] = 0x00;
                    m_SC_Exec.CDBByte[12] = (byte)((ulCyl >> 24) & 0xff);
                    m_SC_Exec.CDBByte[13] = (byte)((ulCyl >> 16) & 0xff);
                    m_SC_Exec.CDBByte[14] = (byte)((ulCyl >> 8) & 0xff);
                    m_SC_Exec.CDBByte[15] = (byte)((ulCyl) & 0xff);
                    break;
                default:
                    m_SC_Exec.CDBByte[10] = 0x00;
                    m_SC_Exec.CDBByte[11] = 0x00;
                    m_SC_Exec.CDBByte[12] = (byte)((ulCyl >> 24) & 0xff);
                    m_SC_Exec.CDBByte[13] = (byte)((ulCyl >> 16) & 0xff);
                    m_SC_Exec.CDBByte[14] = (byte)((ulCyl >> 8) & 0xff);
                    m_SC_Exec.CDBByte[15] = (byte)((ulCyl) & 0xff);
                    break;
            }
            m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
            m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

            uiErrCode = m_aiTest.Excute_ScsiCDB16(m_SC_Exec, byDir, null, 0);
            CopySenseData();
            return (int)uiErrCode;
        }
    }
}

#endregion
#region ATA Commands

namespace NorteVex.SCSICommands
{
    /// <summary>
    /// Builds 16-byte commands addressed by cylinder and head, one with no data and one that reads
    /// sectors into m_byBuff.
    /// </summary>
    public class PhysicalReadEXT : SCSICommand
    {
        public PhysicalReadEXT(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Overrides the base form. It moves no data and sends byte 3 as 0x08, a count of 0x0001 in
        /// bytes 8 and 9, the head in byte 10, 0x80 in byte 11 and the cylinder in bytes 12 to 15.
        /// Bytes 6 and 7 are not assigned, so they keep what the new request object holds.
        /// </summary>
        public override unsafe int IssueCommand(ulong ulCyl, byte byHead)
        {
            byte byDir = 0x00;
            byte byAddr0;
            byte byAddr1;
            byte byAddr2;
            byte byAddr3;
            uint uiErrCode = 0;

            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_SC_Exec.CDBByte[0] = 0x9E;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x11;
            m_SC_Exec.CDBByte[3] = 0x08;
            m_SC_Exec.CDBByte[4] = 0x00;
            m_SC_Exec.CDBByte[5] = 0x00;
            m_SC_Exec.CDBByte[8] = 0x00;
            m_SC_Exec.CDBByte[9] = 0x01;

            m_SC_Exec.CDBByte[10] = byHead;
            m_SC_Exec.CDBByte[11] = 0x80;

            byAddr0 = (byte)((ulCyl >> 24) & 0xff);
            byAddr1 = (byte)((ulCyl >> 16) & 0xff);
            byAddr2 = (byte)((ulCyl >> 8) & 0xff);
            byAddr3 = (byte)((ulCyl) & 0xff);

            m_SC_Exec.CDBByte[12] = byAddr0;
            m_SC_Exec.CDBByte[13] = byAddr1;
            m_SC_Exec.CDBByte[14] = byAddr2;
            m_SC_Exec.CDBByte[15] = byAddr3;
            m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
            m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

            uiErrCode = m_aiTest.Excute_ScsiCDB16(m_SC_Exec, byDir, null, 0);
            CopySenseData();
            return (int)uiErrCode;
        }

        /// <summary>
        /// Reads usNofSector sectors of 512 bytes starting at usCurSector on the given cylinder and
        /// head. For example, 8 sectors allocate 4096 bytes and pass 4096 as the transfer length.
        /// </summary>
        public unsafe int IssueCommand(ulong ulCyl, byte byHead, ushort usCurSector, ushort Offset, ushort usNofSector, bool EccEnable)
        {
            // usNofSector of 0 gives an empty array, which makes the fixed statement below throw.
            m_byBuff = new byte[512 * usNofSector];
            byte byDir = 0x08;
            byte byAddr0;
            byte byAddr1;
            byte byAddr2;
            byte byAddr3;
            byte byCDBREAD;
            byte byDevice;
            uint uiErrCode = 0;
            if (EccEnable) { byCDBREAD = 0xA8; byDevice = 0xC2; }
            else { byCDBREAD = 0xA0; byDevice = 0xC0; }
            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();

            m_SC_Exec.CDBByte[0] = 0x9E;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0x11;
            m_SC_Exec.CDBByte[3] = byCDBREAD;
            m_SC_Exec.CDBByte[3] = 0x00;
            // The start sector goes high byte first, so 0x0123 is sent as 0x01, 0x23.
            m_SC_Exec.CDBByte[4] = (byte)((usCurSector >> 8) & 0xff);
            m_SC_Exec.CDBByte[5] = (byte)((usCurSector) & 0xff);
            m_SC_Exec.CDBByte[6] = 0x00;
            m_SC_Exec.CDBByte[7] = byDevice;
            m_SC_Exec.CDBByte[7] = 0xC0;
            // The sector count is sent the same way, and it is the same count used to size the
            // buffer and the transfer length.
            m_SC_Exec.CDBByte[8] = (byte)((usNofSector >> 8) & 0xff);
            m_SC_Exec.CDBByte[9] = (byte)((usNofSector) & 0xff);
            m_SC_Exec.CDBByte[10] = byHead;
            // Casting the ushort Offset to byte keeps only its low 8 bits, so 0x0105 is sent as
            // 0x05.
            m_SC_Exec.CDBByte[11] = (byte)Offset;

            byAddr0 = (byte)((ulCyl >> 24) & 0xff);
            byAddr1 = (byte)((ulCyl >> 16) & 0xff);
            byAddr2 = (byte)((ulCyl >> 8) & 0xff);
            byAddr3 = (byte)((ulCyl) & 0xff);

            m_SC_Exec.CDBByte[12] = byAddr0;
            m_SC_Exec.CDBByte[13] = byAddr1;
            m_SC_Exec.CDBByte[14] = byAddr2;
            m_SC_Exec.CDBByte[15] = byAddr3;

            fixed (byte* byPBuff = &m_byBuff[0])
            {
                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                // The length is computed in uint. Its largest value, 65535 × 512 = 33,553,920,
                // fits without overflow.
                uiErrCode = m_aiTest.Excute_ScsiCDB16(m_SC_Exec, byDir, byPBuff, 512u * usNofSector);
                CopySenseData();
            }
            return (int)uiErrCode;
        }
    }

    /// <summary>
    /// Issues one 16-byte command addressed by cylinder and head that moves no data.
    /// </summary>
    public class SATWrite : SCSICommand
    {
        public SATWrite(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
        }

        /// <summary>
        /// Uses the same layout as PhysicalReadEXT's no-data form except bytes 2, 3, 8 and 9. Bytes
        /// 6 and 7 are likewise left unassigned.
        /// </summary>
        public override unsafe int IssueCommand(ulong ulCyl, byte byHead)
        {
            byte byDir = 0x00;
            byte byAddr0;
            byte byAddr1;
            byte byAddr2;
            byte byAddr3;
            uint uiErrCode = 0;

            m_SC_Exec = new SelviNor.SRB32_MC_ExecSCSICmd();
            m_SC_Exec.CDBByte[0] = 0x9E;
            m_SC_Exec.CDBByte[1] = 0x81;
            m_SC_Exec.CDBByte[2] = 0xA1;
            m_SC_Exec.CDBByte[3] = 0x71;
            m_SC_Exec.CDBByte[4] = 0x00;
            m_SC_Exec.CDBByte[5] = 0x00;
            m_SC_Exec.CDBByte[8] = 0x01;
            m_SC_Exec.CDBByte[9] = 0x18;	//Offset=15H+3=18H

            m_SC_Exec.CDBByte[10] = byHead;
            m_SC_Exec.CDBByte[11] = 0x80;

            byAddr0 = (byte)((ulCyl >> 24) & 0xff);
            byAddr1 = (byte)((ulCyl >> 16) & 0xff);
            byAddr2 = (byte)((ulCyl >> 8) & 0xff);
            byAddr3 = (byte)((ulCyl) & 0xff);

            // The cylinder's low 32 bits go into bytes 12 to 15, most significant first.
            m_SC_Exec.CDBByte[12] = byAddr0;
            m_SC_Exec.CDBByte[13] = byAddr1;
            m_SC_Exec.CDBByte[14] = byAddr2;
            m_SC_Exec.CDBByte[15] = byAddr3;
            m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
            m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

            // A null buffer with length 0 is passed, so the only result is the error code and
            // whatever CopySenseData stores.
            uiErrCode = m_aiTest.Excute_ScsiCDB16(m_SC_Exec, byDir, null, 0);
            CopySenseData();

            return (int)uiErrCode;
        }
    }
}
#endregion
