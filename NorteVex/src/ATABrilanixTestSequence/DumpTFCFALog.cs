/*
 * Reads a drive's channel log and TFC/FA log out of reserved sectors through vendor ATA commands,
 * keeps the raw bytes in instance buffers, and judges the fly-height records of the newest log
 * entries. GetTFCLog checks the security level, tries the DFT inquiry path first, and if that
 * fails falls back to the A00 or ARM path chosen by firmware generation. The A00 and ARM paths
 * first switch the drive into a special mode; once that switch succeeds, they try to switch it
 * back, with a soft reset after each failed attempt. The getters, GetFHchageJudgeResult and
 * ClipTFCFALog all read the buffers filled by the last read path. Clipping replaces the stored
 * TFC/FA buffer, so a judgement sees the full dump only if it runs before the clip.
 */
using System;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using System.Windows.Forms;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// TFC/FAログのdumpを取って、判定も行う
    /// </summary>
    public class DumpTFCFALog:ATABrilanixTests
    {
        /// <summary>Constants of the TFC/FA log dump.</summary>
        private static class DRATATIAUtility
        {
            /// <summary>
            /// Return codes of GetTFCLog and its three read paths. Command results are also
            /// compared against SUCCEED. NOT_SUPPORT is produced only when the security level is
            /// below HIGH.
            /// </summary>
            public enum ErrorCodes { SUCCEED = 0, FAIL = 1, NOT_SUPPORT = 2 }
            /// <summary>Security levels that may read the logs.</summary>
            public enum SECURITY { HIGH = 5, SUPER_HIGH = 6 }
            /// <summary>Bytes of a sector, and bytes per data word read.</summary>
            public enum MAX_BYTE { POINTSECTOR_READBLOCK = 2, SECTOR = 512 }
            /// <summary>
            /// Loop bounds for attempts: a loop from ONCE to below TRIPLE makes two attempts, and a
            /// loop from ONCE to below QUADRUPLE makes three.
            /// </summary>
            public enum RETRYCOUNT { ONCE = 1, TRIPLE = 3, QUADRUPLE = 4 }
            /// <summary>The mode in which the reserved area is read through ReadSectors.</summary>
            public enum SPC { DFT = (int)NorteVex.ATABrilanixCommands.SPC_MODE.SPC_MODE_RW_RSV_ST }
            /// <summary>
            /// All three members equal zero; they only seed counters and indexes with 0 in the
            /// matching integer types.
            /// </summary>
            public enum ZeroSet { ZeroI = 0, ZeroUI = 0, ZeroUC = 0 }
            /// <summary>Offset of the table signature.</summary>
            public enum ASCII { PRODUCT_CODE_START = 0 }
            /// <summary>
            /// Shift amounts that place four bytes into one 32-bit count, lowest byte first.
            /// </summary>
            public enum BIT_SHIFTS { BITS_000 = 0, BITS_008 = 8, BITS_016 = 16, BITS_024 = 24 }
            /// <summary>
            /// Table id passed to the reserved-area reader to fetch the shadow copy of the channel
            /// log.
            /// </summary>
            public enum HeadReserve { CHNL_SHADOW = (int)CReservedArea.Globals.FirmewareLogTable.CHNM_TABLE_ID }
        }

        /// <summary>
        /// LBA used for the TFC header read; the A00 and ARM paths set it to fixed addresses before
        /// reading.
        /// </summary>
        protected UInt64 ulLBA;
        /// <summary>
        /// Count passed to the read commands; 512 / 2 = 256 words, which is one sector per read.
        /// </summary>
        protected int rdBlock;
        protected UInt32 uiResultStatus;
        protected int rslt;
        protected byte Errcnt;
        /// <summary>
        /// Start LBA of the TFC/FA log in the DFT path; a successful inquiry overwrites it with the
        /// DSLA address, otherwise this initial value stays.
        /// </summary>
        protected UInt64 ulALSD_LBA = 0x7FE08000;
        /// <summary>
        /// Channel log start LBA, taken from the inquiry or from entry 4 of the product address
        /// table when the inquiry fails.
        /// </summary>
        protected UInt64 ulCHNM_LBA;
        protected UInt16 usCHNM_Length;

        /// <summary>
        /// Channel log bytes, 512 per sector. Each read path replaces it, so the getter returns
        /// whatever the last path stored.
        /// </summary>
        private Byte[] bCHNLBuffer = new Byte[0];
        /// <summary>
        /// TFC/FA log bytes, one 512-byte record per sector. ClipBuffer replaces it with a
        /// 10-record clip or an empty array.
        /// </summary>
        private Byte[] bTFCFABuffer = new Byte[0];
        /// <summary>
        /// Bytes of the sum-of-traces sector(s). Only the A00 and ARM paths fill it.
        /// </summary>
        private Byte[] bTFCFASumBuffer = new Byte[0];
        /// <summary>
        /// Bytes of the usage sector that holds the ARM record count. Only the ARM path fills it.
        /// </summary>
        private Byte[] bTFCFAUsageBuffer = new Byte[0];

        private int[] iLatestDeltaFlyHight = new int[0];
        /// <summary>
        /// Fly-height values and status words of the two newest records, indexed [record, head].
        /// They are replaced only by a judgement that finds a non-empty buffer and at least two
        /// records.
        /// </summary>
        private UInt16[,] LatestdFHr1 = new UInt16[0, 0];
        private UInt16[,] LatestdFHStatus = new UInt16[0, 0];

        /// <summary>
        /// Gate for the reads: GetTFCLog needs 5 or more, and the A00 per-sector TFC/FA dump needs
        /// 6.
        /// </summary>
        protected int m_SecurityLevel;

        //----------------------------------------------------------------
        //     最後に取ったTFCFAログのダンプの結果
        //----------------------------------------------------------------
        public byte[] GetChanelBuf()
        {
            // Returns the array itself, not a copy, so a caller's changes show in later calls
            // until the next read replaces it.
            return bCHNLBuffer;
        }

        public byte[] GetTFCFABuf()
        {
            return bTFCFABuffer;
        }
        public byte[] GetTFCFASumBuf()
        {
            // Only the A00 and ARM paths fill this; after a DFT read it still holds the earlier
            // contents.
            return bTFCFASumBuffer;
        }
        public byte[] GetTFCFAUsgeBuf()
        {
            return bTFCFAUsageBuffer;
        }

        /// <summary>
        /// Judges the two newest records of the current TFC/FA buffer. Returns 1 when every head's
        /// status has bit 0x400 set in both records; otherwise returns 0.
        /// </summary>
        public int GetFHchageJudgeResult(UInt32 LogCount, UInt32 NofMAX)
        {
            return Judge_All_Head_FH_Changed(LogCount, NofMAX);
        }

        /// <summary>
        /// TFCログ先頭10個を切り出して、bTFCFABufferへ格納する
        /// </summary>
        /// <param name="LogCount">ログ総数</param>
        /// <param name="NofMAX">ログ最大値</param>
        public Byte[] ClipTFCFALog(UInt32 LogCount, UInt32 NofMAX)
        {
            // Returns the 10-record clip. As a side effect it replaces the stored TFC/FA buffer,
            // so later getters and judgements see only the clip.
            return ClipBuffer(LogCount, NofMAX);
        }

        /// <summary>
        /// 最後に読んだTFCFAのログを返す
        /// </summary>
        public UInt16[,] GetLatestTFCdFH()
        {
            // Before any judgement succeeds this is an empty 0 by 0 array.
            return LatestdFHr1;
        }
        /// <summary>
        /// 最後に読んだTFCFAのログを返す
        /// </summary>
        public UInt16[,] GetLatestTFCStatus()
        {
            return LatestdFHStatus;
        }

        //-------------------------------------------------------------------
        //      パブリック関数
        //-------------------------------------------------------------------
        public DumpTFCFALog(DirectIO diTest,
                            PortInfo ptAtaIO,
                            HDDInfoStruct Hddinfo,
                            int SecurityLevel)
        {
            // The handles stored here are passed to every command object that the read paths
            // create.
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hddinfo;
            this.m_SecurityLevel = SecurityLevel;
            InitParam();
        }

        /// <summary>
        /// TFCログを取得する
        /// </summary>
        /// <param name="usCHNM_Length"></param>
        /// <param name="uiTFCLogCount"></param>
        /// <param name="uiMaxTFCLength"></param>
        /// <returns></returns>
        public int GetTFCLog(ref UInt16 usCHNM_Length,
                             ref UInt32 uiTFCLogCount,
                             ref UInt32 uiMaxTFCLength)
        {
            int rslt = (int)DRATATIAUtility.ErrorCodes.FAIL;

            // Levels below HIGH (5) never touch the drive and return NOT_SUPPORT.
            if (this.m_SecurityLevel >= (int)DRATATIAUtility.SECURITY.HIGH)
            {
                rslt = this.GetTFClog_DFT(ref usCHNM_Length,
                                          ref uiTFCLogCount,
                                          ref uiMaxTFCLength);

                // Any non-zero DFT result triggers the fallback, and the fallback's result
                // replaces the DFT one. A generation other than A00 or ARM keeps the DFT failure.
                if (rslt != (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    if (this.m_Hddinfo.FirmwareGeneration == NorteVexObject.FIRMWARE_MODEL.A00_MODEL)
                    {
                        rslt = this.GetTFClog_A00(ref usCHNM_Length,
                                             ref uiTFCLogCount,
                                             ref uiMaxTFCLength);
                    }
                    else if (this.m_Hddinfo.FirmwareGeneration == NorteVexObject.FIRMWARE_MODEL.ARM_MODEL)
                    {
                        rslt = this.GetTFClog_ARM(ref usCHNM_Length,
                                                  ref uiTFCLogCount,
                                                  ref uiMaxTFCLength);
                    }
                }
            }
            else
            {
                rslt = (int)DRATATIAUtility.ErrorCodes.NOT_SUPPORT;
            }

            return rslt;
        }

        private int GetTFClog_DFT(ref UInt16 usCHNM_Length,
                                  ref UInt32 uiTFCLogCount,
                                  ref UInt32 uiTFCLength)
        {
            int rslt = (int)DRATATIAUtility.ErrorCodes.FAIL;

            // Outputs are cleared first, so a failed inquiry leaves zeros for the caller.
            usCHNM_Length = 0;
            uiTFCLogCount = 0;
            uiTFCLength = 0;

            DFT_ReadReservedArea    cSeq = new DFT_ReadReservedArea(m_diTest);
            DFT_InquiryReservedAreaMappingEXT cInquiry = new DFT_InquiryReservedAreaMappingEXT(m_diTest);

            //  まずCHNMのLBAとLengthを問い合わせる
            //  たまにCHNMのLBAが0x00000000になるから対策
            for (int i = (int)DRATATIAUtility.RETRYCOUNT.ONCE; i < 2; i++)
            {
                // The loop body runs only for i = 1, so the inquiry is issued once. The LBAs go to
                // fields and the lengths to the caller's refs.
                rslt = cInquiry.IssueCommand(this.m_ptAtaIO);
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    this.ulCHNM_LBA = cInquiry.GetLBA("CHNM");
                    usCHNM_Length = cInquiry.GetLength("CHNM");
                    this.ulALSD_LBA = cInquiry.GetLBA("DSLA");
                    uiTFCLength = cInquiry.GetLength("DSLA");
                    break;
                }
            }

            // Both fields keep earlier values if the inquiry failed, so this tests whatever LBAs
            // they hold. A zero in either one skips all reads and returns FAIL.
            if(this.ulCHNM_LBA != 0 && this.ulALSD_LBA != 0)
            {
                // Sizes come from the inquired lengths in sectors; for example, a CHNM length of 4
                // gives 2048 bytes.
                bCHNLBuffer = new Byte[usCHNM_Length * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                bTFCFABuffer = new Byte[uiTFCLength * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                this.rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR/(int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;

                UInt32 uiWPoint = 0;

                //------------ チャネルのログをダンプ ------------
                rslt = cSeq.IssueCommand(this.m_ptAtaIO, this.ulCHNM_LBA, this.rdBlock);
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    for (int i = 0; i < usCHNM_Length; i++)
                    {
                        // Each sector's result overwrites rslt, so after the loop it reflects only
                        // the last sector read.
                        rslt = cSeq.IssueCommand(this.m_ptAtaIO, this.ulCHNM_LBA + (UInt64)i, this.rdBlock);
                        for (int j = 0; j < 256; j++)   //testbaseでbufferLength=512
                        {
                            // Sector i, word j lands at byte i * 512 + j * 2; for example, sector
                            // 1, word 3 lands at byte 518. Here the high byte is placed after the
                            // low byte, while the TFC/FA copy below places it first.
                            uiWPoint = (UInt32)(i * 512 + j * 2);
                            bCHNLBuffer[uiWPoint + 1] = (Byte)(cSeq.uiBuffer[j] >> 8);
                            bCHNLBuffer[uiWPoint] = (Byte)(cSeq.uiBuffer[j]);
                        }
                    }

                    //------------ TFCログのダンプ ------------
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        this.ulLBA = this.ulALSD_LBA;
                        this.rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR / (int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;
                        // Reads the first TFC/FA sector, whose word 2 holds the record count.
                        rslt = cSeq.IssueCommand(this.m_ptAtaIO, this.ulLBA, this.rdBlock);
                        if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                        {
                            Byte Digit1 = (Byte)(cSeq.uiBuffer[2]);
                            Byte Digit2 = (Byte)(cSeq.uiBuffer[2] >> 8);

                            // The two bytes of word 2 are swapped into the count, so word 0x3412
                            // gives 0x1234. The cast keeps only 16 bits.
                            uiTFCLogCount = (UInt16)(Digit2 + ((UInt16)Digit1 << 8));

                        }

                        // Point数がHDD仕様バイト数より大きい時、TFCFA長さをPoint数で制限をする
                        this.rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR / (int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;
                        if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                        {
                            UInt32 uiRLength = uiTFCLogCount;

                            // At most uiTFCLength - 1 sectors are read. For example, length 693
                            // and count 800 read 692 sectors, while a count of 50 reads 50.
                            if (uiTFCLogCount > uiTFCLength - 1)
                            {
                                uiRLength = uiTFCLength - 1;
                            }

                            for (int i = 0; i < uiRLength; i++)
                            {
                                // Sector 0 is the header sector read above, so record i starts at
                                // byte i * 512 of the buffer.
                                rslt = cSeq.IssueCommand(this.m_ptAtaIO, this.ulALSD_LBA + (UInt64)i, this.rdBlock);
                                for (int j = 0; j < 256; j++)
                                {
                                    uiWPoint = (UInt32)(i * (UInt32)DRATATIAUtility.MAX_BYTE.SECTOR + j * 2);
                                    // The high byte comes first, so each word is stored
                                    // big-endian.
                                    bTFCFABuffer[uiWPoint] = (Byte)(cSeq.uiBuffer[j] >> 8);
                                    bTFCFABuffer[uiWPoint + 1] = (Byte)cSeq.uiBuffer[j];
                                }
                            }
                        }
                        //------------ TFCFAのダンプここまで ------------
                    }
                }
            }else{
                rslt = (int)DRATATIAUtility.ErrorCodes.FAIL;
            }
            return rslt;
        }

        /// <summary>
        /// A00用のTFCログ取得処理を追加
        /// </summary>
        /// <param name="usCHNM_Length"></param>
        /// <param name="uiTFCLogCount"></param>
        /// <param name="uiTFCLength"></param>
        /// <returns></returns>
        private int GetTFClog_A00(ref UInt16 usCHNM_Length,
                                          ref UInt32 uiTFCLogCount,
                                          ref UInt32 uiTFCLength)
        {
            int rslt = (int)DRATATIAUtility.ErrorCodes.FAIL;
            SPC_ModeChange cModeChanger;
            ReadSectors cSeq;
            CReservedArea cResvArea;
            UInt32 wPoint = (int)DRATATIAUtility.ZeroSet.ZeroUI;

            // The mode change must succeed before any read. If it fails, the method returns that
            // failure without trying to restore the mode.
            cModeChanger = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            rslt = cModeChanger.IssueCommand((byte)DRATATIAUtility.SPC.DFT);
            if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
            {
                cSeq = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                cResvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                DFT_InquiryReservedAreaMappingEXT cInquiry = new DFT_InquiryReservedAreaMappingEXT(m_diTest);

                // The TFC/FA length is fixed per model rather than inquired: 693 sectors, or 782
                // for the one model checked below.
                uiTFCLength = 693;

                if (m_Hddinfo.ModelType == NorteVexObject.HDD_MODEL.W2500U320_ATH15PFIRM)
                {
                    uiTFCLength = 782;
                }

                //CHNM/TFCFAの格納先確保
                bCHNLBuffer = new Byte[usCHNM_Length * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                // The channel buffer just above is sized from the caller's ref length. A
                // successful inquiry resizes it.
                bTFCFABuffer = new Byte[uiTFCLength * (int)DRATATIAUtility.MAX_BYTE.SECTOR];

                //  まずCHNMのLBAとLengthを問い合わせる
                //  たまにCHNMのLBAが0x00000000になるから対策
                for (int i = (int)DRATATIAUtility.RETRYCOUNT.ONCE; i < 2; i++)
                {
                    // Single attempt, as the loop body runs only for i = 1.
                    rslt = cInquiry.IssueCommand(this.m_ptAtaIO);
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        this.ulCHNM_LBA = cInquiry.GetLBA("CHNM");
                        usCHNM_Length = cInquiry.GetLength("CHNM");
                        bCHNLBuffer = new Byte[usCHNM_Length * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                        break;
                    }
                }
                // On success the channel log comes from the reserved area's shadow table instead
                // of from sector-by-sector reads.
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    UInt32[] uiDatabuffer = new UInt32[0];
                    Byte[] bDataBuffer = new Byte[0];
                    cResvArea.GetReserveAreaData((int)DRATATIAUtility.HeadReserve.CHNL_SHADOW, ref uiDatabuffer);
                    // The low 16 bits of the first 256 elements are packed low byte first into a
                    // 512-byte block that is used only for the signature test.
                    bDataBuffer = new Byte[512];
                    for (int i = 0; i < 256; i++)
                    {
                        bDataBuffer[i * 2] = (Byte)uiDatabuffer[i];
                        bDataBuffer[i * 2 + 1] = (Byte)(uiDatabuffer[i] >> 8);
                    }
                    //CHNMログが取得できるかどうか
                    string strTest = GetASCIIStr(bDataBuffer, (int)DRATATIAUtility.ASCII.PRODUCT_CODE_START, 3);
                    // A matching signature at offset 0 selects the byte-swapping cast for the
                    // whole table; otherwise the plain cast is used.
                    if (strTest == "CHNL" || strTest == "CHNM")
                    {
                        this.bCHNLBuffer = this.bCastSwapBuffer(uiDatabuffer);
                    }
                    else
                    {
                        this.bCHNLBuffer = this.bCastBuffer(uiDatabuffer);
                    }
                }
                // When the inquiry fails, the channel location falls back to entry 4 of the
                // product address table and both buffers are reallocated.
                if (rslt != (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    ulCHNM_LBA = cResvArea.pAddrTablebyProduct[4].PrimaryLBA;//CHNL definition
                    usCHNM_Length = (UInt16)cResvArea.pAddrTablebyProduct[4].Lengh;

                    bCHNLBuffer = new Byte[usCHNM_Length * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                    bTFCFABuffer = new Byte[uiTFCLength * (int)DRATATIAUtility.MAX_BYTE.SECTOR];

                    rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR / (int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;

                    //------------ チャネルのログをダンプ ------------
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        for (int i = 0; i < usCHNM_Length; i++)
                        {
                            rslt = cSeq.IssueCommand(m_ptAtaIO, ulCHNM_LBA + (UInt64)i, rdBlock);
                            for (int j = 0; j < 256; j++)   //testbaseでbufferLength=512
                            {
                                wPoint = (UInt32)(i * (int)DRATATIAUtility.MAX_BYTE.SECTOR + j * 2);
                                this.bCHNLBuffer[wPoint] = (Byte)(cSeq.uiBuffer[j] >> 8);
                                this.bCHNLBuffer[wPoint + 1] = (Byte)(cSeq.uiBuffer[j]);
                            }
                        }
                    }
                }

                //------------ TFCログのダンプ ------------
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    // Fixed start LBA of the TFC/FA log, with a different one for the one model.
                    // Word 2 of its first sector holds the count, swapped as in the DFT path.
                    ulLBA = 0x7FE08000;
                    if (this.m_Hddinfo.ModelType == NorteVexObject.HDD_MODEL.W2500U320_ATH15PFIRM)
                    {
                        ulLBA = 0x7FEF4000;
                    }

                    rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR / (int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;
                    rslt = cSeq.IssueCommand(m_ptAtaIO, ulLBA, rdBlock);
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        Byte Digit1 = (Byte)(cSeq.uiBuffer[2]);
                        Byte Digit2 = (Byte)(cSeq.uiBuffer[2] >> 8);

                        uiTFCLogCount = (UInt16)(Digit2 + ((UInt16)Digit1 << 8));
                        //TFCFA合計のバッファをコピーする
                        bTFCFASumBuffer = bCastBuffer(cSeq.uiBuffer);
                    }

                    //------------ TFCFAのダンプここから ------------
                    if (m_SecurityLevel >= (int)DRATATIAUtility.SECURITY.SUPER_HIGH)
                    {
                        // Point数がHDD仕様バイト数より大きい時、TFCFA長さをPoint数で制限をする
                        this.rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR / (int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;
                        if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                        {
                            UInt32 uiRLength = uiTFCLogCount;

                            // Same cap as the DFT path: length 782 and count 900 read 781 sectors.
                            if (uiTFCLogCount > uiTFCLength - 1)
                            {
                                uiRLength = uiTFCLength - 1;
                            }

                            for (int i = 0; i < uiRLength; i++)
                            {
                                rslt = (int)DRATATIAUtility.ErrorCodes.FAIL;
                                // Up to two attempts per sector (j = 1 and 2). The copy below runs
                                // even if both attempts fail and stores whatever the read buffer
                                // then holds.
                                for (byte j = (byte)DRATATIAUtility.RETRYCOUNT.ONCE; j < (byte)DRATATIAUtility.RETRYCOUNT.TRIPLE; j++)
                                {
                                    rslt = cSeq.IssueCommand(m_ptAtaIO, ulLBA + (UInt64)i, rdBlock);
                                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                                    {
                                        break;
                                    }
                                }

                                for (int j = 0; j < 256; j++)
                                {
                                    wPoint = (UInt32)(i * (int)DRATATIAUtility.MAX_BYTE.SECTOR + j * 2);
                                    bTFCFABuffer[wPoint] = (Byte)(cSeq.uiBuffer[j] >> 8);
                                    bTFCFABuffer[wPoint + 1] = (Byte)cSeq.uiBuffer[j];
                                }
                            }
                        }
                        //------------ TFCFAのダンプここまで ------------
                    }
                    //------------ TFCログのダンプここまで ------------
                }

                //  D/A PUSH WIN
                int iReadRslt = rslt;
                // Up to three attempts to return the drive to normal mode, each failure followed
                // by a soft reset. On success rslt gets back the read result. If all three
                // attempts fail, the mode-change failure is returned instead.
                for (byte i = (byte)DRATATIAUtility.RETRYCOUNT.ONCE; i < (byte)DRATATIAUtility.RETRYCOUNT.QUADRUPLE; i++)
                {
                    rslt = cModeChanger.IssueCommand((int)DRATATIAUtility.ZeroSet.ZeroUC);
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        //NORMAL MODEに戻ったら終わり
                        rslt = iReadRslt;
                        break;
                    }
                    //ソフトリセットをして次のトライがうまくいくように足掻く
                    SoftReset cSoftreset = new SoftReset(m_diTest);
                    cSoftreset.IssueCommand(m_ptAtaIO);
                }
            }// End of "if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)"

            return rslt;
        }

        /// <summary>
        /// ARM用のTFCログ取得処理を追加
        /// </summary>
        /// <param name="usCHNM_Length"></param>
        /// <param name="uiTFCLogCount"></param>
        /// <param name="uiMaxTFCLength"></param>
        /// <returns></returns>
        private int GetTFClog_ARM(ref UInt16 usCHNM_Length,
                                          ref UInt32 uiTFCLogCount,
                                          ref UInt32 uiMaxTFCLength)
        {
            int rslt = (int)DRATATIAUtility.ErrorCodes.FAIL;

            SPC_ModeChange cModeChanger;
            ReadSectors cSeq;
            CReservedArea cResvArea;
            // Sector count of the sum-of-traces read; it also sizes that buffer at 1024 bytes.
            UInt16 rdBlock2 = 2;
            UInt32 wPoint = (int)DRATATIAUtility.ZeroSet.ZeroUI;

            // Reported to the caller as the maximum record count. It also sizes the normal TFC/FA
            // buffer at 2000 sectors (1,024,000 bytes).
            uiMaxTFCLength = 2000;

            //----------------------------------------------------------------------
            // RVS用 TFCLogダンプシーケンス
            // 引数は、TFCログ長さ、TFCログ本数の参照渡し、を行う。
            //----------------------------------------------------------------------

            cModeChanger = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
            // As in the A00 path, nothing is read or restored if this switch fails.
            rslt = cModeChanger.IssueCommand((byte)DRATATIAUtility.SPC.DFT);
            if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
            {
                cSeq = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                cResvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                DFT_InquiryReservedAreaMappingEXT cInquiry = new DFT_InquiryReservedAreaMappingEXT(m_diTest);

                //  まずCHNMのLBAとLengthを問い合わせる
                //  たまにCHNMのLBAが0x00000000になるから対策
                int i;
                for (i = (int)DRATATIAUtility.RETRYCOUNT.ONCE; i < 2; i++)
                {
                    // Single attempt. Only the channel location is inquired here, because the
                    // TFC/FA addresses below are fixed.
                    rslt = cInquiry.IssueCommand(this.m_ptAtaIO);
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        this.ulCHNM_LBA = cInquiry.GetLBA("CHNM");
                        usCHNM_Length = cInquiry.GetLength("CHNM");
                        break;
                    }
                }
                //TFCFAの格納先確保
                bCHNLBuffer = new Byte[usCHNM_Length * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                bTFCFASumBuffer = new Byte[rdBlock2 * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                bTFCFABuffer = new Byte[uiMaxTFCLength * (int)DRATATIAUtility.MAX_BYTE.SECTOR];

                UInt32 uiWPoint = (UInt32)0;
                int point = (int)DRATATIAUtility.ZeroSet.ZeroI;
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    UInt32[] uiDatabuffer = new UInt32[0];
                    Byte[] bDataBuffer = new Byte[0];
                    // Same shadow-table read and signature test as the A00 path.
                    cResvArea.GetReserveAreaData((int)DRATATIAUtility.HeadReserve.CHNL_SHADOW, ref uiDatabuffer);
                    bDataBuffer = new Byte[512];
                    for (i = 0; i < 256; i++)
                    {
                        bDataBuffer[i * 2] = (Byte)uiDatabuffer[i];
                        bDataBuffer[i * 2 + 1] = (Byte)(uiDatabuffer[i] >> 8);
                    }
                    //CHNMログが取得できるかどうか
                    string strTest = GetASCIIStr(bDataBuffer, (int)DRATATIAUtility.ASCII.PRODUCT_CODE_START, 3);
                    if (strTest == "CHNL" || strTest == "CHNM")
                    {
                        this.bCHNLBuffer = this.bCastSwapBuffer(uiDatabuffer);
                    }
                    else
                    {
                        this.bCHNLBuffer = this.bCastBuffer(uiDatabuffer);
                    }
                }
                // An inquiry failure takes the product-table fallback and resets all three
                // buffers.
                if (rslt != (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    ulCHNM_LBA = cResvArea.pAddrTablebyProduct[4].PrimaryLBA;//CHNL definition
                    usCHNM_Length = (UInt16)cResvArea.pAddrTablebyProduct[4].Lengh;

                    //CHNM/TFCFAの格納先確保
                    bCHNLBuffer = new Byte[usCHNM_Length * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                    bTFCFABuffer = new Byte[uiMaxTFCLength * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                    bTFCFASumBuffer = new Byte[rdBlock2 * (int)DRATATIAUtility.MAX_BYTE.SECTOR];

                    rdBlock = (int)DRATATIAUtility.MAX_BYTE.SECTOR / (int)DRATATIAUtility.MAX_BYTE.POINTSECTOR_READBLOCK;

                    //------------ チャネルのログをダンプ ------------
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        for (i = 0; i < usCHNM_Length; i++)
                        {
                            rslt = cSeq.IssueCommand(m_ptAtaIO, ulCHNM_LBA + (UInt64)i, rdBlock);
                            for (int j = 0; j < 256; j++)   //testbaseでbufferLength=512
                            {
                                wPoint = (UInt32)(i * (int)DRATATIAUtility.MAX_BYTE.SECTOR + j * 2);
                                this.bCHNLBuffer[wPoint] = (Byte)(cSeq.uiBuffer[j] >> 8);
                                this.bCHNLBuffer[wPoint + 1] = (Byte)(cSeq.uiBuffer[j]);
                            }
                        }
                    }
                }
                //******************************************************************
                //  read TFCFA result
                //******************************************************************
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    // The usage sector sits at a fixed LBA. Its words 3 and 4 give the count, read
                    // in one attempt because the loop body runs only for i = 1.
                    ulLBA = 0x3F0008B84;
                    this.bTFCFAUsageBuffer = new byte[(int)DRATATIAUtility.MAX_BYTE.SECTOR];
                    for (i = (int)DRATATIAUtility.RETRYCOUNT.ONCE; i < 2; i++)
                    {
                        rslt = cSeq.IssueCommand(this.m_ptAtaIO, this.ulLBA, 1);
                        if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                        {
                            byte[] Digit = new byte[4];
                            Digit[0] = (byte)(cSeq.uiBuffer[3] >> 8);
                            Digit[1] = (byte)(cSeq.uiBuffer[3]);
                            Digit[2] = (byte)(cSeq.uiBuffer[4] >> 8);
                            Digit[3] = (byte)(cSeq.uiBuffer[4]);

                            // Bytes are taken high then low from each word and placed lowest
                            // first. For example, word 3 = 0x3412 and word 4 = 0x7856 give
                            // 0x56781234.
                            uiTFCLogCount = (UInt32)((UInt32)Digit[0] << (int)DRATATIAUtility.BIT_SHIFTS.BITS_000 |
                                                     (UInt32)Digit[1] << (int)DRATATIAUtility.BIT_SHIFTS.BITS_008 |
                                                     (UInt32)Digit[2] << (int)DRATATIAUtility.BIT_SHIFTS.BITS_016 |
                                                     (UInt32)Digit[3] << (int)DRATATIAUtility.BIT_SHIFTS.BITS_024);
                            // The whole usage sector is kept for GetTFCFAUsgeBuf.
                            this.bTFCFAUsageBuffer = this.bCastBuffer(cSeq.uiBuffer);

                            // A count over 2000 gets a 3000-sector buffer (1,536,000 bytes),
                            // because the two reads below fill at most 2000 sectors. Otherwise the
                            // buffer is exactly count sectors, and a count of 0 leaves it empty.
                            if (uiTFCLogCount > uiMaxTFCLength)
                            {
                                //サイズ以上だったら、馬鹿でかいバッファを確保してがんばって取る
                                bTFCFABuffer = new Byte[1000 * (int)DRATATIAUtility.MAX_BYTE.SECTOR * (int)DRATATIAUtility.RETRYCOUNT.TRIPLE];
                                break;
                            }
                            else
                            {
                                bTFCFABuffer = new Byte[uiTFCLogCount * (int)DRATATIAUtility.MAX_BYTE.SECTOR];
                                break;
                            }
                        }
                    }
                }
                //Sum of tracesの取得
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    // Two sectors of sum of traces from a fixed LBA, with up to two attempts.
                    ulLBA = 0x3F00005E7;
                    rdBlock = rdBlock2;
                    for (int j = 0; j < 2; j++)
                    {
                        rslt = cSeq.IssueCommand(this.m_ptAtaIO, this.ulLBA, rdBlock);
                        if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                        {
                            this.bTFCFASumBuffer = this.bCastBuffer(cSeq.uiBuffer);
                            break;
                        }
                    }
                }
                // Two fixed areas of up to 1000 records each; the second starts 0x100000 sectors
                // after the first.
                UInt64 ulLBA2 = 0x3F0017800;
                UInt64 ulLBA3 = 0x3F0117800;

                rdBlock = 1;
                if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                {
                    // The first read covers up to 1000 records; for example, a count of 1500 reads
                    // 1000 here and 500 from the second area.
                    UInt32 uiRLength = uiTFCLogCount;
                    if (uiTFCLogCount > 1000)
                    {
                        uiRLength = 1000;
                    }
                    int retry;
                    for (retry = (int)DRATATIAUtility.ZeroSet.ZeroI;
                        retry < 2;
                        retry++)
                    {
                        // One command covers the whole range. It gets the start LBA and the start
                        // plus the record count, with up to two attempts.
                        rslt = cSeq.IssueCommand(this.m_ptAtaIO, ulLBA2, ulLBA2 + (UInt64)uiRLength);
                        if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                        {
                            break;
                        }
                    }
                    // The loop condition checks the read result, so a failed read copies nothing.
                    for (i = 0; rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED && i < uiRLength; i++)
                    {
                        for (int j = 0; j < 256; j++)
                        {
                            wPoint = (UInt32)(i * (int)DRATATIAUtility.MAX_BYTE.SECTOR + j * 2);

                            // Record i occupies words i * 256 to i * 256 + 255 of the single read
                            // buffer; for example, record 2, word 5 is word 517.
                            point = ((i << 8)) + j;//256word=512byte either
                            this.bTFCFABuffer[wPoint] = (Byte)(cSeq.uiBuffer[point] >> 8);
                            this.bTFCFABuffer[wPoint + 1] = (Byte)cSeq.uiBuffer[point];
                        }
                    }
                    // Records past 1000 come from the second area, capped at another 1000 and
                    // stored from sector 1000 on. For example, a count of 2500 fills sectors 1000
                    // to 1999 and leaves 2000 to 2999 zero.
                    if (uiTFCLogCount > 1000)
                    {
                        uiRLength = uiTFCLogCount - 1000;
                        if (uiRLength > 1000)
                        {
                            uiRLength = 1000;
                        }
                        for (retry = (int)DRATATIAUtility.ZeroSet.ZeroI;
                            retry < 2;
                            retry++)
                        {
                            rslt = cSeq.IssueCommand(this.m_ptAtaIO, ulLBA3, ulLBA3 + (UInt64)uiRLength);
                            if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                            {
                                break;
                            }
                        }
                        for (i = 0; rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED && i < uiRLength; i++)
                        {
                            for (int j = 0; j < 256; j++)
                            {
                                wPoint = (UInt32)((i + 1000) * (int)DRATATIAUtility.MAX_BYTE.SECTOR + j * 2);

                                point = ((i << 8)) + j;//256word=512byte either
                                this.bTFCFABuffer[wPoint] = (Byte)(cSeq.uiBuffer[point] >> 8);
                                this.bTFCFABuffer[wPoint + 1] = (Byte)cSeq.uiBuffer[point];
                            }
                        }
                    }
                }
                //  DA MODE
                int iReadRslt = rslt;
                // Same restore sequence as the A00 path: three attempts with soft resets, and the
                // read result is returned only once normal mode is back.
                for (i = (int)DRATATIAUtility.RETRYCOUNT.ONCE; i < (int)DRATATIAUtility.RETRYCOUNT.QUADRUPLE; i++)
                {
                    rslt = cModeChanger.IssueCommand((int)DRATATIAUtility.ZeroSet.ZeroUC);
                    if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)
                    {
                        //NORMAL MODEに戻ったら終わり
                        rslt = iReadRslt;
                        break;
                    }
                    //ソフトリセットをして次のトライがうまくいくように足掻く
                    SoftReset cSoftreset = new SoftReset(m_diTest);
                    cSoftreset.IssueCommand(m_ptAtaIO);
                }
            }// End of "if (rslt == (int)DRATATIAUtility.ErrorCodes.SUCCEED)"

            return rslt;
        }
        /// <summary>
        /// 最後に取ったTFCFAログのFlyheightが、すべてのHeadで読めているかを判定する
        /// </summary>
        /// <returns></returns>
        private int Judge_All_Head_FH_Changed(UInt32 uiLogCount, UInt32 NumOfMAXLogCnt)
        {
            int rslt = 0;

            // Only the two newest records are examined.
            int NofGetLog = 2;

            // Sized by the physical head count. With zero heads the loops do nothing, so a
            // non-empty buffer with two records passes.
            UInt16[,] uiLatestdFH = new UInt16[NofGetLog, m_Hddinfo.ziData.uiNumPhyHd];
            UInt16[,] uiLatestdFHStatus = new UInt16[NofGetLog, m_Hddinfo.ziData.uiNumPhyHd];

            // An empty buffer or a count below two returns 0, meaning not judged as passed, and the
            // stored latest arrays stay unchanged.
            if ((bTFCFABuffer != null) && (bTFCFABuffer.Length != 0) && (uiLogCount >= NofGetLog))
            {
                rslt = 1;

                // In each record, fly-height values start at byte 120 and status words at byte 24,
                // two bytes per head; for example, head 3 is read at bytes 126 and 30.
                UInt32 uiOffsetAddress = 120;
                UInt32 uiOffsetAddressStatus = 24;
                // 最大FH値は1024(0x400)
                UInt16 uiMaximumFH = 0x0400;
                UInt32 FHLogBaseAdr = 0;
                for (Byte AllDriveFHLogIdx = 0; AllDriveFHLogIdx < NofGetLog; AllDriveFHLogIdx++)
                {
                    // Picks the record N-1-k for k = 0 and 1, wrapped at 2000 records of one
                    // sector each; e.g. uiLogCount 2001 gives records 2000 % 2000 = 0 and 1999, so
                    // byte bases 0 and 1999 * 512. A count below 2 does not reach this point.
                    FHLogBaseAdr = (UInt32)(((Int64)uiLogCount - AllDriveFHLogIdx - 1) % 2000) * (UInt32)DRATATIAUtility.MAX_BYTE.SECTOR;

                    //900と960は512x2byte.けどNofpyheadsが8の時はもっと短い
                    for (Byte headidx = 0; headidx < m_Hddinfo.ziData.uiNumPhyHd; headidx++)
                    {
                        // Values are read little-endian from the current buffer. An index past its
                        // end throws IndexOutOfRangeException, for example after clipping to 10
                        // records with a count above 10.
                        uiLatestdFH[AllDriveFHLogIdx, headidx] = (UInt16)uiBufferXferData(this.bTFCFABuffer, FHLogBaseAdr + uiOffsetAddress + ((UInt32)headidx * 2), 2);
                        uiLatestdFHStatus[AllDriveFHLogIdx, headidx] = (UInt16)uiBufferXferData(this.bTFCFABuffer, FHLogBaseAdr + uiOffsetAddressStatus + ((UInt32)headidx * 2), 2);
                    }
                }

                // Stored before the check, so the getters show these values whether or not the
                // judgement passes.
                LatestdFHStatus = uiLatestdFHStatus;
                LatestdFHr1 = uiLatestdFH;

                //最後の2区間に含まれるすべてのログの、
                //すべてのHeadのFlyHeightが【最大値】であるかどうかを調べる
                for (Byte retidx = 0; retidx < NofGetLog; retidx++)
                {
                    for (Byte headidx = 0; headidx < m_Hddinfo.ziData.uiNumPhyHd; headidx++)
                    {
                        // Any record and head whose status lacks bit 0x400 sets the result to 0;
                        // for example, 0x0412 passes and 0x0012 fails. The loops do not stop
                        // early.
                        if ((uiLatestdFHStatus[retidx, headidx] & uiMaximumFH) != uiMaximumFH)
                        {
                            //FlyHeightの記録が正常でないHeadが見つかった
                            rslt = 0;
                        }
                    }
                }
            }
            return rslt;
        }
        /// <summary>
        /// 最後に10個取ったFHシーケンスのログを切り落とす。
        /// </summary>
        /// <param name="uiTFCLogCount"></param>
        /// <param name="uiMaxTFCLength"></param>
        /// <returns></returns>
        private Byte[] ClipBuffer(UInt32 uiTFCLogCount, UInt32 uiMaxTFCLength)
        {
            int uiClipPoint = 10;
            // 10 records of 512 bytes give 5120 bytes.
            int uiClipLength = 512 * uiClipPoint;
            int uiBufPoint = 0;
            Byte[] def = new Byte[0];

            //----------------------------------------------------------
            //     ログを10個に切り出す
            //----------------------------------------------------------
            if (bTFCFABuffer != null && bTFCFABuffer.Length > uiClipLength)
            {
                // Clipping happens only when the buffer exceeds 5120 bytes. Otherwise an empty
                // array is returned and the buffer is kept.
                def = new Byte[uiClipLength];

                for (int i = 0; i < uiClipPoint; i++)
                {
                    // The record index is (count - 10 + i) modulo the maximum, so the clip holds
                    // the 10 newest records, oldest first. Count 25 with max 2000 takes records 15
                    // to 24, and count 2003 takes 1993 to 1999, then 0 to 2. A count below 10 goes
                    // negative and wraps as UInt32: count 5 gives 1291 to 1295, then 0 to 4.
                    uiBufPoint = (int)((UInt32)((int)uiTFCLogCount - uiClipPoint + i) % uiMaxTFCLength);

                    for (int j = 0; j < 512; j++)
                    {
                        // A record index past the buffer end, such as 1500 in a 693-sector DFT
                        // dump, makes those bytes 0 instead of throwing.
                        try
                        {
                            def[i * 512 + j] = bTFCFABuffer[uiBufPoint * 512 + j];
                        }
                        catch (System.Exception)
                        {
                            def[i * 512 + j] = 0;
                        }
                    }
                }

                // The stored buffer becomes the clip, so GetTFCFABuf and later judgements see only
                // these 10 records.
                bTFCFABuffer = def;
            }

            //    DuoでTFCFAデータをDrive出荷時にCutすることになった。
            if ((m_Hddinfo.ModelType == NorteVexObject.HDD_MODEL.W1000U320_ATH15P_FIRM)
                || (m_Hddinfo.ModelType == NorteVexObject.HDD_MODEL.W1200U320_ATH15P_FIRM))
            {
                //  1000と1200のファームはTFCFAが無いので、TFCFA用バッファを破棄する
                bTFCFABuffer = new Byte[0];
            }

            // For the two models checked above the stored buffer is emptied, yet the clip is still
            // returned to the caller.
            return def;
        }

        /// <summary>
        /// Builds a number from NumofByte bytes starting at Address, lowest byte first; for
        /// example, bytes 0x34 and 0x12 give 0x1234.
        /// </summary>
        private UInt32 uiBufferXferData(Byte[] bBuf, UInt32 Address, int NumofByte)
        {
            UInt32 ReturnVal = (int)DRATATIAUtility.ZeroSet.ZeroUI;

            for (int i = 0; i < NumofByte; i++)
            {
                ReturnVal = ReturnVal + ((UInt32)bBuf[Address + i] << (i * 8));
            }

            return ReturnVal;
        }
    }
}
