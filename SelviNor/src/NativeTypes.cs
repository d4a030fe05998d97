using System.Runtime.InteropServices;

// The native structures of the ASPI and Win32/ATL headers that Module.cs and AspiIO.cs reach only
// through pointers. They declare no fields: each keeps its 32-bit size, and the code reads and
// writes their bytes at the offsets given here.

/// <summary>
/// ASPI host adapter inquiry (SC_HA_INQUIRY): Cmd@0 Status@1 HaId@2 Flags@3 Hdr_Rsvd@4 HA_Count@8
/// HA_SCSI_ID@9 HA_ManagerId[16]@10 HA_Identifier[16]@26 HA_Unique[16]@42 HA_Rsvd1@58.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 60)]
public struct SRB32_HAInquiry { }

/// <summary>
/// ASPI get device type (SC_GET_DEV_TYPE): the 8-byte header, Target@8 Lun@9 DeviceType@10
/// Rsvd1@11.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct SRB32_GDEVBlock { }

/// <summary>
/// ASPI execute SCSI command (SC_EXEC_SCSI_CMD): the 8-byte header, Target@8 Lun@9 Rsvd1@10
/// BufLen@12 BufPointer@16 (4 bytes) SenseLen@20 CDBLen@21 HaStat@22 TargStat@23 PostProc@24
/// (4 bytes) Rsvd2[20]@28 CDBByte[16]@48 SenseArea[34]@64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 98)]
public struct SRB32_ExecSCSICmd { }

/// <summary>
/// ASPI32BUFF: AB_BufPointer@0 AB_BufLen@4 AB_ZeroFill@8 AB_Reserved@12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct tag_ASPI32BUFF { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HINSTANCE__ { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct HKEY__ { }

[StructLayout(LayoutKind.Sequential, Size = 148)]
public struct _OSVERSIONINFOA { }

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct _RTL_CRITICAL_SECTION { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct _SECURITY_ATTRIBUTES { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct _s__ThrowInfo { }

/// <summary>
/// VARIANT: vt@0, value@8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct tagVARIANT { }

/// <summary>
/// A COM object, reached only through its vtable pointer at offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IUnknown { }

namespace ATL
{
    /// <summary>HRESULT@0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct CAtlException { }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct CComCriticalSection { }

    /// <summary>cbSize@0, HINSTANCE@4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct CAtlBaseModule { }

    /// <summary>BSTR@0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct CComBSTR { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct CComVariant { }

    /// <summary>HANDLE@0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct CHandle { }

    /// <summary>HKEY@0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct CRegKey { }

    /// <summary>cbSize@0 (44), critical section@4, int@28, class atom array@32.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)]
    public struct _ATL_WIN_MODULE70 { }

    /// <summary>Simple array of ushort atoms: items@0, count@4, capacity@8.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct CSimpleArray { }

    /// <summary>Temporary buffer: pointer@0, 128-byte inline buffer@4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 132)]
    public struct CTempBuffer { }

    /// <summary>Wide to ANSI conversion: pointer@0, 128-byte inline buffer@4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 132)]
    public struct CW2A { }

    /// <summary>Interface pointer wrappers: pointer@0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct e { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct f { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct g { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct bf { }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct bg { }

    namespace _ATL_SAFE_ALLOCA_IMPL
    {
        /// <summary>List head@0.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        public struct CAtlSafeAllocBufferManager
        {
            /// <summary>Node header, caller data@8.</summary>
            [StructLayout(LayoutKind.Sequential, Size = 8)]
            public struct CAtlSafeAllocBufferNode { }
        }
    }
}
