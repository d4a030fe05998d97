// The Qualenix vendor commands of the emulated ATA drive (part of AtaDrive, the stand-in for the
// disks on the PCI cards): command F0h with the function in FT, in the register protocol of 003's
// ATAQualenixCommands classes. Behind them the drive keeps a native (physical) layout of its
// sectors: 2 heads, 13 zones of as many cylinders each, tracks of 1000 sectors in the outer zone
// down to 538 in the inner one, each track starting a tenth of a track after the one before (its
// skew), and 8 system cylinders before the first user sector. Engineering mode (02h with the key
// 4Dh/53h/23h/31h in SC-CH, off 01h) opens native mode (10h, off 15h; a reset leaves both), in
// which READ/WRITE SECTORS and READ VERIFY with the LBA bit clear take a native address: sector in
// SN and DH bits 2-3, head in DH bits 0-1, cylinder in CL/CH, the upper bytes from 4Ah.
// Cylinders 0 and 2 of the system area hold the grown defect list the drive builds from its
// reallocations (from sector 63h) and its configuration (B3h: auto reassign on); the rest of the
// system area is a store, empty until written (the P-list the program merges into it). 04h
// translates an LBA, 41h converts a native sector of a track to the physical one (SC 0) or back
// (SC 1), 4Bh senses the address either left (SC 1 the upper bytes, 0 the lower); 14h gives the
// zone table, 40h empties the grown defect list, 60h starts the boot loader and 61h takes the
// microcode in 256-byte records. What no caller says the drive returns, or what no job that could
// end needs, is aborted: the extended error code (1Ch), channel tables and drive parameters (11h,
// 12h, 23h), the ECC and parameter-adjust modes (2Eh/2Fh, 34h/35h), error logging off/on (38h/39h,
// only for retried-out defects, which the drive does not make), servo and flash data (0Ah, 1Eh,
// 36h, 46h, 49h) and the HDA information (64h).
using System;
using System.Collections.Generic;

namespace Stubs
{
    public partial class AtaDrive
    {
        const int QHeads = 2, QZones = 13, QSpt = 1000, SysCyl = 8, GlistSct = 0x63, ConfigSct = 0xB3;

        bool engMode, nativeMode, loader;
        uint natCyl, natSct, upCyl, upSct;              // the address 04h/41h left; the upper bytes 4Ah set
        byte natHead;
        readonly List<ulong> grown = new List<ulong>(); // the reallocated LBAs, in their order
        uint glistRev = 1;
        readonly Dictionary<ulong, byte[]> sys = new Dictionary<ulong, byte[]>();
        byte[] loaded = new byte[0];

        static uint ZoneSpt(uint zone) { return (uint)(QSpt * (26 - zone) / 26); }

        /// <summary>Cylinders per zone: enough for the capacity after the system cylinders.</summary>
        uint ZoneCyl
        {
            get
            {
                ulong sum = 0;
                for (uint z = 0; z < QZones; z++) sum += ZoneSpt(z);
                return (uint)Math.Max(2 * SysCyl, (factory + (ulong)SysCyl * QHeads * QSpt) / (QHeads * sum) + 1);
            }
        }

        uint TrackSpt(uint cyl) { uint z = cyl / ZoneCyl; return z < QZones ? ZoneSpt(z) : 0; }

        bool ToNative(ulong lba, out uint cyl, out byte head, out uint sct)
        {
            uint zc = ZoneCyl, c0 = SysCyl;
            for (uint z = 0; z < QZones; z++)
            {
                uint s = ZoneSpt(z), end = (z + 1) * zc;
                ulong room = (ulong)(end - c0) * QHeads * s;
                if (lba < room)
                {
                    cyl = c0 + (uint)(lba / (QHeads * s)); head = (byte)(lba / s % QHeads); sct = (uint)(lba % s);
                    return true;
                }
                lba -= room; c0 = end;
            }
            cyl = sct = 0; head = 0;
            return false;
        }

