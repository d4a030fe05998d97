/*
 * Decodes the desktop zone layout, where a 16-bit pointer at byte 14 leads to fixed-length
 * records, 32 per head, each holding a zone's end cylinder and sectors per track. The constructor
 * picks the record length from the model. DecodeZONEData relies on the head and zone counts
 * already in m_ziData.
 */
using System;

using NorteVex.Common;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Summary description for DecodeZoneForAdaptiveDeskTop.
	/// </summary>
	public sealed class DecodeZoneForAdaptiveDeskTop : DecodeZoneFor
	{
		private const int GEMMINI_ZONE_INFO_IDX = 14;
		private const int GEMMINI_ZONE_INFO_REC_LEN = 16;
		private const int SATURN_ZONE_INFO_REC_LEN = 32;
		private int iZoneInfoLength;

		public DecodeZoneForAdaptiveDeskTop(ref HDDInfoStruct hddinfo)
		{
			// Any other model leaves the record length and pointer offset at zero.
			switch(hddinfo.ModelType)
			{
				case (byte)ModelList.GEMMINI:
				case (byte)ModelList.SCORPIO:
					iZoneInfoLength = GEMMINI_ZONE_INFO_REC_LEN;
					iZoneInfoINDEX = GEMMINI_ZONE_INFO_IDX;
					break;
				case (byte)ModelList.SATURN:
					iZoneInfoLength = SATURN_ZONE_INFO_REC_LEN;
					iZoneInfoINDEX = GEMMINI_ZONE_INFO_IDX;
					break;
			}
		}
		public sealed override int DecodeZONEData(ref UInt32[] uiBuf)
		{
			byte[] bytSectData = new byte[uiBuf.Length * 2];
			int k;
			for (k = 0; k < uiBuf.Length; k++)
			{
				bytSectData[k * 2] = (byte)(uiBuf[k] & 0xFF);
				bytSectData[k * 2 + 1] = (byte)(uiBuf[k] >> 8);
			}
			////////////////////////////////////////////////////////////////////////
			UInt16 uStartIndex = BitConverter.ToUInt16(bytSectData, iZoneInfoINDEX);
			int iZoneDataRows = iZoneInfoLength;

			m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.btPhyHd = new byte[m_ziData.uiNumZone * m_ziData.uiNumPhyHd];
			m_ziData.uiNumCylOfHead = new uint[m_ziData.uiNumZone];

			int uiZoneDataLocation = 0;
			int iCounter = 0;
			UInt32 iVarLoc = 4;
			for (int j = 0; j < m_ziData.uiNumPhyHd; ++j)
			{
				// With 16-byte records, head 1 zone 3 sits 512 + 48 = 560 bytes past the pointer.
				// The end cylinder is its first 4 bytes, and the sectors per track are the 2 bytes
				// at offset 4.
				for (int i = 0; i < m_ziData.uiNumZone; ++i)
				{
					// Calculate Address

					uiZoneDataLocation = uStartIndex + (iZoneDataRows * 32 * j) + (iZoneDataRows * i);
					// Prints each record's offset from the pointer in hex, 230 for that example.
					System.Console.WriteLine((uiZoneDataLocation - uStartIndex).ToString("X2"));

					if (i == 0)
					{
						m_ziData.uiBegPhyCyl[iCounter] = 0;
					}
					else
					{
						m_ziData.uiBegPhyCyl[iCounter] = m_ziData.uiEndPhyCyl[iCounter - 1] + 1;
					}

					m_ziData.uiEndPhyCyl[iCounter] = BitConverter.ToUInt32(bytSectData, (int)(uiZoneDataLocation));
					// The zone begins one after the previous zone's end, so its count is
					// inclusive.
					m_ziData.uiNumPhyCyl[iCounter] = m_ziData.uiEndPhyCyl[iCounter] - m_ziData.uiBegPhyCyl[iCounter] + 1;
					m_ziData.uiNumPhySct[iCounter] = BitConverter.ToUInt16(bytSectData, (int)(uiZoneDataLocation + iVarLoc));
					m_ziData.btPhyHd[iCounter] = (byte)j;

					iCounter++;
				}
				m_ziData.uiNumCylOfHead[j] = m_ziData.uiEndPhyCyl[iCounter - 1];
			}
			////////////////////////////////////////////////////////////////////////

			return 0;
		}
	}
}
