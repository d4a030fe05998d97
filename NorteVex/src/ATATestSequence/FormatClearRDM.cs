/*
 * Runs one format step on an ATA drive, and only for product type 2. When TestOption1 turns the
 * flag on, BrilanixSetMaxAddressExt first sets the max LBA; BrilanixFormatClearRDM then issues the
 * format and advances m_Progress through its ref parameter. ExcuteFormatClearRDM folds the
 * helpers' return codes into uiResultStatus, then turns that into rslt, TestStopFlag and a
 * four-hex-digit ErrCodeOption. It issues a soft reset after any nonzero return, appends a text
 * report and writes a binary record. SaveBinaryLog and DecodeBinFile must keep the same field
 * order, because DecodeBinFile rebuilds ulLba, iSecurityEraseTime and the command list from that
 * record.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using System.IO;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.ATATestSequence
{
    public class FormatClearRDM : ATATests
    {
                /// <summary>
                /// Internal outcome of a run, one of the RsltCheck_ values. It is reset to 0 at the
                /// start of each run and mapped to an option code at the end.
                /// </summary>
                private uint uiResultStatus;
        /// <summary>
        /// Result code that is copied into m_iRsltCode at the end of a run and written as one byte
        /// by SaveBinaryLog.
        /// </summary>
        private int rslt;

        /// <summary>
        /// Max LBA reported by BrilanixSetMaxAddressExt. It stays 0 when the set-max step is off,
        /// and it is stored in and restored from the binary record.
        /// </summary>
        private ulong ulLba = 0;
        /// <summary>
        /// Seconds reported by the format helper. It is shown in the time-limit message only when
        /// greater than 0, and logged as an unsigned 32-bit value.
        /// </summary>
        private int iSecurityEraseTime = 0;

        /// <summary>
        /// Either 0 or 1, taken from TestOption1 and compared with FlagOn to decide whether the max
        /// address is set before formatting.
        /// </summary>
        private int m_FlagOfSetMaxAddress;

        /// <summary>
        /// Binds the step to a drive and port and runs InitParam. It then seeds ErrCodeOption with
        /// the step number as two hex digits, so that a failure code can be appended to it later.
        /// </summary>
        public FormatClearRDM(
            DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info
            )
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            //Initialize the parameters
            InitParam();
            m_StepResult.StepNumber = ATAFormatUserArea;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Leaves the drive, port and step number unset; only base initialization runs.
        /// </summary>
        public FormatClearRDM() : base()
        {
        }


        /// <summary>
        /// Returns m_Progress, which is 0.0 at the start of a run and 1 once results are mapped,
        /// read inside a lock on this instance.
        /// </summary>
        public override double GetProgress()
        {
            double dTemp;
            lock (this)
            {
                dTemp = m_Progress;
            }
            return dTemp;
        }

        public override int RunThread()
        {
            return ExcuteFormatClearRDM();
        }
        public override void SetParameters(TestConditionStruct TestCondition)
        {

            // Values outside 0..1 are replaced by 0, so an out-of-range option turns the set-max
            // step off; for example, both 2 and -1 give flag 0.
            if ((int)TestCondition.TestOption1 < 0 || (int)TestCondition.TestOption1 > 1)
            {
                TestCondition.TestOption1 = 0;
            }

            m_FlagOfSetMaxAddress = (int)TestCondition.TestOption1;
        }

        /// <summary>
        /// Returns 0 on success. After a nonzero helper result it returns the first soft-reset
        /// GetStatus value instead of the helper's code. rslt, TestStopFlag and ErrCodeOption are
        /// all set before the report and the binary record are produced, because both read them.
        /// </summary>
        public int ExcuteFormatClearRDM()
        {
            int iReturn = 0;

            m_Progress = 0.0;
            m_StepResult.ErrorStepCode = 0xF080;
            m_StepResult.ErrCodeL10_main = 0;

            uiResultStatus = 0;

            // Type 1 is rejected without any drive command, but iReturn is set to 5, so the soft
            // reset below still runs. Types other than 1 and 2 leave iReturn at 0 and skip the
            // reset.
            if (m_Hddinfo.ProductType == 1)
            {
                // 1.8 inch is not supported
                iReturn = 5;
                uiResultStatus = RsltCheck_ProductTypeError;
            }
            else if (m_Hddinfo.ProductType == 2)
            {
                // A failed SetMaxLBA is recorded as RsltCheck_FormatNG, which the mapping below
                // reports as OP_CommandNG with the SetMaxAddressExt failure message.
                if (m_FlagOfSetMaxAddress == FlagOn)
                {
                    BrilanixSetMaxAddressExt cSetMaxLba = new BrilanixSetMaxAddressExt(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    iReturn = cSetMaxLba.SetMaxLBA();
                    if (iReturn != ExitCode_Success)
                    {
                        uiResultStatus = RsltCheck_FormatNG;
                    }
                    ulLba = cSetMaxLba.ulLbaProperty;
                }

                // The format runs only if iReturn equals ExitCode_Success, so a failed set-max
                // step skips it and keeps the FormatNG status.
                if (iReturn == ExitCode_Success)
                {
                    BrilanixFormatClearRDM cFU = new BrilanixFormatClearRDM(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    iReturn = cFU.IssueFormat(ref m_Progress);
                    if (iReturn != ExitCode_Success)
                    {
                        // IssueFormat's 2 maps to FormatOverTimOut, 1 maps to FormatTimOut, and
                        // any other non-success value maps to OtherNG.
                        if (iReturn == 2)
                        {
                            uiResultStatus = RsltCheck_FormatOverTimOut;
                        }
                        else if (iReturn == 1)
                        {
                            uiResultStatus = RsltCheck_FormatTimOut;
                        }
                        else
                        {
                            uiResultStatus = RsltCheck_OtherNG;
                        }
                    }
                    // Copied even when the format failed, so the time-limit message and the binary
                    // record can show it.
                    iSecurityEraseTime = cFU.SecurityEraseTimeProperty;
                }
            }
            else
            {
                uiResultStatus = RsltCheck_ProductTypeError;
            }

            if (uiResultStatus == RsltCheck_Success)
            {
                rslt = NORRATIXTestOK;
                m_StepResult.TestStopFlag = RsltNONE;
                // Success replaces the step-number prefix with "0000", so SaveBinaryLog logs an
                // error code of 0.
                m_StepResult.ErrCodeOption = 0x0000.ToString("X4");
            }
            else
            {
                rslt = NORRATIXTestNG;
                m_StepResult.TestStopFlag = RsltNORRATIX | RsltFail;
                // Each failure appends its option code as two hex digits after the step number set
                // in the constructor, giving four digits; for example, step 0x1A with OtherNG
                // gives "1A1E".
                switch (uiResultStatus)
                {
                     // Format Error
                     // OP_CODE.0x08;
                     case RsltCheck_FormatTimOut:
                        m_StepResult.ErrCodeOption += OP_FormatNG.ToString("X2");
                     break;
            
                     
                     // Time over Error
                     // OP_CODE.0x48;
                     case RsltCheck_FormatOverTimOut:
                        m_StepResult.ErrCodeOption += OP_FormatTimeOutNG.ToString("X2");
                     break;

                     // Other command NG
                     // OP_CODE.0x1E;
                     case RsltCheck_OtherNG:
                        m_StepResult.ErrCodeOption += 0x1E.ToString("X2");
                     break;

                     // SetMaxAddressExt NG
                     // OP_CODE.0x1F;
                     case RsltCheck_FormatNG:
                        m_StepResult.ErrCodeOption += OP_CommandNG.ToString("X2");
                     break;

                    // Product type error
                    // OP_CODE.0xF0;
                    case RsltCheck_ProductTypeError:
                        m_StepResult.ErrCodeOption += OP_ProductTypeError.ToString("X2");
                     break;

                    // Device initialization error
                    // OP_CODE.0xF2;
                    case RsltCheck_InitDeviceError:
                        m_StepResult.ErrCodeOption += 0xF2.ToString("X2");
                        break;

                    // Unlisted statuses append nothing, leaving only the two-digit step number in
                    // ErrCodeOption.
                    default:
                        break;
                }
            }


            // Progress is forced to 1 whether the step passed or failed.
            m_Progress = 1;

            // Any nonzero iReturn, including 5 for type 1, triggers a status check. If that check
            // is also nonzero, a soft reset is issued and the status is read again, but only the
            // first check's result is returned.
            if (iReturn != 0)
            {
                //system soft reset
                SoftReset cSoftReset = new SoftReset(m_diTest);
                iReturn = cSoftReset.GetStatus(ref m_ptAtaIO);
                // Go to next progress if error occurs
                if (iReturn != 0)
                {
                    //Clear Device Status Register Error
                    cSoftReset.IssueCommand(m_ptAtaIO);
                    //Check again status register
                    cSoftReset.GetStatus(ref m_ptAtaIO);
                }
            }

            // Appended only after the result fields are set, because the report text is chosen
            // from TestStopFlag and ErrCodeOption.
            m_strErrMsg.Append(GetBrilanixFormatClearRDM());

            // The end time must be set before SaveBinaryLog, which writes it.
            m_StepResult.TestEndTime = DateTime.Now;

            //Save binary data for Rec. 
            SaveBinaryLog();

            //Generate return code message
            m_iRsltCode = rslt;
            return iReturn;
        }

        /// <summary>
        /// Builds the report text from TestStopFlag and the option code in ErrCodeOption. The
        /// checks run in a fixed order and the first match wins; product-type and
        /// device-initialization failures match none of them and give an empty string.
        /// </summary>
        public string GetBrilanixFormatClearRDM()
        {
            string strResult = "";

            // A zero TestStopFlag is treated as a pass.
            if (m_StepResult.TestStopFlag == 0)
            {
                strResult = (string)"      Format Complete. \r\n";
            }
            else
            {
                // Time limit Error
                // 48H
                if (CheckOptionErrCode(OP_FormatTimeOutNG))
                {
                    // The limit line is added only for a positive time, so a limit of 0 yields the
                    // stop line alone.
                    if (iSecurityEraseTime > 0)
                    {
                        strResult += "      Time limit of " +
                                     m_StepNameDisplay +
                                     " : " +
                                     iSecurityEraseTime.ToString("") + " sec\r\n";
                    }

                    strResult += (string)"      Since the time limit was exceeded, this test was stopped.\r\n";
                }
                else if (CheckOptionErrCode(OP_FormatNG))
                {
                    strResult = (string)"      Format Failure. \r\n";
                    // Each command failure adds the text from GetCommandHistoryLast5 after its
                    // one-line message.
                    strResult += GetCommandHistoryLast5().ToString();
                }
                else if (CheckOptionErrCode(OP_CommandNG))
                {
                    strResult = (string)"      SetMaxAddressExt Failure. \r\n";
                    strResult += GetCommandHistoryLast5().ToString();
                }
                else if (CheckOptionErrCode(0x1E))
                {
                    strResult = (string)"      Unknown Error. \r\n";
                    strResult += GetCommandHistoryLast5().ToString();
                }
            }
            return strResult;
        }


        /// <summary>
        /// Writes one record through BinaryLogFile for this port. The record holds a common header,
        /// the result fields, a 16-byte body of LBA, time and command count, and then each logged
        /// command. DecodeBinFile reads the fields back in this exact order.
        /// </summary>
        public override void SaveBinaryLog()
        {
            //Save Binary Data for Storage Test 

            uint uiSizeAll, uiSizeBody;//binary file size
            // Revision 3 makes DecodeBinFile keep the four-digit error code instead of converting
            // it as an older record.
            uint uiRev = 3;
            BinaryLogFile cBinary = new BinaryLogFile();
            FileStream sw = (FileStream)cBinary.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);


            uiSizeAll = 37;
            uiSizeAll += 30;//Command History Data size
            // The fixed part is 37 plus 30 for the step-name chars, 67 in all. The body is 8 bytes
            // for the LBA plus 4 each for time and count, 16 in all, so the header gets a total of
            // 83.
            uiSizeBody = sizeof(ulong) + 	// LBA
                         sizeof(uint) + 	// Actual time
                         sizeof(uint); 	// Number of commands
            //Save common header
            cBinary.SaveLogHeader(uiSizeAll + uiSizeBody, 0xF080, uiRev, uiSizeAll, sw);

            //Save Body--------------------------------------------------------------------

            //Save Status
            cBinary.WriteByte(m_Status, sw);

            //Save Fail
            cBinary.WriteByte(m_StepResult.TestStopFlag, sw);

            //Save Test Start Time
            cBinary.WriteDateTime(m_StepResult.TestStartTime, sw);

            //Save Test End Time
            cBinary.WriteDateTime(m_StepResult.TestEndTime, sw);

            //Save Return Code
            cBinary.WriteByte((byte)rslt, sw);

            //Save Error Code
            ushort temp;
            // Parses ErrCodeOption as hex, so "1A1E" becomes 0x1A1E; a non-hex character or a
            // value above FFFF makes Convert throw.
            temp = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            cBinary.WriteUInt16(temp, sw);

            //Save Step Name(Extended Rev.1)
            cBinary.WriteStrToChars(m_StepNameDisplay, 30, sw);

            //Dummy Size
            cBinary.WriteUInt32(uiSizeBody, sw);

            //Save LBA  
            cBinary.WriteUInt64(ulLba, sw);

            //Save Actual time
            cBinary.WriteUInt32((uint)iSecurityEraseTime, sw);

            //Save the data of the number of commands
            cBinary.WriteUInt32((uint)m_alCommandLIst.Count, sw);

            //store command parameters
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                // Each entry of m_alCommandLIst must be a byte[,], or the cast throws.
                byte[,] Command = (byte[,])m_alCommandLIst[i];
                cBinary.WriteByteOfTwoDimensions(Command, sw);
            }

            //Termination of write out process of the test log file            
            sw.Close();

            return;
        }

        /// <summary>
        /// Restores the step fields from a record. It returns 1 without reading anything when fewer
        /// than uiSizeAll bytes remain after the stream position, and 0 otherwise.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint ret = 0;
            BinaryLogFile cBinary = new BinaryLogFile();

            //Check the data size in the file

            if (fs.Length - fs.Position >= (long)uiSizeAll)
            {
                m_Status = cBinary.ReadByte(fs);
                m_StepResult.TestStopFlag = cBinary.ReadByte(fs);
                m_StepResult.TestStartTime = cBinary.ReadDateTime(fs);
                m_StepResult.TestEndTime = cBinary.ReadDateTime(fs);
                m_iRsltCode = cBinary.ReadByte(fs);
                
                ushort tempOP;
                tempOP = cBinary.ReadUInt16(fs);
                // Kept in four-digit form to match what SaveBinaryLog parsed; revision 2 or lower
                // overwrites it below.
                m_StepResult.ErrCodeOption = tempOP.ToString("X4");

                // Revision 0 records have no step name, so the 30 chars are read only from
                // revision 1 on.
                if (uiRev > 0)
                {
                    //Load Step Name(Extended Rev.1)
                    m_StepNameDisplay = cBinary.ReadCharsToStr(30, fs);
                }

                //Dummy Size
                cBinary.ReadUInt32(fs);

                //Load LBA
                ulLba = cBinary.ReadUInt64(fs);
                
                //Load Actual time
                iSecurityEraseTime = (int)cBinary.ReadUInt32(fs);

                // Command history exists only from revision 2, so older records leave
                // m_alCommandLIst unchanged.
                if (uiRev >= 2)
                {
                    //load command parameters
                    int iCommandNum;

                    iCommandNum = (int)cBinary.ReadUInt32(fs);

                    for (int i = 0; i < iCommandNum; i++)
                    {
                        byte[,] Command = cBinary.ReadByteOfTwoDimensions(fs);
                        m_alCommandLIst.Add(Command);                        
                    }
                }

                // Records up to revision 2 used other codes. X3 formatting maps a stored 0x0800,
                // for example, to "800" and so to OP_FormatTimeOutNG.
                if (uiRev <= 2)
                {
                    string strTemp;
                    // Any unmatched code becomes 0x13, including any stored value of 0x1000 or
                    // more, since those format to four digits and match no case.
                    byte bTemp = 0x13;
                    //Conversion from a file of old revision
                    strTemp = bTemp.ToString("X2");

                    switch (tempOP.ToString("X3"))
                    {
                        case "800":// OP_FormatTimeOutNG
                            bTemp = OP_FormatTimeOutNG;
                            strTemp = bTemp.ToString("X2");
                            break;
                        case "700":// OP_FormatNG
                            bTemp = OP_FormatNG;
                            strTemp = bTemp.ToString("X2");
                            break;
                        case "320":// OP_CommandNG
                            bTemp = OP_CommandNG;
                            strTemp = bTemp.ToString("X2");
                            break;
                        case "FFF":// OP_ProductTypeError
                            bTemp = OP_ProductTypeError;
                            strTemp = bTemp.ToString("X2");
                            break;
                        default:
                            break;
                    }
                    // The converted code has two digits only, with no step-number prefix.
                    m_StepResult.ErrCodeOption = strTemp;

                }
            }
            else
            {
                ret = 1;
            }

            return ret;
        }
        
    } // End of class
}