        /// <summary>The LBA at a native address, ulong.MaxValue where no user sector is.</summary>
        ulong FromNative(uint cyl, byte head, uint sct)
        {
            uint zc = ZoneCyl, c0 = SysCyl;
            ulong lba = 0;
            for (uint z = 0; z < QZones; z++)
            {
                uint s = ZoneSpt(z), end = (z + 1) * zc;
                if (cyl < end) return cyl < SysCyl || head >= QHeads || sct >= s ? ulong.MaxValue : lba + ((ulong)(cyl - c0) * QHeads + head) * s + sct;
                lba += (ulong)(end - c0) * QHeads * s; c0 = end;
            }
            return ulong.MaxValue;
        }

        /// <summary>The native address in the task file, with the upper bytes of 4Ah (then spent).</summary>
        void TakeNative(out uint cyl, out byte head, out uint sct)
        {
            cyl = cur[3] | (uint)cur[4] << 8 | upCyl << 16;
            sct = cur[2] | (uint)((dev >> 2) & 3) << 8 | upSct << 8;
            head = (byte)(dev & 3);
            upCyl = upSct = 0;
        }

        /// <summary>An address in the registers (SN and DH bits 2-3 the sector, DH bits 0-1 the head,
        /// CL/CH the cylinder), kept for 4Bh.</summary>
        void PutNative(uint cyl, byte head, uint sct)
        {
            natCyl = cyl; natHead = head; natSct = sct;
            cur[2] = (byte)sct; cur[3] = (byte)cyl; cur[4] = (byte)(cyl >> 8);
            dev = (byte)((dev & 0xF0) | (sct >> 8 & 3) << 2 | head);
            Ok();
        }

        bool Qualenix()
        {
            uint cyl, sct;
            byte head;
            switch (cur[0])
            {
                case 0x02:
                    if (cur[1] != 0x4D || cur[2] != 0x53 || cur[3] != 0x23 || cur[4] != 0x31) return false;
                    engMode = true; Ok(); return true;
                case 0x01: engMode = nativeMode = false; Ok(); return true;
                case 0x10: if (!engMode) return false; nativeMode = true; Ok(); return true;
                case 0x15: nativeMode = false; Ok(); return true;
                case 0x04:
                    ulong lba = Lba(false);
                    if (lba >= max || !ToNative(lba, out cyl, out head, out sct)) Fail(IDNF, false); else PutNative(cyl, head, sct);
                    return true;
                case 0x14: return ZoneTable();
                case 0x60: loader = true; loaded = new byte[0]; Ok(); return true;
                case 0x61: if (!loader) return false; DataOut(512, null, Record); return true;
            }
            if (!nativeMode) return false;
            switch (cur[0])
            {
                case 0x4A: upSct = cur[2]; upCyl = cur[3] | (uint)cur[4] << 8; Ok(); return true;
                case 0x4B:
                    if (cur[1] > 1) return false;
                    int sh = cur[1] == 1 ? 16 : 0;
                    cur[2] = (byte)(natSct >> (sh / 2)); cur[3] = (byte)(natCyl >> sh); cur[4] = (byte)(natCyl >> (sh + 8));
                    dev = (byte)((dev & 0xF0) | natHead);
                    Ok();
                    return true;
                case 0x41:
                    TakeNative(out cyl, out head, out sct);
                    uint s = TrackSpt(cyl);
                    if (head >= QHeads || sct >= s) return false;
                    uint skew = (uint)(((ulong)cyl * QHeads + head) * (s / 10) % s);
                    PutNative(cyl, head, cur[1] == 0 ? (sct + skew) % s : (sct + s - skew) % s);
                    return true;
                case 0x40: grown.Clear(); glistRev++; Ok(); return true;
            }
            return false;
        }

        /// <summary>14h: heads and zones in word 1, from word 32 four words a zone (first cylinder,
        /// cylinders, sectors per track), in IDENTIFY's byte order; a layout past the 16-bit words
        /// is not reported.</summary>
        bool ZoneTable()
        {
            uint zc = ZoneCyl;
            if (zc * QZones > 0xFFFF) return false;
            var w = new ushort[256];
            w[1] = QHeads << 8 | QZones;
            for (uint z = 0; z < QZones; z++) { w[32 + 4 * z] = (ushort)(z * zc); w[33 + 4 * z] = (ushort)zc; w[34 + 4 * z] = (ushort)ZoneSpt(z); }
            DataIn(Bytes(w, false), 512, null);
            return true;
        }

