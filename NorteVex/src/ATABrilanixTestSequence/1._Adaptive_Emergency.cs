/*
 * Reads a drive's zone table through SPC commands and turns it into per-head, per-zone cylinder
 * ranges and sectors per track in the shared ZoneInfo. GetZoneInfoStruct takes head and zone
 * counts from the base class and switches SPC mode on. It then reads an information block, follows
 * a pointer found in that data for three sectors and passes the words to DecodeZONEData, which
 * sizes its arrays from those counts. Once the mode switch has succeeded, the mode is switched
 * back off whether or not the later steps succeed.
 */
using System;

using NorteVex.Common;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
    public sealed class DecodeZoneForAdaptiveEmergency : DecodeZoneFor
    {
        public sealed override int DecodeZONEData(ref uint[] uiBuf)
        {

            byte[] bytSectData = new byte[uiBuf.Length * 2];
            int k;
            // Each 16-bit word is split high byte first, the opposite order from the other
            // decoders here: word 0x1234 becomes bytes 0x12, 0x34. The BitConverter reads below
            // take their fields from this layout.
            for (k = 0; k < uiBuf.Length; k++)
            {
                bytSectData[k * 2 + 1] = (byte)(uiBuf[k] & 0xFF);
                bytSectData[k * 2] = (byte)(uiBuf[k] >> 8);
            }
            UInt32 uiZoneInfoStartPhyCylIndex = 8;		// For DST Have to Calcuate Index
            UInt32 uiZoneInfoNumSectorIndex = 10;		// For DST Have to Calcuate Index
            // Bytes 8-9 and 10-11 give the byte offsets, within this same buffer, of the cylinder
            // table and of the sectors-per-track table.
            UInt32 uiStartPhyCyl = BitConverter.ToUInt16(bytSectData, (int)uiZoneInfoStartPhyCylIndex);
            UInt32 uiNumPhySectors = BitConverter.ToUInt16(bytSectData, (int)uiZoneInfoNumSectorIndex);
            // Returns -1 before allocating if the 4-byte cylinder entries of all heads, plus one
            // more head's worth, would run past the end of the buffer; m_ziData then keeps its
            // earlier arrays.
            if (uiStartPhyCyl + m_ziData.uiNumPhyHd * (m_ziData.uiNumZone * 4) + m_ziData.uiNumZone * 4 > bytSectData.Length)
            {
                return -1;
            }
            // Per-zone arrays hold one slot per head and zone, filled head by head, so with 6
            // zones head 1 zone 2 lands in slot 8.
            m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.btPhyHd = new byte[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.uiNumCylOfHead = new uint[m_ziData.uiNumZone];

            int uiZoneInfoRecIndex = 0;
            int uiZoneInfoSectorIndex = 0;
            int iCounter = 0;
            /* REC_0 => [HD_050 , HD_051]  
             * REC_1 => [HD_052 , HD_053]
             * REC_2 => [HD_054 , HD_055]
             * REC_3 => [HD_056 , HD_057]
             * REC_4 => [HD_058 , HD_059]
             * REC_5 => [HD_060 , HD_061] */

            /* HD_050 = ZONE_INFO_START_POINT_CYLINDER
             * [HD_050][HD_051][HD_052][HD_053]
             * [HD_054][HD_055][HD_056][HD_057]
             * [HD_058][HD_059][HD_060][HD_061] */
            for (int j = 0; j < m_ziData.uiNumPhyHd; ++j)
            {
                // j is "Head Index"
                // m_uiNumZoneOfTableCount is = "Number of Zone" includid Sector Boundary
                // Zone Information in Default Table is 4 byte = This is Start Physical Cylinder
                uiZoneInfoRecIndex = (int)(uiStartPhyCyl) + (j * (int)(m_ziData.uiNumZone * 4));

                // Zone Information in Default Table is 2 byte = This is Physical Sectors Per Track
                uiZoneInfoSectorIndex = (int)(uiNumPhySectors) + (j * (int)(m_ziData.uiNumZone * 2));

                for (int i = 0; i < m_ziData.uiNumZone; ++i)
                {
                    UInt32 stmpStartPhyCyl = BitConverter.ToUInt32(bytSectData, (uiZoneInfoRecIndex + (i * 4)));
                    UInt32 stmpPhySectors = BitConverter.ToUInt16(bytSectData, (uiZoneInfoSectorIndex + i * 2));
                    // Each cylinder entry is a zone's last cylinder. The zone begins one after the
                    // previous zone's end, or at 0 for a head's first zone. Entries 99 then 249
                    // give zones 0-99 (100 cylinders) and 100-249 (150).
                    UInt32 uBeginPhyCyl;
                    if (i == 0)
                    {
                        uBeginPhyCyl = 0;
                    }
                    else
                    {
                        uBeginPhyCyl = m_ziData.uiEndPhyCyl[iCounter - 1] + 1;
                    }

                    m_ziData.uiBegPhyCyl[iCounter] = uBeginPhyCyl;
                    m_ziData.uiNumPhyCyl[iCounter] = (stmpStartPhyCyl - uBeginPhyCyl) + 1;
                    m_ziData.uiEndPhyCyl[iCounter] = stmpStartPhyCyl;
                    m_ziData.uiNumPhySct[iCounter] = stmpPhySectors;
                    m_ziData.btPhyHd[iCounter] = (byte)j;
                    iCounter++;
                }

                m_ziData.uiNumCylOfHead[j] = m_ziData.uiEndPhyCyl[iCounter - 1];
            }

            return 0;
        }

        // This GetZoneInfoStruct Based on ATLAS DST Zone Decoding Method
        public sealed override int GetZoneInfoStruct(ref ZoneInfo ziData)
        {
            m_ziData = ziData;
            // Must run before the decode so that uiNumPhyHd and uiNumZone are already set in
            // m_ziData.
            iDecodeResult = GetNumOfZoneAndHead();
            if (iDecodeResult == 0)
            {
                SPC_ModeChange SPC_Mode = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                iDecodeResult = SPC_Mode.IssueCommand(1);
                if (iDecodeResult == 0)
                {
                    SPC_PreparePointerList DTFPPL = new SPC_PreparePointerList(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
                    iDecodeResult = DTFPPL.IssueCommand();
                    if (iDecodeResult == 0)
                    {
                        ushort[] uiInfoBolck = DTFPPL.GetInformationBlock();
                        ushort Index = uiInfoBolck[0];
                        ushort XferSz = uiInfoBolck[1];
                        // The first two words give the address and transfer size for the first
                        // read; a size of 0 is raised to 1.
                        if (XferSz == 0) { XferSz = 1; }

                        SPC_ReadFromMemory DTFRFM = new SPC_ReadFromMemory(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        byte bSectCount = 2;
                        iDecodeResult = DTFRFM.IssueCommand(bSectCount, Index, XferSz);

                        if (iDecodeResult == 0)
                        {
                            // Builds a 32-bit pointer from bytes 376-379 with each 16-bit half
                            // byte-swapped: bytes 0x12, 0x34, 0x56, 0x78 there give 0x56781234.
                            UInt32 uiBufPointer = 0;
                            uiBufPointer += DTFRFM.bytBuffer[377];
                            uiBufPointer += (UInt32)(DTFRFM.bytBuffer[376]) << 8;
                            uiBufPointer += (UInt32)(DTFRFM.bytBuffer[379]) << 16;
                            uiBufPointer += (UInt32)(DTFRFM.bytBuffer[378]) << 24;

                            bSectCount = 0;
                            iDecodeResult = DTFRFM.IssueCommand(bSectCount, uiBufPointer, 3); // 3 Sect Buffer

                            if (iDecodeResult == 0)
                            {
                                UInt32[] uiZoneInfoBytes = DTFRFM.uiBuffer;	// Buffer Size for ZoneData Command
                                iDecodeResult = DecodeZONEData(ref uiZoneInfoBytes);
                            }
                            // Status is taken from the read command whether or not the second read
                            // succeeded.
                            m_bStatus = DTFRFM.m_bStatus;
                        }
                    }
                    SPC_Mode.IssueCommand(0);
                }
            }
            // Written back on every path, so the caller also sees partial results after a failure.
            ziData = m_ziData;
            return iDecodeResult;
        }
    }
}
