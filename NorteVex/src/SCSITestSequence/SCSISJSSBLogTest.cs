using System;
using System.Collections;
using System.IO;
using System.Text;
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;
using NorteVex.SCSISJEventTypes;

namespace NorteVex.SCSITestSequence
{
    /// <summary>
    /// SSB log of the SJ drives (SATA_JASPER), the counterpart of SCSIQualenixSSBLogTest. The drive
    /// hands out its two logs through LOG DUMP (E6h), parameter pointer 1 the media log and 2 the
    /// event log. A dump starts with an 8-byte header: bytes 0-1 the entry count, 2-3 the entry
    /// size (big-endian), bit 0 of byte 4 set when the log holds a snapshot the drive saved at a
    /// failure. The 32-byte entries follow: the power-on count in 50 ms units (4 bytes, little-
    /// endian), the UEC (2 bytes), the temperature, the log type in the low and the log version in
    /// the high nibble of byte 7, then the event data that the SCSISJEventTypes classes decode. A
    /// media entry gives its sense data through its UEC and UECtoSense.txt.
    /// </summary>
    public class SCSISJSSBLogTest : SCSISJTests
    {
        public const byte LOG_MEDIA = 1;
        public const byte LOG_EVENT = 2;
        const int HEADER_LEN = 8;
        const int ENTRY_LEN = 32;
        /// <summary>READ LONG asks for the block plus this many ECC bytes, as SCSISeqReadLongSpc does.</summary>
        const uint ECC_LEN = 44;

        public long m_lngRDMTotal = 0;
        public long m_lngRHETotal = 0;
        public long m_lngWHETotal = 0;
        public long m_lngRRETotal = 0;
        public long m_lngWRETotal = 0;
        public long m_lngSHETotal = 0;
        public long m_lngSRETotal = 0;
        public long m_lngHWETotal = 0;
        public bool bIsFoundSnapShot = false;

        private SenseTable m_uecTable = new SenseTable();

        public SCSISJSSBLogTest(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            InitParam();
            SetSenseTable(ref m_uecTable, "UECtoSense.txt");
        }

        public SCSISJSSBLogTest(HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
            SetSenseTable(ref m_uecTable, "UECtoSense.txt");
        }

        /// <summary>
        /// Reads both logs and appends their entries. Returns 0, SSBLogErrCode.FMT_INVALID_COMMAND
        /// when the drive rejects LOG DUMP, FMT_FORMAT_DATA when its log area holds format data,
        /// else the ASPI status of the failed command.
        /// </summary>
        public int GetSSBLogData(ref ArrayList ssbEntrys)
        {
            LogDump cmd = new LogDump(m_aiTest, m_piSCSI);
            bIsFoundSnapShot = false;

            for (byte id = LOG_MEDIA; id <= LOG_EVENT; id++)
            {
                int rtn = cmd.IssueCommand(id, HEADER_LEN);
                if (rtn != 0) return GetFailure(cmd, rtn);
                int count = (cmd.m_byBuff[0] << 8) | cmd.m_byBuff[1];
                int size = (cmd.m_byBuff[2] << 8) | cmd.m_byBuff[3];
                if ((cmd.m_byBuff[4] & 0x01) != 0) bIsFoundSnapShot = true;
                if (count > 0)
                {
                    rtn = cmd.IssueCommand(id, HEADER_LEN + count * size);
                    if (rtn != 0) return GetFailure(cmd, rtn);
                    for (int i = 0; i < count; i++)
                    {
                        ssbEntrys.Add(DecodeEntry(id, cmd.m_byBuff, HEADER_LEN + i * size));
                    }
                }
                m_Progress += 0.45;
            }
            GetSSBSummary(ssbEntrys);
            m_Progress = 1;
            return 0;
        }

        private int GetFailure(LogDump cmd, int rtn)
        {
            cmd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
            byte key = cmd.GetSenseKey();
            if (key == 0x05)
                return (int)SSBLogErrCode.FMT_INVALID_COMMAND;
            if (cmd.GetSenseCode() == 0x31 || (key == 0x02 && cmd.GetSenseCode() == 0x04 && cmd.GetSenseQualifier() == 0x04))
                return (int)SSBLogErrCode.FMT_FORMAT_DATA;
            return rtn;
        }

