/*
 * Formats the user area with DFT_FormatUserArea and classifies the outcome. Identify supplies a
 * timeout from its security erase word, and the drive's model type or category can override it.
 * SecurityErasePrepare is then issued, and if it succeeds the format command is polled every 5
 * seconds until it leaves Busy or the timeout passes. Each outcome sets a numeric code in
 * pResultStatus and may append a message for MsgProperty, and a final Busy or Error also sends a
 * soft reset.
 */
using System;
using System.Collections;
using System.Threading;

using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVexDirectIO;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// This is used to issue ATA DFT_FormatUserArea command and check if it is completed.
    /// The major flow is
    /// Issue Identify and SecurityErasePrepare, then the DFT_FormatUserArea Command
    /// while not over predefined time
    /// Wait 5 sec
    /// Get the status of DFT_FormatUserArea
    /// </summary>
    public sealed class BrilanixFormatUserArea : ATABrilanixTests
    {
        /// <summary>Drive categories with their own security-erase time.</summary>
        private enum EHDDCategory
        {
            Mobile = 1,
            EXTERNAL = 2,
        }

        /// <summary>Product types that report a format error of their own.</summary>
        private enum EProductType
        {
            FLUSH = 1,
        }

        private const int m_iPosSETime = 89;
        private int m_iSecurtyEraseTime;
        private string m_strErrLog;
        private UInt32 uiResultStatus;
        //public values
        public int SecurityEraseTimeProperty
        {
            get { return m_iSecurtyEraseTime; }
        }

        public string MsgProperty
        {
            get { return m_strErrLog; }
        }

        public UInt32 pResultStatus
        {
            get { return uiResultStatus; }
        }

        public BrilanixFormatUserArea(DirectIO diTest, PortInfo ptAtaIO,
            HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            m_diTest      = diTest;
            m_ptAtaIO     = ptAtaIO;
            m_Hddinfo     = Hdd_info;
            m_alCommandLIst = alCommandList;
        }
        public int IssueFormat(ref double m_Progress)
        {
            // Result codes set below are 0 until an outcome is known, 1 for a format error, 2 for
            // a format still Busy at timeout, 3 for a failed Identify or Prepare, 4 for any other
            // final format status, and 5 for Identify or Prepare reporting Busy.
            uiResultStatus = 0;
            int errorcode;
            //Read the needed time
            ATAIdentify IdentifyCommand =
                new ATAIdentify(m_diTest, ref m_alCommandLIst);
            errorcode = IdentifyCommand.IssueCommand(m_ptAtaIO);
            if (errorcode == (int)ECommandResult.NoError)
            {
                //read number of second
                m_iSecurtyEraseTime = (int)IdentifyCommand.uiBuffer[m_iPosSETime];
                // This is the word value times 120 seconds plus a 50% margin, so a value of 4
                // gives 720 seconds; the model checks below replace it outright.
                m_iSecurtyEraseTime = (int)(m_iSecurtyEraseTime * 120 * 1.5);
                //2160s = 36mins
                if (m_Hddinfo.ModelType == (int)EModelType.BNE ||
                    m_Hddinfo.ModelType == (int)EModelType.ATE)
                {
                    // BNE and ATE models use a fixed 2160 seconds and HHN models use 2880,
                    // whatever the Identify word says.
                    m_iSecurtyEraseTime = 120 * 18;
                }
                else if (m_Hddinfo.ModelType == (int)EModelType.HHN)
                {
                    m_iSecurtyEraseTime = 2880;
                }
                //unknown product
                if (m_iSecurtyEraseTime == 0 &&
                    m_Hddinfo.Category != (int)EHDDCategory.Mobile &&
                    m_Hddinfo.Category == (int)EHDDCategory.EXTERNAL)
                {
                    m_iSecurtyEraseTime = 16000;
                }

                //SecurityErasePrepare Step
                SecurityErasePrepare PrepareCommand =
                    new SecurityErasePrepare(m_diTest, ref m_alCommandLIst);
                // A failed Prepare skips the format entirely and is classified at the end as
                // status 5 if it was Busy, or 3 otherwise.
                errorcode = PrepareCommand.IssueCommand(m_ptAtaIO);
                if (errorcode == (int)ECommandResult.NoError)
                {
                    DFT_FormatUserArea ForamtUserAreaCommand =
                        new DFT_FormatUserArea(m_diTest, ref m_alCommandLIst);
                    errorcode = ForamtUserAreaCommand.IssueCommand(m_ptAtaIO);

                    DateTime start, end;
                    TimeSpan span;
                    int testSec = 0;
                    start = DateTime.Now;
                    // testSec starts at 0, so the first pass polls immediately and its status
                    // overwrites the IssueCommand result.
                    while (testSec <= m_iSecurtyEraseTime)
                    {
                        m_Progress = testSec / (double)m_iSecurtyEraseTime;
                        errorcode = ForamtUserAreaCommand.GetStatus(ref m_ptAtaIO);
                        // The loop exits only on a non-Busy status or once elapsed seconds exceed
                        // the timeout, so a Busy code after it means the time ran out.
                        if (errorcode != (int)ECommandResult.Busy ||
                            testSec > m_iSecurtyEraseTime)
                        {
                            break;
                        }
                        Thread.Sleep(TimeSpan.FromSeconds(5));
                        end = DateTime.Now;
                        span = end.Subtract(start);
                        testSec = span.Seconds;
                        testSec += span.Minutes * 60;
                        testSec += span.Hours * 60 * 60;
                    }

                    //Check if the command is error, if yes,
                    //send soft reset
                    if (errorcode == (int)ECommandResult.Busy ||
                        errorcode == (int)ECommandResult.Error)
                    {
                        // The message wording depends on whether the product is of the FLUSH type;
                        // the soft reset is sent in both cases.
                        if (m_Hddinfo.ProductType == (int)EProductType.FLUSH)
                        {
                            m_strErrLog += "      FormatUnit Error\r\n";
                        }
                        else
                        {
                            m_strErrLog += "      SecurityEraseUnit Error\r\n";
                        }
                        SoftReset SoftResetCommand = new SoftReset(m_diTest);
                        SoftResetCommand.IssueCommand(m_ptAtaIO);
                    }

                    //if time out, return the error value
                    if (testSec >= m_iSecurtyEraseTime &&
                        errorcode == (int)ECommandResult.Busy)
                    {
                        // A timeout is returned as Busy only while the last status is still Busy.
                        errorcode = (int)ECommandResult.Busy;
                        uiResultStatus = 2;
                    }
                    else if (errorcode == (int)ECommandResult.Error)
                    {
                        uiResultStatus = 1;
                    }
                    else
                    {
                        // Status 4 covers NoError and any other code from the last poll that is
                        // neither Busy nor Error.
                        uiResultStatus = 4;
                    }
                }
                else if (errorcode == (int)ECommandResult.Busy)
                {
                    uiResultStatus = 5;
                    if (m_Hddinfo.ProductType == (int)EProductType.FLUSH)
                    {
                        m_strErrLog += "      FormatUnit Time Busy  Time = 0 !\r\n";
                    }
                    else
                    {
                        m_strErrLog += "      SecurityEraseTime Busy  Time = 0 !\r\n";
                    }
                }
                else     
                {
                    uiResultStatus = 3;
                    if (m_Hddinfo.ProductType == (int)EProductType.FLUSH)
                    {
                        m_strErrLog += "      FormatUint Time Error  Time = 0 !\r\n";
                    }
                    else
                    {
                        m_strErrLog += "      SecurityEraseTime Error  Time = 0 !\r\n";
                    }
                }
            }
            else if (errorcode == (int)ECommandResult.Busy)
            {
                // An Identify failure skips Prepare and the format, and the Identify code itself
                // is returned.
                uiResultStatus = 5;
                m_strErrLog += "      Identify Command Busy\r\n";
            }
            else
            {
                uiResultStatus = 3;
                m_strErrLog += "      Identify Command Fail\r\n";
            }
            return errorcode;
        }
    }
}
