/*
 * Reads a firmware table from a drive's reserved area and records where and why a read failed. A
 * public GetReserveAreaData overload turns the table ID into a name with GetTableName. The private
 * overloads then send the mapping inquiry held in dftInqRMap, look up the table's LBA and length,
 * read the sectors with GetReserveAreaRawData, and compare the header through CheckSignatureString
 * and ToHeaderSignature. On failure the code either switches the drive into SPC mode and reads the
 * slot that CreateAddressTable filled for the model, or reads RDM2 in place of RDM1. Each step
 * writes its reason code into the shared usRdRsvAreaStatus, which the public methods pack with the
 * table ID for GetRdRsvAreaLog.
 */
using System;
using System.Text;
using NorteVexDirectIO;
using NorteVex;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
/// <summary>
/// Reads a firmware reserved-area table by name or table ID. It asks the drive for the table's
/// location, reads the sectors, and checks the header signature. On failure it falls back to the
/// per-model address table in SPC mode, or to the RDM2 copy. The byte 0xTTSS in usRdRsvAreaStatus
/// records the table ID and the reason for failure.
/// </summary>
public class CReservedArea : ATABrilanixTests
{
	/// <summary>
	/// Values this class shares with its callers: reserved-area table IDs (the index of
	/// AddrTablebyProduct and of GetTableName), drive models and categories, modes of the
	/// FAh/E9h mode change (SPC_ModeChange).
	/// </summary>
	public static class Globals
	{
		/// <summary>
		/// Each member's value is used in three ways: as an index into AddrTablebyProduct, as the
		/// switch key in GetTableName, and as the high byte of usRdRsvAreaStatus. IDs 4 and 18 to
		/// 20 have no member here, so GetTableName returns "UNKNOWN" for them even though some
		/// models fill those slots. A new ID must stay below ZONEDEFINETABLENUM (36), or indexing
		/// the address table throws.
		/// </summary>
		public enum FirmewareLogTable
		{
			CHNM_TABLE_ID = 0,		// channel table
			/// <summary>
			/// RDM1 is the only table with a second copy that is reached by name. When its DFT read
			/// fails below security level 5, the public overloads read "RDM2" instead. RDM2 has no
			/// ID here, so it never gets an SPC read of its own.
			/// </summary>
			RDM1_TABLE_ID = 1,		// reassigned list table
			EVLG_TABLE_ID = 2,		// Event Log
			MFGP_TABLE_ID = 3,		// Model number
			ZONE_TABLE_ID = 5,		// Zoning table
			AMPM_TABLE_ID = 6,		// Acoustic
			HLR1_TABLE_ID = 7,		// Head load record table
			PIDM_TABLE_ID = 8,		// primary D/L id
			ELG1_TABLE_ID = 9,		// Error Log1
			/// <summary>
			/// DMP1 to DMP6 (10 and 28 to 32) and SDM1 to SDM6 (11 and 21 to 25) are all named in
			/// the multi-sector list of GetReserveAreaRawData. They are read with one command
			/// instead of sector by sector. DMPP is not in that list.
			/// </summary>
			DMP1_TABLE_ID = 10,
			SDM1_TABLE_ID = 11,		// primary slip list table
			SVLG_TABLE_ID = 12,		// save fault log
			HACM_TABLE_ID = 13,		// HACM table
			BERM_TABLE_ID = 14,		// BER table
			/// <summary>
			/// SMRT is the one table whose SPC data is not byte-swapped in GetSPCReserveAreaData.
			/// Its header is compared with "MSTR" exactly as the sectors were read.
			/// </summary>
			SMRT_TABLE_ID = 15,		// Smart table
			ATIC_TABLE_ID = 16,
			ELG2_TABLE_ID = 17,		// Error Log2
			SDM2_TABLE_ID = 21,
			SDM3_TABLE_ID = 22,
			SDM4_TABLE_ID = 23,
			SDM5_TABLE_ID = 24,
			SDM6_TABLE_ID = 25,
			ATIL_TABLE_ID = 26,
			DDD0_TABLE_ID = 27,		// Persistent DDD
			DMP2_TABLE_ID = 28,
			DMP3_TABLE_ID = 29,
			DMP4_TABLE_ID = 30,
			DMP5_TABLE_ID = 31,
			DMP6_TABLE_ID = 32,
			DMPP_TABLE_ID = 33,
			SQZR_TABLE_ID = 34,		// Thermal Log
			BGMS_TABLE_ID = 35,
		}

		/// <summary>
		/// These two values are the only arguments this class passes to
		/// SPC_ModeChange.IssueCommand: SPC_MODE before a fixed-address read, and DFT_MODE straight
		/// after it. Their numbers come from the SPC_MODE enum, so changing that enum changes what
		/// is sent to the drive.
		/// </summary>
		public enum FAE9_ParameterList
		{
			DFT_MODE = (int)NorteVex.ATABrilanixCommands.SPC_MODE.SPC_MODE_NORMAL,		// Return DFT mode.
			SPC_MODE = (int)NorteVex.ATABrilanixCommands.SPC_MODE.SPC_MODE_RW_RSV_ST,
		}

		/// <summary>ARM firmware models (43 and up) take the extended mapping inquiry.</summary>
		public enum ModelType
		{
			/// <summary>
			/// Only this model type gets a VND_TranslateCHStoLBA command before each raw
			/// reserved-area read. The test is for equality, so nearby model numbers do not get it.
			/// </summary>
			MODEL_DOBULE16M = 16,
			/// <summary>
			/// This value is used as a lower bound. Every model number at or above it gets
			/// DFT_InquiryReservedAreaMappingEXT, including numbers that have no case in
			/// CreateAddressTable.
			/// </summary>
			MODEL_DRAVIRIA = 43,
		}

		public enum ProductCategory
		{
			/// <summary>
			/// ToHeaderSignature compares this with m_Hddinfo.Category, not with ModelType, to
			/// choose the CHNM header. Drives in this category keep "CHNM" whatever their firmware
			/// generation.
			/// </summary>
			NORRATIX_MODEL = 0x20,
		}

		public enum SecurityLevel
		{
			/// <summary>
			/// This is the threshold for every SPC-mode path. Below it, GetSPCReserveAreaData sends
			/// nothing, and the public overloads fall back to RDM2 only when the table is RDM1.
			/// </summary>
			SECURITY_LEVEL_5 = 5,
		}

		public enum TestDefined
		{
			/// <summary>
			/// This is the fixed retry count for SPC-mode ReadSectors on both the primary and the
			/// backup LBA, separate from iMaxPerformCount. A soft reset follows only attempts that
			/// return 2. Other failures are retried at once.
			/// </summary>
			RETRY_COMMAND = 3,
		}
	}

	private static class NorteVexAPI
	{
		/// <summary>
		/// Bytes per sector. Buffers hold one 16-bit word in each uint element, so a table of n
		/// sectors needs n * 256 elements. For example, 3 sectors give 768 elements.
		/// </summary>
		public const int SECTOR_SIZE = 512;
		/// <summary>
		/// Size of AddrTablebyProduct. The highest slot any model fills is 35, so a table ID of 36
		/// or more has no slot.
		/// </summary>
		public const int ZONEDEFINETABLENUM = 36;	// table IDs 0-35
	}

	/// <summary>
	/// Indexed by table ID. CreateAddressTable fills it, and a zero LBA or zero length in a slot
	/// means this model has no such table there.
	/// </summary>
	protected ReservedAreaTable[] AddrTablebyProduct;
	/// <summary>
	/// Built once in the constructor, with the EXT type for models at or above MODEL_DRAVIRIA. Each
	/// call to GetReserveAreaMappingData reissues the inquiry on this same object, so GetLBA and
	/// GetLength answer from the latest inquiry.
	/// </summary>
	protected DFT_InquiryReservedAreaMapping dftInqRMap;
	/// <summary>
	/// The number of attempts for each vendor command before giving up. A soft reset runs between
	/// failed attempts. A value of zero or less means no command is sent, and the read reports
	/// success with an empty buffer.
	/// </summary>
	protected int iMaxPerformCount = 3;
	/// <summary>
	/// The LBA and length the drive's own mapping reported for the last table asked for. They are
	/// set before the read is tried, so callers can see where a read failed.
	/// </summary>
	protected ulong ulTargetLBA;
	/// <summary>
	/// This holds the mapping's length even when a caller asked for a different read length. The
	/// SPC path never updates it or ulTargetLBA.
	/// </summary>
	protected ushort usTargetLength;

	/// <summary>
	/// This constructor leaves AddrTablebyProduct and dftInqRMap unassigned, so the read methods
	/// cannot work until something sets them. CreateAddressTable can fill the address table on its
	/// own.
	/// </summary>
	public CReservedArea()
	{
	}

    //***************************Getter/Setter*****************************
    
    public int MaxPerformCount
    {
        get
        {
            return iMaxPerformCount;
        }
        // A new value applies from the next mapping inquiry and raw read onward. The SPC-mode
        // reads keep their own count of RETRY_COMMAND and ignore this setting.
        set
        {
            iMaxPerformCount = value;
        }
    }

    /// <summary>
    /// Returns ulTargetLBA, the address from the last mapping lookup made by a private
    /// GetReserveAreaData overload. After an RDM2 fallback it holds the RDM2 entry. After an SPC
    /// fallback it still holds the DFT mapping entry, not the address that was actually read.
    /// </summary>
    public ulong pTrgtRsrvdAreaAddress
    {
        get
        {
            return ulTargetLBA;
        }
    }

    /// <summary>
    /// Like the address, this comes from the mapping, not from the length that was actually read.
    /// </summary>
    public ushort pTrgtRsrvdAreaLength
    {
        get
        {
            return usTargetLength;
        }
    }

    /// <summary>
    /// Returns the array itself, not a copy. A caller that changes a slot therefore changes what
    /// later SPC reads on this object use.
    /// </summary>
    public ReservedAreaTable[] pAddrTablebyProduct
    {
        get
        {
            return AddrTablebyProduct;
        }
    }


