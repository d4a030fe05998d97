/*
 * Reads the first three sectors of the drive (start_LBA through fin_LBA, LBA 0 to 2), appends a
 * hex dump of them to the step's message, and stores a pass or fail result and a binary log.
 * RunThread calls ExcuteCheckDumpNFF, which runs Read_buffer, then output_LBA, then SaveBinaryLog,
 * in that order. The three methods share state through fields: Read_buffer fills bytebuffer,
 * uiResultStatus and drivestatus, and the later two read them. DecodeBinFile reads a saved log
 * back into the same fields, in the order SaveBinaryLog wrote them.
 */
using System;
using System.Text;
using System.IO;

using NorteVexDirectIO;

using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATATestSequence
{
    public class DumpLBA_NFF : ATATests
    {
        protected ulong start_LBA = 0;
        /// <summary>
        /// Static because the instance field initializers of buffer and bytebuffer use it, and
        /// those initializers cannot read instance fields.
        /// </summary>
        protected static ulong fin_LBA = 2;
        protected ulong ulLBA = 0;
        protected int rdBlock = 0;
        protected uint uiResultStatus = 0;
        protected int rslt = 0;
        protected int drivestatus = 0;
        protected byte Errcnt = 0;
        /// <summary>
        /// One row per LBA from 0 to fin_LBA, so 3 rows, each holding the 256 16-bit words of one
        /// 512-byte sector.
        /// </summary>
        protected uint[,] buffer = new uint[fin_LBA+1,0x100];
        /// <summary>
        /// The same sectors as bytes; each word of buffer becomes two entries, high byte first.
        /// </summary>
        protected byte[,] bytebuffer = new byte[fin_LBA+1, 0x200];

        /// <summary>
        /// Sets up the drive handle, port and drive info, runs InitParam, then seeds ErrCodeOption
        /// with the step number as two hex digits, so step 5 gives "05".
        /// </summary>
        public DumpLBA_NFF(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            
            InitParam();

            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }
        public DumpLBA_NFF()
        {
           
        }

        /// <summary>
        /// Sets only the drive info and leaves the I/O handle and port unassigned.
        /// </summary>
        public DumpLBA_NFF(ref NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }

        public override int RunThread()
        {
            int iRet;
            iRet = ExcuteCheckDumpNFF();
            return iRet;

            
        }

        /// <summary>
        /// Always returns 0, so the pass or fail outcome is carried only by m_iRsltCode and
        /// m_StepResult.
        /// </summary>
        public int ExcuteCheckDumpNFF()
        {
            int iRet = 0;

            m_StepResult.ErrorStepCode = (uint)OriginaterCode.Dump_NFF;
            m_StepResult.ErrCodeL10_main = 0;

         
            uiResultStatus = HDD_FUNCTION_SUCCESS;
            Read_buffer();
            m_strErrMsg.Append(output_LBA());

            // uiResultStatus comes from Read_buffer: success if the last read worked, 3 after
            // repeated failures.
            if (uiResultStatus == HDD_FUNCTION_SUCCESS)
            {
                rslt = PF_RESULT_PASS;
                m_StepResult.ErrCodeOption = ((UInt16)0x0000).ToString("X4");
            }
            else
            {
                rslt = PF_RESULT_FAIL;
                m_StepResult.TestStopFlag = 17;

                // Appends two hex digits to the two-digit step number. For step 5 with status 3,
                // "05" becomes "051E", which SaveBinaryLog parses as 0x051E.
                switch(uiResultStatus)
                {
                    case 2:
                        
                        m_StepResult.ErrCodeOption += ((byte)0x00).ToString("X2");
                        break;
                    default:
                        m_StepResult.ErrCodeOption += ((byte)0x1E).ToString("X2");
                        break;
                }

                

            }
            m_Progress = 1;
            m_StepResult.TestEndTime = System.DateTime.Now;
            SaveBinaryLog();
            m_iRsltCode = rslt;

            return iRet;
        }

        /// <summary>
        /// Reads each LBA one sector at a time and retries a failing LBA up to three times before
        /// giving up on the whole dump.
        /// </summary>
        public uint[,] Read_buffer()
        {
            uint uicount = 0;
            int iCommandStatus = 0;
            uint uij = 0;
            uint low;
            uint uiLBA_St = 0;

            ReadSectors ReadSector = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);

            uiLBA_St = (uint)start_LBA;
            // Starts as a failure value, so the result stays failed unless a read succeeds.
            uiResultStatus = 1;

            
            {
                // HDD Read commands
                for (ulong ulTmpCntr = (uint)start_LBA; uiLBA_St <= (uint)fin_LBA; ulTmpCntr++)
                {

                    // The loop counter is overwritten from uiLBA_St on each pass, so only a
                    // successful read or the final failure moves to the next LBA. A failed read
                    // repeats the same LBA.
                    ulTmpCntr = uiLBA_St;

                    ulLBA = ulTmpCntr;

                    rdBlock = 1;
                    uij = 0;
                    // Read Sectors command
                    iCommandStatus = ReadSector.IssueCommand(m_ptAtaIO, ulLBA, rdBlock);


                    if (iCommandStatus == HDD_FUNCTION_SUCCESS)
                    {

                        for (uicount = 0; uicount < 256; uicount++)
                        {
                            buffer[ulTmpCntr, uicount] = ReadSector.uiBuffer[uicount];
                        }
                        for (uicount = 0; uicount < 256; uicount++)
                        {
                            // Splits each 16-bit word into two bytes. For a word 0x4142,
                            // bytebuffer gets 0x41 and then 0x42.
                            low = (uint)(buffer[ulTmpCntr, uicount] >> 8);
                            bytebuffer[ulTmpCntr, uij] = (byte)low;
                            uij += 1;

                            bytebuffer[ulTmpCntr, uij] = (byte)(buffer[ulTmpCntr, uicount]);
                            uij += 1;
                        }

                        uiLBA_St = uiLBA_St + 1;
                        // Errcnt counts consecutive failures only, so a success clears it.
                        Errcnt = 0;

                        uiResultStatus = HDD_FUNCTION_SUCCESS;
                    }
                    else
                    {
                         // A soft reset runs before the same LBA is tried again.
                         SoftReset dOcommand = new SoftReset(m_diTest);
                         dOcommand.IssueCommand(m_ptAtaIO);

                        Errcnt += 1;
                        // The third consecutive failure ends all reads with status 3. Sectors not
                        // yet read keep whatever data bytebuffer already held.
                        if (Errcnt > 2)
                        {
                            uiLBA_St = uiLBA_St + 1;
                            uiResultStatus = 3;
                            break;


                        }
                    }

                }

                // Keeps the status of the last command issued, which output_LBA uses to choose
                // between a dump and a failure line.
                drivestatus = iCommandStatus;
            }

            return buffer;
        }

        /// <summary>
        /// Builds the text dump only when the last read status is zero. Otherwise it returns a
        /// single "HDD Status fail" line.
        /// </summary>
        public StringBuilder output_LBA()
        {
            StringBuilder strResult = new StringBuilder();
            uint uiCount;
            uint j;
            byte[]rbLBA= new byte[0x200];
            const int nDumpByteMode = 1;
            
            if (drivestatus == 0)
            {

                strResult.Append("\r\n");
                strResult.Append("status = [NFF] : dump LBA 0x00 - 0x02\r\n");
                strResult.Append("---------------------------------------\r\n");


                for (uiCount = (uint)start_LBA; uiCount <= (uint)fin_LBA; uiCount++)
                {
                    strResult.Append("LBA Dump - LBA" + uiCount + "\r\n");
                    strResult.Append(" Address |  0     2     4     6     8     A     C     E      | ASCII\r\n");
                    strResult.Append(" ----------------------------------------------------------------------------\r\n");
                    
                    // Copies one row of the 2D array into a flat 512-byte array, because
                    // GetDump512 takes a one-dimensional buffer.
                    for (j = 0; j < 512; j++)
                    {
                        rbLBA[j] = bytebuffer[uiCount, j];
                    }

                    strResult.Append(GetDump512(rbLBA, 512, nDumpByteMode));

                    strResult.Append("\r\n");

                   
                  
                }
               

            }
            else
            {
                strResult.Append("\r\n");
                strResult.Append("HDD Status fail\r\n");
            }





            return strResult;
        } 
        
        #region "Log"
        /// <summary>
        /// Writes a header with a size of zero, then the result fields, then 3 × 512 sector bytes.
        /// It then rewrites the header with the real length, measured from the header's start
        /// position. DecodeBinFile must read the fields in this same order.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint uiSizeMDL = 0;
            uint uiRev = 3;
            uint uiSizeSum = 0;
            BinaryLogFile BinLog = new BinaryLogFile();
            FileStream fs = (FileStream)BinLog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            long HeadPosition = fs.Position;
            long head = 0x10;
            long Longtmp = 0;
            ulong ul = 0;
            BinLog.SaveLogHeader(uiSizeMDL + uiSizeSum, (uint)OriginaterCode.Dump_NFF, uiRev, uiSizeMDL, fs);

            BinLog.WriteByte(m_Status, fs);

            BinLog.WriteByte(m_StepResult.TestStopFlag, fs);
            BinLog.WriteDateTime(m_StepResult.TestStartTime, fs);
            BinLog.WriteDateTime(m_StepResult.TestEndTime, fs);
            BinLog.WriteByte((byte)rslt, fs);
            // ErrCodeOption must be valid hex that fits in 16 bits, for example "0000" or "051E".
            ushort usErrorOption = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            BinLog.WriteUInt16(usErrorOption, fs);
            BinLog.WriteUInt32(uiResultStatus, fs); //rev1
            BinLog.WriteStrToChars(m_StepNameDisplay, 30, fs);//rev1

            for (ul = 0; ul <= fin_LBA; ul++)
            {
                for (int i = 0; i < 512; i++)
                {
                    byte uitmp = bytebuffer[ul, i];
                    BinLog.WriteByte(uitmp, fs);
                }
            }

            
            Longtmp = fs.Position - HeadPosition;
            
            BinLog.SaveLogHeaderUpDate((uint)Longtmp, (uint)OriginaterCode.Dump_NFF, uiRev, (uint)head, fs);
            
            fs.Close();
        }

        /// <summary>
        /// Returns 1 without reading anything when fewer than uiSizeAll bytes remain in the stream.
        /// The result status is read only for revision 3 or later, and the step name for revision 1
        /// or later, so older logs still decode.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiReturn = HDD_FUNCTION_SUCCESS;
            BinaryLogFile BinLog = new BinaryLogFile();

            if (((fs.Length - fs.Position) >= uiSizeAll))
            {
                m_Status = BinLog.ReadByte(fs);
                m_StepResult.TestStopFlag = BinLog.ReadByte(fs);
                m_StepResult.TestStartTime = BinLog.ReadDateTime(fs);
                m_StepResult.TestEndTime = BinLog.ReadDateTime(fs);
                m_iRsltCode = BinLog.ReadByte(fs);
                // Read back with at least three hex digits, so 0x051E becomes "51E" rather than
                // the four digits written.
                m_StepResult.ErrCodeOption = BinLog.ReadUInt16(fs).ToString("X3");

                if (uiRev > 0)
                {
                    if (uiRev > 2)
                        uiResultStatus = BinLog.ReadUInt32(fs);
                    m_StepNameDisplay = BinLog.ReadCharsToStr(30, fs);
                }
                for (uint uiloop = 0; uiloop <= fin_LBA; uiloop++)
                {
                    for (uint i = 0; i < 512; i++)
                    {
                        bytebuffer[uiloop, i] = BinLog.ReadByte(fs);
                    }
                }
            }
            else
            {
                uiReturn = 1;
            }

            return uiReturn;
        }
        #endregion

    }
}