        private SSBLogEntry DecodeEntry(byte id, byte[] buf, int off)
        {
            SSBLogEntry entry = new SSBLogEntry();
            entry.m_ID = id;
            entry.m_SSBLogHeader = new SSBLogHeader();
            entry.m_SSBLogHeader.POHCount = (uint)(buf[off] | buf[off + 1] << 8 | buf[off + 2] << 16 | buf[off + 3] << 24);
            entry.m_SSBLogHeader.UEC = (ushort)(buf[off + 4] | buf[off + 5] << 8);
            entry.m_SSBLogHeader.Temperature = buf[off + 6];
            entry.m_SSBLogHeader.LogType = (byte)(buf[off + 7] & 0x0F);
            entry.m_SSBLogHeader.LogVer = (byte)(buf[off + 7] >> 4);
            // Milliseconds since power on.
            entry.m_CurrentTime = (ulong)entry.m_SSBLogHeader.POHCount * 50;
            entry.m_SSBLogData = CreateEventClass(id, entry.m_SSBLogHeader.LogType);
            entry.m_SSBLogData.Reset();
            entry.m_SSBLogData.SetValue(buf, off);
            return entry;
        }

        /// <summary>The 32 bytes of an entry as the drive stores them; DecodeEntry reads them back.</summary>
        private byte[] EncodeEntry(SSBLogEntry entry)
        {
            byte[] buf = entry.m_SSBLogData.GetByteData();
            SSBLogHeader h = entry.m_SSBLogHeader;
            for (int i = 0; i < 4; i++) buf[i] = (byte)(h.POHCount >> (i * 8));
            buf[4] = (byte)h.UEC;
            buf[5] = (byte)(h.UEC >> 8);
            buf[6] = h.Temperature;
            buf[7] = (byte)((h.LogVer << 4) | (h.LogType & 0x0F));
            return buf;
        }

        private SCSISJEventClass CreateEventClass(byte id, byte type)
        {
            if (id == LOG_MEDIA)
            {
                switch (type)
                {
                    case 0: return new NomalMediaTypeClass();
                    case 1: return new ReassignLogClass();
                    case 2: return new PFAMediaClass();
                }
                return new NomalEventClass();
            }
            switch (type)
            {
                case 1: return new FormalEventClass();
                case 2: return new DownloadEventClass_0();
                case 3: return new DownloadEventClass_1();
                case 4: return new UserDefEventClass();
                case 5: return new ModeSelEventClass();
                case 6: return new SenseEventClass();
                case 7: return new StartStopClass();
                case 8: return new SafeEventClass();
                case 9: return new HardwareErrorClass();
            }
            return new NomalEventClass();
        }

        /// <summary>
        /// Sense key and code of an entry: a media entry's from its UEC, a sense event's own, 4 for
        /// a hardware error. False for entries that carry none.
        /// </summary>
        private bool GetEntrySense(SSBLogEntry entry, ref byte key, ref byte code)
        {
            if (entry.m_SSBLogData is NomalMediaTypeClass)
            {
                string strUEC = entry.m_SSBLogHeader.UEC.ToString("X4");
                foreach (SenseEntry se in m_uecTable)
                {
                    if (se.m_strMsg == strUEC)
                    {
                        key = se.m_bKey;
                        code = se.m_bCode;
                        return true;
                    }
                }
                return false;
            }
            if (entry.m_SSBLogData is SenseEventClass)
            {
                key = (byte)(((SenseEventClass)entry.m_SSBLogData).SenseKey & 0x0F);
                code = ((SenseEventClass)entry.m_SSBLogData).SenseCode;
                return true;
            }
            if (entry.m_SSBLogData is HardwareErrorClass)
            {
                key = 0x04;
                code = 0;
                return true;
            }
            return false;
        }

        /// <summary>The kinds of error the totals count.</summary>
        private enum SSBError { None, RHE, WHE, SHE, HWE, RRE, WRE, SRE }

