/*
 * Runs a merge of RDM into PDM on an ATA drive through DirectIO, in two variants that share the
 * port, the drive info and the command list stored by the constructor. The normal variant
 * identifies the drive and derives a time budget in seconds from the identify data or the model
 * type. It then prepares a security erase, issues the merge and polls status every five seconds
 * until the drive leaves BUSY or the budget runs out, recording an outcome code and error text.
 * The special variant resets the drive, then chains prepare, merge, prepare, clear, prepare and
 * format, stopping at the first nonzero result.
 */
using System;
using NorteVexDirectIO;

namespace NorteVex.ATABrilanixTestSequence
{
    public sealed class BrilanixMergeRDMtoPDM : ATABrilanixTests
    {

        /// <summary>
        /// Index of identify word 89, which ATA defines as the Security Erase Unit time in
        /// two-minute units.
        /// </summary>
        private const int m_iPosSETime = 89;
        /// <summary>
        /// Poll budget in seconds used by the normal merge.
        /// </summary>
        private int m_iSecurtyEraseTime;
        /// <summary>
        /// Error lines are only appended, never cleared, so text builds up across calls on the same
        /// instance.
        /// </summary>
        string m_strErrLog;
        /// <summary>
        /// Outcome of the normal merge: 1 fail, 2 timeout, 3 command error, 4 finished without
        /// fail, 5 busy; the special merge leaves it untouched.
        /// </summary>
        private uint uiResultStatus;


        public int SecurityEraseTimeProperty
        {
            get
            {
                return m_iSecurtyEraseTime;
            }
        }

        public string strErrLog
        {
            get
            {
                return m_strErrLog;
            }
        }
        public uint pResultStatus
        {
            get {
                return uiResultStatus;
            }
        }

