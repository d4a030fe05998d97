/*
 * Decodes a desktop zone table into per-head-and-zone cylinder ranges and sector counts, using
 * fixed byte offsets. It returns -1 when a head's option byte is above 2 or the buffer is too
 * short for the offsets used, otherwise 0. The head count must already be set in
 * m_ziData.uiNumPhyHd, and the zone count defaults to 31 when unset.
 */
using System;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	public sealed class DecodeZoneForNomalDeskTop:DecodeZoneFor
	{
		public sealed override int DecodeZONEData(ref uint[] uiBuf)
		{
			byte[] bBuf = new byte[uiBuf.Length*2];
			int i;
			//build buffer in bits
			for(i = 0; i < uiBuf.Length; i++)
			{
				// Words are unpacked low byte first, so 32-bit fields read by BitConverter run
				// across consecutive words.
				bBuf[i*2] = (byte)(uiBuf[i]&0x0FF);
				bBuf[i*2+1] = (byte)(uiBuf[i]>>8);
			}

			uint uiBeginIndex = 8;        //hard code
			uint uiHeadIndex = 1324;
			uint uiZoneIndex = 1334;
			uint uiSectorIndex = 1365;
			uint uiSectorOffsetIndex = 1396;
			uint uiReMapIndex = 1262;

			uint uiOffsetSize = 40;

			uint uiSct = 4;
			uint uiPhyCylHigh = 8;
			uint uiPhyCyLow = 16;
			if(m_ziData.uiNumZone == 0)
				m_ziData.uiNumZone = 31;

			// Each head's option byte, from offset 1324, picks one of three columns of
			// btZoneOffset below, hence the limit of 2.
			byte[] btOPTION = new byte[m_ziData.uiNumPhyHd];
			for(i = 0; i < btOPTION.Length; i++)
			{
				btOPTION[i] = bBuf[uiHeadIndex+i];
				if(btOPTION[i] > 2)
				{
					return -1;
				}
			}
			
			// For each zone, three bytes come from offsets 1334, 1365 and 1396 (31 apart); they
			// give record numbers for the sector-count lookup.
			byte [,] btZoneOffset = new byte[m_ziData.uiNumZone,3];
			for( i = 0; i < btZoneOffset.GetLength(0); i++)
			{
				btZoneOffset[i,0] = bBuf[uiZoneIndex+i];
				btZoneOffset[i,1] = bBuf[uiSectorIndex+i];
				btZoneOffset[i,2] = bBuf[uiSectorOffsetIndex+i];		  
			}

			// With 31 zones this needs at least 8 + 40*31 + 8 = 1256 bytes.
			if((uiBeginIndex+uiOffsetSize*m_ziData.uiNumZone+uiSct+4)>bBuf.Length)
			{
				return -1;
			}

			m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
			m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
            m_ziData.btPhyHd = new byte[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.uiNumCylOfHead = new uint[m_ziData.uiNumZone] ;
         
            uint uiBeginIndex2 = 0 ;
            uint uiSectorOffset = 0;
            uint uiPyhHd = 0;

            for (uint iHdNo = 0; iHdNo < m_ziData.uiNumPhyHd ;iHdNo++)
            {
                for (uint iZoneNo = 0; iZoneNo < m_ziData.uiNumZone; iZoneNo++)
                {
                    // Zone records are 40 bytes long from offset 8: zone 2 starts at 88, with its
                    // begin cylinder at 92 and its end at 96.
                    uiBeginIndex2 = (uint)(uiBeginIndex + (uiOffsetSize*iZoneNo));

                    uiPyhHd = (m_ziData.uiNumZone *	iHdNo) + iZoneNo ;
                    m_ziData.btPhyHd[uiPyhHd] = (byte)(iHdNo);

                    m_ziData.uiBegPhyCyl[uiPyhHd] = BitConverter.ToUInt32(bBuf,(int)(uiBeginIndex2+uiSct));
                    m_ziData.uiEndPhyCyl[uiPyhHd] = BitConverter.ToUInt32(bBuf,(int)(uiBeginIndex2+uiPhyCylHigh));
                    m_ziData.uiNumPhyCyl[uiPyhHd] = m_ziData.uiEndPhyCyl[uiPyhHd] - m_ziData.uiBegPhyCyl[uiPyhHd]+1;
    
                    // The last zone's end comes instead from the 32-bit value at offset 1262.
                    if(iZoneNo == (m_ziData.uiNumZone - 1))
                    {
                        m_ziData.uiEndPhyCyl[uiPyhHd] = BitConverter.ToUInt32(bBuf,(int)uiReMapIndex);
                        m_ziData.uiNumPhyCyl[uiPyhHd] = m_ziData.uiEndPhyCyl[uiPyhHd] - m_ziData.uiBegPhyCyl[uiPyhHd]+1;
                    }

                    // The sector count is read 16 bytes into a possibly different record: if the
                    // head's option is 1 and zone 2's column-1 byte is 5, it comes from 8 + 40*5 +
                    // 16 = 224.
                    uiSectorOffset = btZoneOffset [iZoneNo,btOPTION[iHdNo]];
                    uiBeginIndex2 = uiBeginIndex + uiOffsetSize*uiSectorOffset;

                    if(uiBeginIndex2+uiPhyCyLow+1>bBuf.Length)
                    {
                        return -1;
                    }

                    m_ziData.uiNumPhySct[uiPyhHd] = BitConverter.ToUInt16(bBuf,(int)(uiBeginIndex2+uiPhyCyLow));

                }
                // The per-head total is the end cylinder of that head's last zone.
                m_ziData.uiNumCylOfHead[iHdNo] = m_ziData.uiEndPhyCyl[(iHdNo+1)*m_ziData.uiNumZone-1];
            }
            return 0;
        }

        public DecodeZoneForNomalDeskTop () : base()
        {
        }
    }
}
