using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.VisualC;

internal partial class Module
{
    // Methods
    [DllImport("KERNEL32.dll", EntryPoint="GetVersionExA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetVersionExA(_OSVERSIONINFOA* p0);
    [DllImport("KERNEL32.dll", EntryPoint="InterlockedExchange", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedExchange(int* p0, int p1);
    [DllImport("KERNEL32.dll", EntryPoint="GetACP", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetACP();
    [DllImport("KERNEL32.dll", EntryPoint="GetLocaleInfoA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);
    [DllImport("KERNEL32.dll", EntryPoint="GetThreadLocale", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();
    [DllImport("MSVCR70.dll", ExactSpelling=true, EntryPoint="_CxxThrowException", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [DllImport("OLEAUT32.dll", EntryPoint="SysStringByteLen", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringByteLen(ushort* p0);
    [DllImport("OLEAUT32.dll", EntryPoint="SysAllocStringByteLen", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* SysAllocStringByteLen(sbyte* p0, uint p1);
    [DllImport("OLEAUT32.dll", EntryPoint="VariantCopy", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);
    [DllImport("KERNEL32.dll", EntryPoint="GetVersion", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetVersion();
    [DllImport("KERNEL32.dll", EntryPoint="MultiByteToWideChar", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);
    [DllImport("KERNEL32.dll", EntryPoint="GetEnvironmentVariableA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetEnvironmentVariableA(sbyte* p0, sbyte* p1, uint p2);
    [DllImport("KERNEL32.dll", EntryPoint="CompareStringA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CompareStringA(uint p0, uint p1, sbyte* p2, int p3, sbyte* p4, int p5);
    [DllImport("KERNEL32.dll", EntryPoint="lstrlenW", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrlenW(ushort* p0);
    [DllImport("MSVCR70.dll", EntryPoint="_resetstkoflw", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern int _resetstkoflw();
    [DllImport("KERNEL32.dll", EntryPoint="WideCharToMultiByte", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WideCharToMultiByte(uint p0, uint p1, ushort* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);
    [DllImport("KERNEL32.dll", EntryPoint="GetStringTypeExA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetStringTypeExA(uint p0, uint p1, sbyte* p2, int p3, ushort* p4);
    [DllImport("KERNEL32.dll", EntryPoint="lstrcmpiA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrcmpiA(sbyte* p0, sbyte* p1);
    [DllImport("MSVCR70.dll", ExactSpelling=true, EntryPoint="wcscpy", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* wcscpy(ushort* p0, ushort* p1);
    [DllImport("KERNEL32.dll", EntryPoint="lstrlenA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrlenA(sbyte* p0);
    [DllImport("USER32.dll", EntryPoint="CharLowerA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* CharLowerA(sbyte* p0);
    [DllImport("USER32.dll", EntryPoint="CharUpperA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* CharUpperA(sbyte* p0);
    [DllImport("MSVCR70.dll", ExactSpelling=true, EntryPoint="memset", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);
    [DllImport("CLSIDTAB.dll", ExactSpelling=true, EntryPoint="getClsidTable", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void GetClsidTable();
    [DllImport("USER32.dll", EntryPoint="UnregisterClassA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UnregisterClassA(sbyte* p0, HINSTANCE__* p1);
    [DllImport("KERNEL32.dll", EntryPoint="DeleteCriticalSection", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [DllImport("KERNEL32.dll", EntryPoint="InitializeCriticalSection", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);
    [DllImport("KERNEL32.dll", EntryPoint="LocalAlloc", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    private static extern unsafe void* LocalAlloc(uint p0, uint p1);
    /// <summary>
    /// Calls LocalAlloc with no flags, so the block's contents are not zeroed; the
    /// SRB32_MC_ExecSCSICmd constructor clears each block with memset right after allocating it. A
    /// null return is passed straight back to the caller.
    /// </summary>
    public static unsafe void* AllocateMemory(uint p0)
    {
        return LocalAlloc(0, p0);
    }
    [DllImport("KERNEL32.dll", EntryPoint="Sleep", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);
    [DllImport("KERNEL32.dll", EntryPoint="CloseHandle", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CloseHandle(void* p0);
    [DllImport("KERNEL32.dll", EntryPoint="WaitForSingleObject", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint WaitForSingleObject(void* p0, uint p1);
    [DllImport("KERNEL32.dll", EntryPoint="CreateEventA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CreateEventA(_SECURITY_ATTRIBUTES* p0, int p1, int p2, sbyte* p3);
    [DllImport("KERNEL32.dll", EntryPoint="FreeLibrary", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);
    [DllImport("KERNEL32.dll", EntryPoint="LoadLibraryA", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);
    [DllImport("MSVCR70.dll", ExactSpelling=true, EntryPoint="malloc", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);
    [DllImport("MSVCR70.dll", ExactSpelling=true, EntryPoint="free", CallingConvention=CallingConvention.Cdecl, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);
    [DllImport("KERNEL32.dll", EntryPoint="RaiseException", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RaiseException(uint p0, uint p1, uint p2, uint* p3);
    [DllImport("KERNEL32.dll", EntryPoint="GetLastError", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();
    [DllImport("KERNEL32.dll", EntryPoint="LocalFree", CallingConvention=CallingConvention.StdCall, PreserveSig=true, SetLastError=false)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReleaseLocal(void* p0, uint p1, void* p2);

    // Methods
    public static unsafe void* AllocateBytes(uint nBytes)
    {
        // Paired with FreeBytes, which hands the block back to the same C runtime free;
        // AllocateTempHeap and FreeTempHeap rely on this pairing.
        return malloc(nBytes);
    }

    public static unsafe void FreeBytes(void* p)
    {
        free(p);
    }

    /// <summary>
    /// Swaps the slot atomically by treating both the slot and the new value as 32-bit integers for
    /// InterlockedExchange, and returns the slot's previous contents as a pointer;
    /// SelectPlatformThunk uses it to publish the chosen function pointer.
    /// </summary>
    public static unsafe void* InterlockedExchangePointer(void** pp, void* pNew)
    {
        return (void*)InterlockedExchange((int*)pp, (int)pNew);
    }

    /// <summary>
    /// Fixed code page value 3, which InitWideToAnsi passes to ConvertWideToAnsi and on to
    /// WideCharToMultiByte.
    /// </summary>
    public static uint GetConversionCodePage()
    {
        return 3;
    }

    /// <summary>
    /// Raises with zero arguments and a null argument array; GetArrayItem uses it with flags 1 for
    /// an out-of-range index.
    /// </summary>
    public static unsafe void RaiseStructuredException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0, null);
    }

    /// <summary>
    /// Constructs the exception object in place by storing the HRESULT in its first four bytes, and
    /// returns the same pointer so the call can be chained.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CAtlException* InitAtlException(ATL.CAtlException* h, int hr)
    {
        *(int*)h = hr;
        return h;
    }

    /// <summary>
    /// Converts the calling thread's last Win32 error into an HRESULT and passes it to AtlThrow. It
    /// has to run right after the failing call, before anything else can overwrite the last error,
    /// as ConvertWideToAnsi does after WideCharToMultiByte.
    /// </summary>
    public static void ThrowLastError()
    {
        uint h;
        uint p;
        h = GetLastError();

        // Zero, and values that are already negative as signed integers, are passed through
        // unchanged.
        if ((int)h <= 0)
        {
            p = h;
        }
        else
        {
            // Keeps the low 16 bits of the error code and adds facility 7 (0x70000) plus the high
            // failure bit. For example, error 5 becomes 0x80070005, and error 0x10005 is first cut
            // to 5, giving the same result.
            h = h & 65535;
            p = h | 458752 | 2147483648;
        }
        AtlThrow((int)p);
    }

    /// <summary>
    /// Zeroes the 24 bytes the critical section occupies without creating the OS object;
    /// CriticalSectionInit does that later. InitWinModule places this at offset 4, so the next
    /// field starts at 28.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CComCriticalSection* InitCriticalSectionObject(ATL.CComCriticalSection* h)
    {
        memset(h, 0, 24);
        return h;
    }

    /// <summary>
    /// Returns 0 on success. InitializeCriticalSection reports failure by raising a structured
    /// exception instead of returning a code, so the call is wrapped and the exception code is
    /// turned into an HRESULT.
    /// </summary>
    public static unsafe int CriticalSectionInit(ATL.CComCriticalSection* h)
    {
        int p;

        p = 0;
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)h);
        }
        catch
        {
            // Exception code 0xC0000017 maps to 0x8007000E, the same HRESULT the allocation
            // helpers throw when malloc returns null; any other exception maps to 0x80004005.
            if (unchecked((int)0xC0000017) == Marshal.GetExceptionCode())
            {
                p = unchecked((int)0x8007000E);
            }
            else
            {
                p = unchecked((int)0x80004005);
            }
        }
        return p;
    }

    /// <summary>
    /// Deletes the OS critical section and returns 0 in every case; WinModuleTerm calls it before
    /// resetting the module's size field.
    /// </summary>
    public static unsafe int CriticalSectionTerm(ATL.CComCriticalSection* h)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
        return 0;
    }

    /// <summary>
    /// Reads the instance handle stored at byte offset 4 of the base module structure.
    /// </summary>
    public static unsafe HINSTANCE__* GetResourceInstance(ATL.CAtlBaseModule* h)
    {
        return (HINSTANCE__*)(int)(*(void**)((byte*)h + 4));
    }

    /// <summary>
    /// Copy-constructs by reading the first int of the source and passing it to InitPointerBase for
    /// the destination; the source is not modified here.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.e* CopyPointerE(ATL.e* h, ATL.e* lp)
    {
        InitPointerBase((ATL.bf*)h, *(int*)lp);
        return h;
    }

    /// <summary>
    /// Copy-constructs from the source's interface pointer via InitPointerG, which forwards to
    /// InitPointerBaseG.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.f* CopyPointerF(ATL.f* h, ATL.f* lp)
    {
        InitPointerG((ATL.g*)h, *(IUnknown**)lp);
        return h;
    }

    /// <summary>
    /// Forwards release to ReleasePointerBase on the same object viewed as its base.
    /// </summary>
    public static unsafe void ReleasePointerG(ATL.g* h)
    {
        ReleasePointerBase((ATL.bg*)h);
    }

    /// <summary>
    /// Stores the BSTR returned by CopyBstrValue in the destination's first field. A null result is
    /// accepted only when the source itself is null; a null copy of a non-null source is treated as
    /// an allocation failure and thrown with 0x8007000E.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CComBSTR* CopyBstr(ATL.CComBSTR* h, ATL.CComBSTR* src)
    {
        *(int*)h = CopyBstrValue(src);
        if (IsBstrNull(src) || *(int*)h != 0)
        {
            return h;
        }
        AtlThrow(unchecked((int)0x8007000E));
        return h;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsBstrNull(ATL.CComBSTR* h)
    {
        return *(int*)h == 0;
    }

    /// <summary>
    /// Zeroes the destination's 16-bit type field before copying, because VariantCopy releases
    /// whatever the destination already holds, and uninitialised memory there would be released as
    /// if it were a value.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CComVariant* CopyVariant(ATL.CComVariant* h, ATL.CComVariant* varSrc)
    {
        *(short*)h = 0;
        InternalCopyVariant(h, (tagVARIANT*)varSrc);
        return h;
    }

    public static unsafe int VariantCopyInto(ATL.CComVariant* h, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)h, pSrc);
    }

    /// <summary>
    /// Does not throw: when VariantCopy returns a negative HRESULT, the destination's type field is
    /// set to 10 and the failing HRESULT is written at byte offset 8, so the variant itself carries
    /// the error for the caller to inspect.
    /// </summary>
    public static unsafe void InternalCopyVariant(ATL.CComVariant* h, tagVARIANT* pSrc)
    {
        int p = VariantCopyInto(h, pSrc);
        if (p >= 0)
        {
            return;
        }
        *(short*)h = 10;
        *(int*)((byte*)h + 8) = p;
    }

    /// <summary>
    /// The platform check runs only on the first call, guarded by bit 0 of platformCheckFlags. After that the
    /// cached isWin9x flag is used. The high bit of GetVersion set selects the Win9x function, otherwise
    /// the NT one. The chosen pointer is swapped in with an interlocked exchange.
    /// </summary>
    public static unsafe void SelectPlatformThunk(void** ppThunk, void* pfnWin9x, void* pfnNT)
    {
        int h;
        void* h2;

        if ((platformCheckFlags & 1) == 0)
        {
            platformCheckFlags = platformCheckFlags | 1;
            h = (int)(GetVersion() & 2147483648);
            isWin9x = (h != 0) ? true : false;
        }
        if (true == isWin9x)
        {
            h2 = pfnWin9x;
        }
        else
        {
            h2 = pfnNT;
        }
        InterlockedExchangePointer(ppThunk, h2);
    }

    /// <summary>
    /// Transfers the handle: the destination is zeroed, DetachHandle takes the source's handle and
    /// clears the source, and AttachHandle stores it in the destination. Afterwards the source
    /// holds 0.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* p, ATL.CHandle* h)
    {
        *(int*)p = 0;
        AttachHandle(p, DetachHandle(h));
        return p;
    }

    /// <summary>
    /// Overwrites the stored handle without closing any earlier value; MoveHandle zeroes the
    /// destination first.
    /// </summary>
    public static unsafe void AttachHandle(ATL.CHandle* p, void* h)
    {
        *(void**)p = h;
    }

    /// <summary>
    /// Returns the stored handle and clears the slot to 0, handing responsibility for the handle to
    /// the caller.
    /// </summary>
    public static unsafe void* DetachHandle(ATL.CHandle* h)
    {
        void* h2;
        h2 = *(void**)h;
        *(int*)h = 0;
        return h2;
    }

    /// <summary>
    /// Constructs the critical section at offset 4 and the simple array at offset 32 in place. It
    /// sets neither the size field at offset 0 nor the int at 28; WinModuleInit checks the first
    /// and zeroes the second.
    /// </summary>
    [SpecialName]
    public static unsafe ATL._ATL_WIN_MODULE70* InitWinModule(ATL._ATL_WIN_MODULE70* h)
    {
        InitCriticalSectionObject((ATL.CComCriticalSection*)((byte*)h + 4));
        InitSimpleArray((ATL.CSimpleArray*)((byte*)h + 32));
        return h;
    }

    /// <summary>
    /// Frees only the array's storage; the critical section is deleted in WinModuleTerm, not here.
    /// </summary>
    public static unsafe void DestroyWinModule(ATL._ATL_WIN_MODULE70* h)
    {
        DestroySimpleArray((ATL.CSimpleArray*)((byte*)h + 32));
    }

    /// <summary>
    /// Same transfer as MoveHandle for a registry key: the destination is zeroed, the source key is
    /// detached, leaving the source 0, and attached to the destination.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CRegKey* MoveRegKey(ATL.CRegKey* h, ATL.CRegKey* key)
    {
        *(int*)h = 0;
        AttachRegKey(h, DetachRegKey(key));
        return h;
    }

    public static unsafe HKEY__* DetachRegKey(ATL.CRegKey* h)
    {
        void* h2;
        h2 = *(void**)h;
        *(int*)h = 0;
        return (HKEY__*)h2;
    }

    /// <summary>
    /// Stores the key without closing any key already held.
    /// </summary>
    public static unsafe void AttachRegKey(ATL.CRegKey* h, HKEY__* hKey)
    {
        *(HKEY__**)h = hKey;
    }

    /// <summary>
    /// Unregisters each entry of the array at offset 32 against hInst, empties the array, deletes
    /// the critical section at offset 4 and writes 0 into the size field. Because of that last step
    /// a second call finds size 0 and returns 0 without doing the work again.
    /// </summary>
    public static unsafe int WinModuleTerm(ATL._ATL_WIN_MODULE70* pWinModule, HINSTANCE__* hInst)
    {
        int p;
        int p2;

        // A null pointer, or a size field that is neither 0 nor 44, returns 0x80070057; a size of
        // 0 means the module is already terminated and counts as success.
        if (pWinModule == null)
        {
            p = unchecked((int)0x80070057);
        }
        else if (*(int*)pWinModule == 0)
        {
            p = 0;
        }
        else if (*(int*)pWinModule != 44)
        {
            p = unchecked((int)0x80070057);
        }
        else
        {
            p2 = 0;
            // The size is re-read on each pass, and GetArrayItem raises a structured exception if
            // the index is out of range.
            while (p2 < GetArraySize((ATL.CSimpleArray*)((byte*)pWinModule + 32)))
            {
                UnregisterClassA((sbyte*)*GetArrayItem((ATL.CSimpleArray*)((byte*)pWinModule + 32), p2), hInst);
                p2 = p2 + 1;
            }
            RemoveAllArray((ATL.CSimpleArray*)((byte*)pWinModule + 32));
            CriticalSectionTerm((ATL.CComCriticalSection*)((byte*)pWinModule + 4));
            *(int*)pWinModule = 0;
            p = 0;
        }
        return p;
    }

    /// <summary>
    /// Requires the caller to have set the first int to 44; any other value, or a null pointer,
    /// returns 0x80070057. Otherwise it zeroes the int at offset 28 and returns the HRESULT from
    /// CriticalSectionInit, which is negative if the section could not be created.
    /// </summary>
    public static unsafe int WinModuleInit(ATL._ATL_WIN_MODULE70* pWinModule)
    {
        int p;
        if (pWinModule == null)
        {
            p = unchecked((int)0x80070057);
        }
        else if (*(int*)pWinModule != 44)
        {
            p = unchecked((int)0x80070057);
        }
        else
        {
            *(int*)((byte*)pWinModule + 28) = 0;
            p = CriticalSectionInit((ATL.CComCriticalSection*)((byte*)pWinModule + 4));
        }
        return p;
    }

    /// <summary>
    /// Starts the buffer-node list empty by clearing its head pointer at offset 0.
    /// </summary>
    [SpecialName]
    public static unsafe ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* InitSafeAllocaList(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* h)
    {
        *(int*)h = 0;
        return h;
    }

    [SpecialName]
    public static unsafe ATL.g* InitPointerG(ATL.g* h, IUnknown* lp)
    {
        InitPointerBaseG((ATL.bg*)h, lp);
        return h;
    }

    /// <summary>
    /// Clears the buffer pointer to 0; AllocateTempBytes later points it at the inline area at
    /// offset 4 or at a heap block.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CTempBuffer* InitTempBuffer(ATL.CTempBuffer* h)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Frees only heap blocks: when the pointer equals the inline area at offset 4, nothing is
    /// released. A buffer that was never allocated still holds 0, which reaches free as a null
    /// pointer, and free does nothing for null.
    /// </summary>
    public static unsafe void DestroyTempBuffer(ATL.CTempBuffer* h)
    {
        if (*(byte**)h == (byte*)h + 4)
        {
            return;
        }
        FreeTempHeap(h);
    }

    /// <summary>
    /// Returns whichever storage the pointer currently selects, or null if nothing has been
    /// allocated.
    /// </summary>
    public static unsafe sbyte* GetTempBuffer(ATL.CTempBuffer* h)
    {
        return (sbyte*)(int)*(void**)h;
    }

    public static unsafe sbyte* AllocateTempBuffer(ATL.CTempBuffer* h, uint nElements)
    {
        return AllocateTempBytes(h, nElements);
    }

    /// <summary>
    /// Points the result at the inline storage at offset 4 before converting, so short strings need
    /// no heap block; ConvertWideToAnsi replaces the pointer with a malloc block for longer input,
    /// or with 0 for a null input.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CW2A* InitWideToAnsi(ATL.CW2A* h, ushort* psz)
    {
        *(int*)h = (int)((byte*)h + 4);
        ConvertWideToAnsi(h, psz, GetConversionCodePage());
        return h;
    }

    /// <summary>
    /// Same rule as DestroyTempBuffer: the pointer is freed only when it does not point at the
    /// inline storage. A null input left it 0, and free ignores null.
    /// </summary>
    public static unsafe void DestroyWideToAnsi(ATL.CW2A* h)
    {
        if (*(byte**)h == (byte*)h + 4)
        {
            return;
        }
        free(*(byte**)h);
    }

    public static unsafe sbyte* GetWideToAnsi(ATL.CW2A* h)
    {
        return (sbyte*)(int)*(void**)h;
    }

    /// <summary>
    /// Sets the data pointer, the element count at offset 4 and the value at offset 8 to 0, giving
    /// an empty array that RemoveAllArray and GetArraySize can handle.
    /// </summary>
    [SpecialName]
    public static unsafe ATL.CSimpleArray* InitSimpleArray(ATL.CSimpleArray* h)
    {
        *(int*)h = 0;
        *(int*)((byte*)h + 4) = 0;
        *(int*)((byte*)h + 8) = 0;
        return h;
    }

    public static unsafe void DestroySimpleArray(ATL.CSimpleArray* h)
    {
        RemoveAllArray(h);
    }

    public static unsafe int GetArraySize(ATL.CSimpleArray* h)
    {
        return *(int*)((byte*)h + 4);
    }

    /// <summary>
    /// Frees the data block only when one exists and then clears the pointer, and zeroes the fields
    /// at offsets 4 and 8, so a repeated call finds a null pointer and frees nothing twice.
    /// </summary>
    public static unsafe void RemoveAllArray(ATL.CSimpleArray* h)
    {
        if (*(void**)h != null)
        {
            free(*(void**)h);
            *(int*)h = 0;
        }
        *(int*)((byte*)h + 4) = 0;
        *(int*)((byte*)h + 8) = 0;
    }

    public static unsafe ushort* GetArrayItem(ATL.CSimpleArray* h, int nIndex)
    {
        // Valid indexes run from 0 to size minus 1; anything else, including any index on an empty
        // array, raises structured exception 0xC000008C with flags 1 instead of returning.
        if (nIndex < 0 || nIndex >= *(int*)((byte*)h + 4))
        {
            RaiseStructuredException(unchecked((uint)0xC000008C), 1);
        }
        return *(ushort**)h + nIndex;
    }

    /// <summary>
    /// Requests of up to 128 bytes use the inline storage at offset 4; larger ones get a heap block
    /// from AllocateTempHeap, which throws on a null allocation. For example, 100 bytes returns h
    /// plus 4, while 200 bytes returns a malloc block. The same pointer is what GetTempBuffer and
    /// DestroyTempBuffer read later.
    /// </summary>
    public static unsafe sbyte* AllocateTempBytes(ATL.CTempBuffer* h, uint nBytes)
    {
        if (nBytes > 128)
        {
            AllocateTempHeap(h, nBytes);
        }
        else
        {
            *(int*)h = (int)((byte*)h + 4);
        }
        return (sbyte*)(int)*(void**)h;
    }

    /// <summary>
    /// Hands the heap block back through FreeBytes, matching the AllocateBytes call in
    /// AllocateTempHeap.
    /// </summary>
    public static unsafe void FreeTempHeap(ATL.CTempBuffer* h)
    {
        FreeBytes(*(void**)h);
    }

    /// <summary>
    /// Converts psz with the given code page into whatever buffer the pointer at offset 0 already
    /// selects, switching to a malloc block when the input is long. A null psz sets the pointer to
    /// 0 and converts nothing.
    /// </summary>
    public static unsafe void ConvertWideToAnsi(ATL.CW2A* h, ushort* psz, uint nCodePage)
    {
        if (psz == null)
        {
            *(int*)h = 0;
        }
        else
        {
            int p;
            int length;
            // Counts characters including the terminator, so the converted string ends in a
            // terminator too; the output size is twice that count, allowing up to two bytes per
            // character. For example, a 3-character string gives length 4 and 8 bytes.
            length = lstrlenW(psz) + 1;
            p = length * 2;
            // Up to 64 characters (128 bytes) stay in the inline storage set up by InitWideToAnsi;
            // a 100-character string gives length 101 and a 202-byte heap block, with 0x8007000E
            // thrown if malloc returns null.
            if (length > 64)
            {
                *(int*)h = (int)malloc((uint)p);
                if (*(sbyte**)h == null)
                {
                    AtlThrow(unchecked((int)0x8007000E));
                }
            }
            // WideCharToMultiByte returns 0 on failure, and ThrowLastError follows straight away
            // so that GetLastError still holds that call's error.
            if (WideCharToMultiByte(nCodePage, 0, psz, length, *(sbyte**)h, p, null, null) == 0)
            {
                ThrowLastError();
            }
        }
    }

    /// <summary>
    /// The node's data starts 8 bytes past the start of the node.
    /// </summary>
    public static unsafe void* GetNodeData(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode* h)
    {
        return (byte*)h + 8;
    }

    /// <summary>
    /// Stores the new block as the buffer pointer; a null from AllocateBytes is passed to AtlThrow
    /// as 0x8007000E before the pointer is stored.
    /// </summary>
    public static unsafe void AllocateTempHeap(ATL.CTempBuffer* h, uint nBytes)
    {
        sbyte* p;
        p = (sbyte*)AllocateBytes(nBytes);
        if (p == null)
        {
            AtlThrow(unchecked((int)0x8007000E));
        }
        *(int*)h = (int)p;
    }

    /// <summary>
    /// Releases the library whose handle is held in hInstWNASPI32 and returns FreeLibrary's result,
    /// which is nonzero on success.
    /// </summary>
    public static unsafe int FreeAspi()
    {
        return FreeLibrary(hInstWNASPI32);
    }

    /// <summary>
    /// Builds a 6-byte command block in the request block and executes it. Bits 16 to 23 of dwCmd
    /// go to byte 3; the high byte of its low word is the first command byte at offset 48, its low
    /// byte the last at offset 53. The upper three bytes of dwPara fill offsets 49 to 51 in
    /// big-endian order, its lowest byte is unused, and offset 52 is fixed at 0xFF. For example,
    /// dwCmd 0x00081234 and dwPara 0xAABBCCDD give byte 3 = 0x08 and command bytes 12 AA BB CC FF
    /// 34.
    /// </summary>
    public static unsafe uint ScsiCDB6(SRB32_ExecSCSICmd* pSRB, uint dwCmd, uint dwPara, byte* lpBuff, uint dwBuff)
    {
        *(sbyte*)((byte*)pSRB + 3) = (sbyte)((ushort)(dwCmd >> 16) & 0xFF);
        *(int*)((byte*)pSRB + 12) = (int)dwBuff;
        *(void**)((byte*)pSRB + 16) = lpBuff;
        *(sbyte*)((byte*)pSRB + 21) = 6;
        *(sbyte*)((byte*)pSRB + 48) = (sbyte)((ushort)(dwCmd & 0xFFFF) >> 8);
        *(sbyte*)((byte*)pSRB + 49) = (sbyte)((ushort)(dwPara >> 16) >> 8);
        *(sbyte*)((byte*)pSRB + 50) = (sbyte)((ushort)(dwPara >> 16) & 0xFF);
        *(sbyte*)((byte*)pSRB + 51) = (sbyte)((ushort)(dwPara & 0xFFFF) >> 8);
        *(sbyte*)((byte*)pSRB + 52) = unchecked((sbyte)0xFF);
        *(sbyte*)((byte*)pSRB + 53) = (sbyte)((ushort)(dwCmd & 0xFFFF) & 0xFF);
        // The buffer length at offset 12, the buffer pointer at 16 and the command length 6 at
        // offset 21 are all set before ScsiExec runs, and its result is returned unchanged.
        return ScsiExec(pSRB);
    }

    /// <summary>
    /// Same scheme as ScsiCDB6 with 10 command bytes at offsets 48 to 57 and command length 10 at
    /// offset 21. dwPara is written whole and big-endian at offsets 50 to 53; the top byte of dwLen
    /// goes to 49 and its lower three bytes to 54 to 56; the low-word bytes of dwCmd frame the
    /// block at 48 and 57. For example, dwPara 0x00001000 and dwLen 8 give command bytes xx 00 00
    /// 00 10 00 00 00 08 yy, with xx and yy taken from dwCmd.
    /// </summary>
    public static unsafe uint ScsiCDB10(SRB32_ExecSCSICmd* pSRB, uint dwCmd, uint dwPara, uint dwLen, byte* lpBuff, uint dwBuff)
    {
        *(sbyte*)((byte*)pSRB + 3) = (sbyte)((ushort)(dwCmd >> 16) & 0xFF);
        *(int*)((byte*)pSRB + 12) = (int)dwBuff;
        *(void**)((byte*)pSRB + 16) = lpBuff;
        *(sbyte*)((byte*)pSRB + 21) = 10;
        *(sbyte*)((byte*)pSRB + 48) = (sbyte)((ushort)(dwCmd & 0xFFFF) >> 8);
        *(sbyte*)((byte*)pSRB + 49) = (sbyte)((ushort)(dwLen >> 16) >> 8);
        *(sbyte*)((byte*)pSRB + 50) = (sbyte)((ushort)(dwPara >> 16) >> 8);
        *(sbyte*)((byte*)pSRB + 51) = (sbyte)((ushort)(dwPara >> 16) & 0xFF);
        *(sbyte*)((byte*)pSRB + 52) = (sbyte)((ushort)(dwPara & 0xFFFF) >> 8);
        *(sbyte*)((byte*)pSRB + 53) = (sbyte)((ushort)(dwPara & 0xFFFF) & 0xFF);
        *(sbyte*)((byte*)pSRB + 54) = (sbyte)((ushort)(dwLen >> 16) & 0xFF);
        *(sbyte*)((byte*)pSRB + 55) = (sbyte)((ushort)(dwLen & 0xFFFF) >> 8);
        *(sbyte*)((byte*)pSRB + 56) = (sbyte)((ushort)(dwLen & 0xFFFF) & 0xFF);
        *(sbyte*)((byte*)pSRB + 57) = (sbyte)((ushort)(dwCmd & 0xFFFF) & 0xFF);
        return ScsiExec(pSRB);
    }

    /// <summary>
    /// Runs ScsiCDB6 and turns a nonzero result into 0 when the byte at offset 23 is 2 and the byte
    /// at offset 66 is 1; any other nonzero result is returned as is, and a zero result is left
    /// unchanged.
    /// </summary>
    public static unsafe uint ScsiCDB6R(SRB32_ExecSCSICmd* pSRB, uint dwCmd, uint dwPara, byte* lpBuff, uint dwBuff)
    {
        uint h;
        h = ScsiCDB6(pSRB, dwCmd, dwPara, lpBuff, dwBuff);
        if (h != 0)
        {
            if (*(byte*)((byte*)pSRB + 23) == 2 && *(byte*)((byte*)pSRB + 66) == 1)
            {
                h = 0;
            }
        }
        return h;
    }

    /// <summary>
    /// Same acceptance rule as ScsiCDB6R applied to a 10-byte command: with byte 23 equal to 2 and
    /// byte 66 equal to 1, a nonzero result from ScsiCDB10 becomes 0.
    /// </summary>
    public static unsafe uint ScsiCDB10R(SRB32_ExecSCSICmd* pSRB, uint dwCmd, uint dwPara, uint dwLen, byte* lpBuff, uint dwBuff)
    {
        uint h;
        h = ScsiCDB10(pSRB, dwCmd, dwPara, dwLen, lpBuff, dwBuff);
        if (h != 0)
        {
            if (*(byte*)((byte*)pSRB + 23) == 2 && *(byte*)((byte*)pSRB + 66) == 1)
            {
                h = 0;
            }
        }
        return h;
    }
}

namespace SelviNor
{
    /// <summary>
    /// Plain managed field holder with no behaviour; it starts with the SRB_Cmd to SRB_Hdr_Rsvd
    /// header shared by the other SRB32_MC classes, followed by its own fields.
    /// </summary>
    [MiscellaneousBits(1)]
    public class SRB32_MC_HAInquiry
    {
        public byte SRB_Cmd;
        public byte SRB_Status;
        public byte SRB_HaId;
        public byte SRB_Flags;
        public uint SRB_Hdr_Rsvd;
        public byte HA_Count;
        public byte HA_SCSI_ID;
        public string HA_ManagerId;
        public string HA_Identifier;
        public ushort HA_BufAlignMask;
        public byte HA_Flags;
        public byte HA_MaxTargets;
        public uint HA_MaxTransferLength;
        public uint HA_MaxSGElements;
        public string HA_Rsvd2;
        public ushort HA_Rsvd1;
    }

    /// <summary>
    /// Shares the same header fields, followed by SRB_Target, SRB_Lun, SRB_DeviceType and a
    /// reserved byte.
    /// </summary>
    [MiscellaneousBits(1)]
    public class SRB32_MC_GDEVBlock
    {
        public byte SRB_Cmd;
        public byte SRB_Status;
        public byte SRB_HaId;
        public byte SRB_Flags;
        public uint SRB_Hdr_Rsvd;
        public byte SRB_Target;
        public byte SRB_Lun;
        public byte SRB_DeviceType;
        public byte SRB_Rsvd1;
    }

    /// <summary>
    /// Unlike the other request classes, keeps its command and sense bytes in unmanaged memory
    /// reached through raw pointers, not in managed fields.
    /// </summary>
    public class SRB32_MC_ExecSCSICmd
    {
        public byte SRB_Cmd;
        public byte SRB_Status;
        public byte SRB_HaId;
        public byte SRB_Flags;
        public uint SRB_Hdr_Rsvd;
        public byte SRB_Target;
        public byte SRB_Lun;
        public ushort SRB_Rsvd1;
        public uint SRB_BufLen;
        public byte SRB_SenseLen;
        public byte SRB_CDBLen;
        public byte SRB_HaStat;
        public byte SRB_TargStat;
        public unsafe byte* CDBByte;
        /// <summary>
        /// The sizes are static and shared by every instance; the static constructor sets them to
        /// 16 and 34 before any instance constructor runs, and the instance constructor relies on
        /// that.
        /// </summary>
        public static byte CDBByte_Size;
        public unsafe byte* SenseArea;
        public static byte SenseArea_Size;
        /// <summary>
        /// Allocates each buffer with AllocateMemory, which does not zero memory, so each is
        /// cleared with memset; every new instance gets two fresh unmanaged blocks.
        /// </summary>
        public unsafe SRB32_MC_ExecSCSICmd()
        {
            CDBByte = (byte*)(int)Module.AllocateMemory(CDBByte_Size);
            Module.memset(CDBByte, 0, CDBByte_Size);
            SenseArea = (byte*)(int)Module.AllocateMemory(SenseArea_Size);
            Module.memset(SenseArea, 0, SenseArea_Size);
        }

        static SRB32_MC_ExecSCSICmd()
        {
            CDBByte_Size = 16;
            SenseArea_Size = 34;
        }
    }

    /// <summary>
    /// Pairs an SRB32_MC_ExecSCSICmd with five string fields; nothing in this class fills them.
    /// </summary>
    [MiscellaneousBits(1)]
    public class SRB32_MC_SCSIInquriy
    {
        public SRB32_MC_ExecSCSICmd srb_Exec;
        public string bufModelName;
        public string bufFWNo;
        public string bufMaker;
        public string bufSerialNo;
        public string bufPCBNo;
    }
}
