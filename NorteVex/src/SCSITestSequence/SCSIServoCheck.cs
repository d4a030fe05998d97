/*
 * Measures a drive's head-positioning servo error over SCSI for two product families and turns the
 * result into a pass/fail step result. A run goes RunThread → ExcuteServoCheck → GetServoData,
 * which drives a family-specific helper, fills m_alServoResult with one ServoCalcDat per
 * head/cylinder point and compares the list with limits chosen in SetParameters. The returned
 * status then picks the stop flag, error codes and result code, and SaveBinaryLog writes the list
 * as one record. DecodeBinFile reads such a record back into the same fields, so GetServoCheckLog
 * and SetCSVDataRef work on live and decoded results alike. SCSIServoCheckSecond runs the same
 * measurement without the busy retry and tags its step result with a step number and option code.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using NorteVex.HDDTestSequence;
using NorteVex.Common;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// Uses the drive handles (m_aiTest, m_piSCSI, m_Hddinfo), m_StepResult, m_Progress and the log
    /// hooks of SCSITests; the fields below hold the latest measurement and the limits used to
    /// judge it.
    /// </summary>
    public class SCSIServoCheck : SCSITests
    {
        /// <summary>Results of a servo measurement; GOOD (0) is what GetServoData returns on success.</summary>
        public enum TestStatus
        {
            /// <summary>
            /// These values become m_Status and are written as the first byte of the binary record,
            /// so their numbers are part of the log format that DecodeBinFile reads back.
            /// </summary>
            GOOD = 0,
            BUSY,
            UNSUPPORTED,
            ABORTED,
            /// <summary>
            /// NOTI marks a completed measurement that broke a limit; ExcuteServoCheck turns it
            /// into a stopping defect with SERVO_RRO_NG.
            /// </summary>
            NOTI,
        }

        /// <summary>The product types (HDDInfoStruct.ProductType) whose servo can be measured.</summary>
        public enum ProductFamilyType
        {
            /// <summary>
            /// Compared with the byte HDDInfoStruct.ProductType, and with uiProductType when
            /// printing or decoding; any other value makes GetServoData return UNSUPPORTED.
            /// </summary>
            HikaruM2A = 3,
            Saitama = 5,
        }

        /// <summary>ErrorStepCode and record type of the servo step, and its out-of-limit L10 code.</summary>
        public enum ErrCodeL10
        {
            /// <summary>
            /// GetServoData writes the literal 1058, the same number, into ErrCodeL10_main when a
            /// limit is exceeded.
            /// </summary>
            SERVO_RRO_NG = 1058,
            /// <summary>
            /// Also passed as the record type to SaveLogHeader and SaveLogHeaderUpDate.
            /// </summary>
            SERVO_CHECK = 0xF270,
        }

        /// <summary>ErrCode of a failed servo measurement.</summary>
        public enum ErrCode
        {
            /// <summary>
            /// Set by ExcuteServoCheck only for a status outside the five TestStatus values.
            /// </summary>
            COMMAND_FAIL = 3,
        }

        /// <summary>
        /// TestStopFlag values: STOP for a limit failure or an unrecognized status, NOT_STOP
        /// otherwise; SCSIServoCheckSecond can also set 17.
        /// </summary>
        protected const byte FLAG_TEST_NOT_STOP = 0;
        protected const byte FLAG_TEST_STOP = 1;
        /// <summary>
        /// Result codes that ExcuteServoCheck stores in m_iRsltCode: no error, message only, or
        /// defect.
        /// </summary>
        protected const int RTN_NO_ERROR = 1;
        protected const int RTN_HAVE_MESSAGE = 2;
        protected const int RTN_SEAGATE_DEFECT = 3;

        /// <summary>
        /// Status numbers that GetServoCheckLog checks next to the TestStatus values.
        /// </summary>
        private const int STS_BUSY_TIME_OUT = 2;
        private const int STS_COMPLETED = 4;

        /// <summary>
        /// Drive parameters copied from SCSISJServoCheck in the Saitama path; Naiagara_CalcServo
        /// divides by m_uiSecCount and by rpm times sector count, so both must be nonzero before it
        /// runs.
        /// </summary>
        private uint m_uiRpm = 0;
        private uint m_uiSecCount = 0;
        /// <summary>
        /// Reassigned inside Naiagara_CalcServo: 16384 while choosing how many revolutions to
        /// gather, then 2048 as the FFT length.
        /// </summary>
        private uint m_uiFFTNumOfSump = 1024;

        /// <summary>
        /// Outputs of the last Naiagara_CalcServo call; GetServoData copies them into a new
        /// ServoCalcDat after each head/cylinder point.
        /// </summary>
        private double m_doRro = 0;
        private double m_doNRro = 0;
        private double m_doCombined = 0;
        private double m_doStability = 0;
        private double m_doDiskShift = 0;

        /// <summary>
        /// Filled by the GetFFT_*Top5_Values calls; SaveBinaryLog writes its first two columns for
        /// rows 0 to 9.
        /// </summary>
        private double[,] m_FftMagePeak;

        /// <summary>
        /// Holds ServoCalcDat entries in measurement order; both product paths append to it, and
        /// the log, limit check, text and CSV code read it by index.
        /// </summary>
        private ArrayList m_alServoResult;
        /// <summary>
        /// Taken from the test condition's Spec1, or a fixed value for HikaruM2A models, in
        /// SetParameters.
        /// </summary>
        private float m_specVal;

        /// <summary>
        /// Saitama limits set only by SetParameters; before it runs they are 0.0, so any positive
        /// RRO, NRRO or combined value would fail CheckServoLimit.
        /// </summary>
        private double m_LimitOfRRO;
        private double m_LimitOfNRRO;
        private double m_LimitOfCombined;
        /// <summary>
        /// Zero means not yet known: GetServoCheckLog then copies m_Hddinfo.ProductType, while
        /// DecodeBinFile sets it from the record so decoded results print with the layout they were
        /// written with.
        /// </summary>
        public uint uiProductType;

        /// <summary>
        /// Sets nothing; SCSIServoCheckSecond's constructor calls it implicitly and does its own
        /// field setup.
        /// </summary>
        public SCSIServoCheck()
        {

        }
        /// <summary>
        /// Stores the drive handles and calls the base InitParam; the limits and result list stay
        /// unset until SetParameters or InitializeData runs.
        /// </summary>
        public SCSIServoCheck(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            // Reset to 0 so GetServoCheckLog later picks up the drive's own product type.
            uiProductType = 0;

            Console.WriteLine(m_Hddinfo.SerialNo + "_[ Start ServoCheck Class ]");

            InitParam();
          
        }

        /// <summary>
        /// Reads m_Progress under a lock on this instance; GetServoData resets it to 0 and the
        /// Saitama path ends it at 1.
        /// </summary>
        public override double GetProgress()
        {
            double RetVal;

            lock (this)
            {
                RetVal = m_Progress;
            }

            return RetVal;
        }

        /// <summary>
        /// The call is virtual, so SCSIServoCheckSecond's ExcuteServoCheck runs for that class; the
        /// return is the raw TestStatus value, not m_iRsltCode.
        /// </summary>
        public override int RunThread()
        {
            Console.WriteLine(m_Hddinfo.SerialNo + "_[ ServoCheck RunThread Start ]");

            int istatus = ExcuteServoCheck();

            Console.WriteLine(m_Hddinfo.SerialNo + "_[ ServoCheck RunThread End ]");

            return istatus;

        }

        /// <summary>
        /// Must run before the measurement: it clears earlier results and sets the Saitama limits
        /// that CheckServoLimit reads.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            m_uiRpm = 0;
            m_uiSecCount = 0;
            m_doRro = 0;
            m_doNRro = 0;
            m_doCombined = 0;
            m_doStability = 0;
            m_doDiskShift = 0;
            m_FftMagePeak = new double[10, 10];
            m_alServoResult = new System.Collections.ArrayList();

            m_LimitOfRRO = 4.7;
            m_LimitOfNRRO = 4.9;
            m_LimitOfCombined = 5.3;

            // Models 304 to 307 get wider limits, e.g. an RRO of 5.0 fails the default 4.7 but
            // passes 6.0.
            if ((m_Hddinfo.ModelType == 304) ||
                 (m_Hddinfo.ModelType == 305) ||
                 (m_Hddinfo.ModelType == 306) ||
                 (m_Hddinfo.ModelType == 307))
            {
                m_LimitOfRRO = 6.0;
                m_LimitOfNRRO = 5.5;
                m_LimitOfCombined = 6.5;
            }

            // The spec value comes from Spec1 unless the drive is HikaruM2A, where the model picks
            // 32, 64 or 50, with 50 for models not listed.
            m_specVal = (float)TestCondition.Spec1;

            if (m_Hddinfo.ProductType == (byte)ProductFamilyType.HikaruM2A)
            {
                switch (m_Hddinfo.ModelType)
                {
                    case 104: m_specVal = 32;
                        break;
                    case 105: m_specVal = 64;
                        break;
                    case 106: m_specVal = 50;
                        break;
                    default:
                        m_specVal = 50;
                        break;
                }
               

            }

        }

        /// <summary>
        /// Same clearing as SetParameters without touching the limits; GetServoData calls it first,
        /// so each retry from ExcuteServoCheck starts with an empty list.
        /// </summary>
        public void InitializeData()
        {
            m_uiRpm = 0;
            m_uiSecCount = 0;
            m_doRro = 0;
            m_doNRro = 0;
            m_doCombined = 0;
            m_doStability = 0;
            m_doDiskShift = 0;
            m_FftMagePeak = new double[10, 10];
            m_alServoResult = new System.Collections.ArrayList();
        }


        /// <summary>
        /// Writes one record: a header via SaveLogHeader, a fixed block, the body size, then one
        /// entry per result whose layout depends on the product type; the header is rewritten at
        /// the end with the measured length.
        /// </summary>
        public override void SaveBinaryLog()
        {
            BinaryLogFile logv7 = new BinaryLogFile();
            System.IO.FileStream fsTemp;
            UInt32 iCount = 1;
            UInt32 uiSizeHead;
            UInt32 uiSizeAll;
            UInt32 uiSizeBody;
            long end_position = 0;
            long start_position = 0;

            int bPortNum = m_piSCSI.bPortNum;

            fsTemp = (FileStream)logv7.Open(m_Hddinfo, bPortNum, true);

            // Marks where this record begins; both sizes passed to the header update are measured
            // from it.
            start_position = fsTemp.Position;

            end_position = 0;

            // Figures passed to SaveLogHeader before any data exists: 121 for the fixed part and
            // 197 per result, so 3 results give a body of 4 + 3 × 197 = 595 bytes; the measured
            // length is passed later to SaveLogHeaderUpDate.
            uiSizeHead = 121;

            uint uiSizeRead = 197;

            uiSizeBody = 0;
            uiSizeAll = 0;

            uiSizeBody = (uint) (4 + (m_alServoResult.Count * uiSizeRead));
                
            logv7.SaveLogHeader(uiSizeHead + uiSizeBody, (int)ErrCodeL10.SERVO_CHECK, iCount, uiSizeHead, fsTemp);

            // Fixed block in the order DecodeBinFile reads it: status, result count, stop flag,
            // two times, product type, then six zero bytes and ten zero eight-byte values.
            logv7.WriteByte(m_Status, fsTemp);
            // The count is cast to a byte, so only its low 8 bits are kept; DecodeBinFile uses it
            // as the number of entries to read.
            logv7.WriteByte((byte)m_alServoResult.Count, fsTemp);
            logv7.WriteByte(m_StepResult.TestStopFlag, fsTemp);
            logv7.WriteDateTime(m_StepResult.TestStartTime, fsTemp);
            logv7.WriteDateTime(m_StepResult.TestEndTime, fsTemp);
            logv7.WriteUInt16((UInt16)(m_Hddinfo.ProductType), fsTemp);
            logv7.WriteUInt32(0, fsTemp);
            logv7.WriteByte(0, fsTemp);
            logv7.WriteByte(0, fsTemp);

            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);
            logv7.WriteDoubleToUInt64(0, 8, fsTemp);

            // The header plus fixed block, measured from start_position before the body-size field
            // is written.
            uiSizeAll = (uint) (fsTemp.Position - start_position);

            logv7.WriteUInt32(uiSizeBody, fsTemp);


            ServoCalcDat tmp = new ServoCalcDat();

            for (int i = 0; i < m_alServoResult.Count; i++)
            {
                tmp = m_alServoResult[i] as ServoCalcDat;

                // Entries of other product types write no bytes yet are counted above;
                // DecodeBinFile adds an empty entry for them without reading.
                if (m_Hddinfo.ProductType == (byte)ProductFamilyType.HikaruM2A)
                {

                    // HikaruM2A entry: head, cylinder, RRO max and min, 21 bytes.
                    logv7.WriteByte(tmp.m_bHead, fsTemp);
                    logv7.WriteUInt32(tmp.m_uiCylinder, fsTemp);
                    logv7.WriteDoubleToUInt64(tmp.dRROMax, 8, fsTemp);
                    logv7.WriteDoubleToUInt64(tmp.dRROMin, 8, fsTemp);
                    
                }
                else if (m_Hddinfo.ProductType == (byte)ProductFamilyType.Saitama)
                {
                    // Saitama entry: head, cylinder, five measures and twenty FFT values, 205
                    // bytes; the combined value is the one DecodeBinFile reads only when uiRev is
                    // at least 1.
                    logv7.WriteByte(tmp.m_bHead, fsTemp);
                    logv7.WriteUInt32(tmp.m_uiCylinder, fsTemp);

                    logv7.WriteDoubleToUInt64(tmp.m_doRro, 8, fsTemp);
                    logv7.WriteDoubleToUInt64(tmp.m_doNRro, 8, fsTemp);

                    logv7.WriteDoubleToUInt64(tmp.m_doStb, 8, fsTemp);
                    logv7.WriteDoubleToUInt64(tmp.m_doDiskShift, 8, fsTemp);
                    logv7.WriteDoubleToUInt64(tmp.m_doCombined, 8, fsTemp);

                    for (int j = 0; j < 10; j++)
                    {
                        logv7.WriteDoubleToUInt64(tmp.m_FftMagnPeak[j, 0], 8, fsTemp);
                    }

                    for (int j = 0; j < 10; j++)
                    {
                        logv7.WriteDoubleToUInt64(tmp.m_FftMagnPeak[j, 1], 8, fsTemp);
                    }
                }
            }

            // Total bytes of this record, header included.
            end_position = fsTemp.Position - start_position;

            // Rewrites the header with the measured length and fixed-part size; fsTemp is closed
            // right after, so the record is complete only once this returns.
            logv7.SaveLogHeaderUpDate((uint)end_position, (int)ErrCodeL10.SERVO_CHECK, iCount, uiSizeAll, fsTemp);

            fsTemp.Close();
        }

        /// <summary>
        /// Expects fs at the status byte of a record written by SaveBinaryLog; returns 1 without
        /// reading when fewer than uiSizeAll bytes remain, otherwise 0.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint ret_status;
            BinaryLogFile readBinLog = new BinaryLogFile();
            ret_status = 0;

            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                m_Status = readBinLog.ReadByte(fs);             //1
                uint servoCount = readBinLog.ReadByte(fs);      //1 total count item
                m_StepResult.TestStopFlag = readBinLog.ReadByte(fs);        //1

                m_StepResult.TestStartTime = readBinLog.ReadDateTime(fs);   //8
                m_StepResult.TestEndTime = readBinLog.ReadDateTime(fs);     //8
                // Decides the entry layout below and the text layout in GetServoCheckLog.
                uiProductType = readBinLog.ReadUInt16(fs);                  //2

                // Skips the zero fields and the body-size field written after them.
                readBinLog.ReadUInt32(fs);  //4
                readBinLog.ReadByte(fs);    //1
                readBinLog.ReadByte(fs);    //1

                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUint64ToDouble(8, fs);   //8
                readBinLog.ReadUInt32(fs);              //4

                // Replaces any earlier results; an entry of a product type outside the two
                // families is added empty, with nothing read.
                m_alServoResult = new ArrayList();

                for (int i = 0; i < servoCount; i++)
                {
                    ServoCalcDat addOnServo = new ServoCalcDat();

                    if (uiProductType == (byte)ProductFamilyType.HikaruM2A)
                    {

                        addOnServo.m_bHead = readBinLog.ReadByte(fs);
                        addOnServo.m_uiCylinder = readBinLog.ReadUInt32(fs);
                        addOnServo.dRROMax = readBinLog.ReadInt64ToDouble(8, fs);
                        addOnServo.dRROMin = readBinLog.ReadInt64ToDouble(8, fs);

                    }
                    else if (uiProductType == (byte)ProductFamilyType.Saitama)
                    {
                        addOnServo.m_bHead = readBinLog.ReadByte(fs);
                        addOnServo.m_uiCylinder = readBinLog.ReadUInt32(fs);
                        addOnServo.m_doRro = readBinLog.ReadUint64ToDouble(8, fs);
                        addOnServo.m_doNRro = readBinLog.ReadUint64ToDouble(8, fs);
                        addOnServo.m_doStb = readBinLog.ReadUint64ToDouble(8, fs);
                        addOnServo.m_doDiskShift = readBinLog.ReadUint64ToDouble(8, fs);
                        
                        // When uiRev is 0 no bytes are consumed for the combined value, so older
                        // records stay aligned.
                        if(uiRev >= 1)
                        addOnServo.m_doCombined = readBinLog.ReadUint64ToDouble(8, fs);

                        for (int j = 0; j < 10; j++)
                        {
                            addOnServo.m_FftMagnPeak[j, 0] = readBinLog.ReadUint64ToDouble(8, fs);
                        }

                        for (int j = 0; j < 10; j++)
                        {
                            addOnServo.m_FftMagnPeak[j, 1] = readBinLog.ReadUint64ToDouble(8, fs);
                        }
                    }

                    m_alServoResult.Add(addOnServo);
                }
            }
            else
            {
                ret_status = 1;
            }
            return ret_status;
        }

        /// <summary>
        /// Passes one ServoCalcDat per head: the Saitama path stores three cylinders per head in
        /// head order, so entry i*3 is head i at its first cylinder; 12 results give indices 0, 3,
        /// 6 and 9, and fewer than 3 results pass null.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            int i;
            int iHeadCnt = m_alServoResult.Count / 3;
            ServoCalcDat[] servoData;
            if (iHeadCnt > 0)
            {
                servoData = new ServoCalcDat[iHeadCnt];
                for (i = 0; i < iHeadCnt; i++)
                {
                    servoData[i] = (ServoCalcDat)m_alServoResult[i * 3];
                }
            }
            else
            {
                servoData = null;
            }
            logCSV.AddStepResult(servoData);
        }

        /// <summary>
        /// Runs one measurement with retries, maps the status to the step result and saves the
        /// binary log; returns the final TestStatus value while m_iRsltCode gets the RTN_ code.
        /// </summary>
        public virtual int ExcuteServoCheck()
        {
            m_StepResult.TestStartTime = System.DateTime.Now;

            int retSts = 0;

            int iErrCnt = 0;


            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrorStepCode = (ushort)ErrCodeL10.SERVO_CHECK;
            m_StepResult.ErrCodeList = new ArrayList();

            //Re-try 3 times if cal status busy..

            retSts = GetServoData();
            // BUSY is retried up to three more times, each after a wait of just over 10 seconds;
            // the Saitama path also returns BUSY when a limit is exceeded, so such a drive is
            // measured up to four times before the result stands.
            if (retSts == (int)TestStatus.BUSY)
            {

                for (byte i = 0; i < 3; i++)
                {
                    TimeSpan tTime;
                    DateTime dsrt = DateTime.Now;

                    // Loops on the clock until more than 10 seconds have passed since dsrt.
                    do
                    {
                        DateTime dcrt = DateTime.Now;
                        tTime = dcrt - dsrt;

                    } while (tTime.TotalSeconds <= 10);


                    retSts = GetServoData();
                    if (retSts == (int)TestStatus.GOOD)
                        break;

                }
            }



            // A BUSY left after the retries is reported as a message without stopping the test;
            // the 1058 that GetServoData put in ErrCodeL10_main stays and goes into ErrCodeList.
            if (retSts == (int)TestStatus.UNSUPPORTED || retSts == (int)TestStatus.ABORTED || retSts == (int)TestStatus.BUSY)
            {
                m_strErrMsg.Append(GetServoCheckLog(retSts));
                m_StepResult.TestStopFlag = FLAG_TEST_NOT_STOP;
                m_StepResult.ErrCode = 0;
                iErrCnt = RTN_HAVE_MESSAGE;
            }
            else if (retSts == (int)TestStatus.NOTI)
            {
                // HikaruM2A limit failures arrive here.
                m_strErrMsg.Append(GetServoCheckLog(retSts));
                m_StepResult.TestStopFlag = FLAG_TEST_STOP;
                m_StepResult.ErrCodeL10_main = (ushort)ErrCodeL10.SERVO_RRO_NG;
                iErrCnt = RTN_SEAGATE_DEFECT;
            }
            else if (retSts == (int)TestStatus.GOOD)
            {
                m_strErrMsg.Append(GetServoCheckLog(retSts));
                m_StepResult.TestStopFlag = FLAG_TEST_NOT_STOP;
                m_StepResult.ErrCode = 0;
                iErrCnt = RTN_NO_ERROR;
            }
            else
            {
                // Any other status counts as a command failure and stops the test.
                m_strErrMsg.Append(GetServoCheckLog(retSts));
                m_StepResult.TestStopFlag = FLAG_TEST_STOP;

                m_StepResult.ErrCode = (ushort)ErrCode.COMMAND_FAIL;
                iErrCnt = RTN_SEAGATE_DEFECT;
            }

            m_Status = (byte)retSts;
            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

            m_StepResult.TestEndTime = System.DateTime.Now;

            // Runs after TestEndTime is set, since the record holds both times.
            SaveBinaryLog();

            m_iRsltCode = iErrCnt;

            return retSts;
        }

        /// <summary>
        /// Clears earlier results, runs the family-specific measurement and returns GOOD, BUSY,
        /// UNSUPPORTED, ABORTED or NOTI; m_Progress is reset to 0 first.
        /// </summary>
        public int GetServoData()
        {
            int ret = 0;
            int iRtn = 0;
            
            this.m_Progress = 0;

            InitializeData();

            ret = 0;
            m_StepResult.ErrCodeL10_main = 0;

            
            if (m_Hddinfo.ProductType == (byte)ProductFamilyType.HikaruM2A)
            {
                // Up to four attempts; a failing attempt resets progress and tries again, and only
                // a failure on the fourth gives ABORTED.
                SCSIQualenixServoCheck servoM2A = new SCSIQualenixServoCheck(m_aiTest, m_piSCSI, m_Hddinfo);
                // Modified to set at 4 times.
                for (int i = 0; i < 4; i++)
                {
                    ret = servoM2A.ExecuteMeasureServo(ref m_Progress);
                    
                    if (ret != 0)
                    {
                        ret = (i < 3) ? 0 : (int)TestStatus.ABORTED;
                        m_Progress = 0;
                        continue;
                    }
                    // The helper yields two entries per head, so 4 heads give 8 ServoCalcDat
                    // entries.
                    for (int n = 0, loopCnt = servoM2A.m_NumOfHead; n < loopCnt * 2; n++)
                    {
                        ServoCalcDat newData = new ServoCalcDat();

                        newData.m_bHead = (byte)servoM2A.QualenixServoResult[n].uiHead;
                        newData.m_uiCylinder = servoM2A.QualenixServoResult[n].uiCyl;
                        newData.dRROMax = servoM2A.QualenixServoResult[n].dRROMax;
                        newData.dRROMin = servoM2A.QualenixServoResult[n].dRROMin;

                        // When dRROMax is exactly 9999.99 the same figure is copied into the other
                        // measures; such an entry exceeds the 0.0403 limit in CheckServoLimit and
                        // the run ends as NOTI.
                        if (newData.dRROMax.Equals(9999.99))
                        {
                            newData.m_doRro = 9999.99;
                            newData.m_doNRro = 9999.99;
                            newData.m_doDiskShift = 9999.99;
                            newData.m_doCombined = 9999.99;
                        }

                        m_alServoResult.Add(newData);

                    }

                    // The first successful attempt ends the loop either way; a limit breach gives
                    // NOTI and error 1058 without another attempt.
                    if (CheckServoLimit(m_alServoResult) == 0)
                    {
                        break;
                    }
                    else
                    {
                        ret = (int)TestStatus.NOTI;
                        m_StepResult.ErrCodeL10_main = 1058;
                        break;
                    }
                }
            }
            else if (m_Hddinfo.ProductType == (byte)ProductFamilyType.Saitama)
            {
                SCSISJServoCheck servoSJ = new SCSISJServoCheck(m_aiTest, m_piSCSI, m_Hddinfo);

                // Reads head count, cylinder count, rpm, sector count and FFT sample count before
                // any point is measured.
                servoSJ.GetValueDrvParameter();

                int HeadNum = servoSJ.NumOfHead;
                int CylNum = (int)servoSJ.NumOfCylinder;

                m_uiRpm = servoSJ.Rpm;
                m_uiSecCount = servoSJ.NumOfSec;
                m_uiFFTNumOfSump = servoSJ.FFTNumOfSmp;

                byte ActHdNum = 0;
                int[] CylNumList = new int[3];

                // Models 302 and 304 to 307 use three fixed cylinder values as given; other models
                // take first, middle and last cylinder, e.g. 1000 cylinders give 0, 500 and 999.
                if (m_Hddinfo.ModelType == 302 || m_Hddinfo.ModelType == 305 || m_Hddinfo.ModelType == 304
                    || m_Hddinfo.ModelType == 306 || m_Hddinfo.ModelType == 307)
                {
                    CylNumList[0] = 0x44000000;
                    CylNumList[1] = 0x400000C0;
                    CylNumList[2] = 0x48000004;
                }
                else
                {
                    CylNumList[0] = 0;
                    CylNumList[1] = (CylNum / 2);
                    CylNumList[2] = (CylNum - 1);
                }


                // Each head/cylinder point is 1/(3 × heads) of the progress, added in two halves;
                // with 4 heads each point adds 1/24 after the read and 1/24 after processing.
                double dbTotalCount = HeadNum * 3;
                double dbSinglePercentage = 1 / dbTotalCount;
                double dbHalfSinglePercentage = dbSinglePercentage / 2;

                ushort[] SecNoAry = new ushort[0];
                int[] PESValAry = new int[0];

                ServoCalcDat tmpResult = new ServoCalcDat();
                m_alServoResult = new ArrayList();

                for (int i = 0; i < HeadNum; i++)
                {
                    ActHdNum = (byte)i;

                    for (int j = 0; j < CylNumList.Length; j++)
                    {
                        SecNoAry = new ushort[0];
                        PESValAry = new int[0];

                        ret = servoSJ.GetServoData(ActHdNum, (uint)CylNumList[j], ref SecNoAry, ref PESValAry);

                        m_Progress = m_Progress + dbHalfSinglePercentage;
                        
                        if (ret == 0)
                        {
                            Naiagara_CalcServo(ref SecNoAry, ref PESValAry, servoSJ.m_uiNumOfSec);

                            tmpResult = new ServoCalcDat();
                            tmpResult.m_bHead = ActHdNum;
                            tmpResult.m_uiCylinder = (uint)CylNumList[j];
                            tmpResult.m_doRro = m_doRro;
                            tmpResult.m_doNRro = m_doNRro;
                            tmpResult.m_doCombined = m_doCombined;
                            tmpResult.m_doStb = m_doStability;
                            tmpResult.m_doDiskShift = m_doDiskShift;
                            // The array reference is stored, not copied; Naiagara_CalcServo
                            // allocates a new array on each call, so every entry keeps its own
                            // peaks.
                            tmpResult.m_FftMagnPeak = m_FftMagePeak;
                            m_alServoResult.Add(tmpResult);
                        }
                        else
                        {
                            // A failed read stores an entry with head and cylinder only and
                            // returns ABORTED at once, leaving earlier entries and progress as
                            // they are.
                            tmpResult = new ServoCalcDat();
                            tmpResult.m_bHead = ActHdNum;
                            tmpResult.m_uiCylinder = (uint)CylNumList[j];

                            m_alServoResult.Add(tmpResult);

                            iRtn = ret; //For remain command state Error
                            return (int)TestStatus.ABORTED;
                        }

                        System.GC.Collect();
                        Application.DoEvents();

                        m_Progress = m_Progress + dbHalfSinglePercentage;
                    }
                }

                // iRtn is 0 here because the failure branch returns early; a limit breach turns
                // ret into BUSY, so ExcuteServoCheck repeats the whole measurement.
                m_Progress = 1;
                ret = iRtn;
                if (CheckServoLimit(m_alServoResult) != 0)
                {
                    ret = (int)TestStatus.BUSY; // For Retry Servo Checker..
                    m_StepResult.ErrCodeL10_main = 1058;
                }
            }
            else
            {
                ret = (int)TestStatus.UNSUPPORTED;
            }
       
            return ret;
        }

        /// <summary>
        /// Turns one capture of sector numbers and PES values into RRO, NRRO, stability, combined
        /// and FFT peak values, leaving them in the m_do* fields and m_FftMagePeak.
        /// </summary>
        public void Naiagara_CalcServo(ref ushort[] usSecNo, ref int[] doPESVal, uint uiNumOfSec)
        {
           
            m_uiFFTNumOfSump = 16384;

            // 최초 Cid는 원하는 FFT sample 갯수 16384개에 미달될 수 있으므로,
            // 이를 Complete하게 끝나도록 CID를 증가 시켜주도록 함.
            // 그러나, 올라가는 순서는 중요한 사항임. FFT에서..
            byte i1stCID = (byte)(m_uiFFTNumOfSump / m_uiSecCount);
            ushort i2ndCID = (ushort)(i1stCID * m_uiSecCount);

            // Rounds up to whole revolutions: with 400 sectors, 16384 / 400 gives 40 revolutions
            // holding 16000 samples, which is short, so i1stCID becomes 41 and i2ndCID 16400.
            if (i2ndCID < m_uiFFTNumOfSump)
            {
                i1stCID++;
                i2ndCID += (ushort)m_uiSecCount;
            }

            ushort iFirstSec = usSecNo[0];

            double[] doSecAry = new double[(int)m_uiSecCount];
            double[] doAvgAry = new double[(int)m_uiSecCount];

            // Sums each sector's PES over all gathered revolutions, indexed by the reported sector
            // number; sector numbers must be below m_uiSecCount and both input arrays must hold at
            // least i2ndCID entries.
            for (int j = 0; j < i2ndCID; j++)
            {
                doSecAry[usSecNo[j]] += Convert.ToDouble(doPESVal[j]);
            }

            // This routine is needed for reading FFT CMD max value, min value.
            m_uiFFTNumOfSump = 2048;


            // Built with the 2048-point FFT length set just above, while i2ndCID still carries the
            // full sample count.
            NiagaraServoCalculation U3 = new NiagaraServoCalculation((int)m_uiSecCount, i1stCID, (int)m_uiRpm, i2ndCID, (int)m_uiFFTNumOfSump);

            U3.RRO_Calculatioin(ref doSecAry, ref doAvgAry);
            U3.NRRO_Calculatioin(iFirstSec, ref doAvgAry, ref doPESVal);
            U3.Stability_Calculatioin(ref doPESVal);

            m_doRro = U3.pRRO;
            m_doNRro = U3.pNRRO;
            m_doStability = U3.pStability;

            // Root sum of squares, e.g. RRO 3 and NRRO 4 give 5.
            m_doCombined = Math.Sqrt(Math.Pow(m_doRro, 2) + Math.Pow(m_doNRro, 2));

            doSecAry = new double[0];
            doSecAry = null;

            doAvgAry = new double[0];
            doAvgAry = null;

            System.GC.Collect();
            Application.DoEvents();


            // Seconds per sector, 60 / (rpm × sectors): 7200 rpm and 400 sectors give about 20.8
            // µs, so the next line gives 1 / (2048 × 20.8 µs) ≈ 23.4 Hz per FFT bin.
            double invMotorToF = 60.0 / (m_uiRpm*m_uiSecCount);
            double invFreqRes = 1.0/(m_uiFFTNumOfSump*invMotorToF)*1;

            //PES
            double[] doDataAry = new double[0];
            // FFT of the raw PES into doDataAry, which GetFFT_SingleTop5_Values reads below.
            U3.FFT_Calculatioin(0, ref doPESVal, ref doDataAry);

            long[] AveSectorData = new long[(int)uiNumOfSec];
            int[] AveData = new int[(int)m_uiFFTNumOfSump];

            // Averages PES per sector over the i1stCID revolutions with integer division, e.g. 3,
            // 4 and 6 over three revolutions average to 4.
            for (int i = 0; i < (int)uiNumOfSec; i++)
            {
                AveSectorData[i] = 0;
                
                for (int j = 0; j < i1stCID; j++)
                {
                    AveSectorData[i] += doPESVal[i + (j * (int)uiNumOfSec)];
                }

                AveSectorData[i] /= i1stCID;
            }

            // Repeats the averaged revolution to fill 2048 points, so index i takes sector i mod
            // sector count; with 400 sectors, index 450 takes sector 50.
            for (int i = 0; i < (int)m_uiFFTNumOfSump; i++)
            {
                AveData[i] = (int)AveSectorData[i % (int)uiNumOfSec];
            }

            double[] Fft_bufAry = new double[m_uiFFTNumOfSump];
            U3.FFT_Calculatioin(0, ref AveData, ref Fft_bufAry);
            // To calculate Disk shift..
            // To calculate Peak..
            // Use a command result.

            int top_disk_shift_Index = (int)(m_uiRpm / 60 * invMotorToF * m_uiFFTNumOfSump);
            // The index above is the once-per-revolution bin: rpm / 60 is integer division, so
            // 7200 rpm gives 120 Hz, and 120 × 20.8 µs × 2048 ≈ 5.12 truncates to bin 5.
            int top_disk_shift_skip_num = 1;
            U3.DiskShift_Calculatioin(top_disk_shift_Index, top_disk_shift_skip_num, ref Fft_bufAry);


            // A fresh array per call leaves the one held by earlier ServoCalcDat entries
            // unchanged.
            m_FftMagePeak = new double[10, 10];
            U3.GetFFT_AverageTop5_Values(invFreqRes, ref Fft_bufAry, ref m_FftMagePeak);
            U3.GetFFT_SingleTop5_Values(invFreqRes, ref doDataAry, ref Fft_bufAry, ref m_FftMagePeak);


            doSecAry = new double[0];
            doSecAry = null;

            doAvgAry = new double[0];
            doAvgAry = null;

            doDataAry = new double[0];

            AveSectorData = new long[0];
            AveData = new int[0];
            Fft_bufAry = new double[0];


            System.GC.Collect();
            Application.DoEvents();
        }

        /// <summary>
        /// Returns GOOD or NOTI for the entries in m_alServoResult, the list both callers pass in;
        /// a null list or another product type gives GOOD.
        /// </summary>
        public uint CheckServoLimit(ArrayList alServoResult)
        {
            uint sts = (uint)TestStatus.GOOD;
            ServoCalcDat tmpResult = new ServoCalcDat();

            if (m_alServoResult != null)
            {

                if (m_Hddinfo.ProductType == (Byte)ProductFamilyType.HikaruM2A)
                {
                    // The first entry with dRROMax above 0.0403 or dRROMin below −0.0403 ends the
                    // scan as NOTI.
                    double MaxLimit = 0.0403;
                    double MinLimit = MaxLimit * (-1);

                    for (int i = 0; i < m_alServoResult.Count; i++)
                    {
                        tmpResult = new ServoCalcDat();
                        tmpResult = (ServoCalcDat)m_alServoResult[i];

                        if (tmpResult.dRROMax > MaxLimit || tmpResult.dRROMin < MinLimit)
                        {
                            sts = (uint)TestStatus.NOTI;
                            break;
                        }
                    }
                }
                else if (m_Hddinfo.ProductType == (Byte)ProductFamilyType.Saitama)
                {
                    // Checks every entry against the three limits from SetParameters; one measure
                    // over its limit on any entry is enough for NOTI.
                    for (int i = 0; i < m_alServoResult.Count; i++)
                    {
                        tmpResult = new ServoCalcDat();
                        tmpResult = (ServoCalcDat)m_alServoResult[i];

                        if (tmpResult.m_doRro > m_LimitOfRRO) sts = (uint)TestStatus.NOTI;
                        if (tmpResult.m_doNRro > m_LimitOfNRRO) sts = (uint)TestStatus.NOTI;
                        if (tmpResult.m_doCombined > m_LimitOfCombined) sts = (uint)TestStatus.NOTI;

                    }
                }
            }

            return sts;
        }

        /// <summary>
        /// Builds the text appended to m_strErrMsg; GOOD and BUSY list every result in the layout
        /// of uiProductType, while ABORTED matches no branch and yields an empty string.
        /// </summary>
        public string GetServoCheckLog(int sts)
        {
            string strLog = "";

            // Setting Product Type...
            if (uiProductType == 0)
            {
                uiProductType = (uint)m_Hddinfo.ProductType;
            }

            if (sts == (int)TestStatus.UNSUPPORTED)
            {
                strLog = "      Not Supported with this drive.\r\n";

            }
            else if(sts == STS_BUSY_TIME_OUT)
            {
                strLog = "      Busy Time Out.\r\n";
            }
            else if (sts == (int)TestStatus.NOTI)
            {
                strLog += "      Command Failure.\r\n";
            }
            else if (sts == (int)TestStatus.GOOD
                || sts == STS_COMPLETED
                || sts == (int)TestStatus.BUSY)
            {
                // A null list gives one placeholder line instead of results.
                if (m_alServoResult != null)
                {

                    for (int j = 0; j < m_alServoResult.Count; j++)
                    {
                        strLog += "      -- ServoCheck --      \r\n";
                        ServoCalcDat tmpResult = new ServoCalcDat();
                        tmpResult = (ServoCalcDat)m_alServoResult[j];

                        if (uiProductType == (byte)ProductFamilyType.HikaruM2A)
                        {
                            strLog += "      Head       : " + tmpResult.m_bHead + "\r\n";
                            strLog += "      Cylinder   : " + tmpResult.m_uiCylinder + "\r\n";
                            strLog += "      RRO Max    :  " + Math.Round(tmpResult.dRROMax, 5) + " [um] \r\n";
                            strLog += "      RRO Min    : " + Math.Round(tmpResult.dRROMin, 5) + " [um] ";
                        }
                        else if (uiProductType == (byte)ProductFamilyType.Saitama)
                        {
                            strLog += "      Head       : " + tmpResult.m_bHead + "\r\n";
                            strLog += "      Cylinder   : " + tmpResult.m_uiCylinder + "\r\n";
                            strLog += "      RRO        : " + tmpResult.m_doRro.ToString("0.00000000") + "\r\n";
                            strLog += "      N-RRO      : " + tmpResult.m_doNRro.ToString("0.00000000") + "\r\n";
                            strLog += "      Combined   : " + tmpResult.m_doCombined.ToString("0.00000000") + "\r\n";

                        }

                        // Ends each entry with a blank line; the RRO Min line has no line break of
                        // its own.
                        strLog += "\r\n";

                    }
                }
                else
                {
                    strLog = "      .\r\n";
                }
            }


            return strLog;
        }
    }
    /// <summary>
    /// Servo check variant that records its step number and error code option in the step result.
    /// </summary>
    public class SCSIServoCheckSecond : SCSIServoCheck
    {
        
        /// <summary>
        /// Repeats the base setup, since the implicitly called base constructor does nothing, then
        /// stores the step number and starts ErrCodeOption as its two-digit hex form.
        /// </summary>
        public SCSIServoCheckSecond(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            uiProductType = 0;
            Console.WriteLine(m_Hddinfo.SerialNo + "_[ Start ServoCheck Class ]");
            InitParam();

            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.ServoCheck2nd;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

       /// <summary>
       /// Same status mapping as the base with a single measurement and no BUSY retry; afterwards
       /// it extends or replaces ErrCodeOption, saves the log and clears the L10 codes in the step
       /// result.
       /// </summary>
       public override int ExcuteServoCheck()
       {
           
           m_StepResult.TestStartTime = System.DateTime.Now;

           int retSts = 0;

           int iErrCnt = 0;

           m_StepResult.ErrCodeL10_main = 0;
           m_StepResult.ErrorStepCode = (ushort)ErrCodeL10.SERVO_CHECK;
           m_StepResult.ErrCodeList = new ArrayList();

           retSts = GetServoData();

           // Without retries a Saitama limit breach, returned as BUSY, lands here as a
           // message-only result, but its ErrCodeL10_main of 1058 triggers the error option below.
           if(retSts == (int)TestStatus.UNSUPPORTED ||retSts == (int)TestStatus.ABORTED||retSts == (int)TestStatus.BUSY)
           {
               m_strErrMsg.Append(GetServoCheckLog(retSts));
               m_StepResult.TestStopFlag = FLAG_TEST_NOT_STOP;
               m_StepResult.ErrCode = 0;
               iErrCnt = RTN_HAVE_MESSAGE;
           }
           else if (retSts == (int)TestStatus.NOTI)
           {
               m_strErrMsg.Append(GetServoCheckLog(retSts));
               m_StepResult.TestStopFlag = FLAG_TEST_STOP;
               m_StepResult.ErrCodeL10_main = (ushort)ErrCodeL10.SERVO_RRO_NG;
               iErrCnt = RTN_SEAGATE_DEFECT;
           }
           else if (retSts == (int)TestStatus.GOOD)
           {
               m_strErrMsg.Append(GetServoCheckLog(retSts));
               m_StepResult.TestStopFlag = FLAG_TEST_NOT_STOP;
               m_StepResult.ErrCode = 0;
               iErrCnt = RTN_NO_ERROR;
           }
           else
           {
               m_strErrMsg.Append(GetServoCheckLog(retSts));
               m_StepResult.TestStopFlag = FLAG_TEST_STOP;

               m_StepResult.ErrCode = (ushort)ErrCode.COMMAND_FAIL;
               iErrCnt = RTN_SEAGATE_DEFECT;
           }

           m_Status = (byte)retSts;
           m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);

          
           // Any error code or L10 code appends D5 to the step-number prefix and sets stop flag
           // 17; a clean run replaces the whole option, prefix included, with "0000".
           if (iErrCnt == 4 || m_StepResult.ErrCode != 0 || m_StepResult.ErrCodeL10_main != 0)
           {
               m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0xD5).ToString("X2");
               m_StepResult.TestStopFlag = 17;
           }
           else
           {
               m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
           }
                  
           m_StepResult.TestEndTime = System.DateTime.Now;

           // Saved before the L10 code and list are cleared, so afterwards the step result keeps
           // TestStopFlag, ErrCode and ErrCodeOption but no L10 code.
           SaveBinaryLog();

           // Test Value 는 Binary에 저장성공한 결과만 보관..
           m_StepResult.ErrCodeL10_main = 0;
           m_StepResult.ErrCodeList = new ArrayList();

           m_iRsltCode = iErrCnt;

           return retSts;
       }

       /// <summary>
       /// Empty, so this step adds nothing to the CSV log.
       /// </summary>
       public override void SetCSVDataRef(ref LogCSVFile logCSV) {}
    }
}