        /// <summary>
        /// The command list is held by reference and handed to every command object created later,
        /// so they all log into the caller's list.
        /// </summary>
        public BrilanixMergeRDMtoPDM(DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info,ref System.Collections.ArrayList alCommandList)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            m_alCommandLIst = alCommandList;

        }
        /// <summary>
        /// Returns the last command result and reports progress as elapsed seconds divided by the
        /// budget.
        /// </summary>
        public int NomalModeMerge(ref double m_Progress)
        {
            uiResultStatus = 0;
            int iResult = 0;
            NorteVex.ATACommands.ATAIdentify m_ATAIdentify = new NorteVex.ATACommands.ATAIdentify(m_diTest, ref m_alCommandLIst);

            iResult = m_ATAIdentify.IssueCommand(m_ptAtaIO);
            if (iResult == 0)
            {
                m_iSecurtyEraseTime = (int)m_ATAIdentify.uiBuffer[m_iPosSETime];
                // Example: a word value of 10 gives 10 * 120 * 1.5 = 1800 seconds, with the cast
                // truncating any fraction.
                m_iSecurtyEraseTime = (int)(m_iSecurtyEraseTime * 120 * 1.5);
                // These model types ignore the identify value: types 12 and 20 get 2160 seconds
                // and type 23 gets 2880 seconds.
                if (m_Hddinfo.ModelType == 12 ||
                    m_Hddinfo.ModelType == 20)
                {
                    this.m_iSecurtyEraseTime = 2160;
                }
                else if (m_Hddinfo.ModelType == 23)
                {
                    this.m_iSecurtyEraseTime = 2880;
                }

                NorteVex.ATACommands.SecurityErasePrepare m_SecurityErasePrepare = new NorteVex.ATACommands.SecurityErasePrepare(m_diTest, ref m_alCommandLIst);
                iResult = m_SecurityErasePrepare.IssueCommand(m_ptAtaIO);
                if (iResult == 0)
                {
                    NorteVex.ATABrilanixCommands.DFT_MergeRDMtoPDM m_DFT_MergeRDMtoPDM = new NorteVex.ATABrilanixCommands.DFT_MergeRDMtoPDM(m_diTest, ref m_alCommandLIst);

                    // The merge is started with a wait of 0, and its result is replaced by the
                    // first status read inside the loop.
                    iResult = m_DFT_MergeRDMtoPDM.IssueCommand(m_ptAtaIO, 0, ref m_Progress);
                    int iCountTime = 0;

                    System.DateTime StartTime = System.DateTime.Now;
                    // The loop leaves on the first status that is not BUSY, or once elapsed time
                    // passes the budget.
                    while (iCountTime <= m_iSecurtyEraseTime)
                    {
                        m_Progress = (double)iCountTime / (double)m_iSecurtyEraseTime;
                        iResult = m_DFT_MergeRDMtoPDM.GetStatus(ref m_ptAtaIO);
                         if (iResult == (int)NorteVex.ResultType.Present_Categories.BUSY && iCountTime <= m_iSecurtyEraseTime)
                        {
                            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));

                            System.DateTime EndTime = System.DateTime.Now;
                            TimeSpan useTime = EndTime.Subtract(StartTime);
                            // Elapsed seconds are rebuilt from the TimeSpan parts, ignoring days;
                            // 1 h 2 min 5 s gives 5 + 120 + 3600 = 3725.
                            iCountTime = useTime.Seconds;
                            iCountTime += (useTime.Minutes * 60);
                            iCountTime += ((useTime.Hours * 60) * 60);


                        }
                        else
                        {
                            break;
                        }
                    }
                    // A BUSY result after the loop means the budget ran out, so a soft reset is
                    // issued to recover the drive.
                    if (iResult == (int)NorteVex.ResultType.Present_Categories.BUSY
                        || iResult == (int)NorteVex.ResultType.Present_Categories.FAIL)
                    {
                        m_strErrLog += "      Security Erase Unit Error\r\n";
                        NorteVex.ATACommands.SoftReset m_SofeReset = new NorteVex.ATACommands.SoftReset(m_diTest);
                        m_SofeReset.IssueCommand(m_ptAtaIO);
                    }
                    // On timeout the result is forced to BUSY with status 2, whatever the status
                    // read said.
                    if (iCountTime > m_iSecurtyEraseTime)
                    {
                        iResult = (int)NorteVex.ResultType.Present_Categories.BUSY;
                        uiResultStatus = 2;
                    }
                    else
                    {
                        if (iResult == (int)NorteVex.ResultType.Present_Categories.FAIL)
                        {
                            uiResultStatus = 1;
                        }
                        else
                        {
                            // Status 4 covers any non-fail status, success included.
                            uiResultStatus = 4;
                        }
                    }
                }
                else if (iResult == (int)NorteVex.ResultType.Present_Categories.BUSY)
                {
                    // The erase prepare itself reported BUSY, so no merge was attempted.
                    uiResultStatus = 5;
                    m_strErrLog += "      Security Erase Time Busy  Time = 0 !\r\n";
                }
                else
                {
                    uiResultStatus = 3;
                    m_strErrLog += "      Security Erase Time Error  Time = 0 !\r\n";
                }
            }
            else if (iResult == (int)NorteVex.ResultType.Present_Categories.BUSY)
            {
                // Identify reported BUSY, so nothing else was sent to the drive.
                uiResultStatus = 5;
                m_strErrLog += "      Identify Command Busy\r\n";
            }
            else
            {
                uiResultStatus = 3;
                m_strErrLog += "      Identify Command Fail\r\n";
            }
            return iResult;
        }

        /// <summary>
        /// A waittime of 0 becomes 1800 before it is passed to the merge; the result is the first
        /// nonzero command result, or 0 when every step succeeds.
        /// </summary>
        public int SpecialModeMerge(ref double m_Progress,int waittime)
        {
            int iResult = 0;
            NorteVex.ATACommands.SoftReset m_SofeReset = new NorteVex.ATACommands.SoftReset(m_diTest);
            // The reset result is ignored, so the sequence always goes on to the prepare.
            m_SofeReset.IssueCommand(m_ptAtaIO);
            if (waittime==0)
            {
                waittime=1800;
            }
            NorteVex.ATACommands.SecurityErasePrepare m_SecurityErasePrepare = new NorteVex.ATACommands.SecurityErasePrepare(m_diTest, ref m_alCommandLIst);
            iResult = m_SecurityErasePrepare.IssueCommand(m_ptAtaIO);
            if (iResult == 0)
            {
                ATABrilanixCommands.DFT_MergeRDMtoPDM m_DFT_MergeRDMtoPDM = new ATABrilanixCommands.DFT_MergeRDMtoPDM(m_diTest, ref m_alCommandLIst);
                iResult = m_DFT_MergeRDMtoPDM.IssueCommand(m_ptAtaIO, waittime, ref m_Progress);
                if (iResult == 0)
                {
                        // The same prepare object is reissued before each later DFT command.
                        iResult = m_SecurityErasePrepare.IssueCommand(m_ptAtaIO);
                        if (iResult == 0)
                        {
                            ATABrilanixCommands.DFT_ClearRDM m_DFT_ClearRDM = new ATABrilanixCommands.DFT_ClearRDM(m_diTest, ref m_alCommandLIst);
                            iResult = m_DFT_ClearRDM.IssueCommand(m_ptAtaIO);
                            if (iResult == 0)
                            {
                                // The message box is modal and blocks this thread until the user
                                // closes it.
                                System.Windows.Forms.MessageBox.Show("Clear OK");
                            }
                        }
                        // The format runs only after the clear and its prepare succeeded.
                        if (iResult == 0)
                        {
                            iResult = m_SecurityErasePrepare.IssueCommand(m_ptAtaIO);
                        }
                        if (iResult == 0)
                        {
                            ATABrilanixCommands.DFT_FormatUserArea m_DFT_FormatUserArea = new ATABrilanixCommands.DFT_FormatUserArea(m_diTest, ref m_alCommandLIst);
                            iResult = m_DFT_FormatUserArea.IssueCommand(m_ptAtaIO);
                            if (iResult == 0)
                            {
                                System.Windows.Forms.MessageBox.Show("Format OK");
                            }
                        }
                }
            }
            return iResult;
        }
    }
}
