/*
 * Declares native entry points from kernel32 and the C runtime, and implements small helpers that
 * work on native standard-library objects by raw byte offsets rather than through managed types.
 * The string helpers share one layout: offset 4 holds either the inline characters or a heap
 * pointer, offset 20 the length and offset 24 the capacity, where a capacity of 16 or more selects
 * the heap pointer. Pcicheck is the managed entry: it holds two integer flags and passes them to
 * Module.pcicheck_main.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module
{
    [DllImport("kernel32.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int CloseHandle(void* arg0);
    [DllImport("kernel32.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int DeviceIoControl(void* arg0, uint arg1, void* arg2, uint arg3, void* arg4, uint arg5, uint* arg6, _OVERLAPPED* arg7);
    [DllImport("kernel32.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* CreateFileA(sbyte* arg0, uint arg1, uint arg2, _SECURITY_ATTRIBUTES* arg3, uint arg4, uint arg5, void* arg6);
    /// <summary>
    /// Standard C fgets reads at most arg1 - 1 characters and always terminates the result,
    /// returning null at end of file or on error.
    /// </summary>
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern sbyte* fgets(sbyte* arg0, int arg1, _iobuf* arg2);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int toupper(int arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* memmove(void* arg0, void* arg1, uint arg2);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ll")]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LockitDestroy(std.@_Lockit* arg0);
    /// <summary>
    /// With ThisCall, arg0 is passed as the object pointer, so the caller must supply storage for
    /// the lock object being constructed.
    /// </summary>
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0_Lockit@std@@QAE@H@Z")]
    [SuppressUnmanagedCodeSecurity]
    public static extern std.@_Lockit* LockitConstruct(std.@_Lockit* arg0, int arg1);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int fclose(_iobuf* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern _iobuf* fopen(sbyte* arg0, sbyte* arg1);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void delete(void* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void* @new(uint arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __CxxUnregisterExceptionObject(void* arg0, int arg1);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _CxxThrowException(void* arg0, _s__ThrowInfo* arg1);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxRegisterExceptionObject(void* arg0, void* arg1);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxDetectRethrow(void* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxExceptionFilter(void* arg0, void* arg1, int arg2, void* arg3);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1_String_base@std@@QAE@XZ")]
    [SuppressUnmanagedCodeSecurity]
    public static extern void StringBaseDestroy(std.@_String_base* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1exception@std@@UAE@XZ")]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ExceptionDestroy(exception* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1?$codecvt@DDHU_Mbstatet@@@std@@MAE@XZ")]
    [SuppressUnmanagedCodeSecurity]
    public static extern void CodecvtDestroy(void* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1?$basic_streambuf@DU?$char_traits@D@std@@@std@@MAE@XZ")]
    [SuppressUnmanagedCodeSecurity]
    public static extern void StreambufDestroy(std.@_String_base* arg0);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z")]
    [SuppressUnmanagedCodeSecurity]
    public static extern exception* ExceptionAssign(exception* arg0, exception* arg1);
    [DllImport("msvcr80.dll", ExactSpelling = true, PreserveSig = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ls")]
    [SuppressUnmanagedCodeSecurity]
    public static extern int NativeHelper(void* arg0, uint arg1, void* arg2);
    /// <summary>
    /// Copies exactly one character; no terminator is written.
    /// </summary>
    public static void AssignChar(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }
    public static sbyte* MoveChars(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        // memmove is used rather than a plain copy so that overlapping source and destination
        // ranges stay correct.
        return (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
    }
    /// <summary>
    /// Returns the destination unchanged without reading the second argument; CharAllocatorCopy and
    /// StringValConstruct do the same.
    /// </summary>
    public static std.ag* CopyAllocator(std.ag* a, std.ag* __unnamed000)
    {
        return a;
    }
    public static sbyte* RuntimeErrorWhat(std.@runtime_error* a)
    {
        // The message string sits 12 bytes into the object, so its text is read through the same
        // inline-or-heap rule as StringCStr.
        return StringCStr((std.basic_string*)((byte*)a + 12));
    }
    public static std.@_Timevec* TimevecCopy(std.@_Timevec* a, std.@_Timevec* _Right)
    {
        *(int*)a = *(int*)_Right;
        *(int*)_Right = 0;
        return a;
    }
    public static std.@_Timevec* TimevecAssign(std.@_Timevec* a, std.@_Timevec* _Right)
    {
        *(int*)a = *(int*)_Right;
        *(int*)_Right = 0;
        return a;
    }
    public static std.@locale* LocaleCopy(std.@locale* a, std.@locale* _Right)
    {
        // The value is read into a local before it is stored and passed to LocaleIncref, so the
        // result is the same when both pointers name the same object.
        int b = *(int*)_Right;
        *(int*)a = b;
        LocaleIncref(b);
        return a;
    }
    /// <summary>
    /// Resets the target to an empty inline string before assigning, so StringAssign never reads an
    /// uninitialized capacity or pointer.
    /// </summary>
    public static std.basic_string* StringCopy(std.basic_string* a, std.basic_string* _Right)
    {
        *(int*)((byte*)a + 24) = 15;
        *(int*)((byte*)a + 20) = 0;
        *((byte*)a + 4) = 0;
        // Passes offset 0 and the largest uint as the count, asking StringAssign for the whole of
        // _Right.
        StringAssign(a, _Right, 0u, 4294967295u);
        return a;
    }
    public static void StringTidy(std.basic_string* a)
    {
        // A capacity of 16 or more means offset 4 holds a heap pointer that must be freed; at 15
        // or less the characters are inline and nothing is freed.
        if (((uint)(*(int*)((byte*)a + 24))) >= 16u)
            delete((void*)(*(int*)((byte*)a + 4)));
        *(int*)((byte*)a + 24) = 15;
        *(int*)((byte*)a + 20) = 0;
        *((byte*)a + 4) = 0;
    }
    public static uint StringSize(std.basic_string* a)
    {
        return (uint)(*(int*)((byte*)a + 20));
    }
    public static sbyte* StringCStr(std.basic_string* a)
    {
        byte* b;
        // For example, capacity 15 returns the address of offset 4 itself, while capacity 31
        // returns the pointer stored there.
        if (((uint)(*(int*)((byte*)a + 24))) >= 16u)
            b = (byte*)(*(int*)((byte*)a + 4));
        else
            b = (byte*)a + 4;
        return (sbyte*)b;
    }
    public static void StringTidyBuilt(std.basic_string* a, [MarshalAs(UnmanagedType.U1)] bool _Built)
    {
        // When _Built is false, a heap buffer is not freed, yet the fields are still reset, so the
        // string loses its pointer to that buffer.
        if (_Built && ((uint)(*(int*)((byte*)a + 24))) >= 16u)
            delete((void*)(*(int*)((byte*)a + 4)));
        *(int*)((byte*)a + 24) = 15;
        *(int*)((byte*)a + 20) = 0;
        *((byte*)a + 4) = 0;
    }
    public static std._String_val* StringValConstruct(std._String_val* a, std.allocator* _Al)
    {
        return a;
    }
    public static std.allocator* CharAllocatorCopy(std.allocator* a, std.allocator* __unnamed000)
    {
        return a;
    }
    /// <summary>
    /// Uses the same inline-or-heap rule as StringCStr and returns the same address.
    /// </summary>
    public static sbyte* StringPtr(std.basic_string* a)
    {
        byte* b;
        if (((uint)(*(int*)((byte*)a + 24))) >= 16u)
            b = (byte*)(*(int*)((byte*)a + 4));
        else
            b = (byte*)a + 4;
        return (sbyte*)b;
    }
    public static void CharDeallocate(std.allocator* a, sbyte* _Ptr, uint __unnamed001)
    {
        // The count argument is ignored; delete needs only the pointer.
        delete((void*)_Ptr);
    }
    public static uint StringMaxSize(std.basic_string* a)
    {
        // One less than uint.MaxValue.
        return 4294967294u;
    }
    public static sbyte* CharAllocate(std.allocator* a, uint _Count, void* __unnamed001)
    {
        // _Count is passed directly as a byte count, and the result is returned without a null
        // check. AllocateChars does the same without an allocator argument.
        return (sbyte*)@new(_Count);
    }
    public static uint CharAllocatorMaxSize(std.allocator* a)
    {
        return 4294967295u;
    }
    public static sbyte* AllocateChars(uint _Count, sbyte* __unnamed001)
    {
        return (sbyte*)@new(_Count);
    }
}
namespace pcickdll
{
    /// <summary>
    /// Callers set the two public flags before calling execute, because the constructor leaves both
    /// at 0.
    /// </summary>
    public class Pcicheck
    {
        public int check_all_flag;
        public int with_raw_data_flag;
        public Pcicheck()
        {
            check_all_flag = 0;
            with_raw_data_flag = 0;
        }
        public int execute()
        {
            // Reads both flags at call time, so a change made between two calls takes effect on
            // the next call.
            return Module.pcicheck_main(check_all_flag, with_raw_data_flag);
        }
        public int add(int a, int b)
        {
            // Under C#'s default unchecked arithmetic, a sum beyond int range wraps around instead
            // of throwing.
            return a + b;
        }
        /// <summary>
        /// Removes the object from the finalizer queue, so no finalizer runs for it after this
        /// call.
        /// </summary>
        public virtual void __dtor() { System.GC.SuppressFinalize(this); }
    }
}
