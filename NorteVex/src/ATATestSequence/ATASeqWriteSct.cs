/*
 * Writes sectors over an LBA range in one of two ways: Write Sectors commands sent with a PIO data
 * buffer through the shared read/write loop, or a single product-specific no-transfer writer that
 * covers the whole range. SetParameters has to run before RunThread. It fixes the block size, the
 * start and end LBA, the error limit, the time limit and the transfer mode, and RunThread and
 * GetProgress both branch on that mode. ExecuteNoTransferWrite turns the writer's result into a
 * status code, then into the step's pass or fail code and a two-digit error code option suffix,
 * and saves the log. SetErrorInfo replaces the base error capture with task-file registers plus
 * product-specific details.
 */
using System;
using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Write Sectors cmd test class.
    /// </summary>
    public class ATASeqWriteSct : ATAReadWriteTest
    {
        #region ConstCode
        /// <summary>
        /// Transfer modes chosen by TestOption2: 0 writes data with PIO, 1 uses the no-transfer
        /// write path.
        /// </summary>
        protected const int PIO_MODE = 0x00;
        protected const int PIO_NO_TRANS = 0x01;
        #endregion
        #region member variable
        /// <summary>
        /// Set from TestOption2 in SetParameters. Only PIO_NO_TRANS is tested, so any other value,
        /// not just PIO_MODE, takes the Write Sectors path. Before SetParameters runs it is 0.
        /// </summary>
        protected Byte m_bTransferMode;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the ATASeqWriteSct class.
        /// </summary>
        public ATASeqWriteSct(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
            // The step number seeds the first two hex digits of ErrCodeOption. A failure later
            // appends two more digits, and a pass replaces the whole string with 0000.
            m_StepResult.StepNumber = (byte)OptionStepNumber.SequentialWriteTest;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns a fraction from 0 to 1. In no-transfer mode the writer updates m_Progress
        /// through a ref while the test runs.
        /// </summary>
        public override double GetProgress()
        {
            double progress = 0;
            // The no-transfer write reports its own progress through m_Progress; otherwise
            // progress is the LBA position within the range.
            if (m_bTransferMode == PIO_NO_TRANS)
            {
                progress = m_Progress;
            }
            else
            {
                // Guard keeps the division from running before the scan passes the start LBA.
                if (this.m_ulEndLBA > 0 && this.m_ulLBA > this.m_ulStartLBA)
                {
                    double lbasDone = (double)this.m_ulLBA - (double)this.m_ulStartLBA;
                    double lbaRange = this.m_ulEndLBA - this.m_ulStartLBA;
                    // Example: start 1000, end 3000 and current LBA 2000 give 1000 / 2000 = 0.5.
                    progress = lbasDone / lbaRange;
                }
            }

            // Exclusive Begin
            lock (this)
            {
                // Progress is computed before the lock is taken; the lock covers only the return
                // of the local value.
                return progress;
            }
            // Exclusive end
        }

        /// <summary>
        /// Executes the thread that executes the test.
        /// </summary>
        /// <returns>Command result</returns>
        public override Int32 RunThread()
        {
            Int32 rslt;

            if (m_bTransferMode == PIO_NO_TRANS)
            {
                // cmd still matters on this path: ExecuteNoTransferWrite reads the status and
                // feature registers through it and passes it to GetRWCommandOptErrCode.
                cmd = new NorteVex.ATABrilanixCommands.VND_NoTransferWrite(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                rslt = this.ExecuteNoTransferWrite();
            }
            else
            {
                cmd = new NorteVex.ATACommands.WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                ((NorteVex.ATACommands.WriteSectors)cmd).SetDataBuffer(0, 256);
                // Seek mode 0 is the sequential mode, the value the sequential read tests also
                // pass.
                rslt = this.ExecuteReadWriteTest(0);
            }

            // On the no-transfer path this is the last command result; the step's pass or fail
            // code is left in m_iRsltCode.
            return rslt;
        }

        /// <summary>
        /// Changes to TestCondition fields stay local to this call; only the values passed to the
        /// setters and fields take effect.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            if (TestCondition.SectorCount == 0)
            {
                // With no sector count given, no-transfer mode uses 0xFFFF blocks and PIO mode
                // uses 256.
                if (TestCondition.TestOption2 == 1)
                {
                    this.SetBlock(0xffff);
                }
                else
                {
                    this.SetBlock(256);
                }
            }
            else
            {
                // A caller-supplied sector count is used as is in both transfer modes.
                this.SetBlock(TestCondition.SectorCount);
            }

            if (TestCondition.TestLBAPercent != 0)
            {
                if (TestCondition.TestLBAPercentIn0Mid1Out2 == 0)
                {
                    // Outer mode, for example MaxLBA 2000000 at 25 percent, gives
                    // 1500000..2000000.
                    TestCondition.Start_LBA = (m_Hddinfo.MaxLBA * (ulong)(100 - TestCondition.TestLBAPercent)) / 100;
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA;
                }
                else if (TestCondition.TestLBAPercentIn0Mid1Out2 == 1)
                {
                    // Middle mode, for example 20 percent of 2000000, gives 800000..1200000, half
                    // of the percent on each side of MaxLBA / 2.
                    TestCondition.Start_LBA = m_Hddinfo.MaxLBA / 2 - (m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent) / 200;
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA / 2 + (m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent) / 200;
                }
                else if (TestCondition.TestLBAPercentIn0Mid1Out2 == 2)
                {
                    TestCondition.Start_LBA = 0;
                    // Inner mode, for example 25 percent of 2000000, gives 0..500000. Any other
                    // mode value leaves Start_LBA and End_LBA as the caller passed them.
                    TestCondition.End_LBA = (m_Hddinfo.MaxLBA * TestCondition.TestLBAPercent) / 100;
                }

                this.SetStartLBA(TestCondition.Start_LBA);
                this.SetEndLBA(TestCondition.End_LBA);
            }
            else
            {
                // Without a percent, Start_LBA and End_LBA are taken as given; zero end means
                // MaxLBA.
                this.SetStartLBA(TestCondition.Start_LBA);
                if (TestCondition.End_LBA == 0)
                {
                    TestCondition.End_LBA = m_Hddinfo.MaxLBA;
                }
                this.SetEndLBA(TestCondition.End_LBA);
            }

            // Zero error limit defaults to 1, so the first write error stops the test.
            if (TestCondition.ErrorLimit == 0)
            {
                TestCondition.ErrorLimit = 1;
            }
            // The error limit becomes the maximum error count for the shared read/write loop.
            this.SetMaxErrorNumber((UInt64)TestCondition.ErrorLimit);
            this.MaxCycle = TestCondition.TestCycle;
            // TestOption2 also chose the default block size above, so a value of 1 gives both
            // no-transfer mode and 0xFFFF blocks unless a sector count was supplied.
            m_bTransferMode = (Byte)TestCondition.TestOption2;

            // Logging is switched on for every item, so ExecuteNoTransferWrite always calls
            // SaveBinaryLog.
            m_IsEnableLog = true;

            // This item name forces no-transfer mode, a 180 second limit, step 0x12 and 256-block
            // commands, overriding the values set above.
            if (TestCondition.ItemName == "Option MBR Erase")
            {
                this.m_iEndTimeSec = 180;
                m_bTransferMode = PIO_NO_TRANS;
                this.m_StepResult.StepNumber = (byte)OptionStepNumber.MBRErase;
                this.SetBlock(256);
                // The error code option is reseeded because the constructor filled it with the
                // sequential write step number.
                m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
            }
            else
            {
                // Other items use the drive's security erase time as the limit.
                this.m_iEndTimeSec = GetSecurityEraseTime();
            }
        }

        /// <summary>
        /// Reads m_ulStartLBA, m_ulEndLBA and m_iEndTimeSec as SetParameters left them. Returns the
        /// writer's last result, and the step result goes to m_iRsltCode.
        /// </summary>
        public int ExecuteNoTransferWrite()
        {
            int CommandResult = 0;
            // Progress restarts at 0 because the writer advances m_Progress by reference during
            // IssueWrite.
            m_Progress = 0;
            UInt64 NumOfBlock = 0;

            m_startTime = m_StepResult.TestStartTime;
            m_StepResult.ErrorStepCode = (uint)StepResultStruct.ErrorStepCodeDef.ReadWriteTest;
            m_StepResult.ErrCodeL10_main = 0;
            // A status of 0 means pass unless one of the branches below sets something else.
            uiResultStatus = 0;

            // DeviceInit returning 2 means the drive stayed busy; the write is skipped and status
            // 4 is reported.
            CommandResult = this.DeviceInit();
            if (CommandResult != 2)
            {
                // Block count is end minus start, so the end LBA itself is not included.
                NumOfBlock = m_ulEndLBA - m_ulStartLBA;
                // The no-transfer write is product specific; product types other than 1 and 2 end
                // with status 0x8000.
                if (m_Hddinfo.ProductType == 1)
                {
                    // The product 1 writer receives no start LBA or block count, so NumOfBlock is
                    // used only by the product 2 writer.
                    NorteVex.ATAQualenixTestSequence.QualenixNoTransferWrite OW = new NorteVex.ATAQualenixTestSequence.QualenixNoTransferWrite(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    OW.TimeOutValueProperty = (ulong)m_iEndTimeSec;
                    // The handling below treats 0 as success, 1 as a write error, 2 as the time
                    // limit and any other value as unknown.
                    CommandResult = OW.IssueWrite(ref m_Progress);
                    if (CommandResult != 0)
                    {
                        if (CommandResult == 1)
                        {
                            uiResultStatus = 1;
                            // The writer's error LBA goes into slot 0, and ErrorCheck is called
                            // with the same index 0.
                            m_ErrInfo[0].ErrorLBA = OW.WriteErrorLBA;
                            ErrorCheck(0, ""); 
                            this.m_ulErrNum++;
                        }
                        else if (CommandResult == 2)
                        {
                            // For product 1 the time limit is reported as status 2, so it gets the
                            // command-derived suffix rather than the E1 suffix of status 6.
                            uiResultStatus = 2;
                            m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");
                            m_strErrMsg.Append("      Test Time Over\r\n");
                            this.m_ulErrNum++;
                        }
                        else
                        {
                            // An unknown result adds a message but does not increase m_ulErrNum.
                            uiResultStatus = 5;
                            m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                            m_strErrMsg.Append(this.GetCommandHistory(5));

                        }
                    }
                    // The writer may change the timeout value, so it is copied back.
                    this.m_iEndTimeSec = (int)OW.TimeOutValueProperty;
                }
                else if (m_Hddinfo.ProductType == 2)
                {
                    NorteVex.ATABrilanixTestSequence.BrilanixNoTransferWrite FW = new NorteVex.ATABrilanixTestSequence.BrilanixNoTransferWrite(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    FW.TimeOutValueProperty = (ulong)m_iEndTimeSec;
                    // Only this writer is given the range start and the block count from end minus
                    // start.
                    CommandResult = FW.IssueWrite(m_ulStartLBA, NumOfBlock, ref m_Progress);
                    if (CommandResult != 0)
                    {
                        if (CommandResult == 1)
                        {
                            uiResultStatus = 1;
                            // As with product 1, slot 0 takes the writer's error LBA before
                            // ErrorCheck(0, "").
                            m_ErrInfo[0].ErrorLBA = FW.WriteErrorLBA;
                            ErrorCheck(0, "");
                            this.m_ulErrNum++;
                        }
                        else if (CommandResult == 2)
                        {
                            // Result 2 splits into a busy timeout (status 2) and a test time limit
                            // (status 6), using the writer's own status.
                            if (FW.uiResultStatus == 2)
                            {
                                uiResultStatus = 2;
                                m_strErrMsg.Append("      Busy Time Out.\r\n");
                                CHSRecord CHSR;
                                m_strErrMsg.Append("      LBA = " + FW.WriteErrorLBA.ToString("X8") + "h(" + FW.WriteErrorLBA.ToString("X8") + ")   \r\n");
                                CHSR = TranslateLBAtoCHS(FW.WriteErrorLBA);
                                m_strErrMsg.Append("      CHS Addres : Cyl " + CHSR.ulCyl.ToString("") + "  Hd " + CHSR.btHd.ToString("") + " Sec " + CHSR.uiSct.ToString("") + " \r\n");
                                // The busy-timeout entry logs ulLastLBA as its error LBA, while
                                // the message above shows FW.WriteErrorLBA.
                                m_ErrInfo[this.m_ulErrNum].ErrorLBA = ulLastLBA;
                                // The physical location comes from translating FW.WriteErrorLBA.
                                m_ErrInfo[this.m_ulErrNum].phyHead = CHSR.btHd;
                                m_ErrInfo[this.m_ulErrNum].phyCyl = CHSR.ulCyl;
                                m_ErrInfo[this.m_ulErrNum].phySector = CHSR.uiSct;
                            }
                            else
                            {
                                // The time-limit case fills the slot at m_ulErrNum with status and
                                // error registers read through cmd, then logs it.
                                uiResultStatus = 6;
                                m_strErrMsg.Append("      Since the time limit was exceeded, this test was stopped.\r\n");

                                this.m_ErrInfo[this.m_ulErrNum].ErrorLBA = FW.WriteErrorLBA;
                                // The command code is recorded as 0 for this case.
                                this.m_ErrInfo[this.m_ulErrNum].CMDCode = 0;
                                this.m_ErrInfo[this.m_ulErrNum].Status = (byte)cmd.ReadSTSRegister(ref m_ptAtaIO);
                                this.m_ErrInfo[this.m_ulErrNum].ErrReg = (byte)cmd.ReadFTRegister(ref m_ptAtaIO);

                                CHSRecord CHSR = TranslateLBAtoCHS(this.m_ErrInfo[this.m_ulErrNum].ErrorLBA);
                                this.m_ErrInfo[this.m_ulErrNum].phyHead = CHSR.btHd;
                                this.m_ErrInfo[this.m_ulErrNum].phyCyl = CHSR.ulCyl;
                                this.m_ErrInfo[this.m_ulErrNum].phySector = CHSR.uiSct;
                                this.m_ErrInfo[this.m_ulErrNum].phyPSN = CHSR.uiPSN;
                                this.m_ErrInfo[this.m_ulErrNum].ErrTime = DateTime.Now;
                                SetErrorLog((ulong)this.m_ulErrNum, "Test Time Over");
                            }
                            // A single increment covers both the busy-timeout case and the
                            // time-limit case.
                            this.m_ulErrNum++;
                        }
                        else
                        {
                            // As in the product 1 branch, an unknown result is not counted in
                            // m_ulErrNum.
                            uiResultStatus = 5;
                            m_strErrMsg.Append("      UNKNOWN ERROR.\r\n");
                            m_strErrMsg.Append(this.GetCommandHistory(5));
                        }
                    }
                    // The writer's timeout value is copied back here, as it is for product 1.
                    this.m_iEndTimeSec = (int)FW.TimeOutValueProperty;
                }
                else
                {
                    // Product types other than 1 and 2 never issue a write.
                    uiResultStatus = 0x8000;
                }
            }
            else
            {
                // Reached only when DeviceInit returned 2.
                uiResultStatus = 4;
                m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
            }

            // Progress is forced to complete whatever the outcome.
            m_Progress = 1;

            // Soft reset when the drive status is not clear, so later steps start clean.
            if ((GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO))) != 0)
            {
                // The status is read after every outcome, including the pass case.
                IssueSoftReset();
            }

            // Maps the status to rslt: 3 for write, busy, time-limit and unknown failures, 2 for a
            // busy drive or an unsupported product, and 1 for a pass.
            switch (uiResultStatus)
            {
                case 1:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    // The suffix is derived from cmd and the last command result.
                    m_StepResult.ErrCodeOption += this.GetRWCommandOptErrCode(cmd, CommandResult).ToString("X2");
                    break;

                case 2:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += this.GetRWCommandOptErrCode(cmd, CommandResult).ToString("X2");
                    break;

                case 6:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    // The time limit appends a fixed E1 suffix, independent of the command.
                    m_StepResult.ErrCodeOption += ((Byte)0xE1).ToString("X2");
                    break;

                case 5:
                    rslt = 3;
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += this.GetRWCommandOptErrCode(cmd, CommandResult).ToString("X2");
                    break;

                // Unsupported product and busy drive give result 2, not the failure result 3.
                case 0x8000:
                    rslt = 2;
                    m_StepResult.TestStopFlag = 17;
                    // An unsupported product appends a fixed F0 suffix.
                    m_StepResult.ErrCodeOption += ((Byte)0xF0).ToString("X2");
                    break;

                case 4:
                    rslt = 2;
                    m_StepResult.TestStopFlag = 17;
                    // A busy drive at start appends a fixed F2 suffix.
                    m_StepResult.ErrCodeOption += ((Byte)0xF2).ToString("X2");
                    break;

                default:
                    rslt = 1;
                    m_StepResult.TestStopFlag = 0;
                    // A pass discards the step-number prefix and leaves four zero digits.
                    m_StepResult.ErrCodeOption = ((UInt16)0).ToString("X4");
                    break;
            }

            // The end time is recorded before the log is saved, so the log carries it.
            m_StepResult.TestEndTime = DateTime.Now;
            if (m_IsEnableLog == true)
            {
                this.SaveBinaryLog();
            }

            m_iRsltCode = rslt;               // Data Transfer result
            return CommandResult;
        }
        #endregion

        #region Error check
        /// <summary>
        /// Fills error info from the task file: status from byte 7, error register from byte 1,
        /// then product-specific details; returns the error LBA.
        /// </summary>
        protected override ulong SetErrorInfo(ref ErrorInfoStruct ErrInfo)
        {
            // Task-file bytes that ReadTaskFile fills; index 1 is read as the error register and
            // index 7 as the status.
            Byte[] bTaskReg = new Byte[8];

            NorteVex.ATACommands.ATACommand VGcA = new NorteVex.ATACommands.ATACommand(m_diTest);
            VGcA.ReadTaskFile(m_ptAtaIO, ref bTaskReg);
            ErrInfo.Status = bTaskReg[7];
            ErrInfo.ErrReg = bTaskReg[1];
            // The command code comes from the newly created ATACommand object, not from cmd.
            ErrInfo.CMDCode = VGcA.IssueRegister[11];

            // Product types other than 1 and 2 keep only the task-file fields and the time, and
            // ErrorLBA stays at whatever the caller's struct held.
            if (m_Hddinfo.ProductType == 1)
            {
                NorteVex.ATAQualenixTestSequence.QualenixErrorInfo QualenixEI = new NorteVex.ATAQualenixTestSequence.QualenixErrorInfo(m_diTest, m_ptAtaIO, m_Hddinfo);
                QualenixEI.GetErrorInfo(ref ErrInfo);
            }
            else if (m_Hddinfo.ProductType == 2)
            {
                NorteVex.ATABrilanixTestSequence.BrilanixErrorInfo BrilanixEI = new NorteVex.ATABrilanixTestSequence.BrilanixErrorInfo(m_diTest, m_ptAtaIO, m_Hddinfo,ref m_alCommandLIst);
                BrilanixEI.GetErrorInfo(ref ErrInfo);
            }

            ErrInfo.ErrTime = DateTime.Now;
            // The returned LBA is the one left in ErrInfo after the product-specific fill.
            return ErrInfo.ErrorLBA;
        }
        #endregion
    }
}
