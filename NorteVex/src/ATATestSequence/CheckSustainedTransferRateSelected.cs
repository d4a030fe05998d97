/*
 * Runs a timed sustained-transfer test on one ATA drive and turns the timings into a pass or fail
 * result, text logs and a binary log record. SetParameters must run before RunThread, because it
 * sizes the four per-lap arrays that every later stage indexes. ExcuteCheckSustainedTransferRate
 * holds a static lock for the whole run. Inside it, the drive is configured,
 * MeasurementSustainTransferRate times DMA read and write laps at the start of the LBA range (OD)
 * and at its end (ID), and CalculateStatistics and JudgeMeasurementResult run only when every lap
 * succeeded. m_SelectedOperate is a bit mask that chooses the sides and commands. The same mask
 * filters the measurement, the judging and the log tables.
 */
using System;
using System.IO;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// One instance measures one port. All of its results stay in public fields between stages, so
    /// the text formatters and SaveBinaryLog read whatever the last run or DecodeBinFile left
    /// there.
    /// </summary>
    public class CheckSustainedTransferRateSelected : ATATests
    {

        /// <summary>
        /// Local Parameter
        /// </summary>

		private static object lockobj = new object(); // Reserve the core lock object for 420.
       
        /// <summary>
        /// Final verdict byte: 1 on pass and 3 on any failure. It is copied to m_iRsltCode and
        /// written into the binary log.
        /// </summary>
        public int rslt;
        /// <summary>
        /// Status of the last run, as a Code value. It starts as NO_ERR, is overwritten by the
        /// configuration mapping, the measurement or the judge, and selects which text the log
        /// builders emit.
        /// </summary>
        public uint uiResultStatus;
        /// <summary>
        /// Minimum MB/s that every timed lap must reach, OD for the outer laps and ID for the inner
        /// laps. They are taken from Spec1 and Spec2.
        /// </summary>
        public double Criteria_OD, Criteria_ID;
        /// <summary>
        /// Side and command of the first failing measurement phase, as an ErrorLocationCodeSelected
        /// value. It stays NO_ERR when no phase failed, and GetErrorLocationLog then produces an
        /// empty string.
        /// </summary>
        public byte m_ErrLocation;
        /// <summary>
        /// Carried through the binary log record: SaveBinaryLog writes it after the lap counts and
        /// DecodeBinFile reads it back.
        /// </summary>
        public byte m_bParameter;

        /// <summary>
        /// Default lap geometry: 80 commands of 256 sectors each per lap, repeated for 15 laps.
        /// SetParameters replaces any of these whose option is non-zero.
        /// </summary>
        public uint m_uiNumOfBlock = 80;
        public uint m_uiNumOfSector = 256;
        public uint m_uiNumOfTestCount = 15;
        /// <summary>
        /// Per-lap MB/s for each side and command, indexed by lap number. SetParameters allocates
        /// all four to m_uiNumOfTestCount entries. Each throughput method then reallocates only the
        /// array it fills, so unselected arrays stay zero-filled.
        /// </summary>
        public double[] m_doOD_RD_Throughput = new double[0];
        public double[] m_doOD_WR_Throughput = new double[0];
        public double[] m_doID_RD_Throughput = new double[0];
        public double[] m_doID_WR_Throughput = new double[0];

        /// <summary>
        /// Default 0x33 combines OUTER, INNER, READ and WRITE, which runs all four phases. The low
        /// nibble picks sides and the high nibble picks commands.
        /// </summary>
        public byte m_SelectedOperate = 0x33;			//2019.12.08 Customize
        /// <summary>
        /// Indexes into the four-element summary arrays. GetSummaryLog prints the cells in this
        /// order under the headings Min, Max, Ave, SD, so the order must not change.
        /// </summary>
        public enum summary : byte { Min = 0, Max = 1, Avg = 2, Std = 3 }
        /// <summary>
        /// Min, Max, Avg and Std for each side and command, filled by CalculateStatistics and read
        /// back by DecodeBinFile.
        /// </summary>
        public double[] m_doOD_RD_Summary = new double[4];
        public double[] m_doOD_WR_Summary = new double[4];
        public double[] m_doID_RD_Summary = new double[4];
        public double[] m_doID_WR_Summary = new double[4];

        /// <summary>
        /// Recorded in m_ErrLocation and written as one byte in the binary log.
        /// </summary>
        public enum ErrorLocationCodeSelected : byte
        {
            NO_ERR = 0x00,
            OD_RD = 0x01, OD_WR = 0x02, ID_RD = 0x03, ID_WR = 0x04,
        };
        /// <summary>
        /// Bit flags tested against m_SelectedOperate with a mask-and-compare. BOTHSIDE and BOTHCMD
        /// are the OR of the two flags in their nibble.
        /// </summary>
        private enum SelectedOperation : byte
        { OUTER = 0x01, INNER = 0x02, BOTHSIDE = 0x03, READ = 0x10, WRITE = 0x20, BOTHCMD = 0x30 };
        /// <summary>
        /// Contructor
        /// </summary>
        public CheckSustainedTransferRateSelected()
        {

        }

        /// <summary>
        /// Stores the I/O objects shared by the base class's helpers. It then presets ErrCodeOption
        /// to the step number as two hex digits, which the failure path in
        /// ExcuteCheckSustainedTransferRate extends with a second byte.
        /// </summary>
        public CheckSustainedTransferRateSelected(DirectIO diTest,
                                           PortInfo ptAtaIO,
                                           HDDInfoStruct Hdd_info
                                           )
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;

            InitParam();

            this.m_StepResult.StepNumber = (byte)OptionStepNumber.SustainedTransferRate;
            this.m_StepResult.ErrCodeOption = this.m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// ATA Parameter setting
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // The criteria are always taken from the condition. The count options below replace
            // the defaults only when they are non-zero.
            Criteria_OD = TestCondition.Spec1;
            Criteria_ID = TestCondition.Spec2;
            if ((double)TestCondition.TestOption1 != 0) { m_uiNumOfBlock = Convert.ToUInt32(TestCondition.TestOption1); }
            if ((double)TestCondition.TestOption2 != 0) { m_uiNumOfSector = Convert.ToUInt32(TestCondition.TestOption2); }
            if ((double)TestCondition.TestOption3 != 0) { m_uiNumOfTestCount = Convert.ToUInt32(TestCondition.TestOption3); }
			// TestOption4 is read as hexadecimal text. For example, a value of 11 becomes "11",
			// which parses to 0x11: outer side, read only. A value whose text is not valid hex, or
			// is above FF, makes Convert.ToByte throw.
			if ((double)TestCondition.TestOption4 != 0) 
			{ 
				string TestOption4 = Convert.ToString(TestCondition.TestOption4);
				m_SelectedOperate = Convert.ToByte(TestOption4,16);	//2019.12.08 Customize
			}
            // All four arrays are allocated here, selected or not. CalculateStatistics and
            // SaveBinaryLog index every one of them up to m_uiNumOfTestCount.
            m_doOD_RD_Throughput = new double[m_uiNumOfTestCount];
            m_doOD_WR_Throughput = new double[m_uiNumOfTestCount];
            m_doID_RD_Throughput = new double[m_uiNumOfTestCount];
            m_doID_WR_Throughput = new double[m_uiNumOfTestCount];
        }
        
        /// <summary>
        /// Progress getter
        /// </summary>
        public override double GetProgress()
        {

            // Reads the value under a lock on this instance, so a caller polling from another
            // thread gets one consistent double.
            double retValue;
            lock (this)
            {
                retValue = this.m_Progress;
            }

            return retValue;
        }

        /// <summary>
        /// Thread entry: Sleep() runs first, then the whole test, and the return value of the test
        /// is passed straight back.
        /// </summary>
        public override int RunThread()
        {
            Sleep();

            int ret = ExcuteCheckSustainedTransferRate();
 
            return ret;
        }

        /// <summary>
        /// The whole step runs inside the static lock. The drive is initialised, configured,
        /// measured, judged, logged and saved. The return value is the DeviceInit or configuration
        /// code, not uiResultStatus; the verdict goes to rslt and m_iRsltCode.
        /// </summary>
        public int ExcuteCheckSustainedTransferRate()
        {
			int ret = 0;
            // The status and error fields are cleared before the lock is taken, so a later failure
            // cannot inherit them.
            m_StepResult.ErrorStepCode = (uint)NorteVexStepInfo.STEP_CHECK_SUSTAINED_TRANSFER_RATE_SELECTED;
            m_StepResult.ErrCodeL10_main = 0;
            uiResultStatus = 0;
            // lockobj is static, so in this process only one instance at a time, on any port, can
            // be inside this block. Every drive command and the binary log write therefore happen
            // one port at a time.
            lock (lockobj) // Reserve the lock for 420.
            {
                Console.WriteLine("LockStart: for Sustain" + m_ptAtaIO.bPortIndex.ToString());
				
                // Only a DeviceInit timeout is treated as a busy drive. Every other return value
                // continues to configuration.
                ret = DeviceInit();

                if (ret != (int)DIErrCode.DI_TIMEOUT_ERR)
                {
                    // Each SetFeatures result maps to one status. NOT_ISSUED becomes
                    // SET_FEATURE_ERR, DRIVE_BUSY becomes SET_FEATURE_BUSY, and any other non-zero
                    // code becomes PARAMETER_CHANGE_ERR.
                    ret = CheckAndSetDeviceConfiguration();
                    if (ret == (int)SetFeatures.ErrCode.NO_ERR)
                    {
                        // Statistics and judging run only after every selected phase completed.
                        // After an early failure the arrays hold partial data that is never
                        // summarised.
                        uiResultStatus = MeasurementSustainTransferRate();
                        if (uiResultStatus == (int)Code.NO_ERR)
                        {
                            CalculateStatistics();
                            uiResultStatus = JudgeMeasurementResult();
                        }
                    }
                    else if (ret == (int)SetFeatures.ErrCode.NOT_ISSUED)
                        { uiResultStatus = (UInt32)Code.SET_FEATURE_ERR; }
                    else if (ret == (int)SetFeatures.ErrCode.DRIVE_BUSY)
                        { uiResultStatus = (UInt32)Code.SET_FEATURE_BUSY; }
                    else{ uiResultStatus = (UInt32)Code.PARAMETER_CHANGE_ERR; }
                }
                else
                {
                    /*L10_420
                     * Previously had not the returned flow. But it should offer to return correct Status 
                     * even the device was busy.
                     * Return "DRIVE_BUSY" even the device's status was busy.
                     */
                    uiResultStatus = (UInt32)Code.DRIVE_BUSY;
                }

                // The standard log gets the location line plus indented tables, and the full log
                // gets unindented tables or the error description.
                m_strErrMsg_STD.Append(GetErrorLocationLog());
                m_strErrMsg_STD.Append(GetSustaineLogForSTD());
                m_strErrMsg.Append(GetSustaineLog());

                // On pass, ErrCodeOption is replaced by "0000", and SaveBinaryLog later parses it
                // as hex.
                if (uiResultStatus == (int)Code.NO_ERR) 
                { 
                    rslt = 1;
                    m_StepResult.ErrCodeOption = ((UInt16)L10_Errcode.NO_ERROR).ToString("X4");
                }
                else 
                { 
                    // On failure, TestStopFlag 0x11 is set and one L10 byte is appended to the two
                    // step-number digits. A measurement fail, for example, appends "E0", which
                    // gives four hex digits that fit the UInt16 written by SaveBinaryLog.
                    rslt = 3;
                    //To fix the defect that fail cycle do not stop.
                    m_StepResult.TestStopFlag = 0x11;
                    // A status with no case here leaves ErrCodeOption with only the step-number
                    // digits.
                    switch (uiResultStatus)
                    {
                        case (UInt32)Code.MEASUREMENT_FAIL:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.MEASUREMENT_FAIL).ToString("X2");
                            break;
                        case (UInt32)Code.DMA_TRANSFER_OTHER_ERR:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.DMA_TRANSFER_OTHER_ERR).ToString("X2");
                            break;
                        case (UInt32)Code.READ_DMA_EXT_ERR:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.READ_DMA_EXT_ERR).ToString("X2");
                            break;
                        case (UInt32)Code.READ_DMA_EXT_BUSY:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.READ_DMA_EXT_BUSY).ToString("X2");
                            break;
                        case (UInt32)Code.WRITE_DMA_EXT_ERR:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.WRITE_DMA_EXT_ERR).ToString("X2");
                            break;
                        case (UInt32)Code.WRITE_DMA_EXT_BUSY:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.WRITE_DMA_EXT_BUSY).ToString("X2");
                            break;
                        case (UInt32)Code.PARAMETER_CHANGE_ERR:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.PARAMETER_CHANGE_ERR).ToString("X2");
                            break;
                        case (UInt32)Code.SET_FEATURE_ERR:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.SET_FEATURE_ERR).ToString("X2");
                            break;
                        case (UInt32)Code.SET_FEATURE_BUSY:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.SET_FEATURE_BUSY).ToString("X2");
                            break;
                        case (UInt32)Code.DRIVE_BUSY:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.DRIVE_BUSY).ToString("X2");
                            break;
                        case (UInt32)Code.DIFF_MODEL_ERR:
                            m_StepResult.ErrCodeOption += ((UInt16)L10_Errcode.DIFF_MODEL_ERR).ToString("X2");
                            break;
                    }
                }

				// Progress jumps to 1 whatever the laps added, so runs with fewer selected phases
				// or an early failure still finish at 100 %.
				m_Progress = 1;
				m_StepResult.TestEndTime = DateTime.Now;

				// The binary log is written while the static lock is held, so records from
				// different ports are not written at the same time.
				SaveBinaryLog();

				Console.WriteLine("LockEnd:" + m_ptAtaIO.bPortIndex.ToString());
			}
            // rslt is set on both paths inside the lock, so m_iRsltCode always reflects this run.
            m_iRsltCode = rslt;
			return ret;
        }
        /// <summary>
        /// Three optional steps run in order, and each one runs only while the previous one
        /// returned NO_ERR. The first non-zero code is returned unchanged and mapped by the caller.
        /// </summary>
        public int CheckAndSetDeviceConfiguration()
        {
            int ret = (int)SetFeatures.ErrCode.NO_ERR;
            SetFeatures pSetFeatures = new SetFeatures(m_diTest, ref m_alCommandLIst);

            // Set Lookahead Enable
            if (m_Hddinfo.blLookahead == false)
            {
                // SET FEATURES subcommand 0xAA enables read look-ahead. It is issued only when the
                // drive reports look-ahead as off.
                ret = pSetFeatures.IssueCommand(m_ptAtaIO, 0xAA, (byte)0);
            }

            if (ret == (int)SetFeatures.ErrCode.NO_ERR)
            {
                // For ATA_HDD products the write cache is enabled through the vendor command class
                // instead of SET FEATURES, and only when it is reported off.
                if ((m_Hddinfo.blWriteCache == false) && (m_Hddinfo.ProductType == (int)ProductTypeList.ATA_HDD))
                {
                    DFT_CustomizeWriteCache pDft_Customize_WriteCache
                                         = new DFT_CustomizeWriteCache(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                    ret = pDft_Customize_WriteCache.IssueCommand(m_ptAtaIO, pDft_Customize_WriteCache.pEnable);
                }
            }

            // The vendor feature is issued only for SATA ATA_HDD drives whose model type is not in
            // the list and whose SATA speed is not ATA_SPEED_140. Any other drive skips it and
            // keeps ret as NO_ERR.
            if (ret == (int)SetFeatures.ErrCode.NO_ERR)
            {
                // if SATA I Disk Drive do not Excute SetFeature
                if ((m_Hddinfo.IFType == "SATA") &&
                    (m_Hddinfo.ProductType == (int)ProductTypeList.ATA_HDD) &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type4 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type9 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type10 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type11 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type12 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type13 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type3 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type5 && 
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type7 && 
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type14 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type16 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type17 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type19 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type20 &&  
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type15 &&
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type24 && 
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type29 && 
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type27 && 
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type30 && 
                    m_Hddinfo.ModelType != (int)ModelTypeList.PL10Type31 && 
                    m_Hddinfo.bSATASpeed != (int)ATASpeed.ATA_SPEED_140
                    )
                {
                    // Both command objects append to m_alCommandLIst, which later feeds the
                    // command history text and the binary log.
                    VND_SetVendorFeatures pVendor_SetFeatures = new VND_SetVendorFeatures(m_diTest, ref m_alCommandLIst);
                    ret = pVendor_SetFeatures.IssueCommand(m_ptAtaIO, (byte)0x52);
                }
            }
            return ret;
        }

        /// <summary>
        /// Phases run in the fixed order OD read, OD write, ID read, ID write, each only when its
        /// side and command bits are set. The first failure records m_ErrLocation, maps the code
        /// and returns at once, so later phases never run and their arrays stay zero.
        /// </summary>
        public uint MeasurementSustainTransferRate()
        {
            uint uiResultStatus = (uint)Code.NO_ERR;
            ulong ulStartLBA = 0;
            int ret = 0;
            // The outer side starts at LBA 0, so the first lap covers LBA 0 up to blocks × sectors
            // − 1.
            if ((m_SelectedOperate & (byte)SelectedOperation.OUTER) == (byte)SelectedOperation.OUTER)
            {
                // Read Test
                if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                {
                    // The sector count is cast to 16 bits for the command. Only values up to 65535
                    // pass through unchanged.
                    ret = GetReadThroughput(ulStartLBA, (UInt16)m_uiNumOfSector, 
                                            m_uiNumOfBlock, m_uiNumOfTestCount, ref m_doOD_RD_Throughput);
                    if (ret != (int)Code.NO_ERR)
                    {
                        m_ErrLocation = (byte)ErrorLocationCodeSelected.OD_RD;

                        if (ret == (int)ReadDMAExt.ErrCode.DMAXFER_ERR)
                        { uiResultStatus = (UInt32)Code.READ_DMA_EXT_ERR; }
                        else if (ret == (int)ReadDMAExt.ErrCode.DRIVE_BUSY)
                        { uiResultStatus = (UInt32)Code.READ_DMA_EXT_BUSY; }
                        else { uiResultStatus = (UInt32)Code.DMA_TRANSFER_OTHER_ERR; }
                        return uiResultStatus;
                    }
                }

                // Write Test
                if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                {
                    ret = GetWriteThroughput(ulStartLBA, (UInt16)m_uiNumOfSector,
                                             m_uiNumOfBlock, m_uiNumOfTestCount,  ref m_doOD_WR_Throughput);
                    if (ret != (int)Code.NO_ERR)
                    {
                        m_ErrLocation = (byte)ErrorLocationCodeSelected.OD_WR;

                        // Write failures are classified with ReadDMAExt's error codes, and the
                        // same DMAXFER_ERR and DRIVE_BUSY values are mapped to the write statuses.
                        if (ret == (int)ReadDMAExt.ErrCode.DMAXFER_ERR)
                        { uiResultStatus = (UInt32)Code.WRITE_DMA_EXT_ERR; }
                        else if (ret == (int)ReadDMAExt.ErrCode.DRIVE_BUSY)
                        { uiResultStatus = (UInt32)Code.WRITE_DMA_EXT_BUSY; }
                        else { uiResultStatus = (UInt32)Code.DMA_TRANSFER_OTHER_ERR; }
                        return uiResultStatus;
                    }
                }
            }

            // ID Start LBA
            ulStartLBA = m_Hddinfo.MaxLBA - Math.Max(20480UL, (ulong)m_uiNumOfBlock * (ulong)m_uiNumOfSector) + 1;
            // The inner start LBA just computed reserves a window of at least 20480 sectors ending
            // at MaxLBA. With the defaults, 80 × 256 = 20480, so the start is MaxLBA − 20479 and
            // the last lap sector is MaxLBA. With 100 blocks the window is 25600 sectors and the
            // start is MaxLBA − 25599. With 40 blocks the window stays 20480 but a lap covers only
            // 10240 sectors, so it ends short of MaxLBA.
            if ((m_SelectedOperate & (byte)SelectedOperation.INNER) == (byte)SelectedOperation.INNER)
            {
                // Read Test
                if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                {
                    ret = GetReadThroughput(ulStartLBA, (UInt16)m_uiNumOfSector,
                                            m_uiNumOfBlock, m_uiNumOfTestCount,  ref m_doID_RD_Throughput);
                    if (ret != (int)Code.NO_ERR)
                    {
                        m_ErrLocation = (byte)ErrorLocationCodeSelected.ID_RD;
                        
                        if (ret == (int)ReadDMAExt.ErrCode.DMAXFER_ERR)
                        { uiResultStatus = (UInt32)Code.READ_DMA_EXT_ERR; }
                        else if (ret == (int)ReadDMAExt.ErrCode.DRIVE_BUSY)
                        { uiResultStatus = (UInt32)Code.READ_DMA_EXT_BUSY; }
                        else { uiResultStatus = (UInt32)Code.DMA_TRANSFER_OTHER_ERR; }
                        return uiResultStatus;
                    }
                }

                // Write Test
                if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                {
                    ret = GetWriteThroughput(ulStartLBA, (UInt16)m_uiNumOfSector, 
                                             m_uiNumOfBlock, m_uiNumOfTestCount,  ref m_doID_WR_Throughput);
                    if (ret != (int)Code.NO_ERR)
                    {
                        m_ErrLocation = (byte)ErrorLocationCodeSelected.ID_WR;

                        if (ret == (int)ReadDMAExt.ErrCode.DMAXFER_ERR)
                        { uiResultStatus = (UInt32)Code.WRITE_DMA_EXT_ERR; }
                        else if (ret == (int)ReadDMAExt.ErrCode.DRIVE_BUSY)
                        { uiResultStatus = (UInt32)Code.WRITE_DMA_EXT_BUSY; }
                        else { uiResultStatus = (UInt32)Code.DMA_TRANSFER_OTHER_ERR; }
                        return uiResultStatus;
                    }
                }
            }
            uiResultStatus = (UInt32)Code.NO_ERR;
            return uiResultStatus;
        }

        /// <summary>
        /// Times uiCount laps. Each lap is uiBlock consecutive DMA reads of uiNumOfSec sectors,
        /// block j starting at ulStartLBA + j × uiNumOfSec. The result is MB/s per lap in
        /// doThroughput. On a command error both loops stop and the error code is returned, leaving
        /// the failing lap and all later laps at zero.
        /// </summary>
        public int GetReadThroughput(ulong ulStartLBA, uint uiNumOfSec, uint uiBlock, uint uiCount, ref double[] doThroughput)
        {
            int ret = (int)ReadDMAExt.ErrCode.DMAXFER_OTHER_ERR;
            // A completed phase adds 0.2 to progress in total, spread evenly over its laps. With
            // 15 laps each lap adds about 0.0133.
            double acProgValueLap = (double)0.2 / uiCount;
            DateTime dt_S = new DateTime();
            DateTime dt_E = new DateTime();
            TimeSpan dT;
            ulong ulLBA;
            // The command object is disposed when the phase ends, including when the loops break
            // early.
            using (ReadDMAExt pReadDMAExt = new ReadDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, uiNumOfSec, ref m_alCommandLIst))
			{ 
				// The caller's array is replaced, so an array of a different length passed in is
				// discarded and results always have uiCount entries.
				doThroughput= new double [uiCount];

				// Measure MB/S
				for (int i = 0; i < uiCount; i++)
				{
					// An untimed one-sector read at the start LBA comes before each lap's timer
					// starts. Its return value is not checked.
					pReadDMAExt.IssueCommand(ulStartLBA, 1u);
					dt_S = DateTime.Now;
					for (int j = 0; j < uiBlock; j++)
					{
						ulLBA = (ulong)uiNumOfSec * (ulong)j;
						ret = pReadDMAExt.IssueCommand((ulStartLBA + ulLBA), uiNumOfSec);
						if (ret != (int)Code.NO_ERR) { break; }
					}
					// Only the block loop lies between the two timestamps. The message pump and
					// the 30 ms pause below are excluded from the measured time.
					dt_E = DateTime.Now;

					// The window message queue is pumped and the thread pauses 30 ms between laps,
					// outside the timed span.
					Application.DoEvents();
					Thread.Sleep(30);
					// The error check comes after the pause, so a failing lap still pumps messages
					// and waits before the phase ends.
					if (ret != (int)Code.NO_ERR) { break; }

					// The time is taken from DateTime.Now differences, so lap times are limited by
					// that clock's resolution. If both stamps are equal, the double division gives
					// positive infinity.
					dT = dt_E.Subtract(dt_S);
					// Each lap moves uiBlock x uiNumOfSec sectors of 512 bytes, so the numerator
					// is that byte count in MB; the default 80 x 256 gives 10.48576 (80 x 256 x
					// 512 = 10,485,760 bytes). Example: a lap of 0.1 s gives 104.9.
					doThroughput[i] = (double)((double)uiBlock * uiNumOfSec * 512 / 1000000 / dT.TotalSeconds);
					// Progress moves only for laps that completed without error.
					m_Progress += acProgValueLap;
				}
			} 
			// With at least one lap and one block, this is the result of the last read issued.
			return ret;
        }

        /// <summary>
        /// Same lap structure, timing and progress steps as GetReadThroughput, but the timed
        /// commands are DMA writes. The untimed single-sector command before each lap is still a
        /// read.
        /// </summary>
        public int GetWriteThroughput(ulong ulStartLBA, uint uiNumOfSec, uint uiBlock, uint uiCount, ref double[] doThroughput)
        {
            int ret = (int)ReadDMAExt.ErrCode.DMAXFER_OTHER_ERR;
            byte dmasingle_type = 0 ;
            double acProgValueLap = (double)0.2 / uiCount;
            DateTime dt_S = new DateTime();
            DateTime dt_E = new DateTime();
            TimeSpan dT;
            ulong ulLBA;
            using (WriteDMAExt pWriteDMAExt = new WriteDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, uiNumOfSec, dmasingle_type, ref m_alCommandLIst))
            {
				// Both command objects are nested in using blocks, so both are disposed on every
				// exit path, including an early break.
				using (ReadDMAExt pReadDMAExt = new ReadDMAExt(m_diTest, m_ptAtaIO, m_Hddinfo, uiNumOfSec, ref m_alCommandLIst))
				{ 
					doThroughput= new double [uiCount];
					
					for (int i = 0; i < uiCount; i++)
					{
						pReadDMAExt.IssueCommand(ulStartLBA, 1u);
						dt_S = DateTime.Now;
						for (int j = 0; j < uiBlock; j++)
						{
							ulLBA = (ulong)uiNumOfSec * (ulong)j;
							// Writes go to the same consecutive block addresses that the read
							// phase uses on the same side.
							ret = pWriteDMAExt.IssueCommand((ulStartLBA + ulLBA), uiNumOfSec);
							if (ret != (int)Code.NO_ERR) { break; }
						}
						dt_E = DateTime.Now;

						Application.DoEvents();
						Thread.Sleep(30);
						// As in the read path, the break follows the pause, and the lap that
						// failed keeps a throughput of zero.
						if (ret != (int)Code.NO_ERR) { break; }

						dT = dt_E.Subtract(dt_S);
						// The same numerator as the read path, computed from the block and
						// sector counts.
						doThroughput[i] = (double)((double)uiBlock * uiNumOfSec * 512 / 1000000 / dT.TotalSeconds);
						m_Progress += acProgValueLap;
					}
				}
            }
            return ret;
        }

        /// <summary>
        /// Fills Min, Max, Avg and Std for all four arrays, whether or not their phases were
        /// selected; unselected arrays yield zeros. Index 0 seeds min and max, so
        /// m_uiNumOfTestCount must be at least 1. The standard deviation is the population form
        /// (divides by N). For example, laps of 100, 110 and 120 give Avg 110, squared deviations
        /// 100 + 0 + 100 = 200, 200 / 3 ≈ 66.7 and SD ≈ 8.16.
        /// </summary>
        public void CalculateStatistics()
        {
            double[] ddAverage = new double[4];
            m_doOD_RD_Summary[(int)summary.Max] = (double)m_doOD_RD_Throughput[0];
            m_doOD_WR_Summary[(int)summary.Max] = (double)m_doOD_WR_Throughput[0];
            m_doID_RD_Summary[(int)summary.Max] = (double)m_doID_RD_Throughput[0];
            m_doID_WR_Summary[(int)summary.Max] = (double)m_doID_WR_Throughput[0];
            m_doOD_RD_Summary[(int)summary.Min] = (double)m_doOD_RD_Throughput[0];
            m_doOD_WR_Summary[(int)summary.Min] = (double)m_doOD_WR_Throughput[0];
            m_doID_RD_Summary[(int)summary.Min] = (double)m_doID_RD_Throughput[0];
            m_doID_WR_Summary[(int)summary.Min] = (double)m_doID_WR_Throughput[0];
            // A single pass updates min, max and the running sums, and lap 0 is compared against
            // itself harmlessly.
            for (int i = 0; i < m_uiNumOfTestCount; i++)
            {
                if (m_doOD_RD_Summary[(int)summary.Max] < m_doOD_RD_Throughput[i])
                m_doOD_RD_Summary[(int)summary.Max] = m_doOD_RD_Throughput[i];
                if (m_doOD_WR_Summary[(int)summary.Max] < m_doOD_WR_Throughput[i])
                m_doOD_WR_Summary[(int)summary.Max] = m_doOD_WR_Throughput[i];
                if (m_doID_RD_Summary[(int)summary.Max] < m_doID_RD_Throughput[i])
                m_doID_RD_Summary[(int)summary.Max] = m_doID_RD_Throughput[i];
                if (m_doID_WR_Summary[(int)summary.Max] < m_doID_WR_Throughput[i])
                m_doID_WR_Summary[(int)summary.Max] = m_doID_WR_Throughput[i];
                if (m_doOD_RD_Summary[(int)summary.Min] > m_doOD_RD_Throughput[i])
                m_doOD_RD_Summary[(int)summary.Min] = m_doOD_RD_Throughput[i];
                if (m_doOD_WR_Summary[(int)summary.Min] > m_doOD_WR_Throughput[i])
                m_doOD_WR_Summary[(int)summary.Min] = m_doOD_WR_Throughput[i];
                if (m_doID_RD_Summary[(int)summary.Min] > m_doID_RD_Throughput[i])
                m_doID_RD_Summary[(int)summary.Min] = m_doID_RD_Throughput[i];
                if (m_doID_WR_Summary[(int)summary.Min] > m_doID_WR_Throughput[i])
                m_doID_WR_Summary[(int)summary.Min] = m_doID_WR_Throughput[i];

                ddAverage[0] += m_doOD_RD_Throughput[i];
                ddAverage[1] += m_doOD_WR_Throughput[i];
                ddAverage[2] += m_doID_RD_Throughput[i];
                ddAverage[3] += m_doID_WR_Throughput[i];
            }
            double[] ddStd = new double[4];
            // Each sum is divided by the lap count, not by the number of laps that actually ran;
            // only completed measurements reach this point.
            m_doOD_RD_Summary[(int)summary.Avg] = (double)(ddAverage[0] / m_uiNumOfTestCount);
            m_doOD_WR_Summary[(int)summary.Avg] = (double)(ddAverage[1] / m_uiNumOfTestCount);
            m_doID_RD_Summary[(int)summary.Avg] = (double)(ddAverage[2] / m_uiNumOfTestCount);
            m_doID_WR_Summary[(int)summary.Avg] = (double)(ddAverage[3] / m_uiNumOfTestCount);
            // A second pass is needed because the deviations depend on the finished average.
            for (int i = 0; i < m_uiNumOfTestCount; i++)
            {
                ddStd[0] += (double)Math.Pow((m_doOD_RD_Throughput[i] - m_doOD_RD_Summary[(int)summary.Avg]), 2);
                ddStd[1] += (double)Math.Pow((m_doOD_WR_Throughput[i] - m_doOD_WR_Summary[(int)summary.Avg]), 2);
                ddStd[2] += (double)Math.Pow((m_doID_RD_Throughput[i] - m_doID_RD_Summary[(int)summary.Avg]), 2);
                ddStd[3] += (double)Math.Pow((m_doID_WR_Throughput[i] - m_doID_WR_Summary[(int)summary.Avg]), 2);
            }
            m_doOD_RD_Summary[(int)summary.Std] = (double)Math.Sqrt(ddStd[0] / m_uiNumOfTestCount);
            m_doOD_WR_Summary[(int)summary.Std] = (double)Math.Sqrt(ddStd[1] / m_uiNumOfTestCount);
            m_doID_RD_Summary[(int)summary.Std] = (double)Math.Sqrt(ddStd[2] / m_uiNumOfTestCount);
            m_doID_WR_Summary[(int)summary.Std] = (double)Math.Sqrt(ddStd[3] / m_uiNumOfTestCount);

        }

        /// <summary>
        /// Each selected phase fails if any single lap is strictly below its side's criterion. A
        /// lap exactly equal to it passes. For example, with Criteria_OD 100, an OD lap of 99.9
        /// fails. The first failing lap breaks out of the lap loop, so the remaining laps are not
        /// checked.
        /// </summary>
        public uint JudgeMeasurementResult()
        {
            uint uiResultStatus = (uint)Code.NO_ERR;
            // The loop walks laps first and phases second, so the failing lap found is the
            // earliest one across all selected phases.
            for (int i = 0; i < m_uiNumOfTestCount; i++)
            {
                if ((m_SelectedOperate & (byte)SelectedOperation.OUTER) == (byte)SelectedOperation.OUTER)
                {
                    // Each if applies only to the if nested right after it. The bit tests choose
                    // which arrays are checked against which criterion.
                    if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                        if (m_doOD_RD_Throughput[i] < Criteria_OD)
                        {
                            uiResultStatus = (uint)Code.MEASUREMENT_FAIL;
                            break;
                        }
                    if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                        if (m_doOD_WR_Throughput[i] < Criteria_OD)
                        {
                            uiResultStatus = (uint)Code.MEASUREMENT_FAIL;
                            break;
                        }
                }
                if ((m_SelectedOperate & (byte)SelectedOperation.INNER) == (byte)SelectedOperation.INNER)
                {
                    if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                        if (m_doID_RD_Throughput[i] < Criteria_ID)
                        {
                            uiResultStatus = (uint)Code.MEASUREMENT_FAIL;
                            break;
                        }
                    if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                        if (m_doID_WR_Throughput[i] < Criteria_ID)
                        {
                            uiResultStatus = (uint)Code.MEASUREMENT_FAIL;
                            break;
                        }
                }
            }
            return uiResultStatus;
        }

        /// <summary>
        /// Returns one indented sentence per failing side and command, and an empty builder when
        /// m_ErrLocation is NO_ERR.
        /// </summary>
        public StringBuilder GetErrorLocationLog()
        {
            StringBuilder strErrorLocase = new StringBuilder();
            switch (m_ErrLocation)
            {
                case (byte)ErrorLocationCodeSelected.OD_RD:
                    strErrorLocase.Append("      Read failure was found in outer side of disk.\r\n");
                    break;
                case (byte)ErrorLocationCodeSelected.OD_WR:
                    strErrorLocase.Append("      Write failure was found in outer side of disk.\r\n");
                    break;
                case (byte)ErrorLocationCodeSelected.ID_RD:
                    strErrorLocase.Append("      Read failure was found in inner side of disk.\r\n");
                    break;
                case (byte)ErrorLocationCodeSelected.ID_WR:
                    strErrorLocase.Append("      Write failure was found in inner side of disk.\r\n");
                    break;
            }
            return strErrorLocase;
        }

        /// <summary>
        /// Tables indented by five spaces, emitted only for NO_ERR and MEASUREMENT_FAIL. Every
        /// other status gives an empty builder, so the standard log then carries only the location
        /// line.
        /// </summary>
        public StringBuilder GetSustaineLogForSTD()
        {
            StringBuilder strTestStatus = new StringBuilder();
            switch (uiResultStatus)
            {
                case (uint)Code.NO_ERR:
                case (uint)Code.MEASUREMENT_FAIL:
                    strTestStatus.Append(GetTestLog(5));
                    strTestStatus.Append("\r\n");
                    strTestStatus.Append(GetSummaryLog(5));
                    break;
            }
            return strTestStatus;
        }

        /// <summary>
        /// Unindented tables for a completed measurement. Otherwise it writes one line per status,
        /// preceded by the location line for DMA failures and followed by GetCommandHistoryLast5's
        /// text for command-level failures.
        /// </summary>
        public StringBuilder GetSustaineLog()
        {
            StringBuilder strTestStatus = new StringBuilder();
            switch (uiResultStatus)
            {
                case (UInt32)Code.NO_ERR:
                case (UInt32)Code.MEASUREMENT_FAIL:
                    strTestStatus.Append(GetTestLog(0));
                    strTestStatus.Append("\r\n");
                    strTestStatus.Append(GetSummaryLog(0));
                    break;

                // For these five DMA statuses, the location line is appended ahead of the failure
                // message.
                case (UInt32)Code.DMA_TRANSFER_OTHER_ERR:
                    strTestStatus.Append(GetErrorLocationLog() + "\r\n");
                    strTestStatus.Append("      DMA Transfer other failure.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.READ_DMA_EXT_ERR:
                    strTestStatus.Append(GetErrorLocationLog() + "\r\n");
                    strTestStatus.Append("      Read DMA command failure.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.READ_DMA_EXT_BUSY:
                    strTestStatus.Append(GetErrorLocationLog() + "\r\n");
                    strTestStatus.Append("      Read DMA command busy.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.WRITE_DMA_EXT_ERR:
                    strTestStatus.Append(GetErrorLocationLog() + "\r\n");
                    strTestStatus.Append("      Write DMA command failure.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.WRITE_DMA_EXT_BUSY:
                    strTestStatus.Append(GetErrorLocationLog() + "\r\n");
                    strTestStatus.Append("      Write DMA command busy.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.PARAMETER_CHANGE_ERR:
                    strTestStatus.Append("      Parameter change failure.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.SET_FEATURE_ERR:
                    strTestStatus.Append("      Set feature command failure.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                case (UInt32)Code.SET_FEATURE_BUSY:
                    strTestStatus.Append("      Set feature command busy.\r\n");
                    strTestStatus.Append(GetCommandHistoryLast5());
                    break;
                // Busy and unsupported-model statuses carry a message but no command history.
                case (UInt32)Code.DRIVE_BUSY:
                    strTestStatus.Append("      Can not issue command. Drive status is busy\r\n");
                    break;
                case (UInt32)Code.DIFF_MODEL_ERR:
                    strTestStatus.Append("      This step does not support the target drive.\r\n");
                    break;
            }
            return strTestStatus;
        }

        /// <summary>
        /// Builds a table with one column per lap and one row per selected phase, prefixed by ident
        /// spaces. Each lap column is six characters wide, matching the "-----+" separator.
        /// </summary>
        public StringBuilder GetTestLog(int ident)
        {
            StringBuilder strLog = new StringBuilder();
            StringBuilder strLine = new StringBuilder();
            string strId = "";
            // ident is the indent width: 5 for the standard log and 0 for the full log.
            for (int j = 0; j < ident; j++) { strId += " "; }
            strLine.Append(strId + " +----+-------+");
            for (int i = 0; i < m_uiNumOfTestCount; i++) { strLine.Append("-----+"); }
            strLine.Append("\r\n");

            strLog.Append(strId + " [ Each Test Result (MB/s) ]");
            strLog.Append("\r\n" + strLine);
            strLog.Append(strId + " |    |       |");
            // Lap headers are right-aligned in three characters plus two spaces and a bar. For
            // example, lap 1 prints as "  1  |", six characters, the same width as a border cell.
            for (int i = 0; i < m_uiNumOfTestCount; i++) { strLog.Append(string.Format("{0,3}", (i + 1).ToString()) + "  |"); }
            strLog.Append("\r\n" + strLine);
            if ((m_SelectedOperate & (byte)SelectedOperation.OUTER) == (byte)SelectedOperation.OUTER)
            {
                if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                {
                    strLog.Append(strId + " | OD | Read  |");
                    // Values print with one decimal, right-aligned in five characters. For
                    // example, 104.857 becomes "104.9" and 12.34 becomes " 12.3".
                    for (int i = 0; i < m_uiNumOfTestCount; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doOD_RD_Throughput[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
                if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                {
                    strLog.Append(strId + " | OD | Write |");
                    for (int i = 0; i < m_uiNumOfTestCount; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doOD_WR_Throughput[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
            }
            if ((m_SelectedOperate & (byte)SelectedOperation.INNER) == (byte)SelectedOperation.INNER)
            {
                if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                {
                    strLog.Append(strId + " | ID | Read  |");
                    for (int i = 0; i < m_uiNumOfTestCount; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doID_RD_Throughput[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
                if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                {
                    strLog.Append(strId + " | ID | Write |");
                    for (int i = 0; i < m_uiNumOfTestCount; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doID_WR_Throughput[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
            }
            return strLog;
        }

        /// <summary>
        /// Builds one row per selected phase with the four summary cells in enum order, under a
        /// fixed four-column heading.
        /// </summary>
        public StringBuilder GetSummaryLog(int ident)
        {
            StringBuilder strLog = new StringBuilder();
            StringBuilder strLine = new StringBuilder();
            string strId = "";
            for (int j = 0; j < ident; j++) { strId += " "; }
            strLine.Append(strId + " +----+-------+");
            // The separator width follows the summary array length, which is four here. It matches
            // the hard-coded heading only while the arrays keep four entries, as DecodeBinFile
            // restores them from the stored length.
            for (int i = 0; i < m_doOD_RD_Summary.Length; i++) { strLine.Append("-----+"); }
            strLine.Append("\r\n");
            strLog.Append(strId + " [ Summary ]\r\n");
            // The heading names Min, Max, Ave, SD must stay in the order of the summary enum
            // indices printed below.
            strLog.Append(strId + " +----+-------+-----+-----+-----+-----+\r\n");
            strLog.Append(strId + " |    |       | Min | Max | Ave | SD  |\r\n");
            strLog.Append(strId + " +----+-------+-----+-----+-----+-----+\r\n");

            if ((m_SelectedOperate & (byte)SelectedOperation.OUTER) == (byte)SelectedOperation.OUTER)
            {
                if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                {
                    strLog.Append(strId + " | OD | Read  |");
                    for (int i = 0; i < m_doOD_RD_Summary.Length; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doOD_RD_Summary[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
                if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                {
                    strLog.Append(strId + " | OD | Write |");
                    for (int i = 0; i < m_doOD_WR_Summary.Length; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doOD_WR_Summary[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
            }
            if ((m_SelectedOperate & (byte)SelectedOperation.INNER) == (byte)SelectedOperation.INNER)
            {
                if ((m_SelectedOperate & (byte)SelectedOperation.READ) == (byte)SelectedOperation.READ)
                {
                    strLog.Append(strId + " | ID | Read  |");
                    for (int i = 0; i < m_doID_RD_Summary.Length; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doID_RD_Summary[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
                if ((m_SelectedOperate & (byte)SelectedOperation.WRITE) == (byte)SelectedOperation.WRITE)
                {
                    strLog.Append(strId + " | ID | Write |");
                    for (int i = 0; i < m_doID_WR_Summary.Length; i++) { strLog.Append(string.Format("{0,5:##0.0}", m_doID_WR_Summary[i]) + "|"); }
                    strLog.Append("\r\n" + strLine);
                }
            }
            return strLog;
        }

        /// <summary>
        /// Save Log file
        /// </summary>
        public override void SaveBinaryLog()
        {
			uint uiRev = 0;
            BinaryLogFile pBinaryLogFile = new BinaryLogFile();
            // The log file is chosen by the drive info and the port number.
            int iHead = (int)m_ptAtaIO.bPortNum;

            FileStream stream = (FileStream)pBinaryLogFile.Open(m_Hddinfo, iHead, true);
            // Sizes are measured from the position before the header, so the header bytes are
            // included in both lHeadSize and lOffset.
            long lBgPos = stream.Position;

            long lOffset = 0;
            long lHeadSize = 16;

            // The step ID 0xF0F9 tags the record. The offset and head size are provisional until
            // SaveLogHeaderUpDate rewrites them.
            pBinaryLogFile.SaveLogHeader((UInt32)lOffset, (UInt32)NorteVexStepInfo.STEP_CHECK_SUSTAINED_TRANSFER_RATE_SELECTED, uiRev, (UInt32)lHeadSize, stream);

            pBinaryLogFile.WriteByte(m_Status, stream);
            pBinaryLogFile.WriteByte(m_StepResult.TestStopFlag, stream);
            pBinaryLogFile.WriteDateTime(m_StepResult.TestStartTime, stream);
            pBinaryLogFile.WriteDateTime(m_StepResult.TestEndTime, stream);
            pBinaryLogFile.WriteByte((byte)rslt, stream);
            // ErrCodeOption is parsed as hex into 16 bits. "0000" stores 0, and a four-digit
            // failure code such as step digits plus "E0" fits exactly.
            pBinaryLogFile.WriteUInt16(Convert.ToUInt16(m_StepResult.ErrCodeOption, 16), stream);
            pBinaryLogFile.WriteUInt32(uiResultStatus, stream);
            pBinaryLogFile.WriteStrToChars(m_StepNameDisplay, 30, stream);

            // lHeadSize now covers the header plus every fixed field up to the step name.
            lHeadSize = stream.Position - lBgPos;

            // A constant 24 is stored as the size of the next block. DecodeBinFile reads it into
            // uiSizeAll.
            uint uiSizeNext = (uint)24;
            pBinaryLogFile.WriteUInt32(uiSizeNext, stream);
            pBinaryLogFile.WriteDoubleToUInt64(Criteria_OD, 2, stream);
            pBinaryLogFile.WriteDoubleToUInt64(Criteria_ID, 2, stream);

            pBinaryLogFile.WriteUInt32(m_uiNumOfBlock, stream);
            pBinaryLogFile.WriteUInt32(m_uiNumOfSector, stream);
            pBinaryLogFile.WriteUInt32(m_uiNumOfTestCount, stream);

            pBinaryLogFile.WriteByte(m_bParameter, stream);

            // All four arrays are interleaved per lap and are written whether or not their phase
            // was selected. This depends on SetParameters or DecodeBinFile having given each of
            // them m_uiNumOfTestCount entries.
            for (int i = 0; i < m_uiNumOfTestCount; i++)
            {
                pBinaryLogFile.WriteDoubleToUInt64(m_doOD_RD_Throughput[i], 2, stream);
                pBinaryLogFile.WriteDoubleToUInt64(m_doOD_WR_Throughput[i], 2, stream);
                pBinaryLogFile.WriteDoubleToUInt64(m_doID_RD_Throughput[i], 2, stream);
                pBinaryLogFile.WriteDoubleToUInt64(m_doID_WR_Throughput[i], 2, stream);
            }

            // The summary length is stored first, so the reader can size its arrays before reading
            // the interleaved cells.
            pBinaryLogFile.WriteUInt32((uint)m_doOD_RD_Summary.Length, stream);
            for (int i = 0; i < m_doOD_RD_Summary.Length; i++)
            {
                pBinaryLogFile.WriteDoubleToUInt64(m_doOD_RD_Summary[i], 2, stream);
                pBinaryLogFile.WriteDoubleToUInt64(m_doOD_WR_Summary[i], 2, stream);
                pBinaryLogFile.WriteDoubleToUInt64(m_doID_RD_Summary[i], 2, stream);
                pBinaryLogFile.WriteDoubleToUInt64(m_doID_WR_Summary[i], 2, stream);
            }

            pBinaryLogFile.WriteByte(m_ErrLocation, stream);


            // The command list count comes first, then each two-dimensional byte array, matching
            // the loop in DecodeBinFile.
            pBinaryLogFile.WriteUInt32((uint)m_alCommandLIst.Count, stream);
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                byte[,] Command = (byte[,])m_alCommandLIst[i];
                pBinaryLogFile.WriteByteOfTwoDimensions(Command, stream);
            }

            // The total record length from the start position goes into the rewritten header,
            // together with the head size measured earlier.
            lOffset = stream.Position - lBgPos;
            pBinaryLogFile.SaveLogHeaderUpDate((UInt32)lOffset, (UInt32)NorteVexStepInfo.STEP_CHECK_SUSTAINED_TRANSFER_RATE_SELECTED, uiRev, (UInt32)lHeadSize, stream);


            // The stream is closed only on this normal path.
            stream.Close();
        }

        /// <summary>
        /// Decode Log file
        /// </summary>
        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint ret = 0;
            BinaryLogFile pBinaryLogFile = new BinaryLogFile();

            // The size check is made once, up front. Variable-length parts such as the lap arrays
            // and the command list are sized from counts read inside the record.
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                m_Status = pBinaryLogFile.ReadByte(fs);
                m_StepResult.TestStopFlag =pBinaryLogFile.ReadByte(fs);
                m_StepResult.TestStartTime = pBinaryLogFile.ReadDateTime(fs);
                m_StepResult.TestEndTime = pBinaryLogFile.ReadDateTime(fs);
                m_iRsltCode = pBinaryLogFile.ReadByte(fs);
                // The code is reformatted as four hex digits. A stored 0 comes back as "0000", the
                // same text a pass produced.
                m_StepResult.ErrCodeOption = pBinaryLogFile.ReadUInt16(fs).ToString("X4");
                uiResultStatus = pBinaryLogFile.ReadUInt32(fs);
                m_StepNameDisplay = pBinaryLogFile.ReadCharsToStr(30, fs);

                // This overwrites uiSizeAll with the stored next-block size, after the up-front
                // length check has already used the passed value.
                uiSizeAll = pBinaryLogFile.ReadUInt32(fs);
                Criteria_OD = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                Criteria_ID = pBinaryLogFile.ReadUint64ToDouble(2, fs);

                
                m_uiNumOfBlock = pBinaryLogFile.ReadUInt32(fs);
                m_uiNumOfSector = pBinaryLogFile.ReadUInt32(fs);
                m_uiNumOfTestCount = pBinaryLogFile.ReadUInt32(fs);
                m_bParameter = pBinaryLogFile.ReadByte(fs);

                // Arrays are reallocated from the stored lap count, so the per-lap loops and the
                // text tables work on a decoded record.
                m_doOD_RD_Throughput = new double[m_uiNumOfTestCount];
                m_doOD_WR_Throughput = new double[m_uiNumOfTestCount];
                m_doID_RD_Throughput = new double[m_uiNumOfTestCount];
                m_doID_WR_Throughput = new double[m_uiNumOfTestCount];
                for (int i = 0; i < m_uiNumOfTestCount; i++)
                {
                    m_doOD_RD_Throughput[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                    m_doOD_WR_Throughput[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                    m_doID_RD_Throughput[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                    m_doID_WR_Throughput[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                }

                // The summary length comes from the record, and all four summary arrays take that
                // same length.
                m_doOD_RD_Summary = new double[(int)pBinaryLogFile.ReadUInt32(fs)];
                m_doOD_WR_Summary = new double[m_doOD_RD_Summary.Length];
                m_doID_RD_Summary = new double[m_doOD_RD_Summary.Length];
                m_doID_WR_Summary = new double[m_doOD_RD_Summary.Length];
                for (int i = 0; i < m_doOD_RD_Summary.Length; i++)
                {
                    m_doOD_RD_Summary[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                    m_doOD_WR_Summary[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                    m_doID_RD_Summary[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                    m_doID_WR_Summary[i] = pBinaryLogFile.ReadUint64ToDouble(2, fs);
                }

                m_ErrLocation = pBinaryLogFile.ReadByte(fs);


                // Decoded commands are added to m_alCommandLIst after any entries it already
                // holds.
                int iRow = (int)pBinaryLogFile.ReadUInt32(fs);
                for (int i = 0; i < iRow; i++)
                {
                    byte[,] Command = pBinaryLogFile.ReadByteOfTwoDimensions(fs);
                    m_alCommandLIst.Add(Command);
                }
            }

            return ret;
        }

        #region Definitions
        /// <summary>Byte appended to ErrCodeOption for each result status (the same bytes
        /// CheckSustainedTransferRate appends).</summary>
        protected enum L10_Errcode : ushort
        {
            /// <summary>
            /// 0x00 is the pass value. On failure only the low byte is formatted, as two hex
            /// digits, after the step number.
            /// </summary>
            NO_ERROR = 0x00,
            READ_DMA_EXT_ERR = 0x01,
            WRITE_DMA_EXT_ERR = 0x04,
            SET_FEATURE_ERR = 0x1F,
            READ_DMA_EXT_BUSY = 0x41,
            WRITE_DMA_EXT_BUSY = 0x44,
            SET_FEATURE_BUSY = 0x5F,
            DMA_TRANSFER_OTHER_ERR = 0x80,
            PARAMETER_CHANGE_ERR = 0x81,
            MEASUREMENT_FAIL = 0xE0,
            DIFF_MODEL_ERR = 0xF0,
            DRIVE_BUSY = 0xF2,
        }

        /// <summary>DeviceInit result for a drive that stayed busy.</summary>
        protected enum DIErrCode
        {
            DI_TIMEOUT_ERR = 2,
        }

        protected enum NorteVexStepInfo : uint
        {
            /// <summary>
            /// The same ID is set as ErrorStepCode at the start of a run and tags both header
            /// writes in SaveBinaryLog.
            /// </summary>
            STEP_CHECK_SUSTAINED_TRANSFER_RATE_SELECTED = 0xF0F9,
        }

        /// <summary>Products whose write cache is set through the vendor command.</summary>
        protected enum ProductTypeList
        {
            ATA_HDD = PRODUCT_TORBETIX,
        }

        /// <summary>SATA signalling speed (IDENTIFY word 76): 1 is Gen1, 1.5 Gb/s.</summary>
        protected enum ATASpeed
        {
            ATA_SPEED_140 = 1,
        }

        /// <summary>Model types PL10Type1..31 of the product table.</summary>
        protected enum ModelTypeList
        {
            /// <summary>
            /// Each of these model types, when listed in CheckAndSetDeviceConfiguration, skips the
            /// vendor feature command.
            /// </summary>
            PL10Type3 = 3, PL10Type4 = 4, PL10Type5 = 5, PL10Type7 = 7, PL10Type9 = 9,
            PL10Type10 = 10, PL10Type11 = 11, PL10Type12 = 12, PL10Type13 = 13, PL10Type14 = 14,
            PL10Type15 = 15, PL10Type16 = 16, PL10Type17 = 17, PL10Type19 = 19, PL10Type20 = 20,
            PL10Type24 = 24, PL10Type27 = 27, PL10Type29 = 29, PL10Type30 = 30, PL10Type31 = 31,
        }
        #endregion
    }
}