        static ulong SysKey(uint cyl, byte head, uint sct) { return (ulong)cyl << 32 | (ulong)head << 24 | sct; }

        byte[] SysSector(uint cyl, byte head, uint sct)
        {
            byte[] b;
            if (cyl == 0 || cyl == 2)
            {
                if (sct == ConfigSct) { b = new byte[512]; b[9] = 1; return b; }     // word 4 bit 0
                b = GList();
                if (sct >= GlistSct && (sct - GlistSct) * 512 < b.Length) return Part(b, (int)(sct - GlistSct) * 512, 512);
            }
            return sys.TryGetValue(SysKey(cyl, head, sct), out b) ? b : new byte[512];
        }

        /// <summary>The grown defect list, big-endian: its length in bytes 2-3, its revision in 4-7,
        /// from byte 12 eight bytes an entry (valid, LBA bits 4-31, reassigned bit 34, the spare's
        /// head in bits 35-37 and sector in bits 38-47: spares go in turn to the heads of cylinder 7).</summary>
        byte[] GList()
        {
            int len = 14 + 8 * grown.Count;
            var b = new byte[(len + 511) / 512 * 512];
            b[2] = (byte)(len >> 8); b[3] = (byte)len;
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)(glistRev >> (24 - 8 * i));
            for (int k = 0; k < grown.Count; k++)
            {
                ulong e = 1UL << 63 | (grown[k] & 0x0FFFFFFF) << 32 | 1UL << 29 | (ulong)(k % QHeads) << 26 | (ulong)(k / QHeads & 0x3FF) << 16;
                for (int i = 0; i < 8; i++) b[12 + 8 * k + i] = (byte)(e >> (56 - 8 * i));
            }
            return b;
        }

        /// <summary>In native mode READ/WRITE SECTORS and READ VERIFY with the LBA bit clear address
        /// natively: in the system cylinders the lists and the store, past them the user
        /// sectors.</summary>
        bool NativeMedia(byte c, bool ext)
        {
            int kind = c == 0x20 || c == 0x24 ? 0 : c == 0x40 || c == 0x42 ? 2 : c == 0x30 || c == 0x34 ? 3 : -1;
            if (!nativeMode || (dev & 0x40) != 0 || kind < 0) return false;
            uint cyl, sct;
            byte head;
            TakeNative(out cyl, out head, out sct);
            int n = Count(ext);
            if (cyl < SysCyl && head < QHeads)
            {
                if (kind == 3) { DataOut(n * 512, k => sys[SysKey(cyl, head, sct + (uint)k)] = Part(buf, k * 512, 512), Ok); return true; }
                if (kind != 0) { Ok(); return true; }
                var b = new byte[n * 512];
                for (int k = 0; k < n; k++) SysSector(cyl, head, sct + (uint)k).CopyTo(b, k * 512);
                DataIn(b, b.Length, null);
                return true;
            }
            ulong lba = FromNative(cyl, head, sct);
            if (lba >= max) Fail(IDNF, true);
            else if (kind == 3) Write(ext, false, lba, n);
            else Read(ext, kind, lba, n);
            return true;
        }

        /// <summary>61h: a 256-byte record of the boot loader, ':' and a 24-bit address, the data and
        /// the sum of those 260 bytes (error 1 without the mark, 2 on a wrong sum). The records come
        /// from the top of the image down; the next one follows in the same data phase, and the one
        /// at address 0 ends the load: the image becomes the drive's microcode.</summary>
        void Record()
        {
            uint sum = 0, at = (uint)(buf[1] << 16 | buf[2] << 8 | buf[3]);
            for (int i = 0; i < 260; i++) sum += buf[i];
            byte err = buf[0] != 0x3A ? (byte)1 : sum != (uint)(buf[260] << 24 | buf[261] << 16 | buf[262] << 8 | buf[263]) ? (byte)2 : (byte)0;
            if (err != 0) { status = DRDY | DSC | ERR; error = err; return; }
            if (loaded.Length < at + 256) Array.Resize(ref loaded, (int)at + 256);
            Array.Copy(buf, 4, loaded, at, 256);
            if (at != 0) { DataOut(512, null, Record); return; }
            microcode = loaded; loaded = new byte[0]; loader = false;
            Ok();
        }
    }
}
