/*
 * Reads the drive block by block and compares each successful read against a reference buffer,
 * stopping at the first mismatch. RunThread creates a ReadSectors command, allocates the reference
 * buffer and calls ExecuteReadeCmpTest in seek mode 0. That method soft-resets the drive and loops
 * while CheckTestEnd returns 0. Each pass issues a read, handles timeouts against the error limit
 * and moves the LBA. Afterwards it maps the stop reason in uiResultStatus to the verdict, stop
 * flag, error option code and message held in the base class.
 */
using System;
using System.Text;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    public class ATASeqReadSctCmp : ATAReadWriteTest
    {
        /// <summary>
        /// Reference data that each read is compared against; RunThread allocates it with 256
        /// elements, which C# fills with zeros.
        /// </summary>
        public UInt32 [] m_uiCmpBuffer;
        /// <summary>
        /// After a compare failure this refers to the read command's own buffer (the same array,
        /// not a copy) holding the mismatched data.
        /// </summary>
        public UInt32 [] m_uiErrBuffer;
        public ATASeqReadSctCmp(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
        }


        /// <summary>
        /// Executes read and compare test.
        /// </summary>
        /// <returns>Command result</returns>
        public int ExecuteReadeCmpTest( int seekMode )
        {
            // Returns the last command's raw result, where 0 is success, 1 a timeout, 2 a busy
            // timeout and any other value unknown. The pass/fail verdict goes into rslt and
            // m_iRsltCode instead. seekMode 1 jumps to random LBAs and counts cycles; any other
            // value walks forward through the range.
            int CommandResult = 0;
            // Counts timeouts; it also serves as the index into m_ErrInfo and ends up in
            // m_ulErrNum.
            ulong ulRetry = 0;
            UInt64 ul_error_cnt = 0;

            int UseBlockNum;

            m_StepResult.ErrorStepCode = (uint)StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
            uiResultStatus = 0;

            // Seeded from the current clock ticks, so random-mode LBAs differ between runs.
            RndG = new RandomGenerater();
            RndG.initRandomValue((UInt64)DateTime.Now.Ticks);

            m_strErrMsg = new StringBuilder();
            m_startTime = m_StepResult.TestStartTime;

            // initialize lba var.
            m_ulLBA = m_ulStartLBA;
            // Block count per read. It can shrink for the last read before m_ulEndLBA and is reset
            // to m_iBlock after each random seek.
            UseBlockNum = m_iBlock;


            // The drive is soft-reset once before the loop; the same object is reused for another
            // reset if the LBA-to-CHS translation fails.
            NorteVex.ATACommands.SoftReset SR = new NorteVex.ATACommands.SoftReset( m_diTest );
            SR.IssueCommand(m_ptAtaIO );

            while (this.CheckTestEnd(seekMode) == 0)    // 0 = continue
            {
                // Shortens the last transfer near m_ulEndLBA. With LBA 990, 256 blocks and end
                // 1000, 990 + 255 exceeds 1000, so the count becomes 1000 - 990 = 10. When the LBA
                // equals the end LBA the difference is 0, so one block is read.
                if ((m_ulLBA + Convert.ToUInt64((UseBlockNum - 1))) > m_ulEndLBA)
                {
                    UseBlockNum = Convert.ToInt32(m_ulEndLBA - m_ulLBA);
                    if (UseBlockNum == 0)
                    {
                        UseBlockNum = 1;
                    }
                }

                #region Read Command Issue.
                // The read runs under the command's short wait time, and the standard wait time is
                // restored right after so later uses of cmd run with it.
                cmd.m_WaitTime = cmd.WaitShortTime;
                CommandResult = cmd.IssueCommand(m_ptAtaIO, m_ulLBA, UseBlockNum);
                cmd.m_WaitTime = cmd.WaitStandTime;
                #endregion

                // A timeout is logged through ErrorCheck, and the loop goes on until ulRetry
                // reaches m_ulMaxError; with a limit of 5, the fifth timeout stops the test. Every
                // other non-success result ends the loop at once.
                if (CommandResult == 1)   // time out
                {
                    #region ERROR_check - Get HDD Error information
                    ul_error_cnt = this.ErrorCheck(ulRetry, "");
                    ulRetry++;

                    if (ulRetry >= m_ulMaxError)
                    {
                        uiResultStatus = 1;     // max error limit
                        break;
                    }
                    #endregion
                }
                else if (CommandResult == 0)
                {
                    // Only a successful read is compared; any positive result from CompareBuffer
                    // ends the test with status 7.
                    int compRslt = CompareBuffer(cmd.uiBuffer, m_uiCmpBuffer, 0, UseBlockNum );
                    if (compRslt > 0)
                    {
                        m_uiErrBuffer = cmd.uiBuffer;
                        uiResultStatus = 7;    // compare error
                        break;
                    }

                }
                else if (CommandResult == 2)
                {
                    uiResultStatus = 2;       // busy timeout
                    break;
                }
                else
                {
                    uiResultStatus = 5;       // unknown error
                    break;
                }

                // In random mode the next LBA is start + r × (end − start); for example, start 0,
                // end 1000 and r 0.25 give LBA 250. Only this mode advances currentCycle.
                if ( seekMode == 1)
                {
                    UInt64 tmp64 = (UInt64)(RndG.GetDoubleRndNum() * (m_ulEndLBA - m_ulStartLBA));
                    m_ulLBA = m_ulStartLBA + tmp64;

                    UseBlockNum = m_iBlock;
                    this.currentCycle++;
                }
                else if (CommandResult == 1)
                {
                    // After a timeout in sequential mode, reading resumes one past the value
                    // ErrorCheck returned.
                    m_ulLBA = (ul_error_cnt + 1);
                }
                else
                {
                    // Otherwise the LBA moves past the blocks just read; for example, LBA 0 with
                    // 256 blocks moves to 256.
                    m_ulLBA = m_ulLBA + (ulong)UseBlockNum;
                }
            }

            #region Result
            // Every failure case sets rslt 3 and stop flag 17. Any other status, including 0,
            // counts as a pass with rslt 1 and flag 0.
            CHSRecord CHSR = new NorteVex.Common.CHSRecord();
            NorteVex.ATABrilanixCommands.VND_TranslateLBAtoCHS VGltc;
            int ret;
            switch (uiResultStatus)
            {
                case 1:      // max read error
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += this.GetRWCommandOptErrCode(cmd, CommandResult).ToString("X2");
                    break;

                case 2:      // time out, bit 7(BSY) hold on
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += this.GetRWCommandOptErrCode(cmd, CommandResult).ToString("X2");
                    m_strErrMsg.Append("      Busy Time Out.\r\n");
                    m_strErrMsg.Append("      LBA = " + m_ulLBA.ToString("X8") + "h (" + m_ulLBA.ToString("") + ")" + "  / Number of read block = " + UseBlockNum.ToString("") + "\r\n");
                    // Turns the failing LBA into cylinder, head and sector for the message, using
                    // the 48-bit path when Over48BitLBAFlag is set.
                    VGltc = new NorteVex.ATABrilanixCommands.VND_TranslateLBAtoCHS(m_diTest, m_Hddinfo);
                    CHSR.ulLBA = m_ulLBA;
                    ret = VGltc.IssueCommand(m_ptAtaIO, CHSR.ulLBA);
                    if (ret == 0)
                    {
                        if (m_Hddinfo.Over48BitLBAFlag)
                        {
                            VGltc.GetCHS48BitAddress(m_ptAtaIO, ref CHSR, m_Hddinfo.blDisableDataReg);
                        }
                        else
                        {
                            VGltc.GetCHSAddress(m_ptAtaIO, ref CHSR);
                        }
                        m_strErrMsg.Append("      CHS Addres : Cyl " + CHSR.ulCyl.ToString("") + "  Hd " + CHSR.btHd.ToString("") + " Sec " + CHSR.uiSct.ToString("") + " \r\n");
                    }
                    else
                    {
                        m_strErrMsg.Append("      Transfer LBA to CHS Fail\r\n");
                        SR.IssueCommand(m_ptAtaIO );
                    }
                    break;

                case 5:      // other cases
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += this.GetRWCommandOptErrCode(cmd, CommandResult).ToString("X2");
                    m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                    m_strErrMsg.Append( this.GetCommandHistory(5) + "\r\n");

                    break;

                case 6:      // test time limit exceeded
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += ((Byte)0xE1).ToString("X2");
                    m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                    m_StepResult.ErrCode = 0x72;
                    // Records one error entry at index ulRetry, after any timeout entries, then
                    // advances the count so that m_ulErrNum includes it. CHSR holds only what its
                    // constructor set, since no translation runs in this case.
                    m_ErrInfo[ulRetry].ErrorLBA = m_ulLBA;
                    m_ErrInfo[ulRetry].CMDCode = cmd.IssueRegister[11];
                    m_ErrInfo[ulRetry].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
                    m_ErrInfo[ulRetry].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);
                    m_ErrInfo[ulRetry].phyHead = CHSR.btHd;
                    m_ErrInfo[ulRetry].phyCyl = CHSR.ulCyl;
                    m_ErrInfo[ulRetry].phySector = CHSR.uiSct;
                    m_ErrInfo[ulRetry].phyPSN = CHSR.uiPSN;
                    m_ErrInfo[ulRetry].ErrTime = DateTime.Now;
                    SetErrorLog(ulRetry, "Test Time Over");
                    ulRetry++;
                    break;

                case 7:      // compare fault
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCode = 0x28;
                    m_StepResult.ErrCodeOption += ((Byte)0xE2).ToString("X2");
                    m_strErrMsg.Append("      Compare error.\r\n");
                    break;

                default:        // PASS
                    rslt = 1;
                    m_StepResult.TestStopFlag = 0;
                    // Replaces whatever ErrCodeOption held with "0000".
                    m_StepResult.ErrCodeOption = ((UInt16)0).ToString("X4");
                    break;
            }
            m_ulErrNum = ulRetry;

            if (m_IsEnableLog == true)
            {
                SaveBinaryLog();
            }
            m_iRsltCode = rslt;

            #endregion

            // RunThread passes this command result on as its own return value.
            return CommandResult;
        }

        /// <summary>
        /// Executes the thread that executes the test.
        /// </summary>
        /// <returns>Command result</returns>
        public override Int32 RunThread()
        {
            Int32 rslt;

            cmd = new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            // Must exist before the run because ExecuteReadeCmpTest compares every successful read
            // against it.
            m_uiCmpBuffer = new UInt32[256];
            rslt = this.ExecuteReadeCmpTest(0);

            return rslt;
        }
    }

}
