// Emulated ATA channel and ATA drive of the rack (stand-in for the disks on the PCI cards). The
// drive has the task-file registers, BSY/DRDY/DRQ/ERR and the data port as the ATA standard has
// them, 28- and 48-bit LBA (and CHS), soft reset, PIO and bus-master DMA data, and keeps its
// sectors in a sparse image file. It runs the standard commands that VelviBex issues on the image
// and on state it keeps (SMART attributes, thresholds, logs and self-test, security, DCO, SET MAX,
// microcode, buffer, READ/WRITE LONG with ECC, WRITE UNCORRECTABLE, READ STREAM EXT, the WRITE
// SAME of ATA-1, standby and idle), the 84h/85h long forms, and the vendor commands of
// AtaVendor.cs and AtaQualenix.cs; any other command is aborted (ERR + ABRT), as a drive aborts
// one it does not support.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Stubs
{
    public class AtaChannel
    {
        public readonly AtaDrive[] Drives = new AtaDrive[2];
        byte devCtl, dh;

        /// <summary>The bus-master DMA area; DmaRun is set while the engine moves data.</summary>
        public byte[] DmaArea;
        public bool DmaRun;

        AtaDrive Selected { get { return Drives[(dh >> 4) & 1]; } }

        /// <summary>Register 0-7: command block; 8: alternate status / device control.</summary>
        public uint Read(int reg, int size)
        {
            lock (this)
            {
                AtaDrive d = Selected;
                // With no device the bus floats (7Fh, DD7 pulled down); device 0 answers 00h for an
                // absent device 1.
                if (d == null) return Drives[0] == null && Drives[1] == null ? 0x7Fu : reg == 6 ? dh : 0u;
                if (reg == 0) return d.ReadData();
                return d.ReadReg(reg == 8 ? 7 : reg, (devCtl & 0x80) != 0);
            }
        }

        public void Write(int reg, uint v)
        {
            lock (this)
            {
                if (reg == 8)
                {
                    bool was = (devCtl & 4) != 0, now = (v & 4) != 0;
                    devCtl = (byte)v;
                    if (now != was)
                    {
                        foreach (AtaDrive d in Drives) if (d != null) d.SoftReset(now);
                        dh = 0;
                    }
                    return;
                }
                if (reg == 0) { if (Selected != null) Selected.WriteData(v); return; }
                devCtl &= 0x7F;                          // a command block write clears HOB
                if (reg == 6) dh = (byte)v;
                if (reg == 7) { if (Selected != null) Selected.Command((byte)v); return; }
                foreach (AtaDrive d in Drives) if (d != null) d.WriteReg(reg, (byte)v);
            }
        }
    }

    public partial class AtaDrive
    {
        const byte DRDY = 0x40, DSC = 0x10, DRQ = 0x08, ERR = 0x01, BSY = 0x80;
        const byte ABRT = 0x04, IDNF = 0x10, UNC = 0x40;
        const int Heads = 16, Spt = 63, EccBytes = 4;

        internal AtaChannel Bus;
        readonly string model, serial, firmware;
        readonly FileStream img;
        ulong factory, native, max;                     // capacity in sectors: built, after DCO, after SET MAX
        readonly HashSet<ulong> unc = new HashSet<ulong>(), defects = new HashSet<ulong>(), pending = new HashSet<ulong>();

        // task file: 0 features/error, 1 count, 2 LBA low, 3 LBA mid, 4 LBA high; prev = the HOB bytes
        readonly byte[] cur = new byte[5], prev = new byte[5];
        byte dev, status = DRDY | DSC, error = 1, lastCmd;

        // PIO data phase
        byte[] buf;
        int pos, end, byteFrom;
        bool outward;
        Action<int> onSector;
        Action done;

        // kept state
        bool standby, smartOn = true, writeCache = true, lookAhead = true;
        byte xfer = 0x45, dcoUdma = 0x3F, dcoMwdma = 0x07;        // transfer mode as SET FEATURES 03h codes it
        bool dcoFrozen;
        readonly byte[] rwBuffer = new byte[512];
        byte[] microcode = new byte[0];
        byte[] userPw, masterPw = Encoding.ASCII.GetBytes(new string(' ', 32));
        bool secEnabled, frozen, maxLevel, erasePrepared;
        int tries = 5;

        // SMART
        readonly DateTime poweredOn = DateTime.Now;
        long lbasRead, lbasWritten;
        int readErrors, reallocated, reallocEvents, offlineUnc, startStop = 1;
        readonly Dictionary<byte, byte> worst = new Dictionary<byte, byte>();
        byte offlineStatus, selfSub, selfStatus;
        DateTime selfStart, selfEnd;
        bool selfRunning;
        ulong selfFail;
        readonly List<byte[]> selfLog = new List<byte[]>();   // 26-byte extended descriptors
        readonly List<byte[]> cmdHist = new List<byte[]>();   // last five 18-byte command structures
        readonly List<byte[]> errLog = new List<byte[]>();    // 124-byte extended error structures
        readonly Dictionary<int, byte[]> hostLogs = new Dictionary<int, byte[]>();
        readonly Dictionary<ulong, byte[]> reserved = new Dictionary<ulong, byte[]>();

        internal AtaDrive(Dictionary<string, string> k, string rackDir)
        {
            model = k["Model"]; serial = k["Serial"]; firmware = k["Firmware"];
            factory = native = max = Convert.ToUInt64(k["Sectors"]);
            string v;
            if (k.TryGetValue("Uncorrectable", out v))
                foreach (string s in v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    unc.Add(Convert.ToUInt64(s.Trim()));
                    defects.Add(Convert.ToUInt64(s.Trim()));
                }
            string path = Path.Combine(rackDir, k["Image"]);
            img = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            if (img.Length < (long)factory * 512) img.SetLength((long)factory * 512);   // sparse: holes until written
            hostLogs[9] = new byte[512];
            VendorInit(k);
        }

        internal void Close() { img.Dispose(); }

        uint Hours { get { return (uint)(DateTime.Now - poweredOn).TotalHours; } }
        uint Millis { get { return (uint)(DateTime.Now - poweredOn).TotalMilliseconds; } }

        // ---- registers ----

        internal uint ReadReg(int reg, bool hob)
        {
            Tick();
            switch (reg)
            {
                case 1: return hob ? prev[0] : error;
                case 6: return dev;
                case 7: return status;
                default: return hob ? prev[reg - 1] : cur[reg - 1];
            }
        }

        internal void WriteReg(int reg, byte v)
        {
            if (reg == 6) { dev = v; return; }
            prev[reg - 1] = cur[reg - 1];
            cur[reg - 1] = v;
        }

        internal uint ReadData()
        {
            if ((status & DRQ) == 0 || outward || buf == null) return dataLatch;
            uint w = buf[pos++];
            if (pos <= byteFrom && pos < end) w |= (uint)buf[pos++] << 8;
            if (pos >= end) Finish();
            return w;
        }

        internal void WriteData(uint v)
        {
            if ((status & DRQ) == 0 || !outward || buf == null) { if ((status & DRQ) == 0) dataLatch = (ushort)v; return; }
            buf[pos++] = (byte)v;
            if (pos <= byteFrom && pos < end) buf[pos++] = (byte)(v >> 8);
            if (onSector != null && pos % 512 == 0 && pos <= byteFrom) onSector(pos / 512 - 1);
            if (pos >= end) Finish();
        }

        void Finish()
        {
            Action d = done;
            byte[] was = buf;
            done = null; onSector = null;
            if (d != null) d(); else Ok();
            if (buf == was) buf = null;                 // unless its end opened the next phase
        }

        internal void SoftReset(bool asserted)
        {
            buf = null; done = null; onSector = null;
            if (asserted) { status = BSY; return; }
            if (selfRunning && selfSub != 0) EndSelfTest(0x20);
            erasePrepared = false; lastCmd = 0;
            engMode = nativeMode = false; upCyl = upSct = 0;
            Signature();
        }

        void Signature()
        {
            cur[1] = 1; cur[2] = 1; cur[3] = 0; cur[4] = 0; dev = 0;
            error = 1;                                  // diagnostics passed
            status = DRDY | DSC;
        }

        void Ok() { status = DRDY | DSC; error = 0; Array.Copy(prev, donePrev, 5); }

        void Abort() { Fail(ABRT, false); }

        void Fail(byte err, bool log)
        {
            status = DRDY | DSC | ERR;
            error = err;
            Array.Copy(prev, donePrev, 5);
            if (err != ABRT) { errCode = err; errLba = Lba(Ext(lastCmd) || (lastCmd == 0x80 || lastCmd == 0x82) && (dev & 0x40) == 0); }
            if (!log) return;
            var e = new byte[124];
            for (int i = 0; i < cmdHist.Count; i++) Array.Copy(cmdHist[i], 0, e, (5 - cmdHist.Count + i) * 18, 18);
            int x = 90;
            e[x + 1] = error; e[x + 2] = cur[1]; e[x + 3] = prev[1];
            for (int i = 0; i < 3; i++) { e[x + 4 + 2 * i] = cur[2 + i]; e[x + 5 + 2 * i] = prev[2 + i]; }
            e[x + 10] = dev; e[x + 11] = status; e[x + 31] = 0x03;
            e[x + 32] = (byte)Hours; e[x + 33] = (byte)(Hours >> 8);
            errLog.Add(e);
        }

        void DataIn(byte[] data, int len, Action fin)
        {
            buf = data; pos = 0; end = len; byteFrom = len; outward = false; done = fin;
            if (len == 0) Finish(); else status = DRDY | DSC | DRQ;
        }

        void DataOut(int len, Action<int> sector, Action fin)
        {
            buf = new byte[len]; pos = 0; end = len; byteFrom = len; outward = true; onSector = sector; done = fin;
            status = DRDY | DSC | DRQ;
        }

        // ---- addressing ----

        bool Ext(byte c) { return c == 0x24 || c == 0x25 || c == 0x27 || c == 0x2F || c == 0x34 || c == 0x35 || c == 0x37 || c == 0x3F || c == 0x42 || c == 0x45 || c == 0x84 || c == 0x85 || c == 0x2B; }

        ulong Lba(bool ext)
        {
            if (ext) return cur[2] | (ulong)cur[3] << 8 | (ulong)cur[4] << 16 | (ulong)prev[2] << 24 | (ulong)prev[3] << 32 | (ulong)prev[4] << 40;
            if ((dev & 0x40) != 0) return cur[2] | (ulong)cur[3] << 8 | (ulong)cur[4] << 16 | (ulong)(dev & 0x0F) << 24;
            ulong cyl = cur[3] | (ulong)cur[4] << 8;
            return (cyl * Heads + (ulong)(dev & 0x0F)) * Spt + cur[2] - 1;
        }

        int Count(bool ext)
        {
            if (ext) { int n = prev[1] << 8 | cur[1]; return n == 0 ? 65536 : n; }
            return cur[1] == 0 ? 256 : cur[1];
        }

        void SetLba(ulong lba, bool ext)
        {
            if (ext || (dev & 0x40) != 0)
            {
                cur[2] = (byte)lba; cur[3] = (byte)(lba >> 8); cur[4] = (byte)(lba >> 16);
                prev[2] = (byte)(lba >> 24); prev[3] = (byte)(lba >> 32); prev[4] = (byte)(lba >> 40);
                if (!ext) dev = (byte)((dev & 0xF0) | (byte)((lba >> 24) & 0x0F));
                return;
            }
            ulong cyl = lba / (Heads * Spt);
            cur[2] = (byte)(lba % Spt + 1); cur[3] = (byte)cyl; cur[4] = (byte)(cyl >> 8);
            dev = (byte)((dev & 0xF0) | (byte)(lba / Spt % Heads));
        }

        ulong Limit(bool ext) { return ext ? max : Math.Min(max, 0x0FFFFFFF); }

        // ---- image ----

        byte[] ReadImage(ulong lba, int n)
        {
            var b = new byte[n * 512];
            lock (img)
            {
                img.Position = (long)lba * 512;
                for (int r = 0, k; r < b.Length; r += k)
                    if ((k = img.Read(b, r, b.Length - r)) <= 0) break;
            }
            lbasRead += n;
            return b;
        }

        void WriteImage(ulong lba, byte[] src, int off)
        {
            lock (img)
            {
                img.Position = (long)lba * 512;
                img.Write(src, off, 512);
                img.Flush();
            }
            lbasWritten++;
            if (unc.Remove(lba))
            {
                pending.Remove(lba);
                // a media defect is reallocated to a spare; a sector made bad by WRITE LONG is just rewritten
                if (defects.Remove(lba)) { reallocated++; reallocEvents++; grown.Add(lba); glistRev++; }
            }
        }

        ulong FirstBad(ulong lba, int n)
        {
            ulong first = ulong.MaxValue;
            foreach (ulong u in unc) if (u >= lba && u < lba + (ulong)n && u < first) first = u;
            return first;
        }

        // ---- commands ----

        internal void Command(byte c)
        {
            if ((status & BSY) != 0) return;
            Tick();
            var h = new byte[18];
            h[1] = cur[0]; h[2] = prev[0]; h[3] = cur[1]; h[4] = prev[1];
            for (int i = 0; i < 3; i++) { h[5 + 2 * i] = cur[2 + i]; h[6 + 2 * i] = prev[2 + i]; }
            h[11] = dev; h[12] = c;
            BitConverter.GetBytes(Millis).CopyTo(h, 14);
            cmdHist.Add(h);
            if (cmdHist.Count > 5) cmdHist.RemoveAt(0);

            byte before = lastCmd;
            lastCmd = c;
            buf = null; done = null; onSector = null;
            bool ext = Ext(c);
            if (standby && IsMedia(c)) { standby = false; startStop++; }
            if (c != 0xF4) erasePrepared = false;
            if (spcMode == 3 && ReservedSectors(c, ext)) return;
            if (maLock == 5 && IsMedia(c)) { Abort(); return; }
            if (NativeMedia(c, ext)) return;

            switch (c)
            {
                case 0x20: case 0x24: case 0x2B: Read(ext, 0, Lba(ext), Count(ext)); break;
                case 0xC9: case 0x25: Read(ext, 1, Lba(ext), Count(ext)); break;
                case 0x40: case 0x42: Read(ext, 2, Lba(ext), Count(ext)); break;
                case 0x30: case 0x34: Write(ext, false, Lba(ext), Count(ext)); break;
                case 0xCA: case 0x35: Write(ext, true, Lba(ext), Count(ext)); break;
                case 0xE9: WriteSame(); break;
                case 0x22: case 0x84: ReadLong(ext); break;
                case 0x32: case 0x85: WriteLong(ext); break;
                case 0x45: WriteUncorrectable(); break;
                case 0x27: case 0xF8: SetLba(Math.Min(native, ext ? ulong.MaxValue : 0x10000000) - 1, ext); Ok(); break;
                case 0x37: case 0xF9: SetMax(ext, before); break;
                case 0x2F: ReadLog(cur[2], Count(true), cur[3] | prev[3] << 8, false); break;
                case 0x3F: WriteLog(cur[2], Count(true), cur[3] | prev[3] << 8); break;
                case 0x92: Microcode(); break;
                case 0x94: case 0x96: standby = true; Ok(); break;
                // IDLE IMMEDIATE completes without clearing standby, so the drive stays in standby
                // until the next media command; a real drive goes to idle on it.
                case 0x95: Ok(); break;
                case 0xB0: Smart(); break;
                case 0xB1: Dco(); break;
                case 0xE4: DataIn((byte[])rwBuffer.Clone(), 512, null); break;
                case 0xE8: DataOut(512, null, () => { Array.Copy(buf, rwBuffer, 512); Ok(); }); break;
                case 0xEC: DataIn(Identify(), 512, null); break;
                case 0xEF: SetFeatures(); break;
                case 0xF1: case 0xF2: case 0xF4: case 0xF6: Security(c); break;
                case 0xF3: if (frozen) Abort(); else { erasePrepared = true; Ok(); } break;
                // FREEZE LOCK freezes the drive here only while a user password is set; under the
                // ATA standard it also freezes a drive without one, after which SECURITY SET
                // PASSWORD aborts.
                case 0xF5: if (secEnabled) frozen = true; Ok(); break;
                default:
                    if ((c & 0xF0) == 0x10 || (c & 0xF0) == 0x70) { Seek(c); break; }
                    if (!Vendor(c)) Abort();
                    break;
            }
        }

        static bool IsMedia(byte c)
        {
            return c == 0x20 || c == 0x24 || c == 0x25 || c == 0xC9 || c == 0x40 || c == 0x42
                || c == 0x30 || c == 0x34 || c == 0x35 || c == 0xCA || c == 0x22 || c == 0x32
                || c == 0x84 || c == 0x85 || c == 0x45 || c == 0x2B || c == 0xE9 || (c & 0xF0) == 0x70;
        }

        void Seek(byte c)
        {
            if (c >= 0x70 && Lba(false) >= Limit(false)) { Fail(IDNF, true); return; }
            Ok();
        }

        // mode 0 PIO, 1 DMA, 2 verify
        void Read(bool ext, int mode, ulong lba, int n)
        {
            if (lba + (ulong)n > Limit(ext)) { SetLba(lba, ext); Fail(IDNF, true); return; }
            ulong bad = FirstBad(lba, n);
            int good = bad == ulong.MaxValue ? n : (int)(bad - lba);
            byte[] data = mode == 2 ? null : ReadImage(lba, good);
            Action fin = () =>
            {
                if (good == n) { Ok(); return; }
                SetLba(bad, ext);
                pending.Add(bad);
                readErrors++;
                Fail(UNC, true);
            };
            if (mode == 2 || good == 0) fin();
            else if (mode == 1) Dma(data, good, fin);
            else DataIn(data, good * 512, fin);
        }

        void Write(bool ext, bool dma, ulong lba, int n)
        {
            if (lba + (ulong)n > Limit(ext)) { SetLba(lba, ext); Fail(IDNF, true); return; }
            if (dma) Dma(null, n, () => { for (int k = 0; k < n && (k + 1) * 512 <= Bus.DmaArea.Length; k++) WriteImage(lba + (ulong)k, Bus.DmaArea, k * 512); Ok(); });
            else DataOut(n * 512, k => WriteImage(lba + (ulong)k, buf, k * 512), Ok);
        }

        /// <summary>Moves the data through the channel's bus-master area; without a started engine the
        /// transfer stays pending (DRQ) until a reset.</summary>
        void Dma(byte[] data, int sectors, Action fin)
        {
            if (!Bus.DmaRun || Bus.DmaArea == null) { status = DRDY | DSC | DRQ; return; }
            // The bus-master area is one flat buffer, not a PRD table. Read data past its length
            // is dropped and write sectors past it are not stored, yet the command still ends
            // without error; a real drive does not complete until every sector has moved.
            if (data != null) Array.Copy(data, Bus.DmaArea, Math.Min(sectors * 512, Bus.DmaArea.Length));
            fin();
        }

        static uint Crc(byte[] b, int off, int len)
        {
            uint c = 0xFFFFFFFF;
            for (int i = off; i < off + len; i++)
            {
                c ^= b[i];
                for (int j = 0; j < 8; j++) c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1));
            }
            return ~c;
        }

        // READ/WRITE LONG: one sector followed by its four ECC bytes, moved one byte per data-port access.
        void ReadLong(bool ext)
        {
            ulong lba = Lba(ext);
            if (cur[1] != 1) { Abort(); return; }
            if (lba >= Limit(ext)) { Fail(IDNF, true); return; }
            var data = new byte[512 + EccBytes];
            Array.Copy(ReadImage(lba, 1), data, 512);
            BitConverter.GetBytes(Crc(data, 0, 512)).CopyTo(data, 512);
            DataIn(data, data.Length, null);
            byteFrom = 512;
        }

        void WriteLong(bool ext)
        {
            ulong lba = Lba(ext);
            if (cur[1] != 1) { Abort(); return; }
            if (lba >= Limit(ext)) { Fail(IDNF, true); return; }
            DataOut(512 + EccBytes, null, () =>
            {
                byte[] b = buf;
                WriteImage(lba, b, 0);
                if (BitConverter.ToUInt32(b, 512) != Crc(b, 0, 512)) unc.Add(lba);
                Ok();
            });
            byteFrom = 512;
        }

        /// <summary>WRITE UNCORRECTABLE EXT: the sectors read back as uncorrectable until rewritten.</summary>
        void WriteUncorrectable()
        {
            if (cur[0] != 0x55 && cur[0] != 0x5A && cur[0] != 0xA5 && cur[0] != 0xAA) { Abort(); return; }
            ulong lba = Lba(true);
            int n = Count(true);
            if (lba + (ulong)n > max) { SetLba(lba, true); Fail(IDNF, true); return; }
            for (int k = 0; k < n; k++) unc.Add(lba + (ulong)k);
            Ok();
        }

        /// <summary>WRITE SAME (ATA-1): the one sector sent is written over the sectors addressed
        /// (FT 22h) or over all user sectors (DDh).</summary>
        void WriteSame()
        {
            if (cur[0] != 0x22 && cur[0] != 0xDD) { Abort(); return; }
            bool all = cur[0] == 0xDD;
            ulong lba = all ? 0 : Lba(true), n = all ? max : (ulong)Count(true);
            if (lba + n > max) { SetLba(lba, true); Fail(IDNF, true); return; }
            DataOut(512, null, () => { Fill(lba, n, buf); Ok(); });
        }

        /// <summary>Writes one sector's data over n sectors from lba (zeros over the whole image make
        /// it holes again); a media defect among them is reallocated.</summary>
        void Fill(ulong lba, ulong n, byte[] s)
        {
            var bad = new List<ulong>();
            foreach (ulong u in unc) if (u >= lba && u < lba + n) bad.Add(u);
            lock (img)
            {
                if (lba == 0 && n == factory && Array.TrueForAll(s, x => x == 0)) { img.SetLength(0); img.SetLength((long)n * 512); }
                else
                {
                    var b = new byte[256 * 512];
                    for (int i = 0; i < 256; i++) Array.Copy(s, 0, b, i * 512, 512);
                    img.Position = (long)lba * 512;
                    for (ulong k = 0; k < n; k += 256) img.Write(b, 0, (int)Math.Min(256, n - k) * 512);
                }
                img.Flush();
            }
            lbasWritten += (long)n - bad.Count;
            foreach (ulong u in bad) WriteImage(u, s, 0);
        }

        /// <summary>Vendor FEh A2h/A4h: reads or writes sectors of the reserved (system) area, which
        /// the drive keeps apart from the user sectors; addressed by LBA bits 0-27, counted by SC.</summary>
        void Reserved(bool write)
        {
            ReservedIO(cur[2] | (ulong)cur[3] << 8 | (ulong)cur[4] << 16 | (ulong)(dev & 0x0F) << 24, Count(false), write);
        }

        void ReservedIO(ulong at, int n, bool write)
        {
            if (at + (ulong)n > rsvEnd) { Fail(IDNF, false); return; }
            if (write)
            {
                DataOut(n * 512, k => { var b = new byte[512]; Array.Copy(buf, k * 512, b, 0, 512); reserved[at + (ulong)k] = b; }, Ok);
                return;
            }
            var data = new byte[n * 512];
            byte[] s;
            for (int k = 0; k < n; k++)
                if (reserved.TryGetValue(at + (ulong)k, out s)) Array.Copy(s, 0, data, k * 512, 512);
            DataIn(data, data.Length, null);
        }

        void SetMax(bool ext, byte before)
        {
            if (before != (ext ? 0x27 : 0xF8) || (!ext && cur[0] != 0)) { Abort(); return; }
            ulong top = Lba(ext) + 1;
            if (top > native) { Fail(IDNF, true); return; }
            max = top;
            Ok();
        }

        void Microcode()
        {
            int blocks = cur[2] << 8 | cur[1];
            if ((cur[0] != 0x01 && cur[0] != 0x07) || blocks == 0) { Abort(); return; }
            DataOut(blocks * 512, null, () => { microcode = (byte[])buf.Clone(); Ok(); });
        }

        void SetFeatures()
        {
            byte sc = cur[1];
            switch (cur[0])
            {
                case 0x02: writeCache = true; break;
                case 0x82: writeCache = false; break;
                case 0xAA: lookAhead = true; break;
                case 0x55: lookAhead = false; break;
                case 0x66: case 0xCC: break;
                case 0x10: case 0x90: if (sc < 1 || sc > 6) { Abort(); return; } break;
                case 0x03:
                    if (sc >> 3 == 1 && (sc & 7) <= 4 || sc <= 1) break;
                    if (sc >> 3 == 8 && (dcoUdma >> (sc & 7) & 1) != 0 || sc >> 3 == 4 && (dcoMwdma >> (sc & 7) & 1) != 0) { xfer = sc; break; }
                    Abort(); return;
                default: Abort(); return;
            }
            Ok();
        }

        // ---- IDENTIFY ----

        static void Str(ushort[] w, int at, int words, string s)
        {
            s = (s ?? "").PadRight(words * 2).Substring(0, words * 2);
            for (int i = 0; i < words; i++) w[at + i] = (ushort)(s[2 * i] << 8 | s[2 * i + 1]);
        }

        static byte[] Bytes(ushort[] w, bool checksum)
        {
            var b = new byte[512];
            for (int i = 0; i < 256; i++) { b[2 * i] = (byte)w[i]; b[2 * i + 1] = (byte)(w[i] >> 8); }
            if (!checksum) return b;
            b[510] = 0xA5;
            return Checksum(b);
        }

        byte[] Identify()
        {
            var w = new ushort[256];
            ulong cap28 = Math.Min(max, 0x0FFFFFFF);
            ushort cyl = (ushort)Math.Min(cap28 / (Heads * Spt), 16383);
            uint chs = (uint)cyl * Heads * Spt;
            w[0] = 0x0040; w[1] = cyl; w[2] = 0xC837; w[3] = Heads; w[6] = Spt;
            Str(w, 10, 10, serial); w[22] = EccBytes; Str(w, 23, 4, firmware); Str(w, 27, 20, model);
            Str(w, 152, 2, firmware.PadRight(8).Substring(8));      // the minor revision: what Firmware= has past 8 characters
            w[47] = 0x8000; w[49] = 0x0F00; w[50] = 0x4000; w[53] = 0x0007;
            w[54] = cyl; w[55] = Heads; w[56] = Spt; w[57] = (ushort)chs; w[58] = (ushort)(chs >> 16);
            w[60] = (ushort)cap28; w[61] = (ushort)(cap28 >> 16);
            w[63] = (ushort)(dcoMwdma | (xfer >> 3 == 4 ? 0x100 << (xfer & 7) : 0)); w[64] = 0x0003;
            w[65] = w[66] = w[67] = w[68] = 120;
            w[76] = 0x0006; w[77] = (ushort)(sataLimit ? 2 : 4); w[80] = 0x01F0;
            w[82] = 0x746B; w[83] = 0x7C01; w[84] = 0x4023;
            w[85] = (ushort)((smartOn ? 1 : 0) | (secEnabled ? 2 : 0) | 0x08 | (writeCache ? 0x20 : 0) | (lookAhead ? 0x40 : 0) | 0x7400);
            w[86] = 0x3C01; w[87] = 0x4023;
            w[88] = (ushort)(dcoUdma | (xfer >> 3 == 8 ? 0x100 << (xfer & 7) : 0));
            w[89] = w[90] = (ushort)Math.Min(254UL, max / 20000000 + 1);
            for (int i = 0; i < 4; i++) w[100 + i] = (ushort)(max >> (16 * i));
            w[106] = 0x4000; w[119] = w[120] = 0x4004;          // WRITE UNCORRECTABLE EXT
            // Bit 2 (locked) is never set: a drive with a user password is never reported locked
            // here, while a real one comes up locked at power-on and needs SECURITY UNLOCK before
            // media access.
            w[128] = (ushort)(0x21 | (secEnabled ? 2 : 0) | (frozen ? 8 : 0) | (tries == 0 ? 0x10 : 0) | (maxLevel ? 0x100 : 0));
            return Bytes(w, true);
        }

        // ---- security ----

        void Security(byte c)
        {
            if (frozen || (c == 0xF4 && !erasePrepared)) { erasePrepared = false; Abort(); return; }
            erasePrepared = false;
            DataOut(512, null, () =>
            {
                bool master = (buf[0] & 1) != 0;
                var pw = new byte[32];
                Array.Copy(buf, 2, pw, 0, 32);
                if (c == 0xF1)
                {
                    if (master) masterPw = pw;
                    else { userPw = pw; maxLevel = (buf[1] & 1) != 0; secEnabled = true; }
                    Ok();
                    return;
                }
                bool match = master ? !(maxLevel && c != 0xF4) && Same(pw, masterPw) : userPw != null && Same(pw, userPw);
                if (c == 0xF2 && tries == 0) { Abort(); return; }
                if (!match)
                {
                    if (c == 0xF2 && tries > 0) tries--;
                    Abort();
                    return;
                }
                if (c == 0xF2) tries = 5;
                else
                {
                    if (c == 0xF4) Erase();
                    secEnabled = false; userPw = null; maxLevel = false;
                }
                Ok();
            });
        }

        static bool Same(byte[] a, byte[] b)
        {
            for (int i = 0; i < 32; i++) if (a[i] != b[i]) return false;
            return true;
        }

        /// <summary>
        /// The erase takes effect at once and the command completes immediately. IDENTIFY words 89
        /// and 90 still advertise an erase time in units of 2 minutes, which a real drive would
        /// need.
        /// </summary>
        void Erase()
        {
            lock (img)
            {
                img.SetLength(0);
                img.SetLength((long)factory * 512);
            }
            lbasWritten += (long)max;
            reallocated += defects.Count; reallocEvents += defects.Count;
            grown.AddRange(defects); glistRev++;
            unc.Clear(); defects.Clear(); pending.Clear();
        }

        // ---- device configuration overlay ----

        void Dco()
        {
            switch (cur[0])
            {
                case 0xC2:
                    var w = new ushort[256];
                    w[0] = 0x0002; w[1] = dcoMwdma; w[2] = dcoUdma;
                    for (int i = 0; i < 4; i++) w[3 + i] = (ushort)((native - 1) >> (16 * i));
                    w[7] = 0x018F;
                    DataIn(Bytes(w, true), 512, null);
                    return;
                case 0xC0:
                    if (dcoFrozen || max != native) { Abort(); return; }
                    native = max = factory; dcoUdma = 0x3F; dcoMwdma = 0x07;
                    break;
                case 0xC1: dcoFrozen = true; break;
                case 0xC3:
                    if (dcoFrozen || max != native) { Abort(); return; }
                    DataOut(512, null, () =>
                    {
                        ulong top = 0;
                        for (int i = 0; i < 4; i++) top |= (ulong)BitConverter.ToUInt16(buf, 6 + 2 * i) << (16 * i);
                        if (top + 1 > factory || top == 0) { Abort(); return; }
                        native = max = top + 1;
                        dcoMwdma = (byte)(buf[2] & 0x07); dcoUdma = (byte)(buf[4] & 0x3F);
                        Ok();
                    });
                    return;
                default: Abort(); return;
            }
            Ok();
        }

        // ---- SMART ----

        void Smart()
        {
            if (cur[3] != 0x4F || cur[4] != 0xC2 || (!smartOn && cur[0] != 0xD8)) { Abort(); return; }
            switch (cur[0])
            {
                case 0xD0: DataIn(SmartData(), 512, null); return;
                case 0xD1: DataIn(Thresholds(), 512, null); return;
                case 0xD4: SelfTest(cur[2]); return;
                case 0xD5: ReadLog(cur[2], cur[1], 0, true); return;
                case 0xD6: WriteLog(cur[2], cur[1], 0); return;
                case 0xD8: smartOn = true; break;
                case 0xD9: smartOn = false; break;
                case 0xDA:
                    foreach (var a in Attributes())
                        if (a[2] <= a[1]) { cur[3] = 0xF4; cur[4] = 0x2C; }
                    break;
                case 0xF8:
                    // vendor (master) mode, keyed F6h/B9h in SC/SN; zero keys leave it
                    if (cur[1] == 0xF6 && cur[2] == 0xB9) smartVendor = true;
                    else if (cur[1] == 0 && cur[2] == 0) smartVendor = false;
                    else { Abort(); return; }
                    break;
                default: Abort(); return;
            }
            Ok();
        }

        /// <summary>id, threshold, value, prefailure flag, raw value.</summary>
        List<ulong[]> Attributes()
        {
            uint h = Hours;
            ulong t = 30 + Math.Min(15u, h);
            return new List<ulong[]>
            {
                new ulong[] { 1, 16, (ulong)Math.Max(1, 100 - readErrors), 1, (ulong)readErrors },
                new ulong[] { 4, 0, 100, 0, (ulong)startStop },
                new ulong[] { 5, 10, (ulong)Math.Max(1, 100 - reallocated * 100 / 2048), 1, (ulong)reallocated },
                new ulong[] { 9, 0, 100, 0, h },
                new ulong[] { 12, 0, 100, 0, 1 },
                new ulong[] { 194, 0, 100 - t, 0, t },
                new ulong[] { 196, 0, (ulong)Math.Max(1, 100 - reallocEvents), 0, (ulong)reallocEvents },
                new ulong[] { 197, 0, 100, 0, (ulong)pending.Count },
                new ulong[] { 198, 0, 100, 0, (ulong)offlineUnc },
                new ulong[] { 199, 0, 200, 0, 0 },
                new ulong[] { 241, 0, 100, 0, (ulong)lbasWritten },
                new ulong[] { 242, 0, 100, 0, (ulong)lbasRead },
            };
        }

        static byte[] Checksum(byte[] b)
        {
            byte sum = 0;
            for (int i = 0; i < 511; i++) sum += b[i];
            b[511] = (byte)-sum;
            return b;
        }

        byte[] SmartData()
        {
            var b = new byte[512];
            b[0] = 0x10;
            var list = Attributes();
            for (int i = 0; i < list.Count; i++)
            {
                ulong[] a = list[i];
                byte id = (byte)a[0], v = (byte)a[2], wv;
                worst[id] = wv = worst.TryGetValue(id, out wv) ? Math.Min(wv, v) : v;
                int o = 2 + 12 * i;
                b[o] = id; b[o + 1] = (byte)(0x02 | a[3]); b[o + 3] = v; b[o + 4] = wv;
                for (int j = 0; j < 6; j++) b[o + 5 + j] = (byte)(a[4] >> (8 * j));
            }
            b[362] = offlineStatus;
            b[363] = selfRunning && selfSub != 0 ? (byte)(0xF0 | Remaining()) : selfStatus;
            b[364] = 30;
            b[367] = 0x19; b[368] = 0x03; b[370] = 0x01; b[372] = 1; b[373] = 2;
            return Checksum(b);
        }

        byte[] Thresholds()
        {
            var b = new byte[512];
            b[0] = 0x10;
            var list = Attributes();
            for (int i = 0; i < list.Count; i++) { b[2 + 12 * i] = (byte)list[i][0]; b[3 + 12 * i] = (byte)list[i][1]; }
            return Checksum(b);
        }

        // ---- self-test and offline data collection (they run in the background, on the clock) ----

        byte Remaining()
        {
            double left = (selfEnd - DateTime.Now).TotalMilliseconds / (selfEnd - selfStart).TotalMilliseconds;
            return (byte)Math.Max(0, Math.Min(9, (int)Math.Ceiling(left * 10)));
        }

        void SelfTest(byte sub)
        {
            if (sub == 0x7F)
            {
                if (selfRunning) EndSelfTest(0x10);
                Ok();
                return;
            }
            if (sub != 0 && sub != 1 && sub != 2 && sub != 0x81 && sub != 0x82) { Abort(); return; }
            if (selfRunning && sub != 0) { Abort(); return; }
            selfSub = sub;
            selfStart = DateTime.Now;
            // The extended test ends after 8 seconds, the short one after 2 and offline collection
            // after 1. The SMART data gives polling times in minutes (bytes 372 and 373), and a
            // real drive takes at least that long.
            selfEnd = selfStart.AddSeconds(sub == 1 ? 2 : sub == 2 ? 8 : 1);
            // the extended test and offline collection read every sector; the short test checks
            // the sectors already known to be pending
            selfFail = ulong.MaxValue;
            foreach (ulong u in sub == 1 || sub == 0x81 ? pending : unc)
                if (u < max && u < selfFail) selfFail = u;
            selfRunning = true;
            if (sub == 0) offlineStatus = 0x03;
            if ((sub & 0x80) != 0)
            {
                selfEnd = DateTime.Now;                 // captive: done before the command completes
                Tick();
                if (selfStatus >> 4 != 0) { cur[3] = 0xF4; cur[4] = 0x2C; Abort(); return; }
            }
            Ok();
        }

        void Tick()
        {
            if (selfRunning && DateTime.Now >= selfEnd) EndSelfTest(selfFail == ulong.MaxValue ? (byte)0 : (byte)0x70);
        }

        void EndSelfTest(byte result)
        {
            selfRunning = false;
            if (selfSub == 0)
            {
                offlineStatus = (byte)(result == 0x10 ? 0x05 : 0x02);
                if (result == 0x70) foreach (ulong u in unc) if (pending.Add(u)) offlineUnc++;
                return;
            }
            selfStatus = (byte)(result == 0x70 ? 0x70 | Remaining() : result);
            if (result == 0x70) pending.Add(selfFail);
            var d = new byte[26];
            d[0] = selfSub; d[1] = selfStatus; d[2] = (byte)Hours; d[3] = (byte)(Hours >> 8);
            for (int i = 0; i < 6; i++) d[5 + i] = result == 0x70 ? (byte)(selfFail >> (8 * i)) : (byte)0xFF;
            selfLog.Add(d);
        }

        // ---- logs ----

        /// <summary>Size in pages of a log, 0 when the drive does not keep it.</summary>
        int LogPages(int log, bool smart)
        {
            if (log == 0) return 1;
            if (log >= 0x80 && log <= 0x9F) return 16;
            if (smart) return log == 1 || log == 6 || log == 9 ? 1 : log == 2 ? 51 : 0;
            return log == 3 ? 64 : log == 7 ? 1 : 0;
        }

        void ReadLog(int log, int count, int page, bool smart)
        {
            if (count == 0 || page + count > LogPages(log, smart)) { Abort(); return; }
            byte[] all = Log(log, smart);
            var b = new byte[count * 512];
            Array.Copy(all, page * 512, b, 0, b.Length);
            DataIn(b, b.Length, null);
        }

        void WriteLog(int log, int count, int page)
        {
            if ((log < 0x80 || log > 0x9F) && log != 9 && !(log == 6 && smartVendor) || count == 0 || page + count > LogPages(log, true)) { Abort(); return; }
            DataOut(count * 512, null, () =>
            {
                if (log == 6) SetSelfTestLog(buf); else Array.Copy(buf, 0, HostLog(log), page * 512, count * 512);
                Ok();
            });
        }

        byte[] HostLog(int log)
        {
            byte[] b;
            if (!hostLogs.TryGetValue(log, out b)) hostLogs[log] = b = new byte[16 * 512];
            return b;
        }

        byte[] Log(int log, bool smart)
        {
            int pages = LogPages(log, smart);
            var b = new byte[pages * 512];
            if (log >= 0x80 || log == 9) return (byte[])HostLog(log).Clone();
            switch (log)
            {
                case 0:
                    b[0] = 1;
                    for (int l = 1; l < 256; l++) { int p = LogPages(l, smart); b[2 * l] = (byte)p; b[2 * l + 1] = (byte)(p >> 8); }
                    return b;
                case 1:
                case 2:
                    // five 90-byte error structures per page, the newest last in its ring
                    int slots = pages * 5;
                    for (int i = Math.Max(0, errLog.Count - slots); i < errLog.Count; i++)
                    {
                        int s = i % slots, o = s / 5 * 512 + 2 + s % 5 * 90;
                        byte[] e = errLog[i];
                        for (int k = 0; k < 5; k++)
                        {
                            int c = k * 18, d = o + k * 12;
                            b[d] = e[c]; b[d + 1] = e[c + 1]; b[d + 2] = e[c + 3]; b[d + 3] = e[c + 5]; b[d + 4] = e[c + 7]; b[d + 5] = e[c + 9];
                            b[d + 6] = e[c + 11]; b[d + 7] = e[c + 12]; Array.Copy(e, c + 14, b, d + 8, 4);
                        }
                        int x = o + 60, y = 90;
                        b[x + 1] = e[y + 1]; b[x + 2] = e[y + 2]; b[x + 3] = e[y + 4]; b[x + 4] = e[y + 6]; b[x + 5] = e[y + 8];
                        b[x + 6] = e[y + 10]; b[x + 7] = e[y + 11]; b[x + 27] = e[y + 31]; b[x + 28] = e[y + 32]; b[x + 29] = e[y + 33];
                    }
                    b[0] = 1;
                    b[1] = (byte)(errLog.Count == 0 ? 0 : (errLog.Count - 1) % slots + 1);
                    b[452] = (byte)errLog.Count; b[453] = (byte)(errLog.Count >> 8);
                    break;
                case 3:
                    int ring = pages * 4;
                    for (int i = Math.Max(0, errLog.Count - ring); i < errLog.Count; i++)
                        Array.Copy(errLog[i], 0, b, i % ring / 4 * 512 + 4 + i % ring % 4 * 124, 124);
                    b[0] = 1;
                    int idx = errLog.Count == 0 ? 0 : (errLog.Count - 1) % ring + 1;
                    b[2] = (byte)idx; b[3] = (byte)(idx >> 8);
                    b[500] = (byte)errLog.Count; b[501] = (byte)(errLog.Count >> 8);
                    break;
                case 6:
                    b[0] = 1;
                    for (int i = Math.Max(0, selfLog.Count - 21); i < selfLog.Count; i++)
                    {
                        int o = 2 + i % 21 * 24;
                        byte[] d = selfLog[i];
                        Array.Copy(d, 0, b, o, 5);
                        for (int k = 0; k < 3; k++) b[o + 5 + k] = d[5 + k];
                        b[o + 8] = (byte)(d[8] & 0x0F);
                    }
                    b[508] = (byte)(selfLog.Count == 0 ? 0 : (selfLog.Count - 1) % 21 + 1);
                    break;
                case 7:
                    b[0] = 1;
                    for (int i = Math.Max(0, selfLog.Count - 19); i < selfLog.Count; i++) Array.Copy(selfLog[i], 0, b, 4 + i % 19 * 26, 26);
                    b[2] = (byte)(selfLog.Count == 0 ? 0 : (selfLog.Count - 1) % 19 + 1);
                    break;
            }
            if (pages == 1 || log == 1) Checksum(b);
            return b;
        }
    }
}
