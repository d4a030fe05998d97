/*
 * Runs a drive test step that reads sector 0 and, except for OQA runs, the sector at the native
 * max address capped to the drive's recorded MaxLBA. Each sector is stored as bytes with each
 * word's high byte first, and the result becomes a status, an error code, a hex-dump report and a
 * binary log record. SetParameters must pick the customer before ExcuteSequence runs CheckMinLBA,
 * CheckMaxLBA and, for TORRITIX on a pass, CheckPPID; each writes failures into the shared
 * iResultStatus and blNotZero fields. SaveBinaryLog writes those fields in a fixed order that
 * DecodeBinFile reads back, restoring what ShowReultLog prints.
 */
using System;
using System.Text;
using System.IO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Runs one test step: reads LBA 0 and, unless the customer is OQA, the last LBA, and fails if
    /// either read fails or either sector holds a non-zero word. For TORRITIX it also compares the
    /// serial number in a log sector with the label.
    /// </summary>
    public class CheckFeaturing : ATATests
    {
        // 定义状态
        public int iResultStatus = (int)CheckMinMaxLBAStatus.NOT_START;
        // 容量
        public UInt64 ulMAXLBA;
        /// <summary>
        /// One sector of 512 bytes built from 256 words, high byte first, so a word 0x4142 lands as
        /// 0x41 then 0x42; SaveBinaryLog writes its length before it, and DecodeBinFile may replace
        /// it with a buffer of the logged length.
        /// </summary>
        public byte[] bMinLBABuf = new byte[512];
        public byte[] bMaxLBABuf = new byte[512];

        /// <summary>
        /// Set to true by CheckMinLBA or CheckMaxLBA when any word of either sector is non-zero,
        /// and nothing shown clears it, so one non-zero word in either sector is enough to turn a
        /// clean read into BUFFERNOTZERO.
        /// </summary>
        private bool blNotZero = false;

        // 客户取值
        private const byte GENERIC = 0x0;
        /// <summary>
        /// These values are matched against TestOption1 in SetParameters and written as one byte
        /// into the binary log.
        /// </summary>
        private const byte TORRITIX = 0x1;
        private const byte OQA = 0x2;
        /// <summary>
        /// Left at its default of zero, which equals GENERIC, until SetParameters assigns it; it
        /// decides whether the max LBA read, the serial check and their report sections happen.
        /// </summary>
        private byte bSelectedCustomer;
        // 读取Order PPID相关参数
        private string stRecordedPPID = "";
        /// <summary>
        /// Copied from m_Hddinfo.CustomerSN by CheckPPID; stRecordedPPID holds the serial rebuilt
        /// from the log sector, and both strings keep their earlier values, empty on a new
        /// instance, whenever CheckPPID does not run.
        /// </summary>
        private string stLabelPPID = "";

        /// <summary>
        /// Each code is cast to a byte and appended as two hex digits to the error code, so
        /// PPIDMISCOMPARE (8) adds "08"; the same value is also logged as a UInt32.
        /// </summary>
        private enum CheckMinMaxLBAStatus : uint
        {
            PASS = 0,
            MINLBAREADFAIL = 1,
            MAXLBAREADFAIL = 2,
            READ2SECTORFAIL = 3,
            NATIVEMAXFAIL = 4,
            BUFFERNOTZERO = 5, 
            NOT_START = 6,
            UNKNOWN_FAIL = 7,
            PPIDMISCOMPARE = 8,
            READLOGFAIL = 9,
            NOT_SUPPORT = 255
        }

        /// <summary>
        /// Leaves the drive handles unassigned, so only members that avoid the drive, such as
        /// DecodeBinFile and ShowReultLog, can work on an instance made this way.
        /// </summary>
        public CheckFeaturing() { }

        /// <summary>
        /// Stores the drive handles shared by every command this step issues and fixes the step
        /// number used by the error code.
        /// </summary>
        public CheckFeaturing(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            // 赋值
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;

            // 定义该Step通用部分
            m_StepResult.StepNumber = (byte)OptionStepNumber.CheckMinMaxLBA;
            // Starts the error code as the step number in two hex digits; for a failure
            // ExcuteSequence appends the status, so a step number of 0x0C with MAXLBAREADFAIL
            // gives "0C02".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Reads m_Progress inside a lock on this instance and returns the copy; ExcuteSequence
        /// raises it from 0.1 to 1.0 as it goes.
        /// </summary>
        public override double GetProgress()
        {
            double dbProgress;

            lock (this)
            {
                dbProgress = m_Progress;
            }

            return dbProgress;
        }

        /// <summary>
        /// TestOption1 is a double compared exactly with 1 and 2, so 1.0 selects TORRITIX, 2.0
        /// selects OQA, and any other value, such as 0 or 1.5, selects GENERIC.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            if (TestCondition.TestOption1 == (double)TORRITIX)
                bSelectedCustomer = TORRITIX;

            else if (TestCondition.TestOption1 == (double)OQA)
            {
                bSelectedCustomer = OQA;
                // This early return is the last statement of the method anyway, so OQA gets no
                // other treatment here.
                return;
            }
            else
            {
                bSelectedCustomer = GENERIC;
            }
        }

        /// <summary>
        /// Passes on ExcuteSequence's result unchanged: 1 when the step passed and 3 when it
        /// failed.
        /// </summary>
        public override int RunThread()
        {
            int iRtnEx = ExcuteSequence();

            return iRtnEx;
        }

        /// <summary>
        /// Runs the reads, settles the final status, builds the error code and stop flag, appends
        /// the report and writes the binary log; progress moves through 0.1, 0.4, 0.8 (TORRITIX
        /// only), 0.9 and 1.0.
        /// </summary>
        public int ExcuteSequence()
        {
            int iStatus = -1;
            int iRtn = -1;
            
            m_Progress = 0.1;
            // Step1: Read Min LBA Check Max LBA
            iStatus = CheckMinLBA();

            m_Progress = 0.4;
            // For OQA the max LBA read is skipped, so iStatus still holds the sector 0 result and
            // bMaxLBABuf and ulMAXLBA keep their earlier contents for the report and the log.
            if (bSelectedCustomer != OQA)
            {
                iStatus = CheckMaxLBA();                
            }

            // iStatus only reflects the last command, so a failed sector 0 read followed by a
            // passing max read would look like a pass; the second test keeps MINLBAREADFAIL in
            // that case. On a pass the status goes from NOT_START to PASS, or to BUFFERNOTZERO if
            // blNotZero was set.
            if ((iStatus == (int)(CheckMinMaxLBAStatus.PASS)) && (iResultStatus != (int)CheckMinMaxLBAStatus.MINLBAREADFAIL))
            {
                //  检查是否包含非0数据
                if (blNotZero)
                {
                    iResultStatus = (int)CheckMinMaxLBAStatus.BUFFERNOTZERO;
                }
                else iResultStatus = (int)CheckMinMaxLBAStatus.PASS;
            }

            // 检查Customer S/N
            if ((bSelectedCustomer == TORRITIX) && (iResultStatus == (int)CheckMinMaxLBAStatus.PASS))
            {
                // The serial check runs only when every read passed and both sectors were all
                // zero; CheckPPID reports through iResultStatus, and its returned command status
                // is not used for the outcome.
                m_Progress = 0.8;
                iStatus = CheckPPID();                
            }                      

            // Step: 报告结果
            m_Progress = 0.9;

            // Each failure code appends its two-digit value to the step number prefix; PASS has no
            // case of its own and falls to default, which writes "0000" before the pass branch
            // below replaces it.
            switch (iResultStatus)
            {
                case (int)CheckMinMaxLBAStatus.MINLBAREADFAIL:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.MINLBAREADFAIL)).ToString("X2");
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.MAXLBAREADFAIL:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.MAXLBAREADFAIL)).ToString("X2");
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.NATIVEMAXFAIL:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.NATIVEMAXFAIL)).ToString("X2");
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.NOT_START:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.NOT_START)).ToString("X2");                        
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.UNKNOWN_FAIL:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.UNKNOWN_FAIL)).ToString("X2");
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.BUFFERNOTZERO:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.BUFFERNOTZERO)).ToString("X2");
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.READ2SECTORFAIL:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.READ2SECTORFAIL)).ToString("X2");
                    }
                    break;

                case (int)CheckMinMaxLBAStatus.PPIDMISCOMPARE:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.PPIDMISCOMPARE)).ToString("X2");
                    }
                    break;
                case (int)CheckMinMaxLBAStatus.READLOGFAIL:
                    {
                        m_StepResult.ErrCodeOption += ((byte)(CheckMinMaxLBAStatus.READLOGFAIL)).ToString("X2");
                    }
                    break;
                // Reached by PASS and by any status with no case above; it sets a four-digit code,
                // so it never adds a suffix to the step prefix.
                default:
                    {
                        m_StepResult.TestStopFlag = (byte)MyStopFlags.CONTINUE;
                        m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                        iRtn = 1;
                    }
                    break;
            }
            
            // Step: 输出结果
            if (iResultStatus == (int)CheckMinMaxLBAStatus.PASS)
            {
                // A pass always ends with TEST_PASS as a four-digit hex code and return value 1;
                // every other status keeps the error code built in the switch, stops with an error
                // report and returns 3.
                m_StepResult.TestStopFlag = (byte)MyStopFlags.CONTINUE;
                m_StepResult.ErrCodeOption = ((ushort)ErrorCode.TEST_PASS).ToString("X4");
                iRtn = 1;
            }
            else
            {
                m_StepResult.TestStopFlag = (byte)MyStopFlags.DISPLAY_STOP__REPORT_ERROR;
                iRtn = 3;
            }
            
            // ShowReultLog's text is appended to m_strErrMsg, and then the whole of m_strErrMsg,
            // including any earlier text in it, is appended to m_strErrMsg_STD.
            m_strErrMsg_STD.Append(m_strErrMsg.Append(ShowReultLog()));
            // The end time must be set before SaveBinaryLog, which writes it into the record.
            m_StepResult.TestEndTime = DateTime.Now;

            // The log holds the final status, error code and both buffers, so it must come after
            // every field above has been settled.
            SaveBinaryLog();

            m_Progress = 1.0;
            this.m_iRsltCode = iRtn;
            return iRtn;
        }

        /// <summary>
        /// Reads one sector at LBA 0 and returns the raw command status; on failure only
        /// iResultStatus changes, so bMinLBABuf keeps whatever it held before.
        /// </summary>
        private int CheckMinLBA()
        {
            int iStatus = ((int)(CheckMinMaxLBAStatus.UNKNOWN_FAIL));
           
            ReadSectors cReadSectors = new ReadSectors(this.m_diTest, this.m_Hddinfo);
            // The returned value is a CommandStatus code, not a CheckMinMaxLBAStatus code, and it
            // replaces the UNKNOWN_FAIL default before anything reads it.
            iStatus = cReadSectors.IssueCommand(this.m_ptAtaIO, (ulong)0, 1);

            if (iStatus == (int)(CommandStatus.STATUS_PASS))
            {
                // 256 words fill the 512-byte buffer; the odd index takes the low byte and the
                // even index the high byte, so word j=3 of 0x1234 gives byte 6 = 0x12 and byte 7 =
                // 0x34.
                for (int j = 0; j < 256; j++)
                {
                    this.bMinLBABuf[j * 2 + 1] = (byte)(cReadSectors.uiBuffer[j]);
                    this.bMinLBABuf[j * 2] = (byte)(cReadSectors.uiBuffer[j] >> 8);
                    if (cReadSectors.uiBuffer[j] != 0)
                    {
                        blNotZero = true;
                    }
                }
            }
            else
            {
                // Recording MINLBAREADFAIL here lets CheckMaxLBA turn it into READ2SECTORFAIL if
                // the second read also fails.
                iResultStatus = (int)(CheckMinMaxLBAStatus.MINLBAREADFAIL);                
            }
            
            return iStatus;
        }

        /// <summary>
        /// Asks the drive for its native max address, caps it at m_Hddinfo.MaxLBA, reads that one
        /// sector and returns the status of the last command issued.
        /// </summary>
        private int CheckMaxLBA()
        {
            int iStatus = ((int)(CheckMinMaxLBAStatus.UNKNOWN_FAIL));

            // 获取Max LBA
            ReadNaitiveMaxAddressExt cReadMaxAddress = new ReadNaitiveMaxAddressExt(this.m_diTest, this.m_Hddinfo);
            // If this command fails, no sector is read and NATIVEMAXFAIL replaces any earlier
            // status, including MINLBAREADFAIL.
            iStatus = cReadMaxAddress.IssueCommand(this.m_ptAtaIO);
            if (iStatus == ((int)(CommandStatus.STATUS_PASS)))
            {
                // 获得MAX LBA
                this.ulMAXLBA = cReadMaxAddress.Get48bitLBAaddress(this.m_ptAtaIO);
                // Takes the smaller of the two values: a native max of 0x1000 against a recorded
                // MaxLBA of 0x0FFF reads sector 0x0FFF, while a recorded value above the native
                // max changes nothing.
                if (this.m_Hddinfo.MaxLBA < this.ulMAXLBA)
                {
                    this.ulMAXLBA = this.m_Hddinfo.MaxLBA;
                }

                // A fresh command object is used so that its uiBuffer holds only this sector's
                // data.
                ReadSectors cReadSectors = new ReadSectors(this.m_diTest, this.m_Hddinfo);
                //增加一块BUFFER让有些机器可以兼容读不到最大LBA的情况 
                iStatus = cReadSectors.IssueCommand(this.m_ptAtaIO, this.ulMAXLBA, 1);

                if (iStatus == ((int)(CommandStatus.STATUS_PASS)))
                {
                    // Same word-to-byte split as for sector 0, and a non-zero word here sets the
                    // same blNotZero flag.
                    for (int j = 0; j < 256; j++)
                    {
                        this.bMaxLBABuf[j * 2 + 1] = (byte)(cReadSectors.uiBuffer[j]);
                        this.bMaxLBABuf[j * 2] = (byte)(cReadSectors.uiBuffer[j] >> 8);
                        if (cReadSectors.uiBuffer[j] != 0)
                        {
                            blNotZero = true;
                        }
                    }
                }
                else
                {
                    // Combines the two read failures: sector 0 already failed gives
                    // READ2SECTORFAIL, otherwise MAXLBAREADFAIL.
                    if (iResultStatus == (int)CheckMinMaxLBAStatus.MINLBAREADFAIL)
                    {
                        iResultStatus = (int)CheckMinMaxLBAStatus.READ2SECTORFAIL;
                    }
                    else
                        iResultStatus = (int)CheckMinMaxLBAStatus.MAXLBAREADFAIL;
                }                
            }
            else
            {
                // When this happens ulMAXLBA is not updated, so the report and the log show its
                // earlier value, zero on a new instance.
                iResultStatus = (int)(CheckMinMaxLBAStatus.NATIVEMAXFAIL);
            }

            return iStatus;
        }

        /// <summary>
        /// Reads a log sector, rebuilds a serial from its leading characters and sets
        /// PPIDMISCOMPARE when it differs from the label serial, or READLOGFAIL when the read
        /// fails.
        /// </summary>
        private int CheckPPID()
        {
            int iStatus = -1;

            // 读取Log 的值
            ReadLogEXT cReadLogEXT = new ReadLogEXT(this.m_diTest, this.m_Hddinfo);
            // The three arguments select which log and page are read; a failed read leaves both
            // serial strings unchanged, so the report prints their earlier values.
            iStatus = cReadLogEXT.IssueCommand(this.m_ptAtaIO, 0x1, 0x0, 0x9A);
            if (iStatus == ((int)(CommandStatus.STATUS_PASS)))
            {
                byte[] bByteArray = new byte[512];
                // Only the first 256 bytes of the converted buffer are scanned below, so the
                // serial can be at most 256 characters.
                bByteArray = bCastSwapBuffer(cReadLogEXT.uiBuffer);
                
                // 读取Order PPID和log sector读取的是否一致
                stLabelPPID = this.m_Hddinfo.CustomerSN;
                    
                // Cleared before the scan so that a second call does not append to the previous
                // serial.
                stRecordedPPID = string.Empty;

                // Stops at the first space or NUL and drops any byte that is not a letter or
                // digit, so bytes "AB-12 X" give "AB12".
                for (int j = 0; j < 256; j++)
                {
                    // 找到空字符结束循环
                     if (bByteArray[j] ==  ' ' || bByteArray[j] == 0x00)
                     {
                         break;
                     }
                    stRecordedPPID += CheckASCII(bByteArray[j]);
                }

                // The comparison is exact and case-sensitive, so "ab12" against "AB12" fails, and
                // an empty log serial matches only an empty label.
                if (stRecordedPPID != stLabelPPID)
                {
                    iResultStatus = (int)CheckMinMaxLBAStatus.PPIDMISCOMPARE;
                }
            }
            else
            {
                iResultStatus = (int)CheckMinMaxLBAStatus.READLOGFAIL;
            }

            return iStatus;
        }

        /// <summary>
        /// 检查当前字符是否是数字或字母
        /// </summary>
        /// <param name="bData">字符</param>
        /// <returns> 数字或字母时，返回当前值；  其它时，返回空值</returns>
        private string CheckASCII(byte bData)
        {
            string strRtn = "";
           
            // The three ranges are ASCII '0'-'9', 'A'-'Z' and 'a'-'z', so 0x41 gives "A" and 0x2D
            // gives an empty string.
            if ((0x30 <= bData) && (0x39 >= bData))
            {
                strRtn = Convert.ToChar(bData).ToString();
            }

            else if ((0x41 <= bData) && (0x5A >= bData))
            {
                strRtn = Convert.ToChar(bData).ToString();
            }

            else if ((0x61 <= bData) && (0x7a >= bData))
            {
                strRtn = Convert.ToChar(bData).ToString();
            }

            return strRtn;
        }

        // 打印Log
        public StringBuilder ShowReultLog()
        {
            // Builds the report: a hex dump of sector 0, then for non-OQA runs either a failure
            // line or a hex dump of the max sector, then the serial lines for TORRITIX.
            StringBuilder str = new StringBuilder();
         
            bool blShowMessage = false;

            const string CABHEADER = "     Addr |  0     2     4     6     8     A     C     E\r\n";
            const string CABHEADERSPLITER = "     ------------------------------------------------------\r\n";

            // These statuses are the ones in which the sector 0 read passed and was not replaced;
            // every other status gets the one-line failure note instead of the dump.
            if (this.iResultStatus == ((int)(CheckMinMaxLBAStatus.PASS)) ||
                this.iResultStatus == ((int)(CheckMinMaxLBAStatus.MAXLBAREADFAIL)) ||
                this.iResultStatus == ((int)(CheckMinMaxLBAStatus.BUFFERNOTZERO)) ||
                this.iResultStatus == ((int)(CheckMinMaxLBAStatus.PPIDMISCOMPARE)) ||
                this.iResultStatus == ((int)(CheckMinMaxLBAStatus.READLOGFAIL)))
            {
                string MinLBAString = "     Min LBA (0h)\r\n";
                str.Append(MinLBAString);
                str.Append(CABHEADER);
                str.Append(CABHEADERSPLITER);

                // CAB的Buffer的内容
                str.Append("     " + 0.ToString("D3") + "0h:");

                // Prints 16 bytes per row, each as a space and two hex digits; the header marks
                // every second column, so "0 2 4" sit above bytes 0, 2 and 4 of each row.
                for (int j = 0; j < bMinLBABuf.Length; j++)                
                {
                    if (bMinLBABuf[j] != 0)
                    {
                        blShowMessage = true;
                    }

                    str.Append(" ");
                     str.Append(bMinLBABuf[j].ToString("X2"));

                     // After every 16th byte the row ends, with " <=" added if any byte in it was
                     // non-zero, so zero rows and marked rows are easy to tell apart.
                     if (((j + 1) % 16) == 0)
                     {
                         if (blShowMessage)
                             str.Append(" <=");

                         str.Append("\r\n");

                         // A new row label is written only if bytes remain: after j=15 the label
                         // is "0010h:", and after j=511 none is written because 512 equals the
                         // length.
                         if ((((j + 1) % 16) == 0) && ((j + 1) != bMinLBABuf.Length))
                         {
                             str.Append("     " + (((int)(j / 16) + 1).ToString("X3") + "0h:"));
                         }

                         blShowMessage = false;
                     }
                }

                str.Append("\r\n");
                str.Append("\r\n");
            }
            else
            {
                // Printed for MINLBAREADFAIL, READ2SECTORFAIL, NATIVEMAXFAIL and any status not
                // listed above.
                str.Append("    Min LBA Read Fail... \r\n");
            }

            // OQA runs never read the max sector, so they get no max LBA section at all.
            if (bSelectedCustomer != OQA)
            {
                // blNotZero-style marking restarts below because blShowMessage is cleared before
                // the second dump.
                if (this.iResultStatus == ((int)(CheckMinMaxLBAStatus.NATIVEMAXFAIL)))
                {
                    str.Append("    Native Max Address Command Fail... \r\n");
                }
                else
                {
                    blShowMessage = false;

                    // These statuses are the ones in which the max sector read passed; the heading
                    // shows ulMAXLBA in hex, for example "Max LBA (FFFh)" for 0x0FFF.
                    if (this.iResultStatus == ((int)(CheckMinMaxLBAStatus.PASS)) ||
                        this.iResultStatus == ((int)(CheckMinMaxLBAStatus.MINLBAREADFAIL)) ||
                        this.iResultStatus == ((int)(CheckMinMaxLBAStatus.BUFFERNOTZERO)) ||
                        this.iResultStatus == ((int)(CheckMinMaxLBAStatus.PPIDMISCOMPARE)) ||
                        this.iResultStatus == ((int)(CheckMinMaxLBAStatus.READLOGFAIL)))
                    {
                        str.Append("     Max LBA (" + this.ulMAXLBA.ToString("X") + "h)\r\n");

                        str.Append(CABHEADER);
                        str.Append(CABHEADERSPLITER);

                        // CAB的Buffer的内容
                        str.Append("     " + 0.ToString("D3") + "0h:");

                        for (int j = 0; j < bMaxLBABuf.Length; j++)
                        {
                            if (bMaxLBABuf[j] != 0)
                            {
                                blShowMessage = true;
                            }

                            str.Append(" ");
                            str.Append(bMaxLBABuf[j].ToString("X2"));

                            if (((j + 1) % 16) == 0)
                            {
                                if (blShowMessage)
                                    str.Append(" <=");

                                str.Append("\r\n");

                                if ((((j + 1) % 16) == 0) && ((j + 1) != bMaxLBABuf.Length))
                                {
                                    str.Append("     " + (((int)(j / 16) + 1).ToString("X3") + "0h:"));
                                }

                                blShowMessage = false;
                            }
                        }

                        str.Append("\r\n");
                    }
                    else
                    {
                        // Printed for MAXLBAREADFAIL, READ2SECTORFAIL and any status not covered
                        // above.
                        str.Append("    Max LBA Read Fail... \r\n");
                    }
                }

            }
            // For TORRITIX, a failed log read prints its own line; the listed statuses print both
            // serials, which are empty or stale when CheckPPID did not run.
            if (bSelectedCustomer == TORRITIX)
            {
                if (this.iResultStatus == ((int)(CheckMinMaxLBAStatus.READLOGFAIL)))
                {
                    str.Append("    Read Log Ext Command Fail... \r\n");
                    
                }
                else if (this.iResultStatus == ((int)(CheckMinMaxLBAStatus.PASS)) ||
                   this.iResultStatus == ((int)(CheckMinMaxLBAStatus.MINLBAREADFAIL)) ||
                   this.iResultStatus == ((int)(CheckMinMaxLBAStatus.MAXLBAREADFAIL)) ||
                   this.iResultStatus == ((int)(CheckMinMaxLBAStatus.BUFFERNOTZERO)) ||
                   this.iResultStatus == ((int)(CheckMinMaxLBAStatus.PPIDMISCOMPARE)))
                {
                     
                    str.Append("    Customer S/N\r\n");
                    str.Append("     Label      : " + stLabelPPID + "\r\n");
                    str.Append("     Log Sector : " + stRecordedPPID +"\r\n");

                }
            }

            return str;
        }
        #region 保存Bin文件
        /// <summary>
        /// Writes one record for this step: a header with zero sizes, the fixed fields, the command
        /// list, then a rewritten header holding the real sizes; DecodeBinFile must read the fields
        /// in this exact order.
        /// </summary>
        public override void SaveBinaryLog()
        {
            BinaryLogFile cBinaryLogFile = new BinaryLogFile();

            // 获取当前port number
            Byte PortName = m_ptAtaIO.bPortNum;

            // lStart marks where this record begins in the opened file, so both sizes below are
            // measured from here.
            FileStream fsFile = (FileStream)cBinaryLogFile.Open(this.m_Hddinfo, PortName, true);
            long lStart = fsFile.Position;
            long lSizeAll = 0, lSizeHead = 16;

            // Revision 1 is the layout that adds the customer byte and both serials; DecodeBinFile
            // reads those fields only when the stored revision is at least 1.
            UInt32 uiInc = 1; // 版本号
            // Save LOG header
            cBinaryLogFile.SaveLogHeader(0, (uint)OriginaterCode.CheckMinMAXLBA, uiInc, 0, fsFile);

            // 将Step名字固定存储为30位
            cBinaryLogFile.WriteStrToChars(m_StepNameDisplay, 30, fsFile);
            cBinaryLogFile.WriteByte(m_StepResult.TestStopFlag, fsFile);

            cBinaryLogFile.WriteDateTime(m_StepResult.TestStartTime, fsFile);
            cBinaryLogFile.WriteDateTime(m_StepResult.TestEndTime, fsFile);

            // Written as UInt32 even though the status is an int; DecodeBinFile casts it back the
            // same way.
            cBinaryLogFile.WriteUInt32((uint)iResultStatus, fsFile);
            // The error code text is parsed as hex, so "0C02" is stored as 0x0C02 = 3074; the text
            // must be at most four hex digits to fit a UInt16.
            UInt16 ErrorCodeTemp = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            cBinaryLogFile.WriteUInt16(ErrorCodeTemp, fsFile);

            // Each buffer is written with its length first so DecodeBinFile can size the array it
            // reads back.
            cBinaryLogFile.WriteUInt16((ushort)bMinLBABuf.Length, fsFile);
            cBinaryLogFile.WriteBuffer(bMinLBABuf, fsFile);
            
            cBinaryLogFile.WriteUInt16((ushort)bMaxLBABuf.Length, fsFile);
            cBinaryLogFile.WriteBuffer(bMaxLBABuf, fsFile);

            cBinaryLogFile.WriteUInt64(ulMAXLBA, fsFile);


            // Customer and both serials follow the UInt64 max LBA; each serial is written with its
            // character count first, and an empty serial writes a count of zero.
            cBinaryLogFile.WriteByte(bSelectedCustomer, fsFile);
            
            cBinaryLogFile.WriteUInt16((ushort)stRecordedPPID.Length, fsFile);
            cBinaryLogFile.WriteStrToChars(stRecordedPPID, stRecordedPPID.Length, fsFile);

            cBinaryLogFile.WriteUInt16((ushort)stLabelPPID.Length, fsFile);
            cBinaryLogFile.WriteStrToChars(stLabelPPID, stLabelPPID.Length, fsFile);  

            // The head size is taken after the fixed fields and before the command list, counted
            // from lStart so it includes the header written first.
            lSizeHead = fsFile.Position - lStart;
            // Command
            cBinaryLogFile.WriteUInt32((uint)m_alCommandLIst.Count, fsFile);
            // Each logged command is stored as a two-dimensional byte array, preceded by the
            // command count.
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                // each command
                byte[,] Temp = (byte[,])(m_alCommandLIst[i]);
                cBinaryLogFile.WriteByteOfTwoDimensions(Temp, fsFile);
            }

            // The total size covers everything from lStart, including the command list, and both
            // sizes are written back into the header by SaveLogHeaderUpDate.
            lSizeAll = fsFile.Position - lStart;
            // 写数据头
            cBinaryLogFile.SaveLogHeaderUpDate((uint)lSizeAll, (uint)OriginaterCode.CheckMinMAXLBA, uiInc, (uint)lSizeHead, fsFile);

            // Closing here releases the file that BinaryLogFile.Open returned; any exception above
            // leaves it open.
            fsFile.Close();
        }

        /// <summary>
        /// Expects the stream to sit just after this record's header, whose sizes and revision the
        /// caller passes in, and reads the fields in SaveBinaryLog's order; it always returns zero.
        /// </summary>
        public override UInt32 DecodeBinFile(FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
        {
            UInt32 uiReserved = 0;
            BinaryLogFile cBinaryLogFile = new BinaryLogFile();

            // The step name is read as exactly 30 characters, matching the fixed width written by
            // SaveBinaryLog.
            m_StepNameDisplay = cBinaryLogFile.ReadCharsToStr(30, fs);
            m_StepResult.TestStopFlag = cBinaryLogFile.ReadByte(fs);

            m_StepResult.TestStartTime = cBinaryLogFile.ReadDateTime(fs);
            m_StepResult.TestEndTime = cBinaryLogFile.ReadDateTime(fs);

            iResultStatus = (int)cBinaryLogFile.ReadUInt32(fs);
            UInt16 ErrorCodeTemp = cBinaryLogFile.ReadUInt16(fs);
            // The error code is rebuilt as four hex digits, so a stored 0x0C02 becomes "0C02".
            m_StepResult.ErrCodeOption = ErrorCodeTemp.ToString("X4");

            // Each buffer is resized to the stored length, so ShowReultLog's dump loops follow
            // whatever length the record holds.
            Int32 intTemp = cBinaryLogFile.ReadUInt16(fs);
            bMinLBABuf = new byte[intTemp];
            bMinLBABuf = cBinaryLogFile.ReadBytes(bMinLBABuf.Length, fs);

            intTemp = cBinaryLogFile.ReadUInt16(fs);
            bMaxLBABuf = new byte[intTemp];
            bMaxLBABuf = cBinaryLogFile.ReadBytes(bMaxLBABuf.Length, fs);
          
            ulMAXLBA = cBinaryLogFile.ReadUInt64(fs);
         
            // 用来兼容之前没有新增加的内容
            if ( uiRev >= 1)
           {
                // Reads the customer byte and both length-prefixed serials only for revision 1 or
                // later, so earlier records keep the current default values.
                bSelectedCustomer = cBinaryLogFile.ReadByte(fs);

                // 读取log sector得到的PPID的大小
                UInt16 lCusSN = cBinaryLogFile.ReadUInt16(fs);
                stRecordedPPID = cBinaryLogFile.ReadCharsToStr(lCusSN, fs);

                // 读取HDD读到PPID的大小
                lCusSN = cBinaryLogFile.ReadUInt16(fs);
                stLabelPPID = cBinaryLogFile.ReadCharsToStr(lCusSN, fs);

            }

            // Command
            Int32 cmdCount = (int)(cBinaryLogFile.ReadUInt32(fs));            
            byte[,] TempArrybuf;
            // Decoded commands are appended to m_alCommandLIst without clearing it first, so
            // anything already in the list stays ahead of them.
            for (int i = 0; i < cmdCount; i++)
            {
                TempArrybuf = cBinaryLogFile.ReadByteOfTwoDimensions(fs);
                m_alCommandLIst.Add(TempArrybuf);
            }

            // uiReserved is never changed, so the return value is always zero.
            return uiReserved;
        }   
        #endregion

        #region Definitions
        /// <summary>
        /// CONTINUE marks a step that lets the test go on; DISPLAY_STOP__REPORT_ERROR is set on
        /// every non-pass result.
        /// </summary>
        private enum MyStopFlags : byte
        {
            CONTINUE = 0x00,
            DISPLAY_STOP__REPORT_ERROR = 0x01,
        }
        #endregion
    }
}
