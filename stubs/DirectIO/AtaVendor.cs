// The vendor commands of the emulated ATA drive (part of AtaDrive, the stand-in for the disks on
// the PCI cards), in the register protocol that 003's vendor command classes use, over stores the
// drive keeps: previous-parameter registers (8Ah/8Bh), no-transfer read/write (80h/82h), vendor
// features (8Fh), dynamic ERP parameters (FCh/FDh DCh), the last error's code and place (FBh/FAh
// ACh), LBA/CHS translation, write cache and the reserved-area map and sectors (FEh), the special
// commands (FAh E0h-E5h, E9h: a memory store, an EEPROM built from the drive's serial, the
// buffer, the mode in which READ/WRITE SECTORS reach the reserved area), SMART vendor mode, and
// the drive's side of the MA security protocol (Trusted Send/Receive, protocol F0h: enrollment,
// the AKE and locking, with the SHA-256, HMAC-SHA-256 and AES-128-CBC that the host uses).
// What no caller says the drive returns (servo dumps, measurements, the FT challenge, SMART raw
// data) is aborted as an unsupported command. The Qualenix F0h commands are in AtaQualenix.cs.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Stubs
{
    public partial class AtaDrive
    {
        ushort dataLatch;                               // the data register outside a data phase
        readonly byte[] donePrev = new byte[5];         // previous bytes as the last command left them
        ulong errLba = ulong.MaxValue;
        byte errCode;
        readonly byte[] erp = new byte[10];             // ERP parameters: SC-CH, their previous bytes, data word
        bool sataLimit, smartVendor;
        int spcMode;
        readonly Dictionary<uint, byte> ram = new Dictionary<uint, byte>();
        byte[] eeprom;
        readonly List<KeyValuePair<string, ushort>> layout = new List<KeyValuePair<string, ushort>>();
        ulong rsvEnd = ulong.MaxValue;

        // MA security: locking state 1 unenrolled, 3 locking disabled, 5 locked, 6 unlocked;
        // authentication state 1 none, 2 AKE initiated, 3 HDD authenticated, 4 host authenticated
        bool maEnrolled;
        byte maLock = 1, maAuth = 1;
        byte[] maMnKey, maMnHost, maUsKey, maUsHost, maKey, maHost, maNhost, maNhdd, maFhdd, maSeKey = new byte[16];
        uint maSeq, maMaxComs, maCurComs;
        ushort maFailed;

        /// <summary>The EEPROM from the model and serial (laid out as the EEPROM reader expects: "E2PR",
        /// the model code, the serial at the place for that code) and the reserved-area layout that
        /// the rack's Reserved= key names.</summary>
        void VendorInit(Dictionary<string, string> k)
        {
            string code = (model + "  ").Substring(0, 2);
            eeprom = new byte[code == "JK" || code == "JP" ? 4096 : code == "ST" ? 2048 : 1024];
            int at = code == "GM" ? 984 : code == "ST" ? 1024 : 988;
            if (code == "ST") BitConverter.GetBytes((ushort)at).CopyTo(eeprom, 50);
            Encoding.ASCII.GetBytes("E2PR" + code).CopyTo(eeprom, 0);
            Encoding.ASCII.GetBytes((serial + "        ").Substring(0, 8)).CopyTo(eeprom, at);
            string v;
            if (!k.TryGetValue("Reserved", out v)) return;
            rsvEnd = 2;                                 // the two sectors of the map come first
            foreach (string t in v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = t.Split(':');
                layout.Add(new KeyValuePair<string, ushort>(f[0].Trim(), Convert.ToUInt16(f[1].Trim())));
                rsvEnd += layout[layout.Count - 1].Value;
            }
        }

        bool Vendor(byte c)
        {
            switch (c)
            {
                case 0x80: case 0x82: NoTransfer(c == 0x82); return true;
                case 0x8A: Ok(); return true;           // its FT-CH become the previous bytes of the next command
                case 0x8B: Array.Copy(donePrev, 1, cur, 1, 4); Ok(); return true;
                case 0x8F: VendorFeatures(); return true;
                case 0xFA: Special(); return true;
                case 0xFB: if (cur[0] != 0xAC) return false; ErrorCode(); return true;
                case 0xFC: case 0xFD: if (cur[0] != 0xDC) return false; Erp(c == 0xFD); return true;
                case 0xFE: return Diagnostic();
                case 0x5C: case 0x5E: return cur[0] == 0xF0 && cur[1] == 1 && Trusted(c == 0x5C);
                case 0xF0: return Qualenix();
            }
            return false;
        }

        /// <summary>Verify (80h) or write the buffer's sector (82h) without a data phase. The 28-bit
        /// form (LBA bit in DH) has LBA 24-27 in DH and count bits 16-31 in the data register, the
        /// 48-bit form has them in the previous bytes; count bits 8-15 are in FT.</summary>
        void NoTransfer(bool write)
        {
            bool f28 = (dev & 0x40) != 0;
            ulong lba = cur[2] | (ulong)cur[3] << 8 | (ulong)cur[4] << 16
                | (f28 ? (ulong)(dev & 0x0F) << 24 : (ulong)prev[2] << 24 | (ulong)prev[3] << 32 | (ulong)prev[4] << 40);
            ulong n = cur[1] | (ulong)cur[0] << 8 | (f28 ? (ulong)dataLatch << 16 : (ulong)prev[1] << 16 | (ulong)prev[0] << 24);
            if (lba + n > max) { SetLba(lba, !f28); Fail(IDNF, true); return; }
            if (write) { Fill(lba, n, rwBuffer); Ok(); return; }
            var bad = new List<ulong>();
            foreach (ulong u in unc) if (u >= lba && u < lba + n) bad.Add(u);
            bad.Sort();
            lbasRead += bad.Count == 0 ? (long)n : (long)(bad[0] - lba);
            if (bad.Count == 0) { Ok(); return; }
            SetLba(bad[0], !f28);
            pending.Add(bad[0]);
            readErrors++;
            Fail(UNC, true);
        }

        /// <summary>8Fh, keyed C7h/A9h in CL/CH: 52h limits the link to 1.5 Gbps, D2h lifts it (IDENTIFY
        /// word 77); 51h/D1h (spread-spectrum clocking) have nothing to act on in the emulated link.
        /// 54h (6.0 Gbps) aborts: the drive has no Gen3 (IDENTIFY word 76).</summary>
        void VendorFeatures()
        {
            if (cur[3] != 0xC7 || cur[4] != 0xA9 || (cur[0] & 0x7F) != 0x51 && (cur[0] & 0x7F) != 0x52) { Abort(); return; }
            if ((cur[0] & 0x7F) == 0x52) sataLimit = cur[0] == 0x52;
            Ok();
        }

        /// <summary>FBh ACh: the last error as a code of the vendor's table (SC high, SN low byte: 0011h
        /// ECC error, 0114h sector not found); DRP and retry counts in the data register.</summary>
        void ErrorCode()
        {
            ushort code = (ushort)(errCode == UNC ? 0x0011 : errCode == IDNF ? 0x0114 : 0);
            cur[1] = (byte)(code >> 8); cur[2] = (byte)code;
            dataLatch = 0;                              // the drive does no retries
            Ok();
        }

        void Erp(bool set)
        {
            if (set)
            {
                Array.Copy(cur, 1, erp, 0, 4); Array.Copy(prev, 1, erp, 4, 4);
                erp[8] = (byte)dataLatch; erp[9] = (byte)(dataLatch >> 8);
            }
            else
            {
                Array.Copy(erp, 0, cur, 1, 4); Array.Copy(erp, 4, prev, 1, 4);
                dataLatch = (ushort)(erp[8] | erp[9] << 8);
            }
            Ok();
        }

        /// <summary>A physical address: cylinder in CL/CH and CL's previous byte, head in DH, sector
        /// in the data register and in the previous SN:SC.</summary>
        void PutChs(ulong lba)
        {
            ulong cyl = lba / (Heads * Spt), sct = lba % Spt;
            cur[3] = (byte)cyl; cur[4] = (byte)(cyl >> 8); prev[3] = (byte)(cyl >> 16);
            dev = (byte)((dev & 0xF0) | (byte)(lba / Spt % Heads));
            dataLatch = (ushort)sct; prev[1] = (byte)sct; prev[2] = (byte)(sct >> 8);
            Ok();
        }

        bool Diagnostic()
        {
            switch (cur[0])
            {
                case 0xA0: case 0xA1:
                    if (layout.Count == 0) return false;
                    var b = new byte[1024];
                    ulong at = 2;
                    for (int i = 0; i < layout.Count && i < 64; i++)
                    {
                        Encoding.ASCII.GetBytes((layout[i].Key + "    ").Substring(0, 4)).CopyTo(b, 16 * i);
                        BitConverter.GetBytes((uint)at).CopyTo(b, 16 * i + 4);
                        BitConverter.GetBytes(layout[i].Value).CopyTo(b, 16 * i + 8);
                        at += layout[i].Value;
                    }
                    DataIn(b, b.Length, null);
                    return true;
                case 0xA2: case 0xA4: Reserved(cur[0] == 0xA4); return true;
                case 0xEC:                              // LBA to CHS, the 48-bit form
                    ulong lba = cur[2] | (ulong)cur[3] << 8 | (ulong)cur[4] << 16 | (ulong)prev[2] << 24 | (ulong)prev[3] << 32 | (ulong)prev[4] << 40;
                    if (lba >= max) Fail(IDNF, false); else PutChs(lba);
                    return true;
                case 0xED:                              // CHS (as 0ECh gives it) to LBA
                    ulong back = ((cur[3] | (ulong)cur[4] << 8 | (ulong)prev[3] << 16) * Heads + (ulong)(dev & 0x0F)) * Spt + (prev[1] | (ulong)prev[2] << 8);
                    if (back >= max) Fail(IDNF, false); else { SetLba(back, true); Ok(); }
                    return true;
                case 0xF2:                              // write cache: SC 0 on, 1 off
                    if (cur[1] > 1) return false;
                    writeCache = cur[1] == 0;
                    Ok();
                    return true;
            }
            return false;
        }

        /// <summary>In mode 3 READ/WRITE SECTORS (EXT) reach the reserved area.</summary>
        bool ReservedSectors(byte c, bool ext)
        {
            if (c != 0x20 && c != 0x21 && c != 0x24 && c != 0x30 && c != 0x31 && c != 0x34) return false;
            ReservedIO(Lba(ext), Count(ext), c >= 0x30);
            return true;
        }

        // ---- special commands (FAh): function in FT, parameter in FT's previous byte, address in
        // SN, CL, CH, SN(prev), value in SC, SC(prev), CL(prev), CH(prev); answers in SC/SN, CL/CH
        // and their previous bytes ----

        void Answer(uint w0, uint w1, uint w2, uint w3)
        {
            cur[1] = (byte)w0; cur[2] = (byte)(w0 >> 8); cur[3] = (byte)w1; cur[4] = (byte)(w1 >> 8);
            prev[1] = (byte)w2; prev[2] = (byte)(w2 >> 8); prev[3] = (byte)w3; prev[4] = (byte)(w3 >> 8);
            Ok();
        }

        uint Ram(uint a, int n)
        {
            uint v = 0;
            byte b;
            for (int i = 0; i < n; i++) if (ram.TryGetValue(a + (uint)i, out b)) v |= (uint)b << (8 * i);
            return v;
        }

        void Special()
        {
            uint a = cur[2] | (uint)cur[3] << 8 | (uint)cur[4] << 16 | (uint)prev[2] << 24;
            uint v = cur[1] | (uint)prev[1] << 8 | (uint)prev[3] << 16 | (uint)prev[4] << 24;
            byte param = prev[0];
            switch (cur[0])
            {
                case 0xAC:                              // where the last error happened
                    if (errLba == ulong.MaxValue) Abort(); else PutChs(errLba);
                    return;
                case 0xE0: Answer(Ram(a, 2), 0, 0, 0); return;
                case 0xE2: uint d = Ram(a, 4); Answer(d & 0xFFFF, d >> 16, 0, 0); return;
                case 0xE1: case 0xE3:
                    for (int i = 0; i < (cur[0] == 0xE1 ? 2 : 4); i++) ram[a + (uint)i] = (byte)(v >> (8 * i));
                    Ok();
                    return;
                case 0xE4: case 0xE5:                   // memory: 0 the RAM above, 2 the buffer, the EEPROM (6, ARM 3)
                    byte[] src = param == 0 ? null : param == 2 ? rwBuffer : param == (cur[0] == 0xE4 ? 6 : 3) ? eeprom : new byte[0];
                    if (src != null && src.Length == 0) { Abort(); return; }
                    int len = (int)(v & 0xFFFF);
                    var data = new byte[(len + 511) / 512 * 512];
                    for (int i = 0; i < len; i++) data[i] = src == null ? (byte)Ram(a + (uint)i, 1) : a + i < src.Length ? src[a + i] : (byte)0;
                    DataIn(data, data.Length, null);
                    return;
                case 0xE9:                              // mode 0 normal, 1 special, 3 reserved area; no POR error kept
                    if (cur[1] != 0 && cur[1] != 1 && cur[1] != 3) { Abort(); return; }
                    spcMode = cur[1];
                    Answer(0, 0, 0, 0);
                    return;
            }
            Abort();
        }

        // ---- self-test log written in SMART vendor mode: its 24-byte descriptors replace the log ----

        void SetSelfTestLog(byte[] page)
        {
            selfLog.Clear();
            for (int o = 2; o + 24 <= 506; o += 24)
            {
                if (page[o] == 0 && page[o + 1] == 0) continue;
                var d = new byte[26];
                Array.Copy(page, o, d, 0, 8);
                d[8] = (byte)(page[o + 8] & 0x0F);
                selfLog.Add(d);
            }
        }

        // ---- MA security ----

        static byte[] Aes128(bool enc, byte[] b, int off, int len, byte[] key)
        {
            using (var a = Aes.Create())
            {
                a.Key = key; a.IV = new byte[16]; a.Mode = CipherMode.CBC; a.Padding = PaddingMode.None;
                using (ICryptoTransform t = enc ? a.CreateEncryptor() : a.CreateDecryptor()) return t.TransformFinalBlock(b, off, len);
            }
        }

        static byte[] Mac(byte[] b, int len, byte[] key)
        {
            using (var h = new HMACSHA256(key)) return h.ComputeHash(b, 0, len);
        }

        static bool Same(byte[] a, int ai, byte[] b, int bi, int n)
        {
            for (int i = 0; i < n; i++) if (a[ai + i] != b[bi + i]) return false;
            return true;
        }

        static byte[] Part(byte[] b, int off, int n)
        {
            var r = new byte[n];
            Array.Copy(b, off, r, 0, n);
            return r;
        }

        static byte[] Random16()
        {
            var r = new byte[16];
            using (var g = RandomNumberGenerator.Create()) g.GetBytes(r);
            return r;
        }

        bool Trusted(bool receive)
        {
            byte step = cur[3];
            if (receive)
            {
                if (step == 1) { maSeq++; DataIn(MaStatus(), 512, null); return true; }   // counted as the host counts it
                if (step != 3) return false;
                if (maAuth != 2) { Abort(); return true; }
                maNhdd = Random16(); maFhdd = Random16();
                var b = new byte[512];
                b[2] = 0x60;                            // 64 encrypted bytes and the HMAC
                maNhdd.CopyTo(b, 4); maNhost.CopyTo(b, 0x14); maHost.CopyTo(b, 0x24); maFhdd.CopyTo(b, 0x28);
                Aes128(true, b, 4, 64, maKey).CopyTo(b, 4);
                Mac(b, 0x44, maKey).CopyTo(b, 0x44);
                maSeq = BitConverter.ToUInt32(maNhdd, 0);
                maAuth = 3;
                DataIn(b, 512, null);
                return true;
            }
            if (step < 2 || step > 10 || step == 3) return false;
            DataOut(512, null, () => { if (MaSend(step, buf)) Ok(); else Abort(); });
            return true;
        }

        byte[] MaStatus()
        {
            var b = new byte[512];
            b[0] = 2; b[2] = 0x02; b[3] = 0x01;         // protocol version 2, security profile 0102h
            b[4] = (byte)(maEnrolled ? 3 : 1); b[5] = maAuth; b[6] = maLock;
            b[8] = (byte)maFailed; b[9] = (byte)(maFailed >> 8); b[10] = 0x60;
            var e = new byte[64];
            BitConverter.GetBytes(maSeq).CopyTo(e, 0); BitConverter.GetBytes(maMaxComs).CopyTo(e, 4); BitConverter.GetBytes(maCurComs).CopyTo(e, 8);
            Aes128(true, e, 0, 64, maSeKey).CopyTo(b, 0x0C);
            Mac(b, 0x4C, maSeKey).CopyTo(b, 0x4C);
            return b;
        }

        bool MaSend(byte step, byte[] p)
        {
            switch (step)
            {
                case 9:                                 // Enroll: plain, with a SHA-256 of bytes 0-81
                    byte[] sha;
                    using (var h = SHA256.Create()) sha = h.ComputeHash(p, 0, 0x52);
                    if (maEnrolled || !Same(sha, 0, p, 0x52, 32)) return false;
                    maMnKey = Part(p, 0x18, 16); maMnHost = Part(p, 0x28, 4); maUsKey = Part(p, 0x2E, 16); maUsHost = Part(p, 0x3E, 4);
                    maMaxComs = BitConverter.ToUInt32(p, 0x12);
                    maEnrolled = true; maLock = 3;
                    return true;
                case 2:                                 // Initiate AKE: key type and the host's nonce
                    if (!maEnrolled || p[3] != 1 || p[2] != 1 && p[2] != 2 || p[6] != 16) return false;
                    maKey = p[2] == 1 ? maMnKey : maUsKey; maHost = p[2] == 1 ? maMnHost : maUsHost;
                    maNhost = Part(p, 8, 16);
                    maAuth = 2;
                    return true;
                case 4:                                 // Host Authenticate: Nhost, Nhdd, Fhost under the key
                    if (maAuth != 3) return false;
                    byte[] h4 = Aes128(false, p, 4, 48, maKey);
                    if (!Same(Mac(p, 0x34, maKey), 0, p, 0x34, 32) || !Same(h4, 0, maNhost, 0, 16) || !Same(h4, 16, maNhdd, 0, 16))
                    {
                        maFailed++; maAuth = 1;
                        return false;
                    }
                    for (int i = 0; i < 16; i++) maSeKey[i] = (byte)(maFhdd[i] ^ h4[32 + i]);
                    maAuth = 4;
                    return true;
            }
            // Lock, Unlock, Enable/Disable Locking, UnEnroll: under the session key, with the sequence number
            string[] req = { "LOCK_REQUEST", "UNLOCK_REQUEST", "ENABLE_LOCKING", "DISABLE_LOCKING", null, "UNENROLL_REQUEST" };
            int at = step == 10 ? 6 : 4;
            if (maAuth != 4 || !Same(Mac(p, 0x24, maSeKey), 0, p, 0x24, 32)) { maFailed++; return false; }
            byte[] q = Aes128(false, p, 4, 32, maSeKey);
            byte[] text = Encoding.ASCII.GetBytes(req[step - 5]);
            if (BitConverter.ToUInt32(q, at - 4) != maSeq || !Same(q, at, text, 0, text.Length)) { maFailed++; return false; }
            byte next = step == 5 && maLock == 6 ? (byte)5 : step == 6 && maLock == 5 ? (byte)6 : step == 7 && maLock == 3 ? (byte)6
                : step == 8 && maLock >= 5 ? (byte)3 : step == 10 ? (byte)1 : (byte)0;
            if (next == 0) return false;
            maLock = next;
            maSeq++; maCurComs++;
            if (step == 10) { maEnrolled = false; maAuth = 1; maMnKey = maUsKey = null; maSeKey = new byte[16]; }
            return true;
        }
    }
}
