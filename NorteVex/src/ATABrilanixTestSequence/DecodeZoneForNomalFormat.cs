/*
 * Decodes a format table of 16-bit words into one ZoneInfo entry per zone rather than per head,
 * with table ID 5 set at construction.
 */
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	public sealed class DecodeZoneForNomalFormat:DecodeZoneFor
    {
        public DecodeZoneForNomalFormat()
            : base()
        {
            iTableID = 5;
        }

        public sealed override int DecodeZONEData(ref uint[] uiBuf)
		{
			// The zone count is word 7 and the head count word 4; zone records are 6 words long,
			// starting at word 80.
			m_ziData.uiNumZone = uiBuf[7];
			m_ziData.uiNumPhyHd = uiBuf[4];

			m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone];
			m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone];
			m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone];
			m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone];
			m_ziData.uiNumCylOfHead = new uint[m_ziData.uiNumZone];

			// Without the 48-bit flag a zone's start cylinder is word 4 of its record; with it,
			// words 2 and 3 form a 32-bit low/high value. Word 5 is the sector count in both
			// cases.
			if(!m_Hddinfo.Over48BitLBAFlag)
			{			
				for(int i = 0; i < m_ziData.uiNumZone; i++)
				{
					int index = 80 + i * 6;
					int nextIndex = 80 + (i + 1) * 6;
					m_ziData.uiBegPhyCyl[i] = uiBuf[index + 4];
					m_ziData.uiNumPhySct[i] = uiBuf[index + 5];
					
					if(i != m_ziData.uiNumZone - 1)
					{
						// Each zone ends one before the next one starts, and the last ends one
						// before word 10: starts 0 and 500 with word 10 at 1200 give ends 499 and
						// 1199 and counts 500 and 700.
						m_ziData.uiEndPhyCyl[i] = uiBuf[nextIndex + 4] - 1;
					}
					else
					{
						m_ziData.uiEndPhyCyl[i] = uiBuf[10] - 1;
					}
					m_ziData.uiNumPhyCyl[i] = m_ziData.uiEndPhyCyl[i] - m_ziData.uiBegPhyCyl[i] + 1;
				}
			}
			else
			{
				for(int i = 0; i < m_ziData.uiNumZone; i++)
				{
					int index = 80 + i * 6;
					int nextIndex = 80 + (i + 1) * 6;
					m_ziData.uiBegPhyCyl[i] = uiBuf[index + 2];
					m_ziData.uiBegPhyCyl[i] += uiBuf[index + 3] << 16;
					m_ziData.uiNumPhySct[i] = uiBuf[index + 5];
					
					if(i != m_ziData.uiNumZone - 1)
					{
						m_ziData.uiEndPhyCyl[i] = uiBuf[nextIndex + 2] - 1;
						// Subtracting 1 before adding the high word still equals 0x10000 - 1
						// through uint wraparound: low 0 and high 1 give 0xFFFFFFFF + 0x10000 =
						// 0xFFFF.
						m_ziData.uiEndPhyCyl[i] += uiBuf[nextIndex + 3] << 16;
				
					}
					else
					{
						m_ziData.uiEndPhyCyl[i] = uiBuf[10] - 1;
						m_ziData.uiEndPhyCyl[i] += uiBuf[11] << 16;
					}
					m_ziData.uiNumPhyCyl[i] = m_ziData.uiEndPhyCyl[i] - m_ziData.uiBegPhyCyl[i] + 1;
				
				}
		
			}

			// Every entry gets the end cylinder of the last zone.
			for(int i = 0; i < m_ziData.uiNumCylOfHead.Length; i ++)
			{
				m_ziData.uiNumCylOfHead[i] = m_ziData.uiEndPhyCyl[m_ziData.uiEndPhyCyl.GetUpperBound(0)];
			}

			return 0;
        }

    }
}
