/*
 * Reads logs stored on a SCSI drive through AspiIO and decodes them into objects and text.
 * QualenixDriveInformation turns four bytes of a log sense reply into m_POH. SCSIQualenixSMARTData
 * reads a sector range chosen by model number. It splits the buffer into SMART items, per-head
 * error counts and recovery counts, and appends them to lists the caller hands over through
 * SetResultList. SCSIQualenixSSBLogTest reads event entries from fixed CHS addresses and decodes
 * each one into an SSBRecord. It tallies them by sense key and code, prints them, and writes them
 * to a binary log that DecodeBinFile reads back in the same field order.
 */
using System;
using System.Collections;
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// Class Purpose - Provides all Tests script for Ultra320 SCSI Drive
    /// </summary>
    public class SCSIQualenixTests : SCSITests
    {
        #region Constructors

        /// <summary>
        /// Adds no members. The classes below derive from it and set the inherited m_aiTest,
        /// m_piSCSI and m_Hddinfo themselves.
        /// </summary>
        public SCSIQualenixTests()
            :
            base()
        {
        }
        #endregion
    }

    /// <summary>
    /// Drive Information for Satana
    /// </summary>
    public class QualenixDriveInformation : SCSIQualenixTests
    {
        /// <summary>
        /// Left at 0 when the log sense command fails.
        /// </summary>
        public ulong m_POH = 0;

        public QualenixDriveInformation(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            InitParam();
        }

        /// <summary>
        /// QUALENIX (Satana) 타입의 드라이브 POH를 읽은 후에 이를 Decode하여 리턴한다.
        /// </summary>
        /// <returns></returns>
        public int GetQualenixDriveInfo()
        {
            int rtValue = 0;

            LogSense cmdLogSense = new LogSense(m_aiTest, m_piSCSI);
            // A nonzero status is returned to the caller unchanged.
            rtValue = cmdLogSense.IssueCommand(0x3e, 0x01, 0, 20);
            if (rtValue == 0)
            {
                // Bytes 8 to 11 form a big-endian 32-bit value, which integer division by 60 then
                // truncates: bytes 00 00 0E 1F (3615) give 60.
                m_POH = ((ulong)cmdLogSense.m_byBuff[8] << 24);
                m_POH |= ((ulong)cmdLogSense.m_byBuff[9] << 16);
                m_POH |= ((ulong)cmdLogSense.m_byBuff[10] << 8);
                m_POH |= (ulong)cmdLogSense.m_byBuff[11];
                m_POH /= 60;
            }
            else
            {
                m_POH = 0;
            }

            return rtValue;
        }
    }

    /// <summary>
    /// Drive SMART Information for Satana
    /// </summary>
    public class SCSIQualenixSMARTData : SCSIQualenixTests
    {
        #region Private Variables
        /// <summary>
        /// Filled by CheckModelParameters and used by DecodeSMARTLogData to size its loops, so
        /// these stay 0 until a supported model has been checked.
        /// </summary>
        private int m_NumHeads;
        private int m_Entrys;
        private int m_Retry;
        private byte[] m_bBuffer;
        /// <summary>
        /// These three refer to caller-owned lists supplied through SetResultList. Decoding appends
        /// to them and never clears them.
        /// </summary>
        private System.Collections.ArrayList m_ulSMARTLogList;
        private System.Collections.ArrayList m_alSMARTErrCntList;
        private System.Collections.ArrayList m_uiSMARTRecCntList;
        /// <summary>
        /// Fourteen labels; DecodeSMARTLogData reads one log item per label.
        /// </summary>
        private string[] m_strSMARTLogTable = {
				   "Seek Time Over",
				   "Re-allocated Sector Max",
				   "Re-allocated Sector Count",
				   "Spindle Start/Stop Count",
				   "Spin Up Retry Count",
				   "Spin Up Time Over Count",
				   "Unit Ready Hours Count",
				   "Power On Hours Count",
				   "Dummy Write Count",
                   "Reserved",
                   "Spin UP Start Time",
				   "Spin UP End Time",
                   "SMART Check Offline Time",
		  		   "Offline Check Head Number"};
		/// <summary>
		/// One error-count table is decoded per name here, and one recovery table per name in the
		/// next array.
		/// </summary>
		private string[] m_strErrCNTTable = {"Read", "Verify", "Write", "Seek"};
		private string[] m_strRecCNTTable = {"Read", "Verify", "Write"};
		#endregion
		#region Constructor
		public SCSIQualenixSMARTData(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
		}
		#endregion

		/// <summary>
		/// Must be called before any decode, since the decoders add to these lists.
		/// </summary>
		public void SetResultList(ref System.Collections.ArrayList ulSMARTLogList,
								  ref System.Collections.ArrayList alSMARTErrCntList,
								  ref System.Collections.ArrayList uiSMARTRecCntList)
		{
			m_ulSMARTLogList = ulSMARTLogList;
			m_alSMARTErrCntList = alSMARTErrCntList;
			m_uiSMARTRecCntList = uiSMARTRecCntList;
		}

		public byte[] GetBufferData()
		{
			return m_bBuffer;
		}
		/// <summary>
		/// Lets a buffer be decoded without reading the drive. DecodeErrorCNT and DecodeRecoveryCNT
		/// always read m_bBuffer, whatever buffer is passed to DecodeSMARTLogData.
		/// </summary>
		public void SetBufferData(byte[] bBuffer)
		{
			m_bBuffer = bBuffer;
		}

		#region Get SCSI Attribute
		/// <summary>
		/// Returns 0 on success, 1 when the sector read fails (sense data is kept), and 5 when
		/// ProductType is not 3 or the model is not supported.
		/// </summary>
		public int CheckSMARTReadAttribute(ref double m_Progress)
		{
			// 읽을 영역.
			CHSRecord rCHS = new CHSRecord();
			ReadSectors cmdReadSect;
			int iRet, iBlock;
			uint uiOffset = 0;
			iBlock = 0;
			uiOffset = 0;
			int rtValue = 0;

			// Only product type 3 is read; other types get 5 without the drive being touched.
			if (m_Hddinfo.ProductType == 3)
			{
				cmdReadSect = new ReadSectors(m_aiTest, m_piSCSI);

				// Sets the read address, sector count, buffer offset and the head, entry and retry
				// sizes the decoders need, so it must run before DecodeSMARTLogData. Its 5 for an
				// unknown model is returned as is.
				iRet = CheckModelParameters((uint)m_Hddinfo.ModelType, ref rCHS, ref iBlock, ref uiOffset);
				m_Progress = 0.1;
				if (iRet == 0)
				{
					if ((iRet = cmdReadSect.IssueCommand(rCHS.ulCyl,
					                                     rCHS.btHd,
					                                     rCHS.uiSct,
					                                     iBlock)) == 0)
					{
						m_Progress = 0.5;
						// Decode 유사.
						m_bBuffer = cmdReadSect.m_byBuff;
						// DecodeSMARTLogData returns 0 on every path, so success depends only on
						// the read.
						iRet = 	DecodeSMARTLogData(uiOffset, ref m_bBuffer);

						rtValue = 0;
					}
					else
					{
						// The sense data and CDB of the failed read are kept on the object.
						m_SenseArea = cmdReadSect.m_SenseArea;
						m_CDBByte = cmdReadSect.m_CDBByte;
						rtValue = 1;
					}
				}
				else
				{
					rtValue = iRet;
				}
			}
			else
			{
				rtValue = 5;
			}

			// Progress ends at 1 on every path, failures included.
			m_Progress = 1;

			return rtValue;
		}

		/// <summary>
		/// With model offset 4320, item i is read at 4320 + 8*i. Items 0 to 12 are 8-byte values,
		/// and the last (i = 13, at 4424) is a 4-byte value. The error and recovery tables sit at
		/// fixed offsets from the buffer start, not from uiOffset.
		/// </summary>
		public int DecodeSMARTLogData(uint uiOffset, ref byte[] bBuffer)
		{
			int rtValue = 0;
			int i;
			int iIndx;
			ulong ulLogItem;
			uint uiSectorOffset, uiErrCountOffset;
			
			for (i = 0; i < m_strSMARTLogTable.Length; i++)
			{
				iIndx = (int)uiOffset + (8 * i);
                if (i == (m_strSMARTLogTable.Length-1))
                {
                    ulLogItem = (ulong)MAKEDWORD(bBuffer, iIndx);
                }
                else
                {
                    ulLogItem = MAKELONG64(bBuffer, iIndx);
                }

				m_ulSMARTLogList.Add(ulLogItem);
			}
			
			// Error Count & Rec Count 
			for (i = 0; i < m_strErrCNTTable.Length; i++)
			{
				SMARTLogSctCntEntry smtEntry = new SMARTLogSctCntEntry(m_strErrCNTTable[i], m_NumHeads, m_Entrys);

                // Table i has per-head sector totals at 192*i and counts at 768 + 384*i: Read at 0
                // and 768, Verify at 192 and 1152, Write at 384 and 1536, Seek at 576 and 1920.
                uiSectorOffset = (uint)(192 * i);
                uiErrCountOffset = (uint)(768 + 384 * i);
				DecodeErrorCNT(ref smtEntry, m_NumHeads, m_Entrys, uiSectorOffset, uiErrCountOffset);

				m_alSMARTErrCntList.Add(smtEntry);

			}

			// Recovery Event Count
			for (i = 0; i < m_strRecCNTTable.Length; i++)
			{
				// With m_Retry 0 (model 105) each array is empty and nothing is read from the
				// buffer.
				uint[] ulRetEntry = new uint[m_Retry];

				// The recovery tables sit at 2688, 3232 and 3776 for Read, Verify and Write; with
				// 6 retries each one spans 24 bytes.
				uiOffset = (uint)(2688 + 544 * i);
				DecodeRecoveryCNT(ref ulRetEntry, m_Retry, uiOffset);

				m_uiSMARTRecCntList.Add(ulRetEntry);

			}

			return rtValue;

		}

		// Model Specific 한 buffer에서 어떠한 Sector에
		// 몇 sector 만큼 Offset 위치가 어딘지 Return
        public int CheckModelParameters(uint uiModelType, ref CHSRecord chsDat, ref int iBlock, ref uint uiOffset)
		{
			int rtValue = 0;

			// Models 105 and 106 share the address, offset, head count and entry count. They
			// differ only in sectors read (11 vs 12) and retry entries (0 vs 6). An unknown model
			// returns 5 and leaves every output and field unchanged.
			switch (uiModelType)
			{
                case 105:
                    {
                        chsDat.btHd = 0;
                        chsDat.ulCyl = 0;
                        chsDat.uiSct = 144;
                        iBlock = 11;
                        uiOffset = 4320;
                        m_NumHeads = 10;
                        m_Entrys = 4;
                        m_Retry = 0;
                    }
                    break;
				case 106:
					{
						chsDat.btHd = 0;
						chsDat.ulCyl = 0;
						chsDat.uiSct = 144;
						iBlock = 12;
						uiOffset = 4320;
                        m_NumHeads = 10;
                        m_Entrys = 4;
						m_Retry = 6;
					}
					break;
                default:
					rtValue = 5;
					break;
			}
			return rtValue;
		}

		/// <summary>
		/// Reads from m_bBuffer, not from any passed buffer. The entry's sector array needs nHeads
		/// slots and its count array nHeads by nEntry.
		/// </summary>
		public int DecodeErrorCNT(ref SMARTLogSctCntEntry smtEntry, int nHeads,
			int nEntry, uint uiSectorOffset, uint uiErrCountOffset)
		{
			int rtValue = 0;
			int iIndx;
			int i, j;
			
			// 0 sectors 
			i=0;
			for (; i < nHeads; i++)
			{
				// Example for Verify (offset 192) with 10 heads: head 0 at 192, head 9 at 264, 8
				// bytes each.
				iIndx = (int)uiSectorOffset + (8 * i);
				smtEntry.m_ulSectors[i] = MAKELONG64(m_bBuffer, iIndx);
								
			}
			
			j=0;
			for (; j < nEntry; j++)
			{
				i=0;
				for (; i < nHeads; i++)
				{
					// Each head takes 16 bytes, with one 4-byte count per entry. With 10 heads and
					// 4 entries the block spans 160 bytes from uiErrCountOffset.
					iIndx = (int)uiErrCountOffset + (16 * i) + (4 * j); 
					smtEntry.m_uiErrCount[i,j] = MAKEDWORD(m_bBuffer, iIndx);

				}
			}

			return rtValue;
		}
		

		/// <summary>
		/// Decodes the recovery event counts.
		/// </summary>
		/// <param name="uiEntry"></param>
		/// <param name="nRetry"></param>
		/// <param name="uiOffset"></param>
		/// <returns></returns>
		public int DecodeRecoveryCNT(ref uint [] uiEntry, int nRetry, uint uiOffset)
		{
			int rtValue = 0;
			int iIndx;
			int i;

			i=0;
			for (; i < nRetry; i++)
			{
				// Entry i lies 4*i bytes past uiOffset; uiEntry needs at least nRetry slots.
				iIndx = (int)uiOffset + (4 * i);
				uiEntry[i] = MAKEDWORD(m_bBuffer, iIndx);
			}
			
			return rtValue;
		}


		#endregion
	}


    /// <summary>
    /// Check SSB Log
    /// </summary>
    public class SCSIQualenixSSBLogTest : SCSIQualenixTests
    {
        /// <summary>One decoded SSB log entry (93 bytes in the binary log).</summary>
        public class SSBRecord
        {
            public byte btFlg;
            public byte btHd;
            /// <summary>
            /// The CDB and sense arrays are created at fixed sizes 12 and 32. DecodeSSBEntry copies
            /// into them, and SaveBinaryLog writes them out whole.
            /// </summary>
            public byte[] byCDBField = new byte[12];
            public byte bySenCode;
            public byte bySenKey;
            public byte bySenQual;
            public byte[] bySenseArea = new byte[32];
            public uint uiID;
            public uint uiPSN;
            public uint uiSct;
            public ulong ulABA;
            public ulong ulCyl;
            public ulong ulLBA;
            public ulong ulTime;
        }

        #region private variables
        /// <summary>
        /// Refilled by SetSystemAddress for each pass of GetSSBLogData.
        /// </summary>
        private System.Collections.ArrayList m_SSBAddress = new System.Collections.ArrayList();
        #endregion

        /// <summary>
        /// Per-sense-key tallies; they and the totals below are recomputed by GetSSBSummary.
        /// </summary>
        public uint m_uiNumMedia = 0;
        public uint m_uiNumHard = 0;
        public uint m_uiNumRecoverable = 0;
        public uint m_uiNumOther = 0;


        #region public variables
        public long m_lngRDMTotal = 0;
        public long m_lngRHETotal = 0;
        public long m_lngWHETotal = 0;
        public long m_lngRRETotal = 0;
        public long m_lngSKETotal = 0;
        #endregion

        public SCSIQualenixSSBLogTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Makes two passes, each over the three header addresses set for the model. Each header
        /// gives an entry count, and the entries in the sectors that follow are decoded and
        /// appended to ssbEntrys, which is not cleared first. The return value is the status of the
        /// last read issued; an unsupported model reads nothing and returns 0.
        /// </summary>
        public int GetSSBLogData(ref System.Collections.ArrayList ssbEntrys)
        {
            int rtValue = 0;
            int i, j, k;

            int iEntry;
            ulong ulCyl;
            byte btHd;
            uint uiSct;
            double fProgr;

            uint uiEntTot;
            SSBRecord ssbRec;

            ReadSectors cmdReadSect = new ReadSectors(m_aiTest, m_piSCSI);
            for (j = 0; j < 2; j++)
            {
                if (SetSystemAddress(j) == 0)
                {
                    // Each address adds 0.45/count to m_Progress, so the two passes together
                    // advance it by about 0.9 before it is set to 1.
                    fProgr = 0.45 / m_SSBAddress.Count;
                    for (i = 0; i < m_SSBAddress.Count; m_Progress += fProgr, i++)
                    {
                        CHSRecord chsRec = (CHSRecord)m_SSBAddress[i];
                        ulCyl = chsRec.ulCyl;
                        btHd = chsRec.btHd;
                        uiSct = chsRec.uiSct;
                        if ((rtValue = cmdReadSect.IssueCommand(ulCyl, btHd, uiSct, 1)) == 0)
                        {
                            // Model specific 결과 저장 Byte Order
                            //SectorCount = Model[].Offset[1].MSB * 256 + Model[].Offset[1].LSB
                            uiEntTot = MAKEWORD(cmdReadSect.m_byBuff[9], cmdReadSect.m_byBuff[8]);
                            // A count of 0 or 0xFFFF means the header holds no entries, so the
                            // address is skipped.
                            if ((uiEntTot == 0) || (uiEntTot == 0xffff))
                            {
                                continue;
                            }

                            // Mod 연산에 의하여 반복 섹터 결정
                            iEntry = (int)uiEntTot / 3;
                            // Rounds up to whole sectors at three entries each: 7 entries give 2
                            // with remainder 1, so 3 sectors are read starting at the sector after
                            // the header.
                            if ((uiEntTot % 3) != 0) iEntry++;

                            if ((rtValue = cmdReadSect.IssueCommand(ulCyl, btHd, (uiSct + 1),
                                                                    iEntry)) == 0)
                            {
                                for (k = 0; k < uiEntTot; k++)
                                {
                                    ssbRec = new SSBRecord();
                                    // Entries are 144 bytes apart in the buffer; a record is kept
                                    // only when DecodeSSBEntry returns 0.
                                    if (DecodeSSBEntry(ref ssbRec, ref cmdReadSect.m_byBuff, k * 144) == 0)
                                    {
                                        ssbEntrys.Add(ssbRec);
                                    }
                                }
                            }
                            else
                            {
                                // The sense data of the failed read is copied, and the loop moves
                                // on to the next address.
                                cmdReadSect.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                            }
                        }
                        else
                        {
                            cmdReadSect.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                        }
                    }
                }
            }
            GetSSBSummary(ref ssbEntrys); //HGSTK-191
            m_Progress = 1;

            return rtValue;
        }

        /// <summary>
        /// Clears the list, then loads three CHS addresses for the given pass; models 105 and 106
        /// each have their own sets. Any other model returns 5 with the list empty, which makes
        /// GetSSBLogData skip the pass.
        /// </summary>
        private int SetSystemAddress(int iNum)
		{
			int rtValue = 0;

			m_SSBAddress.Clear();

			switch (m_Hddinfo.ModelType)
			{
				case 106:
					{
						if (iNum == 0)
						{
							m_SSBAddress.Add(new CHSRecord(74, 1, 0));
							m_SSBAddress.Add(new CHSRecord(76, 0, 0));
							m_SSBAddress.Add(new CHSRecord(76, 1, 0));
						}
						else
						{
							m_SSBAddress.Add(new CHSRecord(76, 1, 225));
							m_SSBAddress.Add(new CHSRecord(78, 1, 0));
							m_SSBAddress.Add(new CHSRecord(78, 0, 0));
						}
						rtValue = 0;
					}
					break;
				case 105:
					{
						if (iNum == 0)
						{
							m_SSBAddress.Add(new CHSRecord(43, 1, 0));
							m_SSBAddress.Add(new CHSRecord(44, 0, 0));
							m_SSBAddress.Add(new CHSRecord(44, 1, 0));
						}
						else
						{
							m_SSBAddress.Add(new CHSRecord(44, 1, 225));
							m_SSBAddress.Add(new CHSRecord(45, 0, 0));
							m_SSBAddress.Add(new CHSRecord(45, 1, 0));
						}
						rtValue = 0;
					}
					break;
				default:
					rtValue = 5;
					break;
			}

			return rtValue;
		}

        /// <summary>
        /// Returns 1 and leaves the record unset unless more than 144 bytes remain from idx. The
        /// sense data starts at idx + 32 in fixed SCSI sense format. The key therefore comes from
        /// sense byte 2, and the code and qualifier from sense bytes 12 and 13.
        /// </summary>
        private int DecodeSSBEntry(ref SSBRecord ssbRec, ref byte[] byBuff, int idx)
		{
			int rtValue = 0;
			if ((byBuff.Length - idx) > 144)
			{
				ssbRec.ulTime = MAKELONG64(byBuff, idx);
				ssbRec.uiID = (ushort)MAKEWORD(byBuff[idx + 9], byBuff[idx + 8]);
				// Identifier0~11
				// 베이스가 00h 이후 이므로 Indx에 00가 포함됨.
				Array.Copy(byBuff, idx + 16, ssbRec.byCDBField, 0, 12);
				// SenseData
				Array.Copy(byBuff, idx + 32, ssbRec.bySenseArea, 0, 32);
				// Sense Key-Qualifier : Decoding bit에 의해
				ssbRec.bySenKey = byBuff[idx + 34];
				// bit 7 valid bit
				if ((byBuff[idx + 32] & 0x80) == 0x80)
				{
					// With the sense valid bit set, the LBA comes from sense information bytes 3
					// to 6. Otherwise it comes from bytes 2 to 5 of the stored CDB, at idx + 18 to
					// 21.
					ssbRec.ulLBA = MAKELONG(
						MAKEWORD(byBuff[idx + 38], byBuff[idx + 37]),
						MAKEWORD(byBuff[idx + 36], byBuff[idx + 35])
						);
				}
				else
				{
					ssbRec.ulLBA = MAKELONG(
						MAKEWORD(byBuff[idx + 21], byBuff[idx + 20]),
						MAKEWORD(byBuff[idx + 19], byBuff[idx + 18])
						);
				}
				ssbRec.bySenCode = byBuff[idx + 44];
				ssbRec.bySenQual = byBuff[idx + 45];

			}
			else
			{
				rtValue = 1;
			}
			return rtValue;
		}

        /// <summary>
        /// The counters are reset on each call, so calling this again after GetSSBLogData, as
        /// GetSSBLogText does, gives the same totals.
        /// </summary>
        private int GetSSBSummary(ref System.Collections.ArrayList ssbEntrys)
		{
			int i;
			byte sk = 0, sc = 0;

			m_uiNumMedia = 0;
			m_uiNumHard = 0;
			m_uiNumRecoverable = 0;
			m_uiNumOther = 0;
			m_lngRDMTotal = 0;
			m_lngRHETotal = 0;
			m_lngWHETotal = 0;
			m_lngRRETotal = 0;
			m_lngSKETotal = 0;

			for (i = 0; i < ssbEntrys.Count; i++)
			{
				SSBRecord ssbEntry;
				ssbEntry = (SSBRecord)ssbEntrys[i];
				//Assessment Sense key 
				switch (ssbEntry.bySenKey)
				{
					// Each entry lands in exactly one of the four key tallies; keys other than 1,
					// 3 and 4 count as other.
					case 1:
						m_uiNumRecoverable++;
						break;
					case 3:
						m_uiNumMedia++;
						break;
					case 4:
						m_uiNumHard++;
						break;
					default:
						m_uiNumOther++;	// Not Ready, Unit Attention etc.


						break;


				}
				// The per-code totals are counted on top of the key tallies: a key 3 entry with
				// code 0x15 adds to both m_uiNumMedia and m_lngSKETotal. The continue statements
				// end the iteration early but skip no counting, since each key is handled by only
				// one block.
				sk = ssbEntry.bySenKey;
				sc = ssbEntry.bySenCode;

				//Sense key 1 Recovered Error Case
				if (sk == 1)
				{
					switch (sc)
					{
						case 0x11:
						case 0x13:
						case 0x16:
						case 0x17:
						case 0x18:
							m_lngRRETotal++;
							break;
						default:
							continue;
					}
				}
				//Sense key 3 Media Error Case
				if (sk == 3)
				{
					switch (sc)
					{
						case 0x11:
						case 0x13:
						case 0x16:
							m_lngRHETotal++;
							break;
						default:
							if (sc == 0x03)
							{
								m_lngWHETotal++;
							}
							else if (sc == 0x15)
							{
								m_lngSKETotal++;
							}
							continue;
					}
				}

				//Sense key 4 Hardware Error Case
				if (sk == 4)
				{
					switch (sc)
					{
						case 0x02:
						case 0x03:
						case 0x09:
							m_lngSKETotal++;
							continue;
						default:
							continue;
					}
				}
			}
			// Returns the number of entries examined, not the count of any category.
			return ssbEntrys.Count;
		}

		/// <summary>
		/// The input is treated as hundredths of a second. For 366150, ulCSecond is 3661, which
		/// gives 1 second and 61 minutes. Those split into 1 hour and 1 minute, with 50 hundredths
		/// left over, printed as "  1:01:01.50".
		/// </summary>
		private string GetMSecToHours(ulong ulMSec)
		{
			string rtValue;
			int iSecond;
			int iMin;
			ulong ulMin;
			ulong ulCSecond = ulMSec / 100;

			iSecond = (int)(ulCSecond % 60);
			iMin = (int)(ulMSec % 100);

			ulMin = ulCSecond / 60;

			int iMins = (int)(ulMin % 60);
			int ihours = (int)(ulMin / 60);

			rtValue = String.Format("{0,3:##0}:{1,2:00}:{2,2:00}.{3,2:00}",
				ihours, iMins, iSecond, iMin);
			return rtValue;
		}

        /// <summary>
        /// With sts 0, prints the summary and one line per entry, but only for product type 3.
        /// Status 5 prints the not-supported line, and any other value prints the failure line.
        /// </summary>
        public void GetSSBLogText(uint sts, ref System.Collections.ArrayList ssbEntrys, ref System.Text.StringBuilder txtLog)
		{
			int i;

			if (sts == 0)
			{
				if (m_Hddinfo.ProductType == 3)
				{
					GetSSBSummary(ref ssbEntrys);

					txtLog.Append("    ---- Summary of SSB Log ----\r\n");
					txtLog.Append("    --------------------------------------------------------------------------\r\n");
					txtLog.Append("        Total Event : " + ssbEntrys.Count + "\r\n");
					txtLog.Append("        Total RHE   : " + m_lngRHETotal + "\r\n");
					txtLog.Append("        Total WHE   : " + m_lngWHETotal + "\r\n");
					txtLog.Append("        Total RRE   : " + m_lngRRETotal + "\r\n");
					txtLog.Append("        Total SKE   : " + m_lngSKETotal + "\r\n");
					txtLog.Append("\r\n");
					txtLog.Append("    --------------------------------------------------------------------------\r\n");
					txtLog.Append("             Time      ID  CM  SK-SCSQ RC          LBA\r\n");
					txtLog.Append("    --------------------------------------------------------------------------\r\n");
					for (i = 0; i < ssbEntrys.Count; i++)
					{
						SSBRecord ssbEntry;
						ssbEntry = (SSBRecord)ssbEntrys[i];
						txtLog.Append("        ");
						txtLog.Append(GetMSecToHours(ssbEntry.ulTime));
						txtLog.Append("  " + ssbEntry.uiID.ToString("X4"));
						// The RC column is sense byte 17. The LBA is passed as a string, so the
						// format item only right-aligns it in 12 characters.
						txtLog.Append(" " + ssbEntry.byCDBField[0].ToString("X2") + "  " + ssbEntry.bySenKey.ToString("X2")
							+ "-" + ssbEntry.bySenCode.ToString("X2") + ssbEntry.bySenQual.ToString("X2") + " "
							+ ssbEntry.bySenseArea[17].ToString("X2") + "  " + string.Format("{0,12:0}", ssbEntry.ulLBA.ToString()));
						txtLog.Append("\r\n");
					}
				}
			}
			else if(sts == 5)
			{
				txtLog.Append("      Not Supported with this drive.\r\n");
			}
			else
			{
				txtLog.Append("      Check Log Sense Command Failure.\r\n");
			}
		}

		/// <summary>
		/// Writes a header, a common block, then one 93-byte block per entry. The field order must
		/// match DecodeBinFile, which reads them back in the same sequence.
		/// </summary>
		public void SaveBinaryLog(ref System.Collections.ArrayList alSSBEntrys, ref StepResultStruct srResult)
		{
			BinaryLogFile blFile = new BinaryLogFile();
			int nPort = m_piSCSI.bPortNum;

			System.IO.FileStream fileStream = (System.IO.FileStream)blFile.Open(m_Hddinfo, nPort, true);

			// 44 is the common block size given to the header. With 5 entries the items take 465
			// bytes, so the total recorded is 509.
			uint nCmn = 44;
			uint nItm;
			if (alSSBEntrys != null)
				nItm = (uint)alSSBEntrys.Count * 93;
			else
				nItm = 0;

			blFile.SaveLogHeader(nCmn + nItm, (uint)MassProdErrCode.SSBLOG, 0, nCmn, fileStream);
			blFile.WriteUInt16((ushort)srResult.ErrCode, fileStream);
			blFile.WriteByte(srResult.TestStopFlag, fileStream);
			blFile.WriteDateTime(srResult.TestStartTime, fileStream);
			blFile.WriteDateTime(srResult.TestEndTime, fileStream);
			blFile.WriteByte(m_Status, fileStream);
			// Entry count, then total item bytes.
			blFile.WriteUInt32((uint)(alSSBEntrys != null ? alSSBEntrys.Count : 0), fileStream);
			blFile.WriteUInt32(nItm, fileStream);

			// Total Segment Size 0이면 안쓴다. (에러)
			SSBRecord entry = new SSBRecord();
			// When nItm is 0 (a null or empty list), no entry blocks are written.
			if (nItm > 0)
			{
				for (int i = 0; i < alSSBEntrys.Count; i++)
				{
					entry = (SSBRecord)alSSBEntrys[i];

					blFile.WriteByte(entry.btFlg, fileStream);
					blFile.WriteByte(entry.btHd, fileStream);
					blFile.WriteBuffer(entry.byCDBField, fileStream);
					blFile.WriteByte(entry.bySenCode, fileStream);
					blFile.WriteByte(entry.bySenKey, fileStream);
					blFile.WriteByte(entry.bySenQual, fileStream);
					blFile.WriteBuffer(entry.bySenseArea, fileStream);
					blFile.WriteUInt32(entry.uiID, fileStream);
					blFile.WriteUInt32(entry.uiPSN, fileStream);
					blFile.WriteUInt32(entry.uiSct, fileStream);
					blFile.WriteUInt64(entry.ulABA, fileStream);
					blFile.WriteUInt64(entry.ulCyl, fileStream);
					blFile.WriteUInt64(entry.ulLBA, fileStream);
					blFile.WriteUInt64(entry.ulTime, fileStream);
				}
			}
			fileStream.Close();
		}

        /// <summary>
        /// Replaces the caller's list with a new one, then reads only if at least uiSizeAll bytes
        /// remain from the current position. Otherwise it returns 1 with the list empty and
        /// srStepResult untouched.
        /// </summary>
        public uint DecodeBinFile(ref System.Collections.ArrayList alSSBEntrys, ref StepResultStruct srStepResult, System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint rtn = 0;
			int iNumEnt = 0;
			alSSBEntrys = new ArrayList();

			SSBRecord entry = new SSBRecord();

			BinaryLogFile blFile = new BinaryLogFile();

			if (fs.Length - fs.Position >= uiSizeAll)
			{
				srStepResult.ErrCode = blFile.ReadUInt16(fs);
				srStepResult.TestStopFlag = blFile.ReadByte(fs);
				srStepResult.TestStartTime = blFile.ReadDateTime(fs);
				srStepResult.TestEndTime = blFile.ReadDateTime(fs);
				m_Status = blFile.ReadByte(fs);
				iNumEnt = (int)blFile.ReadUInt32(fs);
				// The stored item byte total is read past and not used; the entry count alone
				// drives the loop.
				blFile.ReadUInt32(fs);

				if (iNumEnt > 0)
				{
					for (int i = 0; i < iNumEnt; i++)
					{
						entry = new SSBRecord();
						entry.btFlg = blFile.ReadByte(fs);
						entry.btHd = blFile.ReadByte(fs);
						entry.byCDBField = blFile.ReadBytes(12, fs);
						entry.bySenCode = blFile.ReadByte(fs);
						entry.bySenKey = blFile.ReadByte(fs);
						entry.bySenQual = blFile.ReadByte(fs);
						entry.bySenseArea = blFile.ReadBytes(32, fs);
						entry.uiID = blFile.ReadUInt32(fs);
						entry.uiPSN = blFile.ReadUInt32(fs);
						entry.uiSct = blFile.ReadUInt32(fs);
						entry.ulABA = blFile.ReadUInt64(fs);
						entry.ulCyl = blFile.ReadUInt64(fs);
						entry.ulLBA = blFile.ReadUInt64(fs);
						entry.ulTime = blFile.ReadUInt64(fs);
						alSSBEntrys.Add(entry);
					}
				}
			}
			else
			{
				rtn = 1;
			}
			return rtn;
		}
	}

	/// <summary>
	/// PES Log
	/// </summary>
	public class PESLogHeader				// size : 49Bytes
	{
		public string m_ID;					// 8Bytes fixed to "PESLOG" don't use null string.
		public uint m_maxEntry;				// Total number of PESLog I/O related
		public uint m_nowEntry;				// Entry number when it written now
		public uint m_1stIndex;				// current 1st entry number
		public uint m_nxtIndex;				// Entry number that will be saved next time.
		public uint m_sizeEntry;			// Entry size of PESLog
		public uint m_numDirectroy;			// Directory number where PESLOG is saved
		public uint m_flgLap;               // Wrapping Flag
	};
	public class PESLogEntry
	{
		public string m_ID;					// 9Bytes log identifier fixed to "PESLogEnt". Not use Null string.
		public ulong m_CurrentTime;			// Current time.
		public ArrayList m_ServoList;		// Servo type read from Servo Buffer and data sector.

		/// <summary>
		/// The constructor creates the servo list, so callers can add to it right away.
		/// </summary>
		public PESLogEntry()
		{
			m_ServoList = new ArrayList();
		}
	};

}
