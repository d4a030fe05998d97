/*
 * Runs the SSB log step of a drive test sequence by handing each job to a product-specific helper
 * chosen from m_Hddinfo.ProductType. SAS_OD_H627 drives go to SCSIQualenixSSBLogTest, SATA_JASPER
 * drives go to SCSISJSSBLogTest, and other types get a fallback status or message.
 * ExcuteSSBLogTest reads the log, copies the helper's error totals into this object, turns those
 * totals into a main error code and a code list, builds the message text and saves the binary log.
 * A fresh helper is created for every call, so data passes between calls only through this
 * object's fields, chiefly m_SSBEntrys, m_alBufferRdLong, bIsFoundSnapShot and the totals. For
 * that reason GetSSBLogData must run before JudgeL1MainCode, GetSSBLogText and SaveBinaryLog.
 * SCSISSBLogSecondTest repeats the step under its own step number, adds a serial-number result to
 * ErrCodeOption and writes nothing to the CSV log.
 */
using System;
using System.Collections;          // ArrayList
using System.Windows.Forms;
using AxMSFlexGridLib;
using VelviBex;
using NorteVex;
using SelviNor;
using NorteVex.Common;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// Summary description for SCSISSBLog
	/// </summary>
	public class SCSISSBLogTest : SCSITests
	{
        public byte[]                      m_bBuffer;
        /// <summary>
        /// Filled by the SATA_JASPER path of SetCSVDataRef through a ref argument and then passed
        /// to the CSV log; other product types pass it on as it stands.
        /// </summary>
        public CHSRecord                  m_lastestRHELog;
		/// <summary>
		/// Log entries read by the product helper. It is passed by ref to the text, binary save,
		/// decode and CSV helpers, so all of them work on this one list.
		/// </summary>
		public ArrayList                  m_SSBEntrys        = new ArrayList();
        /// <summary>
        /// Handed to the SATA_JASPER helper together with m_SSBEntrys for ErrorPositionReadLong,
        /// text output, binary save and decode; the SAS_OD_H627 helper is never given it.
        /// </summary>
        public ArrayList                  m_alBufferRdLong   = new ArrayList();
        
        public uint m_uiNumMedia = 0;
        public uint m_uiNumHard = 0;
        public uint m_uiNumRecoverable = 0;
        public uint m_uiNumOther = 0;
        /// <summary>
        /// Per-category error totals copied from the product helper after each read. The
        /// SAS_OD_H627 path sets only RDM, RHE, WHE, RRE and SKE, and SATA_JASPER sets all but SKE;
        /// a total that a path does not set keeps its earlier value.
        /// </summary>
        public long m_lngRDMTotal = 0;
        public long m_lngRHETotal = 0;
        public long m_lngWHETotal = 0;
        public long m_lngRRETotal = 0;
        public long m_lngSKETotal = 0;
        public long m_lngHWETotal = 0;
        public long m_lngSHETotal = 0;
        public long m_lngSRETotal = 0;
        public long m_lngWRETotal = 0;
        /// <summary>
        /// Copied from the SATA_JASPER helper after a read or set by its decode, then passed back
        /// to its text and binary-save methods.
        /// </summary>
        public bool bIsFoundSnapShot = false;

        /// <summary>
        /// Constructor for a live run: stores the I/O object, port and drive info, then calls
        /// InitParam.
        /// </summary>
        public SCSISSBLogTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            InitParam();
		}
        /// <summary>
        /// Sets only the drive info and skips InitParam, so the I/O object and port keep their
        /// defaults.
        /// </summary>
        public SCSISSBLogTest(HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }
        public SCSISSBLogTest()
        { }

        /// <summary>
        /// Reads m_Progress under a lock on this object, matching any writer that locks the same
        /// object.
        /// </summary>
        public override double GetProgress()
		{
			double	TempProg;
            lock (this)
            {
                TempProg = m_Progress;
            }
			return TempProg;
		}

        public override int RunThread()
        {
            return ExcuteSSBLogTest();
        }
        /// <summary>
        /// Returns the raw status from GetSSBLogData, while the step outcome goes to m_iRsltCode.
        /// It is 1 for a normal finish or a read failure, 3 when JudgeL1MainCode asks to stop the
        /// test, and 4 for FMT_FORMAT_DATA.
        /// </summary>
        public virtual int ExcuteSSBLogTest()
        {
			int RtnCot = 0;
			int		readErr		= 0;

            // Resets the step result so codes from an earlier run do not carry over; ErrCodeList
            // needs a new list because JudgeL1MainCode and the failure branch both add to it.
            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrorStepCode = (uint)MassProdErrCode.SSBLOG;
            m_StepResult.ErrCodeList = new ArrayList();

            //Get Log Data
            readErr = GetSSBLogData();

            // Only a zero status means the totals were read, so only then are they judged.
            if (readErr == 0)
            {
                // Judge ErrorCode(L1_MainCode)
                int rtnJgd = JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, readErr);
                // A zero from JudgeL1MainCode lets the sequence go on even when a non-stopping
                // code such as 0x0038 was put in ErrCodeL10_main; ErrCode stays 0 in both
                // outcomes.
                if (rtnJgd == 0)
                {
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = 0x00;   // Next-Step is executed.

                    RtnCot = 1;
                }
                else if (rtnJgd == 1)
                {
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = 0x01;   // Test is terminated.

                    RtnCot = 3;
                }

                // For SATA_JASPER drives, ErrorPositionReadLong gets the entries and
                // m_alBufferRdLong before GetSSBLogText and SaveBinaryLog, which both take that
                // list.
                if (m_Hddinfo.ProductType == HDDInfoStruct.SATA_JASPER)
                {
                    SCSISJSSBLogTest clsObj = new SCSISJSSBLogTest(m_aiTest,
                                                m_piSCSI, m_Hddinfo );
                    clsObj.ErrorPositionReadLong(m_SSBEntrys, m_alBufferRdLong);;
                }

                // GetSSBLogText is called on every branch, with the status cast to uint, so the
                // helper sees the success and failure statuses alike.
                GetSSBLogText(readErr, ref m_strErrMsg);
            }
            else if (readErr == (int)SSBLogErrCode.FMT_FORMAT_DATA)
            {
                // Judge ErrorCode(L1_MainCode)
                m_StepResult.ErrCode = 0;

                m_StepResult.TestStopFlag = 0x00;   // Next-Step is executed.

                // Show Error-Message
                GetSSBLogText(readErr, ref m_strErrMsg);

                RtnCot = 4;
            }
            else
            {
                //Set ErrorCode(L1_MainCode)
                if (readErr == ((int)SSBLogErrCode.FMT_INVALID_COMMAND))
                {
                    // A read failure sets the main code here instead of judging totals. It uses
                    // 0x0811 for FMT_INVALID_COMMAND and 0x0810 for any other status that is
                    // neither zero nor FMT_FORMAT_DATA, and marks the step failed while still
                    // letting the next step run.
                    m_StepResult.ErrCodeL10_main = 0x0811;
                    m_StepResult.ErrCodeList.Add((UInt16)0x0811);
                }
                else
                {
                    m_StepResult.ErrCodeL10_main = 0x0810;
                    m_StepResult.ErrCodeList.Add((UInt16)0x0810);
                }

                m_StepResult.TestStopFlag = 0x00;   // Next-Step is executed.

                m_StepResult.ErrCode = StepCommon.STEP_END_FAIL;

                // Show Error-Message
                GetSSBLogText(readErr, ref m_strErrMsg);

                RtnCot = 1;
            }
            // The main code is appended after any codes added above, so the list ends with
            // ErrCodeL10_main. For a clean read with every total at zero the list holds just
            // 0x0000.
            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
            // TestEndTime is set before SaveBinaryLog so the save receives both timestamps.
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();

            m_iRsltCode = RtnCot;
			return readErr;
        }

		/// <summary>
		/// Chooses the helper by product type, reads entries into m_SSBEntrys through it and copies
		/// the helper's totals back, since the helper is dropped on return. The returned status is
		/// the helper's, or COMPAREFINISHED for SCSI_CAVIAR and every other type.
		/// </summary>
		public int GetSSBLogData()
		{
            int RtnCot = 0;

            switch (m_Hddinfo.ProductType)
            {
                case HDDInfoStruct.SAS_OD_H627:
                    SCSIQualenixSSBLogTest clsQualenixSSBLog = new SCSIQualenixSSBLogTest(m_aiTest,
                                                m_piSCSI, m_Hddinfo );
                    RtnCot = clsQualenixSSBLog.GetSSBLogData(ref m_SSBEntrys);
                    // The four totals that JudgeL1MainCode reads for SAS_OD_H627 are copied here,
                    // plus RDM.
                    m_lngRDMTotal = clsQualenixSSBLog.m_lngRDMTotal;
                    m_lngRHETotal = clsQualenixSSBLog.m_lngRHETotal;
                    m_lngWHETotal = clsQualenixSSBLog.m_lngWHETotal;
                    m_lngRRETotal = clsQualenixSSBLog.m_lngRRETotal;
                    m_lngSKETotal = clsQualenixSSBLog.m_lngSKETotal;
                    break;
                case HDDInfoStruct.SATA_JASPER:
                    SCSISJSSBLogTest clsSJSSBLog = new SCSISJSSBLogTest(m_aiTest,
                                                m_piSCSI, m_Hddinfo );
                    // The JASPER helper gets this step's SaveFilePath before reading; the Qualenix
                    // helper is not given one.
                    clsSJSSBLog.SaveFilePath = this.SaveFilePath;
                    RtnCot = clsSJSSBLog.GetSSBLogData(ref m_SSBEntrys);
                    m_lngRDMTotal = clsSJSSBLog.m_lngRDMTotal;
                    m_lngRHETotal = clsSJSSBLog.m_lngRHETotal;
                    m_lngWHETotal = clsSJSSBLog.m_lngWHETotal;
                    m_lngRRETotal = clsSJSSBLog.m_lngRRETotal;
                    m_lngHWETotal = clsSJSSBLog.m_lngHWETotal;
                    m_lngSHETotal = clsSJSSBLog.m_lngSHETotal;
                    m_lngSRETotal = clsSJSSBLog.m_lngSRETotal;
                    m_lngWRETotal = clsSJSSBLog.m_lngWRETotal;
                    bIsFoundSnapShot = clsSJSSBLog.bIsFoundSnapShot;
                    break;
                case HDDInfoStruct.SCSI_CAVIAR:	
                default:
                    RtnCot = (int)SSBLogErrCode.COMPAREFINISHED;
                    break;
            }

            return RtnCot;
		}

        /// <summary>
        /// Sets usL1ErrCode to a single main code from the totals and adds a code to ErrCodeList
        /// for each category with a positive count. Returns 1 when the test must stop, else 0.
        /// Categories are checked in a fixed priority order, and the first one with a positive
        /// total sets the main code.
        /// </summary>
        public int JudgeL1MainCode(ref UInt16 usL1ErrCode, int uiResult)
        {
            int RtnCot = 0;

            // SAS_OD_H627 priority is RHE, WHE, RRE, SKE, each graded at 1, 2 to 10, 11 to 100 and
            // over 100; only RHE stops the test. Example: RHE 0 and WHE 5 give 0x0062 and return
            // 0, while RHE 12 gives 0x0640 and returns 1 whatever the other totals are.
            if (m_Hddinfo.ProductType == HDDInfoStruct.SAS_OD_H627 )
            {
                if (m_lngRHETotal > 100)
                {
                    usL1ErrCode = 0x0630;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal > 10)
                {
                    usL1ErrCode = 0x0640;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal > 1)
                {
                    usL1ErrCode = 0x0650;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal == 1)
                {
                    usL1ErrCode = 0x0660;
                    RtnCot = 1;
                }
                else if (m_lngWHETotal > 100)
                {
                    usL1ErrCode = 0x0066;
                }
                else if (m_lngWHETotal > 10)
                {
                    usL1ErrCode = 0x0064;
                }
                else if (m_lngWHETotal > 1)
                {
                    usL1ErrCode = 0x0062;
                }
                else if (m_lngWHETotal == 1)
                {
                    usL1ErrCode = 0x0060;
                }
                else if (m_lngRRETotal > 100)
                {
                    usL1ErrCode = 0x0046;
                }
                else if (m_lngRRETotal > 10)
                {
                    usL1ErrCode = 0x0044;
                }
                else if (m_lngRRETotal > 1)
                {
                    usL1ErrCode = 0x0042;
                }
                else if (m_lngRRETotal == 1)
                {
                    usL1ErrCode = 0x0040;
                }
                else if (m_lngSKETotal > 100)
                {
                    usL1ErrCode = 0x0026;
                }
                else if (m_lngSKETotal > 10)
                {
                    usL1ErrCode = 0x0024;
                }
                else if (m_lngSKETotal > 1)
                {
                    usL1ErrCode = 0x0022;
                }
                else if (m_lngSKETotal == 1)
                {
                    usL1ErrCode = 0x0020;
                }
                else
                {
                    // With every total at zero or below, the main code is 0x0000 and the list
                    // below gets nothing.
                    usL1ErrCode = 0x0000;
                }

                //add error code list
                //0630HardWareErrorStandby
                if (m_lngRHETotal > 100)
                {
                    // Unlike the main-code chain, each category below adds its own code
                    // independently. RHE 3 with RRE 200 adds 0x0650 and 0x0046, and the main code
                    // is 0x0650.
                    m_StepResult.ErrCodeList.Add((UInt16)0x0630);
                }
                //0640HardWareError
                else if (m_lngRHETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0640);
                }
                //0650HardWareErrorStandby
                else if (m_lngRHETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0650);
                }
                //0660HardWareError
                else if (m_lngRHETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0660);
                }
                //0066WriteError102Th
                if (m_lngWHETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0066);
                }
                //0064WriteStandby100Th
                else if (m_lngWHETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0064);
                }
                //0062WriteError98Th
                else if (m_lngWHETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0062);
                }
                //0060WriteError96Th
                else if (m_lngWHETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0060);
                }
                //0046ReadError70Th
                if (m_lngRRETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0046);
                }
                //0044ReadStandby68Th
                else if (m_lngRRETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0044);
                }
                //0042ReadError66Th
                else if (m_lngRRETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0042);
                }
                //0040ReadError64Th
                else if (m_lngRRETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0040);
                }
                //0026IllegalError38Th
                if (m_lngSKETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0026);
                }
                //0024IllegalELStandby36Th
                else if (m_lngSKETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0024);
                }
                //0022IllegalError34Th
                else if (m_lngSKETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0022);
                }
                //0020IllegalError32Th
                else if (m_lngSKETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0020);
                }

            }
            else  //SAS CV/SATA
            {
                // For every other product type the order is HWE, SHE, RHE, WHE, RRE, WRE, SRE.
                // HWE, SHE, RHE and WHE stop the test; RRE, WRE and SRE only set a code. Only RHE
                // and SRE are graded by count, and the rest map to one code each. Example: HWE,
                // SHE, RHE and WHE all 0 with RRE 4 gives 0x0038 and returns 0.
                if (m_lngHWETotal > 100)
                {
                    usL1ErrCode = 0x0622;
                    RtnCot = 1;
                }
                else if (m_lngHWETotal > 10)
                {
                    usL1ErrCode = 0x0622;
                    RtnCot = 1;
                }
                else if (m_lngHWETotal > 1)
                {
                    usL1ErrCode = 0x0622;
                    RtnCot = 1;
                }
                else if (m_lngHWETotal == 1)
                {
                    usL1ErrCode = 0x0622;
                    RtnCot = 1;
                }
                else if (m_lngSHETotal > 100)
                {
                    usL1ErrCode = 0x0626;
                    RtnCot = 1;
                }
                else if (m_lngSHETotal > 10)
                {
                    usL1ErrCode = 0x0626;
                    RtnCot = 1;
                }
                else if (m_lngSHETotal > 1)
                {
                    usL1ErrCode = 0x0626;
                    RtnCot = 1;
                }
                else if (m_lngSHETotal == 1)
                {
                    usL1ErrCode = 0x0626;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal > 100)
                {
                    usL1ErrCode = 0x0630;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal > 10)
                {
                    usL1ErrCode = 0x0640;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal > 1)
                {
                    usL1ErrCode = 0x0650;
                    RtnCot = 1;
                }
                else if (m_lngRHETotal == 1)
                {
                    usL1ErrCode = 0x0660;
                    RtnCot = 1;
                }
                else if (m_lngWHETotal > 100)
                {
                    usL1ErrCode = 0x0670;
                    RtnCot = 1;
                }
                else if (m_lngWHETotal > 10)
                {
                    usL1ErrCode = 0x0670;
                    RtnCot = 1;
                }
                else if (m_lngWHETotal > 1)
                {
                    usL1ErrCode = 0x0670;
                    RtnCot = 1;
                }
                else if (m_lngWHETotal == 1)
                {
                    usL1ErrCode = 0x0670;
                    RtnCot = 1;
                }
                else if (m_lngRRETotal > 100)
                {
                    usL1ErrCode = 0x0038;
                }
                else if (m_lngRRETotal > 10)
                {
                    usL1ErrCode = 0x0038;
                }
                else if (m_lngRRETotal > 1)
                {
                    usL1ErrCode = 0x0038;
                }
                else if (m_lngRRETotal == 1)
                {
                    usL1ErrCode = 0x0038;
                }
                else if (m_lngWRETotal > 100)
                {
                    usL1ErrCode = 0x0034;
                }
                else if (m_lngWRETotal > 10)
                {
                    usL1ErrCode = 0x0034;
                }
                else if (m_lngWRETotal > 1)
                {
                    usL1ErrCode = 0x0034;
                }
                else if (m_lngWRETotal == 1)
                {
                    usL1ErrCode = 0x0034;
                }
                else if (m_lngSRETotal > 100)
                {
                    usL1ErrCode = 0x0026;
                }
                else if (m_lngSRETotal > 10)
                {
                    usL1ErrCode = 0x0024;
                }
                else if (m_lngSRETotal > 1)
                {
                    usL1ErrCode = 0x0022;
                }
                else if (m_lngSRETotal == 1)
                {
                    usL1ErrCode = 0x0020;
                }
                else
                {
                    // With no positive total, the main code is left at 0x0000.
                    usL1ErrCode = 0x0000;
                }

                //add error code list
                if (m_lngHWETotal > 100)
                {
                    // As in the SAS_OD_H627 branch, each category adds its own code to the list.
                    // HWE 1 with SRE 50 adds 0x0622 and 0x0024, and 0x0622 is also the main code.
                    m_StepResult.ErrCodeList.Add((UInt16)0x0622);
                }
                else if (m_lngHWETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0622);
                }
                else if (m_lngHWETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0622);
                }
                else if (m_lngHWETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0622);
                }
                if (m_lngSHETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0626);
                }
                else if (m_lngSHETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0626);
                }
                else if (m_lngSHETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0626);
                }
                else if (m_lngSHETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0626);
                }
                //0630HardWareErrorStandby
                if (m_lngRHETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0630);
                }
                //0640HardWareError
                else if (m_lngRHETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0640);
                }
                //0650HardWareErrorStandby
                else if (m_lngRHETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0650);
                }
                //0660HardWareError
                else if (m_lngRHETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0660);
                }
                //0670WriteError
                if (m_lngWHETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0670);
                }
                else if (m_lngWHETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0670);
                }
                else if (m_lngWHETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0670);
                }
                else if (m_lngWHETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0670);
                }
                //0038ReadError
                if (m_lngRRETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0038);
                }
                else if (m_lngRRETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0038);
                }
                else if (m_lngRRETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0038);
                }
                else if (m_lngRRETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0038);
                }
                //0034WriteError
                if (m_lngWRETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0034);
                }
                else if (m_lngWRETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0034);
                }
                else if (m_lngWRETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0034);
                }
                else if (m_lngWRETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0034);
                }
                //0026IllegalError
                if (m_lngSRETotal > 100)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0026);
                }
                else if (m_lngSRETotal > 10)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0024);
                }
                else if (m_lngSRETotal > 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0022);
                }
                else if (m_lngSRETotal == 1)
                {
                    m_StepResult.ErrCodeList.Add((UInt16)0x0020);
                }
                
            }

            return RtnCot;
        }

        /// <summary>
        /// Builds the message for status sts into rtnMsg through the product helper, passing the
        /// entries and, for SATA_JASPER, the buffer list and snapshot flag; other types only get a
        /// not-supported line.
        /// </summary>
        public void GetSSBLogText(int sts, ref System.Text.StringBuilder rtnMsg)
        {
            switch (m_Hddinfo.ProductType)
            {
                case HDDInfoStruct.SAS_OD_H627:
                    SCSIQualenixSSBLogTest clsQualenixSSBLog = new SCSIQualenixSSBLogTest(m_aiTest,
                                                                      m_piSCSI,
                                                                      m_Hddinfo );
                    clsQualenixSSBLog.GetSSBLogText((uint)sts, ref m_SSBEntrys, ref rtnMsg);
                    break;
                case HDDInfoStruct.SATA_JASPER:
                    SCSISJSSBLogTest clsSJSSBLog = new SCSISJSSBLogTest(m_aiTest,
                                                                   m_piSCSI,
                                                                   m_Hddinfo );
                    clsSJSSBLog.GetSSBLogText((uint)sts, ref m_SSBEntrys, m_alBufferRdLong, ref rtnMsg, bIsFoundSnapShot);
                    break;
                case HDDInfoStruct.SCSI_CAVIAR:		//SAS CV (Previous)
                default:
                    rtnMsg.Append("      Not Supported with this drive.\r\n");
                    break;
            }
        }
		/// <summary>
		/// Only SATA_JASPER entries are converted to CSV rows, and that call may also set
		/// m_lastestRHELog through its ref argument. For other types an empty row list is added and
		/// m_lastestRHELog is passed as it stands; both AddStepResult calls are made for every
		/// product type.
		/// </summary>
		public override void SetCSVDataRef(ref LogCSVFile logCSV)
		{
            ArrayList csvDatList = new ArrayList();
            switch (m_Hddinfo.ProductType)
            {
                case HDDInfoStruct.SATA_JASPER:
                    SCSISJSSBLogTest clsSJSSBLog = new SCSISJSSBLogTest(m_aiTest,
                                                                   m_piSCSI,
                                                                   m_Hddinfo);
                    clsSJSSBLog.ConvertEventList(ref m_SSBEntrys, ref csvDatList, ref m_lastestRHELog);
                    break;
                default:
                    break;
            }

            logCSV.AddStepResult(csvDatList, (byte)StepCommon.CODE_AREA_SSBLOG);
            logCSV.AddStepResult(m_lastestRHELog);
		}

        /// <summary>
        /// Writes the step's binary log through the product helper, handing it m_StepResult by ref;
        /// product types other than SAS_OD_H627 and SATA_JASPER write nothing.
        /// </summary>
        public override void SaveBinaryLog()
        {
            switch (m_Hddinfo.ProductType)
            {
                case HDDInfoStruct.SAS_OD_H627:
                    SCSIQualenixSSBLogTest clsQualenixSSBLog = new SCSIQualenixSSBLogTest(m_aiTest,
                                                m_piSCSI, m_Hddinfo );
                    clsQualenixSSBLog.SaveBinaryLog(ref m_SSBEntrys, ref m_StepResult);
                    break;
                case HDDInfoStruct.SATA_JASPER:
                    SCSISJSSBLogTest clsSJSSBLog = new SCSISJSSBLogTest(m_aiTest,
                                                m_piSCSI, m_Hddinfo );
                    clsSJSSBLog.SaveBinaryLog(ref m_SSBEntrys, ref m_StepResult, m_alBufferRdLong, bIsFoundSnapShot);
                    break;
            }
        }

        /// <summary>
        /// Needs at least uiSizeAll bytes left in fs, otherwise it returns 1 and reads nothing.
        /// With enough bytes the helper reads into m_SSBEntrys and m_StepResult, and for
        /// SATA_JASPER also into m_alBufferRdLong and bIsFoundSnapShot, then 0 is returned. Other
        /// product types return 0 without reading, leaving the stream where it was.
        /// </summary>
        public override uint DecodeBinFile(System.IO.FileStream fs,
                                            uint uiSizeAll, uint uiRev, 
                                            uint uiSizeHead, uint uiOrig)
        {
            uint RtnInt = 0;
            BinaryLogFile binLog = new BinaryLogFile();

            if ((fs.Length - fs.Position ) >= uiSizeAll)
            {
                switch (m_Hddinfo.ProductType)
                {
                    case HDDInfoStruct.SAS_OD_H627:
                        SCSIQualenixSSBLogTest clsQualenixSSBLog = new SCSIQualenixSSBLogTest(m_aiTest,
                                                    m_piSCSI, m_Hddinfo );
                        clsQualenixSSBLog.DecodeBinFile(ref m_SSBEntrys, ref m_StepResult, fs, 
                                            uiSizeAll, uiRev, uiSizeHead, uiOrig);
                        break;
                    case HDDInfoStruct.SATA_JASPER:
                        // Decoding uses the drive-info-only constructor, so this path is given no
                        // I/O object or port.
                        SCSISJSSBLogTest clsSJSSBLog = new SCSISJSSBLogTest(m_Hddinfo);
                        clsSJSSBLog.DecodeBinFile(ref m_SSBEntrys, ref m_StepResult, fs, 
                                            uiSizeAll, uiRev, uiSizeHead, uiOrig,
                                            m_alBufferRdLong, ref bIsFoundSnapShot);
                        break;
                }
            }
            else
            {
                RtnInt = 1;
            }

            return RtnInt;
        }
	}

    /// <summary>
    /// Second run of the SSB log step, recorded under its own step number.
    /// </summary>
    public class SCSISSBLogSecondTest : SCSISSBLogTest
    {
        /// <summary>
        /// Besides the base setup, sets StepNumber to EventLog_SSBLog2nd and seeds ErrCodeOption
        /// with it as two uppercase hex digits, so a step number of 10 would become "0A".
        /// </summary>
        public SCSISSBLogSecondTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            InitParam();

            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.EventLog_SSBLog2nd;
            m_StepResult.ErrCodeOption = (m_StepResult.StepNumber).ToString("X2");
        }

        /// <summary>
        /// Follows the same read, judge and message flow as the base method, then writes a
        /// serial-number result into ErrCodeOption and clears the error codes after saving.
        /// </summary>
        public override int ExcuteSSBLogTest()
        {
            int RtnCot = 0;
            int readErr = 0;

            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrorStepCode = (uint)MassProdErrCode.SSBLOG;
            m_StepResult.ErrCodeList = new ArrayList();

            //Get Log Data
            readErr = GetSSBLogData();

            if (readErr == 0)
            {
                // Judge ErrorCode(L1_MainCode)
                int rtnJgd = JudgeL1MainCode(ref m_StepResult.ErrCodeL10_main, readErr);
                if (rtnJgd == 0)
                {
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = 0x00;   // Next-Step is executed.

                    RtnCot = 1;
                }
                else if (rtnJgd == 1)
                {
                    m_StepResult.ErrCode = 0;
                    m_StepResult.TestStopFlag = 0x01;   // Test is terminated.

                    RtnCot = 3;
                }

                if (m_Hddinfo.ProductType == HDDInfoStruct.SATA_JASPER)
                {
                    SCSISJSSBLogTest clsObj = new SCSISJSSBLogTest(m_aiTest,
                                                m_piSCSI, m_Hddinfo);
                    clsObj.ErrorPositionReadLong(m_SSBEntrys, m_alBufferRdLong); ;
                }

                GetSSBLogText(readErr, ref m_strErrMsg);
            }
            else if (readErr == (int)SSBLogErrCode.FMT_FORMAT_DATA)
            {
                // Judge ErrorCode(L1_MainCode)
                m_StepResult.ErrCode = 0;

                m_StepResult.TestStopFlag = 0x00;   // Next-Step is executed.

                // Show Error-Message
                GetSSBLogText(readErr, ref m_strErrMsg);

                RtnCot = 4;
            }
            else
            {
                //Set ErrorCode(L1_MainCode)
                if (readErr == ((int)SSBLogErrCode.FMT_INVALID_COMMAND))
                {
                    m_StepResult.ErrCodeL10_main = 0x0811;
                    m_StepResult.ErrCodeList.Add((UInt16)0x0811);
                }
                else
                {
                    m_StepResult.ErrCodeL10_main = 0x0810;
                    m_StepResult.ErrCodeList.Add((UInt16)0x0810);
                }

                m_StepResult.TestStopFlag = 0x00;   // Next-Step is executed.

                m_StepResult.ErrCode = StepCommon.STEP_END_FAIL;

                // Show Error-Message
                GetSSBLogText(readErr, ref m_strErrMsg);

                RtnCot = 1;
            }
            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

            // Any non-clean outcome, including FMT_FORMAT_DATA (RtnCot 4) or a non-stopping code
            // such as 0x0038, appends eSerNo_Err as two hex digits and sets TestStopFlag to 0x11,
            // replacing the 0x00 or 0x01 set above. A clean run replaces ErrCodeOption with SN_OK
            // as four hex digits. Starting from the two-digit step number, both paths leave four
            // hex digits.
            if ((RtnCot == 4) || (m_StepResult.ErrCode != 0) || (m_StepResult.ErrCodeL10_main != 0))
            {
                m_StepResult.ErrCodeOption += ((byte)MassProdErrCode.eSerNo_Err).ToString("X2");
                m_StepResult.TestStopFlag = 0x11;
            }
            else
            {
                m_StepResult.ErrCodeOption = ((UInt16)MassProdErrCode.SN_OK).ToString("X4");
            }
            // The timestamp and save come after the option string and stop flag are final, so
            // SaveBinaryLog receives them.
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();

            //Serial7-10
            m_StepResult.ErrCodeL10_main = 0;
            // The codes are cleared only after SaveBinaryLog has received them, so later readers
            // of m_StepResult see main code 0 and an empty list.
            m_StepResult.ErrCodeList = new ArrayList();

            m_iRsltCode = RtnCot;
            return readErr;
        }

        /// <summary>
        /// Left empty so this second run adds no rows to the CSV log.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        { }
    }
}
