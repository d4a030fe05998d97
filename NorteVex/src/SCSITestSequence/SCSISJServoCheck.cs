/*
 * Captures a position error trace from one head at one cylinder and decodes it into a sector
 * number and a signed value per sample. The constructor fixes the sector count and dump length for
 * each model type. GetServoData enters special mode, writes dump parameters into drive memory,
 * runs a three-step seek-and-dump sequence and reads the dumped RAM region in chunks. It then
 * turns tracing off, leaves special mode and writes mode page 0x08 back. m_uiNumOfSmp and
 * m_uiNumOfSec feed the parameter write, the array sizes and the decoding, so changing them
 * through the properties affects all three.
 */
using System;
using System.Threading;
using SelviNor;

namespace NorteVex.SCSITestSequence

{
    public class SCSISJServoCheck : SCSITests
    {
        public static class Constants
        {
            public const int eGlobal_No_Error = 0;
        }

        UInt32 m_uiRpm;

        Byte m_NumOfHead;
        UInt32 m_NumOfCylinder;
        /// <summary>
        /// Number of 4-byte samples the drive is told to dump, and the length of both result
        /// arrays.
        /// </summary>
        private UInt32 m_uiNumOfSmp;
        /// <summary>
        /// FFT size, used only in the constructor to derive m_uiNumOfSmp; setting FFTNumOfSmp later
        /// does not recompute it.
        /// </summary>
        private UInt32 m_uiFFTNumOfSmp;
        /// <summary>
        /// Sector numbers are expected to stay below this count; out-of-range numbers are replaced
        /// during decoding.
        /// </summary>
        public UInt32 m_uiNumOfSec;


        public SCSISJServoCheck(SelviNor.AspiIO aiTest, Common.PortInfo piSCSI, Common.HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
            this.m_Hddinfo = Hdd_info;
            InitParam();

            m_uiFFTNumOfSmp = 16384; //Common to all

            if (m_Hddinfo.ModelType == 302)
            {
                // These fixed values follow the same rule as the computed ones: 61·270 = 16470 and
                // 46·360 = 16560.
                m_uiNumOfSec = 270;
                m_uiNumOfSmp = 16470;
            }
            else if (m_Hddinfo.ModelType == 303)
            {
                m_uiNumOfSec = 360;
                m_uiNumOfSmp = 16560;
            }
            else if (m_Hddinfo.ModelType == 304)
            {
                m_uiNumOfSec = 420;
                // The sample count becomes the next multiple of the sector count above 16384:
                // 16384/420 = 39, and 39·420 + 420 = 16800.
                m_uiNumOfSmp = m_uiFFTNumOfSmp / m_uiNumOfSec;
                m_uiNumOfSmp = (m_uiNumOfSmp * m_uiNumOfSec) + m_uiNumOfSec;
            }
            else if ((m_Hddinfo.ModelType == 305) || (m_Hddinfo.ModelType == 306) || (m_Hddinfo.ModelType == 307))
            {
                m_uiNumOfSec = 280;
                // 16384/280 = 58, and 58·280 + 280 = 16520, the same value the fallback branch
                // sets directly.
                m_uiNumOfSmp = m_uiFFTNumOfSmp / m_uiNumOfSec;
                m_uiNumOfSmp = (m_uiNumOfSmp * m_uiNumOfSec) + m_uiNumOfSec;  //16520
            }
            else
            {
                m_uiNumOfSec = 280;
                m_uiNumOfSmp = 16520;
            }
        }

        /// <summary>
        /// Same two-pass MODE SENSE(10) read of page 0x04, falling back to 0x03. The fields are set
        /// only when both reads succeed, and the head count comes from the drive info rather than
        /// from the page.
        /// </summary>
        public int GetValueDrvParameter()
        {
            int iRet = Constants.eGlobal_No_Error;

            byte byPageCode = 0x04;
            byte byPageCntrl = 0x02;
            byte byBytePosPerCylIdx = 10;
            byte byBytePosCylHdIdx = 28;

            NorteVex.SCSICommands.ModeSense10 modesense10 = new NorteVex.SCSICommands.ModeSense10(this.m_aiTest, this.m_piSCSI);
            iRet = modesense10.IssueCommand(byPageCode, byPageCntrl, 0x02);
            if (iRet != 0)
            {
                byPageCode = 0x03;
                iRet = modesense10.IssueCommand(byPageCode, byPageCntrl, 0x02);
            }

            if (iRet == Constants.eGlobal_No_Error)
            {
                int iLen = this.usBigEndian(modesense10.m_byBuff, 0);
                iLen = iLen + 2;
                iRet = modesense10.IssueCommand(byPageCode, byPageCntrl, iLen);
                if (iRet == Constants.eGlobal_No_Error)
                {
                    m_NumOfHead = (Byte)this.m_Hddinfo.ziData.uiNumPhyHd;
                    m_NumOfCylinder = (UInt32)this.VariableBigEndian(modesense10.m_byBuff, byBytePosPerCylIdx, 3);
                    m_uiRpm = usBigEndian(modesense10.m_byBuff, byBytePosCylHdIdx);
                }
            }

            return iRet;

        }

