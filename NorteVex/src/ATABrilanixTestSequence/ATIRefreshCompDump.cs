/*
 * Reads a reserve-area table through CReservedArea, turns its 16-bit words into bytes, and checks
 * the table's header before handing the bytes back. GetATILogTable does the read and conversion,
 * then calls Check_ATIL_Header. Check_ATIL_Header compares the signature and uses event counts
 * stored in the header to work out how many sectors the log spans. The caller gets a status code
 * (0 success, 3 read failure, 5 signature mismatch), the bytes only on success, and the sector
 * count through a ref parameter.
 */
using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
    public class ATIRefreshCompDump : ATABrilanixTests
    {
        private const byte MAX_CMD_RETRY_CNT = 3;

        private int iCommandStatus;
        
        //initial variables
        private string sHeader = "";

        // Initialized things
        public byte[] ATICompBuf;

        public ATIRefreshCompDump(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            SetVU48BitFlag(ref this.m_Hddinfo);
            m_alCommandLIst = alCommandList;
        }

        /// <summary>
        /// bATILBuf is left untouched unless both the read and the header check succeed.
        /// iReadSector is zeroed first and stays 0 on a read failure or a signature mismatch.
        /// </summary>
        public int GetATILogTable(ref byte[] bATILBuf, ref int iReadSector)
        {
            iReadSector = 0;
            ushort usOldEventCount = 0;

            uint[] uiBufTemp = new uint[0];

            CReservedArea CResArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

            iCommandStatus = CResArea.GetReserveAreaData(0x1A, ref uiBufTemp);
            if (iCommandStatus == 0)
            {
                //Convert from uint[] to bytes[]
                byte[] bATILBufByte = new byte[uiBufTemp.Length * 2];
                // Only the low 16 bits of each uint are kept, low byte first: a word 0x1234
                // becomes 0x34 then 0x12, so the byte buffer is twice the word count.
                for (int IntLoop = 0; IntLoop < uiBufTemp.Length; IntLoop++)
                {
                    bATILBufByte[IntLoop * 2] = (byte)(uiBufTemp[IntLoop]);
                    bATILBufByte[(IntLoop * 2) + 1] = (byte)(uiBufTemp[IntLoop] >> 8);
                }

                iCommandStatus = Check_ATIL_Header(bATILBufByte, ref iReadSector, ref usOldEventCount);
                if (iCommandStatus == 0)
                {
                    bATILBuf = bATILBufByte;
                }

            }
            else
            {
                iCommandStatus = 3;
            }
            return iCommandStatus;
        }



        private int Check_ATIL_Header(byte[] bBuf, ref int iRdSector, ref ushort usEventCount)
        {
            usEventCount = 0;

            int iTempFail = 5;

            sHeader = GetASCIIStr(bBuf, 0, 3);

            if (sHeader == "ATIL")
            {
                iTempFail = 0;
                ushort usEventCount1 = 0;
                ushort usEventCount2 = 0;
                ushort usESTRetryCnt = 0;

                byte iOffsetEventCount1 = 0x0010;
                byte iOffsetEventCount2 = 0x0014;
                byte iOffsetESTRetryCnt = 0x0018; // EST Retry Cnt

                ushort iMaxEventCount = 0x0FF8; //4088-entries

                ushort iDefaultSectorSize = 0x0200; //512-bytes
                byte iEventCountMaxPerSector = 0x0040; //64-entries

                usEventCount1 = (ushort)((bBuf[iOffsetEventCount1]) + (bBuf[iOffsetEventCount1 + 1] << 8));  //NCQ
                usEventCount2 = (ushort)((bBuf[iOffsetEventCount2]) + (bBuf[iOffsetEventCount2 + 1] << 8));  //TCQ
                usESTRetryCnt = (ushort)(bBuf[iOffsetESTRetryCnt]);


                // A nonzero byte at offset 0x18 skips the count-based sizing and assumes the
                // largest table: 512 sectors and 4088 events.
                if (usESTRetryCnt != 0) // If fail, the data will be 8x other possible value
                {
                    iRdSector = iDefaultSectorSize;
                    usEventCount = iMaxEventCount;   //4088-entries
                }
                else
                {
                    usEventCount = usEventCount2;
                    if (usEventCount1 > usEventCount2)
                        usEventCount = usEventCount1;

                    // The divisor is 512 / 64 = 8. For example, 100 events gives 100 / 8 + 1 = 13,
                    // and since 100 % 64 = 36 the next step makes it 14. The 4088 maximum reaches
                    // 513, which the cap below turns into 512.
                    iRdSector = (ushort)(usEventCount / (iDefaultSectorSize / iEventCountMaxPerSector) + 1);
                    if (usEventCount % iEventCountMaxPerSector > 0) //condition if iRdSector is already at 8 * 64
                        iRdSector = iRdSector + 1;

                    if (iRdSector > 512)
                        iRdSector = iDefaultSectorSize;
                }
                // Only the count-based path can exceed 4088, so the reported event count is
                // clamped even when the sector count came from a larger value.
                if (usEventCount > iMaxEventCount) // Possibly fail condition
                    usEventCount = iMaxEventCount;

            }
            return iTempFail;
        }

    }
}
