/*
 * Decodes a zone-format table from the drive into a ZoneInfo with one entry per head and zone,
 * ordered head by head. GetZoneInfoStruct issues the zone-format command up to three times, with a
 * soft reset after each failure. It decodes the returned words only on success and hands the
 * filled ZoneInfo back through its ref argument.
 */
using System;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	public sealed class DecodeZoneForAdaptiveDeskTopOther:DecodeZoneFor
	{
		public sealed override int DecodeZONEData(ref uint[] uiBuf)
		{
			byte[] bBuf = new byte[uiBuf.Length*2];
			int i;
			//build buffer in bits
			for(i = 0; i < uiBuf.Length; i++)
			{
				// Each 16-bit word is written high byte first, and the BitConverter reads below
				// assemble their fields from this reordered byte stream.
				bBuf[i*2+1] = (byte)(uiBuf[i]&0x0FF);
				bBuf[i*2] = (byte)(uiBuf[i]>>8);
			}
			// The head count sits at byte 32 and the zone count at byte 38; every per-zone array
			// is sized heads times zones.
			m_ziData.uiNumPhyHd = BitConverter.ToUInt16(bBuf, 32);
			m_ziData.uiNumZone = BitConverter.ToUInt16(bBuf, 38);

			m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
			m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone*m_ziData.uiNumPhyHd];
            m_ziData.btPhyHd = new byte[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
            m_ziData.uiNumCylOfHead = new uint[m_ziData.uiNumZone] ;

            int iPhyHd = 0;
            int iBitIndex = 44;

            // A fixed 44-byte header is followed by a 2-byte entry per head, then a table whose
            // word count sits 2 bytes into it. Ending cylinders start 4 bytes into that table, and
            // sectors-per-zone start 4 bytes past its end.
            iBitIndex = iBitIndex + ((int)m_ziData.uiNumPhyHd * 2);

            int EndPhyCylIndex = iBitIndex + 4;

            // PhyCyl

            iBitIndex += (BitConverter.ToUInt16(bBuf, iBitIndex + 2) * 2 + 4);

            int PhySctPerZoneIndex = iBitIndex + 4;

            // PhySct
            // PhySctPerZone

            for(int iHd = 0 ; iHd < m_ziData.uiNumPhyHd ; iHd++)
            {
                for ( int iZone = 0 ; iZone < m_ziData.uiNumZone ; iZone++)
                {
                    // Each head-zone slot takes 4 bytes for its end cylinder and 2 bytes for its
                    // sector count; with 10 zones, head 1 zone 3 is slot 13, at EndPhyCylIndex +
                    // 52 and PhySctPerZoneIndex + 26.
                    iBitIndex = (int)((iHd * m_ziData.uiNumZone) * 4 + (iZone * 4) + EndPhyCylIndex);

                    if(iZone==0)
                    {
                        m_ziData.uiBegPhyCyl[iPhyHd] = 0;
                    }
                    else
                    {
                        // Zone 0 begins at cylinder 0 and each later zone one past the previous
                        // end, so ends 999 and 1999 give 1000 cylinders each.
                        m_ziData.uiBegPhyCyl[iPhyHd] = m_ziData.uiEndPhyCyl[iPhyHd - 1] + 1;
                    }

                    m_ziData.uiEndPhyCyl[iPhyHd] = BitConverter.ToUInt32(bBuf,iBitIndex);

                    m_ziData.uiNumPhyCyl[iPhyHd] = m_ziData.uiEndPhyCyl[iPhyHd] - m_ziData.uiBegPhyCyl[iPhyHd] + 1;

                    iBitIndex = (int)((iHd * m_ziData.uiNumZone) * 2  + iZone * 2 + PhySctPerZoneIndex);
                    m_ziData.uiNumPhySct[iPhyHd] = BitConverter.ToUInt16(bBuf, iBitIndex);
                    m_ziData.btPhyHd[iPhyHd] = (byte)iHd ;

                    iPhyHd++;
                }
                // The per-head total is the end cylinder of that head's last zone.
                m_ziData.uiNumCylOfHead[iHd] = m_ziData.uiEndPhyCyl[iPhyHd - 1] ;
            }
            // Returns 0 when decoding completes, so GetZoneInfoStruct reports success whenever
            // the command succeeded.
            return 0;
        }

        public override int GetZoneInfoStruct(ref ZoneInfo ziData)
        {
            // m_ziData starts from the caller's value, so fields not decoded here keep what the
            // caller passed in.
            m_ziData = ziData;
            SoftReset  cmdSRST = new SoftReset(m_diTest) ;
            DFT_GetZoneFormatInformation cmdDecodeZone = new DFT_GetZoneFormatInformation(m_diTest, ref m_alCommandLIst);
            for(int i = 0; i < 3; i++)
            {
                iDecodeResult = cmdDecodeZone.IssueCommand(m_ptAtaIO);
                if(iDecodeResult == 0)			break;
                cmdSRST.IssueCommand(m_ptAtaIO);
            }

            uint[] uiBuffer = cmdDecodeZone.uiBuffer;
            if(iDecodeResult == 0)
                iDecodeResult = DecodeZONEData(ref uiBuffer);

            m_bStatus = cmdDecodeZone.m_bStatus;

            ziData = m_ziData;
            return iDecodeResult;
        }

        public DecodeZoneForAdaptiveDeskTopOther () : base()
        {
        }
    }
}
