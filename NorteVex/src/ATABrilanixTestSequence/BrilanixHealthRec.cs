using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.ATATestSequence;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// This class provides a function of reading information from Logging area 
	/// for referring Product identifier and Table Version.
	/// </summary>
	internal class BrilanixHealthRec : ATABrilanixTests
	{
		//Instance
		private uint m_ProductIdentifier;
		private uint m_TableVersion;

		/// <summary>
		/// This constructor of BrilanixHealthRec class is to redirect a argment DirectIO class instance, 
		/// 2-Port Structure and HDDInfo Structure to member construct of this class.
		/// </summary>
		/// <param name="diTest">Specified argument to redirect private construct of m_diTest.</param>
		/// <param name="ptAtaIO">Specified Set to private construct m_ptAtaIO.</param>
		/// <param name="Hddinfo">Specified Set to private construct m_Hddinfo.</param>
		public BrilanixHealthRec( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo,ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo =  Hddinfo;
			// This must run before the reserved-area object is built, because that object is built
			// from a copy of m_Hddinfo that already carries the LBA mode.
			SetVU48BitFlag(ref m_Hddinfo);	//Set VU LBA mode(28 or 48) base on drive type. (Only for IO10E or later)
			m_alCommandLIst = alCommandList;
		}

		public uint pProductIdentifier
		{
			get{return m_ProductIdentifier;}
		}
		public uint pTableVersion
		{
			get{return m_TableVersion;}
		}
		
		/// <summary>
		/// This procedure is to get Product identifier and 
		/// Table Version from Logging area for discrimination.
		/// </summary>
		public int GetHealthRec()
		{
			// Five 512-byte sectors, held as 1280 uint words.
			uint[]	buf	= new uint[512*5/2];
			int iRtn = 0;
			// Product types other than HDD return 0 without reading anything, so callers cannot
			// tell them from a successful read.
			if (m_Hddinfo.ProductType == ProductType.HDD)
			{
				CReservedArea clsReservedArea = new CReservedArea( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
				clsReservedArea.SecurityLevel = SecurityLevel;//I-O port security setting
				iRtn = clsReservedArea.GetReserveAreaData( 7, ref buf );
				if ( iRtn == 0 )
				{
					// On success the identifiers come from the upper bytes of words 2 and 3; on
					// failure they keep their earlier values and the drive gets a soft reset.
					m_ProductIdentifier = buf[2] >> 8;		// third word, upper byte only
					m_TableVersion = buf[3] >> 8;			// fourth word, upper byte only
				}
				else
				{
					SoftReset SReset = new SoftReset( m_diTest );
					SReset.IssueCommand( m_ptAtaIO );
				}
				//<1.14>
				usRdRsvAreaStatus = clsReservedArea.usRdRsvAreaStatus;
			}
			return iRtn;
		}
	}
}
