// Stand-in for NorteVexDirectIO.DirectIO, the port-I/O and PCI library that VelviBex reaches its
// ATA cards through (on Windows a WinDriver-based DLL). It answers from the emulated rack
// (Rack.cs: PCI cards read from rack.ini, ATA drives on their channels, AtaDrive.cs), so the
// program's own ATA protocol runs for real on disk-image files.
using System;
using System.Collections.Generic;
using Stubs;

namespace NorteVexDirectIO
{
    public unsafe class DirectIO
    {
        // The program's own codes it names through this class: a drive's product type and category
        // (the values ProductType and Category take), a step's return code and its thread result.
        public enum PRODUCT_TYPE { ODAWARA = 1, SHUTTLE = 2 }
        public enum PRODUCT_CATEGORY { MOBILE = 0x10, DESKTOP = 0x20 }
        public enum RET_CODE { RET_END = 0, RET_ESC, RET_ERR1, RET_CANT_COMM }
        public static class THREAD_RESULT_CODE
        {
            public const int RET_STATUS_NORMAL = 1;
            public const int RET_STATUS_ABORT = 2;
            public const int RET_STATUS_ERROR = 3;
        }

        /// <summary>Status of the last io_init: 0 when every registered card was found, else 1.</summary>
        public uint m_dwStatus;
        /// <summary>The port index whose card io_init did not find on the bus.</summary>
        public uint m_errorCode;

        struct CardInfo { public uint Vendor, Device, BaseAddr; public byte PortType; }
        readonly Dictionary<int, CardInfo> ports = new Dictionary<int, CardInfo>();
        bool open;
        PciCard lastCard;

        /// <summary>Opens the driver: the rack's cards are read; the ports open with io_init.</summary>
        public void io_DriverOpen() { GC.KeepAlive(Rack.Cards); }

        /// <summary>Opens the ports registered with set_cardInfo; 0 when a registered card is not on the bus.</summary>
        public int io_init()
        {
            m_dwStatus = 0;
            foreach (var p in ports)
                if (p.Value.Vendor != 0 && p.Value.BaseAddr != 0 && Rack.Cards.Find(c => c.VendorId == p.Value.Vendor && c.DeviceId == p.Value.Device) == null)
                {
                    m_dwStatus = 1;
                    m_errorCode = (uint)p.Key;
                }
            open = m_dwStatus == 0;
            return open ? 1 : 0;
        }

        public void io_end() { open = false; }
        public int Is_Open() { return open ? 1 : 0; }

        public void set_cardInfo(int index, uint memBase, byte portType, uint vendorId, uint deviceId, uint slot, uint addSpace, uint baseAddr)
        {
            ports[index] = new CardInfo { Vendor = vendorId, Device = deviceId, BaseAddr = baseAddr, PortType = portType };
        }

        // A port registered with bit 10h of its type has memory-mapped registers; others are I/O ports.
        bool Mem(int index)
        {
            CardInfo c;
            return ports.TryGetValue(index, out c) && (c.PortType & 0x10) != 0;
        }

        uint In(int index, uint addr, int size) { return Mem(index) ? Rack.MemRead(addr, size) : Rack.PortRead(addr, size); }

        void Out(int index, uint addr, int size, uint data)
        {
            if (Mem(index)) Rack.MemWrite(addr, size, data); else Rack.PortWrite(addr, size, data);
        }

        public byte in_port(uint addr) { return (byte)Rack.PortRead(addr, 1); }
        public byte in_port(int index, uint addr) { return (byte)In(index, addr, 1); }
        public ushort in_portw(int index, uint addr) { return (ushort)In(index, addr, 2); }
        public uint in_portdw(int index, uint addr) { return In(index, addr, 4); }
        public void out_port(int index, uint addr, byte data) { Out(index, addr, 1, data); }
        public void out_portw(int index, uint addr, ushort data) { Out(index, addr, 2, data); }
        public void out_portdw(int index, uint addr, uint data) { Out(index, addr, 4, data); }

        /// <summary>256 accesses of an ATA data port, one 16-bit word to or from each element.</summary>
        public void in_portw256(int index, uint addr, uint* buffer) { Block(index, addr, 2, buffer, false); }
        public void in_portdw256(int index, uint addr, uint* buffer) { Block(index, addr, 4, buffer, false); }
        public void out_portw256(int index, uint addr, uint* buffer) { Block(index, addr, 2, buffer, true); }
        public void out_portdw256(int index, uint addr, uint* buffer) { Block(index, addr, 4, buffer, true); }

        void Block(int index, uint addr, int size, uint* buffer, bool write)
        {
            AtaChannel ch = Mem(index) ? null : Rack.ChannelAt(addr);
            for (int i = 0; i < 256; i++)
                if (ch != null) { if (write) ch.Write(0, (ushort)buffer[i]); else buffer[i] = (ushort)ch.Read(0, size); }
                else if (write) Out(index, addr, size, (ushort)buffer[i]);
                else buffer[i] = (ushort)In(index, addr, size);
        }

        // ---- bus-master DMA: the area is the channel's; ReadDMA/WriteDMA issue READ/WRITE DMA EXT ----

        AtaChannel Channel(int index)
        {
            CardInfo c;
            return ports.TryGetValue(index, out c) ? Rack.ChannelAt(c.BaseAddr) : null;
        }

        public void InitializeDMA(int index, uint sectors)
        {
            AtaChannel ch = Channel(index);
            if (ch != null) lock (ch) ch.DmaArea = new byte[sectors * 512];
        }

