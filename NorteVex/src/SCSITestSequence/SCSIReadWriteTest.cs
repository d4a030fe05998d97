/*
 * Runs drive read/write test loops through the SCSICommand held in cmd and turns each run into a
 * step result, a text report and a binary log record. The loops walk LBAs sequentially, at random,
 * between the two ends, outward from the middle, or in growing strokes from the start. Each
 * Execute method clears its message buffer and loops until CheckTestEnd reports a time limit, a
 * cycle limit or the end LBA. Inside the loop it classifies every command status, breaking on busy
 * or unknown status or once the error count reaches m_ulMaxError. A switch on uiResultStatus then
 * sets rslt, TestStopFlag and an ErrCodeOption code, and SaveBinaryLog writes fields in the order
 * DecodeBinFile reads them back. Error rows build up in m_ErrInfo and m_strErrMsg through
 * ErrorCheck and SetErrorInfo, which read sense data from cmd, so SetCommand must run before any
 * Execute method.
 */
namespace NorteVex.SCSITestSequence
{
    using NorteVex.Common;
    using NorteVex.SCSICommands;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Builds on SCSITests, whose fields (LBA range, block count, error table, step result, cycle
    /// counters) hold the state every loop here reads and updates.
    /// </summary>
    public class SCSIReadWriteTest : SCSITests
    {
        /// <summary>
        /// EStatus code of the last run (OK, NG or Unable2Command), copied into m_iRsltCode at the
        /// end of each Execute method.
        /// </summary>
        protected int rslt;
        /// <summary>
        /// Seek-mode codes passed to CheckTestEnd. Any value other than 1 to 4 makes it stop when
        /// the LBA passes m_ulEndLBA instead of on the cycle count.
        /// </summary>
        protected const int SEQUENTIAL_SEEK = 0;
        protected const int RANDOM_SEEK = 1;
        protected const int FULLSTROKE_SEEK = 2;
        protected const int BUTTERFLY_SEEK = 3;
        protected const int CRESCENDO_SEEK = 4;

        /// <summary>
        /// Re-created and seeded from the clock tick count at the start of ExecuteReadWriteTest and
        /// ExecuteReadWriteCompTest, so random positions differ between runs.
        /// </summary>
        protected RandomGenerater RndG;
        /// <summary>
        /// CmdRWResult value naming why the last loop stopped. A value of 0 takes the OK branch of
        /// each result switch. It is written to the binary log and read back from it.
        /// </summary>
        protected uint uiResultStatus;
        /// <summary>
        /// LBA and block count of the most recent command. The busy, compare and timeout report
        /// lines use them, and both are saved in the binary log.
        /// </summary>
        protected ulong ulLastLBA;
        protected int iLastBlock;
        /// <summary>
        /// Command issued by every test loop. SetErrorInfo reads its sense key, code, qualifier and
        /// error LBA, and GetRWCommandOptErrCode maps its type name to an option code.
        /// </summary>
        protected SCSICommand cmd;
        /// <summary>
        /// Second command issued by ExecuteReadWriteCompTest, whose buffer is compared with the one
        /// cmd carried.
        /// </summary>
        protected SCSICommand CompCmd;

        /// <summary>IssueCommand results: the ASPI status of the command (0 done, 4 error, E5h busy).</summary>
        public enum CmdStatus
        {
            Good = 0,
            Error = 0x04,
            Busy = 0xE5,
        }

        /// <summary>Why a read/write loop stopped; 0 (none of these) means it ran to its end.</summary>
        public enum CmdRWResult : uint
        {
            /// <summary>
            /// Values run from 1 to 6 in declaration order and are stored as a 32-bit field in the
            /// binary log, so inserting or reordering members changes how saved logs decode.
            /// </summary>
            CompareError = 1,
            CommandError,
            Busy,
            Others,
            Timeout,
            Unable2Command,
        }

        /// <summary>Step result codes (rslt).</summary>
        public enum EStatus
        {
            /// <summary>
            /// Stored in rslt and then in m_iRsltCode; the value 1 is the only passing result.
            /// </summary>
            OK = 1,
            NG = 3,
            Unable2Command = 5,
        }

        /// <summary>GetCommandHistory format: every entry of the history.</summary>
        public enum MsgFormat
        {
            MsgAll = 0,
        }

        /// <summary>
        /// Puts the base test state into its defaults, including the sense table, so error rows can
        /// be formatted even before SetParameters runs.
        /// </summary>
        public SCSIReadWriteTest()
        {
            this.InitParam();
        }

        /// <summary>
        /// Must be called before any Execute method, because the loops, SetErrorInfo and the
        /// option-code lookup all go through this command.
        /// </summary>
        public void SetCommand(SCSICommand cmdLocal)
        {
            cmd = cmdLocal;
        }

        /// <summary>
        /// Clears the LBA range, block count, error limit and repair counters, sets
        /// m_iRepairLogFlag to 1, and replaces the message builder and sense table. Sense messages
        /// come from the SCErr.txt table loaded by SetSenseTable.
        /// </summary>
        public override void InitParam()
        {
            base.m_ulStartLBA = 0;
            base.m_ulEndLBA = 0;
            base.m_iBlock = 0;
            base.m_ulMaxError = 0;
            base.m_ulCurLBA = 0;
            base.m_ulLBA = 0;
            base.m_iRsltCode = 0;
            base.m_iRepairFlag = 0;
            base.m_iRepairLogFlag = 1;
            base.m_ulCurRepair = 0;
            base.m_ulMaxRepair = 0;
            base.m_strErrMsg = new StringBuilder();
            base.m_snsTable = new SenseTable();
            base.SetSenseTable(ref base.m_snsTable, "SCErr.txt");
        }

        /// <summary>
        /// Upper bound on the per-command block count accepted by SetParameters; overriding it
        /// changes the clamp there.
        /// </summary>
        public virtual int GetMaxSectorCount()
        {
            return 128;
        }

        /// <summary>
        /// Copies a test condition into the base state and fills defaults for zero values. A sector
        /// count of 0, or one above GetMaxSectorCount, uses the maximum: with 128, a request of 256
        /// becomes 128 while 64 stays 64. An end LBA of 0 becomes the drive's MaxLBA, and an error
        /// limit of 0 becomes 5. The method also enables logging.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            int iMaxSec = 128;
            // The initial 128 is replaced by the overridable maximum before the clamp.
            iMaxSec = this.GetMaxSectorCount();
            if ((TestCondition.SectorCount == 0) || (TestCondition.SectorCount > iMaxSec))
            {
                base.SetBlock(iMaxSec);
            }
            else
            {
                base.SetBlock(TestCondition.SectorCount);
            }
            base.SetStartLBA(TestCondition.Start_LBA);
            if (TestCondition.End_LBA == 0L)
            {
                TestCondition.End_LBA = base.m_Hddinfo.MaxLBA;
            }
            base.SetEndLBA(TestCondition.End_LBA);
            if (TestCondition.ErrorLimit == 0)
            {
                TestCondition.ErrorLimit = 5;
            }
            base.SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
            // The cycle limit is also written into the binary log by SaveBinaryLog.
            base.MaxCycle = TestCondition.TestCycle;
            base.m_IsEnableLog = true;
        }

        /// <summary>
        /// Records cmd's sense data into slot ulErrNum of m_ErrInfo and appends one formatted row
        /// to m_strErrMsg. The row holds the error LBA right-aligned in 12 characters, then key,
        /// code and qualifier as two-digit hex, then the sense table's message. The column header
        /// is added only before slot 0. Returns the drive-reported error LBA, which the sequential
        /// loops use to resume one LBA past the failure.
        /// </summary>
        protected override ulong ErrorCheck(ulong ulErrNum, string strErrConts)
        {
            ulong iSaveLocalLBA = 0;
            // The count is cast to int to index m_ErrInfo. The loops stop counting once it reaches
            // m_ulMaxError, which bounds the index.
            int iErrNum = (int)ulErrNum;
            iSaveLocalLBA = this.SetErrorInfo(ref base.m_ErrInfo[iErrNum]);
            if (iErrNum == 0)
            {
                base.m_strErrMsg.Append("    [     LBA    ] KY:CD:QL:                 Comment             \r\n");
            }
            // For example, LBA 1234 with sense bytes 03:11:00 gives "    [        1234] 03:11:00:
            // " followed by the table message.
            base.m_strErrMsg.Append("    [" + base.m_ErrInfo[iErrNum].ErrorLBA.ToString().PadLeft(12, ' ') + "]");
            base.m_strErrMsg.Append(" " + base.m_ErrInfo[iErrNum].ErrCode0.ToString("X2") + ":");
            base.m_strErrMsg.Append(base.m_ErrInfo[iErrNum].ErrCode1.ToString("X2") + ":");
            base.m_strErrMsg.Append(base.m_ErrInfo[iErrNum].ErrCode2.ToString("X2") + ": ");
            base.m_strErrMsg.Append(base.m_snsTable.GetSenseMessage(base.m_ErrInfo[iErrNum].ErrCode0, base.m_ErrInfo[iErrNum].ErrCode1, base.m_ErrInfo[iErrNum].ErrCode2));
            base.m_strErrMsg.Append("\r\n");
            return iSaveLocalLBA;

        }

 
        /// <summary>
        /// Classifies one command status for ExecuteReadWriteCompTest. Returns 1 when the loop must
        /// stop and 0 when it may go on. An error status counts toward m_ulMaxError, while a busy
        /// or unrecognised status stops at once. Every stopping path sets rslt to NG, TestStopFlag
        /// to 17 and uiResultStatus to the matching CmdRWResult. ulErrLBA receives the drive's
        /// error LBA only for a real command error.
        /// </summary>
        private int JudgeCommandResult( int sts,ref ulong ulErrNum, string ErrMsg, ref ulong ulErrLBA  ) 
        {
            int iRtnValue = 0;
            int iSts = sts;

            switch (iSts)
            {
                case (int)CmdStatus.Error:
                    // Every error, including a compare mismatch, copies WaitStandTime into the
                    // command's m_WaitTime before it is counted.
                    this.cmd.m_WaitTime = this.cmd.WaitStandTime;
                    // Compare mismatches are counted without calling ErrorCheck, so no sense row
                    // or message line is added for them. With m_ulMaxError 5, the fifth counted
                    // error returns 1 with CompareError.
                    if (ErrMsg == "Compare Error" || ErrMsg == "Compare DataLen Error")
                    {
                        ulErrNum = ulErrNum + 1L;
                        if (ulErrNum >= base.m_ulMaxError) {
                            rslt = (int)EStatus.NG;
                            base.m_StepResult.TestStopFlag = 17;
                            this.uiResultStatus = (uint)CmdRWResult.CompareError;
                            iRtnValue = 1;
                        }
                    }
                    else
                    {
                        // A command error records its sense row first, at the index before the
                        // count rises, then stops once the count reaches the limit.
                        ulErrLBA = this.ErrorCheck(ulErrNum, ErrMsg);
                        ulErrNum = ulErrNum + 1L;

                        if (ulErrNum >= base.m_ulMaxError)
                        {
                            rslt = (int)EStatus.NG;
                            base.m_StepResult.TestStopFlag = 17;
                            this.uiResultStatus = (uint)CmdRWResult.CommandError;
                            iRtnValue = 1;
                        }

                    }
                    break;
                case (int)CmdStatus.Busy:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    this.uiResultStatus = (uint)CmdRWResult.Busy;
                    iRtnValue = 1;
                    break;
                // Good leaves every output untouched and returns 0.
                case (int)CmdStatus.Good:
                    break;
                default:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    this.uiResultStatus = (uint)CmdRWResult.Others;
                    iRtnValue = 1;
                    break;
            }
            return iRtnValue;
        }

        /// <summary>
        /// Issues cmd over the configured LBA range, either sequentially (seekMode 0) or at random
        /// positions (seekMode 1). Command errors are counted up to m_ulMaxError; busy or unknown
        /// status stops the loop at once. Returns the status of the last command issued, not the
        /// pass/fail result, which goes to rslt and m_iRsltCode.
        /// </summary>
        public int ExecuteReadWriteTest(int seekMode)
        {
            ulong ulSaveLBA = 0; 
            ulong ulErrNum = 0;
            int iBlock;
            int iCmdStatus = 0;
            int iTEnd = 0;  
            uint uiBlockLen;
            ModeSense modeSense;

            base.m_iRsltCode = 0;
            base.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_RWTest;
            base.m_StepResult.ErrCodeL10_main = 0;

            RndG = new RandomGenerater();
            RndG.initRandomValue((ulong)DateTime.Now.Ticks);
            base.m_strErrMsg = new StringBuilder();
            base.m_startTime = base.m_StepResult.TestStartTime;
            base.m_ulLBA = base.m_ulStartLBA;
            iBlock = base.m_iBlock;

            // The block length sent with each command comes from a MODE SENSE reply. Bytes 9, 10
            // and 11 form a 24-bit big-endian value, so 00 02 00 gives 512. A non-zero return
            // falls back to 0x200, which is also 512.
            modeSense = new ModeSense(base.m_aiTest, base.m_piSCSI);
            if (modeSense.IssueCommand(3, 0, 0xff) == 0)
            {
                uiBlockLen = (uint)((((modeSense.m_byBuff[9] * 65536) + (modeSense.m_byBuff[10] * 256)) + modeSense.m_byBuff[11]));
            }
            else
            {
                uiBlockLen = 0x200;
            } 
           
            while ((iTEnd = this.CheckTestEnd(seekMode)) == 0)
            {
                // Shortens the last transfer so it stays within m_ulEndLBA. Example: end 1000, LBA
                // 990, block 128 gives 990+127 > 1000, so the block becomes 10 and covers 990 to
                // 999. The next pass at 1000 computes 0, which is raised to 1. The LBA then
                // reaches 1001, and CheckTestEnd stops the loop and sets the LBA back to 1000.
                if ((ulong)((long)this.m_ulLBA + iBlock - 1L) > this.m_ulEndLBA)
                {
                    iBlock = (int)(this.m_ulEndLBA - this.m_ulLBA);
                    if (iBlock == 0)
                    {
                        iBlock = 1;
                    }
                }

                // The LBA and size of this command are kept for the busy and timeout report lines
                // even when the command fails.
                iCmdStatus = this.cmd.IssueCommand(this.m_ulLBA, iBlock, uiBlockLen);
                ulLastLBA = this.m_ulLBA;
                iLastBlock = iBlock;
                if (iCmdStatus != (int)CmdStatus.Good)
                {
                    if (iCmdStatus == (int)CmdStatus.Error)
                    {
                        // The returned error LBA is kept so the sequential step below can resume
                        // right after it.
                        ulSaveLBA = ErrorCheck(ulErrNum, "");
                        ulErrNum++;
                        if (ulErrNum >= base.m_ulMaxError)
                        {
                            rslt = (int)EStatus.NG;
                            this.uiResultStatus = (uint)CmdRWResult.CommandError;
                            base.m_StepResult.TestStopFlag = 17;
                            break;
                        }
                    }
                    else if (iCmdStatus == (int)CmdStatus.Busy)
                    {
                        // Busy and unknown status break without touching rslt; the switch after
                        // the loop sets it.
                        this.uiResultStatus = (uint)CmdRWResult.Busy;
                        break;
                    }
                    else
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Others;
                        break;
                    }
                }

                // A random step picks start + (end - start) * r, truncated, and restores the full
                // block count. For start 0, end 1000 and r 0.25, the next LBA is 250. currentCycle
                // counts random commands for CheckTestEnd.
                if (seekMode == RANDOM_SEEK)
                {
                    ulong ulRndOffset = (ulong)((double)(base.m_ulEndLBA - base.m_ulStartLBA) * (double)RndG.GetDoubleRndNum());
                    this.m_ulLBA = base.m_ulStartLBA + ulRndOffset;
                    iBlock = base.m_iBlock;
                    base.currentCycle++;
                }
                else if (iCmdStatus != (int)CmdStatus.Good)
                {
                    // After a counted error the scan restarts one LBA past the one the drive
                    // reported. A failure reported at 5000 resumes at 5001, not after the whole
                    // block.
                    this.m_ulLBA = ulSaveLBA + 1L;
                }
                else
                {
                    this.m_ulLBA = this.m_ulLBA + (ulong)iBlock;
                }
            }

            GC.Collect();

            // A timeout ends the loop through the loop condition rather than a break, so its
            // reason is set here and replaces whatever uiResultStatus held.
            if (iTEnd == 2)
            {
                this.uiResultStatus = (uint)CmdRWResult.Timeout;
            }

            // Each failure branch sets rslt to NG and TestStopFlag to 17 and appends a two-digit
            // hex option code to ErrCodeOption. The default branch, reached with status 0 when the
            // loop simply ran out, marks OK and replaces ErrCodeOption with "0000".
            switch (this.uiResultStatus)
            {
                case (uint)CmdRWResult.CommandError:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    // The option code depends on the command's type and on the last status
                    // returned, as mapped by GetRWCommandOptErrCode.
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    break;
                case (uint)CmdRWResult.Busy:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      Busy Time Out.\r\n");
                    this.m_strErrMsg.Append("      LBA = " + this.m_ulLBA.ToString("") + "  / Number of read block = " + iBlock.ToString("") + "\r\n");
                    break;
                case (uint)CmdRWResult.Timeout:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    // E1 marks a timeout, and GetRWTestLog checks for it to print the time-limit
                    // message.
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + ((byte)0xE1).ToString("X2");
                    this.m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                    base.m_StepResult.ErrCode = 114;
                    // The timeout row copies cmd's current sense data into the next free slot but
                    // prints ulLastLBA, the last LBA issued, not the drive's error LBA. Raising
                    // ulErrNum afterwards makes this row part of m_ulErrNum, so SaveBinaryLog and
                    // GetRWTestLog include it.
                    this.SetErrorInfo(ref base.m_ErrInfo[ulErrNum]);
                    if (ulErrNum == 0)
                    {
                        // The LastLBA header appears only when no earlier error row has already
                        // printed the LBA header.
                        this.m_strErrMsg.Append("   [   LastLBA  ] KY:CD:QL:                 Comment             \r\n");
                    }
                    this.m_strErrMsg.Append("    [" + this.ulLastLBA.ToString().PadLeft(12, ' ') + "]");
                    this.m_strErrMsg.Append(" " + this.m_ErrInfo[ulErrNum].ErrCode0.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode1.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode2.ToString("X2") + ": ");
                    this.m_strErrMsg.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[ulErrNum].ErrCode0, this.m_ErrInfo[ulErrNum].ErrCode1, this.m_ErrInfo[ulErrNum].ErrCode2));
                    this.m_strErrMsg.Append("\r\n");
                    ulErrNum++;
                    break;
                case (uint)CmdRWResult.Others:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                    this.m_strErrMsg.Append(this.GetCommandHistory((int)MsgFormat.MsgAll) + "\r\n");
                    break;
                default:
                    rslt = (int)EStatus.OK;
                    base.m_StepResult.TestStopFlag = 0;
                    base.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;
            }
            // The error count is published before SaveBinaryLog, which sizes and writes the error
            // entries from m_ulErrNum.
            base.m_ulErrNum = ulErrNum;
            if (base.m_IsEnableLog)
            {
                this.SaveBinaryLog();
            }
            this.m_iRsltCode = this.rslt;
            return iCmdStatus; 
        }

        /// <summary>
        /// Compares data written by cmd with what CompCmd returns, over a sequential walk (seekMode
        /// 0) or a random one (any other value). With CompMode 1, a first CompCmd at the same LBA
        /// supplies the data and its buffer is handed to cmd. Otherwise cmd's buffer is filled with
        /// 0xFF. cmd is then issued, CompCmd is issued at the same LBA, and CompCmd's buffer is
        /// compared byte by byte with the one cmd carried. Every status goes through
        /// JudgeCommandResult, and a return of 1 breaks the loop.
        /// </summary>
        public int ExecuteReadWriteCompTest(int seekMode,int CompMode)
        {
            ulong ulSaveLBA = 0;
            ulong ulErrNum = 0;
            ulong ulErrLBA = 0;
            int iCmdStatus = 0;
            int iTEnd = 0;    
            uint uiBlockLen;
            byte[] abyReadBuff = new byte[0];
            byte[] abyCompBuff = new byte[0];

            base.m_startTime = base.m_StepResult.TestStartTime;

            RndG = new RandomGenerater();
            RndG.initRandomValue((ulong)DateTime.Now.Ticks);

            base.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_RWTest;
            base.m_StepResult.ErrCodeL10_main = 0;
            base.m_strErrMsg = new StringBuilder();

            base.m_ulLBA = base.m_ulStartLBA;
            int iBlock = base.m_iBlock;
            ModeSense modeSense = new ModeSense(base.m_aiTest, base.m_piSCSI);
            // Same block-length rule as ExecuteReadWriteTest: bytes 9 to 11 of the reply, or 512
            // if the command fails.
            if (modeSense.IssueCommand(3, 0, 0xff) == 0)
            {
                uiBlockLen = (uint)((((modeSense.m_byBuff[9] * 65536) + (modeSense.m_byBuff[10] * 256)) + modeSense.m_byBuff[11]));
            }
            else
            {
                uiBlockLen = 0x200;
            }   
          
            while ((iTEnd = this.CheckTestEnd(seekMode)) == 0)
            {
                // Same end clamp as ExecuteReadWriteTest, plus a pin for an LBA that has already
                // passed m_ulEndLBA.
                if ((ulong)((long)this.m_ulLBA + iBlock - 1L) > this.m_ulEndLBA)
                {
                    iBlock = (int)(this.m_ulEndLBA - this.m_ulLBA);
                    if (iBlock == 0)
                    {
                        iBlock = 1;
                    }
                    // When the LBA is past m_ulEndLBA, the unsigned difference wraps, and its cast
                    // to int is negative for a small overshoot. The transfer is then pinned to the
                    // last LBA with one block.
                    if (iBlock < 0)
                    {
                        this.m_ulLBA = this.m_ulEndLBA;
                        iBlock = 1;
                    }
                }
                // Recorded before any command is sent, so busy and compare report lines name this
                // transfer.
                this.ulLastLBA = this.m_ulLBA;
                this.iLastBlock = iBlock;
                if (CompMode == 1)
                {

                    // The first CompCmd status is judged, and a stop breaks the loop before cmd is
                    // issued.
                    iCmdStatus = this.CompCmd.IssueCommand(this.m_ulLBA, iBlock, uiBlockLen);
                    if(this.JudgeCommandResult(iCmdStatus,ref ulErrNum, "",ref ulSaveLBA) != 0)
                    {
                        break;
                    }
                    // cmd takes CompCmd's buffer as its data for this transfer.
                    cmd.m_byBuff = CompCmd.m_byBuff;
                }
                else
                {
                    cmd.SetDataBuffer(0xFF, iBlock); 
                }
                // iCmdStatus stays 0 after the fill branch, so the write step runs. This relies on
                // CmdStatus.Good being 0, which matches the iCmdStatus == 0 test in the full-stroke
                // test.
                if (iCmdStatus == (int)CmdStatus.Good)
                {
                    // abyReadBuff keeps a reference to the array cmd carries when it is issued.
                    // Arrays are not copied by assignment, so the comparison below reads that same
                    // array after CompCmd has run.
                    abyReadBuff = cmd.m_byBuff;
                    iCmdStatus = this.cmd.IssueCommand(this.m_ulLBA, iBlock, uiBlockLen);
                    if (this.JudgeCommandResult(iCmdStatus, ref ulErrNum, "", ref ulSaveLBA) != 0)
                    {                    
                        break;
                    }
                }
                // The second CompCmd runs only after cmd returned Good.
                if (iCmdStatus == (int)CmdStatus.Good)
                {

                    iCmdStatus = CompCmd.IssueCommand(this.m_ulLBA, iBlock, uiBlockLen);
                    if (this.JudgeCommandResult(iCmdStatus, ref ulErrNum, "", ref ulSaveLBA) != 0)
                    {
                        // On a stop at this point, cmd is replaced by CompCmd, so the result
                        // switch takes the option code from CompCmd's type. The field keeps
                        // pointing at CompCmd after the method returns.
                        cmd = CompCmd;
                        break;
                    }
                }
                if (iCmdStatus == (int)CmdStatus.Good)
                {
                    bool bCompRslt = true;
                    abyCompBuff = CompCmd.m_byBuff;
                    // Buffers of different lengths count as one compare error without a byte scan.
                    if (abyReadBuff.Length == abyCompBuff.Length)
                    { 
                        // At most one mismatch is counted per cycle. Below the limit,
                        // JudgeCommandResult returns 0 and the scan just stops; at the limit,
                        // bCompRslt turns false. With m_ulMaxError 3, the third counted error ends
                        // the loop.
                        for (int icnt = 0; icnt < abyReadBuff.Length; icnt++)
                        {
                            if (abyReadBuff[icnt] != abyCompBuff[icnt])
                            {
                                if (JudgeCommandResult((int)CmdStatus.Error, ref ulErrNum, "Compare Error", ref ulErrLBA) == 0)
                                {                               
                                    break;
                                }
                                else
                                {
                                    bCompRslt = false;
                                    break;
                                }                            
                            }
                        }
                    }
                    else
                    {
                        if (JudgeCommandResult((int)CmdStatus.Error, ref ulErrNum, "Compare DataLen Error", ref ulErrLBA) != 0)
                        {
                            bCompRslt = false;
                        }
                    }                
               
                    // ErrCode 40 is set only when the compare limit is reached; JudgeCommandResult
                    // has already set uiResultStatus to CompareError.
                    if (!bCompRslt)
                    {
                        base.m_StepResult.ErrCode = 40;
                        break;
                    }               
                }

                // Sequential mode moves on by the block just done, or after a command error to one
                // past the reported error LBA. ulSaveLBA is set only by a command error through
                // JudgeCommandResult.
                if (seekMode == SEQUENTIAL_SEEK)
                {
                    if (iCmdStatus == (int)CmdStatus.Good)
                    {
                        this.m_ulLBA = this.m_ulLBA + (ulong)iBlock;
                    }
                    else
                    {
                        this.m_ulLBA = ulSaveLBA + 1L;
                    }
                }
                else
                {
                    // Any other seekMode picks a random LBA, as ExecuteReadWriteTest does, and
                    // counts a cycle.
                    ulong ulRndOffset = (ulong)((double)(base.m_ulEndLBA - base.m_ulStartLBA) * (double)RndG.GetDoubleRndNum());
                    this.m_ulLBA = base.m_ulStartLBA + ulRndOffset;
                    iBlock = base.m_iBlock;
                    base.currentCycle++;
                }
            }
           
            if (iTEnd == 2)
            {
                this.uiResultStatus = (uint)CmdRWResult.Timeout;
            }
            switch (this.uiResultStatus)
            {
                case (uint)CmdRWResult.CommandError:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    break;

                case (uint)CmdRWResult.Busy:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      Busy Time Out.\r\n");
                    // Reports the last transfer recorded before the stop, taken from ulLastLBA and
                    // iLastBlock.
                    this.m_strErrMsg.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
                    break;

                case (uint)CmdRWResult.CompareError:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    // E2 marks a compare stop, and GetRWTestLog checks for it.
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + ((byte)0xE2).ToString("X2");
                    this.m_strErrMsg.Append("      Compare Error.\r\n");
                    this.m_strErrMsg.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
                    break;

                case (uint)CmdRWResult.Others:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                    this.m_strErrMsg.Append(this.GetCommandHistory((int)MsgFormat.MsgAll) + "\r\n");
                    break;

                case (uint)CmdRWResult.Timeout:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + ((byte)0xE1).ToString("X2");
                    this.m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                    base.m_StepResult.ErrCode = 114;
                    this.SetErrorInfo(ref base.m_ErrInfo[ulErrNum]);
                    if (ulErrNum == 0)
                    {
                        this.m_strErrMsg.Append("   [   LastLBA  ] KY:CD:QL:                 Comment             \r\n");
                    }
                    this.m_strErrMsg.Append("    [" + this.ulLastLBA.ToString().PadLeft(12, ' ') + "]");
                    this.m_strErrMsg.Append(" " + this.m_ErrInfo[ulErrNum].ErrCode0.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode1.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode2.ToString("X2") + ": ");
                    this.m_strErrMsg.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[ulErrNum].ErrCode0, this.m_ErrInfo[ulErrNum].ErrCode1, this.m_ErrInfo[ulErrNum].ErrCode2));
                    this.m_strErrMsg.Append("\r\n");
                    ulErrNum++;
                    break;
                case (uint)CmdRWResult.Unable2Command:
                    // This branch replaces ErrCodeOption with F2 rather than appending to it, and
                    // reports rslt Unable2Command (5).
                    rslt = (int)EStatus.Unable2Command;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = ((byte)0xF2).ToString("X2");
                    this.m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
                    break;
                default:
                    rslt = (int)EStatus.OK;
                    base.m_StepResult.TestStopFlag = 0;
                    base.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;
            }
            // The error count is published before SaveBinaryLog writes the entries.
            base.m_ulErrNum = ulErrNum;
            if (base.m_IsEnableLog)
            {
                this.SaveBinaryLog();
            }
            this.m_iRsltCode = this.rslt;
            return iCmdStatus;            
        }
        /// <summary>
        /// Issues a command at m_ulStartLBA and then one at m_ulEndLBA in each cycle, using the
        /// two-argument IssueCommand with no block length. CheckTestEnd's cycle or time rule ends
        /// the loop. The end-LBA command runs only when the start-LBA command returned 0. Errors
        /// count toward m_ulMaxError as in the other loops.
        /// </summary>
        public int ExecuteFullStrokeTest()
        {
            ulong ulErrNum = 0;
            int iTEnd = 0;
            int iCmdStatus = 0;
            base.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_RWTest;
            base.m_StepResult.ErrCodeL10_main = 0;
            base.m_strErrMsg = new StringBuilder();
            base.m_startTime = base.m_StepResult.TestStartTime;
            while ((iTEnd = this.CheckTestEnd(2)) == 0)
            {
                // This check, and the one before the end-LBA command, write m_iBlock itself. The
                // shortened count therefore persists into later cycles and into the SC field of
                // the text report and the binary record.
                if ((ulong)((long)this.m_ulStartLBA + this.m_iBlock - 1L) > this.m_ulEndLBA)
                {
                    this.m_iBlock = 1;
                }
                iCmdStatus = this.cmd.IssueCommand(this.m_ulStartLBA, this.m_iBlock);
                this.ulLastLBA = this.m_ulEndLBA;
                this.iLastBlock = this.m_iBlock;
                if (iCmdStatus == 0)
                {
                    // For any m_iBlock above 1, end + m_iBlock - 1 exceeds end, so this drops the
                    // count to 1. With m_iBlock 128, the first start-LBA command sends 128 blocks
                    // and every later command sends 1.
                    if ((ulong)((long)this.m_ulEndLBA + this.m_iBlock - 1L) > this.m_ulEndLBA)
                    {
                        this.m_iBlock = 1;
                    }
                    iCmdStatus = this.cmd.IssueCommand(this.m_ulEndLBA, this.m_iBlock);
                    this.ulLastLBA = this.m_ulEndLBA;
                    this.iLastBlock = this.m_iBlock;
                }

                // Failures are classified as in ExecuteReadWriteTest. An error below the limit
                // lets the cycle count advance and the loop go on.
                if (iCmdStatus != (int)CmdStatus.Good)
                {
                    if (iCmdStatus == (int)CmdStatus.Error)
                    {
                        ErrorCheck(ulErrNum, "");
                        ulErrNum++;
                        if (ulErrNum >= base.m_ulMaxError)
                        {
                            this.rslt = (int)EStatus.NG;
                            base.m_StepResult.TestStopFlag = 17;
                            this.uiResultStatus = (uint)CmdRWResult.CommandError;
                            break;
                        }                        
                    }
                    else if (iCmdStatus == (int)CmdStatus.Busy)
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Busy;
                        break;
                    }
                    else
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Others;
                        break;
                    }
                }
                // Each pass, successful or with a counted error, advances the counter that
                // CheckTestEnd(2) compares with maxCycle.
                base.currentCycle++;                
            }
        
            if (iTEnd == 2)
            {
                this.uiResultStatus = (uint)CmdRWResult.Timeout;
            }
            switch (this.uiResultStatus)
            {
                case (uint)CmdRWResult.CommandError:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    break;

                case (uint)CmdRWResult.Busy:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      Busy Time Out.\r\n");
                    this.m_strErrMsg.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
                    break;

                case (uint)CmdRWResult.Timeout:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + ((byte)0xE1).ToString("X2");
                    this.m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                    base.m_StepResult.ErrCode = 114;
                    this.SetErrorInfo(ref base.m_ErrInfo[ulErrNum]);
                    if (ulErrNum == 0)
                    {
                        this.m_strErrMsg.Append("   [   LastLBA  ] KY:CD:QL:                 Comment             \r\n");
                    }
                    this.m_strErrMsg.Append("    [" + this.ulLastLBA.ToString().PadLeft(12, ' ') + "]");
                    this.m_strErrMsg.Append(" " + this.m_ErrInfo[ulErrNum].ErrCode0.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode1.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode2.ToString("X2") + ": ");
                    this.m_strErrMsg.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[ulErrNum].ErrCode0, this.m_ErrInfo[ulErrNum].ErrCode1, this.m_ErrInfo[ulErrNum].ErrCode2));
                    this.m_strErrMsg.Append("\r\n");
                    ulErrNum++;
                    break;

                case (uint)CmdRWResult.Others:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                    this.m_strErrMsg.Append(this.GetCommandHistory((int)MsgFormat.MsgAll) + "\r\n");
                    break;

                default:
                    rslt = (int)EStatus.OK;
                    base.m_StepResult.TestStopFlag = 0;
                    base.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;
            }
            base.m_ulErrNum = ulErrNum;
            if (base.m_IsEnableLog)
            {
                this.SaveBinaryLog();
            }
            this.m_iRsltCode = this.rslt;
           
            return iCmdStatus;
        }
       

        /// <summary>
        /// Issues pairs of commands that spread outward from the middle of the range. The outer
        /// position climbs from the middle toward m_ulEndLBA and the inner one falls toward
        /// m_ulStartLBA, each moving ulAccSeek per cycle. The inner command runs only if the outer
        /// one returned Good. The block count resets to m_iBlock after each cycle.
        /// </summary>
        public int ExecuteButterflyTest()
        {
            ulong ulSaveLBA = 0;
            ulong ulMiddle = 0;
            ulong ulSaveMiddle = 0;
            ulong ulAccSeek = 0;
            ulong ulErrNum = 0;
            int iBlock;
            int iCmdStatus = 0;
            int iTEnd = 0;
            base.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_RWTest;
            base.m_StepResult.ErrCodeL10_main = 0;
            base.m_strErrMsg = new StringBuilder();
            base.m_startTime = base.m_StepResult.TestStartTime;
            // Example: start 100 and end 1100 give a middle of 600. With maxCycle 10 the step is
            // 60, so cycle 1 uses 660 and 540. In cycle 9 the outer position is pinned at 1100 and
            // the inner one at 100.
            ulMiddle = (this.m_ulStartLBA + this.m_ulEndLBA) / 2L;
            ulSaveMiddle = ulMiddle;
            ulSaveLBA = ulMiddle;
            // Each cycle moves ulAccSeek LBAs. One position climbs from the middle toward the end
            // and the other falls from the middle toward the start. For example, start 0, end 1000
            // and maxCycle 10 give a middle of 500 and steps of 50. maxCycle 0 is treated as one
            // cycle.
            ulAccSeek = ulMiddle / ((base.maxCycle == 0L) ? 1UL : (ulong)((long)base.maxCycle));
            iBlock = this.m_iBlock;
            while ((iTEnd = this.CheckTestEnd(3)) == 0)
            {
                ulSaveLBA = ulSaveLBA + ulAccSeek;
                // Near the end, the block shrinks to end - LBA. Past the end, the wrapped unsigned
                // difference casts to a negative int, and the position is pinned to m_ulEndLBA
                // with one block. Because the step is added again each cycle, it is pinned again
                // on every later cycle.
                if ((ulong)((long)ulSaveLBA + iBlock - 1L) > this.m_ulEndLBA)
                {
                    iBlock = (int)(this.m_ulEndLBA - ulSaveLBA);
                    if (iBlock == 0)
                    {
                        iBlock = 1;
                    }
                    if (iBlock < 0)
                    {
                        ulSaveLBA = this.m_ulEndLBA;
                        iBlock = 1;
                    }
                }
                iCmdStatus = cmd.IssueCommand(ulSaveLBA, iBlock);
                this.ulLastLBA = ulSaveLBA;
                this.iLastBlock = iBlock;
                if (iCmdStatus == (int)CmdStatus.Good)
                {
                    // Casting the wrapped difference to long catches a step larger than the inner
                    // position, which would otherwise wrap to a huge LBA. The second check then
                    // keeps the position at or above m_ulStartLBA.
                    if ((long)(ulSaveMiddle - ulAccSeek) < 0L)
                    {
                        ulSaveMiddle = this.m_ulStartLBA;
                    }
                    else
                    {
                        ulSaveMiddle -= ulAccSeek;
                    }
                    if (ulSaveMiddle < this.m_ulStartLBA)
                    {
                        ulSaveMiddle = this.m_ulStartLBA;
                    }
                    iCmdStatus = cmd.IssueCommand(ulSaveMiddle, iBlock);
                    this.ulLastLBA = ulSaveMiddle;
                    this.iLastBlock = iBlock;
                }
                if (iCmdStatus != (int)CmdStatus.Good)
                {
                    // On any failure, WaitStandTime is copied into the command's m_WaitTime before
                    // the status is classified.
                    cmd.m_WaitTime = this.cmd.WaitStandTime;
                    if (iCmdStatus == (int)CmdStatus.Error)
                    {
                        ErrorCheck(ulErrNum, "");
                        ulErrNum++;
                        if (ulErrNum >= base.m_ulMaxError)
                        {
                            this.rslt = (int)EStatus.NG;
                            base.m_StepResult.TestStopFlag = 17;
                            this.uiResultStatus = (uint)CmdRWResult.CommandError;
                            break;
                        }
                    }
                    else if (iCmdStatus == (int)CmdStatus.Busy)
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Busy;
                        break;
                    }
                    else
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Others;
                        break;
                    }
                }
                base.currentCycle++;
                // Restores the block count that the end clamp may have shrunk, ready for the next
                // cycle.
                iBlock = this.m_iBlock;
            }
            if (iTEnd == 2)
            {
                this.uiResultStatus = (uint)CmdRWResult.Timeout;
            }
            switch (this.uiResultStatus)
            {
                case (uint)CmdRWResult.CommandError:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    break;

                case (uint)CmdRWResult.Busy:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      Busy Time Out.\r\n");
                    this.m_strErrMsg.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
                    break;

                case (uint)CmdRWResult.Others:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                    this.m_strErrMsg.Append(this.GetCommandHistory((int)MsgFormat.MsgAll) + "\r\n");
                    break;

                case (uint)CmdRWResult.Timeout:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + ((byte)0xE1).ToString("X2");
                    this.m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                    base.m_StepResult.ErrCode = 114;
                    this.SetErrorInfo(ref base.m_ErrInfo[ulErrNum]);
                    if (ulErrNum == 0)
                    {
                        this.m_strErrMsg.Append("   [   LastLBA  ] KY:CD:QL:                 Comment             \r\n");
                    }
                    this.m_strErrMsg.Append("    [" + this.ulLastLBA.ToString().PadLeft(12, ' ') + "]");
                    this.m_strErrMsg.Append(" " + this.m_ErrInfo[ulErrNum].ErrCode0.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode1.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode2.ToString("X2") + ": ");
                    this.m_strErrMsg.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[ulErrNum].ErrCode0, this.m_ErrInfo[ulErrNum].ErrCode1, this.m_ErrInfo[ulErrNum].ErrCode2));
                    this.m_strErrMsg.Append("\r\n");
                    ulErrNum++;
                    break;

                default:
                    rslt = (int)EStatus.OK;
                    base.m_StepResult.TestStopFlag = 0;
                    base.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;
            }
            base.m_ulErrNum = ulErrNum;
            if (base.m_IsEnableLog)
            {
                this.SaveBinaryLog();
            }
            this.m_iRsltCode = this.rslt;
           
            return iCmdStatus;
        }

        /// <summary>
        /// Each cycle issues a command at m_ulStartLBA, then one at a far LBA that moves further
        /// out by ulSaveFullStroke per cycle, so the seek length grows. The far command runs, and
        /// the far LBA advances, only when the start command returned Good. Once the far LBA passes
        /// m_ulEndLBA it is pinned there with one block.
        /// </summary>
        public int ExecuteCrescendoTest()
        {
            ulong ulSaveFullStroke = 0;
            ulong ulErrNum = 0;
            int iBlock;
            int iCmdStatus = 0;
            int iTEnd = 0;
            base.m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_RWTest;
            base.m_StepResult.ErrCodeL10_main = 0;
            base.m_strErrMsg = new StringBuilder();
            base.m_startTime = base.m_StepResult.TestStartTime;
            // m_ulLBA serves as the far position and starts at m_ulStartLBA.
            this.m_ulLBA = this.m_ulStartLBA;
            // The step is (start + end) / maxCycle. With start 0, end 1000 and maxCycle 10, the
            // far LBA grows by 100 each cycle, so seeks from the start become longer each time.
            // maxCycle 0 is treated as one cycle.
            ulSaveFullStroke = (this.m_ulStartLBA + this.m_ulEndLBA) / ((base.maxCycle == 0L) ? 1UL : (ulong)((long)base.maxCycle));
            iBlock = this.m_iBlock;
            while ((iTEnd = this.CheckTestEnd(4)) == 0)
            {
                // The start command goes out every cycle, with the block count restored to
                // m_iBlock at the end of the previous cycle.
                iCmdStatus = cmd.IssueCommand(this.m_ulStartLBA, iBlock);
                this.ulLastLBA = this.m_ulStartLBA;
                this.iLastBlock = iBlock;
                if (iCmdStatus == (int)CmdStatus.Good)
                {
                    this.m_ulLBA += ulSaveFullStroke;
                    // Same clamp as the butterfly test: shrink to end - LBA, raise 0 to 1, and pin
                    // an overshoot to m_ulEndLBA.
                    if ((ulong)((long)this.m_ulLBA + iBlock - 1L) > this.m_ulEndLBA)
                    {
                        iBlock = (int)(this.m_ulEndLBA - this.m_ulLBA);
                        if (iBlock == 0)
                        {
                            iBlock = 1;
                        }
                        if (iBlock < 0)
                        {
                            this.m_ulLBA = this.m_ulEndLBA;
                            iBlock = 1;
                        }
                    }
                    iCmdStatus = cmd.IssueCommand(this.m_ulLBA, iBlock);
                    this.ulLastLBA = this.m_ulLBA;
                    this.iLastBlock = iBlock;
                }
                // Failures are classified as in the other loops, after WaitStandTime is copied
                // into m_WaitTime.
                if (iCmdStatus != (int)CmdStatus.Good)
                {
                    cmd.m_WaitTime = this.cmd.WaitStandTime;
                    if (iCmdStatus == (int)CmdStatus.Error)
                    {
                        ErrorCheck(ulErrNum, "");
                        ulErrNum++;
                        if (ulErrNum >= base.m_ulMaxError)
                        {
                            this.rslt = (int)EStatus.NG;
                            base.m_StepResult.TestStopFlag = 17;
                            this.uiResultStatus = (uint)CmdRWResult.CommandError;
                            break;
                        }
                    }
                    else if (iCmdStatus == (int)CmdStatus.Busy)
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Busy;
                        break;
                    }
                    else
                    {
                        this.uiResultStatus = (uint)CmdRWResult.Others;
                        break;
                    }
                }
                // The cycle counter moves on after each pass, whether it was good or had a counted
                // error.
                base.currentCycle++;
                iBlock = this.m_iBlock;
            }
            if (iTEnd == 2)
            {
                this.uiResultStatus = (uint)CmdRWResult.Timeout;
            }
            switch (this.uiResultStatus)
            {
                case (uint)CmdRWResult.CommandError:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    break;

                case (uint)CmdRWResult.Busy:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      Busy Time Out.\r\n");
                    this.m_strErrMsg.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
                    break;

                case (uint)CmdRWResult.Others:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + (this.GetRWCommandOptErrCode(this.cmd, iCmdStatus)).ToString("X2");
                    this.m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                    this.m_strErrMsg.Append(this.GetCommandHistory((int)MsgFormat.MsgAll) + "\r\n");
                    break;

                case (uint)CmdRWResult.Timeout:
                    rslt = (int)EStatus.NG;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = base.m_StepResult.ErrCodeOption + ((byte)0xE1).ToString("X2");
                    this.m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                    base.m_StepResult.ErrCode = 114;
                    this.SetErrorInfo(ref base.m_ErrInfo[ulErrNum]);
                    if (ulErrNum == 0)
                    {
                        this.m_strErrMsg.Append("   [   LastLBA  ] KY:CD:QL:                 Comment             \r\n");
                    }
                    this.m_strErrMsg.Append("    [" + this.ulLastLBA.ToString().PadLeft(12, ' ') + "]");
                    this.m_strErrMsg.Append(" " + this.m_ErrInfo[ulErrNum].ErrCode0.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode1.ToString("X2") + ":");
                    this.m_strErrMsg.Append(this.m_ErrInfo[ulErrNum].ErrCode2.ToString("X2") + ": ");
                    this.m_strErrMsg.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[ulErrNum].ErrCode0, this.m_ErrInfo[ulErrNum].ErrCode1, this.m_ErrInfo[ulErrNum].ErrCode2));
                    this.m_strErrMsg.Append("\r\n");
                    ulErrNum++;
                    break;

                case (uint)CmdRWResult.Unable2Command:
                    rslt = (int)EStatus.Unable2Command;
                    base.m_StepResult.TestStopFlag = 17;
                    base.m_StepResult.ErrCodeOption = ((byte)0xF2).ToString("X2");
                    this.m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
                    break;

                default:
                    rslt = (int)EStatus.OK;
                    base.m_StepResult.TestStopFlag = 0;
                    base.m_StepResult.ErrCodeOption = 0.ToString("X4");
                    break;
            }
            base.m_ulErrNum = ulErrNum;
            if (base.m_IsEnableLog)
            {
                this.SaveBinaryLog();
            }
            this.m_iRsltCode = this.rslt;
            return iCmdStatus;
        }



        /// <summary>
        /// Returns 2 when a time limit is set and exceeded, 1 when the run is complete, and 0 to
        /// keep looping. The time check comes first, so a run that is both over time and complete
        /// reports 2. Elapsed seconds are built from the hours, minutes and seconds parts of the
        /// span since m_startTime. For example, 1 h 2 min 5 s gives 3725, which returns 2 when
        /// m_iEndTimeSec is 3600.
        /// </summary>
        protected virtual int CheckTestEnd(int seekMode)
        {
            int iTime = 0;
            if (base.m_iEndTimeSec != 0)
            {
                DateTime cTime = DateTime.Now;
                TimeSpan ts = cTime.Subtract(base.m_startTime);
                iTime = ts.Seconds;
                iTime += ts.Minutes * 60;
                iTime += ts.Hours * 60 * 60;

                if (iTime > base.m_iEndTimeSec)
                {
                    return 2;
                }
            }
            switch (seekMode)
            {
                case RANDOM_SEEK:
                case FULLSTROKE_SEEK:
                case BUTTERFLY_SEEK:
                case CRESCENDO_SEEK:
                    // The loop runs while currentCycle is at most maxCycle. When it goes past,
                    // currentCycle is set back to maxCycle, so the recorded count does not exceed
                    // the limit.
                    if (base.currentCycle > base.maxCycle)
                    {
                        base.currentCycle = base.maxCycle;
                        return 1;
                    }
                    break;
                default:
                    // Sequential mode ends once the LBA passes m_ulEndLBA. The LBA is set back to
                    // the end so later reporting sees a value inside the range.
                    if (this.m_ulLBA > this.m_ulEndLBA)
                    {
                        this.m_ulLBA = this.m_ulEndLBA;
                        return 1;
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Copies cmd's sense key, code and qualifier into ErrCode0, ErrCode1 and ErrCode2, stores
        /// the drive-reported error LBA and the current time, and returns that LBA. The other
        /// ErrorInfoStruct fields (command code, status, physical location) are not written here.
        /// </summary>
        protected ulong SetErrorInfo(ref ErrorInfoStruct ErrInfo)
        {
            ulong lba = 0;
            byte key = 0;
            byte code = 0;
            byte qualifier = 0;

            key = this.cmd.GetSenseKey();
            code = this.cmd.GetSenseCode();
            qualifier = this.cmd.GetSenseQualifier();

            ErrInfo.ErrCode0 = key;
            ErrInfo.ErrCode1 = code;
            ErrInfo.ErrCode2 = qualifier;

            lba = this.cmd.GetErrorLBA();
            ErrInfo.ErrorLBA = lba;
            ErrInfo.ErrTime = DateTime.Now;
            return lba;
        }

        /// <summary>
        /// Maps the command object's ToString text, by default its full type name, together with a
        /// status, to the byte appended to ErrCodeOption. An error gives 0x02, 0x00, 0x03 or 0x05
        /// depending on the command, and busy gives 0x42, 0x40, 0x43 or 0x45. Any other status
        /// gives 0x1E, which is 30, the value GetRWTestLog checks for UNKNOWN ERROR. A type not
        /// listed returns 0.
        /// </summary>
        public byte GetRWCommandOptErrCode(object obj, int iLocalResult)
        {
            byte mycode = 0;
            switch (obj.ToString())
            {
                case "NorteVex.SCSICommands.ReadVerify":
                    if (iLocalResult == (int)CmdStatus.Error)
                    {
                        mycode = 0x2;
                    }
                    else if (iLocalResult == (int)CmdStatus.Busy)
                    {
                        mycode = 0x42;
                    }
                    else
                    {
                        mycode = 0x1E;
                    }
                    break;
                case "NorteVex.SCSICommands.ReadSectors":
                    if (iLocalResult == (int)CmdStatus.Error)
                    {
                        mycode = 0x0;
                    }
                    else if (iLocalResult == (int)CmdStatus.Busy)
                    {
                        mycode = 0x40;
                    }
                    else
                    {
                        mycode = 0x1E;
                    }
                    break;
                case "NorteVex.SCSICommands.WriteSectors":
                    if (iLocalResult == (int)CmdStatus.Error)
                    {
                        mycode = 0x3;
                    }
                    else if (iLocalResult == (int)CmdStatus.Busy)
                    {
                        mycode = 0x43;
                    }
                    else
                    {
                        mycode = 0x1E;
                    }
                    break;
                case "NorteVex.SCSICommands.WriteSame":
                    if (iLocalResult == (int)CmdStatus.Error)
                    {
                        mycode = 0x5;
                    }
                    else if (iLocalResult == (int)CmdStatus.Busy)
                    {
                        mycode = 0x45;
                    }
                    else
                    {
                        mycode = 0x1E;
                    }
                    break;

            }
            return mycode;
        }

        /// <summary>
        /// Builds the text report for a step from the saved state. A null ErrCodeOption yields only
        /// the error table. Otherwise the report prints the range line and an optional time-limit
        /// line, then one cause chosen by priority: timeout (E1), busy codes 40/42/43/45, unknown
        /// (30), compare (E2), and otherwise the error table.
        /// </summary>
        public string GetRWTestLog(string strStepname)
        {
            int icnt;
            StringBuilder ssc = new StringBuilder();
            if (base.m_StepResult.ErrCodeOption == null)
            {
                ssc.Append("    [     LBA    ] KY:CD:QL:                 Comment             \r\n");
                // One row per saved error, bounded by m_ulErrNum.
                for (icnt = 0; icnt < (int)base.m_ulErrNum; icnt++)
                {
                    ssc.Append("    [" + this.m_ErrInfo[icnt].ErrorLBA.ToString().PadLeft(12, ' ') + "]");
                    ssc.Append(" " + this.m_ErrInfo[icnt].ErrCode0.ToString("X2") + ":");
                    ssc.Append(this.m_ErrInfo[icnt].ErrCode1.ToString("X2") + ":");
                    ssc.Append(this.m_ErrInfo[icnt].ErrCode2.ToString("X2") + ": ");
                    ssc.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[icnt].ErrCode0, this.m_ErrInfo[icnt].ErrCode1, this.m_ErrInfo[icnt].ErrCode2));
                    ssc.Append("\r\n");
                }
                return ssc.ToString();
            }
            // Range LBAs print as hex right-aligned in 8 characters. Start 0 and end 0x1000 give "
            // Range:[LBA :       0h]-- [LBA :    1000h]".
            ssc.Append("     Range:[LBA :" + string.Format("{0,8}", this.m_ulStartLBA.ToString("X")) + "h]");
            ssc.Append("-- [LBA :" + string.Format("{0,8}", this.m_ulEndLBA.ToString("X")) + "h]");
            ssc.Append("[SC:" + string.Format("{0,3}", this.m_iBlock.ToString()) + "]");
            // A maxCycle of 0 is shown as one cycle, matching the divisor used by the butterfly
            // and crescendo tests.
            if (base.maxCycle == 0L)
            {
                ssc.Append("[Cycle(s):    1]");
            }
            else
            {
                ssc.Append("[Cycle(s):" + string.Format("{0,5}", base.maxCycle.ToString()) + "]");
            }
            ssc.Append("\r\n");
            if (base.m_iEndTimeSec != 0)
            {
                ssc.Append("     Time limit of " + strStepname + " : " + base.m_iEndTimeSec.ToString("") + " sec\r\n");
            }
            ssc.Append(" ----------------------------------------------------------------------------------------------\r\n");
            // The first matching code decides the message, so a timeout is reported ahead of any
            // other cause.
            if (this.CheckOptionErrCode(0xE1))
            {
                ssc.Append("      Since the time limit was exceeded, this test was stopped.");
                ssc.Append("\r\n");
                // With recorded errors, the timeout report ends with the error table and returns
                // early. Without them, it prints Test Time Over instead.
                if (base.m_ulErrNum > 0L)
                {
                    ssc.Append("    [     LBA    ] KY:CD:QL:                 Comment             \r\n");
                    for (icnt = 0; icnt < (int)base.m_ulErrNum; icnt++)
                    {
                        ssc.Append("    [" + this.m_ErrInfo[icnt].ErrorLBA.ToString().PadLeft(12, ' ') + "]");
                        ssc.Append(" " + this.m_ErrInfo[icnt].ErrCode0.ToString("X2") + ":");
                        ssc.Append(this.m_ErrInfo[icnt].ErrCode1.ToString("X2") + ":");
                        ssc.Append(this.m_ErrInfo[icnt].ErrCode2.ToString("X2") + ": ");
                        ssc.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[icnt].ErrCode0, this.m_ErrInfo[icnt].ErrCode1, this.m_ErrInfo[icnt].ErrCode2));
                        ssc.Append("\r\n");
                    }
                    return ssc.ToString();
                }
                ssc.Append("      Test Time Over\r\n");
            }
            else if (((this.CheckOptionErrCode(0x42) || this.CheckOptionErrCode(0x40)) || this.CheckOptionErrCode(0x43)) || this.CheckOptionErrCode(0x45))
            {
                ssc.Append("      Busy Time Out.\r\n");
                // 0x45 comes from the WriteSame branch of GetRWCommandOptErrCode, and its line
                // leaves out the block count.
                if (this.CheckOptionErrCode(0x45))
                {
                    ssc.Append("      LBA = " + this.ulLastLBA.ToString("") + "\r\n");
                }
                else
                {
                    ssc.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
                }
            }
            else if (this.CheckOptionErrCode(30))
            {
                ssc.Append("      UNKNOWN ERROR.\r\n");
                ssc.Append(this.GetCommandHistory((int)MsgFormat.MsgAll) + "\r\n");
            }
            else if (this.CheckOptionErrCode(0xE2))
            {
                ssc.Append("      Compare Error.\r\n");
                ssc.Append("      LBA = " + this.ulLastLBA.ToString("") + "  / Number of read block = " + this.iLastBlock.ToString("") + "\r\n");
            }
            else
            {
                // The table header is printed only when at least one error row follows.
                if (base.m_ulErrNum > 0L)
                {
                    ssc.Append("    [     LBA    ] KY:CD:QL:                 Comment             \r\n");
                }
                for (icnt = 0; icnt < (int)base.m_ulErrNum; icnt++)
                {
                    ssc.Append("    [" + this.m_ErrInfo[icnt].ErrorLBA.ToString().PadLeft(12, ' ') + "]");
                    ssc.Append(" " + this.m_ErrInfo[icnt].ErrCode0.ToString("X2") + ":");
                    ssc.Append(this.m_ErrInfo[icnt].ErrCode1.ToString("X2") + ":");
                    ssc.Append(this.m_ErrInfo[icnt].ErrCode2.ToString("X2") + ": ");
                    ssc.Append(this.m_snsTable.GetSenseMessage(this.m_ErrInfo[icnt].ErrCode0, this.m_ErrInfo[icnt].ErrCode1, this.m_ErrInfo[icnt].ErrCode2));
                    ssc.Append("\r\n");
                }
            }
            return ssc.ToString();
        }
        /// <summary>
        /// Writes one binary record: a header, a fixed body, a 4-byte error-section length, then
        /// one entry per error, in the order DecodeBinFile reads them. The header is first written
        /// with the declared sizes, then rewritten by SaveLogHeaderUpDate with sizes measured from
        /// the stream position. The method also stamps m_endTime and TestEndTime with the current
        /// time.
        /// </summary>
        public override void SaveBinaryLog()
        {
            int icnt;

            BinaryLogFile binLog = new BinaryLogFile();

            byte bPortNum = this.m_piSCSI.bPortNum;

            uint uiDispSizeOne = 0x57;
            uint uiErrSizeOne = 0x24;
            // Declared error-section size: 4 bytes for the length field plus 0x24 per entry. Three
            // errors give 4 + 108 = 112.
            uint uiErrDispSize = 4 + (((uint)base.m_ulErrNum) * uiErrSizeOne);

            FileStream output = (FileStream)binLog.Open(base.m_Hddinfo, this.m_piSCSI.bPortNum, true);

            // Sizes are measured from the position before the header, so both updated sizes
            // include the header bytes.
            long lHeadPos = output.Position;
            long lDispAllSize = 0;
            long lBoditoSizeWrite = 0x10;
            uint uiSizeRev = 1;
            // uiSizeRev 1 tells DecodeBinFile to read the fields that follow MaxCycle.
            binLog.SaveLogHeader(uiDispSizeOne + uiErrDispSize, (uint)OriginaterCode.SCSI_RWTest, uiSizeRev, uiDispSizeOne, output);
            binLog.WriteUInt16((ushort)this.m_StepResult.ErrCode, output);
            binLog.WriteUInt32((uint)(base.m_ulErrNum), output);
            // Two zero words hold places that the decoder reads and discards.
            binLog.WriteUInt32(0, output);
            binLog.WriteUInt32(0, output);
            binLog.WriteByte(this.m_StepResult.TestStopFlag, output);
            binLog.WriteDateTime(base.m_startTime, output);
            base.m_endTime = DateTime.Now;
            binLog.WriteDateTime(base.m_endTime, output);
            this.m_StepResult.TestEndTime = base.m_endTime;
            binLog.WriteByte(this.m_piSCSI.bPortNum, output);
            binLog.WriteStrToChars(base.m_StepNameDisplay, 30, output);
            // Five zero bytes in total, matching the five ReadByte calls after the step name in
            // DecodeBinFile.
            binLog.WriteBytes(0, 2, output);
            binLog.WriteByte(0, output);
            binLog.WriteByte(0, output);
            binLog.WriteByte(0, output);
            binLog.WriteUInt32((uint)base.MaxCycle, output);
            binLog.WriteUInt32((uint)this.m_iEndTimeSec, output);
            binLog.WriteUInt64(this.m_ulEndLBA, output);
            binLog.WriteUInt32((uint)this.m_iBlock, output);
            binLog.WriteUInt32(this.uiResultStatus, output);
            binLog.WriteUInt64(this.ulLastLBA, output);
            binLog.WriteUInt32((uint)this.iLastBlock, output);
            // ErrCode is written a second time in the revision-1 block, and ErrCodeOption is
            // stored in a 4-character field.
            binLog.WriteUInt16((ushort)this.m_StepResult.ErrCode, output);
            binLog.WriteStrToChars(this.m_StepResult.ErrCodeOption, 4, output);
            // The body size is measured here, before the error-section length, and passed to the
            // header update.
            lBoditoSizeWrite = output.Position - lHeadPos;
            binLog.WriteUInt32(uiErrDispSize, output);
            for (icnt = 0; icnt < (int)base.m_ulErrNum; icnt++)
            {
                binLog.WriteByte(base.m_ErrInfo[icnt].CMDCode, output);
                // A zero pad byte after the command code, which the decoder skips.
                binLog.WriteByte(0, output);
                binLog.WriteByte(base.m_ErrInfo[icnt].Status, output);
                binLog.WriteByte(base.m_ErrInfo[icnt].ErrReg, output);
                binLog.WriteByte(base.m_ErrInfo[icnt].ErrCode0, output);
                binLog.WriteByte(base.m_ErrInfo[icnt].ErrCode1, output);
                binLog.WriteByte(base.m_ErrInfo[icnt].ErrCode2, output);
                binLog.WriteDateTime(base.m_ErrInfo[icnt].ErrTime, output);
                binLog.WriteUInt64(base.m_ErrInfo[icnt].ErrorLBA, output);
                binLog.WriteUInt64(base.m_ErrInfo[icnt].phyCyl, output);
                binLog.WriteByte(base.m_ErrInfo[icnt].phyHead, output);
                binLog.WriteUInt32(base.m_ErrInfo[icnt].phySector, output);
            }
            lDispAllSize = output.Position - lHeadPos;
            // Rewrites the header with the measured total and body sizes.
            binLog.SaveLogHeaderUpDate((uint)lDispAllSize, (uint)OriginaterCode.SCSI_RWTest, uiSizeRev, (uint)lBoditoSizeWrite, output);
            output.Close();
        }
        /// <summary>
        /// Reads back one record written by SaveBinaryLog, starting after its header, into the step
        /// state and a freshly sized m_ErrInfo. Returns 1 and reads nothing when fewer than
        /// uiSizeAll bytes remain in the stream, and 0 otherwise.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            int icnt;

            uint uiRtnValue = 0;
            
            BinaryLogFile binLog = new BinaryLogFile();

            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                this.m_StepResult.ErrCode = (int)binLog.ReadUInt16(fs);
                base.m_ulErrNum = binLog.ReadUInt32(fs);
                // m_ErrInfo is replaced with exactly one slot per saved error, so GetRWTestLog's
                // loops index within it.
                base.m_ErrInfo = new ErrorInfoStruct[(int)base.m_ulErrNum];
                binLog.ReadUInt32(fs);
                binLog.ReadUInt32(fs);
                this.m_StepResult.TestStopFlag = binLog.ReadByte(fs);
                base.m_startTime = binLog.ReadDateTime(fs);
                this.m_StepResult.TestStartTime = base.m_startTime;
                base.m_endTime = binLog.ReadDateTime(fs);
                this.m_StepResult.TestEndTime = base.m_endTime;
                // The port byte is read and discarded.
                binLog.ReadByte(fs);
                base.m_StepNameDisplay = binLog.ReadCharsToStr(30, fs);
                binLog.ReadByte(fs);
                binLog.ReadByte(fs);
                binLog.ReadByte(fs);
                binLog.ReadByte(fs);
                binLog.ReadByte(fs);
                base.MaxCycle = binLog.ReadUInt32(fs);
                // Records with revision 0 stop after MaxCycle, and the fields below keep their
                // previous values.
                if (uiRev >= 1)
                {
                    this.m_iEndTimeSec = (int)binLog.ReadUInt32(fs);
                    this.m_ulEndLBA = binLog.ReadUInt64(fs);
                    this.m_iBlock = (int)binLog.ReadUInt32(fs);
                    this.uiResultStatus = binLog.ReadUInt32(fs);
                    this.ulLastLBA = binLog.ReadUInt64(fs);
                    this.iLastBlock = (int)binLog.ReadUInt32(fs);
                    // Overwrites the ErrCode read at the start with the copy from the revision-1
                    // block.
                    this.m_StepResult.ErrCode = (int)binLog.ReadUInt16(fs);
                    this.m_StepResult.ErrCodeOption = binLog.ReadCharsToStr(4, fs);
                }
                // Skips the error-section length, since the entry count already came from the
                // body.
                binLog.ReadUInt32(fs);

                for (icnt = 0; icnt < (int)base.m_ulErrNum; icnt++)
                {
                    base.m_ErrInfo[icnt].CMDCode = binLog.ReadByte(fs);
                    binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].Status = binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].ErrReg = binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].ErrCode0 = binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].ErrCode1 = binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].ErrCode2 = binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].ErrTime = binLog.ReadDateTime(fs);
                    base.m_ErrInfo[icnt].ErrorLBA = binLog.ReadUInt64(fs);
                    base.m_ErrInfo[icnt].phyCyl = binLog.ReadUInt64(fs);
                    base.m_ErrInfo[icnt].phyHead = binLog.ReadByte(fs);
                    base.m_ErrInfo[icnt].phySector = binLog.ReadUInt32(fs);
                }
            }
            else
            {
                uiRtnValue = 1;
            }
            return uiRtnValue;
        }

    }
}
