/*
 * Checks whether any LBA that the drive's SSB log lists as a medium read error returns, through
 * READ LONG, one of five fixed 4-byte patterns repeated over the 44 bytes after an offset taken
 * from MODE SENSE, and records the result as a test step. ExecuteReadLongSpc gates on the product
 * type, fetches the log through SCSISJSSBLogTest, maps each entry's UEC to sense bytes with the
 * table from UECtoSense.txt and gathers the distinct failing LBAs for ExecDataCompwithReadLong and
 * DataCompareOnEcc. The outcome lives in TestStopFlag and ErrCodeOption, is rendered by
 * GetPunctureData and stored by SaveBinaryLog, which DecodeBinFile reads back field for field.
 */
using System;
using System.Collections;
using System.Text;

using SelviNor;
using NorteVex.Common;
using NorteVex.DumpForms;
using NorteVex.SCSISJEventTypes;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSISeqReadLongSpc : SCSITests
    {
        /// <summary>
        /// Sense table loaded by the first constructor from UECtoSense.txt and searched by
        /// ConvertUECtoSense.
        /// </summary>
        protected SenseTable m_sns_table;
        /// <summary>
        /// LBA whose READ LONG data matched a pattern; set on a match or by DecodeBinFile, then
        /// printed in the report and written to the binary log.
        /// </summary>
        protected uint read_long_lba;
        /// <summary>
        /// Filled by GetSSBLogData during ExecuteReadLongSpc.
        /// </summary>
        public ArrayList m_SSBEntrys = new ArrayList();
        /// <summary>
        /// READ LONG replies kept for the report and binary log; a run adds at most one, the
        /// matching one, while DecodeBinFile appends every stored block.
        /// </summary>
        protected ArrayList m_BufferRdLong = new ArrayList();

        #region "Mian process"
        public SCSISeqReadLongSpc(AspiIO aiTest, PortInfo piSCSI,HDDInfoStruct Hdd_info)
            : base()
        {

            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;

            InitParam();
            //Always get a new uec to sense convert table
            SetSenseTable(ref m_sns_table, "UECtoSense.txt");

            m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.Detect_TORRITIX_Puncture;

            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        /// <summary>
        /// Assigns none of the port, drive or sense table fields; GetPunctureData and DecodeBinFile
        /// use none of them.
        /// </summary>
        public SCSISeqReadLongSpc():base()
        {

        }
        #endregion

        // ***********************************************
        // **** GetProgress
        // ***********************************************
        public override double GetProgress()
        {
            double progress = m_Progress;

            lock (this)
            {
                return progress;
            }
        }
        // ***********************************************
        // **** RunThread
        // ***********************************************
        public override int RunThread()
        {
            return ExecuteReadLongSpc();
        }

        #region "Core Function"
        /// <summary>
        /// Always returns 0 and sets m_iRsltCode to 1; the finding itself is carried by
        /// TestStopFlag (0 found, 16 unsupported product, 17 not found) and by the two hex digits
        /// appended to ErrCodeOption (F0, 81 or 80).
        /// </summary>
        public int ExecuteReadLongSpc()
        {
            ArrayList RHELBA = new ArrayList();
            SSBLogEntry ssbLgEntry = new SSBLogEntry();
            byte dmp_key = 0;
            byte dmp_code = 0;
            byte dmp_qual = 0;
            ushort uec = 0;

            m_iRsltCode = 0;
            m_Progress = 0;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_TorritixPuncture;
            // Only the failure branches below raise the flag, so a match leaves it at 0, which
            // GetPunctureData reads as a detection.
            m_StepResult.TestStopFlag = 0; //normal
            //非SJ2040產品
            if (m_Hddinfo.ProductType != 5)
            {                
                // Product types other than 5 skip the drive entirely; the step still ends with the
                // report text and binary log below.
                m_StepResult.TestStopFlag = 16;
                m_StepResult.ErrCodeOption += 0xF0.ToString("X2");
            }
            else
            {
                SCSISJSSBLogTest ssbtest = new SCSISJSSBLogTest(m_aiTest, m_piSCSI, m_Hddinfo);
                // m_lngRHETotal, not ret, decides the early exit.
                int ret = ssbtest.GetSSBLogData(ref m_SSBEntrys);
                // With no read error entries in the log, the step returns early as no marker found,
                // still writing the report text and the binary log.
                if (ssbtest.m_lngRHETotal == 0)
                {
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += 0x81.ToString("X2");
                    m_strErrMsg.Append(GetPunctureData());
                    m_StepResult.TestEndTime = DateTime.Now;
                    SaveBinaryLog();
                    m_Progress = 1;
                    m_iRsltCode = 1;
                    return 0;
                }
                // Only entries with m_ID 1 and log type 0 are examined, and duplicate LBAs are
                // dropped, so three entries for one LBA cause a single READ LONG.
                for (int i = 0; i < m_SSBEntrys.Count; i++)
                {
                    ssbLgEntry = (SSBLogEntry)m_SSBEntrys[i];
                    if (!(ssbLgEntry.m_ID == 1 && ssbLgEntry.m_SSBLogHeader.LogType == 0))
                    {
                        continue;
                    }
                    uec = ssbLgEntry.m_SSBLogHeader.UEC;
                    ConvertUECtoSense(uec, ref dmp_key, ref dmp_code, ref dmp_qual, ref m_sns_table);
                    NomalMediaTypeClass nmtc = ssbLgEntry.m_SSBLogData as NomalMediaTypeClass;
                    // Sense key 3 is a medium error in SCSI sense data; an unknown UEC leaves the
                    // key at 0 and is never selected.
                    if (dmp_key == 0x3)
                    {
                        if (dmp_code == 0x11 || dmp_code == 0x16)
                        {
                            // An entry is kept only when additional sense code is 11h or 16h and
                            // its logged opcode is not 0xFF.
                            if(nmtc.ScsiOpCode != 0xFF)
                                SetLbaNoDuplicate(ref RHELBA, nmtc.LBA);
                        }
                    }
                }
                // Gives 1 on the first LBA whose data matches, and 0 when none matches, the list
                // is empty or a command fails.
                ret = ExecDataCompwithReadLong(RHELBA);
                if (ret == 0)
                {
                    m_StepResult.TestStopFlag = 17;
                    m_StepResult.ErrCodeOption += 0x81.ToString("X2");
                }
                else
                {
                    m_StepResult.ErrCodeOption += 0x80.ToString("X2");
                }
            }

            // Common tail for both product branches; the end time is set before SaveBinaryLog
            // because the log stores TestEndTime.
            m_strErrMsg.Append(GetPunctureData());
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();
            m_Progress = 1;
            m_iRsltCode = 1;
            return 0;
        }
        public StringBuilder GetPunctureData()
        {
            StringBuilder strErrMsg = new StringBuilder();
            byte[] temp_buffer = new byte[0];
            // A flag of 0 here means a pattern was found, so the matching READ LONG buffer is read
            // from index 0.
            if (m_StepResult.TestStopFlag != 0)
            {
                if(m_StepResult.TestStopFlag == 16)
                    strErrMsg.Append("    This Product is Not Support\r\n");
                else
                    strErrMsg.Append("    Not Detect TORRITIX Puncture Pattern\r\n");
            }
            else
            {
                strErrMsg.Append("    Detect TORRITIX Puncture Pattern\r\n");
                // The dump form only formats the buffer as text and is disposed once the dump is
                // appended.
                DumpForm frmDump = new DumpForm(0, 0, 10);


                strErrMsg.Append("\r\n");
                strErrMsg.Append("Read Long Data at PUNCTURE DATA LBA. \r\n");
                // Printed as eight hex digits, so LBA 0x1234 shows as 00001234h.
                strErrMsg.Append("--------    Read buffer - LBA : " + read_long_lba.ToString("X8") + "h");
                strErrMsg.Append("    -----------------------\r\n");

                temp_buffer = (byte[])m_BufferRdLong[0];
                
                strErrMsg.Append(frmDump.GetDump512(temp_buffer, 0));
                strErrMsg.Append("\r\n");

                frmDump.Dispose();
            }

            return strErrMsg;
        }
        public int ConvertUECtoSense(ushort usUEC, ref byte byKey, ref byte byCode, ref byte byQual, ref SenseTable uecTable)
        {
            byKey = 0;
            byCode = 0;
            byQual = 0;

            // Builds four uppercase hex digits, e.g. UEC 0x1A2 gives "01A2", which must equal an
            // entry's m_strMsg exactly.
            string strUEC = String.Format("{0,4:0000}", usUEC.ToString("X4"));

            // Linear search where the first matching entry wins; with no match all three outputs
            // stay 0, and the method always returns 0.
            for (int i = 0; i < uecTable.Count; i++)
            {
                SenseEntry se = (SenseEntry)uecTable[i];
                if (se.m_strMsg == strUEC)
                {
                    byKey = se.m_bKey;
                    byCode = se.m_bCode;
                    byQual = se.m_bQual;
                    break;
                }
            }
            return 0;
        }
        public void SetLbaNoDuplicate(ref ArrayList RHELbaArray, uint lba)
        {
            // Linear scan that keeps each LBA once, in first-seen order.
            foreach (uint checklba in RHELbaArray)
            {
                if (checklba == lba)
                {
                    return;
                }
            }
            RHELbaArray.Add(lba);
        }
        public int ExecDataCompwithReadLong(ArrayList RHELbaArray)
        {
            uint iPadding = 0;
            ModeSense ms = new ModeSense(m_aiTest, m_piSCSI);
            // On success the offset is the 24-bit big-endian value in reply bytes 9 to 11; a
            // failed MODE SENSE ends the search with 0 before any READ LONG.
            if (ms.IssueCommand(3, 0, 0xFF) == 0)
                iPadding = ((uint)ms.m_byBuff[9] << 16) + ((uint)ms.m_byBuff[10] << 8) + (uint)ms.m_byBuff[11];
            else
                return 0;
            int LbaIndex = 1;
            int LbaTotal = RHELbaArray.Count; 
            foreach (uint Lba in RHELbaArray)
            {
                ReadLong rl = new ReadLong(m_aiTest, m_piSCSI);
                // Requests 44 bytes beyond iPadding: with bytes 9 to 11 of 00 02 00, iPadding is
                // 512, so 556 bytes are read and bytes 512 to 555 are compared.
                int iRet = rl.IssueCommand(Lba, iPadding + 44);
                // A failed READ LONG stops the whole search with 0, even if later LBAs remain.
                if (iRet != 0)
                {
                    break;
                }
                // Progress counts LBAs read so far, e.g. the second of four gives 0.5; the caller
                // sets it to 1 when the step ends.
                m_Progress = (double)LbaIndex / (double)LbaTotal;
                //確認每個lba內容
                if (DataCompareOnEcc(iPadding, rl.m_byBuff) == 1)
                {
                    //比對成功
                    read_long_lba = Lba;
                    m_BufferRdLong.Add(rl.m_byBuff);
                    return 1;
                }
                LbaIndex++;
            }
            return 0;
        }
        public int DataCompareOnEcc(uint bps, byte[] RdlongData)
        {
            uint k = 0;

            // Each row is one 4-byte pattern tried in turn against the same 44 bytes.
            byte[,] byListADD = new byte[,]{
                {0x0B,0xAD,0xDE,0xAD},
                {0xCC,0xCC,0xCC,0xCC},
                {0x00,0x00,0x00,0x00},
                {0xAA,0xAA,0xAA,0xAA},
                {0xDE,0xAD,0xBE,0xEF}
            };
            for (int i = 0; i < 5; i++)
            {
                k = 0;
                uint j = 0;

                // k counts unbroken matches and j walks the row; a miss zeroes k and tries the
                // next row byte, so k reaches 44 only when all 44 bytes follow the row cyclically,
                // starting at any position, e.g. BE EF DE AD repeated matches the last row.
                for (int l = 0; l < 44; l++)
                {
                    byte cbyte = RdlongData[bps + l];
                    for (; j < 4; j++)
                    {
                        byte rbyte = 0;
                        rbyte = byListADD[i, j];

                        if (cbyte == rbyte)
                        {
                            k++;
                            j++;
                            break;
                        }
                        else
                            k = 0;
                    }
                    // After the last row byte the walk wraps to the start, which also happens when
                    // a byte matched none of the remaining row bytes.
                    if (j == 4)
                        j = 0;
                }
                if (k == 44)
                {
                    return 1;
                }
            }
            return 0;
        }
        public override void SaveBinaryLog()
        {
            uint fheadsz, blkszaprev;
            uint blkrev = 0;
            uint blkszadata = 0;
            byte[] buff;

            BinaryLogFile blog = new BinaryLogFile();
            PortInfo ld_port = m_piSCSI;
            System.IO.FileStream fs = (System.IO.FileStream)blog.Open(m_Hddinfo, ld_port.bPortNum, true);

            // The header takes 70 bytes and the data size starts at 12, matching the three UInt32
            // fields written after it; one 556-byte buffer gives 568 and a total of 638 passed to
            // SaveLogHeader.
            fheadsz = 70;
            blkszaprev = 12;                        
            for (int i = 0; i < m_BufferRdLong.Count; i++)
            {
                buff = (byte[])m_BufferRdLong[i];
                blkszaprev += (uint)buff.GetLength(0);
                // Only the last buffer's length is kept, and DecodeBinFile reads every block with
                // that one size.
                blkszadata = (uint)(buff.GetLength(0));
            }
            blog.SaveLogHeader(fheadsz + blkszaprev, (uint)OriginaterCode.SCSI_TorritixPuncture, blkrev, fheadsz, fs);
            //====================
            //=====header=========
            //====================
            //save Test name
            blog.WriteStrToChars(m_StepNameDisplay, 30, fs);
            //save error code                                    
            blog.WriteUInt16((ushort)(m_StepResult.ErrCode), fs);
            //save stop flag
            blog.WriteByte(m_StepResult.TestStopFlag, fs);
            //save start time
            blog.WriteDateTime(m_StepResult.TestStartTime, fs);
            //save end time
            blog.WriteDateTime(m_StepResult.TestEndTime, fs);
            //save End status
            blog.WriteByte(m_Status, fs);
            
            //save rev data size
            blog.WriteUInt32(blkszaprev, fs);             
            // LBA, block count and block size are read back by DecodeBinFile in this same order.
            blog.WriteUInt32(this.read_long_lba, fs);            
            blog.WriteUInt32((uint)m_BufferRdLong.Count, fs);            
            blog.WriteUInt32(blkszadata, fs);             
            //===============
            //=====data======
            //===============
            //save read long data
            
            for (int i = 0; i < m_BufferRdLong.Count; i++)
            {
                blog.WriteBuffer((byte[])m_BufferRdLong[i], fs);                
            }

            fs.Close();
        }

        public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint iRet = 0;


            BinaryLogFile blog = new BinaryLogFile();

            // Decoding runs only when at least uiSizeAll bytes remain; otherwise nothing is read
            // and 1 is returned.
            if(fs.Length - fs.Position >= (long)uiSizeAll)
            {

                m_StepNameDisplay = blog.ReadCharsToStr(30, fs);
                                
                m_StepResult.ErrCode = blog.ReadUInt16(fs);
                
                m_StepResult.TestStopFlag = blog.ReadByte(fs);
                
                m_StepResult.TestStartTime = blog.ReadDateTime(fs);
                
                m_StepResult.TestEndTime = blog.ReadDateTime(fs);
                
                m_Status = blog.ReadByte(fs);
                // Skips the stored data size, since the count and per-block size that follow are
                // enough to read the blocks.
                blog.ReadUInt32(fs);
                this.read_long_lba = blog.ReadUInt32(fs);
                int read_long_count = (int)blog.ReadUInt32(fs);
                int read_long_size = (int)blog.ReadUInt32(fs);
                //read rd long
                for (int i = 0; i < read_long_count; i++)
                {
                    // Blocks are appended to whatever m_BufferRdLong already holds.
                    m_BufferRdLong.Add(blog.ReadBytes(read_long_size, fs));                
                }
                

            }
            else
            {
                iRet = 1;
            }
            return iRet;
        }
        #endregion
    }
}
