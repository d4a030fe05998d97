/*
 * Runs a sustained transfer-rate test on one drive port and records and judges the result. The
 * public entry point takes a static lock, initialises the device, and applies the drive
 * configuration. It then times repeated DMA reads and writes over the first and last LBA ranges,
 * in the order m_bOrderOfRW selects. The per-pass MB/s figures go into four arrays, which
 * CalculateStatistics summarises and JudgeMeasurementResult checks against the OD and ID criteria.
 * Text logs and the error code are built from uiResultStatus and m_ErrLocation. SaveBinaryLog
 * writes the same fields in the exact order DecodeBinFile reads them back.
 */
using System;
using System.Text;

using System.IO;
using System.Threading;
using System.Windows.Forms;

using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVexDirectIO;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Test step that measures throughput at the outer (start LBA 0) and inner (ending at MaxLBA)
    /// ends of the drive. SetParameters should run before the test so the pass counts and criteria
    /// match the configured condition. The measurement, statistics, judge and log methods all share
    /// the instance fields declared below.
    /// </summary>
    public class CheckSustainedTransferRate :ATATests
    {
        #region--- Class Constants (note: enum is used for easy debbug. change to const variable if needed.) ---
        /// <summary>
        /// Static, so the whole measurement body in ExcuteCheckSustainedTransferRate runs for only
        /// one instance of this class at a time, across every port.
        /// </summary>
        private static object lockobj = new object();

        /// <summary>
        /// Records which of the four measurement stages failed. A measurement method sets it only
        /// on a failure and otherwise leaves it at NO_ERR. GetErrorLocationLog turns it into text,
        /// and it is saved as one byte in the binary log.
        /// </summary>
        public enum ErrorLocationCode : byte
        {
            NO_ERR = 0x00,

            OD_RD  = 0x01,
            OD_WR  = 0x02,
            ID_RD  = 0x03,
            ID_WR  = 0x04,
        }

        /// <summary>
        /// Index positions into each four-element summary array; GetSummaryLog prints the columns
        /// in this index order (Min, Max, Avg, SD).
        /// </summary>
        public enum summary : byte
        {
            Min = 0x00,
            Max = 0x01,
            Avg = 0x02,
            Std = 0x03,
        }
        #endregion

        #region --- Class Fields & Properties ---
        /// <summary>
        /// Set to 1 when uiResultStatus is NO_ERROR and to 3 otherwise; copied to m_iRsltCode and
        /// written as a byte in the binary log.
        /// </summary>
        public int rslt;
        /// <summary>
        /// Holds a single STEP_STATUS_CODE value for the run. It selects the error-code suffix,
        /// which text logs are written, and is stored as a UInt32 in the binary log.
        /// </summary>
        public uint uiResultStatus;
        /// <summary>
        /// Minimum MB/s that every individual OD read and OD write pass must reach; it is compared
        /// per pass, not against the average.
        /// </summary>
        public double Criteria_OD;
        /// <summary>
        /// Minimum MB/s for every individual ID read and ID write pass.
        /// </summary>
        public double Criteria_ID;
        
        /// <summary>
        /// Defaults of 80 commands of 256 sectors, repeated over 15 passes; SetParameters replaces
        /// all three from the test condition.
        /// </summary>
        public uint m_uiNumOfBlock = 80;
        public uint m_uiNumOfSector = 256;
        public uint m_uiNumOfTestCount = 15;
        public byte m_bOrderOfRW;  //1:Read->Write  other:Write->Read

        /// <summary>
        /// Initialised to NO_ERR and changed only by the measurement methods when a stage fails.
        /// </summary>
        public byte m_ErrLocation = (byte)ErrorLocationCode.NO_ERR;
        /// <summary>
        /// Saved to and restored from the binary log as a single byte.
        /// </summary>
        public byte m_bParameter ;
        /// <summary>
        /// Per-pass throughput in MB/s, one element per pass. They start empty, are sized by
        /// SetParameters, and are reallocated by each GetReadThroughput or GetWriteThroughput call
        /// through its ref argument.
        /// </summary>
        public double[] m_doOD_RD_Throughput = new double[0];
        public double[] m_doOD_WR_Throughput = new double[0];
        public double[] m_doID_RD_Throughput = new double[0];
        public double[] m_doID_WR_Throughput = new double[0];

        /// <summary>
        /// Each holds four values indexed by the summary enum, so Std + 1 gives a length of 4.
        /// </summary>
        public double[] m_doOD_RD_Summary = new double[(int)summary.Std + 1];
        public double[] m_doOD_WR_Summary = new double[(int)summary.Std + 1];
        public double[] m_doID_RD_Summary = new double[(int)summary.Std + 1];
        public double[] m_doID_WR_Summary = new double[(int)summary.Std + 1];
        #endregion

        #region --- Class Constructors ---
        /// <summary>
        /// Leaves the device, port and drive info unset; DecodeBinFile works only on the stream and
        /// the fields of this class.
        /// </summary>
        public CheckSustainedTransferRate()
        {
        }

        /// <summary>
        /// Stores the I/O object, port and drive info that every command wrapper in this class is
        /// built from.
        /// </summary>
        public CheckSustainedTransferRate(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            // Result
            m_StepResult.StepNumber = (byte)OptionStepNumber.SustainedTransferRate; // 0x15
            // Starts the error code with the step number as two hex digits. On failure,
            // ExcuteCheckSustainedTransferRate appends two more hex digits to it.
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");

 
        }

        #endregion

        #region --- Public class methods ---
        /// <summary>
        /// Copies the specification limits and the loop sizes from the test condition, then sizes
        /// the four per-pass arrays to the new pass count.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            //For Specification
            Criteria_OD = TestCondition.Spec1;
            Criteria_ID = TestCondition.Spec2;

            //For Parameters
            this.m_uiNumOfBlock = Convert.ToUInt32(TestCondition.TestOption1);
            this.m_uiNumOfSector = Convert.ToUInt32(TestCondition.TestOption2);
            this.m_uiNumOfTestCount = Convert.ToUInt32(TestCondition.TestOption3);
            // Only the value 1 selects Read then Write; every other value, including 0, selects
            // Write then Read.
            this.m_bOrderOfRW = Convert.ToByte(TestCondition.TestOption4);
            // These allocations only take effect for logging if a measurement is not run. Each
            // Get*Throughput call replaces the array with a fresh one of uiCount elements.
            this.m_doOD_RD_Throughput = new double[this.m_uiNumOfTestCount];
            this.m_doOD_WR_Throughput = new double[this.m_uiNumOfTestCount];
            this.m_doID_RD_Throughput = new double[this.m_uiNumOfTestCount];
            this.m_doID_WR_Throughput = new double[this.m_uiNumOfTestCount];
        }

        /// <summary>
        /// Reads m_Progress inside lock(this) so a UI thread gets a single consistent value while
        /// the test thread keeps adding to it.
        /// </summary>
        public override double GetProgress()
        {
            double returnValue;
            lock (this)
            {
                returnValue = m_Progress;
            }
            return returnValue;
        }

        /// <summary>
        /// Calls the base Sleep before the test. It returns the device or configuration result code
        /// from the test method, not the measurement status.
        /// </summary>
        public override int RunThread()
        {
            Sleep();
            return ExcuteCheckSustainedTransferRate();
        }

        /// <summary>
        /// Runs the full step: initialise, configure, measure, compute statistics, judge, log, set
        /// the error code, and save the binary log. The return value is iRsltATA, so a measurement
        /// or judge failure shows up only in uiResultStatus, rslt and m_iRsltCode, not in the
        /// returned int.
        /// </summary>
        public int ExcuteCheckSustainedTransferRate()
        {
            int iRsltATA = 0;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.ChkSustain;
            m_StepResult.ErrCodeL10_main = 0;
            uiResultStatus = (uint)STEP_STATUS_CODE.NO_ERROR;

            // Everything up to and including SaveBinaryLog runs under the static lock, so the
            // device commands and log writes of different ports never overlap.
            lock (lockobj)
            {
                System.Console.WriteLine("LockStart: for Sustain" + m_ptAtaIO.bPortIndex.ToString());

                /* Device Init (Soft reset, Diag, Check_power_mode, Standby_immediate, Identify Dev)  */
                iRsltATA = DeviceInit();
                // DeviceInit returning 2 skips configuration and measurement entirely and gives
                // DEVICE_BUSY; any other value continues.
                if (iRsltATA != 2)
                {
                    // This overwrites iRsltATA. The configuration result then decides the path: 0
                    // measures, 1 gives SET_FEATURES_FAILURE, 2 gives SET_FEATURES_BUSY, and any
                    // other value gives PARAMETER_CHANGE_FAILURE.
                    iRsltATA = CheckAndSetDeviceConfiguration();
                    // if all DFT STD conditions are valid
                    if (iRsltATA == 0)
                    {
                        // Both orders fill the same four throughput arrays, so the statistics,
                        // judge and logs do not depend on the order chosen.
                        if (m_bOrderOfRW == 1)
                        {
                            uiResultStatus = MeasurementSustainTransferRateReadWrite();
                        }
                        else
                        {
                            uiResultStatus = MeasurementSustainTransferRateWriteRead();
                        }

                        // The statistics and the judge run only when all four stages completed.
                        // After a stage failure, the later arrays are left partly or wholly zero
                        // and are not summarised.
                        if (uiResultStatus == (uint)STEP_STATUS_CODE.NO_ERROR)
                        {
                            CalculateStatistics();
                            uiResultStatus = JudgeMeasurementResult();
                        }
                    }
                    else if (iRsltATA == 1)
                    {
                        uiResultStatus = (uint)STEP_STATUS_CODE.SET_FEATURES_FAILURE;
                    }
                    else if (iRsltATA == 2)
                    {
                        uiResultStatus = (uint)STEP_STATUS_CODE.SET_FEATURES_BUSY;
                    }
                    else
                    {
                        uiResultStatus = (uint)STEP_STATUS_CODE.PARAMETER_CHANGE_FAILURE;
                    }
                }
                else
                {
                    uiResultStatus = (uint)STEP_STATUS_CODE.DEVICE_BUSY;
                }

                // For STD
                m_strErrMsg_STD.Append(GetErrorLocationLog());
                // The logs are appended whatever the outcome; each builder decides from
                // uiResultStatus which sections to include.
                m_strErrMsg_STD.Append(GetSustaineLogForSTD());
                m_strErrMsg.Append(GetSustaineLog());
                /* Error Code Setting */
                if (uiResultStatus == (uint)STEP_STATUS_CODE.NO_ERROR)
                {
                    // rslt is the pass/fail code saved to the binary log and copied to m_iRsltCode
                    // after the lock is released.
                    rslt = 1;
                    // On success the step-number prefix is replaced with "0000", so no step number
                    // stays in the code.
                    m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                }
                else
                {
                    rslt = 3;
                    // Set only on failure; it is written as the second byte of the binary log
                    // header block.
                    m_StepResult.TestStopFlag = (byte)0x11;
                    // Appends a two-hex-digit suffix to the step-number prefix set in the
                    // constructor. For example, step 0x15 with SET_FEATURES_FAILURE becomes
                    // "151F". SaveBinaryLog later parses this string as a hex UInt16, so it must
                    // stay at four hex digits.
                    switch (uiResultStatus)
                    {
                        case (uint)STEP_STATUS_CODE.DEVELOPER_END:
                            m_StepResult.ErrCodeOption += ((byte)0xE0).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.SET_FEATURES_FAILURE:
                            m_StepResult.ErrCodeOption += ((byte)0x1F).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_FAILURE:
                            m_StepResult.ErrCodeOption += ((byte)0x01).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_BUSY:
                            m_StepResult.ErrCodeOption += ((byte)0x41).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_FAILURE:
                            m_StepResult.ErrCodeOption += ((byte)0x04).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_BUSY:
                            m_StepResult.ErrCodeOption += ((byte)0x44).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.PARAMETER_CHANGE_FAILURE:
                            m_StepResult.ErrCodeOption += ((byte)0x81).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.SET_FEATURES_BUSY:
                            m_StepResult.ErrCodeOption += ((byte)0x5F).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE:
                            m_StepResult.ErrCodeOption += ((byte)0x80).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.DEVICE_BUSY:
                            m_StepResult.ErrCodeOption += ((byte)0xF2).ToString("X2");
                            break;

                        case (uint)STEP_STATUS_CODE.NOT_SUPPORT_DRIVE:
                            m_StepResult.ErrCodeOption += ((byte)0xF0).ToString("X2");
                            break;
                    }
                }

                // Forces progress to complete. The four measurement calls add at most 0.8 between
                // them, and less if a stage fails.
                m_Progress = 1.0;
                m_StepResult.TestEndTime = DateTime.Now;
                // Saved inside the lock after TestEndTime is set, so the log records the final
                // status, error code and end time.
                SaveBinaryLog();
                System.Console.WriteLine("LockEnd:" + m_ptAtaIO.bPortIndex.ToString());
            }
            // Copied outside the lock; rslt was already fixed inside it.
            m_iRsltCode = rslt;
            return (iRsltATA);
        }



        /// <summary>
        /// Applies up to three device settings in sequence. Each later setting runs only if every
        /// earlier one returned 0, and the first non-zero result is returned unchanged. When a
        /// setting's condition does not hold it is skipped, and 0 is passed on to the next check.
        /// </summary>
        public int CheckAndSetDeviceConfiguration()
        {
            int returnValue = 0;

            SetFeatures SetFeatures = new SetFeatures(m_diTest, ref m_alCommandLIst);
            // The first Set Features command is sent only when the drive info reports lookahead
            // off.
            if (m_Hddinfo.blLookahead == false)
            {
                returnValue = SetFeatures.IssueCommand(m_ptAtaIO, (byte)0xAA, (byte)0x00);
            }
            //DFT_VendorWriteCache特別仕様
            if (returnValue == 0 &&
                (m_Hddinfo.blWriteCache == false && m_Hddinfo.ProductType == 2))
            {
                // Sent only for ProductType 2 drives that report write cache off, and only if the
                // previous step succeeded.
                DFT_CustomizeWriteCache VndWriteCache = new DFT_CustomizeWriteCache(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                returnValue = VndWriteCache.IssueCommand(m_ptAtaIO, VndWriteCache.pEnable);
            }
            //DFT_SetVndSATAXferMode特別仕様
            if (returnValue == 0 &&
                m_Hddinfo.IFType =="SATA" && m_Hddinfo.ProductType == 2 &&
                m_Hddinfo.ModelType != 12 && m_Hddinfo.ModelType != 20 &&
                m_Hddinfo.ModelType != 23 &&
                m_Hddinfo.ModelType != 28 &&
                m_Hddinfo.ModelType != 2 &&
                m_Hddinfo.ModelType != 3 &&
                m_Hddinfo.ModelType != 4 &&
                m_Hddinfo.ModelType != 10 &&
                m_Hddinfo.ModelType != 18 &&
                m_Hddinfo.ModelType != 11 &&
                m_Hddinfo.ModelType != 19 &&
                m_Hddinfo.ModelType != 21 &&
                m_Hddinfo.ModelType != 22 &&
                m_Hddinfo.ModelType != 26 &&
                m_Hddinfo.ModelType != 24 &&
                m_Hddinfo.ModelType != 29 &&
                m_Hddinfo.ModelType != 9 &&
                m_Hddinfo.ModelType != 13 &&
                m_Hddinfo.ModelType != 7 &&
                m_Hddinfo.ModelType != 14 &&
                m_Hddinfo.bSATASpeed != 1) //1.5g
            {
                // Sent only for SATA drives of ProductType 2 whose ModelType is not in the
                // excluded list and whose bSATASpeed is not 1. The value passed is the command
                // argument as given.
                VND_SetVendorFeatures VND_SetVendorFeatures = new VND_SetVendorFeatures(m_diTest, ref m_alCommandLIst);
                returnValue = VND_SetVendorFeatures.IssueCommand(m_ptAtaIO, (byte)0x52);
            }
            // 0 means every applicable setting succeeded. ExcuteCheckSustainedTransferRate maps 1,
            // 2 and other values to different failure statuses.
            return returnValue;
        }


        /// <summary>
        /// Read-first order: OD read, OD write, ID read, ID write. Each stage runs only if the
        /// previous one returned 0. Each read/write pair covers the same LBA range, so data in the
        /// first and last blocks × sectors LBAs is overwritten.
        /// </summary>
        public uint MeasurementSustainTransferRateReadWrite()
        {
            uint returnValue = (uint)STEP_STATUS_CODE.NO_ERROR;
            // OD is measured from LBA 0, covering LBAs 0 through blocks × sectors − 1, which is 0
            // to 20,479 with the defaults.
            ulong ulStartLBA = 0;
            // The sector count is narrowed to ushort, so only values up to 65535 pass through
            // unchanged.
            int ret = GetReadThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doOD_RD_Throughput);
            if (ret == 0)
            {
                ret = GetWriteThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doOD_WR_Throughput);
                if (ret == 0)
                {
                    // ID starts blocks × sectors LBAs before the end, which is 20480 with the
                    // defaults. For example, with MaxLBA = 1,000,000 the start is 979,521 and
                    // the last LBA is 1,000,000.
                    ulStartLBA = m_Hddinfo.MaxLBA - (ulong)m_uiNumOfBlock * m_uiNumOfSector + 1;
                    ret = GetReadThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doID_RD_Throughput);
                    if (ret == 0)
                    {
                        ret = GetWriteThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doID_WR_Throughput);
                        if (ret == 0)
                        {
                            returnValue = (uint)STEP_STATUS_CODE.NO_ERROR;
                        }
                        else
                        {
                            // A failing stage records its location. Its return code then maps the
                            // same way in every branch: 1 becomes a command failure, 2 becomes
                            // busy, and any other non-zero value (including the initial 5) becomes
                            // DMA_TRANSFER_OTHER_FAILURE.
                            m_ErrLocation = (byte)ErrorLocationCode.ID_WR;
                            if (ret == 1)
                            {
                                returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_FAILURE;
                            }
                            else
                                if (ret == 2)
                                {
                                    returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_BUSY;
                                }
                                else
                                {
                                    returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                                }
                        }
                    }
                    else
                    {
                        m_ErrLocation = (byte)ErrorLocationCode.ID_RD;
                        if (ret == 1)
                        {
                            returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_FAILURE;
                        }
                        else
                            if (ret == 2)
                            {
                                returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_BUSY;
                            }
                            else
                            {
                                returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                            }
                    }
                }
                else
                {
                    m_ErrLocation = (byte)ErrorLocationCode.OD_WR;
                    if (ret == 1)
                    {
                        returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_FAILURE;
                    }
                    else
                        if (ret == 2)
                        {
                            returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_BUSY;
                        }
                        else
                        {
                            returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                        }
                }
            }
            else
            {
                m_ErrLocation = (byte)ErrorLocationCode.OD_RD;
                if (ret == 1)
                {
                    returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_FAILURE;
                }
                else
                    if (ret == 2)
                    {
                        returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_BUSY;
                    }
                    else
                    {
                        returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                    }
            }
            return returnValue;
        }

        /// <summary>
        /// Write-first order: OD write, OD read, ID write, ID read, each run only after the
        /// previous one returns 0. Failures map their return codes exactly as in the read-first
        /// method.
        /// </summary>
        public uint MeasurementSustainTransferRateWriteRead()
        {
            uint returnValue = (uint)STEP_STATUS_CODE.NO_ERROR;
            ulong ulStartLBA = 0;
            // This initial value is overwritten by the first write stage before it is ever tested.
            int ret = 1;
            ret = GetWriteThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doOD_WR_Throughput);
            if (ret == 0)
            {
                ret = GetReadThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doOD_RD_Throughput);
                if (ret == 0)
                {
                    // Same ID start as the other order: the last blocks × sectors LBAs, ending at MaxLBA.
                    ulStartLBA = m_Hddinfo.MaxLBA - (ulong)m_uiNumOfBlock * m_uiNumOfSector + 1;
                    ret = GetWriteThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doID_WR_Throughput);
                    if (ret == 0)
                    {
                        ret = GetReadThroughput(ulStartLBA, (ushort)m_uiNumOfSector, m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doID_RD_Throughput);
                        if (ret == 0)
                        {
                            returnValue = (uint)STEP_STATUS_CODE.NO_ERROR;
                        }
                        else
                        {
                            m_ErrLocation = (byte)ErrorLocationCode.ID_RD;
                            if (ret == 1)
                            {
                                returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_FAILURE;
                            }
                            else
                                if (ret == 2)
                                {
                                    returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_BUSY;
                                }
                                else
                                {
                                    returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                                }
                        }
                    }
                    else
                    {
                        m_ErrLocation = (byte)ErrorLocationCode.ID_WR;
                        if (ret == 1)
                        {
                            returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_FAILURE;
                        }
                        else
                            if (ret == 2)
                            {
                                returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_BUSY;
                            }
                            else
                            {
                                returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                            }
                    }
                }
                else
                {
                    m_ErrLocation = (byte)ErrorLocationCode.OD_RD;
                    if (ret == 1)
                    {
                        returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_FAILURE;
                    }
                    else
                        if (ret == 2)
                        {
                            returnValue = (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_BUSY;
                        }
                        else
                        {
                            returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                        }
                }
            }
            else
            {
                m_ErrLocation = (byte)ErrorLocationCode.OD_WR;
                if (ret == 1)
                {
                    returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_FAILURE;
                }
                else
                    if (ret == 2)
                    {
                        returnValue = (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_BUSY;
                    }
                    else
                    {
                        returnValue = (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE;
                    }
            }
            return returnValue;
        }

        /// <summary>
        /// Issues a single one-sector Read DMA Ext at the given LBA and ignores its result; the
        /// command object is disposed when the call ends.
        /// </summary>
        public void DummySeekRead(ulong ulLBA)
        {
            using (ReadDMAExt issueCmd = new ReadDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, 1, ref m_alCommandLIst))
            {
                issueCmd.IssueCommand(ulLBA, 1u);
            }
        }

        /// <summary>
        /// Issues a single one-sector Write DMA Ext at the given LBA with the same 0x00 argument
        /// the write measurement uses, and ignores the result.
        /// </summary>
        public void DummySeekWrite(ulong ulLBA)
        {
            using (WriteDMAExt issueCmd = new WriteDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, 1, 0x00, ref m_alCommandLIst))
            {
                issueCmd.IssueCommand(ulLBA, 1u);
            }
        }

        /// <summary>
        /// Times uiCount passes. Each pass reads uiBlock consecutive commands of uiNumOfSec sectors
        /// starting at ulStartLBA and stores that pass's MB/s in doThroughput. It returns 0 only if
        /// every command in every pass returned 0; otherwise it returns the first non-zero command
        /// result and stops.
        /// </summary>
        public int GetReadThroughput(ulong ulStartLBA, uint uiNumOfSec, uint uiBlock, uint uiCount, ref double[] doThroughput)
        {
            // No command has run yet. If uiCount or uiBlock is 0, this value is returned, and the
            // callers map it to DMA_TRANSFER_OTHER_FAILURE.
            int returnValue = 5;
            // Each of the four measurement calls adds 0.2 in total across its passes. For example,
            // with 15 passes each pass adds about 0.0133.
            double rate = (double)0.2 / (double)uiCount;  //for progress
            using (ReadDMAExt ReadDMAExt = new ReadDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, uiNumOfSec, ref m_alCommandLIst))
            {
                DateTime dtStart = new DateTime();
                DateTime dtEnd = new DateTime();
                TimeSpan tsTransfer = new TimeSpan();
                // Replaces the caller's array through ref, so the array always has uiCount
                // elements whatever was allocated before.
                doThroughput = new double[uiCount];
                ulong ulShift = 0;
                for (int iLoop = 0; iLoop < uiCount; iLoop++)
                {
                    // A one-sector read at the start LBA is issued before dtStart is taken, so it
                    // is not counted in the timed transfer. Its result is not checked.
                    ReadDMAExt.IssueCommand(ulStartLBA, 1u);
                    dtStart = DateTime.Now;
                    for (int iLoop1 = 0; iLoop1 < uiBlock; iLoop1++)
                    {
                        // The LBA advances by one command's sector count each time. With 256
                        // sectors, command 3 starts at ulStartLBA + 768, and the 80 commands cover
                        // 20,480 contiguous sectors.
                        ulShift = uiNumOfSec * (ulong)iLoop1;
                        returnValue = ReadDMAExt.IssueCommand(ulStartLBA + ulShift, uiNumOfSec);
                        if (returnValue != 0)
                            break;
                    }
                    dtEnd = DateTime.Now;
                    // The message pump and the 30 ms pause come after dtEnd, so they do not count
                    // toward the measured time.
                    Application.DoEvents();
                    Thread.Sleep(30);
                    if (returnValue != 0)
                    {
                        // Stops all passes on the first failing command. That pass and every later
                        // pass keep their initial 0 in doThroughput.
                        break;
                    }
                    tsTransfer = dtEnd.Subtract(dtStart);
                    // Transfer size in decimal MB is blocks × sectors × 512 bytes; for the defaults
                    // 80 × 256 × 512 = 10,485,760 bytes. For example, 0.1 s gives 104.9 MB/s.
                    doThroughput[iLoop] = ((double)uiBlock * uiNumOfSec * 512 / 1000000) / tsTransfer.TotalSeconds;
                    // Progress advances only for completed passes, so a failed stage adds less
                    // than 0.2.
                    m_Progress = m_Progress + rate;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Write counterpart of GetReadThroughput, with the same pass structure, LBA stepping,
        /// timing window, early stop and 0/1/2/other return codes. Each pass is timed over uiBlock
        /// Write DMA Ext commands.
        /// </summary>
        public int GetWriteThroughput(ulong ulStartLBA, uint uiNumOfSec, uint uiBlock, uint uiCount, ref double[] doThroughput)
        {
            int returnValue = 5;
            // Passed unchanged to the write command wrapper, and to DummySeekWrite in its literal
            // form.
            byte bAPMLevel = 0x00;
            double rate = (double)0.2 / (double)uiCount;  //for progress
            using (WriteDMAExt WriteDMAExt = new WriteDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, uiNumOfSec, bAPMLevel, ref m_alCommandLIst))
            using (ReadDMAExt ReadDMAExt = new ReadDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, uiNumOfSec, ref m_alCommandLIst))
            {
                DateTime dtStart = new DateTime();
                DateTime dtEnd = new DateTime();
                TimeSpan tsTransfer = new TimeSpan();
                doThroughput = new double[uiCount];
                ulong ulShift = 0;
                for (int iLoop = 0; iLoop < uiCount; iLoop++)
                {
                    // As in the read path, a single untimed one-sector read at the start LBA comes
                    // before the timer starts; only the writes are timed.
                    ReadDMAExt.IssueCommand(ulStartLBA, 1u);
                    dtStart = DateTime.Now;
                    for (int iLoop1 = 0; iLoop1 < uiBlock; iLoop1++)
                    {
                        ulShift = uiNumOfSec * (ulong)iLoop1;
                        // Only a non-zero write result ends the loop; the value 5 can remain only
                        // when uiBlock is 0.
                        returnValue = WriteDMAExt.IssueCommand(ulStartLBA + ulShift, uiNumOfSec);
                        if (returnValue != 0)
                            break;
                    }
                    dtEnd = DateTime.Now;
                    Application.DoEvents();
                    Thread.Sleep(30);
                    if (returnValue != 0)
                    {
                        break;
                    }
                    tsTransfer = dtEnd.Subtract(dtStart);
                    // Uses the same size calculation as the read path, so read and write figures are
                    // comparable.
                    doThroughput[iLoop] = ((double)uiBlock * uiNumOfSec * 512 / 1000000) / tsTransfer.TotalSeconds;
                    m_Progress = m_Progress + rate;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Fills the Min, Max, Avg and population standard deviation (divided by N) of each of the
        /// four throughput arrays. It relies on each array having at least m_uiNumOfTestCount
        /// elements, which a completed measurement guarantees.
        /// </summary>
        public void CalculateStatistics()
        {
            double[] doSum = new double[4];
            // Min and Max are seeded from pass 0, so the loop below compares every pass against a
            // real sample, not against 0.
            m_doOD_RD_Summary[(int)summary.Max] = m_doOD_RD_Throughput[0];
            m_doOD_WR_Summary[(int)summary.Max] = m_doOD_WR_Throughput[0];
            m_doID_RD_Summary[(int)summary.Max] = m_doID_RD_Throughput[0];
            m_doID_WR_Summary[(int)summary.Max] = m_doID_WR_Throughput[0];
            m_doOD_RD_Summary[(int)summary.Min] = m_doOD_RD_Throughput[0];
            m_doOD_WR_Summary[(int)summary.Min] = m_doOD_WR_Throughput[0];
            m_doID_RD_Summary[(int)summary.Min] = m_doID_RD_Throughput[0];
            m_doID_WR_Summary[(int)summary.Min] = m_doID_WR_Throughput[0];

            // One pass over all samples updates the running Max and Min and builds the sums for
            // the averages.
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
            {
                if (m_doOD_RD_Summary[(int)summary.Max] < m_doOD_RD_Throughput[iLoop])
                    m_doOD_RD_Summary[(int)summary.Max] = m_doOD_RD_Throughput[iLoop];
                if (m_doOD_WR_Summary[(int)summary.Max] < m_doOD_WR_Throughput[iLoop])
                    m_doOD_WR_Summary[(int)summary.Max] = m_doOD_WR_Throughput[iLoop];

                if (m_doID_RD_Summary[(int)summary.Max] < m_doID_RD_Throughput[iLoop])
                    m_doID_RD_Summary[(int)summary.Max] = m_doID_RD_Throughput[iLoop];
                if (m_doID_WR_Summary[(int)summary.Max] < m_doID_WR_Throughput[iLoop])
                    m_doID_WR_Summary[(int)summary.Max] = m_doID_WR_Throughput[iLoop];

                if (m_doOD_RD_Summary[(int)summary.Min] > m_doOD_RD_Throughput[iLoop])
                    m_doOD_RD_Summary[(int)summary.Min] = m_doOD_RD_Throughput[iLoop];
                if (m_doOD_WR_Summary[(int)summary.Min] > m_doOD_WR_Throughput[iLoop])
                    m_doOD_WR_Summary[(int)summary.Min] = m_doOD_WR_Throughput[iLoop];

                if (m_doID_RD_Summary[(int)summary.Min] > m_doID_RD_Throughput[iLoop])
                    m_doID_RD_Summary[(int)summary.Min] = m_doID_RD_Throughput[iLoop];
                if (m_doID_WR_Summary[(int)summary.Min] > m_doID_WR_Throughput[iLoop])
                    m_doID_WR_Summary[(int)summary.Min] = m_doID_WR_Throughput[iLoop];

                doSum[0] = doSum[0] + m_doOD_RD_Throughput[iLoop];
                doSum[1] = doSum[1] + m_doOD_WR_Throughput[iLoop];
                doSum[2] = doSum[2] + m_doID_RD_Throughput[iLoop];
                doSum[3] = doSum[3] + m_doID_WR_Throughput[iLoop];
            }

            double[] doTemp = new double[4];
            // Example: OD read passes of 100, 110 and 120 MB/s give a sum of 330, and 330 / 3 =
            // 110.
            m_doOD_RD_Summary[(int)summary.Avg] = (double)doSum[0] / m_uiNumOfTestCount;
            m_doOD_WR_Summary[(int)summary.Avg] = (double)doSum[1] / m_uiNumOfTestCount;
            m_doID_RD_Summary[(int)summary.Avg] = (double)doSum[2] / m_uiNumOfTestCount;
            m_doID_WR_Summary[(int)summary.Avg] = (double)doSum[3] / m_uiNumOfTestCount;

            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
            {
                doTemp[0] = doTemp[0] + Math.Pow(m_doOD_RD_Throughput[iLoop] - m_doOD_RD_Summary[(int)summary.Avg], 2);
                doTemp[1] = doTemp[1] + Math.Pow(m_doOD_WR_Throughput[iLoop] - m_doOD_WR_Summary[(int)summary.Avg], 2);
                doTemp[2] = doTemp[2] + Math.Pow(m_doID_RD_Throughput[iLoop] - m_doID_RD_Summary[(int)summary.Avg], 2);
                doTemp[3] = doTemp[3] + Math.Pow(m_doID_WR_Throughput[iLoop] - m_doID_WR_Summary[(int)summary.Avg], 2);
            }
            // Continuing that example, the squared deviations are 100, 0 and 100, giving sqrt(200
            // / 3) ≈ 8.16. Dividing by N rather than N − 1 makes this the population standard
            // deviation.
            m_doOD_RD_Summary[(int)summary.Std] = (double)Math.Sqrt(doTemp[0] / m_uiNumOfTestCount);
            m_doOD_WR_Summary[(int)summary.Std] = (double)Math.Sqrt(doTemp[1] / m_uiNumOfTestCount);
            m_doID_RD_Summary[(int)summary.Std] = (double)Math.Sqrt(doTemp[2] / m_uiNumOfTestCount);
            m_doID_WR_Summary[(int)summary.Std] = (double)Math.Sqrt(doTemp[3] / m_uiNumOfTestCount);
        }

        /// <summary>
        /// Fails the step with DEVELOPER_END as soon as any single pass is below its limit in any
        /// of the four series. Otherwise it returns NO_ERROR, and the averages are not consulted.
        /// </summary>
        public uint JudgeMeasurementResult()
        {
            uint returnValue = (uint)STEP_STATUS_CODE.NO_ERROR;
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
            {
                // Example: with Criteria_OD = 100, one OD write pass of 99.5 among fourteen passes
                // at 120 still fails the whole step.
                if (m_doOD_RD_Throughput[iLoop] < Criteria_OD ||
                    m_doOD_WR_Throughput[iLoop] < Criteria_OD ||
                    m_doID_RD_Throughput[iLoop] < Criteria_ID ||
                    m_doID_WR_Throughput[iLoop] < Criteria_ID)
                {
                    returnValue = (uint)STEP_STATUS_CODE.DEVELOPER_END;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns one indented line naming the failed stage, or an empty builder while
        /// m_ErrLocation is NO_ERR.
        /// </summary>
        public StringBuilder GetErrorLocationLog()
        {
            StringBuilder strSb = new StringBuilder();
            switch (m_ErrLocation)
            {
                case (byte)ErrorLocationCode.OD_RD:
                    strSb.Append("      Read failure was found in outer side of disk.\r\n");
                    break;
                case (byte)ErrorLocationCode.OD_WR:
                    strSb.Append("      Write failure was found in outer side of disk.\r\n");
                    break;
                case (byte)ErrorLocationCode.ID_RD:
                    strSb.Append("      Read failure was found in inner side of disk.\r\n");
                    break;
                case (byte)ErrorLocationCode.ID_WR:
                    strSb.Append("      Write failure was found in inner side of disk.\r\n");
                    break;
            }
            return strSb;
        }

        /// <summary>
        /// The STD log gets the per-pass and summary tables with a 5-space indent, and only when a
        /// full measurement finished (passed or failed the judge). Otherwise it is left empty.
        /// </summary>
        public StringBuilder GetSustaineLogForSTD()
        {
            StringBuilder strSb = new StringBuilder();

            switch (uiResultStatus)
            {
                case (uint)STEP_STATUS_CODE.NO_ERROR:
                case (uint)STEP_STATUS_CODE.DEVELOPER_END:
                    strSb.Append(GetTestLog(5));
                    strSb.Append("\r\n");
                    strSb.Append(GetSummaryLog(5));
                    break;
            }
            return strSb;
        }

        /// <summary>
        /// Builds the main text log. A finished measurement gets both tables without indent. A DMA
        /// stage failure gets the failed location, a message and the last command history.
        /// Configuration failures get a message and the history. Device-busy and unsupported-drive
        /// cases get only a message.
        /// </summary>
        public StringBuilder GetSustaineLog()
        {
            StringBuilder strSb = new StringBuilder();

            switch (uiResultStatus)
            {
                case (uint)STEP_STATUS_CODE.NO_ERROR:
                case (uint)STEP_STATUS_CODE.DEVELOPER_END:
                    strSb.Append(GetTestLog(0));
                    strSb.Append("\r\n");
                    strSb.Append(GetSummaryLog(0));
                    break;

                // The location line is added here as well as in the STD log, so a DMA failure
                // names the failed stage in both.
                case (uint)STEP_STATUS_CODE.DMA_TRANSFER_OTHER_FAILURE:
                    strSb.Append(GetErrorLocationLog() + "\r\n");
                    strSb.Append("      DMA Transfer other failure.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_FAILURE:
                    strSb.Append(GetErrorLocationLog() + "\r\n");
                    strSb.Append("      Read DMA command failure.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)STEP_STATUS_CODE.READ_DMA_COMMAND_BUSY:
                    strSb.Append(GetErrorLocationLog() + "\r\n");
                    strSb.Append("      Read DMA command busy.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_FAILURE:
                    strSb.Append(GetErrorLocationLog() + "\r\n");
                    strSb.Append("      Write DMA command failure.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)STEP_STATUS_CODE.WRITE_DMA_COMMAND_BUSY:
                    strSb.Append(GetErrorLocationLog() + "\r\n");
                    strSb.Append("      Write DMA command busy.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                // Configuration-stage failures have no location line, because m_ErrLocation is set
                // only by the measurement methods.
                case (uint)STEP_STATUS_CODE.PARAMETER_CHANGE_FAILURE:
                    strSb.Append("      Parameter change failure.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)STEP_STATUS_CODE.SET_FEATURES_FAILURE:
                    strSb.Append("      Set feature command failure.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                case (uint)STEP_STATUS_CODE.SET_FEATURES_BUSY:
                    strSb.Append("      Set feature command busy.\r\n");
                    strSb.Append(GetCommandHistoryLast5());
                    break;
                // No command history is added here, since this status is set without any command
                // being issued in this step.
                case (uint)STEP_STATUS_CODE.DEVICE_BUSY:
                    strSb.Append("      Can not issue command. Drive status is busy\r\n");
                    break;
                case (uint)STEP_STATUS_CODE.NOT_SUPPORT_DRIVE:
                    strSb.Append("      This step does not support the target drive.\r\n");
                    break;
            }
            return strSb;
        }

        /// <summary>
        /// Builds a table with one column per pass and four rows (OD/ID × Read/Write), prefixed by
        /// `ident` spaces. The column count follows m_uiNumOfTestCount, so the arrays must have at
        /// least that many elements.
        /// </summary>
        public StringBuilder GetTestLog(int ident)
        {
            StringBuilder strSbAll = new StringBuilder();
            StringBuilder strSbHeader = new StringBuilder();
            string strIdent = "";

            // Builds the indent one space at a time; an ident of 0 leaves it empty.
            for (int i = 0; i < ident; i++)
            {
                strIdent = strIdent + " ";
            }
            // The row separator holds one "-----+" per pass, matching the 5-character cells plus a
            // bar in each data row.
            strSbHeader.Append(strIdent + " +----+-------+");
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                strSbHeader.Append("-----+");
            strSbHeader.Append("\r\n");

            if (m_bOrderOfRW == 1)
                strSbAll.Append(strIdent + "Read -> Write Operation");
            else
                strSbAll.Append(strIdent + "Write -> Read Operation");
            strSbAll.Append(strIdent + " [ Each Test Result (MB/s) ]");

            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " |    |       |");
            // Pass numbers are 1-based and right-aligned in 3 characters, followed by two spaces
            // and a bar, so they stay the same width as a 5-character data cell.
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                strSbAll.Append(string.Format("{0,3}", (iLoop + 1).ToString()) + "  |");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | OD | Read  |");
            // Each value is rounded to one decimal and padded to 5 characters; for example 104.857
            // prints as "104.9". Values of 1000 or more need 6 characters and widen their cell.
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doOD_RD_Throughput[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | OD | Write |");
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doOD_WR_Throughput[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | ID | Read  |");
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doID_RD_Throughput[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | ID | Write |");
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doID_WR_Throughput[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            return strSbAll;
        }

        /// <summary>
        /// Builds the Min/Max/Ave/SD table for the four series, with the same indent rule as
        /// GetTestLog.
        /// </summary>
        public StringBuilder GetSummaryLog(int ident)
        {
            StringBuilder strSbAll = new StringBuilder();
            StringBuilder strSbHeader = new StringBuilder();
            string strIdent = "";

            for (int i = 0; i < ident; i++)
            {
                strIdent = strIdent + " ";
            }
            strSbHeader.Append(strIdent + " +----+-------+");
            // The separators between data rows follow the summary array length. The title and
            // column header rows above are fixed at four columns.
            for (int iLoop = 0; iLoop < m_doOD_RD_Summary.Length; iLoop++)
                strSbHeader.Append("-----+");
            strSbHeader.Append("\r\n");

            strSbAll.Append(strIdent + " [ Summary ]\r\n");
            // This fixed header assumes four summary values, which matches the Std + 1 allocation
            // and the length saved in the binary log.
            strSbAll.Append(strIdent + " +----+-------+-----+-----+-----+-----+\r\n");
            strSbAll.Append(strIdent + " |    |       | Min | Max | Ave | SD  |\r\n");
            strSbAll.Append(strIdent + " +----+-------+-----+-----+-----+-----+\r\n");

            strSbAll.Append(strIdent + " | OD | Read  |");
            for (int iLoop = 0; iLoop < m_doOD_RD_Summary.Length; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doOD_RD_Summary[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | OD | Write |");
            for (int iLoop = 0; iLoop < m_doOD_WR_Summary.Length; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doOD_WR_Summary[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | ID | Read  |");
            for (int iLoop = 0; iLoop < m_doID_RD_Summary.Length; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doID_RD_Summary[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            strSbAll.Append(strIdent + " | ID | Write |");
            for (int iLoop = 0; iLoop < m_doID_WR_Summary.Length; iLoop++)
                strSbAll.Append(string.Format("{0,5:##0.0}", m_doID_WR_Summary[iLoop]) + "|");
            strSbAll.Append("\r\n" + strSbHeader);

            return strSbAll;
        }

        #endregion

        #region --- Log functions ---

        /// <summary>
        /// Appends one step record to the port's binary log. It writes a placeholder header first,
        /// then the fields in exactly the order DecodeBinFile reads them, then rewrites the header
        /// with the real total length.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint Head = 0;

            BinaryLogFile BinFile = new BinaryLogFile();
            FileStream fs;
          
                // The stream comes from BinaryLogFile.Open for this drive and port and is closed
                // at the end of this method.
                fs = (FileStream)BinFile.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            long pTemp = fs.Position;
            long pLength = 0;
            long pHeader = 16;

            // The length is written as 0 at this point; SaveLogHeaderUpDate rewrites the header
            // after all content is known.
            BinFile.SaveLogHeader((uint)pLength, (uint)OriginaterCode.ChkSustain, Head, (uint)pHeader, fs);

            /* Header 16 bytes */
            BinFile.WriteByte(m_Status, fs);
            BinFile.WriteByte(m_StepResult.TestStopFlag, fs);
            BinFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            BinFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            BinFile.WriteByte((byte)rslt, fs);
            ushort ErrOp = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            BinFile.WriteUInt16(ErrOp, fs);
            BinFile.WriteUInt32(uiResultStatus, fs);
            // The step name takes a fixed 30-character field, matching ReadCharsToStr(30) in
            // DecodeBinFile.
            BinFile.WriteStrToChars(m_StepNameDisplay, 30, fs);

            // Recomputed as the byte count from the record start through the step name, and passed
            // to the header update below.
            pHeader = fs.Position - pTemp;

            // A fixed value written before the content; DecodeBinFile reads it back into iSize in
            // the same position.
            UInt32 iSizeAll = 24;

            BinFile.WriteUInt32(iSizeAll, fs);			// 0 size all
            /* STEP content 24 Bytes or more */
            BinFile.WriteDoubleToUInt64(Criteria_OD, 2, fs);
            BinFile.WriteDoubleToUInt64(Criteria_ID, 2, fs);
            BinFile.WriteUInt32(m_uiNumOfBlock, fs);
            BinFile.WriteUInt32(m_uiNumOfSector, fs);
            BinFile.WriteUInt32(m_uiNumOfTestCount, fs);
            BinFile.WriteByte(m_bParameter, fs);

            // Each pass is stored as four values in OD read, OD write, ID read, ID write order.
            // This interleaving must match the decode loop, and the count comes from
            // m_uiNumOfTestCount written above.
            for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
            {
                BinFile.WriteDoubleToUInt64(m_doOD_RD_Throughput[iLoop], 2, fs);
                BinFile.WriteDoubleToUInt64(m_doOD_WR_Throughput[iLoop], 2, fs);
                BinFile.WriteDoubleToUInt64(m_doID_RD_Throughput[iLoop], 2, fs);
                BinFile.WriteDoubleToUInt64(m_doID_WR_Throughput[iLoop], 2, fs);
            }

            // The summary length is stored so the decoder can size its arrays from the file rather
            // than assuming 4.
            BinFile.WriteUInt32((uint)m_doOD_RD_Summary.Length, fs);
            for (int iLoop = 0; iLoop < m_doOD_RD_Summary.Length; iLoop++)
            {
                BinFile.WriteDoubleToUInt64(m_doOD_RD_Summary[iLoop], 2, fs);
                BinFile.WriteDoubleToUInt64(m_doOD_WR_Summary[iLoop], 2, fs);
                BinFile.WriteDoubleToUInt64(m_doID_RD_Summary[iLoop], 2, fs);
                BinFile.WriteDoubleToUInt64(m_doID_WR_Summary[iLoop], 2, fs);
            }

            BinFile.WriteByte(m_ErrLocation, fs);

            /* History Array */
            BinFile.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            // Each history entry is a two-dimensional byte array, preceded by the entry count so
            // the decoder knows how many to read.
            foreach (byte[,] tem in m_alCommandLIst)
            {
                BinFile.WriteByteOfTwoDimensions(tem, fs);
            }

            // The total record length is measured from the stream position captured before the
            // header.
            pLength = fs.Position - pTemp;
            BinFile.SaveLogHeaderUpDate((uint)pLength, (uint)OriginaterCode.ChkSustain, Head, (uint)pHeader, fs);

            // The stream is closed only on the normal path.
            fs.Close();
        }

        /// <summary>
        /// Restores this step's fields from a saved record. fs must already be positioned at the
        /// status byte, just after the header that SaveLogHeader wrote. If fewer than uiSizeAll
        /// bytes remain, nothing is read and the fields keep their current values. It always
        /// returns 0.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint ret = 0;
            BinaryLogFile BinFile = new BinaryLogFile();
            /* Real Data Area (Limits Data File Size) */
            if (fs.Length - fs.Position >= (long)uiSizeAll)
            {
                // The fields are read in the same order and widths SaveBinaryLog wrote them: two
                // bytes, two times, the result byte, the error code, status and name.
                m_Status = BinFile.ReadByte(fs);
                m_StepResult.TestStopFlag = BinFile.ReadByte(fs);
                m_StepResult.TestStartTime = BinFile.ReadDateTime(fs);
                m_StepResult.TestEndTime = BinFile.ReadDateTime(fs);
                m_iRsltCode = BinFile.ReadByte(fs); // rslt;
                m_StepResult.ErrCodeOption = BinFile.ReadUInt16(fs).ToString("X4");
                uiResultStatus = BinFile.ReadUInt32(fs);
                m_StepNameDisplay = BinFile.ReadCharsToStr(30, fs);

                /****** Get Step Content Part (part1) START ******/
                uint iSize = BinFile.ReadUInt32(fs);
                // The second argument 2 matches the one given to WriteDoubleToUInt64 when saving.
                Criteria_OD = BinFile.ReadUint64ToDouble(2, fs);
                Criteria_ID = BinFile.ReadUint64ToDouble(2, fs);
                m_uiNumOfBlock = BinFile.ReadUInt32(fs);
                m_uiNumOfSector = BinFile.ReadUInt32(fs);
                m_uiNumOfTestCount = BinFile.ReadUInt32(fs);
                m_bParameter = BinFile.ReadByte(fs);
                // The arrays are rebuilt from the stored pass count before the interleaved
                // per-pass values are read back.
                m_doOD_RD_Throughput = new double[m_uiNumOfTestCount];
                m_doOD_WR_Throughput = new double[m_uiNumOfTestCount];
                m_doID_RD_Throughput = new double[m_uiNumOfTestCount];
                m_doID_WR_Throughput = new double[m_uiNumOfTestCount];

                for (int iLoop = 0; iLoop < m_uiNumOfTestCount; iLoop++)
                {
                    m_doOD_RD_Throughput[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                    m_doOD_WR_Throughput[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                    m_doID_RD_Throughput[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                    m_doID_WR_Throughput[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                }

                // The summary arrays take the stored length rather than the default of 4.
                m_doOD_RD_Summary = new double[BinFile.ReadUInt32(fs)];
                m_doOD_WR_Summary = new double[m_doOD_RD_Summary.Length];
                m_doID_RD_Summary = new double[m_doOD_RD_Summary.Length];
                m_doID_WR_Summary = new double[m_doOD_RD_Summary.Length];
                for (int iLoop = 0; iLoop < m_doOD_RD_Summary.Length; iLoop++)
                {
                    m_doOD_RD_Summary[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                    m_doOD_WR_Summary[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                    m_doID_RD_Summary[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                    m_doID_WR_Summary[iLoop] = BinFile.ReadUint64ToDouble(2, fs);
                }

                // The failed-stage location is restored, so GetErrorLocationLog can rebuild the
                // same text from a decoded record.
                m_ErrLocation = BinFile.ReadByte(fs);
                /****** Get Step Content Part (part1) END ******/

                /****** Get History Array (APM, Others, etc) START ******/
                int iHistory = (int)BinFile.ReadUInt32(fs);
                // Decoded history entries are added to the existing m_alCommandLIst rather than
                // replacing it.
                for (int i = 0; i < iHistory; i++)
                {
                    byte[,] StepHistory;
                    StepHistory = BinFile.ReadByteOfTwoDimensions(fs);
                    m_alCommandLIst.Add(StepHistory);
                }
            }
            // The caller cannot tell from this value whether the data area was long enough to
            // decode.
            return ret;
        }

        #endregion

        #region Definitions
        /// <summary>Result status of the step (uiResultStatus).</summary>
        protected enum STEP_STATUS_CODE : uint
        {
            /// <summary>
            /// Each value is a distinct bit, but uiResultStatus holds exactly one of them at a
            /// time. ExcuteCheckSustainedTransferRate maps each non-zero value to its own
            /// error-code suffix.
            /// </summary>
            NO_ERROR = 0x0000,
            SET_FEATURES_FAILURE = 0x0001,
            SET_FEATURES_BUSY = 0x0002,
            PARAMETER_CHANGE_FAILURE = 0x0004,
            DEVICE_BUSY = 0x0008,
            READ_DMA_COMMAND_FAILURE = 0x0010,
            READ_DMA_COMMAND_BUSY = 0x0020,
            WRITE_DMA_COMMAND_FAILURE = 0x0040,
            WRITE_DMA_COMMAND_BUSY = 0x0080,
            DMA_TRANSFER_OTHER_FAILURE = 0x0100,
            DEVELOPER_END = 0x4000,
            NOT_SUPPORT_DRIVE = 0x8000,
        }
        #endregion
    }
}
