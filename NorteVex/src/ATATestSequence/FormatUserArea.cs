/*
 * Runs a user-area format step whose drive commands depend on product type. Type 1 goes through
 * QualenixSecurityErase, type 2 through an optional BrilanixSetMaxAddressExt followed by
 * BrilanixFormatUserArea, and other types fail at once. ExcuteFormatUserArea turns each helper's
 * return code, together with its pResultStatus, into one uiResultStatus, then into rslt,
 * TestStopFlag and a four-hex-digit ErrCodeOption. A nonzero return leads to a status check and
 * possible soft reset, after which the text report and the binary record are built from those
 * fields. SaveBinaryLog and DecodeBinFile share one field order, and DecodeBinFile converts the
 * error codes of older revisions.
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
    public class FormatUserArea : ATATests
    {

        /// <summary>
        /// Result code that is copied into m_iRsltCode at the end of a run and written as one byte
        /// in the binary record.
        /// </summary>
        private int rslt;

        /// <summary>
        /// Set only for type 2 with the set-max flag on; otherwise it is logged as 0.
        /// </summary>
        private ulong ulLba = 0;
        /// <summary>
        /// Seconds reported by the erase or format helper, copied whether that helper succeeded or
        /// failed.
        /// </summary>
        private int iSecurityEraseTime = 0;

        /// <summary>
        /// Either 0 or 1, taken from TestOption1; compared with FlagOn, and used only on the type 2
        /// path.
        /// </summary>
        private int m_FlagOfSetMaxAddress;

        /// <summary>
        /// Internal outcome of a run, reset to 0 at its start and mapped to an option code,
        /// including this class's RsltCheck_SftRstNG.
        /// </summary>
        private uint uiResultStatus;

        public FormatUserArea()
            : base()
        {
        }

        /// <summary>
        /// Binds the step to a drive and port, runs InitParam, and seeds ErrCodeOption with the
        /// step number as two hex digits so that a failure code can be appended later.
        /// </summary>
        public FormatUserArea(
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
        /// Returns m_Progress, read inside a lock on this instance; the helpers advance the same
        /// field through their ref parameters.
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
            return ExcuteFormatUserArea();
        }
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // An option outside 0..1 is replaced by 0, which turns the set-max step off.
            if ((int)TestCondition.TestOption1 < 0 || (int)TestCondition.TestOption1 > 1)
            {
                TestCondition.TestOption1 = 0;
            }

            m_FlagOfSetMaxAddress = (int)TestCondition.TestOption1;
        }

        /// <summary>
        /// Returns 0 on success. After a nonzero helper result it returns the first soft-reset
        /// GetStatus value instead. Result fields and the end time are set before the report and
        /// SaveBinaryLog, which read them.
        /// </summary>
        public int ExcuteFormatUserArea()
        {
            int iReturn = 0;
            // Collects the erase helper's strErrLog on the type 1 path.
            string strErrMsg = "";

            m_Progress = 0.0;
            // Uses the same OriginaterCode value that SaveBinaryLog writes into the record header.
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.FormatUserArea;
            m_StepResult.ErrCodeL10_main = 0;

            uiResultStatus = 0;

            // Type 1 uses a security erase instead of a format command, and no max address is set.
            if (m_Hddinfo.ProductType == 1)
            {
                NorteVex.ATAQualenixTestSequence.QualenixSecurityErase secEra = new NorteVex.ATAQualenixTestSequence.QualenixSecurityErase(
                                        m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                iReturn = secEra.SecurityErase(ref m_Progress);
                if (iReturn != ExitCode_Success)
                {
                    // Return 2 maps to over-time only when pResultStatus is 1, and otherwise to a
                    // soft-reset failure. Return 1 maps to time-out when pResultStatus is 1, and
                    // otherwise to FormatNG. Any other non-success value maps to OtherNG.
                    if (iReturn == 2)
                    {
                        if (secEra.pResultStatus == 1)
                        {
                            uiResultStatus = RsltCheck_FormatOverTimOut;
                        }
                        else
                        {
                            uiResultStatus = RsltCheck_SftRstNG;
                        }
                    }
                    else if (iReturn == 1)
                    {
                        if (secEra.pResultStatus == 1)
                        {
                            uiResultStatus = RsltCheck_FormatTimOut;
                        }
                        else
                        {
                            uiResultStatus = RsltCheck_FormatNG;
                        }
                    }
                    else
                    {
                        uiResultStatus = RsltCheck_OtherNG;
                    }
                }
                // Copied whatever the outcome, together with the helper's error text.
                iSecurityEraseTime = secEra.SecurityEraseTimeProperty;
                strErrMsg += secEra.strErrLog;
            }
            else if (m_Hddinfo.ProductType == 2)
            {
                // A failed SetMaxLBA becomes FormatNG, which is reported as OP_CommandNG with the
                // "Other Command Failure" text.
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

                // The format is issued only if iReturn equals ExitCode_Success, so a failed
                // set-max step skips it.
                if (iReturn == ExitCode_Success)
                {
                    BrilanixFormatUserArea cFU = new BrilanixFormatUserArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    iReturn = cFU.IssueFormat(ref m_Progress);
                    if (iReturn != ExitCode_Success)
                    {
                        if (iReturn == 2)
                        {
                            // The Brilanix format reports over time with pResultStatus 2, unlike the
                            // erase path above, which uses 1.
                            if (cFU.pResultStatus == 2)
                            {
                                uiResultStatus = RsltCheck_FormatOverTimOut;
                            }
                            else
                            {
                                uiResultStatus = RsltCheck_SftRstNG;
                            }
                        }
                        else if (iReturn == 1)
                        {
                            // For return 1, both product paths treat pResultStatus 1 as a
                            // time-out.
                            if (cFU.pResultStatus == 1)
                            {
                                uiResultStatus = RsltCheck_FormatTimOut;
                            }
                            else
                            {
                                uiResultStatus = RsltCheck_FormatNG;
                            }
                        }
                        else
                        {
                            uiResultStatus = RsltCheck_OtherNG;
                        }
                    }
                    iSecurityEraseTime = cFU.SecurityEraseTimeProperty;
                }
            }
            else
            {
                // Unknown product types send no command and leave iReturn at 0, so no soft reset
                // follows.
                uiResultStatus = RsltCheck_ProductTypeError;
            }

            // Progress reaches 1 here, before the result mapping; the status check and logging
            // still follow.
            m_Progress = 1;

            if (uiResultStatus == RsltCheck_Success)
            {
                rslt = NORRATIXTestOK;
                m_StepResult.TestStopFlag = RsltNONE;
                // Success replaces the step-number prefix, so the logged error code is 0.
                m_StepResult.ErrCodeOption = 0x0000.ToString("X4");
            }
            else
            {
                rslt = NORRATIXTestNG;
                m_StepResult.TestStopFlag = RsltNORRATIX | RsltFail;
                // Each failure appends its two-digit option code after the step number; for
                // example, a step number of 0x1A with a soft-reset failure gives "1A5F".
                switch (uiResultStatus)
                {
                     // Operation result
                     // OP_CODE.0x08;
                     case RsltCheck_FormatTimOut:
                        m_StepResult.ErrCodeOption += OP_FormatNG.ToString("X2");
                     break;

                     // Switched Operation result
                     // OP_CODE.0x48;
                     case RsltCheck_FormatOverTimOut:
                        m_StepResult.ErrCodeOption += OP_FormatTimeOutNG.ToString("X2");
                     break;

                    // Other command NG
                    // OP_CODE.0x1E;
                    case RsltCheck_OtherNG:
                        m_StepResult.ErrCodeOption += 0x1E.ToString("X2");
                    break;

                    // Format Check Parameter NG
                    // OP_CODE.0x1F;
                    case RsltCheck_FormatNG:
                        // FormatNG, which comes from a set-max failure or from return 1 without a
                        // time-out status, is reported as OP_CommandNG.
                        m_StepResult.ErrCodeOption += OP_CommandNG.ToString("X2");
                    break;

                     // Software Reset NG
                     // OP_CODE.0x5F;
                     case RsltCheck_SftRstNG:
                        // The report text has no message for this 0x5F code, so
                        // GetFormatUserAreaLog returns an empty string for it.
                        m_StepResult.ErrCodeOption += 0x5F.ToString("X2");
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

                    // Unlisted statuses leave only the two-digit step number in ErrCodeOption.
                    default:
                        break;
                }
            }

            // A nonzero iReturn triggers a status check. If that check is also nonzero, a soft
            // reset is issued and the status read again, with only the first check's result
            // returned.
            if(iReturn != 0)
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

            // Must follow the result mapping, because the text is chosen from TestStopFlag and
            // ErrCodeOption.
            m_strErrMsg.Append(GetFormatUserAreaLog());

            m_StepResult.TestEndTime = DateTime.Now;

            //Save binary data for Rec. 
            SaveBinaryLog();

            //Generate return code message
            m_iRsltCode = rslt;
            return iReturn;
        }

        /// <summary>
        /// Picks one message by testing the option code in a fixed order, where the first match
        /// wins. Soft-reset, product-type and device-initialization failures match no branch, so
        /// they give an empty string.
        /// </summary>
        public string GetFormatUserAreaLog()
        {
            string strResult = "";

            if (m_StepResult.TestStopFlag == 0)
            {
                strResult = (string)"      Format Complete. \r\n";
            }
            else
            {
                if (CheckOptionErrCode(OP_FormatTimeOutNG))
                {
                    // The limit line appears only for a positive time; a time of 0 gives just the
                    // stop line.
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
                    strResult = (string)"      Format Error. \r\n";
                    strResult += GetCommandHistoryLast5().ToString();
                }
                else if (CheckOptionErrCode(OP_CommandNG))
                {
                    // OP_CommandNG covers both the set-max failure and a non-time-out erase or
                    // format failure.
                    strResult = (string)"      Other Command Failure. \r\n";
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
        /// Writes the header and then the fields in the order DecodeBinFile reads them, followed by
        /// every logged command as a two-dimensional byte array.
        /// </summary>
        public override void SaveBinaryLog()
        {
            //Save Binary Data for Storage Test 

            uint uiSizeAll, uiSizeBody;//binary file size
            uint uiRev = 3;
            BinaryLogFile cBinary = new BinaryLogFile();
            FileStream sw = (FileStream)cBinary.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            // 37 fixed bytes plus 30 for the step name give 67. The body of 8 + 4 + 4 = 16 bytes
            // makes the total passed to the header 83.
            uiSizeAll = 37;
            uiSizeAll += 30;//Command History Data size
            uiSizeBody = sizeof(ulong) + 	// LBA
                         sizeof(uint) + 	// Actual time
                         sizeof(uint); 	// Number of commands

            //Save common header
            cBinary.SaveLogHeader(uiSizeAll + uiSizeBody, (uint)OriginaterCode.FormatUserArea, uiRev, uiSizeAll, sw);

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
            // Parses ErrCodeOption as hex, so "1A5F" becomes 0x1A5F; non-hex text or a value above
            // FFFF makes Convert throw.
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
                // Every list entry must be a byte[,], or the cast throws.
                byte[,] Command = (byte[,])m_alCommandLIst[i];
                cBinary.WriteByteOfTwoDimensions(Command, sw);
            }

            //Termination of write out process of the test log file            
            sw.Close();

            return;
        }

        /// <summary>
        /// Returns 1 and reads nothing when fewer than uiSizeAll bytes remain after the current
        /// position; otherwise it restores the fields and returns 0.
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
                // Plain X adds no padding, so 0x0548 becomes "548" and 0 becomes "0", not the four
                // digits that a run produces.
                m_StepResult.ErrCodeOption = tempOP.ToString("X");

                // Revision 0 records have no step name.
                if (uiRev >= 1)
                {
                    //Load Step Name
                    m_StepNameDisplay = cBinary.ReadCharsToStr(30, fs);
                }

                //Dummy Size
                cBinary.ReadUInt32(fs);

                //Load LBA
                ulLba = cBinary.ReadUInt64(fs);
                
                //Load Actual time
                iSecurityEraseTime = (int)cBinary.ReadUInt32(fs);

                // Only revision 2 or later stores the command list; its entries are appended to
                // m_alCommandLIst.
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

                if (uiRev <= 2)
                {
                    string strTemp;
                    // Any unmatched old code, including any value of 0x1000 or more, which formats
                    // to four digits, ends up as "13".
                    byte bTemp = 0x13;
                    //Conversion from a file of old revision
                    strTemp = bTemp.ToString("X2");

                    // X3 pads to three digits, so a stored 0x0700 reads as "700" and converts to
                    // OP_FormatNG.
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
                    // The converted code is two digits with no step-number prefix.
                    m_StepResult.ErrCodeOption = strTemp;

                }
            }
            else
            {
                ret = 1;
            }

            return ret;
        }

        #region Definitions
        /// <summary>
        /// Status for an erase or format that returns 2 without the over-time result status; it is
        /// mapped to option code 0x5F.
        /// </summary>
        private const int RsltCheck_SftRstNG = 0x0010;
        #endregion
    } // End of class

}
