/*
 * Decodes a 512-byte SMART persistent record, delivered as 256 16-bit words, into a model-specific
 * raw-data object, then renders it as text reports and as CSV columns. PersistentDecode holds the
 * shared state: the decoded object, the CSV list and a two-element power-on-hours array. It also
 * supplies little-endian readers that each consume bytes at a cursor passed by ref. A subclass
 * such as Vancouver3VSMART overrides SMARTReadRawDataSet to fill its raw object field by field,
 * and that call must come first, because the report, CSV and power-on methods all read the object
 * it builds. SMARTReadRawDataSet ends by calling SetPowerOnHours, so GetPowerOnHours reflects the
 * latest decode.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using NorteVex;
using NorteVex.Common;

namespace NorteVex.SMARTPersistent
{
    /// <summary>
    /// Base decoder whose virtual members do nothing or return empty results, so a model without an
    /// override yields an empty report and an unchanged CSV list.
    /// </summary>
    public class PersistentDecode
    {
        protected const ushort SEEK_ERROR_LOG_CNT = 5;

        protected HDDInfoStruct m_Hddinfo;
        //for System Common parameter ex.HDD-Type instance


        //********************************************************
        //output
        protected object DecodedData;					//decoded data

        // for csv data format
        protected ArrayList CSVData = new ArrayList();                  //CSV data for SMART decode

        //-<for csv data extract>-
        protected ulong[] PowerOnHours = new ulong[2];         //power on hours

        //for devode date get function
        //decoded data holder

        //Cascade
        protected CascadeSMARTRawData CSRaw;
        //CascadeLP
        protected CascadeLpSMARTRawData CSLRaw;

        //Moraga
        protected MoragaSMARTRawData MRRaw;
        //Vancouver3
        protected Vancouver3SMARTRawData V3Raw;
        //Vancouver5
        protected Vancouver5SMARTRawData VNFRaw;
        //Kurofune 
        protected KurofuneSMARTRawData KRRaw;
        //GeminiK
        protected GeminiKSMARTRawData GMKRaw;
        //PathFinder
        protected PathFinderSMARTRawData PFRaw;
        //PathFinder2
        protected PathFinder2SMARTRawData PFVRaw;
        //Monica
        protected Monica_t MNCRaw;
        //HummingBird
        protected HummingBird_t HMCRaw;
        //Gemini
        protected GeminiSMARTRawData GMNRaw;
        //Saturn
        protected SaturnSMARTRawData STNRaw;
        //ARM
        protected ARMSMARTRawData ARMRaw;

        public PersistentDecode()
        {
        }

        /// <summary>
        /// Subclasses override this to parse one record; the base version ignores its input.
        /// </summary>
        public virtual void SMARTReadRawDataSet(uint[] uiData)
        {
        }
        
        public virtual string VendorSMARTOut()
        {
            // An empty string means this decoder has no vendor report.
            return "";
        }

        public virtual string VendorSMARTStdLogOut()
        {
            return "";
        }

        public virtual object GetDecodedData()
        {
            // Stays null until a subclass assigns DecodedData, as the Vancouver3 override does.
            return this.DecodedData;
        }

        /// <summary>
        /// The parameter shadows the CSVData field, so overrides write into the caller's list, not
        /// into the field.
        /// </summary>
        public virtual void GetCSVData(ref ArrayList CSVData)
        {
        }

        public virtual void SetPowerOnHours()
        {
        }

        /// <summary>
        /// Returns the array itself, not a copy, so a caller's changes to it affect later reads on
        /// this decoder.
        /// </summary>
        public ulong[] GetPowerOnHours()
        {
            return this.PowerOnHours;
        }

        /// <summary>
        /// Each reader below takes the value at PosNum and advances PosNum by its width, so
        /// consecutive calls walk a packed record; reading past the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public byte bRawDataSet(ref int PosNum, byte[] bDat)
        {
            byte Ret = 0;

            Ret = bDat[PosNum];
            PosNum += 1;

            return Ret;
        }
        public ushort usRawDataSet(ref int PosNum, byte[] bDat)
        {
            ushort Ret = 0;

            for (int i = 0; i < 2; i++)
            {
                // Little-endian: the byte at PosNum is the low byte, so bytes 0x34, 0x12 give
                // 0x1234. The shifted bytes never overlap, so += acts as a bitwise OR.
                Ret += (ushort)(bDat[PosNum + i] << (i * 8));
            }
            PosNum += 2;

            return Ret;
        }
        public uint uiRawDataSet(ref int PosNum, byte[] bDat)
        {
            uint Ret = 0;

            for (int i = 0; i < 4; i++)
            {
                // The cast to uint happens before the shift, so the top byte shifted by 24 keeps
                // its bits.
                Ret += (uint)bDat[PosNum + i] << (i * 8);
            }

            PosNum += 4;

            return Ret;
        }
        public ulong sixbyteRawDataSet(ref int PosNum, byte[] bDat)
        {
            ulong Ret = 0;

            for (int i = 0; i < 6; i++)
            {
                // Six bytes fill the low 48 bits of the ulong, so the result never exceeds 2^48 -
                // 1.
                Ret += (ulong)bDat[PosNum + i] << (i * 8);
            }

            PosNum += 6;

            return Ret;
        }
        public ulong ulRawDataSet(ref int PosNum, byte[] bDat)
        {
            ulong Ret = 0;

            for (int i = 0; i < 8; i++)
            {
                // Eight bytes shifted by up to 56 bits fill the whole ulong; the cast before the
                // shift keeps the high bytes.
                Ret += (ulong)bDat[PosNum + i] << (i * 8);
            }
            PosNum += 8;

            return Ret;
        }
        public String strRawDataSet(ref int PosNum, byte[] bDat, int len)
        {
            String Ret = "";

            // len is compared against an absolute array index, and the loop stops before index
            // len; if PosNum is already at or past len, the result is empty and PosNum is
            // unchanged.
            for (int i = PosNum; i < len; i++)
            {
                // Each byte becomes one char with the same code value, with no text encoding
                // applied.
                Ret += Convert.ToChar(bDat[i]);
                PosNum += 1;
            }
            return Ret;
        }


        /// <summary>Columns of the SMART CSV data (CSVData indexes).</summary>
        protected enum eCSVSMARTAttr
        {
            /// <summary>
            /// Sixteen column indexes, 0 to 15, so a list passed to GetCSVData needs at least 16
            /// elements.
            /// </summary>
            PwronHr = 0,
            LoadunloadHr,
            SpupCnt,
            PwrCycCnt,
            StStCnt,
            LdUnldCnt,
            LdRetyCnt,
            PwofRetCnt,
            EmLdCnt,
            IDDErrCnt,
            PushOutCnt,
            UMDMACRCCnt,
            FlyHiStCnt,
            HighTemp,
            LowTemp,
            VibMon,
        }
    }

    /// <summary>
    /// Decoder for the Vancouver3 record layout; it uses only the V3Raw field of the base class.
    /// </summary>
    public class Vancouver3VSMART : PersistentDecode
    {
        //-<Vancouver3 Specific>-
        private ushort AttrCnt = 26;

        //initialize
        public Vancouver3VSMART()
        {
            return;
        }

        //********************************************************
        public override void SMARTReadRawDataSet(uint[] uiDat)
        {
            // A new raw object is made on every call, so fields never carry over from an earlier
            // record. AttrCnt (26) sets how many threshold bytes are read and is passed to Reset
            // before those reads.
            V3Raw = new Vancouver3SMARTRawData();
            V3Raw.Reset(this.AttrCnt);

            // uiDat must hold at least 256 entries, or the loop throws; only the low 16 bits of
            // each entry are used.
            byte[] bDat = new byte[512];

            for (int j = 0; j < 256; j++)
            {
                // Each word is split high byte first. A word 0x1234 becomes bytes 0x12, 0x34,
                // which the little-endian readers then see as 0x3412 in a 16-bit field.
                bDat[j * 2] = (byte)(uiDat[j] >> 8);
                bDat[j * 2 + 1] = (byte)(uiDat[j] & 0xFF);
            }

            // Parsing starts at byte 8. The first eight bytes are skipped, and the header is set
            // to a fixed string rather than read from them.
            int i = 8;

            V3Raw.header = "SMRT0000";
            // From here on every read advances the shared cursor i, so the order of these
            // statements is the record layout. Inserting, removing or reordering a read shifts
            // every later field.
            V3Raw.smartstatus = this.usRawDataSet(ref i, bDat);
            for (int j = 0; j < AttrCnt; j++)
            {
                V3Raw.AttrThresholdVal[j] = bRawDataSet(ref i, bDat);
            }
            for (int j = 0; j < 4; j++)
            {
                V3Raw.Reserved[j] = bRawDataSet(ref i, bDat);
            }
            V3Raw.PwcycleCnt = this.uiRawDataSet(ref i, bDat);
            V3Raw.StstopCnt = this.uiRawDataSet(ref i, bDat);
            V3Raw.WstReasCnt = this.bRawDataSet(ref i, bDat);
            V3Raw.WstThruput = this.bRawDataSet(ref i, bDat);
            V3Raw.WstSeekTime = this.bRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.RawSpinTotalTime[j] = usRawDataSet(ref i, bDat);
            }
            V3Raw.SpinUpCntinPart = usRawDataSet(ref i, bDat);
            V3Raw.LastRawSpinTime = usRawDataSet(ref i, bDat);
            V3Raw.WstSpinTime = this.bRawDataSet(ref i, bDat);
            V3Raw.SpintTimeRef = usRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.RawSpinTotalRetry[j] = usRawDataSet(ref i, bDat);
            }
            V3Raw.SpinRetryct = usRawDataSet(ref i, bDat);
            V3Raw.LastRawSpinRetry = usRawDataSet(ref i, bDat);
            V3Raw.WstSpinRetry = this.bRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.RdErrCnt[j] = usRawDataSet(ref i, bDat);
            }
            V3Raw.RdBlocks = this.uiRawDataSet(ref i, bDat);
            V3Raw.WstRdErr = bRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.SeekErrCnt[j] = usRawDataSet(ref i, bDat);
            }
            V3Raw.SeekErrBlocks = this.uiRawDataSet(ref i, bDat);
            V3Raw.WstSeekErr = this.bRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.CRCErrCnt[j] = usRawDataSet(ref i, bDat);
            }
            V3Raw.CRCErrBlocks = this.uiRawDataSet(ref i, bDat);
            V3Raw.WstCRCErr = this.bRawDataSet(ref i, bDat);
            V3Raw.TotalCRCErr = this.uiRawDataSet(ref i, bDat);
            V3Raw.UDMAFlag = this.bRawDataSet(ref i, bDat);
            V3Raw.PorHrs1 = this.uiRawDataSet(ref i, bDat);
            V3Raw.PorHrs2 = this.usRawDataSet(ref i, bDat);
            V3Raw.WstPendSct = this.bRawDataSet(ref i, bDat);
            V3Raw.ScanUncCnt = this.uiRawDataSet(ref i, bDat);
            V3Raw.WstScanUnc = this.bRawDataSet(ref i, bDat);
            V3Raw.WstHdAmp = this.bRawDataSet(ref i, bDat);
            V3Raw.WstTemp = this.bRawDataSet(ref i, bDat);
            V3Raw.ODCStatus = this.usRawDataSet(ref i, bDat);
            V3Raw.ODCReaEvt = this.bRawDataSet(ref i, bDat);
            V3Raw.ODCRunTime = this.usRawDataSet(ref i, bDat);
            V3Raw.ODCShortSeek = this.usRawDataSet(ref i, bDat);
            V3Raw.ODCTimeforScan = this.usRawDataSet(ref i, bDat);
            V3Raw.ODCTimeforSeg = this.usRawDataSet(ref i, bDat);
            V3Raw.STTimeForShort = this.usRawDataSet(ref i, bDat);
            V3Raw.STTimeForExt = this.usRawDataSet(ref i, bDat);
            for (int j = 0; j < 2; j++)
            {
                V3Raw.PORECCstatus[j] = this.usRawDataSet(ref i, bDat);
            }
            V3Raw.PORECCPwCycleCnt = this.uiRawDataSet(ref i, bDat);
            V3Raw.PORECCCnt = this.usRawDataSet(ref i, bDat);
            V3Raw.Loadedhours1 = this.uiRawDataSet(ref i, bDat);
            V3Raw.Loadedhours2 = this.usRawDataSet(ref i, bDat);
            V3Raw.LoadUnloadCnt = this.uiRawDataSet(ref i, bDat);
            V3Raw.PwOffRet = this.usRawDataSet(ref i, bDat);
            // Reads and discards a 2-byte field. This keeps the cursor aligned for EmuLoadCnt and
            // the fields after it.
            this.usRawDataSet(ref i, bDat);
            V3Raw.EmuLoadCnt = this.usRawDataSet(ref i, bDat);
            V3Raw.PushouterCnt = this.usRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.TotalLoadRetry[j] = this.usRawDataSet(ref i, bDat);
            }
            V3Raw.LoadRetryct = this.usRawDataSet(ref i, bDat);
            V3Raw.LastLoadRetry = this.usRawDataSet(ref i, bDat);
            V3Raw.WstLoadRetry = this.bRawDataSet(ref i, bDat);
            for (int j = 0; j < 3; j++)
            {
                V3Raw.TotalLoadInTime[j] = this.usRawDataSet(ref i, bDat);
            }
            V3Raw.LastLoadInTime = this.usRawDataSet(ref i, bDat);
            V3Raw.WstLoadInTime = this.bRawDataSet(ref i, bDat);
            V3Raw.LowestTemp = this.usRawDataSet(ref i, bDat);
            V3Raw.HighestTemp = this.usRawDataSet(ref i, bDat);

            // Runs last, so the power-on hours come from the record just parsed.
            this.SetPowerOnHours();
        }
        //********************************************************
        public override string VendorSMARTOut()
        {
            // These literals are printed verbatim in parentheses next to the history counters;
            // they are not compared with any value.
            string Ret = "";
            string max2_cnt = "5";
            string max2_blk = "12A05Fh";
            string max2_scnt = "50000";
            string max2_ecnt = "50";
            string max2_csct = "1F40h";

            int days;
            int hours;
            int min;
            int sec;
            int msec;

            Ret = "";
            Ret += "  +------------------------------------------------------------------------------+\r\n";
            Ret += "  |                        S.M.A.R.T. persistent Raw data                        |\r\n";
            Ret += "  +------------------------------------------------------------------------------+\r\n";
            // Bit 0 of the status word alone decides enabled or disabled; other bits are ignored
            // here.
            if ((V3Raw.smartstatus & 0x0001) == 0x0000) Ret += "      Attribute Autosave            : disabled\r\n";
            else Ret += "      Attribute Autosave            : enabled\r\n";
            Ret += "      Power cycle Count             : " + V3Raw.PwcycleCnt.ToString() + "\r\n";
            Ret += "      Start/stop Count              : " + V3Raw.StstopCnt.ToString() + "\r\n";
            // The three-element counters print index 2 first, then 1, then 0. The value in
            // parentheses after index 2 comes from the record, while indexes 1 and 0 get the fixed
            // strings.
            Ret += "      Total Spinup Time             : " + V3Raw.RawSpinTotalTime[2].ToString() + "(" + V3Raw.SpinUpCntinPart.ToString("X") + "h)" + V3Raw.RawSpinTotalTime[1].ToString() + "(" + max2_cnt + ")" + V3Raw.RawSpinTotalTime[0].ToString() + "(" + max2_cnt + ")" + "\r\n";
            // The ushort is promoted to int before multiplying by 100, so 35 prints as 3500 ms
            // with no overflow.
            Ret += "      Last Spinup Time              : " + V3Raw.LastRawSpinTime * 100 + " ms\r\n";
            Ret += "      Total Spin retries            : " + V3Raw.RawSpinTotalRetry[2].ToString() + "(" + V3Raw.SpinRetryct.ToString("X") + "h) " + V3Raw.RawSpinTotalRetry[1].ToString() + "(" + max2_cnt + ") " + V3Raw.RawSpinTotalRetry[0].ToString() + "(" + max2_cnt + ") " + "\r\n";
            Ret += "      Last Spin retry Count         : " + V3Raw.LastRawSpinRetry.ToString() + "\r\n";
            // X6 pads the block value to six hex digits, so 0x1A prints as 00001A.
            Ret += "      Read Error Count              : " + V3Raw.RdErrCnt[2].ToString() + "(" + V3Raw.RdBlocks.ToString("X6") + "h) " + V3Raw.RdErrCnt[1].ToString() + "(" + max2_blk + ") " + V3Raw.RdErrCnt[0].ToString() + "(" + max2_blk + ") " + "\r\n";
            Ret += "      Seek Error Count              : " + V3Raw.SeekErrCnt[2].ToString() + "(" + V3Raw.SeekErrBlocks.ToString("X") + "h) " + V3Raw.SeekErrCnt[1].ToString() + "(" + max2_scnt + ") " + V3Raw.SeekErrCnt[0].ToString() + "(" + max2_scnt + ") " + "\r\n";
            Ret += "      CRC Error Count               : " + V3Raw.CRCErrCnt[2].ToString() + "(" + V3Raw.CRCErrBlocks.ToString("X4") + "h) " + V3Raw.CRCErrCnt[1].ToString() + "(" + max2_csct + ") " + V3Raw.CRCErrCnt[0].ToString() + "(" + max2_csct + ") " + "\r\n";
            Ret += "      Total CRC Error Count         : " + V3Raw.TotalCRCErr.ToString() + "\r\n";
            if ((V3Raw.UDMAFlag & 0x01) == 0x01) Ret += "      Ultra DMA flag                : ultra was done\r\n";
            else Ret += "      Ultra DMA flag                : no ultra\r\n";
            // Integer division splits whole hours into days and remaining hours; 50 hours gives 2
            // days and 02.
            days = (int)(V3Raw.PorHrs1 / 24);
            hours = (int)(V3Raw.PorHrs1 % 24);
            // PorHrs2 is divided as tenths of a second. For 1234, min = 2 and sec = 34 / 10 = 3,
            // and the printed seconds total is 123, giving "50 hours / 123 sec (2
            // day(s),02:02.03)" when PorHrs1 is 50.
            min = V3Raw.PorHrs2 / 600;
            sec = (V3Raw.PorHrs2 % 600) / 10;
            msec = (V3Raw.PorHrs2 % 600) % 10;
            Ret += "      Power on hours                : " + V3Raw.PorHrs1.ToString() + " hours / " + V3Raw.PorHrs2 / 10 + " sec (" + days + " day(s)," + hours.ToString("D2") + ":" + min.ToString("D2") + "." + sec.ToString("D2") + ")\r\n";
            Ret += "      Read Scan Uncorr. Error       : " + V3Raw.ScanUncCnt.ToString() + "\r\n";
            Ret += "      Odc scan local status         : " + V3Raw.ODCStatus.ToString("X4") + "h\r\n";
            Ret += "      Odc RunTime throughput        : " + V3Raw.ODCRunTime.ToString("X4") + "h\r\n";
            Ret += "      Odc short Seek time           : " + V3Raw.ODCShortSeek.ToString("X4") + "h\r\n";
            Ret += "      Read Scan time all surface    : " + V3Raw.ODCTimeforScan.ToString("X4") + "h\r\n";
            Ret += "      time for short self test      : " + V3Raw.STTimeForShort.ToString("X4") + "h\r\n";
            Ret += "      time for extend self test     : " + V3Raw.STTimeForExt.ToString("X4") + "h\r\n";
            Ret += "      POR ECC Localstatus[1 / 0]    : " + V3Raw.PORECCstatus[1].ToString("X") + "h / " + V3Raw.PORECCstatus[0].ToString("X") + "h\r\n";
            Ret += "      POR ECC power Cycle Count     : " + V3Raw.PORECCPwCycleCnt.ToString("X") + "h\r\n";
            Ret += "      POR ECC Count                 : " + V3Raw.PORECCCnt.ToString("X") + "h\r\n";
            // Same split as power-on hours, applied to the loaded-hours pair.
            days = (int)(V3Raw.Loadedhours1 / 24);
            hours = (int)(V3Raw.Loadedhours1 % 24);
            min = V3Raw.Loadedhours2 / 600;
            sec = (V3Raw.Loadedhours2 % 600) / 10;
            msec = (V3Raw.Loadedhours2 % 600) % 10;
            Ret += "      Loaded hours                  : " + V3Raw.Loadedhours1.ToString() + " hours / " + V3Raw.Loadedhours2 / 10 + " sec (" + days + " day(s)," + hours.ToString("D2") + ":" + min.ToString("D2") + "." + sec.ToString("D2") + ")\r\n";
            Ret += "      Load/unload Count             : " + V3Raw.LoadUnloadCnt.ToString() + "\r\n";
            Ret += "      Power-off retract Count       : " + V3Raw.PwOffRet.ToString() + "\r\n";
            Ret += "      Emergency unload Count        : " + V3Raw.EmuLoadCnt.ToString() + "\r\n";
            Ret += "      Push outer Count              : " + V3Raw.PushouterCnt.ToString() + "\r\n";
            Ret += "      Total load retry Count        : " + V3Raw.TotalLoadRetry[2].ToString() + "(" + V3Raw.LoadRetryct.ToString("X") + "h) " + V3Raw.TotalLoadRetry[1].ToString() + "(" + max2_ecnt + ") " + V3Raw.TotalLoadRetry[0].ToString() + "(" + max2_ecnt + ") " + "\r\n";
            Ret += "      Last load retry Count         : " + V3Raw.LastLoadRetry.ToString() + "\r\n";
            Ret += "      load-in Time                  : " + V3Raw.TotalLoadInTime[2] + " " + V3Raw.TotalLoadInTime[1] + " " + V3Raw.TotalLoadInTime[0] + "\r\n";
            Ret += "      Last load-in time             : " + V3Raw.LastLoadInTime.ToString() + "\r\n";
            // The cast to short makes a raw lowest temperature of 0xFFF6 print as -010 with D3,
            // while the highest temperature is printed unsigned.
            Ret += "      Temperature (Low/High)        : " + ((short)V3Raw.LowestTemp).ToString("D3") + " / " + V3Raw.HighestTemp.ToString("D3") + "degC\r\n";
            // The worst-value lines print each byte as stored, in decimal.
            Ret += "      --- Worst Attribute Values ---\r\n";
            Ret += "      Reassign                      : " + V3Raw.WstReasCnt.ToString() + "\r\n";
            Ret += "      Throughput                    : " + V3Raw.WstThruput.ToString() + "\r\n";
            Ret += "      Seek Time                     : " + V3Raw.WstSeekTime.ToString() + "\r\n";
            Ret += "      Spin Time                     : " + V3Raw.WstSpinTime.ToString() + "\r\n";
            Ret += "      Spin Retry                    : " + V3Raw.WstSpinRetry.ToString() + "\r\n";
            Ret += "      Read Error                    : " + V3Raw.WstRdErr.ToString() + "\r\n";
            Ret += "      Seek Error                    : " + V3Raw.WstSeekErr.ToString() + "\r\n";
            Ret += "      Load Retry                    : " + V3Raw.WstLoadRetry.ToString() + "\r\n";
            Ret += "      Load In Time                  : " + V3Raw.WstLoadInTime.ToString() + "\r\n";
            Ret += "      Pending Sector                : " + V3Raw.WstPendSct.ToString() + "\r\n";
            Ret += "      Scan Uncorrect.               : " + V3Raw.WstScanUnc.ToString() + "\r\n";
            Ret += "      Realloc Sector                : " + V3Raw.ODCReaEvt.ToString() + "\r\n";
            Ret += "      Head Amplitude                : " + V3Raw.WstHdAmp.ToString() + "\r\n";
            Ret += "      Temperature                   : " + V3Raw.WstTemp.ToString() + "\r\n";

            return Ret;
        }
        //********************************************************
        public override string VendorSMARTStdLogOut()
        {
            // Short summary using only the whole-hour part of power-on time.
            string Ret = "";

            Ret += "      Power on hours                : " + V3Raw.PorHrs1.ToString() + "\r\n";
            Ret += "      Power cycle count             : " + V3Raw.PwcycleCnt.ToString() + "\r\n";
            Ret += "      Start/stop count              : " + V3Raw.StstopCnt.ToString() + "\r\n";
            Ret += "      Load count                    : " + V3Raw.LoadUnloadCnt.ToString() + "\r\n";
            Ret += "      CRC error count               : " + V3Raw.TotalCRCErr.ToString() + "\r\n";
            // Both temperatures are cast to short here, so values above 32767 print as negatives.
            Ret += "      Highest Temperature (deg)     : " + ((short)V3Raw.HighestTemp).ToString() + "\r\n";
            Ret += "      Lowest Temperature (deg)      : " + ((short)V3Raw.LowestTemp).ToString() + "\r\n";
            return Ret;
        }
        //********************************************************
        public override object GetDecodedData()
        {
            // Stores the parsed record in the shared DecodedData field, so later calls to the base
            // getter also see it; before any decode this is null.
            DecodedData = V3Raw;
            return this.DecodedData;
        }

        /// <summary>
        /// Writes by index into an existing list. Each of the 16 slots must already exist, or the
        /// indexer throws ArgumentOutOfRangeException. The boxed values keep their own types (uint,
        /// ushort or ulong), so readers of the list must not assume one numeric type.
        /// </summary>
        public override void GetCSVData(ref ArrayList CSVData)
        {
            CSVData[(int)eCSVSMARTAttr.PwronHr] = V3Raw.PorHrs1;
            CSVData[(int)eCSVSMARTAttr.LoadunloadHr] = V3Raw.Loadedhours1;
            CSVData[(int)eCSVSMARTAttr.SpupCnt] = (ulong)V3Raw.SpinUpCntinPart;
            CSVData[(int)eCSVSMARTAttr.PwrCycCnt] = V3Raw.PwcycleCnt;
            CSVData[(int)eCSVSMARTAttr.StStCnt] = V3Raw.StstopCnt;
            CSVData[(int)eCSVSMARTAttr.LdUnldCnt] = V3Raw.LoadUnloadCnt;
            // The two ushort elements are added as int before widening, so the sum cannot wrap;
            // index 2 is not included.
            CSVData[(int)eCSVSMARTAttr.LdRetyCnt] = (ulong)(V3Raw.TotalLoadRetry[0] + V3Raw.TotalLoadRetry[1]);
            CSVData[(int)eCSVSMARTAttr.PwofRetCnt] = V3Raw.PwOffRet;
            CSVData[(int)eCSVSMARTAttr.EmLdCnt] = V3Raw.EmuLoadCnt;
            // Columns with no source field in this layout are filled with zero so every slot holds
            // a value.
            CSVData[(int)eCSVSMARTAttr.IDDErrCnt] = (ushort)0;
            CSVData[(int)eCSVSMARTAttr.PushOutCnt] = V3Raw.PushouterCnt;
            CSVData[(int)eCSVSMARTAttr.UMDMACRCCnt] = V3Raw.TotalCRCErr;
            CSVData[(int)eCSVSMARTAttr.FlyHiStCnt] = (ulong)0;
            CSVData[(int)eCSVSMARTAttr.HighTemp] = V3Raw.HighestTemp;
            CSVData[(int)eCSVSMARTAttr.LowTemp] = V3Raw.LowestTemp;
            CSVData[(int)eCSVSMARTAttr.VibMon] = (ulong)0;
        }
        /// <summary>
        /// Index 0 gets whole hours and index 1 the sub-hour count in tenths of a second, matching
        /// how VendorSMARTOut splits them.
        /// </summary>
        public override void SetPowerOnHours()
        {
            this.PowerOnHours[0] = V3Raw.PorHrs1;
            this.PowerOnHours[1] = V3Raw.PorHrs2;
        }
    }
}
