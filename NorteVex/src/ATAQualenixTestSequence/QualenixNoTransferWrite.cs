/*
 * Writes a fixed byte pattern to the drive with a write-same command and waits for it under a time
 * limit. The no-range IssueWrite issues one command from LBA 0 with count 0 and polls status every
 * five seconds. The ranged IssueWrite walks the range in chunks of at most 256 sectors and retries
 * each chunk. It stops at the end of the range, at MaxLBA, or when elapsed time passes a limit
 * scaled from TimeOutValueProperty. Both forms soft-reset the drive on failure, and the ranged
 * form records the failing LBA for WriteErrorLBA.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;

namespace NorteVex.ATAQualenixTestSequence
{
    public sealed class QualenixNoTransferWrite : ATAQualenixTests
    {
        #region [Constructor]
        public QualenixNoTransferWrite(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref System.Collections.ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            m_alCommandLIst = alCommandList;

            // The command objects are built once here and reused by every IssueWrite call, and all
            // of them are given the caller's command list.
            cmdID = new ATAIdentify(m_diTest, ref m_alCommandLIst);
            WrBuf = new WriteBuffer(m_diTest, ref m_alCommandLIst);
            WrCom = new QualenixWriteSame(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            sr = new SoftReset(m_diTest);
        }
        #endregion

        #region [Definition]
        private const int m_iPosSETime = 89;
        /// <summary>
        /// Counts attempts per chunk, not extra retries: 3 means up to three write commands.
        /// </summary>
        private byte MAX_RETRY_COUNT = 3;
        #endregion

        #region [Variables]
        private double TimeOutValue;
        private ulong RunningTime;
        private ulong ulErrorLBA;
        private ATAIdentify cmdID;
        private WriteBuffer WrBuf;
        private QualenixWriteSame WrCom;
        private SoftReset sr;
        #endregion

        #region [Properties]
        /// <summary>
        /// Seconds allowed. Both IssueWrite forms read it, so it must be set before calling them.
        /// </summary>
        public ulong TimeOutValueProperty
        {
            get { return (ulong)TimeOutValue; }
            set { TimeOutValue = (double)value; }
        }

        /// <summary>
        /// Set only by the ranged IssueWrite on TIMEOUT or TASKFILE_ERROR; otherwise it keeps the
        /// value from an earlier call.
        /// </summary>
        public ulong WriteErrorLBA
        {
            get { return ulErrorLBA; }
        }
        #endregion


        #region [Public Function]
        /// <summary>
        /// The result is the last status poll, and any code other than NOERROR is followed by a
        /// soft reset. Progress example: TimeOutValue 1200 with 600 s elapsed gives 0.5.
        /// </summary>
        public int IssueWrite(ref double m_Progress)
        {
            int iRet = ErrorCode.NOERROR;
            DateTime StartTime, CurrentTime;
            TimeSpan ts;

            StartTime = DateTime.Now;

            int iTime = 0;
            ulong ulLBA = 0;
            ulong ulNumOfSector = 0;

            WrCom.m_WaitTime = 1;

            iRet = WrCom.IssueCommand(m_ptAtaIO, ulLBA, ulNumOfSector, (byte)0xDD);
            while (iTime <= TimeOutValue)
            {
                iRet = WrCom.GetStatus(ref m_ptAtaIO);
                if ((iRet != ErrorCode.TIMEOUT) || (iTime > TimeOutValue))
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(5));

                    CurrentTime = DateTime.Now;
                    ts = CurrentTime.Subtract(StartTime);

                    iTime = ts.Seconds;
                    iTime = iTime + (ts.Minutes * 60);
                    iTime = iTime + (ts.Hours * 60 * 60);
                    m_Progress = (double)iTime / TimeOutValue;
                }
            }//endwhile

            if (iRet != ErrorCode.NOERROR)
            {
                sr.IssueCommand(m_ptAtaIO);
            }

            return iRet;

        }//end function IssueWrite


        
        public int IssueWrite(ulong ulLBA, ulong ulNumOfSector, ref double m_Progress)
        {
            int iRet = ErrorCode.NOERROR;
            RunningTime = 0;
            // The range's share is kept apart from TimeOutValue, so each call scales the value
            // the caller set.
            double dRangeTimeOut = (TimeOutValue / m_Hddinfo.MaxLBA) * ulNumOfSector;
            // Example: TimeOutValue 3600, MaxLBA 1,000,000 and 500,000 sectors give 1800 s. A zero
            // result, as with a zero count or zero TimeOutValue, falls back to 16000 s.
            if (dRangeTimeOut <= 0)
            {
                dRangeTimeOut = 16000;
            }

            if (iRet == ErrorCode.NOERROR)
            {
                DateTime StartTime, CurrentTime;
                TimeSpan ts;
                ulong ulSetLBA = ulLBA;
                // Example: LBA 1000 and 600 sectors are written as 256 at 1000, 256 at 1256, then
                // 88 at 1512.
                ulong ulSetSectorCount = 256;

                //* if too many sector.
                if (ulSetSectorCount > ulNumOfSector)
                {
                    ulSetSectorCount = ulNumOfSector;
                }//endif
                ulong ulTrueSetLBA = ulSetLBA;
                ulong ulTrueSecCnt = ulSetSectorCount;

                ulong ulSctCntDown = 0;
                StartTime = System.DateTime.Now;
                while (RunningTime <= dRangeTimeOut)
                {
                    m_Progress = (double)ulSctCntDown / ulNumOfSector;
                    //* Set LAB & SctCount.
                    ulTrueSetLBA = ulSetLBA;
                    ulTrueSecCnt = ulSetSectorCount;
                    // Each failed attempt is followed by a soft reset before the same chunk is
                    // tried again; after the last failure the break below ends the walk with that
                    // error.
                    for (int iRetry = 0; iRetry < MAX_RETRY_COUNT; iRetry++)
                    {
                        //* Issue Write Command.
                        iRet = WrCom.IssueCommand(m_ptAtaIO, ulTrueSetLBA, ulTrueSecCnt, (byte)0x22);
                        if (iRet == ErrorCode.NOERROR)
                        {
                            break;
                        }
                        else
                        {
                            IssueSoftReset();
                        }
                    }//next iRetry

                    //* Terminate Command.
                    if (iRet != ErrorCode.NOERROR)
                    {
                        break;
                    }//endif

                    ulSctCntDown += ulTrueSecCnt;

                    //* Stop Burn.
                    if (ulSctCntDown >= ulNumOfSector)
                    {
                        break;
                    }

                    //* Set LBA.
                    ulSetLBA = ulTrueSetLBA + ulTrueSecCnt;
                    if (ulSetLBA >= m_Hddinfo.MaxLBA)
                    {
                        break;
                    }

                    // Clamps the chunk to end at MaxLBA itself. For example, ulSetLBA 1900 with
                    // MaxLBA 2000 gives 101 sectors, and the next start of 2001 ends the loop
                    // above.
                    if ((ulSetLBA + ulSetSectorCount) > m_Hddinfo.MaxLBA)
                    {
                        ulSetSectorCount = m_Hddinfo.MaxLBA - ulSetLBA + 1;
                    }

                    if ((ulSctCntDown + ulSetSectorCount) > ulNumOfSector)
                    {
                        // Shrinks the last chunk to the sectors left, so the total ends at
                        // ulNumOfSector.
                        ulSetSectorCount = ulNumOfSector - ulSctCntDown;
                    }

                   
                    CurrentTime = System.DateTime.Now;
                    ts = CurrentTime.Subtract(StartTime);

                    // Elapsed time is taken only after a chunk finishes, so one slow chunk is
                    // never cut short mid-command.
                    RunningTime = (ulong)ts.Seconds;
                    RunningTime = RunningTime + ((ulong)ts.Minutes * 60);
                    RunningTime = RunningTime + ((ulong)ts.Hours * 60 * 60);
                }//wend


                // On timeout the error LBA is the start of the last chunk issued.
                if (RunningTime >= dRangeTimeOut)//Timeout
                {
                    iRet = ErrorCode.TIMEOUT;
                    ulErrorLBA = ulTrueSetLBA;
                }

                if (iRet == ErrorCode.TASKFILE_ERROR)
                {
                    // Here the failing LBA is read back from the drive instead of being taken from
                    // the chunk start.
                    ulErrorLBA = WrCom.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                }//endif

                if ((iRet == ErrorCode.TIMEOUT) || (iRet == ErrorCode.TASKFILE_ERROR))
                {
                    sr.IssueCommand(m_ptAtaIO);
                }//endif
            }//endif

            return iRet;
        }//end function IssueWrite

        #endregion

    }//end class
}//end namespace
