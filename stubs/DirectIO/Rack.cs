// The emulated rack behind the hardware stand-ins: the PCI cards and the ATA drives that rack.ini
// names (see the comments in stubs/rack.ini for every key). It plays the part of the kernel
// driver: it lists the cards on the bus with their configuration space and resources, and answers
// port and physical-memory accesses. A card's I/O BAR pair 2n/2n+1 is the command block and the
// control block of ATA channel n (as in PCI IDE native mode); every other BAR is plain register
// space that keeps what is written to it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs
{
    public static class Rack
    {
        static readonly object sync = new object();
        static string loaded;
        static List<PciCard> cards = new List<PciCard>();

        /// <summary>VELVIBEX_RACK if set, else rack.ini beside this assembly.</summary>
        public static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("VELVIBEX_RACK");
                return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetDirectoryName(typeof(Rack).Assembly.Location), "rack.ini") : p;
            }
        }

        /// <summary>The cards on the emulated bus, read again when the rack file named changes.</summary>
        public static List<PciCard> Cards
        {
            get
            {
                lock (sync)
                {
                    string p = FilePath;
                    if (p != loaded)
                    {
                        foreach (PciCard c in cards)
                            foreach (AtaChannel ch in c.Channels)
                                foreach (AtaDrive d in ch.Drives)
                                    if (d != null) d.Close();
                        cards = Load(p);
                        loaded = p;
                    }
                    return cards;
                }
            }
        }

        /// <summary>Sections of an ini file by name; keys are case-insensitive, ';' and '#' start comments.</summary>
        public static Dictionary<string, Dictionary<string, string>> ReadIni(string path)
        {
            var ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> sec = null;
            if (!File.Exists(path)) return ini;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#') continue;
                if (line[0] == '[' && line.EndsWith("]"))
                    ini[line.Substring(1, line.Length - 2).Trim()] = sec = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                else if (sec != null && line.IndexOf('=') > 0)
                    sec[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return ini;
        }

        static List<PciCard> Load(string path)
        {
            var ini = ReadIni(path);
            var list = new List<PciCard>();
            for (int n = 0; ini.ContainsKey("Card" + n); n++)
                list.Add(new PciCard(ini["Card" + n]));
            foreach (var s in ini)
            {
                if (!s.Key.StartsWith("ATA", StringComparison.OrdinalIgnoreCase)) continue;
                var k = s.Value;
                PciCard card = list[Convert.ToInt32(k["Card"])];
                AtaChannel ch = card.Channels[Convert.ToInt32(k["Channel"])];
                ch.Drives[Convert.ToInt32(k["Device"])] = new AtaDrive(k, Path.GetDirectoryName(Path.GetFullPath(path))) { Bus = ch };
            }
            return list;
        }

        /// <summary>Reads or writes 1, 2 or 4 bytes at an I/O port or at a physical address inside a
        /// memory BAR; what no card decodes reads as all ones.</summary>
        public static uint PortRead(uint port, int size) { return Access(port, true, size, null); }
        public static void PortWrite(uint port, int size, uint value) { Access(port, true, size, value); }
        public static uint MemRead(uint address, int size) { return Access(address, false, size, null); }
        public static void MemWrite(uint address, int size, uint value) { Access(address, false, size, value); }

        static uint Access(uint addr, bool io, int size, uint? value)
        {
            foreach (PciCard c in Cards)
            {
                int bar = c.Decode(addr, io);
                if (bar < 0) continue;
                if (value == null) return c.Read(bar, addr - c.Bars[bar].Base, size);
                c.Write(bar, addr - c.Bars[bar].Base, size, value.Value);
                return 0;
            }
            return size == 4 ? 0xFFFFFFFF : (1u << (8 * size)) - 1;
        }

        /// <summary>The ATA channel whose command block starts at this port, or null.</summary>
        public static AtaChannel ChannelAt(uint port)
        {
            foreach (PciCard c in Cards)
                for (int n = 0; n < c.Channels.Count; n++)
                    if (c.Bars[2 * n].Base == port) return c.Channels[n];
            return null;
        }
    }

    public class PciBar
    {
        public bool Io;
        public uint Base, Size;
        internal byte[] Regs;
    }

    public class PciCard
    {
        public readonly byte[] Config = new byte[256];
        public readonly int Bus, Slot, Function, Irq;
        public readonly PciBar[] Bars = new PciBar[6];
        public readonly List<AtaChannel> Channels = new List<AtaChannel>();

        public ushort VendorId { get { return BitConverter.ToUInt16(Config, 0); } }
        public ushort DeviceId { get { return BitConverter.ToUInt16(Config, 2); } }
        /// <summary>The card's device instance ID as Windows names it: its PCI ids and location.</summary>
        public string InstanceId { get { return string.Format(@"PCI\VEN_{0:X4}&DEV_{1:X4}\{2}&{3}&{4}", VendorId, DeviceId, Bus, Slot, Function); } }

        internal PciCard(Dictionary<string, string> k)
        {
            Put(0, 2, Hex(k, "Vendor"));
            Put(2, 2, Hex(k, "Device"));
            Put(4, 2, 0x0005);                              // command: I/O and bus master on
            Put(8, 4, Hex(k, "Class") << 8 | Hex(k, "Revision"));
            Bus = Dec(k, "Bus"); Slot = Dec(k, "Slot"); Function = Dec(k, "Function"); Irq = Dec(k, "Irq");
            for (int i = 0; i < 6; i++)
            {
                string v;
                if (!k.TryGetValue("BAR" + i, out v)) continue;
                string[] f = v.Split(',');
                var b = new PciBar { Io = f[0].Trim().ToUpper() == "IO", Base = Convert.ToUInt32(f[1].Trim(), 16), Size = Convert.ToUInt32(f[2].Trim()) };
                b.Regs = new byte[b.Size];
                Bars[i] = b;
                Put(0x10 + 4 * i, 4, b.Base | (b.Io ? 1u : 0u));
            }
            Put(0x2C, 2, Hex(k, "Vendor"));                // subsystem vendor and id
            Put(0x2E, 2, Hex(k, "Device"));
            Config[0x3C] = (byte)Irq;
            Config[0x3D] = 1;                               // INTA#
            for (int n = 0; n < Dec(k, "Channels"); n++) Channels.Add(new AtaChannel());
        }

        static uint Hex(Dictionary<string, string> k, string key)
        {
            string v;
            return k.TryGetValue(key, out v) ? Convert.ToUInt32(v, 16) : 0;
        }

        static int Dec(Dictionary<string, string> k, string key)
        {
            string v;
            return k.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0;
        }

        void Put(int off, int len, uint v)
        {
            for (int i = 0; i < len; i++) Config[off + i] = (byte)(v >> (8 * i));
        }

        internal int Decode(uint addr, bool io)
        {
            for (int i = 0; i < 6; i++)
                if (Bars[i] != null && Bars[i].Io == io && addr >= Bars[i].Base && addr - Bars[i].Base < Bars[i].Size) return i;
            return -1;
        }

        /// <summary>Register n of a channel: 0-7 the command block, 8 device control / alternate status.</summary>
        int ChannelReg(int bar, uint off)
        {
            if (!Bars[bar].Io || bar / 2 >= Channels.Count) return -1;
            if (bar % 2 == 0) return off < 8 ? (int)off : -1;
            return off == 2 ? 8 : -1;
        }

        internal uint Read(int bar, uint off, int size)
        {
            int reg = ChannelReg(bar, off);
            if (reg >= 0) return Channels[bar / 2].Read(reg, size);
            uint v = 0;
            lock (Bars[bar].Regs)
                for (int i = 0; i < size && off + i < Bars[bar].Size; i++) v |= (uint)Bars[bar].Regs[off + i] << (8 * i);
            return v;
        }

        internal void Write(int bar, uint off, int size, uint value)
        {
            int reg = ChannelReg(bar, off);
            if (reg >= 0) { Channels[bar / 2].Write(reg, value); return; }
            lock (Bars[bar].Regs)
                for (int i = 0; i < size && off + i < Bars[bar].Size; i++) Bars[bar].Regs[off + i] = (byte)(value >> (8 * i));
        }
    }
}