        /// <summary>
        /// Read, write or seek error, hard (key 3) or recovered (key 1), or a hardware error
        /// (key 4); None when it is none of them.
        /// </summary>
        private SSBError GetError(SSBLogEntry entry)
        {
            byte key = 0, code = 0;
            if (!GetEntrySense(entry, ref key, ref code)) return SSBError.None;
            bool read = code == 0x11 || code == 0x13 || code == 0x16 || code == 0x17 || code == 0x18;
            bool write = code == 0x03 || code == 0x0C;
            bool seek = code == 0x02 || code == 0x15;
            if (key == 0x04) return SSBError.HWE;
            if (key == 0x03)
                return read ? SSBError.RHE : write ? SSBError.WHE : seek ? SSBError.SHE : SSBError.None;
            if (key == 0x01)
                return read ? SSBError.RRE : write ? SSBError.WRE : seek ? SSBError.SRE : SSBError.None;
            return SSBError.None;
        }

        /// <summary>Counts the totals of the whole list afresh.</summary>
        private void GetSSBSummary(ArrayList ssbEntrys)
        {
            m_lngRDMTotal = m_lngRHETotal = m_lngWHETotal = m_lngRRETotal = 0;
            m_lngWRETotal = m_lngSHETotal = m_lngSRETotal = m_lngHWETotal = 0;
            foreach (SSBLogEntry entry in ssbEntrys)
            {
                if (entry.m_SSBLogData is ReassignLogClass)
                {
                    m_lngRDMTotal++;
                    continue;
                }
                switch (GetError(entry))
                {
                    case SSBError.RHE: m_lngRHETotal++; break;
                    case SSBError.WHE: m_lngWHETotal++; break;
                    case SSBError.SHE: m_lngSHETotal++; break;
                    case SSBError.HWE: m_lngHWETotal++; break;
                    case SSBError.RRE: m_lngRRETotal++; break;
                    case SSBError.WRE: m_lngWRETotal++; break;
                    case SSBError.SRE: m_lngSRETotal++; break;
                }
            }
        }

        /// <summary>
        /// The LBAs of the read hard errors of the media log, each once, in log order. An entry
        /// whose command opcode is FFh was not logged by a host command and has no LBA.
        /// </summary>
        private ArrayList GetRHELBAList(ArrayList ssbEntrys)
        {
            ArrayList lbas = new ArrayList();
            foreach (SSBLogEntry entry in ssbEntrys)
            {
                NomalMediaTypeClass media = entry.m_SSBLogData as NomalMediaTypeClass;
                if (media != null && media.ScsiOpCode != 0xFF && GetError(entry) == SSBError.RHE
                    && !lbas.Contains(media.LBA))
                {
                    lbas.Add(media.LBA);
                }
            }
            return lbas;
        }

        /// <summary>
        /// Reads each read-hard-error LBA long (data and ECC) and adds the buffers to
        /// alBufferRdLong; stops at the first READ LONG that fails.
        /// </summary>
        public void ErrorPositionReadLong(ArrayList ssbEntrys, ArrayList alBufferRdLong)
        {
            uint uiBps = 512;
            ModeSense ms = new ModeSense(m_aiTest, m_piSCSI);
            // Block length: bytes 9-11 of the mode parameter block descriptor.
            if (ms.IssueCommand(3, 0, 0xFF) == 0)
                uiBps = ((uint)ms.m_byBuff[9] << 16) + ((uint)ms.m_byBuff[10] << 8) + ms.m_byBuff[11];

            foreach (uint lba in GetRHELBAList(ssbEntrys))
            {
                ReadLong rl = new ReadLong(m_aiTest, m_piSCSI);
                if (rl.IssueCommand(lba, uiBps + ECC_LEN) != 0)
                {
                    rl.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                    break;
                }
                alBufferRdLong.Add(rl.m_byBuff);
            }
        }

