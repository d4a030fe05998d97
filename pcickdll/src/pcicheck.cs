using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Stubs;

// The C runtime and Win32 types the native half hands around by pointer.
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct _OVERLAPPED { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _SECURITY_ATTRIBUTES { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct _iobuf { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _s__ThrowInfo { }
/// <summary>std::exception: vtable, message, whether the message is owned.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Lockit { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _String_base { }
    /// <summary>std::runtime_error: the exception, then its message string at offset 12.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct runtime_error { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Timevec { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct locale { }
    /// <summary>std::string: allocator, 16-byte buffer or heap pointer at 4, size at 20, capacity at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct basic_string { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _String_val { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct allocator { }
}

internal unsafe partial class Module
{
    /// <summary>Takes one more reference on a locale implementation (its count follows the vtable).</summary>
    public static void LocaleIncref(int impl)
    {
        if (impl != 0) (*(int*)(impl + 4))++;
    }

    /// <summary>Assigns count characters of _Right from pos (all that remain for a larger count) to a.</summary>
    public static std.basic_string* StringAssign(std.basic_string* a, std.basic_string* _Right, uint pos, uint count)
    {
        uint n = Math.Min(count, StringSize(_Right) - pos);
        sbyte* from = StringPtr(_Right) + pos;
        if (n >= (uint)(*(int*)((byte*)a + 24)))
        {
            sbyte* heap = AllocateChars(n + 1, null);
            MoveChars(heap, from, n);
            StringTidy(a);
            *(int*)((byte*)a + 4) = (int)heap;
            *(int*)((byte*)a + 24) = (int)n;
        }
        else
            MoveChars(StringPtr(a), from, n);
        *(int*)((byte*)a + 20) = (int)n;
        StringPtr(a)[n] = 0;
        return a;
    }

    /// <summary>
    /// Scans the PCI bus and writes pci.ini in the working folder: a leading empty line, then per
    /// card its number, class code, vendor and device ID, bus, slot and function, one line per I/O
    /// and memory range (numbered per kind), its IRQ and the dword at config offset 10h. Without
    /// check_all_flag only storage controllers and CardBus bridges are listed; with_raw_data_flag
    /// adds the card's configuration space, 16 bytes a line. The bus is read through the rack's
    /// kernel-driver stand-in (stubs/DirectIO/Rack.cs). Returns 0.
    /// </summary>
    public static int pcicheck_main(int check_all_flag, int with_raw_data_flag)
    {
        var ini = new StringBuilder("\r\n");
        int no = 0;
        foreach (PciCard card in Rack.Cards)
        {
            byte[] cfg = card.Config;
            if (check_all_flag == 0 && cfg[11] != 0x01 && !(cfg[11] == 0x06 && cfg[10] == 0x07)) continue;
            ini.Append("No," + (no++).ToString("D2") + ",BaseCode," + BitConverter.ToUInt32(cfg, 8).ToString("x8") + ",VID," + card.VendorId.ToString("x4")
                + ",DID," + card.DeviceId.ToString("x4") + ",Bus," + card.Bus + ",Slt," + card.Slot + ",Fun," + card.Function + "\r\n");
            int io = 0, mem = 0;
            foreach (PciBar bar in card.Bars)
                if (bar != null)
                    ini.Append((bar.Io ? "I/O," + io++ : "Mem," + mem++) + "," + bar.Base.ToString("x4") + "," + (bar.Base + bar.Size - 1).ToString("x4") + "\r\n");
            ini.Append("Irq,0," + card.Irq.ToString("x") + "\r\n");
            ini.Append("CardBus10h," + BitConverter.ToUInt32(cfg, 0x10).ToString("x8") + "\r\n");
            for (int off = 0; with_raw_data_flag != 0 && off < cfg.Length; off += 16)
                ini.Append("Raw," + off.ToString("x2") + "," + BitConverter.ToString(cfg, off, 16).Replace("-", " ").ToLower() + "\r\n");
        }
        File.WriteAllText("pci.ini", ini.ToString());
        return 0;
    }
}
