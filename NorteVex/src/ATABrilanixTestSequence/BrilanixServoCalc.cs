/*
 * Measures the PES of each disk head through vendor ATA commands and fills ServoCalcDat records
 * with RRO, NRRO, stability, extreme, average and FFT figures. A setup call, ParameterInitialize
 * or SetMesurmentParameter, must come first. It sets the head range and reads the spindle speed
 * and sectors per revolution from the drive. Through SetCriteria it also picks the seek criteria,
 * entry offset, memory device and ECC option for the firmware generation, category and model. The
 * two result builders then loop over heads, and in the detailed variant over up to three cylinders
 * and both heads. Each measurement captures 100 revolutions of raw dumps in special or default
 * mode, turns each 16-byte servo entry into a signed sample, orders the samples by sector and
 * passes them to ServoCalculation. Almost all state sits in instance fields shared by these calls,
 * so the criteria, counts and flags in force at each step depend on which calls ran before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.HDDTestSequence;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATACommands;
using NorteVexDirectIO;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Class containing Brilanix calibration tests
    /// </summary>
    public sealed class BrilanixServoCalc : ATABrilanixTests
    {
        /// <summary>
        /// Category codes compared with HDDInfoStruct.Category. The branches below also test
        /// category 8 as a bare number, alongside these two named values.
        /// </summary>
        private enum TargetCategory
        {
            AVP = 1,
            TAV2 = 2,
        }

        /// <summary>
        /// Model codes are tested only when GetPhysicalDataParam chooses between the zone-format
        /// query and the physical-parameter query. Code 1 here is the same ModelType value 0x01
        /// that many other branches single out on its own.
        /// </summary>
        private enum TargetModelType
        {
            AVP3 = 1,
            L689 = 2,
            L689_SED = 3,
            L689_SMT = 4,
        }

        /// <summary>
        /// Results of the servo measurement: the command results (a device fault reads as
        /// STATUS_ERROR), then the measurement's own failures.
        /// </summary>
        private enum EN_STS
        {
            /// <summary>
            /// PASS and DF_ERROR reuse the ATAStatus values, so command results and these codes
            /// compare directly. The two codes after them are produced here and translated into
            /// record status words by the error-result filler.
            /// </summary>
            PASS = (int)ATAStatus.STATUS_IDLE,
            DF_ERROR = (int)ATAStatus.STATUS_ERROR,
            MODEL_ERR = 0x100,
            DFT_SELFTEST_FAIL = 0x101,
        }

        /// <summary>
        /// Return codes of the SPC add routines. These routines start at DF_ERROR and switch to
        /// PASS only after every check on the dump has passed.
        /// </summary>
        private enum enSts
        {
            PASS = (int)EN_STS.PASS,
            DF_ERROR = (int)EN_STS.DF_ERROR,
        }

        /// <summary>
        /// Compared with the inner loop index of the detailed measurement. Index 0 selects the read
        /// head, and any other index selects the write head.
        /// </summary>
        private enum EN_HEAD
        {
            READ_HEAD = 0,
        }

        private enum EN_DATA_INDEX
        {
            /// <summary>
            /// Table identifier handed to the reserved-area reader when GetHealthRecord fetches its
            /// data.
            /// </summary>
            HEALTH_RECORD = (int)CReservedArea.Globals.FirmewareLogTable.HLR1_TABLE_ID,
        }

        /// <summary>
        /// Subcommand codes for the servo misc command. On generation-1 firmware the get code saves
        /// the current setting before the filter is switched off, and the set code writes it back.
        /// </summary>
        private const byte GETMISCSETTING = 0x01;
        private const byte SETMISCSETTING = 0x00;
        /// <summary>
        /// These selectors are public, writable bytes. SetCriteria, ChangePeakFilterSPC and the add
        /// routines all compare against them, so changing one changes the branch every later call
        /// takes. FILTER_ON is 0 and FILTER_OFF is 1.
        /// </summary>
        public byte READ_HEAD = 0x00;
        public  byte WRITE_HEAD = 0x01;
        public  byte FILTER_OFF = 0x01;
        public byte FILTER_ON = 0x00;
        public byte SPECIAL_OFF = 0x00;
        public byte SPECIAL_ON = 0x01;
        /// <summary>
        /// Current filter and head choice. SetCriteria reads them, and both result fillers copy
        /// them into every ServoCalcDat.
        /// </summary>
        private byte m_bPeakFilter = 0x00;
        private byte m_bHeadPosition = 0x00;
        /// <summary>
        /// Memory device code passed to every read-from-memory command. SetCriteria sets it per
        /// category and model.
        /// </summary>
        private byte m_bRdMemDevice = 0x00;
        /// <summary>
        /// True routes measurements through the special-mode commands, and false through the
        /// default-mode dump. SetCriteria also branches on it, so it must hold the intended value
        /// before criteria are computed.
        /// </summary>
        private bool m_SpecialFlag = false;       
        /// <summary>
        /// Word addresses and masks for the peak-filter switch. Mask 1 is ANDed into the word to
        /// turn the filter off, and mask 2 is ORed in to turn it on.
        /// </summary>
        private uint m_PeakFilterAddr1 = 0;
        private uint m_PeakFilterAddr2 = 0;
        private uint m_PeakFilterMask1 = 0;
        private uint m_PeakFilterMask2 = 0;
        /// <summary>
        /// ECC option and step value, passed unchanged to every special-mode seek-and-dump command.
        /// </summary>
        private byte m_WithSysECC = 0x00;
        private byte m_mStep = 0x00;
        //Measurement Test
        private byte m_StartHead = 0x00;
        /// <summary>
        /// Heads are measured from m_StartHead up to, but not including, m_LastHead.
        /// </summary>
        private byte m_LastHead = 0x00;
        private byte m_byHead = 0x00;
        /// <summary>
        /// Cylinder for the current capture. The detailed routine overwrites it for each point and
        /// may move it inward.
        /// </summary>
        private uint m_uiCylinder = 0x00;
        /// <summary>
        /// m_bSeekCriteria goes with every data-capture dump. m_bDefaultSeekCriteria goes only with
        /// the setup dump that starts each special-mode reader.
        /// </summary>
        private byte m_bSeekCriteria = 0x00;
        private byte m_bDefaultSeekCriteria = 0x00;
        /// <summary>
        /// Byte offset, inside each 16-byte servo entry, of the position value. SetCriteria sets
        /// it, and the default-mode add routine overwrites it.
        /// </summary>
        private int m_iPosStartPoint = 0;
        //for DFT
        private uint m_uiRpm = 0x00;
        private uint m_uiSecCount = 0x00;
        /// <summary>
        /// Revolutions captured one at a time (m_byNumRev) and in one long capture of at least 2048
        /// samples (m_byNumRev2048).
        /// </summary>
        private byte m_byNumRev = 0x00;
        private byte m_byNumRev2048 = 0x00;
        /// <summary>
        /// Total sample count and FFT length handed to ServoCalculation. The result builders set
        /// both before measuring.
        /// </summary>
        private int m_iNumOfSmp = 0x00;
        private int m_iFFTNumOfSump = 0x00;
        //for FFT
        private uint m_TargetCyl = 0x00;
        private uint m_TargetPES = 0x00;
        //for Result
        private double m_doRro = 0.00;
        private double m_doNRro = 0.00;
        private double m_doDiskShift = 0.00;
        private double m_doStd = 0.00;
        private Int16 m_sMax = 0;
        private Int16 m_sMin = 0;
        private double m_doAve = 0.00;
        /// <summary>
        /// Ten rows of two values, as returned by GetFFTTopValues. The self-test compares the
        /// second value of row 0 with the stability figure.
        /// </summary>
        private double[,] m_FftMagnPeak = null;
        /// <summary>
        /// Misc setting saved when generation-1 firmware turns the filter off, and written back
        /// when it turns the filter on.
        /// </summary>
        private byte PublicSetting = 0x00;
        /// <summary>
        /// Some paths overwrite this message and others append to it, so after a run it may hold
        /// only the most recent failure text.
        /// </summary>
        private string m_strErrorMsg = "";
        
        /// <summary>
        /// Collects the calculation log of every successful measurement. Nothing in this class
        /// clears it.
        /// </summary>
        System.Text.StringBuilder DebugLog = new System.Text.StringBuilder();

        /// <summary>
        /// Gets/sets Special mode.
        /// </summary>
        public bool bSpecialFlag
        {
            get
            {
                return m_SpecialFlag;
            }
            set
            {
                m_SpecialFlag = value;
            }
        }
        /// <summary>
        /// Gets the Rpm.
        /// </summary>
        public uint uiRpm
        {
            get
            {
                return m_uiRpm;
            }
        }
        /// <summary>
        /// Gets the sector count.
        /// </summary>
        public uint uiSecCount
        {
            get
            {
                return m_uiSecCount;
            }
        }
        /// <summary>
        /// Gets/sets sampling number.
        /// </summary>
        public byte byNumRev
        {
            get
            {
                return m_byNumRev;
            }
            // A value set here sizes the sample buffers in the result builders. Each measurement
            // rewrites it: first to 100 minus the long-capture count, then back to 100 before
            // converting data.
            set
            {
                m_byNumRev = value;
            }
        }
        /// <summary>
        /// Gets/sets the revolution count for 2048 samples.
        /// </summary>
        public byte byNumRev2048
        {
            get
            {
                return m_byNumRev2048;
            }
            set
            {
                m_byNumRev2048 = value;
            }
        }
        /// <summary>
        /// Gets/sets spectrum split number.
        /// </summary>
        public int iNumOfSampling
        {
            get
            {
                return m_iNumOfSmp;
            }
            set
            {
                // Both result builders recompute this from sector count times revolutions, so a
                // value set here lasts only until one of them runs.
                m_iNumOfSmp = value;
            }
        }
        /// <summary>
        /// Gets/sets FFT split number.
        /// </summary>
        public int iFFTNumOfSampling
        {
            get
            {
                return m_iFFTNumOfSump;
            }
            set
            {
                // Both result builders set this to 0x800 before measuring.
                m_iFFTNumOfSump = value;
            }
        }
        /// <summary>
        /// Constructor of Brilanix ATA command.
        /// </summary>
        public BrilanixServoCalc(DirectIO aioVal,  PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            // This constructor leaves the command list field as the base class holds it. Every
            // command object created later receives that field by reference.
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
        }
        /// <summary>
        /// Constructor of Brilanix ATA command.
        /// </summary>
        public BrilanixServoCalc(DirectIO aioVal,  PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            // The caller's list is kept, so every command object built by this instance is handed
            // that same list.
            m_alCommandLIst = alCommandList;
        }

        /// <summary>
        /// Exchanges two doubles through their references.
        /// </summary>
        private static void SwapDoRef(ref double x, ref double y)
        {
            double tmp = x;
            x = y;
            y = tmp;
        }
        /// <summary>
        /// Gets the debug log.
        /// </summary>
        public StringBuilder GetDebugLog()
        {
            // Returns the live builder rather than a copy, so later appends are visible through
            // it.
            return DebugLog;
        }

        /// <summary>
        /// Change Special Mode ON
        /// </summary>
        public int SpecialModeON()
        {
            int sts = 0;
            // The flag is raised before SetCriteria so the special-mode branch is taken. It stays
            // raised even if the mode-change command then fails.
            m_SpecialFlag = true;
            SetCriteria(m_bPeakFilter, m_bHeadPosition);
            SPC_ModeChange SPC_ModeChange_cmd = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            // Argument 1 requests special mode and 0 requests normal mode. A non-zero result is
            // returned as is, after the error message is set.
            sts = SPC_ModeChange_cmd.IssueCommand(0x01);
            if (sts != 0)
            {
                m_strErrorMsg = "      SPECIAL MODE CHANGE ERROR!";
            }
            return sts;
        }
    
        /// <summary>
        /// Change Special Mode OFF
        /// </summary>
        public int SpecialModeOFF()
        {
            int sts = 0;
            // SetCriteria is not called here, so the seek criteria keep their special-mode values
            // until the next SetCriteria call.
            m_SpecialFlag = false;
            SPC_ModeChange SPC_ModeChange_cmd = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            sts = SPC_ModeChange_cmd.IssueCommand(0x00);
            if (sts != 0)
            {
                m_strErrorMsg = "      NOMAL MODE CHANGE ERROR!";
            }
            return sts;
        }
        /// <summary>
        /// Sets PeakFilter 
        /// </summary>
        /// <param name="bSwicht">On/off</param>
        public void ChangePeakFilterSPC(byte bSwicht)
        {
            // The word read back is built from the sector-count register as the low byte and the
            // sector-number register as the high byte.
            ushort usChgData = 0;
            SPC_ModeChange SPC_ModeChange_cmd = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            if (bSwicht == FILTER_OFF)
            {
                // Generation-1 firmware switches the filter through the servo misc command instead
                // of patching memory, and returns before the address path.
                if (m_Hddinfo.FirmwareGeneration == 1)
                {
                    SPC_ServoMisc SPC_ServoMisc_cmd = new SPC_ServoMisc(m_diTest, m_ptAtaIO, m_Hddinfo);
                    ushort[] result = new ushort[4];
                    // The first word of the information block is saved as PublicSetting for the
                    // filter-on call to restore. A filter-on call that runs before any filter-off
                    // call writes back the initial value 0.
                    SPC_ServoMisc_cmd.IssueCommand(GETMISCSETTING, 0x00);
                    result = SPC_ModeChange_cmd.GetInformationBlock();
                    PublicSetting = (byte)result[0x00];
                    // Subcommand 0x08 with argument 0 is what this path sends to turn the filter
                    // off.
                    SPC_ServoMisc_cmd.IssueCommand(0x08, 0x00);
                    return;
                }

                // Only ModelType 1 or the AVP category patch memory. Other drives leave this
                // method without sending any command.
                if (m_Hddinfo.ModelType == 0x01 || m_Hddinfo.Category == (int)TargetCategory.AVP)
                {
                    // Addresses are refreshed only on the filter-off path. The filter-on branch
                    // reuses whatever SetPeakFilterAddress or SetCriteria stored last, so a
                    // filter-off call or a special-mode AVP SetCriteria should come first.
                    SetPeakFilterAddress();
                    // This is a read-modify-write: the word is read, ANDed with mask 1 and written
                    // back. With mask 0xFF7F, a read of 0x12C5 is written back as 0x1245, with bit
                    // 7 cleared.
                    if (SPC_ModeChange_cmd.GetOneWordIssue(m_PeakFilterAddr1) == 0x00)
                    {
                        usChgData = (ushort)(SPC_ModeChange_cmd.GetSecCntReg() + (ushort)(SPC_ModeChange_cmd.GetSecNumReg() << 0x08));
                        SPC_ModeChange_cmd.SetOneWordIssue(m_PeakFilterAddr1, (ushort)(usChgData & m_PeakFilterMask1));
                    }
                    // The second address is patched only on ModelType 1, and with the same mask as
                    // the first.
                    if (m_Hddinfo.ModelType == 0x01 && SPC_ModeChange_cmd.GetOneWordIssue(m_PeakFilterAddr2) == 0x00)
                    {
                        usChgData = (ushort)(SPC_ModeChange_cmd.GetSecCntReg() + (ushort)(SPC_ModeChange_cmd.GetSecNumReg() << 0x08));
                        SPC_ModeChange_cmd.SetOneWordIssue(m_PeakFilterAddr2, (ushort)(usChgData & m_PeakFilterMask1));
                    }
                }
            }
            else if (bSwicht == FILTER_ON)
            {
                if (m_Hddinfo.FirmwareGeneration == 1)
                {
                    SPC_ServoMisc SPC_ServoMisc_cmd = new SPC_ServoMisc(m_diTest, m_ptAtaIO, m_Hddinfo);
                    // Writes back the setting the filter-off call saved in PublicSetting.
                    SPC_ServoMisc_cmd.IssueCommand(0x00, PublicSetting);
                    return;
                }

                if (m_Hddinfo.ModelType == 0x01 || m_Hddinfo.Category == (int)TargetCategory.AVP)
                {
                    // Filter on ORs mask 2 into the word. With 0x0080, a read of 0x1245 is written
                    // back as 0x12C5.
                    if (SPC_ModeChange_cmd.GetOneWordIssue(m_PeakFilterAddr1) == 0x00)
                    {
                        usChgData = (ushort)(SPC_ModeChange_cmd.GetSecCntReg() + (ushort)(SPC_ModeChange_cmd.GetSecNumReg() << 0x08));
                        SPC_ModeChange_cmd.SetOneWordIssue(m_PeakFilterAddr1, (ushort)(usChgData | m_PeakFilterMask2));
                    }
                    if (m_Hddinfo.ModelType == 0x01 && SPC_ModeChange_cmd.GetOneWordIssue(m_PeakFilterAddr2) == 0x00)
                    {
                        usChgData = (ushort)(SPC_ModeChange_cmd.GetSecCntReg() + (ushort)(SPC_ModeChange_cmd.GetSecNumReg() << 0x08));
                        SPC_ModeChange_cmd.SetOneWordIssue(m_PeakFilterAddr2, (ushort)(usChgData | m_PeakFilterMask2));
                    }
                }
            }
        }

        /// <summary>
        /// Initializes parameters.
        /// </summary>
        public void ParameterInitialize(byte bPeakFilter, byte bHeadPosition)
        {
            m_StartHead = 0x00;
            // The last head is exclusive, so the physical head count is used directly. A count of
            // zero becomes 1, so head 0 is still measured.
            m_LastHead = (byte)((HDDInfoStruct)m_Hddinfo).ziData.uiNumPhyHd;
            if (m_StartHead == m_LastHead)
            {
                m_LastHead = (byte)(m_StartHead + 0x01);
            }
            // Default cylinder until SetMesurmentPosition or the detailed routine changes it.
            m_uiCylinder = 2000;
            // Only the flag is cleared here and no mode-change command is sent. SetCriteria
            // therefore computes default-mode criteria.
            m_SpecialFlag = false;

            m_bPeakFilter = bPeakFilter;
            m_bHeadPosition = bHeadPosition;
            SetCriteria(bPeakFilter, bHeadPosition);

        }
        /// <summary>
        /// Initializes the measurement parameters.
        /// </summary>
        public int SetMesurmentParameter(byte bPeakFilter, byte bHeadPosition)
        {
            int sts = 0;
            int iPosRpm = 0;
            int iPosSecCount = 0;
            m_StartHead = 0x00;
            // Unlike ParameterInitialize, a head count of zero is kept here, and then no head is
            // measured.
            m_LastHead = (byte)((HDDInfoStruct)m_Hddinfo).ziData.uiNumPhyHd;

            m_uiCylinder = 2000;
            m_SpecialFlag = false;
            m_bPeakFilter = bPeakFilter;
            m_bHeadPosition = bHeadPosition;
            SetCriteria(bPeakFilter, bHeadPosition);
            // Rpm and sector count come from a reserved-area record, at positions chosen by
            // firmware generation, category and model, or from a direct physical-parameter query.
            // Any unlisted combination yields MODEL_ERR and leaves the revolution counts
            // unchanged.
            if (m_Hddinfo.FirmwareGeneration == 1)
            {
                // The positions are zero-based indexes, so 29 and 30 select the 30th and 31st
                // values of the record.
                iPosRpm = 29;
                iPosSecCount = 30;
                sts = GetReservedDataParam(ref iPosRpm, ref iPosSecCount);
            }
            else if (m_Hddinfo.FirmwareGeneration == 0)
            {
                if (m_Hddinfo.ModelType == 0x01)
                {
                    iPosRpm = 20;
                    iPosSecCount = 21;
                    sts = GetReservedDataParam(ref iPosRpm, ref iPosSecCount);
                }
                else if (m_Hddinfo.Category == (int)TargetCategory.TAV2 ||
                        m_Hddinfo.Category == 8)
                {
                    // Within category TAV2 or 8, model 34 reads the reserved record and every
                    // other model queries the drive directly.
                    if (m_Hddinfo.ModelType == 34)
                    {
                        iPosRpm = 20;
                        iPosSecCount = 21;
                        sts = GetReservedDataParam(ref iPosRpm, ref iPosSecCount);
                    }
                    else
                    {
                        sts = GetPhysicalDataParam();
                    }
                }
                else if (m_Hddinfo.Category == (int)TargetCategory.AVP)
                {
                    iPosRpm = 23;
                    iPosSecCount = 24;
                    sts = GetReservedDataParam(ref iPosRpm, ref iPosSecCount);
                }
                else
                {
                    sts = (int)EN_STS.MODEL_ERR;
                }
            }
            else
            {
                sts = (int)EN_STS.MODEL_ERR;
            }
            // Only a successful read sets the counts: 100 revolutions, plus enough revolutions for
            // 2048 samples with one extra. With 400 sectors, 2048 / 400 is 5 in integer division,
            // so m_byNumRev2048 becomes 6 and covers 2400 samples.
            if (sts == 0)
            {
                m_byNumRev = 100;
                // Both fetchers return non-zero when the sector count is 0, so this division runs
                // only with a non-zero divisor.
                m_byNumRev2048 = (byte)((0x800 / m_uiSecCount) + 0x01);
            }
            return sts;
        }
        /// <summary>
        /// Sets command condition.
        /// </summary>
        public void SetCriteria(byte bPeakFilter, byte bHeadPosition)
        {
            // Each call sets m_mStep to 0x80. The default criteria depend only on the head: 0x11
            // for the read head and 0x22 for any other value.
            m_mStep = 0x80;
            if (bHeadPosition == READ_HEAD)
            {
                m_bDefaultSeekCriteria = 0x11;
            }
            else
            {
                m_bDefaultSeekCriteria = 0x22;
            }

            // The criteria byte, entry offset, memory device and ECC option are chosen by firmware
            // generation, special mode, category and model. A combination that matches no branch
            // leaves those fields at their previous values.
            if (m_Hddinfo.FirmwareGeneration == 1)
            {
                if (!m_SpecialFlag)
                {
                    if (m_Hddinfo.Category == (int)TargetCategory.TAV2)
                    {
                        // Generation 1 in default mode: filter on gives 1 for read and 2 for
                        // write, and filter off gives 5 or 6. A filter value other than 0 or 1
                        // leaves the criteria unchanged.
                        if (bPeakFilter == FILTER_ON && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x01;
                        }
                        if (bPeakFilter == FILTER_ON && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x02;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x05;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x06;
                        }
                        m_iPosStartPoint = 6;
                    }
                    else if (m_Hddinfo.Category == (int)TargetCategory.AVP)
                    {
                        if (bPeakFilter == FILTER_ON && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x01;
                        }
                        if (bPeakFilter == FILTER_ON && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x02;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x05;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x06;
                        }
                        m_iPosStartPoint = 6;
                    }
                }
                else if (m_SpecialFlag)
                {
                    if (m_Hddinfo.Category == (int)TargetCategory.AVP)
                    {
                        // In special mode, bit 7 of the default criteria carries the filter: it is
                        // set for filter on and cleared for filter off. Reading with the filter on
                        // therefore gives 0x11 | 0x80 = 0x91.
                        m_bSeekCriteria = m_bDefaultSeekCriteria;
                        if (bPeakFilter == FILTER_ON)
                        {
                            m_bSeekCriteria |= (byte)0x80;
                        }
                        else
                        {
                            m_bSeekCriteria &= (byte)0x7f;
                        }
                        m_iPosStartPoint = 3;
                        m_bRdMemDevice = 0;
                        m_WithSysECC = 0x00;
                    }
                    else if (m_Hddinfo.Category == (int)TargetCategory.TAV2)
                    {
                        m_bSeekCriteria = m_bDefaultSeekCriteria;
                        if (bPeakFilter == FILTER_ON)
                        {
                            m_bSeekCriteria |= (byte)0x80;
                        }
                        else
                        {
                            m_bSeekCriteria &= (byte)0x7f;
                        }
                        m_iPosStartPoint = 3;
                        m_bRdMemDevice = 0;
                        m_WithSysECC = 0x00;
                    }
                }
            }
            else
            {
                // Firmware generations other than 1 land here and split first on ModelType 1.
                if (m_Hddinfo.ModelType == 0x01)
                {
                    if (!m_SpecialFlag)
                    {
                        // In default mode, ModelType 1 ignores the filter choice: 1 for the read
                        // head and 2 for the write head, with the position at byte 4.
                        if (bPeakFilter == FILTER_ON && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x01;
                        }
                        if (bPeakFilter == FILTER_ON && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x02;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x01;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x02;
                        }
                        m_iPosStartPoint = 4;
                    }
                    else if (m_SpecialFlag)
                    {
                        // ModelType 1 in special mode sets bit 7 for filter off (0x91, 0xA2), the
                        // reverse of the other special-mode branches.
                        if (bPeakFilter == FILTER_ON && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x11;
                        }
                        if (bPeakFilter == FILTER_ON && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0x22;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == READ_HEAD)
                        {
                            m_bSeekCriteria = 0x91;
                        }
                        if (bPeakFilter == FILTER_OFF && bHeadPosition == WRITE_HEAD)
                        {
                            m_bSeekCriteria = 0xa2;
                        }
                        m_iPosStartPoint = 5;
                        m_bRdMemDevice = 1;
                        m_WithSysECC = 0x0e;
                    }
                }
                else
                {
                    if (!m_SpecialFlag)
                    {
                        if (m_Hddinfo.Category == (int)TargetCategory.TAV2 ||
                            m_Hddinfo.Category == 8)
                        {
                            // For TAV2 and category 8 in default mode, the filter mapping is the
                            // reverse of AVP: filter on gives 5 or 6 and filter off gives 1 or 2.
                            if (bPeakFilter == FILTER_ON && bHeadPosition == READ_HEAD)
                            {
                                m_bSeekCriteria = 0x05;
                            }
                            if (bPeakFilter == FILTER_ON && bHeadPosition == WRITE_HEAD)
                            {
                                m_bSeekCriteria = 0x06;
                            }
                            if (bPeakFilter == FILTER_OFF && bHeadPosition == READ_HEAD)
                            {
                                m_bSeekCriteria = 0x01;
                            }
                            if (bPeakFilter == FILTER_OFF && bHeadPosition == WRITE_HEAD)
                            {
                                m_bSeekCriteria = 0x02;
                            }
                            m_iPosStartPoint = 6;
                        }
                        else if (m_Hddinfo.Category == (int)TargetCategory.AVP)
                        {
                            if (bPeakFilter == FILTER_ON && bHeadPosition == READ_HEAD)
                            {
                                m_bSeekCriteria = 0x01;
                            }
                            if (bPeakFilter == FILTER_ON && bHeadPosition == WRITE_HEAD)
                            {
                                m_bSeekCriteria = 0x02;
                            }
                            if (bPeakFilter == FILTER_OFF && bHeadPosition == READ_HEAD)
                            {
                                m_bSeekCriteria = 0x05;
                            }
                            if (bPeakFilter == FILTER_OFF && bHeadPosition == WRITE_HEAD)
                            {
                                m_bSeekCriteria = 0x06;
                            }
                            m_iPosStartPoint = 6;
                        }
                    }
                    else if (m_SpecialFlag)
                    {
                        // Special mode for other models: the memory device depends on category and
                        // model, while the criteria again carry the filter in bit 7.
                        if (m_Hddinfo.Category == (int)TargetCategory.TAV2)
                        {
                            m_bSeekCriteria = m_bDefaultSeekCriteria;
                            if (bPeakFilter == FILTER_ON)
                            {
                                m_bSeekCriteria |= (byte)0x80;
                            }
                            else
                            {
                                m_bSeekCriteria &= (byte)0x7f;
                            }
                            m_bRdMemDevice = 2;
                            m_iPosStartPoint = 5;
                            m_WithSysECC = 0x0e;
                        }
                        else if (m_Hddinfo.Category == 8)//AV2
                        {
                            // Category 8, model 28 reads device 50 with ECC 0x0e. Other category-8
                            // models read device 34, 18 or 2 with ECC 0x0a.
                            if (m_Hddinfo.ModelType == 28)
                            {
                                m_bSeekCriteria = m_bDefaultSeekCriteria;
                                if (bPeakFilter == FILTER_ON)
                                {
                                    m_bSeekCriteria |= (byte)0x80;
                                }
                                else
                                {
                                    m_bSeekCriteria &= (byte)0x7f;
                                }
                                m_bRdMemDevice = 50;
                                m_iPosStartPoint = 5;
                                m_WithSysECC = 0x0e;
                            }
                            else
                            {
                                m_bSeekCriteria = m_bDefaultSeekCriteria;
                                if (bPeakFilter == FILTER_ON)
                                {
                                    m_bSeekCriteria |= (byte)0x80;
                                }
                                else
                                {
                                    m_bSeekCriteria &= (byte)0x7f;
                                }
                                if (m_Hddinfo.ModelType == 12 || m_Hddinfo.ModelType == 20)
                                {
                                    m_bRdMemDevice = 34;
                                }
                                else if (m_Hddinfo.ModelType == 23)
                                {
                                    m_bRdMemDevice = 18;
                                }
                                else
                                {
                                    m_bRdMemDevice = 2;
                                }
                                m_WithSysECC = 0x0a;
                                m_iPosStartPoint = 5;
                            }
                        }
                        else if (m_Hddinfo.Category == (int)TargetCategory.AVP)
                        {
                            
                            m_bSeekCriteria = m_bDefaultSeekCriteria;
                            if (bPeakFilter == FILTER_ON)
                            {
                                m_bSeekCriteria |= (byte)0x80;
                            }
                            else
                            {
                                m_bSeekCriteria &= (byte)0x7f;
                            }
                            if(m_Hddinfo.FirmwareGeneration == 1)
                            {
                                m_iPosStartPoint = 3; 
                                m_bRdMemDevice = 0x00;
                                m_WithSysECC = 0x00;
                            }
                            else
                            {
                                // AVP in special mode also preloads the peak-filter address and
                                // masks, so a filter-on call that skips SetPeakFilterAddress still
                                // has a word to patch.
                                m_iPosStartPoint = 5;
                                m_bRdMemDevice = 0x02;
                                m_WithSysECC = 0x00;

                                m_PeakFilterAddr1 = 0x3DF42;
                                m_PeakFilterMask1 = 0xFF7f;
                                m_PeakFilterMask2 = 0x0080;
                            }
                            
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets PeakFilter setting address.
        /// </summary>
        public void SetPeakFilterAddress()
        {
            // AVP models take a fixed address from the model list, or read one from drive memory.
            // ModelType 1 outside AVP picks an address pair by model name. When no branch assigns
            // them, including when either memory command fails, the fields keep their previous
            // values.
            if (m_Hddinfo.Category == (int)TargetCategory.AVP)
            {
                if(m_Hddinfo.ModelType != 44 ||
                   m_Hddinfo.ModelType != 44)
                {
                    // These model types share one address. Every AVP branch uses the same masks,
                    // clearing or setting bit 7 only.
                    if (m_Hddinfo.ModelType == 0x09 || m_Hddinfo.ModelType == 0x0d ||
                        m_Hddinfo.ModelType == 0x0f || m_Hddinfo.ModelType == 0x10 ||
                        m_Hddinfo.ModelType == 0x1b || m_Hddinfo.ModelType == 0x08 ||
                        m_Hddinfo.ModelType == 0x19 || m_Hddinfo.ModelType == 0x07 ||
                        m_Hddinfo.ModelType == 0x0e || m_Hddinfo.ModelType == 0x11 ||
                        m_Hddinfo.ModelType == 0x1e)
                    {
                        m_PeakFilterAddr1 = 0x3DF42;
                        m_PeakFilterMask1 = 0xFF7f;
                        m_PeakFilterMask2 = 0x0080;
                        return;
                    }
                    else if (m_Hddinfo.ModelType == 0x21 ||
                             m_Hddinfo.ModelType == 0x26)
                    {
                        m_PeakFilterAddr1 = 0x3DDEE;
                        m_PeakFilterMask1 = 0xFF7f;
                        m_PeakFilterMask2 = 0x0080;
                        return;
                    }
                    else if (m_Hddinfo.ModelType == 0x24)
                    {
                        m_PeakFilterAddr1 = 0x3CDEE;
                        m_PeakFilterMask1 = 0xFF7f;
                        m_PeakFilterMask2 = 0x0080;
                        return;
                    }
                    else
                    {
                        // For unlisted AVP models, a pointer list gives the address and size of a
                        // memory table, which is then read from memory type 2.
                        SPC_PreparePointerList SPC_PreparePointerList_cmd = new SPC_PreparePointerList(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
                        int iRet = SPC_PreparePointerList_cmd.IssueCommand();
                        if (iRet == 0)
                        {
                            ushort[] usInformation = SPC_PreparePointerList_cmd.GetInformationBlock();
                            ushort usPointerAddress = usInformation[0];
                            ushort usPointerSize = usInformation[1];
                            // A reported size of 0 is raised to 1 so the memory read has something
                            // to transfer.
                            if (usPointerSize == 0)
                            {
                                usPointerSize = 1;
                            }
                            SPC_ReadFromMemory SPC_ReadFromMemory_cmd = new SPC_ReadFromMemory(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                            byte Memory_Type = 0x02;
                            iRet = SPC_ReadFromMemory_cmd.IssueCommand(Memory_Type, usPointerAddress, usPointerSize);
                            if (iRet == 0)
                            {
                                // The address is read from bytes 420–423 as two swapped 16-bit
                                // halves and replaces the field's current value.
                                m_PeakFilterAddr1 = SPC_ReadFromMemory_cmd.bytBuffer[421];
                                m_PeakFilterAddr1 += (uint)SPC_ReadFromMemory_cmd.bytBuffer[420] << 8;
                                m_PeakFilterAddr1 += (uint)SPC_ReadFromMemory_cmd.bytBuffer[423] << 16;
                                m_PeakFilterAddr1 += (uint)SPC_ReadFromMemory_cmd.bytBuffer[422] << 24;
                                m_PeakFilterMask1 = 0xFF7f;
                                m_PeakFilterMask2 = 0x0080;
                                return;
                            }
                        }
                    }
                }
            }
            else if (m_Hddinfo.ModelType == 0x01)
            {
                // ModelName needs at least 11 characters, or Substring throws. Names starting with
                // either listed prefix use the first address pair, and all other names use the
                // second.
                if (m_Hddinfo.ModelName.Substring(0, 11) == "IC25NATCS05" || m_Hddinfo.ModelName.Substring(0, 11) == "IC25NATCX05")
                {
                    m_PeakFilterAddr1 = 0x3EA66;
                    m_PeakFilterAddr2 = 0x3ADEC;
                    m_PeakFilterMask1 = 0xFF7F;
                    m_PeakFilterMask2 = 0x0080;
                }
                else
                {
                    m_PeakFilterAddr1 = 0x3EA64;
                    m_PeakFilterAddr2 = 0x3AF2C;
                    // Mask 0xBF7F clears bit 14 as well as bit 7 when the filter is turned off on
                    // these drives.
                    m_PeakFilterMask1 = 0xBF7F;
                    m_PeakFilterMask2 = 0x0080;
                }
            }
        }
        /// <summary>
        /// Disables seek compensation, in Special Mode only.
        /// </summary>
        public void SetNoSeekcomp()
        {
            // Bit 3 is added to both criteria bytes only in special mode on AVP drives.
            // SetCriteria rebuilds both bytes without it, so this must be called after
            // SetCriteria.
            if (m_SpecialFlag)
            {
                if (m_Hddinfo.Category == (int)TargetCategory.AVP)
                {
                    m_bDefaultSeekCriteria |= (byte)0x08;
                    m_bSeekCriteria |= (byte)0x08;
                }
            }
        }
        /// <summary>
        /// Sets measured position.
        /// </summary>
        /// <param name="byHead">Head number</param>
        /// <param name="uiCylinder">Cylinder number</param>
        public void SetMesurmentPosition(byte byHead, uint uiCylinder)
        {
            // Narrows the head range to this single head, so the head loop in the result builder
            // measures only it.
            m_byHead = byHead;
            m_StartHead = byHead;
            m_LastHead = (byte)(byHead + 0x01);
            m_uiCylinder = uiCylinder;
        }
        /// <summary>
        /// Initialize all result data.
        /// </summary>
        public void ResultInitialize()
        {

            // Clears the figures before each capture, so a failed capture does not leave the
            // previous head's numbers in place.
            m_doRro = 0.00;
            m_doNRro = 0.00;
            m_doDiskShift = 0.00;
            m_doStd = 0.00;
            // A new ten-row array of zeros is allocated on each call.
            m_FftMagnPeak = new double[0x0a, 2];

            for (int i = 0x00; i < 0x0a; i++)
            {
                m_FftMagnPeak[i, 0x00] = 0.00;
                m_FftMagnPeak[i, 0x01] = 0.00;
            }
            m_sMax = 0x00;
            m_sMin = 0x00;
            m_doAve = 0.00;

        }
        /// <summary>
        /// Initialize all result data.
        /// </summary>
        public void ResultInitialize(ref ServoCalcDat stServoCalc)
        {
            // Replaces the caller's element with a new record that carries only position and
            // settings, so figures from an earlier run are dropped.
            stServoCalc = new ServoCalcDat();
            stServoCalc.m_MeasurePoint = m_bHeadPosition;
            stServoCalc.m_PeakFileter = m_bPeakFilter;
            stServoCalc.m_bHead = m_byHead;
            stServoCalc.m_uiCylinder = m_uiCylinder;

        }

        private void GetServoResult(ref ServoCalcDat stServoCalc)
        {
            // Copies the current figures. The FFT array is stored by reference, not copied.
            stServoCalc.m_MeasurePoint = m_bHeadPosition;
            stServoCalc.m_PeakFileter = m_bPeakFilter;
            stServoCalc.m_bHead = m_byHead;
            stServoCalc.m_uiCylinder = m_uiCylinder;
            stServoCalc.m_doRro = m_doRro;
            stServoCalc.m_doNRro = m_doNRro;
            stServoCalc.m_doDiskShift = m_doDiskShift;
            stServoCalc.m_doStb = m_doStd;
            stServoCalc.m_FftMagnPeak =  m_FftMagnPeak;
            stServoCalc.m_strUnit = "PES";
            stServoCalc.m_Max = m_sMax;
            stServoCalc.m_Min = m_sMin;
            stServoCalc.m_Ave = m_doAve;
            stServoCalc.uitStatus = 0x00;
        }
        private void GetServoResult_ErrorCase(ref ServoCalcDat stServoCalc, int sts)
        {
            stServoCalc.m_MeasurePoint = m_bHeadPosition;
            stServoCalc.m_PeakFileter = m_bPeakFilter;
            stServoCalc.m_bHead = m_byHead;
            stServoCalc.m_uiCylinder = m_uiCylinder;
            // Failures write 9999.99 into every figure and zero into the extremes, average and
            // first FFT row. This writes into the record's existing FFT array, which must already
            // be allocated.
            stServoCalc.m_doRro = 9999.99;
            stServoCalc.m_doNRro = 9999.99;
            stServoCalc.m_doDiskShift = 9999.99;
            stServoCalc.m_doStb = 9999.99;
            stServoCalc.m_FftMagnPeak[0, 0] = 0.00;
            stServoCalc.m_FftMagnPeak[0, 1] = 0.00;
            stServoCalc.m_strUnit = "PES";
            stServoCalc.m_Max = 0x00;
            stServoCalc.m_Min = 0x00;
            stServoCalc.m_Ave = 0.00;
            // Status map: 0 stays 0, 2 gives 2, MODEL_ERR gives 0x8000, the self-test failure
            // gives 6, and 1 or any unlisted code gives 3.
            switch (sts)
            {
                case 0x00:
                    {
                        stServoCalc.uitStatus = 0x00;
                        break;
                    }
                case 0x01:
                    {
                        stServoCalc.uitStatus = 0x00000003;
                        break;
                    }
                case 0x02:
                    {
                        stServoCalc.uitStatus = 0x00000002;
                        break;
                    }
                case (int)EN_STS.MODEL_ERR:
                    {
                        stServoCalc.uitStatus = 0x00008000;
                        break;
                    }
                case (int)EN_STS.DFT_SELFTEST_FAIL:
                    {
                        stServoCalc.uitStatus = 0x00000006;
                        break;
                    }
                default:
                    {
                        stServoCalc.uitStatus = 0x00000003;
                        break;
                    }
            }
        }
        /// <summary>
        /// Retrieve the servo data, RRO calculation and FFT analysis.
        /// </summary>
        public int ServoMeasurement(ref double[] doPESRaw, ref double[] doSortedPES, ref List<short> wk_bDat)
        {
            // With 400 sectors, the long capture takes 6 revolutions and the per-revolution reader
            // 94, so the two together give 100.
            m_byNumRev2048 = (byte)((0x800 / m_uiSecCount) + 0x01);
            m_byNumRev = (byte)(100 - m_byNumRev2048);
            //Vendor Command
            int sts = -1;
            // Special mode picks the SPC reader by firmware generation, and default mode uses the
            // DFT dump. In special mode, a generation other than 0 or 1 leaves the status at -1,
            // and nothing is captured or computed.
            if (m_SpecialFlag)
            {
                if (m_Hddinfo.FirmwareGeneration == 0)
                {
                    sts = IBM_GetServoRawdata(ref wk_bDat);
                    // The long capture appends to the same list as the per-revolution capture. If
                    // it fails, the per-revolution reader runs again for m_byNumRev2048
                    // revolutions. The add routines append nothing when their checks fail, so the
                    // list again reaches 100 revolutions.
                    if (sts == 0)
                    {
                        sts = IBM_GetServoRawdata2048(ref wk_bDat, m_Hddinfo.ModelType);
                        if (sts != 0)
                        {
                            m_byNumRev = m_byNumRev2048;
                            sts = IBM_GetServoRawdata(ref wk_bDat);
                        }
                    }
                }
                else if (m_Hddinfo.FirmwareGeneration == 1)
                {
                    sts = IBM_GetServoRawdata_ARM(ref wk_bDat);
                    if (sts == 0)
                    {
                        sts = IBM_GetServoRawdata2048_ARM(ref wk_bDat, m_Hddinfo.ModelType, 1);
                        if (sts != 0)
                        {
                            m_byNumRev = m_byNumRev2048;
                            sts = IBM_GetServoRawdata_ARM(ref wk_bDat);
                        }
                    }
                }
            }
            else
            {
                sts = IBM_GetServoRawdata_DFT(ref wk_bDat);
                if (sts == 0)
                {
                    sts = IBM_GetServoRawdata2048_DFT(ref wk_bDat, m_Hddinfo.ModelType);
                    if (sts != 0)
                    {
                        m_byNumRev = m_byNumRev2048;
                        sts = IBM_GetServoRawdata_DFT(ref wk_bDat);
                    }
                }
            }
            // Set back to 100 because the conversion reads the samples as 100 revolutions of
            // m_uiSecCount each.
            m_byNumRev = 100;
            if (sts == 0)
            {
                //Converting data.
                doPESRaw.Initialize();
                doSortedPES.Initialize();
                // The split reallocates both arrays to m_iNumOfSmp and replaces the caller's
                // arrays through ref. wk_bDat must hold at least that many samples.
                IBM_getDataset(ref wk_bDat, ref doPESRaw, ref doSortedPES);

                //Memory Release
                wk_bDat.Clear();
                //DFT Calculation & FFT
                ServoCalculation cMeasServo = new ServoCalculation((int)m_uiSecCount, m_byNumRev, (int)m_uiRpm, m_iNumOfSmp, m_iFFTNumOfSump);

                // Runs the calculation on the raw and sector-ordered PES, then reads every figure
                // back from the calculation object.
                cMeasServo.MeasurementServo(ref doPESRaw, ref doSortedPES);

                // The add routines centre samples at 128 relative to the header's target byte, so
                // adding (target − 128) restores the raw scale. A target of 0x90 gives an offset
                // of +16. On the default-mode path, m_TargetPES keeps whatever an SPC add routine
                // last stored, initially 0, which gives −128.
                Int16 sOffset = (Int16)((m_TargetPES & 0xff) - 128);
                m_sMax = (Int16)(cMeasServo.pMaxPES + sOffset);
                m_sMin = (Int16)(cMeasServo.pMinPES + sOffset);
                m_doAve = cMeasServo.pAvgPES + sOffset;
                m_doRro = cMeasServo.pRRO;
                m_doNRro = cMeasServo.pNRRO;
                m_doStd = cMeasServo.pStability;
                m_doDiskShift = cMeasServo.pDiskShift;
                m_FftMagnPeak = cMeasServo.GetFFTTopValues();
                DebugLog.Append(cMeasServo.GetDebugLog());
            }
            // The raw samples are cleared on success and on failure. DoEvents lets pending window
            // messages run, and GC.Collect forces a collection of the large buffers between
            // measurements.
            wk_bDat.Clear();
            Application.DoEvents();
            System.GC.Collect();
            return sts;
        }
        /// <summary>
        /// Generates data coples to the PES measured from the data of each measured head for BrilanixCalc.
        /// </summary>
        public int GetBrilanixServoStruct(ref ServoCalcDat[] stServoCalc, ref ServoCalcDat[] stServoCalc_Filter, ref double Progress, HDDInfoStruct m_HDDInfo)
        {
            int sts = 0x00;
            Progress = 0.00;

            // Buffer sizes use the current m_byNumRev, which SetMesurmentParameter leaves at 100;
            // 400 sectors give 40000 samples. The ushort cast wraps any product above 65535, so
            // sectors times revolutions must stay within that.
            m_iNumOfSmp = (ushort)(m_uiSecCount * m_byNumRev);
            m_iFFTNumOfSump = 0x800;
            double[] doPESRaw = new double[m_iNumOfSmp + 0x01];
            double[] doSortedPES = new double[m_iNumOfSmp + 0x01];
            List<short> wk_bDat = new List<short>();

            CHSRecord stChsData = new CHSRecord();

            ATASeek ATASeek_cmd = new ATASeek(m_diTest, ref m_alCommandLIst);
            SoftReset SoftReset_cmd = new SoftReset(m_diTest);
            // Both record arrays are indexed by head number, so they need at least m_LastHead
            // elements.
            for (int i = m_StartHead; i < m_LastHead; i++)
            {
                m_byHead = (byte)i;
                // The seek always targets cylinder 2000 (0x7d0), sector 1, on the current head,
                // while the capture uses m_uiCylinder. A failed seek is followed by a soft reset,
                // and the measurement still runs.
                stChsData = new CHSRecord((ulong)((uint)0x7d0), (byte)m_byHead, 1);
                if (ATASeek_cmd.IssueCommand(m_ptAtaIO, stChsData) != 0x00)
                {
                    SoftReset_cmd.IssueCommand(m_ptAtaIO);
                }
                ResultInitialize();
                wk_bDat.Clear();
                // Both records for the head are reset before measuring. The filtered record keeps
                // these initial values unless the retry below runs.
                ResultInitialize(ref stServoCalc[i]);
                ResultInitialize(ref stServoCalc_Filter[i]);


                sts = ServoMeasurement(ref doPESRaw, ref doSortedPES, ref wk_bDat);


                if (sts == 0x00)
                {
                    GetServoResult(ref stServoCalc[i]);

                    // The self-test marks a capture as DFT_SELFTEST_FAIL when one thousandth of
                    // the stability figure exceeds the second value of FFT row 0. With stability
                    // 50 the limit is 0.05, so a row value of 0.03 fails. This status does not
                    // trigger the filtered retry.
                    if (m_doStd * 0.001 > m_FftMagnPeak[0, 0x01])
                    {
                        sts = (int)EN_STS.DFT_SELFTEST_FAIL;
                        GetServoResult_ErrorCase(ref stServoCalc[i], sts);
                    }

                }
                else
                {
                    // On a failed capture the drive is reset. At security level 5 or above, or on
                    // non-AVP drives, the head is then measured again with the peak filter on, and
                    // that result goes into the filtered array.
                    GetServoResult_ErrorCase(ref stServoCalc[i], sts);
                    SoftReset_cmd.IssueCommand(m_ptAtaIO);
                    if (SecurityLevel >= 5 || m_Hddinfo.Category != (int)TargetCategory.AVP)
                    {
                        if (SecurityLevel >= 5)
                        {
                            
                            // Turning special mode off and on again recomputes the criteria under
                            // special mode before the filter is switched on.
                            SpecialModeOFF();
                            SpecialModeON();
                             
                            ChangePeakFilterSPC(FILTER_ON);
                        }
                        else if (m_Hddinfo.ModelType == 2 || m_Hddinfo.ModelType == 1)
                        {
                            // Below level 5, ModelType 1 and 2 get an identify command before the
                            // retry instead of the mode cycle.
                            ATAIdentify cmdOb = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                            cmdOb.IssueCommand(m_ptAtaIO);
                        }

                        // The filter choice and criteria are switched on for the retry and back to
                        // off afterwards, whatever m_bPeakFilter held before.
                        m_bPeakFilter = FILTER_ON;
                        SetCriteria(FILTER_ON, m_bHeadPosition);
                        ResultInitialize();
                        wk_bDat.Clear();
                        sts = ServoMeasurement(ref doPESRaw, ref doSortedPES, ref wk_bDat);
                        if (sts == 0x00)
                        {
                            GetServoResult(ref stServoCalc_Filter[i]);
                        }
                        else
                        {
                            GetServoResult_ErrorCase(ref stServoCalc_Filter[i], sts);
                            SoftReset_cmd.IssueCommand(m_ptAtaIO);
                        }
                        if (SecurityLevel >= 5)
                        {
                            SpecialModeOFF();
                            SpecialModeON();
                            ChangePeakFilterSPC(FILTER_OFF);
                        }
                        m_bPeakFilter = FILTER_OFF;
                        SetCriteria(FILTER_OFF, m_bHeadPosition);
                    }
                }
                // ModelType 1 and 2 get an identify command after every head, whatever its
                // outcome.
                if (m_Hddinfo.ModelType == 2 || m_Hddinfo.ModelType == 1)
                {
                    ATAIdentify cmdOb = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                    cmdOb.IssueCommand(m_ptAtaIO);
                }

                // Progress starts at 0 and, with m_StartHead at 0, ends at 0.8 × (heads − 1) /
                // heads. With four heads, the last value set is 0.6.
                Progress = (double)(0.8 * i / (m_LastHead - m_StartHead));
            }
            // The method returns 0 whatever the per-head statuses were. Failures show only in the
            // status words of the records.
            sts = 0x00;
            
            return sts;
        }

        public int GetBrilanixServoStruct_Detail(ref ServoCalcDat[] stServoCalc, ref ServoCalcDat[] stServoCalc_Filter, ref double Progress)
        {
            int sts = 0x00;
            int backup_sts = 0;
            // Three cylinder points per head share 0.8 of the progress range. With four heads,
            // each step is 0.8 / 12 ≈ 0.067, so starting from 0.1 the final value is 0.9.
            double Progress_step = (0.8 / ((m_LastHead - m_StartHead) * 3));
            CHSRecord stChsData = new CHSRecord();

            ATASeek ATASeek_cmd = new ATASeek(m_diTest, ref m_alCommandLIst);
            SoftReset SoftReset_cmd = new SoftReset(m_diTest);
            DFT_SeekAndDump DFTSeekAndDump = new DFT_SeekAndDump(m_diTest, m_Hddinfo, ref m_alCommandLIst);

            Progress = 0.1;
            m_iNumOfSmp = (ushort)(m_uiSecCount * m_byNumRev);
            m_iFFTNumOfSump = 0x800;
            double[] doPESRaw = new double[m_iNumOfSmp + 0x01];
            double[] doSortedPES = new double[m_iNumOfSmp + 0x01];
            List<short> wk_bDat = new List<short>();

            List<byte> ResultBuffer = new List<byte>();

            // Each point is measured twice, first with the read head (h = 0) and then with the
            // write head (h = 1).
            byte Loop_Cntr = 2;
            int measure_point_cnt = 0;

            // The points are cylinder 1, the middle cylinder (count / 2 + 1) and the last cylinder
            // of the head's own count. For 60000 cylinders they are 1, 30001 and 60000.
            uint[] measure_points = new uint[3];
            for (int i = m_StartHead; i < m_LastHead; i++)
            {
                m_byHead = (byte)i;
                //NumberCylinderOfHead is Physical. There is more than logical
                if(m_Hddinfo.ModelType == 28 && SecurityLevel < 5)
                {
                    // Model 28 below security level 5 uses fixed cylinders 27000 and 53999 for
                    // heads 2 and up.
                    measure_points[0] = 1;
                    if (m_byHead >= 2)
                    {
                        measure_points[1] = 27000;
                        measure_points[2] = 53999;
                    }
                    else
                    {
                        if (m_Hddinfo.ziData.uiNumCylOfHead != null)
                        {

                            measure_points[1] = m_Hddinfo.ziData.uiNumCylOfHead[m_byHead] / 2 + 1;
                            measure_points[2] = m_Hddinfo.ziData.uiNumCylOfHead[m_byHead];
                        }
                        else
                        {
                             
                            // Without a per-head cylinder table, the point array shrinks to a
                            // single entry, and only cylinder 1 is measured.
                            measure_points = new uint[1];
                            measure_points[0] = 1;
                        }
                    }


                }
                else
                {
                    measure_points[0] = 1;
                    if (m_Hddinfo.ziData.uiNumCylOfHead != null)
                    {
                        measure_points[1] = m_Hddinfo.ziData.uiNumCylOfHead[m_byHead] / 2 + 1;
                        measure_points[2] = m_Hddinfo.ziData.uiNumCylOfHead[m_byHead];
                    }
                    else
                    {
                         
                        measure_points = new uint[1];
                        measure_points[0] = 1;
                    }
                }
                for (int p = 0; p < measure_points.Length; p++)
                {
                    m_uiCylinder = measure_points[p];
                    for (int h = 0; h < (int)Loop_Cntr; h++)
                    {
                        if (h == (int)EN_HEAD.READ_HEAD)
                        {
                            m_bHeadPosition = READ_HEAD;
                        }
                        else
                        {
                            m_bHeadPosition = WRITE_HEAD;
                        }
                        SetCriteria(m_bPeakFilter, m_bHeadPosition);
                        ResultInitialize();
                        wk_bDat.Clear();
                        // Record index groups by point, then head, then read or write. With
                        // m_LastHead 4, point 1, head 2 and the write head give 1·4·2 + 2·2 + 1 =
                        // 13. Both arrays need 3 × m_LastHead × 2 elements.
                        measure_point_cnt = p * m_LastHead * Loop_Cntr
                                            + i * Loop_Cntr + h;
                        ResultInitialize(ref stServoCalc[measure_point_cnt]);
                        ResultInitialize(ref stServoCalc_Filter[measure_point_cnt]);
                        // In default mode the last-cylinder point is first probed with a DFT dump
                        // whose data is discarded. Each DF_ERROR moves the point 3000 cylinders
                        // inward and resets the drive, up to three times, so 60000 can end at
                        // 51000.
                        if (!m_SpecialFlag && p == 2)
                        {
                            for (int t = 0; t < 3; t++)
                            {
                                sts = DFTSeekAndDump.IssueCommand(m_ptAtaIO, 00, 0, m_uiCylinder, m_byHead, m_bSeekCriteria, ref ResultBuffer, m_Hddinfo.ModelType);
                                ResultBuffer.Clear();
                                if (sts == ((int)EN_STS.DF_ERROR))
                                {
                                    m_uiCylinder -= 3000;
                                    SoftReset_cmd.IssueCommand(m_ptAtaIO);
                                }
                                else
                                {
                                    SoftReset_cmd.IssueCommand(m_ptAtaIO);
                                    break;
                                }
                            }
                        }
                        // Model 28 gets an explicit ATA seek to the point before the capture.
                        if (m_Hddinfo.ModelType == 28)
                        {
                            stChsData = new CHSRecord((ulong)m_uiCylinder, m_byHead, 1);
                            if (ATASeek_cmd.IssueCommand(m_ptAtaIO, stChsData) != 0x00)
                            {
                                SoftReset_cmd.IssueCommand(m_ptAtaIO);
                            }
                        }

                        sts = ServoMeasurement(ref doPESRaw, ref doSortedPES, ref wk_bDat);
                        if (sts == 0x00)
                        {
                            GetServoResult(ref stServoCalc[measure_point_cnt]);
                        }
                        else
                        {
                            // backup_sts keeps the status of the latest failed first-pass capture
                            // and is never cleared, so it is returned even when later points
                            // succeed. Filtered retries do not change it.
                            backup_sts = sts;
                            GetServoResult_ErrorCase(ref stServoCalc[measure_point_cnt], sts);
                            SoftReset_cmd.IssueCommand(m_ptAtaIO);
                            // Same filtered retry as in the per-head builder, written into the
                            // filtered record at the same index.
                            if (SecurityLevel >= 5 || m_Hddinfo.Category != (int)TargetCategory.AVP)
                            {
                                if (SecurityLevel >= 5)
                                {
                                    SpecialModeOFF();
                                    SpecialModeON();
                                    ChangePeakFilterSPC(FILTER_ON);
                                }
                                else if (m_Hddinfo.ModelType == 2 || m_Hddinfo.ModelType == 1)
                                {
                                    ATAIdentify cmdOb = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                                    cmdOb.IssueCommand(m_ptAtaIO);
                                }

                                m_bPeakFilter = FILTER_ON;
                                SetCriteria(FILTER_ON, m_bHeadPosition);
                                ResultInitialize();
                                wk_bDat.Clear();
                                sts = ServoMeasurement(ref doPESRaw, ref doSortedPES, ref wk_bDat);
                                if (sts == 0x00)
                                {
                                    GetServoResult(ref stServoCalc_Filter[measure_point_cnt]);
                                }
                                else
                                {
                                    GetServoResult_ErrorCase(ref stServoCalc_Filter[measure_point_cnt], sts);
                                    SoftReset_cmd.IssueCommand(m_ptAtaIO);
                                }
                                if (SecurityLevel >= 5)
                                {
                                    SpecialModeOFF();
                                    SpecialModeON();
                                    ChangePeakFilterSPC(FILTER_OFF);
                                }
                                m_bPeakFilter = FILTER_OFF;
                                SetCriteria(FILTER_OFF, m_bHeadPosition);
                            }
                        }

                        if (m_Hddinfo.ModelType == 2 || m_Hddinfo.ModelType == 1)
                        {
                            ATAIdentify cmdOb = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                            cmdOb.IssueCommand(m_ptAtaIO);
                        }
                    }
                    // Progress advances once per cylinder point, after both heads are done.
                    Progress += Progress_step;
                }
            }
            sts = backup_sts;
            return sts;
        }

        /// <summary>
        /// Gets the rpm and the sector count from the reserved area.
        /// </summary>
        public int GetReservedDataParam(ref int iPosRpm, ref int iPosSecCount)
        {
            int sts = 0;
            uint[] uiReserve = new uint[0];
            CReservedArea cReservea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            cReservea.SecurityLevel = SecurityLevel;
            // Record 5 of the reserved area holds the parameters. The two positions index into it
            // and are not changed, even though they are passed by ref.
            sts = cReservea.GetReserveAreaData(5, ref uiReserve);
            if (sts == 0)
            {
                m_uiRpm = uiReserve[iPosRpm];
                m_uiSecCount = uiReserve[iPosSecCount];
                // A zero rpm or sector count gives status 1 and a message, but the zero is still
                // stored in the field.
                if (m_uiRpm == 0)
                {
                    m_strErrorMsg += "      The acquired data is inaccurate ( Rpm = 0 )\r\n";
                    sts = 1;
                }
                if (m_uiSecCount == 0)
                {
                    m_strErrorMsg += "      The acquired data is inaccurate ( NumOfSector = 0 )\r\n";
                    sts = 1;
                }
            }
            else
            {
                m_strErrorMsg += "      DFT_ReadReservedArea Error\r\n";
            }
            // The reserved-area read status is copied on every path, so callers can inspect it
            // whatever this method returns.
            usRdRsvAreaStatus = cReservea.usRdRsvAreaStatus;
            return sts;
        }
        /// <summary>
        /// Gets a ReadOnly Physical parameter.
        /// </summary>
        public int GetPhysicalDataParam()
        {
            int sts = 0;
            SoftReset SoftReset_cmd = new SoftReset(m_diTest);
            // A soft reset always comes before the query.
            SoftReset_cmd.IssueCommand(m_ptAtaIO);
            if (m_Hddinfo.ModelType == (int)TargetModelType.AVP3 ||
                m_Hddinfo.ModelType == (int)TargetModelType.L689 ||
                m_Hddinfo.ModelType == (int)TargetModelType.L689_SED ||
                m_Hddinfo.ModelType == (int)TargetModelType.L689_SMT)
            {
                DFT_GetZoneFormatInformation DFT_GetZoneFormatInformation_cmd = new DFT_GetZoneFormatInformation(m_diTest, ref m_alCommandLIst);
                sts = DFT_GetZoneFormatInformation_cmd.IssueCommand(m_ptAtaIO, 1);
                if (sts == 0)
                {
                    // Each 16-bit word holds its value with the bytes swapped, so the low byte
                    // becomes the high byte. A word of 0x7015 gives 0x1570.
                    m_uiRpm = DFT_GetZoneFormatInformation_cmd.uiBuffer[10] & 0xff;
                    m_uiRpm = (m_uiRpm << 8) + ((DFT_GetZoneFormatInformation_cmd.uiBuffer[10] >> 8) & 0xff);
                    m_uiSecCount = DFT_GetZoneFormatInformation_cmd.uiBuffer[13] & 0xff;
                    m_uiSecCount = (m_uiSecCount << 8) + ((DFT_GetZoneFormatInformation_cmd.uiBuffer[13] >> 8) & 0xff);
                    if (m_uiRpm == 0)
                    {
                        m_strErrorMsg += "      The acquired data is inaccurate ( Rpm = 0 )\r\n";
                        sts = 1;
                    }
                    if (m_uiSecCount == 0)
                    {
                        m_strErrorMsg += "      The acquired data is inaccurate ( NumOfSector = 0 )\r\n";
                        sts = 1;
                    }
                }
                else
                {
                    m_strErrorMsg += "      DFT_GetZoneFormatInformation Error\r\n";
                }
            }
            else
            {
                VND_ReadPhysicalParameter VND_ReadPhysicalParameter_cmd = new VND_ReadPhysicalParameter(m_diTest, ref m_alCommandLIst);
                // The vendor command fills both fields directly through ref. Zeros are then
                // rejected as in the zone-format path.
                sts = VND_ReadPhysicalParameter_cmd.IssueCommand(m_ptAtaIO, ref m_uiRpm, ref m_uiSecCount);
                if (sts == 0)
                {
                    if (m_uiRpm == 0)
                    {
                        m_strErrorMsg += "      The acquired data is inaccurate ( Rpm = 0 )\r\n";
                        sts = 1;
                    }
                    if (m_uiSecCount == 0)
                    {
                        m_strErrorMsg += "      The acquired data is inaccurate ( NumOfSector = 0 )\r\n";
                        sts = 1;
                    }
                }
                else
                {
                    m_strErrorMsg += "      DFT_ReadPhysicalParameter Error\r\n";
                }
            }
            return sts;
        }
        /// <summary>
        /// SPC servo rawdata acquisition (Sector Number 512)
        /// </summary>
        public int IBM_GetServoRawdata(ref List<short> bDat)
        {
            int sts = 0;
            int i = 0;
            int j = 0;
            SPC_SeekAndDump SPC_SeekAndDump_Cmd = new SPC_SeekAndDump(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SPC_ReadFromMemory SPC_ReadFromMem_Cmd = new SPC_ReadFromMemory(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SpecialCommand SPCCommand = new SpecialCommand(m_diTest, m_ptAtaIO, m_Hddinfo);
            List<byte> PESResult;
            ushort usWk;
            ushort[] usInformation;
            uint uiBufferAddress;
            ushort usTransferSize;
            Console.WriteLine(m_byHead.ToString() + m_uiCylinder.ToString() + m_bDefaultSeekCriteria.ToString() + m_mStep + m_WithSysECC);

            // A setup dump with the default criteria, 0x10 sectors and value 0x80 comes before the
            // capture loop.
            SPC_SeekAndDump_Cmd.IssueCommand(m_byHead, m_uiCylinder, 0x10, m_bDefaultSeekCriteria, 0x80, m_mStep, m_WithSysECC);
            if (sts == 0x00)
            {
                PESResult = new List<byte>();
                //1 Sector=32 bytes
                usWk = (ushort)(((m_uiSecCount * 2) / 32) + 1);
                // usWk requests twice the sector count in 32-unit blocks plus one, so 400 sectors
                // give 800 / 32 + 1 = 26.
                usInformation = new ushort[0];
                uiBufferAddress = 0x00;
                usTransferSize = 0x00;
                // Each revolution gets up to three tries. A revolution that fails all three ends
                // the capture and its status is returned, with the earlier revolutions left in
                // bDat.
                for (i = 0; i < m_byNumRev; i++)
                {
                    for (j = 0; j < 3; j++)
                    {
                        sts = SPC_SeekAndDump_Cmd.IssueCommand(m_byHead, m_uiCylinder, usWk, m_bSeekCriteria, 0xa0, m_mStep, m_WithSysECC);
                        if (sts == 0x00)
                        { 
                            PESResult.Clear();
                                
                             // The dump is issued again inside the try, and the buffer address and
                             // size come from this second command's information block.
                             sts = SPC_SeekAndDump_Cmd.IssueCommand(m_byHead, m_uiCylinder, usWk, m_bSeekCriteria, 0xa0, m_mStep, m_WithSysECC);
                            usInformation = SPC_SeekAndDump_Cmd.GetInformationBlock();
                            uiBufferAddress = (uint)((usInformation[0]));
                            usTransferSize = (ushort)((usInformation[1]));
                            // Transfers are capped at 100 units.
                            if (usTransferSize > 100) usTransferSize = 100;
                            sts = SPC_ReadFromMem_Cmd.IssueCommand(m_bRdMemDevice, uiBufferAddress, usTransferSize);
                            if (sts == 0x00)
                            {
                                PESResult.AddRange(SPC_ReadFromMem_Cmd.bytBuffer);
                                // Mode 0 with the revolution index. The add routine accepts a dump
                                // without the head bit only from the third revolution on.
                                sts = AddSPCPESData(ref PESResult, ref bDat, i, 0);
                            }
                            else
                            {
                                m_strErrorMsg = "      ReadMemoryError\r\n";
                            }
                       
                            usInformation = SPC_ReadFromMem_Cmd.GetInformationBlock();
                            if (sts == 0x00)
                            {
                                break;
                            }
                        }
                        else
                        {
                            m_strErrorMsg = "      SeekAndDumpError\r\n";
                        }
                    }
                    if (sts != 0x00)
                    {
                        break;
                    }
                }
            }
            return sts;
        }

        public int IBM_GetServoRawdata_ARM(ref List<short> bDat)
        {
            int sts = 0;
            int i = 0;
            int j = 0;
            SPC_SeekAndDump SPC_SeekAndDump_Cmd = new SPC_SeekAndDump(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SPC_ReadFromMemory SPC_ReadFromMem_Cmd = new SPC_ReadFromMemory(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SpecialCommand SPCCommand = new SpecialCommand(m_diTest, m_ptAtaIO, m_Hddinfo);

            // Same sequence as the SPC reader above, using the ARM variants of the dump and
            // memory-read commands.
            SPC_SeekAndDump_Cmd.IssueCommand(m_byHead, m_uiCylinder, 0x10, m_bDefaultSeekCriteria, 0x80, m_mStep, m_WithSysECC);
            if (sts == 0x00)
            {
                List<byte> PESResult = new List<byte>();
                //1 Sector=32 bytes
                ushort usWk = (ushort)(((m_uiSecCount * 2) / 32) + 1);
                ushort[] usInformation = new ushort[0];
                uint uiBufferAddress = 0x00;
                ushort usTransferSize = 0x00;
                for (i = 0; i < m_byNumRev; i++)
                {
                    for (j = 0; j < 3; j++)
                    {
                        sts = SPC_SeekAndDump_Cmd.IssueCommandARM(m_byHead, m_uiCylinder, usWk, m_bSeekCriteria, 0xa0, m_mStep, m_WithSysECC);
                        if (sts == 0x00)
                        {
                            PESResult.Clear();
                            sts = SPC_SeekAndDump_Cmd.IssueCommandARM(m_byHead, m_uiCylinder, usWk, m_bSeekCriteria, 0xa0, m_mStep, m_WithSysECC);
                            // The buffer address comes from status block words 10 (low half) and
                            // 11 (high half), and the transfer size is fixed at 100.
                            usInformation = SPCCommand.Get_SCSB();
                            uiBufferAddress = (uint)((usInformation[10]) + ((usInformation[11]) << 16));
                            usTransferSize = 100;
                            sts = SPC_ReadFromMem_Cmd.IssueCommandARM(m_bRdMemDevice, uiBufferAddress, usTransferSize);
                            if (sts == 0x00)
                            {
                                PESResult.AddRange(SPC_ReadFromMem_Cmd.bytBuffer);
                                // The ARM add routine reads a different entry layout but applies
                                // the same acceptance rules.
                                sts = AddSPCPESDataARM(ref PESResult, ref bDat, i, 0);
                            }
                            else
                            {
                                m_strErrorMsg = "      ReadMemoryError\r\n";
                            }
                            usInformation = SPC_ReadFromMem_Cmd.GetInformationBlock();
                            if (sts == 0x00)
                            {
                                break;
                            }
                        }
                        else
                        {
                            m_strErrorMsg = "      SeekAndDumpError\r\n";
                        }
                    }
                    if (sts != 0x00)
                    {
                        break;
                    }
                }
            }
            return sts;
        }
        /// <summary>
        /// DFT servo rawdata acquisition (Sector Number 512)
        /// </summary> 
        public int IBM_GetServoRawdata_DFT(ref List<short> bDat)
        {
            int sts = 0;
            uint iErrCnt = 3;
            // Expected total for this call. The final check compares it with the whole list, so
            // samples added before this call also count.
            ushort OneLoopSmp = (ushort)(m_uiSecCount * m_byNumRev);
            int iRevCount = m_byNumRev;
            byte ucNumOfResult = 1;
            ushort usTrnsSectors = (ushort)(m_uiSecCount * ucNumOfResult);
            int iProduct = m_Hddinfo.ModelType;
            List<byte> wk_bDat = new List<byte>();
            DFT_SeekAndDump DFTSeekAndDump_Cmd = new DFT_SeekAndDump(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            // A setup dump of one result and one sector comes first. Its data stays in wk_bDat
            // until the first try clears it.
            sts = DFTSeekAndDump_Cmd.IssueCommand(m_ptAtaIO, 0x01, 0x01, m_uiCylinder, m_byHead, m_bSeekCriteria, ref wk_bDat, iProduct);

            for (int i = 0; i < iRevCount; i++)
            {
                for (int j = 0; j < iErrCnt; j++)
                {
                    wk_bDat.Clear();
                    // Each try dumps one revolution of m_uiSecCount entries. A failed command
                    // triggers a soft reset before the next try.
                    sts = DFTSeekAndDump_Cmd.IssueCommand(m_ptAtaIO, ucNumOfResult, m_uiSecCount, m_uiCylinder, m_byHead, m_bSeekCriteria, ref wk_bDat, iProduct);
                    if (sts == 0x00)
                    {
                        sts = AddDFTPESData(ref wk_bDat, ref bDat, usTrnsSectors);
                        if (sts == 0x00)
                        {
                            break;
                        }
                    }
                    else
                    {
                        m_strErrorMsg = "      Vendor Command Failer\r\n";
                        SoftReset SoftReset_cmd = new SoftReset(m_diTest);
                        SoftReset_cmd.IssueCommand(m_ptAtaIO);
                    }
                }
                if (sts != 0x00)
                {
                    break;
                }
            }
            // Fewer samples than revolutions times sectors turns any earlier success into status
            // 1.
            if (bDat.Count < OneLoopSmp)
            {
                sts = 1;
            }
            wk_bDat.Clear();
            wk_bDat = null;
            return sts;
        }
        /// <summary>
        /// SPC rawdata acquisition (Sector Number 2048)
        /// </summary>
        public int IBM_GetServoRawdata2048(ref List<short> bDat, int m_ModelType)
        {
            int sts = 0;
            SPC_SeekAndDump SPC_SeekAndDump_Cmd = new SPC_SeekAndDump(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SPC_ReadFromMemory SPC_ReadFromMem_Cmd = new SPC_ReadFromMemory(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SpecialCommand SPCCommand = new SpecialCommand(m_diTest, m_ptAtaIO, m_Hddinfo);
            //Set Rev Count
            //1 Sector=32 bytes
            ushort usWk = (ushort)((m_uiSecCount * (m_byNumRev2048 + 3) / 32) + 1);
            // The long dump requests the 2048-sample revolutions plus three spare ones. With 400
            // sectors and 6 revolutions, that is 400 × 9 / 32 + 1 = 113.
            ushort[] usInformation = new ushort[0];
            uint uiBufferAddress = 0x00;
            ushort usTransferSize = 0x00;
            byte casel = 0x80;
            SPC_SeekAndDump_Cmd.IssueCommand(m_byHead, m_uiCylinder, 0x10, m_bDefaultSeekCriteria, casel, m_mStep, m_WithSysECC);
            if (sts == 0x00)
            {
                List<byte> PESResult = new List<byte>();
                int i = 0;
                // Up to three tries in mode 1, which copies m_uiSecCount × m_byNumRev2048 entries
                // from the flagged entry in a single pass.
                for (i = 0; i < 3; i++)
                {
                    PESResult.Clear();
                    sts = SPC_SeekAndDump_Cmd.IssueCommand(m_byHead, m_uiCylinder, usWk, m_bSeekCriteria, 0xa0, m_mStep, m_WithSysECC);
                    usInformation = SPC_SeekAndDump_Cmd.GetInformationBlock();
                    uiBufferAddress = (uint)((usInformation[0]));
                    usTransferSize = (ushort)((usInformation[1]));
                    if (usTransferSize > 100) usTransferSize = 100;
                    sts = SPC_ReadFromMem_Cmd.IssueCommand(m_bRdMemDevice, uiBufferAddress, usTransferSize);
                    if (sts == 0x00)
                    {
                        PESResult.AddRange(SPC_ReadFromMem_Cmd.bytBuffer);
                        sts = AddSPCPESData(ref PESResult, ref bDat, 0x00, 0x01);
                    }
                    else
                    {
                        m_strErrorMsg = "      ReadMemoryError\r\n";
                    }
                    usInformation = SPC_ReadFromMem_Cmd.GetInformationBlock();
                    if (sts == 0x00)
                    {
                        break;
                    }
                }
                // The message is set only after all three tries fail.
                if (i == 3 && sts != 0x00)
                {
                    m_strErrorMsg = "      SeekAndDumpError\r\n";
                }
            }
            return sts;
        }
        /// <summary>
        /// SPC rawdata acquisition
        /// </summary>
        public int IBM_GetServoRawdata2048_ARM(ref List<short> bDat, int m_ModelType, int NumofRev)
        {
            int sts = 0;
            // At least one long capture runs; the measurement routine passes 1.
            if (NumofRev < 1) NumofRev = 1;
            SPC_SeekAndDump SPC_SeekAndDump_Cmd = new SPC_SeekAndDump(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SPC_ReadFromMemory SPC_ReadFromMem_Cmd = new SPC_ReadFromMemory(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            SpecialCommand SPCCommand = new SpecialCommand(m_diTest, m_ptAtaIO, m_Hddinfo);
            //Set Rev Count
            //1 Sector=32 bytes
            ushort usWk = (ushort)((m_uiSecCount * (m_byNumRev2048 + 3) / 32) + 1);
            ushort[] usInformation = new ushort[0];
            uint uiBufferAddress = 0x00;
            ushort usTransferSize = 0x00;
            byte casel = 0x80;
            SPC_SeekAndDump_Cmd.IssueCommandARM(m_byHead, m_uiCylinder, 0x10, m_bDefaultSeekCriteria, casel, m_mStep, m_WithSysECC);
            if (sts == 0x00)
            {
                List<byte> PESResult = new List<byte>();
                for (int r = 0; r < NumofRev; r++)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        PESResult.Clear();
                        sts = SPC_SeekAndDump_Cmd.IssueCommandARM(m_byHead, m_uiCylinder, usWk, m_bSeekCriteria, 0xa0, m_mStep, m_WithSysECC);
                        usInformation = SPCCommand.Get_SCSB();
                        // The buffer address comes from status block words 10 and 11, and the size
                        // from word 1 of the dump's information block, capped at 100.
                        uiBufferAddress = (uint)((usInformation[10]) + ((usInformation[11]) << 16));
                        usInformation = SPC_SeekAndDump_Cmd.GetInformationBlock();
                        usTransferSize = usInformation[1];
                        if (usTransferSize > 100) usTransferSize = 100;
                        sts = SPC_ReadFromMem_Cmd.IssueCommandARM(m_bRdMemDevice, uiBufferAddress, usTransferSize);
                        if (sts == 0x00)
                        {
                            PESResult.AddRange(SPC_ReadFromMem_Cmd.bytBuffer);
                            sts = AddSPCPESDataARM(ref PESResult, ref bDat, 0x00, 0x01);
                        }
                        else
                        {
                            m_strErrorMsg = "      ReadMemoryError\r\n";
                        }
                        usInformation = SPC_ReadFromMem_Cmd.GetInformationBlock();
                        if (sts == 0x00)
                        {
                            break;
                        }
                    }
                    // A failed revolution sets the message, but the loop continues. The returned
                    // status is that of the last revolution.
                    if (sts != 0x00)
                    {
                        m_strErrorMsg = "      SeekAndDumpError\r\n";
                    }
                }
            }
            return sts;
        }
        /// <summary>
        /// DFT rawdata acquisition
        /// </summary>
        /// <param name="bDat">Collected PES data</param>
        /// <param name="iProduct">Model type</param>
        public int IBM_GetServoRawdata2048_DFT(ref List<short> bDat, int iProduct)
        {
            int sts = 0;
            uint iErrCnt = 3;
            // Samples expected from the long dump, for example 400 × 6 = 2400.
            ushort OneLoopSmp = (ushort)(m_uiSecCount * m_byNumRev2048);
            List<byte> wk_bDat = new List<byte>();
            DFT_SeekAndDump DFTSeekAndDump_Cmd = new DFT_SeekAndDump(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            sts = DFTSeekAndDump_Cmd.IssueCommand(m_ptAtaIO, 0x01, 0x01, m_uiCylinder, m_byHead, m_bSeekCriteria, ref wk_bDat, iProduct);

            for (int j = 0; j < iErrCnt; j++)
            {
                wk_bDat.Clear();
                // One dump covers all long-capture revolutions, and up to three tries are made,
                // with a soft reset after each failed command.
                sts = DFTSeekAndDump_Cmd.IssueCommand(m_ptAtaIO, m_byNumRev2048, m_uiSecCount, m_uiCylinder, m_byHead, m_bSeekCriteria, ref wk_bDat, iProduct);
                if (sts == 0x00)
                {
                    sts = AddDFTPESData(ref wk_bDat, ref bDat, OneLoopSmp);
                    if (sts == 0x00)
                    {
                        break;
                    }
                }
                else
                {
                    m_strErrorMsg = "      Vendor Command Failer\r\n";
                    SoftReset SoftReset_cmd = new SoftReset(m_diTest);
                    SoftReset_cmd.IssueCommand(m_ptAtaIO);
                }
            }
            wk_bDat.Clear();
            wk_bDat = null;
            return sts;
        }
        /// <summary>
        /// Add DFT rawdata 
        /// </summary>
        public int AddDFTPESData(ref List<byte> wk_bDat, ref List<short> bDat, ushort OneLoopSmp)
        {
            int sts = 0;
            //ZONE HEADER
            byte ZoneHeaderSize = 16;
            byte EntrySize = 16;
            byte ReservedAreaSize = 8;
            uint dwW = 0;
            uint dwBK = 0;
            long lgSum = 0;
            bool wrrt_mrg = false;
            // ModelType 1 uses a 6-byte reserved area and position byte 4, and other models use 8
            // and 6. This overwrites the offset SetCriteria chose.
            if (m_Hddinfo.ModelType == 0x01)
                ReservedAreaSize = 6;
            if (m_Hddinfo.ModelType == 0x01) 
                m_iPosStartPoint = 4;
            else 
                m_iPosStartPoint = 6;

            int iOfsete = 0;
            // Bytes 12 and 13 form a little-endian count of 16-byte blocks to skip. Bytes 0x02,
            // 0x00 give 32 bytes.
            iOfsete = (wk_bDat[0x0c] + (ushort)(wk_bDat[0x0d] << 8)) * 16;
            int OffsetPos = ZoneHeaderSize + ReservedAreaSize + iOfsete;
            //loop(1)find the position where Wedge_User_Data bit is on
            int iRL = 0;
            int iBitPos = 0;
            byte ServoEntry;
            // Finds the first entry, after header, reserved area and skip, whose first byte has
            // bit 0 set. iRL keeps its byte offset, or 0 when no entry has the bit. Running past
            // the list ends the scan with DF_ERROR and nothing added.
            for (int i = 0; i < OneLoopSmp; i++)
            {
                iBitPos = OffsetPos + i * EntrySize;
                if (iBitPos + OneLoopSmp > wk_bDat.Count)
                {
                    sts = (int)EN_STS.DF_ERROR;
                    break;
                }
                ServoEntry = wk_bDat[iBitPos];
                if ((ServoEntry & 0x01) == 1)
                {
                    iRL = i * EntrySize;
                    break;
                }
            }
            //loop(2)Extract the bank number of each entry. If it differs, apply the margin to the PES value.
            if (sts == 0)
            {
                // Samples are read from iRL + offset + skip onward, so they begin at the flagged
                // entry. passednumber is the byte count the list must exceed before any sample is
                // taken.
                int passednumber = iRL + (OneLoopSmp * EntrySize) + iOfsete;
                short iCH5 = 0;
                int iCH5YL = 0;
                int Offset_CH5YL = iRL + m_iPosStartPoint + iOfsete;
                // The four bytes before the first sample form a little-endian reference word. Each
                // sample's own four preceding bytes are compared with it.
                dwBK = (uint)wk_bDat[Offset_CH5YL - 4];
                dwBK += (uint)wk_bDat[Offset_CH5YL - 3] << 8;
                dwBK += (uint)wk_bDat[Offset_CH5YL - 2] << 16;
                dwBK += (uint)wk_bDat[Offset_CH5YL - 1] << 24;
                if (wk_bDat.Count > passednumber)
                {
                    for (int j = 0; j < OneLoopSmp; j++)
                    {
                        iCH5YL = Offset_CH5YL + j * EntrySize;
                        iCH5 = wk_bDat[iCH5YL];
                        dwW = (uint)wk_bDat[iCH5YL - 4];
                        dwW |= (uint)wk_bDat[iCH5YL - 3] << 8;
                        dwW |= (uint)wk_bDat[iCH5YL - 2] << 16;
                        dwW |= (uint)wk_bDat[iCH5YL - 1] << 24;
                        // When a sample's word differs, the difference times 256 is added to its
                        // byte. A word one above the reference turns 0x40 into 0x140, or 320.
                        if (dwBK != dwW)
                        {
                            iCH5 += (short)((short)(dwW - dwBK) * 256);
                            wrrt_mrg = true;
                        }

                        bDat.Add(iCH5);
                        lgSum += iCH5;
                    }
                }
                else
                {
                    sts = (int)EN_STS.DF_ERROR;
                }
            }
            //loop(3)Remove the average offset from the added data.
            if (wrrt_mrg)
            {
                int iOffsetRL = bDat.Count - OneLoopSmp;
                short shortAve = (short)(lgSum / OneLoopSmp);
                shortAve = (short)(shortAve / 256);
                if (shortAve != 0)
                {
                    shortAve = (short)(shortAve * 256);
                    for (int k = iOffsetRL; k < bDat.Count; k++)
                    {
                        bDat[k] = (short)(bDat[k] - shortAve);
                    }
                }
            }
            return sts;
        }
        /// <summary>
        /// Add SPC PES data 
        /// </summary>
        public int AddSPCPESData(ref List<byte> wk_bDat, ref List<short> bDat, int RevCnt, byte mode)
        {
            // Starts as DF_ERROR and becomes PASS only after every check. Every early return
            // leaves bDat untouched.
            int sts = (int)enSts.DF_ERROR;
            
            byte ZoneHeaderSize = 16; //Zone Header Size=16bytes
            byte EntrySize = 16; //Servo Entry=4*4bytes
            byte ReservedAreaSize = 9; //ServoEntry 9bytes
            // Layout: a 16-byte header, then 16-byte entries, with entry k starting at 16 + 16·k.
            // OffsetPos 25 points at byte 9 of entry 0. Bytes 0 and 1 give the entry count, high
            // byte first.
            int OffsetPos = ZoneHeaderSize + ReservedAreaSize;
            byte ServoEntry = 0;
            int iPassedCount = 0;
            int iPassedNumber = 0;

            //Sector count
            iPassedCount = wk_bDat[0] << 8;
            iPassedCount += wk_bDat[1];
            byte Head_Mask = 0x00;
            // Head mask applied to byte 9 of each entry: 0x02 for the read head, 0x20 for the
            // write head, and both bits for any other value.
            if (m_bHeadPosition == READ_HEAD) Head_Mask = 0x02;
            else if (m_bHeadPosition == WRITE_HEAD) Head_Mask = 0x20;
            else Head_Mask = 0x22;//Even if it is valid for the head either for Read, writewrite
            byte TmpResult = 0x00;
            int q = 0;
            int iEntryPos = 0;
            int executisnum = 0;
            // executisnum is the first entry whose masked byte is non-zero. The scan stops early
            // at the end of the data.
            for (q = 0; q < iPassedCount; q++)
            {
                iEntryPos = OffsetPos + (q * EntrySize);
                if (iEntryPos >= wk_bDat.Count)
                {
                    break;
                }
                TmpResult = (byte)(wk_bDat[iEntryPos] & Head_Mask);
                if (TmpResult != 0)//servo read check
                {
                    executisnum = q;
                    break;
                }
            }
            // A dump without the head bit is refused for revolution indexes 0 and 1. From index 2
            // on it is accepted, and executisnum stays 0.
            if (TmpResult == 0 && RevCnt < 0x02)
            {
                return sts;
            }
            //Servo read check
            bool executecheck = false;
            // The copy starts at the first entry whose byte 8 has bit 0 set. Without such an entry
            // the dump is refused after the next check.
            for (int i = 0; i < iPassedCount; i++)
            {
                ServoEntry = wk_bDat[OffsetPos - 0x01 + (i * EntrySize)];
                if ((ServoEntry & 0x01) == 0x01)
                {
                    executecheck = true;
                    iPassedNumber = i;
                    break;
                }
            }

            //Build Position check.
            byte TmpResult1 = wk_bDat[((executisnum + 1) * EntrySize) + 0x01];
            // Byte 1 of entry executisnum is compared with byte 1 of the following entries: in
            // mode 0 up to the entry count, and in mode 1 across the long capture plus the flag
            // position. Any mismatch refuses the dump; reaching the end of the data does not.
            byte TmpResult2 = 0x00;
            int iCheckPos = 0;
            if (mode == 0)
            {
                for (int i = 0; i < (iPassedCount - executisnum); i++)
                {
                    iCheckPos = ((executisnum + 1) * EntrySize) + (EntrySize * i) + 0x01;
                    if (iCheckPos >= wk_bDat.Count)
                    {
                        break;
                    }
                    TmpResult2 = wk_bDat[iCheckPos];
                    if (TmpResult1 != TmpResult2)
                    {
                        return sts;
                    }
                }
            }
            else
            {
                for (int i = 0; i < (int)((m_uiSecCount * m_byNumRev2048) + iPassedNumber); i++)
                {
                    iCheckPos = ((executisnum + 1) * EntrySize) + (EntrySize * i) + 0x01;
                    if (iCheckPos >= wk_bDat.Count)
                    {
                        break;
                    }
                    TmpResult2 = wk_bDat[iCheckPos];
                    if (TmpResult1 != TmpResult2)
                    {
                        return sts;
                    }
                }
            }

            // Check Head, Data change Flag
            if (executecheck == false)
            {
                return sts;
            }
            // Mode 0 copies from the flagged entry to the end of the count, then wraps entries
            // before it, so one revolution starts at the flag. A count of 400 with the flag at 37
            // gives 363 then 37 samples. If more than m_uiSecCount remain, only m_uiSecCount are
            // copied, with no wrap.
            int iCopyData = iPassedCount - iPassedNumber;
            int iStartNumber = iPassedNumber;
            if (mode == 0)
            {
                if (iCopyData > m_uiSecCount)
                {
                    iCopyData = (int)m_uiSecCount;
                    iStartNumber = 0;
                }
            }
            else
            {
                iCopyData = (int)m_uiSecCount * m_byNumRev2048;
                iStartNumber = 0;
            }
            // Converted from entry index to the byte offset where that entry starts.
            iPassedNumber = ZoneHeaderSize + iPassedNumber * EntrySize;
            int iJYB = 0;
            int iTotal = 0;
            uint yonkc = 0;
            // The reference cylinder is bytes 14–15 on ModelType 1 and bytes 13–15 on other
            // models, high byte first. The reference position is byte 10 on both.
            long lgW = 0;
            //Target Calculate
            if (m_Hddinfo.ModelType == 0x01)
            {
                m_TargetCyl = (uint)wk_bDat[14] << 8;
                m_TargetCyl += wk_bDat[15];
                m_TargetPES = wk_bDat[10];
            }
            else
            {
                m_TargetCyl = (uint)wk_bDat[13] << 16;
                m_TargetCyl += (uint)wk_bDat[14] << 8;
                m_TargetCyl += wk_bDat[15];
                m_TargetPES = wk_bDat[10];
            }

            //to skip PES array copy if not enough length left.
            if ((wk_bDat.Count - iPassedNumber) - 32 < iCopyData * EntrySize)
            {
                return sts;
            }
            // From here the dump is accepted and every sample is appended.
            sts = (int)enSts.PASS;
            // Each sample is the position byte − target + 128 + 256 × (entry cylinder − target
            // cylinder), clamped to −128..383. Position 0x90 with target 0x80 on the same cylinder
            // gives 144. One cylinder higher gives 400 before clamping, which becomes 383.
            for (int i = 0; i < iCopyData; i++)
            {
                iJYB = iPassedNumber + i * EntrySize;
                // The entry cylinder is bytes 2–3 on ModelType 1. On other models byte 0 is added
                // as the top byte above bytes 2–3.
                if (m_Hddinfo.ModelType == 0x01)
                {
                    yonkc = (uint)wk_bDat[iJYB + 2] << 8;
                    yonkc += wk_bDat[iJYB + 3];
                }
                else
                {
                    yonkc = (uint)wk_bDat[iJYB] << 16;
                    yonkc += (uint)wk_bDat[iJYB + 2] << 8;
                    yonkc += wk_bDat[iJYB + 3];
                }
                //bias difference convert to PES value
                iTotal = (int)(yonkc - m_TargetCyl) * 256;
                lgW = wk_bDat[iJYB + m_iPosStartPoint] + iTotal;
                lgW = (lgW - m_TargetPES) + 256;
                if (lgW > 0x1ff) lgW = 0x1ff;
                if (lgW < 0x000) lgW = 0x000;
                lgW -= 128;
                bDat.Add((short)lgW);
            }

            // The wrapped part converts entries 0 up to the flag the same way, completing the
            // revolution.
            for (int i = 0; i < iStartNumber; i++)
            {
                iJYB = ZoneHeaderSize + i * EntrySize;
                if (m_Hddinfo.ModelType == 0x01)
                {
                    yonkc = (uint)wk_bDat[iJYB + 2] << 8;
                    yonkc += wk_bDat[iJYB + 3];
                }
                else
                {
                    yonkc = (uint)wk_bDat[iJYB] << 16;
                    yonkc += (uint)wk_bDat[iJYB + 2] << 8;
                    yonkc += wk_bDat[iJYB + 3];
                }
                //bias difference convert to PES value
                iTotal = (int)(yonkc - m_TargetCyl) * 256;
                lgW = wk_bDat[iJYB + m_iPosStartPoint] + iTotal;
                lgW = (lgW - m_TargetPES) + 256;
                if (lgW > 0x1ff) lgW = 0x1ff;
                if (lgW < 0x000) lgW = 0x000;
                lgW -= 128;
                bDat.Add((short)lgW);
            }
            return sts;
        }
        /// <summary>
        /// Add SPC PES data (ARM firmware)
        /// </summary>
        public int AddSPCPESDataARM(ref List<byte> wk_bDat, ref List<short> bDat, int RevCnt, byte mode)
        {
            // Same acceptance rules and sample formula as the SPC add routine, with a different
            // entry layout.
            int sts = (int)enSts.DF_ERROR;

            byte ZoneHeaderSize = 16; //Zone Header Size=16bytes
            byte EntrySize = 16; //Servo Entry=4*4bytes
            byte ReservedAreaSize = 9; //ServoEntry9bytes
            int OffsetPos = ZoneHeaderSize + ReservedAreaSize;
            ushort ServoEntry = 0;
            int iPassedCount = 0;
            int iPassedNumber = 0;

            iPassedCount = (ushort)(wk_bDat[1] + (wk_bDat[0] << 8));
            byte Head_Mask = 0x00;
            // In this layout the head bits are 0x01 for the read head, 0x02 for the write head,
            // and 0x03 for any other value.
            if (m_bHeadPosition == READ_HEAD) Head_Mask = 0x01;
            else if (m_bHeadPosition == WRITE_HEAD) Head_Mask = 0x02;
            else Head_Mask = 0x03;//Even if it is valid for the head either for Read, writewrite
            byte TmpResult = 0x00;
            int q = 0;
            int iEntryPos = 0;
            int executisnum = 0;
            for (q = 0; q < iPassedCount; q++)
            {
                iEntryPos = OffsetPos + (q * EntrySize);
                if (iEntryPos >= wk_bDat.Count)
                {
                    break;
                }
                TmpResult = (byte)(wk_bDat[iEntryPos] & Head_Mask);
                if (TmpResult != 0)//servo read check
                {
                    executisnum = q;
                    break;
                }
            }
            if (TmpResult == 0 && RevCnt < 0x02)
            {
                return sts;
            }

            ushort ShortVal = 0x0040;
            int iCopyData = 0;
            int q1 = 0x18;
            int ii = q1 + 0x01;
            q1 = 0x18;
            // The copy starts at the first entry whose byte 9 has bit 0x40 set. iCopyData serves
            // only as a found flag until it is recomputed below.
            for (int i = 0; i < iPassedCount; i++)
            {
                ii = q1 + i * EntrySize + 0x01;
                ServoEntry = wk_bDat[ii];
                if ((ServoEntry & ShortVal) == ShortVal)
                {
                    iCopyData = 0x01;
                    iPassedNumber = i;
                    break;
                }
            }

            byte ServoEntry1;
            byte byV1 = 0x00;
            int jj = (executisnum + 0x01) * EntrySize;
            // The build-position check compares the high nibble of byte 0 of entry executisnum
            // with the same nibble in later entries.
            ServoEntry1 = (byte)(wk_bDat[jj] & 0xF0);
            //Build Position check of 2048
            if (mode == 0)
            {
                for (int i = 0; i < (iPassedCount - executisnum); i++)
                {
                    jj = (executisnum + 0x01) * EntrySize + EntrySize * i;
                    if (jj >= wk_bDat.Count)
                    {
                        break;
                    }
                    byV1 = (byte)(wk_bDat[jj] & 0xF0);
                    if (ServoEntry1 != byV1)
                    {
                        return sts;
                    }
                }
            }
            else
            {
                int count1 = (int)((m_uiSecCount * m_byNumRev2048) + iPassedNumber);

                for (int i = 0; i < count1; i++)
                {
                    jj = (executisnum + 0x01) * EntrySize + EntrySize * i;
                    if (jj >= wk_bDat.Count)
                    {
                        break;
                    }
                    byV1 = (byte)(wk_bDat[jj] & 0xF0);
                    if (ServoEntry1 != byV1)
                    {
                        return sts;
                    }
                }
            }
            if (iCopyData == 0x00)
            {
                return sts;
            }
            iCopyData = iPassedCount - iPassedNumber;
            int iStartNumber = iPassedNumber;
            if (mode == 0)
            {
                if (iCopyData > (long)m_uiSecCount)
                {
                    iCopyData = (int)m_uiSecCount;
                    iStartNumber = 0;
                }
            }
            else
            {
                iCopyData = (int)m_uiSecCount * m_byNumRev2048;
                iStartNumber = 0;
            }
            iPassedNumber = ZoneHeaderSize + iPassedNumber * EntrySize;
            int yonfc = 0;
            uint yonyc = 0;
            int iTotal = 0;
            // The reference cylinder is assembled from byte 12 as the low byte, byte 15 as the
            // middle byte and byte 14 as the high byte. The target position is byte 13.
            m_TargetCyl = (uint)wk_bDat[12] & 0xFF;
            m_TargetCyl |= ((uint)wk_bDat[15] & 0xFF) << 8;
            m_TargetCyl |= ((uint)wk_bDat[14] & 0xFF) << 16;
            m_TargetPES = (byte)(wk_bDat[13] & 0xFF);
            long lgW;

            //to skip PES array copy if not enough length left.
            if ((wk_bDat.Count - iPassedNumber) - 32 < iCopyData * EntrySize)
            {
                return sts;
            }
            sts = (int)enSts.PASS;
            for (int i = 0; i < iCopyData; i++)
            {
                yonfc = iPassedNumber + i * EntrySize;
                // The entry cylinder is bytes 6, 7, 4 and 5, most significant first. The offset
                // and clamping match the other add routine.
                yonyc = (uint)wk_bDat[yonfc + 6] << 24;  
                yonyc += (uint)wk_bDat[yonfc + 7] << 16;
                yonyc += (uint)wk_bDat[yonfc + 4] << 8;
                yonyc += wk_bDat[yonfc + 5];
                //bias difference convert to PES value
                iTotal = (int)(yonyc - m_TargetCyl) * 256;
                lgW = wk_bDat[yonfc + m_iPosStartPoint] + iTotal;
                lgW = (lgW - m_TargetPES) + 256;
                if (lgW > 0x1ff) lgW = 0x1ff;
                if (lgW < 0x000) lgW = 0x000;
                lgW -= 128;
                bDat.Add((short)lgW);
            }

            for (int i = 0; i < iStartNumber; i++)
            {
                yonfc = ZoneHeaderSize + i * EntrySize;
                yonyc = (uint)wk_bDat[yonfc + 6] << 24;  
                yonyc += (uint)wk_bDat[yonfc + 7] << 16;
                yonyc += (uint)wk_bDat[yonfc + 4] << 8;
                yonyc += wk_bDat[yonfc + 5];
                iTotal = (int)(yonyc - m_TargetCyl) * 256;
                lgW = wk_bDat[yonfc + m_iPosStartPoint] + iTotal;
                lgW = (lgW - m_TargetPES) + 256;
                if (lgW > 0x1ff) lgW = 0x1ff;
                if (lgW < 0x000) lgW = 0x000;
                lgW -= 128;
                bDat.Add((short)lgW);
            }
            return sts;
        }
        /// <summary>
        /// Divide rawdata into PES and Spectrum
        /// </summary>
        public void IBM_getDataset(ref List<short> bDat, ref double[] doPESRaw, ref double[] doSortedPES)
        {
            int iJYB = 0;
            ushort idx = 1;


            // Both arrays are replaced with exactly m_iNumOfSmp elements, and bDat must hold at
            // least that many samples.
            doPESRaw = new double[m_iNumOfSmp];
            doSortedPES = new double[m_iNumOfSmp];

            for (int i = 0; i < m_iNumOfSmp; i++)
            {
                doPESRaw[i] = Convert.ToDouble((bDat[i]));
                //rev number
                iJYB = (i % (int)m_uiSecCount) * m_byNumRev + (i / (int)m_uiSecCount);
                // Transposes revolution-major samples to sector-major order. Sample i, at
                // revolution i / secCount and sector i % secCount, goes to sector × m_byNumRev +
                // revolution. With 400 sectors and 100 revolutions, i = 401 lands at 101. Every
                // slot is filled once only when m_iNumOfSmp equals secCount × m_byNumRev.
                doSortedPES[iJYB] = doPESRaw[i];
                //sector index increment
                idx++;

                if (idx >= m_uiSecCount + 0x01)
                {
                    idx = 0x01;
                }
            }
        }

        /// <summary>
        /// PES Data Check
        /// </summary>
        public int PESDataCheck(ref uint m_uiSecCount, ref ArrayList alData)
        {
            int sts = 0x00;
            int iDup = 0;

            // Counts consecutive equal neighbours and fails once the run reaches a tenth of the
            // sector count passed in, which is the parameter, not the field. With 400 sectors, 40
            // equal pairs in a row, meaning 41 equal values, return 1. Each element must be a
            // boxed short for the unboxing casts to succeed.
            for (int k = 0; k < alData.Count - 1; k++)
            {
                if ((short)alData[k] == (short)alData[k + 1])
                {
                    iDup++;
                    if (iDup >= m_uiSecCount * 0.1)
                    {
                        sts = 1;
                        break;
                    }
                }
                else
                {
                    iDup = 0;
                }
            }

            return sts;
        }
        /// <summary>
        /// Retrieves hardware error history data
        /// </summary>
        public int GetHealthRecord(ref byte[] bBuffer)
        {
            int sts = 0;
            uint[] iReserve = new uint[0];
            CReservedArea cReservea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            cReservea.SecurityLevel = SecurityLevel;
            // Reads the reserved-area table named by the health-record identifier.
            sts = cReservea.GetReserveAreaData((byte)EN_DATA_INDEX.HEALTH_RECORD, ref iReserve);
            if (sts == 0)
            {
                if (iReserve.Length > 0)
                {
                    // Each 32-bit value yields two bytes, low byte first, and its upper 16 bits
                    // are dropped, so 0x1234 gives 0x34 then 0x12. bBuffer needs an even length of
                    // at most twice the record length.
                    for (int i = 0; i < bBuffer.Length; i += 2)
                    {
                        bBuffer[i] = (byte)(iReserve[i / 2] & 0xff);
                        bBuffer[i + 1] = (byte)((iReserve[i / 2] & 0xff00) >> 8);
                    }
                }
            }
            usRdRsvAreaStatus = cReservea.usRdRsvAreaStatus;

            // Returns 0 on every path. The reserved-area read status is left in usRdRsvAreaStatus
            // for the caller.
            return 0;
        }
    }
}
