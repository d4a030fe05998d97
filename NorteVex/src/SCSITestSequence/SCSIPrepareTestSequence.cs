/*
 * Runs the SCSI preparation steps for one drive. An inquiry check adds extended data to the shared
 * m_Hddinfo, and a mode-sense dump follows. The error log of each step is added to the log text,
 * and progress and the result code are set at the end. Afterwards the CSV export writes the drive
 * and user info.
 */
using System;
using System.IO;

using NorteVex.Common;
using NorteVex.HDDTestSequence;

namespace NorteVex.SCSITestSequence
{
    public sealed class SCSIPrepareTestSequence: SCSITests
    {
        public static class GenericPlatform
        {
            /// <summary>
            /// Used only as the starting return value of the sequence.
            /// </summary>
            public const int NORRATIX_PTR_OK = 0;
        }

        public enum rsltCodeEnum
        {
            ScsiPrepareTest_FINISHED = 1,
        }

        //Variable
        [NonSerialized]
        public NorteVex.Common.UserInfoStruct m_userInfo;
        public uint ChkBusResult;
        /// <summary>
        /// Zero-length arrays instead of null, so code that reads them sees empty buffers.
        /// </summary>
        public uint[] uiCompareBuffer1 = new uint[0];
        public uint[] uiCompareBuffer2 = new uint[0];

        public SCSIPrepareTestSequence()
        {
        }
        public SCSIPrepareTestSequence(SelviNor.AspiIO aiTest, NorteVex.Common.PortInfo piSCSI, ref NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            // m_Hddinfo is assigned only on the line below this one. The serial printed here is
            // therefore whatever the field held before, not the serial of Hdd_info.
            Console.WriteLine(m_Hddinfo.SerialNo + "_Constructor: SCSIPrepareTestSequence");
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            // Only this constructor calls InitParam. The constructor that takes drive info only
            // leaves m_aiTest and m_piSCSI unset.
            InitParam();
        }
        public SCSIPrepareTestSequence(NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }


        //Progress
        public override double GetProgress()
        {
            lock (this)
            {
                return m_Progress;
            }
        }


        public override int RunThread()
        {
            Console.WriteLine(m_Hddinfo.SerialNo + "_Thread Start : SCSIPrepareTestSequence");

            return ExcutePrepareTestSequence();
        }

        public int ExcutePrepareTestSequence()
        {
            int lRetVal = GenericPlatform.NORRATIX_PTR_OK;
            NorteVex.HDDTestSequence.HDDTests prepare = new NorteVex.HDDTestSequence.HDDTests();
            m_Progress = 0.000;

            //モデル情報問合せ
            byte bPortInSpinup = m_piSCSI.bPortNum;

            InquiryCheck inquiryPrepare = new InquiryCheck(m_aiTest, m_piSCSI,m_Hddinfo);
            lRetVal = inquiryPrepare.ExcuteCheckInquiry();
            // m_Hddinfo is passed by ref, so it can be updated before ModeSenseDump is built from
            // it.
            lRetVal = inquiryPrepare.GetExtendedHDDInfo(m_aiTest, m_piSCSI, bPortInSpinup, ref m_Hddinfo);

            SetLogText(inquiryPrepare.GetErrorLog());
            m_StepResult = inquiryPrepare.GetStepResultStruct();


            //ModeSenseダンプ
            ModeSenseDump modeSensePrepare = new ModeSenseDump(m_aiTest, m_piSCSI,m_Hddinfo);
            // Each step replaces lRetVal, so the method returns only the result of the mode-sense
            // dump.
            lRetVal = modeSensePrepare.ExcuteModeSenseDump();

            SetLogText(modeSensePrepare.GetErrorLog());


            // Progress ends at 0.9, not 1.0.
            m_Progress = 0.9;
            m_iRsltCode = (int)rsltCodeEnum.ScsiPrepareTest_FINISHED;
            return lRetVal;
        }






        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiRetVal = 0;
            NorteVex.Common.BinaryLogFile BinLog = new NorteVex.Common.BinaryLogFile();

            // Returns 1 when fewer than uiSizeAll bytes remain from the current position, for
            // example Length 100, Position 40, uiSizeAll 80 gives 60 < 80. The stream is not read.
            if ((fs.Length - fs.Position) < uiSizeAll)
            {
                uiRetVal = 1;
            }
            return uiRetVal;
        }


        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // Drive info is added first and user info second. The constructors here never set
            // m_userInfo.
            logCSV.AddStepResult(m_Hddinfo);
			logCSV.AddStepResult(m_userInfo);
        }
    }
}
