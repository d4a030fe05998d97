/*
 * Declares native entry points and three helpers that treat a DIRECTMEM_STRUCT as raw memory
 * addressed by byte offset. DIRECTMEM_Close ends the struct's use. It may send one request, then
 * closes the handle held at offset 0 and frees the block, so the struct must come from malloc and
 * must not be touched afterward. The two setters write the same nine fields, one with fixed values
 * and one with values from the caller.
 */
using MemIODLL;
using System;

partial class Module
{
    /// <summary>
    /// These externs have no body here. MethodImplOptions.Unmanaged has the runtime bind them to
    /// native code, and SuppressUnmanagedCodeSecurity skips the per-call security stack walk.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | 
        System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), 
    System.Security.SuppressUnmanagedCodeSecurity()
    ]
    public unsafe extern static int CloseHandle(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | 
        System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), 
    System.Security.SuppressUnmanagedCodeSecurity()
    ]
    public static extern unsafe int DeviceIoControl(void* p0, uint p1, void* p2, uint p3, void* p4, uint p5, uint* p6, _OVERLAPPED* p7);
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | 
        System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), 
    System.Security.SuppressUnmanagedCodeSecurity()
    ]
    public unsafe extern static void* CreateFileA(sbyte* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | 
        System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), 
    System.Security.SuppressUnmanagedCodeSecurity()
    ]
    public static extern unsafe void free(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | 
        System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), 
    System.Security.SuppressUnmanagedCodeSecurity()
    ]
    public unsafe extern static void* malloc(uint p0);
    [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | 
        System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), 
    System.Security.SuppressUnmanagedCodeSecurity()
    ]
    public unsafe extern static int dc(void* p0, uint p1, void* p2);


    public unsafe static void DIRECTMEM_Close(DIRECTMEM_STRUCT* directMem)
    {
        // The int at offset 812 decides whether the request is sent: when it is zero, the method
        // goes straight to closing.
        if (*(int*)((nint)directMem + 812) != 0)
        {
            SendDriverRequest(2503484591u, *(int*)directMem, (void*)((nint)directMem + 4), 948u, 0);
        }
        // The handle is read from the block itself, so it must be closed before free releases that
        // memory.
        Module.CloseHandle(*(void**)directMem);
        Module.free((void*)directMem);
    }
 

    /// <summary>
    /// Writes 2 at offset 4 and fixed values into the area starting at offset 8, including 1008 and
    /// 8 at +56 and +60, and 2130702336 and 4096 at +16 and +20.
    /// </summary>
    public unsafe static void DIRECTMEM_SetCardElements(DIRECTMEM_STRUCT* directMem)
    {
        *(int*)((nint)directMem + 4) = 2;
        *(int*)((nint)directMem + 8 + 40) = 3;
        *(int*)((nint)directMem + 8 + 44) = 1;
        *(int*)((nint)directMem + 8 + 56) = 1008;
        *(int*)((nint)directMem + 8 + 60) = 8;
        *(int*)((nint)directMem + 8) = 2;
        *(int*)((nint)directMem + 8 + 4) = 1;
        *(int*)((nint)directMem + 8 + 16) = 2130702336;
        *(int*)((nint)directMem + 8 + 20) = 4096;
    }
  
    /// <summary>
    /// Passing 1008, 8, 2130702336 and 4096 gives the same layout as DIRECTMEM_SetCardElements.
    /// Each uint is cast to int, so a memoryBase above int.MaxValue keeps its bits but reads back
    /// as a negative int.
    /// </summary>
    public unsafe static void DIRECTMEM_SetCardElement2(DIRECTMEM_STRUCT* directMem, uint ioPort, uint ioLength, uint memoryBase, uint memoryLength)
    {
        *(int*)((nint)directMem + 4) = 2;
        *(int*)((nint)directMem + 8 + 40) = 3;
        *(int*)((nint)directMem + 8 + 44) = 1;
        *(int*)((nint)directMem + 8 + 56) = (int)ioPort;
        *(int*)((nint)directMem + 8 + 60) = (int)ioLength;
        *(int*)((nint)directMem + 8) = 2;
        *(int*)((nint)directMem + 8 + 4) = 1;
        *(int*)((nint)directMem + 8 + 16) = (int)memoryBase;
        *(int*)((nint)directMem + 8 + 20) = (int)memoryLength;
    }
}
