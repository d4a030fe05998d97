/*
 * Decodes the mobile zone layout, in which a cylinder table of 4-byte last-cylinder entries and a
 * sectors-per-track table of 2-byte entries are each stored head after head. DecodeZONEData first
 * finds, for the model, the byte offsets of the head count, cylinder table and sector table,
 * either from fixed constants or from 16-bit pointers stored in the buffer. It then reads the head
 * count, derives a missing zone count, checks the buffer length and fills m_ziData's per-zone
 * arrays. Unknown models and buffers that fail a length check return -1 with those arrays left
 * unchanged.
 */
using System;

using NorteVex.Common;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Summary description for DecodeZoneForAdaptiveMobile.
	/// </summary>
    public sealed class DecodeZoneForAdaptiveMobile : DecodeZoneFor
    {
		/// <summary>
		/// The first three groups are fixed byte offsets into the buffer; the last four are offsets
		/// of 16-bit little-endian pointers that in turn give those offsets.
		/// </summary>
		private const int MORAGA_NUM_HEAD_INDEX = 904;
		private const int MORAGA_MAX_SECTOR_TABLE_INDEX = 776;
		private const int MORAGA_MAX_CYLINDER_TABLE_INDEX = 520;
		private const int MORAGAPA_NUM_HEAD_INDEX = 4234;
		private const int MORAGAPA_MAX_SECTOR_TABLE_INDEX = 4138;
		private const int MORAGAPA_MAX_CYLINDER_TABLE_INDEX = 3946;
		private const int MORAGAPB_NUM_HEAD_INDEX = 4526;
		private const int MORAGAPB_MAX_SECTOR_TABLE_INDEX = 4334;
		private const int MORAGAPB_MAX_CYLINDER_TABLE_INDEX = 3950;
		private const int MORAGAPC_NUM_HEAD_INDEX = 12;
		private const int MORAGAPC_MAX_SECTOR_TABLE_INDEX = 10;
		private const int MORAGAPC_MAX_CYLINDER_TABLE_INDEX = 8;
		private const int HAKONE_NUM_HEAD_INDEX = 12;
		private const int HAKONE_MAX_SECTOR_TABLE_INDEX = 10;
		private const int HAKONE_MAX_CYLINDER_TABLE_INDEX = 8;
		private const int SURUGAB_NUM_HEAD_INDEX = 12;
		private const int SURUGAB_MAX_SECTOR_TABLE_INDEX = 10;
		private const int SURUGAB_MAX_CYLINDER_TABLE_INDEX = 8;
		private const int HUMMING_NUM_HEAD_INDEX = 12;
		private const int HUMMING_MAX_SECTOR_TABLE_INDEX = 10;
		private const int HUMMING_MAX_CYLINDER_TABLE_INDEX = 8;

        public sealed override int DecodeZONEData(ref uint[] uiBuf)
        {
			byte[] bytSectData = new byte[uiBuf.Length * 2];
			int k;
			// Words are split low byte first, so the multi-byte fields below are assembled
			// little-endian.
			for (k = 0; k < uiBuf.Length; k++)
			{
				bytSectData[k * 2] = (byte)(uiBuf[k] & 0xFF);
				bytSectData[k * 2 + 1] = (byte)(uiBuf[k] >> 8);
			}
			uint uiZoneInfoStartPhyCylIndex = 0;
			uint uiZoneInfoPhysicalHDIndex= 0;
			uint uiZoneInfoNumSectorIndex = 0;
			switch((byte)(m_Hddinfo.ModelType))
			{
				case (byte)ModelList.MORAGAPA:
				case (byte)ModelList.SOLEDADPB:
				case (byte)ModelList.CULLY:
					uiZoneInfoStartPhyCylIndex = MORAGA_MAX_CYLINDER_TABLE_INDEX;
					uiZoneInfoPhysicalHDIndex = MORAGA_NUM_HEAD_INDEX;
					uiZoneInfoNumSectorIndex = MORAGA_MAX_SECTOR_TABLE_INDEX;
					break;
				case (byte)ModelList.SUGARPINEB:
				case (byte)ModelList.POT:
					uiZoneInfoStartPhyCylIndex = MORAGAPA_MAX_CYLINDER_TABLE_INDEX;
					uiZoneInfoPhysicalHDIndex = MORAGAPA_NUM_HEAD_INDEX;
					uiZoneInfoNumSectorIndex = MORAGAPA_MAX_SECTOR_TABLE_INDEX;
					break;
				case (byte)ModelList.SOLEDAD:
				case (byte)ModelList.CYCLADES:
					uiZoneInfoStartPhyCylIndex = MORAGAPB_MAX_CYLINDER_TABLE_INDEX;
					uiZoneInfoPhysicalHDIndex = MORAGAPB_NUM_HEAD_INDEX;
					uiZoneInfoNumSectorIndex = MORAGAPB_MAX_SECTOR_TABLE_INDEX;
					break;
				case (byte)ModelList.MORAGAPC:
					// For these models bytes 8-9, 10-11 and 12-13 hold pointers: bytes 0x20, 0x01
					// at 8-9 put the cylinder table at offset 0x120.
					uiZoneInfoStartPhyCylIndex = bytSectData[MORAGAPC_MAX_CYLINDER_TABLE_INDEX];
					uiZoneInfoPhysicalHDIndex = bytSectData[MORAGAPC_NUM_HEAD_INDEX];
					uiZoneInfoNumSectorIndex = bytSectData[MORAGAPC_MAX_SECTOR_TABLE_INDEX];

					uiZoneInfoStartPhyCylIndex += (UInt32)(bytSectData[MORAGAPC_MAX_CYLINDER_TABLE_INDEX+1]) << 8;
					uiZoneInfoPhysicalHDIndex += (UInt32)(bytSectData[MORAGAPC_NUM_HEAD_INDEX+1]) << 8;
					uiZoneInfoNumSectorIndex += (UInt32)(bytSectData[MORAGAPC_MAX_SECTOR_TABLE_INDEX+1]) << 8;
					break;
				case (byte)ModelList.BORACAY:
				case (byte)ModelList.MACAW:
					uiZoneInfoStartPhyCylIndex = bytSectData[HAKONE_MAX_CYLINDER_TABLE_INDEX];
					uiZoneInfoPhysicalHDIndex = bytSectData[HAKONE_NUM_HEAD_INDEX];
					uiZoneInfoNumSectorIndex = bytSectData[HAKONE_MAX_SECTOR_TABLE_INDEX];

					uiZoneInfoStartPhyCylIndex += (UInt32)(bytSectData[HAKONE_MAX_CYLINDER_TABLE_INDEX+1]) << 8;
					uiZoneInfoPhysicalHDIndex += (UInt32)(bytSectData[HAKONE_NUM_HEAD_INDEX+1]) << 8;
					uiZoneInfoNumSectorIndex += (UInt32)(bytSectData[HAKONE_MAX_SECTOR_TABLE_INDEX+1]) << 8;
					break;
				case (byte)ModelList.EURIPEDES:
				case (byte)ModelList.BRISTOL:
				case (byte)ModelList.MADERA:
                case (byte)ModelList.GANYMEDE:
                case (byte)ModelList.PHOBOS:
                case (byte)ModelList.NOE2:
                case (byte)ModelList.MINERVA:
                case (byte)ModelList.SEKIMORI:
                case (byte)ModelList.MIRA:
                case (byte)ModelList.TITAN:
                case (byte)ModelList.CORDILLERA:
                case (byte)ModelList.TORRENT:
					uiZoneInfoStartPhyCylIndex = bytSectData[SURUGAB_MAX_CYLINDER_TABLE_INDEX];
					uiZoneInfoPhysicalHDIndex = bytSectData[SURUGAB_NUM_HEAD_INDEX];
					uiZoneInfoNumSectorIndex = bytSectData[SURUGAB_MAX_SECTOR_TABLE_INDEX];

					uiZoneInfoStartPhyCylIndex += (UInt32)(bytSectData[SURUGAB_MAX_CYLINDER_TABLE_INDEX+1]) << 8;
					uiZoneInfoPhysicalHDIndex += (UInt32)(bytSectData[SURUGAB_NUM_HEAD_INDEX+1]) << 8;
					uiZoneInfoNumSectorIndex += (UInt32)(bytSectData[SURUGAB_MAX_SECTOR_TABLE_INDEX+1]) << 8;
					break;
				case (byte)ModelList.ATLAS_IZE:
					uiZoneInfoStartPhyCylIndex = bytSectData[HUMMING_MAX_CYLINDER_TABLE_INDEX];
					uiZoneInfoPhysicalHDIndex = bytSectData[HUMMING_NUM_HEAD_INDEX];
					uiZoneInfoNumSectorIndex = bytSectData[HUMMING_MAX_SECTOR_TABLE_INDEX];

					uiZoneInfoStartPhyCylIndex += (UInt32)(bytSectData[HUMMING_MAX_CYLINDER_TABLE_INDEX+1]) << 8;
					uiZoneInfoPhysicalHDIndex += (UInt32)(bytSectData[HUMMING_NUM_HEAD_INDEX+1]) << 8;
					uiZoneInfoNumSectorIndex += (UInt32)(bytSectData[HUMMING_MAX_SECTOR_TABLE_INDEX+1]) << 8;
					break;

				default:
					return -1;// Error Description : Genearation decode table is not yet prepared.
			}

			// Check Our Buffer use if enough. Because bytSectData Length will be too much
			if((uiZoneInfoPhysicalHDIndex + 2 + 1) > bytSectData.Length)
			{
				return -1;
			}

			// The head count from the buffer replaces whatever GetNumOfZoneAndHead stored.
			m_ziData.uiNumPhyHd = bytSectData[uiZoneInfoPhysicalHDIndex];		// Low
			m_ziData.uiNumPhyHd +=(uint)bytSectData[uiZoneInfoPhysicalHDIndex+1] << 8; // High

			// Makes decoding robust
			if(m_ziData.uiNumZone == 0)
			{
				uint uiTmp;
				// With no zone count supplied, the distance between the two tables is divided
				// among heads in 4-byte entries: for the first model group 776 - 520 = 256 bytes,
				// and with 4 heads 256/4/4 gives 16 zones.
				uiTmp = uiZoneInfoNumSectorIndex - uiZoneInfoStartPhyCylIndex;
				m_ziData.uiNumZone = uiTmp / m_ziData.uiNumPhyHd / 4;
			}

			// Check Our Buffer use if enough. 519, 777, 904 get from Spec. Because bytSectData Length will be too much
			if ((uiZoneInfoStartPhyCylIndex + ((m_ziData.uiNumPhyHd * (m_ziData.uiNumZone * 4)) + ((m_ziData.uiNumZone) * 4)) + 3) > bytSectData.Length)
			{

				return -1;
			}

			// iPesNum is the 16-bit little-endian value right after the head count.
			m_ziData.iPesNum = bytSectData[uiZoneInfoPhysicalHDIndex+2];		// Low
			m_ziData.iPesNum +=(bytSectData[uiZoneInfoPhysicalHDIndex+3] << 8); // High
		
			m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.btPhyHd = new byte[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			// The arrays are indexed head*uiNumZone + zone, because iCounter runs through all
			// heads in order.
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
			for(int j = 0; j < m_ziData.uiNumPhyHd; ++j)
			{
				// j is "Head Index"
				// m_uiNumZoneOfTableCount is = "Number of Zone" includid Sector Boundary
				// Zone Information in Default Table is 4 byte = This is Start Physical Cylinder
				uiZoneInfoRecIndex   = (int)(uiZoneInfoStartPhyCylIndex)     + (j * (int)(m_ziData.uiNumZone * 4));

				// Zone Information in Default Table is 2 byte = This is Physical Sectors Per Track
				uiZoneInfoSectorIndex= (int)(uiZoneInfoNumSectorIndex)  + (j * (int)(m_ziData.uiNumZone * 2));
			
				// With 16 zones, head 2's cylinder entries start 128 bytes into the cylinder table
				// and its sector entries 64 bytes into the sector table.
				for(int i = 0; i < m_ziData.uiNumZone; ++i)
				{
					// Each entry is a zone's last cylinder. The zone begins one after the previous
					// zone's end, or at 0 for a head's first zone. Entries 511 then 1023 give
					// zones 0-511 (512 cylinders) and 512-1023 (512).
					UInt32 uStartPhyCyl = bytSectData[(uiZoneInfoRecIndex + (i * 4))];		// Low Byte
					uStartPhyCyl += (UInt32)bytSectData[(uiZoneInfoRecIndex + (i * 4) + 1)] << 8;
					uStartPhyCyl += (UInt32)bytSectData[(uiZoneInfoRecIndex + (i * 4) + 2)] << 16;
					uStartPhyCyl += (UInt32)bytSectData[(uiZoneInfoRecIndex + (i * 4) + 3)] << 24;	// High

					// The sectors-per-track entry for the same zone, assembled as a 16-bit
					// little-endian value.
					UInt32 uiPhySectors = bytSectData[(uiZoneInfoSectorIndex + (i * 2))];			// Low Byte
					uiPhySectors += (UInt32)bytSectData[(uiZoneInfoSectorIndex + (i * 2) + 1)] << 8; // High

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
					m_ziData.uiNumPhyCyl[iCounter] = (UInt32)(uStartPhyCyl - uBeginPhyCyl) + 1;
					m_ziData.uiEndPhyCyl[iCounter] = uStartPhyCyl;
					m_ziData.uiNumPhySct[iCounter] = uiPhySectors;
					m_ziData.btPhyHd[iCounter] = (byte)j;
					iCounter++;
				}

				// Stores the end cylinder of the head's last zone, 1023 in that example.
				m_ziData.uiNumCylOfHead[j] = (UInt32)m_ziData.uiEndPhyCyl[iCounter - 1];
			}

			return 0;
        }
    }
}
