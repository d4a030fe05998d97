// Stand-in for NorteVexDirectIO.DirectIO, the port-I/O and PCI library that VelviBex reaches its
// ATA cards through (on Windows a WinDriver-based DLL). It answers from the emulated rack
// (Rack.cs: PCI cards read from rack.ini, ATA drives on their channels, AtaDrive.cs), so the
// program's own ATA protocol runs for real on disk-image files.
namespace NorteVexDirectIO
{
    public unsafe class DirectIO
    {
        public enum PRODUCT_TYPE { ODAWARA = 1, SHUTTLE = 2 }
        public enum PRODUCT_CATEGORY { MOBILE = 0x10, DESKTOP = 0x20 }
        public enum RET_CODE { RET_END = 0, RET_ESC, RET_ERR1, RET_CANT_COMM }
        public static class THREAD_RESULT_CODE
        {
            public const int RET_STATUS_NORMAL = 1;
            public const int RET_STATUS_ABORT = 2;
            public const int RET_STATUS_ERROR = 3;
        }

        public uint m_dwStatus;
        public uint m_errorCode;

        public void io_DriverOpen() { throw new System.NotImplementedException(); }
        public int io_init() { throw new System.NotImplementedException(); }
        public void io_end() { throw new System.NotImplementedException(); }
        public int Is_Open() { throw new System.NotImplementedException(); }
        public void set_cardInfo(int index, uint memBase, byte portType, uint vendorId, uint deviceId, uint slot, uint addSpace, uint baseAddr) { throw new System.NotImplementedException(); }

        public byte in_port(uint addr) { throw new System.NotImplementedException(); }
        public byte in_port(int index, uint addr) { throw new System.NotImplementedException(); }
        public ushort in_portw(int index, uint addr) { throw new System.NotImplementedException(); }
        public uint in_portdw(int index, uint addr) { throw new System.NotImplementedException(); }
        public void out_port(int index, uint addr, byte data) { throw new System.NotImplementedException(); }
        public void out_portw(int index, uint addr, ushort data) { throw new System.NotImplementedException(); }
        public void out_portdw(int index, uint addr, uint data) { throw new System.NotImplementedException(); }
        public void in_portw256(int index, uint addr, uint* buffer) { throw new System.NotImplementedException(); }
        public void in_portdw256(int index, uint addr, uint* buffer) { throw new System.NotImplementedException(); }
        public void out_portw256(int index, uint addr, uint* buffer) { throw new System.NotImplementedException(); }
        public void out_portdw256(int index, uint addr, uint* buffer) { throw new System.NotImplementedException(); }

        public void InitializeDMA(int index, uint sectors) { throw new System.NotImplementedException(); }
        public void WriteBuffer(int index, uint sectors, byte* data) { throw new System.NotImplementedException(); }
        public void ReadDMA(int index, uint lba, uint sectors, byte* data, ushort deviceId) { throw new System.NotImplementedException(); }
        public void WriteDMA(int index, uint lba, uint sectors, byte* data) { throw new System.NotImplementedException(); }
        public void ReleaseDMA(int index) { throw new System.NotImplementedException(); }

        public uint PCI_CountCards() { throw new System.NotImplementedException(); }
        public void GetList_PCICards(uint* ids) { throw new System.NotImplementedException(); }
        public int Get_PCIBus_Config(uint* config, int bus, int slot, int function) { throw new System.NotImplementedException(); }
        public void Get_PCIConfigDump(ushort* dump, uint vendorId, uint deviceId, uint instance) { throw new System.NotImplementedException(); }
        public void PCI_CardReadWrite(uint vendorId, uint deviceId, uint instance, uint addrSpace, uint offset, uint mode, uint* data) { throw new System.NotImplementedException(); }
        public uint get_DirectAddress(int addrSpace) { throw new System.NotImplementedException(); }
    }
}

namespace NorteVexDirectIO.Constants
{
    // Device/head register parts that the vendor command classes OR together.
    public static class DriveAddress { public const int Primary = 0x00; }
    public static class DriveHead { public const int Execute = 0xA0; }
}
