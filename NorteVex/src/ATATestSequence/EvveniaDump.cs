/*
 * Reads sectors at LBA 60 and then 501, checks them for a fixed ASCII signature at the start, and
 * when it is found takes a result code and a test count from bytes 22 and 23. ExcuteEvveniaDump
 * runs the whole step. It sets uiResultStatus from the command outcome and the decoded code, turns
 * that status into the judgment and the error code, appends a text report from GetEvveniaDumpLog,
 * and writes a binary log. The shared fields carry data between these steps, so
 * GetEvveniaLogDecode must run after a successful read and before JudgeResultCode and the report.
 * DecodeBinFile reads the log back in the exact order SaveBinaryLog writes it, so the two must
 * change together.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Text;
using NorteVex.DumpForms;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Test step that holds the sector read from the drive and the fields decoded from it; the run,
    /// the text report and the binary log all share them.
    /// </summary>
    public class EvveniaDump :ATATests
    {
        /// <summary>
        /// Judgment value from eJUDGE, set by the status switch in ExcuteEvveniaDump and written to
        /// the binary log as one byte.
        /// </summary>
        int rslt = 0;
        /// <summary>
        /// Run outcome: 0 passed, 0x01 command failure, 0x02 busy time-out, 0x03 a failing code
        /// from JudgeResultCode, 0x04 signature not found, 0x4000 the drive could not take
        /// commands; it selects both the judgment and the report text.
        /// </summary>
        public uint uiResultStatus;
        /// <summary>
        /// After the read loop this holds the LBA where the signature was found or where reading
        /// stopped, and that LBA is shown in the report and stored in the log.
        /// </summary>
        private ulong m_TargetLBA;
        /// <summary>
        /// Set to "PASS" or "FAIL" by GetEvveniaLogDecode; it stays null when no signature was
        /// found, and it is written to the binary log as four characters.
        /// </summary>
        private string m_strDSTResult = null;
        public byte m_bDSTResultCode;
        private byte m_bDSTTestCount;
        /// <summary>
        /// Starts empty, SetParameters makes it 512 zero bytes, and each successful read replaces
        /// it, so the log stores the last successful read or the zero buffer if no read succeeded.
        /// </summary>
        byte[] m_bTargetBuffer = new byte[0];

        public EvveniaDump()
        { }

        /// <summary>
        /// Constructor of EvveniaDump
        /// </summary>
        /// <param name="Hdd_info"></param>
        public EvveniaDump(ref HDDInfoStruct Hdd_info)
        {
            // Sets only the drive info; the DirectIO, port and step number that ExcuteEvveniaDump
            // uses stay unset with this constructor.
            m_Hddinfo = Hdd_info;
        }//EvveniaDump()

        public EvveniaDump(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            m_StepResult.StepNumber = (byte)eTEST_STATUS.STEP_ATA_TEST_70;
            // ErrCodeOption starts as the step number in two hex digits; a failure appends two
            // more, giving the four hex digits that SaveBinaryLog parses as a UInt16.
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }//EvveniaDump()

        /// <summary>
        /// Returns the test progress.
        /// </summary>
        public override double GetProgress()
        {            
            // Progress only moves from 0 to 1.0, which is set when ExcuteEvveniaDump finishes.
            double Progress = m_Progress;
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
            // Returns the last command result, not the judgment; the judgment is stored in
            // m_iRsltCode.
            return ExcuteEvveniaDump();
        }//runthread

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // m_TargetLBA set here is overwritten by the fixed LBA list in ExcuteEvveniaDump; only
            // TestOption2, the block count, takes effect.
            m_TargetLBA = (ulong)TestCondition.TestOption1;
            // Block count passed to every ReadSectors call in the run.
            m_iBlock = (int)TestCondition.TestOption2;
            // If no read succeeds, these zero bytes are what SaveBinaryLog stores.
            m_bTargetBuffer = new byte[512];
        }

        /// <summary>
        /// Executes the evvenia dump.
        /// </summary>
        /// <returns>Int</returns>
        public int ExcuteEvveniaDump()
        {
            int iCmdResult = 0;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.EVVENIADUMP;
            m_StepResult.ErrCodeL10_main = 0;
            uiResultStatus = 0x00;

            // Initial setup: For soft reset installed drive case
            iCmdResult = DeviceInit();
            // A warning from DeviceInit skips all reads, and the status becomes 0x4000.
            if (iCmdResult != (int)eJUDGE.JUDGE_WARNNING)
            {
                NorteVex.ATACommands.ReadSectors cmdReadSectors =
                        new NorteVex.ATACommands.ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);

                // Targets LBA "60, 501"
                List<UInt64> m_TargetLBAs = new List<UInt64>();
                // LBA 60 is always read first.
                m_TargetLBAs.Add(60);
                // LBA 501 is read only when LBA 60 reads without error but holds no signature.
                m_TargetLBAs.Add(501);

                bool bSignatureFound = false;
                // The loop ends early on a found signature or on the first command error, so a
                // command failure at LBA 60 means 501 is never tried.
                foreach (UInt64 iLba in m_TargetLBAs)
                {
                    // Set LBA
                    m_TargetLBA = iLba;
                    //Issue ReadSectors command
                    iCmdResult = cmdReadSectors.IssueCommand(m_ptAtaIO, m_TargetLBA, m_iBlock);
                    if (iCmdResult == 0)
                    {
                        // Each 16-bit word becomes two bytes, high byte first. A word 0x1234 gives
                        // 0x12 then 0x34, so N words give 2N bytes. The byte offsets used by
                        // CheckSignature and GetEvveniaLogDecode depend on this order.
                        m_bTargetBuffer = new byte[cmdReadSectors.uiBuffer.Length * (int)eDATA_BYTE_SIZE.USHORT];
                        for (int i = 0; i < cmdReadSectors.uiBuffer.Length; i++)
                        {
                            m_bTargetBuffer[i * (int)eDATA_BYTE_SIZE.USHORT] = (byte)(cmdReadSectors.uiBuffer[i] >> 8);
                            m_bTargetBuffer[(i * (int)eDATA_BYTE_SIZE.USHORT) + 1] = (byte)(cmdReadSectors.uiBuffer[i] & 0xFF);
                        }

                        // This is evaluated again on each successful read, so only the last sector
                        // read decides the result.
                        bSignatureFound = CheckSignature(m_bTargetBuffer);
                    }
                    else if (iCmdResult == (int)eJUDGE.JUDGE_WARNNING)
                    {
                        uiResultStatus = 0x02;  //busy time-out
                        break;
                    }
                    else
                    {
                        uiResultStatus = 0x01;  //command fail
                        break;
                    }

                    if (bSignatureFound)
                    {
                        break;
                    }
                }

                if (bSignatureFound)
                {
                    // Must run before JudgeResultCode, which switches on the m_bDSTResultCode
                    // filled in here.
                    GetEvveniaLogDecode();
                    // The status can only become 0 or 3 here. A code outside JudgeResultCode's
                    // list, 0x80 included, leaves status 0 and a pass.
                    uiResultStatus = JudgeResultCode();
                }
                else
                {
                    // With iCmdResult 0 here, every read succeeded but neither sector held the
                    // signature. On a command error, the status set inside the loop is kept.
                    if (iCmdResult == 0)
                    {
                        uiResultStatus = 0x04;  //Failed read evvenia report(signature not found)
                    }
                }
            }
            else
            {
                uiResultStatus = 0x4000;  //can not issue command.(Warnning)
            }
            // The report text depends on uiResultStatus, so it is built only after the status is
            // final.
            m_strErrMsg.Append(GetEvveniaDumpLog());
            // The same text goes to both logs, so GetEvveniaDumpLog is called twice and builds the
            // dump twice.
            m_strErrMsg_STD.Append(GetEvveniaDumpLog());

            // Status 0x4 (no signature) and 0x8000 are warnings, not failures. 0x3 is a failure
            // with the read time-out code. Any status not listed is a failure with ERR_UNKNOWN.
            switch (uiResultStatus)
            {
                case 0x0: rslt = (int)eJUDGE.JUDGE_PASSED;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_NO_ERROR;
                    // On a pass ErrCodeOption is replaced, not appended, so the step-number prefix
                    // is dropped.
                    m_StepResult.ErrCodeOption = ((int)eTEST_STATUS.ST_ERR_NON).ToString("X4");
                    break;
                case 0x1: rslt = (int)eJUDGE.JUDGE_FAIL;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_CMD_FAIL).ToString("X2");
                    break;
                case 0x2: rslt = (int)eJUDGE.JUDGE_FAIL;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_BUSY_TIME_OUT).ToString("X2");
                    break;
                case 0x3: rslt = (int)eJUDGE.JUDGE_FAIL;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_BUSY_TIME_OUT_READ).ToString("X2");
                    break;
                case 0x4000: rslt = (int)eJUDGE.JUDGE_WARNNING;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_WARNING).ToString("X2");
                    break;
                case 0x4:
                case 0x8000:
                    rslt = (int)eJUDGE.JUDGE_WARNNING;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_NORMAL).ToString("X2");
                    break;
                default:
                    rslt = (int)eJUDGE.JUDGE_FAIL;
                    m_StepResult.TestStopFlag = (int)eTEST_STOP_FLAG.STOP_ERROR;
                    m_StepResult.ErrCodeOption += ((int)eERROR_CODE.ERR_UNKNOWN).ToString("X2");
                    break;
            }

            //Progress Indicates the progress status of the test if possible
            m_Progress = 1.0;
            // The end time must be set before SaveBinaryLog, which writes it.
            m_StepResult.TestEndTime = DateTime.Now;

            //Save log for binary file
            SaveBinaryLog();
            m_iRsltCode = rslt;

            // This is 0 whenever the last read succeeded, even when the decoded code led to a
            // failed judgment.
            return iCmdResult;
        }//ExcuteEvveniaDump()

        public bool CheckSignature(byte[] bBuf)
        {
            bool bIsFound = false;
            // Only the first 21 bytes, read as ASCII, are compared with the literal, so bytes
            // after them do not affect the match.
            string strSignature = GetASCIIStr(bBuf, 0, 21);
            if (strSignature == "EVVENIA DST SIGNATURE")
            {
                bIsFound = true;
            }
            return bIsFound;
        }

        public void GetEvveniaLogDecode()
        {
            // Byte 21 is not used; byte 22 holds the result code and byte 23 the test count.
            m_bDSTResultCode = m_bTargetBuffer[22];
            m_bDSTTestCount = m_bTargetBuffer[23];
            // Only 0x80 gives PASS. Every other code, 0x00 included, shows FAIL in the text field
            // and the log.
            if (m_bDSTResultCode == 0x80)
            {
                m_strDSTResult = "PASS";
            }
            else
            {
                m_strDSTResult = "FAIL";
            }
        }

        public uint JudgeResultCode()
        {
            uint uRslt = 0;
            // These eight codes give status 3, which ExcuteEvveniaDump maps to a failure. For
            // example 0x06 gives 3 and a fail, while 0x89 gives 0 and a pass.
            switch (m_bDSTResultCode)
            {
                case 0x01:
                case 0x03:
                case 0x06:
                case 0x08:
                case 0x0D:
                case 0x0E:
                case 0x14:
                case 0x1A:
                    uRslt = 0x0003;
                    break;
                default:
                    break;
            }
            return uRslt;
        }

        /// <summary>
        /// Gets the evvenia dump log.
        /// </summary>
        public StringBuilder GetEvveniaDumpLog()
        {
            StringBuilder sb = new StringBuilder();
            switch (uiResultStatus)
            {
                // Statuses 0 and 3 print the decoded fields and a dump of the buffer. The other
                // listed statuses print one line, and command errors also print the last five
                // commands. A status not listed gives empty text.
                case 0x0:
                case 0x3:
                    sb.Append("      Evvenia DST Result (LBA " + m_TargetLBA.ToString("D") + ")\r\n");
                    sb.Append("      Latest Test Result Code: " + m_bDSTResultCode.ToString("X2") + "h\r\n");
                    sb.Append("      - Detail Description -\r\n");
                    sb.Append(GetDetailDescriptionMessage() + "\r\n");
                    sb.Append("\r\n");
                    // The count is shown in hex with an h suffix; a count of 12 prints as "Ch".
                    sb.Append("      Test Count:  " + m_bDSTTestCount.ToString("X") + "h\r\n");
                    int iUseScale = 10;
                    // The form is created only to format the 512-byte dump and is disposed right
                    // after use.
                    DumpForm EvveniaDumpForm = new DumpForm(0, 0, iUseScale);
                    sb.Append(EvveniaDumpForm.GetDump512(m_bTargetBuffer, iUseScale));
                    EvveniaDumpForm.Dispose();
                    break;
                case 0x2:
                    sb.Append("      Command Busy Time Out.\r\n");
                    sb.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x1:
                    sb.Append("      Command Fail.\r\n");
                    sb.Append(GetCommandHistoryLast5().ToString());
                    break;
                case 0x4:
                    sb.Append("      Signature not found.\r\n");
                    break;
                case 0x4000:
                    sb.Append("      Can not issue command. Drive status is busy.\r\n");
                    break;
            }
            return sb;
        }//getResult

        /// <summary>
        /// Return message about Evvenia test result code of detailed description
        /// </summary>
        public StringBuilder GetDetailDescriptionMessage()
        {
            StringBuilder sb = new StringBuilder();
            // Gives a fixed description for each known code; any other code prints "Unknown Result
            // Code."
            switch (m_bDSTResultCode)
            {
                case 0x80:
                    sb.Append("      Passed DST.");
                    break;
                case 0x89:
                    sb.Append("      DST started, but interrupted by reset from host or power interruption before completion.");
                    break;
                case 0x00:
                    sb.Append("      Indicates DST has not been run in this receiver.");
                    break;
                case 0x01:
                    sb.Append("      Indicates the diagnostic being run has resolved to a failure decision.  This result is\r\n");
                    sb.Append("      common to many tests within the DST diagnostic. Used in context with the current test.");
                    break;
                case 0x02:
                    sb.Append("      The HDD is either not connected or is malfunctioning enough to not respond to the STB\r\n");
                    sb.Append("      HDD drivers.");
                    break;
                case 0x03:
                    sb.Append("      DST timeout value has been exceeded.");
                    break;
                case 0x04:
                    sb.Append("      The HDD could not respond with identity information.");
                    break;
                case 0x05:
                    sb.Append("      The HDD SMART subsystem is not responding.");
                    break;
                case 0x06:
                    sb.Append("      Read Error during the DST is the reason for failure. This result is used for both the \r\n");
                    sb.Append("      short and long DST.");
                    break;
                case 0x08:
                    sb.Append("      The SMART Status reported a Failure.");
                    break;
                case 0x0C:
                    sb.Append("      DST command could not be invoked.");
                    break;
                case 0x0D:
                    sb.Append("      DST Long Timeout has been exceeded.");
                    break;
                case 0x0E:
                    sb.Append("      DST Short timeout has been exceeded.");
                    break;
                case 0x10:
                    sb.Append("      DST testing was interrupted by reset from host.");
                    break;
                case 0x14:
                    sb.Append("      HDD has been in > than 2 systems that DST resulted in code'10'. This is a very rare case.");
                    break;
                case 0x1A:
                    sb.Append("      Failure accessing/ reading HDD security keys after IDDRIVE");
                    break;
                default:
                    sb.Append("      Unknown Result Code.");
                    break;
            }
            return sb;
        }

        /// <summary>
        /// Save binary log
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint uiOrgSize = 0;
            BinaryLogFile blogfile = new BinaryLogFile();
            UInt32 CommandLogCount;

            // The header is written first with a body start of 0. It is rewritten at the end, once
            // the sizes are known.
            FileStream binFile = (FileStream)blogfile.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            //********************** BODY *********************/
            long BodyStart = binFile.Position;

            //Over write magic number after read all data.
            uint BodyStartTentative = 0;

            // Placeholder reserved size; it is replaced after the fixed fields are written.
            uint BodyReserved = (uint)LogFile.eLOG_HEADER_SIZE.HEADER_SIZE_16;

            //Write header
            blogfile.SaveLogHeader(BodyStartTentative,
                                    (uint)OriginaterCode.EVVENIADUMP,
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

            // ErrCodeOption is parsed as hex, so it must hold at most four hex digits.
            UInt16 ErrCode = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            blogfile.WriteUInt16(ErrCode, binFile);							        //ErrCode

            blogfile.WriteUInt32(uiResultStatus, binFile);                          //uiResultStatus

            blogfile.WriteStrToChars(m_StepNameDisplay, (int)LogFile.eLOG_STEPNAME_SIZE.HEADER_SIZE_30, binFile);		//STEPNAME;

            //Calcurate body length.
            BodyReserved = (uint)(binFile.Position - BodyStart);
            //***************************************************/

            //Command log size
            CommandLogCount = 0;
            // Zero placeholder that DecodeBinFile reads into ybi2 and discards.
            blogfile.WriteUInt32(CommandLogCount, binFile);

            // From here on the fields belong to this step only, and they must stay in the order
            // DecodeBinFile reads them.
            blogfile.WriteUInt64(m_TargetLBA, binFile);

            //EvveniaDumpResult					        	//DSTresult;
            blogfile.WriteStrToChars(m_strDSTResult, 4, binFile);

            //Latest Test Result Code						    //DSTResultCode
            blogfile.WriteByte(m_bDSTResultCode, binFile);

            //Test Count
            blogfile.WriteByte(m_bDSTTestCount, binFile);

            //Buffer data size
            blogfile.WriteUInt32((uint)m_bTargetBuffer.Length, binFile);
            //Evvenia test read data
            blogfile.WriteBuffer(m_bTargetBuffer, binFile);

            // number of command log
            blogfile.WriteUInt32((uint)m_alCommandLIst.Count, binFile);
            // save each command log
            for (Int32 Index = 0; Index < m_alCommandLIst.Count; Index++)
            {
                byte[,] arCommands = (byte[,])m_alCommandLIst[Index];
                blogfile.WriteByteOfTwoDimensions(arCommands, binFile);
            }

            //******over write body len and body start magic number.
            BodyStart = binFile.Position - BodyStart;

            //In order to make BodyStart, backward 8 byte positon.
            //SetLength
            blogfile.SaveLogHeaderUpDate((uint)BodyStart,
                                    (uint)OriginaterCode.EVVENIADUMP,
                                    uiOrgSize,
                                    BodyReserved,
                                    binFile
                                    );

            binFile.Close();
        }//SaveBinaryLog()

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
                // Reads the zero placeholder written by SaveBinaryLog, to keep the read position
                // aligned.
                uint ybi2 = blogfile.ReadUInt32(fs);

                m_TargetLBA = blogfile.ReadUInt64(fs);              //m_TargetLBA      

                //EvveniaDumpResult					        //DSTresult
                m_strDSTResult = blogfile.ReadCharsToStr(4, fs);

                //Latest Test Result Code						//DSTResultCode
                m_bDSTResultCode = blogfile.ReadByte(fs);

                //Test Count
                m_bDSTTestCount = blogfile.ReadByte(fs);

                //Buffer data size
                int size_dm = (int)blogfile.ReadUInt32(fs);
                //Evvenia test read data
                m_bTargetBuffer = blogfile.ReadBytes(size_dm, fs);

                // The command log
                int size = (int)blogfile.ReadUInt32(fs);
                for (int i = 0; i < size; i++)
                {
                    byte[,] comLog = blogfile.ReadByteOfTwoDimensions(fs);
                    // Entries are appended to whatever m_alCommandLIst already holds.
                    m_alCommandLIst.Add(comLog);
                }
            }
            else
            {
                RtnErr = 1;
            }
            return RtnErr;
        }//DecodeBinFile()
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            logCSV.AddStepResult(this);
        }//SetCSVDataRef()

        #region Definitions
        private enum eDATA_BYTE_SIZE
        {
            /// <summary>
            /// Equals 2; it doubles the word count into a byte count and steps the byte index.
            /// </summary>
            USHORT = sizeof(ushort),
        }
        #endregion
    }//EvveniaDump
}//end of NorteVex.ATATestSequence

/* end of EvveniaDump.cs */
