/*
 * Collects a SCSI drive's SMART log, turns it into report text, saves it as a binary log block and
 * passes selected attributes to the CSV log. RunThread calls ExcuteCheckSMARTAttr, which calls
 * CheckSMARTReadAttribute to pick a reader by product type: the QUALENIX reader, a Log Sense of
 * page 0x3E, or the NORRATIX reader. ExcuteCheckSMARTAttr then sets the step result from the read
 * status, appends GetSMARTLogText's output and calls SaveBinaryLog. DecodeBinFile rebuilds the
 * same state from a saved block. SetParameters must run before the NORRATIX read and before
 * SetCSVDataRef, because it creates the CSV value list both of them use.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// Error counts for one kind of access. It holds one sector value per head and, for each head,
    /// m_nEntrys counters in a head-by-entry array; PrintQualenixSMARTLog prints it as one row per
    /// head.
    /// </summary>
    public class SMARTLogSctCntEntry
    {
        public string m_Name;
        public int m_nNumHeads;
        public int m_nEntrys;
        public ulong[] m_ulSectors;
        public uint[,] m_uiErrCount;

        public SMARTLogSctCntEntry(string strName, int nHeads, int nEntrys)
        {
            this.m_Name = strName;
            this.m_nNumHeads = nHeads;
            this.m_nEntrys = nEntrys;
            this.m_ulSectors = new ulong[nHeads];
            this.m_uiErrCount = new uint[nHeads, nEntrys];
        }
    }

    public class SCSISMARTData : SCSITests
    {
        /// <summary>Indexes of alCSVData, in the order SetParameters fills it.</summary>
        public enum CSVData
        {
            /// <summary>
            /// SetParameters adds its values in exactly this order. An entry added or moved here
            /// must be added or moved there too, or SetCSVDataRef reads the wrong item.
            /// </summary>
            PowerOnHour = 0,
            HeadLoadHour,
            SpinUpHour,
            PowerCycle,
            StartStop,
            LoadUnload,
            LoadRetruct,
            PowerOnRetry,
            Emergency,
            TorqueAmp,
            PushOuter,
            CRCError,
            GSense,
            TempHighest,
            TempLowest,
            C_ERP,
            ReadSectorCnt,
            WriteSectorCnt,
            ReadCommandCnt,
            WriteCommandCnt,
            /// <summary>
            /// This is the only entry that is not a single number: SetParameters stores a
            /// ten-element ushort array here.
            /// </summary>
            TempDistribution,
            RecoverableRDCnt,
            UnRecoverableRDCnt,
            RecoverableWTCnt,
            UnRecoverableWTCnt,
            WriteByte,
            ReadByte,
        }

        /// <summary>
        /// Raw SMART data: either the QUALENIX reader's buffer or the 512-byte Log Sense result.
        /// SaveBinaryLog writes it for QUALENIX drives, and GetSMARTLogText dumps it for other SCSI
        /// drives.
        /// </summary>
        public byte[] m_bBuffer;
 
        private string m_ResultText;

        /// <summary>
        /// CSV values boxed with fixed types. The list is created by SetParameters and is null
        /// until then.
        /// </summary>
        private ArrayList alCSVData;

        public SCSISMARTData(AspiIO aiTest, PortInfo piSCSI,
                                            HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;

            this.m_Hddinfo = Hdd_info;

            InitParam();
        }

        /// <summary>
        /// Only the drive description is set here, which is what DecodeBinFile's model and product
        /// checks read. Issuing drive commands needs the adapter and port from the three-argument
        /// constructor.
        /// </summary>
        public SCSISMARTData(HDDInfoStruct Hdd_info)
        {
            this.m_Hddinfo = Hdd_info;
        }

        public SCSISMARTData()
        {
        }

        public override double GetProgress()
        {
            double dRet;
            // m_Progress is read under a lock on this object. The readers receive the field by
            // reference and advance it while a caller polls here.
            lock (this)
            {
                dRet = m_Progress;
            }
            return (dRet);
        }

        public  override int RunThread()
        {
            return ExcuteCheckSMARTAttr();
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // A zeroed ten-element array fills the temperature distribution slot of the list.
            ushort[] arr_u16CreaterUsedNv = new ushort[10];
            ushort[] m_arr_BandInformation = arr_u16CreaterUsedNv;

            this.alCSVData = new ArrayList();
            // Each value is boxed as ulong or ushort to match the cast SetCSVDataRef uses for that
            // index. Unboxing a boxed ushort as ulong throws InvalidCastException, so any value
            // later stored in a slot must keep that slot's type.
            this.alCSVData.Add((ulong)0);   // Power On Hour
            this.alCSVData.Add((ulong)0);   // Head Load Hour
            this.alCSVData.Add((ulong)0);   // Spin Up Hour
            this.alCSVData.Add((ulong)0);   // Power Cycle
            this.alCSVData.Add((ulong)0);   // Start Stop
            this.alCSVData.Add((ulong)0);   // PES
            this.alCSVData.Add((ulong)0);   // LoadRetruct
            this.alCSVData.Add((ushort)0);  // Power On Retry
            this.alCSVData.Add((ushort)0);  // Emergency
            this.alCSVData.Add((ushort)0);  // Torque Amp
            this.alCSVData.Add((ushort)0);  // Push Outer
            this.alCSVData.Add((ulong)0);   // CRC Count
            this.alCSVData.Add((ulong)0);   // GSense
            this.alCSVData.Add((ushort)0);  // Temp Highest
            this.alCSVData.Add((ushort)0);  // Temp Lowest
            this.alCSVData.Add((ulong)0);   // C_ERP
            this.alCSVData.Add((ulong)0);   // Read Sector Cnt
            this.alCSVData.Add((ulong)0);   // Write Sector Cnt
            this.alCSVData.Add((ulong)0);   // Read Command Cnt
            this.alCSVData.Add((ulong)0);   // Write Command Cnt
            this.alCSVData.Add(m_arr_BandInformation);   // Max 10 band                          
            this.alCSVData.Add((ulong)0); // Recoverable Read Count
            this.alCSVData.Add((ulong)0); // Unrecoverable Read Count
            this.alCSVData.Add((ulong)0); // Recoverable Write Count
            this.alCSVData.Add((ulong)0); // Unrecoverable Write Count
            this.alCSVData.Add((ulong)0); // P0/P1 Write Byte
            this.alCSVData.Add((ulong)0); // P0/P1 Read Byte
        }

        public virtual int ExcuteCheckSMARTAttr()
        {
            int iRet = 0;
            m_StepResult.TestStartTime = DateTime.Now;

            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrorStepCode = (uint)C_BLK.SMARTLOG;

            m_StepResult.ErrCodeList = new ArrayList();

            // The read status decides both codes. 0 sets ErrCode 0 and result 1; 5 (no reader for
            // this product) sets ErrCode 0 and result 4; any other value sets ErrCode 3 and result
            // 1. TestStopFlag is 0 in every case.
            int iReadStatus = CheckSMARTReadAttribute(); 

            if (iReadStatus == 0)
            {
                m_StepResult.ErrCode = 0;
                m_StepResult.TestStopFlag = 0;
                iRet = 1;                                   // normal termination.
				m_strErrMsg.Append(GetSMARTLogText(iReadStatus));
            }
            else if(iReadStatus == 5)
            {
                m_StepResult.ErrCode = 0;
                m_StepResult.TestStopFlag = 0;
				m_strErrMsg.Append(GetSMARTLogText(iReadStatus));
                iRet = 4;
            }
            else
            {
                m_StepResult.TestStopFlag = 0;
                m_StepResult.ErrCode = 3;
				m_strErrMsg.Append(GetSMARTLogText(iReadStatus));
                iRet = 1;
            }

            // The binary log is written whatever the status, after the end time is set, so the
            // record holds both times.
            m_StepResult.TestEndTime = DateTime.Now;
            // Save result
            this.SaveBinaryLog();

            // The mapped result goes to m_iRsltCode, while the caller gets the raw read status.
            this.m_iRsltCode = iRet;
            

            return iReadStatus;
        }


        /**
         * @brief   Send SMART status Log Sense command
         *
         * @return  System.UInt32
         */

        public uint CheckSMARTStatus()
        {
            SRB32_MC_ExecSCSICmd srbCmd = new SRB32_MC_ExecSCSICmd();
            int iRet = 0;

            LogSense cSense = new LogSense(m_aiTest, m_piSCSI);
            // Reads Log Sense page 0x2F into m_bBuffer. On failure the sense data and CDB are
            // kept; the command status is returned, so 0 means the page was read.
            if ((iRet = cSense.IssueCommand(0x2f, 0x01, 0, 512)) == 0)
            {
                m_bBuffer = cSense.m_byBuff;
                if (cSense.m_byBuff[8] == 0x5D && cSense.m_byBuff[9] == 0xFF)
                {
                }
                else if (cSense.m_byBuff[8] == 0x5D && cSense.m_byBuff[9] != 0xFF)
                {
                }
            }
            else
            {
                m_SenseArea = cSense.m_SenseArea;
                m_CDBByte = cSense.m_CDBByte;
            }
            return (uint)iRet;
        }


        public int CheckSMARTReadAttribute()
        {
            CHSRecord ChsRecord = new CHSRecord();
            int iRet = 0;
            // The QUALENIX branch sets no failure status itself, so it returns 0 whatever the
            // reader found.
            if (this.m_Hddinfo.ProductType == HDDInfoStruct.DT_QUALENIX_SCSI)
            {
                SCSIQualenixSMARTData SCSIQualenixSMARTData = new SCSIQualenixSMARTData(this.m_aiTest, 
                                                                         this.m_piSCSI,
                                                                         this.m_Hddinfo);
                SCSIQualenixSMARTData.SetResultList(ref m_ulSMARTLogList, 
                                               ref m_alSMARTErrCntList, 
                                               ref m_uiSMARTRecCntList);
                // The QUALENIX reader fills the three result lists passed by reference and advances
                // m_Progress itself.
                SCSIQualenixSMARTData.CheckSMARTReadAttribute(ref this.m_Progress);
                this.m_bBuffer = SCSIQualenixSMARTData.GetBufferData();

                SCSIQualenixSMARTData = null;
            }
            else if (m_Hddinfo.ProductType == HDDInfoStruct.DT_OTHER_SCSI)
            {
                LogSense cSense = new LogSense(m_aiTest, m_piSCSI);
                // Other SCSI drives get a 512-byte Log Sense of page 0x3E. A return of 0 means
                // m_bBuffer holds the page; 1 means the sense data and CDB were kept.
                if (cSense.IssueCommand(0x3E, 0x01, 0x89, 0xF0, 512) == 0)
                {
                    m_bBuffer = cSense.m_byBuff;
                    iRet = 0;
                }
                else
                {
                    m_SenseArea = cSense.m_SenseArea;
                    m_CDBByte = cSense.m_CDBByte;
                    iRet = 1;
                }
            }
            else if (m_Hddinfo.ProductType == HDDInfoStruct.DT_NORRATIX_SCSI)
            {
                // The NORRATIX reader advances progress and supplies the result text and the
                // record for m_smtLogData. It receives alCSVData by reference, so it works on the
                // list SetParameters built. This branch returns 0.
                SCSISJSMARTData SCSIQualenixSMARTData = new SCSISJSMARTData( m_aiTest,
                                                                        m_piSCSI,
                                                                        m_Hddinfo);
                SCSIQualenixSMARTData.CheckSMARTReadAttribute(ref this.m_Progress);
                m_ResultText = SCSIQualenixSMARTData.GetSMARTLogText();
                SCSIQualenixSMARTData.SetSMARTCSVData(ref alCSVData);
                SCSIQualenixSMARTData.GetResultList(ref m_smtLogData);
                SCSIQualenixSMARTData = null;
            }
            else
            {
                // Any other product type returns 5. GetSMARTLogText reports that as not supported,
                // and ExcuteCheckSMARTAttr maps it to result 4.
                iRet = 5;
            }

            // Progress ends at 1.0 on every path, including failures.
            m_Progress = 1.0;
            return iRet;

        }


        /**
         * @brief   Gets a SMART log text.
         *
         * @param [in]  sts - status value.
         *
         * @return  SMART Log Information
         */

        public string GetSMARTLogText(int sts)
        {
            string strRet = "";
            // Status 0 adds a header and the product's log text; DT_OTHER drives get GetDump512's
            // rendering of m_bBuffer. A product type not listed gets the header only.
            if (sts == 0)
            {
                strRet = strRet + "\r\n      --- SMART Log ---\r\n";
                strRet = strRet + "      --------------------------------------------------------------------------\r\n";
                if (this.m_Hddinfo.ProductType == HDDInfoStruct.DT_QUALENIX_SCSI)
                {
                    strRet = strRet + this.PrintQualenixSMARTLog();
                }
                else if (m_Hddinfo.ProductType == HDDInfoStruct.DT_OTHER_SCSI)
                {
                    strRet = strRet + this.GetDump512(this.m_bBuffer);
                }
                else if (m_Hddinfo.ProductType == HDDInfoStruct.DT_NORRATIX_SCSI)
                {
                    strRet = strRet + this.PrintSJSMARTLog();
                }
            }
            else if (sts == 5)
            {
                strRet = strRet + "      Not Supported with this drive.\r\n";
            }
            else
            {
                strRet = strRet + "      Check SMART Log Command Failure.\r\n";
            }
            return strRet;

        }
        
        public override void SaveBinaryLog()
        {
            uint fixLen, uiTotalLen;
            BinaryLogFile fileBin = new BinaryLogFile();
            int portID = m_piSCSI.bPortNum;

            FileStream fp = (FileStream)fileBin.Open(m_Hddinfo, m_piSCSI.bPortNum, true);

            // Fixed
            fixLen = 4 + 32;

            // The fixed part of the block is 36 bytes (4 + 32). The variable part is 4 + buffer
            // length for QUALENIX, the extra 4 being the length prefix written below, and
            // m_smtLogData's row size for other products. A 512-byte QUALENIX buffer gives 36 +
            // 516 = 552. For QUALENIX, m_bBuffer must be set before this runs.
            if (m_Hddinfo.ProductType == HDDInfoStruct.DT_QUALENIX_SCSI)
                uiTotalLen = (uint)(4 + m_bBuffer.Length);
            else
                uiTotalLen = (uint)(this.m_smtLogData.GetRowDataSize());
            // Header
            fileBin.SaveLogHeader(fixLen + uiTotalLen, (uint)C_BLK.SMARTLOG, 0, fixLen, fp);

            // Saving the Test Result Value
            fileBin.WriteUInt16((ushort)m_StepResult.ErrCode, fp);
            // Fields after the header follow the order DecodeBinFile reads them: ErrCode as
            // UInt16, stop flag, start time, end time, then the status byte.
            fileBin.WriteByte(m_StepResult.TestStopFlag, fp);
            fileBin.WriteDateTime(m_StepResult.TestStartTime, fp);
            fileBin.WriteDateTime(m_StepResult.TestEndTime, fp);

            fileBin.WriteByte(m_Status, fp);

            // Save data
            if (m_Hddinfo.ProductType == HDDInfoStruct.DT_QUALENIX_SCSI)
            {
                // QUALENIX data is saved with its length first so the reader knows how many bytes to
                // take.
                fileBin.WriteUInt32((uint)m_bBuffer.Length, fp);
                fileBin.WriteBuffer(m_bBuffer, fp);
            }
            else if (m_Hddinfo.ProductType == HDDInfoStruct.DT_NORRATIX_SCSI)
            {
                // NORRATIX data is written by m_smtLogData itself. Other product types get nothing
                // after the status byte.
                this.m_smtLogData.SaveBinaryLog(fp, fileBin);
            }
            // Releasing and closing the file
            fp.Close();
        }
        
        /// <summary>
        /// SMART record of the NORRATIX reader. CheckSMARTReadAttribute fills it, DecodeBinFile
        /// replaces and decodes it, and SaveBinaryLog and PrintSJSMARTLog read it.
        /// </summary>
        private SMARTLogData m_smtLogData = new SMARTLogData();

        /**
         * @brief   Decode a binary data of SMART Log test.
         *
         * @param [in,out]  fs        FileStream class instance.
         * @param [in]      uiSizeAll Total size of log.
         * @param [in]      uiRev     revision information of log.
         * @param [in]      uiSizeHead Size of log header.
         * @param           uiOrg     because header size may vary for different revisions.
         *
         * @return  Returns uint32 value of zero
         */

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev,
                                                  uint uiSizeHead, uint uiOrig)
        {
            // The log-data class is chosen from the model before anything is read. The listed
            // models decode with the SMARTSJLogData_Viper layout, and all others with the base
            // SMARTLogData.
            switch (m_Hddinfo.ModelType)
            {
                case ModelInfo.Viper:
                case ModelInfo.Sparta:
                case ModelInfo.SparkleIV_SATA:
                case ModelInfo.SharkTank_PM2:
                case ModelInfo.SharkTank_PM5:                    
                case ModelInfo.SharkTank_PM7:
                case ModelInfo.SkinnyO_P1:
                    this.m_smtLogData = new SMARTSJLogData_Viper();
                    break;
                default:
                    this.m_smtLogData = new SMARTLogData();
                    break;
            }

            BinaryLogFile fileBin = new BinaryLogFile();

            // With fewer than uiSizeAll bytes left nothing is read, but 0 is still returned, as on
            // every path.
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                m_StepResult.ErrCode = fileBin.ReadUInt16(fs);
                m_StepResult.TestStopFlag = fileBin.ReadByte(fs);
                m_StepResult.TestStartTime = fileBin.ReadDateTime(fs);
                m_StepResult.TestEndTime = fileBin.ReadDateTime(fs);
                m_Status = fileBin.ReadByte(fs);
                if (m_Hddinfo.ProductType == HDDInfoStruct.DT_QUALENIX_SCSI)
                {
                    // QUALENIX data is length-prefixed. The bytes go to a new reader that gets
                    // this object's result lists and derives a sector number from the model type
                    // through CheckModelParameters. DecodeSMARTLogData uses that number to rebuild
                    // the lists that PrintQualenixSMARTLog prints.
                    uint uiLen = 0;
                    uiLen = fileBin.ReadUInt32(fs);
                    m_bBuffer = fileBin.ReadBytes((int)uiLen, fs);

                    CHSRecord ChsRecord = new CHSRecord();
                    int iHeadSurface = 0;
                    uint uiSectorNum = 0;
                    SCSIQualenixSMARTData SCSIQualenixSMARTData = new SCSIQualenixSMARTData( m_aiTest, 
                                                                              m_piSCSI,
                                                                              m_Hddinfo);
                    SCSIQualenixSMARTData.SetBufferData(m_bBuffer);
                    SCSIQualenixSMARTData.SetResultList(ref m_ulSMARTLogList, 
                                                   ref m_alSMARTErrCntList, 
                                                   ref m_uiSMARTRecCntList);
                    SCSIQualenixSMARTData.CheckModelParameters( (uint)m_Hddinfo.ModelType, 
                                                                ref ChsRecord, 
                                                                ref iHeadSurface, 
                                                                ref uiSectorNum);
                    SCSIQualenixSMARTData.DecodeSMARTLogData(uiSectorNum, ref m_bBuffer);
                }
                else if (m_Hddinfo.ProductType == HDDInfoStruct.DT_NORRATIX_SCSI)
                {
                    // NORRATIX data is decoded only when the chosen class reports a nonzero row
                    // size.
                    uint uiLen = (uint)m_smtLogData.GetRowDataSize();
                    if (uiLen != 0)
                    {
                        m_smtLogData.DecodeBinaryLog(fs, fileBin);
                    }
                }
            }

            return 0;
        }

        public string PrintSJSMARTLog()
        {
            // Formats m_smtLogData through a new reader, so the record must already come from
            // CheckSMARTReadAttribute or DecodeBinFile. The text is also kept in m_ResultText.
            SCSISJSMARTData SCSISJSMARTData = new SCSISJSMARTData(m_aiTest,m_piSCSI,m_Hddinfo);
            SCSISJSMARTData.SetResultList(ref m_smtLogData);
            m_ResultText = SCSISJSMARTData.GetSMARTLogText();                      
            return this.m_ResultText;
        }

        /// <summary>
        /// Fourteen names, one per entry of m_ulSMARTLogList by position. PrintQualenixSMARTLog
        /// indexes the list with the table index, so the list needs at least this many entries.
        /// </summary>
        private string[] m_strSMARTLogTable = {"Seek Time Over",
				                                "Re-allocated Sector Max",
				                                "Re-allocated Sector Count",
				                                "Spindle Start/Stop Count",
				                                "Spin Up Retry Count",
				                                "Spin Up Time Over Count",
				                                "Unit Ready Hours Count",
				                                "Power On Hours Count",
				                                "Dummy Write Count",
				                                "Reserved",
                                                "Spin UP Start Time",
				                                "Spin UP End Time",
				                                "SMART Check Offline Time",
                                                "Offline Check Head Number"};

        /// <summary>
        /// One name per SMARTLogSctCntEntry in m_alSMARTErrCntList, in the same order.
        /// </summary>
        private string[] m_strErrCNTTable = {"Read",
				                             "Verify",
				                             "Write",
				                             "Seek"};

        /// <summary>
        /// One name per uint array in m_uiSMARTRecCntList, in the same order.
        /// </summary>
        private string[] m_strRecCNTTable = {"Read",
				                             "Verify",
				                             "Write"};

        /// <summary>
        /// These three lists are handed by reference to the QUALENIX reader through SetResultList,
        /// both when reading the drive and when decoding a saved block. PrintQualenixSMARTLog reads
        /// them.
        /// </summary>
        private ArrayList m_ulSMARTLogList = new ArrayList();
        private ArrayList m_alSMARTErrCntList = new ArrayList();
        private ArrayList m_uiSMARTRecCntList = new ArrayList();

        public string PrintQualenixSMARTLog()
        {
            int iTable, iEntry, iHead;
            StringBuilder sbLogMsg = new StringBuilder();

            sbLogMsg.Append("                Name                         Worst        \r\n");
            // A string ignores the # format, so {0,28:#} only right-aligns each name in 28
            // columns. Each value's ToString text is likewise right-aligned in 16 columns.
            for (iTable = 0; iTable < m_strSMARTLogTable.Length; iTable++)
            {
                sbLogMsg.Append("       ");
                sbLogMsg.Append(String.Format("{0,28:#}", m_strSMARTLogTable[iTable]) + " :  ");
                sbLogMsg.Append(String.Format("{0,16:#}", m_ulSMARTLogList[iTable].ToString()));
                sbLogMsg.Append("\r\n");
            }

            sbLogMsg.Append("      --------------------------------------------------------------------------\r\n");

            for (iTable = 0; iTable < m_strErrCNTTable.Length; iTable++)
            {
                SMARTLogSctCntEntry smtErrCnt = (SMARTLogSctCntEntry)m_alSMARTErrCntList[iTable];
                sbLogMsg.Append("       " + m_strErrCNTTable[iTable] + " Count\r\n");
                sbLogMsg.Append("       Head#         Sector ");
                // The column header gets one numbered heading per entry ("1Entry", "2Entry" and so
                // on), matching the counters printed for each head below.
                for (iEntry = 0; iEntry < smtErrCnt.m_nEntrys; iEntry++)
                    sbLogMsg.Append("    " + (iEntry + 1).ToString() + "Entry");
                sbLogMsg.Append("\r\n");

                for (iHead = 0; iHead < smtErrCnt.m_nNumHeads; iHead++)
                {
                    sbLogMsg.Append("       ");
                    // Each head row shows the head number in 4 columns and its sector value in 15,
                    // then each counter in 10.
                    sbLogMsg.Append(String.Format("{0,4:0}", iHead) + " :");
                    sbLogMsg.Append(String.Format("{0,15:0}", smtErrCnt.m_ulSectors[iHead]));
                    for (iEntry = 0; iEntry < smtErrCnt.m_nEntrys; iEntry++)
                    {
                        sbLogMsg.Append(String.Format("{0,10:0}", smtErrCnt.m_uiErrCount[iHead, iEntry]));
                    }
                    sbLogMsg.Append("\r\n");
                }
            }
            // The recovery section appears only when the list has items. If it does, it must hold
            // at least three uint arrays, one per name in m_strRecCNTTable.
            if (m_uiSMARTRecCntList.Count > 0)
            {
                sbLogMsg.Append("      --------------------------------------------------------------------------\r\n");
                sbLogMsg.Append("      Error Recovery : ");
                sbLogMsg.Append("\r\n");
                for (iTable = 0; iTable < m_strRecCNTTable.Length; iTable++)
                {
                    uint[] arryRecCnt = (uint[])m_uiSMARTRecCntList[iTable];
                    sbLogMsg.Append("       " + String.Format("{0,6:#}", m_strRecCNTTable[iTable]) + " Error   ");
                    for (iEntry = 0; iEntry < arryRecCnt.Length; iEntry++)
                        sbLogMsg.Append(String.Format("{0,8:0}", arryRecCnt[iEntry]));
                    sbLogMsg.Append("\r\n");
                }
                sbLogMsg.Append("\r\n");
            }
            return sbLogMsg.ToString();
        }

        // SMART values for the CSV log
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            SMARTAttrCSVData smtAttr = new SMARTAttrCSVData();

            // Each item is unboxed by its CSVData index with the type SetParameters boxed it as.
            // alCSVData is null until SetParameters runs, and a value stored with a different type
            // throws InvalidCastException here.
            smtAttr.PowerOnHour = (ulong)alCSVData[(int)CSVData.PowerOnHour];
            smtAttr.HeadLoadHour = (ulong)alCSVData[(int)CSVData.HeadLoadHour];
            smtAttr.SpinUpHour = (ulong)alCSVData[(int)CSVData.SpinUpHour];
            smtAttr.PowerCycle = (ulong)alCSVData[(int)CSVData.PowerCycle];
            smtAttr.StartStop = (ulong)alCSVData[(int)CSVData.StartStop];
            smtAttr.LoadUnload = (ulong)alCSVData[(int)CSVData.LoadUnload];
            smtAttr.LoadRetruct = (ulong)alCSVData[(int)CSVData.LoadRetruct];
            smtAttr.PowerOnRetry = (ushort)alCSVData[(int)CSVData.PowerOnRetry];
            smtAttr.Emergency = (ushort)alCSVData[(int)CSVData.Emergency];
            smtAttr.TorqueAmp = (ushort)alCSVData[(int)CSVData.TorqueAmp];
            smtAttr.PushOuter = (ushort)alCSVData[(int)CSVData.PushOuter];
            smtAttr.CRCError = (ulong)alCSVData[(int)CSVData.CRCError];
            smtAttr.GSense = (ulong)alCSVData[(int)CSVData.GSense];
            smtAttr.TempHighest = (ushort)alCSVData[(int)CSVData.TempHighest];
            smtAttr.TempLowest = (ushort)alCSVData[(int)CSVData.TempLowest];
            smtAttr.RRO_C_ERP = (ulong)alCSVData[(int)CSVData.C_ERP];
            smtAttr.ReadSecCnt = (ulong)alCSVData[(int)CSVData.ReadSectorCnt];
            smtAttr.WriteSecCnt = (ulong)alCSVData[(int)CSVData.WriteSectorCnt];
            smtAttr.ReadCmdCnt = (ulong)alCSVData[(int)CSVData.ReadCommandCnt];
            smtAttr.WriteCmdCnt = (ulong)alCSVData[(int)CSVData.WriteCommandCnt];
            smtAttr.TempDisTribution = (ushort[])alCSVData[(int)CSVData.TempDistribution];
            smtAttr.RecoverableRDCnt = (ulong)alCSVData[(int)CSVData.RecoverableRDCnt];
            smtAttr.UnRecoverableRDCnt = (ulong)alCSVData[(int)CSVData.UnRecoverableRDCnt];
            smtAttr.RecoverableWTCnt = (ulong)alCSVData[(int)CSVData.RecoverableWTCnt];
            smtAttr.UnRecoverableWTCnt = (ulong)alCSVData[(int)CSVData.UnRecoverableWTCnt];

            smtAttr.WriteByte = (ulong)alCSVData[(int)CSVData.WriteByte];   // P0/P1 Write Byte
            smtAttr.ReadByte = (ulong)alCSVData[(int)CSVData.ReadByte];     // P0/P1 Read Byte

            logCSV.AddStepResult(smtAttr);
        }
    }
}