        public UInt32 Rpm
        {
            get
            {
                return m_uiRpm;
            }
            set
            {
                m_uiRpm = value;
            }
        }

        public Byte NumOfHead
        {
            get
            {
                return m_NumOfHead;
            }
            set
            {
                m_NumOfHead = value;
            }
        }

        public UInt32 NumOfCylinder
        {
            get
            {
                return m_NumOfCylinder;
            }
            set
            {
                m_NumOfCylinder = value;
            }
        }

        /// <summary>
        /// Changing this after construction changes both the dump length written by
        /// SetSeekAndDumpParameter and the size of the arrays GetSeekAndDumpData returns.
        /// </summary>
        public UInt32 NumOfSmp
        {
            get { return m_uiNumOfSmp; }
            set { m_uiNumOfSmp = value; }
        }

        public UInt32 NumOfSec
        {
            get { return m_uiNumOfSec; }
            set { m_uiNumOfSec = value; }
        }


        public UInt32 FFTNumOfSmp
        {
            get { return m_uiFFTNumOfSmp; }
            set { m_uiFFTNumOfSmp = value; }
        }
        /// <summary>
        /// The arrays passed in are replaced by new ones of NumOfSmp entries when the dump is read.
        /// </summary>
        public int GetServoData(byte bMeasureHead, uint uiMeasureCylindar, ref ushort[] SecNoData, ref int[] PesData)
        {
            return GetPESData(bMeasureHead, uiMeasureCylindar, ref SecNoData, ref PesData);
        }

        /// <summary>
        /// Order matters: parameters are written before the seek-and-dump, and data is read only
        /// after a successful dump. Tracing is switched off whenever the parameter write succeeded.
        /// Special mode exit and DriveReset run whenever special mode was entered, and their
        /// results never replace iRet, so the first failure is returned.
        /// </summary>
        private int GetPESData(byte bHd, uint uiCyl, ref ushort[] SecNoData, ref int[] PesData)
        {

            int iRet = Constants.eGlobal_No_Error;

            NorteVex.SCSICommands.SpecialMode Spc_Chk = new NorteVex.SCSICommands.SpecialMode(this.m_aiTest, this.m_piSCSI);
            if ((iRet = Spc_Chk.IssueCommand(true)) == Constants.eGlobal_No_Error)
            {
                iRet = SetSeekAndDumpParameter();
                if (iRet == Constants.eGlobal_No_Error)
                {
                    iRet = SeekAndDump(bHd, uiCyl);
                    if (iRet == Constants.eGlobal_No_Error)
                    {
                        iRet = GetSeekAndDumpData(ref SecNoData, ref PesData);
                    }
                    RstSeekAndDump();
                }
                Spc_Chk.IssueCommand(false); //Special Mode lock
                DriveReset();
            }

            return iRet;
        }

