using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module
{
    [DllImport("WNASPI32.dll", EntryPoint="GetASPI32SupportInfo", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetASPI32SupportInfo();
    [DllImport("WNASPI32.dll", EntryPoint="SendASPI32Command", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SendASPI32Command(void* p0);

    public static unsafe HINSTANCE__* hInstWNASPI32;
    public static int platformCheckFlags;
    public static bool isWin9x;

    /// <summary>
    /// Sends a request block to the ASPI layer and, while the layer reports it pending (status 0),
    /// polls its status byte. Returns 0 when the request completed (SS_COMP, 1), else the status.
    /// </summary>
    public static unsafe uint ScsiExec(SRB32_ExecSCSICmd* pSRB)
    {
        uint h;
        h = SendASPI32Command(pSRB);
        while (h == 0 && *((byte*)pSRB + 1) == 0)
        {
            Sleep(1);
        }
        h = *((byte*)pSRB + 1);
        return h == 1 ? 0 : h;
    }

    /// <summary>
    /// Throws the HRESULT (AtlThrow).
    /// </summary>
    public static void AtlThrow(int hr)
    {
        throw new COMException(null, hr);
    }

    /// <summary>
    /// Copies the BSTR held at offset 0; a null BSTR gives null.
    /// </summary>
    public static unsafe int CopyBstrValue(ATL.CComBSTR* h)
    {
        ushort* s = (ushort*)*(int*)h;
        if (s == null)
        {
            return 0;
        }
        return (int)SysAllocStringByteLen((sbyte*)s, SysStringByteLen(s));
    }

    /// <summary>
    /// Stores the interface pointer and takes a reference on it (IUnknown::AddRef, vtable slot 1).
    /// </summary>
    public static unsafe void InitPointerBase(ATL.bf* h, int lp)
    {
        *(int*)h = lp;
        if (lp != 0)
        {
            ComCall((void*)lp, 1);
        }
    }

    /// <summary>
    /// Clears the stored interface pointer, then releases it (IUnknown::Release, vtable slot 2).
    /// </summary>
    public static unsafe void ReleasePointerBase(ATL.bg* h)
    {
        void* p = (void*)*(int*)h;
        if (p != null)
        {
            *(int*)h = 0;
            ComCall(p, 2);
        }
    }

    public static unsafe void InitPointerBaseG(ATL.bg* h, IUnknown* lp)
    {
        InitPointerBase((ATL.bf*)h, (int)lp);
    }

    static unsafe uint ComCall(void* p, int slot)
    {
        return ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)p)[slot])(p);
    }
}
