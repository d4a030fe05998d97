/*
 * Writes a sector range with the vendor no-transfer write command, in chunks of up to 16384
 * sectors, each preceded by a write buffer command. The constructor builds its command objects
 * once, and IssueWrite reuses them on every call. Chunks advance until the requested count is
 * done, MaxLBA is reached, a chunk keeps failing, or the elapsed time passes TimeOutValue. The
 * outcome is left in uiResultStatus and, for failures and timeouts, in WriteErrorLBA.
 */
using System;
using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;
using NorteVexDirectIO;


namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// This is used to issue ATA VND_NoTransferWrite command and check if it is competed
    /// the testing time depends on the size of test capacity
    /// </summary>
    public sealed class BrilanixNoTransferWrite : ATABrilanixTests
    {
        private const int m_iPosSETime = 89;
        private double TimeOutValue;
        private UInt64 RunningTime;
        private UInt64 ulErrorLBA;
        /// <summary>
        /// Number of attempts per chunk; a failed write is followed by a soft reset before the next
        /// attempt.
        /// </summary>
        private byte MAX_RETRY_COUNT = 3;
        private ATAIdentify cmdID;
        private WriteBuffer WrBuf;
        private VND_NoTransferWrite WrCom;
        private SoftReset sr;
        public UInt32 uiResultStatus;
        public UInt64 TimeOutValueProperty
        {
            get { return (UInt64)TimeOutValue; }
            set { TimeOutValue = value; }
        }
        public UInt64 WriteErrorLBA
        {
            get { return ulErrorLBA; }
        }
        public BrilanixNoTransferWrite(DirectIO diTest, PortInfo ptAtaIO,
            HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            m_alCommandLIst = alCommandList;
            // This runs before WrCom is built, so any change it makes to m_Hddinfo is already in
            // the info the write command receives.
            SetVU48BitFlag(ref m_Hddinfo);
            cmdID = new ATAIdentify(m_diTest, ref m_alCommandLIst);
            WrBuf = new WriteBuffer(m_diTest, ref m_alCommandLIst);
            WrCom = new VND_NoTransferWrite(m_diTest,
                m_Hddinfo, ref m_alCommandLIst);
            sr = new SoftReset(m_diTest);
        }
        /// <summary>
        /// Returns the last command code, replaced by Busy on timeout; a TimeOutValue of 0 or less
        /// becomes 16000 seconds and stays in the field for later calls.
        /// </summary>
        public int IssueWrite(UInt64 ulLBA, UInt64 ulNumOfSector, ref double m_Progress)
        {
            uiResultStatus = 0;
            RunningTime = 0;
            DateTime dtBefore, dtAfter;
            TimeSpan tsTimeToSpan;              //Time to Span

            //If the value is equal to 0,
            //using the default time out value
            if (TimeOutValue <= 0) TimeOutValue = 16000;

            int errorcode;

            // One write buffer is issued first as a check; if it fails, the method returns that
            // code with uiResultStatus still 0 and no chunk written.
            WrBuf.SetDataBuffer(0, 1);  
            errorcode = WrBuf.IssueCommand(m_ptAtaIO);
            if (errorcode == (int)ECommandResult.NoError)
            {
                UInt64 ulTargetLBA = ulLBA;
                UInt64 ulSendLength = 16384;
                UInt64 ulActualLBA = ulTargetLBA;
                UInt64 ulActualLength = ulSendLength;
                UInt64 m_UlCermissLength = 0;
                // A request smaller than one chunk is sent as a single chunk of exactly that size.
                if (ulSendLength > ulNumOfSector)
                {
                    ulSendLength = ulNumOfSector;
                    ulActualLength = ulSendLength;
                }
                dtBefore = DateTime.Now;
                while (RunningTime <= TimeOutValue)
                {
                    // Progress is the sectors done over the sectors requested, so it reads 0 on
                    // the first pass.
                    m_Progress = m_UlCermissLength / (double)ulNumOfSector;
                    ulActualLBA = ulTargetLBA;
                    ulActualLength = ulSendLength;
                    // A failing write buffer ends the retries at once without a reset, while a
                    // failing write is reset and retried, up to three tries in all.
                    for (int iIndex = 0; iIndex < MAX_RETRY_COUNT; iIndex++)  //MAX_LOOP_COUNT
                    {
                        // sent buffer to HDD and use write buffer
                        errorcode = WrBuf.IssueCommand(m_ptAtaIO);
                        if (errorcode != (int)ECommandResult.NoError)
                        {
                            break;   //Break for iIndex
                        }

                        errorcode = WrCom.IssueCommand(m_ptAtaIO, ulActualLBA, ulActualLength);
                        if (errorcode == (int)ECommandResult.NoError)
                        {
                            break;  //Break for iIndex
                        }
                        //If error, then reset
                        IssueSoftReset();
                    }

                    if (errorcode != (int)ECommandResult.NoError)
                    {
                        break; //Break for while(UINT64_TimeToSpan <= UINT64_TimeOutValue)
                    }
                    m_UlCermissLength += ulActualLength;
                    if (m_UlCermissLength >= ulNumOfSector)
                    {
                        break;
                    }
                    ulTargetLBA = ulActualLBA + ulActualLength;
                    //if it run out the max capacity
                    if (ulTargetLBA >= m_Hddinfo.MaxLBA)
                    {
                        break;
                    }
                    //if cut length run out of the max capacity
                    if ((ulTargetLBA + ulSendLength) > m_Hddinfo.MaxLBA)
                    {
                        // MaxLBA is treated as the last writable sector, so with MaxLBA 100000 and
                        // a target of 90000 the chunk shrinks to 10001 sectors, covering 90000
                        // through 100000.
                        ulSendLength = m_Hddinfo.MaxLBA - (ulTargetLBA) + 1;
                    }
                    //if cut length run out of the ulNumOfSector
                    if ((m_UlCermissLength + ulSendLength) > ulNumOfSector)
                    {
                        // This trims the last chunk to what remains, so 40000 sectors are sent as
                        // 16384, 16384 and then 40000 - 32768 = 7232.
                        ulSendLength = ulNumOfSector - m_UlCermissLength;
                    }
                    dtAfter = DateTime.Now;
                    tsTimeToSpan = dtAfter.Subtract(dtBefore);
                    // Elapsed time is rebuilt from the span's seconds, minutes and hours after
                    // each chunk.
                    RunningTime = (UInt64)tsTimeToSpan.Seconds;
                    RunningTime +=  (UInt64)tsTimeToSpan.Minutes * 60;
                    RunningTime +=  (UInt64)tsTimeToSpan.Hours * 60 * 60;
                } //while END
                //If time out, return busy
                if (RunningTime >= TimeOutValue)
                {
                    errorcode = (int)ECommandResult.Busy;   //out of the testing range
                    this.ulErrorLBA = ulActualLBA;
                    uiResultStatus = 4;
                }
                else if (errorcode == (int)ECommandResult.Error)  
                {
                    // For an Error result, the error LBA comes from WrCom, using the port and the
                    // drive's 48-bit and data-register flags.
                    ulErrorLBA = WrCom.GetErrLBA(m_ptAtaIO,
                        m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
                    uiResultStatus = 1;
                }
                else if (errorcode == (int)ECommandResult.Busy)
                {
                    ulErrorLBA = WrCom.GetErrLBA(m_ptAtaIO,
                        m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
                    uiResultStatus = 2;
                }
                else
                {
                    // Status 3 is the outcome when the last command returned NoError, as when all
                    // chunks finish.
                    uiResultStatus = 3;
                }
                //Check if the command is error,
                //send soft reset
                if (errorcode == (int)ECommandResult.Busy ||
                    errorcode == (int)ECommandResult.Error)
                {
                    sr.IssueCommand(m_ptAtaIO);
                }
            }
            return errorcode;
        }
    }
}