        /// <summary>
        /// Reads mode page 0x08, first with length 0xff to learn its size and then exactly, and
        /// sends the same bytes back with MODE SELECT(10).
        /// </summary>
        private int DriveReset()
        {

            int iRet = Constants.eGlobal_No_Error;

            byte bPageCode = 0x08;
            byte bPageCntrl = 0x02;
            byte bBytePosLBAidx = 0x08;

            NorteVex.SCSICommands.ModeSense10 modesense10 = new NorteVex.SCSICommands.ModeSense10(this.m_aiTest, this.m_piSCSI);
            iRet = modesense10.IssueCommand(bPageCode, bPageCntrl, 0xff);
            if (iRet == Constants.eGlobal_No_Error)
            {
                int len = this.usBigEndian(modesense10.m_byBuff, 0);
                len = len + 2;
                iRet = modesense10.IssueCommand(bPageCode, bPageCntrl, len);
                if (iRet == Constants.eGlobal_No_Error)
                {

                    // Header bytes 0–5 are zeroed before MODE SELECT, where the mode data length
                    // in bytes 0–1 is reserved.
                    modesense10.m_byBuff[0] = 0;
                    modesense10.m_byBuff[1] = 0;
                    modesense10.m_byBuff[2] = 0;
                    modesense10.m_byBuff[3] = 0;
                    modesense10.m_byBuff[4] = 0;
                    modesense10.m_byBuff[5] = 0;

                    // Offset 8 is the first page byte after the 8-byte header, and its top bit is
                    // cleared before the page is sent back.
                    byte newValue = (byte)(modesense10.m_byBuff[bBytePosLBAidx] & (~0x80));
                    modesense10.m_byBuff[bBytePosLBAidx] = newValue;
                    NorteVex.SCSICommands.ModeSelect10 modeselect10 = new NorteVex.SCSICommands.ModeSelect10(this.m_aiTest, this.m_piSCSI);
                    iRet = modeselect10.IssueCommand(0, len, ref modesense10.m_byBuff);

                }
            }
            return iRet;
        }



        /// <summary>
        /// Reads page 0x3D through SPCModeSense: first 4 bytes to get a big-endian length at bytes
        /// 2–3, then len + 4 bytes. It then takes three 32-bit big-endian values from offsets 28,
        /// 236 and 4.
        /// </summary>
        private int SetSeekAndDumpParameter()
        {
            int iRet = 0;

            byte byPageCode = 0x3D; //PAGECODE(3DH) 3DH= Data Dump Parameter
            byte byPageCntrl = 0x00;
            byte byBytePosRamAddrIdx = 28;
            byte byBytePosPllPhaseDeltaIdx = 236;
            byte byBytePosBlkWrSizeIdx = 4;

            NorteVex.SCSICommands.SPCModeSense modesense6 = new NorteVex.SCSICommands.SPCModeSense(this.m_aiTest, this.m_piSCSI);
            iRet = modesense6.IssueCommand(byPageCode, byPageCntrl, 4);
            if (iRet == Constants.eGlobal_No_Error)
            {
                int len = this.usBigEndian(modesense6.m_byBuff, 2);
                iRet = modesense6.IssueCommand(byPageCode, byPageCntrl, len + 4);
                if (iRet == Constants.eGlobal_No_Error)
                {
                    UInt32 uiRam1BaseAddress = (UInt32)this.ulBigEndian(modesense6.m_byBuff, byBytePosRamAddrIdx);   // dump data block starting memory address in RAM
                    UInt32 uiPllPhaseDelta = (UInt32)this.ulBigEndian(modesense6.m_byBuff, byBytePosPllPhaseDeltaIdx);
                    UInt32 uiBlkWrSize = (UInt32)this.ulBigEndian(modesense6.m_byBuff, byBytePosBlkWrSizeIdx);

                    // The 36-byte block is little-endian, unlike the page it is built from. Bytes
                    // 0–3 and 28–31 carry the value from offset 236, bytes 16–19 and 20–23 the
                    // sample count, and bytes 32–35 the value from offset 28; bytes 4–7 and 12–15
                    // stay zero. A sample count of 16520 is written as 0x88, 0x40, 0, 0.
                    byte[] paraBuf = new byte[36];

                    paraBuf[0] = (byte)(uiPllPhaseDelta & 0xFF);
                    paraBuf[1] = (byte)((uiPllPhaseDelta >> 8) & 0xFF);
                    paraBuf[2] = (byte)((uiPllPhaseDelta >> 16) & 0xFF);
                    paraBuf[3] = (byte)((uiPllPhaseDelta >> 24) & 0xFF);       //PLL phase Delta

                    paraBuf[8] = 0xFF;
                    paraBuf[9] = 0xFF;
                    paraBuf[10] = 0xFF;
                    paraBuf[11] = 0xFF;

                    paraBuf[16] = (byte)(m_uiNumOfSmp & 0xFF);
                    paraBuf[17] = (byte)((m_uiNumOfSmp >> 8) & 0xFF);
                    paraBuf[18] = (byte)((m_uiNumOfSmp >> 16) & 0xFF);
                    paraBuf[19] = (byte)((m_uiNumOfSmp >> 24) & 0xFF);
                    paraBuf[20] = (byte)(m_uiNumOfSmp & 0xFF);
                    paraBuf[21] = (byte)((m_uiNumOfSmp >> 8) & 0xFF);
                    paraBuf[22] = (byte)((m_uiNumOfSmp >> 16) & 0xFF);
                    paraBuf[23] = (byte)((m_uiNumOfSmp >> 24) & 0xFF);

                    paraBuf[24] = 0x01;
                    paraBuf[25] = 0x00;

                    paraBuf[26] = 0x02;
                    paraBuf[27] = 0x01;

                    paraBuf[28] = (byte)(uiPllPhaseDelta & 0xFF);
                    paraBuf[29] = (byte)((uiPllPhaseDelta >> 8) & 0xFF);
                    paraBuf[30] = (byte)((uiPllPhaseDelta >> 16) & 0xFF);
                    paraBuf[31] = (byte)((uiPllPhaseDelta >> 24) & 0xFF);

                    paraBuf[32] = (byte)(uiRam1BaseAddress & 0xFF);
                    paraBuf[33] = (byte)((uiRam1BaseAddress >> 8) & 0xFF);
                    paraBuf[34] = (byte)((uiRam1BaseAddress >> 16) & 0xFF);
                    paraBuf[35] = (byte)((uiRam1BaseAddress >> 24) & 0xFF);

                    NorteVex.SCSICommands.SPCWriteMemory wm = new NorteVex.SCSICommands.SPCWriteMemory(this.m_aiTest, this.m_piSCSI);
                    // The value read at offset 4 is the first argument of the write, together with
                    // select 0x07 and the block's 36-byte length.
                    iRet = wm.IssueCommand(uiBlkWrSize, 0x07, paraBuf.Length, ref paraBuf);
                }
            }
            return iRet;
        }

