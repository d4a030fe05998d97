using System;
using System.Runtime.InteropServices;
using Stubs;

/// <summary>Win32 OVERLAPPED, handed to DeviceIoControl by pointer only.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct _OVERLAPPED { }

/// <summary>Win32 SECURITY_ATTRIBUTES, handed to CreateFileA by pointer only.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct _SECURITY_ATTRIBUTES { }

/// <summary>The block directmem keeps for the driver: its handle at offset 0, then the card
/// registration request (item count at 4, 20 items of 40 bytes from 8, the card handle at 812).</summary>
[StructLayout(LayoutKind.Sequential, Size = 952)]
internal struct DIRECTMEM_STRUCT { }

partial class Module
{
    /// <summary>Sends one request to the driver: the parameter block goes in and comes back.</summary>
    public unsafe static int SendDriverRequest(uint ioctl, int hWD, void* param, uint size, int fWait)
    {
        uint returned;
        return DeviceIoControl((void*)hWD, ioctl, param, size, param, size, &returned, null);
    }

    /// <summary>
    /// Reads or writes renge units of one byte, word or dword (word1_dword2flag 0, 1, 2) at an I/O
    /// port (io_flag 1) or a physical memory address (io_flag 0), one after another or all at the
    /// same address (AccessToSameAddressFlag). A write stores data in every unit; a read leaves the
    /// last unit in data and every unit in data_array (a dword as two entries, low word first).
    /// The driver is reached through the rack's kernel-driver stand-in (stubs/DirectIO/Rack.cs).
    /// </summary>
    public static int directmem_main(uint address, uint renge, int io_flag, int word1_dword2flag, int writeflag, ref uint data, ushort[] data_array, int AccessToSameAddressFlag)
    {
        int size = word1_dword2flag == 2 ? 4 : word1_dword2flag == 1 ? 2 : 1;
        int entry = 0;
        for (uint i = 0; i < Math.Max(renge, 1u); i++)
        {
            uint at = AccessToSameAddressFlag != 0 ? address : address + i * (uint)size;
            if (writeflag != 0)
            {
                if (io_flag != 0) Rack.PortWrite(at, size, data); else Rack.MemWrite(at, size, data);
                continue;
            }
            data = io_flag != 0 ? Rack.PortRead(at, size) : Rack.MemRead(at, size);
            for (int k = 0; k < size; k += 2)
                if (entry < data_array.Length) data_array[entry++] = (ushort)(data >> (8 * k));
        }
        return 0;
    }
}