        /// <summary>
        /// The errors of the log as event records for the CSV log (btFlg the EventListType), and the
        /// position of the latest read hard error.
        /// </summary>
        public void ConvertEventList(ref ArrayList ssbEntrys, ref ArrayList alEventList, ref CHSRecord latestRHE)
        {
            uint latestPOH = 0;
            foreach (SSBLogEntry entry in ssbEntrys)
            {
                NomalMediaTypeClass media = entry.m_SSBLogData as NomalMediaTypeClass;
                SSBError err = GetError(entry);
                if (media == null || err == SSBError.None || err == SSBError.HWE) continue;
                CHSRecord rec = new CHSRecord(media.Cylinder, media.Head, media.Sector);
                rec.ulLBA = media.LBA;
                switch (err)
                {
                    case SSBError.RHE: rec.btFlg = (byte)EventListType.Read_Hard_Error; break;
                    case SSBError.RRE: rec.btFlg = (byte)EventListType.Read_Recoverd_Error; break;
                    case SSBError.WHE: rec.btFlg = (byte)EventListType.Write_Hard_Error; break;
                    case SSBError.WRE: rec.btFlg = (byte)EventListType.Write_Recoverd_Error; break;
                    default: rec.btFlg = (byte)EventListType.Seek_Error; break;
                }
                alEventList.Add(rec);
                if (err == SSBError.RHE && (latestRHE == null || entry.m_SSBLogHeader.POHCount >= latestPOH))
                {
                    latestRHE = rec;
                    latestPOH = entry.m_SSBLogHeader.POHCount;
                }
            }
        }

        /// <summary>Positions of the media errors (key 3) and reassigned sectors, for the scratch check.</summary>
        public void GetSSBLogCHSRec(ref ArrayList alCHSRec)
        {
            ArrayList entries = new ArrayList();
            if (GetSSBLogData(ref entries) != 0) return;
            foreach (SSBLogEntry entry in entries)
            {
                NomalMediaTypeClass media = entry.m_SSBLogData as NomalMediaTypeClass;
                ReassignLogClass reassign = entry.m_SSBLogData as ReassignLogClass;
                byte key = 0, code = 0;
                if (media != null && GetEntrySense(entry, ref key, ref code) && key == 0x03)
                {
                    CHSRecord rec = new CHSRecord(media.Cylinder, media.Head, media.Sector);
                    rec.ulLBA = media.LBA;
                    alCHSRec.Add(rec);
                }
                else if (reassign != null)
                {
                    CHSRecord rec = new CHSRecord(reassign.SourceCylinder, reassign.SourceHead, reassign.SourceSector);
                    rec.ulLBA = reassign.SourceLBA;
                    alCHSRec.Add(rec);
                }
            }
        }

        public void GetSSBLogText(uint sts, ref ArrayList ssbEntrys, ArrayList alBufferRdLong, ref StringBuilder txtLog, bool bSnapShot)
        {
            if (sts == (uint)SSBLogErrCode.FMT_FORMAT_DATA)
            {
                txtLog.Append("      SSB Log area holds format data.\r\n");
                return;
            }
            if (sts == (uint)SSBLogErrCode.FMT_INVALID_COMMAND)
            {
                txtLog.Append("      Not Supported with this drive.\r\n");
                return;
            }
            if (sts != 0)
            {
                txtLog.Append("      Check Log Dump Command Failure.\r\n");
                return;
            }
            GetSSBSummary(ssbEntrys);
            txtLog.Append("    ---- Summary of SSB Log ----\r\n");
            txtLog.Append("    --------------------------------------------------------------------------\r\n");
            txtLog.Append("        Total Event : " + ssbEntrys.Count + "\r\n");
            txtLog.Append("        Total RDM   : " + m_lngRDMTotal + "\r\n");
            txtLog.Append("        Total RHE   : " + m_lngRHETotal + "\r\n");
            txtLog.Append("        Total WHE   : " + m_lngWHETotal + "\r\n");
            txtLog.Append("        Total SHE   : " + m_lngSHETotal + "\r\n");
            txtLog.Append("        Total HWE   : " + m_lngHWETotal + "\r\n");
            txtLog.Append("        Total RRE   : " + m_lngRRETotal + "\r\n");
            txtLog.Append("        Total WRE   : " + m_lngWRETotal + "\r\n");
            txtLog.Append("        Total SRE   : " + m_lngSRETotal + "\r\n");
            if (bSnapShot)
            {
                txtLog.Append("        Snapshot    : Found\r\n");
            }
            txtLog.Append("\r\n");
            txtLog.Append("    --------------------------------------------------------------------------\r\n");
            txtLog.Append("         POH        UEC   TMP ID TY  Event Data\r\n");
            txtLog.Append("    --------------------------------------------------------------------------\r\n");
            foreach (SSBLogEntry entry in ssbEntrys)
            {
                byte[] data = entry.m_SSBLogData.GetByteData();
                txtLog.Append("    " + entry.m_SSBLogHeader.GetLogText() + entry.m_ID.ToString("X2") + " "
                    + entry.m_SSBLogHeader.LogType.ToString("X2") + " ");
                for (int i = HEADER_LEN; i < ENTRY_LEN; i++)
                {
                    txtLog.Append(data[i].ToString("X2"));
                }
                txtLog.Append("\r\n");
            }
            ArrayList lbas = GetRHELBAList(ssbEntrys);
            for (int i = 0; i < alBufferRdLong.Count && i < lbas.Count; i++)
            {
                txtLog.Append("\r\n");
                txtLog.Append("--------    Read Long - LBA : " + ((uint)lbas[i]).ToString("X8") + "h    -----------------------\r\n");
                txtLog.Append(GetDump512((byte[])alBufferRdLong[i]));
            }
        }