        /// <summary>
        /// Issues three seek-and-dump commands to the given head and cylinder, each only if the
        /// previous one succeeded, and returns the last status.
        /// </summary>
        private int SeekAndDump(byte bHd, uint uiCyl)
        {
            int iRet = 0;
            byte bEnterSeekMode = 0;
            byte bTrkDensCode = 0;
            byte bDumpData = 0;
            byte bByPassCopy = 0;
            byte bServoCode = 1;
            byte bRept = 0;
            byte bTrk_0Px_Nx = 0;
            byte bDumpDataOrServ = 0;
            byte bPllTestMode = 1;
            byte bTracingOverride = 1;

            byte CDB2 = 0;
            byte CDB6 = 0;
            byte CDB7 = 0;
            byte CDB8 = 0;

            bEnterSeekMode = 0x00;
            bTrkDensCode = 0x01;
            bByPassCopy = 0;
            bDumpData = 0;
            // With seek mode 0, density 1 and the other bits 0, CDB2 is 0x40.
            CDB2 = (byte)(((byte)(bEnterSeekMode << 7) & 0x80) | ((byte)(bTrkDensCode << 6) & 0x40) | ((byte)(bDumpData << 1) & 0x02) | ((byte)(bByPassCopy) & 0x01));   //CDB2 Enter Seek Mode(0)	Track Density Code(1)	Demp Data(0)	Bypass Copy(0)



            bServoCode = 2;
            bPllTestMode = 2;

            // (2 << 4) | 2 gives CDB6 = 0x22.
            CDB6 = (byte)(((byte)(bServoCode << 4) & 0x70) | ((byte)(bPllTestMode) & 0x0F));   // CDB6 ServoCode(3bit)	PLL test Mode(4bit)



            bRept = 0;
            bTrk_0Px_Nx = 0;
            bDumpDataOrServ = 0;
            bTracingOverride = 0;
            // All flags are zero, so the first command carries CDB7 0x00.
            CDB7 = (byte)(((byte)(bRept << 5) & 0x20) | ((byte)(bTrk_0Px_Nx << 4) & 0x10) | ((byte)(bDumpDataOrServ << 2) & 0x04) | ((byte)(0 << 1) & 0x02) | ((byte)(bTracingOverride) & 0x01));//CDB7 Rept(0)	Trk_0Px_Nx(0)	DumpDataortServo(0)	LogClrNotTracing ClrCmdNotTracing(0)	TracingOverride(0)


            NorteVex.SCSICommands.SeekAndDumpExtended sad = new NorteVex.SCSICommands.SeekAndDumpExtended(this.m_aiTest, this.m_piSCSI, this.m_Hddinfo);

            iRet = sad.IssueCommand(bHd, uiCyl, CDB6, CDB2, CDB7);
            if (iRet == Constants.eGlobal_No_Error)
            {
                bRept = 0;
                bTrk_0Px_Nx = 0;
                bDumpDataOrServ = 0;
                bTracingOverride = 1;
                // The tracing override bit makes CDB7 0x01. This call passes 0x11 in the slot
                // where the first call passed CDB6, and 0x00 where it passed CDB2.
                CDB7 = (byte)(((byte)(bRept << 5) & 0x20) | ((byte)(bTrk_0Px_Nx << 4) & 0x10) | ((byte)(bDumpDataOrServ << 2) & 0x04) | ((byte)(0 << 1) & 0x02) | ((byte)(bTracingOverride) & 0x01));
                CDB8 = 0x11;//Positioner verify CDB8 
                iRet = sad.IssueCommand(bHd, uiCyl, CDB8, 0x00, CDB7);
                // A 100 ms pause follows the second command before the third one is sent.
                Thread.Sleep(100);
                if (iRet == Constants.eGlobal_No_Error)
                {
                    bRept = 1;
                    bTrk_0Px_Nx = 0;
                    bDumpDataOrServ = 0;
                    bTracingOverride = 0;
                    // Only the repeat bit is set, giving CDB7 0x20.
                    CDB7 = (byte)(((byte)(bRept << 5) & 0x20) | ((byte)(bTrk_0Px_Nx << 4) & 0x10) | ((byte)(bDumpDataOrServ << 2) & 0x04) | ((byte)(0 << 1) & 0x02) | ((byte)(bTracingOverride) & 0x01));
                    CDB8 = 0x11;//Positioner verify CDB8 
                    iRet = sad.IssueCommand(bHd, uiCyl, CDB8, 0x00, CDB7);
                }
            }
            return iRet;
        }

