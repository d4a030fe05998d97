/*
 * Measures head servo quality on Qualenix-family drives and compares per-head values kept in flash
 * ROM with values measured now. QualenixServoCalc first finds the outer and inner cylinders from
 * the physical addresses of LBA 0 and the maximum LBA. For each head in its range it then seeks,
 * collects a servo trace through vendor commands and parses the trace into position-error samples.
 * QualenixServoCalculation turns those samples into RRO, NRRO, stability, disk shift and FFT
 * peaks, scaled to nm per track. SetParameter(int) must run before GetQualenixServoStruct, which
 * calls the other SetParameter before each measurement and fills two result slots per head.
 * QualenixServoCheckOfMedaiSTW wraps each read in engineering and native mode, reduces the stored
 * and the current per-head data with CalculateSTW and compares the two sets head by head.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using NorteVex.Common;
using NorteVex.Utility;
using NorteVex.HDDTestSequence;
using NorteVex.ATACommands;
using NorteVexDirectIO;
using NorteVex.ATAQualenixCommands;

namespace NorteVex.ATAQualenixTestSequence
{
    /// <summary>
    /// Holds the settings of the current measurement in fields. The SetParameter overloads fill
    /// head, cylinder, range and trace mode. Hitachi_E_F_ModelMain and Qualenix_GetServeCalcData
    /// fill rpm, unit and results, and GetQualenixCalcResult copies the results out. Every
    /// measurement overwrites these fields, so one instance serves one measurement at a time.
    /// </summary>
    public sealed class QualenixServoCalc:ATAQualenixTests
    {
        /// <summary>Status bits reported in uitStatus for those results.</summary>
        private enum ModeSetupStatusBit : uint
        {
            /// <summary>
            /// Pass is zero and each failure has its own bit. GetServoResult_ErrorCase sets one of
            /// these values for a failed measurement, and GetQualenixCalcResult sets Pass.
            /// </summary>
            Pass = 0x00,
            SeekFail = 0x01,
            HeadSWFail = 0x02,
            NotExcuteItemFail = 0x04,
            UserCaneled = 0x08,
        }

        /// <summary>Indexes of the task file that ReadTaskFile returns.</summary>
        private enum RegID
        {
            /// <summary>
            /// Offsets into the 8-byte buffer that ReadTaskFile fills; slot 0 is not printed in the
            /// error-log table.
            /// </summary>
            Error = 1,
            SectorCount = 2,
            SectorNumber = 3,
            CylinderLow = 4,
            CylinderHight = 5,
            DeviceHead = 6,
            Status = 7,
        }

        /// <summary>Qualenix model types; TOSHIBA and later reply in the newer address format.</summary>
        private enum ModelNumber
        {
            /// <summary>
            /// Compared as ordered integers. SetParameter(int) picks GetPhyAddressNew for ModelType
            /// TOSHIBA or above, and GetTpiInformation skips the division by 1.5 only for IMPRA and
            /// IMPREZA.
            /// </summary>
            IMPRA = 1,
            IMPREZA = 2,
            TOSHIBA = 3,
        }

        /// <summary>
        /// The values are the spindle speeds themselves; Hitachi_E_F_ModelMain stores one in
        /// m_uiRpm, which goes to QualenixServoCalculation as the rpm.
        /// </summary>
        private enum DiskRPM : uint
        {
            FourThousand = 4200,
            FiveFourthousand = 5400,
        }

        /// <summary>Unit of the chart: tracks, or nm from the track width.</summary>
        private enum ChartType
        {
            /// <summary>
            /// NoShift keeps results in tracks (unit 1), while Nm scales them by the track width in
            /// nm. Both SetParameter overloads set chart type 1, so Nm is the branch taken.
            /// </summary>
            NoShift = 0,
            Nm = 1,
        }


        /// <summary>
        /// Spindle speed taken from the model name for the current measurement.
        /// </summary>
        private	uint           m_uiRpm;
        private	byte           m_byHead;
        /// <summary>
        /// Cylinder being measured. Qualenix_GetServoRawdata can move it in steps of 10 during
        /// retries, and the moved value is the one reported in the result.
        /// </summary>
        private uint           m_uiCylinder;
        /// <summary>
        /// Head range walked by GetQualenixServoStruct: the start is inclusive, the last is
        /// exclusive.
        /// </summary>
        private byte           m_StartHead;
        private byte           m_LastHead;
        /// <summary>
        /// Cylinders of the maximum LBA and of LBA 0, set by SetParameter(int) and cut to 16 bits.
        /// </summary>
        private ushort         m_InCylinder;
        private ushort         m_OutCylinder;
        /// <summary>
        /// 0 while measuring the outer cylinder, 1 for the inner one. Qualenix_GetServoRawdata
        /// reads it to step +10 (for 0) or −10 (for 1) after repeated failures.
        /// </summary>
        private byte           m_InOutFlag;
        private int            m_iTraceMode;
        private int            m_iChartType;

        /// <summary>
        /// Track width from GetTpiInformation, then the factor (track width × 1000) that turns
        /// results in tracks into the chart unit, with its label.
        /// </summary>
        private double          m_doTW;
        private double          m_doUnit;
        private string          m_strUnit;      
            
        /// <summary>
        /// Seek-and-trace attempts per call of Qualenix_GetServoRawdata.
        /// </summary>
        private int            MAX_TRY_COUNT = 15;


        /// <summary>
        /// Results of the last successful analysis. SetParameter(byte, uint, int) zeroes RRO, NRRO
        /// and disk shift before each measurement and allocates a fresh FFT peak table.
        /// </summary>
        private double          m_doRro;
        private double          m_doNRro;
        private double          m_doStd;
        private double          m_doDiskShift;
        private double[,]       m_FftMagnPeak;

        /// <summary>
        /// Text log of command failures and task-file dumps; this class only appends to it and
        /// never clears it.
        /// </summary>
        private string          m_strErrLog;

        /// <summary>
        /// Collects the calculator's debug log from every successful analysis.
        /// </summary>
        private System.Text.StringBuilder DebugLog = new System.Text.StringBuilder();
        
        public QualenixServoCalc(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
        }
        /// <summary>
        /// Stores the caller's list; every command object created later takes m_alCommandLIst by
        /// reference.
        /// </summary>
        public QualenixServoCalc(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
        }        

        public string strErrLog {
            get{return m_strErrLog; }
        }

        private static void SwapDoRef(ref double x, ref double y)
        {
            double  temp = x;
            x = y;
            y = temp;
        }

        public System.Text.StringBuilder GetDebugLog()
        {
            return DebugLog;
        }

        /// <summary>
        /// Zone Servo 측정을 위한 parameter setting
        /// </summary>
        /// <param name="Head">Physical Head Number</param>
        /// <param name="Cylinder">Cylinder Number</param>
        /// <param name="iTraceMode">trace collection mode</param>
        public void SetParameter(byte Head, uint Cylinder, int iTraceMode)
        {
            m_byHead          = Head;

            // Only when the head range is empty does this fall back to a one-head range starting
            // at Head. The QUALENIX SetParameter sets the range to 0..head count, so this branch is
            // skipped there.
            if (m_StartHead == m_LastHead)
            {
                m_StartHead = m_byHead;
                m_LastHead = (byte)(m_StartHead + 1);
            }
            m_uiCylinder      = Cylinder;
            m_iTraceMode      = iTraceMode;            
            // Chart type 1 is ChartType.Nm, which makes Hitachi_E_F_ModelMain scale the results to
            // nm.
            m_iChartType      = 1;
            
            m_doRro       = 0;
            m_doNRro      = 0;
            m_doDiskShift = 0;
            // A fresh 10 × 2 table of peak pairs. It stays zero if the analysis fails, and
            // Qualenix_GetServeCalcData replaces it with the calculator's table on success.
            m_FftMagnPeak = new double[10, 2];
            for (int i = 0; i < 10; i++)
            {
                m_FftMagnPeak[i, 0] = 0;
                m_FftMagnPeak[i, 1] = 0;
            }
        }

        /// <summary>
        /// SetParameter for QUALENIX procedure
        /// </summary>
        /// <param name="iTraceMode"></param>
        public void  SetParameter(int iTraceMode)
        {
            byte                    lphHd;
            UInt16                  curCyl;
            UInt64                  LBA;
            CHSRecord               mPhyData = new CHSRecord();
            ATAQualenixCommand              QualenixCmd;

            m_StartHead = 0;
            m_LastHead = (byte)m_Hddinfo.ziData.uiNumPhyHd;
            m_OutCylinder = 0;
            m_InCylinder = 0;
            LBA = 0;
            // One ReadPhysicalAddress object serves both lookups. The cylinder of LBA 0 becomes
            // the outer cylinder, and the cylinder of MaxLBA becomes the inner cylinder.
            QualenixCmd = new ReadPhysicalAddress(m_diTest, ref m_alCommandLIst);
            ((ReadPhysicalAddress)QualenixCmd).IssueCommand(m_ptAtaIO, LBA);
            // ModelType TOSHIBA or higher reads the reply with GetPhyAddressNew, earlier types
            // with GetPhyAddress; the second lookup makes the same choice.
            if (m_Hddinfo.ModelType >= (int)ModelNumber.TOSHIBA)
                ((ReadPhysicalAddress)QualenixCmd).GetPhyAddressNew(m_ptAtaIO, ref mPhyData);
            else
                ((ReadPhysicalAddress)QualenixCmd).GetPhyAddress(m_ptAtaIO, ref mPhyData);
            
            lphHd = (byte)mPhyData.btHd;
            // The cylinder is cut to 16 bits, matching the ushort fields and the UInt16 cylinder
            // that ATASeek receives later.
            curCyl = (UInt16)mPhyData.ulCyl;
            m_OutCylinder = curCyl;

            LBA = m_Hddinfo.MaxLBA;
            ((ReadPhysicalAddress)QualenixCmd).IssueCommand(m_ptAtaIO, LBA);
            if (m_Hddinfo.ModelType >= (int)ModelNumber.TOSHIBA)
                ((ReadPhysicalAddress)QualenixCmd).GetPhyAddressNew(m_ptAtaIO, ref mPhyData);
            else
                ((ReadPhysicalAddress)QualenixCmd).GetPhyAddress(m_ptAtaIO, ref mPhyData);
            
            lphHd = (byte)mPhyData.btHd;
            curCyl = (UInt16)mPhyData.ulCyl;
            m_InCylinder = curCyl;
            
            m_iTraceMode = iTraceMode;            
            m_iChartType = 1;            
        }

        /// <summary>
        /// Fills a result slot for a failed measurement. It uses the head and cylinder as last set,
        /// 9999.99 in each measured value, zero statistics, an empty unit, and a status bit chosen
        /// from the error code.
        /// </summary>
        private void GetServoResult_ErrorCase(ref ServoCalcDat stServoCalc, int sts)
        {
            stServoCalc.m_bHead          = m_byHead;
            stServoCalc.m_uiCylinder     = m_uiCylinder;
            stServoCalc.m_doRro          = 9999.99;
            stServoCalc.m_doNRro         = 9999.99;
            stServoCalc.m_doDiskShift    = 9999.99;
            stServoCalc.m_doStb          = 9999.99;

            stServoCalc.m_FftMagnPeak[0, 0] = 0;
            stServoCalc.m_FftMagnPeak[0, 1] = 0;
            stServoCalc.m_strUnit = string.Empty;

            stServoCalc.m_Max = 0;
            stServoCalc.m_Min = 0;
            stServoCalc.m_Ave = 0.0;

            // Code 0 maps to Pass, and any code not listed is reported as SeekFail.
            switch (sts)
            {
                case 0:
                    stServoCalc.uitStatus = (uint)ModeSetupStatusBit.Pass;
                    break;
                case (int)ARMErrorCode.SeekFail:
                    stServoCalc.uitStatus = (uint)ModeSetupStatusBit.SeekFail;
                    break;
                case (int)ARMErrorCode.HeadSwitchFail:
                    stServoCalc.uitStatus = (uint)ModeSetupStatusBit.HeadSWFail;
                    break;
                case (int)ARMErrorCode.NotExcuteItemFail:
                    stServoCalc.uitStatus = (uint)ModeSetupStatusBit.NotExcuteItemFail;
                    break;
                case (int)ARMErrorCode.UserCaneled:
                    stServoCalc.uitStatus = (uint)ModeSetupStatusBit.UserCaneled;
                    break;
                default:
                    stServoCalc.uitStatus = (uint)ModeSetupStatusBit.SeekFail;
                    break;
            }
        }
        /// <summary>
        /// QUALENIX procedure for servo Analysis
        /// </summary>
        /// <param name="stServoCalc">return servo analysis result</param> 
        /// <param name="Progress">progress value</param> 
        /// <returns></returns>
        public int GetQualenixServoStruct(ref ServoCalcDat[] stServoCalc, ref double Progress)
        {
            // SetParameter(int) must run first to set the cylinders and head range. stServoCalc
            // must hold at least two entries per head. The status returned is the last failure
            // seen, and it is 0 only when every measurement passed.
            int     iReturn = (int)ARMErrorCode.Pass;  // 0 is no error
            int     lastSts = 0;
            
            byte    PhyHead = m_StartHead;
            int     MaxPhyHead = m_LastHead - m_StartHead;
            double  maximumProgress;//10% progress is init&set to outer
            int     genIndex = 0;
            // Progress climbs from 0.1 to 0.9 in equal parts, half a head's share after each of
            // its two measurements. With 4 heads each share is 0.2, so progress rises by 0.1 per
            // measurement; the final value is then overwritten with 0.8.
            maximumProgress = ((1.0-0.1-0.1)/MaxPhyHead);

            Progress = 0.1;//init & set to outer done
            for (int head = 0; head < MaxPhyHead; head++)
            {
                // Slot 2×head holds the outer-cylinder result and slot 2×head+1 the inner one;
                // with 3 heads that is slots 0 to 5.
                genIndex = (head * 2) + 0;
                // Must be set before Hitachi_E_F_ModelMain, because the raw-data collection reads
                // it to choose the direction of its cylinder step.
                m_InOutFlag = (byte)0;

                // Resets the per-measurement results and points m_byHead and m_uiCylinder at this
                // head's outer cylinder.
                SetParameter(PhyHead, m_OutCylinder, m_iTraceMode);
                iReturn = Hitachi_E_F_ModelMain();
                if(iReturn==(int)ARMErrorCode.Pass)
                    GetQualenixCalcResult(ref stServoCalc[genIndex]);
                else
                {//-- error case
                    // A later pass does not clear this, so a single failure anywhere decides the
                    // returned status.
                    lastSts = iReturn;
                    GetServoResult_ErrorCase(ref stServoCalc[genIndex],iReturn);
                }
                Progress += (maximumProgress/2);

                m_InOutFlag = 1;
                SetParameter(PhyHead, m_InCylinder, m_iTraceMode);
                iReturn = Hitachi_E_F_ModelMain();
                if(iReturn==(int)ARMErrorCode.Pass)
                    GetQualenixCalcResult(ref stServoCalc[genIndex+1]);
                else
                {//-- error case
                    lastSts = iReturn;
                    GetServoResult_ErrorCase(ref stServoCalc[genIndex+1],iReturn);
                }
                Progress += (maximumProgress/2);
                
                // Physical heads are numbered from m_StartHead; head is only the zero-based loop
                // index.
                PhyHead++;   //최대 헤드수만큼 측정을 반복                
            }
            iReturn = lastSts;
            Progress = 0.8;
            return iReturn;
        }

        /// <summary>
        /// 측정한 Servo값을 Parameter에 저장
        /// </summary>
        /// <param name="stServoCalc">Return Servo Parameter</param> 
        public void GetQualenixCalcResult(ref ServoCalcDat stServoCalc)
        {
            // Copies the results of the last Hitachi_E_F_ModelMain run. The cylinder is
            // m_uiCylinder after any retry shift, which may differ from the one passed to
            // SetParameter.
            stServoCalc.m_bHead = m_byHead;
            stServoCalc.m_uiCylinder = m_uiCylinder;
            stServoCalc.m_doRro = m_doRro;
            stServoCalc.m_doNRro = m_doNRro;
            stServoCalc.m_doStb = m_doStd;
            stServoCalc.m_doDiskShift = m_doDiskShift;                             
            stServoCalc.m_FftMagnPeak = m_FftMagnPeak;            
            stServoCalc.m_strUnit =  m_strUnit;
            stServoCalc.uitStatus = (uint)ModeSetupStatusBit.Pass;
        }

        /// <summary>
        /// E & F-Model 별 Zone Servo 결과 분석 
        /// </summary>
        /// <returns></returns>
        public int Hitachi_E_F_ModelMain()
        {
            // Derives the rpm and the result unit, then runs the measurement and returns the
            // status of Qualenix_GetServeCalcData unchanged.
            int     iReturn = (int)ARMErrorCode.Pass;
            
            // Names starting with HITACHI use the character at index 13, where 'A' gives 4200 rpm.
            // Other names use characters 3–4, where "42" gives 4200 rpm. Every other value gives
            // 5400 rpm.
            if (m_Hddinfo.ModelName.Substring(0, 7) == "HITACHI")
            {
                if (m_Hddinfo.ModelName.Substring(13, 1) == "A")
                    m_uiRpm = (uint)DiskRPM.FourThousand;
                else
                    m_uiRpm = (uint)DiskRPM.FiveFourthousand;
            }
            else
            {
                if (m_Hddinfo.ModelName.Substring(3, 2) == "42")
                    m_uiRpm = (uint)DiskRPM.FourThousand;
                else
                    m_uiRpm = (uint)DiskRPM.FiveFourthousand;
            }            

            // The TPI file is read again for each measurement.
            m_doTW = GetTpiInformation(m_Hddinfo.ModelName);          
           
            switch (m_iChartType)
            {       
                case (int)ChartType.NoShift:
                    m_doUnit = 1;
                    m_strUnit = "Track";
                    break;
                case (int)ChartType.Nm:
                    // Track width in micrometres × 1,000,000 / 1000 is the width × 1000, i.e. nm
                    // per track; 0.16 µm gives a factor of 160.
                    m_doUnit = m_doTW * 1000000 / 1000;
                    m_strUnit = "nm";
                    break;                
            }
            iReturn = Qualenix_GetServeCalcData();
            return iReturn;
        }
        /// <summary>
        /// 모델명 및 용량에 대한 TPI 정보를 읽어옴
        /// </summary>
        /// <param name="strModel"></param>
        /// <returns></returns>
        public double GetTpiInformation(string strModel)
        {
            // Looks the model up in TPI_Information.txt next to the executable and turns its TPI
            // into a track width.
            string        curLine = "";
            UInt32        iRefTPI = 0;
            Int32         ret_compare = 0;
            string          m_FilePath;
            char[]          strSplitTab = {',', '\t'};     // text 파일 구분 기호 

            m_FilePath = Application.StartupPath + "\\TPI_Information.txt";
            if (!File.Exists(m_FilePath))
            {                    
                return -999999.9;
            }

            // Each line is split on commas and tabs. Field 0 is a model name, and the first
            // non-empty later field is parsed as the TPI. Convert.ToUInt32 throws on a field that
            // is not a whole number.
            StreamReader    sr = new StreamReader(m_FilePath, System.Text.Encoding.Default);

            while (sr.Peek() != -1)
            {
                curLine = sr.ReadLine();
                if (curLine == "")
                    continue;
                string[] splitTab = curLine.Split(strSplitTab);

                // A first field of MODEL marks a header row.
                if (splitTab[0] == "MODEL")
                {//-- Skip comment Line
                    continue;
                }
                else if (splitTab[0].Substring(0, 2) == "DK")//-- DK1BA180
                {
                    // Names beginning with DK get HITACHI_ in front before they are compared with
                    // the drive's model name.
                    splitTab[0] = "HITACHI_" + splitTab[0];
                }


                // Model 정보에 해당하는 TPI만 가져옴     
                ret_compare = CompareModelName(strModel, splitTab[0]);
                // Every line for which CompareModelName returns nonzero overwrites iRefTPI, so the
                // last matching line in the file wins.
                if (ret_compare != 0)
                {
                    for (int i = 1; i < splitTab.Length; i++)
                    {
                        if (splitTab[i].Length > 0)
                        {
                            string strTemp1 = splitTab[i];
                            string strTemp = strTemp1.Trim();
                            iRefTPI = Convert.ToUInt32(strTemp);
                            break;
                        }
                    }
                }
            }
            sr.Close();

            double          doTW;
            // 0.0254 is metres per inch, so 0.0254 / TPI × 1,000,000 is the track pitch in
            // micrometres; 150000 TPI gives about 0.1693.
            doTW = (0.0254 / iRefTPI) * 1000000;  // Track Width(unit micro Inch)

            // For model types other than IMPRA and IMPREZA the width is divided by 1.5, so 0.1693
            // becomes about 0.1129.
            if (m_Hddinfo.ModelType != (int)ModelNumber.IMPRA && m_Hddinfo.ModelType != (int)ModelNumber.IMPREZA)
                doTW /= 1.5;
            return doTW;
        }

        /// <summary>
        /// Servo 분석을 위한 측정 및 결과 분석을 수행
        /// </summary>
        /// <returns></returns>
        public int Qualenix_GetServeCalcData()
        {
            // Collects a servo trace at m_byHead and m_uiCylinder, then analyses it into the
            // result fields. Returns Pass, HeadSwitchFail or SeekFail.
            int     iReturn = (int)ARMErrorCode.Pass;
            uint    iOrgCyl=0;
            ArrayList bDat = new ArrayList();

            //--------------------------------------------
            // STEP 0 TRY & RETRY...COLLECTION=>ANALYSIS
            //--------------------------------------------
            iOrgCyl = m_uiCylinder;
            // At most two collection attempts. On failure the cylinder is restored, because
            // Qualenix_GetServoRawdata moves it by reference when it steps away from a bad spot, and a
            // soft reset clears the drive state before the next try.
            for(int tryCount=0; tryCount<2;tryCount++)
            {//-- TRY count is "2"
                //--------------------------------------------
                // STEP 1. COLLECTION...SERVO RAW-DATA
                //--------------------------------------------
                iReturn = Qualenix_GetServoRawdata(ref m_byHead, ref m_uiCylinder, m_iTraceMode, ref bDat);
                // A pass leaves the loop before the status rewrite below.
                if(iReturn == (int)ARMErrorCode.Pass)
                    break;
                else
                {//-- init &set for RETRY due to "Read Mode Setup" Fail
                    m_uiCylinder = iOrgCyl;

                    ATACommand m_CommandSoftReset = new SoftReset(m_diTest);
                    m_CommandSoftReset.IssueCommand(m_ptAtaIO);
                }
                // After a failed try, any code other than HeadSwitchFail is reported as SeekFail.
                if(iReturn != (int)ARMErrorCode.HeadSwitchFail)
                    iReturn = (int)ARMErrorCode.SeekFail;
            }//-- END..."for(int tryCount=0; tryCount<2; tryCount++)"
            // A collection that passed but produced no bytes also counts as SeekFail.
            if (bDat.Count == 0)
                iReturn = (int)ARMErrorCode.SeekFail;

            //--------------------------------------------
            // STEP 2. COLLECTION...SERVO RAW-DATA
            //              CALCULATE OUT
            //--------------------------------------------
            if (iReturn == (int)ARMErrorCode.Pass)
            {
                double doTagPos;
                UInt16 usNumOfSampling;
                UInt32 uiSecCount = 0;
                double[] doPESRaw = new double[0];
                double[] doPESSort = new double[0];
                //-- Extract
                doTagPos = getTargetPosition(ref bDat);
                usNumOfSampling = getNumberOfSampling(ref bDat);
                // A zero sample count is refused here, because NORRATIX_getDataset would otherwise
                // build empty arrays and divide by its sector count.
                if (usNumOfSampling == 0)
                {
                    iReturn = (int)ARMErrorCode.SeekFail;
                    return iReturn;
                }
                // Converts the 5-byte records into positions relative to the target and trims the
                // count to whole revolutions. It also sets uiSecCount to samples per revolution.
                NORRATIX_getDataset(doTagPos, ref bDat, ref usNumOfSampling, ref uiSecCount, ref doPESRaw, ref doPESSort);
                // The raw buffer is emptied once the arrays are built; only doPESRaw and doPESSort
                // are used after this.
                bDat.Clear();
                if (uiSecCount == 0)
                {
                    iReturn = (int)ARMErrorCode.SeekFail;
                    return iReturn;
                }
                
                //-- Analysis
                // Revolution 당 측정된 Samples 수
                byte iNumOfRev = (byte)(usNumOfSampling / uiSecCount);
                // The revolution count handed over with it is the trimmed sample count over
                // samples per revolution; for example 100 / 5 gives 20.
                int NrroRanage = 2048;//-- fixed in ARM
                QualenixServoCalculation mServoCalcuation = new QualenixServoCalculation((int)uiSecCount, iNumOfRev, (int)m_uiRpm, usNumOfSampling, NrroRanage);
                
                mServoCalcuation.pUnit = m_doUnit;  //계산 결과 단위 가지  Track/m_doUnit                                                                                                       
                mServoCalcuation.MeasurementServo(ref doPESRaw, ref doPESSort);
            
                // RRO, NRRO and stability are scaled by m_doUnit into the chart unit, while disk
                // shift is stored as the calculator returns it.
                m_doRro = mServoCalcuation.pRRO * m_doUnit;
                m_doNRro = mServoCalcuation.pNRRO * m_doUnit;
                m_doStd = mServoCalcuation.pStability * m_doUnit;
                m_doDiskShift = mServoCalcuation.pDiskShift;
                m_FftMagnPeak = mServoCalcuation.GetFFTTopValues();                
                DebugLog.Append(mServoCalcuation.GetDebugLog());
            }

            //--------------------------------------------
            // STEP 3. EXIT...SERVO RAW-DATA
            //--------------------------------------------
            bDat.Clear();   //-- Servo Raw Data Clear
            return iReturn;
        }

        public int Qualenix_GetServoRawdata(ref byte byHead, ref uint uiCylinder, int iTraceMode, ref ArrayList bDat)
        {
            // Wraps the trace in engineering mode and native mode. Each is turned ON in that order
            // and OFF in reverse, and OFF is sent only for a mode whose ON passed. The OFF results
            // do not change the returned status.
            int     iReturn = (int)ARMErrorCode.Pass;
            int     iTryNmh = 0;

            ATAQualenixCommand QUALENIXCmd;
            // One soft-reset object serves every failed trace in the retry loop.
            SoftReset m_Reset = new SoftReset(m_diTest);
            QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
            iReturn = ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
            if (iReturn != (int)ARMErrorCode.Pass)
            {//-- Read Mode Setup Fail..this error will goto SoftReset ==> Seek...Proc.	
                m_strErrLog += "      EngineeringMode (ON) Error " + "\r\n";
            }
            else
            {
                QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                iReturn = ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
                if (iReturn != (int)ARMErrorCode.Pass)
                {//-- Read Mode Setup Fail..this error will goto SoftReset ==> Seek...Proc.
                    m_strErrLog += "      NativeMode (ON) Error " + "\r\n";
                }
                else
                {//Read Servo Trace Data by CYLINDER
                    // Each try seeks, switches from TACH to servo with argument 0, waits 100 ms
                    // and traces. The loop ends on the first trace that passes, or on
                    // HeadSwitchFail after a trace error.
                    for (int retryCnt = 0; retryCnt < MAX_TRY_COUNT; retryCnt++)
                    {//--일반적으로 15번 정도 돌만큼 작성하지만 ZoneServo가 상황에 따라 Seek 실패가 발생하기 때문에 기회를 확대한다..
                        ATACommand ataCmd = new ATASeek(m_diTest, ref m_alCommandLIst);
                        iReturn = ((ATASeek)ataCmd).IssueCommand(m_ptAtaIO, byHead, (UInt16)uiCylinder);
                        if (iReturn == (int)ARMErrorCode.Pass)
                        {//-- Seek Completed
                            ATAQualenixCommand SetupSrvCmd;
                            SetupSrvCmd = new ChangeFromTACHtoServo(m_diTest, ref m_alCommandLIst);
                            ((ChangeFromTACHtoServo)SetupSrvCmd).IssueCommand(m_ptAtaIO, 0);
                            System.Threading.Thread.Sleep(100);

                            ATAQualenixCommand TrcCmd;
                            TrcCmd = new TraceTheSettingPositionData(m_diTest, ref m_alCommandLIst);
                            iReturn = ((TraceTheSettingPositionData)TrcCmd).IssueCommand(m_ptAtaIO, ref bDat, byHead, (UInt16)uiCylinder, iTraceMode);
                            if (iReturn == (int)ARMErrorCode.Pass)
                            {
                                break;
                            }
                            else
                            {//-- trace Error 발생
                                m_strErrLog = m_strErrLog + "      TraceTheSettingPositionData Error " + "\r\n";

                                byte[] bytBuffer;
                                bytBuffer = new byte[8];

                                ((TraceTheSettingPositionData)TrcCmd).ReadTaskFile(m_ptAtaIO, ref bytBuffer);
                                // Dumps the task-file registers as one table row of hex bytes,
                                // status first. This runs before the soft reset below, so it shows
                                // the state the failed trace left.
                                m_strErrLog += "      +------------------------------------------------+" + "\r\n";
                                m_strErrLog += "      | [ST] | [ER] | [SC] | [SN] | [CL] | [CH] | [DH] |" + "\r\n";
                                m_strErrLog += "      |------+------+------+------+------+------+------+" + "\r\n";
                                m_strErrLog += "      ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.Status].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.Error].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.SectorCount].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.SectorNumber].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.CylinderLow].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.CylinderHight].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|  " + bytBuffer[(int)RegID.DeviceHead].ToString("X2") + "  ";
                                m_strErrLog = m_strErrLog + "|" + "\r\n";
                                m_strErrLog += "      +------------------------------------------------+" + "\r\n";


                                m_Reset.IssueCommand(m_ptAtaIO);

                                // A head-switch failure ends the retries at once; the caller then
                                // keeps HeadSwitchFail as its status instead of turning it into
                                // SeekFail.
                                if (iReturn == (int)ARMErrorCode.HeadSwitchFail)
                                    break;

                                ((ChangeFromTACHtoServo)SetupSrvCmd).IssueCommand(m_ptAtaIO, 1);
                            }
                        }
                        else
                        {//-- seek fail
                            m_strErrLog = m_strErrLog + "      Seek Error(" + uiCylinder + ")" + "\r\n";
                        }

                        //--
                        if (iReturn != (int)ARMErrorCode.Pass)
                        {//--실패가 3회 누적되면 Seek 위치를 10 Cylinder 옮겨서 재시도한다..
                            // Seek and trace failures share this counter. After every third
                            // failure the target moves 10 cylinders, and the change reaches the
                            // caller through the ref parameter. With 15 tries starting at 1000 on
                            // the outer pass, tries 4, 7, 10 and 13 start at 1010, 1020, 1030 and
                            // 1040.
                            iTryNmh++;
                            if (iTryNmh >= 3)
                            {
                                iTryNmh = 0;
                                if (m_InOutFlag == 0)//-- MI인지 아님
                                    uiCylinder = uiCylinder + 10;
                                else
                                    uiCylinder = uiCylinder - 10;
                            }
                        }
                    }
                    //-- Serial Mode Off
                    QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                    ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
                }
                //-- Engineering Mode Off
                QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
            }

            return iReturn;
        }
        
        public double getTargetPosition(ref ArrayList bDat)
        {
            // Reads bytes 2–5 as a big-endian 32-bit value and divides by 16384, giving tracks
            // with 14 fractional bits; bytes 00 01 00 00 give 65536 / 16384 = 4.0. Each element
            // must be a boxed byte, or the unboxing cast throws.
            UInt32 tmpTagPos = 0;
            double doTagPos = 0;

            tmpTagPos = (UInt32)((byte)bDat[2]) << 24;
            tmpTagPos += (UInt32)((byte)bDat[3]) << 16;
            tmpTagPos += (UInt32)((byte)bDat[4]) << 8;
            tmpTagPos += (byte)bDat[5];

            doTagPos = tmpTagPos / (16384.0);

            return doTagPos;
        }


        public UInt16 getNumberOfSampling(ref ArrayList bDat)
        {
            // Big-endian 16-bit count from bytes 6–7; 0x01, 0x90 gives 400.
            UInt16 usNumOfSampling = 0;

            usNumOfSampling = (UInt16)(((byte)bDat[6]) << 8);
            usNumOfSampling += (byte)bDat[7];

            return usNumOfSampling;
        }

        public void NORRATIX_getDataset(double doTagPos, ref ArrayList bDat, ref UInt16 usNumOfSampling, ref uint uiSecCount, ref double[] doPESRaw, ref double[] doSortedPES)
        {

            // Sample records start at byte 8 and take five bytes each: a start-mark byte, then the
            // position as a big-endian 32-bit value. bDat must therefore hold at least 8 + 5 ×
            // usNumOfSampling bytes.
            int i;
            int countOfData = 8;
            UInt32 tmpPES = 0;
            int idx = 0;

            byte[] byStartMark = new byte[usNumOfSampling];
            UInt32[] uiPES = new UInt32[usNumOfSampling];

            // countOfData always points at the next mark byte. At a mark the sample index advances
            // and the pointer jumps 5 ahead. The four bytes in between fill tmpPES from high to
            // low, and the last one stores it. For the first record the mark is at 8, the PES
            // bytes are 9–12 and the next mark is at 13. The loop stops at the mark after the last
            // record.
            for (i = 8; i < 65536; i++)
            {
                if (i == countOfData)
                {
                    idx++;
                    if (idx > usNumOfSampling)
                        break;
                    byStartMark[idx - 1] = (byte)bDat[i];
                    countOfData = countOfData + 5;
                    continue;
                }
                if (countOfData == i + 4)
                {
                    tmpPES = (UInt32)((byte)bDat[i]) << 24;
                    continue;
                }
                if (countOfData == i + 3)
                {
                    tmpPES += (UInt32)((byte)bDat[i]) << 16;
                    continue;
                }
                if (countOfData == i + 2)
                {
                    tmpPES += (UInt32)((byte)bDat[i]) << 8;
                    continue;
                }
                if (countOfData == i + 1)
                {
                    tmpPES += (byte)bDat[i];
                    uiPES[idx - 1] = tmpPES;
                    continue;
                }
            }

            // j becomes the index of the first sample whose mark is 1, or the array length when
            // there is none.
            int j = 0;
            // PES의 SectorCross 확인용 (01이 마크, 00은 non)
            for (j = 0; j < byStartMark.Length; j++)
            {
                if (byStartMark[j] == 1)
                    break;
            }


            // tmpSecnd counts samples from j up to and including the next mark, i.e. samples per
            // revolution; marks at 3 and 8 give 5. With no later mark it counts to the end of the
            // array.
            uint tmpSecnd = 0;
            for (i = j + 1; i < byStartMark.Length; i++)
            {
                tmpSecnd++;
                if (byStartMark[i] == 1)
                    break;
            }

            uiSecCount = tmpSecnd;
            if (tmpSecnd == 0)
            {
                usNumOfSampling = 0;
                doPESRaw = new double[0];
                doSortedPES = new double[0];
                return;
            }

            // The count is trimmed to whole revolutions starting at the first mark. With 103
            // samples, j=3 and tmpSecnd=5, tmpCnt is 20 and 100 samples are kept. tmpSecnd of 0 (no
            // mark, or a mark in the last slot) returns above with no samples.
            UInt16 tmpCnt = (UInt16)((usNumOfSampling - j) / tmpSecnd);
            usNumOfSampling = (UInt16)(tmpSecnd * tmpCnt);

            int tmpNum = 0;

            doPESRaw = new double[usNumOfSampling];
            doSortedPES = new double[usNumOfSampling];

            // doPESRaw starts at the first mark and holds positions in tracks relative to the
            // target. doSortedPES regroups them by slot within the revolution. With 5 per
            // revolution and 20 revolutions, raw sample 7 (slot 2 of revolution 1) lands at 2 × 20
            // + 1 = 41, so each slot's 20 revolutions sit side by side.
            for (i = 0; i < usNumOfSampling; i++)
            {
                doPESRaw[i] = (uiPES[i + j]) / 16384.0 - doTagPos;
                tmpNum = (i % (int)tmpSecnd) * (int)tmpCnt + (i / (int)tmpSecnd);
                doSortedPES[tmpNum] = doPESRaw[i];
            }
        }

    }

    /// <summary>
    /// Compares a per-head value stored in flash ROM with the same value measured now. GetServoCalc
    /// fills MFGResult and CurResult, and JudgeDiskShift marks heads that differ too much in
    /// JudgeResult. GetMeasureServoLog formats both sets. GetMediaCode and JudgePushPinORMediaSTW
    /// read and classify the media code.
    /// </summary>
    public class QualenixServoCheckOfMedaiSTW : ATAQualenixTests
    {
        public double[]                 CurResult;
        public double[]                 MFGResult;
        public byte[]                   JudgeResult;
        /// <summary>
        /// Bytes 443–465 of the sector read by GetMediaCode; the array stays empty until that read
        /// passes.
        /// </summary>
        public byte[]                   m_byFlashROM = new byte[0];

        /// <summary>
        /// Largest allowed difference; JudgeDiskShift sets it to 20 on each call.
        /// </summary>
        private double                  Criteria;

        /// <summary>
        /// Failure messages appended by the command methods; this class never clears them.
        /// </summary>
        public string m_strMsg;

        public QualenixServoCheckOfMedaiSTW(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
        }

        public int GetMediaCode(ref string MediaCode, ref string DiskCode)
        {
            // Reads one sector of the user ROM area at address 0x10. MediaCode comes from byte 450
            // and DiskCode from byte 338, each as a one-character string. Both keep their old
            // values if any command fails.
            int iReturn = (int)ARMErrorCode.Pass;

            UInt64 uiStartAddress = 0x10;  // Start address

            byte SelectArea = 0;        // 0 : User ROM Area, 1 : System ROM Area
            int MaxSector = 1;          // Max sector count of trace

            ATAQualenixCommand QUALENIXCmd;
            QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
            iReturn = ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
            if (iReturn == (int)ARMErrorCode.Pass)
            {
                QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                iReturn = ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
                if (iReturn == (int)ARMErrorCode.Pass)
                {//-- Read Flash-ROM Command
                    QUALENIXCmd = new QualenixReadFlashROM(m_diTest, ref m_alCommandLIst);
                    iReturn = ((QualenixReadFlashROM)QUALENIXCmd).IssueCommand(m_ptAtaIO, SelectArea, uiStartAddress, MaxSector);
                    if (iReturn == (int)ARMErrorCode.Pass)
                    {
                        MediaCode = Convert.ToChar(((QualenixReadFlashROM)QUALENIXCmd).bytBuffer[450]).ToString();
                        DiskCode = Convert.ToChar(((QualenixReadFlashROM)QUALENIXCmd).bytBuffer[338]).ToString();

                        int nStStartPoint = 443;
                        int nEdEndPoint = 465;
                        // 443 to 465 inclusive is 23 bytes.
                        m_byFlashROM = new byte[nEdEndPoint - nStStartPoint + 1];

                        for (int i = 0; i < m_byFlashROM.Length; i++)
                        {
                            m_byFlashROM[i] = ((QualenixReadFlashROM)QUALENIXCmd).bytBuffer[nStStartPoint + i];
                        }
                                
                    }
                    else
                    {
                        m_strMsg += "      Read Flash ROM Command Fail\r\n";
                    }
                    QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                    int iNativeOff = ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
                    if (iReturn == (int)ARMErrorCode.Pass)
                        iReturn = iNativeOff;
                }
                else
                {
                    m_strMsg += "      NativeMode Command Fail\r\n";
                }
                QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                // The returned status is the first earlier failure, otherwise the result of the
                // engineering mode OFF command.
                int iEngOff = ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
                if (iReturn == (int)ARMErrorCode.Pass)
                    iReturn = iEngOff;
            }
            else
            {
                m_strMsg += "      EngineeringMode Command Fail\r\n";
            }
            return iReturn;
        }

        public int JudgePushPinORMediaSTW(ref string MediaCode, ref string DiskCode)
        {
            // Returns 1 when MediaCode is "M". For any other MediaCode it returns 1 when DiskCode
            // has no character outside the class, where \b in this C# string is a backspace. That
            // means every character is A–Z, a–f or backspace, and an empty DiskCode also gives 1.
            // For example "C" gives 1 and "7" gives 0.
            int iRetrun = (int)ARMErrorCode.Pass;
            if (MediaCode == "M")           // STW Control ---> Media Code "M"
            {
                iRetrun = 1;
            }
            else if (MediaCode != "N" || MediaCode != "S")
            {
                System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex("[^\bA-Za-f]");

                if (!reg1.IsMatch(DiskCode))   // MFG Track Control ---> Media Code "N", "S" and Digit in ARM Fw 
                {
                    iRetrun = 1;
                }
            }
            return iRetrun;
        }

        public int GetServoCalc(ref double dlProgress)
        {
            // Reads the stored values first. Only when that passes does it set progress to 0.15
            // and measure the current values. JudgeResult starts all zero, so JudgeDiskShift only
            // ever sets entries to 1.
            int iReturn = (int)ARMErrorCode.Pass;

            byte maxHead = (byte)m_Hddinfo.ziData.uiNumPhyHd;
            CurResult = new double[(int)maxHead];
            MFGResult = new double[(int)maxHead];
            JudgeResult = new byte[(int)maxHead];

            iReturn = GetMFGServoCalc(ref MFGResult);
            if (iReturn == (int)ARMErrorCode.Pass)
            {
                dlProgress = 0.075 + 0.075;
                iReturn = GetCurrentServoCalc(ref CurResult, ref dlProgress);
            }
            return iReturn;
        }

        public byte JudgeDiskShift(ref double[] dlMFG, ref double[] dlCur, ref byte[] dljudge)
        {
            // Flags each head whose stored and current values differ by more than 20, and returns
            // 1 if any head is flagged. dlCur and dljudge must be at least as long as dlMFG, and
            // flags already set stay set. For example, 35.0 stored against 12.5 now differs by
            // 22.5 and is flagged, while a difference of exactly 20 is not.
            byte nReturn = 0;
            Criteria = 20;
            for (int i = 0; i < dlMFG.Length; i++)
            {
                double dlMargin = Math.Abs(dlMFG[i] - dlCur[i]);
                if (dlMargin > Criteria)
                {
                    dljudge[i] = 1;
                    nReturn = 1;
                }
            }
            return nReturn;
        }

        public string GetMeasureServoLog(ref double[] MFGData, ref double[] CurData)
        {
            // One block per head: the index, the stored value and the current value, each value
            // with three decimals.
            string strLog = "";
            for (int i = 0; i < MFGData.Length; i++)
            {
                strLog += "      Head      : " + i.ToString("") + "\r\n"; ;
                strLog += "      MFG Value : " + MFGData[i].ToString("0.000") + "\r\n"; ;
                strLog += "      Cur Value : " + CurData[i].ToString("0.000") + "\r\n"; ;
                strLog += "\r\n";
            }
            return strLog;
        }

        public int GetCurrentServoCalc(ref double[] dlCalcResult, ref double dlProgress)
        {
            // Reads each head on four DDT indexes with a count of 3 and copies 156 bytes per read
            // into Readbyte in head-major order. Head h, DDT d therefore starts at (4h + d) × 156.
            int iReturn = (int)ARMErrorCode.Pass;

            // 무조건 3번.. F1
            UInt32 uiDDTCount = (UInt32)3;
            byte byPhysicalHead = 0;
            byte byDDT = 0;

            ATAQualenixCommand QUALENIXCmd;
            QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
            iReturn = ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
            if (iReturn == (int)ARMErrorCode.Pass)
            {
                QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                iReturn = ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
                if (iReturn == (int)ARMErrorCode.Pass)
                {//-- Media STW
                    double doMarginStep = 0;
                    // Each of the 4 × heads reads adds 0.25 × 0.75 / heads, so the loop adds 0.75
                    // in all; with 4 heads each step is 0.046875 and progress moves from 0.15 to
                    // 0.9.
                    doMarginStep = (double)(1 / (double)m_Hddinfo.ziData.uiNumPhyHd) * 0.75;
                    doMarginStep = 0.25 * doMarginStep;

                    int iReadByteCount = 0;
                    int BytePerSector = 156;
                    byte[] Readbyte = new byte[(m_Hddinfo.ziData.uiNumPhyHd * 4) * BytePerSector];
                    QUALENIXCmd = new MediaSTWSupport(m_diTest, ref m_alCommandLIst);
                    for (UInt32 iHead = 0; iHead < m_Hddinfo.ziData.uiNumPhyHd; iHead++)
                    {
                        for (UInt32 iDDT = 0; iDDT < 4; iDDT++)
                        {
                            byPhysicalHead = (byte)iHead;
                            byDDT = (byte)iDDT;
                            iReturn = ((MediaSTWSupport)QUALENIXCmd).IssueCommand(m_ptAtaIO, byPhysicalHead, byDDT, (byte)uiDDTCount);
                            // Leaves the DDT loop, and the head loop is left right after it.
                            if (iReturn != (int)ARMErrorCode.Pass)
                                break;
                            Array.Copy(((MediaSTWSupport)QUALENIXCmd).bytBuffer, 0, Readbyte, iReadByteCount, BytePerSector);
                            iReadByteCount += BytePerSector;

                            dlProgress += doMarginStep;
                        }
                        if (iReturn != (int)ARMErrorCode.Pass)
                            break;
                    }
                    // Only a complete set of reads is analysed. dlCalcResult is replaced by a new
                    // array sized by its old length, built from offset 0 of Readbyte.
                    if (iReturn == (int)ARMErrorCode.Pass)
                    {
                        byte maxHead = (byte)dlCalcResult.Length;
                        int stAddr = 0;
                        int SrvSector = 156;
                        dlCalcResult = CalculateSTW(maxHead, stAddr, SrvSector, ref Readbyte);
                    }
                    else
                    {
                        m_strMsg += "      MediaSTWSupport Command Fail\r\n";
                    }
                    // Modes are turned OFF in reverse order; unlike in GetMFGServoCalc, the OFF
                    // results do not change the returned status here.
                    QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                    ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
                }
                else
                {
                    m_strMsg += "      NativeMode Command Fail\r\n";
                }
                QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
            }
            else
            {
                m_strMsg += "      EngineeringMode Command Fail\r\n";
            }
            return iReturn;
        }

        public int GetMFGServoCalc(ref double[] dlCalcResult)
        {
            // Reads six sectors from user ROM address 0x02 and reduces them with CalculateSTW,
            // starting at the offset named by NORRATIX_FlashAddrinMediaSTW.MFG. The status is the
            // first failure, otherwise the results of the native and then the engineering OFF
            // command.
            int iReturn = (int)ARMErrorCode.Pass;

            UInt64 uiStartAddress = 0x02;		    // Start address
            byte SelectArea = 0;                    // 0 : User ROM Area, 1 : System ROM Area
            int MaxSector = 6;

            ATAQualenixCommand QUALENIXCmd;
            QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
            iReturn = ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
            if (iReturn == (int)ARMErrorCode.Pass)
            {
                QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                iReturn = ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "ON");
                if (iReturn == (int)ARMErrorCode.Pass)
                {
                    QUALENIXCmd = new QualenixReadFlashROM(m_diTest, ref m_alCommandLIst);
                    iReturn = ((QualenixReadFlashROM)QUALENIXCmd).IssueCommand(m_ptAtaIO, SelectArea, uiStartAddress, MaxSector);
                    if (iReturn == (int)ARMErrorCode.Pass)
                    {
                        byte maxHead = (byte)dlCalcResult.Length;
                        int stAddr = ((byte)NORRATIX_FlashAddrinMediaSTW.MFG);
                        int SrvSector = 156;
                        dlCalcResult = CalculateSTW(maxHead, stAddr, SrvSector, ref ((QualenixReadFlashROM)QUALENIXCmd).bytBuffer);
                    }
                    else
                    {
                        m_strMsg += "      Read Flash ROM Command Fail\r\n";
                    }
                    QUALENIXCmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                    int iNativeOff = ((NativeMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
                    if (iReturn == (int)ARMErrorCode.Pass)
                        iReturn = iNativeOff;
                }
                else
                {
                    m_strMsg += "      NativeMode Command Fail\r\n";
                }
                QUALENIXCmd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                int iEngOff = ((EngineeringMode)QUALENIXCmd).IssueCommand(m_ptAtaIO, "OFF");
                if (iReturn == (int)ARMErrorCode.Pass)
                    iReturn = iEngOff;
            }
            else
            {
                m_strMsg += "      EngineeringMode Command Fail\r\n";
            }
            return iReturn;
        }

        #region Clculate MFG Head-to-Head STW
        public double[] CalculateSTW(byte maxHead, int stAddr, int SrvSector, ref byte[] bBuffer)
        {
            // The constants depend on Category. 4 uses Tpi 99.21 and the first weight set. 2 and
            // 128 use 91.58 or 92.59, chosen by model character 13 ('A' or 'B'), and a larger
            // weight set.
            double Tpi = 0;
            double dlCurPw50 = 0;
            double dlCurPw50_3 = 0;
            double dlCurPw50_2 = 0;
            double dlCurPw50_1 = 0;

            if (m_Hddinfo.Category == 4)
            {
                Tpi = 99.21;
                dlCurPw50 = 19.96;    //---> W3
                dlCurPw50_3 = 16.18;  //---> W2
                dlCurPw50_2 = 13.34;  //---> W1
                dlCurPw50_1 = 11.45;  //---> W0
            }
            else if (m_Hddinfo.Category == 2 || m_Hddinfo.Category == 128)
            {
                if (m_Hddinfo.ModelName.Substring(13, 1) == "A")
                    Tpi = 91.58;
                else if (m_Hddinfo.ModelName.Substring(13, 1) == "B")
                    Tpi = 92.59;
                dlCurPw50 = 27.11;  //---> W3
                dlCurPw50_3 = 22.02;  //---> W2
                dlCurPw50_2 = 18.2;  //---> W1
                dlCurPw50_1 = 15.65;  //---> W0

            }
            // bBuffer must hold stAddr + maxHead × 4 × SrvSector bytes, read as consecutive
            // blocks: head 0 DDT 0 to 3, then head 1, and so on.
            double[] dlCalcRslt = new double[maxHead];
            sbyte[] sbMaxData = new sbyte[4];
            sbyte[] sbMinData = new sbyte[4];

            int iMarginAdd = stAddr;

            double CurDataW3;
            double CurDataW2;
            double CurDataW1;
            double CurDataW0;
            sbyte sbCurData;

            // Scale per count is 10 / (3 × Tpi); with Tpi 99.21 that is about 0.0336.
            double dlMFGStep = (double)(10 / (3 * Tpi));       // MFG 측정 Current 10mA unit
            

            for (int Head = 0; Head < maxHead; Head++)
            {
                for (int iDDT = 0; iDDT < 4; iDDT++)
                {
                    // Reset for every head, so each head's range comes only from its own four
                    // blocks.
                    sbMaxData[iDDT] = -127;
                    sbMinData[iDDT] = 127;
                }
                for (int iDDT = 0; iDDT < 4; iDDT++)
                {
                    for (int SrvID = iMarginAdd; SrvID < (iMarginAdd + SrvSector); SrvID++)  // SrvSector 156 
                    {
                        // Bytes are taken as signed, so 0xFF counts as −1.
                        sbCurData = (sbyte)bBuffer[SrvID];
                        if (sbMaxData[iDDT] < sbCurData)
                            sbMaxData[iDDT] = sbCurData;
                        if (sbMinData[iDDT] > sbCurData)
                            sbMinData[iDDT] = sbCurData;
                    }
                    iMarginAdd += SrvSector;
                }

                // Half the peak-to-peak range of each block times the scale. Block 0 pairs with
                // the W3 weight and block 3 with W0.
                CurDataW3 = (double)((sbMaxData[0] - sbMinData[0]) / 2.0) * dlMFGStep;
                CurDataW2 = (double)((sbMaxData[1] - sbMinData[1]) / 2.0) * dlMFGStep;
                CurDataW1 = (double)((sbMaxData[2] - sbMinData[2]) / 2.0) * dlMFGStep;
                CurDataW0 = (double)((sbMaxData[3] - sbMinData[3]) / 2.0) * dlMFGStep;

                // A weighted mean of the four terms. For category 4 with every block spanning −20
                // to 20, each term is 20 × 0.0336 ≈ 0.672. The result is then 0.672 × (19.96 +
                // 16.18 + 13.34 + 11.45) / 4 ≈ 10.24.
                dlCalcRslt[Head] = (CurDataW3 * dlCurPw50 + CurDataW2 * dlCurPw50_3 + CurDataW1 * dlCurPw50_2 + CurDataW0 * dlCurPw50_1) / 4;
            }
            return dlCalcRslt;
        }
        #endregion
    }
}