        public void WriteBuffer(int index, uint sectors, byte* data)
        {
            AtaChannel ch = Channel(index);
            if (ch == null || ch.DmaArea == null) return;
            lock (ch)
                for (int i = 0; i < sectors * 512 && i < ch.DmaArea.Length; i++) ch.DmaArea[i] = data[i];
        }

        void Dma(int index, byte command, uint lba, uint sectors)
        {
            AtaChannel ch = Channel(index);
            if (ch == null) return;
            lock (ch)
            {
                byte[] tf = { 0, (byte)(sectors >> 8), (byte)(lba >> 24), 0, 0, 0, (byte)sectors, (byte)lba, (byte)(lba >> 8), (byte)(lba >> 16) };
                for (int i = 0; i < 10; i++) ch.Write(1 + i % 5, tf[i]);
                ch.Write(6, 0xE0);
                ch.DmaRun = true;
                ch.Write(7, command);
                ch.DmaRun = false;
            }
        }

        public void ReadDMA(int index, uint lba, uint sectors, byte* data, ushort deviceId)
        {
            Dma(index, 0x25, lba, sectors);
            AtaChannel ch = Channel(index);
            if (ch == null || ch.DmaArea == null) return;
            lock (ch)
                for (int i = 0; i < sectors * 512 && i < ch.DmaArea.Length; i++) data[i] = ch.DmaArea[i];
        }

        public void WriteDMA(int index, uint lba, uint sectors, byte* data) { Dma(index, 0x35, lba, sectors); }

        public void ReleaseDMA(int index)
        {
            AtaChannel ch = Channel(index);
            if (ch != null) lock (ch) ch.DmaArea = null;
        }

        // ---- PCI bus ----

        public uint PCI_CountCards() { return (uint)Rack.Cards.Count; }

        /// <summary>Vendor and device ID of every card, two entries per card.</summary>
        public void GetList_PCICards(uint* ids)
        {
            List<PciCard> cards = Rack.Cards;
            for (int i = 0; i < cards.Count; i++) { ids[2 * i] = cards[i].VendorId; ids[2 * i + 1] = cards[i].DeviceId; }
        }

        /// <summary>32 words per card: bus, slot, function, IRQ, I/O range count, memory range count,
        /// then per range a kind (0 I/O, 1 memory), start and end.</summary>
        public int Get_PCIBus_Config(uint* config, int bus, int slot, int function)
        {
            List<PciCard> cards = Rack.Cards;
            for (int i = 0; i < cards.Count; i++)
            {
                uint* p = config + 32 * i;
                p[0] = (uint)cards[i].Bus; p[1] = (uint)cards[i].Slot; p[2] = (uint)cards[i].Function; p[3] = (uint)cards[i].Irq;
                p[4] = p[5] = 0;
                foreach (PciBar b in cards[i].Bars)
                {
                    if (b == null) continue;
                    uint* r = p + 6 + 3 * (p[4] + p[5]);
                    r[0] = b.Io ? 0u : 1u; r[1] = b.Base; r[2] = b.Base + b.Size - 1;
                    if (b.Io) p[4]++; else p[5]++;
                }
            }
            return 0;
        }

        PciCard Find(uint vendorId, uint deviceId, uint instance)
        {
            List<PciCard> same = Rack.Cards.FindAll(c => c.VendorId == vendorId && c.DeviceId == deviceId);
            return instance < same.Count ? lastCard = same[(int)instance] : null;
        }

        /// <summary>The configuration space of the instance-th card with these IDs, 128 words, and
        /// all ones for the 128 words of extended space a PCI card does not have.</summary>
        public void Get_PCIConfigDump(ushort* dump, uint vendorId, uint deviceId, uint instance)
        {
            PciCard c = Find(vendorId, deviceId, instance);
            if (c == null) return;
            for (int i = 0; i < 256; i++) dump[i] = i < 128 ? BitConverter.ToUInt16(c.Config, 2 * i) : (ushort)0xFFFF;
        }

        /// <summary>Reads (mode 0, 1, 2: byte, word, dword) or writes (mode 10, 11, 12) at offset in
        /// address space (BAR) addrSpace of a card.</summary>
        public void PCI_CardReadWrite(uint vendorId, uint deviceId, uint instance, uint addrSpace, uint offset, uint mode, uint* data)
        {
            PciCard c = Find(vendorId, deviceId, instance);
            if (c == null || addrSpace > 5 || c.Bars[addrSpace] == null) return;
            PciBar b = c.Bars[addrSpace];
            int size = 1 << (int)(mode % 10);
            if (mode >= 10) { if (b.Io) Rack.PortWrite(b.Base + offset, size, *data); else Rack.MemWrite(b.Base + offset, size, *data); }
            else *data = b.Io ? Rack.PortRead(b.Base + offset, size) : Rack.MemRead(b.Base + offset, size);
        }

        /// <summary>Base address of an address space of the card last looked up.</summary>
        public uint get_DirectAddress(int addrSpace)
        {
            return lastCard != null && addrSpace >= 0 && addrSpace < 6 && lastCard.Bars[addrSpace] != null ? lastCard.Bars[addrSpace].Base : 0;
        }
    }
}

namespace NorteVexDirectIO.Constants
{
    // Device/head register parts that the vendor command classes OR together.
    public static class DriveAddress { public const int Primary = 0x00; }
    public static class DriveHead { public const int Execute = 0xA0; }
}
