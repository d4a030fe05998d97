/*
 * Runs one test step that reads the drive's SMART self-test log and records the result as text, a
 * step result code and a binary log record. ExcuteSMARTRDLOGSEC checks the Device/Head register
 * and initializes the device. It unlocks SMART, calls ReadLogSector to fetch and parse the log,
 * then locks SMART again. After that it reads sector 0 into Buf_MBR0, formats text with
 * GetSelfTestLog and saves everything through SaveBinaryLog. The steps share their outcome through
 * uiResultStatus, which the status switch, GetSelfTestLog and the binary record all read.
 * DecodeBinFile reads that record back according to its revision, and SetCSVDataRef reduces the
 * parsed entries to one CSV summary.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;

using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVex.SMARTMODULE;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// Summary description for SMARTRDLOGSEC.
	/// </summary>
	public class SMARTRDLOGSEC : ATATests
	{
        public uint m_uiCheckLogFlag;

        /// <summary>
        /// Header of the parsed log; its Pointer gives the 1-based index of the entry SetCSVDataRef
        /// reports when no entry failed.
        /// </summary>
        public SMARTMODULE.stSMARTLogHeader stSLH;
        public byte[] Buf_MBR0=new byte[0];
        /// <summary>
        /// Parsed self-test log entries. SetParameters and DecodeBinFile size this array at 21; a
        /// successful ReadLogSector replaces it with the parser's result. SetParameters must run
        /// before ExcuteSMARTRDLOGSEC, because SaveBinaryLog reads stSRLS.Length.
        /// </summary>
        public SMARTMODULE.stSelfTestLog[] stSRLS;

        /// <summary>
        /// Step result written as one byte to the binary log: 1 on pass, 3 on failure, or
        /// ASIllegalFlow when no command could be issued.
        /// </summary>
        protected int rslt;
        /// <summary>
        /// Outcome code shared by the whole step: 0 pass, 0x01 a log entry failed the check, 0x02
        /// read failed, 0x04 read hit ASIllegalFlow, 0x10 unlock failed, 0x20 lock failed, 0x40
        /// Device/Head abort, 1 &lt;&lt; 14 DeviceInit returned ASIllegalFlow.
        /// </summary>
        protected UInt32 uiResultStatus;
        /// <summary>
        /// Copied from SMARTTest.uiResultStatus when unlock or lock fails. GetSelfTestLog turns it
        /// into text, and it is stored in the binary record.
        /// </summary>
        protected UInt32 uiSMARTLockStatus;

        /// <summary>
        /// Only this overload stores the port and I/O handles and calls InitParam; the other two
        /// leave them unset.
        /// </summary>
        public SMARTRDLOGSEC( NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
        }

        public SMARTRDLOGSEC(NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }
    
        public SMARTRDLOGSEC()
        {
        }

        /// <summary>
        /// 進捗データ取得メソッド
        /// </summary>
        /// <returns>進捗</returns>
        public override double GetProgress()
        {
            // m_Progress is 0 when ExcuteSMARTRDLOGSEC starts and 1 once it has finished;
            // ReadLogSector receives it by reference in between.
            double Progress = this.m_Progress;
            double ret;
            lock (this)
            {
                ret = Progress;
            }
            return ret;

        }

        /// <summary>
        /// テストスレッド実行
        /// </summary>
        /// <returns></returns>
        public override int RunThread()
        {
            return ExcuteSMARTRDLOGSEC();
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            this.m_uiCheckLogFlag = 0;
            stSLH = new NorteVex.SMARTMODULE.stSMARTLogHeader();
            stSLH.Reset();
            // The array is sized at 21 entries and each entry is reset, so SaveBinaryLog always
            // has an array to write even if the read never succeeds.
            stSRLS = new SMARTMODULE.stSelfTestLog[21];
            for (int i = 0; i < stSRLS.Length; i++)
            {
                stSRLS[i].Reset();
            }
        }

        /// <summary>
        /// SMART Read Log Sector テスト実行
        /// </summary>
        /// <returns>結果</returns>
        public virtual int ExcuteSMARTRDLOGSEC()
        {
            int iRet = (int)NorteVex.Product.ErrorCode.ASNormalEnd;
            string ErrMessage = "";
            m_Progress = 0;
            // The error step code the total result (0xF001) carries when this step fails; the step's own binary log record is 0xF021.
            m_StepResult.ErrorStepCode = 0xf001;
            m_StepResult.ErrCodeList = new System.Collections.ArrayList();

            // When the Device/Head check aborts, DeviceInit is skipped and iRet stays ASNormalEnd;
            // the abort is then caught through eHeadStatus, not iRet.
            NorteVex.Product.ErrorCode eHeadStatus = (NorteVex.Product.ErrorCode)CheckDeviceHead(m_diTest, m_ptAtaIO);
            if (eHeadStatus != NorteVex.Product.ErrorCode.ASErrorAbort)
            {
                iRet = this.DeviceInit();
            }

            // SMART commands are issued only if the head check did not abort and DeviceInit did
            // not return ASIllegalFlow.
            if (iRet != (int)NorteVex.Product.ErrorCode.ASIllegalFlow && eHeadStatus != NorteVex.Product.ErrorCode.ASErrorAbort)
            {
                // SMARTTest receives the same command list by reference, so its commands become
                // part of the history that SaveBinaryLog writes out.
                SMARTTest objSMARTTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref this.m_alCommandLIst);
                objSMARTTest.SecurityLevel = this.SecurityLevel;
                // The log is read and SMART locked again only after a successful unlock.
                if (objSMARTTest.SMARTUnLock(ref ErrMessage) == (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                {
                    iRet = ReadLogSector(ref ErrMessage, ref m_Progress);
                    // A failed lock overrides the status only when the read command itself
                    // succeeded, so a read failure (0x02 or 0x04) is kept. For example, a read
                    // whose log check set 0x01 followed by a lock failure ends as 32 (0x20), which
                    // the switch maps to AbnormalCmd.
                    if (objSMARTTest.SMARTLock(ref ErrMessage) != (int)NorteVex.Product.ErrorCode.ASNormalEnd && iRet == (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                    {
                        uiResultStatus = 32;
                        uiSMARTLockStatus = objSMARTTest.uiResultStatus;
                    }
                }
                else
                {
                    uiResultStatus = 16;
                    uiSMARTLockStatus = objSMARTTest.uiResultStatus;
                }

                // If the status register read after the SMART sequence does not decode to normal
                // end, a soft reset is issued before the step continues.
                if (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                {
                    IssueSoftReset();
                }
            }
            else if (iRet == (int)NorteVex.Product.ErrorCode.ASIllegalFlow)
            {
                // 1 << 14 is 0x4000 (16384), a status kept apart from the low bit codes.
                uiResultStatus = 1 << 14;
            }
            else if (eHeadStatus == NorteVex.Product.ErrorCode.ASErrorAbort)
            {
                uiResultStatus = 0x40;
            }

            // Sector 0 is read and the text log built on every path, including the head-abort and
            // illegal-flow paths.
            this.Read_MBR();
            StringBuilder txtLog = this.GetSelfTestLog();
            m_strErrMsg.Append(txtLog);
            if (m_Hddinfo.ProductType == (ushort)0x0002)
            {
                // The text is indented five spaces per line for this product type. For example,
                // "A\r\nB\r\n" becomes "     A\r\n     B\r\n     " before the final "\r\n".
                // StringBuilder.Replace changes txtLog itself, which is harmless here because
                // m_strErrMsg has already copied it.
                m_strErrMsg_STD.Append("     " + txtLog.Replace("\r\n", "\r\n     "));
                m_strErrMsg_STD.Append("\r\n");
            }

            // Maps uiResultStatus onto rslt and the step-result fields. Failure cases set the stop
            // flag, ErrCode 0x03 and an error code that is also added to ErrCodeList. The two
            // cannot-issue cases set no stop flag.
            switch (uiResultStatus)
            {
                case 0x0000:
                    rslt = 1;
                    break;
                // For 0x01 only the stop flag is set here; ErrCode 0x90 and CheckResultFail were
                // already filled in by ReadLogSector.
                case 0x0001:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    break;
                case 0x0004:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.BusyForLogRead;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 0x0002:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.ASFailForLogRead;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                // 0x08, 0x10 and 0x20 all report AbnormalCmd. After a 0x01 result was overridden
                // by a lock failure, this replaces ErrCodeL10_main, while ErrCodeList keeps both
                // codes.
                case 0x0008:
                case 0x0010:
                case 0x0020:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.AbnormalCmd;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 1 << 14:
                    rslt = (int)NorteVex.Product.ErrorCode.ASIllegalFlow;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.CannotCmd1;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                case 0x0040:
                    rslt = (int)NorteVex.Product.ErrorCode.ASIllegalFlow;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.CannotCmd2;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
                default:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 0x01;
                    m_StepResult.ErrCode = 0x03;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.AbnormalCmd;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    break;
            }
            // TestEndTime and rslt must be set before SaveBinaryLog, which writes both into the
            // record.
            m_Progress = 1;
            m_StepResult.TestEndTime = DateTime.Now;
            this.SaveBinaryLog();
            m_iRsltCode = rslt;
            // The caller receives the command-level iRet; the pass or fail verdict travels in
            // m_iRsltCode.
            return iRet;
        }

        /// <summary>
        /// SMART Read Log Sector(Self-test log) 
        /// </summary>
        /// <param name="txtLog">Test log of command</param>
        /// <param name="Progress"></param>
        /// <returns>結果</returns>
        //======================================================================
        // int ReadLogSector(ref string txtLog, ref double Progress)
        //======================================================================
        /*!
		# Parameters
		- in		string txtLog
		- in/out    double Progress

		# Explanations
		Test sequence SMART Read Log Sector(Self-test log) 
		*/
        //======================================================================
        public int ReadLogSector(ref string txtLog, ref double Progress)
        {
            int iRet = (int)NorteVex.Product.ErrorCode.ASNormalEnd;
            SoftReset objReset = new SoftReset(m_diTest);

            ATASMART objSMART = new ATASMART(m_diTest, m_ptAtaIO, ref this.m_alCommandLIst);
            // The command's wait time is set to the standard wait time before it is issued.
            objSMART.m_WaitTime = objSMART.WaitStandTime;
            // The read is tried up to TestRetryCount times and stops at the first ASNormalEnd. A
            // soft reset follows every failed attempt, including the last one.
            for (int i = 0; i < (int)NorteVex.Product.ErrorCode.TestRetryCount; i++)
            {
                iRet = objSMART.SMARTReadLogSectorIssue();

                if (iRet == (int)NorteVex.Product.ErrorCode.ASNormalEnd)
                {
                    break;
                }
                else
                {
                    objReset.IssueCommand(m_ptAtaIO);
                }
            }

            if (iRet == (int)NorteVex.Product.ErrorCode.ASNormalEnd)
            {
                SMARTMODULE.SMART objCmd = new SMART(m_Hddinfo);
                // The raw read buffer is parsed from offset 0 into entries; the parser also fills
                // its stSLH, which is copied next.
                stSRLS = objCmd.SMARTReadLogSec(objSMART.uiBuffer, 0);
                stSLH = objCmd.stSLH;
                byte FailCount = objCmd.CheckSelfTestLog(stSRLS);

                // A non-zero count from CheckSelfTestLog marks the step failed with ErrCode 0x90
                // and status 0x01, even though the read command succeeded.
                if (FailCount != 0)
                {
                    m_StepResult.ErrCode = 0x90;
                    m_StepResult.ErrCodeL10_main = (ushort)NorteVex.Product.ErrorCode.CheckResultFail;
                    m_StepResult.OptionRunFlag = 0xFF;
                    m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
                    uiResultStatus = 0x01;
                }
 
            }
            else if (iRet == (int)NorteVex.Product.ErrorCode.ASIllegalFlow)
            {
                // ASIllegalFlow from the read is recorded as 0x04, which the caller's switch
                // reports as BusyForLogRead.
                uiResultStatus = 0x0004;
            }
            else
            {
                // Any other read failure after all retries is recorded as 0x02 (ASFailForLogRead).
                uiResultStatus = 0x00002;
            }

            return iRet;
        }

        /// <summary>
        /// Read MBR;
        /// </summary>
        public void Read_MBR()
        {
            NorteVex.ATACommands.ReadSectors objSMART = new ReadSectors(this.m_diTest, this.m_Hddinfo, ref this.m_alCommandLIst);
            // Reads one sector starting at LBA 0.
            objSMART.IssueCommand(this.m_ptAtaIO, (ulong)0, 1);
            Buf_MBR0 = new byte[objSMART.uiBuffer.Length * 2];
            // The sector data is converted by bCastSwapBuffer, and the resulting array, with a
            // length prefix, is what SaveBinaryLog stores.
            Buf_MBR0 = bCastSwapBuffer(objSMART.uiBuffer);
        }

        /// <summary>
        /// Self-test logを取得ます。
        /// </summary>
        /// <returns></returns>
        //======================================================================
        // StringBuilder GetSelfTestLog()
        //======================================================================
        /*!
		# Parameters
		- N/A

		# Return value
		txtLog : log

		# Explanations
		Self-test logを取得ます。
		*/
        //======================================================================
        public StringBuilder GetSelfTestLog()
        {
            StringBuilder txtLog = new StringBuilder();

            // Text is chosen by uiResultStatus. Any value not listed, including 0x08, adds nothing
            // and returns an empty builder.
            switch (uiResultStatus)
            {
                case 0x0000:
                case 0x0001:
                    // For 0 and 0x01 the wording depends on ErrCodeL10_main. Either no error code
                    // or CheckResultFail prints the parsed log; the other codes print a failure
                    // line plus the last five commands.
                    if (m_StepResult.ErrCodeL10_main == (ushort)0 || m_StepResult.ErrCodeL10_main == (ushort)NorteVex.Product.ErrorCode.CheckResultFail)
                    {
                        // The parsed log is formatted only when SMARTSupport equals 0; any other
                        // value prints the not-supported line.
                        if (m_Hddinfo.SMARTSupport == 0)
                        {
                            SMARTMODULE.SMART objCmd = new SMART(m_Hddinfo);
                            objCmd.SecurityLevel = SecurityLevel;
                            txtLog.Append(objCmd.SMARTSelfTestLogOut(stSRLS, stSLH));
                        }
                        else
                        {
                            txtLog.Append("      SMART NOT SUPPORTED!\r\n");
                        }
                    }
                    else if (m_StepResult.ErrCodeL10_main == (ushort)NorteVex.Product.ErrorCode.BusyForLogRead)
                    {
                        txtLog.Append("      SMART Read Log Sector Command busy !!\r\n");
                        txtLog.Append(this.GetCommandHistoryLast5());
                    }
                    else if (m_StepResult.ErrCodeL10_main == (ushort)NorteVex.Product.ErrorCode.ASFailForLogRead)
                    {
                        txtLog.Append("      SMART Read Log Sector Command Fail !!\r\n");
                        txtLog.Append(this.GetCommandHistoryLast5());
                    }
                    else if (m_StepResult.ErrCodeL10_main == (ushort)NorteVex.Product.ErrorCode.AbnormalCmd)
                    {
                        txtLog.Append("      Command Fail !!\r\n");
                        txtLog.Append(this.GetCommandHistoryLast5());
                    }
                    break;
                case 0x0004:
                    txtLog.Append("      SMART Read Log Sector Command busy !!\r\n");
                    txtLog.Append(this.GetCommandHistoryLast5());
                    break;
                case 0x0002:
                    txtLog.Append("      SMART Read Log Sector Command Fail !!\r\n");
                    txtLog.Append(this.GetCommandHistoryLast5());
                    break;
                // Unlock and lock failures are described from uiSMARTLockStatus through
                // SMARTTest.GetSMARTModeChangeLog.
                case 0x0010:
                case 0x0020:
                    SMARTTest objCmd1 = new SMARTTest();
                    txtLog.Append(objCmd1.GetSMARTModeChangeLog(uiSMARTLockStatus));
                    txtLog.Append(this.GetCommandHistoryLast5());
                    break;
                case 1 << 14:
                    txtLog.Append("      Can not issue command. Drive status is busy.\r\n");
                    break;
                case 0x0040:
                    txtLog.Append("      Can not issue command. Device/Head Register is invalid value.\r\n");
                    break;
            }

            return txtLog;
        }

        /// <summary>
        /// バイナリログ保存処理
        /// </summary>
        //======================================================================
        // virtual void SaveBinaryLog()
        //======================================================================
        /*!
		# Parameters


		# Return value
		N/A

		# Explanations
		バイナリログを保存する.
		*/
        //======================================================================
        public override void SaveBinaryLog()
        {
            uint uiSizeHead;
            uint uiSizeBody;
            uint uiSizeOneLog;
            // The record is written in the Rev7 layout. DecodeBinFile must read the fields in this
            // same order.
            uint uiRev = (uint)NorteVex.Product.ProductInformation.Revision.Rev7;

            Common.BinaryLogFile BinFile = new BinaryLogFile();
            // The log file is opened for this drive and port number; the record is written
            // starting at the current stream position.
            FileStream fs = (FileStream)BinFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);

            long iHeadStart = fs.Position;
            long iHeadLength = 0;
            long iBodyLength = 0;

            uiSizeHead = 46;
            uiSizeOneLog = 105;
            // Preliminary body size: a 4-byte count plus 105 bytes per entry, then a 4-byte count
            // plus 24 bytes per command. For 21 entries and 3 commands: 4 + 2205 + 4 + 72 = 2285,
            // so 2331 including the 46-byte header.
            uiSizeBody = (uint)(sizeof(UInt32) + stSRLS.Length * uiSizeOneLog);
            uiSizeBody = (uint)(uiSizeBody + sizeof(UInt32) + m_alCommandLIst.Count * 24);
            BinFile.SaveLogHeader(uiSizeHead + uiSizeBody, (uint)OriginaterCode.SelfTestLog, uiRev, uiSizeHead, fs);

            //ボディデータ保存
            BinFile.WriteByte(m_Status, fs);
            // Fixed fields follow the header, starting with the status byte; DecodeBinFile reads
            // them back in the same sequence.
            BinFile.WriteUInt32(stSLH.ErrorCount, fs);
            BinFile.WriteUInt32(stSLH.Pointer, fs);
            BinFile.WriteByte(m_StepResult.TestStopFlag, fs);
            BinFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            BinFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            BinFile.WriteByte((byte)this.rslt, fs);
            BinFile.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);
            BinFile.WriteByte((byte)m_StepResult.OptionRunFlag, fs);
            BinFile.WriteUInt32(uiResultStatus, fs);
            BinFile.WriteUInt32(uiSMARTLockStatus, fs);
            // Measured from the start of the record, so this length covers the header plus the
            // fixed fields just written.
            iHeadLength = fs.Position - iHeadStart;

            // Size word stored before the entries; DecodeBinFile reads and discards it.
            BinFile.WriteUInt32(uiSizeBody, fs);

            // Every entry is written whatever the outcome; PowerOnHours is stored as 32 bits, the
            // Rev6 and later form.
            for (int i = 0; i < stSRLS.Length; i++)
            {
                BinFile.WriteByte(stSRLS[i].TestNumber, fs);
                BinFile.WriteUInt32(stSRLS[i].PowerOnHours, fs);
                BinFile.WriteByte(stSRLS[i].ExecStatus, fs);
                BinFile.WriteByte(stSRLS[i].FailuerChkPoint, fs);
                BinFile.WriteStrToChars(stSRLS[i].FailChkPointName, 40, fs);
                BinFile.WriteUInt32(stSRLS[i].LBAofFailure, fs);
                BinFile.WriteUInt16(stSRLS[i].ErrStatus, fs);
                BinFile.WriteUInt16(stSRLS[i].ExtErrCode, fs);
                BinFile.WriteUInt32(stSRLS[i].LBAofErrSec, fs);
                BinFile.WriteUInt16(stSRLS[i].PhyCyl, fs);
                BinFile.WriteByte(stSRLS[i].PhyHead, fs);
                BinFile.WriteUInt16(stSRLS[i].PhySec, fs);
                BinFile.WriteUInt16(stSRLS[i].LoopCnt, fs);
                BinFile.WriteByte(stSRLS[i].ServoErrCode, fs);
                BinFile.WriteStrToChars(stSRLS[i].ExecStatMsg, 40, fs);
                BinFile.WriteBuffer(stSRLS[i].VendorSpecArea, fs);
            }

            // The MBR block is stored as a length prefix plus its bytes; readers handle it only
            // from Rev7.
            BinFile.WriteUInt32((uint)Buf_MBR0.Length, fs);
            BinFile.WriteBuffer(Buf_MBR0, fs);

            BinFile.WriteUInt32((uint)this.m_alCommandLIst.Count, fs);
            // Each command history item is a byte[,] written by WriteByteOfTwoDimensions, preceded
            // by the item count.
            for (int i = 0; i < this.m_alCommandLIst.Count; i++)
            {
                byte[,] DataF0 = (byte[,])m_alCommandLIst[i];
                BinFile.WriteByteOfTwoDimensions(DataF0, fs);
            }

            iBodyLength = fs.Position - iHeadStart;

            // The header is rewritten with lengths measured from the stream, replacing the
            // preliminary size passed to SaveLogHeader.
            BinFile.SaveLogHeaderUpDate((uint)iBodyLength, (uint)OriginaterCode.SelfTestLog, uiRev
                , (uint)iHeadLength, fs);

            fs.Close();
        }

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint ret = (uint)NorteVex.Product.ErrorCode.ASNormalEnd;
            NorteVex.Common.BinaryLogFile BinFile = new NorteVex.Common.BinaryLogFile();

            // Fields are parsed only if at least uiSizeAll bytes remain. Otherwise nothing is read
            // and ASNormalEnd is still returned.
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                stSLH = new NorteVex.SMARTMODULE.stSMARTLogHeader();
                stSLH.Reset();
                // Decoding always reads exactly 21 entries, so the record must have been written
                // from a 21-entry array.
                stSRLS = new NorteVex.SMARTMODULE.stSelfTestLog[21];
                for (int i = 0; i < stSRLS.Length; i++)
                {
                    stSRLS[i].Reset();
                }
                //ボディデータ読込み
                m_Status = BinFile.ReadByte(fs);
                stSLH.ErrorCount = BinFile.ReadUInt32(fs);
                stSLH.Pointer = BinFile.ReadUInt32(fs);
                m_StepResult.TestStopFlag = BinFile.ReadByte(fs);
                m_StepResult.TestStartTime = BinFile.ReadDateTime(fs);
                m_StepResult.TestEndTime = BinFile.ReadDateTime(fs);

                // Fields appear by revision: Rev1 adds result, error code and option flag; Rev2
                // the result status; Rev4 the lock status.
                if (uiRev >= (uint)NorteVex.Product.ProductInformation.Revision.Rev1)
                {
                    m_iRsltCode = BinFile.ReadByte(fs);
                    m_StepResult.ErrCodeL10_main = BinFile.ReadUInt16(fs);
                    m_StepResult.OptionRunFlag = BinFile.ReadByte(fs);
                }
                if (uiRev >= (uint)NorteVex.Product.ProductInformation.Revision.Rev2)
                {
                    uiResultStatus = BinFile.ReadUInt32(fs);
                }
                if (uiRev >= (uint)NorteVex.Product.ProductInformation.Revision.Rev4)
                {
                    this.uiSMARTLockStatus = BinFile.ReadUInt32(fs);
                }
                // Skips the stored body size word.
                BinFile.ReadUInt32(fs);
                for (int i = 0; i < stSRLS.Length; i++)
                {
                    stSRLS[i].TestNumber = BinFile.ReadByte(fs);
                    // Before Rev6, PowerOnHours was stored in 16 bits.
                    if (uiRev < (uint)NorteVex.Product.ProductInformation.Revision.Rev6)
                    {
                        stSRLS[i].PowerOnHours = BinFile.ReadUInt16(fs);
                    }
                    else
                    {
                        stSRLS[i].PowerOnHours = BinFile.ReadUInt32(fs);
                    }
                    stSRLS[i].ExecStatus = BinFile.ReadByte(fs);
                    stSRLS[i].FailuerChkPoint = BinFile.ReadByte(fs);
                    stSRLS[i].FailChkPointName = BinFile.ReadCharsToStr(40, fs);
                    stSRLS[i].LBAofFailure = BinFile.ReadUInt32(fs);
                    // Both codes are written as UInt16 but are cast to byte here, so only their
                    // low 8 bits are kept.
                    stSRLS[i].ErrStatus = (byte)BinFile.ReadUInt16(fs);
                    stSRLS[i].ExtErrCode = (byte)BinFile.ReadUInt16(fs);
                    stSRLS[i].LBAofErrSec = BinFile.ReadUInt32(fs);
                    stSRLS[i].PhyCyl = BinFile.ReadUInt16(fs);
                    stSRLS[i].PhyHead = BinFile.ReadByte(fs);
                    stSRLS[i].PhySec = BinFile.ReadUInt16(fs);
                    stSRLS[i].LoopCnt = BinFile.ReadUInt16(fs);
                    stSRLS[i].ServoErrCode = BinFile.ReadByte(fs);
                    stSRLS[i].ExecStatMsg = BinFile.ReadCharsToStr(40, fs);

                    // The 15-byte vendor-specific area exists only from Rev5.
                    if (uiRev >= (uint)NorteVex.Product.ProductInformation.Revision.Rev5)
                    {
                        stSRLS[i].VendorSpecArea = BinFile.ReadBytes(15, fs);
                    }
                }

                // The MBR block precedes the command history in the file. Both blocks are optional
                // by revision (Rev7 and Rev3), so this read order must stay the same.
                if (uiRev >= (uint)NorteVex.Product.ProductInformation.Revision.Rev7)
                {
                    Buf_MBR0 = new byte[BinFile.ReadUInt32(fs)];
                    Buf_MBR0 = BinFile.ReadBytes(Buf_MBR0.Length, fs);
                }

                if (uiRev >= (uint)NorteVex.Product.ProductInformation.Revision.Rev3)
                {
                    Int32 DataCount = (int)BinFile.ReadUInt32(fs);
                    for (int i = 0; i < DataCount; i++)
                    {
                        byte[,] DataF0 = BinFile.ReadByteOfTwoDimensions(fs);
                        // Decoded commands are appended to m_alCommandLIst without clearing it
                        // first.
                        this.m_alCommandLIst.Add(DataF0);
                    }

                }
               
            }


            return ret;
        }

        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {

            SMARTSelfTestLogCSVData data = new SMARTSelfTestLogCSVData();

            // A Pointer of 0 means there is no log to summarize. A non-zero Pointer must lie
            // between 1 and stSRLS.Length, because it is used as a 1-based index.
            if (stSLH.Pointer != 0)
            {
                int FailFlag = 0;
                int FailCnt = 0;
                uint POH = 0;
                for (int i = 0; i < stSRLS.Length; i++)
                {
                    if (stSRLS[i].ExecStatus != 0)
                    {
                        // Among entries with a non-zero ExecStatus, this picks the one with the
                        // largest PowerOnHours compared as ushort. Because of >=, a tie goes to
                        // the later index: entries 2 and 5, both at 100 hours, select 5.
                        if ((ushort)stSRLS[i].PowerOnHours >= POH)
                        {
                            FailFlag = 1;
                            FailCnt = i;
                            POH = stSRLS[i].PowerOnHours;
                        }
                    }
                }

                if (FailFlag == 0)
                {
                    // With no failed entry, the entry at Pointer - 1 is reported as passed. For
                    // example, Pointer 3 reads index 2, and test number 10 gives "0A_DST Pass".
                    string msg = stSRLS[stSLH.Pointer - 1].TestNumber.ToString("X2");
                    data.DST_MSG = msg + "_DST Pass";
                    data.DST_STAT = stSRLS[stSLH.Pointer - 1].ExecStatus;
                    data.DST_SEG = stSLH.Pointer;
                    data.DST_POH = stSRLS[stSLH.Pointer - 1].PowerOnHours;
                    data.DST_LBA = (ushort)stSRLS[stSLH.Pointer - 1].LBAofFailure;
                }
                else
                {
                    string msg = stSRLS[FailCnt].TestNumber.ToString("X2");
                    data.DST_MSG = msg + "_" + stSRLS[FailCnt].ExecStatMsg;
                    data.DST_STAT = stSRLS[FailCnt].ExecStatus;
                    // The segment is reported 1-based, so index 4 is reported as 5; the LBA is
                    // truncated to 16 bits.
                    data.DST_SEG = (ulong)(FailCnt + 1);
                    data.DST_POH = stSRLS[FailCnt].PowerOnHours;
                    data.DST_LBA = (ushort)stSRLS[FailCnt].LBAofFailure;
                }
            }
            else
            {
                // When Pointer is 0, a fixed placeholder row with zero values is reported.
                data.DST_MSG = "No Self-Test Log";
                data.DST_STAT = 0x00;
                data.DST_SEG = 0;
                data.DST_POH = 0;
                data.DST_LBA = 0;
            }

            logCSV.AddStepResult(data);
        }
	    }
}
