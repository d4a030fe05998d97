/*
 * Reads a drive's event log out of a reserved area, turns it into a header record and an array of
 * per-event records, prints them as a text report, and tallies error events into CHS lists and
 * per-category counters. ReadEvtLogIssue runs first: it reads one block to learn the event counts,
 * then reads the whole log, and it sets uiBytePerEvent. SetEventStruct depends on that field to
 * cut the returned words into events, so it must run afterwards on the same instance. OutEventLog,
 * CheckHiddenEvent, GetSCodeList and SumUpSCodeList then each walk the parsed EvtBody array.
 * Throughout, m_Hddinfo.FirmwareGeneration == 1 selects a different byte layout for the header and
 * for each event.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using NorteVex;
using NorteVex.Common;
using NorteVex.ATABrilanixCommands;
using NorteVexDirectIO;
using System.IO;
using System.Text;



namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// A test step built on ATABrilanixTests. The m_-prefixed members that are assigned here but
	/// not declared in this class (m_diTest, m_ptAtaIO, m_Hddinfo, m_alCommandLIst) come from that
	/// base. ReadEvtLogIssue writes uiBytePerEvent, and every parsing and printing method here then
	/// reads it.
	/// </summary>
	public class ReadEvtLog : ATABrilanixTests
	{
		/*  イベントコード */
		protected EvtCodeNameTable[]	stEvtCNTable;
		/// <summary>
		/// Written only by GetSCodeList: the number of processed events whose SCode is 0x00000002.
		/// </summary>
		public uint				m_uiSeekErrCnt;				/* Seek Error Count */
		/// <summary>
		/// Written only by GetSCodeList: the smallest nonzero sub-code it assigned, or 0 when every
		/// processed event had SCode 0 or none was processed.
		/// </summary>
		public uint				m_Level1FASubE;				/* Level1 Final Assembly SubE */
		/// <summary>
		/// Written only by GetSCodeList: the number of events with codes 0x0151 to 0x0157 whose LBA
		/// passes the 0xFFFF0000 filter. This count includes events whose LBA translation later
		/// fails.
		/// </summary>
		public uint				m_uiSystemECCCnt;			// System ECC Count
		/// <summary>
		/// Written only by GetSCodeList: the number of processed events whose SCode is 0x3, 0x4 or
		/// 0x19.
		/// </summary>
		public uint				m_uiWriteFault;				// Write Fault Count

		/// <summary>
		/// Size of one event record in bytes: 0x20, or 0x40 on firmware generation 1.
		/// ReadEvtLogIssue sets it, and SetEventStruct and OutEventLog rely on it. On an instance
		/// built with the parameterless constructor it stays 0 until ReadEvtLogIssue runs.
		/// </summary>
		public uint				uiBytePerEvent;				// Event Size

		/// <summary>
		/// Leaves every field at its default, so m_Hddinfo and the I/O objects must be supplied
		/// some other way before any method here is used.
		/// </summary>
		public ReadEvtLog( )
		{
		}
		/// <summary>
		/// Stores the caller's I/O objects and command list. The counters are zeroed so a reused
		/// instance starts clean before GetSCodeList runs.
		/// </summary>
		public ReadEvtLog(	DirectIO		aioVal, 
			PortInfo		ptAtaIO, 
			HDDInfoStruct	Hdd_info, 
			ref ArrayList	alCommandList)
		{
			/* メンバー変数の初期化 */
			m_diTest		= aioVal;
			m_ptAtaIO		= ptAtaIO;
			m_Hddinfo		= Hdd_info;
			// SetVU48BitFlag receives the stored field by reference, so it runs after the
			// assignment and acts on m_Hddinfo, the copy that every later method reads.
			SetVU48BitFlag(ref m_Hddinfo);
			// The same list is later passed by ref to CReservedArea and VND_TranslateLBAtoCHS, so
			// commands they record go into the caller's list.
			m_alCommandLIst = alCommandList;

			m_uiSeekErrCnt  =  0;
			m_Level1FASubE	=  0;
		}
		/// <summary>
		/// Same setup as the four-argument constructor, but m_alCommandLIst is not assigned here.
		/// The reserved-area and translation helpers therefore receive whatever that inherited
		/// field already holds.
		/// </summary>
		public ReadEvtLog(	DirectIO		aioVal, 
			PortInfo		ptAtaIO, 
			HDDInfoStruct	Hdd_info)
		{
			/* メンバー変数の初期化 */
			m_diTest		= aioVal;
			m_ptAtaIO		= ptAtaIO;
			m_Hddinfo		= Hdd_info;
			SetVU48BitFlag(ref m_Hddinfo);

			m_uiSeekErrCnt  =  0;
			m_Level1FASubE	=  0;
		}
		/**************************************************/
		/* Function       : ReadEvtLogIssue               */
		/* Description    : Issue Read Event Log command   */
		/* Parameter      : uiData; Read Buffer.           */
		/* Return Value   : Status                         */
		/**************************************************/
		public virtual int ReadEvtLogIssue( 
			ref uint[]		uiData,  
			ref double		Progress) 
		{
			// Stays -1 only if nothing overwrites it. In practice the first GetReserveAreaData
			// result always replaces it.
			int				iDiagRetStatus = -1;
			// Empty placeholder that GetReserveAreaData fills. It is handed to the caller only
			// when the first read succeeds.
			uint[]			uiDat = new uint[0];
			// One CReservedArea instance serves both reads, so usRdRsvAreaStatus copied at the end
			// reflects the last read it performed.
			CReservedArea	RsrvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			// The security level is copied before any read, so the helper sees the same level this
			// test runs at.
			RsrvArea.SecurityLevel = this.SecurityLevel;
			// First read with a count of 1 fetches only the leading 512-byte block. That block
			// carries the words holding the current-event pointer, the available count and the
			// wrap count.
			iDiagRetStatus = RsrvArea.GetReserveAreaData(2, 1, ref uiDat );

			// 新SATAは0x40
			uiBytePerEvent = 0x20;
			// The event size is set before the status check, so it is set even when the first read
			// fails. SetEventStruct depends on it.
			if(m_Hddinfo.FirmwareGeneration == 1){ // 0x40
				uiBytePerEvent = 0x40;
			}

			// On failure uiData is left exactly as the caller passed it, and the failing status is
			// returned.
			if(iDiagRetStatus == 0){
				uint	uiCnt			= 0;
				// Both counts come from the header words of the one-block read. Their word
				// positions depend on the firmware generation.
				uint	uiAvailEvnCnt	= GetEventCount_Available(ref uiDat);
				uint	uiPointEvnCnt	= GetEventCount_Pointer(ref uiDat);

				// The larger of the two counts decides the read size. For example, available 10
				// and pointer 12 gives uiCnt 12.
				if(uiAvailEvnCnt>=uiPointEvnCnt){
					uiCnt = uiAvailEvnCnt;
				}else{
					uiCnt = uiPointEvnCnt;
				}
				// A nonzero wrap count means the ring has been overwritten at least once, so every
				// block is read instead of only those up to the pointer.
				uint	uiEvnWrapCnt	= GetEventWrapCount(ref uiDat);

				uint	uiTransferCount = 0;
				// When wrapped, the block count is fixed: 511 for generation 1 or Category 0x20,
				// otherwise 255. SetEventStruct sizes its array from the same 0x1FF and 0xFF
				// limits, so the two must change together.
				if(uiEvnWrapCnt > 0 ){ // Wrapまで
					if(m_Hddinfo.FirmwareGeneration == 1){	// for new_SATA
						uiTransferCount = 511;
					}else if(m_Hddinfo.Category==0x20){
						uiTransferCount = 511;
					}else{
						uiTransferCount = 255;
					}
				}else{
					// Events per 512-byte block: 0x200/0x20 = 16, or 0x200/0x40 = 8 on generation
					// 1.
					uint	uiEvnCnt		= 0x0200/uiBytePerEvent;
					// Ceiling division of events into blocks. For example, 20 events at 16 per
					// block gives 20/16 = 1 with remainder 4, so 2 blocks.
					uiTransferCount	= uiCnt/uiEvnCnt;
					if(uiCnt%uiEvnCnt > 0) uiTransferCount += 1;
				}
				
				// Zero blocks (no events and no wrap) skips the second read. The caller then gets
				// the header-only data from the first read, and the returned status is that read's
				// status.
				if(uiTransferCount > 0 ) {
					// One extra block for the header. SetEventStruct skips it with readPoint +=
					// 512 before it parses events. In the 20-event example this requests 3 blocks.
					uiTransferCount +=1;
					// The array is emptied before the second read so that no header-only data
					// stays behind if the helper appends or only partly fills it.
					uiDat = new uint[0];
					// Reserve Area から、すべてのイベントを読み出す。
					iDiagRetStatus = RsrvArea.GetReserveAreaData(2, (ushort)uiTransferCount , ref uiDat );
				}
				// On the success path the caller receives the full buffer, or the header-only
				// buffer when no second read was needed.
				uiData = uiDat;
			}
			
			// Copied after both reads so the caller sees the status of the last reserved-area
			// read.
			usRdRsvAreaStatus = RsrvArea.usRdRsvAreaStatus;
			// Returns the status of the last read performed. A failed second read is reported even
			// though uiData has already been replaced.
			return iDiagRetStatus;
		}


		/****************************************************************/
		/* Function       : CheckHiddenEvent                            */
		/* Description    : Count events hidden from the report         */
		/* Parameter      : stEvtBody     ...	EventBody Param         */
		/****************************************************************/
		public void CheckHiddenEvent( EvtBody[] stEvtBody,
					ref int discountEvent)
		{
			// The counter is zeroed first, so the ref value passed in is ignored.
			discountEvent = 0;
			ushort status = 0x0000;
			
			// Scans every element, including any that follow an 0xFFFF entry. OutEventLog stops
			// printing at that entry.
			for( int count = 0 ; count < stEvtBody.Length ; count++)
			{
				// Only these six codes can be hidden. They are the same six that OutEventLog
				// prints through its detailed status-bit layout.
				if(stEvtBody[count].EvtCode == 0x0001 || stEvtBody[count].EvtCode == 0x0002 ||
				   stEvtBody[count].EvtCode == 0x0003 || stEvtBody[count].EvtCode == 0x0107 ||
				   stEvtBody[count].EvtCode == 0x8001 || stEvtBody[count].EvtCode == 0x8002 )
				{
					status = stEvtBody[count].Status;

					// Uses this.SecurityLevel, while OutEventLog tests the level passed to it. The
					// count matches the rows OutEventLog drops only when both levels agree.
					if(	this.SecurityLevel < 20){		// 開発者は不要。
						if( ((m_Hddinfo.FirmwareGeneration == 1)		&&
							((status & 0x1000) == 0x1000))
						|| (((m_Hddinfo.ModelType==0x2a) || (m_Hddinfo.ModelType==0x2d))
							&& ((status & 0x2000) == 0x2000))
					  )
						{	// Overlay対象。
							// The count is meant to be passed to OutEventLog as DiscountEvnet,
							// which subtracts it from the printed available count.
							discountEvent++;
						}
					}
				}
			}
		}
		/****************************************************************/
		/* Function       : OutEventLog                                 */
		/* Description    : Print Evnet Log format                      */
		/* Parameter      : strLine  ... output text                    */
		/****************************************************************/
		public virtual void OutEventLog( 
			ref EvtHead			stEvtHead,
			ref EvtBody[]		stEvtBody,
			ref StringBuilder	strLine,
			int					SecurityLevel,
			int					DiscountEvnet
			)
		{
			// Index into stEvtBody. It also serves as the raw entry number before hidden entries
			// are subtracted.
			int i;
			// Number of entries dropped so far. Subtracting it from i keeps the printed numbers
			// consecutive: if entries 0 to 4 are present and entry 2 is hidden, entries 3 and 4
			// print as No.3 and No.4 minus 1, that is No.2 and No.3.
			int count_SysError = 0;

			// With an available count of zero, only one line is written and stEvtBody is never
			// examined, even if it has entries.
			if(stEvtHead.NumOfAvailEvt==0){
				strLine.Append("      NO EVENT LOG\r\n");
			}else{
				/* 解析データの書き出し */
				strLine.Append(" +------------------------------------------------------------------------------+\r\n");
				strLine.Append(" |                                  Event Log                                   |\r\n");
				strLine.Append(" +------------------------------------------------------------------------------+\r\n");
				strLine.Append(" Pointer   :" + stEvtHead.PointOfCurEvt.ToString("")                          + "\r\n");
				// The count is cast to long so that subtracting a larger discount cannot wrap the
				// unsigned count. For example, 3 available with 5 hidden prints 0; 10 available
				// with 2 hidden prints 8.
				if((long)stEvtHead.NumOfAvailEvt-DiscountEvnet < 0)		strLine.Append(" available :" + 0.ToString("")                          + "\r\n");
				else												strLine.Append(" available :" + (stEvtHead.NumOfAvailEvt-(uint)DiscountEvnet).ToString("")                          + "\r\n");
				strLine.Append(" Wrap      :" + stEvtHead.NumOfWrap.ToString("")                             + "\r\n");
				strLine.Append("\r\n");

				// The loop ends at the array length or, earlier, at the first 0xFFFF code. That
				// code returns at once without printing anything for it.
				for(i = 0 ; i < stEvtBody.Length ; i++){
					// Code 0 entries print "No Data" numbered with the raw index i, not i minus
					// count_SysError. An 0xFFFF code, handled next, ends the whole method
					// immediately.
					if(stEvtBody[i].EvtCode == 0x0000){
						strLine.Append(" No." + string.Format("{0,-4:#}",i.ToString(""))                  + "\r\n");
						strLine.Append("          No Data\r\n");
						strLine.Append(" ---------------------------------------\r\n");
						strLine.Append("\r\n");
					}else if(stEvtBody[i].EvtCode == 0xFFFF)// End
					{		
						/* 処理終了 */
						return;					
					}else{						
						/* 時間算出 */
						int	iTimeStampDays = (int)(stEvtBody[i].SysTimeHours/24);			// Day
						// Shared time stamp split. SysTimeHours gives days (/24) and hours (%24).
						// SysTimeSec gives TT (/600), VV ((%600)/10) and X (%10). For example,
						// hours 50 and SysTimeSec 1234 print as day 2, hour 2, then 2, 3 and 4
						// (1234%600 = 34).
						int iTimeStampHH   = (int)(stEvtBody[i].SysTimeHours%24);			// Hour
						int iTimeStamp_TT  =  stEvtBody[i].SysTimeSec/600;
						int iTimeStamp_VV  = (stEvtBody[i].SysTimeSec%600)/10;
						int iTimeStamp_X   = (stEvtBody[i].SysTimeSec%600)%10;

						// Codes other than the six detailed ones get their number and name line
						// now, with no line break. Each of their case blocks then starts by
						// appending "\r\n". The six detailed codes print their heading inside
						// their case, after the hide test.
						if(stEvtBody[i].EvtCode != 0x0001 && stEvtBody[i].EvtCode != 0x0002 &&
							stEvtBody[i].EvtCode != 0x0003 && stEvtBody[i].EvtCode != 0x0107 &&
							stEvtBody[i].EvtCode != 0x8001 && stEvtBody[i].EvtCode != 0x8002 
							){
							// The number is adjusted by count_SysError so that rows dropped
							// earlier leave no gaps.
							strLine.Append(" No."									+ string.Format("{0,-4:#}",(i-count_SysError).ToString("")));
							strLine.Append("  EventCode(" + stEvtBody[i].EvtCode.ToString("X4") + "h) : " + stEvtBody[i].EvtName);
						}
						// Each case reads fixed byte offsets from EvtDat, the raw copy of the
						// whole event made by SetEventStruct. Offsets beyond 0x1F work only on
						// generation 1, where events are 0x40 bytes.
						switch(stEvtBody[i].EvtCode)
						{
						// Detailed error layout shared by all six error codes. It shows
						// temperature, CHS, LBA, the decoded error, two retry bytes, the time
						// stamp and the status bits.
						case 0x0001:				/* R/W, ECC, CRC 回復したエラー用 */
						case 0x0002:				/* Seek回復したエラー用 */
						case 0x0003:				/* R/W, ECC, CRC 回復できなかったエラー(HE) */
						case 0x0107:				/* Head Flip */
						case 0x8001:				/* Event to record soft error */
						case 0x8002:				/* Write verify RHE */
							/* 初期化処理 */
							string	statusBits           = "";
							string	bit00                = "";
							string	bit16                = "";
							string	bit32                = "";

							// Little-endian word from bytes 10 and 11. It is printed with a DegC
							// suffix.
							UInt16 time0		= (UInt16)(stEvtBody[i].EvtDat[10] +  
								(UInt16)(stEvtBody[i].EvtDat[11] << 8));
							// Bytes 14 and 15 by default. Generation 1 reads this value from bytes
							// 40 and 41 instead.
							UInt16 time1		= (UInt16)(stEvtBody[i].EvtDat[14] +
								(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							Byte UEC0			= 0;
							Byte OpCode			= 0;
							UInt16 time2		= 0;
							UInt16 time3		= 0;
							UInt16 time4		= 0;
							uint	DefectErrorLenth		= 0;

							// Extra generation 1 fields, all at offsets above 0x1F: UEC0 byte 46,
							// OpCode byte 47, time2 bytes 32–33, time3 bytes 42–43, time4 bytes
							// 44–45, and a 32-bit value from bytes 36–39.
							if(m_Hddinfo.FirmwareGeneration == 1){
								time1					= (UInt16)(stEvtBody[i].EvtDat[40] +
									(UInt16)(stEvtBody[i].EvtDat[41] << 8));
								UEC0					= stEvtBody[i].EvtDat[46];
								OpCode					= stEvtBody[i].EvtDat[47];
								time2					= (UInt16)(stEvtBody[i].EvtDat[32] +
														(UInt16)(stEvtBody[i].EvtDat[33] << 8));
								time3					= (UInt16)(stEvtBody[i].EvtDat[42] +
														(UInt16)(stEvtBody[i].EvtDat[43] << 8));
								time4					= (UInt16)(stEvtBody[i].EvtDat[44] +
														(UInt16)(stEvtBody[i].EvtDat[45] << 8));
								// Builds a little-endian 32-bit value: byte 36 is the low byte and
								// byte 39 the high byte. It is printed after "CHNL:".
								for(int	iChek = 0 ; iChek < 4 ; ++iChek){
									DefectErrorLenth	|= (UInt32)(stEvtBody[i].EvtDat[36 + iChek] << (8 * iChek));
								}
							}
							/* Status bit 分解 */
							ushort StatusBit00 = 0x0001;
							// StatusBit[k] becomes 1 or 0 for bit k of Status. For example, Status
							// 0x2021 sets StatusBit[0], [5] and [13].
							ushort[] StatusBit = new ushort[16];
							for (	int iCount = 0 ; iCount < StatusBit.Length; iCount++){
								StatusBit[iCount] = (ushort)((stEvtBody[i].Status & (StatusBit00 << iCount))>>iCount);
							}


							// bit00, bit16 and bit32 are three stacked label rows printed above
							// the bit values in statusBits. Each layout lists a different set of bits, so
							// the labels and the bits chosen for statusBits must change together.
							if(m_Hddinfo.FirmwareGeneration == 1){
								bit00 = "CHAOPRWTASRWSTNE";
								bit16 = "A TNPE  DR    XX";
								bit32 = "NEIECACARWDRKOFE";

								// Generation 1 prints all 16 bits, high bit first, with no
								// separators, one under each of the 16 label characters.
								statusBits = "";
								statusBits += StatusBit[15];statusBits += StatusBit[14];statusBits += StatusBit[13];statusBits += StatusBit[12];
								statusBits += StatusBit[11];statusBits += StatusBit[10];statusBits += StatusBit[09];statusBits += StatusBit[08];
								statusBits += StatusBit[07];statusBits += StatusBit[06];statusBits += StatusBit[05];statusBits += StatusBit[04];
								statusBits += StatusBit[03];statusBits += StatusBit[02];statusBits += StatusBit[01];statusBits += StatusBit[00];
							}else{
								// Category 0x10 chooses between two layouts by ModelType. Models
								// at or above 0x27 print 14 bits (15 down to 2); earlier ones
								// print 12 bits.
								if(m_Hddinfo.Category==0x10){
									if(m_Hddinfo.ModelType>=0x27){
										bit00 = "A H S S P R W T A S R W S W";
										bit16 = "T   R I P E     D R       L";
										bit32 = "I E V G C A C A R W D R K P";
										statusBits = "";
										statusBits += StatusBit[15] + " "; statusBits += StatusBit[14] + " "; statusBits += StatusBit[13] + " ";
										statusBits += StatusBit[12] + " "; statusBits += StatusBit[11] + " ";
										statusBits += StatusBit[10] + " "; statusBits += StatusBit[09] + " "; statusBits += StatusBit[08] + " ";
										statusBits += StatusBit[07] + " ";
										statusBits += StatusBit[06] + " "; statusBits += StatusBit[05] + " "; statusBits += StatusBit[04] + " ";
										statusBits += StatusBit[03] + " "; statusBits += StatusBit[02] + " ";
									}else{
										// The 12-bit layout prints bits 14 to 4 and then bit 2, so
										// bits 15, 3, 1 and 0 never appear. It matches the 12
										// labels in each row.
										bit00 = "H S S P R W T A S R W W";
										bit16 = "  R I P E     D R     L";
										bit32 = "E V G C A C A R W D R P";
										statusBits = "";
										statusBits += StatusBit[14] + " "; statusBits += StatusBit[13] + " "; statusBits += StatusBit[12] + " ";
										statusBits += StatusBit[11] + " ";
										statusBits += StatusBit[10] + " "; statusBits += StatusBit[09] + " "; statusBits += StatusBit[08] + " ";
										statusBits += StatusBit[07] + " ";
										statusBits += StatusBit[06] + " "; statusBits += StatusBit[05] + " "; statusBits += StatusBit[04] + " ";
										statusBits += StatusBit[02] + " ";
									}
								}else if(m_Hddinfo.ModelType==0x24){
									bit00 = "C H A S P R W T A S R W S W";
									bit16 = "A   T I P E     D R       L";
									bit32 = "N E I G C A C A R W D R K P";
									statusBits = "";
									statusBits += StatusBit[15] + " "; statusBits += StatusBit[14] + " "; statusBits += StatusBit[13] + " ";
									statusBits += StatusBit[12] + " "; statusBits += StatusBit[11] + " ";
									statusBits += StatusBit[10] + " "; statusBits += StatusBit[09] + " "; statusBits += StatusBit[08] + " ";
									statusBits += StatusBit[07] + " ";
									statusBits += StatusBit[06] + " "; statusBits += StatusBit[05] + " "; statusBits += StatusBit[04] + " ";
									statusBits += StatusBit[03] + " "; statusBits += StatusBit[02] + " ";
								}else{
									// Every remaining model uses the 12-bit layout: bits 14 to 4,
									// then bit 2.
									bit00 = "H S S P R W T A S R W W";
									bit16 = "  R I P E     D R     L";
									bit32 = "E V G C A C A R W D R P";
									statusBits = "";
									statusBits += StatusBit[14] + " "; statusBits += StatusBit[13] + " "; statusBits += StatusBit[12] + " ";
									statusBits += StatusBit[11] + " ";
									statusBits += StatusBit[10] + " "; statusBits += StatusBit[09] + " "; statusBits += StatusBit[08] + " ";
									statusBits += StatusBit[07] + " ";
									statusBits += StatusBit[06] + " "; statusBits += StatusBit[05] + " "; statusBits += StatusBit[04] + " ";
									statusBits += StatusBit[02] + " ";
								}
							}
							// Hide test below developer level 20. On generation 1 bit 12 hides the
							// event, and on ModelType 0x2a or 0x2d bit 13 does. This is the same
							// test CheckHiddenEvent applies through masks 0x1000 and 0x2000.
							if(SecurityLevel < 20){		// 開発者は不要。
								if (((m_Hddinfo.FirmwareGeneration == 1)		&&
									(StatusBit[12] == 1))					||
									(((m_Hddinfo.ModelType==0x2a)		  || (m_Hddinfo.ModelType==0x2d))
									&& (StatusBit[13] == 1)					)
									)
								{	// 以下を表示しないこと。
									// Removes the "\r\n" that the previous entry (or the header's
									// blank line) left as a separator. The break then reaches the
									// shared trailing "\r\n", so the text ends as it did before
									// this entry and a hidden event adds nothing.
									strLine.Remove(strLine.Length-2,2);		// 改行を取る処理
									// Counting the drop here lowers the number printed for every
									// later entry by one.
									count_SysError++;
									break;
								}
							}
							// Three print layouts follow: generation 1, Category 0x10 or 0x8, and
							// all others. Each starts by printing the heading skipped earlier for
							// these codes.
							if(m_Hddinfo.FirmwareGeneration == 1){
								strLine.Append(" No." + string.Format("{0,-4:#}",(i-count_SysError).ToString("")) + "  EventCode(" + stEvtBody[i].EvtCode.ToString("X4") + "h) : " + stEvtBody[i].EvtName    + "\r\n");
								strLine.Append(" ");
								strLine.Append(string.Format("{0,15:#}",(stEvtBody[i].EvtName))   + " ");
								strLine.Append(time0.ToString("D3")                               + "DegC ");
								strLine.Append("CHS ");
								// An SCode of zero prints #N/A in place of cylinder-head-sector.
								// On generation 1 this SCode is the one SetEventStruct already
								// derived from the UEC.
								if(stEvtBody[i].SCode == 0x00000000){
									strLine.Append("     #N/A      ");
								}else{
									strLine.Append(stEvtBody[i].ulPhyCyl.ToString("D6")               + "-");
									strLine.Append(stEvtBody[i].usHead.ToString("D2")                 + "-");
									strLine.Append(stEvtBody[i].usSector.ToString("D4")               + " ");
								}
								strLine.Append("DERR " + time3.ToString("X4")                     + "h ");
								strLine.Append("DERR2 "+ time4.ToString("X4")                     + "h ");
								strLine.Append("\r\n");
								// UECデコード
								string	Message = "";
								// UECDecode receives Status and the UEC assembled by
								// SetEventStruct. It supplies the message printed in the Error LBA
								// row.
								UECDecode	clsUECDecode = new UECDecode(m_Hddinfo, stEvtBody[i].Status, stEvtBody[i].ulUEC);
								// Writes the decoded SCode back into the array element, so the
								// caller's stEvtBody holds it after printing. GetSCodeList and
								// SumUpSCodeList read this value.
								stEvtBody[i].SCode = clsUECDecode.ConvertUECtoScode();
								Message = clsUECDecode.UEC_Mesage;
								if(m_Hddinfo.FirmwareGeneration == 1){
									strLine.Append(" ");
									strLine.Append("Status > ");
									strLine.Append("DRV:" + time1.ToString("X4") + " ");
									strLine.Append("AE:"  + time2.ToString("X4") + "h ");
									strLine.Append("CHNL:"+ DefectErrorLenth.ToString("X8") + "h ");
									strLine.Append("RDM:"+ UEC0.ToString("X2") + "h ");
									strLine.Append("OPCODE:"+ OpCode.ToString("X2") + "h ");
									strLine.Append("           ");
									strLine.Append(bit00);
									strLine.Append("\r\n");
								}
								strLine.Append(" ");
								strLine.Append("Error LBA       UEC(");
								strLine.Append(stEvtBody[i].ulUEC.ToString("X8") + ")");
								strLine.Append("                SRty DRty      Time stamp  ");
								strLine.Append(bit16);
								strLine.Append("\r\n");
								strLine.Append(" ");
								strLine.Append("--------------  ---------------------------- ---- ---- ---------------  ");
								strLine.Append(bit32);
								strLine.Append("\r\n");
								strLine.Append(" ");
								string	sLBA		= "";
								// Formats the LBA as at least 12 hex digits and keeps the last 12.
								// For example, 0x1234 prints as 000000001234h; a value wider than
								// 48 bits keeps only its low 48 bits.
								sLBA = stEvtBody[i].LBA.ToString("X12").Substring(stEvtBody[i].LBA.ToString("X12").Length-12);
								strLine.Append(sLBA + "h  ");
								// エラーコード表示
								string	UECMessage	= " " + Message + "  ";
								strLine.Append(UECMessage);
								// Bytes 24 and 25 are printed as 3-digit decimals in this order in
								// every layout. The column headings above them differ per layout
								// (SRty DRty, Rty RRO, DRty SRty).
								strLine.Append(stEvtBody[i].EvtDat[24].ToString("D3") + "  ");
								strLine.Append(stEvtBody[i].EvtDat[25].ToString("D3") + " ");
								// Days use a width of 4 here and in the last layout but 5 in the
								// Category 0x10 or 0x8 layout. This keeps each time stamp under
								// its own dashed heading.
								strLine.Append(string.Format("{0,4:####0}",iTimeStampDays) + " ");
								strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
								strLine.Append(string.Format("{0,2:#0}",iTimeStamp_TT) + " "
									+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
									+ iTimeStamp_X + "  ");
							}else if(m_Hddinfo.Category==0x10 || m_Hddinfo.Category==0x8){
								strLine.Append(" No." + string.Format("{0,-4:#}",(i-count_SysError).ToString("")) + "  EventCode(" + stEvtBody[i].EvtCode.ToString("X4") + "h) : " + stEvtBody[i].EvtName    + "\r\n");
								strLine.Append(" ");
								strLine.Append(string.Format("{0,15:#}",(stEvtBody[i].EvtName))   + " ");
								strLine.Append(time0.ToString("D3")     + "DegC ");
								strLine.Append("DRVST "+ time1.ToString("X4")   + " ");
								strLine.Append("CHS ");
								if(stEvtBody[i].SCode == 0x00000000){
									strLine.Append("     #N/A      ");
								}else{
									strLine.Append(stEvtBody[i].ulPhyCyl.ToString("D6")               + "-");
									strLine.Append(stEvtBody[i].usHead.ToString("D2")                 + "-");
									strLine.Append(stEvtBody[i].usSector.ToString("D4")               + " ");
								}
								// Fifteen spaces push the bit00 label row out to the column where
								// the status bits print two lines below.
								for(byte iSpace = 0 ; iSpace < 15 ; ++iSpace){
									strLine.Append(" ");
								}
								strLine.Append(bit00);
								strLine.Append("\r\n");
								strLine.Append(" ");
								strLine.Append("Error LBA    Scode (" + stEvtBody[i].SCode.ToString("X4") + ")                 Rty  RRO       Time stamp  ");
								strLine.Append(bit16);
								strLine.Append("\r\n");
								strLine.Append(" ");
								strLine.Append("---------  ------------------------------ ---  --- ----------------  ");
								strLine.Append(bit32);
								strLine.Append("\r\n");
								strLine.Append(" ");
								string	sLBA		= "";
								// Eight hex digits, keeping the low 32 bits of the LBA. For
								// example, LBA 0x1_00000010 prints as 00000010h.
								sLBA = stEvtBody[i].LBA.ToString("X8").Substring(stEvtBody[i].LBA.ToString("X8").Length-8);
								strLine.Append(sLBA + "h  ");
								// エラーコード表示
								strLine.Append(string.Format("{0,-30:#}",stEvtBody[i].SCodeMsg) + " ");
								strLine.Append(stEvtBody[i].EvtDat[24].ToString("D3") + "  ");
								strLine.Append(stEvtBody[i].EvtDat[25].ToString("D3") + " ");
								strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
								strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
								strLine.Append(string.Format("{0,2:#0}",iTimeStamp_TT) + " "
									+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
									+ iTimeStamp_X + "  ");
							}else{
								strLine.Append(" No." + string.Format("{0,-4:#}",(i-count_SysError).ToString("")) + "  EventCode(" + stEvtBody[i].EvtCode.ToString("X4") + "h) : " + stEvtBody[i].EvtName    + "\r\n");
								strLine.Append(" ");
								strLine.Append(string.Format("{0,15:#}",(stEvtBody[i].EvtName))   + " ");
								strLine.Append(time0.ToString("D3")     + "DegC ");
								strLine.Append("DRVST "+ time1.ToString("X4")   + " ");
								strLine.Append("CHS ");
								if(stEvtBody[i].SCode == 0x00000000){
									strLine.Append("     #N/A      ");
								}else{
									strLine.Append(stEvtBody[i].ulPhyCyl.ToString("D6")               + "-");
									strLine.Append(stEvtBody[i].usHead.ToString("D2")                 + "-");
									strLine.Append(stEvtBody[i].usSector.ToString("D4")               + " ");
								}
								for(byte iSpace = 0 ; iSpace < 15 ; ++iSpace){
									strLine.Append(" ");
								}
								strLine.Append(bit00);
								strLine.Append("\r\n");
								strLine.Append(" ");
								strLine.Append("Error LBA    Scode (" + stEvtBody[i].SCode.ToString("X4") + ")                 DRty SRty      Time stamp  ");
								strLine.Append(bit16);
								strLine.Append("\r\n");
								strLine.Append(" ");
								strLine.Append("---------  ------------------------------ ---- ---- ---------------  ");
								strLine.Append(bit32);
								strLine.Append("\r\n");
								strLine.Append(" ");
								string	sLBA		= "";
								sLBA = stEvtBody[i].LBA.ToString("X8").Substring(stEvtBody[i].LBA.ToString("X8").Length-8);
								strLine.Append(sLBA + "h  ");
								// エラーコード表示
								strLine.Append(string.Format("{0,-30:#}",stEvtBody[i].SCodeMsg) + "  ");
								strLine.Append(stEvtBody[i].EvtDat[24].ToString("D3") + "  ");
								strLine.Append(stEvtBody[i].EvtDat[25].ToString("D3") + " ");
								strLine.Append(
									string.Format("{0,4:####0}",iTimeStampDays) + " ");
								strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
								strLine.Append(string.Format("{0,2:#0}",iTimeStamp_TT) + " "
									+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
									+ iTimeStamp_X + "  ");
							}
							// The status bits go at the end of the time stamp line, under the
							// three label rows printed above them.
							strLine.Append(statusBits);
							strLine.Append("\r\n");
							break;
						// These two codes use CHS, LBA and temperature parsed by SetEventStruct at
						// fixed offsets 8 to 21, plus two words read here.
						case 0x0005:	/* Write TAR Log */
						case 0x0006:	/* CAN Received Error */
							strLine.Append("\r\n");
							// Word at bytes 22–23, printed in hex as "Write Hard Err". The word at
							// 24–25 that follows prints as "Read Hard Err".
							UInt16	templength		= (UInt16)(stEvtBody[i].EvtDat[22] +  
													(UInt16)(stEvtBody[i].EvtDat[23] << 8));
							UInt16	serverlengthok	= (UInt16)(stEvtBody[i].EvtDat[24] +
													(UInt16)(stEvtBody[i].EvtDat[25] << 8));
							// The DLBA is printed as 8 hex digits from the LBA taken from bytes
							// 8–11.
							strLine.Append(" DLBA : " + stEvtBody[i].LBA.ToString("X8")             + "h          " 
								+ "Write Hard Err  : " + templength.ToString("X4")             + "h       "
								+ "Time stamp\r\n");
							strLine.Append(" CHS  : " + stEvtBody[i].ulPhyCyl.ToString("D6")       + " " 
								+ stEvtBody[i].usHead.ToString("D2") + " "
								+ stEvtBody[i].usSector.ToString("D4") + "     "
								+ "Read Hard Err   : " + serverlengthok.ToString("X4")       + "h"
								+ "    ----------------\r\n");
							strLine.Append(" " + "TEMP : "
								+ stEvtBody[i].sTemperature.ToString("")                        + "                                            "
								+ string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						// SMART alert. ID from bytes 8–9, value from bytes 10–11, and three raw
						// words printed back to back as 12 hex digits.
						case 0x0100:	/* SMART Alert Log */
							strLine.Append("\r\n");
							strLine.Append(" ");
							strLine.Append("  SMART    ID  Value  Raw             Time stamp\r\n");
							strLine.Append(" ");
							strLine.Append("         ----  -----  --------------  ----------------\r\n");
							strLine.Append(" ");
							strLine.Append("          ");
							UInt16	SMARTID   = (UInt16)(stEvtBody[i].EvtDat[8] +  
													(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt16	SMARTID2   = (UInt16)(stEvtBody[i].EvtDat[10] +  
													(UInt16)(stEvtBody[i].EvtDat[11] << 8));
							UInt16	SmartRaw1 = (UInt16)(stEvtBody[i].EvtDat[12] +  
													(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							UInt16	SmartRaw2 = (UInt16)(stEvtBody[i].EvtDat[14] +  
													(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							UInt16	SmartRaw3 = (UInt16)(stEvtBody[i].EvtDat[16] +  
								(UInt16)(stEvtBody[i].EvtDat[17] << 8));

							// Generation 1 reads each raw word high byte first from byte pairs
							// (13,14), (15,16) and (17,18). For example, byte 13 = 0x12 and byte
							// 14 = 0x34 give 0x1234. Other generations read little-endian from
							// bytes 12 to 17.
							if(m_Hddinfo.FirmwareGeneration == 1){
								SmartRaw1 = (UInt16)(stEvtBody[i].EvtDat[14] +  
													(UInt16)(stEvtBody[i].EvtDat[13] << 8));
								SmartRaw2 = (UInt16)(stEvtBody[i].EvtDat[16] +  
													(UInt16)(stEvtBody[i].EvtDat[15] << 8));
								SmartRaw3 = (UInt16)(stEvtBody[i].EvtDat[18] +  
													(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							};
							strLine.Append(string.Format("{0,3:##0}",SMARTID) + "  " 
								+ string.Format("{0,5:####0}",SMARTID2) + "  "
								+ SmartRaw1.ToString("X4")
								+ SmartRaw2.ToString("X4")
								+ SmartRaw3.ToString("X4") + " h  ");
							strLine.Append(
								string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						// Fly height log: head from bytes 8–9 and two height words from bytes
						// 12–13 and 14–15.
						case 0x0101:	/* Fly Height Log */
							strLine.Append("\r\n");
							strLine.Append(" ");
							UInt16	Head = (UInt16)(stEvtBody[i].EvtDat[8] +
												(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt16	FlyHtVal1 = (UInt16)(stEvtBody[i].EvtDat[12] +
												(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							UInt16	FlyHtVal2 = (UInt16)(stEvtBody[i].EvtDat[14] +
												(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							strLine.Append("  Head       fly height val          Time stamp " + "\r\n");
							strLine.Append(" ");
							strLine.Append("  ---------  ---------------         ----------------\r\n");
							strLine.Append(" ");
							strLine.Append("      " + string.Format("{0,2:#0}",Head));
							// FlyHtVal2 prints first, so it forms the high half of the 8 hex
							// digits. For example, Val1 0x0001 and Val2 0x0002 print 00020001h.
							strLine.Append("        " + FlyHtVal2.ToString("X4") + FlyHtVal1.ToString("X4") + "h");
							strLine.Append("         ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						
						// Servo stability log: head word at 8–9, 32-bit cylinder at 10–13, then
						// NRRO at 14–15 and RRO at 16–17.
						case 0x0102:	/* SRV Stability Log */
							strLine.Append("\r\n");
							UInt16	Head_2 = (UInt16)(stEvtBody[i].EvtDat[8] +
													(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt32	CylRangeBuf = (UInt32)(stEvtBody[i].EvtDat[10] +
													(UInt32)(stEvtBody[i].EvtDat[11] << 8)+
													(UInt32)(stEvtBody[i].EvtDat[12] << 16)+
													(UInt32)(stEvtBody[i].EvtDat[13] << 24));
							UInt16	NRROBuf	= (UInt16)(stEvtBody[i].EvtDat[14] +
													(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							UInt16	RROBuf	= (UInt16)(stEvtBody[i].EvtDat[16] +
													(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							strLine.Append("     head        cylinder     NRRO RRO    Time stamp " + "\r\n");
							strLine.Append("  ---------  ---------------  ---- ---    ----------------\r\n");
							strLine.Append("      ");
							strLine.Append(" " + string.Format("{0,2:#0}",Head_2));
							// The cylinder is printed in decimal and followed by an "h" label. The
							// NRRO and RRO values are printed in their declaration order,
							// matching the heading order.
							strLine.Append("           "+ string.Format("{0,6:#####0}",CylRangeBuf));
							strLine.Append("h   "+ string.Format("{0,3:#0}",NRROBuf));
							strLine.Append(" "+ string.Format("{0,3:#0}",RROBuf));
							strLine.Append("    ");

							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;


						// Only bit 0 of byte 8 matters: set prints Enable, clear prints Disable.
						case 0x0103:	/* SMART AutoSave Log */
							strLine.Append("\r\n");
							strLine.Append(" ");
							if((stEvtBody[i].EvtDat[8] & 0x01) == 0x01){
								strLine.Append("SMART AutoSave Enable       Time stamp\r\n");
								strLine.Append(" ");
								strLine.Append("                            ----------------\r\n");
							
							}else{
								strLine.Append("SMART AutoSave Disable      Time stamp\r\n");
								strLine.Append(" ");
								strLine.Append("                            ----------------\r\n");
							
							}
							strLine.Append("                             ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						case 0x0104:
							strLine.Append("\r\n");
							UInt16	AutoODC_Enab	= 0;

							// Little-endian word from bytes 8 and 9. For example, byte 8 = 0x01
							// and byte 9 = 0xF8 give 0xF801.
							AutoODC_Enab = (UInt16)(stEvtBody[i].EvtDat[8] +
												(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							// Only the four exact values 0x0000, 0xF801, 0x0100 and 0xF901 get
							// names. Any other word prints the NotSupported line.
							if(AutoODC_Enab == 0x0000){
								strLine.Append(" SMART AutoODC  Disable           Time stamp\r\n");	
								strLine.Append("                                  ----------------\r\n");		
							}else if(AutoODC_Enab == 0xF801){
								strLine.Append(" SMART AutoODC  Enable ODC        Time stamp\r\n");	
								strLine.Append("                                  ----------------\r\n");		
							}else if(AutoODC_Enab == 0x0100){
								strLine.Append(" SMART AutoODC Disable Read scan  Time stamp\r\n");	
								strLine.Append("                                  ----------------\r\n");		
							}else if(AutoODC_Enab == 0xF901){
								strLine.Append(" SMART AutoODC  Enable Read scan  Time stamp\r\n");	
								strLine.Append("                                  ----------------\r\n");		
							}else{
								strLine.Append(" SMART AutoODC  NotSupported Case Time stamp\r\n");	
								strLine.Append("                                  ----------------\r\n");		
							
							}
							strLine.Append("                                  ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						// SMART test fail. Bytes 8, 9 and 12 print in hex, and the LBA is the 4
						// bytes SetEventStruct read at offset 13.
						case 0x0105:	/* SMART Test Fail Log */
							strLine.Append("\r\n");
							strLine.Append(" ");
							strLine.Append("SelfTest  " + stEvtBody[i].EvtDat[8].ToString("X2") + "  ");
							strLine.Append("Status  "   + stEvtBody[i].EvtDat[9].ToString("X2") + "  ");
							strLine.Append("CHKPoint  " + stEvtBody[i].EvtDat[12].ToString("X2") + "  \r\n");
							strLine.Append(" ErrorLBA   ServoRetry  GMRHeadAmp  WorstHdNumber  TimeStamp\r\n");
							strLine.Append(" ---------  ----------  ----------  -------------  ----------------\r\n");
							strLine.Append(" " + stEvtBody[i].LBA.ToString("X8") + "h  ");
							// Servo retry count from bytes 26–27, right-aligned in a 10-wide
							// decimal field.
							UInt16	ServoRetryCount	= (UInt16)(stEvtBody[i].EvtDat[26] +  
								(UInt16)(stEvtBody[i].EvtDat[27] << 8));
							strLine.Append(string.Format("{0,10:#########0}",ServoRetryCount) + "  ");
							// Bytes 28 and 29 are printed as 3-digit and 2-digit decimals under
							// the GMRHeadAmp and WorstHdNumber headings.
							strLine.Append("       "	+ stEvtBody[i].EvtDat[28].ToString("D3")	+ "  ");
							strLine.Append("           "	+ stEvtBody[i].EvtDat[29].ToString("D2")	+ "  ");
							strLine.Append(
								string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;


						case 0x0110:		/* Device Configuration Overlay Log */
							strLine.Append("\r\n");
							strLine.Append(" SubCommand             Time stamp\r\n");
							strLine.Append(" ----------------       ----------------\r\n");
							string	ComType		= "";
							// The sub-command byte sits at offset 8, or at offset 16 on generation
							// 1.
							int		SubCommand	= stEvtBody[i].EvtDat[8];
							if(m_Hddinfo.FirmwareGeneration == 1){
								SubCommand	= stEvtBody[i].EvtDat[16];
							}
							// Values 0xC0 to 0xC3 map to names padded to 11 characters so the hex
							// value after them lines up. Anything else prints "Other".
							switch(SubCommand)
							{
								case 0x00C0:	/* Restore */
									ComType = "Restore    ";
									break;
								case 0x00C1:	/* Freeze Lock */
									ComType = "Freeze Lock";
									break;
								case 0x00C2:	/* Identify */
									ComType = "Identify   ";
									break;
								case 0x00C3:	/* Set */
									ComType = "Set        ";
									break;
								default:
									ComType = "Other      ";
									break;
							}
							strLine.Append(" " + ComType + "(" + SubCommand.ToString("X2") + "h)");
							strLine.Append("       ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						case 0x0120:		/* SecurityPassword Log */
							strLine.Append("\r\n");
							// Only byte 8 is read. A value of 1 prints the F1h set-password line;
							// any other value, including 0, prints the F6h disable line.
							UInt16  SecSubCommand = stEvtBody[i].EvtDat[8];
							if(SecSubCommand == 0x0001){
								strLine.Append(" SecurityPass Command F1h Time stamp\r\n");
								strLine.Append(" Set Password             ----------------\r\n");		
							}else{
								strLine.Append(" SecurityPass Command F6h Time stamp\r\n");
								strLine.Append(" Disable Password         ----------------\r\n");		
							}
							strLine.Append("                          ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;
						case 0x0130:		/* Set Features AAM */
							strLine.Append("\r\n");
							strLine.Append(" ");
							// Bit 0 of byte 8 chooses Enable or Disable. The other bits are
							// ignored.
							if((stEvtBody[i].EvtDat[8] & 0x01) == 0x01){
								strLine.Append("SetFeatures AAM  Enable       Time stamp\r\n");
								strLine.Append(" ");
								strLine.Append("                              ----------------\r\n");
							
							}else{
								strLine.Append("SetFeatures AAM  Disable      Time stamp\r\n");
								strLine.Append(" ");
								strLine.Append("                              ----------------\r\n");
							}
							strLine.Append("                               ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;			
						// Same bit-0 test on byte 8. This block's heading has no leading space,
						// unlike the AAM block above.
						case 0x0131:		/* Set Features Power up in STANDBY */
							strLine.Append("\r\n");
							if((stEvtBody[i].EvtDat[8] & 0x01) == 0x01){
								strLine.Append("SetFeatures PWupSTANDBY  Enable   Time stamp\r\n");
								strLine.Append(" ");
								strLine.Append("                                  ----------------\r\n");
							
							}else{
								strLine.Append("SetFeatures PWupSTANDBY  Disable  Time stamp\r\n");
								strLine.Append(" ");
								strLine.Append("                                  ----------------\r\n");
							
							}
							strLine.Append("                                   ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Force spin-down: an ERP flag word at bytes 8–9 and an execution status
						// word at 10–11.
						case 0x0140:		/* Force SpinDown */
							strLine.Append("\r\n");
							strLine.Append(" SpinDownSrc   Execution Status        Time stamp\r\n");
							strLine.Append(" ------------  ----------------------  ----------------\r\n");
							strLine.Append(" ");
							UInt16 ERP			= (UInt16)(stEvtBody[i].EvtDat[8] +
													(UInt16)(stEvtBody[i].EvtDat[9] << 8)	);
							UInt16 ERPStatus	= (UInt16)(stEvtBody[i].EvtDat[10] +
													(UInt16)(stEvtBody[i].EvtDat[11] << 8)	);
							// Only bit 0 of the first word and the low two bits of the second are
							// used. For example, status 0x0006 masks to 2, which prints Completed.
							UInt16 EprFlag		= (UInt16)(ERP	  & 0x0001);
							UInt16 EprStatus	= (UInt16)(ERPStatus & 0x0003);
							if(EprFlag == 0x0000){
								strLine.Append("Not in ERP    ");
							}else{
								strLine.Append("ERP           ");
							}
							if(EprStatus == 0x0000){
								strLine.Append("INT before Timer Start");
							}else if(EprStatus == 0x0001){
								strLine.Append("INT after Timer Start ");
							}else if(EprStatus == 0x0002){
								strLine.Append("Completed             ");
							}else{
								// A masked status of 3 prints 22 spaces, so the time stamp stays
								// in its column.
								strLine.Append("                      ");
							}
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Running current: four words from bytes 8 to 15, printed in decimal in
						// fixed widths matching the dashed headings.
						case 0x0141:		/* Running Current Log */
							UInt16	RunCurrent		= (UInt16)(stEvtBody[i].EvtDat[8] +
													(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt16	RunBaseValue	= (UInt16)(stEvtBody[i].EvtDat[10] +
													(UInt16)(stEvtBody[i].EvtDat[11] << 8));
							UInt16	RunTemp			= (UInt16)(stEvtBody[i].EvtDat[12] +
													(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							UInt16	HeadLocation	= (UInt16)(stEvtBody[i].EvtDat[14] +
													(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							strLine.Append("\r\n");
							strLine.Append(" Current  BaseValue  Temp  HeadLocation       Time stamp\r\n");
							strLine.Append(" -------  ---------  ----  ------------       ----------------\r\n");
							strLine.Append(" ");
							strLine.Append(string.Format("{0,7:######0}",RunCurrent) + "  ");
							strLine.Append(string.Format("{0,9:########0}",RunBaseValue) + "  ");
							strLine.Append(string.Format("{0,4:###0}",RunTemp) + "  ");
							// Only the exact values 1 and 0x1234 get a head location name. Other
							// values print blanks of the same width.
							if(HeadLocation == 0x0001){
								strLine.Append("     On disk       ");
							}else if(HeadLocation == 0x1234){
								strLine.Append("     On ramp       ");
							}else{
								strLine.Append("                   ");
							}
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						case 0x0142:		/* SSM Light Error Log */
							strLine.Append("\r\n");
							// Two error counts from bytes 8–9 and 10–11, printed right-aligned in
							// 9-wide fields.
							UInt16	SsmErrCnt1	= (UInt16)(stEvtBody[i].EvtDat[8] +
												(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt16	SsmErrCnt2	= (UInt16)(stEvtBody[i].EvtDat[10] +
												(UInt16)(stEvtBody[i].EvtDat[11] << 8));
							strLine.Append(" ErrorCnt1  ErrorCnt2       Time stamp\r\n");
							strLine.Append(" ---------  ---------       ----------------\r\n");
							strLine.Append(" ");
							strLine.Append(string.Format("{0,9:########0}",SsmErrCnt1) + "  ");
							strLine.Append(string.Format("{0,9:########0}",SsmErrCnt2) + "       ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Five consecutive words from bytes 8 to 17. The four levels print as
						// 5-digit decimals and the flag prints in hex.
						case 0x0143:		/* SPF Level Change Log */
							UInt16	SpfLevel1	= (UInt16)(stEvtBody[i].EvtDat[8] +
												(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt16	SpfLevel2	= (UInt16)(stEvtBody[i].EvtDat[10] +
												(UInt16)(stEvtBody[i].EvtDat[11] << 8));
							UInt16	ApfLevel0	= (UInt16)(stEvtBody[i].EvtDat[12] +
												(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							UInt16	ApfLevel1	= (UInt16)(stEvtBody[i].EvtDat[14] +
												(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							UInt16	SpfFlag		= (UInt16)(stEvtBody[i].EvtDat[16] +
												(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							strLine.Append("\r\n");
							strLine.Append(" SPF_1_Level : " + SpfLevel1.ToString("D5"));
							strLine.Append(" SPF_2_Level : " + SpfLevel2.ToString("D5"));
							strLine.Append("     Time stamp");
							strLine.Append("\r\n");
							strLine.Append(" APF_0_Level : " + ApfLevel0.ToString("D5"));
							strLine.Append(" APF_1_Level : " + ApfLevel1.ToString("D5"));
							strLine.Append(" ---------------");
							strLine.Append("\r\n");
							strLine.Append(" SPF Flag    : " + SpfFlag.ToString("X4") + "h");
							strLine.Append("                    ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						case 0x0151:		/* SECC Host Unrecovered Log */
							// Default word offsets within the event for the SECC host table.
							// Generation 1 changes only the page, DBG5 and DBG7 positions.
							int		SeccPageIdx		= 12;
							int		SeccCntlIdx		= 14;
							int		SeccStat0Idx	= 16;
							int		SeccStat1Idx	= 18;
							int		SeccErrLocIdx	= 20;
							int		SeccErrPatIdx	= 22;
							int		SeccElbalIdx	= 24;
							int		SeccElbahIdx	= 26;
							int		SeccDbg5Idx		= 28;
							int		SeccDbg7Idx		= 30;
							// The page is first read as a word at bytes 12–13. Generation 1
							// replaces it with a 32-bit value from bytes 28–31.
							UInt32	SeccPage		= (UInt16)(stEvtBody[i].EvtDat[SeccPageIdx] +
													(UInt16)(stEvtBody[i].EvtDat[SeccPageIdx + 1] << 8));
							// On generation 1 the page occupies bytes 28–31, so DBG5 and DBG7 move
							// to 32 and 34, out of that range.
							if(m_Hddinfo.FirmwareGeneration == 1){
								SeccPageIdx	= 28;
								SeccDbg5Idx	= 32;
								SeccDbg7Idx	= 34;
								SeccPage	= (UInt32)stEvtBody[i].EvtDat[SeccPageIdx]
											+ ((UInt32)stEvtBody[i].EvtDat[SeccPageIdx + 1] << 8)
											+ ((UInt32)stEvtBody[i].EvtDat[SeccPageIdx + 2] << 16)
											+ ((UInt32)stEvtBody[i].EvtDat[SeccPageIdx + 3] << 24);
							}
							// The remaining words use their default offsets (14 to 26) on every
							// generation.
							UInt16	SeccCntl	= (UInt16)(stEvtBody[i].EvtDat[SeccCntlIdx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccCntlIdx + 1] << 8));
							UInt16	SeccStat0	= (UInt16)(stEvtBody[i].EvtDat[SeccStat0Idx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccStat0Idx + 1] << 8));
							UInt16	SeccStat1	= (UInt16)(stEvtBody[i].EvtDat[SeccStat1Idx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccStat1Idx + 1] << 8));
							UInt16	SeccErrLoc	= (UInt16)(stEvtBody[i].EvtDat[SeccErrLocIdx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccErrLocIdx + 1] << 8));
							UInt16	SeccErrPat	= (UInt16)(stEvtBody[i].EvtDat[SeccErrPatIdx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccErrPatIdx + 1] << 8));
							UInt16	SeccElbal	= (UInt16)(stEvtBody[i].EvtDat[SeccElbalIdx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccElbalIdx + 1] << 8));
							UInt16	SeccElbah	= (UInt16)(stEvtBody[i].EvtDat[SeccElbahIdx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccElbahIdx + 1] << 8));
							UInt16	SeccDbg5	= (UInt16)(stEvtBody[i].EvtDat[SeccDbg5Idx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccDbg5Idx + 1] << 8));
							UInt16	SeccDbg7	= (UInt16)(stEvtBody[i].EvtDat[SeccDbg7Idx] +
												(UInt16)(stEvtBody[i].EvtDat[SeccDbg7Idx + 1] << 8));
							strLine.Append("\r\n");
							strLine.Append(" LBA : " + stEvtBody[i].LBA.ToString("X8") + "     ");
							// The page is left-aligned in 5 characters here, while the DRV tables
							// below right-align it.
							strLine.Append("Page :" + string.Format("{0,-5:####0}",SeccPage) + "     ");
							strLine.Append("TimeStamp :");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							strLine.Append(" +------+-------+-------+--------+--------+-------+-------+------+------+\r\n");
							strLine.Append(" | CNTL | STAT0 | STAT1 | ERRLOC | ERRPAT | ELBAL | ELBAH | DBG5 | DBG7 |\r\n");
							strLine.Append(" +------+-------+-------+--------+--------+-------+-------+------+------+\r\n");
							strLine.Append(" | " + SeccCntl.ToString("X4") + " ");
							strLine.Append("| " + SeccStat0.ToString("X4") + "  ");
							strLine.Append("| " + SeccStat1.ToString("X4") + "  ");
							strLine.Append("|  " + SeccErrLoc.ToString("X4") + "  ");
							strLine.Append("|  " + SeccErrPat.ToString("X4") + "  ");
							strLine.Append("| " + SeccElbal.ToString("X4") + "  ");
							strLine.Append("| " + SeccElbah.ToString("X4") + "  ");
							strLine.Append("| " + SeccDbg5.ToString("X4") + " ");
							strLine.Append("| " + SeccDbg7.ToString("X4") + " |\r\n");
							strLine.Append(" +------+-------+-------+--------+--------+-------+-------+------+------+\r\n");
							break;

						// Three codes share one table built from fixed little-endian words at
						// bytes 12 to 27.
						case 0x0152:		/* SECC DRV RCVD Log */
						case 0x0153:		/* SECC DRV UNRCVD Log */
						case 0x0154:		/* SECC DRV NO Check Log */
							// The page word at bytes 12–13 prints in the header line. The other
							// seven words fill the boxed table in their read order.
							UInt16	DrvPage	= (UInt16)(stEvtBody[i].EvtDat[12] +
											(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							UInt16	DrvDbg	= (UInt16)(stEvtBody[i].EvtDat[14] +
											(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							UInt16	DrvCntl	= (UInt16)(stEvtBody[i].EvtDat[16] +
											(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							UInt16	DrvChk0	= (UInt16)(stEvtBody[i].EvtDat[18] +
											(UInt16)(stEvtBody[i].EvtDat[19] << 8));
							UInt16	DrvChk1	= (UInt16)(stEvtBody[i].EvtDat[20] +
											(UInt16)(stEvtBody[i].EvtDat[21] << 8));
							UInt16	DrvSyn0	= (UInt16)(stEvtBody[i].EvtDat[22] +
											(UInt16)(stEvtBody[i].EvtDat[23] << 8));
							UInt16	DrvSyn1	= (UInt16)(stEvtBody[i].EvtDat[24] +
											(UInt16)(stEvtBody[i].EvtDat[25] << 8));
							UInt16	DrvSram	= (UInt16)(stEvtBody[i].EvtDat[26] +
											(UInt16)(stEvtBody[i].EvtDat[27] << 8));
							strLine.Append("\r\n");
							strLine.Append(" LBA : " + stEvtBody[i].LBA.ToString("X8") + "     ");
							strLine.Append("Page :" + string.Format("{0,5:####0}",DrvPage) + "     ");
							strLine.Append("TimeStamp :");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							strLine.Append(" +------+------+------+------+------+------+------+\r\n");
							strLine.Append(" | DBG  | CNTL | CHK0 | CHK1 | SYN0 | SYN1 | SRAM |\r\n");
							strLine.Append(" +------+------+------+------+------+------+------+\r\n");
							strLine.Append(" | " + DrvDbg.ToString("X4") + " ");
							strLine.Append("| " + DrvCntl.ToString("X4") + " ");
							strLine.Append("| " + DrvChk0.ToString("X4") + " ");
							strLine.Append("| " + DrvChk1.ToString("X4") + " ");
							strLine.Append("| " + DrvSyn0.ToString("X4") + " ");
							strLine.Append("| " + DrvSyn1.ToString("X4") + " ");
							strLine.Append("| " + DrvSram.ToString("X4") + " |\r\n");
							strLine.Append(" +------+------+------+------+------+------+------+\r\n");
							break;

						// Buffer variant of the SECC table. Its page and SRAM offsets depend on
						// the firmware generation.
						case 0x0155:		/* SECC DRV RCVD Log */
						case 0x0156:		/* SECC DRV UNRCVD Log */
						case 0x0157:		/* SECC DRV NO Check Log */
							// By default the page is bytes 12–13 and the SRAM words are bytes 24
							// to 29. Generation 1 moves the page to bytes 24–25.
							int		BufPageIdx	= 12;
							int		BufSram0Idx	= 24;
							int		BufSram1Idx	= 26;
							int		BufSram2Idx	= 28;
							if(m_Hddinfo.FirmwareGeneration == 1){
								BufPageIdx	= 24;
							}
							UInt16	BufPage		= (UInt16)(stEvtBody[i].EvtDat[BufPageIdx] +
												(UInt16)(stEvtBody[i].EvtDat[BufPageIdx + 1] << 8));
							UInt16	BufDbg		= (UInt16)(stEvtBody[i].EvtDat[14] +
												(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							UInt16	BufCntl		= (UInt16)(stEvtBody[i].EvtDat[16] +
												(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							UInt16	BufAddr		= (UInt16)(stEvtBody[i].EvtDat[18] +
												(UInt16)(stEvtBody[i].EvtDat[19] << 8));
							UInt16	BufData		= (UInt16)(stEvtBody[i].EvtDat[20] +
												(UInt16)(stEvtBody[i].EvtDat[21] << 8));
							UInt16	BufStat		= (UInt16)(stEvtBody[i].EvtDat[22] +
												(UInt16)(stEvtBody[i].EvtDat[23] << 8));
							UInt16	BufSram0	= (UInt16)(stEvtBody[i].EvtDat[BufSram0Idx] +
												(UInt16)(stEvtBody[i].EvtDat[BufSram0Idx + 1] << 8));
							UInt16	BufSram1	= (UInt16)(stEvtBody[i].EvtDat[BufSram1Idx] +
												(UInt16)(stEvtBody[i].EvtDat[BufSram1Idx + 1] << 8));
							UInt16	BufSram2	= (UInt16)(stEvtBody[i].EvtDat[BufSram2Idx] +
												(UInt16)(stEvtBody[i].EvtDat[BufSram2Idx + 1] << 8));
							// On generation 1 the SRAM cells print FFFF instead of data, since
							// bytes 24–25 are read as the page there.
							if(m_Hddinfo.FirmwareGeneration == 1){
								BufSram0	= 0xFFFF;
								BufSram1	= 0xFFFF;
								BufSram2	= 0xFFFF;
							}
							strLine.Append("\r\n");
							strLine.Append(" LBA : " + stEvtBody[i].LBA.ToString("X8") + "     ");
							strLine.Append("Page :" + string.Format("{0,5:####0}",BufPage) + "     ");
							strLine.Append("TimeStamp :");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  \r\n");
							strLine.Append(" +------+------+------+------+------+--------------------+\r\n");
							strLine.Append(" | DBG  | CNTL | ADDR | DATA | STAT |        SRAM        |\r\n");
							strLine.Append(" +------+------+------+------+------+--------------------+\r\n");
							strLine.Append(" | " + BufDbg.ToString("X4") + " ");
							strLine.Append("| " + BufCntl.ToString("X4") + " ");
							strLine.Append("| " + BufAddr.ToString("X4") + " ");
							strLine.Append("| " + BufData.ToString("X4") + " ");
							strLine.Append("| " + BufStat.ToString("X4") + " ");
							// SRAM words print in reverse order, 2, 1, then 0, inside one boxed
							// cell.
							strLine.Append("|   " + BufSram2.ToString("X4") + " " + BufSram1.ToString("X4") + " " + BufSram0.ToString("X4") + "   |");
							strLine.Append("\r\n");
							strLine.Append(" +------+------+------+------+------+--------------------+\r\n");
							break;

						// Unexpected load in spin-down: an excess count word at 8–9 and two
						// little-endian 32-bit values at 10–13 and 14–17.
						case 0x0160:		/* Unexpected Load in SpinDown */
							UInt16	ExcessCount		= (UInt16)(stEvtBody[i].EvtDat[8] +
													(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt32	MaxDeltaCyl		= (UInt32)stEvtBody[i].EvtDat[10]
													+ ((UInt32)stEvtBody[i].EvtDat[11] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[12] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[13] << 24);
							UInt32	LulDeltaCylLim	= (UInt32)stEvtBody[i].EvtDat[14]
													+ ((UInt32)stEvtBody[i].EvtDat[15] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[16] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[17] << 24);
							strLine.Append("\r\n");
							strLine.Append(" ");
							strLine.Append("Exccss Count  Max delta cyl  LUL Delta Cyl Lim   Time stamp\r\n");
							strLine.Append(" ");
							strLine.Append("------------  -------------  -----------------   ----------------\r\n");
							strLine.Append(" ");
							// The three values print in decimal, right-aligned to the widths of
							// their dashed headings (12, 13, 17).
							strLine.Append(string.Format("{0,12:0}",ExcessCount));
							strLine.Append("  " + string.Format("{0,13:0}",MaxDeltaCyl));
							strLine.Append("  " + string.Format("{0,17:0}",LulDeltaCylLim));
							strLine.Append("   ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Skipped temperature measurement: previous temperature at bytes 8–9 and
						// current at 10–11.
						case 0x0170:		/* Skip Temperature Measurement */
							UInt16	PrevTemp	= (UInt16)(stEvtBody[i].EvtDat[8] +
												(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							UInt16	CurTemp		= (UInt16)(stEvtBody[i].EvtDat[10] +
												(UInt16)(stEvtBody[i].EvtDat[11] << 8));
							strLine.Append("\r\n");
							strLine.Append(" Prev Temp  Cur Temp   Time stamp\r\n");
							strLine.Append(" ");
							strLine.Append("---------  --------   ----------------\r\n");
							strLine.Append(" ");
							// Casting to short makes words of 0x8000 and above print as negative
							// values. For example, 0xFFF6 prints as -10.
							strLine.Append(string.Format("{0,-9:0}",(short)PrevTemp));
							strLine.Append("  " + string.Format("{0,-8:0}",(short)CurTemp));
							strLine.Append("   ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// FFS unload. The interrupt time is a 32-bit hour count at 8–11 plus a
						// word at 12–13, split the same way as the event's own time stamp.
						case 0x0180:		/* FFS Unload */
							UInt32	FfsIntHours		= (UInt32)stEvtBody[i].EvtDat[8]
													+ ((UInt32)stEvtBody[i].EvtDat[9] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[10] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[11] << 24);
							UInt16	FfsIntSec		= (UInt16)(stEvtBody[i].EvtDat[12] +
													(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							// The same split as the main time stamp. For example, hours 49 and
							// word 605 print day 2, hour 1, then 1, 0 and 5.
							int		FfsIntDays		= (int)(FfsIntHours/24);
							int		FfsIntHH		= (int)(FfsIntHours%24);
							int		FfsInt_TT		= FfsIntSec/600;
							int		FfsInt_VV		= (FfsIntSec%600)/10;
							int		FfsInt_X		= (FfsIntSec%600)%10;
							// The unload, reload and write-completion words are split only into
							// the /600, /10 and %10 parts, with no day or hour.
							UInt16	UnloadSec		= (UInt16)(stEvtBody[i].EvtDat[14] +
													(UInt16)(stEvtBody[i].EvtDat[15] << 8));
							UInt16	ReloadSec		= (UInt16)(stEvtBody[i].EvtDat[16] +
													(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							// Byte 18 decides whether the write-completion and error LBA lines
							// print, and which closing message follows.
							UInt16	FfsWriteFlag	= stEvtBody[i].EvtDat[18];
							int		Unload_TT		= UnloadSec/600;
							int		Unload_VV		= (UnloadSec%600)/10;
							int		Unload_X		= (UnloadSec%600)%10;
							int		Reload_TT		= ReloadSec/600;
							int		Reload_VV		= (ReloadSec%600)/10;
							int		Reload_X		= (ReloadSec%600)%10;
							UInt16	WriteCompSec	= (UInt16)(stEvtBody[i].EvtDat[20] +
													(UInt16)(stEvtBody[i].EvtDat[21] << 8));
							int		WriteComp_TT	= WriteCompSec/600;
							int		WriteComp_VV	= (WriteCompSec%600)/10;
							int		WriteComp_X		= (WriteCompSec%600)%10;
							UInt32	FfsErrLBA		= (UInt32)stEvtBody[i].EvtDat[24]
													+ ((UInt32)stEvtBody[i].EvtDat[25] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[26] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[27] << 24);
							strLine.Append("\r\n");
							strLine.Append(" FFS Interrupt Time     :");
							strLine.Append(string.Format("{0,5:####0}",FfsIntDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",FfsIntHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",FfsInt_TT) + " "
								+ string.Format("{0,2:#0}",FfsInt_VV) + "."
								+ FfsInt_X + "  ");
							strLine.Append("        Time Stamp\r\n");
							strLine.Append(" UnLoad Completion Time :         ");
							strLine.Append(
								string.Format("{0,2:#0}",Unload_TT) + " "
								+ string.Format("{0,2:#0}",Unload_VV) + "."
								+ Unload_X + "  ");
							strLine.Append("    ----------------\r\n");
							strLine.Append(" ReLoad Completion Time :         ");
							strLine.Append(
								string.Format("{0,2:#0}",Reload_TT) + " "
								+ string.Format("{0,2:#0}",Reload_VV) + "."
								+ Reload_X);
							strLine.Append("      ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "\r\n");
							// Only a flag of exactly 1 prints the write-completion time and the
							// error LBA lines.
							if(FfsWriteFlag == 1){
								strLine.Append(" Write Completion Time  :         ");
								strLine.Append(
									string.Format("{0,2:#0}",WriteComp_TT) + " "
									+ string.Format("{0,2:#0}",WriteComp_VV) + "."
									+ WriteComp_X + "  ");
								strLine.Append("\r\n");
								// An all-ones LBA prints N/A instead of hex.
								if(FfsErrLBA == 0xFFFFFFFF){
									strLine.Append(" Error LBA              :    N/A\r\n");
								}else{
									strLine.Append(" Error LBA              :    " + FfsErrLBA.ToString("X8") + "h\r\n");
								}
							}
							// Flag 0 and flag 1 each print a fixed message. Any other value prints
							// the unknown-error line.
							switch(FfsWriteFlag)
							{
								case 0:
									strLine.Append(" Unload Occerd during write\r\n");
									break;
								case 1:
									strLine.Append(" Unload Occerd during not write\r\n");
									break;
								default:
									strLine.Append(" Unknewn Error\n");
									break;
							}
							break;

						case 0x0181:		/* Unload Immediate */
							// Byte 8 holds the unload type. Values 0 and 1 print their hex value
							// and name; any other byte prints the unknown line with no value.
							byte	UnloadType = stEvtBody[i].EvtDat[8];
							strLine.Append("\r\n");
							strLine.Append("   value         Unload Type                    Time Stamp\r\n");
							strLine.Append("------------  ----------------------            ----------------\r\n");
							switch(UnloadType)
							{
								case 0x00:
									strLine.Append("         00h   Controled Unload             ");
									break;
								case 0x01:
									strLine.Append("         01h   Emergency Unload             ");
									break;
								default:
									strLine.Append("               Unknewn Error                ");
									break;
							}
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// G-sensor error: two time values (hours at 8–11 with word 12–13, and
						// hours at 16–19 with word 20–21), an LBA at 24–27 and a duration at
						// 28–29.
						case 0x0190:		/* G-Sensor Error */
							UInt32	GsErrHours		= (UInt32)stEvtBody[i].EvtDat[8]
													+ ((UInt32)stEvtBody[i].EvtDat[9] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[10] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[11] << 24);
							UInt16	GsErrSec		= (UInt16)(stEvtBody[i].EvtDat[12] +
													(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							// The error time is split into day, hour and the /600, /10, %10 parts,
							// the same way as the event time stamp.
							int		GsErrDays		= (int)(GsErrHours/24);
							int		GsErrHH			= (int)(GsErrHours%24);
							int		GsErr_TT		= GsErrSec/600;
							int		GsErr_VV		= (GsErrSec%600)/10;
							int		GsErr_X			= (GsErrSec%600)%10;
							// The write-completion time uses the same 4-byte hour plus 2-byte word
							// shape, starting 8 bytes further on.
							UInt32	GsWriteHours	= (UInt32)stEvtBody[i].EvtDat[16]
													+ ((UInt32)stEvtBody[i].EvtDat[17] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[18] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[19] << 24);
							UInt16	GsWriteSec		= (UInt16)(stEvtBody[i].EvtDat[20] +
													(UInt16)(stEvtBody[i].EvtDat[21] << 8));
							int		GsWriteDays		= (int)(GsWriteHours/24);
							int		GsWriteHH		= (int)(GsWriteHours%24);
							int		GsWrite_TT		= GsWriteSec/600;
							int		GsWrite_VV		= (GsWriteSec%600)/10;
							int		GsWrite_X		= (GsWriteSec%600)%10;
							UInt32	GsErrLBA		= (UInt32)stEvtBody[i].EvtDat[24]
													+ ((UInt32)stEvtBody[i].EvtDat[25] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[26] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[27] << 24);
							// The duration word is printed in decimal with an "ms" suffix on its
							// own line.
							UInt16	InhibitDuration	= (UInt16)(stEvtBody[i].EvtDat[28] +
													(UInt16)(stEvtBody[i].EvtDat[29] << 8));
							strLine.Append("\r\n");
							strLine.Append(" G-Sensor Error Time :");
							strLine.Append(string.Format("{0,5:####0}",GsErrDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",GsErrHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",GsErr_TT) + " "
								+ string.Format("{0,2:#0}",GsErr_VV) + "."
								+ GsErr_X + "  ");
							strLine.Append("      Time Stamp\r\n");
							strLine.Append(" Write Comp Time     :");
							strLine.Append(string.Format("{0,5:####0}",GsWriteDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",GsWriteHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",GsWrite_TT) + " "
								+ string.Format("{0,2:#0}",GsWrite_VV) + "."
								+ GsWrite_X + "  ");
							strLine.Append("      ----------------\r\n");
							strLine.Append(" Error LBA           :    " + GsErrLBA.ToString("X8") + "h        ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							strLine.Append(" Write inhibit Duration :    " + InhibitDuration + " ms\r\n");
							break;

						// Micro update: two 8-byte level strings at offsets 8 and 16, or at 24 and
						// 32 on generation 1.
						case 0x0200:		/* Micro Update Log */
							UInt32	MicroChar	= 0;
							string	OldLevel	= "";
							string	NewLevel	= "";
							int		OldLevelIdx	= 8;
							int		NewLevelIdx	= 16;
							if(m_Hddinfo.FirmwareGeneration == 1){
								OldLevelIdx	= 24;
								NewLevelIdx	= 32;
							}
							// Both strings are built in one pass of 8 bytes each, reading the old
							// and new offsets side by side.
							for(int iLevel = 0 ; iLevel < 8 ; iLevel++){
								MicroChar = stEvtBody[i].EvtDat[iLevel + OldLevelIdx];
								// Bytes outside printable ASCII 0x20 to 0x7E become spaces, so
								// control bytes and zero padding do not disturb the columns.
								if(MicroChar >= 0x20 && MicroChar <= 0x7E){
									OldLevel += Convert.ToChar(MicroChar);
								}else{
									OldLevel += " ";
								}
								MicroChar = stEvtBody[i].EvtDat[iLevel + NewLevelIdx];
								if(MicroChar >= 0x20 && MicroChar <= 0x7E){
									NewLevel += Convert.ToChar(MicroChar);
								}else{
									NewLevel += " ";
								}
							}
							strLine.Append("\r\n");
							strLine.Append(" old level  new level         Time stamp\r\n");
							strLine.Append(" ---------  ---------         ----------------\r\n");
							// Each level string is right-aligned in 8 characters. Since each is
							// always exactly 8 characters, the padding only matters if the loop
							// length changes.
							strLine.Append(" " + string.Format("{0,8:#}",OldLevel) + "   ");
							strLine.Append(string.Format("{0,8:#}",NewLevel) + "          ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Message box: 24 bytes from offset 8 to 31, which fits inside a 0x20-byte
						// event.
						case 0x0201:		/* Message Box */
							strLine.Append("\r\n");
							UInt32	MsgChar		= 0;
							string	MsgText		= "";
							// The same printable-ASCII filter as the micro update: anything
							// outside 0x20 to 0x7E becomes a space.
							for(int iMsg = 0 ; iMsg < 24 ; iMsg++){
								MsgChar = stEvtBody[i].EvtDat[iMsg + 8];
								if(MsgChar >= 0x20 && MsgChar <= 0x7E){
									MsgText += Convert.ToChar(MsgChar);
								}else{
									MsgText += " ";
								}
							}
							strLine.Append(" Length = 24                 TimeStamp\r\n");
							strLine.Append(" ------------------------    ----------------\r\n");
							strLine.Append(" ");
							strLine.Append(string.Format("{0,24:#}",MsgText) + "    ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Four RDM codes share one layout showing the entry count from bytes 8–9.
						case 0x0210:	/* RDM MergeList Log */
						case 0x0211:	/* RDM Clear Log */
						case 0x0220:	/* Recover RDM Address Log */
						case 0x0221:	/* Recover RDM Portion Log */
							UInt16	RefreshCount = (UInt16)(stEvtBody[i].EvtDat[8] +  
										(UInt16)(stEvtBody[i].EvtDat[9] << 8));

							strLine.Append("\r\n");
							strLine.Append(" RDM Entry             TimeStamp\r\n");
							strLine.Append(" ---------             ----------------\r\n");
							strLine.Append(" ");
							strLine.Append(string.Format("{0,9:########0}",RefreshCount) + "             ");
							strLine.Append(
								string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
						
							break;

						// Capacity clip: two capacities and a command byte whose widths and
						// offsets depend on the firmware generation.
						case 0x0212:	/* Capacity Clip Log */
							strLine.Append("\r\n");
							System.UInt64	ulOldCapa = 0;
							System.UInt64	ulNewCapa = 0;
							byte			CommandCode=0;
							// On generation 1, bytes 8–15 fill ulNewCapa and bytes 16–23 fill
							// ulOldCapa, whatever the loop counters are called. Both are
							// little-endian 64-bit values printed as 12 hex digits.
							if(m_Hddinfo.FirmwareGeneration == 1){
								for( int iOldCount = 0 ; iOldCount < 8 ; ++iOldCount)
								{
									ulNewCapa +=	(System.UInt64)(stEvtBody[i].EvtDat[8 + iOldCount])  << (iOldCount*8);
								}
								for( int iNewCount = 0 ; iNewCount < 8 ; ++iNewCount)
								{
									ulOldCapa +=	(System.UInt64)(stEvtBody[i].EvtDat[16 + iNewCount])  << (iNewCount*8);
								}
								// On generation 1 the command code byte sits at offset 24, just
								// past the two 8-byte capacities.
								CommandCode	=	stEvtBody[i].EvtDat[24];
								strLine.Append(" old capacity   new capacity       ComCode  Time stamp \r\n");
								strLine.Append(" -------------  -----------------  -------  ----------------\r\n");
								strLine.Append(" " + ulOldCapa.ToString("X12") + "h");
								strLine.Append("      " + ulNewCapa.ToString("X12") + "h");
								strLine.Append("      " + CommandCode.ToString("X2") + "h");
								strLine.Append("  ");
							}else{
								// Other generations read 4-byte values: bytes 8–11 into ulNewCapa
								// and 16–19 into ulOldCapa, printed as 8 hex digits.
								for( int iOldCount = 0 ; iOldCount < 4 ; ++iOldCount)
								{
									ulNewCapa +=	(System.UInt64)(stEvtBody[i].EvtDat[8 + iOldCount]) << (iOldCount*8);
								}
								for( int iNewCount = 0 ; iNewCount < 4 ; ++iNewCount)
								{
									ulOldCapa +=	(System.UInt64)(stEvtBody[i].EvtDat[16 + iNewCount]) << (iNewCount*8);
								}
								// Here the command code is byte 12, which lies inside the 8-byte
								// gap between the two 4-byte capacities.
								CommandCode	=	stEvtBody[i].EvtDat[12];
								strLine.Append(" old capa    new capacity  ComCode  Time stamp \r\n");
								strLine.Append(" ---------  -------------  -------  ----------------\r\n");
								strLine.Append(" " + ulOldCapa.ToString("X8") + "h");
								strLine.Append("      " + ulNewCapa.ToString("X8") + "h");
								strLine.Append("      " + CommandCode.ToString("X2") + "h");
								strLine.Append("  ");
							}
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Reserved-area recovery: an LBA, a primary status word at 8–9 and a
						// backup status word at 10–11.
						case 0x0800:	/* Rec Rsrvd Area */
							UInt32	LBA	= 0;
							UInt64	LBABufferP		= 0;
							// Generation 1 also reads a 64-bit value from bytes 16–23. It is
							// printed directly before the LBA digits.
							if(m_Hddinfo.FirmwareGeneration == 1){
								for( int iCnt = 0 ; iCnt < 8 ; ++iCnt)
								{
									LBABufferP	+=	((System.UInt64)stEvtBody[i].EvtDat[iCnt + 16]  << (iCnt*8));
								}
							}
							// The LBA SetEventStruct built for this code comes from only two bytes
							// (12–13), so it fits in 16 bits before this cast.
							LBA	= (UInt32)stEvtBody[i].LBA;
							UInt16	PrimaryStatus	= 0;
							UInt16	BackUpStatus	= 0;
							// The status words are assembled without per-byte casts. The int
							// result is truncated back to 16 bits.
							PrimaryStatus = (UInt16)(stEvtBody[i].EvtDat[8] + (stEvtBody[i].EvtDat[9] << 8));
							BackUpStatus  = (UInt16)(stEvtBody[i].EvtDat[10]+ (stEvtBody[i].EvtDat[11]<< 8));
							strLine.Append("\r\n");
							strLine.Append(" Error Recover LBA : ");
							// On generation 1 the 64-bit value prints in hex with no padding and
							// runs straight into the 4-digit LBA. For example, 0x1 and 0x0020
							// print as 10020h.
							if(m_Hddinfo.FirmwareGeneration == 1){
								strLine.Append(LBABufferP.ToString("X"));
							}
							strLine.Append(LBA.ToString("X4") + "h\r\n");
							strLine.Append("    Primary_status : " + PrimaryStatus.ToString("X4") + "h       Time Stamp\r\n");
							strLine.Append("     Backup_status : " + BackUpStatus.ToString("X4") + "h      ------------\r\n");
							strLine.Append("                            ");
							strLine.Append(
								string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// CRC error events share one layout: the LBA and a word from bytes 16–17
						// printed under "Transfer Mode".
						case 0x8003:	/* CRC Error(read) */
						case 0x8004:	/* CRC Error(write) */
							UInt16	RefreshStatus	= 0;
							// The word is built in two steps, low byte first and then the high
							// byte added shifted by 8.
							RefreshStatus = stEvtBody[i].EvtDat[16];
							RefreshStatus += (ushort)(stEvtBody[i].EvtDat[17]<<8);
							strLine.Append("\r\n");
							strLine.Append(" LBA             Transfer Mode           Time stamp\r\n");
							strLine.Append(" -------------  ---------------         ----------------\r\n");
							// Twelve hex digits. SetEventStruct assembled this LBA from 8 bytes on
							// generation 1 and 4 bytes otherwise.
							strLine.Append(" " + stEvtBody[i].LBA.ToString("X12") + "h");
							strLine.Append("  " + string.Format("{0,15:0}",RefreshStatus));
							strLine.Append("         ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Emergency power-off count from bytes 8–9, right-aligned in a 15-wide
						// decimal field.
						case 0x8100:	/* Emergency Power Off Log */
							strLine.Append("\r\n");
							strLine.Append(" EPO count               Time stamp\r\n");
							strLine.Append(" ---------------         ----------------\r\n");
							strLine.Append(" ");
							UInt16	EpoCount = (UInt16)(stEvtBody[i].EvtDat[8] +
										(UInt16)(stEvtBody[i].EvtDat[9] << 8));
							strLine.Append(string.Format("{0,15:0}",EpoCount));
							strLine.Append("         ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// ATI refresh: a 32-bit count at 14–17, a cylinder at 18–21, a head at
						// 22–23, a hard-error count at 24–25, an error LBA at 26–29, and type and
						// number bytes at 30 and 31.
						case 0x8103:	/* ATI Refresh Information */
							UInt32	AtiRefreshCount	= (UInt32)stEvtBody[i].EvtDat[14]
													+ ((UInt32)stEvtBody[i].EvtDat[15] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[16] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[17] << 24);
							UInt32	AtiCyl			= (UInt32)stEvtBody[i].EvtDat[18]
													+ ((UInt32)stEvtBody[i].EvtDat[19] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[20] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[21] << 24);
							UInt16	AtiHead			= (UInt16)(stEvtBody[i].EvtDat[22] +
													(UInt16)(stEvtBody[i].EvtDat[23] << 8));
							UInt16	AtiHardErr		= (UInt16)(stEvtBody[i].EvtDat[24] +
													(UInt16)(stEvtBody[i].EvtDat[25] << 8));
							UInt32	AtiErrLBA		= (UInt32)stEvtBody[i].EvtDat[26]
													+ ((UInt32)stEvtBody[i].EvtDat[27] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[28] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[29] << 24);
							// The refresh start time occupies bytes 8–13. It is printed under
							// "Started Time" while the event's own time stamp prints under
							// "Completed Time".
							UInt32	AtiStartHours	= (UInt32)stEvtBody[i].EvtDat[8]
													+ ((UInt32)stEvtBody[i].EvtDat[9] << 8)
													+ ((UInt32)stEvtBody[i].EvtDat[10] << 16)
													+ ((UInt32)stEvtBody[i].EvtDat[11] << 24);
							UInt32	AtiStartSec		= (UInt16)(stEvtBody[i].EvtDat[12] +
													(UInt16)(stEvtBody[i].EvtDat[13] << 8));
							byte	AtiType			= stEvtBody[i].EvtDat[30];
							byte	AtiFtiNum		= stEvtBody[i].EvtDat[31];
							int		AtiStartDays	= (int)(AtiStartHours/24);
							int		AtiStartHH		= (int)(AtiStartHours%24);
							int		AtiStart_TT		= (int)(AtiStartSec/600);
							int		AtiStart_VV		= (int)((AtiStartSec%600)/10);
							int		AtiStart_X		= (int)((AtiStartSec%600)%10);
							// A nonzero type appends a bracketed note to the heading line. That
							// line was left without a line break, so the note joins it.
							if(AtiType != 0){
								string	AtiTypeName;
								if(AtiType == 1){
									AtiTypeName = "Force";
								}else if(AtiType == 2){
									AtiTypeName = "Idle";
								}else{
									AtiTypeName = "Other";
								}
								// Types 1 and 2 have names and any other nonzero type prints
								// "Other". For example, type 2 with byte 31 = 5 prints " (Idle ,
								// FTI# =5)".
								strLine.Append(" (" + AtiTypeName + " , FTI# =" + AtiFtiNum.ToString("D") + ")");
							}
							strLine.Append("\r\n");
							strLine.Append(" Refresh Count  : " + AtiRefreshCount.ToString("X8") + "h                        Started Time       Completed Time\r\n");
							strLine.Append(" Cyl# :  " + AtiCyl.ToString("D6") + "   HD# : " + AtiHead.ToString("D2") + "                         ---------------------------------\r\n");
							strLine.Append(" Hard Err Count : " + AtiHardErr.ToString("D2") + "  , Err LBA# : ");
							// An all-ones error LBA prints N/A, padded so the start time stays in
							// its column.
							if(AtiErrLBA == 0xFFFFFFFF){
								strLine.Append("N/A          ");
							}else{
								strLine.Append(AtiErrLBA.ToString("X8") + "h    ");
							}
							strLine.Append(string.Format("{0,5:####0}",AtiStartDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",AtiStartHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",AtiStart_TT) + " "
								+ string.Format("{0,2:#0}",AtiStart_VV) + "."
								+ AtiStart_X + "  ");
							strLine.Append("  ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Write long: the 12-digit LBA (8 bytes from SetEventStruct) and a
						// transfer length word from bytes 16–17.
						case 0x8200:	/* Write Long */
							strLine.Append("\r\n");
							UInt16	WriteLongLength = (UInt16)(stEvtBody[i].EvtDat[16] +
										(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							strLine.Append(" LBA            Transfer Length          Time stamp\r\n");
							strLine.Append(" -------------  ---------------         ----------------\r\n");
							strLine.Append(" " + stEvtBody[i].LBA.ToString("X12") + "h");
							strLine.Append("  " + string.Format("{0,15:0}",WriteLongLength) + "         ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Write uncorrectable: the 12-digit LBA, a block count at 16–17 and a
						// feature word at 18–19, both printed in decimal.
						case 0x8201:	/* WriteUncorrectable */
							strLine.Append("\r\n");
							UInt16	UncBlockCount	= (UInt16)(stEvtBody[i].EvtDat[16] +
											(UInt16)(stEvtBody[i].EvtDat[17] << 8));
							UInt16	UncFeature		= (UInt16)(stEvtBody[i].EvtDat[18] +
											(UInt16)(stEvtBody[i].EvtDat[19] << 8));
							strLine.Append(" LBA             # Block Count   Feature     Time stamp\r\n");
							strLine.Append(" -------------  ---------------  -------   ----------------\r\n");
							strLine.Append(" " + stEvtBody[i].LBA.ToString("X12") + "h");
							strLine.Append("  " + string.Format("{0,15:0}",UncBlockCount));
							strLine.Append("  " + string.Format("{0,7:0}",UncFeature));
							strLine.Append("   ");
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays) + " ");
							strLine.Append(string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT) + " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV) + "."
								+ iTimeStamp_X + "  ");
							strLine.Append("\r\n");
							break;

						// Any code without a case, including named ones such as 0x0106, 0x8101 and
						// 0x8400, prints a raw hex dump.
						default:					/* その他 */
							strLine.Append("\r\n");
							strLine.Append(" EventCode  08  0A  0C  0E  10  12  14  16    Time stamp" + "\r\n");
							strLine.Append(" ---------  --------------------------------  ----------------" + "\r\n");
							strLine.Append("     " + stEvtBody[i].EvtCode.ToString("X4") + "h  ");
							// Bytes 8 to 23 print as 32 hex digits with no separators. Each
							// heading label (08, 0A, ... 16) covers two bytes, that is four
							// digits.
							for(int j = 08 ; j < 24 ; j++){
								strLine.Append(stEvtBody[i].EvtDat[j].ToString("X2"));
							}
							// The time stamp follows the dump directly. Its 5-wide day field
							// supplies the spacing after the last hex digit.
							strLine.Append(string.Format("{0,5:####0}",iTimeStampDays)	+ " "
								+ string.Format("{0,2:#0}",iTimeStampHH) + ":");
							strLine.Append(
								string.Format("{0,2:#0}",iTimeStamp_TT)		+ " "
								+ string.Format("{0,2:#0}",iTimeStamp_VV)+ "."
								+ iTimeStamp_X						+ "  ");
							strLine.Append("\r\n");
							break;
						}
						/* 出力終了 */
						strLine.Append("\r\n");
					}
				}
			}
		}


		/**************************************************/
		/* Function       : GetEventCount_Pointer         */
		/* Description    : Indicated Event Pointer		  */
		/* Parameter      : uiDat                          */
		/* Return Value   : uint                           */
		/**************************************************/
		public uint GetEventCount_Pointer(ref uint[] uiDat)
		{
			// Each element of uiDat holds one 16-bit word. The pointer is two words, low word
			// first.
			uint	uiPointer = 0;
			if( m_Hddinfo.FirmwareGeneration == 1){
				// Generation 1 reads words 8 and 9 (byte offset 0x10), which SetEventStruct reads
				// as PointOfCurEvt. For example, 0x0010 and 0x0001 give 0x00010010.
				uiPointer = uiDat[8] + (uiDat[09] << 16);
			}else{
				// Other generations read words 2 and 3 (byte offset 4). This needs at least 4
				// elements, which a one-block read supplies.
				uiPointer = uiDat[2] + (uiDat[3] << 16);
			}
			return uiPointer;
		}
		/**************************************************/
		/* Function       : GetEventCount_Available        */
		/* Description    : Indicated Available Event count*/
		/* Parameter      : uiDat                          */
		/* Return Value   : uint                           */
		/**************************************************/
		public uint GetEventCount_Available(ref uint[] uiDat)
		{
			// Same two-word, low-word-first combination as the pointer, but for the
			// available-event count.
			uint	uiPointer = 0;
			if( m_Hddinfo.FirmwareGeneration == 1){
				// Words 0x0a and 0x0b are byte offset 0x14, the same field SetEventStruct stores
				// in NumOfAvailEvt.
				uiPointer = uiDat[0x0a] + (uiDat[0x0b] << 16);
			}else{
				// Words 4 and 5 are byte offset 8, matching NumOfAvailEvtIndex for other
				// generations.
				uiPointer = uiDat[4] + (uiDat[5] << 16);
			}
			return uiPointer;
		}
		/**************************************************/
		/* Function       : GetEventWrapCount				*/
		/* Description    : # of Wrap 						*/
		/* Parameter      : uiDat                          */
		/* Return Value   : uint                           */
		/**************************************************/
		public uint GetEventWrapCount(ref uint[] uiDat)
		{
			// Unlike the two counts, the wrap count is a single 16-bit word.
			uint	uiPointer = 0;
			if( m_Hddinfo.FirmwareGeneration == 1){
				// On FirmwareGeneration 1 this is the word at byte offset 0x18, the same field
				// SetEventStruct reads as the wrap count.
				uiPointer = uiDat[0x0c];
			}else{
				// Word 6 is byte offset 0xC, the NumOfWrapIndex SetEventStruct uses for other
				// generations.
				uiPointer = uiDat[6];
			}
			return uiPointer;
		}
		/**************************************************/
		/* Function       : SetEventStruct                 */
		/* Description    : Set EventBody Structure        */
		/* Parameter      : stEvtBody		EventBody Param */
		/* Return Value   : None                           */
		/**************************************************/
		public virtual void SetEventStruct( ref uint[] uiDat ,
			ref EvtHead		stEvtHead	,
			ref EvtBody[]	stEvtBody	,
			ref CHSRecord	lastRHElog)
		{
			/* 参照用変数の初期化 */
			stEvtHead = new EvtHead();
			// The header is rebuilt on every call, so values from an earlier parse do not carry
			// over.
			stEvtHead.Reset();
			// The buffer allocated here is replaced by the one bCastSwapBuffer returns. All later
			// reads take TempBu bytes low byte first.
			Byte[]	TempBu = new Byte[uiDat.Length * 2];
			TempBu = bCastSwapBuffer(uiDat);
			
			// The name table is rebuilt on each call before any event name is looked up.
			IniEventCodeNameTable();
			uint	readPoint = 0;
			// Header byte offsets: 4, 8 and 0xC by default, or 0x10, 0x14 and 0x18 on generation
			// 1. These are the same words the GetEventCount methods read.
			int		PointOfCurEvtIndex	= 0x4;
			int		NumOfAvailEvtIndex	= 0x8;
			int		NumOfWrapIndex		= 0xC;
			if( m_Hddinfo.FirmwareGeneration == 1){
				PointOfCurEvtIndex	= 0x10;
				NumOfAvailEvtIndex	= 0x14;
				NumOfWrapIndex		= 0x18;
			}
			// Each header field is built little-endian with +=, on top of the values Reset set.
			for(int count = 0; count < 4; count++){
				stEvtHead.PointOfCurEvt	+= ((ulong)TempBu[readPoint + PointOfCurEvtIndex + count] << (count*8) );
			}
			for(int count = 0; count < 4; count++){
				stEvtHead.NumOfAvailEvt	+= ((ulong)TempBu[readPoint + NumOfAvailEvtIndex + count] << (count*8) );
			}
			// The wrap count takes only two bytes, matching GetEventWrapCount's single word.
			for(int count = 0; count < 2; count++){
				stEvtHead.NumOfWrap += (UInt16)(TempBu[readPoint + NumOfWrapIndex + count] << (count*8) );
			}

			// Events start after the first 512 bytes. That is the extra header block
			// ReadEvtLogIssue adds to its transfer count.
			readPoint += 512;		// 次はデータの先頭。
			// Without a wrap only the pointer count is parsed, even when the available count that
			// ReadEvtLogIssue compared against is larger.
			ulong	totalEvtIndex = stEvtHead.PointOfCurEvt;
			// A wrapped log is parsed to the full ring size, which matches the fixed block counts
			// ReadEvtLogIssue requested (511 or 255 blocks after the header).
			if(stEvtHead.NumOfWrap > 0){
				if(m_Hddinfo.FirmwareGeneration == 1){	// for new_SATA
					// For example, with 0x40-byte events on generation 1 this is 0x1FF*0x200/0x40
					// = 4088 events. Category 0x20 with 0x20-byte events gives 8176, and the
					// 255-block case gives 4080. uiBytePerEvent must already be nonzero.
					totalEvtIndex = (ulong)0x1FF * 0x200 / uiBytePerEvent;
				}else if(m_Hddinfo.Category == 0x20){
					totalEvtIndex = (ulong)0x1FF * 0x200 / uiBytePerEvent;
				}else{
					totalEvtIndex = (ulong)0xFF * 0x200 / uiBytePerEvent ;
				}
			}
			// One record per expected event. Parsing needs TempBu to hold 512 + totalEvtIndex *
			// uiBytePerEvent bytes unless an 0xFFFF code ends the scan sooner.
			stEvtBody = new EvtBody[totalEvtIndex];

			// Every element is reset before parsing. Elements after an 0xFFFF end code stay in
			// that reset state.
			for(int count = 0; count < stEvtBody.Length; count++){
				stEvtBody[count].Reset();
			}
			// 最新のRHEログの時刻
			ulong ulSumYear = 0;
			// ulSumYear and usSumTime hold the time stamp of the newest qualifying event so far.
			// Both start at 0.
			UInt16 usSumTime = 0;
			// Walks the events in buffer order. readPoint moves by exactly uiBytePerEvent per
			// event in every branch.
			for(ulong count = 0; count < totalEvtIndex; count++){
				// Lets the Windows Forms message loop run between events, so the UI keeps
				// responding during a long parse.
				Application.DoEvents();
				UInt16	EvtCode = 0x0;
				// The event code is the first two bytes of each record, low byte first.
				for(int count_2 = 0; count_2 < 2; count_2++){
					EvtCode += (UInt16)(TempBu[readPoint + count_2] << (count_2*8) );
				}
				// An empty slot keeps only its code and raw bytes. Its other fields stay as Reset
				// left them.
				if(EvtCode==0){
					stEvtBody[count].EvtDat = new byte[uiBytePerEvent];
					stEvtBody[count].EvtCode       = EvtCode;
					for(int k = 0 ; k < uiBytePerEvent ; k++){
						stEvtBody[count].EvtDat[k] = TempBu[readPoint + k];
					}
					readPoint += uiBytePerEvent;
				}else if(EvtCode == 0xffff){// End
					stEvtBody[count].EvtDat = new byte[uiBytePerEvent];
					stEvtBody[count].EvtCode       = EvtCode;
					for(int k = 0 ; k < uiBytePerEvent ; k++){
						stEvtBody[count].EvtDat[k] = TempBu[readPoint + k];
					}
					readPoint += uiBytePerEvent;
					return;
				}else{
					// Named events take their name from the table. Decoded fields are added
					// according to the code below.
					stEvtBody[count].EvtCode       	= EvtCode;
					/* EventCodeに対応した名称を格納 */
					for(int i = 0 ; i < stEvtCNTable.Length ; i++){
						// Compares against every entry without stopping. With unique codes only
						// one entry matches, and a code missing from the table keeps EvtName as
						// Reset left it.
						if(stEvtBody[count].EvtCode == stEvtCNTable[i].EvtCode){
							stEvtBody[count].EvtName = stEvtCNTable[i].EvtName;
						}
					}

					// Each case gathers the fields its OutEventLog and GetSCodeList handling
					// needs. Every case ends with the same raw-byte copy at the bottom.
					switch(stEvtBody[count].EvtCode)
					{
						case 0x0001:			/* R/W, ECC, CRC 回復したエラー用 */
						case 0x0002:			/* Seek回復したエラー用 */
						case 0x0003:			/* R/W, ECC, CRC 回復できなかったエラー(HE) */
						case 0x8001:			/* Event to record soft error */
						case 0x8002:			/* Write verify RHE */
							UInt16					PhyCylIndex;
							UInt16					PhyHeadIndex;
							UInt16					PhySectorIndex;
							UInt16					TemperatureIndex;
							UInt16					SCodeIndex;
							UInt16					StatusIndex;
							UInt16					TimeStampDaysIndex;
							UInt16					LBAIndex;
							UInt16					UECIndex;
							UInt16					TimeStampHHIndex;

							// Generation 1 puts the head at byte 2 and the cylinder at byte 4, and
							// its SCode offset (12) is the same as the UEC offset. Its SCode is
							// replaced by the UEC decode below.
							if(m_Hddinfo.FirmwareGeneration == 1){
								PhyCylIndex			= 4;
								PhyHeadIndex		= 2;
								PhySectorIndex		= 8;
								TemperatureIndex	= 10;
								SCodeIndex			= 12;
								StatusIndex			= 22;
								TimeStampDaysIndex	= 26;
								LBAIndex			= 16;
								UECIndex			= 12;
								TimeStampHHIndex	= 28;
							}else{
								// Other generations put the cylinder at byte 2, the head at 6 and
								// the SCode at byte 20. The UEC is read separately from byte 12.
								PhyCylIndex			= 2;
								PhyHeadIndex		= 6;
								PhySectorIndex		= 8;
								TemperatureIndex	= 10;
								SCodeIndex			= 20;
								StatusIndex			= 22;
								TimeStampDaysIndex	= 26;
								LBAIndex			= 16;
								UECIndex			= 12;
								TimeStampHHIndex	= 28;
							}


							// Every field is built byte by byte with +=, so its final value adds
							// onto whatever Reset stored.
							for(int count_2 = 0 ; count_2 < 4 ; count_2++){
								stEvtBody[count].ulPhyCyl         += (ulong)(((ulong)TempBu[readPoint + PhyCylIndex + count_2]) << (count_2*8));
							}						
							for(int count_2 = 0 ; count_2 < 2 ; count_2++){
								stEvtBody[count].usHead           += (ushort)(TempBu[readPoint + PhyHeadIndex + count_2] << (count_2*8));
							}						
							for(int count_2 = 0 ; count_2 < 2 ; count_2++){
								stEvtBody[count].usSector         += (ushort)(TempBu[readPoint + PhySectorIndex + count_2] << (count_2*8));
							}						
							for(int count_2 = 0 ; count_2 < 2 ; count_2++){
								// Temperature is assembled as a signed short from two bytes, low
								// byte first.
								stEvtBody[count].sTemperature     += (short)(TempBu[readPoint + TemperatureIndex + count_2] << (count_2*8));
							}						
							for(int count_2 = 0 ; count_2 < 2 ; count_2++){
								stEvtBody[count].SCode            += (ushort)(TempBu[readPoint + SCodeIndex + count_2] << (count_2*8));
							}						
							for(int count_2 = 0 ; count_2 < 2 ; count_2++){
								stEvtBody[count].Status           += (ushort)(TempBu[readPoint + StatusIndex + count_2] << (count_2*8));
							}						
							for(int count_2 = 0 ; count_2 < 2 ; count_2++){
								// Despite its name, TimeStampDaysIndex (26) feeds SysTimeSec, and
								// TimeStampHHIndex (28) feeds SysTimeHours.
								stEvtBody[count].SysTimeSec       += (ushort)(TempBu[readPoint + TimeStampDaysIndex + count_2] << (count_2*8));
							}						
							// Generation 1 takes a 6-byte LBA and a 4-byte UEC. Other generations
							// take a 4-byte LBA and a 2-byte UEC.
							if(m_Hddinfo.FirmwareGeneration == 1){
								for(int count_2 = 0 ; count_2 < 4 ; count_2++){
									stEvtBody[count].SysTimeHours += (uint)(TempBu[readPoint + TimeStampHHIndex + count_2] << (count_2*8));
								}						
								for(int count_2 = 0 ; count_2 < 6 ; count_2++){
									stEvtBody[count].LBA          += ((ulong)TempBu[readPoint + LBAIndex + count_2] << (count_2*8));
								}						
								for(int count_2 = 0 ; count_2 < 4 ; count_2++){
									stEvtBody[count].ulUEC        += (ulong)(TempBu[readPoint + UECIndex + count_2] << (count_2*8));
								}
							}else{
								for(int count_2 = 0 ; count_2 < 4 ; count_2++){
									stEvtBody[count].SysTimeHours += (UInt16)(TempBu[readPoint + TimeStampHHIndex + count_2] << (count_2 * 8));
								}						
								for(int count_2 = 0 ; count_2 < 4 ; count_2++){
									stEvtBody[count].LBA          +=       ((ulong)TempBu[readPoint + LBAIndex + count_2] << (count_2 * 8));
								}						
								for(int count_2 = 0 ; count_2 < 2 ; count_2++){
									stEvtBody[count].ulUEC        += (UInt16)(TempBu[readPoint + UECIndex + count_2] << (count_2 * 8));
								}
							}
							// On generation 1 the SCode read from the record is discarded in
							// favour of the one decoded from Status and the UEC.
							if(m_Hddinfo.FirmwareGeneration == 1){
								UECDecode	clsUECDecode = new UECDecode(m_Hddinfo, stEvtBody[count].Status, stEvtBody[count].ulUEC);
								stEvtBody[count].SCode = clsUECDecode.ConvertUECtoScode();
							}
							// Every error event gets its SCode description here. OutEventLog
							// prints it in the non-generation-1 layouts.
							stEvtBody[count].SCodeMsg = SCodeDecode.GetDescription(m_Hddinfo, stEvtBody[count].SCode);
							ushort[]	StatusBit = new ushort[16];
							ushort		StatusBit00 = 0x0001;
							// A copy of the record after all fields are set, used for the status
							// split and the newest-event comparison.
							EvtBody		temp_EvtBodyEvtDat = stEvtBody[count];
							/* Status bit 分解 */
							for ( byte statebitshift = 0 ; statebitshift < 16 ; statebitshift++)
							{
								// Same bit split as in OutEventLog: StatusBit[k] is bit k of
								// Status as 0 or 1.
								StatusBit[statebitshift] = (ushort)((temp_EvtBodyEvtDat.Status & (StatusBit00 << statebitshift)) >> statebitshift);
							}

							// Only events with both bit 14 and bit 5 set compete for lastRHElog,
							// and only among codes 1, 2, 3, 0x8001 and 0x8002.
							if(StatusBit[14] == 1 && StatusBit[5] == 1){	// 最新のものを記録する。
								// lastRHElog is created on the first qualifying event. Without
								// one, the caller's value, null or not, is left unchanged.
								if(lastRHElog == null){lastRHElog = new CHSRecord();}

								// Keeps the event with the latest (hours, value) pair. For
								// example, after hours 100 and value 50, an event at 100/40 is
								// ignored and one at 101/0 replaces it.
								if(ulSumYear <= temp_EvtBodyEvtDat.SysTimeHours){
									if(ulSumYear == temp_EvtBodyEvtDat.SysTimeHours){
										// Equal time stamps keep the first event seen. Because the
										// tracker starts at 0/0, a qualifying event at time 0/0
										// creates lastRHElog but leaves its CHS fields unset.
										if(usSumTime >= temp_EvtBodyEvtDat.SysTimeSec){
										}else{
											ulSumYear = temp_EvtBodyEvtDat.SysTimeHours;
											usSumTime = temp_EvtBodyEvtDat.SysTimeSec;
											lastRHElog.ulCyl = temp_EvtBodyEvtDat.ulPhyCyl;
											lastRHElog.btHd  = (byte)temp_EvtBodyEvtDat.usHead;
											lastRHElog.uiSct = (uint)temp_EvtBodyEvtDat.usSector;
										}
									}else{
										ulSumYear = temp_EvtBodyEvtDat.SysTimeHours;
										usSumTime = temp_EvtBodyEvtDat.SysTimeSec;
										lastRHElog.ulCyl = temp_EvtBodyEvtDat.ulPhyCyl;
										lastRHElog.btHd  = (byte)temp_EvtBodyEvtDat.usHead;
										lastRHElog.uiSct = (uint)temp_EvtBodyEvtDat.usSector;
									}
								}
							}
							break;

						// Fixed layout for these codes: hours at 2, a time word at 6, LBA at 8,
						// cylinder at 12, head at 16, sector at 18 and temperature at 20.
						case 0x0005:		/* Write TAR Log */
						case 0x0006:		/* CAN Received Error */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 8 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].ulPhyCyl		+= ((ulong)TempBu[readPoint + 12 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].usHead		+= (UInt16)(TempBu[readPoint + 16 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].usSector	+= (UInt16)(TempBu[readPoint + 18 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].sTemperature	+= (short)(TempBu[readPoint + 20 + count2] << (count2 * 8));
							}						
							break;

						// Head flip keeps the CHS and LBA but no SCode. OutEventLog still prints
						// it through the detailed layout, using whatever SCode Reset left.
						case 0x0107:		/* Head Flip Log */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].ulPhyCyl		+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].usHead		+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 16 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 26 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= (UInt16)(TempBu[readPoint + 28 + count2] << (count2 * 8));
							}						
							break;
						// SMART test fail reads its 4-byte LBA from byte 13, one past the usual 8-
						// or 12-byte alignment.
						case 0x0105:		/* SMART Test Fail Log */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 13 + count2] << (count2 * 8));
							}						
							break;
						// All SECC codes share the time fields at 2 and 6 and an LBA starting at
						// byte 8.
						case 0x0151:		/* SECC Log */
						case 0x0152:
						case 0x0153:
						case 0x0154:
						case 0x0155:
						case 0x0156:
						case 0x0157:
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							// The LBA is 4 bytes, or 6 on generation 1.
							int	MaxLBALen = 0x04;
							if( m_Hddinfo.FirmwareGeneration == 1){
								MaxLBALen = 0x06;
							}
							for( int count2 = 0 ; count2 < MaxLBALen ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 8 + count2] << (count2 * 8));
							}						
							break;

						case 0x8003:		/* CRC Error(read) */
						case 0x8004:		/* CRC Error(write) */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							// MaxLBALen was declared in the SECC section. C# switch sections share
							// one scope, so it is visible here and is assigned before use.
							MaxLBALen	= 0x04;
							if( m_Hddinfo.FirmwareGeneration == 1){
								MaxLBALen = 0x08;
							}
							for( int count2 = 0 ; count2 < MaxLBALen ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 8 + count2] << (count2 * 8));
							}						
							break;

						// This code keeps only two LBA bytes from offset 12. OutEventLog relies on
						// this when it casts the LBA to 32 bits.
						case 0x0800:		/* Rec Rsrvd Area */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 12 + count2] << (count2 * 8));						
							}						
							break;
						// Both write codes take a full 8-byte LBA from offset 8 on every
						// generation.
						case 0x8200:		/* Write Long */
						case 0x8201:		/* WriteUncorrectable */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 8 ; count2++){
								stEvtBody[count].LBA			+= ((ulong)TempBu[readPoint + 8 + count2] << (count2 * 8));
							}						
							break;
						// Codes without their own case get only the time fields. Their payload is
						// reached later through the raw EvtDat copy.
						default:					/* その他 */
							for( int count2 = 0 ; count2 < 4 ; count2++){
								stEvtBody[count].SysTimeHours	+= ((ulong)TempBu[readPoint + 2 + count2] << (count2 * 8));
							}						
							for( int count2 = 0 ; count2 < 2 ; count2++){
								stEvtBody[count].SysTimeSec	+= (UInt16)(TempBu[readPoint + 6 + count2] << (count2 * 8));
							}
							break;
						}
					// Every named event keeps its full raw record. This is what OutEventLog
					// indexes into with its fixed offsets.
					stEvtBody[count].EvtDat = new byte[uiBytePerEvent];
					for(int k = 0 ; k < uiBytePerEvent ; k++){
						stEvtBody[count].EvtDat[k] = TempBu[readPoint + k];
					}
					// Moves to the next record. This step matches ReadEvtLogIssue's
					// uiBytePerEvent.
					readPoint += uiBytePerEvent;
				}
			}
		}
		

		/**************************************************/
		/* Function       : IniEventCodeNameTable          */
		/* Description    : Set EventCodeName              */
		/* Parameter      : None                           */
		/* Return Value   : None                           */
		/**************************************************/
		public virtual void IniEventCodeNameTable()
		{
			// 53 entries, the last holding 0xFFFF. The codes are unique, so SetEventStruct's
			// lookup finds at most one match.
			stEvtCNTable = new EvtCodeNameTable[53];
			// Every name is padded to 15 characters so it fills the 15-wide name column in
			// OutEventLog's detailed layout.
			stEvtCNTable[0].EvtCode	= 0x0000;
			stEvtCNTable[0].EvtName	= "RESERVED       ";			/* 未使用 */
			stEvtCNTable[1].EvtCode	= 0x0001;
			stEvtCNTable[1].EvtName	= "R/W ERROR LOG  ";			/* R/W, ECC, CRC 回復したエラー用 */
			stEvtCNTable[2].EvtCode	= 0x0002;
			stEvtCNTable[2].EvtName	= "SEEK ERROR LOG ";			/* Seek回復したエラー用 */
			stEvtCNTable[3].EvtCode	= 0x0003;
			stEvtCNTable[3].EvtName	= "R/W HARD ERROR ";			/* R/W, ECC, CRC 回復できなかったエラー(HE) */
			stEvtCNTable[4].EvtCode	= 0x0005;
			stEvtCNTable[4].EvtName	= "WRITE TAR      ";			/* ライトTARログ */
			stEvtCNTable[5].EvtCode	= 0x0006;
			stEvtCNTable[5].EvtName	= "CAN RCVD ERROR ";			/* CAN受信エラー */
			stEvtCNTable[6].EvtCode	= 0x0100;
			stEvtCNTable[6].EvtName	= "SMART ALERT    ";			/* スマートアラート */
			stEvtCNTable[7].EvtCode	= 0x0101;
			stEvtCNTable[7].EvtName	= "FLY HEIGHT     ";			/* 2 plane flyheigt */
			stEvtCNTable[8].EvtCode	= 0x0102;
			stEvtCNTable[8].EvtName	= "SRV STABILITY  ";			/* SRV Stability Log */
			stEvtCNTable[9].EvtCode	= 0x0103;
			stEvtCNTable[9].EvtName	= "SMART AUTOSAVE ";			/* SMART AUTOSAVE */
			stEvtCNTable[10].EvtCode = 0x0104;
			stEvtCNTable[10].EvtName = "SMART A_OFFLINE";			/* SMART AUTO Offlie Scan */
			stEvtCNTable[11].EvtCode = 0x0105;
			stEvtCNTable[11].EvtName = "SMART TEST FAIL";			/* SMART Test Fail Log */
			stEvtCNTable[12].EvtCode = 0x0106;
			stEvtCNTable[12].EvtName = "BUF TEST ERROR ";			/* Buffer Test Error Log */
			stEvtCNTable[13].EvtCode = 0x0107;
			stEvtCNTable[13].EvtName = "HEAD FLIP      ";			/* Head Flip Log */
			stEvtCNTable[14].EvtCode = 0x0110;
			stEvtCNTable[14].EvtName = "DEV CFG OVERLAY";			/* Device Configuration Overlay Log */
			stEvtCNTable[15].EvtCode = 0x0120;
			stEvtCNTable[15].EvtName = "SECURITY STATUS";			/* Security Log */
			stEvtCNTable[16].EvtCode = 0x0130;
			stEvtCNTable[16].EvtName = "AAM STATUS     ";			/* AAM log */
			stEvtCNTable[17].EvtCode = 0x0131;
			stEvtCNTable[17].EvtName = "PWUP_STANDBY   ";			/* PWUP_STANDBYlog */
			stEvtCNTable[18].EvtCode = 0x0140;
			stEvtCNTable[18].EvtName = "FORCE SPIN DOWN";			/* Force SpindDown log */
			stEvtCNTable[19].EvtCode = 0x0141;
			stEvtCNTable[19].EvtName = "RUNNING CURRENT";			/* Running Current log */
			stEvtCNTable[20].EvtCode = 0x0142;
			stEvtCNTable[20].EvtName = "SSM LIGHT ERROR";			/* SSM Light Error log */
			stEvtCNTable[21].EvtCode = 0x0143;
			stEvtCNTable[21].EvtName = "SPF LV CHANGE  ";			/* SPF Level Change log */
			stEvtCNTable[22].EvtCode = 0x0151;
			stEvtCNTable[22].EvtName = "SECC HST UNRCVD";			/* SECC host UNRECV log */
			stEvtCNTable[23].EvtCode = 0x0152;
			stEvtCNTable[23].EvtName = "SECC DRV RCVD  ";			/* SECC DRV RCVD log */
			stEvtCNTable[24].EvtCode = 0x0153;
			stEvtCNTable[24].EvtName = "SECC DRV UNRCVD";			/* SECC DRV UNRCVD log */
			stEvtCNTable[25].EvtCode = 0x0154;
			stEvtCNTable[25].EvtName = "SECC DRV NOCHK ";			/* SECC DRV NO Check log */
			stEvtCNTable[26].EvtCode = 0x0155;
			stEvtCNTable[26].EvtName = "SECC DRV RCVD  ";			/* SECC DRV RCVD log */
			stEvtCNTable[27].EvtCode = 0x0156;
			stEvtCNTable[27].EvtName = "SECC DRV UNRCVD";			/* SECC DRV UNRCVD log */
			stEvtCNTable[28].EvtCode = 0x0157;
			stEvtCNTable[28].EvtName = "SECC DRV NOCHK ";			/* SECC DRV NO Check log */
			stEvtCNTable[29].EvtCode = 0x0160;
			stEvtCNTable[29].EvtName = "UN EXP LOAD SPD";			/* Check Unexpected Load in spindown */
			stEvtCNTable[30].EvtCode = 0x0170;
			stEvtCNTable[30].EvtName = "SKIP TEMP MEAS ";			/* RV Temp Meas */
			stEvtCNTable[31].EvtCode = 0x0180;
			stEvtCNTable[31].EvtName = "FFS UNLOAD     ";			/* FFS Unload */
			stEvtCNTable[32].EvtCode = 0x0181;
			stEvtCNTable[32].EvtName = "UNLOADIMMEDIATE";			/* Unload Immediate */
			stEvtCNTable[33].EvtCode = 0x0190;
			stEvtCNTable[33].EvtName = "G-SENSOR ERROR ";			/* G-Sensor Error */

			stEvtCNTable[34].EvtCode = 0x0200;
			stEvtCNTable[34].EvtName = "MICRO UPDATE   ";			/* Micro Update Log */
			stEvtCNTable[35].EvtCode = 0x0201;
			stEvtCNTable[35].EvtName = "MESSAGE LOG    ";			/* Message Box */
			stEvtCNTable[36].EvtCode = 0x0210;
			stEvtCNTable[36].EvtName = "MERGE RDM      ";			/* RDM Merge list log */
			stEvtCNTable[37].EvtCode = 0x0211;
			stEvtCNTable[37].EvtName = "CLEAR RDM      ";			/* RDM Clear log */
			stEvtCNTable[38].EvtCode = 0x0212;
			stEvtCNTable[38].EvtName = "CAPACITY CLIP  ";			/* Capacity Clip log */
			stEvtCNTable[39].EvtCode = 0x0220;
			stEvtCNTable[39].EvtName = "RECOVER RDMADR ";			/* Recover RDM Address log */
			stEvtCNTable[40].EvtCode = 0x0221;
			stEvtCNTable[40].EvtName = "RECOVER RDMPOR ";			/* Recover RDM Portion log */
			stEvtCNTable[41].EvtCode = 0x0800;
			stEvtCNTable[41].EvtName = "Rec Rsrvd Area ";			/* Fresh Rsrvd Area */
			stEvtCNTable[42].EvtCode = 0x8001;
			stEvtCNTable[42].EvtName = "SOFT ERROR LOG ";			/* Event to record soft error */
			stEvtCNTable[43].EvtCode = 0x8002;
			stEvtCNTable[43].EvtName = "WR VFY RHE     ";			/* Write Verify RHE */
			stEvtCNTable[44].EvtCode = 0x8003;
			stEvtCNTable[44].EvtName = "CRC ERR(READ)  ";			/* CRC Error(read) */
			stEvtCNTable[45].EvtCode = 0x8004;
			stEvtCNTable[45].EvtName = "CRC ERR(WRITE) ";			/* CRC Error(write) */

			stEvtCNTable[46].EvtCode = 0x8100;
			stEvtCNTable[46].EvtName = "EMERGENCY PWOFF";			/* Emergency Power Off Log */
			stEvtCNTable[47].EvtCode = 0x8101;
			stEvtCNTable[47].EvtName = "LOG TESTHISTORY";			/* Test History Log */
			stEvtCNTable[48].EvtCode = 0x8103;
			stEvtCNTable[48].EvtName = "ATI REFRESHINFO";			/* ATI Refresh Information */
			stEvtCNTable[49].EvtCode = 0x8200;
			stEvtCNTable[49].EvtName = "WRITE LONG     ";			/* Write Long */
			stEvtCNTable[50].EvtCode = 0x8201;
			stEvtCNTable[50].EvtName = "WR UN CORRECT  ";			/* WriteUncorrectable */
			stEvtCNTable[51].EvtCode = 0x8400;
			stEvtCNTable[51].EvtName = "EEPROM ECC Corr";			/* EEPROM ECC Correctable */
			/* END */
			stEvtCNTable[52].EvtCode = 0xFFFF;
			// The 0xFFFF and 0x0000 entries are never used for name lookup, because SetEventStruct
			// handles both codes before it searches the table.
			stEvtCNTable[52].EvtName = "END OF LINE    ";			/* Unused Data in Port-MEM */
		}
		/**************************************************/
		/* Function       : GetSCodeList                   */
		/* Description    : Get error SCode list  		  */
		/* Parameter      : None                           */
		/* Return Value   : None                           */
		/**************************************************/
		public int GetSCodeList(ref EvtBody[] stEvtBody, ref ArrayList alEvtLogSCodeList, int m_ModelType)
		{
			// Loop index shared by the scan below.
			int i;
			// Holds the last LBA-translation status. A later success overwrites an earlier
			// failure, so the return value reflects only the last IssueCommand call, or 0 if none
			// ran.
			int err = 0;
			// Sub-code of the current event, set in the SCode switch below.
			UInt32	temp_Lv1FASubE	= 0;
			// Starting value meaning "none found yet". It is larger than any sub-code assigned
			// here (at most 9), so the first nonzero sub-code always replaces it.
			UInt32	temp_Lv1FASubE_old = (uint)0xFFFF;
			uint	SeekErrCnt = 0;
			uint	ECC_Count = 0;
			uint	HE_Count = 0;

			// LBAからCHSへの変換
			ATABrilanixCommands.VND_TranslateLBAtoCHS translateCHS = new VND_TranslateLBAtoCHS(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			// Each event is turned into a CHSRecord that is added to the caller's list. The loop
			// stops at the first 0xFFFF code.
			for( i = 0 ; i < stEvtBody.GetLength(0) ; i++)
			{
				// Empty slots are skipped but the scan continues past them.
				if( stEvtBody[i].EvtCode != 0x0000 )
				{
					if( stEvtBody[i].EvtCode == 0xFFFF )
					{// Reserve Area Image File Finish
						break;
					}
					// Events whose bits 16–31 of the LBA are all ones are skipped entirely, for
					// example 0xFFFFFFFF or 0xFFFF1234. Skipped events are neither listed nor
					// counted.
					if(	(stEvtBody[i].LBA&0xFFFF0000) != 0xFFFF0000){		// LBA = FFFF....は無効


						// A new record per event, starting with the event's LBA. CHS is filled in
						// from the drive or from the event below.
						CHSRecord CHSAdd = new CHSRecord();
						CHSAdd.ulLBA	= stEvtBody[i].LBA;
						// These codes carry only an LBA, so their CHS must be asked from the
						// drive. The six physical error codes take CHS from the event itself.
						if(		(stEvtBody[i].EvtCode == 0x8003)  || (stEvtBody[i].EvtCode == 0x8004) ||
								(stEvtBody[i].EvtCode == 0x0151)  || (stEvtBody[i].EvtCode == 0x0152) ||
								(stEvtBody[i].EvtCode == 0x0153)  || (stEvtBody[i].EvtCode == 0x0154) ||
								(stEvtBody[i].EvtCode == 0x0155)  || (stEvtBody[i].EvtCode == 0x0156) ||
								(stEvtBody[i].EvtCode == 0x0157)  || (stEvtBody[i].EvtCode == 0x8200) ||
								(stEvtBody[i].EvtCode == 0x8201)
							)
						{
							// ECC events are counted before translation, so they are counted even
							// when translation fails and the event is then dropped.
							if(		(stEvtBody[i].EvtCode == 0x0151)  || (stEvtBody[i].EvtCode == 0x0152) ||
									(stEvtBody[i].EvtCode == 0x0153)  || (stEvtBody[i].EvtCode == 0x0154) ||
									(stEvtBody[i].EvtCode == 0x0155)  || (stEvtBody[i].EvtCode == 0x0156) ||
									(stEvtBody[i].EvtCode == 0x0157))
							{
								ECC_Count++;
							}
							// LBAs at or above MaxLBA are not translated. Their record is still
							// added with only ulLBA set.
							if(CHSAdd.ulLBA < m_Hddinfo.MaxLBA)
							{
								// Each translation is a drive command through the shared port and
								// command list, so long logs mean many commands.
								err = translateCHS.IssueCommand( m_ptAtaIO, CHSAdd.ulLBA);
								if(err == 0)
								{
									// The 48-bit flag set by SetVU48BitFlag in the constructor
									// chooses which result reader fills CHSAdd.
									if(m_Hddinfo.Over48BitLBAFlag == true){
										translateCHS.GetCHS48BitAddress(m_ptAtaIO, ref CHSAdd,m_Hddinfo.blDisableDataReg);
									}else{
										translateCHS.GetCHSAddress(m_ptAtaIO, ref CHSAdd);
									}
								}
								else
								{
									// After a failed translation the drive is soft-reset. The
									// event is skipped with continue, so it is neither added to
									// the list nor tallied.
									ATACommands.SoftReset	clsSoftReset = new ATACommands.SoftReset( m_diTest );
									clsSoftReset.IssueCommand( m_ptAtaIO);
									continue;
								}
							}
						}
						else if(stEvtBody[i].EvtCode == 0x0001  || stEvtBody[i].EvtCode == 0x0002 ||
							stEvtBody[i].EvtCode == 0x0003  || stEvtBody[i].EvtCode == 0x0107 ||
							stEvtBody[i].EvtCode == 0x8001  || stEvtBody[i].EvtCode == 0x8002)
						{
							// Physical error events already carry cylinder, head and sector from
							// SetEventStruct, so no drive command is needed.
							CHSAdd.ulCyl	= stEvtBody[i].ulPhyCyl;
							CHSAdd.btHd		= (byte)stEvtBody[i].usHead;
							CHSAdd.uiSct	= stEvtBody[i].usSector;
						}
						// Maps the SCode to a sub-code used for the minimum below and to a btFlg
						// value stored with the record.
						switch(stEvtBody[i].SCode){
							case 0x00000000:		// OK
								// SCode 0 leaves btFlg as CHSRecord's constructor set it, and
								// contributes nothing to the minimum.
								temp_Lv1FASubE	= 0;
								break;
							// 06:Data Recovered
							case 0x00000002:		// RW_BitStufOvflowRecError; TARGET: Read/Write Failure, Demod -Tape Locate Error (0002)
								temp_Lv1FASubE	 = 6;					
								CHSAdd.btFlg = 5;		// CHS Id for MapCreate.
								// Only SCode 2 feeds m_uiSeekErrCnt.
								SeekErrCnt++;
								break;
							case 0x00000003:		// RH CRC;  TARGET: ID Read Failure RH CRC  
							case 0x00000004:		// WH_RRO_Err; TARGET: ID Read Fail, Dual Plane Drive- Write Hard Failure, RRO(0004)
							case 0x00000019:		// TRK_CRC_Err;	TARGET: ID Read Fail/track data CRC fault(0019)
								temp_Lv1FASubE	 = 2;
								CHSAdd.btFlg = 11;		// CHS Id for MapCreate.
								// SCodes 3, 4 and 0x19 feed m_uiWriteFault.
								HE_Count++;
								break;
							case 0x00000103:		// WH_ECC;  TARGET: Write Hard Failure, triple write ecc error (0103).
								temp_Lv1FASubE	 = 8;
								CHSAdd.btFlg = 13;		// CHS Id for MapCreate.
								break;
							case 0x00000203:		// RW_ECC;  TARGET: IDRC, Double Plane Drive- Write Hard Failure, IDRC(0203/0213)
							case 0x00000213:
							case 0x00000223:
							case 0x00000233:
							case 0x00000243:		// RW_ECC;  TARGET:RWEC MRO00,RWEC Intractrak or MRO(0243) 
							case 0x00000253:		// RW_ECC;  TARGET:RWEC MRO01,||||| (0253)
							case 0x00000263:		// RW_ECC;  TARGET:RWEC MRO10,||||| (0263)
							case 0x00000273:		// RW_ECC;  TARGET:RWEC MRO11,||||| (0273)
								temp_Lv1FASubE	 = 9;
								CHSAdd.btFlg = 12;		// CHS Id for MapCreate.
								break;
							case 0x00000403:		// WH_WriteRefresh; TARGET: Write target Error AND AE occurres. TAR Write Failure (0403)
								temp_Lv1FASubE	 = 1;
								CHSAdd.btFlg = 16;		// CHS Id for MapCreate.
								break;
							case 0x00008203:		// Write Check Error (0x8203)
								temp_Lv1FASubE	 = 4;
								CHSAdd.btFlg = 15;		// CHS Id for MapCreate.
								break;
							// 03:Data Check
							case 0x00000010:		// WrFlt_NotRdy; TARGET:ATA_BF_DRDY_FAIL
								temp_Lv1FASubE	 = 9;
								CHSAdd.btFlg = 8;		// CHS Id for MapCreate.
								break;
							case 0x00000016:		// RdFault; TARGET: MCU error occurs at read command execution.
								temp_Lv1FASubE	 = 7;
								CHSAdd.btFlg = 7;		// CHS Id for MapCreate.
								break;
							case 0x00000047:		// InvChk; TARGET: When preamble detection fails with WsBrdg error, or when ERR is reported from READ module with RdBrdg. 
								// For SCode 0x47 the Status bits choose the flag: bit 0x10 gives
								// 10, otherwise bit 0x20 gives 9, and neither gives 0xFF.
								temp_Lv1FASubE	 = 5;
								if ((stEvtBody[i].Status & 0x10) != 0)
								{
									CHSAdd.btFlg = 10;
								} else if ((stEvtBody[i].Status & 0x20) != 0)
								{
									CHSAdd.btFlg = 9;
								} else {
									CHSAdd.btFlg = 0xFF;
								}
								break;
							case 0x00000190:		// TPI_1SIGMA_FAIL
								temp_Lv1FASubE	 = 3;
								CHSAdd.btFlg = 14;		// CHS Id for MapCreate.
								break;
							// Unlisted SCodes get sub-code 9, and btFlg is chosen from the Status
							// bits in two passes.
							default:
								temp_Lv1FASubE	 = 9;
								CHSAdd.btFlg	 = 0xFF;
								// The write pass (bit 0x10) gives 3 when bit 0x4000 is set, or 4
								// when bit 0x1000 or 0x2000 is set.
								if ((stEvtBody[i].Status & 0x10) != 0){						// Write
									if ((stEvtBody[i].Status & 0x4000) != 0){
										CHSAdd.btFlg = 3;
									}else if((stEvtBody[i].Status & 0x1000) != 0 || (stEvtBody[i].Status & 0x2000) != 0){
										CHSAdd.btFlg = 4;
									}
								}
								// The read pass runs only if the write pass left 0xFF. For
								// example, Status 0x0030 with bit 0x4000 set gives 3 from the
								// write pass and never reaches the read pass.
								if (CHSAdd.btFlg == 0xFF && (stEvtBody[i].Status & 0x20) != 0){	// Read
									if ((stEvtBody[i].Status & 0x4000) != 0){
										CHSAdd.btFlg = 1;
									}else if((stEvtBody[i].Status & 0x1000) != 0 || (stEvtBody[i].Status & 0x2000) != 0){
										CHSAdd.btFlg = 2;
									}
								}
								break;
						}
						// Every event that reaches this line is listed, including those with SCode
						// 0 and those left untranslated.
						alEvtLogSCodeList.Add(CHSAdd);
						// Keeps the smallest nonzero sub-code. For example, events with sub-codes
						// 9, 2 and 6 leave 2.
						if(temp_Lv1FASubE != 0 && temp_Lv1FASubE < temp_Lv1FASubE_old)
						{
							temp_Lv1FASubE_old = temp_Lv1FASubE;
						}
					}
				}
			}
			// The counters are written only when the scan finishes, so they replace any earlier
			// values even when nothing was counted.
			m_uiSeekErrCnt	= SeekErrCnt;
			m_uiSystemECCCnt	= ECC_Count;			// System ECC Count
			m_uiWriteFault		= HE_Count;				// Write Fault Count

			// No nonzero sub-code found, so m_Level1FASubE is 0 rather than the starting value.
			if(temp_Lv1FASubE_old == (uint)0xFFFF){
				m_Level1FASubE = 0;
			}else{
				m_Level1FASubE = temp_Lv1FASubE_old;
			}

			// Returns the last translation status, not an aggregate. A failure followed by a
			// success returns 0.
			return err;
		}
		// エラーイベントをSCode種別ごとに集計する。
		public void SumUpSCodeList(ref EvtBody[] stEvtBody, ref UInt16[] usSumSCode, int m_ModelType)
		{
			// A new 19-slot array replaces whatever the caller passed. Slot 0 counts SCode 0 and
			// the other slots count categories.
			usSumSCode = new UInt16[19];		// ０は「正常」という意味で、１から数えてる。
			// Unlike GetSCodeList, this scan does not stop at an 0xFFFF entry. It skips that entry
			// and goes on to the end of the array.
			for( int i = 0 ; i < stEvtBody.GetLength(0) ; i++)
			{
				// Uses the same empty, end and 0xFFFF0000 LBA filters as GetSCodeList.
				if(stEvtBody[i].EvtCode != 0x0000 && stEvtBody[i].EvtCode != 0xFFFF && (stEvtBody[i].LBA&0xFFFF0000) != 0xFFFF0000){
					// Only five physical error codes are tallied by SCode. Head flip (0x0107) is
					// excluded, and SMART alerts go to slot 17 below.
					if(stEvtBody[i].EvtCode == 0x0001  || stEvtBody[i].EvtCode == 0x0002 || stEvtBody[i].EvtCode == 0x0003 	||
						stEvtBody[i].EvtCode == 0x8001 || stEvtBody[i].EvtCode == 0x8002)
					{
						// The same hide rule OutEventLog applies, but here it applies at every
						// security level, so the totals match a non-developer report.
						if(	(m_Hddinfo.FirmwareGeneration == 1)		&&	(stEvtBody[i].Status & 0x1000) == 0x1000)
							continue;
						if(	((m_Hddinfo.ModelType==0x2a)		  || (m_Hddinfo.ModelType==0x2d))
							&& (stEvtBody[i].Status & 0x2000) == 0x2000)
							continue;
						// The slot chosen for each SCode matches the grouping GetSCodeList uses
						// for its btFlg values.
						switch(stEvtBody[i].SCode){
							case 0x00000000:		// OK
								// UInt16 counters wrap to 0 past 65535, as C# increments are
								// unchecked by default.
								usSumSCode[0]++;
								break;
							// 06:Data Recovered
							case 0x00000002:		// RW_BitStufOvflowRecError; TARGET: Read/Write Failure, Demod -Tape Locate Error (0002)
								usSumSCode[5]++;
								break;
							case 0x00000003:		// RH CRC;  TARGET: ID Read Failure RH CRC  
							case 0x00000004:		// WH_RRO_Err; TARGET: ID Read Fail, Dual Plane Drive- Write Hard Failure, RRO(0004)
							case 0x00000019:		// TRK_CRC_Err;	TARGET: ID Read Fail/track data CRC fault(0019)
								usSumSCode[11]++;
								break;
							case 0x00000203:		// RW_ECC;  TARGET: IDRC, Double Plane Drive- Write Hard Failure, IDRC(0203/0213)
							case 0x00000213:		// RW_ECC;  TARGET: IDRC, Double Plane Drive- Write Hard Failure, IDRC(0203/0213)
							case 0x00000223:		// RW_ECC
							case 0x00000233:		// RW_ECC
							case 0x00000243:		// RW_ECC;  TARGET:RWEC MRO00,RWEC Intractrak or MRO(0243) 
							case 0x00000253:		// RW_ECC;  TARGET:RWEC MRO01,||||| (0253)
							case 0x00000263:		// RW_ECC;  TARGET:RWEC MRO10,||||| (0263)
							case 0x00000273:		// RW_ECC;  TARGET:RWEC MRO11,||||| (0273)
								usSumSCode[12]++;
								break;
							case 0x00000103:		// WH_ECC;  TARGET: Write Hard Failure, triple write ecc error (0103).
								usSumSCode[13]++;
								break;

							case 0x00000403:		// WH_WriteRefresh; TARGET: Write target Error AND AE occurres. TAR Write Failure (0403)
								usSumSCode[16]++;
								break;
							case 0x00008203:		// Write Check Error (0x8203)
								usSumSCode[15]++;
								break;
							// 03:Data Check
							case 0x00000010:		// WrFlt_NotRdy; TARGET:ATA_BF_DRDY_FAIL
								usSumSCode[8]++;
								break;
							case 0x00000016:		// RdFault; TARGET: MCU error occurs at read command execution.
								usSumSCode[7]++;
								break;
							case 0x00000047:		// InvChk; TARGET: When preamble detection fails with WsBrdg error, or when ERR is reported from READ module with RdBrdg. 
								// SCode 0x47 counts in slot 10 for bit 0x10 or slot 9 for bit
								// 0x20, and in no slot when neither bit is set.
								if ((stEvtBody[i].Status & 0x10) != 0){
									usSumSCode[10]++;
								}else if ((stEvtBody[i].Status & 0x20) != 0){
									usSumSCode[9]++;
								}
								break;
							case 0x00000190:		// TPI_1SIGMA_FAIL
								usSumSCode[14]++;
								break;
							// Unlisted SCodes go to slots 3 or 4 (write, bit 0x10) or 1 or 2
							// (read, bit 0x20). Events with neither bit set, or with neither
							// 0x4000 nor 0x1000/0x2000, are not counted.
							default:
								// Unlike GetSCodeList, a set write bit stops the read test even
								// when no write slot matched. For example, Status 0x0030 with only
								// bit 0x0800 counts nowhere.
								if ((stEvtBody[i].Status & 0x10) != 0)						// Write
								{
									if ((stEvtBody[i].Status & 0x4000) != 0){
										usSumSCode[3]++;
									}else if((stEvtBody[i].Status & 0x1000) != 0 || (stEvtBody[i].Status & 0x2000) != 0){
										usSumSCode[4]++;
									}
								}else if ((stEvtBody[i].Status & 0x20) != 0)				// Read
								{
									if ((stEvtBody[i].Status & 0x4000) != 0){
										usSumSCode[1]++;
									}else if((stEvtBody[i].Status & 0x1000) != 0 || (stEvtBody[i].Status & 0x2000) != 0){
										usSumSCode[2]++;
									}
								}
								break;
						}
					}else if(stEvtBody[i].EvtCode == 0x0100){
						// Each SMART alert event counts in slot 17 whatever its SCode.
						usSumSCode[17]++;
					}
				}
			}
		}
		/* クラスの宣言 */
		public struct EvtCodeNameTable
		{
			/// <summary>
			/// Compared with EvtBody.EvtCode during SetEventStruct's name lookup.
			/// </summary>
			public			UInt16		EvtCode;			/* イベントコード */
			/// <summary>
			/// Padded to 15 characters so printed names align in OutEventLog.
			/// </summary>
			public			string		EvtName;			/* イベント名 */
		}
	}
}
