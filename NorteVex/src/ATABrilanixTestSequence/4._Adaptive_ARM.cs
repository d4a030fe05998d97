/*
 * Decodes the ARM zone layout, where a 16-bit pointer at a fixed offset leads to fixed-length
 * records placed 32 records apart per head. The constructor sets the record length and pointer
 * offset for the MONID models, which are the models CZoneData sends here. DecodeZONEData then
 * fills m_ziData's per-zone arrays from the head and zone counts that GetNumOfZoneAndHead stored
 * earlier.
 */
using System;

using NorteVex.Common;

namespace NorteVex.ATABrilanixTestSequence
{
	public sealed class DecodeZoneForAdaptiveARM : DecodeZoneFor
	{
		private const int JUPITER_K_ZONE_INFO_IDX = 80;
		private const int JUPITER_K_ZONE_INFO_REC_LEN = 16;
		private const int iNumofZoneMobile = 25;
		private int iZoneInfoLength;

        public DecodeZoneForAdaptiveARM(ref HDDInfoStruct hddinfo)
        {
            switch (hddinfo.ModelType)
            {
                case (byte)ModelList.MONID_NWSA_60G:
                case (byte)ModelList.MONID_NWSA_46G:
                case (byte)ModelList.MONID_NWSA_30G:
                case (byte)ModelList.MONID_AL_60G:
                case (byte)ModelList.MONID_MC_60G:
                case (byte)ModelList.MONID_NWV_60G:
                case (byte)ModelList.MONID_NWQ_60G:
                case (byte)ModelList.MONID_MM_60G:
                case (byte)ModelList.MONID_NWS_3xG:
                case (byte)ModelList.MONID_NWS_46G:
                case (byte)ModelList.MONID_NWS_60G:
                    iZoneInfoLength = JUPITER_K_ZONE_INFO_REC_LEN;
                    iZoneInfoINDEX = JUPITER_K_ZONE_INFO_IDX;
                    break;
                default:
                    break;
            }
        }
        public sealed override int DecodeZONEData(ref uint[] uiBuf)
        {
            byte[] bytSectData = new byte[uiBuf.Length * 2];
            int k;
            // Words are split low byte first, matching the little-endian BitConverter reads below.
            for (k = 0; k < uiBuf.Length; k++)
            {
                bytSectData[k * 2] = (byte)(uiBuf[k] & 0xFF);
                bytSectData[k * 2 + 1] = (byte)(uiBuf[k] >> 8);
            }
            ////////////////////////////////////////////////////////////////////////
            UInt16 uStartIndex = BitConverter.ToUInt16(bytSectData, iZoneInfoINDEX);
            int iZoneDataRows = iZoneInfoLength;

            int uiZoneDataLocation = 0;
            int iCounter = 0;
            UInt32 iVarLoc = 12;
			UInt32 iVarLoc2 = 5120;
			// The PRINCETON_GOLD_LAB_ZONE category replaces the zone count with 25 and reads the
			// last-zone end cylinders 2048 bytes past the start instead of 5120.
			if(m_Hddinfo.Category == (byte)bCATEGORY_HINT.PRINCETON_GOLD_LAB_ZONE)
			{
				iVarLoc2 = 2048;
				m_ziData.uiNumZone = iNumofZoneMobile;
			}
			
			m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.btPhyHd = new byte[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumCylOfHead = new uint[m_ziData.uiNumPhyHd];
            for (int j = 0; j < m_ziData.uiNumPhyHd; ++j)
            {
                // Record i of head j starts at uStartIndex + rows*32*j + rows*i.
                // uiZoneDataLocation points at the following record, whose first 4 bytes hold this
                // zone's end plus one, and the sector count is read 12 bytes into record i. With
                // 16-byte rows, start 0x100, head 1 and zone 2, the location is 816, sectors are
                // read at 812 and the end is the value at 816 minus 1.
                for (int i = 0; i < m_ziData.uiNumZone; ++i)
                {
                    // Calculate Address

                    uiZoneDataLocation = uStartIndex + (iZoneDataRows * 32 * j) + (iZoneDataRows * (i + 1));

                    if (i == 0)
                    {
                        m_ziData.uiBegPhyCyl[iCounter] = 0;
                    }
                    else
                    {
                        m_ziData.uiBegPhyCyl[iCounter] = m_ziData.uiEndPhyCyl[iCounter - 1] + 1;
                    }
                    m_ziData.uiNumPhySct[iCounter] = BitConverter.ToUInt16(bytSectData, (int)(uiZoneDataLocation + iVarLoc - iZoneDataRows));

                    // End Cylinder of zone know at address (5120+4);
                    if (i == m_ziData.uiNumZone - 1)
                    {
                        // The last zone has no following record, so its end plus one comes from a
                        // per-head 4-byte table at uStartIndex + iVarLoc2 + 4*head.
                        uiZoneDataLocation = (int)(uStartIndex + iVarLoc2 + (j*4));
                        m_ziData.uiEndPhyCyl[iCounter] = BitConverter.ToUInt32(bytSectData, (int)(uiZoneDataLocation)) - 1;
                    }
                    else
                    {
                        m_ziData.uiEndPhyCyl[iCounter] = BitConverter.ToUInt32(bytSectData, (int)(uiZoneDataLocation)) - 1;
                    }


                    // This count is inclusive: begin 0 and end 99 gives
                    // 100.
                    m_ziData.uiNumPhyCyl[iCounter] = m_ziData.uiEndPhyCyl[iCounter] - m_ziData.uiBegPhyCyl[iCounter] + 1;
                    m_ziData.btPhyHd[iCounter] = (byte)j;

                    iCounter++;
                }
                // Stores the end cylinder of the head's last zone.
                m_ziData.uiNumCylOfHead[j] = m_ziData.uiEndPhyCyl[iCounter - 1];
            }

            return 0;
        }
	}
}
