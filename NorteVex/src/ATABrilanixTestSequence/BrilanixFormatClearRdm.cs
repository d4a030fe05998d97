/*
 * Clears the RDM through a fixed chain of commands. Identify supplies the timeout, and
 * SecurityErasePrepare must succeed before DFT_ClearRDM is issued. The command is then polled
 * every 5 seconds until it stops reporting Busy or the timeout passes, with progress written to
 * the caller's ref argument as it goes. A final Busy or Error status adds an error line and sends
 * a soft reset, and the timeout and error text stay readable through the two properties
 * afterwards.
 */
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using System;
using System.Collections;
using System.Threading;
using NorteVexDirectIO;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// This is used to issue ATA DFT_ClearRDM command and check if it is completed.
    /// The major flow is
    /// Issue Identify and SecurityErasePrepare, then the DFT_ClearRDM Command
    /// while not over predefined time
    /// Wait 5 sec
    /// Get the status of DFT_ClearRDM
    /// </summary>
    public sealed class BrilanixFormatClearRDM : ATABrilanixTests
    {
        /// <summary>
        /// Index of the Identify word that holds the security erase time, which the ATA standard
        /// gives in units of two minutes.
        /// </summary>
        private const int m_iPosSETime = 89;
        private int m_iSecurtyEraseTime;
        /// <summary>
        /// Error text is only ever appended here, so MsgProperty holds the messages of every
        /// IssueFormat call made on this instance.
        /// </summary>
        private string m_strErrLog;
        //public values
        public int SecurityEraseTimeProperty
        {
            get { return m_iSecurtyEraseTime; }
        }

        public string MsgProperty
        {
            get { return m_strErrLog; }
        }

        public BrilanixFormatClearRDM(DirectIO diTest, PortInfo ptAtaIO,
            HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            m_alCommandLIst = alCommandList;
        }
        /// <summary>
        /// Returns the code of the last step that ran, which is the Identify failure, the Prepare
        /// failure or the final DFT_ClearRDM status; a failed Prepare returns without adding any
        /// log entry.
        /// </summary>
        public int IssueFormat(ref double m_Progress)
        {
            int errorcode;
            ATAIdentify IdentifyCommand =
                new ATAIdentify(m_diTest, ref m_alCommandLIst);
            errorcode  = IdentifyCommand.IssueCommand(m_ptAtaIO);
            if (errorcode == (int)ECommandResult.NoError)
            {
                //read number of second
                m_iSecurtyEraseTime = (int)IdentifyCommand.uiBuffer[m_iPosSETime];
                // Converts two-minute units to seconds and adds a 50% margin, so a word value of
                // 10 gives 10 * 120 * 1.5 = 1800 seconds.
                m_iSecurtyEraseTime = (int)(m_iSecurtyEraseTime * 120 * 1.5);

                if (m_iSecurtyEraseTime != 0)
                {
                    SecurityErasePrepare PrepareCommand =
                        new SecurityErasePrepare(m_diTest, ref m_alCommandLIst);
                    errorcode = PrepareCommand.IssueCommand(m_ptAtaIO);
                    if (errorcode == (int)ECommandResult.NoError)
                    {
                        DFT_ClearRDM ClearRdmCommand =
                            new DFT_ClearRDM(m_diTest, ref m_alCommandLIst);
                        errorcode = ClearRdmCommand.IssueCommand(m_ptAtaIO);

                        DateTime start, end;
                        TimeSpan span;
                        int testSec = 0;
                        start = DateTime.Now;
                        // With a positive time, testSec starts at 0, so the first pass polls at
                        // once and its status replaces the IssueCommand result above.
                        while (testSec <= m_iSecurtyEraseTime)
                        {
                            m_Progress = testSec / (double)m_iSecurtyEraseTime;
                            errorcode = ClearRdmCommand.GetStatus(ref m_ptAtaIO);
                            if (errorcode != (int)ECommandResult.Busy ||
                                testSec > m_iSecurtyEraseTime)
                            {
                                break;
                            }
                            Thread.Sleep(TimeSpan.FromSeconds(5));
                            end = DateTime.Now;
                            span = end.Subtract(start);
                            // Elapsed seconds are rebuilt from the span's seconds, minutes and
                            // hours parts, so the timeout is checked about every 5 seconds plus
                            // the poll time.
                            testSec = span.Seconds;
                            testSec += span.Minutes * 60;
                            testSec += span.Hours * 60 * 60;
                        }

                        //Check if the command is error
                        //Issue SoftReset Command
                        if (errorcode == (int)ECommandResult.Busy ||
                            errorcode == (int)ECommandResult.Error)
                        {
                            m_strErrLog += "      ClearRDM Error\r\n";
                            SoftReset SoftResetCommand = new SoftReset(m_diTest);
                            SoftResetCommand.IssueCommand(m_ptAtaIO);
                        }
                    }
                }
                else
                {
                    m_strErrLog += "      ClearRDM Error  Time = 0 !\r\n";
                }
            }
            else
            {
                m_strErrLog += "      ClearRDM Command Fail\r\n";
            }
            return errorcode;
        }
    }
}
