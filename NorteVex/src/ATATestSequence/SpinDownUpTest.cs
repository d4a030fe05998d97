/*
 * Repeats a spin-down/spin-up cycle on the drive. Each cycle issues STANDBY IMMEDIATE, waits 20
 * seconds, issues IDLE IMMEDIATE, then waits 10 seconds more, so a cycle takes at least 30
 * seconds. ExcuteSpinDownUpTest stops at the first failing command and records in uiResultStatus
 * which command failed and how. It then maps that status to the judgment and error code, appends a
 * text report and writes a binary log. DecodeBinFile reads the log back in SaveBinaryLog's order,
 * and reads the command log and cycle count only for later revisions.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using System.Threading;
using System.IO;
using System.Text;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// IDLE IMMEDIATE and STANDBY IMMEDIATE Test Class
    /// </summary>
    public class SpinDownUpTest : ATATests
    {
        /// <summary>
        /// Judgment from eJUDGE; for statuses the switch does not list, it keeps its previous
        /// value.
        /// </summary>
        private int rslt;
        /// <summary>
        /// Completed cycles. Only the for loop's increment advances it, so a failure in the third
        /// of five cycles leaves 2, and GetProgress shows 0.4.
        /// </summary>
        private ulong ulcurCylce;
        /// <summary>
        /// 0x01 and 0x02 mean STANDBY IMMEDIATE failed or timed out, 0x04 and 0x08 mean the same
        /// for IDLE IMMEDIATE, and 0x4000 means DeviceInit returned a warning.
        /// </summary>
        public uint uiResultStatus;
        /// <summary>
        /// Defaults to one cycle. With zero cycles the loop never runs, no command is issued, and
        /// the status stays 0, so the run passes.
        /// </summary>
        private ulong ulmaxCycle = 1;

        public SpinDownUpTest()
        {
        }

        public SpinDownUpTest(ref HDDInfoStruct Hdd_info)
        {
            // Sets only the drive info; the DirectIO, port and step number stay unset with this
            // constructor.
            m_Hddinfo = Hdd_info;
        }

        public SpinDownUpTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            base.InitParam();

            m_StepResult.StepNumber = (byte)eTEST_STATUS.STEP_ATA_TEST_30;
            // Two hex digits of step number, to which a failure appends two more.
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Returns the test progress.
        /// </summary>
        public override double GetProgress()
        {
            double Progress = 0;
            // Guards the division; with zero cycles the progress stays 0.
            if (ulmaxCycle > 0)
            {
                Progress = (double)ulcurCylce / (double)ulmaxCycle;
            }
            lock (this)
            {
                return Progress;
            }
        }//GetProgress()

        /// <summary>
        /// Execute test.
        /// </summary>
        public override int RunThread()
        {
            return ExcuteSpinDownUpTest();
        }//runthread

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Cycle count used by the loop, by GetProgress, by the report header and by the binary
            // log.
            ulmaxCycle = TestCondition.TestCycle;
        }

        public int ExcuteSpinDownUpTest()
        {
            int iCmdResult = 0;

            NorteVex.ATACommands.SetFeatures cmdSetF = new NorteVex.ATACommands.SetFeatures(m_diTest, ref m_alCommandLIst);

            NorteVex.ATACommands.ATAIdentify cmdIdentify = new NorteVex.ATACommands.ATAIdentify(m_diTest, ref m_alCommandLIst);
            NorteVex.ATACommands.StandbyImmediate cmdSdImm = new NorteVex.ATACommands.StandbyImmediate(m_diTest, ref m_alCommandLIst);
            NorteVex.ATACommands.IdleImmediate cmdIdlImm = new NorteVex.ATACommands.IdleImmediate(m_diTest, ref m_alCommandLIst);


            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SPINDOWNUP;
            m_StepResult.ErrCodeL10_main = 0;
            uiResultStatus = 0x00;

            // Initial setup: For soft reset installed drive case
            iCmdResult = DeviceInit();
            // Reset so that progress starts at 0 for this run.
            ulcurCylce = 0;

            // Both counters advance together on each completed cycle; every failure path breaks
            // out before the increment.
            for (ulong ulCnt = 0; ulCnt < ulmaxCycle; ulcurCylce++, ulCnt++)
            {
                // Only the first pass can see a DeviceInit warning here. Later passes always see
                // 0, because any other result has already broken out of the loop.
                if (iCmdResult != (int)eJUDGE.JUDGE_WARNNING)
                {
                    //issue StandbyImmediate command
                    iCmdResult = cmdSdImm.IssueCommand(this.m_ptAtaIO);

                    if (iCmdResult == 0)
                    {
                        //20 seconds delay
                        Thread.Sleep(TimeSpan.FromSeconds(20));
                        //issue IdleImmediate command
                        iCmdResult = cmdIdlImm.IssueCommand(this.m_ptAtaIO);

                        //delay after idleimmediate
                        Thread.Sleep(TimeSpan.FromSeconds(10));

                        // continue jumps to the loop increments, so the cycle is counted as done.
                        if (iCmdResult == 0)
                            continue;
                        else if (iCmdResult == (int)eJUDGE.JUDGE_WARNNING)
                        {
                            uiResultStatus = 0x08;  //busy time-out(IdlImm time-out)
                            break;
                        }
                        else
                        {
                            uiResultStatus = 0x04;  //command fail(IdlImm)
                            break;
                        }

                    }
                    else if (iCmdResult == (int)eJUDGE.JUDGE_WARNNING)
                    {
                        uiResultStatus = 0x02;  //busy time-out(SdImm time-out)
                        break;
                    }
                    else
                    {
                        uiResultStatus = 0x01;  //command fail(SdImm)
                        break;
                    }
                }
                else
                {
                    uiResultStatus = 0x4000;  //can not issue command.(Warnning)
                    break;
                }

            }

            m_strErrMsg.Append(GetSpinDownUpTestLog());

            // Standby failures append 0x80 and idle failures append 0x81 to the step number. A
            // two-digit step number with the suffix gives four hex digits.
            switch (uiResultStatus)
            {
                case 0x0: rslt = (int)eJUDGE.JUDGE_PASSED;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_NO_ERROR;
                    m_StepResult.ErrCodeOption = ((int)eTEST_STATUS.ST_ERR_NON).ToString("X4");
                    break;
                case 0x1:
                case 0x2: rslt = (int)eJUDGE.JUDGE_FAIL;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += 0x80.ToString("X2");
                    break;
                case 0x4:
                case 0x8: rslt = (int)eJUDGE.JUDGE_FAIL;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += 0x81.ToString("X2");
                    break;
                case 0x4000: rslt = (int)eJUDGE.JUDGE_WARNNING;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_WARNING).ToString("X2");
                    break;
                // Statuses 3, 5, 6 and 7 are never set by this run; like any other unlisted value,
                // they leave rslt and ErrCodeOption unchanged.
                case 0x3:
                case 0x5:
                case 0x6:
                case 0x7:
                default:
                    break;
            }

            //Progress Indicates the progress status of the test if possible
            m_Progress = 1.0;
            m_StepResult.TestEndTime = DateTime.Now;

            //Save log for binary file
            SaveBinaryLog();
            m_iRsltCode = rslt;

            // Returns the last command result, not the judgment.
            return iCmdResult;
        }//ExcuteSpinDownUpTest()

        /// <summary>
        /// Returns the SpinDownUpTest log data.
        /// </summary>
        /// <returns>String builder</returns>
        public StringBuilder GetSpinDownUpTestLog()
        {
            StringBuilder sb = new StringBuilder();
            // The cycle count is right-aligned in five characters; 3 prints as "    3".
            sb.Append("                                     [Cycle(s):" + String.Format("{0,5}", ulmaxCycle.ToString()) + "]\r\n");
            switch (uiResultStatus)
            {
                case 0x02:
                case 0x08:
                    sb.Append("      Command Busy Time Out.\r\n");
                    sb.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x01: 
                case 0x04:
                    sb.Append("      Command Fail.\r\n");
                    sb.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x4000:
                    sb.Append("      Can not issue command. Drive status is busy.\r\n");
                    break;
                case 0x0:   //passd
                case 0x3:
                case 0x5:
                case 0x6:
                case 0x7:
                default:
                    break;
            }
            return sb;
        }

        /// <summary>
        /// Save binary log
        /// </summary>
        public override void SaveBinaryLog()
        {
            // Passed to the header along with the originator code.
            uint uiOrgSize = 2;
            BinaryLogFile blogfile = new BinaryLogFile();
            UInt32 CommandLogCount;

            // The header is written first with a body start of 0. It is rewritten at the end, once
            // the sizes are known.
            FileStream binFile = (FileStream)blogfile.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            //********************** BODY *********************/
            long BodyStart = binFile.Position;

            //Over write magic number after read all data.
            uint BodyStartTentative = 0;

            uint BodyReserved = (uint)LogFile.eLOG_HEADER_SIZE.HEADER_SIZE_16;

            //Write header
            blogfile.SaveLogHeader(BodyStartTentative,
                                    (uint)OriginaterCode.SPINDOWNUP,
                                    uiOrgSize,
                                    BodyReserved,
                                    binFile
                                    );

            //Write the body
            blogfile.WriteByte(m_Status, binFile);								    //STATUS;
            blogfile.WriteByte(m_StepResult.TestStopFlag, binFile);					//FLAG;
            blogfile.WriteDateTime(m_StepResult.TestStartTime, binFile);			//STARTtime;
            blogfile.WriteDateTime(m_StepResult.TestEndTime, binFile);			    //COMPLETEtime;

            blogfile.WriteByte((byte)rslt, binFile);						        //RSLTFLAG;

            UInt16 ErrCode = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            blogfile.WriteUInt16(ErrCode, binFile);							        //ErrCode

            blogfile.WriteUInt32(uiResultStatus, binFile);                          //uiResultStatus

            blogfile.WriteStrToChars(m_StepNameDisplay, (int)LogFile.eLOG_STEPNAME_SIZE.HEADER_SIZE_30, binFile);		//STEPNAME;

            //Calcurate body length.
            BodyReserved = (uint)(binFile.Position - BodyStart);

            //Command log size
            CommandLogCount = 0;
            // Zero placeholder that DecodeBinFile reads into ybi2 and discards.
            blogfile.WriteUInt32(CommandLogCount, binFile);

            // number of command log
            blogfile.WriteUInt32((uint)m_alCommandLIst.Count, binFile);
            // save each command log
            for (Int32 Index = 0; Index < m_alCommandLIst.Count; Index++)
            {
                byte[,] arCommands = (byte[,])m_alCommandLIst[Index];
                blogfile.WriteByteOfTwoDimensions(arCommands, binFile);
            }

            // Written after the command log, matching DecodeBinFile, which reads it last and only
            // when uiRev is at least 2.
            blogfile.WriteUInt64(ulmaxCycle, binFile);

            //******over write body len and body start magic number.
            BodyStart = binFile.Position - BodyStart;

            //In order to make BodyStart, backward 8 byte positon.
            //SetLength
            blogfile.SaveLogHeaderUpDate((uint)BodyStart,
                                    (uint)OriginaterCode.SPINDOWNUP,
                                    uiOrgSize,
                                    BodyReserved,
                                    binFile
                                    );

            binFile.Close();
        }//SaveBinaryLog()

        /// <summary>
        /// Restores the step's fields from a log written by SaveBinaryLog, reading them in the same
        /// order.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            UInt32 RtnErr = 0;
            BinaryLogFile blogfile = new BinaryLogFile();

            // check file end
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                m_Status = blogfile.ReadByte(fs);					//STATUS;
                m_StepResult.TestStopFlag = blogfile.ReadByte(fs);                 //FLAG;
                m_StepResult.TestStartTime = blogfile.ReadDateTime(fs);            //STARTtime;
                m_StepResult.TestEndTime = blogfile.ReadDateTime(fs);              //COMPLETEtime;
                m_iRsltCode = blogfile.ReadByte(fs);				//RSLTFLAG;
                UInt16 uiErrorcode = blogfile.ReadUInt16(fs);				//ERR_CODE;
                m_StepResult.ErrCodeOption = uiErrorcode.ToString("X4");
                uiResultStatus = blogfile.ReadUInt32(fs);				//ERR_YOUBI1;			//uiResultStatus
                m_StepNameDisplay = blogfile.ReadCharsToStr((int)LogFile.eLOG_STEPNAME_SIZE.HEADER_SIZE_30, fs);	//STEPNAME;
                uint ybi2 = blogfile.ReadUInt32(fs);
                
                // The command log is read only for revision 1 or later. Without it, the cycle
                // count that follows cannot be located.
                if (uiRev >= 1)
                {
                    // The command log
                    int size = (int)blogfile.ReadUInt32(fs);
                    for (int i = 0; i < size; i++)
                    {
                        byte[,] comLog = blogfile.ReadByteOfTwoDimensions(fs);
                        // Entries are appended to whatever m_alCommandLIst already holds.
                        m_alCommandLIst.Add(comLog);
                    }
                }

                if (uiRev >= 2)
                {
                    // For lower revisions ulmaxCycle keeps its current value, which defaults to 1.
                    ulmaxCycle = blogfile.ReadUInt64(fs);               //m_ulmaxCycle;
                }                
            }
            else
            {
                RtnErr = 1;
            }
            return RtnErr;
        }//DecodeBinFile()
    }//SpinDownUpTest
}//end of NorteVex.
