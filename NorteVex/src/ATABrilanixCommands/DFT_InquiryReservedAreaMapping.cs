/*
 * Sends an ATA command with feature 0xA1 and command 0xFE that returns a reserved-area map. It
 * decodes the returned data words into 64 entries, each holding a signature, a start LBA, a block
 * count and three small fields, and then answers lookups by signature. IssueCommand and GetMapDump
 * both send the command and, when the status register's DRQ bit (0x08) shows data is waiting, read
 * 512 words from the data register into the shared m_inqRsvMap array. GetMapDump also renders
 * those entries as a text table. GetLBA and GetLength only search that array, so they give zero
 * until one of those calls has filled it.
 */
using System;
using System.Collections;
using NorteVexDirectIO;

using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Inquiry Reserved Area Mapping DFT
	/// </summary>
	public class DFT_InquiryReservedAreaMapping : ATABrilanixCommand
	{
        /// <summary>
        /// NO_ERROR is the ready status GetStatus decodes; ERROR_UNKNOWN is no status at all.
        /// </summary>
        protected enum ERROR_STATUS
        {
            ERROR_UNKNOWN = -1,
            NO_ERROR = (int)ATAStatus.STATUS_IDLE,
        }

        #region Protected Members
        /// <summary>
        /// Shared by both decode paths and by the lookups. Each entry takes eight 16-bit
        /// data-register reads, so one full decode uses 64 × 8 = 512 reads.
        /// </summary>
        protected Struct_InqRsvdAreaMap[] m_inqRsvMap = new Struct_InqRsvdAreaMap[64];
        #endregion

        #region Constructors
        public DFT_InquiryReservedAreaMapping()
			: base()
		{

		}

		public DFT_InquiryReservedAreaMapping(DirectIO diOrg)
			: base()
		{
			// Keeps the given DirectIO in the inherited diCmd field for the command calls.
			diCmd = diOrg;
		}

		public DFT_InquiryReservedAreaMapping(DirectIO diOrg, ref ArrayList alComRegisterList)
			:base()
		{
            diCmd = diOrg;
			// The list object itself is stored, not a copy, so the caller and this command share
			// one register list.
			alRegisterList = alComRegisterList;
		}
        #endregion

        #region Destructors
        ~DFT_InquiryReservedAreaMapping()
        {

        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Get reserved system area lba
        /// </summary>
        /// <param name="strSig">Reserved System Area Signature</param>
        /// <returns>lba</returns>
        public ulong GetLBA(string strSig)
        { 
            // Stays zero when the signature is not found, so a zero result cannot tell a missing
            // entry from one that starts at LBA 0.
            ulong ulLBA = 0;
            int inqLoc = GetIndex(strSig);
            // 255 is GetIndex's not-found marker; with 64 entries, no real index reaches it.
            if(inqLoc != 255)
            {
                ulLBA = m_inqRsvMap[inqLoc].wk_ulStartLBA;
            }
            return ulLBA;
        }

        /// <summary>
        /// Get reserved system area blocks number
        /// </summary>
        /// <param name="strSig">Reserved System Area Signature</param>
        /// <returns>Blocks Number/Length</returns>
        public ushort GetLength(string strSig)
        {
            // Stays zero when the signature is not found, the same as in GetLBA.
            ushort usLength = 0;
            int inqLoc = GetIndex(strSig);
            if (inqLoc != 255)
            {
                usLength = m_inqRsvMap[inqLoc].wk_usNumBlocks;
            }
            return usLength;
        }

        /// <summary>
        /// Get Map Dump String
        /// </summary>
        /// <param name="ptAtaIO">PortInfo</param>
        /// <returns>Map Dump String</returns>
        public virtual string GetMapDump(PortInfo ptAtaIO)
        {
            int iStatus = (int)ERROR_STATUS.ERROR_UNKNOWN;

            // The command is only sent when the device reports the idle status; any other status
            // returns the fixed failure text without touching the device.
            iStatus = GetStatus(ref ptAtaIO);
            if (iStatus != (int)ERROR_STATUS.NO_ERROR)
            {
                return "Command Fail";
            }
            TaskFileRegStruct taskFile = new TaskFileRegStruct();
            taskFile.Init();

            // Same task file as IssueCommand: feature 0xA1, all address registers zero, device
            // register 0xA0, command 0xFE, with a read data flag.
            taskFile.FT_Reg = 0xA1;
            taskFile.SN_Reg = 0x00;
            taskFile.SC_Reg = 0x00;
            taskFile.CL_Reg = 0x00;
            taskFile.CH_Reg = 0x00;
            taskFile.DH_Reg = 0xA0;
            taskFile.CMD_Reg = 0xFE;
            taskFile.VU_DataFlg = DataFlag.DF_READ;

            // The result is kept, but whether data is read below depends only on the DRQ bit.
            iStatus = ExecuteCommand(ptAtaIO, taskFile);

            string strMapDump = "";

            // Bit 0x08 of the status register is DRQ. Only when the device has data waiting are
            // the 512 words read; otherwise the method returns an empty string.
            if ((ReadSTSRegister(ref ptAtaIO) & 0x8) == 0x8)
            {
                // Read Data Save Buffer
                if (m_inqRsvMap != null)
                {
                    // The header columns match the widths used by the row format below: 4, 9, 4,
                    // 3, 3 and 3 characters.
                    strMapDump += "[SIGN][      LBA][ LEN][RSV][FLG][RSV]\r\n";
                    strMapDump += "--------------------------------------\r\n";
                    int i = 0;
                    byte ucTemp = 0;
                    ushort usValue = 0;
                    for (i = 0; i < m_inqRsvMap.Length; i++)
                    {
                        // Fields are built up with +=, so each entry is cleared before its eight
                        // words are read.
                        m_inqRsvMap[i].Clear();
                        for (int j = 0; j < 8; j++)
                        {
                            usValue = 0;
                            usValue = (ushort)ReadDATRegister(ref ptAtaIO);
                            switch (j)
                            {
                                // Words 0 and 1 each add two signature characters, low byte first.
                                // For example, 0x4241 appends 'A' and then 'B', giving a
                                // four-character signature.
                                case 0:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                    break;
                                case 1:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                    break;
                                // Words 2 and 3 form a 32-bit little-endian start LBA. For
                                // example, word 2 = 0x2000 and word 3 = 0x0001 give 0x00 + 0x2000
                                // + 0x10000 = 0x12000.
                                case 2:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_ulStartLBA += ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_ulStartLBA += (ulong)ucTemp << 8;
                                    break;
                                case 3:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_ulStartLBA += (ulong)ucTemp << 16;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_ulStartLBA += (ulong)ucTemp << 24;
                                    break;
                                // Word 4 is the block count, low byte first. For example, 0x0102
                                // gives 0x02 + (0x01 << 8) = 258.
                                case 4:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_usNumBlocks += ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_usNumBlocks += (ushort)(ucTemp << 8);
                                    break;
                                case 5:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_usResvd1 += ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_usResvd1 += ucTemp;
                                    break;
                                case 6:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_usFlags += ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_usFlags += ucTemp;
                                    break;
                                case 7:
                                    ucTemp = (byte)(usValue & 0xFF);
                                    m_inqRsvMap[i].wk_usResvd2 += ucTemp;
                                    ucTemp = (byte)(usValue >> 8);
                                    m_inqRsvMap[i].wk_usResvd2 += ucTemp;
                                    break;
                                default:
                                    break;
                            }
                        }
                        // NUL bytes become spaces only on this path. After GetMapDump a signature
                        // lookup must use the space-padded form, while after IssueCommand the NUL
                        // bytes remain in the stored signatures.
                        m_inqRsvMap[i].wk_strSig = m_inqRsvMap[i].wk_strSig.Replace("\0", " ");
                        strMapDump += "[" + string.Format("{0, 4}", m_inqRsvMap[i].wk_strSig) + "]";
                        // The LBA is printed in hex, right-aligned in nine columns, so 0x12000
                        // shows as four spaces then 12000. The other columns are decimal.
                        strMapDump += "[" + string.Format("{0, 9}", m_inqRsvMap[i].wk_ulStartLBA.ToString("X")) + "]";
                        strMapDump += "[" + string.Format("{0, 4}", m_inqRsvMap[i].wk_usNumBlocks) + "]";
                        strMapDump += "[" + string.Format("{0, 3}", m_inqRsvMap[i].wk_usResvd1) + "]";
                        strMapDump += "[" + string.Format("{0, 3}", m_inqRsvMap[i].wk_usFlags) + "]";
                        strMapDump += "[" + string.Format("{0, 3}", m_inqRsvMap[i].wk_usResvd2) + "]";
                        strMapDump += "\r\n";
                    }
                }
                else
                {
                    iStatus = (int)ERROR_STATUS.ERROR_UNKNOWN;
                }
            }
            // Waits for the device to leave busy before returning. This status is not passed on;
            // the caller only gets the string.
            iStatus = WaitBusy(WaitVeryShort, ref ptAtaIO);
            return strMapDump;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Get Index with Signature
        /// </summary>
        /// <param name="strSig">Reserved System Area Signature</param>
        /// <returns>Index, or 255 if not found</returns>
        private int GetIndex(string strSig)
        {
            // Starts at the 255 not-found marker, which is returned unchanged when no entry
            // matches.
            int inqLoc = 255;
            for (int i = 0; i < m_inqRsvMap.Length; i++)
            {
                // Exact, case-sensitive string comparison. The first match among the 64 entries
                // wins, so duplicate signatures resolve to the lower index.
                if (m_inqRsvMap[i].wk_strSig == strSig)
                {
                    inqLoc = i;
                    break;
                }
            }
            return inqLoc;
        }
        #region Override Functions
        /// <summary>
        /// Issue Inquiry Reserved Area Mapping DFT to Device
        /// </summary>
        /// <param name="ptAtaIO">PortInfo</param>
        /// <returns>Status</returns>
        public override int IssueCommand(PortInfo ptAtaIO)
		{
			// Starts as a failure and is replaced by the result of ExecuteCommand.
			int iStatus = (int)ERROR_STATUS.ERROR_UNKNOWN;

			TaskFileRegStruct taskFile = new TaskFileRegStruct();
			taskFile.Init();

			taskFile.FT_Reg = 0xA1;
			taskFile.SN_Reg = 0x00;
			taskFile.SC_Reg = 0x00;
			taskFile.CL_Reg = 0x00;
			taskFile.CH_Reg = 0x00;
			taskFile.DH_Reg = 0xA0;
			taskFile.CMD_Reg = 0xFE;
			taskFile.VU_DataFlg = DataFlag.DF_READ;

			iStatus = ExecuteCommand(ptAtaIO, taskFile);

			// With DRQ set, the map is read and decoded. Without DRQ, a command that reported
			// success is still turned into ERROR_UNKNOWN, because no map data was produced.
			if ((ReadSTSRegister(ref ptAtaIO) & 0x8) == 0x8)
			{
				// Read Data Save Buffer
                iStatus = DecodeInquiryMapData(ptAtaIO);
			}
			else if (iStatus == (int)ERROR_STATUS.NO_ERROR)
				iStatus = (int)ERROR_STATUS.ERROR_UNKNOWN;

			// Stores the status register value after the transfer in the inherited m_bStatus
			// field, separate from the returned status.
			m_bStatus = (byte)ReadSTSRegister(ref ptAtaIO);
			return iStatus;
        }

        /// <summary>
        /// Decodes the inquiry map data.
        /// </summary>
        /// <param name="ptAtaIO">PortInfo</param>
        /// <returns>Status</returns>
        public int DecodeInquiryMapData(PortInfo ptAtaIO)
        {
            int iStatus = (int)ERROR_STATUS.NO_ERROR;
            // Read Data Save Buffer
            if (m_inqRsvMap != null)
            {
                int i = 0;
                byte ucTemp = 0;
                ushort usValue = 0;
                // Reads the words in the same order and layout as GetMapDump. Every DRQ response
                // is consumed as exactly 512 words, whatever the signatures contain.
                for (i = 0; i < m_inqRsvMap.Length; i++)
                {
                    m_inqRsvMap[i].Clear();
                    // Eight words per entry, indexed by j: signature in words 0–1, LBA in 2–3,
                    // block count in 4, and the remaining fields in 5–7.
                    for (int j = 0; j < 8; j++)
                    {
                        usValue = 0;
                        usValue = (ushort)ReadDATRegister(ref ptAtaIO);
                        switch (j)
                        {
                            case 0:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                break;
                            case 1:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_strSig += (char)ucTemp;
                                break;
                            case 2:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_ulStartLBA += ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_ulStartLBA += (ulong)ucTemp << 8;
                                break;
                            case 3:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_ulStartLBA += (ulong)ucTemp << 16;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_ulStartLBA += (ulong)ucTemp << 24;
                                break;
                            case 4:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_usNumBlocks += ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_usNumBlocks += (ushort)(ucTemp << 8);
                                break;
                            case 5:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_usResvd1 += ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_usResvd1 += ucTemp;
                                break;
                            case 6:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_usFlags += ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_usFlags += ucTemp;
                                break;
                            case 7:
                                ucTemp = (byte)(usValue & 0xFF);
                                m_inqRsvMap[i].wk_usResvd2 += ucTemp;
                                ucTemp = (byte)(usValue >> 8);
                                m_inqRsvMap[i].wk_usResvd2 += ucTemp;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else
            {
                iStatus = (int)ERROR_STATUS.ERROR_UNKNOWN;
            }
            // wait busy
            iStatus = WaitBusy(WaitVeryShort, ref ptAtaIO);
            // The returned value is the result of WaitBusy after the read, so the caller sees the
            // device's post-transfer state.
            return iStatus;
        }
		#endregion
		#endregion

	}
}