        /// <summary>
        /// Record 0xF252 (MassProdErrCode.SSBLOG): the step result, the snapshot flag, the entries as
        /// the drive stores them (with their log id), then the READ LONG buffers.
        /// </summary>
        public void SaveBinaryLog(ref ArrayList ssbEntrys, ref StepResultStruct srResult, ArrayList alBufferRdLong, bool bSnapShot)
        {
            BinaryLogFile blFile = new BinaryLogFile();
            FileStream fs = (FileStream)blFile.Open(m_Hddinfo, m_piSCSI.bPortNum, true);
            long start = fs.Position;
            uint uiHead = 16 + 2 + 1 + 8 + 8 + 1 + 1;

            blFile.SaveLogHeader(0, (uint)MassProdErrCode.SSBLOG, 0, uiHead, fs);
            blFile.WriteUInt16((ushort)srResult.ErrCode, fs);
            blFile.WriteByte(srResult.TestStopFlag, fs);
            blFile.WriteDateTime(srResult.TestStartTime, fs);
            blFile.WriteDateTime(srResult.TestEndTime, fs);
            blFile.WriteByte(m_Status, fs);
            blFile.WriteBool(bSnapShot, fs);
            blFile.WriteUInt32((uint)ssbEntrys.Count, fs);
            foreach (SSBLogEntry entry in ssbEntrys)
            {
                blFile.WriteByte(entry.m_ID, fs);
                blFile.WriteBuffer(EncodeEntry(entry), fs);
            }
            blFile.WriteUInt32((uint)alBufferRdLong.Count, fs);
            foreach (byte[] buf in alBufferRdLong)
            {
                blFile.WriteUInt32((uint)buf.Length, fs);
                blFile.WriteBuffer(buf, fs);
            }
            blFile.SaveLogHeaderUpDate((uint)(fs.Position - start), (uint)MassProdErrCode.SSBLOG, 0, uiHead, fs);
            fs.Close();
        }

        /// <summary>Reads a record that SaveBinaryLog wrote; returns 1 and reads nothing when it is cut short.</summary>
        public uint DecodeBinFile(ref ArrayList ssbEntrys, ref StepResultStruct srResult, FileStream fs,
                                  uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig,
                                  ArrayList alBufferRdLong, ref bool bSnapShot)
        {
            BinaryLogFile blFile = new BinaryLogFile();
            if (fs.Length - fs.Position < uiSizeAll)
            {
                return 1;
            }
            srResult.ErrCode = blFile.ReadUInt16(fs);
            srResult.TestStopFlag = blFile.ReadByte(fs);
            srResult.TestStartTime = blFile.ReadDateTime(fs);
            srResult.TestEndTime = blFile.ReadDateTime(fs);
            m_Status = blFile.ReadByte(fs);
            bSnapShot = blFile.ReadBool(fs);
            uint count = blFile.ReadUInt32(fs);
            for (uint i = 0; i < count; i++)
            {
                byte id = blFile.ReadByte(fs);
                ssbEntrys.Add(DecodeEntry(id, blFile.ReadBytes(ENTRY_LEN, fs), 0));
            }
            count = blFile.ReadUInt32(fs);
            for (uint i = 0; i < count; i++)
            {
                alBufferRdLong.Add(blFile.ReadBytes((int)blFile.ReadUInt32(fs), fs));
            }
            return 0;
        }
    }
}
