using System;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Keeps a log of test events in a reserved area of the drive. Sector 0 is a header with the
    /// signature at both ends, a pointer at 16-17, a lap counter at 32-35 and the entry length at
    /// 48-49. Entries of LOG_LENGTH bytes follow from offset 512.
    /// </summary>
    public sealed class RecordVelviBexEventLog : ATABrilanixTests
    {
        /// <summary>
        /// Constant of Velvibex Log information
        /// </summary>
        const int LOG_DETAILSTART = 0x0a;
        const int LOG_LENGTH = 0x40;
        const int Signature_LOCATION = 0;      //Signature 
        const int Pointer_LOCATION = 16;      //Pointer location
        const int Wrap_LOCATION = 32;      //Wrap
        const int EventLength_LOCATION = 48;
        const int AssignedLBALength = 8;
        private ulong m_ulAccessLBA;
        private UInt16 m_usAccessLength;
        private UInt64 m_ulAMPMAddrress;
        private UInt16 m_usPointer;
        private UInt32 m_uiLap;                    //Lap counter
        private bool m_blNoPTRIncrese;
        private byte[] m_bBuffer = new byte[0];
        /// <summary>
        /// This is a template for one entry. Only bytes from LOG_DETAILSTART on are copied; bytes
        /// 0-9 are filled in by ModefyBuffer.
        /// </summary>
        private byte[] m_bLogDetail = new byte[LOG_LENGTH];
        private DFT_WriteReservedArea WrRsrv;
        public byte[] pSummarySector;
        public byte[] pLatest8Sector;
        /// <summary>
        /// Constructor of RecordVelviBexEventLog Class
        /// </summary>
        /// <param name="diTest"></param>
        /// <param name="ptAtaIO"></param>
        /// <param name="Hddinfo"></param>
        /// <param name="alCommandList"></param>
        public RecordVelviBexEventLog(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
            WrRsrv = new DFT_WriteReservedArea(m_diTest, m_Hddinfo);
        }
        /// <summary>
        /// Constructor of RecordVelviBexEventLog Class
        /// </summary>
        /// <param name="diTest"></param>
        /// <param name="ptAtaIO"></param>
        /// <param name="Hddinfo"></param>
        public RecordVelviBexEventLog(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            WrRsrv = new DFT_WriteReservedArea(m_diTest, m_Hddinfo);
        }

        /// <summary>
        /// Writes a test-start event: 0x1001 for a standard sequence, otherwise 0x1002 for basic or
        /// 0x1003. It also prepares the summary and latest-sector copies.
        /// </summary>
        public void RecordEvent_Sequence(string Signature, bool STD_SEQ, bool BASIC, Int32 SecurityLevel, UInt16 TestOption)
        {
            m_blNoPTRIncrese = false;
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;

            iStatus = ReadRsrdAreaLog(Signature);

            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return;

            iStatus = CheckSignature(Signature);
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return;

            // CheckHeader returns nothing, so the status test below only re-checks the
            // CheckSignature result.
            CheckHeader();
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return;

            UInt16 usEventCode = 0x1001;
            // This byte is written into the detail template, which is not cleared here. Bytes left
            // by an earlier CreateLogDetail call on this instance are carried into the entry.
            m_bLogDetail[0x0a] = (byte)(SecurityLevel & 0xFF);

            if (!STD_SEQ)
            {
                if (BASIC)
                    usEventCode = 0x1002;
                else
                    usEventCode = 0x1003;

                m_bLogDetail[0xc] = (byte)(TestOption & 0xFF);
                m_bLogDetail[0xd] = (byte)((TestOption >> 8) & 0xFF);
            }

            ModefyBuffer(usEventCode);
            CeateBLBData();
            iStatus = WriteLog();

        }
        public void RecordEvent_TestEnd(string Signature, bool blAbort, UInt16 usL1ErrCode, UInt16 usOptErrCod)
        {
            m_blNoPTRIncrese = false;
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;

            // Test-end events always use the "DIAG" signature; the Signature argument is not used.
            iStatus = ReadRsrdAreaLog("DIAG");

            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return;

            iStatus = CheckSignature("DIAG");
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return;

            CheckHeader();
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return;

            UInt16 usEventCode = 0x1004;


            CreateLogDetail(blAbort, usL1ErrCode, usOptErrCod);

            ModefyBuffer(usEventCode);
            iStatus = WriteLog();
        }

        /// <summary>
        /// Record the test event when a sigle LBA address is assigned. ex:Read Long,Erase
        /// </summary>
        /// <param name="HiEvt"></param>
        /// <returns></returns>
        public int RecordEvent_SingleLBAAddessWithWrite(VelviBexEventStruct HiEvt)
        {
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;

            // When the overwrite flag is set, the pointer is not advanced, so the entry at the
            // current pointer is replaced.
            m_blNoPTRIncrese = HiEvt.OverWriteFlag;
            iStatus = ReadRsrdAreaLog(HiEvt.stSignature);

            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            iStatus = CheckSignature(HiEvt.stSignature);
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;
            
            CheckHeader();
            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                CreateLogDetail(HiEvt.bCmdCode, HiEvt.bVndCmd, HiEvt.ulStartLBA, (ushort)HiEvt.usBlockSize, (ushort)HiEvt.usLoopCnt);
                ModefyBuffer(HiEvt.usEventCode);
                iStatus = WriteLog();
            }

            return iStatus;
        }

        /// <summary>
        /// Record the test event when range of LBA address is assigned. ex:write+read sequential +enginner mode long
        /// </summary>
        /// <param name="HiEvt"></param>
        /// <returns></returns>
        public int RecordEvent_WriteSectorTest(VelviBexEventStruct HiEvt)
        {
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;

            m_blNoPTRIncrese = HiEvt.OverWriteFlag;

            iStatus = ReadRsrdAreaLog(HiEvt.stSignature);

            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            iStatus = CheckSignature(HiEvt.stSignature);
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            CheckHeader();
            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                CreateLogDetail(HiEvt.bCmdCode, HiEvt.bVndCmd, HiEvt.ulStartLBA, HiEvt.ulEndLBA, (ushort)HiEvt.usBlockSize, (ushort)HiEvt.usLoopCnt,
                    HiEvt.uiDataPattern, (ushort)HiEvt.usMaxAllowableErr, (ushort)HiEvt.usErrorCnt, HiEvt.bWrFlags);
                ModefyBuffer(HiEvt.usEventCode);
                iStatus = WriteLog();
            }

            return iStatus;

        }

        /// <summary>
        /// Find out and modify the Reserved area infromation.
        /// </summary>
        /// <param name="HiEvt"></param>
        public int RecordEvent_SetFeatureVenderFeature(VelviBexEventStruct HiEvt)
        {
            m_blNoPTRIncrese = false;
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;


            iStatus = ReadRsrdAreaLog(HiEvt.stSignature);

            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            iStatus = CheckSignature(HiEvt.stSignature);
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            CheckHeader();
            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                CreateLogDetail(HiEvt.bSubCmd, HiEvt.bPhyCmd);
                ModefyBuffer(HiEvt.usEventCode);
                iStatus = WriteLog();
            }

            return iStatus;
        }

        /// <summary>
        /// Find out and modify the Reserved area infromation.
        /// </summary>
        /// <param name="HiEvt"></param>
        /// <returns></returns>
        public int RecordEvent_SMART(VelviBexEventStruct HiEvt)
        {
            m_blNoPTRIncrese = false;
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;


            iStatus = ReadRsrdAreaLog(HiEvt.stSignature);

            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            iStatus = CheckSignature(HiEvt.stSignature);
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
                return iStatus;

            CheckHeader();
            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                CreateLogDetail(HiEvt.bSubCmd, HiEvt.bPhyCmd);
                ModefyBuffer(HiEvt.usEventCode);
                iStatus = WriteLog();
            }

            return iStatus;
        }

        private int ReadRsrdAreaLog(string Signature)
        {

            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;
            UInt32[] ar_cSector_input_buffer = new UInt32[0];
            NorteVex.ATACommands.ATAIdentify CmdIdentify = new NorteVex.ATACommands.ATAIdentify(m_diTest);
            iStatus = CmdIdentify.IssueCommand(m_ptAtaIO);
            CReservedArea CmdReservedArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            NorteVex.ATABrilanixCommands.DFT_InquiryReservedAreaMappingEXT CmdInqMap = new DFT_InquiryReservedAreaMappingEXT(m_diTest);

            //Do inquiry reserved area map 2 times
            for (int i = 0; i < 2; i++)
            {
                iStatus = CmdInqMap.IssueCommand(m_ptAtaIO);
                if (iStatus == (int)eSTATUS.ST_DEFAULT)
                {
                    m_ulAccessLBA = CmdInqMap.GetLBA(Signature);
                    m_usAccessLength = CmdInqMap.GetLength(Signature);
                    // The "AMPM" location is read from the same map. WriteLog later writes a
                    // zeroed sector there.
                    m_ulAMPMAddrress = CmdInqMap.GetLBA("AMPM");
                    break;
                }
                SOFTRESET();
            }

            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                DFT_ReadReservedArea Cmd_ReadRD = new DFT_ReadReservedArea(m_diTest);
                // A read completes with ST_DEFAULT; ST_TRANSFER_DATA_COMPLETE means it ended with the
                // error bit or without data. The block below then clears the area and decodes a
                // fresh buffer.
                iStatus = Cmd_ReadRD.IssueCommand(m_ptAtaIO, m_ulAccessLBA, m_usAccessLength, ref ar_cSector_input_buffer);
                if (iStatus == (int)eSTATUS.ST_TRANSFER_DATA_COMPLETE)
                {
                    byte[] ar_cSector_Output_buffer = new byte[512 * m_usAccessLength];
                    ar_cSector_input_buffer = new UInt32[(512 * m_usAccessLength) / 2];
                    WrRsrv.SetDataBuffer(ar_cSector_Output_buffer, (byte)m_usAccessLength, true);
                    iStatus = WrRsrv.IssueCommand(m_ptAtaIO, m_ulAccessLBA, (byte)m_usAccessLength, ar_cSector_input_buffer);
                }

                // The dword buffer is turned into bytes, giving 512 × m_usAccessLength bytes of
                // header plus entries.
                m_bBuffer = bCastSwapBuffer(ar_cSector_input_buffer);
            }

            return iStatus;
        }
        /// <summary>
        /// A match means the first and last bytes of sector 0 both hold the signature. A zero byte
        /// in either spot marks an area that was never written. In that case the signature is
        /// stamped in place and the entry length is set. Any other mismatch clears the whole area
        /// first.
        /// </summary>
        private int CheckSignature(string stSignature)
        {
            bool bNull = false;
            string Header = "";
            string Footer = "";
            for (int i = 0; i < stSignature.Length; i++)
            {
                Header += Convert.ToChar(m_bBuffer[i]).ToString();
                // This reads the last Signature.Length bytes of sector 0, e.g. bytes 508-511 for
                // "DIAG".
                Footer += Convert.ToChar(m_bBuffer[i + 512 - stSignature.Length]).ToString();
                if (m_bBuffer[i] == 0 || m_bBuffer[i + 512 - stSignature.Length] == 0)
                {
                    bNull = true;
                    break;
                }

            }

            if (stSignature == Header && stSignature == Footer)
            {
                return (int)eSTATUS.ST_DEFAULT;
            }

            if (bNull)
            {
                for (byte i = 0; i < stSignature.Length; i++)
                {
                    m_bBuffer[i] = Convert.ToByte(Convert.ToChar((stSignature.Substring(i, 1))));
                    m_bBuffer[i + 512 - stSignature.Length] = Convert.ToByte(Convert.ToChar((stSignature.Substring(i, 1))));
                }
                m_bBuffer[EventLength_LOCATION] = LOG_LENGTH;

                return (int)eSTATUS.ST_DEFAULT;
            }
            else
            {
                if (ClearRecordArea() == (int)eSTATUS.ST_DEFAULT)
                {
                    // After clearing, only the leading signature is written back; the trailing
                    // copy at the end of sector 0 stays zero.
                    m_bBuffer = new byte[m_bBuffer.Length];
                    for (byte i = 0; i < stSignature.Length; i++)
                    {
                        m_bBuffer[i] = Convert.ToByte(Convert.ToChar((stSignature.Substring(i, 1))));
                    }
                    m_bBuffer[EventLength_LOCATION] = LOG_LENGTH;

                    return (int)eSTATUS.ST_DEFAULT;

                }
                else
                    return (int)eSTATUS.ST_TRANSFER_DATA_COMPLETE;
            }
        }
        private void CheckHeader()
        {
            // The entry length is little-endian at bytes 48-49; zero means unset and is replaced
            // with LOG_LENGTH.
            UInt16 usLength = (UInt16)(m_bBuffer[EventLength_LOCATION] | (UInt16)(m_bBuffer[49] << 8));

            byte ucLap = 0;
            if (usLength == (ushort)0)
            {
                usLength = (UInt16)LOG_LENGTH;
                m_bBuffer[EventLength_LOCATION] = (byte)LOG_LENGTH;
            }

            // This is the number of entry slots after sector 0. For example, 9 sectors with
            // 64-byte entries gives (8 × 512) / 64 = 64.
            UInt16 ucMaxPointer = (UInt16)(((m_usAccessLength - 1) * 512) / usLength);

            m_usPointer = (ushort)m_bBuffer[Pointer_LOCATION];
            m_usPointer += (ushort)(m_bBuffer[17] << 8);

            m_uiLap = m_bBuffer[Wrap_LOCATION];
            m_uiLap |= (UInt32)m_bBuffer[32 + 1] << 8;
            m_uiLap |= (UInt32)m_bBuffer[32 + 2] << 16;
            m_uiLap |= (UInt32)m_bBuffer[32 + 3] << 24;

            if (!m_blNoPTRIncrese)
            {
                // The pointer is 1-based. Moving past the last slot wraps it to 1 and adds one to
                // the lap counter, so old entries get overwritten.
                if ((m_usPointer + 1) > ucMaxPointer)
                {
                    m_usPointer = 0x01;
                    m_bBuffer[Pointer_LOCATION] = (byte)m_usPointer;
                    m_bBuffer[Pointer_LOCATION + 1] = (byte)(m_usPointer >> 8);
                    m_uiLap++;
                    m_bBuffer[32] = (byte)m_uiLap;
                    m_bBuffer[32 + 1] = (byte)(m_uiLap >> 8);
                    m_bBuffer[32 + 2] = (byte)(m_uiLap >> 16);
                    m_bBuffer[32 + 3] = (byte)(m_uiLap >> 24);


                }
                else
                {
                    m_usPointer++;
                    m_bBuffer[Pointer_LOCATION] = (byte)m_usPointer;
                    m_bBuffer[Pointer_LOCATION + 1] = (byte)(m_usPointer >> 8);

                }


            }
            else
            {
                // In overwrite mode a zero pointer is raised to 1, so the entry offset in
                // ModefyBuffer never goes negative.
                if (m_usPointer == 0)
                    m_usPointer = 0x01;
                m_bBuffer[Pointer_LOCATION] = (byte)m_usPointer;
                m_bBuffer[Pointer_LOCATION + 1] = (byte)(m_usPointer >> 8);

            }
        }
        private int ClearRecordArea()
        {
            int iStatus = (int)eSTATUS.ST_DEFAULT;
            // The area is cleared in chunks of 255 sectors, the largest count a byte can hold,
            // with the rest written last. For example, a length of 600 gives two chunks of 255 and
            // then 90.
            int iLoopCounter = 0xff;
            int iLoop = m_usAccessLength / iLoopCounter;

            UInt32[] uiWriteBuffer;

            byte[] bWriteBuffer = new byte[iLoopCounter * 512];
            WrRsrv.SetDataBuffer(bWriteBuffer, (byte)iLoopCounter, true);
            uiWriteBuffer = uiMergeBuffer(bWriteBuffer);

            for (int i = 0; i < iLoop; i++)
            {
                iStatus = WrRsrv.IssueCommand(m_ptAtaIO, m_ulAccessLBA + (ulong)(i * iLoopCounter), (byte)iLoopCounter, uiWriteBuffer);
            }

            // The remainder is written only if the last full chunk gave ST_DEFAULT. If the length
            // is under 255 no chunk runs, the status stays ST_DEFAULT, and only the remainder
            // is written.
            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                if ((m_usAccessLength % iLoopCounter) != 0)
                {
                    bWriteBuffer = new byte[(m_usAccessLength % iLoopCounter) * 512];
                    WrRsrv.SetDataBuffer(bWriteBuffer, (byte)(m_usAccessLength % iLoopCounter), true);

                    iStatus = WrRsrv.IssueCommand(m_ptAtaIO, m_ulAccessLBA + (ulong)(iLoop * iLoopCounter), (byte)(m_usAccessLength % iLoopCounter), uiWriteBuffer);
                }
            }

            return iStatus;
        }

        private void CreateLogDetail(byte bSubCode, byte bPhyCode)
        {
            m_bLogDetail = new byte[m_bLogDetail.Length];
            m_bLogDetail[LOG_DETAILSTART] = (byte)(bSubCode & 0xff); //CMD Code 
            m_bLogDetail[0x0b] = (byte)(bPhyCode & 0xff);     //VND offset 

        }

        private void CreateLogDetail(byte bCmdCode, byte bVndCmd, UInt64 ulLBA, UInt16 usLength, UInt16 usLoop)
        {
            m_bLogDetail = new byte[m_bLogDetail.Length];

            m_bLogDetail[LOG_DETAILSTART] = (byte)(bCmdCode & 0xff); //CMD Code 
            m_bLogDetail[0x0b] = (byte)(bVndCmd & 0xff);     //VND offset 

            for (int i = 0; i < AssignedLBALength; i++)
            {
                m_bLogDetail[0x0c + i] = (byte)((ulLBA >> (i * 8)) & 0xff);
            }
            m_bLogDetail[0x014] = (byte)(usLength & 0xff);
            m_bLogDetail[0x015] = (byte)((usLength >> 8) & 0xff);

            m_bLogDetail[0x016] = (byte)(usLoop & 0xff);
            m_bLogDetail[0x017] = (byte)((usLoop >> 8) & 0xff);
        }

        private void CreateLogDetail(byte bCmdCode, byte bVndCmdCode, UInt64 ulStartLBA, UInt64 ulEndLBA, UInt16 usLength, UInt16 usLoop, UInt32 uiDataptn, UInt16 usMaxAllowableErr, UInt16 usErrCnt, byte bWrFlag)
        {
            m_bLogDetail = new byte[m_bLogDetail.Length];

            m_bLogDetail[LOG_DETAILSTART] = (byte)(bCmdCode & 0xff); //CMD Code 
            m_bLogDetail[0x0b] = (byte)(bVndCmdCode & 0xff);     //VND offset 

            for (int i = 0; i < AssignedLBALength; i++)
            {
                m_bLogDetail[0x0c + i] = (byte)(ulStartLBA >> (i * 8));
            }
            for (int i = 0; i < AssignedLBALength; i++)
            {
                m_bLogDetail[0x14 + i] = (byte)((ulEndLBA >> (i * 8)) & 0xff);
            }
            m_bLogDetail[0x1c] = (byte)(usLength & 0xff);
            m_bLogDetail[0x1d] = (byte)((usLength >> 8) & 0xff);

            m_bLogDetail[0x1e] = (byte)(usLoop & 0xff);
            m_bLogDetail[0x1f] = (byte)((usLoop >> 8) & 0xff);


            m_bLogDetail[0x020] = (byte)(usMaxAllowableErr & 0xff);
            m_bLogDetail[0x021] = (byte)((usMaxAllowableErr >> 8) & 0xff);

            m_bLogDetail[0x022] = (byte)(usErrCnt & 0xff);
            m_bLogDetail[0x023] = (byte)((usErrCnt >> 8) & 0xff);

            for (int i = 0; i < 4; i++)
            {
                m_bLogDetail[0x24 + i] = (byte)((uiDataptn >> (8 * i)) & 0xff);
            }

            m_bLogDetail[0x028] = (byte)(bWrFlag & 0xff);
        }

        private void CreateLogDetail(bool blAbort, UInt16 usL1ErrCode, UInt16 usOptErrCod)
        {
            m_bLogDetail = new byte[m_bLogDetail.Length];
            UInt16 usFlag = (ushort)0;

            if (blAbort)
                usFlag = 0x01;

            m_bLogDetail[LOG_DETAILSTART] = (byte)(usFlag & 0xff); //Abort 
            m_bLogDetail[0x0b] = (byte)((usFlag >> 8) & 0xff);
            m_bLogDetail[0x0c] = (byte)(usL1ErrCode & 0xff);
            m_bLogDetail[0x0d] = (byte)((usL1ErrCode >> 8) & 0xff);
            m_bLogDetail[0x0e] = (byte)(usOptErrCod & 0xff);
            m_bLogDetail[0x0f] = (byte)((usOptErrCod >> 8) & 0xff);
        }

        private void ModefyBuffer(UInt16 usEventCode)
        {
            int iHeaderLength = 512;
            // Entry n (1-based) starts at 512 + (n - 1) × 64; pointer 3 writes at offset 640.
            int iIndex = ((m_usPointer - 1) * LOG_LENGTH);
            iIndex += iHeaderLength;

            DateTime ds = System.DateTime.Now;

            m_bBuffer[iIndex] = (byte)(usEventCode & 0xff);
            m_bBuffer[iIndex + 1] = (byte)((usEventCode >> 8) & 0xff);
            // The value 6 is followed by six time fields: the year as two bytes, then month, day,
            // hour, minute and second.
            m_bBuffer[iIndex + 2] = (byte)(6);
            m_bBuffer[iIndex + 3] = (byte)(ds.Year & 0xff);
            m_bBuffer[iIndex + 4] = (byte)((ds.Year >> 8) & 0xff);
            m_bBuffer[iIndex + 5] = (byte)(ds.Month & 0xff);
            m_bBuffer[iIndex + 6] = (byte)(ds.Day & 0xff);
            m_bBuffer[iIndex + 7] = (byte)(ds.Hour & 0xff);
            m_bBuffer[iIndex + 8] = (byte)(ds.Minute & 0xff);
            m_bBuffer[iIndex + 9] = (byte)(ds.Second & 0xff);

            // Copying starts at LOG_DETAILSTART, so the event code and timestamp above are not
            // overwritten by the template.
            for (int i = LOG_DETAILSTART; i < m_bLogDetail.Length; i++)
                m_bBuffer[iIndex + i] = (byte)(m_bLogDetail[i] & 0xff);
        }

        private int WriteLog()
        {
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;

            WrRsrv.SetDataBuffer(m_bBuffer, 1, true);
            byte[] bRamBuffer = new byte[512];
            UInt32[] uiWriteBuffer = uiMergeBuffer(m_bBuffer);

            // Only sector 0, the header, is written from the whole buffer here. The sector that
            // holds the new entry is written separately below.
            iStatus = WrRsrv.IssueCommand(m_ptAtaIO, m_ulAccessLBA, (byte)1, uiWriteBuffer);
            if (iStatus == (int)eSTATUS.ST_DEFAULT)
            {
                // Each 512-byte sector holds 8 entries of 64 bytes. Pointer 9 lands in sector (8 /
                // 8) + 1 = 2.
                int iFirstRsrArea = (m_usPointer - 1) / 8;
                iFirstRsrArea += 1;
                bRamBuffer = new byte[512];
                int uiOffset = iFirstRsrArea * 512;

                for (int i = 0; i < bRamBuffer.Length; i++)
                    bRamBuffer[i] = m_bBuffer[uiOffset + i];

                WrRsrv.SetDataBuffer(bRamBuffer, 1, true);
                uiWriteBuffer = uiMergeBuffer(bRamBuffer);


                iStatus = WrRsrv.IssueCommand(m_ptAtaIO, m_ulAccessLBA + (ulong)iFirstRsrArea, (byte)1, uiWriteBuffer);
                if (iStatus == (int)eSTATUS.ST_DEFAULT)
                {
                    bRamBuffer = new byte[512];
                    
                    WrRsrv.SetDataBuffer(bRamBuffer, 1, true);
                    uiWriteBuffer = uiMergeBuffer(bRamBuffer);
                    iStatus = WrRsrv.IssueCommand(m_ptAtaIO, m_ulAMPMAddrress, (byte)1, uiWriteBuffer);
                    // The AMPM write counts ST_TRANSFER_DATA_COMPLETE as success, unlike the two
                    // writes before it.
                    if (iStatus == (int)eSTATUS.ST_TRANSFER_DATA_COMPLETE)
                    {
                        iStatus = (int)eSTATUS.ST_DEFAULT;
                    }
                }
            }

            return iStatus;
        }
        private int CheckBufferData(byte[] bBuffer)
        {
            int iStatus = (int)eSTATUS.ST_TRANSFER_DATA_COMPLETE;

            for (int i = 0; i < bBuffer.Length; i++)
            {
                if (bBuffer[i] != 0)
                {
                    return (int)eSTATUS.ST_DEFAULT;
                }
            }

            return iStatus;
        }
        private int SOFTRESET()
        {
            SoftReset CMD = new SoftReset(m_diTest);
            return CMD.IssueCommand(m_ptAtaIO);
        }

        /// <summary>
        /// Fills pSummarySector with the header and pLatest8Sector with the 8 entry sectors ending
        /// at the current one. It starts at sector 1 while the current sector is below 8.
        /// </summary>
        private void CeateBLBData()
        {
            int iFirstRsrArea = (m_usPointer - 1) / 8;
            iFirstRsrArea += 1;

            pSummarySector = new byte[512];

            for (int i = 0; i < pSummarySector.Length; i++)
                pSummarySector[i] = m_bBuffer[i];

            int uiOffset = iFirstRsrArea * 512;

            pLatest8Sector = new byte[512 * 8];

            if (iFirstRsrArea < 8)
            {
                uiOffset = 512;
            }
            else
            {
                // For sector index 10, copying starts at offset (10 - 8) × 512 + 512 = 1536, which
                // is sector 3, and covers sectors 3 through 10.
                uiOffset = ((iFirstRsrArea - 8) * 512) + 512;
            }

            for (int i = 0; i < pLatest8Sector.Length; i++)
            {
                try
                {
                    pLatest8Sector[i] = m_bBuffer[uiOffset + i];
                }
                catch (Exception)
                {
                    // Copying stops at the end of the buffer; bytes past that point stay zero.
                    break;
                }
            }


        }
    }
}
