/*
 * Times read-verify commands over a range of drive LBAs, grades each area against a running mean
 * of area times, and records distinct read-error LBAs with their CHS address. It reports the
 * outcome three ways: a text report, a throughput file and a binary log record. RunThread starts
 * the run method, which calls ReadAndCompareTest to walk the areas; that calls GetExecuteTime for
 * each area, which issues the commands and fills the error arrays. The fields are the shared
 * state: SetParameters sets range and sizes, the test fills status, times, grades and errors, and
 * output_LBA, MakeSustainFile and SaveBinaryLog read them afterwards. DecodeBinFile reads a saved
 * record back in the exact order SaveBinaryLog writes it, so the two must change together.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.ATABrilanixCommands;
    using NorteVex.Common;
    using NorteVex.GUI;
    using NorteVexDirectIO;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;

    public class AppleINDYSimulation : ATATests
    {
        /// <summary>
        /// Number of distinct error LBAs recorded so far. It indexes the next free slot of the four
        /// error arrays, and reaching bRHELimit stops the test.
        /// </summary>
        protected byte ReadErrorCount;
        /// <summary>
        /// Error LBAs in the order found, with the cylinder, head and sector of each at the same
        /// index in the arrays below. Unused slots hold the all-ones value set in
        /// ReadAndCompareTest, which output_LBA treats as the end of the list.
        /// </summary>
        protected ulong[] ulErrLBA;
        protected ulong[] ulErrCyl;
        protected byte[] bErrHd;
        protected uint[] uiErrSct;
        /// <summary>
        /// Sectors per verify command. An area of ulResolution sectors is timed as ulResolution /
        /// uiOneCommandRead commands.
        /// </summary>
        protected uint uiOneCommandRead = 1000;
        /// <summary>
        /// Total ticks per visited area, one slot per step of the walk, allocated and filled by
        /// ReadAndCompareTest.
        /// </summary>
        protected ulong[] ulpReadTimeResults;
        /// <summary>
        /// Holds the tick sum of the last area GetExecuteTime measured. After the walk it is
        /// overwritten with the first area's sum, which output_LBA prints as the base time.
        /// </summary>
        protected ulong ulStandardtime = 1L;
        /// <summary>
        /// Test status that the run method and output_LBA branch on: 0 clean, 2 drive busy, 13 read
        /// error found, 14 stopped at the error limit, 15 too many slow or failed areas.
        /// </summary>
        protected uint uiResultStatus = 1;
        protected uint uiSlowLimit = 1;
        /// <summary>
        /// Step result: 1 for pass, 3 for fail, copied into m_iRsltCode and the binary log.
        /// </summary>
        protected int rslt = 1;
        protected ulong ulStartLBA;
        protected ulong ulEndLBA;
        /// <summary>
        /// Areas advanced per step. With 2, every other area of ulResolution sectors is read.
        /// </summary>
        protected uint LBASkipRatio = 2;
        /// <summary>
        /// Most distinct error LBAs to record before stopping. It is also the length of the error
        /// arrays and the number of error records in the binary log.
        /// </summary>
        protected byte bRHELimit = 10;
        /// <summary>
        /// Sectors per area, the unit of timing and grading.
        /// </summary>
        protected ulong ulResolution = 10000L;
        /// <summary>
        /// Set when the last GetExecuteTime call recorded a new error LBA, so that area is graded
        /// 4.
        /// </summary>
        protected bool pblRdHdErr;
        /// <summary>
        /// Written to the throughput file as Read when 0 and as Write otherwise. The shown code
        /// assigns it only in DecodeBinFile.
        /// </summary>
        protected byte bmode;
        protected byte bLBAmode;
        protected ulong ulAverageTimeofAll;
        /// <summary>
        /// Count of areas per grade, indexed by grade. Index 9 counts areas with zero time, which
        /// were not measured.
        /// </summary>
        protected uint[] uiCategory = new uint[10];

        /// <summary>
        /// Binds the DirectIO, port and drive info. It then seeds ErrCodeOption with the step
        /// number as two hex digits; the run method appends a two-digit failure code to these.
        /// </summary>
        public AppleINDYSimulation(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, byte SecurityLevel)
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            this.InitParam();
            byte stepNumber = (byte)OptionStepNumber.AppleINDYSimulation;
            this.m_StepResult.ErrCodeOption = stepNumber.ToString("X2");
        }

        /// <summary>
        /// Leaves DirectIO, port and drive info unset. Only members that use none of them, such as
        /// DecodeBinFile and output_LBA, can run on this instance.
        /// </summary>
        public AppleINDYSimulation()
        {
        }

        /// <summary>
        /// Stores only the drive info; no DirectIO or port is set.
        /// </summary>
        public AppleINDYSimulation(ref HDDInfoStruct Hdd_info)
        {
            this.m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Returns the fraction that ReadAndCompareTest advances while walking areas; the run
        /// method sets it to 1.0 when the test ends.
        /// </summary>
        public override double GetProgress()
        {
            double m_Progress = this.m_Progress;
            lock (this)
            {
                return m_Progress;
            }
        }

        /// <summary>
        /// Resets every setting to its default, then lets each nonzero TestOption override it: 1
        /// sets sectors per command, 2 the skip ratio, 3 the area size, 4 the error limit, and 5
        /// and 6 the start and end LBA. TestOption7 equal to 1 makes options 5 and 6 fractions of
        /// MaxLBA. The casts truncate, so an option of 2.9 becomes 2.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // 0x3e8 is 1,000 and 0x2710 is 10,000, matching the field initializers. LBASkipRatio
            // differs, dropping from 2 to 1.
            this.uiOneCommandRead = 0x3e8;
            this.LBASkipRatio = 1;
            this.bRHELimit = 10;
            this.ulResolution = 0x2710L;
            this.ulStartLBA = 0L;
            this.ulEndLBA = this.m_Hddinfo.MaxLBA;
            bool fractionalRange = false;
            if (TestCondition.TestOption1 != 0.0)
            {
                this.uiOneCommandRead = (uint) TestCondition.TestOption1;
            }
            if (TestCondition.TestOption2 != 0.0)
            {
                this.LBASkipRatio = (uint) TestCondition.TestOption2;
            }
            if (TestCondition.TestOption3 != 0.0)
            {
                this.ulResolution = (uint) TestCondition.TestOption3;
            }
            if (TestCondition.TestOption4 != 0.0)
            {
                this.bRHELimit = (byte) TestCondition.TestOption4;
            }
            // Keeps an area at least one command long, so GetExecuteTime allocates at least one
            // slot. Example: 2,000 sectors per command with an area of 500 gives an area of 2,000.
            if (this.ulResolution < this.uiOneCommandRead)
            {
                this.ulResolution = this.uiOneCommandRead;
            }
            if (TestCondition.TestOption7 == 1.0)
            {
                fractionalRange = true;
            }
            // Clamps the end into the range ulResolution to MaxLBA - ulResolution. Example: with
            // MaxLBA 1,000,000, area 10,000 and a fractional TestOption6 of 0.995, about 995,000
            // exceeds 990,000 and becomes 990,000. With TestOption6 at 0 the end stays MaxLBA.
            if (TestCondition.TestOption6 != 0.0)
            {
                this.ulEndLBA = (ulong) TestCondition.TestOption6;
                if (fractionalRange)
                {
                    this.ulEndLBA = (ulong) (TestCondition.TestOption6 * this.m_Hddinfo.MaxLBA);
                }
                if (this.ulEndLBA > (this.m_Hddinfo.MaxLBA - this.ulResolution))
                {
                    this.ulEndLBA = this.m_Hddinfo.MaxLBA - this.ulResolution;
                }
                if (this.ulEndLBA < this.ulResolution)
                {
                    this.ulEndLBA = this.ulResolution;
                }
            }
            // The start is set after the end so it can be checked against the clamped end. A start
            // within one area of MaxLBA or of the end falls back to 0, not to a clamped value.
            // With end 990,000 and area 10,000, a start of 985,000 resets to 0.
            if (TestCondition.TestOption5 != 0.0)
            {
                this.ulStartLBA = (ulong) TestCondition.TestOption5;
                if (fractionalRange)
                {
                    this.ulStartLBA = (ulong) (TestCondition.TestOption5 * this.m_Hddinfo.MaxLBA);
                }
                if ((this.ulStartLBA > (this.m_Hddinfo.MaxLBA - this.ulResolution)) || (((long) this.ulStartLBA) > ((long) (this.ulEndLBA - this.ulResolution))))
                {
                    this.ulStartLBA = 0L;
                }
            }
        }

        /// <summary>
        /// Thread entry; runs the whole test.
        /// </summary>
        public override int RunThread()
        {
            return this.ExcuteAppleINDY();
        }

        /// <summary>
        /// Runs the test, writes the throughput file and both reports, and turns uiResultStatus
        /// into rslt, the stop flag and the error option code. It then saves the binary log. It
        /// always returns 0; the outcome is left in m_iRsltCode.
        /// </summary>
        public int ExcuteAppleINDY()
        {
            int returnCode = 0;
            this.m_StepResult.ErrorStepCode = (uint)OriginaterCode.AppleINDYSimulation;
            this.m_StepResult.ErrCodeL10_main = 0;
            this.uiResultStatus = 0;
            // Passes the fields themselves by ref, so ReadAndCompareTest allocates and fills
            // ulpReadTimeResults and ulErrLBA in place.
            this.ReadAndCompareTest(ref this.ulpReadTimeResults, ref this.ulErrLBA);
            this.MakeSustainFile(this.ulpReadTimeResults);
            // Built twice, once for each log; output_LBA leaves the times as measured.
            this.m_strErrMsg.Append(this.output_LBA());
            this.m_strErrMsg_STD.Append(this.output_LBA());
            // Each listed status marks failure: rslt becomes 3, TestStopFlag becomes 0x11 unless
            // FailSkipFlag is set, and a two-digit hex code is appended to ErrCodeOption. Example:
            // status 15 appends "E0" and status 13 appends "02".
            switch (this.uiResultStatus)
            {
                case 1:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 2).ToString("X2");
                    break;

                case 2:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 0x42).ToString("X2");
                    break;

                case 5:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 30).ToString("X2");
                    break;

                case 13:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 2).ToString("X2");
                    break;

                case 14:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 2).ToString("X2");
                    break;

                case 15:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 0xe0).ToString("X2");
                    break;

                case 0x8000:
                    this.rslt = 3;
                    if (!this.FailSkipFlag)
                    {
                        this.m_StepResult.TestStopFlag = 0x11;
                    }
                    this.m_StepResult.ErrCodeOption = this.m_StepResult.ErrCodeOption + ((ushort) 240).ToString("X2");
                    break;

                // Any status not listed, including 0, passes. ErrCodeOption is then replaced with
                // "0000" rather than extended.
                default:
                    this.rslt = 1;
                    this.m_StepResult.TestStopFlag = 0;
                    this.m_StepResult.ErrCodeOption = ((ushort) 0).ToString("X4");
                    break;
            }
            this.m_Progress = 1.0;
            // Set before SaveBinaryLog so the saved record carries the end time.
            this.m_StepResult.TestEndTime = DateTime.Now;
            this.SaveBinaryLog();
            this.m_iRsltCode = this.rslt;
            return returnCode;
        }

        /// <summary>
        /// Times one area starting at ulTargetLBA as a run of back-to-back verify commands of
        /// uiOneCommandRead sectors. It returns the sum of their ticks, also stored in
        /// ulStandardtime, and replaces GetAveTime with a new array holding one tick count per
        /// command. A failing command records its error LBA and CHS address. Status 2 from a
        /// command, or reaching bRHELimit, ends the area early, and later slots count as 0 in the
        /// sum.
        /// </summary>
        public ulong GetExecuteTime(ulong ulTargetLBA, ref ulong[] GetAveTime)
        {
            int cmdResult = 0;
            ulong errLBA = 0L;
            ulong cmdLBA = 0L;
            int sectorCount = (int) this.uiOneCommandRead;
            bool readFailed = false;
            // One slot per command; an area of 10,000 with 1,000-sector commands gives 10. Integer
            // division drops any remainder, so an area of 2,500 with 1,000-sector commands times
            // only 2,000 sectors.
            GetAveTime = new ulong[this.ulResolution / this.uiOneCommandRead];
            ReadVerify verify = new ReadVerify(this.m_diTest, this.m_Hddinfo);
            SoftReset reset = new SoftReset(this.m_diTest);
            VND_NoTransferRead read = new VND_NoTransferRead(this.m_diTest, this.m_Hddinfo);
            ReadSectors sectors = new ReadSectors(this.m_diTest, this.m_Hddinfo);
            // Once the error limit has stopped the test, no commands run and the return is
            // ulong.MaxValue, which ReadAndCompareTest reads as a failed area.
            if (this.uiResultStatus != 14)
            {
                // A soft reset precedes each area. If it returns nonzero, no reads run and
                // ulStandardtime is returned as it stood.
                cmdResult = reset.IssueCommand(this.m_ptAtaIO);
                if (cmdResult == 0)
                {
                    for (int i = 0; i < GetAveTime.Length; i++)
                    {
                        DateTime time;
                        DateTime time2;
                        TimeSpan span;
                        if (this.uiResultStatus == 14)
                        {
                            break;
                        }
                        // Pulls the area back so the whole area plus one more command stays below
                        // MaxLBA. Example: with MaxLBA 1,000,000, area 10,000 and 1,000-sector
                        // commands, a target of 990,000 becomes 989,000.
                        if (((ulTargetLBA + this.ulResolution) + ((ulong) sectorCount)) >= this.m_Hddinfo.MaxLBA)
                        {
                            ulTargetLBA = (this.m_Hddinfo.MaxLBA - this.ulResolution) - ((ulong) sectorCount);
                        }
                        // Commands follow each other; with 1,000 sectors, command 3 starts at
                        // target + 3,000.
                        cmdLBA = ulTargetLBA + ((ulong) (sectorCount * i));
                        readFailed = false;
                        time = DateTime.Now;
                        cmdResult = verify.IssueCommand(this.m_ptAtaIO, cmdLBA, sectorCount);
                        if (cmdResult != 0)
                        {
                            readFailed = true;
                        }
                        time2 = DateTime.Now;
                        span = time2 - time;
                        // Status 2 from the verify command ends the area at once, before its time
                        // or any error is recorded.
                        if (cmdResult == 2)
                        {
                            this.uiResultStatus = 2;
                            break;
                        }
                        // A zero span means the clock did not advance. The same command is
                        // repeated until a nonzero span is measured, so every stored time is at
                        // least one tick. A failure on any attempt marks the command failed.
                        if (span.Ticks == 0L)
                        {
                            bool waitForTick = true;
                            while (waitForTick)
                            {
                                time = DateTime.Now;
                                cmdResult = verify.IssueCommand(this.m_ptAtaIO, cmdLBA, sectorCount);
                                if (cmdResult != 0)
                                {
                                    readFailed = true;
                                }
                                time2 = DateTime.Now;
                                span = time2 - time;
                                if (span.Ticks != 0L)
                                {
                                    waitForTick = false;
                                }
                            }
                        }
                        // Ticks are 100 ns units, so 10,000 ticks make one msec.
                        GetAveTime[i] = (ulong) span.Ticks;
                        // Reads the LBA the drive reports for the error and translates it to
                        // cylinder, head and sector through vendor commands.
                        if (readFailed)
                        {
                            ATACommand command = new ATACommand(this.m_diTest);
                            VND_TranslateLBAtoCHS vnd_tran_lba_chs = new VND_TranslateLBAtoCHS(this.m_diTest, this.m_Hddinfo);
                            CHSRecord HeadCorrectCHS = new CHSRecord();
                            errLBA = (ulong) command.GetErrLBA(this.m_ptAtaIO, this.m_Hddinfo.Over48BitLBAFlag);
                            vnd_tran_lba_chs.IssueCommand(this.m_ptAtaIO, errLBA);
                            vnd_tran_lba_chs.GetCHS48BitAddress(this.m_ptAtaIO, ref HeadCorrectCHS, this.m_Hddinfo.blDisableDataReg);
                            // An LBA is stored only if it differs from the last recorded one, so
                            // the same bad LBA failing on consecutive commands counts once.
                            // Because only the last entry is compared, the errors A, B, A store A
                            // twice.
                            if (this.ReadErrorCount != 0)
                            {
                                if (errLBA != this.ulErrLBA[this.ReadErrorCount - 1])
                                {
                                    this.ulErrLBA[this.ReadErrorCount] = errLBA;
                                    this.uiErrSct[this.ReadErrorCount] = HeadCorrectCHS.uiSct;
                                    this.ulErrCyl[this.ReadErrorCount] = HeadCorrectCHS.ulCyl;
                                    this.bErrHd[this.ReadErrorCount] = HeadCorrectCHS.btHd;
                                    this.ReadErrorCount = (byte) (this.ReadErrorCount + 1);
                                    this.pblRdHdErr = false;
                                    this.uiResultStatus = 13;
                                }
                            }
                            else
                            {
                                this.ulErrLBA[this.ReadErrorCount] = errLBA;
                                this.uiErrSct[this.ReadErrorCount] = HeadCorrectCHS.uiSct;
                                this.ulErrCyl[this.ReadErrorCount] = HeadCorrectCHS.ulCyl;
                                this.bErrHd[this.ReadErrorCount] = HeadCorrectCHS.btHd;
                                this.ReadErrorCount = (byte) (this.ReadErrorCount + 1);
                                this.pblRdHdErr = false;
                                this.uiResultStatus = 13;
                            }
                            // Reaching the limit sets status 14 and ends the area; the remaining
                            // commands keep their zero slots.
                            if (this.ReadErrorCount >= this.bRHELimit)
                            {
                                this.uiResultStatus = 14;
                                break;
                            }
                        }
                    }
                    // The sum covers all slots, including zeros left by an early stop.
                    this.ulStandardtime = 0L;
                    for (int j = 0; j < GetAveTime.Length; j++)
                    {
                        this.ulStandardtime += GetAveTime[j];
                    }
                }
            }
            else
            {
                this.ulStandardtime = ulong.MaxValue;
            }
            return this.ulStandardtime;
        }

        /// <summary>
        /// Divides start to end into areas of ulResolution sectors and visits every LBASkipRatio-th
        /// one. It times each with GetExecuteTime and grades it against the mean of all times so
        /// far. It then totals the grades into uiCategory, computes the average time, and sets
        /// status 15 when slow and failed areas reach the slow limit. The time array is returned
        /// and also assigned through the ref parameter.
        /// </summary>
        public ulong[] ReadAndCompareTest(ref ulong[] ulReadTimesResolution, ref ulong[] ulErrLBA)
        {
            int areaFailed = 0;
            // An end of 0 means the whole drive.
            if (this.ulEndLBA == 0L)
            {
                this.ulEndLBA = this.m_Hddinfo.MaxLBA;
            }
            ulong ulTargetLBA = this.ulStartLBA;
            ulong meanTime = 0L;
            // Example: start 0, end 1,000,000 and area 10,000 give 100 areas. With skip 2 the loop
            // runs j from 0 to 51, and the arrays get 52 slots to match.
            uint areaCount = (uint) ((this.ulEndLBA - this.ulStartLBA) / this.ulResolution);
            byte errorCountBefore = 0;
            this.ReadErrorCount = 0;
            ulong stopArea = 0L;
            byte[] grades = new byte[((areaCount / this.LBASkipRatio) + 1) + 1];
            ulong[] commandTimes = new ulong[((areaCount / this.LBASkipRatio) + 1) + 1];
            ulReadTimesResolution = new ulong[((areaCount / this.LBASkipRatio) + 1) + 1];
            // The error arrays are sized and reset here, so every run starts with no errors.
            ulErrLBA = new ulong[this.bRHELimit];
            this.ulErrCyl = new ulong[this.bRHELimit];
            this.uiErrSct = new uint[this.bRHELimit];
            this.bErrHd = new byte[this.bRHELimit];
            long emptyLBA = -1L;
            for (byte i = 0; i < this.bRHELimit; i = (byte) (i + 1))
            {
                ulErrLBA[i] = (ulong) emptyLBA;
            }
            // The Capacity string is in "TB" for drives of a terabyte or more and in "GB" below;
            // the slow limit is half the capacity in GB. Example: "2TB" gives 1000, "500GB"
            // gives 250. Convert throws if the string has another form, and ToUInt16 caps the GB
            // branch at 65535.
            if (this.m_Hddinfo.Capacity.EndsWith("TB"))
            {
                this.uiSlowLimit = (uint) ((Convert.ToDouble(this.m_Hddinfo.Capacity.Replace("TB", "")) * 1000.0) / 2.0);
            }
            else
            {
                this.uiSlowLimit = (uint) (Convert.ToUInt16(this.m_Hddinfo.Capacity.Replace("GB", "")) / 2);
            }
            VND_NoTransferRead read = new VND_NoTransferRead(this.m_diTest, this.m_Hddinfo);
            this.uiResultStatus = 0;
            // Issues one no-transfer read of one sector at the start LBA before timing begins; its
            // return value is not used.
            read.IssueCommand(this.m_ptAtaIO, ulTargetLBA, 1L);
            for (ulong j = 0L; j <= ((areaCount / this.LBASkipRatio) + 1); j += 1L)
            {
                if (((this.uiResultStatus == 0) || (this.uiResultStatus == 13)) || ((this.uiResultStatus != 2) || (this.uiResultStatus != 14)))
                {
                    // Example: with 50 stepped areas, j = 25 gives 0.495.
                    this.m_Progress = (j / ((double) (areaCount / this.LBASkipRatio))) * 0.99;
                    // A target that steps past the end is pulled back to the last full area before
                    // the end.
                    if (ulTargetLBA >= this.ulEndLBA)
                    {
                        ulTargetLBA = this.ulEndLBA - this.ulResolution;
                    }
                    // Only status 0 or 13 measures the area. After status 2, later slots stay 0
                    // and are graded 9.
                    if ((this.uiResultStatus == 13) || (this.uiResultStatus == 0))
                    {
                        this.pblRdHdErr = false;
                        errorCountBefore = this.ReadErrorCount;
                        ulReadTimesResolution[j] = this.GetExecuteTime(ulTargetLBA, ref commandTimes);
                        if (errorCountBefore != this.ReadErrorCount)
                        {
                            this.pblRdHdErr = true;
                        }
                        // Records the area where the limit was hit; the summary below ends there.
                        if (this.ReadErrorCount == this.bRHELimit)
                        {
                            stopArea = j;
                        }
                    }
                    // The mean includes the current area and every earlier slot, unmeasured zeros
                    // included.
                    meanTime = 0L;
                    for (ulong k = 0L; k <= j; k += 1L)
                    {
                        meanTime += ulReadTimesResolution[k];
                    }
                    meanTime /= (ulong) (j + 1L);
                    // Only a GetExecuteTime return of ulong.MaxValue matches this all-ones test.
                    if (((long) ulReadTimesResolution[j]) == emptyLBA)
                    {
                        areaFailed = 1;
                    }
                    else
                    {
                        areaFailed = 0;
                    }
                    // Grades are 4 for a new read error or a failed area, 9 for zero time, then 0,
                    // 1 or 2 for at most 2, 3 or 6 times the running mean, else 3. Example: times
                    // 100, 100 and 500 give a mean of 233. 500 is above 466 but not above 699, so
                    // the third area is grade 1.
                    if (areaFailed == 0)
                    {
                        if (this.pblRdHdErr)
                        {
                            grades[j] = 4;
                            this.pblRdHdErr = false;
                        }
                        else if (ulReadTimesResolution[j] == 0L)
                        {
                            grades[j] = 9;
                        }
                        else if (ulReadTimesResolution[j] <= (meanTime * 2L))
                        {
                            grades[j] = 0;
                        }
                        else if (ulReadTimesResolution[j] <= (meanTime * 3L))
                        {
                            grades[j] = 1;
                        }
                        else if (ulReadTimesResolution[j] <= (meanTime * 6L))
                        {
                            grades[j] = 2;
                        }
                        else
                        {
                            grades[j] = 3;
                        }
                    }
                    else
                    {
                        grades[j] = 4;
                        // A failed area raises status 13 unless a stop (14) or busy (2) status is
                        // already set.
                        if ((this.uiResultStatus != 14) && (this.uiResultStatus != 2))
                        {
                            this.uiResultStatus = 13;
                        }
                    }
                    // The error limit ends the walk right after grading the area where it was
                    // reached.
                    if (this.uiResultStatus == 14)
                    {
                        break;
                    }
                    // Example: an area of 10,000 and skip 2 step the target by 20,000.
                    ulTargetLBA += this.ulResolution * this.LBASkipRatio;
                }
            }
            // From here on, ulStandardtime is the first area's time, not the last measured one.
            this.ulStandardtime = ulReadTimesResolution[0];
            this.uiCategory = new uint[10];
            byte grade = 0;
            this.ulAverageTimeofAll = 0L;
            // The summary covers the same inclusive range the loop filled. After a stop on errors
            // it ends at the area where the limit was hit, the last one read.
            ulong lastArea = (areaCount / this.LBASkipRatio) + 1UL;
            if (this.uiResultStatus == 14)
            {
                lastArea = stopArea;
            }
            for (ulong m = 0L; m <= lastArea; m += 1L)
            {
                this.ulAverageTimeofAll += ulReadTimesResolution[m];
                grade = grades[m];
                // Grades outside 0-4 and 9 count as 0; the grading above produces none.
                switch (grade)
                {
                    case 0:
                        this.uiCategory[0] = this.uiCategory[0] + 1;
                        break;

                    case 1:
                        this.uiCategory[1] = this.uiCategory[1] + 1;
                        break;

                    case 2:
                        this.uiCategory[2] = this.uiCategory[2] + 1;
                        break;

                    case 3:
                        this.uiCategory[3] = this.uiCategory[3] + 1;
                        break;

                    case 4:
                        this.uiCategory[4] = this.uiCategory[4] + 1;
                        break;

                    case 9:
                        this.uiCategory[9] = this.uiCategory[9] + 1;
                        break;

                    default:
                        this.uiCategory[0] = this.uiCategory[0] + 1;
                        break;
                }
            }
            // Divides by lastArea while the sum above covers lastArea + 1 slots. lastArea is zero
            // only after a stop in the first area, which divides by 1.
            this.ulAverageTimeofAll /= Math.Max(lastArea, 1UL);
            // Applies only when no read-error status is set: areas graded 3 or 4 reaching
            // uiSlowLimit fail the test as slow. Example: a "500GB" drive has a limit of 250, so
            // 250 such areas fail it.
            if (((this.uiCategory[3] + this.uiCategory[4]) >= this.uiSlowLimit) && ((this.uiResultStatus != 13) && (this.uiResultStatus != 14)))
            {
                this.uiResultStatus = 15;
            }
            return ulReadTimesResolution;
        }

        /// <summary>
        /// Builds the text report from the fields ReadAndCompareTest left: base time, grade counts
        /// with their limits, total, average time, the error LBA list and a result line. Statuses
        /// outside 0, 13, 14 and 15 give only a one-line failure text.
        /// </summary>
        public StringBuilder output_LBA()
        {
            long emptyLBA = -1L;
            StringBuilder builder = new StringBuilder();
            if (((this.uiResultStatus == 0) || (this.uiResultStatus == 15)) || ((this.uiResultStatus == 13) || (this.uiResultStatus == 14)))
            {
                uint msec;
                uint msecFraction;
                // Only rows 0 to 5 get labels and limits; rows 6 to 9 stay empty.
                byte rowCount = 10;
                string countText = "         0";
                string[] categoryLabels = new string[rowCount];
                for (byte i = 0; i < rowCount; i = (byte) (i + 1))
                {
                    categoryLabels[i] = "";
                }
                categoryLabels[0] = "     0 ( < +100%)    : ";
                categoryLabels[1] = "     1 ( < +200%)    : ";
                categoryLabels[2] = "     2 ( < +500%)    : ";
                categoryLabels[3] = "     3 ( > +1250%)   : ";
                categoryLabels[4] = "     4 ( ReadFail)   : ";
                categoryLabels[5] = "Try  5 ( <  +50%)    : ";
                string[] limitTexts = new string[rowCount];
                for (byte j = 0; j < rowCount; j = (byte) (j + 1))
                {
                    limitTexts[j] = "";
                }
                limitTexts[0] = "        -----\r\n";
                limitTexts[1] = "        -----\r\n";
                limitTexts[2] = "        -----\r\n";
                // The "#" format prints nothing for zero, so a slow limit or error limit of 0
                // shows as blanks.
                limitTexts[3] = "       " + string.Format("{0,6:#}", this.uiSlowLimit) + "\r\n";
                limitTexts[4] = "       " + string.Format("{0,6:#}", this.bRHELimit) + "\r\n";
                limitTexts[5] = "        -----\r\n";
                builder = new StringBuilder();
                builder.Append("    Read Performance Test Result \r\n");
                builder.Append("    -------------------------------------------------\r\n");
                // The base time is labeled with the first area's LBA range, start to start +
                // ulResolution, in hex.
                builder.Append("    Base Time (LBA: " + this.ulStartLBA.ToString("X") + "-" + (this.ulStartLBA + this.ulResolution).ToString("X") + "h) : ");
                // Scales by the command size over 1000 sectors, into a local so that every call
                // and the saved log see the measured times. The value is ticks of 100 ns, so
                // dividing by 10000 gives msec. The remainder is printed without zero padding, so
                // 5 ticks shows as ".5", not ".0005".
                ulong scaledTime = (this.ulStandardtime * this.uiOneCommandRead) / 0x3e8;
                msec = ((uint) scaledTime) / 0x2710;
                msecFraction = ((uint) scaledTime) % 0x2710;
                builder.Append(msec + "." + msecFraction + " (msec)\r\n");
                builder.Append("    Sample : " + this.uiOneCommandRead.ToString("X") + "h sector\r\n");
                builder.Append("\r\n");
                builder.Append("      Category          Slow Count        Limit\r\n");
                for (byte k = 0; k < 5; k = (byte) (k + 1))
                {
                    // Zero counts use this fixed text because the "#" format would print nothing
                    // for them.
                    countText = "          0";
                    if (this.uiCategory[k] != 0L)
                    {
                        countText = string.Format("{0,11:#}", this.uiCategory[k]);
                    }
                    builder.Append(categoryLabels[k] + countText + limitTexts[k]);
                }
                builder.Append("    -------------------------------------------------\r\n");
                // Total sums rows 0 to 5; grade-9 areas are left out.
                builder.Append("         Total          " + string.Format("{0,11:#}", ((((this.uiCategory[0] + this.uiCategory[1]) + this.uiCategory[2]) + this.uiCategory[3]) + this.uiCategory[4]) + this.uiCategory[5]) + "\r\n");
                // Uses the same msec formatting as the base time. Example: an average of 52,340
                // ticks with 1,000-sector commands prints "5.2340".
                scaledTime = (this.ulAverageTimeofAll * this.uiOneCommandRead) / 0x3e8;
                msec = ((uint) scaledTime) / 0x2710;
                msecFraction = ((uint) scaledTime) % 0x2710;
                builder.Append("      Average Time :  " + msec + "." + msecFraction + " (msec)\r\n");
                // The list ends at the first slot still holding the all-ones marker, so it shows
                // each recorded error in order.
                for (byte m = 0; m < this.bRHELimit; m = (byte) (m + 1))
                {
                    if (((long) this.ulErrLBA[m]) == emptyLBA)
                    {
                        break;
                    }
                    builder.Append("    Error LBA    " + this.ulErrLBA[m].ToString("X12") + "h   ");
                    // Cylinder, head and sector are shown only at SecurityLevel 5 or above.
                    if (base.SecurityLevel >= 5)
                    {
                        builder.Append(" Cyl: " + this.ulErrCyl[m].ToString("D6"));
                        builder.Append(" Hd: " + this.bErrHd[m].ToString("D2"));
                        builder.Append(" Sct: " + this.uiErrSct[m].ToString("D4"));
                    }
                    builder.Append("\r\n");
                }
                builder.Append("\r\n");
                // The result line follows uiResultStatus; unlisted statuses read as passed.
                switch (this.uiResultStatus)
                {
                    case 0:
                        builder.Append("    Test Passed\r\n");
                        break;

                    case 13:
                        builder.Append("    Read fail Sector Found\r\n");
                        break;

                    case 14:
                        builder.Append("    Test Stop. Too Many Read Hard Error\r\n");
                        break;

                    case 15:
                        builder.Append("    Slow Count exceed the Limit\r\n");
                        break;

                    default:
                        builder.Append("    Test Passed\r\n");
                        break;
                }
            }
            else
            {
                // Failure statuses that have no measurement to report.
                switch (this.uiResultStatus)
                {
                    case 1:
                        builder.Append("    Read Command Fail\r\n");
                        break;

                    case 2:
                        builder.Append("    Drive Busy\r\n");
                        break;

                    case 3:
                        builder.Append("    Other Fail\r\n");
                        break;

                    case 4:
                        builder.Append("    Can not Start\r\n");
                        break;

                    case 5:
                        builder.Append("    Unknown Fail\r\n");
                        break;

                    case 14:
                        builder.Append("    Read Command fail at Top LBA\r\n");
                        break;

                    case 0x8000:
                        builder.Append("    Not Supported\r\n");
                        break;

                    default:
                        builder.Append("    Unknown Fail\r\n");
                        break;
                }
            }
            return builder;
        }

        /// <summary>
        /// Writes a text throughput file for the drive. It holds a header with the drive's identity
        /// and max LBA, then one CSV line per group of areas with start, stop, mean and worst
        /// value, command size and mode. File.Create replaces any earlier file of the same name.
        /// </summary>
        private void MakeSustainFile(ulong[] ulMeasurementReslt)
        {
            string nickName = Form1.m_PRDInfoTable.GetNickName(this.m_Hddinfo.ModelName);
            // The path is the text log folder, a subfolder named by the model's nickname, and a
            // file name with four serial number characters from index 10. Substring throws if the
            // serial number is shorter than 14 characters.
            string path = Form1.FileFolderNames.TextLogFolder + @"\" + nickName + @"\" + ("Sustain#" + this.m_Hddinfo.SerialNo.Substring(10, 4) + ".dat");
            StringBuilder builder = new StringBuilder();
            StreamWriter writer = new StreamWriter(File.Create(path));
            double bytesPerMB = 1048576.0;
            double bytesPerSector = 512.0;
            double ticksPerMsec = 10000.0;
            double commandsPer10000Sectors = 10000.0 / ((int) this.uiOneCommandRead);
            int num7 = 0x3e8;
            double twiceSlowLimit = (int) (this.uiSlowLimit * 2);
            // Sizes each CSV line as twice the slow limit, times commands per 10,000 sectors,
            // times 100, over the skip ratio, over 1,000, and at least 1. Example: slow limit 250,
            // 1,000-sector commands and skip 1 give 500 × 10 × 100 / 1 / 1000 = 500 areas per
            // line.
            int areasPerLine = ((int) ((twiceSlowLimit * commandsPer10000Sectors) * 100.0)) / ((int) this.LBASkipRatio);
            areasPerLine /= num7;
            if (areasPerLine <= 1)
            {
                areasPerLine = 1;
            }
            // An unmeasured area, with time 0, stays at 0 here rather than being divided by zero.
            double[] mbps = new double[ulMeasurementReslt.Length + 1];
            for (uint i = 0; i < ulMeasurementReslt.Length; i = (uint) (i + 1))
            {
                mbps[i] = 0.0;
                if (ulMeasurementReslt[i] != 0L)
                {
                    // Value = ulResolution × 1,048,576 / 10,000 × 512 / ticks / 10. Example:
                    // 10,000 sectors in 100,000 ticks gives 536.87.
                    mbps[i] = (double) this.ulResolution;
                    mbps[i] *= bytesPerMB;
                    mbps[i] /= ticksPerMsec;
                    mbps[i] *= bytesPerSector;
                    mbps[i] /= (double) ulMeasurementReslt[i];
                    mbps[i] /= 10.0;
                }
            }
            builder = new StringBuilder();
            builder.Append("===================================================================\r\n");
            builder.Append("S/N       : " + this.m_Hddinfo.SerialNo + "\r\n");
            builder.Append("ModelName : " + this.m_Hddinfo.ModelName + "\r\n");
            builder.Append("FWRev.    : " + this.m_Hddinfo.FWRev + "\r\n");
            builder.Append("Capacity  : " + this.m_Hddinfo.Capacity + "\r\n");
            builder.Append(string.Concat(new object[] { "Max LBA   : ", this.m_Hddinfo.MaxLBA, " (", this.m_Hddinfo.MaxLBA.ToString("X"), "h)   \r\n" }));
            builder.Append("===================================================================\r\n");
            builder.Append("Start(h),Stop(h),MB/s(Ave),MB/s(Wst),Block(h),mode\r\n");
            double mbpsSum = 0.0;
            double worstMBps = mbps[0];
            ulong stopLBA = 0L;
            ulong startLBA = 0L;
            // Sums and worst values run over every slot. Slots after the last full group of
            // areasPerLine add to them but produce no line.
            for (uint j = 0; j < ulMeasurementReslt.Length; j = (uint) (j + 1))
            {
                mbpsSum += mbps[j];
                if (mbps[j] < worstMBps)
                {
                    worstMBps = mbps[j];
                }
                if ((j % areasPerLine) == (areasPerLine - 1))
                {
                    // The stop LBA comes from the slot index and skip ratio alone, without
                    // ulStartLBA. With area 10,000, skip 1 and j = 499, the line ends at
                    // 4,999,999, printed in hex.
                    stopLBA = (j * this.ulResolution) * this.LBASkipRatio;
                    mbpsSum /= areasPerLine;
                    builder.Append(startLBA.ToString("X") + "h," + (stopLBA + (this.ulResolution - 1L)).ToString("X") + "h,");
                    builder.Append(mbpsSum.ToString("F") + ",");
                    builder.Append(worstMBps.ToString("F") + ",");
                    mbpsSum = 0.0;
                    // Reads one past j. This is within range, because mbps is one longer than
                    // the measurements.
                    worstMBps = mbps[j + 1];
                    // The next line starts one area after this line's last.
                    startLBA = stopLBA + this.ulResolution;
                    builder.Append(this.uiOneCommandRead.ToString("X") + "h,");
                    // bmode stays 0 unless DecodeBinFile loaded another value.
                    if (this.bmode == 0)
                    {
                        builder.Append("Read\r\n");
                    }
                    else
                    {
                        builder.Append("Write\r\n");
                    }
                }
            }
            builder.Append("\r\n");
            writer.Write(builder);
            writer.Close();
        }

        /// <summary>
        /// Appends one record to the port's binary log: a header, the step result, the test
        /// settings, the timing summary, grade counts 0 to 4 and bRHELimit error records. The
        /// header is written first and rewritten with the real size once the body is known.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint state = 0;
            uint iOpParam = 0;
            uint ratio = 0;
            BinaryLogFile file = new BinaryLogFile();
            byte bPortNum = this.m_ptAtaIO.bPortNum;
            FileStream stream = (FileStream) file.Open(this.m_Hddinfo, this.m_ptAtaIO.bPortNum, true);
            long position = stream.Position;
            long sizeHead = 0x10L;
            long sizeAll = 0L;
            // The first header carries placeholder values; SaveLogHeaderUpDate replaces them with
            // the measured size.
            file.SaveLogHeader((state + ratio), (uint)OriginaterCode.AppleINDYSimulation, iOpParam, state, stream);
            file.WriteByte(this.m_Status, stream);
            file.WriteByte(this.m_StepResult.TestStopFlag, stream);
            file.WriteDateTime(this.m_StepResult.TestStartTime, stream);
            file.WriteDateTime(this.m_StepResult.TestEndTime, stream);
            file.WriteByte((byte) this.rslt, stream);
            // ErrCodeOption is parsed as hex into 16 bits, so it must be at most four hex digits.
            // "0000" and the constructor's two digits plus the two-digit failure suffix both fit.
            file.WriteUInt16(Convert.ToUInt16(this.m_StepResult.ErrCodeOption, 0x10), stream);
            file.WriteUInt32(this.uiResultStatus, stream);
            file.WriteStrToChars(this.m_StepNameDisplay, 30, stream);
            file.WriteUInt32(this.uiOneCommandRead, stream);
            file.WriteUInt32(this.LBASkipRatio, stream);
            file.WriteByte(this.bRHELimit, stream);
            file.WriteUInt32(this.uiSlowLimit, stream);
            file.WriteUInt64(this.ulResolution, stream);
            file.WriteUInt64(this.ulStartLBA, stream);
            file.WriteUInt64(this.ulEndLBA, stream);
            file.WriteByte(this.bmode, stream);
            file.WriteUInt64(this.ulStandardtime, stream);
            file.WriteUInt64(this.ulAverageTimeofAll, stream);
            // Only grades 0 to 4 are saved; the grade-9 count is not.
            for (byte i = 0; i < 5; i = (byte) (i + 1))
            {
                file.WriteUInt32(this.uiCategory[i], stream);
            }
            // Each error record is written as a UInt64 LBA, a UInt64 cylinder, a byte head and a
            // UInt32 sector. Empty slots are written too, with their all-ones LBA.
            for (byte j = 0; j < this.bRHELimit; j = (byte) (j + 1))
            {
                file.WriteUInt64(this.ulErrLBA[j], stream);
                file.WriteUInt64(this.ulErrCyl[j], stream);
                file.WriteByte(this.bErrHd[j], stream);
                file.WriteUInt32(this.uiErrSct[j], stream);
            }
            // Counts from the stream position before the header, so the size includes the header.
            sizeAll = stream.Position - position;
            file.SaveLogHeaderUpDate((uint) sizeAll, (uint)OriginaterCode.AppleINDYSimulation, iOpParam, (uint) sizeHead, stream);
            stream.Close();
        }

        /// <summary>
        /// Reads a record saved by SaveBinaryLog back into the fields, in the same order, so
        /// output_LBA can rebuild the report from it. Returns 1 and changes nothing when fewer than
        /// uiSizeAll bytes remain, else 0.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint result = 0;
            BinaryLogFile file = new BinaryLogFile();
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                this.m_Status = file.ReadByte(fs);
                this.m_StepResult.TestStopFlag = file.ReadByte(fs);
                this.m_StepResult.TestStartTime = file.ReadDateTime(fs);
                this.m_StepResult.TestEndTime = file.ReadDateTime(fs);
                this.m_iRsltCode = file.ReadByte(fs);
                // The code is reformatted with at least three hex digits, so a saved 0 reads back
                // as "000".
                this.m_StepResult.ErrCodeOption = file.ReadUInt16(fs).ToString("X3");
                this.uiResultStatus = file.ReadUInt32(fs);
                this.m_StepNameDisplay = file.ReadCharsToStr(30, fs);
                this.uiOneCommandRead = file.ReadUInt32(fs);
                this.LBASkipRatio = file.ReadUInt32(fs);
                this.bRHELimit = file.ReadByte(fs);
                this.uiSlowLimit = file.ReadUInt32(fs);
                this.ulResolution = file.ReadUInt64(fs);
                this.ulStartLBA = file.ReadUInt64(fs);
                this.ulEndLBA = file.ReadUInt64(fs);
                this.bmode = file.ReadByte(fs);
                this.ulStandardtime = file.ReadUInt64(fs);
                this.ulAverageTimeofAll = file.ReadUInt64(fs);
                for (int i = 0; i < 5; i++)
                {
                    this.uiCategory[i] = file.ReadUInt32(fs);
                }
                // bRHELimit was read above, so the arrays are sized to the number of error records
                // that were saved.
                this.ulErrLBA = new ulong[this.bRHELimit];
                this.ulErrCyl = new ulong[this.bRHELimit];
                this.bErrHd = new byte[this.bRHELimit];
                this.uiErrSct = new uint[this.bRHELimit];
                for (byte j = 0; j < this.bRHELimit; j = (byte) (j + 1))
                {
                    this.ulErrLBA[j] = file.ReadUInt64(fs);
                    this.ulErrCyl[j] = file.ReadUInt64(fs);
                    this.bErrHd[j] = file.ReadByte(fs);
                    this.uiErrSct[j] = file.ReadUInt32(fs);
                }
            }
            else
            {
                result = 1;
            }
            return result;
        }
    }
}