    //***************************Constructor*****************************
    public CReservedArea(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref System.Collections.ArrayList alCommandList)
	{
		// m_diTest and m_Hddinfo must be set before the steps below. The mapping command is built
		// from m_diTest, and the inner switches in CreateAddressTable read m_Hddinfo.ModelType.
		m_diTest = diTest;
		m_ptAtaIO = ptAtaIO;
		m_Hddinfo = Hdd_info;

		// This must run before the address table and the mapping command are built, because it
		// sets a flag in m_Hddinfo and those steps use that copy.
		SetVU48BitFlag(ref m_Hddinfo);
		// The table ID index depends only on the model type. Models with no case in the switch get
		// an all-zero table, so every SPC read for them stops early with status 9.
		AddrTablebyProduct = CreateAddressTable(Hdd_info.ModelType);
		// This is assigned before dftInqRMap is built because the mapping command takes the list
		// by ref. The other constructor skips this step.
		m_alCommandLIst = alCommandList;
        // Models at or above DRAVIRIA use the extended mapping inquiry. The model type is compared
        // by its numeric order, so the order of the enum values matters here.
        if (m_Hddinfo.ModelType >= (int)Globals.ModelType.MODEL_DRAVIRIA)
        {
            // Both mapping types are stored in the same base-typed field. The rest of the class
            // therefore calls GetLBA, GetLength and IssueCommand the same way for either type.
            dftInqRMap = new DFT_InquiryReservedAreaMappingEXT(m_diTest, ref m_alCommandLIst);
        }
        else
        {
            dftInqRMap = new DFT_InquiryReservedAreaMapping(m_diTest, ref m_alCommandLIst);
        }
	}
	/// <summary>
	/// This overload does not set m_alCommandLIst. The commands it builds get whatever value that
	/// field already holds.
	/// </summary>
	public CReservedArea(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
	{
		m_diTest = diTest;
		m_ptAtaIO = ptAtaIO;
		m_Hddinfo = Hdd_info;

		SetVU48BitFlag(ref m_Hddinfo);
		// The set-up order matches the other constructor, minus the command list. The model
		// threshold below must match the one there so that both constructors pick the same mapping
		// command.
		AddrTablebyProduct = CreateAddressTable(Hdd_info.ModelType);
		if (m_Hddinfo.ModelType >=(int)Globals.ModelType.MODEL_DRAVIRIA)
		{
			dftInqRMap = new DFT_InquiryReservedAreaMappingEXT(m_diTest, ref m_alCommandLIst);
		}
		else
		{
            dftInqRMap = new DFT_InquiryReservedAreaMapping(m_diTest, ref m_alCommandLIst);
        }
	}

    //***************************Method*******************************
    //Inquiry RSV

    private int GetReserveAreaData(string strSignature, ref uint[] uiRBuffer)
	{
		// Returns 0 on success, 1 when the mapping entry is all zero or the header check fails,
		// and otherwise the code from the inquiry or the raw read. The RDM2 fallbacks call this
		// overload, so the RDM2 entry gets its own inquiry, lookup and header check.
		int iRet = 0;

		// The inquiry is sent on every call, even when an earlier call has just sent it, so the
		// lookup always uses a fresh response. If it fails, the lookup and the read are skipped
		// and iRet carries the inquiry's code.
		iRet = GetReserveAreaMappingData();

		if (iRet == 0)
		{
			ulong ulLba = dftInqRMap.GetLBA(strSignature);
			UInt16 usInqLen = dftInqRMap.GetLength(strSignature);
			ulTargetLBA = ulLba;
			usTargetLength = usInqLen;

			// Don't issue command to invalid LBA.
			if (usInqLen != 0 || ulLba != 0)
			{
				// Only an entry with both LBA and length zero is refused. LBA 0 with length 2 is
				// still read, and a non-zero LBA with length 0 reaches the raw read with an empty
				// buffer.
				iRet = GetReserveAreaRawData(ulLba, usInqLen, ref uiRBuffer, strSignature);
				if (iRet == 0)
				{
					iRet = CheckSignatureString(strSignature, ref uiRBuffer);
				}
			}
			else
			{
				// This returns 1 without writing usRdRsvAreaStatus, so the low byte keeps whatever
				// an earlier step left in it.
				iRet = 1;
			}
		}
		return iRet;
	}


	/// <summary>
	/// This overload also reports through bSigDetect whether the mapping had a valid entry. Callers
	/// only try a fallback when it did, so a table the drive does not have is not retried
	/// elsewhere.
	/// </summary>
	private int GetReserveAreaData(string strSignature, ref uint[] uiRBuffer, ref bool bSigDetect)
	{
		int iRet = 0;
		// This is cleared first so that a failed inquiry, which returns before the lookup, reports
		// no valid entry. The public caller then tries no fallback.
		bSigDetect = false;
		iRet = GetReserveAreaMappingData();

		if (iRet == 0)
		{
			ulong ulLba = dftInqRMap.GetLBA(strSignature);
			UInt16 usInqLen = dftInqRMap.GetLength(strSignature);
			ulTargetLBA = ulLba;
			usTargetLength = usInqLen;

			// Don't issue command to invalid LBA.
			if (usInqLen != 0 || ulLba != 0)
			{
				// This is set before the read, so a read error or a header mismatch still counts
				// as a detected entry and allows the SPC or RDM2 fallback.
				bSigDetect = true;
				iRet = GetReserveAreaRawData(ulLba, usInqLen, ref uiRBuffer, strSignature);
				if (iRet == 0)
				{
					iRet = CheckSignatureString(strSignature, ref uiRBuffer);
				}
			}
			else
			{
				// An empty entry returns 1 with bSigDetect still false. The public overloads treat
				// that as a table this drive does not hold, and try no fallback.
				iRet = 1;
			}
		}

		return iRet;
	}

	/// <summary>
	/// DFT Inquiry Reserved Area.
	/// </summary>
	/// <param name="strSignature">[input]Reserved Area short name.</param>
	/// <param name="usInqLen">[input]Reserved Area length.</param>
	/// <param name="uiRBuffer">[output]Reserve Area Data.</param>
	/// <returns></returns>
	private int GetReserveAreaData(string strSignature, UInt16 usInqLen, ref uint[] uiRBuffer)
	{
		int iRet = 0;
		// Unlike the other two private overloads, this one has no all-zero check. Whatever LBA the
		// mapping gives is read with the caller's length, even LBA 0.
		iRet = GetReserveAreaMappingData();

		if (iRet == 0)
		{
			ulong ulLba = dftInqRMap.GetLBA(strSignature);
			ulTargetLBA = ulLba;
			// The stored target length is the mapping's length, not usInqLen, so
			// pTrgtRsrvdAreaLength may differ from what was actually read.
			usTargetLength = dftInqRMap.GetLength(strSignature);

			// The caller's usInqLen, not the mapping's length, sets the buffer size and the read
			// length. A length of 0 gives an empty buffer.
			iRet = GetReserveAreaRawData(ulLba, usInqLen, ref uiRBuffer, strSignature);
			if (iRet == 0)
			{
				iRet = CheckSignatureString(strSignature, ref uiRBuffer);
			}
		}

		return iRet;
	}


	/// <summary>
	/// Read Reserve Area Table at SPC mode.
	/// </summary>
	/// <param name="iTableID">[input]Reserved Area Table ID.</param>
	/// <param name="usInqLen">[input]Reserved Area length.</param>
	/// <param name="uiRBuffer">[output]Reserve Area Data.</param>
	/// <param name="blSPCFlag">[input]SPC mode flag.</param>
	/// <returns></returns>
	public int GetSPCReserveAreaData(int iTableID, UInt16 usInqLen, ref uint[] uiRBuffer, bool blSPCFlag)
	{
		// Returns 6 for a slot with no address and no length. Returns 0 when the read and header
		// both pass, or when the security level is too low. Returns 1 for a header mismatch, and
		// otherwise the last code from the mode change or from ReadSectors. A command result of 2
		// becomes reason 8, 6 or 7 for the mode change, primary and backup respectively. Any other
		// non-zero result becomes 4, 2 or 3.
		int iRet = 0;
		// blSPCFlag true means the caller's length is used. False means the length comes from the
		// address table.
		int iUserInqLen = usInqLen;
		
		// iTableID indexes the array directly, so an ID outside 0 to 35 throws
		// IndexOutOfRangeException before any command is sent.
		UInt64 ullLbaAddr = AddrTablebyProduct[iTableID].PrimaryLBA;
		if (blSPCFlag == false)
		{
			// With the flag false, usInqLen is ignored. The public callers pass 0 here and rely on
			// the slot's length.
			iUserInqLen = AddrTablebyProduct[iTableID].Lengh;
		}
		// A slot that is zero in both fields was never set for this model. Code 6 makes the caller
		// see a failure without any command being sent.
		if (ullLbaAddr == 0 && iUserInqLen == 0)
		{
			iRet = 6;
			usRdRsvAreaStatus = 9;
			return iRet;
		}
		// Below level 5, none of the branch runs. iRet stays 0, so the caller gets success with
		// uiRBuffer unchanged.
		if (SecurityLevel >= ((int)Globals.SecurityLevel.SECURITY_LEVEL_5))
		{
			// ** Can't use Read Native Max Address in SPC mode for the ReserveArea Read.**
			SoftReset SReset = new SoftReset(m_diTest);
			// Both command objects are created fresh on each call. The SoftReset object is used
			// only when a read returns 2.
			SPC_ModeChange SPCMode = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			// The mode change is tried once, with no retry and no soft reset. If it fails, the
			// whole read is skipped and so is the return to DFT mode.
			iRet = SPCMode.IssueCommand((int)Globals.FAE9_ParameterList.SPC_MODE);
			if (iRet == 0)
			{
				NorteVex.ATACommands.ReadSectors readSec = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
				// A primary LBA of 0 with a non-zero length skips the read entirely. iRet then
				// keeps the 0 from the mode change, so the swap and signature check run on
				// whatever uiRBuffer already held.
				if (ullLbaAddr != 0)
				{
					for (int i = 0; i < (int)Globals.TestDefined.RETRY_COMMAND; i++)
					{
						// iUserInqLen is passed as the sector count. The loop stops at the first
						// success. On any other code it tries again, up to RETRY_COMMAND times,
						// and iRet ends as the last attempt's code.
						iRet = readSec.IssueCommand(m_ptAtaIO, ullLbaAddr, iUserInqLen);
						if (iRet == 0)
						{
							// The read data replaces the caller's buffer reference. If every
							// attempt fails, uiRBuffer keeps what it held before.
							uiRBuffer = readSec.uiBuffer;
							break;
						}
						else if (iRet == 2)
						{
							SReset.IssueCommand(m_ptAtaIO);
						}
					}
				}

				if (iRet == 0)
				{
					// Data read in SPC mode has the two bytes of each 16-bit word in the opposite
					// order from the DFT path. The bytes are swapped so CheckSignatureString sees
					// the same layout. For example, 0x4152 becomes 0x5241. Anything in the upper
					// 16 bits is shifted down and mixed in, so this expects each element to hold
					// one 16-bit word. The SMART table is left as read.
					if (iTableID != (int)Globals.FirmewareLogTable.SMRT_TABLE_ID)
					{
						uint iSwapWk = 0;
						for (int i = 0; i < uiRBuffer.Length; i++)
						{
							iSwapWk = uiRBuffer[i] & 0xff;
							uiRBuffer[i] = uiRBuffer[i] >> 8;
							uiRBuffer[i] += iSwapWk << 8;
						}
					}
				}
				if (iRet == 0)
				{
					// The signature is checked only after a successful read and swap. A mismatch
					// sets status 5 and makes the code try the backup copy.
					iRet = CheckSignatureString(GetTableName(iTableID), ref uiRBuffer);
				}
				else if (iRet == 2)
				{
					// The reason reflects only the last of the three attempts. For example,
					// attempts that return 2, 2 and then 1 give reason 2, not 6.
					usRdRsvAreaStatus = 6;
				}
				else
				{
					usRdRsvAreaStatus = 2;
				}
				// This is reached after a failed read or a header mismatch on the primary. It is
				// also reached when the primary read was skipped for LBA 0 and the old buffer then
				// failed the header check.
				if (iRet != 0)
				{
					// Tables with no backup LBA (0) skip the retry. iRet and the status from the
					// primary attempt then become the result.
					ullLbaAddr = AddrTablebyProduct[iTableID].Backup_LBA;
					if (ullLbaAddr != 0)
					{
						for (int i = 0; i < (int)Globals.TestDefined.RETRY_COMMAND; i++)
						{
							// The backup uses the same ReadSectors object and the same length as
							// the primary. If every backup attempt fails, uiRBuffer stays as the
							// primary attempt left it.
							iRet = readSec.IssueCommand(m_ptAtaIO, ullLbaAddr, iUserInqLen);
							if (iRet == 0)
							{
								uiRBuffer = readSec.uiBuffer;
								break;
							}
							else if (iRet == 2)
							{
								SReset.IssueCommand(m_ptAtaIO);
							}
						}
						if (iRet != 0)
						{
							if (iRet == 2)
							{
								// Backup reasons overwrite the primary's reason. A primary
								// mismatch (5) followed by a failed backup read therefore reports
								// only 3 or 7.
								usRdRsvAreaStatus = 7;
							}
							else
							{
								usRdRsvAreaStatus = 3;
							} 
						}
					}
					// Runs after a successful backup read, or when no backup exists and iRet is
					// still non-zero, in which case nothing runs. The same byte swap as the
					// primary path is applied before the signature check.
					if (iRet == 0)
					{
						// The backup read replaced uiRBuffer with fresh data, so this swap does
						// not undo the one applied after the primary read.
						if (iTableID != (int)Globals.FirmewareLogTable.SMRT_TABLE_ID)
						{
							uint iSwapWk = 0;
							for (int i = 0; i < uiRBuffer.Length; i++)
							{
								iSwapWk = uiRBuffer[i] & 0xff;
								uiRBuffer[i] = uiRBuffer[i] >> 8;
								uiRBuffer[i] += iSwapWk << 8;
							}
						}
						if (iRet == 0)
						{
							// A mismatch here sets reason 5 and iRet becomes 1. If the backup
							// passes, iRet is 0 but the low byte keeps the primary's reason (2, 5
							// or 6). A caller can still see from it that the first copy was bad.
							iRet = CheckSignatureString(GetTableName(iTableID), ref uiRBuffer);
						}
					}
				}
				// The drive is always put back into DFT mode once SPC mode was entered, whether
				// the read succeeded or not. Any error from this command is ignored, so it cannot
				// replace the read result.
				SPCMode.IssueCommand((int)Globals.FAE9_ParameterList.DFT_MODE); // Return DFT mode.
			}
			else
			{
				// The drive never entered SPC mode, so no return to DFT mode is sent and uiRBuffer
				// is untouched.
				if (iRet == 2)
				{
					usRdRsvAreaStatus = 8;
				}
				else
				{
					usRdRsvAreaStatus = 4;
				}
			}
		}

		return iRet;
	}


	/// <summary>DFT Inquiry Reserve Area Mapping from ZONE table.</summary>
	/// <returns>Function return value.</returns>
	protected virtual int GetReserveAreaMappingData()
	{
		// This is virtual so a subclass can change how the mapping is fetched. Every private
		// GetReserveAreaData overload calls it first. A soft reset follows every failed attempt,
		// including the last one, so three failures give three inquiries and three resets.
		int iRet = 0;

		for (int i = 0; i < iMaxPerformCount; i++)
		{
			iRet = dftInqRMap.IssueCommand(m_ptAtaIO);

			if (iRet == 0)
			{
				break;
			}
			else
			{
				IssueSoftReset();
			}
		}

		if (iRet != 0)
		{
			// Reason 1 is written only on failure. A successful inquiry leaves the low byte as it
			// was.
			usRdRsvAreaStatus = 1;
		}
		// m_Status is copied from the mapping command whether or not the inquiry succeeded. A
		// later raw read overwrites it.
		m_Status = dftInqRMap.m_bStatus;
		return iRet;
	}
	/// <summary>Read Zone table on NOSPC mode.</summary>
	/// <param name="ulInqStLBA">[input]Reserved Area Table start LBA.</param>
	/// <param name="usInqLen">[input]Reserved Area InqLen.</param>
	/// <param name="uiRBuffer">[output]Read Buffer.</param>
	/// <returns>Function return value.</returns>
	protected int GetReserveAreaRawData(ulong ulInqStLBA, UInt16 usInqLen, ref uint[] uiRBuffer, string sSignature)
	{
		// Returns 0 when every sector, or the single multi-sector command, was read, and otherwise
		// the last failing code. This method only fills the buffer; the caller checks the header
		// afterwards.
		int iRet = 0;
		// On this model the CHS-to-LBA translation is set before reserved-area access. Its result
		// is not checked.
		if (m_Hddinfo.ModelType == (int)Globals.ModelType.MODEL_DOBULE16M)
		{
			VND_TranslateCHStoLBA TranslateCHStoLBA;
			TranslateCHStoLBA = new VND_TranslateCHStoLBA(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			TranslateCHStoLBA.IssueCommand(this.m_ptAtaIO);
		}

		// One command object serves every attempt and every sector, so its m_bStatus at the end
		// describes only the last command sent. The buffer allocated next has usInqLen * 256
		// elements; a length of 5 gives 1280.
		DFT_ReadReservedArea ReadAreaCommand = new DFT_ReadReservedArea(m_diTest, ref m_alCommandLIst);

		// The buffer is replaced before any read, so on failure the caller gets a partly filled or
		// zeroed buffer, not its old contents. When the length is 0, the array is empty and a
		// later signature check on it throws an out-of-range exception.
		uiRBuffer = new UInt32[usInqLen * NorteVexAPI.SECTOR_SIZE / 2];

		// These tables are read with one multi-sector command. All the others go through the
		// per-sector loop below.
		if (sSignature == "SDM1" ||
			sSignature == "SDM2" ||
			sSignature == "SDM3" ||
			sSignature == "SDM4" ||
			sSignature == "SDM5" ||
			sSignature == "SDM6" ||
			sSignature == "DMP1" ||
			sSignature == "DMP2" ||
			sSignature == "DMP3" ||
			sSignature == "DMP4" ||
			sSignature == "DMP5" ||
			sSignature == "DMP6" ||
			sSignature == "SVLG" ||
			sSignature == "ELG1" ||
			sSignature == "ELG2" ||
			sSignature == "CHNM" ||
			sSignature == "DIAG" ||
			sSignature == "EVLG")
		{
			// Names not in this exact, case-sensitive list, including RDM1, RDM2 and ZONE, take
			// the per-sector path. On this path, a failure after all attempts sets no reason code,
			// unlike the per-sector path.
			for (int i = 0; i < iMaxPerformCount; i++)
			{
				// This overload fills the whole buffer from one command covering usInqLen sectors
				// from ulInqStLBA.
				iRet = ReadAreaCommand.IssueCommand(m_ptAtaIO, ulInqStLBA, usInqLen, ref uiRBuffer);
				if (iRet == 0)
				{
					break;
				}
				else
				{
					IssueSoftReset();
				}
			}
		}
		else
		{
			// iBaseCount is an element offset into uiRBuffer, not a byte offset, and it is
			// recomputed for each sector.
			int iBaseCount = 0;
			// Each sector's data is placed at iBaseCount = sector * SECTOR_SIZE/2. For example,
			// with 512-byte sectors, sector 2 starts at element 512.
			for (int iCount = 0; iCount < usInqLen; iCount += 1)
			{
				iBaseCount = (NorteVexAPI.SECTOR_SIZE / 2) * iCount;
				for (int i = 0; i < iMaxPerformCount; i++)
				{
					// Each call names one LBA and one element offset, yet still passes the full
					// length. For a table at LBA 1000 with length 3, the calls use LBAs 1000, 1001
					// and 1002 at offsets 0, 256 and 512.
					iRet = ReadAreaCommand.IssueCommand(m_ptAtaIO, ulInqStLBA + (uint)iCount, usInqLen, iBaseCount, ref uiRBuffer);
					if (iRet == 0)
					{
						break;
					}
					else
					{
						IssueSoftReset();
					}
				}
				// If all retries for one sector fail, the remaining sectors are not read, and the
				// failure is reported for the whole table.
				if (iRet != 0)
				{
					// Reason 1 is the same code a failed mapping inquiry sets, so GetRdRsvAreaLog
					// prints the same text for both.
					usRdRsvAreaStatus = 1;
					// This reset comes after the one already sent for the last failed attempt, so
					// a failing sector ends with two resets in a row.
					IssueSoftReset();
					break;
				}
			}
		}

		// This overwrites the m_Status left by the mapping inquiry.
		m_Status = ReadAreaCommand.m_bStatus;
		return iRet;
	}

    /// <summary>Read Reserve Area Table at SPC mode.</summary>
	/// <param name="iTableID">[input]Reserved Area Table ID.</param>
	/// <param name="uiRBuffer">[output]Read Buffer.</param>
    /// <returns>Function return value.</returns>
    public int GetReserveAreaData(int iTableID, ref uint[] uiRBuffer)
    {
        // The DFT path is tried first. A fallback runs only when the mapping held a real entry and
        // the read or header check failed. At security level 5 or above the fallback is an SPC
        // read for any table; below it, only RDM1 falls back, to RDM2. Nothing here clears the low
        // byte first, so after a clean success it holds whatever an earlier step wrote.
        int iRet = 0;

        bool bSigDec = false;
        // GetTableName returns "UNKNOWN" for IDs it does not name, and that string is then used as
        // the mapping key.
        iRet = GetReserveAreaData(GetTableName(iTableID), ref uiRBuffer, ref bSigDec);

        if (iRet != 0)
        {
            if (bSigDec == true)
            {
                // At this level the SPC read replaces the RDM2 fallback, even for RDM1.
                if (SecurityLevel >= (int)Globals.SecurityLevel.SECURITY_LEVEL_5)
                {
                    // Length 0 with flag false makes the SPC read use the per-model length.
                    iRet = GetSPCReserveAreaData(iTableID, 0, ref uiRBuffer, false);
                }
                else if (iTableID == (int)Globals.FirmewareLogTable.RDM1_TABLE_ID)
                {
                    // The RDM2 read replaces uiRBuffer and updates ulTargetLBA and usTargetLength
                    // to the RDM2 entry.
                    iRet = GetReserveAreaData("RDM2", ref uiRBuffer);
                    if (iRet != 0)
                    {
                        // Status 1 left over from the first attempt is remapped. If RDM2 also
                        // failed, the result is backup failure (3). If RDM2 worked, it is primary
                        // failure (2), so the report still shows that the first copy was bad.
                        if (usRdRsvAreaStatus == 1)
                        {
                            usRdRsvAreaStatus = 3;
                        }
                    }
                    else if (usRdRsvAreaStatus == 1)
                    {
                        // Only reason 1 is remapped. If RDM1 failed its header check (5) and RDM2
                        // then succeeded, the low byte stays 5.
                        usRdRsvAreaStatus = 2;
                    }
                }
            }
        }
        // The table ID goes in the high byte and the reason in the low byte. For example, table 4
        // with reason 5 gives 0x0405. GetRdRsvAreaLog decodes it. The cast keeps only the low 8
        // bits of the ID.
        usRdRsvAreaStatus = (ushort)(((ushort)iTableID << 8) | (usRdRsvAreaStatus & 0xFF));

        return iRet;
    }

	/// <summary>Read Reserve Area Table.</summary>
	/// <param name="iTableID">[input]Reserved Area Table ID.</param>
	/// <param name="usReadLen">[input]Read length.</param>
	/// <param name="uiRBuffer">[output]Read Buffer.</param>
	/// <returns>Function return value.</returns>
	public int GetReserveAreaData(int iTableID, ushort usReadLen, ref uint[] uiRBuffer)
	{
		// The fallback order is the same as in the other ID overload, but there is no bSigDetect
		// test, so any failure leads to SPC or RDM2. The caller's length is used on every path,
		// including the SPC read.
		int iRet = 0;

		iRet = GetReserveAreaData(GetTableName(iTableID), usReadLen, ref uiRBuffer);
		if (iRet != 0)
		{
			if (SecurityLevel >= (int)Globals.SecurityLevel.SECURITY_LEVEL_5)
			{
				// With the flag true and a non-zero usReadLen, the all-zero stop (code 6, reason
				// 9) never applies. A slot with no primary LBA just skips the primary read.
				iRet = GetSPCReserveAreaData(iTableID, usReadLen, ref uiRBuffer, true);
			}
			else if (iTableID == (int)Globals.FirmewareLogTable.RDM1_TABLE_ID)
			{
				iRet = GetReserveAreaData("RDM2", usReadLen, ref uiRBuffer);
				if (iRet != 0)
				{
					if (usRdRsvAreaStatus == 1)
					{
						usRdRsvAreaStatus = 3;
					}
				}
				else if (usRdRsvAreaStatus == 1)
				{
					usRdRsvAreaStatus = 2;
				}
			}
		}
		// The status is packed after any fallback has run, so the low byte is the last reason
		// written during this call, or an older one if none was written.
		usRdRsvAreaStatus = (ushort)(((ushort)iTableID << 8) | (usRdRsvAreaStatus & 0xFF));

		return iRet;
	}

	/// <summary>Read Reserve Area Table and Get LBA address.</summary>
	/// <param name="iTableID">[input]Reserved Area Table ID.</param>
	/// <param name="ulLBAAddr">[output]Target Revserved LBA.</param>
	/// <param name="usLBALen">[output]Revserved Length.</param>
	/// <param name="uiRBuffer">[output]Read Buffer.</param>
	/// <returns>Function return value.</returns>
	public int GetReserveAreaData(int iTableID, ref uint[] uiRBuffer, ref ulong ulLBAAddr, ref ushort usLBALen)
	{
		// This behaves like the two-argument ID overload, except that it never tries SPC mode and
		// it copies out the mapping's address and length.
		int iRet = 0;

		bool bSigDec = false;
		iRet = GetReserveAreaData(GetTableName(iTableID), ref uiRBuffer, ref bSigDec);
		// These are copied straight after the first attempt, so the outputs describe RDM1's entry
		// even when the RDM2 fallback supplied the data.
		ulLBAAddr = pTrgtRsrvdAreaAddress;
		usLBALen = pTrgtRsrvdAreaLength;

		if (iRet != 0)
		{
			if (bSigDec == true)
			{
				if (iTableID == (int)Globals.FirmewareLogTable.RDM1_TABLE_ID)
				{
					iRet = GetReserveAreaData("RDM2", ref uiRBuffer);
					if (iRet != 0)
					{
						if (usRdRsvAreaStatus == 1)
						{
							usRdRsvAreaStatus = 3;
						}
					}
					else if (usRdRsvAreaStatus == 1)
					{
						usRdRsvAreaStatus = 2;
					}
				}
			}
		}
		// With no SPC path here, the low byte from this call can only be 1, 2, 3 or 5, or the
		// value that was already there.
		usRdRsvAreaStatus = (ushort)(((ushort)iTableID << 8) | (usRdRsvAreaStatus & 0xFF));

		return iRet;
	}

    /// <summary>Read Reserve Area Table at SPC mode.</summary>
    /// <param name="iTableID">[input]Reserved Area Table ID.</param>
    /// <param name="uiRBuffer">[output]Read Buffer.</param>
    /// <returns>Function return value.</returns>
    public int GetSPCReserveAreaData(int iTableID, ref uint[] uiRBuffer)
    {
        // Skips the DFT path entirely. Below security level 5 it returns 0 with uiRBuffer
        // unchanged.
        int iRet = 0;
		if (SecurityLevel >= (int)Globals.SecurityLevel.SECURITY_LEVEL_5)
        {
			iRet = GetSPCReserveAreaData(iTableID, 0, ref uiRBuffer, false);
		}
		// The table ID is packed even when no command was sent.
		usRdRsvAreaStatus = (ushort)(((ushort)iTableID << 8) | (usRdRsvAreaStatus & 0xFF));
        return iRet;
    }

	/// <summary>Check signature.</summary>
	/// <param name="strSignature">[input]signature strings.</param>
	/// <param name="uiRBuffer">[input]RBuffer read areas.</param>
	/// <returns>Function return value.</returns>
	protected int CheckSignatureString(string strSignature, ref uint[] uiRBuffer)
	{
		// Compares the first two buffer elements with the four header characters, two characters
		// per element with the first character in the low byte. For "ZONE" the expected elements
		// are 0x4F5A ('Z' plus 'O' shifted up) and 0x454E.
		int iRet = 0;
		uint[] uiSignatureWk = new uint[2];
		char[] sSignaturechar = ToHeaderSignature(strSignature);
		// Names with no header in ToHeaderSignature, such as SDM1, EVLG or UNKNOWN, skip the
		// comparison and return 0 without reading the buffer.
		if (sSignaturechar != null)
		{
			uiSignatureWk[0] = sSignaturechar[0];
			uiSignatureWk[0] += ((uint)sSignaturechar[1]) << 8;
			uiSignatureWk[1] = sSignaturechar[2];
			uiSignatureWk[1] += ((uint)sSignaturechar[3]) << 8;

			// A buffer with fewer than two elements throws IndexOutOfRangeException here.
			if (uiRBuffer[0] != uiSignatureWk[0] || uiRBuffer[1] != uiSignatureWk[1])
			{
				iRet = 1;
				usRdRsvAreaStatus = 5;
			}
		}

		return iRet;
	}

	/// <summary>
	/// Convert string to signature.
	/// </summary>
	/// <param name="strSignature">[input]Reserved Area Table ID.</param>
	/// <returns></returns>
	protected char[] ToHeaderSignature(string strSignature)
	{
		// Maps a table name to the four characters expected at the start of its data. The match is
		// exact and case-sensitive, and any other name gives null. GetTableName never produces
		// RDM0, RDM2, PDM0 to PDM2 or SRVM, so in this class only the "RDM2" literal passed by the
		// fallbacks reaches one of these cases.
		string strSignatureWk = "";
		switch (strSignature)
		{
			case "RDM0":
				strSignatureWk = "RDMT";
				break;
			case "RDM1":
				strSignatureWk = "RDMT";
				break;
			case "RDM2":
				strSignatureWk = "RDMT";
				break;
			case "PIDM":
				strSignatureWk = "PTID";
				break;
			case "ZONE":
				strSignatureWk = "ZONE";
				break;
			case "PDM0":
				strSignatureWk = "PSHT";
				break;
			case "PDM1":
				strSignatureWk = "PSHT";
				break;
			case "PDM2":
				strSignatureWk = "PSHT";
				break;
			case "SRVM":
				strSignatureWk = "SRVM";
				break;
			case "CHNM":
				// The CHNM header depends on the product category and, outside it, on the firmware
				// generation. Only generation 1 keeps "CHNM".
				if (m_Hddinfo.Category == ((int)Globals.ProductCategory.NORRATIX_MODEL))
				{
					strSignatureWk = "CHNM";
				}
				else
				{
					// FirmwareGeneration is compared with 1 exactly, so generations 0 and 2 both
					// get "CHNL".
					if (m_Hddinfo.FirmwareGeneration == 1)
					{
						strSignatureWk = "CHNM";
					}
					else
					{
						strSignatureWk = "CHNL";
					}
				}
				break;
			case "HLR1":
				strSignatureWk = "HLRC";
				break;
			case "MFGP":
				strSignatureWk = "MFGP";
				break;
			case "AMPM":
				strSignatureWk = "AMPM";
				break;
			case "HACM":
				strSignatureWk = "HACM";
				break;
			case "BERM":
				strSignatureWk = "BERM";
				break;
			case "SMRT":
				strSignatureWk = "MSTR";
				break;
			case "ATIC":
				strSignatureWk = "ATIC";
				break;
			case "ATIL":
				strSignatureWk = "ATIL";
				break;
		}
		char[] sSignaturechar = null;
		// The string is empty only when no case matched. That becomes null, and the header check
		// is then skipped.
		if (strSignatureWk.Length > 0)
		{
			sSignaturechar = strSignatureWk.ToCharArray();
		}
		return sSignaturechar;
	}

	/// <summary>
	/// Create Address Table for HDD Modle.
	/// </summary>
	/// <param name="ModelType">[input]Model Type.</param>
	/// <returns></returns>
	public ReservedAreaTable[] CreateAddressTable(int ModelType)
	{
		// ullWk stays 0. Case 1 writes it to slots 0 to 7 so that those slots read as absent.
		ulong ullWk = 0;
		// The method assigns the field as well as returning the array. Calling it later therefore
		// replaces the table this object uses for SPC reads. The constructor stores the same array
		// again.
		AddrTablebyProduct = new ReservedAreaTable[NorteVexAPI.ZONEDEFINETABLENUM];
		// GetUpperBound(0) + 1 is 36, so every slot gets its own ReservedAreaTable. Slots that a
		// case does not write keep whatever the default constructor gave them.
		for (int i = 0; i < AddrTablebyProduct.GetUpperBound(0) + 1; i++)
		{
			AddrTablebyProduct[i] = new ReservedAreaTable();
		}

		// The keys are raw model numbers. Several models share a block by falling into the same
		// case, and some separate cases hold identical values. An edit to one case therefore does
		// not carry over to its copies.
		switch (ModelType)
		{
            // This model explicitly defines every table as absent (all zeros). Every SPC read for
            // it stops with status 9.
            case 1: //TSC line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = ullWk;
					AddrTablebyProduct[1].PrimaryLBA = ullWk;
					AddrTablebyProduct[2].PrimaryLBA = ullWk;
					AddrTablebyProduct[3].PrimaryLBA = ullWk;
					AddrTablebyProduct[4].PrimaryLBA = ullWk;
					AddrTablebyProduct[7].PrimaryLBA = ullWk;
					AddrTablebyProduct[5].PrimaryLBA = ullWk;
					AddrTablebyProduct[6].PrimaryLBA = ullWk;

					AddrTablebyProduct[0].Backup_LBA = ullWk;
					AddrTablebyProduct[1].Backup_LBA = ullWk;
					AddrTablebyProduct[2].Backup_LBA = ullWk;
					AddrTablebyProduct[3].Backup_LBA = ullWk;
					AddrTablebyProduct[4].Backup_LBA = ullWk;
					AddrTablebyProduct[7].Backup_LBA = ullWk;
					AddrTablebyProduct[5].Backup_LBA = ullWk;
					AddrTablebyProduct[6].Backup_LBA = ullWk;

					AddrTablebyProduct[0].Lengh = 0;
					AddrTablebyProduct[1].Lengh = 0;
					AddrTablebyProduct[2].Lengh = 0;
					AddrTablebyProduct[3].Lengh = 0;
					AddrTablebyProduct[4].Lengh = 0;
					AddrTablebyProduct[7].Lengh = 0;
					AddrTablebyProduct[5].Lengh = 0;
					AddrTablebyProduct[6].Lengh = 0;
					break;
				}
            // In this layout each backup lies 4096 LBAs above its primary; for slot 0, 2145517660
            // + 4096 = 2145521756. Slots 2, 3, 5, 6, 8 and 9 have no backup, so a failed SPC read
            // on them stops after the primary.
            case 2://SDM1 Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517660;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517667;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517683;

					AddrTablebyProduct[0].Backup_LBA = 2145521756;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521763;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521779;

					AddrTablebyProduct[0].Lengh = 2;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 8;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 543;
					AddrTablebyProduct[9].Lengh = 543;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Same as case 2 except slots 0, 4 and 15, whose primary and backup LBAs are each 8
            // higher.
            case 3: //SDM2 Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517668;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517675;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517691;

					AddrTablebyProduct[0].Backup_LBA = 2145521764;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521771;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521787;

					AddrTablebyProduct[0].Lengh = 2;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 8;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 543;
					AddrTablebyProduct[9].Lengh = 543;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Holds exactly the same values as case 2.
            case 4: //SDM3 Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517660;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517667;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517683;

					AddrTablebyProduct[0].Backup_LBA = 2145521756;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521763;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521779;

					AddrTablebyProduct[0].Lengh = 2;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 8;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 543;
					AddrTablebyProduct[9].Lengh = 543;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Cases 10 and 18 share these values exactly. Compared with case 2, slots 0, 4 and 15
            // move up, slot 0 gets 9 sectors, slot 4 gets 6, and slots 8 and 9 get 487.
            case 10: //PG1 Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517667;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517681;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517695;

					AddrTablebyProduct[0].Backup_LBA = 2145521763;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521777;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521791;

					AddrTablebyProduct[0].Lengh = 9;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 6;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 487;
					AddrTablebyProduct[9].Lengh = 487;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Identical to case 10.
            case 18: //PG1_FRU Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517667;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517681;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517695;

					AddrTablebyProduct[0].Backup_LBA = 2145521763;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521777;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521791;

					AddrTablebyProduct[0].Lengh = 9;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 6;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 487;
					AddrTablebyProduct[9].Lengh = 487;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Cases 11, 19 and 21 hold identical values.
            case 11:  //SDM4 Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517733;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517749;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517769;

					AddrTablebyProduct[0].Backup_LBA = 2145521829;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521845;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521865;

					AddrTablebyProduct[0].Lengh = 10;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 567;
					AddrTablebyProduct[9].Lengh = 567;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Identical to case 11.
            case 19:   //SDM4_FRU Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517733;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517749;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517769;

					AddrTablebyProduct[0].Backup_LBA = 2145521829;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521845;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521865;

					AddrTablebyProduct[0].Lengh = 10;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 567;
					AddrTablebyProduct[9].Lengh = 567;
					AddrTablebyProduct[15].Lengh = 1;


					break;
				}
            // Identical to case 11.
            case 21: //PG2_FRU Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517733;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386714;
					AddrTablebyProduct[4].PrimaryLBA = 2145517749;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517769;

					AddrTablebyProduct[0].Backup_LBA = 2145521829;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521845;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521865;

					AddrTablebyProduct[0].Lengh = 10;
					AddrTablebyProduct[1].Lengh = 64;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 567;
					AddrTablebyProduct[9].Lengh = 567;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Cases 22 and 26 hold identical values. Compared with case 11, slot 3 moves to
            // 2145386496, slots 4 and 15 and their backups move up by 2, and slots 0, 1, 8 and 9
            // grow to 12, 80, 608 and 608 sectors.
            case 22:   //SDM4+ Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517733;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517751;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517771;

					AddrTablebyProduct[0].Backup_LBA = 2145521829;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521847;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521867;

					AddrTablebyProduct[0].Lengh = 12;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 608;
					AddrTablebyProduct[9].Lengh = 608;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Identical to case 22.
            case 26:   //SDM4+_FRU Line:876
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517733;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517751;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783891;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[15].PrimaryLBA = 2145517771;

					AddrTablebyProduct[0].Backup_LBA = 2145521829;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521847;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521867;

					AddrTablebyProduct[0].Lengh = 12;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 608;
					AddrTablebyProduct[9].Lengh = 608;
					AddrTablebyProduct[15].Lengh = 1;

					break;
				}
            // Besides the common slots, this case sets slots 13, 14 and 20, each one sector long
            // and without a backup.
            case 24:  //Hatohime_BGA, Hatohime_SB(RSV Index changed) Line:875
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517717;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517735;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517755;

					AddrTablebyProduct[0].Backup_LBA = 2145521813;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521831;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521851;

					AddrTablebyProduct[0].Lengh = 12;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 608;
					AddrTablebyProduct[9].Lengh = 608;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;

					// No FirmewareLogTable member has the value 20, so GetTableName gives
					// "UNKNOWN" and ToHeaderSignature gives null. An SPC read of slot 20 therefore
					// passes the header check whatever the data holds.
					AddrTablebyProduct[20].PrimaryLBA = 2145517765;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            // Same values as case 24, except for the zero primary of slot 2.
            case 29: //Hatohime_PSS Line:875
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517717;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					// Table 2 has no primary here, but its length is non-zero, so the SPC read
					// skips the primary read instead of returning status 9.
					AddrTablebyProduct[2].PrimaryLBA = 0;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517735;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517755;

					AddrTablebyProduct[0].Backup_LBA = 2145521813;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521831;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521851;

					AddrTablebyProduct[0].Lengh = 12;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 608;
					AddrTablebyProduct[9].Lengh = 608;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517765;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            // Cases 31, 32 and 41 share most slots. Case 32 gives slot 16 a primary, a backup and
            // 550 sectors. Case 41 adds slots 18 and 19 and leaves slot 16 unset.
            case 31:  //Niobe Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517747;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517769;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517791;

					AddrTablebyProduct[0].Backup_LBA = 2145521843;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521865;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521887;

					AddrTablebyProduct[0].Lengh = 14;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 13;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 685;
					AddrTablebyProduct[9].Lengh = 685;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517801;
					// Only the length of slot 16 is set, with LBA 0. An SPC read of that table
					// sends no read on the primary.
					AddrTablebyProduct[16].Lengh = 1;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            case 32:   //NiobeES Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517747;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517769;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517791;
					// Here slot 16 gets a full entry, where case 31 gives it only a length.
					AddrTablebyProduct[16].PrimaryLBA = 2145714311;

					AddrTablebyProduct[0].Backup_LBA = 2145521843;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521865;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521887;
					AddrTablebyProduct[16].Backup_LBA = 2145718407;

					AddrTablebyProduct[0].Lengh = 14;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 13;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 685;
					AddrTablebyProduct[9].Lengh = 685;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[16].Lengh = 550;
					AddrTablebyProduct[20].PrimaryLBA = 2145517801;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
			// This case adds slots 18 and 19 with primaries only. Like the other entries without a
			// Backup_LBA, they get no second try in SPC mode.
			case 34://PASSUR_SC Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517748;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517771;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517799;
					AddrTablebyProduct[16].PrimaryLBA = 2145714311;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521844;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521867;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521895;
					AddrTablebyProduct[16].Backup_LBA = 2145718407;

					AddrTablebyProduct[0].Lengh = 14;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 19;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 693;
					AddrTablebyProduct[9].Lengh = 693;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[16].Lengh = 558;
					AddrTablebyProduct[18].Lengh = 693;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517809;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            // Cases 35 and 37 differ only in the lengths of slot 16 (602 against 1) and slot 18
            // (737 against 709).
            case 35:  //Tokyo_SC Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517747;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517773;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783939;
					AddrTablebyProduct[14].PrimaryLBA = 2145783941;
					AddrTablebyProduct[15].PrimaryLBA = 2145517801;
					AddrTablebyProduct[16].PrimaryLBA = 2145714311;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521843;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521869;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521897;
					AddrTablebyProduct[16].Backup_LBA = 2145718407;

					AddrTablebyProduct[0].Lengh = 15;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 19;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 737;
					AddrTablebyProduct[9].Lengh = 737;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[16].Lengh = 602;
					AddrTablebyProduct[18].Lengh = 737;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517812;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            case 37: //Tokyo6128 Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517747;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517773;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783939;
					AddrTablebyProduct[14].PrimaryLBA = 2145783941;
					AddrTablebyProduct[15].PrimaryLBA = 2145517801;
					AddrTablebyProduct[16].PrimaryLBA = 2145714311;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521843;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521869;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521897;
					AddrTablebyProduct[16].Backup_LBA = 2145718407;

					AddrTablebyProduct[0].Lengh = 15;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 19;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 737;
					AddrTablebyProduct[9].Lengh = 737;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[16].Lengh = 1;
					AddrTablebyProduct[18].Lengh = 709;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517812;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            // Sets slot 17, with 4 sectors and no backup, which no earlier case sets. Slot 13 is
            // left at its default.
            case 39: //TokyoDE6 Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517760;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517789;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517819;
					AddrTablebyProduct[16].PrimaryLBA = 2145714311;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[17].PrimaryLBA = 2146107921;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521856;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521885;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521915;
					AddrTablebyProduct[16].Backup_LBA = 2145718407;

					AddrTablebyProduct[0].Lengh = 17;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 21;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 711;
					AddrTablebyProduct[9].Lengh = 711;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[16].Lengh = 1;
					AddrTablebyProduct[18].Lengh = 711;
					AddrTablebyProduct[19].Lengh = 1;
					AddrTablebyProduct[17].Lengh = 4;

					AddrTablebyProduct[20].PrimaryLBA = 2145517830;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
            // The assignments are listed in a different order from the cases above. Order has no
            // effect, since each line writes a separate field. Unlike most cases, slot 20 here has
            // a backup, 4096 above its primary.
            case 42: //Obi2_SC, Obihiro_SC Line:874
				{
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[0].PrimaryLBA = 2145517759;
					AddrTablebyProduct[4].PrimaryLBA = 2145517790;
					AddrTablebyProduct[15].PrimaryLBA = 2145517820;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[16].PrimaryLBA = 2145714311;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521855;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521886;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521916;
					AddrTablebyProduct[16].Backup_LBA = 2145718407;

					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[0].Lengh = 17;
					AddrTablebyProduct[4].Lengh = 21;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[8].Lengh = 711;
					AddrTablebyProduct[9].Lengh = 711;
					AddrTablebyProduct[16].Lengh = 1;
					AddrTablebyProduct[18].Lengh = 711;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517831;
					AddrTablebyProduct[20].Backup_LBA = 2145521927;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
			// Shares slot 0's LBAs with case 24 but moves slots 4, 15 and 20 up by 4. It also adds
			// slots 18 and 19, uses 14 sectors for slot 0 and 685 for slots 8 and 9.
			case 40: // Line:875
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517717;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517739;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517759;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521813;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521835;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521855;

					AddrTablebyProduct[0].Lengh = 14;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 11;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 685;
					AddrTablebyProduct[9].Lengh = 685;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[18].Lengh = 685;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517769;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
			// Compared with case 31, slots 18 and 19 are added and slot 16 is left unset.
			case 41:  //ObiBGA Line:874
				{
					AddrTablebyProduct[0].PrimaryLBA = 2145517747;
					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[2].PrimaryLBA = 2146304000;
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[4].PrimaryLBA = 2145517769;
					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[13].PrimaryLBA = 2145783941;
					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[15].PrimaryLBA = 2145517791;
					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[19].PrimaryLBA = 2146238464;

					AddrTablebyProduct[0].Backup_LBA = 2145521843;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[4].Backup_LBA = 2145521865;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[15].Backup_LBA = 2145521887;

					AddrTablebyProduct[0].Lengh = 14;
					AddrTablebyProduct[1].Lengh = 80;
					AddrTablebyProduct[2].Lengh = 256;
					AddrTablebyProduct[3].Lengh = 3;
					AddrTablebyProduct[4].Lengh = 13;
					AddrTablebyProduct[7].Lengh = 5;
					AddrTablebyProduct[5].Lengh = 1;
					AddrTablebyProduct[6].Lengh = 1;
					AddrTablebyProduct[8].Lengh = 685;
					AddrTablebyProduct[9].Lengh = 685;
					AddrTablebyProduct[13].Lengh = 1;
					AddrTablebyProduct[14].Lengh = 1;
					AddrTablebyProduct[15].Lengh = 1;
					AddrTablebyProduct[18].Lengh = 685;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517801;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
			// Each slot is written as a group. Where a backup exists it sits 4096 LBAs above the
			// primary; for slot 15, 2146255104 + 4096 = 2146259200. Slot 2 starts at 2146189312
			// instead of the 2146304000 that many cases above use.
			case 45://MSW2_LOW
				{
					AddrTablebyProduct[3].PrimaryLBA = 2145386496;
					AddrTablebyProduct[3].Lengh = 2;

					AddrTablebyProduct[0].PrimaryLBA = 2145517759;
					AddrTablebyProduct[0].Backup_LBA = 2145521855;
					AddrTablebyProduct[0].Lengh = 18;

					AddrTablebyProduct[4].PrimaryLBA = 2145517810;
					AddrTablebyProduct[4].Backup_LBA = 2145521906;
					AddrTablebyProduct[4].Lengh = 22;

					AddrTablebyProduct[15].PrimaryLBA = 2146255104;
					AddrTablebyProduct[15].Backup_LBA = 2146259200;
					AddrTablebyProduct[15].Lengh = 1;

					AddrTablebyProduct[1].PrimaryLBA = 2145648640;
					AddrTablebyProduct[1].Backup_LBA = 2145652736;
					AddrTablebyProduct[1].Lengh = 80;

					AddrTablebyProduct[7].PrimaryLBA = 2145714304;
					AddrTablebyProduct[7].Backup_LBA = 2145718400;
					AddrTablebyProduct[7].Lengh = 5;

					AddrTablebyProduct[5].PrimaryLBA = 2145783808;
					AddrTablebyProduct[5].Lengh = 1;

					AddrTablebyProduct[6].PrimaryLBA = 2145783939;
					AddrTablebyProduct[6].Lengh = 1;

					AddrTablebyProduct[14].PrimaryLBA = 2145783942;
					AddrTablebyProduct[14].Lengh = 1;

					AddrTablebyProduct[18].PrimaryLBA = 2145910784;
					AddrTablebyProduct[18].Lengh = 782;

					AddrTablebyProduct[19].PrimaryLBA = 2146238464;
					AddrTablebyProduct[19].Lengh = 1;

					AddrTablebyProduct[2].PrimaryLBA = 2146189312;
					AddrTablebyProduct[2].Lengh = 256;

					AddrTablebyProduct[8].PrimaryLBA = 2146369536;
					AddrTablebyProduct[8].Lengh = 782;

					AddrTablebyProduct[9].PrimaryLBA = 2146373632;
					AddrTablebyProduct[9].Lengh = 782;

					AddrTablebyProduct[16].PrimaryLBA = 2146189570;
					AddrTablebyProduct[16].Backup_LBA = 2146193666;
					AddrTablebyProduct[16].Lengh = 1;

					AddrTablebyProduct[20].PrimaryLBA = 2145517852;
					AddrTablebyProduct[20].Backup_LBA = 2145521948;
					AddrTablebyProduct[20].Lengh = 1;

					break;
				}
			// These models share one layout, with LBAs above 2^32, so ulong is needed. Only the
			// length of table 16 differs between them, chosen by the inner switch.
			case 46://Scale
			case 47:
			case 48:
			case 49:
			case 53:
			case 54:
			case 55:
			case 56:
				{
					// For slots 0, 1, 4, 5, 7, 15, 16, 34 and 35 of this group, the backup lies
					// 1048576 LBAs above the primary. For example, slot 4 gives 16911434945 +
					// 1048576 = 16912483521.
					AddrTablebyProduct[4].PrimaryLBA = 16911434945;
					AddrTablebyProduct[4].Backup_LBA = 16912483521;
					AddrTablebyProduct[4].Lengh = 165;

					AddrTablebyProduct[0].PrimaryLBA = 16911435110;
					AddrTablebyProduct[0].Backup_LBA = 16912483686;
					AddrTablebyProduct[0].Lengh = 128;

					AddrTablebyProduct[3].PrimaryLBA = 16911435263;
					AddrTablebyProduct[3].Lengh = 3;

					AddrTablebyProduct[15].PrimaryLBA = 16911469454;
					AddrTablebyProduct[15].Backup_LBA = 16912518030;
					AddrTablebyProduct[15].Lengh = 8;

					AddrTablebyProduct[1].PrimaryLBA = 16911440448;
					AddrTablebyProduct[1].Backup_LBA = 16912489024;
					AddrTablebyProduct[1].Lengh = 256;

					AddrTablebyProduct[7].PrimaryLBA = 16911437928;
					AddrTablebyProduct[7].Backup_LBA = 16912486504;
					AddrTablebyProduct[7].Lengh = 5;

					AddrTablebyProduct[5].PrimaryLBA = 16911524893;
					AddrTablebyProduct[5].Backup_LBA = 16912573469;
					AddrTablebyProduct[5].Lengh = 4;

					AddrTablebyProduct[6].PrimaryLBA = 16911437827;
					AddrTablebyProduct[6].Lengh = 1;

					AddrTablebyProduct[14].PrimaryLBA = 16911437934;
					AddrTablebyProduct[14].Lengh = 1;

					AddrTablebyProduct[2].PrimaryLBA = 16911444224;
					AddrTablebyProduct[2].Lengh = 512;

					AddrTablebyProduct[8].PrimaryLBA = 16911443712;
					AddrTablebyProduct[8].Lengh = 512;

					AddrTablebyProduct[26].PrimaryLBA = 16911444736;
					AddrTablebyProduct[26].Backup_LBA = 16911444736;
					AddrTablebyProduct[26].Lengh = 512;

					AddrTablebyProduct[16].PrimaryLBA = 16911447808;
					AddrTablebyProduct[16].Backup_LBA = 16912496384;
					// The inner switch reads m_Hddinfo, not the ModelType argument. The
					// constructor passes the same value, but a direct call with a different model
					// would mix the two.
					switch(m_Hddinfo.ModelType)
					{
						// If m_Hddinfo.ModelType matches none of these cases, slot 16 keeps its
						// default length while its LBAs are set.
						case 46: //Rainbow
						case 47: //Piano(SSR)
							{
								AddrTablebyProduct[16].Lengh = 300;
								break;
							}

						case 48: //Trumpet
						case 49: //CoffeeA2, Bassoon, Cymbal
						case 53:
						case 54:
						case 55:
						case 56:
							{
								AddrTablebyProduct[16].Lengh = 602;
								break;
							}
					}

					// Slots 34 and 35 are set only by this group and by cases 50 to 52.
					AddrTablebyProduct[35].PrimaryLBA = 16911449808;
					AddrTablebyProduct[35].Backup_LBA = 16912498384;
					AddrTablebyProduct[35].Lengh = 256;

					AddrTablebyProduct[34].PrimaryLBA = 16911450064;
					AddrTablebyProduct[34].Backup_LBA = 16912498640;
					AddrTablebyProduct[34].Lengh = 40;

					break;
				}
		// This block, and cases 15, 16, 27, 8, 25, 7, 14 and 17, fill slots 10, 11 and 12 instead
		// of slot 9. Each of those three slots has a backup 4096 above its primary; for slot 10,
		// 2146304000 + 4096 = 2146308096.
		case 9: //ET Line:876
		case 13://ND Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517749;
				AddrTablebyProduct[1].PrimaryLBA = 2145648869;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041945;
				AddrTablebyProduct[4].PrimaryLBA = 2145517765;
				AddrTablebyProduct[7].PrimaryLBA = 2146042080;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[15].PrimaryLBA = 2145517735;

				AddrTablebyProduct[0].Backup_LBA = 2145521845;
				AddrTablebyProduct[1].Backup_LBA = 2145652965;
				AddrTablebyProduct[4].Backup_LBA = 2145521861;
				AddrTablebyProduct[7].Backup_LBA = 2146046176;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521831;

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 31;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		// Shared by models 15 and 16. Case 8 repeats these values and only adds explicit zero
		// backups for slots 2 and 3.
		case 15://PG2 Line:876
		case 16://PG2(2) Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517752;
				AddrTablebyProduct[1].PrimaryLBA = 2145648896;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041945;
				AddrTablebyProduct[4].PrimaryLBA = 2145517770;
				AddrTablebyProduct[7].PrimaryLBA = 2146042080;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[15].PrimaryLBA = 2145517742;

				AddrTablebyProduct[0].Backup_LBA = 2145521848;
				AddrTablebyProduct[1].Backup_LBA = 2145652992;
				AddrTablebyProduct[4].Backup_LBA = 2145521866;
				AddrTablebyProduct[7].Backup_LBA = 2146046176;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521838; 

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 28;
				AddrTablebyProduct[7].Lengh = 5;
                AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		// Case 25 repeats this block except for slot 1, whose primary and backup are each 26
		// lower.
		case 27: //PG2_FRU Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517793;
				AddrTablebyProduct[1].PrimaryLBA = 2145648896;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041993;
				AddrTablebyProduct[4].PrimaryLBA = 2145517818;
				AddrTablebyProduct[7].PrimaryLBA = 2146042128;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[13].PrimaryLBA = 2146042193;
				AddrTablebyProduct[14].PrimaryLBA = 2146042194;
				AddrTablebyProduct[15].PrimaryLBA = 2145517784;

				AddrTablebyProduct[0].Backup_LBA = 2145521889;
				AddrTablebyProduct[1].Backup_LBA = 2145652992;
				AddrTablebyProduct[4].Backup_LBA = 2145521914;
				AddrTablebyProduct[7].Backup_LBA = 2146046224;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521880;

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 36;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[13].Lengh = 1;
				AddrTablebyProduct[14].Lengh = 1;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		case 8: //PG1a Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517752;
				AddrTablebyProduct[1].PrimaryLBA = 2145648896;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041945;
				AddrTablebyProduct[4].PrimaryLBA = 2145517770;
				AddrTablebyProduct[7].PrimaryLBA = 2146042080;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[15].PrimaryLBA = 2145517742;

				AddrTablebyProduct[0].Backup_LBA = 2145521848;
				AddrTablebyProduct[1].Backup_LBA = 2145652992;
				AddrTablebyProduct[2].Backup_LBA = 0;
				AddrTablebyProduct[3].Backup_LBA = 0;
				AddrTablebyProduct[4].Backup_LBA = 2145521866;
				AddrTablebyProduct[7].Backup_LBA = 2146046176;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521838;

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 28;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		case 25:   //PG2a_FRU Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517793;
				AddrTablebyProduct[1].PrimaryLBA = 2145648870;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041993;
				AddrTablebyProduct[4].PrimaryLBA = 2145517818;
				AddrTablebyProduct[7].PrimaryLBA = 2146042128;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[13].PrimaryLBA = 2146042193;
				AddrTablebyProduct[14].PrimaryLBA = 2146042194;
				AddrTablebyProduct[15].PrimaryLBA = 2145517784;

				AddrTablebyProduct[0].Backup_LBA = 2145521889;
				AddrTablebyProduct[1].Backup_LBA = 2145652966;
				AddrTablebyProduct[4].Backup_LBA = 2145521914;
				AddrTablebyProduct[7].Backup_LBA = 2146046224;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521880;

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 36;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[13].Lengh = 1;
				AddrTablebyProduct[14].Lengh = 1;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		// Cases 7 and 14 hold identical values.
		case 7: //PDM Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517747;
				AddrTablebyProduct[1].PrimaryLBA = 2145648885;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041945;
				AddrTablebyProduct[4].PrimaryLBA = 2145517767;
				AddrTablebyProduct[7].PrimaryLBA = 2146042080;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[15].PrimaryLBA = 2145517735;

				AddrTablebyProduct[0].Backup_LBA = 2145521843;
				AddrTablebyProduct[1].Backup_LBA = 2145652981;
				AddrTablebyProduct[4].Backup_LBA = 2145521863;
				AddrTablebyProduct[7].Backup_LBA = 2146046176;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521831;

				AddrTablebyProduct[0].Lengh = 4;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 37;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		case 14://PDM2 Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517747;
				AddrTablebyProduct[1].PrimaryLBA = 2145648885;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041945;
				AddrTablebyProduct[4].PrimaryLBA = 2145517767;
				AddrTablebyProduct[7].PrimaryLBA = 2146042080;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[15].PrimaryLBA = 2145517735; 

				AddrTablebyProduct[0].Backup_LBA = 2145521843;
				AddrTablebyProduct[1].Backup_LBA = 2145652981;
				AddrTablebyProduct[4].Backup_LBA = 2145521863;
				AddrTablebyProduct[7].Backup_LBA = 2146046176;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521831;

				AddrTablebyProduct[0].Lengh = 4;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 37;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		// Matches case 15 except for slot 4, which starts 3 higher and has 45 sectors; its backup
		// also moves up by 3.
		case 17: //PDM3 Line:876
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517752;
				AddrTablebyProduct[1].PrimaryLBA = 2145648896;
				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[3].PrimaryLBA = 2146041945;
				AddrTablebyProduct[4].PrimaryLBA = 2145517773;
				AddrTablebyProduct[7].PrimaryLBA = 2146042080;
				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				AddrTablebyProduct[12].PrimaryLBA = 2145976320;
				AddrTablebyProduct[15].PrimaryLBA = 2145517742;

				AddrTablebyProduct[0].Backup_LBA = 2145521848;
				AddrTablebyProduct[1].Backup_LBA = 2145652992;
				AddrTablebyProduct[4].Backup_LBA = 2145521869;
				AddrTablebyProduct[7].Backup_LBA = 2146046176;
				AddrTablebyProduct[10].Backup_LBA = 2146308096;
				AddrTablebyProduct[11].Backup_LBA = 2146373632;
				AddrTablebyProduct[12].Backup_LBA = 2145980416;
				AddrTablebyProduct[15].Backup_LBA = 2145521838;

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 45;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[15].Lengh = 1;

				break;
			}
		// This model spreads two tables across several fixed slots (21–25 and 28–32), each with a
		// single copy and no backup.
		case 30: //HDN726060V0 Line: 684
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145517837;
				AddrTablebyProduct[15].PrimaryLBA = 2145517828;
				AddrTablebyProduct[4].PrimaryLBA = 2145517870;
				AddrTablebyProduct[16].PrimaryLBA = 2145386496;

				AddrTablebyProduct[12].PrimaryLBA = 2145976320;

				AddrTablebyProduct[1].PrimaryLBA = 2145648896;

				AddrTablebyProduct[5].PrimaryLBA = 2146041856;
				AddrTablebyProduct[6].PrimaryLBA = 2146041862;

				AddrTablebyProduct[3].PrimaryLBA = 2146041993;

				AddrTablebyProduct[7].PrimaryLBA = 2146042128;

				AddrTablebyProduct[13].PrimaryLBA = 2146042193;

				AddrTablebyProduct[14].PrimaryLBA = 2146042194;

				AddrTablebyProduct[2].PrimaryLBA = 2146172928;
				AddrTablebyProduct[8].PrimaryLBA = 2146177024;

				// Slot 10 starts a run with slots 28 to 32, spaced 4096 apart from 2146304000 to
				// 2146324480. Slot 11 starts a run of the same kind with slots 21 to 25, ending at
				// 2146390016.
				AddrTablebyProduct[10].PrimaryLBA = 2146304000;
				//HDD dosn't have Primary/Backup.
				AddrTablebyProduct[28].PrimaryLBA = 2146308096;
				AddrTablebyProduct[29].PrimaryLBA = 2146312192;
				AddrTablebyProduct[30].PrimaryLBA = 2146316288;
				AddrTablebyProduct[31].PrimaryLBA = 2146320384;
				AddrTablebyProduct[32].PrimaryLBA = 2146324480;

				AddrTablebyProduct[11].PrimaryLBA = 2146369536;
				//HDD dosn't have Primary/Backup.
				AddrTablebyProduct[21].PrimaryLBA = 2146373632;
				AddrTablebyProduct[22].PrimaryLBA = 2146377728;
				AddrTablebyProduct[23].PrimaryLBA = 2146381824;
				AddrTablebyProduct[24].PrimaryLBA = 2146385920;
				AddrTablebyProduct[25].PrimaryLBA = 2146390016;

				AddrTablebyProduct[0].Backup_LBA = 2145521933;

				AddrTablebyProduct[1].Backup_LBA = 2145652992;

				AddrTablebyProduct[4].Backup_LBA = 2145521966;

				AddrTablebyProduct[7].Backup_LBA = 2146046224;

				AddrTablebyProduct[12].Backup_LBA = 2145980416;

				AddrTablebyProduct[15].Backup_LBA = 2145521924;

				AddrTablebyProduct[16].Backup_LBA = 2145452032;

				AddrTablebyProduct[0].Lengh = 3;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 55;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 512;
				AddrTablebyProduct[28].Lengh = 512;
				AddrTablebyProduct[29].Lengh = 512;
				AddrTablebyProduct[30].Lengh = 512;
				AddrTablebyProduct[31].Lengh = 512;
				AddrTablebyProduct[32].Lengh = 512;
				AddrTablebyProduct[11].Lengh = 512;
				AddrTablebyProduct[21].Lengh = 512;
				AddrTablebyProduct[22].Lengh = 512;
				AddrTablebyProduct[23].Lengh = 512;
				AddrTablebyProduct[24].Lengh = 512;
				AddrTablebyProduct[25].Lengh = 512;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[13].Lengh = 1;
				AddrTablebyProduct[14].Lengh = 1;
				AddrTablebyProduct[15].Lengh = 1;
				AddrTablebyProduct[16].Lengh = 1;

				break;
			}
		// These LBAs are above int.MaxValue (2147483647) but below 2^32. The runs from slot 10
		// through slots 28 to 32, and from slot 11 through slots 21 to 25, keep the 4096 spacing,
		// and the run slots that get a length get 768 sectors.
		case 33: //MASTER_ENTERPRISE SAS:1366
			{
				AddrTablebyProduct[15].PrimaryLBA = 4261544331;
				AddrTablebyProduct[4].PrimaryLBA = 4261544388;
				AddrTablebyProduct[0].PrimaryLBA = 4261544440;
				AddrTablebyProduct[1].PrimaryLBA = 4261675352;

				AddrTablebyProduct[16].PrimaryLBA = 4261871616;

				AddrTablebyProduct[12].PrimaryLBA = 4262002688;
				AddrTablebyProduct[5].PrimaryLBA = 4262068224;

				AddrTablebyProduct[6].PrimaryLBA = 4262068230;
				AddrTablebyProduct[3].PrimaryLBA = 4262068361;
				AddrTablebyProduct[7].PrimaryLBA = 4262068496;
				AddrTablebyProduct[13].PrimaryLBA = 4262068561;

				AddrTablebyProduct[14].PrimaryLBA = 4262068562;
				AddrTablebyProduct[2].PrimaryLBA = 4262199296;

				AddrTablebyProduct[8].PrimaryLBA = 4262203392;
				AddrTablebyProduct[10].PrimaryLBA = 4262330368;

				AddrTablebyProduct[28].PrimaryLBA = 4262334464;
				AddrTablebyProduct[29].PrimaryLBA = 4262338560;
				AddrTablebyProduct[30].PrimaryLBA = 4262342656;
				AddrTablebyProduct[31].PrimaryLBA = 4262346752;
				AddrTablebyProduct[32].PrimaryLBA = 4262350848;
				AddrTablebyProduct[11].PrimaryLBA = 4262395904;
				AddrTablebyProduct[21].PrimaryLBA = 4262400000;
				AddrTablebyProduct[22].PrimaryLBA = 4262404096;
				AddrTablebyProduct[23].PrimaryLBA = 4262408192;
				AddrTablebyProduct[24].PrimaryLBA = 4262412288;
				AddrTablebyProduct[25].PrimaryLBA = 4262416384;

				AddrTablebyProduct[0].Backup_LBA = 4261548536;
				AddrTablebyProduct[1].Backup_LBA = 4261679448;
				AddrTablebyProduct[4].Backup_LBA = 4261548484;
				AddrTablebyProduct[7].Backup_LBA = 4262072592;
				AddrTablebyProduct[12].Backup_LBA = 4262006784;
				AddrTablebyProduct[15].Backup_LBA = 4261548427;
				AddrTablebyProduct[16].Backup_LBA = 4261875712;

				AddrTablebyProduct[0].Lengh = 39;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 52;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 768;
				AddrTablebyProduct[28].Lengh = 768;
				AddrTablebyProduct[29].Lengh = 768;
				AddrTablebyProduct[30].Lengh = 768;
				AddrTablebyProduct[31].Lengh = 768;
				AddrTablebyProduct[11].Lengh = 768;
				AddrTablebyProduct[21].Lengh = 768;
				AddrTablebyProduct[22].Lengh = 768;
				AddrTablebyProduct[23].Lengh = 768;
				AddrTablebyProduct[24].Lengh = 768;
				AddrTablebyProduct[25].Lengh = 768;
				AddrTablebyProduct[12].Lengh = 768;
				AddrTablebyProduct[13].Lengh = 1;
				AddrTablebyProduct[14].Lengh = 1;
				AddrTablebyProduct[15].Lengh = 2;
				AddrTablebyProduct[16].Lengh = 1;

				break;
			}
		// Differs from case 38 in the LBAs of slots 0, 1, 4 and 15 and their backups, in slot 0's
		// length (44), and in slot 10 having no backup.
		case 36: //MASTER_BreakPrimary SAS:1366
			{
				AddrTablebyProduct[0].PrimaryLBA = 4261544474;
				AddrTablebyProduct[1].PrimaryLBA = 4261675382;
				AddrTablebyProduct[2].PrimaryLBA = 4262199296;
				AddrTablebyProduct[3].PrimaryLBA = 4262068361;
				AddrTablebyProduct[4].PrimaryLBA = 4261544422;
				AddrTablebyProduct[7].PrimaryLBA = 4262068496;
				AddrTablebyProduct[5].PrimaryLBA = 4262068224;
				AddrTablebyProduct[6].PrimaryLBA = 4262068230;
				AddrTablebyProduct[8].PrimaryLBA = 4262203392;
				AddrTablebyProduct[10].PrimaryLBA = 4262330368;
				AddrTablebyProduct[28].PrimaryLBA = 4262334464;
				AddrTablebyProduct[29].PrimaryLBA = 4262338560;
				AddrTablebyProduct[30].PrimaryLBA = 4262342656;
				AddrTablebyProduct[31].PrimaryLBA = 4262346752;
				AddrTablebyProduct[32].PrimaryLBA = 4262350848;
				AddrTablebyProduct[11].PrimaryLBA = 4262395904;
				AddrTablebyProduct[21].PrimaryLBA = 4262400000;
				AddrTablebyProduct[22].PrimaryLBA = 4262404096;
				AddrTablebyProduct[23].PrimaryLBA = 4262408192;
				AddrTablebyProduct[24].PrimaryLBA = 4262412288;
				AddrTablebyProduct[25].PrimaryLBA = 4262416384;
				AddrTablebyProduct[12].PrimaryLBA = 4262002688;
				AddrTablebyProduct[13].PrimaryLBA = 4262068561;
				AddrTablebyProduct[14].PrimaryLBA = 4262068562;
				AddrTablebyProduct[15].PrimaryLBA = 4261544340;
				AddrTablebyProduct[16].PrimaryLBA = 4261871616;

				AddrTablebyProduct[0].Backup_LBA = 4261548570;
				AddrTablebyProduct[1].Backup_LBA = 4261679478;
				AddrTablebyProduct[4].Backup_LBA = 4261548518;
				AddrTablebyProduct[7].Backup_LBA = 4262072592;
				AddrTablebyProduct[12].Backup_LBA = 4262006784;
				AddrTablebyProduct[15].Backup_LBA = 4261548436;
				AddrTablebyProduct[16].Backup_LBA = 4261875712;

				AddrTablebyProduct[0].Lengh = 44;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 52;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 768;
				AddrTablebyProduct[28].Lengh = 768;
				AddrTablebyProduct[29].Lengh = 768;
				AddrTablebyProduct[30].Lengh = 768;
				AddrTablebyProduct[31].Lengh = 768;
				AddrTablebyProduct[32].Lengh = 768;
				AddrTablebyProduct[11].Lengh = 768;
				AddrTablebyProduct[21].Lengh = 768;
				AddrTablebyProduct[22].Lengh = 768;
				AddrTablebyProduct[23].Lengh = 768;
				AddrTablebyProduct[24].Lengh = 768;
				AddrTablebyProduct[25].Lengh = 768;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[13].Lengh = 1;
				AddrTablebyProduct[14].Lengh = 1;
				AddrTablebyProduct[15].Lengh = 2;
				AddrTablebyProduct[16].Lengh = 1;

				break;

			}
		// Every LBA matches case 33, except that slot 10 also gets a backup. Slot 12 gets 512
		// sectors and slot 32 gets 768.
		case 38: //MASTER SAS:1366
			{
				AddrTablebyProduct[0].PrimaryLBA = 4261544440;
				AddrTablebyProduct[16].PrimaryLBA = 4261871616;
				AddrTablebyProduct[1].PrimaryLBA = 4261675352;
				AddrTablebyProduct[2].PrimaryLBA = 4262199296;
				AddrTablebyProduct[3].PrimaryLBA = 4262068361;
				AddrTablebyProduct[4].PrimaryLBA = 4261544388;
				AddrTablebyProduct[7].PrimaryLBA = 4262068496;
				AddrTablebyProduct[5].PrimaryLBA = 4262068224;
				AddrTablebyProduct[6].PrimaryLBA = 4262068230;
				AddrTablebyProduct[8].PrimaryLBA = 4262203392;
				AddrTablebyProduct[10].PrimaryLBA = 4262330368;
				AddrTablebyProduct[28].PrimaryLBA = 4262334464;
				AddrTablebyProduct[29].PrimaryLBA = 4262338560;
				AddrTablebyProduct[30].PrimaryLBA = 4262342656;
				AddrTablebyProduct[31].PrimaryLBA = 4262346752;
				AddrTablebyProduct[32].PrimaryLBA = 4262350848;

				AddrTablebyProduct[11].PrimaryLBA = 4262395904;
				AddrTablebyProduct[21].PrimaryLBA = 4262400000;
				AddrTablebyProduct[22].PrimaryLBA = 4262404096;
				AddrTablebyProduct[23].PrimaryLBA = 4262408192;
				AddrTablebyProduct[24].PrimaryLBA = 4262412288;
				AddrTablebyProduct[25].PrimaryLBA = 4262416384;

				AddrTablebyProduct[12].PrimaryLBA = 4262002688;
				AddrTablebyProduct[13].PrimaryLBA = 4262068561;
				AddrTablebyProduct[14].PrimaryLBA = 4262068562;
				AddrTablebyProduct[15].PrimaryLBA = 4261544331;

				AddrTablebyProduct[0].Backup_LBA = 4261548536;
				AddrTablebyProduct[1].Backup_LBA = 4261679448;
				AddrTablebyProduct[4].Backup_LBA = 4261548484;
				AddrTablebyProduct[7].Backup_LBA = 4262072592;
				AddrTablebyProduct[10].Backup_LBA = 4262334464;
				AddrTablebyProduct[12].Backup_LBA = 4262006784;
				AddrTablebyProduct[15].Backup_LBA = 4261548427;
				AddrTablebyProduct[16].Backup_LBA = 4261875712;

				AddrTablebyProduct[0].Lengh = 39;
				AddrTablebyProduct[1].Lengh = 32;
				AddrTablebyProduct[2].Lengh = 512;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 52;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 2;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 512;
				AddrTablebyProduct[10].Lengh = 768;
				AddrTablebyProduct[28].Lengh = 768;
				AddrTablebyProduct[29].Lengh = 768;
				AddrTablebyProduct[30].Lengh = 768;
				AddrTablebyProduct[31].Lengh = 768;
				AddrTablebyProduct[32].Lengh = 768;
				AddrTablebyProduct[11].Lengh = 768;
				AddrTablebyProduct[21].Lengh = 768;
				AddrTablebyProduct[22].Lengh = 768;
				AddrTablebyProduct[23].Lengh = 768;
				AddrTablebyProduct[24].Lengh = 768;
				AddrTablebyProduct[25].Lengh = 768;
				AddrTablebyProduct[12].Lengh = 512;
				AddrTablebyProduct[13].Lengh = 1;
				AddrTablebyProduct[14].Lengh = 1;
				AddrTablebyProduct[15].Lengh = 2;
				AddrTablebyProduct[16].Lengh = 1;
				break;
			}
        // Slots 0, 1, 4 and 15 have backups 1048576 above their primaries, as in cases 46 to 56.
        case 43: //MIYA_GS_2U
			{
				/* Note: PSQZ Len is adjusted to handle Load Imp Bucket */
				AddrTablebyProduct[0].PrimaryLBA = 16911434854;
				AddrTablebyProduct[0].Backup_LBA = 16912483430;
				AddrTablebyProduct[0].Lengh = 98;

				AddrTablebyProduct[4].PrimaryLBA = 16911434689;
				AddrTablebyProduct[4].Backup_LBA = 16912483265;
				AddrTablebyProduct[4].Lengh = 165;

				AddrTablebyProduct[15].PrimaryLBA = 16911438346;
				AddrTablebyProduct[15].Backup_LBA = 16912486922;
				AddrTablebyProduct[15].Lengh = 4;

				AddrTablebyProduct[17].PrimaryLBA = 16911438918;
				AddrTablebyProduct[17].Backup_LBA = 16912487494;

				AddrTablebyProduct[1].PrimaryLBA = 16911442420;
				AddrTablebyProduct[1].Backup_LBA = 16912490996;
				AddrTablebyProduct[1].Lengh = 64;

				AddrTablebyProduct[7].PrimaryLBA = 16911449749;
				AddrTablebyProduct[7].Backup_LBA = 16912498330;
				AddrTablebyProduct[7].Lengh = 5;

				AddrTablebyProduct[5].PrimaryLBA = 16911449600;
				AddrTablebyProduct[5].Backup_LBA = 16912498176;
				AddrTablebyProduct[5].Lengh = 2;

				AddrTablebyProduct[3].PrimaryLBA = 16911449640;
				AddrTablebyProduct[3].Lengh = 3;

				AddrTablebyProduct[6].PrimaryLBA = 16911449648;
				AddrTablebyProduct[6].Backup_LBA = 16912498224;
				AddrTablebyProduct[6].Lengh = 1;

				AddrTablebyProduct[14].PrimaryLBA = 16911449755;
				AddrTablebyProduct[14].Backup_LBA = 16912498331;
				AddrTablebyProduct[14].Lengh = 1;

				AddrTablebyProduct[16].PrimaryLBA = 16911458304;
				AddrTablebyProduct[16].Backup_LBA = 16912506880;
				AddrTablebyProduct[16].Lengh = 1;

				AddrTablebyProduct[26].PrimaryLBA = 16911465984;
				AddrTablebyProduct[26].Backup_LBA = 16912514560;
				AddrTablebyProduct[26].Lengh = 512;

				AddrTablebyProduct[8].PrimaryLBA = 16911466496;
				AddrTablebyProduct[8].Lengh = 512;

				AddrTablebyProduct[2].PrimaryLBA = 16911467008;
				AddrTablebyProduct[2].Lengh = 512;

				AddrTablebyProduct[12].PrimaryLBA = 16911467520;
				AddrTablebyProduct[12].Lengh = 512;

				AddrTablebyProduct[10].PrimaryLBA = 16911470592;
				AddrTablebyProduct[10].Lengh = 972;

				AddrTablebyProduct[11].PrimaryLBA = 16911471616;
				AddrTablebyProduct[11].Lengh = 972;
				break;
			}
		// Writes the same slots as case 43, with every backup grouped at the end. Slot 17 differs
		// in its LBAs and is given a length of 4 here.
		case 44://MIYA_GS_2U_R1
			{
				/* Note: PSQZ Len is adjusted to handle Load Imp Bucket */
				AddrTablebyProduct[4].PrimaryLBA = 16911434689;
				AddrTablebyProduct[4].Lengh = 165;

				AddrTablebyProduct[0].PrimaryLBA = 16911434854;
				AddrTablebyProduct[0].Lengh = 98;

				AddrTablebyProduct[15].PrimaryLBA = 16911438346;
				AddrTablebyProduct[15].Lengh = 4;

				AddrTablebyProduct[17].PrimaryLBA = 16911438984;
				AddrTablebyProduct[17].Lengh = 4;

				AddrTablebyProduct[1].PrimaryLBA = 16911442420;
				AddrTablebyProduct[1].Lengh = 64;

				AddrTablebyProduct[5].PrimaryLBA = 16911449600;
				AddrTablebyProduct[5].Backup_LBA = 16912498176;
				AddrTablebyProduct[5].Lengh = 2;

				AddrTablebyProduct[3].PrimaryLBA = 16911449640;
				AddrTablebyProduct[3].Lengh = 3;

				AddrTablebyProduct[6].PrimaryLBA = 16911449648;
				AddrTablebyProduct[6].Lengh = 1;

				AddrTablebyProduct[7].PrimaryLBA = 16911449749;
				AddrTablebyProduct[7].Lengh = 5;

				// Slot 14's LBA and slot 16's length are set next to each other. Each slot's other
				// field is filled in further down, so together both slots end up complete.
				AddrTablebyProduct[14].PrimaryLBA = 16911449755;
				AddrTablebyProduct[16].Lengh = 1;

				AddrTablebyProduct[16].PrimaryLBA = 16911458304;

				AddrTablebyProduct[26].PrimaryLBA = 16911465984;
				AddrTablebyProduct[26].Lengh = 512;

				AddrTablebyProduct[14].Lengh = 1;

				AddrTablebyProduct[8].PrimaryLBA = 16911466496;
				AddrTablebyProduct[8].Lengh = 512;

				AddrTablebyProduct[2].PrimaryLBA = 16911467008;
				AddrTablebyProduct[2].Lengh = 512;

				AddrTablebyProduct[12].PrimaryLBA = 16911467520;
				AddrTablebyProduct[12].Lengh = 512;

				AddrTablebyProduct[10].PrimaryLBA = 16911470592;
				AddrTablebyProduct[10].Lengh = 972;

				AddrTablebyProduct[11].PrimaryLBA = 16911471616;
				AddrTablebyProduct[11].Lengh = 972;

				AddrTablebyProduct[0].Backup_LBA = 16912483430;
				AddrTablebyProduct[1].Backup_LBA = 16912490996;
				AddrTablebyProduct[4].Backup_LBA = 16912483265;
				AddrTablebyProduct[15].Backup_LBA = 16912486922;
				AddrTablebyProduct[7].Backup_LBA = 16912498330;
				AddrTablebyProduct[16].Backup_LBA = 16912506880;
				AddrTablebyProduct[26].Backup_LBA = 16912514560;
				AddrTablebyProduct[17].Backup_LBA = 16912487560;
				AddrTablebyProduct[6].Backup_LBA = 16912498223;
				AddrTablebyProduct[14].Backup_LBA = 16912498331;
				break;
			}
		// Uses the same LBAs and lengths as cases 46 to 56 for every slot, except that slot 26 has
		// no backup and slot 16 gets 2000 or 1400 sectors from the inner switch.
		case 50: //CALYPSO_mini, CALYPSO_mini_R2, CALYPSO_mini_R3
		case 51:
		case 52:
			{
				AddrTablebyProduct[3].PrimaryLBA = 16911435263;
				AddrTablebyProduct[3].Lengh = 3;

				AddrTablebyProduct[0].PrimaryLBA = 16911435110;
				AddrTablebyProduct[0].Backup_LBA = 16912483686;
				AddrTablebyProduct[0].Lengh = 128;

				AddrTablebyProduct[4].PrimaryLBA = 16911434945;
				AddrTablebyProduct[4].Backup_LBA = 16912483521;
				AddrTablebyProduct[4].Lengh = 165;

				AddrTablebyProduct[6].PrimaryLBA = 16911437827;
				AddrTablebyProduct[6].Lengh = 1;

				AddrTablebyProduct[14].PrimaryLBA = 16911437934;
				AddrTablebyProduct[14].Lengh = 1;

				AddrTablebyProduct[7].PrimaryLBA = 16911437928;
				AddrTablebyProduct[7].Backup_LBA = 16912486504;
				AddrTablebyProduct[7].Lengh = 5;

				AddrTablebyProduct[1].PrimaryLBA = 16911440448;
				AddrTablebyProduct[1].Backup_LBA = 16912489024;
				AddrTablebyProduct[1].Lengh = 256;

				AddrTablebyProduct[8].PrimaryLBA = 16911443712;
				AddrTablebyProduct[8].Lengh = 512;

				AddrTablebyProduct[2].PrimaryLBA = 16911444224;
				AddrTablebyProduct[2].Lengh = 512;

				AddrTablebyProduct[26].PrimaryLBA = 16911444736;
				AddrTablebyProduct[26].Lengh = 512;

				AddrTablebyProduct[15].PrimaryLBA = 16911469454;
				AddrTablebyProduct[15].Backup_LBA = 16912518030;
				AddrTablebyProduct[15].Lengh = 8;

				AddrTablebyProduct[5].PrimaryLBA = 16911524893;
				AddrTablebyProduct[5].Backup_LBA = 16912573469;
				AddrTablebyProduct[5].Lengh = 4;

				AddrTablebyProduct[16].PrimaryLBA = 16911447808;
				AddrTablebyProduct[16].Backup_LBA = 16912496384;
				// Same as the Scale group: table 16's length depends on the model in m_Hddinfo.
				switch (m_Hddinfo.ModelType)
				{
					case 50://CALYPSO_mini
						{
							AddrTablebyProduct[16].Lengh = 2000;
							break;
						}
					case 51: //CALYPSO_mini_R2
					case 52: //CALYPSO_mini_R3
						{
							AddrTablebyProduct[16].Lengh = 1400;
							break;
						}
				}

				AddrTablebyProduct[35].PrimaryLBA = 16911449808;
				AddrTablebyProduct[35].Backup_LBA = 16912498384;
				AddrTablebyProduct[35].Lengh = 256;

				AddrTablebyProduct[34].PrimaryLBA = 16911450064;
				AddrTablebyProduct[34].Backup_LBA = 16912498640;
				AddrTablebyProduct[34].Lengh = 40;

				break;
			}
		// Every slot set here has a backup exactly 4096 above its primary; for slot 0, 66978052 +
		// 4096 = 66982148. Each table this model defines therefore gets a backup attempt in SPC
		// mode.
		case 12: //MP5(NORRATIX) PW1, MP5B(NORRATIX) PW2
			{
				AddrTablebyProduct[0].PrimaryLBA = 66978052;
				AddrTablebyProduct[1].PrimaryLBA = 66978560;
				AddrTablebyProduct[2].PrimaryLBA = 66980096;
				AddrTablebyProduct[3].PrimaryLBA = 66978084;
				AddrTablebyProduct[4].PrimaryLBA = 66978060;
				AddrTablebyProduct[7].PrimaryLBA = 66978089;
				AddrTablebyProduct[5].PrimaryLBA = 66978892;
				AddrTablebyProduct[6].PrimaryLBA = 66978883;
				AddrTablebyProduct[8].PrimaryLBA = 66980352;
				AddrTablebyProduct[9].PrimaryLBA = 66980608;
				AddrTablebyProduct[15].PrimaryLBA = 66978073;

				AddrTablebyProduct[0].Backup_LBA = 66982148;
				AddrTablebyProduct[1].Backup_LBA = 66982656;
				AddrTablebyProduct[2].Backup_LBA = 66984192;
				AddrTablebyProduct[3].Backup_LBA = 66982180;
				AddrTablebyProduct[4].Backup_LBA = 66982156;
				AddrTablebyProduct[7].Backup_LBA = 66982185;
				AddrTablebyProduct[5].Backup_LBA = 66982988;
				AddrTablebyProduct[6].Backup_LBA = 66982979;
				AddrTablebyProduct[8].Backup_LBA = 66984448;
				AddrTablebyProduct[9].Backup_LBA = 66984704;
				AddrTablebyProduct[15].Backup_LBA = 66982169;

				AddrTablebyProduct[0].Lengh = 2;
				AddrTablebyProduct[1].Lengh = 36;
				AddrTablebyProduct[2].Lengh = 64;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 8;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 1;
				AddrTablebyProduct[6].Lengh = 8;
				AddrTablebyProduct[8].Lengh = 160;
				AddrTablebyProduct[9].Lengh = 160;
				AddrTablebyProduct[15].Lengh = 3;
				break;
			}
		// Same LBAs as case 12. Only slot 1 (48 sectors) and slots 8 and 9 (144 each) differ.
		case 20: //UB3(NORRATIX) NK1 NK2 NK3
			{
				AddrTablebyProduct[0].PrimaryLBA = 66978052;
				AddrTablebyProduct[1].PrimaryLBA = 66978560;
				AddrTablebyProduct[2].PrimaryLBA = 66980096;
				AddrTablebyProduct[3].PrimaryLBA = 66978084;
				AddrTablebyProduct[4].PrimaryLBA = 66978060;
				AddrTablebyProduct[7].PrimaryLBA = 66978089;
				AddrTablebyProduct[5].PrimaryLBA = 66978892;
				AddrTablebyProduct[6].PrimaryLBA = 66978883;
				AddrTablebyProduct[8].PrimaryLBA = 66980352;
				AddrTablebyProduct[9].PrimaryLBA = 66980608;
				AddrTablebyProduct[15].PrimaryLBA = 66978073;

				AddrTablebyProduct[0].Backup_LBA = 66982148;
				AddrTablebyProduct[1].Backup_LBA = 66982656;
				AddrTablebyProduct[2].Backup_LBA = 66984192;
				AddrTablebyProduct[3].Backup_LBA = 66982180;
				AddrTablebyProduct[4].Backup_LBA = 66982156;
				AddrTablebyProduct[7].Backup_LBA = 66982185;
				AddrTablebyProduct[5].Backup_LBA = 66982988;
				AddrTablebyProduct[6].Backup_LBA = 66982979;
				AddrTablebyProduct[8].Backup_LBA = 66984448;
				AddrTablebyProduct[9].Backup_LBA = 66984704;
				AddrTablebyProduct[15].Backup_LBA = 66982169;

				AddrTablebyProduct[0].Lengh = 2;
				AddrTablebyProduct[1].Lengh = 48;
				AddrTablebyProduct[2].Lengh = 64;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 8;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 1;
				AddrTablebyProduct[6].Lengh = 8;
				AddrTablebyProduct[8].Lengh = 144;
				AddrTablebyProduct[9].Lengh = 144;
				AddrTablebyProduct[15].Lengh = 3;
				break;
			}
		// Slots 3 and 7 and their backups sit one LBA lower than in case 12, and slots 1, 4 and 6
		// use 60, 12 and 1 sectors.
		case 23: //BG3(NORRATIX) NF1 (not supported) NF2 base04
			{
				AddrTablebyProduct[0].PrimaryLBA = 66978052;
				AddrTablebyProduct[1].PrimaryLBA = 66978560;
				AddrTablebyProduct[2].PrimaryLBA = 66980096;
				AddrTablebyProduct[3].PrimaryLBA = 66978083;
				AddrTablebyProduct[4].PrimaryLBA = 66978060;
				AddrTablebyProduct[7].PrimaryLBA = 66978088;
				AddrTablebyProduct[5].PrimaryLBA = 66978892;
				AddrTablebyProduct[6].PrimaryLBA = 66978883;
				AddrTablebyProduct[8].PrimaryLBA = 66980352;
				AddrTablebyProduct[9].PrimaryLBA = 66980608;
				AddrTablebyProduct[15].PrimaryLBA = 66978073;

				AddrTablebyProduct[0].Backup_LBA = 66982148;
				AddrTablebyProduct[1].Backup_LBA = 66982656;
				AddrTablebyProduct[2].Backup_LBA = 66984192;
				AddrTablebyProduct[3].Backup_LBA = 66982179;
				AddrTablebyProduct[4].Backup_LBA = 66982156;
				AddrTablebyProduct[7].Backup_LBA = 66982184;
				AddrTablebyProduct[5].Backup_LBA = 66982988;
				AddrTablebyProduct[6].Backup_LBA = 66982979;
				AddrTablebyProduct[8].Backup_LBA = 66984448;
				AddrTablebyProduct[9].Backup_LBA = 66984704;
				AddrTablebyProduct[15].Backup_LBA = 66982169;

				AddrTablebyProduct[0].Lengh = 2;
				AddrTablebyProduct[1].Lengh = 60;
				AddrTablebyProduct[2].Lengh = 64;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 12;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 1;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 144;
				AddrTablebyProduct[9].Lengh = 144;
				AddrTablebyProduct[15].Lengh = 3;

				break;
			}
		// This case also pairs every slot with a backup 4096 above it; for slot 9, 2146107392 +
		// 4096 = 2146111488.
		case 28: //NORRATIX_MAGMA(C4K) ME line: 875
			{
				AddrTablebyProduct[0].PrimaryLBA = 2145452036;
				AddrTablebyProduct[1].PrimaryLBA = 2145583104;
				AddrTablebyProduct[2].PrimaryLBA = 2145976320;
				AddrTablebyProduct[3].PrimaryLBA = 2145452086;
				AddrTablebyProduct[4].PrimaryLBA = 2145452050;
				AddrTablebyProduct[7].PrimaryLBA = 2145452091;
				AddrTablebyProduct[5].PrimaryLBA = 2145648716;
				AddrTablebyProduct[6].PrimaryLBA = 2145648707;
				AddrTablebyProduct[8].PrimaryLBA = 2146041856;
				AddrTablebyProduct[9].PrimaryLBA = 2146107392;
				AddrTablebyProduct[15].PrimaryLBA = 2145452073;


				AddrTablebyProduct[0].Backup_LBA = 2145456132;
				AddrTablebyProduct[1].Backup_LBA = 2145587200;
				AddrTablebyProduct[2].Backup_LBA = 2145980416;
				AddrTablebyProduct[3].Backup_LBA = 2145456182;
				AddrTablebyProduct[4].Backup_LBA = 2145456146;
				AddrTablebyProduct[7].Backup_LBA = 2145456187;
				AddrTablebyProduct[5].Backup_LBA = 2145652812;
				AddrTablebyProduct[6].Backup_LBA = 2145652803;
				AddrTablebyProduct[8].Backup_LBA = 2146045952;
				AddrTablebyProduct[9].Backup_LBA = 2146111488;
				AddrTablebyProduct[15].Backup_LBA = 2145456169;

				AddrTablebyProduct[0].Lengh = 7;
				AddrTablebyProduct[1].Lengh = 72;
				AddrTablebyProduct[2].Lengh = 64;
				AddrTablebyProduct[3].Lengh = 3;
				AddrTablebyProduct[4].Lengh = 22;
				AddrTablebyProduct[7].Lengh = 5;
				AddrTablebyProduct[5].Lengh = 1;
				AddrTablebyProduct[6].Lengh = 1;
				AddrTablebyProduct[8].Lengh = 336;
				AddrTablebyProduct[9].Lengh = 336;
				AddrTablebyProduct[15].Lengh = 3;
				break;

			}
		}
		return AddrTablebyProduct;
	}
	/// <summary>
	/// Get Firmewate Log Table Name
	/// </summary>
	/// <param name="iTableID">[input]table id</param>
	/// <returns></returns>
	public static string GetTableName(int iTableID)
	{
		// Static, so it works without an instance. The name it returns is the mapping lookup key,
		// the input to ToHeaderSignature and the test for the multi-sector read list. Renaming a
		// case changes all three.
		string strIdWk = "";
		switch (iTableID)
		{
			case (int)Globals.FirmewareLogTable.AMPM_TABLE_ID:      //Acoustic
				{
					strIdWk = "AMPM";
					break;
				}
			case (int)Globals.FirmewareLogTable.BERM_TABLE_ID:      //BER table
				{
					strIdWk = "BERM";
					break;
				}
			case (int)Globals.FirmewareLogTable.CHNM_TABLE_ID:      //channel table
				{
					strIdWk = "CHNM";
					break;
				}
			case (int)Globals.FirmewareLogTable.DMP1_TABLE_ID:
				{
					strIdWk = "DMP1";
					break;
				}
            case (int)Globals.FirmewareLogTable.DMP2_TABLE_ID:
            {
                strIdWk = "DMP2";
                break;
            }
            case (int)Globals.FirmewareLogTable.DMP3_TABLE_ID:
            {
                strIdWk = "DMP3";
                break;
            }
            case (int)Globals.FirmewareLogTable.DMP4_TABLE_ID:
            {
                strIdWk = "DMP4";
                break;
            }
            case (int)Globals.FirmewareLogTable.DMP5_TABLE_ID:
            {
                strIdWk = "DMP5";
                break;
            }
            case (int)Globals.FirmewareLogTable.DMP6_TABLE_ID:
            {
                strIdWk = "DMP6";
                break;
            }
            case (int)Globals.FirmewareLogTable.DMPP_TABLE_ID:
            {
                strIdWk = "DMPP";
                break;
            }
			case (int)Globals.FirmewareLogTable.ELG1_TABLE_ID:      //Error Log1
				{
					strIdWk = "ELG1";
					break;
				}
            case (int)Globals.FirmewareLogTable.ELG2_TABLE_ID:      //Error Log2
				{
					strIdWk = "ELG2";
					break;
				}
            case (int)Globals.FirmewareLogTable.EVLG_TABLE_ID:      //Event Log
				{
					strIdWk = "EVLG";
					break;
				}
			case (int)Globals.FirmewareLogTable.HACM_TABLE_ID:      //HACM table
				{
					strIdWk = "HACM";
					break;
				}
			case (int)Globals.FirmewareLogTable.HLR1_TABLE_ID:      //Head load record table
				{
					strIdWk = "HLR1";
					break;
				}
			case (int)Globals.FirmewareLogTable.MFGP_TABLE_ID:      //Model number
				{
					strIdWk = "MFGP";
					break;
				}
			case (int)Globals.FirmewareLogTable.PIDM_TABLE_ID:      //primary D/L id
				{
					strIdWk = "PIDM";
					break;
				}
			case (int)Globals.FirmewareLogTable.RDM1_TABLE_ID:      //reassigned list table
				{
					strIdWk = "RDM1";
					break;
				}
			case (int)Globals.FirmewareLogTable.SDM1_TABLE_ID:      //primary slip list table
				{
					strIdWk = "SDM1";
					break;
				}
            case (int)Globals.FirmewareLogTable.SDM2_TABLE_ID:
                {
                    strIdWk = "SDM2";
                    break;
                }
            case (int)Globals.FirmewareLogTable.SDM3_TABLE_ID:
                {
                    strIdWk = "SDM3";
                    break;
                }
            case (int)Globals.FirmewareLogTable.SDM4_TABLE_ID:
                {
                    strIdWk = "SDM4";
                    break;
                }
            case (int)Globals.FirmewareLogTable.SDM5_TABLE_ID:
                {
                    strIdWk = "SDM5";
                    break;
                }
            case (int)Globals.FirmewareLogTable.SDM6_TABLE_ID:
                {
                    strIdWk = "SDM6";
                    break;
                }
            case (int)Globals.FirmewareLogTable.SMRT_TABLE_ID:      //Smart table
                {
                    strIdWk = "SMRT";
                    break;
                }
			case (int)Globals.FirmewareLogTable.SVLG_TABLE_ID:      //save fault log
				{
					strIdWk = "SVLG";
					break;
				}
			case (int)Globals.FirmewareLogTable.ZONE_TABLE_ID:      //Zoning table
				{
					strIdWk = "ZONE";
					break;
				}
			case (int)Globals.FirmewareLogTable.ATIC_TABLE_ID:
				{
					strIdWk = "ATIC";
					break;
				}
			case (int)Globals.FirmewareLogTable.ATIL_TABLE_ID:
				{
					strIdWk = "ATIL";
					break;
				}
            case (int)Globals.FirmewareLogTable.DDD0_TABLE_ID:      //Persistent DDD
                {
                    strIdWk = "DDD0";
                    break;
                }
            case (int)Globals.FirmewareLogTable.SQZR_TABLE_ID:      //Thermal Log
                {
                    strIdWk = "SQZR";
                    break;
                }
            case (int)Globals.FirmewareLogTable.BGMS_TABLE_ID:
                {
                    strIdWk = "BGMS";
                    break;
                }
			default:
				{
					// Covers IDs 4, 18, 19 and 20, and anything outside 0 to 35. "UNKNOWN" has no
					// header and is not in the multi-sector list.
					strIdWk = "UNKNOWN";
					break;
				}

		}

		return strIdWk;
	}
	/// <summary>
	/// Get Reserved Area status
	/// </summary>
	/// <param name="iStatus">[input]status</param>
	/// <returns></returns>
	public static StringBuilder GetRdRsvAreaLog(int iStatus)
	{
		// Builds the text in two passes over the low byte: the first adds the reason, the second
		// adds the table name. Reasons 6 to 9 have no text in the first switch but still get the
		// table suffix. For example, 0x0109 yields only " ( RDM1 Table.) " and a line break.
		StringBuilder strWk = new StringBuilder();
		switch (iStatus & 0xFF)
		{
			case 1: //DFT read ZONE table failed (At Read Mapping / Inquiry Reserved Area))
				{
					strWk.Append("      DFT Primary Log read failure.");
					break;
				}
			case 2: //Primary log read error
				{
					strWk.Append("      Primary Log read failure.");
					break;
				}
			case 3: //Backup log read error
				{
					strWk.Append("      Backup Log read failure.");
					break;
				}
			case 5: //Signature check error
				{
					strWk.Append("      Signature check failure");
					break;
				}
		}
		// Reasons 0 and 4 get no table name. Reason 4 also has no reason text, so it yields an
		// empty builder.
		switch (iStatus & 0xFF)
		{
			case 0://Normal case
				{
					break;
				}
			case 4: //NA
				{
					break;
				}
			default:
				{
					// For example, 0x0405 gives table 4 and reason 5, which is a signature
					// failure.
					int iTableWk = ((iStatus & 0xFF00) >> 8);
					// GetTableName also covers IDs that have no name, so an unnamed ID prints as
					// "UNKNOWN" and does not throw.
					strWk.Append(" ( " + GetTableName(iTableWk) + " Table.) \r\n");
					break;
				}
		}

		return strWk;
	}

}
}