        /// <summary>
        /// Sends one seek-and-dump command with head 0, cylinder 0 and bytes 0x22, 0x80 and 0x00.
        /// Its status is returned, but GetPESData does not act on it.
        /// </summary>
        private int RstSeekAndDump()
        {

            int iRet = 0;
            byte CDB2 = 0;
            byte CDB4 = 0;
            byte CDB8 = 0;

            CDB2 = 0x80;
            CDB8 = 0x22;//Tracing Off CDB8 
            CDB4 = 0x00;

            NorteVex.SCSICommands.SeekAndDumpExtended _Extended = new NorteVex.SCSICommands.SeekAndDumpExtended(this.m_aiTest, this.m_piSCSI, this.m_Hddinfo);
            iRet = _Extended.IssueCommand(0, 0, CDB8, CDB2, CDB4);
            if (iRet == Constants.eGlobal_No_Error)
            {
                CDB2 = 0x40;
                CDB8 = 0x22;//Tracing Off CDB8 
                CDB4 = 0x00;
            }



            return iRet;


        }

        /// <summary>
        /// Finds the dump in drive RAM from offset 12 of page 0x3D and waits until the region's
        /// last byte reads 1. It then reads 0x40000 bytes in chunks and decodes 4-byte
        /// little-endian records into SecNoData and PesData.
        /// </summary>
        private int GetSeekAndDumpData(ref ushort[] SecNoData, ref int[] PesData)
        {

            int iRet = Constants.eGlobal_No_Error;

            byte byPageCode = 0x3D;
            byte byPageCntrl = 0x00;
            byte byBytePosRamAddrIdx = 12;

            NorteVex.SCSICommands.SPCModeSense modesense6 = new NorteVex.SCSICommands.SPCModeSense(this.m_aiTest, this.m_piSCSI);
            iRet = modesense6.IssueCommand(byPageCode, byPageCntrl, 4);
            if (iRet == Constants.eGlobal_No_Error)
            {
                int len = this.usBigEndian(modesense6.m_byBuff, 2);
                iRet = modesense6.IssueCommand(byPageCode, byPageCntrl, len + 4);
                if (iRet == Constants.eGlobal_No_Error)
                {
                    NorteVex.SCSICommands.SPCReadMemory rm;
                    UInt32 uiRam1BaseAddress = (UInt32)this.ulBigEndian(modesense6.m_byBuff, byBytePosRamAddrIdx);    // dump data block starting memory address in RAM

                    Byte SetSelect = 7;
                    int readSize = 0x40000;
                    int totalReadSize = readSize;
                    int readMax = 0xFFFC;
                    UInt32 currentOffset = uiRam1BaseAddress;

                    // Chunks are capped at 0xFFFC bytes, a multiple of 4, so 0x40000 is read as
                    // four chunks of 65532 bytes and a last one of 16.
                    if (readSize > readMax)
                    {
                        readSize = readMax;
                    }

                    rm = new NorteVex.SCSICommands.SPCReadMemory(this.m_aiTest, this.m_piSCSI);

                    //Read 1 byte as dummy to make sure all bytes are updated
                    UInt32 dummyAddrs = uiRam1BaseAddress + ((uint)totalReadSize - 1);
                    // Polls the byte at base + 0x3FFFF with no pause between reads. The loop ends
                    // when the byte reads 1, when a read fails, or when the buffer is not one byte
                    // long.
                    do
                    {
                        iRet = rm.IssueCommand(dummyAddrs, 1, 1);
                    } while ((iRet == Constants.eGlobal_No_Error) && (rm.m_byBuff.Length == 1) && (rm.m_byBuff[0] != 1));

                    ushort ushLastSecNo = 0;
                    ushort ushSecNoData = 0;
                    int Data = 0;
                    int Sec_Wedge = 0;
                    uint ures = 0;
                    int iSmpIdx = 0;
                    // New arrays replace the caller's, and any sample that is never reached stays
                    // 0.
                    SecNoData = new ushort[m_uiNumOfSmp];
                    PesData = new int[m_uiNumOfSmp];
                    while (true)
                    {
                        iRet = rm.IssueCommand(currentOffset, SetSelect, readSize);
                        if (iRet == Constants.eGlobal_No_Error)
                        {
                            for (int i = 0; i < (readSize / 4); i++)
                            {
                                // ures is 4·i, the byte offset of record i in the chunk. Decoding
                                // stops at the end of the buffer or once m_uiNumOfSmp samples are
                                // stored; later chunks are still read but add nothing.
                                ures = (uint)(i + i * 3);
                                if ((ures > rm.m_byBuff.Length - 5) || ((UInt32)iSmpIdx > (m_uiNumOfSmp - 1)))
                                    break;

                                SecNoData[iSmpIdx] = usLittleEndian(rm.m_byBuff, (int)ures);
                                // A sector number at or above m_uiNumOfSec is replaced by the
                                // previous sample's number plus one, wrapping to 0. With 280
                                // sectors, an out-of-range number after 279 becomes 0, and after
                                // 41 it becomes 42.
                                if (SecNoData[iSmpIdx] >= m_uiNumOfSec)
                                {
                                    if (ushLastSecNo == m_uiNumOfSec - 1)
                                        SecNoData[iSmpIdx] = 0x0000;
                                    else
                                        SecNoData[iSmpIdx] = (ushort)(ushLastSecNo + 1);
                                }
                                ushLastSecNo = SecNoData[iSmpIdx];
                                ushSecNoData = usLittleEndian(rm.m_byBuff, (int)ures + 2);
                                Data = ushSecNoData;
                                // 1 << 0xF isolates bit 15, the sign bit of the 16-bit value.
                                Data &= (1 << 0x0000000F);
                                if (Data != 0)
                                {
                                    // This equals value − 65536, so 0xFFF6 becomes −10.
                                    Sec_Wedge = -(((1 << 0x00000010) - 1) - ushSecNoData + 1);
                                }
                                else
                                {
                                    Sec_Wedge = ushSecNoData;
                                }
                                // Values beyond ±10000 keep only their low 9 bits: 20000 becomes
                                // 32 and −32768 becomes 0.
                                if (Sec_Wedge < -10000 || Sec_Wedge > 10000)
                                {
                                    Sec_Wedge &= ((1 << 9) - 1);
                                }
                                PesData[iSmpIdx] = Sec_Wedge;
                                iSmpIdx++;
                            }
                            currentOffset = (UInt32)(currentOffset + readSize);

                            totalReadSize = totalReadSize - readSize;
                            if (totalReadSize <= 0)
                            {
                                break;
                            }
                            // The last, shorter chunk uses select 1 unless its length is a
                            // multiple of 4; a 16-byte chunk stays at select 7.
                            if (totalReadSize < readSize)
                            {
                                readSize = totalReadSize;

                                if (readSize % 4 == 0)
                                    SetSelect = 7;
                                else
                                    SetSelect = 1;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            return iRet;
        }
    }
}
