/*
 * Base decoder holding the connection, drive information and ZoneInfo that the subclasses fill.
 * GetZoneInfoStruct copies the caller's ZoneInfo in and gets head and zone counts from
 * reserved-area table 5, falling back to a head count from table 6. It then reads the table
 * numbered by iTableID, passes its words to the overridable DecodeZONEData and copies the result
 * back. SetParameterForZoneDecode must be called first so that the readers it creates get the
 * port, drive information and command list.
 */
using System.Collections;

using NorteVex.Common;
using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Summary description for DecodeZoneFor.
	/// </summary>
	public class DecodeZoneFor
	{
		public int SecurityLevel;
		public ushort usRdRsvAreaStatus;
		public ushort usMFGPRdStatus;
		protected byte m_bStatus;
		/// <summary>
		/// Starts at 1, so a decoder reports failure until some step sets it to 0.
		/// </summary>
		protected int iDecodeResult;
		protected DirectIO m_diTest;
		protected PortInfo m_ptAtaIO;
		protected HDDInfoStruct m_Hddinfo;
		protected ZoneInfo m_ziData;
		protected ArrayList m_alCommandLIst;
		protected int iTableID;
		protected int iZoneInfoINDEX;

		/// <summary>
		/// Return status of the last reserved area read.
		/// </summary>
		public byte pStatus
		{
			get
			{
				return m_bStatus;
			}
		}

		public DecodeZoneFor()
		{
			iDecodeResult = 1;
		}

		/// <summary>
		/// Reads table 6 up to twice. The head count is one more than the highest of ten heads
		/// whose low byte in words 8-17 is non-zero: low bytes 5, 0, 7 and then zeros give 3. In
		/// the negative-offset category a byte b becomes 256 - b, so 0xFE counts and 0 stays 0;
		/// other categories find no heads. If none are found, a head measurement is tried up to
		/// four times, with a soft reset after each failure, before the next read. The method
		/// returns 0 when nothing is found.
		/// </summary>
		protected int GetNumOfHeadImpossible()
		{
			int iNumHead = 0;
			int iResult = -1;
			uint[] uiBuf = new uint[0];
			SoftReset softReset = new SoftReset(m_diTest);
			CReservedArea rsvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			rsvArea.SecurityLevel = SecurityLevel;
			int iMaxRetry = 2;
			for (int iRetry = 0; iRetry < iMaxRetry; iRetry++)
			{
				iResult = rsvArea.GetReserveAreaData(6, ref uiBuf);
				if (iResult == 0)
				{
					int iMaxMeasure = 4;
					int iMaxHead = 10;
					ulong ulOffset = 0;
					ulong ulValue = 0;
					for (byte bHead = 0; bHead < iMaxHead; bHead++)
					{
						if (m_Hddinfo.Category == (byte)bCATEGORY_HINT.PRINCETON_GOLD_LAB_ZONE || m_Hddinfo.Category == (byte)bCATEGORY_HINT.PRINCETON_LAB_ZONE)
						{
							ulValue = uiBuf[bHead + 8] & 0xFF;
						}
						else if (m_Hddinfo.Category == (byte)bCATEGORY_HINT.PRINCETON_NEG_OFFSET_ZONE)
						{
							ulOffset = 256 - (uiBuf[bHead + 8] & 0xFF);
							if (ulOffset == 256)
							{
								ulOffset = 0;
							}
							ulValue = ulOffset;
						}
						if (ulValue != 0)
						{
							iNumHead = bHead + 1;
						}
					}
					if (iNumHead != 0)
					{
						break;
					}
					DFT_MeasureHead measureHead = new DFT_MeasureHead(m_diTest, ref m_alCommandLIst);
					for (int iMeasure = 0; iMeasure < iMaxMeasure; iMeasure++)
					{
						if (measureHead.IssueCommand(m_ptAtaIO) == 0)
						{
							break;
						}
						softReset.IssueCommand(m_ptAtaIO);
					}
				}
			}
			usRdRsvAreaStatus = rsvArea.usRdRsvAreaStatus;
			return iNumHead;
		}

		public virtual void SetParameterForZoneDecode(DirectIO diTest, ref PortInfo ptAtaIO, ref HDDInfoStruct hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = hddinfo;
			m_alCommandLIst = alCommandList;
		}

		public virtual int DecodeZONEData(ref uint[] uiBuf)
		{
			return 1;
		}

		public virtual int GetNumOfZoneAndHead()
		{
			uint[] uiBuf = new uint[0];
			ushort usHeadIndex;
			ushort usZoneIndex;
			CReservedArea rsvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			rsvArea.SecurityLevel = SecurityLevel;
			// MONID models keep the head and zone counts in words 15 and 18 of table 5, every
			// other model in words 4 and 7; an empty buffer leaves the counts as they were.
			iDecodeResult = rsvArea.GetReserveAreaData(5, ref uiBuf);
			if (iDecodeResult == 0)
			{
				switch (m_Hddinfo.ModelType)
				{
					case (byte)ModelList.MONID_NWS_3xG:
					case (byte)ModelList.MONID_NWS_46G:
					case (byte)ModelList.MONID_NWS_60G:
					case (byte)ModelList.MONID_NWSA_30G:
					case (byte)ModelList.MONID_NWSA_46G:
					case (byte)ModelList.MONID_NWSA_60G:
					case (byte)ModelList.MONID_AL_60G:
					case (byte)ModelList.MONID_MC_60G:
					case (byte)ModelList.MONID_MM_60G:
					case (byte)ModelList.MONID_NWV_60G:
					case (byte)ModelList.MONID_NWQ_60G:
						usHeadIndex = 15;
						usZoneIndex = 18;
						break;
					case (byte)ModelList.TORRENT:
					default:
						usHeadIndex = 4;
						usZoneIndex = 7;
						break;
				}
				if (uiBuf.Length > 0)
				{
					m_ziData.uiNumPhyHd = uiBuf[usHeadIndex];
					m_ziData.uiNumZone = uiBuf[usZoneIndex];
				}
			}
			// A zero head count, whether read from the table or left by a failed read, starts the
			// table-6 fallback. If that finds heads, the result is forced to 0 even when the
			// table-5 read failed, and uiNumZone stays as read or as passed in.
			if (m_ziData.uiNumPhyHd == 0)
			{
				m_ziData.uiNumPhyHd = (uint)GetNumOfHeadImpossible();
				if (m_ziData.uiNumPhyHd != 0)
				{
					m_ziData.btPhyHd = new byte[m_ziData.uiNumPhyHd];
					iDecodeResult = 0;
				}
			}
			usMFGPRdStatus = rsvArea.usRdRsvAreaStatus;
			m_bStatus = rsvArea.m_Status;
			return iDecodeResult;
		}

		public virtual int GetZoneInfoStruct(ref ZoneInfo ziData)
		{
			m_ziData = ziData;
			iDecodeResult = GetNumOfZoneAndHead();
			if (iDecodeResult == 0)
			{
				uint[] uiBuf = new uint[0];
				CReservedArea rsvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
				rsvArea.SecurityLevel = SecurityLevel;
				// iTableID is not set in this class, so it is 0 unless a subclass assigns it.
				iDecodeResult = rsvArea.GetReserveAreaData(iTableID, ref uiBuf);
				if (iDecodeResult == 0)
				{
					iDecodeResult = DecodeZONEData(ref uiBuf);
				}
				usRdRsvAreaStatus = rsvArea.usRdRsvAreaStatus;
				m_bStatus = rsvArea.m_Status;
			}
			ziData = m_ziData;
			return iDecodeResult;
		}
	}
}
