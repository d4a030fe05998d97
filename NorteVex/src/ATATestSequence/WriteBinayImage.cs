/*
 * Copies a binary file onto the drive starting at a chosen LBA, reads the same sectors back and
 * compares them byte for byte. ExcuteSequence runs ReadImage, WriteImage, ReadSector and
 * PrepareRdWrData in that order and stops at the first failure; bRawBuffer holds the file contents
 * across all four. A failing stage records its LBA in m_CmdErr_LBA or m_Error_LBA. SaveBinaryLog
 * logs the status, every image byte and the LBAs, and DecodeBinFile reads them back in the same
 * order.
 */
using System;

using System.IO;
using System.Text;


using System.Threading;

using NorteVex.ATACommands;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    public class WriteBinayImage : ATATests
    {

        /// <summary>
        /// Which stage failed: 0 for success, 1 when the file was not read, 2 when a write failed,
        /// 4 when read-back failed, and 3 for a data mismatch.
        /// </summary>
        protected int iResultStatus;
        protected ulong m_Start_LBA;

        /// <summary>
        /// LBA of the sector holding the first mismatching byte, as found by PrepareRdWrData.
        /// </summary>
        protected ulong m_Error_LBA;

        /// <summary>
        /// LBA where a write or read command failed. After a fully successful write it holds the
        /// LBA just past the last full sector.
        /// </summary>
        protected ulong m_CmdErr_LBA;

        /// <summary>
        /// The image contents; they stay empty until ReadImage or DecodeBinFile fills them.
        /// </summary>
        protected byte[] bRawBuffer = new byte[0];



        public WriteBinayImage()
        {
        }

        public WriteBinayImage(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            this.InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.WriteBinayFile;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }


        /// <summary>
        /// TestOption1 is parsed as a decimal UInt16, so the start LBA can only be 0 to 65535;
        /// other text throws.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {

            this.m_Start_LBA = Convert.ToUInt16(TestCondition.TestOption1.ToString(), 10);



        }




        /// <summary>
        /// Progress reaches 0.05 after the file is read, 0.55 after writing, 0.9 after reading back
        /// and 1.0 once the log is saved.
        /// </summary>
        public override double GetProgress()
        {
            double progress;
            double uiProgress = this.m_Progress;
            Monitor.Enter(this);
            try
            {
                progress = uiProgress;
            }
            finally
            {
                Monitor.Exit(this);
            }
            return progress;
        }

        public override int RunThread()
        {
            return this.ExcuteSequence();
        }




        /// <summary>
        /// Each stage runs only if the one before it returned 0. A non-zero code sets the matching
        /// iResultStatus, and success leaves that field at its initial 0.
        /// </summary>
        public int ExcuteSequence()
        {
            int ecode = -1;
            int rescode = -1;
            byte[] bRedBuffer = new byte[0];


            ecode = this.ReadImage();
            this.m_Progress = 0.05;

            if (ecode == 0)
            {

                ecode = this.WriteImage();
                this.m_Progress = 0.55;

                if (ecode == 0)
                {

                    ecode = this.ReadSector(ref bRedBuffer);
                    this.m_Progress = 0.9;
                    if (ecode == 0)
                    {
                        ecode = this.PrepareRdWrData(bRedBuffer);

                        if (ecode != 0)
                        {
                            this.iResultStatus = 3;
                        }
                    }
                    else
                    {
                        this.iResultStatus = 4;
                    }

                }
                else
                {
                    this.iResultStatus = 2;
                }
            }
            else
            {
                this.iResultStatus = 1;
            }


            // The status picks the appended hex byte: 3 gives E2, 4 gives 00, 2 gives 03 and 1
            // gives 14. Every failure sets stop flag 17 and result 3, while 0 replaces the code
            // with "0000" and returns 1.
            switch (this.iResultStatus)
            {
                case 3:

                    m_StepResult.ErrCodeOption += (226).ToString("X2");

                    m_StepResult.TestStopFlag = 17;
                    rescode = 3;
                    break;

                case 4:

                    m_StepResult.ErrCodeOption += (0).ToString("X2");

                    m_StepResult.TestStopFlag = 17;
                    rescode = 3;
                    break;

                case 2:

                    m_StepResult.ErrCodeOption += (3).ToString("X2");

                    m_StepResult.TestStopFlag = 17;
                    rescode = 3;
                    break;

                case 1:

                    m_StepResult.ErrCodeOption += (20).ToString("X2");

                    m_StepResult.TestStopFlag = 17;
                    rescode = 3;
                    break;

                case 0:
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                    rescode = 1;
                    break;

            }


            this.m_strErrMsg_STD.Append(this.m_strErrMsg.Append(this.ShowReultLog()));
            this.m_StepResult.TestEndTime = System.DateTime.Now;
            this.SaveBinaryLog();
            this.m_Progress = 1.0;
            this.m_iRsltCode = rescode;
            return rescode;

        }



        /// <summary>
        /// Loads the whole file named by GUI.Form1.glWriteImagePath into bRawBuffer and returns 4
        /// if the file does not exist. The length is cast to int, so the file must fit in a single
        /// array.
        /// </summary>
        public int ReadImage()
        {
            int ecode = -1;
            string fileName = GUI.Form1.glWriteImagePath;

            if (File.Exists(fileName) == false)
            {
                ecode = 4;
            }
            else
            {


                FileInfo fi = new FileInfo(fileName);
                long lFileSize = fi.Length;

                FileStream fs = new FileStream(fileName,
                FileMode.Open, FileAccess.Read);

                BinaryReader br = new BinaryReader(fs);
                bRawBuffer = br.ReadBytes((int)fi.Length);
                br.Close();
                fs.Close();
                ecode = 0;
            }
            return ecode;
        }



        /// <summary>
        /// Writes one 512-byte sector per command, full sectors first at m_Start_LBA plus their
        /// index, then any tail zero-padded in the next sector. For a 1300-byte image starting at
        /// LBA 100, sectors 100 and 101 get bytes 0 to 1023, and sector 102 gets bytes 1024 to 1299
        /// plus 236 zeros. An empty image writes nothing and returns 0.
        /// </summary>
        public int WriteImage()
        {
            int ecode = 0;
            WriteSectors WriteSector = new WriteSectors(this.m_diTest, m_Hddinfo);
            byte[] bSendBuffer = new byte[512];

            int CmdBufCnt = 0;
            int xferlen = 0;

            // xferlen counts the sectors written so far and gives the LBA offset of the next
            // write, including the tail sector.
            for (int i = 0; i < bRawBuffer.Length / 512; i++)
            {

                if (ecode == 0)
                {
                    for (int j = 0; j < 512; j++)
                    {
                        bSendBuffer[j] = bRawBuffer[j + i * 512];
                    }


                    // uiSetDataBuffer updates CmdBufCnt, which is then handed to IssueCommand for
                    // this write.
                    WriteSector.uiSetDataBuffer(bSendBuffer, ref CmdBufCnt);
                    ecode = WriteSector.IssueCommand(this.m_ptAtaIO, (ulong)xferlen + this.m_Start_LBA, CmdBufCnt);
                    if (ecode != 0)
                    {
                        // On a failed command, the failing LBA is kept for the log and the error
                        // is returned at once.
                        this.m_CmdErr_LBA = (ulong)xferlen + this.m_Start_LBA;
                        return ecode;
                    }

                    xferlen += 1;
                }
                m_CmdErr_LBA = (ulong)xferlen + this.m_Start_LBA;
            }



            if (ecode == 0)
            {
                // A new zeroed buffer makes the unused end of the last sector zeros instead of
                // bytes left from the previous sector.
                if ((bRawBuffer.Length % 512) != 0)
                {
                    bSendBuffer = new byte[512];
                    for (int i = 0; i < bRawBuffer.Length % 512; i++)
                    {
                        bSendBuffer[i] = bRawBuffer[i + xferlen * 512];
                    }
                    WriteSector.uiSetDataBuffer(bSendBuffer, ref CmdBufCnt);
                    ecode = WriteSector.IssueCommand(this.m_ptAtaIO, (ulong)xferlen + this.m_Start_LBA, CmdBufCnt);
                    if (ecode != 0)
                    {
                        this.m_CmdErr_LBA = (ulong)xferlen + this.m_Start_LBA;
                        return ecode;
                    }

                }
            }
            return ecode;
        }


        /// <summary>
        /// Reads back the sectors WriteImage wrote, one per command, into a buffer the size of the
        /// image. Padding in the tail sector therefore falls outside the comparison.
        /// </summary>
        public int ReadSector(ref byte[] bRedBuffer)
        {
            int ecode = 0;

            ReadSectors ReadSector = new ReadSectors(this.m_diTest, m_Hddinfo);

            bRedBuffer = new byte[bRawBuffer.Length];

            int j = 0;
            for (int i = 0; i < bRawBuffer.Length / 512; i++)
            {



                ecode = ReadSector.IssueCommand(this.m_ptAtaIO, (ulong)i + this.m_Start_LBA, 1);

                if (ecode != 0)
                {
                    this.m_CmdErr_LBA = (ulong)i + this.m_Start_LBA;
                    return ecode;
                }

                // uiBuffer holds 256 16-bit words. Each word's high byte goes to the even index
                // and its low byte to the odd one, so 0x4142 gives bytes 0x41, 0x42.
                for (int ixx = 0; ixx < 256; ixx++)
                {

                    bRedBuffer[i * 512 + ixx * 2 + 1] = (byte)ReadSector.uiBuffer[ixx];

                    bRedBuffer[i * 512 + ixx * 2] = (byte)(ReadSector.uiBuffer[ixx] >> 8);

                }
                // j ends equal to the number of full sectors, which is the LBA offset of the tail
                // sector.
                j += 1;
            }


            if (ecode == 0)
            {
                if ((bRawBuffer.Length % 512) != 0)
                {
                    ecode = ReadSector.IssueCommand(this.m_ptAtaIO, (ulong)j + this.m_Start_LBA, 1);

                    if (ecode != 0)
                    {
                        this.m_CmdErr_LBA = (ulong)j + this.m_Start_LBA;
                        return ecode;
                    }

                    // Only iRemain bytes of the tail sector are copied. With iRemain 5, words 0
                    // and 1 give bytes 0 to 3, and word 2 gives only its high byte, at index 4.
                    int iRemain = bRawBuffer.Length % 512;
                    for (int ixx = 0; ixx * 2 < iRemain; ixx++)
                    {

                        if (ixx * 2 + 1 < iRemain)
                        {
                            bRedBuffer[j * 512 + ixx * 2 + 1] = (byte)ReadSector.uiBuffer[ixx];
                        }

                        bRedBuffer[j * 512 + ixx * 2] = (byte)(ReadSector.uiBuffer[ixx] >> 8);

                    }

                }
            }
            return ecode;


        }

        /// <summary>
        /// Compares the image with the read-back bytes. On the first difference it stores that
        /// byte's sector LBA and returns -1; for example byte 1030 from start LBA 100 gives 100 +
        /// 1030/512 = 102. It returns 0 when all bytes match, and bRedBuffer must be at least as
        /// long as bRawBuffer.
        /// </summary>
        public int PrepareRdWrData(byte[] bRedBuffer)
        {

            for (int i = 0; i < bRawBuffer.Length; i++)
            {
                if (this.bRawBuffer[i] != bRedBuffer[i])
                {
                    this.m_Error_LBA = this.m_Start_LBA + (ulong)(i / 512);
                    return -1;
                }
            }

            return 0;
        }




        /// <summary>
        /// Reports the image length and, for each status, the LBA recorded by the failing stage:
        /// m_Error_LBA for a mismatch and m_CmdErr_LBA for a failed command.
        /// </summary>
        public StringBuilder ShowReultLog()
        {
            StringBuilder result = new StringBuilder();

            result.Append("      Binary Data Size : " + bRawBuffer.Length + " KB\r\n");

            switch (this.iResultStatus)
            {
                case 3:
                    result.Append("      Read Write Buffer MissCompare\r\n");
                    result.Append("      Error LBA      : " + m_Error_LBA.ToString() + "\r\n");
                    break;
                case 4:
                    result.Append("      Read Sector Fail\r\n");
                    result.Append("      Error LBA      : " + m_CmdErr_LBA.ToString() + "\r\n");
                    break;
                case 2:
                    result.Append("      Read Sector Fail\r\n");
                    result.Append("      Error LBA      : " + m_CmdErr_LBA.ToString() + "\r\n");
                    break;
                case 1:
                    result.Append("      Not found Binary Data \r\n");
                    break;
                case 0:
                    result.Append("      Write Binary Data Success\r\n");
                    break;

            }
            return result;

        }

        /// <summary>
        /// Uses the other steps' record layout, but writes the image length, every image byte and
        /// the three LBAs before the head size is measured, so the head size includes the whole
        /// image. The command list follows, and the header is rewritten with both sizes.
        /// </summary>
        public override void SaveBinaryLog()
        {
            BinaryLogFile BinaryFile = new BinaryLogFile();

            byte RegistryNum = m_ptAtaIO.bPortNum;
            FileStream fsFile = (FileStream)BinaryFile.Open(this.m_Hddinfo, m_ptAtaIO.bPortNum, true);

            long iBgnPosi1 = fsFile.Position;

            long iSizeAll = 0;
            long iSizeHead = 16;


            uint rev = 0x00;


            BinaryFile.SaveLogHeader(0x00, (uint)OriginaterCode.WriteBinaryData, rev, 0x00, fsFile);

            BinaryFile.WriteStrToChars(m_StepNameDisplay, 30, fsFile);
            BinaryFile.WriteByte(m_StepResult.TestStopFlag, fsFile);
            BinaryFile.WriteDateTime(m_StepResult.TestStartTime, fsFile);
            BinaryFile.WriteDateTime(m_StepResult.TestEndTime, fsFile);
            BinaryFile.WriteUInt32((uint)iResultStatus, fsFile);
            ushort ErrCodeOption = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            BinaryFile.WriteUInt16(ErrCodeOption, fsFile);

            BinaryFile.WriteUInt32((uint)bRawBuffer.Length, fsFile);
            for (int i = 0; i < bRawBuffer.Length; i++)
            {
                BinaryFile.WriteByte(bRawBuffer[i], fsFile);

            }

            BinaryFile.WriteUInt64(m_Start_LBA, fsFile);
            BinaryFile.WriteUInt64(m_Error_LBA, fsFile);
            BinaryFile.WriteUInt64(m_CmdErr_LBA, fsFile);

            iSizeHead = fsFile.Position - iBgnPosi1;

            BinaryFile.WriteUInt32((uint)m_alCommandLIst.Count, fsFile);
            for (int j = 0; j < m_alCommandLIst.Count; j++)
            {
                byte[,] bCmdBlock = (byte[,])m_alCommandLIst[j];

                BinaryFile.WriteByteOfTwoDimensions(bCmdBlock, fsFile);
            }



            iSizeAll = fsFile.Position - iBgnPosi1;
            BinaryFile.SaveLogHeaderUpDate((uint)iSizeAll, (uint)OriginaterCode.WriteBinaryData, rev, (uint)iSizeHead, fsFile);


            fsFile.Close();
        }

        /// <summary>
        /// Reads back in SaveBinaryLog's order. bRawBuffer is allocated from the stored length
        /// before that many bytes are read, and the LBAs are restored before the command blocks.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiSizeRead = 0;

            NorteVex.Common.BinaryLogFile BinaryFile = new NorteVex.Common.BinaryLogFile();
            m_StepNameDisplay = BinaryFile.ReadCharsToStr(30, fs);
            m_StepResult.TestStopFlag = BinaryFile.ReadByte(fs);
            m_StepResult.TestStartTime = BinaryFile.ReadDateTime(fs);
            m_StepResult.TestEndTime = BinaryFile.ReadDateTime(fs);
            iResultStatus = (int)BinaryFile.ReadUInt32(fs);
            ushort ErrCodeOption = BinaryFile.ReadUInt16(fs);
            m_StepResult.ErrCodeOption = ErrCodeOption.ToString("X4");

            UInt32 BinSize = BinaryFile.ReadUInt32(fs);
            bRawBuffer = new byte[BinSize];

            for (int i = 0; i < BinSize; i++)
            {
                bRawBuffer[i] = BinaryFile.ReadByte(fs);
            }

            m_Start_LBA = BinaryFile.ReadUInt64(fs);
            m_Error_LBA = BinaryFile.ReadUInt64(fs);
            m_CmdErr_LBA = BinaryFile.ReadUInt64(fs);


            int CommandLIstCount = (int)BinaryFile.ReadUInt32(fs);
            for (int j = 0; j < CommandLIstCount; j++)
            {
                byte[,] bTempBuffer = BinaryFile.ReadByteOfTwoDimensions(fs);
                m_alCommandLIst.Add(bTempBuffer);
            }

            return uiSizeRead;

        }







    }
}
