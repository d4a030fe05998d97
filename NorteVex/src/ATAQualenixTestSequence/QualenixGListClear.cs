/*
 * Clears the drive's grown defect list. It switches engineering mode and then native mode on, then
 * issues the defect-map initialization. It polls status every five seconds until the status is no
 * longer TIMEOUT or the command's WaitStandTime in seconds is exceeded. Progress goes out through
 * the ref argument as elapsed time over allowed time, and the modes are switched off in reverse
 * order.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;

namespace NorteVex.ATAQualenixTestSequence
{
    public sealed class QualenixGListClear : ATAQualenixTests
    {
        #region [Constructor]
        public QualenixGListClear(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
        }

        #endregion


        #region [Public Function]
        /// <summary>
        /// Returns the first failing mode-switch result, or otherwise the last status poll; the
        /// results of switching the modes OFF are discarded. Progress example: WaitStandTime 600
        /// with 300 s elapsed gives 0.5.
        /// </summary>
        public int InitializeDefectMap(ref double m_Progress)
        {
            int iRetVal = 0;

            // Send Command [FFh][B0h][4Bh]. for DMETHOD Models
            EngineeringMode cmdEng = new EngineeringMode(m_diTest, ref m_alCommandLIst);
            NativeMode cmdND = new NativeMode(m_diTest, ref m_alCommandLIst);
            iRetVal = cmdEng.IssueCommand(m_ptAtaIO, "ON");
            if (iRetVal == ErrorCode.NOERROR)
            {
                iRetVal = cmdND.IssueCommand(m_ptAtaIO, "ON");
                if (iRetVal == ErrorCode.NOERROR)
                {
                    //*****************************************************
                    //** Initialize Growing Defect
                    //*****************************************************
                    ATACommand cmdInit = new ATACommand();
                    InitializeGwownDefectMap cmdInitDefect = new InitializeGwownDefectMap(m_diTest, ref m_alCommandLIst);
                    iRetVal = cmdInitDefect.IssueCommand(m_ptAtaIO);

                    int TmrCnt = 0;
                    DateTime startTime = System.DateTime.Now;
                     while (TmrCnt <= cmdInitDefect.WaitStandTime )
                    {
                        m_Progress = (double)TmrCnt / cmdInitDefect.WaitStandTime;
                        iRetVal = cmdInitDefect.GetStatus(ref m_ptAtaIO);
                        if ((iRetVal != ErrorCode.TIMEOUT) || (TmrCnt > cmdInitDefect.WaitStandTime))
                        {
                            break;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(5));
                            DateTime endTime = System.DateTime.Now;
                            TimeSpan ts = endTime.Subtract(startTime);

                            // Elapsed seconds are rebuilt from the Hours, Minutes and Seconds
                            // parts of the span. If the drive still reports TIMEOUT once that
                            // count exceeds WaitStandTime, the loop ends with iRetVal left as
                            // TIMEOUT.
                            TmrCnt = ts.Seconds;
                            TmrCnt = TmrCnt + (ts.Minutes * 60);
                            TmrCnt = TmrCnt + (ts.Hours * 60 * 60);
                        }//endif
                    }//wend

                    cmdND.IssueCommand(m_ptAtaIO, "OFF");

                }//endif

                cmdEng.IssueCommand(m_ptAtaIO, "OFF");
            }//endif


            return iRetVal;
        }
        #endregion
    }
}
