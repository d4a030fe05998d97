/*
 * Runs one drive-test step. It reads the SMART error log and, on ES2 drives, the event log and
 * several reserved-area dumps. It turns what it finds into result and error codes, and records it
 * all as text and as a binary record with a revision number. ExcuteSMARTRDERRLOG sets the order:
 * device check, SMART unlock, log read, SMART lock, event and dump reads, text output, status
 * mapping, then SaveBinaryLog. The methods share state through instance fields (parsed log arrays,
 * raw buffers, uiResultStatus, uiEventStatus, m_StepResult), which later methods read to pick
 * codes and text. DecodeBinFile rebuilds those fields from a saved record, so its read order must
 * mirror SaveBinaryLog field for field.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.SMARTMODULE;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// Summary description for SMARTRDERRLOG.
	/// </summary>
	public class SMARTRDERRLOG : ATATests
	{
		/// <summary>
		/// Value of bScriptType for the default script; SetParameters copies the step's TestOption1
		/// into bScriptType, so any other option value also takes the standard path unless it
		/// equals SCRIPT_IBMREJECT.
		/// </summary>
		private const byte SCRIPT_STANDARD = 0;
		/// <summary>
		/// When bScriptType equals this, ReadEventLog_ForIBM also formats Buf_EVTIBM into
		/// m_strErrMsg_STD after a successful read.
		/// </summary>
		private const byte SCRIPT_IBMREJECT = 1;

		/// <summary>
		/// Step verdict set by the two status switches in ExcuteSMARTRDERRLOG: 1 for pass, 2 when
		/// commands could not be issued or logging is unavailable, 3 when the test must stop. It is
		/// saved into m_iRsltCode and, truncated to a byte, into the binary record.
		/// </summary>
		protected int rslt = 0;
		
		/// <summary>
		/// Outcome of the SMART log read kept as one value, not a bit mask. Every switch that reads
		/// it compares for equality, so only one state is held and a later assignment replaces an
		/// earlier one.
		/// </summary>
		protected uint uiResultStatus  = 0x00000000;
		protected uint uiSMARTLockStatus  = 0x00000000; // OFF : LOCK = 0 success/ 2 fail    ON : UNLOCK = 0 success/ 2 fail
		/// <summary>
		/// Outcome of the ES2 event log read, set by ReadEventLog to 2, 4, 5 or 0x100 and compared
		/// for equality in ExcuteSMARTRDERRLOG and GetSMARTELog; records older than revision 8 get
		/// it inferred in DecodeBinFile.
		/// </summary>
		protected uint uiEventStatus  = 0x00000000;
		/// <summary>
		/// Outcome of ReadEventLog_ForIBM, 0x400 for busy and 0x200 for other failures; it is kept
		/// apart from uiEventStatus, which that read does not change.
		/// </summary>
		protected uint uiEventStatusForIBM  = 0x00000000;
    	
		/// <summary>
		/// SetParameters sets this to 0x01 on every run; it is written to and restored from the ES2
		/// binary record and is one of the conditions for ES2 log text in GetSMARTErrorLog.
		/// </summary>
		private byte m_bLogOutSupport; //	0x00:fail, 0x01:success, 0xff:unknown
		/// <summary>
		/// True only when the identify data read after enabling error logging reports logging as
		/// on; it decides whether ES2 drives get the extended log read and which message
		/// GetSMARTErrorLog prints.
		/// </summary>
		private bool	m_blLogging = false;
		/// <summary>
		/// Parsed header of the SMART error log (error count and pointer), replaced by the parser's
		/// copy after a successful read.
		/// </summary>
		public stSMARTLogHeader stSLH;
		/// <summary>
		/// Parsed SMART error log entries. SetParameters starts with five reset entries; a
		/// successful read or DecodeBinFile replaces the array, so its length is not fixed at five.
		/// </summary>
		public stSMARTErrLog[] stSEL;
		/// <summary>
		/// Event log header and entries for ES2 drives, filled by ReadEvtLog.SetEventStruct and
		/// written entry by entry in the ES2 binary record.
		/// </summary>
		public EvtHead			stEvtHead;
		public EvtBody[]			stEvtBody;
		/// <summary>
		/// Raw event log words as read; only the low 16 bits of each are kept when saved, high byte
		/// first.
		/// </summary>
		public uint[]				Buf_EVTRAW = new uint[0];
		/// <summary>
		/// Event words from ReadEvtLogForIBM; reset to empty on a failed read so
		/// SaveBinaryLogForIBM writes no file.
		/// </summary>
		public uint[]				Buf_EVTIBM = new uint[0];
		/// <summary>
		/// Reserved-area dump buffers. Each starts empty so SaveBinaryLog can write a zero length
		/// for any area not read on this drive.
		/// </summary>
		public byte[]				Buf_DMP1 = new byte[0];
		public byte[]				Buf_DMP2 = new byte[0];
		public byte[]				Buf_DMP3 = new byte[0];
		public byte[]				Buf_DMP4 = new byte[0];
		public byte[]				Buf_DMP5 = new byte[0];
		public byte[]				Buf_DMP6 = new byte[0];
		public byte[]				Buf_DMPP = new byte[0];
		public byte[]				Buf_SDM1 = new byte[0];
		public byte[]				Buf_SDM2 = new byte[0];
		public byte[]				Buf_SDM3 = new byte[0];
		public byte[]				Buf_SDM4 = new byte[0];
		public byte[]				Buf_SDM5 = new byte[0];
		public byte[]				Buf_SDM6 = new byte[0];
		public byte[]				Buf_SVLG = new byte[0];
		public byte[]				Buf_DDD0 = new byte[0];
		/// <summary>
		/// ATIL table bytes; left null unless DumpATILInfoComp succeeds, and SaveBinaryLog swaps
		/// null for an empty array before writing.
		/// </summary>
		public byte[]				Buf_bATIL;
		/// <summary>
		/// Sector count passed by reference to GetATILogTable and written with the ATIL block;
		/// DecodeBinFile skips it rather than restoring it.
		/// </summary>
		public int						iATILRdSector = 0;
		/// <summary>
		/// Record filled by SetEventStruct during ReadEventLog and passed to the CSV output in
		/// SetCSVDataRef.
		/// </summary>
		public CHSRecord	latestRHELog;
		public byte	m_LogMode;
		public uint	m_uiCheckLogFlag;
		/// <summary>
		/// CHSRecord entries collected by GetSCodeList and written to both the binary record and
		/// the CSV output; DecodeBinFile appends to this list without clearing it.
		/// </summary>
		public ArrayList alEvtLogSCodeList = new ArrayList();
		/// <summary>
		/// Last five commands of history captured right after the SMART unlock and lock sequence,
		/// printed after read failures in GetSMARTELog.
		/// </summary>
		public StringBuilder strComHistoryWork = new StringBuilder();
		private byte	bScriptType = SCRIPT_STANDARD;
		 
		//constractor
        public SMARTRDERRLOG(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			// Constructor for running on a drive: keeps the IO handle and port that every command
			// uses, then InitParam prepares the base state.
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			InitParam();
		}		// public SMARTRDERRLOG(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info) { }

		/// <summary>
		/// constructor for NGB
		/// </summary>
		/// <param name="Hdd_info"></param>
        public SMARTRDERRLOG(HDDInfoStruct Hdd_info)
		{
			// Sets only the drive info, which is enough for DecodeBinFile and the text methods
			// that branch on product type, but not for issuing commands.
			m_Hddinfo = Hdd_info;
		}		// public SMARTRDERRLOG(HDDInfoStruct Hdd_info) { }

		// construcdtor NGBInititalize 対応
        public SMARTRDERRLOG()
        {
        }

		#region Thread Realted Routines
        /// <summary>
        /// Returns m_Progress read under a lock on this instance, so a caller polling from another
        /// thread gets a whole value while RunThread works.
        /// </summary>
        public override double GetProgress()
		{
			double tmp;
			lock(this) tmp = m_Progress;
			return tmp;
		}		// public double GetProgress() { }

        /// <summary>
        /// Thread entry point; the whole step runs in ExcuteSMARTRDERRLOG and its return value is
        /// passed back unchanged.
        /// </summary>
        public override int RunThread()
		{
			return ExcuteSMARTRDERRLOG();
		}		// public int RunThread() { }
		#endregion
		
		/// <summary>
		/// Resets per-run state before the step runs: script type, log flags and parsed structures.
		/// For ES2 the event array starts empty, so until ReadEventLog fills it SaveBinaryLog
		/// writes zero event entries.
		/// </summary>
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			bScriptType = (byte)TestCondition.TestOption1;
			m_uiCheckLogFlag = 0x0;
			m_bLogOutSupport = 0x01;
			// Only ES2 uses the event structures; on ES1 they are left as they were.
			if (m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES2)
			{
                stEvtHead = new EvtHead();
				stEvtHead.Reset();
				stEvtBody = new NorteVex.ATABrilanixTestSequence.EvtBody[0];
				for (int i = 0; i < stEvtBody.Length; i++)
				{
					stEvtBody[i].Reset();
				}
			}
            stSLH = new stSMARTLogHeader();
			stSLH.Reset();
            // Five reset entries are kept until a successful read replaces the array, so a failed
            // read still saves five blank entries.
            stSEL = new stSMARTErrLog[5];
			for (int i = 0; i < stSEL.Length; i++)
			{
				stSEL[i].Reset();
			}
		}

		/// <summary>
		/// Runs the whole step. The read methods only set status flags and error codes.
		/// GetSMARTELog then builds the text from those flags, and the two switches near the end
		/// turn them into rslt, TestStopFlag and OptionRunFlag. SaveBinaryLog runs last so it
		/// records the final verdict. m_Progress moves from 0 to 0.1, then through the per-head
		/// dump values, and ends at 1.0.
		/// </summary>
		public virtual int ExcuteSMARTRDERRLOG()
		{
			int rslt = 0;
			string strErrMsg = "";
			m_Progress = 0;
			// Marks this step as the origin of any error recorded below; ErrCodeList is then
			// recreated so codes from an earlier run do not carry over.
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SMARTErrLog;
			// ErrorCode Add
			m_StepResult.ErrCodeList = new ArrayList();

			// 開始時Status取得
			int iCMBsy = (int)CheckDeviceHead(m_diTest, m_ptAtaIO);
			// cash flush
			if (iCMBsy != 0xb0) {rslt = DeviceInit();}
			
			// SMART Unlock
			if (rslt != 0x02 && iCMBsy != 0xb0)
			{
				// Reached only when the head check did not return 0xb0 and DeviceInit did not
				// return 2. The SMARTTest object does the unlock and lock and shares the command
				// list, so its commands appear in the saved history.
				SMARTTest cSMART = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
				cSMART.SecurityLevel=this.SecurityLevel;
			
				// ES1 reads the log only between SMARTUnLock and SMARTLock. A lock failure is
				// flagged as 0x80 only if the read returned 0, so a read failure status is not
				// overwritten by it. An unlock failure is flagged as 0x40 and no read is tried.
				if(m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES1)
				{
					if(cSMART.SMARTUnLock(ref strErrMsg) == 0)
					{
						// SMART ErrLogRead
						rslt = this.ReadErrorLog(ref strErrMsg, ref this.m_Progress);

						// SMRARTLOCK
						if(cSMART.SMARTLock(ref strErrMsg) != 0 && rslt == 0)
						{
							uiResultStatus = 0x00000080;
							uiSMARTLockStatus = cSMART.uiResultStatus;
						}	
					}
					else
					{
						uiResultStatus = 0x00000040;
						uiSMARTLockStatus = cSMART.uiResultStatus;
					}	
					// Captured right after the lock sequence, so the history printed for a failure
					// shows these commands and not the event or dump reads that come later.
					strComHistoryWork.Append(this.GetCommandHistoryLast5());
				}
				else if(m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES2)
				{
					// ES2 repeats the same unlock, read and lock sequence, then reads the event
					// log. It reads and saves the ReadEvtLogForIBM log as its own file only when
					// SecurityLevel is below 5.
					if(cSMART.SMARTUnLock(ref strErrMsg) == 0)
					{
						// SMART ErrLogRead
						rslt = this.ReadErrorLog(ref strErrMsg, ref this.m_Progress);

						// SMRARTLOCK
						if(cSMART.SMARTLock(ref strErrMsg) != 0 && rslt == 0)
						{
							uiResultStatus = 0x00000080;
							uiSMARTLockStatus = cSMART.uiResultStatus;
						}
					}
					else
					{
						uiResultStatus = 0x00000040;
						uiSMARTLockStatus = cSMART.uiResultStatus;
					}
					strComHistoryWork.Append(this.GetCommandHistoryLast5());
					// The event log read follows the SMART lock, outside the unlock window.
					ReadEventLog();
					if(this.SecurityLevel < 5)
					{
						ReadEventLog_ForIBM();
						// This file is written straight after the read, separately from the main
						// record that SaveBinaryLog writes at the end.
						SaveBinaryLogForIBM();
					}
				}
				else
				{//	Unknown
					// Product types other than ES1 and ES2 read nothing; 0x8000 later maps to rslt
					// 2 with no error code.
					uiResultStatus = 0x00008000;
				}
				
				// If the status check still reports a condition after the reads, a soft reset is
				// issued before the dump reads that follow.
				if (this.GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != 0) {IssueSoftReset();}
				
			}
			else if(rslt == 0x02)
			{
				//  Command Busy Time Out
				uiResultStatus = 0x00004000;
			}
			else if (iCMBsy == 0xb0)
			{
				// A head check result of 0xb0 skips every command; 0x2000 is printed as an invalid
				// Device/Head register value and maps to rslt 2 with code 0x381.
				uiResultStatus = 0x00002000;
			}
			// Text is built here, before the verdict switches and before the dump reads, so it
			// reflects only the flags and entries from the log reads.
			m_Progress = 0.1;
			GetSMARTELog(ref m_strErrMsg, ref m_strErrMsg_STD,this.SecurityLevel);

			// ES2 only: reserved-area dumps are collected for the binary record. Which areas are
			// read depends on firmware generation, category and ModelType; every area not read
			// keeps its empty buffer.
			if (m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES2)
			{
				byte nhead;
				// Generation-zero slim drives, except these four model types, get dumps 10 and 11
				// and the SVLG area. Model types 30 and up also get area 33 and one dump pair per
				// physical head beyond the first.
				if( m_Hddinfo.FirmwareGeneration == 0 &&
					m_Hddinfo.Category == HddCategory.SLIM &&
					m_Hddinfo.ModelType != 9 &&
					m_Hddinfo.ModelType != 13 &&
					m_Hddinfo.ModelType != 7 &&
					m_Hddinfo.ModelType != 14 )
				{
					Buf_DMP1 = ReadMicroDumpLog(10);
					Buf_SDM1 = ReadMicroDumpLog(11);
					if (m_Hddinfo.ModelType >= 30) // TOP/CRUT/LOUV
					{
						nhead = 0;
						// The head count comes from the cached zone data. When that is zero, zone
						// data is read from the drive, and if the read fails nhead stays 0, so
						// only area 33 is read.
						if (m_Hddinfo.ziData.uiNumPhyHd == 0)
						{
							CZoneData czData = new CZoneData(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
							czData.SetModel(m_Hddinfo.ModelName);
							rslt = czData.SetZoneData();
							if (rslt == 0)
							{
								nhead = (byte)(czData.m_ziData.uiNumPhyHd);
							}
						}
						else
						{
							nhead = (byte)m_Hddinfo.ziData.uiNumPhyHd;
						}
						// Each extra head adds a pair of reads and moves progress to heads read
						// over nhead + 1: for nhead = 4 the steps give 0.4, 0.6 and then 4.0 / 5 =
						// 0.8. Heads beyond six get no dump pair.
						Buf_DMPP = ReadMicroDumpLog(33); //maximum head
						if (nhead >= 2) { Buf_SDM2 = ReadMicroDumpLog(21); Buf_DMP2 = ReadMicroDumpLog(28); m_Progress = 2.0/((double)nhead + 1);}
						if (nhead >= 3) { Buf_SDM3 = ReadMicroDumpLog(22); Buf_DMP3 = ReadMicroDumpLog(29); m_Progress = 3.0/((double)nhead + 1);}
						if (nhead >= 4) { Buf_SDM4 = ReadMicroDumpLog(23); Buf_DMP4 = ReadMicroDumpLog(30); m_Progress = 4.0/((double)nhead + 1);}
						if (nhead >= 5) { Buf_SDM5 = ReadMicroDumpLog(24); Buf_DMP5 = ReadMicroDumpLog(31); m_Progress = 5.0/((double)nhead + 1);}
						if (nhead >= 6) { Buf_SDM6 = ReadMicroDumpLog(25); Buf_DMP6 = ReadMicroDumpLog(32); m_Progress = 6.0/((double)nhead + 1);}
					}
					ReadSVLGLog();
				}
				// Firmware generation 1 reads dumps 10 and 11, the SVLG area and the ATIL table.
				// Progress is set once to 1 / (heads + 1), for example 0.25 for three heads, or
				// 1.0 when the cached head count is 0.
				if(m_Hddinfo.FirmwareGeneration == 1)
				{
					Buf_DMP1 = ReadMicroDumpLog(10);
					Buf_SDM1 = ReadMicroDumpLog(11);
					m_Progress = 1.0/((double)m_Hddinfo.ziData.uiNumPhyHd + 1);
					ReadSVLGLog();
					DumpATILInfoComp();
				}
				// Area 27 is read for every ES2 drive, whatever its generation or category.
				ReadDDD0Log();
			}

			// Event failures are applied first. The result switch below sets rslt to 1 only when
			// none of these four event states is present, so an event failure is never turned back
			// into a pass.
			switch(this.uiEventStatus)
			{
				// Status 2 comes from ReadEventLog when a code of 0x100 or more was found. That
				// code is already in ErrCodeL10_main, and OptionRunFlag is left as ReadEventLog
				// set it.
				case 0x00000002:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					break;
				// Read failure (4) and the 0x400 value stop the test and set OptionRunFlag to
				// 0xFF; for status 4, ReadEventLog has already recorded code 0x810.
				case 0x00000400:
				case 0x00000004:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					m_StepResult.OptionRunFlag = 0xFF;
					break;
				// 0x100 means GetSCodeList failed after a good read; it is the only event state
				// that adds its own code here, 0x860.
				case 0x00000100:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x860;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					break;

				default:
					break;
			}
						
			// Zero means no reading failure and no fault code from the SMART log, and it maps to
			// rslt 1 unless the event status has already failed the step. Any code not listed
			// falls through to stop the test with 0x860.
			switch(this.uiResultStatus)
			{
				case 0x00000000:
					if (this.uiEventStatus != 0x00000002 &&
						this.uiEventStatus != 0x00000004 &&
						this.uiEventStatus != 0x00000400 &&
						this.uiEventStatus != 0x00000100)
					{
						this.rslt = 1;
					}
					break;
				// 0x1 means the log was read and classified with a non-zero code. ErrCodeL10_main
				// and ErrCodeList keep what ReadErrorLog chose, and only the stop fields are set.
				case 0x00000001:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					m_StepResult.OptionRunFlag = 0xFF;
					break;
				// 0x8 and 0x10 are the busy and failed outcomes of the log read command; each adds
				// its own code, 0x811 or 0x810.
				case 0x00000008:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x811;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					break;
				case 0x00000010:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x810;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					break;
				// 0x20, 0x40 and 0x80 cover a busy command, a failed SMART unlock and a failed
				// SMART lock; all three stop the test with 0x860.
				case 0x00000020:
				case 0x00000040:
				case 0x00000080:
                    this.rslt = 3;
                    m_StepResult.TestStopFlag = 1;
                    m_StepResult.ErrCode= 3;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = 0x860;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
                    break;
				// DeviceInit busy (0x4000) and an invalid head register (0x2000) give rslt 2 with
				// their own codes but leave TestStopFlag unchanged.
				case 0x00004000:
					this.rslt = 2;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x380;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					break;
				// Unknown product (0x8000) and error logging not supported (0x1000) give rslt 2
				// and add no code.
				case 0x00008000:
				case 0x00001000:
					// 次のコマンドから誤認する可能性が高いので，
					// 失敗した場合は終了する
					this.rslt = 2;
					break;
				case 0x00002000:
					this.rslt = 2;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x381;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					break;
				// Any value not listed stops the test with 0x860.
				default:
					this.rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode= 3;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x860;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					break;
			}

			// The end time is taken after all reads, so the saved record spans the whole step.
			m_Progress = 1.0;
			m_StepResult.TestEndTime = System.DateTime.Now;
			// binary log values
			this.SaveBinaryLog();
			// m_iRsltCode holds the verdict from the switches; the value returned is the local
			// rslt set by DeviceInit, ReadErrorLog or the zone data read.
			this.m_iRsltCode = this.rslt;
			return rslt;
		}		// public int ExcuteSMARTRDERRLOG() { }

		// Read SMARTErrorLog Ext & 28bit
        public int ReadErrorLog(ref string txtLog, ref double Progress)
        {
            // Reads and parses the SMART error log into stSEL and stSLH and sets uiResultStatus
            // for the outcome. It returns the last command result: 0 on success, and 2 is treated
            // as busy by the mapping below.
            int iResult = 0;

            // read error log
            SMART cSMARTErrLog = new SMART(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

            // ES1 picks the command by drive: ReadLogEXT for TOP drives with 48-bit LBA, otherwise
            // the SMART summary log for ModelType below 10 or the comprehensive log for the rest.
            if(m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES1)
            {
                if (m_Hddinfo.Category == HddCategory.TOP && m_Hddinfo.Over48BitLBAFlag == true)
                {
                    ReadLogEXT cReadLogEXT = new ReadLogEXT(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                    // Up to three attempts. The loop stops at the first result of 0, so iResult
                    // ends as either 0 or the third failure.
                    for (int i = 0; i < 3; i++)
                    {
                        iResult = cReadLogEXT.IssueCommand(m_ptAtaIO, 0x00000040, 0x00000000, 0x03);
                        if (iResult == 0x00)
                        {
                            break;
                        }
                    }
                    if (iResult == 0x00)
                    {
                        // The parser also fills its own stSLH, which is copied here so the header
                        // and entries stay paired.
                        this.stSEL = cSMARTErrLog.ReadErrLogExt(cReadLogEXT.uiBuffer);
                        this.stSLH = cSMARTErrLog.stSLH;
                    }
                }
                else
                {
                    ATASMART cATASMART = new ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
					cATASMART.m_WaitTime = cATASMART.WaitStandTime;
                    for (int i = 0; i < 3; i++)
                    {
                        if (m_Hddinfo.ModelType < 10)
                        {
                            // Both command kinds leave their data in uiBuffer, and SMARTReadErrLog
                            // parses either one.
                            iResult = cATASMART.SMARTReadSummaryErrLogIssue();
                        }
                        else
                        {
                            iResult = cATASMART.SMARTReadComprehensiveErrLogIssue();
                        }

                        if (iResult == 0x00)
                        {
                            break;
                        }
                    }
                    if (iResult == 0x00)
                    {
                        this.stSEL = cSMARTErrLog.SMARTReadErrLog(cATASMART.uiBuffer);
                        this.stSLH = cSMARTErrLog.stSLH;
                    }
                }
                if (iResult == 0x00)
                {
                    // Entries are sorted into fault counters. ErrCodeL10_main takes the first
                    // class present in the order system ECC, servo, write, read, other, no
                    // problem, while ErrCodeList gets every class present. Example: one servo
                    // fault and two read faults give main 0x820 and the list 0x820, 0x840.
                    cSMARTErrLog.SMARTErrorLogDividedInDetail(ref this.stSEL, ref this.stSLH);
                    if (cSMARTErrLog.m_cntSYSECC >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x620;
                    }
                    else if (cSMARTErrLog.m_cntServoFault >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x820;
                    }
                    else if (cSMARTErrLog.m_cntWriteFault >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x825;
                    }
                    else if (cSMARTErrLog.m_cntReadFault >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x840;
                    }
                    else if (cSMARTErrLog.m_cntOtherFault >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x850;
                    }
                    else if (cSMARTErrLog.m_cntNoProblem >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x30;
                    }
                    if (cSMARTErrLog.m_cntSYSECC >= 1)
                    {
                        m_StepResult.ErrCodeList.Add((ushort)0x0620); // ErrorCode Add
                    }
                    if (cSMARTErrLog.m_cntServoFault >= 1)
                    {
                        m_StepResult.ErrCodeList.Add((ushort)0x0820); // ErrorCode Add
                    }
                    if (cSMARTErrLog.m_cntWriteFault >= 1)
                    {
                        m_StepResult.ErrCodeList.Add((ushort)0x0825); // ErrorCode Add
                    }
                    if (cSMARTErrLog.m_cntReadFault >= 1)
                    {
                        m_StepResult.ErrCodeList.Add((ushort)0x0840); // ErrorCode Add
                    }
                    if (cSMARTErrLog.m_cntOtherFault >= 1)
                    {
                        m_StepResult.ErrCodeList.Add((ushort)0x0850); // ErrorCode Add
                    }
                    if (cSMARTErrLog.m_cntNoProblem >= 1)
                    {
                        m_StepResult.ErrCodeList.Add((ushort)0x0030); // ErrorCode Add
                    }
                    // A non-zero main code sets status 0x1, which ExcuteSMARTRDERRLOG turns into a
                    // stopped test; with no classified entries the status is left as it was.
                    if (m_StepResult.ErrCodeL10_main != 0)
                    {
                        uiResultStatus = 0x0001;
                    }
                }
                else if (iResult == 0x02)
                {
                    // A read that failed after all retries is split into busy (2 gives 0x8) and
                    // any other failure (0x10).
                    uiResultStatus = 0x0008;
                }
                else
                {
                    uiResultStatus = 0x0010;
                }
            }
			else
			{
				// ES2 reads the log only on drives with blDisableDataReg set and ModelType other
				// than 10, 18 or 28. On other ES2 drives iResult stays 0 and uiResultStatus is
				// left unchanged.
				if( m_Hddinfo.blDisableDataReg == true &&	// for TOUGHDRIVE
					m_Hddinfo.ModelType != 10 &&					// NOT CONTAIN MULTIFUJI
					m_Hddinfo.ModelType != 18 &&
					m_Hddinfo.ModelType != 28)
				{
					ATASwitchSMARTErrorLogging cSW = new ATASwitchSMARTErrorLogging(ref m_diTest, ref m_ptAtaIO, ref m_Hddinfo);
					// Error logging is switched on first and then checked through the identify
					// data, since the extended log is read only when the drive reports logging as
					// enabled.
					cSW.EnableSMARTErrorLogging();
					ATAIdentify cIdentify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
					cIdentify.IssueCommand(m_ptAtaIO);
					// blErrorLogging comes from the identify data just read, after the enable
					// command.
					m_blLogging = cIdentify.blErrorLogging;
					if(m_blLogging)
					{
						ReadLogEXT cReadLogEXT = new ReadLogEXT(m_diTest, m_Hddinfo, ref m_alCommandLIst);
						for (int i = 0; i < 3; i++)
						{
							// Up to three attempts with argument 0x0001. An error register value
							// of 0x04 ends the retries at once instead of being retried.
							iResult = cReadLogEXT.IssueCommand(m_ptAtaIO, 0x0001, 0x00000000, 0x03);
							if (iResult == 0x00 || cReadLogEXT.m_bError == 0x04)
							{
								break;
							}
						}
						if (iResult == 0x00)
						{
							this.stSEL = cSMARTErrLog.ReadErrLogExt(cReadLogEXT.uiBuffer);
							this.stSLH = cSMARTErrLog.stSLH;
						}
						else if (cReadLogEXT.m_bError == 0x04)
						{
							// An error register value of 0x04 is reported as logging not supported
							// (0x1000) instead of as a read failure.
							uiResultStatus = 0x00001000;
						}
					}
					else
					{
						uiResultStatus = 0x00001000;
					}
					// Logging is switched back off only when the drive info asks for it
					// (bDisableErrLog 0x01), and only after the read, so the read itself runs with
					// logging on.
					if (m_Hddinfo.bDisableErrLog == 0x01)
					{
						cSW.DisableSMARTErrorLogging();
					}
				}

				// 0x1000 is kept as set. Otherwise a failed read is mapped as on ES1: 2 gives 0x8
				// and anything else 0x10. When logging is not reported, iResult is still 0, so the
				// 0x1000 set above survives.
				if (iResult != 0 && uiResultStatus != 0x00001000)
				{
					if (iResult == 0x02)
					{
						uiResultStatus = 0x00000008;
					}
					else
					{
						uiResultStatus = 0x00000010;
					}
				}
			}
			return iResult;
		}		// public int ReadErrorLog(ref string txtLog, ref double Progress) { }

        public int ReadEventLog()
        {
            // Reads and parses the event log for UPPER, TOP or SLIM drives, turns fault counts
            // into error codes and sets uiEventStatus. It returns -1 without issuing a command
            // when the category matches none of the three.
            int iRet = -1;
			if ((m_Hddinfo.Category & (NorteVex.Common.HddCategory.UPPER | NorteVex.Common.HddCategory.TOP | NorteVex.Common.HddCategory.SLIM)) != 0x00)
			{
				uint[] uiBuffer = new uint[0];
				ReadEvtLog cReadEvtLog = new ReadEvtLog(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
				cReadEvtLog.SecurityLevel=this.SecurityLevel;
				// m_Progress is passed by reference so the reader can update it during the read.
				iRet = cReadEvtLog.ReadEvtLogIssue(ref uiBuffer, ref m_Progress);

				if (iRet == 0x00)
				{
					this.Buf_EVTRAW = uiBuffer;
					// Parsing fills stEvtHead, stEvtBody and latestRHELog from the raw words.
					// GetSCodeList then collects the per-event records, and a failure there alone
					// sets status 0x100.
					cReadEvtLog.SetEventStruct(ref uiBuffer, ref this.stEvtHead, ref this.stEvtBody, ref this.latestRHELog);
					iRet = cReadEvtLog.GetSCodeList(ref this.stEvtBody, ref this.alEvtLogSCodeList,m_Hddinfo.ModelType);
					if(iRet != 0x00)
					{
						this.uiEventStatus = 0x00000100;
					}
					// Main code priority is system ECC, then write fault, then seek error bands.
					// Seek counts map to 0x26 above 100, 0x24 above 10, 0x22 above 1 and 0x20 for
					// exactly one; for example 15 seek errors give 0x24.
					if (cReadEvtLog.m_uiSystemECCCnt >= 1)
					{
						m_StepResult.ErrCodeL10_main = 0x620;
					}
                    else if (cReadEvtLog.m_uiWriteFault >= 1)
                    {
                        m_StepResult.ErrCodeL10_main = 0x825;
                    }
                    else if(cReadEvtLog.m_uiSeekErrCnt > 100)
					{
						m_StepResult.ErrCodeL10_main = 0x26;
					}
					else if(cReadEvtLog.m_uiSeekErrCnt > 10)
					{
						m_StepResult.ErrCodeL10_main = 0x24;
					}
					else if(cReadEvtLog.m_uiSeekErrCnt > 1)
					{
						m_StepResult.ErrCodeL10_main = 0x22;
					}
					else if (cReadEvtLog.m_uiSeekErrCnt == 1)
					{
						m_StepResult.ErrCodeL10_main = 0x20;
					}
					// The list gets every class present but only one seek band, the same band
					// chosen for the main code.
					if (cReadEvtLog.m_uiSystemECCCnt >= 1)
					{
						m_StepResult.ErrCodeList.Add((ushort)0x0620); // ErrorCode Add
					}
					if (cReadEvtLog.m_uiWriteFault >= 1)
					{
						m_StepResult.ErrCodeList.Add((ushort)0x0825); // ErrorCode Add
					}
					if(cReadEvtLog.m_uiSeekErrCnt > 100)
					{
						m_StepResult.ErrCodeList.Add((ushort)0x0026); // ErrorCode Add
					}
					else if(cReadEvtLog.m_uiSeekErrCnt > 10)
					{
						m_StepResult.ErrCodeList.Add((ushort)0x0024); // ErrorCode Add
					}
					else if(cReadEvtLog.m_uiSeekErrCnt > 1)
					{
						m_StepResult.ErrCodeList.Add((ushort)0x0022); // ErrorCode Add
					}
					else if (cReadEvtLog.m_uiSeekErrCnt > 0)
					{
						m_StepResult.ErrCodeList.Add((ushort)0x0020); // ErrorCode Add
					}

					// ErrCodeL10_main is checked as a whole, so a code set before this method also
					// counts. Codes of 0x100 or more, here 0x620 and 0x825, set status 2 and
					// replace a 0x100 set above; seek-only codes leave the event status unchanged
					// and set OptionRunFlag to 0x10.
					if(m_StepResult.ErrCodeL10_main != 0)
					{
						m_StepResult.OptionRunFlag = 0x10;
						if(m_StepResult.ErrCodeL10_main >= 0x0100)
						{
							this.uiEventStatus = 0x00000002;
						}
					}

				}
				else if (iRet == 0x02)
				{
					// A busy read gives status 5, which GetSMARTELog prints as busy along with the
					// last five commands.
					m_StepResult.ErrCodeL10_main = 0x811;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					this.uiEventStatus = 0x00000005;
				}
				else
				{
					m_StepResult.ErrCodeL10_main = 0x810;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main); // ErrorCode Add
					this.uiEventStatus = 0x00000004;
				}
				// Copied on every call whose category matches, whatever the result, for the
				// reserved-area text in GetSMARTELog and the binary record.
				this.usRdRsvAreaStatus = cReadEvtLog.usRdRsvAreaStatus;
			}
			return iRet;
		}		// public int ReadEventLog() { }

        public int ReadEventLog_ForIBM()
        {
            // Reads the event words from ReadEvtLogForIBM into Buf_EVTIBM for UPPER, TOP or SLIM
            // drives, and returns 0x06 without a command for other categories. Its outcome goes to
            // uiEventStatusForIBM, not uiEventStatus.
            int iRet = 0;
			if ((m_Hddinfo.Category & (NorteVex.Common.HddCategory.UPPER | NorteVex.Common.HddCategory.TOP | NorteVex.Common.HddCategory.SLIM)) != 0x00)
			{
				this.Buf_EVTIBM = new uint[0];
				ReadEvtLogForIBM cReadEvtLogForIBM = new ReadEvtLogForIBM(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
				cReadEvtLogForIBM.SecurityLevel=this.SecurityLevel;
				iRet = cReadEvtLogForIBM.ReadEvtLogIssue(ref this.Buf_EVTIBM, ref this.m_Progress);
				if ( iRet != 0x00 )
				{
					// A failed read clears the buffer so SaveBinaryLogForIBM writes nothing; busy
					// (2) and other failures get different flags.
					this.Buf_EVTIBM = new uint[0];
					if (iRet == 0x02)
					{
						this.uiEventStatusForIBM = 0x00000400;
					}
					else
					{
						this.uiEventStatusForIBM = 0x00000200;
					}
				}
                else if (bScriptType == SCRIPT_IBMREJECT)
				{
					// Text goes to m_strErrMsg_STD only for the SCRIPT_IBMREJECT script type, and
					// only after a successful read.
					GetEventForIBMLog(ref m_strErrMsg_STD);
				}
			}
			else
			{
				iRet = 0x06;
			}
			return iRet;
		}		// public int ReadEventLog_ForIBM() { }
		
		private byte[] ReadMicroDumpLog(int iID)
		{
            // Reads one reserved-area item by ID with a single attempt and turns the returned
            // words into bytes through bCastSwapBuffer.
            uint[] uiBuffer = new uint[0];
			CReservedArea cRsvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			cRsvArea.MaxPerformCount = 1;
			cRsvArea.SecurityLevel=this.SecurityLevel;
			cRsvArea.GetReserveAreaData(iID, ref uiBuffer);
			return bCastSwapBuffer(uiBuffer);
		}		// private byte[] ReadMicroDumpLog(int iID) { }

		private void ReadSVLGLog()
		{
            // The same single-attempt reserved-area read as ReadMicroDumpLog, for ID 12, stored in
            // Buf_SVLG.
            uint[] uiBuffer = new uint[0];
			CReservedArea cRsvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			cRsvArea.MaxPerformCount = 1;
			cRsvArea.SecurityLevel=this.SecurityLevel;
			cRsvArea.GetReserveAreaData(12, ref uiBuffer);
			this.Buf_SVLG = bCastSwapBuffer(uiBuffer);
		}		// private void ReadSVLGLog() { }

        private void ReadDDD0Log()
        {
            // Reserved-area ID 27, stored in Buf_DDD0; called for every ES2 drive.
            uint[] uiBuffer = new uint[0];
            CReservedArea cRsvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            cRsvArea.MaxPerformCount = 1;
			cRsvArea.SecurityLevel=this.SecurityLevel;
			cRsvArea.GetReserveAreaData(27, ref uiBuffer);
			this.Buf_DDD0 = bCastSwapBuffer(uiBuffer);
		}		// private void ReadDDD0Log() { }

        private byte[] DumpATILInfoComp()
        {
            // Reads the ATIL table and its sector count. Buf_bATIL is set only on result 0, so a
            // failed read leaves it as it was, which is null on a fresh object.
            int rslt = -1;
            ATIRefreshCompDump cDmpATIRef = new ATIRefreshCompDump(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            byte[] debuf = new byte[0];
            rslt = cDmpATIRef.GetATILogTable(ref debuf, ref this.iATILRdSector);
            if (rslt == 0)
            {
                this.Buf_bATIL = debuf;
            }
            return debuf;
        }		// private byte[] DumpATILInfoComp() { }

        public void GetSMARTELog(ref StringBuilder txtLog, ref StringBuilder txtLogSTD, int SecurityLevel)
        {
            // Builds the step's text from the stored status fields, so the read methods must have
            // run first. The reserved-area status text comes first, then a SMART log section
            // chosen by uiResultStatus, then the event section. usRdRsvAreaStatus is set only by
            // ReadEventLog and DecodeBinFile in this class.
            txtLog.Append(CReservedArea.GetRdRsvAreaLog(this.usRdRsvAreaStatus));
			StringBuilder zw;
            switch(this.uiResultStatus)
            {
                case 0x00000000:
				case 0x00000001:
                    GetSMARTErrorLog(ref txtLog);
					if(m_Hddinfo.ProductType == ProductType.ES2)
					{
						zw = new StringBuilder();
						zw.Append(txtLog.ToString());
						// For ES2 the whole builder so far is copied into the standard log with
						// five spaces before each line. For example "A\r\nB" becomes "     A\r\n
						// B"; this includes the reserved-area text and anything the caller had
						// already appended.
						txtLogSTD.Append("     "+zw.Replace("\r\n","\r\n     "));
						txtLogSTD.Append("\r\n");
					}
                    break;
                // Failure outcomes print a one-line cause and the command history captured after
                // the lock sequence.
                case 0x00000008:
                    txtLog.Append("      Command Busy Time Out.\r\n");
                    txtLog.Append(strComHistoryWork);
                    break;
                case 0x00000010:
                    txtLog.Append("      Command Fail.\r\n");
                    txtLog.Append(strComHistoryWork);
                    break;
				case 0x00000040:
                case 0x00000080:
					// A SMARTTest made with no arguments is used here only to turn the lock status
					// code into text.
					SMARTTest cSMART = new SMARTTest();
					txtLog.Append(cSMART.GetSMARTModeChangeLog(this.uiSMARTLockStatus));
					txtLog.Append(strComHistoryWork);
					break;
				// Busy (0x20) still prints whatever log entries were parsed, followed by a banner
				// and the history.
				case 0x00000020:
					GetSMARTErrorLog(ref txtLog);
					txtLog.Append("\r\n");
					txtLog.Append("      ********************************\r\n");
					txtLog.Append("      ***     Command Busy !!      ***\r\n");
					txtLog.Append("      ********************************\r\n");
					txtLog.Append(strComHistoryWork);
					break;
				case 0x00001000:
                    txtLog.Append("      SMART Error Logging Not Supported.\r\n");
                    break;
                case 0x00004000:
                    txtLog.Append("      Can not issue command. Drive status is busy.\r\n");
					break;
				case 0x00002000:
                    txtLog.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");
                    break;
                default:
                    break;
			}
            // No event text when commands were never issued (0x4000 or 0x2000); otherwise the
            // event section follows a blank line.
            if (uiResultStatus != 0x00004000 && uiResultStatus != 0x00002000)
            {
                txtLog.Append("\r\n");
                switch (this.uiEventStatus)
                {
                    // Event status 1 and 3 print nothing. 0, 2 and 0x100 print the parsed event
                    // log, because the entries were read even when a high code was found or the
                    // SCode list failed.
                    case 0x00000001:
					case 0x00000003:
                        
                        break;
                    case 0x00000000:
                    case 0x00000002:
                        GetEventLog(ref txtLog, SecurityLevel);
                        break;
                    // Read failure and busy print their cause plus the five most recent commands
                    // at the time of printing.
                    case 0x00000004:
                        txtLog.Append("      Event Log Read Fail.\r\n");
                        txtLog.Append(this.GetCommandHistoryLast5());
                        break;
                    case 0x00000005:
					case 0x00000400:
						txtLog.Append("      Event Log Read Busy.\r\n");
						txtLog.Append(this.GetCommandHistoryLast5());
						break;
                    case 0x00000100:
                        GetEventLog(ref txtLog, SecurityLevel);
						break;
					default:
						break;
				}
            }
        }		// public void GetSMARTELog(ref StringBuilder txtLog, ref StringBuilder txtLogSTD, int SecurityLevel) { }

        public void GetSMARTErrorLog(ref StringBuilder txtLog)
        {
            // Formats the parsed SMART log. On ES1 it prints entries only when ErrCodeL10_main is
            // zero or one of the classification codes; the busy and fail codes print a short note,
            // and any other code prints nothing.
            SMART m_cSMARTErrLog = new SMART(m_Hddinfo);
			m_cSMARTErrLog.SecurityLevel=SecurityLevel;
			if(m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES1)
            {
				if(m_StepResult.ErrCodeL10_main == 0x0000 ||
					m_StepResult.ErrCodeL10_main == 0x0030 ||
					m_StepResult.ErrCodeL10_main == 0x0620 ||
					m_StepResult.ErrCodeL10_main == 0x0820 ||
					m_StepResult.ErrCodeL10_main == 0x0825 ||
					m_StepResult.ErrCodeL10_main == 0x0840 ||
					m_StepResult.ErrCodeL10_main == 0x0850)
				{
					// SMARTSupport 0x00 is the supported case here; any other value prints SMART
					// NOT SUPPORTED.
					if (m_Hddinfo.SMARTSupport == 0x00)
					{
						if (this.stSLH.ErrorCount > 0)
						{
							// The formatter matches the read path chosen by ReadErrorLog: the
							// extended layout for TOP drives with 48-bit LBA.
							if (m_Hddinfo.Category == HddCategory.TOP && m_Hddinfo.Over48BitLBAFlag == true)
							{
								m_cSMARTErrLog.ReadErrLogExtOut(this.stSEL, this.stSLH, ref txtLog);
							}
							else
							{
								m_cSMARTErrLog.SMARTReadErrLogOut(this.stSEL, this.stSLH, ref txtLog);
							}
						}
						else
						{
							txtLog.Append("      NO SMART Error Log\r\n");
						}
					}
					else
					{
						txtLog.Append("      SMART NOT SUPPORTED!\r\n");
					}
				}
				else if(m_StepResult.ErrCodeL10_main == 0x0811)
				{
					txtLog.Append("      SMART Read Log Sector Command busy !!\r\n");
				}
				else if(m_StepResult.ErrCodeL10_main == 0x0810)
				{
					txtLog.Append("      SMART Read Log Sector Command fail !!\r\n");
				}
            }
			else
            {
                // ES2 uses the same drive conditions as ReadErrorLog plus m_bLogOutSupport. A
                // supported drive that fails those conditions gets no SMART text at all.
                if (m_Hddinfo.SMARTSupport == 0x00)
                {
                    if (m_bLogOutSupport == 0x01
						&& m_Hddinfo.blDisableDataReg == true	// ATA-ATTR support HDD
						&& m_Hddinfo.ModelType != 10	// NOT CONTAIN MULTIFUJI
						&& m_Hddinfo.ModelType != 18
						&& m_Hddinfo.ModelType != 28)
					{
                        if (this.m_blLogging)
                        {
                            if (this.stSLH.ErrorCount > 0)
                            {
								m_cSMARTErrLog.BrilanixReadErrLogExtOut(this.stSEL, this.stSLH, ref txtLog);
                            }
                            else
                            {
                                txtLog.Append("      NO SMART Error Log\r\n");
                            }
                        }
                        else
                        {
                            txtLog.Append("      SMART ERROR LOGGING NOT SUPPORTED!\r\n");
                        }
                    }
				}
                else
                {
                    txtLog.Append("      SMART NOT SUPPORTED!\r\n");
                }
			}
		}		// public void GetSMARTErrorLog(ref StringBuilder txtLog) { }
		
		public void GetEventLog(ref StringBuilder txtLog, int SecurityLevel)
        {
            // Formats the stored ES2 event log. A new ReadEvtLog searches the entries, and the
            // count from CheckHiddenEvent is passed on to OutEventLog.
            if (m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES2)
            {
                ReadEvtLog cReadEvtLog = new ReadEvtLog(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                int iSearchReadFaileCnt = 0;

                cReadEvtLog.CheckHiddenEvent(this.stEvtBody, ref iSearchReadFaileCnt);
                cReadEvtLog.OutEventLog(ref this.stEvtHead, ref this.stEvtBody, ref txtLog, SecurityLevel, iSearchReadFaileCnt);
            }
        }

        public void GetEventForIBMLog(ref StringBuilder txtLog)
        {
            // Formats Buf_EVTIBM, as read earlier by ReadEventLog_ForIBM, for ES2 drives only.
            if (m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES2)
            {
                ReadEvtLogForIBM cReadEvtLogForIBM = new ReadEvtLogForIBM(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                cReadEvtLogForIBM.OutEventLog(ref this.Buf_EVTIBM, ref txtLog);
            }
        }

		public void SaveBinaryLogForIBM()
		{
			// Writes the event words from ReadEvtLogForIBM to their own file: the last four
			// characters of the serial log path are replaced by "_Log_B1h.BIN". Nothing is written
			// when the buffer is empty.
			if (Buf_EVTIBM.Length > 0)
			{
				NorteVex.Common.LogFile cLogFile = new NorteVex.Common.LogFile();
				string logstr = cLogFile.GetSerialLogPath(0, m_Hddinfo);
				logstr = logstr.Remove(logstr.Length - 4);
				logstr += "_Log_B1h.BIN";

				NorteVex.Common.BinaryLogFile bl = new NorteVex.Common.BinaryLogFile();
				FileStream f = (FileStream)bl.Open(logstr, true);
				// Two bytes per word, high byte first, keeping only bits 0 to 15: 0x00001234 is
				// written as 0x12, 0x34.
				byte[] bebuf = new byte[Buf_EVTIBM.Length * 2];

				for (int i = 0; i < Buf_EVTIBM.Length; i++)
				{
					bebuf[(i*2) + 1] = (byte)(Buf_EVTIBM[i] & 0x000000FF);
					bebuf[(i*2) + 0] = (byte)(Buf_EVTIBM[i] >> 8);
				}
				bl.WriteBuffer(bebuf, f);
				f.Close();
			}
		}
		
		// バイナリログ保存。	继承先ではオーバーライド前に親の処理として必ず呼ぶこと
		public override void SaveBinaryLog()
		{
			uint cb = 0;
			uint siz = 0;
			uint iSizeHead = 0;
			NorteVex.Common.BinaryLogFile bl = new NorteVex.Common.BinaryLogFile();
			// The port number selects which binary log file is opened for this record.
			int lp = m_ptAtaIO.bPortNum;

			FileStream f = (FileStream)bl.Open(m_Hddinfo, lp, true);
			
			// Start of this record in the file; the total length and the offset of the size field
			// are measured from here.
			long Old_Pos = f.Position;
			long Old_ErrLogPos = 0x00;
			long WriteTotalLen = 0x10;
			
			// ES1 record: header, step result fields, then a body with a size prefix holding the
			// log header, every stSEL entry and the command history. This field order is what
			// DecodeBinFile reads back, so any change needs a matching revision check there.
			if (m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES1)
			{
				iSizeHead = 0x2A; // 42
				siz = 0x000000A2;
				// siz2 counts 4 bytes plus 0xA2 (162) per entry, plus 4 bytes and 24 per command.
				// With five entries and ten commands this is 4 + 810 + 4 + 240 = 1058, and the
				// header gets 42 + 1058 = 1100.
				uint siz2 = 4 + (uint)this.stSEL.Length * siz;
				siz2 += (uint)(4 + m_alCommandLIst.Count * 24);
			
				// バイナリヘッダー作成
				bl.SaveLogHeader((uint)(iSizeHead + siz2), (uint)OriginaterCode.SMARTErrLog, 0x6, iSizeHead, f);

                // 最終判定 (system use)
				bl.WriteByte(this.m_Status, f);

				// ErrorLogTotal	= Pointer + (ErrorLogOneByte * LastError)
                bl.WriteUInt16((ushort)this.stSLH.ErrorCount, f); // "0" ErrorLogTotal AS INTEGER					' エラーログ合計

                // not use
				bl.WriteUInt16((ushort)this.stSEL.Length, f); // "0" ErrorlogNoDetailEach AS INTEGER	' エラーログの中の詳細バイト

                // 試験結果ステータス
				bl.WriteByte(this.m_StepResult.TestStopFlag, f); // "0" TestResult AS I1BYTE			' 試験結果
				bl.WriteDateTime(this.m_StepResult.TestStartTime, f); // "0" TestStartTime AS STRING * 23	' 試験開始時刻
				bl.WriteDateTime(this.m_StepResult.TestEndTime, f); // "0" TestEndTime AS STRING * 23		' 試験終了時刻

				// rslt here is the verdict field set by the status switches, truncated to a byte.
				bl.WriteByte((byte)this.rslt, f); // "0" ATA_RS_Code AS INTEGER		' ATA_RS_Code Save
				bl.WriteUInt16(this.m_StepResult.ErrCodeL10_main, f); // "0" ErrorCodeL10_main AS INTEGER        	' ErrorCodeL10_mainの保存値
				bl.WriteByte((byte)this.m_StepResult.OptionRunFlag, f); // "0" 
				
				// Revision = "1"
				bl.WriteUInt32(this.uiResultStatus, f); // "0" InformationTestMain AS INTEGER
				bl.WriteUInt32(this.uiSMARTLockStatus, f); // "0" SMARTLockStatus AS INTEGER

                // Revision = "3"
				Old_ErrLogPos = f.Position - Old_Pos;

				// Old_ErrLogPos, taken just before this write, is the offset of the size field
				// from the record start; it is passed to SaveLogHeaderUpDate at the end.
				bl.WriteUInt32(siz2, f);	// size
				bl.WriteUInt32(this.stSLH.Pointer, f); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目
                bl.WriteUInt32(this.stSLH.ErrorCount, f); // "0" ErrorLogLastError AS INTEGER		' エラーログ（直近のエラー）

                // Each entry is written field by field, including its command register history
                // with the extended registers. DecodeBinFile reads back 11 bytes of TaskFileData
                // for revision 3 and later.
                for (int i = 0; i < this.stSEL.Length; i++)
                {
					// Log Body Area
                    bl.WriteBuffer(this.stSEL[i].TaskFileData, f); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目

					bl.WriteUInt16(this.stSEL[i].ExtCode, f); // "0" ExtCode	AS INTEGER		'エラーのExcode
                    bl.WriteStrToChars(this.stSEL[i].ExtMsg, 50, f); // "0" ExtMessage AS STRING * 50			'エラーのExMessage
                    bl.WriteUInt64(this.stSEL[i].ErrorLBA, f); // "0" ErrorLBA AS ERRPHYADDR				'エラー発生座標（変換後）
                    bl.WriteUInt16(this.stSEL[i].PhyAddrCyl, f); // "0" Cylinder AS INTEGER
                    bl.WriteByte((byte)this.stSEL[i].PhyAddrHd, f); // "0" Head AS I1BYTE
                    bl.WriteUInt16(this.stSEL[i].PhyAddrSec, f); // "0" Sector AS INTEGER

                    bl.WriteUInt16(this.stSEL[i].SPBAErrCyl, f); // "0" SPBAErrCyl AS INTEGER				'エラー時のSPBA
                    bl.WriteByte((byte)this.stSEL[i].SPBAErrHd, f); // "0" SPBAErrHd AS I1BYTE
                    bl.WriteUInt16(this.stSEL[i].SPBAErrSec, f); // "0" SPBAErrSec AS INTEGER

                    bl.WriteByte((byte)this.stSEL[i].HDATemp, f); // "0" byHDATemp  AS I1BYTE				'エラー発生時のHDA温度
                    bl.WriteByte(this.stSEL[i].HDDStat, f); // "0" byHDDStat AS I1BYTE					'エラー発生時のHDDState
                    bl.WriteByte(this.stSEL[i].TADetectFlag, f); // "0" byTADetectFlag AS I1BYTE			'エラー発生時のTADetectFlag

                    bl.WriteUInt16(this.stSEL[i].LifeTimeStamp, f); // "0" LifeTimeStamp AS INTEGER			'HDD Life Time Stamp

                    for (int j = 0; j < this.stSEL[i].CmdData.Length; j++)
                    {
						// Log Body Area
                        bl.WriteByte(this.stSEL[i].CmdData[j].DevCtrlReg, f); // "0" DevCtrlReg AS I1BYTE			'コマンド履歴
                        bl.WriteByte(this.stSEL[i].CmdData[j].ErrReg, f); // "0" ErrReg AS I1BYTE
                        bl.WriteByte(this.stSEL[i].CmdData[j].SCReg, f); // "0" SecCntReg AS I1BYTE
                        bl.WriteByte(this.stSEL[i].CmdData[j].SNReg, f); // "0" SecNoReg AS I1BYTE
                        bl.WriteByte(this.stSEL[i].CmdData[j].CyLReg, f); // "0" CylLowReg AS I1BYTE
                        bl.WriteByte(this.stSEL[i].CmdData[j].CyHReg, f); // "0" CylHighReg AS I1BYTE
                        bl.WriteByte(this.stSEL[i].CmdData[j].DevHdReg, f); // "0" DevHdReg AS I1BYTE
                        bl.WriteByte(this.stSEL[i].CmdData[j].StatReg, f); // "0" CmdStatus AS I1BYTE
                        bl.WriteUInt64(this.stSEL[i].CmdData[j].CmdTimestamp, f); // "0" CmdTimestamp AS INTEGER8       

                        // Revision = "3"
                        bl.WriteByte(this.stSEL[i].CmdData[j].ErrRegEx, f); // "0" ErrorExt  AS I1BYTE	
                        bl.WriteByte(this.stSEL[i].CmdData[j].SNRegEx, f); // "0" SectorNoExt  AS I1BYTE	
                        bl.WriteByte(this.stSEL[i].CmdData[j].SCRegEx, f); // "0" SectorCountExt  AS I1BYTE	
                        bl.WriteByte(this.stSEL[i].CmdData[j].CyLRegEx, f); // "0" CylLowExt  AS I1BYTE			'コマンド履歴	
                        bl.WriteByte(this.stSEL[i].CmdData[j].CyHRegEx, f); // "0" CylHighExt  AS I1BYTE		'コマンド履歴	
                    }
                }

                // Revision = "5"
                bl.WriteUInt32((uint)this.m_alCommandLIst.Count, f);
                // Each history item is a two-dimensional byte array; the count written just before
                // tells the reader how many follow.
                for (int i = 0; i < this.m_alCommandLIst.Count; i++)
                {
                    byte[,] bebuf = (byte[,])this.m_alCommandLIst[i];
                    bl.WriteByteOfTwoDimensions(bebuf, f);
                }

                // The header is rewritten with the length actually written from the record start,
                // rather than the size computed before writing.
                WriteTotalLen = f.Position - Old_Pos;
				bl.SaveLogHeaderUpDate((uint)WriteTotalLen, (uint)OriginaterCode.SMARTErrLog, 0x06,(uint)Old_ErrLogPos, f); // "0" iloglen_all AS INTEGER		' ログ長（byte）

			}
			else if (m_Hddinfo.ProductType == NorteVex.Common.ProductType.ES2)
			{
				// ES2 record: event log header and entries, command history, every dump buffer,
				// the ATIL block, then the SMART log fields, script type, SCode list and raw event
				// words.
				cb = (uint) this.stEvtBody.Length;
                iSizeHead = 52; // 34h + 2*4
                // The entry size is 0x6C (108) bytes, plus 50 under the same generation and model
                // condition that adds ulUEC to each entry. With three entries and no commands,
                // siz2 is 4 + 3 × 108 + 4 = 332.
                siz = 0x0000006C; // 68 += 2  for FDE
                if ((m_Hddinfo.FirmwareGeneration == 1) &&
                    (m_Hddinfo.ModelType >= 43) &&
                    (m_Hddinfo.ModelType <= 54))
                {
                    siz += 50;  // 32+16+2 = 50Byte : UC1 - UC4 for BJ 1st
                }
                // siz2 covers only the entries and the command history; the dump buffers and later
                // sections are not in it, and the final length comes from the stream position.
                uint siz2 = 4 + cb * siz;
				siz2 += (uint)(4 + m_alCommandLIst.Count * 24);
				// バイナリヘッダー作成
				bl.SaveLogHeader((uint)(iSizeHead + siz2), (uint)OriginaterCode.EventLog, 0x11, iSizeHead, f);

				// Revision = "0"
				bl.WriteByte(this.m_Status, f); // "0" TestResult AS I1BYTE			' 試験結果
				bl.WriteUInt32((uint)this.stEvtHead.NumOfAvailEvt, f);
                bl.WriteUInt32((uint)this.stEvtHead.PointOfCurEvt, f);
                bl.WriteUInt16(this.stEvtHead.NumOfWrap, f);
                // The entry count follows the header fields so DecodeBinFile, from revision 1, can
                // size stEvtBody from it.
                bl.WriteUInt32(cb, f); // "0" ErrorlogNoDetailEach AS INTEGER	' エラーログの中の詳細バイト

                // 試験結果ステータス
				bl.WriteByte(this.m_StepResult.TestStopFlag, f); // "0" TestResult AS I1BYTE			' 試験結果
				bl.WriteDateTime(this.m_StepResult.TestStartTime, f); // "0" TestStartTime AS STRING * 23	' 試験開始時刻
				bl.WriteDateTime(this.m_StepResult.TestEndTime, f); // "0" TestEndTime AS STRING * 23		' 試験終了時刻

				// Revision = "2"
				bl.WriteByte((byte)this.rslt, f); // "0" ATA_RS_Code AS INTEGER		' ATA_RS_Code Save
				bl.WriteUInt16(this.m_StepResult.ErrCodeL10_main, f); // "0" ErrorCodeL10_main AS INTEGER        	' ErrorCodeL10_mainの保存値
				bl.WriteByte((byte)this.m_StepResult.OptionRunFlag, f); // "0" 

                // Revision = "3"
				bl.WriteUInt32(this.uiResultStatus, f); // "0" InformationTestMain AS INTEGER
				
				Old_ErrLogPos = f.Position - Old_Pos;
				bl.WriteUInt32(siz2, f);// size

				for (int i = 0; i < this.stEvtBody.Length; i++)
				{
					// Log Body Area
					bl.WriteUInt16(this.stEvtBody[i].EvtCode, f); // "0" EventCode AS INTEGER
                    bl.WriteStrToChars(this.stEvtBody[i].EvtName, 20, f); // "0" EventName AS STRING * 20
                    bl.WriteUInt64(this.stEvtBody[i].SysTimeHours, f); // "0" SysTimeHours AS INTEGER8
                    bl.WriteUInt16(this.stEvtBody[i].SysTimeSec, f); // "0" SystemTimeSec AS INTEGER
                    bl.WriteUInt64(this.stEvtBody[i].LBA, f); // "0" LBA AS L3ADDR				'エラー発生座標（変換後）
                    bl.WriteUInt64(this.stEvtBody[i].ulPhyCyl, f); // "0" PhyCylinder AS INTEGER
                    bl.WriteUInt16(this.stEvtBody[i].usHead, f); // "0" PhyHead AS I1BYTE
                    bl.WriteUInt16(this.stEvtBody[i].usSector, f); // "0" Sector AS INTEGER

                    bl.WriteUInt16(this.stEvtBody[i].Status, f); // "0" CmdStatus AS I1BYTE
                    bl.WriteUInt16(this.stEvtBody[i].SCode, f); // "0" SCode AS INTEGER
                    bl.WriteStrToChars(this.stEvtBody[i].SCodeMsg, 30, f); // "0" ScodeMsg AS STRING * 30			'エラーのExMessage

                    // EvtDat is written at its full length; DecodeBinFile reads back 32 bytes, or
                    // 64 for firmware generation 1.
                    bl.WriteBuffer(this.stEvtBody[i].EvtDat, f); // "0" EventData AS I1BYTE
					// Revision = "12"
					bl.WriteUInt16((ushort)this.stEvtBody[i].sTemperature, f); // "0" Temperature AS Integer

					// Revision = "14"
					if ((this.m_Hddinfo.FirmwareGeneration == 1) && 
                        (this.m_Hddinfo.ModelType >= 43) &&
                        (this.m_Hddinfo.ModelType <= 54))
					{
						// Written only under the same generation and model condition used to size
						// the entries; the reader also requires revision 14.
						bl.WriteUInt64(this.stEvtBody[i].ulUEC, f); // "0" cUEC AS ULong
					}
				}

				// Revison = "4"
                bl.WriteUInt32((uint)this.m_alCommandLIst.Count, f);
                for (int i = 0; i < this.m_alCommandLIst.Count; i++)
                {
                    byte[,] bebuf = (byte[,])this.m_alCommandLIst[i];
                    bl.WriteByteOfTwoDimensions(bebuf, f);
                }

                // Revison = "5"
                bl.WriteUInt32((uint)this.Buf_DMP1.Length, f); // "0" Buf_DMP1 AS I1BYTE
                bl.WriteBuffer(this.Buf_DMP1, f);

                bl.WriteUInt32((uint)this.Buf_DMPP.Length, f); // "0" Buf_DMPP AS I1BYTE
                bl.WriteBuffer(this.Buf_DMPP, f);
                
				bl.WriteUInt32((uint)this.Buf_DMP2.Length, f); // "0" Buf_DMP2 AS I1BYTE
				bl.WriteBuffer(this.Buf_DMP2, f);
				
				bl.WriteUInt32((uint)this.Buf_DMP3.Length, f); // "0" Buf_DMP3 AS I1BYTE
				bl.WriteBuffer(this.Buf_DMP3, f);
				
				bl.WriteUInt32((uint)this.Buf_DMP4.Length, f); // "0" Buf_DMP4 AS I1BYTE
				bl.WriteBuffer(this.Buf_DMP4, f);
				
				bl.WriteUInt32((uint)this.Buf_DMP5.Length, f); // "0" Buf_DMP5 AS I1BYTE
				bl.WriteBuffer(this.Buf_DMP5, f);
				
				bl.WriteUInt32((uint)this.Buf_DMP6.Length, f); // "0" Buf_DMP6 AS I1BYTE
				bl.WriteBuffer(this.Buf_DMP6, f);

                bl.WriteUInt32((uint)this.Buf_SDM1.Length, f); // "0" Buf_SDM1 AS I1BYTE
                bl.WriteBuffer(this.Buf_SDM1, f);

				// Revision = 15
				bl.WriteUInt32((uint)this.Buf_SDM2.Length, f); // "0" Buf_SDM2 AS I1BYTE
				bl.WriteBuffer(this.Buf_SDM2, f);
				
				bl.WriteUInt32((uint)this.Buf_SDM3.Length, f); // "0" Buf_SDM3 AS I1BYTE
				bl.WriteBuffer(this.Buf_SDM3, f);
				
				bl.WriteUInt32((uint)this.Buf_SDM4.Length, f); // "0" Buf_SDM4 AS I1BYTE
				bl.WriteBuffer(this.Buf_SDM4, f);
				
				bl.WriteUInt32((uint)this.Buf_SDM5.Length, f); // "0" Buf_SDM5 AS I1BYTE
				bl.WriteBuffer(this.Buf_SDM5, f);
				
				bl.WriteUInt32((uint)this.Buf_SDM6.Length, f); // "0" Buf_SDM6 AS I1BYTE
				bl.WriteBuffer(this.Buf_SDM6, f);

                bl.WriteUInt32((uint)this.Buf_SVLG.Length, f); // "0" Buf_SVLG AS I1BYTE
                bl.WriteBuffer(this.Buf_SVLG, f);
				// Revision = "17"
                bl.WriteUInt32((uint)this.Buf_DDD0.Length, f); // "0" Buf_DDD0 AS I1BYTE
                bl.WriteBuffer(this.Buf_DDD0, f);
                // Transfer unit and sector size are both written as 0x200 for every model; only
                // the three-character tag depends on ModelType, and models not listed get "TBD".
                ushort myXferUnit = 0x200;
                ushort mySectSize = 0x200;
                string myFuj = "TBD";
                if (m_Hddinfo.ModelType == 44) { myFuj = "JPT"; }	// RZ7 WD needs different XferUnit
                else if (m_Hddinfo.ModelType == 43) { myFuj = "JPK"; }	// RZ7 needs different XferUnit
                else if (m_Hddinfo.ModelType == 46) { myFuj = "EB7"; }	// RZ13 1st WD needs different XferUnit
                else if (m_Hddinfo.ModelType == 47) { myFuj = "EC7"; }	// RZ13 1st needs different XferUnit
                else if (m_Hddinfo.ModelType == 48) { myFuj = "JTB"; }	// RZ14 1st WD needs different XferUnit
                else if (m_Hddinfo.ModelType == 49) { myFuj = "JTC"; }	// RZ14 1st needs different XferUnit
                else if (m_Hddinfo.ModelType == 51) { myFuj = "MRN"; }	// RZ14.5 1st WD needs different XferUnit
                else if (m_Hddinfo.ModelType == 52) { myFuj = "MRS"; }	// RZ14.5 1st needs different XferUnit
                else if (m_Hddinfo.ModelType == 50) { myFuj = "MRK"; }	// RZ14.5 needs different XferUnit
                else if (m_Hddinfo.ModelType == 53) { myFuj = "J1B"; }	// RZ15 1st WD needs different XferUnit
                else if (m_Hddinfo.ModelType == 54) { myFuj = "J1C"; }	// RZ15 1st needs different XferUnit
                else if (m_Hddinfo.ModelType == 55) { myFuj = "J2B"; }	// RZ16 1st WD needs different XferUnit
                else if (m_Hddinfo.ModelType == 56) { myFuj = "J2C"; }	// RZ16 1st needs different XferUnit
                else { myFuj = "TBD"; }
                // A failed or skipped ATIL read leaves the buffer null; the empty array makes the
                // length field 0 and writes no bytes.
                if (this.Buf_bATIL == null) { this.Buf_bATIL = new byte[0]; }
                bl.WriteUInt16(myXferUnit, f); // "0" Buf_ATIL XferUnit AS I2BYTE
                bl.WriteUInt16(mySectSize, f); // "0" Buf_ATIL SectorSize AS I2BYTE
                bl.WriteUInt32((uint)this.iATILRdSector, f); // "0" Buf_ATIL ReadSector AS I4BYTE
                bl.WriteUInt32((uint)this.Buf_bATIL.Length, f); // "0" Buf_ATIL AS I1BYTE
                // Exactly three characters are written for the tag; DecodeBinFile reads them back
                // and discards them.
                bl.WriteStrToChars(myFuj, 3, f);

                bl.WriteBuffer(this.Buf_bATIL, f); // "0" Buf_ATIL AS I1BYTE


				// Revision = "6"
                bl.WriteUInt16(this.usRdRsvAreaStatus, f);

                bl.WriteByte(this.m_bLogOutSupport, f); // "0" m_bLogOutSupport AS I1BYTE; //	0x00:fail, 0x01:success, 0xff:unknown

				// Revision = "7"
				bl.WriteUInt32(this.uiEventStatus, f); // "0" EventStatus AS INTEGER

				// Revision = "10"
				bl.WriteUInt16((ushort)this.stSLH.ErrorCount, f); // "0" EvtErrorCount AS INTEGER; // SMART ERROR COUNT エラーログ合計
                // The SMART log section repeats the ES1 entry layout, so ES2 records carry both
                // logs.
                bl.WriteUInt16((ushort)this.stSEL.Length, f); // "0" SMARTErrorCount AS INTEGER; // SMART ERRLOG 件数

				// Revision = "11"
				// @ Log Body Section
                bl.WriteUInt32(this.uiSMARTLockStatus, f); // "0" SMARTLockStatus AS INTEGER
                bl.WriteUInt32(this.stSLH.Pointer, f); // "0" SMARTPointer AS INTEGER
                bl.WriteUInt32(this.stSLH.ErrorCount, f); // "0" SMARTErrLogCount AS INTEGER

                for (int iCnt = 0; iCnt < this.stSEL.Length; iCnt++)
                {
					// Log Body Area
                    bl.WriteBuffer(this.stSEL[iCnt].TaskFileData, f); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目

					bl.WriteUInt16(this.stSEL[iCnt].ExtCode, f); // "0" ExtCode	AS INTEGER		'エラーのExcode
                    bl.WriteStrToChars(this.stSEL[iCnt].ExtMsg, 50, f); // "0" ExtMessage AS STRING * 50			'エラーのExMessage
                    bl.WriteUInt64(this.stSEL[iCnt].ErrorLBA, f); // "0" ErrorLBA AS ERRPHYADDR				'エラー発生座標（変換後）
                    bl.WriteUInt16(this.stSEL[iCnt].PhyAddrCyl, f); // "0" Cylinder AS INTEGER
                    bl.WriteByte((byte)this.stSEL[iCnt].PhyAddrHd, f); // "0" Head AS I1BYTE
                    bl.WriteUInt16(this.stSEL[iCnt].PhyAddrSec, f); // "0" Sector AS INTEGER

                    bl.WriteUInt16(this.stSEL[iCnt].SPBAErrCyl, f); // "0" SPBAErrCyl AS INTEGER				'エラー時のSPBA
                    bl.WriteByte((byte)this.stSEL[iCnt].SPBAErrHd, f); // "0" SPBAErrHd AS I1BYTE
                    bl.WriteUInt16(this.stSEL[iCnt].SPBAErrSec, f); // "0" SPBAErrSec AS INTEGER

                    bl.WriteByte((byte)this.stSEL[iCnt].HDATemp, f); // "0" byHDATemp  AS I1BYTE				'エラー発生時のHDA温度
                    bl.WriteByte(this.stSEL[iCnt].HDDStat, f); // "0" byHDDStat AS I1BYTE					'エラー発生時のHDDState
                    bl.WriteByte(this.stSEL[iCnt].TADetectFlag, f); // "0" byTADetectFlag AS I1BYTE			'エラー発生時のTADetectFlag

                    bl.WriteUInt16(this.stSEL[iCnt].LifeTimeStamp, f); // "0" LifeTimeStamp AS INTEGER			'HDD Life Time Stamp

                    for (int jCnt = 0; jCnt < this.stSEL[iCnt].CmdData.Length; jCnt++)
                    {
						// Log Body Area
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].DevCtrlReg, f); // "0" DevCtrlReg AS I1BYTE			'コマンド履歴
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].ErrReg, f); // "0" ErrReg AS I1BYTE
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].SCReg, f); // "0" SecCntReg AS I1BYTE
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].SNReg, f); // "0" SecNoReg AS I1BYTE
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].CyLReg, f); // "0" CylLowReg AS I1BYTE
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].CyHReg, f); // "0" CylHighReg AS I1BYTE
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].DevHdReg, f); // "0" DevHdReg AS I1BYTE
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].StatReg, f); // "0" CmdStatus AS I1BYTE
                        bl.WriteUInt64(this.stSEL[iCnt].CmdData[jCnt].CmdTimestamp, f); // "0" CmdTimestamp AS INTEGER8       

                        // Revision = "3"
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].ErrRegEx, f); // "0" ErrorExt  AS I1BYTE	
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].SNRegEx, f); // "0" SectorNoExt  AS I1BYTE	
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].SCRegEx, f); // "0" SectorCountExt  AS I1BYTE	
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].CyLRegEx, f); // "0" CylLowExt  AS I1BYTE			'コマンド履歴	
                        bl.WriteByte(this.stSEL[iCnt].CmdData[jCnt].CyHRegEx, f); // "0" CylHighExt  AS I1BYTE		'コマンド履歴	
                    }
                }

				// Revision = "9"
                bl.WriteBool(this.m_blLogging, f);

				// Revision = "10"
				bl.WriteByte(this.bScriptType, f);

				// Revision = "11"
                bl.WriteUInt32((uint)this.alEvtLogSCodeList.Count, f);
				CHSRecord crec;
                // Each CHSRecord is written as flag, LBA, cylinder, head, sector and PSN, the same
                // order DecodeBinFile rebuilds.
                for (int i = 0; i < this.alEvtLogSCodeList.Count; i++)
                {
					crec = (CHSRecord)alEvtLogSCodeList[i];
					bl.WriteByte(crec.btFlg, f);
					bl.WriteUInt64(crec.ulLBA, f);
					bl.WriteUInt64(crec.ulCyl, f);
					bl.WriteByte(crec.btHd, f);
					bl.WriteUInt32(crec.uiSct, f);
					bl.WriteUInt32(crec.uiPSN, f);
				}
				
				// Revision = "13"
                byte[] rawbuf = new byte[this.Buf_EVTRAW.Length*2];
                // Raw event words are stored as two bytes each, high byte first, so only bits 0 to
                // 15 survive: 0x0000ABCD becomes 0xAB, 0xCD.
                for (int i = 0; i < this.Buf_EVTRAW.Length; i++)
                {
					rawbuf[i*2] = (byte)(this.Buf_EVTRAW[i] >> 8);
					rawbuf[i*2+1] = (byte)(this.Buf_EVTRAW[i] & 0x00ff);
				}
				bl.WriteUInt32((uint)rawbuf.Length, f);
				bl.WriteBuffer(rawbuf, f);

                // The length is taken after every section is written, so the header matches what
                // is actually in the file.
                WriteTotalLen = f.Position - Old_Pos;
				bl.SaveLogHeaderUpDate((uint)WriteTotalLen, (uint)OriginaterCode.EventLog, 0x11, (uint)Old_ErrLogPos, f); // "0" iloglen_all AS INTEGER		' ログ長（byte

			}
			// The stream is closed on both product paths; for any other product type nothing is
			// written after it is opened.
			f.Close();
		}
		
		// Decode lnternal Binary
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			// Rebuilds the step state from one saved record at the current position of fs. uiOrig
			// selects the layout, 0xF024 for the ES1 field order and 0xF025 for the ES2 order, and
			// uiRev decides which later fields are present. Returns 1 without reading when fewer
			// than uiSizeAll bytes remain, otherwise 0.
			uint rslt = 0;
            NorteVex.Common.BinaryLogFile bl = new NorteVex.Common.BinaryLogFile();
			
			if (fs.Length - fs.Position >= (long)uiSizeAll)
			{
				if (uiOrig == 0xF024)
				{
                    this.stSLH = new stSMARTLogHeader();
					this.stSLH.Reset();
					m_Status = bl.ReadByte(fs); //レベル0で追加
					
                    // This 16-bit count is replaced by the 32-bit value read later for revision 4
                    // and up.
                    this.stSLH.ErrorCount = bl.ReadUInt16(fs); // "0" ErrorLogTotal AS INTEGER					' エラーログ合計
                    ushort ErrorlogNoDetailEach = bl.ReadUInt16(fs); // "0" ErrorlogNoDetailEach AS INTEGER	' エラーログの中の詳細バイト
                    // The stored entry count sizes the array, and each entry is reset before its
                    // fields are read.
                    this.stSEL = new stSMARTErrLog[ErrorlogNoDetailEach];
                    for (int i = 0; i < stSEL.Length; i++)
                    {
                        stSEL[i].Reset();
                    }
					
					this.m_StepResult.TestStopFlag = bl.ReadByte(fs); // "0" TestResult AS I1BYTE			' 試験結果
					this.m_StepResult.TestStartTime = bl.ReadDateTime(fs); // "0" TestStartTime AS STRING * 23	' 試験開始時刻
					this.m_StepResult.TestEndTime = bl.ReadDateTime(fs); // "0" TestEndTime AS STRING * 23		' 試験終了時刻

					// Revision = "1"
					if (uiRev >= 1)
					{
						this.m_iRsltCode = bl.ReadByte(fs); // "0" ATA_RS_Code AS INTEGER		' ATA_RS_Code Save
                        this.m_StepResult.ErrCodeL10_main = bl.ReadUInt16(fs); // "0" ErrorCodeL10_main AS INTEGER        	' ErrorCodeL10_mainの保存値

                        this.m_StepResult.OptionRunFlag = bl.ReadByte(fs);
					}

					// Revision = "2"
					if (uiRev >= 2)
					{
						this.uiResultStatus = bl.ReadUInt32(fs); // "0" InformationTestMain AS INTEGER
					}

					// Revision = "6"
					if (uiRev >= 6)
					{
						this.uiSMARTLockStatus = bl.ReadUInt32(fs); // "0" SMARTLockStatus AS INTEGER
					}

					// Revision = "3"
					bl.ReadUInt32(fs);// size
					
					// From revision 4 the header values written just before the entries are
					// restored; the size field before them is read and ignored.
					if (uiRev >= 4)
					{
                        this.stSLH.Pointer = bl.ReadUInt32(fs); // "0" SMARTPointer AS INTEGER
                        this.stSLH.ErrorCount = bl.ReadUInt32(fs); // "0" SMARTErrLogCount AS INTEGER
                    }

                    for (int i = 0; i < this.stSEL.Length; i++)
                    {
						// Log Body Area
                        if (uiRev >= 3)
                        {
                        // Revision 3 and later carry 11 bytes of TaskFileData and the extended
                        // registers for each command; earlier records carry 7 bytes and no
                        // extended registers.
                        this.stSEL[i].TaskFileData = bl.ReadBytes(11, fs); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目
                        }
                        else
                        {
                        this.stSEL[i].TaskFileData = bl.ReadBytes(7, fs); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目
						}

                        // ExtCode is stored as 16 bits but kept as a byte, so only its low 8 bits
                        // come back.
                        this.stSEL[i].ExtCode = (byte)bl.ReadUInt16(fs); // "0" ExtCode	AS INTEGER		'エラーのExcode
                        this.stSEL[i].ExtMsg = bl.ReadCharsToStr(50, fs); // "0" ExtMessage AS STRING * 50			'エラーのExMessage

                        this.stSEL[i].ErrorLBA = bl.ReadUInt64(fs); // "0" ErrorLBA AS ERRPHYADDR				'エラー発生座標（変換後）
                        this.stSEL[i].PhyAddrCyl = bl.ReadUInt16(fs); // "0" Cylinder AS INTEGER
                        this.stSEL[i].PhyAddrHd = bl.ReadByte(fs); // "0" Head AS I1BYTE
                        this.stSEL[i].PhyAddrSec = bl.ReadUInt16(fs); // "0" Sector AS INTEGER

                        this.stSEL[i].SPBAErrCyl = bl.ReadUInt16(fs); // "0" SPBAErrCyl AS INTEGER				'エラー時のSPBA
                        this.stSEL[i].SPBAErrHd = bl.ReadByte(fs); // "0" SPBAErrHd AS I1BYTE
                        this.stSEL[i].SPBAErrSec = bl.ReadUInt16(fs); // "0" SPBAErrSec AS INTEGER

                        this.stSEL[i].HDATemp = bl.ReadByte(fs); // "0" byHDATemp  AS I1BYTE				'エラー発生時のHDA温度
                        this.stSEL[i].HDDStat = bl.ReadByte(fs); // "0" byHDDStat AS I1BYTE					'エラー発生時のHDDState
                        this.stSEL[i].TADetectFlag = bl.ReadByte(fs); // "0" byTADetectFlag AS I1BYTE			'エラー発生時のTADetectFlag

                        this.stSEL[i].LifeTimeStamp = bl.ReadUInt16(fs); // "0" LifeTimeStamp AS INTEGER			'HDD Life Time Stamp

                        for (int j = 0; j < this.stSEL[i].CmdData.Length; j++)
                        {
							// Log Body Area
                            this.stSEL[i].CmdData[j].DevCtrlReg = bl.ReadByte(fs); // "0" DevCtrlReg AS I1BYTE			'コマンド履歴
                            this.stSEL[i].CmdData[j].ErrReg = bl.ReadByte(fs); // "0" ErrReg AS I1BYTE
                            this.stSEL[i].CmdData[j].SCReg = bl.ReadByte(fs); // "0" SecCntReg AS I1BYTE
                            this.stSEL[i].CmdData[j].SNReg = bl.ReadByte(fs); // "0" SecNoReg AS I1BYTE
                            this.stSEL[i].CmdData[j].CyLReg = bl.ReadByte(fs); // "0" CylLowReg AS I1BYTE
                            this.stSEL[i].CmdData[j].CyHReg = bl.ReadByte(fs); // "0" CylHighReg AS I1BYTE
                            this.stSEL[i].CmdData[j].DevHdReg = bl.ReadByte(fs); // "0" DevHdReg AS I1BYTE
                            this.stSEL[i].CmdData[j].StatReg = bl.ReadByte(fs); // "0" CmdStatus AS I1BYTE
                            this.stSEL[i].CmdData[j].CmdTimestamp = bl.ReadUInt64(fs); // "0" CmdTimestamp AS INTEGER8       

                            // Revision = "3"
                            if (uiRev >= 3)
                            {
                            this.stSEL[i].CmdData[j].ErrRegEx = bl.ReadByte(fs); // "0" ErrorExt  AS I1BYTE	
                            this.stSEL[i].CmdData[j].SNRegEx = bl.ReadByte(fs); // "0" SectorNoExt  AS I1BYTE	
                            this.stSEL[i].CmdData[j].SCRegEx = bl.ReadByte(fs); // "0" SectorCountExt  AS I1BYTE	
                            this.stSEL[i].CmdData[j].CyLRegEx = bl.ReadByte(fs); // "0" CylLowExt  AS I1BYTE			'コマンド履歴	
                            this.stSEL[i].CmdData[j].CyHRegEx = bl.ReadByte(fs); // "0" CylHighExt  AS I1BYTE		'コマンド履歴	
                        }
                    }
                }

                // Revision = "5"
					if (uiRev >= 5)
					{
						// Command history is appended to m_alCommandLIst, not put in place of it.
						uint jk = bl.ReadUInt32(fs);
                    for (int i = 0; i < (int)jk; i ++)
                    {
                        byte[,] buf = bl.ReadByteOfTwoDimensions(fs);
						m_alCommandLIst.Add(buf);
					}
                        
}
				}
				else if (uiOrig == 0xF025)
				{
                    this.stEvtHead = new EvtHead();
					this.stEvtHead.Reset();
					m_Status = bl.ReadByte(fs); // "0" TestResult AS I1BYTE			' 試験結果
                    this.stEvtHead.NumOfAvailEvt = bl.ReadUInt32(fs); // "0" ErrorLogTotal AS INTEGER	' エラーログ合計
                    this.stEvtHead.PointOfCurEvt = bl.ReadUInt32(fs); // "0" PointOfCurEvt AS INTEGER
                    this.stEvtHead.NumOfWrap = bl.ReadUInt16(fs); // "0" NumOfWrap AS INTEGER
                    // Before revision 1 the entry count is not stored, so it is derived: the
                    // available count, or for a wrapped log a fixed count by category, 8176 for
                    // SLIM (4080 for ModelType 43 and 44) and 4080 for UPPER.
                    uint iELog = (uint)this.stEvtHead.NumOfAvailEvt;
                    if (this.stEvtHead.NumOfWrap > 0)
                    {
                        if (m_Hddinfo.Category == HddCategory.SLIM)
                        {
                            iELog = 8176;
						    if (m_Hddinfo.ModelType == 44 || m_Hddinfo.ModelType == 43) //NGBslim
						    {
						        iELog = 4080; // RZ7 WD
						    }
                        }
                        else if (m_Hddinfo.Category == HddCategory.UPPER)
                        {
                            iELog = 4080;
                        }
                    }

					// A revision 0 record with no entries is skipped by reading a span computed
					// from uiSizeAll, and the method returns 0 with nothing else restored.
					if (uiRev == 0)
					{
						if (iELog == 0)
						{
							int iiTmp = (int)uiSizeAll - 27;
							bl.ReadBytes(iiTmp, fs);
							return rslt;
						}
					}
					else if (uiRev > 0)
					{
						// From revision 1 the stored count replaces the derived one.
						iELog = bl.ReadUInt32(fs);
					}
					// Entries are reset before reading, so fields missing from older revisions,
					// such as temperature or ulUEC, keep their reset values.
					this.stEvtBody = new EvtBody[iELog];
                    for (int i = 0; i < this.stEvtBody.Length; i++)
                    {
                        this.stEvtBody[i].Reset();
                    }
					
					this.m_StepResult.TestStopFlag = bl.ReadByte(fs); // "0" TestResult AS I1BYTE			' 試験結果
					this.m_StepResult.TestStartTime = bl.ReadDateTime(fs); // "0" TestStartTime AS STRING * 23	' 試験開始時刻
					this.m_StepResult.TestEndTime = bl.ReadDateTime(fs); // "0" TestEndTime AS STRING * 23		' 試験終了時刻

					// Revision = "2"
					if (uiRev >= 2)
					{
						this.m_iRsltCode = bl.ReadByte(fs); // "0" ATA_RS_Code AS INTEGER		' ATA_RS_Code Save
                        this.m_StepResult.ErrCodeL10_main = bl.ReadUInt16(fs); // "0" ErrorCodeL10_main AS INTEGER        	' ErrorCodeL10_mainの保存値の取得

                        this.m_StepResult.OptionRunFlag = bl.ReadByte(fs);
				
						// Revision = "3"
						if (uiRev >= 3)
						{
							this.uiResultStatus = bl.ReadUInt32(fs); // "0" InformationTestMain AS INTEGER
						}
					}

					// Revision 1以前の古い能力を持ったバイナリとの互換確保のためのコードです。
					// 絶対に消してはいけません。

					bl.ReadUInt32(fs); // size

					// Event data per entry is 32 bytes, or 64 for firmware generation 1; this
					// comes from this object's drive info, not from the record.
					int dwLogSize1 = 32;
					if (m_Hddinfo.FirmwareGeneration == 1)
					{
						dwLogSize1 = 64;
					}
                    for (int i = 0; i < this.stEvtBody.Length; i++)
                    {
						// Log Body Area
                        this.stEvtBody[i].EvtCode = bl.ReadUInt16(fs); // "0" EventCode AS INTEGER
                        this.stEvtBody[i].EvtName = bl.ReadCharsToStr(20, fs); // "0" EventName AS STRING * 20
                        this.stEvtBody[i].SysTimeHours = bl.ReadUInt64(fs); // "0" SysTimeHours AS INTEGER8
                        this.stEvtBody[i].SysTimeSec = bl.ReadUInt16(fs); // "0" SystemTimeSec AS INTEGER
                        this.stEvtBody[i].LBA = bl.ReadUInt64(fs); // "0" LBA AS L3ADDR				'エラー発生座標（変換後）
                        this.stEvtBody[i].ulPhyCyl = bl.ReadUInt64(fs); // "0" PhyCylinder AS INTEGER
                        this.stEvtBody[i].usHead = bl.ReadUInt16(fs); // "0" PhyHead AS I1BYTE
                        this.stEvtBody[i].usSector = bl.ReadUInt16(fs); // "0" Sector AS INTEGER

                        this.stEvtBody[i].Status = bl.ReadUInt16(fs); // "0" CmdStatus AS I1BYTE
                        this.stEvtBody[i].SCode = bl.ReadUInt16(fs); // "0" SCode AS INTEGER

						// Revision = "7"
						if (uiRev >= 7)
						{
                            // SCodeMsg was 20 characters before revision 7 and 30 from then on.
                            this.stEvtBody[i].SCodeMsg = bl.ReadCharsToStr(30, fs); // "0" ScodeMsg AS STRING * 30			'エラーのExMessage
                        }
						else
						{
                            this.stEvtBody[i].SCodeMsg = bl.ReadCharsToStr(20, fs); // "0" ScodeMsg AS STRING * 20			'エラーのExMessage
						}
						
                        this.stEvtBody[i].EvtDat = bl.ReadBytes(dwLogSize1, fs); // "0" EventData AS I1BYTE
                        // Revision = "12"
							if (uiRev >= 12)
							{
                            this.stEvtBody[i].sTemperature = (short)bl.ReadUInt16(fs); // "0" Temperature AS Integer	' エラー発生時のHDA温度
						}

						// Revision = "14"
						if ((uiRev >= 14) && (this.m_Hddinfo.FirmwareGeneration == 1) && 
                            (this.m_Hddinfo.ModelType >= 43) &&
                            (this.m_Hddinfo.ModelType <= 54))
						{
                            this.stEvtBody[i].ulUEC = bl.ReadUInt64(fs); // "0" cUEC AS ULong	
                        }	

					}
					
					// Revison = "4"
					if (uiRev >= 4)
					{
						{
                            byte[,] buf;
                            uint codeallistcnt = bl.ReadUInt32(fs);
                            for (int i = 0; i < codeallistcnt; i++)
                            {
                                buf = bl.ReadByteOfTwoDimensions(fs);
                                this.m_alCommandLIst.Add(buf);
                            }
                        }
                    }

					// Revison = "5"
					if (uiRev >= 5)
					{
                        // Each buffer is read as a length and then that many bytes; the array made
                        // from the length is replaced by the one ReadBytes returns. Before
                        // revision 16 DMPP and DMP2 to DMP6 are absent, before 15 SDM2 to SDM6,
                        // and before 17 DDD0 and the ATIL block.
                        this.Buf_DMP1 = new byte[bl.ReadUInt32(fs)];
                        this.Buf_DMP1 = bl.ReadBytes(this.Buf_DMP1.Length, fs); 
						if (uiRev >= 16)
						{
                            this.Buf_DMPP = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DMPP = bl.ReadBytes(this.Buf_DMPP.Length, fs); 

                            this.Buf_DMP2 = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DMP2 = bl.ReadBytes(this.Buf_DMP2.Length, fs); 

                            this.Buf_DMP3 = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DMP3 = bl.ReadBytes(this.Buf_DMP3.Length, fs); 

                            this.Buf_DMP4 = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DMP4 = bl.ReadBytes(this.Buf_DMP4.Length, fs); 

                            this.Buf_DMP5 = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DMP5 = bl.ReadBytes(this.Buf_DMP5.Length, fs); 

                            this.Buf_DMP6 = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DMP6 = bl.ReadBytes(this.Buf_DMP6.Length, fs); 
						}
                        this.Buf_SDM1 = new byte[bl.ReadUInt32(fs)];
                        this.Buf_SDM1 = bl.ReadBytes(this.Buf_SDM1.Length, fs); 

						
						if (uiRev >= 15)
						{
							this.Buf_SDM2 = new byte[bl.ReadUInt32(fs)];
							this.Buf_SDM2 = bl.ReadBytes(this.Buf_SDM2.Length, fs); 
							
							this.Buf_SDM3 = new byte[bl.ReadUInt32(fs)];
							this.Buf_SDM3 = bl.ReadBytes(this.Buf_SDM3.Length, fs); 
							
							this.Buf_SDM4 = new byte[bl.ReadUInt32(fs)];
							this.Buf_SDM4 = bl.ReadBytes(this.Buf_SDM4.Length, fs); 
							
							this.Buf_SDM5 = new byte[bl.ReadUInt32(fs)];
							this.Buf_SDM5 = bl.ReadBytes(this.Buf_SDM5.Length, fs); 
							
							this.Buf_SDM6 = new byte[bl.ReadUInt32(fs)];
							this.Buf_SDM6 = bl.ReadBytes(this.Buf_SDM6.Length, fs); 
						}
						this.Buf_SVLG = new byte[bl.ReadUInt32(fs)];
                        this.Buf_SVLG = bl.ReadBytes(this.Buf_SVLG.Length, fs);

						// Revision = "17"
						if (uiRev >= 17)
						{
                            this.Buf_DDD0 = new byte[bl.ReadUInt32(fs)];
                            this.Buf_DDD0 = bl.ReadBytes(this.Buf_DDD0.Length, fs);
                            // ATIL
                            bl.ReadUInt16(fs); // XferUnit
                            bl.ReadUInt16(fs); // SectorSize
                            bl.ReadUInt32(fs); // ReadSector
                            // The transfer unit, sector size, read sector and tag are read only to
                            // move past them; iATILRdSector is not restored.
                            uint ATIL_BytArraySize = bl.ReadUInt32(fs);
                            bl.ReadCharsToStr(3, fs);
                            this.Buf_bATIL = new byte[ATIL_BytArraySize];
                            this.Buf_bATIL = bl.ReadBytes(this.Buf_bATIL.Length, fs);
                        }
					}
					
					// Revision = "6"
					if (uiRev >= 6)
					{
						// Reserved-area status from revision 6, used again by GetSMARTELog when
						// the text is rebuilt.
						this.usRdRsvAreaStatus = (ushort)bl.ReadUInt16(fs);
					}

					// Revision = "8"
					if (uiRev >= 8)
					{
                        // From revision 8 the record carries the SMART log section, so stSLH and
                        // stSEL are rebuilt here with the same field layout as the ES1 branch.
                        this.stSLH = new stSMARTLogHeader();
						this.stSLH.Reset();
						this.m_bLogOutSupport = bl.ReadByte(fs); //	0x00:fail, 0x01:success, 0xff:unknown
						this.uiEventStatus = bl.ReadUInt32(fs); // "0" EventStatus AS INTEGER
						
						// Revision = "9"
						this.stSLH.ErrorCount = bl.ReadUInt16(fs); // "0" EvtErrorCount AS INTEGER = 0;
                        ushort SMARTErrorCount = bl.ReadUInt16(fs); // "0" SMARTErrorCount AS INTEGER = 0;
                        this.stSEL = new stSMARTErrLog[SMARTErrorCount];
                        for (int i = 0; i < this.stSEL.Length; i++)
                        {
                            this.stSEL[i].Reset();
                        }

						// Revision = "11"
						// @ Log Body Section
                        this.uiSMARTLockStatus = bl.ReadUInt32(fs); // "0" SMARTLockStatus AS INTEGER
                        this.stSLH.Pointer = bl.ReadUInt32(fs); // "0" SMARTPointer AS INTEGER
                        // The 32-bit count replaces the 16-bit one read just above.
                        this.stSLH.ErrorCount = bl.ReadUInt32(fs); // "0" SMARTErrLogCount AS INTEGER

                        for (int i = 0; i < this.stSEL.Length; i++)
                        {
							// Log Body Area
							if (uiRev >= 3)
							{
                            this.stSEL[i].TaskFileData = bl.ReadBytes(11, fs); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目
							}
							else
							{
                            this.stSEL[i].TaskFileData = bl.ReadBytes(7, fs); // "0" TaskFileData(0 - 2) AS TSF		' エラーログの先頭0バイト目～13バイト目
							}

                        this.stSEL[i].ExtCode = (byte)bl.ReadUInt16(fs); // "0" ExtCode	AS INTEGER		'エラーのExcode
                        this.stSEL[i].ExtMsg = bl.ReadCharsToStr(50, fs); // "0" ExtMessage AS STRING * 50			'エラーのExMessage

                        this.stSEL[i].ErrorLBA = bl.ReadUInt64(fs); // "0" ErrorLBA AS ERRPHYADDR				'エラー発生座標（変換後）
                        this.stSEL[i].PhyAddrCyl = bl.ReadUInt16(fs); // "0" Cylinder AS INTEGER
                        this.stSEL[i].PhyAddrHd = bl.ReadByte(fs); // "0" Head AS I1BYTE
                        this.stSEL[i].PhyAddrSec = bl.ReadUInt16(fs); // "0" Sector AS INTEGER

                        this.stSEL[i].SPBAErrCyl = bl.ReadUInt16(fs); // "0" SPBAErrCyl AS INTEGER				'エラー時のSPBA
                        this.stSEL[i].SPBAErrHd = bl.ReadByte(fs); // "0" SPBAErrHd AS I1BYTE
                        this.stSEL[i].SPBAErrSec = bl.ReadUInt16(fs); // "0" SPBAErrSec AS INTEGER

                        this.stSEL[i].HDATemp = bl.ReadByte(fs); // "0" byHDATemp  AS I1BYTE				'エラー発生時のHDA温度
                        this.stSEL[i].HDDStat = bl.ReadByte(fs); // "0" byHDDStat AS I1BYTE					'エラー発生時のHDDState
                        this.stSEL[i].TADetectFlag = bl.ReadByte(fs); // "0" byTADetectFlag AS I1BYTE			'エラー発生時のTADetectFlag

                        this.stSEL[i].LifeTimeStamp = bl.ReadUInt16(fs); // "0" LifeTimeStamp AS INTEGER			'HDD Life Time Stamp

                        for (int j = 0; j < this.stSEL[i].CmdData.Length; j++)
                        {
							// Log Body Area
                            this.stSEL[i].CmdData[j].DevCtrlReg = bl.ReadByte(fs); // "0" DevCtrlReg AS I1BYTE			'コマンド履歴
                            this.stSEL[i].CmdData[j].ErrReg = bl.ReadByte(fs); // "0" ErrReg AS I1BYTE
                            this.stSEL[i].CmdData[j].SCReg = bl.ReadByte(fs); // "0" SecCntReg AS I1BYTE
                            this.stSEL[i].CmdData[j].SNReg = bl.ReadByte(fs); // "0" SecNoReg AS I1BYTE
                            this.stSEL[i].CmdData[j].CyLReg = bl.ReadByte(fs); // "0" CylLowReg AS I1BYTE
                            this.stSEL[i].CmdData[j].CyHReg = bl.ReadByte(fs); // "0" CylHighReg AS I1BYTE
                            this.stSEL[i].CmdData[j].DevHdReg = bl.ReadByte(fs); // "0" DevHdReg AS I1BYTE
                            this.stSEL[i].CmdData[j].StatReg = bl.ReadByte(fs); // "0" CmdStatus AS I1BYTE
                            this.stSEL[i].CmdData[j].CmdTimestamp = bl.ReadUInt64(fs); // "0" CmdTimestamp AS INTEGER8       

                            // Revision = "3"
                            if (uiRev >= 3)
                            {
                           		this.stSEL[i].CmdData[j].ErrRegEx =  bl.ReadByte(fs); // "0" ErrorExt  AS I1BYTE	
                            this.stSEL[i].CmdData[j].SNRegEx = bl.ReadByte(fs); // "0" SectorNoExt  AS I1BYTE	
                            this.stSEL[i].CmdData[j].SCRegEx = bl.ReadByte(fs); // "0" SectorCountExt  AS I1BYTE	
                            this.stSEL[i].CmdData[j].CyLRegEx = bl.ReadByte(fs); // "0" CylLowExt  AS I1BYTE			'コマンド履歴	
                            this.stSEL[i].CmdData[j].CyHRegEx = bl.ReadByte(fs); // "0" CylHighExt  AS I1BYTE		'コマンド履歴	
                            }
                        }
                    }

						// Revision = "9"
						if (uiRev >= 9)
						{
							// Restored so GetSMARTErrorLog prints the same logging message as when
							// the step ran.
							this.m_blLogging = bl.ReadBool(fs);
						}

						// Revision = "10"
						if (uiRev >= 10)
						{
							// Restored so the record keeps the script type it was written with.
							this.bScriptType = bl.ReadByte(fs);
						}
						
						// Revision = "11"
						if (uiRev >= 11)
						{
                            // Restored records are appended to alEvtLogSCodeList.
                            uint numOfSCode = bl.ReadUInt32(fs);
                            CHSRecord crec;
                            for (int i = 0; i < numOfSCode; i++)
                            {
								crec = new CHSRecord();
                                crec.btFlg = bl.ReadByte(fs);
                                crec.ulLBA = bl.ReadUInt64(fs);
                                crec.ulCyl = bl.ReadUInt64(fs);
                                crec.btHd = bl.ReadByte(fs);
                                crec.uiSct = bl.ReadUInt32(fs);
                                crec.uiPSN = bl.ReadUInt32(fs);
                                alEvtLogSCodeList.Add(crec);
                            }
                        }
						
						// Revision = "13"
						if (uiRev >= 13)
						{
							// Raw bytes are joined in pairs, high byte first, which reverses
							// SaveBinaryLog: 0xAB, 0xCD gives 0xABCD. An odd trailing byte is
							// dropped by the integer division.
							byte[] buf1 = new byte[bl.ReadUInt32(fs)];
							buf1 = bl.ReadBytes(buf1.Length, fs);
							
							Buf_EVTRAW = new uint[buf1.Length / 2];
                            for (int i = 0; i < buf1.Length / 2; i++)
                            {
								Buf_EVTRAW[i] = (uint)buf1[i * 2] << 8;
								Buf_EVTRAW[i] += (uint) buf1[(i * 2) + 1];
							}
						}
					}
					else
					{
						// Records older than revision 8 have no event status, so it is inferred
						// from uiResultStatus: 0x2 and 0x10 become event status 2, 0x20 becomes
						// 0x100, and any other value leaves it unchanged.
						switch (uiResultStatus)
						{
							case 0x2:   // SCODESNOTFOUND
							case 0x10:  // TRY FAIL
								uiEventStatus = 0x2;
								break;
							case 0x20:  // TRY BUSY
								uiEventStatus = 0x100;
								break;
							default:
								break;
						}
					}
				}
			}
			else
			{
				// Not enough bytes remain for the record, so nothing is read.
				rslt = 1;
			}
			return rslt;
		}		// public uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig) { }

        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // Passes the collected SCode records and latestRHELog to the CSV output.
            logCSV.AddStepResult(this.alEvtLogSCodeList, 0x00);
			logCSV.AddStepResult(this.latestRHELog);
        }		// public override void SetCSVDataRef(ref LogCSVFile logCSV) { }
		
	}		// public class SMARTRDERRLOG : ATATests { }
}		// namespace NorteVex.ATATestSequence { }
