/*
 * Declares the native entry points this code calls (C runtime, Winsock, Win32, COM and MFC/ATL
 * helpers) and implements small helpers that read and write native structures at fixed byte
 * offsets, using 4-byte pointer slots throughout. Startup runs through InvokeManagedStartup, which
 * takes a reference on the shared counter acf before calling axj. Teardown runs through
 * OnAppDomainUnload or ReleaseAppDomainRef, which drop that reference, run the exit callback and
 * call axm for the last reference. While this happens, a GCHandle-held string records which stage
 * would be blamed in the error log. Managed trace objects live inside native structs as 32-bit
 * GCHandle values (PacketRef, FrameRef). The remaining helpers cover checked vector and list
 * iteration, trace-request filter buffers, TraceData fields and an MD5 block transform.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class TraceEngine
{
    /// <summary>
    /// Set to 1 with Interlocked.Exchange in OnAppDomainUnload, so only the first caller that finds
    /// 0 does the unload work. ResetExitGuard sets it back to 0. FixedAddressValueType keeps each
    /// of these statics at one fixed address, so native code can hold pointers to them.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitGuard;

    /// <summary>
    /// Cleared to 0 only by ResetUnloadProgress.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State InitProgress;

    /// <summary>
    /// Cleared by ResetLoadComplete.
    /// </summary>
    [FixedAddressValueType]
    internal static bool LoadComplete;

    /// <summary>
    /// Cleared by ResetExitProgress.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State ExitProgress;

    /// <summary>
    /// OnAppDomainUnload does nothing while this is 0, even if ExitGuard is still free.
    /// ResetExitArmed puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitArmed;

    /// <summary>
    /// Cleared by ResetInitProgress.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State LoadProgress;

    /// <summary>
    /// Cleared by ResetLoadProgress.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State UnloadProgress;

    /// <summary>
    /// _initatexit_app_domain sets this to 32 entries, which fills its 128-byte block at 4 bytes
    /// per function-pointer slot.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Holds the block from _initatexit_app_domain in the form returned by _encode_pointer, not as
    /// a raw address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Starts equal to __onexitbegin_app_domain, which is how an empty exit list is represented.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// When non-null, GetThreadDataObject turns this value into a GCHandle. SetThreadDataObject and
    /// EnsureThreadData reset it to null before passing a new object to ayw.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ThreadDataHandle;

    /// <summary>
    /// Nesting count: EnsureThreadData adds one per call. DecrementLockDepth and ReleaseLockDepth
    /// subtract one and call ayy when the count reaches 0, so each increment needs exactly one
    /// matching decrement.
    /// </summary>
    [FixedAddressValueType]
    internal static int LockDepth;

    /// <summary>
    /// Has MethodImplOptions.Unmanaged and no DllImport, so its body is native code inside this
    /// same module. The other declarations marked this way work the same.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// SetLastError makes the marshaller save the native last-error value after each call, for
    /// Marshal.GetLastWin32Error. SuppressUnmanagedCodeSecurity skips the runtime's security stack
    /// walk on every call through these declarations.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// StdCall Win32 wait. p0 is the delay in milliseconds.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// InvokeManagedStartup passes the message read back from the handle plus the caught exception,
    /// or null when the thrown object was not an Exception.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LogErrorWithException(string p0, Exception p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LogError(string p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ReportCurrentError();

    /// <summary>
    /// ReleaseAppDomainRef passes the failure that started the cleanup first and the cleanup's own
    /// failure second.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ChainException(Exception p0, Exception p1);

    /// <summary>
    /// RegisterUnloadEvents hands OnAppDomainUnload to this call.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterExitHandler(EventHandler p0);

    /// <summary>
    /// OnAppDomainExit calls this only while acn is set, then marks native startup as
    /// uninitialized.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    /// <summary>
    /// With CallingConvention.ThisCall, the first parameter is the native object passed as the C++
    /// this pointer. The same holds for every ThisCall declaration below.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.locale.facet* IncrefLocaleFacet(NativeTypes.locale.facet* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.aj* InitStringBuffer(NativeTypes.aj* p0, NativeTypes.aj* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseStringBuffer(NativeTypes.aj* p0);

    /// <summary>
    /// GetLogicErrorMessage and GetRuntimeErrorMessage both call this with the address 12 bytes
    /// into the error object.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetLogicErrorWhat(NativeTypes.aj* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeMemory(void* p0);

    /// <summary>
    /// _Fac_tidy_m calls this with lockId 0 inside a finally block before walking the facet list.
    /// It calls ThrowIfFailedAgain with the same id afterwards.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowIfFailed(int p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowIfFailedAgain(int p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.exception* AssignException(NativeTypes.exception* p0, NativeTypes.exception* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(NativeTypes.exception* p0);

    /// <summary>
    /// _AtModuleExit_m calls this when an exit function cannot be registered.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void abort();

    /// <summary>
    /// Both _initatexit_* methods store only the value returned here, so the list pointers are
    /// never kept as plain addresses.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringBuffer(NativeLayouts.fp* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* ConstructStringHandle(NativeLayouts.SlotRef* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* AppendStringHandle(NativeLayouts.SlotRef* p0, NativeLayouts.SlotRef* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* AppendCString(NativeLayouts.SlotRef* p0, sbyte* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseStringHandle(NativeLayouts.SlotRef* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* AssignStringHandle(NativeLayouts.SlotRef* p0, NativeLayouts.SlotRef* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* AssignStringHandle(NativeLayouts.SlotRef* p0, sbyte* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CompareStringHandle(NativeLayouts.SlotRef* p0, sbyte* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.aj* InitStringBuffer(NativeTypes.aj* p0, sbyte* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    /// <summary>
    /// With a null argument, the current time is delivered only through the return value.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe long _time64(long* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    /// <summary>
    /// p1 is the byte size of the p0 buffer that receives the name.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int gethostname(sbyte* p0, int p1);

    /// <summary>
    /// DetachComBstr uses this byte length so the copy keeps the exact byte count, including odd
    /// lengths.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringByteLen(char* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint NetworkToHostLong(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CTraceData* CloneTraceData(CTraceData* p0);

    /// <summary>
    /// ThrowIfHresultFailed uses this for every HRESULT except the out-of-memory code.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowOleException(int p0);

    /// <summary>
    /// Returns the last Winsock error for the calling thread. GetLastSocketError forwards it.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int WSAGetLastError();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GlobalFree(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetPrintfBuf();

    /// <summary>
    /// Writes at most p1 bytes into p0, formatting the tm in p3 with the format in p2, and returns
    /// the number of characters written.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strftime(sbyte* p0, uint p1, sbyte* p2, tm* p3);

    /// <summary>
    /// Converts a 16-bit value from host to network byte order.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort htons(ushort p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort ntohs(ushort p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GlobalUnlock(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);

    /// <summary>
    /// The checked vector and list helpers call this when an index or iterator breaks their range
    /// or ownership rules.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseStdioFile(CStdioFile* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fdump_capi_message(byte* p0, uint p1, uint p2, uint p3, uint p4);

    /// <summary>
    /// p0 is the allocation flags and p1 the byte count. The handle it returns is used with
    /// GlobalLock, GlobalUnlock and GlobalFree.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GlobalAlloc(uint p0, uint p1);

    /// <summary>
    /// ThrowIfHresultFailed calls this for the out-of-memory HRESULT.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void AfxThrowMemoryException();

    /// <summary>
    /// Allocates a new BSTR of p1 bytes, copying from p0 unless p0 is null.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Copies p1 into p0. CopyVariant forwards its result as an HRESULT, so a negative value means
    /// failure.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    /// <summary>
    /// Converts the 64-bit time in p1 into local broken-down time in p0. It returns 0 on success.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _localtime64_s(tm* p0, long* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GlobalLock(void* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.exception* ConstructExceptionMessage(NativeTypes.exception* p0, sbyte** p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.exception* ConstructException(NativeTypes.exception* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetExceptionWhat(NativeTypes.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ClearPrintfBuf();

    /// <summary>
    /// Arguments are destination, destination size, source and byte count. Overlap is allowed, and
    /// CopyBackward and CopyForward rely on that.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.fp* InitAtlStringBuffer(NativeLayouts.fp* p0, NativeLayouts.IAtlStringMgr* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseAtlStringMgr(NativeLayouts.fp* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* AssignStringHandle(NativeLayouts.SlotRef* p0, char* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AfxWinInit(HINSTANCE__* p0, HINSTANCE__* p1, sbyte* p2, int p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* GetModuleHandleA(sbyte* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.IAtlStringMgr* AfxGetStringManager();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vsprintf_s(sbyte* p0, uint p1, sbyte* p2, sbyte* p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetStringLength(sbyte* p0);

    /// <summary>
    /// UnmanagedType.U1 marshals the result as a one-byte bool, matching a native C++ bool rather
    /// than a 4-byte BOOL.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsEqualInt(int* p0, int* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetErrorCode();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsIosGood(NativeTypes.ios_base* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetIosFlags(NativeTypes.ios_base* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetIosPrecision(NativeTypes.ios_base* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetIosPrecision(NativeTypes.ios_base* p0, int p1);

    /// <summary>
    /// p2 is marshalled as a one-byte bool, the same as the U1 return values elsewhere.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetStreamState(NativeTypes.aw* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.ax* GetTiedStream(NativeTypes.aw* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.av* SeekStream(NativeTypes.av* p0, int p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.av* TellStream(NativeTypes.av* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PutChar(NativeTypes.ax* p0, sbyte p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FlushStreamBuffer(NativeTypes.ax* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte PeekChar(NativeTypes.aw* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.TraceRef* AssignStreamPosition(NativeTypes.TraceRef* p0, NativeTypes.TraceRef* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ClearStreamBuffer(NativeTypes.ax* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeTypes.av* GetStreamBuffer(NativeTypes.aw* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetStreamPosition(NativeTypes.av* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WriteStreamBuffer(NativeTypes.ax* p0, sbyte* p1, int p2);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasPendingWork();

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SendSocketData(CAsyncSocket* p0, sbyte* p1, uint p2);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetCStringLength(NativeLayouts.fp* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetCStringData(NativeLayouts.fp* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsCStringEmpty(NativeLayouts.fp* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* AppendByteString(NativeLayouts.SlotRef* p0, byte* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetCStringHash(sbyte* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FormatStringBuffer(NativeLayouts.fp* p0, sbyte* p1, int p2, sbyte* p3, int p4);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* InitStringHandle(NativeLayouts.SlotRef* p0, NativeLayouts.IAtlStringMgr* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.IAtlStringMgr* GetStringManager(NativeLayouts.SlotRef* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dump_msg(dump_wan_s* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint htonl(uint p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _fileno(_iobuf* p0);

    /// <summary>
    /// Arguments are pipe name, open mode, pipe mode, max instances, out and in buffer sizes,
    /// default timeout and security attributes. The result is the pipe handle.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CreateNamedPipeA(sbyte* p0, uint p1, uint p2, uint p3, uint p4, uint p5, uint p6, _SECURITY_ATTRIBUTES* p7);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int pcap_write_hdr(int p0, dump_wan_s* p1, pcap_opts_s* p2);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DisconnectNamedPipe(void* p0);

    /// <summary>
    /// Arguments are handle, buffer, byte count, bytes written (out) and overlapped structure. A
    /// nonzero result means success.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* ShellExecuteA(HWND__* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, int p5);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ConnectNamedPipe(void* p0, _OVERLAPPED* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int pcap_write_packet(int p0, dump_wan_s* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeLayouts.SlotRef* GetWsaErrMsg(NativeLayouts.SlotRef* p0, int p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CRuntimeClass* GetSocketRuntimeClass(CAsyncSocket* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CAsyncSocket* ConstructSocket(CAsyncSocket* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReceiveSocketData(CAsyncSocket* p0, uint p1, int p2, int p3, sbyte* p4);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AcceptSocket(CAsyncSocket* p0, CAsyncSocket* p1, sockaddr* p2, int* p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CloseSocket(CAsyncSocket* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SendBuffer(CAsyncSocket* p0, void* p1, int p2, int p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReceiveBuffer(CAsyncSocket* p0, void* p1, int p2, int p3);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetBlockingMode(CAsyncSocket* p0, int p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ShutdownSocket(CAsyncSocket* p0, int p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CreateSocket(CAsyncSocket* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ConnectSocket(CAsyncSocket* p0, sockaddr* p1, int p2);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ReceiveFrom(CAsyncSocket* p0, void* p1, int p2, sockaddr* p3, int* p4, int p5);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SendTo(CAsyncSocket* p0, void* p1, int p2, sockaddr* p3, int p4, int p5);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CSyncObject* ConstructSyncObject(CSyncObject* p0, sbyte* p1);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LockSyncObject(CSyncObject* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.ThisCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe CRuntimeClass* GetCriticalSectionRuntimeClass(CCriticalSection* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Takes the IPv4 address by value and returns a pointer to a text buffer owned by the library.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* inet_ntoa(in_addr p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Arguments are socket, level, option name, value pointer and value length. SetSocketOption
    /// reorders its own parameters into this order.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int setsockopt(uint p0, int p1, int p2, sbyte* p3, int p4);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Parses p0 in base p2. The position where parsing stopped is stored through p1.
    /// </summary>
    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "")]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strtoul(sbyte* p0, sbyte** p1, int p2);

    /// <summary>
    /// AddRequestFilter passes the request buffer, the filter text, the filter type and the current
    /// length. It stores the returned value as the new length.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int addfilter(sbyte* p0, sbyte* p1, int p2, int p3);

    /// <summary>
    /// Returns true for every value except UInt32.MaxValue, including 0 and 1, which the next two
    /// helpers test for on their own.
    /// </summary>
    internal static bool IsNativeDllMainUnset()
    {
        return __native_dllmain_reason != UInt32.MaxValue;
    }

    /// <summary>
    /// Reason 1 is the value this helper and CanSkipNativeShutdown treat as attach. Reason 0 is
    /// treated as detach.
    /// </summary>
    internal static bool IsNativeDllMainProcessAttach()
    {
        return __native_dllmain_reason == 1u;
    }

    internal static bool IsNativeDllMainProcessDetach()
    {
        return __native_dllmain_reason == 0u;
    }

    /// <summary>
    /// Same test as IsNativeDllMainUnset, applied to __native_vcclrit_reason: true for anything but
    /// UInt32.MaxValue.
    /// </summary>
    internal static bool IsNativeVcclritUnset()
    {
        return __native_vcclrit_reason != UInt32.MaxValue;
    }

    /// <summary>
    /// True unless dllmain reason is 0 or 1 and vcclrit reason is still UInt32.MaxValue. Example:
    /// dllmain 1 with vcclrit MaxValue gives false. Dllmain 2 gives true, and so does any vcclrit
    /// value other than MaxValue.
    /// </summary>
    internal static bool CanSkipNativeShutdown()
    {
        return __native_dllmain_reason == UInt32.MaxValue || __native_vcclrit_reason != UInt32.MaxValue ||
            (__native_dllmain_reason != 1u && __native_dllmain_reason != 0u);
    }

    /// <summary>
    /// Never reads cookie and always returns 0. The GC.KeepAlive call on a boxed constant changes
    /// no state.
    /// </summary>
    internal static unsafe int NoOpExitCookie(void* cookie)
    {
        GC.KeepAlive(Int32.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when awr() holds and acc is clear, or when aws() holds, ace is clear and native startup
    /// is uninitialized. Because || short-circuits, aws() is evaluated only when the first clause
    /// is false.
    /// </summary>
    internal static bool ShouldRunExitCallbacks()
    {
        return (awr() && !acc) || (aws() && !ace && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    internal static bool IsAppDomainUnloading()
    {
        return acd;
    }

    /// <summary>
    /// Zeroing ExitArmed makes OnAppDomainUnload ignore later events until something sets it again.
    /// </summary>
    internal static void ResetExitArmed()
    {
        ExitArmed = 0;
    }

    /// <summary>
    /// Reopens the once-only gate in OnAppDomainUnload. Together with a nonzero ExitArmed, this
    /// lets the next unload event run the exit path again.
    /// </summary>
    internal static void ResetExitGuard()
    {
        ExitGuard = 0;
    }

    internal static void ResetLoadComplete()
    {
        LoadComplete = false;
    }

    /// <summary>
    /// The field cleared here is LoadProgress. InitProgress is cleared by ResetUnloadProgress.
    /// </summary>
    internal static void ResetInitProgress()
    {
        LoadProgress = (b.Progress.State)0;
    }

    /// <summary>
    /// Clears ExitProgress.
    /// </summary>
    internal static void ResetExitProgress()
    {
        ExitProgress = (b.Progress.State)0;
    }

    /// <summary>
    /// The field cleared here is UnloadProgress. LoadProgress is cleared by ResetInitProgress.
    /// </summary>
    internal static void ResetLoadProgress()
    {
        UnloadProgress = (b.Progress.State)0;
    }

    /// <summary>
    /// The field cleared here is InitProgress.
    /// </summary>
    internal static void ResetUnloadProgress()
    {
        InitProgress = (b.Progress.State)0;
    }

    /// <summary>
    /// Stores the default-appdomain message into the handle before awv() runs, so any code that
    /// later logs GetHandleTarget reports this stage.
    /// </summary>
    internal static unsafe void ReportInitFailure(b.LanguageSupport* p)
    {
        SetHandleTarget((k*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        awv();
    }

    /// <summary>
    /// Sets the message before registering, so if RegisterExitHandler throws, the handle names the
    /// unload-event registration. After registration, OnAppDomainUnload runs when the exit event is
    /// raised.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(b.LanguageSupport* p)
    {
        SetHandleTarget((k*)p, "The C++ module failed to load during registration for the unload events.\n");
        RegisterExitHandler(new EventHandler(OnAppDomainUnload));
    }

    /// <summary>
    /// Used by ReleaseAppDomainRef. OnAppDomainUnload calls _app_exit_callback directly instead.
    /// </summary>
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback first, then clears acc. If acn is set, it also runs _cexit, marks native
    /// startup uninitialized and clears acn, in that order, so native teardown happens at most once
    /// per set acn. It clears ace last and returns 0 for any cookie.
    /// </summary>
    internal static unsafe int OnAppDomainExit(void* cookie)
    {
        _exit_callback();
        acc = false;
        if (acn)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            acn = false;
        }
        ace = false;
        return 0;
    }

    /// <summary>
    /// PrePrepareMethod and the ReliabilityContract let the runtime prepare this handler ahead of
    /// time, so it can run during unload without first loading or compiling code.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainUnload(object source, EventArgs arguments)
    {
        // Both conditions are needed. ExitArmed must be nonzero, and this caller must be the one
        // that swaps ExitGuard from 0 to 1. A second unload event finds ExitGuard already 1 and
        // skips everything.
        if (ExitArmed != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
        {
            // The decrement's result is captured before the callback runs, so the callback runs
            // for every caller but axm only for the one that brings acf to 0. Example: acf 1
            // becomes 0, so axm runs. acf 2 becomes 1, so it does not.
            bool lastReference = Interlocked.Decrement(ref acf) == 0;
            _app_exit_callback();
            if (lastReference)
            {
                axm();
            }
        }
    }

    /// <summary>
    /// Drops the reference InvokeManagedStartup took, runs the exit callback and calls axm for the
    /// last reference. A failure during this cleanup is never thrown. It is chained onto
    /// innerException, the startup failure that caused the cleanup.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void ReleaseAppDomainRef(b.LanguageSupport* p, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref acf) == 0;
            RunAppExitCallback();
            if (lastReference)
            {
                axm();
            }
        }
        catch (Exception ex)
        {
            ChainException(innerException, ex);
        }
        catch
        {
            ChainException(innerException, null);
        }
    }

    /// <summary>
    /// Sets the generic load-failure text, takes a reference on acf and runs axj. On any failure it
    /// releases the reference, if taken, and logs whatever message the handle holds at that moment,
    /// which later stages may have replaced.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void InvokeManagedStartup(b.LanguageSupport* p)
    {
        bool referenced = false;
        // Prepares the constrained region ahead of time, so the finally blocks below can run
        // without needing fresh compilation or allocation.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((k*)p, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The empty try with work in its finally makes the increment and the setting of
            // referenced impossible to split by an asynchronous exception. So referenced is true
            // exactly when acf was incremented.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref acf);
                referenced = true;
            }
            // Runs with the reference held. Any exception from here goes to the catch blocks,
            // which release the reference.
            axj(p);
        }
        catch (Exception ex)
        {
            // Without this check, a failure before the increment would decrement acf below the
            // number of references actually taken.
            if (referenced)
            {
                ReleaseAppDomainRef(p, ex);
            }
            // Reads the message after the failure, so a stage inside axj that called
            // SetHandleTarget, such as RegisterUnloadEvents, is the one named in the log.
            LogErrorWithException(GetHandleTarget((k*)p), ex);
        }
        catch
        {
            if (referenced)
            {
                ReleaseAppDomainRef(p, null);
            }
            LogErrorWithException(GetHandleTarget((k*)p), null);
        }
    }

    /// <summary>
    /// Allocates a GCHandle and stores it in the first word at p. This must happen before
    /// SetHandleTarget or GetHandleTarget is used on the same memory, and FreeHandleCookie releases
    /// it.
    /// </summary>
    internal static unsafe b.LanguageSupport* AllocHandleCookie(b.LanguageSupport* p)
    {
        AllocGCHandle((k*)p);
        return p;
    }

    internal static unsafe void FreeHandleCookie(b.LanguageSupport* p)
    {
        FreeGCHandle((k*)p);
    }

    /// <summary>
    /// Allocates a normal handle with no target and stores it as a 32-bit int in the first word at
    /// p. Every handle helper in this class reads that same word back.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe k* AllocGCHandle(k* p)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored int, frees it and zeroes the word. Calling this again
    /// or using the handle afterwards would read a freed or zero handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeGCHandle(k* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Retargets the existing handle and allocates nothing. The string stays reachable until it is
    /// replaced or the handle is freed.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe k* SetHandleTarget(k* p, string t)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;
        return p;
    }

    /// <summary>
    /// Returns null when no target has been set since AllocGCHandle. The cast fails if the target
    /// is not a string.
    /// </summary>
    internal static unsafe string GetHandleTarget(k* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        return (string)handle.Target;
    }

    /// <summary>
    /// Returns p unchanged and ignores r. Nothing is copied.
    /// </summary>
    internal static unsafe NativeTypes._Container_base_aux* AssignContainerBase(NativeTypes._Container_base_aux* p, NativeTypes._Container_base_aux* r)
    {
        return p;
    }

    /// <summary>
    /// The what() text is read from the buffer 12 bytes into the object. GetRuntimeErrorMessage
    /// uses the same offset for runtime_error.
    /// </summary>
    internal static unsafe sbyte* GetLogicErrorMessage(NativeTypes.logic_error* p)
    {
        return GetLogicErrorWhat((NativeTypes.aj*)((nint)p + 12));
    }

    internal static unsafe sbyte* GetRuntimeErrorMessage(NativeTypes.runtime_error* p)
    {
        return GetLogicErrorWhat((NativeTypes.aj*)((nint)p + 12));
    }

    /// <summary>
    /// Registers pf with the appdomain exit list and calls abort on any nonzero result.
    /// Registration failure is never reported to the caller.
    /// </summary>
    internal static unsafe void _AtModuleExit_m(delegate*<void> pf)
    {
        if (_atexit_m_appdomain(pf) != 0)
        {
            abort();
        }
    }

    /// <summary>
    /// Node layout is the next-node pointer at offset 0 and the facet pointer at offset 4, the same
    /// 8 bytes RegisterFacet allocates.
    /// </summary>
    internal static unsafe NativeTypes._Fac_node* InitFacetNode(NativeTypes._Fac_node* p, NativeTypes._Fac_node* _Nextarg, NativeTypes.locale.facet* _Facptrarg)
    {
        *(int*)p = (int)_Nextarg;
        *(int*)((nint)p + 4) = (int)_Facptrarg;
        return p;
    }

    /// <summary>
    /// Frees every node of the facet list at aek, between the paired ThrowIfFailed and
    /// ThrowIfFailedAgain calls. RegisterFacet arranges for this to run at module exit.
    /// </summary>
    internal static unsafe void _Fac_tidy_m()
    {
        NativeTypes._Fac_node* node;
        bool locked = false;
        int lockId = 0;
        // Prepares both nested constrained regions before entering them, so the finally blocks
        // have nothing left to prepare when they run.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Placed in a finally block so the call and setting locked cannot be split. The
                // outer finally then calls ThrowIfFailedAgain exactly when this call completed.
                ThrowIfFailed(lockId);
                locked = true;
            }
            // The head is advanced to the next pointer in the node's first word before the node is
            // freed, because that word cannot be read after FreeFacetNode. When the loop ends, aek
            // is null.
            while (aek != null)
            {
                node = aek;
                aek = (NativeTypes._Fac_node*)(*(int*)aek);
                FreeFacetNode(node, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                ThrowIfFailedAgain(lockId);
            }
        }
    }

    /// <summary>
    /// Runs ayp on the node, then frees its memory only when bit 0 of r is set. _Fac_tidy_m passes
    /// 1, so each node is destroyed and freed.
    /// </summary>
    internal static unsafe void* FreeFacetNode(NativeTypes._Fac_node* p, uint r)
    {
        ayp(p);
        if ((r & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }

    /// <summary>
    /// Pushes a facet onto the front of the list headed by aek. While the list is empty, it first
    /// schedules _Fac_tidy_m for module exit. Because the tidy leaves aek null, registering after a
    /// tidy schedules cleanup again.
    /// </summary>
    internal static unsafe void RegisterFacet(NativeTypes.locale.facet* p)
    {
        if (aek == null)
        {
            _AtModuleExit_m(&_Fac_tidy_m);
        }
        // 8 bytes hold two 4-byte slots: the previous head and the facet pointer.
        NativeTypes._Fac_node* node = (NativeTypes._Fac_node*)@new(8u);
        bool constructed = false;
        NativeTypes._Fac_node* result;
        try
        {
            if (node != null)
            {
                *(int*)node = (int)aek;
                *(int*)((nint)node + 4) = (int)p;
                result = node;
            }
            else
            {
                result = null;
            }
            // Set as the last step of the try block, so the finally block deletes the node only
            // when the try was left by an exception.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(node);
            }
        }
        // The new node becomes the head. Its first word already points to the old head, so earlier
        // facets stay reachable.
        aek = result;
    }

    /// <summary>
    /// Returns p unchanged and ignores r.
    /// </summary>
    internal static unsafe NativeTypes.BufferRef* AssignBuffer(NativeTypes.BufferRef* p, NativeTypes.BufferRef* r)
    {
        return p;
    }

    /// <summary>
    /// Returns the GCHandle struct itself boxed as a ValueType, not the handle's Target. Returns
    /// null while ThreadDataHandle is null.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType GetThreadDataObject()
    {
        if (ThreadDataHandle != null)
        {
            IntPtr handlePtr = new IntPtr(ThreadDataHandle);
            return (ValueType)GCHandle.FromIntPtr(handlePtr);
        }
        return null;
    }

    /// <summary>
    /// ThreadDataHandle is cleared before ayw receives the object, so GetThreadDataObject returns
    /// null until something sets it again.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void SetThreadDataObject(object value)
    {
        ThreadDataHandle = null;
        ayw(value);
    }

    /// <summary>
    /// True when ayx() returns a non-null object. The lock helpers below depend on that object.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool HasThreadData()
    {
        return ayx() != null;
    }

    /// <summary>
    /// Creates the object and resets LockDepth to 0 only when none exists, then always increments.
    /// Example: the first call leaves LockDepth at 1 and a nested call at 2. Each call must be
    /// matched by DecrementLockDepth or ReleaseLockDepth.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void EnsureThreadData()
    {
        if (!HasThreadData())
        {
            object value = new object();
            ThreadDataHandle = null;
            ayw(value);
            LockDepth = 0;
        }
        LockDepth++;
    }

    /// <summary>
    /// When LockDepth reaches 0, ayy runs. The same sequence is repeated in ReleaseLockDepth.
    /// </summary>
    [DebuggerStepThrough]
    internal static void DecrementLockDepth()
    {
        LockDepth--;
        if (LockDepth == 0)
        {
            ayy();
        }
    }

    /// <summary>
    /// ayx() must be non-null here, because Monitor.Enter throws ArgumentNullException for null.
    /// Pair each call with ExitThreadLock on the same thread.
    /// </summary>
    [DebuggerStepThrough]
    internal static void EnterThreadLock()
    {
        Monitor.Enter(ayx());
    }

    [DebuggerStepThrough]
    internal static void ExitThreadLock()
    {
        Monitor.Exit(ayx());
    }

    /// <summary>
    /// Checks HasThreadData first, so a missing object returns false instead of throwing. A true
    /// result must be matched by TryExitThreadLock or ExitThreadLock.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool TryEnterThreadLock()
    {
        bool result = false;
        if (HasThreadData())
        {
            Monitor.Enter(ayx());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Returns false without touching the monitor when no object exists. Otherwise it exits the
    /// monitor, which throws if this thread does not hold it.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool TryExitThreadLock()
    {
        bool result = false;
        if (HasThreadData())
        {
            Monitor.Exit(ayx());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Raises LockDepth by one as a side effect, so a caller that only wanted the check still owes
    /// one decrement.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool EnsureInitialized()
    {
        EnsureThreadData();
        return HasThreadData();
    }

    /// <summary>
    /// Same steps as DecrementLockDepth. Either method balances one EnsureThreadData or
    /// EnsureInitialized call.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockDepth()
    {
        LockDepth--;
        if (LockDepth == 0)
        {
            ayy();
        }
    }

    /// <summary>
    /// Allocates the module exit list and marks it empty (begin equals end) with room for 32
    /// entries. Returns 1 on success and 0 when thread data cannot be established, in which case
    /// the list fields are left untouched.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (EnsureInitialized() == expected)
        {
            // 128 bytes hold 32 function-pointer slots of 4 bytes each, which is the 32 stored in
            // afw.
            IntPtr block = Marshal.AllocHGlobal(128);
            afx = (delegate*<void>*)_encode_pointer(block.ToPointer());
            afy = afx;
            afw = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same allocation as _initatexit_m for the appdomain list fields. Unlike it, this returns 1
    /// even when EnsureInitialized fails and nothing was allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        if (EnsureInitialized() == expected)
        {
            IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Obtains the module through a type defined in it, so method tokens resolve against this
    /// module's metadata.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The pointer argument carries a metadata method token in its value, not an address. The token
    /// is resolved in this module, and the method's native entry point is returned as a callable
    /// pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetThisModuleHandle();
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }

    /// <summary>
    /// Placement form: ignores the size and returns _Where, so the caller constructs in memory it
    /// already owns.
    /// </summary>
    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Placement counterpart of the form above. It frees nothing, because the memory belongs to the
    /// caller.
    /// </summary>
    internal static unsafe void delete(void* p, void* r)
    {
    }

    /// <summary>
    /// Always throws. The out-of-memory HRESULT becomes a memory exception and any other hr an OLE
    /// exception carrying hr. Callers invoke it only after detecting a failure.
    /// </summary>
    internal static void ThrowIfHresultFailed(int hr)
    {
        if (hr == unchecked((int)0x8007000E))
        {
            AfxThrowMemoryException();
        }
        else
        {
            AfxThrowOleException(hr);
        }
    }

    /// <summary>
    /// Reads the interface pointer from lp's first word and passes it with p to bcq. lp itself is
    /// not modified.
    /// </summary>
    internal static unsafe NativeLayouts.ec* AssignComPtr(NativeLayouts.ec* p, NativeLayouts.ec* lp)
    {
        bcq((NativeLayouts.fg*)p, (IUnknown*)(*(int*)lp));
        return p;
    }

    /// <summary>
    /// Same pattern through AssignAtlInterface: the interface pointer comes from lp's first word.
    /// </summary>
    internal static unsafe NativeLayouts.ed* AssignComQIPtr(NativeLayouts.ed* p, NativeLayouts.ed* lp)
    {
        AssignAtlInterface((NativeLayouts.ee*)p, (IUnknown*)(*(int*)lp));
        return p;
    }

    internal static unsafe void DestroyAtlEntry(NativeLayouts.ee* p)
    {
        bct((NativeLayouts.fh*)p);
    }

    /// <summary>
    /// Makes a new BSTR copy of src and stores it in p's first word, overwriting the old value
    /// without freeing it. If src was non-empty but p came out empty, the allocation failed, and
    /// the out-of-memory HRESULT is thrown.
    /// </summary>
    internal static unsafe NativeLayouts.CComBSTR* AssignComBstr(NativeLayouts.CComBSTR* p, NativeLayouts.CComBSTR* src)
    {
        *(int*)p = (int)DetachComBstr(src);
        if (!IsComBstrEmpty(src) && IsComBstrEmpty(p))
        {
            ThrowIfHresultFailed(unchecked((int)0x8007000E));
        }
        return p;
    }

    /// <summary>
    /// Returns null for an empty source. Otherwise it allocates a new BSTR with the source's exact
    /// byte length, so src keeps its own string and the caller owns the result.
    /// </summary>
    internal static unsafe char* DetachComBstr(NativeLayouts.CComBSTR* p)
    {
        return IsComBstrEmpty(p) ? null : (*(int*)p != 0) ? SysAllocStringByteLen((sbyte*)(*(int*)p), SysStringByteLen((char*)(*(int*)p))) : SysAllocStringByteLen(null, 0u);
    }

    /// <summary>
    /// A BSTR wrapper counts as empty when its pointer word is 0.
    /// </summary>
    internal static unsafe bool IsComBstrEmpty(NativeLayouts.CComBSTR* p)
    {
        return *(int*)p == 0;
    }

    /// <summary>
    /// Setting the type word to 0 first marks the destination empty, so VariantCopy has no previous
    /// content to clear before copying varSrc into it.
    /// </summary>
    internal static unsafe NativeLayouts.CComVariant* AssignVariant(NativeLayouts.CComVariant* p, NativeLayouts.CComVariant* varSrc)
    {
        *(short*)p = 0;
        SetVariantCopy(p, (tagVARIANT*)varSrc);
        return p;
    }

    internal static unsafe int CopyVariant(NativeLayouts.CComVariant* p, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)p, pSrc);
    }

    /// <summary>
    /// On a negative HRESULT, records type code 10 and stores hr at offset 8 before throwing, so
    /// the destination holds the failure code when the exception leaves.
    /// </summary>
    internal static unsafe void SetVariantCopy(NativeLayouts.CComVariant* p, tagVARIANT* pSrc)
    {
        int hr;
        hr = CopyVariant(p, pSrc);
        if (hr < 0)
        {
            *(short*)p = 10;
            *(int*)((nint)p + 8) = hr;
            ThrowIfHresultFailed(hr);
        }
    }

    /// <summary>
    /// Stores the current time from _time64 as the 64-bit value at the start of p.
    /// </summary>
    internal static unsafe NativeLayouts.CTime* InitCurrentTime(NativeLayouts.CTime* p)
    {
        SetTime(p, _time64(null));
        return p;
    }

    internal static unsafe NativeLayouts.CTime* SetTime(NativeLayouts.CTime* p, long time)
    {
        *(long*)p = time;
        return p;
    }

    /// <summary>
    /// Copies the 64-bit span value from span into p.
    /// </summary>
    internal static unsafe NativeLayouts.CFileTimeSpan* AssignFileTimeSpan(NativeLayouts.CFileTimeSpan* p, NativeLayouts.CFileTimeSpan* span)
    {
        *(long*)p = *(long*)span;
        return p;
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    /// <summary>
    /// Only constructs the string handle at offset 20 of p. No field of arSrc is read.
    /// </summary>
    internal static unsafe CArchive* AssignArchive(CArchive* p, CArchive* arSrc)
    {
        ConstructStringHandle((NativeLayouts.SlotRef*)((nint)p + 20));
        return p;
    }

    /// <summary>
    /// Returns p unchanged and ignores dcSrc.
    /// </summary>
    internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* p, CDumpContext* dcSrc)
    {
        return p;
    }

    /// <summary>
    /// Treats both arguments as fq and delegates to AssignFq.
    /// </summary>
    internal static unsafe fe* AssignFe(fe* p, fe* cp)
    {
        AssignFq((fq*)p, (fq*)cp);
        return p;
    }

    /// <summary>
    /// Stores the container pointer in the first word. GetAuxContainer reads it back.
    /// </summary>
    internal static unsafe NativeTypes._Aux_cont* InitAuxContainer(NativeTypes._Aux_cont* p, NativeTypes._Container_base_aux* _Pcont)
    {
        *(int*)p = (int)_Pcont;
        return p;
    }

    internal static unsafe NativeTypes._Container_base_aux* GetAuxContainer(NativeTypes._Aux_cont* p)
    {
        return (NativeTypes._Container_base_aux*)(*(int*)p);
    }

    internal static unsafe NativeTypes._Container_base_aux* ConstructContainerBase(NativeTypes._Container_base_aux* p)
    {
        return p;
    }

    internal static unsafe void DestroyContainerBase(NativeTypes._Container_base_aux* p)
    {
    }

    /// <summary>
    /// A zero first word is what IsIteratorValid reports as invalid, so a new iterator stays
    /// invalid until BindIteratorBase runs.
    /// </summary>
    internal static unsafe NativeTypes._Iterator_base_aux* InitIteratorBase(NativeTypes._Iterator_base_aux* p)
    {
        *(int*)p = 0;
        return p;
    }

    /// <summary>
    /// Copies the container's first word into the iterator. Two iterators then compare equal in
    /// IsIteratorEqual when they were bound to containers with the same first word.
    /// </summary>
    internal static unsafe void BindIteratorBase(NativeTypes._Iterator_base_aux* p, NativeTypes._Container_base_aux* _Pcont)
    {
        *(int*)p = *(int*)_Pcont;
    }

    /// <summary>
    /// Compares only the first words, which BindIteratorBase set, not the element positions at
    /// offset 4.
    /// </summary>
    internal static unsafe bool IsIteratorEqual(NativeTypes._Iterator_base_aux* p, NativeTypes._Iterator_base_aux* _Other)
    {
        return *(int*)p == *(int*)_Other;
    }

    internal static unsafe bool IsIteratorValid(NativeTypes._Iterator_base_aux* p)
    {
        return *(int*)p != 0;
    }

    /// <summary>
    /// Passes the vector stored 4 bytes into the object to bcx.
    /// </summary>
    internal static unsafe void ReleaseTraceDataIf(TraceDataIf* p)
    {
        bcx((NativeTypes.fw*)((nint)p + 4));
    }

    /// <summary>
    /// Writes len into the word at offset 16 of the request element at offset 36. SetTraceLevel
    /// writes the same position in TraceData.
    /// </summary>
    internal static unsafe void SetCapiLength(CapiData* p, int len)
    {
        *(int*)((nint)p + 36 + 16) = len;
    }

    /// <summary>
    /// Forwards only type to bld. cColor is ignored.
    /// </summary>
    internal static unsafe void WriteCapiMessage(CapiData* p, eTxtColor cColor, traceMsgType type)
    {
        bld((TraceDataIf*)p, type);
    }

    /// <summary>
    /// Hands p and the interface pointer to bdc and returns p.
    /// </summary>
    internal static unsafe NativeLayouts.ee* AssignAtlInterface(NativeLayouts.ee* p, IUnknown* lp)
    {
        bdc((NativeLayouts.fh*)p, lp);
        return p;
    }

    /// <summary>
    /// True when the strings match: CompareStringHandle returns 0 for a match.
    /// </summary>
    internal static unsafe bool IsStringEqual(NativeLayouts.SlotRef* str1, sbyte* psz2)
    {
        return CompareStringHandle(str1, psz2) == 0;
    }

    /// <summary>
    /// Copies the first word from cp and then calls bdd on p. The order matters, because bdd sees
    /// the copied value.
    /// </summary>
    internal static unsafe fq* AssignFq(fq* p, fq* cp)
    {
        *(int*)p = *(int*)cp;
        bdd(p);
        return p;
    }

    /// <summary>
    /// Vector layout: allocator at offset 8, first at 12, last at 16, end at 20. Size is (last -
    /// first) &gt;&gt; 2, one 4-byte slot per element. Example: first 0x1000 and last 0x100C give
    /// 3.
    /// </summary>
    internal static unsafe uint GetVectorSize(NativeTypes.fw* p)
    {
        return (uint)(*(int*)((nint)p + 16) - *(int*)((nint)p + 12) >> 2);
    }

    /// <summary>
    /// An out-of-range _Pos is reported through _invalid_parameter_noinfo before the slot address
    /// first + _Pos * 4 is computed.
    /// </summary>
    internal static unsafe TraceObserver** GetVectorElement(NativeTypes.fw* p, uint _Pos)
    {
        if (_Pos >= GetVectorSize(p))
        {
            _invalid_parameter_noinfo();
        }
        return (TraceObserver**)(*(int*)((nint)p + 12) + (int)(_Pos * 4u));
    }

    /// <summary>
    /// Forwards to bdl with the pointer reinterpreted.
    /// </summary>
    internal static unsafe void DestroyVectorVal(NativeTypes.ga* p)
    {
        bdl((NativeTypes.gd*)p);
    }

    /// <summary>
    /// Measures up to end, not last, so this is the capacity in 4-byte slots. A null first pointer
    /// gives 0.
    /// </summary>
    internal static unsafe uint GetVectorCount(NativeTypes.fw* p)
    {
        return *(int*)((nint)p + 12) == 0 ? 0u : (uint)(*(int*)((nint)p + 20) - *(int*)((nint)p + 12) >> 2);
    }

    /// <summary>
    /// Builds an iterator at last (offset 16) and binds it to p. That position is the
    /// one-past-the-end value InitVectorIterator allows.
    /// </summary>
    internal static unsafe NativeTypes.gc* GetVectorEnd(NativeTypes.fw* p, NativeTypes.gc* r)
    {
        ConstructVectorIterator(r, (TraceObserver**)(*(int*)((nint)p + 16)), (NativeTypes._Container_base_aux*)p);
        return r;
    }

    /// <summary>
    /// Zeroes first, last and end before anything else, so the vector is empty on every return
    /// path. A request of 0 returns false without allocating.
    /// </summary>
    internal static unsafe bool ReserveVector(NativeTypes.fw* p, uint _Capacity)
    {
        *(int*)((nint)p + 12) = 0;
        *(int*)((nint)p + 16) = 0;
        *(int*)((nint)p + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        // GetVectorCapacity returns the largest allowed count (1073741823), so bds() is reached
        // only for requests above that. Otherwise last equals first and end is first + _Capacity *
        // 4. Example: 8 slots put end 32 bytes after first.
        if (GetVectorCapacity(p) < _Capacity)
        {
            bds();
        }
        else
        {
            *(int*)((nint)p + 12) = (int)AllocateVectorBlock((NativeTypes.ChannelRef*)((nint)p + 8), _Capacity);
            *(int*)((nint)p + 16) = *(int*)((nint)p + 12);
            *(int*)((nint)p + 20) = *(int*)((nint)p + 12) + (int)_Capacity * 4;
        }
        return true;
    }

    /// <summary>
    /// When storage exists, it destroys first..last through bdq, then frees the block with its
    /// capacity ((end - first) &gt;&gt; 2). All three pointers are zeroed either way, so clearing
    /// twice is harmless.
    /// </summary>
    internal static unsafe void ClearVector(NativeTypes.fw* p)
    {
        if (*(int*)((nint)p + 12) != 0)
        {
            bdq(p, (TraceObserver**)(*(int*)((nint)p + 12)), (TraceObserver**)(*(int*)((nint)p + 16)));
            DeallocateVector((NativeTypes.ChannelRef*)((nint)p + 8), (TraceObserver**)(*(int*)((nint)p + 12)), (uint)(*(int*)((nint)p + 20) - *(int*)((nint)p + 12) >> 2));
        }
        *(int*)((nint)p + 12) = 0;
        *(int*)((nint)p + 16) = 0;
        *(int*)((nint)p + 20) = 0;
    }

    /// <summary>
    /// Fills _Count slots starting at _Ptr with the value at _Val through bei. It returns the
    /// address just past the filled range, _Ptr + _Count * 4.
    /// </summary>
    internal static unsafe TraceObserver** FillVectorRange(NativeTypes.fw* p, TraceObserver** _Ptr, uint _Count, TraceObserver** _Val)
    {
        bei(_Ptr, _Count, _Val, (NativeTypes.ChannelRef*)((nint)p + 8));
        return (TraceObserver**)((nint)_Ptr + (int)(_Count * 4u));
    }

    internal static unsafe NativeTypes.ChannelRef* InitChannel(NativeTypes.ChannelRef* p)
    {
        return p;
    }

    internal static unsafe NativeTypes.ChannelRef* AssignChannel(NativeTypes.ChannelRef* p, NativeTypes.ChannelRef* r)
    {
        return p;
    }

    /// <summary>
    /// Builds an iterator at first (offset 12). For an empty vector it equals the end iterator.
    /// </summary>
    internal static unsafe NativeTypes.gc* GetVectorBegin(NativeTypes.fw* p, NativeTypes.gc* r)
    {
        ConstructVectorIterator(r, (TraceObserver**)(*(int*)((nint)p + 12)), (NativeTypes._Container_base_aux*)p);
        return r;
    }

    /// <summary>
    /// Returns the maximum element count from GetMaxVectorSize, not the allocated capacity.
    /// </summary>
    internal static unsafe uint GetVectorCapacity(NativeTypes.fw* p)
    {
        return GetMaxVectorSize((NativeTypes.ChannelRef*)((nint)p + 8));
    }

    /// <summary>
    /// Passes the allocator at offset 8 to bej with the range.
    /// </summary>
    internal static unsafe void bdq(NativeTypes.fw* p, TraceObserver** _First, TraceObserver** _Last)
    {
        bej(_First, _Last, (NativeTypes.ChannelRef*)((nint)p + 8));
    }

    /// <summary>
    /// Frees the block. The count argument is not needed to free it.
    /// </summary>
    internal static unsafe void DeallocateVector(NativeTypes.ChannelRef* p, TraceObserver** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Delegates to beo with a null hint.
    /// </summary>
    internal static unsafe TraceObserver** AllocateVectorBlock(NativeTypes.ChannelRef* p, uint _Count)
    {
        return beo(_Count, null);
    }

    internal static unsafe void DeallocateAuxCont(NativeTypes.gf* p, NativeTypes._Aux_cont* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Delegates to InitVectorIterator, which range-checks _Ptr against the vector before storing
    /// it.
    /// </summary>
    internal static unsafe NativeTypes.gc* ConstructVectorIterator(NativeTypes.gc* p, TraceObserver** _Ptr, NativeTypes._Container_base_aux* _Pvector)
    {
        InitVectorIterator((NativeTypes.eb*)p, _Ptr, _Pvector);
        return p;
    }

    /// <summary>
    /// Both iterators must be valid and bound to the same container. The result is the element
    /// distance, with an arithmetic shift so negative distances stay negative. Example: positions
    /// 0x1010 and 0x1004 give 12 &gt;&gt; 2 = 3.
    /// </summary>
    internal static unsafe int GetIteratorDistance(NativeTypes.eb* p, NativeTypes.eb* _Right)
    {
        if (!IsIteratorValid((NativeTypes._Iterator_base_aux*)p) || !IsIteratorEqual((NativeTypes._Iterator_base_aux*)p, (NativeTypes._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)p + 4) - *(int*)((nint)_Right + 4) >> 2;
    }

    /// <summary>
    /// 1073741823 is UInt32.MaxValue / 4 rounded down, so any allowed count times 4 bytes fits in a
    /// uint. The ternary always yields that value.
    /// </summary>
    internal static unsafe uint GetMaxVectorSize(NativeTypes.ChannelRef* p)
    {
        uint maxCount = 1073741823u;
        return 0u < maxCount ? maxCount : 1u;
    }

    internal static unsafe NativeTypes._Aux_cont* AllocateAuxCont(NativeTypes.gf* p, uint _Count)
    {
        return bep(_Count, null);
    }

    /// <summary>
    /// Delegates to AdvanceIterator, which range-checks the move.
    /// </summary>
    internal static unsafe NativeTypes.gc* AdvanceVectorIterator(NativeTypes.gc* p, int _Off)
    {
        AdvanceIterator((NativeTypes.eb*)p, _Off);
        return p;
    }

    /// <summary>
    /// Resets the iterator, checks that _Ptr lies between the vector's first (offset 12) and last
    /// (offset 16), both ends included, then binds it and stores _Ptr at offset 4. A null vector is
    /// reported as an invalid parameter.
    /// </summary>
    internal static unsafe NativeTypes.eb* InitVectorIterator(NativeTypes.eb* p, TraceObserver** _Ptr, NativeTypes._Container_base_aux* _Pvector)
    {
        InitCheckedIterator((NativeTypes.gg*)p);
        // Position == last is accepted because it is the end iterator. One slot beyond last, or
        // anything before first, is reported.
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
        {
            _invalid_parameter_noinfo();
        }
        BindIteratorBase((NativeTypes._Iterator_base_aux*)p, _Pvector);
        *(int*)((nint)p + 4) = (int)_Ptr;
        return p;
    }

    /// <summary>
    /// Both init layers end in InitIteratorBase, which zeroes the ownership word.
    /// </summary>
    internal static unsafe NativeTypes.gg* InitCheckedIterator(NativeTypes.gg* p)
    {
        InitIteratorBaseAux((NativeTypes.gh*)p);
        return p;
    }

    internal static unsafe NativeTypes.gh* InitIteratorBaseAux(NativeTypes.gh* p)
    {
        InitIteratorBase((NativeTypes._Iterator_base_aux*)p);
        return p;
    }

    /// <summary>
    /// Moves the iterator by _Off elements after checking that the target stays between the owning
    /// vector's first and last, both included. Example: a position 8 bytes after first with _Off -3
    /// gives first - 4, which is reported.
    /// </summary>
    internal static unsafe NativeTypes.eb* AdvanceIterator(NativeTypes.eb* p, int _Off)
    {
        if (!IsIteratorValid((NativeTypes._Iterator_base_aux*)p))
        {
            _invalid_parameter_noinfo();
        }
        // bbq returns the owning vector, whose offsets 16 and 12 bound the new position. The check
        // is done before the stored position changes.
        if ((uint)(*(int*)((nint)p + 4) + _Off * 4) > (uint)(*(int*)((nint)bbq((NativeTypes._Iterator_base_aux*)p) + 16)) || (uint)(*(int*)((nint)p + 4) + _Off * 4) < (uint)(*(int*)((nint)bbq((NativeTypes._Iterator_base_aux*)p) + 12)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)p + 4) = *(int*)((nint)p + 4) + _Off * 4;
        return p;
    }

    internal static unsafe void DestroyFq(fq* p)
    {
        bdn(p);
    }

    /// <summary>
    /// Delegates to bes with the allocator at offset 8. The result is the destination position
    /// after the copy.
    /// </summary>
    internal static unsafe TraceObserver** CopyVectorRange(NativeTypes.fw* p, TraceObserver** _First, TraceObserver** _Last, TraceObserver** _Ptr)
    {
        return bes(_First, _Last, _Ptr, (NativeTypes.ChannelRef*)((nint)p + 8));
    }

    internal static unsafe NativeTypes.gf* ConstructAuxAllocator(NativeTypes.gf* p, NativeTypes.ChannelRef* r)
    {
        return p;
    }

    /// <summary>
    /// Returns the default tag value, which selects the raw-pointer overloads such as
    /// FillScalarRange.
    /// </summary>
    internal static unsafe NativeTypes._Scalar_ptr_iterator_tag GetPtrCategory(TraceObserver*** p, TraceObserver*** r)
    {
        return default(NativeTypes._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Delegates to bey, which fills _Count pointer slots.
    /// </summary>
    internal static unsafe void FillScalarRange(TraceObserver** _First, uint _Count, TraceObserver** _Val, NativeTypes.ChannelRef* __unnamed003, NativeTypes._Scalar_ptr_iterator_tag __unnamed004, NativeTypes._Range_checked_iterator_tag __unnamed005)
    {
        bey(_First, _Count, _Val);
    }

    /// <summary>
    /// Raw pointers need no destruction, so nothing is done for the range.
    /// </summary>
    internal static unsafe void DestroyScalarRange(TraceObserver** _First, TraceObserver** _Last, NativeTypes.ChannelRef* _Al, NativeTypes._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Uses the tag overload below, which reads the raw pointer held in the first word of _It.
    /// </summary>
    internal static unsafe TraceObserver** GetCheckedBase(TraceObserver*** _It)
    {
        return GetCheckedBase(_It, default(NativeTypes._Unchanged_checked_iterator_base_type_tag));
    }

    /// <summary>
    /// Copies the 4-byte value at _Val into each slot from _First up to but not including _Last.
    /// Equal bounds write nothing.
    /// </summary>
    internal static unsafe void FillRange(TraceObserver** _First, TraceObserver** _Last, TraceObserver** _Val)
    {
        while (_First != _Last)
        {
            *(int*)_First = *(int*)_Val;
            _First = (TraceObserver**)((nint)_First + 4);
        }
    }

    internal static unsafe NativeTypes.random_access_iterator_tag* GetIteratorCategory(NativeTypes.random_access_iterator_tag* p, TraceObserver*** r, TraceObserver*** s)
    {
        return p;
    }

    internal static unsafe NativeTypes._Undefined_move_tag GetMoveCategory(TraceObserver*** p)
    {
        return default(NativeTypes._Undefined_move_tag);
    }

    /// <summary>
    /// Forwards to bfd. The tag arguments only select this overload.
    /// </summary>
    internal static unsafe TraceObserver** MoveRange(TraceObserver** _First, TraceObserver** _Last, TraceObserver** _Dest, NativeTypes.ChannelRef* _Al, NativeTypes._Undefined_move_tag __unnamed004, NativeTypes._Range_checked_iterator_tag __unnamed005)
    {
        return bfd(_First, _Last, _Dest, _Al);
    }

    internal static unsafe TraceObserver** GetCheckedBase(TraceObserver*** _It, NativeTypes._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        return (TraceObserver**)(*(int*)_It);
    }

    /// <summary>
    /// Copies the range so that it ends just before _Dest and returns the new start. Example: 3
    /// elements and _Dest 0x2010 give a start of 0x2004. memmove_s handles overlapping ranges, and
    /// an empty range returns _Dest unchanged.
    /// </summary>
    internal static unsafe TraceObserver** CopyBackward(TraceObserver** _First, TraceObserver** _Last, TraceObserver** _Dest, NativeTypes.random_access_iterator_tag __unnamed003, NativeTypes._Scalar_ptr_iterator_tag __unnamed004, NativeTypes._Range_checked_iterator_tag __unnamed005)
    {
        int count = (int)((nint)_Last - (nint)_First >> 2);
        TraceObserver** newFirst = (TraceObserver**)((nint)_Dest - count * 4);
        if (count > 0)
        {
            memmove_s(newFirst, (uint)(count * 4), _First, (uint)(count * 4));
        }
        return newFirst;
    }

    internal static unsafe NativeTypes.random_access_iterator_tag* GetIteratorCategory(NativeTypes.random_access_iterator_tag* p, TraceObserver*** r)
    {
        return p;
    }

    /// <summary>
    /// Writes the value at _Val into _Count consecutive 4-byte slots. A count of 0 writes nothing.
    /// </summary>
    internal static unsafe void FillCount(TraceObserver** _First, uint _Count, TraceObserver** _Val, NativeTypes._Range_checked_iterator_tag __unnamed003)
    {
        while (0u < _Count)
        {
            *(int*)_First = *(int*)_Val;
            _Count--;
            _First = (TraceObserver**)((nint)_First + 4);
        }
    }

    /// <summary>
    /// Copies the range to start at _Dest and returns _Dest + count * 4. An empty range copies
    /// nothing and returns _Dest.
    /// </summary>
    internal static unsafe TraceObserver** CopyForward(TraceObserver** _First, TraceObserver** _Last, TraceObserver** _Dest, NativeTypes.ChannelRef* __unnamed003, NativeTypes._Scalar_ptr_iterator_tag __unnamed004, NativeTypes._Range_checked_iterator_tag __unnamed005)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        TraceObserver** newLast = (TraceObserver**)((nint)_Dest + (int)(count * 4u));
        if (count > 0u)
        {
            memmove_s(_Dest, count * 4u, _First, count * 4u);
        }
        return newLast;
    }

    /// <summary>
    /// Reads the first 4-byte word of the CInterface. GetInterfaceSecond reads the word at offset
    /// 4.
    /// </summary>
    internal static unsafe int GetInterfaceFirst(CInterface* p)
    {
        return *(int*)p;
    }

    internal static unsafe int GetInterfaceSecond(CInterface* p)
    {
        return *(int*)((nint)p + 4);
    }

    /// <summary>
    /// The list that ListBegin, ListEnd and ClearList operate on starts 7256 bytes into TraceData.
    /// </summary>
    internal static unsafe NativeTypes.mk* GetTraceMemory(TraceData* p)
    {
        return (NativeTypes.mk*)((nint)p + 7256);
    }

    /// <summary>
    /// Does nothing with buffer.
    /// </summary>
    internal static unsafe void DoLogTrace(sbyte* buffer)
    {
    }

    /// <summary>
    /// Runs bjs on the object, then frees its memory only when bit 0 of r is set. DeleteCapiData
    /// follows the same rule with bcb.
    /// </summary>
    internal static unsafe void* DeleteTraceData(TraceData* p, uint r)
    {
        bjs(p);
        if ((r & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }

    internal static unsafe void* DeleteCapiData(CapiData* p, uint r)
    {
        bcb(p);
        if ((r & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }

    /// <summary>
    /// List layout: the head node pointer is at offset 20 and the element count at 24. Begin is the
    /// head's next node, so for an empty list it equals ListEnd.
    /// </summary>
    internal static unsafe NativeTypes.mk.mm* ListBegin(NativeTypes.mk* p, NativeTypes.mk.mm* r)
    {
        InitListConstIterator(r, (NativeTypes.nn._Node*)(*(int*)GetNextNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20)))), p);
        return r;
    }

    /// <summary>
    /// End is the head node itself. Iterators reaching it cannot be dereferenced or advanced
    /// further.
    /// </summary>
    internal static unsafe NativeTypes.mk.mm* ListEnd(NativeTypes.mk* p, NativeTypes.mk.mm* r)
    {
        InitListConstIterator(r, (NativeTypes.nn._Node*)(*(int*)((nint)p + 20)), p);
        return r;
    }

    /// <summary>
    /// Allocates a new handle to t and stores it in the first word. It must be released with
    /// ReleasePacketRef.
    /// </summary>
    internal static unsafe PacketRef* ConstructPacketRef(PacketRef* p, cli_trace.trace t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    /// <summary>
    /// Allocates a second, independent handle to the same target instead of sharing r's handle.
    /// Each copy must be released separately.
    /// </summary>
    internal static unsafe PacketRef* ConstructPacketRef(PacketRef* p, PacketRef* r)
    {
        IntPtr sourcePtr = new IntPtr(*(int*)r);
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        IntPtr handle = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    /// <summary>
    /// Frees the handle and zeroes the word, after which GetTrace on this slot fails.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleasePacketRef(PacketRef* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// FrameRef counterpart of ConstructPacketRef, holding a CapiTrace. The copy overload below
    /// likewise allocates its own handle.
    /// </summary>
    internal static unsafe FrameRef* ConstructFrameRef(FrameRef* p, cli_trace.CapiTrace t)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(t);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    internal static unsafe FrameRef* ConstructFrameRef(FrameRef* p, FrameRef* r)
    {
        IntPtr sourcePtr = new IntPtr(*(int*)r);
        GCHandle sourceHandle = (GCHandle)sourcePtr;
        IntPtr handle = (IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    [DebuggerStepThrough]
    internal static unsafe void ReleaseFrameRef(FrameRef* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Reinterprets the const iterator as a plain one. GetListValue performs the checks.
    /// </summary>
    internal static unsafe CInterface* GetListIteratorValue(NativeTypes.mk.mm* p)
    {
        return GetListValue((NativeTypes.mk.ml*)p);
    }

    internal static unsafe NativeTypes.mk.mm* IncrementListIterator(NativeTypes.mk.mm* p)
    {
        AdvanceListNode((NativeTypes.mk.ml*)p);
        return p;
    }

    /// <summary>
    /// Negates IsListEqual, so the same validity and same-list checks apply.
    /// </summary>
    internal static unsafe bool IsListNotEqual(NativeTypes.mk.ml* p, NativeTypes.mk.ml* _Right)
    {
        return !IsListEqual(p, _Right);
    }

    /// <summary>
    /// Chains through the base layers down to bge.
    /// </summary>
    internal static unsafe void DestroyListBase(NativeTypes.nl* p)
    {
        DestroyListNodeBase((NativeTypes.nm*)p);
    }

    internal static unsafe void DestroyListNodeBase(NativeTypes.nm* p)
    {
        DestroyListNodeLink((NativeTypes.nn*)p);
    }

    internal static unsafe void DestroyListNodeLink(NativeTypes.nn* p)
    {
        bge((NativeTypes.no*)p);
    }

    internal static unsafe NativeLayouts.IAtlStringMgr* GetAfxStringManager()
    {
        return AfxGetStringManager();
    }

    /// <summary>
    /// The next pointer is the node's first word, so the node address doubles as the address of its
    /// next link.
    /// </summary>
    internal static unsafe NativeTypes.nn._Node** GetNextNodeRef(NativeTypes.nn._Node* _Pnode)
    {
        return (NativeTypes.nn._Node**)_Pnode;
    }

    internal static unsafe NativeTypes.mk.ml* ListBegin(NativeTypes.mk* p, NativeTypes.mk.ml* r)
    {
        ConstructListIterator(r, (NativeTypes.nn._Node*)(*(int*)GetNextNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20)))), p);
        return r;
    }

    internal static unsafe NativeTypes.mk.ml* ListEnd(NativeTypes.mk* p, NativeTypes.mk.ml* r)
    {
        ConstructListIterator(r, (NativeTypes.nn._Node*)(*(int*)((nint)p + 20)), p);
        return r;
    }

    /// <summary>
    /// Empties the list, then frees the head node and zeroes the head pointer. After this the list
    /// has no head, so ListBegin and ListEnd must not be used until it is rebuilt.
    /// </summary>
    internal static unsafe void ClearList(NativeTypes.mk* p)
    {
        UnlinkListNodes(p);
        DestroyNodePointer((NativeTypes.nq*)((nint)p + 12), GetNextNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20))));
        DestroyNodePointer((NativeTypes.nq*)((nint)p + 12), GetPrevNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20))));
        DeallocateListNode((NativeTypes.np*)((nint)p + 8), (NativeTypes.nn._Node*)(*(int*)((nint)p + 20)), 1u);
        *(int*)((nint)p + 20) = 0;
    }

    internal static unsafe NativeTypes.StreamRef* AssignStreamRef(NativeTypes.StreamRef* p, NativeTypes.StreamRef* r)
    {
        return p;
    }

    internal static unsafe NativeTypes.mk.mm* InitListConstIterator(NativeTypes.mk.mm* p, NativeTypes.nn._Node* _Pnode, NativeTypes.mk* _Plist)
    {
        ConstructListIterator((NativeTypes.mk.ml*)p, _Pnode, _Plist);
        return p;
    }

    /// <summary>
    /// The iterator must be valid and not at the head node. Otherwise it is reported. The value
    /// lives 8 bytes into the node, after the next and prev links.
    /// </summary>
    internal static unsafe CInterface* GetListValue(NativeTypes.mk.ml* p)
    {
        if (!IsIteratorValid((NativeTypes._Iterator_base_aux*)p))
        {
            _invalid_parameter_noinfo();
        }
        if (*(int*)((nint)p + 4) == *(int*)((nint)bbq((NativeTypes._Iterator_base_aux*)p) + 20))
        {
            _invalid_parameter_noinfo();
        }
        return GetNodeValue((NativeTypes.nn._Node*)(*(int*)((nint)p + 4)));
    }

    /// <summary>
    /// Refuses to move past the end (the head node), then steps to the node's next link.
    /// </summary>
    internal static unsafe NativeTypes.mk.ml* AdvanceListNode(NativeTypes.mk.ml* p)
    {
        if (!IsIteratorValid((NativeTypes._Iterator_base_aux*)p))
        {
            _invalid_parameter_noinfo();
        }
        if (*(int*)((nint)p + 4) == *(int*)((nint)bbq((NativeTypes._Iterator_base_aux*)p) + 20))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)p + 4) = *(int*)GetNextNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 4)));
        return p;
    }

    /// <summary>
    /// Requires a valid iterator bound to the same list as _Right, then compares node positions at
    /// offset 4.
    /// </summary>
    internal static unsafe bool IsListEqual(NativeTypes.mk.ml* p, NativeTypes.mk.ml* _Right)
    {
        if (!IsIteratorValid((NativeTypes._Iterator_base_aux*)p) || !IsIteratorEqual((NativeTypes._Iterator_base_aux*)p, (NativeTypes._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)p + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// The prev link is the node's second word.
    /// </summary>
    internal static unsafe NativeTypes.nn._Node** GetPrevNodeRef(NativeTypes.nn._Node* _Pnode)
    {
        return (NativeTypes.nn._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe CInterface* GetNodeValue(NativeTypes.nn._Node* _Pnode)
    {
        return (CInterface*)((nint)_Pnode + 8);
    }

    /// <summary>
    /// Detaches all nodes by linking the head to itself in both directions and setting the count to
    /// 0. Then it walks the detached chain, destroying and freeing each node. An empty list starts
    /// at the head, so the loop body never runs.
    /// </summary>
    internal static unsafe void UnlinkListNodes(NativeTypes.mk* p)
    {
        NativeTypes.nn._Node* _Pnext;
        NativeTypes.nn._Node* _Pcur;
        _Pcur = (NativeTypes.nn._Node*)(*(int*)GetNextNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20))));
        *(int*)GetNextNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20))) = *(int*)((nint)p + 20);
        *(int*)GetPrevNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 20))) = *(int*)((nint)p + 20);
        *(int*)((nint)p + 24) = 0;
        // The loop ends at the head because the last node's next link still points there. Each
        // next pointer is read before its node is freed.
        while ((nint)_Pcur != *(int*)((nint)p + 20))
        {
            _Pnext = (NativeTypes.nn._Node*)(*(int*)GetNextNodeRef(_Pcur));
            DestroyListNode((NativeTypes.np*)((nint)p + 8), _Pcur);
            DeallocateListNode((NativeTypes.np*)((nint)p + 8), _Pcur, 1u);
            _Pcur = _Pnext;
        }
    }

    /// <summary>
    /// Frees the node memory. The count argument is not needed.
    /// </summary>
    internal static unsafe void DeallocateListNode(NativeTypes.np* p, NativeTypes.nn._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Delegates to bhb with a null hint.
    /// </summary>
    internal static unsafe NativeTypes.nn._Node* AllocateListNode(NativeTypes.np* p, uint _Count)
    {
        return bhb(_Count, null);
    }

    internal static unsafe void ConstructNodePointer(NativeTypes.nq* p, NativeTypes.nn._Node** _Ptr, NativeTypes.nn._Node** _Val)
    {
        ConstructNodePointerAt(_Ptr, _Val);
    }

    internal static unsafe void DestroyNodePointer(NativeTypes.nq* p, NativeTypes.nn._Node** _Ptr)
    {
        DestroyNodePointerAt(_Ptr);
    }

    /// <summary>
    /// Stores the node before the null-list check, then binds the iterator to the list.
    /// GetListValue later uses that binding to find the head node.
    /// </summary>
    internal static unsafe NativeTypes.mk.ml* ConstructListIterator(NativeTypes.mk.ml* p, NativeTypes.nn._Node* _Pnode, NativeTypes.mk* _Plist)
    {
        InitListIteratorBase((NativeTypes.nr*)p);
        *(int*)((nint)p + 4) = (int)_Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        BindIteratorBase((NativeTypes._Iterator_base_aux*)p, (NativeTypes._Container_base_aux*)_Plist);
        return p;
    }

    internal static unsafe NativeTypes.nr* InitListIteratorBase(NativeTypes.nr* p)
    {
        InitListIteratorAux((NativeTypes.ns*)p);
        return p;
    }

    internal static unsafe NativeTypes.ns* InitListIteratorAux(NativeTypes.ns* p)
    {
        InitIteratorBase((NativeTypes._Iterator_base_aux*)p);
        return p;
    }

    internal static unsafe void DestroyListNode(NativeTypes.np* p, NativeTypes.nn._Node* _Ptr)
    {
        DestroyNodeAt(_Ptr);
    }

    internal static unsafe NativeTypes.nq* ConstructNodePtrAllocator(NativeTypes.nq* p, NativeTypes.StreamRef* r)
    {
        return p;
    }

    /// <summary>
    /// Placement-constructs at _Ptr, copying the node pointer from _Val into that slot.
    /// </summary>
    internal static unsafe void ConstructNodePointerAt(NativeTypes.nn._Node** _Ptr, NativeTypes.nn._Node** _Val)
    {
        NativeTypes.nn._Node** slot;
        slot = (NativeTypes.nn._Node**)@new(4u, (void*)_Ptr);
        if (slot != null)
        {
            *(int*)slot = *(int*)_Val;
        }
    }

    internal static unsafe void DestroyNodePointerAt(NativeTypes.nn._Node** _Ptr)
    {
    }

    internal static unsafe NativeTypes.np* ConstructNodeAllocator(NativeTypes.np* p, NativeTypes.StreamRef* r)
    {
        return p;
    }

    /// <summary>
    /// Passes 0, so the node's value is destroyed but its memory is kept. UnlinkListNodes frees it
    /// afterwards with DeallocateListNode.
    /// </summary>
    internal static unsafe void DestroyNodeAt(NativeTypes.nn._Node* _Ptr)
    {
        DeleteListNode(_Ptr, 0u);
    }

    internal static unsafe NativeTypes.gf* ConstructAuxContAllocator(NativeTypes.gf* p, NativeTypes.StreamRef* r)
    {
        return p;
    }

    /// <summary>
    /// Destroys the node's value, then frees the node only when bit 0 of r is set.
    /// </summary>
    internal static unsafe void* DeleteListNode(NativeTypes.nn._Node* p, uint r)
    {
        DestroyListNodeValue(p);
        if ((r & 1u) != 0u)
        {
            delete(p);
        }
        return p;
    }

    /// <summary>
    /// The string released is 8 bytes into the value, so 16 bytes into the node.
    /// </summary>
    internal static unsafe void DestroyListNodeValue(NativeTypes.nn._Node* p)
    {
        ReleaseNodeString((CInterface*)((nint)p + 8));
    }

    internal static unsafe void ReleaseNodeString(CInterface* p)
    {
        ReleaseStringHandle((NativeLayouts.SlotRef*)((nint)p + 8));
    }

    internal static unsafe NativeTypes.bidirectional_iterator_tag* GetListIteratorCategory(NativeTypes.bidirectional_iterator_tag* p, NativeTypes.mk.ml* r)
    {
        return p;
    }

    /// <summary>
    /// Steps to the prev link first and then reports when the new position is the head. So
    /// decrementing begin is caught, but only after the stored position has already changed.
    /// </summary>
    internal static unsafe NativeTypes.mk.ml* AdvanceListNodeBackward(NativeTypes.mk.ml* p)
    {
        if (!IsIteratorValid((NativeTypes._Iterator_base_aux*)p))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)p + 4) = *(int*)GetPrevNodeRef((NativeTypes.nn._Node*)(*(int*)((nint)p + 4)));
        if (*(int*)((nint)p + 4) == *(int*)((nint)bbq((NativeTypes._Iterator_base_aux*)p) + 20))
        {
            _invalid_parameter_noinfo();
        }
        return p;
    }

    internal static unsafe NativeTypes.nn._Node* GetListNodeValue(NativeTypes.mk.ml* p)
    {
        return (NativeTypes.nn._Node*)(*(int*)((nint)p + 4));
    }

    /// <summary>
    /// Delegates to GetListMaxCount with the allocator at offset 16.
    /// </summary>
    internal static unsafe uint GetListMaxSize(NativeTypes.mk* p)
    {
        return GetListMaxCount((NativeTypes.StreamRef*)((nint)p + 16));
    }

    internal static unsafe void ConstructInterface(NativeTypes.StreamRef* p, CInterface* _Ptr, CInterface* _Val)
    {
        bhv(_Ptr, _Val);
    }

    /// <summary>
    /// 357913941 is UInt32.MaxValue / 12 rounded down, so any allowed count times 12 bytes fits in
    /// a uint. The ternary always yields that value.
    /// </summary>
    internal static unsafe uint GetListMaxCount(NativeTypes.StreamRef* p)
    {
        uint maxCount = 357913941u;
        return 0u < maxCount ? maxCount : 1u;
    }

    internal static unsafe void NoOpTraceObserver(TraceObserver* p)
    {
    }

    /// <summary>
    /// Allocates a handle with no target. AssignPacketRef later fills in the target.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe PacketRef* ConstructPacketRef(PacketRef* p)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    /// <summary>
    /// Copies only the target from r into p's existing handle. No handle is allocated or freed, so
    /// p keeps its own handle.
    /// </summary>
    internal static unsafe PacketRef* AssignPacketRef(PacketRef* p, PacketRef* r)
    {
        cli_trace.trace trace = GetTraceTarget(r);
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = trace;
        return p;
    }

    /// <summary>
    /// The cast throws when the target is not a trace. It returns null for a handle that has no
    /// target.
    /// </summary>
    internal static unsafe cli_trace.trace GetTrace(PacketRef* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        return (cli_trace.trace)handle.Target;
    }

    [DebuggerStepThrough]
    internal static unsafe FrameRef* ConstructFrameRef(FrameRef* p)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    /// <summary>
    /// Retargets p's existing handle to r's CapiTrace, allocating nothing.
    /// </summary>
    internal static unsafe FrameRef* AssignFrameRef(FrameRef* p, FrameRef* r)
    {
        cli_trace.CapiTrace capiTrace = GetCapiTrace(r);
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = capiTrace;
        return p;
    }

    internal static unsafe cli_trace.trace GetTraceTarget(PacketRef* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        return (cli_trace.trace)handle.Target;
    }

    internal static unsafe cli_trace.CapiTrace GetCapiTrace(FrameRef* p)
    {
        IntPtr handlePtr = new IntPtr(*(int*)p);
        GCHandle handle = (GCHandle)handlePtr;
        return (cli_trace.CapiTrace)handle.Target;
    }

    /// <summary>
    /// Reads the success byte 4 bytes into the stream sentry.
    /// </summary>
    internal static unsafe bool IsSentryOk(NativeTypes.av.sentry* p)
    {
        return *(byte*)((nint)p + 4) != 0;
    }

    internal static unsafe void CloseTraceObserverFile(TraceObserverFile* p)
    {
        bhx((TraceObserver*)p);
    }

    internal static unsafe void FlushTraceObserverFile(TraceObserverFile* p)
    {
        biu(p);
    }

    internal static unsafe void DeleteRawBuffer(void* p)
    {
        delete(p);
    }

    /// <summary>
    /// Pair with DeleteRawBuffer, which frees through the matching delete.
    /// </summary>
    internal static unsafe void* AllocRawBuffer(uint nSize)
    {
        void* p;
        p = @new(nSize);
        return p;
    }

    /// <summary>
    /// Sends through bmb using the socket value 4 bytes into the object and returns its count
    /// unchanged. ReceiveTraceSocket does the same with blw.
    /// </summary>
    internal static unsafe int SendTraceSocket(TraceSocketWin* p, sbyte* r, int s)
    {
        int sent;
        sent = bmb(*(int*)((nint)p + 4), r, s);
        return sent;
    }

    internal static unsafe int ReceiveTraceSocket(TraceSocketWin* p, sbyte* r, int s)
    {
        int received;
        received = blw(*(int*)((nint)p + 4), r, s);
        return received;
    }

    /// <summary>
    /// Stores the trace data pointer 8 bytes into the socket object.
    /// </summary>
    internal static unsafe void SetTraceSocketData(TraceSocketWin* p, TraceDataIf* tData)
    {
        *(int*)((nint)p + 8) = (int)tData;
    }

    /// <summary>
    /// The file handle is the word 4 bytes into the object.
    /// </summary>
    internal static unsafe void* GetFileHandle(CFile* p)
    {
        return (void*)(*(int*)((nint)p + 4));
    }

    /// <summary>
    /// Copies the element's request bytes (from offset 20, length at 1020) into the area at offset
    /// 1028 of the same element and returns that area.
    /// </summary>
    internal static unsafe sbyte* GetRequestBuffer(CTraceRequestElement* p)
    {
        CopyTraceRequest(p, (sbyte*)((nint)p + 1028));
        return (sbyte*)((nint)p + 1028);
    }

    /// <summary>
    /// Fills the area at offset 1028 through bmh and returns it.
    /// </summary>
    internal static unsafe sbyte* GetTraceRequestBuffer(CTraceRequest* p)
    {
        bmh(p, (sbyte*)((nint)p + 1028));
        return (sbyte*)((nint)p + 1028);
    }

    /// <summary>
    /// Length word 7052 bytes into the request.
    /// </summary>
    internal static unsafe int GetTraceRequestLength(CTraceRequest* p)
    {
        return *(int*)((nint)p + 7052);
    }

    internal static unsafe int GetRequestElementLength(CTraceRequestElement* p)
    {
        return *(int*)((nint)p + 1020);
    }

    /// <summary>
    /// Zeroes the first two words and loads the four MD5 starting words at offsets 8 to 20.
    /// </summary>
    internal static unsafe void MD5Init(md5context* mdContext)
    {
        *(int*)((nint)mdContext + 4) = 0;
        *(int*)mdContext = 0;
        *(int*)((nint)mdContext + 8) = 0x67452301;
        *(int*)((nint)mdContext + 12) = unchecked((int)(0xEFCDAB89));
        *(int*)((nint)mdContext + 16) = unchecked((int)(0x98BADCFE));
        *(int*)((nint)mdContext + 20) = 0x10325476;
    }

    /// <summary>
    /// Applies one MD5 compression to the four state words in buf using the 16 words of in, a
    /// 64-byte block. It does 64 steps in four rounds of 16. Each step adds a round function of
    /// three words, one input word and a constant, rotates left, then adds the neighbouring word.
    /// All sums rely on uint addition wrapping modulo 2^32, which is C#'s default unchecked
    /// arithmetic.
    /// </summary>
    internal static unsafe void Md5Transform(uint* buf, uint* @in)
    {
        uint a, b, c, d;
        a = buf[0];
        b = buf[1];
        c = buf[2];
        d = buf[3];
        // Round 1 uses (b & c) | (~b & d), takes input words in order 0 to 15 and rotates by 7,
        // 12, 17 and 22.
        a += ((b & c | ~b & d) + @in[0] + 0xD76AA478);
        a = a << 7 | a >> 25;
        a += b;
        d += ((a & b | ~a & c) + @in[1] + 0xE8C7B756);
        d = d << 12 | d >> 20;
        d += a;
        c += ((d & a | ~d & b) + @in[2] + 0x242070DB);
        c = c << 17 | c >> 15;
        c += d;
        b += ((c & d | ~c & a) + @in[3] + 0xC1BDCEEE);
        b = b << 22 | b >> 10;
        b += c;
        a += ((b & c | ~b & d) + @in[4] + 0xF57C0FAF);
        a = a << 7 | a >> 25;
        a += b;
        d += ((a & b | ~a & c) + @in[5] + 0x4787C62A);
        d = d << 12 | d >> 20;
        d += a;
        c += ((d & a | ~d & b) + @in[6] + 0xA8304613);
        c = c << 17 | c >> 15;
        c += d;
        b += ((c & d | ~c & a) + @in[7] + 0xFD469501);
        b = b << 22 | b >> 10;
        b += c;
        a += ((b & c | ~b & d) + @in[8] + 0x698098D8);
        a = a << 7 | a >> 25;
        a += b;
        d += ((a & b | ~a & c) + @in[9] + 0x8B44F7AF);
        d = d << 12 | d >> 20;
        d += a;
        c += ((d & a | ~d & b) + @in[10] + 0xFFFF5BB1);
        c = c << 17 | c >> 15;
        c += d;
        b += ((c & d | ~c & a) + @in[11] + 0x895CD7BE);
        b = b << 22 | b >> 10;
        b += c;
        a += ((b & c | ~b & d) + @in[12] + 0x6B901122);
        a = a << 7 | a >> 25;
        a += b;
        d += ((a & b | ~a & c) + @in[13] + 0xFD987193);
        d = d << 12 | d >> 20;
        d += a;
        c += ((d & a | ~d & b) + @in[14] + 0xA679438E);
        c = c << 17 | c >> 15;
        c += d;
        b += ((c & d | ~c & a) + @in[15] + 0x49B40821);
        b = b << 22 | b >> 10;
        b += c;
        // Round 2 uses (b & d) | (c & ~d). It takes input words at (1 + 5i) mod 16, giving 1, 6,
        // 11, 0 and so on, and rotates by 5, 9, 14 and 20.
        a += ((b & d | c & ~d) + @in[1] + 0xF61E2562);
        a = a << 5 | a >> 27;
        a += b;
        d += ((a & c | b & ~c) + @in[6] + 0xC040B340);
        d = d << 9 | d >> 23;
        d += a;
        c += ((d & b | a & ~b) + @in[11] + 0x265E5A51);
        c = c << 14 | c >> 18;
        c += d;
        b += ((c & a | d & ~a) + @in[0] + 0xE9B6C7AA);
        b = b << 20 | b >> 12;
        b += c;
        a += ((b & d | c & ~d) + @in[5] + 0xD62F105D);
        a = a << 5 | a >> 27;
        a += b;
        d += ((a & c | b & ~c) + @in[10] + 0x02441453);
        d = d << 9 | d >> 23;
        d += a;
        c += ((d & b | a & ~b) + @in[15] + 0xD8A1E681);
        c = c << 14 | c >> 18;
        c += d;
        b += ((c & a | d & ~a) + @in[4] + 0xE7D3FBC8);
        b = b << 20 | b >> 12;
        b += c;
        a += ((b & d | c & ~d) + @in[9] + 0x21E1CDE6);
        a = a << 5 | a >> 27;
        a += b;
        d += ((a & c | b & ~c) + @in[14] + 0xC33707D6);
        d = d << 9 | d >> 23;
        d += a;
        c += ((d & b | a & ~b) + @in[3] + 0xF4D50D87);
        c = c << 14 | c >> 18;
        c += d;
        b += ((c & a | d & ~a) + @in[8] + 0x455A14ED);
        b = b << 20 | b >> 12;
        b += c;
        a += ((b & d | c & ~d) + @in[13] + 0xA9E3E905);
        a = a << 5 | a >> 27;
        a += b;
        d += ((a & c | b & ~c) + @in[2] + 0xFCEFA3F8);
        d = d << 9 | d >> 23;
        d += a;
        c += ((d & b | a & ~b) + @in[7] + 0x676F02D9);
        c = c << 14 | c >> 18;
        c += d;
        b += ((c & a | d & ~a) + @in[12] + 0x8D2A4C8A);
        b = b << 20 | b >> 12;
        b += c;
        // Round 3 uses b ^ c ^ d. It takes input words at (5 + 3i) mod 16, giving 5, 8, 11, 14 and
        // so on, and rotates by 4, 11, 16 and 23.
        a += ((b ^ c ^ d) + @in[5] + 0xFFFA3942);
        a = a << 4 | a >> 28;
        a += b;
        d += ((a ^ b ^ c) + @in[8] + 0x8771F681);
        d = d << 11 | d >> 21;
        d += a;
        c += ((d ^ a ^ b) + @in[11] + 0x6D9D6122);
        c = c << 16 | c >> 16;
        c += d;
        b += ((c ^ d ^ a) + @in[14] + 0xFDE5380C);
        b = b << 23 | b >> 9;
        b += c;
        a += ((b ^ c ^ d) + @in[1] + 0xA4BEEA44);
        a = a << 4 | a >> 28;
        a += b;
        d += ((a ^ b ^ c) + @in[4] + 0x4BDECFA9);
        d = d << 11 | d >> 21;
        d += a;
        c += ((d ^ a ^ b) + @in[7] + 0xF6BB4B60);
        c = c << 16 | c >> 16;
        c += d;
        b += ((c ^ d ^ a) + @in[10] + 0xBEBFBC70);
        b = b << 23 | b >> 9;
        b += c;
        a += ((b ^ c ^ d) + @in[13] + 0x289B7EC6);
        a = a << 4 | a >> 28;
        a += b;
        d += ((a ^ b ^ c) + @in[0] + 0xEAA127FA);
        d = d << 11 | d >> 21;
        d += a;
        c += ((d ^ a ^ b) + @in[3] + 0xD4EF3085);
        c = c << 16 | c >> 16;
        c += d;
        b += ((c ^ d ^ a) + @in[6] + 0x04881D05);
        b = b << 23 | b >> 9;
        b += c;
        a += ((b ^ c ^ d) + @in[9] + 0xD9D4D039);
        a = a << 4 | a >> 28;
        a += b;
        d += ((a ^ b ^ c) + @in[12] + 0xE6DB99E5);
        d = d << 11 | d >> 21;
        d += a;
        c += ((d ^ a ^ b) + @in[15] + 0x1FA27CF8);
        c = c << 16 | c >> 16;
        c += d;
        b += ((c ^ d ^ a) + @in[2] + 0xC4AC5665);
        b = b << 23 | b >> 9;
        b += c;
        // Round 4 uses c ^ (b | ~d). It takes input words at 7i mod 16, giving 0, 7, 14, 5 and so
        // on, and rotates by 6, 10, 15 and 21.
        a += ((c ^ (b | ~d)) + @in[0] + 0xF4292244);
        a = a << 6 | a >> 26;
        a += b;
        d += ((b ^ (a | ~c)) + @in[7] + 0x432AFF97);
        d = d << 10 | d >> 22;
        d += a;
        c += ((a ^ (d | ~b)) + @in[14] + 0xAB9423A7);
        c = c << 15 | c >> 17;
        c += d;
        b += ((d ^ (c | ~a)) + @in[5] + 0xFC93A039);
        b = b << 21 | b >> 11;
        b += c;
        a += ((c ^ (b | ~d)) + @in[12] + 0x655B59C3);
        a = a << 6 | a >> 26;
        a += b;
        d += ((b ^ (a | ~c)) + @in[3] + 0x8F0CCC92);
        d = d << 10 | d >> 22;
        d += a;
        c += ((a ^ (d | ~b)) + @in[10] + 0xFFEFF47D);
        c = c << 15 | c >> 17;
        c += d;
        b += ((d ^ (c | ~a)) + @in[1] + 0x85845DD1);
        b = b << 21 | b >> 11;
        b += c;
        a += ((c ^ (b | ~d)) + @in[8] + 0x6FA87E4F);
        a = a << 6 | a >> 26;
        a += b;
        d += ((b ^ (a | ~c)) + @in[15] + 0xFE2CE6E0);
        d = d << 10 | d >> 22;
        d += a;
        c += ((a ^ (d | ~b)) + @in[6] + 0xA3014314);
        c = c << 15 | c >> 17;
        c += d;
        b += ((d ^ (c | ~a)) + @in[13] + 0x4E0811A1);
        b = b << 21 | b >> 11;
        b += c;
        a += ((c ^ (b | ~d)) + @in[4] + 0xF7537E82);
        a = a << 6 | a >> 26;
        a += b;
        d += ((b ^ (a | ~c)) + @in[11] + 0xBD3AF235);
        d = d << 10 | d >> 22;
        d += a;
        c += ((a ^ (d | ~b)) + @in[2] + 0x2AD7D2BB);
        c = c << 15 | c >> 17;
        c += d;
        b += ((d ^ (c | ~a)) + @in[9] + 0xEB86D391);
        b = b << 21 | b >> 11;
        b += c;
        // The results are added to the incoming state, not stored over it, so one state can absorb
        // successive blocks.
        buf[0] += a;
        buf[1] += b;
        buf[2] += c;
        buf[3] += d;
    }

    /// <summary>
    /// Sets the byte 7252 bytes into TraceData to 1. SetTraceTime ends with this call.
    /// </summary>
    internal static unsafe void MarkTraceReady(TraceData* p)
    {
        *(sbyte*)((nint)p + 7252) = 0x01;
    }

    /// <summary>
    /// Stores _if at offset 7300. When bit 0 of the word at 7284 is clear, it splits the value into
    /// the request element fields at 36+4 and 36+8. Example: 12345 gives 12 and 3. When the bit is
    /// set, those two fields are zeroed and _if goes to 36+12. It then stores flags and marks the
    /// trace ready.
    /// </summary>
    internal static unsafe void SetTraceTime(TraceData* p, int _if, uint flags)
    {
        *(int*)((nint)p + 7300) = _if;
        if (!IsTraceFlagSet(p))
        {
            *(int*)((nint)p + 36 + 4) = *(int*)((nint)p + 7300) / 1000;
            *(int*)((nint)p + 36 + 8) = *(int*)((nint)p + 7300) % 1000 / 100;
        }
        else
        {
            *(int*)((nint)p + 36 + 4) = 0;
            *(int*)((nint)p + 36 + 8) = 0;
            *(int*)((nint)p + 36 + 12) = *(int*)((nint)p + 7300);
        }
        *(int*)((nint)p + 7108) = (int)flags;
        MarkTraceReady(p);
    }

    /// <summary>
    /// With bit 0 of the word at 7284 clear, the channel replaces the value at 36+12. With it set,
    /// the channel is added. Example: current 5 with channel 2 gives 7.
    /// </summary>
    internal static unsafe void AddTraceChannel(TraceData* p, int _chan)
    {
        if (!IsTraceFlagSet(p))
        {
            *(int*)((nint)p + 36 + 12) = _chan;
        }
        else
        {
            *(int*)((nint)p + 36 + 12) = *(int*)((nint)p + 36 + 12) + _chan;
        }
    }

    /// <summary>
    /// Appends one filter to the request element at offset 36, then appends the closing record.
    /// Each call therefore adds its own terminator after the filter.
    /// </summary>
    internal static unsafe void AddTraceFilter(TraceData* p, sbyte* arg, int type)
    {
        AddRequestFilter((CTraceRequestElement*)((nint)p + 36), arg, type);
        TerminateRequestFilters((CTraceRequestElement*)((nint)p + 36));
    }

    /// <summary>
    /// Writes the same word at 36+16 that SetCapiLength writes.
    /// </summary>
    internal static unsafe void SetTraceLevel(TraceData* p, int r)
    {
        *(int*)((nint)p + 36 + 16) = r;
    }

    internal static unsafe void SetTraceLength(TraceData* p, int len)
    {
        *(int*)((nint)p + 7296) = len;
    }

    /// <summary>
    /// The byte at 7288 picks the direction. When it is nonzero, the stored word at 7284 is copied
    /// out to *ref. When it is zero, *ref is stored into 7284, which also changes the bit
    /// IsTraceFlagSet reads.
    /// </summary>
    internal static unsafe void SyncTraceValue(TraceData* p, int* @ref)
    {
        if (*(sbyte*)((nint)p + 7288) != 0)
        {
            *@ref = *(int*)((nint)p + 7284);
        }
        else
        {
            *(int*)((nint)p + 7284) = *@ref;
        }
    }

    /// <summary>
    /// The string buffer 7244 bytes into TraceData.
    /// </summary>
    internal static unsafe sbyte* GetTraceBuffer(TraceData* p)
    {
        return GetStringBuffer((NativeLayouts.fp*)((nint)p + 7244));
    }

    /// <summary>
    /// Tests bit 0 of the word at 7284. SetTraceTime and AddTraceChannel branch on it.
    /// </summary>
    internal static unsafe bool IsTraceFlagSet(TraceData* p)
    {
        return (*(int*)((nint)p + 7284) & 0x00000001) != 0;
    }

    internal static unsafe NativeTypes.StreamRef* ConstructStreamRef(NativeTypes.StreamRef* p)
    {
        return p;
    }

    /// <summary>
    /// No effect. AssertValidObject and DumpObject are empty too.
    /// </summary>
    internal static unsafe void SerializeObject(CObject* p, CArchive* ar)
    {
    }

    internal static unsafe void AssertValidObject(CObject* p)
    {
    }

    internal static unsafe void DumpObject(CObject* p, CDumpContext* dc)
    {
    }

    /// <summary>
    /// Passes the socket at offset 4 and puts nLevel before nOptionName, as setsockopt expects.
    /// Returns 1 unless setsockopt returns -1.
    /// </summary>
    internal static unsafe int SetSocketOption(CAsyncSocket* p, int nOptionName, void* lpOptionValue, int nOptionLen, int nLevel)
    {
        return -1 != setsockopt((uint)(*(int*)((nint)p + 4)), nLevel, nOptionName, (sbyte*)lpOptionValue, nOptionLen) ? 1 : 0;
    }

    internal static int GetLastSocketError()
    {
        return WSAGetLastError();
    }

    /// <summary>
    /// Always returns 1 and reads none of its arguments.
    /// </summary>
    internal static unsafe int WaitSyncObject(CSyncObject* p, int r, int* s)
    {
        return 1;
    }

    /// <summary>
    /// dwTimeout is not passed on. The lock is taken through blp.
    /// </summary>
    internal static unsafe int LockCriticalSectionWithTimeout(CCriticalSection* p, uint dwTimeout)
    {
        return blp(p);
    }

    /// <summary>
    /// The critical section lives 8 bytes into the object. The result is always 1.
    /// </summary>
    internal static unsafe int UnlockCriticalSection(CCriticalSection* p)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)p + 8));
        return 1;
    }

    /// <summary>
    /// Byte-order conversion is its own inverse, so network-to-host reuses the host-to-network
    /// routine. ntohs_own does the same for 16 bits.
    /// </summary>
    internal static uint ntohl_own(uint ulValue)
    {
        return htonl_own(ulValue);
    }

    internal static ushort ntohs_own(ushort usValue)
    {
        return htons_own(usValue);
    }

    /// <summary>
    /// Copies the length at offset 1020 in bytes from the buffer at offset 20 into ptr.
    /// </summary>
    internal static unsafe void CopyTraceRequest(CTraceRequestElement* p, sbyte* ptr)
    {
        memcpy(ptr, (void*)((nint)p + 20), (uint)(*(int*)((nint)p + 1020)));
        ptr += *(int*)((nint)p + 1020);
    }

    /// <summary>
    /// addfilter writes after the current end of the buffer at offset 20 and returns the new total,
    /// which replaces the length at 1020.
    /// </summary>
    internal static unsafe void AddRequestFilter(CTraceRequestElement* p, sbyte* filter, int type)
    {
        *(int*)((nint)p + 1020) = addfilter((sbyte*)((nint)p + 20), filter, type, *(int*)((nint)p + 1020));
    }

    /// <summary>
    /// When the buffer is non-empty, appends a fixed 12-byte record (seven zero bytes, a 3, four
    /// zero bytes). It then recomputes the length as the distance from the buffer start. Example:
    /// length 40 becomes 52. An empty buffer gets no record and stays at 0.
    /// </summary>
    internal static unsafe void TerminateRequestFilters(CTraceRequestElement* p)
    {
        sbyte* ptr;
        ptr = (sbyte*)((nint)p + 20 + *(int*)((nint)p + 1020));

        if (*(int*)((nint)p + 1020) != 0)
        {
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ++ptr;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 3;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
            *((sbyte*)(ptr)) = 0;
            ptr++;
        }
        *(int*)((nint)p + 1020) = (int)((nint)ptr - ((nint)p + 20));
    }

    /// <summary>
    /// Copies len bytes to the current end of the buffer at offset 20 and grows the length at 1020.
    /// Callers must keep the total within the 1000 bytes between offset 20 and that length word.
    /// </summary>
    internal static unsafe void AppendRequestData(CTraceRequestElement* p, sbyte* buf, int len)
    {
        sbyte* ptr;
        ptr = (sbyte*)((nint)p + 20 + *(int*)((nint)p + 1020));
        memcpy(ptr, buf, (uint)len);
        *(int*)((nint)p + 1020) = *(int*)((nint)p + 1020) + len;
    }

    /// <summary>
    /// Does nothing with vci or vpi.
    /// </summary>
    internal static unsafe void SetRequestVersion(CTraceRequestElement* p, int vci, int vpi)
    {
    }
}
